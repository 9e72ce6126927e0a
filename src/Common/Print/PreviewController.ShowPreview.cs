/*
 * Supplies the preview screen's view-facing half of the controller: properties a subclass
 * overrides to hand over the front and back canvases, scale, zoom and frame element, plus the
 * entry points that fill and redraw those canvases. ShowPreview builds preview settings from the
 * print records, loads them into the front view model and, when double-sided printing is set, the
 * back one, then syncs the zoom ratio and refreshes the frame. UpdateRealTimePreview rewrites only
 * the data of shapes already on the canvases. Rotation, zoom and data changes all end in
 * UpdateArea. Most base virtual members return null or 0, so a subclass must override them before
 * any of these run.
 */
using System.Collections.Generic;
using System.Windows;

using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.Data.Base;
using TELRIVIA.MLV5.Common.Design.UI.View;

namespace TELRIVIA.MLV5.Common.Print
{
	public partial class PreviewController
	{
		/// <summary>
		/// カットソート状態をかえす
		/// </summary>
		public bool IsCut
		{
			get { return this.m_bCut; }
		}
		
		/// <summary>
		/// 両面かえす
		/// </summary>
		public bool PrinterBothSide {
			// Reads the front view model's settings, so it reflects whatever ShowPreview last
			// assigned there.
			get { return FrontViewModel.Settings.PrinterBothSide; }
		}
		
		/// <summary>
		/// （argput only）描画する際に渡されたプリンタークラスを、
		/// メンバー保持
		/// </summary>
		public TELRIVIA.MLV5.Common.Printer.Printer Printer
		{
			get { return this.m_oPrinter; }
			set	{ this.m_oPrinter = value; }
		}
		
		//-------------------------------------------------------------------------
		
		/// <summary>
		/// 回転方向設定
		/// </summary>
		public TELRIVIA.MLV5.Common.Design.EnumRotation Rotation
		{
			get { return this.m_oRotation; }
			set { this.m_oRotation = value; }
		}
		
		/// <summary>
		/// プリンター管理クラスプロパティ
		/// </summary>
		protected TELRIVIA.MLV5.Common.Printer.ManagerBase PrinterManager { get; set; }
		
		/// <summary>
		/// 枠表示用UIエレメント
		/// </summary>
		protected virtual System.Windows.UIElement Parent
		{
			// RefreshArea calls UpdateLayout on this element, so a subclass that lets RefreshArea
			// get past its early returns must override it.
			get { return null; }
		}
		
		/// <summary>
		/// プレビュー用のスクロールビュー
		/// </summary>
		protected virtual System.Windows.Controls.ScrollViewer ScrollViewerCanvas
		{
			get { return null; }
		}
		
		/// <summary>
		/// プレビュー用のエリアクラス（表面）
		/// </summary>
		protected virtual TELRIVIA.MLV5.Common.Design.UI.View.Controls.CanvasArea CanvasAreaF
		{
			get { return null; }
		}
		
		/// <summary>
		/// プレビュー用のエリアクラス（裏面）
		/// </summary>
		protected virtual TELRIVIA.MLV5.Common.Design.UI.View.Controls.CanvasArea CanvasAreaB
		{
			get { return null; }
		}
		
		/// <summary>
		/// 尺度を取得
		/// </summary>
		protected virtual double Scale
		{
			// With the base value 0, RefreshArea and RefreshCanvas return at once and the canvases
			// keep their previous size and rotation.
			get { return 0; }
		}

		/// <summary>
		/// 自動ズーム状態を取得
		/// </summary>
		protected virtual bool IsAutoZoom
		{
			// When true, CheckAutoZoom asks GetAdjustZoom for a fitted ratio and RefreshCanvas
			// sizes each canvas from its content alone.
			get{ return true; }
		}

		/// <summary>
		/// ズームレートを取得、設定
		/// </summary>
		protected virtual double ZoomRatio
		{
			// UpdateZoomRatio truncates this value to int when copying it into the display
			// settings, e.g. 87.6 becomes 87.
			get { return 0; }
			set { }
		}

		/// <summary>
		/// 表面ビューモデルプロパティ
		/// ViewModelBaseから継承したクラスにアクセスせざる負えない感じなので、
		/// ちょっと汚いけど実装。
		/// </summary>
		private TELRIVIA.MLV5.Common.Design.UI.View.DesignViewModelBase FrontViewModel
		{
			// Resolved through CanvasAreaF on each access, so it is only usable once the subclass
			// returns a real canvas.
			get { return this.CanvasAreaF.ViewModel; }
		}
		
