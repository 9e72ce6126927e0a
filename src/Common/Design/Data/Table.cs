/*
 * Models a table shape on the label: an outer frame, inner horizontal and vertical rules, and
 * merged cells, all measured in dots from the table's top-left. Rule positions come from explicit
 * lists, or from even spacing where a list has no entry. Merge flags live in flat row-major bool
 * arrays. The location and thickness helpers and GetLineSegments combine these into line segments
 * that skip merged cell boundaries. Those segments feed both the on-screen rectangles in pixels
 * and the printer rectangles in dots. GetPrintingMode chooses between printer line commands and a
 * rendered graphic.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 表（大きさ・位置は [dot]、行・列の番号は 1 から）
	/// </summary>
	[Serializable]
	public class Table : DesignObject
	{
		#region フィールド

		private int m_nWidth;
		private int m_nHeight;
		private int m_nRowCount = 1;
		private int m_nColumnCount = 1;
		private int m_nBorderThickness = 1;
		private int m_nCornerRadius;
		private int m_nHorizontalLineThickness = 1;
		private int m_nVerticalLineThickness = 1;
		private bool m_bHasVerticalLocation;
		private bool m_bHasHorizontalLocation;
		/// <summary>
		/// There is one entry per inner horizontal rule, that is, RowCount − 1. An index with no
		/// entry falls back to an even position in GetLocation, so a short list still works.
		/// </summary>
		private List<int> m_oVerticalLocation = new List<int>();
		private List<int> m_oHorizontalLocation = new List<int>();
		/// <summary>
		/// Merge flags start as one false cell, matching the default 1 × 1 table. They grow to
		/// RowCount × ColumnCount when LowerCombineUpdateBegin or RightCombineUpdateBegin runs.
		/// </summary>
		private bool[] m_oLowerCombin = new bool[1];
		private bool[] m_oRightCombine = new bool[1];
		/// <summary>
		/// Both colour settings start null, and GetPrintingMode treats a null background as none.
		/// </summary>
		private ObjectColorSettings m_oLineColor;
		private ObjectColorSettings m_oBackGroundColor;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Table()
			: base(EnumObjectType.Table)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>幅[dot]</summary>
		public int Width
		{
			get { return m_nWidth; }
			set
			{
				if (value != m_nWidth)
				{
					m_nWidth = value;
					NotifyPropertyChanged("Width");
					// Width, height, frame thickness and corner radius all feed GetPrintingMode,
					// so a change to any of them also signals PrintingMode.
					NotifyPropertyChanged("PrintingMode");
					// base is used so the stored area size is updated directly, instead of going
					// back through this class's overrides, which forward to Width and Height.
					base.AreaShapeWidth = m_nWidth;
					base.AreaShapeHeight = m_nHeight;
				}
			}
		}

		/// <summary>高さ[dot]</summary>
		public int Height
		{
			get { return m_nHeight; }
			set
			{
				if (value != m_nHeight)
				{
					m_nHeight = value;
					NotifyPropertyChanged("Height");
					NotifyPropertyChanged("PrintingMode");
					base.AreaShapeWidth = m_nWidth;
					base.AreaShapeHeight = m_nHeight;
				}
			}
		}

		/// <summary>行数</summary>
		public int RowCount
		{
			get { return m_nRowCount; }
			set
			{
				if (value != m_nRowCount)
				{
					m_nRowCount = value;
					NotifyPropertyChanged("RowCount");
				}
			}
		}

		/// <summary>列数</summary>
		public int ColumnCount
		{
			get { return m_nColumnCount; }
			set
			{
				if (value != m_nColumnCount)
				{
					m_nColumnCount = value;
					NotifyPropertyChanged("ColumnCount");
				}
			}
		}

		/// <summary>枠の線の太さ[dot]</summary>
		public int BorderThickness
		{
			get { return m_nBorderThickness; }
			set
			{
				if (value != m_nBorderThickness)
				{
					m_nBorderThickness = value;
					NotifyPropertyChanged("BorderThickness");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>枠の角の丸みの半径[dot]</summary>
		public int CornerRadius
		{
			get { return m_nCornerRadius; }
			set
			{
				if (value != m_nCornerRadius)
				{
					m_nCornerRadius = value;
					NotifyPropertyChanged("CornerRadius");
					NotifyPropertyChanged("PrintingMode");
				}
			}
		}

		/// <summary>横罫線の太さ[dot]</summary>
		public int HorizontalLineThickness
		{
			get { return m_nHorizontalLineThickness; }
			set
			{
				if (value != m_nHorizontalLineThickness)
				{
					m_nHorizontalLineThickness = value;
					NotifyPropertyChanged("HorizontalLineThickness");
				}
			}
		}

		/// <summary>縦罫線の太さ[dot]</summary>
		public int VerticalLineThickness
		{
			get { return m_nVerticalLineThickness; }
			set
			{
				if (value != m_nVerticalLineThickness)
				{
					m_nVerticalLineThickness = value;
					NotifyPropertyChanged("VerticalLineThickness");
				}
			}
		}

		/// <summary>横罫線の位置を指定しているか（指定しない場合は均等）</summary>
		public bool HasVerticalLocation
		{
			get { return m_bHasVerticalLocation; }
			set
			{
				if (value != m_bHasVerticalLocation)
				{
					m_bHasVerticalLocation = value;
					NotifyPropertyChanged("HasVerticalLocation");
				}
			}
		}

		/// <summary>縦罫線の位置を指定しているか（指定しない場合は均等）</summary>
		public bool HasHorizontalLocation
		{
			get { return m_bHasHorizontalLocation; }
			set
			{
				if (value != m_bHasHorizontalLocation)
				{
					m_bHasHorizontalLocation = value;
					NotifyPropertyChanged("HasHorizontalLocation");
				}
			}
		}

		/// <summary>横罫線の縦の位置[dot]（行数 - 1 個）</summary>
		public List<int> VerticalLocation
		{
			get { return m_oVerticalLocation; }
			set
			{
				// Lists compare by reference, so edits made inside the current list raise nothing
				// here; VerticalLocationUpdateEnd sends the notification for in-place edits.
				if (value != m_oVerticalLocation)
				{
					m_oVerticalLocation = value;
					NotifyPropertyChanged("VerticalLocation");
				}
			}
		}

		/// <summary>縦罫線の横の位置[dot]（列数 - 1 個）</summary>
		public List<int> HorizontalLocation
		{
			get { return m_oHorizontalLocation; }
			set
			{
				if (value != m_oHorizontalLocation)
				{
					m_oHorizontalLocation = value;
					NotifyPropertyChanged("HorizontalLocation");
				}
			}
		}

		/// <summary>セルが下のセルと結合しているか（行 × 列数 + 列）</summary>
		public bool[] LowerCombin
		{
			get { return m_oLowerCombin; }
			set
			{
				if (value != m_oLowerCombin)
				{
					m_oLowerCombin = value;
					NotifyPropertyChanged("LowerCombin");
				}
			}
		}

		/// <summary>セルが右のセルと結合しているか（行 × 列数 + 列）</summary>
		public bool[] RightCombine
		{
			get { return m_oRightCombine; }
			set
			{
				if (value != m_oRightCombine)
				{
					m_oRightCombine = value;
					NotifyPropertyChanged("RightCombine");
				}
			}
		}

		/// <summary>線の色</summary>
		public ObjectColorSettings LineColor
		{
			get { return m_oLineColor; }
			set
			{
				if (value != m_oLineColor)
				{
					m_oLineColor = value;
					NotifyPropertyChanged("LineColor");
				}
			}
		}

		/// <summary>背景の色</summary>
		public ObjectColorSettings BackGroundColor
		{
			get { return m_oBackGroundColor; }
			set
			{
				if (value != m_oBackGroundColor)
				{
					m_oBackGroundColor = value;
					NotifyPropertyChanged("BackGroundColor");
				}
			}
		}


		/// <summary>
		/// 座標の編集が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanEditPos
		{
			get { return true; }
		}

		/// <summary>
		/// 領域の幅（幅と同じ）
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeWidth
		{
			get { return base.AreaShapeWidth; }
			// Setting the area width is routed through Width, so the field, the notifications and
			// the base area size stay in step.
			set { Width = value; }
		}

		/// <summary>
		/// 領域の高さ（高さと同じ）
		/// </summary>
		[XmlIgnore]
		public override int AreaShapeHeight
		{
			get { return base.AreaShapeHeight; }
			set { Height = value; }
		}

		/// <summary>
		/// 領域の大きさ（幅と高さと同じ）
		/// </summary>
		[XmlIgnore]
		public override IntSize AreaShapeSize
		{
			get { return base.AreaShapeSize; }
			set { Width = value.Width; Height = value.Height; }
		}

		/// <summary>
		/// 領域（位置と、幅・高さ）
		/// </summary>
		[XmlIgnore]
		public override IntRect AreaShapeRect
		{
			get { return base.AreaShapeRect; }
			// Location is applied before the size, and the size goes through Width and Height like
			// the other area setters.
			set { Location = value.Location; Width = value.Width; Height = value.Height; }
		}

		/// <summary>
		/// コンパクト設定が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanCompactSetting
		{
			get { return true; }
		}

		/// <summary>
		/// 基本設定が可能か
		/// </summary>
		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get { return true; }
		}

		/// <summary>
		/// 帳票マスク（フォームオーバーレイ）に配置できるか（常に印字する場合のみ）
		/// </summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			// Only tables that are printed unconditionally may be placed on the form overlay.
			get { return this.PrintMode == EnumPrintMode.Print; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（参照型の設定も複製します）。
		/// </summary>
		public override object Clone()
		{
			// Table fields are copied onto the base copy directly, so no notifications fire while
			// it is built.
			Table oClone = (Table)base.Clone();
			oClone.m_nWidth = this.m_nWidth;
			oClone.m_nHeight = this.m_nHeight;
			oClone.m_nRowCount = this.m_nRowCount;
			oClone.m_nColumnCount = this.m_nColumnCount;
			oClone.m_nBorderThickness = this.m_nBorderThickness;
			oClone.m_nCornerRadius = this.m_nCornerRadius;
			oClone.m_nHorizontalLineThickness = this.m_nHorizontalLineThickness;
			oClone.m_nVerticalLineThickness = this.m_nVerticalLineThickness;
			oClone.m_bHasVerticalLocation = this.m_bHasVerticalLocation;
			oClone.m_bHasHorizontalLocation = this.m_bHasHorizontalLocation;
			// Arrays, colour settings and location lists are each duplicated, so the copy can be
			// edited without changing this table. bool and int elements need no deeper copy.
			oClone.m_oLowerCombin = this.m_oLowerCombin != null ? this.m_oLowerCombin.Clone() as bool[] : null;
			oClone.m_oRightCombine = this.m_oRightCombine != null ? this.m_oRightCombine.Clone() as bool[] : null;
			oClone.m_oLineColor = this.m_oLineColor != null ? this.m_oLineColor.Clone() as ObjectColorSettings : null;
			oClone.m_oBackGroundColor = this.m_oBackGroundColor != null ? this.m_oBackGroundColor.Clone() as ObjectColorSettings : null;
			oClone.m_oVerticalLocation = new List<int>(this.VerticalLocation);
			oClone.m_oHorizontalLocation = new List<int>(this.HorizontalLocation);
			return oClone;
		}

		/// <summary>
		/// 横罫線を均等な位置にします。
		/// </summary>
		public void CalcVerticalLocation()
		{
			// CalcLocation gives RowCount − 1 evenly spaced positions: height 100 with 4 rows
			// gives 25, 50 and 75, and one row gives an empty list. The field is replaced rather
			// than edited, and then the change is announced.
			m_oVerticalLocation = CalcLocation(Height, RowCount);
			NotifyPropertyChanged("VerticalLocation");
		}

		/// <summary>
		/// 縦罫線を均等な位置にします。
		/// </summary>
		public void CalcHorizontalLocation()
		{
			m_oHorizontalLocation = CalcLocation(Width, ColumnCount);
			NotifyPropertyChanged("HorizontalLocation");
		}

		/// <summary>横罫線の位置の変更を始めます。</summary>
		public void VerticalLocationUpdateBegin() { }

		/// <summary>横罫線の位置の変更を終え、変更を通知します。</summary>
		public void VerticalLocationUpdateEnd() { NotifyPropertyChanged("VerticalLocation"); }

		/// <summary>縦罫線の位置の変更を始めます。</summary>
		public void HorizontalLocationUpdateBegin() { }

		/// <summary>縦罫線の位置の変更を終え、変更を通知します。</summary>
		public void HorizontalLocationUpdateEnd() { NotifyPropertyChanged("HorizontalLocation"); }

		/// <summary>下のセルとの結合の変更を始めます（結合の配列を行数 × 列数にします）。</summary>
		public void LowerCombineUpdateBegin() { m_oLowerCombin = Resize(m_oLowerCombin); }

		/// <summary>下のセルとの結合の変更を終え、変更を通知します。</summary>
		public void LowerCombineUpdateEnd() { NotifyPropertyChanged("LowerCombin"); }

		/// <summary>右のセルとの結合の変更を始めます（結合の配列を行数 × 列数にします）。</summary>
		public void RightCombineUpdateBegin() { m_oRightCombine = Resize(m_oRightCombine); }

		/// <summary>右のセルとの結合の変更を終え、変更を通知します。</summary>
		public void RightCombineUpdateEnd() { NotifyPropertyChanged("RightCombine"); }

		/// <summary>
		/// セルが下のセルと結合しているかを取得します。
		/// </summary>
		/// <param name="nRow">行（1 から）</param>
		/// <param name="nColumn">列（1 から）</param>
		public bool GetLowerCombine(int nRow, int nColumn)
		{
			return GetCombine(m_oLowerCombin, nRow, nColumn);
		}

		/// <summary>
		/// セルが右のセルと結合しているかを取得します。
		/// </summary>
		/// <param name="nRow">行（1 から）</param>
		/// <param name="nColumn">列（1 から）</param>
		public bool GetRightCombine(int nRow, int nColumn)
		{
			return GetCombine(m_oRightCombine, nRow, nColumn);
		}

		/// <summary>行の上端の位置[dot]（1 行目は 0）</summary>
		public int GetTopLocation(int nRow)
		{
			// Row r's top edge is the rule after row r − 1, stored at index r − 2. For example,
			// row 3 reads VerticalLocation[1], or Height × 2 / RowCount when that entry is absent.
			return (nRow <= 1) ? 0 : GetLocation(VerticalLocation, nRow - 2, Height, RowCount);
		}

		/// <summary>行の下端の位置[dot]（最後の行は高さ）</summary>
		public int GetBottomLocation(int nRow)
		{
			// Row r's bottom edge is rule index r − 1. The last row, or any larger number, ends at
			// Height without reading the list.
			return (nRow >= RowCount) ? Height : GetLocation(VerticalLocation, nRow - 1, Height, RowCount);
		}

		/// <summary>列の左端の位置[dot]（1 列目は 0）</summary>
		public int GetLeftLocation(int nColumn)
		{
			return (nColumn <= 1) ? 0 : GetLocation(HorizontalLocation, nColumn - 2, Width, ColumnCount);
		}

		/// <summary>列の右端の位置[dot]（最後の列は幅）</summary>
		public int GetRightLocation(int nColumn)
		{
			return (nColumn >= ColumnCount) ? Width : GetLocation(HorizontalLocation, nColumn - 1, Width, ColumnCount);
		}

		/// <summary>行の上の線の太さ[dot]（1 行目は枠）</summary>
		public int GetTopBorderThickness(int nRow)
		{
			// Only the outermost row and column edges use the frame thickness; every inner edge
			// uses the rule thickness.
			return (nRow <= 1) ? BorderThickness : HorizontalLineThickness;
		}

		/// <summary>行の下の線の太さ[dot]（最後の行は枠）</summary>
		public int GetBottomBorderThickness(int nRow)
		{
			return (nRow >= RowCount) ? BorderThickness : HorizontalLineThickness;
		}

		/// <summary>列の左の線の太さ[dot]（1 列目は枠）</summary>
		public int GetLeftBorderThickness(int nColumn)
		{
			return (nColumn <= 1) ? BorderThickness : VerticalLineThickness;
		}

		/// <summary>列の右の線の太さ[dot]（最後の列は枠）</summary>
		public int GetRightBorderThickness(int nColumn)
		{
			return (nColumn >= ColumnCount) ? BorderThickness : VerticalLineThickness;
		}

		/// <summary>
		/// 横罫線を、下のセルと結合していない列ごとにつないだ矩形[pixel]で取得します。
		/// Y は線の中心、高さは線の太さ。
		/// </summary>
		/// <param name="oPixelSize">表の大きさ[pixel]</param>
		/// <param name="fGetPixel">縦の位置と太さをピクセルにする関数</param>
		/// <param name="fGetPixelX">横の位置をピクセルにする関数</param>
		public List<Rect> GetHorizontalLinesRect(Size oPixelSize, Func<int, double> fGetPixel, Func<int, double> fGetPixelX)
		{
			List<Rect> oRects = new List<Rect>();
			// Thickness is converted once. Each segment's two ends are converted separately, so
			// the pixel length is the difference of the converted ends rather than a converted
			// length.
			double nThickness = fGetPixel(HorizontalLineThickness);
			foreach (IntRect oLine in GetLineSegments(true))
			{
				double nLeft = fGetPixelX(oLine.X);
				// Y stays at the rule's centre position; the rectangle is not shifted by half its
				// thickness here.
				oRects.Add(new Rect(nLeft, fGetPixel(oLine.Y), fGetPixelX(oLine.X + oLine.Width) - nLeft, nThickness));
			}
			return oRects;
		}

		/// <summary>
		/// 縦罫線を、右のセルと結合していない行ごとにつないだ矩形[pixel]で取得します。
		/// X は線の中心、幅は線の太さ。
		/// </summary>
		/// <param name="oPixelSize">表の大きさ[pixel]</param>
		/// <param name="fGetPixel">横の位置と太さをピクセルにする関数</param>
		/// <param name="fGetPixelY">縦の位置をピクセルにする関数</param>
		public List<Rect> GetVerticalLinesRect(Size oPixelSize, Func<int, double> fGetPixel, Func<int, double> fGetPixelY)
		{
			List<Rect> oRects = new List<Rect>();
			double nThickness = fGetPixel(VerticalLineThickness);
			foreach (IntRect oLine in GetLineSegments(false))
			{
				double nTop = fGetPixelY(oLine.Y);
				// This mirrors the horizontal case with the axes swapped: X is the centre,
				// nThickness is the width, and the height spans the converted top and bottom ends.
				oRects.Add(new Rect(fGetPixel(oLine.X), nTop, nThickness, fGetPixelY(oLine.Y + oLine.Height) - nTop));
			}
			return oRects;
		}

		/// <summary>
		/// 印字コマンド用に、枠と罫線を用紙上の矩形[dot]に分けます。
		/// </summary>
		/// <param name="oFrameRect">枠（四角形の枠と同じ分け方）</param>
		/// <param name="oVerticalLineRect">縦罫線（幅が太さ、高さが長さ）</param>
		/// <param name="oHorizontalLineRect">横罫線（高さが太さ、幅が長さ）</param>
		/// <returns>枠の形</returns>
		public RoundRectType GetTableRects(out IntRect[] oFrameRect, out IntRect[] oVerticalLineRect, out IntRect[] oHorizontalLineRect)
		{
			List<IntRect> oVertical = new List<IntRect>();
			foreach (IntRect oLine in GetLineSegments(false))
			{
				// Segments move from table coordinates to sheet coordinates by adding X and Y.
				// They are also shifted by half the thickness so the rule is centred on its
				// position; thickness 3 shifts by 1 because of integer division.
				oVertical.Add(new IntRect(X + oLine.X - VerticalLineThickness / 2, Y + oLine.Y, VerticalLineThickness, oLine.Height));
			}
			List<IntRect> oHorizontal = new List<IntRect>();
			foreach (IntRect oLine in GetLineSegments(true))
			{
				// Horizontal rules get the same treatment vertically: their Y is pulled up by
				// HorizontalLineThickness / 2, and their height is the thickness.
				oHorizontal.Add(new IntRect(X + oLine.X, Y + oLine.Y - HorizontalLineThickness / 2, oLine.Width, HorizontalLineThickness));
			}
			oVerticalLineRect = oVertical.ToArray();
			oHorizontalLineRect = oHorizontal.ToArray();

			// The frame is split as a rectangle's frame with the same size, radius and thickness.
			Rectangle oFrame = new Rectangle { X = X, Y = Y, Width = Width, Height = Height, CornerRadius = CornerRadius, BorderThicknessH = BorderThickness };
			// The temporary Rectangle exists only for this split. Its out array becomes
			// oFrameRect, and its return value becomes the frame's shape type.
			return oFrame.GetRectangleRects(out oFrameRect);
		}

		/// <summary>
		/// 枠と罫線がプリンタの線・円弧コマンドで描ける場合は印字色に応じて、それ以外はグラフィックで印字します。
		/// </summary>
		public override EnumPrintingMode GetPrintingMode(PrinterInfo oPrinterInfo)
		{
			// Any background colour with non-zero alpha forces Graphic, whatever the line checks
			// would say.
			bool bBackground = BackGroundColor != null && BackGroundColor.PrintColor.A != 0;
			// Each check asks whether the printer's command ranges cover one part: the frame's
			// sides, the corner arcs when the corners are rounded, and the inner rules only when
			// there is more than one row or column. All of them must pass to use the print-colour
			// mode.
			if (!bBackground &&
				oPrinterInfo.LineCommand.InRectangle(Height, BorderThickness, Width, BorderThickness) &&
				(CornerRadius == 0 || oPrinterInfo.ArcCommand.InBounds(CornerRadius, BorderThickness)) &&
				(RowCount <= 1 || oPrinterInfo.LineCommand.InHorizontal(Width, HorizontalLineThickness)) &&
				(ColumnCount <= 1 || oPrinterInfo.LineCommand.InVertical(Height, VerticalLineThickness)))
			{
				return GetPrintingModeByPrintColor();
			}
			return EnumPrintingMode.Graphic;
		}

		/// <summary>
		/// グラフィック印字用に表を描画したデータを取得します。
		/// </summary>
		public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
		{
			System.Windows.Media.Geometry oGeometry;
			// Dots are passed through as pixels unchanged, so the brush is drawn at one pixel per
			// dot at the table's Width × Height size.
			Func<int, double> f = (v) => { return v; };
			// GetOnColor supplies the line colour and opaque white the other colour. The brush is
			// then rasterised with half-tone conversion at Width × Height.
			Brush oBrush = TableShapeContent.GetBrush(this, new Size(Width, Height), GetOnColor(), Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF),
				f, f, f, null, null, true, out oGeometry, EnumDeviceType.TelriviaPrinter);
			return CreateGraphicDataCore(oBrush, EnumConvertMethod.HalfTone, bDebugSaveFile, Width, Height, out nPixelWidth, out nPixelHeight);
		}

		/// <summary>
		/// 大きさ・太さ・罫線の位置[dot] を変更後の解像度の値にします。
		/// </summary>
		public override void ExchangeDpm(double nOldDpm, double nNewDpm, PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
		{
			// The base class converts the inherited values first. Each dimension then goes through
			// its setter, so Width and Height also refresh the base area size.
			base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);
			Width = Library.ExchangeDpm(Width, nOldDpm, nNewDpm);
			Height = Library.ExchangeDpm(Height, nOldDpm, nNewDpm);
			BorderThickness = Library.ExchangeDpm(BorderThickness, nOldDpm, nNewDpm);
			CornerRadius = Library.ExchangeDpm(CornerRadius, nOldDpm, nNewDpm);
			HorizontalLineThickness = Library.ExchangeDpm(HorizontalLineThickness, nOldDpm, nNewDpm);
			VerticalLineThickness = Library.ExchangeDpm(VerticalLineThickness, nOldDpm, nNewDpm);
			// The location lists are rebuilt element by element and assigned to the fields
			// directly, so no VerticalLocation or HorizontalLocation notification is raised here.
			m_oVerticalLocation = m_oVerticalLocation.Select(n => Library.ExchangeDpm(n, nOldDpm, nNewDpm)).ToList();
			m_oHorizontalLocation = m_oHorizontalLocation.Select(n => Library.ExchangeDpm(n, nOldDpm, nNewDpm)).ToList();
		}

		/// <summary>
		/// 罫線を、結合していないセルの境界ごとにつないだ線分[dot]（表の左上が原点）で取得します。
		/// 横罫線は Y が線の中心で幅が長さ、縦罫線は X が線の中心で高さが長さ。
		/// </summary>
		/// <param name="bHorizontal">横罫線か</param>
		private List<IntRect> GetLineSegments(bool bHorizontal)
		{
			List<IntRect> oLines = new List<IntRect>();
			// A table with n rows has n − 1 inner horizontal rules, each crossing ColumnCount
			// cells; vertical rules are the transpose.
			int nLineCount = bHorizontal ? RowCount - 1 : ColumnCount - 1;
			int nCellCount = bHorizontal ? ColumnCount : RowCount;
			for (int nLine = 1; nLine <= nLineCount; nLine++)
			{
				// Inner rule k sits at the bottom of row k (or the right of column k), which is
				// the same position as the top of the next row or the left of the next column.
				int nPosition = bHorizontal ? GetBottomLocation(nLine) : GetRightLocation(nLine);
				int nStart = -1;
				// The loop runs one step past the last cell. That extra step has bDraw false and
				// closes any run still open at the end of the rule.
				for (int nCell = 1; nCell <= nCellCount + 1; nCell++)
				{
					// A cell adds to the rule unless it is merged across it: merged downward for
					// horizontal rules, merged rightward for vertical ones, with row and column
					// swapped in the call.
					bool bDraw = nCell <= nCellCount &&
						!(bHorizontal ? GetLowerCombine(nLine, nCell) : GetRightCombine(nCell, nLine));
					if (bDraw && nStart < 0)
					{
						nStart = bHorizontal ? GetLeftLocation(nCell) : GetTopLocation(nCell);
					}
					else if (!bDraw && nStart >= 0)
					{
						// The run ends at the far edge of the last drawn cell. Example: 3 columns,
						// width 90, even spacing, and only column 2 merged downward give segments
						// 0–30 and 60–90.
						int nEnd = bHorizontal ? GetRightLocation(nCell - 1) : GetBottomLocation(nCell - 1);
						// The length goes into Width or Height, the other size is 0, and callers
						// supply the thickness.
						oLines.Add(bHorizontal ? new IntRect(nStart, nPosition, nEnd - nStart, 0) : new IntRect(nPosition, nStart, 0, nEnd - nStart));
						nStart = -1;
					}
				}
			}
			return oLines;
		}

		/// <summary>
		/// 位置の一覧から罫線の位置を取得します（一覧にない場合は均等な位置）。
		/// </summary>
		private static int GetLocation(List<int> oLocation, int nIndex, int nLength, int nCount)
		{
			if (oLocation != null && nIndex >= 0 && nIndex < oLocation.Count)
			{
				return oLocation[nIndex];
			}
			// The fallback is even spacing: length 100, count 3 and index 1 give 100 × 2 / 3 = 66.
			// Math.Max stops a zero count from causing a division by zero.
			return nLength * (nIndex + 1) / Math.Max(nCount, 1);
		}

		/// <summary>
		/// 長さを個数で均等に分ける位置を取得します。
		/// </summary>
		private static List<int> CalcLocation(int nLength, int nCount)
		{
			List<int> oLocation = new List<int>();
			for (int i = 1; i < nCount; i++)
			{
				// Multiplying before dividing keeps the integer truncation to one step: 100 split
				// into 3 parts gives 33 and 66.
				oLocation.Add(nLength * i / nCount);
			}
			return oLocation;
		}

		/// <summary>
		/// 結合の配列からセルの値を取得します（配列にない場合は結合していない）。
		/// </summary>
		private bool GetCombine(bool[] oCombine, int nRow, int nColumn)
		{
			// This is a flat row-major index: with 3 columns, row 2 column 1 is (2 − 1) × 3 + 0 =
			// 3. A null array or an out-of-range index reads as not merged.
			int nIndex = (nRow - 1) * ColumnCount + (nColumn - 1);
			return oCombine != null && nIndex >= 0 && nIndex < oCombine.Length && oCombine[nIndex];
		}

		/// <summary>
		/// 結合の配列を行数 × 列数の長さにします（既存の値は残します）。
		/// </summary>
		private bool[] Resize(bool[] oCombine)
		{
			// A null array starts empty, so the result is always a non-null array.
			bool[] oResult = oCombine ?? new bool[0];
			// At least one slot is kept even when the row or column count is 0.
			int nLength = Math.Max(RowCount * ColumnCount, 1);
			if (oResult.Length != nLength)
			{
				// Array.Resize assigns a new array to the local and leaves the original instance
				// untouched. Existing flags keep their flat index, and new slots are false.
				Array.Resize(ref oResult, nLength);
			}
			return oResult;
		}

		#endregion
	}
}
