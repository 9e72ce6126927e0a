/*
 * Keeps a list of date preset formats. Clone makes a deep copy item by item, and OutputParam
 * writes each entry in list order to the given StreamWriter.
 */
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// 日付定型列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfDatePresetFormatInfo : MLDataCollectionBase<DatePresetFormatInfo>
    {
        public override object Clone()
        {
            ArrayOfDatePresetFormatInfo oNewObject = new ArrayOfDatePresetFormatInfo();

            foreach (DatePresetFormatInfo item in this)
            {
                oNewObject.Add(item.Clone() as DatePresetFormatInfo);
            }
            return oNewObject;
        }

        /// <summary>
        /// Excel出力用
        /// </summary>
        /// <param name="stream">出力先</param>
        public void OutputParam(StreamWriter stream)
        {
            // Each entry writes its own lines. An empty list writes nothing.
            foreach (DatePresetFormatInfo item in this)
            {
                item.OutputParam(stream);
            }
        }
    }
}
