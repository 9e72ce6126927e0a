/*
 * Japanese display names and sample outputs for date-time format items. Each NAME constant is
 * paired with a NAME_EXAMPLE showing how that item renders. Labels marked 0詰め pad with zeros, 右詰め
 * pad with leading spaces, and 左詰め pad with trailing spaces, as the examples show.
 */
namespace TELRIVIA.MLV5.Common.Direct
{
    /// <summary>
    /// 日時書式の名称と例の表示文字列です。
    /// </summary>
    public static class ResourceStrings
    {
        /// <summary>
        /// The year examples show the same value cut down by width: "2024", "24", then "4".
        /// </summary>
        public const string STRING_DATETIME_YEAR_FOUR_DIGIT = "年(西暦4桁)";
        public const string STRING_DATETIME_YEAR_FOUR_DIGIT_EXAMPLE = "2024";
        public const string STRING_DATETIME_YEAR_TWO_DIGIT = "年(西暦下2桁)";
        public const string STRING_DATETIME_YEAR_TWO_DIGIT_EXAMPLE = "24";
        /// <summary>
        /// The right-aligned example matches the plain "24" because two digits already fill the
        /// width, so no space is added.
        /// </summary>
        public const string STRING_DATETIME_YEAR_TWO_DIGIT_RIGHT = "年(西暦下2桁・右詰め)";
        public const string STRING_DATETIME_YEAR_TWO_DIGIT_RIGHT_EXAMPLE = "24";
        public const string STRING_DATETIME_YEAR_ONE_DIGIT = "年(西暦下1桁)";
        public const string STRING_DATETIME_YEAR_ONE_DIGIT_EXAMPLE = "4";
        /// <summary>
        /// The Japanese-era year is shown two digits wide, with a leading zero in the example.
        /// </summary>
        public const string STRING_DATETIME_JAPANESE_YEAR = "年(和暦2桁)";
        public const string STRING_DATETIME_JAPANESE_YEAR_EXAMPLE = "06";
        public const string STRING_DATETIME_MONTH = "月(2桁)";
        public const string STRING_DATETIME_MONTH_EXAMPLE = "01";
        public const string STRING_DATETIME_MONTH_TWO_DIGIT = "月(2桁・0詰め)";
        public const string STRING_DATETIME_MONTH_TWO_DIGIT_EXAMPLE = "01";
        /// <summary>
        /// Right-aligned month pads with a space, giving " 1" where the zero-padded form gives
        /// "01".
        /// </summary>
        public const string STRING_DATETIME_MONTH_TWO_DIGIT_RIGHT = "月(2桁・右詰め)";
        public const string STRING_DATETIME_MONTH_TWO_DIGIT_RIGHT_EXAMPLE = " 1";
        public const string STRING_DATETIME_MONTH_ENGLISH = "月(英名3桁)";
        public const string STRING_DATETIME_MONTH_ENGLISH_EXAMPLE = "JAN";
        public const string STRING_DATETIME_DAY = "日(2桁)";
        public const string STRING_DATETIME_DAY_EXAMPLE = "01";
        public const string STRING_DATETIME_DAY_TWO_DIGIT = "日(2桁・0詰め)";
        public const string STRING_DATETIME_DAY_TWO_DIGIT_EXAMPLE = "01";
        public const string STRING_DATETIME_DAY_TWO_DIGIT_RIGHT = "日(2桁・右詰め)";
        public const string STRING_DATETIME_DAY_TWO_DIGIT_RIGHT_EXAMPLE = " 1";
        /// <summary>
        /// Day of year is three wide: "001" zero-padded, "1  " left-aligned with two trailing
        /// spaces, and "  1" right-aligned.
        /// </summary>
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT = "年通算日(3桁・0詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_EXAMPLE = "001";
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_LEFT = "年通算日(3桁・左詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_LEFT_EXAMPLE = "1  ";
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_RIGHT = "年通算日(3桁・右詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_THREE_DIGIT_RIGHT_EXAMPLE = "  1";
        /// <summary>
        /// The lower-two-digit forms keep only two positions: "01", "1 " and " 1".
        /// </summary>
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT = "年通算日(下2桁・0詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_EXAMPLE = "01";
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_LEFT = "年通算日(下2桁・左詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_LEFT_EXAMPLE = "1 ";
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_RIGHT = "年通算日(下2桁・右詰め)";
        public const string STRING_DATETIME_JULIAN_DAY_TWO_DIGIT_RIGHT_EXAMPLE = " 1";
        /// <summary>
        /// Week-of-year counted from week 0; the matching week-1 items below show "01" where these
        /// show "00".
        /// </summary>
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO = "年通算週(第0週から・0詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO_EXAMPLE = "00";
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO_LEFT = "年通算週(第0週から・左詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO_LEFT_EXAMPLE = "0 ";
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO_RIGHT = "年通算週(第0週から・右詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ZERO_RIGHT_EXAMPLE = " 0";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE = "年通算週(第1週から・0詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE_EXAMPLE = "01";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE_LEFT = "年通算週(第1週から・左詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE_LEFT_EXAMPLE = "1 ";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE_RIGHT = "年通算週(第1週から・右詰め)";
        public const string STRING_DATETIME_JULIAN_WEEK_ONE_RIGHT_EXAMPLE = " 1";
        /// <summary>
        /// The numeric weekday example "1" is paired with the kanji 月 and the English MON examples.
        /// </summary>
        public const string STRING_DATETIME_WEEK_NUMERIC = "曜日(数字1桁)";
        public const string STRING_DATETIME_WEEK_NUMERIC_EXAMPLE = "1";
        public const string STRING_DATETIME_WEEK_JAPANESE = "曜日(漢字)";
        public const string STRING_DATETIME_WEEK_JAPANESE_EXAMPLE = "月";
        public const string STRING_DATETIME_WEEK_ENGLISH = "曜日(英名3桁)";
        public const string STRING_DATETIME_WEEK_ENGLISH_EXAMPLE = "MON";
        public const string STRING_DATETIME_HOUR_12H = "時(12時間表記)";
        public const string STRING_DATETIME_HOUR_12H_EXAMPLE = "01";
        public const string STRING_DATETIME_HOUR_12H_TWO_DIGIT = "時(12時間表記・0詰め)";
        public const string STRING_DATETIME_HOUR_12H_TWO_DIGIT_EXAMPLE = "01";
        public const string STRING_DATETIME_HOUR_12H_TWO_DIGIT_RIGHT = "時(12時間表記・右詰め)";
        public const string STRING_DATETIME_HOUR_12H_TWO_DIGIT_RIGHT_EXAMPLE = " 1";
        public const string STRING_DATETIME_HOUR_24H = "時(24時間表記)";
        public const string STRING_DATETIME_HOUR_24H_EXAMPLE = "13";
        public const string STRING_DATETIME_HOUR_24H_TWO_DIGIT = "時(24時間表記・0詰め)";
        public const string STRING_DATETIME_HOUR_24H_TWO_DIGIT_EXAMPLE = "13";
        /// <summary>
        /// As with the year, "13" already fills two digits, so the right-aligned example carries no
        /// padding.
        /// </summary>
        public const string STRING_DATETIME_HOUR_24H_TWO_DIGIT_RIGHT = "時(24時間表記・右詰め)";
        public const string STRING_DATETIME_HOUR_24H_TWO_DIGIT_RIGHT_EXAMPLE = "13";
        public const string STRING_DATETIME_MINUTE = "分(2桁)";
        public const string STRING_DATETIME_MINUTE_EXAMPLE = "05";
        public const string STRING_DATETIME_MINUTE_TWO_DIGIT = "分(2桁・0詰め)";
        public const string STRING_DATETIME_MINUTE_TWO_DIGIT_EXAMPLE = "05";
        public const string STRING_DATETIME_MINUTE_TWO_DIGIT_RIGHT = "分(2桁・右詰め)";
        public const string STRING_DATETIME_MINUTE_TWO_DIGIT_RIGHT_EXAMPLE = " 5";
        /// <summary>
        /// Morning/afternoon marker in Japanese, with the English am/pm form following.
        /// </summary>
        public const string STRING_DATETIME_AP_JAPANESE = "午前/午後";
        public const string STRING_DATETIME_AP_JAPANESE_EXAMPLE = "午前";
        public const string STRING_DATETIME_AP_ENGLISH = "am/pm";
        public const string STRING_DATETIME_AP_ENGLISH_EXAMPLE = "am";
        /// <summary>
        /// Marks the early, middle or late part of the month.
        /// </summary>
        public const string STRING_DATETIME_UPPER_MIDDLE_LOWER = "上旬/中旬/下旬";
        public const string STRING_DATETIME_UPPER_MIDDLE_LOWER_EXAMPLE = "上旬";
    }
}
