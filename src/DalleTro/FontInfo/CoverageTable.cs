/*
 * Reads a font coverage table from a stream into a flat list of glyph IDs and exposes that list
 * read-only. Format 1 lists glyph IDs one by one, and format 2 lists ranges that are expanded into
 * every ID from start to end inclusive. Any other format leaves the list empty.
 */
using System.Collections.Generic;

namespace DalleTro.FontInfo
{
	/// <summary>
	/// フォントのカバレッジテーブル(対象グリフIDの一覧)。
	/// </summary>
	internal class CoverageTable
	{
		/// <summary>
		/// グリフIDのリスト。
		/// </summary>
		private List<ushort> mGlyphIds;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public CoverageTable()
		{
			mGlyphIds = new List<ushort>();
		}

		/// <summary>
		/// グリフIDのリストを取得します。(読み取り専用)
		/// </summary>
		public IList<ushort> GlyphIds
		{
			get
			{
				// AsReadOnly wraps the live list, so callers see the results of later reads but
				// cannot modify the list.
				return mGlyphIds.AsReadOnly();
			}
		}

		/// <summary>
		/// 指定位置からカバレッジテーブルを読み込みます。
		/// </summary>
		/// <param name="reader">フォントデータの読み込み元。</param>
		/// <param name="offset">テーブルの開始位置。</param>
		public void Read(FontDataReader reader, long offset)
		{
			// Clears first, so a second Read replaces the list rather than appending to it.
			mGlyphIds.Clear();
			reader.BaseStream.Position = offset;
			ushort nFormat = reader.ReadUInt16();
			switch (nFormat)
			{
				case 1:
					//グリフIDの列挙形式
					ushort nGlyphCount = reader.ReadUInt16();
					for (int i = 0; i < nGlyphCount; i++)
					{
						ushort nGlyphId = reader.ReadUInt16();
						mGlyphIds.Add(nGlyphId);
					}
					break;
				case 2:
					//グリフIDの範囲形式
					ushort nRangeCount = reader.ReadUInt16();
					for (int i = 0; i < nRangeCount; i++)
					{
						ushort nStart = reader.ReadUInt16();
						ushort nEnd = reader.ReadUInt16();
						reader.ReadUInt16();	//開始カバレッジインデックス(未使用)
						// The counter is an int, so an end of 65535 cannot wrap it and loop
						// forever; for example, the range 10..12 adds 10, 11 and 12.
						for (int nGlyphId = nStart; nGlyphId <= nEnd; nGlyphId++)
						{
							mGlyphIds.Add((ushort)nGlyphId);
						}
					}
					break;
				default:
					break;
			}
		}
	}
}
