/*
 * Draws a 16×16 status icon for the attribute type (error, not printed, or global) at the top-left
 * of an adorned shape. The constructor stores the attribute type and the editing flag. It keeps
 * the element only when it is an AreaShapeBase, and then requests a render. OnRender picks a PNG
 * name from the attribute type, loads it from the executing assembly's embedded resources, freezes
 * it and draws it at (0,0). Both PropertyChanged handlers just call InvalidateVisual so that the
 * next render reflects current settings.
 */
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Controls
{
    /// <summary>
    /// オブジェクトの状態（エラー・印字不可・グローバル）を表すAdornerです。
    /// </summary>
    public class ObjectStatusAdorner : System.Windows.Documents.Adorner
    {
        #region フィールド

        /// <summary>アタッチするオブジェクト</summary>
        private AreaShapeBase m_oShape = null;

        /// <summary>属性種別</summary>
        private EnumAttributeType m_eAttributeType;

        /// <summary>編集中フラグ（テキストオブジェクト用）</summary>
        private bool m_bIsEditing = false;

        #endregion
        #region コンストラクタ

        /// <summary>
        /// 引数付きのコンストラクタ
        /// </summary>
        /// <param name="oAdornedElement">アタッチする要素</param>
        /// <param name="eAttributeType">属性種別</param>
        /// <param name="oDisplaySettings">表示設定</param>
        /// <param name="bIsEditing">編集中フラグ</param>
        public ObjectStatusAdorner(UIElement oAdornedElement, EnumAttributeType eAttributeType, DisplaySettings oDisplaySettings, bool bIsEditing) : base(oAdornedElement)
        {
            this.m_eAttributeType = eAttributeType;
            m_bIsEditing = bIsEditing;

            // Any other element type leaves m_oShape null, and OnRender then draws nothing for the
            // lifetime of this adorner.
            if (oAdornedElement is AreaShapeBase)
                m_oShape = oAdornedElement as AreaShapeBase;

            // Schedules OnRender so that the icon appears without waiting for a layout change.
            this.InvalidateVisual();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// エラー属性種別
        /// </summary>
        public EnumAttributeType AttributeType
        {
            get { return this.m_eAttributeType; }
        }
        #endregion

        #region メソッド
        #region リスナー

        /// <summary> 表示設定更新リスナー </summary>
        private void oDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ItemSettings and ZoomRatio cause a redraw; every other property name is
            // ignored.
            switch (e.PropertyName)
            {
                case "ItemSettings":
                case "ZoomRatio":
                    //再描画
                    this.InvalidateVisual();
                    break;
            }
        }

        /// <summary>
        /// オブジェクト設定值更新リスナー
        /// </summary>
        private void oObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //再描画
            this.InvalidateVisual();
        }
        #endregion

        /// <summary>
        /// 描画メソッドのオーバーライド
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (m_oShape == null) return;

            // オブジェクトがテキストかつ編集中ならUIを表示しない。
            if (m_oShape.ObjectData.ObjectType == EnumObjectType.Text)
            {
                // The as cast guards against ObjectData that reports Text but is not a Text
                // instance. The icon is hidden only when the data type is Paste and the editing
                // flag was set at construction.
                Text oText = m_oShape.ObjectData as Text;
                if (oText != null
                    && oText.DataType == EnumDataType.Paste
                    && m_bIsEditing)
                {
                    return;
                }
            }

            //画像リソース名取得
            #region 画像リソース名取得

            string sAppName = string.Empty;
            sAppName = "TELRIVIA.MLPreviewComponent";
            string s = "{0}.Common.Images.Design.{1}";
            // Pre-set to the error icon so that an attribute type with no case below still draws
            // the error image.
            string sType = "Error_64.png";
            switch (m_eAttributeType)
            {
                case EnumAttributeType.Error:
                    sType = "Error_64.png";
                    break;

                case EnumAttributeType.NotPrint:
                    sType = "NotPrint_64.png";
                    break;

                case EnumAttributeType.Global:
                    sType = "Global_64.png";
                    break;
            }
            string sFullName = string.Format(s, sAppName, sType);

            #endregion

            //ビットマップ変換
            #region ビットマップ変換
            BitmapImage img;
            // The bitmap is decoded again from the resource stream on every render, because
            // nothing caches it between calls.
            img = new BitmapImage();
            img.BeginInit();
            // GetManifestResourceStream returns null when no embedded resource matches sFullName.
            img.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream(sFullName);
            img.EndInit();
            // 画像データをfreezableに変換して参照し続ける必要がなくする
            if (img.CanFreeze)
                img.Freeze();
            #endregion

            //描画座標設定
            #region 描画座標設定

            Point pt = new Point();

            #endregion

            //描画
            #region 描画

            drawingContext.DrawImage(img, new Rect(pt.X, pt.Y, 16, 16));

            #endregion
        }
        /// <summary>
        /// MeasureOverrideメソッドオーバーライド
        /// </summary>
        /// <param name="constraint">親から渡されるサイズ</param>
        /// <returns>自身が指定するサイズ</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Adds nothing to base measuring; the adorner's size comes from base behaviour while
            // the icon is drawn at a fixed 16×16.
            return base.MeasureOverride(constraint);
        }
        #endregion
    }
}
