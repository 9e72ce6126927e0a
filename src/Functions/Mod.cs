/*
 * Computes the remainder of two decimal arguments given as text. For example, "7" and "3" give
 * "1". The sign follows the dividend, so "-7" and "3" give "-1".
 */
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Functions
{
    /// <summary>
    /// 剰余
    /// </summary>
    public class Mod : IMLFunction
    {
        /// <summary>
        /// 指定された引数及び外部データを元に、関数処理を行います。
        /// </summary>
        /// <param name="oArguments">引数</param>
        /// <param name="sOutData">外部データ</param>
        /// <returns>処理結果</returns>
        public bool Run(List<string> oArguments, out string sOutData)
        {
            sOutData = string.Empty;
            try
            {
                if (oArguments == null) return false;
                if (oArguments.Count != 2) return false;

                decimal nDividend = new decimal(0);
                if (!Library.TryParse(oArguments[0], out nDividend)) return false;

                decimal nDivisor = new decimal(0);
                if (!Library.TryParse(oArguments[1], out nDivisor)) return false;

                // A zero divisor throws; the catch turns that into a false result with empty
                // output.
                sOutData = (nDividend % nDivisor).ToString();
                return true;
            }
            catch
            { }
            return false;
        }
    }
}
