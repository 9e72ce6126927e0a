/*
 * Holds one check-table selection (where it is registered, a global file path, a table name and a
 * condition number) as a serializable MLDataBase object. Each setter calls NotifyPropertyChanged
 * only when the new value differs from the stored one. Clone builds a separate instance from the
 * current values.
 */
using TELRIVIA.MLV5.Common.CheckTable;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// チェックテーブル設定クラス
	/// </summary>
	[System.Serializable]
	public class CheckTableSettings : MLDataBase
	{
		#region フィールド
		/// <summary>
		/// 登録場所
		/// </summary>
		private EnumCheckTableReference m_eCheckTableReference;

		/// <summary>
		/// ファイルパス
		/// </summary>
		private string m_sGlobalCheckTableFile = string.Empty;

		/// <summary>
		/// チェックテーブル名称
		/// </summary>
		private string m_sCheckTableName = string.Empty;

		/// <summary>
		/// 条件
		/// </summary>
		private int m_nConditionNumber = 1;
		#endregion // フィールド

		#region プロパティ
		/// <summary>
		/// 登録場所を取得または設定する
		/// </summary>
		public EnumCheckTableReference CheckTableReference
		{
			get
			{
				return m_eCheckTableReference;
			}
			set
			{
				// This equality guard makes assigning an unchanged value silent: no field write
				// and no notification.
				if (value != m_eCheckTableReference)
				{
					m_eCheckTableReference = value;
					NotifyPropertyChanged("CheckTableReference");
				}
			}
		}

		/// <summary>
		/// グローバルチェックテーブルファイルを取得または設定する
		/// </summary>
		public string GlobalCheckTableFile
		{
			get
			{
				return m_sGlobalCheckTableFile;
			}
			set
			{
				if (value != m_sGlobalCheckTableFile)
				{
					m_sGlobalCheckTableFile = value;
					NotifyPropertyChanged("GlobalCheckTableFile");
					// A second notification also goes out under the name BindGlobalCheckTableFile,
					// so listeners for that name see the change even though this class declares no
					// property of that name.
					NotifyPropertyChanged("BindGlobalCheckTableFile");
				}
			}
		}

		/// <summary>
		/// チェックテーブル名称を取得または設定する
		/// </summary>
		public string CheckTableName
		{
			get
			{
				return m_sCheckTableName;
			}
			set
			{
				if (value != m_sCheckTableName)
				{
					m_sCheckTableName = value;
					NotifyPropertyChanged("CheckTableName");
				}
			}
		}

		/// <summary>
		/// 条件を取得または設定する
		/// </summary>
		public int ConditionNumber
		{
			get
			{
				return m_nConditionNumber;
			}
			set
			{
				if (value != m_nConditionNumber)
				{
					// ConditionNumber starts at 1, not 0, and any int is stored as given, with no
					// range check here.
					m_nConditionNumber = value;
					NotifyPropertyChanged("ConditionNumber");
				}
			}
		}
		#endregion // プロパティ

		#region メソッド
		/// <summary>
		/// IClonable.Clone()インターフェースの実装
		/// </summary>
		/// <returns>IClonableを実装した本クラスのオブジェクト</returns>
		public override object Clone()
		{
			// フィールドのクローンを作成する
			CheckTableSettings settings = new CheckTableSettings
			{
				CheckTableReference = this.CheckTableReference,
				GlobalCheckTableFile = this.GlobalCheckTableFile,
				CheckTableName = this.CheckTableName,
				ConditionNumber = ConditionNumber
			};
			// The new object starts from field defaults, so each initializer assignment notifies
			// only on the new instance and only where the copied value differs from that default.
			// Strings are immutable, so sharing their references keeps the copy independent.
			return settings;
		}
		#endregion // メソッド
	}
}
