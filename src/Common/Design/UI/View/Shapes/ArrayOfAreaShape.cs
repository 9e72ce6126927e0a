/*
 * Applies group operations to a list of area shapes: it computes their combined dot and pixel
 * bounds, reports whether every item allows mouse operation or rotation, and moves, aligns or
 * rotates all items together. Grid moves compute one offset from the combined bounds and apply it
 * to each item, so relative positions are kept. Alignment can keep each item's distance from a
 * group rectangle, and horizontal alignments leave cut-line items in place. Rotations share one
 * center taken from the bounds of the rotatable items.
 */
using System.Linq;
using System.Windows;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>AreaShapeBase派生クラスの配列</summary>
	public class ArrayOfAreaShape : ArrayOfShape<AreaShapeBase>
	{
		#region コンストラクタ

		/// <summary>コンストラクタ</summary>
		public ArrayOfAreaShape()
		{
		}
		/// <summary>コンストラクタ</summary>
		/// <param name="oInstance">ドット座標配列入力オブジェクト</param>
		public ArrayOfAreaShape(ArrayOfAreaShape oInstance)
		{
			// A null source yields an empty list; otherwise the same item objects are added, not
			// copies, so both lists share their shapes.
			if (oInstance == null)
			{
				return;
			}
			foreach (AreaShapeBase oItemInfo in oInstance)
			{
				this.Add(oItemInfo);
			}
		}
		#endregion

		#region プロパティ

		/// <summary>配列要素の持つ四角形</summary>
		public IntRect DotRect
		{
			get
			{
				// Starts from IntRect.Empty and unions each item's DotRect into it; an empty list
				// returns IntRect.Empty unchanged.
				IntRect rcResult = IntRect.Empty;
				foreach (AreaShapeBase oItem in this)
				{
					rcResult.Union(oItem.DotRect);
				}
				return rcResult;
			}
		}
		/// <summary>配列要素の持つ四角形(ピクセル座標、Zoom、IndentPixel込み、Rotation含)</summary>
		public Rect PixelRect
		{
			get
			{
				// Uses each item's rotated pixel rectangle; with no items Rect.Empty is returned,
				// and a WPF union with an empty rect yields the other rect.
				Rect rcResult = Rect.Empty;
				foreach (AreaShapeBase oItem in this)
				{
					rcResult.Union(oItem.PixelRectWithRotation);
				}
				return rcResult;
			}
		}
		/// <summary>配列要素の持つ四角形の中心点</summary>
		public IntPoint CenterPoint
		{
			get
			{
				return DotRect.Center;
			}
		}
		/// <summary>マウス操作可能か</summary>
		public bool CanMouseOperation
		{
			get
			{
				// True for an empty list, since no item can refuse; one item without mouse support
				// makes the whole list refuse it.
				foreach (AreaShapeBase oItem in this)
				{
					if (oItem.CanMouseOperation == false)
					{
						return false;
					}
				}
				return true;
			}
		}
		/// <summary>回転可能か</summary>
		public bool CanRotate
		{
			get
			{
				// Unlike CanMouseOperation, an empty list reports that it cannot rotate.
				if (this.Count == 0)
				{
					return false;
				}
				foreach (AreaShapeBase oItem in this)
				{
					if (oItem.CanRotate == false)
					{
						return false;
					}
				}
				return true;
			}
		}
		#endregion

		#region メソッド

		/// <summary>キャンバスの原点の変更を配列要素の位置に反映する</summary>
		/// <param name="oOriginPoint">キャンバス原点</param>
		public void AlignCanvasOriginPoint(Point oOriginPoint)
		{
			foreach (AreaShapeBase oItem in this)
			{
				oItem.AlignCanvasOriginPoint(oOriginPoint);
			}
		}
		/// <summary>オブジェクトを順方向へ移動</summary>
		/// <param name="eMoveDirection">移動方向</param>
		/// <param name="nOffset">移動量</param>
		/// <returns>オブジェクトが移動したか</returns>
		public bool Move(EnumMoveDirection eMoveDirection, int nOffset)
		{
			bool bResult = false;
			// Every item is asked to move, even after one has succeeded; the result is true if any
			// item moved.
			foreach (AreaShapeBase oItem in this)
			{
				if (oItem.Move(eMoveDirection, nOffset))
				{
					bResult = true;
				}
			}
			return bResult;
		}
		/// <summary>左方向へ移動してグリッド線に合わせる</summary>
		/// <param name="nGridInterval">グリッド間隔</param>
		/// <returns>オブジェクトが移動したか</returns>
		public bool MoveLeftAdjustGrid(int nGridInterval)
		{
			bool bResult = false;
			// A non-positive interval returns false before the modulo below, which would otherwise
			// divide by zero.
			if (nGridInterval <= 0)
			{
				return bResult;
			}
			IntRect rcResult = DotRect;
			// Distance from the combined left edge back to the previous grid line; an edge already
			// on a line moves a whole interval. For example, Left 23 with interval 10 moves 3 to
			// 20, and Left 20 moves 10 to 10.
			int nOffset = rcResult.Left % nGridInterval;
			if (nOffset == 0)
			{
				nOffset = nGridInterval;
			}
			// All items move by the same offset, so their layout relative to each other is kept.
			foreach (AreaShapeBase oItem in this)
			{
				if (oItem.Move(EnumMoveDirection.Left, nOffset))
				{
					bResult = true;
				}
			}
			return bResult;
		}
		/// <summary>上方向へ移動してグリッド線に合わせる</summary>
		/// <param name="nGridInterval">グリッド間隔</param>
		/// <returns>オブジェクトが移動したか</returns>
		public bool MoveUpAdjustGrid(int nGridInterval)
		{
			bool bResult = false;
			if (nGridInterval <= 0)
			{
				return bResult;
			}
			IntRect rcResult = DotRect;
			// Same rule on the top edge: Top 47 with interval 20 moves up 7 to 40.
			int nOffset = rcResult.Top % nGridInterval;
			if (nOffset == 0)
			{
				nOffset = nGridInterval;
			}
			foreach (AreaShapeBase oItem in this)
			{
				if (oItem.Move(EnumMoveDirection.Up, nOffset))
				{
					bResult = true;
				}
			}
			return bResult;
		}
		/// <summary>右方向へ移動してグリッド線に合わせる</summary>
		/// <param name="nGridInterval">グリッド間隔</param>
		/// <returns>オブジェクトが移動したか</returns>
		public bool MoveRightAdjustGrid(int nGridInterval)
		{
			bool bResult = false;
			if (nGridInterval <= 0)
			{
				return bResult;
			}
			IntRect rcResult = DotRect;
			// Distance to the next grid line past the right edge; an aligned edge moves a full
			// interval. For example, Right 23 with interval 10 moves 7 to 30, and Right 30 moves
			// 10 to 40.
			int nOffset = nGridInterval - (rcResult.Right % nGridInterval);
			foreach (AreaShapeBase oItem in this)
			{
				if (oItem.Move(EnumMoveDirection.Right, nOffset))
				{
					bResult = true;
				}
			}
			return bResult;
		}
		/// <summary>下方向へ移動してグリッド線に合わせる</summary>
		/// <param name="nGridInterval">グリッド間隔</param>
		/// <returns>オブジェクトが移動したか</returns>
		public bool MoveDownAdjustGrid(int nGridInterval)
		{
			bool bResult = false;
			if (nGridInterval <= 0)
			{
				return bResult;
			}
			IntRect rcResult = DotRect;
			// Same rule as the right case, applied to the bottom edge.
			int nOffset = nGridInterval - (rcResult.Bottom % nGridInterval);
			foreach (AreaShapeBase oItem in this)
			{
				if (oItem.Move(EnumMoveDirection.Down, nOffset))
				{
					bResult = true;
				}
			}
			return bResult;
		}
		/// <summary>上端揃えを行なう</summary>
		/// <param name="oRect">上端値として使用する矩形オブジェクト</param>
		public void AlignTop(IntRect oRect)
		{
			// グループ化の矩形が指定されていない場合
			AlignTop(oRect, IntRect.Empty);
		}
		/// <summary>上端揃えを行なう</summary>
		/// <param name="oRect">上端値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignTop(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				// Reset for each item so one item's offset never carries into the next.
				nOffset = 0;
				// With a group rectangle, each item keeps its distance from the group's top edge:
				// group Top 100, item Top 120 and oRect Top 50 put the item at 70. Without one,
				// every item's top becomes oRect.Top.
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					if (oItem.DotTop != oGroupRect.Top)
					{
						nOffset = oItem.DotTop - oGroupRect.Top;
					}
				}
				oItem.DotTop = oRect.Top + nOffset;
			}
		}
		/// <summary>下端揃えを行なう</summary>
		/// <param name="oRect">下端値として使用する矩形オブジェクト</param>
		public void AlignBottom(IntRect oRect)
		{
			AlignBottom(oRect, IntRect.Empty);
		}
		/// <summary>下端揃えを行なう</summary>
		/// <param name="oRect">下端値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignBottom(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				nOffset = 0;
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					if (oItem.DotBottom != oGroupRect.Bottom)
					{
						nOffset = oItem.DotBottom - oGroupRect.Bottom;
					}
				}
				oItem.DotBottom = oRect.Bottom + nOffset;
			}
		}
		/// <summary>左端揃えを行なう</summary>
		/// <param name="oRect">左端値として使用する矩形オブジェクト</param>
		public void AlignLeft(IntRect oRect)
		{
			AlignLeft(oRect, IntRect.Empty);
		}
		/// <summary>左端揃えを行なう</summary>
		/// <param name="oRect">左端値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignLeft(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				nOffset = 0;
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					if (oItem.DotLeft != oGroupRect.Left)
					{
						nOffset = oItem.DotLeft - oGroupRect.Left;
					}
				}
				// Cut-line items are skipped in left, right and horizontal-center alignment but
				// still take part in top, bottom and vertical-center alignment.
				if (oItem.ObjectData.ObjectType != EnumObjectType.RedArea)
				{
					oItem.DotLeft = oRect.Left + nOffset;
				}
			}
		}
		/// <summary>右端揃えを行なう</summary>
		/// <param name="oRect">右端値として使用する矩形オブジェクト</param>
		public void AlignRight(IntRect oRect)
		{
			AlignRight(oRect, IntRect.Empty);
		}
		/// <summary>右端揃えを行なう</summary>
		/// <param name="oRect">右端値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignRight(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				nOffset = 0;
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					if (oItem.DotRight != oGroupRect.Right)
					{
						nOffset = oItem.DotRight - oGroupRect.Right;
					}
				}
				if (oItem.ObjectData.ObjectType != EnumObjectType.RedArea)
				{
					oItem.DotRight = oRect.Right + nOffset;
				}
			}
		}
		/// <summary>水平中央揃えを行なう</summary>
		/// <param name="oRect">水平中央値として使用する矩形オブジェクト</param>
		public void AlignCenterX(IntRect oRect)
		{
			AlignCenterX(oRect, IntRect.Empty);
		}
		/// <summary>水平中央揃えを行なう</summary>
		/// <param name="oRect">水平中央値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignCenterX(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				nOffset = 0;
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					// Compares the item's alignment center with the group rectangle's center
					// rather than with an edge.
					if (oItem.DotAlignCenterX != oGroupRect.Center.X)
					{
						nOffset = oItem.DotAlignCenterX - oGroupRect.Center.X;
					}
				}
				if (oItem.ObjectData.ObjectType != EnumObjectType.RedArea)
				{
					oItem.DotAlignCenterX = oRect.Center.X + nOffset;
				}
			}
		}
		/// <summary>垂直中央揃えを行なう</summary>
		/// <param name="oRect">垂直中央値として使用する矩形オブジェクト</param>
		public void AlignCenterY(IntRect oRect)
		{
			AlignCenterY(oRect, IntRect.Empty);
		}
		/// <summary>垂直中央揃えを行なう</summary>
		/// <param name="oRect">垂直中央値として使用する矩形オブジェクト</param>
		/// <param name="oGroupRect">グループ化の座標情報</param>
		public void AlignCenterY(IntRect oRect, IntRect oGroupRect)
		{
			int nOffset = 0;
			foreach (AreaShapeBase oItem in this)
			{
				nOffset = 0;
				if (oGroupRect.Equals(IntRect.Empty) == false)
				{
					if (oItem.DotAlignCenterY != oGroupRect.Center.Y)
					{
						nOffset = oItem.DotAlignCenterY - oGroupRect.Center.Y;
					}
				}
				oItem.DotAlignCenterY = oRect.Center.Y + nOffset;
			}
		}
		/// <summary>右90度へ回転</summary>
		public void RotateRight90()
		{
			// The center is taken once before any item turns, so every item rotates about the same
			// point even as their rectangles change.
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				oItem.RotateRight90(oCenterPoint);
			}
		}
		/// <summary>左90度へ回転</summary>
		public void RotateLeft90()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				oItem.RotateLeft90(oCenterPoint);
			}
		}
		/// <summary>180度へ回転</summary>
		public void Rotate180()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				oItem.Rotate180(oCenterPoint);
			}
		}
		/// <summary>0度へ回転</summary>
		public void UpdateRotate0()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				// Each item turns by the step from its current rotation to 0 degrees; an item
				// already at 0 is only repositioned around the shared center, and a rotation
				// outside the four values leaves the item untouched.
				switch (oItem.ObjectData.Rotation)
				{
				case EnumRotation.Rotation0:
					oItem.MoveRotateCenter(oCenterPoint, 0);
					break;
				case EnumRotation.Rotation90:
					oItem.RotateRight90(oCenterPoint);
					break;
				case EnumRotation.Rotation180:
					oItem.Rotate180(oCenterPoint);
					break;
				case EnumRotation.Rotation270:
					oItem.RotateLeft90(oCenterPoint);
					break;
				}
			}
		}
		/// <summary>90度へ回転</summary>
		public void UpdateRotate90()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				// A left turn adds 90 degrees here: an item at 0 reaches 90 by RotateLeft90, one
				// at 180 by RotateRight90 and one at 270 by Rotate180.
				switch (oItem.ObjectData.Rotation)
				{
				case EnumRotation.Rotation0:
					oItem.RotateLeft90(oCenterPoint);
					break;
				case EnumRotation.Rotation90:
					oItem.MoveRotateCenter(oCenterPoint, 90);
					break;
				case EnumRotation.Rotation180:
					oItem.RotateRight90(oCenterPoint);
					break;
				case EnumRotation.Rotation270:
					oItem.Rotate180(oCenterPoint);
					break;
				}
			}
		}
		/// <summary>180度へ回転</summary>
		public void UpdateRotate180()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				switch (oItem.ObjectData.Rotation)
				{
				case EnumRotation.Rotation0:
					oItem.Rotate180(oCenterPoint);
					break;
				case EnumRotation.Rotation90:
					oItem.RotateLeft90(oCenterPoint);
					break;
				case EnumRotation.Rotation180:
					oItem.MoveRotateCenter(oCenterPoint, 180);
					break;
				case EnumRotation.Rotation270:
					oItem.RotateRight90(oCenterPoint);
					break;
				}
			}
		}
		/// <summary>270度へ回転</summary>
		public void UpdateRotate270()
		{
			IntPoint oCenterPoint	= GetCenterPoint();
			foreach (AreaShapeBase oItem in this)
			{
				switch (oItem.ObjectData.Rotation)
				{
				// An item at 0 reaches 270 by one right turn, the same turn that takes an item at
				// 90 back to 0 in UpdateRotate0.
				case EnumRotation.Rotation0:
					oItem.RotateRight90(oCenterPoint);
					break;
				case EnumRotation.Rotation90:
					oItem.Rotate180(oCenterPoint);
					break;
				case EnumRotation.Rotation180:
					oItem.RotateLeft90(oCenterPoint);
					break;
				case EnumRotation.Rotation270:
					oItem.MoveRotateCenter(oCenterPoint, 270);
					break;
				}
			}
		}
		/// <summary>中心の座標を獲得</summary>
		/// <returns>中心の座標</returns>
		private IntPoint GetCenterPoint()
		{
			IntRect rcContain = IntRect.Empty;
			foreach (AreaShapeBase oItem in this)
			{
				// Only rotatable items shape the center, so fixed items do not pull it.
				if (oItem.CanRotate)
				{
					IntRect rcRelative = oItem.DotRect;
					// A free-direction line is measured by GetFreeLineRect instead of its DotRect;
					// if ObjectData is not a Line, the as cast gives null and DotRect is kept.
					if (oItem.ShapeType == EnumShapeType.Line)
					{
						TELRIVIA.MLV5.Common.Design.Data.Line oInfo = oItem.ObjectData as TELRIVIA.MLV5.Common.Design.Data.Line;
						if ((oInfo != null)
						 && (oInfo.Direction == EnumDirection.Free))
						{
							rcRelative = oInfo.GetFreeLineRect();
						}
					}
					rcContain.Union(rcRelative);
				}
			}
			return rcContain.Center;
		}
		#endregion
	}
}
