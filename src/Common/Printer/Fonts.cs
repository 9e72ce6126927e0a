/*
 * Holds a font list that is read from or written to a file through StreamIO, with change history
 * entries and font entries stored as repeated XML elements. Load and Save open the file stream and
 * hand it to StreamIO with the chosen format. Localize runs once per instance, guarded by a flag
 * that Initialize clears both on construction and before runtime deserialization.
 * CreateRootParamFile writes a heading line and one quoted line joining the history parameter
 * texts, while CreateParamFile writes the first font's heading and then one parameter line per
 * font.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Printer
{
    // 文字情報クラス(XML→CS)
    [Serializable()]
    [XmlRoot(Namespace = "http://www.telrivia.example/MLV5/FontListSchema", IsNullable = false)]
    public class Fonts
    {
        // プライベート変数
        History[] m_arrayHistory;
        Font[] m_arrayFont;
        /// <summary>
        /// Excluded from runtime serialization, so a loaded instance starts unlocalized; only
        /// Localize sets it, and only after a non-null string table was applied.
        /// </summary>
        [NonSerialized] bool m_bLocalized = false;

        // コンストラクタ
        public Fonts()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // Runs before a runtime serializer fills the fields, so an instance built without the
            // constructor starts from the same nulls and cleared flag.
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_arrayHistory = null;
            m_arrayFont = null;
            m_bLocalized = false;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        [XmlElement("Historys")]
        public History[] Historys
        {
            // XmlElement on an array writes each History as its own repeated Historys element
            // directly under the root, with no wrapper element around them.
            get { return m_arrayHistory; }
            set { m_arrayHistory = value; }
        }
        [XmlElement("Font")]
        public Font[] Font
        {
            get { return m_arrayFont; }
            set { m_arrayFont = value; }
        }

        /// <summary>
        /// ファイルの読み込みと、メモリへの展開
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="format">ファイル形式</param>
        /// <returns></returns>
        static public Fonts Load(string path, FileFormat format)
        {
            Fonts instance = null;
            // FileMode.Open throws if the file is missing, and FileShare.Read still lets other
            // readers open it while it is being read.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                StreamIO streamIo = new StreamIO(fs, typeof(Fonts), format);
                // The as cast yields null instead of throwing when StreamIO returns something
                // other than Fonts, so callers have to check the result.
                instance = streamIo.Deserialize() as Fonts;
            }
            return instance;
        }

        /// <summary>
        /// ファイルへの保存
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="format">ファイル形式</param>
        public void Save(string path, FileFormat format, bool overwrite = true)
        {
            // With overwrite true an existing file is truncated; with false, CreateNew throws
            // IOException if the file already exists.
            FileMode mode = overwrite ? FileMode.Create : FileMode.CreateNew;
            using (FileStream fs = new FileStream(path, mode, FileAccess.Write, FileShare.None))
            {
                StreamIO streamIo = new StreamIO(fs, this.GetType(), format);
                streamIo.Serialize(this);
            }
        }

        #region ローカライズ処理
        internal Fonts Localize(LocalizeStrings localizeStrings)
        {
            // Already localized, so return at once rather than passing the same strings to the
            // table a second time.
            if (m_bLocalized)
            {
                return this;
            }

            // A null table leaves the flag false, so a later call that does supply a table still
            // localizes.
            if (localizeStrings != null)
            {
                if (m_arrayHistory != null)
                {
                    foreach (History history in m_arrayHistory)
                    {
                        localizeStrings.Localize(history.Title);
                        localizeStrings.Localize(history.Person);
                        localizeStrings.Localize(history.Comment);
                    }
                }

                if (m_arrayFont != null)
                {
                    foreach (Font font in m_arrayFont)
                    {
                        // Each Font needs a non-null FontBasic here, or the loop throws
                        // NullReferenceException.
                        localizeStrings.Localize(font.FontBasic.Name);
                    }
                }

                m_bLocalized = true;
            }

            return this;
        }
        #endregion

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                return string.Format("\"変更履歴\"");
            }
        }
        [XmlIgnore()]
        private string TitleHistoryText
        {
            get
            {
                if (Historys == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                int historyNumber = 0;
                foreach (var item in Historys)
                {
                    // The separator goes in only after the first entry, so three histories give
                    // the heading text numbered 1, 2 and 3, joined by |.
                    if (result != string.Empty)
                    {
                        result += "|";
                    }
                    result += string.Format("変更履歴{0}", ++historyNumber);
                }

                return result;
            }
        }
        [XmlIgnore()]
        private string ParameterHistoryText
        {
            get
            {
                if (Historys == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                if (Historys != null)
                    foreach (var item in Historys)
                    {
                        // A separator is added only once result is non-empty, so a leading History
                        // with empty ParameterText adds nothing: texts "", "a", "b" give a|b.
                        if (result != string.Empty)
                        {
                            result += "|";
                        }
                        result += item.ParameterText;
                    }

                return result;
            }
        }
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // With no histories the result is just two quote characters.
                return string.Format("\"{0}\"", ParameterHistoryText);
            }
        }
        #endregion

        // パラメータファイル作成
        public void CreateRootParamFile(string sParamFile, System.Text.Encoding Encoding)
        {
            // Replaces any existing file (append is false) and writes two lines: the fixed
            // heading, then the quoted history parameters.
            using (StreamWriter sw = new StreamWriter(sParamFile, false, Encoding))
            {
                // ルートファイル タイトル作成
                System.Text.StringBuilder strTitle = new System.Text.StringBuilder();
                System.Text.StringBuilder strValue = new System.Text.StringBuilder();

                strTitle.Append(TitleText);
                sw.WriteLine(strTitle);

                strValue.Append(ParameterText);
                sw.WriteLine(strValue);
            }
        }

        // パラメータファイル作成
        public void CreateParamFile(string sParamFile, System.Text.Encoding Encoding)
        {
            using (StreamWriter sw = new StreamWriter(sParamFile, false, Encoding))
            {
                // パラメータファイル タイトル作成
                System.Text.StringBuilder strTitle = new System.Text.StringBuilder();
                System.Text.StringBuilder strValue = new System.Text.StringBuilder();

                // m_arrayFont must be non-null or foreach throws; an empty array leaves an empty
                // file.
                foreach (Font font in m_arrayFont)
                {
                    // The heading is written once, from the first Font whose TitleText is
                    // non-empty, just ahead of that font's own parameter line.
                    if (strTitle.Length == 0)
                    {
                        strTitle.Append(font.TitleText);
                        sw.WriteLine(strTitle);
                    }

                    // パラメータファイル 値作成
                    strValue.Clear();
                    strValue.Append(font.ParameterText);
                    sw.WriteLine(strValue);
                }
            }
        }
    }
}
