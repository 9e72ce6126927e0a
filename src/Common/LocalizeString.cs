using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// ローカライズ文字列です。IDでローカライズ文字列情報(LocalizeStrings)の訳を引き、Valueを置き換えます。
	/// </summary>
	/// <remarks>XML: &lt;要素名 ID="識別子"&gt;既定の文字列&lt;/要素名&gt;</remarks>
	[Serializable]
	public class LocalizeString
	{
		/// <summary>
		/// 識別子
		/// </summary>
		[XmlAttribute]
		public string ID { get; set; }

		/// <summary>
		/// 文字列(ローカライズ前は既定の文字列)
		/// </summary>
		[XmlText]
		public string Value { get; set; }

		/// <summary>
		/// 複製を返します。
		/// </summary>
		public LocalizeString Clone()
		{
			return new LocalizeString { ID = this.ID, Value = this.Value };
		}

		/// <summary>
		/// 文字列を返します。
		/// </summary>
		public override string ToString()
		{
			return this.Value;
		}
	}
}
