namespace TELRIVIA.MLV5
{
    /// <summary>
    /// イベントログユーティリティクラス
    /// </summary>
    public class LibEventLog
    {
        /// <summary>
        /// イベントログへ情報を書き込む
        /// </summary>
        /// <param name="SourceName">Source</param>
        /// <param name="Message">Message</param>
        /// <param name="EntryType">Event Type</param>
        public static void WriteEntry(string SourceName, string Message, System.Diagnostics.EventLogEntryType EntryType)
        {
            // An empty log name goes through to CreateEventSource, where it selects the default
            // Application log.
            WriteEntry(SourceName, string.Empty, Message, EntryType);
        }

        /// <summary>
        /// イベントログへ情報を書き込む
        /// </summary>
        /// <param name="SourceName">Source</param>
        /// <param name="LogName">Log Name</param>
        /// <param name="Message">Message</param>
        /// <param name="EntryType">Event Type</param>
        public static void WriteEntry(string SourceName, string LogName, string Message, System.Diagnostics.EventLogEntryType EntryType)
        {
            try
            {
                //ソースとログ名を作成する
                CreateEventSource(SourceName, LogName);
            }
            catch
            {
                // ソースとログ名は、作る権利がないとできないみたいなので、無理やり出力する。
            }

            //イベントログの書き込み
            System.Diagnostics.EventLog.WriteEntry(SourceName, Message, EntryType);
        }

        /// <summary>
        /// イベントソースを作成する
        /// </summary>
        /// <param name="SourceName">Source</param>
        public static void CreateEventSource(string SourceName)
        {
            // An empty log name registers the source under the Application log.
            CreateEventSource(SourceName, string.Empty);
        }

        /// <summary>
        /// イベントソースを作成する
        /// </summary>
        /// <param name="SourceName">Source</param>
        /// <param name="LogName">Log Name</param>
        public static void CreateEventSource(string SourceName, string LogName)
        {
            //イベントソースが存在しない場合
            if (!System.Diagnostics.EventLog.SourceExists(SourceName))
            {
                //指定のログにイベントソースを作成する
                System.Diagnostics.EventLog.CreateEventSource(SourceName, LogName);
            }
        }
    }
}
