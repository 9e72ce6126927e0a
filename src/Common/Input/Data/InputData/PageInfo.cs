/*
 * Holds one page of input data: a set of header values and a list of row value sets, each
 * addressed by field index. CreateNewPageInfo builds a page sized by header and row item counts,
 * SetFieldValue writes field values into it, and Clone copies it deeply. Both properties start
 * non-null; RowValues becomes null only when set so, which includes CreateNewPageInfo with a row
 * count below 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;



namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
    /// <summary>
    /// ページ情報クラス
    /// </summary>
    public class PageInfo : MLDataBase
    {


        #region 公開プロパティ

        /// <summary>
        /// ヘッダー情報を取得および設定します。
        /// </summary>
        public HeaderValues HeaderValues
        {
            set
            {
                // The comparison is by reference: assigning the same instance is ignored, while a
                // different instance with equal content still raises a notification.
                if (value != this.m_oHeaderValues)
                {
                    this.m_oHeaderValues = value;
                    this.NotifyPropertyChanged("HeaderValues");
                }
            }
            get { return this.m_oHeaderValues; }
        }

        /// <summary>
        /// 行情報を取得および設定します。
        /// </summary>
        public ObservableCollection<RowValueItem> RowValues
        {
            set
            {
                if (value != this.m_oRowValues)
                {
                    this.m_oRowValues = value;
                    this.NotifyPropertyChanged("RowValues");
                }
            }
            get { return this.m_oRowValues; }
        }


        #endregion

        #region 公開メソッド


        /// <summary>
        /// 新しく作成したインスタンスにインスタンスのプロパティを代入する。
        /// </summary>
        /// <returns>プロパティの値を持ったインスタンス</returns>
        public override object Clone()
        {
            PageInfo clone = new PageInfo();

            // The clone starts with its own empty HeaderValues and RowValues, and the branches
            // below replace them or set them to null to mirror the source.
            if (this.HeaderValues != null)
            {
                clone.HeaderValues = this.HeaderValues.Clone() as HeaderValues;
            }
            else
            {
                clone.HeaderValues = null;
            }

            if (this.RowValues != null)
            {
                foreach (RowValueItem itemValue in this.RowValues)
                {
                    // Appends to the clone's fresh empty collection, so row order is kept and each
                    // row is a separate copy.
                    clone.RowValues.Add(itemValue.Clone() as RowValueItem);
                }
            }
            else
            {
                clone.RowValues = null;
            }

            return clone;
        }

        /// <summary>
        /// ページ情報の新規インスタンスを作成します。
        /// </summary>
        /// <param name="nHeaderItemCount"></param>
        /// <param name="nRowItemCount"></param>
        /// <returns></returns>
        public static PageInfo CreateNewPageInfo(int nHeaderItemCount, int nRowItemCount)
        {
            PageInfo pageInfo = new PageInfo();

            // The header is always created; only the row count is checked here.
            pageInfo.HeaderValues = HeaderValues.CreateHeaderValues(nHeaderItemCount);

            if (nRowItemCount < 1)
            {
                // A row count below 1 leaves RowValues null. Otherwise it holds one row
                // item of the requested size.
                pageInfo.RowValues = null;
            }
            else
            {
                pageInfo.RowValues = new ObservableCollection<RowValueItem>();
                pageInfo.RowValues.Add(RowValueItem.CreateRowValueItem(nRowItemCount));
            }

            return pageInfo;
        }

        /// <summary>
        /// フィールドの値を設定します。
        /// </summary>
        /// <param name="oValueInfos"></param>
        public void SetFieldValue(ICollection<KeyValuePair<FieldInfo, string>> oValueInfos, int nPageRowItemsCount)
        {
            // Each pair names a field and its value. A header field writes to HeaderValues.Values
            // at the field index, and a row field writes the same value at that index in every
            // existing row; for two rows, field index 3 and the value "A", both rows get "A" at
            // index 3. Field indexes must lie within the values arrays.
            foreach (var pair in oValueInfos)
            {
                bool isRow = pair.Key.IsRow;
                int fieldIndex = pair.Key.FieldIndex;
                string fieldValue = pair.Value;

                // ヘッダー情報?

                #region ヘッダー情報?
                if (!pair.Key.IsRow)
                {
                    // HeaderValues must be non-null here; on a page whose header was set to null,
                    // the first header field fails.
                    this.HeaderValues.Values[fieldIndex] = fieldValue;
                    continue;
                }

                #endregion
                // ここから行情報
                #region ここから行情報

                // 行情報がnullならインスタンス化
                if (this.RowValues == null) this.RowValues = new ObservableCollection<RowValueItem>();

                // 行情報が無いなら新規作成
                if (this.RowValues.Count < 1)
                {
                    // A page with no rows gets one row sized by nPageRowItemsCount, so row fields
                    // always have a row to write into.
                    var RowItemCount = nPageRowItemsCount;

                    var rowValues = RowValueItem.CreateRowValueItem(RowItemCount);
                    this.RowValues.Add(rowValues);
                }

                // フィールド名に対し行情報を設定
                foreach (var rowValue in this.RowValues)
                {
                    rowValue.Values[fieldIndex] = fieldValue;
                }
                #endregion

            }
        }

        #endregion


        /// <summary>ヘッダー情報</summary>
        private HeaderValues m_oHeaderValues = new HeaderValues();
        /// <summary>行情報</summary>
        private ObservableCollection<RowValueItem> m_oRowValues = new ObservableCollection<RowValueItem>();

    }
}
