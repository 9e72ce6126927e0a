/*
 * Rounds a decimal away from zero at a chosen digit position and returns the result as a string.
 * Run reads up to three string arguments: the value, the digit position and an optional output
 * flag. Positive positions round to a decimal place, zero rounds to a whole number, and negative
 * positions round to tens, hundreds and so on. Any parse failure, wrong argument count or
 * exception gives false.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Functions
{
    /// <summary>
    /// 切り上げ
    /// </summary>
    public class RoundUp : IMLFunction
    {
        public bool Run(List<string> oArguments, out string sOutData)
        {
            // sOutData is only assigned again just before the final return true, so every false
            // result leaves it empty.
            sOutData = string.Empty;
            try
            {
                if (oArguments == null)
                {
                    // The argument list must hold the value and the digit position, plus an
                    // optional third flag; any other count is rejected.
                    return false;
                }
                else if (oArguments.Count != 2 && oArguments.Count != 3)
                {
                    return false;
                }

                #region "桁数"
                int iDecimalPlacesFlag = 0;
                // With only two arguments the flag stays 0, so the range check below passes and
                // output keeps the default number format.
                if (oArguments.Count == 3 && !int.TryParse(oArguments[2], out iDecimalPlacesFlag))
                {
                    return false;
                }
                else if (iDecimalPlacesFlag < 0 || 1 < iDecimalPlacesFlag)
                {
                    return false;
                }
                #endregion

                #region "桁位置"
                int iDigitsPlacePosition = 0;
                // Argument 1 is the digit position. Positive means decimal places, zero means
                // units, negative means tens, hundreds and so on.
                if (!int.TryParse(oArguments[1], out iDigitsPlacePosition))
                {
                    return false;
                }
                #endregion

                #region "対象数値"
                decimal dcValue = 0;
                if (!Library.TryParse(oArguments[0], out dcValue))
                {
                    return false;
                }
                #endregion

                #region "計算処理"
                string sDecimalPlaces = string.Empty;
                decimal dcWork = 0;
                // Positives take Ceiling and the rest take Floor, so rounding is always away from
                // zero: 2.1 gives 3 and -2.1 gives -3.
                if (iDigitsPlacePosition == 0)
                {
                    if (dcValue > 0)
                    {
                        dcWork = Math.Ceiling(dcValue);
                    }
                    else
                    {
                        dcWork = Math.Floor(dcValue);
                    }
                }
                else if (iDigitsPlacePosition > 0)
                {
                    // 小数部桁数(あり)
                    if (iDecimalPlacesFlag == 1)
                    {
                        // Flag 1 fixes the number of decimals in the output. With position 2, a
                        // result of 1.5 prints as "1.50". Only positive positions get this format.
                        sDecimalPlaces = string.Format("F{0}", iDigitsPlacePosition);
                    }
                    decimal dcPrecision = Library.Pow(10, (uint)Math.Abs(iDigitsPlacePosition));
                    if (dcValue > 0)
                    {
                        // Scaling moves the target digit into the units place. If dcPrecision is
                        // 100, 1.231 becomes 123.1, its ceiling is 124, and dividing gives 1.24.
                        dcWork = Math.Ceiling(dcValue * dcPrecision) / dcPrecision;
                    }
                    else
                    {
                        dcWork = Math.Floor(dcValue * dcPrecision) / dcPrecision;
                    }
                }
                else if (iDigitsPlacePosition < 0)
                {
                    decimal dcPrecision = Library.Pow(10, (uint)Math.Abs(iDigitsPlacePosition));
                    if (dcValue > 0)
                    {
                        // Here the value is divided first. If dcPrecision is 10, 123 becomes 12.3,
                        // its ceiling is 13, and multiplying gives 130.
                        dcWork = Math.Ceiling(dcValue / dcPrecision) * dcPrecision;
                    }
                    else
                    {
                        dcWork = Math.Floor(dcValue / dcPrecision) * dcPrecision;
                    }
                }
                #endregion

                #region "出力値"
                if (string.IsNullOrEmpty(sDecimalPlaces))
                {
                    sOutData = dcWork.ToString();
                }
                else
                {
                    sOutData = dcWork.ToString(sDecimalPlaces);
                }
                #endregion

                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
