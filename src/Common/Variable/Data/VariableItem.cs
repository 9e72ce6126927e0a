/*
 * Holds one variable item's number, name, length, kind, per-kind settings and edit parameters,
 * calling NotifyPropertyChanged when a setter changes a value. Derived properties and Can* methods
 * classify the item from its kind and settings. For sequences, GetInitSequenceValue picks a
 * starting value, GetSequenceUpValue advances it and SaveSequenceValue stores it in the saved,
 * temporary or judged slot. Condition count-up items need SetJudgeSequenceValue first, because the
 * init and save calls read the judge entry it leaves behind. Character sequences carry their last
 * character positions in m_nLastCharIndexes from one step to the next.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Text;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Table;
using MControls = System.Windows.Controls;
using TELRIVIA.MLV5.Common.Print;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 可変項目クラス
    /// </summary>
    [Serializable]
    public class VariableItem : MLDataBase
    {
        #region フィールド

        //可変項目番号
        private VariableNumber m_oNumber;
        
        //名前
        private String m_sName;

        //長さ
        private Int32 m_nLength;

        //種類
        private EnumVariableType m_eType;

        //入力設定
        private InputSettings m_oInputSettings;

        //固定設定
        private FixSettings m_oFixSettings;
        
        //複写設定
        private CopySettings m_oCopySettings;
        
        //連結設定
        private JoinSettings m_oJoinSettings;
        
        //連番設定
        private SequenceSettings m_oSequenceSettings;

        //日時設定
        private DateTimeSettings m_oDateTimeSettings;

        //計算設定
        private CalculateSettings m_oCalculateSettings;

        //条件設定
        private ConditionSettings m_oConditionSettings;
        
        //記号設定
        private SymbolSettings m_oSymbolSettings;

        //システム設定
        private SystemSettings m_oSystemSettings;

        //文字コード設定
        private CharacterSettings m_oCharacterSettings;

        //AI設定
        private AISettingInfo m_oAISettingInfo;

        //編集パラメータ
        private EditParameter m_oEditParameter;

        //編集前可変項目番号
        private VariableNumber m_oOriginalVariableNumber;


        //以下フィールドはシリアライズしない

        //展開状態
        private Boolean m_bIsExpanded;

        /// <summary>
        /// Backs IsNewChild. Unlike the fields below, it carries no NonSerialized attribute. Clone
        /// copies it together with IsExpanded.
        /// </summary>
        private Boolean m_bIsNewChild;

        //条件文字列判定値
        [NonSerialized]
        private Boolean m_bJudgeValue;

        /// <summary>
        /// Judge entry picked by the last SetJudgeSequenceValue call. It can be null while
        /// m_bJudgeValue is true, when the lookup found no entry. In that case the layout init and
        /// save paths fall back to the sequence settings' own SaveValue and SaveValueTemp.
        /// </summary>
        [NonSerialized]
        private JudgeValue m_oJudgeValue;

        //同じ連番値を作成するための前回値文字位置
        [NonSerialized]
        private Int32[] m_nLastCharIndexes;

        //AI編集情報
        [NonSerialized]
        private AIEdit m_oAIEdit;

        //入力中フラグ
        [NonSerialized]
        private string m_sInputObjectID = string.Empty;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 
        /// </summary>
        public VariableItem()
        {
            // Clone builds its copies through this constructor. It yields an Input item of length
            // 1 with only InputSettings and EditParameter allocated, so every other settings
            // property starts null until assigned.
            m_oNumber = new VariableNumber();
            m_sName = String.Empty;
            m_nLength = 1;
            m_eType = EnumVariableType.Input;
            m_oInputSettings = new InputSettings();
            m_oEditParameter = new EditParameter();
        }

        /// <summary>
        /// 可変項目クラスのコンストラクタ
        /// </summary>
        /// <param name="eType"></param>
        public VariableItem(EnumVariableType eType)
        {
            // Allocates only the settings object that matches eType, so the settings properties
            // for other kinds stay null after construction.
            m_oNumber = new VariableNumber();
            m_sName = String.Empty;
            m_nLength = 1;
            m_eType = eType;

            // Fix, Join, DateTime and Symbol items reset the length to 0 in their cases, and the
            // remaining kinds keep length 1. A value outside the listed cases allocates no
            // settings at all and only gets the EditParameter created after the switch.
            switch (eType)
            {
                //入力
                case EnumVariableType.Input:

                    //初期化
                    m_oInputSettings = new InputSettings();
                    
                    break;

                //固定
                case EnumVariableType.Fix:

                    //初期化
                    m_nLength = 0;
                    
                    m_oFixSettings = new FixSettings();
                    
                    break;

                //複写
                case EnumVariableType.Copy:

                    //初期化
                    m_oCopySettings = new CopySettings();
                    
                    break;

                //連結
                case EnumVariableType.Join:

                    //初期化
                    m_nLength = 0;
                    
                    m_oJoinSettings = new JoinSettings();
                    
                    break;

                //連番
                case EnumVariableType.Sequence:

                    //初期化
                    m_oSequenceSettings = new SequenceSettings();
                    
                    break;

                //日時
                case EnumVariableType.DateTime:

                    //初期化
                    m_nLength = 0;
                    
                    m_oDateTimeSettings = new DateTimeSettings();
                    
                    break;

                //計算
                case EnumVariableType.Calculate:

                    //初期化
                    m_oCalculateSettings = new CalculateSettings();
                    
                    break;

                //条件 ※非対応
                case EnumVariableType.Condition:

                    //初期化
                    m_oConditionSettings = new ConditionSettings();
                    
                    // Condition items get a ConditionSettings here. CanBasicSetting,
                    // CanCompactSetting and CanTableConvertSettings all answer false for this
                    // kind.
                    break;

                //記号
                case EnumVariableType.Symbol:

                    //初期化
                    m_nLength = 0;
                    
                    m_oSymbolSettings = new SymbolSettings();

                    break;

                //システム
                case EnumVariableType.System:

                    //初期化
                    m_oSystemSettings = new SystemSettings();
                    break;

                //文字コード
                case EnumVariableType.Character:

                    //初期化
                    m_oCharacterSettings = new CharacterSettings();

                    break;


				//AI
				case EnumVariableType.AI:

					//初期化
					m_oAISettingInfo = new AISettingInfo();
					// AI items get an AISettingInfo. IsBinaryData treats every AI item as binary,
					// and CanBasicSetting always reports true for this kind.
					break;
            }

            // EditParameter is created for every kind, so InputLength and the CanBasic* checks can
            // read its sub-settings on a freshly built item of any type.
            m_oEditParameter = new EditParameter();
        }
        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// 可変項目番号
        /// </summary>
        [XmlElement(IsNullable=false)]
        public VariableNumber Number
        {
            get
            {
                return m_oNumber;
            }

            set
            {
                // The setter calls NotifyPropertyChanged only when the != operator reports a
                // difference, so writing the current value back raises nothing. Every setter in
                // this class follows the same pattern.
                if (value != m_oNumber)
                {
                    //値設定
                    m_oNumber = value;

                    //変更通知
                    NotifyPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        [XmlElement(IsNullable=false)]
        public String Name
        {
            get
            {
                return m_sName;
            }

            set
            {
                // For strings, != compares content, so assigning an equal but distinct string
                // instance does not notify.
                if (value != m_sName)
                {
                    //値設定
                    m_sName = value;

                    //変更通知
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        [XmlElement(IsNullable=false)]
        public Int32 Length
        {
            get
            {
                return m_nLength;
            }

            set
            {
                // Length is the configured size. InputLength derives the editable size from it,
                // and IsCharacterSequenceValue and GetCharacterSequenceUpValue use it as the
                // maximum number of characters.
                if (value != m_nLength)
                {
                    //値設定
                    m_nLength = value;

                    //変更通知
                    NotifyPropertyChanged("Length");
                }
            }
        }

        /// <summary>
        /// 種類
        /// </summary>
        [XmlElement(IsNullable=false)]
        public EnumVariableType Type
        {
            get
            {
                return m_eType;
            }

            set
            {
                // Changing Type neither allocates nor clears any settings object. A caller
                // switching kinds has to assign the matching settings as well, or the new kind's
                // settings property may still be null.
                if (value != m_eType)
                {
                    //値設定
                    m_eType = value;

                    //変更通知
                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// 入力設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public InputSettings InputSettings
        {
            get
            {
                return m_oInputSettings;
            }

            set
            {
                // Null is permitted here and in the other per-kind settings properties
                // (IsNullable=true), and Clone reproduces a null value as null.
                if (value != m_oInputSettings)
                {
                    //値設定
                    m_oInputSettings = value;

                    //変更通知
                    NotifyPropertyChanged("InputSettings");
                }
            }
        }

        /// <summary>
        /// 固定設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public FixSettings FixSettings
        {
            get
            {
                return m_oFixSettings;
            }

            set
            {
                if (value != m_oFixSettings)
                {
                    //値設定
                    m_oFixSettings = value;

                    //変更通知
                    NotifyPropertyChanged("FixSettings");
                }
            }
        }

        /// <summary>
        /// 複写設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public CopySettings CopySettings
        {
            get
            {
                return m_oCopySettings;
            }

            set
            {
                if (value != m_oCopySettings)
                {
                    //値設定
                    m_oCopySettings = value;

                    //変更通知
                    NotifyPropertyChanged("CopySettings");
                }
            }
        }

        /// <summary>
        /// 連結設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public JoinSettings JoinSettings
        {
            get
            {
                return m_oJoinSettings;
            }

            set
            {
                if (value != m_oJoinSettings)
                {
                    //値設定
                    m_oJoinSettings = value;

                    //変更通知
                    NotifyPropertyChanged("JoinSettings");
                }
            }
        }

        /// <summary>
        /// 連番設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public SequenceSettings SequenceSettings
        {
            get
            {
                return m_oSequenceSettings;
            }

            set
            {
                // Most sequence methods below read this object through the field directly, so a
                // Sequence item needs it set before they run.
                if (value != m_oSequenceSettings)
                {
                    //値設定
                    m_oSequenceSettings = value;

                    //変更通知
                    NotifyPropertyChanged("SequenceSettings");
                }
            }
        }

        /// <summary>
        /// 日時設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public DateTimeSettings DateTimeSettings
        {
            get
            {
                return m_oDateTimeSettings;
            }

            set
            {
                if (value != m_oDateTimeSettings)
                {
                    //値設定
                    m_oDateTimeSettings = value;

                    //変更通知
                    NotifyPropertyChanged("DateTimeSettings");
                }
            }
        }

        /// <summary>
        /// 計算設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public CalculateSettings CalculateSettings
        {
            get
            {
                return m_oCalculateSettings;
            }

            set
            {
                if (value != m_oCalculateSettings)
                {
                    //値設定
                    m_oCalculateSettings = value;

                    //変更通知
                    NotifyPropertyChanged("CalculateSettings");
                }
            }
        }

        /// <summary>
        /// 条件設定 ※非対応
        /// </summary>
        [XmlElement(IsNullable=true)]
        public ConditionSettings ConditionSettings
        {
            get
            {
                return m_oConditionSettings;
            }

            set
            {
                if (value != m_oConditionSettings)
                {
                    //値設定
                    m_oConditionSettings = value;

                    //変更通知
                    NotifyPropertyChanged("ConditionSettings");
                }
            }
        }

        /// <summary>
        /// 記号設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public SymbolSettings SymbolSettings
        {
            get
            {
                return m_oSymbolSettings;
            }

            set
            {
                if (value != m_oSymbolSettings)
                {
                    //値設定
                    m_oSymbolSettings = value;

                    //変更通知
                    NotifyPropertyChanged("SymbolSettings");
                }
            }
        }

        /// <summary>
        /// システム設定
        /// </summary>
        [XmlElement(IsNullable=true)]
        public SystemSettings SystemSettings
        {
            get
            {
                return m_oSystemSettings;
            }

            set
            {
                if (value != m_oSystemSettings)
                {
                    //値設定
                    m_oSystemSettings = value;

                    //変更通知
                    NotifyPropertyChanged("SystemSettings");
                }
            }
        }

        /// <summary>
        /// 文字コード設定
        /// </summary>
        [XmlElement(IsNullable = true)]
        public CharacterSettings CharacterSettings
        {
            get
            {
                return m_oCharacterSettings;
            }

            set
            {
                if (value != m_oCharacterSettings)
                {
                    //値設定
                    m_oCharacterSettings = value;

                    //変更通知
                    NotifyPropertyChanged("CharacterSettings");
                }
            }
        }

        /// <summary>
        /// AI設定
        /// </summary>
        [XmlElement(IsNullable = true)]
        public AISettingInfo AISettingInfo
        {
            get
            {
                return m_oAISettingInfo;
            }

            set
            {
                if (value != m_oAISettingInfo)
                {
                    //値設定
                    m_oAISettingInfo = value;

                    //変更通知
                    NotifyPropertyChanged("AISettingInfo");
                }
            }
        }

		/// <summary>
        /// 編集パラメータ
        /// </summary>
        [XmlElement(IsNullable=false)]
        public EditParameter EditParameter
        {
            get
            {
                return m_oEditParameter;
            }

            set
            {
                // EditParameter is declared non-nullable for XML. Several derived properties, such
                // as InputLength and HasTableSettings, read its sub-settings directly.
                if (value != m_oEditParameter)
                {
                    //値設定
                    m_oEditParameter = value;

                    //変更通知
                    NotifyPropertyChanged("EditParameter");
                }
            }
        }


        //以下プロパティはシリアライズしない

        /// <summary>
        /// 編集前可変項目番号
        /// </summary>
        public VariableNumber OriginalVariableNumber
        {
            get
            {
                return m_oOriginalVariableNumber;
            }

            set
            {
                // Neither constructor sets this, so it stays null until assigned. Clone
                // deep-copies it when present.
                if (value != m_oOriginalVariableNumber)
                {
                    //値設定
                    m_oOriginalVariableNumber = value;

                    //変更通知
                    NotifyPropertyChanged("OriginalVariableNumber");
                }
            }
        }

        /// <summary>
        /// 簡易設定可能フラグ
        /// </summary>
        [XmlIgnore]
        public Boolean CanCompactSetting
        {
            get
            {
                // Only Input items can qualify, through CanCompactInput. Every other kind,
                // including any unlisted value handled by default, yields false.
                switch (m_eType)
                {
                    //入力項目の場合
                    case EnumVariableType.Input:

                        return CanCompactInput();

                    //固定項目の場合
                    case EnumVariableType.Fix:

                        return false;

                    //複写項目の場合
                    case EnumVariableType.Copy:

                        return false;

                    //連結項目の場合
                    case EnumVariableType.Join:

                        return false;

                    //連番項目の場合
                    case EnumVariableType.Sequence:

                        return false;

                    //日時項目の場合
                    case EnumVariableType.DateTime:

                        return false;

                    //計算項目の場合
                    case EnumVariableType.Calculate:

                        return false;

                    //条件項目 ※非対応
                    case EnumVariableType.Condition:

                        return false;

                    //記号項目の場合
                    case EnumVariableType.Symbol:

                        return false;

                    //システム項目の場合
                    case EnumVariableType.System:

                        return false;

                    //文字コードの場合
                    case EnumVariableType.Character:

                        return false;

					//AIの場合
					case EnumVariableType.AI:

						return false;

                    //その他（ありえない）
                    default:
                        break;
                }

                //false を返す
                return false;
            }
        }
        
        /// <summary>
        /// 基本設定可能フラグ
        /// </summary>
        [XmlIgnore]
        public Boolean CanBasicSetting
        {
            get
            {
                // Dispatches to the per-kind CanBasic* checks. Character and AI items always
                // qualify, Condition and System items never do, and an unlisted kind falls through
                // to false.
                switch (m_eType)
                {
                    //入力項目の場合
                    case EnumVariableType.Input:

                        return CanBasicInput();

                    //固定項目の場合
                    case EnumVariableType.Fix:

                        return CanBasicFix();

                    //複写項目の場合
                    case EnumVariableType.Copy:

                        return CanBasicCopy();

                    //連結項目の場合
                    case EnumVariableType.Join:

                        return CanBasicJoin();

                    //連番項目の場合
                    case EnumVariableType.Sequence:

                        return CanBasicSequence();

                    //日時項目の場合
                    case EnumVariableType.DateTime:

                        return CanBasicDateTime();

                    //計算項目の場合
                    case EnumVariableType.Calculate:

                        return CanBasicCalculate();

                    //条件項目 ※非対応
                    case EnumVariableType.Condition:

                        return false;

                    //記号項目の場合
                    case EnumVariableType.Symbol:

                        return CanBasicSymbol();

                    //システム項目の場合
                    case EnumVariableType.System:

                        return false;
                        
                    //文字コードの場合
                    case EnumVariableType.Character:

                        return true;

					//AIの場合
					case EnumVariableType.AI:

						return true;

                    //その他（ありえない）
                    default:
                        break;
                }

                //false を返す
                return false;
            }
        }

        /// <summary>
        /// 子可変項目判定プロパティ
        /// </summary>
        [XmlIgnore]
        public Boolean IsChild
        {
            // A child item is one whose Number has a non-zero Child part. IsInputItem relies on
            // this to exclude children.
            get
            {
                //子可変項目判定を返す
                return Number.Child != 0;
            }
        }

        /// <summary>
        /// 展開状態
        /// </summary>
        [XmlIgnore]
        public Boolean IsExpanded
        {
            get
            {
                return m_bIsExpanded;
            }

            set
            {
                if (value != m_bIsExpanded)
                {
                    //値設定
                    m_bIsExpanded = value;

                    //変更通知
                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// 新規作成された子項目かどうか
        /// </summary>
        [XmlIgnore]
        public Boolean IsNewChild
        {
            get
            {
                return m_bIsNewChild;
            }

            set
            {
                if (value != m_bIsNewChild)
                {
                    //値設定
                    m_bIsNewChild = value;

                    //変更通知
                    NotifyPropertyChanged("IsNewChild");
                }
            }
        }

        /// <summary>
        /// 入力項目プロパティ
        /// </summary>
        [XmlIgnore]
        public Boolean IsInputItem
        {
            get
            {
                // && binds tighter than ||, so this accepts plain Input items, Sequence items with
                // IsInput and DateTime items with IsInput. Any such item that is a child still
                // returns false.
                if (Type == EnumVariableType.Input ||
                    Type == EnumVariableType.Sequence && SequenceSettings.IsInput ||
                    Type == EnumVariableType.DateTime && DateTimeSettings.IsInput)
                {
                    //入力項目判定を返す
                    return !IsChild;
                }
                else
                {
                    //false を返す
                    return false;
                }
            }
        }

        /// <summary>
        /// 登録テーブル設定の有無
        /// </summary>
        [XmlIgnore]
        public Boolean CanTableConvertSettings
        {
            get
            {
                // Kinds and subtypes that support table conversion return true; CanSpecialEdit
                // accepts exactly the same combinations. An inner switch that matches none of its
                // cases breaks out and reaches the final false.
                switch (this.Type)
                {
                    //入力項目の場合
                    case EnumVariableType.Input:
                        switch (this.InputSettings.InputType)
                        {
                            //文字列の場合
                            case EnumVariableInputType.Char:
                                return true;
                            //Hexの場合
                            case EnumVariableInputType.Hex:
                                return false;
                            //図形の場合
                            case EnumVariableInputType.Graphic:
                                return true;
                        }
                        break;
                    //固定項目の場合
                    case EnumVariableType.Fix:
                        return false;
                    //複写項目の場合
                    case EnumVariableType.Copy:
                        // Copy items support table conversion only with the Before timing; the
                        // After timing does not.
                        switch (this.CopySettings.Timing)
                        {
                            //複写前
                            case EnumCopyTiming.Before:
                                return true;
                            //複写後
                            case EnumCopyTiming.After:
                                return false;
                        }
                        break;
                    //連結項目の場合
                    case EnumVariableType.Join:
                        return false;
                    //連番項目の場合
                    case EnumVariableType.Sequence:
                        // Layout and Char sequences support table conversion, while Printer
                        // sequences do not.
                        switch (this.SequenceSettings.SequenceType)
                        {
                            //連番設定対象（レイアウト設定）
                            case EnumSequenceType.Layout:
                                return true;
                            //連番設定対象（プリンタ設定）の場合
                            case EnumSequenceType.Printer:
                                return false;
                            //連番設定対象（文字コード設定）の場合
                            case EnumSequenceType.Char:
                                return true;
                        }
                        break;
                    //日時項目の場合
                    case EnumVariableType.DateTime:
                        // Date-time items support it only when they are input date-times.
                        if (this.DateTimeSettings.IsInput)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    //計算項目の場合
                    case EnumVariableType.Calculate:
                        // Only expression calculations support table conversion. Check digit,
                        // price round and price check code do not.
                        switch (this.CalculateSettings.CalculateType)
                        {
                            //式計算の場合
                            case EnumCalculateType.Expression:
                                return true;
                            //チェックデジット
                            case EnumCalculateType.CheckDigit:
                                return false;
                            //値引
                            case EnumCalculateType.PriceRound:
                                return false;
                            //プライスチェックコード
                            case EnumCalculateType.PriceCheckCode:
                                return false;
                        }
                        break;
                    //条件項目 ※非対応
                    case EnumVariableType.Condition:
                        return false;

                    //記号項目
                    case EnumVariableType.Symbol:
                        return false;

                    //システム項目の場合
                    case EnumVariableType.System:
                        switch (this.SystemSettings.SystemType)
                        {
                            case EnumSystemType.PrintNumber:
                                // Among System items, the print number and the total print number
                                // support table conversion, and the layout name does not.
                                return true;

                            case EnumSystemType.TotalPrintNumber:
                                return true;

                            case EnumSystemType.LayoutName:
                                return false;
                        }
                        break;
                    //文字コード項目の場合
                    case EnumVariableType.Character:
                        return false;

					//AIの場合
					case EnumVariableType.AI:
						return false;
                }
                return false;
            }
        }

        /// <summary>
        /// 入力長プロパティ
        /// 下限長、上限長がある項目は、上限長が返される。
        /// </summary>
        [XmlIgnore]
        public Int32 InputLength
        {
            get
            {
                //入力項目ではない場合
                if (!IsInputItem)
                {
                    //0 を返す
                    return 0;
                }

                //入力項目でかつHex設定の場合
                if (Type == EnumVariableType.Input
                && InputSettings.InputType == EnumVariableInputType.Hex)
                {
                    //1byte = 2文字なので、大きさを２倍にして返す
                    return Length * 2;
                }

                // Example: Length 10 with a price symbol that measures 2 bytes and no other
                // options gives 8. The hex case has already returned, so these deductions apply
                // only to non-hex input items, including input sequences and input date-times.
                Int32 nInputLength = Length;

                //金額単位符号設定で調整分を除く
                if (EditParameter.PriceSymbolSettings.IsEnabled)
                {
                    // The symbol's length is measured by MLEncoding.LenB under the web name of
                    // Encoding.Default, so the deduction follows the runtime's default encoding.
                    MLEncoding oEncoding = new MLEncoding(Encoding.Default.WebName);
                    nInputLength -= oEncoding.LenB(EditParameter.PriceSymbolSettings.PriceSymbol);
                }
                //文字加工設定で調整分を除く
                if (EditParameter.AddCharacterSettings.IsEnabled)
                {
                    // Added characters are measured and deducted the same way. With both options
                    // on, both deductions apply before the comma step.
                    MLEncoding oEncoding = new MLEncoding(Encoding.Default.WebName);
                    nInputLength -= oEncoding.LenB(EditParameter.AddCharacterSettings.AddChar);
                }

                //点付き編集で調整分を除く
                if(EditParameter.CommaEdit == EnumCommaEdit.Half)
                {
                    //1byteあたり0.25文字
                    if (nInputLength > 0)
                    {
                        // Half-width comma editing keeps three of every four positions. 10 becomes
                        // 10 - 10/4 = 8, and 3 stays 3 because the integer division gives 0.
                        nInputLength -= nInputLength / 4;
                    }
                }
                else
                {
                    if (EditParameter.CommaEdit == EnumCommaEdit.Full)
                    {
                        //1byteあたり0.4文字
                        if (nInputLength > 0)
                        {
                            // Full-width comma editing removes two positions per five. 10 becomes
                            // 10 - 2*(10/5) = 6, and 4 stays 4 since 4/5 is 0. The positive guard
                            // leaves a zero or negative length as it is.
                            nInputLength -= 2 * (nInputLength / 5);
                        }
                    }
                }

                //設定された可変項目の長さを返す
                return nInputLength;
            }
        }

        /// <summary>
        /// Hexであるかのプロパティ
        /// </summary>
        [XmlIgnore]
        public Boolean IsHex
        {
            get
            {
                // True only for Input items whose input type is Hex. IsBinaryData and InputLength
                // test the same combination inline.
                if (Type == EnumVariableType.Input
                && InputSettings.InputType == EnumVariableInputType.Hex)
                {
                    //Hex判定を返す
                    return true;
                }
                else
                {
                    //false を返す
                    return false;
                }
            }
        }

        /// <summary>
        /// 図形項目であるかを返す
        /// </summary>
        [XmlIgnore]
        public Boolean IsGraphic
        {
            get
            {
                // True only for Input items of the Graphic input type. IsPathGraphic and
                // IsGlobalGraphic narrow this further by graphic type.
                if (Type == EnumVariableType.Input
                && InputSettings.InputType == EnumVariableInputType.Graphic)
                {
                    //図形判定を返す
                    return true;
                }
                else
                {
                    //false を返す
                    return false;
                }
            }
        }

        /// <summary>
        /// 任意日時項目であるかを返す
        /// </summary>
        [XmlIgnore]
        public Boolean IsInputDateTime
        {
            get
            {
                // True for DateTime items marked IsInput, whether or not the item is a child.
                // InputDateTimeFormat depends on it.
                if (Type == EnumVariableType.DateTime
                && DateTimeSettings.IsInput)
                {
                    return true;
                }
                else
                {
                    //false を返す
                    return false;
                }
            }
        }

        /// <summary>
        /// 任意日時項目の書式を返す
        /// </summary>
        [XmlIgnore]
        public String InputDateTimeFormat
        {
            get
            {
                // Returns the configured format only for input date-time items and an empty string
                // otherwise, so callers can test for an empty result instead of checking the kind.
                if (IsInputDateTime)
                {
                    return DateTimeSettings.DateTimeFormatSettings.Format;
                }
                else
                {
                    //空文字を返す
                    return String.Empty;
                }
            }
        }

        //データを２進数で持つか
        [XmlIgnore]
        public Boolean IsBinaryData
        {
            // Four cases hold binary data: hex input, Fix items whose data type is Hex, every AI
            // item and every Character item. All other kinds are treated as text.
            get
            {
                //hex入力は２進数
                if (Type == EnumVariableType.Input
                && InputSettings.InputType == EnumVariableInputType.Hex)
                {
                    return true;
                }
                //hex固定(数値ではなく)は２進数
                else
                    if (Type == EnumVariableType.Fix
                    && FixSettings.DataType == EnumFixedDataType.Hex)
                {
                    return true;
                }
                //AIは２進数
                else
                    if (Type == EnumVariableType.AI)
                {
                    return true;
                }
                //文字コードは２進数
                else
                    if (Type == EnumVariableType.Character)
                {
                    return true;
                }
                //上記の項目に該当しなければ、Textデータ。
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// テーブル設定の有無
        /// </summary>
        [XmlIgnore]
        public Boolean HasTableSettings
        {
            // True only when the kind supports table conversion and the item's
            // TableConvertSettings are enabled. An enabled setting on an unsupported kind counts
            // as no table settings.
            get
            {
                //テーブル設定可能項目か
                if (!CanTableConvertSettings)
                {
                    //false を返す
                    return false;
                }

                //テーブル変換が有効であるか
                if (!EditParameter.TableConvertSettings.IsEnabled)
                {
                    //false を返す
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// テーブル変換設定の KEY項目の有無
        /// </summary>
        [XmlIgnore]
        public Boolean HasConvertKey
        {
            get
            {
                // Requires HasTableSettings first, so the key-item flag only counts when table
                // conversion itself applies to this item.
                if (!HasTableSettings)
                {
                    return false;
                }

                if (!EditParameter.TableConvertSettings.IsKeyItemEnabled)
                {
                    //false を返す
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// プリンタ設定の有無
        /// </summary>
        [XmlIgnore]
        public Boolean HasSequencePrinter
        {
            get
            {
                // Only Sequence items whose sequence type is Printer qualify. EditParameterType
                // also maps this combination to 1.
                if (Type != EnumVariableType.Sequence)
                {
                    //false を返す
                    return false;
                }

                if (SequenceSettings.SequenceType != EnumSequenceType.Printer)
                {
                    //false を返す
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 現在値設定の有無
        /// </summary>
        [XmlIgnore]
        public Boolean HasSaveValue
        {
            get
            {
                // Every Sequence item counts except an input sequence whose save method is None.
                // Non-input sequences return true even when the save method is None.
                if (Type != EnumVariableType.Sequence)
                {
                    //false を返す
                    return false;
                }

                if (SequenceSettings.IsInput
                    && SequenceSettings.SequenceDetailSettings.SaveMethod == EnumSequenceSaveMethod.None)
                {
                    //false を返す
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 条件カウントアップ設定の＞＋判定値設定の有無
        /// </summary>
        [XmlIgnore]
        public Boolean HasJudgeValue
        {
            get
            {
                // Same three-part test as IsJudgeSequenceItem: the Sequence kind, the Layout
                // sequence type and the CondtionItem save method.
                if(Type == EnumVariableType.Sequence
                   && SequenceSettings.SequenceType == EnumSequenceType.Layout
                   && SequenceSettings.SequenceDetailSettings.SaveMethod == EnumSequenceSaveMethod.CondtionItem)
                {
                    return true;
                }
                else
                {
                    //false を返す
                    return false;
                }
            }
        }

		///<summary>
		/// 編集パラメータ数プロパティ
		/// </summary>
		[XmlIgnore]
		public Int32 EditParameterType
		{
			get
			{
				//戻り値
				Int32 nType = 0;

				// Maps kind and subtype to a code. Input gives 0 for Char, 2 for Graphic and 1 for
				// Hex. Copy After, Sequence Printer, non-input DateTime and non-expression
				// Calculate give 1, and otherwise 0. System gives 1 for LayoutName and 3 for the
				// other types. An unlisted kind keeps 0.
				switch (Type)
				{
					//入力項目の場合
					case EnumVariableType.Input:

						//文字入力の場合
						if (InputSettings.InputType == EnumVariableInputType.Char)
						{
							//0 を返す
							nType = 0;
						}
						//図形入力の場合
						if (InputSettings.InputType == EnumVariableInputType.Graphic)
						{
							//2 を返す
							nType = 2;
						}
						//Hex入力の場合
						else if (InputSettings.InputType == EnumVariableInputType.Hex)
						{
							//1 を返す
							nType = 1;
						}
						// For Char, the first if sets 0 and the if/else-if pair that follows
						// leaves it, because neither branch matches. An unknown input type also
						// ends at 0.
						break;

					//複写項目の場合
					case EnumVariableType.Copy:

						//複写後の場合
						if (CopySettings.Timing == EnumCopyTiming.After)
						{
							//1 を返す
							nType = 1;
						}
						break;

					//連番項目の場合
					case EnumVariableType.Sequence:

						//プリンタ設定の場合
						if (SequenceSettings.SequenceType == EnumSequenceType.Printer)
						{
							//1 を返す
							nType = 1;
						}
						break;

					//日時項目の場合
					case EnumVariableType.DateTime:

						//日時設定が任意でない場合
						if (!DateTimeSettings.IsInput)
						{
							//1を返す
							nType = 1;
						}
						break;

					//計算項目の場合
					case EnumVariableType.Calculate:

						//式設定でない場合
						if (CalculateSettings.CalculateType != EnumCalculateType.Expression)
						{
							//1を返す
							nType = 1;
						}
						break;

					//システム項目の場合
					case EnumVariableType.System:

						//レイアウト名設定の場合
						if (SystemSettings.SystemType == EnumSystemType.LayoutName)
						{
							//1を返す
							nType = 1;
						}
						else
						{
							//3を返す
							nType = 3;
						}
						break;

					// These six kinds have no subtype test and always map to 1.
					case EnumVariableType.Fix:
					case EnumVariableType.Join:
					case EnumVariableType.Condition:
					case EnumVariableType.Symbol:
					case EnumVariableType.Character:
					case EnumVariableType.AI:

						//1を返す
						nType = 1;
						break;
				}
				return nType;
			}
		}

        /// <summary>
        /// 入力中フラグ
        /// </summary>
        [XmlIgnore]
        public string InputObjectID
        {
            get
            {
                return m_sInputObjectID;
            }
            set
            {
                // Starts as an empty string, is excluded from XML and is not serialized. The
                // setter compares string content, as Name does.
                if (value != m_sInputObjectID)
                {
                    //値設定
                    m_sInputObjectID = value;

                    //通知
                    NotifyPropertyChanged("InputObjectID");
                }
            }
        }

        /// <summary>
        /// 固定入力判定プロパティ
        /// </summary>
        [XmlIgnore]
        public Boolean IsFixString
        {
            get
            {
                //固定項目ではない場合
                if (Type != EnumVariableType.Fix)
                {
                    //常にfalseを返す
                    return false;
                }

                // Non-Fix items return false without touching FixSettings. Fix items defer to
                // FixSettings.IsFixString, which also decides CanBasicFix.
                return FixSettings.IsFixString;
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 複写メソッド
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            //メンバーの値をコピーする
            VariableItem oClone = new VariableItem()
            {
                IsExpanded = IsExpanded,
                IsNewChild = IsNewChild,
                Length = Length,
                Name = Name,
                Type = Type,
            };

            //可変項目番号設定済みの場合
            if (Number != null)
            {
                // The copy starts from the parameterless constructor with IsExpanded, IsNewChild,
                // Length, Name and Type already copied. Each reference member is then copied
                // through its own Clone, so the copy shares no settings object with the source.
                // The as cast yields null if a Clone returns another type.
                oClone.Number = Number.Clone() as VariableNumber;
            }
            else
            {
                // The constructor pre-allocated a VariableNumber, so a null source value has to be
                // assigned explicitly for the copy to be null as well.
                oClone.Number = null;
            }

            //編集前可変項目番号設定済みの場合
            if (OriginalVariableNumber != null)
            {
                // The pre-edit number is deep-copied like Number, which keeps both numbers
                // independent of the source item.
                oClone.OriginalVariableNumber = OriginalVariableNumber.Clone() as VariableNumber;
            }
            else
            {
                oClone.OriginalVariableNumber = null;
            }

            //入力設定設定済みの場合
            if (InputSettings != null)
            {
                oClone.InputSettings = InputSettings.Clone() as InputSettings;
            }
            else
            {
                // InputSettings was also allocated by the constructor. Without this explicit null,
                // a source with no InputSettings would produce a copy that has one.
                oClone.InputSettings = null;
            }

            //固定設定設定済みの場合
            if (FixSettings != null)
            {
                oClone.FixSettings = FixSettings.Clone() as FixSettings;
            }
            else
            {
                oClone.FixSettings = null;
            }

            //複写設定設定済みの場合
            if (CopySettings != null)
            {
                oClone.CopySettings = CopySettings.Clone() as CopySettings;
            }
            else
            {
                oClone.CopySettings = null;
            }

            //連結設定済みの場合
            if (JoinSettings != null)
            {
                oClone.JoinSettings = JoinSettings.Clone() as JoinSettings;
            }
            else
            {
                oClone.JoinSettings = null;
            }

            //連番設定済みの場合
            if (SequenceSettings != null)
            {
                oClone.SequenceSettings = SequenceSettings.Clone() as SequenceSettings;
            }
            else
            {
                oClone.SequenceSettings = null;
            }

            //日時設定済みの場合
            if (DateTimeSettings != null)
            {
                oClone.DateTimeSettings = DateTimeSettings.Clone() as DateTimeSettings;
            }
            else
            {
                oClone.DateTimeSettings = null;
            }

            //計算設定済みの場合
            if (CalculateSettings != null)
            {
                oClone.CalculateSettings = CalculateSettings.Clone() as CalculateSettings;
            }
            else
            {
                oClone.CalculateSettings = null;
            }

            //条件設定済みの場合 ※非対応
            if (ConditionSettings != null)
            {
                oClone.ConditionSettings = ConditionSettings.Clone() as ConditionSettings;
            }
            else
            {
                oClone.ConditionSettings = null;
            }

            //記号設定済みの場合
            if (SymbolSettings != null)
            {
                oClone.SymbolSettings = SymbolSettings.Clone() as SymbolSettings;
            }
            else
            {
                oClone.SymbolSettings = null;
            }

            //システム設定済みの場合
            if (SystemSettings != null)
            {
                oClone.SystemSettings = SystemSettings.Clone() as SystemSettings;
            }
            else
            {
                oClone.SystemSettings = null;
            }

            //文字コード設定済みの場合
            if (CharacterSettings != null)
            {
                oClone.CharacterSettings = CharacterSettings.Clone() as CharacterSettings;
            }
            else
            {
                oClone.CharacterSettings = null;
            }

			//AI設定済みの場合
			if (AISettingInfo != null)
			{
				oClone.AISettingInfo = AISettingInfo.Clone() as AISettingInfo;
			}
			else
			{
				oClone.AISettingInfo = null;
			}

			//編集パラメータ設定済みの場合
            if (EditParameter != null)
            {
                // The runtime state marked NonSerialized is not copied: the judge selection, the
                // cached character positions, the AI edit information and InputObjectID. A clone
                // therefore starts with no judged entry and rebuilds character positions on its
                // first step.
                oClone.EditParameter = EditParameter.Clone() as EditParameter;
            }
            else
            {
                // EditParameter was pre-allocated by the constructor, so a null source value is
                // copied over explicitly here too.
                oClone.EditParameter = null;
            }

            //クローンを返す
            return oClone;
        }

        /// <summary>
        /// 参照ローカルテーブル名を返す
        /// </summary>
        /// <param name="sLocalTableName"></param>
        /// <returns></returns>
        public Boolean GetReferLocalTableName(
            out string sLocalTableName)
        {
            // The out value is set to an empty string up front, so it is defined on every false
            // return.
            sLocalTableName = String.Empty;

            //テーブル設定可能項目でない場合
            if (!HasTableSettings)
            {
                //false を返す
                return false;
            }

            //ローカル参照の場合
            if (EditParameter.TableConvertSettings.TableReference
                == EnumTableReference.Local)
            {
                // TableName is reported only when the reference is Local. A Global reference
                // returns false here and is handled by GetReferGlobalTableName.
                sLocalTableName = EditParameter.TableConvertSettings.TableName;

                //true を返す
                return true;
            }
            else
            {
                //false を返す
                return false;
            }
        }

        /// <summary>
        /// 参照グローバルテーブル名を返す
        /// </summary>
        /// <param name="sGlobalTableName"></param>
        /// <returns></returns>
        public Boolean GetReferGlobalTableName(
            out string sGlobalTableName)
        {
            // Mirror of GetReferLocalTableName for Global references, again defaulting the out
            // value to an empty string.
            sGlobalTableName = String.Empty;

            //テーブル設定可能項目でない場合
            if (!HasTableSettings)
            {
                //false を返す
                return false;
            }

            //グローバル参照の場合
            if (EditParameter.TableConvertSettings.TableReference
            == EnumTableReference.Global)
            {
                sGlobalTableName = EditParameter.TableConvertSettings.TableName;

                //true を返す
                return true;
            }
            else
            {
                //false を返す
                return false;
            }
        }            

        /// <summary>
        /// パス指定の図形であるかを返す
        /// </summary>
        /// <returns></returns>
        public Boolean IsPathGraphic()
        {
            // All three conditions must hold: the Input kind, the Graphic input type and the Path
            // graphic type.
            if (Type == EnumVariableType.Input
            && InputSettings.InputType == EnumVariableInputType.Graphic
            && InputSettings.GraphicType == EnumGraphicType.Path)
            {
                return true;
            }
            else
            {
                //false を返す
                return false;
            }
        }

        /// <summary>
        /// グローバル指定の図形であるかを返す
        /// </summary>
        /// <returns></returns>
        public Boolean IsGlobalGraphic()
        {
            if (Type == EnumVariableType.Input
            && InputSettings.InputType == EnumVariableInputType.Graphic)
            {
                // Both the Global and the Graphic graphic types count as global graphics, while a
                // Path graphic does not.
                if (InputSettings.GraphicType == EnumGraphicType.Global ||
                    InputSettings.GraphicType == EnumGraphicType.Graphic)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// グローバル指定の外字であるかを返す
        /// </summary>
        /// <returns></returns>
        public Boolean IsGlobalExternalChar()
        {
            // Always returns false, whatever the item's settings.
            return false;
        }

        /// <summary>
        /// 特殊入力の対象項目であるか
        /// （入力、複写、連番、システム、日時、計算の項目）
        /// </summary>
        /// <returns></returns>
        public Boolean CanSpecialEdit()
        {
            //入力項目
            if (m_eType == EnumVariableType.Input)
            {
                //文字列or図形入力
                if (m_oInputSettings.InputType == EnumVariableInputType.Char ||
                    m_oInputSettings.InputType == EnumVariableInputType.Graphic)
                {
                    // Accepts the same kind and subtype combinations for which
                    // CanTableConvertSettings returns true, but tests the backing fields directly.
                    // Each kind whose subtype does not match falls through to the final false.
                    return true;
                }
            }

            //複写項目
            if (m_eType == EnumVariableType.Copy)
            {
                //複写前
                if (m_oCopySettings.Timing == EnumCopyTiming.Before)
                {
                    return true;
                }
            }

            //連番
            if (m_eType == EnumVariableType.Sequence)
            {
                //レイアウト連番or文字連番
                if (m_oSequenceSettings.SequenceType == EnumSequenceType.Layout ||
                    m_oSequenceSettings.SequenceType == EnumSequenceType.Char )
                {
                    // Sequence items qualify for the Layout and Char types, and Printer sequences
                    // do not.
                    return true;
                }
            }

            //日時
            if (m_eType == EnumVariableType.DateTime)
            {
                //年月日
                if (m_oDateTimeSettings.IsInput)
                {
                    return true;
                }
            }

            //計算
            if (m_eType == EnumVariableType.Calculate)
            {
                //式
                if (m_oCalculateSettings.CalculateType == EnumCalculateType.Expression)
                {
                    return true;
                }
            }

            //システム
            if (m_eType == EnumVariableType.System)
            {
                //印字No・集計印字No
                if (m_oSystemSettings.SystemType == EnumSystemType.PrintNumber ||
                    m_oSystemSettings.SystemType == EnumSystemType.TotalPrintNumber)
                {
                    // Among System items, only PrintNumber and TotalPrintNumber qualify;
                    // LayoutName does not.
                    return true;
                }
            }
            
            //上記以外
            return false;
        }

        
        /// <summary>
        /// 現在値設定可能な連番項目であるか
        /// </summary>
        /// <returns></returns>
        public Boolean IsSaveSequenceItem(Boolean bSave = true)
        {
            // With bSave true, a non-printer Sequence qualifies only if its save method is not
            // None. With bSave false, non-input sequences qualify unconditionally, and input
            // sequences still need a save method. Printer sequences never qualify in either mode.
            if (bSave)
            {
                //現在値設定を保存する場合

                //設定有り
                if ((m_eType == EnumVariableType.Sequence)
                    &&(m_oSequenceSettings.SequenceType != EnumSequenceType.Printer)
                    &&(m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                        != EnumSequenceSaveMethod.None))
                {
                    return true;
                }
            }
            else
            {
                //現在値設定を保存しない場合

                //プリンタ設定以外は無条件
                if ((m_eType == EnumVariableType.Sequence)
                    &&(m_oSequenceSettings.SequenceType != EnumSequenceType.Printer))
                {
                    //入力項目は保存設定有りのみ
                    if (m_oSequenceSettings.IsInput)
                    {
                        if (m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                            != EnumSequenceSaveMethod.None)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            //他だったら、false
            return false;
        }

        /// <summary>
        /// 印数記録が設定されている連番項目であるか
        /// </summary>
        /// <returns></returns>
        public Boolean IsRecordSequenceItem()
        {
            // IsRecordSequenceItem, IsPrintNumberSequenceItem, IsItemSequenceItem and
            // IsLinkSequenceItem each test one IncrementsCondition value on a non-printer
            // Sequence. For a given item, at most one of them is true.
            if ((m_eType == EnumVariableType.Sequence) &&
                (m_oSequenceSettings.SequenceType != EnumSequenceType.Printer) &&
                (m_oSequenceSettings.SequenceDetailSettings.IncrementsCondition == EnumIncrementsCondition.Operation))
            {
                return true;
            }

            //他だったら、false
            return false;
        }
                
        /// <summary>
        /// 印数が条件になっている連番項目であるか
        /// </summary>
        /// <returns></returns>
        public Boolean IsPrintNumberSequenceItem()
        {
            if ((m_eType == EnumVariableType.Sequence) &&
                (m_oSequenceSettings.SequenceType != EnumSequenceType.Printer) &&
                (m_oSequenceSettings.SequenceDetailSettings.IncrementsCondition == EnumIncrementsCondition.PrintNumber))
            {
                return true;
            }
            //他だったら、false
            return false;
        }

        /// <summary>
        /// 項目が条件になっている連番項目であるか
        /// </summary>
        /// <returns></returns>
        public Boolean IsItemSequenceItem()
        {
            if ((m_eType == EnumVariableType.Sequence) &&
                (m_oSequenceSettings.SequenceType != EnumSequenceType.Printer) &&
                (m_oSequenceSettings.SequenceDetailSettings.IncrementsCondition == EnumIncrementsCondition.Item))
            {
                return true;
            }
            //他だったら、false
            return false;
        }

        /// <summary>
        /// 他の可変項目連番が条件になっているか
        /// </summary>
        /// <returns></returns>
        public Boolean IsLinkSequenceItem()
        {
            if ((m_eType == EnumVariableType.Sequence) &&
                (m_oSequenceSettings.SequenceType != EnumSequenceType.Printer) &&
                (m_oSequenceSettings.SequenceDetailSettings.IncrementsCondition == EnumIncrementsCondition.Link))
            {
                return true;
            }

            //他だったら、false
            return false;
        }

        /// <summary>
        /// 条件カウントアップであるか
        /// </summary>
        /// <returns></returns>
        public Boolean IsJudgeSequenceItem()
        {
            // Unlike the four checks above, this requires the Layout sequence type specifically. A
            // Char sequence with the CondtionItem save method is not a judge item.
            if ((m_eType == EnumVariableType.Sequence) &&
                (m_oSequenceSettings.SequenceType == EnumSequenceType.Layout) &&
                (m_oSequenceSettings.SequenceDetailSettings.SaveMethod == EnumSequenceSaveMethod.CondtionItem))
            {
                return true;
            }
            //他だったら、false
            return false;
        }

        /// <summary>
        /// 現在値初期化
        /// </summary>
        public void InitSaveValue()
        {
            //現在値設定保存済場合
            if (SequenceSettings != null)
            {
                // Empties both the persisted and the temporary current values, so the next
                // GetInit* call rejects them as invalid and falls back to the configured start
                // value.
                SequenceSettings.SaveValue = String.Empty;
                SequenceSettings.SaveValueTemp = String.Empty;
                
                // Clearing SaveValueDate makes CanClearSequenceValue answer true for the Year,
                // Month and Day timings, as long as its other conditions hold, until a date is
                // stored again.
                SequenceSettings.SaveValueDate = null;
                SequenceSettings.SaveValueLastCharIndexes = null;
                SequenceSettings.SaveValueTempLastCharIndexes = null;

                //条件カウントアップであるか
                if (IsJudgeSequenceItem())
                {
                    //条件値設定の現在値初期化
                    foreach (JudgeValue oJudgeValue in SequenceSettings.SequenceDetailSettings.JudgeValueSettings.JudgeValues)
                    {
                        // Judge items also keep a current value per judge entry. Both slots of
                        // every entry are emptied, so each condition restarts from the start
                        // value.
                        oJudgeValue.SaveValue = String.Empty;
                        oJudgeValue.SaveValueTemp = String.Empty;
                    }
                }
            }

            // Dropping the cached positions forces the next GetCharacterSequenceUpValue to rebuild
            // them from the string, instead of reusing positions from before the reset.
            m_nLastCharIndexes = null;
        }

        /// <summary>
        /// 現在値クリア可能
        /// </summary>
        /// <param name="SystemDateTime"></param>
        /// <returns></returns>
        public Boolean CanClearSequenceValue(DateTime SystemDateTime)
        {
            //連番であるか
            if (Type != EnumVariableType.Sequence)
            {
                // Only a Sequence item with settings that saves its current value, as tested by
                // IsSaveSequenceItem with bSave true, can have that value cleared by timing.
                return false;
            }

            //シーケンス設定が未設定であるか
            if (SequenceSettings == null)
            {
                return false;
            }

            //現在値保存設定であるか
            if (!IsSaveSequenceItem())
            {
                return false;
            }

            //初期値タイミング設定がないか
            switch (SequenceSettings.SequenceDetailSettings.InitialValueTiming)
            {
                // With no initial-value timing, the stored value is never cleared by date.
                case EnumSequenceInitialValueTiming.None:
                    return false;

                //初期値タイミング設定に対する現在値クリアチェック
                case EnumSequenceInitialValueTiming.Year:

                    //現在値クリア日時が設定されているか
                    if (SequenceSettings.SaveValueDate != null)
                    {
                        //年が同じ場合
                        if (SequenceSettings.SaveValueDate.Value.Year 
                            == SystemDateTime.Year)
                        {
                            // Year timing: a stored date in the same year as SystemDateTime keeps
                            // the value.
                            return false;
                        }
                    }
                    // A stored date in another year returns true, and so does a value that never
                    // had its date recorded.
                    return true;

                //初期値タイミング設定に対する現在値クリアチェック
                case EnumSequenceInitialValueTiming.Month:

                    //現在値クリア日時が設定されているか
                    if (SequenceSettings.SaveValueDate != null)
                    {
                        //年月が同じ場合
                        if (SequenceSettings.SaveValueDate.Value.Year 
                            == SystemDateTime.Year && 
                            SequenceSettings.SaveValueDate.Value.Month 
                            == SystemDateTime.Month)
                        {
                            // Month timing compares year and month, so the same month number in a
                            // different year still clears.
                            return false;
                        }
                    }
                    return true;

                //初期値タイミング設定に対する現在値クリアチェック
                case EnumSequenceInitialValueTiming.Day:

                    //現在値クリア日時が設定されているか
                    if (SequenceSettings.SaveValueDate != null)
                    {
                        //年月日が同じ場合
                        if (SequenceSettings.SaveValueDate.Value.Year 
                            == SystemDateTime.Year && 
                            SequenceSettings.SaveValueDate.Value.Month 
                            == SystemDateTime.Month && 
                            SequenceSettings.SaveValueDate.Value.Day 
                            == SystemDateTime.Day)
                        {
                            // Day timing compares year, month and day and ignores the time of day,
                            // so any moment on the same date keeps the value.
                            return false;
                        }
                    }
                    return true;

                //想定外なのでFalse
                default:
                    break;
            }
            // An unlisted timing value is treated like None.
            return false;
        }

        /// <summary>
        /// 現在値クリアさせる
        /// </summary>
        /// <param name="bPreview"></param>
        public void ClearSequenceValue(Boolean bPreview)
        {
            //保存現在値のクリア
            if (SequenceSettings != null)
            {
                // bPreview picks the slot. False clears the persisted SaveValue and its character
                // positions, and true clears only the temporary SaveValueTemp pair. SaveValueDate
                // is left as it is in both cases.
                if(!bPreview)
                {
                    SequenceSettings.SaveValue = String.Empty;
                    SequenceSettings.SaveValueLastCharIndexes = null;
                }
                else
                {
                    SequenceSettings.SaveValueTemp = String.Empty;
                    SequenceSettings.SaveValueTempLastCharIndexes = null;
                }
            }

            //条件カウントアップであるか
            if (IsJudgeSequenceItem())
            {
                //条件値設定の現在値初期化
                foreach (JudgeValue oJudgeValue in SequenceSettings.SequenceDetailSettings.JudgeValueSettings.JudgeValues)
                {
                    // Judge entries are cleared in the matching slot, so a preview clear never
                    // touches persisted per-entry values.
                    if (!bPreview)
                    {
                        oJudgeValue.SaveValue = String.Empty;
                    }
                    else
                    {
                        oJudgeValue.SaveValueTemp = String.Empty;
                    }
                }
            }

            // The shared position cache is dropped in both modes.
            m_nLastCharIndexes = null;
        }

        /// <summary>
        /// 連番種類に応じて初期値を取得する
        /// </summary>
        /// <returns></returns>
        public String GetInitSequenceValue(
            Boolean bSave = true,
            Boolean bTemp = true)
        {
            //連番であるか
            if (m_eType == EnumVariableType.Sequence)
            {
                // Dispatches on the sequence type. A non-Sequence item or an unlisted type returns
                // an empty string.
                switch (m_oSequenceSettings.SequenceType)
                {
                    // GetInitLayoutSequenceValue returns a stored value that IsLayoutSequenceValue
                    // accepts. With a save method other than None and bSave set it reads
                    // SaveValue; otherwise, with bTemp, SaveValueTemp; otherwise SaveValue.
                    // Non-input CondtionItem items with a judged entry read that entry's slot
                    // instead. With no valid value it returns GetMinValueString when the increment
                    // is non-negative and StartRange <= EndRange, or negative and StartRange >
                    // EndRange; GetMaxValueString otherwise.
                    case EnumSequenceType.Layout:

                        //レイアウト設定の場合
                        return GetInitLayoutSequenceValue(bSave, bTemp);

                    // GetInitPrinterSequenceValue makes the same SaveValue, SaveValueTemp or
                    // SaveValue choice without judge entries. It validates with
                    // IsPrinterSequenceValue and falls back to the printer settings' StartValue
                    // string as it is.
                    case EnumSequenceType.Printer:

                        //プリンタ設定の場合
                        return GetInitPrinterSequenceValue(bSave, bTemp);

                    // GetInitCharacterSequenceValue makes the same slot choice, validates with
                    // IsCharacterSequenceValue and otherwise falls back to the first configured
                    // sequence character.
                    case EnumSequenceType.Char:

                        //文字コード設定の場合
                        return GetInitCharacterSequenceValue(bSave, bTemp);
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// レイアウト設定連番の初期値を返す
        /// </summary>
        /// <param name="bSave"></param>
        /// <param name="bTemp"></param>
        /// <returns></returns>
        public String GetInitLayoutSequenceValue(
            Boolean bSave = true,
            Boolean bTemp = true)
        {
            //現在値設定ありの場合
            if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                != EnumSequenceSaveMethod.None) && bSave)
            {
                //入力連番の場合
                if (!m_oSequenceSettings.IsInput)
                {
                    //条件カウントアップの場合
                    if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                            == EnumSequenceSaveMethod.CondtionItem) &&
                            (m_bJudgeValue) &&
                            (m_oJudgeValue != null))
                    {
                        //判定した現在値設定
                        String sTempValue = m_oJudgeValue.SaveValue;

                        //現在値設定が不正でないか
                        if (IsLayoutSequenceValue(sTempValue))
                        {
                            //現在値設定を返す
                            return sTempValue;
                        }
                    }
                    else
                    {
                        //保存している現在値設定
                        String sTempValue = m_oSequenceSettings.SaveValue;

                        //現在値設定が不正でないか
                        if (IsLayoutSequenceValue(sTempValue))
                        {
                            //現在値設定を返す
                            return sTempValue;
                        }
                    }
                }
                else
                {
                    //保存している現在値設定
                    String sTempValue = m_oSequenceSettings.SaveValue;

                    //現在値設定が不正でないか
                    if (IsLayoutSequenceValue(sTempValue))
                    {
                        //現在値設定を返す
                        return sTempValue;
                    }
                }
            }
            else if (bTemp)
            {
                //入力連番の場合
                if (!m_oSequenceSettings.IsInput)
                {
                    //条件カウントアップの場合
                    if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                            == EnumSequenceSaveMethod.CondtionItem) &&
                            (m_bJudgeValue) &&
                            (m_oJudgeValue != null))
                    {
                        //判定した現在値設定
                        String sTempValue = m_oJudgeValue.SaveValueTemp;

                        //現在値設定が不正でないか
                        if (IsLayoutSequenceValue(sTempValue))
                        {
                            //現在値設定を返す
                            return sTempValue;
                        }
                    }
                    else
                    {
                        //保存している現在値設定
                        String sTempValue = m_oSequenceSettings.SaveValueTemp;

                        //現在値設定が不正でないか
                        if (IsLayoutSequenceValue(sTempValue))
                        {
                            //現在値設定を返す
                            return sTempValue;
                        }
                    }
                }
                else
                {
                    //保存している現在値設定
                    String sTempValue = m_oSequenceSettings.SaveValueTemp;

                    //現在値設定が不正でないか
                    if (IsLayoutSequenceValue(sTempValue))
                    {
                        //現在値設定を返す
                        return sTempValue;
                    }
                }
            }
            else
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValue;

                //現在値設定が不正でないか
                if (IsLayoutSequenceValue(sTempValue))
                {
                    //現在値設定を返す
                    return sTempValue;
                }
            }
            
            //増加数の取得
            int nIncrements = m_oSequenceSettings.SequenceLayoutSettings.Increments;

            //増加の場合
            if (nIncrements >= 0)
            {
                //開始値方が小さいか
                if (m_oSequenceSettings.SequenceLayoutSettings.StartRange
                    <= m_oSequenceSettings.SequenceLayoutSettings.EndRange)
                {
                    //最小値を返す
                    return m_oSequenceSettings.GetMinValueString();
                }
                else
                {
                    //最大値を返す
                    return m_oSequenceSettings.GetMaxValueString();
                }
            }
            else
            {
                //減少の場合

                //開始値方が大きいか
                if (m_oSequenceSettings.SequenceLayoutSettings.StartRange
                    > m_oSequenceSettings.SequenceLayoutSettings.EndRange)
                {
                    //最小値を返す
                    return m_oSequenceSettings.GetMinValueString();
                }
                else
                {
                    //最大値を返す
                    return m_oSequenceSettings.GetMaxValueString();
                }
            }
        }

        /// <summary>
        /// プリンタ設定連番の初期値を返す
        /// </summary>
        /// <param name="bSave"></param>
        /// <param name="bTemp"></param>
        /// <returns></returns>
        public String GetInitPrinterSequenceValue(
            Boolean bSave = true,
            Boolean bTemp = true)
        {
            //現在値設定ありの場合
            if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                != EnumSequenceSaveMethod.None) && bSave)
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValue;

                //現在値設定が不正でないか
                if (IsPrinterSequenceValue(sTempValue))
                {

                    //現在値設定を返す
                    return sTempValue;
                }
            }
            else if (bTemp)
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValueTemp;

                //現在値設定が不正でないか
                if (IsPrinterSequenceValue(sTempValue))
                {

                    //現在値設定を返す
                    return sTempValue;
                }
            }
            else
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValue;

                //現在値設定が不正でないか
                if (IsPrinterSequenceValue(sTempValue))
                {

                    //現在値設定を返す
                    return sTempValue;
                }
            }

            //印数開始値を返す
            return m_oSequenceSettings.SequencePrinterSettings.StartValue;
        }

        /// <summary>
        /// 文字連番の初期値を返す
        /// </summary>
        /// <param name="bSave"></param>
        /// <param name="bTemp"></param>
        /// <returns></returns>
        public String GetInitCharacterSequenceValue(
            Boolean bSave = true,
            Boolean bTemp = true)
        {
            //現在値設定ありの場合
            if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                != EnumSequenceSaveMethod.None) && bSave)
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValue;

                //現在値設定が不正でないか
                if (IsCharacterSequenceValue(sTempValue))
                {
                    //現在値設定を返す
                    return sTempValue;
                }
            }
            else if (bTemp)
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValueTemp;

                //現在値設定が不正でないか
                if (IsCharacterSequenceValue(sTempValue))
                {
                    //現在値設定を返す
                    return sTempValue;
                }
            }
            else
            {
                //保存している現在値設定
                String sTempValue = m_oSequenceSettings.SaveValue;

                //現在値設定が不正でないか
                if (IsCharacterSequenceValue(sTempValue))
                {
                    //現在値設定を返す
                    return sTempValue;
                }
            }

            //連番文字がある場合
            if (m_oSequenceSettings.SequenceCharSettings.SequenceChars.Length > 0)
            {
                // Example: with sequence characters A, B and C and no valid stored value, the
                // start value is A.
                return m_oSequenceSettings.SequenceCharSettings.SequenceChars[0];
            }

            // An empty character list yields an empty string.
            return String.Empty;
        }      

        /// <summary>
        /// 連番値であるか（現在値として設定可能な値であるか
        /// ※下限長、上限長は見ません
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <returns></returns>
        public Boolean IsSequenceValue(String sSequenceValue)
        {
            //連番であるか
            if (m_eType == EnumVariableType.Sequence)
            {
                // Routes validation to the checker for the sequence type. Non-sequence items and
                // unlisted types are rejected.
                switch (m_oSequenceSettings.SequenceType)
                {
                    //レイアウト設定の場合
                    case EnumSequenceType.Layout:

                        return IsLayoutSequenceValue(sSequenceValue);

                    //プリンタ設定の場合
                    case EnumSequenceType.Printer:

                        return IsPrinterSequenceValue(sSequenceValue);

                    //文字設定の場合
                    case EnumSequenceType.Char:

                        return IsCharacterSequenceValue(sSequenceValue);
                }
            }

            //条件に該当しなければ、false
            return false;
        }

        /// <summary>
        /// 入力された現在値が正しいレイアウト連番設定かを判定
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <returns></returns>
        public Boolean IsLayoutSequenceValue(String sSequenceValue)
        {
            //空文字だったら不正
            if(String.IsNullOrEmpty(sSequenceValue))
            {
                // Null or empty strings are rejected before any conversion.
                return false;
            }

            //変数初期化
            Int32 nBaseType = m_oSequenceSettings.GetBase();
            // The radix comes from GetBase on the sequence settings, and the range bounds may be
            // given in either order. Example: StartRange 100, EndRange 1 and the value "50" in
            // base 10 pass, since the check is inclusive against the larger and the smaller bound.
            Int32 nLayoutStartValue = m_oSequenceSettings.SequenceLayoutSettings.StartRange;
            Int32 nLayoutEndValue = m_oSequenceSettings.SequenceLayoutSettings.EndRange;

            //数値に変換
            Int32 nSequenceValue = 0;
            // Any exception from LibString.NToInt is turned into false rather than propagated.
            try
            {
                nSequenceValue = LibString.NToInt(
                    sSequenceValue, 
                    nBaseType);
            }
            catch //意図してキャッチするものではない可能性があるので、Exception使用許可
            {
                //変換失敗したら、不正
                return false;
            }

            //範囲内かを確認、範囲内だったら、OK
            if (Math.Max(nLayoutStartValue, nLayoutEndValue) >= nSequenceValue &&
                Math.Min(nLayoutStartValue, nLayoutEndValue) <= nSequenceValue)
            {
                //OK
                return true;
            }

            //範囲外だったら、不正と判断
            return false;
        }

        /// <summary>
        /// 入力された現在値が正しいプリンタ連番設定かを判定
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <returns></returns>
        public Boolean IsPrinterSequenceValue(String sSequenceValue)
        {
            //空文字だったら不正
            if (String.IsNullOrEmpty(sSequenceValue))
            {
                // Null or empty values are rejected first.
                return false;
            }

            //変数初期化
            int nInputValue = 0;

            //入力現在値をチェックし、不正だったら
            if(!SequencePrinterSettings.DoValidateStartValue(
                m_oSequenceSettings.SequencePrinterSettings.BaseType,
                sSequenceValue,
                out nInputValue))
            {
                // DoValidateStartValue checks the text against the printer base type and returns
                // its numeric value through nInputValue. A failed check rejects the value.
                return false;
            }
            
            //範囲内かを確認、範囲外だったら、不正
            if (nInputValue < SequencePrinterSettings.GetLowerLimitValue() ||
                SequencePrinterSettings.GetUpperLimitValue() < nInputValue)
            {
                // The value must also lie within the static lower and upper limits of
                // SequencePrinterSettings.
                return false;
            }

            //変数初期化
            int nBaseInputValue = 0;

            //基本値を数値に変換
            SequencePrinterSettings.DoValidateStartValue(
                m_oSequenceSettings.SequencePrinterSettings.BaseType,
                m_oSequenceSettings.SequencePrinterSettings.StartValue,
                out nBaseInputValue);
            
            // The configured StartValue is converted the same way, using only its out value, and
            // the value must not lie behind it in the counting direction. Example: StartValue 10
            // with a non-negative increment accepts 10 and 15 but rejects 5. With a negative
            // increment, 5 and 10 pass and 15 fails.
            if (m_oSequenceSettings.SequencePrinterSettings.Increments >= 0)
            {
                //増加の場合

                //基本値から入力値が小さい場合、不正
                if (nBaseInputValue <= nInputValue)
                {
                    //OK
                    return true;
                }
            }
            else
            {
                //減少の場合

                //基本値から入力値が大きい場合、不正
                if (nInputValue <= nBaseInputValue)
                {
                    //OK
                    return true;
                }
            }
            
            //範囲外だったら、不正と判断
            return false;
        }

        /// <summary>
        /// 入力された現在値が正しい文字コード設定かを判定
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <returns>正しい連番値ならTrue</returns>
        public Boolean IsCharacterSequenceValue(String sSequenceValue)
        {
            //入力されたシーケンス値を獲得（下限長以上、上限長以下の文字列）。
            String sInputSequenceChar = sSequenceValue;
            // Trailing whitespace is trimmed before checking, so padding after the value does not
            // count toward its length.
            sInputSequenceChar = sInputSequenceChar.TrimEnd();
            Int32 nInputSequenceLength = sInputSequenceChar.Length;

            //挿入されたシーケンスの文字長さが０だった場合は返す
            if (nInputSequenceLength == 0)
            {
                // An empty or whitespace-only value is not a sequence value.
                return false;
            }

            //連番文字の数
            Int32 nJudgeLength = m_oSequenceSettings.SequenceCharSettings.SequenceChars.Length;
          
            //挿入された文字の長さが可変項目の上限長を超えていた場合
            if (nInputSequenceLength > m_nLength)
            {
                // The trimmed value may not be longer than the item's Length.
                return false;
            }
            //挿入された文字の長さが連番文字の長さを超えていた場合
            if (nInputSequenceLength > nJudgeLength)
            {
                // Nor may it be longer than the number of configured sequence characters. Example:
                // with characters A, B and C and Length 5, "ABCA" is rejected here because 4
                // exceeds 3, even though each letter is valid.
                return false;
            }

            //入力値を１文字ずつ判定する
            Int32 nInputValue = 0;
            // Each character is checked against the list by comparing one-character substrings, so
            // list entries longer than one character never match.
            while (nInputValue < nInputSequenceLength)
            {
                //文字分切り出し
                String sInputValue = sInputSequenceChar.Substring(nInputValue, 1);

                //入力値のインクリメント
                nInputValue++;

                //連番文字配列に該当する文字があるか
                Boolean bIsCheck = false;
                //配列数ループ
                for (Int32 i = 0; i < nJudgeLength; i++)
                {
                    //連番文字所得数分確認
                    if (m_oSequenceSettings.SequenceCharSettings.SequenceChars[i] == sInputValue)
                    {
                        //あったら、OK
                        bIsCheck = true;
                        // A match ends the scan for this character. Each character only needs to
                        // occur somewhere in the list, and repeats within the value are allowed.
                        break;
                    }
                }

                //なかったら、NG
                if (!bIsCheck)
                {
                    //連番入力値として不正
                    return false;
                }
            }
            // Every character was found in the list, so the value is accepted.
            return true;
        }

        /// <summary>
        /// 連番種類に応じて加算数値を返す
        /// </summary>
        /// <returns></returns>
        public String GetSequenceUpValue(
            String sValue,
            ref Int32? nLoopValue,
            Int32 nSequenceUpValue = 0)
        {
            //連番であるか
            if (m_eType == EnumVariableType.Sequence)
            {
                // Layout sequences receive nSequenceUpValue as an optional step override.
                // Character sequences always advance by one position and ignore it. Printer
                // sequences and other types return an empty string.
                switch (m_oSequenceSettings.SequenceType)
                {
                    case EnumSequenceType.Layout:

                        //レイアウト設定の場合
                        return GetLayoutSequenceUpValue(sValue, ref nLoopValue,nSequenceUpValue);

                    case EnumSequenceType.Char:

                        //文字コード設定の場合
                        return GetCharacterSequenceUpValue(sValue, ref nLoopValue);

                    default:
                        return String.Empty;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// レイアウト連番の値を加算して返す
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <returns></returns>
        public String GetLayoutSequenceUpValue(
            String sSequenceValue,
            ref Int32? nLoopValue,
            Int32 nSequenceUpValue = 0)
        {
            //変数初期化
            Int32 nSelect = 0;
            // Converts the current value to a number in the configured radix, adds the step with
            // wrap-around inside the range, and converts back to text. The caller's nLoopValue,
            // when not null, reports how often the range wrapped.
            Int32 nLayoutStartValue = 0;
            Int32 nLayoutEndValue = 0;
            Int32 nSequenceValue = 0;
            // A zero override means the configured Increments is used, so this parameter cannot
            // request a zero step. SetJudgeSequenceValue passes 0 and therefore steps by the
            // configured increment.
            Int32 nIncrements = (nSequenceUpValue == 0 ? 
                m_oSequenceSettings.SequenceLayoutSettings.Increments : 
                nSequenceUpValue);
            
            //ループ値を初期化する
            if (nLoopValue != null)
            {
                // A null nLoopValue means the caller does not track wraps, and it stays null
                // throughout. Otherwise it restarts at 0 for this call.
                nLoopValue = 0;
            }

            //数値化したシーケンス値の取得
            switch (m_oSequenceSettings.SequenceLayoutSettings.BaseType)
            {
                //１０進数型の場合
                case EnumSequenceBaseType.Base10:
                    {
                        //変数初期化
                        nSelect = 10;

                        //開始値
                        nLayoutStartValue =
                            m_oSequenceSettings.SequenceLayoutSettings.StartRange;

                        //終了値
                        nLayoutEndValue =
                            m_oSequenceSettings.SequenceLayoutSettings.EndRange;

                        //現在値
                        nSequenceValue = LibString.NToInt(
                            sSequenceValue,
                            nSelect);

                        //終了
                        break;
                    }
                //１６進数型の場合
                case EnumSequenceBaseType.Base16:
                    {
                        // Base 16 and base 36 mirror the base 10 case, differing only in the radix
                        // passed to LibString.NToInt.
                        nSelect = 16;
                        nLayoutStartValue =
                            m_oSequenceSettings.SequenceLayoutSettings.StartRange;
                        nLayoutEndValue =
                            m_oSequenceSettings.SequenceLayoutSettings.EndRange;
                        nSequenceValue = LibString.NToInt(
                            sSequenceValue,
                            nSelect);

                        //終了
                        break;
                    }
                //３６進数型の場合
                case EnumSequenceBaseType.Base36:
                    {
                        nSelect = 36;
                        nLayoutStartValue =
                            m_oSequenceSettings.SequenceLayoutSettings.StartRange;
                        nLayoutEndValue =
                            m_oSequenceSettings.SequenceLayoutSettings.EndRange;
                        nSequenceValue = LibString.NToInt(
                            sSequenceValue,
                            nSelect);

                        //終了
                        break;
                    }
                //その他進数型の場合
                case EnumSequenceBaseType.Other:
                    {
                        // Other takes its radix from OtherBaseType. A BaseType outside these four
                        // cases leaves the value and both bounds at 0.
                        nLayoutStartValue =
                            m_oSequenceSettings.SequenceLayoutSettings.StartRange;
                        nLayoutEndValue =
                            m_oSequenceSettings.SequenceLayoutSettings.EndRange;
                        nSequenceValue = LibString.NToInt(
                            sSequenceValue,
                            m_oSequenceSettings.SequenceLayoutSettings.OtherBaseType);

                        //終了
                        break;
                    }
            }


            //レイアウト連番設定(EnumSequenceLoop)で連番が繰り返される場合の処理
            if (m_oSequenceSettings.SequenceLayoutSettings.IsLoop)
            {
                //増加数の絶対値取得
                Int32 nAbsIncrement = Math.Abs(nIncrements);

                //増加数の1、-1取得
                Int32 nSelectIncrements = (nIncrements > 0 ? 1 : -1);

                //加算値分繰り返す
                for (int i = 0; i < nAbsIncrement; i++)
                {
                    // Loop mode moves one unit at a time and wraps at each overflow. Example:
                    // range 1 to 5, value 4 and increment 3 give 5, then 6 wraps to 1 with
                    // nLoopValue 1, then 2, so the result is "2". An increment of 0 takes no step
                    // and returns the value unchanged.
                    nSequenceValue += nSelectIncrements;

                    //シーケンス値が範囲外だったら、ループ値＋１して
                    //値を調整する
                    if (nSequenceValue > Math.Max(nLayoutStartValue, nLayoutEndValue))
                    {
                        // Going past the larger bound wraps to the smaller one and counts one
                        // loop. Going below the smaller bound wraps to the larger one.
                        nSequenceValue = Math.Min(nLayoutStartValue, nLayoutEndValue);
                        if (nLoopValue != null)
                        {
                            nLoopValue += 1;
                        }
                    }
                    else if (nSequenceValue < Math.Min(nLayoutStartValue, nLayoutEndValue))
                    {
                        nSequenceValue = Math.Max(nLayoutStartValue, nLayoutEndValue);
                        if (nLoopValue != null)
                        {
                            nLoopValue += 1;
                        }
                    }
                }
            }
            else
            {
                //値の加算
                nSequenceValue += nIncrements;

                //シーケンス値が範囲外だったら、ループ値＋１して
                //値を調整する
                if (nSequenceValue > Math.Max(nLayoutStartValue, nLayoutEndValue))
                {
                    // Without loop mode, the whole step is added at once, and any overflow jumps
                    // to the opposite bound with no remainder carried. Example: range 1 to 5,
                    // value 4 and increment 3 give 7, which becomes 1, unlike the "2" that loop
                    // mode produces.
                    nSequenceValue = Math.Min(nLayoutStartValue, nLayoutEndValue);
                    if (nLoopValue != null)
                    {
                        // Here nLoopValue is set to 1 rather than incremented, since at most one
                        // wrap can happen in this mode.
                        nLoopValue = 1;
                    }
                }
                else if (nSequenceValue < Math.Min(nLayoutStartValue, nLayoutEndValue))
                {
                    nSequenceValue = Math.Max(nLayoutStartValue, nLayoutEndValue);
                    if (nLoopValue != null)
                    {
                        nLoopValue = 1;
                    }
                }
            }

            //文字列に戻した上で取得
            String sRetValue = String.Empty;
            switch (m_oSequenceSettings.SequenceLayoutSettings.BaseType)
            {
                //１０進数型の場合
                case EnumSequenceBaseType.Base10:
                    {
                        // The number goes back to text in the radix used to parse it. The result
                        // is then upper-cased, so letter digits in base 16 and 36 come out as
                        // capitals.
                        sRetValue = LibString.IntToN(nSequenceValue, 10);
                        break;
                    }
                //１６進数型の場合
                case EnumSequenceBaseType.Base16:
                    {
                        sRetValue = LibString.IntToN(nSequenceValue, 16);
                        break;
                    }
                //３６進数型の場合
                case EnumSequenceBaseType.Base36:
                    {
                        sRetValue = LibString.IntToN(nSequenceValue, 36);
                        break;
                    }
                //その他進数型の場合
                case EnumSequenceBaseType.Other:
                    {
                        // Other again uses OtherBaseType. With an unlisted BaseType, the result
                        // stays an empty string.
                        sRetValue = LibString.IntToN(
                            nSequenceValue,
                            m_oSequenceSettings.SequenceLayoutSettings.OtherBaseType);
                        break;
                    }
            }

            //大文字で
            sRetValue = sRetValue.ToUpper();

            //取得した連番値を返す
            return sRetValue;
        }

        /// <summary>
        /// 文字連番の値を加算して返す
        /// </summary>
        /// <param name="sSequenceValue"></param>
        /// <param name="nLoopValue"></param>
        /// <returns></returns>
        public String GetCharacterSequenceUpValue(
            String sSequenceValue,
            ref Int32? nLoopValue)
        {
            //入力されたシーケンス値（下限長以上、上限長以下の文字列）
            String sInputSequenceChar = sSequenceValue;
            // Trailing whitespace is dropped, so positions are computed for the visible characters
            // only. If a character turns out to be unknown, the untrimmed input is what gets
            // returned.
            sInputSequenceChar = sInputSequenceChar.TrimEnd();

            //ループ値を初期化する
            if (nLoopValue != null)
            {
                // The loop count restarts at 0 when tracked. It rises only when the value wraps
                // back to a single character.
                nLoopValue = 0;
            }

            //変数初期化
            Int32 nJudgeLength = m_oSequenceSettings.SequenceCharSettings.SequenceChars.Length;
            Int32 nInputSequenceLength = sInputSequenceChar.Length;

            //Propertiesの連番にシーケンスの文字を格納するリスト
            List<Int32> m_oResultSequenceCharPropertiesList = new List<Int32>();

            //前回値と現在値の文字長が一致したら、前回値の次の値をすることで、
            //同じ値が生成されることを防ぎます
            Boolean bIsSameLength = false;
            // Reuse of the previous step's positions is tried only when the cached array has the
            // same length as the trimmed input. If SequenceChars holds a character more than once,
            // the fresh scan always maps it to its first position. Reusing the cached positions
            // keeps the position the previous step produced, so stepping does not repeat values.
            if (m_nLastCharIndexes != null)
            {
                if (m_nLastCharIndexes.Length == nInputSequenceLength)
                {
                    bIsSameLength = true;
                }
            }

            // Every character must equal the list entry at its cached position. The first mismatch
            // clears the partial list and leaves the work to the fresh scan.
            if (bIsSameLength)
            {
                //入力された文字列の１文字ずつを「連番文字」と比較し
                //一致した「連番値」の物を「リスト構造」に保存

                //現在値の文字数分ループ
                for (Int32 i = 0; i < nInputSequenceLength; i++)
                {
                    //入力された文字列が前回値の文字と、同じ並びの場合
                    if (m_oSequenceSettings.SequenceCharSettings.SequenceChars[
                        m_nLastCharIndexes[i]] 
                        == sInputSequenceChar.Substring(i, 1))
                    {
                        //前回値の文字位置を格納する
                        m_oResultSequenceCharPropertiesList.Add(m_nLastCharIndexes[i]);
                    }
                    else
                    {
                        //リストの値を削除しておきます。
                        m_oResultSequenceCharPropertiesList.Clear();

                        //前回値を作成し、繰り上がりを作成
                        break;
                    }
                }
            }

            // Fresh scan: each input character maps to the index of its first occurrence in
            // SequenceChars. An empty trimmed input produces no positions, so the result is an
            // empty string and an empty position array is cached.
            if (m_oResultSequenceCharPropertiesList.Count == 0)
            {
                //それ以外の場合
                //Propertiesの一覧と、入力された文字との比較 
                for (Int32 i = 0; i < nInputSequenceLength; i++)
                {
                    //判定値生成
                    Boolean bJudge = false;

                    //文字数分ループ
                    for (Int32 j = 0; j < nJudgeLength; j++)
                    {
                        //入力された文字列を１文字ずつと「連番文字」比較し
                        //一致した物を「リスト構造」に保存
                        if (m_oSequenceSettings.SequenceCharSettings.SequenceChars[j] 
                            == sInputSequenceChar.Substring(i, 1))
                        {
                            //リスト構造を格納する。
                            m_oResultSequenceCharPropertiesList.Add(j);
                            bJudge = true;

                            //１回格納したら開放
                            break;
                        }
                    }

                    // An unknown character stops the step. The original, untrimmed value is
                    // returned unchanged, and m_nLastCharIndexes is left as it was.
                    if(!bJudge)
                    {
                        //プロパティの文字列と一致する文字列がなければ
                        //入力された文字列を返す。
                        return sSequenceValue;
                    }
                }
            }

            //次の連番文字列を取得する
            for (int i = m_oResultSequenceCharPropertiesList.Count - 1; i >= 0; i--)
            {
                // Increments the positions like an odometer, starting from the rightmost
                // character. Example with characters 0, 1 and 2 and Length 3: "12" has positions 1
                // and 2. The last is at the end of the list, so it resets to 0, and the carry
                // raises the first to 2, giving "20".
                if (m_oResultSequenceCharPropertiesList[i]
                < m_oSequenceSettings.SequenceCharSettings.SequenceChars.Length - 1)
                {
                    //リストの中に連番文字を格納する
                    m_oResultSequenceCharPropertiesList[i] = m_oResultSequenceCharPropertiesList[i] + 1;

                    //次の連番文字取得終了
                    break;
                }
                else
                {
                    //次の連番文字を最初に戻す
                    m_oResultSequenceCharPropertiesList[i] = 0;

                    // The carry ran past the leftmost character, so every position is now 0.
                    if (i == 0)
                    {
                        //連番文字数
                        Int32 nCharLength = m_oResultSequenceCharPropertiesList.Count;

                        //上限文字数に達したら最初に戻る。
                        if ( nCharLength >= m_nLength)
                        {
                            //リストを削除し、1文字に戻す。
                            m_oResultSequenceCharPropertiesList.Clear();

                            //繰り上がりの場合、ループ数をプラスする
                            if (nLoopValue != null)
                            {
                                nLoopValue += 1;
                            }
                        }

                        // When the value already had Length characters, it restarts from a single
                        // first character and nLoopValue rises by one: "222" with Length 3 becomes
                        // "0". Otherwise a new 0 position grows the value by one character: "22"
                        // becomes "000".
                        m_oResultSequenceCharPropertiesList.Add(0);
                        break;
                    }
                }
            }

            //出力文字列を作成
            StringBuilder sResult = new StringBuilder();

            //リストに格納された値に応じて、プロパティの値を数値分文字列を追加する。
            Int32 nPropertiesLength = m_oResultSequenceCharPropertiesList.Count;
            // Positions are turned back into text by looking up each index in SequenceChars.
            for (int j = 0; j < nPropertiesLength; j++)
            {
                //リストの連番文字を加える
                sResult.Append(m_oSequenceSettings.SequenceCharSettings.SequenceChars[m_oResultSequenceCharPropertiesList[j]]);
            }

            //一番最後の文字列設定配列を保存しておく
            Int32[] iReturnValues = m_oResultSequenceCharPropertiesList.ToArray();
            // The final positions are cached for the next step. SaveSequenceValue copies this
            // cache into the settings next to the value.
            m_nLastCharIndexes = iReturnValues;

            //答えを返す
            return sResult.ToString();
        }

        /// <summary>
        /// 現在値設定値の保存
        /// </summary>
        /// <param name="sSequenceValue"></param>
        public void SaveSequenceValue(
            String sSequenceValue,
            Boolean bSave = true,
            Boolean bTemp = true)
        {
            //連番であるか
            if (m_eType == EnumVariableType.Sequence)
            {
                // Only Layout and Char sequences store anything. Printer sequences and unlisted
                // types leave all slots untouched.
                switch (m_oSequenceSettings.SequenceType)
                {
                    // The slot choice mirrors GetInitLayoutSequenceValue for the same bSave and
                    // bTemp flags, so a value written here is the one read back there. Non-input
                    // CondtionItem items with a judged entry write into that entry instead of the
                    // sequence settings.
                    case EnumSequenceType.Layout:

                        //現在値設定ありの場合
                        if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                            != EnumSequenceSaveMethod.None) && bSave )
                        {
                            //入力連番の場合
                            if (!m_oSequenceSettings.IsInput)
                            {
                                //条件カウントアップの場合
                                if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                                        == EnumSequenceSaveMethod.CondtionItem) &&
                                        (m_bJudgeValue) &&
                                        (m_oJudgeValue != null))
                                {
                                    //判定後現在値設定の保存
                                    m_oJudgeValue.SaveValue = sSequenceValue;
                                }
                                else
                                {
                                    //通常設定の現在値設定の保存
                                    m_oSequenceSettings.SaveValue = sSequenceValue;
                                }
                            }
                            else
                            {
                                //入力連番の場合
                                //通常設定の現在値設定の保存
                                m_oSequenceSettings.SaveValue = sSequenceValue;
                            }
                        }
                        else
                        {
                            // When saving is not active, bTemp selects the temporary slot. When
                            // neither the save condition nor bTemp holds, the persisted SaveValue
                            // is written.
                            if (bTemp)
                            {
                                //入力連番の場合
                                if (!m_oSequenceSettings.IsInput)
                                {
                                    //条件カウントアップの場合
                                    if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                                            == EnumSequenceSaveMethod.CondtionItem) &&
                                            (m_bJudgeValue) &&
                                            (m_oJudgeValue != null))
                                    {
                                        //判定後現在値設定の保存
                                        m_oJudgeValue.SaveValueTemp = sSequenceValue;
                                    }
                                    else
                                    {
                                        //通常設定の現在値設定の保存
                                        m_oSequenceSettings.SaveValueTemp = sSequenceValue;
                                    }
                                }
                                else
                                {
                                    //入力連番の場合
                                    //通常設定の現在値設定の保存
                                    m_oSequenceSettings.SaveValueTemp = sSequenceValue;
                                }
                            }
                            else
                            {
                                m_oSequenceSettings.SaveValue = sSequenceValue;
                            }
                        }

                        //終了
                        break;

                    //プリンタ連番設定 ※非対応
                    case EnumSequenceType.Printer:
                        // Printer sequences are not stored by this method.
                        break;

                    //文字連番
                    case EnumSequenceType.Char:

                        //現在値設定ありの場合
                        if ((m_oSequenceSettings.SequenceDetailSettings.SaveMethod
                            != EnumSequenceSaveMethod.None) && bSave ||
                            bTemp == false)
                        {
                            //通常設定の現在値設定の保存
                            m_oSequenceSettings.SaveValue = sSequenceValue;

                            //一番最後の文字列設定配列を保存しておく
                            if (m_nLastCharIndexes == null)
                            {
                                // For Char sequences, && binds tighter than ||, so the persisted
                                // slot is chosen when saving is configured and bSave is set, or
                                // whenever bTemp is false. The cached positions are stored next to
                                // the value as a copy of the array, so later steps do not alter
                                // what was saved. A null cache stores null.
                                m_oSequenceSettings.SaveValueLastCharIndexes = null;
                            }
                            else
                            {
                                m_oSequenceSettings.SaveValueLastCharIndexes = (Int32[])m_nLastCharIndexes.Clone();
                            }
                        }
                        else
                        {
                            //通常設定の現在値設定の保存
                            m_oSequenceSettings.SaveValueTemp = sSequenceValue;

                            //一番最後の文字列設定配列を保存しておく
                            if (m_nLastCharIndexes == null)
                            {
                                // The temporary slot gets its own copy of the positions in the
                                // same way.
                                m_oSequenceSettings.SaveValueTempLastCharIndexes = null;
                            }
                            else
                            {
                                m_oSequenceSettings.SaveValueTempLastCharIndexes = (Int32[])m_nLastCharIndexes.Clone();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 判定用の値初期化
        /// </summary>
        public void InitJudgeSequenceValue(Boolean bSave = true)
        {
            //条件カウントアップであるか
            if (IsJudgeSequenceItem())
            {
                //保存しない場合条件値設定の現在値初期化
                if (!bSave)
                {
                    // Judge items only. When the run does not save, CopyValueToTemp is called on
                    // the judge settings and SaveValue is copied into SaveValueTemp, so the
                    // temporary slot starts from the persisted value.
                    m_oSequenceSettings.SequenceDetailSettings.JudgeValueSettings.CopyValueToTemp();
                    m_oSequenceSettings.SaveValueTemp = m_oSequenceSettings.SaveValue;
                }

                // Clearing the judge state makes the next SetJudgeSequenceValue treat its result
                // as a change and return true, without writing back a previous entry.
                m_bJudgeValue = false;
                m_oJudgeValue = null;
            }
        }

        /// <summary>
        /// 判定用の値を入れる
        /// </summary>
        /// <param name="oArrayJudgeData"></param>
        /// <returns></returns>
        public Boolean SetJudgeSequenceValue(String[] oArrayJudgeData, 
            MLEncoding oByteEncoding, 
            Boolean bSave = true)
        {
            //条件カウントアップでないばあい、falseを返す
            if (!IsJudgeSequenceItem())
            {
                // Non-judge items clear any judge state and report no change, so the init and save
                // paths use the sequence settings' own slots.
                m_bJudgeValue = false;
                m_oJudgeValue = null;
                return false;
            }
            
            //判定値を返さす
            JudgeValue oJudgeValue
                = m_oSequenceSettings.SequenceDetailSettings.JudgeValueSettings.
                    SearchJudgeValue(oArrayJudgeData, oByteEncoding);

            //今の判定値と違っているのであれば、現在値を初期箇所に移動し
            //判定値を新しくし、trueを返す
            if( (!m_bJudgeValue) ||
                (oJudgeValue == null && m_oJudgeValue != null) ||
                (oJudgeValue != null && !oJudgeValue.Equals(m_oJudgeValue)) )
            {
                //現在値判定から移動した場合、判定後現在値を初期値
                //判定前の位置まで戻す
                if (m_bJudgeValue)
                {
                    //0
                    Int32? nLoopValue = 0; //参照変数のためConstで引数指定できません。
                    //0
                    Int32 nCountValue = 0; //参照変数のためConstで引数指定できません。

                    //初期値を取得する。
                    String sValue = GetInitSequenceValue(bSave, true);

                    //初期値に加算を施したものを获得する
                    sValue = GetSequenceUpValue(sValue, ref nLoopValue, nCountValue);

                    //現在値設定の保存
                    SaveSequenceValue(sValue, bSave, true);
                }

                //判定後の判定用の値を設定
                m_bJudgeValue = true;
                // A change is reported when no judgment was active yet, when the lookup now finds
                // nothing after having found an entry, or when the found entry is not Equals to
                // the previous one. If a judgment was active, the previous selection's current
                // value was read, advanced by the configured increment and saved above while
                // m_oJudgeValue still pointed at it. Replacing the field only now is what makes
                // that save land in the old entry.
                m_oJudgeValue = oJudgeValue;
                // True tells the caller that the judged entry changed.
                return true;
            }
            else
            {
                //判定値をセットし、falseを返す。
                m_bJudgeValue = true;
                // Same entry as before: the state is refreshed and false is returned, with all
                // stored values left as they are.
                m_oJudgeValue = oJudgeValue;
                return false;
            }
        }

        /// <summary>
        /// プリンタ連番の印数開始値取得
        /// </summary>
        /// <returns></returns>
        public Int32 GetSequencePrintNumber()
        {
            // Reads PrintNumber from the sequence detail settings, so the item must carry
            // SequenceSettings.
            return m_oSequenceSettings.SequenceDetailSettings.PrintNumber;
        }

        /// <summary>
        /// AI編集情報セット
        /// </summary>
        /// <param name="oAIEdit">AI編集情報</param>
        public void SetAIEdit(AIEdit oAIEdit)
        {
            //AI編集情報セット
            m_oAIEdit = oAIEdit;
        }

        /// <summary>
        /// AI編集情報獲得
        /// </summary>
        /// <returns>AI編集情報</returns>
        public AIEdit GetAIEdit()
        {
            //AI編集情報を返す
            return m_oAIEdit;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 簡易設定可能かを判定
        /// </summary>
        /// <returns></returns>
        private Boolean CanCompactInput()
        {
            //入力設定なしはfalse
            if (this.InputSettings == null)
            {
                // Compact settings apply only to character input with no editing option enabled. A
                // missing InputSettings rules them out.
                return false;
            }
            //hex,図形入力はfalse
            if ( this.InputSettings.InputType == EnumVariableInputType.Hex ||
                 this.InputSettings.InputType == EnumVariableInputType.Graphic)
            {
                return false;
            }
            else if(this.InputSettings.InputType == EnumVariableInputType.Char)
            {
                // 編集パラメータ設定がある場合
                if (this.EditParameter != null)
                {
                    //外部テーブルが使用できる場合
                    if (EditParameter.TableConvertSettings.IsEnabled)
                    {
                        // Each enabled option from here through zero filling disqualifies the
                        // item. A null EditParameter skips all of them and returns true.
                        return false;
                    }
                    //改行除去使用できる場合
                    if (EditParameter.RemoveLineFeed)
                    {
                        return false;
                    }
                    //除去文字設定使用できる場合
                    if (EditParameter.RemoveCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //税設定使用できる場合
                    if (EditParameter.TaxEditSettings.IsEnabled)
                    {
                        return false;
                    }
                    //点編集設定使用できる場合
                    if (EditParameter.CommaEdit != EnumCommaEdit.None)
                    {
                        return false;
                    }
                    //金額単位設定使用できる場合
                    if (EditParameter.PriceSymbolSettings.IsEnabled)
                    {
                        return false;
                    }
                    //文字加工設定使用できる場合
                    if (EditParameter.AddCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //配置設定使用できる場合
                    if ( EditParameter.Alignment != EnumAlignmentEdit.None )
                    {
                        return false;
                    }
                    //置換設定使用できる場合
                    if (EditParameter.ReplaceSettings.IsEnabled)
                    {
                        return false;
                    }
                    //ゼロ埋め使用できる場合
                    if ( EditParameter.ZeroFilling )
                    {
                        return false;
                    }
                }
            }
            // An input type other than Char, Hex or Graphic skips the option checks and also
            // reaches true.
            return true;
        }

        /// <summary>
        /// 入力項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicInput()
        {
            //入力設定なしはfalse
            if (this.InputSettings == null)
            {
                // Basic settings tolerate more than compact ones. For character input, only
                // line-feed removal, character removal, character addition and replacement
                // disqualify. Table conversion, tax, comma, price symbol, alignment and zero
                // filling are allowed.
                return false;
            }
            //hex,図形入力はfalse
            if (this.InputSettings.InputType == EnumVariableInputType.Hex ||
                this.InputSettings.InputType == EnumVariableInputType.Graphic)
            {
                return false;
            }
            if (this.InputSettings.InputType == EnumVariableInputType.Char)
            {
                // 編集パラメータ設定がある場合
                if (this.EditParameter != null)
                {
                    //改行除去使用できる場合
                    if (EditParameter.RemoveLineFeed)
                    {
                        return false;
                    }
                    //除去文字設定使用できる場合
                    if (EditParameter.RemoveCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //文字加工設定使用できる場合
                    if (EditParameter.AddCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //置換設定使用できる場合
                    if (EditParameter.ReplaceSettings.IsEnabled)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 固定項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicFix()
        {
            // Basic settings apply to Fix items exactly when IsFixString is true.
            return this.IsFixString;
        }

        /// <summary>
        /// 複写項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicCopy()
        {
            //複写設定なしはfalse
            if(this.CopySettings == null)
            {
                // A missing CopySettings rules basic settings out. After-copy items qualify
                // without any option check, and before-copy items fail on the same four options as
                // character input.
                return false;
            }
            //複写前の場合
            if(this.CopySettings.Timing == EnumCopyTiming.Before)
            {
                // 編集パラメータ設定がある場合
                if (this.EditParameter != null)
                {
                    //改行除去設定使用できる場合
                    if (EditParameter.RemoveLineFeed)
                    {
                        return false;
                    }
                    //除去文字設定使用できる場合
                    if (EditParameter.RemoveCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //文字加工設定使用できる場合
                    if (EditParameter.AddCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //置換設定使用できる場合
                    if (EditParameter.ReplaceSettings.IsEnabled)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 連結項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicJoin()
        {
            //連結設定なしはfalse
            if (this.JoinSettings == null)
            {
                return false;
            }
            //クロスチェック設定のチェック
            if (this.JoinSettings.CrossCheckSettings.IsEnabled)
            {
                // Join items qualify unless their cross-check settings are enabled.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 連番項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicSequence()
        {
            //連番設定有りを判定
            if (this.SequenceSettings == null)
            {
                // Only Layout sequences that do not loop and count up by print number can use
                // basic settings, and then only without table conversion, line-feed removal,
                // character removal, tax, price symbol, character addition or replacement. Comma
                // editing, alignment and zero filling are tolerated.
                return false;
            }
            //プリンタ連番・文字連番はfalse
            if(this.SequenceSettings.SequenceType == EnumSequenceType.Printer ||
               this.SequenceSettings.SequenceType == EnumSequenceType.Char)
            {
                return false;
            }
            //カウンタ条件(ループ)
            if (this.SequenceSettings.SequenceLayoutSettings.IsLoop)
            {
                return false;
            }
            //カウンタ条件
            if (this.SequenceSettings.SequenceDetailSettings.IncrementsCondition != EnumIncrementsCondition.PrintNumber)
            {
                return false;
            }
            // 編集パラメータ設定がある場合
            if (this.EditParameter != null)
            {
                //外部テーブルが使用できる場合
                if (EditParameter.TableConvertSettings.IsEnabled)
                {
                    return false;
                }
                //改行除去設定使用できる場合
                if (EditParameter.RemoveLineFeed)
                {
                    return false;
                }
                //除去文字設定使用できる場合
                if (EditParameter.RemoveCharacterSettings.IsEnabled)
                {
                    return false;
                }
                //税設定使用できる場合
                if (EditParameter.TaxEditSettings.IsEnabled)
                {
                    return false;
                }
                //金額単位設定使用できる場合
                if (EditParameter.PriceSymbolSettings.IsEnabled)
                {
                    return false;
                }
                //文字加工設定使用できる場合
                if (EditParameter.AddCharacterSettings.IsEnabled)
                {
                    return false;
                }
                //置換設定使用できる場合
                if (EditParameter.ReplaceSettings.IsEnabled)
                {
                    return false;
                }
            }
            //インクリメント設定ならtrue
            return true;
        }

        /// <summary>
        /// 日時項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicDateTime()
        {
            //日時設定なしはfalse
            if (this.DateTimeSettings == null)
            {
                // Non-input date-times qualify only with DateTimeType None and CharType 0. Input
                // date-times fail when a valid IncreaseVariable is set or when any of eight
                // editing options is enabled. Table conversion and alignment are not checked for
                // them.
                return false;
            }

            //入力でない場合
            if (!this.DateTimeSettings.IsInput)
            {
                //システム日時の種類が設定されている場合はfalse
                if (this.DateTimeSettings.DateTimeType != EnumDateTimeType.None)
                {
                    return false;
                }

                //文字種設定がある場合
                if (this.DateTimeSettings.CharType != 0)
                {
                    return false;
                }
            }
            //入力の場合
            else
            {
                //インクリメント項目が設定されていたら
                if (this.DateTimeSettings.IncreaseVariable != null && this.DateTimeSettings.IncreaseVariable.IsValid)
                {
                    return false;
                }

                //編集パラメータ設定がある場合
                if (EditParameter != null)
                {
                    //改行除去設定使用できる場合
                    if (EditParameter.RemoveLineFeed)
                    {
                        return false;
                    }
                    //除去文字設定使用できる場合
                    if (EditParameter.RemoveCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //税設定使用できる場合
                    if (EditParameter.TaxEditSettings.IsEnabled)
                    {
                        return false;
                    }
                    //点編集設定設定使用できる場合
                    if (EditParameter.CommaEdit != EnumCommaEdit.None)
                    {
                        return false;
                    }
                    //金額単位設定使用できる場合
                    if (EditParameter.PriceSymbolSettings.IsEnabled)
                    {
                        return false;
                    }
                    //文字加工設定使用できる場合
                    if (EditParameter.AddCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //置換設定使用できる場合
                    if (EditParameter.ReplaceSettings.IsEnabled)
                    {
                        return false;
                    }
                    //ゼロ埋め使用できる場合
                    if (EditParameter.ZeroFilling)
                    {
                        return false;
                    }
                }
            }
            //指定した設定なら、true
            return true;
        }

        /// <summary>
        /// 計算項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicCalculate()
        {
            //計算設定なしはfalse
            if (this.CalculateSettings == null)
            {
                // A missing CalculateSettings, or the PriceCheckCode and PriceRound types, rules
                // basic settings out. Expression items fail on the same four options as character
                // input, and CheckDigit items pass without option checks.
                return false;
            }
            //値引き、プライスチェックコードの場合はfalse
            if (this.CalculateSettings.CalculateType == EnumCalculateType.PriceCheckCode ||
                this.CalculateSettings.CalculateType == EnumCalculateType.PriceRound)
            {
                return false;
            }
            //式計算の場合
            if (this.CalculateSettings.CalculateType == EnumCalculateType.Expression)
            {
                // 編集パラメータ設定がある場合
                if (this.EditParameter != null)
                {
                    //改行除去設定使用できる場合
                    if (EditParameter.RemoveLineFeed)
                    {
                        return false;
                    }
                    //除去文字設定使用できる場合
                    if (EditParameter.RemoveCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //文字加工設定使用できる場合
                    if (EditParameter.AddCharacterSettings.IsEnabled)
                    {
                        return false;
                    }
                    //置換設定使用できる場合
                    if (EditParameter.ReplaceSettings.IsEnabled)
                    {
                        return false;
                    }
                }
            }
            //上記条件なし場合は、true
            return true;
        }

        /// <summary>
        /// 記号項目で指定の１つが設定されているか
        /// </summary>
        /// <returns></returns>
        private Boolean CanBasicSymbol()
        {
            //記号設定なしはfalse
            if (this.SymbolSettings == null)
            {
                // A missing SymbolSettings rules basic settings out.
                return false;
            }

            //HC-ADCMediaの場合
            if (this.SymbolSettings.SymbolType == EnumSymbolType.HighCapacityADCMedia)
            {
                // The HighCapacityADCMedia symbol type is excluded, and every other symbol type
                // qualifies.
                return false;
            }

            return true;
        }

        #endregion
    }
}
