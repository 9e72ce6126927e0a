/*
 * Converts shape design objects (lines, rectangles, triangles, circles and tables), reverse and
 * red-area regions, raw command objects and RFID objects into printer command bytes. Every builder
 * except the raw-command one first checks that the printer profile offers the needed command, and
 * throws E_NotSupportCommand if it does not. The shape builders then choose, from the object's
 * printing mode, between one bitmap "Graphic" command and the printer's native line, rectangle,
 * arc or triangle commands. All output goes through RegistCommand, which either stores it on the
 * object as a pregenerated entry or appends it to the body command list, so a new GeneratedCommand
 * is put in m_oPregeneratedCommand before each registration.
 */
namespace TELRIVIA.MLV5.Common.Print {
    public partial class BodyCommandBuilder : CommandBuilder {
        /// <summary>
        /// Builds a line as either a native line command or a bitmap. In native mode only the
        /// Vertical direction uses the vertical line command, and every other direction uses the
        /// horizontal one. In graphic mode, horizontal and vertical lines are placed at the
        /// object's X and Y, while other directions take their origin from GetGraphicDataFree.
        /// </summary>
        private void BuildLineObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Line oLine, string sDesignObjectData) {
            // Passes when the printer has at least one of the line and graphic commands. The
            // branch taken below depends on the printing mode the line reports, not on which of
            // the two exists.
            if (!m_oPrinter.PrinterInfo.LineCommand.Exist && !m_oPrinter.PrinterInfo.GraphicCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            if (oLine.GetPrintingMode(m_oPrinter.PrinterInfo) != TELRIVIA.MLV5.Common.Design.EnumPrintingMode.Graphic) {
                if (oLine.Direction == TELRIVIA.MLV5.Common.Design.EnumDirection.Vertical) {
                    // A fresh entry is needed because RegistCommand fills in this object's
                    // BinaryData and adds it to the object's list when pregenerating.
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oLine, this.CreateVerticalLineCommand(oLine.Rotation, oLine.X, oLine.Y, oLine.StrokeThickness, oLine.LineLength, oLine.PrintColor));
                } else {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oLine, this.CreateHorizontalLineCommand(oLine.Rotation, oLine.X, oLine.Y, oLine.StrokeThickness, oLine.LineLength, oLine.PrintColor));
                }
            } else {
                this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                // TwoColor is true only for Red, so the Graphic template is requested in its
                // two-colour form for red lines and in its plain form otherwise.
                string commandText = this.GetCommand("Graphic", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = oLine.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red
                });
                // Straight lines know their origin in advance, so the locate is written into the
                // template before the bitmap is fetched. Other directions must fetch the bitmap
                // first to learn where it starts.
                if (oLine.Direction == TELRIVIA.MLV5.Common.Design.EnumDirection.Horizontal || oLine.Direction == TELRIVIA.MLV5.Common.Design.EnumDirection.Vertical) {
                    this.ReplaceLocateCommand(oLine.Rotation, oLine.X, oLine.Y, ref commandText);
                    int pixelWidth = 0;
                    int pixelHeight = 0;
                    byte[] graphicData = oLine.GetGraphicData(false, out pixelWidth, out pixelHeight);
                    // The bitmap must be 1 bit per pixel with both sides a positive multiple of 8.
                    // For example, 16 x 8 pixels needs 16 x 8 / 8 = 16 bytes, and any other
                    // length, a null array or a side such as 12 throws E_ConvertGraphic.
                    if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicData == null || graphicData.Length != pixelWidth * pixelHeight / 8) {
                        throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                    }
                    // The size is passed in 8-pixel units, so the 16 x 8 example becomes 2 and 1.
                    this.RegistCommand(oLine, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicData, ref commandText));
                } else {
                    int locationX = 0;
                    int locationY = 0;
                    int pixelWidth = 0;
                    int pixelHeight = 0;
                    // Returns the bitmap together with its own top-left location. That location
                    // replaces the object's X and Y as the locate once the same size and length
                    // checks have passed.
                    byte[] graphicDataFree = oLine.GetGraphicDataFree(false, out locationX, out locationY, out pixelWidth, out pixelHeight);
                    if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicDataFree == null || graphicDataFree.Length != pixelWidth * pixelHeight / 8) {
                        throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                    }
                    this.ReplaceLocateCommand(oLine.Rotation, locationX, locationY, ref commandText);
                    this.RegistCommand(oLine, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicDataFree, ref commandText));
                }
            }
        }
        /// <summary>
        /// Builds a rectangle, rounded rectangle, circle or oval outline. It uses either a bitmap
        /// or native commands whose pieces come from GetRectangleRects. When the print colour is
        /// Reverse, a reverse-area command covering Width x Height is appended after the outline in
        /// both modes.
        /// </summary>
        private void BuildRectangleObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Rectangle oRectangle, string sDesignObjectData) {
            if (!m_oPrinter.PrinterInfo.LineCommand.Exist && !m_oPrinter.PrinterInfo.GraphicCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            // The test here is == Graphic. The line builder tests != Graphic with the branches
            // swapped, so both treat the modes the same way.
            if (oRectangle.GetPrintingMode(m_oPrinter.PrinterInfo) == TELRIVIA.MLV5.Common.Design.EnumPrintingMode.Graphic) {
                this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                string commandText = this.GetCommand("Graphic", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = oRectangle.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red
                });
                this.ReplaceLocateCommand(oRectangle.Rotation, oRectangle.X, oRectangle.Y, ref commandText);
                int pixelWidth = 0;
                int pixelHeight = 0;
                byte[] graphicData = oRectangle.GetGraphicData(false, out pixelWidth, out pixelHeight);
                if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicData == null || graphicData.Length != pixelWidth * pixelHeight / 8) {
                    throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                }
                this.RegistCommand(oRectangle, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicData, ref commandText));
            } else {
                // The arc and line helpers below receive this object origin together with each
                // piece's rect. The plain rectangle case instead passes the coordinates of
                // frameRects[0] directly.
                TELRIVIA.MLV5.IntPoint position = new TELRIVIA.MLV5.IntPoint(oRectangle.X, oRectangle.Y);
                TELRIVIA.MLV5.IntRect[] frameRects;
                // The returned shape type decides how many entries of frameRects are read: one for
                // Rectangle and Circle, four for either oval, and eight for the remaining
                // rounded-corner case.
                TELRIVIA.MLV5.Common.Design.RoundRectType roundRectType = oRectangle.GetRectangleRects(out frameRects);
                if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.Rectangle) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    // The arguments are vertical thickness, then horizontal thickness, then height
                    // before width. Keep this order matched to CreateRectangleCommand's
                    // parameters.
                    this.RegistCommand(oRectangle, this.CreateRectangleCommand(oRectangle.Rotation, frameRects[0].X, frameRects[0].Y, oRectangle.BorderThicknessV, oRectangle.BorderThicknessH, frameRects[0].Height, frameRects[0].Width, oRectangle.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.Circle) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    // All arc pieces use only BorderThicknessH as their stroke. BorderThicknessV
                    // is used only by the plain rectangle command.
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[0], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.FullCircle, oRectangle.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.HorizontalOval) {
                    // A horizontal oval is made of a left and a right semicircle from
                    // frameRects[0] and [1], joined by top and bottom lines from frameRects[2] and
                    // [3]. Each piece is its own registered command.
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[0], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.LeftSemicircle, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[1], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.RightSemicircle, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateHorizontalLineCommand(oRectangle.Rotation, position, frameRects[2], oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateHorizontalLineCommand(oRectangle.Rotation, position, frameRects[3], oRectangle.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.VerticalOval) {
                    // A vertical oval mirrors the horizontal case: upper and lower semicircles
                    // from frameRects[0] and [1], with left and right lines from frameRects[2] and
                    // [3].
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[0], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.UpperSemicircle, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[1], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.LowerSemicircle, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateVerticalLineCommand(oRectangle.Rotation, position, frameRects[2], oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateVerticalLineCommand(oRectangle.Rotation, position, frameRects[3], oRectangle.PrintColor));
                } else {
                    // Any other shape type is drawn as a rounded rectangle. Its four corner
                    // quadrants come from frameRects[0] to [3], its top and bottom edges from [4]
                    // and [5], and its side edges from [6] and [7], so the array must hold at
                    // least eight rects.
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[0], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.UpperLeftQuadrant, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[1], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.UpperRightQuadrant, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[2], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.LowerLeftQuadrant, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateArcCommand(oRectangle.Rotation, position, frameRects[3], oRectangle.CornerRadius, oRectangle.BorderThicknessH, TELRIVIA.MLV5.Common.Design.EnumArc.LowerRightQuadrant, oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateHorizontalLineCommand(oRectangle.Rotation, position, frameRects[4], oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateHorizontalLineCommand(oRectangle.Rotation, position, frameRects[5], oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateVerticalLineCommand(oRectangle.Rotation, position, frameRects[6], oRectangle.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oRectangle, this.CreateVerticalLineCommand(oRectangle.Rotation, position, frameRects[7], oRectangle.PrintColor));
                }
            }
            // Runs after either mode, so the reverse command always follows the outline commands
            // in the output.
            if (oRectangle.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Reverse) {
                this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                string reverseCommandText = this.GetCommand("Reverse", null, new BodyCommandBuilder.ReplaceAnyCommandParam());
                // The reverse area is placed at the object's X and Y and spans its full Width and
                // Height, not the rects of the individual pieces.
                this.ReplaceLocateCommand(oRectangle.Rotation, oRectangle.X, oRectangle.Y, ref reverseCommandText);
                this.ReplaceBodyParam("[ReverseWidth]", ref reverseCommandText, new object[]{
                    oRectangle.Width
                });
                this.ReplaceBodyParam("[ReverseHeight]", ref reverseCommandText, new object[]{
                    oRectangle.Height
                });
                // The template text is turned into bytes only after every placeholder has been
                // replaced, so the replacements work on strings.
                byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(reverseCommandText);
                this.RegistCommand(oRectangle, bytes);
            }
        }
        /// <summary>
        /// Builds a triangle either as a bitmap or as the printer's single native triangle command.
        /// Exactly one command is registered, so one GeneratedCommand is created before the branch.
        /// </summary>
        private void BuildTriangleObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Triangle oTriangle, string sDesignObjectData) {
            // Needs either the triangle or the graphic command. Unlike the line and rectangle
            // builders, it does not accept the line command.
            if (!m_oPrinter.PrinterInfo.TriangleCommand.Exist && !m_oPrinter.PrinterInfo.GraphicCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            if (oTriangle.GetPrintingMode(this.m_oPrinter.PrinterInfo) == TELRIVIA.MLV5.Common.Design.EnumPrintingMode.Graphic) {
                string commandText = this.GetCommand("Graphic", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = (oTriangle.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red)
                });
                this.ReplaceLocateCommand(oTriangle.Rotation, oTriangle.X, oTriangle.Y, ref commandText);
                int pixelWidth = 0;
                int pixelHeight = 0;
                byte[] graphicData = oTriangle.GetGraphicData(false, out pixelWidth, out pixelHeight);
                if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicData == null || graphicData.Length != pixelWidth * pixelHeight / 8) {
                    throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                }
                this.RegistCommand(oTriangle, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicData, ref commandText));
            } else {
                // In native mode the locate comes from GetCommandLocate rather than X and Y. The
                // template is then filled with side length, border thickness, Width as the base
                // length, and the print colour as the grayscale value.
                string commandText = this.GetCommand("Triangle", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = (oTriangle.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red)
                });
                TELRIVIA.MLV5.IntPoint commandLocate = oTriangle.GetCommandLocate();
                this.ReplaceLocateCommand(oTriangle.Rotation, commandLocate.X, commandLocate.Y, ref commandText);
                this.ReplaceBodyParam("[SideLength]", ref commandText, new object[]{
                    oTriangle.GetSideLength()
                });
                this.ReplaceBodyParam("[TriangleLineWidth]", ref commandText, new object[]{
                    oTriangle.BorderThickness
                });
                this.ReplaceBodyParam("[BaseLength]", ref commandText, new object[]{
                    oTriangle.Width
                });
                // PrintColor is passed as the enum value itself, so the text written for
                // [TriangleGrayscale] depends on how ReplaceBodyParam formats that value.
                this.ReplaceBodyParam("[TriangleGrayscale]", ref commandText, new object[]{
                    oTriangle.PrintColor
                });
                byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(commandText);
                this.RegistCommand(oTriangle, bytes);
            }
        }
        /// <summary>
        /// Builds a circle or arc either as a bitmap or as one native arc command. The native
        /// command uses GetCommandLocate for the position, GetRadius for the size and the object's
        /// Arc value to select which part of the circle is drawn.
        /// </summary>
        private void BuildCircleObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Circle oCircle, string sDesignObjectData) {
            // Accepts either the arc command or the graphic command.
            if (!m_oPrinter.PrinterInfo.ArcCommand.Exist && !m_oPrinter.PrinterInfo.GraphicCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            if (oCircle.GetPrintingMode(this.m_oPrinter.PrinterInfo) == TELRIVIA.MLV5.Common.Design.EnumPrintingMode.Graphic) {
                string commandText = this.GetCommand("Graphic", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = (oCircle.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red)
                });
                this.ReplaceLocateCommand(oCircle.Rotation, oCircle.X, oCircle.Y, ref commandText);
                int pixelWidth = 0;
                int pixelHeight = 0;
                byte[] graphicData = oCircle.GetGraphicData(false, out pixelWidth, out pixelHeight);
                if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicData == null || graphicData.Length != pixelWidth * pixelHeight / 8) {
                    throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                }
                this.RegistCommand(oCircle, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicData, ref commandText));
            } else {
                TELRIVIA.MLV5.IntPoint commandLocate = oCircle.GetCommandLocate();
                // Uses the overload that takes separate X, Y and radius values, rather than the
                // rect-based overload used for rounded frames.
                this.RegistCommand(oCircle, this.CreateArcCommand(oCircle.Rotation, commandLocate.X, commandLocate.Y, oCircle.GetRadius(), oCircle.BorderThickness, oCircle.Arc, oCircle.PrintColor));
            }
        }
        /// <summary>
        /// Builds a table using the same shape breakdown as the rectangle builder, with one
        /// BorderThickness for both directions. It then adds the inner vertical and horizontal
        /// rules as separate line commands, and appends a reverse area when the print colour is
        /// Reverse.
        /// </summary>
        private void BuildTableObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Table oTable, string sDesignObjectData) {
            if (!m_oPrinter.PrinterInfo.LineCommand.Exist && !m_oPrinter.PrinterInfo.GraphicCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            if (oTable.GetPrintingMode(this.m_oPrinter.PrinterInfo) == TELRIVIA.MLV5.Common.Design.EnumPrintingMode.Graphic) {
                this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                string commandText = this.GetCommand("Graphic", null, new BodyCommandBuilder.ReplaceAnyCommandParam {
                    TwoColor = (oTable.PrintColor == TELRIVIA.MLV5.Common.Design.EnumPrintColor.Red)
                });
                this.ReplaceLocateCommand(oTable.Rotation, oTable.X, oTable.Y, ref commandText);
                int pixelWidth = 0;
                int pixelHeight = 0;
                byte[] graphicData = oTable.GetGraphicData(false, out pixelWidth, out pixelHeight);
                if (pixelWidth <= 0 || pixelHeight <= 0 || pixelWidth % 8 != 0 || pixelHeight % 8 != 0 || graphicData == null || graphicData.Length != pixelWidth * pixelHeight / 8) {
                    throw new BodyCommandBuilder.BodyCommandBuilderException("E_ConvertGraphic");
                }
                this.RegistCommand(oTable, this.ConvertGraphicCommand(pixelWidth / 8, pixelHeight / 8, graphicData, ref commandText));
            } else {
                TELRIVIA.MLV5.IntPoint position = new TELRIVIA.MLV5.IntPoint(oTable.X, oTable.Y);
                TELRIVIA.MLV5.IntRect[] frameRects;
                TELRIVIA.MLV5.IntRect[] verticalLineRects;
                TELRIVIA.MLV5.IntRect[] horizontalLineRects;
                // frameRects has the same layout as in the rectangle case and describes the outer
                // border. verticalLineRects holds the inner vertical rules and horizontalLineRects
                // the inner horizontal rules. Those are drawn after the border.
                TELRIVIA.MLV5.Common.Design.RoundRectType roundRectType = oTable.GetTableRects(out frameRects, out verticalLineRects, out horizontalLineRects);
                // The frame cases match the rectangle builder piece for piece, including which
                // frameRects index feeds which arc or line.
                if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.Rectangle) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    // The one BorderThickness is passed as both the vertical and the horizontal
                    // thickness.
                    this.RegistCommand(oTable, this.CreateRectangleCommand(oTable.Rotation, frameRects[0].X, frameRects[0].Y, oTable.BorderThickness, oTable.BorderThickness, frameRects[0].Height, frameRects[0].Width, oTable.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.Circle) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[0], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.FullCircle, oTable.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.HorizontalOval) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[0], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.LeftSemicircle, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[1], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.RightSemicircle, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateHorizontalLineCommand(oTable.Rotation, position, frameRects[2], oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateHorizontalLineCommand(oTable.Rotation, position, frameRects[3], oTable.PrintColor));
                } else if (roundRectType == TELRIVIA.MLV5.Common.Design.RoundRectType.VerticalOval) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[0], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.UpperSemicircle, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[1], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.LowerSemicircle, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateVerticalLineCommand(oTable.Rotation, position, frameRects[2], oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateVerticalLineCommand(oTable.Rotation, position, frameRects[3], oTable.PrintColor));
                } else {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[0], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.UpperLeftQuadrant, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[1], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.UpperRightQuadrant, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[2], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.LowerLeftQuadrant, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateArcCommand(oTable.Rotation, position, frameRects[3], oTable.CornerRadius, oTable.BorderThickness, TELRIVIA.MLV5.Common.Design.EnumArc.LowerRightQuadrant, oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateHorizontalLineCommand(oTable.Rotation, position, frameRects[4], oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateHorizontalLineCommand(oTable.Rotation, position, frameRects[5], oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateVerticalLineCommand(oTable.Rotation, position, frameRects[6], oTable.PrintColor));
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateVerticalLineCommand(oTable.Rotation, position, frameRects[7], oTable.PrintColor));
                }
                // Each inner rule is its own command, drawn in array order after the whole outer
                // frame. An empty array adds nothing.
                foreach (TELRIVIA.MLV5.IntRect verticalLineRect in verticalLineRects) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateVerticalLineCommand(oTable.Rotation, position, verticalLineRect, oTable.PrintColor));
                }
                // Horizontal inner rules are registered after all the vertical ones.
                foreach (TELRIVIA.MLV5.IntRect horizontalLineRect in horizontalLineRects) {
                    this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
                    this.RegistCommand(oTable, this.CreateHorizontalLineCommand(oTable.Rotation, position, horizontalLineRect, oTable.PrintColor));
                }
            }
            // The early return leaves the reverse overlay only for Reverse tables. The overlay
            // uses the table's X, Y, Width and Height, exactly as in the rectangle builder.
            if (oTable.PrintColor != TELRIVIA.MLV5.Common.Design.EnumPrintColor.Reverse) {
                return;
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            string reverseCommandText = this.GetCommand("Reverse", null, new BodyCommandBuilder.ReplaceAnyCommandParam());
            this.ReplaceLocateCommand(oTable.Rotation, oTable.X, oTable.Y, ref reverseCommandText);
            this.ReplaceBodyParam("[ReverseWidth]", ref reverseCommandText, new object[]{
                oTable.Width
            });
            this.ReplaceBodyParam("[ReverseHeight]", ref reverseCommandText, new object[]{
                oTable.Height
            });
            byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(reverseCommandText);
            this.RegistCommand(oTable, bytes);
        }
        /// <summary>
        /// Emits a stand-alone reverse area at the object's position, sized by Width and Height.
        /// There is no graphic fallback, so the printer must offer the reverse command itself.
        /// </summary>
        private void BuildReverseObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Reverse oReverse, string sDesignObjectData) {
            if (!m_oPrinter.PrinterInfo.ReverseCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            string commandText = this.GetCommand("Reverse", null, new BodyCommandBuilder.ReplaceAnyCommandParam());
            this.ReplaceLocateCommand(oReverse.Rotation, oReverse.X, oReverse.Y, ref commandText);
            this.ReplaceBodyParam("[ReverseWidth]", ref commandText, new object[]{
                oReverse.Width
            });
            this.ReplaceBodyParam("[ReverseHeight]", ref commandText, new object[]{
                oReverse.Height
            });
            byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(commandText);
            this.RegistCommand(oReverse, bytes);
        }
        /// <summary>
        /// Emits a red-area command that selects a head block and a vertical band. For example, Y =
        /// 100 and Height = 50 give a start of 100 and an end of 150. No locate is replaced, so the
        /// area has no horizontal position here.
        /// </summary>
        private void BuildRedAreaObjectCommand(TELRIVIA.MLV5.Common.Design.Data.RedArea oReadArea, string sDesignObjectData) {
            if (!m_oPrinter.PrinterInfo.RedAreaCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            string commandText = this.GetCommand("RedArea", null, new BodyCommandBuilder.ReplaceAnyCommandParam());
            this.ReplaceBodyParam("[HeadBlock]", ref commandText, new object[]{
                oReadArea.HeadBlock
            });
            this.ReplaceBodyParam("[VerticalStart]", ref commandText, new object[]{
                oReadArea.Y
            });
            this.ReplaceBodyParam("[VerticalEnd]", ref commandText, new object[]{
                oReadArea.Y + oReadArea.Height
            });
            byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(commandText);
            this.RegistCommand(oReadArea, bytes);
        }
        /// <summary>
        /// Passes user-supplied raw command data to the printer. Design-area commands are placed at
        /// the object's position by putting a locate command in front of the data, and the data is
        /// decoded from either the escape format or Base64.
        /// </summary>
        private void BuildCommandObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Command oCommand, string sDesignObjectData) {
            string locatePrefix = string.Empty;
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            if (oCommand.IsDesignArea) {
                // When pregenerating, no prefix text is built and IsLocate is set on the entry
                // instead, so locatePrefix stays empty. Otherwise the locate template from the
                // replace-format list is used, with every '^' turned into the escape character.
                if (!this.IsPregenerate) {
                    locatePrefix = this.m_oReplaceFormatList.GetCommand("&Locate&");
                    locatePrefix = locatePrefix.Replace('^', StaticConst.EscCharacter);
                } else {
                    this.m_oPregeneratedCommand.IsLocate = true;
                }
                // Runs in both modes, on the template text when building directly and on the empty
                // string when pregenerating.
                this.ReplaceLocateCommand(oCommand.Rotation, oCommand.X, oCommand.Y, ref locatePrefix);
            }
            byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(locatePrefix);
            // FromBase64String throws FormatException on text that is not valid Base64. The
            // escape-format path uses GetByteData, and only its result is checked for null below.
            byte[] dataBytes = oCommand.IsEscapeDataFormat ? base.GetByteData(sDesignObjectData) : System.Convert.FromBase64String(sDesignObjectData);
            if (dataBytes != null) {
                // Called with the prefix length as the position and zero as the length to replace,
                // so the data is placed after the locate prefix. For a command outside the design
                // area, the prefix is empty and the result is just the data.
                bytes = CommandBuilder.ReplaceByteData(bytes, bytes.Length, 0, dataBytes);
            }
            this.RegistCommand(oCommand, bytes);
        }
        /// <summary>
        /// Builds an RFID write command. It fills inlet type, error-ignore settings and data length
        /// into the template, then splices the binary data in at the [Data] placeholder after the
        /// text has been encoded.
        /// </summary>
        private void BuildRfidObjectCommand(TELRIVIA.MLV5.Common.Design.Data.Rfid oRfid, string sDesignObjectData) {
            if (!m_oPrinter.PrinterInfo.RfidCommand.Exist) {
                throw new BodyCommandBuilder.BodyCommandBuilderException("E_NotSupportCommand");
            }
            this.m_oPregeneratedCommand = new TELRIVIA.MLV5.Common.Design.Data.GeneratedCommand();
            string commandText = this.GetCommand("RFID", null, new BodyCommandBuilder.ReplaceAnyCommandParam());
            this.ReplaceBodyParam("[InletType]", ref commandText, new object[]{
                oRfid.InletType
            });
            // This placeholder takes two values, the ignore flag and its count, in that order.
            this.ReplaceBodyParam("[ErrorDisregard]", ref commandText, new object[]{
                oRfid.TagErrorIgnore,
                oRfid.TagErrorIgnoreNumber
            });
            // The raw data string itself is passed here, and ReplaceBodyParam turns it into the
            // text for [RfidDataLength].
            this.ReplaceBodyParam("[RfidDataLength]", ref commandText, new object[]{
                sDesignObjectData
            });
            byte[] bytes = this.m_oAscIIEncoding.Encoding.GetBytes(commandText);
            // The character index of [Data] in the text is used as the byte offset in the encoded
            // array. That offset matches only while the encoding writes one byte per character.
            int dataIndex = commandText.IndexOf("[Data]");
            // If the template has no [Data] placeholder, or GetByteData returns null, the encoded
            // text is registered unchanged. In the null case the placeholder text stays in the
            // output.
            if (dataIndex >= 0) {
                byte[] byteData = base.GetByteData(sDesignObjectData);
                if (byteData != null) {
                    bytes = CommandBuilder.ReplaceByteData(bytes, dataIndex, "[Data]".Length, byteData);
                }
            }
            this.RegistCommand(oRfid, bytes);
        }
        /// <summary>
        /// Routes one command to its destination. When pregenerating, the bytes are stored on the
        /// current m_oPregeneratedCommand, which is then added to the object's
        /// PregeneratedCommands. Otherwise the bytes are appended to the body command list and that
        /// field is not used. Callers must therefore set a new GeneratedCommand before each call,
        /// or one entry would be added twice and keep only the last bytes.
        /// </summary>
        private void RegistCommand(TELRIVIA.MLV5.Common.Design.Data.DesignObject oObject, byte[] command) {
            if (this.IsPregenerate) {
                this.m_oPregeneratedCommand.BinaryData = command;
                oObject.PregeneratedCommands.Add(this.m_oPregeneratedCommand);
                return;
            }
            this.m_oBodyCommand.Add(command);
        }
    }
}
