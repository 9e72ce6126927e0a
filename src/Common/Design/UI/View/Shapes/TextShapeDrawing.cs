/*
 * Turns a Text shape into a DrawingBrush for printing. GetBrush creates one TextDrawingParam and
 * hands it to one of three setters, chosen by the runtime type of FontTypeSettings; each setter
 * fills font, size, pitch and line-break fields in that shared object. GetBrush then adds the area
 * size, alignment and fit mode, and has CustomTextControl.GetDrawingGroup lay out the text. It
 * wraps the result in rotation and offset transforms, then paints background, text and border into
 * a new group. The Convert helpers map area enums to WPF alignments and dash styles; the crossed
 * overloads swap the axes for sideways text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.App;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Controls;
using static TELRIVIA.MLV5.Win32APIs.GDI32;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes {

	/// <summary>
	/// Holds only static members, so no state carries over from one call to the next.
	/// </summary>
	public sealed class TextShapeDrawing {

		/// <summary>
		/// Every out value is set before any branch, so even the null return for an unknown
		/// font-settings type leaves zero sizes, empty trace lists and a false error flag. On
		/// success nAreaWidth and nAreaHeight report the final area, which can be larger than the
		/// shape's AreaSize when the text overflows it.
		/// </summary>
		public static Brush GetBrush(Data.Text oText, Printer.Printer oPrinter, string sTextData, out double nAreaWidth, out double nAreaHeight, Color oOnColor, Color oOffColor,
									 bool bIsTraceLog, out List<TextDrawingTraceData> oTraceLogs, out List<BitmapSource> oTraceBitmap, bool bIsEnableWinFontLog, int DrawingNumOfTimes, bool bIsPrint, out bool bIsWinFontCmpError) {
			nAreaWidth = 0;
			nAreaHeight = 0;
			oTraceLogs = new List<TextDrawingTraceData>();
			oTraceBitmap = new List<BitmapSource>();
			bIsWinFontCmpError = false;

			var oParam = new TextDrawingParam();
			oParam.IsHandleException = false;
			oParam.IsTraceRendering = bIsTraceLog;
			// Created before the setters run, because SetWindowsFontGDIParameter writes into the
			// fields of this LOGFONT rather than replacing it.
			oParam.GdiLogfont = new LOGFONT();	// 2012.10.05

			try {
				// If the printer's code page is unknown to GetEncoding it throws, and the catch
				// falls back to Encoding.Default. The printer-font branch counts bytes in this
				// encoding, so it must be set before the setters run.
				oParam.Encoding = System.Text.Encoding.GetEncoding(oPrinter.BasicInfo.Codepage);
			}
			catch {
				oParam.Encoding = System.Text.Encoding.Default;
			}

			double nSidewayAngle = 0;
			// Only the Windows-font branch without an area definition can make this nonzero; it is
			// added to the 90-degree sideways angle further down.
			double nAreaAngle = 0;  // angle of rotate for area

			object oFontType = oText.FontTypeSettings;
			if(oFontType is WindowsFontSettings) {
				var oWindowsFont = oText.FontTypeSettings as WindowsFontSettings;
				var oFamily = new FontFamily(oText.FontName);
				// Passes false so sizes and pitches are computed in printer device units, not
				// 96-DPI screen pixels.
				SetWindowsFontParameter(oFamily, oText, oPrinter, oParam, false);//印刷なのでRenderedDisplayResolutionはずす
				//縦書き時、TextShapeDrawingクラスでの回転処理のために、Areaプロパティを使用しているため回転必要ない
				if(oText.HasAreaDefinition) {
					nAreaAngle = 0;
				}
				else {
					// The font angle is negated and applied to the whole drawing only when there
					// is no area. With an area the rotation is handled through the area layout
					// instead.
					nAreaAngle = -oWindowsFont.Angle;
				}
			}
			else if(oFontType is PrinterFontSettings) {
				// These delegates defer work: the family lookup and the byte count run only if
				// SetPrinterFontParameter reaches the branches that call them. The byte count is
				// taken in the printer encoding chosen above.
				Func<bool, Printer.Font, FontFamily> fGetPrinterFontFamily = (bIsProportional, oFont) => { return GetPrinterFontFamilyPrint(bIsProportional, oFont); };
				Func<string> fGetTextData = () => { return sTextData; };
				Func<int> fGetVariableLength = () => { return oParam.Encoding.GetByteCount(sTextData); };

				string sPitchData = string.Empty;
				SetPrinterFontParameter(oText, oPrinter, fGetPrinterFontFamily, fGetTextData, fGetVariableLength, oParam, ref sPitchData);

				// When the proportional-pitch calculation returned pitch data, that string is
				// rendered in place of the original text.
				if(!string.IsNullOrEmpty(sPitchData)) {
					sTextData = sPitchData;
				}

				//縦書き時、TextShapeDrawingクラスでの回転処理のために、Areaプロパティを使用しているため回転必要ない
				nAreaAngle = 0;
			}
			//### [Purpose] : TextプロパティをFontTypeSettings別のものに対応させる 2012.07.17
			else if(oFontType is WindowsFontGDISettings) {
				var oWindowsFontGDISettings = oText.FontTypeSettings as WindowsFontGDISettings;
				SetWindowsFontGDIParameter(oText.FontName,oText, oPrinter, oParam,false);
				nAreaAngle =0;
				oParam.MLPROCompatible = oWindowsFontGDISettings.IsCompatibility;//2012.10.03コード不備
				// IsPrint is set only for the GDI font kind; the other two branches leave it as
				// the param was constructed.
				oParam.IsPrint = bIsPrint;
			}
			else {
				// No drawing is produced for an unrecognised settings type, so callers must handle
				// a null brush.
				return null;
			}

			// Assigned after the setters so that any pitch-data substitution above is what gets
			// rendered.
			oParam.UserText = sTextData;

			// ### 描画 ###
			if(oParam.IsSideway) {
				// Sideways text is laid out horizontally and then turned a quarter turn by the
				// rotate transform built below.
				nSidewayAngle = 90;
			}
			else {
				nSidewayAngle = 0;
			}

			double nBorderWidth = 0;
			// Border thickness counts only when a line type is set and the thickness is positive,
			// and it is subtracted from both sides. For example, a 200×100 area with a 2 border
			// gives a 196×96 layout size. Sideways text gets 96×196 because it is laid out before
			// the 90-degree turn.
			if(oText.HasAreaDefinition) {
				if(oText.BorderLineType != EnumBorderLineType.None && oText.BorderThickness > 0) {
					nBorderWidth = oText.BorderThickness;
				}
				if(oParam.IsSideway) {
					oParam.SpecifiedSize = new Size(oText.AreaSizeHeight - nBorderWidth * 2, oText.AreaSizeWidth - nBorderWidth * 2);
				}
				else {
					oParam.SpecifiedSize = new Size(oText.AreaSizeWidth - nBorderWidth * 2, oText.AreaSizeHeight - nBorderWidth * 2);
				}

				// For sideways text the area's vertical alignment drives the text's horizontal
				// alignment and vice versa, using the crossed overloads at the end of the class.
				if(oParam.IsSideway) {
					oParam.HorizontalTextAlignment = ConvertToHorizontalAlignment(oText.AreaVerticalAlignment);
					oParam.VerticalTextAlignment = ConvertToVerticalAlignment(oText.AreaHorizontalAlignment);
				}
				else {
					oParam.HorizontalTextAlignment = ConvertToHorizontalAlignment(oText.AreaHorizontalAlignment);
					oParam.VerticalTextAlignment = ConvertToVerticalAlignment(oText.AreaVerticalAlignment);
				}

				// 2013.02.19 横の縮小オプションを対応(2014/03/13 テキスト回転対応)
				oParam.CharacterWrap = oText.CharControl == EnumCharControl.Wrap;
				// At most one fit mode is true, chosen by CharControl; any other value leaves all
				// four false, so text is neither wrapped nor scaled.
				oParam.ScaleToFit = oText.CharControl == EnumCharControl.Area;
				oParam.ShrinkToFit = oText.CharControl == EnumCharControl.Shrink;
				oParam.ShrinkWidthToFit = oText.CharControl == EnumCharControl.ShrinkWidth;
			}
			else {
				// Without an area the layout is unconstrained and anchored top-left, so the
				// drawing's own bounds define the size.
				oParam.SpecifiedSize = Size.Empty;
				oParam.VerticalTextAlignment = VerticalAlignment.Top;
				oParam.HorizontalTextAlignment = HorizontalAlignment.Left;
				oParam.CharacterWrap = false;
				oParam.ScaleToFit = false;
				oParam.ShrinkToFit = false;
				oParam.ShrinkWidthToFit = false;
			}

			// For example, a sideways Windows font with no area and an Angle of 30 gives 90 +
			// (-30) = 60 degrees.
			double textGroupAngle = nSidewayAngle + nAreaAngle;

			// 文字色
			oParam.Foreground = new SolidColorBrush(oOnColor);

			// Separate from the foreground brush; this one also colours the border pen.
			var oOnBrush = new SolidColorBrush(oOnColor);
			var oOffBrush = new SolidColorBrush(oOffColor);
			// Replaces the trace lists and error flag initialised at the top with the values the
			// renderer produced.
			var oDrawingGroup = CustomTextControl.GetDrawingGroup(oParam, out oTraceLogs, out oTraceBitmap, bIsEnableWinFontLog, DrawingNumOfTimes, out bIsWinFontCmpError);
			
			// Layout bounds are taken from the clip geometry, so the renderer must return a group
			// whose ClipGeometry is set.
			var bound = oDrawingGroup.ClipGeometry.Bounds;

			//for RotateTransformError
			//BorderやArea対応エリアをClipGeometryに適用しTextの大きさを調節する
			var transformGroup = new TransformGroup();
			//ClipGeometryがRotateTransformError等の理由で重なっている場合
			//ClipGeometryに適用されていないTransformを適用して描画される現象を引き起こす
			//TransformGroupを使用し全てのTransform(Rotateされた場合上記現象が発生)に対し
			//Boundを取得しClipGeometryへ適用
			if(oDrawingGroup.Transform != null) {
				// The renderer's own transform goes first in the group so that the rotation and
				// offsets added later act on already transformed content. The bound is mapped
				// through it for the same reason.
				transformGroup.Children.Add(oDrawingGroup.Transform);
				bound = oDrawingGroup.Transform.TransformBounds(bound);
			}
			// The group is assigned even when it stays empty, so later steps can always append to
			// it.
			oDrawingGroup.Transform = transformGroup;

			if(textGroupAngle != 0) {
				// Rotates about the centre of the current bound, then translates so the rotated
				// box's top-left sits at the origin. For example, bound (0,0,100,40) turned 90
				// degrees about (50,20) becomes (30,-30,40,100); the move of (-30,30) brings it to
				// (0,0,40,100).
				var rotate = new RotateTransform(textGroupAngle, bound.Width / 2, bound.Height / 2);
				transformGroup.Children.Add(rotate);
				bound = rotate.TransformBounds(bound);

				var move = new TranslateTransform() { X = -bound.X, Y = -bound.Y };
				transformGroup.Children.Add(move);
				bound = move.TransformBounds(bound);
			}
			
			var oArea = Rect.Empty;
			Pen areaPen = null;
			RectangleGeometry areaBorderGeometry = null;
			
			//AreaEvenに対しTextの調整
			if(oText.HasAreaDefinition) {
				// The area rectangle uses the full AreaSize, border included. The alignments below
				// use the unswapped area settings because the bound is already rotated into the
				// area's orientation.
				oArea = new Rect(0, 0, oText.AreaSizeWidth, oText.AreaSizeHeight);

				double nLeft = 0;
				double nTop = 0;

				// Even maps to Stretch and is centred like Center. With area width 200, text width
				// 150 and border 2: Center gives 25, Right gives floor(200-150-2) = 48, Left gives
				// 2.
				switch(ConvertToHorizontalAlignment(oText.AreaHorizontalAlignment)) {
					case HorizontalAlignment.Center:
					case HorizontalAlignment.Stretch:
						nLeft = Math.Floor(((oArea.Width - bound.Width) / 2));
						break;

					case HorizontalAlignment.Right:
						nLeft = Math.Floor(oArea.Width - bound.Width - nBorderWidth);
						break;

					default:
						nLeft = nBorderWidth;
						break;
				}

				switch(ConvertToVerticalAlignment(oText.AreaVerticalAlignment)) {
					case VerticalAlignment.Center:
					case VerticalAlignment.Stretch:
						nTop = Math.Floor(((oArea.Height - bound.Height) / 2));
						break;

					case VerticalAlignment.Bottom:
						nTop = Math.Floor(oArea.Height - bound.Height - nBorderWidth);
						break;

					default:
						nTop = nBorderWidth;
						break;
				}

				// ### [Purpose] : TextプロパティをFontTypeSettings別のものに対応させる 2012.07.17
				//　WindowsFontの文字数が印刷してた文字数より増えてしまう問題のための修正　2013/10/16
				nLeft = Math.Max(0, nLeft);
				// Clamping stops text that is larger than the area from being shifted left of or
				// above the origin, so it overflows only to the right and bottom.
				nTop = Math.Max(0, nTop);
				// Added last, so the placement offset applies after any rotation and normalising
				// move.
				transformGroup.Children.Add(new TranslateTransform(nLeft, nTop));
				
				// The area grows to cover overflowing text. For example, area width 200 with text
				// 230 wide at offset 0 becomes 230, and the border and background follow the grown
				// size.
				oArea.Width = Math.Max(oArea.Width, nLeft + bound.Width);
				oArea.Height = Math.Max(oArea.Height, nTop + bound.Height);
				

				// 枠線
				if(nBorderWidth > 0) {
					areaPen = new Pen(oOnBrush, nBorderWidth);
					areaPen.DashStyle = ConvertLineStyle(oText.BorderLineType);
					// The stroke is centred on the rectangle's edge, so insetting by half the
					// thickness keeps the outer edge of the line on the area edge. For example,
					// thickness 2 on 200×100 gives (1,1,198,98).
					var borderRect = new Rect(nBorderWidth / 2, nBorderWidth / 2, oArea.Width - nBorderWidth, oArea.Height - nBorderWidth);
					areaBorderGeometry = new RectangleGeometry(borderRect, 0, 0);
				}
			}
			else {
				// Area指定がない場合は、座標系が異なるのでBoundsに合うようなAreaを計算
				bound = oDrawingGroup.ClipGeometry.Bounds;
				var oTransform = oDrawingGroup.Transform;
				if(oTransform != null) {
					bound = oTransform.TransformBounds(bound);
				}
				oArea = bound;
			}

			// Drawing order sets stacking: the background goes first, then the text, then the
			// border on top.
			var dg = new DrawingGroup();
			using(var dc = dg.Open()) {
				// Backgroundの描画
				dc.DrawRectangle(oOffBrush, null, oArea);
				// Text描画
				dc.DrawDrawing(oDrawingGroup);
				// Border描画
				if(areaBorderGeometry != null) {
					dc.DrawGeometry(null, areaPen, areaBorderGeometry);
				}
			}
			nAreaWidth = oArea.Width;
			nAreaHeight = oArea.Height;
			// The brush wraps the composed group; its natural size is the area reported through
			// the out parameters.
			return new DrawingBrush(dg);
		}

		/// <summary>
		/// Fills the param from WindowsFontSettings. If neither the drawing typeface lookup nor the
		/// system typeface lookup finds a typeface, it returns before setting any font field.
		/// </summary>
		public static void SetWindowsFontParameter(FontFamily oFamily, Data.Text oText,
				Printer.Printer oPrinter, TextDrawingParam oParam, bool bIsRenderedDisplayResolution = false) {
			var oFont = oText.FontTypeSettings as WindowsFontSettings;
			var nDpm = oPrinter.PrinterInfo.Device.Dpm;

			// FontFamilyから描画に使用するTypeFaceを決定する．
			var typeFace = WindowsFontTypeFaces.GetInstance().GetDrawingTypeFaceName(oFamily, oFont.FontStyle, oFont.Weight, oFont.Stretch);
			if(typeFace == null) {
				typeFace = WindowsFontTypeFaces.GetInstance().GetSystemTypeFace(oFont.FontName, oFont.Win32FamilyName, oFont.Win32FamilyNameCulture);
				if(typeFace == null) {
					return;
				}
			}

			// FontFamily
			var fontFamily = typeFace.FontFamily;
			//### [Purpose] : FontFamily,FontMapの設定を行う 2012.07.18
			oParam.FontStretch = FontStretch.FromOpenTypeStretch(oFont.Stretch);
			//EudcのFontFamiry設定
			oParam.IsPrinterFont = false;
			oParam.IsMultiBytePrinterFont = false;
			
			// The source name is resolved through the EUDC settings so that fallback fonts are
			// part of the family actually used for drawing.
			oParam.FontFamilySource = fontFamily.Source;
			//IE等の環境差分完全に吸収できないので
			//描画に使用するFamilyNameをwin32FamilyNameにてOverrideする
			oParam.Win32FamilyName = oFont.Win32FamilyName;
			
			//EUDCにFallbackFontを適用するため
			//Dataを取得し適切なFontFamilyNameをDrawingクラスに渡す
			oParam.FontFamily = new FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyNameWithFallbackFont(oParam.FontFamilySource));

			//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
			oParam.FontSize = bIsRenderedDisplayResolution ? oFont.FontHeight * 96.0 / 72.0 : oFont.FontHeight * 25.4 * nDpm / 72.0;
			oParam.FontWidth = bIsRenderedDisplayResolution ? oFont.FontWidth * 96.0 / 72.0 : oFont.FontWidth * 25.4 * nDpm / 72.0;

			oParam.FontHeightMultiple = 1.0;
			oParam.FontWidthMultiple = 1.0;
			oParam.IsFontSizeFixed = false;

			//### [Purpose] : FontWeight,FontStyleの設定を行う 2012.07.18
			oParam.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(oFont.Weight);
			oParam.FontStyle = oFont.FontStyle;

			oParam.UnderlineSpecified = oFont.IsUnderLine;
			oParam.StrikeThroughSpecified = oFont.IsStrikethrough;
			oParam.IsSideway = oFont.IsVertical;
			oParam.IsSharp = oFont.IsSharp;
			oParam.IsLigature = oFont.IsLigature;
			oParam.IsRightToLeft = oFont.IsRightToLeft;
			oParam.IsDpiAwareness = oFont.IsDpiAwareness;

			//### [Purpose] : プロパティの設定を行う 2012.07.06
			//サイズ系のプロパティで印刷時無拡大でない時に処理をかける
			//ドット単位を印刷プリント解像度に合わせる為の計算は必ず行う
			//FontWidthが存在しないためドット単位に変換した上で使用する
			oParam.GdiCharSet = (LogFontCharSet)oFont.GdiCharSet;

			// Character pitch runs along the text direction, so vertical text checks the vertical
			// area alignment. Even alignment sets it to 0 so spacing comes from the area.
			if(oFont.IsVertical) {
				if(oText.HasAreaDefinition && oText.AreaVerticalAlignment == EnumAreaVerticalAlignment.Even) {
					oParam.CharPitch = 0;
				}
				else {
					//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
					oParam.CharPitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.FixedPitch, LibImage.DpiX) : oFont.FixedPitch;
				}
			}
			else {
				if(oText.HasAreaDefinition && oText.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Even) {
					oParam.CharPitch = 0;
				}
				else {
					//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
					oParam.CharPitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.FixedPitch, LibImage.DpiX) : oFont.FixedPitch;
				}
			}
			oParam.IsBreakLine = oFont.IsLineFeed;
			// Line pitch runs across the text direction, so the axis checked is the opposite of
			// the character-pitch check above.
			if(oFont.IsVertical) {
				if(oText.HasAreaDefinition && oText.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Even) {
					oParam.LinePitch = 0;
				}
				else {
					//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
					oParam.LinePitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.LineFeedPitch, LibImage.DpiY) : oFont.LineFeedPitch;
				}
			}
			else {
				if(oText.HasAreaDefinition && oText.AreaVerticalAlignment == EnumAreaVerticalAlignment.Even) {
					oParam.LinePitch = 0;
				}
				else {
					//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
					oParam.LinePitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.LineFeedPitch, LibImage.DpiY) : oFont.LineFeedPitch;
				}
			}
			//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
			oParam.LineBreakWidth = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.LineFeedCharLength, LibImage.DpiY) : oFont.LineFeedCharLength;
			// Zero, so line breaking here uses LineBreakWidth rather than a character count.
			oParam.LineBreakCharCount = 0;
			oParam.LineBreakChar = oFont.LineFeedSymbol;
			oParam.LineBreakableChar = oFont.LineFeedableSymbol;//2012.11.02Add

			oParam.IsUseDataAsTags = oText.GetUseDataAsTags();
		}

		//### [Purpose] : TextプロパティをFontTypeSettings別のものに対応させる 2012.07.18
		public static void SetWindowsFontGDIParameter(string oFontName, Data.Text oText,
				Printer.Printer oPrinter, TextDrawingParam oParam, bool bIsRenderedDisplayResolution = false) {
			var oFont = oText.FontTypeSettings as WindowsFontGDISettings;
			var nDpm = oPrinter.PrinterInfo.Device.Dpm;

			//### [Purpose] : FontFamily,FontMapの設定を行う 2012.07.18
			oParam.FontStretch = FontStretches.Normal;
			//EudcのFontFamiry設定
			oParam.IsPrinterFont = false;
			oParam.IsMultiBytePrinterFont = false;

			oParam.FontFamilySource = oFontName;
			oParam.FontFamily = new FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyNameWithFallbackFont(oParam.FontFamilySource));

			//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
			oParam.FontSize = bIsRenderedDisplayResolution ? oFont.FontHeight * 96.0 / 72.0 : Math.Round(oFont.FontHeight * 25.4 * nDpm / 72.0);//2012.09.06_四捨五入追加
			oParam.FontWidth = bIsRenderedDisplayResolution ? oFont.FontWidth * 96.0 / 72.0 : Math.Round(oFont.FontWidth * 25.4 * nDpm / 72.0);//2012.09.06_四捨五入追加
			
			oParam.BaseFontHeight = oFont.FontHeight;
			oParam.BaseFontWidth = oFont.FontWidth;
			
			oParam.FontHeightMultiple = 1.0;//2012.09.12変更
			oParam.FontWidthMultiple = 1.0;//2012.09.12変更
			oParam.IsFontSizeFixed = false;//2012.09.12変更

			oParam.UnderlineSpecified = oFont.IsUnderLine;//2012.09.12 追加
			oParam.StrikeThroughSpecified = oFont.IsStrikethrough;//2012.09.12 追加
			
			// Always false here, so GetBrush never adds the 90-degree turn for this font kind. The
			// angle is passed through FontAngle instead.
			oParam.IsSideway = false;
			oParam.IsSharp = false;
			oParam.IsLigature = false;
			oParam.IsRightToLeft = false;
			oParam.IsDpiAwareness = true;

			//### [Purpose] : プロパティの設定を行う 2012.07.06
			//FontWidthが存在しないためドット単位に変換した上で使用する

			//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
			oParam.CharPitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.FixedPitch, LibImage.DpiX) : oFont.FixedPitch;
			oParam.IsBreakLine = oFont.IsLineFeed;

			//### [Purpose] : サイズ系の設定は変更しない 2012.08.15
			oParam.LinePitch = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.LineFeedPitch, LibImage.DpiY) : oFont.LineFeedPitch;
			oParam.LineBreakWidth = bIsRenderedDisplayResolution ? Library.DotToPixel(nDpm, oFont.LineFeedCharLength, LibImage.DpiY) : oFont.LineFeedCharLength;
			oParam.LineBreakCharCount = 0;
			oParam.LineBreakChar = string.Empty;
			oParam.LineBreakableChar = string.Empty;//2012.11.02追加

			oParam.IsUseDataAsTags = oText.GetUseDataAsTags();

			oParam.IsDrawGDI = true;
			oParam.GdiLogfont.lfCharSet = (LogFontCharSet)oFont.LFCharSet;
			oParam.GdiLogfont.lfClipPrecision = (FontClipPrecision)oFont.LFClipPrecision;
			oParam.GdiLogfont.lfEscapement = oFont.LFEscapement;
			oParam.GdiLogfont.lfFaceName = oFont.LFFaceName;
			oParam.GdiLogfont.lfHeight = oFont.LFHeight;
			// Only the stored value 1 counts as set; any other value, including other nonzero
			// numbers, is false.
			oParam.GdiLogfont.lfItalic = oFont.LFItalic== 1;
			oParam.GdiLogfont.lfOrientation = oFont.LFOrientation;
			oParam.GdiLogfont.lfOutPrecision = (FontPrecision)oFont.LFOutPrecision;
			oParam.GdiLogfont.lfPitchAndFamily = (FontPitchAndFamily)oFont.LFPitchAndFamily;
			oParam.GdiLogfont.lfQuality = (FontQuality)oFont.LFQuality;
			oParam.GdiLogfont.lfStrikeOut = oFont.LFStrikeOut == 1;
			oParam.GdiLogfont.lfUnderline = oFont.LFUnderline == 1;
			oParam.GdiLogfont.lfWeight = (Win32APIs.GDI32.FontWeight)oFont.LFWeight;
			oParam.GdiLogfont.lfWidth = oFont.LFWidth;
			oParam.GdiCharSet = (LogFontCharSet)oFont.LFCharSet;
			oParam.MLPROCompatible = oFont.IsCompatibility;
			// Passed so the renderer can relate LOGFONT sizes to the printer's resolution and
			// apply the font angle itself.
			oParam.PrinterDeviceDpm = nDpm;
			oParam.FontAngle = oFont.Angle;
		}

		//### [Purpose] : TextプロパティをFontTypeSettings別のものに対応させる 2012.07.18
		public static void SetPrinterFontParameter(Data.Text oText, Printer.Printer oPrinter,
												   Func<bool, Printer.Font, FontFamily> fGetPrinterFontFamily,
												   Func<string> fGetTextData,
												   Func<int> fGetVariableLength,
												   TextDrawingParam oParam, ref string sPitchData) {
			var oFont = oText.FontTypeSettings as PrinterFontSettings;
			var nDpm = oPrinter.PrinterInfo.Device.Dpm;
			bool IsBold = false;
			bool IsProportional = false;
			bool IsVertical = false;

			//### [Purpose] : 機体プリンタのフォント情報を取得する 2012.07.18
			Printer.Font oPrinterFont = null;
			var printerInfo = oPrinter.PrinterInfo;
			var items = printerInfo.Fonts;
			// Takes the first font whose Model equals the setting's FontName; later entries with
			// the same model are ignored.
			foreach(var fontItem in items) {
				if(fontItem.FontBasic.Model == oFont.FontName) {
					oPrinterFont = fontItem;
					break;
				}
			}

			//### [Purpose] : FontFamily,FontMapの設定を行う 2012.07.18
			//機体依存プリンタフォントのためEudcフォントは使用しない
			oParam.IsPrinterFont = true;

			// No matching printer font: every feature flag is turned off, and the default family
			// and size of a fresh CustomTextControl are used.
			if(oPrinterFont == null) {
				//### [Purpose] : MultiByte指定をFontseting最初から取得した時の判定を設定する 2012.11.08
				//見つからなかった場合一番最初のフォントを利用するのでFontData5にしショートカットを回避
				//MapleV5系ではOverrideしているのでV3系不等号調整による効果削減
				oParam.IsMultiBytePrinterFont = false;
				IsBold = false;
				IsProportional = false;
				IsVertical = false;

				var oTextObject = new CustomTextControl();
				oParam.FontFamilySource = oTextObject.FontFamily.Source;
				oParam.Win32FamilyName = string.Empty;
				oParam.FontFamily = new FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyName(oParam.FontFamilySource));
				oParam.FontSize = oTextObject.FontSize;
				oParam.FontWidth = 0;
				oParam.IsFontSizeFixed = false;
				oParam.FontHeightMultiple = 1.0;
				oParam.FontWidthMultiple = 1.0;
			}
			else {
				oParam.IsMultiBytePrinterFont = oPrinterFont.Attribute.MultiByte;//MultiByte指定をFontseting最初から取得した時の判定を設定する　2011.12.12

				bool canBold = printerInfo.CanBold(oPrinterFont.FontBasic.Model, oFont.FontWidth, oFont.FontHeight);
				bool canProportional = printerInfo.CanProportional(oPrinterFont.FontBasic.Model);
				bool canVertical = printerInfo.CanVertical(oPrinterFont.FontBasic.Model);

				// Each feature is used only when the printer supports it for this font and the
				// setting requests it.
				IsBold = canBold && oFont.IsBold;
				IsProportional = canProportional && oFont.IsProportional;
				IsVertical = canVertical && oFont.IsVertical;

				oParam.FontFamilySource = fGetPrinterFontFamily(IsProportional, oPrinterFont).Source;
				oParam.Win32FamilyName = string.Empty;
				oParam.FontFamily = new FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyName(oParam.FontFamilySource));

				if(oPrinterFont.IsOutlineFont) {
					var nValidHeight = Library.DotToPixel(nDpm, oFont.FontOutlineHeight, LibImage.DpiY);
					// Outline width is halved after conversion, and the width is 0 for
					// proportional fonts so glyph advances decide spacing.
					var nValidWidth = Library.DotToPixel(nDpm, oFont.FontOutlineWidth, LibImage.DpiX) / 2;

					//### [Purpose] : Height,Widthの設定を行う 2012.07.19
					//MapleV2では倍率を指定しているので同様の処理を行う
					oParam.FontSize = nValidHeight;
					oParam.FontWidth = IsProportional ? 0 : nValidWidth;

					oParam.FontHeightMultiple = oFont.FontOutlineHeight;
					oParam.FontWidthMultiple = oFont.FontOutlineWidth;

					if(oFont.OutlineShape == EnumOutlineShape.Italic || oFont.OutlineShape == EnumOutlineShape.Reverse_Shade_Italic) {
						oParam.FontStyle = FontStyles.Italic;
					}
					else {
						oParam.FontStyle = FontStyles.Normal;
					}
				}
				else {
					// The base glyph size comes from the printer font's LogFont and is multiplied
					// by the setting's multiples. For example, a height of -24 becomes 24 dots,
					// and with FontHeight 2 the size doubles.
					var nValidHeight = Library.DotToPixel(nDpm, Math.Abs(oPrinterFont.LogFont.Height), LibImage.DpiY);  // 負数がfontによっては見られるため、修正
					var nValidWidth = Library.DotToPixel(nDpm, oPrinterFont.LogFont.Width, LibImage.DpiX);

					//### [Purpose] : Height,Widthの設定を行う 2012.07.19
					//MapleV2では倍率を指定しているので同様の処理を行う
					oParam.FontSize = nValidHeight * oFont.FontHeight;
					oParam.FontWidth = IsProportional ? 0 : nValidWidth * oFont.FontWidth;

					oParam.FontHeightMultiple = oFont.FontHeight;
					oParam.FontWidthMultiple = oFont.FontWidth;

					oParam.FontStyle = FontStyles.Normal;
				}
			}
			// Set true on every path through this method, replacing the false assigned in the
			// not-found branch.
			oParam.IsFontSizeFixed = true;

			//	2013.04.12:GDIによる文字間表示対応
			if(IsBold) {
				oParam.FontWeight = FontWeights.Bold;
			}
			else {
				oParam.FontWeight = FontWeights.Normal;
			}

			oParam.UnderlineSpecified = false;
			oParam.StrikeThroughSpecified = false;
			oParam.IsSideway = IsVertical;
			oParam.IsSharp = false;
			oParam.IsLigature = false;
			oParam.IsRightToLeft = false;
			oParam.IsDpiAwareness = true;
			oParam.GdiCharSet = LogFontCharSet.DEFAULT_CHARSET;

			//### [Purpose] : プロパティの設定を行う 2012.07.06
			//印刷解像度300dpi時の差分に対応(ドット単位の影響)

			//機体依存プリンタフォントのためEudcフォントは使用しない
			if(oFont.CharPitchType == EnumCharPitchType.Fixed) {
				// The fixed pitch in dots is converted to the output unit and then scaled by the
				// width multiple.
				var dSetCharPitch = Library.DotToPixel(nDpm, oFont.FixedPitch, LibImage.DpiX);

				//### [Purpose] : Height,Widthの設定を行う 2012.07.19
				//MapleV2では倍率を指定しているので同様の処理を行う
				oParam.CharPitch = (dSetCharPitch * oFont.FontWidth);
			}
			else {
				//機体依存プリンタフォントのためEudcフォントは使用しない
				int nCharCount = -1;
				if(oFont.IsLineFeed) {
					nCharCount = 0;
				}
				else if(oText.DataType == EnumDataType.Paste) {
					nCharCount = 0;
				}
				else {
					var oEncoding = new MLEncoding(oPrinter.BasicInfo.Codepage);
					string sTextData = fGetTextData();
					int nVariableTextLength = fGetVariableLength();
					int nTextDataLength = LibUI.GetTextObjectDataLength(oText, nVariableTextLength, oEncoding.Encoding);
					// The null check is evaluated first, so a missing font never reaches the
					// padding and pitch calls below.
					if(oPrinterFont == null || oEncoding.Encoding.GetByteCount(sTextData.TrimEnd()) >= nTextDataLength) {
						nCharCount = 0;
					}
					else {
						// The text is padded on the right to the field's byte length in the
						// printer encoding before the proportional pitch is measured.
						sTextData = oEncoding.PadRightB(sTextData, nTextDataLength);
						//****** 2012.10.29：CharPitch都合によるコード修正[開始] ******
						if(oPrinterFont.FontBasic.Type == EnumFontTypes.Outline || oPrinterFont.FontBasic.Type == EnumFontTypes.OutlineKanji) {
							// Outline types pass the outline width into the pitch calculation;
							// other types pass 0 and scale the result by the width multiple
							// afterwards.
							nCharCount = LibUI.GetProportionalPitch(oPrinterFont, sTextData, printerInfo.FontCommand.PitchMax, ref sPitchData, oFont.FontOutlineWidth, oEncoding.Encoding);//2013/08/19
						}
						else {
							nCharCount = LibUI.GetProportionalPitch(oPrinterFont, sTextData, printerInfo.FontCommand.PitchMax, ref sPitchData, 0, oEncoding.Encoding);
							nCharCount *= oFont.FontWidth;
						}
						//****** 2012.10.29：CharPitch都合によるコード修正[終了] ******
					}
				}
				// The pitch is counted in dots and converted once here, whichever branch produced
				// the count.
				oParam.CharPitch = Library.DotToPixel(nDpm, nCharCount, LibImage.DpiX);//2012.10.29 SetProp処理の外で計算
			}
			oParam.IsBreakLine = oFont.IsLineFeed;

			//機体依存プリンタフォントのためEudcフォントは使用しない
			oParam.LinePitch = Library.DotToPixel(nDpm, oFont.LineFeedPitch, LibImage.DpiY);
			// Proportional text breaks lines by width, and fixed text by a character count.
			if(IsProportional) {
				//機体依存プリンタフォントのためEudcフォントは使用しない
				oParam.LineBreakWidth = Library.DotToPixel(nDpm, oFont.LineFeedCharLength, LibImage.DpiY);
			}
			else {
				oParam.LineBreakCharCount = oFont.LineFeedCharNumber;
			}
			oParam.LineBreakChar = oFont.LineFeedString;
			oParam.LineBreakableChar = string.Empty;//2012.11.02追加

			oParam.IsUseDataAsTags = oText.GetUseDataAsTags();
		}

		/// <summary>
		/// The proportional flag picks which of the printer font's two face names backs the WPF
		/// family.
		/// </summary>
		public static FontFamily GetPrinterFontFamilyPrint(bool bIsProportional, Printer.Font oFont) {
			if(bIsProportional) {
				return new FontFamily(oFont.LogFont.FaceNameProportional);
			}
			else {
				return new FontFamily(oFont.LogFont.FaceName);
			}
		}

		/// <summary>
		/// None maps to Solid, as do values not listed. GetBrush creates a pen only when the border
		/// width is positive, which already excludes None.
		/// </summary>
		public static DashStyle ConvertLineStyle(EnumBorderLineType eBorderLineType) {
			DashStyle rtnDashStyle = DashStyles.Solid;
			switch(eBorderLineType) {
				case EnumBorderLineType.None:
					rtnDashStyle = DashStyles.Solid;
					break;

				case EnumBorderLineType.Solid:
					rtnDashStyle = DashStyles.Solid;
					break;

				case EnumBorderLineType.Dot:
					rtnDashStyle = DashStyles.Dot;
					break;

				case EnumBorderLineType.Dash:
					rtnDashStyle = DashStyles.Dash;
					break;

				case EnumBorderLineType.Chain:
					rtnDashStyle = DashStyles.DashDot;
					break;

				case EnumBorderLineType.ChainDouble:
					rtnDashStyle = DashStyles.DashDotDot;
					break;
			}
			return rtnDashStyle;
		}

		/// <summary>
		/// Even maps to Stretch, which GetBrush's placement treats the same as Center; unlisted
		/// values fall back to Top.
		/// </summary>
		public static VerticalAlignment ConvertToVerticalAlignment(EnumAreaVerticalAlignment eAreaVerticalAlignment) {
			VerticalAlignment rtnVerticalAlignment;
			switch(eAreaVerticalAlignment) {
				case EnumAreaVerticalAlignment.Top:
					rtnVerticalAlignment = VerticalAlignment.Top;
					break;

				case EnumAreaVerticalAlignment.Middle:
					rtnVerticalAlignment = VerticalAlignment.Center;
					break;

				case EnumAreaVerticalAlignment.Bottom:
					rtnVerticalAlignment = VerticalAlignment.Bottom;
					break;

				case EnumAreaVerticalAlignment.Even:
					rtnVerticalAlignment = VerticalAlignment.Stretch;
					break;

				default:
					rtnVerticalAlignment = VerticalAlignment.Top;
					break;
			}
			return rtnVerticalAlignment;
		}

		/// <summary>
		/// Crossed mapping for sideways text: a horizontal area alignment becomes a vertical text
		/// alignment, Left to Top and Right to Bottom.
		/// </summary>
		public static VerticalAlignment ConvertToVerticalAlignment(EnumAreaHorizontalAlignment eAreaHorizontalAlignment) {
			VerticalAlignment rtnVerticalAlignment;
			switch(eAreaHorizontalAlignment) {
				case EnumAreaHorizontalAlignment.Left:
					rtnVerticalAlignment = VerticalAlignment.Top;
					break;

				case EnumAreaHorizontalAlignment.Center:
					rtnVerticalAlignment = VerticalAlignment.Center;
					break;

				case EnumAreaHorizontalAlignment.Right:
					rtnVerticalAlignment = VerticalAlignment.Bottom;
					break;

				case EnumAreaHorizontalAlignment.Even:
					rtnVerticalAlignment = VerticalAlignment.Stretch;
					break;

				default:
					rtnVerticalAlignment = VerticalAlignment.Top;
					break;
			}
			return rtnVerticalAlignment;
		}

		public static HorizontalAlignment ConvertToHorizontalAlignment(EnumAreaHorizontalAlignment eAreaHorizontalAlignment) {
			HorizontalAlignment rtnHorizontalAlignment;
			switch(eAreaHorizontalAlignment) {
				case EnumAreaHorizontalAlignment.Left:
					rtnHorizontalAlignment = HorizontalAlignment.Left;
					break;

				case EnumAreaHorizontalAlignment.Center:
					rtnHorizontalAlignment = HorizontalAlignment.Center;
					break;

				case EnumAreaHorizontalAlignment.Right:
					rtnHorizontalAlignment = HorizontalAlignment.Right;
					break;

				case EnumAreaHorizontalAlignment.Even:
					rtnHorizontalAlignment = HorizontalAlignment.Stretch;
					break;

				default:
					rtnHorizontalAlignment = HorizontalAlignment.Left;
					break;
			}
			return rtnHorizontalAlignment;
		}

		/// <summary>
		/// Crossed mapping for sideways text: Top becomes Left and Bottom becomes Right, matching
		/// the rotated axis.
		/// </summary>
		public static HorizontalAlignment ConvertToHorizontalAlignment(EnumAreaVerticalAlignment eAreaVerticalAlignment) {
			HorizontalAlignment rtnHorizontalAlignment;
			switch(eAreaVerticalAlignment) {
				case EnumAreaVerticalAlignment.Top:
					rtnHorizontalAlignment = HorizontalAlignment.Left;
					break;

				case EnumAreaVerticalAlignment.Middle:
					rtnHorizontalAlignment = HorizontalAlignment.Center;
					break;

				case EnumAreaVerticalAlignment.Bottom:
					rtnHorizontalAlignment = HorizontalAlignment.Right;
					break;

				case EnumAreaVerticalAlignment.Even:
					rtnHorizontalAlignment = HorizontalAlignment.Stretch;
					break;

				default:
					rtnHorizontalAlignment = HorizontalAlignment.Left;
					break;
			}
			return rtnHorizontalAlignment;
		}
	};
}
