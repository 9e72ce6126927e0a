/*
 * Reads one Lookup table of an OpenType GSUB table: its type and flag, the subtable offsets, and a
 * trailing mark filtering set value. Only single-substitution lookups (type 1) have their
 * subtables parsed into SingleSubstitutionSubtable objects; for other types the offsets are read
 * past and no subtables are kept.
 */
using System.Collections.Generic;

namespace DalleTro.FontInfo
{
    /// <summary>
    /// OpenTypeフォント GSUB LookupListTableクラス
    /// </summary>
    internal class LookupTable
    {
        /// <summary>
        /// Lookup
        /// </summary>
        public enum GsubLookupType : ushort
        {
            SingleSubstitution = 1,
        }

        #region フィールド

        private ushort mLookupType;
        private ushort mLookupFlag;
        private List<SingleSubstitutionSubtable> mSingleSubstitutionSubtables;
        private ushort mMarkFilteringSet;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LookupTable()
        {
            mSingleSubstitutionSubtables = new List<SingleSubstitutionSubtable>();
        }

        #endregion

        #region プロパティ

        public ushort LookupType
        {
            get { return mLookupType; }
        }

        public ushort LookupFlag
        {
            get { return mLookupFlag; }
        }

        public IList<SingleSubstitutionSubtable> SingleSubstitutionSubtables
        {
            get { return mSingleSubstitutionSubtables; }
        }

        public ushort MarkFilteringSet
        {
            get { return mMarkFilteringSet; }
        }

        #endregion

        /// <summary>
        /// データ読み込み処理
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="offset"></param>
        public void Read(FontDataReader reader, long offset)
        {
            long pos;
            int subOffset;
            SingleSubstitutionSubtable subTable;
            ushort i;
            ushort sub_table_count;

            // Cleared so that a repeated Read does not keep subtables from an earlier one.
            mSingleSubstitutionSubtables.Clear();

            reader.BaseStream.Position = offset;

            mLookupType = reader.ReadUInt16();
            mLookupFlag = reader.ReadUInt16();

            sub_table_count = reader.ReadUInt16();
            for (i = 0; i < sub_table_count; ++i)
            {
                // サブテーブルオフセット
                subOffset = reader.ReadUInt16();
                // The position after this offset entry is saved because the subtable read seeks
                // elsewhere. It is restored below so the next offset is read from the right place.
                pos = reader.BaseStream.Position;

                switch (mLookupType)
                {
                    case (ushort)GsubLookupType.SingleSubstitution:
                        subTable = new SingleSubstitutionSubtable();
                        // Subtable offsets are relative to the start of the lookup table; e.g. a
                        // lookup at 1000 with offset 8 reads its subtable at 1008.
                        subTable.Read(reader, offset + subOffset);
                        mSingleSubstitutionSubtables.Add(subTable);
                        break;
                }
                reader.BaseStream.Position = pos;
            }

            // Read right after the offset array, where the loop restored the position.
            mMarkFilteringSet = reader.ReadUInt16();
        }
    }
}
