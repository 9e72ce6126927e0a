/*
 * Holds ID-keyed translations read from an XML language file and copies a matching translation
 * into a LocalizeString in place. Load builds the path folder\language\file and returns null when
 * that file is absent or cannot be deserialized. It still hands back the path it tried through the
 * out parameter. Localize is then called per string and leaves the default text when no ID
 * matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// ローカライズ文字列情報(言語ファイル)です。
	/// </summary>
	[Serializable]
	[XmlRoot("LocalizeStrings")]
	public class LocalizeStrings
	{
		/// <summary>
		/// 訳の一覧
		/// </summary>
		[XmlElement("LocalizeString")]
		public List<LocalizeString> Items { get; set; } = new List<LocalizeString>();

		/// <summary>
		/// 同じIDの訳があれば、ローカライズ文字列の値を訳に置き換えます。
		/// </summary>
		/// <param name="oString">ローカライズ文字列</param>
		/// <returns>訳が見つかったか</returns>
		public bool Localize(LocalizeString oString)
		{
			// A null string or one without an ID is never translated.
			if (oString == null || string.IsNullOrEmpty(oString.ID))
			{
				return false;
			}
			// With duplicate IDs the earliest item in list order wins.
			LocalizeString oItem = this.Items.FirstOrDefault(o => o.ID == oString.ID);
			if (oItem == null)
			{
				// 訳がなければ既定の文字列のまま
				return false;
			}
			// A later call with another file that lacks this ID keeps the text already written
			// here, not the original default.
			oString.Value = oItem.Value;
			return true;
		}

		/// <summary>
		/// 言語ファイル(フォルダ\言語名\ファイル名)を読み込みます。
		/// </summary>
		/// <param name="sFolder">フォルダ</param>
		/// <param name="sLanguageName">言語名(CultureInfo.Name 例:ja-JP)</param>
		/// <param name="sLanguageFile">言語ファイル名</param>
		/// <param name="sLocalizeStringFile">言語ファイルのパス</param>
		/// <returns>ローカライズ文字列情報。ファイルがない、または読めない場合はnull</returns>
		public static LocalizeStrings Load(string sFolder, string sLanguageName, string sLanguageFile, out string sLocalizeStringFile)
		{
			sLocalizeStringFile = Path.Combine(sFolder, sLanguageName, sLanguageFile);
			if (!System.IO.File.Exists(sLocalizeStringFile))
			{
				return null;
			}
			try
			{
				using (Stream oStream = new FileStream(sLocalizeStringFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return new XmlSerializer(typeof(LocalizeStrings)).Deserialize(oStream) as LocalizeStrings;
				}
			}
			catch (Exception)
			{
				// Malformed XML or an unreadable file gives null, the same as a missing file.
				return null;
			}
		}
	}
}
