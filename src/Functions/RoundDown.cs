/*
 * Truncates a decimal toward zero at a chosen digit position and returns it as a string. The
 * value, the position and an optional display flag of 0 or 1 are checked first; any invalid
 * argument returns false with an empty output. A positive position keeps that many decimal places,
 * zero keeps the integer part, and a negative position clears that many integer digits.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Functions
{
    public class RoundDown : IMLFunction
    {
        #region IMLFunction メンバ

        /// <summary>
        /// 関数の実行.
        /// </summary>
        /// <remarks>
        /// oArguments[0]：値
        /// oArguments[1]：下位１位を「１として」、切り捨て、切り上げを行う位の指定
        /// oArguments[2]：省略可能。第１位を０として桁数指定の０は固定表示、１は有効け数表示で、省略した場合は、０。
        /// </remarks>
        /// <param name="oArguments">引数.</param>
        /// <param name="sOutData">データ.</param>
        /// <returns>true = 成功、false = 失敗</returns>
        public bool Run(List<string> oArguments, out string sOutData)
        {
            sOutData = string.Empty;

            try
            {
                //①引数の検査
                if (oArguments == null)
                {
                    return false;
                }
                // Exactly two or three arguments are accepted; any other count is a failure.
                if ((oArguments.Count != 2) &&
                    (oArguments.Count != 3))
                {
                    return false;
                }

                //桁数指定時、有効けた桁数であるかどうか
                int iIsEnableNumber = 0;
                if (oArguments.Count == 3)
                {
                    if (!int.TryParse(oArguments[2], out iIsEnableNumber))
                    {
                        return false;
                    }
                }
                // With only two arguments the flag stays 0 and passes this check.
                if ((iIsEnableNumber < 0) ||
                    (iIsEnableNumber > 1))
                {
                    return false;
                }

                //位の指定が数値であるかどうか
                int iRoundPos = 0;
                if (!int.TryParse(oArguments[1], out iRoundPos))
                {
                    return false;
                }

                //値が数値であるかどうか
                decimal dValue = 0;
                if (!Library.TryParse(oArguments[0], out dValue))
                {
                    return false;
                }

                //②位指定に沿って、切り捨て、切り上げを行う
                string sFormat = string.Empty;
                decimal dResult = 0;

                if (iRoundPos == 0)
                {
                    // Floor for positives and Ceiling otherwise both move toward zero, so -2.7
                    // becomes -2. Zero takes the Ceiling branch and stays 0.
                    if (dValue > 0)
                    {
                        //正数は切り捨て
                        dResult = Math.Floor(dValue);
                    }
                    else
                    {
                        //負の数は切り上げ
                        dResult = Math.Ceiling(dValue);
                    }
                }
                else if (iRoundPos > 0)
                {
                    // The flag matters only for a positive position. With position 2 and flag 1,
                    // the fixed format "F2" pads the result to two decimals, so 1.5 is shown as
                    // "1.50".
                    if (iIsEnableNumber == 1)
                    {
                        //小数表示
                        sFormat = string.Format("F{0}", iRoundPos);
                    }

                    // The scale factor is 10 to the position. For 3.14159 at position 2, 3.14159 ×
                    // 100 = 314.159, the floor is 314, and 314 / 100 = 3.14.
                    decimal dRoundValue = Library.Pow(10, (uint)(Math.Abs(iRoundPos)));
                    if (dValue > 0)
                    {
                        //正数は切り捨て
                        dResult = Math.Floor(dValue * dRoundValue) / dRoundValue;
                    }
                    else
                    {
                        //負の数は切り上げ
                        dResult = Math.Ceiling(dValue * dRoundValue) / dRoundValue;
                    }
                }
                else if (iRoundPos < 0)
                {
                    // For a negative position, the value is divided and then multiplied back. At
                    // -2, 1234 / 100 = 12.34, the floor is 12, and 12 × 100 = 1200. For -1234 the
                    // ceiling of -12.34 is -12, giving -1200.
                    decimal dRoundValue = Library.Pow(10, (uint)(Math.Abs(iRoundPos)));
                    if (dValue > 0)
                    {
                        //正数は切り捨て
                        dResult = Math.Floor(dValue / dRoundValue) * dRoundValue;
                    }
                    else
                    {
                        //負の数は切り上げ
                        dResult = Math.Ceiling(dValue / dRoundValue) * dRoundValue;
                    }
                }
                // Without a format string, decimal.ToString uses the current culture's default
                // formatting.
                if (string.IsNullOrEmpty(sFormat))
                {
                    sOutData = dResult.ToString();
                }
                else
                {
                    sOutData = dResult.ToString(sFormat);
                }
                return true;
            }
            catch
            { }
            // Any exception, such as a decimal overflow when scaling, lands here. sOutData is
            // still empty because it is only assigned after a successful calculation.
            return false;
        }

        #endregion
    }
}
