/*
 * Sends WPF visuals, one page per Output call, either to a named printer queue as one XPS print
 * job or into an XPS file. The constructor that is used fixes the target. Start opens the writer
 * and begins a batch, Output writes pages, and End finishes the batch and closes any file. Cancel
 * marks the job as cancelled, so End skips finishing it. Start must come before Output, which uses
 * the collator that Start creates.
 */
using System;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.IO;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// ドキュメント出力処理
    /// </summary>
    public class OutputDocument
    {
        /// <summary>
        /// A null nCopyCount leaves the ticket as given, possibly null. With a count and no ticket,
        /// a fresh ticket is made just to carry the count; for example, nCopyCount 3 with
        /// oPrintTicket null gives a new ticket with CopyCount 3.
        /// </summary>
        public OutputDocument(string sPrinterName, PrintTicket oPrintTicket, int? nCopyCount, string LayoutFilePath)
        {
            OutputType = EnumOutputType.XpsPrinter;
            OutputPrinterName = sPrinterName;
            PrintTicket = oPrintTicket;
            if (nCopyCount.HasValue)
            {
                // When the caller passes a ticket, this writes into it, so the caller's PrintTicket
                // object gets the new copy count.
                if (PrintTicket == null)
                {
                    PrintTicket = new PrintTicket();
                }
                PrintTicket.CopyCount = nCopyCount;
            }
            OutputLayoutFilePath = LayoutFilePath;
        }

        /// <summary>
        /// No ticket is set on this path, so Start creates the collator without tickets.
        /// </summary>
        public OutputDocument(string XpsFilePath)
        {
            OutputType = EnumOutputType.XpsFile;
            OutputXpsFilePath = XpsFilePath;
        }

        public EnumOutputType OutputType { get; private set; }
        public string OutputPrinterName { get; private set; }
        public string OutputXpsFilePath { get; private set; }
        public string OutputLayoutFilePath { get; private set; }
        private PrintTicket PrintTicket { get; set; }
        private XpsDocument XpsDocumentFile { get; set; }
        private XpsDocumentWriter XpsWriter { get; set; }
        private SerializerWriterCollator WriterCollator { get; set; }

        private bool IsCanceled { get; set; }
        private bool IsWrote { get; set; }

        /// <summary>
        /// 出力開始
        /// </summary>
        public void Start()
        {
            switch (OutputType)
            {
                case EnumOutputType.XpsPrinter:
                    LocalPrintServer oPrintServer = new LocalPrintServer();
                    PrintQueue oPrinter = oPrintServer.GetPrintQueue(OutputPrinterName);
                    // The layout file path becomes the description of the print job on the queue.
                    oPrinter.CurrentJobSettings.Description = OutputLayoutFilePath;
                    XpsWriter = PrintQueue.CreateXpsDocumentWriter(oPrinter); //WPFを使用したXPSドキュメント（印刷ジョブ）を作成
                    break;
                case EnumOutputType.XpsFile:
                    // The package is opened for writing and stays open until End closes it.
                    XpsDocumentFile = new XpsDocument(OutputXpsFilePath, FileAccess.Write);
                    XpsWriter = XpsDocument.CreateXpsDocumentWriter(XpsDocumentFile); //WPFを使用したXPSドキュメント（印刷ジョブ）を作成
                    break;
                default:
                    throw new InvalidOperationException();
            }

            if (PrintTicket != null)
            {
                // The same ticket serves as both the document-sequence ticket and the document
                // ticket.
                WriterCollator = XpsWriter.CreateVisualsCollator(PrintTicket, PrintTicket);
            }
            else
            {
                WriterCollator = XpsWriter.CreateVisualsCollator();
            }
            // Pages written from here on belong to one batch, which End closes with EndBatchWrite.
            WriterCollator.BeginBatchWrite();
        }

        /// <summary>
        /// 出力
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="Async"></param>
        public void Output(Visual Page, Boolean Async)
        {
            // The finally block releases off-screen visuals after every call, even when the write
            // throws.
            try
            {
                switch (OutputType)
                {
                    case EnumOutputType.XpsPrinter:
                        if (!Async)
                        {
                            //①XpsDocumentWriter.SerializerWriterCollator.Write(Visual, PrintTicket) メソッド (Visual, PrintTicket) を使ってページを印刷します。
                            WriterCollator.Write(Page, PrintTicket);
                        }
                        else
                        {
                            //②XpsDocumentWriter.SerializerWriterCollator.WriteAsync メソッド (Visual, PrintTicket) を使ってページを印刷します。
                            WriterCollator.WriteAsync(Page, PrintTicket);
                        }
                        break;
                    case EnumOutputType.XpsFile:
                        if (!Async)
                        {
                            //①XpsDocumentWriter.SerializerWriterCollator.Write(Visual) メソッド (Visual) を使ってページを印刷します。
                            WriterCollator.Write(Page);
                        }
                        else
                        {
                            //②XpsDocumentWriter.SerializerWriterCollator.WriteAsync メソッド (Visual) を使ってページを印刷します。
                            WriterCollator.WriteAsync(Page);
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                // This is set only after the write call has returned; with Async the page may
                // still be in progress.
                IsWrote = true;
            }
            finally
            {
                //印刷のたびにオフスクリーンビジュアルを解放して出力する
                LibSystemResource.ReleaseUIElementOnBackgroundSTA();
            }
        }

        /// <summary>
        /// 出力終了
        /// </summary>
        public void End()
        {
            // The batch is ended only when it was started, was not cancelled, and at least one
            // page reached a write call; with zero pages nothing is ended.
            if (WriterCollator != null && !IsCanceled && IsWrote)
            {
                //バッチ書き込みを終了する
                WriterCollator.EndBatchWrite();
            }
            if (XpsDocumentFile != null)
            {
                XpsDocumentFile.Close();
                // Nulling the field makes a second End call skip Close.
                XpsDocumentFile = null;
            }
        }

        /// <summary>
        /// 出力キャンセル
        /// </summary>
        /// <param name="Async"></param>
        public void Cancel(Boolean Async)
        {
            try
            {
                // Before Start the collator is null, so Cancel only sets the flag.
                if (WriterCollator != null)
                {
                    if (!Async)
                    {
                        //①XpsDocumentWriter.SerializerWriterCollator.Cancel メソッドを呼び出して、印刷ジョブをキャンセルします。
                        WriterCollator.Cancel();
                    }
                    else
                    {
                        //②XpsDocumentWriter.SerializerWriterCollator.CancelAsync メソッドを呼び出して、印刷ジョブを非同期でキャンセルします。
                        WriterCollator.CancelAsync();
                    }
                }
            }
            finally
            {
                // This is set in finally, so even if the cancel call throws, End no longer ends
                // the batch.
                IsCanceled = true;
            }
        }
    }
}
