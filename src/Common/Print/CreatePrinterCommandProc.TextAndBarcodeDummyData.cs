/*
 * Builds placeholder print data for layouts with no real data bound, producing one comma-joined
 * string per design object. SetDesignObjectDummyData walks the objects in order and sends each one
 * to a helper for its type, which returns a string array. It then applies the not-print marker and
 * writes the joined result into consecutive slots of the caller's list. The text, barcode,
 * two-dimension and composite helpers either copy pasted data or build filler from the bound
 * variable's length. They then apply, as each type needs, font line-break rules, trimming, prefix
 * and suffix, start/stop characters, check digits or GS1 AI conversion. These four helpers fill
 * their first array element in a finally block and share the m_oStringBuilder field, resetting its
 * Length to 0 before each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable.Data;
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
  /// プリンタコマンド作成で利用するプロシージャクラス
  /// </summary>
  public partial class CreatePrinterCommandProc
  {
    #region プロセス

    /// <summary>
    /// データ設定なしのレイアウトでのデザインオブジェクトダミーデータ設定
    /// </summary>
    /// <param name="nLayoutType">レイアウトタイプ</param>
    /// <param name="oObjects">デザインオブジェクトの配列</param>
    /// <param name="oRecordHead">レコードヘッダ</param>
    /// <param name="nStartIndex">データインデックス</param>
    /// <param name="sDesignObjectData">印字データ文字列</param>
    /// <returns></returns>
    private bool SetDesignObjectDummyData(
      int nLayoutType,
      ArrayOfDesignObject oObjects,
      RecordHead oRecordHead,
      int nStartIndex, List<string> sDesignObjectData)
    {
      // nIndex starts at nStartIndex and advances once per design object, so object k writes to
      // slot nStartIndex + k; for example, start 5 with three objects fills slots 5, 6 and 7.
      int nIndex = nStartIndex;
      string[] sData;

      // Each object yields one string array from its type-specific helper. A false from any helper
      // stops the loop at once and returns false, and slots already written for earlier objects
      // stay as they are.
      foreach (DesignObject oObject in oObjects)
      {
        switch (oObject.ObjectType)
        {
          case EnumObjectType.Text:
            // 文字列
            Text oText = oObject as Text;
            if (!GetTextDummyData(nLayoutType, oText, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Barcode:
            // シンボル
            Barcode oBarcode = oObject as Barcode;
            if (!GetBarcodeDummyData(nLayoutType, oBarcode, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.TwoDimensionCode:
            // 二次元シンボル
            TwoDimensionCode oTwoDimensionCode = oObject as TwoDimensionCode;
            if (!GetTwoDimensionCodeDummyData(nLayoutType,
              oTwoDimensionCode,
              out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.CompositeSymbol:
            // 合成シンボル
            CompositeSymbol oCompositeSymbol = oObject as CompositeSymbol;
            if (!GetCompositeSymbolDummyData(nLayoutType,
              oCompositeSymbol,
              out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Graphic:
            // 外部グラフィック
            Graphic oGraphic = oObject as Graphic;
            if (!GetGraphicDummyData(nLayoutType, oGraphic, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Line:
            // 直線
            Line oLine = oObject as Line;
            if (!GetLineDummyData(nLayoutType, oLine, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Rectangle:
            // 四角形
            Rectangle oRectangle = oObject as Rectangle;
            if (!GetRectangleDummyData(nLayoutType, oRectangle, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Triangle:
            // 三角形
            Triangle oTriangle = oObject as Triangle;
            if (!GetTriangleDummyData(nLayoutType, oTriangle, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Circle:
            // 円
            Circle oCircle = oObject as Circle;
            if (!GetCircleDummyData(nLayoutType, oCircle, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.AutoShape:
            // 自動図形
            AutoShape oAutoShape = oObject as AutoShape;
            if (!GetAutoShapeDummyData(nLayoutType,
              oAutoShape, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Table:
            // 帳票
            Table oTable = oObject as Table;
            if (!GetTableDummyData(nLayoutType, oTable, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.Reverse:
            // 反転
            Reverse oReverse = oObject as Reverse;
            if (!GetReverseDummyData(nLayoutType, oReverse, out sData))
            {
              return false;
            }
            break;

          case EnumObjectType.RedArea:
            // 赤色印字設定
            RedArea oRedArea = oObject as RedArea;
            if (!GetRedAreaDummyData(nLayoutType, oRedArea, out sData))
            {
              return false;
            }
            break;
          case EnumObjectType.Command:
            Command oCommand = oObject as Command;
            if (!GetCommandDummyData(nLayoutType, oCommand, out sData))
            {
              return false;
            }
            break;
          case EnumObjectType.Rfid:
            Rfid oRfid = oObject as Rfid;
            if (!GetRfidDummyData(nLayoutType, oRfid, out sData))
            {
              return false;
            }
            break;
          // Object types without a helper get a single null element, so the not-print marker below
          // still has a slot to overwrite.
          default:
            sData = new string[1];
            break;
        }

        // 非印字位置データ設定
        if (oObject.PrintMode == EnumPrintMode.NotPrint)
        {
          // The marker replaces only the first element and is set after the helper has run, so a
          // not-printed object still needs a successful helper call before it is marked.
          sData[0] = "@NOT_PRINT_ITEM@";
        }

        // データ
        SetEmptyDataToNotPrint(oObject, ref sData);

        // This is an indexer assignment, not Add, so sDesignObjectData must already hold at least
        // nStartIndex plus the object count elements; writing past the end throws
        // ArgumentOutOfRangeException. The fields are joined with ',' as separator and '"' as
        // quote character.
        sDesignObjectData[nIndex] = LibString.MakeSeparatorText(sData, ',', '"', true, true);
        nIndex++;
      }

      // Reaching here means every object in oObjects produced data without a helper returning
      // false.
      return true;
    }

    /// <summary>
    /// テキストのダミーデータを取得
    /// </summary>
    /// <param name="nLayoutType">レイアウトタイプ</param>
    /// <param name="oText">テキスト</param>
    /// <param name="oData">ダミーデータ</param>
    /// <returns></returns>
    private bool GetTextDummyData(int nLayoutType, Text oText, out string[] oData)
    {
      // Starts empty so that an error exit before any text is built leaves an empty string in
      // oData[0].
      string sPasteText = string.Empty;

      // 戻り値
      oData = new string[4];
      // Ａ領域データ
      oData[1] = string.Empty;
      // Ｂ領域データ
      oData[2] = string.Empty;
      // Ｃ領域データ
      oData[3] = string.Empty;

      // The try/finally makes sure oData[0] receives sPasteText on every return path below,
      // including the error returns.
      try
      {
        // 貼付けデータの場合
        if (oText.DataType == EnumDataType.Paste)
        {
          // Pasted text is taken as entered; dummy values are generated only for variable-bound
          // text.
          sPasteText = oText.PasteText;

          // 自動改行有効時は最終行の最後の改行文字を削除する(エミュレーション用)
          if (oText.FontType == EnumFontType.Printer)
          {
            if (oText.HasAreaDefinition)
            {
              // Printer fonts with an area definition drop trailing whitespace from pasted text.
              // TrimEnd(null) removes all trailing white-space characters, including line breaks.
              sPasteText = sPasteText.TrimEnd(null);
            }
          }
        }
        else
        {
          // 対象の変数データを取得
          int nRecordNum;
          VariableItem oVariable;
          // Resolves the bound variable for this layout type; on failure the message depends on
          // whether the reference is global, and false stops the caller's loop.
          if (!GetVariableItem(
            nLayoutType, oText.VariableReference, oText.VariableNumber, out nRecordNum, out oVariable))
          {
            // The same pair of message IDs, chosen by reference kind, is used for every variable
            // lookup in this file.
            if (oText.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
            {
              ShowError("Cmp00000321");
            }
            else
            {
              ShowError("Cmp00000320");
            }

            return false;
          }

          // 変数の長さを取得。
          int nLength = oVariable.Length;

          // フォントタイプ別プリンタフォント情報取得
          if (oText.FontType == EnumFontType.Printer)
          {
            // Takes the first font whose model equals the string form of FontName; if none
            // matches, an error naming the text object is shown. Kanji-type fonts then get
            // full-width 'Ｎ' at half the variable length with integer division, so length 7 gives
            // 3 characters. Other printer fonts get '?' at full length if the font's range covers
            // "?" in the printer codepage, otherwise '9'.
            Font oFont = m_oPrinter.PrinterInfo.Fonts.Where(oFontTmp => oFontTmp.FontBasic.Model == oText.FontName.ToString()).FirstOrDefault();
            if (oFont == null)
            {
              ShowError("Err07020101", oText.Name);
              return false;
            }

            // プリンタのフォント種類が漢字か外字定義フォントの場合
            if (oFont.FontBasic.Type == EnumFontTypes.Kanji
                || oFont.FontBasic.Type == EnumFontTypes.OutlineKanji)
            {
              // 漢字固定のデータを設定する
              sPasteText = new string('Ｎ', nLength / 2);
            }
            else
            {
              // 半角文字列のエンコードを取得
              Encoding oEncoding = Encoding.GetEncoding(m_oPrinter.BasicInfo.Codepage);
              // プリンタのフォントのレンジに"?"が含まれている場合
              if (oFont.InCharRange("?", oEncoding))
              {
                // "?"固定の文字列を作成
                sPasteText = new string('?', nLength);
              }
              else
              {
                // 半角形固定のデータを設定する
                sPasteText = new string('9', nLength);
              }
            }
          }
          else
          {// ラベルフォント
            // Label fonts always get '?' repeated to the variable length, with no character-range
            // check.
            sPasteText = new string('?', nLength);
          }

          // 設定文字列長修正
          if (oText.FontType == EnumFontType.Printer)
          {
            // Same trailing-whitespace trim as for pasted text, applied before prefix and suffix
            // are added, so whitespace inside the suffix is kept.
            if (oText.HasAreaDefinition)
            {
              sPasteText = sPasteText.TrimEnd(null);
            }
          }

          // プレフィックス・サフィックスの付加
          m_oStringBuilder.Length = 0;
          // Prefix, dummy and suffix are concatenated; for example, prefix "A", a label-font
          // variable of length 3 and suffix "Z" give "A???Z".
          m_oStringBuilder.Append(oText.VariablePrefix);
          m_oStringBuilder.Append(sPasteText);
          m_oStringBuilder.Append(oText.VariableSuffix);

          sPasteText = m_oStringBuilder.ToString();
        }

        // フォント情報が「プリンタフォント」のとき
        if (oText.FontType == EnumFontType.Printer)
        {
          // プリンタフォント設定を取得
          Font oFont = m_oPrinter.PrinterInfo.Fonts.Where(oFontTmp => oFontTmp.FontBasic.Model == oText.FontName.ToString()).FirstOrDefault();
          // This block runs for both pasted and variable data, so the font is looked up again
          // here, and a miss is reported with the same message as above.
          if (oFont == null)
          {
            ShowError("Err07020101", oText.Name);
            return false;
          }

          PrinterFontSettings oPrnFontSettings = oText.FontTypeSettings as PrinterFontSettings;

          // With line feeding on, every break is normalized to a single "\r": the custom
          // LineFeedString first, then "\r\n". For example, with "//" as LineFeedString,
          // "AB//CD\r\nEF" becomes "AB\rCD\rEF".
          if (oText.IsLineFeed())
          {
            if (!string.IsNullOrEmpty(oPrnFontSettings.LineFeedString))
            {
              sPasteText = sPasteText.Replace(oPrnFontSettings.LineFeedString, "\r");
            }

            sPasteText = sPasteText.Replace("\r\n", "\r");

            // Proportional outline fonts with proportional settings use width-based wrapping:
            // existing breaks are packed, the end is trimmed, then breaks are inserted by
            // LineFeedCharLength using width, pitch, outline width and the font. A length of 0 or
            // less leaves the normalized text as is.
            if (oFont.IsOutlineFont
              && oFont.Attribute.Proportional
              && oPrnFontSettings.IsProportional)
            {
              if (oPrnFontSettings.LineFeedCharLength > 0)
              {
                sPasteText = m_oMLEdit.PackNewLine(sPasteText, false);
                sPasteText = sPasteText.TrimEnd(null);
                sPasteText = m_oMLEdit.InsertNewlineLength(
                  sPasteText, oPrnFontSettings.LineFeedCharLength,
                  oPrnFontSettings.FontWidth, oPrnFontSettings.FixedPitch,
                  oPrnFontSettings.FontOutlineWidth, oFont);
              }
            }
            else
            {
              // Ump fonts with proportional settings get the same width-based wrapping as the
              // outline branch above, also only when LineFeedCharLength is positive.
              if (oFont.FontBasic.Type == EnumFontTypes.Ump
                && oPrnFontSettings.IsProportional)
              {
                if (oPrnFontSettings.LineFeedCharLength > 0)
                {
                  sPasteText = m_oMLEdit.PackNewLine(sPasteText, false);
                  sPasteText = sPasteText.TrimEnd(null);
                  sPasteText = m_oMLEdit.InsertNewlineLength(
                    sPasteText, oPrnFontSettings.LineFeedCharLength,
                    oPrnFontSettings.FontWidth, oPrnFontSettings.FixedPitch,
                    oPrnFontSettings.FontOutlineWidth, oFont);
                }
              }
              else if (oPrnFontSettings.LineFeedCharNumber >= 1)
              {
                // All other fonts wrap by character count; a LineFeedCharNumber below 1 skips
                // wrapping, otherwise the count is passed to InsertNewline after packing and
                // trimming.
                sPasteText = m_oMLEdit.PackNewLine(sPasteText, false);
                sPasteText = sPasteText.TrimEnd(null);
                sPasteText = m_oMLEdit.InsertNewline(
                  sPasteText, oPrnFontSettings.LineFeedCharNumber, true);
              }
            }
          }
          else
          {
            // Without line feeding, breaks are packed; uniform pitch also trims both ends, while
            // other pitch types keep leading and trailing whitespace.
            sPasteText = m_oMLEdit.PackNewLine(sPasteText, false);
            if (oPrnFontSettings.CharPitchType == EnumCharPitchType.Uniform)
            {
              sPasteText = sPasteText.Trim();
            }
          }
        }

        // Start and stop characters wrap the text after line-break handling, each only if
        // non-empty; for example, "*" and "*" around "123" give "*123*".
        bool bCanStartStop = oText.CanStartStop();
        if (bCanStartStop)
        {
          m_oStringBuilder.Length = 0;
          if (!string.IsNullOrEmpty(oText.StartChar))
          {
            m_oStringBuilder.Append(oText.StartChar);
          }

          m_oStringBuilder.Append(sPasteText);

          if (!string.IsNullOrEmpty(oText.StopChar))
          {
            m_oStringBuilder.Append(oText.StopChar);
          }

          sPasteText = m_oStringBuilder.ToString();
        }

        // The check digit is added last, over the text including any start and stop characters,
        // and only when automatic settings exist and a check digit type is chosen.
        if (null != oText.CdAutomaticSettings
            && oText.CheckDigitType != EnumCheckDigitType.None)
        {
          if (!AddCheckDigit(
            oText.CheckDigitType, oText.CdAutomaticSettings, ref sPasteText))
          {
            // On failure the print operation's error settings decide: with IsCheckDigit set it is
            // an error and false stops the object loop. Otherwise a warning is shown and true lets
            // processing go on with sPasteText as AddCheckDigit left it.
            if (m_oPrintOperationSettings.ErrorSettings.IsCheckDigit)
            {
              ShowError("Err07020102", oText.Name);
              return false;
            }
            else
            {
              ShowError("Wrn07020102", oText.Name);
              return true;
            }
          }
        }

        return true;
      }
      finally
      {
        // Runs on every return, so oData[0] carries the latest sPasteText even when false is
        // returned; elements 1 to 3 stay empty strings.
        oData[0] = sPasteText;
      }
    }

    /// <summary>
    /// シンボルのダミーデータを取得
    /// </summary>
    /// <param name="nLayoutType">レイアウトタイプ</param>
    /// <param name="oBarcode">シンボル</param>
    /// <param name="oData">ダミーデータ</param>
    /// <returns></returns>
    private bool GetBarcodeDummyData(
      int nLayoutType, Barcode oBarcode, out string[] oData)
    {
      // Starts empty so that a failed symbol lookup leaves an empty string in oData[0].
      string sPasteData = string.Empty;

      // 戻り値
      oData = new string[1];

      // The result has a single element, filled by the finally block on every return path.
      try
      {
        // シンボル情報を取得
        Symbol oSymbol = m_oPrinter.PrinterInfo.Symbols
          .Where(oItem => oItem.SymbolBasic.Type == oBarcode.BarcodeType).FirstOrDefault();
        // The symbol definition is matched by barcode type among the printer's symbols. It is
        // checked before any data is built, so an unsupported type fails even for pasted data.
        if (oSymbol == null)
        {
          ShowError("Err07030101", oBarcode.Name);
          return false;
        }

        // 貼付けデータの場合
        if (oBarcode.DataType == EnumDataType.Paste)
        {
          // Pasted data is used as entered, and in this branch no prefix or suffix is added.
          sPasteData = oBarcode.PasteData;
        }
        else
        {
          // 対象の変数データを取得
          int nRecordNum;
          VariableItem oVariable;
          // Lookup failure is handled as in the text helper: a message by reference kind, then
          // false.
          if (!GetVariableItem(
            nLayoutType, oBarcode.VariableReference, oBarcode.VariableNumber, out nRecordNum, out oVariable))
          {
            if (oBarcode.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
            {
              ShowError("Cmp00000321");
            }
            else
            {
              ShowError("Cmp00000320");
            }
            return false;
          }

          // 変数の長さを取得。
          int nLength = oVariable.Length;

          // バイナリデータの処理
          if (oVariable.IsBinaryData)
          {
            // A binary variable becomes a delimited dummy: the character 0x04, then "30" once per
            // unit of length, then 0x05. Length 3 gives 8 characters; a non-binary variable gets
            // '0' repeated to its length.
            m_oStringBuilder.Length = 0;
            m_oStringBuilder.Append(Convert.ToChar(0x04));
            for (int i = 0; i < oVariable.Length; ++i)
            {
              m_oStringBuilder.Append("30");
            }
            m_oStringBuilder.Append(Convert.ToChar(0x05));

            sPasteData = m_oStringBuilder.ToString();
          }
          else
          {
            sPasteData = new string('0', nLength);
          }
          // Prefix and suffix are added in both the binary and non-binary cases, so they sit
          // outside the 0x04/0x05 delimiters.
          m_oStringBuilder.Length = 0;
          m_oStringBuilder.Append(oBarcode.VariablePrefix);
          m_oStringBuilder.Append(sPasteData);
          m_oStringBuilder.Append(oBarcode.VariableSuffix);

          sPasteData = m_oStringBuilder.ToString();
        }

        // 可変長設定かつ右半角スペース
        if (oSymbol.VariableLength && oBarcode.IsRemoveTrailingSpaces)
        {
          // Trailing whitespace is trimmed only when the symbol allows variable length and the
          // object asks for removal; otherwise padding in the data is kept.
          sPasteData = sPasteData.TrimEnd(null);
        }

        // Start/stop characters and then the check digit follow in the same order as for text.
        bool bCanStartStop = oBarcode.CanStartStop();
        if (bCanStartStop)
        {
          m_oStringBuilder.Length = 0;
          if (!string.IsNullOrEmpty(oBarcode.StartChar))
          {
            m_oStringBuilder.Append(oBarcode.StartChar);
          }

          m_oStringBuilder.Append(sPasteData);

          if (!string.IsNullOrEmpty(oBarcode.StopChar))
          {
            m_oStringBuilder.Append(oBarcode.StopChar);
          }

          sPasteData = m_oStringBuilder.ToString();
        }

        if (null != oBarcode.CdAutomaticSettings
            && oBarcode.CheckDigitType != EnumCheckDigitType.None)
        {
          if (!AddCheckDigit(oBarcode.CheckDigitType,
            oBarcode.CdAutomaticSettings, ref sPasteData))
          {
            // IsCheckDigit turns a failed check digit into an error that returns false; otherwise
            // a warning is shown and true is returned.
            if (m_oPrintOperationSettings.ErrorSettings.IsCheckDigit)
            {
              ShowError("Err07030102", oBarcode.Name);
              return false;
            }
            else
            {
              ShowError("Wrn07030102", oBarcode.Name);
              return true;
            }
          }
        }

        return true;
      }
      finally
      {
        oData[0] = sPasteData;
      }
    }

    /// <summary>
    /// 二次元シンボルのダミーデータを取得
    /// </summary>
    /// <param name="nLayoutType">レイアウトタイプ</param>
    /// <param name="oTwoDimensionCode">二次元シンボル</param>
    /// <param name="oData">ダミーデータ</param>
    /// <returns></returns>
    private bool GetTwoDimensionCodeDummyData(
      int nLayoutType, TwoDimensionCode oTwoDimensionCode, out string[] oData)
    {
      // Starts empty so that a failed symbol lookup leaves an empty string in oData[0].
      string sPasteData = string.Empty;

      // 戻り値
      oData = new string[1];

      try
      {
        Symbol oSymbol = m_oPrinter.PrinterInfo.Symbols
          .Where(oItem => oItem.SymbolBasic.Type == oTwoDimensionCode.TwoDimensionCodeType).FirstOrDefault();
        // An unknown two-dimension type is an error that returns false before any data is built.
        if (oSymbol == null)
        {
          ShowError("Err07040101", oTwoDimensionCode.Name);
          return false;
        }

        // 貼付けデータの場合
        if (oTwoDimensionCode.DataType == EnumDataType.Paste)
        {
          // Pasted data is used as entered. This helper adds no prefix, suffix, start/stop
          // characters or check digit on any path.
          sPasteData = oTwoDimensionCode.PasteData;
        }
        else
        {
          // 対象の変数データを取得
          int nRecordNum;
          VariableItem oVariable;
          if (!GetVariableItem(
            nLayoutType, oTwoDimensionCode.VariableReference, oTwoDimensionCode.VariableNumber, out nRecordNum, out oVariable))
          {
            if (oTwoDimensionCode.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
            {
              ShowError("Cmp00000321");
            }
            else
            {
              ShowError("Cmp00000320");
            }
            return false;
          }

          // 変数の長さを取得。
          int nLength = oVariable.Length;

          // バイナリデータの処理
          if (oVariable.IsBinaryData)
          {
            // The dummy is built the same way as for one-dimension barcodes: 0x04, "30" per unit
            // of length, 0x05 for binary data, else '0' repeated.
            m_oStringBuilder.Length = 0;
            m_oStringBuilder.Append(Convert.ToChar(0x04));
            for (int i = 0; i < oVariable.Length; ++i)
            {
              m_oStringBuilder.Append("30");
            }
            m_oStringBuilder.Append(Convert.ToChar(0x05));

            sPasteData = m_oStringBuilder.ToString();
          }
          else
          {
            sPasteData = new string('0', nLength);
          }

          // GSIシンボル
          if (oVariable.Type == EnumVariableType.Symbol
            && oVariable.SymbolSettings.SymbolType == EnumSymbolType.Standard)
          {
            // For standard-symbol variables the dummy goes through GS1 AI conversion. At most one
            // flag is set: one for the Expanded family, one for the Omnidirectional, Truncated,
            // Stacked and Limited family, and one each for GS1 DataMatrix and GS1 QR. Other types
            // pass all flags as false.
            bool bDataBarTypeAI = false;
            bool bStackedTypeAI = false;
            bool bDataMatrixTypeAI = false;
            bool bQrCodeTypeAI = false;

            if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Expanded
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedComposite
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite
              )
            {
              // DataBar Expanded
              bDataBarTypeAI = true;
            }
            else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Omnidirectional
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Truncated
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Stacked
              || oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1DataBar_Limited
              )
            {
              // complementary 
              bStackedTypeAI = true;
            }
            else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_DataMatrix)
            {
              // GS1 DataMatrix
              bDataMatrixTypeAI = true;
            }
            else if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_QrCode)
            {
              // GS1 QrCode
              bQrCodeTypeAI = true;
            }

            AIEdit oAIEdit = oVariable.GetAIEdit();
            string sMakeBarcodeString; // 作成されたバーコードデータ
            string sBarCodeDscript;    // バーコードデータから読み取った文字列
            // MakeBarcodeString builds the symbol data with m_oMLEncoding. On failure a warning is
            // shown and the data becomes empty, but the method still returns true.
            if (false == oAIEdit.MakeBarcodeString(m_oMLEncoding, sPasteData,
                          bDataBarTypeAI, bStackedTypeAI,
                          bDataMatrixTypeAI, bQrCodeTypeAI, false,
                          out sMakeBarcodeString, out sBarCodeDscript))
            {
              sMakeBarcodeString = string.Empty;
              ShowError("Wrn07010102", oVariable.Name);
            }
            // The converted string replaces the generated dummy.
            sPasteData = sMakeBarcodeString;
          }
        }

        // 可変長設定かつ右半角スペース
        if (oSymbol.VariableLength && oTwoDimensionCode.IsRemoveTrailingSpaces)
        {
          // Same conditional trailing trim as for one-dimension barcodes.
          sPasteData = sPasteData.TrimEnd(null);
        }

        return true;
      }
      finally
      {
        oData[0] = sPasteData;
      }
    }

    /// <summary>
    /// 合成シンボルのダミーデータを取得
    /// </summary>
    /// <param name="nLayoutType">レイアウトタイプ</param>
    /// <param name="oCompositeSymbol">合成シンボル</param>
    /// <param name="oData">ダミーデータ</param>
    /// <returns></returns>
    private bool GetCompositeSymbolDummyData(
      int nLayoutType, CompositeSymbol oCompositeSymbol, out string[] oData)
    {
      // Holds the combined result that the finally block copies; the two parts are built
      // separately below.
      string sPasteData = string.Empty;

      // 戻り値
      oData = new string[1];

      try
      {
        string sPasteData1 = string.Empty;
        string sPasteData2 = string.Empty;

        // The symbol is matched by CompositeType; a miss is an error that returns false.
        Symbol oSymbol = m_oPrinter.PrinterInfo.Symbols
          .Where(oItem => oItem.SymbolBasic.Type == oCompositeSymbol.CompositeType).FirstOrDefault();
        if (oSymbol == null)
        {
          ShowError("Err07050101", oCompositeSymbol.Name);
          return false;
        }

        // 貼付けデータの場合
        if (oCompositeSymbol.DataType == EnumDataType.Paste)
        {
          // Both parts are taken as entered, skipping dummy generation and AI conversion.
          sPasteData1 = oCompositeSymbol.PasteData1;
          sPasteData2 = oCompositeSymbol.PasteData2;
        }
        else
        {
          // 対象の変数データを取得
          int nRecordNum;
          VariableItem oVariable;
          // Part one comes from the first variable reference and number; lookup failure is
          // reported by the first reference kind.
          if (!GetVariableItem(
            nLayoutType, oCompositeSymbol.VariableReference1, oCompositeSymbol.VariableNumber1, out nRecordNum, out oVariable))
          {
            if (oCompositeSymbol.VariableReference1 == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
            {
              ShowError("Cmp00000321");
            }
            else
            {
              ShowError("Cmp00000320");
            }
            return false;
          }

          // 変数の長さを取得。
          int nLength = oVariable.Length;

          // バイナリデータの処理
          if (oVariable.IsBinaryData)
          {
            // The part-one dummy uses the same binary or '0' filling as the other symbol helpers.
            m_oStringBuilder.Length = 0;
            m_oStringBuilder.Append(Convert.ToChar(0x04));
            for (int i = 0; i < oVariable.Length; ++i)
            {
              m_oStringBuilder.Append("30");
            }
            m_oStringBuilder.Append(Convert.ToChar(0x05));

            sPasteData1 = m_oStringBuilder.ToString();
          }
          else
          {
            sPasteData1 = new string('0', nLength);
          }


          // Set when part one cannot be handled for a complementary-type symbol, which later
          // forces a failure.
          bool bDataMatrixUseAI = false;
          // AIを使用して変換する場合
          if (oVariable.Type == EnumVariableType.Symbol
            && oVariable.SymbolSettings.SymbolType == EnumSymbolType.Standard)
          {
            bool bDataBarTypeAI = false;
            bool bStackedTypeAI = false;

            // Composite types select only the Expanded flag or the complementary flag; the
            // DataMatrix and QR flags are always passed as false.
            if (oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_Expanded
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite
              )
            {
              // DataBar Expanded
              bDataBarTypeAI = true;
            }
            else if (oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_TruncatedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_StackedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_LimitedComposite
              )
            {
              // complementary 
              bStackedTypeAI = true;
            }

            AIEdit oAIEdit = oVariable.GetAIEdit();
            // For the complementary family, if an AI editor exists and the dummy is not made up
            // only of AI "01", part one is emptied and bDataMatrixUseAI is set. That flag makes
            // the second-variable condition below true, so the method shows a reference message
            // and returns false.
            if (bStackedTypeAI && (null != oAIEdit) && (false == oAIEdit.IsOnlyAIContained(sPasteData1, "01")))
            {
              // 合成タイプで01がない場合
              // この処理は非対応
              bDataMatrixUseAI = true;
              // 空のデータにして見分ける
              sPasteData1 = string.Empty;
            }

            string sMakeBarcodeString; // 作成されたバーコードデータ
            string sBarCodeDscript;    // バーコードデータから読み取った文字列
            // A missing AI editor is treated like a failed conversion: a warning is shown and part
            // one becomes empty, while processing continues.
            if (null == oAIEdit || false == oAIEdit.MakeBarcodeString(m_oMLEncoding, sPasteData1,
                          bDataBarTypeAI, bStackedTypeAI,
                          false, false, false,
                          out sMakeBarcodeString, out sBarCodeDscript))
            {
              sMakeBarcodeString = string.Empty;
              ShowError("Wrn07010102", oVariable.Name);
            }
            sPasteData1 = sMakeBarcodeString;
          }

          // 2次元部の変数データを取得
          if (bDataMatrixUseAI
            || !GetVariableItem(
              nLayoutType, oCompositeSymbol.VariableReference2
              , oCompositeSymbol.VariableNumber2, out nRecordNum, out oVariable))
          {
            // The message depends on the second reference kind, including when the failure was
            // forced by bDataMatrixUseAI.
            if (oCompositeSymbol.VariableReference2 == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global)
            {
              ShowError("Cmp00000321");
            }
            else
            {
              ShowError("Cmp00000320");
            }
            return false;
          }

          // 変数の長さを取得。
          nLength = oVariable.Length;

          // バイナリデータの処理
          if (oVariable.IsBinaryData)
          {
            // The part-two dummy is built like part one, from the second variable's length.
            m_oStringBuilder.Length = 0;
            m_oStringBuilder.Append(Convert.ToChar(0x04));
            for (int i = 0; i < oVariable.Length; ++i)
            {
              m_oStringBuilder.Append("30");
            }
            m_oStringBuilder.Append(Convert.ToChar(0x05));

            sPasteData2 = m_oStringBuilder.ToString();
          }
          else
          {
            sPasteData2 = new string('0', nLength);
          }
          // AIを使用して変換する場合
          if (oVariable.Type == EnumVariableType.Symbol
            && oVariable.Type == EnumVariableType.Symbol
            && oVariable.SymbolSettings.SymbolType == EnumSymbolType.Standard)
          {
            // Part two chooses its AI flags by the same CompositeType rules as part one.
            bool bDataBarTypeAI = false;
            bool bStackedTypeAI = false;

            if (oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_Expanded
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite
              )
            {
              // DataBar Expanded
              bDataBarTypeAI = true;
            }
            else if (oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_TruncatedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_StackedComposite
              || oCompositeSymbol.CompositeType == EnumSymbolTypes.Gs1DataBar_LimitedComposite
              )
            {
              // complementary 
              bStackedTypeAI = true;
            }

            AIEdit oAIEdit = oVariable.GetAIEdit();
            string sMakeBarcodeString; // 作成されたバーコードデータ
            string sBarCodeDscript;    // バーコードデータから読み取った文字列
            // A missing editor or failed conversion again gives a warning and an empty part two;
            // an empty part two drops the separator below.
            if (null == oAIEdit || false == oAIEdit.MakeBarcodeString(m_oMLEncoding, sPasteData2,
                          bDataBarTypeAI, bStackedTypeAI,
                          false, false, false,
                          out sMakeBarcodeString, out sBarCodeDscript))
            {
              sMakeBarcodeString = string.Empty;
              ShowError("Wrn07010102", oVariable.Name);
            }
            sPasteData2 = sMakeBarcodeString;
          }
        }

        // 可変長設定かつ右半角スペース
        if (oSymbol.VariableLength && oCompositeSymbol.IsRemoveTrailingSpaces)
        {
          // Both parts are trimmed together, and only when the symbol allows variable length and
          // the object asks for removal.
          sPasteData1 = sPasteData1.TrimEnd(null);
          sPasteData2 = sPasteData2.TrimEnd(null);
        }

        // Part two decides the separator: "0000" and "11" give "0000|11", and an empty part two
        // gives "0000" alone. An empty part one with a non-empty part two gives "|11".
        bool bUse2d = !string.IsNullOrEmpty(sPasteData2);

        m_oStringBuilder.Length = 0;
        m_oStringBuilder.Append(sPasteData1);

        if (bUse2d)
        {
          m_oStringBuilder.Append('|');
          m_oStringBuilder.Append(sPasteData2);
        }

        sPasteData = m_oStringBuilder.ToString();

        return true;
      }
      finally
      {
        // Copies the combined string on every return, so early failures leave an empty string in
        // oData[0].
        oData[0] = sPasteData;
      }
    }
    #endregion

  }
}
