using System;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 日付編集の設定が不正な場合の例外
    /// </summary>
    public class DateTimeEditVariableSettingsException : DateTimeEditException
    {
        /// <summary>
        /// 日付編集設定例外のデフォルトコンストラクタです
        /// </summary>
        public DateTimeEditVariableSettingsException() : base("DateTimeEditVariableSettingsException") { }

        /// <summary>
        /// 日付編集設定例外のコンストラクタです
        /// </summary>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditVariableSettingsException(Exception oInnerException) : base("DateTimeEditVariableSettingsException", oInnerException) { }

        /// <summary>
        /// 日付編集設定例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        public DateTimeEditVariableSettingsException(string sMessage) : base(sMessage) { }

        /// <summary>
        /// 日付編集設定例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public DateTimeEditVariableSettingsException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) { }
    }
}
