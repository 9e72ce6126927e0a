/*
 * Check-digit settings for a variable, adding a list of elements to the shared base;
 * GetReferVariable walks these elements to find the variables the check digit depends on.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 演算編集設定/チェックディジット設定（変数）
	/// </summary>
	[Serializable]
	public class CheckDigitSettingsVariable : TELRIVIA.MLV5.Common.Input.Data.CheckDigitSettingsBase
	{
		/// <summary>
		/// チェックデジット要素
		/// </summary>
		private ArrayOfCheckDigitItemVariable m_oItems = new ArrayOfCheckDigitItemVariable();
		/// <summary>
		/// チェックデジット要素
		/// </summary>
		public ArrayOfCheckDigitItemVariable Items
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
		/// 複製する
		/// </summary>
		/// <returns>
		/// 複製したインスタンス
		/// </returns>
		public override object Clone()
		{
			// The cast needs base Clone to return this derived type, or it throws. The element
			// list is then cloned so the copy does not share it, and a null list stays null.
			CheckDigitSettingsVariable result = (CheckDigitSettingsVariable)base.Clone();
			if (this.Items != null)
			{
				result.Items = this.Items.Clone() as ArrayOfCheckDigitItemVariable;
			}
			else
			{
				result.Items = null;
			}
			return result;
		}
	}
}
