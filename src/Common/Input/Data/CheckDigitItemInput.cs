/*
 * Holds one element of a check-digit setting: a kind, a fixed string, an input ID and a start and
 * end position. Each property stores and announces a new value through NotifyPropertyChanged only
 * when the assigned value differs from the current one. Clone builds a new instance and sets all
 * five properties on it from this one.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// チェックディジット要素クラス
	/// </summary>
	[Serializable]
	public class CheckDigitItemInput : MLDataBase
	{
		#region フィールド変数
		/// <summary>
		/// Has no initializer, so a new element starts at the enum's default (zero) value, while
		/// every other field below has an explicit default.
		/// </summary>
		private EnumCheckDigitItemType m_eItemType;
		#endregion フィールド変数

		#region プロパティ
		//--------------------------------------------------
		/// <summary>
		/// 種別情報(入力値・固定値)を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public EnumCheckDigitItemType ItemType
		{
			get{ return m_eItemType; }
			set { 
				// A real change is stored and announced, but reassigning the current value raises
				// nothing. The string setters below compare by value, not by reference.
				if (value != m_eItemType)
				{
					m_eItemType = value;
					NotifyPropertyChanged("ItemType");
				}
			}
		}

		private string m_sFixedData = string.Empty;
		//--------------------------------------------------
		/// <summary>
		/// 固定値情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public string FixedData
		{
			get { return m_sFixedData; }
			set { 
				if (value != m_sFixedData)
				{
					m_sFixedData = value;
					NotifyPropertyChanged("FixedData");
				}
			}
		}
    
		private string m_sObjectID = string.Empty;
		//--------------------------------------------------
		/// <summary>
		/// 入力ID情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public string ObjectID
		{
			get { return m_sObjectID; }
			set { 
				if (value != m_sObjectID)
				{
					m_sObjectID = value;
					NotifyPropertyChanged("ObjectID");
				}
			}
		}

		/// <summary>
		/// Both positions start at 1. Neither setter checks one against the other, so a StartPos
		/// greater than EndPos is accepted as given.
		/// </summary>
		private int m_nStartPos = 1;
		//--------------------------------------------------
		/// <summary>
		/// 入力開始位置情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public int StartPos
		{
			get { return m_nStartPos; }
			set { 
				if (value != m_nStartPos)
				{
					m_nStartPos = value;
					NotifyPropertyChanged("StartPos");
				}
			}
		}

		private int m_nEndPos = 1;
		//--------------------------------------------------
		/// <summary>
		/// 入力終了位置情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public int EndPos
		{
			get { return m_nEndPos; }
			set { 
				if (value != m_nEndPos)
				{
					m_nEndPos = value;
					NotifyPropertyChanged("EndPos");
				}
			}
		}
		#endregion プロパティ

		#region クローン
		//--------------------------------------------------
		/// <summary>
		/// チェックディジット要素クラスのクローンを返却します。
		/// </summary>
		/// <returns>
		/// クローン。
		/// </returns>
		//--------------------------------------------------
        public override object Clone()
		{
			// チェックディジット要素クラスのクローンを作成
            CheckDigitItemInput clone = new CheckDigitItemInput
            {
                ItemType = this.ItemType,
                FixedData = this.FixedData,
                ObjectID = this.ObjectID,
                StartPos = this.StartPos,
                EndPos = this.EndPos
            };
            return clone;
		}
		#endregion クローン
	}
}
