/*
 * Holds a date-time format string and caches facts about it: whether it is valid, how many
 * specifiers it has, which units it contains, its display lengths, whether it accepts input, and a
 * range of unit levels. Every change of the format goes through SetField, which calls
 * DateTimeFormat.AnalyzeDateTimeFormat once and stores all its results, so the read-only
 * properties never parse the string again. The Format setter analyses with the environment's
 * default code page and raises a change notification; SetFormat analyses with a given code page
 * and raises none. The cached properties are excluded from XML, so after deserialization only the
 * Format setter rebuilds them.
 */
using System;
using System.Xml;



namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 日時書式設定情報クラス
    /// </summary>
    [Serializable()]
    public class DateTimeFormatSettings : MLDataBase
    {
        #region 変数
        /// <summary> 日時書式 </summary>
        private String m_sFormat = String.Empty;
        /// <summary> 有効な書式指定子で構成されているか </summary>
        private bool m_bIsValid = false;
        /// <summary> 日時書式指定子の数 </summary>
        private int m_nFormCount = 0;
        /// <summary> 年があるかどうか </summary>
        private bool m_bIsYear = false;
        /// <summary> 月があるかどうか </summary>
        private bool m_bIsMonth = false;
        /// <summary> 日があるかどうか </summary>
        private bool m_bIsDay = false;
        /// <summary> 時があるかどうか </summary>
        private bool m_bIsHour = false;
        /// <summary> 分があるかどうか </summary>
        private bool m_bIsMinute = false;
        /// <summary> 週があるかどうか </summary>
        private bool m_bIsWeek = false;
        /// <summary> それ以外があるかどうか </summary>
        private bool m_bIsOther = false;
        /// <summary> 最大表示ケタ数 </summary>
        private int m_nMaxLength = 0;
        /// <summary> 最大のバイト数 </summary>
        private int m_nMaxMultiByteLength = 0;

        /// <summary>
        /// 最低レベル
        /// </summary>
        private int m_nMinLevel = int.MaxValue;
        /// <summary>
        /// 最大レベル
        /// </summary>
        private int m_nMaxLevel = int.MinValue;

        /// <summary>
        /// 書き込み・読み取り可能かどうか
        /// </summary>
        private bool m_bCanInput = true;
        #endregion

        #region 公開プロパティ

        /// <summary> 日時書式</summary>
        public string Format
        {
            set
            {
                // Equal values are skipped, so assigning the same string never re-analyses it; an
                // object whose format stays empty keeps its initial caches (invalid, no units,
                // CanInput true).
                if (this.m_sFormat != value)
                {
                    this.m_sFormat = value;
                    // The analysis runs before the notification, so listeners that read IsValid or
                    // the unit flags see values for the new format.
                    this.SetField();
                    this.NotifyPropertyChanged("Format");
                }
            }
            get { return this.m_sFormat; }
        }

        // 以下は、日時書式刺し込む毎に毎回読み込まないようにする

        /// <summary>
        /// 有効な書式指定子で構成されているか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsValid
        {
            get
            {
                return this.m_bIsValid;
            }
        }

        /// <summary>
        /// 日時書式指定子の数
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int FormCount
        {
            get
            {
                return this.m_nFormCount;
            }
        }

        /// <summary>
        /// 文字列に年があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsYear
        {
            get
            {
                return this.m_bIsYear;
            }
        }

        /// <summary>
        /// 文字列に月があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsMonth
        {
            get
            {
                return this.m_bIsMonth;
            }
        }

        /// <summary>
        /// 文字列に日があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsDay
        {
            get
            {
                return this.m_bIsDay;
            }
        }

        /// <summary>
        /// 文字列に時があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsHour
        {
            get
            {
                return this.m_bIsHour;
            }
        }

        /// <summary>
        /// 文字列に分があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsMinute
        {
            get
            {
                return this.m_bIsMinute;
            }
        }

        /// <summary>
        /// 文字列に週があるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsWeek
        {
            get
            {
                return this.m_bIsWeek;
            }
        }

        /// <summary>
        /// 文字列に週しかないかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsWeekOnly
        {
            get
            {
                // True only when the week flag is set and none of year, month, day, hour or minute
                // is; the IsOther flag plays no part, so a format reported as week plus other text
                // still counts as week-only.
                if (this.IsYear || this.IsMonth || this.IsDay || this.IsHour || this.IsMinute || !this.IsWeek)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 文字列にそれ以外あるかどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsOther
        {
            get
            {
                return this.m_bIsOther;
            }
        }

        /// <summary>
        /// 最大表示ケタ数
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int MaxLength
        {
            get
            {
                return this.m_nMaxLength;
            }
        }

        /// <summary>
        /// バイト数を考慮した大表示ケタ数
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int MaxMultiByteLength
        {
            get
            {
                return this.m_nMaxMultiByteLength;
            }
        }

        /// <summary>
        /// 最低レベル
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int MinLevel
        {
            get
            {
                return this.m_nMinLevel;
            }
        }

        /// <summary>
        /// 最大レベル
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int MaxLevel
        {
            get
            {
                return this.m_nMaxLevel;
            }
        }

        /// <summary>
        /// 書き込み/読み取り可能かどうか
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool CanInput
        {
            get
            {
                return this.m_bCanInput;
            }
        }
        #endregion

        #region 非公開メソット

        /// <summary>
        /// プロパティを設定する
        /// </summary>
        /// <param name="sCodePageName">コードページ名</param>
        private void SetField(string sCodePageName = "")
        {
            // A null or empty name falls back to System.Text.Encoding.Default.WebName, the default
            // encoding of the running environment; the multi-byte length depends on this choice.
            if (String.IsNullOrEmpty(sCodePageName))
            {
                // コードページが未指定時は実行環境のコードページを使う
                sCodePageName = System.Text.Encoding.Default.WebName;
            }

            int nFormCount;
            bool bIsYear;
            bool bIsMonth;
            bool bIsDay;
            bool bIsHour;
            bool bIsMinute;
            bool bIsWeek;
            bool bIsOther;
            int nMaxLength;
            int nMaxMultiByteLength;
            bool bCanInput;

            // 日時書式を分析
            this.m_bIsValid = DateTimeFormat.AnalyzeDateTimeFormat(
                this.m_sFormat,
                sCodePageName,
                out nFormCount,
                out bIsYear,
                out bIsMonth,
                out bIsDay,
                out bIsHour,
                out bIsMinute,
                out bIsWeek,
                out bIsOther,
                out nMaxLength,
                out nMaxMultiByteLength,
                out bCanInput);

            // All outputs are copied even when the analysis reports the format as invalid, so the
            // caches always describe the last analysed string.
            this.m_nFormCount = nFormCount;
            this.m_bIsYear = bIsYear;
            this.m_bIsMonth = bIsMonth;
            this.m_bIsDay = bIsDay;
            this.m_bIsHour = bIsHour;
            this.m_bIsMinute = bIsMinute;
            this.m_bIsWeek = bIsWeek;
            this.m_bIsOther = bIsOther;
            this.m_nMaxLength = nMaxLength;
            this.m_nMaxMultiByteLength = nMaxMultiByteLength;
            this.m_bCanInput = bCanInput;


            // Levels rank the units from minute 0 up to year 4, and MaxLevel takes the largest
            // unit present. A format with year, month and day gets MaxLevel 4 and MinLevel 2; week
            // and other parts have no level.
            if (this.IsYear)
            {
                this.m_nMaxLevel = 4;
            }
            else if (this.IsMonth)
            {
                this.m_nMaxLevel = 3;
            }
            else if (this.IsDay)
            {
                this.m_nMaxLevel = 2;
            }
            else if (this.IsHour)
            {
                this.m_nMaxLevel = 1;
            }
            else if (this.IsMinute)
            {
                this.m_nMaxLevel = 0;
            }
            else
            {
                // With none of the five units, MaxLevel is int.MinValue and MinLevel is
                // int.MaxValue, so MinLevel > MaxLevel marks an empty range and a test such as
                // MinLevel <= level <= MaxLevel matches nothing.
                this.m_nMaxLevel = int.MinValue;
            }


            // The checks start from the smallest unit, so MinLevel is the finest unit present; a
            // format with only hour and minute gets MinLevel 0 and MaxLevel 1.
            if (this.IsMinute)
            {
                this.m_nMinLevel = 0;
            }
            else if (this.IsHour)
            {
                this.m_nMinLevel = 1;
            }
            else if (this.IsDay)
            {
                this.m_nMinLevel = 2;
            }
            else if (this.IsMonth)
            {
                this.m_nMinLevel = 3;
            }
            else if (this.IsYear)
            {
                this.m_nMinLevel = 4;
            }
            else
            {
                this.m_nMinLevel = int.MaxValue;
            }
        }

        #endregion


        #region 公開メソッド



        /// <summary>
        /// 新しく作成したインスタンスにインスタンスのプロパティを代入する。
        /// </summary>
        /// <returns>プロパティの値を持ったインスタンス</returns>
        public override object Clone()
        {
            // A new instance starts with an empty format and default caches, and those caches are
            // overwritten by the copies below.
            DateTimeFormatSettings clone = new DateTimeFormatSettings();

            // Setting Format through the property runs SetField again; the derived fields are then
            // copied so that values analysed with a specific code page are kept in the copy.
            clone.Format = this.Format;
            clone.m_bIsValid = this.m_bIsValid;
            clone.m_nFormCount = this.m_nFormCount;
            clone.m_bIsYear = this.m_bIsYear;
            clone.m_bIsMonth = this.m_bIsMonth;
            clone.m_bIsDay = this.m_bIsDay;
            clone.m_bIsHour = this.m_bIsHour;
            clone.m_bIsMinute = this.m_bIsMinute;
            clone.m_bIsWeek = this.m_bIsWeek;
            clone.m_bIsOther = this.m_bIsOther;
            clone.m_nMaxLength = this.m_nMaxLength;
            clone.m_nMaxMultiByteLength = this.m_nMaxMultiByteLength;
            clone.m_nMinLevel = this.m_nMinLevel;
            clone.m_nMaxLevel = this.m_nMaxLevel;
            clone.m_bCanInput = this.m_bCanInput;

            return clone;
        }

        /// <summary>
        /// 書式を設定する
        /// </summary>
        /// <param name="sCodePageName"></param>
        /// <param name="sFormat"></param>
        public void SetFormat(string sCodePageName, string sFormat)
        {
            // Writes the field directly, bypassing the equality check and the notification, so the
            // analysis reruns even for the same string, for example to analyse it again under
            // another code page.
            this.m_sFormat = sFormat;
            this.SetField(sCodePageName);
        }

        #endregion
        

    }
}
