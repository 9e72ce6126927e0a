/*
 * Records, per reference area, the variable numbers declared in the layout, global, head and tail
 * files. It answers whether a given number belongs to an area. Create fills one entry per file. A
 * null file or variable list leaves its area out, so CanEdit is false for every number in that
 * area.
 */
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷時にデータを編集する対象の変数の情報。
    /// 参照区分ごとに、そのファイル（レイアウト・共通・先頭・終端）の変数番号を保持します。
    /// </summary>
    public class TargetVariableInfos
    {
        /// <summary>
        /// 参照区分ごとの対象変数番号
        /// </summary>
        private Dictionary<EnumPrintVariableReference, List<VariableNumber>> m_oTargets = new Dictionary<EnumPrintVariableReference, List<VariableNumber>>();

        /// <summary>
        /// 印刷するファイルから対象変数の情報を作成します。
        /// </summary>
        /// <param name="oLayoutFile">レイアウトファイル</param>
        /// <param name="oGlobalFile">共通ファイル（無い場合はnull）</param>
        /// <param name="oHeadFile">先頭ラベルファイル（無い場合はnull）</param>
        /// <param name="oTailFile">終端ラベルファイル（無い場合はnull）</param>
        /// <returns>対象変数の情報</returns>
        public static TargetVariableInfos Create(MLFile oLayoutFile, MLFile oGlobalFile, MLFile oHeadFile, MLFile oTailFile)
        {
            TargetVariableInfos oResult = new TargetVariableInfos();
            oResult.Add(EnumPrintVariableReference.Layout, oLayoutFile);
            oResult.Add(EnumPrintVariableReference.Global, oGlobalFile);
            oResult.Add(EnumPrintVariableReference.Head, oHeadFile);
            oResult.Add(EnumPrintVariableReference.Tail, oTailFile);
            return oResult;
        }

        /// <summary>
        /// 変数のデータを編集するか
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oNumber">変数番号</param>
        /// <returns>編集する場合はtrue</returns>
        public bool CanEdit(EnumPrintVariableReference eReference, VariableNumber oNumber)
        {
            List<VariableNumber> oNumbers;
            // A null number or an area with no entry gives false instead of throwing.
            if (oNumber == null || !m_oTargets.TryGetValue(eReference, out oNumbers))
            {
                return false;
            }
            // A linear scan using VariableNumber's Equals, so matching is by value if that type
            // defines it.
            return oNumbers.Any(oItem => oItem.Equals(oNumber));
        }

        /// <summary>
        /// ファイルの変数を対象に加える
        /// </summary>
        private void Add(EnumPrintVariableReference eReference, MLFile oFile)
        {
            if (oFile == null || oFile.Variables == null)
            {
                return;
            }
            // Variables without a number are dropped. ToList takes a snapshot, so variables added
            // to the file later are not seen. Adding the same area again replaces its list.
            m_oTargets[eReference] = oFile.Variables.Where(oItem => oItem.Number != null).Select(oItem => oItem.Number).ToList();
        }
    }
}
