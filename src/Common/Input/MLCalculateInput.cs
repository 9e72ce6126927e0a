/*
 * Evaluates a calculation expression against input values, supplying overrides for key, name,
 * length, item and value lookups. The constructor keeps the expression and the list of input
 * definitions. Run takes the values to use, either directly or built from test-dialog items,
 * stores them in a field and calls the base Run, turning any exception into an error message.
 * GetValue cuts a byte range out of the matching value and normalises it, and GetTestDialogItem
 * turns each analysed input into a test item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// ⑭　レイアウト右上の入力値から、数式データを計算する。
    /// </summary>
    public class MLCalculateInput : MLCalculateBase
    {
        /// <summary>
        /// Input definitions that GetItem searches by name. They are set once, in the constructor.
        /// </summary>
        private List<TELRIVIA.MLV5.Common.Input.Data.Input> m_oInputs;
        /// <summary>
        /// The values for the current Run. GetValue reads them, so Run must set them before any
        /// value is requested.
        /// </summary>
        private ArrayOfInputValueItem m_oInputValueItems;
        /// <summary>
        /// When true, GetValue passes each extracted value through TryParsePrintQuantity.
        /// </summary>
        private bool m_bIsTryParseInputValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sExpression">変換前の式</param>
        /// <param name="oInputs">入力・入力文字列バインドデータ情報クラス　コレクション</param>
        /// <param name="sCodePageName">使用するコードページ名(CodePageProperty内の物)</param>
        public MLCalculateInput(string sExpression, List<TELRIVIA.MLV5.Common.Input.Data.Input> oInputs, string sCodePageName)
            : base(sCodePageName, false, EnumCompareType.Numeric)
        {
            // m_sExpression belongs to the base class. The input list is kept by reference, so
            // GetItem sees any later changes to it.
            m_sExpression = sExpression;
            m_oInputs = oInputs;
        }

        /// <summary>
        ///  実行
        /// </summary>
        /// <param name="oItems">ArrayOfInputValueItem</param>
        /// <param name="bIsTryParseInputValue">入力値の数値検査を実施する場合はtrue</param>
        /// <param name="sResult">実行結果</param>
        /// <param name="sError">実行エラーが起きた場合のエラー文言</param>
        /// <returns>正常:true,エラー:false</returns>
        public bool Run(ArrayOfInputValueItem oItems, bool bIsTryParseInputValue, out string sResult, out string sError)
        {
            // 入力文字列解析時数値検査
            m_bIsTryParseInputValue = bIsTryParseInputValue;

            sResult = string.Empty;
            sError = string.Empty;

            // テスト計算ボタン
            try
            {
                // 計算値リストをセット
                m_oInputValueItems = oItems;

                // Any exception thrown during the base Run is caught, and its message is returned
                // in sError with a result of false.
                return Run(out sResult, out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="oItems">計算入力値リスト</param>
        /// <param name="bIsTryParseInputValue">入力値の数値検査を実施する場合はtrue</param>
        /// <param name="sResult">計算結果</param>
        /// <param name="sError">エラー情報</param>
        /// <returns>true:正常終了 false:エラー</returns>
        public bool Run(List<TELRIVIA.MLV5.Common.Input.Data.TestCalculateItem> oItems, bool bIsTryParseInputValue, out string sResult, out string sError)
        {
            sResult = string.Empty;
            sError = string.Empty;

            ArrayOfInputValueItem oInputValue = new ArrayOfInputValueItem();
            foreach (TELRIVIA.MLV5.Common.Input.Data.TestCalculateItem oItem in oItems)
            {
                // Each test item's ObjectID, Value and InputLength are copied into a new input
                // value item, in list order.
                oInputValue.Add(new InputValueItem() { ObjectID = oItem.ObjectID, Value = oItem.Value, InputLength = oItem.InputLength });
            }

            return Run(oInputValue, bIsTryParseInputValue, out sResult, out sError);
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="sError">エラー内容</param>
        /// <returns>True:正常終了、False:エラー</returns>
        public bool Analyze(out string sError)
        {
            sError = string.Empty;

            List<object> oItems;
            // The analysed item list is discarded, and only success and the error text are
            // returned.
            if (!Analyze(out oItems, out sError))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="oTestCalculateItems">計算入力値リスト</param>
        /// <returns>true:正常終了 false:エラー</returns>
        public bool GetTestDialogItem(out List<TELRIVIA.MLV5.Common.Input.Data.TestCalculateItem> oTestCalculateItems)
        {
            oTestCalculateItems = new List<TELRIVIA.MLV5.Common.Input.Data.TestCalculateItem>();

            List<object> oItems;
            string sError;
            // On failure, the out list stays empty and the error text is dropped.
            if (!Analyze(out oItems, out sError))
            {
                return false;
            }

            if (oItems != null)
            {
                foreach (object item in oItems)
                {
                    // Only objects that are Inputs become test items, and any other kind of
                    // analysed item is skipped.
                    if (item is TELRIVIA.MLV5.Common.Input.Data.Input)
                    {
                        oTestCalculateItems.Add(new TELRIVIA.MLV5.Common.Input.Data.TestCalculateItem((TELRIVIA.MLV5.Common.Input.Data.Input)item));
                    }
                }
            }

            return true;
        }

        protected override object GetKey(object oInput)
        {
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
            // When several inputs share the name, the one with the lowest InputOrder is returned.
            // The result is null when none matches.
            return (from oItem in m_oInputs
                    where oItem.Name == sName
                    orderby oItem.InputOrder
                    select oItem).FirstOrDefault();
        }

        protected override string GetValue(object oKey, int nSPos, int nEPos, bool bIsNumeric)
        {
            MLEncoding oEncoding = new MLEncoding(m_sCodePageName);

            string sResult = string.Empty;

            // Matching uses Equals on ObjectID, so the key must have the same type and value. With
            // no match, the result stays empty before the zero conversion.
            var oValues = from oItem in m_oInputValueItems
                          where oItem.ObjectID.Equals(oKey)
                          select oItem;

            foreach (InputValueItem oItem in oValues)
            {
                // スペースを除去しないで抽出する
                string sValue = oItem.Value;
                if (!string.IsNullOrEmpty(sValue))
                {
                    // TrimEnd with an empty array removes only trailing white space. Leading
                    // spaces stay, so positions count from the first character as typed.
                    sValue = sValue.TrimEnd(new char[0]);
                }

                // Worked example: if LenB gives 5, then SPos 6 returns empty; SPos 2 with EPos 10
                // takes 5 - 2 + 1 = 4 bytes from position 2; SPos 2 with EPos 3 takes 2 bytes.
                int nLengthB = oEncoding.LenB(sValue);

                // 指定した位置より大きい場合は空文字で返す
                if (nSPos > nLengthB)
                {
                    sResult = string.Empty;
                    break;
                }

                // 終了位置より開始位置が大きい場合は例外(入力データに『桁』の抽出がなくても入るので)
                if (nSPos > nEPos)
                {
                    sResult = string.Empty;
                    break;
                }

                // 終了位置が文字列の長さより大きい場合、開始位置から文字列の最後まで抽出する
                if (nEPos > nLengthB)
                {
                    sResult = oEncoding.MidB(sValue, nSPos, nLengthB - nSPos + 1);
                    break;
                }

                // 開始位置から終了位置までの文字列を抽出する
                sResult = oEncoding.MidB(sValue, nSPos, nEPos - nSPos + 1);
                // Every branch breaks, so only the first matching value item is used, even when
                // several share the ObjectID.
                break;
            }

            // 数値が短いか0の時は"0"を変換する
            sResult = ConvertEmptyOrZero(sResult, bIsNumeric);

            if (m_bIsTryParseInputValue)
            {
                // 入力値の数値検査を実施する場合
                string sNumber;
                Library.TryParsePrintQuantity(sResult, out sNumber);
                // The parsed text replaces the result whatever TryParsePrintQuantity returns.
                sResult = sNumber;
            }

            return sResult;
        }
    }
}
