namespace DalleTro.FontInfo
{
    /// <summary>
    /// OpenTypeフォント OS/2テーブルクラス
    /// </summary>
    internal class Os2Table
    {
        #region フィールド

        private ushort mType;
        private ushort mSelection;

        #endregion

        #region プロパティ

        /// <summary>
        /// フォント埋込使用許可フラグ(fsType)
        /// </summary>
        public ushort Type
        {
            get { return mType; }
        }

        /// <summary>
        /// フォントの種類フラグ(fsSelection)
        /// </summary>
        public ushort Selection
        {
            get { return mSelection; }
        }

        #endregion

        /// <summary>
        /// データ読み込み
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="offset">テーブルの開始位置</param>
        public void Read(FontDataReader reader, long offset)
        {
            reader.BaseStream.Position = offset;

            reader.ReadUInt16();    //version
            reader.ReadInt16();     //xAvgCharWidth
            reader.ReadUInt16();    //usWeightClass
            reader.ReadUInt16();    //usWidthClass
            mType = reader.ReadUInt16();

            // ySubscriptXSize から sFamilyClass までの 11 個の 16 ビット値(22バイト)、panose(10バイト)、
            // ulUnicodeRange1-4(16バイト)、achVendID(4バイト)の後、先頭から 62 バイト目が fsSelection。
            // どのバージョンのテーブルでも同じ位置にある。
            reader.BaseStream.Position = offset + 62;
            mSelection = reader.ReadUInt16();
        }
    }
}
