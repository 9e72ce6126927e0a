/*
 * Draws one barcode object of a label design as a WPF shape, and builds the element used to print
 * it. Placement and data changes call Show. Show picks the data text, which is either edit-mode
 * dummy data or preview data. It builds a BarcodeSymbol or GS1CompositeSymbol through CreateSymbol
 * and GetSymbol, lays out the human-readable annotation with SetAnnotation, and hands both to the
 * drawing overload. That overload renders a GDI bitmap, recolours it, resizes the area in dots and
 * refreshes overlays. OptimizeSymbolSize fits bar width and height to a given area through the
 * same steps, and a non-null m_oDrawingSymbol makes both entry points return at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Controls;
using TELRIVIA.MLV5.Effects;
using LanbeVo.Designer.Drawing;
using Rectangle = System.Drawing.Rectangle;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// BarcodeShape.xaml の相互作用ロジック
	/// </summary>
	public partial class BarcodeShape : AreaShapeBase, IDisposable
	{
		/// <summary>
		/// Creates a shape bound to the given barcode view model. The effect type separates normal
		/// shapes (None) from the Reverse and Red copies this class makes of itself; ShowOverlay
		/// reads it back as m_oEffectType.
		/// </summary>
		public BarcodeShape(BarcodeViewModelBase oBarcodeViewModel, DesignViewModelBase oViewModel, EnumEffectType oEffectType = EnumEffectType.None)
			: base(EnumShapeType.Barcode, oBarcodeViewModel, oViewModel, oEffectType)
		{
			// Creation fails with InvalidOperationException when Library.CanCreateSymbolObject
			// returns false, before any XAML is loaded.
			if(!Library.CanCreateSymbolObject())
				throw new InvalidOperationException();

			// m_oLockObject is static, so XAML loading is serialized across every BarcodeShape
			// instance, including overlay copies and temporary print shapes.
			lock(m_oLockObject)
			{
				this.InitializeComponent();
			}

			// ViewModel reads DataContext back, so it stays null until this assignment; nothing
			// before it may use ViewModel.
			this.DataContext = oBarcodeViewModel;

			// Rendering state starts cleared: no symbol in progress, no bar offset, and no reverse
			// overlay from an earlier draw.
			m_oDrawingSymbol = null;
			m_xDotOffset = System.Drawing.Point.Empty;
			m_bReverse = false;

			this.CanDropVariable = true;
			this.CanMoveX = true;
			this.CanRotate = true;
		}

		/// <summary>
		/// Selects which text GetSymbolData builds: the data encoded into the bars, or the
		/// human-readable annotation shown beside them.
		/// </summary>
		private enum DataTypes
		{
			Barcode,
			Annotation
		}

		/// <summary>
		/// Returns null if DataContext holds anything other than a BarcodeViewModelBase; most
		/// members here dereference it without a check.
		/// </summary>
		public BarcodeViewModelBase ViewModel
		{
			get
			{
				return this.DataContext as BarcodeViewModelBase;
			}
		}

		/// <summary>
		/// True in edit mode, or in preview when the data object allows a preview; Show collapses a
		/// disabled shape once it has an image.
		/// </summary>
		public override bool IsEnableObject
		{
			get
			{
				return this.ViewModel.IsEditMode || this.ViewModel.MyData.CanPreview;
			}
		}

		/// <summary>
		/// The last recoloured bitmap drawn by Show. This shape owns it, disposes it before each
		/// replacement and in Dispose, and GetPrintUIElement turns it into the printed image.
		/// </summary>
		public Bitmap SymbolBitmap
		{
			get
			{
				return this.m_oSymbolBitmap;
			}

			private set
			{
				this.m_oSymbolBitmap = value;
			}
		}

		/// <summary>
		/// Horizontal dot distance of the first bar inside the bitmap, taken from
		/// BarcodeSymbol.BarRelativePosition; zero for GS1 composite symbols and before the first
		/// draw.
		/// </summary>
		public override int DotXOffset
		{
			get
			{
				return this.m_xDotOffset.X;
			}
		}

		/// <summary>
		/// Shifts the base print X by the bar offset, and the rotation picks which offset axis
		/// applies. Example: base DotX 100 with offset (4, 2) gives 96 at Rotation0, 98 at
		/// Rotation90, 104 at Rotation180 and 102 at Rotation270.
		/// </summary>
		public override int DotX
		{
			get
			{
				int xDotX = base.DotX;
				int xOffset = this.DotXOffset;
				int yOffset = this.DotYOffset;

				switch(this.Rotation)
				{
					case EnumRotation.Rotation0:
						xDotX -= xOffset;
						break;

					case EnumRotation.Rotation90:
						xDotX -= yOffset;
						break;

					case EnumRotation.Rotation180:
						xDotX += xOffset;
						break;

					case EnumRotation.Rotation270:
						xDotX += yOffset;
						break;
				}

				return xDotX;
			}
		}

		public override int DotYOffset
		{
			get
			{
				return this.m_xDotOffset.Y;
			}
		}

		/// <summary>
		/// Vertical counterpart of DotX. With base DotY 50 and offset (4, 2) it gives 48 at
		/// Rotation0, 54 at Rotation90, 52 at Rotation180 and 46 at Rotation270.
		/// </summary>
		public override int DotY
		{
			get
			{
				int xDotY = base.DotY;
				int xOffset = this.DotXOffset;
				int yOffset = this.DotYOffset;

				switch(this.Rotation)
				{
					case EnumRotation.Rotation0:
						xDotY -= yOffset;
						break;

					case EnumRotation.Rotation90:
						xDotY += xOffset;
						break;

					case EnumRotation.Rotation180:
						xDotY += yOffset;
						break;

					case EnumRotation.Rotation270:
						xDotY -= xOffset;
						break;
				}

				return xDotY;
			}
		}

		/// <summary>
		/// Set by ShowPrintRendered. While true, Show draws even when the shape is unplaced, render
		/// errors are rethrown instead of replaced by dummy data, and annotation text is built
		/// without the edit-mode extras.
		/// </summary>
		private bool IsPrintRendered { get; set; }

		/// <summary>
		/// Builds the element that prints one barcode. A temporary shape renders the data, and its
		/// bitmap and annotation canvas are placed in a new DockPanel, rotated for sheet and object
		/// rotation and mirrored on request. oRelativeShapePlace receives the shape's print
		/// position. The shape is disposed on return; oUI keeps the new Image, its BitmapSource and
		/// the detached annotation canvas.
		/// </summary>
		public static void GetPrintUIElement(
			DesignViewModelBase oDesignViewModel,
			bool bIsSheetRotated, bool bIsMirrorRotated,
			Barcode ObjectData,
			bool bIsRevision,
			[Out] out UIElement oUI, [Out] out IntPoint oRelativeShapePlace)
		{
			using(BarcodeShape oShape = new BarcodeShape(new BarcodeViewModelBase(ObjectData), oDesignViewModel, EnumEffectType.None))
			{
				// Keeps layout errors from switching this temporary shape into the error display.
				// SetAnnotation and the drawing overload rethrow instead of calling
				// SetRenderErrorStatus, and Show, because the shape is not print-rendered,
				// swallows what they throw.
				oShape.m_bIsPrintUIElement = true;

				///////////////////////////////////////////////////////////////////////////////////
				// 印字時の改行コードの削除はデータ変換クラスで行われるが、プレビューには反映されないので
				// 下記のコードで行う
				// 透明印刷でない 可変データの場合
				// 北米UPCAで指定した場合のみ効果がある
				// プレビューデータは「\r」だけでなく、「\r」＋「変換文字コード」なので
				// 最後のバイトによって判定する
				byte[] abPreviewData = ObjectData.GetPreviewDataByte(false);

				// The trim below runs only when LibUI.IsRemoveLastByte accepts the object and its
				// data type is Variable; pasted data is validated as it is.
				bool o_bRemove = LibUI.IsRemoveLastByte(ObjectData);

				if(o_bRemove && ObjectData.DataType == EnumDataType.Variable)
				{
					// The printer's code page decodes the preview bytes. A missing printer, or a
					// code page that Encoding.GetEncoding rejects, falls back to Encoding.Default.
					Encoding oEncoding = null;
					try
					{
						if(oDesignViewModel == null || oDesignViewModel.Printer == null)
							oEncoding = Encoding.Default;
						else
							oEncoding = Encoding.GetEncoding(oDesignViewModel.Printer.BasicInfo.Codepage);
					}
					catch
					{
						oEncoding = Encoding.Default;
					}

					byte bCheckValue = abPreviewData[0];
					string o_stPreData = oEncoding.GetString(abPreviewData);

					//AI ( 01 ) + GTINの確認
					if(!string.IsNullOrEmpty(o_stPreData) && o_stPreData.Length == 16 && o_stPreData.StartsWith("01"))
					{
						// Keeps bytes 2 to 14 of a 16-character value that starts with "01",
						// dropping the first two characters and the last one. Example:
						// "0149012345678905" leaves "4901234567890".
						byte[] o_abTmpData = new byte[13];
						Array.Copy(abPreviewData, 2, o_abTmpData, 0, 13);
						abPreviewData = o_abTmpData;
					}
				}
				///////////////////////////////////////////////////////////////////////////////////

				string stDataName = ObjectData.Name;
				// Validation receives the possibly trimmed bytes. Anything it throws leaves the
				// method before layout, and the using block still disposes the shape.
				LibUI.ValidateSymbolData(abPreviewData, stDataName, ObjectData
					, ObjectData.PreviewDataEncoding, false);
				System.Windows.Point oRelativeAnchor = new System.Windows.Point();
				// Placing at the origin keeps positions relative to the object. OnRefresh then
				// runs Show to draw SymbolBitmap and lay out the image and annotation canvas read
				// below.
				oShape.Place(oRelativeAnchor, ObjectData.AreaShapeRect, ObjectData.Rotation);
				oShape.OnRefresh();

				// The place is read before the revision shrink below, so it reflects the unreduced
				// size.
				oRelativeShapePlace = oShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);

				double xRevision = 0;

				// The revision value from AreaShapeBase.GetRevisionValue is subtracted from both
				// shape dimensions, and later from the symbol image, but not from the annotation
				// canvas.
				if(bIsRevision)
				{
					xRevision = AreaShapeBase.GetRevisionValue(oDesignViewModel.Dpm);
					oShape.Height -= xRevision;
					oShape.Width -= xRevision;
				}

				// Combines sheet and object rotation into one angle for the annotation canvas;
				// object rotations 90 and 270 map to 270 and 90. Example: a rotated sheet (180)
				// with Rotation90 (270) gives 450, which the modulo reduces to 90.
				int iTotalRotate = bIsSheetRotated ? 180 : 0;

				switch(ObjectData.Rotation)
				{
					case EnumRotation.Rotation90:
						iTotalRotate += 270;
						break;

					case EnumRotation.Rotation180:
						iTotalRotate += 180;
						break;

					case EnumRotation.Rotation270:
						iTotalRotate += 90;
						break;
					case EnumRotation.Rotation0:
						break;
				}

				iTotalRotate %= 360;

				// The panel takes the shape's rotated pixel rectangle, so its width and height
				// already account for the object rotation.
				DockPanel oRenderUI = new DockPanel(){
					Height = oShape.PixelRectWithRotation.Height,
					Width = oShape.PixelRectWithRotation.Width
				};

				// BeginInit and EndInit bracket the setup, so the panel is initialized once, after
				// all children and docking are set.
				oRenderUI.BeginInit();

				// The bitmap goes to Library.GetBitmapSourceFromGDI together with both orientation
				// flags and the rotation. The Image gets no transform of its own, unlike the
				// annotation canvas.
				BitmapSource oSymbolSource = Library.GetBitmapSourceFromGDI(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, oShape.SymbolBitmap);

				System.Windows.Controls.Image oSymbolImage = new System.Windows.Controls.Image(){
					Stretch = Stretch.Fill
				};

				System.Windows.Size oSymbolSize;
				Thickness oSymbolMargin;
				// The on-screen image size, margin and alignment go through Library with the same
				// orientation flags, so the printed layout starts from what Show computed.
				Library.GetPrintUIElementSizeMargin(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, new System.Windows.Size(oShape.baseSymbolImage.Width, oShape.baseSymbolImage.Height), oShape.baseSymbolImage.Margin, out oSymbolSize, out oSymbolMargin);

				HorizontalAlignment eSymbolHorizontalAlignment;
				VerticalAlignment eSymbolVerticalAlignment;
				Library.GetPrintUIElementAlignment(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, oShape.baseSymbolImage.HorizontalAlignment, oShape.baseSymbolImage.VerticalAlignment, out eSymbolHorizontalAlignment, out eSymbolVerticalAlignment);

				if(bIsRevision)
				{
					oSymbolImage.Height = oSymbolSize.Height - xRevision;
					oSymbolImage.Width = oSymbolSize.Width - xRevision;
				}
				else
				{
					oSymbolImage.Height = oSymbolSize.Height;
					oSymbolImage.Width = oSymbolSize.Width;
				}

				oSymbolImage.Margin = oSymbolMargin;
				oSymbolImage.HorizontalAlignment = eSymbolHorizontalAlignment;
				oSymbolImage.VerticalAlignment = eSymbolVerticalAlignment;

				oSymbolImage.Source = oSymbolSource;

				// The canvas comes from the temporary shape and is not rebuilt, so the font
				// settings and measured text from SetAnnotation carry into the print.
				Canvas oAnnotationCanvas = oShape.baseAnnotationCanvas;

				System.Windows.Size oAnnotationSize;
				Thickness oAnnotationMargin;
				Library.GetPrintUIElementSizeMargin(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, new System.Windows.Size(oShape.baseAnnotationCanvas.Width, oShape.baseAnnotationCanvas.Height), oShape.baseAnnotationCanvas.Margin, out oAnnotationSize, out oAnnotationMargin);

				HorizontalAlignment eAnnotationHorizontalAlignment;
				VerticalAlignment eAnnotationVerticalAlignment;
				Library.GetPrintUIElementAlignment(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, oShape.baseAnnotationCanvas.HorizontalAlignment, oShape.baseAnnotationCanvas.VerticalAlignment, out eAnnotationHorizontalAlignment, out eAnnotationVerticalAlignment);

				oAnnotationCanvas.Margin = oAnnotationMargin;
				oAnnotationCanvas.HorizontalAlignment = eAnnotationHorizontalAlignment;
				oAnnotationCanvas.VerticalAlignment = eAnnotationVerticalAlignment;

				// The canvas transform is the shape's LayoutTransform, then the total rotation,
				// then a horizontal flip when mirrored; a TransformGroup applies its children in
				// this order.
				TransformGroup oTransformGroup = new TransformGroup();

				if(oShape.RenderTransform != null)
				{
					oTransformGroup.Children.Add(oShape.LayoutTransform);
				}

				oTransformGroup.Children.Add(new RotateTransform(iTotalRotate));

				if(bIsMirrorRotated)
				{
					oTransformGroup.Children.Add(new ScaleTransform(-1, 1));
				}

				oAnnotationCanvas.LayoutTransform = oTransformGroup;
				oAnnotationCanvas.UpdateLayout();

				// Clearing ShapeContents and baseStackPanel.Children detaches the annotation
				// canvas from its XAML parent. A WPF element can have only one parent, so adding
				// it to the DockPanel without this would throw.
				oShape.ShapeContents.Clear();
				oShape.baseStackPanel.Children.Clear();

				// Docking puts the annotation on the side its rotation faces. For 90 and 270, left
				// and right swap when mirrored; at 180 the annotation docks on top, and at 0 the
				// symbol sits above it. The canvas is added last, so under DockPanel's default
				// LastChildFill it takes the space the image leaves.
				if(iTotalRotate == 90 && !bIsMirrorRotated || iTotalRotate == 270 && bIsMirrorRotated)
				{
					oRenderUI.Children.Add(oSymbolImage);
					oRenderUI.Children.Add(oAnnotationCanvas);
					DockPanel.SetDock(oAnnotationCanvas, Dock.Left);
					DockPanel.SetDock(oSymbolImage, Dock.Right);
				}
				else if(iTotalRotate == 90 && bIsMirrorRotated == true || iTotalRotate == 270 && bIsMirrorRotated == false)
				{
					oRenderUI.Children.Add(oSymbolImage);
					oRenderUI.Children.Add(oAnnotationCanvas);
					DockPanel.SetDock(oSymbolImage, Dock.Left);
					DockPanel.SetDock(oAnnotationCanvas, Dock.Right);
				}
				else if(iTotalRotate == 180)
				{
					oRenderUI.Children.Add(oSymbolImage);
					oRenderUI.Children.Add(oAnnotationCanvas);
					DockPanel.SetDock(oAnnotationCanvas, Dock.Top);
					DockPanel.SetDock(oSymbolImage, Dock.Bottom);
				}
				else
				{
					oRenderUI.Children.Add(oSymbolImage);
					oRenderUI.Children.Add(oAnnotationCanvas);
					DockPanel.SetDock(oSymbolImage, Dock.Top);
					DockPanel.SetDock(oAnnotationCanvas, Dock.Bottom);
				}

				oRenderUI.EndInit();

				// oUI is assigned only after a successful layout; an exception escapes before the
				// out value is set.
				oUI = oRenderUI;
			}

		}

		/// <summary>
		/// Recomputes this shape's overlays: the clip, the reverse copy, the red and orange error
		/// copies and the colour-printer clip, plus back and front reverse objects on request. Red
		/// overlays are built only when m_oEffectType is None, so the Red-effect copies do not
		/// spawn red overlays of their own when they draw.
		/// </summary>
		public override void ShowOverlay(bool bBack, bool bFrontReverse)
		{
			{
				// The clip is cleared and the red copies are removed first, so nothing from the
				// previous call survives when the new clips come back null.
				this.baseStackPanel.Clip = null;

				HideRedOverlay();
				HideRedErrorOverlay();

				Geometry oShapeClip;
				Geometry oReverseClip;
				Geometry oRedClip;
				Geometry oRedErrorClip;
				Geometry oClipColorPrinter;
				this.GetOverlayClip(out oShapeClip, out oReverseClip, out oRedClip, out oRedErrorClip, out oClipColorPrinter);
				this.baseStackPanel.Clip = oShapeClip;

				// The reverse copy is rebuilt on every call that yields a reverse clip, after the
				// old copy is disposed; it shares this shape's view models.
				if(oReverseClip != null)
				{
					if(this.m_oBlackWhiteShape != null)
					{
						this.m_oBlackWhiteShape.Dispose();
						this.m_oBlackWhiteShape = null;
					}

					m_oBlackWhiteShape = new BarcodeShape(this.ViewModel, this.m_oViewModel, EnumEffectType.Reverse);
					(m_oBlackWhiteShape as BarcodeShape).InitializeOverlay();

					(m_oBlackWhiteShape as BarcodeShape).Show();

					m_oBlackWhiteShape.Clip = oReverseClip;
				}

				if(m_oEffectType == EnumEffectType.None)
				{
					if(oRedClip != null)
					{
						// When a shape clip exists, a red region is limited to it by intersection;
						// without one, the red clip is used unchanged.
						if(oShapeClip == null)
							ShowRedOverlay(oRedClip);
						else
						{
							Geometry o_geClip = Geometry.Combine(oShapeClip, oRedClip, GeometryCombineMode.Intersect, null);
							ShowRedOverlay(o_geClip);
						}
					}

					if(oRedErrorClip != null)
					{
						if(oShapeClip == null)
							ShowRedErrorOverlay(oRedErrorClip);
						else
						{
							Geometry o_geClip = Geometry.Combine(oShapeClip, oRedErrorClip, GeometryCombineMode.Intersect, null);
							ShowRedErrorOverlay(o_geClip);
						}
					}
				}

				// On a colour-printer device, edit mode validates the overlay and records an
				// error, while preview clips the whole shape to the colour-printer clip.
				bool o_bColorPrinter = m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter;

				if(this.ObjectViewModel.IsEditMode)
				{
					if(o_bColorPrinter)
						this.CheckValidOverlayColorPrinter();
				}
        // 紙幣(赤色が混ざる)のオーバーレイは斜め持ちの有り無しで色が変わる
        // 紙幣プレビュー時は斜め持ちの色設定で表示するようにする
				if(!this.ObjectViewModel.IsEditMode)
        {
					if (o_bColorPrinter)
            this.Clip = oClipColorPrinter;
        }

				// bBack and bFrontReverse only add back and front reverse objects; the overlays
				// above are rebuilt either way.
				if(bBack)
				{
					this.ShowBackObjectsOverlay();
				}

				if(bFrontReverse)
				{
					this.ShowFrontReverseObjects();
				}
			}
		}

		/// <summary>
		/// Returns the symbol image as a brush for the area. Returns null when the shape is
		/// disabled or the annotation mode is Exist or GuardbarDisabled.
		/// </summary>
		public override System.Windows.Media.Brush GetAreaShapeBrush()
		{
			System.Windows.Media.Brush oBrush = null;

			if(!this.IsEnableObject)
				return oBrush;

			switch(ViewModel.MyData.AddCharDescription)
			{
				case EnumAddCharDescription.Exist:
				case EnumAddCharDescription.GuardbarDisabled:
					break;

				default:
					{
						oBrush = new ImageBrush(this.baseSymbolImage.Source);
					}
					break;
			}

			return oBrush;
		}

		/// <summary>
		/// Switches the shape into print-rendering mode, which nothing here switches off, and draws
		/// it.
		/// </summary>
		public void ShowPrintRendered()
		{
			this.IsPrintRendered = true;
			this.Show();
		}

		/// <summary>
		/// Converts the top-left corners of the symbol image and the annotation from this shape's
		/// pixel space into dots, then adds the object's X and Y, giving both in design dots. The
		/// values come from the current layout, so they are meaningful only after Show has run.
		/// </summary>
		public void GetRenderedRelativePosition(out IntPoint BarcodeRelativeLeftTop, out IntPoint AnnotationRelativeLeftTop)
		{
			BarcodeRelativeLeftTop = default(IntPoint);
			AnnotationRelativeLeftTop = default(IntPoint);
			System.Windows.Point oBarcodeShapePixelPoint = this.baseSymbolImage.TranslatePoint(new System.Windows.Point(0, 0), this);
			System.Windows.Point oAnnotationShapePixelPoint = this.baseAnnotation.TranslatePoint(new System.Windows.Point(0, 0), this);
			BarcodeRelativeLeftTop.X = this.ViewModel.MyData.X + Library.PixelToDot(this.m_oViewModel.Dpm, oBarcodeShapePixelPoint.X, LibImage.DpiX);
			BarcodeRelativeLeftTop.Y = this.ViewModel.MyData.Y + Library.PixelToDot(this.m_oViewModel.Dpm, oBarcodeShapePixelPoint.Y, LibImage.DpiY);
			AnnotationRelativeLeftTop.X = this.ViewModel.MyData.X + Library.PixelToDot(this.m_oViewModel.Dpm, oAnnotationShapePixelPoint.X, LibImage.DpiX);
			AnnotationRelativeLeftTop.Y = this.ViewModel.MyData.Y + Library.PixelToDot(this.m_oViewModel.Dpm, oAnnotationShapePixelPoint.Y, LibImage.DpiY);
		}

		/// <summary>
		/// Adds the start, stop and check characters in edit mode and leaves them off on a
		/// print-rendered shape, matching the text Show drew.
		/// </summary>
		public string GetRenderedAnnotation()
		{
			bool bIsEditMode;

			if(this.IsPrintRendered)
				bIsEditMode = false;
			else
				bIsEditMode = true;

			return this.GetSymbolData(DataTypes.Annotation, bIsEditMode);
		}

		/// <summary>
		/// Returns early when ShowRenderErrorStatus(false) returns true. Otherwise it removes
		/// ERROR_COLOR_OVERLAY from m_oErrorList once the overlay is valid, and adds the returned
		/// message when it is not.
		/// </summary>
		public override void CheckValidOverlayColorPrinter()
		{
			if(this.ShowRenderErrorStatus(false))
				return;

			bool bErrorStatusChanged = false;
			bool bValidOverlay = false;
			string stErrorMessage;

			bValidOverlay = this.IsValidOverlayColorPrinter(out stErrorMessage);

			if(this.m_oErrorList.Count > 0 && this.m_oErrorList.Contains(ERROR_COLOR_OVERLAY))
			{
				if(bValidOverlay)
				{
					this.m_oErrorList.Remove(ERROR_COLOR_OVERLAY);
					bErrorStatusChanged = true;
				}
			}

			if(!bValidOverlay)
			{
				this.m_oErrorList.AddItem(stErrorMessage);
				bErrorStatusChanged = true;
			}
		}

		#region Dispose

		/// <summary>
		/// Releases the symbol bitmap, then the base class resources. SymbolBitmap is set to null,
		/// so a second Dispose skips the bitmap.
		/// </summary>
		public override void Dispose()
		{
			if(SymbolBitmap != null)
			{
				SymbolBitmap.Dispose();
				SymbolBitmap = null;
			}

			base.Dispose();
		}

		#endregion

		#region AreaShapeBase virtual Methods

		/// <summary>
		/// Makes the annotation visible again whenever the error state is cleared. Show clears it
		/// before each layout and then collapses the annotation again for modes without text.
		/// </summary>
		protected override void ClearRenderErrorStatus(bool bIsEditing)
		{
			base.ClearRenderErrorStatus(bIsEditing);

			this.baseAnnotation.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Besides the base error state, hides the annotation and resets its canvas to zero size,
		/// centred, with empty text, so a failed layout leaves no stale annotation width to shift
		/// the symbol. Any failure in this reset is swallowed.
		/// </summary>
		protected override void SetRenderErrorStatus(Exception oException)
		{
			base.SetRenderErrorStatus(oException);

			this.baseAnnotation.Visibility = System.Windows.Visibility.Collapsed;

			// Fix Not clear barcode symbol drawing
			try
			{
				this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
				this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
				this.baseAnnotationCanvas.Width = 0;
				this.baseAnnotationCanvas.Height = 0;
				this.baseAnnotation.UserText = string.Empty;
			}
			catch
			{
			}
		}

		/// <summary>
		/// For a new object, fills default variable data and an initial size inside BeginInit and
		/// EndInit, where Show returns early while MyData.IsBeginingInit is set. The shape is then
		/// drawn once.
		/// </summary>
		protected override void OnPlaced(bool bCreatingNew)
		{
			if(bCreatingNew)
			{
				this.ViewModel.MyData.BeginInit();

				try
				{
					if(ViewModel.MyData.DataType == EnumDataType.Variable)
					{
						// The default data keeps the byte length of the current design value, so
						// the dummy barcode comes out about as long as the real one;
						// GetDefaultValue holds the per-type rules.
						int iDataByteCount = this.GetInputDataByteCount();
						this.ViewModel.MyData.PasteData = this.GetDefaultValue(iDataByteCount);
					}

					double Dpm = this.m_oViewModel.Dpm;

					// An object with no area gets a bar height of ten times Dpm and a
					// magnification of a quarter of Dpm, rounded half away from zero: Dpm 8 gives
					// 80 and 2, Dpm 12 gives 120 and 3. An object that already has an area is
					// fitted to it, and its magnification is kept at 1 or more.
					if(ViewModel.MyData.AreaShapeHeight <= 0 || ViewModel.MyData.AreaShapeWidth <= 0)
					{
						ViewModel.MyData.BarHeight = (int)(Dpm * 10);
					}
					else
					{
						this.OptimizeSymbolSize(true, true);
					}

					if(ViewModel.MyData.AreaShapeHeight <= 0 || ViewModel.MyData.AreaShapeWidth <= 0)
					{
						ViewModel.MyData.Magnification = (int)Math.Round(Dpm * 0.25, 0, MidpointRounding.AwayFromZero);
					}
					else
					{
						ViewModel.MyData.Magnification = Math.Max(ViewModel.MyData.Magnification, 1);
					}
				}
				finally
				{
					ViewModel.MyData.EndInit();
				}
			}

			// Drawing here, after the init block has ended, is the first full render of a new
			// object.
			this.Show();

			base.OnPlaced(bCreatingNew);
		}

		/// <summary>
		/// Redraws only when a printer is present, because fonts, symbol commands and the code page
		/// all come from it.
		/// </summary>
		protected override void OnPrinterChanged()
		{
			if(m_oViewModel != null && m_oViewModel.Printer != null)
			{
				this.Show();
			}

			base.OnPrinterChanged();
		}

		/// <summary>
		/// Refresh is a full redraw, and GetPrintUIElement relies on it to produce the bitmap and
		/// annotation.
		/// </summary>
		public override void OnRefresh()
		{
			this.Show();
		}

		/// <summary>
		/// The red overlay is a second BarcodeShape with the Red effect, drawn over this one
		/// through ShapeContents and clipped to the red region. It is built once and reused until
		/// HideRedOverlay disposes it. When MultipleSettings.IsMultiple is set, any existing copy
		/// is hidden and no new one is made.
		/// </summary>
		protected override void ShowRedOverlay(Geometry oClip)
		{
			if(m_oViewModel.Settings.MultipleSettings.IsMultiple)
			{
				if(m_oRedBarcode != null)
				{
					m_oRedBarcode.Visibility = System.Windows.Visibility.Collapsed;
				}

				return;
			}

			if(m_oRedBarcode == null)
			{
				m_oRedBarcode = new BarcodeShape(ViewModel, m_oViewModel, EnumEffectType.Red);

				m_oRedBarcode.Effect = new OverlayRedEffect(Colors.Red);
				m_oRedBarcode.InitializeOverlay();

				m_oRedBarcode.Show();
				ShapeContents.Add(m_oRedBarcode);
			}

			m_oRedBarcode.Clip = oClip;

			m_oRedBarcode.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// The copy is removed and disposed, not just hidden, so each ShowOverlay pass starts
		/// without one.
		/// </summary>
		protected override void HideRedOverlay()
		{
			if(m_oRedBarcode != null)
			{
				m_oRedBarcode.Visibility = System.Windows.Visibility.Collapsed;

				ShapeContents.Remove(m_oRedBarcode);

				m_oRedBarcode.Dispose();
				m_oRedBarcode = null;
			}
		}

		/// <summary>
		/// Follows the same lifecycle as the red overlay, tinted orange and kept in its own field,
		/// so both can be shown at once.
		/// </summary>
		protected override void ShowRedErrorOverlay(Geometry oClip)
		{
			if(m_oViewModel.Settings.MultipleSettings.IsMultiple)
			{
				if(m_oRedErrorBarcode != null)
				{
					m_oRedErrorBarcode.Visibility = System.Windows.Visibility.Collapsed;
				}

				return;
			}

			if(m_oRedErrorBarcode == null)
			{
				m_oRedErrorBarcode = new BarcodeShape(ViewModel, m_oViewModel, EnumEffectType.Red);

				//INFO: Mod for request 『不正データバーコード作成時の表示』「開始文字/停止文字」エラーの場合は、オレンジに表示する
				m_oRedErrorBarcode.Effect = new OverlayRedEffect(Colors.Orange);
				m_oRedErrorBarcode.InitializeOverlay();

				m_oRedErrorBarcode.Show();
				ShapeContents.Add(m_oRedErrorBarcode);
			}

			m_oRedErrorBarcode.Clip = oClip;

			m_oRedErrorBarcode.Visibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Releases the orange copy in the same way HideRedOverlay releases the red one.
		/// </summary>
		protected override void HideRedErrorOverlay()
		{
			if(m_oRedErrorBarcode != null)
			{
				m_oRedErrorBarcode.Visibility = System.Windows.Visibility.Collapsed;

				ShapeContents.Remove(m_oRedErrorBarcode);

				m_oRedErrorBarcode.Dispose();
				m_oRedErrorBarcode = null;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Set Barcode - BarHeight,Magnification by current Printer.Bodylayout,Area-Size.
		/// </summary>
		private void OptimizeSymbolSize(bool optimizeWidth, bool optimizeHeight)
		{
			// Fits magnification and bar height to the current area, then draws; optimizeWidth and
			// optimizeHeight choose which of the two may change. Errors are swallowed unless the
			// shape is print-rendered.
			try
			{
				if(!this.IsPlaced)
					return;

				// Returns while another render holds m_oDrawingSymbol, which also stops nested
				// calls raised by the property writes below.
				if(this.m_oDrawingSymbol != null)
					return;

				if(m_oViewModel == null || m_oViewModel.Printer == null)
					return;

				try
				{
					SymbolCommand oSymbol = m_oViewModel.Printer.PrinterInfo.SymbolCommand;
					string stData;
					string stAnnotation;

					try
					{
							// The symbol is first built from the real data, with error checks in
							// edit mode only. If that throws, a dummy built from default or
							// preview data is used, except on a print-rendered shape.
							m_oDrawingSymbol = CreateSymbol(!(this.IsPrintRendered || !this.ViewModel.IsEditMode));
							stAnnotation = GetSymbolData(DataTypes.Annotation, !(this.IsPrintRendered || !this.ViewModel.IsEditMode));
						}
						catch
						{
							if(this.IsPrintRendered)
								throw;

							string stDefaultData;
							string stDefaultAnotationData;

							if(this.ViewModel.IsEditMode)
							{
                stDefaultData = this.GetDefaultValue(0);
                stDefaultAnotationData = stDefaultData;
							}
							else
							{
                stDefaultData = this.ViewModel.MyData.GetPreviewDataText(false);
                stDefaultAnotationData = TELRIVIA.MLV5.Common.Print.AIEdit.RemoveFuctionCode(this.ViewModel.MyData.GetPreviewDataText(true));
              }

							stAnnotation = GetSymbolData(DataTypes.Annotation, stDefaultAnotationData, false);

							stData = this.GetSymbolData(DataTypes.Barcode, stDefaultData, false);
							m_oDrawingSymbol = this.GetSymbol(stData);
						}

						// SetAnnotation measures the annotation and returns its offset and size in
						// dots; these are subtracted from the area to leave the space for the
						// bars.
						Rectangle oAnnotationRectangleDot = this.SetAnnotation(stAnnotation);

						int iWidthDot = ViewModel.MyData.AreaShapeWidth;

						// A negative offset under Left alignment, or a positive one under Right,
						// means the annotation sticks out on that side, so the bars lose that
						// width. Example: area width 200, Left alignment, offset -10 leaves 190.
						switch(ViewModel.MyData.CharDescriptionFontSettings.AreaHorizontalAlignment)
						{
							case EnumAreaHorizontalAlignment.Left:
								{
									if(oAnnotationRectangleDot.X < 0)
									{
										iWidthDot += oAnnotationRectangleDot.X;
									}
								}
								break;

							case EnumAreaHorizontalAlignment.Right:
								{
									if(oAnnotationRectangleDot.X > 0)
									{
										iWidthDot -= oAnnotationRectangleDot.X;
									}
								}
								break;
						}

						// The bars get the area height minus the annotation bottom, which is its
						// vertical interval plus its height. Example: area 200, interval 10,
						// annotation 30 leaves 160.
						int iHeightDot = ViewModel.MyData.AreaShapeHeight - oAnnotationRectangleDot.Bottom;

						System.Drawing.Size oSymbolMaxSize = new System.Drawing.Size(iWidthDot, iHeightDot);

						if(this.m_oDrawingSymbol is BarcodeSymbol)
						{
							BarcodeSymbol oBarcodeSymbol = (BarcodeSymbol)this.m_oDrawingSymbol;
							// OptimizeSize chooses bar width and height for the maximum size. The
							// results are written back, capped at the printer's BarcodeZoomMax and
							// BarcodeHeightMax.
							oBarcodeSymbol.OptimizeSize(oSymbolMaxSize);

							if(optimizeWidth && ViewModel.MyData.Magnification != oBarcodeSymbol.BarWidth)
							{
								ViewModel.MyData.Magnification = Math.Min(oBarcodeSymbol.BarWidth, oSymbol.BarcodeZoomMax);
							}
							if(optimizeHeight && ViewModel.MyData.BarHeight != oBarcodeSymbol.BarHeight)
							{
								ViewModel.MyData.BarHeight = Math.Min(oBarcodeSymbol.BarHeight, oSymbol.BarcodeHeightMax);
							}
						}
						else if(this.m_oDrawingSymbol is GS1CompositeSymbol)
						{
							// GS1 composite symbols fit only their width here; the drawing
							// overload later sets their bar height from the drawn size.
							if(optimizeWidth)
							{
								GS1CompositeSymbol oSymbol2 = (GS1CompositeSymbol)this.m_oDrawingSymbol;
								oSymbol2.OptimizeSize(oSymbolMaxSize);
								if(ViewModel.MyData.Magnification != oSymbol2.BarWidth)
								{
									int MaxZoom = oSymbol.BarcodeZoomMax;

									// On this device type, the GS1 DataBar types are capped at a
									// zoom of 12 instead of the printer's BarcodeZoomMax.
									if(m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
									{
										switch(ViewModel.MyData.BarcodeType)
										{
											case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
											case EnumSymbolTypes.Gs1DataBar_Truncated:
											case EnumSymbolTypes.Gs1DataBar_Stacked:
											case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
											case EnumSymbolTypes.Gs1DataBar_Limited:
											case EnumSymbolTypes.Gs1DataBar_Expanded:
											case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
												{
													MaxZoom = 12;
												}
												break;
										}
									}

									ViewModel.MyData.Magnification = Math.Min(oSymbol2.BarWidth, MaxZoom);
								}
							}
						}

					bool bIsDataError = this.ViewModel.IsDataError;

					// Draws the fitted symbol with the same overload Show uses. The finally block
					// below clears m_oDrawingSymbol on every path, which releases the busy guard.
					Show(m_oDrawingSymbol, oAnnotationRectangleDot, bIsDataError);
				}
				finally
				{
					this.m_oDrawingSymbol = null;
				}
			}
			catch
			{
				if(this.IsPrintRendered)
					throw;
			}
		}

		/// <summary>
		/// Performs the full redraw. It skips while MyData is initializing, while the shape is
		/// neither placed nor print-rendered, and while another render is running. It builds the
		/// symbol, falling back to a dummy outside print mode, lays out the annotation and draws.
		/// It redraws once more if drawing resized the area and the data-error state changed.
		/// Exceptions are swallowed unless the shape is print-rendered.
		/// </summary>
		private void Show()
		{
			try
			{
				if(this.ViewModel.MyData.IsBeginingInit)
					return;

				if(!this.IsPlaced && !this.IsPrintRendered)
					return;

				if(this.m_oDrawingSymbol != null)
					return;

				this.Visibility = System.Windows.Visibility.Visible;

				// A disabled object that already has an image is collapsed but still rendered, so
				// its bitmap and area size stay current. A disabled object with no image yet stays
				// visible and is not rendered.
				if(!this.IsEnableObject)
				{
					if(this.baseSymbolImage.Source == null)
						return;

					this.Visibility = System.Windows.Visibility.Collapsed;
				}

				try
				{
					string stAnnotation;
					bool bLastRenderingError;

					try
					{
						// The flag is true only in edit mode on a shape that is not
						// print-rendered, so error checks and the start, stop and check characters
						// apply only while editing.
						m_oDrawingSymbol = CreateSymbol(!(this.IsPrintRendered || !this.ViewModel.IsEditMode));
						stAnnotation = GetSymbolData(DataTypes.Annotation, !(this.IsPrintRendered || !this.ViewModel.IsEditMode));
						bLastRenderingError = false;
					}
					catch
					{
						if(this.IsPrintRendered)
							throw;

						string stDefaultData;
						string stDefaultAnotationData;

						// In edit mode the dummy is GetDefaultValue(0), the shortest default for
						// the type. In preview it is the preview text, with function codes removed
						// for the annotation. bLastRenderingError records that a dummy was drawn.
						if(this.ViewModel.IsEditMode)
						{
              stDefaultData = this.GetDefaultValue(0);
              stDefaultAnotationData = stDefaultData;
						}
						else
						{
              stDefaultData = this.ViewModel.MyData.GetPreviewDataText(false);
              stDefaultAnotationData = TELRIVIA.MLV5.Common.Print.AIEdit.RemoveFuctionCode(this.ViewModel.MyData.GetPreviewDataText(true));
            }

						stAnnotation = GetSymbolData(DataTypes.Annotation, stDefaultAnotationData, false);

						string stData = this.GetSymbolData(DataTypes.Barcode, stDefaultData, false);
						m_oDrawingSymbol = this.GetSymbol(stData);

						bLastRenderingError = true;
					}

					Rectangle oAnnotationRectangleDot;
					oAnnotationRectangleDot = SetAnnotation(stAnnotation);

					IntSize oBeforeShapeDotSize;
					IntSize oAfterShapeDotSize;
					// The area size is saved so the effect of drawing, which writes AreaShapeWidth
					// and AreaShapeHeight, can be detected.
					oBeforeShapeDotSize = this.ViewModel.MyData.AreaShapeSize;
					

					bool bIsDataError = this.ViewModel.IsDataError;

					Show(m_oDrawingSymbol, oAnnotationRectangleDot, bIsDataError);

					// After a real draw that resized the area, the symbol is rebuilt, which
					// refreshes m_oErrorList. It is drawn again only if IsDataError changed, so
					// the colours follow the new error state.
					if(!bLastRenderingError)
					{
						oAfterShapeDotSize = this.ViewModel.MyData.AreaShapeSize;

						if(oBeforeShapeDotSize.Width != oAfterShapeDotSize.Width
							|| oBeforeShapeDotSize.Height != oAfterShapeDotSize.Height)
						{
							m_oDrawingSymbol = CreateSymbol(!(this.IsPrintRendered || !this.ViewModel.IsEditMode));

							bool bCurrentIsDataError = this.ViewModel.IsDataError;

							if(bIsDataError != bCurrentIsDataError)
							{
								Show(m_oDrawingSymbol, oAnnotationRectangleDot, bCurrentIsDataError);
							}
						}
					}

					// In preview, the annotation text also becomes the tooltip.
					if(!this.ViewModel.IsEditMode)
					{
						this.ViewModel.ToolTip = stAnnotation;
					}
				}
				finally
				{
					m_oDrawingSymbol = null;
				}
			}
			catch
			{
				if(this.IsPrintRendered)
					throw;
			}
			finally
			{
				// This runs on every exit, including the early returns inside the try, so the
				// error status is refreshed after each call.
				this.ShowRenderErrorStatus(false);
			}
		}

		/// <summary>
		/// Renders a built symbol. It chooses colours, aligns symbol and annotation, sizes the area
		/// to hold both and draws the bars to a bitmap. It then recolours the bitmap, converts it
		/// for WPF, sizes the annotation canvas, and refreshes overlays and the print position.
		/// error selects the error colouring.
		/// </summary>
		private void Show(object symbol, System.Drawing.Rectangle annotationRectangleDot, bool error)
		{
			if(this.ViewModel.MyData.IsBeginingInit)
				return;

			bool bOverlayChange;
			Bitmap oSource;
			BitmapSource oResult;
			double xSymbolWidth;
			double xSymbolHeight;
			System.Windows.Media.Color oBarColor;
			System.Windows.Media.Color oBarColorClip;
			System.Windows.Media.Color oSpaceColor;
			System.Windows.Media.Color oSpaceColorClip;

			// For the device type tested here, GetColor supplies the bar, space and clip colours
			// and reports whether the overlay changed. Other devices call GetObjectAttribute and
			// use black bars on white.
			if(this.m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
			{
				this.GetColor(error, this.ViewModel.MyData.HasGlobalDataReference,
												out oBarColor, out oSpaceColor, out oBarColorClip, out oSpaceColorClip,
												out bOverlayChange);
			}
			else
			{
				bOverlayChange = false;

				this.GetObjectAttribute(error, this.ViewModel.MyData.HasGlobalInfoReference);
				oBarColor = Colors.Black;
				oBarColorClip = Colors.Black;
				oSpaceColor = Colors.White;
				oSpaceColorClip = Colors.White;
			}

			System.Drawing.Color oSymbolColor = System.Drawing.Color.FromArgb(oBarColor.A, oBarColor.R, oBarColor.G,
																						oBarColor.B);
			System.Drawing.Color oSpaceSymbolColor = System.Drawing.Color.FromArgb(oSpaceColor.A, oSpaceColor.R,
																							oSpaceColor.G, oSpaceColor.B);

			// The bar offset is reset here and set again only for a BarcodeSymbol with a drawable
			// size, so DotX and DotY never apply a stale offset.
			m_xDotOffset = System.Drawing.Point.Empty;

			System.Drawing.Point oLeftSymbolOffset = new System.Drawing.Point();
			System.Drawing.Point oRightSymbolOffset = new System.Drawing.Point();
			System.Drawing.Point oLeftAnnotationOffset = new System.Drawing.Point();
			System.Drawing.Point oRightAnnotationOffset = new System.Drawing.Point();

			// The annotation's horizontal offset becomes a margin on whichever element would
			// otherwise be pushed outside. Under Left, a negative offset moves the symbol right
			// and a positive one moves the annotation right; Right mirrors this. Example: Left
			// with offset -5 gives the symbol a 5-dot left margin, so the annotation starts 5 dots
			// before the first bar. Center and Even ignore the offset.
			switch(ViewModel.MyData.CharDescriptionFontSettings.AreaHorizontalAlignment)
			{
				case EnumAreaHorizontalAlignment.Left:
					{
						this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
						this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

						if(annotationRectangleDot.X < 0)
						{
							oLeftSymbolOffset.X = -annotationRectangleDot.X;
						}
						else
						{
							oLeftAnnotationOffset.X = annotationRectangleDot.X;
						}
					}
					break;

				case EnumAreaHorizontalAlignment.Center:
					{
						this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
						this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					}
					break;

				case EnumAreaHorizontalAlignment.Right:
					{
						this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
						this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

						if(annotationRectangleDot.X < 0)
						{
							oRightAnnotationOffset.X = -annotationRectangleDot.X;
						}
						else
						{
							oRightSymbolOffset.X = annotationRectangleDot.X;
						}
					}
					break;

				// Even stretches the canvas across the whole area; its width is set from the area
				// width further down.
				case EnumAreaHorizontalAlignment.Even:
					{
						this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
						this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					}
					break;
			}

			// The vertical interval becomes the annotation's top margin under every alignment.
			oLeftAnnotationOffset.Y = annotationRectangleDot.Y;

			// Offsets are in dots and margins are in WPF pixels, converted with the design's Dpm
			// and the screen DPI for each axis.
			Thickness oSymbolMargin = new Thickness();
			Thickness oAnnotationMargin = new Thickness();
			oSymbolMargin.Left = Library.DotToPixel(this.m_oViewModel.Dpm, oLeftSymbolOffset.X, LibImage.DpiX);
			oSymbolMargin.Top = Library.DotToPixel(this.m_oViewModel.Dpm, oLeftSymbolOffset.Y, LibImage.DpiY);
			oSymbolMargin.Right = Library.DotToPixel(this.m_oViewModel.Dpm, oRightSymbolOffset.X, LibImage.DpiX);
			oSymbolMargin.Bottom = Library.DotToPixel(this.m_oViewModel.Dpm, oRightSymbolOffset.Y, LibImage.DpiY);
			oAnnotationMargin.Left = Library.DotToPixel(this.m_oViewModel.Dpm, oLeftAnnotationOffset.X, LibImage.DpiX);
			oAnnotationMargin.Top = Library.DotToPixel(this.m_oViewModel.Dpm, oLeftAnnotationOffset.Y, LibImage.DpiY);
			oAnnotationMargin.Right = Library.DotToPixel(this.m_oViewModel.Dpm, oRightAnnotationOffset.X,
																LibImage.DpiX);
			oAnnotationMargin.Bottom = Library.DotToPixel(this.m_oViewModel.Dpm, oRightAnnotationOffset.Y,
																LibImage.DpiY);

			this.baseSymbolImage.Margin = oSymbolMargin;
			this.baseAnnotationCanvas.Margin = oAnnotationMargin;

			if(symbol is BarcodeSymbol)
			{
				BarcodeSymbol oBarcodeSymbol = (BarcodeSymbol)symbol;
				int iBarWidth = ViewModel.MyData.Magnification;

				int iBarHeight = ViewModel.MyData.BarHeight;
				// GetDrawingSize gives the bitmap size in dots for the current magnification and
				// bar height. An empty size means nothing can be drawn, and the image is left
				// empty.
				System.Drawing.Size oSymbolDotSize = oBarcodeSymbol.GetDrawingSize(iBarWidth, iBarHeight);

				if(oSymbolDotSize.IsEmpty)
				{
					oSource = null;
				}
				else
				{
					// The area width becomes the larger of the symbol plus its margins and the
					// annotation plus its margins. Example: a 100-dot symbol with a 5-dot left
					// margin and a 110-dot annotation give max(105, 110) = 110. Writing only on
					// change avoids needless property notifications.
					if(oSymbolDotSize.Width > 0)
					{
						int iSymbolWidth = oSymbolDotSize.Width + oLeftSymbolOffset.X + oRightSymbolOffset.X;

						int iAnnoWidth = annotationRectangleDot.Width + oLeftAnnotationOffset.X +
															oRightAnnotationOffset.X;

						int iWidth = Math.Max(iSymbolWidth, iAnnoWidth);
						if(ViewModel.MyData.AreaShapeWidth != iWidth)
						{
							ViewModel.MyData.AreaShapeWidth = iWidth;
						}
					}
					if(oSymbolDotSize.Height > 0)
					{
						// The area height stacks the symbol, the annotation height and its
						// vertical interval. Example: 80 + 30 + 10 = 120.
						int iHeight = oSymbolDotSize.Height + annotationRectangleDot.Height + annotationRectangleDot.Y;
						if(ViewModel.MyData.AreaShapeHeight != iHeight)
						{
							ViewModel.MyData.AreaShapeHeight = iHeight;
						}
					}

					// Bars are drawn pure black on pure white with single-bit text rendering, so
					// no anti-aliased grey pixels appear. The colour remap below can then turn
					// exactly these two colours into the bar and space colours.
					oSource = new Bitmap(oSymbolDotSize.Width, oSymbolDotSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

					using(Graphics gs = Graphics.FromImage(oSource))
					{
						gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

						using(System.Drawing.Brush oWhiteBrush = new SolidBrush(System.Drawing.Color.White))
						{
							gs.FillRectangle(oWhiteBrush, 0, 0, oSource.Width, oSource.Height);
						}

						oBarcodeSymbol.Draw(iBarWidth, iBarHeight, gs, System.Drawing.Color.Black);
					}

					// The first bar's position inside the bitmap is kept for DotX and DotY.
					m_xDotOffset = oBarcodeSymbol.BarRelativePosition;
				}
			}
			else if(symbol is GS1CompositeSymbol)
			{
				GS1CompositeSymbol oGSCompSymbol = (GS1CompositeSymbol)symbol;
				int iBarWidth = ViewModel.MyData.Magnification;

				int iBarHeight = ViewModel.MyData.BarHeight;
				System.Drawing.Size oSymbolDotSize = oGSCompSymbol.GetDrawingSize(iBarWidth, iBarHeight);

				if(oSymbolDotSize.IsEmpty)
				{
					oSource = null;
				}
				else
				{
					if(oSymbolDotSize.Width > 0)
					{
						int iSymbolWidth = oSymbolDotSize.Width + oLeftSymbolOffset.X + oRightSymbolOffset.X;

						int iAnnoWidth = annotationRectangleDot.Width + oLeftAnnotationOffset.X +
															oRightAnnotationOffset.X;

						int iWidth = Math.Max(iSymbolWidth, iAnnoWidth);
						if(ViewModel.MyData.AreaShapeWidth != iWidth)
						{
							ViewModel.MyData.AreaShapeWidth = iWidth;
						}
					}
					if(oSymbolDotSize.Height > 0)
					{
						int iHeight = oSymbolDotSize.Height + annotationRectangleDot.Height + annotationRectangleDot.Y;
						if(ViewModel.MyData.AreaShapeHeight != iHeight)
						{
							ViewModel.MyData.AreaShapeHeight = iHeight;
						}

						// For composite symbols, the stored bar height follows the drawn height,
						// so later sizing starts from the real value.
						if(ViewModel.MyData.BarHeight != oSymbolDotSize.Height)
						{
							ViewModel.MyData.BarHeight = oSymbolDotSize.Height;
						}
					}

					oSource = new Bitmap(oSymbolDotSize.Width, oSymbolDotSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

					using(Graphics gs = Graphics.FromImage(oSource))
					{
						gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

						using(System.Drawing.Brush oWhiteBrush = new SolidBrush(System.Drawing.Color.White))
						{
							gs.FillRectangle(oWhiteBrush, 0, 0, oSource.Width, oSource.Height);
						}

						oGSCompSymbol.Draw(iBarWidth, iBarHeight, gs, System.Drawing.Color.Black);
					}
				}
			}
			else
			{
				oSource = null;
			}

			// The previous bitmap is disposed before replacement, and SymbolBitmap stays null when
			// the new symbol could not be drawn.
			if(this.SymbolBitmap != null)
			{
				this.SymbolBitmap.Dispose();
			}

			SymbolBitmap = null;

			if(oSource == null)
			{
				oResult = null;
				// Without a bitmap, the image keeps the shape's current size so the layout does
				// not collapse.
				xSymbolWidth = this.Width;
				xSymbolHeight = this.Height;
			}
			else
			{
				SymbolBitmap = new Bitmap(oSource.Width, oSource.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

				using(Graphics gs = Graphics.FromImage(SymbolBitmap))
				{
					// While copying into SymbolBitmap, white pixels become the space colour and
					// black pixels become the bar colour; all other pixels are copied unchanged.
					ImageAttributes oAttributes = new ImageAttributes();

					ColorMap oOldColorWhite = new ColorMap();
					oOldColorWhite.OldColor = System.Drawing.Color.White;
					oOldColorWhite.NewColor = oSpaceSymbolColor;

					ColorMap oOldColorBlack = new ColorMap();
					oOldColorBlack.OldColor = System.Drawing.Color.Black;
					oOldColorBlack.NewColor = oSymbolColor;

					ColorMap[] oColorMaps = { oOldColorWhite, oOldColorBlack };
					oAttributes.SetRemapTable(oColorMaps, ColorAdjustType.Bitmap);

					Rectangle destRect = new Rectangle(0, 0, oSource.Width, oSource.Height);

					gs.DrawImage(oSource, destRect, 0, 0, oSource.Width, oSource.Height, GraphicsUnit.Pixel, oAttributes);
				}

				IntPtr oHandle = IntPtr.Zero;

				try
				{
					// GetHbitmap allocates a GDI bitmap that must be released with DeleteObject,
					// so the finally block frees it even when the conversion throws. If GetHbitmap
					// itself throws, DeleteObject receives IntPtr.Zero.
					oHandle = this.SymbolBitmap.GetHbitmap();

					oResult = Imaging.CreateBitmapSourceFromHBitmap(
							oHandle,
							IntPtr.Zero,
							Int32Rect.Empty,
							BitmapSizeOptions.FromEmptyOptions());
				}
				finally
				{
					// Fix Out Of Memory ( System.Drawing.Bitmap.GetHbitmap() )
					DeleteObject(oHandle);
				}

				// The image size in pixels comes from the bitmap's dot size through Dpm and screen
				// DPI; after that the temporary black-and-white bitmap is disposed.
				xSymbolWidth = Library.DotToPixel(this.m_oViewModel.Dpm, oSource.Width, LibImage.DpiX);
				xSymbolHeight = Library.DotToPixel(this.m_oViewModel.Dpm, oSource.Height, LibImage.DpiY);

				oSource.Dispose();
			}

			this.baseSymbolImage.Source = oResult;
			this.baseSymbolImage.Width = xSymbolWidth;
			this.baseSymbolImage.Height = xSymbolHeight;

			try
			{
				// Clearing the error state makes the annotation visible again. Modes other than
				// Exist and GuardbarDisabled, which SetAnnotation leaves without text, collapse it
				// once more.
				ClearRenderErrorStatus(false);

				switch(ViewModel.MyData.AddCharDescription)
				{
					case EnumAddCharDescription.Exist:
					case EnumAddCharDescription.GuardbarDisabled:
						break;

					default:
						this.baseAnnotation.Visibility = System.Windows.Visibility.Collapsed;
						break;
				}

				// Under Even alignment the canvas spans the full area width, and the text is given
				// that width through SpecifiedSize. Otherwise the canvas takes the text's measured
				// size and SpecifiedSize is cleared.
				if(this.baseAnnotationCanvas.HorizontalAlignment == System.Windows.HorizontalAlignment.Stretch)
				{
					this.baseAnnotation.HorizontalTextAlignment = System.Windows.HorizontalAlignment.Stretch;

					System.Windows.Size oMeasureSize = new System.Windows.Size(Double.PositiveInfinity, Double.PositiveInfinity);

					this.baseAnnotation.Measure(oMeasureSize);

					System.Windows.Size oDesiredSize = this.baseAnnotation.DesiredSize;

					double xAreaWidth = Library.DotToPixel(this.m_oViewModel.Dpm, ViewModel.MyData.AreaShapeWidth, LibImage.DpiX);
					this.baseAnnotationCanvas.Width = xAreaWidth;
					this.baseAnnotationCanvas.Height = oDesiredSize.Height;

					this.baseAnnotation.SpecifiedSize = new System.Windows.Size(this.baseAnnotationCanvas.Width, 0.0);
				}
				else
				{
					this.baseAnnotation.HorizontalTextAlignment = System.Windows.HorizontalAlignment.Left;

					System.Windows.Size oMeasureSize = new System.Windows.Size(Double.PositiveInfinity, Double.PositiveInfinity);

					this.baseAnnotation.Measure(oMeasureSize);

					System.Windows.Size oDesiredSize = this.baseAnnotation.DesiredSize;

					this.baseAnnotationCanvas.Width = oDesiredSize.Width;
					this.baseAnnotationCanvas.Height = oDesiredSize.Height;

					this.baseAnnotation.SpecifiedSize = System.Windows.Size.Empty;
				}

				// The annotation text uses the bar colour.
				this.baseAnnotation.Foreground = new SolidColorBrush(oBarColor);

				this.baseAnnotation.InvalidateVisual();
			}
			catch(Exception ex)
			{
				// A print element rethrows instead of entering the error display. A screen shape
				// shows the error and keeps the bars it drew.
				if(this.m_bIsPrintUIElement)
					throw;

				this.SetRenderErrorStatus(ex);
			}

			// The combined flag goes into the first argument, bBack, and is true when the overlay
			// changed in this draw or the previous one. The second argument always requests the
			// front reverse objects. m_bReverse then keeps this draw's result for the next
			// comparison.
			bool bFrontReverse = bOverlayChange || this.m_bReverse;
			this.ShowOverlay(bFrontReverse, true);
			this.m_bReverse = bOverlayChange;

			// Updates the print coordinates after m_xDotOffset was set above.
			this.UpdatePrintPosition();
		}

		/// <summary>
		/// Builds the symbol for the current data and, when IsErrorCheck is true, validates it.
		/// m_oErrorList is cleared first and collects every failure message. A failure is rethrown
		/// when no symbol was built, its size is empty, or the shape is print-rendered; otherwise
		/// the symbol is returned with the error recorded, so a drawable symbol with bad data still
		/// shows.
		/// </summary>
		private object CreateSymbol(bool IsErrorCheck)
		{
			Encoding oEncoding;

			object oDrawingSymbol = null;
			System.Drawing.Size oDrawingSymbolSize = System.Drawing.Size.Empty;
			this.m_oErrorList.Clear();

			try
			{
				if(m_oViewModel == null || m_oViewModel.Printer == null)
					oEncoding = Encoding.Default;
				else
					oEncoding = Encoding.GetEncoding(m_oViewModel.Printer.BasicInfo.Codepage);
			}
			catch
			{
				oEncoding = Encoding.Default;
			}

			try
			{
				// The data carries start, stop and check characters only in edit mode on a shape
				// that is not print-rendered.
				string stData = this.GetSymbolData(DataTypes.Barcode, !(this.IsPrintRendered || !this.ViewModel.IsEditMode));

				switch(ViewModel.MyData.DataType)
				{
					case EnumDataType.Variable:
						{
							// For variable data that LibUI.IsRemoveLastByte accepts, the bars get
							// only the 13 characters after a leading "01". Edit mode requires
							// CheckVariable to pass first.
							bool o_bRemove = LibUI.IsRemoveLastByte(ViewModel.MyData);

							if(o_bRemove)
							{
								if(this.ViewModel.IsEditMode)
								{
									string stResult;
									bool bValid = ViewModel.CheckVariable(out stResult);

									if(!bValid)
										throw new InvalidOperationException(stResult);

									byte[] abDataAI = null;
									string[] strAIArray = null;

									//AI ( 01 ) + GTINの確認
									bool bIsAIGTINData = this.ViewModel.IsAIGTINData(out abDataAI, out strAIArray);
									if(bIsAIGTINData)
									{
										byte[] o_abTmpData = new byte[13];
										Array.Copy(abDataAI, 2, o_abTmpData, 0, 13);
										stData = oEncoding.GetString(o_abTmpData, 0, 13);
									}
								}
								else
								{
									string strData = this.ViewModel.MyData.GetPreviewDataText(false);

									//AI ( 01 ) + GTINの確認
									if(!string.IsNullOrEmpty(strData) && strData.Length == 16 && strData.StartsWith("01"))
									{
										// Of a 16-character preview text starting with "01",
										// characters 2 to 14 are drawn and the last one is
										// dropped. Example: "0149012345678905" draws
										// "4901234567890".
										strData = strData.Substring(0, 15);
										stData = strData.Substring(2, 13);
									}
								}
							}
						}
						break;

					case EnumDataType.Paste:
						break;
				}

				// GetSymbol returns null when neither symbol kind fits the type; the size then
				// stays empty, and the checks below fail.
				oDrawingSymbol = this.GetSymbol(stData);

				int iBarWidth = ViewModel.MyData.Magnification;
				int iBarHeight = ViewModel.MyData.BarHeight;

				if(oDrawingSymbol is BarcodeSymbol)
					oDrawingSymbolSize = ((BarcodeSymbol)oDrawingSymbol).GetDrawingSize(iBarWidth, iBarHeight);
				else if(oDrawingSymbol is GS1CompositeSymbol)
					oDrawingSymbolSize = ((GS1CompositeSymbol)oDrawingSymbol).GetDrawingSize(iBarWidth, iBarHeight);
				else
					oDrawingSymbolSize = System.Drawing.Size.Empty;

				// Pasted data is validated as encoded bytes, then the drawing size and
				// CheckPasteData must pass. Each failure throws InvalidOperationException into the
				// catch below.
				if(IsErrorCheck)
				{
					switch(ViewModel.MyData.DataType)
					{
						case EnumDataType.Paste:
							{
								string stDataName = "Paste Data";

								string stEncodedData = this.GetSymbolData(DataTypes.Barcode, false);
								byte[] abEncData = oEncoding.GetBytes(stEncodedData);
								LibUI.ValidateSymbolData(abEncData, stDataName, ViewModel.MyData, oEncoding, this.ViewModel.IsEditMode);

								if(oDrawingSymbolSize.IsEmpty)
									throw new InvalidOperationException("Invalid Paste Data");

								{
									bool bValid = ViewModel.CheckPasteData(oEncoding);

									if(!bValid)
										throw new InvalidOperationException("Invalid Paste Data");
								}
							}
							break;

						// Variable data must pass CheckVariable. Its encoded bytes, trimmed like
						// the drawn data, are then validated, and an empty drawing size fails.
						case EnumDataType.Variable:
							{
								string stResult;
								bool bValid = ViewModel.CheckVariable(out stResult);

								if(!bValid)
									throw new InvalidOperationException(stResult);

								string stDataName = "Variable Data";

								string stEncodedData = this.GetSymbolData(DataTypes.Barcode, false);
								byte[] abEncData = oEncoding.GetBytes(stEncodedData);

								//■プレビュー時はプレビューデータモードに反映された
								//  印刷データで表示する「\r」だけ除いて
								bool o_bRemove = LibUI.IsRemoveLastByte(ViewModel.MyData);

								if(o_bRemove)
								{
									if(this.ViewModel.IsEditMode)
									{
										// In edit mode only a 16-byte value is trimmed. When it is
										// not GTIN data, any AI in strAIArray other than "01"
										// fails.
										if(abEncData != null && abEncData.Length == 16)
										{
											byte[] abDataAI = null;
											string[] strAIArray = null;

											//AI ( 01 ) + GTINの確認
											bool bIsAIGTINData = this.ViewModel.IsAIGTINData(out abDataAI, out strAIArray);
											if(bIsAIGTINData)
											{
												byte[] o_abTmpData = new byte[13];
												Array.Copy(abDataAI, 2, o_abTmpData, 0, 13);
												abEncData = o_abTmpData;
											}
											else
											{
												if(strAIArray != null)
												{
													//入力データチェックでチェック済みのため、ここは通過しない
													foreach(string strAIValue in strAIArray)
													{
														if(!strAIValue.Equals("01"))
														{
															throw new InvalidOperationException("Invalid Variable");
														}
													}
												}
											}
										}
									}
									else
									{
										string strData = this.ViewModel.MyData.GetPreviewDataText(false);

										//AI ( 01 ) + GTINの確認
										if(!string.IsNullOrEmpty(strData) && strData.Length == 16 && strData.StartsWith("01"))
										{
											strData = strData.Substring(0, 15);
											strData = strData.Substring(2, 13);
											abEncData = oEncoding.GetBytes(strData);
										}
									}
								}

								LibUI.ValidateSymbolData(abEncData, stDataName, ViewModel.MyData, oEncoding, this.ViewModel.IsEditMode);

								if(oDrawingSymbolSize.IsEmpty)
									throw new InvalidOperationException("Invalid Variable");
							}
							break;
					}
				}
			}
			catch(Exception ex)
			{
				this.m_oErrorList.AddItem((ex.Message));

				// A missing symbol, an empty size or a print-rendered shape propagates the error;
				// a screen shape keeps a drawable symbol.
				if(oDrawingSymbol == null || oDrawingSymbolSize.IsEmpty || this.IsPrintRendered)
					throw;
			}

			return oDrawingSymbol;
		}

		/// <summary>
		/// Tries a BarcodeSymbol first and a GS1CompositeSymbol second. The type-mapping helpers
		/// throw InvalidOperationException for types they do not map, and that exception is caught,
		/// so the barcode type decides which constructor is reached. Without a printer no
		/// BarcodeSymbol is built, and non-DataBar types return null.
		/// </summary>
		private object GetSymbol(string data)
		{
			Encoding oEncoding;

			try
			{
				if(m_oViewModel == null || m_oViewModel.Printer == null)
					oEncoding = Encoding.Default;
				else
					oEncoding = Encoding.GetEncoding(m_oViewModel.Printer.BasicInfo.Codepage);
			}
			catch
			{
				oEncoding = Encoding.Default;
			}

			object oDrawingSymbol = null;

			if(oDrawingSymbol == null)
			{
				try
				{
					string strCharType;
					bool bGetNormalFont = false;
					bool bType8Font = false;
					System.Drawing.Size oAnnotationScale;

					BarcodeSymbol.SymbolTypes eBarcodeSymbolType = GetBarcodeSymbolType();
					BarcodeSymbol.BarRatioSettings oBarRatioSettings = GetBarcodeBarRatioSettings();

					// The annotation mode decides the printer font and scale. Top and Bottom take
					// the first OCR-B font at double height. GuardbarEnabled takes the font whose
					// model equals CharType and sets bType8Font for "S". The remaining modes
					// compare against an empty strCharType.
					switch(this.ViewModel.MyData.AddCharDescription)
					{
						case EnumAddCharDescription.Top:
						case EnumAddCharDescription.Bottom:
							bGetNormalFont = true;
							strCharType = string.Empty;
							oAnnotationScale = new System.Drawing.Size(1, 2);
							break;

						case EnumAddCharDescription.GuardbarEnabled:
							strCharType = this.ViewModel.MyData.CharDescriptionTypeSettings.CharType;
							oAnnotationScale = new System.Drawing.Size(1, 1);
							if(strCharType == "S")
								bType8Font = true;
							break;

						case EnumAddCharDescription.GuardbarDisabled:
						default:
							strCharType = string.Empty;
							oAnnotationScale = new System.Drawing.Size(1, 1);
							break;
					}

					TELRIVIA.MLV5.Common.Printer.Font oFont = null;

					if(this.m_oViewModel != null && this.m_oViewModel.Printer != null)
					{
						// The loop stops at the first matching font in the printer's list. With no
						// match, oFont stays null and the symbol gets no font.
						foreach(TELRIVIA.MLV5.Common.Printer.Font item in this.m_oViewModel.Printer.PrinterInfo.Fonts)
						{
							if(bGetNormalFont)
							{
								if(item.FontBasic.Type != EnumFontTypes.OcrB)
									continue;

								oFont = item;
								break;
							}

							if(item.FontBasic.Model != strCharType)
								continue;

							oFont = item;
							break;
						}
					}

					LogFont oLogfont;
					System.Drawing.Font oSystemFont;
					System.Drawing.Size oSymbolScale;

					if(oFont == null)
					{
						oSystemFont = null;
						oSymbolScale = System.Drawing.Size.Empty;
					}
					else
					{
						oLogfont = oFont.LogFont;

						LOGFONT oLogFont = new LOGFONT();
						// Example: a LogFont height of 20 under Top or Bottom (scale 1 by 2) gives
						// lfHeight 20 × 2 × 2 = 80, and oSymbolScale becomes the width by 40.
						oLogFont.lfHeight = oLogfont.Height * Math.Max(oAnnotationScale.Width, oAnnotationScale.Height) * 2; // NOTICE OCR-B 高さ50% 対応
						oLogFont.lfWidth = oLogfont.Width;
						oLogFont.lfEscapement = oLogfont.Escapement;
						oLogFont.lfOrientation = oLogfont.Orientation;
						oLogFont.lfWeight = (Int32)oLogfont.Weight;
						oLogFont.lfItalic = Convert.ToByte(oLogfont.Italic);
						oLogFont.lfUnderline = Convert.ToByte(oLogfont.Underline);
						oLogFont.lfStrikeOut = Convert.ToByte(oLogfont.StrikeOut);
						oLogFont.lfCharSet = (byte)oLogfont.CharSet;
						oLogFont.lfOutPrecision = (byte)oLogfont.OutPrecision;
						oLogFont.lfClipPrecision = (byte)oLogfont.ClipPrecision;
						oLogFont.lfQuality = (byte)oLogfont.Quality;
						oLogFont.lfPitchAndFamily = (byte)oLogfont.PitchAndFamily;
						oLogFont.lfFaceName = oLogfont.FaceName;

						oSystemFont = System.Drawing.Font.FromLogFont(oLogFont);
						oSymbolScale = new System.Drawing.Size(oLogfont.Width * oAnnotationScale.Width, oLogfont.Height * oAnnotationScale.Height);
					}

					SymbolCommand oSymbolCommand;

					if(m_oViewModel != null && m_oViewModel.Printer != null)
					{
						oSymbolCommand = m_oViewModel.Printer.PrinterInfo.SymbolCommand;
						// The printer's symbol command settings decide whether guard bars count
						// toward the bar height.
						bool bGuardbarHeightInclude = oSymbolCommand.GuardbarHeightType == EnumGuardbarHeightTypes.Include;

						oDrawingSymbol = new BarcodeSymbol(eBarcodeSymbolType, oBarRatioSettings,
										bGuardbarHeightInclude, data, oSystemFont, oSymbolScale, oEncoding,
										bType8Font);
					}
				}
				catch(InvalidOperationException)
				{
				}
			}

			if(oDrawingSymbol == null)
			{
				try
				{
					GS1CompositeSymbol.SymbolTypes eGS1SymbolType = GetGS1CompositeSymbolType();
					int iSegment = ViewModel.MyData.Segment;

					// Composite symbols take the data as bytes in the printer code page, plus the
					// segment count from the data object.
					byte[] byDatas = oEncoding.GetBytes(data);

					oDrawingSymbol = new GS1CompositeSymbol(eGS1SymbolType, iSegment, byDatas);
				}
				catch(InvalidOperationException)
				{
				}
			}

			return oDrawingSymbol;
		}

		/// <summary>
		/// Maps the design's barcode type to a BarcodeSymbol type. For EAN, UPC-A and the carton
		/// type, the annotation mode picks an annotated, guard-bar or plain variant. Unmapped
		/// types, including every GS1 DataBar type, throw InvalidOperationException, which
		/// GetSymbol uses to fall through to GS1CompositeSymbol.
		/// </summary>
		private BarcodeSymbol.SymbolTypes GetBarcodeSymbolType()
		{
			BarcodeSymbol.SymbolTypes eSymbolType;

			switch(ViewModel.MyData.BarcodeType)
			{
				case EnumSymbolTypes.JanEan13:
					if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.GuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean13Annotation;
					}
					else if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.NoneGuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean13GuardBar;
					}
					else
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean13;
					}

					break;

				case EnumSymbolTypes.JanEan8:
					if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.GuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean8Annotation;
					}
					else if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.NoneGuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean8GuardBar;
					}
					else
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean8;
					}

					break;

				case EnumSymbolTypes.Codabar:
					eSymbolType = BarcodeSymbol.SymbolTypes.Codabar;
					break;

				case EnumSymbolTypes.Code39:
					eSymbolType = BarcodeSymbol.SymbolTypes.Code39;
					break;

				case EnumSymbolTypes.Itf:
					eSymbolType = BarcodeSymbol.SymbolTypes.Interleaved2of5;
					break;

				case EnumSymbolTypes.Industrial2of5:
					eSymbolType = BarcodeSymbol.SymbolTypes.Industrial2of5;
					break;

				case EnumSymbolTypes.Matrix2of5:
					eSymbolType = BarcodeSymbol.SymbolTypes.Matrix2of5;
					break;

				case EnumSymbolTypes.ShortCodabar:
					eSymbolType = BarcodeSymbol.SymbolTypes.NW7Short;
					break;

				case EnumSymbolTypes.SatocCodabar:
					eSymbolType = BarcodeSymbol.SymbolTypes.NW7Satoc;
					break;

				case EnumSymbolTypes.Code93:
					eSymbolType = BarcodeSymbol.SymbolTypes.Code93;
					break;

				// Code128 follows the chosen character set; any other set value uses plain
				// Code128.
				case EnumSymbolTypes.Code128:
					switch(ViewModel.MyData.CharSet)
					{
						case EnumCharSet.CodeA:
							eSymbolType = BarcodeSymbol.SymbolTypes.Code128A;
							break;

						case EnumCharSet.CodeB:
							eSymbolType = BarcodeSymbol.SymbolTypes.Code128B;
							break;

						case EnumCharSet.CodeC:
							eSymbolType = BarcodeSymbol.SymbolTypes.Code128C;
							break;

						default:
							eSymbolType = BarcodeSymbol.SymbolTypes.Code128;
							break;
					}

					break;

				case EnumSymbolTypes.UpcE:
					eSymbolType = BarcodeSymbol.SymbolTypes.UpcE;
					break;

				case EnumSymbolTypes.UpcAddon:
					eSymbolType = BarcodeSymbol.SymbolTypes.UpcAddOn;
					break;

				case EnumSymbolTypes.StdCartonId_Gs1_128:
					switch(ViewModel.MyData.AddCharDescription)
					{
						case EnumAddCharDescription.Top:
							eSymbolType = BarcodeSymbol.SymbolTypes.GS1128AnnotationTop;
							break;

						case EnumAddCharDescription.Bottom:
							eSymbolType = BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom;
							break;

						case EnumAddCharDescription.Exist:
						case EnumAddCharDescription.GuardbarDisabled:
						case EnumAddCharDescription.GuardbarEnabled:
						case EnumAddCharDescription.NoneGuardbarEnabled:
						default:
							eSymbolType = BarcodeSymbol.SymbolTypes.GS1128;
							break;
					}
					break;

				case EnumSymbolTypes.UpcA_Printer:
					if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.GuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcA2Annotation;
					}
					else if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.NoneGuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcA2GuardBar;
					}
					else
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcA2;
					}

					break;

				case EnumSymbolTypes.UpcA:
					if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.GuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcAAnnotation;
					}
					else if(ViewModel.MyData.AddCharDescription == EnumAddCharDescription.NoneGuardbarEnabled)
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcAGuardBar;
					}
					else
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.UpcA;
					}

					break;

				case EnumSymbolTypes.Gs1_128:
					{
						eSymbolType = BarcodeSymbol.SymbolTypes.Ean128;
					}
					break;

				default:
					throw new InvalidOperationException();
			}

			return eSymbolType;
		}

		/// <summary>
		/// Packs the ratio type and the four element widths from the data into the settings object
		/// BarcodeSymbol takes.
		/// </summary>
		private BarcodeSymbol.BarRatioSettings GetBarcodeBarRatioSettings()
		{
			BarcodeSymbol.BarRatioTypes eRatioType = GetBarcodeBarRatioType();

			int xNarrowSpace = ViewModel.MyData.NarrowSpace;
			int xNarrowBar = ViewModel.MyData.NarrowBar;
			int xWideSpace = ViewModel.MyData.WideSpace;
			int xWideBar = ViewModel.MyData.WideBar;

			BarcodeSymbol.BarRatioSettings oRatioSettings = new BarcodeSymbol.BarRatioSettings(eRatioType, xNarrowSpace, xNarrowBar, xWideSpace, xWideBar);

			return oRatioSettings;
		}

		/// <summary>
		/// An unknown ratio throws InvalidOperationException, which GetSymbol catches in the same
		/// way as an unmapped symbol type.
		/// </summary>
		private BarcodeSymbol.BarRatioTypes GetBarcodeBarRatioType()
		{
			BarcodeSymbol.BarRatioTypes eRatioType;

			switch(ViewModel.MyData.BarRatio)
			{
				case EnumBarRatio.Narrow1_Wide2:
					eRatioType = BarcodeSymbol.BarRatioTypes.Narrow1Wide2;
					break;

				case EnumBarRatio.Narrow1_Wide3:
					eRatioType = BarcodeSymbol.BarRatioTypes.Narrow1Wide3;
					break;

				case EnumBarRatio.Narrow2_Wide5:
					eRatioType = BarcodeSymbol.BarRatioTypes.Narrow2Wide5;
					break;

				case EnumBarRatio.AnyRatio:
					eRatioType = BarcodeSymbol.BarRatioTypes.AnyRatio;
					break;

				default:
					throw new InvalidOperationException();
			}

			return eRatioType;
		}

		/// <summary>
		/// Maps only the seven GS1 DataBar types; any other type throws, and GetSymbol then returns
		/// null.
		/// </summary>
		private GS1CompositeSymbol.SymbolTypes GetGS1CompositeSymbolType()
		{
			GS1CompositeSymbol.SymbolTypes eSymbolType;

			switch(ViewModel.MyData.BarcodeType)
			{
				case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarOmnidirectional;
					break;

				case EnumSymbolTypes.Gs1DataBar_Truncated:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarTruncated;
					break;

				case EnumSymbolTypes.Gs1DataBar_Stacked:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarStacked;
					break;

				case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarStackedOmnidirectional;
					break;

				case EnumSymbolTypes.Gs1DataBar_Limited:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarLimited;
					break;

				case EnumSymbolTypes.Gs1DataBar_Expanded:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarExpanded;
					break;

				case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
					eSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarExpandedStacked;
					break;

				default:
					throw new InvalidOperationException();
			}

			return eSymbolType;
		}

		/// <summary>
		/// Lays out the annotation in baseAnnotation and returns its rectangle in dots: location
		/// from HorizontalOffset and VerticalInterval, size from WPF measurement. Only Exist and
		/// GuardbarDisabled produce text; other modes hide the annotation and return an empty
		/// rectangle. On an exception, a screen shape shows the error state and returns the
		/// rectangle built so far, while a print element rethrows.
		/// </summary>
		private System.Drawing.Rectangle SetAnnotation(string data)
		{
			System.Drawing.Rectangle oAnnotationRectangleDot = System.Drawing.Rectangle.Empty;

			{
				try
				{
					this.ClearRenderErrorStatus(false);

					switch(ViewModel.MyData.AddCharDescription)
					{
						case EnumAddCharDescription.Exist:

						case EnumAddCharDescription.GuardbarDisabled:
							{
								CharDescriptionFontSettings oFontSettings = ViewModel.MyData.CharDescriptionFontSettings;

								switch(oFontSettings.FontType)
								{
									// Printer fonts are looked up by model name. A missing font
									// falls back to the default font of a CustomTextControl, with
									// no fixed character width.
									case EnumFontType.Printer:
										{
											TELRIVIA.MLV5.Common.Printer.Font oFont = null;

											foreach(TELRIVIA.MLV5.Common.Printer.Font item in this.m_oViewModel.Printer.PrinterInfo.Fonts)
											{
												if(item.FontBasic.Model != oFontSettings.PrinterFontName)
													continue;

												oFont = item;
												break;
											}

											this.baseAnnotation.IsPrinterFont = true;

											bool bIsBold;
											bool bIsProportional;

											if(oFont == null)
											{
												bIsBold = false;
												bIsProportional = false;


												CustomTextControl o_oCtrl = new CustomTextControl();

												this.baseAnnotation.FontFamilySource = o_oCtrl.FontFamily.Source;
												this.baseAnnotation.Win32FamilyName = string.Empty;
												this.baseAnnotation.FontFamily = new System.Windows.Media.FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyName(this.baseAnnotation.FontFamilySource));
												this.baseAnnotation.FontSize = o_oCtrl.FontSize;

												this.baseAnnotation.FontWidth = 0;

												this.baseAnnotation.IsFontSizeFixed = false;
											}
											else
											{
												// Bold and proportional are applied only when the
												// printer supports them for this font.
												bool bCanBold = this.m_oViewModel.Printer.PrinterInfo.CanBold(
																	oFont.FontBasic.Model, oFontSettings.PrinterFontWidth, oFontSettings.PrinterFontWidth);

												bool bCanProportional = this.m_oViewModel.Printer.PrinterInfo.CanProportional(
																	oFont.FontBasic.Model);

												bIsBold = bCanBold && oFontSettings.IsPrinterFontBold;
												bIsProportional = bCanProportional && oFontSettings.IsPrinterFontProportional;

												LogFont oLogfont = oFont.LogFont;

												this.baseAnnotation.FontFamilySource = TextShapeDrawing.GetPrinterFontFamilyPrint(bIsProportional, oFont).Source;
												this.baseAnnotation.Win32FamilyName = string.Empty;
												this.baseAnnotation.FontFamily = new System.Windows.Media.FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyName(this.baseAnnotation.FontFamilySource));

												// Outline fonts take their size from the outline
												// height setting and, when not proportional, use
												// half the outline width as the character width.
												// Bitmap fonts multiply the LogFont height and width
												// by the height and width multipliers. Example: a
												// LogFont height of 24 dots with multiplier 2 gives
												// the pixel size of 48 dots.
												if(oFont.IsOutlineFont)
												{
													this.baseAnnotation.FontSize = Library.DotToPixel(this.m_oViewModel.Dpm,
														Math.Abs(ViewModel.MyData.CharDescriptionFontSettings.PrinterFontOutlineHeight), LibImage.DpiY);

													this.baseAnnotation.FontWidth = bIsProportional
														? 0
														: Library.DotToPixel(this.m_oViewModel.Dpm,
																Math.Abs(ViewModel.MyData.CharDescriptionFontSettings.PrinterFontOutlineWidth), LibImage.DpiX) / 2;

													this.baseAnnotation.FontHeightMultiple = oFontSettings.PrinterFontOutlineHeight;
													this.baseAnnotation.FontWidthMultiple = oFontSettings.PrinterFontOutlineWidth;

													if(oFontSettings.PrinterFontOutlineShape == EnumPrinterFontOutlineShape.Italic ||
														oFontSettings.PrinterFontOutlineShape == EnumPrinterFontOutlineShape.Reverse_Shade_Italic)
													{
														this.baseAnnotation.FontStyle = FontStyles.Italic;
													}
													else
													{
														this.baseAnnotation.FontStyle = FontStyles.Normal;
													}
												}
												else
												{
													double xFontHeight = Library.DotToPixel(this.m_oViewModel.Dpm,
															  Math.Abs(oLogfont.Height), LibImage.DpiY);

													this.baseAnnotation.FontSize = xFontHeight * oFontSettings.PrinterFontHeight;

													double xFontWidth = Library.DotToPixel(this.m_oViewModel.Dpm,
															  oLogfont.Width, LibImage.DpiX);

													this.baseAnnotation.FontWidth = bIsProportional ? 0.0 : xFontWidth * oFontSettings.PrinterFontWidth; ;										

													this.baseAnnotation.FontHeightMultiple = oFontSettings.PrinterFontHeight;
													this.baseAnnotation.FontWidthMultiple = oFontSettings.PrinterFontWidth;

													this.baseAnnotation.FontStyle = FontStyles.Normal;
												}
											}

											this.baseAnnotation.IsFontSizeFixed = true;

											if(bIsBold)
											{
												this.baseAnnotation.FontWeight = FontWeights.Bold;
											}
											else
											{
												this.baseAnnotation.FontWeight = FontWeights.Normal;
											}

											this.baseAnnotation.UnderlineSpecified = false;
											this.baseAnnotation.StrikeThroughSpecified = false;
											// Even alignment spreads the text across the width, so
											// the fixed pitch is turned off. Otherwise the pitch
											// in dots is converted to pixels and scaled by the
											// width multiplier.
											if(oFontSettings.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Even)
												this.baseAnnotation.CharPitch = 0;
											else
											{
												double xCharPitch = Library.DotToPixel(this.m_oViewModel.Dpm, oFontSettings.FontCharPitch, LibImage.DpiX);
												this.baseAnnotation.CharPitch = xCharPitch * oFontSettings.PrinterFontWidth; ;
											}
										}
										break;

									default:
										{
											this.baseAnnotation.IsPrinterFont = false;

											System.Windows.Media.FontFamily oFamilyObject
												= new System.Windows.Media.FontFamily(ViewModel.MyData.CharDescriptionFontSettings.WindowsFontName);

											// A Windows font is looked up by family, style, weight
											// and stretch, then by its Win32 names. If neither
											// lookup finds a typeface, the method returns an empty
											// rectangle and leaves the annotation unchanged.
											Typeface oTypeFace =
												WindowsFontTypeFaces.GetInstance().GetDrawingTypeFaceName(
														oFamilyObject,
														ViewModel.MyData.CharDescriptionFontSettings.WindowsFontStyle,
														ViewModel.MyData.CharDescriptionFontSettings.WindowsWeight,
														ViewModel.MyData.CharDescriptionFontSettings.WindowsStretch);

											if(oTypeFace == null)
											{
												oTypeFace
														= WindowsFontTypeFaces.GetInstance().GetSystemTypeFace(
															ViewModel.MyData.CharDescriptionFontSettings.WindowsFontName,
															ViewModel.MyData.CharDescriptionFontSettings.Win32FamilyName,
															ViewModel.MyData.CharDescriptionFontSettings.Win32FamilyNameCulture);

												if(oTypeFace == null)
												{
													oAnnotationRectangleDot = System.Drawing.Rectangle.Empty;
													return oAnnotationRectangleDot;
												}
											}

											oFamilyObject = oTypeFace.FontFamily;

											this.baseAnnotation.FontFamilySource = oFamilyObject.Source;
											this.baseAnnotation.Win32FamilyName = ViewModel.MyData.CharDescriptionFontSettings.Win32FamilyName;
											this.baseAnnotation.FontFamily = new System.Windows.Media.FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyName(oFamilyObject.Source));
											// Point sizes convert to WPF units by 96/72, so a
											// 12-point height becomes 16.
											this.baseAnnotation.FontSize = (oFontSettings.WindowsFontHeight * 96d) / 72d;
											this.baseAnnotation.FontWidth = (oFontSettings.WindowsFontWidth * 96d) / 72d;
											this.baseAnnotation.IsFontSizeFixed = false;
											this.baseAnnotation.FontStretch = FontStretch.FromOpenTypeStretch(ViewModel.MyData.CharDescriptionFontSettings.WindowsStretch);
											this.baseAnnotation.FontWeight = FontWeight.FromOpenTypeWeight(ViewModel.MyData.CharDescriptionFontSettings.WindowsWeight);
											this.baseAnnotation.FontStyle = ViewModel.MyData.CharDescriptionFontSettings.WindowsFontStyle;
											this.baseAnnotation.UnderlineSpecified = oFontSettings.IsWindowsFontUnderLine;
											this.baseAnnotation.StrikeThroughSpecified = oFontSettings.IsWindowsFontStrikethrough;
											if(oFontSettings.AreaHorizontalAlignment == EnumAreaHorizontalAlignment.Even)
												this.baseAnnotation.CharPitch = 0;
											else
												this.baseAnnotation.CharPitch = Library.DotToPixel(this.m_oViewModel.Dpm, oFontSettings.FontCharPitch, LibImage.DpiX);
										}
										break;
								}

								this.baseAnnotation.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

								this.baseAnnotation.SpecifiedSize = System.Windows.Size.Empty;
								this.baseAnnotation.IsUseDataAsTags = false;
								this.baseAnnotation.UserText = data;

								// The code page encoding is set when it can be obtained; if
								// GetEncoding fails, the annotation keeps its previous encoding.
								try
								{
									if(m_oViewModel == null || m_oViewModel.Printer == null)
										this.baseAnnotation.Encoding = Encoding.Default;
									else
										this.baseAnnotation.Encoding = Encoding.GetEncoding(m_oViewModel.Printer.BasicInfo.Codepage);
								}
								catch
								{
								}

								// Measuring without limits gives the text's natural size, which is
								// converted to dots for the returned rectangle.
								System.Windows.Size oMeasureSize =
									new System.Windows.Size(
										System.Double.PositiveInfinity, System.Double.PositiveInfinity);

								this.baseAnnotation.Measure(oMeasureSize);

								System.Windows.Size oDesired = this.baseAnnotation.DesiredSize;
								int iAhiWidthDot = Library.PixelToDot(this.m_oViewModel.Dpm, oDesired.Width, LibImage.DpiX);
								int iAhiHeightDot = Library.PixelToDot(this.m_oViewModel.Dpm, oDesired.Height, LibImage.DpiY);

								System.Drawing.Size oAhiSizeDot =
									new System.Drawing.Size(iAhiWidthDot, iAhiHeightDot);

								System.Drawing.Point oAhiOffsetDOT = new System.Drawing.Point(oFontSettings.HorizontalOffset, oFontSettings.VerticalInterval);

								oAnnotationRectangleDot = new System.Drawing.Rectangle(oAhiOffsetDOT, oAhiSizeDot);
							}
							break;

						case EnumAddCharDescription.GuardbarEnabled:
						default:
							{
								this.baseAnnotation.Visibility = System.Windows.Visibility.Collapsed;

								this.baseSymbolImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
								this.baseAnnotationCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
								this.baseAnnotationCanvas.Width = 0;
								this.baseAnnotationCanvas.Height = 0;
								this.baseAnnotation.UserText = string.Empty;

								oAnnotationRectangleDot = System.Drawing.Rectangle.Empty;
							}
							break;
					}
				}
				catch(Exception ex)
				{
					if(this.m_bIsPrintUIElement)
						throw;

					SetRenderErrorStatus(ex);
				}

				return oAnnotationRectangleDot;
			}
		}

		/// <summary>
		/// Picks the source text and builds the symbol or annotation text from it. Edit mode starts
		/// from an empty string. Preview starts from the preview text, with function codes removed
		/// for the annotation. additionalValue controls the start, stop and check characters.
		/// </summary>
		private string GetSymbolData(DataTypes dataType, bool additionalValue)
		{
			{
				try
				{
					if(m_oViewModel == null || m_oViewModel.Printer == null)
						_ = Encoding.Default;
					else
						Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
				}
				catch
				{
					_ = Encoding.Default;
				}


				string stDefaultData;
				if(this.ViewModel.IsEditMode)
				{
					stDefaultData = string.Empty;
				}
				else
				{
          if(dataType == DataTypes.Barcode)
          {
            stDefaultData = ViewModel.MyData.GetPreviewDataText(dataType != DataTypes.Barcode);
          }
          else
          {
            stDefaultData = TELRIVIA.MLV5.Common.Print.AIEdit.RemoveFuctionCode(ViewModel.MyData.GetPreviewDataText(dataType != DataTypes.Barcode));
          }
				}

				string stResult = this.GetSymbolData(dataType, stDefaultData, additionalValue);

				return stResult;
			}
		}

		/// <summary>
		/// Builds the result as prefix + start + data + check digit + stop. With additionalValue,
		/// Codabar types and Code39 take start and stop characters from the data when the settings
		/// have none. Example: Codabar "A123B" with no start or stop setting gives start "A", stop
		/// "B" and data "123".
		/// </summary>
		private string GetSymbolData(DataTypes dataType, string inputData, bool additionalValue)
		{
			string stStartChar;
			string stStopChar;
			EnumSymbolTypes oBarcodeType = EnumSymbolTypes.JanEan13;
			oBarcodeType = ViewModel.MyData.BarcodeType;

			if(additionalValue)
			{
				switch(oBarcodeType)
				{
					case EnumSymbolTypes.Codabar:
					case EnumSymbolTypes.Code39:
					case EnumSymbolTypes.ShortCodabar:
					case EnumSymbolTypes.SatocCodabar:
						stStartChar = ViewModel.MyData.StartChar;
						if(string.IsNullOrEmpty(stStartChar))
						{
							// An input of one character or none moves entirely into the start
							// character, which leaves nothing for the stop character.
							if(inputData.Length <= 1)
							{
								stStartChar = inputData;
								inputData = string.Empty;
							}
							else
							{
								stStartChar = inputData.Substring(0, 1);
								inputData = inputData.Substring(1);
							}
						}

						stStopChar = ViewModel.MyData.StopChar;

						if(string.IsNullOrEmpty(stStopChar))
						{
							if(inputData.Length <= 1)
							{
								stStopChar = inputData;
								inputData = string.Empty;
							}
							else
							{
								stStopChar = inputData.Substring(inputData.Length - 1);
								inputData = inputData.Substring(0, inputData.Length - 1);
							}
						}
						break;

					default:
						stStartChar = string.Empty;
						stStopChar = string.Empty;
						break;
				}
			}
			else
			{
				stStartChar = string.Empty;
				stStopChar = string.Empty;
			}

			string stPrev;
			string stCheckDigit;
			// UPC-E
			//      6桁の種子番号をプリンタ内部で以下のルールに従い11桁の標
			//準UPC-A形式に変換/ JAN/EANの場合、13桁で扱われる。
			switch(dataType)
			{
				case DataTypes.Barcode:
					{
						stPrev = string.Empty;

						// Barcode text gets a check digit only when additionalValue is set, and
						// only for types other than UPC-E, both UPC-A types and the five
						// non-expanded GS1 DataBar types.
						if(additionalValue)
						{
							switch(oBarcodeType)
							{
								case EnumSymbolTypes.UpcE:
								case EnumSymbolTypes.UpcA_Printer:
								case EnumSymbolTypes.UpcA:
                case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
                case EnumSymbolTypes.Gs1DataBar_Truncated:
                case EnumSymbolTypes.Gs1DataBar_Stacked:
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
                case EnumSymbolTypes.Gs1DataBar_Limited:
                  stCheckDigit = String.Empty;
									break;

								default:
									stCheckDigit = this.CalculateCheckDigit(oBarcodeType, inputData, stStartChar, stStopChar);
									break;
							}
						}
						else
						{
							stCheckDigit = string.Empty;
						}
					}
					break;

				case DataTypes.Annotation:
					{
						bool bXmlRmodifiedData = false;
						// Annotation text gets the type's prefix, unless a non-expanded GS1
						// DataBar value already contains "(01)". In that case the prefix is
						// skipped and the last input character is removed.
						if(Library.IsGs1DataBarNotExpanded(oBarcodeType))
						{
							if(inputData.Contains("(01)"))
							{
								stPrev = string.Empty;
								bXmlRmodifiedData = true;
							}
							else
							{
								stPrev = Library.GetAnnotationPrefix(oBarcodeType);
							}
						}
						else
						{
							stPrev = Library.GetAnnotationPrefix(oBarcodeType);
						}

						if(additionalValue)
						{
							stCheckDigit = this.CalculateCheckDigit(oBarcodeType, inputData, stStartChar, stStopChar);
						}
						else
						{
							stCheckDigit = String.Empty;
						}

						if(bXmlRmodifiedData && !string.IsNullOrEmpty(inputData))
						{
							inputData = inputData.Substring(0, inputData.Length - 1);
						}
					}
					break;

				default:
					stPrev = string.Empty;
					stCheckDigit = string.Empty;
					break;
			}

			string stResult = stPrev + stStartChar + inputData + stCheckDigit + stStopChar;

			return stResult;
		}

		/// <summary>
		/// Returns the check digit text. Pasted data computes it through MLEdit with the object's
		/// check digit settings, and fails when a check digit is required but none comes back.
		/// Variable data gets "0" whenever a check digit type is set. Any exception is rethrown
		/// wrapped in an ArgumentException.
		/// </summary>
		private string CalculateCheckDigit(EnumSymbolTypes barcodeType, string data, string startCharacter, string stopCharacter)
		{
			string stCheckDigit = String.Empty;

			try
			{

				switch(barcodeType)
				{
					case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
					case EnumSymbolTypes.Gs1DataBar_Truncated:
					case EnumSymbolTypes.Gs1DataBar_Stacked:
					case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
					case EnumSymbolTypes.Gs1DataBar_Limited:
						break;

					default:
						{
							EnumCheckDigitType eCheckDigitType = this.ViewModel.MyData.CheckDigitType;
						}
						break;
				}

				switch(ViewModel.MyData.DataType)
				{
					case EnumDataType.Paste:
						MLEdit oMLEdit = new MLEdit(this.m_oViewModel.BodyLayoutCodePage);
            stCheckDigit = oMLEdit.CalculateCheckDigit(data, startCharacter, stopCharacter, ViewModel.MyData.CheckDigitType, ViewModel.MyData.CdAutomaticSettings);

            if(this.ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None &&
              string.IsNullOrEmpty(stCheckDigit))
              throw new InvalidOperationException();
						break;

					case EnumDataType.Variable:
						if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							stCheckDigit = "0";
						break;
				}
			}
			catch(Exception ex)
			{
				throw new ArgumentException("Calculate Error Check Digit", ex);
			}

			return stCheckDigit;
		}

		/// <summary>
		/// Returns the byte length of the current data: pasted text in the printer code page, or
		/// the design value bytes for variable data. Empty or missing data counts as 0.
		/// </summary>
		private int GetInputDataByteCount()
		{
			Encoding oEncoding;

			try
			{

				if(m_oViewModel == null || m_oViewModel.Printer == null)
					oEncoding = Encoding.Default;
				else
					oEncoding = Encoding.GetEncoding(m_oViewModel.Printer.BasicInfo.Codepage);
			}
			catch
			{
				oEncoding = Encoding.Default;
			}

			int iDataByteCount;

			switch(ViewModel.MyData.DataType)
			{
				case EnumDataType.Paste:
					{
						string stData = ViewModel.MyData.PasteData;
						if(string.IsNullOrEmpty(stData))
						{
							iDataByteCount = 0;
						}
						else
						{
							iDataByteCount = oEncoding.GetByteCount(stData);
						}
					}
					break;

				case EnumDataType.Variable:
					{
						byte[] abData;
						ViewModel.GetDesignBarcodeValue(out abData);

						if(abData == null)
						{
							iDataByteCount = 0;
						}
						else
						{
							iDataByteCount = abData.Length;
						}
					}
					break;

				default:
					iDataByteCount = 0;
					break;
			}

			return iDataByteCount;
		}

		/// <summary>
		/// Builds dummy data of zeros for the barcode type, sized from dataByteCount where the type
		/// allows. The fixed lengths are 13 for EAN-13 and non-expanded DataBar, 8 for EAN-8, 6 for
		/// UPC-E, 11 for UPC-A, 17 for the carton type, and 2 or 5 for add-ons.
		/// </summary>
		private string GetDefaultValue(int dataByteCount = 0)
		{
			string strData = string.Empty;

			switch(ViewModel.MyData.BarcodeType)
			{
				case EnumSymbolTypes.JanEan13:
					strData = new string('0', 13);
					break;

				case EnumSymbolTypes.JanEan8:
					strData = new string('0', 8);
					break;

				case EnumSymbolTypes.Codabar:
				case EnumSymbolTypes.ShortCodabar:
				case EnumSymbolTypes.SatocCodabar:
					{
						// The length counts the check digit and any start and stop characters that
						// are set, with a minimum of 3 for start, one digit and stop. Example: 4
						// bytes with a check digit and start "B" give 6, so the dummy is "B0000A";
						// 0 bytes with nothing set give "A0A". A start or stop outside A to D uses
						// "A".
						int iDataByteCount = dataByteCount;

						if(this.ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							iDataByteCount++;
						
						string strStart = this.ViewModel.MyData.StartChar;
						if(!string.IsNullOrEmpty(strStart))
							iDataByteCount += 1;

						string strDefaultStart;

            switch(strStart)
            {
              case "A":
              case "B":
              case "C":
              case "D":
                strDefaultStart = strStart;
                break;
              default:
                strDefaultStart = "A";
                break;
            }


            string strEnd = this.ViewModel.MyData.StopChar;

            if(!string.IsNullOrEmpty(strEnd))
              iDataByteCount += 1;

            string strDefaultEnd;

            switch(strEnd)
            {
              case "A":
              case "B":
              case "C":
              case "D":
                strDefaultEnd = strEnd;
                break;
              default:
                strDefaultEnd = "A";
                break;
            }


            //
            // 初期値を Dummy Data「A...A」から「A0000A」へ変更
            // CD が GS1 DataBar LIMITED の場合で初期値が「A...A」だとエラーになり、
            // さらに「x6LineFix」でエラーになると「代替バーコード」が出力されるのを防ぐため

            iDataByteCount = Math.Max(iDataByteCount, 3);

            strData = strDefaultStart + new string('0', iDataByteCount - 2) + strDefaultEnd;
					}
					break;

				case EnumSymbolTypes.Code39:
					{
						// Follows the Codabar rule with "*" as start and stop, so 0 bytes give
						// "*0*".
						int iDataByteCount = dataByteCount;

						if(this.ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							iDataByteCount++;

						string strStart = this.ViewModel.MyData.StartChar;
						if(!string.IsNullOrEmpty(strStart))
							iDataByteCount += 1;

						string strDefaultStart;

						switch(strStart)
						{
							case "*":
								strDefaultStart = strStart;
								break;
							default:
								strDefaultStart = "*";
								break;
						}

						string strEnd = this.ViewModel.MyData.StopChar;

						if(!string.IsNullOrEmpty(strEnd))
							iDataByteCount += 1;

						string strDefaultEnd;

						switch(strEnd)
						{
							case "*":
								strDefaultEnd = strEnd;
								break;
							default:
								strDefaultEnd = "*";
								break;
						}

						iDataByteCount = Math.Max(iDataByteCount, 3);

						strData = strDefaultStart + new string('0', iDataByteCount - 2) + strDefaultEnd;
					}
					break;

				case EnumSymbolTypes.Itf:
					{
						// Interleaved data needs an even length of at least 2, so an odd count is
						// rounded down. Example: 4 bytes plus a check digit make 5, which gives
						// "0000".
						int len = dataByteCount;

						if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							len++;

						len = Math.Max(len, 2);

						if(len % 2 != 0) len--;

						strData = new string('0', len);
					}
					break;

				case EnumSymbolTypes.Code93:
					{
						int len = dataByteCount;

						if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							len++;

						// The Code93 length is kept between 1 and 99.
						len = Math.Max(len, 1);
						len = Math.Min(len, 99);
						strData = new string('0', len);
					}
					break;

				case EnumSymbolTypes.Code128:
					switch(ViewModel.MyData.CharSet)
					{
						case EnumCharSet.CodeA:
						case EnumCharSet.CodeB:
						default:
							{
								int len = dataByteCount;

								if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
									len++;

								len = Math.Max(len, 1);
								strData = new string('0', len);
							}
							break;

						// Code C encodes digit pairs, so, as with ITF, the length is even and at
						// least 2.
						case EnumCharSet.CodeC:
							{
								int len = dataByteCount;

								if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
									len++;

								len = Math.Max(len, 2);

								if(len % 2 != 0) len--;

								strData = new string('0', len);
							}
							break;
					}
					break;

				case EnumSymbolTypes.UpcE:
					strData = new string('0', 6);
					break;

				case EnumSymbolTypes.UpcAddon:
					{
						// Two bytes select a two-digit add-on; any other count gives five digits.
						if(dataByteCount == 2)
							strData = new string('0', 2);
						else
							strData = new string('0', 5);
					}
					break;

				case EnumSymbolTypes.StdCartonId_Gs1_128:
					strData = new string('0', 17);
					break;

				case EnumSymbolTypes.UpcA_Printer:
				case EnumSymbolTypes.UpcA:
					strData = new string('0', 11);
					break;

				case EnumSymbolTypes.Gs1_128:
					{
						int len = dataByteCount;

						if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							len++;

						len = Math.Max(len, 1);
						strData = new string('0', len);
					}
					break;

				case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Truncated:
				case EnumSymbolTypes.Gs1DataBar_Stacked:
				case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Limited:
					strData = new string('0', 13);
					break;

				case EnumSymbolTypes.Gs1DataBar_Expanded:
				case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
						{
						// The expanded DataBar dummy starts with "01" and is padded with zeros to
						// between 16 and 74 characters. Example: 20 bytes give "01" followed by 18
						// zeros.
						int len = dataByteCount;

						len = Math.Max(len, 16);
						len = Math.Min(len, 74);

						strData = "01";
						strData += new string('0', len - strData.Length);
					}
					break;

				default:
					{
						int len = dataByteCount;

						if(ViewModel.MyData.CheckDigitType != EnumCheckDigitType.None)
							len++;

						len = Math.Max(len, 1);
						strData = new string('0', len);
					}
					break;
			}

			return strData;
		}

		/// <summary>
		/// Recomputes the print coordinates from DotX and DotY after the bar offset has changed.
		/// </summary>
		private void UpdatePrintPosition()
		{
			this.UpdateDotX();
			this.UpdateDotY();
		}

		/// <summary>
		/// Refreshes the error status when the control finishes loading.
		/// </summary>
		private void AreaShapeBase_Loaded(object sender, RoutedEventArgs e)
		{
			this.ShowRenderErrorStatus(false);
		}

		#endregion

		#region BarcodeShape

		/// <summary>
		/// Type and area changes refit the symbol before redrawing; every other property only
		/// redraws. A width change refits only the magnification, and a height change refits only
		/// the bar height, so the other dimension is left alone.
		/// </summary>
		protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.Data_PropertyChanged(sender, e);

			switch(e.PropertyName)
			{
				case "CanMouseOperation":
					break;

				case "BarcodeType":
					this.OptimizeSymbolSize(true, true);
					this.Show();
					break;

				case "AreaShapeWidth":
					this.OptimizeSymbolSize(true, false);
					this.Show();
					break;

				case "AreaShapeHeight":
					this.OptimizeSymbolSize(false, true);
					this.Show();
					break;

				default:
					this.Show();
					break;
			}
		}

		#endregion

		#region Private Member Variables

		/// <summary>
		/// Set only on the temporary shape in GetPrintUIElement, where it stops layout errors from
		/// turning on the error display.
		/// </summary>
		protected bool m_bIsPrintUIElement;
		/// <summary>
		/// Holds the symbol being drawn. Non-null marks a render in progress and blocks nested Show
		/// and OptimizeSymbolSize calls; both clear it in finally blocks.
		/// </summary>
		object m_oDrawingSymbol;
		System.Drawing.Bitmap m_oSymbolBitmap;
		/// <summary>
		/// Holds the bar offset inside the bitmap in dots, from BarRelativePosition.
		/// </summary>
		System.Drawing.Point m_xDotOffset;
		/// <summary>
		/// Keeps the overlay-change result of the previous draw, which is combined with the current
		/// one for the ShowOverlay call.
		/// </summary>
		bool m_bReverse;

		/// <summary>
		/// The red and orange overlay copies are created on first use and disposed by their Hide
		/// methods.
		/// </summary>
		BarcodeShape m_oRedBarcode;
		BarcodeShape m_oRedErrorBarcode;

		/// <summary>
		/// Holds the failure messages of the latest CreateSymbol pass plus the colour overlay
		/// error; CreateSymbol clears it at the start.
		/// </summary>
		UniqueList<string> m_oErrorList = new UniqueList<string>();

		/// <summary>
		/// Releases the GDI bitmap handle that GetHbitmap creates in the drawing overload.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		#endregion

		#region Static Member Variables

		/// <summary>
		/// Managed copy of the Win32 LOGFONT layout. It is filled from a printer font's LogFont and
		/// passed to System.Drawing.Font.FromLogFont, with the face name marshalled as a fixed
		/// 32-character field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct LOGFONT
		{
			public Int32 lfHeight;
			public Int32 lfWidth;
			public Int32 lfEscapement;
			public Int32 lfOrientation;
			public Int32 lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		/// <summary>
		/// Static, so one lock is shared by all instances while XAML loads.
		/// </summary>
		private static object m_oLockObject = new object();

		#endregion
	}
}
