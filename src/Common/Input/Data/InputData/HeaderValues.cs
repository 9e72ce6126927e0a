/*
 * Holds one ordered list of string input values, together with a flag recording whether printing
 * has run. CreateHeaderValues builds an instance whose list is pre-filled with empty strings, one
 * per header item, so callers can assign values by index. Clone copies the flag and the values
 * into a new list.
 */
using System.Collections.ObjectModel;

namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
    /// <summary>
    /// ヘッダー項目値を格納するコレクションクラスです
    /// </summary>
    public class HeaderValues : MLDataBase
    {
        #region Interface

        /// <summary>
        /// 印刷実行情報
        /// </summary>
        public bool IsPrintExecuted
        {
            get { return m_bIsPrintExecuted; }
            set
            {
                if (value == m_bIsPrintExecuted) return;
                m_bIsPrintExecuted = value;
                NotifyPropertyChanged("IsPrintExecuted");
            }
        }

        /// <summary>
        /// 入力値リスト
        /// </summary>
        public ObservableCollection<string> Values
        {
            get { return m_oValues; }
            set
            {
                if (value == m_oValues) return;
                m_oValues = value;
                NotifyPropertyChanged("Values");
            }
        }
        #endregion // Interface

        #region Field
        private bool m_bIsPrintExecuted;
        /// <summary>
        /// The list starts empty but not null.
        /// </summary>
        private ObservableCollection<string> m_oValues = new ObservableCollection<string>();
        #endregion // Field

        #region Method
        /// <summary>
        /// クローン
        /// </summary>
        /// <returns>clone object</returns>
        public override object Clone()
        {
            // A row item derives from this class, so the copy keeps the runtime type.
            HeaderValues oNew = (this is RowValueItem) ? new RowValueItem() : new HeaderValues();
            oNew.IsPrintExecuted = this.IsPrintExecuted;

            // Values
            if (this.Values != null)
            {
                // The values are copied one by one into the new instance's own list, so adding to
                // or removing from either list does not affect the other.
                foreach (var oItem in this.Values)
                {
                    oNew.Values.Add(oItem);
                }
            }
            else
            {
                // A null source list stays null in the clone.
                oNew.Values = null;
            }

            return oNew;
        }
        #endregion // Method

        #region Static Method


        /// <summary>
        /// ヘッダー項目数を指定し、インスタンス生成した値を返します。
        /// </summary>
        /// <param name="nHeaderItemsCount">ヘッダー項目数</param>
        /// <returns>ヘッダー項目値のインスタンス。nHeaderItemsCountが1未満の時は、nullを返します。</returns>
        public static HeaderValues CreateHeaderValues(int nHeaderItemsCount)
        {
            // A count of zero or less returns null, not an empty instance, so callers must check
            // for null.
            if (nHeaderItemsCount < 1) return null;
            HeaderValues oValues = new HeaderValues();
            for (int nCount = 0; nCount < nHeaderItemsCount; nCount++)
            {
                // Each slot is filled with an empty string so that every index exists and can be
                // assigned. For example, a count of 3 gives three empty strings at indexes 0 to 2.
                oValues.Values.Add(string.Empty);
            }
            return oValues;
        }

        #endregion // Static Method
    }
}
