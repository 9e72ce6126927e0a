/*
 * Turns date/time format strings built from percent-delimited tokens such as %YYYY% or %0M% into
 * rendered text, input patterns, masks and size estimates, and keeps a catalog that describes each
 * supported token. GetValue, GetInputWeekValue, AnalyzeDateTimeFormat and GetMaskString all walk
 * the format with the same scan: literal text is copied, each pair of percent signs cuts out one
 * token, and an unmatched percent sign ends the scan. GetValue renders a DateTime and can widen
 * the text through the supplied encoding. AnalyzeDateTimeFormat checks each token against the
 * static DateTimeFormatInfos list, which the static constructor fills once.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// 日付と時間の書式情報
    /// </summary>
    public class DateTimeFormat
    {
        #region "Constパラメータ・メソッド"

        /// <summary>
        /// 日付と時間の書式情報
        /// </summary>
        private class Const
        {
            #region "リソースキーの定義"

            /// <summary>
            /// リソースキー
            /// </summary>
            public struct ResourceKey
            {

                #region "日付と時間書式"

                /// <summary>
                /// 日付と時間書式
                /// </summary>
                public struct DateTimeFormat
                {

                    #region "年"

                    /// <summary>
                    /// 年（西暦）
                    /// </summary>
                    public const string YearFourDigitName = "DateTimeFormat.YearFourDigitName";

                    /// <summary>
                    /// 年（西暦）
                    /// </summary>
                    public const string YearFourDigitExample = "DateTimeFormat.YearFourDigitExample";

                    /// <summary>
                    /// 年（下２桁）
                    /// </summary>
                    public const string YearTwoDigitName = "DateTimeFormat.YearTwoDigitName";

                    /// <summary>
                    /// 年（下２桁）
                    /// </summary>
                    public const string YearTwoDigitExample = "DateTimeFormat.YearTwoDigitExample";


                    /// <summary>
                    /// 年（下２桁右詰）
                    /// </summary>
                    public const string YearTwoDigitRightName = "DateTimeFormat.YearTwoDigitRightName";

                    /// <summary>
                    /// 年（下２桁右詰）
                    /// </summary>
                    public const string YearTwoDigitRightExample = "DateTimeFormat.YearTwoDigitRightExample";

                    /// <summary>
                    /// 年（下１桁）
                    /// </summary>
                    public const string YearOneDigitName = "DateTimeFormat.YearOneDigitName";

                    /// <summary>
                    /// 年（下１桁）
                    /// </summary>
                    public const string YearOneDigitExample = "DateTimeFormat.YearOneDigitExample";

                    /// <summary>
                    /// 年（和暦）
                    /// </summary>
                    public const string JapaneseYearName = "DateTimeFormat.JapaneseYearName";

                    /// <summary>
                    /// 年（和暦）
                    /// </summary>
                    public const string JapaneseYearExample = "DateTimeFormat.JapaneseYearExample";



                    #endregion


                    #region "月"

                    /// <summary>
                    /// 月
                    /// </summary>
                    public const string MonthName =  "DateTimeFormat.MonthName";

                    /// <summary>
                    /// 月
                    /// </summary>
                    public const string MonthExample = "DateTimeFormat.MonthExample";

                    /// <summary>
                    /// 月（２桁）
                    /// </summary>
                    public const string MonthTwoDigitName = "DateTimeFormat.MonthTwoDigitName";

                    /// <summary>
                    /// 月（２桁）
                    /// </summary>
                    public const string MonthTwoDigitExample = "DateTimeFormat.MonthTwoDigitExample";

                    /// <summary>
                    /// 月（２桁右詰）
                    /// </summary>
                    public const string MonthTwoDigitRightName = "DateTimeFormat.MonthTwoDigitRightName";

                    /// <summary>
                    /// 月（２桁右詰）
                    /// </summary>
                    public const string MonthTwoDigitRightExample = "DateTimeFormat.MonthTwoDigitRightExample";

                    /// <summary>
                    /// 月（英名）
                    /// </summary>
                    public const string MonthEnglishName = "DateTimeFormat.MonthEnglishName";

                    /// <summary>
                    /// 月（英名）
                    /// </summary>
                    public const string MonthEnglishExample = "DateTimeFormat.MonthEnglishExample";

                    #endregion


                    #region "日"

                    /// <summary>
                    /// 日
                    /// </summary>
                    public const string DayName = "DateTimeFormat.DayName";

                    /// <summary>
                    /// 日
                    /// </summary>
                    public const string DayExample = "DateTimeFormat.DayExample";

                    /// <summary>
                    /// 日（２桁）
                    /// </summary>
                    public const string DayTwoDigitName = "DateTimeFormat.DayTwoDigitName";

                    /// <summary>
                    /// 日（２桁）
                    /// </summary>
                    public const string DayTwoDigitExample = "DateTimeFormat.DayTwoDigitExample";

                    /// <summary>
                    /// 日（２桁右詰）
                    /// </summary>
                    public const string DayTwoDigitRightName = "DateTimeFormat.DayTwoDigitRightName";

                    /// <summary>
                    /// 日（２桁右詰）
                    /// </summary>
                    public const string DayTwoDigitRightExample = "DateTimeFormat.DayTwoDigitRightExample";

                    #endregion

                    #region "ユリウス日"

                    /// <summary>
                    /// 年通算日（３桁左ゼロ詰め）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitName = "DateTimeFormat.JulianDayOfYearThreeDigitName";

                    /// <summary>
                    /// 年通算日（３桁左ゼロ詰め）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitExample = "DateTimeFormat.JulianDayOfYearThreeDigitExample";

                    /// <summary>
                    /// 年通算日（３桁左詰）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitLeftName = "DateTimeFormat.JulianDayOfYearThreeDigitLeftName";

                    /// <summary>
                    /// 年通算日（３桁左詰）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitLeftExample = "DateTimeFormat.JulianDayOfYearThreeDigitLeftExample";

                    /// <summary>
                    /// 年通算日（３桁右詰）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitRightName = "DateTimeFormat.JulianDayOfYearThreeDigitRightName";

                    /// <summary>
                    /// 年通算日（３桁右詰）
                    /// </summary>
                    public const string JulianDayOfYearThreeDigitRightExample = "DateTimeFormat.JulianDayOfYearThreeDigitRightExample";

                    /// <summary>
                    /// 年通算日（２桁左ゼロ詰め）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitName = "DateTimeFormat.JulianDayOfYearTwoDigitName";

                    /// <summary>
                    /// 年通算日（２桁左ゼロ詰め）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitExample = "DateTimeFormat.JulianDayOfYearTwoDigitExample";

                    /// <summary>
                    /// 年通算日（２桁左詰）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitLeftName = "DateTimeFormat.JulianDayOfYearTwoDigitLeftName";

                    /// <summary>
                    /// 年通算日（２桁左詰）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitLeftExample = "DateTimeFormat.JulianDayOfYearTwoDigitLeftExample";

                    /// <summary>
                    /// 年通算日（２桁右詰）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitRightName = "DateTimeFormat.JulianDayOfYearTwoDigitRightName";

                    /// <summary>
                    /// 年通算日（２桁右詰）
                    /// </summary>
                    public const string JulianDayOfYearTwoDigitRightExample = "DateTimeFormat.JulianDayOfYearTwoDigitRightExample";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroName = "DateTimeFormat.JulianWeekOfYearStartWidhZeroName";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroExample = "DateTimeFormat.JulianWeekOfYearStartWidhZeroExample";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）左詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroLeftName = "DateTimeFormat.JulianWeekOfYearStartWidhZeroLeftName";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）左詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroLeftExample = "DateTimeFormat.JulianWeekOfYearStartWidhZeroLeftExample";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）右詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroRightName = "DateTimeFormat.JulianWeekOfYearStartWidhZeroRightName";

                    /// <summary>
                    /// 年通算週（ゼロ始まり）右詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhZeroRightExample = "DateTimeFormat.JulianWeekOfYearStartWidhZeroRightExample";

                    /// <summary>
                    /// 年通算週（1始まり）
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneName = "DateTimeFormat.JulianWeekOfYearStartWidhOneName";

                    /// <summary>
                    /// 年通算週（1始まり）
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneExample = "DateTimeFormat.JulianWeekOfYearStartWidhOneExample";

                    /// <summary>
                    /// 年通算週（1始まり）左詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneLeftName = "DateTimeFormat.JulianWeekOfYearStartWidhOneLeftName";

                    /// <summary>
                    /// 年通算週（1始まり）左詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneLeftExample = "DateTimeFormat.JulianWeekOfYearStartWidhOneLeftExample";

                    /// <summary>
                    /// 年通算週（1始まり）右詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneRightName = "DateTimeFormat.JulianWeekOfYearStartWidhOneRightName";

                    /// <summary>
                    /// 年通算週（1始まり）右詰め
                    /// </summary>
                    public const string JulianWeekOfYearStartWidhOneRightExample = "DateTimeFormat.JulianWeekOfYearStartWidhOneRightExample";

                    #endregion

                    #region "曜日"

                    /// <summary>
                    /// 曜日（番号）
                    /// </summary>
                    public const string WeekNumericName = "DateTimeFormat.WeekNumericName";

                    /// <summary>
                    /// 曜日（番号）
                    /// </summary>
                    public const string WeekNumericExample = "DateTimeFormat.WeekNumericExample";

                    /// <summary>
                    /// 曜日（日本語）
                    /// </summary>
                    public const string WeekJapaneseName = "DateTimeFormat.WeekJapaneseName";

                    /// <summary>
                    /// 曜日（日本語）
                    /// </summary>
                    public const string WeekJapaneseExample = "DateTimeFormat.WeekJapaneseExample";

                    /// <summary>
                    /// 曜日（英名）
                    /// </summary>
                    public const string WeekEnglishName = "DateTimeFormat.WeekEnglishName";

                    /// <summary>
                    /// 曜日（英名）
                    /// </summary>
                    public const string WeekEnglishExample = "DateTimeFormat.WeekEnglishExample";

                    #endregion


                    #region "時間"

                    /// <summary>
                    /// 時（１２時間表記）
                    /// </summary>
                    public const string Hour12HName = "DateTimeFormat.Hour12HName";

                    /// <summary>
                    /// 時（１２時間表記）
                    /// </summary>
                    public const string Hour12HExample = "DateTimeFormat.Hour12HExample";

                    /// <summary>
                    /// 時（１２時間表記２桁）
                    /// </summary>
                    public const string Hour12HTowDigitName = "DateTimeFormat.Hour12HTowDigitName";

                    /// <summary>
                    /// 時（１２時間表記２桁）
                    /// </summary>
                    public const string Hour12HTowDigitExample = "DateTimeFormat.Hour12HTowDigitExample";

                    /// <summary>
                    /// 時（１２時間表記２桁右詰）
                    /// </summary>
                    public const string Hour12HTowDigitRightName = "DateTimeFormat.Hour12HTowDigitRightName";

                    /// <summary>
                    /// 時（１２時間表記２桁右詰）
                    /// </summary>
                    public const string Hour12HTowDigitRightExample = "DateTimeFormat.Hour12HTowDigitRightExample";

                    /// <summary>
                    /// 時（２４時間表記）
                    /// </summary>
                    public const string Hour24HName = "DateTimeFormat.Hour24HName";

                    /// <summary>
                    /// 時（２４時間表記）
                    /// </summary>
                    public const string Hour24HExample = "DateTimeFormat.Hour24HExample";

                    /// <summary>
                    /// 時（２４時間表記２桁）
                    /// </summary>
                    public const string Hour24HTowDigitName = "DateTimeFormat.Hour24HTowDigitName";

                    /// <summary>
                    /// 時（２４時間表記２桁）
                    /// </summary>
                    public const string Hour24HTowDigitExample = "DateTimeFormat.Hour24HTowDigitExample";

                    /// <summary>
                    /// 時（２４時間表記２桁右詰め）
                    /// </summary>
                    public const string Hour24HTowDigitRightName = "DateTimeFormat.Hour24HTowDigitRightName";

                    /// <summary>
                    /// 時（２４時間表記２桁右詰め）
                    /// </summary>
                    public const string Hour24HTowDigitRightExample = "DateTimeFormat.Hour24HTowDigitRightExample";

                    /// <summary>
                    /// 分
                    /// </summary>
                    public const string MinuteName = "DateTimeFormat.MinuteName";

                    /// <summary>
                    /// 分
                    /// </summary>
                    public const string MinuteExample = "DateTimeFormat.MinuteExample";

                    /// <summary>
                    /// 分２桁
                    /// </summary>
                    public const string MinuteTowDigitName = "DateTimeFormat.MinuteTowDigitName";

                    /// <summary>
                    /// 分２桁
                    /// </summary>
                    public const string MinuteTowDigitExample = "DateTimeFormat.MinuteTowDigitExample";


                    /// <summary>
                    /// 分２桁右詰
                    /// </summary>
                    public const string MinuteTowDigitRightName = "DateTimeFormat.MinuteTowDigitRightName";

                    /// <summary>
                    /// 分２桁右詰
                    /// </summary>
                    public const string MinuteTowDigitRightExample = "DateTimeFormat.MinuteTowDigitRightExample";

                    /// <summary>
                    /// 午前／午後
                    /// </summary>
                    public const string APJapaneseName = "DateTimeFormat.APJapaneseName";

                    /// <summary>
                    /// 午前／午後
                    /// </summary>
                    public const string APJapaneseExample = "DateTimeFormat.APJapaneseExample";

                    /// <summary>
                    /// AM／PM
                    /// </summary>
                    public const string apName = "DateTimeFormat.apName";

                    /// <summary>
                    /// AM／PM
                    /// </summary>
                    public const string apExample = "DateTimeFormat.apExample";

                    #endregion

                    #region "上旬、中旬、下旬"

                    /// <summary>
                    /// 上旬、中旬、下旬
                    /// </summary>
                    public const string SNName = "DateTimeFormat.SNName";

                    /// <summary>
                    /// 上旬、中旬、下旬
                    /// </summary>
                    public const string SNExample = "DateTimeFormat.SNExample";

                    #endregion
                }

                #endregion

            }

            #endregion

        }

        #endregion

        #region "日付と時間の書式"

        /// <summary>
        /// 日付と時間の書式
        /// </summary>
        public static class Formats
        {
            #region "ユリウス日"

            // ハイフンや制御文字を使用しないのは「% ～ %」が指定された文字列を一つの単位としてハンドリングできなくなるため

            /// <summary>
            /// 年通算日（３桁左ゼロ詰め）
            /// </summary>
            public const string JulianDayOfYearThreeDigit = "%03JD%";

            /// <summary>
            /// 年通算日（３桁左詰）
            /// </summary>
            public const string JulianDayOfYearThreeDigitLeft = "%3JD%";

            /// <summary>
            /// 年通算日（３桁右詰）
            /// </summary>
            public const string JulianDayOfYearThreeDigitRight = "%_3JD%";

            /// <summary>
            /// 年通算日（２桁左ゼロ詰め）
            /// </summary>
            public const string JulianDayOfYearTwoDigit = "%02JD%";

            /// <summary>
            /// 年通算日（２桁左詰）
            /// </summary>
            public const string JulianDayOfYearTwoDigitLeft = "%2JD%";

            /// <summary>
            /// 年通算日（２桁右詰）
            /// </summary>
            public const string JulianDayOfYearTwoDigitRight = "%_2JD%";


            /// <summary>
            /// 年通算週（ゼロ始まり）
            /// </summary>
            public const string JulianWeekOfYearStartWidhZero = "%0JW%";

            /// <summary>
            /// 年通算週（ゼロ始まり）左詰
            /// </summary>
            public const string JulianWeekOfYearStartWidhZeroLeft = "%JW%";

            /// <summary>
            /// 年通算週（ゼロ始まり）右詰
            /// </summary>
            public const string JulianWeekOfYearStartWidhZeroRight = "%_JW%";

            /// <summary>
            /// 年通算週（１始まり）
            /// </summary>
            public const string JulianWeekOfYearStartWidhOne = "%0jw%";

            /// <summary>
            /// 年通算週（１始まり）左詰
            /// </summary>
            public const string JulianWeekOfYearStartWidhOneLeft = "%jw%";

            /// <summary>
            /// 年通算週（１始まり）右詰
            /// </summary>
            public const string JulianWeekOfYearStartWidhOneRight = "%_jw%";

            #endregion
        }

        #endregion

        /// <summary>
        /// 日付時間書式クラスのプロパティのリスト
        /// </summary>
        public static System.Collections.Generic.List<DateTimeFormat> DateTimeFormatInfos{get;set;}

        /// <summary>
        /// Runs once, before any static member of the class is first used, so DateTimeFormatInfos
        /// is already filled when AnalyzeDateTimeFormat searches it. The property has a public
        /// setter, so callers can replace the list later, and the analysis then uses whatever list
        /// is in place at that moment.
        /// </summary>
        static DateTimeFormat()
        {
            #region "書式情報の初期化"
            // One entry per token that GetValue renders. Format must equal the token text exactly,
            // including both percent signs, because AnalyzeDateTimeFormat matches entries with
            // Equals on that string. Each Length equals the count AnalyzeDateTimeFormat adds to
            // nMaxLength for the same token. CanInput is true for exactly the tokens that
            // GetMaskString turns into 9s: the four-digit, two-digit and right-aligned years, the
            // three numeric month forms, the three numeric day forms, %W%, the three 24-hour forms
            // and the three minute forms. A new token therefore needs matching cases in GetValue,
            // the analysis switch and, if it is input-capable, the mask switch.
            DateTimeFormatInfos = new System.Collections.Generic.List<DateTimeFormat>()
            {
                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_FOUR_DIGIT,
                                     Format = "%YYYY%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_FOUR_DIGIT_EXAMPLE,
                                     Length = 4,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_TWO_DIGIT,
                                     Format = "%YY%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_TWO_DIGIT_RIGHT,
                                     Format = "%_Y%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_ONE_DIGIT,
                                     Format = "%Y%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_YEAR_ONE_DIGIT_EXAMPLE,
                                     Length = 1,
                                     CanInput = false,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JAPANESE_YEAR,
                                     Format = "%XX%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JAPANESE_YEAR_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH,
                                     Format = "%MM%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_TWO_DIGIT,
                                     Format = "%0M%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_TWO_DIGIT_RIGHT,
                                     Format = "%_M%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_ENGLISH,
                                     Format = "%MMM%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MONTH_ENGLISH_EXAMPLE,
                                     Length = 3,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY,
                                     Format = "%DD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY_TWO_DIGIT,
                                     Format = "%0D%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY_TWO_DIGIT_RIGHT,
                                     Format = "%_D%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_DAY_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT,
                                     Format = "%03JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_EXAMPLE,
                                     Length = 3,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_LEFT,
                                     Format = "%3JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_LEFT_EXAMPLE,
                                     Length = 3,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_RIGHT,
                                     Format = "%_3JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_RIGHT_EXAMPLE,
                                     Length = 3,
                                     CanInput = false,
                                     CanDefaultValue = false},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT,
                                     Format = "%02JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_LEFT,
                                     Format = "%2JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_LEFT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_RIGHT,
                                     Format = "%_2JD%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO,
                                     Format = "%0JW%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO_LEFT,
                                     Format = "%JW%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO_LEFT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO_RIGHT,
                                     Format = "%_JW%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ZERO_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},
                 
                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE,
                                     Format = "%0jw%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE_LEFT,
                                     Format = "%jw%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE_LEFT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE_RIGHT,
                                     Format = "%_jw%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_JULIAN_WEEK_ONE_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},                                

                new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_NUMERIC,
                                     Format = "%W%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_NUMERIC_EXAMPLE,
                                     Length = 1,
                                     CanInput = true,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_JAPANESE,
                                     Format = "%WW%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_JAPANESE_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_ENGLISH,
                                     Format = "%ww%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_WEEK_ENGLISH_EXAMPLE,
                                     Length = 3,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H,
                                     Format = "%HH%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H_TWO_DIGIT,
                                     Format = "%0H%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H_TWO_DIGIT_RIGHT,
                                     Format = "%_H%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_12H_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H,
                                     Format = "%2H%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H_TWO_DIGIT,
                                     Format = "%02H%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H_TWO_DIGIT_RIGHT,
                                     Format = "%_2H%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_HOUR_24H_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE,
                                     Format = "%FF%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE_TWO_DIGIT,
                                     Format = "%0F%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE_TWO_DIGIT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},


                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE_TWO_DIGIT_RIGHT,
                                     Format = "%_F%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_MINUTE_TWO_DIGIT_RIGHT_EXAMPLE,
                                     Length = 2,
                                     CanInput = true,
                                     CanDefaultValue = true},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_AP_JAPANESE,
                                     Format = "%AP%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_AP_JAPANESE_EXAMPLE,
                                     Length = 4,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_AP_ENGLISH,
                                     Format = "%ap%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_AP_ENGLISH_EXAMPLE,
                                     Length = 2,
                                     CanInput = false,
                                     CanDefaultValue = false},

                 new DateTimeFormat(){Name = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_UPPER_MIDDLE_LOWER,
                                     Format = "%SN%",
                                     Example = TELRIVIA.MLV5.Common.Direct.ResourceStrings.STRING_DATETIME_UPPER_MIDDLE_LOWER_EXAMPLE,
                                     Length = 4,
                                     CanInput = false,
                                     CanDefaultValue = false}

                 

                    };

            #endregion
        }

        #region "日時文字列取得"

        /// <summary>
        /// 日付書式に従い、日時を文字列に分解して返します。
        /// </summary>
        /// <param name="sFormat">日付書式</param>
        /// <param name="oDateTime">日時</param>
        /// <param name="oEncoding">MLで定義された文字エンコーディングのクラスのインスタンス。</param>
        /// <param name="bIsConvertWide">結果を三鷹フォントの全角文字列へ変換をするか否か</param>
        /// <returns>変換された文字列</returns>
        /// <remarks>
        /// <list type="table">
        ///   <listheader>
        ///     <term>日付書式文字列を以下に定義しています。</term>
        ///   </listheader>
        ///   <item>
        ///     <term>%YYYY%</term>
        ///     <description>年   データマトリクス（西暦下4桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%YY%</term>
        ///     <description>年   データマトリクス（西暦下2桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%Y%</term>
        ///     <description>年    データマトリクス（下１桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%XX%</term>
        ///     <description>年    データマトリクス（和暦２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%MM%</term>
        ///     <description>月  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0M%</term>
        ///     <description>月  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%MMM%</term>
        ///     <description>月  データマトリクス（３桁英名）</description>
        ///   </item>
        ///   <item>
        ///     <term>%DD%</term>
        ///     <description>日   データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0D%</term>
        ///     <description>日   データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0JW%</term>
        ///     <description>年通算週  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%JW%</term>
        ///     <description>年通算週  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0jw%</term>
        ///     <description>年通算週  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%jw%</term>
        ///     <description>年通算週  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%W%</term>
        ///     <description>曜日  データマトリクス（１桁数字）</description>
        ///   </item>
        ///   <item>
        ///     <term>%WW%</term>
        ///     <description>曜日  データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%ww%</term>
        ///     <description>曜日  データマトリクス（３桁英名）</description>
        ///   </item>
        ///   <item>
        ///     <term>%HH%</term>
        ///     <description>時   データマトリクス（１２時間表記２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0H%</term>
        ///     <description>時   データマトリクス（１２時間表記２桁０詰め）</description>
        ///   </item>
        ///   <item>
        ///     <term>%2H%</term>
        ///     <description>時   データマトリクス（２４時間表記２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%02H%</term>
        ///     <description>時   データマトリクス（２４時間表記２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%FF%</term>
        ///     <description>分   データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%0F%</term>
        ///     <description>分   データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%AP%</term>
        ///     <description>午前／午後  データマトリクス（４桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%ap%</term>
        ///     <description>am／pm   データマトリクス（２桁）</description>
        ///   </item>
        ///   <item>
        ///     <term>%SN%</term>
        ///     <description>上旬／中旬／下旬 データマトリクス（４桁）</description>
        /// </item>
        /// </list>
        /// </remarks>
        public static string GetValue(string sFormat, System.DateTime oDateTime, MLEncoding oEncoding, bool bIsConvertWide)
        {
            // A null or empty format returns an empty string before oDateTime or oEncoding is
            // used.
            if (string.IsNullOrEmpty(sFormat))
            {
                return string.Empty;
            }

            // 結果を格納するバッファ
            System.Text.StringBuilder oResultBuffer = new System.Text.StringBuilder();
            // Fixed English three-letter month names, indexed by Month - 1 so that January is 0.
            // Because they are fixed here, %MMM% gives the same text whatever the current culture
            // is.
            string[] sMonthsWorkBuffer = new string[] 
            {
                "Jan",
                "Feb",
                "Mar",
                "Apr",
                "May",
                "Jun",
                "Jul",
                "Aug",
                "Sep",
                "Oct",
                "Nov",
                "Dec"
            };

            // Position just past the last consumed character. Each pass of the loop moves it to
            // one past a closing percent sign, so it only grows and the loop always ends.
            int nFormatCharacterIndex = 0;

            // Each pass handles one token: it copies any literal text before the next percent
            // sign, then reads up to the following percent sign. Worked example: in "50% %YYYY%"
            // the literal percent pairs with the next one, so "% %" is copied as an unknown token.
            // Then "YYYY" is copied as plain text, and the final lone "%" is copied by the
            // unmatched branch, giving "50% YYYY%".
            while (true)
            {
                // 書式中の有効な文字列の開始位置の検索
                int nFormatStartIndex = sFormat.IndexOf("%", nFormatCharacterIndex);
                // IndexOf returns -1 when no percent sign remains. When the previous token ended
                // the string, nFormatCharacterIndex equals sFormat.Length, which IndexOf accepts
                // and answers with -1.
                if ((nFormatStartIndex == -1) || (nFormatStartIndex >= sFormat.Length))
                {
                    // 書式中の有効な文字列が見つからない、書式中にすべて処理した。
                    if ((sFormat.Length - nFormatCharacterIndex) > 0)
                    {
                        // Copies the remaining literal tail unchanged. When the format ends with a
                        // token, the length check above is zero and nothing is added.
                        oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, sFormat.Length - nFormatCharacterIndex));
                    }
                    break;
                }

                // Text between the previous token and this percent sign, such as the slashes in
                // "%YYYY%/%0M%", is copied unchanged and is never widened, even when
                // bIsConvertWide is true.
                if (nFormatStartIndex > nFormatCharacterIndex)
                {
                    // 記号は書式中の文字列をそのまま
                    oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, nFormatStartIndex - nFormatCharacterIndex));
                }

                // 書式中の有効な文字列の終了位置の検索
                int nFormatEndIndex = sFormat.IndexOf("%", nFormatStartIndex + 1);

                // 書式中に開始記号に対応した終端記号が存在しない。
                if (nFormatEndIndex == -1)
                {
                    // 書式中の有効な文字列が見つからない、書式中にすべて処理した。
                    if ((sFormat.Length - nFormatStartIndex) > 0)
                    {
                        // An opening percent sign with no partner is copied together with
                        // everything after it, so "%YYYY" comes out exactly as written.
                        oResultBuffer.Append(sFormat.Substring(nFormatStartIndex, sFormat.Length - nFormatStartIndex));
                    }

                    break;
                }

                // 記号に囲まれた有効な書式を切り出す。
                string sType = sFormat.Substring(nFormatStartIndex, nFormatEndIndex - nFormatStartIndex + 1);

                // 有効な書式のとき
                switch (sType)
                {
                    case "%YYYY%":
                        // "yyyy" pads to at least four digits, so the year 2008 gives "2008" and
                        // the year 5 gives "0005".
                        string sYearFourDigit = oDateTime.ToString("yyyy");
                        // Widening is applied to each token after it has been formatted, so it
                        // covers only generated text and never the literal separators. Each
                        // numeric and English case below repeats this pattern through
                        // ConvertWideString on the supplied encoding, so oEncoding is needed
                        // whenever bIsConvertWide is true.
                        if (bIsConvertWide)
                        {
                            sYearFourDigit = oEncoding.ConvertWideString(sYearFourDigit);
                        }
                        oResultBuffer.Append(sYearFourDigit);
                        break;

                    case "%YY%":
                        // "yy" keeps the last two digits with a leading zero: 2008 gives "08" and
                        // 2010 gives "10".
                        string sYearTwoDigit = oDateTime.ToString("yy");
                        if (bIsConvertWide)
                        {
                            sYearTwoDigit = oEncoding.ConvertWideString(sYearTwoDigit);
                        }
                        oResultBuffer.Append(sYearTwoDigit);
                        break;

                    case "%_Y%":
                        // "%y" is the single custom specifier y; the percent sign stops .NET from
                        // reading it as a standard format. It gives the last two digits with no
                        // leading zero. The {0, 2} alignment then pads on the left with a space,
                        // so 2005 gives " 5" and 2015 gives "15".
                        string sYearTwoDigitRight = string.Format("{0, 2}", oDateTime.ToString("%y"));
                        if (bIsConvertWide)
                        {
                            sYearTwoDigitRight = oEncoding.ConvertWideString(sYearTwoDigitRight);
                        }
                        oResultBuffer.Append(sYearTwoDigitRight);
                        break;

                    case "%Y%":
                        // Only the last digit of the Gregorian year is kept: 2008 % 10 = 8 and
                        // 2010 % 10 = 0. The year is always positive, so the result is always a
                        // single digit and needs no padding.
                        int nYear1Digit = oDateTime.Year % 10;
                        string sYearOneDigit = nYear1Digit.ToString();
                        if (bIsConvertWide)
                        {
                            sYearOneDigit = oEncoding.ConvertWideString(sYearOneDigit);
                        }
                        oResultBuffer.Append(sYearOneDigit);
                        break;

                    case "%XX%":
                        // Gives the year within the current Japanese era with no padding, so the
                        // first year of an era gives "1" and a later year gives, for example,
                        // "20". For dates outside the calendar's supported range, GetYear throws
                        // ArgumentOutOfRangeException, and this method does not catch it.
                        System.Globalization.JapaneseCalendar oJapaneseCulture = new System.Globalization.JapaneseCalendar();
                        int nJapaneseYear = oJapaneseCulture.GetYear(oDateTime);
                        string sJapaneseYear = nJapaneseYear.ToString();
                        if (bIsConvertWide)
                        {
                            sJapaneseYear = oEncoding.ConvertWideString(sJapaneseYear);
                        }
                        oResultBuffer.Append(sJapaneseYear);
                        break;

                    case "%MM%":
                        // "%M" is the single custom specifier M, the month with no leading zero:
                        // March gives "3" and November gives "11".
                        string sMonth = oDateTime.ToString("%M");
                        if (bIsConvertWide)
                        {
                            sMonth = oEncoding.ConvertWideString(sMonth);
                        }
                        oResultBuffer.Append(sMonth);
                        break;

                    case "%0M%":
                        // Always two digits: March gives "03".
                        string sMonthTwoDigit = oDateTime.ToString("MM");
                        if (bIsConvertWide)
                        {
                            sMonthTwoDigit = oEncoding.ConvertWideString(sMonthTwoDigit);
                        }
                        oResultBuffer.Append(sMonthTwoDigit);
                        break;

                    case "%_M%":
                        // The unpadded month right-aligned in two characters: March gives " 3" and
                        // November gives "11".
                        string sMonthRight = string.Format("{0, 2}", oDateTime.ToString("%M"));
                        if (bIsConvertWide)
                        {
                            sMonthRight = oEncoding.ConvertWideString(sMonthRight);
                        }
                        oResultBuffer.Append(sMonthRight);
                        break;

                    case "%MMM%":
                        // Month runs from 1 to 12, so Month - 1 always falls inside the array;
                        // March gives "Mar".
                        string sMonthEnglish = sMonthsWorkBuffer[oDateTime.Month - 1];
                        if (bIsConvertWide)
                        {
                            sMonthEnglish = oEncoding.ConvertWideString(sMonthEnglish);
                        }
                        oResultBuffer.Append(sMonthEnglish);

                        break;

                    case "%DD%":
                        // The day with no leading zero: the 7th gives "7" and the 17th gives "17".
                        string sDay = oDateTime.ToString("%d");
                        if (bIsConvertWide)
                        {
                            sDay = oEncoding.ConvertWideString(sDay);
                        }
                        oResultBuffer.Append(sDay);
                        break;

                    case "%0D%":
                        // Two-digit day: the 7th gives "07".
                        string sDayTwoDigit = oDateTime.ToString("dd");
                        if (bIsConvertWide)
                        {
                            sDayTwoDigit = oEncoding.ConvertWideString(sDayTwoDigit);
                        }
                        oResultBuffer.Append(sDayTwoDigit);
                        break;

                    case "%_D%":
                        // The day right-aligned with a space: the 7th gives " 7" and the 17th
                        // gives "17".
                        string sDayRight = string.Format("{0, 2}", oDateTime.ToString("%d"));
                        if (bIsConvertWide)
                        {
                            sDayRight = oEncoding.ConvertWideString(sDayRight);
                        }
                        oResultBuffer.Append(sDayRight);
                        break;

                    // The three-digit day-of-year cases differ only in the composite format handed
                    // to GetJulianDayOfYearValue. For day 77, "{0:D3}" gives "077", "{0}" gives
                    // "77" and "{0, 3}" gives " 77". These cases call RightB on oEncoding whether
                    // or not bIsConvertWide is set, so oEncoding must be present whenever a
                    // day-of-year token appears.
                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigit:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0:D3}", 3, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigitLeft:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0}", 3, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigitRight:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0, 3}", 3, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    // The two-digit variants pass nDigit 2, so the day of year is first reduced
                    // modulo 100. Day 177 becomes 77. Day 5 becomes "05", "5" or " 5" with the
                    // three formats.
                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigit:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0:D2}", 2, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigitLeft:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0}", 2, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigitRight:
                        oResultBuffer.Append(GetJulianDayOfYearValue("{0, 2}", 2, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    // The week-of-year cases pass nStartWith 0 for the upper-case tokens and 1 for
                    // the lower-case ones. For the first week of a year, %0JW% gives "00" and
                    // %0jw% gives "01". Here the encoding is used only when widening.
                    case "%0JW%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0:D2}", 0, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case "%JW%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0}", 0, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case "%_JW%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0, 2}", 0, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    // The same three layouts as the upper-case tokens, shifted up by one: a week
                    // index of 0 becomes "01", "1" or " 1".
                    case "%0jw%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0:D2}", 1, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case "%jw%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0}", 1, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case "%_jw%":
                        oResultBuffer.Append(GetJulianWeekOfYearValue("{0, 2}", 1, oDateTime, oEncoding, bIsConvertWide));
                        break;

                    case "%W%":
                        // Sunday maps to 0 and Saturday to 6, the same numbering as the DayOfWeek
                        // enum values. Each branch builds its own one-character digit and widens
                        // it if asked.
                        switch (oDateTime.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                string sWeekNumericSun = "0";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericSun = oEncoding.ConvertWideString(sWeekNumericSun);
                                }
                                oResultBuffer.Append(sWeekNumericSun);
                                break;

                            case DayOfWeek.Monday:
                                string sWeekNumericMon = "1";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericMon = oEncoding.ConvertWideString(sWeekNumericMon);
                                }
                                oResultBuffer.Append(sWeekNumericMon);
                                break;

                            case DayOfWeek.Tuesday:
                                string sWeekNumericTue = "2";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericTue = oEncoding.ConvertWideString(sWeekNumericTue);
                                }
                                oResultBuffer.Append(sWeekNumericTue);
                                break;

                            case DayOfWeek.Wednesday:
                                string sWeekNumericThe = "3";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericThe = oEncoding.ConvertWideString(sWeekNumericThe);
                                }
                                oResultBuffer.Append(sWeekNumericThe);
                                break;

                            case DayOfWeek.Thursday:
                                string sWeekNumericWed = "4";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericWed = oEncoding.ConvertWideString(sWeekNumericWed);
                                }
                                oResultBuffer.Append(sWeekNumericWed);
                                break;

                            case DayOfWeek.Friday:
                                string sWeekNumericFri = "5";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericFri = oEncoding.ConvertWideString(sWeekNumericFri);
                                }
                                oResultBuffer.Append(sWeekNumericFri);
                                break;

                            case DayOfWeek.Saturday:
                                string sWeekNumericSat = "6";
                                if (bIsConvertWide)
                                {
                                    sWeekNumericSat = oEncoding.ConvertWideString(sWeekNumericSat);
                                }
                                oResultBuffer.Append(sWeekNumericSat);
                                break;
                        }

                        // Every DayOfWeek value has a branch, so exactly one digit is appended for
                        // %W%.
                        break;

                    case "%WW%":
                        // The Japanese day names are appended as they are and never passed to
                        // ConvertWideString, even when bIsConvertWide is true. They are CJK
                        // characters, not ASCII.
                        switch (oDateTime.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                oResultBuffer.Append("日");
                                break;
                            case DayOfWeek.Monday:
                                oResultBuffer.Append("月");
                                break;
                            case DayOfWeek.Tuesday:
                                oResultBuffer.Append("火");
                                break;
                            case DayOfWeek.Wednesday:
                                oResultBuffer.Append("水");
                                break;
                            case DayOfWeek.Thursday:
                                oResultBuffer.Append("木");
                                break;
                            case DayOfWeek.Friday:
                                oResultBuffer.Append("金");
                                break;
                            case DayOfWeek.Saturday:
                                oResultBuffer.Append("土");
                                break;
                        }

                        break;

                    case "%ww%":
                        // Fixed English three-letter day names that do not depend on culture. Like
                        // the numeric fields, they are widened when bIsConvertWide is set.
                        switch (oDateTime.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                string sWeekEnglishSun = "Sun";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishSun = oEncoding.ConvertWideString(sWeekEnglishSun);
                                }
                                oResultBuffer.Append(sWeekEnglishSun);
                                break;

                            case DayOfWeek.Monday:
                                string sWeekEnglishMon = "Mon";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishMon = oEncoding.ConvertWideString(sWeekEnglishMon);
                                }
                                oResultBuffer.Append(sWeekEnglishMon);
                                break;

                            case DayOfWeek.Tuesday:
                                string sWeekEnglishTue = "Tue";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishTue = oEncoding.ConvertWideString(sWeekEnglishTue);
                                }
                                oResultBuffer.Append(sWeekEnglishTue);
                                break;

                            case DayOfWeek.Wednesday:
                                string sWeekEnglishThe = "Wed";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishThe = oEncoding.ConvertWideString(sWeekEnglishThe);
                                }
                                oResultBuffer.Append(sWeekEnglishThe);
                                break;

                            case DayOfWeek.Thursday:
                                string sWeekEnglishWed = "Thu";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishWed = oEncoding.ConvertWideString(sWeekEnglishWed);
                                }
                                oResultBuffer.Append(sWeekEnglishWed);
                                break;

                            case DayOfWeek.Friday:
                                string sWeekEnglishFri = "Fri";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishFri = oEncoding.ConvertWideString(sWeekEnglishFri);
                                }
                                oResultBuffer.Append(sWeekEnglishFri);
                                break;

                            case DayOfWeek.Saturday:
                                string sWeekEnglishSat = "Sat";
                                if (bIsConvertWide)
                                {
                                    sWeekEnglishSat = oEncoding.ConvertWideString(sWeekEnglishSat);
                                }
                                oResultBuffer.Append(sWeekEnglishSat);
                                break;
                        }

                        break;

                    case "%HH%":
                        // "%h" is the 12-hour clock with no leading zero: 00:30 gives "12", 13:05
                        // gives "1" and 11:00 gives "11".
                        string sHour12 = oDateTime.ToString("%h");
                        if (bIsConvertWide)
                        {
                            sHour12 = oEncoding.ConvertWideString(sHour12);
                        }
                        oResultBuffer.Append(sHour12);
                        break;

                    case "%0H%":
                        // "hh" is the 12-hour clock with two digits: 13:05 gives "01" and midnight
                        // gives "12".
                        string sHour12TwoDigit = oDateTime.ToString("hh");
                        if (bIsConvertWide)
                        {
                            sHour12TwoDigit = oEncoding.ConvertWideString(sHour12TwoDigit);
                        }
                        oResultBuffer.Append(sHour12TwoDigit);
                        break;

                    case "%_H%":
                        // The unpadded 12-hour value right-aligned in two characters: 13:05 gives
                        // " 1" and 23:00 gives "11".
                        string sHour12Right = string.Format("{0, 2}", oDateTime.ToString("%h"));
                        if (bIsConvertWide)
                        {
                            sHour12Right = oEncoding.ConvertWideString(sHour12Right);
                        }
                        oResultBuffer.Append(sHour12Right);
                        break;

                    case "%2H%":
                        // The 24-hour clock with no leading zero: 09:00 gives "9" and 00:30 gives
                        // "0".
                        string sHour24 = oDateTime.ToString("%H");
                        if (bIsConvertWide)
                        {
                            sHour24 = oEncoding.ConvertWideString(sHour24);
                        }
                        oResultBuffer.Append(sHour24);
                        break;

                    case "%02H%":
                        // "HH" is always two digits: 09:00 gives "09".
                        string sHour24TwoDigit = oDateTime.ToString("HH");
                        if (bIsConvertWide)
                        {
                            sHour24TwoDigit = oEncoding.ConvertWideString(sHour24TwoDigit);
                        }
                        oResultBuffer.Append(sHour24TwoDigit);
                        break;

                    case "%_2H%":
                        // The unpadded 24-hour value right-aligned: 09:00 gives " 9" and 21:00
                        // gives "21".
                        string sHour24TwoRight = string.Format("{0, 2}", oDateTime.ToString("%H"));
                        if (bIsConvertWide)
                        {
                            sHour24TwoRight = oEncoding.ConvertWideString(sHour24TwoRight);
                        }
                        oResultBuffer.Append(sHour24TwoRight);
                        break;

                    case "%FF%":
                        // The lower-case m is minutes, while upper-case M would be the month. "%m"
                        // has no leading zero, so 10:05 gives "5".
                        string sMinute = oDateTime.ToString("%m");
                        if (bIsConvertWide)
                        {
                            sMinute = oEncoding.ConvertWideString(sMinute);
                        }
                        oResultBuffer.Append(sMinute);
                        break;

                    case "%0F%":
                        // Two-digit minutes: 10:05 gives "05".
                        string sMinuteTwoDigit = oDateTime.ToString("mm");
                        if (bIsConvertWide)
                        {
                            sMinuteTwoDigit = oEncoding.ConvertWideString(sMinuteTwoDigit);
                        }
                        oResultBuffer.Append(sMinuteTwoDigit);
                        break;

                    case "%_F%":
                        // The unpadded minutes right-aligned: 10:05 gives " 5".
                        string sMinuteTwoRight = string.Format("{0, 2}", oDateTime.ToString("%m"));
                        if (bIsConvertWide)
                        {
                            sMinuteTwoRight = oEncoding.ConvertWideString(sMinuteTwoRight);
                        }
                        oResultBuffer.Append(sMinuteTwoRight);
                        break;

                    case "%AP%":
                        // Noon and later count as afternoon: 12:00 to 23:59 append 午後 and 00:00 to
                        // 11:59 append 午前. Like the Japanese day names, these are never widened.
                        if (oDateTime.Hour >= 12)
                        {
                            oResultBuffer.Append("午後");
                        }
                        else
                        {
                            oResultBuffer.Append("午前");
                        }
                        break;
                    case "%ap%":
                        // Uses the same noon split as %AP%, but with the fixed strings "AM" and
                        // "PM", which are widened when bIsConvertWide is set.
                        if (oDateTime.Hour >= 12)
                        {
                            string sAPEnglishPM = "PM";
                            if (bIsConvertWide)
                            {
                                sAPEnglishPM = oEncoding.ConvertWideString(sAPEnglishPM);
                            }
                            oResultBuffer.Append(sAPEnglishPM);
                        }
                        else
                        {
                            string sAPEnglishAM = "AM";
                            if (bIsConvertWide)
                            {
                                sAPEnglishAM = oEncoding.ConvertWideString(sAPEnglishAM);
                            }
                            oResultBuffer.Append(sAPEnglishAM);
                        }
                        break;
                    case "%SN%":
                        // Splits the month into three parts by day number: days 1 to 10, days 11
                        // to 20, and day 21 to the end of the month. The last part therefore
                        // covers 8 to 11 days, depending on the month length. The Japanese text is
                        // appended without widening.
                        if (oDateTime.Day <= 10)
                        {
                            oResultBuffer.Append("上旬");
                        }
                        else if (oDateTime.Day <= 20)
                        {
                            oResultBuffer.Append("中旬");
                        }
                        else
                        {
                            oResultBuffer.Append("下旬");
                        }
                        break;
                    default:
                        // Unrecognized tokens, including a pair of adjacent percent signs "%%",
                        // are copied together with both percent signs. A misspelled token such as
                        // %YYY% therefore appears verbatim in the output, and "%%" does not act as
                        // an escape.
                        oResultBuffer.Append(sType);
                        break;
                }

                // 次の検索位置をセット
                nFormatCharacterIndex = nFormatEndIndex + 1;
            }

            // Worked example: "%YYYY%/%0M%/%0D%" with 2008-03-17 and no widening gives
            // "2008/03/17".
            return oResultBuffer.ToString();
        }
        #endregion

        #region "入力用書式の取得"

        /// <summary>
        /// 入力用の書式文字列を求める
        /// </summary>
        /// <param name="sFormat">書式</param>
        /// <param name="eWeek">状態データ</param>
        /// <returns>入力用の書式</returns>
        public static string GetInputWeekValue(string sFormat, System.DayOfWeek eWeek)
        {
            // The same early exit as GetValue: a null or empty format gives an empty string.
            if (string.IsNullOrEmpty(sFormat))
            {
                return string.Empty;
            }


            // 結果を格納するバッファ
            System.Text.StringBuilder oResultBuffer = new System.Text.StringBuilder();
            // Uses the same percent-pair scan as GetValue, but only %W% is replaced. Every other
            // token, known or not, is copied back with its percent signs, so the result is still a
            // format string for the remaining fields.
            int nFormatCharacterIndex = 0;

            while (true)
            {
                // 書式中の有効な文字列の開始位置の検索
                int nFormatStartIndex = sFormat.IndexOf("%", nFormatCharacterIndex);
                if ((nFormatStartIndex == -1) || (nFormatStartIndex >= sFormat.Length))
                {
                    // 書式中の有効な文字列が見つからない、書式中にすべて処理した。
                    if ((sFormat.Length - nFormatCharacterIndex) > 0)
                    {
                        oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, sFormat.Length - nFormatCharacterIndex));
                    }
                    break;
                }

                if (nFormatStartIndex > nFormatCharacterIndex)
                {
                    // 記号は書式中の文字列をそのまま
                    oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, nFormatStartIndex - nFormatCharacterIndex));
                }

                // 書式中の有効な文字列の終了位置の検索
                int nFormatEndIndex = sFormat.IndexOf("%", nFormatStartIndex + 1);

                // 書式中に開始記号に対応した終端記号が存在しない。
                if (nFormatEndIndex == -1)
                {
                    // 書式中の有効な文字列が見つからない、書式中にすべて処理した。
                    if ((sFormat.Length - nFormatStartIndex) > 0)
                    {
                        oResultBuffer.Append(sFormat.Substring(nFormatStartIndex, sFormat.Length - nFormatStartIndex));
                    }

                    break;
                }

                // 記号に囲まれた有効な書式を切り出す。
                string sType = sFormat.Substring(nFormatStartIndex, nFormatEndIndex - nFormatStartIndex + 1);

                // 有効な書式のとき
                switch (sType)
                {
                    // Fills only the weekday digit from eWeek, with the same Sunday 0 to Saturday
                    // 6 numbering as GetValue. No widening is done, because the method takes no
                    // encoding. Example: "%YYYY%/%W%" with Tuesday becomes "%YYYY%/2".
                    case "%W%":
                        switch (eWeek)
                        {
                            case DayOfWeek.Sunday:
                                oResultBuffer.Append("0");
                                break;

                            case DayOfWeek.Monday:
                                oResultBuffer.Append("1");
                                break;

                            case DayOfWeek.Tuesday:
                                oResultBuffer.Append("2");
                                break;

                            case DayOfWeek.Wednesday:
                                oResultBuffer.Append("3");
                                break;

                            case DayOfWeek.Thursday:
                                oResultBuffer.Append("4");
                                break;

                            case DayOfWeek.Friday:
                                oResultBuffer.Append("5");
                                break;

                            case DayOfWeek.Saturday:
                                oResultBuffer.Append("6");
                                break;
                        }
                        break;
                    default:
                        // Because the token is copied unchanged, a later GetValue call on the
                        // result can still expand it.
                        oResultBuffer.Append(sType);
                        break;
                }

                // 次の検索位置をセット
                nFormatCharacterIndex = nFormatEndIndex + 1;
            }

            return oResultBuffer.ToString();
        }
        #endregion

        #region "日付書式分析"

        /// <summary>
        /// 日付書式を分析します。
        /// </summary>
        /// <param name="sFormat">日付書式</param>
        /// <param name="sCodePageName">コードページ名</param>
        /// <param name="nCount">書式数</param>
        /// <param name="bYear">年使用</param>
        /// <param name="bMonth">月使用</param>
        /// <param name="bDay">日使用</param>
        /// <param name="bHour">時使用</param>
        /// <param name="bMinute">分使用</param>
        /// <param name="bWeek">週使用</param>
        /// <param name="bOther">それ以外の文字使用</param>
        /// <param name="nMaxLength">制限最大桁数</param>
        /// <param name="nMaxMultiByteLength">最大バイト数</param>
        /// <param name="bCanInput">入力設定が可能か</param>
        public static bool AnalyzeDateTimeFormat(string sFormat, string sCodePageName, out int nCount, out bool bYear, out bool bMonth, out bool bDay, out bool bHour, out bool bMinute, out bool bWeek, out bool bOther, out int nMaxLength, out int nMaxMultiByteLength, out bool bCanInput)
        {
            // Every out parameter is assigned before the first return, so callers get zeros and
            // false flags even for an empty format. bCanInput starts true, and nothing in the
            // method sets it back to true once it has been cleared.
            nCount = 0;
            bYear = false;
            bMonth = false;
            bDay = false;
            bHour = false;
            bMinute = false;
            bWeek = false;
            bOther = false;
            nMaxLength = 0;
            nMaxMultiByteLength = 0;
            bCanInput = true;
            // bZens records that a token with no case in the switch was seen. It affects only the
            // return value, which becomes false after the scan.
            bool bZens = false;

            if (string.IsNullOrEmpty(sFormat))
            {
                // A null or empty format returns false and leaves the outputs at the defaults set
                // above.
                return false;
            }

            // Builds the encoding from sCodePageName on every call. Here it is used only for the
            // byte-length measurements done with LenB.
            MLEncoding oEncoding = new MLEncoding(sCodePageName);

            // The byte length of one full-width zero in this encoding. Each digit-producing token
            // adds this value times its character count to nMaxMultiByteLength, so the byte
            // estimate assumes widened output. Worked example: if LenB returns 2, %YYYY% adds 4 to
            // nMaxLength and 8 to nMaxMultiByteLength.
            int n1CharByteSize = oEncoding.LenB("０");

            // 書式文字列の位置
            int nFormatCharacterIndex = 0;

            // Uses the same percent-pair scan as GetValue. Literal text adds its LenB byte count
            // to both totals and sets bOther. Each recognized token increments nCount, sets its
            // field flag and adds its character count to nMaxLength.
            while (true)
            {
                // 書式開始の検索
                int nFormatStartIndex = sFormat.IndexOf("%", nFormatCharacterIndex);
                if ((nFormatStartIndex == -1) || (nFormatStartIndex >= sFormat.Length))
                {
                    if ((sFormat.Length - nFormatCharacterIndex) > 0)
                    {
                        bOther = true;
                        // Literal text is measured in bytes for both totals, so nMaxLength mixes
                        // the character counts of tokens with the byte counts of literals. A
                        // literal that LenB measures as 2 bytes adds 2 to each total.
                        nMaxLength += oEncoding.LenB(sFormat.Substring(nFormatCharacterIndex, sFormat.Length - nFormatCharacterIndex));
                        nMaxMultiByteLength += oEncoding.LenB(sFormat.Substring(nFormatCharacterIndex, sFormat.Length - nFormatCharacterIndex));
                    }

                    break;
                }

                if (nFormatStartIndex > nFormatCharacterIndex)
                {
                    // Separators such as "/" set bOther but do not clear bCanInput, because only
                    // tokens are checked against the catalog below.
                    bOther = true;
                    nMaxLength += oEncoding.LenB(sFormat.Substring(nFormatCharacterIndex, nFormatStartIndex - nFormatCharacterIndex));
                    nMaxMultiByteLength += oEncoding.LenB(sFormat.Substring(nFormatCharacterIndex, nFormatStartIndex - nFormatCharacterIndex));
                }

                // 書式終了の検索
                int nFormatEndIndex = sFormat.IndexOf("%", nFormatStartIndex + 1);
                if (nFormatEndIndex == -1)
                {
                    if ((sFormat.Length - nFormatStartIndex) > 0)
                    {
                        bOther = true;
                        // A dangling percent sign and everything after it are counted as literal
                        // text.
                        nMaxLength += oEncoding.LenB(sFormat.Substring(nFormatStartIndex, sFormat.Length - nFormatStartIndex));
                        nMaxMultiByteLength += oEncoding.LenB(sFormat.Substring(nFormatStartIndex, sFormat.Length - nFormatStartIndex));
                    }

                    break;
                }

                // 日時書式を切り出し
                string sType = sFormat.Substring(nFormatStartIndex, nFormatEndIndex - nFormatStartIndex + 1);

                switch (sType)
                {
                    case "%YYYY%":
                        // A second token for a field that was already seen clears bCanInput, but
                        // the token is still counted and sized. So "%YYYY%%YY%" gives nCount 2,
                        // nMaxLength 6 and bCanInput false. Every case below follows this pattern
                        // with its own field flag.
                        nCount++;
                        if (bYear)
                        {
                            bCanInput = false;
                        }

                        bYear = true;
                        nMaxLength += 4;
                        nMaxMultiByteLength += (n1CharByteSize * 4);

                        break;
                    case "%YY%":
                    // %YY% and %_Y% are sized the same, because both always produce two
                    // characters.
                    case "%_Y%":
                        nCount++;
                        if (bYear)
                        {
                            bCanInput = false;
                        }

                        bYear = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%Y%":
                        nCount++;
                        if (bYear)
                        {
                            bCanInput = false;
                        }

                        bYear = true;
                        nMaxLength++;
                        nMaxMultiByteLength += (n1CharByteSize);

                        break;
                    // The Japanese-era year counts as the year field with two characters, so it
                    // conflicts with any Gregorian year token.
                    case "%XX%":
                        nCount++;
                        if (bYear)
                        {
                            bCanInput = false;
                        }

                        bYear = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    // %MM% is sized at two characters even though it renders one digit for January
                    // to September, so the totals are an upper bound.
                    case "%MM%":
                        nCount++;
                        if (bMonth)
                        {
                            bCanInput = false;
                        }

                        bMonth = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%0M%":
                    case "%_M%":
                        nCount++;
                        if (bMonth)
                        {
                            bCanInput = false;
                        }

                        bMonth = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    // The three-letter month name also sets the month field, so it cannot be
                    // combined with a numeric month without clearing bCanInput.
                    case "%MMM%":
                        nCount++;
                        if (bMonth)
                        {
                            bCanInput = false;
                        }

                        bMonth = true;
                        nMaxLength += 3;
                        nMaxMultiByteLength += (n1CharByteSize * 3);

                        break;

                    // %DD% is sized at two characters even though days 1 to 9 render as one digit.
                    case "%DD%":
                        nCount++;
                        if (bDay)
                        {
                            bCanInput = false;
                        }

                        bDay = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%0D%":
                    case "%_D%":
                        nCount++;
                        if (bDay)
                        {
                            bCanInput = false;
                        }

                        bDay = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    // Day-of-year tokens use the day flag, so a format with both %0D% and %03JD%
                    // loses bCanInput. The three-digit variants add 3 characters.
                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigit:
                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigitLeft:
                    case DateTimeFormat.Formats.JulianDayOfYearThreeDigitRight:
                        nCount++;
                        if (bDay)
                        {
                            bCanInput = false;
                        }

                        bDay = true;
                        nMaxLength += 3;
                        nMaxMultiByteLength += (n1CharByteSize * 3);

                        break;

                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigit:
                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigitLeft:
                    case DateTimeFormat.Formats.JulianDayOfYearTwoDigitRight:
                        nCount++;
                        if (bDay)
                        {
                            bCanInput = false;
                        }

                        bDay = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    // All six week-of-year tokens, and the weekday tokens below, share bWeek, so
                    // any two of them in one format clear bCanInput.
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhZero:
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhZeroLeft:
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhZeroRight:
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhOne:
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhOneLeft:
                    case DateTimeFormat.Formats.JulianWeekOfYearStartWidhOneRight:
                        nCount++;
                        if (bWeek)
                        {
                            bCanInput = false;
                        }

                        bWeek = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    case "%W%":
                        nCount++;
                        if (bWeek)
                        {
                            bCanInput = false;
                        }

                        bWeek = true;
                        nMaxLength++;
                        nMaxMultiByteLength += (n1CharByteSize);

                        break;
                    case "%WW%":
                        nCount++;
                        if (bWeek)
                        {
                            bCanInput = false;
                        }

                        bWeek = true;
                        nMaxLength += 2;
                        // Here the byte total grows by a flat 2 rather than by a multiple of
                        // n1CharByteSize. %AP% and %SN% below likewise add a fixed 4 bytes.
                        nMaxMultiByteLength += 2;

                        break;
                    case "%ww%":
                        nCount++;
                        if (bWeek)
                        {
                            bCanInput = false;
                        }

                        bWeek = true;
                        nMaxLength += 3;
                        nMaxMultiByteLength += (n1CharByteSize * 3);

                        break;
                    // %HH% is sized at two characters even though it renders one digit for 1 to 9
                    // o'clock.
                    case "%HH%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%0H%":
                    case "%_H%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    // %2H% is sized at two characters even though hours 0 to 9 render as one
                    // digit.
                    case "%2H%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%02H%":
                    case "%_2H%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    // %FF% is sized at two characters even though minutes 0 to 9 render as one
                    // digit.
                    case "%FF%":
                        nCount++;
                        if (bMinute)
                        {
                            bCanInput = false;
                        }

                        bMinute = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    case "%0F%":
                    case "%_F%":
                        nCount++;
                        if (bMinute)
                        {
                            bCanInput = false;
                        }

                        bMinute = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;

                    // Both AM/PM tokens use the hour flag, so pairing %AP% or %ap% with any hour
                    // token such as %2H% clears bCanInput.
                    case "%AP%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 4;
                        nMaxMultiByteLength += (4);

                        break;
                    case "%ap%":
                        nCount++;
                        if (bHour)
                        {
                            bCanInput = false;
                        }

                        bHour = true;
                        nMaxLength += 2;
                        nMaxMultiByteLength += (n1CharByteSize * 2);

                        break;
                    // %SN% uses the day flag, so combining it with any day or day-of-year token
                    // clears bCanInput.
                    case "%SN%":
                        nCount++;
                        if (bDay)
                        {
                            bCanInput = false;
                        }

                        bDay = true;
                        nMaxLength += 4;
                        nMaxMultiByteLength += (4);

                        break;
                    // An unknown token sets bZens, which forces a false return. It also adds its
                    // byte length to nMaxLength only; nMaxMultiByteLength does not change for it.
                    default:
                        // Formatでは設定できない文字
                        bZens = true;
                        bOther = true;
                        nMaxLength += oEncoding.LenB(sType);
                        break;
                }

                // 入力可能なもの
                if (bCanInput)
                {
                    // Checked after each token while bCanInput is still true. The token is looked
                    // up in DateTimeFormatInfos by its exact Format text. bCanInput is cleared if
                    // the token is missing from the catalog, as any unknown token is, or if its
                    // entry has CanInput false. Example: %MMM% is catalogued with CanInput false,
                    // so "%YYYY%%MMM%" gives bCanInput false even though no field repeats.
                    var q = from item in DateTimeFormat.DateTimeFormatInfos
                            where item.Format.Equals(sType)
                            select item;

                    // FirstOrDefault returns null when nothing matches. If the catalog held two
                    // entries with the same Format, only the first one would count.
                    var target = q.FirstOrDefault();
                    if (target == null || target.CanInput == false)
                    {
                        // 入力不可
                        bCanInput = false;
                    }
                }

                // 次の検索位置をセット
                nFormatCharacterIndex = nFormatEndIndex + 1;
            }

            // A format with no tokens at all, such as plain text, returns false, although the size
            // outputs still hold its literal byte counts.
            if (nCount == 0)
            {
                // 有効な書式の無い
                return false;
            }

            // One unknown token makes the method return false, even when valid tokens were also
            // found.
            if (bZens)
            {
                return false;
            }

            // Worked example: "%YYYY%/%0M%/%0D%", with LenB("０") giving 2 and LenB("/") giving 1,
            // returns true. nCount is 3, the year, month and day flags are set, and bOther is
            // true. nMaxLength is 4+1+2+1+2 = 10, and nMaxMultiByteLength is 8+1+4+1+4 = 18.
            // bCanInput stays true because each token is catalogued as input-capable.
            return true;
        }

        #endregion

        #region "日付書式からマスク文字列変換"

        /// <summary>
        /// 日付書式からマスク文字列変換します
        /// </summary>
        /// <param name="sFormat">日付書式</param>
        /// <returns>変換された文字列</returns>
        public static string GetMaskString(string sFormat, string sCodePageName)
        {
            // 結果を格納するバッファ
            System.Text.StringBuilder oResultBuffer = new System.Text.StringBuilder();

            // A null or empty format returns the still-empty buffer, that is, an empty string.
            if (string.IsNullOrEmpty(sFormat))
            {
                return oResultBuffer.ToString();
            }

            // 書式文字列の位置
            int nFormatCharacterIndex = 0;

            // Uses the same percent-pair scan as GetValue; literal text and unmatched percent
            // signs pass through unchanged.
            while (true)
            {
                // 記号%の位置の検索
                int nFormatStartIndex = sFormat.IndexOf("%", nFormatCharacterIndex);
                if ((nFormatStartIndex == -1) || (nFormatStartIndex >= sFormat.Length))
                {
                    // 記号%が出てこないので以降は記号の無い文字列として扱う。
                    if ((sFormat.Length - nFormatCharacterIndex) > 0)
                    {
                        oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, sFormat.Length - nFormatCharacterIndex));
                    }

                    break;
                }

                if (nFormatStartIndex > nFormatCharacterIndex)
                {
                    // 記号の位置まで記号の無い文字列として扱う。
                    oResultBuffer.Append(sFormat.Substring(nFormatCharacterIndex, nFormatStartIndex - nFormatCharacterIndex));
                }

                // 記号%の右側の位置の検索
                int nFormatEndIndex = sFormat.IndexOf("%", nFormatStartIndex + 1);
                if (nFormatEndIndex == -1)
                {
                    // 記号%が出てこないので以降は記号の無い文字列として扱う。
                    if ((sFormat.Length - nFormatStartIndex) > 0)
                    {
                        oResultBuffer.Append(sFormat.Substring(nFormatStartIndex, sFormat.Length - nFormatStartIndex));
                    }

                    break;
                }

                // 記号に囲まれた有効な書式を切り出す。
                string sType = sFormat.Substring(nFormatStartIndex, nFormatEndIndex - nFormatStartIndex + 1);

                // Each input-capable token becomes one 9 for each character it produces, matching
                // its catalog Length. Tokens with no case here, such as %MMM%, %Y% or %HH%, stay
                // as their token text. Example: "%YYYY%/%0M%/%0D%" becomes "9999/99/99".
                switch (sType)
                {
                    case "%YYYY%":
                        // Append with an int writes the number's decimal text, so appending 9999
                        // gives the same characters as appending the string "9999".
                        oResultBuffer.Append(9999);
                        break;
                    case "%YY%":
                    case "%_Y%":
                        oResultBuffer.Append("99");
                        break;
                    case "%MM%":
                        oResultBuffer.Append(99);
                        break;
                    case "%0M%":
                    case "%_M%":
                        oResultBuffer.Append(99);
                        break;
                    case "%DD%":
                        oResultBuffer.Append(99);
                        break;
                    case "%0D%":
                    case "%_D%":
                        oResultBuffer.Append(99);
                        break;
                    // The weekday gets a single 9 because %W% always renders one digit.
                    case "%W%":
                        oResultBuffer.Append("9");
                        break;
                    case "%2H%":
                        oResultBuffer.Append(99);
                        break;
                    case "%02H%":
                    case "%_2H%":
                        oResultBuffer.Append(99);
                        break;
                    case "%FF%":
                        oResultBuffer.Append(99);
                        break;
                    case "%0F%":
                    case "%_F%":
                        oResultBuffer.Append(99);
                        break;
                    default:
                        // Every other token, whether catalogued or not, stays as its token text
                        // with both percent signs.
                        oResultBuffer.Append(sType);
                        break;
                }

                // 次の検索位置をセット
                nFormatCharacterIndex = nFormatEndIndex + 1;
            }

            return oResultBuffer.ToString();
        }
        #endregion

        #region "ユリウス日"

        /// <summary>
        /// ユリウス日用の文字列を返す
        /// </summary>
        /// <param name="sFormat">フォーマット？</param>
        /// <param name="nDigit">桁数（３桁か、２桁）</param>
        /// <param name="oDateTime">日時情報</param>
        /// <param name="oEncoding">文字エンコーディング</param>
        /// <param name="bIsConvertWide">全角かどうか</param>
        /// <returns>ユリウス日の文字列</returns>
        private static string GetJulianDayOfYearValue(string sFormat, int nDigit, System.DateTime oDateTime, MLEncoding oEncoding, bool bIsConvertWide)
        {
            // 数値10の乗数
            int nFormatNumber = 1;
            // Computes 10 to the power nDigit: 1000 for three digits and 100 for two.
            for (int lp = 0; lp < nDigit; lp++)
            {
                nFormatNumber = nFormatNumber * 10;
            }

            // １年のうちの何番目の日か（1月１日が１）２００８／３／１７=>77
            int nDayOfYear = oDateTime.DayOfYear % nFormatNumber;
            // DayOfYear runs from 1 to 366, and the modulo keeps only the last nDigit digits. With
            // two digits, day 177 becomes 77 and day 100 becomes 0; with three digits, every day
            // is unchanged. The caller's composite format then pads the value, so 0 with "{0:D2}"
            // gives "00".
            string sJulianDayOfYearValue = string.Format(sFormat, nDayOfYear);
            // The formatted text goes through RightB on the encoding with nDigit before widening,
            // so the encoding object is used here even when bIsConvertWide is false. Because
            // widening happens afterwards, the digit limit applies to the narrow text.
            sJulianDayOfYearValue = oEncoding.RightB(sJulianDayOfYearValue, nDigit);
            if (bIsConvertWide)
            {
                sJulianDayOfYearValue = oEncoding.ConvertWideString(sJulianDayOfYearValue);
            }

            return sJulianDayOfYearValue;
        }

        /// <summary>
        /// １年のうちの何番目の週かを返す
        /// </summary>
        /// <param name="nStartWith">開始を０とするか否かを判定する値</param>
        private static string GetJulianWeekOfYearValue(string sFormat, int nStartWith, System.DateTime oDateTime, MLEncoding oEncoding, bool bIsConvertWide)
        {
            {
                // The invariant culture's calendar is Gregorian, so the week number does not
                // depend on the current culture.
                var oCalendar = System.Globalization.CultureInfo.InvariantCulture.Calendar;
                System.DayOfWeek dateDayOfWeek = oCalendar.GetDayOfWeek(oDateTime);
                // Monday to Wednesday are moved three days forward, to Thursday to Saturday of the
                // same Monday-start week. With FirstFourDayWeek and Monday, this is the well-known
                // adjustment that makes GetWeekOfYear return ISO 8601 week numbers. As a result,
                // Monday 2024-12-30 becomes 2025-01-02 and counts as week 1. Only the local copy
                // of oDateTime changes.
                if (dateDayOfWeek >= System.DayOfWeek.Monday && dateDayOfWeek <= System.DayOfWeek.Wednesday)
                {
                    oDateTime = oDateTime.AddDays(3);
                }

                // １年のうちの何番目の週かを求める。
                // http://www.atmarkit.co.jp/fdotnet/dotnettips/919weekcalc/weekcalc.html
                int nWeek = oCalendar.GetWeekOfYear(oDateTime, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday) - 1;
                // GetWeekOfYear returns 1 to 53, so nWeek is 0 to 52. The value shown is 0 to 52
                // when nStartWith is 0, or 1 to 53 when it is 1, and it never needs more than two
                // digits. Example: Monday 2024-01-01 is shifted to Thursday 2024-01-04, which is
                // in week 1. So nWeek is 0, and "{0:D2}" gives "00", or "01" when nStartWith is 1.
                string sJulianWeekOfYearValue = string.Format(sFormat, nWeek + nStartWith);
                if (bIsConvertWide)
                {
                    sJulianWeekOfYearValue = oEncoding.ConvertWideString(sJulianWeekOfYearValue);
                }
                return sJulianWeekOfYearValue;
            }
        }

        #endregion

        #region "メンバ変数"
        /// <summary>
        /// 表示
        /// </summary>
        private string _Name;

        /// <summary>
        /// 書式
        /// </summary>
        private string _Format;

        /// <summary>
        /// 実例
        /// </summary>
        private string _Example;

        /// <summary>
        /// 固定文字数
        /// </summary>
        private int _Length;

        /// <summary>
        /// 手動入力可能な内容物かどうか
        /// </summary>
        private bool _CanInput;

        /// <summary>
        /// スキャニング位置での読み込みが出来ない書式にデフォルト設定可能かどうか
        /// </summary>
        private bool _CanDefaultValue;
        #endregion

        #region "プロパティの定義"
        /// <summary>
        /// 表示
        /// </summary>
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }
        /// <summary>
        /// 書式
        /// </summary>
        public string Format
        {
            // The token text including both percent signs. AnalyzeDateTimeFormat compares it with
            // tokens using an exact, case-sensitive Equals, so %JW% and %jw% are different
            // entries.
            get { return this._Format; }
            set { this._Format = value; }
        }
        /// <summary>
        /// 実例
        /// </summary>
        public string Example
        {
            get { return this._Example; }
            set { this._Example = value; }
        }
        /// <summary>
        /// 固定文字数
        /// </summary>
        public int Length
        {
            // The number of characters the token renders before widening. Each catalog value
            // equals the count AnalyzeDateTimeFormat adds to nMaxLength for the same token.
            get { return this._Length; }
            set { this._Length = value; }
        }

        /// <summary>
        /// 手動入力可能な内容物かどうか
        /// </summary>
        public bool CanInput
        {
            // Read by AnalyzeDateTimeFormat: a token whose entry has false here clears bCanInput
            // for the whole format.
            get { return this._CanInput; }
            set { this._CanInput = value; }
        }
        /// <summary>
        /// スキャニング位置での読み込みが出来ない書式にデフォルト設定可能かどうか
        /// </summary>
        public bool CanDefaultValue
        {
            get { return this._CanDefaultValue; }
            set { this._CanDefaultValue = value; }
        }
        #endregion

    }
}
