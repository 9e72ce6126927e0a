/*
 * Produces placeholder print data for each kind of design object. Each helper returns true for no
 * error and hands back a string array whose size depends on the kind. The graphic helper also
 * fills the graphic's own print pixel data, taken from a bitmap file, pasted or referenced graphic
 * data, or an embedded no-image picture. When a needed source is missing,
 * ErrorSettings.IsGraphicConvert decides between adding an error code and returning false, or
 * returning true with no pixel data. Error codes collect in m_oPrintErrorCorection, and
 * IsDetectBadBitmap runs the bad bitmap check at most once for each flag the caller passes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンングメッセージを作成するクラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region Fields

        /// <summary>
        /// 指定したレイアウト以下で使用しているInput図形の EscCommand の編集制御名称のFileData(Byte配列)をメモリ上のレイアウトへ保存
        /// </summary>
        private class InputDateTimeEditInfo
        {
            /// <summary>
            /// 編集する変数情報を指定して初期化します。
            /// </summary>
            /// <param name="oNumber">変数情報</param>
            public InputDateTimeEditInfo(TELRIVIA.MLV5.Common.Variable.Data.VariableNumber oNumber)
            {
                // A new entry always starts as not yet edited, pairing the given variable number
                // with that flag.
                this.VariableNumber = oNumber;
                this.IsEdited = false;
            }

            /// <summary>
            /// 編集（Escコマンド編集）する変数情報
            /// </summary>
            public TELRIVIA.MLV5.Common.Variable.Data.VariableNumber VariableNumber { set; get; }

            /// <summary>
            /// 編集済みかどうか
            /// </summary>
            public bool IsEdited { set; get; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Graphicオブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oGraphic">Graphicオブジェクト</param>
        /// <param name="oData">ダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetGraphicDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Graphic oGraphic,
                                         out string[] oData)
        {
            // The out array has one element. It is filled in the finally block, so the caller gets
            // it on every exit, including when an exception escapes.
            oData = new string[1];
            string sGraphicName = string.Empty;

            // Pixel data is reset before anything else, so every early return and every unhandled
            // GraphicType leave the graphic without print data.
            oGraphic.InitPrintGraphicData();

            try
            {
                int nPixelWidth;
                int nPixelHeight;
                byte[] oGraphicData;

                //固定図形または参照図形名指定のみの参照図形
                if (oGraphic.GraphicType == TELRIVIA.MLV5.Common.Design.EnumGraphicType.BitMap || (oGraphic.GraphicType == TELRIVIA.MLV5.Common.Design.EnumGraphicType.Call && oGraphic.CallType == TELRIVIA.MLV5.Common.Design.EnumCallType.NameOnly))
                {
                    //ファイル名指定の固定図形と参照図形
                    if (oGraphic.EntryMethod == TELRIVIA.MLV5.Common.Design.EnumEntryMethod.Path && oGraphic.GraphicType != TELRIVIA.MLV5.Common.Design.EnumGraphicType.Call)
                    {
                        // Only a BitMap graphic entered by path loads a file here. A name-only
                        // Call, or a BitMap with another entry method, takes the else branch and
                        // uses the pasted pixel size and GraphicData.
                        string sPath = oGraphic.FileName;
                        //相対ファイルパスの場合は、レイアウトへの相対とする
                        if (Path.IsPathRooted(sPath) == false)
                        {
                            // A relative FileName is resolved against the base folder obtained for
                            // nLayoutType. An absolute path is used unchanged.
                            string sBasePath = GetBasePathFromLayoutType(nLayoutType);
                            sPath = LibString.GetRootedPathFromBasePath(sBasePath, sPath);
                        }

                        BitmapSource oBitmapSource = null;

                        //ビットマップファイルの読み込み
                        try
                        {
                            // A missing file is an error only when IsGraphicConvert is set.
                            // Otherwise the method returns true with no pixel data.
                            if (System.IO.File.Exists(sPath) != true)
                            {
                                if (m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
                                {
                                    ShowError("Err07060101", new object[] { oGraphic.Name });
                                    return false;
                                }
                                else
                                {
                                    //ダミーデータはNULLのまま
                                    return true;
                                }
                            }

                            oBitmapSource = LibImage.GetBitmapSource(sPath);
                        }
                        catch (Exception oException)
                        {
                            // A load failure is passed to PutExceptionLog and then handled like a
                            // null bitmap below, so the exception does not leave this method.
                            PutExceptionLog(oException);
                        }

                        // An unreadable file follows the same rule as a missing one but records
                        // its own error code.
                        if (oBitmapSource == null)
                        {
                            if (m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
                            {
                                ShowError("Err07060102", new object[] { oGraphic.Name });

                                return false;
                            }
                            else
                            {
                                //ダミーデータはNULLのまま
                                return true;
                            }
                        }

                        nPixelWidth = oBitmapSource.PixelWidth;
                        nPixelHeight = oBitmapSource.PixelHeight;

                        // The rules match the static SetPrintInputGraphicData. None keeps 32 bpp
                        // pixels, Simple and HalfTone give 1 bpp, and other values throw
                        // InvalidOperationException.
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
                    }
                    else
                    {
                        //HACK:ここでは図形種別が固定または参照図形名指定なので、PrintPixelHeight、PrintPixelWithとGraphicDataは
                        //     リソース図形からのコピーの場合（ファイル指定（エディタ機能の一つ）やPresetファイルの場合を除く
                        //     ので、PastePixelHeight、PastePixelWidthを参照する。また、GraphicDataは、
                        //     GetPrintGraphicDataで取得して参照して良い
                        nPixelWidth = oGraphic.PastePixelWidth;
                        nPixelHeight = oGraphic.PastePixelHeight;
                        //HACK:GetPrintGraphicDataは行わない。oGraphic.InitPrintGraphicData前処理において
                        //     GraphicDataは該当データへの参照に上書きされているたため、呼び出した場合はその参照を辿って処理
                        //     したことになるため
                        oGraphicData = oGraphic.GraphicData;
                    }

                    //ピクセルデータの生成
                    oGraphic.SetPrintGraphicData(nPixelWidth, nPixelHeight, oGraphicData);
                }
                //入力図形
                else if (oGraphic.GraphicType == TELRIVIA.MLV5.Common.Design.EnumGraphicType.Input)
                {
                    //埋め込みリソースから NoImage.png をロード
                    BitmapImage oBitmapImage = new BitmapImage();
                    // Input graphics get placeholder pixels from an embedded resource instead of
                    // from a file.
                    oBitmapImage.BeginInit();
                    oBitmapImage.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("MLComponent.Common.Images.Input.NoImage.png");
                    oBitmapImage.EndInit();

                    if (oBitmapImage != null)
                    {
                        switch (oGraphic.ActualConvertMethod)
                        {
                            // Unlike the file branch, None here still converts to 1 bpp. It passes
                            // the fixed value 128 where Simple passes SimpleGraphicAdjust.
                            case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.None:
                                oGraphic.SetPrintGraphicData(oBitmapImage.PixelWidth, oBitmapImage.PixelHeight,
                                    LibImage.Get1bppPixelsFromBitmapSource(oBitmapImage, 128));
                                break;
                            case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.Simple:
                                oGraphic.SetPrintGraphicData(oBitmapImage.PixelWidth, oBitmapImage.PixelHeight,
                                    LibImage.Get1bppPixelsFromBitmapSource(oBitmapImage, oGraphic.SimpleGraphicAdjust));
                                break;
                            case TELRIVIA.MLV5.Common.Design.EnumConvertMethod.HalfTone:
                                oGraphic.SetPrintGraphicData(oBitmapImage.PixelWidth, oBitmapImage.PixelHeight,
                                    LibImage.Get1bppPixelsFromHalftonBitmapSource(oBitmapImage));
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                    }
                }
                //参照図形の参照図形名指定以外の場合
                else if (oGraphic.GraphicType == TELRIVIA.MLV5.Common.Design.EnumGraphicType.Call)
                {
                    //備考１：データベース図形（参照図形）は参照図形名指定のみのため、ここには来ない
                    //備考２：エディタでの図形保存動作の仕様上（図形ファイルの参照図形をメモリへ保存時に参照図形の
                    //        参照元図形が見つからないと保存しない）ここにも来ない

                    TELRIVIA.MLV5.Common.Graphic.Data.Graphic oRefGraphic = null;
                    // Local looks the name up in the layout file, and Global looks in the global
                    // file only when one is loaded. Preset finds nothing. Preset, and Global
                    // without a global file, therefore reach the missing-graphic handling below.
                    switch (oGraphic.CallType)
                    {
                        case TELRIVIA.MLV5.Common.Design.EnumCallType.Local:
                            oRefGraphic = m_oLayoutFile.Graphics.GetGraphic(oGraphic.CallName);
                            break;
                        case TELRIVIA.MLV5.Common.Design.EnumCallType.Global:
                            if (m_oGlobalFile != null)
                            {
                                oRefGraphic = m_oGlobalFile.Graphics.GetGraphic(oGraphic.CallName);
                            }
                            break;
                        case TELRIVIA.MLV5.Common.Design.EnumCallType.Preset:
                            break;
                    }

                    // A missing referenced graphic records its own code when IsGraphicConvert is
                    // set. Otherwise it is tolerated with no pixel data.
                    if (oRefGraphic == null)
                    {
                        if (m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
                        {
                            ShowError("Err07060103", new object[] { oGraphic.Name });
                            return false;
                        }
                        else
                        {
                            //ダミーデータはNULLのまま
                            return true;
                        }
                    }

                    //ピクセルデータの生成
                    oGraphic.SetPrintGraphicData(oRefGraphic.PixelWidth, oRefGraphic.PixelHeight, oRefGraphic.GraphicData);
                }

                // Reached for every handled type and also for any other GraphicType, which gets no
                // pixel data.
                return true;
            }
            finally
            {
                // sGraphicName is never reassigned in this method, so this slot always receives
                // the value it started with.
                oData[0] = sGraphicName;
            }
        }

        /// <summary>
        /// Lineオブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oLine">Lineオブジェクト</param>
        /// <param name="oData">Lineオブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetLineDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Line oLine, out string[] oData)
        {
            // Element 1 is an empty string and element 0 is left null. The shape helpers below
            // follow the same pattern with their own array sizes.
            oData = new string[2];
            oData[1] = string.Empty;//何もデータなし

            return true;
        }

        /// <summary>
        /// 四角形オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRectangle">四角形オブジェクト</param>
        /// <param name="oData">四角形オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetRectangleDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Rectangle oRectangle, out string[] oData)
        {
            // Three elements: the first stays null and the other two are empty strings. The method
            // always succeeds.
            oData = new string[3];
            oData[1] = string.Empty; //何もデータなし
            oData[2] = string.Empty; //何もデータなし

            return true;
        }

        /// <summary>
        /// 三角形オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oTriangle">三角形オブジェクト</param>
        /// <param name="oData">三角形オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetTriangleDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Triangle oTriangle, out string[] oData)
        {
            // Same shape as the rectangle data: three elements with the first left null.
            oData = new string[3];
            oData[1] = string.Empty;//何もデータなし
            oData[2] = string.Empty;//何もデータなし

            return true;
        }

        /// <summary>
        /// 円オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oCircle">円オブジェクト</param>
        /// <param name="oData">円オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetCircleDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Circle oCircle, out string[] oData)
        {
            // Same shape as the rectangle data: three elements with the first left null.
            oData = new string[3];
            oData[1] = string.Empty; //何もデータなし
            oData[2] = string.Empty; //何もデータなし

            return true;
        }

        /// <summary>
        /// 自動図形オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oAutoShape">自動図形オブジェクト</param>
        /// <param name="oData">自動図形のダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetAutoShapeDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.AutoShape oAutoShape, out string[] oData)
        {
            // A single null element, always reported as success.
            oData = new string[1];

            return true;
        }

        /// <summary>
        /// 表オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oTable">表オブジェクト</param>
        /// <param name="oData">表オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetTableDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Table oTable, out string[] oData)
        {
            // Table data uses the same three-element shape as the rectangle, with the first left
            // null.
            oData = new string[3];
            oData[1] = string.Empty; //何もデータなし
            oData[2] = string.Empty; //何もデータなし
            return true;
        }

        /// <summary>
        /// 反転オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oReverse">反転オブジェクト</param>
        /// <param name="oData">反転オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetReverseDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Reverse oReverse, out string[] oData)
        {
            // A single null element, always reported as success.
            oData = new string[1];

            return true;
        }

        /// <summary>
        /// 赤色部オブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRedArea">赤色部オブジェクト</param>
        /// <param name="oData">赤色部オブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetRedAreaDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.RedArea oRedArea, out string[] oData)
        {
            // A single null element, always reported as success.
            oData = new string[1];

            return true;
        }

        /// <summary>
        /// 印字コマンドオブジェクトのダミーデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oCommand">印字コマンドオブジェクト</param>
        /// <param name="oData">印字コマンドオブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetCommandDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Command oCommand,
                                         out string[] oData)
        {
            // As in the graphic helper, oData[0] is set in finally. A failed variable lookup
            // therefore still returns whatever sCommand held at that point, which is still its
            // starting value.
            oData = new string[1];
            string sCommand = string.Empty;

            try
            {
                // Paste data is checked before variable data, and variable data before file data.
                // When none is set, the command stays at its starting value, although escape
                // handling can still run on it.
                if (oCommand.IsDataPaste)
                {
                    sCommand = oCommand.PasteCommand;
                }
                else if (oCommand.IsDataVariable)
                {
                    int nIndex;
                    TELRIVIA.MLV5.Common.Variable.Data.VariableItem oVariableItem;

                    // A failed lookup records Cmp00000321 for a global reference and Cmp00000320
                    // otherwise. It then returns before any escape handling.
                    if (GetVariableItem(nLayoutType, oCommand.VariableReference, oCommand.VariableNumber, out nIndex, out oVariableItem) == false)
                    {
                        if (oCommand.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
                        {
                            ShowError("Cmp00000321");
                        }
                        else
                        {
                            ShowError("Cmp00000320");
                        }

                        return false;
                    }

                    int nVariableLength = oVariableItem.Length;
                    // The shared builder is cleared before reuse, so text from an earlier call
                    // never leaks into this command.
                    m_oStringBuilder.Length = 0;
                    m_oStringBuilder.Append(oCommand.VariablePrefix);

                    // Binary variables are written as one hex pair per byte between the binary
                    // markers, and text variables as that many zero characters. Example with
                    // Length 3: text gives 000, and binary gives the begin marker, 303030 and the
                    // end marker. Both are wrapped in VariablePrefix and VariableSuffix.
                    if (oVariableItem.IsBinaryData)
                    {
                        m_oStringBuilder.Append(StaticConst.BinaryBegin);

                        for (int i = 0; i < oVariableItem.Length; i++)
                        {
                            m_oStringBuilder.Append("30");
                        }

                        m_oStringBuilder.Append(StaticConst.BinaryEnd);
                    }
                    else
                    {
                        m_oStringBuilder.Append(new string('0', nVariableLength));
                    }

                    m_oStringBuilder.Append(oCommand.VariableSuffix);
                    sCommand = m_oStringBuilder.ToString();
                }
                else if (oCommand.IsDataFile)
                {
                    // File data is carried as Base64 text.
                    sCommand = oCommand.GetFileDataBase64String();
                }

                if (oCommand.IsEscapeDataFormat)
                {
                    //HACK:改行とエスケープ文字に関しては、Printer.Data側の内部処理で改行コードに相当する'\n'＋エスケープ文字に相当する'^'となること
                    //     を避けるためにスタッフの一時文字’＋'^'に置換している
                    //     文字'^'そのものについては、プリンタエミュレータによって確認する上で該当文字列が変化しないようにするため、
                    //     Ascii指定の場合にはそのまま、Ascii以外の場合には置換えた二重の'^'にして対処することにしている。
                    //     理由としては、状態システムで文字’文字そのものを扱う場合と、'^'+文字の形式でエスケープを扱う場合があるため、
                    //     '^'+文字の形式でエスケープを扱った結果が文字そのものとなるのと、文字そのものを重複して扱うことを避けるため。
                    sCommand = sCommand.Replace("^^", "\x01");//一時文字に全部置換え
                    // Example: a^^b^c becomes a, \x01, b^c after the first replace. Next, the
                    // single ^ becomes EscCharacter, and finally \x01 turns back into ^, giving
                    // a^b, EscCharacter, c. The order matters: replacing single ^ first would turn
                    // each half of ^^ into an escape.
                    sCommand = sCommand.Replace('^', StaticConst.EscCharacter);//エスケープに置換え
                    sCommand = sCommand.Replace('\x01', '^');//一時文字を’に置換え
                }

                return true;
            }
            finally
            {
                oData[0] = sCommand;
            }
        }

        /// <summary>
        /// RFID情報のコマンドデータを作成します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRfid">RFIDオブジェクト</param>
        /// <param name="oData">RFIDオブジェクトのダミーデータ</param>
        /// <returns>成否(true=エラーなし)</returns>
        private bool GetRfidDummyData(int nLayoutType, TELRIVIA.MLV5.Common.Design.Data.Rfid oRfid, out string[] oData)
        {
            oData = new string[1];

            // A fixed marker string is returned as the only element, always with success.
            oData[0] = "@NOT_PRINT_ITEM@";

            return true;
        }

        /// <summary>
        /// エラーメッセージの表示
        /// </summary>
        /// <param name="sCode">メッセージID</param>
        private void ShowError(string sCode)
        {
            // Only the code is added, and nothing happens while m_oPrintErrorCorection is null.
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
        private void ShowError(string sCode, params object[] oArgs)
        {
            // The arguments, such as the graphic name passed by GetGraphicDummyData, are not
            // stored. Only the code is added.
            if (m_oPrintErrorCorection != null)
            {
                m_oPrintErrorCorection.Add(sCode);
            }
        }

        /// <summary>
        /// 例外ログを出力します（何も行いません）。
        /// </summary>
        /// <param name="oException">例外</param>
        public void PutExceptionLog(Exception oException)
        {
        }

        /// <summary>
        /// 例外メッセージを保持する構造体
        /// </summary>
        private struct ExceptionMessage
        {
            public const string InvalidTableFileVersion = "Invalid TableFile Version";
            public const string InvalidCheckTableFileVersion = "Invalid CheckTableFile Version";
        }

        /// <summary>
        /// MLComponentの戻り値を設定するメソッド
        /// </summary>
        /// <param name="nResult">結果</param>
        private void SetMLComponentResult(int nResult)
        {
            // Result is written only while IsMLComponent is true.
            if (IsMLComponent)
            {
                this.MLComponentPrintInfo.Result = nResult;
            }
        }

        /// <summary>
        /// 黒本黒玉設定の印刷動作を行うかどうか取得するメソッド
        /// </summary>
        /// <param name="bIsDetectBadBitmapExecuted">黒本黒玉設定の印刷動作を実施有無（参照渡し）</param>
        /// <returns>黒本黒玉設定の印刷動作を実施フラグ</returns>
        private bool IsDetectBadBitmap(ref bool bIsDetectBadBitmapExecuted)
        {
            // The setting is read into a local variable so that the try and finally blocks see the
            // same value.
            bool IsDetectBadBitmap = this.m_oPrintOperationSettings.OtherSettings.IsDetectBadBitmap;
            // Once the caller's flag is set, later calls return false without running the check
            // again. The flag is not touched on this path.
            if (bIsDetectBadBitmapExecuted == true)
            {
                return false;
            }
            try
            {
                //黒本印刷設定が「使用する」で、MLComponentではない時点で印刷実施
                if (IsDetectBadBitmap && !this.IsMLComponent)
                {
                    // The check runs only when the setting is on and the call does not come from
                    // MLComponent. Its result is returned as it is.
                    bool sFlg = BitmapCheck.IsValidateBitmapBlack();
                    return sFlg;
                }
                return false;
            }
            finally
            {
                //印刷中フラグを設定
                if (IsDetectBadBitmap)
                {
                    // The flag is set whenever the setting is on, even when the check was skipped
                    // for MLComponent. Example: the first call with a false flag runs the check
                    // and sets the flag, and a second call with the same flag returns false at
                    // once.
                    bIsDetectBadBitmapExecuted = true;
                }
            }
        }
        #endregion
    }
}
