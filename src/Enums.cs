using System;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media.Effects;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// ファイルダイアログの編集拡張
    /// </summary>
    public enum EnumFileDialogCustomFuncion
    {
        /// <summary>
        /// 拡張なし
        /// </summary>
        None = 0,

        /// <summary>
        /// エンコード
        /// </summary>
        Encoding,

        /// <summary>
        /// 画像圧縮
        /// </summary>
        ImageCompensation
    }

    /// <summary>
    /// キャンセル機能付戻り値
    /// </summary>
    public enum EnumResult
    {
        /// <summary>
        /// Cancel is separate from Error, so a caller can stop without reporting a failure when the
        /// user cancels.
        /// </summary>
        OK,

        Cancel,

        Error,
    }

    /// <summary>
    /// 並替機能での拡張子番号
    /// </summary>
    public enum EnumFileType
    {
        /// <summary>
        /// 不明なファイル
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// レイアウトファイル
        /// </summary>
        Layout,

        /// <summary>
        /// ヘッダー/テールファイル
        /// </summary>
        HeadTail,

        /// <summary>
        /// グローバルファイル
        /// </summary>
        Global,

        /// <summary>
        /// テーブルファイル
        /// </summary>
        GlobalTable,

        /// <summary>
        /// チェックファイル
        /// </summary>
        GlobalCheckTable,

        /// <summary>
        /// ソートファイル
        /// </summary>
        Sort,

        /// <summary>
        /// V4.xレイアウトファイル
        /// </summary>
        V4Layout = 100,

        /// <summary>
        /// V4.xグローバルファイル
        /// </summary>
        V4Global,

        /// <summary>
        /// V4.xテーブルファイル
        /// </summary>
        V4GlobalTable,

        /// <summary>
        /// V4.xチェックファイル
        /// </summary>
        V4CheckTable,

        /// <summary>
        /// V4.xソートファイル
        /// </summary>
        V4Sort,

    }

    /// <summary>
    /// 存在可否
    /// </summary>
    public enum EnumExistsResult
    {
        /// <summary>
        /// 存在する
        /// </summary>
        Exist,

        /// <summary>
        /// 存在しない
        /// </summary>
        NotExist,

        /// <summary>
        /// エラー
        /// </summary>
        Error,
    }

    /// <summary>
    /// 文字エンコーディング
    /// </summary>
    public enum EnumEncodingType
    {
        /// <summary>
        /// The values are implicit 0 to 2, so reordering the members changes the number each
        /// encoding maps to.
        /// </summary>
        ANSI,

        Unicode,

        UTF_8,
    }

    /// <summary>
    /// None is 0 and is therefore the default, meaning no image processing.
    /// </summary>
    public enum EnumImageCompensation
    {
        None,
        SimpleBinarization,
        Halftone
    }


    /// <summary>
    /// Enterprise is 0 here but Plus is 0 in EnumEdition and Enterprise is 4 there. Convert between
    /// the two by name, not by casting the number.
    /// </summary>
    public enum EnumHaspEdition
    {
        Enterprise,

        Plus,

        Standard,

        Designer,

        Lite,

        Error,
    }

    /// <summary>
    /// ソートタイプ
    /// </summary>
    public enum EnumSortType
    {
        /// <summary>
        /// 文字列
        /// </summary>
        String = 0,

        /// <summary>
        /// 数値型
        /// </summary>
        Numeric = 1,

        /// <summary>
        /// 年月日
        /// </summary>
        DateTime = 2,

        /// <summary>
        /// カスタム
        /// </summary>
        Custom = 3
    }

    /// <summary>
    /// ソート順位
    /// </summary>
    public enum EnumSortOrder
    {
        /// <summary>
        /// 昇順
        /// </summary>
        Ascending = 0,

        /// <summary>
        /// 降順
        /// </summary>
        Descending = 1,

        /// <summary>
        /// なし
        /// </summary>
        None = 2,
    }
    /// <summary>
    /// The member order differs from EnumHaspEdition and EnumOperateEdition, so numeric casts
    /// between these enums do not line up.
    /// </summary>
    public enum EnumEdition
    {
        Plus, Standard, Designer, Lite, Enterprise
    }

    /// <summary>
    /// OK is 0 and therefore the default. The other members name the step at which opening for edit
    /// stopped.
    /// </summary>
    public enum OpenEditModeError
    {
        OK,
        FileNotFound,
        FileOpenFailed,
        FileLoadFailed,
        UnknownError
    }

    /// <summary>
    /// 稼働可能エディションの種類
    /// </summary>
    public enum EnumOperateEdition
    {
        /// <summary>
        /// エンタープライズ版
        /// </summary>
        Enterprise,
        /// <summary>
        /// プラス版
        /// </summary>
        Plus,
        /// <summary>
        /// スタンダード版
        /// </summary>
        Standard,
        /// <summary>
        /// デザイナー版
        /// </summary>
        Designer,
        /// <summary>
        /// ライト版
        /// </summary>
        Lite,
        /// <summary>
        /// プラス版体験版
        /// </summary>
        TrialPlus,
        /// <summary>
        /// プリント定義作成（体験版）
        /// </summary>
        Trial,
        /// <summary>
        /// プリント定義実行（体験版）
        /// </summary>
        Compact,
        /// <summary>
        /// どれも動かない
        /// </summary>
        NotAllow,
    }

    /// <summary>
    /// 数値項目チェック
    /// </summary>
    public enum EnumValidateType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,
        /// <summary>
        /// 半角アラビア数字
        /// </summary>
        Digit,
        /// <summary>
        /// 半角アラビア数字（整形文字OK）
        /// </summary>
        MaskedDigit,
        /// <summary>
        /// 半角文字
        /// </summary>
        Half,
        /// <summary>
        /// 全角文字
        /// </summary>
        Wide,
        /// <summary>
        /// 16進数値（0-9,a-f,A-F）
        /// </summary>
        Hex,
        /// <summary>
        /// アルファベット大小文字
        /// </summary>
        Alpha,
        /// <summary>
        /// アルファベット大小文字 + 空白
        /// </summary>
        AlphaOrWhiteSpace,
        /// <summary>
        /// アルファベット大小文字 + 半角アラビア数字
        /// </summary>
        NumericAlpha,
        /// <summary>
        /// アルファベット大小文字 + 半角アラビア数字 + 空白
        /// </summary>
        NumericAlphaOrWhiteSpace,
        /// <summary>
        /// 系列文字専用
        /// </summary>
        SequenceChar,
        /// <summary>
        /// CODE39（先頭文字は必ず '*'。複数の*がOK。改行コード、TAB禁止）
        /// </summary>
        CODE39,
        /// <summary>
        /// CODEBER_NW7（先頭、末尾文字は a,b,c,d。複数のa,b,c,dがOK。改行コード、TAB禁止）
        /// </summary>
        CODEBER_NW7,
        /// <summary>
        /// ファイルパス
        /// </summary>
        FilePath,

        /// <summary>
        /// 存在したファイルパス
        /// </summary>
        ExistedFilePath,

        /// <summary>
        /// 存在したファイルパス(パス・ファイル名 変換)
        /// </summary>
        ExistedFilePathConvert,

        /// <summary>
        /// フォルダ
        /// </summary>
        FolderPath,

        /// <summary>
        /// 存在したフォルダ
        /// </summary>
        ExistedFolderPath,
    }

    /// <summary>
    /// 数値項目が指定書式と一致するかの判断結果
    /// </summary>
    public enum EnumValidateResult
    {
        /// <summary>
        /// OK
        /// </summary>
        OK,
        /// <summary>
        /// 空白だった
        /// </summary>
        Empty,
        /// <summary>
        /// LengthCheckType.MinMaxまたはMinOnlyで、MinLengthに達しなかった
        /// </summary>
        MinLengthError,
        /// <summary>
        /// LengthCheckType.MinMaxまたはMaxOnlyで、MaxLengthを超えていた
        /// </summary>
        MaxLengthError,
        /// <summary>
        /// LengthCheckType.ExactのLengthと合致しなかった
        /// </summary>
        LengthError,
        /// <summary>
        /// CheckTypeが合致しなかった
        /// </summary>
        TypeError,
        /// <summary>
        /// 数値として有効な値で、CheckMinValueProperty値を超えていた
        /// </summary>
        MinValueError,
        /// <summary>
        /// 数値として有効な値で、CheckMaxValueProperty値に達しなかった
        /// </summary>
        MaxValueError,
        /// <summary>
        /// 指定したファイルまたはフォルダが存在しない
        /// </summary>
        NoExist,
        /// <summary>
        /// 小数点以下の桁数が不正
        /// </summary>
        OutOfDigitsAfterDecimalPoint
    }

    /// <summary>
    /// Reason a text change happened. None is the default, and UnKnown covers causes outside the
    /// listed ones.
    /// </summary>
    public enum EnumTextChangingTrigger
    {
        None,
        LengthTrim,
        Paste,
        Undo,
        Redo,
        Drop,
        ListInput,
        SetInitialValue,
        SetAutoValue,
        LoadEditor,
        UnKnown
    }

    /// <summary>
    /// The first three members match EnumEditResult, but Exception is 3 here and 5 there, so do not
    /// cast between the two.
    /// </summary>
    public enum EnumSpecialEditResult
    {
        OK,
        LoadFailed,
        EditFailed,
        Exception,
    }

    /// <summary>
    /// SaveFailed and NoModified exist only in this enum. NoModified lets a caller skip saving when
    /// nothing changed.
    /// </summary>
    public enum EnumEditResult
    {
        OK,
        LoadFailed,
        EditFailed,
        SaveFailed,
        NoModified,
        Exception
    }

    /// <summary>
    /// チェックデジットの種類
    /// </summary>
    public enum EnumCheckDigitType
    {
        /// <summary>なし</summary>
        None = 0,
        /// <summary>JAN/EAN モジュラス10 (ウエイト3・1)</summary>
        JAN_EAN_MOD10,
        /// <summary>JAN/EAN モジュラス11</summary>
        JAN_EAN_MOD11,
        /// <summary>UPC-E モジュラス10</summary>
        UPC_E_MOD10,
        /// <summary>NW-7 モジュラス16</summary>
        CODABAR_NW7_MOD16,
        /// <summary>NW-7 7DR</summary>
        CODABAR_NW7_7DR,
        /// <summary>NW-7 7DSR</summary>
        CODABAR_NW7_7DSR,
        /// <summary>NW-7 9DR</summary>
        CODABAR_NW7_9DR,
        /// <summary>NW-7 9DSR</summary>
        CODABAR_NW7_9DSR,
        /// <summary>CODE39 モジュラス43</summary>
        CODE39_MOD43,
        /// <summary>CODE128 (設定値で計算)</summary>
        CODE128,
        /// <summary>QRコード連結パリティ</summary>
        QRParity,
        /// <summary>カスタム (設定値で計算)</summary>
        CUSTOM,
    }

    /// <summary>
    /// ODBC のカラムのデータ種別
    /// </summary>
    public enum EnumSqlDataType
    {
        /// <summary>その他</summary>
        Other = 0,
        /// <summary>数値</summary>
        Numeric,
        /// <summary>文字列</summary>
        String,
        /// <summary>日時</summary>
        DateTime,
    }

}
