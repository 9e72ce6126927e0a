using System;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// フォントGDI情報で発生した例外
    /// </summary>
    public class WindowsFontGDIException : Exception
    {
        /// <summary>
        /// フォントGDI情報例外のデフォルトコンストラクタです
        /// </summary>
        public WindowsFontGDIException() : base("WindowsFontGDIException") { }

        /// <summary>
        /// フォントGDI情報例外のコンストラクタです
        /// </summary>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public WindowsFontGDIException(Exception oInnerException) : base("WindowsFontGDIException", oInnerException) { }

        /// <summary>
        /// フォントGDI情報例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        public WindowsFontGDIException(string sMessage) : base(sMessage) { }

        /// <summary>
        /// フォントGDI情報例外のコンストラクタです
        /// </summary>
        /// <param name="sMessage">メッセージ</param>
        /// <param name="oInnerException">実行時例外のインスタンス</param>
        public WindowsFontGDIException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException) { }
    }
}
