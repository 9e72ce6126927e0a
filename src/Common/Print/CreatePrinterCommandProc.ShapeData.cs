/*
 * Builds the data strings that printer command generation needs for composite symbols, graphics,
 * plain shapes, tables, commands and RFID items. Each Get...Data method creates a new out string
 * array whose slot 0 holds the item's main data and, for shapes and tables, whose slots 1 and 2
 * hold resolved line and background colours. Variable values are read from the caller's
 * sVariableData array through GetVariableData, which uses GetVariableItem to map a variable number
 * to an array position and then applies condition, item-sequence and binary-marker rules. Several
 * methods reuse the shared m_oStringBuilder, and each one resets it before use, so its contents
 * never carry over from a call into another method. When m_bIsGenerateFixedDataCommands is set,
 * data that depends on variable values is skipped or replaced by a placeholder.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Graphic.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using Line = TELRIVIA.MLV5.Common.Design.Data.Line;
using Rectangle = TELRIVIA.MLV5.Common.Design.Data.Rectangle;
using Triangle = TELRIVIA.MLV5.Common.Design.Data.Triangle;
using Circle = TELRIVIA.MLV5.Common.Design.Data.Circle;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Print
{
    using Table = TELRIVIA.MLV5.Common.Design.Data.Table;
    /// <summary>
    /// プリンタコマンド作成処理クラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region 編集データ取得処理

        /// <summary>
        /// 合成シンボルのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oCompositeSymbol">合成シンボル情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>合成シンボルのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetCompositeSymbolData(int nLayoutType, CompositeSymbol oCompositeSymbol, string[] sVariableData, out string[] oData)
        {
            // Slot 0 is filled from sData in the finally block, so every exit path, including
            // early returns and exceptions, leaves the current sData there, which is an empty
            // string unless a later step replaced it.
            oData = new string[1];
            string sData = string.Empty;

            try
            {
                //------------------------------
                // 合成シンボルコマンドを取得する
                //------------------------------
                var oSymbol = this.m_oPrinter.PrinterInfo.Symbols.Where(oItem => oItem.SymbolBasic.Type == oCompositeSymbol.CompositeType).FirstOrDefault();
                if (oSymbol == null)
                {
                    this.ShowError("Err07050101", oCompositeSymbol.Name);
                    return false;
                }

                // These hold the two halves of the composite data, which are joined later as
                // "data1|data2". The variable items are kept so that the trimming step can check
                // whether each half is binary data.
                string sPastedData1 = string.Empty;
                string sPastedData2 = string.Empty;
                VariableItem oVariableItem1 = null;
                VariableItem oVariableItem2 = null;

                //-----------------------
                // 可変データを取得する
                //-----------------------
                switch (oCompositeSymbol.DataType)
                {
                    // Pasted data is taken as entered, with no barcode conversion, and it still
                    // goes through the trimming and joining steps below.
                    case EnumDataType.Paste:
                        sPastedData1 = oCompositeSymbol.PasteData1;
                        sPastedData2 = oCompositeSymbol.PasteData2;
                        break;

                    default:
                        // In fixed-data mode, variable composite data is not resolved. The
                        // placeholder is returned with a result of true.
                        if (this.m_bIsGenerateFixedDataCommands == true)
                        {
                            //------------------------------------
                            // 値を確定していない可変可能情報には
                            // 印刷プレビューを行わない候補として
                            // @NOT_PRINT_ITEM@を設定する。
                            //------------------------------------
                            sData = "@NOT_PRINT_ITEM@";
                            return true;
                        }

                        // bIsVariableData records whether at least one of the two variables
                        // resolved, and bIsNumberingData suppresses the second variable.
                        bool bIsVariableData = false;
                        bool bIsNumberingData = false;

                        //-----------------------------------------
                        // 可変データ１と可変データ２を取得します。
                        //-----------------------------------------
                        if (this.GetVariableData(nLayoutType, sVariableData, oCompositeSymbol.VariableReference1, oCompositeSymbol.VariableNumber1, true, true, out oVariableItem1, out sPastedData1) == false)
                        {
                            sPastedData1 = string.Empty;
                        }
                        else
                        {
                            bIsVariableData = true;

                            // Only standard symbol variables go through AI conversion. Other
                            // variable types pass their raw value through as the first half.
                            if (oVariableItem1.Type == EnumVariableType.Symbol && oVariableItem1.SymbolSettings.SymbolType == EnumSymbolType.Standard)
                            {
                                bool bIsExpandedType = false;
                                bool bIsComponentType = false;
                                // Expanded DataBar types and the listed composite-component types
                                // select different MakeBarcodeString modes. Any other composite
                                // type leaves both flags false.
                                switch (oCompositeSymbol.CompositeType)
                                {
                                    case EnumSymbolTypes.Gs1DataBar_Expanded:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite:
                                        {
                                            bIsExpandedType = true;
                                            break;
                                        }
                                    case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                                    case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                                    case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_LimitedComposite:
                                        {
                                            bIsComponentType = true;
                                            break;
                                        }
                                }
                                AIEdit oAIEdit = oVariableItem1.GetAIEdit();
                                // For a component-type symbol, when the first value contains
                                // anything beyond AI "01", the first half is cleared and
                                // bIsNumberingData is set. That flag also makes the second
                                // variable be skipped, so both halves start empty.
                                if (bIsComponentType == true && oAIEdit != null && oAIEdit.IsOnlyAIContained(sPastedData1, "01") == false)
                                {
                                    bIsNumberingData = true;
                                    sPastedData1 = string.Empty;
                                }

                                string sBarData;
                                string sHRIData;
                                // If there is no AI editor or conversion fails, a warning naming
                                // the variable is shown and the half becomes empty. Processing
                                // continues rather than failing.
                                if (oAIEdit == null || oAIEdit.MakeBarcodeString(this.m_oMLEncoding, sPastedData1, bIsExpandedType, bIsComponentType, false, false, false, out sBarData, out sHRIData) == false)
                                {
                                    sBarData = string.Empty;
                                    this.ShowError("Wrn07010102", oVariableItem1.Name);
                                }

                                sPastedData1 = sBarData;
                            }
                        }
                        // The short-circuit means GetVariableData is not called at all for the
                        // second variable once bIsNumberingData is set.
                        if (bIsNumberingData == true || this.GetVariableData(nLayoutType, sVariableData, oCompositeSymbol.VariableReference2, oCompositeSymbol.VariableNumber2, true, true, out oVariableItem2, out sPastedData2) == false)
                        {
                            sPastedData2 = string.Empty;
                        }
                        else
                        {
                            bIsVariableData = true;

                            // The second half goes through the same type-dependent AI conversion
                            // as the first, but it has no AI "01" check.
                            if (oVariableItem2.Type == EnumVariableType.Symbol && oVariableItem2.Type == EnumVariableType.Symbol && oVariableItem2.SymbolSettings.SymbolType == EnumSymbolType.Standard)
                            {
                                bool bIsExpandedType = false;
                                bool bIsComponentType = false;
                                switch (oCompositeSymbol.CompositeType)
                                {
                                    case EnumSymbolTypes.Gs1DataBar_Expanded:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite:
                                        {
                                            bIsExpandedType = true;
                                            break;
                                        }
                                    case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                                    case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                                    case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                                    case EnumSymbolTypes.Gs1DataBar_LimitedComposite:
                                        {
                                            bIsComponentType = true;
                                            break;
                                        }
                                }
                                AIEdit oAIEdit = oVariableItem2.GetAIEdit();

                                string sBarData;
                                string sHRIData;
                                if (oAIEdit == null || oAIEdit.MakeBarcodeString(this.m_oMLEncoding, sPastedData2, bIsExpandedType, bIsComponentType, false, false, false, out sBarData, out sHRIData) == false)
                                {
                                    sBarData = string.Empty;
                                    this.ShowError("Wrn07010102", oVariableItem2.Name);
                                }
                                sPastedData2 = sBarData;
                            }
                        }
                        // The method fails only when neither variable resolved. The error code
                        // depends on whether the second variable's reference is Global.
                        if (bIsVariableData == false)
                        {
                            if (oCompositeSymbol.VariableReference2 == EnumVariableReference.Global)
                            {
                                this.ShowError("Cmp00000321");
                            }
                            else
                            {
                                this.ShowError("Cmp00000320");
                            }
                            return false;
                        }
                        break;
                }

                // 可変データ２がない場合
                bool bIsData2Exist = (string.IsNullOrEmpty(sPastedData2) == false);
                // Trailing spaces are removed only when the printer symbol is variable-length and
                // the item requests it. Fixed-length symbols keep their padding.
                if (oSymbol.VariableLength == true)
                {
                    // 可変長ならば末尾空文字削除が設定されているか確認
                    if (oCompositeSymbol.IsRemoveTrailingSpaces == true)
                    {
                        // With no second half, the first half is trimmed only if it already
                        // contains '|'. With a second half, only the second half is trimmed,
                        // because it ends the joined string.
                        if (bIsData2Exist == false)
                        {
                            // 可変データが|を含んでいる場合
                            if (sPastedData1.Contains('|') == true)
                            {
                                bool bIsBinObject = false;

                                if (oCompositeSymbol.DataType == EnumDataType.Variable && oVariableItem1 != null)
                                {
                                    if (oVariableItem1.IsBinaryData == true)
                                    {
                                        // A binary value ends with the BinaryEnd marker, which
                                        // would stop TrimEnd from reaching the spaces before it.
                                        // The marker is therefore removed first and re-appended
                                        // after trimming. For example, "AB  " followed by
                                        // BinaryEnd becomes "AB" followed by BinaryEnd.
                                        if (string.IsNullOrEmpty(sPastedData1) == false && sPastedData1[sPastedData1.Length - 1] == StaticConst.BinaryEnd)
                                        {
                                            bIsBinObject = true;
                                            sPastedData1 = sPastedData1.Remove(sPastedData1.Length - 1);
                                        }
                                    }
                                }

                                //スペースをトリミング
                                sPastedData1 = sPastedData1.TrimEnd();

                                if (bIsBinObject == true)
                                {
                                    this.m_oStringBuilder.Clear();
                                    this.m_oStringBuilder.Append(sPastedData1);
                                    this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                                    sPastedData1 = this.m_oStringBuilder.ToString();
                                }
                            }
                        }
                        else
                        {
                            bool bIsBinObject = false;

                            if (oCompositeSymbol.DataType == EnumDataType.Variable && oVariableItem2 != null)
                            {
                                if (oVariableItem2.IsBinaryData == true)
                                {
                                    // This mirrors the first-half handling: the BinaryEnd marker
                                    // is removed so that TrimEnd reaches the trailing spaces, then
                                    // it is restored.
                                    if (string.IsNullOrEmpty(sPastedData2) == false && sPastedData2[sPastedData2.Length - 1] == StaticConst.BinaryEnd)
                                    {
                                        bIsBinObject = true;
                                        sPastedData2 = sPastedData2.Remove(sPastedData2.Length - 1);
                                    }
                                }
                            }

                            //スペースをトリミング
                            sPastedData2 = sPastedData2.TrimEnd();

                            if (bIsBinObject == true)
                            {
                                this.m_oStringBuilder.Clear();
                                this.m_oStringBuilder.Append(sPastedData2);
                                this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                                sPastedData2 = this.m_oStringBuilder.ToString();
                            }
                        }
                    }
                }
                // The result is the first half, followed by "|" and the second half only when a
                // second half exists. For example, "123" and "456" give "123|456", while "123" and
                // "" give "123".
                this.m_oStringBuilder.Length = 0;
                this.m_oStringBuilder.Append(sPastedData1);
                if (bIsData2Exist == true)
                {
                    this.m_oStringBuilder.Append('|');
                    this.m_oStringBuilder.Append(sPastedData2);
                }
                sData = this.m_oStringBuilder.ToString();
                return true;
            }
            finally
            {
                // Copying sData here in finally makes the out array reflect whatever was built,
                // even when the method returns false.
                oData[0] = sData;
            }
        }

        /// <summary>
        /// 画像のデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oGraphic">画像情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>画像のデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetGraphicData(int nLayoutType, Design.Data.Graphic oGraphic, string[] sVariableData, out string[] oData)
        {
            oData = new string[1];
            string sData = string.Empty;

            try
            {
                // A graphic that was already loaded for printing is not processed again and
                // returns success with empty data. PrintLoaded is set before the loading attempts
                // below, so an item that failed once is also skipped on later calls.
                if (oGraphic.PrintLoaded == true)
                {
                    return true;
                }

                // The print-side pixel data is reset before it is rebuilt, so an item that ends up
                // skipped has no stale image.
                oGraphic.InitPrintGraphicData();
                // Bitmaps and locally called graphics are resolved to pixel data here.
                // Path-entered bitmaps are read from disk, and the others use the pixel data
                // already stored on the design item.
                if (oGraphic.GraphicType == Design.EnumGraphicType.BitMap || (oGraphic.GraphicType == Design.EnumGraphicType.Call && oGraphic.CallType == EnumCallType.Local))
                {
                    oGraphic.PrintLoaded = true;

                    int nPixelWidth;
                    int nPixelHeight;
                    byte[] oGraphicData;

                    // Only bitmaps entered by file path are read from disk. Pasted bitmaps and
                    // local calls take the else branch.
                    if (oGraphic.EntryMethod == EnumEntryMethod.Path && oGraphic.GraphicType != Design.EnumGraphicType.Call)
                    {
                        if (this.m_bIsGenerateFixedDataCommands == true)
                        {
                            //------------------------------------
                            // 値を確定していない可変可能情報には
                            // 印刷プレビューを行わない候補として
                            // @NOT_PRINT_ITEM@を設定する。
                            //------------------------------------
                            sData = "@NOT_PRINT_ITEM@";
                            return true;
                        }

                        string sPathName = oGraphic.FileName;
                        // A relative file name is resolved against the base folder for the current
                        // layout type (main, head or tail), so the same name can point to
                        // different files per layout.
                        if (System.IO.Path.IsPathRooted(sPathName) == false)
                        {
                            string sBasePath = this.GetBasePathFromLayoutType(nLayoutType);
                            sPathName = LibString.GetRootedPathFromBasePath(sBasePath, sPathName);
                        }

                        System.Windows.Media.Imaging.BitmapSource oImage = null;
                        try
                        {
                            // The IsGraphicConvert setting decides how strict loading is. When it
                            // is set, a missing or unreadable image is an error. When it is not
                            // set, the method returns true with empty data and no pixel data, so
                            // the image is silently left out.
                            if (System.IO.File.Exists(sPathName) == false)
                            {
                                if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                                {
                                    this.ShowError("Err07060101", oGraphic.Name);
                                    return false;
                                }
                                //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                                return true;
                            }
                            oImage = LibImage.GetBitmapSource(sPathName);
                        }
                        catch (Exception oException)
                        {
                            // Any load exception is only logged here. oImage then stays null, and
                            // the check below turns it into either an error or a silent skip.
                            this.PutExceptionLog(oException);
                        }
                        if (oImage == null)
                        {
                            if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                            {
                                this.ShowError("Err07060102", oGraphic.Name);
                                return false;
                            }
                            //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                            return true;
                        }

                        nPixelWidth = oImage.PixelWidth;
                        nPixelHeight = oImage.PixelHeight;
                        // The convert method sets the pixel format: None keeps 32 bits per pixel,
                        // Simple reduces to 1 bit per pixel using the item's adjust value, and
                        // HalfTone reduces to 1 bit per pixel with halftoning. Any other value
                        // throws InvalidOperationException.
                        switch (oGraphic.ActualConvertMethod)
                        {
                            case EnumConvertMethod.None:
                                oGraphicData = LibImage.Get32bppPixelsFromBitmapSource(oImage, true);
                                break;
                            case EnumConvertMethod.Simple:
                                oGraphicData = LibImage.Get1bppPixelsFromBitmapSource(oImage, oGraphic.SimpleGraphicAdjust);
                                break;
                            case EnumConvertMethod.HalfTone:
                                oGraphicData = LibImage.Get1bppPixelsFromHalftonBitmapSource(oImage);
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        nPixelWidth = oGraphic.PastePixelWidth;
                        nPixelHeight = oGraphic.PastePixelHeight;
                        oGraphicData = oGraphic.GraphicData;
                    }

                    // The width, height and pixel bytes are stored on the design item, where later
                    // command building reads them.
                    oGraphic.SetPrintGraphicData(nPixelWidth, nPixelHeight, oGraphicData);
                }
                else if (oGraphic.GraphicType == Design.EnumGraphicType.Input)
                {
                    if (this.m_bIsGenerateFixedDataCommands == true)
                    {
                        //------------------------------------
                        // 値を確定していない可変可能情報には
                        // 印刷プレビューを行わない候補として
                        // @NOT_PRINT_ITEM@を設定する。
                        //------------------------------------
                        sData = "@NOT_PRINT_ITEM@";
                        return true;
                    }

                    //-----------------------
                    // 可変情報を取得する
                    //-----------------------
                    VariableItem oVariableItem;
                    if (this.GetVariableData(nLayoutType, sVariableData, oGraphic.VariableReference, oGraphic.VariableNumber, true, true, out oVariableItem, out sData) == false)
                    {
                        if (oGraphic.VariableReference == EnumVariableReference.Global)
                        {
                            this.ShowError("Cmp00000321");
                        }
                        else
                        {
                            this.ShowError("Cmp00000320");
                        }
                        return false;
                    }

                    // The variable must be a graphic variable with graphic input. Anything else is
                    // always an error, whatever the IsGraphicConvert setting is.
                    if (oVariableItem.Type != EnumVariableType.Graphic || oVariableItem.InputSettings.InputType != EnumVariableInputType.Graphic)
                    {
                        this.ShowError("Err07060103", oGraphic.Name);
                        return false;
                    }

                    // Surrounding whitespace is removed so that a path or index with leading or
                    // trailing spaces still resolves.
                    sData = sData.Trim();
                    // For path-type input, the image is loaded only to confirm that it can be
                    // read. The data passed on is "Path=" plus the rooted path, not pixel data.
                    if (oVariableItem.InputSettings.GraphicType == Variable.EnumGraphicType.Path)
                    {
                        string sPath = sData;
                        if (System.IO.Path.IsPathRooted(sPath) == false)
                        {
                            string sBasePath = this.GetBasePathFromLayoutType(nLayoutType);
                            sPath = LibString.GetRootedPathFromBasePath(sBasePath, sPath);
                        }

                        System.Windows.Media.Imaging.BitmapSource oImage = null;
                        try
                        {
                            if (System.IO.File.Exists(sPath) == false)
                            {
                                if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                                {
                                    this.ShowError("Err07060101", oGraphic.Name);
                                    return false;
                                }
                                //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                                return true;
                            }
                            oImage = LibImage.GetBitmapSource(sPath);
                        }
                        catch (Exception oException)
                        {
                            this.PutExceptionLog(oException);
                        }
                        if (oImage == null)
                        {
                            if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                            {
                                this.ShowError("Err07060102", oGraphic.Name);
                                return false;
                            }
                            //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                            return true;
                        }

                        // For example, the relative input "logo.bmp" under a base folder of C:\L
                        // becomes "Path=C:\L\logo.bmp", assuming GetRootedPathFromBasePath
                        // combines the two parts.
                        sData = string.Format("{0}{1}", "Path=", sPath);
                    }
                    else
                    {
                        int nIndex;
                        // Non-path input must be an integer index into a graphics collection. Text
                        // that does not parse is handled like a missing image.
                        if (int.TryParse(sData, out nIndex) == false)
                        {
                            if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                            {
                                this.ShowError("Err07060103", oGraphic.Name);
                                return false;
                            }
                            //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                            return true;
                        }

                        Graphic.Data.Graphic oTargetGraphic = null;
                        // Paste-type input indexes the layout file's graphics, and every other
                        // type indexes the global file. With no global file loaded, the lookup
                        // leaves the target null.
                        switch (oVariableItem.InputSettings.GraphicType)
                        {
                            case Variable.EnumGraphicType.Paste:
                                oTargetGraphic = this.m_oLayoutFile.Graphics.GetGraphic(nIndex);
                                break;
                            default:
                                if (this.m_oGlobalFile != null)
                                {
                                    oTargetGraphic = this.m_oGlobalFile.Graphics.GetGraphic(nIndex);
                                }
                                break;
                        }
                        if (oTargetGraphic == null)
                        {
                            if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                            {
                                this.ShowError("Err07060103", oGraphic.Name);
                                return false;
                            }
                            //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                            return true;
                        }

                        // The prefix tells later command building which collection the index
                        // belongs to. For example, index 3 gives "Local=3" for pasted graphics and
                        // "Global=3" otherwise.
                        if (oVariableItem.InputSettings.GraphicType == Variable.EnumGraphicType.Paste)
                        {
                            sData = string.Format("{0}{1}", "Local=", nIndex);
                        }
                        else
                        {
                            sData = string.Format("{0}{1}", "Global=", nIndex);
                        }
                    }
                }
                else if (oGraphic.GraphicType == Design.EnumGraphicType.Call)
                {
                    oGraphic.PrintLoaded = true;

                    Graphic.Data.Graphic oTargetGraphic = null;
                    switch (oGraphic.CallType)
                    {
                        case EnumCallType.Local:
                            oTargetGraphic = this.m_oLayoutFile.Graphics.GetGraphic(oGraphic.CallName);
                            break;
                        case EnumCallType.Global:
                            // In fixed-data mode, a global call is replaced by the placeholder
                            // before any lookup, and PrintLoaded has already been set.
                            if (this.m_bIsGenerateFixedDataCommands == true)
                            {
                                //------------------------------------
                                // 値を確定していない可変可能情報には
                                // 印刷プレビューを行わない候補として
                                // @NOT_PRINT_ITEM@を設定する。
                                //------------------------------------
                                sData = "@NOT_PRINT_ITEM@";
                                return true;
                            }

                            if (this.m_oGlobalFile != null)
                            {
                                oTargetGraphic = this.m_oGlobalFile.Graphics.GetGraphic(oGraphic.CallName);
                            }
                            break;
                        case EnumCallType.Preset:
                            break;
                    }
                    // A Preset call or a name that is not found reaches this check. It becomes an
                    // error or a silent skip, depending on IsGraphicConvert.
                    if (oTargetGraphic == null)
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert == true)
                        {
                            this.ShowError("Err07060103", oGraphic.Name);
                            return false;
                        }
                        //エラーとせず、該当画像は出力対象から除外するため、処理を継続
                        return true;
                    }

                    // The called graphic's dimensions and pixel bytes are copied onto this design
                    // item's print data.
                    oGraphic.SetPrintGraphicData(oTargetGraphic.PixelWidth, oTargetGraphic.PixelHeight, oTargetGraphic.GraphicData);
                }
                return true;
            }
            finally
            {
                // A full garbage collection is forced on every exit, including the early
                // PrintLoaded return, because large bitmap buffers may have been allocated.
                LibSystemResource.ExecuteGcCollectForced();

                oData[0] = sData;
            }
        }

        /// <summary>
        /// 直線のデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oLine">直線情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>直線のデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetLineData(int nLayoutType, Line oLine, string[] sVariableData, out string[] oData)
        {
            // Slot 0 stays null. Slot 1 receives the resolved line colour, and only outside
            // fixed-data mode.
            oData = new string[2];
            if (this.m_bIsGenerateFixedDataCommands == false)
            {
                string sLineColor;
                // A false result from the colour lookup stops the item. The out array is then left
                // with null entries.
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oLine.Name, oLine.LineColor, out sLineColor) == false)
                {
                    return false;
                }

                oData[1] = sLineColor;
            }

            return true;
        }

        /// <summary>
        /// 矩形のデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRectangle">矩形情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>矩形のデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetRectangleData(int nLayoutType, Rectangle oRectangle, string[] sVariableData, out string[] oData)
        {
            // Rectangles, triangles, circles and tables share one layout: slot 0 is unused, slot 1
            // holds the line colour and slot 2 holds the background colour. In fixed-data mode
            // both colour slots stay null.
            oData = new string[3];
            if (this.m_bIsGenerateFixedDataCommands == false)
            {
                string sLineColor;
                // The line colour is resolved before the background colour, and the first failure
                // returns at once, so the background colour is then never looked up.
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oRectangle.Name, oRectangle.LineColor, out sLineColor) == false)
                {
                    return false;
                }

                string sBGColor;
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oRectangle.Name, oRectangle.BackGroundColor, out sBGColor) == false)
                {
                    return false;
                }

                oData[1] = sLineColor;
                oData[2] = sBGColor;
            }

            return true;
        }

        /// <summary>
        /// 三角形のデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oTriangle">三角形情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>三角形のデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetTriangleData(int nLayoutType, Triangle oTriangle, string[] sVariableData, out string[] oData)
        {
            oData = new string[3];
            if (this.m_bIsGenerateFixedDataCommands == false)
            {
                string sLineColor;
                // The lookup order and failure behaviour are the same as for rectangles.
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oTriangle.Name, oTriangle.LineColor, out sLineColor) == false)
                {
                    return false;
                }

                string sBGColor;
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oTriangle.Name, oTriangle.BackGroundColor, out sBGColor) == false)
                {
                    return false;
                }

                oData[1] = sLineColor;
                oData[2] = sBGColor;
            }

            return true;
        }

        /// <summary>
        /// 円のデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oCircle">円情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>円のデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetCircleData(int nLayoutType, Circle oCircle, string[] sVariableData, out string[] oData)
        {
            oData = new string[3];
            if (this.m_bIsGenerateFixedDataCommands == false)
            {
                string sLineColor;
                // The lookup order and failure behaviour are the same as for rectangles.
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oCircle.Name, oCircle.LineColor, out sLineColor) == false)
                {
                    return false;
                }

                string sBGColor;
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oCircle.Name, oCircle.BackGroundColor, out sBGColor) == false)
                {
                    return false;
                }

                oData[1] = sLineColor;
                oData[2] = sBGColor;
            }

            return true;
        }

        /// <summary>
        /// オートシェープのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oAutoShape">オートシェープ情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>オートシェープのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetAutoShapeData(int nLayoutType, AutoShape oAutoShape, string[] sVariableData, out string[] oData)
        {
            // Auto shapes have no data to resolve. The single slot stays null and the call always
            // succeeds.
            oData = new string[1];
            return true;
        }

        /// <summary>
        /// テーブルのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oTable">テーブル情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>テーブルのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetTableData(int nLayoutType, Table oTable, string[] sVariableData, out string[] oData)
        {
            oData = new string[3];

            if (this.m_bIsGenerateFixedDataCommands == false)
            {
                string sLineColor;
                // Tables use the same two-colour lookup as rectangles, with the table's name
                // passed for error reporting.
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oTable.Name, oTable.LineColor, out sLineColor) == false)
                {
                    return false;
                }

                string sBGColor;
                if (this.GetDesignColorVariableData(nLayoutType, sVariableData, oTable.Name, oTable.BackGroundColor, out sBGColor) == false)
                {
                    return false;
                }

                oData[1] = sLineColor;
                oData[2] = sBGColor;
            }

            return true;
        }

        /// <summary>
        /// 白抜きのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oReverse">白抜き情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>白抜きのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetReverseData(int nLayoutType, Reverse oReverse, string[] sVariableData, out string[] oData)
        {
            // Reverse (white-out) areas have no variable data. The single slot stays null.
            oData = new string[1];
            return true;
        }

        /// <summary>
        /// 赤紙エリアのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRedArea">赤紙エリア情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>赤紙エリアのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetRedAreaData(int nLayoutType, RedArea oRedArea, string[] sVariableData, out string[] oData)
        {
            // Red-paper areas have no variable data. The single slot stays null.
            oData = new string[1];
            return true;
        }

        /// <summary>
        /// コマンドのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oCommand">コマンド情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>コマンドのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetCommandData(int nLayoutType, Command oCommand, string[] sVariableData, out string[] oData)
        {
            oData = new string[1];
            string sData = string.Empty;
            try
            {
                // The data source is checked in the order paste, variable, file. If none of these
                // flags is set, sData stays empty.
                if (oCommand.IsDataPaste)
                {
                    sData = oCommand.PasteCommand;
                }
                else if (oCommand.IsDataVariable)
                {
                    if (this.m_bIsGenerateFixedDataCommands == true)
                    {
                        //------------------------------------
                        // 値を確定していない可変可能情報には
                        // 印刷プレビューを行わない候補として
                        // @NOT_PRINT_ITEM@を設定する。
                        //------------------------------------
                        sData = "@NOT_PRINT_ITEM@";
                        return true;
                    }

                    //-----------------------
                    // 可変情報を取得する
                    //-----------------------
                    VariableItem oVariableItem;
                    // The call is made without "this.", but it resolves to the same instance
                    // method that the other item types use.
                    if (GetVariableData(nLayoutType, sVariableData, oCommand.VariableReference, oCommand.VariableNumber, true, true, out oVariableItem, out sData) == false)
                    {
                        if (oCommand.VariableReference == EnumVariableReference.Global)
                        {
                            this.ShowError("Cmp00000321");
                        }
                        else
                        {
                            this.ShowError("Cmp00000320");
                        }
                        return false;
                    }

                    // The variable value is wrapped in the command's fixed prefix and suffix. For
                    // example, prefix "X", value "12" and suffix "Y" give "X12Y".
                    this.m_oStringBuilder.Length = 0;
                    this.m_oStringBuilder.Append(oCommand.VariablePrefix);
                    this.m_oStringBuilder.Append(sData);
                    this.m_oStringBuilder.Append(oCommand.VariableSuffix);
                    sData = this.m_oStringBuilder.ToString();
                }
                else if (oCommand.IsDataFile)
                {
                    // File-based commands pass their file content as a Base64 string.
                    sData = oCommand.GetFileDataBase64String();
                }

                // In escape format, '^' stands for the escape character and "^^" for a literal
                // '^'. Char 1 temporarily protects the doubled carets, so "A^^B^C" becomes "A^B"
                // followed by the escape character and "C".
                if (oCommand.IsEscapeDataFormat == true)
                {
                    sData = sData.Replace("^^", ((char)1).ToString());
                    sData = sData.Replace('^', StaticConst.EscCharacter);
                    sData = sData.Replace((char)1, '^');
                }
                return true;
            }
            finally
            {
                oData[0] = sData;
            }
        }

        /// <summary>
        /// RFIDのデータを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oRfid">RFID情報</param>
        /// <param name="sVariableData">可変データ</param>
        /// <returns>RFIDのデータを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetRfidData(int nLayoutType, Rfid oRfid, string[] sVariableData, out string[] oData)
        {
            oData = new string[1];
            string sData = string.Empty;
            try
            {
                // Only the Paste and Variable data types produce data. Any other type leaves sData
                // empty, which still passes the length check below.
                switch (oRfid.DataType)
                {
                    case EnumDataType.Paste:
                        sData = oRfid.PasteData;
                        break;
                    case EnumDataType.Variable:
                        if (this.m_bIsGenerateFixedDataCommands == true)
                        {
                            //------------------------------------
                            // 値を確定していない可変可能情報には
                            // 印刷プレビューを行わない候補として
                            // @NOT_PRINT_ITEM@を設定する。
                            //------------------------------------
                            sData = "@NOT_PRINT_ITEM@";
                            return true;
                        }

                        //-----------------------
                        // 可変情報を取得する
                        //-----------------------
                        VariableItem oVariableItem = null;
                        if (GetVariableData(nLayoutType, sVariableData, oRfid.VariableReference, oRfid.VariableNumber, true, true, out oVariableItem, out sData) == false)
                        {
                            if (oRfid.VariableReference == EnumVariableReference.Global)
                            {
                                this.ShowError("Cmp00000321");
                            }
                            else
                            {
                                this.ShowError("Cmp00000320");
                            }
                            return false;
                        }

                        // The resolved value is wrapped in the RFID item's prefix and suffix
                        // before the byte limit is applied, so the prefix and suffix count toward
                        // the limit.
                        this.m_oStringBuilder.Length = 0;
                        this.m_oStringBuilder.Append(oRfid.VariablePrefix);
                        this.m_oStringBuilder.Append(sData);
                        this.m_oStringBuilder.Append(oRfid.VariableSuffix);
                        sData = this.m_oStringBuilder.ToString();
                        break;
                }

                int nBytes;
                // The byte limit depends on the inlet type: I_CODE_SLI allows 112 bytes and every other
                // type allows 256.
                if (oRfid.InletType == EnumInletType.I_CODE_SLI)
                {
                    nBytes = StaticConst.RfidLength.I_CODE_SLI;
                }
                else
                {
                    nBytes = StaticConst.RfidLength.TAG_IT_HF_I;
                }

                // Length is measured in bytes with the printer encoding. Data over the limit is
                // cut: with binary-aware splitting when it contains a binary block, or with a
                // plain byte-wise left cut otherwise.
                if (this.m_oPrinterEncoding.LenB(sData) > nBytes)
                {
                    if (this.IsBinary(sData) == true)
                    {
                        // This call uses the default encoder choice, the ML encoder, for the
                        // binary-aware cut.
                        sData = this.GetLengthStringInBinary(sData, nBytes);
                    }
                    else
                    {
                        sData = this.m_oPrinterEncoding.LeftB(sData, nBytes);
                    }
                }

                return true;
            }
            finally
            {
                oData[0] = sData;
            }
        }

        #endregion

        #region 可変データ取得共通処理

        /// <summary>
        /// 可変項目を取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="eVariableReference">可変参照</param>
        /// <param name="oVariableNumber">可変番号</param>
        /// <param name="nIndex">可変データのインデックス番号</param>
        /// <param name="oVariableItem">可変項目</param>
        /// <returns>可変項目を取得した場合はtrue、できなかった場合はfalse</returns>
        private bool GetVariableItem(int nLayoutType, EnumVariableReference eVariableReference, VariableNumber oVariableNumber, out int nIndex, out VariableItem oVariableItem)
        {
            // Array positions follow this layout: header items, then local, global, head and tail
            // variables. Each branch adds the sizes of the groups that come before its group.
            nIndex = -1;
            oVariableItem = null;
            // Any reference other than Local is treated as global, and the layout type is ignored
            // for global lookups.
            if (eVariableReference == EnumVariableReference.Local)
            {
                switch (nLayoutType)
                {
                    case StaticConst.LayoutType.Main:
                        // A missing file or an unknown layout type leaves nIndex at -1, and the
                        // method then returns false.
                        if (this.m_oLayoutFile == null)
                        {
                            break;
                        }

                        nIndex = this.m_oLayoutFile.Variables.GetIndex(oVariableNumber);
                        // For example, with HeaderItemCount H and 10 local variables, local
                        // variable position 4 maps to array index H + 4.
                        if (nIndex >= 0 && nIndex < this.LocalVariableCount)
                        {
                            oVariableItem = this.m_oLayoutFile.Variables[nIndex];
                            nIndex += StaticConst.PrintVariableData.HeaderItemCount; // 可変データ0は別の項目なので+13でずらす
                        }
                        break;
                    case StaticConst.LayoutType.Head:
                        if (this.m_oHeadFile == null)
                        {
                            break;
                        }

                        nIndex = this.m_oHeadFile.Variables.GetIndex(oVariableNumber);
                        if (nIndex >= 0 && nIndex < this.HeadVariableCount)
                        {
                            oVariableItem = this.m_oHeadFile.Variables[nIndex];
                            // For example, with H header items, 10 local and 5 global variables,
                            // head variable position 2 maps to H + 10 + 5 + 2 = H + 17.
                            nIndex += StaticConst.PrintVariableData.HeaderItemCount + this.LocalVariableCount + this.GlobalVariableCount; // 可変データ0は別の項目なので+13でずらす
                        }
                        break;
                    case StaticConst.LayoutType.Tail:
                        if (this.m_oTailFile == null)
                        {
                            break;
                        }

                        nIndex = this.m_oTailFile.Variables.GetIndex(oVariableNumber);
                        if (nIndex >= 0 && nIndex < this.TailVariableCount)
                        {
                            oVariableItem = this.m_oTailFile.Variables[nIndex];
                            // Tail variables come after head variables. With 10 local, 5 global
                            // and 3 head variables, tail position 0 maps to H + 18.
                            nIndex += StaticConst.PrintVariableData.HeaderItemCount + this.LocalVariableCount + this.GlobalVariableCount + this.HeadVariableCount; // 可変データ0は別の項目なので+13でずらす
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (this.m_oGlobalFile != null)
                {
                    nIndex = this.m_oGlobalFile.Variables.GetIndex(oVariableNumber);
                    if (nIndex >= 0 && nIndex < this.GlobalVariableCount)
                    {
                        oVariableItem = this.m_oGlobalFile.Variables[nIndex];
                        // Global variables follow the local ones. With 10 local variables, global
                        // position 1 maps to H + 11.
                        nIndex += StaticConst.PrintVariableData.HeaderItemCount + this.LocalVariableCount; // 可変データ0は別の項目なので+13でずらす
                    }
                }
            }

            // Success depends only on nIndex. Every null-file or unknown-layout path leaves it at
            // -1.
            if (nIndex < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 可変データを取得します。
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="sVariableData">可変データ</param>
        /// <param name="eVariableReference">可変参照</param>
        /// <param name="oVariableNumber">可変番号</param>
        /// <param name="bBinaryMark">バイナリシンボルとして扱うかを示す値</param>
        /// <param name="bConditionValue">条件可変の値情報を使用するかを示す値</param>
        /// <param name="oVariableItem">可変項目</param>
        /// <param name="sData">可変データ</param>
        /// <returns>可変データを取得できた場合はtrue、取得に失敗した場合はfalse</returns>
        private bool GetVariableData(int nLayoutType, string[] sVariableData, EnumVariableReference eVariableReference, VariableNumber oVariableNumber, bool bBinaryMark, bool bConditionValue, out VariableItem oVariableItem, out string sData)
        {
            sData = string.Empty;

            int nIndex = -1;
            oVariableItem = null;
            VariableItem oConditionItem = null;
            // The lookup result is passed to the caller unchanged. The bounds check that follows
            // guards against a caller array shorter than the computed layout.
            if (this.GetVariableItem(nLayoutType, eVariableReference, oVariableNumber, out nIndex, out oVariableItem) == false)
            {
                //コード取得失敗
                return false;
            }
            if (nIndex < 0 || nIndex >= sVariableData.Length)
            {
                return false;
            }
            sData = sVariableData[nIndex];
            // A condition variable stores a Boolean string. Only the exact text of
            // Boolean.TrueString ("True") selects the true branch, so any other text, including an
            // empty string, selects the false branch.
            if (bConditionValue == true && oVariableItem.Type == EnumVariableType.Condition)
            {
                oConditionItem = oVariableItem;
                // A condition variable that does not carry values always yields an empty string.
                if (oConditionItem.ConditionSettings.IsValue == true)
                {
                    if (sData == Boolean.TrueString)
                    {
                        if (oConditionItem.ConditionSettings.ValueTypeOfTrue == EnumConditionValueType.Fixed)
                        {
                            sData = oConditionItem.ConditionSettings.FixedValueOfTrue;
                        }
                        else
                        {
                            // The referenced variable is looked up with the condition's own
                            // reference scope. From here on, oVariableItem and nIndex refer to the
                            // referenced variable, so the binary and item-sequence rules below use
                            // that variable's settings.
                            if (this.GetVariableItem(nLayoutType, eVariableReference, oConditionItem.ConditionSettings.VariableOfTrue, out nIndex, out oVariableItem) == false)
                            {
                                return false;
                            }
                            if (nIndex < 0 || nIndex >= sVariableData.Length)
                            {
                                return false;
                            }

                            sData = sVariableData[nIndex];
                        }
                    }
                    else
                    {
                        if (oConditionItem.ConditionSettings.ValueTypeOfFalse == EnumConditionValueType.Fixed)
                        {
                            sData = oConditionItem.ConditionSettings.FixedValueOfFalse;
                        }
                        else
                        {
                            // The false-branch lookup reports an error naming the condition
                            // variable before failing.
                            if (this.GetVariableItem(nLayoutType, eVariableReference, oConditionItem.ConditionSettings.VariableOfFalse, out nIndex, out oVariableItem) == false)
                            {
                                this.ShowError("Err06060202", oConditionItem.Name);
                                return false;
                            }
                            if (nIndex < 0 || nIndex >= sVariableData.Length)
                            {
                                return false;
                            }

                            sData = sVariableData[nIndex];
                        }
                    }
                }
                else
                {
                    sData = string.Empty;
                }
            }

            // itemsequence対応
            if (oVariableItem.IsItemSequenceItem() == true)
            {
                // An item-sequence value holds several items separated by ItemDiv. The first item
                // is returned, and the rest is written back into the caller's array, so the next
                // read of the same variable yields the next item. For example, "A|B|C" (with
                // ItemDiv shown as |) returns "A" and stores "B|C".
                string[] sBuffer = sData.Split(StaticConst.ItemDiv);
                // A value with a single item is returned without writing back, so repeated reads
                // keep returning that same item.
                if (sBuffer.Length > 1)
                {
                    sData = sBuffer[0];
                    this.m_oStringBuilder.Length = 0;
                    for (int i = 1; i < sBuffer.Length; i++)
                    {
                        if (this.m_oStringBuilder.Length > 0)
                        {
                            this.m_oStringBuilder.Append(StaticConst.ItemDiv);
                        }
                        this.m_oStringBuilder.Append(sBuffer[i]);
                    }
                    sVariableData[nIndex] = this.m_oStringBuilder.ToString();
                }
            }

            // With bBinaryMark false, any binary indicator is removed from the value. With it
            // true, binary variables are wrapped in BinaryBegin and BinaryEnd. Every caller in
            // this document passes true.
            if (bBinaryMark == false)
            {
                sData = CommandBuilder.RemoveBinaryIndicator(sData);
            }
            else
            {
                if (bBinaryMark == true && oVariableItem.IsBinaryData == true)
                {
                    this.m_oStringBuilder.Length = 0;
                    this.m_oStringBuilder.Append(StaticConst.BinaryBegin);
                    this.m_oStringBuilder.Append(sData);
                    this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                    sData = this.m_oStringBuilder.ToString();
                }
            }

            // For condition variables, the result is reported as the condition item itself. The
            // value is cut to that item's byte length with the ML encoder and then passed to
            // GetLengthString with the same length.
            if (oConditionItem != null)
            {
                oVariableItem = oConditionItem;
                int nLength = oVariableItem.Length;
                sData = this.m_oMLEncoding.LeftB(sData, nLength);
                sData = this.m_oMLEdit.GetLengthString(sData, nLength);
            }

            return true;
        }

        /// <summary>
        /// チェックディジットを付加します。
        /// </summary>
        /// <param name="eCheckDigitType">チェックディジットタイプ</param>
        /// <param name="oCdAutomaticSettings">CD情報</param>
        /// <param name="sBuffer">データ文字列</param>
        /// <returns>エラー発生を示す値（true:エラー発生無し、false:エラー発生あり）</returns>
        private bool AddCheckDigit(EnumCheckDigitType eCheckDigitType, CdAutomaticSettings oCdAutomaticSettings, ref string sBuffer)
        {
            try
            {
                // The shared string builder and both encoders are passed to the library routine,
                // so the builder's contents are not preserved across this call.
                return LibUI.AddCheckDigit(this.m_oPrinterEncoding, this.m_oMLEdit, this.m_oStringBuilder, eCheckDigitType, oCdAutomaticSettings, ref sBuffer);
            }
            catch (Exception oException)
            {
                // Any exception from the check-digit routine is logged and reported as a false
                // result instead of propagating.
                this.PutExceptionLog(oException);
            }
            return false;
        }

        /// <summary>
        /// 指定された文字列にバイナリ情報が含まれているかを判断します。
        /// </summary>
        /// <param name="sData">文字列</param>
        /// <returns>バイナリ情報が含まれている場合はtrue、含まれていない場合はfalse</returns>
        private bool IsBinary(string sData)
        {
            // This returns true only when a BinaryBegin appears before the first BinaryEnd. A lone
            // marker, or an end marker that comes first, counts as non-binary.
            int nBinIndex = sData.IndexOf(StaticConst.BinaryBegin);
            int nEndBinIndex = sData.IndexOf(StaticConst.BinaryEnd);
            if (nBinIndex >= 0 && nEndBinIndex >= 0 && nBinIndex < nEndBinIndex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// バイナリデータを考慮して、指定された文字列を指定されたバイト数で切ります。
        /// </summary>
        /// <param name="sData">文字列</param>
        /// <param name="nLength">バイト数</param>
        /// <param name="bPrinter">プリンタエンコーダを使用するかを示す値（false:MLエンコーダを使用、true:プリンタエンコーダを使用）</param>
        /// <returns>処理後の文字列</returns>
        private string GetLengthStringInBinary(string sData, int nLength, bool bPrinter = false)
        {
            // The input is cut to nLength bytes, where each binary block is counted by the bytes
            // it represents, which is half the length of its enclosed data, and plain text is
            // counted by its encoded byte length.
            string sBuffer = sData;
            int nBinIndex;
            int nEndBinIndex;
            string sTemp;
            int nReadLen;

            MLEncoding oEncoding;
            if (bPrinter == false)
            {
                oEncoding = this.m_oMLEncoding;
            }
            else
            {
                oEncoding = this.m_oPrinterEncoding;
            }

            StringCollection oStrBuffer = new StringCollection();
            // The first loop splits the input into alternating plain-text and binary segments,
            // keeping the markers on each binary segment. Every segment it adds is non-empty,
            // which makes the sTemp[0] check below valid.
            while (string.IsNullOrEmpty(sBuffer) == false)
            {
                nBinIndex = sBuffer.IndexOf(StaticConst.BinaryBegin);
                nEndBinIndex = sBuffer.IndexOf(StaticConst.BinaryEnd);
                // When no well-ordered begin/end pair remains, the whole remainder becomes one
                // plain segment, even if it contains a stray marker.
                if (nBinIndex >= 0 && nEndBinIndex >= 0 && nBinIndex < nEndBinIndex)
                {
                    // 手前に文字列があれば切っておく
                    if (nBinIndex > 0)
                    {
                        oStrBuffer.Add(sBuffer.Substring(0, nBinIndex));
                    }
                    oStrBuffer.Add(sBuffer.Substring(nBinIndex, nEndBinIndex - nBinIndex + 1));
                    sBuffer = sBuffer.Remove(0, nEndBinIndex + 1);
                }
                else
                {
                    oStrBuffer.Add(sBuffer);
                    sBuffer = string.Empty;
                }
            }

            nReadLen = 0;
            this.m_oStringBuilder.Length = 0;
            // Segments are appended until the budget is used up. The loop stops early once
            // nReadLen reaches nLength, so later segments are dropped.
            for (int i = 0; i < oStrBuffer.Count && nReadLen < nLength; i++)
            {
                sTemp = oStrBuffer[i];
                if (sTemp[0] == StaticConst.BinaryBegin)
                {
                    // The markers are removed by byte position, leaving the enclosed data, and two
                    // enclosed characters count as one byte. For example, enclosed data "0A0B0C"
                    // counts as 3.
                    string sBinData = oEncoding.MidB(sTemp, 0x02, oEncoding.LenB(sTemp) - 2);
                    int nLen = (int)(oEncoding.LenB(sBinData) / 2);
                    // A binary block that does not fit is cut to twice the remaining bytes in
                    // characters and re-wrapped in markers. For example, with 2 bytes left,
                    // "0A0B0C" becomes "0A0B".
                    if (nReadLen + nLen <= nLength)
                    {
                        this.m_oStringBuilder.Append(sTemp);
                        nReadLen += nLen;
                    }
                    else
                    {
                        this.m_oStringBuilder.Append(StaticConst.BinaryBegin);
                        this.m_oStringBuilder.Append(oEncoding.LeftB(sBinData, ((nLength - nReadLen) * 2)));
                        this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                        nReadLen = nLength;
                    }
                }
                else
                {
                    // Plain text that does not fit is cut byte-wise to the remaining budget. For
                    // example, limit 5 after 3 bytes leaves "ABCD" as "AB".
                    int nMax = oEncoding.LenB(sTemp);
                    if (nReadLen + nMax <= nLength)
                    {
                        this.m_oStringBuilder.Append(sTemp);
                        nReadLen += nMax;
                    }
                    else
                    {
                        this.m_oStringBuilder.Append(oEncoding.LeftB(sTemp, nLength - nReadLen));
                        nReadLen = nLength;
                    }
                }
            }

            return this.m_oStringBuilder.ToString();
        }

        #endregion
    }
}
