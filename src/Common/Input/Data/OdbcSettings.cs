/*
 * Gathers the settings for reading input data over ODBC. These cover connection values (data
 * source, user name, password, table), a manual flag with SQL text, quote text, an Excel flag and
 * the column list. They also cover record selection and condition type with condition rows, a
 * periodic-read flag with its target object ID, and the extraction list. Each setter raises
 * PropertyChanged only when the value differs. Clone copies the scalar fields and gives the copy
 * its own clones of the three lists, keeping a null list null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    #region OdbcSettings
    /// <summary>
    /// [まとめ]
    /// ・ODBCの入力方法に関する情報が含まれるクラス
    /// ・外部設定ファイルで設定できない場合はInitialize()で初期設定する
    /// </remarks>
    [Serializable]
    public class OdbcSettings : MLDataBase
    {
        #region Constセクション

        /// <summary>
        /// ODBC設定の固定値を管理するクラス
        /// </summary>
        public static class Const
        {
            /// <summary>
            /// フィールド指定文字
            /// </summary>
            public struct QuoteText
            {
                /// <summary>引用符(ダブルクォーテーション)</summary>
                [NonSerialized]
                public const string DoubleQuotes = "\"";
                /// <summary>引用符(カギ序文)</summary>
                [NonSerialized]
                public const string Bracket = "[";
            }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// Strings start empty and bools start false, so a new instance has no connection details
        /// and no SQL text.
        /// </summary>
        private string m_sDataSource = string.Empty;
        private string m_sUserName = string.Empty;
        private string m_sPassword = string.Empty;
        private string m_sTableName = string.Empty;
        private bool m_bIsManual = false;
        private string m_sSqlCommand = string.Empty;
        /// <summary>
        /// QuoteText starts as an empty string, not as either Const.QuoteText value.
        /// </summary>
        private string m_sQuoteText = string.Empty;
        private bool m_bIsExcel = false;
        /// <summary>
        /// The lists start as empty instances, but their setters also accept null, which is why
        /// Clone checks each one.
        /// </summary>
        private ArrayOfOdbcField m_oOdbcFields = new ArrayOfOdbcField();

        /// <summary>
        /// With no initializer, these enums start at their zero value.
        /// </summary>
        private EnumOdbcTargetSelection m_eTargetSelection;
        private EnumOdbcConditionType m_eConditionType;
        private ArrayOfOdbcConditionItem m_oOdbcConditionItems = new ArrayOfOdbcConditionItem();

        private bool m_bIsAutoRead = false;
        private string m_sAutoReadObjectID = string.Empty;

        private ArrayOfExtractionItem m_oExtractionItems = new ArrayOfExtractionItem();


        #endregion

        #region プロパティ

        /// <summary>ODBCデータベースのデータソース名</summary>
        /// <remarks>古い情報については未保障</remarks>
        public string DataSource
        {
            get { return m_sDataSource; }
            set
            {
                // Strings compare by content, so assigning an equal value does not notify.
                if (value != m_sDataSource)
                {
                    m_sDataSource = value;
                    NotifyPropertyChanged("DataSource");
                }
            }
        }

        /// <summary>ODBCデータベースのユーザー名</summary>
        /// <remarks>古い情報については未保障</remarks>
        public string UserName
        {
            get { return m_sUserName; }
            set
            {
                if (value != m_sUserName)
                {
                    m_sUserName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        /// <summary>ODBCデータベースのパスワード</summary>
        /// <remarks>古い情報については未保障</remarks>
        public string Password
        {
            get { return m_sPassword; }
            set
            {
                if (value != m_sPassword)
                {
                    m_sPassword = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        /// <summary>ODBCデータベースのテーブル名</summary>
        /// <remarks>古い情報については未保障</remarks>
        public string TableName
        {
            get { return m_sTableName; }
            set
            {
                if (value != m_sTableName)
                {
                    m_sTableName = value;
                    NotifyPropertyChanged("TableName");
                }
            }
        }

        /// <summary>手動／自動の設定</summary>
        public bool IsManual
        {
            get { return m_bIsManual; }
            set
            {
                if (value != m_bIsManual)
                {
                    m_bIsManual = value;
                    NotifyPropertyChanged("IsManual");
                }
            }
        }

        /// <summary>SQL命令文字列</summary>
        public string SqlCommand
        {
            get { return m_sSqlCommand; }
            set
            {
                if (value != m_sSqlCommand)
                {
                    m_sSqlCommand = value;
                    NotifyPropertyChanged("SqlCommand");
                }
            }
        }

        /// <summary>フィールド指定文字列（引用符）</summary>
        public string QuoteText
        {
            get { return m_sQuoteText; }
            set
            {
                if (value != m_sQuoteText)
                {
                    m_sQuoteText = value;
                    NotifyPropertyChanged("QuoteText");
                }
            }
        }

        /// <summary>Excelシートの設定</summary>
        /// <remarks>古い情報については未保障</remarks>
        public bool IsExcel
        {
            get { return m_bIsExcel; }
            set
            {
                if (value != m_bIsExcel)
                {
                    m_bIsExcel = value;
                    NotifyPropertyChanged("IsExcel");
                }
            }
        }

        /// <summary>列名リスト</summary>
        public ArrayOfOdbcField OdbcFields
        {
            get { return m_oOdbcFields; }
            set
            {
                // List setters compare references. A different list with equal contents still
                // notifies, while adding to or removing from the current list raises no
                // "OdbcFields" notification.
                if (value != m_oOdbcFields)
                {
                    m_oOdbcFields = value;
                    NotifyPropertyChanged("OdbcFields");
                }
            }
        }

        #region 条件指定設定

        /// <summary>取得レコード指定方法</summary>
        public EnumOdbcTargetSelection TargetSelection
        {
            get { return m_eTargetSelection; }
            set
            {
                if (value != m_eTargetSelection)
                {
                    m_eTargetSelection = value;
                    NotifyPropertyChanged("TargetSelection");
                }
            }
        }

        /// <summary>条件指定設定</summary>
        public EnumOdbcConditionType ConditionType
        {
            get { return m_eConditionType; }
            set
            {
                if (value != m_eConditionType)
                {
                    m_eConditionType = value;
                    NotifyPropertyChanged("ConditionType");
                }
            }
        }

        /// <summary>条件指定列設定リスト</summary>
        public ArrayOfOdbcConditionItem OdbcConditionItems
        {
            get { return m_oOdbcConditionItems; }
            set
            {
                if (value != m_oOdbcConditionItems)
                {
                    m_oOdbcConditionItems = value;
                    NotifyPropertyChanged("OdbcConditionItems");
                }
            }
        }

        /// <summary>定周期読み込みの設定</summary>
        public bool IsAutoRead
        {
            get { return m_bIsAutoRead; }
            set
            {
                if (value != m_bIsAutoRead)
                {
                    m_bIsAutoRead = value;
                    NotifyPropertyChanged("IsAutoRead");
                }
            }
        }

        /// <summary>定周期読み込み対象のオブジェクトID</summary>
        public string AutoReadObjectID
        {
            get { return m_sAutoReadObjectID; }
            set
            {
                if (value != m_sAutoReadObjectID)
                {
                    m_sAutoReadObjectID = value;
                    NotifyPropertyChanged("AutoReadObjectID");
                }
            }
        }

        #endregion

        #region 転送項目設定

        /// <summary>転送列設定リスト</summary>
        public ArrayOfExtractionItem ExtractionItems
        {
            get { return m_oExtractionItems; }
            set
            {
                if (value != m_oExtractionItems)
                {
                    m_oExtractionItems = value;
                    NotifyPropertyChanged("ExtractionItems");
                }
            }
        }

        #endregion

        #endregion

        
        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            OdbcSettings oData = new OdbcSettings();
            // Strings, including the password, are copied by reference; they are immutable, so the
            // copy cannot change the original.
            oData.m_sDataSource = m_sDataSource;
            oData.m_sUserName = m_sUserName;
            oData.m_sPassword = m_sPassword;
            oData.m_sTableName = m_sTableName;
            oData.m_bIsManual = m_bIsManual;
            oData.m_sSqlCommand = m_sSqlCommand;
            oData.m_sQuoteText = m_sQuoteText;
            oData.m_bIsExcel = m_bIsExcel;
            // ArrayOfOdbcField.Clone clones each OdbcField, so the copy's columns can be edited
            // without touching this instance.
            if (m_oOdbcFields != null) { oData.m_oOdbcFields = m_oOdbcFields.Clone() as ArrayOfOdbcField; }
            else { oData.m_oOdbcFields = null; }
            oData.m_eTargetSelection = m_eTargetSelection;
            oData.m_eConditionType = m_eConditionType;
            // The condition and extraction lists are copied through their own Clone methods, and a
            // null list stays null.
            if (m_oOdbcConditionItems != null) { oData.m_oOdbcConditionItems = m_oOdbcConditionItems.Clone() as ArrayOfOdbcConditionItem; }
            else { oData.m_oOdbcConditionItems = null; }
            oData.m_bIsAutoRead = m_bIsAutoRead;
            oData.m_sAutoReadObjectID = m_sAutoReadObjectID;
            if (m_oExtractionItems != null) { oData.m_oExtractionItems = m_oExtractionItems.Clone() as ArrayOfExtractionItem; }
            else { oData.m_oExtractionItems = null; }

            // The copy is built through field writes only, so it raises no property notifications.
            return oData;
        }


        #endregion
    }
    #endregion
}
