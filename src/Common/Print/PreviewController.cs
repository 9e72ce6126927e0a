/*
 * Builds and maintains the label print-preview canvases from a list of per-record print data. Each
 * record holds a row of fields: after a fixed header comes one comma-delimited field per design
 * object, front objects first and back objects after, whose first element is the object's data and
 * whose later elements are its variable colours. CreatePreviewDesignSettings clones the layout
 * settings, fills a fresh copy of every design object from its field and, for multiple-up sheets,
 * shifts each record's copies into its grid cell; the private UpdateRealTimePreview instead
 * rewrites objects already on a canvas. Initialize routes both canvases' sheet-change events to
 * UpdateArea, and Dispose unhooks them before Close releases the view models and resets the driver
 * resolution.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.Data.Base;
using TELRIVIA.MLV5.Common.Design.UI.View;
using TELRIVIA.MLV5.Common.Design.UI.View.Controls;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Print
{
	using Table = TELRIVIA.MLV5.Common.Design.Data.Table;
	using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;
	/// <summary>
	/// プレビューコントローラ
	/// </summary>
	public abstract partial class PreviewController
        : IDisposable
	{
		/// <summary>
		/// Set in CreatePreviewDesignSettings when field 5 of the last record equals "1".
		/// </summary>
		private bool m_bCut = false;
		private TELRIVIA.MLV5.Common.Printer.Printer m_oPrinter = null;// プリンタークラス
		private TELRIVIA.MLV5.Common.Design.EnumRotation m_oRotation = EnumRotation.Rotation0;// プレビュー 枠回転

		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected PreviewController()
		{
		}

		/// <summary>
		/// ドキュメント開放
		/// </summary>
		public void Dispose()
		{
			// Each step sits in its own try with an empty catch so a failing step, such as a null
			// canvas, does not stop the later ones; removing a newly created EventHandler works
			// because delegates compare equal by target and method.
			try
			{
				this.CanvasAreaF.SheetChanged -= new EventHandler(this.cnvFrontArea_SheetChanged);
			}
			catch{}
			try
			{
				this.CanvasAreaB.SheetChanged -= new EventHandler(this.cnvFrontArea_SheetChanged);
			}
			catch{}
			try
			{
				this.Close();
			}
			catch{}
		}


		/// <summary>
		/// 終了ボタアクション処理
		/// </summary>
		public void Close()
		{
			//オブジェクト開放
			if( this.FrontViewModel.AreaShapes != null )
			{
                this.FrontViewModel.Dispose();
			}
			if( this.BackViewModel.AreaShapes != null )
			{
                this.BackViewModel.Dispose();
			}
			
			//ドライバーの解像度が変更してたらもとに戻す
			this.ClearDpm();
		}

		/// <summary>
		/// 初期化処理
		/// 枠の描画イベント実装
		/// </summary>
		protected void Initialize()
		{
			//表面
			this.CanvasAreaF.SheetChanged	+= new EventHandler( this.cnvFrontArea_SheetChanged );
			//裏面
			this.CanvasAreaB.SheetChanged	+= new EventHandler( this.cnvFrontArea_SheetChanged );
		}
		
		//**********************************************************************
		/// <summary>
		/// プレビュー部分を再描画する
		/// </summary>
		/// <param name="bIsFrontSide">表面ならtrue</param>
		/// <param name="oInfo">プレビュー情報</param>
		/// <param name="oEncoding">バーコードのエンコード。</param>
		private void UpdateRealTimePreview( bool bIsFrontSide, PreviewWorkInfo oInfo, Encoding oEncoding )
		{
			#region フィールド位置
			// Front data starts right after the header; back data starts after the header plus the
			// front object count, e.g. with 4 front objects the first back field is header count +
			// 4.
			int				iFieldIndex	= StaticConst.PrintVariableData.HeaderItemCount;
			ArrayOfDesignObject	oDesignObjects = null;
			if( bIsFrontSide )
			{
				iFieldIndex		= StaticConst.PrintVariableData.HeaderItemCount;
				oDesignObjects	= this.FrontViewModel.DesignObjects;
			}
			else
			{
				iFieldIndex		= StaticConst.PrintVariableData.HeaderItemCount + oInfo.Layout.DesignSettings.FrontSettings.DesignObjects.Count;
				oDesignObjects	= this.BackViewModel.DesignObjects;
			}
			#endregion
			
			// One field is consumed per object in canvas order, so the record must hold at least
			// as many fields as objects.
			foreach ( DesignObject oObject in oDesignObjects )
			{
				string[] sObjectDatas;
				// Splits the field on commas with double-quote quoting; element 0 is the object's
				// data and the rest are colours read by SetDesignPrintColor.
				LibString.AnalyzeDelimitedText( oInfo.Fields[iFieldIndex], ',', '"', true, false, out sObjectDatas );
				string sObjectData = sObjectDatas[0];
				// Colours are applied on every call, even when the data itself is unchanged.
				this.SetDesignPrintColor( sObjectDatas, oObject );
				// Unchanged data is skipped so objects whose value did not move are not
				// re-encoded.
				if( !oObject.IsEqualPreviewData( sObjectData ) )
				{
					if( oObject is TwoDimensionCode )
					{
						BaseQRSettings oSetting = ( oObject as TwoDimensionCode ).TwoDimensionCodeSettings as BaseQRSettings;
						//QRコードのとき、データエンコードの設定に合わせる。
						if( ( oSetting != null)
							&& ( oSetting.InputMode == EnumInputMode.Binary ||
							     oSetting is GS1QRSettings ) )
						{
							// Binary-mode or GS1 QR codes use their own data encoding; the
							// reassigned encoding stays in effect for the objects after it in the
							// same call.
							switch( oSetting.DataEncoding )
							{
								case EnumDataEncoding.ShiftJIS:
									oEncoding = Encoding.GetEncoding("shift_jis");
									break;
								case EnumDataEncoding.IBM00858:
									oEncoding = Encoding.GetEncoding( "IBM00858" );
									break;
								case EnumDataEncoding.UTF8:
									oEncoding = Encoding.UTF8;
									break;
							}
						}
					}
					oObject.SetPreviewData( sObjectData, oEncoding );
					//データ変更をするとき三角データが消えてしまうのを解消するために、印刷用にデータを設定。
					if( oObject.ObjectType == EnumObjectType.Graphic )
					{
						Graphic oGraphic = oObject as Graphic;
						if( oGraphic.GraphicType == EnumGraphicType.Input )
						{
							try
							{
								// Input graphics also get print data built from the new value; any
								// exception resets them through InitPrintGraphicData instead of
								// leaving the loop.
								CommandBuilder.SetPrintInputGraphicData( oGraphic, sObjectData, oInfo.Layout, oInfo.Global );
							}
							catch
							{
								oGraphic.InitPrintGraphicData();
							}
						}
					}
				}
				// The index advances for every object, skipped or not, so fields stay aligned with
				// objects.
				iFieldIndex++;
			}
		}

		/// <summary>
		/// Argument専用。
		/// 印刷情報から部分的なプレビュー用のデザイン情報を作成する。
		/// </summary>
		/// <param name="oPreviewWorkInfos">プレビュー用の印刷情報</param>
		/// <param name="sBodyLayoutFullPath">ラベルレイアウトのパス</param>
		/// <param name="sBodyLayoutCodePage">ラベルレイアウトのコードページ</param>
		/// <param name="oSettings1">表面のプレビュー用デザイン情報</param>
		/// <param name="oSettings2">裏面のプレビュー用デザイン情報</param>
		/// <param name="bIsCutSorting">カットソートが有効ならtrue</param>
		private void CreatePreviewDesignSettings( List<PreviewWorkInfo> oPreviewWorkInfos, out string sBodyLayoutFullPath, out string sBodyLayoutCodePage, out DesignSettings oSettings1, out DesignSettings oSettings2, out bool bIsCutSorting )
		{
			sBodyLayoutFullPath = string.Empty;
			sBodyLayoutCodePage = "Shift_JIS";
			oSettings1 = null;
			oSettings2 = null;
			// プレビューの初回用設定取得。
			// 表面だけあればとりあえず作ってしまう手もある。
			foreach( PreviewWorkInfo oInfo in oPreviewWorkInfos )
			{
				sBodyLayoutFullPath	= oInfo.BodyLayoutFilePath;
				sBodyLayoutCodePage	= oInfo.BodyLayoutCodePage;
				
				if( oInfo.Layout.FileType == EnumFileType.Layout )
				{
					oSettings1 = oInfo.Layout.DesignSettings.Clone() as DesignSettings;
					
					//両面印刷Trueなら、両面の設定も取得
					if( oInfo.Layout.DesignSettings.PrinterBothSide )
					{
						oSettings2 = oInfo.Layout.DesignSettings.Clone() as DesignSettings;
					}
					break;
				}
			}
			
			// Fallback for runs with no layout-file record: the first record's settings are used,
			// and the back is cloned when the back view model has print preview enabled rather
			// than by the layout's double-sided flag.
			if( oSettings1 == null && oSettings2 == null )
			{
				//FrontSizeがNULLなら、ファイルのみの印刷なのでコンテンツの.sps(レイアウトファイル)は解析しない。
				PreviewWorkInfo oInfo	= oPreviewWorkInfos[0];
				sBodyLayoutFullPath		= oInfo.BodyLayoutFilePath;
				sBodyLayoutCodePage		= oInfo.BodyLayoutCodePage;
				oSettings1				= oInfo.Layout.DesignSettings.Clone() as DesignSettings;
				
				//両面印刷Trueなら、両面の設定も取得
				if( this.BackViewModel.EnablePrintPreview )
				{
					oSettings2 = oInfo.Layout.DesignSettings.Clone() as DesignSettings;
				}
			}

			//フィールドにカット・ソートの有効チェックをしてかえす
			bIsCutSorting = false;
			// Only the last record's field 5 is checked; exactly "1" turns cut sorting on.
			if( oPreviewWorkInfos[oPreviewWorkInfos.Count-1].Fields[5] == 1.ToString() )
			{
				bIsCutSorting = true;
			}
			// oSettings1 is dereferenced here before the null check below, so it must already be
			// set. The printer driver is used for every device type except TelriviaPrinter.
			PrinterManager.EnablePrinterDriver = ( oSettings1.DeviceType != EnumDeviceType.TelriviaPrinter );

			//コードページ
			Encoding oEncoding = Encoding.GetEncoding( PrinterManager.Printers[oSettings1.PrinterModel].BasicInfo.Codepage );
			
			#region 全コンテンツの解析とデザインデータ移行
			if( oSettings1 != null )
			{
				int iDataIndex = 0;
				ArrayOfDesignObject oTempDesignObjects = new ArrayOfDesignObject();
				//表面だけのデザインを作った時だけこの処理は必要
				foreach( PreviewWorkInfo oInfo in oPreviewWorkInfos )
				{
					int iPosX = 0;
					int iPosY = 0;
					// Worked example, vertical orientation with HorizontalNumber 3: record index 4
					// lands in column 4 % 3 = 1 and row 4 / 3 = 1, so with SheetWidth 100 and
					// GapWidth 10 its X offset is 1 * 100 + 1 * 10 = 110.
					if( oSettings1.MultipleSettings.IsMultiple )
					{
						int iNumberOfX = 0;
						int iNumberOfY = 0;
						if( oSettings1.MultipleSettings.Orientation == EnumOrientation.Vertical )
						{
							iNumberOfX = iDataIndex % oSettings1.MultipleSettings.HorizontalNumber;
							iNumberOfY = iDataIndex / oSettings1.MultipleSettings.HorizontalNumber;
						}
						else
						{
							iNumberOfY = iDataIndex % oSettings1.MultipleSettings.VerticalNumber;
							iNumberOfX = iDataIndex / oSettings1.MultipleSettings.VerticalNumber;
						}
						iPosX = ( ( iNumberOfX * oSettings1.MultipleSettings.SheetWidth ) + ( iNumberOfX * oSettings1.MultipleSettings.GapWidth ) );
						iPosY = ( ( iNumberOfY * oSettings1.MultipleSettings.SheetHeight ) + ( iNumberOfY * oSettings1.MultipleSettings.GapHeight ) );
					}
					
					// Counts every record, so the grid cell follows the record's position in the
					// list.
					iDataIndex++;	// 複数印刷用デザインデータ、順番
					
					int iFieldIndex	= StaticConst.PrintVariableData.HeaderItemCount;			// テーブルデータ、順番
					//ここ変更したらExecute関数も変更する
					foreach( DesignObject oObject in oInfo.Layout.DesignSettings.FrontSettings.DesignObjects )
					{
						// Each record gets its own clone so the same layout object can appear once
						// per cell with its own data and position.
						DesignObject oTmpObject = oObject.Clone() as DesignObject;
						string[] sObjectDatas;
						LibString.AnalyzeDelimitedText( oInfo.Fields[iFieldIndex], ',', '"', true, false, out sObjectDatas );
						string sObjectData = sObjectDatas[0];
						this.SetDesignPrintColor( sObjectDatas, oTmpObject );
						// The type check uses the layout object while the clone receives the data;
						// both share the same QR settings type.
						if( oObject is TwoDimensionCode )
						{
							BaseQRSettings oSetting = ( oObject as TwoDimensionCode ).TwoDimensionCodeSettings as BaseQRSettings;
							//QRコードのとき、データエンコードの設定に合わせる。
							if( ( oSetting != null )
								&& ( oSetting.InputMode == EnumInputMode.Binary ||
								     oSetting is GS1QRSettings ) )
							{
								switch( oSetting.DataEncoding )
								{
									case EnumDataEncoding.ShiftJIS:
										oEncoding = Encoding.GetEncoding("shift_jis");
										break;
									case EnumDataEncoding.IBM00858:
										oEncoding = Encoding.GetEncoding( "IBM00858" );
										break;
									case EnumDataEncoding.UTF8:
										oEncoding = Encoding.UTF8;
										break;
								}
							}
						}
						oTmpObject.SetPreviewData( sObjectData, oEncoding );
						if( oTmpObject.ObjectType == EnumObjectType.Graphic )
						{
							Graphic oGraphic = oTmpObject as Graphic;
							if( oGraphic.GraphicType == EnumGraphicType.Input )
							{
								try
								{
									CommandBuilder.SetPrintInputGraphicData( oGraphic, sObjectData, oInfo.Layout, oInfo.Global );
								}
								catch
								{
									oGraphic.InitPrintGraphicData();
								}
							}
						}
						// The cell offset is added to the object's position inside one sheet.
						oTmpObject.X	+= iPosX;
						oTmpObject.Y	+= iPosY;
						iFieldIndex++;
						oTempDesignObjects.Add( oTmpObject );
					}
				}
				//テンポラリにいれた情報を実際の情報にセットする
				oSettings1.FrontSettings.DesignObjects = oTempDesignObjects;
			}
			
			if( oSettings2 != null )
			{
				//情報は表面だけ作るが、仮にこの判定がはいってきた場合、裏面も情報をくみこむ
				int iDataIndex = 0;
				ArrayOfDesignObject	oTempDesignObjects2 = new ArrayOfDesignObject();
				foreach( PreviewWorkInfo oInfo in oPreviewWorkInfos )
				{
					int iPosX = 0;
					int iPosY = 0;
					// The front's multiple flag decides, and each record's back takes the same cell as
					// its front: row-first for vertical orientation, column-first otherwise.
					if( oSettings1.MultipleSettings.IsMultiple )
					{
						bool bIsRowFirst = ( oSettings2.MultipleSettings.Orientation == EnumOrientation.Vertical );
						int iNumberOfX = bIsRowFirst ? iDataIndex % oSettings2.MultipleSettings.HorizontalNumber : iDataIndex / oSettings2.MultipleSettings.VerticalNumber;
						int iNumberOfY = bIsRowFirst ? iDataIndex / oSettings2.MultipleSettings.HorizontalNumber : iDataIndex % oSettings2.MultipleSettings.VerticalNumber;
						iPosX = ( ( iNumberOfX * oSettings2.MultipleSettings.SheetWidth ) + ( iNumberOfX * oSettings2.MultipleSettings.GapWidth ) );
						iPosY = ( ( iNumberOfY * oSettings2.MultipleSettings.SheetHeight ) + ( iNumberOfY * oSettings2.MultipleSettings.GapHeight ) );
					}
					
					iDataIndex++;
					
					// Back fields begin after this record's front object fields, matching the
					// real-time update.
					int iFieldIndex	= StaticConst.PrintVariableData.HeaderItemCount + oInfo.Layout.DesignSettings.FrontSettings.DesignObjects.Count;
					foreach( DesignObject oObject in oInfo.Layout.DesignSettings.BackSettings.DesignObjects )
					{
						DesignObject oTmpObject = oObject.Clone() as DesignObject;
						string[] sObjectDatas;
						LibString.AnalyzeDelimitedText( oInfo.Fields[iFieldIndex], ',', '"', true, false, out sObjectDatas );
						string sObjectData = sObjectDatas[0];
						this.SetDesignPrintColor( sObjectDatas, oTmpObject );
						if( oObject is TwoDimensionCode )
						{
							BaseQRSettings oSetting = ( oObject as TwoDimensionCode ).TwoDimensionCodeSettings as BaseQRSettings;
							//QRコードのとき、データエンコードの設定に合わせる。
							if( ( oSetting != null ) 
								&& ( oSetting.InputMode == EnumInputMode.Binary ||
								     oSetting is GS1QRSettings ) )
							{
								switch( oSetting.DataEncoding )
								{
									case EnumDataEncoding.ShiftJIS:
										oEncoding = Encoding.GetEncoding("shift_jis");
										break;
									case EnumDataEncoding.IBM00858:
										oEncoding = Encoding.GetEncoding( "IBM00858" );
										break;
									case EnumDataEncoding.UTF8:
										oEncoding = Encoding.UTF8;
										break;
								}
							}
						}
						oTmpObject.SetPreviewData( sObjectData, oEncoding );
						if( oTmpObject.ObjectType == EnumObjectType.Graphic )
						{
							Graphic oGraphic = oTmpObject as Graphic;
							if( oGraphic.GraphicType == EnumGraphicType.Input )
							{
                                try
								{
									CommandBuilder.SetPrintInputGraphicData( oGraphic, sObjectData, oInfo.Layout, oInfo.Global );
								}
								catch
								{
									oGraphic.InitPrintGraphicData();
								}
							}
						}
						oTmpObject.X	+= iPosX;
						oTmpObject.Y	+= iPosY;
						iFieldIndex++;
						oTempDesignObjects2.Add( oTmpObject );
					}
				}
				
				// Only the back list of the second settings is replaced; its front list stays as
				// cloned.
				oSettings2.BackSettings.DesignObjects = oTempDesignObjects2;
			}
			#endregion
		}
		
		/// <summary>
		/// 可変色データ処理
		/// </summary>
		private void SetDesignPrintColor(string[] oObjectData, DesignObject oObject)
		{
			// Colour slots by type: Text takes element 1 for foreground, 2 for background and 3
			// for line; Line takes 1 for line; Rectangle, Triangle, Circle and Table take 1 for
			// line and 2 for background; other types are left untouched. A colour is set only when
			// the object already has that colour object.
			switch( oObject.ObjectType )
			{
			case EnumObjectType.Text:
				Text oText = oObject as Text;
				if( oText.ForeGroundColor != null )
				{
					oText.ForeGroundColor.VariableValue = oObjectData[1];
				}
				if( oText.BackGroundColor != null )
				{
					oText.BackGroundColor.VariableValue = oObjectData[2];
				}
				if( oText.LineColor != null )
				{
					oText.LineColor.VariableValue = oObjectData[3];
				}
				break;
			case EnumObjectType.Line:
				Line oLine = oObject as Line;
				if( oLine.LineColor != null )
				{
					oLine.LineColor.VariableValue = oObjectData[1];
				}
				break;
			case EnumObjectType.Rectangle:
				Rectangle oRectangle = oObject as Rectangle;
				if( oRectangle.LineColor != null )
				{
					oRectangle.LineColor.VariableValue = oObjectData[1];
				}
				if( oRectangle.BackGroundColor != null )
				{
					oRectangle.BackGroundColor.VariableValue = oObjectData[2];
				}
				break;
			case EnumObjectType.Triangle:
				Triangle oTriangle = oObject as Triangle;
				if( oTriangle.LineColor != null )
				{
					oTriangle.LineColor.VariableValue = oObjectData[1];
				}
				if( oTriangle.BackGroundColor != null )
				{
					oTriangle.BackGroundColor.VariableValue = oObjectData[2];
				}
				break;
			case EnumObjectType.Circle:
				Circle oCircle = oObject as Circle;
				if( oCircle.LineColor != null )
				{
					oCircle.LineColor.VariableValue = oObjectData[1];
				}
				if( oCircle.BackGroundColor != null )
				{
					oCircle.BackGroundColor.VariableValue = oObjectData[2];
				}
				break;
			case EnumObjectType.Table:
				Table oTable = oObject as Table;
				if( oTable.LineColor != null )
				{
					oTable.LineColor.VariableValue = oObjectData[1];
				}
				if( oTable.BackGroundColor != null )
				{
					oTable.BackGroundColor.VariableValue = oObjectData[2];
				}
				break;
			}
		}
		
		/// <summary>
		/// キャンバスリフレッシュ
		/// </summary>
		private void RefreshArea()
		{
			// Nothing is redrawn until a preview has supplied settings and the subclass reports a
			// positive scale.
			if( this.FrontViewModel.Settings == null )
			{
				return;
			}
			double dScale = this.Scale;
			if( dScale <= 0 )
			{
				return;
			}
			if( this.FrontViewModel.Settings != null )
			{
				this.RefreshCanvas( this.CanvasAreaF, this.FrontViewModel, this.FrontViewModel.Settings.FrontDisplaySettings.SheetRotation );
				if( this.BackViewModel.EnablePrintPreview )
				{
					// The back canvas takes the front's rotation so both sides turn together.
					this.RefreshCanvas( this.CanvasAreaB, this.BackViewModel, this.FrontViewModel.Settings.FrontDisplaySettings.SheetRotation );
				}
			}
			this.Parent.UpdateLayout();
		}
		
		/// <summary>
		/// キャンバスの回転とサイズを更新する
		/// </summary>
		/// <param name="oTargetCanvas">対象キャンバス</param>
		/// <param name="oViewModel">対象ビューモデル</param>
		/// <param name="eDisplayRotation">表示回転方向</param>
		private void RefreshCanvas( CanvasArea oTargetCanvas, DesignViewModelBase oViewModel, EnumRotation eDisplayRotation )
		{
			double dScale = this.Scale;
			if( dScale <= 0 )
			{
				return;
			}
			if( (object)oViewModel == null )
			{
				return;
			}
			// Worked example: margin 10, content width 200 and scale 2 give (2 * 10 + 200) * 2 =
			// 440, and the auto-zoom branch sets Width to 440 / 2 = 220, the unscaled size plus
			// margins.
			double dMarginX		= oViewModel.MarginPixelX;
			double dMarginY		= oViewModel.MarginPixelY;
			double dViewWidth	= 0;
			double dViewHeight	= 0;
			double dWidth		= 0;
			double dHeight		= 0;
			// TelriviaPrinter sizes the canvas from the shapes' bounds; other devices use the sheet
			// size. Both add a margin on each side.
			if( oViewModel.Settings != null && oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter )
			{
				dWidth	= ( 2 * dMarginX + oViewModel.ShapesPixelRect.Width ) * dScale;
				dHeight	= ( 2 * dMarginY + oViewModel.ShapesPixelRect.Height ) * dScale;
			}
			else
			{
				dWidth	= ( 2 * dMarginX + oViewModel.Sheet.SheetSize.Width ) * dScale;
				dHeight	= ( 2 * dMarginY + oViewModel.Sheet.SheetSize.Height ) * dScale;
			}
			
			// The display rotation is turned into the opposite transform angle for 90 and 270 (270
			// and 90), while 0 and 180 map to themselves.
			switch( eDisplayRotation )
			{
			case EnumRotation.Rotation0:
				oTargetCanvas.Rotate.Angle		= 0;
				oTargetCanvas.Translate.X		= 0;
				oTargetCanvas.Translate.Y		= 0;
				if( this.IsAutoZoom )
				{
					oTargetCanvas.Width		= dWidth / dScale;
					oTargetCanvas.Height	= dHeight / dScale;
				}
				else
				{
					oTargetCanvas.Width		= Math.Max( dViewHeight, dWidth ) / dScale;
					oTargetCanvas.Height	= Math.Max( dViewWidth, dHeight ) / dScale;
				}
				break;
			case EnumRotation.Rotation90:
				oTargetCanvas.Rotate.Angle		= 270;
				oTargetCanvas.Translate.X		= 0;
				oTargetCanvas.Translate.Y		= dViewHeight;
				if( this.IsAutoZoom )
				{
					oTargetCanvas.Width		= dWidth / dScale;
					oTargetCanvas.Height	= dHeight / dScale;
				}
				else
				{
					oTargetCanvas.Width		= Math.Max( dViewHeight, dWidth ) / dScale;
					oTargetCanvas.Height	= Math.Max( dViewWidth, dHeight ) / dScale;
				}
				break;
			case EnumRotation.Rotation180:
				oTargetCanvas.Rotate.Angle		= 180;
				oTargetCanvas.Translate.X		= dViewWidth;
				oTargetCanvas.Translate.Y		= dViewHeight;
				if( this.IsAutoZoom )
				{
					oTargetCanvas.Width		= dWidth / dScale;
					oTargetCanvas.Height	= dHeight / dScale;
				}
				else
				{
					oTargetCanvas.Width		= Math.Max( dViewWidth, dWidth ) / dScale;
					oTargetCanvas.Height	= Math.Max( dViewHeight, dHeight ) / dScale;
				}
				break;
			case EnumRotation.Rotation270:
				oTargetCanvas.Rotate.Angle		= 90;
				oTargetCanvas.Translate.X		= dViewWidth;
				oTargetCanvas.Translate.Y		= 0;
				if( this.IsAutoZoom )
				{
					oTargetCanvas.Width		= dWidth / dScale;
					oTargetCanvas.Height	= dHeight / dScale;
				}
				else
				{
					oTargetCanvas.Width		= Math.Max( dViewHeight, dWidth ) / dScale;
					oTargetCanvas.Height	= Math.Max( dViewWidth, dHeight ) / dScale;
				}
				break;
			}
		}
		
		/// <summary>
		/// 回転された用紙の場合、幅と高さを入れ替えた用紙設定を作成する
		/// </summary>
		/// <param name="oPrinterSettings">プリンター設定</param>
		/// <param name="oTicket">印刷チケット</param>
		/// <param name="oDesignSettings">デザイン設定</param>
		/// <returns>変換後のプリンター設定</returns>
		private System.Drawing.Printing.PrinterSettings ConvertRotatedPaper( System.Drawing.Printing.PrinterSettings oPrinterSettings, System.Printing.PrintTicket oTicket, DesignSettings oDesignSettings )
		{
			// The caller's settings are cloned, and that clone is returned unchanged whenever the
			// ticket names no media size or no matching paper is found.
			System.Drawing.Printing.PrinterSettings oResultSettings = oPrinterSettings.Clone() as System.Drawing.Printing.PrinterSettings;
			if( oTicket.PageMediaSize == null || !oTicket.PageMediaSize.PageMediaSizeName.HasValue )
			{
				return oResultSettings;
			}
			
			// A fresh PrinterSettings for the same printer name lists the driver's paper sizes,
			// matched by RawKind to the design's paper kind.
			System.Drawing.Printing.PrinterSettings oCurrentSettings = new System.Drawing.Printing.PrinterSettings();
			oCurrentSettings.PrinterName = oResultSettings.PrinterName;
			System.Drawing.Printing.PaperSize oPaperSize = null;
			foreach( System.Drawing.Printing.PaperSize oSize in oCurrentSettings.PaperSizes )
			{
				if( oSize.RawKind == oDesignSettings.ColorPrinterSettings.PaperKind )
				{
					oPaperSize = oSize;
					break;
				}
			}
			if( oPaperSize == null )
			{
				return oResultSettings;
			}
			
			// Applies only when the ticket names a known size whose enum name contains "Rotated"
			// and the matched paper is custom; width and height are swapped, e.g. 400 by 600
			// becomes 600 by 400.
			if( oTicket.PageMediaSize.PageMediaSizeName.Value != System.Printing.PageMediaSizeName.Unknown
				&& oPaperSize.Kind == System.Drawing.Printing.PaperKind.Custom )
			{
				bool bIsRotated = false;
				if( oTicket.PageMediaSize.PageMediaSizeName.Value.ToString().Contains( "Rotated" ) )
				{
					bIsRotated = true;
				}
				if( bIsRotated )
				{
					System.Drawing.Printing.PaperSize oRotatedSize = new System.Drawing.Printing.PaperSize();
					oRotatedSize.RawKind	= oPaperSize.RawKind;
					oRotatedSize.Width		= oPaperSize.Height;
					oRotatedSize.Height		= oPaperSize.Width;
					oResultSettings.DefaultPageSettings.PaperSize = oRotatedSize;
				}
			}
			return oResultSettings;
		}
		
		/// <summary>
		/// ドライバーの解像度をもとに戻す
		/// </summary>
		private void ClearDpm()
		{
			if( (object)this.FrontViewModel == null || this.FrontViewModel.Settings == null )
			{
				return;
			}
			// Only colour printers trigger the reset of the default driver's resolution; other
			// device types and a preview with no settings skip it.
			if( this.FrontViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter )
			{
				PrinterManager.UpdateDefaultPrinterDriverDpm();
			}
		}
		
		/// <summary>
		/// 枠変更イベント
		/// </summary>
		private void cnvFrontArea_SheetChanged( object sender, EventArgs e )
		{
			// Handles sheet changes from both the front and back canvases.
			UpdateArea();
		}
	}
}
