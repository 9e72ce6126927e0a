/*
 * Holds print settings: the copy count, the print range, the sorting mark cut type, the print data
 * type, job splitting and the Windows font print type. Each setter notifies only on a real change.
 * Clone copies all six values through the setters into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 印刷設定
    /// </summary>
    [Serializable]
    public class PrintSettings : MLDataBase
    {
        /// <summary>
        /// The defaults are one copy and the current page. The other four enum fields take the
        /// enum's zero value, whichever member each enum defines as 0.
        /// </summary>
        private int m_nPrintNumber = 1;
        private EnumPrintDataUnit m_ePrintDataUnit = EnumPrintDataUnit.CurrentPage;
        private EnumSortingMarkCutType m_eSortingMarkCutType;
        private EnumPrintDataType m_ePrintDataType;
        private EnumDividePrintJob m_eDividePrintJob;
        private EnumWindowsFontPrintType m_eWindowsFontPrintType;

        /// <summary>
        /// ソーティングマークの裁断設定を指定する
        /// </summary>
        public EnumSortingMarkCutType SortingMarkCutType
        {
            get { return m_eSortingMarkCutType; }
            set
            {
                if (value != m_eSortingMarkCutType)
                {
                    m_eSortingMarkCutType = value;
                    NotifyPropertyChanged("SortingMarkCutType");
                }
            }
        }
        /// <summary>
        /// 印字数を指定する
        /// </summary>
        public int PrintNumber
        {
            get { return m_nPrintNumber; }
            set
            {
                // PrintNumber accepts any int, including zero and negative values, because no
                // range check is made here.
                if (value != m_nPrintNumber)
                {
                    m_nPrintNumber = value;
                    NotifyPropertyChanged("PrintNumber");
                }
            }
        }
        /// <summary>
        /// 印字項目を指定する
        /// </summary>
        public EnumPrintDataType PrintDataType
        {
            get { return m_ePrintDataType; }
            set
            {
                if (value != m_ePrintDataType)
                {
                    m_ePrintDataType = value;
                    NotifyPropertyChanged("PrintDataType");
                }
            }
        }
        /// <summary>
        /// 印字範囲を指定する
        /// </summary>
        public EnumPrintDataUnit PrintDataUnit
        {
            get { return m_ePrintDataUnit; }
            set
            {
                if (value != m_ePrintDataUnit)
                {
                    m_ePrintDataUnit = value;
                    NotifyPropertyChanged("PrintDataUnit");
                }
            }
        }
        /// <summary>
        /// 分割印刷を指定する
        /// </summary>
        public EnumDividePrintJob DividePrintJob
        {
            get { return m_eDividePrintJob; }
            set
            {
                if (value != m_eDividePrintJob)
                {
                    m_eDividePrintJob = value;
                    NotifyPropertyChanged("DividePrintJob");
                }
            }
        }
        /// <summary>
        /// Windowsプリンタ印刷方法を指定する
        /// </summary>
        public EnumWindowsFontPrintType WindowsFontPrintType
        {
            get { return m_eWindowsFontPrintType; }
            set
            {
                if (value != m_eWindowsFontPrintType)
                {
                    m_eWindowsFontPrintType = value;
                    NotifyPropertyChanged("WindowsFontPrintType");
                }
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        /// <returns>コピーインスタンス</returns>
        public override object Clone()
        {
            // All six properties are value types, so the clone shares no mutable state with this
            // instance. Because the clone is filled through its setters, every value that differs
            // from the defaults (for example a PrintNumber of 3 instead of 1) raises a
            // notification on the new object.
            PrintSettings oClone = new PrintSettings();
            oClone.PrintDataType = PrintDataType;
            oClone.PrintDataUnit = PrintDataUnit;
            oClone.PrintNumber = PrintNumber;
            oClone.SortingMarkCutType = SortingMarkCutType;
            oClone.DividePrintJob = DividePrintJob;
            oClone.WindowsFontPrintType = WindowsFontPrintType;
            return oClone;
        }
    }
}
