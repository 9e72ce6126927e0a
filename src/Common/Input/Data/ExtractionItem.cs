/*
 * Describes one extraction placement item: a target object ID, a field type that defaults to Char,
 * and start and end positions. Each property notifies only when its value actually changes. Clone
 * copies the four fields straight into a new instance, so filling the copy raises no change
 * notifications.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 抽出配置設定アイテム設定
    /// </summary>
    [Serializable]
    public class ExtractionItem : MLDataBase
    {
        private string m_sObjectID = string.Empty;
        private EnumOdbcFieldType m_eFieldType = EnumOdbcFieldType.Char;
        /// <summary>
        /// Both positions default to 0. No setter checks the range or that the start comes before
        /// the end, so callers must keep the pair consistent themselves.
        /// </summary>
        private int m_nStartPos = 0;
        private int m_nEndPos = 0;

        /// <summary>
        /// 対象のオブジェクトIDを取得・設定する
        /// </summary>
        public string ObjectID
        {
            get { return m_sObjectID; }
            set
            {
                if (value != m_sObjectID)
                {
                    m_sObjectID = value;
                    NotifyPropertyChanged("ObjectID");
                }
            }
        }

        /// <summary>
        /// 対象のフィールド種別を取得・設定する
        /// </summary>
        public EnumOdbcFieldType FieldType
        {
            get { return m_eFieldType; }
            set
            {
                if (value != m_eFieldType)
                {
                    m_eFieldType = value;
                    NotifyPropertyChanged("FieldType");
                }
            }
        }

        /// <summary>
        /// 開始位置を取得・設定する
        /// </summary>
        public int StartPos
        {
            get { return m_nStartPos; }
            set
            {
                if (value != m_nStartPos)
                {
                    m_nStartPos = value;
                    NotifyPropertyChanged("StartPos");
                }
            }
        }

        /// <summary>
        /// 終了位置を取得・設定する
        /// </summary>
        public int EndPos
        {
            get { return m_nEndPos; }
            set
            {
                if (value != m_nEndPos)
                {
                    m_nEndPos = value;
                    NotifyPropertyChanged("EndPos");
                }
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        /// <returns>コピーインスタンス</returns>
        public override object Clone()
        {
            ExtractionItem oClone = new ExtractionItem();
            // Private fields of another instance of the same class are accessible, so the setters
            // and their notifications are bypassed. Any new field added to the class must also be
            // copied here, or the clone will keep that field's default.
            oClone.m_sObjectID = m_sObjectID;
            oClone.m_eFieldType = m_eFieldType;
            oClone.m_nStartPos = m_nStartPos;
            oClone.m_nEndPos = m_nEndPos;
            return oClone;
        }
    }
}
