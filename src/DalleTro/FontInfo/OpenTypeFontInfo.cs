/*
 * Reads OpenType/TrueType font files and font collections (files that start with the ttcf tag). It
 * exposes the embedding permission bits, style flags, vertical substitution glyph maps and name
 * strings. GetInfo reads the collection header when present and builds one instance per font,
 * calling Read at that font's offset. Read keeps the OS/2 and name tables, and the GSUB table on
 * request, and throws NotSupportedException if OS/2 or name is missing. ExtractFont copies one
 * font into a separate stream, rewriting table offsets and optionally zeroing four bytes of the
 * post table. The instance getters decode the cached tables and depend on Read having succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;

namespace DalleTro.FontInfo
{
    #region フォント埋込使用許可レベル
    /// <summary>
    /// フォント埋込使用許可レベル
    /// </summary>
    [Flags]
    public enum FontEmbeddingLicensingTypes
    {
        /// <summary>
        /// インストール可
        /// </summary>
        Installable = 0x0000,

        /// <summary>
        /// 制限ライセンス
        /// </summary>
        RestrictedLicense = 0x0002,

        /// <summary>
        /// プレビューと印刷可
        /// </summary>
        PreviewPrint = 0x0004,

        /// <summary>
        /// 編集可能
        /// </summary>
        Editable = 0x0008,

        /// <summary>
        /// サブセット化禁止
        /// </summary>
        NoSubsetting = 0x0100,

        /// <summary>
        /// 埋め込みは、ビットマップのみ
        /// </summary>
        BitmapEnbeddingOnly = 0x0200
    }
    #endregion

    #region フォントの種類
    /// <summary>
    /// フォントの種類
    /// </summary>
    [Flags]
    public enum FontNatureTypes
    {
        /// <summary>
        /// 該当なし
        /// </summary>
        NoSelection = 0x0000,

        /// <summary>
        /// ITALIC
        /// </summary>
        Italic = 0x0001,

        /// <summary>
        /// UNDERSCORE
        /// </summary>
        Underscore = 0x0002,

        /// <summary>
        /// INVERSE
        /// </summary>
        /// <remarks>
        /// 文字の背景が黒
        /// </remarks>
        Negative = 0x0004,

        /// <summary>
        /// OUTLINED
        /// </summary>
        Outlined = 0x0008,

        /// <summary>
        /// 打ち消し線
        /// </summary>
        Strikeout = 0x0010,

        /// <summary>
        /// BOLD
        /// </summary>
        Bold = 0x0020,

        /// <summary>
        /// REGULAR
        /// </summary>
        Regular = 0x0040,

        /// <summary>
        /// USE_TYPO_METRICS
        /// </summary>
        /// <remarks>
        /// fsSelection の bit 7
        /// </remarks>
        UseTypoMetrics = 0x0080,

        /// <summary>
        /// WWS
        /// </summary>
        /// <remarks>
        /// The name and characteristics in the semantics using "WWS"
        /// </remarks>
        Wws = 0x0100,

        /// <summary>
        /// OBLIQUE
        /// </summary>
        Oblique = 0x0200
    }
    #endregion

    #region OpenType フォント情報クラス
    /// <summary>
    /// OpenType フォント情報クラス
    /// </summary>
    public class OpenTypeFontInfo
    {
        #region メンバー変数
        /// <summary>
        /// ファイルパス
        /// </summary>
        private string mFilePath;

        /// <summary>
        /// TTC内のインデックス
        /// </summary>
        private int mFontIndex;

        /// <summary>
        /// OS/2テーブル
        /// </summary>
        private Os2Table mOs2Table;

        /// <summary>
        /// GSUBテーブル
        /// </summary>
        private GsubTable mGsubTable;

        /// <summary>
        /// nameテーブル
        /// </summary>
        private NameTable mNameTable;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// メインコンストラクタ
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="fontIndex">TTC内のインデックス</param>
        public OpenTypeFontInfo(string filePath, int fontIndex)
        {
            // Only the location is stored here; the table fields stay null until Read fills them.
            // Read is called from GetInfo.
            mFilePath = filePath;
            mFontIndex = fontIndex;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ファイルパスを取得する
        /// </summary>
        public string FilePath
        {
            get { return mFilePath; }
        }

        /// <summary>
        /// TTC内のインデックスを取得する
        /// </summary>
        public int FontIndex
        {
            get { return mFontIndex; }
        }
        #endregion

        #region クラスメソッド
        /// <summary>
        /// OpenTypeフォント情報を取得します
        /// </summary>
        /// <param name="filePath">フォントファイルのパス</param>
        /// <param name="readOptionalData">オプショナルデータを読み込む設定</param>
        /// <returns>フォント情報の配列</returns>
        public static OpenTypeFontInfo[] GetInfo(string filePath, bool readOptionalData)
        {
            OpenTypeFontInfo[] ret;
            // A single read stream serves every font in a collection and is closed when this block
            // ends.
            using (Stream stream = File.OpenRead(filePath))
            {
                FontDataReader reader = new FontDataReader(stream);

                // A collection starts with the four ASCII bytes "ttcf". Any other start is treated
                // as a single font whose offset table begins at byte 0.
                string ttc = reader.ReadString(4, Encoding.ASCII);
                if (ttc == "ttcf")
                {
                    // The version fields are read only to move the position on to the font count.
                    reader.ReadUInt16();    //メジャーバージョン
                    reader.ReadUInt16();    //マイナーバージョン
                    uint numFonts = reader.ReadUInt32();    //フォント数
                    uint[] offsetTables = new uint[numFonts];
                    // All offsets are read before any font is parsed, because Read moves the
                    // stream position.
                    for (int i = 0; i < numFonts; i++)
                    {
                        offsetTables[i] = reader.ReadUInt32();
                    }

                    ret = new OpenTypeFontInfo[numFonts];
                    for (int i = 0; i < numFonts; i++)
                    {
                        // The loop index becomes FontIndex, which is the value ExtractFont needs
                        // to select the same font again.
                        OpenTypeFontInfo info = new OpenTypeFontInfo(filePath, i);
                        info.Read(stream, offsetTables[i], readOptionalData);
                        ret[i] = info;
                    }
                }
                else
                {
                    // A file that is not a collection gives a one-element array at index 0.
                    OpenTypeFontInfo info = new OpenTypeFontInfo(filePath, 0);
                    info.Read(stream, 0, readOptionalData);
                    ret = new OpenTypeFontInfo[] { info };
                }
            }

            return ret;
        }

        /// <summary>
        /// OpenTypeフォントを抽出します
        /// </summary>
        /// <param name="filePath">フォントファイルのパス</param>
        /// <param name="fontIndex">TTC内のインデックス</param>
        /// <param name="outputStream">出力ストリーム</param>
        /// <param name="proportionalPitchOnly">等ピッチを表すフラグを0クリアするかどうか</param>
        /// <remarks>
        /// 等ピッチフォントで、可変ピッチを表すフラグが含まれている場合、
        /// 該当する値を０クリアする、という処理をしています。
        /// </remarks>
        public static void ExtractFont(string filePath, int fontIndex, Stream outputStream, bool proportionalPitchOnly)
        {
            using (Stream inStream = File.OpenRead(filePath))
            {
                FontDataReader reader = new FontDataReader(inStream);

                string ttc = reader.ReadString(4, Encoding.ASCII);

                if (ttc == "ttcf")
                {
                    reader.ReadUInt16();    //メジャーバージョン
                    reader.ReadUInt16();    //マイナーバージョン
                    uint numFonts = reader.ReadUInt32();    //フォント数
                    uint[] offsetTables = new uint[numFonts];
                    for (int i = 0; i < numFonts; i++)
                    {
                        offsetTables[i] = reader.ReadUInt32();
                    }

                    // fontIndex must be below the font count, or indexing the array throws. For a
                    // single font it is ignored and copying starts at byte 0.
                    reader.BaseStream.Position = offsetTables[fontIndex];
                }
                else
                {
                    reader.BaseStream.Position = 0;
                }

                FontDataWriter writer = new FontDataWriter(outputStream);
                // The output is written from position 0 and seeked back later, so it must be
                // seekable.
                outputStream.Position = 0;

                // The offset table is copied as read, so the table count in the output matches the
                // source.
                OffsetTable offsetTable = new OffsetTable();
                offsetTable.Read(reader);
                offsetTable.Write(writer);

                // All table records are read before any data is copied, since copying moves the
                // input position.
                TableRecord[] records = new TableRecord[offsetTable.NumTables];
                for (int i = 0; i < offsetTable.NumTables; i++)
                {
                    records[i] = new TableRecord();
                    records[i].Read(reader);
                }

                // This remembers where the records start in the output, so they can be overwritten
                // once the new offsets are known.
                long tableOffset = outputStream.Position;
                for (int i = 0; i < offsetTable.NumTables; i++)
                {
                    // The records are written now only to reserve their space; they still carry
                    // the source offsets.
                    records[i].Write(writer);
                }

                byte[] buf = new byte[8192];
                for (int i = 0; i < offsetTable.NumTables; i++)
                {
                    // Tables are copied in record order, and each one starts at the current output
                    // position. That position is handed to ChangeOffset before the bytes are
                    // written.
                    inStream.Position = records[i].Offset;

                    records[i].ChangeOffset((uint)outputStream.Position);

                    long length = records[i].Length;
                    // The length is rounded up to a multiple of 4 so each table stays 4-byte
                    // aligned. A length of 6 gives (4 - 2) % 4 = 2, so 8 bytes are copied; a
                    // length of 8 adds 0. The padding bytes come from the source file, not from
                    // zeros.
                    length += (4 - (length % 4)) % 4;

                    // Only the post table is changed. In the OpenType post table, bytes 12 to 15
                    // hold isFixedPitch.
                    if (proportionalPitchOnly && records[i].Tag == "post")
                    {
                        // 先頭12バイトはそのまま出力
                        byte[] type_format = new byte[12];

                        // need is capped by the remaining length, so a post table shorter than 12
                        // bytes is just copied and the clearing step does nothing.
                        int need = (int)Math.Min(length, type_format.Length);
                        if (need > 0)
                        {
                            need = inStream.Read(type_format, 0, need);
                            outputStream.Write(type_format, 0, need);
                            length -= need;
                        }

                        // 続く4バイトを0クリア
                        byte[] type_format2 = new byte[4];

                        need = (int)Math.Min(length, type_format2.Length);
                        if (need > 0)
                        {
                            need = inStream.Read(type_format2, 0, need);
                            // The four bytes are read to advance the input, then zeroed, so the
                            // output gets zeros in their place while both streams stay in step.
                            Array.Clear(type_format2, 0, type_format2.Length);
                            outputStream.Write(type_format2, 0, need);
                            length -= need;
                        }
                    }

                    // The rest is copied in chunks of up to 8192 bytes. For example, 20000 bytes
                    // go as 8192, 8192 and 3616. The loop ends when length reaches 0, or when Read
                    // returns 0 at end of file.
                    int remain = (int)Math.Min(length, buf.Length);
                    while (remain > 0)
                    {
                        remain = inStream.Read(buf, 0, remain);
                        outputStream.Write(buf, 0, remain);
                        length -= remain;
                        remain = (int)Math.Min(length, buf.Length);
                    }
                }

                // Seek back and rewrite the records in the same order, each into its reserved
                // slot, now carrying the offsets passed to ChangeOffset.
                outputStream.Position = tableOffset;
                for (int i = 0; i < offsetTable.NumTables; i++)
                {
                    records[i].Write(writer);
                }
            }
        }
        #endregion

        #region インスタンスメソッド
        /// <summary>
        /// 内容を読み込む
        /// </summary>
        /// <param name="stream">ストリーム</param>
        /// <param name="offset">ストリーム内のフォント開始位置</param>
        /// <param name="readOptionalData">オプショナルデータを読み込む</param>
        private void Read(Stream stream, long offset, bool readOptionalData)
        {
            // The tables are cleared first, so a Read that throws leaves none from an earlier
            // call.
            mOs2Table = null;
            mGsubTable = null;
            mNameTable = null;

            FontDataReader reader = new FontDataReader(stream);

            // offset is where this font's offset table starts: 0 for a single font, or the
            // collection entry for a font in a collection.
            reader.BaseStream.Position = offset;

            OffsetTable offsetTable = new OffsetTable();
            offsetTable.Read(reader);

            TableRecord[] tableRecord = new TableRecord[offsetTable.NumTables];
            for (int index = 0; index < offsetTable.NumTables; index++)
            {
                tableRecord[index] = new TableRecord();
                tableRecord[index].Read(reader);
            }

            // Every record is visited, so the order of tables in the file does not matter. Tables
            // with tags other than these three are skipped, and each reader is given its record's
            // offset.
            foreach (TableRecord record in tableRecord)
            {
                switch (record.Tag)
                {
                    case "OS/2":
                        mOs2Table = new Os2Table();
                        mOs2Table.Read(reader, record.Offset);
                        break;
                    // GSUB is parsed only when optional data was requested; otherwise
                    // VirticalConvertList returns null.
                    case "GSUB":
                        if (readOptionalData)
                        {
                            mGsubTable = new GsubTable();
                            mGsubTable.Read(reader, record.Offset);
                        }
                        break;
                    case "name":
                        mNameTable = new NameTable();
                        mNameTable.Read(reader, record.Offset);
                        break;
                }
            }

            // OS/2 and name are required because the property getters read them without null
            // checks.
            if (mOs2Table == null || mNameTable == null)
            {
                //必要テーブルが無い
                throw new NotSupportedException();
            }

        }
        #endregion

        #region インスタンスプロパティ
        /// <summary>
        /// フォント埋込使用許可レベルを取得します
        /// </summary>
        public FontEmbeddingLicensingTypes EmbeddingLicensingType
        {
            get
            {
                // Each known bit of the OS/2 Type field sets the flag with the same value, and
                // other bits are dropped. For example, 0x0104 gives PreviewPrint | NoSubsetting,
                // and 0 stays Installable.
                ushort flg = mOs2Table.Type;

                FontEmbeddingLicensingTypes ret = FontEmbeddingLicensingTypes.Installable;

                if ((flg & 0x0002) == 0x0002)
                {
                    ret |= FontEmbeddingLicensingTypes.RestrictedLicense;
                }

                if ((flg & 0x0004) == 0x0004)
                {
                    ret |= FontEmbeddingLicensingTypes.PreviewPrint;
                }

                if ((flg & 0x0008) == 0x0008)
                {
                    ret |= FontEmbeddingLicensingTypes.Editable;
                }

                if ((flg & 0x0100) == 0x0100)
                {
                    ret |= FontEmbeddingLicensingTypes.NoSubsetting;
                }

                if ((flg & 0x0200) == 0x0200)
                {
                    ret |= FontEmbeddingLicensingTypes.BitmapEnbeddingOnly;
                }

                return ret;
            }
        }

        /// <summary>
        /// フォントの種類を取得します
        /// </summary>
        public FontNatureTypes Selection
        {
            get
            {
                // Bits 0 through 9 of the OS/2 Selection field each map to the flag with the same
                // value, and higher bits are ignored. For example, 0x0021 gives Italic | Bold.
                ushort flg = mOs2Table.Selection;

                FontNatureTypes ret = FontNatureTypes.NoSelection;

                if ((flg & 0x0001) == 0x0001)
                {
                    ret |= FontNatureTypes.Italic;
                }

                if ((flg & 0x0002) == 0x0002)
                {
                    ret |= FontNatureTypes.Underscore;
                }

                if ((flg & 0x0004) == 0x0004)
                {
                    ret |= FontNatureTypes.Negative;
                }

                if ((flg & 0x0008) == 0x0008)
                {
                    ret |= FontNatureTypes.Outlined;
                }

                if ((flg & 0x0010) == 0x0010)
                {
                    ret |= FontNatureTypes.Strikeout;
                }

                if ((flg & 0x0020) == 0x0020)
                {
                    ret |= FontNatureTypes.Bold;
                }

                if ((flg & 0x0040) == 0x0040)
                {
                    ret |= FontNatureTypes.Regular;
                }

                if ((flg & 0x0080) == 0x0080)
                {
                    ret |= FontNatureTypes.UseTypoMetrics;
                }

                if ((flg & 0x0100) == 0x0100)
                {
                    ret |= FontNatureTypes.Wws;
                }

                if ((flg & 0x0200) == 0x0200)
                {
                    ret |= FontNatureTypes.Oblique;
                }

                return ret;
            }
        }

        /// <summary>
        /// 縦組み代替グリフの変換可否を取得します
        /// </summary>
        public IDictionary<ushort, ushort> VirticalConvertList
        {
            get
            {
                IDictionary<ushort, ushort> ret;
                // null means GSUB was not read, while an empty dictionary means it was read but
                // produced no mappings.
                if (mGsubTable == null)
                {
                    ret = null;
                }
                else
                {
                    // A new dictionary is built on each read, so callers can change it without
                    // affecting the table.
                    ret = new Dictionary<ushort, ushort>();

                    //垂直方向用を取得
                    IDictionary<ushort, ushort> dic = mGsubTable.GetVirticalConvertList(false);

                    if (dic != null)
                    {
                        foreach (var item in dic.Keys)
                        {
                            ret[item] = dic[item];
                        }
                    }

                    //回転用の文字リストを取得
                    IDictionary<ushort, ushort> dic2 = mGsubTable.GetVirticalConvertList(true);

                    // The rotation list is merged second, so for a glyph found in both lists the
                    // rotation mapping overwrites the vertical one.
                    if (dic2 != null)
                    {
                        foreach (var item in dic2.Keys)
                        {
                            ret[item] = dic2[item];
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// フォントファミリ名を取得します
        /// </summary>
        public string FamilyName
        {
            // The name getters pass values straight through from the name table, which Read
            // guarantees is present.
            get { return mNameTable.FamilyName; }
        }

        /// <summary>
        /// フォントファミリ名の一覧を取得します
        /// </summary>
        public IDictionary<CultureInfo, string> FamilyNames
        {
            get { return mNameTable.FamilyNames; }
        }

        /// <summary>
        /// フォントサブファミリ名を取得します
        /// </summary>
        public string SubFamilyName
        {
            get { return mNameTable.SubFamilyName; }
        }

        /// <summary>
        /// フォントサブファミリ名の一覧を取得します
        /// </summary>
        public IDictionary<CultureInfo, string> SubFamilyNames
        {
            get { return mNameTable.SubFamilyNames; }
        }

        /// <summary>
        /// 一意のフォント識別子を取得します
        /// </summary>
        public string UniqueFontIdentifier
        {
            get { return mNameTable.UniqueFontIdentifier; }
        }

        /// <summary>
        /// 一意のフォント識別子の一覧を取得します
        /// </summary>
        public IDictionary<CultureInfo, string> UniqueFontIdentifiers
        {
            get { return mNameTable.UniqueFontIdentifiers; }
        }

        /// <summary>
        /// フルフォント名を取得します
        /// </summary>
        /// <remarks>
        /// たぶん、フォントファミリ名＋フォントサブファミリ名になってる。
        /// </remarks>
        public string FullFamilyName
        {
            get { return mNameTable.FullFamilyName; }
        }

        /// <summary>
        /// フルフォント名の一覧を取得します
        /// </summary>
        /// <remarks>
        /// たぶん、フォントファミリ名＋フォントサブファミリ名になってる。
        /// </remarks>
        public IDictionary<CultureInfo, string> FullFamilyNames
        {
            get { return mNameTable.FullFamilyNames; }
        }
        #endregion
    }
    #endregion
}
