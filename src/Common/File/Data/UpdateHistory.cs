/*
 * Holds a file's creation record and its list of update log entries, and raises change
 * notifications when either reference is replaced. Clone copies both parts through their own Clone
 * methods and keeps a null part null in the copy.
 */
using System;

namespace TELRIVIA.MLV5.Common.File.Data
{
    #region UpdateHistory
    /// <summary>
    /// UpdateHistoryFileの管理用クラス
    /// </summary>
    [global::System.SerializableAttribute()]
    public class UpdateHistory : MLDataBase
    {
        #region フィールド

        UpdateHistoryItem m_oCreate;
        /// <summary>
        /// Logs starts as an empty list while Create starts as null, so callers must handle a
        /// missing creation record.
        /// </summary>
        ArrayOfUpdateHistoryItem m_oLogs = new ArrayOfUpdateHistoryItem();

        #endregion

        #region プロパティ

        /// <summary>作成履歴</summary>
        public UpdateHistoryItem Create
        {
            set
            {
                if (value != m_oCreate)
                {
                    m_oCreate = value;
                    NotifyPropertyChanged("Create");
                }
            }
            get { return m_oCreate; }
        }

        /// <summary>履歴Log情報</summary>
        public ArrayOfUpdateHistoryItem Logs
        {
            set
            {
                if (value != m_oLogs)
                {
                    m_oLogs = value;
                    NotifyPropertyChanged("Logs");
                }
            }
            get { return m_oLogs; }
        }

        #endregion

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        public override object Clone()
        {
            UpdateHistory oUpHstData = new UpdateHistory();

            // A null part stays null in the copy; otherwise the copy gets its own clone, so
            // editing it never touches this instance.
            if (Create != null)
                oUpHstData.Create = this.Create.Clone() as UpdateHistoryItem;
            else
                oUpHstData.Create = null;

            if (Logs != null)
                oUpHstData.Logs = this.Logs.Clone() as ArrayOfUpdateHistoryItem;
            else
                oUpHstData.Logs = null;

            return oUpHstData;
        }
    }
    #endregion
}
