/*
 * Returns, as text, the byte count of its single argument in the system default encoding; a null
 * list, any count other than one, or an exception gives false.
 */
using System.Collections.Generic;
using System.Text;

namespace TELRIVIA.MLV5.Functions
{
	public class Len : IMLFunction
	{
		#region IFunction メンバ

		/// <summary>
		/// 引数の文字列のバイト数を返す
		/// </summary>
		/// <param name="oArguments"></param>
		/// <param name="sOutData"></param>
		/// <returns></returns>
		public bool Run(List<string> oArguments, out string sOutData)
		{
			// sOutData stays empty on every failure path.
			sOutData = string.Empty;
			try
			{
				if (oArguments == null)
					return false;
				if (oArguments.Count != 1)
					return false;

				sOutData = System.Text.Encoding.Default.GetByteCount(oArguments[0]).ToString();

				return true;
			}
			catch
			{
			}

			return false;

		}

		#endregion
	}
}
