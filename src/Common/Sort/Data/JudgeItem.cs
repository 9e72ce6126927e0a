/*
 * Holds one item used to tell layouts apart: the input object it reads, a byte range from StartPos
 * to EndPos, whether to compare as characters or numbers, whether to judge a range, and whether
 * the item is in use. Each setter stores the value and raises a change notification with the
 * property name only when the value actually changes.
 */
using System;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
	/// <summary>
	/// レイアウト判別に使う判別項目です。
	/// </summary>
	[Serializable]
	public class JudgeItem : MLDataBase
	{
		private bool m_bIsValid = false;
		private string m_sSortObjectID = string.Empty;
		/// <summary>
		/// Both positions default to 1; nothing here checks that they are positive or that EndPos
		/// is not before StartPos.
		/// </summary>
		private int m_nStartPos = 1;
		private int m_nEndPos = 1;
		private EnumItemType m_eItemType = EnumItemType.Char;
		private bool m_bIsRange = false;

		/// <summary>
		/// 判別に使うか
		/// </summary>
		public bool IsValid
		{
			get { return this.m_bIsValid; }
			set
			{
				if (value != this.m_bIsValid)
				{
					this.m_bIsValid = value;
					base.NotifyPropertyChanged("IsValid");
				}
			}
		}

		/// <summary>
		/// 判別する入力項目のオブジェクトID
		/// </summary>
		public string SortObjectID
		{
			get { return this.m_sSortObjectID; }
			set
			{
				if (value != this.m_sSortObjectID)
				{
					this.m_sSortObjectID = value;
					base.NotifyPropertyChanged("SortObjectID");
				}
			}
		}

		/// <summary>
		/// 開始位置(バイト)
		/// </summary>
		public int StartPos
		{
			get { return this.m_nStartPos; }
			set
			{
				if (value != this.m_nStartPos)
				{
					this.m_nStartPos = value;
					base.NotifyPropertyChanged("StartPos");
				}
			}
		}

		/// <summary>
		/// 終了位置(バイト)
		/// </summary>
		public int EndPos
		{
			get { return this.m_nEndPos; }
			set
			{
				if (value != this.m_nEndPos)
				{
					this.m_nEndPos = value;
					base.NotifyPropertyChanged("EndPos");
				}
			}
		}

		/// <summary>
		/// 比較の型
		/// </summary>
		public EnumItemType ItemType
		{
			get { return this.m_eItemType; }
			set
			{
				if (value != this.m_eItemType)
				{
					this.m_eItemType = value;
					base.NotifyPropertyChanged("ItemType");
				}
			}
		}

		/// <summary>
		/// 範囲で判別するか
		/// </summary>
		public bool IsRange
		{
			get { return this.m_bIsRange; }
			set
			{
				if (value != this.m_bIsRange)
				{
					this.m_bIsRange = value;
					base.NotifyPropertyChanged("IsRange");
				}
			}
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			// The initializer goes through the setters, so the copy raises notifications only for
			// values that differ from the defaults. The ID string is shared by reference.
			return new JudgeItem()
			{
				IsValid = this.IsValid,
				SortObjectID = this.SortObjectID,
				StartPos = this.StartPos,
				EndPos = this.EndPos,
				ItemType = this.ItemType,
				IsRange = this.IsRange
			};
		}
	}
}
