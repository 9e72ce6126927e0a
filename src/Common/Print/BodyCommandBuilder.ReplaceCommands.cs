/*
 * Builds printer command bytes for body elements (vertical and horizontal lines, rectangles, arcs
 * and graphics) from text templates. GetCommand picks a template by key and optional subkey,
 * expands the fixed tags, keeps or deletes optional tags according to the flags in
 * ReplaceAnyCommandParam, and swaps '^' for the escape character. The Create methods then fill
 * bracketed placeholders such as [Rotate] or [LineWidth] through ReplaceBodyParam and encode the
 * text to bytes. The overloads that take an IntPoint and an IntRect transform the rectangle origin
 * first and then delegate. When IsPregenerate is set, GetCommand and ReplaceLocateCommand also
 * record the key, subkey, rotation and coordinates in m_oPregeneratedCommand.
 */
using System;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    public partial class BodyCommandBuilder : CommandBuilder
    {
        /// <summary>
        /// Returns the fully expanded template, or throws BodyCommandBuilderException when no
        /// template with text matches. Fixed tags are expanded before optional ones, so text
        /// inserted by a fixed tag can carry an optional tag that the second loop then handles. The
        /// '^' swap runs last, so it also covers text inserted by both loops.
        /// </summary>
        private string GetCommand(string sKey, string sSubKey, ReplaceAnyCommandParam oParam)
        {
            string sRet = "";

            // For Graphic the caller's subkey is ignored, and GetGraphicCommandSubKey decides
            // which variant is used.
            if (sKey == "Graphic")
            {
                sSubKey = GetGraphicCommandSubKey();
            }

            // A null or empty subkey matches on the key alone and takes the first entry in list
            // order.
            if (string.IsNullOrEmpty(sSubKey))
            {
                // SubKeyが空の場合は1つ目のコマンド
                sRet = m_oBodyCommandFormatList.Where(oItem => oItem.Key == sKey).Select(oItem => oItem.Command).FirstOrDefault();
            }
            else
            {
                sRet = m_oBodyCommandFormatList.Where(oItem => oItem.Key == sKey && oItem.SubKey == sSubKey).Select(oItem => oItem.Command).FirstOrDefault();
            }

            // This also throws when an entry matches but its Command is empty.
            if (string.IsNullOrEmpty(sRet))
            {
                throw new BodyCommandBuilderException("E_GetCommand");
            }

            // Each fixed tag that is present is replaced at every occurrence. Entries are applied
            // in list order, so a later entry can match text inserted by an earlier one.
            foreach (BodyCommandFormat oFormat in m_oReplaceFormatList)
            {
                if (sRet.Contains(oFormat.Key))
                {
                    // A CompareTo result of 0 serves as the equality test here. Every other tag is
                    // expanded as usual, even in pregeneration.
                    if (IsPregenerate && oFormat.Key.CompareTo("&Locate&") == 0)
                    {
                        //サーバ側で生成する場合はJOB側で座標を置換する。
                        m_oPregeneratedCommand.IsLocate = true;
                        sRet = sRet.Replace(oFormat.Key, "");
                    }
                    else
                    {
                        sRet = sRet.Replace(oFormat.Key, oFormat.Command);
                    }
                }
            }

            // Each optional tag that is present is either expanded or deleted. oParam is read only
            // for the subkeys listed below, and a tag with any other subkey leaves bIsAny false,
            // so it is always removed. For example, the line methods set only TwoColor, so for a
            // red line a TwoColor tag expands while a Newline tag is deleted.
            foreach (BodyCommandFormat oFormat in m_oReplaceAnyFormatList)
            {
                if (sRet.Contains(oFormat.Key))
                {
                    bool bIsAny = false;

                    if (oFormat.SubKey == "Newline")
                    {
                        bIsAny = oParam.Newline;
                    }
                    else if (oFormat.SubKey == "Counter")
                    {
                        bIsAny = oParam.Counter;
                    }
                    else if (oFormat.SubKey == "Prop")
                    {
                        bIsAny = oParam.Prop;
                    }
                    else if (oFormat.SubKey == "TwoColor")
                    {
                        bIsAny = oParam.TwoColor;
                    }
                    else if (oFormat.SubKey == "Description")
                    {
                        bIsAny = oParam.Description;
                    }
                    else if (oFormat.SubKey == "SQRCipherManual")
                    {
                        bIsAny = oParam.SQRCipherManual;
                    }
                    else if (oFormat.SubKey == "SQRCipherAuto")
                    {
                        bIsAny = oParam.SQRCipherAuto;
                    }
                    else if (oFormat.SubKey == "MaxiMode2or3")
                    {
                        bIsAny = oParam.MaxiMode2or3;
                    }
                    if (!bIsAny)
                    {
                        sRet = sRet.Replace(oFormat.Key, "");
                    }
                    else
                    {
                        sRet = sRet.Replace(oFormat.Key, oFormat.Command);
                    }
                }
            }

            //特殊文字の検索→置換
            sRet = sRet.Replace('^', StaticConst.EscCharacter);

            // The stored subkey is the one actually used, so for Graphic it is the value from
            // GetGraphicCommandSubKey. A null key or subkey is stored as an empty string.
            if (IsPregenerate)
            {
                //Key,SubKey情報
                m_oPregeneratedCommand.Key = string.IsNullOrEmpty(sKey) ? string.Empty : sKey;
                m_oPregeneratedCommand.SubKey = string.IsNullOrEmpty(sSubKey) ? string.Empty : sSubKey;
            }

            return sRet;
        }

        /// <summary>
        /// Fills [Rotate], [Vertical] and [Horizontal]. Only the rotation code written into the
        /// command is adjusted for a backward sheet. The print point is computed from the caller's
        /// eRotation, and the pregenerated record keeps the caller's rotation and coordinates as
        /// they were passed.
        /// </summary>
        private void ReplaceLocateCommand(EnumRotation eRotation, int nLocateX, int nLocateY, ref string sCommand)
        {
            EnumRotation eRotate = eRotation;

            // For a backward sheet each rotation is turned by 180 degrees, so Rotation90 is
            // written as Rotation270. A value outside the four cases passes through unchanged.
            if (m_oPrintDetailSettings.SheetDirection == EnumSheetDirection.Backward)
            {
                switch (eRotation)
                {
                case EnumRotation.Rotation0:
                    eRotate = EnumRotation.Rotation180;
                    break;
                case EnumRotation.Rotation90:
                    eRotate = EnumRotation.Rotation270;
                    break;
                case EnumRotation.Rotation180:
                    eRotate = EnumRotation.Rotation0;
                    break;
                case EnumRotation.Rotation270:
                    eRotate = EnumRotation.Rotation90;
                    break;
                }
            }

            IntPoint oPointToBePrinted = CalculatePoint(eRotation, nLocateX, nLocateY);

            // [Vertical] takes the Y coordinate and [Horizontal] takes X. A placeholder missing
            // from the template is skipped.
            ReplaceBodyParam("[Rotate]", ref   sCommand, new object[] { eRotate          });
            ReplaceBodyParam("[Vertical]", ref   sCommand, new object[] { oPointToBePrinted.Y });
            ReplaceBodyParam("[Horizontal]", ref   sCommand, new object[] { oPointToBePrinted.X });

            if (IsPregenerate
             )
            {
                m_oPregeneratedCommand.Rotation = eRotation;
                m_oPregeneratedCommand.X = nLocateX;
                m_oPregeneratedCommand.Y = nLocateY;
            }
        }

        private void ReplacePitchEtxCommand(int nPitch, int nExpandX, int nExpandY, ref string sCommand)
        {
            ReplaceBodyParam("[Pitch]", ref sCommand, new object[] { nPitch });         //記号間隔
            ReplaceBodyParam("[ExpandX]", ref sCommand, new object[] { nExpandX });       //横サイズ倍率
            ReplaceBodyParam("[ExpandY]", ref sCommand, new object[] { nExpandY });       //縦サイズ倍率
        }

        /// <summary>
        /// The repeat count, increment and number base come from the counter settings, and the two
        /// lengths come from the info object itself.
        /// </summary>
        private void ReplaceCounterCommand(SequencePrinterInfo oSequencePrinterInfo, ref string sCommand)
        {
            ReplaceBodyParam("[SameSheet]", ref sCommand, new object[] { oSequencePrinterInfo.Settings.SameValuePrintNumber });
            ReplaceBodyParam("[CountValue]", ref sCommand, new object[] { oSequencePrinterInfo.Settings.Increments });
            ReplaceBodyParam("[CounterLength]", ref sCommand, new object[] { oSequencePrinterInfo.ValidateLength });
            ReplaceBodyParam("[InvalidLength]", ref sCommand, new object[] { oSequencePrinterInfo.InValidateLength });
            ReplaceBodyParam("[DecimalHex]", ref sCommand, new object[] { oSequencePrinterInfo.Settings.BaseType });

        }

        private void ReplaceLineCommand(int nLineWidth, int nLineLength, ref string sCommand)
        {
            ReplaceBodyParam("[LineWidth]", ref sCommand, new object[] { nLineWidth  });
            ReplaceBodyParam("[LineLength]", ref sCommand, new object[] { nLineLength });
        }

        /// <summary>
        /// The arguments come in Y-then-X order, matching the placeholder order, so callers must
        /// pass the Y values first.
        /// </summary>
        private void ReplaceRectangeCommand(int nLineWidthY, int nLineWidthX, int nLineLengthY, int nLineLengthX, ref string sCommand)
        {
            ReplaceBodyParam("[LineWidthY]", ref sCommand, new object[] { nLineWidthY });
            ReplaceBodyParam("[LineWidthX]", ref sCommand, new object[] { nLineWidthX });
            ReplaceBodyParam("[LineLengthY]", ref sCommand, new object[] { nLineLengthY });
            ReplaceBodyParam("[LineLengthX]", ref sCommand, new object[] { nLineLengthX });
        }

        /// <summary>
        /// The print color is written as the [ArcGrayscale] value.
        /// </summary>
        private void ReplaceCircleCommand(int nRadius, int nArcLineWidth, EnumArc eArcType, EnumPrintColor ePrintColor, ref string sCommand)
        {
            ReplaceBodyParam("[Radius]", ref sCommand, new object[] { nRadius    });
            ReplaceBodyParam("[ArcLineWidth]", ref sCommand, new object[] { nArcLineWidth });
            ReplaceBodyParam("[ArcType]", ref sCommand, new object[] { eArcType    });
            ReplaceBodyParam("[ArcGrayscale]", ref sCommand, new object[] { ePrintColor });
        }

        /// <summary>
        /// The size placeholders are filled as text, then the whole command is encoded, and the
        /// bitmap bytes are spliced in where [Bitmap] sits. nStartIndex is a character index used
        /// as a byte offset, so this holds only while each character before the tag encodes to one
        /// byte. Only the first [Bitmap] is replaced, and without that tag the bitmap is not
        /// included.
        /// </summary>
        private byte[] ConvertGraphicCommand(int nWidth, int nHeight, byte[] oBitmap, ref string sCommand)
        {
            ReplaceBodyParam("[GraphicWidth]", ref sCommand, new object[] { nWidth  });
            ReplaceBodyParam("[GraphicHeight]", ref sCommand, new object[] { nHeight });

            byte[] oData = m_oAscIIEncoding.Encoding.GetBytes(sCommand);

            // Bitmapの置換
            int nStartIndex = sCommand.IndexOf("[Bitmap]");

            if (nStartIndex >= 0)
            {
                // Bitmapのみバイト型配列なので文字列置換ではなく バイト型配列の置換を行う
                oData = ReplaceByteData(oData, nStartIndex, "[Bitmap]".Length, oBitmap);
            }

            return oData;
        }

        /// <summary>
        /// No subkey is passed, so the first VerticalLine template is used. The TwoColor tag is
        /// kept only for red.
        /// </summary>
        private byte[] CreateVerticalLineCommand(EnumRotation eRotation, int nLocateX, int nLocateY, int nStrokeThickness, int nLineLength, EnumPrintColor ePrintColor)
        {
            string sKey = "VerticalLine";

            ReplaceAnyCommandParam oParam = new ReplaceAnyCommandParam();

            oParam.TwoColor = (ePrintColor == EnumPrintColor.Red);

            string sCommand = GetCommand(sKey, null, oParam);

            //ロケートタグの置換（回転、X座標、Y座標）
            ReplaceLocateCommand(eRotation, nLocateX, nLocateY, ref sCommand);

            //縦線コマンドの置換（線幅、線長）
            ReplaceLineCommand(nStrokeThickness, nLineLength, ref sCommand);

            return m_oAscIIEncoding.Encoding.GetBytes(sCommand);
        }

        private byte[] CreateVerticalLineCommand(EnumRotation eRotation, IntPoint oBasePoint, IntRect oRect, EnumPrintColor ePrintColor)
        {
            IntPoint oTransformedPoint = TransformPoint(eRotation, oBasePoint, new IntPoint(oRect.X, oRect.Y));

            return CreateVerticalLineCommand(eRotation, oTransformedPoint.X, oTransformedPoint.Y, oRect.Width, oRect.Height, ePrintColor);
        }

        private byte[] CreateHorizontalLineCommand(EnumRotation eRotation, int nLocateX, int nLocateY, int nStrokeThickness, int nLineLength, EnumPrintColor ePrintColor)
        {
            string sKey = "HorizontalLine";

            ReplaceAnyCommandParam oParam = new ReplaceAnyCommandParam();

            oParam.TwoColor = (ePrintColor == EnumPrintColor.Red);

            string sCommand = GetCommand(sKey, null, oParam);

            //ロケートタグの置換（回転、X座標、Y座標）
            ReplaceLocateCommand(eRotation, nLocateX, nLocateY, ref sCommand);

            //横線コマンドの置換（線幅、線長）
            ReplaceLineCommand(nStrokeThickness, nLineLength, ref sCommand);

            return m_oAscIIEncoding.Encoding.GetBytes(sCommand);
        }

        /// <summary>
        /// This is the mirror of the vertical overload: the height becomes the thickness and the
        /// width becomes the length.
        /// </summary>
        private byte[] CreateHorizontalLineCommand(EnumRotation eRotation, IntPoint oBasePoint, IntRect oRect, EnumPrintColor ePrintColor)
        {
            IntPoint oTransformedPoint = TransformPoint(eRotation, oBasePoint, new IntPoint(oRect.X, oRect.Y));

            return CreateHorizontalLineCommand(eRotation, oTransformedPoint.X, oTransformedPoint.Y, oRect.Height, oRect.Width, ePrintColor);
        }

        private byte[] CreateRectangleCommand(EnumRotation eRotation, int nLocateX, int nLocateY, int nLineWidthY, int nLineWidthX, int nLineLengthY, int nLineLengthX, EnumPrintColor ePrintColor)
        {
            string sKey = "Rectangle";

            ReplaceAnyCommandParam oParam = new ReplaceAnyCommandParam();

            oParam.TwoColor = (ePrintColor == EnumPrintColor.Red);

            string sCommand = GetCommand(sKey, null, oParam);

            //ロケートタグの置換（回転、X座標、Y座標）
            ReplaceLocateCommand(eRotation, nLocateX, nLocateY, ref sCommand);

            //四角形コマンドの置換（X方向線幅、Y方向線幅、X方向線長、Y方向線長）
            ReplaceRectangeCommand(nLineWidthY, nLineWidthX, nLineLengthY, nLineLengthX, ref sCommand);

            return m_oAscIIEncoding.Encoding.GetBytes(sCommand);
        }

        /// <summary>
        /// As with the lines, only the TwoColor flag is set, and it is true only for red.
        /// </summary>
        private byte[] CreateArcCommand(EnumRotation eRotation, int nLocateX, int nLocateY, int nRadius, int nArcLineWidth, EnumArc eArcType, EnumPrintColor ePrintColor)
        {
            string sKey = "Arc";

            ReplaceAnyCommandParam oParam = new ReplaceAnyCommandParam();

            oParam.TwoColor = (ePrintColor == EnumPrintColor.Red);

            string sCommand = GetCommand(sKey, null, oParam);

            //ロケートタグの置換（回転、X座標、Y座標）
            ReplaceLocateCommand(eRotation, nLocateX, nLocateY, ref sCommand);

            //円弧コマンドの置換（半径、線幅、円弧拡張モード、ハーフトーン使用有無（モノクロは0:立ち上がり色優先,1:白優先 カラーは0:黒、3:中間、7:白））
            ReplaceCircleCommand(nRadius, nArcLineWidth, eArcType, ePrintColor, ref sCommand);

            return m_oAscIIEncoding.Encoding.GetBytes(sCommand);
        }

        /// <summary>
        /// Moves the rectangle origin by the radius according to the arc type before transforming
        /// it. With radius 50 and a rect at (10,20), FullCircle gives (60,70), UpperRightQuadrant
        /// gives (10,70) and LowerLeftQuadrant gives (60,20). Any other type, such as the lower
        /// right quadrant, keeps (10,20). nBorderThickness becomes the arc line width.
        /// </summary>
        private byte[] CreateArcCommand(EnumRotation eRotation, IntPoint oBasePoint, IntRect oRect, int nRadius, int nBorderThickness, EnumArc eArcType, EnumPrintColor ePrintColor)
        {
            int nOffsetX = 0;
            int nOffsetY = 0;

            switch (eArcType)
            {
            // 左上
            case EnumArc.UpperLeftQuadrant:
            case EnumArc.UpperSemicircle:
            case EnumArc.LeftSemicircle:
            case EnumArc.FullCircle:
                nOffsetX = nRadius;
                nOffsetY = nRadius;
                break;

            // 右上
            case EnumArc.UpperRightQuadrant:
            case EnumArc.RightSemicircle:
                nOffsetX = nRadius;
                break;

            // 左下
            case EnumArc.LowerLeftQuadrant:
            case EnumArc.LowerSemicircle:
                nOffsetY = nRadius;
                break;
            }

            // nOffsetY is added to X and nOffsetX to Y, which produces the points traced above.
            IntPoint oTransformedPoint = TransformPoint(eRotation, new IntPoint(oBasePoint.X, oBasePoint.Y), new IntPoint(oRect.X + nOffsetY, oRect.Y + nOffsetX));

            return CreateArcCommand(eRotation, oTransformedPoint.X, oTransformedPoint.Y, nRadius, nBorderThickness, eArcType, ePrintColor);
        }

        /// <summary>
        /// Does nothing when the placeholder is absent. Otherwise it formats the value with
        /// GetBodyParamValue and replaces every occurrence. An empty formatted value throws
        /// BodyCommandBuilderException, so a placeholder is never replaced by nothing. oEncoding is
        /// passed through as given, null by default.
        /// </summary>
        private void ReplaceBodyParam(string sBodyParam, ref string sCommand, object[] oParam, Encoding oEncoding = null)
        {
            if (sCommand.Contains(sBodyParam))
            {
                string sParam = GetBodyParamValue(sBodyParam, oParam, oEncoding);

                if (string.IsNullOrEmpty(sParam))
                {
                    throw new BodyCommandBuilderException(string.Format("E_ReplaceBodyParm", sBodyParam));
                }

                sCommand = sCommand.Replace(sBodyParam, sParam);
            }
        }
    }
}
