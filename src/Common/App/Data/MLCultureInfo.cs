/*
 * Stores a culture name, a language code and a code page name as plain strings and builds
 * CultureInfo objects from the first two on demand. The constructor and the OnDeserializing hook
 * both call Initialize, so every string starts empty rather than null. Clone copies the three
 * strings, and OutputParam writes them as tab-separated quoted lines.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>MLCultureInfoクラス</summary>
	[Serializable]
	public class MLCultureInfo : MLDataBase
	{
		#region フィールド

		/// <summary>
		/// None of the three setters raises a change notification; values are stored as given,
		/// including null.
		/// </summary>
		private string m_sCultureName;
		private string m_sLanguageName;
		private string m_sCodePageName;

		#endregion

		#region プロパティ

		/// <summary>カルチャ名称</summary>
		public string CultureName
		{
			get { return m_sCultureName; }
			set { m_sCultureName = value; }
		}
		/// <summary>言語名称(コード)</summary>
		public string LanguageName
		{
			get { return m_sLanguageName; }
			set { m_sLanguageName = value; }
		}
		/// <summary>ページコード名称(VariableFileに使用)</summary>
		public string CodePageName
		{
			get { return m_sCodePageName; }
			set { m_sCodePageName = value; }
		}
		/// <summary>カルチャ</summary>
		[XmlIgnore]
		public CultureInfo Culture
		{
			// A new CultureInfo is created on every read; an empty CultureName gives the invariant
			// culture, and a name CultureInfo does not recognize throws CultureNotFoundException.
			get { return new CultureInfo(CultureName); }
		}
		/// <summary>UI用カルチャ</summary>
		[XmlIgnore]
		public CultureInfo UICulture
		{
			// Same pattern as Culture but built from LanguageName, so the UI culture can differ
			// from the formatting culture.
			get { return new CultureInfo(LanguageName); }
		}
        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public MLCultureInfo()
        {
            Initialize();
        }
        #endregion

        #region メソッド

		/// <summary>クローンを作る</summary>
		/// <returns>クローンオブジェクト</returns>
		public override object Clone()
		{
			MLCultureInfo oClone = new MLCultureInfo
                                  {
                                      CultureName = CultureName,
                                      LanguageName = LanguageName,
                                      CodePageName = CodePageName
                                  };
		    return oClone;
		}
		/// <summary>初期化を行う</summary>
		protected void Initialize()
		{
			m_sCultureName = string.Empty;
			m_sLanguageName = string.Empty;
			m_sCodePageName = string.Empty;
		}
		/// <summary>デシリアライズ前に呼ばれる処理</summary>
		/// <param name="context">シリアライズデータの状態を格納する構造体</param>
		[System.Runtime.Serialization.OnDeserializing()]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Runs before field values are restored, giving members missing from the stream empty
			// strings instead of null.
			Initialize();
		}
		/// <summary>プリンタセットアップパラメータファイル出力</summary>
		/// <param name="stream">出力先FileStream</param>
		public void OutputParam(StreamWriter stream)
		{
		    //---【カルチャ名】---//
			stream.WriteLine("\"カルチャ名\"\t\"{0}\"", CultureName);

			//---【言語コード】---//
			stream.WriteLine("\"言語コード\"\t\"{0}\"", LanguageName);

			//---【コードページ名】---//
			stream.WriteLine("\"コードページ名\"\t\"{0}\"", CodePageName);
		}
		#endregion

	}
}
