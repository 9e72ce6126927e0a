/*
 * Turns one print record's field array into a WPF canvas of positioned shapes, and prepares the
 * data that preview and silent printing read. CreateFixedDocument walks the layout's front design
 * objects in order and pairs each one with one record field after the header items. It renders
 * each object through the matching shape class and, when IsOutputPrintHistory allows, passes the
 * field value to OutputPrintHistory. GetPrintDocumentPageSize and IsOutPlaceOnColorLayout derive
 * page geometry and the printable area from the settings in m_oLayoutFile. CreatePreviewDataFile
 * copies records from m_oCurrentMappedFile into an appended CSV and saves one temporary copy of
 * each referenced layout file, while CreateDummyFile replaces m_oCurrentMappedFile with a single
 * synthetic record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Design.Data.Base;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Printer.Data;
using Library = TELRIVIA.MLV5.Common.Design.Library;
using LibFile = TELRIVIA.MLV5.Common.File.Library;
using Circle = TELRIVIA.MLV5.Common.Design.Data.Circle;
using Line = TELRIVIA.MLV5.Common.Design.Data.Line;
using Rectangle = TELRIVIA.MLV5.Common.Design.Data.Rectangle;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;
using Triangle = TELRIVIA.MLV5.Common.Design.Data.Triangle;

namespace TELRIVIA.MLV5.Common.Print
{
    using Table = TELRIVIA.MLV5.Common.Design.Data.Table;
    using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;
    /// <summary>
    /// 印刷作業前データ作成プロセスクラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        /// <summary>
        /// 固定ドキュメントを作成する。
        /// </summary>
        /// <param name="oPrintOffset">オフセット量[pixel 単位]</param>
        /// <param name="oDesignViewModel">デザインビュー モデル(シンボルの作成に利用する)</param>
        /// <param name="oRenderPointMatrix">オフセット量</param>
        /// <param name="bIsSheetRotated">シートが回転しているかどうかのフラグ (true : 回転している、false : 回転していない)</param>
        /// <param name="bIsMirrorRotated">折返しが回転しているかどうかのフラグ (true : 回転している、false : 回転していない)</param>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oObjectData">デザインオブジェクトデータ</param>
        /// <param name="oSheetPage">シート (結果を出力するパラメータ)</param>
        /// <returns>結果 (true : 成功、false : 失敗)</returns>
        private bool CreateFixedDocument(DesignViewModelBase oDesignViewModel, System.Drawing.Drawing2D.Matrix oRenderPointMatrix, bool bIsSheetRotated, bool bIsMirrorRotated, Point oPrintOffset, int nLayoutType, string[] oObjectData, ref Canvas oSheetPage)
        {
            // ret stays true until the catch block sets it to false. The finally block reads it to
            // decide whether to record history, so an object whose processing threw is not written
            // to the print history.
            bool ret = true;

            // 読み込んだプレビューデータの値を印刷するデータに変更する
            MLFile oLayoutFile = GetLayoutFile(nLayoutType);

            // Fields before this index belong to the record header, so front object i reads
            // oObjectData[HeaderItemCount + i]. The index is advanced in the finally block, so a
            // skipped or aborted object still consumes its field and the pairing stays aligned.
            int nDataIndex = StaticConst.PrintVariableData.HeaderItemCount;  // レコードの初期値位置(COMMON, TAIL, HEAD)が各13個のため14個めから

            // Only the front side's objects are rendered here. Their layout is picked by
            // nLayoutType through GetLayoutFile, while page geometry further down comes from
            // m_oLayoutFile.
            ArrayOfDesignObject oDesignObjects = oLayoutFile.DesignSettings.FrontSettings.DesignObjects;

            // Shared by all iterations and passed by ref to IsDetectBadBitmap from the Text and
            // Graphic cases, so whatever that call records carries over from one object to the
            // next.
            bool bIsBadBitmapDetect = false;
            for (int i = 0; i < oDesignObjects.Count; i++)
            {
                // Gcの有効化
                LibSystemResource.ExecuteGcCollectForced();

                // Works on a clone, so the preview data, colour values and graphic data set below
                // are not applied to the objects held by the layout file.
                var designObject = oDesignObjects[i].Clone() as DesignObject;
                string value = string.Empty;
                try
                {
                    string[] commandData = null;
                    // The object's field is itself a quoted, comma-separated list. Element 0 is
                    // the value, and elements 1 to 3 carry colour values that the shape cases
                    // below read by position.
                    LibString.AnalyzeDelimitedText(oObjectData[nDataIndex], ',', '"', true, false, out commandData);
                    value = commandData[0];
                    // An object marked as not printed is skipped. The finally block still runs, so
                    // the data index advances, and OutputPrintHistory records the marker as an
                    // empty string if history is allowed.
                    if (value == "@NOT_PRINT_ITEM@")
                    {
                        continue;
                    }

                    // 無効の場合は再度値を変更する
                    if (!designObject.IsEqualPreviewData(value))
                    {
                        // Preview data is rewritten only when the field value differs from what
                        // the object already holds. The printer's encoding is the default for that
                        // conversion.
                        var enc = m_oPrinterEncoding.Encoding;
                        // A two-dimension code overrides the printer encoding with its own
                        // DataEncoding only when its settings are a BaseQRSettings and it is
                        // either in binary input mode or a GS1 QR. A DataEncoding other than the
                        // three listed keeps the printer encoding.
                        if (designObject is TwoDimensionCode)
                        {
                            var tm = (designObject as TwoDimensionCode).TwoDimensionCodeSettings as BaseQRSettings;
                            if (tm != null)
                            {
                                if (tm.InputMode == EnumInputMode.Binary || tm is GS1QRSettings)
                                {
                                    switch (tm.DataEncoding)
                                    {
                                        case EnumDataEncoding.ShiftJIS:
                                            enc = System.Text.Encoding.GetEncoding("shift_jis");
                                            break;
                                        case EnumDataEncoding.IBM00858:
                                            enc = System.Text.Encoding.GetEncoding("IBM00858");
                                            break;
                                        case EnumDataEncoding.UTF8:
                                            enc = System.Text.Encoding.UTF8;
                                            break;
                                    }
                                }
                            }
                        }
                        designObject.SetPreviewData(value, enc);

                        if (designObject.ObjectType == EnumObjectType.Graphic)
                        {
                            // グラフィックの場合は、画像を印刷用画像に加工する
                            Graphic oGraphic = designObject as Graphic;
                            // Only input-driven graphics get print image data built from the field
                            // value. If that build throws, the graphic's print data is
                            // reinitialised instead of failing the page, and the Graphic case
                            // below then checks HasPrintGraphic.
                            if (oGraphic.GraphicType == EnumGraphicType.Input)
                            {
                                try
                                {
                                    CommandBuilder.SetPrintInputGraphicData(oGraphic, value, oLayoutFile, m_oGlobalFile);
                                }
                                catch
                                {
                                    oGraphic.InitPrintGraphicData();
                                }
                            }
                        }
                    }

                    // カラープリントで印刷エリア外の場合の処理を行う
                    if (IsOutPlaceOnColorLayout(designObject))
                    {
                        // The error setting chooses between two outcomes. One aborts the whole
                        // page with false. The other shows a warning and skips only this object,
                        // which is then never added to the canvas.
                        if (m_oPrintOperationSettings.ErrorSettings.IsOutsidePaper)
                        {
                            ShowError("Err09020009", designObject.Name);    // 特定用紙訂正を使用したカラープリントにおいて、テキストオブジェクトが印刷エリア外のため、印刷できませんでした。\nオブジェクト名 : {0}
                            ret = false;
                            return ret;
                        }
                        else
                        {
                            ShowError("Wrn09020010", designObject.Name);    // 特定用紙訂正を使用したカラープリントにおいて、テキストオブジェクトが印刷エリア外のため、印刷エリア内に印刷位置を補正して印刷しました。\nオブジェクト名 : {0}
                            continue;
                        }
                    }

                    // Filled by whichever shape class renders the object. It gives the placement
                    // point in printer dots, which is converted to pixels after the switch.
                    IntPoint oPictureBoxMaxSize = new IntPoint();
                    UIElement oUIElement;

                    // オブジェクトの種類により処理を分ける
                    switch (designObject.ObjectType)
                    {
                        case EnumObjectType.Text:
                            {
                                if (IsDetectBadBitmap(ref bIsBadBitmapDetect))
                                {
                                    ShowError("Err09020013");   // プリンターの拡張印刷領域を超える画像は印刷できません。処理を中止しました。
                                    return false;
                                }

                                Text text = designObject as Text;
                                if (text.ForeGroundColor != null)
                                {
                                    // For text, elements 1, 2 and 3 of the field set the
                                    // foreground, background and line colours. Each is assigned
                                    // only when the object has that colour.
                                    text.ForeGroundColor.VariableValue = commandData[1];
                                }
                                if (text.BackGroundColor != null)
                                {
                                    text.BackGroundColor.VariableValue = commandData[2];
                                }
                                if (text.LineColor != null)
                                {
                                    text.LineColor.VariableValue = commandData[3];
                                }

                                var info = m_oPrinterManager.Printers[m_sPrinterName].PrinterInfo;
                                // Converts the printer's dots per millimetre to dots per inch. For
                                // example, 8 dots/mm gives 203.2, rounded to 203, and 12 gives
                                // 304.8, rounded to 305.
                                int printerDpi = (int)Math.Round((info.Device.Dpm * 25.4));

                                Input.EnumWindowsFontPrintType windowsFontType = m_oPrintOperationSettings.PrintSettings.WindowsFontPrintType;

                                // テキストオブジェクトの表示を取得する。
                                TextShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, text, printerDpi, windowsFontType, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Barcode:
                            {
                                Barcode barcode = designObject as Barcode;
                                try
                                {
                                    // バーコードオブジェクトの表示を取得する。
                                    BarcodeShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, barcode, m_bIsSizeRevisionOnColorPrint, out oUIElement, out oPictureBoxMaxSize);
                                }
                                catch
                                {
                                    // A barcode that fails to render is skipped with no message.
                                    // The other objects on the page are still placed.
                                    continue;
                                }
                                break;
                            }
                        case EnumObjectType.TwoDimensionCode:
                            {
                                TwoDimensionCode twoDimensionCode = designObject as TwoDimensionCode;
                                try
                                {
                                    // 二次元コードオブジェクトの表示を取得する。
                                    TwoDimensionCodeShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, twoDimensionCode, m_bIsSizeRevisionOnColorPrint, out oUIElement, out oPictureBoxMaxSize);
                                }
                                catch
                                {
                                    // A two-dimension code that fails to render is skipped
                                    // silently, like a barcode.
                                    continue;
                                }
                                break;
                            }
                        case EnumObjectType.CompositeSymbol:
                            {
                                CompositeSymbol compositeSymbol = designObject as CompositeSymbol;
                                try
                                {
                                    // コンポジットシンボルオブジェクトの表示を取得する。
                                    CompositeSymbolShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, compositeSymbol, out oUIElement, out oPictureBoxMaxSize);
                                }
                                catch
                                {
                                    // A composite symbol that fails to render is skipped silently
                                    // as well.
                                    continue;
                                }
                                break;
                            }
                        case EnumObjectType.Graphic:
                            {
                                if (IsDetectBadBitmap(ref bIsBadBitmapDetect))
                                {
                                    ShowError("Err09020013");   // プリンターの拡張印刷領域を超える画像は印刷できません。処理を中止しました。
                                    return false;
                                }

                                Graphic graphic = designObject as Graphic;

                                // グラフィックの印刷データを持っているかチェックする。
                                if (!graphic.HasPrintGraphic)
                                {
                                    // With no print data, an input graphic aborts the page only
                                    // when IsGraphicConvert is set. Any other graphic without
                                    // print data, or an input graphic when that setting is off, is
                                    // skipped without being drawn.
                                    if (graphic.GraphicType == EnumGraphicType.Input)
                                    {
                                        if (m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
                                        {
                                            ShowError("Err07060102", graphic.Name);     // ビットマップの変換処理が正しく行われなかったため、入力項目指定のグラフィックオブジェクトが印刷に使用できません。印刷を中止しました。\nオブジェクト名 : {0}
                                            ret = false;
                                            return ret;
                                        }
                                    }

                                    continue;
                                }

                                // グラフィックのビューを作成する
                                GraphicShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, graphic, m_bIsSizeRevisionOnColorPrint, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Line:
                            {
                                Line line = designObject as Line;
                                if (line.LineColor != null)
                                {
                                    // A line reads only element 1 of its field, as its line
                                    // colour.
                                    line.LineColor.VariableValue = commandData[1];
                                }

                                // 直線オブジェクトの表示を取得する。
                                LineShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, line, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Rectangle:
                            {
                                Rectangle rectangle = designObject as Rectangle;
                                if (rectangle.LineColor != null)
                                {
                                    // Rectangles, triangles, circles and tables all read element 1
                                    // as the line colour and element 2 as the background colour.
                                    rectangle.LineColor.VariableValue = commandData[1];
                                }
                                if (rectangle.BackGroundColor != null)
                                {
                                    rectangle.BackGroundColor.VariableValue = commandData[2];
                                }

                                // 四角オブジェクトの表示を取得する。
                                RectangleShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, rectangle, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Triangle:
                            {
                                Triangle triangle = designObject as Triangle;
                                if (triangle.LineColor != null)
                                {
                                    triangle.LineColor.VariableValue = commandData[1];
                                }
                                if (triangle.BackGroundColor != null)
                                {
                                    triangle.BackGroundColor.VariableValue = commandData[2];
                                }

                                // 三角オブジェクトの表示を取得する。
                                TriangleShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, triangle, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Circle:
                            {
                                Circle circle = designObject as Circle;
                                if (circle.LineColor != null)
                                {
                                    circle.LineColor.VariableValue = commandData[1];
                                }
                                if (circle.BackGroundColor != null)
                                {
                                    circle.BackGroundColor.VariableValue = commandData[2];
                                }

                                // 円オブジェクトの表示を取得する。
                                CircleShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, circle, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        case EnumObjectType.Table:
                            {
                                Table table = designObject as Table;
                                if (table.LineColor != null)
                                {
                                    table.LineColor.VariableValue = commandData[1];
                                }
                                if (table.BackGroundColor != null)
                                {
                                    table.BackGroundColor.VariableValue = commandData[2];
                                }

                                // 表オブジェクトの表示を取得する。
                                TableShape.GetPrintUIElement(oDesignViewModel, bIsSheetRotated, bIsMirrorRotated, table, out oUIElement, out oPictureBoxMaxSize);
                                break;
                            }
                        default:
                            // An object type with no case here, such as Command or Rfid, throws.
                            // The catch then sets ret to false and rethrows, so the whole document
                            // build fails.
                            throw new InvalidOperationException();
                    }

                    // オフセットを加味する
                    Point printPosition = new Point(Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, oPictureBoxMaxSize.X, LibImage.DpiX) + oPrintOffset.X, Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, oPictureBoxMaxSize.Y, LibImage.DpiY) + oPrintOffset.Y);
                    System.Drawing.PointF[] vPrintPosition = { new System.Drawing.PointF((float)printPosition.X, (float)printPosition.Y) };
                    // TransformPoints overwrites the array in place, so vPrintPosition[0] holds
                    // the point after the caller's matrix has been applied.
                    oRenderPointMatrix.TransformPoints(vPrintPosition);
                    Canvas.SetTop(oUIElement, (double)(vPrintPosition[0].Y));
                    Canvas.SetLeft(oUIElement, (double)(vPrintPosition[0].X));
                    oSheetPage.Children.Add(oUIElement);
                }
                catch
                {
                    // Setting ret to false before rethrowing keeps the finally block from writing
                    // history for this object. The exception itself reaches the caller unchanged.
                    ret = false;
                    throw;
                }
                finally
                {
                    // 出力結果の値を印刷履歴に登録する
                    if (ret && IsOutputPrintHistory(EnumBaseCommandType.FrontSide, designObject))
                    {
                        // The raw field value is passed on, and OutputPrintHistory converts it
                        // according to the object's type.
                        OutputPrintHistory(nLayoutType, designObject, value);
                    }
                    
                    // コマンドデータのインデックスを加算する
                    ++nDataIndex;

                    // Gcの有効化
                    LibSystemResource.ExecuteGcCollectForced();
                }
            }

            // Reaching this line means every front object was placed, skipped or warned about. The
            // abort paths have already returned false.
            return true;
        }

        /// <summary>
        /// 印刷ドキュメントページサイズを取得する
        /// </summary>
        /// <param name="oPageSize">ページサイズ</param>
        /// <param name="oPageContentMargin">ページコンテンツマージン</param>
        /// <param name="oPageContentSize">ページコンテンツサイズ</param>
        /// <param name="oPrintOffset">印刷オフセット</param>
        private void GetPrintDocumentPageSize(out Size oPageSize, out Thickness oPageContentMargin, out Size oPageContentSize, out Point oPrintOffset)
        {
            // ページサイズを取得
            oPageSize = new Size(Library.MmToPixel(m_oLayoutFile.DesignSettings.SheetSettings.SheetWidth, LibImage.DpiX), Library.MmToPixel(m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight, LibImage.DpiY));
            // The page size is the sheet size in millimetres converted to pixels at the screen
            // DPI. For a Backward sheet the margins are swapped left with right and top with
            // bottom. For example, left 2, top 3, right 4 and bottom 5 mm become left 4, top 5,
            // right 2 and bottom 3.
            if (m_oLayoutFile.DesignSettings.PrintDetailSettings.SheetDirection != EnumSheetDirection.Backward)
            {
                oPageContentMargin = new Thickness(Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginLeft, LibImage.DpiX), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginTop, LibImage.DpiY), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginRight, LibImage.DpiX), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginBottom, LibImage.DpiY));
            }
            else
            {
                oPageContentMargin = new Thickness(Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginRight, LibImage.DpiX), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginBottom, LibImage.DpiY), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginLeft, LibImage.DpiX), Library.MmToPixel(m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginTop, LibImage.DpiY));
            }
            // The content size is what remains inside the margins. A 100 mm wide sheet with 2 mm
            // and 4 mm side margins leaves 94 mm, expressed in pixels.
            oPageContentSize = new Size(oPageSize.Width - oPageContentMargin.Left - oPageContentMargin.Right, oPageSize.Height - oPageContentMargin.Top - oPageContentMargin.Bottom);

            // オフセット量を取得
            oPrintOffset = new Point();

            // ドット単位
            if(!IsMLComponent)
            {
                // Outside component mode, both offsets come from the layout's OffsetH and OffsetV,
                // which are in printer dots.
                oPrintOffset.X = Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.PrintDetailSettings.OffsetH, LibImage.DpiX);
                oPrintOffset.Y = Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.PrintDetailSettings.OffsetV, LibImage.DpiY);
                return;
            }

            // mm単位
            const double UNUSE_COMPONENT_OFFSET_VALUE = 5000;
            // In component mode each axis is decided on its own. A component offset above 5000
            // falls back to the layout's dot offset, and any other value is taken as millimetres.
            // For example, OffsetY 6000 uses OffsetV, while OffsetY 1.5 becomes 1.5 mm converted
            // to pixels.
            if( this.MLComponentPrintInfo.OffsetY > UNUSE_COMPONENT_OFFSET_VALUE)
            {
                oPrintOffset.Y = Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.PrintDetailSettings.OffsetV, LibImage.DpiY);
            }
            else
            {
                oPrintOffset.Y = Library.MmToPixel(this.MLComponentPrintInfo.OffsetY, LibImage.DpiY);
            }

            //水平
            if (this.MLComponentPrintInfo.OffsetX > UNUSE_COMPONENT_OFFSET_VALUE)
            {
                oPrintOffset.X = Library.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.PrintDetailSettings.OffsetH, LibImage.DpiX);
            }
            else
            {
                oPrintOffset.X = Library.MmToPixel(this.MLComponentPrintInfo.OffsetX, LibImage.DpiY);
            }
        }

        /// <summary>
        /// カラープリントが制限を越えているかどうか
        /// </summary>
        /// <param name="oObject">チェックオブジェクト</param>
        /// <returns>制限を越えているかどうか</returns>
        private bool IsOutPlaceOnColorLayout(DesignObject oObject)
        {
            // プリンターの印刷可能領域を取得する
            IntRect printableArea = new IntRect(0, 0, Design.Library.MmToDot(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.SheetSettings.SheetWidth - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginLeft - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginRight), Design.Library.MmToDot(m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginTop - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginBottom));

            // オブジェクトがプリント可能範囲に含まれているかを調べる
            return !printableArea.Contains(oObject.X, oObject.Y);
        }

        /// <summary>
        /// ダミーデータを作成して返す
        /// </summary>
        /// <param name="sKey">読み込みキー</param>
        /// <returns>string  :  ダミー文字列</returns>
        private string GetDummyString(string sKey)
        {
            string ret = string.Empty;

            return ret;
        }

        /// <summary>
        /// 印刷ジョブを分割するかどうか判定する
        /// </summary>
        /// <param name="oRecordHead">レコードのヘッダ情報</param>
        /// <param name="nPreviouseRecordNumber">前のレコード番号</param>
        /// <param name="bIsDividePrintJob">印刷ジョブを分割するかどうか (true : 分割する、false : 分割しない) (パラメータ)</param>
        /// <param name="nPrintJobCopyCount">複数枚扱いにする場合の、1印刷ジョブのページ数 (パラメータ)</param>
        /// <param name="nSheetCopyCount">SAFE-CS用シート枚数切断の値</param>
        private void IsDividePrintJob(RecordHead oRecordHead, int nPreviouseRecordNumber, out bool bIsDividePrintJob, out int? nPrintJobCopyCount, out int nSheetCopyCount)
        {
            // 印刷ジョブを分割するかどうかのフラグ
            bIsDividePrintJob = false;

            // 複数枚扱いにする場合の、1印刷ジョブのページ数
            nPrintJobCopyCount = null;
            
            // SAFE-CS用シート枚数切断の値
            nSheetCopyCount = oRecordHead.PrintQty;

            // With CopyCount every record becomes its own job whose page count is PrintQty, and
            // the sheet count drops to 1; PrintQty 3 gives nPrintJobCopyCount 3 and
            // nSheetCopyCount 1. With Row, a job splits only when the record number differs from
            // the previous one. Any other setting keeps the defaults: no split, a null page count
            // and a sheet count of PrintQty.
            switch (m_oPrintOperationSettings.PrintSettings.DividePrintJob)
            {
                case EnumDividePrintJob.CopyCount:
                    bIsDividePrintJob = true;
                    nPrintJobCopyCount = oRecordHead.PrintQty;
                    nSheetCopyCount = 1;
                    break;
                case EnumDividePrintJob.Row:
                    if (nPreviouseRecordNumber != oRecordHead.RecordNum)
                    {
                        bIsDividePrintJob = true;
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// プレビュー用データファイルを作成する。
        /// </summary>
        /// <returns>処理結果</returns>
        private EnumResult CreatePreviewDataFile()
        {
            // This check sits outside the try block, so its exception bypasses the error handling
            // below and reaches the caller instead of returning EnumResult.Error.
            if (!Design.Library.CanCreateSymbolObject()) { throw new InvalidOperationException(); }

            try
            {
                int nMaxRecordCounter = 0;
                // A running offset kept in m_oPreviewDataFileInfo across calls. Records from
                // successive runs appended to the same CSV therefore get distinct numbers.
                int nPreviewRecordCounter = m_oPreviewDataFileInfo.PreviewRecordCounter;

                LibSystemResource.IsRunOnlyOnceGcCollect = false;
                const string csv = "PreviewData.csv";
				string PreviewDataFilePath = Path.Combine(m_oPreviewDataFileInfo.PreviewDataFolder, csv);
                // Opened in append mode with UTF-8, so each call adds its records after those
                // written by earlier calls into the same preview folder.
                using (var oWriter = new StreamWriter(PreviewDataFilePath, true, System.Text.Encoding.UTF8))
                {

                    // The view stream reads the records held by m_oCurrentMappedFile, such as the
                    // single record that CreateDummyFile stores there.
                    using (MemoryMappedViewStream oStream = m_oCurrentMappedFile.CreateViewStream()) {
                        while (!MemoryMappedStreamController.EndOfData(oStream)) {
                            string[] oDatas = MemoryMappedStreamController.ReadFields(oStream);
                            RecordHead oRecordHead = new RecordHead(oDatas);

                            // 従来のMLPreviewと合わせるためプレビューではレコード番号を可変させる
                            nMaxRecordCounter = oRecordHead.RecordNum + nPreviewRecordCounter;
                            // Each record number is shifted by the counter; with
                            // PreviewRecordCounter 10, record 3 becomes 13. nMaxRecordCounter
                            // keeps the last shifted number, which becomes the new counter once
                            // the loop completes.
                            oRecordHead.RecordNum = nMaxRecordCounter;

                            // ヘッドかテールかレイアウトか
                            if (oRecordHead.HeadLayout > 0) {
                                // HeadLayout takes precedence over TailLayout, and a record that
                                // is neither uses the main layout path. Each distinct source path
                                // is saved to a temporary file only once per preview data set, as
                                // tracked by ContainsTempMLFileInfo.
                                oRecordHead.LayoutFilePath = m_sHeadPath;
                                // ヘッドファイルの情報を保管する。
                                if (!m_oPreviewDataFileInfo.ContainsTempMLFileInfo(m_sHeadPath)) {
                                        // テンポラリーヘッドファイルを作る
                                    string tempHeadPath = LibFile.GetNewTempFileName(m_oPreviewDataFileInfo.PreviewDataFolder);
 
                                    // 印刷設定用のヘッダーデータ
                                    var sheet = m_oLayoutFile.DesignSettings.SheetSettings;
                                    var multiple = m_oLayoutFile.DesignSettings.MultipleSettings;
                                    var printSettings = m_oLayoutFile.DesignSettings.PrintDetailSettings;
                                    var backPrintSettings = m_oLayoutFile.DesignSettings.BackPrintDetailSettings;
                                    // The head file receives the main layout's sheet, multiple,
                                    // print and back-print settings before saving, so its
                                    // temporary copy shares the layout's page setup. These
                                    // assignments change m_oHeadFile itself.
                                    m_oHeadFile.DesignSettings.SheetSettings = sheet;
                                    m_oHeadFile.DesignSettings.MultipleSettings = multiple;
                                    m_oHeadFile.DesignSettings.PrintDetailSettings = printSettings;
                                    m_oHeadFile.DesignSettings.BackPrintDetailSettings = backPrintSettings;
                                    string sMessage;
                                    // A failed save stops the whole conversion with an error.
                                    // Lines already written remain in the CSV, and the record
                                    // counter is not updated.
                                    if (!LibFile.SaveMLFile(tempHeadPath, m_oHeadFile, out sMessage)) {
                                        ShowError("Err10000001", sMessage);     // プレビュー用データファイルの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
                                        return EnumResult.Error;
                                    }
                                    // Registers the head path against its temporary copy, together
                                    // with the main layout path, the layout's code page name and
                                    // the sort file path.
                                    m_oPreviewDataFileInfo.AddTempMLFileInfo(EnumFileType.HeadTail, m_sHeadPath, tempHeadPath, m_sLayoutPath, m_oLayoutFile.CodePageName, m_sSortFilePath);
                                }
                            }
                            else if (oRecordHead.TailLayout > 0) {
                                oRecordHead.LayoutFilePath = m_sTailPath;
                                // テールファイルの情報を保管する。
                                if (!m_oPreviewDataFileInfo.ContainsTempMLFileInfo(m_sTailPath)) {
                                    // テンポラリーテールファイルを作る
                                    string tempTailPath = LibFile.GetNewTempFileName(m_oPreviewDataFileInfo.PreviewDataFolder);

                                    // 印刷設定用のヘッダーデータ
                                    var sheet = m_oLayoutFile.DesignSettings.SheetSettings;
                                    var multiple = m_oLayoutFile.DesignSettings.MultipleSettings;
                                    var printSettings = m_oLayoutFile.DesignSettings.PrintDetailSettings;
                                    var backPrintSettings = m_oLayoutFile.DesignSettings.BackPrintDetailSettings;
                                    // The tail file is prepared exactly like the head file above,
                                    // taking its settings from the main layout.
                                    m_oTailFile.DesignSettings.SheetSettings = sheet;
                                    m_oTailFile.DesignSettings.MultipleSettings = multiple;
                                    m_oTailFile.DesignSettings.PrintDetailSettings = printSettings;
                                    m_oTailFile.DesignSettings.BackPrintDetailSettings = backPrintSettings;
                                    string sMessage;
                                    if (!LibFile.SaveMLFile(tempTailPath, m_oTailFile, out sMessage)) {
                                        ShowError("Err10000001", sMessage);     // プレビュー用データファイルの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
                                        return EnumResult.Error;
                                    }
                                    m_oPreviewDataFileInfo.AddTempMLFileInfo(EnumFileType.HeadTail, m_sTailPath, tempTailPath, m_sLayoutPath, m_oLayoutFile.CodePageName, m_sSortFilePath);
                                }
                            }
                            else
                            {
                                oRecordHead.LayoutFilePath = m_sLayoutPath;

                                // 共通レイアウトファイルの情報を保管する。
                                if (!m_oPreviewDataFileInfo.ContainsTempMLFileInfo(m_sLayoutPath))
                                {
                                    // テンポラリーレイアウトファイルを作る
                                    string tempLayoutPath = LibFile.GetNewTempFileName(m_oPreviewDataFileInfo.PreviewDataFolder);
                                    string sMessage;
                                    if (!LibFile.SaveMLFile(tempLayoutPath, m_oLayoutFile, out sMessage))
                                    {
                                        ShowError("Err10000001", sMessage);     // プレビュー用データファイルの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
                                        return EnumResult.Error;
                                    }
                                    m_oPreviewDataFileInfo.AddTempMLFileInfo(EnumFileType.Layout, m_sLayoutPath, tempLayoutPath, m_sLayoutPath, m_oLayoutFile.CodePageName, m_sSortFilePath);
                                }
                            }

                            // グローバルIDファイル
                            if (m_oGlobalFile != null)
                            {
                                // The global file is saved alongside whichever layout the record
                                // uses, again only once per path.
                                oRecordHead.GlobalFilePath = m_sGlobalPath;
                                // グローバルファイルの情報を保管する。
                                if (!m_oPreviewDataFileInfo.ContainsTempMLFileInfo(m_sGlobalPath))
                                {
                                    // テンポラリーグローバルファイルを作る
                                    string tempGlobalPath = LibFile.GetNewTempFileName(m_oPreviewDataFileInfo.PreviewDataFolder);
                                    string sMessage;
                                    if (!LibFile.SaveMLFile(tempGlobalPath, m_oGlobalFile, out sMessage))
                                    {
                                        ShowError("Err10000001", sMessage);     // プレビュー用データファイルの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
                                        return EnumResult.Error;
                                    }
                                    m_oPreviewDataFileInfo.AddTempMLFileInfo(EnumFileType.Global, m_sGlobalPath, tempGlobalPath, m_sLayoutPath, m_oLayoutFile.CodePageName, m_sSortFilePath);
                                }
                            }

                            // Writes the shifted record number and the chosen file paths back into
                            // the field array, so that the CSV line carries them.
                            oRecordHead.SetField(oDatas);

                            //　プレビュー用CSVファイル編集
                            string sDataField = LibString.MakeSeparatorText(oDatas, ',', '"', true, true);
                            // One CSV line per record, comma-separated with double-quote quoting.
                            oWriter.WriteLine(sDataField);

                            //キャンセルチェック
                            if (m_oCancelToken.HasValue)
                            {
                                if (m_oCancelToken.Value.IsCancellationRequested)
                                {
                                    ShowError("Wrn99000001");   // 処理が途中でキャンセルされました。
                                    return EnumResult.Cancel;
                                }
                            }
                            
                            LibSystemResource.ExecuteOnlyOnceGcCollect();
                        }
                    }
                }

                // プレビューデータファイルの処理済みレコード数を加算
                m_oPreviewDataFileInfo.PreviewRecordCounter = nMaxRecordCounter;

                // The counter stored just above is updated only on this path. If the stream held
                // no records, nMaxRecordCounter is still 0 and that is the value stored.
                return EnumResult.OK;
            }
            catch (Exception e)
            {
                // Any exception from reading, writing or saving is logged and reported, and the
                // method then returns Error.
                PutExceptionLog(e);
                ShowError("Err10000001", e.Message);     // プレビュー用データファイルの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
            }
            return EnumResult.Error;
        }

        /// <summary>
        /// 印刷履歴の出力を許可するかどうか
        /// </summary>
        /// <param name="commandType">コマンド種別</param>
        /// <param name="designObject">デザインオブジェクト</param>
        /// <returns>出力を許可するかどうか</returns>
        private bool IsOutputPrintHistory(EnumBaseCommandType commandType, DesignObject designObject)
        {
            // ハンドラを持っていない場合は出力を行わない 
            // フォームオーバーレイ保存中の印刷は行わない 
            if (!this.HasPrintHistoryHandler) { return false; }

            // Without a history handler nothing is recorded, and form-overlay and expanded saves
            // never record. Otherwise the object's IsActualHistorySave decides.
            // CreateFixedDocument always passes FrontSide, so only the handler and the object flag
            // matter there.
            switch (commandType)
            {
                case EnumBaseCommandType.FormoverlaySave:
                case EnumBaseCommandType.ExpandedSave:
                    return false;
            }

            return designObject.IsActualHistorySave;
        }

        /// <summary>
        /// サイレント印刷をするため、テンポラリーファイルを作成する
        /// </summary>
        /// <returns>処理結果</returns>
        private EnumResult CreateDummyFile()
        {
            try
            {
                #region 前準備

                // Builds one synthetic record so that silent printing can run without input data,
                // and stores it as the new m_oCurrentMappedFile.
                int nFrontObjectCount = 0;
                int nBackObjectCount = 0;

                // レイアウトに使われているデザインオブジェクトを取得する
                ArrayOfDesignObject oFrontDesignObjects = null;
                ArrayOfDesignObject oBackDesignObjects = null;

                oFrontDesignObjects = m_oLayoutFile.DesignSettings.FrontSettings.DesignObjects;
                nFrontObjectCount = oFrontDesignObjects.Count;

                // Back objects are counted only when the layout has back settings; otherwise the
                // back count stays 0 and no back slots are reserved.
                if (m_oLayoutFile.DesignSettings.BackSettings != null)
                {
                    oBackDesignObjects = m_oLayoutFile.DesignSettings.BackSettings.DesignObjects;
                    nBackObjectCount = oBackDesignObjects.Count;
                }

                PrintReadyDesignObject();

                var oDatas = new List<string>();

                // 印刷に使用しないデータの取得
                const int COMMAND_RECORD_COUNT = StaticConst.PrintVariableData.HeaderItemCount;    // 印刷するに使用しないレコード数 (共通、ヘッド、テールのレコード数) : 13
                // Reserves one slot per header item, then one per front object, then one per back
                // object, all starting as null. With the 13 header items noted here, 5 front and 2
                // back objects give 20 slots: front at 13 to 17 and back at 18 and 19.
                oDatas.AddRange(new string[COMMAND_RECORD_COUNT + nFrontObjectCount + nBackObjectCount]);

                // A single record numbered 1 that prints one copy.
                RecordHead oRecordHead = new RecordHead(1);
                oRecordHead.PrintQty = 1;
                int nDataIndex = COMMAND_RECORD_COUNT;
                // SetDesignObjectDummyData fills each side's slots starting at the given index. A
                // false result from either side aborts with Error before any mapped file is
                // touched.
                if (!SetDesignObjectDummyData(0, oFrontDesignObjects, oRecordHead, nDataIndex, oDatas))
                {
                    return EnumResult.Error;
                }

                if (nBackObjectCount > 0)
                {
                    nDataIndex = COMMAND_RECORD_COUNT + nFrontObjectCount;
                    if (!SetDesignObjectDummyData(0, oBackDesignObjects, oRecordHead, nDataIndex, oDatas))
                    {
                        return EnumResult.Error;
                    }
                }
                
                // Copies the record head values into the header slots of oDatas before
                // serialising.
                oRecordHead.SetField(oDatas);

                string sDataField = LibString.MakeSeparatorText(oDatas, ',', '"', true, true);

                MemoryMappedFile mappedFile = null;
                MemoryMappedViewStream stream = null;
                try {
                    // テンポラリーにファイルを作成
                    mappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024 * 1000);
                    stream = mappedFile.CreateViewStream();
                    // Both the mapped file and the stream are passed by ref, so the finally block
                    // disposes and keeps whatever instances this call leaves in them.
                    MemoryMappedStreamController.WriteLine(ref mappedFile, ref stream, sDataField);

                    if (m_oCancelToken.HasValue) {
                        if (m_oCancelToken.Value.IsCancellationRequested) {
                            ShowError("Wrn99000001");   // 処理が途中でキャンセルされました。
                            return EnumResult.Cancel;
                        }
                    }

                } finally {
                    // This runs on success, cancel and exceptions alike. The view is released and
                    // the previous mapped file is disposed. The new one, or null if CreateNew
                    // threw, becomes m_oCurrentMappedFile for CreatePreviewDataFile to read.
                    if (stream != null) stream.Dispose();
                    if (m_oCurrentMappedFile != null) m_oCurrentMappedFile.Dispose();
                    m_oCurrentMappedFile = mappedFile;
                }
                #endregion 前準備 End

                return EnumResult.OK;
            }
            catch (Exception e)
            {
                // Exceptions are logged and reported with the preview-data error, and Error is
                // returned.
                PutExceptionLog(e);
                ShowError("Err07010001", e.Message);     // プレビューデータの作成において、原因不明のエラーが発生しました。処理を中止しました。\n{0}
            }
            return EnumResult.Error;
        }

        /// <summary>
        /// 印刷履歴を出力する
        /// </summary>
        /// <param name="layoutType">レイアウトタイプ</param>
        /// <param name="designObject">デザインオブジェクト</param>
        /// <param name="value">値</param>
        private void OutputPrintHistory(int layoutType, DesignObject designObject, string value)
        {
            string historyValue;
            // The not-printed marker is recorded as an empty string instead of being converted.
            if (value == "@NOT_PRINT_ITEM@")
            {
                historyValue = string.Empty;
            }
            else
            {
                // Each type converts the raw value with its own helper. Text uses m_oMLEdit, the
                // code, command and RFID types use m_oMLEncoding, and graphics need the layout
                // file and base path for the given layout type. Any other type, such as a line or
                // rectangle, throws ArgumentException out of the caller's finally block.
                switch (designObject.ObjectType)
                {
                    case EnumObjectType.Text:
                        historyValue = (designObject as Text).GetPrintHistoryValue(value, m_oMLEdit);
                        break;
                    case EnumObjectType.Barcode:
                        historyValue = (designObject as Barcode).GetPrintHistoryValue(value, m_oMLEncoding);
                        break;
                    case EnumObjectType.TwoDimensionCode:
                        historyValue = (designObject as TwoDimensionCode).GetPrintHistoryValue(value, m_oMLEncoding);
                        break;
                    case EnumObjectType.CompositeSymbol:
                        historyValue = (designObject as CompositeSymbol).GetPrintHistoryValue(value, m_oMLEncoding);
                        break;
                    case EnumObjectType.Graphic:
                        {
                            MLFile layoutFile = GetLayoutFile(layoutType);
                            string basePath = GetBasePathFromLayoutType(layoutType);
                            historyValue = (designObject as Graphic).GetPrintHistoryValue(value, basePath, layoutFile, m_oGlobalFile);
                        }
                        break;
                    case EnumObjectType.Command:
                        historyValue = (designObject as Command).GetPrintHistoryValue(value, m_oMLEncoding);
                        break;
                    case EnumObjectType.Rfid:
                        historyValue = (designObject as Rfid).GetPrintHistoryValue(value, m_oMLEncoding);
                        break;
                    default:
                        throw new ArgumentException();
                }
            }

            // 印刷履歴情報を追加
            var printHistoryDesignData = new PrintHistoryDesignData();
            printHistoryDesignData.Value = historyValue;
            // Only the converted value is set on the entry before it is handed to
            // PrintHistoryHandler.
            this.PrintHistoryHandler.AddDesginData(printHistoryDesignData);
        }
    }
}
