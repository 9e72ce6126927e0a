/*
 * Builds a row value container with one empty-string slot per row item, so later code can index
 * Values by item position. A count of zero or less gives an empty list.
 */
namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
    /// <summary>
    /// 明細行1行分の項目値を格納するクラスです。ヘッダー項目値と同じ形をしています。
    /// </summary>
    public class RowValueItem : HeaderValues
    {
        /// <summary>
        /// 行項目数を指定し、インスタンス生成した値を返します。
        /// </summary>
        /// <param name="nRowItemsCount">行項目数</param>
        /// <returns>行項目値のインスタンス</returns>
        public static RowValueItem CreateRowValueItem(int nRowItemsCount)
        {
            RowValueItem oValues = new RowValueItem();
            for (int nCount = 0; nCount < nRowItemsCount; nCount++)
            {
                oValues.Values.Add(string.Empty);
            }
            return oValues;
        }
    }
}
