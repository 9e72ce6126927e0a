/*
 * Pairs an object ID with a field name as a small change-notifying data item, with value-comparing
 * setters, a Clone and a static Create factory.
 */
namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// ODBC項目
	/// </summary>
	[System.Serializable()]
	public class OdbcField : MLDataBase
    {
        #region メンバ変数
        /// <summary>
        /// OdbcFieldのObjectID
        /// </summary>
        private string m_sObjectID;
        /// <summary>
        /// フィールド名
        /// </summary>
        private string m_sFieldName = string.Empty;
        #endregion
        #region プロパティ
        /// <summary>
        /// 有のOdbcField
        /// </summary>
        public string ObjectID
        {
            get { return m_sObjectID; }
            set
            {
                // Strings compare by value; only an actual change stores and notifies.
                if (value != m_sObjectID)
                {
                    m_sObjectID = value;
                    this.NotifyPropertyChanged("ObjectID");
                }
            }
        }
        /// <summary>
        /// 有のFieldName
        /// </summary>
        public string FieldName
        {
            get { return m_sFieldName; }
            set
            {
                if (value != m_sFieldName)
                {
                    m_sFieldName = value;
                    this.NotifyPropertyChanged("FieldName");
                }
            }
        }
        #endregion
        #region メソッド
        /// <summary>
        /// クローンを作成します。
        /// </summary>
        /// <returns>作成したクローン</returns>
        public override object Clone()
        {
            // Copies the two fields directly, bypassing the setters, so neither object raises a
            // change notification; strings are immutable, so sharing them is enough.
            OdbcField odbcField = new OdbcField();
            odbcField.m_sObjectID = m_sObjectID;
            odbcField.m_sFieldName = m_sFieldName;
            return odbcField;
        }
        /// <summary>
        /// ODBC項目を作成します。
        /// </summary>
        /// <param name="sObjectID">入力オブジェクトのオブジェクトID</param>
        /// <param name="sFieldName">列</param>
        /// <returns></returns>
        public static OdbcField Create(string sObjectID, string sFieldName)
        {
            // The initializer sets the private fields rather than the properties, so creation
            // raises no notifications; null arguments are stored as given, and a null field name
            // replaces the empty-string default.
            OdbcField odbcField = new OdbcField()
            {
                m_sObjectID = sObjectID,
                m_sFieldName = sFieldName,
            };

            return odbcField;
        }
        #endregion
    }
}
