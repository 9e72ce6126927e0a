/*
 * Holds the settings for a table reached through ODBC: data source, user name, password, table
 * name, SQL text, a quote string, an Excel flag and a collection of field definitions. Each
 * property stores and announces a value only when it differs from the current one. Clone copies
 * the scalar settings and clones the field collection on its own, keeping null as null.
 * Const.QuoteText names the quote strings.
 */
using System;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.Variable.Data;


namespace TELRIVIA.MLV5.Common.Table.Data
{
	/// <summary>
	/// 	ODBC設定情報クラス
	/// </summary>
	[Serializable]
	public class OdbcSettings : MLDataBase
	{
		#region フィールド変数
		/// <summary>
		/// Every string starts empty rather than null. The summaries below treat an empty user name
		/// or password as not given.
		/// </summary>
		private string				m_sDataSource		= string.Empty;
		private string				m_sUserName			= string.Empty;
		private string				m_sPassword			= string.Empty;
		private string				m_sTableName		= string.Empty;
		private string				m_sSqlCommand		= string.Empty;
		private string				m_sQuoteText		= string.Empty;
		private bool				m_bIsExcel			= false;
		private ArrayOfOdbcFieldItem m_oOdbcFields = new ArrayOfOdbcFieldItem();
		#endregion フィールド変数

		#region プロパティ
		/// <summary>
		/// ODBC接続時で設定されたデータソース
		/// </summary>
		public string DataSource
		{
			get { return m_sDataSource; }
			set 
			{
				if (value != m_sDataSource)
				{
					m_sDataSource = value;
					NotifyPropertyChanged("DataSource");
				}
			}
		}

		/// <summary>
		/// ODBCアクセスの際のユーザー名。指定しない場合は空文字。
		/// </summary>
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

		/// <summary>
		/// ODBCアクセスの際のパスワード。指定しない場合は空文字。
		/// </summary>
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

		/// <summary>
		/// 参照しているテーブル名
		/// </summary>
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

		/// <summary>
		/// 設定されているSQL
		/// </summary>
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

		/// <summary>
		/// 囲まれている文字
		/// </summary>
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

		/// <summary>
		/// ODBCのFIELD設定
		/// </summary>
		public ArrayOfOdbcFieldItem OdbcFields
		{
			get { return m_oOdbcFields; }
			set { 
				// Both sides are cast to object, so this is a reference comparison whatever
				// equality the collection type defines. Assigning a different collection with
				// identical fields still raises OdbcFields.
				if ((object)value != (object)m_oOdbcFields)
				{
					m_oOdbcFields = value;
					NotifyPropertyChanged("OdbcFields");
				}
			}
		}

		/// <summary>	
		/// EXCELファイル
		/// </summary>
		public bool IsExcel
		{
			get { return m_bIsExcel; }
			set 
			{ 
				if(value != m_bIsExcel)
				{
					m_bIsExcel = value;
					NotifyPropertyChanged("IsExcel");
				}
			}
		}
		#endregion プロパティ

		#region クローン
		/// <summary>
		/// 	ODBC設定情報クラスのクローンを返却します。
		/// </summary>
		/// <returns>
		/// 	クローン。
		/// </returns>
		public override object Clone()
		{
			OdbcSettings clone = new OdbcSettings
			{
				DataSource		= this.DataSource,
				IsExcel			= this.IsExcel,
				Password		= this.Password,
				SqlCommand		= this.SqlCommand,
				QuoteText		= this.QuoteText,
				TableName		= this.TableName,
				UserName		= this.UserName
			};
			// The setter accepts null, so null is carried over as null. The clone result is cast
			// with as, so a Clone returning another type would also leave null.
			if (this.OdbcFields != null)
			{
				clone.OdbcFields = this.OdbcFields.Clone() as ArrayOfOdbcFieldItem;
			}
			else
			{
				clone.OdbcFields = null;
			}
			return clone;
		}
		#endregion クローン

		/// <summary>
		/// The quote strings offered for QuoteText: a double quote and an opening square bracket.
		/// </summary>
		public static class Const
		{
			public struct QuoteText
			{
				[NonSerialized]
				public const string DoubleQuotes = "\"";
				[NonSerialized]
				public const string Bracket		 = "[";
			}
		}
	}
}
