/*
 * Holds one input entry: an object ID, its current input value and the maximum input length. Each
 * property setter raises a change notification through the base class, but only when the new value
 * differs from the stored one. The parameterised constructor fills the fields directly, so
 * building an item raises no notifications. Clone builds a separate item with the same three
 * values.
 */
namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// 入力データクラス
    /// </summary>
    public class InputValueItem : MLDataBase
    {
        /// <summary>
        /// オブジェクトIDを実際に保持
        /// </summary>
        private string m_sObjectID = string.Empty;

        /// <summary>
        /// 入力データを実際に保持
        /// </summary>
        private string m_sValue = string.Empty;

        /// <summary>
        /// 入力値の最大長を実際に保持
        /// </summary>
        private int m_nInputLength;

        /// <summary>
        /// オブジェクトIDを取得・設定します
        /// </summary>
        public string ObjectID
        {
            get { return m_sObjectID; }
            set 
            {
                // The inequality check means that assigning the current value again raises no
                // notification. This keeps change listeners from firing on no-op writes.
                if (value != m_sObjectID)
                {
                    // The field is updated before NotifyPropertyChanged runs, so any listener that
                    // reads ObjectID during the notification already sees the new value.
                    m_sObjectID = value;
                    NotifyPropertyChanged("ObjectID");
                }
            }
        }
        /// <summary>
        /// 入力データを取得・設定します
        /// </summary>
        public string Value
        {
            get { return m_sValue; }
            set 
            {
                if (value != m_sValue)
                {
                    m_sValue = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// 入力値の最大長を取得・設定します
        /// </summary>
        public int InputLength
        {
            get { return m_nInputLength; }
            set
            {
                if (value != m_nInputLength)
                {
                    m_nInputLength = value;
                    NotifyPropertyChanged("InputLength");
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InputValueItem()
            : base()
        {

        }

        /// <summary>
        /// 値を指定して初期化するコンストラクタ
        /// </summary>
        /// <param name="sObjectID">オブジェクトIDに代入される文字</param>
        /// <param name="sValue">基本情報 入力に代入される文字</param>
        /// <param name="nInputLength">入力値最大長に代入される値</param>
        public InputValueItem(string sObjectID, string sValue, int nInputLength)
            :this()
        {
            // The constructor writes the backing fields rather than the properties, so no change
            // notifications are raised while the object is being constructed.
            m_sObjectID = sObjectID;
            m_sValue = sValue;
            m_nInputLength = nInputLength;
        }

        /// <summary>
        /// クローンを作成する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy is made through the property setters of a fresh item, which compare each
            // value against the defaults. For example, Value "abc" raises a notification on the
            // new item, but an empty Value does not, because the default is already string.Empty.
            InputValueItem oItem = new InputValueItem()
            {
                ObjectID = this.ObjectID,
                Value = this.Value,
                InputLength = this.InputLength
            };

            return oItem;
        }
    }
}
