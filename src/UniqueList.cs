/*
 * A List that offers AddItem, which appends only items not already present, and a ToString that
 * prints one item per line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELRIVIA.MLV5
{
    public class UniqueList<T> : List<T>
    {
       
        /// <summary>
        /// 重複のない配列
        /// </summary>
        public void AddItem(T oItem)
        {
            // Contains uses the type's default equality and scans the whole list; the inherited
            // Add and Insert do no such check.
            if (!Contains(oItem))
            {
                Add(oItem);
            }
        }

        /// <summary>
        /// Listの文字列表現を取得する
        /// </summary>
        /// <returns>Listの文字列表現</returns>
        public override string ToString()
        {
            //Listの文字列表示を構築する
            StringBuilder sb = new StringBuilder();
            int i = 1;
            int count = this.Count;
            foreach (T item in this)
            {
                //最後の末尾のみ改行を区切りとして追加しない
                if (i != count)
                {
                    // Example: items 1, 2, 3 give "1", newline, "2", newline, "3", with no newline
                    // after the last item; an empty list gives an empty string.
                    sb.AppendLine(item.ToString());
                }
                else
                {
                    sb.Append(item.ToString());
                }
                i++;
            }
            return sb.ToString();
        }
    }
}
