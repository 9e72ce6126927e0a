/*
 * Holds one printer font name for a barcode's human-readable text and raises a change notification
 * when that name changes.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// バーコードの解説文字（プリンタの解説文字フォント）の設定
	/// </summary>
	[Serializable]
	public class CharDescriptionTypeSettings : MLDataBase
	{
		#region フィールド

		private string m_sCharType = string.Empty;

		#endregion

		#region プロパティ

		/// <summary>解説文字フォント（プリンタのフォントのモデル名）</summary>
		public string CharType
		{
			get { return m_sCharType; }
			set
			{
				if (value != m_sCharType)
				{
					m_sCharType = value;
					NotifyPropertyChanged("CharType");
				}
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（変更通知は発生しません）。
		/// </summary>
		public override object Clone()
		{
			// Builds a new object and sets the field directly, so the copy raises no notification.
			CharDescriptionTypeSettings oClone = new CharDescriptionTypeSettings();
			oClone.m_sCharType = this.CharType;
			return oClone;
		}

		#endregion
	}
}
