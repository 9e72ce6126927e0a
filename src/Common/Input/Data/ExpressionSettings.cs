/*
 * Holds a calculation expression as text together with its parsed form, a list of calculate
 * operators, and converts between the two. CreateOperators parses the current Expression through a
 * calculation object built from input items or from variables, and stores the resulting operators,
 * or null on failure. CreateExpression does the reverse: it rebuilds Expression from the stored
 * operators and rewrites variable tokens with names looked up by key. CanCalculatePrintNumber
 * takes the stored operators and a set of input values and checks that every variable in the
 * expression yields an integer in range, with the print-number item held to a minimum of 1. Each
 * overload pair does the same work for a different kind of item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 入力項目から取得した文字列を編集して表示 : ExpressionSettings
    /// </summary>
    /// <remarks>
    /// @class      ExpressionSettings
    /// @brief      入力項目から取得した文字列を編集して表示
    /// 
    /// @date        2014/04/04
    /// </remarks>
    [Serializable]
    public class ExpressionSettings : MLDataBase
    {
        /// <summary>
        /// Starts empty rather than null, so the CreateMLCalculate methods receive an empty string
        /// when no expression has been set.
        /// </summary>
        private String m_sExpression = String.Empty;
        /// <summary>
        /// 計算の式
        /// </summary>
        public String Expression
        {
            get
            {
                return m_sExpression;
            }
            set
            {
                if (value != m_sExpression)
                {
                    m_sExpression = value;
                    NotifyPropertyChanged("Expression");
                }
            }
        }

        /// <summary>
        /// Starts as an empty list; CreateOperators sets it to null when parsing fails, and the
        /// methods that read it check for null first.
        /// </summary>
        private ArrayOfMLCalculateOperator m_oOperators = new ArrayOfMLCalculateOperator();
        /// <summary>
        /// 計算オペレータ
        /// </summary>
        public ArrayOfMLCalculateOperator Operators
        {
            get
            {
                return m_oOperators;
            }
            set
            {
                if (value != m_oOperators)
                {
                    m_oOperators = value;
                    NotifyPropertyChanged("Operators");
                }
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns>設定</returns>
        public override object Clone()
        {
            ExpressionSettings sett = new ExpressionSettings()
            {
                Expression = this.Expression,
            };
            // A null operator list stays null on the copy; otherwise the copy gets its own cloned
            // list.
            if( this.Operators != null )
            {
                sett.Operators = this.Operators.Clone() as ArrayOfMLCalculateOperator;
            }
            else
            {
                sett.Operators = null;
            }
            return sett;
        }

        /// <summary>
        /// 計算オブジェクトを返します。（入力）
        /// </summary>
        /// <param name="oInputs">入力項目一覧</param>
        /// <param name="sCodePageName">コードページ</param>
        /// <returns>計算オブジェクト</returns>
        public MLCalculateInput CreateMLCalculate(List<Input> oInputs, string sCodePageName)
        {
            // A new calculation object is built from the expression field on each call, so the
            // current Expression is always the one parsed.
            return new MLCalculateInput(m_sExpression, oInputs, sCodePageName);
        }

        /// <summary>
        /// 計算オブジェクトを返します。（入力）
        /// </summary>
        /// <param name="oVariables">変数一覧</param>
        /// <param name="sCodePageName">コードページ</param>
        /// <returns>計算オブジェクト</returns>
        public MLCalculateVariable CreateMLCalculate(List<VariableItem> oVariables, string sCodePageName)
        {
            return new MLCalculateVariable(m_sExpression, oVariables, sCodePageName);
        }

        /// <summary>
        /// 計算オブジェクト（演算子の配列）を作成します。（入力）
        /// </summary>
        /// <param name="oInputs">入力項目一覧</param>
        /// <param name="sCodePageName">コードページ</param>
        /// <param name="sError">エラーメッセージ</param>
        /// <returns>true : 成功 / false : 失敗 (エラー時)</returns>
        public Boolean CreateOperators(List<Input> oInputs, string sCodePageName, out string sError)
        {
            sError = string.Empty;
            // The expression is parsed against the given inputs; GetOperators reports success and
            // fills ops and sError.
            MLCalculateInput calc = CreateMLCalculate(oInputs, sCodePageName);
            ArrayOfMLCalculateOperator ops;
            Boolean ret = calc.GetOperators(out ops, out sError);
            // On success the parsed list replaces Operators; on failure Operators becomes null, so
            // a later CreateExpression writes an empty Expression and CanCalculatePrintNumber
            // returns false.
            if (ret)
            {
                //成功
                Operators = ops;
                return true;
            }
            else
            {
                //失敗
                Operators = null;
                return false;
            }
        }

        /// <summary>
        /// 計算オブジェクト（演算子の配列）を作成します。（入力）
        /// </summary>
        /// <param name="oVariables">変数一覧</param>
        /// <param name="sCodePageName">コードページ</param>
        /// <param name="sError">エラーメッセージ</param>
        /// <returns>true : 成功 / false : 失敗 (エラー時)</returns>
        public Boolean CreateOperators(List<VariableItem> oVariables, string sCodePageName, out string sError)
        {
            sError = string.Empty;
            // Works like the input overload, but variables are resolved from oVariables, and the
            // result replaces or clears Operators in the same way.
            MLCalculateVariable calc = CreateMLCalculate(oVariables, sCodePageName);
            ArrayOfMLCalculateOperator ops;
            Boolean ret = calc.GetOperators(out ops, out sError);
            if (ret)
            {
                //成功
                Operators = ops;
                return true;
            }
            else
            {
                //失敗
                Operators = null;
                return false;
            }
        }

        /// <summary>
        /// 演算子配列から、計算の式を作成します。
        /// </summary>
        /// <param name="oInputs">入力項目一覧</param>
        public void CreateExpression(List<Input> oInputs)
        {
            // Expression ends up empty when Operators is null.
            String calcExp = String.Empty;
            if (this.Operators != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (MLCalculateOperator op in this.Operators)
                {
                    // Tokens are joined with single spaces and no leading space. For example, a
                    // variable token, then *, then 2 gives [Qty,1,3] * 2 once the variable is
                    // renamed below.
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    if (op.TokenClass == EnumTokenClass.VARIABLE)
                    {
                        // Finds the names of inputs whose ObjectID equals the operator key;
                        // oInputs is read only here, so LINQ throws on a null list only when a
                        // variable token is present.
                        IEnumerable<String> vars = oInputs.Where(delegate(Input oItem)
                        {
                            return oItem.ObjectID.Equals(op.Key);
                        }).Select(delegate(Input oItem)
                        {
                            return oItem.Name;
                        });
                        String varName = String.Empty;
                        // When several inputs share the key, the last matching name is kept.
                        foreach (String name in vars)
                        {
                            varName = name;
                        }
                        if (!String.IsNullOrEmpty(varName))
                        {
                            // Rewrites the operator's own Token, so the stored Operators change as
                            // well; an input named Qty with SPos 1 and EPos 3 gives [Qty,1,3].
                            // With no matching name, the existing token is kept.
                            op.Token = String.Format("[{0},{1},{2}]", varName, op.SPos, op.EPos);
                        }
                    }
                    sb.Append(op.Token);
                }
                calcExp = sb.ToString();
            }
            this.Expression = calcExp;
        }

        /// <summary>
        /// 演算子配列から、計算の式を作成します。
        /// </summary>
        /// <param name="oVariables">変数一覧</param>
        public void CreateExpression(List<VariableItem> oVariables)
        {
            // Same rebuild as the input overload, but variable names are matched by comparing each
            // variable's Number with the operator key.
            String calcExp = String.Empty;
            if (this.Operators != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (MLCalculateOperator op in this.Operators)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    if (op.TokenClass == EnumTokenClass.VARIABLE)
                    {
                        IEnumerable<String> vars = oVariables.Where(delegate(VariableItem oItem)
                        {
                            return oItem.Number.Equals(op.Key);
                        }).Select(delegate(VariableItem oItem)
                        {
                            return oItem.Name;
                        });
                        String varName = String.Empty;
                        foreach (String name in vars)
                        {
                            varName = name;
                        }
                        if (!String.IsNullOrEmpty(varName))
                        {
                            op.Token = String.Format("[{0},{1},{2}]", varName, op.SPos, op.EPos);
                        }
                    }
                    sb.Append(op.Token);
                }
                calcExp = sb.ToString();
            }
            this.Expression = calcExp;
        }

        /// <summary>
        /// 計算の結果から印字数を返すことがある場合、返すことができる印字数かどうか。
        /// </summary>
        /// <param name="PrintNumberObjectID">印字数の項目ＩＤ</param>
        /// <param name="InputValues">入力一覧</param>
        /// <param name="sCodePage">コードページ</param>
        /// <returns></returns>
        public Boolean CanCalculatePrintNumber(String PrintNumberObjectID, IEnumerable<InputValueItem> InputValues, String sCodePage)
        {
            //オペレータがなければ、変更ありでチェックしない
            if ((this.Operators == null) || (this.Operators.Count < 1))
            {
                return false;
            }
            //変数
            foreach (MLCalculateOperator item in this.Operators)
            {
                // Only variable operators with a non-empty string key are checked; literal tokens
                // and keys of other types are skipped and cannot make the result false.
                if ((item != null) && (item.TokenClass == EnumTokenClass.VARIABLE) && (item.Key is string))
                {
                    string sOperatorObjectID = item.Key as string;
                    if (!string.IsNullOrEmpty(sOperatorObjectID))
                    {
                        //印字数項目か
                        bool blnIsPrintNumberItem = (PrintNumberObjectID == sOperatorObjectID);

                        //印字数項目の最小、最大
                        int nPrintNumberMin = 0;
                        // The print-number item must fall between 1 and 999999, and any other
                        // variable between 0 and 999999.
                        int nPrintNumberMax = 999999;
                        if (blnIsPrintNumberItem == true)
                        {
                            nPrintNumberMin = 1;
                        }

                        //入力一覧から、計算に使用しているもの（同じＩＤのもの）を1個を取得
                        IEnumerable<InputValueItem> input = InputValues.Where(delegate(InputValueItem oItem)
                            {
                                return ((oItem != null) && (oItem.ObjectID == sOperatorObjectID));
                            });

                        //変数に対し、入力が見つからなければＮＧ 入力一覧の使用箇所で一致する項目がない時点でＮＧ
                        if ((input == null) || (input.Count<InputValueItem>() != 1))
                        {
                            // Exactly one input value must match the key, so duplicate entries
                            // fail the check as well as missing ones.
                            return false;
                        }

                        // Only the SPos to EPos slice of the matching value is parsed, not the
                        // whole value.
                        string sCalcValue = GetCalculateValueString(input.First().Value, item.SPos, item.EPos, sCodePage);

                        // The parsed value is then held to the range chosen above: a slice of 0
                        // passes for an ordinary input but fails for the print-number item, and
                        // 1000000 fails for both.
                        int nResult;
                        if (blnIsPrintNumberItem == true)
                        {
                            //印字数の抽出
                            if (Library.TryParsePrintQuantity(sCalcValue, out nResult) == false)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            //他の入力項目はパース
                            if (!int.TryParse(sCalcValue, out nResult))
                            {
                                return false;
                            }
                        }

                        //範囲外
                        if ((nResult < nPrintNumberMin) || (nPrintNumberMax < nResult))
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached only when every checked variable passed; an operator list that contains no
            // variables also returns true.
            return true;
        }
        /// <summary>
        /// Same check as the overload above, but over TestCalculateItem values; the matching,
        /// slicing, ranges and return values are identical.
        /// </summary>
        public Boolean CanCalculatePrintNumber(String PrintNumberObjectID, IEnumerable<TestCalculateItem> InputValues, String sCodePage)
        {
            //オペレータがなければ、変更ありでチェックしない
            if ((this.Operators == null) || (this.Operators.Count < 1))
            {
                return false;
            }
            //変数
            foreach (MLCalculateOperator item in this.Operators)
            {
                if ((item != null) && (item.TokenClass == EnumTokenClass.VARIABLE) && (item.Key is string))
                {
                    string sOperatorObjectID = item.Key as string;
                    if (!string.IsNullOrEmpty(sOperatorObjectID))
                    {
                        //印字数項目か
                        bool blnIsPrintNumberItem = (PrintNumberObjectID == sOperatorObjectID);

                        //印字数項目の最小、最大
                        int nPrintNumberMin = 0;
                        int nPrintNumberMax = 999999;
                        if (blnIsPrintNumberItem == true)
                        {
                            nPrintNumberMin = 1;
                        }

                        //入力一覧から、計算に使用しているもの（同じＩＤのもの）を1個を取得
                        IEnumerable<TestCalculateItem> input = InputValues.Where(delegate(TestCalculateItem oItem)
                        {
                            return ((oItem != null) && (oItem.ObjectID == sOperatorObjectID));
                        });

                        //変数に対し、入力が見つからなければＮＧ 入力一覧の使用箇所で一致する項目がない時点でＮＧ
                        if ((input == null) || (input.Count<TestCalculateItem>() != 1))
                        {
                            return false;
                        }

                        string sCalcValue = GetCalculateValueString(input.First().Value, item.SPos, item.EPos, sCodePage);

                        int nResult;
                        if (blnIsPrintNumberItem == true)
                        {
                            //印字数の抽出
                            if (Library.TryParsePrintQuantity(sCalcValue, out nResult) == false)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            //他の入力項目はパース
                            if (!int.TryParse(sCalcValue, out nResult))
                            {
                                return false;
                            }
                        }

                        //範囲外
                        if ((nResult < nPrintNumberMin) || (nPrintNumberMax < nResult))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 演算子に従って文字列を切り出す
        /// </summary>
        /// <param name="sInputValue">素の入力結果文字列</param>
        /// <param name="nSPos">開始位置</param>
        /// <param name="nEPos">終了位置</param>
        /// <param name="sCodePage">コードページ</param>
        /// <returns>切り出し結果文字列</returns>
        private static String GetCalculateValueString(String sInputValue, int nSPos, int nEPos, String sCodePage)
        {
            // LenB and MidB come from an MLEncoding for the given code page, so positions and
            // lengths are measured as that class measures them rather than in chars.
            MLEncoding enc = new MLEncoding(sCodePage);
            String sVal = sInputValue;
            if (!String.IsNullOrEmpty(sVal))
            {
                // Trailing whitespace is removed before measuring, so padding does not count
                // toward the slice.
                sVal = sVal.TrimEnd();
            }
            int nLenb = enc.LenB(sVal);
            // A start past the end of the value, or a start after the end position, yields an
            // empty string.
            if (nSPos > nLenb)
            {
                return String.Empty;
            }
            if (nSPos > nEPos )
            {
                return String.Empty;
            }
            // The range is inclusive and the end is clamped to the value's length: SPos 2 and EPos
            // 4 ask for a length of 3, and SPos 3 and EPos 10 on a value of length 5 ask for 5 - 3
            // + 1 = 3.
            if (nEPos > nLenb)
            {
                return enc.MidB(sVal, nSPos, nLenb - nSPos + 1);
            }
            else
            {
                return enc.MidB(sVal, nSPos, nEPos - nSPos + 1);
            }
        }
    }
}
