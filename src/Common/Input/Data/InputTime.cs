/*
 * Holds a partial point in time. Year, month, day, hour and minute are each -1 when not given, and
 * the day of week is null when not given. GetInputTime parses an input string against a format
 * made of %…% tokens and literal characters, and sets only the parts it finds. Merge overlays the
 * set parts of another instance onto this one. GetDateTime fills the unset parts from a base date
 * and builds a DateTime; a day outside the month is counted from the month's last day. Week is
 * kept but GetDateTime does not use it.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    #region InputTime
    /// <summary>
    /// 時間に対する入力値を扱う
    /// </summary>
    public class InputTime : MLDataBase
    {
        #region 内部フィールド

        /// <summary>年値</summary>
        private int m_nYear;

        /// <summary>月値</summary>
        private int m_nMonth;

        /// <summary>日値</summary>
        private int m_nDay;

        /// <summary>時間値</summary>
        private int m_nHour;

        /// <summary>分値</summary>
        private int m_nMinute;

        /// <summary>週値</summary>
        private DayOfWeek? m_eWeek;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 再定義により、時間情報の内容は空にする。
        /// </summary>
        public InputTime()
        {
            // -1 marks each numeric part as unset and the Has* properties test for it. Assigning
            // -1 through a setter therefore clears that part.
            m_nYear = -1;
            m_nMonth = -1;
            m_nDay = -1;
            m_nHour = -1;
            m_nMinute = -1;
            m_eWeek = null;
        }
        #endregion

        #region プロパティ

        /// <summary>年</summary>
        public int Year
        {
            get { return m_nYear; }
            set
            {
                if (value != m_nYear)
                {
                    m_nYear = value;
                    this.NotifyPropertyChanged("Year");
                }
            }
        }

        /// <summary>月</summary>
        public int Month
        {
            get { return m_nMonth; }
            set
            {
                if (value != m_nMonth)
                {
                    m_nMonth = value;
                    this.NotifyPropertyChanged("Month");
                }
            }
        }

        /// <summary>日</summary>
        public int Day
        {
            get { return m_nDay; }
            set
            {
                if (value != m_nDay)
                {
                    m_nDay = value;
                    this.NotifyPropertyChanged("Day");
                }
            }
        }

        /// <summary>時</summary>
        public int Hour
        {
            get { return m_nHour; }
            set
            {
                if (value != m_nHour)
                {
                    m_nHour = value;
                    this.NotifyPropertyChanged("Hour");
                }
            }
        }

        /// <summary>分</summary>
        public int Minute
        {
            get { return m_nMinute; }
            set
            {
                if (value != m_nMinute)
                {
                    m_nMinute = value;
                    this.NotifyPropertyChanged("Minute");
                }
            }
        }

        /// <summary>週</summary>
        public DayOfWeek? Week
        {
            get { return m_eWeek; }
            set
            {
                if (value != m_eWeek)
                {
                    m_eWeek = value;
                    this.NotifyPropertyChanged("Week");
                }
            }
        }

        /// <summary>年情報入力フラグ</summary>
        public bool HasYear
        {
            // Every Has* flag is derived from the stored value, so it cannot disagree with the
            // field.
            get { return m_nYear != -1; }
        }

        /// <summary>月情報入力フラグ</summary>
        public bool HasMonth
        {
            get { return m_nMonth != -1; }
        }

        /// <summary>日情報入力フラグ</summary>
        public bool HasDay
        {
            get { return m_nDay != -1; }
        }

        /// <summary>時情報入力フラグ</summary>
        public bool HasHour
        {
            get { return m_nHour != -1; }
        }

        /// <summary>分情報入力フラグ</summary>
        public bool HasMinute
        {
            get { return m_nMinute != -1; }
        }

        /// <summary>週情報入力フラグ</summary>
        public bool HasWeek
        {
            get { return m_eWeek.HasValue; }
        }

        #endregion


        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Copies the raw fields, so the unset markers carry over unchanged and no
            // notifications are raised.
            InputTime oData = new InputTime();
            oData.m_nYear = m_nYear;
            oData.m_nMonth = m_nMonth;
            oData.m_nDay = m_nDay;
            oData.m_nHour = m_nHour;
            oData.m_nMinute = m_nMinute;
            oData.m_eWeek = m_eWeek;
            return oData;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 現在の情報から詳細情報を元に日付換算を行う。
        /// </summary>
        /// <param name="oBaseDate">日付の基準となる日時情報</param>
        /// <returns>生成された日付情報</returns>
        public DateTime GetDateTime(DateTime oBaseDate)
        {
            //年
            int nYear = oBaseDate.Year;
            // Each part is taken from this instance when set, otherwise from oBaseDate. For
            // example, with only Hour=9 set, the result is the base day at 9:<base minute>.
            if (this.HasYear)
                nYear = m_nYear;
            //月
            int nMonth = oBaseDate.Month;
            if (this.HasMonth)
                nMonth = m_nMonth;
            //日
            int nDay = oBaseDate.Day;
            if (this.HasDay)
                nDay = m_nDay;
            //時間
            int nHour = oBaseDate.Hour;
            if (this.HasHour)
                nHour = m_nHour;
            //分
            int nMinute = oBaseDate.Minute;
            if (this.HasMinute)
                nMinute = m_nMinute;

            //年月日指定で足りなければ、対象日指定を置き換える
            if (this.IsDate(nYear, nMonth, nDay))
            {
                // Seconds are always 0. An hour or minute outside the DateTime ranges makes this
                // constructor throw.
                return new DateTime(nYear, nMonth, nDay, nHour, nMinute, 0);
            }
            else
            {
                //年月日指定がそぐわない場合、月末日を基準に日数を加算する。
                int nDaysInMonth = DateTime.DaysInMonth(nYear, nMonth);
                // For a day past the month's end, the count starts at the last day. For example,
                // in a 28-day February with day 31, the method starts at the 28th and adds 3,
                // giving the 3rd of March. Day 0 starts at the 28th and adds -28, giving the 31st
                // of January.
                DateTime oDate = new DateTime(nYear, nMonth, nDaysInMonth, nHour, nMinute, 0);
                // When no day was given, nDay came from the base date. If that day does not fit
                // the chosen month, the result stays on the month's last day; for example, a base
                // day of 31 with month 2 set gives the 28th or 29th.
                if (this.HasDay)
                {
                    oDate = oDate.AddDays(nDay - nDaysInMonth);
                }
                return oDate;
            }
        }

        /// <summary>
        /// 指定した日付が正当な値であるか検査する。
        /// </summary>
        /// <param name="nYear">年</param>
        /// <param name="nMonth">月</param>
        /// <param name="nDay">日</param>
        /// <returns>指定した日付が正当な値であるか</returns>
        public bool IsDate(int nYear, int nMonth, int nDay)
        {
            // DaysInMonth throws for a month outside 1–12 or a year outside 1–9999, so such values
            // make both IsDate and GetDateTime throw.
            int nDaysInMonth = DateTime.DaysInMonth(nYear, nMonth);
            DateTime oMin = DateTime.MinValue;
            // DateTime.MinValue.Day is 1, so the accepted range is 1 to the month's length.
            if (oMin.Day <= nDay
                && nDay <= nDaysInMonth)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 指定した書式を元に、入力データを分解する
        /// </summary>
        /// <param name="sInputValue">入力情報</param>
        /// <param name="sFormat">入力書式</param>
        /// <returns>入力情報オブジェクト（失敗した場合 null）</returns>
        public static InputTime GetInputTime(string sInputValue, string sFormat)
        {
            // Returns null for a null or empty format. A null sInputValue throws at its first
            // Length check.
            InputTime oData = new InputTime();
            int nIndexFormat = 0;
            int nIndexData = 0;
            if (String.IsNullOrEmpty(sFormat))
                return null;

            // Walks the format and the input with separate indexes. Parsing succeeds once the
            // whole format is consumed, and any extra input after that is ignored. It fails with
            // null if the input runs out first. For example, "%2H%:%FF%" with "9:05" reads Hour=9,
            // matches ':' and reads Minute=5.
            while (true)
            {
                if (nIndexFormat >= sFormat.Length)
                    break;
                if (nIndexData >= sInputValue.Length)
                    return null;

                int nValue;
                int nLength;
                if (CompareFormat(sFormat, nIndexFormat, "%YYYY%"))
                { //年
                    // Reads up to 4 digits, so a year such as "123" followed by a non-digit gives
                    // Year=123 with no padding check.
                    nLength = GetLength(sFormat, nIndexFormat, 6, 4, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    oData.Year = nValue;
                    nIndexFormat += 6;
                    nIndexData += nLength;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%YY%")
                        || CompareFormat(sFormat, nIndexFormat, "%_Y%")//SPACE
                        )
                { //年
                    nLength = GetLength(sFormat, nIndexFormat, 4, 2, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    // A two-digit year is placed in the 2000s, for example "99" gives 2099.
                    oData.Year = nValue + 2000; //仮
                    nIndexFormat += 4;
                    nIndexData += nLength;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%MM%")
                        || CompareFormat(sFormat, nIndexFormat, "%0M%")
                        || CompareFormat(sFormat, nIndexFormat, "%_M%"))//SPACE
                { //月
                    // Parsed values are not range-checked here; for example, Month=13 is accepted
                    // and only fails later in GetDateTime.
                    nLength = GetLength(sFormat, nIndexFormat, 4, 2, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    oData.Month = nValue;
                    nIndexFormat += 4;
                    nIndexData += nLength;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%DD%")
                        || CompareFormat(sFormat, nIndexFormat, "%0D%")
                        || CompareFormat(sFormat, nIndexFormat, "%_D%"))//SPACE
                { //日
                    nLength = GetLength(sFormat, nIndexFormat, 4, 2, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    oData.Day = nValue;
                    nIndexFormat += 4;
                    nIndexData += nLength;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%W%"))
                { //週
                    DayOfWeek eValue;
                    // The day of week is exactly one character, 0 to 6; the format advances by the
                    // 3 characters of "%W%".
                    if (!GetWeekValue(sInputValue, nIndexData, 1, out eValue)) return null;

                    oData.Week = eValue;
                    nIndexFormat += 3;
                    nIndexData += 1;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%2H%")
                        || CompareFormat(sFormat, nIndexFormat, "%02H%")
                        || CompareFormat(sFormat, nIndexFormat, "%_2H%"))//SPACE
                { //時間 : 24 hour notation
                    nLength = GetLength(sFormat, nIndexFormat, 4, 2, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    oData.Hour = nValue;
                    // "%02H%" and "%_2H%" are five characters long while "%2H%" is four, so the
                    // format index must advance by the matched token's length.
                    if (CompareFormat(sFormat, nIndexFormat, "%02H%")
                        || CompareFormat(sFormat, nIndexFormat, "%_2H%"))
                    {
                        nIndexFormat += 5;
                    }
                    else
                    {
                        nIndexFormat += 4;
                    }
                    nIndexData += nLength;
                }
                else if (CompareFormat(sFormat, nIndexFormat, "%FF%")
                        || CompareFormat(sFormat, nIndexFormat, "%0F%")
                        || CompareFormat(sFormat, nIndexFormat, "%_F%"))//SPACE
                { //分
                    nLength = GetLength(sFormat, nIndexFormat, 4, 2, sInputValue, nIndexData);
                    if (nLength == 0) return null;
                    else if (!GetValue(sInputValue, nIndexData, nLength, out nValue)) return null;

                    oData.Minute = nValue;
                    nIndexFormat += 4;
                    nIndexData += nLength;
                }
                else
                { //その他
                    //書式の文字と入力データの文字を比較する
                    if (!String.IsNullOrEmpty(sInputValue) && !String.IsNullOrEmpty(sFormat)
                            && sInputValue.Length >= nIndexData && sFormat.Length >= nIndexFormat && sFormat[nIndexFormat] != sInputValue[nIndexData])
                    {
                        return null;
                    }
                    nIndexFormat++;
                    nIndexData++;
                }
            }

            return oData;
        }

        /// <summary>
        /// 書式比較
        /// </summary>
        /// <param name="sFormat">書式</param>
        /// <param name="nFormPos">書式の参照位置</param>
        /// <param name="sTarget">書式の比較対象</param>
        /// <returns>比較結果</returns>
        private static bool CompareFormat(string sFormat, int nFormPos, string sTarget)
        {
            // Checking the remaining length first makes a token near the end of the format compare
            // as false instead of making Substring throw.
            int nLength = sTarget.Length;
            if (sFormat.Length - nFormPos >= nLength
                && sFormat.Substring(nFormPos, nLength) == sTarget)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// データ引き出し
        /// </summary>
        /// <param name="sInputValue">データ</param>
        /// <param name="nDataPos">データの参照位置</param>
        /// <param name="nLength">データから参照する長さ</param>
        /// <param name="nValue">出力：】数値と認識したデータ</param>
        /// <returns>処理成否</returns>
        private static bool GetValue(string sInputValue, int nDataPos, int nLength, out int nValue)
        {
            nValue = 0;
            // Int32.TryParse with default styles allows leading and trailing white space. " 5"
            // therefore parses as 5, while a field of spaces only, or a sign inside it, fails.
            if (sInputValue.Length - nDataPos < nLength)
            {
                return false;
            }
            else if (!Int32.TryParse(sInputValue.Substring(nDataPos, nLength), out nValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 文字を指定分にした場合の書式のデータの長さを返す
        /// </summary>
        /// <param name="sFormat">書式</param>
        /// <param name="nFormPos">書式の参照位置</param>
        /// <param name="nFormatLength">書式の参照長</param>
        /// <param name="nMaxDataLength">データの最大参照長</param>
        /// <param name="sInputValue">データ</param>
        /// <param name="nDataPos">データの参照位置</param>
        /// <returns>参照長</returns>
        private static int GetLength(string sFormat, int nFormPos, int nFormatLength, int nMaxDataLength, string sInputValue, int nDataPos)
        {
            //データが最後まで到達しているか
            if (sInputValue.Length - nDataPos == 1)
            {
                // When exactly one input character remains, the length is 1 without a digit check;
                // GetValue then rejects a non-digit.
                return 1;
            }

            //数字がいくつ連続しているかを参照する
            for (int nIndex = 0; nIndex < nMaxDataLength; nIndex++)
            {
                // Counts digits and spaces from nDataPos. A 0 result, when the first character is
                // neither, makes the caller return null.
                if (sInputValue.Length <= nDataPos + nIndex)
                {
                    return nIndex;
                }
                char c = sInputValue[nDataPos + nIndex];
                if (!Char.IsDigit(c) && c != ' ')
                {
                    return nIndex;
                }
            }
            // Stops at the maximum, so "%YYYY%" with "20245" consumes only "2024" and leaves "5"
            // for the next format element.
            return nMaxDataLength;
        }

        /// <summary>
        /// 曜日情報取得
        /// </summary>
        /// <param name="sInputValue">データ</param>
        /// <param name="nDataPos">データの参照位置</param>
        /// <param name="nLength">データから参照する長さ</param>
        /// <param name="eValue">.NET曜日値</param>
        /// <returns>処理成否</returns>
        /// <remarks>
        /// 日本独自：日月火水木金土 = 0～6
        /// </remarks>
        private static bool GetWeekValue(string sInputValue, int nDataPos, int nLength, out DayOfWeek eValue)
        {
            eValue = DayOfWeek.Sunday;
            if (sInputValue.Length - nDataPos < nLength)
            {
                return false;
            }
            // Only the single characters "0" to "6" map, Sunday through Saturday; anything else
            // returns false.
            switch (sInputValue.Substring(nDataPos, nLength))
            {
                case "0":
                    eValue = DayOfWeek.Sunday;
                    break;
                case "1":
                    eValue = DayOfWeek.Monday;
                    break;
                case "2":
                    eValue = DayOfWeek.Tuesday;
                    break;
                case "3":
                    eValue = DayOfWeek.Wednesday;
                    break;
                case "4":
                    eValue = DayOfWeek.Thursday;
                    break;
                case "5":
                    eValue = DayOfWeek.Friday;
                    break;
                case "6":
                    eValue = DayOfWeek.Saturday;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 指定した情報から空ではないものを適用する。
        /// </summary>
        /// <param name="oNewData">新しく入力された日付情報</param>
        public void Merge(InputTime oNewData)
        {
            // A null argument changes nothing. Only the parts set in oNewData overwrite this
            // instance, and each change goes through the setter and so raises its notification.
            if (oNewData == null)
                return;

            if (oNewData.HasYear)
                this.Year = oNewData.Year;
            if (oNewData.HasMonth)
                this.Month = oNewData.Month;
            if (oNewData.HasDay)
                this.Day = oNewData.Day;
            if (oNewData.HasHour)
                this.Hour = oNewData.Hour;
            if (oNewData.HasMinute)
                this.Minute = oNewData.Minute;
            if (oNewData.HasWeek)
                this.Week = oNewData.Week;
        }
        #endregion
    }
    #endregion
}
