using System;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 日付編集で長さを超えた値が入力された場合の例外
    /// </summary>
    public class DateTimeEditInputValueException : DateTimeEditException
    {
        /// <summary>
        /// 日付編集に入力した値例外のデフォルトコンストラクタです
        /// </summary>
        public DateTimeEditInputValueException() : base("DateTimeEditInputValueException") { }

        /// <summary>
        /// 日付編集に入力した値例外のコンストラクタです
        /// </summary>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditInputValueException(Exception oInnerException) : base("DateTimeEditInputValueException", oInnerException) { }

        /// <summary>
        /// 日付編集に入力した値例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        public DateTimeEditInputValueException(string sMessage) : base(sMessage) { }

        /// <summary>
        /// 日付編集に入力した値例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditInputValueException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) { }
    }
}
