/*
 * Holds the offset table at the start of an sfnt (TrueType or OpenType) font file. It keeps the
 * version split into two 16-bit halves, the table count and three binary-search helper values.
 * Read fills the fields from a FontDataReader and Write emits them to a FontDataWriter in the same
 * order, so the two methods must stay mirrored.
 */
namespace DalleTro.FontInfo
{
	/// <summary>
	/// Summary description for OffsetTable.
	/// </summary>
	internal class OffsetTable
	{
		#region メンバー変数
		private ushort mMajorVersion;
		private ushort mMinorVersion;
		private ushort mNumTables;
		private ushort mSearchRange;
		private ushort mEntrySelector;
		private ushort mRangeShift;
		#endregion

		#region フォントのメジャーバージョン番号（プロパティ）
		public ushort SfntVersionMajor
		{
			get
			{
				return mMajorVersion;
			}
		}
		#endregion

		#region フォントのマイナーバージョン番号（プロパティ）
		public ushort SfntVersionMinor
		{
			get
			{
				return mMinorVersion;
			}
		}
		#endregion

		#region テーブルセクションに含まれるテーブルの数（プロパティ）
		public ushort NumTables
		{
			get
			{
				return mNumTables;
			}
		}
		#endregion

		#region テーブルセクションのサイズ(プロパティ)
		public ushort SearchRange
		{
			get
			{
				return mSearchRange;
			}
		}
		#endregion

		#region searchRange の値の 2 に対する底が整数になる値(プロパティ)
		public ushort EntrySelector
		{
			get
			{
				return mEntrySelector;
			}
		}
		#endregion

		#region テーブルセクションのサイズと searchRange とのの差の値（プロパティ）
		public ushort RangeShift
		{
			get
			{
				return mRangeShift;
			}
		}
		#endregion

		#region 読み込み処理
		public void Read(FontDataReader fontDataReader)
		{
			// Six consecutive unsigned 16-bit reads, 12 bytes in total, in the order the sfnt
			// header stores them.
			this.mMajorVersion = fontDataReader.ReadUInt16();
			this.mMinorVersion = fontDataReader.ReadUInt16();
			this.mNumTables = fontDataReader.ReadUInt16();
			this.mSearchRange = fontDataReader.ReadUInt16();
			this.mEntrySelector = fontDataReader.ReadUInt16();
			this.mRangeShift = fontDataReader.ReadUInt16();
		}
		#endregion

		#region 書込み処理
		public void Write(FontDataWriter fontDataWriter)
		{
			// The values are written back as they were read, not recomputed. Under the sfnt rules,
			// 10 tables give searchRange 8 × 16 = 128, entrySelector 3 and rangeShift 160 − 128 =
			// 32, so any change to mNumTables needs matching changes to the other three.
			fontDataWriter.Write(this.mMajorVersion);
			fontDataWriter.Write(this.mMinorVersion);
			fontDataWriter.Write(this.mNumTables);
			fontDataWriter.Write(this.mSearchRange);
			fontDataWriter.Write(this.mEntrySelector);
			fontDataWriter.Write(this.mRangeShift);
		}
		#endregion

		#region 構築及び消滅
		public OffsetTable()
		{
		}
		#endregion

	}
}
