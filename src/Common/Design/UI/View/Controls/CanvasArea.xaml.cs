/*
 * Mirrors the view model's shape collection into this canvas's children and scales the drawing for
 * zoom and mirror printing. Setting ViewModel subscribes to collection changes and sheet size
 * changes, and puts the sheet at child index 0. Each collection change adds or removes children
 * and attaches or detaches per-shape AreaChanged and Resizing handlers, which this canvas
 * re-raises as its own events. BeginUpdateShapes and EndUpdateShapes bracket bulk changes so that
 * the per-shape overlay refresh is deferred until the batch ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Permissions;
using System.Security.Policy;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Controls
{
	/// <summary>
	/// 用紙、シェイプを描画するキャンパスを表す。
	/// </summary>
	public partial class CanvasArea : Canvas
	{
		#region コンストラクタ

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public CanvasArea()
		{
			InitializeComponent();
			// The handlers are kept in fields so each shape subscribes and unsubscribes with the
			// same delegate instances.
			this.m_oAreaChangedHandler = new EventHandler(this.Shape_AreaChanged);
			this.m_oAreaShapeResizingHandler = new EventHandler<AreaShapeBase.ResizingEventArgs>(this.Shape_Resizing);
		}

		#endregion

		#region フィールド

		/// <summary>
		/// ビューモデルを保持する。
		/// </summary>
		private DesignViewModelBase m_oViewModel;

		/// <summary>印刷物をミラーにするかどうか</summary>
		private bool m_bMirrorRotation = false;

		/// <summary>
		/// ビューモデルの AreaChanged イベントに登録するデリゲート
		/// </summary>
		private EventHandler m_oAreaChangedHandler;

		/// <summary>
		/// ビューモデルの AreaShapeResizing イベントに登録するデリゲート
		/// </summary>
		private EventHandler<AreaShapeBase.ResizingEventArgs> m_oAreaShapeResizingHandler;

		/// <summary>
		/// 拡大率
		/// </summary>
		private double m_nZoomRatio = 100;

		#endregion

		#region イベント

		/// <summary>
		/// 状態が変更されたときに発生する。
		/// </summary>
		public event EventHandler SheetChanged;

		/// <summary>
		/// 状態が変更されたときに発生する。
		/// </summary>
		public event EventHandler AreaChanged;

		/// <summary>
		/// エリアの大きさが変更されたときに発生する。
		/// </summary>
		public event EventHandler<AreaShapeBase.ResizingEventArgs> AreaResizing;

		/// <summary>
		/// 編集中、若しくはマシンから読み込んだシェイプが編集エリアに追加、あるいは編集エリアから削除された際に発生する。
		/// </summary>
		public event EventHandler ShapesChanged;

		#endregion

		#region プロパティ

		/// <summary>
		/// 拡大率を取得/設定する。
		/// </summary>
		public double ZoomRatio
		{
			get
			{
				return m_nZoomRatio;
			}
			set
			{
				// UpdateZoom runs only when the value changes; for example, setting 150 yields
				// ScaleX and ScaleY of 1.5.
				if( m_nZoomRatio != value )
				{
					m_nZoomRatio = value;
					UpdateZoom();
				}
			}
		}

		/// <summary>
		/// ミラー回転するかどうか取得/設定する。
		/// </summary>
		public bool IsMirrorRotation
		{
			get
			{
				return m_bMirrorRotation;
			}
			set
			{
				if( m_bMirrorRotation != value )
				{

					m_bMirrorRotation = value;

					// もらったものを対象となる変数に当てはめる処理
					m_oViewModel.Sheet.IsMirrorRotation = value;

					// Mirroring is applied by negating ScaleX in UpdateZoom, so the zoom must be
					// recomputed after the flag changes.
					UpdateZoom();
					return;
				}
			}
		}

		/// <summary>
		/// ビューモデルを取得する。
		/// </summary>
		public DesignViewModelBase ViewModel
		{
			get
			{
				return m_oViewModel;
			}
			set
			{
				m_oViewModel = value;
				if( m_oViewModel != null )
				{
					m_oViewModel.AreaShapes.CollectionChanged += this.Shapes_CollectionChanged;
					m_oViewModel.Sheet.SizeChanged += this.SheetShape_SizeChanged;
					// The sheet goes to index 0 so that shapes, inserted at their collection index
					// plus one, always draw above it. A null value only clears the field and
					// subscribes to nothing.
					Children.Insert( 0, m_oViewModel.Sheet );
					Canvas.SetLeft( m_oViewModel.Sheet, 0 );
					Canvas.SetTop( m_oViewModel.Sheet, 0 );
				}
			}
		}

		/// <summary>
		/// キャンバス上での原点をピクセル値として取得する。
		/// </summary>
		private Point PixelOriginPoint
		{
			get
			{
				// Reads the view model unguarded, so callers must ensure ViewModel is not null.
				return new Point( ViewModel.PixelOriginX, ViewModel.PixelOriginY );
			}
		}

		/// <summary>
		/// ScaleTransform を取得する。
		/// </summary>
		public ScaleTransform Scale
		{
			get
			{
				return ctlScale;
			}
		}

		/// <summary>
		/// RotateTransform を取得する。
		/// </summary>
		public RotateTransform Rotate
		{
			get
			{
				return ctlRotate;
			}
		}

		/// <summary>
		/// TranslateTransform を取得する。
		/// </summary>
		public TranslateTransform Translate
		{
			get
			{
				return ctlTranslate;
			}
		}

		/// <summary>
		/// シェイプを一括更新中かどうかを示す値を取得する。
		/// </summary>
		public bool IsUpdatingShapes
		{
			get;
			protected set;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// シェイプの一括更新を開始する。
		/// </summary>
		public void BeginUpdateShapes()
		{
			if( IsUpdatingShapes )
			{
				// Batches cannot nest; a second Begin before End throws.
				throw new InvalidOperationException();
			}
			IsUpdatingShapes = true;
		}

		/// <summary>
		/// シェイプの一括更新を終了する。
		/// </summary>
		public void EndUpdateShapes()
		{
			if( !IsUpdatingShapes )
			{
				throw new InvalidOperationException();
			}
			IsUpdatingShapes = false;
			// At batch end, each shape's overlay is shown immediately when objects are not being
			// edited. Otherwise the shape is queued once in ShowOverlayShapes, and the Contains
			// check prevents duplicates.
			foreach( AreaShapeBase shape in m_oViewModel.AreaShapes )
			{
				if( !ViewModel.EditingObjects )
				{
					shape.ShowOverlay( true, true );
				}
				else if( ViewModel.ShowOverlayShapes != null && !ViewModel.ShowOverlayShapes.Contains( shape ) )
				{
					ViewModel.ShowOverlayShapes.Add( shape );
				}
			}
			// ShapesChanged is raised only outside object editing.
			if( !ViewModel.EditingObjects ) ShapesListChanged();
		}

		/// <summary>
		/// キャンバスを更新する。
		/// </summary>
		public void UpdateCanvas()
		{
			if( ViewModel == null ) return;
			// The total extent is the union of the shapes' bounds and the sheet's bounds. For
			// example, shapes spanning 0 to 200 and a sheet spanning 0 to 100 give 0 to 200. Sheet
			// and shapes are then realigned to the same pixel origin.
			Rect rect = ViewModel.AreaShapes.PixelRect;
			rect.Union( ViewModel.GetPixelRect( ViewModel.Sheet ) );
			ViewModel.ShapesPixelRect = rect;
			Point pixelOriginPoints = PixelOriginPoint;
			ViewModel.Sheet.AlignCanvasOriginPoint( pixelOriginPoints );
			ViewModel.AreaShapes.AlignCanvasOriginPoint( pixelOriginPoints );
			UpdateZoom();
		}

		/// <summary>
		/// シェイプの一覧が変更されたときに発生する。
		/// </summary>
		private void ShapesListChanged()
		{
			if( ShapesChanged != null ) ShapesChanged( this, new EventArgs() );
		}

		/// <summary>
		/// 表示倍率を更新する。
		/// </summary>
		private void UpdateZoom()
		{
			// A zero or negative ratio leaves the transform unchanged. A ratio of 200 gives a
			// scale of 2.0, and with mirroring ScaleX becomes -2.0.
			if( ZoomRatio > 0 )
			{
				if( IsMirrorRotation )
				{
					ctlScale.ScaleX = (double) -ZoomRatio / 100;
				}
				else
				{
					ctlScale.ScaleX = (double) ZoomRatio / 100;
				}
				ctlScale.ScaleY = (double) ZoomRatio / 100;
			}

		}

		#endregion

		#region イベントハンドラメソッド

		/// <summary>
		/// 用紙オブジェクトのサイズが変更されたときに発生する。
		/// </summary>
		private void SheetShape_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			//Loadead前にここに来るので注意！
			if( !IsLoaded )
			{
				// The sheet can report a size change before this control is loaded; such changes
				// are ignored until it is.
				return;
			}
			UpdateCanvas();
			if( SheetChanged != null ) SheetChanged( this, new EventArgs() );
		}

		/// <summary>
		/// ビューモデルのシェイプコレクションの状態が変更されたときに発生する。
		/// </summary>
		private void Shapes_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			int i;

			switch( e.Action )
			{
				case NotifyCollectionChangedAction.Add:
					if( e.NewItems != null )
					{
						// Index 0 holds the sheet, so a shape at collection index 2 becomes child
						// 3. Each shape is placed at the origin with its stored rect and rotation,
						// hooked up and notified through OnAdded before insertion.
						i = e.NewStartingIndex + 1;
						foreach( AreaShapeBase shape in e.NewItems )
						{
							shape.Place( ViewModel.PixelOriginPoint, shape.ObjectData.AreaShapeRect, shape.Rotation );
							shape.AreaChanged += this.m_oAreaChangedHandler;
							shape.Resizing += this.m_oAreaShapeResizingHandler ;
							shape.OnAdded();
							this.Children.Insert( i, shape );
							++i;
						}
						if( !IsUpdatingShapes )
						{
							foreach( AreaShapeBase oShape in m_oViewModel.AreaShapes )
							{
								// Newly added shapes are skipped here; only the shapes already
								// present get their overlay refreshed or queued.
								if( !e.NewItems.Contains( oShape ) )
								{
									if( !ViewModel.EditingObjects )
									{
										oShape.ShowOverlay( true, true );
									}
									else if( ViewModel.ShowOverlayShapes != null && !ViewModel.ShowOverlayShapes.Contains( oShape ) )
									{
										ViewModel.ShowOverlayShapes.Add( oShape );
									}
								}
							}
						}
						// Unlike the Remove branch, this raise does not check IsUpdatingShapes.
						if( !ViewModel.EditingObjects ) ShapesListChanged();
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					if( e.OldItems != null )
					{
						foreach( AreaShapeBase shape in e.OldItems )
						{
							// Handlers are detached before removal so that a removed shape no
							// longer forwards events to this canvas.
							shape.AreaChanged -= this.m_oAreaChangedHandler;
							shape.Resizing -= this.m_oAreaShapeResizingHandler;
							shape.OnRemoved();
							this.Children.Remove( shape );
						}
						if( !IsUpdatingShapes )
						{
							foreach( AreaShapeBase oShape in m_oViewModel.AreaShapes )
							{
								if( !ViewModel.EditingObjects )
								{
									oShape.ShowOverlay( true, true );
								}
								else if( ViewModel.ShowOverlayShapes != null && !ViewModel.ShowOverlayShapes.Contains( oShape ) )
								{
									ViewModel.ShowOverlayShapes.Add( oShape );
								}
							}
							if( !ViewModel.EditingObjects ) ShapesListChanged();
						}
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					if( e.OldItems != null )
					{
						foreach( AreaShapeBase shape in e.OldItems )
						{
							shape.AreaChanged -= this.m_oAreaChangedHandler;
							shape.Resizing -= this.m_oAreaShapeResizingHandler;
							this.Children.Remove( shape );
							// During a bulk update, OnRemoved is skipped for replaced shapes. The
							// new items are then handled by the Add branch, including OnAdded.
							if( !IsUpdatingShapes )
							{
								shape.OnRemoved();
							}
						}
					}
					goto case NotifyCollectionChangedAction.Add;
				case NotifyCollectionChangedAction.Move:
					if( e.OldItems != null )
					{
						foreach( AreaShapeBase shape in e.OldItems )
						{
							// All moved shapes are removed first and then reinserted in order from
							// NewStartingIndex plus one. Only the moved shapes get an overlay
							// refresh, and ShapesChanged is not raised.
							this.Children.Remove( shape );
						}

						i = e.NewStartingIndex + 1;
						foreach( AreaShapeBase shape in e.OldItems )
						{
							this.Children.Insert( i, shape );
							++i;
						}

						if( !IsUpdatingShapes )
						{
							foreach( AreaShapeBase oShape in e.OldItems )
							{
								if( !ViewModel.EditingObjects )
								{
									oShape.ShowOverlay( true, true );
								}
								else if( ViewModel.ShowOverlayShapes != null && !ViewModel.ShowOverlayShapes.Contains( oShape ) )
								{
									ViewModel.ShowOverlayShapes.Add( oShape );
								}
							}
						}
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// ToList takes a snapshot because Children is cleared next. Shapes still
					// present in the collection are not sent OnRemoved.
					foreach( AreaShapeBase oldShape in this.Children.OfType<AreaShapeBase>().ToList() )
					{
						oldShape.AreaChanged -= this.m_oAreaChangedHandler;
						oldShape.Resizing -= this.m_oAreaShapeResizingHandler;
						if( !m_oViewModel.AreaShapes.Contains( oldShape ) ) oldShape.OnRemoved();
					}
					// Clear removes every child, so the sheet is re-added first to keep index 0
					// before the shapes are appended in collection order.
					this.Children.Clear();
					this.Children.Add( ViewModel.Sheet );
					// Handlers were detached from the previous children above; OnAdded is not
					// called here.
					foreach( AreaShapeBase shape in m_oViewModel.AreaShapes )
					{
						shape.Place( ViewModel.PixelOriginPoint, shape.ObjectData.AreaShapeRect, shape.Rotation );
						shape.AreaChanged += this.m_oAreaChangedHandler;
						shape.Resizing += this.m_oAreaShapeResizingHandler;
						this.Children.Add( shape );
					}
					if( !IsUpdatingShapes )
					{
						foreach( AreaShapeBase oShape in m_oViewModel.AreaShapes )
						{
							if( !ViewModel.EditingObjects )
							{
								oShape.ShowOverlay( true, true );
							}
							else if( ViewModel.ShowOverlayShapes != null && !ViewModel.ShowOverlayShapes.Contains( oShape ) )
							{
								ViewModel.ShowOverlayShapes.Add( oShape );
							}
						}
						if( !ViewModel.EditingObjects ) ShapesListChanged();
					}
					break;
			}
		}

		/// <summary>
		/// シェイプの配置状態が変更されたときに発生する。
		/// </summary>
		private void Shape_AreaChanged( object sender, EventArgs e )
		{
			// The event is re-raised with this canvas as sender and new EventArgs, so handlers do
			// not receive the originating shape.
			if( AreaChanged != null ) AreaChanged( this, new EventArgs() );
		}

		/// <summary>
		/// シェイプのサイズが変更されたときに発生する。
		/// </summary>
		private void Shape_Resizing( object sender, AreaShapeBase.ResizingEventArgs e )
		{
			// The resizing arguments pass through unchanged; only the sender is replaced by this
			// canvas.
			if( this.AreaResizing != null ) AreaResizing( this, e );
		}

		#endregion
	}
}
