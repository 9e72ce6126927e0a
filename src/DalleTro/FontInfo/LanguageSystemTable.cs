/*
 * Holds one language-system record of a font: a default flag and a tag given at construction, plus
 * two UInt16 values and a list of feature indexes that Read fills from a FontDataReader at a given
 * offset. LookupOrder and ReqFeatureIndex read zero and FeatureIndexList is empty until Read has
 * run.
 */
using System;
using System.Collections.Generic;

namespace DalleTro.FontInfo
{
    internal class LanguageSystemTable
    {
        public LanguageSystemTable(bool isDefault, string tag)
        {
            this.mIsDefault = isDefault;
            this.mTag = tag;
            this.mFeatureIndexes = new List<UInt16>();
        }

        public bool IsDefault
        {
            get { return this.mIsDefault; }
        }
        public string Tag
        {
            get { return this.mTag; }
        }
        public UInt16 LookupOrder
        {
            get { return this.mLookupOrder; }
        }
        public UInt16 ReqFeatureIndex
        {
            get { return this.mReqFeatureIndex; }
        }
        public IList<UInt16> FeatureIndexList
        {
            get { return this.mFeatureIndexes; }
        }

        public void Read(FontDataReader reader, Int64 offset)
        {
            // Clearing first means a second Read replaces the list instead of appending to it.
            this.mFeatureIndexes.Clear();

            reader.BaseStream.Position = offset;

            this.mLookupOrder = reader.ReadUInt16();
            this.mReqFeatureIndex = reader.ReadUInt16();

            // The first UInt16 read here is the count, and that many indexes follow it. A count of
            // zero leaves the list empty.
            for (int i = reader.ReadUInt16(), count = 0; count < i; count++)
            {
                UInt16 index = reader.ReadUInt16();

                this.mFeatureIndexes.Add(index);
            }
        }

        bool mIsDefault;
        string mTag;
        UInt16 mLookupOrder;
        UInt16 mReqFeatureIndex;
        List<UInt16> mFeatureIndexes;
    }
}
