/*
 * Reads an OpenType GSUB table into flat lists of language systems, features and lookups, and
 * derives a glyph-to-glyph map for vertical writing from them. Read must be called first. It moves
 * the shared reader to absolute positions that it computes from offsets stored relative to parent
 * tables, with ReadRecords turning each count-prefixed record list into positions.
 * GetVirticalConvertList then follows language system, feature index, lookup index and
 * single-substitution subtable to collect replacements.
 */
using System.Collections.Generic;
using System.Text;

namespace DalleTro.FontInfo
{
    /// <summary>
    /// OpenTypeフォント GSUBテーブルクラス
    /// </summary>
    internal class GsubTable
    {
        #region フィールド

        /// <summary>
        /// mFeatureTables and mLookupTables are indexed by FeatureIndexList and LookupListIndexes,
        /// so their order must follow the file's record order.
        /// </summary>
        private List<LanguageSystemTable> mLanguageSystemTables;
        private List<FeatureTable> mFeatureTables;
        private List<LookupTable> mLookupTables;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GsubTable()
        {
            mLanguageSystemTables = new List<LanguageSystemTable>();
            mFeatureTables = new List<FeatureTable>();
            mLookupTables = new List<LookupTable>();
        }

        #endregion

        /// <summary>
        /// データ読み込み
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="offset">テーブルの開始位置</param>
        public void Read(FontDataReader reader, long offset)
        {
            // The lists are cleared so that reading again replaces the data instead of appending
            // to it.
            mLanguageSystemTables.Clear();
            mFeatureTables.Clear();
            mLookupTables.Clear();

            reader.BaseStream.Position = offset;

            // The version fields are read only to move past them.
            reader.ReadUInt16();    //majorVersion
            reader.ReadUInt16();    //minorVersion
            // 各リストのオフセットはGSUBテーブルの先頭から
            long scriptList = offset + reader.ReadUInt16();
            long featureList = offset + reader.ReadUInt16();
            long lookupList = offset + reader.ReadUInt16();

            //ScriptList: スクリプトごとに既定の言語システムと言語別の言語システム
            string[] scriptTags;
            // Script record offsets are relative to the start of the ScriptList.
            long[] scripts = ReadRecords(reader, scriptList, true, out scriptTags);
            for (int i = 0; i < scripts.Length; i++)
            {
                reader.BaseStream.Position = scripts[i];
                // defaultLangSys is relative to the start of the Script table, as are the language
                // system records that follow it.
                ushort defaultLangSys = reader.ReadUInt16();
                string[] langSysTags;
                // scripts[i] is passed as the base because these offsets count from the Script
                // table and not from the count's position.
                long[] langSyses = ReadRecords(reader, reader.BaseStream.Position, true, out langSysTags, scripts[i]);

                // オフセット0は既定の言語システムが無いことを表す
                if (defaultLangSys != 0)
                {
                    // A default language system carries its script's tag, since it has no language
                    // tag of its own.
                    LanguageSystemTable table = new LanguageSystemTable(true, scriptTags[i]);
                    table.Read(reader, scripts[i] + defaultLangSys);
                    mLanguageSystemTables.Add(table);
                }
                for (int j = 0; j < langSyses.Length; j++)
                {
                    LanguageSystemTable table = new LanguageSystemTable(false, langSysTags[j]);
                    table.Read(reader, langSyses[j]);
                    mLanguageSystemTables.Add(table);
                }
            }

            //FeatureList
            string[] featureTags;
            long[] features = ReadRecords(reader, featureList, true, out featureTags);
            for (int i = 0; i < features.Length; i++)
            {
                FeatureTable table = new FeatureTable(featureTags[i]);
                table.Read(reader, features[i]);
                mFeatureTables.Add(table);
            }

            //LookupList
            string[] lookupTags;
            // Lookup records have no tags, so lookupTags stays as null entries and is not used.
            long[] lookups = ReadRecords(reader, lookupList, false, out lookupTags);
            for (int i = 0; i < lookups.Length; i++)
            {
                LookupTable table = new LookupTable();
                table.Read(reader, lookups[i]);
                mLookupTables.Add(table);
            }
        }

        /// <summary>
        /// 縦書き用の代替グリフの一覧を取得します
        /// </summary>
        /// <param name="rotation">false: 縦書き(vert)、true: 縦書きと回転(vrt2)</param>
        /// <returns>グリフIDから代替グリフIDへの変換表(該当する機能が無い場合はnull)</returns>
        public IDictionary<ushort, ushort> GetVirticalConvertList(bool rotation)
        {
            string tag = rotation ? "vrt2" : "vert";
            Dictionary<ushort, ushort> ret = null;

            // 言語システムから参照される機能のうちタグが一致するものの単一置換を集める。
            // 読み込んだ順(スクリプトごとに既定の言語システムが先)で、先に見つかった変換を優先する。
            foreach (LanguageSystemTable langSys in mLanguageSystemTables)
            {
                foreach (ushort featureIndex in langSys.FeatureIndexList)
                {
                    // The index is used directly as a position in mFeatureTables.
                    if (mFeatureTables[featureIndex].Tag != tag)
                    {
                        continue;
                    }
                    // The map is created only once a matching feature is found, so null means no
                    // language system references the feature, while an empty map means the feature
                    // has no single substitutions.
                    if (ret == null)
                    {
                        ret = new Dictionary<ushort, ushort>();
                    }
                    foreach (ushort lookupIndex in mFeatureTables[featureIndex].LookupListIndexes)
                    {
                        foreach (SingleSubstitutionSubtable subtable in mLookupTables[lookupIndex].SingleSubstitutionSubtables)
                        {
                            foreach (KeyValuePair<ushort, ushort> pair in subtable.Substitutions)
                            {
                                // The first mapping found for a glyph is kept and later ones are
                                // ignored.
                                if (!ret.ContainsKey(pair.Key))
                                {
                                    ret[pair.Key] = pair.Value;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 件数に続くレコード(タグ付きなら4バイトのタグと16ビットのオフセット)を読み、各テーブルの位置を返す
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="offset">件数の位置</param>
        /// <param name="tagged">レコードにタグがあるか</param>
        /// <param name="tags">タグ</param>
        /// <param name="baseOffset">オフセットの基点(負ならリストの先頭 = offset)</param>
        private static long[] ReadRecords(FontDataReader reader, long offset, bool tagged, out string[] tags, long baseOffset = -1)
        {
            // Reads the count, then each record's optional 4-byte ASCII tag and 16-bit offset.
            // Example: the count at offset 100 with record offsets 8 and 20, and no base given,
            // yields positions 108 and 120.
            reader.BaseStream.Position = offset;
            if (baseOffset < 0)
            {
                baseOffset = offset;
            }
            ushort count = reader.ReadUInt16();
            tags = new string[count];
            long[] ret = new long[count];
            for (int i = 0; i < count; i++)
            {
                if (tagged)
                {
                    tags[i] = reader.ReadString(4, Encoding.ASCII);
                }
                ret[i] = baseOffset + reader.ReadUInt16();
            }
            return ret;
        }
    }
}
