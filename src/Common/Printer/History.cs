using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class History (プリンタ一覧・プリンタ情報・フォント一覧・シンボル一覧の変更履歴)
	/// </summary>
	[Serializable()]
	public class History
	{
		private LocalizeString m_lsTitle;
		private LocalizeString m_lsPerson;
		private LocalizeString m_lsComment;

		/// <summary>
		/// Constructor
		/// </summary>
		public History()
		{
			Initialize();
		}

		/// <summary>
		/// Initialize process at OnDeserializing method
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		protected void Initialize()
		{
			m_lsTitle = null;
			m_lsPerson = null;
			m_lsComment = null;
		}

		/// <summary>
		/// プロパティ:Title を取得または設定する
		/// </summary>
		public LocalizeString Title
		{
			get { return m_lsTitle; }
			set { m_lsTitle = value; }
		}

		/// <summary>
		/// プロパティ:Person を取得または設定する
		/// </summary>
		public LocalizeString Person
		{
			get { return m_lsPerson; }
			set { m_lsPerson = value; }
		}

		/// <summary>
		/// プロパティ:Comment を取得または設定する
		/// </summary>
		public LocalizeString Comment
		{
			get { return m_lsComment; }
			set { m_lsComment = value; }
		}

		/// <summary>
		/// ParameterText
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string ParameterText
		{
			get
			{
				// "タイトル","担当者","コメント" をカンマで区切る(null は空文字)
				return string.Format("{0},{1},{2}", m_lsTitle, m_lsPerson, m_lsComment);
			}
		}
	}
}
