using System;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 日付編集で発生した例外
    /// </summary>
    public class DateTimeEditException : Exception
    {
        /// <summary>
        /// 日付編集例外のデフォルトコンストラクタです
        /// </summary>
        public DateTimeEditException() : base("DateTimeEditException") { }

        /// <summary>
        /// 日付編集例外のコンストラクタです
        /// </summary>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditException(Exception oInnerException) : base("DateTimeEditException", oInnerException) { }

        /// <summary>
        /// 日付編集例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        public DateTimeEditException(string sMessage) : base(sMessage) { }

        /// <summary>
        /// 日付編集例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) { }
    }
}
