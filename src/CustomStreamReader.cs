/*
 * Reads delimited records from a text stream, one record per ReadFields call, and lets a record
 * span several lines. Text is read in 1024-character blocks until a line break is seen, then split
 * into lines that are kept in a queue. Lines are handed one at a time to
 * LibString.AnalyzeDelimitedText. When it rejects the text gathered so far, the next line is
 * appended and parsing is retried. The queue carries unread lines across calls, and EndOfData
 * checks both the queue and the stream.
 */
using System.IO;
using System.Text;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Windows.Controls;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// カスタムストリームリーダクラスです
    /// </summary>
    public class CustomStreamReader : StreamReader
    {
        /// <summary>
        /// フィールド読込で改行をＣＲコードの改行を使用するか否かの初期化変数
        /// </summary>
        private bool m_bIsUseCrCodeNewLineOnReadFields = false;
        /// <summary>
        /// ホワイトスペース除去有無の初期化変数
        /// </summary>
        private bool m_bTrimWhiteSpace = false;
        /// <summary>
        /// 区切られた文字の初期化変数
        /// </summary>
        private char m_sDelimiteredCharacter = ',';
        /// <summary>
        /// 引用符で囲まれた文字の初期化変数
        /// </summary>
        private char m_sQuotedCharacter = '"';
        /// <summary>
        /// 引用符で囲まれたフィールドを有無の初期化変数
        /// </summary>
        private bool m_bHasFieldsEnclosedInQuotes = true;
        /// <summary>
        /// 未処理データ格納用キューの初期化変数
        /// </summary>
        private Queue<string> m_oNonProcessedData = new Queue<string>();

        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="sPath">カスタムストリームリーダ取得先：ファイルの絶対パス文字列</param>
        /// <param name="oEncoding">カスタムストリームリーダ取得先のエンコードタイプ</param>
        public CustomStreamReader(string sPath, System.Text.Encoding oEncoding)
            : base(sPath, oEncoding)
        {
        }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="oStream">カスタムストリームリーダ取得先：ストリーム</param>
        /// <param name="oEncoding">カスタムストリームリーダ取得先のエンコードタイプ</param>
        public CustomStreamReader(System.IO.Stream oStream, System.Text.Encoding oEncoding)
            : base(oStream, oEncoding)
        {
        }

        /// <summary>
        /// フィールド読込で改行をＣＲコードの改行を使用するか否かを取得または設定する値です
        /// </summary>
        public bool IsUseCrCodeNewLineOnReadFields
        {
            get
            {
                return m_bIsUseCrCodeNewLineOnReadFields;
            }
            set
            {
                // When this is true, a lone CR also splits lines while reading; otherwise only LF
                // and CRLF do.
                if (!(m_bIsUseCrCodeNewLineOnReadFields == value))
                {
                    m_bIsUseCrCodeNewLineOnReadFields = value;
                }
            }
        }

        /// <summary>
        /// 区切られた文字を取得または設定する値です
        /// </summary>
        public char DelimiteredCharacter
        {
            get
            {
                // Defaults to a comma and is passed unchanged to each parse.
                return m_sDelimiteredCharacter;
            }
            set
            {
                if (!(m_sDelimiteredCharacter == value))
                {
                    m_sDelimiteredCharacter = value;
                }
            }
        }

        /// <summary>
        /// 引用符で囲まれた文字を取得または設定する値です
        /// </summary>
        public char QuotedCharacter
        {
            get
            {
                // Defaults to a double quote.
                return m_sQuotedCharacter;
            }
            set
            {
                if (!(m_sQuotedCharacter == value))
                {
                    m_sQuotedCharacter = value;
                }
            }
        }

        /// <summary>
        /// 引用符で囲まれたフィールドを有無を取得または設定する値です
        /// </summary>
        public bool HasFieldsEnclosedInQuotes
        {
            get
            {
                return m_bHasFieldsEnclosedInQuotes;
            }
            set
            {
                if (!(m_bHasFieldsEnclosedInQuotes == value))
                {
                    m_bHasFieldsEnclosedInQuotes = value;
                }
            }
        }

        /// <summary>
        /// ホワイトスペース除去有無を取得または設定する値です
        /// </summary>
        public bool TrimWhiteSpace
        {
            get
            {
                return m_bTrimWhiteSpace;
            }
            set
            {
                if (!(m_bTrimWhiteSpace == value))
                {
                    m_bTrimWhiteSpace = value;
                }
            }
        }

        /// <summary>
        /// 終端判定を取得する値です					
        /// 注：サンプルのEndOfDataの仕様に従う
        /// </summary>
        public bool EndOfData
        {
            get
            {
                // A single empty entry left in the queue is the piece after a trailing line break,
                // so it counts as no data; for example, once "a\n" has been read and parsed, the
                // queue holds "", and EndOfData is true when the stream is at its end.
                return (NonProcessedData == null || NonProcessedData.Count < 1 || NonProcessedData.Count == 1 && string.IsNullOrEmpty(NonProcessedData.Peek())) && this.EndOfStream;
            }
        }

        /// <summary>
        /// 未処理データのキューを取得または設定する値
        /// </summary>
        private Queue<string> NonProcessedData
        {
            get
            {
                return m_oNonProcessedData;
            }
            set
            {
                if (!(m_oNonProcessedData == value))
                {
                    m_oNonProcessedData = value;
                }
            }
        }

        /// <summary>
        /// フィールド情報読込を行う
        /// </summary>
        /// <returns>成功時: フィールド配列 / 失敗時: null or フィールド配列を格納した例外</returns>
        public string[] ReadFields()
        {
            string[] rReturns = null;
            bool isError = false;
            StringBuilder oFields = new StringBuilder();

            while (true)
            {
                // With one line left, that line may be the unfinished tail of the last block, so
                // more text is read and joined to it before parsing.
                if (NonProcessedData == null || NonProcessedData.Count < 2) // 起動時Or改行単位後の解析終了後
                {
                    StringBuilder oAll = new StringBuilder();

                    if (NonProcessedData != null)
                    {
                        // The queue holds at most one entry here, so this carries over only that
                        // possibly partial line.
                        while (true)
                        {
                            if (NonProcessedData == null || NonProcessedData.Count < 1)// キューが空になるまで
                            {
                                break;
                            }
                            if (oAll.Length > 0)
                            {
                                oAll.Append(Environment.NewLine);
                            }
                            oAll.Append(NonProcessedData.Dequeue());
                        }
                    }

                    while (true)
                    {
                        if (this.EndOfStream)// ファイル終端
                        {
                            // At the end of the stream, text that is still gathered is processed.
                            // Otherwise a record still being assembled ends in
                            // FileFormatException, and a clean finish returns null.
                            if (oAll != null && oAll.Length > 0) // 残っているデータがあった場合
                            {
                                break;
                            }
                            else
                            {
                                if (isError) // フォーマット不正？
                                {
                                    // isError means a parse failed and the gathered text was
                                    // waiting for more lines, so running out of input at this
                                    // point is treated as a malformed file.
                                    throw new FileFormatException();
                                }
                                else
                            {
                                return null;// 通常終了
                            }
                        }
                        }
                        
                        char[] aBuffer = new char[1024];
                        int nCounut = ReadBlock(aBuffer, 0, aBuffer.Length);

                        if (nCounut >= 1) // ブロック読込成功
                        {
                            if (aBuffer != null)
                            {
                                string sBuffer = new string(aBuffer, 0, nCounut);
                                if (!string.IsNullOrEmpty(sBuffer))
                                {
                                    // Reading stops once the text holds a line break and does not
                                    // end in CR. A block that ends in CR may hold the first half
                                    // of a CRLF, so one more block is read to keep the pair
                                    // together.
                                    oAll.Append(sBuffer);
                            
                                    // ブロック内改行された場合の読込繰り返しの解除条件
                                        if (oAll.ToString().Last<char>() != '\r'
                                            && (oAll.ToString().Contains("\r\n")
                                            || oAll.ToString().Contains('\n')
                                            || (IsUseCrCodeNewLineOnReadFields && oAll.ToString().Contains('\r'))))
                                    {
                                        break;//繰り返し解除
                                    }
                                }
                        }
                    }
                    }

                    // CRLF becomes LF first, so it splits as one break rather than two.
                    string sNewLineFixed = oAll.ToString().Replace("\r\n", "\n");
                    if (IsUseCrCodeNewLineOnReadFields)
                    {
                        sNewLineFixed = sNewLineFixed.Replace('\r', '\n');
                    }

                    oAll.Clear();

                    if (NonProcessedData == null)
                    {
                        NonProcessedData = new Queue<string>();
                    }

                    // Every piece is queued, empty ones included; for example, "x\ny\n" yields
                    // "x", "y" and "".
                    foreach (string sItem in sNewLineFixed.Split('\n'))
                    {
                        if (string.IsNullOrEmpty(sItem))
                        {
                            NonProcessedData.Enqueue(sItem);
                        }
                        else
                        {
                            // A bare CR left inside a line is kept as it is here. It is widened to
                            // CRLF when the line is taken for parsing, as an embedded line break.
                            NonProcessedData.Enqueue(sItem);
                        }
                    }
                }

                if (NonProcessedData != null)
                {
                    if (NonProcessedData.Count >= 1)
                    {
                        if (oFields.Length > 0)
                        {
                            oFields.Append(Environment.NewLine);
                        }
                        // Lines after the first are joined with Environment.NewLine, so a field
                        // that spans lines keeps its break.
                        oFields.Append(NonProcessedData.Dequeue().Replace("\r", "\r\n"));

                        // An empty line with nothing gathered is not parsed, so blank lines
                        // between records produce no record.
                        if (!string.IsNullOrEmpty(oFields.ToString()))
                        {
                            if (LibString.AnalyzeDelimitedText(oFields.ToString(), DelimiteredCharacter, QuotedCharacter, HasFieldsEnclosedInQuotes, TrimWhiteSpace, out rReturns))
                            {
                                break;
                            }
                            else
                            {
                                // This marks a record as in progress, and the loop goes round to
                                // append the next line.
                                isError = true;
                            }
                        }
                    }
                }
            }

            // Holds the fields from the first text that parsed successfully.
            return rReturns;
        }
    }
}
