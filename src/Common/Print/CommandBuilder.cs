/*
 * Shared base for printer command builders. It holds the printer settings and a set of encodings,
 * all created once in the constructor, and offers static helpers that turn print strings into
 * bytes. GetByteData first rewrites the AI indicator characters through ReplaceAiIndicator. It
 * then splits the text at the binary begin and end markers, encoding plain runs with the chosen
 * encoding and converting the marked runs with HexStringToBytes. Derived builders call the
 * instance overloads, which pick the printer, UTF-8, IBM00858 or Shift_JIS encoding. Error codes
 * go into an optional StringCollection, and a result is written back only when MLComponent print
 * info is attached.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using TELRIVIA.MLV5.Common.Variable;
namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタ出力フォーマットの作成を行うコマンド出力クラスのための出力バッファに対する基底クラスです。
    /// </summary>
    public abstract class CommandBuilder
    {
        #region Fields

        /// <summary>
        /// プリンタ情報の設定値
        /// </summary>
        protected TELRIVIA.MLV5.Common.Printer.Printer m_oPrinter;

        /// <summary>
        /// Ascii文字列をByte配列化するためのエンコーディングオブジェクトです。
        /// </summary>
        protected MLEncoding m_oAscIIEncoding = null;

        /// <summary>
        /// プリンタで扱う文字列をByte配列化するためのエンコーディングオブジェクトです。
        /// </summary>
        protected MLEncoding m_oPrinterEncoding = null;

        /// <summary>
        /// サービスコマンドフォーマット版を作成時の変数等のコマンドのためのUTF8エンコーディングオブジェクトです。
        /// </summary>
        protected MLEncoding m_oUTF8Encoding = null;

        /// <summary>
        /// サービスコマンドフォーマット版を作成時の変数等のコマンドのためのShiftJISエンコーディングオブジェクトです。
        /// </summary>
        protected MLEncoding m_oShiftJISEncoding = null;

        /// <summary>
        /// サービスコマンドフォーマット版を作成時の変数等のコマンドのためのIBM-858エンコーディングオブジェクトです。
        /// </summary>
        protected MLEncoding m_oIBM00858Encoding = null;

        #region レイアウトに関わる部分

        /// <summary>
        /// レイアウト名称
        /// </summary>
        private string m_sLayoutName;

        #endregion

        /// <summary>
        /// プリント履歴を扱います。
        /// プリント時はnull以外の値を必ず指定してください。
        /// </summary>
        private PrintHistoryHandler m_oPrintHistoryHandler;

        /// <summary>
        /// MLComponentの情報
        /// </summary>
        private MLComponentPrintInfo m_oMLComponentPrintInfo;

        /// <summary>
        /// エラーメッセージを格納する配列
        /// </summary>
        private StringCollection m_oPrintErrorCorection;

        /// <summary>
        /// Pregenerateで呼び出した実行したかどうか
        /// pregenerate以外の際には、falseが自動的にセットされるようにする。
        /// publicにする理由は、面付け印刷で使用するため
        /// </summary>
        private bool m_bIsPregenerate;
        #endregion

        #region Properties

        /// <summary>
        /// PrintHistoryを利用しているか否かを取得します。
        /// </summary>
        public bool HasPrintHistoryHandler { get { return m_oPrintHistoryHandler != null; } }

        /// <summary>
        /// プリント履歴を扱います。
        /// プリント時はnull以外の値を必ず指定してください。
        /// </summary>
        public PrintHistoryHandler PrintHistoryHandler
        {
            // No check is made on the assigned value. HasPrintHistoryHandler only reports whether
            // the stored handler is non-null.
            set
            {
                m_oPrintHistoryHandler = value;
            }
            get
            {
                return m_oPrintHistoryHandler;
            }
        }

        /// <summary>
        /// MLComponentからコールされたか
        /// </summary>
        public bool IsMLComponent { get { return (m_oMLComponentPrintInfo != null); } }

        /// <summary>
        /// MLComponent設定取得設定
        /// </summary>
        public MLComponentPrintInfo MLComponentPrintInfo
        {
            get
            {
                return m_oMLComponentPrintInfo;
            }
            // Assigning a non-null value makes IsMLComponent true, which in turn lets
            // SetMLComponentResult write Result. Assigning null turns both off again.
            set
            {
                m_oMLComponentPrintInfo = value;
            }
        }
        
        /// <summary>
        /// エラーメッセージの取得設定
        /// </summary>
        public StringCollection PrintErrorCorection
        {
            get
            {
                return m_oPrintErrorCorection;
            }
            // The builder only adds to this collection, through ShowError. While it is null, error
            // codes are dropped without raising anything.
            set
            {
                m_oPrintErrorCorection = value;
            }
        }

        /// <summary>
        /// Pregenerateで呼出したかどうか
        /// </summary>
        public bool IsPregenerate
        {
            get
            {
                return m_bIsPregenerate;
            }
            // Nothing in this class resets the flag, and it starts false. While it is true,
            // IsBuildCommadWithPregeneratedCommand always returns false.
            set
            {
                m_bIsPregenerate = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CommandBuilderクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="sLayoutName">レイアウト名称</param>
        /// <param name="oPrinter">プリンタ情報</param>
        public CommandBuilder(string sLayoutName, TELRIVIA.MLV5.Common.Printer.Printer oPrinter)
        {
            m_sLayoutName = sLayoutName;
            // oPrinter must be non-null with BasicInfo set, because the printer encoding below is
            // built from its Codepage.
            m_oPrinter = oPrinter;
            
            // These encodings are shared by every later GetByteData overload on this instance, so
            // each overload only chooses which one to pass to the static conversion.
            m_oAscIIEncoding = new MLEncoding(Encoding.ASCII.WebName);
            m_oUTF8Encoding = new MLEncoding(Encoding.UTF8.WebName);
            //プリンタEncodingの取得にはプリンタ情報を使用
            m_oPrinterEncoding = new MLEncoding(m_oPrinter.BasicInfo.Codepage);
            m_oIBM00858Encoding = new MLEncoding("IBM00858");
            m_oShiftJISEncoding = new MLEncoding("shift_jis");
        }
        #endregion

        #region Methods

        /// <summary>
        /// 引数に<see cref="System.String">String</see>型値を渡すと、<see cref="System.Byte">Byte</see>型配列を返します。<br/>
        /// 内部では印字文字列（Ascii形式ですら変換する可能性がある）にエンコーディングを行っています。
        /// </summary>
        /// <param name="sValue">文字列値</param>
        /// <param name="IsQuateAiIndicator"> AI指定括弧可否 「'('」「')'」 が '\x07' '\x08' に該当する印字が可能か</param> 
        public static byte[] GetByteData(string sValue, System.Text.Encoding oEncoding, bool IsQuateAiIndicator = false)
        {

            //バイト値は作成時には、静的な領域を作成できないので動的に作成します。

            //出力用の配列
            byte[] byDatas = new byte[0];

            // Worked example, writing B and E for StaticConst.BinaryBegin and BinaryEnd, for the
            // text AB, B, 4142, E, C. The first pass encodes AB with oEncoding, converts 4142 into
            // bytes 0x41 and 0x42, and removes everything up to and including E. The next pass
            // finds no markers and encodes C.
            string sTmpValue = sValue;
            // AI指定文字(\x07と\x08)を処理する。
            sTmpValue = ReplaceAiIndicator(sTmpValue, IsQuateAiIndicator);   
            while (string.IsNullOrEmpty(sTmpValue) == false)
            {
                //中間処理文字の位置を得る。
                int nIndicator1 = sTmpValue.IndexOf(StaticConst.BinaryBegin);
                // Only the first begin and the first end marker are checked on each pass. If the
                // first end comes before the first begin, or either is missing, the whole
                // remainder is encoded as plain text, markers included.
                int nIndicator2 = sTmpValue.IndexOf(StaticConst.BinaryEnd);

                //中間処理文字がある場合
                if (nIndicator1 >= 0 && nIndicator2 >= 0 && nIndicator1 < nIndicator2)
                {
                    //中間処理文字の前にデータがある場合にはエンコーディングを処理して配列に追加
                    if (nIndicator1 > 0)
                    {
                        // Each Concat plus ToArray copies the bytes gathered so far into a new
                        // array, so the cost grows with the number of segments.
                        byDatas = byDatas.Concat(oEncoding.GetBytes(sTmpValue.Substring(0, nIndicator1))).ToArray();
                    }

                    //中間処理文字の後にデータがある場合にはエンコーディングを行わず（16進数文字列と認識し）変換して配列に追加
                    if ((nIndicator2 - nIndicator1 - 1) > 0)
                    {
                        // Text between the markers is read as hex pairs instead of being encoded.
                        // A pair of markers with nothing between them adds no bytes.
                        byDatas = byDatas.Concat(HexStringToBytes(sTmpValue.Substring(nIndicator1 + 1, nIndicator2 - nIndicator1 - 1))).ToArray();
                    }

                    //オブジェクトの変更値から中間処理文字までを取り去る。
                    sTmpValue = sTmpValue.Remove(0, nIndicator2 + 1);	//nIndicator2=文字属性終了文字なので＋１で排除
                }
                else
                {//中間処理文字が無い場合
                    //中間処理文字まで処理が終了してる場合にはエンコーディングを処理して配列に追加
                    byDatas = byDatas.Concat(oEncoding.GetBytes(sTmpValue)).ToArray();

                    //印字文字データの最後なのでsTmpValueをクリアして空にして終了。
                    sTmpValue = string.Empty;
                }
            }

            return byDatas;
        }

        /// <summary>
        /// 十六進数のByte配列を扱いやすくする
        /// </summary>
        /// <param name="sHexString">プレーンの十六進数の文字列</param>
        ///  <returns>Byte配列</returns>
        public static byte[] HexStringToBytes(string sHexString)
        {
            // Pairs are read at each odd index, so 0A1B gives 0x0A and then 0x1B, and an
            // odd-length string loses its last character. Two spaces count as 00, while any other
            // non-hex pair makes Convert.ToByte throw FormatException. An empty string returns an
            // empty array.
            byte[] bytetmp = new byte[0];
            for (int i = 0; i < sHexString.Length; i++)
            {
                if (i % 2 != 0)
                {
                    string stmp = sHexString.Substring(i - 1, 2);
                    if (stmp == "  ")
                    {
                        stmp = "00";
                    }
                    byte byValue = Convert.ToByte(stmp, 16);        // 16進数形式の文字列を1バイトに変換.
                    // The array grows by one byte per pair, copying the earlier bytes each time.
                    Array.Resize(ref bytetmp, bytetmp.Length + 1);  // 1バイト分拡張
                    bytetmp[(bytetmp.Length - 1)] = byValue;	    // そして格納.
                }
            }

            return bytetmp;
        }

        /// <summary>
        /// INPUT図形、グラフィック図形のピクセルデータを設定します。
        /// </summary>
        /// <param name="oGraphic">グラフィック図形</param>
        /// <param name="sDesignObjectData">デザインオブジェクトデータ</param>
        public static void SetPrintInputGraphicData(TELRIVIA.MLV5.Common.Design.Data.Graphic oGraphic,
                                                    string sDesignObjectData,
                                                    TELRIVIA.MLV5.Common.File.Data.MLFile oLayoutFile,
                                                    TELRIVIA.MLV5.Common.File.Data.MLFile oGlobalFile)
        {
            // The print pixel data is reset first. It stays empty when no prefix matches, the
            // image cannot be loaded, or the referenced graphic is missing. Each prefix must be
            // followed by at least one character, since the length must exceed the prefix length.
            oGraphic.InitPrintGraphicData();

            //登録方法の違い
            if (sDesignObjectData.Length > "Path=".Length
                && sDesignObjectData.Substring(0, "Path=".Length) == "Path=")
            {
                //パス接頭辞を切り出す。(Path=xxx → xxx)
                string sPath = sDesignObjectData.Substring("Path=".Length, sDesignObjectData.Length - "Path=".Length);

                BitmapSource oBitmapSource = LibImage.GetBitmapSource(sPath);

                if (oBitmapSource != null)
                {
                    Byte[] oGraphicData = null;

                    // ActualConvertMethod picks the conversion. None keeps 32 bpp pixels, Simple
                    // makes 1 bpp using SimpleGraphicAdjust, and HalfTone makes 1 bpp by
                    // halftoning. Any other value throws InvalidOperationException.
                    switch (oGraphic.ActualConvertMethod)
                    {
                        case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.None:
                            oGraphicData = LibImage.Get32bppPixelsFromBitmapSource(oBitmapSource, true);
                            break;
                        case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.Simple:
                            oGraphicData = LibImage.Get1bppPixelsFromBitmapSource(oBitmapSource, oGraphic.SimpleGraphicAdjust);
                            break;
                        case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.HalfTone:
                            oGraphicData = LibImage.Get1bppPixelsFromHalftonBitmapSource(oBitmapSource);
                            break;

                        default:
                            throw new InvalidOperationException();
                    }

                    if (oGraphicData != null)
                    {
                        oGraphic.SetPrintGraphicData(oBitmapSource.PixelWidth, oBitmapSource.PixelHeight, oGraphicData);
                    }

                }
            }
            else if (sDesignObjectData.Length > "Local=".Length
                && sDesignObjectData.Substring(0, "Local=".Length) == "Local=")
            {
                //ローカル接頭辞を切り出す。(Local=xxx → xxx)
                string sGraphicName = sDesignObjectData.Substring("Local=".Length, sDesignObjectData.Length - "Local=".Length);

                // The text after Local= must be an integer, or int.Parse throws. It selects a
                // graphic in the layout file, and a null result leaves the graphic with no print
                // data.
                TELRIVIA.MLV5.Common.Graphic.Data.Graphic oRefGraphic = oLayoutFile.Graphics.GetGraphic(int.Parse(sGraphicName));

                if (oRefGraphic != null)
                {
                    oGraphic.SetPrintGraphicData(oRefGraphic.PixelWidth, oRefGraphic.PixelHeight, oRefGraphic.GraphicData);
                }
            }
            else if (sDesignObjectData.Length > "Global=".Length
                && sDesignObjectData.Substring(0, "Global=".Length) == "Global=")
            {
                //グローバル接頭辞を切り出す。(Global=xxx → xxx)
                string sGraphicName = sDesignObjectData.Substring("Global=".Length, sDesignObjectData.Length - "Global=".Length);

                // Same handling as Local, except that the number selects a graphic in oGlobalFile.
                TELRIVIA.MLV5.Common.Graphic.Data.Graphic oRefGraphic = oGlobalFile.Graphics.GetGraphic(int.Parse(sGraphicName));

                if (oRefGraphic != null)
                {
                    oGraphic.SetPrintGraphicData(oRefGraphic.PixelWidth, oRefGraphic.PixelHeight, oRefGraphic.GraphicData);
                }
            }
        }

        /// <summary>
        /// AI指定文字を削除取り消しするメソッドです。
        /// 削除取り消しの場合は、不定性のある文字列を表示する仕様非互換になり仕様決めていませんので、
        /// 削除した状態で表示してください。
        /// </summary>
        /// <param name="ObjectData">処理対象の文字列</param> 
        /// <param name="IsQuateAIIndicator">括弧使用フラグ</param>
        public static string ReplaceAiIndicator(string ObjectData,bool IsQuateAiIndicator) 
        {
            string sReturnString = ObjectData;
            // Example: text made of a start indicator, 01 and an end indicator becomes (01) when
            // IsQuateAiIndicator is true. When it is false, the indicators are removed and 01
            // remains.
            if (string.IsNullOrEmpty(sReturnString) == true)
            {
                return string.Empty;
            }
            if (IsQuateAiIndicator == true)
            {
                if (sReturnString.Contains(StaticConst.AiIndicatorStart))
                {
                    //括弧に置換え
                    sReturnString = sReturnString.Replace(StaticConst.AiIndicatorStart, '(');
                }
                if (sReturnString.Contains(StaticConst.AiIndicatorEnd))
                {
                    //括弧に置換え
                    sReturnString = sReturnString.Replace(StaticConst.AiIndicatorEnd, ')');
                }
            }
            else
            { //括弧の使用が現在のコードには無いので、削除
                if (sReturnString.Contains(StaticConst.AiIndicatorStart))
                {
                    //括弧は無かったことにする　( = 括弧の設定がが無効なので、括弧文字列が消える)
                    sReturnString = sReturnString.Replace(new string(StaticConst.AiIndicatorStart, 1), "");
                }
                if (sReturnString.Contains(StaticConst.AiIndicatorEnd))
                {
                    sReturnString = sReturnString.Replace(new string(StaticConst.AiIndicatorEnd, 1), "");
                }
            }
            return sReturnString;
        }

        /// <summary>
        /// バイナリ指定文字を削除するメソッドです。
        /// </summary>
        /// <param name="ObjectData">処理対象の文字列</param> 
        public static string RemoveBinaryIndicator(string ObjectData)
        {
            string sReturnString = ObjectData;
            if (string.IsNullOrEmpty(sReturnString) == true)
            {
                return string.Empty;
            }

                // Both binary markers are removed wherever they occur, and the text between them
                // is kept as it is. GetByteData, by contrast, converts that text from hex.
                if (sReturnString.Contains(StaticConst.BinaryBegin))
                {
                    sReturnString = sReturnString.Replace(StaticConst.BinaryBegin.ToString(), "");
                }

                if (sReturnString.Contains(StaticConst.BinaryEnd))
                {
                    sReturnString = sReturnString.Replace(StaticConst.BinaryEnd.ToString(), "");
                }
            return sReturnString;
        }

        /// <summary>
        /// MLComponentがプレジェネレイトコマンドを発行するかどうかの判定を行う
        /// </summary>
        /// <param name="oPrintOperationSettings">印刷設定</param>
        /// <param name="oDesignObject">該当するデザインオブジェクト</param>
        /// <returns>発行するかどうか</returns>
        public bool IsBuildCommadWithPregeneratedCommand(TELRIVIA.MLV5.Common.Input.Data.PrintOperationSettings oPrintOperationSettings, TELRIVIA.MLV5.Common.Design.Data.DesignObject oDesignObject)
        {
            //プレジェネレイトコマンドを使用の場合
            if (!IsPregenerate && oPrintOperationSettings.OtherSettings.IsPregeneratedCommands && oDesignObject.IsExistsPregeneratedCommands())
            {
                // All three conditions must hold: not in pregenerate mode, pregenerated commands
                // enabled in OtherSettings, and the design object having pregenerated commands. If
                // any one fails, the result is false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// PregeneratedCommandの紐づけを行う
        /// </summary>
        /// <param name="designObjectDest">紐づけ先のDesignObject</param>
        /// <param name="designObjectSrc">紐づけ元のDesignObject</param>
        protected void LinkPregeneratedCommand(TELRIVIA.MLV5.Common.Design.Data.DesignObject designObjectDest, TELRIVIA.MLV5.Common.Design.Data.DesignObject designObjectSrc)
        {
            //nullならリターン
            if (designObjectSrc.PregeneratedCommands == null || designObjectDest.PregeneratedCommands == null)
            {
                // If either collection is null, nothing is linked. Otherwise each source command
                // is appended after the destination's existing entries with no duplicate check, so
                // a second call adds them again.
                return;
            }

            foreach (TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand generatedCommand in designObjectSrc.PregeneratedCommands)
            {
                designObjectDest.PregeneratedCommands.Add(generatedCommand);
            }
        }

        /// <summary>
        /// データを置き換えます。
        /// </summary>
        /// <param name="oOld">古いデータ</param>
        /// <param name="nIndex">置き換えるデータの位置</param>
        /// <param name="nLength">データを置き換える長さ</param>
        /// <param name="oData">新しいデータ</param>
        /// <returns>新しいデータ</returns>
        protected static byte[] ReplaceByteData(byte[] oOld, int nIndex, int nLength, byte[] oData)
        {
            //古いデータと新しいデータの長さの差から、新しいデータを格納する配列を作成
            byte[] oNew = new byte[oOld.Length - nLength + oData.Length];

            //古いデータの先頭から編集対象位置以前の範囲で新しいデータの先頭から同じ長さの範囲へコピー
            if (nIndex > 0)
            {
                // Example: oOld of 10 bytes, nIndex 3, nLength 2 and oData of 4 bytes gives 12
                // bytes. Old bytes 0 to 2 are kept, oData fills 3 to 6, and old bytes 5 to 9 move
                // to 7 to 11. nIndex plus nLength must not exceed oOld.Length, or the size or the
                // copies fall out of range.
                Array.Copy(oOld, oNew, nIndex);
            }

            //新しいデータの先頭から編集対象位置以前の範囲へ挿入する新規データをコピー
            Array.Copy(oData, 0, oNew, nIndex, oData.Length);

            //古いデータの編集対象位置+編集対象文字列長以降の範囲で新しいデータの編集対象位置+挿入する新規データの
            //長さの範囲へコピー
            if (oOld.Length - (nIndex + nLength) > 0)
            {
                // This copy is skipped when the replaced range reaches the end of oOld, since
                // nothing follows it.
                Array.Copy(oOld, nIndex + nLength, oNew, nIndex + oData.Length, oOld.Length - (nIndex + nLength));
            }

            return oNew;
        }

        /// <summary>
        /// プリンタ出力用のByte変換を行います
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        protected byte[] GetByteData(string sValue)
        {
            // The optional flag stays false, so AI indicators are removed rather than turned into
            // parentheses.
            return GetByteData(sValue, m_oPrinterEncoding.Encoding);
        }

        /// <summary>
        /// プリンタ出力用のByte変換を行います
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        protected byte[] GetByteDataUTF8(string sValue)
        {
            // The same conversion with UTF-8. Marked binary runs still become raw hex bytes that
            // are not UTF-8 encoded.
            return GetByteData(sValue, m_oUTF8Encoding.Encoding);
        }

        /// <summary>
        /// Uses the IBM00858 encoding created in the constructor, with AI indicators removed.
        /// </summary>
        protected byte[] GetByteDataIBM00858(string sValue)
        {
            //IBM008858で対応しない場合なので、第三引数はfalseで良い
            return GetByteData(sValue, m_oIBM00858Encoding.Encoding);
        }

        /// <summary>
        /// Uses the Shift_JIS encoding created in the constructor, with AI indicators removed.
        /// </summary>
        protected byte[] GetByteDataShiftJIS(string sValue)
        {
            //ShiftJISで対応しない場合なので、第三引数はfalseで良い
            //サービスコマンドフォーマット版では、「'」「(」「)」は、AI優先文字列起動などのコマンドで使用するので、
            //もし、印字値に「(」「)」が表示される場合、改ざんが行われることになる
            return GetByteData(sValue, m_oShiftJISEncoding.Encoding);
        }


        /// <summary>
        /// プリンタ出力用のByte変換を行います
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        protected byte[] GetByteData(string sValue, bool IsQuateAiIndicator)
        {
            // Lets the caller choose whether AI indicators become parentheses, still using the
            // printer encoding.
            return GetByteData(sValue, m_oPrinterEncoding.Encoding, IsQuateAiIndicator);
        }

        /// <summary>
        /// エラーメッセージの表示
        /// </summary>
        /// <param name="sCode">メッセージID</param>
        protected void ShowError(string sCode)
        {
            // Only the code is recorded. With no collection assigned, the error is dropped.
            if (m_oPrintErrorCorection != null)
            {
                m_oPrintErrorCorection.Add(sCode);
            }
        }

        /// <summary>
        /// エラーメッセージの表示
        /// </summary>
        /// <param name="sCode">メッセージID</param>
        /// <param name="oArgs">パラメータ</param>
        protected void ShowError(string sCode, params object[] oArgs)
        {
            // oArgs is not stored. Only sCode is added, the same as in the one-argument overload.
            if (m_oPrintErrorCorection != null)
            {
                m_oPrintErrorCorection.Add(sCode);
            }
        }

        /// <summary>
        ///MLComponentの戻り値を設定するメソッド
        /// </summary>
        /// <param name="nResult">結果</param>
        protected void SetMLComponentResult(int nResult)
        {
            // Has no effect unless MLComponentPrintInfo has been assigned.
            if (IsMLComponent)
            {
                this.MLComponentPrintInfo.Result = nResult;
            }
        }
        #endregion
    }
}
