/*
 * Serializable data type for external-character information whose Clone returns a newly
 * constructed instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.ExChar.Data
{
    /// <summary>
    /// 外字情報
    /// </summary>
    [Serializable]
    public class ExChar : MLDataBase
    {
        /// <summary>
        /// 複製を返します。
        /// </summary>
        public override object Clone()
        {
            return new ExChar();
        }
    }
}
