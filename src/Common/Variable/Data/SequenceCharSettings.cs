/*
 * Stores the sequence-character setting as one comma-separated string, and raises a change
 * notification when that string changes. SequenceChars splits the string on demand into an array.
 * It is marked XmlIgnore, so only the text form is serialized. Clone copies the text into a new
 * instance.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// シーケンスキャラクタ設定
    /// </summary>
    [Serializable]
    public class SequenceCharSettings : MLDataBase
    {
        /// <summary>
        /// シーケンスキャラクタ(<XXXX>)
        /// </summary>
        public string SequenceCharText
        {
            get { return m_sSequenceCharText; }
            set
            {
                // A change notification is raised only when the text actually changes.
                if (value != m_sSequenceCharText)
                {
                    m_sSequenceCharText = value;
                    NotifyPropertyChanged("SequenceCharText");
                }
            }
        }

        /// <summary>
        /// 配列形式でアクセスする用(設定保存させない)
        /// </summary>
        [XmlIgnore]
        public string[] SequenceChars
        {
            get
            {
                // Split runs on every read, so each read returns a new array. For example,
                // "<A>,<B>" gives ["<A>", "<B>"]. The default empty text gives a one-element array
                // holding "", not an empty array.
                return m_sSequenceCharText.Split(',');
            }
        }

        /// <summary>
        /// シーケンスキャラクタ(<XXXX>)
        /// </summary>
        private string m_sSequenceCharText = string.Empty;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SequenceCharSettings() { }

        /// <summary>
        /// クローンを作成する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Only the text is copied. SequenceChars is derived from it, so the clone's array
            // matches the original's.
            SequenceCharSettings oItem = new SequenceCharSettings()
            {
                SequenceCharText = this.SequenceCharText,
            };

            return oItem;
        }
    }
}
