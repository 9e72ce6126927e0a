/*
 * Holds the settings for reading fixed-length files: an encoding name, record, header and line
 * sizes, a line count, a range-over read flag and a nested fixed field settings object. Each
 * setter raises a notification only when the value differs from the current one. Clone copies the
 * scalar values through the setters and deep-copies the nested field settings through their own
 * Clone, keeping null as null.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 固定長設定
    /// </summary>
    [Serializable]
    public class FixedFileSettings : MLDataBase
    {

        /// <summary>
        /// The encoding is stored by name, not as an Encoding object. It defaults to "shift_jis",
        /// and the setter does not check that the name resolves to a real encoding.
        /// </summary>
        private string m_sEncodingName = "shift_jis";
        /// <summary>
        /// All sizes and the line count start at 0. No setter rejects zero or negative values.
        /// </summary>
        private int m_RecordSize = 0;
        private int m_HeaderSize = 0;
        private int m_LineSize = 0;
        private int m_LineCount = 0;
        private bool m_IsRangeOverRead = false;
        /// <summary>
        /// Each new instance starts with its own empty FixedFieldSettings, so the property is
        /// non-null unless a caller assigns null.
        /// </summary>
        private FixedFieldSettings m_FixedFieldSettings = new FixedFieldSettings();

        /// <summary>
        /// エンコード文字列名を取得・設定する
        /// </summary>
        public string EncodingName
        {
            get { return m_sEncodingName; }
            set
            {
                if (value != m_sEncodingName)
                {
                    m_sEncodingName = value;
                    NotifyPropertyChanged("EncodingName");
                }
            }
        }

        /// <summary>
        /// レコードサイズ取得
        /// </summary>
        public int RecordSize
        {
            get { return m_RecordSize; }
            set
            {
                if (value != m_RecordSize)
                {
                    m_RecordSize = value;
                    NotifyPropertyChanged("RecordSize");
                }
            }
        }

        /// <summary>
        /// ヘッダーサイズ取得または設定する
        /// </summary>
        public int HeaderSize
        {
            get { return m_HeaderSize; }
            set
            {
                if (value != m_HeaderSize)
                {
                    m_HeaderSize = value;
                    NotifyPropertyChanged("HeaderSize");
                }
            }
        }

        /// <summary>
        /// レコード内の改行間隔取得
        /// </summary>
        public int LineSize
        {
            get { return m_LineSize; }
            set
            {
                if (value != m_LineSize)
                {
                    m_LineSize = value;
                    NotifyPropertyChanged("LineSize");
                }
            }
        }

        /// <summary>
        /// レコード内の改行間隔(行数の設定）
        /// </summary>
        public int LineCount
        {
            get { return m_LineCount; }
            set
            {
                if (value != m_LineCount)
                {
                    m_LineCount = value;
                    NotifyPropertyChanged("LineCount");
                }
            }
        }

        /// <summary>
        /// レンジオーバーレイを無視するか有無（スペース＝レンジオーバレイありで処理）
        /// </summary>
        public bool IsRangeOverRead
        {
            get { return m_IsRangeOverRead; }
            set
            {
                if (value != m_IsRangeOverRead)
                {
                    m_IsRangeOverRead = value;
                    NotifyPropertyChanged("IsRangeOverRead");
                }
            }
        }

        /// <summary>
        /// 固定長フィールド設定を取得・設定する
        /// </summary>
        public FixedFieldSettings FixedFieldSettings
        {
            get { return m_FixedFieldSettings; }
            set
            {
                // The comparison is by reference. Assigning another object with equal contents
                // still notifies, and edits made inside the current object do not raise
                // FixedFieldSettings on this instance.
                if (value != m_FixedFieldSettings)
                {
                    m_FixedFieldSettings = value;
                    NotifyPropertyChanged("FixedFieldSettings");
                }
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        public override object Clone()
        {
            FixedFileSettings oClone = new FixedFileSettings();
            // Clone goes through the public setters, so any value that differs from the defaults
            // raises a notification on the new instance while it is being filled.
            oClone.EncodingName = EncodingName;
            oClone.RecordSize = RecordSize;
            oClone.HeaderSize = HeaderSize;
            oClone.LineSize = LineSize;
            oClone.LineCount = LineCount;
            oClone.IsRangeOverRead = IsRangeOverRead;
            if (this.FixedFieldSettings != null)
            {
                // The `as` cast turns a Clone result of any other type into null, which would
                // leave the copy without field settings rather than throwing.
                oClone.FixedFieldSettings = this.FixedFieldSettings.Clone() as FixedFieldSettings;
            }
            else
            {
                oClone.FixedFieldSettings = null;
            }
            return oClone;
        }
    }
}
