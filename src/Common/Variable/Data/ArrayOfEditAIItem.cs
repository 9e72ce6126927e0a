/*
 * Keeps an ordered, serializable list of EditAIItem entries, deep-copies it, and renumbers every
 * variable the items hold so that all of them sit under one parent VariableNumber. Renumbering
 * makes two passes over the items. The first pass keeps each child number already carried by an
 * item's original variable. The second pass gives a new, unused child number to any AI setting,
 * fixed value or variable whose child is still 0. Both passes share one list of taken child
 * numbers, so one call never hands out the same child number twice.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
    using TELRIVIA.MLV5;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class ArrayOfEditAIItem : MLDataCollectionBase<EditAIItem>
    {
        /// <summary>
        /// Clones each item in order into a new collection. Null entries stay null, so the copy has
        /// the same count and positions as the source. An item whose Clone result is not an
        /// EditAIItem is also added as null, because of the `as` cast.
        /// </summary>
        public override object Clone()
        {
            ArrayOfEditAIItem arrayOfEditAIItem = new ArrayOfEditAIItem();

            foreach (EditAIItem item in this)
            {
                if (item == null)
                {
                    arrayOfEditAIItem.Add(null);
                    continue;
                }

                arrayOfEditAIItem.Add(item.Clone() as EditAIItem);
            }

            return arrayOfEditAIItem;
        }

        /// <summary>
        /// Returns false as soon as no free child number can be found in the range 1..int.MaxValue.
        /// Items renumbered before that point keep their new numbers. Otherwise it returns true
        /// once every item has been visited by both passes.
        /// </summary>
        public bool SetVariableNumber(VariableNumber oVariableNumber)
        {
            int newNumber;
            // Collects every child number assigned during this call. For example, if the first
            // pass keeps children 1 and 3, the list is [1, 3]; each later request in the second
            // pass must avoid both, and each new number is then appended.
            List<int> childNumbers = new List<int>();

            foreach (EditAIItem oItem in this)
            {
                // An AI setting that is bound to an original AI variable moves under the new
                // parent, but keeps that variable's child number. Its OriginalVariableNumber is
                // cleared.
                if (oItem.AISetting != null &&
                    oItem.OrgAIVariable != null)
                {
                    oItem.AISetting.OriginalVariableNumber = null;
                    // Each item gets its own Clone of oVariableNumber before its Child is set.
                    oItem.AISetting.Number = oVariableNumber.Clone() as VariableNumber;
                    oItem.AISetting.Number.Child = oItem.OrgAIVariable.Number.Child;

                    childNumbers.Add(oItem.AISetting.Number.Child);
                }

                switch (oItem.ValueType)
                {
                    // A fixed value is renumbered in this pass only when it has an original data
                    // variable to take its child number from. Otherwise it is left for the second
                    // pass.
                    case EnumAIValueType.Fixed:
                        if (oItem.OrgDataVariable != null)
                        {
                            oItem.Fix.OriginalVariableNumber = null;
                            oItem.Fix.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Fix.Number.Child = oItem.OrgDataVariable.Number.Child;

                            childNumbers.Add(oItem.Fix.Number.Child);
                        }
                        
            break;
                    case EnumAIValueType.Variable:
                        if (oItem.OrgDataVariable != null)
                        {
                            //변환상황
                            //Symbol 1 -> Variable 2 -> Joint 3
                            //Symbol 1 -> Joint 3 -> Variable 2
                            //상기 상황과 같은 경우 변경된 Object의 번호가 바뀌기 전에 원본 변경액션을 취하면 원본 번호가 다른 객체로 선점되는 경상 발생
                            //이를 방지하기 위해, 변경되는 Variable이 원래 바인딩 되어있던 Variable 과 동일한 번호일떄는
                            //원본 VariableNumber를 일단 대체하고 번호를 변경하다.

                            if (oItem.OrgDataVariable.Number.Equals(oItem.Variable.Number))
                            {
                                oItem.Variable.OriginalVariableNumber = oItem.OrgDataVariable.OriginalVariableNumber.Clone() as VariableNumber;
                            }
                            else
                            {
                                // When the numbers differ, the variable's current number is
                                // recorded as its original before the new parent number overwrites
                                // it below.
                                oItem.Variable.OriginalVariableNumber = oItem.Variable.Number.Clone() as VariableNumber;
                            }

                            oItem.Variable.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Variable.Number.Child = oItem.OrgDataVariable.Number.Child;

                            childNumbers.Add(oItem.Variable.Number.Child);
                        }
        break;
                }
            }

            // Second pass. It runs only after the first pass has finished, so that every kept
            // child number is already in childNumbers before any new one is chosen. A new number
            // chosen earlier could otherwise collide with a child copied later in the list.
            foreach (EditAIItem oItem in this)
            {
                if (oItem.AISetting != null &&
                    oItem.AISetting.Number.Child == 0)
                {
                    if (LibNumber<int>.GetNewNumber(childNumbers, out newNumber, 1, int.MaxValue) == false)
                        return false;

                    oItem.AISetting.Number = oVariableNumber.Clone() as VariableNumber;
                    oItem.AISetting.Number.Child = newNumber;

                    childNumbers.Add(newNumber);
                }

                switch (oItem.ValueType)
                {
                    case EnumAIValueType.Fixed:
                        // A Fixed item still at child 0 gets a new child number. Its
                        // OriginalVariableNumber is cleared, as in the first pass.
                        if (oItem.Fix.Number.Child == 0)
                        {
                            if (LibNumber<int>.GetNewNumber(childNumbers, out newNumber, 1, int.MaxValue) == false)
                                return false;

                            oItem.Fix.OriginalVariableNumber = null;
                            oItem.Fix.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Fix.Number.Child = newNumber;

                            childNumbers.Add(newNumber);
                        }
                        break;
                    case EnumAIValueType.Variable:
                        if (oItem.Variable.Number.Child == 0)
                        {
                            if (LibNumber<int>.GetNewNumber(childNumbers, out newNumber, 1, int.MaxValue) == false)
                                return false;

                            // Unlike the Fixed case, a Variable item records its previous number
                            // as OriginalVariableNumber before taking the new parent and child.
                            oItem.Variable.OriginalVariableNumber = oItem.Variable.Number.Clone() as VariableNumber;
                            oItem.Variable.Number = oVariableNumber.Clone() as VariableNumber;
                            oItem.Variable.Number.Child = newNumber;

                            childNumbers.Add(newNumber);
                        }
        break;
                }
            }

            return true;
        }
    }
}
