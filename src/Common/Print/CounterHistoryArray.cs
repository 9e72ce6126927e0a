/*
 * Keeps the latest counter value during printing, keyed by the pair of global flag and variable
 * number. SetCounterHistory creates an entry the first time a key appears and afterwards only
 * overwrites its name and value, so each key has at most one entry.
 */
using System.Collections.Generic;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷中に採番した連番（カウンター）の履歴。変数ごとに最後の値を保持します。
    /// </summary>
    public class CounterHistoryArray
    {
        /// <summary>
        /// 変数ごとのカウンター履歴
        /// </summary>
        private class CounterHistory
        {
            public bool IsGlobal;
            public VariableNumber Number;
            public string Name;
            public string Value;
        }

        /// <summary>
        /// カウンター履歴の一覧
        /// </summary>
        private List<CounterHistory> m_oHistories = new List<CounterHistory>();

        /// <summary>
        /// 連番変数の値を履歴に登録します（登録済みの変数は値を更新します）。
        /// </summary>
        /// <param name="bIsGlobal">共通ファイルの変数か</param>
        /// <param name="oNumber">変数番号</param>
        /// <param name="sName">変数名</param>
        /// <param name="sValue">連番値</param>
        public void SetCounterHistory(bool bIsGlobal, VariableNumber oNumber, string sName, string sValue)
        {
            // object.Equals lets two null numbers match and otherwise uses VariableNumber's
            // Equals. The same number in layout and global scope stays separate.
            CounterHistory oHistory = m_oHistories.Find(oItem => oItem.IsGlobal == bIsGlobal && object.Equals(oItem.Number, oNumber));
            if (oHistory == null)
            {
                // New keys are appended, so the list keeps first-seen order.
                oHistory = new CounterHistory() { IsGlobal = bIsGlobal, Number = oNumber };
                m_oHistories.Add(oHistory);
            }
            oHistory.Name = sName;
            oHistory.Value = sValue;
        }
    }
}
