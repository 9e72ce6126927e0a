/*
 * Holds the settings of an RFID design object: pasted text or a local or global variable reference
 * as its data, the variable number with optional prefix and suffix text, the chip type, and tag
 * error ignore settings. Each settable property stores a value and raises a change notice only
 * when it differs. DataReferenceType classifies the data source, and the global-reference checks
 * build on it. ImportVariable and ExportVariable switch a matching reference between global and
 * local, and the variable-number getters add this object's number to the base lists. Clone copies
 * the base state first, then each field here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// RFIDバーコードデータクラス
    /// </summary>
    [Serializable()]
    public class Rfid : DesignObject
    {
        #region プロパティー [公開]
        /// <summary>
        /// データ編集時に使用する欄の形式用定数定義
        /// </summary>
        public class Const
        {
            /// <summary>
            /// データタイプ用定数定義
            /// </summary>
            internal struct DataType
            {
                /// <summary>
                /// The constructor assigns its own literal instead of reading this constant, so
                /// both must be changed together.
                /// </summary>
                internal const EnumDataType Default = EnumDataType.Paste;
            }
            /// <summary>
            /// チップタイプ用定数定義
            /// </summary>
            internal struct InletType
            {
                /// <summary>
                /// The constructor never assigns the chip type, so a new object holds the enum's
                /// zero value, which equals this default only if I_CODE_SLI is that value.
                /// </summary>
                internal const EnumInletType Default = EnumInletType.I_CODE_SLI;
            }
            /// <summary>
            /// 変数参照用定数定義
            /// </summary>
            internal struct VariableReference
            {
                /// <summary>
                /// Like the other defaults here, this matches the literal the constructor uses
                /// rather than being read by it.
                /// </summary>
                internal const EnumVariableReference Default = EnumVariableReference.Local;
            }
            /// <summary>
            /// タグエラー無視用定数定義
            /// </summary>
            internal struct TagErrorIgnore
            {
                /// <summary>
                /// デフォルト無視
                /// </summary>
                internal const EnumTagErrorIgnore Default = EnumTagErrorIgnore.None;
            }
            /// <summary>
            /// エラー無視回数用定数定義
            /// </summary>
            public struct TagErrorIgnoreNumber
            {
                /// <summary>
                /// デフォルト値
                /// </summary>
                internal const int Default = 2;
                /// <summary>
                /// 最小値
                /// </summary>
                public const int Min = 2;
                /// <summary>
                /// 最大値
                /// </summary>
                public const int Max = 9;
            }
        }
        #endregion

        #region メンバー変数 [非公開]
        /// <summary>
        /// データタイプ
        /// </summary>
        private EnumDataType m_eDataType;
        /// <summary>
        /// 貼付けデータ
        /// </summary>
        private String m_sPasteData;
        /// <summary>
        /// 変数参照区分
        /// </summary>
        private EnumVariableReference m_eVariableReference;
        /// <summary>
        /// 変数番号
        /// </summary>
        private VariableNumber m_oVariableNumber;
        /// <summary>
        /// 変数接頭語
        /// </summary>
        private string m_sVariablePrefix;
        /// <summary>
        /// 変数接尾語
        /// </summary>
        private string m_sVariableSuffix;
        /// <summary>
        /// チップタイプ
        /// </summary>
        private EnumInletType m_bInletType;
        /// <summary>
        /// タグエラー無視
        /// </summary>
        private EnumTagErrorIgnore m_eTagErrorIgnore;
        /// <summary>
        /// タグエラー無視回数
        /// </summary>
        private int m_nTagErrorIgnoreNumber;
        #endregion

        #region コンストラクター/デストラクター
        /// <summary>
        /// RFIDバーコードデータクラスのコンストラクターです。
        /// </summary>
        public Rfid() : base(EnumObjectType.Rfid)
        {
            // Both constructors pass the Rfid object type to the base and then share Constructor
            // for the field defaults.
            Constructor();
        }
        /// <summary>
        /// RFIDバーコードデータクラスのコンストラクターです。
        /// </summary>
        /// <param name="sName">オブジェクト名</param>
        public Rfid(string sName) : base(EnumObjectType.Rfid, sName)
        {
            Constructor();
        }
        /// <summary>
        /// RFIDバーコードデータクラスのコンストラクターです。
        /// </summary>
        private void Constructor()
        {
            // 情報初期化

            m_eDataType = EnumDataType.Paste;
            // Empty strings rather than null for paste data and affixes, and a fresh
            // VariableNumber, so DataReferenceType and the import and export checks can read the
            // number without a null test; the error-ignore count starts at 2, the lowest value in
            // Const.
            m_sPasteData = string.Empty;
            m_eVariableReference = EnumVariableReference.Local;
            m_oVariableNumber = new VariableNumber();
            m_sVariablePrefix = string.Empty;
            m_sVariableSuffix = string.Empty;
            m_eTagErrorIgnore = EnumTagErrorIgnore.None;
            m_nTagErrorIgnoreNumber = 2;

            PlaceOnSheet = false;
        }
        #endregion

        #region プロパティー [公開]
        /// <summary>
        /// 履歴保存設定が表示可能かどうかを取得もしくは設定します。
        /// </summary>
        [XmlIgnore]
        public override bool IsVisibleHistorySaveSetting
        {
            // Fixed for this object type: history save settings are always shown and position
            // input with origin choice is never offered.
            get { return true; }
        }
        /// <summary>
        /// 原点基準指定を含む位置入力が可能か取得します。
        /// </summary>
        [XmlIgnore]
        public override bool CanEditPos
        {
            get { return false; }
        }
        #endregion

        #region プロパティー [公開]
        /// <summary>
        /// データ参照区分種別取得
        /// </summary>
        [XmlIgnore()]
        public override EnumDataReferenceType DataReferenceType
        {
            get
            {
                // Any DataType other than Paste counts as a variable reference here. Example:
                // DataType Variable, VariableReference Global and a number whose IsValid is false
                // gives GlobalInValid; with Paste the variable fields are ignored and Other is
                // returned.
                if (this.DataType == EnumDataType.Paste)
                {
                    // 貼付け
                    return EnumDataReferenceType.Other;
                }
                else if (this.VariableReference == EnumVariableReference.Local)
                {
                    if (this.VariableNumber.IsValid)
                    {
                        // ローカル変数参照
                        return EnumDataReferenceType.Local;
                    }
                    else
                    {
                        // 不正な (変数を含まない) ローカル変数参照
                        return EnumDataReferenceType.LocalInValid;
                    }
                }
                else
                {
                    if (this.VariableNumber.IsValid)
                    {
                        // グローバル変数参照
                        return EnumDataReferenceType.Global;
                    }
                    else
                    {
                        // 不正な (変数を含まない) グローバル変数参照
                        return EnumDataReferenceType.GlobalInValid;
                    }
                }
            }
        }
        /// <summary>
        /// グローバル変数参照データ有無取得
        /// </summary>
        [XmlIgnore()]
        public override bool HasGlobalDataReference
        {
            get
            {
                // Only a valid own global reference counts; GlobalInValid does not, so in that
                // case the base's answer alone decides.
                if (this.DataReferenceType == EnumDataReferenceType.Global || base.HasGlobalDataReference == true)
                {
                    // グローバル変数参照データを持つ
                    return true;
                }
                else
                {
                    // グローバル変数参照データを持たない
                    return false;
                }
            }
        }
        /// <summary>
        /// グローバル変数参照情報有無取得
        /// </summary>
        [XmlIgnore()]
        public override bool HasGlobalInfoReference
        {
            get
            {
                // Same rule as HasGlobalDataReference: a valid own global reference or a reference
                // reported by the base.
                if (this.DataReferenceType == EnumDataReferenceType.Global || base.HasGlobalInfoReference == true)
                {
                    // グローバル変数参照情報を持つ
                    return true;
                }
                else
                {
                    // グローバル変数参照情報を持たない
                    return false;
                }
            }
        }
        /// <summary>
        /// データタイプ取得・設定
        /// </summary>
        public EnumDataType DataType
        {
            get { return this.m_eDataType; }
            set
            {
                if (value != this.m_eDataType)
                {
                    this.m_eDataType = value;
                    NotifyPropertyChanged("DataType");
                }
            }
        }
        /// <summary>
        /// 貼付けデータ取得・設定
        /// </summary>
        public String PasteData
        {
            get { return this.m_sPasteData; }
            set
            {
                // String != compares contents, so assigning equal text held in another instance
                // raises no notice; the enum and int setters compare values the same way.
                if (value != this.m_sPasteData)
                {
                    this.m_sPasteData = value;
                    NotifyPropertyChanged("PasteData");
                }
            }
        }
        /// <summary>
        /// 変数参照区分取得・設定
        /// </summary>
        public EnumVariableReference VariableReference
        {
            get { return this.m_eVariableReference; }
            set
            {
                if (value != this.m_eVariableReference)
                {
                    this.m_eVariableReference = value;
                    NotifyPropertyChanged("VariableReference");
                }
            }
        }
        /// <summary>
        /// 変数番号取得・設定
        /// </summary>
        public VariableNumber VariableNumber
        {
            get { return this.m_oVariableNumber; }
            set
            {
                // Unless VariableNumber defines its own != operator this compares references, so a
                // different object holding the same number still counts as a change and raises
                // both notices.
                if (value != this.m_oVariableNumber)
                {
                    this.m_oVariableNumber = value;
                    NotifyPropertyChanged("VariableNumber");
                    NotifyPropertyChanged("VariableName");
                }
            }
        }
        /// <summary>
        /// 変数に前後にテキストを付与するかどうか。
        /// </summary>
        ///  データタイプが変数かつ文字列が空白ではない場合Trueを返す。それ以外はFalseを返す。
        [XmlIgnore()]
        public bool HasVariableWithText
        {
            get
            {
                if (this.DataType != EnumDataType.Variable)
                {
                    return false;
                }
                // Either affix alone is enough; with Paste data the affixes are kept but this
                // returns false.
                return !LibString.IsEmpty(this.VariablePrefix) || !LibString.IsEmpty(this.VariableSuffix);
            }
        }

        /// <summary>
        /// 変数接頭語
        /// </summary>
        public string VariablePrefix
        {
            get
            {
                return this.m_sVariablePrefix;
            }

            set
            {
                if (value != this.m_sVariablePrefix)
                {
                    this.m_sVariablePrefix = value;
                    this.NotifyPropertyChanged("VariablePrefix");
                }
            }
        }

        /// <summary>
        /// 変数接尾語
        /// </summary>
        public string VariableSuffix
        {
            get
            {
                return this.m_sVariableSuffix;
            }

            set
            {
                if (value != this.m_sVariableSuffix)
                {
                    this.m_sVariableSuffix = value;
                    this.NotifyPropertyChanged("VariableSuffix");
                }
            }
        }

        /// <summary>
        /// チップタイプ取得・設定
        /// </summary>
        public EnumInletType InletType
        {
            get { return this.m_bInletType; }
            set
            {
                if (value != this.m_bInletType)
                {
                    this.m_bInletType = value;
                    NotifyPropertyChanged("InletType");
                }
            }
        }
        /// <summary>
        /// エラー無視取得・設定
        /// </summary>
        public EnumTagErrorIgnore TagErrorIgnore
        {
            get { return this.m_eTagErrorIgnore; }
            set
            {
                if (value != this.m_eTagErrorIgnore)
                {
                    this.m_eTagErrorIgnore = value;
                    NotifyPropertyChanged("TagErrorIgnore");
                }
            }
        }
        /// <summary>
        /// エラー無視回数取得・設定
        /// </summary>
        public int TagErrorIgnoreNumber
        {
            get { return this.m_nTagErrorIgnoreNumber; }
            set
            {
                // The value is not compared against Const.TagErrorIgnoreNumber Min and Max, 2 to
                // 9, so any int is stored as given.
                if (value != this.m_nTagErrorIgnoreNumber)
                {
                    this.m_nTagErrorIgnoreNumber = value;
                    NotifyPropertyChanged("TagErrorIgnoreNumber");
                }
            }
        }
        #endregion

        #region プロパティー [公開]
        /// <summary>
        /// 簡易設定が有効かどうかを取得します。
        /// </summary>
        [XmlIgnore()]
        public override bool CanCompactSetting
        {
            get
            {
                // Compact setting, basic rotation and form overlay are all turned off for this
                // object type by these three fixed overrides.
                return false;
            }
        }
        /// <summary>
        /// 基準回転を設定可能かを取得します。
        /// </summary>
        [XmlIgnore()]
        public override bool CanBasicSetting
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// オブジェクトの重ね合わせが可能か取得します。
        /// </summary>
        [XmlIgnore()]
        public override bool CanFormOverLay
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region メソッド [公開]
        /// <summary>
        /// RFIDバーコードデータクラスのクローン
        /// </summary>
        public override object Clone()
        {
            // The cast requires base Clone to return an Rfid; the lines below then copy each field
            // through its setter.
            Rfid oRet = (Rfid)base.Clone();

            oRet.DataType = this.DataType;
            oRet.PasteData = this.PasteData;
            oRet.VariableReference = this.VariableReference;
            if (this.VariableNumber != null)
            {
                // The number is written to the field directly, skipping the setter's notices, and
                // it is the Clone result so the copy does not hold this object's VariableNumber
                // instance.
                oRet.m_oVariableNumber = this.VariableNumber.Clone() as VariableNumber;
            }
            else
            {
                oRet.m_oVariableNumber = null;
            }
            oRet.VariablePrefix = this.VariablePrefix;
            oRet.VariableSuffix = this.VariableSuffix;
            oRet.InletType = this.InletType;
            oRet.TagErrorIgnore = this.TagErrorIgnore;
            oRet.TagErrorIgnoreNumber = this.TagErrorIgnoreNumber;

            return oRet;
        }
        /// <summary>
        /// 変数取込
        /// </summary>
        /// <param name="oGlobalVariableNumber">変更前 グローバル変数番号</param>
        /// <param name="oLocalVariableNumber">変更後 ローカル変数番号</param>
        public override void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
        {
            // The base handles its own part first. Only a global reference equal to
            // oGlobalVariableNumber switches: global number G imported as local L leaves this
            // object Local with its own clone of L. DataType is not checked, so a Paste object
            // with a matching number switches too.
            base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);

            if (this.VariableReference == EnumVariableReference.Global && this.VariableNumber.Equals(oGlobalVariableNumber) == true)
            {
                this.VariableReference = EnumVariableReference.Local;
                this.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
            }
        }
        /// <summary>
        /// 変数エキスポート
        /// </summary>
        /// <param name="oLocalVariableNumber">変更前 ローカル変数番号</param>
        /// <param name="oGlobalVariableNumber">変更後 グローバル変数番号</param>
        public override void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
        {
            base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);

            // Mirror of ImportVariable, except that the global number is stored as the passed
            // instance itself rather than a clone, so this object shares it with the caller.
            if (this.VariableReference == EnumVariableReference.Local && this.VariableNumber.Equals(oLocalVariableNumber) == true)
            {
                this.VariableReference = EnumVariableReference.Global;
                this.VariableNumber = oGlobalVariableNumber;
            }
        }
        /// <summary>
        /// グローバル変数の変数番号を返す
        /// </summary>
        public override List<VariableNumber> GetGlobalVariableNumbers()
        {
            List<VariableNumber> oRet = base.GetGlobalVariableNumbers();
            // All four conditions must hold, so unlike DataReferenceType a non-Variable data type
            // or an invalid number adds nothing; DataType Variable with a valid global number adds
            // exactly one entry after the base's entries.
            if (this.DataType == EnumDataType.Variable && this.VariableReference == EnumVariableReference.Global && this.VariableNumber != null && this.VariableNumber.IsValid == true)
            {
                oRet.Add(this.VariableNumber);
            }

            return oRet;
        }
        /// <summary>
        /// ローカル変数の変数番号を返す
        /// </summary>
        public override List<VariableNumber> GetLocalVariableNumbers()
        {
            List<VariableNumber> oRet = base.GetLocalVariableNumbers();
            // Same rule for local references; because the reference cannot be both Local and
            // Global, one object adds its own number to at most one of the two lists.
            if (this.DataType == EnumDataType.Variable && this.VariableReference == EnumVariableReference.Local && this.VariableNumber != null && this.VariableNumber.IsValid == true)
            {
                oRet.Add(this.VariableNumber);
            }

            return oRet;
        }
        /// <summary>
        /// 変数に前後にテキストを付与している場合、取得する
        /// </summary>
        /// <returns>変数に前後にテキストを付与している場合のみTrue、それ以外はFalse</returns>
        public override bool GetVariableWithText(out string sVariablePrefix, out string sVariableSuffix)
        {
            // The base call fills the out parameters and its result is discarded; they are
            // overwritten only when this object has affix text, and otherwise the base's values
            // stay while false is returned.
            base.GetVariableWithText(out sVariablePrefix, out sVariableSuffix);

            if (this.HasVariableWithText == true)
            {
                sVariablePrefix = this.VariablePrefix;
                sVariableSuffix = this.VariableSuffix;
                return true;
            }

            return false;
        }
        /// <summary>
        /// 変数切替え通知
        /// </summary>
        public override void VariableChanged()
        {
            base.VariableChanged();

            // After a variable switch, these notices let bindings reread every property tied to
            // the variable, including DataString from the base.
            NotifyPropertyChanged("VariableNumber");
            NotifyPropertyChanged("VariableName");
            NotifyPropertyChanged("VariableReference");
            NotifyPropertyChanged("DataString");
        }
        #endregion

        #region プロパティー [公開]
        /// <summary>
        /// RFIDタグ最大データバイト数を取得
        /// </summary>
        public int MaxDataBytes
        {
            get
            {
                // Byte capacity is chosen by chip type; an inlet type not listed here yields 0.
                switch (this.InletType)
                {
                    case EnumInletType.I_CODE_SLI:
                        return 112;

                    case EnumInletType.TAG_IT_HF_I:
                        return 256;
                    default:
                        return 0;
                }
            }
        }
        #endregion

        #region 印字履歴 メソッド
        /// <summary>
        /// 印字履歴保存用文字列取得
        /// </summary>
        /// <param name="value">文字列</param>
        /// <param name="mlEncoding">mlEncoding</param>
        /// <returns>文字コード変換後文字列</returns>
        public string GetPrintHistoryValue(string value, MLEncoding mlEncoding)
        {
            // The text is turned into bytes by CommandBuilder.GetByteData with the encoding and a
            // false flag, then decoded with the same encoding, so the saved history string is what
            // that byte form reads back as rather than the raw input.
            byte[] originalCharacter = CommandBuilder.GetByteData(value, mlEncoding.Encoding, default(bool));
            string str = mlEncoding.Encoding.GetString(originalCharacter);
            return str;
        }
        #endregion
    }
}
