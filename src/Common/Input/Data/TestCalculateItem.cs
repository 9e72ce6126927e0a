/*
 * Holds one test-calculation entry: an input's object ID, name and input length, plus a Value
 * string that starts empty, all with change-notifying setters and a Clone.
 */
namespace TELRIVIA.MLV5.Common.Input.Data
{
    public class TestCalculateItem : MLDataBase
    {
        #region メンバ変数
        string m_sName;
        string m_sObjectID = string.Empty;
        string m_sValue;
        int m_nInputLength;
        #endregion
        #region コンストラクタ
        public TestCalculateItem(Input oInputItem)
        {
            // Copies from the given input at construction only, so later changes to that input are
            // not reflected; a null argument throws NullReferenceException here.
            m_sObjectID = oInputItem.ObjectID;
            m_sName = oInputItem.Name;
            m_sValue = string.Empty;
            m_nInputLength = oInputItem.InputLength;
        }
        /// <summary>
        /// Leaves Name and Value null and InputLength 0, with ObjectID at its empty-string default.
        /// </summary>
        public TestCalculateItem()
        { }
        #endregion
        #region プロパティ
        public string ObjectID
        {
            get { return m_sObjectID; }
            set
            {
                if (value != m_sObjectID)
                {
                    m_sObjectID = value;
                    this.NotifyPropertyChanged("ObjectID");
                }
            }
        }
        public string Name
        {
            get { return m_sName; }
            set
            {
                if (value != m_sName)
                {
                    m_sName = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }
        public string Value
        {
            get { return m_sValue; }
            set
            {
                // Null and empty count as different here, so changing null to an empty string
                // notifies.
                if (value != m_sValue)
                {
                    m_sValue = value;
                    this.NotifyPropertyChanged("Value");
                }
            }
        }
        public int InputLength
        {
            get { return m_nInputLength; }
            set
            {
                if (value != m_nInputLength)
                {
                    m_nInputLength = value;
                    this.NotifyPropertyChanged("InputLength");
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
            // Uses the property setters on a fresh instance, so the copy notifies for every value
            // that differs from the parameterless defaults.
            TestCalculateItem testCalculateItem = new TestCalculateItem()
            {
                Name = this.Name,
                ObjectID = this.ObjectID,
                Value = this.Value,
                InputLength = this.InputLength,
            };

            return testCalculateItem;
        }
        #endregion
    }
}
