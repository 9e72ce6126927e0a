/*
 * A serializable condition that holds a compare type, a text expression and the parsed operator
 * list, and raises property-change notifications. CreateOperators builds an MLConditionInput or
 * MLConditionVariable from the expression and stores its operators, or null on failure.
 * CreateExpression rebuilds the expression text from the operators, rewriting variable tokens with
 * names from the inputs or variables passed in. Input lists are matched on ObjectID and variable
 * lists on Number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class ConditionSettings : MLDataBase
    {        
        string m_sExpression = string.Empty;
        /// <summary>
        /// Starts as an empty list, but it becomes null after a failed CreateOperators.
        /// </summary>
        ArrayOfMLCalculateOperator m_oOperators = new ArrayOfMLCalculateOperator();
        EnumCompareType m_eCompareType;
        public EnumCompareType CompareType
        {
            get { return this.m_eCompareType; }
            set
            {
                // Each setter notifies only when the value actually changes.
                if (value != this.m_eCompareType)
                {
                    this.m_eCompareType = value;
                    base.NotifyPropertyChanged("CompareType");
                }
            }
        }
        public string Expression
        {
            get { return this.m_sExpression; }
            set
            {
                if (value != this.m_sExpression)
                {
                    this.m_sExpression = value;
                    base.NotifyPropertyChanged("Expression");
                }
            }
        }
        public ArrayOfMLCalculateOperator Operators
        {
            get { return this.m_oOperators; }
            set
            {
                // The collection is compared by reference. Assigning a new list notifies, but
                // changing the current list in place does not.
                if (value != this.m_oOperators)
                {
                    this.m_oOperators = value;
                    base.NotifyPropertyChanged("Operators");
                }
            }
        }
        public override object Clone()
        {
            // The object initializer goes through the setters, so the new clone raises
            // notifications for values that differ from its defaults.
            ConditionSettings oClone = new ConditionSettings()
            {
                CompareType = this.CompareType,
                Expression = this.Expression
            };
            if (this.Operators != null)
            {
                // The operators are deep-copied so edits on the clone leave this instance's
                // operators untouched. A null source stays null.
                oClone.Operators = this.Operators.Clone() as ArrayOfMLCalculateOperator;
            }
            else
            {
                oClone.Operators = null;
            }
            return oClone;
        }
        public MLConditionInput CreateMLCondition(List<Input> oInputs, string sCodePageName)
        {
            MLConditionInput oCondition = new MLConditionInput(
                this.CompareType,
                this.m_sExpression,
                oInputs,
                sCodePageName
                );
            return oCondition;
        }
        public MLConditionVariable CreateMLCondition(List<VariableItem> oVariables, string sCodePageName)
        {
            MLConditionVariable oCondition = new MLConditionVariable(
                this.CompareType,
                this.m_sExpression,
                oVariables,
                sCodePageName
                );
            return oCondition;
        }
        public bool CreateOperators(List<Input> oInputs, string sCodePageName, out string sError)
        {
            sError = string.Empty;
            MLConditionInput oCondition = CreateMLCondition(oInputs, sCodePageName);
            ArrayOfMLCalculateOperator arrayOfOperator;
            // On failure the error text comes from GetOperators.
            bool bResult = oCondition.GetOperators(out arrayOfOperator, out sError);
            if (bResult == true)
            {
                this.Operators = arrayOfOperator;
                return true;
            }
            else
            {
                // Clearing to null makes a later CreateExpression produce an empty expression.
                this.Operators = null;
                return false;
            }
        }
        public bool CreateOperators(List<VariableItem> oVariables, string sCodePageName, out string sError)
        {
            sError = string.Empty;
            MLConditionVariable oCondition = CreateMLCondition(oVariables, sCodePageName);
            ArrayOfMLCalculateOperator arrayOfOperator;
            bool bResult = oCondition.GetOperators(out arrayOfOperator, out sError);
            if (bResult == true)
            {
                this.Operators = arrayOfOperator;
                return true;
            }
            else
            {
                this.Operators = null;
                return false;
            }
        }
        public void CreateExpression(List<Input> oInputs)
        {
            string sExpression = string.Empty;
            // With no operators, Expression becomes an empty string.
            if (this.Operators != null)
            {
                StringBuilder oExpressionBuilder = new StringBuilder();
                foreach (MLCalculateOperator oOperator in this.Operators)
                {
                    // Tokens are joined with single spaces, with no leading space.
                    if (oExpressionBuilder.Length > 0)
                    {
                        oExpressionBuilder.Append(" ");
                    }
                    if (oOperator.TokenClass == EnumTokenClass.VARIABLE)
                    {
                        List<Input> oInputItems = oInputs;
                        // The loop overwrites sName, so when several inputs share the ObjectID,
                        // the last one's name is used.
                        IEnumerable<string> oNames = from oItem in oInputItems where oItem.ObjectID.Equals(oOperator.Key) select oItem.Name;
                        string sName = string.Empty;
                        foreach (string oName in oNames)
                        {
                            sName = oName;
                        }
                        // If no input matches, or its name is empty, the operator keeps its
                        // existing token.
                        if (!string.IsNullOrEmpty(sName))
                        {
                            // Example: name "Price", SPos 1, EPos 4 gives "[Price,1,4]". The
                            // operator is changed in place, so Operators also holds the new token.
                            oOperator.Token = string.Format("[{0},{1},{2}]", sName, oOperator.SPos, oOperator.EPos);
                        }
                    }
                    oExpressionBuilder.Append(oOperator.Token);
                }
                sExpression = oExpressionBuilder.ToString();
            }
            // The setter notifies only if the rebuilt text differs from the current text.
            this.Expression = sExpression;
        }
        public void CreateExpression(List<VariableItem> oVariables)
        {
            string sExpression = string.Empty;
            if (this.Operators != null)
            {
                StringBuilder oExpressionBuilder = new StringBuilder();
                foreach (MLCalculateOperator oOperator in this.Operators)
                {
                    if (oExpressionBuilder.Length > 0)
                    {
                        oExpressionBuilder.Append(" ");
                    }
                    if (oOperator.TokenClass == EnumTokenClass.VARIABLE)
                    {
                        List<VariableItem> oVariableItems = oVariables;
                        // Same rebuild as the input overload, but names are looked up by
                        // VariableItem.Number instead of ObjectID.
                        IEnumerable<string> oNames = from oItem in oVariableItems where oItem.Number.Equals(oOperator.Key) select oItem.Name;
                        string sName = string.Empty;
                        foreach (string oName in oNames)
                        {
                            sName = oName;
                        }
                        if (!string.IsNullOrEmpty(sName))
                        {
                            oOperator.Token = string.Format("[{0},{1},{2}]", sName, oOperator.SPos, oOperator.EPos);
                        }
                    }
                    oExpressionBuilder.Append(oOperator.Token);
                }
                sExpression = oExpressionBuilder.ToString();
            }
            this.Expression = sExpression;
        }
    }
}
