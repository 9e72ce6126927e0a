/*
 * Holds three serializable collections of sort data. Each Clone method builds a new collection and
 * fills it with a copy of every element, made by that element's own Clone, so a copy shares no
 * element objects with its source. The layout collection can also find its entry for a file path,
 * resolving relative paths against a base path before comparing. The judge collection reports an
 * item's one-based position.
 */
using System;
using System.Collections;

using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Sort.Data;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
    #region 印刷見本データ
    /// <summary>
    /// 印刷見本データ[ArrayList]
    /// </summary>
    [Serializable]
    public class ArrayOfLayoutJudgValue : MLDataCollectionBase<LayoutJudgeValue>
    {
        /// <summary>
        /// データのコピーを返す
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfLayoutJudgValue p_oClone = new ArrayOfLayoutJudgValue();
            foreach (LayoutJudgeValue p_oValue in this)
            {
                // The as cast yields null instead of throwing when an element's Clone returns some
                // other type, so such an element would become a null entry in the copy.
                p_oClone.Add(p_oValue.Clone() as LayoutJudgeValue);
            }
            return p_oClone;
        }
    }
    #endregion

    #region 判別アイテムコレクション
    /// <summary>
    ///  判別アイテムコレクション[ArrayList]
    /// </summary>
    [Serializable]
    public class ArrayOfJudgeItem : MLDataCollectionBase<JudgeItem>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ArrayOfJudgeItem() { }

        /// <summary>
        /// データのコピーを返す
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfJudgeItem p_objClone = new ArrayOfJudgeItem();
            p_objClone.Clear();
            foreach (JudgeItem p_objJudgeItem in this)
            {
                p_objClone.Add(p_objJudgeItem.Clone() as JudgeItem);
            }
            return p_objClone;
        }

        /// <summary>指定した判別アイテムが何番目か返します。</summary>
        /// <param name="oJudgeItem">判別アイテム</param>
        /// <returns></returns>
        public int JudgeNoOf(JudgeItem oJudgeItem)
        {
            // Positions are one-based, so the first item gives 1. If IndexOf reports -1 for an
            // item not in the collection, the result is 0.
            return this.IndexOf(oJudgeItem) + 1;
        }
    }
    #endregion

    #region レイアウト情報
    /// <summary>
    /// レイアウト情報の配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfLayoutInfo : MLDataCollectionBase<LayoutInfo>
    {
         /// <summary>
        /// データのコピーを返す
        /// </summary>
        /// <returns></returns>
         public override object Clone()
         {
             ArrayOfLayoutInfo p_objClone = new ArrayOfLayoutInfo();
             foreach (LayoutInfo p_objLayoutInfo in this)
             {
                 p_objClone.Add(p_objLayoutInfo.Clone() as LayoutInfo);
             }
             return p_objClone;
         }

        /// <summary>
        /// レイアウト情報取得
        /// </summary>
        /// <param name="sBaseFilePath"></param>
        /// <param name="sLayoutFilePath"></param>
        /// <returns></returns>
         public LayoutInfo GetLayoutInfo(string sBaseFilePath, string sLayoutFilePath)
         {
             string p_sTarget = sLayoutFilePath;
             // Relative paths are resolved against sBaseFilePath so that a relative name and a
             // rooted path to the same file can compare equal. Both the target and each stored
             // FileName go through this same step.
             if (!System.IO.Path.IsPathRooted(p_sTarget))
             {
                 p_sTarget = LibString.GetRootedPathFromBasePath(sBaseFilePath, p_sTarget);
             }

             foreach (LayoutInfo p_objLayoutInfo in this)
             {
                 string p_sCandidate = p_objLayoutInfo.FileName;
                 if (!System.IO.Path.IsPathRooted(p_sCandidate))
                 {
                     p_sCandidate = LibString.GetRootedPathFromBasePath(sBaseFilePath, p_sCandidate);
                 }
                 // The first entry whose resolved path matches is returned, so among duplicates
                 // the later entries are never reached. When nothing matches, the method returns
                 // null.
                 if (Library.EqualsFilePath(p_sTarget, p_sCandidate))
                 {
                     return p_objLayoutInfo;
                 }
             }
             return null;
         }
    }
    #endregion
}
