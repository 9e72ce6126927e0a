using System;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 日付編集で範囲外が入力された場合の例外
    /// </summary>
    public class DateTimeEditOutOfRangeException : DateTimeEditException
    {
        /// <summary>
        /// 日付編集範囲外例外のデフォルトコンストラクタです
        /// </summary>
        public DateTimeEditOutOfRangeException() : base("DateTimeEditOutOfRangeException") { }

        /// <summary>
        /// 日付編集範囲外例外のコンストラクタです
        /// </summary>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditOutOfRangeException(Exception oInnerException) : base("DateTimeEditOutOfRangeException", oInnerException) { }

        /// <summary>
        /// 日付編集範囲外例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        public DateTimeEditOutOfRangeException(string sMessage) : base(sMessage) { }

        /// <summary>
        /// 日付編集範囲外例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditOutOfRangeException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) { }
    }
}
