/*
 * Models a text object in a print design. It holds the data source (fixed pasted text, or a local
 * or global variable number), a font family with a matching settings object, an optional fixed
 * text area, colors and check-digit options. Setters store a value only when it changes and raise
 * change notifications. Area and text setters also resize the inherited drawing rectangle and
 * raise ShapeImageUpdated so views redraw. Variable numbers can be moved between local and global
 * scope and collected per scope. For printing, SetPrintTextData runs first, then
 * CreatePrintGraphicData renders and caches the bytes that GetPrintGraphicData returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.App;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using TELRIVIA.MLV5.Controls;
using TELRIVIA.MLV5.Win32APIs;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// テキストオブジェクトのデータクラスです。
    /// </summary>
    [Serializable()]
    public class Text : DesignObject
    {
        #region 定数

        /// <summary>定数クラス</summary>
        public new class Const
        {
            #region AreaHorizontalAlignment

            /// <summary>AreaHorizontalAlignment の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            public struct AreaHorizontalAlignment
            {
                /// <summary>初期値</summary>
                internal const EnumAreaHorizontalAlignment Default = EnumAreaHorizontalAlignment.Left;
            }

            #endregion

            #region AreaSizeHeight

            /// <summary>AreaSizeHeight の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            public struct AreaSizeHeight
            {
                /// <summary>初期値</summary>
                internal const int Default = 2;

                /// <summary>最小値</summary>
                // ReSharper disable once MemberHidesStaticFromOuterClass
                public const int Min = 2;
            }

            #endregion

            #region AreaSizeWidth

            /// <summary>AreaSizeWidth の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            public struct AreaSizeWidth
            {
                /// <summary>初期値</summary>
                internal const int Default = 2;

                /// <summary>最小値</summary>
                // ReSharper disable once MemberHidesStaticFromOuterClass
                public const int Min = 2;
            }

            #endregion

            #region AreaVerticalAlignment

            /// <summary>AreaVerticalAlignment の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            public struct AreaVerticalAlignment
            {
                /// <summary>初期値</summary>
                internal const EnumAreaVerticalAlignment Default = EnumAreaVerticalAlignment.Top;
            }

            #endregion

            #region BorderLineType

            /// <summary>BorderLineType の定数クラス</summary>
            public struct BorderLineType
            {
                /// <summary>初期値</summary>
                internal const EnumBorderLineType Default = EnumBorderLineType.None;
            }

            #endregion

            #region BorderThickness

            /// <summary>BorderThickness の定数クラス</summary>
            public struct BorderThickness
            {
                /// <summary>初期値</summary>
                internal const int Default = 2;

                /// <summary>最小値</summary>
                public const int Min = 1;
            }

            #endregion

            #region CharControl

            /// <summary>CharControl の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            public struct CharControl
            {
                /// <summary>初期値</summary>
                internal const EnumCharControl Default = EnumCharControl.None;
            }

            #endregion

            #region CheckDigitType

            /// <summary>CheckDigitType の定数クラス</summary>
            public struct CheckDigitType
            {
                /// <summary>初期値</summary>
                internal const EnumCheckDigitType Default = EnumCheckDigitType.None;
            }

            #endregion

            #region ColorDataType

            /// <summary>ColorDataTypeの定数クラス</summary>
            public struct ColorDataType
            {
                /// <summary>初期値</summary>
                public const EnumDataType Default = EnumDataType.Variable;
            }

            #endregion

            #region DataType

            /// <summary>DataType の定数クラス</summary>
            // ReSharper disable once UnusedMember.Global
            internal struct DataType
            {
                /// <summary>初期値</summary>
                internal const EnumDataType Default = EnumDataType.Paste;
            }

            #endregion

            #region FontType

            /// <summary>FontType の定数クラス</summary>
            internal struct FontType
            {
                /// <summary>初期値</summary>
                internal const EnumFontType Default = EnumFontType.Windows;
            }

            #endregion

            #region HasAreaDefinition

            /// <summary>HasAreaDefinition の定数クラス</summary>
            internal struct HasAreaDefinition
            {
                /// <summary>初期値</summary>
                internal const bool Default = false;
            }

            #endregion

            #region IsVariable

            /// <summary>IsVariable の定数クラス</summary>
            public struct IsVariable
            {
                /// <summary>初期値</summary>
                public const bool Default = false;
            }

            #endregion

            #region PasteText

            /// <summary>PasteText の定数クラス</summary>
            public struct PasteText
            {
                /// <summary>最大値</summary>
                public const int Max = 9999;
            }

            #endregion

            #region VariablePrefix

            /// <summary>VariablePrefix の定数クラス </summary>
            public struct VariablePrefix
            {
                /// <summary>最大値</summary>
                public const int Max = 1024;
            }

            #endregion

            #region VariableReference

            /// <summary>VariableReference の定数クラス</summary>
            internal struct VariableReference
            {
                /// <summary>初期値</summary>
                internal const EnumVariableReference Default = EnumVariableReference.Local;
            }

            #endregion

            #region VariableSuffix

            /// <summary>VariableSuffix の定数クラス</summary>
            public struct VariableSuffix
            {
                /// <summary>最大値</summary>
                public const int Max = 1024;
            }

            #endregion
        }
        #endregion

        #region フィールド

        /// <summary>データ種別</summary>
        private EnumDataType m_eDataType;

        /// <summary>文字列</summary>
        private string m_sPasteText;

        /// <summary>変数参照形式</summary>
        private EnumVariableReference m_eVariableReference;

        /// <summary>変数</summary>
        private VariableNumber m_oVariable;

        /// <summary>変数添加符(Pre)</summary>
        private string m_sVariablePrefix;

        /// <summary>変数添加符(Suf)</summary>
        private string m_sVariableSuffix;

        /// <summary>フォント種別</summary>
        private EnumFontType m_eFontType;

        /// <summary>フォント種別設定</summary>
        private object m_oFontTypeSettings;

        /// <summary>文字領域定義 : True=文字領域定義有り、False=文字領域定義無し</summary>
        private bool m_bHasAreaDefinition;

        /// <summary>文字領域定義の縦幅(dot)</summary>
        private int m_nAreaSizeHeight;
        
        /// <summary>文字領域定義の横幅(dot)</summary>
        private int m_nAreaSizeWidth;

        /// <summary>文字領域定義の縦幅の最大(dot)</summary>
        private int m_nMaxAreaSizeHeight;

        /// <summary>文字領域定義の横幅の最大(dot)</summary>
        private int m_nMaxAreaSizeWidth;

        /// <summary>文字領域の文字縦配置 L：上寄せ、C：中央、R：下寄せ</summary>
        private EnumAreaVerticalAlignment m_eAreaVerticalAlignment;

        /// <summary>文字領域の文字横配置 L：左寄せ、C：中央、R：右寄せ</summary>
        private EnumAreaHorizontalAlignment m_eAreaHorizontalAlignment;

        /// <summary>文字飾り</summary>
        private EnumCharControl m_eCharControl;
        
        /// <summary>枠線種別</summary>
        private EnumBorderLineType m_eBorderLineType;

        /// <summary>枠線の厚さ(dot)</summary>
        private int m_nBorderThickness;

        /// <summary>先頭に偶数の"0"が挿入されたとき、先頭の0は"0"のまま</summary>
        private bool m_bIsUseDataAsTags;

        /// <summary>CD自動付加の設定</summary>
        private CdAutomaticSettings m_oCdAutomaticSettings;

        /// <summary>チェックディジット種別</summary>
        private EnumCheckDigitType m_sCheckDigitType;

        /// <summary>スタートコード</summary>
        private string m_sStartChar;
        
        /// <summary>ストップコード</summary>
        private string m_sStopChar;

        /// <summary>出力時のグラフィック情報(Pixel)の横幅(dot)</summary>
        private int m_nPrintPixelWidth;

        /// <summary>出力時のグラフィック情報(Pixel)の縦幅(dot)</summary>
        private int m_nPrintPixelHeight;

        /// <summary>出力時のグラフィック情報の横幅</summary>
        private int m_nPrintRealWidth;

        /// <summary>出力時のグラフィック情報の縦幅(dot)</summary>
        private int m_nPrintRealHeight;

        /// <summary>出力時のグラフィック情報</summary>
        private byte[] m_nPrintGraphic;

        /// <summary>前景色情報</summary>
        private ObjectColorSettings m_oForeGroundColor;
        
        /// <summary>背景色情報</summary>
        private ObjectColorSettings m_oBackGroundColor;
        
        /// <summary>線カラー情報</summary>
        private ObjectColorSettings m_oLineColor;

        /// <summary>トレース情報</summary>
        private List<TextDrawingTraceData> m_oDrawingTraceData;

        /// <summary>WindowsフォントCmp有りエラー</summary>
        private bool m_bIsWinFontCmpError;

        /// <summary>ビットマップのトレース情報</summary>
        private List<BitmapSource> m_oDrawingBitmapTraceData;
        #endregion

        #region 非シリアライズ対象フィールド

        /// <summary>印字時の文字列(GetPrintデータ結果)</summary>
        [NonSerialized]
        private string m_sPrintTextData;

        #endregion

        #region プロパティ

        #region : ShapeImageUpdated

        /// <summary>描画領域の変更イベント</summary>
        [field: NonSerialized]
        public event EventHandler ShapeImageUpdated;

        #endregion

        #region IsVisibleHistorySaveSetting(-)

        /// <summary>履歴保存設定欄表示のゲッター</summary>
        [XmlIgnore]
        public override bool IsVisibleHistorySaveSetting
        {
            // Always true for text objects, so the history save setting section is offered
            // regardless of data type, font family or area definition.
            get { return true; }
        }

        #endregion

        #region CanEditPos(-)

        /// <summary>XとYを編集出来るかのゲッター</summary>
        [XmlIgnore]
        public override bool CanEditPos
        {
            // Always true: X and Y stay editable for every text object, even when a text area
            // definition fixes the object's size.
            get { return true; }
        }

        #endregion

        #region DataReferenceType(-)

        /// <summary>データ参照形式のゲッター</summary>
        [XmlIgnore]
        public override EnumDataReferenceType DataReferenceType
        {
            // The result is chosen on two levels. Pasted text gives Other. Otherwise the reference
            // scope picks Local or Global, and VariableNumber.IsValid picks the normal or the
            // InValid variant. Example: DataType Variable, reference Global and a number that is
            // not valid give GlobalInValid. VariableNumber is dereferenced in both non-paste
            // branches, so it has to be set whenever DataType is not Paste.
            get
            {
                if (DataType != EnumDataType.Paste)
                {
                    if (VariableReference == EnumVariableReference.Local)
                    {
                        // ローカル変数
                        if (VariableNumber.IsValid == true)
                        {
                            // ローカル変数(Normal)
                            return EnumDataReferenceType.Local;
                        }
                        else
                        {
                            // ローカル変数(番号無効)
                            return EnumDataReferenceType.LocalInValid;
                        }
                    }
                    else
                    {
                        // グローバル変数
                        if (VariableNumber.IsValid == true)
                        {
                            // グローバル変数(Normal)
                            return EnumDataReferenceType.Global;
                        }
                        else
                        {
                            // グローバル変数(番号無効)
                            return EnumDataReferenceType.GlobalInValid;
                        }
                    }
                }
                else
                {
                    // 変数以外
                    return EnumDataReferenceType.Other;
                }
            }
        }

        #endregion

        #region GlobalDataReference(-)

        /// <summary>グローバルデータ参照のゲッター</summary>
        [XmlIgnore]
        public override bool HasGlobalDataReference
        {
            get
            {
                // True when this object's own data source is a valid global variable, or when the
                // base class already reports a global data reference. The three color settings are
                // not consulted here, unlike in HasGlobalInfoReference below.
                if (this.DataReferenceType == EnumDataReferenceType.Global ||
                    base.HasGlobalDataReference == true)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region GlobalInfoReference  (-)

        /// <summary>グローバル情報参照の有無のゲッター</summary>
        [XmlIgnore]
        public override bool HasGlobalInfoReference 
        {
            get
            {
                // The checks run in order (data source and base, then foreground, background and
                // line color) and stop at the first hit. A color counts only when its IsVariable
                // flag is set and it refers to a global variable. The color settings are
                // dereferenced without a null check, so they must be non-null once the data source
                // and base checks fail.
                var hasGlobalInfoReference = false;

                if (this.DataReferenceType == EnumDataReferenceType.Global ||
                    base.HasGlobalInfoReference == true)
                {
                    hasGlobalInfoReference = true;
                }
                else if (this.ForeGroundColor.IsVariable &&
                         this.ForeGroundColor.VariableReference == EnumVariableReference.Global)
                {
                    hasGlobalInfoReference = true;
                }
                else if (this.BackGroundColor.IsVariable &&
                         this.BackGroundColor.VariableReference == EnumVariableReference.Global)
                {
                    hasGlobalInfoReference = true;
                }
                else if (this.LineColor.IsVariable &&
                         this.LineColor.VariableReference == EnumVariableReference.Global)
                {
                    hasGlobalInfoReference = true;
                }

                return hasGlobalInfoReference;
            }
        }

        #endregion

        #region データ種別(-)

        /// <summary>データ種別のゲッター、セッター</summary>
        
        public EnumDataType DataType
        {
            // Plain storage with a change check. Changing DataType raises no ShapeImageUpdated by
            // itself, although it changes what DataReferenceType, CanEditText, DisplayText and
            // CanFormOverLay report.
            get { return m_eDataType; }
            set
            {
                if (value != m_eDataType)
                {
                    m_eDataType = value;
                    NotifyPropertyChanged("DataType");
                }
            }
        }

        #endregion

        #region 文字列(-)

        /// <summary>文字列のゲッター、セッター</summary>
        public string PasteText
        {
            get { return m_sPasteText; }
            set
            {
                // The string operator compares by value, so assigning an equal string does
                // nothing. A real change notifies first and then raises ShapeImageUpdated, so the
                // displayed image is rebuilt with the new text.
                if (value != m_sPasteText)
                {
                    m_sPasteText = value;
                    NotifyPropertyChanged("PasteText");

                    UpdateAreaShapeImage();
                }
            }
        }

        #endregion

        #region 変数参照形式(-)

        /// <summary>変数参照形式のゲッター、セッター</summary>
        
        public EnumVariableReference VariableReference
        {
            get { return m_eVariableReference; }
            set
            {
                if (value != m_eVariableReference)
                {
                    m_eVariableReference = value;
                    NotifyPropertyChanged("VariableReference");
                }
            }
        }

        #endregion

        #region 変数(-)

        /// <summary>変数のゲッター、セッター</summary>
        public VariableNumber VariableNumber
        {
            get { return m_oVariable; }
            set
            {
                // Compared by reference, not by value: assigning a different instance that holds
                // the same number is still stored and notified. ImportVariable relies on this when
                // it assigns a fresh clone.
                if (!ReferenceEquals(value, m_oVariable))
                {
                    m_oVariable = value;
                    NotifyPropertyChanged("VariableNumber");

                    // ローカル変数番号と更新する
                    m_bCanShowPropertyChanged = false;
                    // The inherited flag m_bCanShowPropertyChanged is lowered only around the
                    // notification for the derived VariableName and raised right after. Keep the
                    // pair balanced, because an exception between them would leave the flag false.
                    NotifyPropertyChanged("VariableName");
                    m_bCanShowPropertyChanged = true;
                }
            }
        }

        #endregion

        #region 変数添加符有りのハンドル取得(取得)

        /// <summary>変数添加符有りのハンドル取得のゲッター</summary>
        [XmlIgnore]
        public bool HasVariableWithText
        {
            get
            {
                // Only variable data can carry prefix or suffix text. For pasted text, any stored
                // prefix and suffix are ignored.
                if (DataType != EnumDataType.Variable)
                    return false;

                // True when either side is non-empty according to LibString.IsEmpty. Example:
                // prefix "No." with an empty suffix yields true, while both empty yields false.
                // GetVariableWithText uses this result as its gate.
                return (LibString.IsEmpty(VariablePrefix) == false) || (LibString.IsEmpty(VariableSuffix) == false);
            }
        }

        #endregion

        #region 変数添加符(Pre)(-)

        /// <summary>変数添加符(Pre)のゲッター、セッター</summary>
        
        public string VariablePrefix
        {
            get { return m_sVariablePrefix; }
            set
            {
                if (value != m_sVariablePrefix)
                {
                    m_sVariablePrefix = value;
                    NotifyPropertyChanged("VariablePrefix");
                }
            }
        }

        #endregion

        #region 変数添加符(Suf)(-)

        /// <summary>変数添加符(Suf)のゲッター、セッター</summary>
        
        public string VariableSuffix
        {
            get { return m_sVariableSuffix; }
            set
            {
                if (value != m_sVariableSuffix)
                {
                    m_sVariableSuffix = value;
                    NotifyPropertyChanged("VariableSuffix");
                }
            }
        }

        #endregion

        #region フォント種別(-)

        /// <summary>フォント種別のゲッター、セッター</summary>
        
        public EnumFontType FontType
        {
            get { return m_eFontType; }
            set
            {
                if (value != m_eFontType)
                {
                    // Only the enum changes here; the settings object stays as it was.
                    // FontTypeSettings can therefore be of a different class than FontType
                    // implies, and getters such as FontName then fall back to an empty string.
                    // ChangeFontType replaces both together.
                    m_eFontType = value;
                    NotifyPropertyChanged("FontType");

                    // フォント名の再評価
                    m_bCanShowPropertyChanged = false;
                    // FontName and PrintingMode are derived from FontType, so both are re-notified
                    // while the inherited flag is lowered. GetPrintingMode in this class returns
                    // Command only for printer fonts.
                    NotifyPropertyChanged("FontName");

                    // 印字モードを再評価する
                    NotifyPropertyChanged("PrintingMode");
                    m_bCanShowPropertyChanged = true;
                }
            }
        }

        #endregion

        #region フォント種別設定(-)

        /// <summary>フォント種別設定のゲッター、セッター</summary>
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(WindowsFontSettings))]
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(PrinterFontSettings))]
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(WindowsFontGDISettings), ElementName = "WindowsFontGDICompatibilitySettings")]
        
        public object FontTypeSettings
        {
            // The three XmlElement attributes let XmlSerializer write and read this object-typed
            // property by its runtime type. The types are WindowsFontSettings,
            // PrinterFontSettings, and WindowsFontGDISettings, which uses the element name
            // WindowsFontGDICompatibilitySettings.
            get { return m_oFontTypeSettings; }
            set
            {
                // For an object-typed property, != compares references. Assigning a different
                // settings instance with identical contents still counts as a change and
                // re-notifies FontName.
                if (value != m_oFontTypeSettings)
                {
                    m_oFontTypeSettings = value;
                    NotifyPropertyChanged("FontTypeSettings");

                    // フォント名の再評価
                    m_bCanShowPropertyChanged = false;
                    NotifyPropertyChanged("FontName");
                    m_bCanShowPropertyChanged = true;
                }
            }
        }

        #endregion

        #region フォント名(-)

        /// <summary>フォント名のゲッター</summary>
        [XmlIgnore]
        
        public string FontName
        {
            get
            {
                string sResult = string.Empty;


                // The settings object is cast to the class that matches FontType. When it is null
                // or of another class, the result stays the empty string. An unlisted FontType
                // also returns the empty string.
                switch (this.FontType)
                {
                    case EnumFontType.Windows:
                        // Windowsフォント
                        WindowsFontSettings oWindowsFont = this.FontTypeSettings as WindowsFontSettings;
                        if (oWindowsFont != null)
                        {
                            sResult = oWindowsFont.FontName;
                        }
                        break;

                    case EnumFontType.Printer:
                        // 内蔵フォント
                        PrinterFontSettings oPrinterFont = this.FontTypeSettings as PrinterFontSettings;
                        if (oPrinterFont != null)
                        {
                            sResult = oPrinterFont.FontName;
                        }
                        break;

                    case EnumFontType.WindowsGDI:
                        // Windowsフォント(GDI+ TextRenderer)
                        WindowsFontGDISettings oWindowsGdiFont = this.FontTypeSettings as WindowsFontGDISettings;
                        if (oWindowsGdiFont != null)
                        {
                            sResult = oWindowsGdiFont.FontName;
                        }
                        break;
                }
                return sResult;
            }
        }
        #endregion


        #region 文字領域定義(-)

        /// <summary>文字領域定義のゲッター、セッター</summary>
        public bool HasAreaDefinition
        {
            get { return m_bHasAreaDefinition; }
            set
            {
                if (value != m_bHasAreaDefinition)
                {
                    // The field is written before UpdateAreaShapeRect runs, because that method
                    // reads HasAreaDefinition. Switching on copies AreaSizeWidth and
                    // AreaSizeHeight into the base drawing size. Switching off leaves the current
                    // drawing size unchanged; only the image update fires.
                    m_bHasAreaDefinition = value;         
                    NotifyPropertyChanged("HasAreaDefinition");

                    // 枠を更新する
                    this.UpdateAreaShapeRect();
                    UpdateAreaShapeImage();

                }
            }
        }

        #endregion

        #region 文字領域定義の縦幅(-)

        /// <summary>文字領域定義の縦幅のゲッター、セッター</summary>
        public int AreaSizeHeight
        {
            get { return m_nAreaSizeHeight; }
            set
            {
                if (value != m_nAreaSizeHeight)
                {
                    // A new area height resizes the base drawing rectangle only while
                    // HasAreaDefinition is true, and raises ShapeImageUpdated in either case. This
                    // setter applies no bound of its own; FitToAreaShapeSize clamps to
                    // MaxAreaSizeHeight before it calls here.
                    m_nAreaSizeHeight = value;
                    NotifyPropertyChanged("AreaSizeHeight");

                    // 枠を更新する
                    this.UpdateAreaShapeRect();
                    UpdateAreaShapeImage();

                }
            }
        }

        #endregion

        #region 文字領域定義の横幅(-)

        /// <summary>文字領域定義の横幅のゲッター、セッター</summary>
        public int AreaSizeWidth
        {
            get { return m_nAreaSizeWidth; }
            set
            {
                if (value != m_nAreaSizeWidth)
                {
                    // Same flow as AreaSizeHeight. When an area is defined, UpdateAreaShapeRect
                    // rewrites both the base width and the base height from the current area
                    // sizes, not only the width.
                    m_nAreaSizeWidth = value;
                    NotifyPropertyChanged("AreaSizeWidth");

                    // 枠を更新する
                    this.UpdateAreaShapeRect();
                    UpdateAreaShapeImage();

                }
            }
        }

        #endregion

        #region 文字領域定義の縦幅の最大(-)

        /// <summary>文字領域定義の縦幅の最大のゲッター、セッター</summary>
        
        public int MaxAreaSizeHeight
        {
            get { return m_nMaxAreaSizeHeight; }
            set
            {
                if (value != m_nMaxAreaSizeHeight)
                {
                    // The value is only stored and notified. It takes effect the next time
                    // FitToAreaShapeSize clamps a requested size; an AreaSizeHeight that is
                    // already larger is not shrunk here.
                    m_nMaxAreaSizeHeight = value;
                    NotifyPropertyChanged("MaxAreaSizeHeight");
                }
            }
        }

        #endregion

        #region 文字領域定義の横幅の最大(-)

        /// <summary>文字領域定義の横幅の最大のゲッター、セッター</summary>
        
        public int MaxAreaSizeWidth
        {
            get { return m_nMaxAreaSizeWidth; }
            set
            {
                if (value != m_nMaxAreaSizeWidth)
                {
                    // Same as MaxAreaSizeHeight, for the width limit used by FitToAreaShapeSize.
                    m_nMaxAreaSizeWidth = value;
                    NotifyPropertyChanged("MaxAreaSizeWidth");
                }
            }
        }

        #endregion

        #region 文字領域の文字縦配置(-)

        /// <summary>文字領域の文字縦配置のゲッター、セッター</summary>
        public EnumAreaVerticalAlignment AreaVerticalAlignment
        {
            get { return m_eAreaVerticalAlignment; }
            set
            {
                if (value != m_eAreaVerticalAlignment)
                {
                    // Stored without a redraw. UpdateAlignGlyphSettings resets the value Even back
                    // to Top when the Windows font cannot use glyph alignment on the device.
                    m_eAreaVerticalAlignment = value;
                    NotifyPropertyChanged("AreaVerticalAlignment");
                }
            }
        }

        #endregion

        #region 文字領域の文字横配置(-)

        /// <summary>文字領域の文字横配置のゲッター、セッター</summary>
        public EnumAreaHorizontalAlignment AreaHorizontalAlignment
        {
            get { return m_eAreaHorizontalAlignment; }
            set
            {
                if (value != m_eAreaHorizontalAlignment)
                {
                    // Stored without a redraw. UpdateAlignGlyphSettings resets the value Even back
                    // to Left when glyph alignment is not available.
                    m_eAreaHorizontalAlignment = value;
                    NotifyPropertyChanged("AreaHorizontalAlignment");
                }
            }
        }

        #endregion

        #region 文字飾り(-)

        /// <summary>文字飾りのゲッター、セッター</summary>
        public EnumCharControl CharControl
        {
            get { return m_eCharControl; }
            set
            {
                if (value != m_eCharControl)
                {
                    m_eCharControl = value;
                    NotifyPropertyChanged("CharControl");
                }
            }
        }

        #endregion

        #region 枠線種別(-)

        /// <summary>枠線種別のゲッター、セッター</summary>
        public EnumBorderLineType BorderLineType
        {
            get { return m_eBorderLineType; }
            set
            {
                if (value != m_eBorderLineType)
                {
                    m_eBorderLineType = value;
                    NotifyPropertyChanged("BorderLineType");
                }
            }
        }

        #endregion

        #region 枠線の厚さ(-)

        /// <summary>枠線の厚さのゲッター、セッター</summary>
        public int BorderThickness
        {
            get { return m_nBorderThickness; }
            set
            {
                if (value != m_nBorderThickness)
                {
                    // The setter applies no range check. Const.BorderThickness.Min and
                    // BorderThicknessMax are separate limits, and ExchangeDpm rescales the value
                    // through this setter.
                    m_nBorderThickness = value;
                    NotifyPropertyChanged("BorderThickness");
                }
            }
        }

        #endregion

        #region 枠線の厚さ(最大)(-)

        /// <summary>枠線の厚さの最大のゲッター</summary>
        
        [XmlIgnore]
        public int BorderThicknessMax
        {
            // Half of the smaller area side, using integer division. An area of 7 by 10 dots gives
            // Min(10, 7) / 2 = 3. The default area of 2 by 2 dots gives 1.
            get { return Math.Min(this.AreaSizeHeight, this.AreaSizeWidth) / 2; }
        }

        #endregion

        #region 先頭に偶数の"0"が挿入されたとき、先頭の0は"0"のまま(-)

        /// <summary>先頭に偶数の"0"が挿入されたとき、先頭の0は"0"のままのゲッター、セッター</summary>
        
        public bool IsUseDataAsTags
        {
            get { return m_bIsUseDataAsTags; }
            set
            {
                // The stored flag only matters through GetUseDataAsTags, which reports false for
                // every font family other than Windows, whatever is stored here.
                if (m_bIsUseDataAsTags != value)
                {
                    m_bIsUseDataAsTags = value;
                    NotifyPropertyChanged("IsUseDataAsTags");
                }
            }
        }

        #endregion

        #region CD自動付加の設定(-)

        /// <summary>CD自動付加の設定のゲッター、セッター</summary>
        // ReSharper disable once UnusedMember.Global
        
        public CdAutomaticSettings CdAutomaticSettings
        {
            get { return m_oCdAutomaticSettings; }
            set
            {
                // Compared by reference, like VariableNumber. While this is null,
                // GetCdStartStopLength returns 0 even when a check-digit type is chosen.
                if (!ReferenceEquals(value, m_oCdAutomaticSettings))
                {
                    m_oCdAutomaticSettings = value;
                    NotifyPropertyChanged("CdAutomaticSettings");
                }
            }
        }

        #endregion

        #region チェックディジット種別(-)

        /// <summary>チェックディジット種別のゲッター、セッター</summary>
        
        public EnumCheckDigitType CheckDigitType
        {
            get { return m_sCheckDigitType; }
            set
            {
                // CheckDigitType drives CanStartStop, GetCdStartStopLength and
                // IsAvailableCdWithDataTag. None turns off check-digit handling in all three and
                // makes data tags available.
                if (value != m_sCheckDigitType)
                {
                    m_sCheckDigitType = value;
                    NotifyPropertyChanged("CheckDigitType");
                }
            }
        }

        #endregion

        #region スタートコード(-)

        /// <summary>スタートコードのゲッター、セッター</summary>
        
        public string StartChar
        {
            get { return m_sStartChar; }
            set
            {
                // Besides its own notification, the derived DisplayStartChar is re-notified under
                // the lowered inherited flag. StartChar also leads DisplayText and is counted in
                // GetCdStartStopLength for start/stop types.
                if (value != m_sStartChar)
                {
                    m_sStartChar = value;
                    NotifyPropertyChanged("StartChar");

                    // 編集モードに応じて表示文字を再評価する
                    m_bCanShowPropertyChanged = false;
                    NotifyPropertyChanged("DisplayStartChar");
                    m_bCanShowPropertyChanged = true;
                }
            }
        }
        #endregion

        #region ストップコード(-)

        /// <summary>ストップコードのゲッター、セッター</summary>
        
        public string StopChar
        {
            get { return m_sStopChar; }
            set
            {
                // Mirrors StartChar: DisplayStopChar is re-notified under the lowered flag. The
                // stop text closes DisplayText and adds its byte count in GetCdStartStopLength.
                if (value != m_sStopChar)
                {
                    m_sStopChar = value;
                    NotifyPropertyChanged("StopChar");

                    // 編集モードに応じて表示文字を再評価する
                    m_bCanShowPropertyChanged = false;
                    NotifyPropertyChanged("DisplayStopChar");
                    m_bCanShowPropertyChanged = true;
                }
            }
        }

        #endregion

        #region ForeGroundColor(-)

        /// <summary>前景色情報のゲッター、セッター</summary>
        
        public ObjectColorSettings ForeGroundColor
        {
            get { return m_oForeGroundColor; }
            set
            {
                // Compared by reference. ImportVariable and ExportVariable edit the held color
                // instance in place rather than going through this setter, so those edits raise no
                // ForeGroundColor notification here.
                if (!ReferenceEquals(value, m_oForeGroundColor))
                {
                    m_oForeGroundColor = value;
                    NotifyPropertyChanged("ForeGroundColor");
                }
            }
        }

        #endregion

        #region BackGroundColor(-)

        /// <summary>背景色情報のゲッター、セッター</summary>
        
        public ObjectColorSettings BackGroundColor
        {
            get { return m_oBackGroundColor; }
            set
            {
                // Same reference-based change check as ForeGroundColor. A Clone of this object
                // receives its own copy of the instance.
                if (!ReferenceEquals(value, m_oBackGroundColor))
                {
                    m_oBackGroundColor = value;
                    NotifyPropertyChanged("BackGroundColor");
                }
            }
        }

        #endregion

        #region LineColor(-)

        /// <summary>線カラー情報のゲッター、セッター</summary>
        
        public ObjectColorSettings LineColor
        {
            get { return m_oLineColor; }
            set
            {
                // Same reference-based change check as the other two colors. Edits made by
                // ImportVariable and ExportVariable also bypass this setter.
                if (!ReferenceEquals(value, m_oLineColor))
                {
                    m_oLineColor = value;
                    NotifyPropertyChanged("LineColor");
                }
            }
        }

        #endregion

        #endregion

        #region CanCompactSetting(-)

        /// <summary>かんたん設定を使用できるかのゲッター</summary>
        [XmlIgnore]
        public override bool CanCompactSetting
        {
            // Always true: the compact settings view is available for every text object.
            get { return true; }
        }

        #endregion

        #region CanBasicSetting(-)

        /// <summary>基本設定を使用できるかのゲッター</summary>
        [XmlIgnore]
        public override bool CanBasicSetting
        {
            // Always true: the basic settings view is available for every text object.
            get { return true; }
        }

        #endregion

        #region CanEditText(-)

        /// <summary>文字列を編集出来るかのゲッター</summary>
        // ReSharper disable once UnusedMember.Global
        [XmlIgnore]
        public bool CanEditText
        {
            // True only for pasted text. This is the same case in which DisplayText includes
            // PasteText.
            get { return this.DataType == EnumDataType.Paste; }
        }

        #endregion

        #region DisplayText(-)

        /// <summary>設定情報に表示される文字のゲッター</summary>
        // ReSharper disable once UnusedMember.Global
        [XmlIgnore]
        public string DisplayText
        {
            get
            {
                // Builds StartChar, then the data, then StopChar. Example: start "A", pasted "123"
                // and stop "B" give "A123B". For variable data only "AB" appears, since that
                // branch appends nothing. StringBuilder.Append adds nothing for a null string, so
                // null parts simply drop out.
                StringBuilder sbResult = new StringBuilder();

                sbResult.Append(this.StartChar);

                switch (this.DataType)
                {
                    case EnumDataType.Paste:
                        sbResult.Append(this.PasteText);
                        break;

                    case EnumDataType.Variable:
                        break;
                }
                sbResult.Append(this.StopChar);

                return sbResult.ToString();
            }
        }

        #endregion

        #region : AreaShapeWidth

        /// <summary>描画領域の横幅(100%, dot)</summary>
        [XmlIgnore]
        public override int AreaShapeWidth
        {
            get { return base.AreaShapeWidth; }
            // The width setter routes through FitToAreaShapeSize with the current height. With a
            // defined text area, the value is clamped and stored in AreaSizeWidth instead of being
            // written to the base width directly.
            set { this.FitToAreaShapeSize(value, this.AreaShapeHeight); }
        }

        #endregion
        #region : AreaShapeHeight

        /// <summary>描画領域の縦幅(100%, dot)</summary>
        [XmlIgnore]
        public override int AreaShapeHeight
        {
            get { return base.AreaShapeHeight; }
            // Height counterpart: routed through FitToAreaShapeSize with the current width, so a
            // defined area clamps it to MaxAreaSizeHeight.
            set { this.FitToAreaShapeSize(this.AreaShapeWidth, value); }
        }

        #endregion

        #region : AreaShapeSize (XmlをGetしない)

        /// <summary>描画領域のサイズ</summary>
        [XmlIgnore]
        public override IntSize AreaShapeSize
        {
            get { return base.AreaShapeSize; }
            // Both dimensions go through FitToAreaShapeSize in one call, so the same clamping
            // rules apply as for the single-dimension setters.
            set { this.FitToAreaShapeSize(value.Width, value.Height); }
        }

        #endregion

        #region : AreaShapeRect (XmlをGetしない)

        /// <summary>描画領域(100%, dot)。(Image未回転時の)オブジェクト矩形のGetterとSetter</summary>
        [XmlIgnore]
        public override IntRect AreaShapeRect
        {
            get { return base.AreaShapeRect; }
            set
            {
                // Location is applied first and is never clamped. Only the size goes through
                // FitToAreaShapeSize, so a clamped rectangle keeps the requested position but can
                // come out smaller than requested.
                this.Location = value.Location;
                this.FitToAreaShapeSize(value.Width, value.Height);
            }
        }

        #endregion

        #region : IsWindowsFontError

        /// <summary>Windowsフォントがエラー状態かのGetter</summary>
        [XmlIgnore]
        public override bool IsWindowsFontError
        {
            // Only Windows and WindowsGDI fonts can be reported in error; printer fonts, and
            // settings objects of a mismatched class, fall through to false. A Windows font fails
            // on an empty name, or when WindowsFontTypeFaces rejects the name together with its
            // weight, stretch and style.
            get
            {
                // フォントがEmpty
                if (this.FontType == EnumFontType.Windows)
                {
                    WindowsFontSettings oWindowsFont = this.FontTypeSettings as WindowsFontSettings;
                    if (oWindowsFont != null)
                    {
                        if (string.IsNullOrEmpty(oWindowsFont.FontName))
                        {
                            return true;
                        }

                        WindowsFontTypeFaces oTypeFaces = WindowsFontTypeFaces.GetInstance();
                        if (!oTypeFaces.IsEnableFont(
                            oWindowsFont.FontName, 
                            oWindowsFont.Weight,
                            oWindowsFont.Stretch,
                            oWindowsFont.Style))
                        {
                            return true;
                        }
                    }
                }
                // フォントがEmpty
                if (this.FontType == EnumFontType.WindowsGDI)
                {
                    // A GDI font fails on an empty FontName, on a blank LFFaceName, or when the
                    // GDI font data reports the face name as not installed. If that font data
                    // instance is null, the install check is skipped and the font passes.
                    WindowsFontGDISettings oGDIfont = this.FontTypeSettings as WindowsFontGDISettings;
                    if (oGDIfont != null)
                    {
                        if (string.IsNullOrEmpty(oGDIfont.FontName))
                        {
                            return true;
                        }
                        if (string.IsNullOrWhiteSpace(oGDIfont.LFFaceName))
                        {
                            return true;
                        }
                        WindowsFontGDIFontData fontData = WindowsFontGDIFontData.GetInstance();
                        if (fontData != null && !fontData.IsInstallFontData(oGDIfont.LFFaceName))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        #endregion

        #region : CanFormOverLay

        /// <summary>フォームオーバーレイの使用可否のGetter</summary>
        [XmlIgnore]
        public override bool CanFormOverLay
        {
            get
            {
                // データは固定のとき
                if (this.DataType != EnumDataType.Paste)
                {
                    return false;
                }
                // Fix印字の場合は、使用不可、Var印字可
                else if (this.PrintMode != EnumPrintMode.Print)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion
        #region : Win32FontName

        /// <summary>
        /// Win32フォント名のGetter
        /// </summary>
        [XmlIgnore]
        public string Win32FontName
        {
            get
            {
                // Printer fonts have no Win32 name. Windows fonts return Win32FamilyName, and
                // every other font type is treated as GDI and returns the settings' FontName. A
                // settings object of the wrong class yields the empty string in both branches.
                if (this.FontType == EnumFontType.Printer)
                {
                    return string.Empty;
                }
                else if (this.FontType == EnumFontType.Windows)
                {
                    WindowsFontSettings oSetting = this.FontTypeSettings as WindowsFontSettings;
                    if (oSetting == null)
                    {
                        return string.Empty;
                    }

                    return oSetting.Win32FamilyName;
                }
                else  // LabelFontType.WindowsGDI
                {
                    WindowsFontGDISettings oSetting = this.FontTypeSettings as WindowsFontGDISettings;
                    if (oSetting == null)
                    {
                        return string.Empty;
                    }

                    return oSetting.FontName;
                }
            }
        }

        #endregion

        #region DrawingTraceData(-)

        /// <summary>画面表示時のImage生成情報の取得プロパティ</summary>
        [XmlIgnore]
        public List<TextDrawingTraceData> DrawingTraceData
        {
            // Written by GetGraphicData through the out argument of TextShapeDrawing.GetBrush, and
            // set to null by ClearTraceData. It is null until the first rendering.
            get { return this.m_oDrawingTraceData; }
        }

        #endregion

        #region IsWinFontCmpError(-)

        /// <summary>WindowsフォントCmp有りエラーのゲッター</summary>
        [XmlIgnore]
        public bool IsWinFontCmpError
        {
            // Set as an out value of TextShapeDrawing.GetBrush on each GetGraphicData call, so it
            // reflects only the latest rendering. It is false before any rendering.
            get { return this.m_bIsWinFontCmpError; }
        }
        #endregion

        #region DrawingBitmapTraceData(-)

        /// <summary>画面表示時のImage生成情報の取得プロパティ</summary>
        [XmlIgnore]
        public List<BitmapSource> DrawingBitmapTraceData
        {
            // Same lifecycle as DrawingTraceData: filled by GetGraphicData and dropped by
            // ClearTraceData.
            get { return this.m_oDrawingBitmapTraceData; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Text()
            : base(EnumObjectType.Text)
        {
            // XmlSerializer needs a public parameterless constructor. This one applies the same
            // defaults as the other constructors, with a Windows font and pasted empty text.
            this.Constructor();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bIsTelriviaPrinter">
        /// S-ブランド/S-推奨品名ならTrue
        /// S-ブランド/S-推奨品名機種で利用するならばWPFを使用
        /// </param>
        /// <param name="eDefaultWindowsFontType">プロジェクトファイルのプロパティのデフォルトフォントタイプを引き継ぐ</param>
        public Text(bool bIsTelriviaPrinter, EnumDefaultWindowsFontType? eDefaultWindowsFontType)
            : base(EnumObjectType.Text)
        {
            // Applies the defaults first. The project's default font type may then switch the font
            // family; see the two-parameter Constructor below.
            this.Constructor(bIsTelriviaPrinter, eDefaultWindowsFontType);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sName">オブジェクト名</param>
        public Text(string sName)
            : base(EnumObjectType.Text, sName)
        {
            // Same defaults as the parameterless constructor, with an explicit object name passed
            // to the base class.
            this.Constructor();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oCharDescriptionFontSettings">フォント情報</param>
        /// <param name="X">Xの値</param>
        /// <param name="Y">Yの値</param>
        /// <param name="Rotation">回転角度</param>
        public Text(CharDescriptionFontSettings oCharDescriptionFontSettings, int X, int Y, EnumRotation Rotation)
            : base(EnumObjectType.Text)
        {
            // Defaults run first, so m_oFontTypeSettings already holds a default
            // WindowsFontSettings. The Windows branch below fills that existing instance in place
            // instead of creating a new one.
            this.Constructor();

            this.Rotation = Rotation;
            this.X = X;
            this.Y = Y;

            // 各項目の設定
            this.FontType = oCharDescriptionFontSettings.FontType;
            // FontType was set through its setter, which changes only the enum. The matching
            // settings object is filled or replaced here.
            if (this.FontType == EnumFontType.Windows)
            {
                // The as-cast relies on Constructor having created a WindowsFontSettings. Each
                // Windows font property is copied one to one from the description.
                WindowsFontSettings oWindowsFontSettings = this.m_oFontTypeSettings as WindowsFontSettings;

                oWindowsFontSettings.FontName = oCharDescriptionFontSettings.WindowsFontName;
                oWindowsFontSettings.FontNameCaluture = oCharDescriptionFontSettings.WindowsFontNameCaluture;
                oWindowsFontSettings.Style = oCharDescriptionFontSettings.WindowsStyle;
                oWindowsFontSettings.Weight = oCharDescriptionFontSettings.WindowsWeight;
                oWindowsFontSettings.Stretch = oCharDescriptionFontSettings.WindowsStretch;
                oWindowsFontSettings.Win32FamilyName = oCharDescriptionFontSettings.Win32FamilyName;
                oWindowsFontSettings.Win32FamilyNameCulture = oCharDescriptionFontSettings.Win32FamilyNameCulture;
                oWindowsFontSettings.FontWidth = oCharDescriptionFontSettings.WindowsFontWidth;
                oWindowsFontSettings.FontHeight = oCharDescriptionFontSettings.WindowsFontHeight;
                oWindowsFontSettings.IsBold = oCharDescriptionFontSettings.IsWindowsFontBold;
                oWindowsFontSettings.IsItalic = oCharDescriptionFontSettings.IsWindowsFontItalic;
                oWindowsFontSettings.IsUnderLine = oCharDescriptionFontSettings.IsWindowsFontUnderLine;
                oWindowsFontSettings.IsStrikethrough = oCharDescriptionFontSettings.IsWindowsFontStrikethrough;
                oWindowsFontSettings.FixedPitch = oCharDescriptionFontSettings.FontCharPitch;
            }
            else
            {
                // Every font type other than Windows takes this branch. It receives a new
                // PrinterFontSettings filled from the printer-font fields of the description.
                this.m_oFontTypeSettings = new PrinterFontSettings();
                PrinterFontSettings oPrinterFontSettings = this.m_oFontTypeSettings as PrinterFontSettings;

                oPrinterFontSettings.FontName = oCharDescriptionFontSettings.PrinterFontName;
                oPrinterFontSettings.FontWidth = oCharDescriptionFontSettings.PrinterFontWidth;
                oPrinterFontSettings.FontHeight = oCharDescriptionFontSettings.PrinterFontHeight;
                oPrinterFontSettings.FontOutlineWidth = oCharDescriptionFontSettings.PrinterFontOutlineWidth;
                oPrinterFontSettings.FontOutlineHeight = oCharDescriptionFontSettings.PrinterFontOutlineHeight;
                oPrinterFontSettings.IsBold = oCharDescriptionFontSettings.IsPrinterFontBold;
                oPrinterFontSettings.IsSmoothing = oCharDescriptionFontSettings.IsPrinterFontSmoothing;
                oPrinterFontSettings.IsProportional = oCharDescriptionFontSettings.IsPrinterFontProportional;

                // Maps the description's outline shape to the equally named EnumOutlineShape
                // member. A value that is not listed leaves the OutlineShape that the new settings
                // object starts with.
                switch (oCharDescriptionFontSettings.PrinterFontOutlineShape)
                {
                    case EnumPrinterFontOutlineShape.Standard:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Standard;
                        break;

                    case EnumPrinterFontOutlineShape.Reverse:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Reverse;
                        break;

                    case EnumPrinterFontOutlineShape.Gray1:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Gray1;
                        break;

                    case EnumPrinterFontOutlineShape.Gray2:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Gray2;
                        break;

                    case EnumPrinterFontOutlineShape.Gray3:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Gray3;
                        break;

                    case EnumPrinterFontOutlineShape.Shade:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Shade;
                        break;

                    case EnumPrinterFontOutlineShape.Reverse_Shade:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Reverse_Shade;
                        break;

                    case EnumPrinterFontOutlineShape.Mirror:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Mirror;
                        break;

                    case EnumPrinterFontOutlineShape.Italic:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Italic;
                        break;
                    
                    case EnumPrinterFontOutlineShape.Reverse_Shade_Italic:
                        oPrinterFontSettings.OutlineShape = EnumOutlineShape.Reverse_Shade_Italic;
                        break;
                }
                // Fixed pitch comes from the same FontCharPitch field in both branches.
                oPrinterFontSettings.FixedPitch = oCharDescriptionFontSettings.FontCharPitch;
            }
        }

        #endregion

        #region Constructor(-)

        /// <summary>
        /// コンストラクタの下請け処理
        /// </summary>
        private void Constructor()
        {
            //--------------------------------------------
            // プロパティの初期化
            //--------------------------------------------
            this.m_eDataType = Text.Const.DataType.Default;
            // Fields are written directly, not through the setters. Construction therefore raises
            // no notifications, does not touch the base drawing rectangle and fires no
            // ShapeImageUpdated. Data starts as pasted empty text with a local reference and a
            // fresh VariableNumber.
            this.m_sPasteText = string.Empty;
            this.m_eVariableReference = Text.Const.VariableReference.Default;
            this.m_oVariable = new VariableNumber();
            this.m_sVariablePrefix = string.Empty;
            this.m_sVariableSuffix = string.Empty;
            this.m_eFontType = Text.Const.FontType.Default;

            // 前景色
            this.m_oForeGroundColor = new ObjectColorSettings(
                Colors.Black,
                false,
                EnumDataType.Variable);

            // 背景色
            this.m_oBackGroundColor = new ObjectColorSettings(
                Colors.Transparent,
                false,
                EnumDataType.Variable);

            // 線カラー
            this.m_oLineColor = new ObjectColorSettings(
                Colors.Transparent,
                false,
                EnumDataType.Variable);
            // The settings object matches the default Windows font type from Const, so FontName,
            // Win32FontName and IsLineFeed resolve through WindowsFontSettings right after
            // construction.
            this.m_oFontTypeSettings = WindowsFontSettings.CreateDefaultDataInstance();
            this.m_bHasAreaDefinition = Text.Const.HasAreaDefinition.Default;
            this.m_nAreaSizeHeight = Text.Const.AreaSizeHeight.Default;
            this.m_nAreaSizeWidth = Text.Const.AreaSizeWidth.Default;
            // The area maximums start equal to the 2-dot default area sizes. Until
            // MaxAreaSizeWidth and MaxAreaSizeHeight are raised, FitToAreaShapeSize clamps any
            // requested area to 2 by 2 dots once an area is defined.
            this.m_nMaxAreaSizeHeight = Text.Const.AreaSizeHeight.Default;
            this.m_nMaxAreaSizeWidth = Text.Const.AreaSizeWidth.Default;
            this.m_eAreaVerticalAlignment = Text.Const.AreaVerticalAlignment.Default;
            this.m_eAreaHorizontalAlignment = Text.Const.AreaHorizontalAlignment.Default;
            this.m_eCharControl = Text.Const.CharControl.Default;
            this.m_eBorderLineType = Text.Const.BorderLineType.Default;
            this.m_nBorderThickness = Text.Const.BorderThickness.Default;
            this.m_bIsUseDataAsTags = false;
            // A new instance, so GetCdStartStopLength is kept at 0 only by CheckDigitType None,
            // not by a null settings object.
            this.m_oCdAutomaticSettings = new CdAutomaticSettings();
            this.m_sStartChar = string.Empty;
            this.m_sStopChar = string.Empty;

            // PlaceOnSheet is an inherited property and is set through its setter, unlike the
            // fields above.
            this.PlaceOnSheet = true;
        }
        private void Constructor(bool bIsTelriviaPrinter,
            EnumDefaultWindowsFontType? eDefaultWindowsFontType = null)
        {
            //--------------------------------------------
            // プロパティの初期化
            //--------------------------------------------
            this.Constructor();

            // A null default font type keeps the Windows font set by Constructor(), whatever the
            // printer flag says.
            if (eDefaultWindowsFontType == null)
            {
                return;
            }

            // デフォルトフォントの変更
            if (bIsTelriviaPrinter == true)
            {
                // The project default applies only when the printer flag is true. GDI switches to
                // WindowsGDI with default GDI settings, WPF recreates default Windows settings,
                // and any other value keeps the defaults. Fields are written directly, so no
                // notifications fire.
                switch (eDefaultWindowsFontType)
                {
                    default:
                        break;
                    case EnumDefaultWindowsFontType.GDI:
                        m_eFontType = EnumFontType.WindowsGDI;
                        m_oFontTypeSettings = WindowsFontGDISettings.CreateDefaultDataInstance();
                        break;
                    case EnumDefaultWindowsFontType.WPF:
                        m_eFontType = EnumFontType.Windows;
                        m_oFontTypeSettings = WindowsFontSettings.CreateDefaultDataInstance();
                        break;
                }
            }
        }
        #endregion


        #region Clone

        /// <summary>
        /// オブジェクトのコピー処理
        /// </summary>
        /// <returns>コピー結果</returns>
        public override object Clone()
        {
            // base.Clone provides the Text instance. Value types and strings are then copied
            // through the setters, which can raise notifications on the clone. Settings objects
            // are copied through their own Clone, so the copy shares none of these with the
            // source.
            Text obj = (Text)base.Clone();

            // Textオブジェクト独自プロパティ
            obj.DataType = this.DataType;
            obj.PasteText = this.PasteText;
            obj.VariableReference = this.VariableReference;
            // A null variable number stays null in the copy. Otherwise the clone gets its own
            // VariableNumber instance, written to the field without notification.
            if (this.VariableNumber != null)
            {
                obj.m_oVariable = this.VariableNumber.Clone() as VariableNumber;
            }
            else
            {
                obj.m_oVariable = null;
            }
            obj.VariablePrefix = this.VariablePrefix;
            obj.VariableSuffix = this.VariableSuffix;
            // FontType is copied through its setter before the settings are replaced by a clone of
            // the matching class. A settings object of any other class becomes null in the copy.
            obj.FontType = this.FontType;
            if (this.FontTypeSettings is WindowsFontSettings)
            {
                obj.m_oFontTypeSettings =
                    (this.FontTypeSettings as WindowsFontSettings).Clone() as WindowsFontSettings;
            }
            else if (this.FontTypeSettings is PrinterFontSettings)
            {
                obj.m_oFontTypeSettings =
                    (this.FontTypeSettings as PrinterFontSettings).Clone() as PrinterFontSettings;
            }
            else if (this.FontTypeSettings is WindowsFontGDISettings)
            {
                obj.m_oFontTypeSettings =
                   (this.FontTypeSettings as WindowsFontGDISettings).Clone() as WindowsFontGDISettings;
            }
            else
            {
                obj.m_oFontTypeSettings = null;
            }
            // HasAreaDefinition is copied before the area sizes. When the area is defined, the
            // AreaSize setters on the clone therefore also resize its base drawing rectangle from
            // the copied values.
            obj.HasAreaDefinition = this.HasAreaDefinition;
            obj.MaxAreaSizeHeight = this.MaxAreaSizeHeight;
            obj.MaxAreaSizeWidth = this.MaxAreaSizeWidth;
            obj.AreaSizeHeight = this.AreaSizeHeight;
            obj.AreaSizeWidth = this.AreaSizeWidth;
            obj.AreaVerticalAlignment = this.AreaVerticalAlignment;
            obj.AreaHorizontalAlignment = this.AreaHorizontalAlignment;
            obj.CharControl = this.CharControl;
            obj.BorderLineType = this.BorderLineType;
            obj.BorderThickness = this.BorderThickness;
            obj.IsUseDataAsTags = this.IsUseDataAsTags;
            // Null is preserved; otherwise the check-digit settings are cloned, so changing them
            // on one object leaves the other untouched.
            if (this.CdAutomaticSettings != null)
            {
                obj.m_oCdAutomaticSettings = this.CdAutomaticSettings.Clone() as CdAutomaticSettings;
            }
            else
            {
                obj.m_oCdAutomaticSettings = null;
            }
            obj.CheckDigitType = this.CheckDigitType;
            obj.StartChar = this.StartChar;
            obj.StopChar = this.StopChar;

            // Each color is deep-copied with null preserved. A later ImportVariable or
            // ExportVariable on one object, which edits colors in place, therefore does not change
            // the other object's colors.
            if (this.ForeGroundColor != null)
            {
                obj.m_oForeGroundColor = this.ForeGroundColor.Clone() as ObjectColorSettings;
            }
            else
            {
                obj.m_oForeGroundColor = null;
            }

            if (this.BackGroundColor != null)
            {
                obj.m_oBackGroundColor = this.BackGroundColor.Clone() as ObjectColorSettings;
            }
            else
            {
                obj.m_oBackGroundColor = null;
            }

            if (this.LineColor != null)
            {
                obj.m_oLineColor = this.LineColor.Clone() as ObjectColorSettings;
            }
            else
            {
                obj.m_oLineColor = null;
            }
            return obj;
        }

        #endregion

        #region ExchangeDpm

        /// <summary>Dpm(Dots Per Millimeter)の交換処理</summary>
        /// <param name="nOldDpm">旧Dpm(6/8/12/24)</param>
        /// <param name="nNewDpm">新Dpm(6/8/12/24)</param>
        /// <param name="oNewPrinterInfo">新規プリンタの情報</param>
        /// <remarks>
        /// Dpmが変更になった場合に呼び出される処理です。
        /// 交換後のDpmに応じたData（設定項目）をセットして下さい。
        /// </remarks>
        public override void ExchangeDpm(double nOldDpm, double nNewDpm, PrinterInfo oNewPrinterInfo,
            EnumDeviceType oDeviceType)
        {
            // 親クラスの処理を先に実行する
            base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);

            // Text固有のプロパティ
            switch(this.FontType)
            {
                // The base class rescales first. Then only the settings object matching FontType
                // is rescaled in place; a settings object of another class is left as it is.
                case EnumFontType.Windows:
                    // Windowsフォント
                    WindowsFontSettings oWindowsFont = this.FontTypeSettings as WindowsFontSettings;
                    if (oWindowsFont != null)
                    {
                        oWindowsFont.ExchangeDpm(nOldDpm, nNewDpm);
                    }
                    break;

                case EnumFontType.Printer:
                    // 内蔵フォント
                    PrinterFontSettings oPrinterFont = this.FontTypeSettings as PrinterFontSettings;
                    if (oPrinterFont != null)
                    {
                        oPrinterFont.ExchangeDpm(nOldDpm, nNewDpm);
                    }
                    break;

                case EnumFontType.WindowsGDI:
                    // Windowsフォント(GDI+ TextRenderer)
                    WindowsFontGDISettings oWindowsGdiFont = this.FontTypeSettings as WindowsFontGDISettings;
                    if (oWindowsGdiFont != null)
                    {
                        oWindowsGdiFont.ExchangeDpm(nOldDpm, nNewDpm);
                    }
                    break;
            }
            // Area sizes and border thickness are converted by Library.ExchangeDpm and stored
            // through the setters. A defined area therefore also resizes the base drawing
            // rectangle and raises ShapeImageUpdated. The maximum area sizes are not passed
            // through here.
            this.AreaSizeHeight = Library.ExchangeDpm(this.AreaSizeHeight, nOldDpm, nNewDpm);
            this.AreaSizeWidth = Library.ExchangeDpm(this.AreaSizeWidth, nOldDpm, nNewDpm);
            this.BorderThickness = Library.ExchangeDpm(this.BorderThickness, nOldDpm, nNewDpm);
        }

        #endregion


        #region ImportVariable

        /// <summary>選択された変数番号を指定されたローカル変数番号に置換するための処理</summary>
        /// <param name="oGlobalVariableNumber">差し替え処理として、置き換えの矢印の始点にあたる指定されたグローバル変数番号</param>
        /// <param name="oLocalVariableNumber">差し替え処理として、置き換えの矢印の終点にあたる、変更後となる指定されたローカル変数番号</param>
        public override void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
        {
            // 各プロパティ毎の処理
            base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);

            // - - - データソース - - -
            // VariableReferenceと
            // VariableNumberがグローバルの時
            if (this.VariableReference == EnumVariableReference.Global &&
                this.VariableNumber.Equals(oGlobalVariableNumber) == true)
            {
                // ローカル変数に切り替える
                this.VariableReference = EnumVariableReference.Local;
                // The data source is matched on reference scope and number only, not on DataType,
                // so a matching stored global number is switched even for pasted text. A clone of
                // the local number is stored, so later edits to the caller's instance do not reach
                // this object.
                this.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }

            // - - - 前景色 - - -
            if (this.m_oForeGroundColor != null &&
                this.m_oForeGroundColor.DataType == EnumDataType.Variable &&
                this.m_oForeGroundColor.VariableReference == EnumVariableReference.Global &&
                this.m_oForeGroundColor.VariableNumber != null &&
                this.m_oForeGroundColor.VariableNumber.Equals(oGlobalVariableNumber) == true)
            {
                // A color switches only when it is variable-driven (DataType Variable), global,
                // and its non-null number equals the given one. The held color instance is changed
                // in place, with a cloned local number.
                this.m_oForeGroundColor.VariableReference = EnumVariableReference.Local;
                this.m_oForeGroundColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }

            // - - - 背景色 - - -
            if (this.m_oBackGroundColor != null &&
                this.m_oBackGroundColor.DataType == EnumDataType.Variable &&
                this.m_oBackGroundColor.VariableReference == EnumVariableReference.Global &&
                this.m_oBackGroundColor.VariableNumber != null &&
                this.m_oBackGroundColor.VariableNumber.Equals(oGlobalVariableNumber) == true)
            {
                // Same test and in-place switch for the background color.
                this.m_oBackGroundColor.VariableReference = EnumVariableReference.Local;
                this.m_oBackGroundColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }

            // - - - 線カラー - - -
            if (this.m_oLineColor != null &&
                this.m_oLineColor.DataType == EnumDataType.Variable &&
                this.m_oLineColor.VariableReference == EnumVariableReference.Global &&
                this.m_oLineColor.VariableNumber != null &&
                this.m_oLineColor.VariableNumber.Equals(oGlobalVariableNumber) == true)
            {
                // Same test and in-place switch for the line color.
                this.m_oLineColor.VariableReference = EnumVariableReference.Local;
                this.m_oLineColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }
        }

        #endregion

        #region ExportVariable

        /// <summary>選択された変数番号を指定されたグローバル変数番号に置換するための処理</summary>
        /// <param name="oLocalVariableNumber">差し替え処理として、置き換えの矢印の始点にあたる指定されたローカル変数番号</param>
        /// <param name="oGlobalVariableNumber">差し替え処理として、置き換えの矢印の終点にあたる、変更後となる指定されたグローバル変数番号</param>
        public override void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
        {
            // 各プロパティ毎の処理
            base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);

            // - - - データソース - - -
            // VariableReferenceと
            // VariableNumberがローカルの時
            if (this.VariableReference == EnumVariableReference.Local &&
                this.VariableNumber.Equals(oLocalVariableNumber) == true)
            {
                // グローバル変数に切り替える
                this.VariableReference = EnumVariableReference.Global;
                // Unlike ImportVariable, the given global number instance itself is stored, not a
                // clone, so this object and the caller hold the same instance. The reference-based
                // setter still notifies VariableNumber and VariableName.
                this.VariableNumber = oGlobalVariableNumber;
            }

            // - - - 前景色 - - -
            if (this.m_oForeGroundColor != null &&
                this.m_oForeGroundColor.DataType == EnumDataType.Variable &&
                this.m_oForeGroundColor.VariableReference == EnumVariableReference.Local &&
                this.m_oForeGroundColor.VariableNumber != null &&
                this.m_oForeGroundColor.VariableNumber.Equals(oLocalVariableNumber) == true)
            {
                // Mirror of the ImportVariable color rule: a variable-driven local color with an
                // equal number becomes global in place and receives the shared global instance.
                this.m_oForeGroundColor.VariableReference = EnumVariableReference.Global;
                this.m_oForeGroundColor.VariableNumber = oGlobalVariableNumber;
            }

            // - - - 背景色 - - -
            if (this.m_oBackGroundColor != null &&
                this.m_oBackGroundColor.DataType == EnumDataType.Variable &&
                this.m_oBackGroundColor.VariableReference == EnumVariableReference.Local &&
                this.m_oBackGroundColor.VariableNumber != null &&
                this.m_oBackGroundColor.VariableNumber.Equals(oLocalVariableNumber) == true)
            {
                // Same local-to-global switch for the background color.
                this.m_oBackGroundColor.VariableReference = EnumVariableReference.Global;
                this.m_oBackGroundColor.VariableNumber = oGlobalVariableNumber;
            }

            // - - - 線カラー - - -
            if (this.m_oLineColor != null &&
                this.m_oLineColor.DataType == EnumDataType.Variable &&
                this.m_oLineColor.VariableReference == EnumVariableReference.Local &&
                this.m_oLineColor.VariableNumber != null &&
                this.m_oLineColor.VariableNumber.Equals(oLocalVariableNumber) == true)
            {
                // Same local-to-global switch for the line color.
                this.m_oLineColor.VariableReference = EnumVariableReference.Global;
                this.m_oLineColor.VariableNumber = oGlobalVariableNumber;
            }
        }

        #endregion
        #region CheckVariable

        /// <summary>グローバル変数番号一覧を取得します(再帰検索なし)</summary>
        /// <returns>グローバル変数番号一覧</returns>
        public override List<VariableNumber> GetGlobalVariableNumbers()
        {
            // Starts from the base list and appends this object's own references: the data source
            // plus three colors, each only when variable-driven, global and valid. At most four
            // entries are added here. The same number can appear more than once, and the live
            // instances are added rather than copies.
            List<VariableNumber> oVariableNumbers = base.GetGlobalVariableNumbers();

            if (this.DataType == EnumDataType.Variable &&
                this.VariableReference == EnumVariableReference.Global &&
                this.VariableNumber != null &&
                this.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.VariableNumber);
            }

            if (this.m_oForeGroundColor != null &&
                this.m_oForeGroundColor.DataType == EnumDataType.Variable &&
                this.m_oForeGroundColor.VariableReference == EnumVariableReference.Global &&
                this.m_oForeGroundColor.VariableNumber != null &&
                this.m_oForeGroundColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oForeGroundColor.VariableNumber);
            }
            if (this.m_oBackGroundColor != null &&
                this.m_oBackGroundColor.DataType == EnumDataType.Variable &&
                this.m_oBackGroundColor.VariableReference == EnumVariableReference.Global &&
                this.m_oBackGroundColor.VariableNumber != null &&
                this.m_oBackGroundColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oBackGroundColor.VariableNumber);
            }
            if (this.m_oLineColor != null &&
                this.m_oLineColor.DataType == EnumDataType.Variable &&
                this.m_oLineColor.VariableReference == EnumVariableReference.Global &&
                this.m_oLineColor.VariableNumber != null &&
                this.m_oLineColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oLineColor.VariableNumber);
            }
            return oVariableNumbers;
        }

        /// <summary>ローカル変数番号一覧を取得します(再帰検索なし)</summary>
        /// <returns>ローカル変数番号一覧</returns>
        public override List<VariableNumber> GetLocalVariableNumbers()
        {
            // Mirror of GetGlobalVariableNumbers for local references. Up to four live instances
            // are appended to the base list, and duplicates are kept.
            List<VariableNumber> oVariableNumbers = base.GetLocalVariableNumbers();

            if (this.DataType == EnumDataType.Variable &&
                this.VariableReference == EnumVariableReference.Local &&
                this.VariableNumber != null &&
                this.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.VariableNumber);
            }

            if (this.m_oForeGroundColor != null &&
                this.m_oForeGroundColor.DataType == EnumDataType.Variable &&
                this.m_oForeGroundColor.VariableReference == EnumVariableReference.Local &&
                this.m_oForeGroundColor.VariableNumber != null &&
                this.m_oForeGroundColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oForeGroundColor.VariableNumber);
            }
            if (this.m_oBackGroundColor != null &&
                this.m_oBackGroundColor.DataType == EnumDataType.Variable &&
                this.m_oBackGroundColor.VariableReference == EnumVariableReference.Local &&
                this.m_oBackGroundColor.VariableNumber != null &&
                this.m_oBackGroundColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oBackGroundColor.VariableNumber);
            }
            if (this.m_oLineColor != null &&
                this.m_oLineColor.DataType == EnumDataType.Variable &&
                this.m_oLineColor.VariableReference == EnumVariableReference.Local &&
                this.m_oLineColor.VariableNumber != null &&
                this.m_oLineColor.VariableNumber.IsValid == true)
            {
                oVariableNumbers.Add(this.m_oLineColor.VariableNumber);
            }
            return oVariableNumbers;
        }

        /// <summary>変数添加符有りのハンドルを取得する。</summary>
        /// <param name="sVariablePrefix">(out)Prefix文字列 (存在しない時 string.empty)</param>
        /// <param name="sVariableSuffix">(out)Suffix文字列(存在しない時 string.empty)</param>
        /// <returns>対象のオブジェクトが変数添加符ありの変数オブジェクトであれば真を返す。</returns>
        public override bool GetVariableWithText(out string sVariablePrefix, out string sVariableSuffix)
        {
            // The base call fills the out values first. They are overwritten only when
            // HasVariableWithText holds, so on a false result the caller receives whatever the
            // base produced.
            base.GetVariableWithText(out sVariablePrefix, out sVariableSuffix);
            
            if (this.HasVariableWithText == true)
            {
                sVariablePrefix = this.VariablePrefix;
                sVariableSuffix = this.VariableSuffix;

                return true;
            }
            
            return false;
        }
        #endregion

        /// <summary>Windowsフォントをコンストラクタの初期値を元にBoldRate,ItalicRate対応して修正する。</summary>
        public override void WindowsFontRecovery()
        {
            // エラー状態でない場合は実行しない。
            if (this.IsWindowsFontError == false)
            {
                // Nothing is changed unless IsWindowsFontError reports a problem, so a font that
                // passes those checks is never replaced. Printer-font settings match neither
                // branch below and stay as they are.
                return;
            }
        
            if (this.m_oFontTypeSettings is WindowsFontSettings)
            {
                 bool bIsPUDByFamilyName = false;
                // First path: the font name is set, the Win32 family name is empty, and the name
                // is in the PUD family list. The default PUD typeface for the current bold and
                // italic flags is then applied with a final false argument, and success ends the
                // recovery.
                WindowsFontSettings oSettings = this.m_oFontTypeSettings as WindowsFontSettings;

                // フォント名を持っていてWin32FamilyNameを持っていない時
                if (oSettings != null && string.IsNullOrEmpty(oSettings.FontName) == false &&
                    string.IsNullOrEmpty(oSettings.Win32FamilyName) == true)
                {
                    // 欠落したプロパティを元にPUDを割り出す
                    WindowsFontTypeFaces oTypeFaces = WindowsFontTypeFaces.GetInstance();

                    // フォント名がPUD系
                    if (oTypeFaces.GetPUDHinbanFamilyName().Contains(oSettings.FontName) == true)
                    {
                        TypeFaceItem item;
                        if (oTypeFaces.GetDefaultPUDHinban(oSettings.IsBold,
                            oSettings.IsItalic,
                            out item) == true)
                        {
                            //PUD
                            oSettings.SetFont(item.FontFamilyName, item.FontFamilyNameCulture,
                                              item.FontStyle, item.FontWeight, item.FontStretch,
                                              item.Win32FamilyName, item.Win32FamilyNameCulture
                                              , false);
                            bIsPUDByFamilyName = true;
                        }
                    }
                }
                
                if(bIsPUDByFamilyName)
                {
                    return;
                }

                // それ以外はデザイン時
                if (oSettings != null)
                {
                // デザイン時(Win32FamilyName以外)
                 WindowsFontTypeFaces oTypeFaces = WindowsFontTypeFaces.GetInstance();
                // Fallback for every other Windows case: the design typeface's Win32 family is
                // looked up for the current bold and italic flags, and that typeface replaces the
                // failing font.
                TypeFaceItem oDesignItem = oTypeFaces.DesignTypeface;

                TypeFaceItem recoveryItem = oTypeFaces.GetTypeFaceFromWin32Family(oDesignItem.Win32FamilyName,
                    oSettings.IsBold,
                    oSettings.IsItalic);
            

             // WPFでの描画指定
             oSettings.SetFont(recoveryItem.FontFamilyName, recoveryItem.FontFamilyNameCulture,
                                recoveryItem.FontStyle, recoveryItem.FontWeight, recoveryItem.FontStretch,
                                recoveryItem.Win32FamilyName, recoveryItem.Win32FamilyNameCulture);
                }
            }
            else if (this.m_oFontTypeSettings is WindowsFontGDISettings)
            {
                WindowsFontGDISettings oSetting = this.m_oFontTypeSettings as WindowsFontGDISettings;
                if (oSetting != null)
                {
                      // デザイン時(Win32FamilyName以外)
                      WindowsFontTypeFaces oTypeFaces = WindowsFontTypeFaces.GetInstance();
                      TypeFaceItem oDesignItem = oTypeFaces.DesignTypeface;

                      TypeFaceItem recoveryItem = oTypeFaces.GetTypeFaceFromWin32Family(oDesignItem.Win32FamilyName,
                          oSetting.IsBold,
                          oSetting.IsItalic);
                      // WPFでの描画指定
                      oSetting.SetFont(recoveryItem.FontFamilyName, recoveryItem.FontFamilyNameCulture,
                                         recoveryItem.FontStyle, recoveryItem.FontWeight);
#pragma warning disable 618
                    oSetting.LFFaceName = recoveryItem.FontFamilyName;
#pragma warning restore 618
                }
            }
        }

        /// <summary>印字モードのゲッター</summary>
        /// <param name="oPrinterInfo">プリンタの情報</param>
        /// <returns>印字モード</returns>
        public override EnumPrintingMode GetPrintingMode(PrinterInfo oPrinterInfo)
        {
            // プリンタのフォントで描画する場合はコマンド(高速モード)
            if (this.m_eFontType == EnumFontType.Printer)
            {
                // Only the font family decides: printer fonts use Command, while Windows and GDI
                // fonts are rendered as Graphic. oPrinterInfo is not read.
                return EnumPrintingMode.Command;
            }
            else
            {
                return EnumPrintingMode.Graphic;
            }
        }

        #region TrimEndLineBreak

        /// <summary>文字列に最後の改行文字含まれる場合改行文字削除</summary>
        /// <remarks> 改行数文字削除</remarks>
        /// <param name="sValue">文字列</param>
        /// <returns>処理後の文字列</returns>
        public string TrimEndLineBreak(string sValue)
        {
            // Removes at most one trailing line break, because nCrlf caps the count at 1. A
            // trailing "\r\n" is removed as a pair; otherwise a lone trailing "\n" or "\r" is
            // removed. Example: "AB\r\n\r\n" becomes "AB\r\n", "AB\n" becomes "AB", and "AB" is
            // unchanged. Null or empty input is returned as given.
            string sResult = sValue;

            int nCrlf = 1;
            int nLineBreakCount = 0;
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r\n") == true)
            {
                // Remove from LastIndexOf cuts from the last occurrence to the end. Since the
                // string ends with the break, that occurrence is the trailing one, so nothing
                // earlier is lost.
                sResult = sResult.Remove(sResult.LastIndexOf("\r\n"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r\n") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\r\n"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\n") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\n"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\r"));
                nLineBreakCount++;
            }
            // From here the checks repeat the earlier patterns. After one removal the counter
            // stops them, and without a removal the string ends with no break, so they change
            // nothing.
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r\n") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\r\n"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\n") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\n"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\r"));
                nLineBreakCount++;
            }
            if (string.IsNullOrEmpty(sResult) == false &&
                sResult.EndsWith("\r\n") == true &&
                nLineBreakCount < nCrlf)
            {
                sResult = sResult.Remove(sResult.LastIndexOf("\r\n"));
                nLineBreakCount++;
            }
            return sResult;
        }

        #endregion

        #region GetGraphicData

        /// <summary>GraphicDataを取得する。</summary>
        /// <param name="bDebugSaveFile">デバック時にファイル保存</param>
        /// <param name="oPrinter">プリンタ</param>
        /// <param name="nPixelWidth">(out)横幅(Pixel単位)</param>
        /// <param name="nPixelHeight">(out)縦幅(Pixel単位)</param>
        /// <param name="nRealWidth">(out)横幅(Real単位)</param>
        /// <param name="nRealHeight">(out)縦幅(Real単位)</param>
        /// <returns>出力データ。</returns>
        /// <remarks>グラフィック情報生成はTextShapeDrawingのメソッドを利用する。</remarks>
        public byte[] GetGraphicData(
            bool bDebugSaveFile,
            Printer.Printer oPrinter,
            out int nPixelWidth,
            out int nPixelHeight,
            out int nRealWidth,
            out int nRealHeight)
        {
            double nWidth;
            double nHeight;
           
            Color oPrintColor;
            
            //イメージの生成・回転を行う
            switch (this.PrintColor)
            {
                // Maps PrintColor to the opaque ink color passed to the renderer: one of three
                // grays for the gray settings, and black for any other value. White is passed as
                // the second color.
                case EnumPrintColor.LightGray:
                    oPrintColor = Color.FromArgb(255, 192, 192, 192);
                    break;

                case EnumPrintColor.Gray:
                    oPrintColor = Color.FromArgb(255, 128, 128, 128);
                    break;

                case EnumPrintColor.DarkGray:
                    oPrintColor = Color.FromArgb(255, 64, 64, 64);
                    break;
                default:
                    oPrintColor = Colors.Black;
                    break;
            }

            // トレース情報を取る設定かの確認する
            bool bIsOutputTraceInfo = this.IsOutputTrace || this.IsOutputWinFontLog;
            // Trace data is collected when either trace output or Windows font logging is on. Log
            // files are written only with font logging, and the configured drawing count for the
            // log is passed through.
            bool bIsOutputLogFile = this.IsOutputWinFontLog;
            int nOutputWinFontLogDrawingNumOfTimes = this.WinFontLogDrawingNumOfTimes;

            // The rendered text is m_sPrintTextData, not PasteText, and it is null until
            // SetPrintTextData runs. GetBrush writes the trace lists and the comparison error flag
            // straight into this object's fields through out arguments, replacing values from any
            // earlier rendering.
            Brush oBrush = TextShapeDrawing.GetBrush(
                this,
                oPrinter,
                this.m_sPrintTextData,
                out nWidth,
                out nHeight,
                oPrintColor,
                Colors.White,
                bIsOutputTraceInfo,
                out this.m_oDrawingTraceData,
                out this.m_oDrawingBitmapTraceData,
                bIsOutputLogFile,
                nOutputWinFontLogDrawingNumOfTimes,
                true,
                out this.m_bIsWinFontCmpError);

            // Real sizes are the renderer's double sizes rounded half away from zero: 12.5 becomes
            // 13 and 12.49 becomes 12. Pixel sizes come back separately from
            // CreateGraphicDataCore, which converts the brush with the Simple method.
            nRealWidth = (int)Math.Round(nWidth, 0, MidpointRounding.AwayFromZero);
            nRealHeight = (int)Math.Round(nHeight, 0, MidpointRounding.AwayFromZero);
            return CreateGraphicDataCore(oBrush, EnumConvertMethod.Simple, bDebugSaveFile,
                nWidth, nHeight,
                out nPixelWidth, out nPixelHeight);
        }
        #endregion

        #region CreatePrintGraphicData

        /// <summary>出力時のグラフィック情報を生成して保持する。</summary>
        /// <param name="oPrinter">プリンタ</param>
        public void CreatePrintGraphicData(Printer.Printer oPrinter)
        {
            // Renders with debug file saving off, and caches the bytes plus all four sizes in
            // fields for GetPrintGraphicData. It must run after SetPrintTextData so the intended
            // text is drawn.
            this.m_nPrintGraphic = this.GetGraphicData(
                false,
                oPrinter,
                out this.m_nPrintPixelWidth,
                out this.m_nPrintPixelHeight,
                out this.m_nPrintRealWidth,
                out this.m_nPrintRealHeight);
        }
        #endregion

        #region GetPrintGraphicData

        /// <summary>出力時のグラフィック情報を取得する。</summary>
        /// <param name="nPixelWidth">(out)横幅(Pixel単位)</param>
        /// <param name="nPixelHeight">(out)縦幅(Pixel単位)</param>
        /// <param name="nRealWidth">(out)横幅(Real単位)</param>
        /// <param name="nRealHeight">(out)縦幅(Real単位)</param>
        /// <returns>出力時のグラフィック情報取得。</returns>
        public byte[] GetPrintGraphicData(
            out int nPixelWidth,
            out int nPixelHeight,
            out int nRealWidth,
            out int nRealHeight)
        {
            // Returns the cached values without rendering. Before any CreatePrintGraphicData, the
            // bytes are null and all four sizes are 0.
            nPixelWidth = this.m_nPrintPixelWidth;
            nPixelHeight = this.m_nPrintPixelHeight;
            nRealWidth = this.m_nPrintRealWidth;
            nRealHeight = this.m_nPrintRealHeight;
            return this.m_nPrintGraphic;
        }

        #endregion

        #region ClearPrintGraphicData

        /// <summary>印字時のグラフィック情報をクリアする。</summary>
        public void ClearPrintGraphicData()
        {
            // Only the byte array is released. The four cached sizes keep the values from the last
            // rendering.
            this.m_nPrintGraphic = null;
        }
        #endregion

        /// <summary>
        /// Clears the base trace data first, then drops the two lists from the last GetGraphicData.
        /// DrawingTraceData and DrawingBitmapTraceData return null until the next rendering.
        /// </summary>
        public override void ClearTraceData()
        {
            base.ClearTraceData();
            m_oDrawingTraceData = null;
            m_oDrawingBitmapTraceData = null;
        }

        #region CanStartStop

        /// <summary>S C C行う指定になっているか調べる。</summary>
        /// <returns>S C C 行う：true 行わない：false</returns>
        public bool CanStartStop()
        {
            #region S C C が行なわれないゲート
            // With no check digit there is no start/stop handling.
            if (this.CheckDigitType == EnumCheckDigitType.None)
            {
                return false;
            }
            #endregion

            // True only for six types: the five CODABAR NW7 variants and CODE39 MOD43. Every other
            // check-digit type returns false.
            if (this.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_7DR ||
                this.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_7DSR ||
                this.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_9DR ||
                this.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_9DSR ||
                this.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_MOD16 ||
                this.CheckDigitType == EnumCheckDigitType.CODE39_MOD43)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region GetCdStartStopLength

        /// <summary>CD、Start位置Chr、Stop位置Chrの合計の取得</summary>
        /// <param name="oEncoding">文字列のエンコード</param>
        /// <returns>CD、Start位置Chr、Stop位置Chrの合計</returns>
        public int GetCdStartStopLength(Encoding oEncoding)
        {
            // Returns 0 when no check digit is chosen or its settings are null. Otherwise the
            // count starts at 1 for the check digit, and start/stop types add the encoded byte
            // counts of non-empty StartChar and StopChar. Example: CODE39_MOD43 with start "*" and
            // stop "*" under ASCII gives 1 + 1 + 1 = 3. A type without start/stop gives 1.
            if (this.CheckDigitType == EnumCheckDigitType.None ||
                this.CdAutomaticSettings == null)
            {
                return 0;
            }
            // StartStopのあるバーコードの場合はStart,Stopの文字列を取得する
            int nSumCdStartStop = 1;

            // StartStopで固定文字を設定できるバーコードか？
            if (this.CanStartStop() == true)
            {
                // start値が入力されていた場合は文字コードを取得
                if (string.IsNullOrEmpty(this.StartChar) == false)
                {
                    nSumCdStartStop += oEncoding.GetByteCount(this.StartChar);
                }
                // stop値が入力されていた場合は文字コードを取得
                if (string.IsNullOrEmpty(this.StopChar) == false)
                {
                    nSumCdStartStop += oEncoding.GetByteCount(this.StopChar);
                }
            }
            return nSumCdStartStop;
        }

        #endregion

        #region IsLineFeed

        /// <summary>
        /// テキストオブジェクトの改行が有効かを返します
        /// </summary>
        /// <returns>改行が有効の場合は true。無効の場合は false。</returns>
        public bool IsLineFeed()
        {
            // Reads the line-feed flag from the settings class that matches FontType; any type
            // other than Windows and Printer is read as GDI settings. The cast result is
            // dereferenced directly, so FontTypeSettings must match FontType.
            if (this.FontType == EnumFontType.Windows)
            {
                return (this.FontTypeSettings as WindowsFontSettings).IsLineFeed;
            }
            else if (this.FontType == EnumFontType.Printer)
            {
                return (this.FontTypeSettings as PrinterFontSettings).IsLineFeed;
            }
            else
            {
                return (this.FontTypeSettings as WindowsFontGDISettings).IsLineFeed;
            }
        }

        #endregion

        /// <summary>
        /// Sets the field directly and always replaces the settings with fresh defaults of the
        /// matching class; any type other than Windows and Printer gets GDI defaults. Unlike the
        /// FontType setter, this keeps the enum and the settings consistent. There is no equality
        /// check, so the notifications below fire even when the type is unchanged.
        /// </summary>
        public void ChangeFontType(EnumFontType eFontType)
        {
            m_eFontType = eFontType;
            // フォント種別設定初期化
            if (eFontType == EnumFontType.Windows)
            {
                m_oFontTypeSettings = WindowsFontSettings.CreateDefaultDataInstance();
            }
            else if (eFontType == EnumFontType.Printer)
            {
                m_oFontTypeSettings = new PrinterFontSettings();
            }
            else
            {
                m_oFontTypeSettings = WindowsFontGDISettings.CreateDefaultDataInstance();
            }

            // 変更通知
            // フォントタイプ
            NotifyPropertyChanged("FontType");
            // FontType, FontTypeSettings and PrintColor are notified normally. FontName and
            // PrintingMode follow under the lowered inherited flag, which is raised again at the
            // end.
            NotifyPropertyChanged("FontTypeSettings");

            NotifyPropertyChanged("PrintColor");

            // フォント名の再評価
            m_bCanShowPropertyChanged = false;
            NotifyPropertyChanged("FontName");

            // 印字モードを再評価する
            NotifyPropertyChanged("PrintingMode");
            m_bCanShowPropertyChanged = true;
        }

        /// <summary>
        /// フォント種別を変更します。NG,MIの場合(DisableFontTypeがある時)は既存のフォント指定を引き継ぎます
        /// </summary>
        /// <param name="eFontType">フォント種別</param>
        public void ChangeFontType(EnumFontType eFontType, Text oOldText,
                                   ref List<string> oLog, ref List<string> lstFontNotFound)
        {
            // The old text's FontType decides. When it already used the same Windows or GDI
            // family, this object's current settings are kept, so Windows to Windows leaves them
            // untouched. Switching to printer fonts always creates fresh PrinterFontSettings. A
            // type that matches none of the three branches changes only the enum.
            Text cloneOldText = (Text)oOldText.Clone();
            m_eFontType = eFontType;
            // フォント種別設定初期化
            if (eFontType == EnumFontType.Windows)
            {
                if (cloneOldText.FontType != EnumFontType.Windows)
                {
                    //設定にないフォン種別の場合は、デフォルト
                    m_oFontTypeSettings = WindowsFontSettings.CreateDefaultDataInstance();
                }
            }
            else if (eFontType == EnumFontType.Printer)
            {
                m_oFontTypeSettings = new PrinterFontSettings();
            }
            else if (eFontType == EnumFontType.WindowsGDI)
            {
                if (cloneOldText.FontType != EnumFontType.WindowsGDI)
                {
                    m_oFontTypeSettings = WindowsFontGDISettings.CreateDefaultDataInstance();
                }
            }

            // Same notification sequence as the single-argument ChangeFontType, including the
            // lowered flag around FontName and PrintingMode.
            NotifyPropertyChanged("FontType");
            NotifyPropertyChanged("FontTypeSettings");

            NotifyPropertyChanged("PrintColor");

            // フォント名の再評価
            m_bCanShowPropertyChanged = false;
            NotifyPropertyChanged("FontName");

            // 印字モードを再評価する
            NotifyPropertyChanged("PrintingMode");
            m_bCanShowPropertyChanged = true;
        }


        /// <summary>フォント名取得メソッド</summary>
        /// <param name="PrinterInfo">プリンタの情報</param>
        /// <returns>フォント名を取得する</returns>
        public string GetFontNameString(PrinterInfo PrinterInfo)
        {
            // Windows fonts return the Win32 family name for the current UI culture. Printer fonts
            // take the first PrinterInfo font whose model equals the settings' FontName; LINQ
            // First throws InvalidOperationException when none match. Settings of the wrong class
            // fail on dereference.
            if (FontType == EnumFontType.Windows)
            {
                WindowsFontSettings oWindows = this.FontTypeSettings as WindowsFontSettings;
                return oWindows.GetWin32FamilyCurrentUICultureName();
            }
            if (FontType == EnumFontType.Printer)
            {
                PrinterFontSettings oPrinter = this.FontTypeSettings as PrinterFontSettings;
                string sModel = oPrinter.FontName;
                var oFont = PrinterInfo.Fonts.Where(oItem => oItem.FontBasic.Model.Equals(sModel)).First();
                return oFont.ToString();
            }
            if (FontType == EnumFontType.WindowsGDI)
            {
                
                WindowsFontGDISettings oGDI = this.FontTypeSettings as WindowsFontGDISettings;
                return oGDI.FontName;
            }
            // Reached only for a FontType outside the three families, which is reported as an
            // InvalidOperationException.
            throw new InvalidOperationException();
        }

        /// <summary>Windowsフォントを設定します</summary>
        public void SetWindowsFont(string sFontName, string sFontNameCulture, FontStyle oStyle,
            int nWeight, int nStretch,
            string sWin32FamilyName, string sWin32FamilyNameCulture,
            bool bUpdateBoldItalic = true)
        {
            // Applies only to Windows fonts held in WindowsFontSettings. Printer fonts, GDI fonts
            // and a mismatched settings class return silently without any notification.
            if (FontType == EnumFontType.Printer)
            {
                return;
            }
            else if (FontType == EnumFontType.WindowsGDI)
            {
                return;
            }

            WindowsFontSettings oSetting = this.FontTypeSettings as WindowsFontSettings;
            if (oSetting == null)
            {
                return;
            }

            oSetting.SetFont(sFontName, sFontNameCulture, oStyle, nWeight, nStretch,
                sWin32FamilyName, sWin32FamilyNameCulture, bUpdateBoldItalic);
            
            // After the settings are updated, only Win32FontName is notified.
            NotifyPropertyChanged("Win32FontName");
            return;
        }

        public void SetWindowsFontGDI(string sFontName, string sFontNameCulture, FontStyle oStyle,
            int nWeight, int nStretch,
            string sWin32FamilyName, string sWin32FamilyNameCulture,
            ref Win32APIs.GDI32.LOGFONT logfont,
            bool bUpdateBoldItalic = true)
        {
            // Applies only to GDI fonts held in WindowsFontGDISettings. The other cases return
            // silently and no property notification is raised on any path.
            if (FontType == EnumFontType.Printer)
            {
                return;
            }
            else if (FontType == EnumFontType.Windows)
            {
                return;
            }

            WindowsFontGDISettings oSetting = this.FontTypeSettings as WindowsFontGDISettings;
            if (oSetting == null)
            {
                return;
            }
            // The LOGFONT character set, clip and output precision, pitch and family, and quality
            // are narrowed to byte. Escapement and orientation are passed as they are.
            // ChangeNameLogFont runs before SetFont, and the ref LOGFONT is only read.
            oSetting.ChangeNameLogFont(sFontName, (byte)logfont.lfCharSet, (byte)logfont.lfClipPrecision,
                                        (byte)logfont.lfOutPrecision, (byte)logfont.lfPitchAndFamily, (byte)logfont.lfQuality,
                                        logfont.lfEscapement, logfont.lfOrientation);
            oSetting.SetFont(sFontName, sFontNameCulture, oStyle, nWeight);
            return;
        }

        /// <summary>文字配置と文字割付を利用できるかどうかを取得します</summary>
        /// <param name="eDeviceType">デバイスタイプ</param>
        /// <returns>利要できるならばTrue</returns>
        /// <remarks>利用できない場合は、文字配置=左寄せ、横方向に文字割付=行わない</remarks>
        public bool IsEnabaleAlignGlyphSettings(EnumDeviceType eDeviceType)
        {
            // Windowsフォントでない場合はTrue
            if (this.FontType != EnumFontType.Windows)
            {
                // Only a Windows font with WindowsFontSettings can restrict glyph alignment. Every
                // other case returns true, and the final decision is delegated to the settings for
                // the given device type.
                return true;
            }

            // 設定がWindowsフォントでない場合はTrue
            if (this.FontTypeSettings is WindowsFontSettings == false)
            {
                return true;
            }
            WindowsFontSettings oSetting = this.FontTypeSettings as WindowsFontSettings;
            if (oSetting == null)
            {
                return true;
            }

            return oSetting.IsEnabaleAlignGlyphSettings(eDeviceType);
        }

        /// <summary>文字配置と文字割付の利用可否に応じて現にある値を変更します</summary>
        /// <param name="eDeviceType">デバイスタイプ</param>
        /// <remarks>利用できない場合は、文字配置=左寄せ、横方向に文字割付=行わない</remarks>
        public void UpdateAlignGlyphSettings(EnumDeviceType eDeviceType)
        {
            // Windowsフォントでない場合はTrue
            if (this.FontType != EnumFontType.Windows)
            {
                return;
            }

            // 設定がWindowsフォントでない場合はTrue
            if (this.FontTypeSettings is WindowsFontSettings == false)
            {
                return;
            }
            WindowsFontSettings oSetting = this.FontTypeSettings as WindowsFontSettings;
            if (oSetting == null)
            {
                return;
            }
            // The settings adjust their own values for the device first. Only then is availability
            // checked, and this object's alignments are reset if needed.
            oSetting.UpdateAlignGlyphSettings(eDeviceType);

            // 文字配置と文字割付を利用できないのならば
            if (this.IsEnabaleAlignGlyphSettings(eDeviceType))
            {
                return;
            }
            // When alignment is unavailable, an Even alignment is reset to Top or Left, which
            // equal the Const defaults. Other alignment values are kept, and the setters notify
            // the change.
            if (this.AreaVerticalAlignment == EnumAreaVerticalAlignment.Even)
            {
                // 初期値に設定
                this.AreaVerticalAlignment = EnumAreaVerticalAlignment.Top;
            }
            if (this.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Even)
            {
                // 初期値に設定
                this.AreaHorizontalAlignment = EnumAreaHorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// 先頭にTAGを設定するか?を取得する
        /// </summary>
        /// <returns>当プロパティの設定値</returns>
        public bool GetUseDataAsTags()
        {
            // The stored flag counts only for Windows fonts. GDI and printer fonts always give
            // false.
            if (this.FontType != EnumFontType.Windows)
            {
                return false;
            }
            return this.IsUseDataAsTags;
        }

        /// <summary>プロポーショナル時にデータタグ使用可能判定取得(取得)</summary>
        /// <returns>プロポーショナル時にデータタグ使用可能判定</returns>
        public bool IsAvailableFontWidthDataTag()
        {
            // GDI fonts give false and printer fonts give true. Windows fonts give true only when
            // IsAutoFontWidth is set or the settings object is missing or of another class.
            if (this.FontType == EnumFontType.WindowsGDI)
            {
                return false;
            }
            else if (this.FontType != EnumFontType.Windows)
            {
                return true;
            }
            WindowsFontSettings oSetting = this.FontTypeSettings as WindowsFontSettings;
            if (oSetting == null)
            {
                return true;
            }

            if (oSetting.IsAutoFontWidth)
            {
                return true;
            }
            return false;
        }

        /// <summary>プロポーショナルのバーコードの指定、Symbol設定変数の指定でデータタグ使用可能判定取得(取得)</summary>
        /// <returns>プロポーショナルのバーコードの指定、Symbol設定変数の指定でデータタグ使用可能判定</returns>
        public bool IsAvailableVariableAsDataTag(VariableItem oVariableItem)
        {
            // 変数がSymbol変数でない場合
            if (oVariableItem.Type != EnumVariableType.Symbol)
            {
                // Only Symbol variables are excluded; every other variable type allows data tags.
                // oVariableItem is dereferenced, so it must not be null.
                return true;
            }
            return false;
        }

        /// <summary>CD付加時のデータタグ使用可能判定取得(取得)</summary>
        /// <returns>CD付加時のデータタグ使用可能判定</returns>
        public bool IsAvailableCdWithDataTag()
        {
            // Data tags and an automatic check digit exclude each other: true only while
            // CheckDigitType is None.
            if (this.CheckDigitType == EnumCheckDigitType.None)
            {
                return true;
            }
            return false;
        }

        /// <summary>履歴保存で使用するタグ処理後の文字列を取得</summary>
        /// <param name="value">元の文字列</param>
        /// <param name="mlEdit">編集処理で使用するライブラリ</param>
        /// <returns>タグ処理後の文字列を取得</returns>
        public string GetPrintHistoryValue(string value, MLEdit mlEdit)
        {
            string sResult = value;
            //先頭のタグを除去する
            mlEdit.PackString(sResult, '\u0004'.ToString(),
                false, out sResult);

            //他のタグを除去する
            mlEdit.PackString(sResult, '\u0005'.ToString(),
                false, out sResult);

            //データタグ処理後
            sResult = CommandBuilder.ReplaceAiIndicator(sResult, true);
            //結果を返却
            return sResult;
        }

        #region Area関連

        /// <summary>
        /// 描画領域の矩形(オブジェクトを囲む矩形 - 100%, dot)を文字領域定義の値更新を元に変更する。
        /// 文字領域定義有効でない場合は何もしない。
        /// 
        /// この値はAreaShapeRectの値に反映されるがXmlへ出力されない
        /// 
        /// </summary>
        private void UpdateAreaShapeRect()
        {
            // 文字領域有効で無いならば何もしない
            if(this.HasAreaDefinition == false)
            {
                // Without an area definition the drawing size is left alone.
                return;
            }

            // 基本クラス(DesignObject)ではGetのみで
            // 変更方法は提供されていない。

            // SetはDesignObject.AreaShapeWidth
            // ,DesignObject.AreaShapeHeightを使用する。

            base.AreaShapeWidth = this.AreaSizeWidth;
            // The base setters are used because this class overrides AreaShapeWidth and
            // AreaShapeHeight to route through FitToAreaShapeSize. Calling the overrides here
            // would re-enter FitToAreaShapeSize and the AreaSize setters.
            base.AreaShapeHeight = this.AreaSizeHeight;
       }
        /// <summary>
        /// 描画領域の矩形(オブジェクトを囲む矩形 - 100%, dot)を編集値に合わせて変更する
        /// 文字領域定義を有効としている場合は、文字領域定義と合わせて変更する
        /// </summary>
        /// <param name="nNewWidth"> 理想の横幅。100%-10倍値(dot)</param>
        /// <param name="nNewHeight">理想の縦幅。100%-10倍値(dot)</param>
        private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
        {
            // Widthは設定可能な最大値で制限
            // Heightは設定可能な最大値で制限

            if (this.HasAreaDefinition == true)
            {
                // With an area defined, only an upper bound is applied. Example: maximums 400 by
                // 500 and a request of 520 by 300 give an area of 400 by 300, which the AreaSize
                // setters then copy into the base drawing size.
                if (nNewWidth > this.MaxAreaSizeWidth)
                {
                    nNewWidth = this.MaxAreaSizeWidth;
                }
                if (nNewHeight > this.MaxAreaSizeHeight)
                {
                    nNewHeight = this.MaxAreaSizeHeight;
                }

                // Width is set before height, so the width setter rewrites the base size with the
                // old height first and the height setter completes it. Each setter that sees a
                // change also raises ShapeImageUpdated.
                this.AreaSizeWidth  = nNewWidth;
                this.AreaSizeHeight = nNewHeight;
            }
            // 文字領域定義で任意の値を設定していないときは
            //   任意サイズでの移動可能
            else
            {
                // With no area defined, the base size takes the requested values without clamping,
                // and no ShapeImageUpdated is raised from this path.
                base.AreaShapeWidth  = nNewWidth;
                base.AreaShapeHeight = nNewHeight;
            }
        }

        #endregion




        #region 描画処理関連

        #region UpdateShapeImage

        /// <summary>画像の再描画のトリガー</summary>
        private void UpdateAreaShapeImage()
        {
            // Imageを更新してXamlを更新させる
            EventHandler handler = this.ShapeImageUpdated;
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate to invoke. The event field is
            // non-serialized, so subscribers are not carried through serialization.
            if (handler != null) handler(this, EventArgs.Empty);
        }


        #endregion

        #endregion

        #region SetPrintTextData

        /// <summary>
        /// 印字時の文字列(GetPrintData)をStrCustomで解決したものを設定
        /// JobExecの印字反映API(JobEditExecRun)が呼ばれる時に利用される
        /// </summary>
        /// <param name="sPrintTextData">文字列</param>
        public void SetPrintTextData(string sPrintTextData)
        {
           // Only stored; GetGraphicData reads it on the next rendering. The field is
           // non-serialized, so it has to be set again after the object is restored.
           m_sPrintTextData = sPrintTextData;
        }
        #endregion
    }
}
