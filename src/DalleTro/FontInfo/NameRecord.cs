/*
 * Reads one record of an OpenType 'name' table: platform, encoding, language and name IDs, then
 * the string's length and its offset into string storage. Read fetches the string and returns the
 * stream to where it was, so records can be read one after another.
 */
using System.Text;

namespace DalleTro.FontInfo
{
    internal class NameRecord
    {
        private ushort mPlatformId;
        private ushort mEncodingId;
        private ushort mLanguageId;
        private ushort mNameId;
        private string mName;

        /// <summary>
        /// Every property is read-only and set only by Read. Before Read runs, all IDs are zero and
        /// Name is null.
        /// </summary>
        public NameRecord()
        {
        }

        public ushort PlatformId
        {
            get { return mPlatformId; }
        }

        public ushort EncodingId
        {
            get { return mEncodingId; }
        }

        public ushort LanguageId
        {
            get { return mLanguageId; }
        }

        public ushort NameId
        {
            get { return mNameId; }
        }

        public string Name
        {
            get { return mName; }
        }

        public void Read(FontDataReader fontDataReader, long stringOffset)
        {
            mPlatformId = fontDataReader.ReadUInt16();
            mEncodingId = fontDataReader.ReadUInt16();
            mLanguageId = fontDataReader.ReadUInt16();
            mNameId = fontDataReader.ReadUInt16();

            ushort length = fontDataReader.ReadUInt16();
            ushort offset = fontDataReader.ReadUInt16();

            // Saved so the jump into string storage can be undone. The caller reads the next
            // record from this position.
            long saveOffset = fontDataReader.BaseStream.Position;
            // stringOffset is the absolute start of string storage, and the record's own offset is
            // counted from there.
            fontDataReader.BaseStream.Position = stringOffset + offset;
            Encoding encoding = Encoding.GetEncoding("unicodeFFFE");	//UTF-16BEを読む
            mName = fontDataReader.ReadString(length, encoding);
            fontDataReader.BaseStream.Position = saveOffset;
        }
    }
}
