/*
 * Turns each design object of a label layout into one line of print data for a printer command.
 * SetDesignObjectData walks the object list, dispatches on ObjectType to a per-kind Get…Data
 * method that fills a string array, lets PrintableObject mark objects that should not print with
 * the "@NOT_PRINT_ITEM@" marker, blanks those through SetEmptyDataToNotPrint and writes the joined
 * fields into the caller's list. The text, barcode and two-dimension-code builders shown here
 * follow one pipeline: take pasted or variable data, expand standard symbol variables through
 * AIEdit, add prefix and suffix, trim, and for text and barcodes add start/stop characters and
 * check digits. They share the instance StringBuilder m_oStringBuilder and the flag
 * m_bIsGenerateFixedDataCommands, which makes variable-data objects yield the marker instead of a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.File.Data;
using System.Linq;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

namespace TELRIVIA.MLV5.Common.Print
{
    using Table = TELRIVIA.MLV5.Common.Design.Data.Table;
    using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;
    /// <summary>印刷命令作成</summary>
    public partial class CreatePrinterCommandProc
    {
#region 印刷命令共通処理
        /// <summary>デザインオブジェクトリストのデータ設定</summary>
        private bool SetDesignObjectData(
            int nLayoutType,                                            //(I) レイアウトのタイプ
            Design.Data.ArrayOfDesignObject oObjects,                   //(I) デザインオブジェクトリスト
            string[] sVariableData,                                     //(I) 可変情報
            RecordHead oRecordHead,                                     //(I) レコードメンバー配列
            int nStartIndex,                                            //(I) 開始インデックス
            List<string> sDesignObjectData)                             //(O) デザインオブジェクディータ
        {
            //レコードメンバー配列用のインデックス
            int nRecbufIndex = nStartIndex;

            //オブジェクト数分Loop
            foreach (Design.Data.DesignObject oObject in oObjects)
            {
                // Filled through the out parameter of whichever builder matches the object kind;
                // element 0 carries the print data or the marker, and any further elements are
                // kind-specific, such as the three color slots of a text object.
                string[] oDatas;

                //オブジェクト種別ごとのデータ取得
                switch (oObject.ObjectType)
                {
                    // Every case follows the same pattern: cast, call the matching builder, and
                    // abort the whole list with false on the first failure, so later objects are
                    // not processed and the caller's list keeps only the rows written before the
                    // failing object.
                    case Design.EnumObjectType.Text:
                        {
                            Text oText = oObject as Text;
                            // No message is shown here when a builder fails; any message comes
                            // from the builder itself or from the checks it calls.
                            if (GetTextData(nLayoutType, oText, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Barcode:
                        {
                            Barcode oBarcode = oObject as Barcode;
                            // The barcode builder looks the barcode type up in the printer's
                            // symbol list before reading any data, so an unsupported type fails
                            // here even for pasted data.
                            if (GetBarcodeData(nLayoutType, oBarcode, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.TwoDimensionCode:
                        {
                            TwoDimensionCode oTwoDimensionCode = oObject as TwoDimensionCode;
                            // Same flow as barcodes but keyed on the two-dimension-code type, and
                            // without start/stop characters or check digits.
                            if (GetTwoDimensionCodeData(nLayoutType, oTwoDimensionCode, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.CompositeSymbol:
                        {
                            CompositeSymbol oCompositeSymbol = oObject as CompositeSymbol;
                            if (GetCompositeSymbolData(nLayoutType, oCompositeSymbol, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Graphic:
                        {
                            Graphic oGraphic = oObject as Graphic;
                            if (GetGraphicData(nLayoutType, oGraphic, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Line:
                        {
                            Line oLine = oObject as Line;
                            if (GetLineData(nLayoutType, oLine, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Rectangle:
                        {
                            Rectangle oRectangle = oObject as Rectangle;
                            if (GetRectangleData(nLayoutType, oRectangle, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Triangle:
                        {
                            Triangle oTriangle = oObject as Triangle;
                            if (GetTriangleData(nLayoutType, oTriangle, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Circle:
                        {
                            Circle oCircle = oObject as Circle;
                            if (GetCircleData(nLayoutType, oCircle, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.AutoShape:
                        {
                            AutoShape oAutoShape = oObject as AutoShape;
                            if (GetAutoShapeData(nLayoutType, oAutoShape, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Table:
                        {
                            Table oTable = oObject as Table;
                            if (GetTableData(nLayoutType, oTable, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Reverse:
                        {
                            Reverse oReverse = oObject as Reverse;
                            if (GetReverseData(nLayoutType, oReverse, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.RedArea:
                        {
                            RedArea oRedArea = oObject as RedArea;
                            if (GetRedAreaData(nLayoutType, oRedArea, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Command:
                        {
                            Command oCommand = oObject as Command;
                            if (GetCommandData(nLayoutType, oCommand, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    case Design.EnumObjectType.Rfid:
                        {
                            Rfid oRfid = oObject as Rfid;
                            if (GetRfidData(nLayoutType, oRfid, sVariableData, out oDatas) == false)
                            {
                                return false;
                            }
                            break;
                        }
                    // Kinds without a builder produce a one-element array whose only entry is
                    // null; null is not the marker, so the printable check below still runs for
                    // them unless fixed-data commands are being generated.
                    default:
                        {
                            oDatas = new string[1];
                            break;
                        }
                }

                //固定印刷命令以外の場合は実行
                if (m_bIsGenerateFixedDataCommands == false && oDatas[0] != "@NOT_PRINT_ITEM@")
                {
                    // Only an ApplicationException is intercepted, and only one whose message
                    // contains the check-table version text becomes a shown error with a false
                    // return; any other one is thrown on to the caller.
                    try
                    {
                        bool bPrintable = true;

                        //基本印刷判定
                        if (this.PrintableObject(nLayoutType, sVariableData, oObject, out bPrintable) == false)
                        {
                            // A failing PrintableObject call aborts the whole list in the same way
                            // as a failing builder.
                            return false;
                        }

                        //印刷しない場合はダミー値で補完
                        if (bPrintable == false)
                        {
                            // Only element 0 is overwritten; the other slots, such as a text
                            // object's colors, keep their values and the whole array is handed to
                            // SetEmptyDataToNotPrint below.
                            oDatas[0] = "@NOT_PRINT_ITEM@";
                        }
                    }
                    catch (ApplicationException oAppExp)
                    {
                        //チェックテーブルCRCエラーの場合のみ、例外処理する
                        if (!string.IsNullOrEmpty(oAppExp.Message) &&
                             oAppExp.Message.IndexOf("Invalid CheckTableFile Version") >= 0)
                        {
                            //CRCエラーメッセージ表示
                            ShowError("Cmp00000066");
                            return false;
                        }
                        throw oAppExp;
                    }
                }

                //未印刷/印刷不可の情報は、すべて空白に変換する。
                SetEmptyDataToNotPrint(oObject, ref oDatas);

                //デザインオブジェクトデータ作成
                sDesignObjectData[nRecbufIndex++] = LibString.MakeSeparatorText(oDatas, ',', '\"', true, true);
            }

            // Reached after one row per object was written at indices nStartIndex through
            // nStartIndex plus the object count minus 1; for example start 3 with two objects
            // fills entries 3 and 4. The List indexer is used, so the caller's list must already
            // hold that many entries or an ArgumentOutOfRangeException is thrown.
            return true;
        }
#endregion デザインオブジェクトリストのデータ設定

#region テキストデータ作成処理
        /// <summary>テキストのデータ設定</summary>
        private bool GetTextData(
            int nLayoutType,                                            //(I) レイアウトのタイプ
            Text oText,                                                 //(I) テキストオブジェクト
            string[] sVariableData,                                     //(I) 可変情報
            out string[] oData)                                         //(O) オブジェクトデータ
        {
            // Slot 0 receives the print text in the finally block; slots 1 to 3 hold the
            // foreground, background and line colors, and stay null when fixed-data commands are
            // generated because the color lookups are skipped then.
            oData = new string[4];

            // Declared outside the try so the finally block can publish whatever value it holds on
            // every exit, including the early error returns.
            string sData = string.Empty;


            // Every return inside, false or true, passes through the finally block, so oData[0] is
            // set even when the method fails part-way; if a color lookup fails, slot 0 gets
            // TrimEndLineBreak of the empty string.
            try
            {
                //固定印刷命令以外の場合は実行
                if (m_bIsGenerateFixedDataCommands == false)
                {
                    // Each of the three lookups passes the object name and the design's color
                    // value to GetDesignColorVariableData, and the method stops at the first
                    // lookup that fails.
                    string sForeGroundColor, sBackGroundColor, sLineColor;

                    //文字色情報を取得する
                    if (this.GetDesignColorVariableData(
                        nLayoutType,
                        sVariableData,
                        oText.Name,
                        oText.ForeGroundColor,
                        out sForeGroundColor) == false)
                    {
                        return false;
                    }

                    //背景色情報を取得する
                    if (this.GetDesignColorVariableData(
                        nLayoutType,
                        sVariableData,
                        oText.Name,
                        oText.BackGroundColor,
                        out sBackGroundColor) == false)
                    {
                        return false;
                    }

                    //線色情報を取得する
                    if (this.GetDesignColorVariableData(
                        nLayoutType,
                        sVariableData,
                        oText.Name,
                        oText.LineColor,
                        out sLineColor) == false)
                    {
                        return false;
                    }


                    //色情報
                    oData[1] = sForeGroundColor;
                    oData[2] = sBackGroundColor;
                    oData[3] = sLineColor;
                }


                // These stay at 0 and false for pasted text, which keeps both preview adjustments
                // near the end of the method switched off.
                int nVariableLength = 0;
                bool bIsGlobalSequenceData = false;

                // DataTagの許可/禁止ビットを判定
                if (!this.IsAvailableFontWidthDataTag(oText)) return false;

                // Text本体
                if (oText.DataType == EnumDataType.Paste)
                {
                    //貼り付け文字
                    sData = oText.PasteText;

                    //アウトラインフォントかつエリア定義を行っている場合、行末のスペースは削除対象
                    if (oText.FontType == EnumFontType.Printer && oText.HasAreaDefinition)
                    {
                        // Example: pasted "ABC  " becomes "ABC"; only trailing white space is
                        // removed, leading spaces are kept.
                        sData = sData.TrimEnd();
                    }
                }
                else
                {
                    // Only variable data reaches this check; in fixed-data mode the color block
                    // above was already skipped, and the marker is published by the finally block
                    // instead of a value.
                    if (this.m_bIsGenerateFixedDataCommands)
                    {
                        sData = "@NOT_PRINT_ITEM@";
                        // Returning true here skips the data-tag checks, the font handling,
                        // start/stop characters and check digits; the finally block still trims
                        // the marker and stores it in slot 0.
                        return true;
                    }

                    //変数設定値を取得
                    VariableItem oVariableItem;
                    // The first boolean argument is false here, whereas the barcode and
                    // two-dimension-code builders pass true; the variable definition and its
                    // current value come back through the two out parameters.
                    bool bResult = this.GetVariableData(
                        nLayoutType,
                        sVariableData,
                        oText.VariableReference,
                        oText.VariableNumber,
                        false,
                        true,
                        out oVariableItem,
                        out sData);

                    //変数がない場合はエラー
                    if (bResult == false)
                    {
                        //グローバル変数の場合
                        if (oText.VariableReference == EnumVariableReference.Global)
                        {
                            //グローバル変数設定エラー
                            ShowError("Cmp00000321");
                        }
                        else
                        {
                            //変数設定エラー
                            ShowError("Cmp00000320");
                        }
                        return false;
                    }

                    // DataTagの許可/禁止ビットを判定
                    if (!this.IsAvailableVariableAsDataTag(oText, oVariableItem)) return false;

                    //グローバルシーケンス情報を取得
                    if (oVariableItem.Type == EnumVariableType.Sequence && oVariableItem.SequenceSettings.SequenceType == EnumSequenceType.Printer)
                    {
                        //グローバルシーケンス
                        bIsGlobalSequenceData = true;
                    }

                    //変数長
                    nVariableLength = oVariableItem.Length;

                    //シンボル変数の場合
                    if (oVariableItem.Type == EnumVariableType.Symbol && oVariableItem.SymbolSettings.SymbolType == EnumSymbolType.Standard)
                    {
                        //AIEdit情報取得
                        AIEdit oAIEdit = oVariableItem.GetAIEdit();
                        // Only standard symbol variables are rewritten by AIEdit.MakeTextString;
                        // the comment it produces is discarded.
                        string sPrintData, sComment;
                        if (oAIEdit.MakeTextString(this.m_oMLEncoding, sData, out sPrintData, out sComment) == false)
                        {
                            // A mismatch does not fail the method: a warning is shown and
                            // processing continues with empty text, so the object prints without
                            // this variable's data.
                            sPrintData = string.Empty;
                            //解析文字列不一致メッセージ表示
                            ShowError("Wrn07010102", oVariableItem.Name);
                        }

                        //解析文字列を設定
                        sData = sPrintData;
                    }

                    //アウトラインフォントかつエリア定義を行っている場合、行末のスペースは削除対象
                    if (oText.FontType == EnumFontType.Printer && oText.HasAreaDefinition)
                    {
                        // Applied before the prefix and suffix are added, so spaces inside
                        // VariableSuffix survive; for example data "12  " with suffix " kg" ends
                        // as "12 kg".
                        sData = sData.TrimEnd();
                    }

                    //プレフィクスやサフィックスの文字列をつける
                    this.m_oStringBuilder.Length = 0;
                    // m_oStringBuilder is instance state reused by every builder here, so its
                    // length is reset just before; without that, text left from a previous object
                    // would be prepended. Example: prefix "No.", data "12" and suffix "-A" give
                    // "No.12-A".
                    this.m_oStringBuilder.Append(oText.VariablePrefix);
                    this.m_oStringBuilder.Append(sData);
                    this.m_oStringBuilder.Append(oText.VariableSuffix);
                    sData = this.m_oStringBuilder.ToString();
                }

                // プリンタフォントの場合
                bool bIsUniform = false;
                // bIsUniform becomes true only for a printer font without line feed whose pitch is
                // uniform; it later gates the preview length adjustment.
                if (oText.FontType == EnumFontType.Printer)
                {
                    // Finds the font by comparing each printer font's FontBasic.Model with the
                    // text's FontName as a string and takes the first hit; no match is a hard
                    // error for this object.
                    Printer.Font oFont = m_oPrinter.PrinterInfo.Fonts.Where(
                        oItem =>
                            oItem.FontBasic.Model == oText.FontName.ToString()
                    ).FirstOrDefault();

                    if (oFont == null)
                    {
                        ShowError("Err07020101", oText.Name);
                        return false;
                    }

                    //プリンタフォント情報取得
                    PrinterFontSettings oFontTypeSettings = oText.FontTypeSettings as PrinterFontSettings;

                    //定義した改行文字かつ改行オプションがオンにある場合
                    if (oText.IsLineFeed())
                    {
                        // プリビューモードの場合はプレビューを改行しない
                        if (m_bPreview == false)
                        {
                            // 改行文字を'\r'に置換する
                            if (!string.IsNullOrEmpty(oFontTypeSettings.LineFeedString))
                            {
                                // The custom line-feed string is replaced before CR LF pairs are
                                // folded, so data "A|B\r\nC" with "|" as the line-feed string
                                // becomes "A\rB\rC".
                                sData = sData.Replace(oFontTypeSettings.LineFeedString, "\r");
                            }
                            // After this folding, at most one rewrap rule applies: outline
                            // proportional fonts and Ump proportional fonts rewrap by
                            // LineFeedCharLength through PackNewLine and InsertNewlineLength with
                            // width, pitch, outline width and the font; other fonts rewrap by
                            // LineFeedCharNumber through InsertNewline. If the first two branches
                            // are entered with LineFeedCharLength 0, the character-count rule is
                            // not tried and the breaks stay as folded here.
                            sData = sData.Replace("\r\n", "\r");

                            //アウトラインフォント可変ピッチの場合
                            if (oFont.IsOutlineFont && oFont.Attribute.Proportional && oFontTypeSettings.IsProportional)
                            {
                                // 指定した文字数で改行するように置換して良いかどうか
                                // ※置き換えると元の編集中文字列とは見た目が変わるデメリットがあるため、
                                //   固定長の場合にのみ置き換え可能と判定する。
                                if (oFontTypeSettings.LineFeedCharLength > 0)
                                {
                                    // 改行で分断された文字列のスペース折り畳み
                                    sData = m_oMLEdit.PackNewLine(sData, false);

                                    //行末空白除去
                                    sData = sData.TrimEnd();

                                    // 指定した文字列長で改行する
                                    sData = m_oMLEdit.InsertNewlineLength(sData
                                                                                , oFontTypeSettings.LineFeedCharLength
                                                                                , oFontTypeSettings.FontWidth
                                                                                , oFontTypeSettings.FixedPitch
                                                                                , oFontTypeSettings.FontOutlineWidth
                                                                                , oFont);
                                }
                            }
                            //ＭＬタイプ（５系カートリッジ）(絶対値指定,プロポーショナル指定)の場合
                            else if (oFont.FontBasic.Type == EnumFontTypes.Ump &&
                                oFontTypeSettings.IsProportional)
                            {
                                // 指定した文字数で改行するように置換して良いかどうか
                                // ※置き換えると元の編集中文字列とは見た目が変わるデメリットがあるため、
                                //   固定長の場合にのみ置き換え可能と判定する。
                                if (oFontTypeSettings.LineFeedCharLength > 0)
                                {
                                    // 改行で分断された文字列のスペース折り畳み
                                    sData = m_oMLEdit.PackNewLine(sData, false);

                                    //行末空白除去
                                    sData = sData.TrimEnd();

                                    // 指定した文字列長で改行する
                                    sData = m_oMLEdit.InsertNewlineLength(sData
                                                                                , oFontTypeSettings.LineFeedCharLength
                                                                                , oFontTypeSettings.FontWidth
                                                                                , oFontTypeSettings.FixedPitch
                                                                                , oFontTypeSettings.FontOutlineWidth
                                                                                , oFont);
                                }
                            }
                            // 固定長文字指定
                            else if (oFontTypeSettings.LineFeedCharNumber >= 1)
                            {
                                //行末空白除去
                                sData = sData.TrimEnd();

                                // 指定した文字列長で改行する
                                sData = m_oMLEdit.InsertNewline(sData, oFontTypeSettings.LineFeedCharNumber, true);
                            }
                        }
                    }
                    // 改行なしの場合
                    else
                    {
                        // 改行で分断された文字列のスペース折り畳み
                        sData = m_oMLEdit.PackNewLine(sData, false);

                        // Reached only when line feed is off; after PackNewLine, uniform pitch
                        // also trims both ends, so " AB " becomes "AB".
                        if (oFontTypeSettings.CharPitchType == EnumCharPitchType.Uniform)
                        {
                            bIsUniform = true;
                            // 均等ピッチの場合は前後の空白を除去する
                            sData = sData.Trim();
                        }
                    }
                }

                //スタート/ストップ文字を付加できる場合
                if (oText.CanStartStop())
                {
                    // The wrapper is added after font handling and before the check digit step, so
                    // AddCheckDigit receives the wrapped string; for example start "*", data "123"
                    // and stop "*" give "*123*".
                    this.m_oStringBuilder.Length = 0;
                    //スタート文字
                    if (string.IsNullOrEmpty(oText.StartChar) == false)
                    {
                        // A null or empty StartChar or StopChar adds nothing, so a wrapper on one
                        // side only is possible.
                        this.m_oStringBuilder.Append(oText.StartChar);
                    }

                    //データ
                    this.m_oStringBuilder.Append(sData);

                    //ストップ文字
                    if (string.IsNullOrEmpty(oText.StopChar) == false)
                    {
                        this.m_oStringBuilder.Append(oText.StopChar);
                    }

                    sData = this.m_oStringBuilder.ToString();
                }

                //Ｃｄを行うか判定
                if (!this.IsAvailableCdWithDataTag(oText)) return false;

                //認証コード（自動計算）の場合
                if (oText.CdAutomaticSettings != null && oText.CheckDigitType != EnumCheckDigitType.None)
                {
                    // AddCheckDigit edits sData in place; when it fails,
                    // ErrorSettings.IsCheckDigit decides between an error that fails the object
                    // and a warning that keeps the data without a digit.
                    if (AddCheckDigit(oText.CheckDigitType, oText.CdAutomaticSettings, ref sData) == false)
                    {
                        if (m_oPrintOperationSettings.ErrorSettings.IsCheckDigit)
                        {
                            //チェックデジット付加エラー
                            ShowError("Err07020102", oText.Name);
                            return false;
                        }
                        else
                        {
                            //チェックデジット警告(未付加)
                            ShowError("Wrn07020102", oText.Name);
                            // Returning true here leaves the remaining steps undone: the
                            // no-break-space replacement, both preview adjustments and the
                            // IsValidDataAsDataTag check; the finally block still stores sData.
                            return true;
                        }
                    }
                }

                //プリンタフォントの場合
                if (oText.FontType == EnumFontType.Printer)
                {
                    //ノーブレークスペース(0xA0)が含まれる場合、ここで変換しておく
                    if (!string.IsNullOrEmpty(sData) && sData.Contains("\u00A0"))
                    {
                        //スペース文字に置換する
                        sData = sData.Replace("\u00A0", " ");
                    }
				}

                // プレビューに可変フォントの文字長指定を適用する
                if (m_bPreview)
                {
                    // 可変フォントの固定桁指定用の半角スペースをトリムする
                    // 増減工程用「@NOT_PRINT_ITEM@」向け
                    if (bIsUniform && nVariableLength > 0)
                    {
                        // The target length adds the variable length to what GetCdStartStopLength
                        // reports under the current encoding; for example a variable of length 8
                        // and a reported 2 give 10.
                        sData = m_oMLEdit.GetLengthString(sData, nVariableLength + oText.GetCdStartStopLength(this.m_oMLEncoding.Encoding));
                    }
                }

                // テキストカウンターでドットの進むプレビューを可能にする。
                if (m_bPreview)
                {
                    //グローバルシーケンスかつカウンター可能なプリンタフォントの場合
                    if (bIsGlobalSequenceData &&
                        oText.FontType == EnumFontType.Printer &&
                        m_oPrinter.PrinterInfo.CanCounter(oText.FontName))
                    {
                        // Only in preview, for a printer-side global sequence shown in a printer
                        // font the printer can count; the layout's mirror-rotation setting then
                        // replaces the data with the marker.
                        MLFile oLayoutFile = this.GetLayoutFile(nLayoutType);

                        // ミラー回転の場合、印刷しない。
                        if (oLayoutFile.DesignSettings.PrintDetailSettings.IsMillarRotation)
                        {
                            sData = "@NOT_PRINT_ITEM@";
                        }
                    }
                }

                // DataTag決定 負数・複数行・常駐フィールドになっていないかを判定
                if (!this.IsValidDataAsDataTag(oText, sData)) return false;
            }
            finally
            {
                //行末改行除去
                sData = oText.TrimEndLineBreak(sData);

                //印刷用データ
                oData[0] = sData;
            }

            // Reached once the data passed IsValidDataAsDataTag; the finally block has stored the
            // trimmed text in slot 0 before the caller sees the result.
            return true;
        }
#endregion テキストデータ作成処理

#region バーコードデータ作成処理
        /// <summary>バーコードのデータ設定</summary>
        private bool GetBarcodeData(
            int nLayoutType,                                            //(I) レイアウトのタイプ
            Barcode oBarcode,                                           //(I) バーコードオブジェクト
            string[] sVariableData,                                     //(I) 可変情報
            out string[] oData)                                         //(O) オブジェクトデータ
        {
            // Barcodes produce a single field holding the print data; unlike text there are no
            // color slots.
            oData = new string[1];

            string sData = string.Empty;

            // The finally block stores sData in oData[0] on every exit, including the failure
            // returns.
            try
            {
                //シンボル検索
                Printer.Symbol oSymbol = m_oPrinter.PrinterInfo.Symbols.Where(
                    oItem => 
                        oItem.SymbolBasic.Type == oBarcode.BarcodeType
                ).FirstOrDefault();

                //シンボルが存在しない場合はエラー
                if (oSymbol == null)
                {
                    // The symbol lookup runs first, so an unsupported barcode type fails before
                    // any variable is read; the same symbol later supplies VariableLength for the
                    // trailing-space step.
                    ShowError("Err07030101", oBarcode.Name);
                    return false;
                }

                // Stays null for pasted data; the trailing-space step checks it before looking at
                // binary data.
                VariableItem oVariableItem = null;

                // Text本体
                if (oBarcode.DataType == EnumDataType.Paste)
                {
                    //貼り付け文字
                    sData = oBarcode.PasteData;
                }
                else
                {
                    // The symbol lookup has already run, so in fixed-data mode an unknown barcode
                    // type still fails before this marker is set.
                    if (this.m_bIsGenerateFixedDataCommands)
                    {
                        sData = "@NOT_PRINT_ITEM@";
                        return true;
                    }

                    //変数設定値を取得
                    bool bResult = this.GetVariableData(
                        nLayoutType,
                        sVariableData,
                        oBarcode.VariableReference,
                        oBarcode.VariableNumber,
                        true,
                        true,
                        out oVariableItem,
                        out sData);

                    //変数がない場合はエラー
                    if (bResult == false)
                    {
                        //グローバル変数の場合
                        if (oBarcode.VariableReference == EnumVariableReference.Global)
                        {
                            //グローバル変数設定エラー
                            ShowError("Cmp00000321");
                        }
                        else
                        {
                            //変数設定エラー
                            ShowError("Cmp00000320");
                        }
                        return false;
                    }
                    //標準機能記号
                    if (oVariableItem.Type == EnumVariableType.Symbol && oVariableItem.SymbolSettings.SymbolType == EnumSymbolType.Standard)
                    {
                        string sPrintData;
                        string sComment;

                        // At most one flag is set, chosen by BarcodeType: the expanded GS1 DataBar
                        // variants, the other listed GS1 DataBar variants, or GS1-128; any other
                        // type passes all of them as false.
                        bool bExpanded = false;
                        bool bOmniDirectional = false;
                        bool bGs1_128 = false;

                        if (oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_Expanded ||
                            oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked ||
                            oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_ExpandedComposite ||
                            oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite)
                        {
                            bExpanded = true;
                        }
                        else if (oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_Omnidirectional ||
                                 oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_Truncated ||
                                 oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional ||
                                 oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_Stacked ||
                                 oBarcode.BarcodeType == EnumSymbolTypes.Gs1DataBar_Limited)
                        {
                            bOmniDirectional = true;
                        }
                        else if (oBarcode.BarcodeType == EnumSymbolTypes.Gs1_128)
                        {
                            bGs1_128 = true;
                        }

                        AIEdit oAIEdit = oVariableItem.GetAIEdit();
                        // The two literal false arguments sit where the two-dimension-code builder
                        // passes its DataMatrix and QR flags; the comment output is discarded.
                        if (oAIEdit.MakeBarcodeString(this.m_oMLEncoding, sData, bExpanded, bOmniDirectional, false, false, bGs1_128, out sPrintData, out sComment) == false)
                        {
                            // As with text, a mismatch only warns and continues with empty data
                            // rather than failing the object.
                            sPrintData = string.Empty;
                            //解析文字列不一致メッセージ表示
                            ShowError("Wrn07010102", oVariableItem.Name);
                        }

                        //解析文字列を設定
                        sData = sPrintData;
                    }

                    //プレフィクスやサフィックスの文字列をつける
                    this.m_oStringBuilder.Length = 0;
                    // The shared builder was reset just before; for example prefix "(", data "01"
                    // and suffix ")" give "(01)".
                    this.m_oStringBuilder.Append(oBarcode.VariablePrefix);
                    this.m_oStringBuilder.Append(sData);
                    this.m_oStringBuilder.Append(oBarcode.VariableSuffix);
                    sData = this.m_oStringBuilder.ToString();
                }

                //末尾スペース削除対象であれば、スペースをトリムする。
                if (oSymbol.VariableLength && oBarcode.IsRemoveTrailingSpaces)
                {
                    // Trimming applies only when the printer symbol accepts variable length and
                    // the object asks for it. For binary variable data ending in
                    // StaticConst.BinaryEnd, that last character is lifted off, the spaces before
                    // it are trimmed and it is put back, so "AB" plus two spaces plus BinaryEnd
                    // ends as "AB" plus BinaryEnd.
                    bool bIsPasswordCharacter = false;

                    // 可変長可変データでインスタンスが取得できている場合(はずだが念の為にnullチェック)
                    if (oBarcode.DataType == EnumDataType.Variable && oVariableItem != null)
                    {
                        // バイナリデータの場合で末文字がパスワード対象文字だった場合は削除
                        if (oVariableItem.IsBinaryData &&
                            !string.IsNullOrEmpty(sData) &&
                            sData[sData.Length - 1] == StaticConst.BinaryEnd)
                        {
                            // パスワード対象文字であることを記録
                            bIsPasswordCharacter = true;

                            // 末文字を削除する
                            sData = sData.Remove(sData.Length - 1);
                        }
                    }

                    // 末尾空白削除
                    sData = sData.TrimEnd();

                    // パスワード対象文字であることを記録している場合
                    if (bIsPasswordCharacter)
                    {
                        // Clear empties the shared builder just as setting Length to 0 does
                        // elsewhere; the end character is appended after the trimmed data.
                        this.m_oStringBuilder.Clear();
                        this.m_oStringBuilder.Append(sData);
                        this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                        sData = this.m_oStringBuilder.ToString();
                    }
                }

                //スタート/ストップ文字を付加できる場合
                if (oBarcode.CanStartStop())
                {
                    // Start and stop characters are added after trimming, so any spaces inside
                    // StartChar or StopChar are kept.
                    this.m_oStringBuilder.Length = 0;
                    //スタート文字
                    if (string.IsNullOrEmpty(oBarcode.StartChar) == false)
                    {
                        this.m_oStringBuilder.Append(oBarcode.StartChar);
                    }

                    //データ
                    this.m_oStringBuilder.Append(sData);

                    //ストップ文字
                    if (string.IsNullOrEmpty(oBarcode.StopChar) == false)
                    {
                        this.m_oStringBuilder.Append(oBarcode.StopChar);
                    }

                    sData = this.m_oStringBuilder.ToString();
                }

                //認証コード（自動計算）の場合
                if (oBarcode.CdAutomaticSettings != null && oBarcode.CheckDigitType != EnumCheckDigitType.None)
                {
                    // Same failure policy as text, with barcode-specific message codes; the
                    // warning branch returns true with data that has no check digit.
                    if (AddCheckDigit(oBarcode.CheckDigitType, oBarcode.CdAutomaticSettings, ref sData) == false)
                    {
                        if (m_oPrintOperationSettings.ErrorSettings.IsCheckDigit)
                        {
                            //チェックデジット付加エラー
                            ShowError("Err07030102", oBarcode.Name);
                            return false;
                        }
                        else
                        {
                            //チェックデジット警告(未付加)
                            ShowError("Wrn07030102", oBarcode.Name);
                            return true;
                        }
                    }
                }
                // All returns in this method leave through the finally block, which publishes
                // sData whatever the outcome.
                return true;
            }
            finally
            {
                //印刷用データ
                oData[0] = sData;
            }
        }
#endregion バーコードデータ作成処理

#region 2次元シンボルデータ作成処理
        /// <summary>2次元シンボルのデータ設定</summary>
        private bool GetTwoDimensionCodeData(
            int nLayoutType,                                            //(I) レイアウトのタイプ
            TwoDimensionCode oTwoDimensionCode,                         //(I) 2次元シンボルオブジェクト
            string[] sVariableData,                                     //(I) 可変情報
            out string[] oData)                                         //(O) オブジェクトデータ
        {
            // A two-dimension code yields a single field holding the print data, the same shape as
            // a barcode.
            oData = new string[1];


            string sData = string.Empty;

            // As in the barcode builder, the finally block stores sData in oData[0] on every exit.
            try
            {
                //シンボル検索
                Printer.Symbol oSymbol = m_oPrinter.PrinterInfo.Symbols.Where(
                    oItem => 
                        oItem.SymbolBasic.Type == oTwoDimensionCode.TwoDimensionCodeType
                ).FirstOrDefault();

                //シンボルが存在しない場合はエラー
                if (oSymbol == null)
                {
                    // Looks the type up in the same printer symbol list as barcodes, keyed on
                    // TwoDimensionCodeType; no match is a hard error before any data is read.
                    ShowError("Err07040101", oTwoDimensionCode.Name);
                    return false;
                }

                // Stays null for pasted data and is checked again before the binary-data trimming
                // below.
                VariableItem oVariableItem = null;

                // Text本体
                if (oTwoDimensionCode.DataType == EnumDataType.Paste)
                {
                    //貼り付け文字
                    sData = oTwoDimensionCode.PasteData;
                }
                else
                {
                    // The symbol lookup has already run, so in fixed-data mode an unknown type
                    // still fails before this marker is set.
                    if (this.m_bIsGenerateFixedDataCommands)
                    {
                        sData = "@NOT_PRINT_ITEM@";
                        return true;
                    }

                    //変数設定値を取得
                    bool bResult = this.GetVariableData(
                        nLayoutType,
                        sVariableData,
                        oTwoDimensionCode.VariableReference,
                        oTwoDimensionCode.VariableNumber,
                        true,
                        true,
                        out oVariableItem,
                        out sData);

                    //変数がない場合はエラー
                    if (bResult == false)
                    {
                        //グローバル変数の場合
                        if (oTwoDimensionCode.VariableReference == EnumVariableReference.Global)
                        {
                            //グローバル変数設定エラー
                            ShowError("Cmp00000321");
                        }
                        else
                        {
                            //変数設定エラー
                            ShowError("Cmp00000320");
                        }
                        return false;
                    }
                    //標準機能記号
                    if (oVariableItem.Type == EnumVariableType.Symbol && oVariableItem.SymbolSettings.SymbolType == EnumSymbolType.Standard)
                    {
                        string sPrintData;
                        string sComment;

                        // The flag set differs from the barcode path: GS1 DataMatrix and GS1 QR
                        // Code get their own flags, and the GS1-128 position is passed as false.
                        bool bExpanded = false;
                        bool bOmniDirectional = false;
                        bool bDataMatrix = false;
                        bool bQrCode = false;

                        // The checks run in order and at most one flag is set; a type matching
                        // none of them passes all flags as false.
                        if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Expanded ||
                            oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked ||
                            oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedComposite ||
                            oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite)
                        {
                            bExpanded = true;
                        }
                        else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Omnidirectional ||
                                 oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Truncated ||
                                 oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional ||
                                 oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Stacked ||
                                 oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Limited)
                        {
                            bOmniDirectional = true;
                        }
                        else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_DataMatrix)
                        {
                            bDataMatrix = true;
                        }
                        else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_QrCode)
                        {
                            bQrCode = true;
                        }

                        AIEdit oAIEdit = oVariableItem.GetAIEdit();
                        // The comment output is discarded; only the rewritten print string is
                        // kept.
                        if (oAIEdit.MakeBarcodeString(this.m_oMLEncoding, sData, bExpanded, bOmniDirectional, bDataMatrix, bQrCode, false, out sPrintData, out sComment) == false)
                        {
                            // A mismatch warns and continues with empty data, as in the other
                            // builders.
                            sPrintData = string.Empty;
                            //解析文字列不一致メッセージ表示
                            ShowError("Wrn07010102", oVariableItem.Name);
                        }

                        //解析文字列を設定
                        sData = sPrintData;
                    }

                    //プレフィクスやサフィックスの文字列をつける
                    this.m_oStringBuilder.Length = 0;
                    // The shared builder was reset just before, so only this object's prefix, data
                    // and suffix end up in sData.
                    this.m_oStringBuilder.Append(oTwoDimensionCode.VariablePrefix);
                    this.m_oStringBuilder.Append(sData);
                    this.m_oStringBuilder.Append(oTwoDimensionCode.VariableSuffix);
                    sData = this.m_oStringBuilder.ToString();
                }

                //末尾スペース削除対象であれば、スペースをトリムする。
                if (oSymbol.VariableLength && oTwoDimensionCode.IsRemoveTrailingSpaces)
                {
                    // Same rule as barcodes: a trailing BinaryEnd on binary variable data is kept
                    // while the spaces before it are trimmed.
                    bool bIsPasswordCharacter = false;

                    // 可変長可変データでインスタンスが取得できている場合(はずだが念の為にnullチェック)
                    if (oTwoDimensionCode.DataType == EnumDataType.Variable && oVariableItem != null)
                    {
                        // バイナリデータの場合で末文字がパスワード対象文字だった場合は削除
                        if (oVariableItem.IsBinaryData &&
                            !string.IsNullOrEmpty(sData) &&
                            sData[sData.Length - 1] == StaticConst.BinaryEnd)
                        {
                            // パスワード対象文字であることを記録
                            bIsPasswordCharacter = true;

                            // 末文字を削除する
                            sData = sData.Remove(sData.Length - 1);
                        }
                    }

                    // 末尾空白削除
                    sData = sData.TrimEnd();

                    // パスワード対象文字であることを記録している場合
                    if (bIsPasswordCharacter)
                    {
                        this.m_oStringBuilder.Clear();
                        this.m_oStringBuilder.Append(sData);
                        this.m_oStringBuilder.Append(StaticConst.BinaryEnd);
                        sData = this.m_oStringBuilder.ToString();
                    }
                }

                // No start/stop characters or check digits are added for two-dimension codes, so
                // the trimmed data is what the finally block publishes.
                return true;
            }
            finally
            {
                //印刷用データ
                oData[0] = sData;
            }
        }
#endregion 2次元シンボルデータ作成処理
    }
}
