/*
 * Draws a table shape as a WPF DrawingGroup (background, rounded frame, ruled lines and a clip
 * geometry) and lets the user drag a ruled line or drag-select a block of cells on top of it. Show
 * turns the table into DrawGroup and Clip through the static GetBrush, which also appends the
 * moving-line and selection overlays supplied as callbacks. OnRender then paints pen-less fills
 * first and stroked drawings under an opacity taken from the on color. Line dragging runs
 * MoveLineBegin, MoveLine and then MoveCommit or MoveRollBack, sharing the m_nMoving fields and
 * m_oMovingLine, and MoveCommit writes the new position back into the shape's table data in dots.
 * Cell selection keeps 1-based start and end row/column fields, where 0 means unset, and feeds
 * CanSelectedCellCombine, CanSelectedCellSplit, CombineCell and SplitCell, which set or clear the
 * table's lower and right combine flags.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// Holds one table's editing state. m_oShape is assigned only by Show(TableShape, ...), and the
	/// hit-test, move and selection methods take their pixel conversions from it, so Show must have
	/// run before them.
	/// </summary>
	public class TableShapeContent : ShapeContentBase
	{
		#region <<< PRIVATE FIELD >>>

		/// <summary>対象テーブル<summary>
		private TableShape m_oShape = null;

		/// <summary>移動中の線の添字<summary>
		private int m_nMovingChildIndex = -1;

		/// <summary>横線移動中かどうかフラグ</summary>
		private bool m_bMovingHorizontalLine = false;

		/// <summary>移動中の線<summary>
		private Rect m_oMovingLine = new Rect();

		/// <summary>移動中の線の位置番号<summary>
		private int m_nMovingLocationNumber = 0;

		/// <summary>選択開始セル行<summary>
		private int m_nSelectStartRow = 0;

		/// <summary>選択開始セル列<summary>
		private int m_nSelectStartCol = 0;

		/// <summary>選択終了セル行<summary>
		private int m_nSelectEndRow = 0;

		/// <summary>選択終了セル列<summary>
		private int m_nSelectEndCol = 0;

		/// <summary>このテーブルの表示状態の透明度</summary>
		private double m_nShowOpacity = 0x00;

		/// <summary>選択色<summary>
		private Brush m_oSelectedBrush = new SolidColorBrush(Color.FromArgb(128, TableShape.Const.SelectedColor.R, TableShape.Const.SelectedColor.G, TableShape.Const.SelectedColor.B));

		#endregion <<< PRIVATE FIELD >>>

		#region <<< PUBLIC MODEL METHOD >>>
		/// <summary>
		/// 選択領域をセル結合できるかチェックする
		/// </summary>
		/// <returns></returns>
		public bool CanSelectedCellCombine(Design.Data.Table oTable)
		{
			// 戻り値
			bool bRet = false;

			// 選択領域を取得する
			int nTopRow, nBottomRow, nLeftCol, nRightCol;
			// GetSelectedArea orders start and end so that top ≤ bottom and left ≤ right. With no
			// selection all four are 0, both spans are 0, and the next check returns false.
			this.GetSelectedArea(out nTopRow, out nBottomRow, out nLeftCol, out nRightCol);

			// 単一セル選択処理
			if (nBottomRow - nTopRow < 1 && nRightCol - nLeftCol < 1)
				return bRet;

			// 選択領域は結合されていないか？
			for (int nRow = nTopRow - 1; nRow < nBottomRow; nRow++)
			{
				// Loop indices are 0-based while the table getters take 1-based rows and columns,
				// hence the +1 in each call. Only boundaries inside the selection are tested: the
				// lower boundary of every selected row except the last, and the right boundary of
				// every selected column except the last, and never past the table's last row or
				// column.
				for (int nCol = nLeftCol - 1; nCol < nRightCol; nCol++)
				{
					// 下側結合チェック
					if (nRow < nBottomRow - 1 && nRow < oTable.RowCount - 1)
					{
						// One interior lower boundary that is not yet combined is enough to make
						// combining meaningful. For example, with rows 1–2 of column 1 selected,
						// only GetLowerCombine(1, 1) is tested.
						if (!oTable.GetLowerCombine(nRow + 1, nCol + 1))
						{
							bRet = true;
							// This break leaves only the column loop; the bRet check after it ends
							// the row loop too.
							break;
						}
					}

					// 右側結合チェック
					if (nCol < nRightCol - 1 && nCol < oTable.ColumnCount - 1)
					{
						if (!oTable.GetRightCombine(nRow + 1, nCol + 1))
						{
							bRet = true;
							break;
						}
					}
				}

				// ループから抜ける
				if (bRet)
					break;
			}

			// True when at least one interior boundary of the area is still separate.
			return bRet;
		}

		/// <summary>
		/// 選択領域をセル分割できるか？
		/// </summary>
		/// <param name="oTable"></param>
		/// <returns></returns>
		public bool CanSelectedCellSplit(Design.Data.Table oTable)
		{
			// 戻り値
			bool bRet = false;

			// 選択領域を取得する
			int nTopRow, nBottomRow, nLeftCol, nRightCol;
			// Uses the same area normalisation and single-cell exit as CanSelectedCellCombine. The
			// loop differs only in looking for a boundary that is already combined.
			this.GetSelectedArea(out nTopRow, out nBottomRow, out nLeftCol, out nRightCol);

			// 単一セル選択処理
			if (nBottomRow - nTopRow < 1 && nRightCol - nLeftCol < 1)
				return bRet;

			// 選択領域の結合データをすべてOFFにするかどうか
			for (int nRow = nTopRow - 1; nRow < nBottomRow; nRow++)
			{
				for (int nCol = nLeftCol - 1; nCol < nRightCol; nCol++)
				{
					// 下側結合チェック
					if (nRow < nBottomRow - 1 && nRow < oTable.RowCount - 1)
					{
						// One combined interior boundary in the area means there is something to
						// split, so the scan stops at the first hit.
						if (oTable.GetLowerCombine(nRow + 1, nCol + 1))
						{
							bRet = true;
							break;
						}
					}

					// 右側結合チェック
					if (nCol < nRightCol - 1 && nCol < oTable.ColumnCount - 1)
					{
						if (oTable.GetRightCombine(nRow + 1, nCol + 1))
						{
							bRet = true;
							break;
						}
					}
				}

				if (bRet)
					break;
			}

			// False for a single cell, for no selection, or for an area with no combined interior
			// boundary.
			return bRet;
		}

		/// <summary>
		/// 描画を行う
		/// </summary>
		/// <param name="oShape">対象テーブル</param>
		/// <param name="oPixelSize">ピクセルサイズ</param>
		/// <param name="oTable">テーブルデータ</param>
		/// <param name="oOnColor">ONカラー</param>
		/// <param name="oOffColor">OFFカラー</param>
		public void Show(TableShape oShape, Size oPixelSize, Design.Data.Table oTable, Color oOnColor, Color oOffColor)
		{
			// Kept for the later hit tests, moves and selection, which convert coordinates through
			// this shape.
			m_oShape = oShape;

			// 現在描画しているテーブルを描くためのクリップサイズ
			System.Windows.Media.Geometry oClipGeometry;

			// 対象シェイプへの外側から印刷イメージを描画する
			System.Windows.Media.DrawingGroup oGroup = new System.Windows.Media.DrawingGroup();
			// GetBrush fills the new group while DrawGroup still holds the previous drawing.
			// ShowSelectedCell relies on this: it looks in the old group to decide whether a
			// selection overlay should be carried over.
			this.Show(oPixelSize, oTable, oOnColor, oOffColor, m_oShape.GetPixel, m_oShape.GetPixelX, m_oShape.GetPixelY, out oClipGeometry, m_oShape.DeviceType, oGroup);
			// DrawGroup and Clip are replaced only after the group is complete. InvalidateVisual
			// then makes OnRender paint the new group.
			this.DrawGroup = oGroup;
			this.Clip = oClipGeometry;

			// 画面更新を行う
			this.InvalidateVisual();
		}

		/// <summary>
		/// 描画を行う
		/// </summary>
		/// <param name="oPixelSize">ピクセルサイズ</param>
		/// <param name="oTable">テーブルデータ</param>
		/// <param name="oOnColor">ONカラー</param>
		/// <param name="oOffColor">OFFカラー</param>
		/// <param name="fGetPixel">特定長さをピクセルに変換するメソッド</param>
		/// <param name="fGetPixelX">指定した座標をピクセルXに変換するメソッド</param>
		/// <param name="fGetPixelY">指定した座標をピクセルYに変換するメソッド</param>
		public void Show(Size oPixelSize, Design.Data.Table oTable, Color oOnColor, Color oOffColor, Func<int, double> fGetPixel, Func<int, double> fGetPixelX, Func<int, double> fGetPixelY, out System.Windows.Media.Geometry oClipGeometry, EnumDeviceType oDeviceType, System.Windows.Media.DrawingGroup oGroup = null)
		{
			// Assigned so the out parameter is set; GetBrush overwrites it.
			oClipGeometry = new RectangleGeometry();

			// ONカラーの濃さで透過用の値を計算しておく
			m_nShowOpacity = (double)oOnColor.A / 255.0;

			// m_nShowOpacity (set just above) keeps the on color's alpha for OnRender, because
			// GetBrush strokes with a fully opaque copy of that color. For example, A = 128 gives
			// about 0.50. The overlay callbacks are bound to this instance's moving-line and
			// selection state.
			Action<DrawingGroup> aShowMovingLine = this.ShowMovingLine;
			// The DrawingBrush that GetBrush returns is not kept here. Show only needs the drawing
			// written into oGroup and the clip returned through oClipGeometry.
			Action<Design.Data.Table, DrawingGroup> aShowSelectedCell = this.ShowSelectedCell;

			// 罫線等のブラシを取得する
			Brush oBrush = TableShapeContent.GetBrush(oTable, oPixelSize, oOnColor, oOffColor, fGetPixel, fGetPixelX, fGetPixelY, aShowMovingLine, aShowSelectedCell, false, out oClipGeometry, oDeviceType, oGroup);
		}

		/// <summary>
		/// 描画を行うためのブラシを取得する
		/// </summary>
		/// <param name="oTable">テーブルデータ</param>
		/// <param name="oPixelSize">ピクセルサイズ</param>
		/// <param name="oOnColor">ONカラー</param>
		/// <param name="oOffColor">OFFカラー</param>
		/// <param name="fGetPixel">特定長さをピクセルに変換するメソッド</param>
		/// <param name="fGetPixelX">指定した座標をピクセルXに変換するメソッド</param>
		/// <param name="fGetPixelY">指定した座標をピクセルYに変換するメソッド</param>
		/// <param name="aShowMovingLine">移動中の線を表示するメソッド</param>
		/// <param name="aShowSelectedCell">選択中のセルを表示するメソッド</param>
		/// <param name="bPrint">印刷かどうか</param>
		/// <param name="oClipGeometry">変換されたジオメトリ</param>
		/// <param name="oGroup">変換された描画グループ</param>
		/// <returns>retrun 罫線等のブラシ</returns>
		public static Brush GetBrush(Design.Data.Table oTable, Size oPixelSize, Color oOnColor, Color oOffColor, 
			Func<int, double> fGetPixel, Func<int, double> fGetPixelX, Func<int, double> fGetPixelY, 
			Action<DrawingGroup> aShowMovingLine, Action<Design.Data.Table, DrawingGroup> aShowSelectedCell, 
			bool bPrint, out System.Windows.Media.Geometry oClipGeometry, EnumDeviceType oDeviceType = EnumDeviceType.TelriviaPrinter, DrawingGroup oGroup = null)
		{
			// Set here so that every path assigns the out parameter; the real clip is built after
			// drawing.
			oClipGeometry = null;

			// A caller may pass its own group, as Show does, and the drawing lands in it.
			// Otherwise a fresh group is used, reachable through the returned brush.
			if (oGroup == null)
			{
				oGroup = new System.Windows.Media.DrawingGroup();
			}

			// ブラシを作る
			SolidColorBrush oOnBrush = new SolidColorBrush(new Color() { A = 255, R = oOnColor.R, G = oOnColor.G, B = oOnColor.B });
			// Frame and ruled lines use the on color forced to alpha 255. The background keeps the
			// off color's own alpha.
			SolidColorBrush oOffBrush = new System.Windows.Media.SolidColorBrush(oOffColor);
			// An on color with alpha 0 switches the lines from being drawn to being collected as
			// clip areas.
			bool bOnTransparent = oOnColor.A == 0;

			// 枠を表示するかどうかで、背景模様の位置を変える
			Rect oRect = new Rect(oPixelSize);

			// 罫線の太さ
			double nBorderThickness = fGetPixel(oTable.BorderThickness);

			// BorderRadius
			double nBorderRadius = fGetPixel(oTable.CornerRadius);

			// 枠罫線ペン
			Pen oPen = new Pen(oOnBrush, nBorderThickness);
			// The frame stroke is requested as a solid line whatever the table's settings.
			oPen.DashStyle = Library.GetDashStyle(EnumLineType.Solid);

			// 枠超えグループ
			GeometryGroup oClipGeoGroup = new GeometryGroup();

			// 枠超えカバー
			oClipGeoGroup.Children.Add(new RectangleGeometry(oRect, nBorderRadius, nBorderRadius));

			// 究極枠超え領域
			GeometryGroup oUltimateClipGroup = new GeometryGroup();
			// Nonzero fill makes overlapping line rectangles and frame outlines count as one area
			// when they are excluded from or united with the clip.
			oUltimateClipGroup.FillRule = System.Windows.Media.FillRule.Nonzero;

			// 印刷処理
			using (DrawingContext oContext = oGroup.Open())
			{
				// 罫線の線の本数分のRectを作る
				var oBorderRect = new Rect(nBorderThickness / 2.0, nBorderThickness / 2.0, SetWidth(oRect.Width - nBorderThickness), SetHeight(oRect.Height - nBorderThickness));

				// BorderRadiusの調整
				double nDeflateRad = 0;
				// The border rect is inset by half the thickness so the stroke ends at the shape
				// edge (width 100, thickness 4: x 2, width 96); it is clamped to 0 when the shape
				// is thinner than the border. The corner radius shrinks by the same half stroke to
				// keep the outer curve at nBorderRadius. For example, radius 10 with thickness 4
				// gives 8, while a radius of 2 or less at that thickness gives square corners.
				if (nBorderRadius > 0 && nBorderRadius > nBorderThickness / 2)
				{
					nDeflateRad = nBorderRadius - nBorderThickness / 2;
				}
				else
				{
					// 何もしない
				}

				// 枠の持ち方を変えてみる
				RectangleGeometry oRectGeoFrame = new System.Windows.Media.RectangleGeometry(oBorderRect, nDeflateRad, nDeflateRad);

				// 背景色
				oContext.DrawGeometry(oOffBrush, null, oRectGeoFrame);

				// 印刷と画面表示で、異なる処理
				if (oDeviceType == EnumDeviceType.TelriviaPrinter)
				{
					// On the printer device with a transparent on color, the frame is not painted.
					// Its stroked outline is collected instead, so it can be cut out of the clip
					// and leave a hole where the line would be. The background is already drawn as
					// a pen-less fill.
					if (bOnTransparent == true)
					{
						// レイヤー構成時は枠をくりぬく
						oUltimateClipGroup.Children.Add(oRectGeoFrame.GetWidenedPathGeometry(oPen));
					}
					else
					{
						// 枠罫線
						oContext.DrawGeometry(null, oPen, oRectGeoFrame);
					}
				}
				else
				{
					// 枠罫線
					oContext.DrawGeometry(null, oPen, oRectGeoFrame);
				}

				// 水平罫線（横線）を書く
				GeometryCollection oHorizontalClipGroup;
				// Both line helpers draw into the open context when the on color is opaque. When
				// it is transparent they return one rectangle per line instead, and these join
				// oUltimateClipGroup whatever the device type.
				TableShapeContent.DrawHorizontalLine(oContext, oPixelSize, fGetPixel, fGetPixelX, oTable, oOnBrush, bOnTransparent, out oHorizontalClipGroup);
				if (0 < oHorizontalClipGroup.Count)
				{
					foreach (System.Windows.Media.Geometry oGeo in oHorizontalClipGroup)
					{
						oUltimateClipGroup.Children.Add(oGeo);
					}
				}

				// 垂直罫線（縦線）を書く
				GeometryCollection oVerticalClipGroup;
				// Vertical pass: uses fGetPixelY and the vertical line thickness, and otherwise
				// matches the horizontal pass.
				TableShapeContent.DrawVerticalLine(oContext, oPixelSize, fGetPixel, fGetPixelY, oTable, oOnBrush, bOnTransparent, out oVerticalClipGroup);
				if (0 < oVerticalClipGroup.Count)
				{
					foreach (System.Windows.Media.Geometry oGeo in oVerticalClipGroup)
					{
						oUltimateClipGroup.Children.Add(oGeo);
					}
				}
			}

			// 移動中の線を表示する
			aShowMovingLine(oGroup);

			// セル選択状態を表示する
			aShowSelectedCell(oTable, oGroup);

			// クリップサイズを作る
			if (bOnTransparent == true && oDeviceType == EnumDeviceType.TelriviaPrinter)
			{
				// The moving-line and selection overlays were appended only after the using block.
				// Closing a context opened by DrawingGroup.Open replaces the group's children with
				// what was drawn in it, so overlays added earlier would be lost. The clip first
				// trims the shape rect to the rounded outline. With a transparent on color on the
				// printer, the collected frame and line areas are then excluded, leaving holes.
				var oClipGroup = System.Windows.Media.Geometry.Combine(new RectangleGeometry(oRect), oClipGeoGroup, System.Windows.Media.GeometryCombineMode.Intersect, null);
				oClipGeometry = System.Windows.Media.Geometry.Combine(oClipGroup, oUltimateClipGroup, System.Windows.Media.GeometryCombineMode.Exclude, null);
			}
			else
			{
				// Elsewhere the collected areas are united with the clip instead. They exist only
				// when the on color is transparent, and in that case, off the printer, only line
				// rectangles are present because the frame was drawn.
				var oClipGroup = System.Windows.Media.Geometry.Combine(new RectangleGeometry(oRect), oClipGeoGroup, System.Windows.Media.GeometryCombineMode.Intersect, null);
				oClipGeometry = System.Windows.Media.Geometry.Combine(oClipGroup, oUltimateClipGroup, System.Windows.Media.GeometryCombineMode.Union, null);
			}

			// ブラシ化する
			var oBrush = new DrawingBrush(oGroup);

			return oBrush;
		}

		/// <summary>
		/// 指定した座標が横線に重なっているかどうか
		/// </summary>
		/// <param name="oMousePoint">指定した座標</param>
		/// <param name="oTable">テーブルデータ</param>
		/// <param name="oChildIndex">横線に重なっている場合、重なっている線のChildren添字を返す</param>
		/// <returns></returns>
		public bool CanMoveHorizontalLine(Point oMousePoint, Design.Data.Table oTable, out int oChildIndex)
		{
			// returnで使う添字
			oChildIndex = -1;

			// 戻り値
			bool bRet = false;

			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合、false
			if (oGroup == null)
				return bRet;

			// 移動の境界を計算する
			Rect oBoundsRect = new Rect(0, 0, m_oShape.GetPixelX(oTable.Width), m_oShape.GetPixelY(oTable.HorizontalLineThickness));

			// Only GeometryDrawing children holding a LineGeometry are tested; these are the lines
			// drawn by DrawHorizontalLine and DrawVerticalLine. The frame, the background and the
			// overlays are rectangles and are skipped. A hit also needs the point to fall inside a
			// band one line thick around one of the VerticalLocation positions, spanning the table
			// width.
			for (int nChildIndex = 0; nChildIndex < oGroup.Children.Count; nChildIndex++)
			{
				// 線は横線か？
				var oDrawing = oGroup.Children[nChildIndex] as GeometryDrawing;
				if (oDrawing != null && oDrawing.Geometry is LineGeometry)
				{
					// 横線に当たったかどうか
					if (oDrawing.Bounds.Contains(oMousePoint) == true)
					{
						// 縦線に当たったかどうか
						foreach (int nLocation in oTable.VerticalLocation)
						{
							// The band's top is the location minus half the line thickness,
							// converted to pixels. The halving is integer division, so a thickness
							// of 5 becomes 2 and location 300 gives a band starting at the pixel
							// for 298.
							oBoundsRect.Y = m_oShape.GetPixelX(nLocation - oTable.HorizontalLineThickness / 2);
							if (oBoundsRect.Contains(oMousePoint) == true)
							{
								bRet = true;
								oChildIndex = nChildIndex;
								// This break leaves only the location loop while the child scan
								// goes on. oChildIndex therefore ends as the last matching child
								// in Children order.
								break;
							}
						}
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// 指定した座標が縦線に重なっているかどうか
		/// </summary>
		/// <param name="oMousePoint">指定した座標</param>
		/// <param name="oTable">テーブルデータ</param>
		/// <param name="oChildIndex">縦線に重なっている場合、重なっている線のChildren添字を返す</param>
		/// <returns></returns>
		public bool CanMoveVerticalLine(Point oMousePoint, Design.Data.Table oTable, out int oChildIndex)
		{
			// returnで使う添字
			oChildIndex = -1;

			// 戻り値
			bool bRet = false;

			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合、false
			if (oGroup == null)
				return bRet;

			// 移動の境界を計算する
			Rect oBoundsRect = new Rect(0, 0, m_oShape.GetPixelX(oTable.VerticalLineThickness), m_oShape.GetPixelY(oTable.Height));

			// Mirrors CanMoveHorizontalLine, with a column band around each HorizontalLocation.
			// The scan runs backwards, and a hit leaves only the location loop, so oChildIndex
			// ends as the lowest matching index.
			for (int nChildIndex = oGroup.Children.Count - 1; 0 <= nChildIndex; nChildIndex--)
			{
				// 線は縦線か？
				var oDrawing = oGroup.Children[nChildIndex] as GeometryDrawing;
				if (oDrawing != null && oDrawing.Geometry is LineGeometry)
				{
					// 縦線に当たったかどうか
					if (oDrawing.Bounds.Contains(oMousePoint) == true)
					{
						// 横線に当たったかどうか
						foreach (int nLocation in oTable.HorizontalLocation)
						{
							// The band's left edge is the location minus half the vertical line
							// thickness (integer halving), converted to pixels.
							oBoundsRect.X = m_oShape.GetPixelX(nLocation - oTable.VerticalLineThickness / 2);
							if (oBoundsRect.Contains(oMousePoint) == true)
							{
								bRet = true;
								oChildIndex = nChildIndex;
								break;
							}
						}
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// 移動中の線を移動させる
		/// </summary>
		/// <param name="oMovePoint">移動する座標</param>
		/// <param name="oPixelSize">ピクセルサイズ</param>
		public void MoveLine(Point oMovePoint, Size oPixelSize)
		{
			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合
			if (oGroup == null)
				return;

			// Only m_oMovingLine changes here. The rectangle becomes visible when the next Show
			// calls ShowMovingLine and appends it to the new group. Its orientation comes from the
			// flag set in MoveLineBegin.
			if (m_bMovingHorizontalLine)
			{
				// 横線移動時
				m_oMovingLine.X = 0;
				m_oMovingLine.Y = oMovePoint.Y;
				m_oMovingLine.Width = oPixelSize.Width;
				// Gives a band one unit thick across the whole shape at the pointer's Y. For
				// example, Y 120.5 on a 400-pixel-wide shape gives Rect(0, 120.5, 400,
				// GetPixelY(1)).
				m_oMovingLine.Height = m_oShape.GetPixelY(1);
			}
			else
			{
				// 縦線移動時
				m_oMovingLine.X = oMovePoint.X;
				m_oMovingLine.Y = 0;
				m_oMovingLine.Width = m_oShape.GetPixelX(1);
				// Vertical case: one unit wide at the pointer's X, running the full shape height.
				m_oMovingLine.Height = oPixelSize.Height;
			}
		}

		/// <summary>
		/// 線の移動を開始する
		/// </summary>
		/// <param name="oShape">対象シェイプ</param>
		/// <param name="oChildIndex">ChildrenIndex</param>
		/// <param name="bMovingHorizontalLine">横線移動かどうかフラグ</param>
		/// <param name="nDotDensity">ドット密度</param>
		/// <param name="nMoveMinLocation">移動最小位置を返す</param>
		/// <param name="nMoveMaxLocation">移動最大位置を返す</param>
		/// <returns></returns>
		public bool MoveLineBegin(TableShape oShape, int oChildIndex, bool bMovingHorizontalLine, double nDotDensity, out double nMoveMinLocation, out double nMoveMaxLocation)
		{
			// 戻り値
			bool bRet = false;

			// 移動最小位置を返す
			nMoveMinLocation = 0;

			// 移動最大位置を返す
			nMoveMaxLocation = 0;

			// 罫線の位置を取得するためのデータ
			Design.Data.Table oTable = null;

			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合、return
			if (oGroup == null)
				return bRet;

			// 移動中の線のChildrenIndex
			m_nMovingChildIndex = oChildIndex;

			// 移動中の線を横線にしたかどうか
			m_bMovingHorizontalLine = bMovingHorizontalLine;

			// The index and orientation are already stored even when this check rejects the index,
			// so a later commit or rollback sees them.
			if (oChildIndex < 0 || oGroup.Children.Count <= oChildIndex)
				return bRet;

			// 元の線を取得する
			var oDrawing = oGroup.Children[m_nMovingChildIndex];

			// 指定した座標が横線に重なっているかどうか
			var oGeometryDrawing = oDrawing as GeometryDrawing;
			// The line's start point is converted back to a dot position and must equal one of the
			// stored locations exactly. With no match the method returns false, and
			// m_nMovingLocationNumber keeps its previous value.
			if (oGeometryDrawing != null)
			{
				// 線の先端座標
				var oPoint = (oGeometryDrawing.Geometry as LineGeometry).StartPoint;

				if (m_bMovingHorizontalLine)
				{
					// 横線移動時

					// ドット位置を割り出す //
					int nDot = Library.PixelToDot(nDotDensity, oPoint.Y, LibImage.DpiY);

					// VerticalLocation holds the row boundaries (GetMousePointCellArea splits rows
					// by it), so a horizontal line is looked up there using its Y and DpiY.
					for (int i = 0; i < oShape.ViewModel.MyData.VerticalLocation.Count; i++)
					{
						if (oShape.ViewModel.MyData.VerticalLocation[i] == nDot)
						{
							// 線を移動させる範囲を取得するためのもう一個のテーブルデータ //
							m_nMovingLocationNumber = i + 1;
							// m_nMovingLocationNumber is 1-based: the line at VerticalLocation[i]
							// is number i + 1. The drag limits are read from a clone of the
							// shape's data.
							oTable = oShape.ViewModel.MyData.Clone() as Design.Data.Table;
							// The lowest allowed pixel is the top location of that number plus its
							// top border thickness. The highest is the bottom location of number +
							// 1 minus its bottom border thickness. Both are converted with
							// m_oShape's pixel conversion.
							nMoveMinLocation = m_oShape.GetPixelY(oTable.GetTopLocation(m_nMovingLocationNumber)) + m_oShape.GetPixelY(oTable.GetTopBorderThickness(m_nMovingLocationNumber));
							nMoveMaxLocation = m_oShape.GetPixelY(oTable.GetBottomLocation(m_nMovingLocationNumber + 1)) - m_oShape.GetPixelY(oTable.GetBottomBorderThickness(m_nMovingLocationNumber + 1));
							bRet = true;
							break;
						}
					}
				}
				else
				{
					// 縦線移動時

					// ドット位置を割り出す
					int nDot = Library.PixelToDot(nDotDensity, oPoint.X, LibImage.DpiX);

					// Vertical lines are looked up in HorizontalLocation, the column boundaries,
					// using the start point's X and DpiX.
					for (int i = 0; i < oShape.ViewModel.MyData.HorizontalLocation.Count; i++)
					{
						if (oShape.ViewModel.MyData.HorizontalLocation[i] == nDot)
						{
							// 線を移動させる範囲を取得するためのもう一個のテーブルデータ
							m_nMovingLocationNumber = i + 1;
							oTable = oShape.ViewModel.MyData.Clone() as Design.Data.Table;
							// Gives the same limits along X, from the left and right locations and
							// their border thicknesses.
							nMoveMinLocation = m_oShape.GetPixelX(oTable.GetLeftLocation(m_nMovingLocationNumber)) + m_oShape.GetPixelX(oTable.GetLeftBorderThickness(m_nMovingLocationNumber));
							nMoveMaxLocation = m_oShape.GetPixelX(oTable.GetRightLocation(m_nMovingLocationNumber + 1)) - m_oShape.GetPixelX(oTable.GetRightBorderThickness(m_nMovingLocationNumber + 1));
							bRet = true;
							break;
						}
					}
				}
			}

			// True only when the dragged line matched a stored location; otherwise both out limits
			// stay 0.
			return bRet;
		}

		/// <summary>
		/// 線の移動をコミットすることで位置を更新する
		/// </summary>
		/// <param name="oShape">対象シェイプ</param>
		/// <param name="nDotDensity">ドット密度</param>
		public void MoveCommit(TableShape oShape, double nDotDensity)
		{
			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合
			if (oGroup == null)
			{
				// Every exit except the unset-index case below clears the move state.
				this.InitializeMoveLine();
				return;
			}
			// An index at or past the last child is rejected before anything is removed.
			if ((oGroup.Children.Count - 1) <= m_nMovingChildIndex)
			{
				this.InitializeMoveLine();
				return;
			}

			// -1 means no move was begun, and the state is left as it is.
			if (m_nMovingChildIndex == -1)
			{
				return;
			}

			// 線を移動させて表示を変える
			Drawing oDrawing = oGroup.Children[m_nMovingChildIndex].Clone();
			GeometryDrawing oGeometryDrawing = oDrawing as GeometryDrawing;

			// 移動中の線の表示を消す
			Rect oBounds;
			// GetBrush appends the moving-line overlay after every line, so removing it here does
			// not shift m_nMovingChildIndex. The overlay is found by its brush.
			// GetMovingLineChildrenIndex returns -1 while a full selection exists, so the
			// selection rectangle is not removed in its place.
			int nIndex = this.GetMovingLineChildrenIndex(out oBounds);
			if (0 <= nIndex)
				oGroup.Children.RemoveAt(nIndex);

			// The clone keeps the original line's pen and brush; only the coordinate across the
			// line changes. For example, a horizontal line from (0, 80) to (300, 80) dropped at Y
			// 95 becomes (0, 95) to (300, 95).
			if (oGeometryDrawing != null)
			{
				Point oStart = (oGeometryDrawing.Geometry as LineGeometry).StartPoint;
				Point oEnd = (oGeometryDrawing.Geometry as LineGeometry).EndPoint;

				if (m_bMovingHorizontalLine)
				{
					// 横線移動時
					oStart.Y = m_oMovingLine.Y;
					oEnd.Y = m_oMovingLine.Y;
				}
				else
				{
					// 縦線移動時
					oStart.X = m_oMovingLine.X;
					oEnd.X = m_oMovingLine.X;
				}

				Brush oBrush = oGeometryDrawing.Brush;
				Pen oPen = oGeometryDrawing.Pen;
				LineGeometry oGeometry = new LineGeometry(oStart, oEnd);
				// The new line takes the old one's slot in Children.
				oGroup.Children[m_nMovingChildIndex] = new GeometryDrawing(oBrush, oPen, oGeometry);
			}

			// 罫線の位置を更新する
			Drawing oSelectedDrawing = oGroup.Children[m_nMovingChildIndex];
			GeometryDrawing oSelectedGeometryDrawing = oSelectedDrawing as GeometryDrawing;
			// The stored location is recomputed from the line just placed. It is converted from
			// pixels to dots with the device DPI and written to the 1-based slot that
			// MoveLineBegin found.
			if (oSelectedGeometryDrawing != null)
			{
				Point oStart = (oSelectedGeometryDrawing.Geometry as LineGeometry).StartPoint;


				// 回転情報によってかえる
				if (this.m_bMovingHorizontalLine == true)
				{
					// 横線移動時は縦罫線情報
					if ((1 <= m_nMovingLocationNumber) && (oShape.ViewModel.MyData.VerticalLocation.Count >= m_nMovingLocationNumber))
					{
						// 縦範囲罫線情報が無かったら、trueとする
						if (!oShape.ViewModel.MyData.HasVerticalLocation)
						{
							oShape.ViewModel.MyData.HasVerticalLocation = true;
						}

						// Begin and End wrap the single assignment. Because of the range check
						// above, a location number of 0 writes nothing.
						oShape.ViewModel.MyData.VerticalLocationUpdateBegin();
						oShape.ViewModel.MyData.VerticalLocation[m_nMovingLocationNumber - 1] = Library.PixelToDot(nDotDensity, oStart.Y, LibImage.DpiY);					
						oShape.ViewModel.MyData.VerticalLocationUpdateEnd();						
					}
				}
				else
				{
					// 縦線移動時は横罫線情報
					if ((1 <= m_nMovingLocationNumber) && (oShape.ViewModel.MyData.HorizontalLocation.Count >= m_nMovingLocationNumber))
					{
						// 横範囲罫線情報が無かったら、trueとする
						if (!oShape.ViewModel.MyData.HasHorizontalLocation)
						{
							oShape.ViewModel.MyData.HasHorizontalLocation = true;
						}

						// The same update for a vertical line, storing its X as a
						// HorizontalLocation entry.
						oShape.ViewModel.MyData.HorizontalLocationUpdateBegin();
						oShape.ViewModel.MyData.HorizontalLocation[m_nMovingLocationNumber - 1] = Library.PixelToDot(nDotDensity, oStart.X, LibImage.DpiX);						
						oShape.ViewModel.MyData.HorizontalLocationUpdateEnd();						
					}
				}
			}

			// The move state is cleared after a successful commit too, so m_nMovingChildIndex
			// stays -1 until the next MoveLineBegin.
			this.InitializeMoveLine();
		}

		/// <summary>
		/// 線の移動をロールバックする
		/// </summary>
		public void MoveRollBack()
		{
			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合
			if (oGroup == null)
			{
				this.InitializeMoveLine();
				return;
			}

			// Uses the same guards as MoveCommit, except that an unset index here also clears the
			// move state.
			if ((oGroup.Children.Count - 1) <= m_nMovingChildIndex)
			{
				this.InitializeMoveLine();
				return;
			}

			// 移動中の線が無い場合
			if (m_nMovingChildIndex < 0)
			{
				this.InitializeMoveLine();
				return;
			}

			// 線を移動させて表示を変える
			Drawing oDrawing = oGroup.Children[m_nMovingChildIndex].Clone();

			Rect oBounds;
			// Only the moving-line overlay is removed. The original line child and the table data
			// were never changed, so nothing else needs restoring.
			int nIndex = this.GetMovingLineChildrenIndex(out oBounds);
			if (0 <= nIndex)
				oGroup.Children.RemoveAt(nIndex);

			this.InitializeMoveLine();
		}

		/// <summary>
		/// マウスポイントが指す座標が有効な時、選択開始セルにする
		/// </summary>
		/// <param name="oMousePoint">マウスポイント</param>
		/// <returns></returns>
		public bool BeginSelectCell(Point oMousePoint)
		{
			bool bRet = false;

			// The start cell is set only while it is unset (a row or column of 0). Once it is set,
			// later calls return true without hit testing, so a drag keeps its anchor.
			try
			{
				// 選択開始セルが未設定の場合
				if (m_nSelectStartRow == 0 ||
					m_nSelectStartCol == 0)
				{
					// 指定した座標が置かれているセルを取得する
					int nRow = 0, nCol = 0;
					// A point outside every row or column, for example on the outer half of the
					// frame, returns false.
					bRet = GetMousePointCellArea(oMousePoint, out nRow, out nCol);
					if (bRet == true)
					{
						// 選択開始セルを設定するのはここだけ
						m_nSelectStartRow = nRow;
						m_nSelectStartCol = nCol;
					}
				}
				else
				{
					bRet = true;
				}
			}
			finally
			{
				// Any failure clears all four selection fields, including a start that was only
				// half set.
				if (bRet == false)
				{
					this.InitializeSelectCell();
				}
			}

			return bRet;
		}

		/// <summary>
		/// 選択の確定をしてセルを選択状態にする
		/// </summary>
		public void CommitSelectCell(TableShape oShape)
		{
			// Resets only the moving-line index, orientation and location number. The selection
			// fields and m_oMovingLine keep their values, so the selection stays as it is.
			m_nMovingChildIndex = -1;
			m_bMovingHorizontalLine = false;
			m_nMovingLocationNumber = 0;
		}

		/// <summary>
		/// セルの選択を解除する
		/// </summary>
		public void ClearSelectedCell()
		{
			// The finally block clears the selection fields even when there is no drawing yet. The
			// overlay index is looked up before that reset, because GetSelectedChildrenIndex
			// returns -1 once all four fields are 0.
			try
			{
				// 描画済みのグループ
				DrawingGroup oGroup = this.DrawGroup;

				// 描画が無い場合
				if (oGroup == null)
					return;

				int nIndex = this.GetSelectedChildrenIndex();
				if (nIndex >= 0)
					oGroup.Children.RemoveAt(nIndex);
			}
			finally
			{
				this.InitializeSelectCell();
			}
		}

		/// <summary>
		/// 選択状態を表示する
		/// </summary>
		/// <param name="oMousePoint">マウスポイント</param>
		public void SelectCell(Point oMousePoint)
		{
			// 指定した座標が置かれているセルを取得する
			int nRow = 0, nCol = 0;
			// A point that hits no cell leaves the current selection untouched.
			if (GetMousePointCellArea(oMousePoint, out nRow, out nCol))
			{
				this.m_nSelectEndRow = nRow;
				this.m_nSelectEndCol = nCol;

				// 選択セル位置が1セルしかなかったら、ClearSelectedCellして終わる
				Rect oRect = GetSelectedRect(m_oShape.ViewModel.MyData, this.m_nSelectStartRow, this.m_nSelectStartCol, nRow, nCol);				
				// A rect with both sides 0 (its locations end at or before 0, or its sizes were
				// clamped) drops the whole selection through ClearSelectedCell, start cell
				// included.
				if (oRect.Height == 0 && oRect.Width == 0)
				{
					this.ClearSelectedCell();					
					return;
				}

				// 描画済みのグループ
				DrawingGroup oGroup = this.DrawGroup;

				// 描画が無い場合
				if (oGroup == null)
					return;

				// 新しく図を作る
				GeometryDrawing oNewSelectedDrawing = CreateEditingGeometry(oRect);

				// 選択済み線を取得する
				int nIndex = this.GetSelectedChildrenIndex();
				// Only one selection overlay is kept. It is found by its brush and replaced, or
				// appended when absent, directly in the displayed group.
				if (nIndex < 0)
				{
					// 無い場合は新規で追加する
					oGroup.Children.Add(oNewSelectedDrawing);
				}
				else
				{
					// ある場合は置き換える
					oGroup.Children[nIndex] = oNewSelectedDrawing;
				}
			}
		}

		/// <summary>
		/// セルを結合する
		/// </summary>
		/// <param name="oTable"></param>
		public void CombineCell(Design.Data.Table oTable)
		{

			// No check is made here; the flags for the stored area are written unconditionally.
			// Each flag pass is wrapped in UpdateBegin/UpdateEnd inside try/finally, so the End
			// call runs even if a write throws.
			int nRow1, nRow2, nCol1, nCol2;
			this.GetSelectedArea(out nRow1, out nRow2, out nCol1, out nCol2);

			// 下側結合
			try
			{
				// テーブルの高速化
				oTable.LowerCombineUpdateBegin();

				// 下側結合のTrue
				for (int nRow = nRow1 - 1; nRow < nRow2 - 1; nRow++)
				{
					for (int nCol = nCol1 - 1; nCol <= nCol2 - 1; nCol++)
					{
						// The flags form a flat row-major array with 0-based indices. Rows top to
						// bottom-1 get a lower-combine flag across every selected column; for
						// example, rows 2–3 and columns 1–2 in a 4-column table set indices 4 and
						// 5.
						oTable.LowerCombin[(nRow) * oTable.ColumnCount + nCol] = true;
					}
				}
			}
			finally
			{
				// テーブルの高速化
				oTable.LowerCombineUpdateEnd();
			}

			// 右側結合
			try
			{
				// テーブルの高速化
				oTable.RightCombineUpdateBegin();

				// 右結合のTrue
				for (int nCol = nCol1 - 1; nCol < nCol2 - 1; nCol++)
				{
					for (int nRow = nRow1 - 1; nRow <= nRow2 - 1; nRow++)
					{
						// Right-combine flags go on every selected column except the last, across
						// every selected row; for the same area that is indices 4 and 8.
						oTable.RightCombine[(nRow) * oTable.ColumnCount + nCol] = true;
					}
				}
			}
			finally
			{
				// テーブルの高速化
				oTable.RightCombineUpdateEnd();
			}
		}

		/// <summary>
		/// セルを分割する
		/// </summary>
		/// <param name="oTable"></param>
		public void SplitCell(Design.Data.Table oTable)
		{
			// Uses the same flag ranges as CombineCell but writes false, which clears every
			// combine inside the area. Flags on the area's bottom and right edges are left alone.
			int nRow1, nRow2, nCol1, nCol2;
			this.GetSelectedArea(out nRow1, out nRow2, out nCol1, out nCol2);

			// 下側結合
			try
			{
				// テーブルの高速化
				oTable.LowerCombineUpdateBegin();

				// 下側結合のFalse
				for (int nRow = nRow1 - 1; nRow < nRow2 - 1; nRow++)
				{
					for (int nCol = nCol1 - 1; nCol <= nCol2 - 1; nCol++)
					{
						oTable.LowerCombin[(nRow) * oTable.ColumnCount + nCol] = false;
					}
				}
			}
			finally
			{
				// テーブルの高速化
				oTable.LowerCombineUpdateEnd();
			}

			// 右側結合
			try
			{
				// テーブルの高速化
				oTable.RightCombineUpdateBegin();

				// 右結合のFalse
				for (int nCol = nCol1 - 1; nCol < nCol2 - 1; nCol++)
				{
					for (int nRow = nRow1 - 1; nRow <= nRow2 - 1; nRow++)
					{
						oTable.RightCombine[(nRow) * oTable.ColumnCount + nCol] = false;
					}
				}
			}
			finally
			{
				// テーブルの高速化
				oTable.RightCombineUpdateEnd();
			}
		}

		/// <summary>
		/// コントローラが参照表の変数情報を更新したときに呼ばれる
		/// </summary>
		/// <param name="oTable"></param>
		public void UpdateData(Design.Data.Table oTable)
		{
			// Cell[i]のiが、RowCount, ColumnCountを超えている時はクランプ

			// 未選択状態は補正しない（0, 0, 0, 0）
			if (m_nSelectStartRow > 0 && m_nSelectStartCol > 0)
			{
				// End indices are clamped to the new size, while a start that no longer exists
				// clears both ends of that axis. For example, start row 4 and end row 5 in a table
				// cut to 3 rows become 0 and 0, and the columns are kept.
				if (m_nSelectEndRow > oTable.RowCount)
				{
					m_nSelectEndRow = oTable.RowCount;
				}
				if (m_nSelectStartRow > oTable.RowCount)
				{
					m_nSelectStartRow = 0;
					m_nSelectEndRow = 0;
				}
				if (m_nSelectEndCol > oTable.ColumnCount)
				{
					m_nSelectEndCol = oTable.ColumnCount;
				}
				if (m_nSelectStartCol > oTable.ColumnCount)
				{
					m_nSelectStartCol = 0;
					m_nSelectEndCol = 0;
				}
			}
		}

		#endregion <<< PUBLIC MODEL METHOD >>>

		#region <<< PRIVATE MODEL METHOD >>>

		/// <summary>
		/// 線移動関連を初期化する
		/// </summary>
		private void InitializeMoveLine()
		{
			// Resetting m_oMovingLine to zero size also stops ShowMovingLine from drawing it on
			// the next Show.
			m_nMovingChildIndex = -1;
			m_bMovingHorizontalLine = false;
			m_nMovingLocationNumber = 0;
			m_oMovingLine.X = 0;
			m_oMovingLine.Y = 0;
			m_oMovingLine.Width = 0;
			m_oMovingLine.Height = 0;
		}

		/// <summary>
		/// セル選択関連を初期化する
		/// </summary>
		private void InitializeSelectCell()
		{
			// All zeros is the unselected state that GetSelectedChildrenIndex and GetSelectedRect
			// test for.
			m_nSelectStartRow = 0;
			m_nSelectStartCol = 0;
			m_nSelectEndRow = 0;
			m_nSelectEndCol = 0;
		}

		/// <summary>
		/// 選択中のセルが描画された線が描かれているChildren添字を取得する
		/// </summary>
		/// <returns></returns>
		private int GetSelectedChildrenIndex()
		{
			// Both overlays come from CreateEditingGeometry with m_oSelectedBrush, so the first
			// child carrying that brush is returned, whichever overlay it is.
			int oRetIndex = -1;

			// 選択状態を最初のセルが選択されているかどうかで判断
			if (this.m_nSelectStartRow == 0 &&
				this.m_nSelectStartCol == 0 &&
				this.m_nSelectEndRow == 0 &&
				this.m_nSelectEndCol == 0)
			{
				return oRetIndex;
			}

			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合
			if (oGroup == null)
				return oRetIndex;

			// 選択済み線を取得する
			for (int i = 0; i < oGroup.Children.Count; i++)
			{
				var oDrawing = oGroup.Children[i] as GeometryDrawing;
				if (oDrawing != null && oDrawing.Brush != null && oDrawing.Brush.Equals(m_oSelectedBrush))
				{
					oRetIndex = i;
					break;
				}
			}

			return oRetIndex;
		}

		/// <summary>
		/// 選択中の線が描かれているChildren添字を取得する
		/// </summary>
		/// <returns></returns>
		private int GetMovingLineChildrenIndex(out Rect oBounds)
		{
			oBounds = new Rect();
			// Returns -1 while all four selection fields are set, because the selection rectangle
			// carries the same brush. Otherwise it returns the first matching child and that
			// child's bounds.
			int oRetIndex = -1;

			// セルが選択されている場合は対象外
			if (this.m_nSelectStartRow > 0 &&
				this.m_nSelectStartCol > 0 &&
				this.m_nSelectEndRow > 0 &&
				this.m_nSelectEndCol > 0)
			{
				return oRetIndex;
			}

			// 描画済みのグループ
			DrawingGroup oGroup = this.DrawGroup;

			// 描画が無い場合
			if (oGroup == null)
				return oRetIndex;

			// 選択済み線を取得する
			for (int i = 0; i < oGroup.Children.Count; i++)
			{
				var oDrawing = oGroup.Children[i] as GeometryDrawing;
				if (oDrawing != null && oDrawing.Brush != null && oDrawing.Brush.Equals(m_oSelectedBrush))
				{
					// 移動中の線を取得するためのデータ
					oBounds = oDrawing.Bounds;
					oRetIndex = i;
					break;
				}
			}

			return oRetIndex;
		}

		/// <summary>
		/// 編集する場所がわかるように、ジオメトリを作る
		/// </summary>
		/// <param name="oRect"></param>
		private GeometryDrawing CreateEditingGeometry(Rect oRect)
		{
			// A default Pen, which is not null, places the overlay in OnRender's stroked pass. It
			// is therefore drawn under m_nShowOpacity on top of the half-transparent selection
			// brush.
			Pen oPen = new Pen();
			Geometry oGeometry = new RectangleGeometry(oRect);

			return new GeometryDrawing(m_oSelectedBrush, oPen, oGeometry);
		}

		/// <summary>
		/// 移動中の線を表示する
		/// </summary>
		/// <param name="oGroup"></param>
		private void ShowMovingLine(DrawingGroup oGroup)
		{
			// Drawn only after MoveLine has given m_oMovingLine a size; InitializeMoveLine sets
			// the size back to zero.
			if (m_oMovingLine.Width > 0 || m_oMovingLine.Height > 0)
			{
				// 新しく図を作る
				GeometryDrawing oNewMovingDrawing = CreateEditingGeometry(m_oMovingLine);

				// オブジェクトを追加する
				oGroup.Children.Add(oNewMovingDrawing);
			}
		}

		/// <summary>
		/// 選択中のセルを表示する
		/// </summary>
		/// <param name="oTable">表示するデータ</param>
		/// <param name="oGroup">表示先</param>
		private void ShowSelectedCell(Design.Data.Table oTable, DrawingGroup oGroup)
		{
			// 選択済み線を取得する

			// 事前にテーブルの更新がまだ行われていなかった為、取得するときにStartRowが無くなっているかもしれない。
			// その時はこの処理を無視する
			int nIndex = this.GetSelectedChildrenIndex();
			// The check reads the previously displayed DrawGroup, so a selection is carried into
			// the new group only if an overlay was shown before. A rect without area clears the
			// selection instead.
			if (0 <= nIndex)
			{
				// 選択済み線を取得する
				Rect oRect = GetSelectedRect(oTable, this.m_nSelectStartRow, this.m_nSelectStartCol, this.m_nSelectEndRow, this.m_nSelectEndCol);

				// 行数と列数、つまりセル数が1以上の場合
				if (0 < oRect.Height && 0 < oRect.Width)
				{
					// 新しく図を作る
					GeometryDrawing oNewSelectedDrawing = CreateEditingGeometry(oRect);


					// オブジェクトを追加する
					oGroup.Children.Add(oNewSelectedDrawing);
				}
				else
				{
					this.InitializeSelectCell();
				}
			}
		}

		/// <summary>
		/// 水平罫線を作る
		/// </summary>
		/// <param name="oContext"></param>
		/// <param name="oPixelSize"></param>
		/// <param name="fGetPixel"></param>
		/// <param name="fGetPixelX"></param>
		/// <param name="oTable"></param>
		/// <param name="oOnBrush"></param>
		/// <param name="bOnTransparent"></param>
		/// <param name="oGeoCollection"></param>
		private static void DrawHorizontalLine(DrawingContext oContext, Size oPixelSize, Func<int, double> fGetPixel, Func<int, double> fGetPixelX, Design.Data.Table oTable, SolidColorBrush oOnBrush, bool bOnTransparent, out GeometryCollection oGeoCollection)
		{
			// Opaque case: each line is drawn into the context as a solid line. Transparent case:
			// nothing is drawn, and a rectangle per line is returned for the caller's clip.
			oGeoCollection = new GeometryCollection();

			// 枠を表示するかどうかで、罫線位置を変える
			Rect oRect = new Rect(oPixelSize);

			// 横線のペン
			double nLineThickness = fGetPixel(oTable.HorizontalLineThickness);

			// 水平罫線（横線）を書く
			List<Rect> oRects = oTable.GetHorizontalLinesRect(oPixelSize, fGetPixel, fGetPixelX);
			foreach (Rect oLineRect in oRects)
			{
				// ペンを作る
				Pen oLinePen = new Pen(oOnBrush, nLineThickness);
				oLinePen.DashStyle = Library.GetDashStyle(EnumLineType.Solid);

				// 印刷と画面表示で、異なる罫線表現方法
				if (bOnTransparent)
				{
					// Rectを圧縮する
					var oCompressRect = new Rect(oLineRect.X, oLineRect.Y - nLineThickness / 2.0, oLineRect.Width, oLineRect.Height);
					// The rectangle is moved up by half the pixel thickness and keeps the height
					// GetHorizontalLinesRect gave it; for example, Y 50 with thickness 4 starts at
					// 48.
					var oCompressRectGeo = new RectangleGeometry(oCompressRect);

					// レイヤー構成時は枠をくりぬく
					//テーブルの場合は、枠超えグループに追加する
					oGeoCollection.Add(oCompressRectGeo);
				}
				else
				{
					// 枠超えしないようにする
					System.Windows.Point oStart = new Point(oLineRect.X, oLineRect.Y);
					System.Windows.Point oEnd;
					// The end is clamped to the shape width. For example, width 200 with a rect at
					// X 150 and width 80 ends at 200 instead of 230.
					if (oLineRect.X + oLineRect.Width > oRect.Width)
					{
						oEnd = new Point(oRect.Width, oLineRect.Y);
					}
					else
					{
						oEnd = new Point(oLineRect.X + oLineRect.Width, oLineRect.Y);
					}

					// 表示するだけ
					oContext.DrawLine(oLinePen, oStart, oEnd);
				}
			}
		}

		/// <summary>
		/// 垂直罫線を作る
		/// </summary>
		/// <param name="oContext"></param>
		/// <param name="oPixelSize"></param>
		/// <param name="fGetPixel"></param>
		/// <param name="fGetPixelY"></param>
		/// <param name="oTable"></param>
		/// <param name="oOnBrush"></param>
		/// <param name="bOnTransparent"></param>
		/// <param name="oGeoCollection"></param>
		private static void DrawVerticalLine(DrawingContext oContext, Size oPixelSize, Func<int, double> fGetPixel, Func<int, double> fGetPixelY, Design.Data.Table oTable, SolidColorBrush oOnBrush, bool bOnTransparent, out GeometryCollection oGeoCollection)
		{
			// Vertical counterpart of DrawHorizontalLine: collected rectangles shift left by half
			// the thickness, and drawn lines are clamped to the shape height.
			oGeoCollection = new GeometryCollection();

			// 枠を表示するかどうかで、罫線位置を変える
			Rect oRect = new Rect(oPixelSize);

			// 縦線のペン
			double nLineThickness = fGetPixel(oTable.VerticalLineThickness);

			// 垂直罫線（縦線）を書く
			List<Rect> oRects = oTable.GetVerticalLinesRect(oPixelSize, fGetPixel, fGetPixelY);
			foreach (Rect oLineRect in oRects)
			{
				// ペンを作る
				Pen oLinePen = new Pen(oOnBrush, nLineThickness);
				oLinePen.DashStyle = Library.GetDashStyle(EnumLineType.Solid);

				// 印刷と画面表示で、異なる罫線表現方法
				if (bOnTransparent)
				{
					// Rectを圧縮する
					var oCompressRect = new Rect(oLineRect.X - nLineThickness / 2.0, oLineRect.Y, oLineRect.Width, oLineRect.Height);
					var oCompressRectGeo = new RectangleGeometry(oCompressRect);

					// レイヤー構成時は枠をくりぬく
					//テーブルの場合は、枠超えグループに追加する
					oGeoCollection.Add(oCompressRectGeo);
				}
				else
				{
					// 枠超えしないようにする
					System.Windows.Point oStart = new Point(oLineRect.X, oLineRect.Y);
					System.Windows.Point oEnd;
					if (oLineRect.Y + oLineRect.Height > oRect.Height)
					{
						oEnd = new Point(oLineRect.X, oRect.Height);
					}
					else
					{
						oEnd = new Point(oLineRect.X, oLineRect.Y + oLineRect.Height);
					}

					// 表示するだけ
					oContext.DrawLine(oLinePen, oStart, oEnd);
				}
			}
		}

		/// <summary>
		/// 指定した座標がどのセルに置かれているか行数と列数で計算する
		/// </summary>
		/// <param name="oTargetPoint"></param>
		/// <param name="nRow"></param>
		/// <param name="nCol"></param>
		/// <returns></returns>
		private bool GetMousePointCellArea(Point oTargetPoint, out int nRow, out int nCol)
		{
			// 戻り値
			bool bRet = false;

			// 行数と列数の初期化
			nRow = 0; nCol = 0;

			// マウスカーソルが置かれている領域の算出に使う
			double nTop = 0, nBottom = 0;

			// （縦）行を求める
			for (int i = 0; i < m_oShape.ViewModel.MyData.VerticalLocation.Count + 1; i++)
			{
				// （縦）行の起点から計算する
				if (i == 0)
				{
					// 最上行
					double nMiddle = m_oShape.GetPixelY(m_oShape.ViewModel.MyData.BorderThickness) / 2;
					// Row 1 starts at half the frame thickness, so a point on the outer half of
					// the border belongs to no row.
					nTop = nMiddle;
					// With no stored location the single row reaches the bottom edge.
					nBottom = (m_oShape.ViewModel.MyData.VerticalLocation.Count == 0) ? m_oShape.PixelSize.Height : m_oShape.GetPixelY(m_oShape.ViewModel.MyData.VerticalLocation[i]);
				}
				else if (i < m_oShape.ViewModel.MyData.VerticalLocation.Count)
				{
					// 将来生まれる可能性が有る行群
					nTop = m_oShape.GetPixelY(m_oShape.ViewModel.MyData.VerticalLocation[i - 1]);
					// A row between two stored locations spans from the previous location up to,
					// but not including, the current one.
					nBottom = m_oShape.GetPixelY(m_oShape.ViewModel.MyData.VerticalLocation[i]);
				}
				else if (i == m_oShape.ViewModel.MyData.VerticalLocation.Count)
				{
					// 最下行
					double nMiddle = m_oShape.GetPixelY(m_oShape.ViewModel.MyData.BorderThickness) / 2;
					// Reached only when at least one location exists; the last row runs from the
					// last location to the shape height. For example, locations at 100 and 200
					// pixels with height 300 and a 4-pixel border give rows [2,100), [100,200) and
					// [200,300).
					nTop = m_oShape.GetPixelY(m_oShape.ViewModel.MyData.VerticalLocation[i - 1]);
					nBottom = m_oShape.PixelSize.Height;
				}

				// 指定されたポイントがこの行に属しているかをチェックする
				if (nTop <= oTargetPoint.Y && oTargetPoint.Y < nBottom)
				{
					// Intervals are half-open, so a point exactly on a boundary belongs to the row
					// below it, and a Y equal to the height matches no row.
					nRow = i + 1;
					break;
				}
			}

			// （横）列を求める
			double nLeft = 0, nRight = 0;
			// Columns follow the same rules, using HorizontalLocation, pixel X and the shape
			// width.
			for (int i = 0; i < m_oShape.ViewModel.MyData.HorizontalLocation.Count + 1; i++)
			{
				// （横）列の起点から計算する
				if (i == 0)
				{
					// 最左列
					double nMiddle = m_oShape.GetPixelX(m_oShape.ViewModel.MyData.BorderThickness) / 2;
					nLeft = nMiddle;
					nRight = (m_oShape.ViewModel.MyData.HorizontalLocation.Count == 0) ? m_oShape.PixelSize.Width : m_oShape.GetPixelX(m_oShape.ViewModel.MyData.HorizontalLocation[i]);
				}
				else if (i < m_oShape.ViewModel.MyData.HorizontalLocation.Count)
				{
					// 将来生まれる可能性が有る列群
					nLeft = m_oShape.GetPixelX(m_oShape.ViewModel.MyData.HorizontalLocation[i - 1]);
					nRight = m_oShape.GetPixelX(m_oShape.ViewModel.MyData.HorizontalLocation[i]);
				}
				else if (i == m_oShape.ViewModel.MyData.HorizontalLocation.Count)
				{
					// 最右列
					double nMiddle = m_oShape.GetPixelX(m_oShape.ViewModel.MyData.BorderThickness) / 2;
					nLeft = m_oShape.GetPixelX(m_oShape.ViewModel.MyData.HorizontalLocation[i - 1]);
					nRight = m_oShape.PixelSize.Width;
				}

				// 指定されたポイントがこの列に属しているかをチェックする
				if (nLeft <= oTargetPoint.X && oTargetPoint.X < nRight)
				{
					nCol = i + 1;
					break;
				}
			}

			// Succeeds only when both a row and a column were found; the out values are 1-based.
			if (0 < nRow && 0 < nCol)
				bRet = true;

			return bRet;
		}

		/// <summary>
		/// 選択状態の線情報を取得する
		/// </summary>
		/// <param name="oTable"></param>
		/// <param name="oRect"></param>
		private Rect GetSelectedRect(Design.Data.Table oTable, int nStartRow, int nStartCol, int nEndRow, int nEndCol)
		{
			Rect oRect = new Rect();

			// 選択開始セルの位置関係によって、それぞれが逆さまになっている場合があるのでチェックする
			int nStartRowNew = nStartRow, nEndRowNew = nEndRow;
			int nStartColNew = nStartCol, nEndColNew = nEndCol;
			// The swap tests the selection fields rather than the parameters; in both callers the
			// two are the same values.
			if (this.m_nSelectStartRow > this.m_nSelectEndRow)
			{
				nStartRowNew = this.m_nSelectEndRow;
				nEndRowNew = this.m_nSelectStartRow;
			}
			if (this.m_nSelectStartCol > this.m_nSelectEndCol)
			{
				nStartColNew = this.m_nSelectEndCol;
				nEndColNew = this.m_nSelectStartCol;
			}

			// 選択領域が0の場合はRectを返さない
			if (nStartRowNew == 0 &&
				nEndRowNew == 0 &&
				nStartColNew == 0 &&
				nEndColNew == 0)
			{
				return oRect;
			}

			// 選択自体を無効にするかどうかを調べるために、ここで番地を取得する
			int nLeft = oTable.GetLeftLocation(nStartColNew);
			// Locations are table dot positions from the table's getters. A bottom or right at or
			// below 0 returns an empty rect.
			int nTop = oTable.GetTopLocation(nStartRowNew);
			int nBottom = oTable.GetBottomLocation(nEndRowNew);
			if (nBottom <= 0)
				return oRect;
			int nRight = oTable.GetRightLocation(nEndColNew);
			if (nRight <= 0)
				return oRect;

			// 余白
			double nBorderSpaceTop = 0;
			double nBorderSpaceBottom = 0;
			double nBorderSpaceLeft = 0;
			double nBorderSpaceRight = 0;

			// 選択セルが最上段にあるかどうかチェック
			if (nStartRowNew == 1)
			{
				// A selection touching the top row starts half a frame thickness lower, on the
				// frame's centre line. For example, a top at pixel 0 with a 4-pixel frame gives Y
				// 2.
				nBorderSpaceTop = m_oShape.GetPixelY(oTable.BorderThickness) / 2;
			}
			oRect.Y = m_oShape.GetPixelY(nTop) + nBorderSpaceTop;

			// 選択セルが最下段にあるかどうかチェック
			// 閉じ罫線が無いので、箱を完全に囲むために下に覆い被せる
			if (nEndRowNew == oTable.VerticalLocation.Count + 1)
			{
				// The bottom row is number VerticalLocation.Count + 1, and its height loses half
				// the frame thickness. The resulting height is clamped to 0.
				nBorderSpaceBottom = m_oShape.GetPixelY(oTable.BorderThickness) / 2;
			}
			oRect.Height = SetHeight((m_oShape.GetPixelY(nBottom) - oRect.Y) - nBorderSpaceBottom);

			// 選択セルが最左列にあるかどうかチェック
			if (nStartColNew == 1)
			{
				nBorderSpaceLeft = m_oShape.GetPixelX(oTable.BorderThickness) / 2;
			}
			// The first column gets the same half-frame inset on the left, and column
			// HorizontalLocation.Count + 1 gets it on the right.
			oRect.X = m_oShape.GetPixelX(nLeft) + nBorderSpaceLeft;

			// 選択セルが最右列にあるかどうかチェック
			if (nEndColNew == oTable.HorizontalLocation.Count + 1)
			{
				nBorderSpaceRight = m_oShape.GetPixelX(oTable.BorderThickness) / 2;
			}
			oRect.Width = SetWidth((m_oShape.GetPixelX(nRight) - oRect.X) - nBorderSpaceRight);

			return oRect;
		}

		/// <summary>
		/// 選択状態を行数・列数で取得する
		/// 1 <= nTopRow, 1 <= nLeftCol
		/// 1 <= nBottomRow <= RowCount
		/// 1 <= nRightCol <= ColumnCount
		/// </summary>
		/// <param name="oTable"></param>
		/// <param name="oRect"></param>
		private void GetSelectedArea(out int nTopRow, out int nBottomRow, out int nLeftCol, out int nRightCol)
		{
			// Copies the fields and swaps each axis on its own when the drag went up or left. For
			// example, start (3, 4) and end (1, 2) give rows 1–3 and columns 2–4. The values are
			// not checked against the table.
			nTopRow = m_nSelectStartRow;
			nBottomRow = m_nSelectEndRow;
			nLeftCol = m_nSelectStartCol;
			nRightCol = m_nSelectEndCol;

			// 開始に終了番地の方が大きい場合は逆さまにする
			if (m_nSelectStartRow > m_nSelectEndRow)
			{
				nTopRow = m_nSelectEndRow;
				nBottomRow = m_nSelectStartRow;
			}
			if (m_nSelectStartCol > m_nSelectEndCol)
			{
				nLeftCol = m_nSelectEndCol;
				nRightCol = m_nSelectStartCol;
			}
		}

		/// <summary>
		/// 幅を調整する
		/// </summary>
		/// <param name="nWidth"></param>
		/// <returns></returns>
		private static double SetWidth(double nWidth)
		{
			// A Rect rejects negative sizes, which arise when the shape is smaller than its border
			// or inset, so they become 0.
			if (nWidth < 0)
				return 0;
			return nWidth;
		}

		/// <summary>
		/// 高さを調整する
		/// </summary>
		/// <param name="nHeight"></param>
		/// <returns></returns>
		private static double SetHeight(double nHeight)
		{
			// Same clamp as SetWidth, applied to heights.
			if (nHeight < 0)
				return 0;
			return nHeight;
		}

		#endregion <<< PRIVATE MODEL METHOD >>>

		#region <<< CONTROLS METHOD >>>

		/// <summary>
		/// 描画の直前に呼ばれるメソッド
		/// 微妙に描画がスピードアップする
		/// </summary>
		/// <param name="drawingContext"></param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// パフォーマンスを向上させる目的で、文字描画と罫線描画を逆転する
			if (null != this.DrawGroup)
			{
				// 文字描画
				foreach (Drawing oChildDrawing in DrawGroup.Children)
				{
					// First pass: pen-less GeometryDrawings, such as the background fill, painted
					// at full opacity.
					GeometryDrawing oGeoDrawing = oChildDrawing as GeometryDrawing;
					if (oGeoDrawing != null && oGeoDrawing.Pen == null)
					{
						drawingContext.DrawDrawing(oChildDrawing);
					}
				}

				// ここから透過する
				drawingContext.PushOpacity(m_nShowOpacity);

				// 罫線描画
				foreach (Drawing oChildDrawing in DrawGroup.Children)
				{
					// Second pass, under the on color's opacity: the frame, ruled lines and both
					// overlays, all of which carry a pen. Children that are not GeometryDrawing
					// are skipped in both passes.
					GeometryDrawing oGeoDrawing = oChildDrawing as GeometryDrawing;
					// Brush と Penを比較。ペンはベタ黒、ヌードカラーのテーブルがこちら
					if (oGeoDrawing != null && oGeoDrawing.Pen != null)
					{
						drawingContext.DrawDrawing(oChildDrawing);
					}
				}

				// プッシュした数だけ回さないとプログラムがハングする
				drawingContext.Pop();
			}

			// Called after the table drawing, so anything the base class renders lands on top of
			// it.
			base.OnRender(drawingContext);
		}

		#endregion <<< CONTROLS METHOD >>>

	}
}
