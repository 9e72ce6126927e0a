/*
 * Holds one table-directory record of a font file: a four-character ASCII tag, a checksum, an
 * offset and a length. Read and Write handle the fields in the same order, each number as an
 * unsigned 32-bit value, so a written record keeps the layout it was read in.
 */
using System;
using System.Text;

namespace DalleTro.FontInfo
{
    internal class TableRecord
    {
        private String mTag;
        private UInt32 mCheckSum;
        private UInt32 mOffset;
        private UInt32 mLength;

        public String Tag
        {
            get { return mTag; }
        }

        public UInt32 CheckSum
        {
            get { return mCheckSum; }
        }

        public UInt32 Offset
        {
            get { return mOffset; }
        }

        public UInt32 Length
        {
            get { return mLength; }
        }

        /// <summary>
        /// Only the offset can be changed after Read; the other fields are set only by Read.
        /// </summary>
        public void ChangeOffset(uint offset)
        {
            mOffset = offset;
        }

        public void Read(FontDataReader fontDataReader)
        {
            mTag = fontDataReader.ReadString(4, Encoding.ASCII);
            mCheckSum = fontDataReader.ReadUInt32();
            mOffset = fontDataReader.ReadUInt32();
            mLength = fontDataReader.ReadUInt32();
        }

        public void Write(FontDataWriter fontDataWriter)
        {
            fontDataWriter.Write(mTag, Encoding.ASCII);
            fontDataWriter.Write(mCheckSum);
            fontDataWriter.Write(mOffset);
            fontDataWriter.Write(mLength);
        }
    }
}
