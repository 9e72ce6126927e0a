/*
 * Evaluates an expression over defined variables, building on MLCalculateBase and supplying the
 * lookups that the base class declares: key, name, length, item by name and value by key. The
 * constructor stores the expression and the definitions. Run stores the current variable values in
 * m_oVariableValueItems before evaluating, and GetValue reads that list, so it needs a list set by
 * Run. Test runs turn TestCalculateItem entries into local variable values, and GetTestDialogItem
 * lists the variables found by analysing the expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Variable
{
    /// <summary>
    /// 変数計算クラス
    /// </summary>
    public class MLCalculateVariable : MLCalculateBase
    {
        /// <summary>
        /// 変数定義データ
        /// </summary>
        private List<VariableItem> m_oVariables;

        /// <summary>
        /// 実行時の変数値リスト
        /// </summary>
        private ArrayOfVariableValueItem m_oVariableValueItems;

        /// <summary>
        /// デフォルトコンストラクタです
        /// </summary>
        /// <param name="sExpression">判定式</param>
        /// <param name="oVariables">変数定義データ</param>
        /// <param name="sCodePageName">コードページ名</param>
        public MLCalculateVariable(string sExpression, List<VariableItem> oVariables, string sCodePageName)
            : base(sCodePageName, false, EnumCompareType.Numeric)
        {
            // m_sExpression belongs to the base class; the base constructor receives the code page
            // name, false and numeric comparison.
            m_sExpression = sExpression;
            m_oVariables = oVariables;
        }

        /// <summary>
        /// 計算を行う
        /// </summary>
        /// <param name="oItems">変数値リスト</param>
        /// <param name="sResult">実行結果</param>
        /// <param name="sError">エラーメッセージ</param>
        /// <returns>成功時:ture / 失敗時:false</returns>
        public bool Run(ArrayOfVariableValueItem oItems, out string sResult, out string sError)
        {
            sResult = string.Empty;
            sError = string.Empty;
            try
            {
                // The values are stored before evaluation because GetValue looks them up in this
                // field, not in a parameter.
                m_oVariableValueItems = oItems;
                return Run(out sResult, out sError);
            }
            catch (Exception oException)
            {
                // Any exception from the evaluation becomes the error message and a false result
                // instead of propagating.
                sError = oException.Message;
            }
            return false;
        }

        /// <summary>
        /// 判定式テスト用番号+入力値情報リストと名称一致する変数の結果を更新する
        /// </summary>
        /// <param name="oItems">判定式テスト用番号+入力値情報リスト</param>
        /// <param name="sResult">実行結果</param>
        /// <param name="sError">エラーメッセージ</param>
        /// <returns>成功時:ture / 失敗時:false</returns>
        public bool Run(List<TestCalculateItem> oItems, out string sResult, out string sError)
        {
            // 戻り値を初期化
            sResult = string.Empty;
            sError = string.Empty;

            ArrayOfVariableValueItem oVariableValueItems = new ArrayOfVariableValueItem();
            foreach (TestCalculateItem oItem in oItems)
            {
                // Each test item becomes a Local-reference value with the same number, value and
                // input length.
                oVariableValueItems.Add(
                    new VariableValueItem()
                    {
                        Reference = EnumVariableReference.Local,
                        Number = oItem.Number,
                        Value = oItem.Value,
                        InputLength = oItem.InputLength
                    }
                );
            }

            // 実行する
            return Run(oVariableValueItems, out sResult, out sError);
        }

        /// <summary>
        /// 判定式の解析を行う
        /// </summary>
        /// <param name="sError">エラーメッセージ</param>
        /// <returns>成功時:ture / 失敗時:false</returns>
        public bool Analyze(out string sError)
        {
            // 戻り値を初期化
            sError = string.Empty;

            List<object> oAnalyzeDatas;
            // The analysis results are discarded; only the success flag and the error text are
            // passed back.
            return Analyze(out oAnalyzeDatas, out sError);
        }

        /// <summary>
        /// テストダイアログに利用する変数番号＋値の情報リストを取得する
        /// </summary>
        /// <param name="oTestCalculateItems">テストダイアログに利用する変数番号＋値の情報リスト</param>
        /// <returns>成功時:ture / 失敗時:false</returns>
        public bool GetTestDialogItem(out List<TestCalculateItem> oTestCalculateItems)
        {
            // 戻り値を初期化
            oTestCalculateItems = new List<TestCalculateItem>();

            // 判定式を解析
            List<object> oAnalyzeDatas;
            string sError;
            // When analysis fails, the output list stays empty and the error text is not passed
            // on.
            if (!Analyze(out oAnalyzeDatas, out sError))
            {
                return false;
            }

            // 変数のみ抽出
            if (oAnalyzeDatas != null)
            {
                foreach (object oItem in oAnalyzeDatas)
                {
                    // Only VariableItem entries are kept; every other kind of entry in the
                    // analysis result is skipped.
                    if (oItem is VariableItem)
                    {
                        // 入力値情報リストを作成
                        oTestCalculateItems.Add(new TestCalculateItem(oItem as VariableItem));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Keyを取得する
        /// </summary>
        /// <param name="oVariableItem">対象格納データ</param>
        /// <returns>Key</returns>
        protected override object GetKey(object oVariableItem)
        {
            // The key is the variable's Number, which GetValue matches against each value item
            // with Equals.
            return (oVariableItem as VariableItem).Number;
        }

        /// <summary>
        /// 名称を取得する
        /// </summary>
        /// <param name="oVariableItem">対象格納データ</param>
        /// <returns>名称</returns>
        protected override string GetName(object oVariableItem)
        {
            return (oVariableItem as VariableItem).Name;
        }

        /// <summary>
        /// 入力桁数を取得する
        /// </summary>
        /// <param name="oVariableItem">対象格納データ</param>
        /// <returns>入力桁数</returns>
        protected override int GetLength(object oVariableItem)
        {
            return (oVariableItem as VariableItem).Length;
        }

        /// <summary>
        /// 指定した名称が対象のデータを取得する
        /// </summary>
        /// <param name="sName">名称</param>
        /// <returns>データ</returns>
        protected override object GetItem(string sName)
        {
            // Returns the first definition whose Name matches exactly, or null when none matches.
            return (from oItem in m_oVariables where oItem.Name == sName select oItem).FirstOrDefault();
        }

        /// <summary>
        /// 指定したKeyが対象の値を取得する
        /// </summary>
        /// <param name="oKey">Key</param>
        /// <param name="nSPos">開始桁</param>
        /// <param name="nEPos">終了桁</param>
        /// <returns>指定したKeyが対象の値</returns>
        protected override string GetValue(object oKey, int nSPos, int nEPos, bool bIsNumeric)
        {
            // エンコーディングを取得
            MLEncoding oMLEncoding = new MLEncoding(m_sCodePageName);

            // Keyと一致する変数を取得
            IEnumerable<VariableValueItem> oVariableValueItems = from oItem in m_oVariableValueItems where oItem.Number.Equals(oKey) select oItem;
            // Only the first matching value is used, because the loop body always returns.
            foreach (var oVariableValueItem in oVariableValueItems)
            {
                // 初期化
                string sValue = string.Empty;
                //-------------------------------------------------------------
                // ①変数値を取得
                //-------------------------------------------------------------
                sValue = oVariableValueItem.Value;
                // Trailing spaces are dropped before the bytes are counted, so padding never
                // counts as content.
                if (!string.IsNullOrEmpty(sValue))
                {
                    // 右側スペースを削除
                    sValue = sValue.TrimEnd();
                }
        
		        //-------------------------------------------------------------
		        // ②開始桁,終了桁を基に値を取得
                //-------------------------------------------------------------
                int nByteCount = oMLEncoding.LenB(sValue);
                // Worked example: "ABCDE  " trims to "ABCDE". If LenB gives 5, positions 2..9 take
                // the clamped branch with MidB start 2 and length 5-2+1 = 4. Positions 6..8 give
                // an empty value because 6 > 5, and positions 3..2 give an empty value because the
                // start is after the end.
                if (nSPos > nByteCount)
                {
                    sValue = string.Empty;
                }
                else if (nSPos > nEPos)
                {
                    sValue = string.Empty;
                }
                else if (nEPos > nByteCount)
                {
                    // An end position past the value is clamped to its last byte.
                    sValue = oMLEncoding.MidB(sValue, nSPos, nByteCount - nSPos + 1);
                }
                else
                {
                    sValue = oMLEncoding.MidB(sValue, nSPos, nEPos - nSPos + 1);
                }

		        //-------------------------------------------------------------
		        // ③戻り値に値を格納
		        //-------------------------------------------------------------
                return ConvertEmptyOrZero(sValue, bIsNumeric);
            }
            // When no value has the key, an empty value goes through ConvertEmptyOrZero, just as a
            // found value would.
            return ConvertEmptyOrZero(string.Empty, bIsNumeric);
        }
    }
}
