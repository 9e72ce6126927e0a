/*
 * Evaluates a text expression held in m_sExpression, built from numbers, quoted strings, bracketed
 * variable references of the form [name,start,end], registered functions, and arithmetic or
 * comparison operators. Scan turns the text into a token list and rejects malformed input with a
 * short error name. Run then copies those tokens into a Queue and evaluates them by recursive
 * descent from Level0 down to Level8, where each level consumes the operators of one precedence
 * and passes string results upward. Values travel as strings and are parsed to decimal only inside
 * operators, while a subclass supplies variable lookup and value extraction through the abstract
 * members. In condition mode the comparison operators are accepted and the final result must be
 * the text True or False. Analyze and GetOperators reuse Scan alone, to report the referenced
 * variables or the token list without evaluating anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Threading;

using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLPreviewComponent.Preview;

namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// Subclasses decide how bracketed variable references resolve and what text they yield; this
    /// base owns tokenizing, validation and evaluation. The operator table and settings are
    /// captured at construction, and each call to Run, Analyze or GetOperators scans m_sExpression
    /// again, building its own token list.
    /// </summary>
    public abstract class MLCalculateBase
    {
        #region Const

        /// <summary>
        /// Groups resource key names of the form CalculateError.Name. The scan and evaluation paths
        /// in this class set sError, or throw, with bare names such as InvalidItem, NonOperator or
        /// InvalidExpression.
        /// </summary>
        private class Const
        {
            public struct ResourceKey
            {
                public struct CalculateError
                {
                    public const string UnknownOperator = "CalculateError.UnknownOperator";
                    public const string UnknownFunction = "CalculateError.UnknownFunction";
                    public const string FunctionRun = "CalculateError.FunctionRun";

                    public const string InvalidVariable = "CalculateError.InvalidVariable";
                    public const string InvalidInputItem = "CalculateError.InvalidInputItem";
                    public const string InvalidSortItem = "CalculateError.InvalidSortItem";
                    public const string VariableStartPos = "CalculateError.VariableStartPos";
                    public const string VariableEndPos = "CalculateError.VariableEndPos";
                    public const string InputItemStartPos = "CalculateError.InputItemStartPos";
                    public const string InputItemEndPos = "CalculateError.InputItemEndPos";
                    public const string VariablePosMisMatch = "CalculateError.VariablePosMisMatch";


                    public const string NonOperatorVariable = "CalculateError.NonOperatorVariable";
                    public const string NonOperatorInputItem = "CalculateError.NonOperatorInputItem";
                    public const string NonOperatorString = "CalculateError.NonOperatorString";
                    public const string NonOperatorNumeric = "CalculateError.NonOperatorNumeric";
                    public const string InvalidString = "CalculateError.InvalidString";
                    public const string NonOperatorFunction = "CalculateError.NonOperatorFunction";
                    public const string UnknownChar = "CalculateError.UnknownChar";
                    public const string BracketMisMatch = "CalculateError.BracketMisMatch";
                    public const string ArgumentMisMatch = "CalculateError.ArgumentMisMatch";

                    public const string NonArgument = "CalculateError.NonArgument";
                    public const string BracketError = "CalculateError.BracketError";
                    public const string OperatorError = "CalculateError.OperatorError";
                    public const string NotSupportExpression = "CalculateError.NotSupportExpression";

                    public const string InvalidValue = "CalculateError.InvalidValue";
                    public const string InvalidExpression = "CalculateError.InvalidExpression";

                    public const string InvalidConditionValue = "CalculateError.InvalidConditionValue";
                    public const string InvalidConditionExpression = "CalculateError.InvalidConditionExpression";
                }
            }
        }

        /// <summary>
        /// These are the exact strings the comparison operators return, and the only two results
        /// Run accepts in condition mode. Run tests them with ordinal string equality, so case
        /// matters.
        /// </summary>
        public const string TrueValue = "True";
        public const string FalseValue = "False";

        #endregion

        /// <summary>
        /// Expression text read by Run, Analyze and GetOperators; nothing in this class assigns it,
        /// so it has to be set before any of them is called.
        /// </summary>
        protected string m_sExpression;
        /// <summary>
        /// Operator table built once by InitOperators and kept sorted, so IsOperator can
        /// binary-search it with a token and precedence level.
        /// </summary>
        protected List<MLCalculateOperator> m_oOperators;

        /// <summary>
        /// Code page name handed to each MLEncoding created for the digit checks in Run, Analyze
        /// and IsVariable.
        /// </summary>
        protected string m_sCodePageName;

        /// <summary>
        /// Condition mode: Scan also accepts =, &lt;, &gt;, &lt;=, &gt;= and &lt;&gt;, a bare
        /// numeric expression is rejected, and Run requires a True or False result instead of
        /// normalizing a number.
        /// </summary>
        private bool m_bCanCondition;
        /// <summary>
        /// Chooses how comparison operators compare their operands: as decimals for Numeric, as
        /// case-sensitive invariant-culture strings otherwise. With Char in condition mode it also
        /// turns + into concatenation.
        /// </summary>
        private EnumCompareType m_eCompareType;

        /// <summary>
        /// Settings captured from PreviewPresenter at construction; its FunctionInfos is the
        /// registry consulted for function names, argument counts and execution.
        /// </summary>
        private CommonSettings m_oCommonSettings;

        #region Constructors

        /// <summary>
        /// With the defaults, bCanCondition false and eCompareType Numeric, the instance is a plain
        /// arithmetic evaluator.
        /// </summary>
        public MLCalculateBase(string sCodePageName, bool bCanCondition = false, EnumCompareType eCompareType = EnumCompareType.Numeric)
        {
            this.m_sCodePageName = sCodePageName;

            this.m_bCanCondition = bCanCondition;
            this.m_eCompareType = eCompareType;

            // Builds the sorted operator table; this runs before m_oCommonSettings is assigned, so
            // nothing reached from Init may read the settings.
            Init();

            // Read once here. If it is null, IsFunction rejects every keyword, so any expression
            // containing a run of letters fails Scan with InvalidString.
            this.m_oCommonSettings = PreviewPresenter.CommonSettings;
        }

        #endregion

        #region Property

        /// <summary>
        /// Read-only view of the expression this instance evaluates.
        /// </summary>
        public string Expression
        {
            get { return m_sExpression; }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Tokenizes and validates the expression without evaluating it, handing back Scan's token
        /// list. Unlike Run and Analyze there is no bare-number shortcut, so a plain number comes
        /// back as a single NUMBER token. On a scan error oOperators still holds the tokens
        /// collected before the failure. An exception from Scan or from the abstract lookups it
        /// calls becomes false, with the exception message in sError.
        /// </summary>
        public bool GetOperators(out ArrayOfMLCalculateOperator oOperators, out string sError)
        {
            // Only a placeholder: Scan replaces it through its out parameter, and the variables it
            // finds are not passed to the caller.
            List<object> oUsedVariables = new List<object>();
            sError = string.Empty;
            oOperators = null;

            try
            {
                if (Scan(m_sExpression, out oOperators, out oUsedVariables, out sError) == false)
                    return (false);

                return (true);
            }
            catch (Exception oException)
            {
                sError = oException.Message;
            }

            // Return
            return (false);
        }

        #endregion

        #region Run & Analyze

        /// <summary>
        /// Evaluates the expression to text. A bare number is returned unchanged without scanning,
        /// or rejected in condition mode. Otherwise Scan validates the text, the tokens are queued,
        /// and Level0 consumes them. Any exception thrown during evaluation, such as
        /// InvalidExpression, BracketMisMatch, a division by zero or a decimal parse failure, ends
        /// in false with its message in sError.
        /// </summary>
        protected bool Run(out string sResult, out string sError)
        {
            sResult = string.Empty;
            sError = string.Empty;
            sError = string.Empty;

            try
            {
                ArrayOfMLCalculateOperator oOperators;
                List<object> oUsedVariables;

                // The encoding's digit test decides whether the whole expression is a bare number
                // that needs no tokenizing.
                MLEncoding oEncoding = new MLEncoding(m_sCodePageName);

                if (oEncoding.IsDigit(m_sExpression, false) == true)
                {
                    // A bare number can never yield True or False, so condition mode rejects it
                    // before scanning.
                    if (m_bCanCondition == true)
                    {
                        sError = "InvalidConditionExpression";
                        return (false);
                    }
                    else
                    {
                        sResult = m_sExpression;
                        return (true);
                    }
                }

                // Scan's error name becomes Run's error, and no evaluation is attempted on invalid
                // input.
                if (Scan(m_sExpression, out oOperators, out oUsedVariables, out sError) == false)
                    return (false);

                // The evaluator consumes tokens front to back from this queue. Each Level method
                // peeks to decide and dequeues only what it uses.
                Queue oTokens = CreateQueue(oOperators);

                // Evaluation starts at the lowest precedence with bIsNumeric true. Only the
                // arguments of LEN and SEARCH are later evaluated with false.
                sResult = Level0(oTokens, true); // Is Numeric

                // In arithmetic mode the result is normalized by ToString(string), which parses it
                // as a decimal first. A result that decimal.Parse rejects, such as the text of a
                // quoted string, throws here, and Run returns false.
                if (m_bCanCondition == false)
                    sResult = ToString(sResult);
                else
                {
                    // Any other text is reported as InvalidConditionValue, for example 3 from the
                    // expression 1+2 in condition mode.
                    if (sResult != TrueValue && sResult != FalseValue)
                    {
                        sError = "InvalidConditionValue";
                        return (false);
                    }
                }

                return (true);
            }
            catch (Exception oException)
            {
                sError = oException.Message;
            }

            // Return
            return (false);
        }

        /// <summary>
        /// Collects the distinct variable items the expression references, using Scan only. For a
        /// bare number outside condition mode it returns true with oUsedVariables left null rather
        /// than an empty list, so callers must handle null. On a scan error the list holds the
        /// variables found before the failure.
        /// </summary>
        protected bool Analyze(out List<object> oUsedVariables, out string sError)
        {
            oUsedVariables = null;

            sError = string.Empty;

            try
            {
                ArrayOfMLCalculateOperator oOperators;

                MLEncoding oEncoding = new MLEncoding(m_sCodePageName);

                if (oEncoding.IsDigit(m_sExpression, false) == true)
                {
                    if (m_bCanCondition == true)
                    {
                        sError = "InvalidConditionExpression";
                        return (false);
                    }
                    else
                        return (true);
                }

                if (Scan(m_sExpression, out oOperators, out oUsedVariables, out sError) == false)
                    return (false);

                return (true);
            }
            catch (Exception oException)
            {
                sError = oException.Message;
            }

            // Return
            return (false);
        }

        #endregion

        #region Virtual Property & Function

        /// <summary>
        /// Hooks a subclass supplies for variable references. GetItem resolves the name inside
        /// [name,start,end] and returns null for an unknown name, GetLength bounds the start and
        /// end positions during Scan, and GetKey produces the Key stored on the VARIABLE token.
        /// </summary>
        protected abstract object GetKey(object oVariableItem);
        protected abstract string GetName(object oVariableItem);
        protected abstract int GetLength(object oVariableItem);
        protected abstract object GetItem(string sName);

        /// <summary>
        /// Called during evaluation for each VARIABLE token, with its stored Key and positions;
        /// bIsNumeric is false only inside LEN and SEARCH arguments. The returned text flows into
        /// operators, which parse it as decimal when they need a number.
        /// </summary>
        protected abstract string GetValue(object oKey, int nSPos, int nEPos, bool bIsNumeric);

        #endregion

        #region ETC

        /// <summary>
        /// Normalizes a missing value: null or empty becomes "0" when bZero is true and an empty
        /// string otherwise. Any other text is returned unchanged, so "abc" with bZero true stays
        /// "abc".
        /// </summary>
        protected string ConvertEmptyOrZero(string sValue, bool bZero = false)
        {
            string sResult;

            if (string.IsNullOrEmpty(sValue) == false)
                sResult = sValue;
            else
                sResult = bZero == true ? "0" : string.Empty;

            // Return
            return (sResult);
        }

        #endregion

        #region Init

        private void Init()
        {
            InitOperators();
        }

        /// <summary>
        /// True when the runtime type is MLCalculateInput or derives from it.
        /// </summary>
        private bool IsInputItem()
        {
            return this is MLCalculateInput;
        }
        #endregion

        #region Operator

        /// <summary>
        /// Registers each operator with the precedence level at which the evaluator looks it up: 1
        /// for = and &lt;&gt;, 2 for the ordered comparisons, 3 for binary + and -, 4 for *, / and
        /// \, 6 for unary + and -, 7 for ( and 0 for ). Nothing is registered at level 5. The same
        /// token can appear at two levels, as + and - do, because IsOperator always supplies a
        /// level along with the token.
        /// </summary>
        private void InitOperators()
        {
            m_oOperators = new List<MLCalculateOperator>();

            // Level 3 : -, +
            MLCalculateOperator oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "-";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL3;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "+";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL3;

            m_oOperators.Add(oNewOperator);

            // Level 4 : *, /, \
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "*";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL4;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "/";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL4;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "\\"; // \
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL4;

            m_oOperators.Add(oNewOperator);

            // Level 6 : - or +
            oNewOperator = new MLCalculateOperator();
            // Second entries for - and +: the sign placed before an operand, looked up by
            // Level6_Prime.
            oNewOperator.Token = "-";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL6;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "+";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL6;

            m_oOperators.Add(oNewOperator);

            // Level 7 : (
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "(";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL7;

            m_oOperators.Add(oNewOperator);

            // Level 0 : )
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = ")";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL0;

            m_oOperators.Add(oNewOperator);

            // Level 1 : =, <>
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "=";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL1;

            m_oOperators.Add(oNewOperator);
            
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "<>";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL1;

            m_oOperators.Add(oNewOperator);

            // Level 2 : <, >, <=, >=
            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "<";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL2;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = ">";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL2;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = "<=";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL2;

            m_oOperators.Add(oNewOperator);

            oNewOperator = new MLCalculateOperator();
            oNewOperator.Token = ">=";
            oNewOperator.TokenClass = EnumTokenClass.OPERATOR;
            oNewOperator.PrecedenceLevel = EnumPrecedence.LEVEL2;

            m_oOperators.Add(oNewOperator);

            // BinarySearch in IsOperator works only on a list sorted by the same comparison it
            // searches with. Both use MLCalculateOperator.Compare, so any operator added to the
            // table must be added before this sort.
            m_oOperators.Sort(oNewOperator.Compare);
        }

        /// <summary>
        /// Finds the registered operator for this token at this precedence level by building a
        /// probe object and binary-searching the sorted table. Scan creates its OPERATOR tokens
        /// without a level, so the level requested by the calling Level method decides, for
        /// example, whether - means subtraction or negation.
        /// </summary>
        private bool IsOperator(string sToken, EnumPrecedence eLevel, out MLCalculateOperator oOperator)
        {
            oOperator = null;

            MLCalculateOperator oTempOperator = new MLCalculateOperator();
            oTempOperator.Token = sToken;
            oTempOperator.PrecedenceLevel = eLevel;

            // BinarySearch returns a negative value when there is no match, so only an index of
            // zero or more is a hit.
            int idx = m_oOperators.BinarySearch(oTempOperator, oTempOperator);

            if (idx > -1)
            {
                oOperator = m_oOperators[idx];
                return (true);
            }

            return (false);
        }

        /// <summary>
        /// A run of letters counts as a function only when settings were captured and their
        /// FunctionInfos returns an entry for the name.
        /// </summary>
        private bool IsFunction(string sToken)
        {
            if (m_oCommonSettings == null)
                return (false);

            if (m_oCommonSettings.FunctionInfos.GetFunction(sToken) == null)
                return (false);

            return (true);
        }

        /// <summary>
        /// Fewest arguments a call may pass: 1 for a variable-argument function, otherwise
        /// ArgumentCount minus the optional ones, so 3 declared with 1 optional gives 2. An unknown
        /// name returns -1, which never fails the minimum check in Scan.
        /// </summary>
        private int GetFunctionArgumentCountMin(string sToken)
        {
            FunctionInfo oFunctionInfo = m_oCommonSettings.FunctionInfos.GetFunction(sToken);
            if (oFunctionInfo == null)
                return (-1);

            if (oFunctionInfo.IsArgumentVariable == true)
                return (1);

            return (oFunctionInfo.ArgumentCount - oFunctionInfo.GetOptionalCount());
        }

        /// <summary>
        /// Most arguments a call may pass: int.MaxValue for variable-argument functions, otherwise
        /// ArgumentCount. An unknown name returns -1, which makes the maximum check in Scan fail
        /// for any call.
        /// </summary>
        private int GetFunctionArgumentCountMax(string sToken)
        {
            FunctionInfo oFunctionInfo = m_oCommonSettings.FunctionInfos.GetFunction(sToken);
            if (oFunctionInfo == null)
                return (-1);

            if (oFunctionInfo.IsArgumentVariable == true)
                return (int.MaxValue);

            return (oFunctionInfo.ArgumentCount);
        }

        #endregion

        #region Variable

        /// <summary>
        /// Checks whether a complete bracketed token is a variable reference [name,start,end] and,
        /// if so, returns the resolved item and both positions. The name is everything before the
        /// last two comma-separated fields, so it may contain commas itself: [A,B,2,5] gives name
        /// A,B, start 2 and end 5. Both position fields must pass the encoding's digit test and
        /// convert to a value above zero, and GetItem must resolve the name.
        /// </summary>
        private bool IsVariable(string sToken, out object oVariableItem, out int nSPos, out int nEPos)
        {
            oVariableItem = null;
            nSPos = nEPos = 0;

            // The shortest accepted form, such as [x,1,1], is seven characters; anything shorter
            // is rejected before any splitting.
            string sTmpToken = sToken;

            // 최소 토큰 : [상,1,1]
            if (sTmpToken.Length < 7)
                return (false);

            // Check Bracket
            if (sTmpToken.Substring(0, 1) != "[")
                return (false);

            // With the opening bracket removed, the last character of what remains must be the
            // closing bracket.
            sTmpToken = sTmpToken.Substring(1);
            if (sTmpToken.Substring(sTmpToken.Length - 1, 1) != "]")
                return (false);

            sTmpToken = sTmpToken.Substring(0, sTmpToken.Length - 1);

            // A name plus two positions needs at least three fields; with more than three, only
            // the last two are positions.
            string[] arrTokens = sTmpToken.Split(',');
            if (arrTokens.Length < 3) // 이름만 있을 경우는 3개, Key의 경우는 2번기부터
                return (false);

            // Check Pos
            MLEncoding oEncoding = new MLEncoding(m_sCodePageName);

            if (oEncoding.IsDigit(arrTokens[arrTokens.Length - 2], false) == false)
                return (false);

            // A start of 0 is rejected, so positions count from 1.
            nSPos = LibString.ToInt(arrTokens[arrTokens.Length - 2], -1);
            if (nSPos <= 0)
                return (false);

            if (oEncoding.IsDigit(arrTokens[arrTokens.Length - 1], false) == false)
                return (false);

            nEPos = LibString.ToInt(arrTokens[arrTokens.Length - 1], -1);
            if (nEPos <= 0)
                return (false);

            // Rejoins the leading fields with commas, rebuilding a name that itself contained
            // commas.
            StringBuilder oVariableName = new StringBuilder();

            for (int i = 0; i < arrTokens.Length - 2; i++)
            {
                if (i != 0)
                    oVariableName.Append(",");

                oVariableName.Append(arrTokens[i]);
            }

            // A null from GetItem means the name is unknown, so the token is not a variable even
            // when its shape is right.
            oVariableItem = GetItem(oVariableName.ToString());
            if (oVariableItem == null)
                return (false);

            // Return
            return (true);
        }


        #endregion

        #region Scan

        /// <summary>
        /// Tokenizes sLine into oItems and validates it, stopping at the first problem with a short
        /// error name in sError. The loop reads each character as the start of a variable, string,
        /// whitespace, single-character operator, comparison operator (condition mode only), number
        /// or letter keyword. Separate passes then check bracket totals, function argument counts,
        /// runs of consecutive operators, and the first and last tokens. oUsedVariables gathers
        /// each distinct variable item in order of first use.
        /// </summary>
        private bool Scan(string sLine, out ArrayOfMLCalculateOperator oItems,
            out List<object> oUsedVariables, out string sError)
        {
            bool bResult = true;
            oItems = new ArrayOfMLCalculateOperator();
            oUsedVariables = new List<object>();
            sError = string.Empty;

            // True right after an operand (variable, string, number or function name) and reset by
            // any operator. A second operand while it is set means two operands with no operator
            // between them.
            bool bOperand = false;

            // Only the totals of ( and ) are compared after the loop; their order is not checked
            // by that test.
            int nLBracket = 0;
            int nRBracket = 0;

            // Add End
            sLine += " "; // nIndex Error

            // The trailing space appended above keeps the one-character lookahead after < or > in
            // range, even when the expression ends with that operator.
            int nIndex = 0;
            while (nIndex <= sLine.Length - 1)
            {
                // Each branch consumes a whole token and leaves nIndex on the first character
                // after it; a break ends scanning with bResult false.
                string sChar = sLine.Substring(nIndex, 1);

                // (1) Variable
                if (sChar == "[")
                {
                    // nLastPos stays -1 until IsVariable accepts some prefix ending in ].
                    int nLastPos = -1;

                    object oItem = null;
                    MLCalculateOperator oOperator = null;

                    StringBuilder oToken = new StringBuilder(sChar);
                    nIndex++;

                    // Reads to the end of the line and tries IsVariable at every ], so the longest
                    // accepted prefix wins and names may contain ]. In [A,1,2]+[B,1,2] the first ]
                    // yields [A,1,2]. The second ] tries the whole rest as one token, whose name
                    // would be A,1,2]+[B, and that token is kept only if GetItem resolves that
                    // name.
                    while (nIndex <= sLine.Length - 1)
                    {
                        if (sLine.Substring(nIndex, 1) != "]")
                        {
                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++;
                        }
                        else
                        {
                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++; // Last Pos

                            object oFoundItem;
                            int nSPos, nEPos;
                            if (IsVariable(oToken.ToString(), out oFoundItem, out nSPos, out nEPos) == true)
                            {
                                // Remembers where this candidate ends. Scanning continues, and
                                // nIndex is rewound to this point after the inner loop finishes.
                                nLastPos = nIndex;
                                oItem = oFoundItem;
                                oOperator = new MLCalculateOperator()
                                {
                                    Token = oToken.ToString(),
                                    TokenClass = EnumTokenClass.VARIABLE,
                                    Key = GetKey(oItem),
                                    SPos = nSPos,
                                    EPos = nEPos,
                                };
                            }
                        }
                    }

                    // 끝까지 읽었지만 적합한 토큰이 아님
                    if (nLastPos == -1)
                    {
                        // Covers an unclosed [ as well as brackets whose contents never form a
                        // valid reference.
                        sError = "InvalidItem";
                        bResult = false;
                        break;
                    }

                    // Check StartPos
                    if (oOperator.SPos > GetLength(oItem))
                    {
                        // Positions are checked against the item's length from GetLength: start
                        // and end must not exceed it, and start must not exceed end, so [A,3,2]
                        // fails with InvalidPosition.
                        sError = "InvalidStartPos";
                        bResult = false;
                        break;
                    }

                    if (oOperator.EPos > GetLength(oItem))
                    {
                        sError = "InvalidEndPos";
                        bResult = false;
                        break;
                    }

                    if (oOperator.SPos > oOperator.EPos)
                    {
                        sError = "InvalidPosition";
                        bResult = false;
                        break;
                    }

                    // Bad Postion : Operator 가 없이 변수가 위치
                    if (bOperand == true)
                    {
                        sError = "NonOperator";
                        bResult = false;
                        break;
                    }

                    // bOperand is false after ), so this separate test rejects an operand that
                    // follows a closing bracket, as in (1)[A,1,2].
                    if (oItems.Count > 0 && oItems.Last().TokenClass == EnumTokenClass.OPERATOR && oItems.Last().Token == ")")
                    {
                        sError = "NonOperator";
                        bResult = false;
                        break;
                    }

                    bOperand = true;
                    // Rewinds to just past the accepted token, so characters the inner loop read
                    // beyond it are scanned again as ordinary input.
                    nIndex = nLastPos;

                    oItems.Add(oOperator);

                    // Contains uses the items' equality, so an item referenced twice, even with
                    // different positions, is listed once.
                    if (oUsedVariables.Contains(oItem) == false)
                        oUsedVariables.Add(oItem);
                }
                // (2) String
                else if (sChar == "\"")
                {
                    // A string runs from one double quote to the next, quotes included, with no
                    // escape for an embedded quote. Without a closing quote it takes the rest of
                    // the line, including the appended space.
                    StringBuilder oToken = new StringBuilder(sChar);
                    nIndex++;

                    while (nIndex <= sLine.Length - 1)
                    {
                        if (sLine.Substring(nIndex, 1) == "\"")
                        {
                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++;
                            break;
                        }
                        else
                        {
                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++;
                        }
                    }

                    // Bad Postion : Operator 가 없이 문자열 위치
                    if (bOperand == true || (oItems.Count > 0 && oItems.Last().TokenClass == EnumTokenClass.OPERATOR && oItems.Last().Token == ")"))
                    {
                        sError = "NonOperator";
                        bResult = false;
                        break;
                    }

                    bOperand = true;
                    oItems.Add(new MLCalculateOperator() { Token = oToken.ToString(), TokenClass = EnumTokenClass.STRING });
                }
                // (3) Space or Tap : Skip(Don't Process)
                else if (sChar == "\t" || sChar == " ")
                {
                    // Spaces and tabs only separate tokens and never enter oItems.
                    nIndex++;
                }
                // (4) Operator : (, ), ,, +, -, *, /, \
                else if (sChar == "(" || sChar == ")" || sChar == "," ||
                    sChar == "+" || sChar == "-" || sChar == "*" || sChar == "/" || sChar == "\\" ||
                    (m_bCanCondition == true && sChar == "="))
                {
                    // Check Bracket
                    if (sChar == "(")
                        nLBracket++;
                    else if (sChar == ")")
                        nRBracket++;

                    // Single-character operators are stored without a precedence level; the
                    // evaluator decides unary or binary from their position. = is accepted only in
                    // condition mode; otherwise it falls through to UnknownChar.
                    nIndex++;
                    bOperand = false;
                    oItems.Add(new MLCalculateOperator() { Token = sChar, TokenClass = EnumTokenClass.OPERATOR });
                }
                else
                {
                    // (5) Operator - Condition
                    if (m_bCanCondition == true)
                    {
                        // < and > may absorb one following character: = gives <= or >=, and >
                        // after < gives <>. So 1<>2 yields the single token <>, while >< becomes
                        // two tokens, > and <, which the operator pass then rejects.
                        if (sChar == ">" || sChar == "<")
                        {
                            StringBuilder oToken = new StringBuilder(sChar);
                            nIndex++;

                            // <>(<=)(<>)(<), >(>=)(>)
                            if (sLine.Substring(nIndex, 1) == "=")
                            {
                                oToken.Append(sLine.Substring(nIndex, 1));
                                nIndex++;
                            }
                            else if (oToken.ToString() == "<" && sLine.Substring(nIndex, 1) == ">")
                            {
                                oToken.Append(sLine.Substring(nIndex, 1));
                                nIndex++;
                            }

                            bOperand = false;
                            oItems.Add(new MLCalculateOperator() { Token = oToken.ToString(), TokenClass = EnumTokenClass.OPERATOR });
                            // continue skips the number and keyword tests, since the comparison
                            // token has already been consumed.
                            continue;
                        }
                    }

                    // (6) Number
                    if (char.IsDigit(sChar, 0) == true)
                    {
                        // A number is a digit followed by any digits or dots. Dots are not limited
                        // here, so 1.2.3 is accepted as a token and fails only when Parse reads it
                        // during evaluation. char.IsDigit accepts any Unicode decimal digit.
                        StringBuilder oToken = new StringBuilder(sChar);
                        nIndex++;

                        while (nIndex <= sLine.Length - 1)
                        {
                            if (char.IsDigit(sLine, nIndex) == false && sLine.Substring(nIndex, 1) != ".")
                                break;

                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++;
                        }

                        // Bad Postion : Operator 가 없이 숫자 위치
                        if (bOperand == true || (oItems.Count > 0 && oItems.Last().TokenClass == EnumTokenClass.OPERATOR && oItems.Last().Token == ")"))
                        {
                            sError = "NonOperator";
                            bResult = false;
                            break;
                        }

                        bOperand = true;
                        oItems.Add(new MLCalculateOperator() { Token = oToken.ToString(), TokenClass = EnumTokenClass.NUMBER });
                    }
                    // (7) Key Word
                    else if (char.IsUpper(sChar, 0) == true || char.IsLower(sChar, 0) == true)
                    {
                        // A keyword is a run of upper- or lower-case letters, and a digit or
                        // underscore ends it. For a known function LEN, LEN2 splits into LEN and
                        // 2, which then fails as an operand with no operator before it.
                        StringBuilder oToken = new StringBuilder(sChar);
                        nIndex++;

                        while (nIndex <= sLine.Length - 1)
                        {
                            if (char.IsUpper(sLine, nIndex) == false && char.IsLower(sLine, nIndex) == false)
                                break;

                            oToken.Append(sLine.Substring(nIndex, 1));
                            nIndex++;
                        }

                        // Check Function
                        if (IsFunction(oToken.ToString()) == false)
                        {
                            // Only names the function registry returns are allowed, so any other
                            // word fails with InvalidString, including a bare True or False unless
                            // the registry defines such a name.
                            sError = "InvalidString";
                            bResult = false;
                            break;
                        }

                        // Bad Postion : Operator 가 없이 Function 위치
                        if (bOperand == true)
                        {
                            sError = "NonOperator";
                            bResult = false;
                            break;
                        }

                        if (oItems.Count > 0 && oItems.Last().TokenClass == EnumTokenClass.OPERATOR && oItems.Last().Token == ")")
                        {
                            sError = "NonOperator";
                            bResult = false;
                            break;
                        }

                        bOperand = true;
                        oItems.Add(new MLCalculateOperator() { Token = oToken.ToString(), TokenClass = EnumTokenClass.KEYWORD });
                    }
                    else
                    {
                        sError = "UnknownChar";
                        bResult = false;
                        break;
                    }
                }
            }

            // Check Bracket
            if (bResult == true)
            {
                // An unbalanced total such as ((1) fails here. A balanced but misordered )1(
                // passes this test and is caught by the start-token check below.
                if (nLBracket != nRBracket)
                {
                    sError = "BracketMisMatch";
                    bResult = false;
                }
            }

            // Check Function Argument
            if (bResult == true)
            {
                // For each function name, walks forward to the call's closing bracket, counting
                // commas at the call's own nesting depth. The argument count is those commas plus
                // one, checked against the registry's minimum and maximum.
                for (int i = 0; i < oItems.Count; i++)
                {
                    if (oItems[i].TokenClass == EnumTokenClass.KEYWORD)
                    {
                        bool bHasLeftBracket = false;
                        bool bHasRightBracket = false;

                        int nArguCount = 0;
                        // nLevel is -1 outside the call, and the function's own ( raises it to 0,
                        // so only commas at level 0 separate its arguments. In F(1,G(2,3)) the
                        // comma inside G is at level 1, which gives F two arguments.
                        int nLevel = -1;

                        for (int j = i + 1; j < oItems.Count; j++)
                        {
                            // 중간에 연산자가 끼어있는지 건너뜀에 따라 확인해야하기 때문에 모든 걸 Operator로만 구성해야 함
                            if (oItems[j].TokenClass == EnumTokenClass.OPERATOR)
                            {
                                if (oItems[j].Token == "(")
                                {
                                    // Left
                                    if (bHasLeftBracket == false)
                                        bHasLeftBracket = true;

                                    nLevel++;
                                }
                                else if (oItems[j].Token == ")")
                                {
                                    // Right
                                    if (bHasLeftBracket == false)
                                    {
                                        // A ), comma or other operator met before the function's (
                                        // means the name is not directly followed by an argument
                                        // list.
                                        sError = "ArgumentMisMatch";
                                        bResult = false;
                                        break;
                                    }

                                    bHasRightBracket = true;
                                    nLevel--;

                                    // Returning to -1 means the call's own ) has been reached.
                                    if (nLevel == -1)
                                        break;
                                }
                                else if (oItems[j].Token == ",")
                                {
                                    if (bHasLeftBracket == false)
                                    {
                                        sError = "ArgumentMisMatch";
                                        bResult = false;
                                        break;
                                    }

                                    if (nLevel == 0)
                                        nArguCount++;
                                }
                                else if (oItems[j].Token == "\\x09")
                                {

                                }
                                else if (oItems[j].Token == " ")
                                {

                                }
                                else
                                {
                                    if (bHasLeftBracket == false)
                                    {
                                        sError = "ArgumentMisMatch";
                                        bResult = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (bResult == false)
                            break;

                        // A name never followed by a complete bracket pair fails here, as does a
                        // count outside the range: with minimum 2 and maximum 3, both F(1) and
                        // F(1,2,3,4) fail. An empty call F() counts as one argument at this point
                        // and is then rejected by the operator pass, which forbids ( directly
                        // followed by ).
                        if (bHasLeftBracket == false || bHasRightBracket == false || 
                            GetFunctionArgumentCountMin(oItems[i].Token) > nArguCount + 1 || 
                            GetFunctionArgumentCountMax(oItems[i].Token) < nArguCount + 1)
                        {
                            sError = "ArgumentMisMatch";
                            bResult = false;
                            break;
                        }
                    }
                }
            }


            // Operator Check
            if (bResult == true)
            {
                int nCount = 0;
                for (int i = 0; i < oItems.Count; i++)
                {
                    if (oItems[i].TokenClass == EnumTokenClass.OPERATOR)
                    {
                        if (oItems[i].Token == "(")
                        {
                            // ( directly after ), as in (1)(2), and ) directly after (, an empty
                            // pair including F(), are both BracketError.
                            if (i > 0 && oItems[i - 1].TokenClass == EnumTokenClass.OPERATOR && oItems[i - 1].Token == ")")
                            {
                                bResult = false;
                                sError = "BracketError";
                                break;
                            }

                            nCount = 1;
                        }
                        else if (oItems[i].Token == ")")
                        {
                            if (i > 0 && oItems[i - 1].TokenClass == EnumTokenClass.OPERATOR && oItems[i - 1].Token == "(")
                            {
                                bResult = false;
                                sError = "BracketError";
                                break;
                            }

                            nCount = 0;
                        }
                        else
                        {
                            nCount++;

                            if (oItems[i].Token == "+" || oItems[i].Token == "-")
                            {
                                if (nCount > 2)
                                {
                                    bResult = false;
                                    sError = "OperatorError";
                                    break;
                                }
                                else
                                {
                                    if (nCount == 2)
                                    {
                                        if (i < oItems.Count - 1)
                                        {
                                            // The sign belongs to the number that follows, so the
                                            // run is allowed; that number then resets nCount.
                                            if (oItems[i + 1].TokenClass == EnumTokenClass.NUMBER)
                                                continue;

                                            bResult = false;
                                            sError = "OperatorError";
                                            break;
                                        }

                                        // A second sign as the very last token has no number to
                                        // apply to.
                                        bResult = false;
                                        sError = "OperatorError";
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (nCount >= 2)
                                {
                                    if (oItems[i].Token == "(" || oItems[i].Token == ")")
                                    {
                                        bResult = false;
                                        sError = "BracketError";
                                        break;
                                    }

                                    bResult = false;
                                    sError = "OperatorError";
                                    break;
                                }
                            }
                        }
                    }
                    else
                        nCount = 0;
                }
            }

            // Check Start Operator, End Operator
            if (bResult == true && oItems.Count > 0)
            {
                // Only ( or a sign directly before a number may open the expression. -5+1 is
                // accepted, while -[A,1,2], -(1), a lone +, and a leading * or ) are rejected.
                MLCalculateOperator oStart = oItems.First();

                if (oStart.TokenClass == EnumTokenClass.OPERATOR && oStart.Token != "(") // Exception : 음수
                {
                    if (oStart.Token == ")")
                    {
                        bResult = false;
                        sError = "BracketError";
                    }
                    else
                    {
                        if (oStart.Token == "+" || oStart.Token == "-")
                        {
                            if (oItems.Count > 1)
                            {
                                if (oItems[1].TokenClass != EnumTokenClass.NUMBER)
                                {
                                    bResult = false;
                                    sError = "OperatorError";
                                }
                            }
                            else
                            {
                                bResult = false;
                                sError = "OperatorError";
                            }
                        }
                        else
                        {
                            bResult = false;
                            sError = "OperatorError";
                        }
                    }
                }

                if (bResult == true)
                {
                    // The expression must end with an operand or ). A trailing operator, as in 1+,
                    // is OperatorError, and a trailing ( is BracketError.
                    MLCalculateOperator oEnd = oItems.Last();

                    if (oEnd.TokenClass == EnumTokenClass.OPERATOR && oEnd.Token != ")")
                    {
                        if (oEnd.Token == "(")
                        {
                            bResult = false;
                            sError = "BracketError";
                        }
                        else
                        {
                            bResult = false;
                            sError = "OperatorError";
                        }
                    }
                }
            }

            // Return
            return (bResult);
        }

        /// <summary>
        /// Copies the token list in order into a non-generic Queue, which the Level methods consume
        /// destructively; each Run builds a fresh one.
        /// </summary>
        private Queue CreateQueue(ArrayOfMLCalculateOperator oOperators)
        {
            Queue oQueue = new Queue();

            foreach (MLCalculateOperator oItem in oOperators)
                oQueue.Enqueue(oItem);

            return (oQueue);
        }

        #endregion

        #region Parse

        /// <summary>
        /// Converts operand text to decimal using the current thread's culture, allowing
        /// surrounding whitespace, a leading sign, a decimal point, group separators and an
        /// exponent. Under a culture whose decimal separator is a dot, 1.5E3 gives 1500. Empty
        /// text, True, False or any other non-numeric text throws FormatException, which Run
        /// reports.
        /// </summary>
        private decimal Parse(string sValue)
        {
            NumberStyles oStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
                NumberStyles.AllowExponent; // 지수함수 -> 숫자 변형 처리

            // Because the culture comes from the calling thread, the decimal and group separators
            // accepted here depend on that thread's settings.
            IFormatProvider oFormat = Thread.CurrentThread.CurrentCulture;

            decimal nResult = decimal.Parse(sValue, oStyle, oFormat);

            // Return
            return (nResult);
        }

        /// <summary>
        /// Formats without group separators and with at most 25 fractional digits, dropping
        /// trailing zeros: 2.50 becomes 2.5 and 1500.0 becomes 1500. The decimal separator follows
        /// the current culture.
        /// </summary>
        private string ToString(decimal nValue)
        {
            string sResult = nValue.ToString("0.#########################");

            return (sResult);
        }

        /// <summary>
        /// Normalizes a final arithmetic result. The text is parsed first, so non-numeric text
        /// throws even though it would otherwise come back as is. Text without E or e is returned
        /// unchanged, so 007 stays 007, while 1.5E3 is rewritten as 1500.
        /// </summary>
        private string ToString(string sValue) // 지수함수 -> 숫자 변형 처리
        {
            decimal nValue = Parse(sValue);

            if (sValue.IndexOfAny(new char[] { 'E', 'e' }) < 0) // 지수 연산이 아닐 경우는 Skip
                return (sValue);

            string sResult = ToString(nValue);

            // Return
            return (sResult);
        }

        #endregion

        #region Calculate

        /// <summary>
        /// Entry point of the recursive descent, with one method per precedence level. Each LevelN
        /// gets its higher-precedence operand from the next level, and LevelN_Prime handles its own
        /// operators. Level0 adds nothing and delegates to Level1.
        /// </summary>
        private string Level0(Queue oTokens, bool bIsNumeric)
        {
            return Level1(oTokens, bIsNumeric);
        }

        /// <summary>
        /// Applies = or &lt;&gt; for as long as one follows, combining the left result with the
        /// next level-2 expression. The resulting True or False becomes the left operand of any
        /// further = or &lt;&gt;.
        /// </summary>
        private string Level1_Prime(Queue oTokens, bool bIsNumeric, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL1, out oOperator) == true)
            {
                oTokens.Dequeue();

                sResult = CalcOperator(oOperator, sResult, Level2(oTokens, bIsNumeric));
                sResult = Level1_Prime(oTokens, bIsNumeric, sResult);
            }

            return (sResult);
        }

        private string Level1(Queue oTokens, bool bIsNumeric)
        {
            string sResult = Level2(oTokens, bIsNumeric);

            return (Level1_Prime(oTokens, bIsNumeric, sResult));
        }

        private string Level2_Prime(Queue oTokens, bool bIsNumeric, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL2, out oOperator) == true)
            {
                oTokens.Dequeue();

                sResult = CalcOperator(oOperator, sResult, Level3(oTokens, bIsNumeric));
                sResult = Level2_Prime(oTokens, bIsNumeric, sResult);
            }

            return (sResult);
        }

        /// <summary>
        /// Handles &lt;, &gt;, &lt;= and &gt;= with level-3 operands, so 1+2&lt;4 compares 3 with
        /// 4.
        /// </summary>
        private string Level2(Queue oTokens, bool bIsNumeric)
        {
            string sResult = Level3(oTokens, bIsNumeric);

            return (Level2_Prime(oTokens, bIsNumeric, sResult));
        }

        /// <summary>
        /// Tail recursion makes the level left-associative. For 10-3-2, the first pass computes
        /// 10-3 = 7 and passes 7 back in as sResult, so the second pass computes 7-2 = 5 rather
        /// than 10-(3-2).
        /// </summary>
        private string Level3_Prime(Queue oTokens, bool bIsNumeric, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL3, out oOperator) == true)
            {
                oTokens.Dequeue();

                sResult = CalcOperator(oOperator, sResult, Level4(oTokens, bIsNumeric));
                sResult = Level3_Prime(oTokens, bIsNumeric, sResult);
            }

            return (sResult);
        }

        private string Level3(Queue oTokens, bool bIsNumeric)
        {
            string sResult = Level4(oTokens, bIsNumeric);

            return (Level3_Prime(oTokens, bIsNumeric, sResult));
        }

        /// <summary>
        /// Multiplication and both divisions take their right operand from Level5, so they bind
        /// tighter than + and -: 1+2*3 gives 7.
        /// </summary>
        private string Level4_Prime(Queue oTokens, bool bIsNumeric, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL4, out oOperator) == true)
            {
                oTokens.Dequeue();

                sResult = CalcOperator(oOperator, sResult, Level5(oTokens, bIsNumeric));
                sResult = Level4_Prime(oTokens, bIsNumeric, sResult);
            }

            return (sResult);
        }

        private string Level4(Queue oTokens, bool bIsNumeric)
        {
            string sResult = Level5(oTokens, bIsNumeric);

            return (Level4_Prime(oTokens, bIsNumeric, sResult));
        }

        /// <summary>
        /// InitOperators registers no operator at LEVEL5.
        /// </summary>
        private string Level5_Prime(Queue oTokens, bool bIsNumeric, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL5, out oOperator) == true)
            {
                oTokens.Dequeue();

                sResult = CalcOperator(oOperator, sResult, Level6(oTokens, bIsNumeric));
                sResult = Level5_Prime(oTokens, bIsNumeric, sResult);
            }

            return (sResult);
        }

        private string Level5(Queue oTokens, bool bIsNumeric)
        {
            string sResult = Level6(oTokens, bIsNumeric);

            return (Level5_Prime(oTokens, bIsNumeric, sResult));
        }

        /// <summary>
        /// Handles an optional leading sign. If the next token is + or - as registered at level 6,
        /// it is consumed and applied to the following Level7 operand, so -2*3 evaluates as (-2)*3
        /// = -6. In 1--2 the second - reaches this method as the sign of the right operand, giving
        /// 1-(-2) = 3.
        /// </summary>
        private string Level6_Prime(Queue oTokens, bool bIsNumeric)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            // An empty queue here means an operand is missing after an operator.
            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                throw new Exception("InvalidExpression");

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL6, out oOperator) == true)
            {
                oTokens.Dequeue();

                // A sign is passed with an empty second operand; CalcOperator uses the level to
                // treat it as unary.
                return (CalcOperator(oOperator, Level7(oTokens, bIsNumeric), string.Empty));
            }

            return (Level7(oTokens, bIsNumeric));
        }

        private string Level6(Queue oTokens, bool bIsNumeric)
        {
            return (Level6_Prime(oTokens, bIsNumeric));
        }

        /// <summary>
        /// Consumes a following token registered at level 7 and passes it to CalcOperator with the
        /// operand; otherwise returns the operand unchanged.
        /// </summary>
        private string Level7_Prime(Queue oTokens, string sResult)
        {
            MLCalculateOperator oToken;
            MLCalculateOperator oOperator = null;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                return (sResult);

            if (IsOperator(oToken.Token, EnumPrecedence.LEVEL7, out oOperator) == true)
            {
                oTokens.Dequeue();

                return (CalcOperator(oOperator, sResult, string.Empty));
            }

            return (sResult);
        }

        /// <summary>
        /// Evaluates the primary first, then lets Level7_Prime examine the token after it.
        /// </summary>
        private string Level7(Queue oTokens, bool bIsNumeric)
        {
            return (Level7_Prime(oTokens, Level8(oTokens, bIsNumeric)));
        }

        /// <summary>
        /// Evaluates a primary. A bracketed sub-expression restarts at Level0 and must be followed
        /// by ). A function name runs CalcFunction on the argument list that follows, a number is
        /// returned as its text, a string loses its surrounding quotes, and a variable is read
        /// through GetValue. Any other token throws NotSupportExpression.
        /// </summary>
        private string Level8(Queue oTokens, bool bIsNumeric)
        {
            MLCalculateOperator oToken;

            if (oTokens.Count > 0)
                oToken = (MLCalculateOperator)oTokens.Peek();
            else
                throw new Exception("InvalidExpression");

            if (oToken.Token == "(")
            {
                oTokens.Dequeue();

                string sLevel0 = Level0(oTokens, bIsNumeric);
                // Queue.Dequeue throws InvalidOperationException if the tokens run out before the
                // closing bracket; any other token is BracketMisMatch.
                oToken = (MLCalculateOperator)oTokens.Dequeue();

                if (oToken.Token != ")")
                    throw new Exception("BracketMisMatch");

                return (sLevel0);
            }
            else
            {
                switch (oToken.TokenClass)
                {
                    case EnumTokenClass.KEYWORD:
                        oTokens.Dequeue();
                        return (CalcFunction(oToken.Token, oTokens));

                    case EnumTokenClass.NUMBER:
                        oTokens.Dequeue();
                        return (oToken.Token);

                    case EnumTokenClass.STRING:
                        oTokens.Dequeue();
                        // Quotes are removed only here, so a string operand reaches CalcOperator
                        // as plain text, and "12" behaves like the number 12 in arithmetic.
                        return (oToken.Token.Substring(1, oToken.Token.Length - 2)); // Remove Double Quotation

                    case EnumTokenClass.VARIABLE:
                        oTokens.Dequeue();

                        // These positions were checked against GetLength when Scan built the
                        // token.
                        return (GetValue(oToken.Key, oToken.SPos, oToken.EPos, bIsNumeric));

                    default:
                        throw new Exception("NotSupportExpression");
                }
            }
        }

        /// <summary>
        /// Reads a function's argument list from the queue. It requires (, returns an empty list
        /// for (), and otherwise evaluates each comma-separated argument from Level0 until ).
        /// Arguments come back as strings in call order. For LEN and SEARCH, matched exactly as
        /// written, variables inside the arguments are read with bIsNumeric false; every other
        /// function gets true.
        /// </summary>
        private List<string> Arguments(Queue oTokens, string sFunction)
        {
            bool bIsNumeirc = true;
            if (sFunction == "LEN" || sFunction == "SEARCH")
                bIsNumeirc = false;

            MLCalculateOperator oToken = null;
            List<string> oArguments = new List<string>();

            if (oTokens.Count > 0)
            {
                oToken = (MLCalculateOperator)oTokens.Peek();

                if (oToken.Token == "(")
                {
                    oTokens.Dequeue();

                    // Peek and Dequeue throw InvalidOperationException on an empty queue, so a
                    // truncated list fails instead of returning partial arguments.
                    oToken = (MLCalculateOperator)oTokens.Peek();

                    if (oToken.Token == ")")
                    {
                        oTokens.Dequeue();
                        return (oArguments);
                    }

                    // Each argument is a full expression, so F(1+2,(3)) passes 3 and 3.
                    oArguments.Add(Level0(oTokens, bIsNumeirc));
                    oToken = (MLCalculateOperator)oTokens.Dequeue();

                    // After each argument the next token must be a comma or ); anything else
                    // throws ArgumentMisMatch.
                    while (oToken.Token != ")")
                    {
                        if (oToken.Token == ",")
                            oArguments.Add(Level0(oTokens, bIsNumeirc));
                        else // ArgumentMisMatch
                            throw new Exception("ArgumentMisMatch");

                        oToken = (MLCalculateOperator)oTokens.Dequeue();
                    }

                    return (oArguments);
                }
            }

            // A function name not followed by ( has no argument list.
            throw new Exception("NonArgument");
        }

        /// <summary>
        /// Applies one operator to string operands and returns a string. Unary signs arrive with an
        /// empty sOperand2, and the precedence level chooses between the sign and binary meanings
        /// of + and -. Arithmetic parses the operands as decimal. Comparisons return TrueValue or
        /// FalseValue, comparing as decimals when m_eCompareType is Numeric and as case-sensitive
        /// invariant-culture strings otherwise.
        /// </summary>
        private string CalcOperator(MLCalculateOperator oOperator, string sOperand1, string sOperand2 = "")
        {
            decimal nOperand1;
            decimal nOperand2;

            switch (oOperator.Token.ToLower())
            {
                #region Level 3

                case "+":
                    {
                        // In condition mode with Char comparison, + joins the operands as text at
                        // either level; a unary + then returns its operand unchanged, because the
                        // second operand is empty. So "AB"+"C"="ABC" is True.
                        if (m_bCanCondition == true && m_eCompareType == EnumCompareType.Char)
                            return (sOperand1 + sOperand2);

                        switch (oOperator.PrecedenceLevel)
                        {
                            case EnumPrecedence.LEVEL3:
                                {
                                    nOperand1 = Parse(sOperand1);
                                    nOperand2 = Parse(sOperand2);

                                    return (ToString(nOperand2 + nOperand1));
                                }
                            case EnumPrecedence.LEVEL6:
                                {
                                    nOperand1 = Parse(sOperand1);

                                    return (ToString(nOperand1));
                                }
                            default:
                                throw new Exception("UnknownOperator");
                        }
                    }
                case "-":
                    {
                        switch (oOperator.PrecedenceLevel)
                        {
                            case EnumPrecedence.LEVEL3:
                                {
                                    nOperand1 = Parse(sOperand1);
                                    nOperand2 = Parse(sOperand2);

                                    return (ToString(nOperand1 - nOperand2));
                                }
                            case EnumPrecedence.LEVEL6:
                                {
                                    nOperand1 = Parse(sOperand1);

                                    return (ToString(-1 * nOperand1));
                                }
                            default:
                                throw new Exception("UnknownOperator");
                        }
                    }

                #endregion

                #region Level 4

                case "*":
                    {
                        nOperand1 = Parse(sOperand1);
                        nOperand2 = Parse(sOperand2);

                        return (ToString(nOperand2 * nOperand1));
                    }
                case "/":
                    {
                        nOperand1 = Parse(sOperand1);
                        nOperand2 = Parse(sOperand2);

                        // Decimal division throws DivideByZeroException for a zero divisor, which
                        // Run reports. 1/3 keeps 28 significant digits, and ToString rounds that
                        // to 25 fractional digits.
                        return (ToString(nOperand1 / nOperand2));
                    }
                // Integer division: both operands are truncated toward zero, divided, and the
                // quotient truncated toward zero again. 7.9\2.5 becomes 7/2 = 3.5, giving 3; -7\2
                // gives -3.5, giving -3. A divisor between -1 and 1, such as 0.5, truncates to 0
                // and throws DivideByZeroException.
                case "\\":
                    {
                        nOperand1 = Parse(sOperand1);
                        nOperand2 = Parse(sOperand2);

                        decimal nTempOp1 = nOperand1 > 0 ? Math.Floor(nOperand1) : Math.Ceiling(nOperand1);
                        decimal nTempOp2 = nOperand2 > 0 ? Math.Floor(nOperand2) : Math.Ceiling(nOperand2);

                        decimal nTempTempOp = nTempOp1 / nTempOp2;

                        return (ToString(nTempTempOp > 0 ? Math.Floor(nTempTempOp) : Math.Ceiling(nTempTempOp)));
                    }

                #endregion

                #region Level 1

                // Numeric mode parses both sides, so 1.0=1 is True. The string path compares text,
                // where 1.0 and 1 differ and so do "a" and "A".
                case "=":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 == nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult == 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }
                case "<>":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 != nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult != 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }

                #endregion

                #region Level 2

                // The ordered comparisons follow the same split. In string mode "10"<"9" is True,
                // because text compares character by character, while numeric mode gives False.
                case "<":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 < nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult < 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }
                case ">":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 > nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult > 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }
                case "<=":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 <= nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult <= 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }
                case ">=":
                    {
                        if (m_eCompareType == EnumCompareType.Numeric)
                        {
                            nOperand1 = Parse(sOperand1);
                            nOperand2 = Parse(sOperand2);

                            if (nOperand1 >= nOperand2)
                                return (TrueValue);

                            return (FalseValue);
                        }
                        else
                        {
                            int nCompareResult = string.Compare(sOperand1, sOperand2, false, CultureInfo.InvariantCulture);
                            if (nCompareResult >= 0)
                                return (TrueValue);
                            return (FalseValue);
                        }
                    }

                #endregion

                default:
                    throw new Exception("UnknownOperator");
            }
        }

        /// <summary>
        /// Runs a registered function: the name is looked up again in the settings' registry, its
        /// argument list is evaluated from the queue, and FunctionInfo.Run produces the result
        /// text. A false return from Run throws FunctionRun, which ends the whole evaluation.
        /// </summary>
        private string CalcFunction(string sFunction, Queue oTokens)
        {
            FunctionInfo oFunctionInfo = m_oCommonSettings.FunctionInfos.GetFunction(sFunction);
            if (oFunctionInfo == null)
                throw new Exception("UnknownFunction");

            // Arguments are read before Run, which leaves the queue at the token after the call's
            // ), where the enclosing level continues.
            List<string> oArguments = Arguments(oTokens, sFunction);

            string sValue;
            if (oFunctionInfo.Run(oArguments, out sValue) == false)
                throw new Exception("FunctionRun");

            return (sValue);
        }

        #endregion
    }
}
