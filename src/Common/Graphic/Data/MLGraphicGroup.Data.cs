/*
 * A serializable collection of Graphic items with lookups by group, number, group plus short
 * number, and name, and helpers that list numbers not yet in use. The free-number methods scan
 * three blocks: 1–999, 1001–1999 and 2001–2999. The block size of 999 comes from Const.LimitValue.
 * Each scan walks its block in ascending order against a sorted, distinct list of used numbers,
 * moving one index forward on every match. Single-item lookups return the first match in
 * collection order, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPF = System.Windows;
using Drawing = System.Drawing;
namespace TELRIVIA.MLV5.Common.Graphic.Data
{
    [Serializable]
    public class ArrayOfGraphic : MLDataCollectionBase<Graphic>
    {
        /// <summary>
        /// Deep copy: each item is cloned. If an item's Clone does not return a Graphic, the as
        /// cast yields null and null is added.
        /// </summary>
        public override object Clone()
        {
            ArrayOfGraphic oClone = new ArrayOfGraphic();
            foreach (Graphic oCurrent in this)
            {
                oClone.Add(oCurrent.Clone() as Graphic);
            }
            return oClone;
        }
        /// <summary>
        /// The result holds the same Graphic instances, not clones, so edits through it affect this
        /// collection.
        /// </summary>
        public ArrayOfGraphic GetGraphics(int nGroup)
        {
            ArrayOfGraphic oArray = new ArrayOfGraphic();
            IEnumerable<Graphic> oEnumerable = from oItem in this where oItem.Group == nGroup select oItem;
            foreach (Graphic oCurrent in oEnumerable)
            {
                oArray.Add(oCurrent);
            }
            return oArray;
        }
        public ArrayOfGraphic GetGraphics(EnumGroup eGroup)
        {
            ArrayOfGraphic oArray = new ArrayOfGraphic();
            // The enum is cast to int so it can be compared with the integer Group.
            IEnumerable<Graphic> oEnumerable = from oItem in this where oItem.Group == (int)eGroup select oItem;
            foreach (Graphic oCurrent in oEnumerable)
            {
                oArray.Add(oCurrent);
            }
            return oArray;
        }
        /// <summary>
        /// Returns on the first iteration, so only the first match in collection order is returned.
        /// Later duplicates are ignored, and null is returned if nothing matches.
        /// </summary>
        public Graphic GetGraphic(int nNumber)
        {
            IEnumerable<Graphic> oEnumerable = from oItem in this where oItem.Number == nNumber select oItem;
            foreach (Graphic oCurrent in oEnumerable)
            {
                return oCurrent;
            }
            return null;
        }
        public Graphic GetGraphic(int nGroup, int nShortNumber)
        {
            // Both group and short number must match. The first such item is returned.
            IEnumerable<Graphic> oEnumerable = from oItem in this where oItem.Group == nGroup && oItem.ShortNumber == nShortNumber select oItem;
            foreach (Graphic oCurrent in oEnumerable)
            {
                return oCurrent;
            }
            return null;
        }
        /// <summary>
        /// Names come in collection order, with duplicates and nulls kept.
        /// </summary>
        public List<string> GetNames()
        {
            IEnumerable<string> oEnumerable = from oItem in this select oItem.Name;
            return oEnumerable.ToList();
        }
        public Graphic GetGraphic(string sName)
        {
            IEnumerable<Graphic> oEnumerable = from oItem in this where oItem.Name == sName select oItem;
            foreach (Graphic oCurrent in oEnumerable)
            {
                return oCurrent;
            }
            return null;
        }

        /// <summary>
        /// 全グラフィックのNumberを取得する。
        /// </summary>
        /// <returns></returns>
        public List<int> GetNumbers()
        {
            // Numbers come in collection order and are not sorted or deduplicated.
            IEnumerable<int> oEnumerable = from oItem in this select oItem.Number;
            return oEnumerable.ToList();
        }

        /// <summary>
        /// 未使用のNumberを全Group分取得する。
        /// </summary>
        /// <returns></returns>
        public List<int> GetNonUsedNumbers()
        {
            List<int> oNumbers = new List<int>();
            int nUsedIndex = 0;
            // Sorting and deduplicating let one index step through the used list in step with the
            // ascending loops below.
            List<int> oUsedRangeList = GetNumbers().OrderBy(oItem => oItem).Distinct().ToList();
            // Example with used numbers {2, 5, 1003}. 1 is added; 2 matches, so the index moves to
            // 5; 3 and 4 are added; 5 matches. In the next block, 1001 and 1002 are added, 1003
            // matches, and so on.
            for (int nNumber = 1; nNumber <= Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    oNumbers.Add(nNumber);
                }
            }
            // The index carries over from the first block. This works because every number in the
            // first block sorts before the 1001–1999 block in the used list.
            for (int nNumber = 1000 + 1; nNumber <= 1000 + Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    oNumbers.Add(nNumber);
                }
            }
            for (int nNumber = 2000 + 1; nNumber <= 2000 + Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    oNumbers.Add(nNumber);
                }
            }
            return oNumbers;
        }
        /// <summary>
        /// 未使用のShortNumberをGroup単位で取得する。
        /// </summary>
        /// <returns>Group0の未使用ShortNumber</returns>
        public List<int> GetNonUsedShortNumbersOfGroup0()
        {
            List<int> oNumbers = new List<int>();
            int nUsedIndex = 0;
            // Only numbers up to 999 are kept, so the used list holds only this block.
            List<int> oUsedRangeList = GetNumbers().Where(oItem => oItem <= Const.LimitValue.MaxGraphicCountPerGroup).OrderBy(oItem => oItem).Distinct().ToList();
            for (int nNumber = 1; nNumber <= Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    // In group 0 the modulo leaves the number unchanged, for example 7 → 7.
                    oNumbers.Add(nNumber % 1000);
                }
            }
            return oNumbers;
        }
        /// <summary>
        /// 未使用のShortNumberをGroup単位で取得する。
        /// </summary>
        /// <returns>Group1の未使用ShortNumber</returns>
        public List<int> GetNonUsedShortNumbersOfGroup1()
        {
            List<int> oNumbers = new List<int>();
            int nUsedIndex = 0;
            // Keeps only 1001–1999, so numbers from other groups cannot hold back the index.
            List<int> oUsedRangeList = GetNumbers().Where(oItem => 1000 + 1 <= oItem && oItem <= 1000 + Const.LimitValue.MaxGraphicCountPerGroup).OrderBy(oItem => oItem).Distinct().ToList();
            for (int nNumber = 1000 + 1; nNumber <= 1000 + Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    // Turns the full number into a short number, for example 1007 % 1000 = 7.
                    oNumbers.Add(nNumber % 1000);
                }
            }
            return oNumbers;
        }
        /// <summary>
        /// 未使用のShortNumberをGroup単位で取得する。
        /// </summary>
        /// <returns>Group2の未使用ShortNumber</returns>
        public List<int> GetNonUsedShortNumbersOfGroup2()
        {
            List<int> oNumbers = new List<int>();
            int nUsedIndex = 0;
            List<int> oUsedRangeList = GetNumbers().Where(oItem => 2000 + 1 <= oItem && oItem <= 2000 + Const.LimitValue.MaxGraphicCountPerGroup).OrderBy(oItem => oItem).Distinct().ToList();
            for (int nNumber = 2000 + 1; nNumber <= 2000 + Const.LimitValue.MaxGraphicCountPerGroup; nNumber++)
            {
                if (oUsedRangeList != null && oUsedRangeList.Count > 0 && nUsedIndex < oUsedRangeList.Count && nNumber == oUsedRangeList[nUsedIndex])
                {
                    nUsedIndex++;
                }
                else
                {
                    // Example: 2042 % 1000 = 42.
                    oNumbers.Add(nNumber % 1000);
                }
            }
            return oNumbers;
        }
        private class Const
        {
            public struct LimitValue
            {
                /// <summary>
                /// 999 × 3 = 2997, the total across the three groups.
                /// </summary>
                public const int MaxGraphicCount = MaxGraphicCountPerGroup * 3;
                public const int MaxGraphicCountPerGroup = 999;
                public const int MaxGraphicNameLength = 128;
            }
        }
    }
}
