/*
 * Chooses a layout file for a record by testing candidate conditions against byte ranges of the
 * record's field values. JudgeItems say which field and byte range to test, whether the item takes
 * part and whether it is a range. Each entry in JudgeValues pairs one condition per item position
 * with a file name. JudgeLayout walks the candidates in order and returns the file name of the
 * first one whose every active item passes; the value objects do the actual condition checks.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
    /// <summary>
    /// レイアウト判別情報クラス
    /// </summary>
    [Serializable]
    public class LayoutJudgeInfo : MLDataBase
    {
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public LayoutJudgeInfo(bool bIsCreateInitData)
        {
            // Seeds five default judge items; the parameterless constructor, which Clone uses,
            // leaves the list empty.
            if (bIsCreateInitData)
            {
                this.m_oJudgeItems.Add(new JudgeItem());
                this.m_oJudgeItems.Add(new JudgeItem());
                this.m_oJudgeItems.Add(new JudgeItem());
                this.m_oJudgeItems.Add(new JudgeItem());
                this.m_oJudgeItems.Add(new JudgeItem());
            }
        }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public LayoutJudgeInfo()
        {
        }

        /// <summary>
        /// 値
        /// </summary>
        private bool m_bIsJudgeCompatible = false;
        /// <summary>
        /// 判別対象
        /// </summary>
        private ArrayOfJudgeItem m_oJudgeItems = new ArrayOfJudgeItem();
        /// <summary>
        /// ラベルサイズ
        /// </summary>
        private ArrayOfLayoutJudgValue m_oJudgeValues = new ArrayOfLayoutJudgValue();

        #region ◇ 公開プロパティ(C#3.0自動プロパティ対応版)

        /// <summary>
        /// ラベルサイズ判別の場合true
        /// </summary>
        public bool IsJudgeCompatible
        {
            get { return this.m_bIsJudgeCompatible; }
            set
            {
                // Setters notify only on a real change; the collection setters compare references,
                // so assigning the same list again raises nothing.
                if (value != this.m_bIsJudgeCompatible)
                {
                    this.m_bIsJudgeCompatible = value;
                    this.NotifyPropertyChanged("IsJudgeCompatible");
                }
            }
        }

        /// <summary>
        /// 判別対象
        /// </summary>
        public ArrayOfJudgeItem JudgeItems
        {
            get { return this.m_oJudgeItems; }
            set
            {
                if (value != this.m_oJudgeItems)
                {
                    this.m_oJudgeItems = value;
                    this.NotifyPropertyChanged("JudgeItems");
                }
            }
        }

        /// <summary>
        /// ラベルサイズ
        /// </summary>
        public ArrayOfLayoutJudgValue JudgeValues
        {
            get { return this.m_oJudgeValues; }
            set
            {
                if (value != this.m_oJudgeValues)
                {
                    this.m_oJudgeValues = value;
                    this.NotifyPropertyChanged("JudgeValues");
                }
            }
        }

        #endregion

        #region ◇ コピー

        /// <summary>
        /// コピーを作成します。
        /// </summary>
        /// <returns>インスタンスのコピー</returns>
        public override object Clone()
        {
            // Sets the flag through its setter, then replaces both collections with their own
            // Clone results; a null collection stays null in the copy.
            LayoutJudgeInfo oMLDataBase = new LayoutJudgeInfo()
            {
                IsJudgeCompatible = this.IsJudgeCompatible
            };

            if (this.JudgeItems != null)
            {
                oMLDataBase.JudgeItems = this.JudgeItems.Clone() as ArrayOfJudgeItem;
            }
            else
            {
                oMLDataBase.JudgeItems = null;
            }

            if (this.JudgeValues != null)
            {
                oMLDataBase.JudgeValues = this.JudgeValues.Clone() as ArrayOfLayoutJudgValue;
            }
            else
            {
                oMLDataBase.JudgeValues = null;
            }

            return oMLDataBase;
        }
        #endregion

        #region ◇ 印刷に伴う処理

        /// <summary>
        /// レイアウトを判別します。
        /// </summary>
        /// <param name="oMLEdit">編集機能</param>
        /// <param name="oInputInfos">入力情報</param>
        /// <param name="oValues">値</param>
        /// <param name="sLayoutPath">レイアウトファイルのパス</param>
        /// <returns>判別できた場合はレイアウトのパスを設定したtrue。判別できなかった場合はfalse</returns>
        public bool JudgeLayout(MLEdit oMLEdit, SortedList<string, int> oInputInfos, SortedList<string, string> oValues,
                                out string sLayoutPath)
        {
            // Stays empty whenever the method returns false.
            sLayoutPath = string.Empty;

            // 判定する必要がある判別対象を取得
            int nValidCount = this.GetValidJudgeItems();

            // A candidate is rejected when all of its active items have condition Non; with no
            // active items at all, nJudgeValid and nValidCount are both 0, so no candidate is ever
            // chosen.
            int nIndex;
            int nJudgeValid;
            bool bAllJudge;
            foreach (LayoutJudgeValue oJudgeValue in this.JudgeValues)
            {
                nIndex = 0;
                nJudgeValid = 0;
                bAllJudge = true;
                foreach (JudgeItem oJudgeItem in this.JudgeItems)
                {
                    // 判定する判別対象ではなかったら無視する
                    if (!oJudgeItem.IsValid)
                    {
                        // nIndex counts every item, active or not, so Values[nIndex] stays aligned
                        // with the item's position; each candidate's Values needs at least as many
                        // entries as JudgeItems.
                        nIndex++;
                        continue;
                    }

                    // 条件なしの判定値をカウントアップ(すべて条件なしの候補は選ばない)
                    if (oJudgeValue.Values[nIndex].Condition == EnumCondition.Non)
                    {
                        // Example: two active items, one of them with condition Non, give
                        // nJudgeValid 1 against nValidCount 2, so the candidate can still be
                        // chosen if both items pass.
                        nJudgeValid++;
                    }

                    // 判定対象を取得
                    string sData = string.Empty;
                    // A field missing from oValues is judged as an empty string, and a field
                    // missing from oInputInfos uses input index 0.
                    int nInputIndex = 0;
                    if (oValues.ContainsKey(oJudgeItem.SortObjectID))
                    {
                        // Takes EndPos - StartPos + 1 bytes from StartPos in the layout's
                        // encoding; StartPos 3 and EndPos 5 give three bytes.
                        sData = oMLEdit.MLEncoding.MidB(oValues[oJudgeItem.SortObjectID], oJudgeItem.StartPos, oJudgeItem.EndPos - oJudgeItem.StartPos + 1);
                    }
                    if (oInputInfos.ContainsKey(oJudgeItem.SortObjectID))
                    {
                        nInputIndex = oInputInfos[oJudgeItem.SortObjectID];
                    }

                    // 判定
                    string sTargetStartValue;
                    string sTargetValue;
                    string sTargetEndValue;
                    switch (oJudgeItem.ItemType)
                    {
                        case EnumItemType.Char:
                            // GetCompareValue produces start, single and end comparison values; a
                            // range check follows only when the item is marked as a range and the
                            // end value is non-empty.
                            oJudgeValue.Values[nIndex].GetCompareValue(sData, oMLEdit, nInputIndex, this.IsJudgeCompatible,
                                                                       out sTargetStartValue, out sTargetValue, out sTargetEndValue);

                            // 範囲指定の判定
                            if (string.IsNullOrEmpty(sTargetEndValue) || !oJudgeItem.IsRange)
                            {
                                if (!oJudgeValue.Values[nIndex].JudgeChar(oMLEdit, sTargetStartValue, sTargetValue))
                                {
                                    bAllJudge = false;
                                }
                            }
                            else
                            {
                                if (!oJudgeValue.Values[nIndex].JudgeCharRange(oMLEdit, sTargetStartValue, sTargetValue, sTargetEndValue))
                                {
                                    bAllJudge = false;
                                }
                            }
                            break;

                        case EnumItemType.Numeric:
                            // Numeric items follow the same choice between a single check and a
                            // range check, and pass the compatibility flag on to the numeric
                            // judges.
                            oJudgeValue.Values[nIndex].GetCompareValue(sData, oMLEdit, nInputIndex, !this.IsJudgeCompatible,
                                                                       out sTargetStartValue, out sTargetValue, out sTargetEndValue);

                            // 範囲指定の判定
                            if (string.IsNullOrEmpty(sTargetEndValue) || !oJudgeItem.IsRange)
                            {
                                if (!oJudgeValue.Values[nIndex].JudgeNumeric(oMLEdit, sTargetStartValue, sTargetValue, this.IsJudgeCompatible))
                                {
                                    bAllJudge = false;
                                }
                            }
                            else
                            {
                                if (!oJudgeValue.Values[nIndex].JudgeNumericRange(oMLEdit, sTargetStartValue, sTargetValue,
                                                                                  sTargetEndValue, this.IsJudgeCompatible))
                                {
                                    bAllJudge = false;
                                }
                            }
                            break;

                        default:
                            // Any other item type fails the candidate.
                            bAllJudge = false;
                            break;
                    }

                    // A failed item does not stop the loop; the remaining items are still
                    // evaluated before the candidate is decided.
                    nIndex++;
                }

                // 判定できた印刷ファイルのパスを取得
                if (bAllJudge && nJudgeValid != nValidCount)
                {
                    // The first passing candidate in JudgeValues order wins, and later candidates
                    // are not examined.
                    sLayoutPath = oJudgeValue.FileName;
                    return true;
                }

            }

            // Reached when JudgeValues is empty or when no candidate passes.
            return false;
        }

        /// <summary>
        /// 有効な判別対象の数を取得します。
        /// </summary>
        /// <returns>有効な判別対象の数</returns>
        public int GetValidJudgeItems()
        {
            // Returns 0 when JudgeItems is null.
            int nCount = 0;
            if (this.JudgeItems != null)
            {
                foreach (JudgeItem oJudgeItem in this.JudgeItems)
                {
                    if (oJudgeItem.IsValid)
                    {
                        nCount++;
                    }
                }
            }
            return nCount;
        }
        #endregion
    }
}
