/*
 * Reads an OpenType GSUB single-substitution subtable into a map from each covered glyph ID to its
 * replacement. The coverage table gives the input glyphs in order. Format 1 adds one delta to
 * each, format 2 pairs them with an explicit list, and any other format leaves the map empty.
 */
using System.Collections.Generic;

namespace DalleTro.FontInfo
{
    internal class SingleSubstitutionSubtable
    {
        private Dictionary<ushort, ushort> mSubstitutions;

        public SingleSubstitutionSubtable()
        {
            mSubstitutions = new Dictionary<ushort, ushort>();
        }

        public IDictionary<ushort, ushort> Substitutions
        {
            get { return mSubstitutions; }
        }

        public void Read(FontDataReader reader, long offset)
        {
            mSubstitutions.Clear();
            reader.BaseStream.Position = offset;
            ushort format = reader.ReadUInt16();
            ushort coverageOffset = reader.ReadUInt16();

            // Kept so that, after the coverage table is read at its own offset, the position can
            // be restored to just past these two fields.
            long saveOffset = reader.BaseStream.Position;

            CoverageTable coverageTable = new CoverageTable();
            coverageTable.Read(reader, offset + coverageOffset);
            IList<ushort> glyphIds = coverageTable.GlyphIds;

            reader.BaseStream.Position = saveOffset;
            switch (format)
            {
                case 1:     //Calculated Output
                    {
                        ushort deltaGlyphId = reader.ReadUInt16();
                        for (int i = 0; i < glyphIds.Count; i++)
                        {
                            // The sum is cast back to ushort, so it wraps modulo 65536. Glyph 10
                            // with delta 5 maps to 15; with delta 65535 it maps to 9.
                            mSubstitutions[glyphIds[i]] = (ushort)(glyphIds[i] + deltaGlyphId);
                        }
                    }
                    break;
                case 2:     //Individual Output
                    {
                        ushort substituteGlyphIdCount = reader.ReadUInt16();
                        // Stops at the shorter of the declared count and the coverage list, so
                        // extra entries on either side stay unmapped.
                        for (int i = 0; i < substituteGlyphIdCount && i < glyphIds.Count; i++)
                        {
                            ushort substituteGlyphId = reader.ReadUInt16();
                            mSubstitutions[glyphIds[i]] = substituteGlyphId;
                        }
                    }
                    break;
            }
        }
    }
}
