/*
 * Holds the page number, line number, print quantity and sort-cut flag read from one header line
 * of print input data.
 */
namespace TELRIVIA.MLV5.Common.Print
{
    public class PrintInputFileHead
    {
        private int m_nPageNum;
        private int m_nLineNum;
        private int m_nPrintQty;
        private bool m_bSortCut;

        public PrintInputFileHead(string[] sFieldData) {
            // Each field is found by its index constant. int.Parse and bool.Parse throw
            // FormatException for bad text, and bool.Parse accepts True or False in any letter
            // case. An array too short for an index throws IndexOutOfRangeException.
            this.m_nPageNum = int.Parse(sFieldData[StaticConst.PrintInputData.HeaderItemIndex.PageNum]);
            this.m_nLineNum = int.Parse(sFieldData[StaticConst.PrintInputData.HeaderItemIndex.LineNum]);
            this.m_nPrintQty = int.Parse(sFieldData[StaticConst.PrintInputData.HeaderItemIndex.PrintQty]);
            this.m_bSortCut = bool.Parse(sFieldData[StaticConst.PrintInputData.HeaderItemIndex.SortCut]);
        }
        public int PageNum
        {
            get { return this.m_nPageNum; }
            set { this.m_nPageNum = value; }
        }

        public int LineNum
        {
            get { return this.m_nLineNum; }
            set { this.m_nLineNum = value; }
        }

        public int PrintQty
        {
            get { return this.m_nPrintQty; }
            set { this.m_nPrintQty = value; }
        }

        public bool SortCut
        {
            get { return this.m_bSortCut; }
            set { this.m_bSortCut = value; }
        }

    }

}
