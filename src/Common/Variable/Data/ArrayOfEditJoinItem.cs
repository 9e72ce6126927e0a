/*
 * Keeps the join definitions of a variable, where each entry is a fixed value, a variable or a
 * character entry. Clone copies the items one by one and keeps null slots as null.
 * SetVariableNumber moves the entries onto a given variable ID in two passes. The first pass
 * renumbers each entry that has an OrgVariable, keeping that origin's child number and collecting
 * the child numbers in use. The second pass gives a fresh child number to each entry whose child
 * is still 0. The first pass must finish first, so that new numbers avoid every kept number.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 結合定義の配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfEditJoinItem : MLDataCollectionBase<EditJoinItem>
    {
        /// <summary>
        /// 内容をコピーしたインスタンスを返します。
        /// </summary>
        /// <returns>
        /// このインスタンスのコピー
        /// </returns>
        public override object Clone()
        {
            ArrayOfEditJoinItem oNewObject = new ArrayOfEditJoinItem();

            foreach (EditJoinItem item in this)
            {
                if (item == null)
                {
                    // Null slots are copied as null, so each entry keeps its index in the copy.
                    oNewObject.Add(null);
                }
                else
                {
                    oNewObject.Add(item.Clone() as EditJoinItem);
                }
            }

            return oNewObject;
        }

        /// <summary>
        /// 結合条件をコピーする
        /// </summary>
        /// <param name="oVariableNumber">変数ID</param>
        /// <returns>コピーが成功したかどうか</returns>
        public bool SetVariableNumber(VariableNumber oVariableNumber)
        {
            int nNewChildNumber;
            // Holds the child numbers already used in this list; new numbers are picked so they do
            // not collide with these.
            List<int> oNumbers = new List<int>();

            // First pass: only entries with an OrgVariable are changed. Each one gets the parent
            // from oVariableNumber and the child from OrgVariable.
            foreach (EditJoinItem oItem in this)
            {
                EnumJoinValueType eValueType = oItem.ValueType;

                switch (eValueType)
                {
                    case EnumJoinValueType.Fixed:
                        if (oItem.OrgVariable != null)
                        {
                            oItem.Fix.OriginalVariableNumber = null;
                            // Each entry gets its own clone of the given number, so setting Child
                            // does not change the caller's object or any other entry.
                            oItem.Fix.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Fix.Number.Child = oItem.OrgVariable.Number.Child;
                            oNumbers.Add(oItem.Fix.Number.Child);
                        }
                        break;
                    case EnumJoinValueType.Variable:
                        if (oItem.OrgVariable != null)
                        {
                            // 同一のものの場合は、元IDを指定しない。
                            if (oItem.OrgVariable.Number.Equals(oItem.Variable.Number))
                            {
                                oItem.Variable.OriginalVariableNumber = oItem.OrgVariable.OriginalVariableNumber.Clone() as VariableNumber;
                            }
                            else
                            {
                                oItem.Variable.OriginalVariableNumber = oItem.Variable.Number.Clone() as VariableNumber;
                            }
                            oItem.Variable.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Variable.Number.Child = oItem.OrgVariable.Number.Child;
                            oNumbers.Add(oItem.Variable.Number.Child);
                        }
                        break;
                    case EnumJoinValueType.Character:
                        if (oItem.OrgVariable != null)
                        {
                            oItem.Character.OriginalVariableNumber = null;
                            oItem.Character.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Character.Number.Child = oItem.OrgVariable.Number.Child;
                            oNumbers.Add(oItem.Character.Number.Child);
                        }
                        break;
                }
            }

            // Second pass: every entry whose child is 0 gets a new child, including entries the
            // first pass gave child 0. Entries with no OrgVariable and a nonzero child keep their
            // old number untouched.
            foreach (EditJoinItem oItem in this)
            {
                switch (oItem.ValueType)
                {
                    case EnumJoinValueType.Fixed:
                        if (oItem.Fix.Number.Child == 0)
                        {
                            // 子番号を新規採番する
                            if (!LibNumber<int>.GetNewNumber(oNumbers, out nNewChildNumber, 1, int.MaxValue, null))
                            {
                                return false;
                            }
                            oItem.Fix.OriginalVariableNumber = null;
                            oItem.Fix.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Fix.Number.Child = nNewChildNumber;
                            // The new number is recorded so that the next entry needing one gets a
                            // different value.
                            oNumbers.Add(nNewChildNumber);
                        }
                        break;
                    case EnumJoinValueType.Variable:
                        if (oItem.Variable.Number.Child == 0)
                        {
                            // 子番号を新規採番する
                            if (!LibNumber<int>.GetNewNumber(oNumbers, out nNewChildNumber, 1, int.MaxValue, null))
                            {
                                return false;
                            }
                            // A variable entry keeps its replaced number as its original ID, while
                            // fixed and character entries clear their original ID.
                            oItem.Variable.OriginalVariableNumber = oItem.Variable.Number.Clone() as VariableNumber;
                            oItem.Variable.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Variable.Number.Child = nNewChildNumber;
                            oNumbers.Add(nNewChildNumber);
                        }
                        break;
                    case EnumJoinValueType.Character:
                        if (oItem.Character.Number.Child == 0)
                        {
                            // 子番号を新規採番する
                            if (!LibNumber<int>.GetNewNumber(oNumbers, out nNewChildNumber, 1, int.MaxValue, null))
                            {
                                return false;
                            }
                            oItem.Character.OriginalVariableNumber = null;
                            oItem.Character.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Character.Number.Child = nNewChildNumber;
                            oNumbers.Add(nNewChildNumber);
                        }
                        break;
                }
            }

            return true;
        }
    }

}