		/// <summary>
		/// 裏面ビューモデルプロパティ
		/// ViewModelBaseから継承したクラスにアクセスせざる負えない感じなので、
		/// ちょっと汚いけど実装。
		/// </summary>
		private TELRIVIA.MLV5.Common.Design.UI.View.DesignViewModelBase BackViewModel
		{
			get { return this.CanvasAreaB.ViewModel; }
		}
		
		//-------------------------------------------------------------------------
		
		/// <summary>
		/// プレビュー処理  アーギュメントオンリー用
		/// </summary>
		/// <param name="oPreviewWorkInfos">プレビュー用の印刷情報</param>
		public void ShowPreview(List<PreviewWorkInfo> oPreviewWorkInfos)
		{
			string				sBodyLayoutFullPath = string.Empty;		// プレビュー用のラベルサイズ情報
			string				sBodyLayoutCodePage = string.Empty;		// プレビュー用のラベルコードページ
			DesignSettings		oDesignSettings1 = null;				// Front用プレビューデザイン設定
			DesignSettings		oDesignSettings2 = null;				// Back用プレビューデザイン設定
			// The cut-sort flag is written straight into the field behind IsCut.
			this.CreatePreviewDesignSettings( oPreviewWorkInfos, out sBodyLayoutFullPath, out sBodyLayoutCodePage, out oDesignSettings1, out oDesignSettings2, out this.m_bCut );
			
			
			//ビューモデルへ渡す
			this.FrontViewModel.BodyLayoutFullPath		= sBodyLayoutFullPath;
			this.FrontViewModel.BodyLayoutCodePage		= sBodyLayoutCodePage;
			this.FrontViewModel.Settings				= oDesignSettings1;
			try
			{
				// EditingObjects and BeginUpdateShapes bracket CreateShapes; the finally block
				// resets both even if CreateShapes throws, so the canvas never stays in update
				// mode.
				this.FrontViewModel.EditingObjects		= true;
				this.CanvasAreaF.BeginUpdateShapes();
				this.FrontViewModel.CreateShapes(true);
			}
			finally
			{
				this.CanvasAreaF.EndUpdateShapes();
				this.FrontViewModel.EditingObjects = false;
			}
			//ミラーリング回転：ON
			this.CanvasAreaF.IsMirrorRotation	= oDesignSettings1.PrintDetailSettings.IsMillarRotation;
			this.CanvasAreaF.UpdateCanvas();
			
			
			// Decided by the settings assigned just above, so a one-sided layout leaves the back
			// canvas untouched.
			if( this.FrontViewModel.Settings.PrinterBothSide )
			{
				this.BackViewModel.BodyLayoutFullPath	= sBodyLayoutFullPath;
				this.BackViewModel.BodyLayoutCodePage	= sBodyLayoutCodePage;
				this.BackViewModel.Settings				= oDesignSettings2;
				try
				{
					this.BackViewModel.EditingObjects		= true;
					this.CanvasAreaB.BeginUpdateShapes();
					this.BackViewModel.CreateShapes(true);
				}
				finally
				{
					this.CanvasAreaB.EndUpdateShapes();
					this.BackViewModel.EditingObjects = false;
				}
				//ミラーリング回転：ON							
				this.CanvasAreaB.IsMirrorRotation	= oDesignSettings2.PrintDetailSettings.IsMillarRotation;
				this.CanvasAreaB.UpdateCanvas();
			}
			else if( this.BackViewModel.Settings != null )
			{
				// 片面印刷なのにセッティングがある場合
				this.BackViewModel.Settings.PrinterBothSide = false;
			}
			
			//ズームレートの更新
			UpdateZoomRatio();
			
			//枠更新処理
			UpdateArea();
		}

		//-------------------------------------------------------------------------

