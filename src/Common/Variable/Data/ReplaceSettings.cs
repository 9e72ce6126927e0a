/*
 * Holds string-replace settings: an enabled flag, a DoubleSubstitutionInvalidity flag and a list
 * of replace items, each exposed through a setter that notifies only on change. Clone copies both
 * flags and copies the item list with ArrayOfReplaceItem.Clone, keeping null as null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>文字列置換設定(データクラス)</summary>
    /// <remarks></remarks>
	[Serializable]
    public class ReplaceSettings : MLDataBase
	{
        private bool m_bIsEnabled = false;

        private bool m_bDoubleSubstitutionInvalidity = false;

        /// <summary>文字列置換アイテム</summary>
        /// <remarks></remarks>
        private ArrayOfReplaceItem m_oItems = new ArrayOfReplaceItem();

        /// <summary>有効取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public bool IsEnabled
		{
			set
			{
				if (value != m_bIsEnabled) {
					m_bIsEnabled = value;
					this.NotifyPropertyChanged("IsEnabled");
				}
			}
			get
			{
				return m_bIsEnabled;
			}
		}

        /// <summary>文字列置換アイテム取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public ArrayOfReplaceItem Items
		{
			set
			{
                // Comparison is by reference: replacing the list with a new instance notifies even
                // if the contents match. Adding or removing items inside the current list raises
                // no Items notification from here.
                if (object.ReferenceEquals(value, m_oItems) == false) {
					m_oItems = value;
					this.NotifyPropertyChanged("Items");
				}
			}
			get
			{
				return m_oItems;
			}
		}

        /// <summary>二重置換無効取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public bool DoubleSubstitutionInvalidity
		{
			set
			{
				if (value != m_bDoubleSubstitutionInvalidity) {
					m_bDoubleSubstitutionInvalidity = value;
					this.NotifyPropertyChanged("DoubleSubstitutionInvalidity");
				}
			}
			get
			{
				return m_bDoubleSubstitutionInvalidity;
			}
		}

        /// <summary>オブジェクトを複製する</summary>
        /// <returns>複製したオブジェクト</returns>
        /// <remarks></remarks>
		public override object Clone()
		{
			ReplaceSettings obj = new ReplaceSettings();
			obj.DoubleSubstitutionInvalidity = DoubleSubstitutionInvalidity;
			obj.IsEnabled = IsEnabled;

			// The list is cloned rather than assigned, so edits to the copy's Items go to the list
			// that Clone produced.
			if (Items != null) {
				obj.Items = Items.Clone() as ArrayOfReplaceItem;
			} else {
				obj.Items = null;
			}

			return obj;
		}
	}
}
