/*
 * Splits GS1 data for an AI symbol variable into AI/value pairs, converts each value and rebuilds
 * it as a print string and a human-readable comment. Create collects the AI settings of the
 * variable's AI children into m_oAISettings. Split reads bracketed AIs, marked by \x07/\x08 or by
 * parentheses. For unbracketed data it matches those settings in list order. Make passes each pair
 * through its setting's ConvData and joins the results. For barcodes it also inserts GS after a
 * variable-length AI when another element follows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// AI(GS1アプリケーション識別子)シンボル変数の編集です。
    /// 編集後のデータは AI を '\x07' と '\x08' で囲み、可変長 AI の後に続きがあれば
    /// FNC1 の代わりに GS('\x1D') を入れた並びです。
    /// </summary>
    public class AIEdit
    {
        /// <summary>AI の開始文字</summary>
        public const char AIStart = (char)0x07;

        /// <summary>AI の終了文字</summary>
        public const char AIEnd = (char)0x08;

        /// <summary>FNC1(可変長 AI の区切り)</summary>
        public const char FunctionCode1 = (char)0x1D;

        /// <summary>シンボル変数の AI 設定(子要素の順)</summary>
        private List<AISettingInfo> m_oAISettings = new List<AISettingInfo>();

        /// <summary>
        /// シンボル変数の AI 子要素から編集情報を作ります。
        /// </summary>
        /// <param name="oVariable">AI シンボル変数</param>
        /// <param name="oVariables">変数一覧</param>
        /// <returns>AI 編集情報</returns>
        public static AIEdit Create(VariableItem oVariable, ArrayOfVariable oVariables)
        {
            AIEdit oAIEdit = new AIEdit();
            // Children that are not AI type or that have no setting are skipped. The list order
            // kept here is the order Split demands for unbracketed data.
            foreach (VariableItem oChild in oVariables.GetChildVariables(oVariable.Number))
            {
                if (oChild.Type == EnumVariableType.AI && oChild.AISettingInfo != null)
                {
                    oAIEdit.m_oAISettings.Add(oChild.AISettingInfo);
                }
            }
            return oAIEdit;
        }

        /// <summary>
        /// AI とデータの組から AI 付きの文字列を作ります。
        /// </summary>
        public static void MakeString(StringCollection oAIs, StringCollection oData, out string sResult)
        {
            StringBuilder oBuilder = new StringBuilder();
            // Unmatched extra entries are dropped: 3 AIs with 2 data values give two elements. No
            // GS separators are added here.
            for (int i = 0; i < oAIs.Count && i < oData.Count; i++)
            {
                oBuilder.Append(AIStart).Append(oAIs[i]).Append(AIEnd).Append(oData[i]);
            }
            sResult = oBuilder.ToString();
        }

        /// <summary>
        /// ファンクションコードを取り除いて付加文字(人の読める文字)にします。
        /// </summary>
        public static string RemoveFuctionCode(string sData)
        {
            if (string.IsNullOrEmpty(sData))
            {
                return string.Empty;
            }
            // Only GS is removed; \x07/\x08 markers are left in place.
            return sData.Replace(FunctionCode1.ToString(), string.Empty);
        }

        /// <summary>
        /// データに含まれる AI が指定の AI だけかを返します。
        /// </summary>
        public bool IsOnlyAIContained(string sData, string sAI)
        {
            List<KeyValuePair<string, string>> oPairs;
            // Data that is empty or cannot be split returns false rather than a vacuous true.
            if (!Split(sData, out oPairs) || oPairs.Count == 0)
            {
                return false;
            }
            foreach (KeyValuePair<string, string> oPair in oPairs)
            {
                if (oPair.Key != sAI)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字として印字するデータ(AI 付き)と付加文字を作ります。
        /// </summary>
        public bool MakeTextString(MLEncoding oMLEncoding, string sData, out string sPrintData, out string sComment)
        {
            return Make(oMLEncoding, sData, false, out sPrintData, out sComment);
        }

        /// <summary>
        /// バーコードとして印字するデータと付加文字を作ります。
        /// GS1 DataBar(拡張型以外)は AI(01) だけを持てます。
        /// </summary>
        public bool MakeBarcodeString(MLEncoding oMLEncoding, string sData, bool bExpanded, bool bOmniDirectional,
            bool bDataMatrix, bool bQrCode, bool bGs1_128, out string sPrintData, out string sComment)
        {
            // An omnidirectional symbol is refused, with empty outputs, when it has any AI other
            // than 01 or when its data cannot be split.
            if (bOmniDirectional && !IsOnlyAIContained(sData, "01"))
            {
                sPrintData = string.Empty;
                sComment = string.Empty;
                return false;
            }
            return Make(oMLEncoding, sData, true, out sPrintData, out sComment);
        }

        /// <summary>
        /// データを AI ごとに検査して組み立て直します。
        /// </summary>
        private bool Make(MLEncoding oMLEncoding, string sData, bool bFunctionCode, out string sPrintData, out string sComment)
        {
            // The outputs are cleared first, so every failure path returns empty strings.
            sPrintData = string.Empty;
            sComment = string.Empty;

            List<KeyValuePair<string, string>> oPairs;
            if (!Split(sData, out oPairs) || oPairs.Count == 0)
            {
                return false;
            }

            StringBuilder oPrint = new StringBuilder();
            StringBuilder oComment = new StringBuilder();
            for (int i = 0; i < oPairs.Count; i++)
            {
                // An AI with no matching setting passes through unconverted and never gets a GS
                // after it.
                AISettingInfo oInfo = FindSetting(oPairs[i].Key);
                string sAI = oPairs[i].Key;
                string sValue = oPairs[i].Value;
                // ConvData may rewrite both the AI and the value. One failed conversion aborts the
                // whole string and discards the pairs already built.
                if (oInfo != null && !oInfo.ConvData(oMLEncoding, sValue, out sAI, out sValue))
                {
                    return false;
                }
                oPrint.Append(AIStart).Append(sAI).Append(AIEnd).Append(sValue);
                // The comment takes the form (01)04912345678904(10)ABC.
                oComment.Append('(').Append(sAI).Append(')').Append(sValue);
                // GS goes only between elements, never after the last, and only after a
                // variable-length AI. For example, 10=ABC followed by 17=... gives
                // \x0710\x08ABC\x1D\x0717\x08...
                if (bFunctionCode && i < oPairs.Count - 1 && oInfo != null && oInfo.IsVariable())
                {
                    oPrint.Append(FunctionCode1);
                }
            }
            sPrintData = oPrint.ToString();
            sComment = oComment.ToString();
            return true;
        }

        /// <summary>
        /// AI 設定を AI 番号で探します。
        /// </summary>
        private AISettingInfo FindSetting(string sAI)
        {
            foreach (AISettingInfo oInfo in m_oAISettings)
            {
                if (oInfo.AINumber == sAI)
                {
                    return oInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// データを AI と値の組に分けます。AI は '\x07'～'\x08' か '('～')' で囲むか、
        /// 囲みが無ければシンボル変数の AI 設定の順に AI 番号と桁数で読みます。
        /// </summary>
        private bool Split(string sData, out List<KeyValuePair<string, string>> oPairs)
        {
            oPairs = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(sData))
            {
                return false;
            }

            // GS is stripped and both marker styles become parentheses, so one loop parses either
            // bracketed form.
            string sWork = RemoveFuctionCode(sData).Replace(AIStart, '(').Replace(AIEnd, ')');
            if (sWork.StartsWith("("))
            {
                int nPos = 0;
                while (nPos < sWork.Length)
                {
                    int nClose = sWork.IndexOf(')', nPos);
                    // Each segment must start with '(' and have a ')' after it, otherwise the
                    // whole split fails.
                    if (sWork[nPos] != '(' || nClose < 0)
                    {
                        return false;
                    }
                    // Trace of "(01)123(10)AB": close at 3 gives AI "01", and the next '(' at 7
                    // gives value "123". The second pass gives AI "10" with value "AB", which runs
                    // to the end.
                    string sAI = sWork.Substring(nPos + 1, nClose - nPos - 1);
                    int nNext = sWork.IndexOf('(', nClose + 1);
                    if (nNext < 0)
                    {
                        nNext = sWork.Length;
                    }
                    oPairs.Add(new KeyValuePair<string, string>(sAI, sWork.Substring(nClose + 1, nNext - nClose - 1)));
                    nPos = nNext;
                }
                return true;
            }

            // 囲みが無い場合は AI 設定の順に読む(可変長は GS かデータの終わりまで)
            sWork = sData;
            // This path walks the original data, so GS still marks where variable-length values
            // end.
            int nIndex = 0;
            for (int i = 0; i < m_oAISettings.Count && nIndex < sWork.Length; i++)
            {
                AISettingInfo oInfo = m_oAISettings[i];
                // Each setting's AI number must appear at the current position. Data cannot skip
                // or reorder AIs, and an empty AI number fails.
                if (string.IsNullOrEmpty(oInfo.AINumber) || string.Compare(sWork, nIndex, oInfo.AINumber, 0, oInfo.AINumber.Length) != 0)
                {
                    return false;
                }
                nIndex += oInfo.AINumber.Length;
                int nEnd = sWork.IndexOf(FunctionCode1, nIndex);
                // A fixed-length AI takes exactly MaxLength characters. A variable-length AI takes
                // up to MaxLength, stopping at the next GS or at the end of the data. Example: 01
                // fixed 14, then 10 variable max 20, with "ABC" left gives min(20, 3) = 3.
                int nLength = oInfo.IsVariable() ? Math.Min(oInfo.MaxLength, (nEnd < 0 ? sWork.Length : nEnd) - nIndex) : oInfo.MaxLength;
                // A zero-length value or one running past the data end fails.
                if (nLength <= 0 || nIndex + nLength > sWork.Length)
                {
                    return false;
                }
                oPairs.Add(new KeyValuePair<string, string>(oInfo.AINumber, sWork.Substring(nIndex, nLength)));
                nIndex += nLength;
                // One GS after a value is consumed as the separator.
                if (nIndex < sWork.Length && sWork[nIndex] == FunctionCode1)
                {
                    nIndex++;
                }
            }
            // Succeeds only when all data is consumed. Fewer elements than settings is accepted,
            // but leftover data is not.
            return nIndex == sWork.Length;
        }
    }
}
