/*
 * Check digit settings for an input field that add a list of check digit items to the base
 * settings and copy that list deeply on Clone.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 入力項目用のチェックディジット設定 : CheckDigitSettingsInput
    /// </summary>
    /// <remarks>
    /// @class      CheckDigitSettingsInput
    /// @brief      入力項目用のチェックディジット設定
    /// 
    /// @date        2014/04/04
    /// </remarks>
    [Serializable]
    public class CheckDigitSettingsInput : CheckDigitSettingsBase 
    {
		/// <summary>
		/// アイテム
		/// </summary>
		private ArrayOfCheckDigitItemInput m_oItems = new ArrayOfCheckDigitItemInput();
		public ArrayOfCheckDigitItemInput Items
		{
			get
			{
				return m_oItems;
			}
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
        /// コピー
        /// </summary>
        /// <returns>設定</returns>
        public override object Clone()
        {
            // The explicit cast throws unless the base Clone returns an instance of this runtime
            // type; the base copy then gets its own item list below.
            CheckDigitSettingsInput sett = (CheckDigitSettingsInput)base.Clone();
            if (this.Items != null)
            {
                // Replaces whatever list the base copy holds with a clone, so the copy does not
                // hold this object's list instance; a null list stays null.
                sett.Items = this.Items.Clone() as ArrayOfCheckDigitItemInput;
            }
            else
            {
                sett.Items = null;
            }            
            return sett;
        }
    }
}
