/*
 * Holds a flag and the text of the characters to remove. Its setters notify only on change, and
 * Clone copies both values through those setters. FormatRemoveCharacter cuts the stored text down
 * to its first character.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>文字削除設定(データクラス)</summary>
    /// <remarks></remarks>
	[Serializable]
    public class RemoveCharacterSettings : MLDataBase
	{
        private bool m_bIsEnabled = false;

        /// <summary>削除する文字</summary>
        /// <remarks></remarks>
        private string m_sRemoveChar = string.Empty;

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

        /// <summary>削除する文字取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public string RemoveChar
		{
			set
			{
				// For strings, != compares contents, so assigning an equal but distinct string
				// raises nothing.
				if (value != m_sRemoveChar) {
					m_sRemoveChar = value;
					this.NotifyPropertyChanged("RemoveChar");
				}
			}
			get
			{
				return m_sRemoveChar;
			}
		}

        /// <summary>オブジェクトを複製する</summary>
        /// <returns>複製したオブジェクト</returns>
        /// <remarks></remarks>
		public override object Clone()
		{
			RemoveCharacterSettings obj = new RemoveCharacterSettings();
			obj.IsEnabled = IsEnabled;
			obj.RemoveChar = RemoveChar;

			return obj;
		}

        /// <summary>削除文字を1文字にする</summary>
        /// <remarks></remarks>
        public void FormatRemoveCharacter()
        {
            if (string.IsNullOrEmpty(m_sRemoveChar))
            {
                return;
            }

            // This writes the field directly, so no RemoveChar notification is raised. For
            // example, "abc" becomes "a", while a one-character string stays as it is.
            m_sRemoveChar = m_sRemoveChar.Substring(0, 1);
        }
	}
}
