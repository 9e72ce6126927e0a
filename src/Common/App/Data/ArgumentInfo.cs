/*
 * Holds one argument for a batch file run by a command: its text, a localized form, and whether it
 * may be left out. Content and Optional raise NotifyPropertyChanged only when the value actually
 * changes. LocalizeContent is stored without any notification. Initialize resets the text to empty
 * and Optional to false; it runs from the constructor and also before deserialization fills the
 * fields. Clone copies the fields, and OutputParam writes the three values as tab-separated quoted
 * pairs.
 */
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// コマンドで実行するバッチファイルの引数情報を表します。
	/// </summary>
	[Serializable]
	public class ArgumentInfo
		: MLDataBase
	{
		#region メンバ変数

		/// <summary>
		/// 引数の値を示す文字列。
		/// </summary>
		private string m_sContent;

		/// <summary>
		/// 引数の値を示すローカライズ文字列。
		/// </summary>
		private LocalizeString m_oLocalizeContent;

		/// <summary>
		/// 引数の省略の可否を表す値。
		/// </summary>
		private bool m_bOptional;

		#endregion

		#region パブリックプロパティ

		/// <summary>
		/// 引数に設定する値を示す文字列を取得、設定します。
		/// </summary>
		public string Content
		{
			get
			{
				return m_sContent;
			}

			set
			{
				if (value != m_sContent)
				{
					m_sContent = value;

					NotifyPropertyChanged("Content");
				}
			}
		}

		/// <summary>
		/// 引数に設定する値を示すローカライズ文字列を取得、設定します。
		/// </summary>
		public LocalizeString LocalizeContent
		{
			get
			{
				return m_oLocalizeContent;
			}

			set
			{
				m_oLocalizeContent = value;
			}
		}

		/// <summary>
		/// 引数の省略の可否を表す値を取得、設定します。
		/// </summary>
		public bool Optional
		{
			get
			{
				return m_bOptional;
			}

			set
			{
				if (value != m_bOptional)
				{
					m_bOptional = value;

					NotifyPropertyChanged("Optional");
				}
			}
		}

		#endregion

		/// <summary>
		/// Runs before the serializer restores the stored fields, so any field the stream does not
		/// supply keeps the value set by Initialize. m_oLocalizeContent is not reset here.
		/// </summary>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			this.Initialize();
		}

		#region プロテクテッド メソッド

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		protected void Initialize()
		{
			m_sContent = string.Empty;

			m_bOptional = false;
		}

		#endregion

		#region パブリック メソッド

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public ArgumentInfo()
		{
			Initialize();
		}

        public override object Clone()
        {
            // The initializer writes the private fields directly, so building the clone raises no
            // change notifications. LocalizeContent is cloned rather than shared, and a null value
            // stays null.
            ArgumentInfo oClone = new ArgumentInfo
            {
                m_sContent = this.m_sContent,
                m_bOptional = this.m_bOptional,
                m_oLocalizeContent = this.m_oLocalizeContent == null ? null : this.m_oLocalizeContent.Clone(),
            };
            return oClone;
        }

        public void OutputParam(StreamWriter stream)
        {
            stream.WriteLine("\"コンテンツ(表示用)\"\t\"{0}\"", this.Content);
            // LocalizeContent is converted by the format call, so a null value prints as an empty
            // pair of quotes.
            stream.WriteLine("\"コンテンツ(表示用)(ローカライズ用)\"\t\"{0}\"", this.LocalizeContent);
            stream.WriteLine("\"省略可否\"\t\"{0}\"", this.Optional);
        }
		#endregion


    }
}
