/*
 * Writes an exception's text to the event log, using the executing assembly's name as the source,
 * and discards any error that occurs while writing.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace TELRIVIA.MLV5.Common.Component
{
	/// <summary>
	/// コンポーネントのイベントログ出力クラスです
	/// </summary>
	static class EventLog
	{
		/// <summary>
		/// 例外の内容をイベントログ(ソースはアセンブリ名)へ書き込みます。書き込めない場合は何もしません。
		/// </summary>
		/// <param name="oException">例外</param>
		/// <param name="eEntryType">イベントの種類</param>
		public static void TryWriteEntry(Exception oException, EventLogEntryType eEntryType)
		{
			try
			{
				// The whole ToString text, including the stack trace, becomes the entry message.
				LibEventLog.WriteEntry(Assembly.GetExecutingAssembly().GetName().Name, oException.ToString(), eEntryType);
			}
			catch
			{
			}
		}
	}
}
