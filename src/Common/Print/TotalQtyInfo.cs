namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 総印刷枚数の集計単位（レコードのまとまり）ごとの情報
    /// </summary>
    public class TotalQtyInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nRec">まとまりの最後の行番号</param>
        /// <param name="nTotaltQty">まとまりの総印刷枚数</param>
        public TotalQtyInfo(int nRec, int nTotaltQty)
        {
            this.Rec = nRec;
            this.TotaltQty = nTotaltQty;
        }

        /// <summary>
        /// まとまりの最後の行番号
        /// </summary>
        public int Rec { get; private set; }

        /// <summary>
        /// まとまりの総印刷枚数
        /// </summary>
        public int TotaltQty { get; private set; }
    }
}
