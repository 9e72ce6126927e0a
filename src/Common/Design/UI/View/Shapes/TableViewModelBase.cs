/*
 * Base view model for table shapes. It hands the table data to ShapesViewModelBase and exposes it
 * typed as Data.Table. MainWindow returns null, and the undo hooks do nothing unless a subclass
 * overrides them.
 */
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    #region TableViewModelBase

    /// <summary>
    /// テーブルViewModelの基底クラス
    /// </summary>
    public class TableViewModelBase : ShapesViewModelBase
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oObjectData">オブジェクトの設定値</param>
        public TableViewModelBase(Data.Table oObjectData) : base(oObjectData)
        {
        }

        #endregion
        #region プロパティ

        public Data.Table MyData
        {
            // Yields null when ObjectData is not a Data.Table.
            get { return ObjectData as Data.Table; }
        }
        /// <summary>
        /// Windowオブジェクト
        /// </summary>
        public virtual object MainWindow
        {
            get { return null; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Empty virtual hooks, so calling them on this base class is a no-op.
        /// </summary>
        public virtual void UndoStandby() { }
        public virtual void UndoCommit() { }

        #endregion
    }
    #endregion
}
