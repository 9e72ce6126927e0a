/*
 * Turns barcode, text and placement settings into the values the body-command builder emits,
 * mostly by reading the builder's shared fields: sheet and print-detail settings, printer info,
 * encodings and the layout and global variable files. Coordinate work runs through CalculatePoint,
 * which needs m_oPrinter.PrinterInfo to be set, and TransformPoint, which rotates a point about a
 * base point. Font measuring chains the IsActual* checks, GetPrinterFont and the MLEdit size
 * helpers to give a text block's dot size and any offset that vertical text needs. Other members
 * map barcode options to sub-key strings, append check digits to annotation text, inspect security
 * QR separators, and replay pregenerated commands into m_oBodyCommand. ExecuteBadBitmapCheck uses
 * a caller-owned ref flag so the bitmap check runs at most once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using Font = TELRIVIA.MLV5.Common.Printer.Font;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタの本体コマンドを作成します。
    /// </summary>
    public partial class BodyCommandBuilder : CommandBuilder
    {
        #region Const

        /// <summary>
        /// 本体コマンド作成用の定数
        /// </summary>
        private partial class Const
        {
            /// <summary>
            /// String constants for selecting command variants; each value is exactly its member
            /// name, so renaming a member without its value keeps the old key text.
            /// </summary>
            public struct AnyCommandSubKey
            {
                public const string Newline = "Newline";
                public const string Counter = "Counter";
                public const string Prop = "Prop";
                public const string TwoColor = "TwoColor";
                public const string Description = "Description";
                public const string SQRCipherManual = "SQRCipherManual";
                public const string SQRCipherAuto = "SQRCipherAuto";
                public const string MaxiMode2or3 = "MaxiMode2or3";
            }

            /// <summary>
            /// Keys for body command formats; Locate is the key that
            /// BuildCommadWithPregeneratedCommand passes to m_oReplaceFormatList, and Rfid is the
            /// only member whose value ("RFID") differs from its name in more than form.
            /// </summary>
            public struct BodyKey
            {
                public const string Locate = "&Locate&";
                public const string Graphic = "Graphic";
                public const string VerticalLine = "VerticalLine";
                public const string HorizontalLine = "HorizontalLine";
                public const string Rectangle = "Rectangle";
                public const string Triangle = "Triangle";
                public const string Arc = "Arc";
                public const string Reverse = "Reverse";
                public const string RedArea = "RedArea";
                public const string Rfid = "RFID";
            }
        }

        #endregion

        #region Symbol Utilities
        /// <summary>
        /// Maps a barcode type's options to a sub-key string by checking four type sets in order
        /// (guardbar, ratio, data, auto); the first set holding BarcodeTypeString decides, and the
        /// parameters tied to other sets are ignored. Each branch throws ArgumentNullException when
        /// its own option is missing and ArgumentException for an enum value it does not map; a
        /// type in none of the sets gives null.
        /// </summary>
        private string GetSumbolSubKey(
            string BarcodeTypeString,
            EnumAddCharDescription? AddCharDescription,
            EnumBarRatio? BarRatio,
            EnumMicroPDFMode? MicroPDFMode,
            EnumInputMode? InputMode,
            bool? QRcodeVersion)
        {
            if (m_oSubKeyGuardbarSymbol.Contains(BarcodeTypeString))
            {
                if (!AddCharDescription.HasValue) throw new ArgumentNullException();
                // with guardbar
                if (HasGuardbar(AddCharDescription.Value))
                {
                    // HasGuardbar is true for NoneGuardbarEnabled and GuardbarEnabled, so both
                    // give "Guardbar"; Exist and any other value fall through to null.
                    return "Guardbar";
                }
                return null;
            }
            if (m_oSubKeyRatioSymbol.Contains(BarcodeTypeString))
            {
                if (!BarRatio.HasValue) throw new ArgumentNullException();
                // Example: Narrow2_Wide5 gives "2:5", and AnyRatio gives "Free" rather than a
                // numeric ratio.
                switch (BarRatio.Value)
                {
                    case EnumBarRatio.Narrow1_Wide2:
                        return "1:2";
                    case EnumBarRatio.Narrow1_Wide3:
                        return "1:3";
                    case EnumBarRatio.Narrow2_Wide5:
                        return "2:5";
                    case EnumBarRatio.AnyRatio:
                        return "Free";
                }
                // Only reached for an EnumBarRatio value outside the four handled cases.
                throw new ArgumentException();
            }
            // Only the MicroPDFMode option matters here; Normal maps to "standard" and Binary to
            // "binary".
            if (m_oSubKeyDataSymbol.Contains(BarcodeTypeString))
            {
                if (!MicroPDFMode.HasValue) throw new ArgumentNullException();
                switch (MicroPDFMode.Value)
                {
                    case EnumMicroPDFMode.Normal:
                        return "standard";
                    case EnumMicroPDFMode.Binary:
                        return "binary";
                }
                throw new ArgumentException();
            }
            if (m_oSubKeyAutoSymbol.Contains(BarcodeTypeString))
            {
                // Both the input mode and the version flag must be given; the result is a mode
                // word, with " & Version" appended when the flag is true.
                if (!InputMode.HasValue || !QRcodeVersion.HasValue) throw new ArgumentNullException();
                string sCrl = string.Empty;
                switch (InputMode.Value)
                {
                    case EnumInputMode.Numeric:
                    case EnumInputMode.AlphaNumeric:
                    case EnumInputMode.Multibyte:
                        // Numeric, AlphaNumeric and Multibyte all collapse to the same "Manual"
                        // word; for example Multibyte with the flag true gives "Manual & Version".
                        if (QRcodeVersion.Value == true && QRcodeVersion != null)
                        {
                            sCrl = "Manual & Version";
                        }
                        else
                        {
                            sCrl = "Manual";
                        }
                        return sCrl;
                    case EnumInputMode.Auto:
                        // Example: Auto with the flag false gives plain "Auto".
                        if (QRcodeVersion.Value == true && QRcodeVersion != null)
                        {
                            sCrl = "Auto & Version";
                        }
                        else
                        {
                            sCrl = "Auto";
                        }
                        return sCrl;
                    case EnumInputMode.Binary:
                        if (QRcodeVersion.Value == true && QRcodeVersion != null)
                        {
                            sCrl = "Binary & Version";
                        }
                        else
                        {
                            sCrl = "Binary";
                        }
                        return sCrl;
                }
                // Input modes other than the five handled ones throw instead of returning a
                // default.
                throw new ArgumentException();
            }
            // A type in none of the four sets has no sub-key, signalled by null rather than an
            // empty string.
            return null;
        }
        #endregion

        #region Non-Static Member Functions
        /// <summary>
        /// 指定オブジェクトがシーケンス印字の指定に合致するかどうかを取得します。
        /// </summary>
        /// <param name="eReference">指定オブジェクトのレファレンス値</param>
        /// <param name="oNumber">指定オブジェクトのナンバー値</param>
        /// <returns>合致するかどうか</returns>
        private SequencePrinterInfo GetSequencePrinterInfo(EnumVariableReference eReference, VariableNumber oNumber)
        {
            // Finds the first sequence-print entry with the same reference and an ItemNumber equal
            // by Equals; later duplicates are never seen, and FirstOrDefault yields the type's
            // default when nothing matches.
            return
                m_oSequencePrinterInfos
                    .Where(oInfo => oInfo.Reference == eReference && oInfo.ItemNumber.Equals(oNumber))
                    .FirstOrDefault();
        }

        /// <summary>
        /// 座標を計算します。
        /// </summary>
        /// <param name="eRotation">回転指定</param>
        /// <param name="nLocateX">X座標</param>
        /// <param name="nLocateY">Y座標</param>
        /// <returns>計算された座標</returns>
        private IntPoint CalculatePoint(
            EnumRotation eRotation,
            int nLocateX,
            int nLocateY)
        {
            // Converts a design position in dots to a printer coordinate: it checks the position
            // against the sheet, adds user and builder offsets, then applies one of two transforms
            // chosen by m_bIsA1Enabled, and finally rejects any negative result.
            IntPoint oLocate = new IntPoint(nLocateX, nLocateY);
            int nBasePoint = 0;
            PrinterInfo oPrinterInfo = m_oPrinter.PrinterInfo;
            // PrinterInfo is required because sheet sizes, print area, margins and base point all
            // come from it.
            if (oPrinterInfo == null) throw new InvalidOperationException();
            BasicInfo oPrinterBasicInfo = m_oPrinter.BasicInfo;

            // Sheet size is stored in millimetres and converted to dots by the device, so the
            // bounds check and every formula below work in dots.
            int nSheetWidth = oPrinterInfo.Device.MM2Dot(m_oSheetSettings.SheetWidth);
            int nSheetHeight = oPrinterInfo.Device.MM2Dot(m_oSheetSettings.SheetHeight);

            // The check is inclusive: a point exactly on the right or bottom edge (X equal to the
            // sheet width) is accepted.
            if (oLocate.X < 0 || (oLocate.X > nSheetWidth) ||
                oLocate.Y < 0 || (oLocate.Y > nSheetHeight))
            {
                throw new BodyCommandBuilderException("E_OutsidePaper");
            }

            //印字範囲
            int nArea = oPrinterInfo.Area.Width;
            // The expanded print width is used only when the settings ask for expansion and the
            // printer reports it can expand; otherwise the normal area width stays.
            if (m_oPrintDetailSettings.IsPrintAreaExpansion && oPrinterInfo.Area.CanExpand)
            {
                nArea = oPrinterInfo.Area.ExpandWidth;
            }

            // Device offsets are skipped entirely for right-feed devices; otherwise the normal
            // path adds the detail-settings offsets, which are already in dots.
            if (!m_oPrinter.PrinterInfo.Device.RightFeed)
            {
                if (!this.IsMLComponent)
                {
                    oLocate.Y += m_oPrintDetailSettings.OffsetV;
                    oLocate.X += m_oPrintDetailSettings.OffsetH;
                }
                else
                {
                    // For an ML component the component's millimetre offset is converted to dots
                    // and used, but a value above 5000 makes that axis fall back to the
                    // detail-settings offset; X and Y are decided separately.
                    if (this.MLComponentPrintInfo.OffsetY > 5000d)
                    {
                        oLocate.Y += m_oPrintDetailSettings.OffsetV;
                    }
                    else
                    {
                        oLocate.Y += m_oPrinter.PrinterInfo.Device.MM2Dot(this.MLComponentPrintInfo.OffsetY);
                    }
                    if (this.MLComponentPrintInfo.OffsetX > 5000d)
                    {
                        oLocate.X += m_oPrintDetailSettings.OffsetH;
                    }
                    else
                    {
                        oLocate.X += m_oPrinter.PrinterInfo.Device.MM2Dot(this.MLComponentPrintInfo.OffsetX);
                    }
                }
                
            }

            // The builder's own offsets are added on every path, after the device offsets and
            // before any direction or base-point handling.
            oLocate.Y += m_nOffsetV;
            oLocate.X += m_nOffsetH;

            // The A1 path keeps X measured from the left and subtracts a base-point shift; the
            // other path computes X directly for each base point.
            if (m_bIsA1Enabled)
            {
                if (m_oPrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                {
                    // The vertical label gap is added only for gap-label sensing with the I-mark
                    // sensor at the bottom; forward direction adds it, backward subtracts it.
                    if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                    {
                        oLocate.Y += m_oPrintDetailSettings.LabelGapV;
                    }
                    if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                    {
                        oLocate.X += m_oPrintDetailSettings.LabelGapL;
                    }

                    // The base-point shift moves the origin to where the print area starts; a Left
                    // base point or any other value leaves it at 0.
                    switch (oPrinterInfo.Device.BasePoint)
                    {
                        case EnumBasePointTypes.Right:
                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                // Right base point on labels: both label gaps widen the span
                                // before removing the print width and the invalid right margin.
                                nBasePoint =
                                    nSheetWidth +
                                    m_oPrintDetailSettings.LabelGapR +
                                    m_oPrintDetailSettings.LabelGapL -
                                    nArea -
                                    oPrinterInfo.Area.InvalidRight;
                            }
                            else
                            {
                                // Example: sheet 800, area 640, InvalidRight 16 gives a shift of
                                // 800 - 640 - 16 = 144 dots.
                                nBasePoint =
                                    nSheetWidth -
                                    nArea -
                                    oPrinterInfo.Area.InvalidRight;
                            }
                            break;

                        case EnumBasePointTypes.Center:
                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                nBasePoint =
                                    (nSheetWidth +
                                    m_oPrintDetailSettings.LabelGapR +
                                    m_oPrintDetailSettings.LabelGapL -
                                    nArea) / 2;
                            }
                            else
                            {
                                // Example: sheet 800 and area 640 give (800 - 640) / 2 = 80;
                                // integer division drops an odd remainder.
                                nBasePoint =
                                    (nSheetWidth -
                                    nArea) / 2;
                            }
                            break;
                    }

                    // Right-flow on a right-feed device subtracts only the invalid right margin
                    // and ignores the base point; otherwise the shift is subtracted only when
                    // positive, so a print area wider than the sheet leaves X unchanged.
                    if (oPrinterInfo.Device.RightFeed && m_oPrintDetailSettings.IsRightFlow)
                    {
                        oLocate.X = oLocate.X - oPrinterInfo.Area.InvalidRight;
                    }
                    else if (nBasePoint > 0)
                    {
                        oLocate.X -= nBasePoint;
                    }
                }
                else
                {
                    // The gap is removed before mirroring so that it is mirrored together with the
                    // position.
                    if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                    {
                        oLocate.Y -= m_oPrintDetailSettings.LabelGapV;
                    }

                    // For the backward direction the sheet is rotated 180 degrees, so both axes
                    // are mirrored against the sheet size.
                    oLocate.Y = nSheetHeight - oLocate.Y;
                    // Example for continuous media: sheet width 800 and X 100 mirror to 700;
                    // labels also add the right gap because mirroring happens across the full
                    // label span.
                    if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                    {
                        oLocate.X =
                            nSheetWidth +
                            m_oPrintDetailSettings.LabelGapR -
                            oLocate.X;
                    }
                    else
                    {
                        oLocate.X =
                            nSheetWidth -
                            oLocate.X;
                    }

                    // Same base-point formulas as the forward branch; only the mirrored X they are
                    // applied to differs.
                    switch (oPrinterInfo.Device.BasePoint)
                    {
                        case EnumBasePointTypes.Right:
                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                nBasePoint =
                                    nSheetWidth +
                                    m_oPrintDetailSettings.LabelGapR +
                                    m_oPrintDetailSettings.LabelGapL -
                                    nArea -
                                    oPrinterInfo.Area.InvalidRight;
                            }
                            else
                            {
                                nBasePoint =
                                    nSheetWidth -
                                    nArea -
                                    oPrinterInfo.Area.InvalidRight;
                            }
                            break;

                        case EnumBasePointTypes.Center:
                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                nBasePoint =
                                    (nSheetWidth +
                                    m_oPrintDetailSettings.LabelGapR +
                                    m_oPrintDetailSettings.LabelGapL -
                                    nArea) / 2;
                            }
                            else
                            {
                                nBasePoint =
                                    (nSheetWidth -
                                    nArea) / 2;
                            }
                            break;
                    }

                    if (oPrinterInfo.Device.RightFeed && m_oPrintDetailSettings.IsRightFlow)
                    {
                        oLocate.X = oLocate.X - oPrinterInfo.Area.InvalidRight;
                    }
                    else
                    {
                        if (nBasePoint > 0)
                        {
                            oLocate.X -= nBasePoint;
                        }

                        // In the backward direction a Right base point also removes the invalid
                        // right margin after the shift, so that margin is subtracted twice overall
                        // (once inside nBasePoint and once here).
                        if (oPrinterInfo.Device.BasePoint == EnumBasePointTypes.Right)
                        {
                            oLocate.X = oLocate.X - oPrinterInfo.Area.InvalidRight;
                        }
                    }
                }
            }
            else
            {
                // The non-A1 path: each base point and direction pair builds the final X in one
                // formula instead of subtracting a separate shift.
                switch (oPrinterInfo.Device.BasePoint)
                {
                    case EnumBasePointTypes.Right:
                        if (m_oPrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y += m_oPrintDetailSettings.LabelGapV;
                            }

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                oLocate.X -= m_oPrintDetailSettings.LabelGapR;
                            }

                            // Example: area 640, InvalidRight 16, sheet 800, X 300 gives 640 + 16
                            // - 800 + 300 = 156; with a small X this goes negative and the final
                            // check throws.
                            oLocate.X =
                                nArea +
                                oPrinterInfo.Area.InvalidRight -
                                nSheetWidth +
                                oLocate.X;
                        }
                        else
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y -= m_oPrintDetailSettings.LabelGapV;
                            }

                            // Backward direction mirrors Y across the sheet height before X is
                            // recomputed.
                            oLocate.Y = nSheetHeight - oLocate.Y;

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                oLocate.X += m_oPrintDetailSettings.LabelGapL;
                            }
                            // X is mirrored against the print width, not the sheet; for example
                            // area 640 and X 100 give 540.
                            oLocate.X = nArea - oLocate.X;
                        }
                        break;

                    case EnumBasePointTypes.Left:
                        if (m_oPrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y += m_oPrintDetailSettings.LabelGapV;
                            }

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                oLocate.X += m_oPrintDetailSettings.LabelGapL;
                            }
                            // Left base point forward: only the left label gap and the invalid
                            // left margin move X.
                            oLocate.X = oLocate.X - oPrinterInfo.Area.InvalidLeft;
                        }
                        else
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y -= m_oPrintDetailSettings.LabelGapV;
                            }

                            oLocate.Y = nSheetHeight - oLocate.Y;

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                oLocate.X -= m_oPrintDetailSettings.LabelGapR;
                            }
                            // Example: sheet 800, InvalidLeft 8, X 100 gives 800 - 8 - 100 = 692.
                            oLocate.X = nSheetWidth - oPrinterInfo.Area.InvalidLeft - oLocate.X;
                        }
                        break;

                    case EnumBasePointTypes.Center:
                        if (m_oPrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y += m_oPrintDetailSettings.LabelGapV;
                            }

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                // Centring shifts X by half the difference between print width and
                                // sheet span; for continuous media with area 640, sheet 800 and X
                                // 300 the result is (640 - 800) / 2 + 300 = 220, and division
                                // truncates toward zero.
                                oLocate.X =
                                    (nArea -
                                    nSheetWidth -
                                    m_oPrintDetailSettings.LabelGapR +
                                    m_oPrintDetailSettings.LabelGapL) / 2 +
                                    oLocate.X;
                            }
                            else
                            {
                                oLocate.X =
                                    (nArea -
                                    nSheetWidth) / 2 +
                                    oLocate.X;
                            }
                        }
                        else
                        {
                            if (m_oSheetSettings.SensorType == EnumSensorTypes.GapLabel && oPrinterInfo.Device.IMarkSensorPos == EnumIMarkSensorPosTypes.Bottom)
                            {
                                oLocate.Y -= m_oPrintDetailSettings.LabelGapV;
                            }

                            oLocate.Y = nSheetHeight - oLocate.Y;

                            if (m_oSheetSettings.SheetType == EnumSheetType.Label)
                            {
                                // The backward centre formula mirrors instead of shifting: for
                                // continuous media with area 640, sheet 800 and X 100 the result
                                // is (640 + 800) / 2 - 100 = 620.
                                oLocate.X =
                                    (nArea +
                                    nSheetWidth -
                                    m_oPrintDetailSettings.LabelGapL +
                                    m_oPrintDetailSettings.LabelGapR) / 2 -
                                    oLocate.X;
                            }
                            else
                            {
                                oLocate.X =
                                    (nArea +
                                    nSheetWidth) / 2 -
                                    oLocate.X;
                            }
                        }
                        break;
                }
            }

            // Only negative results are rejected here; nothing checks the transformed X or Y
            // against the print area width.
            if (oLocate.Y < 0 || oLocate.X < 0)
            {
                throw new BodyCommandBuilderException("E_OutsidePaper");
            }
            return oLocate;
        }

        /// <summary>
        /// 座標を回転指定に従って変換します。
        /// </summary>
        /// <param name="eRotation">回転指定</param>
        /// <param name="oBasePoint">回転の基準点</param>
        /// <param name="oPoint">変換する座標</param>
        /// <returns>変換した座標</returns>
        public static IntPoint TransformPoint(
            EnumRotation eRotation,
            IntPoint oBasePoint,
            IntPoint oPoint)
        {
            // Rotation90 maps to a 270-degree matrix angle and Rotation270 to 90; any enum value
            // not listed keeps angle 0, so the point is returned unchanged.
            float angle = 0;
            switch (eRotation)
            {
                case EnumRotation.Rotation0: angle = 0; break;
                case EnumRotation.Rotation90: angle = 270; break;
                case EnumRotation.Rotation180: angle = 180; break;
                case EnumRotation.Rotation270: angle = 90; break;
            }

            // The point is rotated about oBasePoint by the GDI+ matrix, not about the origin.
            Matrix matrix = new Matrix();
            matrix.RotateAt(angle, new PointF(oBasePoint.X, oBasePoint.Y));
            System.Drawing.Point[] points = new System.Drawing.Point[] { new System.Drawing.Point(oPoint.X, oPoint.Y) };
            matrix.TransformPoints(points);
            // Example: base (0,0), point (10,0) and Rotation90 use angle 270 and give (0,-10)
            // after the conversion back to integer coordinates.
            return new IntPoint(points[0].X, points[0].Y);
        }



        /// <summary>
        /// 文字列オブジェクトのデータの最大長を取得します。
        /// </summary>
        /// <param name="oText">文字列オブジェクト</param>
        /// <returns>データの最大長</returns>
        private int GetTextMaxDataLength(Text oText)
        {
            // For variable data the maximum length comes from the variable's definition; fixed
            // data passes 0 and leaves the length to LibUI.
            int MaxDataLen = 0;
            if (oText.DataType == EnumDataType.Variable)
            {
                VariableItem oVariable = null;
                // The Layout reference reads the layout file's variables; every other reference
                // reads the global file.
                if (oText.VariableReference == EnumVariableReference.Layout)
                {
                    if (m_oLayoutFile != null)
                    {
                        oVariable = m_oLayoutFile.Variables.GetVariable(oText.VariableNumber);
                    }
                }
                else
                {
                    if (m_oGlobalFile != null)
                    {
                        oVariable = m_oGlobalFile.Variables.GetVariable(oText.VariableNumber);
                    }
                }
                // A missing file and a missing variable both end here, because oVariable stays
                // null in either case.
                if (oVariable == null)
                {
                    throw new BodyCommandBuilderException("E_GetVariable");
                }
                MaxDataLen = oVariable.Length;
            }
            // The printer encoding is passed so the length is measured in that encoding rather
            // than in .NET characters.
            return LibUI.GetTextObjectDataLength(oText, MaxDataLen, m_oPrinterEncoding.Encoding);
        }

        /// <summary>
        /// フォント印字スムージング指定が有効かどうかを取得します。
        /// </summary>
        /// <param name="oPrinterFont">プリンタフォントのリソース</param>
        /// <param name="oPrinterFontSettings">プリンタフォントの設定</param>
        /// <returns>スムージング指定が有効かどうか</returns>
        private bool IsActualSmoothing(Font oPrinterFont, PrinterFontSettings oPrinterFontSettings)
        {
            // Smoothing counts only when requested and the printer allows it for this font model
            // at the set height and width; either one false gives false.
            bool eSmoothing = oPrinterFontSettings.IsSmoothing && m_oPrinter.PrinterInfo.CanSmoothing(
                oPrinterFont.FontBasic.Model,
                oPrinterFontSettings.FontHeight,
                oPrinterFontSettings.FontWidth);
            return eSmoothing;
        }

        /// <summary>
        /// フォント印字ボールド指定が有効かどうかを取得します。
        /// </summary>
        /// <param name="oPrinterFont">プリンタフォントのリソース</param>
        /// <param name="oPrinterFontSettings">プリンタフォントの設定</param>
        /// <returns>ボールド指定が有効かどうか</returns>
        private bool IsActualBold(Font oPrinterFont, PrinterFontSettings oPrinterFontSettings)
        {
            // Same rule as smoothing, with the printer's bold capability for model, height and
            // width.
            bool eBold = oPrinterFontSettings.IsBold && m_oPrinter.PrinterInfo.CanBold(
                oPrinterFont.FontBasic.Model,
                oPrinterFontSettings.FontHeight,
                oPrinterFontSettings.FontWidth);
            return eBold;
        }

        /// <summary>
        /// フォント印字縦印字指定が有効かどうかを取得します。
        /// </summary>
        /// <param name="oPrinterFont">プリンタフォントのリソース</param>
        /// <param name="oPrinterFontSettings">プリンタフォントの設定</param>
        /// <returns>縦印字指定が有効かどうか</returns>
        private bool IsActualVertical(Font oPrinterFont, PrinterFontSettings oPrinterFontSettings)
        {
            // Unlike bold and smoothing, vertical capability depends only on the font model, not
            // on the size.
            bool eVertical = oPrinterFontSettings.IsVertical && m_oPrinter.PrinterInfo.CanVertical(oPrinterFont.FontBasic.Model);
            return eVertical;
        }

        /// <summary>
        /// フォントプロポーショナル指定が有効かどうかを取得します。
        /// </summary>
        /// <param name="oPrinterFont">プリンタフォントのリソース</param>
        /// <param name="oPrinterFontSettings">プリンタフォントの設定</param>
        /// <returns>プロポーショナル指定が有効かどうか</returns>
        private bool IsActualProportional(Font oPrinterFont, PrinterFontSettings oPrinterFontSettings)
        {
            // Proportional capability also depends only on the font model.
            bool eProportional = oPrinterFontSettings.IsProportional && m_oPrinter.PrinterInfo.CanProportional(oPrinterFont.FontBasic.Model);
            return eProportional;
        }

        /// <summary>
        /// プリンタフォントの実寸サイズとオフセットを取得します。
        /// </summary>
        /// <param name="oSettings">プリンタフォントの設定</param>
        /// <param name="oFont">プリンタフォントのリソース</param>
        /// <param name="sDesignObjectData">実寸を取得するデータ</param>
        /// <param name="nPitch">データピッチ</param>
        /// <param name="nExpandX">横倍率</param>
        /// <param name="nExpandY">縦倍率</param>
        /// <param name="eRotation">回転指定</param>
        /// <param name="nRealWidth">実寸（X方向）</param>
        /// <param name="nRealHeight">実寸（Y方向）</param>
        /// <param name="nOffsetX">オフセット（X方向）</param>
        /// <param name="nOffsetY">オフセット（Y方向）</param>
        private void GetPrinterFontRealSize(
            PrinterFontSettings oSettings, Font oFont, string sDesignObjectData,
            int nPitch, int nExpandX, int nExpandY, EnumRotation eRotation,
            out int nRealWidth, out int nRealHeight,
            out int nOffsetX, out int nOffsetY)
        {
            // init
            nOffsetX = 0;
            // Offsets stay zero for horizontal text; only the vertical branch sets one of them.
            nOffsetY = 0;

            // get data
            string sData = sDesignObjectData;

            // check filter
            bool bVertical = IsActualVertical(oFont, oSettings);
            // Vertical and proportional use the effective flags, so a requested style the printer
            // cannot do is measured as if off.
            bool bProportional = IsActualProportional(oFont, oSettings);

            // get parameter
            int nLineFeedPitch = 0;
            // Line-feed pitch counts only when line feed is enabled; otherwise lines are stacked
            // with no extra gap.
            if (oSettings.IsLineFeed) nLineFeedPitch = oSettings.LineFeedPitch;
            int nOlWidth = oSettings.FontOutlineWidth;
            int nOlHeight = oSettings.FontOutlineHeight;
            bool nOlBold = false;

            #region // フォントサイズ取得

            // フォントの実サイズを取得
            double fPrinterFontWidth = 0;
            double fPrinterFontHeight = 0;

            // When the font's Item is not a PrinterFont both base sizes stay 0, so bitmap-type
            // fonts then measure only their pitch gaps.
            PrinterFont oPrinterFont = GetPrinterFont(oFont);
            if (oPrinterFont != null)
            {
                fPrinterFontWidth = oPrinterFont.Width;
                // 漢字は全角なので半分にする
                if (oFont.FontBasic.Type == EnumFontTypes.Kanji)
                    fPrinterFontWidth /= 2;

                fPrinterFontHeight = oPrinterFont.Height;
            }
            #endregion

            // サイズをＸＹがわかるようにしておく
            if (!bVertical)
            {
                double fMaxWidth = 0;
                double fWidth = 0;
                double fHeight = 0;
                double fDataHeight = 0;

                fHeight = 0f;
                // Bitmap-style types (Ank, OCR-A, OCR-B, Kanji) scale the resource height by the
                // vertical expansion; outline types use the outline height setting directly.
                if (oFont.FontBasic.Type == EnumFontTypes.Ank ||
                    oFont.FontBasic.Type == EnumFontTypes.OcrA ||
                    oFont.FontBasic.Type == EnumFontTypes.OcrB ||
                    oFont.FontBasic.Type == EnumFontTypes.Kanji)
                {
                    fDataHeight = fPrinterFontHeight * nExpandY;
                }
                else
                {
                    fDataHeight = nOlHeight;
                }
                // Height starts with one line; each CR below adds the feed pitch and another line
                // height.
                fHeight += fDataHeight;

                // Width is summed per line and the widest line wins; example: Ank height 24,
                // expandY 2, feed pitch 10 and two lines give 48 + 10 + 48 = 106.
                for (int i = 0; i < sData.Length; i++)
                {
                    // CR ends a line: the running width is compared with the maximum and reset.
                    if (sData[i] == (char)0x0d)     // CR
                    {
                        if (fWidth > fMaxWidth)
                            fMaxWidth = fWidth;
                        fWidth = 0;
                        fHeight += nLineFeedPitch;
                        fHeight += fDataHeight;
                        continue;
                    }
                    // LF is skipped, so CR LF and a lone CR both count as one line break.
                    if (sData[i] == (char)0x0a)     // LF
                    {
                        continue;
                    }
                    switch (oFont.FontBasic.Type)
                    {
                        case EnumFontTypes.Ank:
                        case EnumFontTypes.OcrA:
                        case EnumFontTypes.OcrB:
                        case EnumFontTypes.Kanji:
                            {
                                // Pitch is added only between characters, detected by fWidth being
                                // above 0, so a line's first character gets no leading pitch.
                                if (bProportional)
                                {

                                    if (fWidth > 0)
                                    {
                                        fWidth += nExpandX * nPitch;
                                    }

                                    // Proportional width comes from the MLEdit helper per
                                    // character, given the expanded fixed width.
                                    fWidth += this.m_oMLEdit.GetXxxFontSize(sData.Substring(i, 1), ((int)fPrinterFontWidth) * nExpandX);
                                    break;
                                }

                                if (fWidth > 0)
                                {
                                    fWidth += nExpandX * nPitch;
                                }
                                // Fixed pitch: a character that is one byte in the printer
                                // encoding takes one cell and any other takes two; with width 12
                                // and expandX 2, "A" adds 24 and a double-byte character adds 48.
                                if (m_oPrinterEncoding.Encoding.GetByteCount(sData.Substring(i, 1)) == 1)
                                {
                                    fWidth += fPrinterFontWidth * nExpandX;
                                    break;
                                }

                                // For Kanji fonts the resource width was halved above, so this
                                // doubling restores the full resource width for a double-byte
                                // character.
                                fWidth += fPrinterFontWidth * 2 * nExpandX;



                                break;
                            }
                        // Outline pitch is added unscaled, unlike bitmap fonts where it is
                        // multiplied by the horizontal expansion.
                        case EnumFontTypes.Outline:
                            {

                                if (fWidth > 0)
                                {
                                    fWidth += nPitch;
                                }
                                if (bProportional)
                                {
                                    fWidth += this.m_oMLEdit.GetOutFontSize(sData.Substring(i, 1), nOlWidth);
                                    break;
                                }
                                if (nOlBold)
                                {
                                    fWidth += nOlWidth;
                                    break;
                                }
                                // Fixed outline characters take 140/256 of the outline width,
                                // truncated: width 256 gives 140 and width 100 gives 54.
                                fWidth += (int)((((double)nOlWidth) * 140) / 256);
                                break;
                            }
                        // Outline Kanji gives every character the full outline width, proportional
                        // or not.
                        case EnumFontTypes.OutlineKanji:
                            {
                                if (fWidth > 0)
                                {
                                    fWidth += nPitch;
                                }
                                fWidth += nOlWidth;
                                break;
                            }
                        // Other font types add neither width nor pitch for the character.
                        default:
                            {
                                break;
                            }
                    }
                    continue;
                }
                if (fWidth > fMaxWidth)
                    fMaxWidth = fWidth;

                // Rounding is away from zero, so a width of 10.5 becomes 11.
                nRealWidth = (int)Math.Round(fMaxWidth, 0, MidpointRounding.AwayFromZero);
                nRealHeight = (int)Math.Round(fHeight, 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Vertical text: each CR-separated line becomes a column; fRotationHeight sums
                // column widths and feed pitches, while fRotationWidth sums character heights and
                // pitches down one column.
                double fPitch = 0;
                double fDataWidth = 0;
                double fDataHeight = 0;
                double fMaxRotationWidth = 0;
                double fRotationWidth = 0;
                double fRotationHeight = 0;

                if (oFont.FontBasic.Type == EnumFontTypes.Ank ||
                    oFont.FontBasic.Type == EnumFontTypes.OcrA ||
                    oFont.FontBasic.Type == EnumFontTypes.OcrB ||
                    oFont.FontBasic.Type == EnumFontTypes.Kanji)
                {
                    fPitch = nExpandY * nPitch;
                    fDataHeight = fPrinterFontHeight * nExpandY;
                }
                else
                {
                    fPitch = nPitch;
                    fDataHeight = nOlHeight;
                }

                // The column width comes from the settings object for this font, not from the
                // resource width used in the horizontal branch.
                fDataWidth = oSettings.GetVerticalFontRealWidth(oFont);

                // The first column is counted before the loop; each CR adds a feed pitch and
                // another column.
                fRotationHeight = fDataWidth;

                for (int i = 0; i < sData.Length; i++)
                {
                    if (sData[i] == (char)0x0d)     // CR
                    {
                        if (fRotationWidth > fMaxRotationWidth)
                            fMaxRotationWidth = fRotationWidth;
                        fRotationWidth = 0;
                        fRotationHeight += nLineFeedPitch;
                        fRotationHeight += fDataWidth;
                        continue;
                    }
                    if (sData[i] == (char)0x0a)     // LF
                    {
                        continue;
                    }
                    // As in the horizontal branch, pitch goes only between characters of one
                    // column.
                    if (fRotationWidth > 0)
                    {
                        fRotationWidth += fPitch;
                    }
                    fRotationWidth += fDataHeight;
                }
                if (fRotationWidth > fMaxRotationWidth)
                    fMaxRotationWidth = fRotationWidth;

                // The offset is the span of every column after the first; example: three columns
                // of width 20 with feed pitch 4 give 20 + 24 + 24 = 68 and an offset of 48.
                int nOffset = (int)Math.Round(fRotationHeight - fDataWidth, 0, MidpointRounding.AwayFromZero);

                // The offset's axis and sign follow the rotation: X negative at 0, Y positive at
                // 90, X positive at 180, Y negative at 270; any other value leaves both at 0.
                switch (eRotation)
                {
                    case EnumRotation.Rotation0:
                        nOffsetX = -nOffset;
                        break;

                    case EnumRotation.Rotation90:
                        nOffsetY = nOffset;
                        break;

                    case EnumRotation.Rotation180:
                        nOffsetX = nOffset;
                        break;

                    case EnumRotation.Rotation270:
                        nOffsetY = -nOffset;
                        break;
                }

                // Reported width is the total column span and height is the longest column, both
                // rounded away from zero.
                nRealWidth = (int)Math.Round(fRotationHeight, 0, MidpointRounding.AwayFromZero);
                nRealHeight = (int)Math.Round(fMaxRotationWidth, 0, MidpointRounding.AwayFromZero);
            }
        }
        #endregion

        #region Check Guardbar

        /// <summary>
        /// 付加文字データのガードバー指定を確認します。
        /// </summary>
        /// <param name="AddCharDescription">付加文字説明指定</param>
        /// <returns>付加文字説明指定</returns>
        private bool HasGuardbar(EnumAddCharDescription AddCharDescription)
        {
            // True for NoneGuardbarEnabled and GuardbarEnabled; Exist and every other value give
            // false.
            switch (AddCharDescription)
            {
                case EnumAddCharDescription.NoneGuardbarEnabled:
                    break;
                case EnumAddCharDescription.GuardbarEnabled:
                    break;
                case EnumAddCharDescription.Exist: 
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 付加文字データのガードバーアノテーション指定を確認します。
        /// </summary>
        /// <param name="AddCharDescription">付加文字説明指定</param>
        /// <returns>付加文字説明指定</returns>
        private bool HasGuardbarAnnotaion(EnumAddCharDescription AddCharDescription)
        {
            // Narrower than HasGuardbar: only GuardbarEnabled gives true, so NoneGuardbarEnabled
            // has a guardbar without the guardbar annotation.
            switch (AddCharDescription)
            {
                // GuardbarEnabled "Guardbar:Enabled"
                case EnumAddCharDescription.GuardbarEnabled:
                    break;
                default:
                    return false;
            }
            return true;
        }

        #endregion

        #region Check Digit

        /// <summary>
        /// 付加文字データにチェックデジットを付加します。
        /// </summary>
        /// <param name="eBarcodeType">バーコード種類</param>
        /// <param name="sAnnotationString">付加文字データ</param>
        /// <returns>チェックデジットを付加した付加文字データ</returns>
        public string AddCheckDigitAnnotation(EnumSymbolTypes eBarcodeType, string sAnnotationString)
        {
            // Appends a Modulus10Weight3 check digit only for the listed type and length pairs;
            // null or empty text, other types, other lengths and any exception (the catch swallows
            // it) all return the input unchanged.
            try
            {
                if (!string.IsNullOrEmpty(sAnnotationString))
                {
                    string sCheckDigit;
                    // For the printer UPC-A type: 11 digits are padded with "0" only for the
                    // calculation and the digit is appended; 12 digits drop their first character
                    // and gain a digit (12 characters out); 13 digits just drop the first
                    // character.
                    if (eBarcodeType == EnumSymbolTypes.UpcA_Printer)
                    {
                        if (sAnnotationString.Length == 11)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3("0" + sAnnotationString);
                            return sAnnotationString + sCheckDigit;
                        }
                        if (sAnnotationString.Length == 12)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3(sAnnotationString);
                            return sAnnotationString.Substring(1) + sCheckDigit;
                        }
                        // No digit is computed at 13 digits; the last character is kept as given.
                        if (sAnnotationString.Length == 13)
                        {
                            return sAnnotationString.Substring(1);
                        }
                    }
                    else if (eBarcodeType == EnumSymbolTypes.UpcA)
                    {
                        if (sAnnotationString.Length == 11)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3("0" + sAnnotationString);
                            return sAnnotationString + sCheckDigit;
                        }
                    }
                    else if (eBarcodeType == EnumSymbolTypes.JanEan8)
                    {
                        if (sAnnotationString.Length == 7)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3(sAnnotationString);
                            return sAnnotationString + sCheckDigit;
                        }
                    }
                    else if (eBarcodeType == EnumSymbolTypes.JanEan13)
                    {
                        // EAN-13 with 11 digits pads "0" for the calculation and returns 12
                        // characters; with 12 digits it returns 13.
                        if (sAnnotationString.Length == 11)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3("0" + sAnnotationString);
                            return sAnnotationString + sCheckDigit;
                        }
                        if (sAnnotationString.Length == 12)
                        {
                            sCheckDigit = LanbeVo.Barcode.Data.CheckDigit.CalculateModulus10Weight3(sAnnotationString);
                            return sAnnotationString + sCheckDigit;
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached for every case not returned above, including after a swallowed exception.
            return sAnnotationString;
        }

        #endregion

        #region Check Security

        /// <summary>
        /// セキュリティーＱＲのセパレーターを探します。
        /// </summary>
        /// <param name="Settings">セキュリティーＱＲ設定情報</param>
        /// <param name="DesignObjectData">検証するオブジェクトのデータ</param>
        /// <returns></returns>
        private bool HasSecurityQRCipheredData(SecurityQRSettings Settings, ref string DesignObjectData)
        {
            // Looks for the first separator in the data: true only when it sits after position 0;
            // when it is the first character that one character is removed from the caller's
            // string (the ref parameter) and false is returned.
            if (Settings == null) return false;
            if (string.IsNullOrEmpty(DesignObjectData)) return false;
            // Only the first occurrence counts; separators further on play no part in the result.
            int nOriginalCipherSeparatorIndex = DesignObjectData.IndexOf(Settings.SeparatorSymbol);
            // chưa có
            if (nOriginalCipherSeparatorIndex < 0)
            {
                return false;
            }
            // có
            if (0 < nOriginalCipherSeparatorIndex)
            {
                // Example with a separator '#': "AB#CD" returns true and the data is left as is.
                return true;
            }
            // ở đầu tiên
            DesignObjectData = DesignObjectData.Remove(nOriginalCipherSeparatorIndex, 1);
            // Example with a separator '#': "#DATA" comes back to the caller as "DATA" with false;
            // a second call then sees no leading separator.
            return false;
        }
        /// <summary>
        /// セキュリティーＱＲのセパレーター以降データをチェックします。
        /// </summary>
        /// <param name="Settings">セキュリティーＱＲ設定情報</param>
        /// <param name="DesignObjectData">検証するオブジェクトのデータ</param>
        /// <returns></returns>
        private bool HasSecurityQRNonCipheredData(SecurityQRSettings Settings, string DesignObjectData)
        {
            // True when some text remains after the first separator, or when there is no separator
            // and the data is not empty.
            if (Settings == null) return false;
            if (string.IsNullOrEmpty(DesignObjectData)) return false;
            int nOriginalCipherSeparatorIndex = DesignObjectData.IndexOf(Settings.SeparatorSymbol);
            string sNonCipher = string.Empty;
            // Without a separator the whole data is treated as the part after the separator.
            if (nOriginalCipherSeparatorIndex < 0)
            {
                sNonCipher = DesignObjectData;
            }
            else
            {
                // A separator as the last character leaves the remainder empty; example with '#':
                // "AB#" gives false, "AB#C" gives true.
                if (nOriginalCipherSeparatorIndex + 1 < DesignObjectData.Length)
                {
                    sNonCipher = DesignObjectData.Substring(nOriginalCipherSeparatorIndex + 1);
                }
            }
            if (!string.IsNullOrEmpty(sNonCipher))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region build with pregenerated command
        /// <summary>
        /// Do pregenerate commands if need.
        /// </summary>
        /// <param name="oDesignObject"></param>
        /// <returns></returns>
        private bool BuildCommadWithPregeneratedCommand(DesignObject oDesignObject)
        {
            // When the settings allow it for this object, each pregenerated command is added to
            // m_oBodyCommand as one byte array; the result is true if at least one command was
            // added.
            bool bExecuted = false;
            if (IsBuildCommadWithPregeneratedCommand(m_oPrintOperationSettings, oDesignObject))
            {
                foreach (GeneratedCommand oCmd in oDesignObject.PregeneratedCommands)
                {
                    string sCrl = string.Empty;
                    // Non-locate commands start from an empty string and so from an empty byte
                    // array before any binary data is applied.
                    if (oCmd.IsLocate)
                    {
                        sCrl = m_oReplaceFormatList.GetCommand(Const.BodyKey.Locate);
                        // Every '^' in the stored format becomes the escape character before
                        // ReplaceLocateCommand fills in the rotation and coordinates.
                        sCrl = sCrl.Replace('^', StaticConst.EscCharacter);
                        ReplaceLocateCommand(
                            oCmd.Rotation, oCmd.X, oCmd.Y, ref sCrl);
                    }
                    // The command text is encoded with the ASCII encoding object, not the printer
                    // encoding used for text data.
                    byte[] bCrl = m_oAscIIEncoding.Encoding.GetBytes(sCrl);
                    // Binary data is handed to ReplaceByteData with the current byte length and 0,
                    // and the array it returns replaces the command bytes.
                    if (oCmd.BinaryData != null)
                    {
                        bCrl = ReplaceByteData(bCrl, bCrl.Length, 0, oCmd.BinaryData);
                    }
                    // Commands are added in list order, one entry per pregenerated command.
                    m_oBodyCommand.Add(bCrl);
                    bExecuted = true;
                }
            }
            // False when the settings do not allow pregenerated commands or the list is empty, so
            // the caller can build the object normally.
            return bExecuted;
        }
        /// <summary>
        /// Transfer generated command from BackupObject to Object.
        /// </summary>
        /// <param name="designObjectDest">Target</param>
        /// <param name="designObjectSrc">Source</param>
        private void LinkPregeneratedCommand(DesignObject designObjectDest, DesignObject designObjectSrc)
        {
            // Nothing is copied when either list is null; the destination list is never created
            // here.
            if (designObjectSrc.PregeneratedCommands == null || designObjectDest.PregeneratedCommands == null)
            {
                return;
            }
            // The source entries are appended to the destination without clearing it, so calling
            // twice with the same pair adds them twice.
            foreach (GeneratedCommand oCmd in designObjectSrc.PregeneratedCommands)
            {
                designObjectDest.PregeneratedCommands.Add(oCmd);
            }
        }
        /// <summary>
        /// is valid bitmap
        /// </summary>
        /// <param name="bIsDetectBadBitmap"></param>
        /// <param name="bIsDetectBadBitmapExecuted"></param>
        /// <param name="bIsMLComponent"></param>
        /// <returns></returns>
        private bool ExecuteBadBitmapCheck(bool bIsDetectBadBitmap, ref bool bIsDetectBadBitmapExecuted, bool bIsMLComponent)
        {
            //Check bitmap
            if (bIsDetectBadBitmap && !bIsDetectBadBitmapExecuted)
            {
                // Runs the bitmap check at most once per flag: the finally block sets the caller's
                // flag even after an early return or an exception.
                try
                {
                    //When run on ML Component
                    if (bIsMLComponent)
                    {
                        // An ML component skips the check and is allowed to print, yet still marks
                        // the check as done.
                        return true;
                    }

                    //Execute Bad Bitmap Check
                    bool isIllegalBitmap = BitmapCheck.IsValidateBitmapBlack();
                    // False only when the check runs and reports a prohibited black bitmap; this
                    // is the sole way the method returns false.
                    if (isIllegalBitmap && !bIsMLComponent)
                    {
                        // Do not print when a prohibited bitmap is detected
                        return false;
                    }
                }
                finally
                {
                    bIsDetectBadBitmapExecuted = true;
                }
            }
            // Also reached when checking is off or has already run, so later calls always allow
            // printing.
            return true;
        }
        #endregion

        private static PrinterFont GetPrinterFont(Font oFont)
        {
            // The as-cast gives null when Item is not a PrinterFont, and GetPrinterFontRealSize
            // handles that case by measuring with zero base sizes.
            return oFont.Item as PrinterFont;
        }
    }
}
