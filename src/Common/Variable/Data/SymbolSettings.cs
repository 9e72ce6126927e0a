/*
 * Holds settings for a composite two-dimensional symbol: a symbol type, a wizard flag, a barcode
 * type and an AI parameter object. Setters store a value and notify only on change, and Clone
 * copies the value fields and makes a separate copy of the AI parameter. A new instance starts
 * with the default symbol type, the wizard flag off, BarcodeType set to
 * Gs1DataBar_OmnidirectionalComposite and a fresh AIParameter.
 */
using System;



namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 複合2次元シンボル情報クラス
    /// </summary>
    [Serializable]
    public class SymbolSettings : MLDataBase
    {
        #region 変数
        /// <summary>シンボル種別</summary>
        private EnumSymbolType m_eSymbolType;
        /// <summary>シンボルウィザードボタン押下有無</summary>
        private Boolean m_bIsSymbolWizard = false;


        #endregion


        #region 公開プロパティ

        /// <summary>シンボル種別を取得または設定する</summary>
        public EnumSymbolType SymbolType
        {
            set
            {
                if (value != this.m_eSymbolType)
                {
                    this.m_eSymbolType = value;
                    this.NotifyPropertyChanged("SymbolType");
                }
            }
            get { return this.m_eSymbolType; }
        }

        /// <summary>シンボルウィザードボタン押下有無を取得または設定する</summary>
        public Boolean IsSymbolWizard
        {
            set
            {
                if (value != this.m_bIsSymbolWizard)
                {
                    this.m_bIsSymbolWizard = value;
                    this.NotifyPropertyChanged("IsSymbolWizard");
                }
            }
            get { return this.m_bIsSymbolWizard; }
        }

        /// <summary>カスタムシンボル識別子を取得または設定する</summary>
        public TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes BarcodeType
        {
            set
            {
                if (value != this.m_eBarcodeType)
                {
                    this.m_eBarcodeType = value;
                    this.NotifyPropertyChanged("BarcodeType");
                }
            }
            get { return this.m_eBarcodeType; }
        }

        /// <summary>AIパラメータを取得または設定する</summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public AIParameter AIParameter
        {
            // The XmlElement attribute with IsNullable set lets the XML serializer write a null
            // parameter as an explicit nil element.
            set
            {
                // The comparison is by reference, so a different object with equal content still
                // raises a notification.
                if (value != this.m_oAIParameter)
                {
                    this.m_oAIParameter = value;
                    this.NotifyPropertyChanged("AIParameter");
                }
            }
            get { return this.m_oAIParameter; }
        }

        #endregion
        #region 公開メソッド


        /// <summary>
        /// 新しく作成したインスタンスにインスタンスのプロパティを代入する。
        /// </summary>
        /// <returns>プロパティの値を持ったインスタンス</returns>
        public override object Clone()
        {
            SymbolSettings clone = new SymbolSettings();

            clone.SymbolType = this.SymbolType;
            clone.IsSymbolWizard = this.IsSymbolWizard;
            // Enum and bool values are copied directly; only AIParameter needs its own copy, so
            // that editing the clone's parameters leaves the source untouched.
            clone.BarcodeType = this.BarcodeType;
            // A null parameter stays null in the copy instead of keeping the fresh instance the
            // new object was created with.
            if (this.AIParameter != null) clone.AIParameter = this.AIParameter.Clone() as AIParameter;
            else clone.AIParameter = null;

            return clone;
        }


        #endregion


        /// <summary>カスタムシンボル識別子</summary>
        private TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes m_eBarcodeType = TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite;

        /// <summary>AIパラメータ</summary>
        private AIParameter m_oAIParameter = new AIParameter();

    }
}