		/// <summary>
		/// プレビュー処理  キャプチャーのみ用
		/// </summary>
		/// <param name="oPreviewWorkInfos">プレビュー用の印刷情報</param>
		public void UpdateRealTimePreview( List<PreviewWorkInfo> oPreviewWorkInfos)
		{
			//テーブルのフィールド、フォーマットのフィールドに該当するフィールドを解析するため
			PreviewWorkInfo oInfo = oPreviewWorkInfos[0];

			//  コードページ
			System.Text.Encoding oEncoding = System.Text.Encoding.GetEncoding( PrinterManager.Printers[oInfo.Layout.DesignSettings.PrinterModel].BasicInfo.Codepage );

			// The front side is always refreshed; the back only when its view model has print
			// preview enabled.
			UpdateRealTimePreview( true, oInfo, oEncoding );
			if( this.BackViewModel.EnablePrintPreview )
			{
				UpdateRealTimePreview( false, oInfo, oEncoding );
			}
			
			//枠更新処理
			UpdateArea();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 枠更新処理
		/// </summary>
		public void UpdateArea()
		{
			//ズーム自動変更判断
			CheckAutoZoom();

			//キャンバスリフレッシュ
			this.RefreshArea();
		}
		
		/// <summary>
		/// ズームレートの更新
		/// </summary>
		public void UpdateZoomRatio()
		{
			// Before any preview has been shown there are no display settings, and the call does
			// nothing.
			if( this.FrontViewModel.DisplaySettings == null )
			{
				return;
			}
			this.FrontViewModel.DisplaySettings.ZoomRatio = (int)this.ZoomRatio;
			if( this.BackViewModel.EnablePrintPreview )
			{
				this.BackViewModel.DisplaySettings.ZoomRatio = (int)this.ZoomRatio;
			}
		}
		
		/// <summary>
		/// ズーム自動変更判断
		/// </summary>
		/// <returns>ズームレートが変更されたらtrue</returns>
		public bool CheckAutoZoom()
		{
			// Change is judged by re-reading ZoomRatio after the optional set, e.g. ratio 100 and
			// fitted 75 gives 75 and true, while a fitted value of 0, as in the base
			// GetAdjustZoom, leaves the ratio alone and gives false.
			bool bChanged = false;
			double dOldZoomRatio = this.ZoomRatio;
			if( this.IsAutoZoom )
			{
				if( this.FrontViewModel == null || this.FrontViewModel.DisplaySettings == null )
				{
					return bChanged;
				}
				double dAdjustZoom = this.GetAdjustZoom();
				if( dAdjustZoom > 0 && this.ZoomRatio != dAdjustZoom )
				{
					this.ZoomRatio = dAdjustZoom;
				}
			}
			if( dOldZoomRatio != this.ZoomRatio )
			{
				bChanged = true;
			}
			return bChanged;
		}
		
		/// <summary>
		/// 枠に合わせたズームレートを取得
		/// </summary>
		/// <returns>ズームレート</returns>
		protected virtual double GetAdjustZoom()
		{
			return 0;
		}
		
		/// <summary>
		/// 枠の回転処理
		/// </summary>
		public void PreviewRotate()
		{
			// Turns the sheet a quarter step each call, 0 to 90 to 180 to 270 and back to 0; any
			// other value is left as is.
			switch( FrontViewModel.Settings.FrontDisplaySettings.SheetRotation )
			{
			case EnumRotation.Rotation0:
				FrontViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation90;
				break;
			case EnumRotation.Rotation90:
				FrontViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation180;
				break;
			case EnumRotation.Rotation180:
				FrontViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation270;
				break;
			case EnumRotation.Rotation270:
				FrontViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation0;
				break;
			}
			
			// The Rotation property is kept in step with the display settings after each turn.
			this.Rotation = FrontViewModel.Settings.FrontDisplaySettings.SheetRotation;
			
			//DisplaySettingsにすでに回転方向を設定済みのため、UpdateAreaで回転方向がいかされる。
			UpdateArea();
		}

		/// <summary>
		/// 枠回転状態に応じた画像イメージを取得
		/// </summary>
		/// <returns>枠回転状態に応じた画像イメージ</returns>
		public System.Windows.Media.Imaging.BitmapImage GetSheetRotationImage()
		{
			// A rotation outside the four cases leaves the path empty when it is passed to
			// LibResource.
			string sResourcePath = string.Empty;
			switch( FrontViewModel.Settings.FrontDisplaySettings.SheetRotation )
			{
			case EnumRotation.Rotation0:
				sResourcePath = "View/SheetAngle0_24.png";
				break;
			case EnumRotation.Rotation90:
				sResourcePath = "View/SheetAngle90_24.png";
				break;
			case EnumRotation.Rotation180:
				sResourcePath = "View/SheetAngle180_24.png";
				break;
			case EnumRotation.Rotation270:
				sResourcePath = "View/SheetAngle270_24.png";
				break;
			}
			return LibResource.GetBitmapImage( sResourcePath );
		}
		
		/// <summary>
		/// 枠回転状態を取得
		/// </summary>
		/// <returns>枠回転状態</returns>
		public EnumRotation GetSheetRotation()
		{
			return FrontViewModel.Settings.FrontDisplaySettings.SheetRotation;
		}

		/// <summary>
		/// 枠回転状態を設定
		/// </summary>
		/// <param name="Rotation">枠回転状態</param>
		public void SetSheetRotation( EnumRotation Rotation )
		{
			// Only stores the value; neither Rotation nor the canvases change until UpdateArea
			// runs.
			FrontViewModel.Settings.FrontDisplaySettings.SheetRotation = Rotation;
		}
		
		/// <summary>
		/// プレースホルダー置き換え
		/// </summary>
		/// <returns>置き換え文字列</returns>
		public string GetDummyString( string sKey )
		{
			// Returns an empty string whatever key is passed.
			return string.Empty;
		}
		
	}
}
