/*
 * Adapts the base expression evaluator to input items. An item's key is its ObjectID, its length
 * is InputLength, and names in the expression are resolved against the given list. Every value
 * lookup returns an empty or zero value, so an instance is for checking an expression against the
 * available items, not for evaluating real input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// 入力項目を参照する条件式
    /// </summary>
    public class MLConditionInput : MLCalculateBase
    {
        /// <summary>
        /// 参照できる入力項目
        /// </summary>
        private List<TELRIVIA.MLV5.Common.Input.Data.Input> m_oInputs;

        /// <summary>
        /// create
        /// </summary>
        /// <param name="eCompareType">演算のタイプ</param>
        /// <param name="sExpression">条件式</param>
        /// <param name="oInputs">参照できる入力項目</param>
        /// <param name="sCodePageName">コードページ名</param>
        public MLConditionInput(EnumCompareType eCompareType, string sExpression, List<TELRIVIA.MLV5.Common.Input.Data.Input> oInputs, string sCodePageName)
            : base(sCodePageName, true, eCompareType)
        {
            // The expression goes into a base class field after the base constructor has run.
            this.m_sExpression = sExpression;
            this.m_oInputs = oInputs;
        }

        protected override object GetKey(object oInput)
        {
            // The cast throws InvalidCastException if the object passed in is not an Input.
            return ((TELRIVIA.MLV5.Common.Input.Data.Input)oInput).ObjectID;
        }

        protected override string GetName(object oInput)
        {
            return ((TELRIVIA.MLV5.Common.Input.Data.Input)oInput).Name;
        }

        protected override int GetLength(object oInput)
        {
            return ((TELRIVIA.MLV5.Common.Input.Data.Input)oInput).InputLength;
        }

        protected override object GetItem(string sName)
        {
            // When several inputs share a name, the one with the smallest InputOrder is chosen. If
            // no input has the name, the result is null.
            return (from oItem in m_oInputs
                    where oItem.Name == sName
                    orderby oItem.InputOrder
                    select oItem).FirstOrDefault();
        }

        /// <summary>
        /// 条件式の解析だけに使うため入力値は持たず、空の入力として扱います。
        /// </summary>
        protected override string GetValue(object oKey, int nSPos, int nEPos, bool bIsNumeric)
        {
            return ConvertEmptyOrZero(string.Empty, bIsNumeric);
        }
    }
}
