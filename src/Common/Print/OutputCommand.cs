/*
 * Sends printer command bytes either straight to a Windows printer through the spooler API or into
 * a command file, depending on which constructor was used. Callers run Start, then Output as often
 * as needed, then End. Start opens the printer and begins a RAW document, or creates the file; End
 * closes whichever was opened. In printer mode each Output call becomes one spooler page holding
 * the header, body and footer lists in that order. Cancel can push a single cancel byte through
 * the open printer handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;

using WinSpool = TELRIVIA.MLV5.Win32APIs.WinSpool;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷命令出力クラス
    /// </summary>
    public class OutputCommand
    {
        /// <summary>
        /// 出力先
        /// </summary>
        private EnumOutputType m_eOutputType;

        /// <summary>
        /// プリンタ名
        /// </summary>
        private string m_sPrinterName = string.Empty;

        #region プリンタ出力関連

        /// <summary>
        /// 印刷ファイル
        /// </summary>
        private string m_sLayoutFilePath = string.Empty;
        /// <summary>
        /// プリンタハンドル
        /// </summary>
        private IntPtr m_hPrinter = IntPtr.Zero;
        #endregion

        #region 印刷命令ファイル出力関連

        /// <summary>
        /// 印刷命令ファイルパス
        /// </summary>
        private string m_sCommandFilePath = string.Empty;

        /// <summary>
        /// 印刷命令ファイルストリーム
        /// </summary>
        private FileStream m_oFileStream;
        #endregion

        #region ◇ コンストラクタ ◇
        /// <summary>
        /// プリンタ出力の印刷命令出力クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="sPrinterName">プリンタ名</param>
        /// <param name="sLayoutFilePath">印刷ファイルパス</param>
        public OutputCommand(string sPrinterName, string sLayoutFilePath)
        {
            // In printer mode the layout path serves only as the name of the spooled document.
            this.m_eOutputType = EnumOutputType.Printer;
            this.m_sPrinterName = sPrinterName;
            this.m_sLayoutFilePath = sLayoutFilePath;
        }

        /// <summary>
        /// 印刷命令ファイル出力の印刷命令出力クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="sCommandFilePath">印刷命令ファイルパス</param>
        public OutputCommand(string sCommandFilePath)
        {
            this.m_eOutputType = EnumOutputType.CommandFile;
            this.m_sCommandFilePath = sCommandFilePath;
        }

        #endregion

        #region ◇ 公開プロパティ

        /// <summary>
        /// 出力先を取得します。
        /// </summary>
        public EnumOutputType OutputType
        {
            get { return this.m_eOutputType; }
        }

        #endregion

        #region ◇ 公開メソッド
        /// <summary>
        /// 印刷命令出力の開始処理を実行します。
        /// <para>他のメソッドは本メソッドを実行してから呼んで下さい。</para>
        /// </summary>
        public void Start()
        {
            switch (this.m_eOutputType)
            {
                case EnumOutputType.Printer:
                    // Level 1 document info with the RAW data type hands the bytes to the printer
                    // without processing by the driver.
                    WinSpool.DOC_INFO di = new WinSpool.DOC_INFO();
                    di.pDocName = this.m_sLayoutFilePath;
                    di.pDataType = "RAW";

                    // プリンタを開く
                    bool baResult = WinSpool.OpenPrinter(this.m_sPrinterName, out m_hPrinter, System.IntPtr.Zero);
                    // A failed open is reported as a Win32Exception built from the last Win32
                    // error code.
                    if (!baResult)
                    {
                        int nError = Marshal.GetLastWin32Error();
                        throw new Win32Exception(nError);
                    }

                    // 印刷物の生成開始
                    bool bbResult = WinSpool.StartDocPrinter(this.m_hPrinter, 1, di);
                    // If StartDocPrinter fails, the printer is already open; End still closes it
                    // because the handle is non-zero.
                    if (!bbResult)
                    {
                        int nError = Marshal.GetLastWin32Error();
                        throw new Win32Exception(nError);
                    }
                    break;

                case EnumOutputType.CommandFile:
                    // FileMode.Create truncates an existing file, and FileShare.None keeps other
                    // openers out until End closes the stream.
                    this.m_oFileStream = new FileStream(this.m_sCommandFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
                    break;

                default:
                    // Not reached through the two constructors, since each sets either Printer or
                    // CommandFile.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 印刷命令を出力します。
        /// <para>出力の際は先頭、必須、末尾の順番(ラベルサイズ情報では先頭、データ情報では末尾)に出力してください。</para>
        /// </summary>
        /// <param name="HeaderCommandList">先頭印刷命令リスト</param>
        /// <param name="BodyCommandList">印刷命令リスト</param>
        /// <param name="FooterCommandList">末尾印刷命令リスト</param>
        public void Output(IList<byte[]> HeaderCommandList, IList<byte[]> BodyCommandList, IList<byte[]> FooterCommandList)
        {
            // Requires Start first: in file mode the stream stays null until Start creates it, and
            // in printer mode a page needs an open document.
            switch (this.m_eOutputType)
            {
                // Each Output call in printer mode is one spooler page; EndPagePrinter closes that
                // page after the footer is sent.
                case EnumOutputType.Printer:
                    // ページ開始
                    bool baResult = WinSpool.StartPagePrinter(this.m_hPrinter);
                    if (!baResult)
                    {
                        int nError = Marshal.GetLastWin32Error();
                        throw new Win32Exception(nError);
                    }

                    // ヘッダ出力
                    this.SendCommand(HeaderCommandList);

                    // 印刷命令出力
                    this.SendCommand(BodyCommandList);

                    // フッタ出力
                    this.SendCommand(FooterCommandList);

                    // ページ終了
                    WinSpool.EndPagePrinter(this.m_hPrinter);
                    break;

                case EnumOutputType.CommandFile:
                    // Uses the same header, body and footer order as the printer path, written
                    // back to back with no page markers.
                    this.WriteFile(HeaderCommandList);
                    this.WriteFile(BodyCommandList);
                    this.WriteFile(FooterCommandList);
                    break;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 印刷命令の出力をキャンセルします。
        /// </summary>
        public void Cancel()
        {
            // Only the printer path can be cancelled; in file mode, or before Start, the handle is
            // zero and nothing is sent.
            if (this.m_hPrinter != IntPtr.Zero)
            {
                // キャンセル命令(CAN)を送信
                byte[] oCancelCommand = new byte[] { 0x18 };
                // Marshal.SizeOf of a byte is 1, so for this one-element array nSize is 1.
                int nSize = Marshal.SizeOf(oCancelCommand[0]) * oCancelCommand.Length;
                IntPtr pCancelCommand = Marshal.AllocHGlobal(nSize);
                try
                {
                    Marshal.Copy(oCancelCommand, 0, pCancelCommand, oCancelCommand.Length);
                    int nBytesWritten = 0;
                    WinSpool.WritePrinter(this.m_hPrinter, pCancelCommand, nSize, out nBytesWritten);
                }
                finally
                {
                    // The unmanaged buffer is freed even if WritePrinter throws.
                    Marshal.FreeHGlobal(pCancelCommand);
                }
            }
        }

        /// <summary>
        /// 印刷命令出力の終了処理を実行します。
        /// <para>終了後に新たなメソッドを実行する場合は Start() から始めてください。</para>
        /// </summary>
        public void End()
        {
            // EndDocPrinter finishes the spooled document before ClosePrinter releases the handle.
            if (this.m_hPrinter != IntPtr.Zero)
            {
                WinSpool.EndDocPrinter(m_hPrinter);
                WinSpool.ClosePrinter(m_hPrinter);
            }

            if (this.m_oFileStream != null)
            {
                try
                {
                    // Close errors are ignored and the field is cleared either way, so a second
                    // End does nothing more for the file.
                    this.m_oFileStream.Close();
                }
                catch { }
                finally
                {
                    this.m_oFileStream = null;
                }
            }
        }
        #endregion

        #region ◇ 非公開メソッド

        #region プリンタの制御

        /// <summary>
        /// 印刷命令リストを送信します。
        /// </summary>
        /// <param name="oCommandList">印刷命令リスト</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private unsafe void SendCommand(IList<byte[]> oCommandList)
        {
            // Null or empty entries are skipped, so a command list may hold empty slots without
            // producing output.
            foreach (byte[] oData in oCommandList)
            {
                if (oData == null || oData.Length < 1)
                {
                    continue;
                }

                // Pins the array so the garbage collector cannot move it while the spooler reads
                // through the raw pointer.
                fixed (byte* pintArrayPtr = oData)
                {
                    int nBytesToSend = oData.Length;
                    int nBytesSent = 0;
                    // WritePrinter may accept fewer bytes than asked, so the loop resends the
                    // remainder from the new offset; with 100 bytes, a first call reporting 60
                    // written makes the second call start at offset 60 with a count of 40.
                    while (nBytesSent < nBytesToSend)
                    {
                        int nBytesActualSent;

                        IntPtr pMessage = new IntPtr(pintArrayPtr + nBytesSent);
                        bool bResult = WinSpool.WritePrinter(
                            this.m_hPrinter,
                            pMessage,
                            nBytesToSend - nBytesSent,
                            out nBytesActualSent
                            );
                        if (!bResult)
                        {
                            int nError = Marshal.GetLastWin32Error();
                            throw new Win32Exception(nError);
                        }

                        nBytesSent += nBytesActualSent;
                    }
                }
            }
        }
        #endregion

        #region ファイルへの出力

        /// <summary>
        /// 印刷命令リストをファイル出力します。
        /// </summary>
        /// <param name="oCommandList">印刷命令リスト</param>
        private void WriteFile(IList<byte[]> oCommandList)
        {
            // Skips null and empty entries just as SendCommand does; the stream must already have
            // been created by Start.
            foreach (byte[] oData in oCommandList)
            {
                if (oData == null || oData.Length < 1)
                {
                    continue;
                }

                this.m_oFileStream.Write(oData, 0, oData.Length);
            }
        }
        #endregion
        #endregion
    }
}
