/*
 * Switches the calling thread's culture and UI culture to the library's default cultures, and
 * later restores the cultures it saved. The same instance must be used for the switch and the
 * restore, on the same thread.
 */
using System;
using System.Globalization;
using System.Threading;

namespace TELRIVIA.MLV5.Common.Component
{
	/// <summary>
	/// コンポーネント呼び出し中のカレントスレッドのカルチャを制御するクラスです
	/// </summary>
	class CultureController
	{
		/// <summary>切り替え前のカルチャ</summary>
		private CultureInfo m_oCulture;
		/// <summary>切り替え前のUIカルチャ</summary>
		private CultureInfo m_oUICulture;

		/// <summary>
		/// カレントスレッドのカルチャをMLの既定カルチャに切り替えます
		/// </summary>
		/// <returns>切り替えた場合はtrue</returns>
		public bool ChangeCurrentThreadCultureToMLCulture()
		{
			try
			{
				Thread oThread = Thread.CurrentThread;
				// The old cultures are saved before they are replaced, so the restore can put them
				// back.
				m_oCulture = oThread.CurrentCulture;
				m_oUICulture = oThread.CurrentUICulture;
				oThread.CurrentCulture = LibCulture.GetMLDefaultCulture();
				oThread.CurrentUICulture = LibCulture.GetMLDefaultUICulture();
				return true;
			}
			catch
			{
				// If the switch fails partway, whatever was saved is put back and false is
				// returned.
				RestoreCurrentThreadCulture();
				return false;
			}
		}

		/// <summary>
		/// カレントスレッドのカルチャを切り替え前に戻します
		/// </summary>
		public void RestoreCurrentThreadCulture()
		{
			Thread oThread = Thread.CurrentThread;
			// A culture that was never saved is left as it is. Calling restore before any switch
			// therefore changes nothing.
			if (m_oCulture != null)
			{
				oThread.CurrentCulture = m_oCulture;
			}
			if (m_oUICulture != null)
			{
				oThread.CurrentUICulture = m_oUICulture;
			}
		}
	}
}
