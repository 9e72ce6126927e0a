/*
 * Collection of input values that deep-copies element by element and finds an item by its object
 * ID.
 */
using System.Linq;

namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// 入力値コレクション
    /// </summary>
    public class ArrayOfInputValueItem : MLDataCollectionBase<InputValueItem>
    {
        #region パブリックメソッド

        /// <summary>
        /// オブジェクト複製
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfInputValueItem oInputValueItems = new ArrayOfInputValueItem();
            foreach (InputValueItem oEach in this)
            {
                // The direct cast throws if an element's Clone returns some other type.
                oInputValueItems.Add((InputValueItem)oEach.Clone());
            }
            return oInputValueItems;
        }

        /// <summary>
        /// オブジェクトＩＤがパラメータと等しい物を取得する
        /// </summary>
        /// <param name="sObjectID">オブジェクトＩＤ</param>
        /// <returns>論理オブジェクト</returns>
        public InputValueItem GetItem(string sObjectID)
        {
            // Uses an ordinal string match. Only the first of duplicate IDs is returned, and null
            // when nothing matches.
            return this.Where(oItem => oItem.ObjectID == sObjectID).FirstOrDefault();
        }

        #endregion
    }
}
