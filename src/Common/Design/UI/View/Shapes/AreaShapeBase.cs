using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Controls;
using TELRIVIA.MLV5.Effects;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// XAML child elements of this control go into ShapeContents, which is the children collection
	/// of the grdShapes grid loaded in Initialize, so that content sits beneath the two overlay
	/// rectangles declared after grdShapes in the template.
	/// </summary>
	[ContentProperty("ShapeContents")]
	public class AreaShapeBase : ShapeBase, IDisposable	//! IDisposable非継承クラス対応
	{
		#region 定数

		/// <summary>
		/// Chosen per instance through the constructor. Only None lets Rotate(EnumRotation)
		/// recompute ObjectData.X/Y and the render transforms; with Reverse or Red that method only
		/// records the new rotation.
		/// </summary>
		public enum EnumEffectType
		{
			None,
			Reverse,
			Red,
		}

		#endregion

		#region フィールド

		/// <summary>
		/// Inner grid holding the shape's visuals; it is also the source of every VisualBrush used
		/// to fill the overlay rectangles.
		/// </summary>
		private Grid m_oShapeGrid;
		/// <summary>
		/// Template rectangle shown by ShowRedOverlay, carrying the red OverlayRedEffect over a
		/// brush of the shape's own visual.
		/// </summary>
		protected Rectangle m_oRedOverlayShape;
		/// <summary>
		/// Template rectangle used by ShowRedErrorOverlay with an orange effect; GetOverlayClip
		/// produces the orange geometry meant for it.
		/// </summary>
		protected Rectangle m_oRedErrorOverlayShape;
		/// <summary>
		/// Created lazily by ShowBlackWhiteOverlay and added to ShapeContents;
		/// HideBlackWhiteOverlay removes it and sets it back to null.
		/// </summary>
		private Rectangle m_oBlackWhiteOverlayShape;
		/// <summary>
		/// Disposed and cleared in Dispose; exposed through BlackWhiteShape.
		/// </summary>
		protected AreaShapeBase m_oBlackWhiteShape;
		private bool m_bPlaced;
		/// <summary>
		/// Adorner currently attached for the status display; DisplayColorObjectStatus removes it
		/// and may replace it.
		/// </summary>
		private ObjectStatusAdorner m_oObjectStatusAdorner;
		/// <summary>
		/// First member of the RenderTransform group: shifts the element by the canvas origin.
		/// Place stores the negated origin, AlignCanvasOriginPoint the origin as given.
		/// </summary>
		private TranslateTransform m_oTranslateOrigin;
		/// <summary>
		/// Second member of the group: corrects the centre shift that a quarter or half turn
		/// causes. Set by Place, UpdateWidthHeight and Rotate(EnumRotation).
		/// </summary>
		protected TranslateTransform m_oTranslateRotate;
		/// <summary>
		/// Last member of the group, so its centre must include both translations;
		/// UpdateCanvasRotate, Place and Rotate(EnumRotation) compute it that way.
		/// </summary>
		private RotateTransform m_oRotate;
		/// <summary>
		/// Cached rotation returned by the Rotation getter. It changes only in the constructor and
		/// in Rotate(EnumRotation), never in the Rotation setter.
		/// </summary>
		private EnumRotation m_eRotation;
		/// <summary>
		/// True while ObjectData.X/Y are being rewritten as part of a rotation; the X and Y cases
		/// of Data_PropertyChanged then skip NotifyAreaChanged.
		/// </summary>
		protected bool m_bRotating;
		/// <summary>
		/// Guards m_oPointRotation0 so the Rotation0 anchor is captured once per
		/// Rotate(EnumRotation) call; reset at the end of that call.
		/// </summary>
		private bool m_bIsPointRotaion0;
		/// <summary>
		/// Anchor location at Rotation0, captured at the start of Rotate(EnumRotation) before any
		/// data is changed.
		/// </summary>
		private IntPoint m_oPointRotation0;
		/// <summary>
		/// Effect type fixed at construction; see EnumEffectType.
		/// </summary>
		protected EnumEffectType m_oEffectType;
		/// <summary>
		/// Created by ShowReverseOverlay on first use and kept in ShapeContents for later calls.
		/// </summary>
		protected ReverseShapeContent m_oReverseShape;
		/// <summary>
		/// Message returned through sError by IsValidOverlayColorPrinter when a disallowed overlap
		/// is found.
		/// </summary>
		protected const string ERROR_COLOR_OVERLAY = "カラープリンタでは、バーコード、2次元コード、コンポジットシンボルとグラフィックを重ねて配置できません。";
		/// <summary>
		/// Reverse shapes behind this one that overlapped it on the last ShowBackObjectsOverlay
		/// pass, kept so a shape that stops overlapping is still refreshed once on the next pass.
		/// </summary>
		private List<AreaShapeBase> m_oPreviouseIntersectBackObjects;
		/// <summary>
		/// Same bookkeeping for reverse shapes in front, filled by ShowFrontReverseObjects and
		/// NotifyIntersectFrontReverseObjects.
		/// </summary>
		private List<AreaShapeBase> m_oPreviouseIntersectFrontObjects;
		/// <summary>
		/// Set by SetRenderErrorStatus; a non-null value makes ShowRenderErrorStatus show an error
		/// tooltip and adorner, and ClearRenderErrorStatus resets both.
		/// </summary>
		protected Exception m_oRenderException;

		#endregion

		#region イベントハンドラ

        /// <summary>
        /// Raised by NotifyAreaChanged after size or rotation changes, and after X or Y changes
        /// that are not part of a rotation.
        /// </summary>
        public event EventHandler AreaChanged;

        /// <summary>
        /// Raised by SelectedAdornerResizing with the resizing rectangle converted to canvas
        /// pixels.
        /// </summary>
        public event EventHandler<ResizingEventArgs> Resizing;

		#endregion

		#region 基本サイズ

        /// <summary>
        /// Carries the rectangle handed to Resizing handlers; it cannot be changed after
        /// construction.
        /// </summary>
        public class ResizingEventArgs : EventArgs
        {
            private Rect m_oResizingRect;

            public ResizingEventArgs(Rect oResizingRect)
            {
                m_oResizingRect = oResizingRect;
            }

            public Rect ResizingRect
            {
                get { return m_oResizingRect; }
            }
        }

        /// <summary>
        /// 重なり領域と色の情報
        /// </summary>
        protected class IntersectInfo
        {
            /// <summary>
            /// Rect is in shape-local pixels, already mapped through the shape's rotation by
            /// GetOverlayClip; Color decides whether the area goes into the red geometry or the
            /// orange error geometry.
            /// </summary>
            private Rect m_oRect;
            private Color m_oColor;

            public IntersectInfo(Rect oRect, Color oColor)
            {
                m_oRect = oRect;
                m_oColor = oColor;
            }

            public Rect Rect
            {
                get { return m_oRect; }
            }

            public Color Color
            {
                get { return m_oColor; }
            }

            public int ArgbColor
            {
                get { return LibImage.ToArgb(m_oColor); }
            }

            /// <summary>
            /// Uses Rect.Contains, so points lying on the rectangle's edges count as inside.
            /// </summary>
            public bool ContainsPoint(int nX, int nY)
            {
                return m_oRect.Contains(nX, nY);
            }
        }

        #endregion

		#region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public AreaShapeBase()
		{
			// The parameterless constructor only loads the template: it creates no transforms and
			// registers no handlers, so m_oRotate and both translations stay null for instances
			// built this way.
			Initialize();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public AreaShapeBase(EnumShapeType eShapeType, ShapesViewModelBase oObjectViewModel, DesignViewModelBase oViewModel, EnumEffectType oEffectType = EnumEffectType.None)
			: base(eShapeType, oObjectViewModel, oViewModel)
		{
			// Stored first because Rotate(EnumRotation) consults it whenever a rotation change
			// arrives.
			m_oEffectType = oEffectType;
			// ObjectData may be null here; the cached rotation then keeps the enum's default
			// value, and UpdateRect below returns early as well.
			if (ObjectData != null)
			{
				m_eRotation = ObjectData.Rotation;
			}

			m_bRotating = false;
			m_bIsPointRotaion0 = false;

			// 初期状態にする
			Initialize();

			// Copies ObjectData's X, Y, width and height into the view model through its SetDot
			// methods so the element's layout matches the data from the start.
			UpdateRect();

			// Transform を作成  ※ 追加・修正の場合は Rotate のなかでも Transform が行われる。
			TransformGroup oGroup = new TransformGroup();
			// Order matters: origin translation, then rotation correction, then the rotation
			// itself. WPF applies TransformGroup children in sequence, which is why every rotation
			// centre computed later adds both translation offsets.
			m_oTranslateOrigin = new TranslateTransform();
			oGroup.Children.Add(m_oTranslateOrigin);
			m_oTranslateRotate = new TranslateTransform();
			oGroup.Children.Add(m_oTranslateRotate);
			m_oRotate = new RotateTransform();
			oGroup.Children.Add(m_oRotate);
			// Set as a render transform, so shifting and rotating change only how the element is
			// drawn, not the layout slot the view model assigns.
			this.RenderTransform = oGroup;

			// イベント ハンドラ を登録
			this.Loaded += new RoutedEventHandler(AreaShapeBase_Loaded);
			// Both handlers have empty bodies.
			this.Unloaded += new RoutedEventHandler(AreaShapeBase_Unloaded);

			this.Focusable = true;					// フォーカスを許可する
			this.FocusVisualStyle = null;			// フォーカス時の表示を無効にする
		}

		#endregion

		#region プロパティ

        /// <summary>
        /// オブジェクトのUI要素
        /// </summary>
        public virtual UIElementCollection ShapeContents
        {
            // Valid only after Initialize has found grdShapes. It returns the inner grid's
            // children, not the root grid's, so the template's overlay rectangles are not part of
            // this collection.
            get { return m_oShapeGrid.Children; }
        }

        /// <summary>
        /// 描画用ツールです。
        /// </summary>
        public virtual DrawingGroup DrawGroup
        {
            // Null in this class; a derived class that draws through a DrawingGroup returns it,
            // and GetOverlayClip then uses its Bounds instead of the full pixel size as the base
            // area.
            get { return null; }
        }

        /// <summary>
        /// 高速表示用の黒白Shapeです。
        /// </summary>
        public AreaShapeBase BlackWhiteShape
        {
            get { return m_oBlackWhiteShape; }
        }

        /// <summary>
        /// ドット単位の座標Xです。
        /// </summary>
        public virtual int DotX
        {
            // Raw stored X: the anchor corner, which sits on a different side of the visible box
            // for each rotation (see DotRect).
            get { return ObjectData.X; }
        }

        /// <summary>
        /// ドット単位のX座標オフセットです。
        /// </summary>
        public virtual int DotXOffset
        {
            // Zero here; Rotate(EnumRotation) adds or subtracts the X and Y offsets, swapping them
            // on quarter turns, when it places the shape after a rotation.
            get { return 0; }
        }

        /// <summary>
        /// ドット単位の座標Yです。
        /// </summary>
        public virtual int DotY
        {
            get { return ObjectData.Y; }
        }

        /// <summary>
        /// ドット単位のY座標オフセットです。
        /// </summary>
        public virtual int DotYOffset
        {
            get { return 0; }
        }

        /// <summary>
        /// ドット単位の座標です。
        /// </summary>
        public IntPoint DotLocation
        {
            get { return new IntPoint(DotX, DotY); }
            // The setter writes ObjectData.Location, while the getter reads the virtual DotX/DotY,
            // so in a derived class the two need not round-trip.
            set { ObjectData.Location = value; }
        }

        /// <summary>
        /// ドット単位の幅です。
        /// </summary>
        public int DotWidth
        {
            // Width and height are stored unrotated: at 90 or 270 degrees DotWidth is the visible
            // height and DotHeight the visible width.
            get { return ObjectData.AreaShapeWidth; }
            set { ObjectData.AreaShapeWidth = value; }
        }

        /// <summary>
        /// ドット単位の高さです。
        /// </summary>
        public int DotHeight
        {
            get { return ObjectData.AreaShapeHeight; }
            set { ObjectData.AreaShapeHeight = value; }
        }

        /// <summary>
        /// ドット単位の大きさです。
        /// </summary>
        public IntSize DotSize
        {
            get { return new IntSize(DotWidth, DotHeight); }
            set { ObjectData.AreaShapeSize = value; }
        }

        /// <summary>
        /// ドット単位の領域です。
        /// </summary>
        public IntRect DotRect
        {
            // Turns anchor plus unrotated size into the visible axis-aligned box. Example:
            // Rotation90 with X=100, Y=200, width 50 and height 20 gives (100, 150, 20, 50), since
            // the box extends upward from the anchor. An unknown rotation gives IntRect.Empty.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return new IntRect(DotX, DotY, DotWidth, DotHeight);
                    case EnumRotation.Rotation90:
                        return new IntRect(DotX, DotY - DotWidth, DotHeight, DotWidth);
                    case EnumRotation.Rotation180:
                        return new IntRect(DotX - DotWidth, DotY - DotHeight, DotWidth, DotHeight);
                    case EnumRotation.Rotation270:
                        return new IntRect(DotX - DotHeight, DotY, DotHeight, DotWidth);
                    default:
                        return IntRect.Empty;
                }
            }
            // Inverse of the getter. Feeding back (100, 150, 20, 50) at Rotation90 stores location
            // (100, 200) and size (50, 20). An unknown rotation leaves the data unchanged.
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        DotLocation = value.Location;
                        DotSize = value.Size;
                        break;
                    case EnumRotation.Rotation90:
                        DotLocation = new IntPoint(value.X, value.Y + value.Height);
                        DotSize = new IntSize(value.Height, value.Width);
                        break;
                    case EnumRotation.Rotation180:
                        DotLocation = new IntPoint(value.X + value.Width, value.Y + value.Height);
                        DotSize = value.Size;
                        break;
                    case EnumRotation.Rotation270:
                        DotLocation = new IntPoint(value.X + value.Width, value.Y);
                        DotSize = new IntSize(value.Height, value.Width);
                        break;
                }
            }
        }

        /// <summary>
        /// オブジェクトの領域
        /// </summary>
        public IntRect DotRectEx
        {
            // Same as DotRect except for free-direction lines, whose box comes from the line data
            // because anchor and size do not describe their endpoints.
            get
            {
                IntRect oRect = DotRect;
                if (this.ShapeType == EnumShapeType.Line)
                {
                    var oLineData = ObjectData as Data.Line;
                    if (oLineData != null && oLineData.Direction == EnumDirection.Free)
                    {
                        oRect = oLineData.GetFreeLineRect();
                    }
                }
                return oRect;
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位の上端です。
        /// </summary>
        public int DotTop
        {
            // Top edge of the visible box, equal to DotRect.Top for each rotation; the setter
            // moves only ObjectData.Y and keeps the size. Example: Rotation180 with Y=200 and
            // height 20 has top 180, and setting the top to 100 stores Y=120.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotY;
                    case EnumRotation.Rotation90:
                        return DotY - DotWidth;
                    case EnumRotation.Rotation180:
                        return DotY - DotHeight;
                    case EnumRotation.Rotation270:
                        return DotY;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.Y = value;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.Y = value + DotWidth;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.Y = value + DotHeight;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.Y = value;
                        break;
                }
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位の下端です。
        /// </summary>
        public int DotBottom
        {
            // Bottom edge of the visible box; at 90 and 180 degrees the anchor already lies on the
            // bottom, so the value equals Y there.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotY + DotHeight;
                    case EnumRotation.Rotation90:
                        return DotY;
                    case EnumRotation.Rotation180:
                        return DotY;
                    case EnumRotation.Rotation270:
                        return DotY + DotWidth;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.Y = value - DotHeight;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.Y = value;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.Y = value; ;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.Y = value - DotWidth;
                        break;
                }
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位の左端です。
        /// </summary>
        public int DotLeft
        {
            // Left edge; at 180 degrees the box extends left of the anchor by DotWidth, at 270 by
            // DotHeight, because width and height swap on quarter turns.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotX;
                    case EnumRotation.Rotation90:
                        return DotX;
                    case EnumRotation.Rotation180:
                        return DotX - DotWidth;
                    case EnumRotation.Rotation270:
                        return DotX - DotHeight;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.X = value;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.X = value;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.X = value + DotWidth;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.X = value + DotHeight;
                        break;
                }
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位の右端です。
        /// </summary>
        public int DotRight
        {
            // Right edge; the setter subtracts the extent lying right of the anchor, which is zero
            // at 180 and 270 degrees.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotX + DotWidth;
                    case EnumRotation.Rotation90:
                        return DotX + DotHeight;
                    case EnumRotation.Rotation180:
                        return DotX;
                    case EnumRotation.Rotation270:
                        return DotX;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.X = value - DotWidth;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.X = value - DotHeight;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.X = value;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.X = value;
                        break;
                }
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位のY方向中央です。
        /// </summary>
        public int DotAlignCenterY
        {
            // Vertical centre of the visible box using integer halves, so an odd extent rounds
            // toward the anchor. Example: Rotation0 with Y=10 and height 5 gives 12, and setting
            // 12 stores Y=10 again.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotY + DotHeight / 2;
                    case EnumRotation.Rotation90:
                        return DotY - DotWidth / 2;
                    case EnumRotation.Rotation180:
                        return DotY - DotHeight / 2;
                    case EnumRotation.Rotation270:
                        return DotY + DotWidth / 2;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.Y = value - DotHeight / 2;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.Y = value + DotWidth / 2;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.Y = value + DotHeight / 2;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.Y = value - DotWidth / 2;
                        break;
                }
            }
        }

        /// <summary>
        /// 回転を考慮したドット単位のX方向中央です。
        /// </summary>
        public int DotAlignCenterX
        {
            // Horizontal counterpart of DotAlignCenterY, with the same integer halving and the
            // same rounding toward the anchor.
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return DotX + DotWidth / 2;
                    case EnumRotation.Rotation90:
                        return DotX + DotHeight / 2;
                    case EnumRotation.Rotation180:
                        return DotX - DotWidth / 2;
                    case EnumRotation.Rotation270:
                        return DotX - DotHeight / 2;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        ObjectData.X = value - DotWidth / 2;
                        break;
                    case EnumRotation.Rotation90:
                        ObjectData.X = value - DotHeight / 2;
                        break;
                    case EnumRotation.Rotation180:
                        ObjectData.X = value + DotWidth / 2;
                        break;
                    case EnumRotation.Rotation270:
                        ObjectData.X = value + DotHeight / 2;
                        break;
                }
            }
        }

        /// <summary>
        /// UI座標(ピクセル)単位のXです。
        /// </summary>
        public double PixelX
        {
            // The pixel position comes from the view model rather than from this element's own
            // layout values.
            get { return m_oViewModel.GetPixelX(this); }
        }

        /// <summary>
        /// UI座標(ピクセル)単位のYです。
        /// </summary>
        public double PixelY
        {
            get { return m_oViewModel.GetPixelY(this); }
        }

        /// <summary>
        /// UI座標(ピクセル)単位の幅です。
        /// </summary>
        public double PixelWidth
        {
            // FrameworkElement.Width, which is NaN until something assigns it; PixelRect and
            // PixelRectWithRotation return Rect.Empty in that case.
            get { return this.Width; }
        }

        /// <summary>
        /// UI座標(ピクセル)単位の高さです。
        /// </summary>
        public double PixelHeight
        {
            get { return this.Height; }
        }

        /// <summary>
        /// UI座標(ピクセル)単位の大きさです。
        /// </summary>
        public Size PixelSize
        {
            get { return new Size(PixelWidth, PixelHeight); }
        }

        /// <summary>
        /// UI座標(ピクセル)単位の領域です。
        /// </summary>
        public Rect PixelRect
        {
            get
            {
                double nX = PixelX;
                double nY = PixelY;
                double nWidth = PixelWidth;
                double nHeight = PixelHeight;

                if (double.IsNaN(nX) || double.IsNaN(nY) || double.IsNaN(nWidth) || double.IsNaN(nHeight))
                {
                    return Rect.Empty;
                }

                return new Rect(nX, nY, nWidth, nHeight);
            }
        }

        /// <summary>
        /// UI座標(ピクセル)単位の画像領域です。（余白を含む）
        /// </summary>
        public virtual Rect PixelRectWithRotation
        {
            // Same rotation mapping as DotRect, in pixels, from the view model's position and this
            // element's Width and Height. Example: Rotation270 at (40, 10) with width 30 and
            // height 8 gives (32, 10, 8, 30).
            get
            {
                double nX = PixelX;
                double nY = PixelY;
                double nWidth = PixelWidth;
                double nHeight = PixelHeight;

                if (double.IsNaN(nX) || double.IsNaN(nY) || double.IsNaN(nWidth) || double.IsNaN(nHeight))
                {
                    return Rect.Empty;
                }

                switch (this.Rotation)
                {
                    case EnumRotation.Rotation0:
                        return new Rect(nX, nY, nWidth, nHeight);
                    case EnumRotation.Rotation90:
                        return new Rect(nX, nY - nWidth, nHeight, nWidth);
                    case EnumRotation.Rotation180:
                        return new Rect(nX - nWidth, nY - nHeight, nWidth, nHeight);
                    case EnumRotation.Rotation270:
                        return new Rect(nX - nHeight, nY, nHeight, nWidth);
                    default:
                        return Rect.Empty;
                }
            }
        }

        /// <summary>
        /// 回転を全て戻した場合に原点となるドット単位の座標です。
        /// </summary>
        public IntPoint OriginDotLocation
        {
            // Where the anchor would be at Rotation0 after turning about the box centre; each case
            // matches GetRotationLocation(Rotation0). Example: Rotation180 at (60, 20) with size
            // 60 by 20 gives (0, 0).
            get
            {
                switch (this.Rotation)
                {
                    case EnumRotation.Rotation90:
                        // At 90° the Y term uses half of (W+H), the same value as
                        // GetRotationLocation gives for Rotation0.
                        return new IntPoint(DotX - (DotWidth - DotHeight) / 2, DotY - (DotWidth + DotHeight) / 2);
                    case EnumRotation.Rotation180:
                        return new IntPoint(DotX - DotWidth, DotY - DotHeight);
                    case EnumRotation.Rotation270:
                        return new IntPoint(DotX - (DotWidth + DotHeight) / 2, DotY + (DotWidth - DotHeight) / 2);
                    default:
                        return new IntPoint(DotX, DotY);
                }
            }
        }

        /// <summary>
        /// 回転を取得、設定します。
        /// </summary>
        public EnumRotation Rotation
        {
            // The getter returns the cached m_eRotation while the setter writes
            // ObjectData.Rotation, so the getter shows a new value only once Data_PropertyChanged
            // has handled "Rotation" and called Rotate(EnumRotation).
            get { return m_eRotation; }
            set { ObjectData.Rotation = value; }
        }

        /// <summary>
        /// マウス操作が可能かどうかを取得します。
        /// </summary>
        public bool CanMouseOperation
        {
            get { return ObjectData.CanMouseOperation; }
        }

        /// <summary>
        /// 回転可能かどうかを取得します。
        /// </summary>
        public virtual bool CanRotate { get; protected set; }

        /// <summary>
        /// X方向に移動可能かどうかを取得します。
        /// </summary>
        public bool CanMoveX { get; protected set; }

        /// <summary>
        /// グラフィックオブジェクトがドロップ可能かどうかを取得します。
        /// </summary>
        public virtual bool CanDropGraphic { get; protected set; }

        /// <summary>
        /// 画像オブジェクトがドロップ可能かどうかを取得します。
        /// </summary>
        public virtual bool CanDropImage { get; protected set; }

        /// <summary>
        /// 保存・印刷ができるオブジェクトかどうかを取得します。
        /// </summary>
        public virtual bool IsEnableObject
        {
            // False in this class; GetOverlayClip and IsValidOverlayColorPrinter consider another
            // shape only when this returns true for it.
            get { return false; }
        }

        /// <summary>
        /// 描画用サイズ情報
        /// </summary>
        /// <remarks>回転を考慮しない</remarks>
        public virtual System.Windows.Rect DrawingPixcelRect
        {
            // Keeps only the size of PixelRectWithRotation and places it at (0, 0); an override
            // may use another origin, and GetOverlayClip shifts its clips when that origin is
            // negative.
            get { return new Rect(this.PixelRectWithRotation.Size); }
        }

        /// <summary>
        /// 描画用領域情報
        /// </summary>
        /// <remarks>
        /// <para>回転を考慮しない</para>
        /// </remarks>
        public virtual IntRect DrawingRect
        {
            get
            {
                // Converts the pixel drawing rectangle back to dots, using GetDotX for X and width
                // and GetDotY for Y and height. GetOverlayClip adds this X and Y to the shape's
                // dot box and takes its size from here.
                return new IntRect()
                {
                    X = this.m_oViewModel.GetDotX(this.DrawingPixcelRect.X)
                    , Y = this.m_oViewModel.GetDotY(this.DrawingPixcelRect.Y)
                    , Width = this.m_oViewModel.GetDotX(this.DrawingPixcelRect.Width)
                    , Height = this.m_oViewModel.GetDotY(this.DrawingPixcelRect.Height)
                };
            }
        }

        /// <summary>
        /// Overlayの表示が行われたかどうかを取得します。
        /// </summary>
        protected bool IsPlaced
        {
            get { return m_bPlaced; }
        }

        /// <summary>
        /// 文字列サイズの補正値を取得します。
        /// </summary>
        protected double ZoomScale
        {
            get
            {
                return m_oViewModel.DisplaySettings.ZoomScale;
            }
        }


        #endregion


        #region 公開メソッド

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        private void Initialize()
		{
			// Builds the control template from inline XAML: a transparent root grid holding
			// grdShapes and the two overlay rectangles, which stack above grdShapes by declaration
			// order. ApplyTemplate must run before FindName so the named parts exist for this
			// control. Any exception is caught here, leaving whichever fields were not yet
			// assigned null.
			try
			{
                string sAreaShapeBaseXaml =
                    ("<ControlTemplate\t" +
                    "xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'" +
                    "\txmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
                    "\t<Grid Name='grdRoot' Background='Transparent'>" +
                    "\t\t<Grid Name='grdShapes' />" +
                    "\t\t<Rectangle Name='shpOverlay' />" +
                    "\t\t<Rectangle Name='shpErrOverlay' />" +
                    "\t</Grid>" +
                    "</ControlTemplate>");

                // The XAML is plain ASCII text, so ASCII bytes are enough for XamlReader.Load.
                byte[] areaShapeBaseBytes = System.Text.Encoding.ASCII.GetBytes(sAreaShapeBaseXaml);
                MemoryStream ms = new MemoryStream(areaShapeBaseBytes);
                this.Template = (ControlTemplate)XamlReader.Load(ms);

                this.ApplyTemplate();

				m_oShapeGrid = this.Template.FindName("grdShapes", this) as Grid;

				// 赤表示オーバーレイ
                m_oRedOverlayShape = this.Template.FindName("shpOverlay", this) as Rectangle;
                // Effects are attached once here; ShowRedErrorOverlay assigns a fresh orange
                // effect each time it shows.
                m_oRedOverlayShape.Effect = new OverlayRedEffect(Colors.Red);

				// エラー表示オーバーレイ
                m_oRedErrorOverlayShape = this.Template.FindName("shpErrOverlay", this) as Rectangle;
                m_oRedErrorOverlayShape.Effect = new OverlayRedEffect(Colors.Orange);

			}
			catch
			{
			}
		}

		#region UI要素の作成/設定

		private void UpdateCanvasRotate()
		{
			// The rotation is the last transform in the group, so its centre must be given after
			// both translations: half the element size plus the two offsets.
			m_oRotate.CenterX = PixelWidth / 2 + m_oTranslateOrigin.X + m_oTranslateRotate.X;
			m_oRotate.CenterY = PixelHeight / 2 + m_oTranslateOrigin.Y + m_oTranslateRotate.Y;
		}


		#endregion

		protected override void OnPrinterChanged()
		{
			// Re-syncs the view-model box and the rotation corrections before the base class
			// reacts to the printer change.
			UpdateRect();
			UpdateWidthHeight();
			base.OnPrinterChanged();
		}

        /// <summary>
        /// Release unmanged resources
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed first; then the black-and-white copy is released, overlays
            // hidden, ShapeContents emptied and the overlap lists cleared.
            base.Dispose();

            if (m_oReverseShape != null)
			{
				m_oReverseShape = null;
			}

			if (m_oBlackWhiteShape != null)
			{
				m_oBlackWhiteShape.Dispose();
				m_oBlackWhiteShape = null;
			}

			// HideBlackWhiteOverlay removes its rectangle from ShapeContents and so runs before
			// the Clear below.
			HideBlackWhiteOverlay();
			HideRedOverlay();
			HideRedErrorOverlay();

			// All released
			ShapeContents.Clear();

			if (m_oPreviouseIntersectBackObjects != null)
			{
				m_oPreviouseIntersectBackObjects.Clear();
				m_oPreviouseIntersectBackObjects = null;
			}
			if (m_oPreviouseIntersectFrontObjects != null)
			{
				m_oPreviouseIntersectFrontObjects.Clear();
				m_oPreviouseIntersectFrontObjects = null;
			}
		}

        #endregion

        #region 内部メソッド

        /// <summary>
        /// キャンバス回転の原点中央を作成された場所にセットします。
        /// </summary>
        public void AlignCanvasOriginPoint(Point oOriginPoint)
		{
			// Unlike Place, which stores the negated origin, this assigns the point as given; the
			// rotation centre is then recomputed to follow it.
			m_oTranslateOrigin.X = oOriginPoint.X;
			m_oTranslateOrigin.Y = oOriginPoint.Y;
			// キャンバス回転の中心を作成された場所にセットします。
			UpdateCanvasRotate();
		}

        /// <summary>
        /// AreaShapeが変更された通知します。
        /// </summary>
        protected void NotifyAreaChanged()
        {
            // The delegate is copied first so a handler removed between the check and the call
            // cannot cause a null invocation.
            EventHandler oHandler = AreaChanged;

            if (oHandler != null)
            {
                oHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 範囲指定矩形内にオブジェクトが含まれるかどうか
        /// </summary>
        /// <param name="oRect"></param>
        public bool Within(IntRect oRect)
		{
			// Compares in dots against the rotated visible box; the other overload compares in
			// pixels against PixelRectWithRotation.
			return oRect.Contains(DotRect);
		}

		/// <summary>
		/// 範囲指定矩形内にオブジェクトが含まれるかどうか（UI座標）
		/// </summary>
		/// <param name="oRect"></param>
		public bool Within(Rect oRect)
		{
			return oRect.Contains(PixelRectWithRotation);
		}

		/// <summary>
		/// 配置します。
		/// </summary>
		public void Place(Point oCanvasOriginPoint, IntRect oRect, EnumRotation eRotation)
		{
			// The canvas origin is negated so the shape is drawn relative to it.
			m_oTranslateOrigin.X = -oCanvasOriginPoint.X;
			m_oTranslateOrigin.Y = -oCanvasOriginPoint.Y;

			// bCurve marks free-direction lines, which skip the creation branch and never have
			// their rotation assigned here.
			double nAngle = 0;
			bool bCurve = false;
			if (this.ObjectData.ObjectType == EnumObjectType.Line)
			{
				Data.Line oLineData = this.ObjectData as Data.Line;
				if (oLineData != null && oLineData.Direction == EnumDirection.Free)
				{
					bCurve = true;
				}
			}

			//! 配置追加時にブロック　及び　Overlayの座標の調整
			//rectに作成座標を入力
			if (ObjectData.IsCreating && (!bCurve))
			{ // 新規作成時の場合

				// While creating, the dragged rectangle oRect becomes anchor and unrotated size.
				// Example: Rotation90 with oRect (10, 20, 30, 40) stores X=10, Y=60 (its bottom),
				// width 40 and height 30. Render angles follow WPF's clockwise convention, so
				// Rotation90 uses 270 and Rotation270 uses 90.
				switch (eRotation)
				{
					case EnumRotation.Rotation0:
						nAngle = 0;
						DotRect = oRect;
						break;
					case EnumRotation.Rotation90:
						nAngle = 270;
						ObjectData.X = oRect.Left;
						ObjectData.Y = oRect.Bottom;
						DotWidth = oRect.Height;
						DotHeight = oRect.Width;
						break;
					case EnumRotation.Rotation180:
						nAngle = 180;
						ObjectData.X = oRect.Right;
						ObjectData.Y = oRect.Bottom;
						DotWidth = oRect.Width;
						DotHeight = oRect.Height;
						break;
					case EnumRotation.Rotation270:
						nAngle = 90;
						ObjectData.X = oRect.Right;
						ObjectData.Y = oRect.Top;
						DotWidth = oRect.Height;
						DotHeight = oRect.Width;
						break;
					default:
						// An unknown rotation leaves without updating the UI or marking the shape
						// placed.
						return;
				}
			}
			else
			{ // 修正時
				// When not creating, the data already holds anchor and size, so only the
				// translation that corrects the quarter-turn centre shift is set, from the rotated
				// DotRect. This mirrors UpdateWidthHeight, except that Rotation0 resets the
				// correction to zero here.
				switch (eRotation)
				{
					case EnumRotation.Rotation0:		// 0度回転
						nAngle = 0;
						m_oTranslateRotate.X = 0;
						m_oTranslateRotate.Y = 0;
						break;
					case EnumRotation.Rotation90:		// 270度回転
						nAngle = 270;
						m_oTranslateRotate.X = GetPixelX(DotRect.Width - DotRect.Height) / 2;
						m_oTranslateRotate.Y = -GetPixelY(DotRect.Width + DotRect.Height) / 2;
						break;
					case EnumRotation.Rotation180:		// 180度回転
						nAngle = 180;
						m_oTranslateRotate.X = -GetPixelX(DotRect.Width);
						m_oTranslateRotate.Y = -GetPixelY(DotRect.Height);
						break;
					case EnumRotation.Rotation270:		// 90度回転
						nAngle = 90;
						m_oTranslateRotate.X = -GetPixelX(DotRect.Width + DotRect.Height) / 2;
						m_oTranslateRotate.Y = -GetPixelY(DotRect.Width - DotRect.Height) / 2;
						break;
					default:
						return;
				}
			}

			// UI情報の更新
			UpdateWidthHeight();

			//基本回転(常に0度の状態 左回転)
			m_oRotate.Angle = nAngle;
			// Same centre formula as UpdateCanvasRotate, applied once the angle is set.
			m_oRotate.CenterX = PixelWidth / 2 + m_oTranslateOrigin.X + m_oTranslateRotate.X;
			m_oRotate.CenterY = PixelHeight / 2 + m_oTranslateOrigin.Y + m_oTranslateRotate.Y;
			// Assigning Rotation writes ObjectData.Rotation; a resulting "Rotation" change handled
			// by Data_PropertyChanged runs Rotate(EnumRotation) and raises AreaChanged.
			if (!bCurve)
			{
				//オブジェクトの向きを変更
				Rotation = eRotation;
			}

			// IsPlaced is already true when OnPlaced runs; the creating flag tells it whether this
			// was a new object.
			m_bPlaced = true;
			OnPlaced(ObjectData.IsCreating);
		}

		/// <summary>
		/// 左90度回転します。
		/// </summary>
		public virtual void RotateLeft90(IntPoint oCenterPoint)
		{
			// Shapes with CanRotate false ignore the request entirely, including the move about
			// the pivot.
			if (!CanRotate)
			{
				return;
			}
			// Moves the box centre a quarter turn about oCenterPoint first (270 is
			// counter-clockwise in WPF angles), then steps the rotation from 0 to 90, 90 to 180,
			// 180 to 270 and 270 back to 0.
			MoveRotateCenter(oCenterPoint, 270);

			switch (Rotation)
			{
				case EnumRotation.Rotation0:
					Rotation = EnumRotation.Rotation90;
					break;
				case EnumRotation.Rotation90:
					Rotation = EnumRotation.Rotation180;
					break;
				case EnumRotation.Rotation180:
					Rotation = EnumRotation.Rotation270;
					break;
				case EnumRotation.Rotation270:
					Rotation = EnumRotation.Rotation0;
					break;
			}
		}

		/// <summary>
		/// 右90度回転します。
		/// </summary>
		public virtual void RotateRight90(IntPoint oCenterPoint)
		{
			if (!CanRotate)
			{
				return;
			}
			// A clockwise quarter turn about oCenterPoint, with the rotation stepping back: 0 to
			// 270, 90 to 0, 180 to 90, 270 to 180.
			MoveRotateCenter(oCenterPoint, 90);

			switch (Rotation)
			{
				case EnumRotation.Rotation0:
					Rotation = EnumRotation.Rotation270;
					break;
				case EnumRotation.Rotation90:
					Rotation = EnumRotation.Rotation0;
					break;
				case EnumRotation.Rotation180:
					Rotation = EnumRotation.Rotation90;
					break;
				case EnumRotation.Rotation270:
					Rotation = EnumRotation.Rotation180;
					break;
			}
		}

		/// <summary>
		/// 180度回転します。
		/// </summary>
		public virtual void Rotate180(IntPoint oCenterPoint)
		{
			if ( !CanRotate )
			{
				return;
			}
            // Half turn about oCenterPoint; the rotation swaps 0 with 180 and 90 with 270.
            MoveRotateCenter(oCenterPoint, 180);

			switch (Rotation)
			{
				case EnumRotation.Rotation0:
					Rotation = EnumRotation.Rotation180;
					break;
				case EnumRotation.Rotation90:
					Rotation = EnumRotation.Rotation270;
					break;
				case EnumRotation.Rotation180:
					Rotation = EnumRotation.Rotation0;
					break;
				case EnumRotation.Rotation270:
					Rotation = EnumRotation.Rotation90;
					break;
			}
        }

        /// <summary>
        /// 90度回転します。
        /// </summary>
        public void Rotate(IntPoint oCenterPoint)
        {
            // Delegates to the left turn, so an override of RotateLeft90 decides what happens here
            // too.
            RotateLeft90(oCenterPoint);
        }

		/// <summary>
		/// オブジェクトを指定のベクトルに従って移動させます。
		/// </summary>
		public void Move(IntVector oVector)
		{
			// Vertical movement always applies; horizontal only when CanMoveX.
			if ( CanMoveX )
			{
				ObjectData.X += oVector.X;
			}
			ObjectData.Y += oVector.Y;
		}

		/// <summary>
		/// 指定された方向に移動します。
		/// </summary>
		public bool Move(EnumMoveDirection eDirection, int nDotOffset)
		{
			// Returns false when horizontal movement is blocked by CanMoveX or the direction
			// matches none of the four cases.
			switch (eDirection)
			{
				case EnumMoveDirection.Left:
					return MoveLeft(nDotOffset);
				case EnumMoveDirection.Up:
					return MoveUp(nDotOffset);
				case EnumMoveDirection.Right:
					return MoveRight(nDotOffset);
				case EnumMoveDirection.Down:
					return MoveDown(nDotOffset);
			}
			return false;
		}

		/// <summary>
		/// オブジェクトを再描画します。
		/// </summary>
		public void Refresh()
		{
			OnRefresh();
		}

		/// <summary>
		/// 描画部分のピクセル配列を取得します。
		/// ここで言う描画とは、EnumRotation.Rotation0を基本としたものです。
		/// </summary>
		public virtual bool GetBitmapPixels(IntRect oSourceRect, Array oPixels)
		{
			// This implementation fills nothing and reports success; oPixels is left untouched.
			return true;
		}

		/// <summary>
		/// 指定位置に移動した後の現在位置を取得します。
		/// </summary>
		public override IntPoint GetPointAfterMove(IntVector oVector)
		{
			// Uses the Rotation0 location, so the result does not depend on the current rotation.
			// Example: Rotation180 at (60, 20) with size 60 by 20 and vector (5, -3) gives (5,
			// -3).
			IntPoint oLocation = GetRotationLocation(EnumRotation.Rotation0);
			return new IntPoint(oLocation.X + oVector.X, oLocation.Y + oVector.Y);
		}

        public virtual bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            // This class reports no reverse or red overlap; GetOverlayClip asks the other shapes
            // through these methods.
            oIntersectRect = IntRect.Empty;
            oColor = new Color();
            return false;
        }

        public virtual bool GetIntersectRedArea(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            oIntersectRect = IntRect.Empty;
            oColor = new Color();
            return false;
        }

		public virtual bool GetIntersectMargin(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
		{
			// Compares oBaseRect with the sheet's print area. Partly outside: returns true with
			// the part inside. Fully inside: returns false with new IntRect(true). Fully outside:
			// returns false with oBaseRect itself. oColor is the default colour on every path.
			bool bIntersect = false;

			oColor = new Color();
			Rect oSheetDrawRect = m_oViewModel.Sheet.PrintRect.ToRect();
			Rect oIntersectTestRect = oBaseRect.ToRect();
			bIntersect = oSheetDrawRect.IntersectsWith(oIntersectTestRect);
			if (bIntersect)
			{
				oIntersectRect = IntRect.Intersect(oBaseRect, m_oViewModel.Sheet.PrintRect);
				if (oBaseRect.Equals(oIntersectRect))
				{
					oIntersectRect = new IntRect(true);
					return false;   // 重なり部分無しと見なす
				}
				return true;
			}

			oIntersectRect = oBaseRect;
			return false;
		}

		/// <summary>
		/// プリンタがChanged情報のアカウントの色が変わった場合にオーバーレイ色が正しいか
		/// </summary>
		public virtual void CheckValidOverlayColorPrinter()
		{
			// ｶﾗｰﾌﾟﾘﾝﾀの時以外は何もしない
		}

        /// <summary>
        /// 原点に移動します。
        /// </summary>
        public void SetToOrigin()
        {
            // Does nothing without data; otherwise asks the view model to put the element at dot
            // position zero, without writing ObjectData.X/Y here.
            if (this.ObjectData == null)
            {
                return;
            }

            this.m_oViewModel.SetDotX(this, 0);
            this.m_oViewModel.SetDotY(this, 0);
        }

        /// <summary>
        /// ピクセル単位に変換します。
        /// </summary>
        public double GetPixel(int nDot)
		{
			// GetPixel and GetPixelX share the horizontal DPI while GetPixelY uses the vertical
			// one, so vertical dot values must go through GetPixelY when the two differ.
			return Library.DotToPixel(m_oViewModel.Dpm, nDot, LibImage.DpiX);
		}

        /// <summary>
        /// ピクセル単位に変換します。
        /// </summary>
        public double GetPixelX(int nDotX)
		{
			return Library.DotToPixel(m_oViewModel.Dpm, nDotX, LibImage.DpiX);
		}

        /// <summary>
        /// ピクセル単位に変換します。
        /// </summary>
        public double GetPixelY(int nDotY)
		{
			return Library.DotToPixel(m_oViewModel.Dpm, nDotY, LibImage.DpiY);
		}

		/// <summary>
		/// 印刷用プレビュー画像の貼り付け位置を取得します。
		/// </summary>
		public IntPoint GetPrintUIElementPlace(bool bIsSheetRotated, bool bIsMirrorRotated)
		{
			// Only barcodes, two-dimension codes, composite symbols and graphics use a
			// flag-dependent corner; every other type returns the raw anchor.
			switch (ObjectData.ObjectType)
			{
				case EnumObjectType.Barcode:
				case EnumObjectType.TwoDimensionCode:
				case EnumObjectType.CompositeSymbol:
				case EnumObjectType.Graphic:
					{
						IntPoint oPlacePoint;

						// Sheet rotated only gives right-bottom, mirrored only gives right-top,
						// both give left-bottom, neither gives left-top. Example: visible box (10,
						// 20, 30, 40), rotated but not mirrored, gives (40, 60).
						if (bIsSheetRotated && ( ! bIsMirrorRotated ))
						{
							oPlacePoint = new IntPoint(DotRight, DotBottom);
						}
						else if (( ! bIsSheetRotated ) && (bIsMirrorRotated == true))
						{
							oPlacePoint = new IntPoint(DotRight, DotTop);
						}
						else if (bIsSheetRotated && (bIsMirrorRotated == true))
						{
							oPlacePoint = new IntPoint(DotLeft, DotBottom);
						}
						else
						{
							oPlacePoint = new IntPoint(DotLeft, DotTop);
						}
						return oPlacePoint;
					}
				default:
					return new IntPoint(DotX, DotY);
			}
		}

		/// <summary>
		/// 回転中心位置にオブジェクトを移動させます。
		/// </summary>
		public virtual void MoveRotateCenter(IntPoint oCenterPoint, double nAngle)
		{
			// Rotates the box centre about oCenterPoint by nAngle (clockwise in WPF) and shifts
			// the anchor by the centre's displacement. Example: centre (10, 0), pivot (0, 0),
			// angle 90 moves the centre to (0, 10), so X changes by -10 and Y by +10.
			RotateTransform rotate = new RotateTransform();
			rotate.Angle = nAngle;
			rotate.CenterX = oCenterPoint.X;
			rotate.CenterY = oCenterPoint.Y;

			Point oOldLocation = DotRect.Center.ToPoint();
			Point oNewLocation = rotate.Transform(oOldLocation);
			IntVector oVector = new IntVector(Point.Subtract(oNewLocation, oOldLocation));

            // m_bRotating brackets the two writes so the X and Y cases of Data_PropertyChanged
            // raise no AreaChanged for this step.
            m_bRotating = true;
			ObjectData.X += oVector.X;
			ObjectData.Y += oVector.Y;
            m_bRotating = false;
        }

		/// <summary>
		/// UI&Overlayの再作成が必要なプロパティかどうか
		/// </summary>
		/// <param name="bIsRefreshShape">UIの再作成が必要な場合に指定する</param>
		/// <param name="bIsRefreshOverlay">Overlayの再作成が必要な場合に指定する</param>
		protected virtual void IsRefreshSape(string sDesignObjectPropertyName, out bool bIsRefreshShape, out bool bIsRefreshOverlay)
		{
			// Name, mouse flag and printing mode need no refresh; position, rotation, print colour
			// and print mode refresh only the overlay; any other property rebuilds both shape and
			// overlay.
			switch (sDesignObjectPropertyName)
			{
				case "Name":
				case "CanMouseOperation":
				case "PrintingMode":
					bIsRefreshShape = false;
					bIsRefreshOverlay = false;
					break;
				case "X":
				case "Y":
				case "Rotation":
				case "PrintColor":
				case "PrintMode":
					bIsRefreshShape = false;
					bIsRefreshOverlay = true;
					break;
				default:
					bIsRefreshShape = true;
					bIsRefreshOverlay = true;
					break;
			}
		}

		protected virtual void ClearRenderErrorStatus(bool bIsEditing)
		{
			// Acts only when an error was recorded: clears it and the tooltip, then shows the
			// normal state, which removes the status adorner because bIsShownAlways is passed as
			// true.
			if (m_oRenderException != null)
			{
				m_oRenderException = null;

				ObjectViewModel.ToolTip = null;

				DisplayColorObjectStatus(EnumAttributeType.Nomal, bIsEditing, true);
			}
		}

		protected virtual void SetRenderErrorStatus(Exception oException)
		{
			// Only records the exception; ShowRenderErrorStatus displays it later.
			m_oRenderException = oException;
		}

		/// <summary>
		/// レンダリングエラーステータスを表示します。
		/// </summary>
		protected bool ShowRenderErrorStatus(bool bIsEditing)
		{
			if (m_oRenderException != null)
			{
				// Returns true only when a recorded exception was shown as tooltip and error
				// adorner.
				ObjectViewModel.ToolTip = CreateErrorTip(m_oRenderException.Message);

				DisplayColorObjectStatus(EnumAttributeType.Error, bIsEditing, true);

				return true;
			}

			return false;
		}
		#endregion

		#region オーバーレイ

		/// <summary>
		/// Empty here; ShowBackObjectsOverlay and ShowFrontReverseObjects call it on other shapes
		/// with both flags false.
		/// </summary>
		public virtual void ShowOverlay(bool bBack, bool bFront)
		{
		}

		public virtual Brush GetAreaShapeBrush()
		{
			return null;
		}

		/// <summary>
		/// 背景オブジェクトの上にあるオブジェクトの裏面にあるオブジェクトすべての情報を表示します。
		/// </summary>
		protected void ShowBackObjectsOverlay()
		{
			// Walks the shapes before this one in AreaShapes. Each with Reverse type or Reverse
			// print colour that overlaps this shape's pixel box, or that overlapped on the
			// previous pass, gets ShowOverlay(false, false); only current overlaps enter the list
			// that replaces m_oPreviouseIntersectBackObjects.
			List<AreaShapeBase> oList = new List<AreaShapeBase>();
			try
			{
				int nBackIndex = m_oViewModel.AreaShapes.IndexOf(this);
				if (nBackIndex < 0)
				{
					// The finally block still runs, so a shape missing from AreaShapes resets the
					// remembered list to empty.
					return;
				}
				Rect? oIntersectTestRect = null;
				int nCount = m_oViewModel.AreaShapes.Count;
				for (int nAreaShapeIndex = 0; nAreaShapeIndex < nBackIndex; nAreaShapeIndex++)
				{
					AreaShapeBase oObject = m_oViewModel.AreaShapes[nAreaShapeIndex];
					if ((oObject.ShapeType == EnumShapeType.Reverse) ||
						(oObject.ObjectData.PrintColor == EnumPrintColor.Reverse))
					{
						if (oIntersectTestRect == null)
						{
							// This shape's own box is computed lazily, only once a candidate
							// appears.
							oIntersectTestRect = PixelRectWithRotation;
						}
						if (Rect.Intersect(oIntersectTestRect.Value, oObject.PixelRectWithRotation).IsEmpty)
						{
							// A previous overlap that has ended is still refreshed once but is not
							// carried into the new list, so the following pass skips it.
							if ((this.m_oPreviouseIntersectBackObjects != null) && (this.m_oPreviouseIntersectBackObjects.Contains(oObject)))
							{
								// 一致しなくても以前重なっていた場合は解除しておく
							}
							else
							{
								// 該当領域がない
								continue;
							}
						}
						else
						{
							oList.Add(oObject);
						}

						oObject.ShowOverlay(false, false);
					}
				}
			}
			finally
			{
				m_oPreviouseIntersectBackObjects = oList;
			}
		}

		/// <summary>
		/// フォアグラウンドレイヤー上の背景レイヤーオブジェクトのうちオブジェクトの前面にある背景オブジェクトをすべて表示します。
		/// </summary>
		protected void ShowFrontReverseObjects()
		{
			// Mirror of ShowBackObjectsOverlay for the shapes after this one in AreaShapes,
			// storing into m_oPreviouseIntersectFrontObjects.
			List<AreaShapeBase> oList = new List<AreaShapeBase>();
			try
			{
				int nBackIndex = m_oViewModel.AreaShapes.IndexOf(this);
				if (nBackIndex < 0)
				{
					return;
				}
				Rect? oIntersectTestRect = null;
				int nCount = m_oViewModel.AreaShapes.Count;
				for (int nAreaShapeIndex = nBackIndex + 1; nAreaShapeIndex < nCount; nAreaShapeIndex++)
				{
					AreaShapeBase oObject = m_oViewModel.AreaShapes[nAreaShapeIndex];
					if ((oObject.ShapeType == EnumShapeType.Reverse) ||
						(oObject.ObjectData.PrintColor == EnumPrintColor.Reverse))
					{
						if (oIntersectTestRect == null)
						{
							oIntersectTestRect = PixelRectWithRotation;
						}
						if (Rect.Intersect(oIntersectTestRect.Value, oObject.PixelRectWithRotation).IsEmpty)
						{
							if ((this.m_oPreviouseIntersectFrontObjects != null) && (this.m_oPreviouseIntersectFrontObjects.Contains(oObject)))
							{
								// 一致しなくても以前重なっていた場合は解除しておく
							}
							else
							{
								// 該当領域がない
								continue;
							}
						}
						else
						{
							oList.Add(oObject);
						}

						oObject.ShowOverlay(false, false);
					}
				}
			}
			finally
			{
				m_oPreviouseIntersectFrontObjects = oList;
			}
		}

		/// <summary>
		/// 背景オブジェクトの前にあるオブジェクトの背面にあるオブジェクトすべてでオーバーレイを表示する必要通知します。
		/// </summary>
		/// <param name="oReverseObject"></param>
		public void NotifyIntersectFrontReverseObjects(AreaShapeBase oReverseObject)
		{
			// Adds oReverseObject to the remembered front list, creating the list if needed and
			// ignoring duplicates and this shape itself, so the next ShowFrontReverseObjects
			// refreshes it even without a current overlap.
			List<AreaShapeBase> oList = m_oPreviouseIntersectFrontObjects;
			if (oList == null)
			{
				oList = new List<AreaShapeBase>();
			}
			if ((!oList.Contains(oReverseObject)) && (this != oReverseObject))
			{
				oList.Add(oReverseObject);
			}
			m_oPreviouseIntersectFrontObjects = oList;
		}

		protected virtual void ShowRedOverlay(Geometry oClip)
		{
			//【多面】
			if (m_oViewModel.Settings.MultipleSettings.IsMultiple)
			{
				// In multiple mode the red overlay is only hidden; otherwise it shows a
				// VisualBrush of grdShapes clipped to oClip, so the red effect appears only inside
				// the clip.
				if (m_oRedOverlayShape != null)
				{
					m_oRedOverlayShape.Visibility = Visibility.Hidden;
				}
			}
			else
            {
				m_oRedOverlayShape.Fill = new VisualBrush(m_oShapeGrid);
				m_oRedOverlayShape.Clip = oClip;
				m_oRedOverlayShape.Visibility = Visibility.Visible;
			}
		}
		protected virtual void HideRedOverlay()
		{
			m_oRedOverlayShape.Visibility = Visibility.Hidden;
		}

		protected virtual void ShowRedErrorOverlay(Geometry oClip)
		{
			//【多面】
			if (m_oViewModel.Settings.MultipleSettings.IsMultiple)
			{
				if (m_oRedErrorOverlayShape != null)
				{
					m_oRedErrorOverlayShape.Visibility = Visibility.Hidden;
				}
			}
			else
            {
				// The orange effect is recreated on every show, and the fill again mirrors
				// grdShapes under the clip.
				m_oRedErrorOverlayShape.Effect = new OverlayRedEffect(Colors.Orange);
				m_oRedErrorOverlayShape.Clip = oClip;
				m_oRedErrorOverlayShape.Fill = new VisualBrush(m_oShapeGrid);
				m_oRedErrorOverlayShape.Visibility = Visibility.Visible;
			}
		}

		protected virtual void HideRedErrorOverlay()
		{
			m_oRedErrorOverlayShape.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Only marks the shape as placed; ShowBlackWhiteOverlay calls it first.
		/// </summary>
		protected void InitializeOverlay()
		{
			// 描画完了状態に設定
			m_bPlaced = true;
		}

		/// <summary>
		/// 色付きオブジェクトの上にオーバーレイを表示します。
		/// </summary>
		/// <param name="bIsEditing">編集中はアイコン枠を表示する</param>
		public void DisplayColorObjectStatus(EnumAttributeType eAttributeType, bool bIsEditing = false, bool bIsShownAlways = false)
		{
			// Chooses front or back display settings by the sheet side the view model reports.
			DisplaySettings oDisplaySettings;
			if (this.m_oViewModel.IsFrontSheet)
			{
				oDisplaySettings = this.m_oViewModel.Settings.FrontDisplaySettings;
			}
			else
			{
				oDisplaySettings = this.m_oViewModel.Settings.BackDisplaySettings;
			}


			// Does nothing outside edit mode unless bIsShownAlways. Otherwise any existing adorner
			// is removed first, and a new one is built only for Error, NotPrint and Global; any
			// other attribute, such as Nomal, just clears it.
			if ((ObjectViewModel.IsEditMode) || (bIsShownAlways == true))
			{
				if (m_oObjectStatusAdorner != null)
				{
					AdornerLayer oAdornerLayer = AdornerLayer.GetAdornerLayer(this);
					if (oAdornerLayer != null)
					{
						oAdornerLayer.Remove(m_oObjectStatusAdorner);
					}
					m_oObjectStatusAdorner = null;
				}


				switch (eAttributeType)
				{
					case EnumAttributeType.Error:
						break;
					case EnumAttributeType.NotPrint:
						break;
					case EnumAttributeType.Global:
						break;
					default:
						return;
				}

				// Always null here because of the removal above.
				if (m_oObjectStatusAdorner == null)
				{
					m_oObjectStatusAdorner = new ObjectStatusAdorner(this, eAttributeType, oDisplaySettings, bIsEditing);
					// The adorner copies this element's current tooltip.
					m_oObjectStatusAdorner.ToolTip = this.ToolTip;
					AdornerLayer oAdornerLayer = AdornerLayer.GetAdornerLayer(this);
					if (oAdornerLayer != null)
					{
						oAdornerLayer.Add(m_oObjectStatusAdorner);
					}
				}
			}
		}


		private void ShowBlackWhiteOverlay(Geometry oClip)
		{
			// 描画完了状態に設定
			InitializeOverlay();

            // The rectangle is created once and stays in ShapeContents until
            // HideBlackWhiteOverlay; later calls only replace its brush and clip.
            if (m_oBlackWhiteOverlayShape == null)
            {
                m_oBlackWhiteOverlayShape = new Rectangle();
                ShapeContents.Add(m_oBlackWhiteOverlayShape);
            }

            m_oBlackWhiteOverlayShape.Fill = new VisualBrush(m_oShapeGrid);
            m_oBlackWhiteOverlayShape.Clip = oClip;
        }

		private void HideBlackWhiteOverlay()
		{
			if (m_oBlackWhiteOverlayShape != null)
			{
				ShapeContents.Remove(m_oBlackWhiteOverlayShape);
				m_oBlackWhiteOverlayShape = null;
			}
		}

		/// <summary>
		/// オブジェクトの表示Overlayの領域を作成します。
		/// </summary>
		protected void GetOverlayClip(out Geometry oBaseGeometry, out Geometry oReverseGeometry, out Geometry oRedGeometry, out Geometry oRedErrorGeometry, out Geometry oMarginGeometry)
		{
			// Builds overlay clips in shape-local pixels: red and orange areas from every other
			// enabled shape, reverse areas from shapes later in AreaShapes, and a print-margin
			// area on colour printers outside edit mode. As a side effect it shows or hides the
			// black-and-white overlay according to the reverse result.
			IntRect oBaseRect = DotRect;
			IntRect oIntersectTestRect = oBaseRect;
			Rect oPixcelRect = DrawingPixcelRect;

			oRedErrorGeometry = null;
			oMarginGeometry = null;

			IntRect oDrawingRect = DrawingRect;
			// The test rectangle starts at the shape's dot box, shifted by DrawingRect's origin
			// and sized by DrawingRect, so a shape whose drawing area differs from its box is
			// tested over that area.
			oIntersectTestRect.X += oDrawingRect.X;
			oIntersectTestRect.Y += oDrawingRect.Y;
			oIntersectTestRect.Width = oDrawingRect.Width;
			oIntersectTestRect.Height = oDrawingRect.Height;


			#region 赤色部分の記録

			List<IntersectInfo> oRedIntersects = new List<IntersectInfo>();

			foreach (AreaShapeBase oShape in this.m_oViewModel.AreaShapes)
			{
				// Every other shape reporting IsEnableObject is asked, whatever its position in
				// AreaShapes.
				if (oShape != this)
				{
					if (oShape.IsEnableObject)
					{
						IntRect oIntersect;
						Color oColor;
						if (oShape.GetIntersectRedArea(oIntersectTestRect, out oIntersect, out oColor))
						{
							// Each intersection is mapped from sheet dots into the shape's
							// unrotated local frame. Example at Rotation90: test rectangle (100,
							// 150, 20, 50) and intersection (105, 160, 10, 20) give x from 200 -
							// 180 = 20, y from 105 - 100 = 5, width from 20 and height from 10,
							// each then converted to pixels.
							switch (this.Rotation)
							{
								case EnumRotation.Rotation0:
									oRedIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersect.Left - oIntersectTestRect.Left),
											 this.GetPixelY(oIntersect.Top - oIntersectTestRect.Top),
											 this.GetPixelX(oIntersect.Width),
											 this.GetPixelY(oIntersect.Height)
											 ), oColor));
									break;
								case EnumRotation.Rotation90:
									oRedIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersectTestRect.Bottom - oIntersect.Bottom),
											 this.GetPixelY(oIntersect.Left - oIntersectTestRect.Left),
											 this.GetPixelX(oIntersect.Height),
											 this.GetPixelY(oIntersect.Width)
											 ), oColor));
									break;
								case EnumRotation.Rotation180:
									oRedIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersectTestRect.Right - oIntersect.Right),
											 this.GetPixelY(oIntersectTestRect.Bottom - oIntersect.Bottom),
											 this.GetPixelX(oIntersect.Width),
											 this.GetPixelY(oIntersect.Height)
											 ), oColor));
									break;
								case EnumRotation.Rotation270:
									oRedIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersect.Top - oIntersectTestRect.Top),
											 this.GetPixelY(oIntersectTestRect.Right - oIntersect.Right),
											 this.GetPixelX(oIntersect.Height),
											 this.GetPixelY(oIntersect.Width)
											 ), oColor));
									break;
							}
						}
					}
				}
			}
			#endregion

			#region 裏/イメージ指定部分の記録
            List<IntersectInfo> oReverseIntersects = new List<IntersectInfo>();

			// Only shapes after this one in AreaShapes count: bFound switches on at this shape,
			// and shapes before it never reach the else branch.
			bool bFound = false;
			foreach (AreaShapeBase oShape in this.m_oViewModel.AreaShapes)
			{
				if (!bFound)
				{
					if (oShape == this)
					{
						//自オブジェクトが見つかったのでスイッチON
						bFound = true;
					}
				}
				else
				{
					// A later shape counts when it is being edited, or when it can be previewed
					// and its print mode is not NotPrint.
					if ((oShape.ObjectViewModel.IsEditMode)
						|| ((oShape.ObjectViewModel.ObjectData.CanPreview)
						&& (oShape.ObjectData.PrintMode != EnumPrintMode.NotPrint)))
					{
						IntRect oIntersect;
						Color oColor;
						if (oShape.GetIntersectReverse(oIntersectTestRect, out oIntersect, out oColor))
						{
                            // Same rotation mapping as the red-area loop.
                            switch (this.Rotation)
							{
                                case EnumRotation.Rotation0:
									oReverseIntersects.Add(new IntersectInfo(new Rect(
											 this.GetPixelX(oIntersect.Left - oIntersectTestRect.Left),
											 this.GetPixelY(oIntersect.Top - oIntersectTestRect.Top),
											 this.GetPixelX(oIntersect.Width),
											 this.GetPixelY(oIntersect.Height)
											 ), oColor));
									break;
                                case EnumRotation.Rotation90:
                                    oReverseIntersects.Add(new IntersectInfo(new Rect(
											 this.GetPixelX(oIntersectTestRect.Bottom - oIntersect.Bottom),
											 this.GetPixelY(oIntersect.Left - oIntersectTestRect.Left),
											 this.GetPixelX(oIntersect.Height),
											 this.GetPixelY(oIntersect.Width)
											 ), oColor));
									break;
								case EnumRotation.Rotation180:
									oReverseIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersectTestRect.Right - oIntersect.Right),
											 this.GetPixelY(oIntersectTestRect.Bottom - oIntersect.Bottom),
											 this.GetPixelX(oIntersect.Width),
											 this.GetPixelY(oIntersect.Height)
											 ), oColor));
									break;
								case EnumRotation.Rotation270:
									oReverseIntersects.Add(new IntersectInfo(new Rect(this.GetPixelX(oIntersect.Top - oIntersectTestRect.Top),
											 this.GetPixelY(oIntersectTestRect.Right - oIntersect.Right),
											 this.GetPixelX(oIntersect.Height),
											 this.GetPixelY(oIntersect.Width)
											 ), oColor));
									break;
							}
						}
					}
				}
			}
			#endregion

			#region マージン箇所の記録
			//Create Margin OverlayClip
			if (!ObjectViewModel.IsEditMode)
			{	// 編集中ではないことを確認

				// The margin rectangle is built exactly like oIntersectTestRect.
				if (m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
				{
					IntRect oCloneSheetRect = oBaseRect;
					oCloneSheetRect.X += oDrawingRect.X;
					oCloneSheetRect.Y += oDrawingRect.Y;
					oCloneSheetRect.Width = oDrawingRect.Width;
					oCloneSheetRect.Height = oDrawingRect.Height;

					Rect oMarginRect = new Rect();
					IntRect oIntersect;
					Color oIntersectColor;
					// True means the drawing area is partly outside the print area; the inside
					// part is mapped into local pixels with the same rotation rules as above.
					if (this.GetIntersectMargin(oCloneSheetRect, out oIntersect, out oIntersectColor))		//■余白による描画領域を考慮にいれたサイズにする
					{
						switch (Rotation)
						{
							case EnumRotation.Rotation0:
								oMarginRect = new Rect(GetPixelX(oIntersect.Left - oCloneSheetRect.Left),
										 GetPixelY(oIntersect.Top - oCloneSheetRect.Top),
										 GetPixelX(oIntersect.Width),
										 GetPixelY(oIntersect.Height)
										 );
								break;
							case EnumRotation.Rotation90:
								oMarginRect = new Rect(GetPixelX(oCloneSheetRect.Bottom - oIntersect.Bottom),
										 GetPixelY(oIntersect.Left - oCloneSheetRect.Left),
										 GetPixelX(oIntersect.Height),
										 GetPixelY(oIntersect.Width)
										 );
								break;
							case EnumRotation.Rotation180:
								oMarginRect = new Rect(GetPixelX(oCloneSheetRect.Right - oIntersect.Right),
										 GetPixelY(oCloneSheetRect.Bottom - oIntersect.Bottom),
										 GetPixelX(oIntersect.Width),
										 GetPixelY(oIntersect.Height)
										 );
								break;
							case EnumRotation.Rotation270:
								oMarginRect = new Rect(GetPixelX(oIntersect.Top - oCloneSheetRect.Top),
										 GetPixelY(oCloneSheetRect.Right - oIntersect.Right),
										 GetPixelX(oIntersect.Height),
										 GetPixelY(oIntersect.Width)
										 );
								break;
						}
						// 原点更正
						Rect oOriginMarginRect = new Rect(oMarginRect.Size);
						// With a negative DrawingPixcelRect origin the local rectangle is shifted
						// by it: X = -(|origin| - x), which equals x plus the origin. Example:
						// origin -4 and x 10 give 6. A non-negative origin is not added.
						if (oPixcelRect.X < 0)
						{
							oOriginMarginRect.X = -(Math.Abs(oPixcelRect.X) - oMarginRect.X);
						}
						else
						{
							oOriginMarginRect.X = oMarginRect.X;
						}
						if (oPixcelRect.Y < 0)
						{
							oOriginMarginRect.Y = -(Math.Abs(oPixcelRect.Y) - oMarginRect.Y);
						}
						else
						{
							oOriginMarginRect.Y = oMarginRect.Y;
						}
						oMarginGeometry = new RectangleGeometry(oOriginMarginRect);
					}
					else
					{
						// On false, an empty oIntersect gives no margin clip; a non-empty one,
						// such as the whole test rectangle when it lies outside the print area, is
						// turned into a geometry directly with ToRect.
						if (oIntersect.IsEmpty)
						{
							oMarginGeometry = null;
						}
						else
						{
							oMarginGeometry = new RectangleGeometry(oIntersect.ToRect());
						}
					}
				}
			}
			#endregion

            #region 上記を合成

            // 論理和で合成する。
            var oReverseContainer = new GeometryGroup();
			// Reverse areas are grouped under EvenOdd, so where two of them overlap the shared
			// part counts as outside the group.
			if (oReverseIntersects.Count > 0)
			{
				oReverseContainer.FillRule = FillRule.EvenOdd;

				foreach (IntersectInfo oReverseIntersect in oReverseIntersects)
				{
					Rect oRect = oReverseIntersect.Rect;
					Rect oOriginReverseRect = new Rect(oRect.Size);
					if (oPixcelRect.X < 0)
					{
						oOriginReverseRect.X = -(Math.Abs(oPixcelRect.X) - oReverseIntersect.Rect.X);
					}
					else
					{
						oOriginReverseRect.X = oReverseIntersect.Rect.X;
					}
					if (oPixcelRect.Y < 0)
					{
						oOriginReverseRect.Y = -(Math.Abs(oPixcelRect.Y) - oReverseIntersect.Rect.Y);
					}
					else
					{
						oOriginReverseRect.Y = oReverseIntersect.Rect.Y;
					}
					oReverseContainer.Children.Add(new RectangleGeometry(oOriginReverseRect));
				}
				oReverseGeometry = oReverseContainer;

                // The base clip is the shape area minus the reverse areas: the DrawingGroup bounds
                // when the shape draws through one, otherwise the full pixel size at (0, 0).
                if (this.DrawGroup != null)
                {
                    // グラフィックなど
					oBaseGeometry = new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(this.DrawGroup.Bounds), oReverseContainer);
				}
				else
				{
					// 普通の
                    oBaseGeometry = new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(new Rect(this.PixelSize)), oReverseContainer);
				}
			}
			else
			{
				// Without reverse overlaps neither clip is produced, which later hides the
				// black-and-white overlay.
				oBaseGeometry = null;
				oReverseGeometry = null;
			}

            if (oRedIntersects.Count > 0)
            {
                #region 赤色
                var oRedData = new PathGeometry();
                var oReverseRedData = new PathGeometry();

                bool bRedUsed = false;
                bool bReverseRedUsed = false;

                foreach (IntersectInfo oRedIntersect in oRedIntersects)
                {
                    Rect oRect = oRedIntersect.Rect;
                    Rect oOriginRedRect = new Rect(oRect.Size);
                    if (oPixcelRect.X < 0)
                    {
                        oOriginRedRect.X = -(Math.Abs(oPixcelRect.X) - oRedIntersect.Rect.X);
                    }
                    else
                    {
                        oOriginRedRect.X = oRedIntersect.Rect.X;
                    }
                    if (oPixcelRect.Y < 0)
                    {
                        oOriginRedRect.Y = -(Math.Abs(oPixcelRect.Y) - oRedIntersect.Rect.Y);
                    }
                    else
                    {
                        oOriginRedRect.Y = oRedIntersect.Rect.Y;
                    }

                    // Orange intersections go to the error geometry and all other colours to the
                    // red geometry; each is unioned rectangle by rectangle, the first one added
                    // directly to the empty path.
                    if (oRedIntersect.Color == Colors.Orange)
                    {
                        var oG = new RectangleGeometry(oOriginRedRect);
                        if (!bReverseRedUsed)
                        {
                            oReverseRedData.AddGeometry(oG);
                            bReverseRedUsed = true;
                        }
                        else
                        {
                            // Union : 和集合
                            oReverseRedData = Geometry.Combine(oReverseRedData, oG, GeometryCombineMode.Union, null) as PathGeometry;
                        }
                    }
                    else
                    {
                        var oG = new RectangleGeometry(oOriginRedRect);
                        if (!bRedUsed)
                        {
                            oRedData.AddGeometry(oG);
                            bRedUsed = true;
                        }
                        else
                        {
                            // Union : 和集合
                            oRedData = Geometry.Combine(oRedData, oG, GeometryCombineMode.Union, null) as PathGeometry;
                        }
                    }
                }
                oRedGeometry = oRedData;
                // oRedGeometry is returned whenever any red-area intersection exists, even if all
                // were orange and it stays empty; oRedErrorGeometry only when an orange area
                // exists.
                if (!oReverseRedData.Bounds.IsEmpty)
                {
                    oRedErrorGeometry = oReverseRedData;
                }
			}
			else
			{
				// oRedErrorGeometry was already set to null at the start.
				oRedGeometry = null;
			}
            #endregion

            #endregion

            #region 画像の生成

            // The black-and-white overlay follows the reverse clip: shown with it when reverse
            // overlaps exist, removed otherwise.
            if (oReverseGeometry == null)
			{
				HideBlackWhiteOverlay();
			}
			else
			{
				ShowBlackWhiteOverlay(oReverseGeometry);
			}
            #endregion
        }

		private void UpdateDotWidth()
		{
			// Width and height reach the view model unrotated, straight from the stored data.
			m_oViewModel.SetDotWidth(this, ObjectData.AreaShapeWidth);
		}

		private void UpdateDotHeight()
		{
			m_oViewModel.SetDotHeight(this, ObjectData.AreaShapeHeight);
		}

		/// <summary>
		/// オーバーレイ表示枠の色を取得します。
		/// </summary>
		protected void GetColor(bool bErrored, bool bGlobalRefered, out Color oOnColor, out Color oOffColor, out Color oOnReverseColor, out Color oOffReverseColor, out bool bReverse)
		{
			// bReverse depends only on the print colour, even when an error is reported.
			bReverse = (ObjectData.PrintColor == EnumPrintColor.Reverse);

			// Global-reference highlighting is used only in edit mode; outside it the flag is
			// forced off.
			if ( ! ObjectViewModel.IsEditMode )
			{
				bGlobalRefered = false;
			}

			// Errors use orange: as the off colour for reverse printing, otherwise as the on
			// colour, with red as the reverse on colour for red printing.
			if ( bErrored )
			{
				switch ( ObjectData.PrintColor )
				{
					case EnumPrintColor.Reverse:
						oOnColor = Colors.Transparent;
						oOffColor = Colors.Orange;
						oOnReverseColor = oOffColor;
						oOffReverseColor = oOnColor;
						break;
					case EnumPrintColor.Red:
						oOnColor = Colors.Orange;
						oOffColor = Colors.Transparent;
						oOnReverseColor = Colors.Red;
						oOffReverseColor = oOnColor;
						break;
					default:
						oOnColor = Colors.Orange;
						oOffColor = Colors.Transparent;
						oOnReverseColor = oOffColor;
						oOffReverseColor = oOnColor;
						break;
				}
			}
			else
			{
				// Non-error default: black on, transparent off, with the reverse pair swapped. A
				// global reference raises the green channel to 0x80, so black becomes (0, 0x80,
				// 0).
				oOnColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0);
				oOffColor = Colors.Transparent;
				oOnReverseColor = oOffColor;
				oOffReverseColor = oOnColor;
				// Print mode and print colour then adjust the pair. Condition uses a blue channel
				// of 0x80 and NotPrint grey levels of 0x60; for their other colours the on colour
				// changes only in edit mode, and the reverse-off colour copies it.
				switch ( ObjectData.PrintMode )
				{
					case EnumPrintMode.Print:
						switch ( ObjectData.PrintColor )
						{
							case EnumPrintColor.Black:
								break;
							case EnumPrintColor.LightGray:
								// Light and dark grey swap their on and reverse-off levels, 0xC0
								// and 0x40, so each one's reverse-off colour is the other's on
								// level.
								oOnColor = Color.FromArgb(255, 0xC0, (byte)(bGlobalRefered ? 0x80 : 0xC0), 0xC0);
								oOffReverseColor = Color.FromArgb(255, 0x40, (byte)(bGlobalRefered ? 0x80 : 0x40), 0x40);
								break;
							case EnumPrintColor.Gray:
								oOnColor = Color.FromArgb(255, 0x80, 0x80, 0x80);
								oOffReverseColor = oOnColor;
								break;
							case EnumPrintColor.DarkGray:
								oOnColor = Color.FromArgb(255, 0x40, (byte)(bGlobalRefered ? 0x80 : 0x40), 0x40);
								oOffReverseColor = Color.FromArgb(255, 0xC0, (byte)(bGlobalRefered ? 0x80 : 0xC0), 0xC0);
								break;
							case EnumPrintColor.Reverse:
								oOnColor = Colors.Transparent;
								oOffColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x00);
								oOnReverseColor = oOffColor;
								oOffReverseColor = oOnColor;
								break;
							case EnumPrintColor.Red:
								oOnColor = Color.FromArgb(255, 0xFF, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x00);
								oOnReverseColor = Colors.Red;
								oOffReverseColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x00);
								break;
						}
						break;
					case EnumPrintMode.Condition:
						switch (ObjectData.PrintColor)
						{
							case EnumPrintColor.Reverse:
								oOnColor = Colors.Transparent;
								oOffColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x80);
								oOnReverseColor = oOffColor;
								oOffReverseColor = oOnColor;
								break;
							case EnumPrintColor.Red:
								oOnColor = Color.FromArgb(255, 0xFF, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x80);
								oOnReverseColor = Colors.Red;
								oOffReverseColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x80);
								break;
							default:
								if (ObjectViewModel.IsEditMode)
								{
									oOnColor = Color.FromArgb(255, 0x00, (byte)(bGlobalRefered ? 0x80 : 0x00), 0x80);
								}
								oOffReverseColor = oOnColor;
								break;
						}
						break;
					case EnumPrintMode.NotPrint:
						switch ( ObjectData.PrintColor )
						{
							case EnumPrintColor.Reverse:
								oOnColor = Colors.Transparent;
								oOffColor = Color.FromArgb(255, 0x60, (byte)(bGlobalRefered ? 0x80 : 0x60), 0x60);
								oOnReverseColor = oOffColor;
								oOffReverseColor = oOnColor;
								break;
							case EnumPrintColor.Red:
								oOnColor = Color.FromArgb(255, 0xFF, (byte)(bGlobalRefered ? 0x80 : 0x60), 0x60);
								oOnReverseColor = Colors.Red;
								oOffReverseColor = Color.FromArgb(255, 0x60, (byte)(bGlobalRefered ? 0x80 : 0x60), 0x60);
								break;
							default:
								if ( ObjectViewModel.IsEditMode )
								{
									oOnColor = Color.FromArgb(255, 0x60, (byte)(bGlobalRefered ? 0x80 : 0x60), 0x60);
								}
								oOffReverseColor = oOnColor;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// オーバーレイ表示枠の表示属性を取得します。
		/// </summary>
		protected EnumAttributeType GetObjectAttribute(bool bErrored, bool bGlobalRefered)
		{
			// Error comes first, then NotPrint, then global reference, otherwise Nomal; NotPrint
			// wins over a global reference.
			if ( bErrored )
			{
				return EnumAttributeType.Error;
			}
			if ( ObjectData.PrintMode == EnumPrintMode.NotPrint )
			{
				return EnumAttributeType.NotPrint;
			}
			else if ( bGlobalRefered )
			{
				return EnumAttributeType.Global;
			}
			return EnumAttributeType.Nomal;
		}

		protected static double GetRevisionValue(double nPrinterDpm)
		{
			// Rounds half away from zero, multiplies by 25.4 and divides 96 by the result.
			// Example: 7.5 rounds to 8, 8 × 25.4 = 203.2, and 96 / 203.2 ≈ 0.472. An input that
			// rounds to zero gives an infinite result.
			double nPrinterDpmRounded = Math.Round(nPrinterDpm, 0, MidpointRounding.AwayFromZero) * 25.4;
			double nRevison = 96.0 / nPrinterDpmRounded;

			return nRevison;
		}


		/// <summary>
		/// 自身をカラー印刷不可対象オブジェクトとした場合、カラー印刷可能かどうかを取得します。
		/// </summary>
		/// <returns>true:問題なし、false:問題あり</returns>
		/// <remarks>
		///		[対象オブジェクト]
		///		・1次元,2次元、複合コード
		///		・グラフィック
		/// </remarks>
		protected bool IsValidOverlayColorPrinter(out string sError)
		{
			sError = string.Empty;

			// Without a view model or settings, or with the default device type, the check passes.
			if (this.m_oViewModel == null || this.m_oViewModel.Settings == null ||
				this.m_oViewModel.Settings.DeviceType == default(EnumDeviceType))
			{
				return true;
			}

			bool bIsKillTarget = false;				// カラー印刷不可対象オブジェクト(自身)かどうか
			bool bIsTargetObj;						// 対象オブジェクトかどうか
			// Only code symbols and graphics are checked; bIsKillTarget marks this shape as a code
			// type.
			switch (this.ShapeType)
			{
				case EnumShapeType.Barcode:
				case EnumShapeType.TwoDimensionCode:
				case EnumShapeType.CompositeSymbol:
					bIsKillTarget = true;
					break;
				case EnumShapeType.Graphic:
					bIsKillTarget = false;
					break;
				default:
					return true;
			}

			// Scans every other enabled shape. A pair where both are code types may overlap; any
			// other pairing of code types and graphics that intersects in pixels, graphic with
			// graphic included, fails with ERROR_COLOR_OVERLAY at the first hit.
			foreach (AreaShapeBase oForObj in this.m_oViewModel.AreaShapes)
			{
				if (oForObj != this && oForObj.IsEnableObject)
				{
					bIsTargetObj = false;
					switch (oForObj.ShapeType)
					{
						case EnumShapeType.Barcode:
						case EnumShapeType.TwoDimensionCode:
						case EnumShapeType.CompositeSymbol:
							bIsTargetObj = true;
							break;
						case EnumShapeType.Graphic:
							bIsTargetObj = false;
							break;
						default:
							continue;
					}
					if (bIsKillTarget && bIsTargetObj)
					{
					}
					else
					{
						Rect oIntersect = System.Windows.Rect.Intersect(this.PixelRectWithRotation, oForObj.PixelRectWithRotation);
						if (!oIntersect.IsEmpty)
						{
							sError = ERROR_COLOR_OVERLAY;
							return false;
						}
					}
				}
			}

			return true;
		}

		#endregion

		#region 内部メソッド

		/// <summary>
		/// ドット単位の領域を更新します。
		/// </summary>
		private void UpdateRect()
        {
            // Skipped without data; otherwise pushes all four values to the view model.
            if (this.ObjectData == null)
            {
                return;
            }

            this.UpdateDotX();
			this.UpdateDotY();
			this.UpdateDotWidth();
			this.UpdateDotHeight();
		}

		protected void UpdateDotX()
		{
			m_oViewModel.SetDotX(this, DotX);
		}

		protected void UpdateDotY()
		{
			m_oViewModel.SetDotY(this, DotY);
		}

		protected void ShowReverseOverlay(bool bBack, bool bFrontReverse, Color oOnColor, Color oOffColor, Geometry oReverseGeometry)
		{
			GeometryGroup oClip;

			// The clip offset is the displacement of the Rotation0 anchor when turned about the
			// box centre by the negative quarter-turn angle; at Rotation0 the angle stays 0 and
			// the offset is zero. The rounded offset goes to ReverseShapeContent.Show and
			// GetReverseClipTransform.
			IntPoint oCenterPoint = DotRect.Center;
			IntPoint oOriginPoint = GetRotationLocation(EnumRotation.Rotation0);
			RotateTransform oClipRotate = new RotateTransform();
			//// 左方向の回転角をセットする
			switch (Rotation)
			{
				case EnumRotation.Rotation90:
					oClipRotate.Angle = -270;
					break;
				case EnumRotation.Rotation180:
					oClipRotate.Angle = -180;
					break;
				case EnumRotation.Rotation270:
					oClipRotate.Angle = -90;
					break;
			}
			oClipRotate.CenterX = oCenterPoint.X;
			oClipRotate.CenterY = oCenterPoint.Y;
			Point oOldLocation = oOriginPoint.ToPoint();
			Point oNewLocation = oClipRotate.Transform(oOldLocation);
			Vector oVector = Point.Subtract(oNewLocation, oOldLocation);
			int nClipReverseX = (int)Math.Round(oVector.X);
			int nClipReverseY = (int)Math.Round(oVector.Y);
			// The reverse content is created once, added to ShapeContents and reused; Dispose
			// drops the reference.
			if (m_oReverseShape == null)
			{
				//裏オーバーレイ表示用図形を作成
				m_oReverseShape = new ReverseShapeContent();
                ShapeContents.Add(m_oReverseShape);
			}

			m_oReverseShape.Visibility = Visibility.Visible;
			// Show fills oClip, which is subtracted from the local box below.
			m_oReverseShape.Show(this, m_oViewModel.AreaShapes, bBack, oOffColor, oOnColor, nClipReverseX, nClipReverseY, out oClip, true);


			PathGeometry oTrimmingReverse = null;
			PathGeometry oClipGeo = null;

			Transform oClipTransform = GetReverseClipTransform(nClipReverseX, nClipReverseY);
			Rect oBaseRect = new Rect(0, 0, PixelWidth, PixelHeight);

			// 後ろのオブジェクトが紫の背景色をもっていたら除外
			if (oReverseGeometry != null)
			{
				// When reverse areas from later shapes exist, they are first removed from the full
				// local box.
				oTrimmingReverse = Geometry.Combine(new RectangleGeometry(oBaseRect), oReverseGeometry, GeometryCombineMode.Exclude, null) as PathGeometry;
			}

			//裏面ジオメトリを発行（表、裏ともこれを使用して紫の背景色を作成していることに注意）
			Geometry oData = oClip;
			if (oTrimmingReverse == null)
			{
				// The final clip is the local box, minus those areas, minus oClip moved by
				// oClipTransform; it becomes the reverse content's Clip.
				oClipGeo = Geometry.Combine(new RectangleGeometry(oBaseRect), oData, GeometryCombineMode.Exclude, oClipTransform) as PathGeometry;
			}
			else
			{
				oClipGeo = Geometry.Combine(oTrimmingReverse, oData, GeometryCombineMode.Exclude, oClipTransform) as PathGeometry;
			}

			m_oReverseShape.Clip = oClipGeo;
		}

		private Transform GetReverseClipTransform(int nVectorX, int nVectorY)
		{
			// Translation first, then rotation by the negative angle of the current rotation; at
			// 90 and 270 the rotation centre uses halves of the reverse content's height and
			// width.
			TransformGroup oTransformGroup = new TransformGroup();
			TranslateTransform oReverseTranslate = new TranslateTransform();
			RotateTransform oReverseRotate = new RotateTransform();

			oTransformGroup.Children.Add(oReverseTranslate);
			oTransformGroup.Children.Add(oReverseRotate);

			switch (Rotation)
			{
				case EnumRotation.Rotation0:
					oReverseTranslate.X = GetPixelX(nVectorX);
					oReverseTranslate.Y = GetPixelY(nVectorY);
					oReverseRotate.Angle = 0;
					break;
				case EnumRotation.Rotation90:
					oReverseTranslate.X = GetPixelY(nVectorY);
					oReverseTranslate.Y = GetPixelY(nVectorY);
					oReverseRotate.Angle = -90;
					oReverseRotate.CenterX = m_oReverseShape.Height / 2;
					oReverseRotate.CenterY = m_oReverseShape.Width / 2;
					break;
				case EnumRotation.Rotation180:
					oReverseTranslate.X = -GetPixelX(nVectorX);
					oReverseTranslate.Y = -GetPixelY(nVectorY);
					oReverseRotate.Angle = -180;
					break;
				case EnumRotation.Rotation270:
					oReverseTranslate.X = GetPixelY(nVectorX);
					oReverseTranslate.Y = GetPixelY(nVectorX);
					oReverseRotate.Angle = -270;
					oReverseRotate.CenterX = m_oReverseShape.Height / 2;
					oReverseRotate.CenterY = m_oReverseShape.Width / 2;
					break;
			}
			return oTransformGroup;
		}

		protected IntPoint GetRotationLocation(EnumRotation eRotation)
		{
			// Where the anchor would be at eRotation, turning about the box centre, starting from
			// the current rotation. Example: Rotation0 at (0, 0) with width 60 and height 20,
			// asked for Rotation90, gives (20, 40); the Rotation90 box from there is (20, -20, 20,
			// 60), with the same centre (30, 10). Integer halves truncate odd sums.
			switch (Rotation)
			{
				case EnumRotation.Rotation0:
					switch (eRotation)
					{
						case EnumRotation.Rotation0:
							return new IntPoint(DotX, DotY);
						case EnumRotation.Rotation90:
							return new IntPoint(DotX + (DotWidth - DotHeight) / 2, DotY + (DotWidth + DotHeight) / 2);
						case EnumRotation.Rotation180:
							return new IntPoint(DotX + DotWidth, DotY + DotHeight);
						case EnumRotation.Rotation270:
							return new IntPoint(DotX + (DotWidth + DotHeight) / 2, DotY - (DotWidth - DotHeight) / 2);
						default:
							break;
					}
					break;
				case EnumRotation.Rotation90:
					switch (eRotation)
					{
						case EnumRotation.Rotation0:
							return new IntPoint(DotX - (DotWidth - DotHeight) / 2, DotY - (DotWidth + DotHeight) / 2);
						case EnumRotation.Rotation90:
							return new IntPoint(DotX, DotY);
						case EnumRotation.Rotation180:
							return new IntPoint(DotX + (DotWidth + DotHeight) / 2, DotY - (DotWidth - DotHeight) / 2);
						case EnumRotation.Rotation270:
							return new IntPoint(DotX + DotHeight, DotY - DotWidth);
						default:
							break;
					}
					break;
				case EnumRotation.Rotation180:
					switch (eRotation)
					{
						case EnumRotation.Rotation0:
							return new IntPoint(DotX - DotWidth, DotY - DotHeight);
						case EnumRotation.Rotation90:
							return new IntPoint(DotX - (DotWidth + DotHeight) / 2, DotY + (DotWidth - DotHeight) / 2);
						case EnumRotation.Rotation180:
							return new IntPoint(DotX, DotY);
						case EnumRotation.Rotation270:
							return new IntPoint(DotX + (DotWidth - DotHeight) / 2, DotY - (DotWidth + DotHeight) / 2);
						default:
							break;
					}
					break;
				case EnumRotation.Rotation270:
					switch (eRotation)
					{
						case EnumRotation.Rotation0:
							return new IntPoint(DotX - (DotWidth + DotHeight) / 2, DotY + (DotWidth - DotHeight) / 2);
						case EnumRotation.Rotation90:
							return new IntPoint(DotX - DotHeight, DotY + DotWidth);
						case EnumRotation.Rotation180:
							return new IntPoint(DotX + (DotWidth - DotHeight) / 2, DotY + (DotWidth + DotHeight) / 2);
						case EnumRotation.Rotation270:
							return new IntPoint(DotX, DotY);
						default:
							break;
					}
					break;
			}
			// An unknown current or target rotation falls through to a default-constructed
			// IntPoint.
			return new IntPoint();
		}

		private void Rotate(EnumRotation eRotation)
		{
			// Called from Data_PropertyChanged with the new data rotation. DotRect still uses the
			// old cached rotation here, since m_eRotation changes only at the end. The Rotation0
			// anchor is captured once, rotated about that centre, and the rounded displacement
			// gives the new anchor, with DotXOffset/DotYOffset applied per rotation.
			double dbAngle = Library.GetRotationAngle(eRotation);

			IntPoint oCenterPoint = DotRect.Center;

			RotateTransform oRotate = new RotateTransform();
			oRotate.Angle = dbAngle;
			oRotate.CenterX = oCenterPoint.X;
			oRotate.CenterY = oCenterPoint.Y;


			if ( ! m_bIsPointRotaion0 )
			{
				m_oPointRotation0 = GetRotationLocation(EnumRotation.Rotation0);
				m_bIsPointRotaion0 = true;
			}

			// m_bRotating suppresses AreaChanged for the X and Y writes; the Rotation case of
			// Data_PropertyChanged raises it once after this returns.
			m_bRotating = true;
			if ( m_oEffectType == EnumEffectType.None )
			{
				// 回転後の各オブジェクトごとの座標を更新する
				Point oOldLocation = m_oPointRotation0.ToPoint();
				Point oNewLocation = oRotate.Transform(oOldLocation);
				Vector oVector = Point.Subtract(oNewLocation, oOldLocation);
				int nTranslateX = (int)Math.Round(oVector.X);
				int nTranslateY = (int)Math.Round(oVector.Y);

				switch ( eRotation )
				{
					case EnumRotation.Rotation0:
						ObjectData.X = m_oPointRotation0.X + nTranslateX + DotXOffset;
						ObjectData.Y = m_oPointRotation0.Y + nTranslateY + DotYOffset;
						break;
					case EnumRotation.Rotation90:
						ObjectData.X = m_oPointRotation0.X + nTranslateX + DotYOffset;
						ObjectData.Y = m_oPointRotation0.Y + nTranslateY - DotXOffset;
						break;
					case EnumRotation.Rotation180:
						ObjectData.X = m_oPointRotation0.X + nTranslateX - DotXOffset;
						ObjectData.Y = m_oPointRotation0.Y + nTranslateY - DotYOffset;
						break;
					case EnumRotation.Rotation270:
						ObjectData.X = m_oPointRotation0.X + nTranslateX - DotYOffset;
						ObjectData.Y = m_oPointRotation0.Y + nTranslateY + DotXOffset;
						break;
				}
				
				
				// The render translation is the negated displacement in pixels, and the centre
				// follows UpdateCanvasRotate's formula.
				m_oTranslateRotate.X = -GetPixelX(nTranslateX);
				m_oTranslateRotate.Y = -GetPixelY(nTranslateY);
				m_oRotate.Angle = dbAngle;
				m_oRotate.CenterX = PixelWidth / 2 + m_oTranslateOrigin.X + m_oTranslateRotate.X;
				m_oRotate.CenterY = PixelHeight / 2 + m_oTranslateOrigin.Y + m_oTranslateRotate.Y;
			}

			// The cache is updated for every effect type, so Rotation reports the new value even
			// when data and transforms were left unchanged.
			m_eRotation = eRotation;
			m_bIsPointRotaion0 = false;
			m_bRotating = false;
		}

		/// <summary>
		/// 左に移動します。
		/// </summary>
		private bool MoveLeft(int nDotOffset)
		{
			// Left and right moves honour CanMoveX and return false when blocked; up and down
			// always succeed.
			if ( ! CanMoveX )
			{
				return false;
			}
			ObjectData.X -= nDotOffset;
			return true;
		}

		/// <summary>
		/// 上に移動します。
		/// </summary>
		private bool MoveUp(int nDotOffset)
		{
			ObjectData.Y -= nDotOffset;
			return true;
		}

		/// <summary>
		/// 右に移動します。
		/// </summary>
		private bool MoveRight(int nDotOffset)
		{
			if ( ! CanMoveX )
			{
				return false;
			}
			ObjectData.X += nDotOffset;
			return true;
		}

		/// <summary>
		/// 下に移動します。
		/// </summary>
		private bool MoveDown(int nDotOffset)
		{
			ObjectData.Y += nDotOffset;
			return true;
		}

		/// <summary>
		/// 選択オブジェクトを通知します。
		/// </summary>
		protected void SelectedAdornerResizing(Rect oResizingRect)
		{
			// Skipped when no handler is attached. The incoming rectangle is relative to the
			// shape, so the shape's pixel position is added; width and height pass through.
			EventHandler<ResizingEventArgs> oResizingEvent = this.Resizing;
			if (oResizingEvent == null)
			{
				return;
			}

			// オブジェクトの位置と大きさ、変化量を通知
			Rect oRect = oResizingRect;
			oRect.X = this.PixelX + oResizingRect.X;
			oRect.Y = this.PixelY + oResizingRect.Y;
			oRect.Width = oResizingRect.Width;
			oRect.Height = oResizingRect.Height;
			oResizingEvent(this, new ResizingEventArgs(oRect));
		}

		#endregion

		#region 基本イベント

		/// <summary>
		/// 読み込み時
		/// </summary>
		private void AreaShapeBase_Loaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// 終了時
		/// </summary>
		private void AreaShapeBase_Unloaded(object sender, RoutedEventArgs e)
		{
		}

        #endregion

        #region プロパティ変更ハンドラ

        /// <summary>
        /// ViewModelのプロパティが変更された時
        /// </summary>
        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first; the view model and transforms then follow the data
            // change.
            base.Data_PropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "X":
                    this.UpdateDotX();
                    // Position changes made inside a rotation raise no AreaChanged; the Rotation
                    // case raises it once instead.
                    if (m_bRotating == false)
                    {
                        NotifyAreaChanged();
                    }
                    break;

                case "Y":
                    this.UpdateDotY();
                    if (m_bRotating == false)
                    {
                        NotifyAreaChanged();
                    }
                    break;

                case "AreaShapeWidth":
                    this.UpdateDotWidth();
                    // Size changes also alter the quarter-turn correction, so UpdateWidthHeight
                    // recomputes it.
                    this.UpdateWidthHeight();

                    NotifyAreaChanged();
                    break;

                case "AreaShapeHeight":
                    this.UpdateDotHeight();
                    this.UpdateWidthHeight();

                    NotifyAreaChanged();
                    break;

                case "Rotation":
                    // Reads the new rotation from the data; Rotate(EnumRotation) moves the anchor
                    // and updates m_eRotation.
                    this.Rotate(this.ObjectData.Rotation);

                    NotifyAreaChanged();
					break;

				case "CanMouseOperation":
					break;
			}
		}

		#endregion

		/// <summary>
		/// UIの情報（領域）の更新を行います。
		/// </summary>
		protected void UpdateWidthHeight()
		{
			// 0度の描画領域の中央を元に回転させたキャンバスが傾いた時の中央差分を求める。
			// 差分を補正のためにセットさせる。
			switch ( Rotation )
			{
				// Translation is taken from the rotated DotRect in dots, converted to pixels.
				// Example at Rotation90 with DotRect 20 by 50: X is pixels of -30 halved and Y is
				// minus pixels of 70 halved. Rotation0 leaves the current correction as it is, and
				// an unknown rotation returns without touching the centre.
				case EnumRotation.Rotation0:
					break;
				case EnumRotation.Rotation90:
					m_oTranslateRotate.X = GetPixelX(DotRect.Width - DotRect.Height) / 2;
					m_oTranslateRotate.Y = -GetPixelY(DotRect.Width + DotRect.Height) / 2;
					break;
				case EnumRotation.Rotation180:
					m_oTranslateRotate.X = -GetPixelX(DotRect.Width);
					m_oTranslateRotate.Y = -GetPixelY(DotRect.Height);
					break;
				case EnumRotation.Rotation270:
					m_oTranslateRotate.X = -GetPixelX(DotRect.Width + DotRect.Height) / 2;
					m_oTranslateRotate.Y = -GetPixelY(DotRect.Width - DotRect.Height) / 2;
					break;
				default:
					return;
			}

			UpdateCanvasRotate();
		}
	}
}
