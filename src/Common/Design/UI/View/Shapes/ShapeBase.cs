/*
 * Base WPF user control for design shapes. The constructor sets the shape view model as
 * DataContext, stores the shape type and the owning design view model, and subscribes to the data
 * object's PropertyChanged and the design view model's PrinterChanged. Derived shapes override the
 * empty virtual hooks to react to placement, collection changes, redraws, printer changes and data
 * edits. OnRemoved and Dispose detach the same two handlers, and removing a delegate that is no
 * longer attached does nothing. ObjectData is read through DataContext on every access, so
 * DataContext must keep the same view model for the handler to be removed from the object it was
 * added to.
 */
using System;
using System.ComponentModel;
using WPF = System.Windows;
using WPFM = System.Windows.Media;
using System.Windows.Controls;
using TELRIVIA.MLV5.Controls;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes.Primitives;
namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class ShapeBase : LingualUserControl, IDisposable
    {
        /// <summary>
        /// Owning design view model. It may be null, and then no printer subscription is made.
        /// Derived shapes can also read it.
        /// </summary>
        protected DesignViewModelBase m_oViewModel = null;
        private EnumShapeType m_eShapeType;
        /// <summary>
        /// ShapeTypeを取得します。
        /// </summary>
        public EnumShapeType ShapeType
        {
            // Only the parameterized constructor sets this. The parameterless constructor leaves
            // it at the enum's default value.
            get { return m_eShapeType; }
        }
        /// <summary>
        /// このUserControlのDataContextとして設定されているObjectViewModelを取得します。
        /// </summary>
        public ShapesViewModelBase ObjectViewModel
        {
            get
            {
                // Yields null when DataContext is unset or is not a ShapesViewModelBase.
                return this.DataContext as ShapesViewModelBase;
            }
        }
        /// <summary>
        /// このUserControlの各プロパティの値が格納されているObjectDataを取得します。
        /// </summary>
        public DesignObject ObjectData
        {
            get
            {
                // Without a shape view model there is no data object, so null is returned instead
                // of throwing.
                if (ObjectViewModel != null)
                {
                    return ObjectViewModel.ObjectData;
                }
                return null;
            }
        }
        /// <summary>
        /// Designに表示される要素か否か。
        /// </summary>
        /// <value>Designに表示される要素か否か。</value>
        public bool IsDesignArea
        {
            get
            {
                // Only OutCommand and OutRfid count as outside the design. Every other type counts
                // as inside, including the default type left by the parameterless constructor.
                switch (this.ShapeType)
                {
                    case EnumShapeType.OutCommand:
                    case EnumShapeType.OutRfid:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Variableをドロップ可能かどうか。
        /// </summary>
        /// <value>Variableをドロップ可能かどうか。</value>
        public virtual bool CanDropVariable { get; protected set; }

        /// <summary>
        /// ShapeBaseオブジェクトを初期化します。
        /// </summary>
        public ShapeBase()
            : base()
        {
        }

        /// <summary>
        /// ShapeBaseオブジェクトを初期化します。
        /// </summary>
        /// <param name="eShapeType">このUserControlのShapeTypeとして設定する図形の種別。</param>
        /// <param name="oObjectViewModel">このUserControlのDataContextとして設定するObjectViewModel。</param>
        /// <param name="oViewModel">DesignViewModelオブジェクト。</param>
        public ShapeBase(EnumShapeType eShapeType, ShapesViewModelBase oObjectViewModel, DesignViewModelBase oViewModel)
            : base()
        {
            // DataContext must be assigned first, because ObjectData at the check below reads
            // through it.
            this.DataContext = oObjectViewModel;
            m_eShapeType = eShapeType;
            m_oViewModel = oViewModel;
            // Aligns the control's rendering to device pixels so shape edges are not blurred
            // across pixels.
            this.SnapsToDevicePixels = true;
            if (ObjectData != null)
            {
                ObjectData.PropertyChanged += this.Data_PropertyChanged;
            }
            if (m_oViewModel != null)
            {
                // The view model's event holds a reference to this shape until OnRemoved or Dispose removes it.
                m_oViewModel.PrinterChanged += this.Design_PrinterChanged;
            }
            // Both lifecycle handlers are empty here, so loading and unloading change no state.
            this.Loaded += new WPF.RoutedEventHandler(ShapeBase_Loaded);
            this.Unloaded += new WPF.RoutedEventHandler(ShapeBase_Unloaded);
        }

        #region Life Cycle.

        /// <summary>
        /// 図形が配置されたときの処理を行います。
        /// </summary>
        /// <param name="bCreatingNew">新規作成の場合true</param>
        protected virtual void OnPlaced(bool bCreatingNew)
        {
        }

        /// <summary>
        /// ShapesViewModel.ObjectCollectionプロパティに、DesignObjectが追加されたとき発生します。
        /// </summary>
        public virtual void OnAdded()
        {
        }

        /// <summary>
        /// ShapesViewModel.ObjectCollectionプロパティから、DesignObjectが削除されたとき発生します。
        /// </summary>
        public virtual void OnRemoved()
        {
            // Both the data handler and the printer subscription are removed here.
            if (ObjectData != null)
            {
                ObjectData.PropertyChanged -= this.Data_PropertyChanged;
            }
            if (m_oViewModel != null)
            {
                m_oViewModel.PrinterChanged -= this.Design_PrinterChanged;
            }
        }

        /// <summary>
        /// オーバーレイの表示状態が変更された際に、発生します。
        /// </summary>
        public virtual void OnOverlayUpdated()
        {
        }

        /// <summary>
        /// ObjectDataのIndexプロパティに変更されたとき
        /// またはShapesViewModel.ObjectCollectionの各要素が移動したとき、発生します。
        /// </summary>
        public virtual void OnZOrderChanged()
        {
        }

        /// <summary>
        /// DesignObjectの見た目を再描画します。
        /// </summary>
        public virtual void OnRefresh()
        {
        }

        /// <summary>
        /// The base version ignores the vector and returns a newly constructed default IntPoint.
        /// Shapes that can move must override it.
        /// </summary>
        public virtual IntPoint GetPointAfterMove(IntVector oVector)
        {
            return new IntPoint();
        }

        /// <summary>
        /// DesignViewModel.Printerで選択中のプリンタ設定に変更されたとき発生します。
        /// </summary>
        protected virtual void OnPrinterChanged()
        {
        }

        #endregion Life Cycle.

        #region IDisposable 実装

        /// <summary>
        /// Repeats OnRemoved's unsubscription. Overrides should call this base version so the
        /// handlers are still detached.
        /// </summary>
        public virtual void Dispose()
        {
            if (ObjectData != null)
            {
                ObjectData.PropertyChanged -= this.Data_PropertyChanged;
            }
            if (m_oViewModel != null)
            {
                m_oViewModel.PrinterChanged -= this.Design_PrinterChanged;
            }
        }

        #endregion

        #region Utility.

        /// <summary>
        /// ObjectDataが指すインスタンスが指定したインスタンスと等しいか否かを検査する。
        /// </summary>
        /// <param name="oObjectData">対象となるDesignObject。</param>
        /// <returns>
        /// 等しい場合はtrue。そうでない場合はfalse。
        /// </returns>
        public bool EqualsObjectData(DesignObject oObjectData)
        {
            // Compares against the current ObjectData with ==. When there is no DataContext,
            // ObjectData is null, so passing null returns true.
            return this.ObjectData == oObjectData;
        }

        /// <summary>
        /// 該当のDesignObjectを処理する為のErrorTipオブジェクトを返します。
        /// </summary>
        /// <param name="sMessage">ERRORタブに表示するメッセージ。</param>
        /// <returns>ErrorTipオブジェクト。</returns>
        protected ErrorTip CreateErrorTip(string sMessage)
        {
            // Requires ObjectData to be non-null, because its Name is read directly.
            return new ErrorTip(this.ObjectData.Name, sMessage);
        }

        #endregion Utility.

        #region ViewModel イベントハンドラー.

        #region ObjectData.

        /// <summary>
        /// ObjectDataのプロパティが変更されたときに発生します。
        /// </summary>
        protected virtual void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion ObjectData.

        #endregion ViewModel イベントハンドラー.

        #region FrameworkElement イベントハンドラー.

        /// <summary>
        /// Empty handler, attached in the constructor.
        /// </summary>
        private void ShapeBase_Loaded(object sender, WPF.RoutedEventArgs e)
        {
        }

        private void ShapeBase_Unloaded(object sender, WPF.RoutedEventArgs e)
        {
        }

        #endregion FrameworkElement イベントハンドラー.

        #region 図形 イベントハンドラー.

        /// <summary>
        /// DesignViewModel.Printerで選択中のプリンタ設定に変更されたときに発生します。
        /// </summary>
        private void Design_PrinterChanged(object sender, EventArgs e)
        {
            // Forwards the event to the virtual hook, so derived shapes override OnPrinterChanged
            // instead of handling the event themselves.
            this.OnPrinterChanged();
        }
        #endregion 図形 イベントハンドラー.
    }
}
