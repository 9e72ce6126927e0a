/*
 * Holds the tax options for an input: enabled flag, tax type, rounding mode and position, fixed
 * flag, how the tax is selected (a number or a variable with its reference), and the rate. Each
 * setter raises a change notification only when the value differs. TaxRate is cut to one decimal
 * place toward zero. Clone copies every value; the VariableNumber is assigned by reference rather
 * than cloned.
 */
using System;
using System.Windows;

using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    //入出力基本データ
    [Serializable]
    public class TaxEditSettings : MLDataBase
	{
		#region ---------- POD定義 ----------

        //Public Override バリュー...
		private bool m_bIsEnabled = false;
        //■インスタンス...Public Get Set
        public bool IsEnabled { get { return this.m_bIsEnabled; } set { if( value != this.m_bIsEnabled ) { this.m_bIsEnabled = value; NotifyPropertyChanged("IsEnabled"); }}}
        
        //Public バリュー...
		private EnumTaxType m_eType = EnumTaxType.OutTax;
        //■インスタンス...Public Get Set
        public EnumTaxType Type { get { return this.m_eType; } set { if( value != this.m_eType ) { this.m_eType = value; NotifyPropertyChanged("Type"); }}}

        //Public バリュー...
        private EnumTaxRoundType m_eRoundType = EnumTaxRoundType.Floor;
        //■インスタンス...Public Get Set
        public EnumTaxRoundType RoundType { get { return this.m_eRoundType; } set { if( value != this.m_eRoundType ) { this.m_eRoundType = value; NotifyPropertyChanged("RoundType"); }}}

        //Public バリュー...
        private EnumTaxRoundPoint m_eRoundPoint = EnumTaxRoundPoint.OnePlaceOfDecimals;
        //■インスタンス...Public Get Set
        public EnumTaxRoundPoint RoundPoint { get { return this.m_eRoundPoint; } set { if( value != this.m_eRoundPoint ) { this.m_eRoundPoint = value; NotifyPropertyChanged("RoundPoint"); }}}

        //Public バリュー...
        private bool m_bIsFixed = false;
        //■インスタンス...Public Get Set
        public bool IsFixed { get { return this.m_bIsFixed; } set { if( value != this.m_bIsFixed ) { this.m_bIsFixed = value; NotifyPropertyChanged("IsFixed"); }}}

        //Public バリュー...
        private EnumTaxSelectionType m_eTaxSelectionType = EnumTaxSelectionType.Number;
        //■インスタンス...Public Get Set
        public EnumTaxSelectionType TaxSelectionType { get { return this.m_eTaxSelectionType; } set { if( value != this.m_eTaxSelectionType ) { this.m_eTaxSelectionType = value; NotifyPropertyChanged("TaxSelectionType"); }}}

        //Public バリュー...
        private int m_nTaxSelectionNumber = 0;
        //■インスタンス...Public Get Set
        public int TaxSelectionNumber { get { return this.m_nTaxSelectionNumber; } set { if( value != this.m_nTaxSelectionNumber ) { this.m_nTaxSelectionNumber = value; NotifyPropertyChanged("TaxSelectionNumber"); }}}

        private decimal m_nTaxRate = 0;
        public decimal TaxRate
        {
            get { return this.m_nTaxRate; }
            set
            {
                // The incoming value is compared before it is cut. Setting 8.57 while 8.5 is
                // stored still passes the check, stores 8.5 again and raises a notification.
                if (value != this.m_nTaxRate)
                {
                    // Truncation toward zero to one decimal: 8.57 becomes Floor(85.7) / 10 = 8.5,
                    // and -8.57 becomes Ceiling(-85.7) / 10 = -8.5. Because the type is decimal,
                    // the result is exact.
                    if(value >=0)
                    {
                        this.m_nTaxRate = Math.Floor(value * 10) / 10;
                    }
                    else
                    {
                        this.m_nTaxRate = Math.Ceiling(value * 10) / 10;
                    }
                    NotifyPropertyChanged("TaxRate");
                }
            }
        }

        //Public バリュー...
        private VariableNumber m_nTaxVariableSelectionNumber = null;
        //■インスタンス...Public Get Set
        public VariableNumber TaxVariableSelectionNumber { get { return this.m_nTaxVariableSelectionNumber; } set { if( value != this.m_nTaxVariableSelectionNumber ) { this.m_nTaxVariableSelectionNumber = value; NotifyPropertyChanged("TaxVariableSelectionNumber"); }}}

        //Public バリュー...
        private EnumVariableReference? m_eTaxVariableReference = null;
        //■インスタンス...Public Get Set
        public EnumVariableReference? TaxVariableReference { get { return this.m_eTaxVariableReference; } set { if ((value != this.m_eTaxVariableReference)) { this.m_eTaxVariableReference = value; NotifyPropertyChanged("TaxVariableReference"); } } }
		#endregion

        #region ---------- Local Func ----------
        //----------------------------------------
        // ■実装: IMLData
        public override object Clone() 
		{
			// The copy and the source share the same TaxVariableSelectionNumber instance. TaxRate
			// is already cut to one decimal, so assigning it again leaves it unchanged.
			TaxEditSettings oRet = new TaxEditSettings 
			{
                IsEnabled = this.IsEnabled,
                Type =  this.Type,
                RoundType = this.RoundType,
                RoundPoint = this.RoundPoint,
                IsFixed = this.IsFixed,
                TaxSelectionType = this.TaxSelectionType,
                TaxSelectionNumber = this.TaxSelectionNumber,
                TaxVariableSelectionNumber = this.TaxVariableSelectionNumber,
                TaxVariableReference = this.TaxVariableReference,
                TaxRate = this.TaxRate
            };
			return oRet;
		}
		#endregion
	}
}
