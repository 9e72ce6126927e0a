/*
 * Provides static helpers for label layouts: unit conversion between printer dots (density given
 * in dots per millimetre, dpm), millimetres, inches, pixels and points, plus small numeric and
 * drawing lookups, and the layout conversion run when the target printer changes. The conversion
 * entry points first edit sheet, margin, resolution and print-detail settings on a DesignSettings.
 * They then pass the front and back object lists to ConvertDesignObjects, and append localized
 * messages from GetString to a shared log list. The two device-switch methods set
 * DesignSettings.DeviceType before delegating, so the object pass sees the new device, and they
 * finish by recalculating the multiple-up settings. GDI/WPF font conversion shares a caller-owned
 * list of font keys already known to be missing. The print rotation helpers combine a 180-degree
 * sheet rotation with the object rotation and an optional mirror.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Printing;
using System.Windows;
using System.Text;

using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.App;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;
using WindowsFontSettings = TELRIVIA.MLV5.Common.Design.Data.WindowsFontSettings;
using TELRIVIA.MLV5.Common.Printer;

using System.Collections.Generic;
using SystemDrawImaging = System.Drawing.Imaging;
using Fonts = TELRIVIA.MLV5.Common.Printer.Fonts;
using TELRIVIA.MLV5.Win32APIs;
using System.Reflection;
using System.Diagnostics;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Design
{
	using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;

	/// <summary>デザインライブラリ
	/// </summary>
	public class Library
	{
		#region Constant member variable
		/// <summary>インチとミリメートルの変換に使用する定数値
		/// </summary>
		/// <remarks>※1インチは25.4ミリメートル</remarks>
		private const double MmPerInch = 25.4;

		/// <summary>
		/// CL4NX(203dpi)を利用する機種（号機が「CL4NX-J」「CL4NX-JM」「CL4NX-JB」の場合で、アプリケーションのデバイス名がCL4NX(203dpi)の場合）
		/// </summary>
		private const string SpeedWarningCL4NX_203dpi = "CL4NX(203dpi)";
        
		/// <summary>
		/// CL4NX(305dpi)を利用する機種（号機が「CL4NX-S」「CL4NX-SM」「CL4NX-SB」の場合で、アプリケーションのデバイス名がCL4NX(305dpi)の場合）
		/// </summary>
		private const string SpeedWarningCL4NX_305dpi = "CL4NX(305dpi)";

		/// <summary>
		/// Get 有効なBCD32.dllのバージョン番号
		/// </summary>
		/// <remarks><para>【使用先】アプリケーション起動時のCheckCreateSymbolObjectから</para></remarks>
		public static readonly string[] ValidBCD32Version = { "5.9.2.1" };

		#endregion

		#region Public static member function

		#region 単位

		/// <summary>
		/// ドットを文字列に変換する
		/// </summary>
		/// <param name="nDot"></param>
		/// <returns></returns>
		public static string ToDotString(int nDot)
        {
            // Uses int.ToString() with no format, so 1200 becomes "1200" with no group separators.
            return nDot.ToString();
        }
        /// <summary>
		/// ミリメータを文字列に変換する
		/// </summary>
		/// <param name="nMm"></param>
		/// <returns></returns>
		public static string ToMmString(double nMm)
        {
            // F4 always gives four rounded decimals in the current culture: 12.5 becomes
            // "12.5000", and a culture with a comma separator gives "12,5000".
            return nMm.ToString("F4");
        }
        /// <summary>
		/// インチを文字列に変換する
		/// </summary>
		/// <param name="nInch"></param>
		/// <returns></returns>
		public static string ToInchString(double nInch)
        {
            // Same fixed four-decimal format as ToMmString, so 1.23456 inches becomes "1.2346".
            return nInch.ToString("F4");
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をドット(dpm)からミリメートルにする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nDot">ドット</param>
		/// <returns></returns>
		/// <remarks>※小数点の切り捨て、切り上げ、四捨五入を行わずに64ビット浮動小数点数で計算する</remarks>
		public static double DotToMm(double nDensity, int nDot)
        {
            // Density is dots per millimetre, so millimetres are dots divided by density: 80 dots
            // at 8 dpm give 10 mm. The value is left unrounded for callers that round later, such
            // as the four-place log values in MultipleSheetAutoCalc.
            double nMm = 0;

            try
            {
                nMm = nDot / nDensity;
            }
            catch (DivideByZeroException)
            {
                // nDensity == 0の場合(念のため)は、0を返却
            }

            return nMm;
        }
        /// <summary>
		///  128.0ビット高精度小数点数を用いて引数をドット(dpm)からミリメートルにする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nDot">ドット</param>
		/// <returns></returns>
		/// <remarks>※小数点の切り捨て、切り上げ、四捨五入を行わずに128ビット高精度小数点数で計算する</remarks>
		public static decimal DotToMm(double nDensity, decimal nDot)
        {
            // The density is converted to decimal so the whole division runs in decimal; a zero
            // density makes decimal division throw DivideByZeroException, and the catch then
            // returns the preset 0.
            decimal nMm = 0;

            try
            {
                nMm = nDot / (decimal)nDensity;
            }
            catch (DivideByZeroException)
            {
                // nDensity == 0の場合(念のため)は、0を返却
            }

            return nMm;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をドット(dpm)からインチにする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nDot">ドット</param>
		/// <returns></returns>
		/// <remarks>※小数点の切り捨て、切り上げ、四捨五入を行わずに64ビット浮動小数点数で計算する</remarks>
		public static double DotToInch(double nDensity, int nDot)
        {
            // Dots divided by dots per inch, since dpm times 25.4 is the density per inch: 203
            // dots at 8 dpm give 203 / 203.2, about 0.999 inch.
            double nInch = 0;

            try
            {
                nInch = nDot / (nDensity * MmPerInch);
            }
            catch (DivideByZeroException)
            {
                // nDensity == 0の場合(念のため)は、0を返却
            }

            return nInch;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をドットからピクセルにする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nDot">ドット</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns></returns>
		/// <remarks>※小数点の切り捨て、切り上げ、四捨五入を行わずに64ビット浮動小数点数で計算する</remarks>
		public static double DotToPixel(double nDensity, int nDot, float nDpi)
        {
            // Computes dpi times inches, with inches being dots / 25.4 / dpm: 80 dots at 8 dpm are
            // 10 mm, about 0.3937 inch, which is about 37.8 pixels at 96 dpi.
            double nPixel = 0;

            try
            {
                nPixel = nDpi * nDot / MmPerInch / nDensity;
            }
            catch (DivideByZeroException)
            {
                // nDensity == 0の場合(念のため)は、0を返却
            }

            return nPixel;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をドット(dpm)からポイント(1/72インチ)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nDot">ドット</param>
		/// <param name="nDpi">dpi</param>
		/// <returns></returns>
		/// <remarks>※小数点の切り捨て、切り上げ、四捨五入を行わずに64ビット浮動小数点数で計算する</remarks>
		public static double DotToPoint(double nDensity, int nDot, float nDpi)
        {
           // Points are 1/72 inch, so the inch value from DotToInch is scaled by 72: 203.2 dots at
           // 8 dpm are one inch, which is 72 points.
           return DotToInch(nDensity, nDot) * 72;
        }

        /// <summary>
		/// オブジェクトの値を用いて引数をミリメートルからドット(dpm)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="oMm">ミリメータ 単位：double,decimal以外を指定してもエラーにならず、0を返却</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点の四捨五入を行う(丸め方は数値丸めの仕様を参照)</remarks>
		public static int MmToDot(double nDensity, object oMm)
        {
            // Only a boxed double or decimal is converted. Any other boxed type, such as an int
            // 10, and null fall through to 0 without throwing.
            if (oMm is double)
            {
                return MmToDot(nDensity, (double)oMm);
            }
            else if (oMm is decimal)
            {
                return MmToDot(nDensity, (decimal)oMm);
            }

            return 0;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をミリメートルからドット(dpm)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nMm">ミリメータ</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点の四捨五入を行う(丸め方は数値丸めの仕様を参照)</remarks>
		public static int MmToDot(double nDensity, double nMm)
        {
            // Millimetres times dots per millimetre, rounded half away from zero by RoundDot:
            // 10.0625 mm at 8 dpm is 80.5 dots, which gives 81.
            return (RoundDot(nMm * nDensity));
        }

		/// <summary>
		/// 64ビット浮動小数点数を用いて引数をミリメートルからドット(dpm)にする(GDIの切り捨て)
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nMm">ミリメータ</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点以下を切り捨てる</remarks>
		public static int MmToDotGDI(double nDensity, double nMm)
        {
            // The int cast truncates toward zero instead of rounding: 10.9375 mm at 8 dpm is 87.5,
            // which gives 87 here but 88 from MmToDot. Negative products also move toward zero.
            return (int)(nMm * nDensity);
        }

        /// <summary>
		/// 128.0ビット高精度小数点数を用いて引数をミリメートルからドット(dpm)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nMm">ミリメータ</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点の四捨五入を行う(丸め方は数値丸めの仕様を参照)</remarks>
		public static int MmToDot(double nDensity, decimal nMm)
        {
            // The decimal is narrowed to double before multiplying, so the result equals the
            // double overload's result for the same value and goes through the same RoundDot.
            return (RoundDot((double)nMm * nDensity));
        }

        /// <summary>
		/// オブジェクトの値を用いて引数をミリメートルからインチにする
		/// </summary>
		/// <param name="oMm">ミリメータ</param>
		/// <returns>インチ</returns>
		public static double MmToInch(object oMm)
        {
            // Same dispatch as MmToDot(object): a value that is not a boxed double or decimal,
            // including null, gives 0.
            if (oMm is double)
            {
                return MmToInch((double)oMm);
            }
            else if (oMm is decimal)
            {
                return MmToInch((decimal)oMm);
            }

            return 0;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をミリメートルからインチにする
		/// </summary>
		/// <param name="nMm">ミリメータ</param>
		/// <returns>インチ</returns>
		public static double MmToInch(double nMm)
        {
            // 25.4 mm is exactly one inch, so 50.8 mm returns 2.0.
            return (nMm / MmPerInch);
        }

        /// <summary>
		/// 128.0ビット高精度小数点数を用いて引数をミリメートルからインチにする
		/// </summary>
		/// <param name="nMm">ミリメータ</param>
		/// <returns>インチ</returns>
		public static double MmToInch(decimal nMm)
        {
            // Converts to double first, then divides as the double overload does.
            return ((double)nMm / MmPerInch);
        }

        /// <summary>
		/// オブジェクトの値を用いて引数をミリメートルからピクセルにする
		/// </summary>
		/// <param name="oMm">ミリメータ</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ピクセル</returns>
		public static double MmToPixel(object oMm, float nDpi)
        {
            // Same boxed-type dispatch; any other input gives 0 pixels.
            if (oMm is double)
            {
                return MmToPixel((double)oMm, nDpi);
            }
            else if (oMm is decimal)
            {
                return MmToPixel((decimal)oMm, nDpi);
            }

            return 0;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をミリメートルからピクセルにする
		/// </summary>
		/// <param name="nMm">ミリメータ</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ピクセル</returns>
		public static double MmToPixel(double nMm, float nDpi)
        {
            // Inches times dpi: 25.4 mm at 96 dpi gives 96 pixels.
            return (nMm * nDpi / MmPerInch);
        }

        /// <summary>
		/// 128.0ビット高精度小数点数を用いて引数をミリメートルからピクセルにする
		/// </summary>
		/// <param name="nMm">ミリメータ</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ピクセル</returns>
		public static double MmToPixel(decimal nMm, float nDpi)
        {
            // Narrowed to double, then the same formula as the double overload.
            return ((double)nMm * nDpi / MmPerInch);
        }

		public static double MmToPoint(decimal nMm)
        {
            // Goes through the decimal MmToInch and scales by 72 points per inch: 12.7 mm is 0.5
            // inch, which is 36 points.
            return (MmToInch(nMm) * 72);
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をインチからドット(dpm)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nInch">インチ</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点の四捨五入を行う(丸め方は数値丸めの仕様を参照)</remarks>
		public static int InchToDot(double nDensity, double nInch)
        {
            // Converts inches to millimetres, then to dots rounded half away from zero: 1 inch at
            // 8 dpm is 203.2 dots, which gives 203; at 11.81 dpm it is 299.974, which gives 300.
            return RoundDot((nInch * MmPerInch) * nDensity);
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をインチからミリメートルにする
		/// </summary>
		/// <param name="nInch">インチ</param>
		/// <returns>ミリメータ</returns>
		public static double InchToMm(double nInch)
        {
            // Inverse of MmToInch: 2 inches give 50.8 mm.
            return nInch * MmPerInch;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数インチからピクセルにする
		/// </summary>
		/// <param name="nInch">インチ</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ピクセル</returns>
		public static double InchToPixel(double nInch, float nDpi)
        {
            // 1.5 inches at 96 dpi give 144 pixels.
            return (nDpi * nInch);
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数インチからポイントにする
		/// </summary>
		/// <param name="nInch">インチ</param>
		/// <returns>ポイント</returns>
		public static double InchToPoint(double nInch)
        {
            // 0.5 inch gives 36 points.
            return (nInch * 72);
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をピクセルからドット(dpm)にする
		/// </summary>
		/// <param name="nDensity">プリンタ解像度(dpm)</param>
		/// <param name="nPixel">ピクセル</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ドット</returns>
		/// <remarks>※小数点の四捨五入を行う(丸め方は数値丸めの仕様を参照)</remarks>
		public static int PixelToDot(double nDensity, double nPixel, float nDpi)
        {
            // Pixels become inches by dividing by dpi, then dots through 25.4 × dpm: 96 pixels at
            // 96 dpi with 8 dpm give 203.2, which rounds to 203.
            return RoundDot((nPixel * MmPerInch * nDensity) / nDpi);
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をピクセルからミリメートルにする
		/// </summary>
		/// <param name="nPixel">ピクセル</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>ミリメータ</returns>
		public static double PixelToMm(double nPixel, float nDpi)
        {
            // Pixels over dpi give inches, times 25.4 for millimetres: 48 pixels at 96 dpi are
            // 12.7 mm.
            return (nPixel * MmPerInch) / nDpi;
        }

        /// <summary>
		/// 64ビット浮動小数点数を用いて引数をピクセルからインチにする
		/// </summary>
		/// <param name="nPixel">ピクセル</param>
		/// <param name="nDpi">ピクセル変換に用いるdpi</param>
		/// <returns>インチ</returns>
		public static double PixelToInch(double nPixel, float nDpi)
        {
            // Pixels over dpi: 192 pixels at 96 dpi are 2 inches.
            return nPixel / nDpi;
        }

		/// <summary>
		/// ドット値を変換前解像度から変換後解像度の値にする
		/// </summary>
		/// <param name="nValue">ドット</param>
		/// <param name="nOldDpm">変換前解像度(dpm)</param>
		/// <param name="nNewDpm">変換後解像度(dpm)</param>
		/// <returns>変換後のドット</returns>
		public static int ExchangeDpm(int nValue, double nOldDpm, double nNewDpm)
		{
			// A zero old density or an unchanged density returns the value as it is. This also
			// keeps the division below from using a zero divisor.
			if ((nOldDpm == 0) || (nOldDpm == nNewDpm))
			{
				return nValue;
			}

			// Scales by the density ratio and rounds half away from zero: 100 dots moved from 8
			// dpm to 12 dpm become 150; 5 dots moved from 12 to 8 dpm are 3.333…, which gives 3.
			return RoundDot(nValue * nNewDpm / nOldDpm);
		}

		#endregion

		#region 計算

		/// <summary>数値の丸めを行う
		/// </summary>
		/// <param name="nValue">編集対象数値(単位：ドット)</param>
		/// <param name="nMin">最小値(単位：ドット)</param>
		/// <param name="nMax">最大値(単位：ドット)</param>
		/// <returns>丸め後の数値(単位：ドット)</returns>
		public static int RoundRange(int nValue, int nMin, int nMax)
		{
			// Clamps into [nMin, nMax]: 5 with a range of 10–20 gives 10, 25 gives 20, and 15 is
			// unchanged. The lower bound is tested first, so if nMin exceeds nMax, a value below
			// nMin returns nMin.
			int nRoundValue = nValue;
			//	最小値未満の場合
			if (nValue < nMin)
			{
				nRoundValue = nMin;
			}
				//	最大値超の場合
			else if (nMax < nValue)
			{
				nRoundValue = nMax;
			}
			return nRoundValue;
		}

		#endregion

		#region その他

		/// <summary>
		/// 切り捨てを行う
		/// (例)(dValue=3.55、iDigits=1) → 3.5
		/// </summary>
		/// <param name="dValue">切り捨て対象値</param>
		/// <param name="iDigits">残す小数点桁数</param>
		/// <returns>切り捨て後の値</returns>
		public static double ToRoundDown(double dValue, int iDigits)
		{
			// Scales by 10 to the power iDigits, truncates through an int cast and scales back:
			// 3.55 with 1 digit gives 35.5, then 35, then 3.5. The cast truncates toward zero, so
			// -3.55 gives -3.5, and iDigits 0 just drops the fraction.
			double dCoef = System.Math.Pow(10, iDigits);
			int nTruncated = (int)(dValue * dCoef);

			return nTruncated / dCoef;
		}


		/// <summary>
		/// 回転方法から角度を返却します。
		/// </summary>
		/// <param name="eRotation"></param>
		/// <returns></returns>
		public static double GetRotationAngle(EnumRotation eRotation)
		{
			// Maps the enum to degrees with 90 and 270 swapped: Rotation90 returns 270 and
			// Rotation270 returns 90. The print rotation helpers below apply the same swap when
			// they add the object rotation. Any value not listed returns 0.
			double dresult = 0;
			switch (eRotation)
			{
				case EnumRotation.Rotation0:
					dresult = Convert.ToDouble(0);
					break;
				case EnumRotation.Rotation90:
					dresult = Convert.ToDouble(270);
					break;
				case EnumRotation.Rotation180:
					dresult = Convert.ToDouble(180);
					break;
				case EnumRotation.Rotation270:
					dresult = Convert.ToDouble(90);
					break;
			}
			return dresult;
		}

		/// <summary>
		/// 線種から破線パターンを返却します
		/// </summary>
		public static DoubleCollection GetDashArray(EnumLineType eLineType)
		{

			// The entries are dash and gap lengths in a WPF dash array, so each is a multiple of
			// the pen thickness: Dash is 2 on and 1 off; Chain is 4 on, 1.5 off, 1 on, 1.5 off.
			// Solid and any unlisted type return an empty collection, which WPF draws as a solid
			// line.
			DoubleCollection dcInstance = new DoubleCollection();

			//	線種別
			switch (eLineType)
			{
					//点線
				case EnumLineType.Dot:
					dcInstance.Add(1);
					break;
					//破線
				case EnumLineType.Dash:
					dcInstance.Add(2);
					dcInstance.Add(1);
					break;
					//一点鎖線
				case EnumLineType.Chain:
					dcInstance.Add(4);
					dcInstance.Add(1.5);
					dcInstance.Add(1);
					dcInstance.Add(1.5);
					break;
					//二点鎖線
				case EnumLineType.ChainDouble:
					dcInstance.Add(4);
					dcInstance.Add(1.5);
					dcInstance.Add(1);
					dcInstance.Add(1.5);
					dcInstance.Add(1);
					dcInstance.Add(1.5);
					break;
				case EnumLineType.Solid:
					break;
			}

			return dcInstance;
		}

		/// <summary>
		/// 線種からDashStyleを返却します
		/// </summary>
		public static DashStyle GetDashStyle(EnumLineType eLineType)
		{
			// Returns WPF's predefined dash styles. Unlike GetDashArray, an unlisted line type
			// gives null instead of a solid style, so callers must handle null.
			switch (eLineType)
			{
				case EnumLineType.Solid:
					return DashStyles.Solid;
				case EnumLineType.Dot:
					return DashStyles.Dot;
				case EnumLineType.Dash:
					return DashStyles.Dash;
				case EnumLineType.Chain:
					return DashStyles.DashDot;

				case EnumLineType.ChainDouble:
					return DashStyles.DashDotDot;
			}

			return null;
		}

		/// <summary>倍率を掛けた値を返す
		/// </summary>
		/// <param name="nValue"></param>
		/// <param name="nRatio"></param>
		/// <returns></returns>
		public static int GetValueMultipliedByRatio(int nValue, double nRatio)
		{
			// nRatio is a percentage, so it is divided by 100 first: 150 percent of 10 gives 15.
			// Math.Round without a mode rounds halves to even: 50 percent of 25 (12.5) gives 12,
			// and 50 percent of 27 (13.5) gives 14. RoundDot differs, because it rounds halves
			// away from zero.
			double dCoefficient = (nRatio / 100);
			double dResult = dCoefficient * nValue;
			return (int)Math.Round(dResult, 0);
		}

		/// <summary>
		/// 倍率を取得する
		/// </summary>
		/// <param name="nBase">基準</param>
		/// <param name="nTarget">対象値</param>
		/// <returns></returns>
		public static double GetRatio(int nBase, int nTarget)
		{
			// A zero base returns 0 rather than dividing by zero.
			if (nBase == 0)
			{
				return 0;
			}
			// The cast to double keeps the fraction, and the result is a percentage: a target of
			// 15 over a base of 10 returns 150, the inverse of GetValueMultipliedByRatio.
			double dResult = (double)nTarget / (double)nBase;
			return dResult * 100;
		}

		/// <summary>
		/// オブジェクトをプリンター切替対応に変換する
		/// </summary>
		/// <param name="oTargetObjects">変換対象オブジェクト</param>
		/// <param name="nOldDpm">変換前解像度</param>
		/// <param name="oNewPrinter">変換後プリンタ情報</param>
		/// <param name="oFonts">フォント一覧</param>
		/// <param name="GetString"></param>
		/// <param name="oLog">変換ログ</param>
		/// <param name="oDeviceType">デバイス種別</param>
		public static void ConvertDesignObjects(ArrayOfDesignObject oTargetObjects, double nOldDpm, PrinterInfo oNewPrinter, Fonts oFonts,
												Func<string, string> GetString, List<String> oLog, EnumDeviceType oDeviceType)
		{
			//	エラー出力用文字列
			string strMessage = String.Empty;

			//oTargetObjectsのPregeneratedCommandを一旦破棄。
			oTargetObjects.ClearPregeneratedCommand();

			// Adapts one object list to a new printer in a fixed order. It removes objects the
			// printer or device cannot output, rescales them to the new density, replaces red and
			// reversed colours, converts or clamps text fonts, clamps barcode attributes and
			// description fonts, then resets unsupported two-dimensional code options. Removal
			// runs first so later passes never touch removed objects. The loop walks a ToList
			// snapshot because the switch removes objects from oTargetObjects while iterating.
			// Each change is logged when oLog is not null.
			foreach (DesignObject oObject in oTargetObjects.ToList())
			{
				//	プリンタが対応しないオブジェクトを削除
				switch (oObject.ObjectType)
				{
					case EnumObjectType.Barcode:
						{
							// The as-cast means an object whose ObjectType says Barcode but whose
							// class differs is left in place and not checked.
							Barcode oBarcode = oObject as Barcode;
							if (null != oBarcode)
							{
								// A barcode is kept only if the new printer's supported symbols
								// include its type; otherwise it is removed and logged by name.
								if (oNewPrinter.SupportSymbols.Any((oElement) => oElement.Type == oBarcode.BarcodeType) == false)
								{
									oTargetObjects.Remove(oBarcode);
									strMessage = String.Format(GetString("LayoutConversionLog.#20"), oBarcode.Name);
									if (null != oLog)
									{
										oLog.Add(strMessage);
									}
								}
							}
							break;
						}
					case EnumObjectType.TwoDimensionCode:
						{
							TwoDimensionCode oTwoDimensionCode = oObject as TwoDimensionCode;
							if (null != oTwoDimensionCode)
							{
								// Same rule as for barcodes, matched on TwoDimensionCodeType.
								if (oNewPrinter.SupportSymbols.Any((oElement) => oElement.Type == oTwoDimensionCode.TwoDimensionCodeType) == false)
								{
									oTargetObjects.Remove(oTwoDimensionCode);
									strMessage = String.Format(GetString("LayoutConversionLog.#26"), oTwoDimensionCode.Name);
									if (null != oLog)
									{
										oLog.Add(strMessage);
									}
								}
							}
							break;
						}
					case EnumObjectType.CompositeSymbol:
						{
							CompositeSymbol oCompositeSymbol = oObject as CompositeSymbol;
							if (null != oCompositeSymbol)
							{
								// Composite symbols are matched on CompositeType against the same
								// supported-symbol list.
								if (oNewPrinter.SupportSymbols.Any((oElement) => oElement.Type == oCompositeSymbol.CompositeType) == false)
								{
									oTargetObjects.Remove(oCompositeSymbol);
									strMessage = String.Format(GetString("LayoutConversionLog.#28"), oCompositeSymbol.Name);
									if (null != oLog)
									{
										oLog.Add(strMessage);
									}
								}
							}
							break;
						}
					case EnumObjectType.Reverse:
						{
							// Reverse, red-area and RFID objects each depend on a printer command;
							// when the new printer's matching command does not exist, the object
							// is removed and logged.
							if (oNewPrinter.ReverseCommand.Exist == false)
							{
								oTargetObjects.Remove(oObject);
								strMessage = String.Format(GetString("LayoutConversionLog.#36"), oObject.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
							break;
						}
					case EnumObjectType.RedArea:
						{
							if (oNewPrinter.RedAreaCommand.Exist == false)
							{
								oTargetObjects.Remove(oObject);
								strMessage = String.Format(GetString("LayoutConversionLog.#38"), oObject.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
							break;
						}
					case EnumObjectType.Command:
						{
							//色出力プリンタを選択している場合は、常にコマンドを削除する
							if (oDeviceType == EnumDeviceType.ColorPrinter)
							{
								oTargetObjects.Remove(oObject);
								strMessage = String.Format(GetString("LayoutConversionLog.#42"), oObject.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
							break;
						}
					case EnumObjectType.Rfid:
						{
							if (oNewPrinter.RfidCommand.Exist == false)
							{
								oTargetObjects.Remove(oObject);
								strMessage = String.Format(GetString("LayoutConversionLog.#40"), oObject.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
							break;
						}
				}
			}

			//	解像度を変更する
			if ((nOldDpm > 0) && (nOldDpm != oNewPrinter.Device.Dpm))
			{
				// Rescaling happens only when the old density is known and differs from the new
				// one. Each object rescales itself through its own ExchangeDpm, which also
				// receives the printer and the device type.
				foreach (DesignObject oObject in oTargetObjects)
				{
					oObject.ExchangeDpm(nOldDpm, oNewPrinter.Device.Dpm, oNewPrinter, oDeviceType);
				}
			}

			//	2色を編集する
			if (!oNewPrinter.ObjectCommon.TwoColor)
			{
				// A printer without two-colour support prints red objects in black. Changing
				// PrintColor on items from the Where filter works because the collection itself
				// does not change.
				foreach (DesignObject Object in oTargetObjects.Where(oElement => oElement.PrintColor == EnumPrintColor.Red))
				{
					Object.PrintColor = EnumPrintColor.Black;
					strMessage = String.Format(GetString("LayoutConversionLog.#15"), Object.Name);
					if (null != oLog)
					{
						oLog.Add(strMessage);
					}
				}
			}

			//	色反転を編集する
			if (!oNewPrinter.ReverseCommand.Exist)
			{
				// Reversed print colour needs the reverse command; without it the colour becomes
				// black.
				foreach (DesignObject Object in oTargetObjects.Where(oElement => oElement.PrintColor == EnumPrintColor.Reverse))
				{
					Object.PrintColor = EnumPrintColor.Black;
					strMessage = String.Format(GetString("LayoutConversionLog.#16"), Object.Name);
					if (null != oLog)
					{
						oLog.Add(strMessage);
					}
				}
			}

			//	テキスト属性を変更する
			foreach (DesignObject Object in oTargetObjects.Where(oElement => oElement.ObjectType == EnumObjectType.Text))
			{
				// This hard cast throws InvalidCastException if an object marked as Text is of
				// another class, unlike the as-casts in the removal pass.
				Text Text = (Text)Object;
				if (EnumFontType.Printer == Text.FontType)
				{
					// A printer font is replaced when the new printer lacks the model or the
					// device is a colour printer. Otherwise, when the density changes, a bitmap
					// font keeps its model only if its magnifications scale to whole numbers
					// within ZoomMax. A bitmap font here is one that is neither Outline nor
					// OutlineKanji and has a FontBasic.Dpm of 0.
					bool bChangeFontType = false;
					if (!oNewPrinter.SupportFonts.Any(oElement => oElement.Model == Text.FontName) || oDeviceType == EnumDeviceType.ColorPrinter)
					{
						bChangeFontType = true;
					}
					else if ((nOldDpm > 0) && (nOldDpm != oNewPrinter.Device.Dpm))
					{
						//	フォントテーブルからmodel名で検索する
						Font oChangeFont = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Text.FontName);

						if ((null != oChangeFont) && (EnumFontTypes.Outline != oChangeFont.FontBasic.Type) && (EnumFontTypes.OutlineKanji != oChangeFont.FontBasic.Type) && (0 == oChangeFont.FontBasic.Dpm))
						{
							PrinterFontSettings oPrinterFontSettings = Text.FontTypeSettings as PrinterFontSettings;
							if (null != oPrinterFontSettings)
							{
								//	テキスト属性を変換する
								double dDpmOldDpi = nOldDpm;
								double dDpmNewDpi = oNewPrinter.Device.Dpm;
								// Magnifications scale by the density ratio. Height 2 moved from 8
								// to 12 dpm becomes 3.0, an integer, and is kept if 3 is at most
								// ZoomMax. Height 2 moved from 12 to 8 dpm becomes 1.333…, which
								// forces a font change instead.
								double dFontHeight = oPrinterFontSettings.FontHeight * (dDpmNewDpi / dDpmOldDpi);
								double dFontWidth = oPrinterFontSettings.FontWidth * (dDpmNewDpi / dDpmOldDpi);

								//	変換して出来た倍率が整数(小数点以下なし)で、最大ズーム倍率内である場合
								if ((Math.Round(dFontHeight) == dFontHeight) && (dFontHeight <= oNewPrinter.FontCommand.ZoomMax)
									&& (Math.Round(dFontWidth) == dFontWidth) && (dFontWidth <= oNewPrinter.FontCommand.ZoomMax))
								{
									// Both values passed the whole-number check, so the int casts
									// lose nothing.
									oPrinterFontSettings.FontHeight = (int)dFontHeight;
									oPrinterFontSettings.FontWidth = (int)dFontWidth;
								}
								else
								{
									//	フォントの変換を行う
									bChangeFontType = true;
								}
							}
						}
					}

					//	フォントを変換する
					if (bChangeFontType)
					{
						//	変換前フォントをmodel名で検索する
						Font oBeforeFont = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Text.FontName);

						// When the old model is not in oFonts, the text keeps its font and nothing
						// is logged.
						if (null != oBeforeFont)
						{
							// ChangeFont on the new printer picks a replacement for the old font
							// and the two densities. The result becomes the printer font only for
							// the TelriviaPrinter device type; otherwise, or when no replacement
							// is found, the text becomes a Windows font.
							Font oChangeFont = oNewPrinter.ChangeFont(oBeforeFont, nOldDpm, oNewPrinter.Device.Dpm);

							if ((null != oChangeFont) && (oDeviceType == EnumDeviceType.TelriviaPrinter))
							{
								//	変換先プリンタのフォントテーブルにあるフォントに変換する
								PrinterFontSettings oPrinterFontSettings = Text.FontTypeSettings as PrinterFontSettings;
								if (null != oPrinterFontSettings)
								{
									oPrinterFontSettings.FontName = oChangeFont.FontBasic.Model;
								}
							}
							else
							{
								//	Windowsフォントへ変換する
								string sAlternativeWindowsFont;
								PrinterFontSettings oPrinterFontSettings = Text.FontTypeSettings as PrinterFontSettings;
								if (null != oPrinterFontSettings)
								{
									// The alternative face comes from the old font's LogFont face
									// name, the proportional or fixed one; an unknown model yields
									// an empty name.
									sAlternativeWindowsFont = GetAlternativeWindowsFont(Text.FontName, oPrinterFontSettings.IsProportional, oFonts);

									Text.FontType = EnumFontType.Windows;

									//	テキスト属性を初期化する
									WindowsFontSettings oWindowsFontSettings = WindowsFontSettings.CreateDefaultDataInstance();
									// Automatic width is turned off because the width below is
									// computed from the printer font's size.
									oWindowsFontSettings.IsAutoFontWidth = false;
									
									//	テキストの高さ
									if (oBeforeFont.IsOutlineFont)
									{
										// Outline sizes are in dots at the new density, so the
										// height converts straight to points: 40 dots at 8 dpm are
										// about 14.17 points. The width is halved because, per the
										// existing note, the horizontal outline size is
										// full-width.
										oWindowsFontSettings.FontHeight = DotToPoint(oNewPrinter.Device.Dpm, oPrinterFontSettings.FontOutlineHeight, LibImage.DpiY);

										//	テキストの幅
										//	プロポーショナルの場合は0.0を設定
										oWindowsFontSettings.FontWidth = oPrinterFontSettings.IsProportional ? 0 :
																		 DotToPoint(oNewPrinter.Device.Dpm, oPrinterFontSettings.FontOutlineWidth, LibImage.DpiX) / 2; //水平方向は全角
									}
									else
									{
										// Bitmap fonts scale the base LogFont cell, measured at
										// the old density, by the integer magnification. A 24-dot
										// cell at 8 dpm is 3 mm, about 8.5 points, so
										// magnification 2 gives about 17 points. Math.Abs is used
										// because a LOGFONT height may be negative. If the font is
										// not found, height and width keep their default-instance
										// values.
										Font font = oFonts.Font.FirstOrDefault((oElement) => oElement.FontBasic.Model == oPrinterFontSettings.FontName);
										if (null != font)
										{
											double dHeightPoint = DotToPoint(nOldDpm, Math.Abs(font.LogFont.Height), LibImage.DpiY);//フォントの高さ（単位：ポイント）
											double dWidthPoint = DotToPoint(nOldDpm, font.LogFont.Width, LibImage.DpiX);//フォントの幅（単位：ポイント）
											oWindowsFontSettings.FontHeight = dHeightPoint * oPrinterFontSettings.FontHeight;

											//	プロポーショナルの場合は0.0を設定
											oWindowsFontSettings.FontWidth = oPrinterFontSettings.IsProportional ? 0 : dWidthPoint * oPrinterFontSettings.FontWidth;
										}
									}

									oWindowsFontSettings.FontName = sAlternativeWindowsFont;

									//	テキスト属性にセットする
									Text.FontTypeSettings = oWindowsFontSettings;
								}
							}

							//	プリンタフォントの切換が実施されたことをログへ出力
							strMessage = String.Format(GetString("LayoutConversionLog.#17"), Text.Name);
							if (null != oLog)
							{
								oLog.Add(strMessage);
							}
						}
					}
				}

				// After any conversion, a text still on a non-outline printer font has its
				// magnifications clamped to the new printer's ZoomMax, with each clamp logged
				// separately. This also covers texts that the branch above did not visit, such as
				// when the density is unchanged.
				if (EnumFontType.Printer == Text.FontType)
				{
					Font font = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Text.FontName);
					if ((null != font) && (true != font.IsOutlineFont))
					{
						//	倍率を編集可能な最大倍率に収める
						PrinterFontSettings oPrinterFontSetting = Text.FontTypeSettings as PrinterFontSettings;
						if (null != oPrinterFontSetting)
						{
							if (oPrinterFontSetting.FontWidth > oNewPrinter.FontCommand.ZoomMax)
							{
								oPrinterFontSetting.FontWidth = oNewPrinter.FontCommand.ZoomMax;
								strMessage = String.Format(GetString("LayoutConversionLog.Text.PrinterFontSettings.FontWidth.ZoomMax"), Text.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}

							if (oPrinterFontSetting.FontHeight > oNewPrinter.FontCommand.ZoomMax)
							{
								oPrinterFontSetting.FontHeight = oNewPrinter.FontCommand.ZoomMax;
								strMessage = String.Format(GetString("LayoutConversionLog.Text.PrinterFontSettings.FontHeight.ZoomMax"), Text.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
						}
					}
				}
			}

			//	バーコード属性を変更する
			foreach (DesignObject Object in oTargetObjects.Where(oElement => oElement.ObjectType == EnumObjectType.Barcode))
			{
				// Another hard cast; the filter relies on ObjectType matching the class.
				Barcode Barcode = (Barcode)Object;

				//	バーレシオ = 「Any」？
				if ((0 == oNewPrinter.SymbolCommand.RatioMax) && (EnumBarRatio.AnyRatio == Barcode.BarRatio))
				{
					Barcode.BarRatio = EnumBarRatio.Narrow1_Wide2;

					//	バーコードシンボルのバーレシオが編集された旨を出力する
					strMessage = String.Format(GetString("LayoutConversionLog.#21"), Barcode.Name);
					if (null != oLog)
					{
						oLog.Add(strMessage);
					}
				}

				//	バーコードの高さの編集
				if (Barcode.BarHeight > oNewPrinter.SymbolCommand.BarcodeHeightMax)
				{
					Barcode.BarHeight = oNewPrinter.SymbolCommand.BarcodeHeightMax;

					//	バーコードシンボルのバーの高さが編集された旨を出力する
					strMessage = String.Format(GetString("LayoutConversionLog.#22"), Barcode.Name);
					if (null != oLog)
					{
						oLog.Add(strMessage);
					}
				}

				// The zoom cap is the printer's BarcodeZoomMax, except that the GS1 DataBar types
				// on the TelriviaPrinter device type use 12 in its place.
				int nBarcodeZoomMax = oNewPrinter.SymbolCommand.BarcodeZoomMax;

				if (EnumDeviceType.TelriviaPrinter == oDeviceType)
				{
					//	GS1データバーの倍率は12に制限
					switch (Barcode.BarcodeType)
					{
						case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
						case EnumSymbolTypes.Gs1DataBar_Truncated:
						case EnumSymbolTypes.Gs1DataBar_Stacked:
						case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
						case EnumSymbolTypes.Gs1DataBar_Limited:
						case EnumSymbolTypes.Gs1DataBar_Expanded:
						case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
							nBarcodeZoomMax = 12;
							break;
					}
				}

				//	バーコードの倍率の編集
				if (Barcode.Magnification > nBarcodeZoomMax)
				{
					Barcode.Magnification = nBarcodeZoomMax;

					//	バーコードシンボルの倍率が編集された旨を出力する
					strMessage = String.Format(GetString("LayoutConversionLog.#23"), Barcode.Name);
					if (null != oLog)
					{
						oLog.Add(strMessage);
					}
				}

				//	対象が文字列付きバーコードの場合
				if ((EnumAddCharDescription.Exist == Barcode.AddCharDescription)
					|| (EnumAddCharDescription.GuardbarDisabled == Barcode.AddCharDescription))
				{
					//	文字列がプリンターフォントの場合
					if (EnumFontType.Printer == Barcode.CharDescriptionFontSettings.FontType)
					{
						//	変換先プリンタで使用できないフォント、もしくは色出力プリンタの場合
						if ((!oNewPrinter.SupportFonts.Any(oElement => oElement.Model == Barcode.CharDescriptionFontSettings.PrinterFontName))
							|| (oDeviceType == EnumDeviceType.ColorPrinter))
						{
							//	フォントテーブルからmodel名で検索する
							Font oBeforeFont = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Barcode.CharDescriptionFontSettings.PrinterFontName);
							// Description fonts follow the same path as text printer fonts: the
							// ChangeFont result for the TelriviaPrinter device type, otherwise a
							// Windows font sized from the outline size or from the LogFont cell
							// times the magnification. An old model missing from oFonts leaves the
							// settings untouched and unlogged.
							if (null != oBeforeFont)
							{
								Font oChangeFont = oNewPrinter.ChangeFont(oBeforeFont, nOldDpm, oNewPrinter.Device.Dpm);

								//	変換先プリンタのフォントテーブルにあるフォントに変換する
								if ((null != oChangeFont) && (oDeviceType == EnumDeviceType.TelriviaPrinter))
								{
									Barcode.CharDescriptionFontSettings.PrinterFontName = oChangeFont.FontBasic.Model;
								}
								else
								{
									//	Windowsフォントに変換する
									string sAlternativeWindowsFont;
									
									sAlternativeWindowsFont = GetAlternativeWindowsFont(Barcode.CharDescriptionFontSettings.PrinterFontName, Barcode.CharDescriptionFontSettings.IsPrinterFontProportional, oFonts);

									Barcode.CharDescriptionFontSettings.FontType = EnumFontType.Windows;

									if (oBeforeFont.IsOutlineFont)
									{
										Barcode.CharDescriptionFontSettings.WindowsFontHeight = DotToPoint(oNewPrinter.Device.Dpm, Barcode.CharDescriptionFontSettings.PrinterFontOutlineHeight, LibImage.DpiY);
										Barcode.CharDescriptionFontSettings.WindowsFontWidth = Barcode.CharDescriptionFontSettings.IsPrinterFontProportional ? 0 :
										 DotToPoint(oNewPrinter.Device.Dpm, Barcode.CharDescriptionFontSettings.PrinterFontOutlineWidth, LibImage.DpiX) / 2; //水平方向は全角
									}
									else
									{
										Font font = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Barcode.CharDescriptionFontSettings.PrinterFontName);
										if (null != font)
										{
											double nHeightPoint = DotToPoint(nOldDpm, Math.Abs(font.LogFont.Height), LibImage.DpiY);//フォントの高さ（単位：ポイント）
											double nWidthPoint = DotToPoint(nOldDpm, font.LogFont.Width, LibImage.DpiX);//フォントの幅（単位：ポイント）
											Barcode.CharDescriptionFontSettings.WindowsFontHeight = nHeightPoint * Barcode.CharDescriptionFontSettings.PrinterFontHeight;

											//	プロポーショナルの場合は0
											Barcode.CharDescriptionFontSettings.WindowsFontWidth = Barcode.CharDescriptionFontSettings.IsPrinterFontProportional ? 0 :
												nWidthPoint * Barcode.CharDescriptionFontSettings.PrinterFontWidth;
										}
									}

									Barcode.CharDescriptionFontSettings.WindowsFontName = sAlternativeWindowsFont;
								}

								//	文字列フォントの切換が実施されたことをログへ出力
								strMessage = String.Format(GetString("LayoutConversionLog.#25.Font"), Barcode.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
						}
					}

					// The clamp runs after the conversion, so a font that was kept or switched to
					// another printer font still fits ZoomMax.
					if (EnumFontType.Printer == Barcode.CharDescriptionFontSettings.FontType)
					{
						Font font = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Barcode.CharDescriptionFontSettings.PrinterFontName);
						if ((null != font) && (true != font.IsOutlineFont))
						{
							//	倍率を編集可能な最大倍率に収める
							CharDescriptionFontSettings oCharDescriptionFontSettings = Barcode.CharDescriptionFontSettings;
							if (null != oCharDescriptionFontSettings)
							{
								if (oCharDescriptionFontSettings.PrinterFontWidth > oNewPrinter.FontCommand.ZoomMax)
								{
									oCharDescriptionFontSettings.PrinterFontWidth = oNewPrinter.FontCommand.ZoomMax;
									strMessage = String.Format(GetString("LayoutConversionLog.Barcode.CharDescriptionFontSettings.PrinterFontWidth.ZoomMax"), Barcode.Name);
									if (null != oLog)
									{
										oLog.Add(strMessage);
									}
								}

								if (oCharDescriptionFontSettings.PrinterFontHeight > oNewPrinter.FontCommand.ZoomMax)
								{
									oCharDescriptionFontSettings.PrinterFontHeight = oNewPrinter.FontCommand.ZoomMax;
									strMessage = String.Format(GetString("LayoutConversionLog.Barcode.CharDescriptionFontSettings.PrinterFontHeight.ZoomMax"), Barcode.Name);
									if (null != oLog)
									{
										oLog.Add(strMessage);
									}
								}
							}
						}
					}
				}

				//	ガードバー付き文字列が指定されている場合
				if (EnumAddCharDescription.GuardbarEnabled == Barcode.AddCharDescription)
				{
					//	変換先プリンタの文字列フォントにモデル名が存在するか判定する
					if (!oNewPrinter.DescriptionFonts.Any(oElement => oElement.FontBasic.Model == Barcode.CharDescriptionTypeSettings.CharType))
					{
						// Guard-bar descriptions use the printer's separate description-font list.
						// The replacement comes from ChangeDescriptionFont first. If that gives
						// nothing, the first description font of the new printer is used. If that
						// list is empty, CharType stays as it was and nothing is logged.
						bool bIsChanged = false;
						Font oOldFont = null;
						Font oNewFont = null;

						oOldFont = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == Barcode.CharDescriptionTypeSettings.CharType);
						if (null != oOldFont)
						{
							oNewFont = oNewPrinter.ChangeDescriptionFont(oOldFont, nOldDpm, oNewPrinter.Device.Dpm);
							if (null != oNewFont)
							{
								Barcode.CharDescriptionTypeSettings.CharType = oNewFont.FontBasic.Model;

								//	文字列フォントの切換が発生したログを出力
								strMessage = String.Format(GetString("LayoutConversionLog.#25.Type"), Barcode.Name);

								if (null != oLog)
								{
									oLog.Add(strMessage);
								}

								bIsChanged = true;
							}
						}

						//	変換先プリンタの先頭の文字列フォントを使用する
						if (!bIsChanged && (null != oNewPrinter.DescriptionFonts) && (0 < oNewPrinter.DescriptionFonts.Count()))
						{
							Barcode.CharDescriptionTypeSettings.CharType = oNewPrinter.DescriptionFonts[0].FontBasic.Model;

							//	文字列フォントの切換が発生したログを出力
							strMessage = String.Format(GetString("LayoutConversionLog.#25.Type"), Barcode.Name);
							if (null != oLog)
							{
								oLog.Add(strMessage);
							}

							bIsChanged = true;
						}
					}
				}
			}

			//	2次元シンボル属性を変更する
			foreach (TwoDimensionCode TwoDimensionCode in oTargetObjects.Where(oElement => oElement.ObjectType == EnumObjectType.TwoDimensionCode))
			{
				//	Data Matrix(ECC200)の場合
				if (EnumSymbolTypes.DataMatrix == TwoDimensionCode.TwoDimensionCodeType)
				{
					//	Data Matrix(ECC200)の設定クラスを取得
					DataMatrixECC200Settings cTwoDimensionCodeSetting = TwoDimensionCode.TwoDimensionCodeSettings as DataMatrixECC200Settings;
					// The foreach declares TwoDimensionCode as its variable type, so each filtered
					// object is cast implicitly and an object of another class would throw. Data
					// Matrix cell and line counts are both cleared to 0 when the printer lacks
					// DataMatrixCellSupport.
					if (null != cTwoDimensionCodeSetting)
					{
						//	セル数・行数が指定されている場合
						if ((0 != cTwoDimensionCodeSetting.CellParLine) || (0 != cTwoDimensionCodeSetting.LineCount))
						{
							if (oNewPrinter.SymbolCommand.DataMatrixCellSupport == false)
							{
								cTwoDimensionCodeSetting.CellParLine = 0;
								cTwoDimensionCodeSetting.LineCount = 0;

								//	セル数・行数を初期化した旨を出力
								strMessage = String.Format(GetString("LayoutConversionLog.#27"), TwoDimensionCode.Name);
								if (null != oLog)
								{
									oLog.Add(strMessage);
								}
							}
						}
					}
				}

				//	QRコード系のバージョン
				switch(TwoDimensionCode.TwoDimensionCodeType)
				{
					case EnumSymbolTypes.QrCode_Model1:
						// Each QR family resets an explicit version to Auto only when the printer
						// lacks QRCodeVersionSupport and the device type is TelriviaPrinter; for
						// other device types the version is kept. No QR version change is logged.
						QRModelOneSettings oQrModelOneSetting = TwoDimensionCode.TwoDimensionCodeSettings as QRModelOneSettings;

						//	自動以外が指定されているか
						if ((null != oQrModelOneSetting) && (EnumModel1Version.Auto != oQrModelOneSetting.Version))
						{
							//	バージョン指定に対応していない場合
							if (oNewPrinter.SymbolCommand.QRCodeVersionSupport == false)
							{
								//	自動に設定
								if (EnumDeviceType.TelriviaPrinter == oDeviceType)
								{
									oQrModelOneSetting.Version = EnumModel1Version.Auto;
								}
							}
						}
						break;

					case EnumSymbolTypes.QrCode_Model2:
						QRModelTwoSettings oQrModelTwoSetting = TwoDimensionCode.TwoDimensionCodeSettings as QRModelTwoSettings;

						//	自動以外が指定されているか
						if((oQrModelTwoSetting != null )&&(EnumVersion.Auto != oQrModelTwoSetting.Version))
						{
							//	バージョン指定に対応していない場合
							if (oNewPrinter.SymbolCommand.QRCodeVersionSupport == false)
							{
								//	自動に設定
								if (EnumDeviceType.TelriviaPrinter == oDeviceType)
								{
									oQrModelTwoSetting.Version = EnumVersion.Auto;
								}
							}
						}
						break;

					case EnumSymbolTypes.MicroQr:
						MicroQRSettings oMicroQrSetting = TwoDimensionCode.TwoDimensionCodeSettings as MicroQRSettings;
						//	自動以外が指定されているか
						if ((oMicroQrSetting != null) && (EnumMicroVersion.Auto != oMicroQrSetting.Version))
						{
							//	バージョン指定に対応していない場合
							if (oNewPrinter.SymbolCommand.QRCodeVersionSupport == false)
							{
								//	自動に設定
								if (EnumDeviceType.TelriviaPrinter == oDeviceType)
								{
									oMicroQrSetting.Version = EnumMicroVersion.Auto;
								}
							}
						}
						break;

					case EnumSymbolTypes.SecurityQr:
						SecurityQRSettings oSecurityQrSetting = TwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings;
						//	自動以外が指定されているか
						if ((oSecurityQrSetting != null) && (EnumVersion.Auto != oSecurityQrSetting.Version))
						{
							//	バージョン指定に対応していない場合
							if (oNewPrinter.SymbolCommand.QRCodeVersionSupport == false)
							{
								//	自動に設定
								if (EnumDeviceType.TelriviaPrinter == oDeviceType)
								{
									oSecurityQrSetting.Version = EnumVersion.Auto;
								}
							}
						}
						break;

					case EnumSymbolTypes.Gs1_QrCode:
						GS1QRSettings GsQrSetting = TwoDimensionCode.TwoDimensionCodeSettings as GS1QRSettings;
						//	a version other than auto is specified
						if ((GsQrSetting != null) && (EnumVersion.Auto != GsQrSetting.Version))
						{
							if (oNewPrinter.SymbolCommand.QRCodeVersionSupport == false)
							{
								//	replaced by auto version
								if (EnumDeviceType.TelriviaPrinter == oDeviceType)
								{
									GsQrSetting.Version = EnumVersion.Auto;
								}
							}
						}
						break;

					default:
						break;
				}
			}
		}

		/// <summary>レイアウトパラメータをプリンタ切替対応に変換する
		/// </summary>
		/// <param name="oDesignSettings"></param>
		/// <param name="nOldDpm">プリンタが替わる前の解像度</param>
		/// <param name="bOldBothSide">プリンタが替わる前の両面印刷対応フラグ</param>
		/// <param name="oNewPrinter">プリンタが替わった後のプリンタ設定</param>
		/// <param name="oFonts">フォント一覧</param>
		/// <param name="oInputSettings">本文設定を変換する時のみ引数で渡す</param>
		/// <param name="oLog"></param>
		public static void ConvertLayoutParameter(DesignSettings oDesignSettings, double nOldDpm, bool bOldBothSide, PrinterInfo oNewPrinter, Fonts oFonts, InputSettings oInputSettings, bool bCanSpeedDepth, bool bGridSetting,
													Func<String, String> GetString, ref List<String> oLog)
		{
			// Adapts a whole layout to a new printer in a fixed order: sensor, template and gaps;
			// sheet size; multiple-up density; print-detail flags; cut position; double-sided
			// printing; grid; and last, both object lists through ConvertDesignObjects. The gaps
			// are set before the sheet-size clamp because the usable width subtracts them. A null
			// oLog is replaced by a new list and handed back through ref, so the adds below need
			// no null check.
			string strMessage = String.Empty;

			if (null == oLog)
			{
				oLog = new List<String>();
			}

			//	変更後プリンタで使用できないセンサーが指定されている場合
			if (oNewPrinter.Sensor.IsSupport(oDesignSettings.SheetSettings.SensorType) == false)
			{
				//	センサーを変更する
				oDesignSettings.SheetSettings.SensorType = oNewPrinter.Design.DefaultSensor;
				// An unsupported sensor switches to the printer's default sensor, and the template
				// and label gaps are also reset to defaults, given directly in new-printer dots;
				// PrintDetailSettings.ExchangeDpm is not called on this path.
				strMessage = GetString("LayoutConversionLog.#2");
				oLog.Add(strMessage);

				//	レイアウトテンプレートが初期値でない場合
				if (oDesignSettings.SheetSettings.SheetTypeID != oNewPrinter.Design.DefaultTemplate)
				{
					//	レイアウトテンプレートを変更する
					oDesignSettings.SheetSettings.SheetTypeID = oNewPrinter.Design.DefaultTemplate;
					strMessage = GetString("LayoutConversionLog.#1");
					oLog.Add(strMessage);
				}

				//	ラベルギャップを初期値に変更する
				int nLabelGapV;
				int nLabelGapL;
				int nLabelGapR;
				if (oDesignSettings.SheetSettings.SheetType == EnumSheetType.Label)
				{
					// Labels get default gaps of 3 mm vertical and 1.5 mm on each side. Other
					// sheet types get 0. Each gap that changes is logged in mm.
					nLabelGapV = oNewPrinter.Device.MM2Dot(3M);
					nLabelGapL = oNewPrinter.Device.MM2Dot(1.5M);
					nLabelGapR = oNewPrinter.Device.MM2Dot(1.5M);
				}
				else
				{
					nLabelGapV = 0;
					nLabelGapL = 0;
					nLabelGapR = 0;
				}

				if (oDesignSettings.PrintDetailSettings.LabelGapV != nLabelGapV)
				{
					oDesignSettings.PrintDetailSettings.LabelGapV = nLabelGapV;
					// The log shows the new gap converted back to millimetres by the new device.
					strMessage = String.Format(GetString("LayoutConversionLog.#6.LabelGapV"), oNewPrinter.Device.Dot2MM(nLabelGapV));
					oLog.Add(strMessage);
				}

				if (oDesignSettings.PrintDetailSettings.LabelGapL != nLabelGapL)
				{
					oDesignSettings.PrintDetailSettings.LabelGapL = nLabelGapL;
					strMessage = String.Format(GetString("LayoutConversionLog.#6.LabelGapL"), oNewPrinter.Device.Dot2MM(nLabelGapL));
					oLog.Add(strMessage);
				}

				if (oDesignSettings.PrintDetailSettings.LabelGapR != nLabelGapR)
				{
					oDesignSettings.PrintDetailSettings.LabelGapR = nLabelGapR;
					strMessage = String.Format(GetString("LayoutConversionLog.#6.LabelGapR"), oNewPrinter.Device.Dot2MM(nLabelGapR));
					oLog.Add(strMessage);
				}
			}

			//	使用できるセンサーが指定されている場合
			else
			{
				//	レイアウトテンプレートを変更する
				if (oDesignSettings.SheetSettings.SheetTypeID != 0)
				{
					//	レイアウトテンプレートを初期化する
					oDesignSettings.SheetSettings.SheetTypeID = 0;
					strMessage = GetString("LayoutConversionLog.#1");
					oLog.Add(strMessage);
				}

				//	解像度を変更する
				if ((nOldDpm > 0) && (nOldDpm != oNewPrinter.Device.Dpm))
				{
					// With a usable sensor, print-detail values are rescaled only when the old
					// density is known and differs. The true argument is the same flag that the
					// driver path passes as bConvertPrintOffset.
					oDesignSettings.PrintDetailSettings.ExchangeDpm(nOldDpm, oNewPrinter.Device.Dpm, true);
				}
			}


			//	シートサイズを編集する
			//	プリンタのシートサイズを取得する
			IntSize oSheetSizeMax = oNewPrinter.Area.GetSheetSizeMax(oDesignSettings.PrintDetailSettings.IsPrintAreaExpansion);

			//	設定しているシートの高さ、シートの幅の値を取得する
			int nSheetHeight = oNewPrinter.Device.MM2Dot(oDesignSettings.SheetSettings.SheetHeight);
			// Sheet dimensions are stored in millimetres and compared in new-printer dots against
			// the maximum sheet size. That maximum depends on whether print-area expansion is on,
			// and the expansion flag itself may be cleared only further down.
			int nSheetWidth = oNewPrinter.Device.MM2Dot(oDesignSettings.SheetSettings.SheetWidth);

			bool bIsEdit = false;

			//	シートの高さがプリンタの出力領域高さを超えている場合
			if (nSheetHeight > oSheetSizeMax.Height)
			{
				// The height is clamped to the maximum and stored back in millimetres.
				oDesignSettings.SheetSettings.SheetHeight = (decimal)oNewPrinter.Device.Dot2MM(oSheetSizeMax.Height);
				bIsEdit = true;
			}

			//	シートの幅は左右ギャップを除いた領域で制限する
			int nHScanningSheetSizeMax = oSheetSizeMax.Width - oDesignSettings.PrintDetailSettings.LabelGapL - 
										 oDesignSettings.PrintDetailSettings.LabelGapR;

			// The allowed width excludes both side gaps: a maximum of 832 dots with 12-dot gaps on
			// the left and right allows 808 dots.
			if (nSheetWidth > nHScanningSheetSizeMax)
			{
				oDesignSettings.SheetSettings.SheetWidth = (decimal)oNewPrinter.Device.Dot2MM(nHScanningSheetSizeMax);
				bIsEdit = true;
			}

			if (bIsEdit)
			{
				// Any sheet clamp clears header and tail output, but only when input settings were
				// passed in.
				strMessage = GetString("LayoutConversionLog.#3.SheetSize");
				oLog.Add(strMessage);

				//	シートサイズ変更に伴い、ヘッダ・テール出力チェックをクリアする
				if (null != oInputSettings)
				{
					//	ヘッダ出力チェックがついている場合
					if (oInputSettings.PrintOperationSettings.HeaderTailSettings.HasHeaderOutput)
					{
						//	初期化する
						oInputSettings.PrintOperationSettings.HeaderTailSettings.HasHeaderOutput = false;
						strMessage = GetString("LayoutConversionLog.#3.Header");
						oLog.Add(strMessage);
					}

					//	テール出力チェックがついている場合
					if (oInputSettings.PrintOperationSettings.HeaderTailSettings.HasTailOutput)
					{
						//	初期化する
						oInputSettings.PrintOperationSettings.HeaderTailSettings.HasTailOutput = false;
						strMessage = GetString("LayoutConversionLog.#3.Tail");
						oLog.Add(strMessage);
					}
				}
			}

			//	多面付け設定の解像度を編集する
			if ((nOldDpm > 0) && (nOldDpm != oNewPrinter.Device.Dpm))
			{
				oDesignSettings.MultipleSettings.ExchangeDpm(nOldDpm, oNewPrinter.Device.Dpm);
			}

			//	速度・濃度チェック
			if (bCanSpeedDepth && oDesignSettings.PrintDetailSettings.HasSpeed)
			{
				// Speed and depth are dropped only when the caller passes bCanSpeedDepth as true;
				// the colour-to-printer conversion below passes false and keeps them.
				oDesignSettings.PrintDetailSettings.HasSpeed = false;
				strMessage = GetString("LayoutConversionLog.#4");
				oLog.Add(strMessage);
			}

			if (bCanSpeedDepth && oDesignSettings.PrintDetailSettings.HasDepth)
			{
				oDesignSettings.PrintDetailSettings.HasDepth = false;
				strMessage = GetString("LayoutConversionLog.#5");
				oLog.Add(strMessage);
			}

			//	カット位置の補正値を変更する
			if (oDesignSettings.PrintDetailSettings.CutPos != 0)
			{
				int nCutPosMax = oNewPrinter.Print.CutPosMax;
				// A non-zero cut offset is kept only if the printer has eject cut, CutPosMax is
				// non-zero and the offset lies within ±CutPosMax. With CutPosMax 50, -50 and 50
				// stay, while -51 or 51 reset to 0.
				if ((!oNewPrinter.Print.EjectCut) || (0 == nCutPosMax) || (-nCutPosMax > oDesignSettings.PrintDetailSettings.CutPos) || (nCutPosMax < oDesignSettings.PrintDetailSettings.CutPos))
				{
					oDesignSettings.PrintDetailSettings.CutPos = 0;
					strMessage = GetString("LayoutConversionLog.#7");
					oLog.Add(strMessage);
				}
			}

			//	右排出チェック
			if (!oNewPrinter.Device.RightFeed && oDesignSettings.PrintDetailSettings.IsRightFlow)
			{
				oDesignSettings.PrintDetailSettings.IsRightFlow = false;
				strMessage = GetString("LayoutConversionLog.#8");
				oLog.Add(strMessage);
			}

			//	印字領域拡張チェック
			if (!oNewPrinter.Area.CanExpand && oDesignSettings.PrintDetailSettings.IsPrintAreaExpansion)
			{
				// Expansion is switched off here, after the sheet size was already checked against
				// the maximum for the expanded state.
				oDesignSettings.PrintDetailSettings.IsPrintAreaExpansion = false;
				strMessage = GetString("LayoutConversionLog.#9");
				oLog.Add(strMessage);
			}

			//	鏡像印刷チェック
			if (!oNewPrinter.Device.MirrorImage && oDesignSettings.PrintDetailSettings.IsMillarRotation)
			{
				oDesignSettings.PrintDetailSettings.IsMillarRotation = false;
				strMessage = GetString("LayoutConversionLog.#10");
				oLog.Add(strMessage);
			}

			//	両面印刷
			//	変更前が片面印刷、変更後が両面印刷
			if ((!bOldBothSide) && (oNewPrinter.Device.BothSide))
			{
				//	両面印刷チェック有り、裏面デザインをインスタンス化
				oDesignSettings.PrinterBothSide = true;
				// Going from single- to double-sided turns double-sided printing on and gives it
				// fresh back print details; the back object list is not touched.
				oDesignSettings.BackPrintDetailSettings = new BackPrintDetailSettings();
				strMessage = GetString("LayoutConversionLog.#11");
				oLog.Add(strMessage);
			}

			//	変更前が両面印刷、変更後が片面印刷
			if ((bOldBothSide) && (!oNewPrinter.Device.BothSide))
			{
				//	両面印刷チェックを外し、裏面デザインをクリアする
				oDesignSettings.PrinterBothSide = false;
				// Going from double- to single-sided empties the back object list.
				// BackPrintDetailSettings is kept here, while the driver path recreates it.
				oDesignSettings.BackSettings.DesignObjects.Clear();
				strMessage = GetString("LayoutConversionLog.#12");
				oLog.Add(strMessage);
			}

			//	グリッド間隔を変換先プリンタに合わせる
			if (bGridSetting)
			{
				// The grid interval of the new printer is applied with the new density to both
				// sides.
				oDesignSettings.FrontDisplaySettings.ItemSettings.ShowGrid(oNewPrinter.Design.GridInterval,oNewPrinter.Device.Dpm);
				oDesignSettings.BackDisplaySettings.ItemSettings.ShowGrid(oNewPrinter.Design.GridInterval,oNewPrinter.Device.Dpm);
			}

			//	デザインオブジェクトを変更する
			ConvertDesignObjects(oDesignSettings.FrontSettings.DesignObjects, nOldDpm, oNewPrinter, oFonts, GetString, oLog, oDesignSettings.DeviceType);
			// Object conversion runs last, after the sheet has been fitted, using the layout's
			// current DeviceType; front and back share nOldDpm and the same log.
			ConvertDesignObjects(oDesignSettings.BackSettings.DesignObjects, nOldDpm, oNewPrinter, oFonts, GetString, oLog, oDesignSettings.DeviceType);
		}

		/// <summary>レイアウトパラメータをプリンタドライバのプリンタ切替対応に変換する
		/// </summary>
		/// <param name="oDesignSettings"></param>
		/// <param name="nOldDpm">プリンタが替わる前の解像度</param>
		/// <param name="bOldBothSide">プリンタが替わる前の両面印刷対応フラグ</param>
		/// <param name="oNewPrinter">プリンタが替わった後のプリンタ設定</param>
		/// <param name="oNewPrinterSettings">プリンタが替わった後のPrinterSettings</param>
		/// <param name="oFonts">フォント一覧</param>
		/// <param name="bGridSetting">グリッド間隔を変換するか</param>
		/// <param name="oLog"></param>
		/// <param name="bConvertPrintOffset">印刷オフセットを変更するか</param>
		public static void ConvertPrinterDriverLayoutParameter(DesignSettings oDesignSettings, double nOldDpm, bool bOldBothSide, PrinterInfo oNewPrinter,	PrinterSettings oNewPrinterSettings, Fonts oFonts, bool bGridSetting,
													Func<String, String> GetString, ref List<String> oLog, bool bConvertPrintOffset = true)
		{
			// Driver-based variant of ConvertLayoutParameter: page size and density come from a
			// Windows PrinterSettings rather than the printer table. Speed, depth, cut position
			// and mirror printing are always cleared, and PrintDetailSettings.ExchangeDpm is
			// called even when the density is unchanged. The page size is written into
			// oNewPrinter.Area, so the PrinterInfo passed in is changed for later users. A null
			// log is created as in ConvertLayoutParameter.
			string strMessage = String.Empty;

			if (null == oLog)
			{
				oLog = new List<String>();
			}

			//	プリンタドライバの用紙サイズ取得
			double dPSWidth = Math.Round(oNewPrinterSettings.DefaultPageSettings.PaperSize.Width / 100d * MmPerInch);
			// PaperSize gives hundredths of an inch; dividing by 100 and multiplying by 25.4 gives
			// millimetres, rounded to whole millimetres: a width of 400 is 101.6 mm, stored as
			// 102.
			double dPSHeight = Math.Round(oNewPrinterSettings.DefaultPageSettings.PaperSize.Height / 100d * MmPerInch);
			// The rounded millimetres are converted to dots by the new device and stored as the
			// printer area.
			oNewPrinter.Area.Width = oNewPrinter.Device.MM2Dot(dPSWidth);
			oNewPrinter.Area.Height = oNewPrinter.Device.MM2Dot(dPSHeight);

			//	プリンタドライバの解像度 DPM取得
			double dDpm = Math.Round(oNewPrinterSettings.DefaultPageSettings.PrinterResolution.X / MmPerInch, 2);

			// The driver's horizontal resolution in dots per inch becomes dots per millimetre
			// rounded to two places: 600 dpi gives 23.62 dpm. A difference from the old density is
			// logged in dpi, converted back and rounded, so 8 dpm shows as 203.
			if (dDpm != nOldDpm)
			{
				strMessage = String.Format(GetString("LayoutConversionLog.#41"), Math.Round(nOldDpm * MmPerInch), Math.Round(dDpm * MmPerInch));
				oLog.Add(strMessage);
			}

			//	解像度を変更する
			oDesignSettings.PrintDetailSettings.ExchangeDpm(nOldDpm, dDpm, bConvertPrintOffset);
			
			//	多面付け設定の解像度を編集する
			if ((nOldDpm > 0) && (nOldDpm != dDpm))
			{
				oDesignSettings.MultipleSettings.ExchangeDpm(nOldDpm, dDpm);
			}

			//	速度
			if (oDesignSettings.PrintDetailSettings.HasSpeed)
			{
				oDesignSettings.PrintDetailSettings.HasSpeed = false;
				strMessage = GetString("LayoutConversionLog.#4");
				oLog.Add(strMessage);
			}

			//	濃度
			if (oDesignSettings.PrintDetailSettings.HasDepth)
			{
				oDesignSettings.PrintDetailSettings.HasDepth = false;
				strMessage = GetString("LayoutConversionLog.#5");
				oLog.Add(strMessage);
			}

			//	カット位置の補正値
			if (oDesignSettings.PrintDetailSettings.CutPos != 0)
			{
				// Any non-zero cut offset is reset, with no check of the printer's cut range.
				oDesignSettings.PrintDetailSettings.CutPos = 0;
				strMessage = GetString("LayoutConversionLog.#7");
				oLog.Add(strMessage);
			}

			//	右排出チェック
			if (!oNewPrinter.Device.RightFeed && oDesignSettings.PrintDetailSettings.IsRightFlow)
			{
				oDesignSettings.PrintDetailSettings.IsRightFlow = false;
				strMessage = GetString("LayoutConversionLog.#8");
				oLog.Add(strMessage);
			}

			//	印字領域拡張チェック
			if (!oNewPrinter.Area.CanExpand && oDesignSettings.PrintDetailSettings.IsPrintAreaExpansion)
			{
				oDesignSettings.PrintDetailSettings.IsPrintAreaExpansion = false;
				strMessage = GetString("LayoutConversionLog.#9");
				oLog.Add(strMessage);
			}

			//	鏡像印刷は常に解除
			if (oDesignSettings.PrintDetailSettings.IsMillarRotation)
			{
				oDesignSettings.PrintDetailSettings.IsMillarRotation = false;
				strMessage = GetString("LayoutConversionLog.#10");
				oLog.Add(strMessage);
			}

			//	変更前が両面印刷、変更後が片面印刷
			if ((bOldBothSide) && (!oNewPrinter.Device.BothSide))
			{
				// Only the change from double- to single-sided is handled here: the back details
				// are recreated and the back objects cleared.
				oDesignSettings.PrinterBothSide = false;

				//	裏面の印刷詳細設定を作り直し、裏面デザインを削除する
				oDesignSettings.BackPrintDetailSettings = new BackPrintDetailSettings();
				oDesignSettings.BackSettings.DesignObjects.Clear();
				strMessage = GetString("LayoutConversionLog.#12");
				oLog.Add(strMessage);
			}

			//	グリッド間隔を変換先プリンタに合わせる
			if(bGridSetting)
			{
				oDesignSettings.FrontDisplaySettings.ItemSettings.ShowGrid(oNewPrinter.Design.GridInterval,oNewPrinter.Device.Dpm);
				oDesignSettings.BackDisplaySettings.ItemSettings.ShowGrid(oNewPrinter.Design.GridInterval,oNewPrinter.Device.Dpm);
			}

			//	デザインオブジェクトを変更する
			ConvertDesignObjects(oDesignSettings.FrontSettings.DesignObjects, nOldDpm, oNewPrinter, oFonts, GetString, oLog, oDesignSettings.DeviceType);
			// Object conversion compares nOldDpm with oNewPrinter.Device.Dpm, not with the
			// driver's dDpm used above for the print and multiple-up settings.
			ConvertDesignObjects(oDesignSettings.BackSettings.DesignObjects, nOldDpm, oNewPrinter, oFonts, GetString, oLog, oDesignSettings.DeviceType);
		}

		/// <summary>
		/// SATOプリンタ用レイアウトを色出力プリンタ用レイアウトに変換する
		/// </summary>
		/// <param name="sLayoutFullPath"></param>
		/// <param name="oDesignSettings"></param>
		/// <param name="nOldDpm"></param>
		/// <param name="bOldBothSide"></param>
		/// <param name="oNewPrinter"></param>
		/// <param name="oNewPrinterSettings"></param>
		/// <param name="sNewPrinterDriverName"></param>
		/// <param name="oFonts"></param>
		/// <param name="oInputSettings"></param>
		/// <param name="bGridSetting"></param>
		/// <param name="oRecaptureMethod"></param>
		/// <param name="GetString"></param>
		/// <param name="oLog"></param>
		public static void ConvertTelriviaToColorLayout(String sLayoutFullPath, DesignSettings oDesignSettings, double nOldDpm, bool bOldBothSide, PrinterInfo oNewPrinter, PrinterSettings oNewPrinterSettings,
																	string sNewPrinterDriverName, Fonts oFonts, InputSettings oInputSettings, bool bGridSetting, EnumRecaptureMethod oRecaptureMethod,
																	Func<String, String> GetString, out List<String> oLog)
		{
			// Converts a printer layout for a colour printer driver. DeviceType becomes
			// ColorPrinter before ConvertPrinterDriverLayoutParameter runs, so its object pass
			// removes commands and turns printer fonts into Windows fonts. Before that call, the
			// sheet is fitted to the driver page with margins taken from the label gaps, and
			// guard-bar barcode text becomes printer-font text for that pass to convert.
			// Afterwards, front graphics are recaptured, front texts lose unsupported features,
			// GDI text becomes WPF text, and line-type objects print in black.
			oLog = new List<String>();
            // The driver's dpi becomes dpm to two places, as in
            // ConvertPrinterDriverLayoutParameter; this value sizes the new description fonts and
            // drives the multiple-up recalculation.
            double dDpm = Math.Round(oNewPrinterSettings.DefaultPageSettings.PrinterResolution.X / MmPerInch, 2);
            //変換先デバイスをColorにする
            oDesignSettings.DeviceType = EnumDeviceType.ColorPrinter;
			if (null != oLog)
			{
				oLog.Add(String.Format(GetString("LayoutConversionLog.#C1")));
			}

			//	プリンタ名
			oDesignSettings.ColorPrinterSettings.DriverName = sNewPrinterDriverName;

			//	センサーを変更する
			oDesignSettings.SheetSettings.SensorType = oNewPrinter.Design.DefaultSensor;

			//上下左右のマージンを引く
			decimal m_iOldSheetHeight = oDesignSettings.SheetSettings.SheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
										- oDesignSettings.PrintDetailSettings.MarginBottom;
			// The printable size before conversion, sheet minus margins, is what
			// ConvertMultipleSizeRecalc compares with the new one at the end.
			decimal m_iOldSheetWidth = oDesignSettings.SheetSettings.SheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
										- oDesignSettings.PrintDetailSettings.MarginRight;

			#region PaperKind
			//	ユーザー定義用紙(256)があればそれを使用する
			bool blnSet = false;
			// The first paper size with RawKind 256 is selected and the sheet keeps its own size.
			// Without one, the driver's default page settings are copied in through
			// UpdatePrinterDriver, and the margin block below is skipped.
			foreach (PaperSize oPaperSize in oNewPrinterSettings.PaperSizes)
			{
				if (oPaperSize.RawKind == 256)
				{
					blnSet = true;
					oDesignSettings.ColorPrinterSettings.PaperKind = 256;
					if (null != oLog)
					{
						oLog.Add(String.Format(GetString("LayoutConversionLog.#C12"), oPaperSize.PaperName));
					}

					break;
				}
			}

			//	ユーザー定義用紙がない場合
			if (false == blnSet)
			{
                //プリンタドライバの情報を反映する
                oDesignSettings.UpdatePrinterDriver(oNewPrinterSettings, sNewPrinterDriverName, false);
				if (null != oLog)
				{
					oLog.Add(String.Format(GetString("LayoutConversionLog.#C12"),
						oNewPrinterSettings.DefaultPageSettings.PaperSize.PaperName));
				}

            }
			#endregion

			//PaperSourceKindの設定
			oDesignSettings.ColorPrinterSettings.PaperSourceKind =
				oNewPrinterSettings.DefaultPageSettings.PaperSource.RawKind;

            //横置き→縦置き
            if (oDesignSettings.ColorPrinterSettings.LandScape)
            {
				// A landscape layout is switched to portrait; a portrait one is left as is.
				oDesignSettings.ColorPrinterSettings.LandScape = !oDesignSettings.ColorPrinterSettings.LandScape;
            }
            //シートサイズ調整
            if (blnSet)
			{
                #region マージン・縦サイズ・横サイズ
                //マージンの計算 
                double dTopMarginNew = 0;
                double dBtmMarginNew = 0;
                double dLeftMarginNew = 0;
                double dRightMarginNew = 0;

                decimal dSheetHeightNew = oDesignSettings.SheetSettings.SheetHeight;
                decimal dSheetWidthNew = oDesignSettings.SheetSettings.SheetWidth;

				//プリンタの出力可能領域を取得
				var oCanProps = new PrinterSettings {PrinterName = oNewPrinterSettings.PrinterName};
				// A temporary PrinterSettings for the same printer, with a page of the current
				// sheet size in hundredths of an inch rounded up, reads the driver's printable
				// area: a width of 100 mm is 3.937 inch, which gives 394. If it is not valid, all
				// margins stay 0 and the sheet keeps its size.
				oCanProps.DefaultPageSettings.PaperSize = new PaperSize(string.Empty, (int)Math.Ceiling(MmToInch(dSheetWidthNew) * 100d),
																			(int)Math.Ceiling(MmToInch(dSheetHeightNew) * 100d));
				if (oCanProps.IsValid)
				{
					System.Drawing.RectangleF szPrintRect = oCanProps.DefaultPageSettings.PrintableArea;
					//プリンタドライバのマージンを取得
					double dCanTopMargin = InchToMm(szPrintRect.Y / 100d);
					// PrintableArea is in hundredths of an inch. Its offsets become the minimum
					// top and left margins and its size becomes the maximum sheet size, all in
					// millimetres.
					double dCanLeftMargin = InchToMm(szPrintRect.X / 100d);
					decimal dcCanHight = (decimal)InchToMm(szPrintRect.Height / 100d);
					decimal dcCanWidth = (decimal)InchToMm(szPrintRect.Width / 100d);

					//ラベルギャップからマージンを計算 (プリンタマージンを下回る場合はプリンタマージンを最低値として使用)
					dTopMarginNew = DotToMm(nOldDpm, oDesignSettings.PrintDetailSettings.LabelGapV) / 2d;
					// The top margin is half the vertical label gap, raised to the driver's top
					// offset if smaller. A 24-dot gap at 8 dpm is 3 mm, which gives 1.5 mm, or 4.2
					// mm if the driver needs 4.2. The bottom margin takes the rest of the gap and
					// never goes below 0, so in the 4.2 mm case it is 0.
					if (dTopMarginNew < dCanTopMargin)
					{
						dTopMarginNew = dCanTopMargin;
					}
					// The left margin is the whole left gap, raised to the driver's left offset;
					// the right margin is the whole right gap with no driver minimum.
					dLeftMarginNew = DotToMm(nOldDpm, oDesignSettings.PrintDetailSettings.LabelGapL);
					if (dLeftMarginNew < dCanLeftMargin)
					{
						dLeftMarginNew = dCanLeftMargin;
					}

					//シートの高さがプリンタの印刷可能高さを超えている場合
					if (dSheetHeightNew > dcCanHight)
					{
						dSheetHeightNew = dcCanHight;
						dBtmMarginNew = 0;
					}
					//ボトムマージンは残りに対して割当
					dBtmMarginNew = Math.Max(0, DotToMm(nOldDpm, oDesignSettings.PrintDetailSettings.LabelGapV) - dTopMarginNew);

					//シートの幅がプリンタの印刷可能幅を超えている場合
					if (dSheetWidthNew > dcCanWidth)
					{
						dSheetWidthNew = dcCanWidth;
						dRightMarginNew = 0;
					}
					dRightMarginNew = DotToMm(nOldDpm, oDesignSettings.PrintDetailSettings.LabelGapR);
				}

				//変更後のシートサイズ
				oDesignSettings.SheetSettings.SheetHeight =
					Math.Round(dSheetHeightNew + (decimal)(dTopMarginNew + dBtmMarginNew), 1);
				
				// The stored sheet now includes the margins, rounded to 0.1 mm: a 100 mm width
				// with 1.5 mm left and right margins becomes 103.0 mm.
				// ConvertColorToTelriviaLayout removes them again in the other direction.
				oDesignSettings.SheetSettings.SheetWidth =
					Math.Round(dSheetWidthNew + (decimal)(dLeftMarginNew + dRightMarginNew), 1);

				//変更後のマージン
				oDesignSettings.PrintDetailSettings.MarginTop = (decimal)Math.Round(dTopMarginNew, 1);
				if (null != oLog)
				{
					oLog.Add(String.Format(GetString("LayoutConversionLog.#C2.Top"),
						oDesignSettings.PrintDetailSettings.MarginTop));
				}

				oDesignSettings.PrintDetailSettings.MarginBottom = (decimal)Math.Round(dBtmMarginNew, 1);
				if (null != oLog)
				{
					oLog.Add(String.Format(GetString("LayoutConversionLog.#C2.Bottom"),
						oDesignSettings.PrintDetailSettings.MarginBottom));

				}

				oDesignSettings.PrintDetailSettings.MarginLeft = (decimal)Math.Round(dLeftMarginNew, 1);
				if (null != oLog)
				{
					oLog.Add(String.Format(GetString("LayoutConversionLog.#C2.Left"),
						oDesignSettings.PrintDetailSettings.MarginLeft));
				}

				oDesignSettings.PrintDetailSettings.MarginRight = (decimal)Math.Round(dRightMarginNew, 1);
				if (null != oLog)
				{
					oLog.Add(String.Format(GetString("LayoutConversionLog.#C2.Right"),
						oDesignSettings.PrintDetailSettings.MarginRight));
				}
				#endregion
			}

            //表示単位をmmにしておく
			if (oDesignSettings.CoordinateUnit == EnumCoordinateUnit.Dot)
			{
				// Dot display units switch to millimetres; other units are kept.
				oDesignSettings.CoordinateUnit = EnumCoordinateUnit.Mm;
			}
            //アウトパレットを非表示にする
			if (oDesignSettings.FrontDisplaySettings.ItemSettings.OutsidePalleteVisibility != EnumOutsidePaletteVisibility.Visible)
			{
				// Any visibility other than Visible becomes Collapsed; a visible palette stays
				// visible.
				oDesignSettings.FrontDisplaySettings.ItemSettings.OutsidePalleteVisibility =
						EnumOutsidePaletteVisibility.Collapsed;
			}
            //シートを回転している場合は解除しておく
			if (oDesignSettings.FrontDisplaySettings.SheetRotation != EnumRotation.Rotation0)
			{
				oDesignSettings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation0;
			}

			#region バーコードの文字列の対応
            //ガードバー付き文字列はガードバーなし文字列(プリンタフォント)に変更する
			foreach (Barcode oBarcode in oDesignSettings.FrontSettings.DesignObjects.Where(
				oElement => oElement.ObjectType == EnumObjectType.Barcode))
			{
				// Front barcodes only. A guard-bar description is rebuilt as a plain description,
				// marked as a printer font in the old guard-bar font name, with defaults for the
				// new density. ConvertDesignObjects later turns it into a Windows font because the
				// device is now ColorPrinter. NoneGuardbarEnabled simply becomes None.
				if (oBarcode != null)
				{
					if (oBarcode.AddCharDescription == EnumAddCharDescription.GuardbarEnabled &&
						oBarcode.CharDescriptionTypeSettings != null)
					{
						// The font name is read before the description settings are replaced.
						string sPrinterFontName = oBarcode.CharDescriptionTypeSettings.CharType;
						oBarcode.AddCharDescription = EnumAddCharDescription.GuardbarDisabled;
						oBarcode.CharDescriptionFontSettings =
							CharDescriptionFontSettings.CreateDefaultDataInstance(dDpm);
						oBarcode.CharDescriptionFontSettings.FontType = EnumFontType.Printer;
						oBarcode.CharDescriptionFontSettings.PrinterFontName = sPrinterFontName;

						if (null != oLog)
						{
							oLog.Add(String.Format(GetString("LayoutConversionLog.TelriviaToColor.Barcode.AddCharDescription.GuardbarEnabled"),oBarcode.Name));
						}
					}
					else if (oBarcode.AddCharDescription == EnumAddCharDescription.NoneGuardbarEnabled)
                    {
						oBarcode.AddCharDescription = EnumAddCharDescription.None;
						if (null != oLog)
						{
							oLog.Add(String.Format(GetString("LayoutConversionLog.TelriviaToColor.Barcode.AddCharDescription.NoneGuardbarEnabled"),oBarcode.Name));
						}
					}
				}
            }
			#endregion

            //プリンタドライバの情報でレイアウトパラメータを変換する
            ConvertPrinterDriverLayoutParameter(oDesignSettings, nOldDpm, bOldBothSide, oNewPrinter,
										oNewPrinterSettings, oFonts, bGridSetting, GetString, ref oLog, true);
			

			#region Graphicオブジェクトの対応
			//画像を指定された変換方法で取り込み直す

			foreach (Graphic oGraphic in oDesignSettings.FrontSettings.DesignObjects.Where(
				   oElement => oElement.ObjectType == EnumObjectType.Graphic))
			{
				// Recapture is skipped entirely when oRecaptureMethod is None. Otherwise the
				// convert method is set from the recapture choice and the old one is remembered;
				// FullColor maps to no conversion.
				if (oGraphic != null && oRecaptureMethod != EnumRecaptureMethod.None)
				{
					EnumConvertMethod eConvertMethod = oGraphic.ConvertMethod;
					
					if (oRecaptureMethod == EnumRecaptureMethod.Simple)
					{
						oGraphic.ConvertMethod = EnumConvertMethod.Simple;
					}
					else if (oRecaptureMethod == EnumRecaptureMethod.HalfTone)
					{
						oGraphic.ConvertMethod = EnumConvertMethod.HalfTone;
					}
					else if (oRecaptureMethod == EnumRecaptureMethod.FullColor)
					{
						oGraphic.ConvertMethod = EnumConvertMethod.None;

					}
					// Only bitmap graphics are reloaded; other graphic types only get their
					// convert method changed.
					if (oGraphic.GraphicType == EnumGraphicType.BitMap)
					{
						string sFileName = oGraphic.FileName;
						// A relative file name is resolved against the layout file's path before
						// reloading.
						if (!System.IO.Path.IsPathRooted(sFileName))
						{
							sFileName = LibString.GetRootedPathFromBasePath(sLayoutFullPath, sFileName);
						}

						// The second argument is true for graphics embedded in the sheet. Only for
						// those does a failed reload restore the previous convert method and log
						// it; for other entry methods a failure keeps the new method without a
						// message.
						bool bResult = oGraphic.UpdateGraphicData(sFileName, oGraphic.EntryMethod == EnumEntryMethod.Sheet);
						if (!bResult && oGraphic.EntryMethod == EnumEntryMethod.Sheet)
						{
							//画像の再取り込み結果がNGの場合、変換前の変換方法に戻す。
							oGraphic.ConvertMethod = eConvertMethod;
							if (null != oLog)
							{
								oLog.Add(string.Format(GetString("LayoutConversionLog.#C13"),
									oGraphic.Name));
							}
						}

					}

				}
			}
			#endregion

			#region 各Textオブジェクト対応

			foreach (Text oText in oDesignSettings.FrontSettings.DesignObjects.Where(
				oElement => oElement.ObjectType == EnumObjectType.Text))
			{
                //枠線を黒色にする

				if (oText.HasAreaDefinition && oText.BorderLineType != EnumBorderLineType.None)
				{
					// A framed area text gets a black border line.
					oText.LineColor.Color = System.Windows.Media.Colors.Black;
				}

				//Windowsフォントが使われている場合
				if (oText.FontType == EnumFontType.Windows && oText.FontTypeSettings as WindowsFontSettings != null )
				{
					WindowsFontSettings oWindowsFontSettings = oText.FontTypeSettings as WindowsFontSettings;

					if (null != oWindowsFontSettings)
					{
						//シャープは色出力プリンタではサポートしない
						if (oWindowsFontSettings.IsSharp)
						{
							// Sharp, ligature and right-to-left are each switched off and logged
							// separately.
							oWindowsFontSettings.IsSharp = false;
							if (null != oLog)
							{
								oLog.Add(String.Format(GetString("LayoutConversionLog.Text.WindowsFontSettings.IsSharp"), oText.Name));
							}
						}

						//合字は色出力プリンタではサポートしない
						if (oWindowsFontSettings.IsLigature)
						{
							oWindowsFontSettings.IsLigature = false;
							if (null != oLog)
							{
								 oLog.Add(String.Format(GetString("LayoutConversionLog.Text.WindowsFontSettings.IsLigature"), oText.Name));
							}
						}

                        //右から左は色出力プリンタではサポートしない
						if (oWindowsFontSettings.IsRightToLeft)
						{
							oWindowsFontSettings.IsRightToLeft = false;
							if (null != oLog)
							{
								oLog.Add(String.Format(GetString("LayoutConversionLog.Text.WindowsFontSettings.IsRightToLeft"), oText.Name));
							}
						}
					}
				}

				//GDIテキストはWindowsフォント(WPF)のテキストに変換する
				if (EnumFontType.WindowsGDI == oText.FontType)
				{
					//	GDIテキスト属性の場合
					if (null != oText.FontTypeSettings as WindowsFontGDISettings)
					{
						WindowsFontGDISettings oWindowsGDISettings = oText.FontTypeSettings as WindowsFontGDISettings;
						if (null != oWindowsGDISettings)
						{
							// Builds the WPF settings inline from the GDI LOGFONT fields, unlike
							// ConvetGDItoWPFFontSetting, which reads the higher-level GDI
							// properties and copies sizes without conversion.
							WindowsFontSettings oWindowsSettings = new WindowsFontSettings();
							
							//フォント名
							string sFontName = string.Empty;
							bool bIsReplacedFont = false;
							bool bIsVertical = false;
							bool bIsBold = false;
							bool bIsItalic = false;
							bool bIsUnderLine = false;
							bool bIsStrikethrough = false;
							bool bIsSharp = false;
							bool bIsLigature = false;

							try
							{
								sFontName = oWindowsGDISettings.LFFaceName;

								//垂直フォントの場合
								if (sFontName.StartsWith("@", StringComparison.Ordinal))
								{
									//フォント名の先頭にある@を削除
									bIsVertical = true;
									sFontName = sFontName.Substring(1);
								}

								//太字
								bIsBold = oWindowsGDISettings.LFWeight > FontWeights.Normal.ToOpenTypeWeight();

								//斜体
								bIsItalic = oWindowsGDISettings.LFItalic != 0;

								//下線付き
								bIsUnderLine = oWindowsGDISettings.LFUnderline != 0;

								//取り消し線付き
								bIsStrikethrough = oWindowsGDISettings.LFStrikeOut != 0;

								//フォントを取得
								TypeFaceItem typeFaceItem = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromWin32Family(sFontName, bIsBold, bIsItalic, false);

								// The face is looked up by Win32 family name with the derived bold
								// and italic flags. Bold means a weight above Normal's OpenType
								// weight of 400, so 500 already counts. Any exception in this
								// block is treated like a missing face.
								if (typeFaceItem == null)
								{
									bIsReplacedFont = false;
								}
								else
								{
									//Windowsフォントデータを変更する
									oWindowsSettings.SetFont(
										typeFaceItem.FontFamilyName,
										typeFaceItem.FontFamilyNameCulture,
										typeFaceItem.FontStyle,
										typeFaceItem.FontWeight,
										typeFaceItem.FontStretch,
										typeFaceItem.Win32FamilyName,
										typeFaceItem.Win32FamilyNameCulture,
										true);

									// The GDI character set is carried over to the WPF settings'
									// GdiCharSet.
									oWindowsSettings.GdiCharSet = (EnumFontCharSetTypes)oWindowsGDISettings.LFCharSet;
									bIsReplacedFont = true;
								}
							}
							catch
							{
								bIsReplacedFont = false;
							}

							//フォントが見つかったか確認
							if (bIsReplacedFont == false)
							{
								//デザイン用のフォントを使用する
                                WindowsFontTypeFaces oWindowsFontTypeFaces = WindowsFontTypeFaces.GetInstance();
                                // The fallback is the design typeface, re-resolved with the new
                                // settings' IsBold and IsItalic, which have not yet been set from
                                // the source at this point.
                                TypeFaceItem oTypeFaceItem = oWindowsFontTypeFaces.DesignTypeface;
                                TypeFaceItem oEnableWindowsFont = oWindowsFontTypeFaces.GetTypeFaceFromWin32Family(oTypeFaceItem.Win32FamilyName,
                                                            oWindowsSettings.IsBold, oWindowsSettings.IsItalic, false);
								oWindowsSettings.SetFont(oEnableWindowsFont.FontFamilyName,
															oEnableWindowsFont.FontFamilyNameCulture,
															oEnableWindowsFont.FontStyle,
															oEnableWindowsFont.FontWeight,
															oEnableWindowsFont.FontStretch,
															oEnableWindowsFont.Win32FamilyName,
															oEnableWindowsFont.Win32FamilyNameCulture,
															true);

								//代替フォントに切替わったことを出力
								if (null != oLog)
								{
									oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.ConvertWindowsFont"), oText.Name));
									oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.AlternativeWindowsFont"),
														   oText.Name, oWindowsGDISettings.LFFaceName, oEnableWindowsFont.FontFamilyName));
								}
							}
							else
							{
								if (null != oLog)
								{
									oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.ConvertWindowsFont"), oText.Name));
								}
							}

							//フォントの高さ
                            oWindowsSettings.FontHeight = Math.Round(FontService.ToPointGDI(oWindowsGDISettings.LFHeight,
																		true));
							
							// The height is converted from the LOGFONT height to points by
							// FontService and rounded to whole points. The width is converted the
							// same way only when it is not automatic; otherwise it is 0.
							oWindowsSettings.IsAutoFontWidth = oWindowsGDISettings.IsAutoFontWidth;

							//フォントの幅
							oWindowsSettings.FontWidth = 0;
							if (!oWindowsGDISettings.IsAutoFontWidth)
							{
								oWindowsSettings.FontWidth = Math.Round(FontService.ToPointGDI(oWindowsGDISettings.LFWidth,
																					true));
							}

				
							//太字
							//斜体
							//下線付き
							//取り消し線付き
							if (bIsReplacedFont)
							{
								// The LOGFONT style flags are applied only when the real face was
								// found; the fallback keeps the typeface's own style.
								oWindowsSettings.IsBold = bIsBold;
								oWindowsSettings.IsItalic = bIsItalic;
								oWindowsSettings.IsUnderLine = bIsUnderLine;
								oWindowsSettings.IsStrikethrough = bIsStrikethrough;
							}

							// A vertical font adds 90 degrees and wraps at 360, so 300 becomes 30
							// and 0 becomes 90; a horizontal font keeps its angle.
							// ConvetWPFtoGDIFontSetting reverses this by subtracting 90.
							oWindowsSettings.Angle = bIsVertical ? oWindowsGDISettings.Angle + 90 >= 360 ?
																						   oWindowsGDISettings.Angle + 90 - 360 :
																						   oWindowsGDISettings.Angle + 90
																						   : oWindowsGDISettings.Angle;
						
							//フォント（垂直）の利用フラグ
							oWindowsSettings.IsVertical = bIsVertical;

							//シャープの利用フラグ
							oWindowsSettings.IsSharp = bIsSharp;

							//合字の利用フラグ
							oWindowsSettings.IsLigature = bIsLigature;

							//改行の利用フラグ
							oWindowsSettings.IsLineFeed = oWindowsGDISettings.IsLineFeed;

							//固定ピッチ
							oWindowsSettings.FixedPitch = 0;

							//改行ピッチ
							oWindowsSettings.LineFeedPitch = oWindowsGDISettings.LineFeedPitch;

							//改行文字数
							oWindowsSettings.LineFeedCharLength = oWindowsGDISettings.LineFeedCharLength;

							//改行記号
							oWindowsSettings.LineFeedSymbol = string.Empty;

							//改行可能記号
							oWindowsSettings.LineFeedableSymbol = string.Empty;

							oText.FontType = EnumFontType.Windows;
							oText.FontTypeSettings = oWindowsSettings;
						}
					}
				}
			}

			#endregion

			//印刷色 黒色固定
			foreach (DesignObject oObject in oDesignSettings.FrontSettings.DesignObjects.Where(
				oElement => oElement.PrintColor != EnumPrintColor.Black))
			{
				// Only texts, lines, shapes and tables are forced to black; other object types
				// keep a non-black colour.
				switch (oObject.ObjectType)
				{
					case EnumObjectType.Text:
					case EnumObjectType.Line:
					case EnumObjectType.Rectangle:
					case EnumObjectType.Triangle:
					case EnumObjectType.Circle:
					case EnumObjectType.Table:
						oObject.PrintColor = EnumPrintColor.Black;
						if (null != oLog)
						{
							oLog.Add(String.Format(GetString("LayoutConversionLog.#15"), oObject.Name));
						}
						break;
					default:
						break;

				}
			}
			
			#region 多面付けの設定が印刷領域を越えていた場合
			// Uses the printable size saved before conversion and the driver's density.
			// SetMultipleSheetSize then shrinks individual sheets until the requested counts fit.
			ConvertMultipleSizeRecalc(oDesignSettings, m_iOldSheetWidth, m_iOldSheetHeight, dDpm, GetString, ref oLog);
			#endregion

			#region 多面付け設定
			SetMultipleSheetSize(oDesignSettings, dDpm, GetString, ref oLog);
			#endregion
		}

		/// <summary>
		/// 色出力プリンタ用レイアウトをSATOプリンタ用レイアウトに変換する
		/// </summary>
		/// <param name="oDesignSettings"></param>
		/// <param name="nOldDpm"></param>
		/// <param name="bOldBothSide"></param>
		/// <param name="oNewPrinter"></param>
		/// <param name="oFonts"></param>
		/// <param name="oInputSettings"></param>
		/// <param name="bGridSetting"></param>
		/// <param name="GetString"></param>
		/// <param name="oLog"></param>
		public static void ConvertColorToTelriviaLayout(DesignSettings oDesignSettings, double nOldDpm, bool bOldBothSide, PrinterInfo oNewPrinter, Fonts oFonts,
													InputSettings oInputSettings, bool bGridSetting, Func<String, String> GetString, out List<String> oLog)
		{
			// Reverses the colour conversion. The printable size is saved, and DeviceType becomes
			// TelriviaPrinter before ConvertLayoutParameter so its object pass uses printer-font
			// rules. The sheet then loses its margins. Speed and depth are kept because
			// bCanSpeedDepth is false. Full-colour front graphics become simple two-level images,
			// and the multiple-up settings are recalculated at the new printer's density.
			oLog = new List<String>();
			//上下左右のマージンを引く
			decimal m_iOldSheetHeight = oDesignSettings.SheetSettings.SheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
										- oDesignSettings.PrintDetailSettings.MarginBottom;
			decimal m_iOldSheetWidth = oDesignSettings.SheetSettings.SheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
										- oDesignSettings.PrintDetailSettings.MarginRight;

			oDesignSettings.DeviceType = EnumDeviceType.TelriviaPrinter;
			if (null != oLog)
			{
				oLog.Add(String.Format(GetString("LayoutConversionLog.#C10")));
			}

			if (nOldDpm > 0 && nOldDpm != oNewPrinter.Device.Dpm)
			{
				// The density change is logged in dpi, converted back from dpm and rounded.
				oLog.Add(String.Format(GetString("LayoutConversionLog.#41"), Math.Round(nOldDpm * MmPerInch), Math.Round(oNewPrinter.Device.Dpm * MmPerInch)));
			}
			//シートサイズからマージンを除く
			oDesignSettings.SheetSettings.SheetHeight = Math.Round(oDesignSettings.SheetSettings.SheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
				- oDesignSettings.PrintDetailSettings.MarginBottom,1);
			// Margins are removed from the stored sheet size, rounded to 0.1 mm, before
			// ConvertLayoutParameter clamps the sheet: a 103.0 mm width with 1.5 mm left and right
			// margins becomes 100.0 mm. The margin values themselves are left as they are.
			oDesignSettings.SheetSettings.SheetWidth = Math.Round(oDesignSettings.SheetSettings.SheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
				- oDesignSettings.PrintDetailSettings.MarginRight,1);
			// Runs with the old density and without speed or depth clearing; the margin-free sheet
			// is the size that gets clamped to the printer's maximum.
			ConvertLayoutParameter(oDesignSettings, nOldDpm, bOldBothSide, oNewPrinter, oFonts, oInputSettings, false, bGridSetting, GetString, ref oLog);


            //画像オブジェクトの変換
            //フルカラーの画像は単純2値化に変換する
            foreach (Graphic oGraphic in oDesignSettings.FrontSettings.DesignObjects.Where(
                   oElement => oElement.ObjectType == EnumObjectType.Graphic))
            {
                // A graphic with no conversion method is set to Simple. Pixel data embedded in the
                // sheet is turned from 32-bit pixels into 1-bit pixels, with 128 passed as the
                // threshold.
                if (oGraphic != null && oGraphic.ConvertMethod == EnumConvertMethod.None)
                {
                    oGraphic.ConvertMethod = EnumConvertMethod.Simple;
                    if (oGraphic.GraphicType == EnumGraphicType.BitMap && oGraphic.EntryMethod == EnumEntryMethod.Sheet)
                    {
                        BitmapSource oBitmapSrc = LibImage.
                             GetBitmapSourceFrom32bppPixels(oGraphic.PastePixelWidth, oGraphic.PastePixelHeight, oGraphic.GraphicData, true);
                        oGraphic.GraphicData = LibImage.Get1bppPixelsFromBitmapSource(oBitmapSrc, 128);
                    }
                    if (null != oLog) 
                    {
						oLog.Add(string.Format(GetString("LayoutConversionLog.#C11"),
							oGraphic.Name));
                    }
                }
            }
			#region 多面付けの設定が印刷領域を越えていた場合
			// Unlike the colour direction, the recalculation uses the new printer's device
			// density.
			ConvertMultipleSizeRecalc(oDesignSettings, m_iOldSheetWidth, m_iOldSheetHeight, oNewPrinter.Device.Dpm, GetString, ref oLog);
			#endregion
            #region 多面付け設定
			SetMultipleSheetSize(oDesignSettings, oNewPrinter.Device.Dpm, GetString, ref oLog);
			#endregion
		}


		/// <summary>
		/// テキストオブジェクトのWindowsフォントの描画方式(GDI/WPF)を変換する
		/// </summary>
		/// <param name="oDesignSettings">対象DesignSetting</param>
		/// <param name="eConvertWindowsFont">変換種別</param>
		/// <param name="GetString">文言をローカライズするための関数</param>
		/// <param name="oLog">ログ一覧出力</param>
		/// <param name="lstFontNotFound">見つからなかったフォントの一覧</param>
		public static void ConvertWindowsFont(DesignSettings oDesignSettings, EnumConvertWindowsFont eConvertWindowsFont,
											  Func<String, String> GetString, out List<String> oLog, ref List<String> lstFontNotFound)
		{
			// Converts every front text between GDI and WPF Windows-font rendering in the given
			// direction; the out log is always a new list. lstFontNotFound is shared with the two
			// per-text converters. They skip lookups for keys already listed and add keys that
			// fail, so passing the same list across calls avoids repeated lookups.
			oLog = new List<String>();

			//色出力プリンタの場合は変換処理を行わない。
			if (oDesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
			{
				if (null != oLog)
				{
					oLog.Add(string.Format(GetString("Message.W_ColorPrinterWindowsFontConvert")));
				}
				return;
			}

			foreach (Text oText in oDesignSettings.FrontSettings.DesignObjects.Where(
				oElement => oElement.ObjectType == EnumObjectType.Text))
			{
				//枠線を黒色にする
				if (oText.HasAreaDefinition && oText.BorderLineType != EnumBorderLineType.None)
				{
					// The border of every framed text is set to black, whether or not its font
					// type is converted.
					oText.LineColor.Color = System.Windows.Media.Colors.Black;
				}

				//GDIを変換する時
				if (EnumConvertWindowsFont.GDItoWPF == eConvertWindowsFont)  

				{
					//GDIテキストをWindowsフォント属性に変換
					if (EnumFontType.WindowsGDI == oText.FontType)
					{
						//	GDIテキスト属性の場合
						if (null != oText.FontTypeSettings as WindowsFontGDISettings)
						{
							WindowsFontSettings oWindowsSettings = new WindowsFontSettings();
							// Both flags are true, so the log messages use the layout-conversion
							// keys and bIgnoreDpiSetting is passed along.
							ConvetGDItoWPFFontSetting(true, true, GetString, oText, ref oWindowsSettings, ref oLog, ref lstFontNotFound);
							oText.FontType = EnumFontType.Windows;
							oText.FontTypeSettings = oWindowsSettings;
						}
					}
				}
				else if (EnumConvertWindowsFont.WPFtoGDI == eConvertWindowsFont)
				{
					//Windowsフォントが使われている場合
					if (oText.FontType == EnumFontType.Windows && oText.FontTypeSettings as WindowsFontSettings !=
						null)
					{
						//Windowsフォントの設定をGDIの設定に変換
						WindowsFontGDISettings oWindowsGDISettings = new WindowsFontGDISettings();

						// The area definition is switched off only after conversion, so
						// ConvetWPFtoGDIFontSetting still sees it set and reports it as
						// unsupported.
						ConvetWPFtoGDIFontSetting(true,true,GetString,oText,ref oWindowsGDISettings, ref oLog, ref lstFontNotFound);
						//フォント描画モードをWindowsFontGDIに変更
						oText.HasAreaDefinition = false;
						oText.FontType = EnumFontType.WindowsGDI;
						oText.FontTypeSettings = oWindowsGDISettings;

					}
				}
			}

		}


		/// <summary>
		/// GDIテキストの設定をWindowsフォント(WPF)の設定に変換する。
		/// </summary>
		/// <param name="bIsPrinterConvert">プリンタ切替時の判定→ログ出力文言に利用</param>
		/// <param name="oSrcText">対象テキスト</param>
		/// <param name="oDestSettings">変換後</param>
		/// <param name="oLog">ログ</param>
		public static void ConvetGDItoWPFFontSetting(bool bIsPrinterConvert, bool bIgnoreDpiSetting,
													 Func<String, String> GetString, Text oSrcText,
													 ref WindowsFontSettings oDestSettings, ref List<String> oLog,
													 ref List<String> lstFontNotFound)
		{
            // Fills oDestSettings from a GDI text's settings; a text without
            // WindowsFontGDISettings leaves it untouched. The face is looked up unless its key is
            // in lstFontNotFound. A miss or an exception adds the key and falls back to the design
            // typeface, logging with a message key chosen by bIsPrinterConvert. Sizes are copied
            // as stored, without the point conversion done by the inline version in
            // ConvertTelriviaToColorLayout.
            if (oSrcText.FontTypeSettings as WindowsFontGDISettings != null)
            {
                WindowsFontGDISettings oWindowsGDISettings = oSrcText.FontTypeSettings as WindowsFontGDISettings;
                //フォント名
                string sFontName = string.Empty;
				string sKeyString = string.Empty;
                bool bIsReplacedFont = false;
                bool bIsVertical = false;
                bool bIsBold = false;
                bool bIsItalic = false;
                bool bIsUnderLine = false;
                bool bIsStrikethrough = false;
                bool bIsSharp = false;
                bool bIsLigature = false;

                try
                {
                    //フォント名
                    sFontName = oWindowsGDISettings.FontName;

                    //垂直フォントの場合
                    if (sFontName.StartsWith("@", StringComparison.Ordinal))
                    {
                        //フォント名の先頭にある@を削除
                        bIsVertical = true;
                        sFontName = sFontName.Substring(1);
                    }

                    //太字
                    bIsBold = oWindowsGDISettings.IsBold;

                    //斜体
                    bIsItalic = oWindowsGDISettings.IsItalic;

                    //下線付き
                    bIsUnderLine = oWindowsGDISettings.IsUnderLine;

                    //取り消し線付き
                    bIsStrikethrough = oWindowsGDISettings.IsStrikethrough;

					// The cache key joins the face name without the '@', the font type name and
					// the bold and italic flags: face "Abc", WindowsGDI, bold and not italic gives
					// "AbcWindowsGDITrueFalse". A key already listed leaves typeFaceItem null, so
					// the fallback is taken without a lookup.
					TypeFaceItem typeFaceItem = null;
					sKeyString = sFontName + oSrcText.FontType.ToString() + 
													bIsBold.ToString() +
													bIsItalic.ToString();
					//フォント存在チェックNG一覧リストに存在するかチェック
					if (!lstFontNotFound.Contains(sKeyString))
					{
						//フォントを取得
						typeFaceItem = WindowsFontTypeFaces.GetInstance()
							.GetTypeFaceFromWin32Family(sFontName, bIsBold, bIsItalic, false);
					}
					if (typeFaceItem == null)
                    {
                        bIsReplacedFont = false;
                        //Key重複ない場合NG一覧リストに追加
						if (!lstFontNotFound.Contains(sKeyString))
						{
							if (string.IsNullOrEmpty(sKeyString) == false)
							{
								lstFontNotFound.Add(sKeyString);
							}
						}
                    }
                    else
                    {
                        //Windowsフォントデータを変更する
                        oDestSettings.SetFont(typeFaceItem.FontFamilyName,
                                                    typeFaceItem.FontFamilyNameCulture,
                                                    typeFaceItem.FontStyle,
                                                    typeFaceItem.FontWeight,
                                                    typeFaceItem.FontStretch,
                                                    typeFaceItem.Win32FamilyName,
                                                    typeFaceItem.Win32FamilyNameCulture,
                                                    true);

                        oDestSettings.GdiCharSet = (EnumFontCharSetTypes)oWindowsGDISettings.LFCharSet;
                        bIsReplacedFont = true;
                    }
                }
                catch
                {
                    bIsReplacedFont = false;
					//Key重複ない場合NG一覧リストに追加
					if (!lstFontNotFound.Contains(sKeyString))
					{
						// Empty keys are never stored; the key is empty only if the exception came
						// before it was built.
						if (string.IsNullOrEmpty(sKeyString) == false)
						{
							lstFontNotFound.Add(sKeyString);
						}
					}
				}
                //フォントが見つかったか確認
                if (bIsReplacedFont == false)
                {

                    //デザイン用のフォントを使用する
                    WindowsFontTypeFaces oWindowsFontTypeFaces = WindowsFontTypeFaces.GetInstance();
                    TypeFaceItem oTypeFaceItem = oWindowsFontTypeFaces.DesignTypeface;
                    // The fallback is resolved with the destination's current IsBold and IsItalic,
                    // which are set from the source only after this block, and only when the face
                    // was found.
                    TypeFaceItem oEnableWindowsFont = oWindowsFontTypeFaces.GetTypeFaceFromWin32Family(oTypeFaceItem.Win32FamilyName,
                                                oDestSettings.IsBold, oDestSettings.IsItalic, false);
                    oDestSettings.SetFont(oEnableWindowsFont.FontFamilyName,
                                                oEnableWindowsFont.FontFamilyNameCulture,
                                                oEnableWindowsFont.FontStyle,
                                                oEnableWindowsFont.FontWeight,
                                                oEnableWindowsFont.FontStretch,
                                                oEnableWindowsFont.Win32FamilyName,
                                                oEnableWindowsFont.Win32FamilyNameCulture,
                                                true);

                    //代替フォントに切替わったことを出力
                    if (bIsPrinterConvert)
						oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.AlternativeWindowsFont"),
							oSrcText.Name, oWindowsGDISettings.LFFaceName, oEnableWindowsFont.FontFamilyName));
                    else
                        oLog.Add(string.Format(GetString("ChangeDefaultFont.Message"),
                                               oSrcText.Name, oWindowsGDISettings.LFFaceName, oEnableWindowsFont.FontFamilyName));
                }

                //フォントの高さ
                oDestSettings.FontHeight = oWindowsGDISettings.FontHeight;

                // The height is copied as it is, and the width only when it is not automatic;
                // otherwise the width is 0.
                oDestSettings.IsAutoFontWidth = oWindowsGDISettings.IsAutoFontWidth;

                //フォントの幅
                oDestSettings.FontWidth = 0;
                if (!oWindowsGDISettings.IsAutoFontWidth)
                {
                    oDestSettings.FontWidth = oWindowsGDISettings.FontWidth;
                }

                if (bIsReplacedFont)
                {
                    oDestSettings.IsBold = bIsBold;

                    oDestSettings.IsItalic = bIsItalic;
                    oDestSettings.IsUnderLine = bIsUnderLine;
                    oDestSettings.IsStrikethrough = bIsStrikethrough;
                }

                oDestSettings.IsVertical = bIsVertical;
                oDestSettings.IsLineFeed = oWindowsGDISettings.IsLineFeed;
                // Sharp and ligature are always off, right-to-left is false, and DPI awareness is
                // always turned on.
                oDestSettings.IsSharp = bIsSharp;
                oDestSettings.IsLigature = bIsLigature;
                oDestSettings.IsRightToLeft = false;
                oDestSettings.IsDpiAwareness = true;

                oDestSettings.FixedPitch = 0;

                oDestSettings.LineFeedPitch = oWindowsGDISettings.LineFeedPitch;
                oDestSettings.LineFeedCharLength = oWindowsGDISettings.LineFeedCharLength;
                oDestSettings.LineFeedSymbol = string.Empty;
                oDestSettings.LineFeedableSymbol = string.Empty;


                // A vertical GDI angle gains 90 degrees and wraps at 360, so 300 becomes 30.
                oDestSettings.Angle = bIsVertical ? oWindowsGDISettings.Angle + 90 >= 360 ?
                                                                               oWindowsGDISettings.Angle + 90 - 360 :
                                                                               oWindowsGDISettings.Angle + 90
                                                                               : oWindowsGDISettings.Angle;
            }
		}

		/// <summary>
		/// Windowsフォント(WPF)の設定をGDIテキストの設定に変換する。
		///</summary>
		/// <param name="bIsPrinterConvert">プリンタ切替時の判定→ログ出力文言に利用</param>
        /// <param name="oSrcText">対象テキスト</param>
		/// <param name="oDestSettings">変換後</param>
		/// <param name="oLog">ログ</param>
		public static void ConvetWPFtoGDIFontSetting(bool bIsPrinterConvert, bool bIgnoreDpiSetting,
																Func<String, String> GetString, Text oSrcText,
																ref WindowsFontGDISettings oDestSettings, ref List<String> oLog, 
																ref List<String> lstFontNotFound)
		{

			// Fills oDestSettings from a WPF text's settings. The face is looked up in the GDI
			// font-data dictionary by its Win32 family name, with '@' added for vertical text. On
			// a cached or new miss the design typeface is used instead. The method then checks
			// character-set support, derives the LOGFONT height and width, copies further LOGFONT
			// fields from the font data when available, and logs WPF features with no GDI
			// equivalent.
			if (oSrcText.FontTypeSettings as WindowsFontSettings != null)
			{
				WindowsFontSettings oWindowsSettings = oSrcText.FontTypeSettings as WindowsFontSettings;

				//フォント名
				string sFontName = string.Empty;
				string sKeyString = string.Empty;
				bool bIsReplacedFont = false;
				bool bIsVertical = false;
				bool bIsBold = false;
				bool bIsItalic = false;
				bool bIsUnderLine = false;
				bool bIsStrikethrough = false;

				try
				{
                    //フォント名
                    sFontName = oWindowsSettings.Win32FamilyName;

                    //垂直フォントの場合
					if (oWindowsSettings.IsVertical)
					{
                        //フォント名の先頭に@を付ける
						sFontName = sFontName.Insert(0, "@");
                        bIsVertical = true;
					}

                    //太字
					bIsBold = oWindowsSettings.IsBold;

                    //斜体
					bIsItalic = oWindowsSettings.IsItalic;

                    //下線付き
					bIsUnderLine = oWindowsSettings.IsUnderLine;

                    //取り消し線付き
					bIsStrikethrough = oWindowsSettings.IsStrikethrough;

                    // This key has no style flags, so one missing face name covers all of its bold
                    // and italic variants. A listed key skips the dictionary check and goes
                    // straight to the fallback.
                    sKeyString = sFontName + oSrcText.FontType.ToString();
                    //フォント存在チェックNG一覧リストに存在するかチェック
                    if (!lstFontNotFound.Contains(sKeyString))
                    {
                        var oGdiWIndowsFontData =
                            WindowsFontGDIFontData.GetInstance();
                        if(oGdiWIndowsFontData.FontData.ContainsKey(sFontName))
                        {
                            //フォントが見つかった場合
                            oDestSettings.SetFont(sFontName, "",
                                                  bIsItalic
                                                      ? FontStyles.Italic
                                                      : FontStyles.Normal,
                                                  oWindowsSettings.Weight);
                            bIsReplacedFont = true;
                        }
                        else
                        {
                            bIsReplacedFont = false;
                            //Key重複ない場合NG一覧リストに追加
                            if (!lstFontNotFound.Contains(sKeyString))
                            {
								if (string.IsNullOrEmpty(sKeyString) == false)
								{
									lstFontNotFound.Add(sKeyString);
								}
                            }
                        }
                        
                    }
				}
				catch
				{
					bIsReplacedFont = false;
                    //Key重複ない場合NG一覧リストに追加
                    if (!lstFontNotFound.Contains(sKeyString))
                    {
						if (string.IsNullOrEmpty(sKeyString) == false)
						{
							lstFontNotFound.Add(sKeyString);
						}
                    }
                }

				//フォントが見つかったか確認
				if (bIsReplacedFont == false)
				{
					//デザイン用のフォントを使用する
					WindowsFontTypeFaces oWindowsFontTypeFaces = WindowsFontTypeFaces.GetInstance();
					TypeFaceItem oTypeFaceItem = oWindowsFontTypeFaces.DesignTypeface;
					TypeFaceItem oEnableWindowsFont = oWindowsFontTypeFaces.GetTypeFaceFromWin32Family(oTypeFaceItem.Win32FamilyName,
								oWindowsSettings.IsBold, oWindowsSettings.IsItalic, false);
					oDestSettings.SetFont(oEnableWindowsFont.FontFamilyName,
													oEnableWindowsFont.FontFamilyNameCulture,
													oEnableWindowsFont.FontStyle,
													oEnableWindowsFont.FontWeight);
					// The fallback face name replaces sFontName, so the character-set check and
					// LFFaceName below use the design typeface, with no '@' prefix even for
					// vertical text.
					sFontName = oEnableWindowsFont.FontFamilyName;

					//代替フォントに切替わったことを出力
					if (bIsPrinterConvert && oLog != null)
					{
						oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.AlternativeWindowsFont"),
							oSrcText.Name, oWindowsSettings.Win32FamilyName, oEnableWindowsFont.FontFamilyName));
					}
                    else
                    {
						oLog.Add(string.Format(GetString("ChangeDefaultFont.Message"),
											   oSrcText.Name, oWindowsSettings.Win32FamilyName, oEnableWindowsFont.FontFamilyName));
					}
				}

                //フォントの高さ
                oDestSettings.FontHeight = oWindowsSettings.FontHeight;

                oDestSettings.IsAutoFontWidth = oWindowsSettings.IsAutoFontWidth;

                //フォントの幅
                oDestSettings.FontWidth = 0;
                if (!oWindowsSettings.IsAutoFontWidth)
                {
                    oDestSettings.FontWidth = oWindowsSettings.FontWidth;
                }

				oDestSettings.IsBold = bIsBold;
				oDestSettings.IsItalic = bIsItalic;
				oDestSettings.IsUnderLine = bIsUnderLine;
				oDestSettings.IsStrikethrough = bIsStrikethrough;

				oDestSettings.IsLineFeed = oWindowsSettings.IsLineFeed;
				oDestSettings.FixedPitch = 0;
				oDestSettings.LineFeedPitch = oWindowsSettings.LineFeedPitch;
				oDestSettings.LineFeedCharLength = oWindowsSettings.LineFeedCharLength;
				// A vertical angle loses 90 degrees and wraps below 0, reversing the GDI-to-WPF
				// step: 30 becomes 300 and 90 becomes 0.
				oDestSettings.Angle = bIsVertical ? oWindowsSettings.Angle - 90 < 0 ? oWindowsSettings.Angle - 90 + 360 : oWindowsSettings.Angle - 90
								: oWindowsSettings.Angle;

				oDestSettings.IsCompatibility = false;

				//フォントが文字セットをサポートしているか確認する
				TELRIVIA.MLV5.Win32APIs.GDI32.FontData oFontData;
				// IsSupportCharset checks the face against the stored GDI character set and
				// returns the font's data through oFontData, which supplies the LOGFONT fields
				// below.
				bool bIsHasCharSet=FontService.IsSupportCharset(sFontName,(byte)oWindowsSettings.GdiCharSet, out oFontData);
					
					
				if (!bIsHasCharSet)
				{
					//文字セットが変更されたことを出力
					string sGdiCharSetString = string.Empty;
					if (bIsPrinterConvert && oLog != null)
					{
						oLog.Add(string.Format(
							GetString("LayoutConversionLog.Text.WindowsFontGDISettings.ChangeCharSet"), oSrcText.Name,sGdiCharSetString));
					}
                    else
                    {
						oLog.Add(string.Format(GetString("ChangeCharSet.Message"),
											   oSrcText.Name, sGdiCharSetString));
					}
				}

				//論理フォントの値を設定する
				int nLFHeight = (int)(Math.Round(FontService.ToDotGDI(oWindowsSettings.FontHeight,bIgnoreDpiSetting), 0, MidpointRounding.AwayFromZero) * -1);
                // LFHeight is the point height converted to GDI units, rounded half away from zero
                // and negated, so 13.5 becomes -14. A negative LOGFONT height asks GDI to match
                // the character height rather than the cell height.
                int nLFWidth = 0;
                // The character set starts at 1. It takes the text's GdiCharSet only when the
                // width is explicit and the face supports that set; with automatic width it always
                // stays 1.
                byte nGcharSet = 1;
				if (!oWindowsSettings.IsAutoFontWidth)
				{
					nLFWidth = (int)(Math.Round(FontService.ToDotGDI(oWindowsSettings.FontWidth,bIgnoreDpiSetting), 0, MidpointRounding.AwayFromZero));
					if (bIsHasCharSet)
					{
						nGcharSet = (byte)oWindowsSettings.GdiCharSet;
					}
				}
				oDestSettings.LFHeight = nLFHeight;
				oDestSettings.LFWidth = nLFWidth;
				oDestSettings.LFWeight = oWindowsSettings.Weight;
				oDestSettings.LFItalic = (byte)(bIsItalic ? 1 : 0);
				oDestSettings.LFUnderline = (byte)(bIsUnderLine ? 1 : 0);
				oDestSettings.LFStrikeOut = (byte)(bIsStrikethrough ? 1 : 0);
				oDestSettings.LFCharSet = nGcharSet;

				// Escapement, orientation, precisions, quality and pitch come from the font data
				// when its LOGFONT is present; otherwise fixed defaults are written.
				if (oFontData.LogFont.elfLogFont != null)
				{
					oDestSettings.LFEscapement = oFontData.LogFont.elfLogFont.lfEscapement;
					oDestSettings.LFOrientation = oFontData.LogFont.elfLogFont.lfOrientation;
					oDestSettings.LFOutPrecision = (byte)oFontData.LogFont.elfLogFont.lfOutPrecision;
					oDestSettings.LFClipPrecision = (byte)oFontData.LogFont.elfLogFont.lfClipPrecision;
					oDestSettings.LFQuality = (byte)oFontData.LogFont.elfLogFont.lfQuality;
					oDestSettings.LFPitchAndFamily = (byte)oFontData.LogFont.elfLogFont.lfPitchAndFamily;
				}
				else
				{
					oDestSettings.LFEscapement = 0;
					oDestSettings.LFOrientation = 0;
					oDestSettings.LFOutPrecision = 3;
					oDestSettings.LFClipPrecision = 2;
					oDestSettings.LFQuality = 1;
					oDestSettings.LFPitchAndFamily = 0;
				}
				
				oDestSettings.LFFaceName = sFontName;
				// Features with no GDI equivalent are collected into one string, joined by the
				// localized separator, and logged once per text.
				StringBuilder oStringBuilder = new StringBuilder();

				//GDIでサポートしない設定をログに出力する

                //固定ピッチ
				if (oWindowsSettings.FixedPitch !=0)
				{
					if(bIsPrinterConvert)
					{
						oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.FixedPitch")));
					}
                    else
                    {
						oStringBuilder.Append(string.Format(GetString("ChangeFont.FixedPitch")));
					}
				}

                //改行記号
				if (!string.IsNullOrEmpty(oWindowsSettings.LineFeedSymbol))
				{
					if(bIsPrinterConvert)
					{
						if (oStringBuilder.Length != 0)
						{
							oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.Separator")));
						}
						oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.LineFeedSymbol")));
					}
                    else
                    {
                        if (oStringBuilder.Length != 0)
                        {
                            oStringBuilder.Append(string.Format(GetString("ChangeFont.Separator")));
                        }
                        oStringBuilder.Append(string.Format(GetString("ChangeFont.LineFeedSymbol")));
                    }
				}
                //改行可能記号
                if (!string.IsNullOrEmpty(oWindowsSettings.LineFeedableSymbol))
                {
					if(bIsPrinterConvert)
					{
						if (oStringBuilder.Length != 0)
						{
							oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.Separator")));
						}
						oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.LineFeedableSymbol")));
					}
                    else
                    {
                        if (oStringBuilder.Length != 0)
                        {
                            oStringBuilder.Append(string.Format(GetString("ChangeFont.Separator")));
                        }
                        oStringBuilder.Append(string.Format(GetString("ChangeFont.LineFeedableSymbol")));
                    }
				}

                //領域指定
                if (oSrcText.HasAreaDefinition)
                {
					if(bIsPrinterConvert)
					{
						if (oStringBuilder.Length != 0)
						{
							oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.Separator")));
						}
						oStringBuilder.Append(string.Format(GetString("LayoutConversionLog.HasAreaDefinition")));
					}
                    else
                    {
                        if (oStringBuilder.Length != 0)
                        {
                            oStringBuilder.Append(string.Format(GetString("ChangeFont.Separator")));
                        }
                        oStringBuilder.Append(string.Format(GetString("ChangeFont.HasAreaDefinition")));
                    }
				}
                //サポートしない設定があった場合
                if (oStringBuilder.Length != 0)
                {
					if(bIsPrinterConvert)
					{
						oLog.Add(string.Format(GetString("LayoutConversionLog.Text.WindowsFontGDISettings.ChangeWPFToGDIFont"),
							oSrcText.Name, oStringBuilder.ToString()));
					}
                    else
                    {
						oLog.Add(string.Format(
							GetString("ChangeWPFToGDIFont.Message"), oSrcText.Name, oStringBuilder.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// 多面付けのサイズが印刷可能サイズを超えている場合に、多面付け設定を再計算する。
		/// </summary>
		/// <param name="oDesignSettings"></param>
		/// <param name="nOldSheetWidth"></param>
		/// <param name="nOldSheetHeight"></param>
		/// <param name="nNewDpm"></param>
		/// <param name="GetString"></param>
		/// <param name="oLog"></param>
		public static void ConvertMultipleSizeRecalc(DesignSettings oDesignSettings, decimal nOldSheetWidth, decimal nOldSheetHeight, double nNewDpm, Func<String, String> GetString, ref List<String> oLog)
		{
			// Runs only for multiple-up layouts. It compares the old printable size with the
			// current one, both margin-free for colour devices. If the area shrank, Individual
			// arrangement turns multiple-up off and returns. Any other arrangement is turned off
			// when the sheet is below its minimum and recalculated otherwise. If the area did not
			// shrink, only Number arrangement is checked. Each turn-off is logged.
			if (oDesignSettings.MultipleSettings.IsMultiple)
			{
				decimal m_iOldSheetHeight = oDesignSettings.SheetSettings.SheetHeight;
				decimal m_iOldSheetWidth = oDesignSettings.SheetSettings.SheetWidth;
				if (oDesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
				{
					//上下左右のマージンを引く
					m_iOldSheetHeight = m_iOldSheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
										- oDesignSettings.PrintDetailSettings.MarginBottom;
					m_iOldSheetWidth = m_iOldSheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
										- oDesignSettings.PrintDetailSettings.MarginRight;
				}

				// A decrease in either dimension counts: an old 100×50 mm area against a new
				// 100×48 mm area takes this branch.
				if (nOldSheetHeight > m_iOldSheetHeight || nOldSheetWidth > m_iOldSheetWidth)
				{
					if (oDesignSettings.MultipleSettings.Arrangement == EnumArrangement.Individual)
					{
						//多面付けをなくす
						oDesignSettings.MultipleSettings.IsMultiple = false;
						oLog.Add(GetString("LayoutConversionLog.#3.Multiple"));
						return;
					}
					else
					{
						//シートサイズが最小値未満の場合は多面付けをなくす
						if (oDesignSettings.SheetSettings.SheetHeight < oDesignSettings.GetSheetHeightMin(false)
							|| oDesignSettings.SheetSettings.SheetWidth < oDesignSettings.GetSheetWidthMin(false))
						{
							oDesignSettings.MultipleSettings.IsMultiple = false;
							oLog.Add(GetString("LayoutConversionLog.#3.Multiple"));
						}
						else
						{
							// The auto calculation acts only for Number arrangement; for other
							// arrangements this call changes nothing.
							MultipleSheetAutoCalc(oDesignSettings, nNewDpm, GetString, ref oLog);

						}
					}
				}
				else
				{
					if (oDesignSettings.MultipleSettings.Arrangement == EnumArrangement.Number)
					{
						//シートサイズが最小値未満の場合は多面付けをなくす
						if (oDesignSettings.SheetSettings.SheetHeight < oDesignSettings.GetSheetHeightMin(false)
							|| oDesignSettings.SheetSettings.SheetWidth < oDesignSettings.GetSheetWidthMin(false))
						{
							oDesignSettings.MultipleSettings.IsMultiple = false;
							oLog.Add(GetString("LayoutConversionLog.#3.Multiple"));
						}
						else
						{
							MultipleSheetAutoCalc(oDesignSettings, nNewDpm, GetString, ref oLog);
						}
					}
				}
			}
		}

		/// <summary>プリンタフォントの代替Windowsフォント名を取得する
		/// </summary>
		/// <param name="sModel"></param>
		/// <param name="bProportional"></param>
		/// <param name="oFonts"></param>
		/// <returns></returns>
		public static string GetAlternativeWindowsFont(string sModel, bool bProportional, Fonts oFonts)
		{
			//	フォントをmodel名で検索する
			string sAlternativeWindowsFont = string.Empty;
			// The first font whose model matches is used; an unknown model returns an empty
			// string, never null.
			Font oFont = oFonts.Font.FirstOrDefault(oElement => oElement.FontBasic.Model == sModel);
			if (null != oFont)
			{
				if (bProportional)
				{
					sAlternativeWindowsFont = oFont.LogFont.FaceNameProportional;
				}
				else
				{
					sAlternativeWindowsFont = oFont.LogFont.FaceName;
				}
			}
			return sAlternativeWindowsFont;
		}

		/// <summary>
		/// GS1データバーの注釈の先頭に付加する文字列を取得する
		/// </summary>
		/// <returns>付加する文字列</returns>
		public static string GetAnnotationPrefix(EnumSymbolTypes barcodeType)
		{
			// Only the five non-expanded GS1 DataBar types get the prefix. Expanded types, their
			// composite variants and all other symbols return an empty string, unlike
			// IsGs1DataBarNotExpanded, which counts composites.
			switch (barcodeType)
			{
				case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Truncated:
				case EnumSymbolTypes.Gs1DataBar_Stacked:
				case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Limited:
					//"(01)65432109876545(3100)002844"
					return "(01)";
                case EnumSymbolTypes.Gs1DataBar_Expanded:
                case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
                default:
					return string.Empty;
			}
		}

		/// <summary>
		/// 拡張型以外のGS1データバーかどうか
		/// </summary>
		/// <returns>判定結果</returns>
		public static bool IsGs1DataBarNotExpanded(EnumSymbolTypes barcodeType)
		{
			// Returns true for the five non-expanded DataBar types and their composite variants;
			// Expanded, ExpandedStacked and all other types give false.
			switch (barcodeType)
			{
				case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Truncated:
				case EnumSymbolTypes.Gs1DataBar_Stacked:
				case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
				case EnumSymbolTypes.Gs1DataBar_Limited:

				case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
				case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
				case EnumSymbolTypes.Gs1DataBar_StackedComposite:
				case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
				case EnumSymbolTypes.Gs1DataBar_LimitedComposite:
					return true;
                case EnumSymbolTypes.Gs1DataBar_Expanded:
                case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:
                default:
					return false;
			}
		}

		/// <summary>
		/// Rotates and mirrors a GDI bitmap for printing and returns it as a WPF BitmapSource. The
		/// angle is 180 for a rotated sheet plus the object rotation, where Rotation90 adds 270 and
		/// Rotation270 adds 90: a rotated sheet with Rotation90 gives 450, which is 90 after modulo
		/// 360. Mirroring adds a horizontal flip after the rotation. RotateFlip changes oGdiBitmap
		/// itself, so the caller's bitmap stays rotated. The result is decoded from a PNG copy held
		/// in memory.
		/// </summary>
		public static BitmapSource GetBitmapSourceFromGDI(bool bIsSheetRotated, bool bIsMirrorRotated, EnumRotation eObjectRotate, System.Drawing.Bitmap oGdiBitmap)
		{
			// シート回転の場合
			int angle = bIsSheetRotated ? 180 : 0;

			// オブジェクト回転の場合
			switch (eObjectRotate)
			{
				case EnumRotation.Rotation90:
					angle += 270;
					break;

				case EnumRotation.Rotation180:
					angle += 180;
					break;

				case EnumRotation.Rotation270:
					angle += 90;
					break;
			}

			System.Drawing.RotateFlipType eRotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipNone;
			// Only 0, 90, 180 and 270 can occur here, because every added term is a multiple of 90
			// and the sum stays below 720.
			switch (angle % 360)
			{
				case 0:
					eRotateFlipType = bIsMirrorRotated
										? System.Drawing.RotateFlipType.RotateNoneFlipX
										: System.Drawing.RotateFlipType.RotateNoneFlipNone;

					break;

				case 90:
					eRotateFlipType = bIsMirrorRotated
										? System.Drawing.RotateFlipType.Rotate90FlipX
										: System.Drawing.RotateFlipType.Rotate90FlipNone;
					break;

				case 180:
					eRotateFlipType = bIsMirrorRotated
											? System.Drawing.RotateFlipType.Rotate180FlipX
											: System.Drawing.RotateFlipType.Rotate180FlipNone;

					break;

				case 270:
					eRotateFlipType = bIsMirrorRotated
											? System.Drawing.RotateFlipType.Rotate270FlipX
											: System.Drawing.RotateFlipType.Rotate270FlipNone;

					break;
			}

			oGdiBitmap.RotateFlip(eRotateFlipType);

			using (MemoryStream oStream = new MemoryStream())
			{
				// 一時的にメモリストリームにPNGイメージを保存しておく。
				oGdiBitmap.Save(oStream, SystemDrawImaging.ImageFormat.Png);

				// The stream is rewound so that the decoder reads the PNG from its start.
				oStream.Seek(0, SeekOrigin.Begin);

				BitmapImage oImage = new BitmapImage();
				oImage.BeginInit();
				oImage.StreamSource = oStream;

				// ストリームが閉じられた後も画像データが使えるよう指定
				oImage.CacheOption = BitmapCacheOption.OnLoad;

				// With OnLoad caching, EndInit decodes the whole image at once, so the image stays
				// usable after the using block disposes the stream.
				oImage.EndInit();

				return oImage;
			}
		}

		/// <summary>
		/// Computes the size and margins of a print element after the same combined rotation as
		/// GetBitmapSourceFromGDI. At 90 and 270 degrees width and height swap and each margin
		/// moves to the side it rotates onto; mirroring then swaps the resulting left and right. At
		/// 90 degrees without mirror, source margins Left 1, Top 2, Right 3, Bottom 4 become Left
		/// 4, Top 1, Right 2, Bottom 3.
		/// </summary>
		public static void GetPrintUIElementSizeMargin(bool bIsSheetRotated, bool bIsMirrorRotated, EnumRotation eObjectRotate, Size oSourceSize, Thickness oSourceMargin, out Size oTargetSize, out Thickness oTargetMargin)
		{
			// Both outputs start empty, so they are always assigned even though every reachable
			// angle is handled below.
			oTargetSize = new Size();
			oTargetMargin = new Thickness();

			//	シート回転の場合
			int angle = bIsSheetRotated ? 180 : 0;

			//	オブジェクト回転の場合
			switch (eObjectRotate)
			{
				case EnumRotation.Rotation90:
					angle += 270;
					break;

				case EnumRotation.Rotation180:
					angle += 180;
					break;

				case EnumRotation.Rotation270:
					angle += 90;
					break;
			}

			angle %= 360;

            if (angle == 0)
            {
                oTargetSize.Height = oSourceSize.Height;
                oTargetSize.Width = oSourceSize.Width;
                oTargetMargin.Left = bIsMirrorRotated ? oSourceMargin.Right : oSourceMargin.Left;
                oTargetMargin.Top = oSourceMargin.Top;
                oTargetMargin.Right = bIsMirrorRotated ? oSourceMargin.Left : oSourceMargin.Right;
                oTargetMargin.Bottom = oSourceMargin.Bottom;
            }
            else if (angle == 90)
            {
                oTargetSize.Height = oSourceSize.Width;
                oTargetSize.Width = oSourceSize.Height;
                oTargetMargin.Left = bIsMirrorRotated ? oSourceMargin.Top : oSourceMargin.Bottom;
                oTargetMargin.Top = oSourceMargin.Left;
                oTargetMargin.Right = bIsMirrorRotated ? oSourceMargin.Bottom : oSourceMargin.Top;
                oTargetMargin.Bottom = oSourceMargin.Right;
            }
            else if (angle == 180)
            {
                oTargetSize.Height = oSourceSize.Height;
                oTargetSize.Width = oSourceSize.Width;
                oTargetMargin.Left = bIsMirrorRotated ? oSourceMargin.Left : oSourceMargin.Right;
                oTargetMargin.Top = oSourceMargin.Bottom;
                oTargetMargin.Right = bIsMirrorRotated ? oSourceMargin.Right : oSourceMargin.Left;
                oTargetMargin.Bottom = oSourceMargin.Top;
            }
            else if (angle == 270)
            {
                oTargetSize.Height = oSourceSize.Width;
                oTargetSize.Width = oSourceSize.Height;
                oTargetMargin.Left = bIsMirrorRotated ? oSourceMargin.Bottom : oSourceMargin.Top;
                oTargetMargin.Top = oSourceMargin.Right;
                oTargetMargin.Right = bIsMirrorRotated ? oSourceMargin.Top : oSourceMargin.Bottom;
                oTargetMargin.Bottom = oSourceMargin.Left;
            }
		}


		/// <summary>
		/// Maps an element's alignment through the same combined rotation and mirror. At 90 and 270
		/// degrees vertical alignment becomes horizontal alignment and the reverse. At 180 both
		/// directions flip, and mirroring cancels the horizontal flip. At 0 only mirroring flips
		/// left and right. Stretch and Center keep their meaning in every case. At 90 degrees
		/// without mirror, Top/Left becomes Right/Top.
		/// </summary>
		public static void GetPrintUIElementAlignment(bool bIsSheetRotated, bool bIsMirrorRotated, EnumRotation eObjectRotate, HorizontalAlignment eSourceHorizontalAlignment, VerticalAlignment eSourceVerticalAlignment,
							out HorizontalAlignment eTargetHorizontalAlignment, out VerticalAlignment eTargetVerticalAlignment)
		{
			//	シート回転の場合
			int angle = bIsSheetRotated ? 180 : 0;

			//	オブジェクト回転の場合
			switch (eObjectRotate)
			{
				case EnumRotation.Rotation90:
					angle += 270;
					break;

				case EnumRotation.Rotation180:
					angle += 180;
					break;

				case EnumRotation.Rotation270:
					angle += 90;
					break;
			}

			angle %= 360;

			if (angle == 90)
			{
				//	垂直
				switch (eSourceVerticalAlignment)
				{
					case VerticalAlignment.Top:
					default:
						eTargetHorizontalAlignment = GetHorizontalAlignment(HorizontalAlignment.Right, bIsMirrorRotated);
						break;

					case VerticalAlignment.Bottom:
						eTargetHorizontalAlignment = GetHorizontalAlignment(HorizontalAlignment.Left, bIsMirrorRotated);
						break;

					case VerticalAlignment.Stretch:
						eTargetHorizontalAlignment = HorizontalAlignment.Stretch;
						break;

					case VerticalAlignment.Center:
						eTargetHorizontalAlignment = HorizontalAlignment.Center;
						break;
				}

				switch (eSourceHorizontalAlignment)
				{
					case HorizontalAlignment.Left:
					default:
						eTargetVerticalAlignment = VerticalAlignment.Top;
						break;

					case HorizontalAlignment.Right:
						eTargetVerticalAlignment = VerticalAlignment.Bottom;
						break;

					case HorizontalAlignment.Stretch:

						eTargetVerticalAlignment = VerticalAlignment.Stretch;
						break;

					case HorizontalAlignment.Center:
						eTargetVerticalAlignment = VerticalAlignment.Center;
						break;
				}
			}
			else if (angle == 180)
			{
				// At 180 degrees the mirror flag inverts the horizontal flip, so a mirrored 180
				// leaves Left as Left.
				eTargetHorizontalAlignment = GetHorizontalAlignment(eSourceHorizontalAlignment, !bIsMirrorRotated);
				eTargetVerticalAlignment = GetVerticalAlignment(eSourceVerticalAlignment, true);
			}
			else if (angle == 270)
			{
				//水平
				switch (eSourceVerticalAlignment)
				{
					case VerticalAlignment.Top:
					default:
						eTargetHorizontalAlignment = GetHorizontalAlignment(HorizontalAlignment.Left, bIsMirrorRotated);
						break;

					case VerticalAlignment.Bottom:
						eTargetHorizontalAlignment = GetHorizontalAlignment(HorizontalAlignment.Right, bIsMirrorRotated);
						break;

					case VerticalAlignment.Stretch:
						eTargetHorizontalAlignment = HorizontalAlignment.Stretch;
						break;

					case VerticalAlignment.Center:
						eTargetHorizontalAlignment = HorizontalAlignment.Center;
						break;
				}

				switch (eSourceHorizontalAlignment)
				{
					case HorizontalAlignment.Left:
					default:
						eTargetVerticalAlignment = VerticalAlignment.Bottom;
						break;

					case HorizontalAlignment.Right:
						eTargetVerticalAlignment = VerticalAlignment.Top;
						break;

					case HorizontalAlignment.Stretch:

						eTargetVerticalAlignment = VerticalAlignment.Stretch;
						break;

					case HorizontalAlignment.Center:
						eTargetVerticalAlignment = VerticalAlignment.Center;
						break;
				}
			}
			else
			{
				eTargetHorizontalAlignment = GetHorizontalAlignment(eSourceHorizontalAlignment, bIsMirrorRotated);

				eTargetVerticalAlignment = GetVerticalAlignment(eSourceVerticalAlignment, false);
			}
		}



		/// <summary>バーコード系のオブジェクトを作成できるかどうか
		/// </summary>
		public static bool CanCreateSymbolObject()
		{
			// Symbol objects need the symbol DLL next to the executing assembly. A 64-bit process
			// always gets false; otherwise the result is whether the file exists. Any exception
			// while resolving the path also gives false. Unlike CheckCreateSymbolObject, the file
			// version is not checked.
			try
			{
				//64ビットプロセスの場合は利用できない。
				if (Environment.Is64BitProcess)
				{
					return false;
				}
				// The assembly's escaped code base is parsed as a URI so that LocalPath gives a
				// file-system path with escapes such as %20 decoded.
				string sExecPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath);
				string sBCDPath = Path.Combine(sExecPath, "BCD32.dll");
				return (System.IO.File.Exists(sBCDPath));
			}
			catch
			{
				return false;
			}
		}

		/// <summary>バーコード系のオブジェクトの使用可能判定
		/// </summary>
		/// <returns>チェック結果</returns>
		public static bool CheckCreateSymbolObject()
		{
			// Adds a version check to CanCreateSymbolObject: the result is true only if the DLL
			// exists and its FileVersion string exactly equals an entry of ValidBCD32Version. A
			// missing or differently formatted version string gives false.
			bool bResult = false;
			try
			{
				//64ビットプロセスの場合は利用できない。
				if (Environment.Is64BitProcess)
				{
					return false;
				}

				string sExecPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath);
				string sBCDPath = Path.Combine(sExecPath, "BCD32.dll");
				if (!System.IO.File.Exists(sBCDPath))
				{
					return false;
				}

				FileVersionInfo info = FileVersionInfo.GetVersionInfo(sBCDPath);
				if (info != null)
				{
					if (info.FileVersion != null &&
						ValidBCD32Version.Contains(info.FileVersion))
					{
						bResult = true;
					}
				}

				return bResult;
			}
			catch
			{
				return false;
			}
		}


		/// <summary>CL4NXの減速警告を表示することができるかどうかの判定
		/// </summary>
		/// <param name="oPrinterInfo">プリンタ情報</param>
		/// <returns>判定結果</returns>
		public static bool IsSpeedWarningModel(PrinterInfo oPrinterInfo)
		{
			// Null printer info gives false; otherwise the result is true only when Device.Model
			// exactly equals one of the two SpeedWarning model constants, using ordinal,
			// case-sensitive comparison.
			if (null == oPrinterInfo)
			{
				return false;
			}

			if (!oPrinterInfo.Device.Model.Equals(SpeedWarningCL4NX_203dpi) && !oPrinterInfo.Device.Model.Equals(SpeedWarningCL4NX_305dpi))
			{
				return false;
			}

			return true;
		}

		/// <summary>CL4NXの減速警告(アプリケーション「CL4NX(***dpi)」を指定した場合)のプリンタ名称を取得する
		/// </summary>
		/// <param name="oPrinterInfo">プリンタ情報</param>
		/// <returns>プリンタ名称(号機ごとの専用アプリケーションと同じプリンタ名称になるよう調整済み)</returns>
		public static string GetSpeedWarningPrinterName(PrinterInfo oPrinterInfo)
		{
			//	プリンタモデル・プリンタファミリー名
			string sPrinterName = string.Empty;
			// Null input gives an empty string. Each SpeedWarning model constant maps to its own
			// display name, and any other model is returned unchanged.
			if (oPrinterInfo != null)
			{
				switch (oPrinterInfo.Device.Model)
				{
					case SpeedWarningCL4NX_203dpi:
						sPrinterName = "CL4NX Plus(203dpi)";
						break;
					case SpeedWarningCL4NX_305dpi:
						sPrinterName = "CL4NX Plus(305dpi)";
						break;
					default:
						sPrinterName = oPrinterInfo.Device.Model;
						break;
				}
			}

			return sPrinterName;
		}

		#endregion

		#endregion

		#region Private static member function

		#region 単位

		/// <summary>数値を丸める
		/// </summary>
		/// <param name="nValue">編集対象数値(単位：ドット)</param>
		/// <returns>丸め後の数値(単位：ドット)</returns>
		private static int RoundDot(double nValue)
		{
			// Rounds half away from zero, unlike Math.Round's default of rounding halves to even:
			// 2.5 gives 3 and -2.5 gives -3, where the default would give 2 and -2. All dot
			// results in this class go through this rounding.
			return (int)Math.Round(nValue, 0, MidpointRounding.AwayFromZero);
		}
		#endregion

		/// <returns></returns>
		private static HorizontalAlignment GetHorizontalAlignment(HorizontalAlignment eSource, bool bIsReversed)
		{
			// Reversal swaps only Left and Right; Center and Stretch come back unchanged, as does
			// any value when bIsReversed is false.
			if (!bIsReversed)
			{
				return eSource;
			}

			switch (eSource)
			{
				case HorizontalAlignment.Left:
					return HorizontalAlignment.Right;

				case HorizontalAlignment.Right:
					return HorizontalAlignment.Left;
			}

			return eSource;
		}

		private static VerticalAlignment GetVerticalAlignment(VerticalAlignment eSource, bool bIsReversed)
		{
			// Same rule for Top and Bottom; Center and Stretch are unchanged.
			if (!bIsReversed)
			{
				return eSource;
			}

			switch (eSource)
			{
				case VerticalAlignment.Top:
					return VerticalAlignment.Bottom;

				case VerticalAlignment.Bottom:
					return VerticalAlignment.Top;
			}

			return eSource;
		}

		/// <summary>
		/// 多面付けのシート幅とシート高さを自動計算する。
		/// </summary>
		private static void MultipleSheetAutoCalc(DesignSettings oDesignSettings, double nOldDpm, Func<String, String> GetString, ref List<String> oLog)
		{
			// Acts only for Number arrangement. The printable sheet, margin-free for colour
			// devices, is converted to dots at the given density and handed to the multiple
			// settings' auto calculation. Each resulting size is logged in millimetres rounded to
			// four places, height first and then width.
			if (oDesignSettings.MultipleSettings.Arrangement == EnumArrangement.Number)
			{
				string sLogline;
				decimal m_iOldSheetHeight = oDesignSettings.SheetSettings.SheetHeight;
				decimal m_iOldSheetWidth = oDesignSettings.SheetSettings.SheetWidth;
				if (oDesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
				{
					//上下左右のマージンを引く
					m_iOldSheetHeight = m_iOldSheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
										- oDesignSettings.PrintDetailSettings.MarginBottom;
					m_iOldSheetWidth = m_iOldSheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
										- oDesignSettings.PrintDetailSettings.MarginRight;
				}

				// The decimal MmToDot overload rounds half away from zero: 50.0625 mm at 8 dpm is
				// 400.5 dots, which gives 401.
				int nSheetHeight = MmToDot(nOldDpm, m_iOldSheetHeight);
				oDesignSettings.MultipleSettings.SheetHeight = oDesignSettings.MultipleSettings.GetSheetHeightAutoCalc(nSheetHeight);
				double dMmSheetHeight = DotToMm(nOldDpm, oDesignSettings.MultipleSettings.SheetHeight);
				sLogline = String.Format(GetString("LayoutConversionLog.#3.MultipleSheetHeight"), Math.Round(dMmSheetHeight, 4));
				oLog.Add(sLogline);
				int nSheetWidth = MmToDot(nOldDpm, m_iOldSheetWidth);
				oDesignSettings.MultipleSettings.SheetWidth = oDesignSettings.MultipleSettings.GetSheetWidthAutoCalc(nSheetWidth);
				double dMmSheetWidth = DotToMm(nOldDpm, oDesignSettings.MultipleSettings.SheetWidth);
				sLogline = String.Format(GetString("LayoutConversionLog.#3.MultipleSheetWidth"), Math.Round(dMmSheetWidth, 4));
				oLog.Add(sLogline);
			}
		}

		/// <summary>
		/// 指定された個数が収まるよう、多面付けのシート幅、高さを調整する。
		/// </summary>
		private static void SetMultipleSheetSize(DesignSettings oDesignSettings, double nNewDpm, Func<String, String> GetString, ref List<String> oLog)
		{
			// For Individual arrangement, each individual sheet is shrunk one dot at a time until
			// HorizontalNumber and VerticalNumber fit the printable sheet at the new density. Only
			// sizes that changed and stayed above 0 are stored and logged in millimetres.
			if (oDesignSettings.MultipleSettings.IsMultiple)
			{
				if (oDesignSettings.MultipleSettings.Arrangement == EnumArrangement.Individual)
				{
					string sLogline;
					decimal m_iOldSheetHeight = oDesignSettings.SheetSettings.SheetHeight;
					decimal m_iOldSheetWidth = oDesignSettings.SheetSettings.SheetWidth;
					if (oDesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
					{
						//上下左右のマージンを引く
						m_iOldSheetHeight = m_iOldSheetHeight - oDesignSettings.PrintDetailSettings.MarginTop
											- oDesignSettings.PrintDetailSettings.MarginBottom;
						m_iOldSheetWidth = m_iOldSheetWidth - oDesignSettings.PrintDetailSettings.MarginLeft
											- oDesignSettings.PrintDetailSettings.MarginRight;
					}

					int nOldSheetHeight = MmToDot(nNewDpm, m_iOldSheetHeight);
					int nOldSheetWidth = MmToDot(nNewDpm, m_iOldSheetWidth);
					int nHorizontalGap = oDesignSettings.MultipleSettings.GapHeight;
					int nLengthwiseGap = oDesignSettings.MultipleSettings.GapWidth;
					int nNewSheetHeight = oDesignSettings.MultipleSettings.SheetHeight;
					int nNewSheetWidth = oDesignSettings.MultipleSettings.SheetWidth;
					decimal nCountCalcHeight =
						(decimal)((nOldSheetHeight + nHorizontalGap) / (nNewSheetHeight + nHorizontalGap));
					// The counts use integer division of ints before the decimal cast, so
					// fractions are dropped: a 410-dot area over a 210-dot pitch gives 1, not
					// 1.95.
					decimal nCountCalcWidth = (decimal)((nOldSheetWidth + nLengthwiseGap) / (nNewSheetWidth + nLengthwiseGap));
					// Width example: printable width 400 dots, gap 10, sheet 200, three across
					// needed. (400 + 10) / (200 + 10) is 1, so the width shrinks until 410 / (w +
					// 10) reaches 3, which first happens at w = 126. If the width reaches 0, the
					// loop stops.
					while (nCountCalcWidth < oDesignSettings.MultipleSettings.HorizontalNumber && nNewSheetWidth > 0)
					{
						nNewSheetWidth--;
						// While width plus gap is zero, the division is skipped and the count
						// keeps its previous value.
						if (nNewSheetWidth + nLengthwiseGap != 0)
						{
							nCountCalcWidth = (decimal)((nOldSheetWidth + nLengthwiseGap) / (nNewSheetWidth + nLengthwiseGap));
						}
					}
					// A width that reached 0 or did not change is neither stored nor logged.
					if (nNewSheetWidth > 0 && nNewSheetWidth != oDesignSettings.MultipleSettings.SheetWidth)
					{
						double dMmWidth = DotToMm(nNewDpm, nNewSheetWidth);
						sLogline = String.Format(GetString("LayoutConversionLog.#3.MultipleSheetWidth"), Math.Round(dMmWidth, 4));
						oLog.Add(sLogline);
						oDesignSettings.MultipleSettings.SheetWidth = nNewSheetWidth;
					}
					// The height follows the same search against VerticalNumber, using the height
					// gap.
					while (nCountCalcHeight < oDesignSettings.MultipleSettings.VerticalNumber && nNewSheetHeight > 0)
					{
						nNewSheetHeight--;
						if (nNewSheetHeight + nHorizontalGap != 0)
						{
							nCountCalcHeight =
								(decimal)((nOldSheetHeight + nHorizontalGap) / (nNewSheetHeight + nHorizontalGap));
						}
					}
					if (nNewSheetHeight > 0 && nNewSheetHeight != oDesignSettings.MultipleSettings.SheetHeight)
					{
						double dMmHeight = DotToMm(nNewDpm, nNewSheetHeight);
						sLogline = String.Format(GetString("LayoutConversionLog.#3.MultipleSheetHeight"), Math.Round(dMmHeight, 4));
						oLog.Add(sLogline);

						oDesignSettings.MultipleSettings.SheetHeight = nNewSheetHeight;
					}
				}
			}
		}
		#endregion
	}
}
