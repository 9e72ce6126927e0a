/*
 * Defines the abstract base for objects placed on a design, holding position, rotation, print
 * colour and mode, print-condition settings, area size and preview text, plus the Reverse subclass
 * that draws a sized rectangle. Each setter calls NotifyPropertyChanged only when the value really
 * changes, and the combined setters (Location, AreaShapeSize, AreaShapeRect) write every field
 * first and notify afterwards. Clone builds the copy through the runtime type's parameterless
 * constructor, then copies fields and deep-clones the settings objects. Import and Export methods
 * move variable and check-table references between global and local scope. CreateGraphicDataCore
 * renders a brush into padded pixel data, and BeginInit and EndInit bracket bulk changes before
 * one shape update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Text;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.Graphic;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// デザインオブジェクトの基本クラス
    /// </summary>
    [Serializable]
    public abstract class DesignObject : MLDataBase
    {
        #region 定数定義

        /// <summary>
        /// Coordinate bounds of -5000 to 5000 for X and Y. The X, Y, Location and AreaShapeRect
        /// setters in this class do not enforce them, so any range check has to happen at the
        /// caller.
        /// </summary>
        public struct MinValue
        {
            /// <summary>
            /// X座標の最小値
            /// </summary>
            public const int X = -5000;
            /// <summary>
            /// Y座標の最小値
            /// </summary>
            public const int Y = -5000;
        }

        public struct MaxValue
        {
            /// <summary>
            /// X座標の最大値
            /// </summary>
            public const int X = 5000;
            /// <summary>
            /// Y座標の最大値
            /// </summary>
            public const int Y = 5000;
        }

        /// <summary>
        /// 名称の最大長
        /// </summary>
        public const int NameMaxLength = 128;

        /// <summary>
        /// Smallest allowed module width, 1/6 of a unit, which is about 0.1667. It is kept as a
        /// double because the value is fractional.
        /// </summary>
        public struct ModuleWidth
        {
            /// <summary>
            /// モジュール幅の最小値
            /// </summary>
            public const double Min = 1d / 6d;
        }

        /// <summary>
        /// 簡易グラフィックの定数
        /// </summary>
        public class SimpleGraphic
        {
            /// <summary>
            /// 調整値の既定値
            /// </summary>
            public const int Default = 128;
        }

        /// <summary>
        /// プロパティ名
        /// </summary>
        public class BasePropertyName
        {
            /// <summary>
            /// These strings are the names passed to NotifyPropertyChanged. Listeners match on
            /// these exact names, so renaming a property without updating its constant here stops
            /// its change notifications from matching.
            /// </summary>
            public const string Name = "Name";
            public const string PlaceOnSheet = "PlaceOnSheet";
            public const string X = "X";
            public const string Y = "Y";
            public const string Rotation = "Rotation";
            public const string PrintColor = "PrintColor";
            public const string PrintMode = "PrintMode";
            public const string PrintConditionSettings = "PrintConditionSettings";
            public const string IsHistorySave = "IsHistorySave";
            public const string CanHistorySaveSetting = "CanHistorySaveSetting";
            public const string CanMouseOperation = "CanMouseOperation";
            public const string SimpleGraphicAdjust = "SimpleGraphicAdjust";
            public const string AreaShapeWidth = "AreaShapeWidth";
            public const string AreaShapeHeight = "AreaShapeHeight";
            public const string AreaShapeSize = "AreaShapeSize";
            public const string UpdateShape = "UpdateShape";
            public const string PrintingMode = "PrintingMode";
            public const string CanPreview = "CanPreview";
        }

        #endregion

        #region メンバー変数

        /// <summary>
        /// オブジェクトの種類
        /// </summary>
        private EnumObjectType m_eObjectType;
        /// <summary>
        /// X
        /// </summary>
        private int m_nX;
        /// <summary>
        /// Y
        /// </summary>
        private int m_nY;
        /// <summary>
        /// 回転
        /// </summary>
        private EnumRotation m_eRotation;
        /// <summary>
        /// 印字色
        /// </summary>
        private EnumPrintColor m_ePrintColor;
        /// <summary>
        /// 印字モード
        /// </summary>
        private EnumPrintMode m_ePrintMode;
        /// <summary>
        /// 履歴保存するか
        /// </summary>
        private bool m_bIsHistorySave;
        /// <summary>
        /// 事前生成コマンド
        /// </summary>
        private ArrayOfGeneratedCommand m_oPregeneratedCommands;
        /// <summary>
        /// 領域の幅
        /// </summary>
        private int m_nAreaShapeWidth;
        /// <summary>
        /// 領域の高さ
        /// </summary>
        private int m_nAreaShapeHeight;
        /// <summary>
        /// 初期化中フラグ
        /// </summary>
        [NonSerialized]
        private bool m_bIsBeginingInit;
        /// <summary>
        /// トレースを出力するか
        /// </summary>
        [NonSerialized]
        private bool m_bIsOutputTrace;
        /// <summary>
        /// 描画トレース用ビットマップ
        /// </summary>
        [NonSerialized]
        private BitmapSource m_oDrawingTraceBitmap;
        /// <summary>
        /// WindowsフォントのログをOutputフォルダに出力するか
        /// </summary>
        [NonSerialized]
        private bool m_bIsOutputWinFontLog;
        /// <summary>
        /// WindowsフォントのWindowsフォント再設定が必要なエラーが発生した場合true
        /// </summary>
        [NonSerialized]
        private bool m_bIsWinFontCompError;
        /// <summary>
        /// Windowsフォントのログに対してDrawingVisualの描画を実行した回数
        /// </summary>
        [NonSerialized]
        private int m_nWinFontLogDrawingNumOfTimes;

        /// <summary>
        /// オブジェクト名
        /// </summary>
        private string m_sName = string.Empty;
        /// <summary>
        /// 用紙に配置するフラグ
        /// </summary>
        private bool m_bPlaceOnSheet = true;

        /// <summary>
        /// 印字条件情報
        /// </summary>
        private PrintConditionSettings m_oPrintConditionSettings = new PrintConditionSettings();
        /// <summary>
        /// マウスで操作可能か
        /// </summary>
        private bool m_bCanMouseOperation = true;
        /// <summary>
        /// 簡易グラフィック調整値
        /// </summary>
        private int m_nSimpleGraphicAdjust = SimpleGraphic.Default;

        /// <summary>
        /// 文字列変更時の通知処理を行うか
        /// </summary>
        [NonSerialized]
        protected bool m_bCanShowPropertyChanged = true;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eObjectType">オブジェクトの種類を指定します。</param>
        protected DesignObject(EnumObjectType eObjectType)
        {
            // The object type is fixed here and nothing in the class changes it later. Clone does
            // not copy it either, so it always comes from the subclass constructor.
            m_eObjectType = eObjectType;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eObjectType">オブジェクトの種類を指定します。</param>
        /// <param name="sName">オブジェクト名を指定します。</param>
        protected DesignObject(EnumObjectType eObjectType, string sName)
        {
            // The name is stored without being checked. Callers that need a valid name must call
            // ValidateName first.
            m_eObjectType = eObjectType;
            m_sName = sName;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// コンパクト設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public abstract bool CanCompactSetting
        {
            // Each concrete subclass supplies this value. Reverse returns true.
            get;
        }

        /// <summary>
        /// 基本設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public abstract bool CanBasicSetting
        {
            get;
        }

        /// <summary>
        /// 帳票マスク設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public abstract bool CanFormOverLay
        {
            // Reverse returns false, so that object type cannot be used as a form overlay.
            get;
        }

        /// <summary>
        /// オブジェクトの種類を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public EnumObjectType ObjectType
        {
            get { return m_eObjectType; }
        }

        /// <summary>
        /// 名称を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set
            {
                // The comparison is ordinal and case sensitive. Assigning "Abc" over "abc"
                // therefore notifies, even though EqualsName treats the two names as equal.
                // Assigning the same string again raises nothing.
                if (value != m_sName)
                {
                    m_sName = value;
                    NotifyPropertyChanged(BasePropertyName.Name);
                }
            }
        }

        /// <summary>
        /// X座標を取得または設定します。
        /// </summary>
        public virtual int X
        {
            get { return m_nX; }
            set
            {
                // The value is not clamped to MinValue or MaxValue here. Overrides of X or Y are
                // not called by Location or AreaShapeRect, because those setters write m_nX and
                // m_nY directly.
                if (value != m_nX)
                {
                    m_nX = value;
                    NotifyPropertyChanged(BasePropertyName.X);
                }
            }
        }

        /// <summary>
        /// Y座標を取得または設定します。
        /// </summary>
        public virtual int Y
        {
            get { return m_nY; }
            set
            {
                if (value != m_nY)
                {
                    m_nY = value;
                    NotifyPropertyChanged(BasePropertyName.Y);
                }
            }
        }

        /// <summary>
        /// 回転を取得または設定します。
        /// </summary>
        public EnumRotation Rotation
        {
            get { return m_eRotation; }
            set
            {
                if (value != m_eRotation)
                {
                    m_eRotation = value;
                    NotifyPropertyChanged(BasePropertyName.Rotation);
                }
            }
        }

        /// <summary>
        /// 印字色を取得または設定します。
        /// </summary>
        public EnumPrintColor PrintColor
        {
            get { return m_ePrintColor; }
            set
            {
                if (value != m_ePrintColor)
                {
                    m_ePrintColor = value;
                    NotifyPropertyChanged(BasePropertyName.PrintColor);
                    // PrintingMode is notified too, because GetPrintingModeByPrintColor derives
                    // the printing mode from this colour. For example, going from Black to Gray
                    // switches that result from Command to Graphic.
                    NotifyPropertyChanged(BasePropertyName.PrintingMode);
                }
            }
        }

        /// <summary>
        /// 印字モードを取得または設定します。
        /// </summary>
        public EnumPrintMode PrintMode
        {
            get { return m_ePrintMode; }
            set
            {
                if (value != m_ePrintMode)
                {
                    m_ePrintMode = value;
                    NotifyPropertyChanged(BasePropertyName.PrintMode);
                    // CanHistorySaveSetting reads PrintMode, since it is false when PrintMode is
                    // NotPrint. Listeners bound to it must be told whenever the mode changes.
                    NotifyPropertyChanged(BasePropertyName.CanHistorySaveSetting);// 設定可否
                }
            }
        }

        /// <summary>
        /// 印字条件設定を取得または設定をします。
        /// </summary>
        public PrintConditionSettings PrintConditionSettings
        {
            get { return m_oPrintConditionSettings; }
            set
            {
                // The check uses reference identity. Assigning a different but equal settings
                // object still notifies. Changing members inside the current object raises nothing
                // from this class.
                if (!ReferenceEquals(value, m_oPrintConditionSettings))
                {
                    m_oPrintConditionSettings = value;
                    NotifyPropertyChanged(BasePropertyName.PrintConditionSettings);
                }
            }
        }

        /// <summary>
        /// 履歴保存をするか取得または設定します。
        /// </summary>
        public bool IsHistorySave
        {
            get { return m_bIsHistorySave; }
            set
            {
                if (value != m_bIsHistorySave)
                {
                    m_bIsHistorySave = value;
                    NotifyPropertyChanged(BasePropertyName.IsHistorySave);
                }
            }
        }

        /// <summary>
        /// 履歴保存を実行するかを取得します。
        /// </summary>
        [XmlIgnore]
        public bool IsActualHistorySave
        {
            // The stored flag only takes effect when the setting is allowed. For example, with
            // IsHistorySave true and PrintMode set to NotPrint, this returns false.
            get { return IsHistorySave && CanHistorySaveSetting; }
        }

        /// <summary>
        /// 履歴保存を設定できるか取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool CanHistorySaveSetting
        {
            // The base IsVisibleHistorySaveSetting is false, so this is false unless a subclass
            // overrides it. Reverse overrides neither property, so for Reverse it is always false.
            get { return this.IsVisibleHistorySaveSetting && !(this.PrintMode == EnumPrintMode.NotPrint); }
        }

        /// <summary>
        /// 履歴保存を設定する項目の可視・不可視を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool IsVisibleHistorySaveSetting
        {
            get { return false; }
        }

        /// <summary>
        /// マウス操作が可能かを取得または設定します。
        /// </summary>
        public bool CanMouseOperation
        {
            get { return m_bCanMouseOperation; }
            set
            {
                if (value != m_bCanMouseOperation)
                {
                    m_bCanMouseOperation = value;
                    NotifyPropertyChanged(BasePropertyName.CanMouseOperation);
                }
            }
        }

        /// <summary>
        /// 簡易グラフィックの調整値を取得または設定します。
        /// </summary>
        public virtual int SimpleGraphicAdjust
        {
            get { return m_nSimpleGraphicAdjust; }
            set
            {
                if (value != m_nSimpleGraphicAdjust)
                {
                    m_nSimpleGraphicAdjust = value;
                    NotifyPropertyChanged(BasePropertyName.SimpleGraphicAdjust);
                }
            }
        }

        /// <summary>
        /// 事前生成コマンドを取得または設定します。
        /// </summary>
        public ArrayOfGeneratedCommand PregeneratedCommands
        {
            get { return m_oPregeneratedCommands; }
            set
            {
                if (!ReferenceEquals(value, m_oPregeneratedCommands))
                {
                    m_oPregeneratedCommands = value;
                    // The property name is passed as a literal because BasePropertyName has no
                    // constant for it. Any listener must match this exact text.
                    NotifyPropertyChanged("PregeneratedCommands");
                }
            }
        }

        /// <summary>
        /// 用紙に配置するフラグを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool PlaceOnSheet
        {
            // XmlIgnore keeps this flag out of XML serialization. The field is still not marked
            // NonSerialized, so binary serialization keeps it.
            get { return m_bPlaceOnSheet; }
            set
            {
                if (value != m_bPlaceOnSheet)
                {
                    m_bPlaceOnSheet = value;
                    NotifyPropertyChanged(BasePropertyName.PlaceOnSheet);
                }
            }
        }

        /// <summary>
        /// 位置を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public IntPoint Location
        {
            get { return new IntPoint(X, Y); }
            set
            {
                // Both fields are updated before any notification is raised, so a handler for X
                // already sees the new Y. For example, moving from (10,20) to (10,30) raises only
                // the Y notification.
                bool bXChanged = false;
                if (value.X != m_nX)
                {
                    m_nX = value.X;
                    bXChanged = true;
                }

                bool bYChanged = false;
                if (value.Y != m_nY)
                {
                    m_nY = value.Y;
                    bYChanged = true;
                }

                if (bXChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.X);
                }

                if (bYChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.Y);
                }
            }
        }

        /// <summary>
        /// 領域の幅を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual int AreaShapeWidth
        {
            get { return m_nAreaShapeWidth; }
            set
            {
                if (value != m_nAreaShapeWidth)
                {
                    m_nAreaShapeWidth = value;
                    NotifyPropertyChanged(BasePropertyName.AreaShapeWidth);
                }
            }
        }

        /// <summary>
        /// 領域の高さを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual int AreaShapeHeight
        {
            get { return m_nAreaShapeHeight; }
            set
            {
                if (value != m_nAreaShapeHeight)
                {
                    m_nAreaShapeHeight = value;
                    NotifyPropertyChanged(BasePropertyName.AreaShapeHeight);
                }
            }
        }

        /// <summary>
        /// 領域の大きさを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual IntSize AreaShapeSize
        {
            // This getter reads the virtual width and height, so an override such as Reverse's is
            // reflected here.
            get { return new IntSize(AreaShapeWidth, AreaShapeHeight); }
            set
            {
                // The size notification is raised once, after the individual width and height
                // notifications, and only if at least one of them changed. For example, setting
                // 30x20 over 30x20 raises nothing.
                bool bWidthChanged = false;
                if (value.Width != m_nAreaShapeWidth)
                {
                    m_nAreaShapeWidth = value.Width;
                    bWidthChanged = true;
                }

                bool bHeightChanged = false;
                if (value.Height != m_nAreaShapeHeight)
                {
                    m_nAreaShapeHeight = value.Height;
                    bHeightChanged = true;
                }

                if (bWidthChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeWidth);
                }

                if (bHeightChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeHeight);
                }

                if (bWidthChanged || bHeightChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeSize);
                }
            }
        }

        /// <summary>
        /// 領域を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual IntRect AreaShapeRect
        {
            // The rectangle is built from the virtual X, Y and area getters.
            get { return new IntRect(X, Y, AreaShapeWidth, AreaShapeHeight); }
            set
            {
                // All four fields are written before any notification. The notifications then go
                // out in the order X, Y, width, height, and finally size if the width or height
                // changed.
                bool bXChanged = false;
                if (value.X != m_nX)
                {
                    m_nX = value.X;
                    bXChanged = true;
                }

                bool bYChanged = false;
                if (value.Y != m_nY)
                {
                    m_nY = value.Y;
                    bYChanged = true;
                }

                bool bWidthChanged = false;
                if (value.Width != m_nAreaShapeWidth)
                {
                    m_nAreaShapeWidth = value.Width;
                    bWidthChanged = true;
                }

                bool bHeightChanged = false;
                if (value.Height != m_nAreaShapeHeight)
                {
                    m_nAreaShapeHeight = value.Height;
                    bHeightChanged = true;
                }

                if (bXChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.X);
                }

                if (bYChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.Y);
                }

                if (bWidthChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeWidth);
                }

                if (bHeightChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeHeight);
                }

                if (bWidthChanged || bHeightChanged)
                {
                    NotifyPropertyChanged(BasePropertyName.AreaShapeSize);
                }
            }
        }

        /// <summary>
        /// オブジェクト位置の編集が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool CanEditPos
        {
            get { return false; }
        }

        /// <summary>
        /// プロパティ画面に表示される名称を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual string NameString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// プロパティ画面に表示される種別を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual string TypeString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// プロパティ画面に表示されるデータを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual string DataString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// データ参照種別を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual EnumDataReferenceType DataReferenceType
        {
            get { return EnumDataReferenceType.Other; }
        }


        /// <summary>
        /// グローバルなデータ参照をもっているかを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool HasGlobalDataReference
        {
            get { return false; }
        }

        /// <summary>
        /// グローバルな印字条件参照をもっているかを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool HasGlobalInfoReference
        {
            get
            {
                // All three conditions must hold: conditional printing, a variable as the
                // condition data source, and a Global reference. Any other combination returns
                // false.
                if (PrintMode == EnumPrintMode.Condition &&
                    (PrintConditionSettings.ConditionDataType == EnumConditionDataType.Variable) &&
                    (PrintConditionSettings.VariableReference == EnumVariableReference.Global))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 作成中かを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsCreating { get; set; }

        /// <summary>
        /// Windows フォントがインストールされていない等が原因でエラーが発生したかを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool IsWindowsFontError
        {
            get { return false; }
        }

        /// <summary>
        /// 使用していないのに（使用しないのに選択済み）Windows フォントがインストールされていない等が原因でエラーが発生したかを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public virtual bool IsWindowsFontErrorOnNotUse
        {
            get { return false; }
        }
        #endregion

        #region プレビュー用プロパティ

        /// <summary>
        /// プレビュー文字列を取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public string PreviewObjectData { get; private set; }

        /// <summary>
        /// プレビュー文字列のエンコードを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public Encoding PreviewDataEncoding { get; private set; }

        /// <summary>
        /// プレビューに出力可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool CanPreview
        {
            // A null or empty PreviewObjectData still counts as previewable. Only the exact marker
            // string set through SetPreviewData makes this false.
            get { return (PreviewObjectData != "@NOT_PRINT_ITEM@"); }
            private set { }
        }

        /// <summary>
        /// 文字列変更時の通知処理を行うかを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool CanShowPropertyChanged
        {
            get { return m_bCanShowPropertyChanged; }
            protected set
            {
                // The backing field is protected, so subclasses may also write it directly. The
                // base setters in this class do not read it.
                if (m_bCanShowPropertyChanged != value)
                {
                    m_bCanShowPropertyChanged = value;
                }
            }
        }

        /// <summary>
        /// 初期化中かを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsBeginingInit
        {
            get
            {
                return m_bIsBeginingInit;
            }
            protected set
            {
                // Assigning the current value again is ignored. BeginInit and EndInit are the
                // members in this class that change the flag.
                if (m_bIsBeginingInit == value) return;

                m_bIsBeginingInit = value;
            }
        }
        #endregion

        /// <summary>
        /// トレースを出力するかを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsOutputTrace
        {
            get 
            {
                // Like the other non-serialized diagnostics below, this flag is not copied by
                // Clone. After binary deserialization it reverts to its default.
                return m_bIsOutputTrace; 
            }
            set 
            {
                m_bIsOutputTrace = value; 
            }
        }

        /// <summary>
        /// 描画トレース用ビットマップを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public BitmapSource DrawingTraceBitmap
        {
            get 
            { 
                // This is set only by CreateGraphicDataCore, and only while IsOutputTrace is true.
                // ClearTraceData resets it to null.
                return m_oDrawingTraceBitmap; 
            }
        }

        /// <summary>
        /// WindowsフォントのログをOutputフォルダに出力するかを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsOutputWinFontLog
        {
            get 
            {
                return m_bIsOutputWinFontLog; 
            }
            set 
            {
                m_bIsOutputWinFontLog = value; 
            }
        }

        /// <summary>
        /// WindowsフォントのWindowsフォント再設定が必要なエラーが発生したかを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsWinFontCompError
        {
            get 
            {
                return m_bIsWinFontCompError; 
            }
            set 
            { 
                m_bIsWinFontCompError = value; 
            }
        }

        /// <summary>
        /// Windowsフォントのログに対してDrawingVisualの描画を実行した回数を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public int WinFontLogDrawingNumOfTimes
        {
            get 
            { 
                return m_nWinFontLogDrawingNumOfTimes; 
            }
            set 
            { 
                m_nWinFontLogDrawingNumOfTimes = value; 
            }
        }

        #region メソッド

        /// <summary>
        /// 形状更新のために Property Changed を発生させます。
        /// </summary>
        public void UpdateShape()
        {
            // Notifies listeners under the UpdateShape name without changing any data. EndInit
            // calls this once after a batch of changes.
            NotifyPropertyChanged(BasePropertyName.UpdateShape);
        }

        /// <summary>
        /// 名称を検証します
        /// </summary>
        /// <param name="sName">検証対象の名称を指定します。</param>
        /// <returns>名称として正当な場合は true を、名称としてふさわしくない場合は false を返します。</returns>
        public static bool ValidateName(string sName)
        {
            // Null and empty names fail. Names longer than NameMaxLength fail too, so 128
            // characters is valid and 129 is not. A name made only of whitespace passes.
            if (string.IsNullOrEmpty(sName)) return false;
            if (sName.Length > NameMaxLength) return false;

            return true;
        }

        public override object Clone()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the runtime
            // type, as Reverse has. The new instance takes its object type from that constructor.
            DesignObject oClone = Activator.CreateInstance(this.GetType()) as DesignObject;
            // Fields are assigned directly, so the copy raises no notifications for these values.
            // The preview text and encoding are shared, and the diagnostic trace fields are left
            // at their defaults.
            oClone.m_sName = this.Name;
            oClone.m_nX = this.X;
            oClone.m_nY = this.Y;
            oClone.m_eRotation = this.Rotation;
            oClone.m_ePrintColor = this.PrintColor;
            oClone.m_ePrintMode = this.PrintMode;
            oClone.m_bIsHistorySave = this.IsHistorySave;
            oClone.m_bCanMouseOperation = this.CanMouseOperation;
            oClone.m_nSimpleGraphicAdjust = this.SimpleGraphicAdjust;
            oClone.m_bPlaceOnSheet = this.PlaceOnSheet;
            oClone.m_nAreaShapeWidth = this.AreaShapeWidth;
            oClone.m_nAreaShapeHeight = this.AreaShapeHeight;
            oClone.PreviewObjectData = this.PreviewObjectData;
            oClone.PreviewDataEncoding = this.PreviewDataEncoding;
            // The settings are copied through their own Clone, so later edits to one object's
            // conditions do not affect the other. A null value stays null.
            if (PrintConditionSettings != null) {
                oClone.m_oPrintConditionSettings = PrintConditionSettings.Clone() as PrintConditionSettings;
            }
            else
            {
                oClone.m_oPrintConditionSettings = null;
            }
            if (this.PregeneratedCommands != null) {
                // This goes through the property setter, so the clone raises a
                // PregeneratedCommands notification when the source has commands.
                oClone.PregeneratedCommands = this.PregeneratedCommands.Clone() as ArrayOfGeneratedCommand;
            }
            else
            {
                oClone.PregeneratedCommands = null;
            }

            return oClone;
        }

        public bool IsExistsPregeneratedCommands()
        {
            // A null list counts as empty. Otherwise the answer comes from the list's IsExists.
            if (PregeneratedCommands == null)
            {
                return false;
            }

            return PregeneratedCommands.IsExists();
        }

        public void ClearPregeneratedCommand()
        {
            // Clearing goes through the setter, so a notification is raised only when a list was
            // present.
            PregeneratedCommands = null;
        }

        public bool EqualsName(string sName)
        {
            // The comparison ignores case and uses the current culture. Two null names compare
            // equal, so this returns true.
            return (string.Compare(this.Name, sName, true) == 0);
        }

        /// <summary>
        /// DPMを変換します。
        /// </summary>
        /// <param name="nOldDpm">変更前のDPM</param>
        /// <param name="nNewDpm">変更後のDPM</param>
        /// <param name="oNewPrinterInfo">変更後のプリンター情報</param>
        /// <param name="oDeviceType">変更後の機種種別</param>
        public virtual void ExchangeDpm(
            double nOldDpm, 
            double nNewDpm, 
            TELRIVIA.MLV5.Common.Printer.PrinterInfo oNewPrinterInfo, 
            EnumDeviceType oDeviceType)
        {
            // Only the position is converted here, and it goes through the virtual setters, which
            // notify. The printer info and device type are used by overrides such as Reverse's to
            // convert and limit their sizes.
            X = Library.ExchangeDpm(X, nOldDpm, nNewDpm);
            Y = Library.ExchangeDpm(Y, nOldDpm, nNewDpm);
        }

        /// <summary>
        /// パス設定を変更します。
        /// </summary>
        /// <param name="ePathType">パス種別</param>
        /// <param name="sPreviousFolder">変更前のベースフォルダ</param>
        /// <param name="sAfterFolder">変更後のベースフォルダ</param>
        public virtual void UpdatePathSetting(EnumPathType ePathType, string sPreviousFolder, string sAfterFolder)
        {
            // Only a global check table has a file path. For any other condition type the settings
            // are left untouched.
            if (PrintConditionSettings.ConditionType == EnumConditionType.GlobalCheckTable)
            {
                PrintConditionSettings.GlobalCheckFileName = File.Library.ExchangePath(ePathType, PrintConditionSettings.GlobalCheckFileName, sPreviousFolder, sAfterFolder);
            }
        }

        /// <summary>
        /// 変数設定を変更します。
        /// </summary>
        /// <param name="oLocal">ローカル変数</param>
        /// <param name="oGlobal">グローバル変数</param>
        public virtual void UpdateVariableSetting(ArrayOfVariable oLocal, ArrayOfVariable oGlobal)
        {
        }          

        /// <summary>
        /// グローバル変数の参照をローカル変数の参照に切り替えます
        /// </summary>
        /// <param name="oGlobalVariableNumber">グローバル側の修正データ</param>
        /// <param name="oLocalVariableNumber">ローカル側の修正データ</param>
        public virtual void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
        {
            // The settings change only when they reference the given global number. The local
            // number is then stored as a clone, so later edits to the caller's object do not leak
            // in.
            if (PrintConditionSettings.VariableReference == EnumVariableReference.Global && PrintConditionSettings.VariableNumber.Equals(oGlobalVariableNumber))
            {
                PrintConditionSettings.VariableReference = EnumVariableReference.Local;
                PrintConditionSettings.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }
        }

        /// <summary>
        /// ローカル変数を強制的にグローバルにします
        /// </summary>
        /// <param name="oLocalVariableNumber">ローカル側の修正データ</param>
        /// <param name="oGlobalVariableNumber">グローバル側の修正データ</param>
        public virtual void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
        {
            // This is the reverse of ImportVariable. A Local reference matching the given number
            // becomes Global and takes the passed global number as is.
            if (PrintConditionSettings.VariableReference == EnumVariableReference.Local && PrintConditionSettings.VariableNumber.Equals(oLocalVariableNumber))
            {
                PrintConditionSettings.VariableReference = EnumVariableReference.Global;
                PrintConditionSettings.VariableNumber = oGlobalVariableNumber;
            }
        }

        /// <summary>
        /// グローバル印字条件をローカルにします
        /// </summary>
        /// <param name="sLocalCheckTable">ローカルチェックテーブル名称</param>
        public virtual void ImportPrintConditionSettings(string sLocalCheckTable)
        {
            // The switch requires conditional printing, a global check table and a non-empty local
            // name. If the name is empty, nothing changes.
            if (PrintMode == EnumPrintMode.Condition
                && PrintConditionSettings.ConditionType == EnumConditionType.GlobalCheckTable
                && !string.IsNullOrEmpty(sLocalCheckTable)
                )
            {
                this.PrintConditionSettings.ConditionType = EnumConditionType.LocalCheckTable;
                this.PrintConditionSettings.CheckTableName = sLocalCheckTable;
                // A local check table has no file, so the global path is cleared to keep the
                // settings consistent with LocalCheckTable.
                this.PrintConditionSettings.GlobalCheckFileName = string.Empty;
            }
        }

        /// <summary>
        /// ローカル印字条件を強制的にグローバルにします
        /// </summary>
        /// <param name="sGlobalCheckTable">グローバルチェックテーブル名称</param>
        /// <param name="sGlobalCheckTableFilePath">グローバルチェックテーブルファイルパス</param>
        public virtual void ExportPrintConditionSettings(string sGlobalCheckTable, string sGlobalCheckTableFilePath)
        {
            // Both the table name and its file path must be non-empty. Otherwise the local table
            // reference is kept.
            if (PrintMode == EnumPrintMode.Condition
                && PrintConditionSettings.ConditionType == EnumConditionType.LocalCheckTable
                && !string.IsNullOrEmpty(sGlobalCheckTable)
                && !string.IsNullOrEmpty(sGlobalCheckTableFilePath)
                )
            {
                this.PrintConditionSettings.ConditionType = EnumConditionType.GlobalCheckTable;
                this.PrintConditionSettings.CheckTableName = sGlobalCheckTable;
                this.PrintConditionSettings.GlobalCheckFileName = sGlobalCheckTableFilePath;
            }
        }

        /// <summary>
        /// グローバルグラフィックをローカルにします
        /// </summary>
        /// <param name="sGlobalCallName">グローバルグラフィックの呼出し文字列</param>
        /// <param name="sLocalCallName">ローカルグラフィックの呼出し文字列</param>
        public virtual void ImportGraphic(string sGlobalCallName, string sLocalCallName)
        {
        }

        /// <summary>
        /// ローカルグラフィックをグローバルにします。
        /// </summary>
        /// <param name="sLocalCallName">ローカルグラフィックの呼出し文字列</param>
        /// <param name="sGlobalCallName">グローバルグラフィックの呼出し文字列</param>
        public virtual void ExportGraphic(string sLocalCallName, string sGlobalCallName)
        {
        }

        #region 参照ナンバー関連処理

        /// <summary>
        /// グローバルな参照ナンバーを全て取得します
        /// </summary>
        /// <returns>グローバルな参照ナンバーのリスト</returns>
        public virtual List<VariableNumber> GetGlobalVariableNumbers()
        {
            // A new list is returned on each call. The base adds at most one entry, the
            // print-condition variable, and only when it is a Global, non-null and valid reference
            // used by conditional printing. Overrides may add their own references.
            List<VariableNumber> oVariableNumbers = new List<VariableNumber>();

            if (this.PrintMode == EnumPrintMode.Condition && this.PrintConditionSettings.ConditionDataType == EnumConditionDataType.Variable)
            {
                if ((this.PrintConditionSettings.VariableReference == EnumVariableReference.Global) &&
                     (this.PrintConditionSettings.VariableNumber != null) &&
                     (this.PrintConditionSettings.VariableNumber.IsValid))
                {
                    oVariableNumbers.Add(PrintConditionSettings.VariableNumber);
                }
            }

            return oVariableNumbers;
        }

        /// <summary>
        /// ローカルな参照ナンバーを全て取得します
        /// </summary>
        /// <returns>ローカルな参照ナンバーのリスト</returns>
        public virtual List<VariableNumber> GetLocalVariableNumbers()
        {
            // This mirrors GetGlobalVariableNumbers but collects the condition variable only when
            // its reference is Local.
            List<VariableNumber> oVariableNumbers = new List<VariableNumber>();

            if (this.PrintMode == EnumPrintMode.Condition && this.PrintConditionSettings.ConditionDataType == EnumConditionDataType.Variable)
            {
                if ((this.PrintConditionSettings.VariableReference == EnumVariableReference.Local) &&
                    (this.PrintConditionSettings.VariableNumber != null) &&
                    (this.PrintConditionSettings.VariableNumber.IsValid))
                {
                    oVariableNumbers.Add(this.PrintConditionSettings.VariableNumber);
                }
            }

            return oVariableNumbers;
        }

        /// <summary>
        /// グローバルグラフィックの呼出し文字列を全て取得します
        /// </summary>
        /// <returns>グローバルグラフィックの呼出し文字列のリスト</returns>
        public virtual IEnumerable<string> GetGlobalGraphicCallNames()
        {
            // The base object has no graphics, so it yields an empty sequence. Subclasses that
            // reference graphics override this.
            yield break;
        }

        /// <summary>
        /// ローカルグラフィックの呼出し文字列を全て取得します
        /// </summary>
        /// <returns>ローカルグラフィックの呼出し文字列のリスト</returns>
        public virtual IEnumerable<string> GetLocalGraphicCallNames()
        {
            yield break;
        }

        /// <summary>
        /// ローカルチェックテーブル名称を全て取得します
        /// </summary>
        /// <returns>ローカルチェックテーブル名称のリスト</returns>
        public virtual List<string> GetLocalCheckTableNames()
        {
            // At most one name is returned, that of the local check table used for conditional
            // printing. An empty or null name is skipped.
            List<string> oNames = new List<string>();

            if (this.PrintMode == EnumPrintMode.Condition && this.PrintConditionSettings.ConditionType == EnumConditionType.LocalCheckTable)
            {
                if (!string.IsNullOrEmpty(this.PrintConditionSettings.CheckTableName)) oNames.Add(this.PrintConditionSettings.CheckTableName);
            }

            return oNames;
        }

        /// <summary>
        /// 文字列に変数が含まれるかを調べ、変数の前後の文字列を取得します
        /// </summary>
        /// <param name="sVariablePrefix">変数の前の文字列</param>
        /// <param name="sVariableSuffix">変数の後の文字列</param>
        /// <returns>変数の有無</returns>
        public virtual bool GetVariableWithText(out string sVariablePrefix, out string sVariableSuffix)
        {
            // The out values are set to empty even though the method reports that no variable is
            // present, because C# requires out parameters to be assigned.
            sVariablePrefix = string.Empty;
            sVariableSuffix = string.Empty;

            return false;
        }

        #endregion

        /// <summary>
        /// 変数関連の変更通知を受け取ります。
        /// </summary>
        public virtual void VariableChanged()
        {
        }

        /// <summary>
        /// グラフィック関連の変更通知を受け取ります。
        /// </summary>
        public virtual void GraphicChanged()
        {
        }

        /// <summary>
        /// グループを読み取り直す通知を行います。
        /// </summary>
        public void GroupingChanged()
        {
            // This only notifies under the name Grouping. Listeners matching that exact text are
            // expected to reload their grouping.
            NotifyPropertyChanged("Grouping");
        }

        #region デザインデータを読み取る際の補正

        /// <summary>
        /// Windowsフォントのエラーを回復します。
        /// </summary>
        public virtual void WindowsFontRecovery()
        {
        }

        #endregion

        /// <summary>
        /// 事前生成コマンドの有無に関わらず印字モードを取得します。
        /// </summary>
        /// <param name="oPrinterInfo">プリンタ情報</param>
        /// <returns>印字モードを返します。</returns>
        public virtual EnumPrintingMode GetPrintingMode(PrinterInfo oPrinterInfo)
        {
            // The base returns Command whatever the printer. Reverse overrides this to compare its
            // size with the printer's reverse-command limits.
            return EnumPrintingMode.Command;
        }

        #region グラフィック用メソッド

        /// <summary>
        /// グラフィックのデータを取得します。
        /// </summary>
        /// <param name="bDebugSaveFile">BMP画像をファイルシステムへ出力するか</param>
        /// <param name="nPixelWidth">画像の幅</param>
        /// <param name="nPixelHeight">画像の高さ</param>
        /// <returns>グラフィックのデータを返します。</returns>
        public virtual byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
        {
            // The base object produces no image. It returns null with a zero size, and subclasses
            // override this, typically through CreateGraphicDataCore.
            nPixelWidth = 0;
            nPixelHeight = 0;

            return null;
        }

        /// <summary>
        /// 描画トレースのデータをクリアします。
        /// </summary>
        public virtual void ClearTraceData()
        {
            m_oDrawingTraceBitmap = null;
        }

        /// <summary>
        /// 印字色から印字モードを取得します。
        /// </summary>
        /// <returns>印字モードを返します。</returns>
        protected EnumPrintingMode GetPrintingModeByPrintColor()
        {
            EnumPrintingMode ePrintingMode;

            // Black, Reverse and Red can be sent as printer commands. Every other colour,
            // including the gray shades, needs graphic output.
            switch (m_ePrintColor)
            {
                case EnumPrintColor.Black:
                case EnumPrintColor.Reverse:
                case EnumPrintColor.Red:
                    ePrintingMode = EnumPrintingMode.Command;
                    break;
                default:
                    ePrintingMode = EnumPrintingMode.Graphic;
                    break;
            }

            return ePrintingMode;
        }

        /// <summary>
        /// 印字色から描画色を取得します。
        /// </summary>
        /// <returns>描画色を返します。</returns>
        protected Color GetOnColor()
        {
            Color oColor;

            // Black, Reverse and Red draw opaque black, and the grays use the levels 64, 128 and
            // 192. Any other colour gives fully transparent white (alpha 0), so the object draws
            // nothing.
            switch (m_ePrintColor)
            {
                case EnumPrintColor.Black:
                case EnumPrintColor.Reverse:
                case EnumPrintColor.Red:
                    oColor = Color.FromArgb(255, 0, 0, 0);
                    break;
                case EnumPrintColor.DarkGray:
                    oColor = Color.FromArgb(255, 64, 64, 64);
                    break;
                case EnumPrintColor.Gray:
                    oColor = Color.FromArgb(255, 128, 128, 128);
                    break;
                case EnumPrintColor.LightGray:
                    oColor = Color.FromArgb(255, 192, 192, 192);
                    break;
                default:
                    oColor = Color.FromArgb(0, 255, 255, 255);
                    break;
            }

            return oColor;
        }

        /// <summary>
        /// ブラシからグラフィックのデータを作成します。
        /// </summary>
        /// <param name="oBrush">描画するブラシ</param>
        /// <param name="eConvertMethod">変換方法</param>
        /// <param name="bDebugSaveFile">BMP画像をファイルシステムへ出力するか</param>
        /// <param name="nObjectWidth">オブジェクトの幅</param>
        /// <param name="nObjectHeight">オブジェクトの高さ</param>
        /// <param name="nPixelWidth">画像の幅</param>
        /// <param name="nPixelHeight">画像の高さ</param>
        /// <returns>グラフィックのデータを返します。</returns>
        protected byte[] CreateGraphicDataCore(
            Brush oBrush,
            EnumConvertMethod eConvertMethod,
            bool bDebugSaveFile,
            double nObjectWidth,
            double nObjectHeight,
            out int nPixelWidth,
            out int nPixelHeight)
        {
            // 画像の幅と高さは8の倍数に切り上げる
            nPixelWidth = (int)Math.Ceiling(nObjectWidth);
            // For example, a width of 50.2 rounds up to 51, and 51 % 8 is 3, so 5 is added to give
            // 56. A width of 64 is left at 64.
            if (nPixelWidth % 8 != 0)
            {
                nPixelWidth += 8 - nPixelWidth % 8;
            }

            nPixelHeight = (int)Math.Ceiling(nObjectHeight);
            if (nPixelHeight % 8 != 0)
            {
                nPixelHeight += 8 - nPixelHeight % 8;
            }

            // The brush is drawn at the object's exact size onto the padded pixel grid at 96 DPI,
            // so the extra pixels lie beyond the drawn area.
            BitmapSource oBitmap = LibImage.BitmapSourceFromBrush(oBrush, nObjectWidth, nObjectHeight, nPixelWidth, nPixelHeight, 96);
            // The bitmap is kept only while tracing. Otherwise any earlier trace bitmap stays
            // until ClearTraceData is called.
            if (IsOutputTrace)
            {
                m_oDrawingTraceBitmap = oBitmap;
            }

            byte[] bytData;
            // Simple conversion uses SimpleGraphicAdjust, which defaults to 128, and HalfTone uses
            // ordered dithering. Any other method returns the raw BGRA32 pixel bytes without
            // conversion.
            if (eConvertMethod == EnumConvertMethod.Simple)
            {
                LibImage.CreatePrintGraphicWithSimple(oBitmap, true, out bytData, SimpleGraphicAdjust);
            }
            else if (eConvertMethod == EnumConvertMethod.HalfTone)
            {
                LibImage.CreatePrintGraphicWithOrderedDithering(oBitmap, true, out bytData);
            }
            else
            {
                bytData = LibImage.GetBitmapBgra32Pixels(oBitmap);
            }

            return bytData;
        }

        #endregion

        /// <summary>
        /// プレビュー文字列をセットします。
        /// </summary>
        /// <param name="sPreviewData">プレビュー文字列</param>
        /// <param name="oEncoding"><see cref="DesignObject.PreviewObjectData">プレビュー文字列</see>のエンコード</param>
        public virtual void SetPreviewData(string sPreviewData, Encoding oEncoding)
        {
            // The values are stored without any equality check, and CanPreview is always notified.
            // Callers can use IsEqualPreviewData to skip redundant updates.
            PreviewObjectData = sPreviewData;
            PreviewDataEncoding = oEncoding;

            NotifyPropertyChanged(BasePropertyName.CanPreview); // プレビュー可否が変わるため、通知。

        }

        /// <summary>
        /// プレビュー文字列と同一かを取得します。同一の時はtrueを返します。
        /// </summary>
        /// <param name="sPreviewData">チェックするプレビュー文字列</param>
        /// <returns>プレビュー文字列と同一の時はtrueを返します。</returns>
        public virtual bool IsEqualPreviewData(string sPreviewData)
        {
            // Comparison is ordinal. A null argument matches when no preview text has been set.
            return (sPreviewData == this.PreviewObjectData);
        }

        /// <summary>
        /// プレビュー文字列をデザインファイルQUOTE設定を考慮した上でQuote文字列に置換えた文字列を返します。
        /// ライブラリとデザインファイルのQUOTE設定を切り替えた際に無駄にSetPreviewDataを実行しないように使用します。
        /// </summary>
        public string GetPreviewDataText(bool IsQuoteAiIndicator = false)
        {
            // If the text or its encoding is missing, the result is an empty string rather than
            // null.
            if (string.IsNullOrEmpty(this.PreviewObjectData) || this.PreviewDataEncoding == null)
            {
                return string.Empty;
            }

            //テキスト時のみQUOTE対象コードを含む場合付加文字対応を行う。
            if (this.ObjectType == EnumObjectType.Text)
            {
                return CommandBuilder.ReplaceAiIndicator(this.PreviewObjectData, IsQuoteAiIndicator);
            }
            else
            {
                // The text is converted to bytes with the quote handling applied, then decoded
                // back with the same encoding. A null byte result gives an empty string.
                var byteData = CommandBuilder.GetByteData(this.PreviewObjectData, this.PreviewDataEncoding, IsQuoteAiIndicator);
                if (byteData == null)
                {
                    return string.Empty;
                }

                return this.PreviewDataEncoding.GetString(byteData);
            }
        }

        /// <summary>
        /// プレビュー文字列をデザインファイルQUOTE設定を考慮した上でQuote文字列に置換えたバイト配列を
        /// 返します。
        /// ライブラリとデザインファイルのQUOTE設定を切り替えた際に無駄にSetPreviewDataを実行しないように使用します。
        /// </summary>
        public byte[] GetPreviewDataByte(bool IsQuoteAiIndicator = false)
        {
            if (string.IsNullOrEmpty(this.PreviewObjectData) || this.PreviewDataEncoding == null)
            {
                return null;
            }
            if (this.ObjectType == EnumObjectType.Text)
            {
                // Text objects are handled as strings only, so they are rejected here. Callers
                // must check ObjectType or use GetPreviewDataText instead.
                throw new InvalidOperationException();
            }

            return CommandBuilder.GetByteData(this.PreviewObjectData, this.PreviewDataEncoding, IsQuoteAiIndicator);
        }

        #endregion

        #region 初期化

        /// <summary>
        /// 初期化を開始します。
        /// </summary>
        public virtual void BeginInit()
        {
            // Only the flag is set here, and the base setters do not check it. Overrides or
            // listeners decide what to defer while it is true.
            IsBeginingInit = true;
        }

        /// <summary>
        /// 初期化を終了します。
        /// </summary>
        public virtual void EndInit()
        {
            IsBeginingInit = false;
            // The flag is cleared before UpdateShape, so listeners reacting to that notification
            // already see initialization as finished.
            UpdateShape();
        }

        /// <summary>
        /// 逆シリアル化後にシリアル化されないフィールドを初期化します。
        /// </summary>
        /// <param name="context">ストリーミングコンテキスト</param>
        [OnDeserialized]
        private void SetValuesOnDeserialized(StreamingContext context)
        {
            // Binary deserialization leaves NonSerialized fields at their defaults, which would
            // make this flag false. It is restored to true here, and the init flag is cleared.
            m_bCanShowPropertyChanged = true;
            m_bIsBeginingInit = false;
        }

        #endregion

    }

    /// <summary>
    /// A sized rectangle object whose Width and Height are kept equal to the base area size. The
    /// area setters are routed through Width and Height, so both always change together.
    /// </summary>
    [Serializable]
    public class Reverse : DesignObject
    {
        #region メンバー変数

        /// <summary>
        /// 高さ
        /// </summary>
        private int m_nHeight;
        /// <summary>
        /// 幅
        /// </summary>
        private int m_nWidth;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Clone in the base needs this parameterless constructor to create copies through
        /// Activator.CreateInstance.
        /// </summary>
        public Reverse()
            : base(EnumObjectType.Reverse)
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 高さを取得または設定します。
        /// </summary>
        public int Height
        {
            get { return m_nHeight; }
            set
            {
                // A size change also notifies PrintingMode, because GetPrintingMode depends on the
                // width and height. The new value is then copied into the base area size, which
                // raises its own notifications.
                if (value != m_nHeight)
                {
                    m_nHeight = value;
                    NotifyPropertyChanged("Height");
                    NotifyPropertyChanged(BasePropertyName.PrintingMode);
                    UpdateAreaShapeRect();
                }
            }
        }

        /// <summary>
        /// 幅を取得または設定します。
        /// </summary>
        public int Width
        {
            get { return m_nWidth; }
            set
            {
                if (value != m_nWidth)
                {
                    m_nWidth = value;
                    NotifyPropertyChanged("Width");
                    NotifyPropertyChanged(BasePropertyName.PrintingMode);
                    UpdateAreaShapeRect();
                }
            }
        }

        #endregion

        #region DesignObject プロパティ

        /// <summary>
        /// オブジェクト位置の編集が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override bool CanEditPos
        {
            get { return true; }
        }

        /// <summary>
        /// コンパクト設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override bool CanCompactSetting
        {
            get { return true; }
        }

        /// <summary>
        /// 基本設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override bool CanBasicSetting
        {
            get { return true; }
        }

        /// <summary>
        /// 領域の幅を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override int AreaShapeWidth
        {
            get
            {
                return base.AreaShapeWidth;
            }
            set
            {
                // Setting the area width is turned into a Width change, with the height left as it
                // is. For example, with Width 30 and Height 20, assigning 40 sets Width to 40, and
                // base.AreaShapeWidth follows through UpdateAreaShapeRect.
                FitToAreaShapeSize(value, AreaShapeHeight);
            }
        }

        /// <summary>
        /// 領域の高さを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override int AreaShapeHeight
        {
            get
            {
                return base.AreaShapeHeight;
            }
            set
            {
                FitToAreaShapeSize(AreaShapeWidth, value);
            }
        }

        /// <summary>
        /// 領域の大きさを取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override IntSize AreaShapeSize
        {
            get
            {
                return base.AreaShapeSize;
            }
            set
            {
                // The size goes through Width and Height. On this path the AreaShapeSize
                // notification that the base setter would raise is not raised.
                FitToAreaShapeSize(value.Width, value.Height);
            }
        }

        /// <summary>
        /// 領域を取得または設定します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override IntRect AreaShapeRect
        {
            get
            {
                return base.AreaShapeRect;
            }
            set
            {
                // The position is set first and the size second, so the X and Y notifications come
                // before the size notifications.
                Location = value.Location;
                FitToAreaShapeSize(value.Width, value.Height);
            }
        }

        /// <summary>
        /// 帳票マスク設定が可能かを取得します。
        /// </summary>
        [XmlIgnoreAttribute]
        public override bool CanFormOverLay
        {
            get { return false; }
        }

        #endregion

        #region ICloneable メソッド

        public override object Clone()
        {
            // The base clone already copied the area size. Setting Height and then Width through
            // their setters also syncs the area again and raises notifications on the copy.
            Reverse oClone = (Reverse)base.Clone();
            oClone.Height = this.Height;
            oClone.Width = this.Width;

            return oClone;
        }

        #endregion

        #region DesignObject メソッド

        /// <summary>
        /// DPMを変換します。
        /// </summary>
        /// <param name="nOldDpm">変更前のDPM</param>
        /// <param name="nNewDpm">変更後のDPM</param>
        /// <param name="oNewPrinterInfo">変更後のプリンター情報</param>
        /// <param name="oDeviceType">変更後の機種種別</param>
        public override void ExchangeDpm(
            double nOldDpm,
            double nNewDpm,
            PrinterInfo oNewPrinterInfo,
            EnumDeviceType oDeviceType)
        {
            base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);

            // Each size is scaled to the new density and then passed to Library.RoundRange, with
            // the minimum of 8 and the new printer's printable area as bounds. Each assignment
            // goes through the setter and can notify.
            Height = Library.ExchangeDpm(Height, nOldDpm, nNewDpm);
            Height = Library.RoundRange(Height, Const.Height.Min, oNewPrinterInfo.Area.Height);
            Width = Library.ExchangeDpm(Width, nOldDpm, nNewDpm);
            Width = Library.RoundRange(Width, Const.Width.Min, oNewPrinterInfo.Area.Width);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// デザイン作成用パラメータを作成します
        /// </summary>
        /// <param name="sName">名称</param>
        /// <param name="oRect">矩形</param>
        /// <param name="eRotation">回転</param>
        /// <param name="nDotDensity">解像度</param>
        public void SetCreateParameter(string sName, IntRect oRect, EnumRotation eRotation, int nDotDensity)
        {
            // A drag rectangle smaller than the default is enlarged. Each side becomes the larger
            // of the rectangle side and Library.MmToDot applied to the default of 10 at the given
            // density.
            Name = sName;
            Location = oRect.Location;
            Height = Math.Max(Library.MmToDot(nDotDensity, Const.Height.Default), oRect.Height);
            Width = Math.Max(Library.MmToDot(nDotDensity, Const.Width.Default), oRect.Width);
            Rotation = eRotation;
        }

        #endregion

        // 印刷に関する処理
        public override EnumPrintingMode GetPrintingMode(PrinterInfo oPrinterInfo)
        {
            // The height is passed first and the width second. A size within the printer's
            // reverse-command limits prints as a command, and anything larger falls back to a
            // graphic.
            if (oPrinterInfo.ReverseCommand.InBounds(m_nHeight, m_nWidth))
                return EnumPrintingMode.Command;
            else
                return EnumPrintingMode.Graphic;
        }

        #region リージョン無し

        #region コントロール編集時処理

        /// <summary>
        /// 幅と高さに合わせて領域の大きさを更新します。
        /// </summary>
        private void UpdateAreaShapeRect()
        {
            // The base setters are called directly because the overridden ones route back into
            // Width and Height.
            base.AreaShapeWidth = Width;
            base.AreaShapeHeight = Height;
        }

        /// <summary>
        /// 領域の大きさに合わせて幅と高さを設定します。
        /// </summary>
        /// <param name="nNewWidth">オブジェクトの幅</param>
        /// <param name="nNewHeight">オブジェクトの高さ</param>
        private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
        {
            // Width is set before Height, and each setter copies its value into the base area. A
            // value that is unchanged raises nothing.
            Width = nNewWidth;
            Height = nNewHeight;
        }

        #endregion

        #region 定数定義

        /// <summary>
        /// The Default values are given as doubles because they go to Library.MmToDot. The Min
        /// values of 8 are the lower bounds used when ExchangeDpm rescales the size.
        /// </summary>
        public class Const
        {
            internal struct Height
            {
                internal const double Default = 10d;
                public const int Min = 8;
            }

            internal struct Width
            {
                internal const double Default = 10d;
                public const int Min = 8;
            }
        }

        #endregion

        #endregion

    }
}
