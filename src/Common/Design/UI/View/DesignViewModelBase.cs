/*
 * Drives the design canvas for one side of a label, front or back. It holds a DesignSettings
 * instance and listens to its PropertyChanged so the cached printer resolution stays current and
 * PrinterChanged fires when model, device type or resolution change. From the side's design
 * objects it builds one shape per supported object, wrapped in a typed view model that inherits
 * this screen's edit mode, and keeps them in AreaShapes with the first entry at the back. Shapes
 * call back into it to turn dot positions and sizes into canvas pixels using the printer
 * resolution and the screen DPI. Settings must be attached before the sheet is constructed, and
 * Dispose tears down shapes, the settings subscription and the sheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.UI.View
{
	/// <summary>
	/// ラベルの片面（表面または裏面）を表すデザイン画面のビューモデル。
	/// デザイン設定から用紙(SheetShape)と各デザインオブジェクトの図形(AreaShapeBase)を作成し、
	/// ドット座標とキャンバス上のピクセル座標の変換を受け持つ。
	/// </summary>
	public class DesignViewModelBase : IDisposable
	{
		#region フィールド

		/// <summary>プリンター管理クラス</summary>
		private ManagerBase m_oPrinterManager;

		/// <summary>表面のビューモデルかどうか</summary>
		private bool m_bIsFrontSheet;

		/// <summary>編集モードかどうか（図形のビューモデルへ引き継ぐ）</summary>
		private bool m_bIsEditMode;

		/// <summary>プリンタの解像度[dpm]</summary>
		private double m_nDpm;

		/// <summary>デザイン設定</summary>
		private DesignSettings m_oSettings;

		/// <summary>用紙</summary>
		private SheetShape m_oSheet;

		/// <summary>デザインオブジェクトの図形</summary>
		private ArrayOfAreaShape m_oAreaShapes = new ArrayOfAreaShape();

		/// <summary>オブジェクト一括編集中かどうか</summary>
		private bool m_bEditingObjects;

		/// <summary>図形と用紙を合わせた領域（ピクセル）</summary>
		private Rect m_oShapesPixelRect = Rect.Empty;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="oPrinterManager">プリンター管理クラス</param>
		/// <param name="bIsFrontSheet">表面ならtrue、裏面ならfalse</param>
		/// <param name="bIsEditMode">編集モードならtrue、プレビュー・印刷ならfalse</param>
		/// <param name="nDpm">プリンタの解像度[dpm]（設定が無い間に使う）</param>
		/// <param name="oSettings">デザイン設定（後から Settings で設定してもよい）</param>
		public DesignViewModelBase(ManagerBase oPrinterManager, bool bIsFrontSheet, bool bIsEditMode, double nDpm, DesignSettings oSettings)
		{
			m_oPrinterManager = oPrinterManager;
			m_bIsFrontSheet = bIsFrontSheet;
			m_bIsEditMode = bIsEditMode;
			m_nDpm = nDpm;
			// Attaching non-null settings overwrites m_nDpm with the settings' PrinterDpm, so the
			// nDpm argument only matters while no settings are attached.
			this.AttachSettings(oSettings);
			// The sheet reads Settings in its constructor, so it is made after the settings are
			// attached.
			m_oSheet = new SheetShape(!bIsFrontSheet, this);
			// The sheet gets the same edit mode the shape view models get from InitViewModel.
			m_oSheet.IsEditMode = bIsEditMode;
		}

		#endregion

		#region イベント

		/// <summary>
		/// デザイン設定(Settings)が差し替えられたときに発生する。
		/// </summary>
		public event EventHandler SettingsChanged;

		/// <summary>
		/// 選択中のプリンタ（機種、デバイス種別、解像度）が変更されたときに発生する。
		/// </summary>
		public event EventHandler PrinterChanged;

		#endregion

		#region プロパティ

		/// <summary>
		/// 表面のビューモデルかどうか
		/// </summary>
		public bool IsFrontSheet
		{
			get { return m_bIsFrontSheet; }
		}

		/// <summary>
		/// デザイン設定
		/// </summary>
		public DesignSettings Settings
		{
			get { return m_oSettings; }
			set
			{
				// Reference comparison: assigning the instance already held raises no events.
				if (m_oSettings == value)
				{
					return;
				}
				// Attach first, so SettingsChanged and PrinterChanged handlers already see the new
				// Settings and Dpm. Assigning null detaches and still fires both events, while Dpm
				// keeps its last value.
				this.AttachSettings(value);
				if (SettingsChanged != null) SettingsChanged(this, EventArgs.Empty);
				this.NotifyPrinterChanged();
			}
		}

		/// <summary>
		/// この面の表示設定
		/// </summary>
		public DisplaySettings DisplaySettings
		{
			// The settings are looked up by a back-side flag, hence the negation of
			// m_bIsFrontSheet here and in DesignObjects.
			get { return (m_oSettings == null) ? null : m_oSettings.GetDisplaySettings(!m_bIsFrontSheet); }
		}

		/// <summary>
		/// この面のデザインオブジェクト
		/// </summary>
		public ArrayOfDesignObject DesignObjects
		{
			get { return (m_oSettings == null) ? null : m_oSettings.GetDesignObjects(!m_bIsFrontSheet); }
		}

		/// <summary>
		/// この面をプレビューするかどうか。
		/// 表面は設定があれば、裏面は設定が両面印刷のときだけプレビューする。
		/// </summary>
		public bool EnablePrintPreview
		{
			// For example, the back side with PrinterBothSide false gives false, and either side
			// gives false while Settings is null.
			get { return m_oSettings != null && (m_bIsFrontSheet || m_oSettings.PrinterBothSide); }
		}

		/// <summary>
		/// 設定の出力機種のプリンタ（見つからなければnull）
		/// </summary>
		public TELRIVIA.MLV5.Common.Printer.Printer Printer
		{
			get
			{
				if (m_oPrinterManager == null || m_oSettings == null)
				{
					return null;
				}
				return m_oPrinterManager.Printers[m_oSettings.PrinterModel];
			}
		}

		/// <summary>
		/// プリンタの解像度[dpm]
		/// </summary>
		public double Dpm
		{
			get { return m_nDpm; }
		}

		/// <summary>
		/// ラベルレイアウトのパス
		/// </summary>
		public string BodyLayoutFullPath { get; set; }

		/// <summary>
		/// ラベルレイアウトのコードページ
		/// </summary>
		public string BodyLayoutCodePage { get; set; }

		/// <summary>
		/// 用紙
		/// </summary>
		public SheetShape Sheet
		{
			get { return m_oSheet; }
		}

		/// <summary>
		/// デザインオブジェクトの図形（先頭が最背面）。破棄後はnull。
		/// </summary>
		public ArrayOfAreaShape AreaShapes
		{
			get { return m_oAreaShapes; }
		}

		/// <summary>
		/// オブジェクトを一括編集中かどうか。
		/// 編集中はオーバーレイの表示を ShowOverlayShapes に溜め、編集の終了時にまとめて表示する。
		/// </summary>
		public bool EditingObjects
		{
			get { return m_bEditingObjects; }
			set
			{
				if (m_bEditingObjects == value)
				{
					return;
				}
				// Starting a batch makes a fresh empty list. Ending it clears the property before
				// showing the collected overlays, so code run during that loop already sees no
				// batch in progress.
				m_bEditingObjects = value;
				if (value)
				{
					this.ShowOverlayShapes = new List<AreaShapeBase>();
				}
				else
				{
					List<AreaShapeBase> oShapes = this.ShowOverlayShapes;
					this.ShowOverlayShapes = null;
					if (oShapes != null)
					{
						foreach (AreaShapeBase oShape in oShapes)
						{
							// Each collected shape is redrawn with both the back-objects and
							// front-reverse passes. A shape listed twice is drawn twice.
							oShape.ShowOverlay(true, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// 一括編集の終了時にオーバーレイを表示する図形（編集中でなければnull）
		/// </summary>
		public List<AreaShapeBase> ShowOverlayShapes { get; private set; }

		/// <summary>
		/// 図形と用紙を合わせた領域（ピクセル、キャンバス原点の補正前）
		/// </summary>
		public Rect ShapesPixelRect
		{
			get { return m_oShapesPixelRect; }
			set { m_oShapesPixelRect = value; }
		}

		/// <summary>
		/// 用紙の外側に取る表示余白（ピクセル、横）。プレビューでは余白を取らない。
		/// </summary>
		public double MarginPixelX
		{
			get { return 0; }
		}

		/// <summary>
		/// 用紙の外側に取る表示余白（ピクセル、縦）。プレビューでは余白を取らない。
		/// </summary>
		public double MarginPixelY
		{
			get { return 0; }
		}

		/// <summary>
		/// キャンバス上でのドット座標原点のX（ピクセル）。
		/// 左にはみ出した図形も余白の内側に入るよう、はみ出し分だけ右へずらす。
		/// </summary>
		public double PixelOriginX
		{
			// Example: if a shape sticks out 20 px left of the sheet, ShapesPixelRect.X is -20 and
			// the origin X becomes 0 - (-20) = 20, shifting everything right so nothing is cut
			// off. With an empty rect the origin is just the margin.
			get { return m_oShapesPixelRect.IsEmpty ? this.MarginPixelX : this.MarginPixelX - m_oShapesPixelRect.X; }
		}

		/// <summary>
		/// キャンバス上でのドット座標原点のY（ピクセル）。
		/// </summary>
		public double PixelOriginY
		{
			get { return m_oShapesPixelRect.IsEmpty ? this.MarginPixelY : this.MarginPixelY - m_oShapesPixelRect.Y; }
		}

		/// <summary>
		/// キャンバス上でのドット座標原点（ピクセル）
		/// </summary>
		public Point PixelOriginPoint
		{
			get { return new Point(this.PixelOriginX, this.PixelOriginY); }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// この面のデザインオブジェクトから図形を作成し AreaShapes に加える。
		/// </summary>
		/// <param name="bClear">trueなら既存の図形を破棄して作り直す。falseなら図形の無いオブジェクトだけ加える。</param>
		public void CreateShapes(bool bClear)
		{
			// With bClear false, calling this again only adds shapes for objects that have none
			// yet, because of the ContainsEqualsData check below.
			if (bClear)
			{
				this.ClearShapes();
			}
			ArrayOfDesignObject oObjects = this.DesignObjects;
			if (oObjects == null)
			{
				return;
			}
			foreach (DesignObject oObject in oObjects)
			{
				if (m_oAreaShapes.ContainsEqualsData(oObject))
				{
					continue;
				}
				// CreateShape returns null for types without a shape, so those objects are skipped
				// here and checked again on every call. Shapes are appended in DesignObjects
				// order, which keeps the first object at the back.
				AreaShapeBase oShape = this.CreateShape(oObject);
				if (oShape != null)
				{
					m_oAreaShapes.Add(oShape);
				}
			}
		}

		/// <summary>
		/// 図形のX座標（ピクセル）を取得する。
		/// </summary>
		public double GetPixelX(AreaShapeBase oShape)
		{
			// WPF's Canvas.Left defaults to NaN, so a shape that was never positioned returns NaN
			// here. GetPixelRect maps that to 0 for the sheet.
			return Canvas.GetLeft(oShape);
		}

		/// <summary>
		/// 図形のY座標（ピクセル）を取得する。
		/// </summary>
		public double GetPixelY(AreaShapeBase oShape)
		{
			return Canvas.GetTop(oShape);
		}

		/// <summary>
		/// 図形のX座標をドットで設定する。
		/// </summary>
		public void SetDotX(AreaShapeBase oShape, int nDotX)
		{
			// Conversion uses the current m_nDpm. A shape positioned before a PrinterDpm change
			// keeps its old pixel position until it is set again.
			Canvas.SetLeft(oShape, Library.DotToPixel(m_nDpm, nDotX, LibImage.DpiX));
		}

		/// <summary>
		/// 図形のY座標をドットで設定する。
		/// </summary>
		public void SetDotY(AreaShapeBase oShape, int nDotY)
		{
			Canvas.SetTop(oShape, Library.DotToPixel(m_nDpm, nDotY, LibImage.DpiY));
		}

		/// <summary>
		/// 図形の幅をドットで設定する。
		/// </summary>
		public void SetDotWidth(AreaShapeBase oShape, int nDotWidth)
		{
			oShape.Width = Library.DotToPixel(m_nDpm, nDotWidth, LibImage.DpiX);
		}

		/// <summary>
		/// 図形の高さをドットで設定する。
		/// </summary>
		public void SetDotHeight(AreaShapeBase oShape, int nDotHeight)
		{
			oShape.Height = Library.DotToPixel(m_nDpm, nDotHeight, LibImage.DpiY);
		}

		/// <summary>
		/// 横方向のピクセル値をドットに変換する。
		/// </summary>
		public int GetDotX(double nPixelX)
		{
			// Inverse of the SetDot* conversions, for turning canvas pixels back into printer
			// dots.
			return Library.PixelToDot(m_nDpm, nPixelX, LibImage.DpiX);
		}

		/// <summary>
		/// 縦方向のピクセル値をドットに変換する。
		/// </summary>
		public int GetDotY(double nPixelY)
		{
			return Library.PixelToDot(m_nDpm, nPixelY, LibImage.DpiY);
		}

		/// <summary>
		/// 用紙の領域（ピクセル）を取得する。設定が無い間は Rect.Empty。
		/// </summary>
		public Rect GetPixelRect(SheetShape oSheet)
		{
			double nX = Canvas.GetLeft(oSheet);
			double nY = Canvas.GetTop(oSheet);
			// Returns Empty whenever no settings are attached, regardless of where the sheet sits.
			return (m_oSettings == null) ? Rect.Empty : new Rect(new Point(double.IsNaN(nX) ? 0 : nX, double.IsNaN(nY) ? 0 : nY), oSheet.SheetPixelSize);
		}

		/// <summary>
		/// 図形と用紙を破棄し、設定の監視をやめる。
		/// </summary>
		public void Dispose()
		{
			// m_oAreaShapes is set to null after clearing, so a second Dispose skips the shape
			// cleanup. It still detaches settings and disposes the sheet again.
			if (m_oAreaShapes != null)
			{
				this.ClearShapes();
				m_oAreaShapes = null;
			}
			// Detaching here stops settings changes from reaching this view model after disposal.
			this.AttachSettings(null);
			if (m_oSheet != null)
			{
				m_oSheet.Dispose();
			}
		}

		/// <summary>
		/// デザインオブジェクトの図形を作成する（図形の無い種別はnull）。
		/// </summary>
		private AreaShapeBase CreateShape(DesignObject oObject)
		{
			// The case is chosen by ObjectType, and each object is wrapped in its typed view model
			// before the shape is built with this view model as its owner.
			switch (oObject.ObjectType)
			{
				case EnumObjectType.Text:
					return new TextShape(this.InitViewModel(new TextViewModelBase(oObject as Text)), this);
				case EnumObjectType.Barcode:
					return new BarcodeShape(this.InitViewModel(new BarcodeViewModelBase(oObject as Barcode)), this);
				case EnumObjectType.TwoDimensionCode:
					return new TwoDimensionCodeShape(this.InitViewModel(new TwoDimensionCodeViewModelBase(oObject as TwoDimensionCode)), this);
				case EnumObjectType.CompositeSymbol:
					return new CompositeSymbolShape(this.InitViewModel(new CompositeSymbolViewModelBase(oObject as CompositeSymbol)), this);
				case EnumObjectType.Graphic:
					return new GraphicShape(this.InitViewModel(new GraphicViewModelBase(oObject as Data.Graphic)), this);
				case EnumObjectType.Line:
					return new LineShape(this.InitViewModel(new LineViewModelBase(oObject as Line)), this);
				case EnumObjectType.Rectangle:
					return new RectangleShape(this.InitViewModel(new RectangleViewModelBase(oObject as Data.Rectangle)), this);
				case EnumObjectType.Triangle:
					return new TriangleShape(this.InitViewModel(new TriangleViewModelBase(oObject as Triangle)), this);
				case EnumObjectType.Circle:
					return new CircleShape(this.InitViewModel(new CircleViewModelBase(oObject as Circle)), this);
				case EnumObjectType.Table:
					return new TableShape(this.InitViewModel(new TableViewModelBase(oObject as Data.Table)), this);
				default:
					// Commands, RFID, red areas, reverse areas and auto shapes have no shape here.
					return null;
			}
		}

		/// <summary>
		/// 図形のビューモデルにこの画面の編集モードを引き継ぐ。
		/// </summary>
		private T InitViewModel<T>(T oObjectViewModel) where T : ShapesViewModelBase
		{
			// The edit mode is copied once, when the view model is created. m_bIsEditMode itself
			// is only set in the constructor.
			oObjectViewModel.IsEditMode = m_bIsEditMode;
			return oObjectViewModel;
		}

		/// <summary>
		/// 図形をすべて破棄して取り除く。
		/// </summary>
		private void ClearShapes()
		{
			foreach (AreaShapeBase oShape in m_oAreaShapes)
			{
				// Each shape is disposed before the list is emptied. Resetting ShapesPixelRect
				// below puts PixelOriginX and PixelOriginY back to the plain margins.
				oShape.Dispose();
			}
			m_oAreaShapes.Clear();
			m_oShapesPixelRect = Rect.Empty;
		}

		/// <summary>
		/// 設定を差し替え、プリンタに関わる変更の監視を付け替える。
		/// </summary>
		private void AttachSettings(DesignSettings oSettings)
		{
			if (m_oSettings != null)
			{
				// Unsubscribing the old instance first means a settings object that was replaced
				// no longer updates Dpm or fires PrinterChanged here.
				m_oSettings.PropertyChanged -= this.Settings_PropertyChanged;
			}
			m_oSettings = oSettings;
			if (m_oSettings != null)
			{
				// Refreshing Dpm on every attach keeps pixel conversions in step with the newly
				// attached printer resolution.
				m_nDpm = m_oSettings.PrinterDpm;
				m_oSettings.PropertyChanged += this.Settings_PropertyChanged;
			}
		}

		/// <summary>
		/// PrinterChanged を発生させる。
		/// </summary>
		private void NotifyPrinterChanged()
		{
			if (PrinterChanged != null) PrinterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// 設定のプロパティが変更されたとき
		/// </summary>
		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case DesignSettings.PropertyName.PrinterDpm:
					// The cached resolution is updated before notifying, so PrinterChanged
					// handlers that convert coordinates already use the new value. Other property
					// names are ignored.
					m_nDpm = m_oSettings.PrinterDpm;
					this.NotifyPrinterChanged();
					break;
				case DesignSettings.PropertyName.PrinterModel:
				case DesignSettings.PropertyName.DeviceType:
					this.NotifyPrinterChanged();
					break;
			}
		}

		#endregion
	}
}
