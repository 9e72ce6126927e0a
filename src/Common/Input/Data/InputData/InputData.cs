/*
 * Holds entered form data: field descriptions keyed by object ID, a list of pages, filter values
 * and a new-page flag. Each field description says whether the field is a header or a row field
 * and gives its index into a value list. The get and set methods follow object ID to field
 * description, then to page, then to that index in the page's header values or in one row's
 * values. Clone copies the containers but not the field descriptions or pages they hold.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
    /// <summary>
    /// 入力した値を格納するデータクラスです
    /// </summary>
    public class InputData : MLDataBase
    {
        /// <summary>
        /// A SortedList keeps the entries ordered by object ID. Its indexer throws
        /// KeyNotFoundException for an ID that is not present.
        /// </summary>
        private SortedList<string, FieldInfo> m_oFieldInofs = new SortedList<string, FieldInfo>();
        private bool m_bHasNewPage;
        private ObservableCollection<string> m_oFilterValues = new ObservableCollection<string>();
        private List<PageInfo> m_oPages = new List<PageInfo>();

        /// <summary>
        /// 入力項目リスト
        /// </summary>
        public SortedList<string, FieldInfo> FieldInofs
        {
            get { return m_oFieldInofs; }
            set
            {
                if (value == m_oFieldInofs) return;
                m_oFieldInofs = value;
                NotifyPropertyChanged("FieldInofs");
            }
        }

        /// <summary>
        /// 新規ページ識別
        /// </summary>
        public bool HasNewPage
        {
            get { return m_bHasNewPage; }
            set
            {
                if (value == m_bHasNewPage) return;
                m_bHasNewPage = value;
                NotifyPropertyChanged("HasNewPage");
            }
        }

        /// <summary>
        /// フィルタ状況識別
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                // A null filter list counts as not filtered.
                if (this.FilterValues == null) return false;

                // The data is filtered when at least one entry is neither null nor empty. For
                // example, "", null, "A" gives true, and "", "" gives false.
                var oItems = from oItem in FilterValues
                             where !string.IsNullOrEmpty(oItem)
                             select oItem;
                if (oItems.Count() < 1) return false;
                else return true;
            }
        }

        /// <summary>
        /// フィルタリストデータ
        /// </summary>
        public ObservableCollection<string> FilterValues
        {
            get { return m_oFilterValues; }
            set
            {
                if (value == m_oFilterValues) return;
                m_oFilterValues = value;
                NotifyPropertyChanged("FilterValues");
                // IsFiltered is computed from FilterValues, so it is notified together with it.
                // Changes made inside the collection raise neither notification from here.
                NotifyPropertyChanged("IsFiltered");
            }
        }

        /// <summary>
        /// ページリスト
        /// </summary>
        public List<PageInfo> Pages
        {
            get { return m_oPages; }
            set
            {
                if (value == m_oPages) return;
                m_oPages = value;
                NotifyPropertyChanged("Pages");
            }
        }

        #region プロパティ

        /// <summary>
        /// ヘッダー入力項目数
        /// </summary>
        public int HeaderInputItemsCount
        {
            get
            {
                if (this.FieldInofs != null)
                {
                    // Entries with a null value are counted as neither header nor row, so the two
                    // counts can add up to less than the dictionary's size.
                    var oResult = from oItem in FieldInofs
                                  where oItem.Value != null && oItem.Value.IsRow == false
                                  select oItem;
                    if (oResult != null) return oResult.Count();
                }
                return 0;
            }
        }

        /// <summary>
        /// 明細入力項目数
        /// </summary>
        public int RowInputItemsCount
        {
            get
            {
                if (this.FieldInofs != null)
                {
                    var oResult = from oItem in FieldInofs
                                  where oItem.Value != null && oItem.Value.IsRow == true
                                  select oItem;
                    if (oResult != null) return oResult.Count();
                }
                return 0;
            }
        }

        #endregion


        #region Method
        /// <summary>
        /// クローン
        /// </summary>
        /// <returns>clone object</returns>
        public override object Clone()
        {
            // HasNewPage is set through the initializer. The collections are filled below into the
            // new instance's own containers.
            InputData oNew = new InputData()
            {
                HasNewPage = this.HasNewPage,
            };

            // FieldInfos
            if (this.FieldInofs != null)
            {
                foreach (var oItem in this.FieldInofs)
                {
                    // Keys and FieldInfo values are added as they are, so the clone's dictionary
                    // refers to the same FieldInfo objects.
                    oNew.FieldInofs.Add(oItem.Key, oItem.Value);
                }
            }
            else
            {
                oNew.FieldInofs = null;
            }

            // FilterValues
            if (this.FilterValues != null)
            {
                foreach (var oItem in this.FilterValues)
                {
                    oNew.FilterValues.Add(oItem);
                }
            }
            else
            {
                oNew.FilterValues = null;
            }

            // Pages
            if (this.Pages != null)
            {
                foreach (var oItem in this.Pages)
                {
                    // Page entries are added as they are, not cloned.
                    oNew.Pages.Add(oItem);
                }
            }
            else
            {
                oNew.Pages = null;
            }

            return oNew;
        }


        /// <summary>
        /// ObjectIDからヘッダー項目値を取得します。
        /// </summary>
        /// <param name="nPageIndex">ページインデックス</param>
        /// <param name="sObjectID">オブジェクトID</param>
        /// <returns></returns>
        public string GetHeaderValue(int nPageIndex, string sObjectID)
        {
            // Page indexes run from 0 to Count-1; for example, with three pages, index 3 throws.
            // An out-of-range index gives InvalidOperationException rather than an argument
            // exception.
            if (nPageIndex < 0 || this.Pages.Count - 1 < nPageIndex) throw new InvalidOperationException();
            // An unknown ID throws from the SortedList indexer before the header or row check is
            // reached.
            var oFieldInfo = this.FieldInofs[sObjectID];
            var oPageInfo = this.Pages[nPageIndex];

            if (oFieldInfo.IsRow == false)
            {
                // FieldIndex selects a slot in the page's header value list, and that list must be
                // long enough for it.
                return oPageInfo.HeaderValues.Values[oFieldInfo.FieldIndex];
            }
            else
            {
                // Asking for a row field through the header accessor throws.
                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// ObjectIDからヘッダー項目値を設定します。
        /// </summary>
        /// <param name="nPageIndex">ページインデックス</param>
        /// <param name="sObjectID">オブジェクトID</param>
        /// <param name="sValue">値</param>
        /// <returns></returns>
        public void SetHeaderValue(int nPageIndex, string sObjectID, string sValue)
        {
            if (nPageIndex < 0 || this.Pages.Count - 1 < nPageIndex) throw new InvalidOperationException();
            var oFieldInfo = this.FieldInofs[sObjectID];
            var oPageInfo = this.Pages[nPageIndex];

            if (oFieldInfo.IsRow == true)
            {
                throw new InvalidOperationException();
            }

            // The value is replaced in place, and ObservableCollection raises a Replace change for
            // that slot.
            oPageInfo.HeaderValues.Values[oFieldInfo.FieldIndex] = sValue;
        }

        /// <summary>
        /// ObjectIDから明細項目値を取得します。
        /// </summary>
        /// <param name="nPageIndex">ページインデックス</param>
        /// <param name="nRowIndex">行インデックス</param>
        /// <param name="sObjectID">オブジェクトID</param>
        /// <returns></returns>
        public string GetRowValue(int nPageIndex, int nRowIndex, string sObjectID)
        {
            if (nPageIndex < 0 || this.Pages.Count - 1 < nPageIndex) throw new InvalidOperationException();
            var oFieldInfo = this.FieldInofs[sObjectID];
            var oPageInfo = this.Pages[nPageIndex];

            if (oFieldInfo.IsRow == false)
            {
                throw new InvalidOperationException();
            }

            // The row index is checked only after the field kind. For example, with five rows,
            // indexes 0 to 4 are valid.
            if (nRowIndex < 0 || oPageInfo.RowValues.Count - 1 < nRowIndex) throw new InvalidOperationException();

            // The row is selected first, and FieldIndex then selects a slot within that row's
            // values.
            return oPageInfo.RowValues[nRowIndex].Values[oFieldInfo.FieldIndex];
        }

        /// <summary>
        /// ObjectIDから明細項目値を設定します。
        /// </summary>
        /// <param name="nPageIndex">ページインデックス</param>
        /// <param name="nRowIndex">行インデックス</param>
        /// <param name="sObjectID">オブジェクトID</param>
        /// <param name="sValue">値</param>
        /// <returns></returns>
        public void SetRowValue(int nPageIndex, int nRowIndex, string sObjectID, string sValue)
        {
            if (nPageIndex < 0 || this.Pages.Count - 1 < nPageIndex) throw new InvalidOperationException();
            var oFieldInfo = this.FieldInofs[sObjectID];
            var oPageInfo = this.Pages[nPageIndex];

            if (oFieldInfo.IsRow == false)
            {
                throw new InvalidOperationException();
            }

            if (nRowIndex < 0 || oPageInfo.RowValues.Count - 1 < nRowIndex) throw new InvalidOperationException();

            oPageInfo.RowValues[nRowIndex].Values[oFieldInfo.FieldIndex] = sValue;
        }
        #endregion // Method


    }
}
