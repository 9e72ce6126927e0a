/*
 * Rounds a decimal argument half away from zero at a chosen digit position and returns it as text.
 * Failure is reported as false rather than by exception. The optional third argument matters only
 * for a positive position, where 1 pads the output to that many decimals.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Functions
{
    /// <summary>
    /// 四捨五入
    /// </summary>
    public class Round : IMLFunction
    {
        public bool Run(List<string> oArguments, out string sOutData)
        {
            // sOutData stays empty on every false return, including exceptions caught at the end.
            sOutData = string.Empty;
            try
            {
                if (oArguments == null)
                {
                    return false;
                }
                else if (oArguments.Count != 2 && oArguments.Count != 3)
                {
                    return false;
                }

                #region "桁数"
                int iDecimalPlacesFlag = 0;
                // With two arguments the flag stays 0. A third argument must parse as 0 or 1, so
                // "2" or "x" fails.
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
                if (iDigitsPlacePosition >= 0)
                {
                    // 小数部桁数(あり)
                    if (iDigitsPlacePosition > 0)
                    {
                        if (iDecimalPlacesFlag == 1)
                        {
                            sDecimalPlaces = string.Format("F{0}", iDigitsPlacePosition);
                        }
                    }
                    // The scale factor is whatever Library.Pow returns for 10 and the position's
                    // absolute value.
                    decimal dcPrecision = Library.Pow(10, (uint)Math.Abs(iDigitsPlacePosition));
                    if (dcValue > 0)
                    {
                        // If the factor is 100 (position 2), 1.235 gives Floor(123.5 + 0.5) / 100
                        // = 1.24.
                        dcWork = Math.Floor(dcValue * dcPrecision + 0.5M) / dcPrecision;
                    }
                    else
                    {
                        // Zero and negatives take this branch so halves move away from zero. With
                        // factor 100, -1.235 gives Ceiling(-123.5 - 0.5) / 100 = -1.24, and 0
                        // stays 0.
                        dcWork = Math.Ceiling(dcValue * dcPrecision - 0.5M) / dcPrecision;
                    }
                }
                else if (iDigitsPlacePosition < 0)
                {
                    decimal dcPrecision = Library.Pow(10, (uint)Math.Abs(iDigitsPlacePosition));
                    if (dcValue > 0)
                    {
                        // A negative position rounds to tens, hundreds and so on: with factor 100
                        // for -2, 1250 gives Floor(12.5 + 0.5) * 100 = 1300.
                        dcWork = Math.Floor(dcValue / dcPrecision + 0.5M) * dcPrecision;
                    }
                    else
                    {
                        dcWork = Math.Ceiling(dcValue / dcPrecision - 0.5M) * dcPrecision;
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
                    // With flag 1 and position 2, the "F2" format writes 1.5 as "1.50".
                    sOutData = dcWork.ToString(sDecimalPlaces);
                }
                #endregion

                return true;
            }
            catch
            {
            }
            // A position of int.MinValue makes Math.Abs throw OverflowException. That, and any
            // other exception such as a decimal overflow, ends here as false.
            return false;
        }
    }

}
