/*
 * Holds the formatting options for an amount: zero and space padding flags, comma style,
 * alignment, and nested tax and currency-symbol settings that start as new instances. Setters
 * notify only when the value differs, and nested objects are compared by reference. Clone copies
 * the scalar options and deep-copies both nested objects, keeping a null one null.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 金額の詳細設定情報.
    /// </summary>
    [Serializable]
    public class PriceSettings : MLDataBase
    {

        /// <summary>
        /// ゼロ埋め
        /// </summary>
        private bool m_bZeroFilling;

        /// <summary>
        /// スペース埋め
        /// </summary>
        private bool m_bSpaceFilling;

        /// <summary>
        /// コンマ編集
        /// </summary>
        private EnumCommaEdit m_eCommaEdit;

        /// <summary>
        /// 税表題編集
        /// </summary>
        private TaxEditSettings m_oTaxEditSettings = new TaxEditSettings();

        /// <summary>
        /// 金額表題編集
        /// </summary>
        private PriceSymbolSettings m_oPriceSymbolSettings = new PriceSymbolSettings();

        /// <summary>
        /// 配置設定
        /// </summary>
        private EnumAlignmentEdit m_eAlignment;

        /// <summary>
        /// 税通貨編集
        /// </summary>
        public TaxEditSettings TaxEditSettings
        {
            get
            {
                return m_oTaxEditSettings;
            }
            set
            {
                // A new TaxEditSettings instance always notifies, while edits inside the current
                // instance raise nothing here.
                if (value != this.m_oTaxEditSettings)
                {
                    this.m_oTaxEditSettings = value;
                    NotifyPropertyChanged("TaxEditSettings");
                }
            }
        }

        /// <summary>
        /// ゼロ埋め
        /// </summary>
        public Boolean ZeroFilling
        {
            get
            {
                return m_bZeroFilling;
            }
            set
            {
                // ZeroFilling and SpaceFilling are separate flags. Setting one does not clear the
                // other, so both can be true at the same time.
                if (value != this.m_bZeroFilling)
                {
                    this.m_bZeroFilling = value;
                    NotifyPropertyChanged("ZeroFilling");
                }
            }
        }

        /// <summary>
        /// スペース埋め
        /// </summary>
        public Boolean SpaceFilling
        {
            get
            {
                return m_bSpaceFilling;
            }
            set
            {
                if (value != this.m_bSpaceFilling)
                {
                    this.m_bSpaceFilling = value;
                    NotifyPropertyChanged("SpaceFilling");
                }
            }
        }

        /// <summary>
        /// 金額表題編集
        /// </summary>
        public PriceSymbolSettings PriceSymbolSettings
        {
            get
            {
                return m_oPriceSymbolSettings;
            }
            set
            {
                // As with TaxEditSettings, replacing the object notifies but changes made inside
                // it do not.
                if (value != this.m_oPriceSymbolSettings)
                {
                    this.m_oPriceSymbolSettings = value;
                    NotifyPropertyChanged("PriceSymbolSettings");
                }
            }
        }

        /// <summary>
        /// コンマ編集
        /// </summary>
        public EnumCommaEdit CommaEdit
        {
            get
            {
                return m_eCommaEdit;
            }
            set
            {
                if (value != this.m_eCommaEdit)
                {
                    // Enum values are stored as given, including values that have no named member.
                    this.m_eCommaEdit = value;
                    NotifyPropertyChanged("CommaEdit");
                }
            }
        }

        /// <summary>
        /// 配置設定
        /// </summary>
        public EnumAlignmentEdit Alignment
        {
            get
            {
                return m_eAlignment;
            }
            set
            {
                if (value != this.m_eAlignment)
                {
                    this.m_eAlignment = value;
                    NotifyPropertyChanged("Alignment");
                }
            }
        }

        #region -- Public メソッド --

        /// <summary>
        /// クローン作成
        /// </summary>
        public override object Clone()
        {
            // The four scalar options go through the setters. The nested settings are cloned below
            // so that the copy owns its own objects.
            PriceSettings oObject = new PriceSettings() 
            { 
                ZeroFilling = this.ZeroFilling, 
                SpaceFilling = this.SpaceFilling, 
                CommaEdit = this.CommaEdit, 
                Alignment = this.Alignment
            };
            // A null TaxEditSettings in the source replaces the clone's default instance with
            // null, so both objects have the same shape.
            if (this.TaxEditSettings != null)
            {
                oObject.TaxEditSettings = this.TaxEditSettings.Clone() as TaxEditSettings;
            }
            else
            {
                oObject.TaxEditSettings = null;
            }

            // PriceSymbolSettings gets the same null handling, and any other value is copied
            // through its own Clone.
            if (this.PriceSymbolSettings != null)
            {
                oObject.PriceSymbolSettings = this.PriceSymbolSettings.Clone() as PriceSymbolSettings;
            }
            else
            {
                oObject.PriceSymbolSettings = null;
            }

            // Returned as object, so callers cast it back to PriceSettings.
            return oObject;
        }
        #endregion --- Public メソッド共通 ---.
    }
}
