/*
 * Holds the settings of one JAN/EAN item: a name, a localized name, an item type and a data
 * length, plus a variable name that is kept only in memory. The constructor and the
 * OnDeserializing hook both call Initialize, so fields missing from a binary stream start at the
 * same defaults as a new object. OnDeserialized then passes the restored item type to the enum
 * check. Clone builds a copy through the setters, and OutputParam writes the persisted settings as
 * tab-separated, quoted name and value lines.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>JanEan項目情報クラス</summary>
	[Serializable]
	public class JanEanItemInfo : MLDataBase
	{
	    #region フィールド

		private string				m_sItemName;                // 項目名
		/// <summary>
		/// Has a plain setter with no change notification, and Initialize never sets it, so a new
		/// object holds null here.
		/// </summary>
		private LocalizeString		m_oLocalizeItemName;        // ローカライズされた項目名
		private EnumJanEanItemType	m_eItemType;                // 項目タイプ
		private int					m_nLength;                  // データ長
		/// <summary>
		/// Skipped by binary serialization here and by XML through [XmlIgnore] on VariableName, so
		/// it never round-trips; after binary deserialization Initialize leaves it empty.
		/// </summary>
		[NonSerialized]
		private string				m_sVariableName;            // 変数名
        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public JanEanItemInfo()
        {
            Initialize();
        }
        #endregion

        #region プロパティ

		/// <summary>項目名</summary>
		public string ItemName
		{
			get     { return m_sItemName; }
			set     {
				// Notifies only on a real change, so assigning the current name is silent; the
				// other setters here follow the same rule.
				if (value != m_sItemName)
				{
					m_sItemName = value;
					NotifyPropertyChanged("ItemName");
				}
			}
		}
		/// <summary>ローカライズされた項目名（プロパティ用）</summary>
		public LocalizeString LocalizeItemName
		{
			get		{ return m_oLocalizeItemName; }
			set		{ m_oLocalizeItemName = value; }
		}
		/// <summary>項目タイプ</summary>
		public EnumJanEanItemType ItemType
		{
			get     { return m_eItemType; }
			set     {
				if (value != m_eItemType)
				{
					m_eItemType = value;
					NotifyPropertyChanged("ItemType");
				}
			}
		}
		/// <summary>データ長</summary>
		public int Length
		{
			get     { return m_nLength; }
			set     {
				if (value != m_nLength)
				{
					m_nLength = value;
					NotifyPropertyChanged("Length");
				}
			}
		}
		/// <summary>変数名</summary>
		[XmlIgnore]
		public string VariableName
		{
			get { return m_sVariableName; }
			set
			{
				if (value != m_sVariableName)
				{
					m_sVariableName = value;
					NotifyPropertyChanged("VariableName");
				}
			}
		}
        #endregion

        #region 継承メソッド

        /// <summary>デシリアライズ前に呼ばれる処理（Serializableを使用しない場合のデフォルト値設定処理）</summary>
        /// <param name="context">シリアライズデータの状態を格納する構造体</param>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            // Runs before the stream's values are written into the fields, so Initialize only
            // supplies defaults for members the stream lacks.
            Initialize();
        }
        /// <summary>デシリアライズ後に呼ばれる処理（Serializableを使用した場合の入力値検証処理）</summary>
        /// <param name="context">シリアライズデータの状態を格納する構造体</param>
        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // Runs after every field is restored, so the check sees the type read from the stream,
            // or Input when the stream had none.
            EnumValidation.DoValidateDefinedEnumValue(m_eItemType);
        }
        #endregion

        #region メソッド

		/// <summary>プロパティを初期化する</summary>
		protected void Initialize()
        {
            m_sItemName = String.Empty;
            // Input is the default item type for both new and deserialized objects.
            m_eItemType = EnumJanEanItemType.Input;
            m_nLength = 0;
			m_sVariableName = String.Empty;
        }
        /// <summary>
        /// クローンを作る
        /// </summary>
        /// <returns>
        /// ・戻り値 型：object
        ///		クローン
        ///      【返却引数】
        ///	</returns>
        public override object Clone()
        {
            // Goes through the public setters, so the new object raises a notification for each
            // value that differs from its defaults; LocalizeItemName is cloned rather than shared,
            // and null stays null.
            JanEanItemInfo oClone = new JanEanItemInfo
                                   {
                                       ItemName = ItemName,
                                       LocalizeItemName = LocalizeItemName == null ? null : LocalizeItemName.Clone(),
                                       ItemType = ItemType,
                                       Length = Length,
                                       VariableName = VariableName
                                   };
            return oClone;
        }
        /// <summary>JAN/EANのパラメータをファイル出力する(LMLファイル出力用)</summary>
        /// <param name="stream">出力ファイルストリーム</param>
        public void OutputParam(StreamWriter stream)
        {
            //---【（JAN/EANバーコード）項目名】---//
            stream.WriteLine("\"項目名\"\t\"{0}\"", ItemName);

            //---【（JAN/EANバーコード）項目名(ローカライズ用)】---//
            stream.WriteLine("\"項目名(ローカライズ用)\"\t\"{0}\"", LocalizeItemName);

            //---【（JAN/EANバーコード）項目タイプ】---//
            stream.WriteLine("\"項目タイプ\"\t\"{0}\"", ItemType);

            //---【（JAN/EANバーコード）データ長】---//
            stream.WriteLine("\"データ長\"\t\"{0}\"", Length);
        }
        #endregion
	}
}
