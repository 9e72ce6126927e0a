/*
 * Collects print history records per record number while printing, then turns them into a queue.
 * SeekRecord selects or creates the current record, AddDesginData appends to it, and OnSentPrinter
 * stamps send times on the records created since the previous send. Freeze copies all records into
 * a list in ascending record number and discards the maps. DequeueRecord then hands the records
 * out one by one, and SeekRecord throws once Freeze has run.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Print
{
    public class PrintHistoryHandler
    {
        private int m_nCurrentRecordNumber;
        private PrintHistoryRecord m_oCurrentRecord;
        // シーク時に使用する。key = record number
        private SortedDictionary<int, PrintHistoryRecord> m_oNonFreezedHistories;
        // 送信時に使用する。Printer.Close()するまでのレコード
        // key = record number
        private SortedDictionary<int, PrintHistoryRecord> m_oPrinterPresendHistories;
        // キューに積まれるレコード
        private int m_nFreezedHistoryCurrentIndex;
        private List<PrintHistoryRecord> m_oFreezedHistories;

        public PrintHistoryHandler() {
            this.m_oNonFreezedHistories = new SortedDictionary<int, PrintHistoryRecord>();
            this.m_oPrinterPresendHistories = new SortedDictionary<int, PrintHistoryRecord>();
            this.m_nCurrentRecordNumber = 0;
        }

        public void SeekRecord(int recordNumber) {
            if (this.m_oNonFreezedHistories == null) {
                throw new InvalidOperationException();
            }

            // Repeating the current number does nothing; the null check lets the first call for
            // record 0 still create a record, since the constructor starts at 0 with no current
            // record.
            if (this.m_nCurrentRecordNumber == recordNumber && this.m_oCurrentRecord != null) {
                return;
            }
            this.m_nCurrentRecordNumber = recordNumber;

            if (!this.m_oNonFreezedHistories.TryGetValue(this.m_nCurrentRecordNumber, out this.m_oCurrentRecord)) {
                this.m_oCurrentRecord = new PrintHistoryRecord();
                // コレクションに登録する
                this.m_oNonFreezedHistories.Add(this.m_nCurrentRecordNumber, this.m_oCurrentRecord);
                // The same record object goes into both maps, so times stamped through the presend
                // map also show in the map that Freeze reads.
                this.m_oPrinterPresendHistories.Add(this.m_nCurrentRecordNumber, this.m_oCurrentRecord);
            }
        }

        public void AddDesginData(PrintHistoryDesignData data) {
            // Needs a prior SeekRecord; before that the current record is null.
            this.m_oCurrentRecord.DesignData.Add(data);
        }

        // プリンタへの送信時間を記録する
        public void OnSentPrinter(DateTime printDateTime, DateTime baseDateTime) {
            // Only records first created since the last call get stamped; an existing record
            // sought again is found in the non-frozen map and is not added here again.
            foreach (KeyValuePair<int, PrintHistoryRecord> rec in this.m_oPrinterPresendHistories) {
                PrintHistoryRecord val = rec.Value;
                val.PrintDateTime = printDateTime;
                val.BaseDateTime = baseDateTime;
            }

            // プレビューのためにとっていた送信前レコードを削除
            this.m_oPrinterPresendHistories.Clear();
        }

        public void Freeze() {
            // キューのように使用するためRecordNumber順に積む
            this.m_oFreezedHistories = new List<PrintHistoryRecord>(this.m_oNonFreezedHistories.Values);
            this.m_nFreezedHistoryCurrentIndex = 0;

            // この後使用しないのでデータを破棄する
            this.m_oNonFreezedHistories = null;
            this.m_oPrinterPresendHistories = null;
            this.m_oCurrentRecord = null;
            this.m_nCurrentRecordNumber = -1;
        }

        public PrintHistoryRecord DequeueRecord() {
            // Requires Freeze first; each call advances one place, and a call after the last
            // record throws ArgumentOutOfRangeException from the list indexer.
            PrintHistoryRecord ret = this.m_oFreezedHistories[this.m_nFreezedHistoryCurrentIndex];
            this.m_nFreezedHistoryCurrentIndex++;
            return ret;
        }
    }
}
