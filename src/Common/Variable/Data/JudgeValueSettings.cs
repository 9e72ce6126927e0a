/*
 * Holds the comparison items and the list of judgment values, and finds the first judgment value
 * that matches a row of input data. Item i decides how position i of each judgment value is
 * compared with position i of the input, and disabled items are skipped. Clone deep-copies both
 * the items and the value list, and CopyValueToTemp copies each value's saved value into its
 * temporary field.
 */
using System;
using System.Linq;
using TELRIVIA.MLV5.Common.Design.Data;


namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 判別値の設定クラス
    /// </summary>
    [Serializable]
    public class JudgeValueSettings : MLDataBase
    {
        /// <summary>
        /// 判別値の比較アイテム
        /// </summary>
        public JudgeItem[] JudgeItems
        {
            get { return m_oJudgeItems; }
            set
            {
                if (value != m_oJudgeItems)
                {
                    m_oJudgeItems = value;
                    NotifyPropertyChanged("JudgeItems");
                }
            }
        }

        /// <summary>
        /// 判別値の設定
        /// </summary>
        public ArrayOfJudgeValue JudgeValues
        {
            get { return m_oJudgeValues; }
            set
            {
                if (value != m_oJudgeValues)
                {
                    m_oJudgeValues = value;
                    NotifyPropertyChanged("JudgeValues");
                }
            }
        }

        /// <summary>
        /// Three comparison items by default, one per position compared in SearchJudgeValue.
        /// </summary>
        private JudgeItem[] m_oJudgeItems = new JudgeItem[] { new JudgeItem(), new JudgeItem(), new JudgeItem() };//判別値の比較アイテム
        private ArrayOfJudgeValue m_oJudgeValues = new ArrayOfJudgeValue();//判別値の設定

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public JudgeValueSettings()
        {
        }

        #endregion /コンストラクタ

        #region 比較クラスメソッド

        /// <summary>
        /// 比較クラスをコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            JudgeValueSettings Settings = new JudgeValueSettings();
            //ディープコピーしたいので、JudgeItemsはそれ専用のClone使うのよ
            if (JudgeItems != null)
            {
                // Array.Clone copies only the element references, so each element is then replaced
                // by its own clone to make the copy independent.
                Settings.JudgeItems = JudgeItems.Clone() as JudgeItem[];
                for (int i = 0; i < JudgeItems.Count(); i++)
                {
                    Settings.JudgeItems[i] = JudgeItems[i].Clone() as JudgeItem;
                }
            }
            else
            {
                Settings.JudgeItems = null;
            }

            if (JudgeValues != null)
            {
                Settings.JudgeValues = JudgeValues.Clone() as ArrayOfJudgeValue;
            }
            else
            {
                Settings.JudgeValues = null;
            }
            return Settings;
        }

        #endregion 比較クラスメソッド

        #region パブリック関数

        /// <summary>
        /// 検索値を一時変数にもコピー
        /// </summary>
        public void CopyValueToTemp()
        {
            // 検索値
            foreach (JudgeValue oValues in m_oJudgeValues)
            {
                // Overwrites each entry's temporary value with its saved value; m_oJudgeValues
                // must be non-null here.
                oValues.SaveValueTemp = oValues.SaveValue;
            }
        }

        /// <summary>
        /// 判別値の検索
        /// </summary>
        /// <param name="sArrayJudgeData">判別値</param>
        /// <param name="oByteEncoding">文字コード</param>
        /// <returns>条件一致した判別値の設定</returns>
        public JudgeValue SearchJudgeValue(string[] sArrayJudgeData, MLEncoding oByteEncoding)
        {
            // 判別値の比較アイテムがない場合は何もしない
            if (m_oJudgeItems == null)
            {
                return null;
            }

            // 判別値の設定がない場合は何もしない
            if (m_oJudgeValues == null)
            {
                return null;
            }

            // 判別値の設定を比較する
            foreach (JudgeValue oValue in m_oJudgeValues)
            {
                // Starts true, so a value with no enabled items to check matches at once; with all
                // items disabled, the first judgment value is returned.
                bool bCondition = true;

                // Example: with items [Char enabled, disabled, Numeric enabled], the input ["A ",
                // "x", "12"] matches a value ["A", "y", "12"] if the numeric comparison reports
                // equal, because position 1 is skipped.
                for (int i = 0; i < m_oJudgeItems.Length; i++)
                {
                    // 条件が成り立たない場合はループを抜ける
                    if (bCondition == false)
                    {
                        // Stops at the first failed item; later items are not compared.
                        break;
                    }

                    // 判別値の比較アイテムが無効の場合は比較対象外
                    JudgeItem oJudgeItem = m_oJudgeItems[i];
                    // Position i of both oValue.Values and sArrayJudgeData is read, so each must
                    // have at least as many entries as there are items.
                    if (oJudgeItem.IsEnabled)
                    {
                        // 判別値
                        String sJudgeValue = oValue.Values[i];
                        if (!String.IsNullOrEmpty(sJudgeValue))
                        {
                            // Trailing whitespace is removed on both sides, so "AB  " and "AB" are
                            // compared as equal text.
                            sJudgeValue = sJudgeValue.TrimEnd();
                        }
                        String sJudgeData = sArrayJudgeData[i];
                        if (!String.IsNullOrEmpty(sJudgeData))
                        {
                            sJudgeData = sJudgeData.TrimEnd();
                        }

                        // 判別アイテムの条件で比較
                        switch (oJudgeItem.Condition)
                        {
                            // Char compares as text and Numeric compares as numbers through
                            // LibString. Any other condition adds no check, so that item counts as
                            // matched.
                            case EnumJudgeCondition.Char:
                                if (!LibString.CompareStringEqual(sJudgeValue, sJudgeData, false, oByteEncoding))
                                {
                                    bCondition = false;
                                }
                                break;
                            case EnumJudgeCondition.Numeric:
                                if (!LibString.CompareNumberEqual(sJudgeValue, sJudgeData, oByteEncoding, true, true))
                                {
                                    bCondition = false;
                                }
                                break;
                        }
                    }
                }
                // 条件一致
                if (bCondition)
                {
                    // The first match wins: values are tried in list order, so an earlier entry
                    // shadows later entries that would also match.
                    return oValue;
                }
            }

            // 条件不一致
            return null;
        }

        #endregion /パブリック関数
    }
}
