/*
 * Base view model for a design shape. It wraps a DesignObject fixed at construction and exposes
 * edit-mode and tool-tip state that views bind to through INotifyPropertyChanged. IsDataError is
 * derived from both and reports an error only while editing with a non-null tool tip. The three
 * Check methods are overridable hooks whose base versions report failure with an empty message.
 */
using TELRIVIA.MLV5.Common.Design.Data;
using System.ComponentModel;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class ShapesViewModelBase : INotifyPropertyChanged
    {
        #region メンバ変数

        private DesignObject m_oData;
        private bool m_bIsEditMode;
        private object m_oToolTip;

        #endregion

        #region コンストラクタ
        public ShapesViewModelBase(DesignObject oObject)
        {
            // The wrapped object is set only here; ObjectData has no setter.
            m_oData = oObject;
        }
        #endregion

        #region イベント
        /// <summary>
        /// PropertyChangedイベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// オブジェクトデータ
        /// </summary>
        public DesignObject ObjectData
        {
            get { return m_oData; }
        }

        /// <summary>
        /// 編集モードフラグ
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                return m_bIsEditMode;
            }
            set
            {
                // Notifies only on an actual change.
                if (m_bIsEditMode != value)
                {
                    m_bIsEditMode = value;
                    NotifyPropertyChanged("IsEditMode");
                }
            }
        }

        /// <summary>
        /// 変数エラー時のツールチップ
        /// </summary>
        public object ToolTip
        {
            get
            {
                return m_oToolTip;
            }
            set
            {
                // The comparison is by reference because the type is object. Assigning an equal
                // but different instance, such as another string with the same text, still
                // notifies.
                if (m_oToolTip != value)
                {
                    m_oToolTip = value;
                    NotifyPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// データエラーフラグ
        /// 編集モードかつ変数エラーがあったらTrue
        /// </summary>
        public bool IsDataError
        {
            get
            {
                // True only when both conditions hold. Neither setter raises a notification for
                // IsDataError, so a binding to it updates only when it is re-read.
                if (IsEditMode && ToolTip != null)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region バーチャル関数

        /// <summary>
        /// 色情報のチェック
        /// </summary>
        /// <returns> true：成功 false：失敗</returns>
        /// <remarks>
        /// </remarks>
        public virtual bool CheckColorVariable(out string sError)
        {
            // The base hooks return false with an empty message; derived view models override them
            // to supply their own checks.
            sError = string.Empty;
            return false;
        }

        /// <summary>
        /// プリントコンディションのチェック
        /// </summary>
        /// <returns> true：成功 false：失敗</returns>
        /// <remarks>
        /// </remarks>
        public virtual bool CheckPrintCondition(out string sError)
        {
            sError = string.Empty;
            return false;
        }

        /// <summary>
        /// 変数チェック
        /// </summary>
        /// <returns> true：成功 false：失敗</returns>
        /// <remarks>
        /// </remarks>
        public virtual bool CheckVariable(out string sError)
        {
            sError = string.Empty;
            return false;
        }

        #endregion
        #region プライベートメソッド
        /// <summary>
        /// プロパティ変更通知関数
        /// </summary>
        /// <param name="sPropertyName"></param>
        protected void NotifyPropertyChanged(string sPropertyName)
        {
            // Nothing is raised when no handler is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        #endregion
    }
}
