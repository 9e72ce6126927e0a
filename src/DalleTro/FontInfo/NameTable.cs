/*
 * Parses an OpenType 'name' table and answers name lookups from it. Read seeks to the table, reads
 * the format, record count and string storage offset, then reads each NameRecord in turn. The
 * lookup properties filter records by platform 3 and a name ID: 1 family, 2 subfamily, 3 unique
 * identifier, 4 full name. Single-name properties prefer the installed UI language. Plural ones
 * return every language found and are rebuilt on each call.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DalleTro.FontInfo
{
    internal class NameTable
    {
		/// <summary>
		/// Four-character tag that identifies this table in a font's table directory.
		/// </summary>
		public const string Tag = "name";

        private ushort mFormat;
        private List<NameRecord> mNameRecords;

        public NameTable()
        {
            mNameRecords = new List<NameRecord>();
        }

		public ushort Format
		{
			get { return mFormat; }
		}

        public IList<NameRecord> NameRecords
        {
            get { return mNameRecords; }
        }

        public string FamilyName
        {
            get 
			{ 
				string familyName = GetDefaultName(3, 1);
				return familyName;
			}
        }

        public IDictionary<CultureInfo, string> FamilyNames
        {
            get 
			{ 
				Dictionary<CultureInfo, string> familyNames = GetNames(3, 1);
				return familyNames;
			}
        }
        
        public string SubFamilyName
        {
            get 
			{ 
				string subFamilyName = GetDefaultName(3, 2);
				return subFamilyName;
			}
        }

        public IDictionary<CultureInfo, string> SubFamilyNames
        {
            get 
			{
				Dictionary<CultureInfo, string> subFamilyNames = GetNames(3, 2);
				return subFamilyNames;
			}
        }
        
        public string UniqueFontIdentifier
        {
            get
			{
				string uniqueFontIdentifier = GetDefaultName(3, 3);
				return uniqueFontIdentifier;
			}
        }
         
		public IDictionary<CultureInfo, string> UniqueFontIdentifiers
        {
            get
			{
				Dictionary<CultureInfo, string> uniqueFontIdentifiers = GetNames(3, 3);
				return uniqueFontIdentifiers;
			}
        }
       
        public string FullFamilyName
        {
            get
			{
				string fullFamilyName = GetDefaultName(3, 4);
				return fullFamilyName;
			}
        }

        public IDictionary<CultureInfo, string> FullFamilyNames
        {
            get
			{
				Dictionary<CultureInfo, string> fullFamilyNames = GetNames(3, 4);
				return fullFamilyNames;
			}
        }

		public void Read(FontDataReader fontDataReader, long offset)
        {
			// Cleared first, so calling Read again replaces the records instead of appending to
			// them.
			mNameRecords.Clear();
            fontDataReader.BaseStream.Position = offset;

            mFormat = fontDataReader.ReadUInt16();
            ushort nameCount = fontDataReader.ReadUInt16();
            // Counted from the start of the table, hence offset + stringOffset below.
            ushort stringOffset = fontDataReader.ReadUInt16();

            for (int i = 0; i < nameCount; i++)
            {
                NameRecord nameRecord = new NameRecord();
                nameRecord.Read(fontDataReader, offset + stringOffset);
                mNameRecords.Add(nameRecord);
            }
        }

        /// <summary>
        /// Remembers the first non-empty matching name as a fallback and stops at a record whose
        /// LanguageId equals the installed UI culture's LCID. With LCID 1041 and records for 1033
        /// then 1041, the 1041 name is returned. With only 1033 present, the 1033 name is returned.
        /// With no match, the result is an empty string.
        /// </summary>
        private string GetDefaultName(ushort platformId, ushort nameId)
        {
            int lcid = CultureInfo.InstalledUICulture.LCID;

            string otherName = string.Empty;
            string name = string.Empty;
            foreach (NameRecord record in mNameRecords)
            {
                if (record.PlatformId == platformId && record.NameId == nameId)
                {
                    if (string.IsNullOrEmpty(otherName))
                        otherName = record.Name;
                    if (record.LanguageId == lcid)
                    {
                        name = record.Name;
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(name))
                name = otherName;
            return name;
        }

        /// <summary>
        /// Keyed by the culture built from each LanguageId. When two matching records share a
        /// language, the later one overwrites the earlier.
        /// </summary>
        private Dictionary<CultureInfo, string> GetNames(ushort platformId, ushort nameId)
        {
            Dictionary<CultureInfo, string> names = new Dictionary<CultureInfo, string>();
            foreach (NameRecord record in mNameRecords)
            {
                if (record.PlatformId == platformId && record.NameId == nameId)
                {
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo(record.LanguageId);
                    names[cultureInfo] = record.Name;
                }
            }
            return names;
        }
    }
}
