/*
 * Reads one Feature table of an OpenType GSUB table: the FeatureParams value and the list of
 * indices into the LookupList. The caller supplies the tag, because the tag is not part of the
 * table read here.
 */
using System.Collections.Generic;

namespace DalleTro.FontInfo
{
    /// <summary>
    /// OpenTypeフォント GSUB FeatureTableクラス
    /// </summary>
    internal class FeatureTable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tag"></param>
        public FeatureTable(string tag)
        {
            mTag = tag;
            mLookupListIndexes = new List<ushort>();
        }

        #region フィールド

        private string mTag;
        private ushort mFeatureParams;
        private List<ushort> mLookupListIndexes;

        #endregion

        #region プロパティ

        public string Tag
        {
            get { return mTag; }
        }

        public ushort FeatureParams
        {
            get { return mFeatureParams; }
        }

        public List<ushort> LookupListIndexes
        {
            get { return mLookupListIndexes; }
        }

        #endregion

        /// <summary>
        /// データ読み込み
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="offset"></param>
        public void Read(FontDataReader reader, long offset)
        {
            ushort lookUpLListCount;
            ushort lookupListIndex;

            // Cleared first, so reading the same object twice does not append duplicate indices.
            mLookupListIndexes.Clear();

            // offset must be the table's absolute position in the stream; afterwards the reader is
            // left just after the last index.
            reader.BaseStream.Position = offset;

            mFeatureParams = reader.ReadUInt16();
            // Number of 16-bit indices that follow; a count of 0 leaves the list empty.
            lookUpLListCount = reader.ReadUInt16();

            for (int i = 0; i < lookUpLListCount; i++)
            {
                lookupListIndex = reader.ReadUInt16();
                mLookupListIndexes.Add(lookupListIndex);
            }
        }

    }
}
