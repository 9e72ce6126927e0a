/*
 * Bundles a layout file path with its loaded MLFile, the stream it was read from, a flag saying
 * whether that stream may be disposed, and the file's last write time. The time is captured in
 * each constructor and again whenever MLFile is replaced. ArrayOfMLFileInfo compares this time
 * against the disk to decide whether a cached entry is still current.
 */
using System;
using System.IO;
using TELRIVIA.MLV5.Common.File.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    public class MLFileInfo
    {
        private string m_sFilePath;
        private MLFile m_oMLFile;
        private FileStream m_oFileStream;
        private bool m_bAllowDisposeFileStream;
        private DateTime? m_oLastWriteTime;

        public MLFileInfo(string sFilePath, MLFile oMLFile, FileStream oFileStream)
        {
            this.m_sFilePath = sFilePath;
            this.m_oMLFile = oMLFile;
            this.m_oFileStream = oFileStream;
            this.m_bAllowDisposeFileStream = true;
            this.GetLastWriteTime();
        }

        public MLFileInfo(string sFilePath, MLFile oMLFile, FileStream oFileStream, bool bAllowDisposeFileStream)
        {
            this.m_sFilePath = sFilePath;
            this.m_oMLFile = oMLFile;
            this.m_oFileStream = oFileStream;
            this.m_bAllowDisposeFileStream = bAllowDisposeFileStream;
            this.GetLastWriteTime();
        }

        public string FilePath
        {
            get { return this.m_sFilePath; }
        }

        public MLFile MLFile
        {
            get { return this.m_oMLFile; }
            set
            {
                this.m_oMLFile = value;
                // Re-reads the write time, so a record whose file was rewritten and whose MLFile
                // was then reassigned matches the new time on disk.
                this.GetLastWriteTime();
            }
        }

        public FileStream FileStream
        {
            get { return this.m_oFileStream; }
        }

        public bool AllowDisposeFileStream
        {
            get { return this.m_bAllowDisposeFileStream; }
        }

        public DateTime? LastWriteTime
        {
            get { return this.m_oLastWriteTime; }
        }

        /// <summary>
        /// Leaves the previous value in place (null for a new instance) when the path is empty or
        /// the file is missing, and swallows any exception, so a timestamp problem never makes
        /// construction or the MLFile setter fail.
        /// </summary>
        private void GetLastWriteTime()
        {
            try
            {
                if (string.IsNullOrEmpty(this.m_sFilePath))
                {
                    return;
                }

                if (!System.IO.File.Exists(this.m_sFilePath))
                {
                    return;
                }

                this.m_oLastWriteTime = File.Library.TryGetLastWriteTime(this.m_sFilePath);
            }
            catch
            {
            }
        }
    }
}
