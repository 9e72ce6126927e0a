using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 1レコード分の印刷履歴
    /// </summary>
    public class PrintHistoryRecord
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrintHistoryRecord()
        {
            this.DesignData = new List<PrintHistoryDesignData>();
        }

        /// <summary>
        /// デザインオブジェクトごとの印字データ
        /// </summary>
        public List<PrintHistoryDesignData> DesignData { get; private set; }

        /// <summary>
        /// プリンターへ送信した日時
        /// </summary>
        public DateTime PrintDateTime { get; set; }

        /// <summary>
        /// 印刷の基準日時
        /// </summary>
        public DateTime BaseDateTime { get; set; }
    }
}
