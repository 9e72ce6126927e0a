/*
 * Stores one group of design objects: its ID, the names of the objects in it and the IDs of nested
 * subgroups, so groups can form a tree. Each setter raises a change notification only when the new
 * value differs from the stored one.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// デザインオブジェクトのグループ情報（所属する項目名とサブグループID）
	/// </summary>
	[Serializable]
	public class DesignGroupItem : MLDataBase
	{
		private int m_nGroupID;
		private ArrayOfDesignItem m_oItems = new ArrayOfDesignItem();
		private ArrayOfGroupItem m_oGroups = new ArrayOfGroupItem();

		/// <summary>
		/// グループID
		/// </summary>
		public int GroupID
		{
			get { return m_nGroupID; }
			set
			{
				if (value != m_nGroupID)
				{
					m_nGroupID = value;
					NotifyPropertyChanged("GroupID");
				}
			}
		}

		/// <summary>
		/// グループに属するデザインオブジェクト名
		/// </summary>
		public ArrayOfDesignItem Items
		{
			get { return m_oItems; }
			set
			{
				if (value != m_oItems)
				{
					m_oItems = value;
					NotifyPropertyChanged("Items");
				}
			}
		}

		/// <summary>
		/// グループに属するサブグループのID
		/// </summary>
		public ArrayOfGroupItem Groups
		{
			get { return m_oGroups; }
			set
			{
				if (value != m_oGroups)
				{
					m_oGroups = value;
					NotifyPropertyChanged("Groups");
				}
			}
		}

		/// <summary>
		/// 項目名とサブグループIDのリストも複製したコピーを返します。
		/// </summary>
		public override object Clone()
		{
			// The object initializer writes the private fields, so building the copy raises no
			// notifications; a null list stays null, and each non-null list is replaced by its own
			// copy, so editing the clone's lists leaves the original's lists untouched.
			return new DesignGroupItem
			{
				m_nGroupID = this.GroupID,
				m_oItems = this.Items != null ? this.Items.Clone() as ArrayOfDesignItem : null,
				m_oGroups = this.Groups != null ? this.Groups.Clone() as ArrayOfGroupItem : null
			};
		}
	}
}
