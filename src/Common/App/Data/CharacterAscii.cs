/*
 * Serializable record for one character entry: its text, its code as a hex string, a note, and an
 * optional localized note. The plain properties notify listeners only when the value actually
 * changes. Initialize sets the three strings to empty and runs from both the constructor and the
 * OnDeserializing hook. Clone copies all four properties, and OutputParam writes them as quoted,
 * tab-separated lines.
 */
using System;
using System.Runtime.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data
{
    [Serializable]
    public class CharacterAscii : MLDataBase
    {
        //--------------------------------------------------
        // フィールド
        //--------------------------------------------------
        private string m_sChar;
        private string m_sHexCode;
        private string m_sNote;

        /// <summary>
        /// Initialize does not assign this field, so it stays null until a value is set.
        /// </summary>
        private LocalizeString m_oLocalizeNote;

        //--------------------------------------------------
        // プロパティ
        //--------------------------------------------------

        /// <summary>
        /// Char
        /// </summary>
        public string Char
        {
            get { return m_sChar; }
            set
            {
                if (value != m_sChar)
                {
                    m_sChar = value;
                    NotifyPropertyChanged("Char");
                }
            }
        }

        /// <summary>
        /// HexCode
        /// </summary>
        public string HexCode
        {
            get { return m_sHexCode; }
            set
            {
                if (value != m_sHexCode)
                {
                    m_sHexCode = value;
                    NotifyPropertyChanged("HexCode");
                }
            }
        }

        /// <summary>
        /// Note
        /// </summary>
        public string Note
        {
            get { return m_sNote; }
            set
            {
                if (value != m_sNote)
                {
                    m_sNote = value;
                    NotifyPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// LocalizeNote
        /// </summary>
        public LocalizeString LocalizeNote
        {
            get { return m_oLocalizeNote; }
            set { m_oLocalizeNote = value; }
        }

        public byte[] Values
        {
            // Nothing is cached here: every read converts the current m_sHexCode through LibString
            // again, so the bytes always follow the latest HexCode.
            get { return LibString.ToBytesFromHexString(m_sHexCode); }
        }

        //--------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------

        /// <summary>
        /// デシリアライズ時に起動するコンストラクタ
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            // This hook runs before the stored members are restored, giving empty-string defaults
            // to any field missing from the serialized data.
            Initialize();
        }

        protected void Initialize()
        {
            m_sChar = string.Empty;
            m_sHexCode = string.Empty;
            m_sNote = string.Empty;
        }

        public CharacterAscii()
        {
            Initialize();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            CharacterAscii oItem = new Common.App.Data.CharacterAscii();

            // プロパティをコピー
            oItem.Char = this.Char;
            oItem.HexCode = this.HexCode;
            oItem.Note = this.Note;
            // The note is cloned only when it is non-null; otherwise the copy also has a null
            // localized note.
            oItem.LocalizeNote = this.LocalizeNote == null ? null : this.LocalizeNote.Clone();

            return oItem;
        }

        /// <summary>
        /// A null LocalizeNote formats as empty quotes in the fourth line.
        /// </summary>
        public void OutputParam(System.IO.StreamWriter stream)
        {
            stream.WriteLine("\"キャラクタ名\"\t\"{0}\"", Char);
            stream.WriteLine("\"16進文字コード\"\t\"{0}\"", HexCode);
            stream.WriteLine("\"補足\"\t\"{0}\"", Note);
            stream.WriteLine("\"補足(ローカライズ用)\"\t\"{0}\"", LocalizeNote);
        }

    }
}
