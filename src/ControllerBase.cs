using System.ComponentModel;
using System.Windows;


namespace TELRIVIA.MLV5
{
    /// <summary>
    /// MainCmdBase クラスは、プロパティ変更通知のために INotifyPropertyChanged を実装した抽象クラスです。
    /// </summary>
    public abstract class MainCmdBase : DependencyObject, INotifyPropertyChanged
    {
        #region イベント

        /// <summary>
        /// データバインディング使用時の シグナリングに使用するイベント（INotifyPropertyChanged.PropertyChanged 実装）
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region 保護メソッド

        /// <summary>
        /// PropertyChangedEventHandler イベントを発生させます。
        /// </summary>
        /// <param name="sPropertyName">PropertyChangedEventHandler.PropertyName</param>
        protected void NotifyPropertyChanged(string sPropertyName)
        {
            // Copying to a local keeps a handler that unsubscribes between the null check and the
            // call from causing a NullReferenceException.
            PropertyChangedEventHandler oHandler = PropertyChanged;
            if (null != oHandler)
            {
                oHandler(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        #endregion
    }

    /// <summary>
    /// 作業ウィンドウ用 ViewModel の基底クラスです。
    /// </summary>
    public class WorkWindowViewModelBase : MainCmdBase
    {
    }
}
