/*
 * Keeps a list of loaded layout file records and returns one only while its file on disk still has
 * the write time recorded in MLFileInfo.LastWriteTime. Lookup goes through a path comparison
 * helper and yields the first match or null. Validation then checks the stored path, the file's
 * existence and its current write time. The record is dropped from the list whenever any of these
 * checks fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Print
{
    public class ArrayOfMLFileInfo : List<MLFileInfo>
    {
        public MLFileInfo GetMLFileInfo(string sFilePath)
        {
            // Returns null when no entry matches; when several entries match, the earliest added
            // one is returned.
            return this.Where(oInfo => File.Library.EqualsFilePath(oInfo.FilePath, sFilePath)).FirstOrDefault();
        }

        /// <summary>
        /// 指定したファイルパスのファイル情報を取得します。
        /// </summary>
        /// <param name="sFilePath">ファイルパス</param>
        /// <returns>ファイル情報</returns>
        /// <remarks>
        /// 最終更新時間の検査に成功した場合はコレクションから対象の要素を除去します。<br />
        /// 呼び出し元でファイルを編集し、最終更新時間などを更新する必要性があるからです。<br />
        /// そのため、見つかった対象が最終更新時間の検査に成功したも関わらず、<br />
        /// 当該メソッドを呼び出した処理内で例外などでレイアウトファイルの読み込みができない場合、<br />
        /// コレクションから要素が除去されたままとなります。<br />
        /// そのため、レイアウトファイルの読み込みに失敗した場合、対象が取得できなくなります。
        /// </remarks>
        public MLFileInfo GetAndValidateMLFileInfo(string sFilePath)
        {
            // Starts true so that every early return, and any exception thrown inside the try,
            // lets the finally block drop the entry; only the path that reaches the success return
            // clears it and keeps the entry.
            bool bRemove = true;
            MLFileInfo oInfo = null;
            try
            {
                oInfo = this.GetMLFileInfo(sFilePath);
                if (oInfo == null)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(oInfo.FilePath))
                {
                    return null;
                }

                if (!System.IO.File.Exists(oInfo.FilePath))
                {
                    return null;
                }

                DateTime? oWriteTime = File.Library.TryGetLastWriteTime(oInfo.FilePath);
                // Example: a stored time of 10:00 against a file now written at 10:05 fails here,
                // as does a file whose time cannot be read; a null stored time against a readable
                // time also counts as unequal.
                if (!oWriteTime.HasValue || oWriteTime != oInfo.LastWriteTime)
                {
                    return null;
                }

                bRemove = false;
                return oInfo;
            }
            finally
            {
                if (oInfo != null && this.Contains(oInfo))
                {
                    // FileSystemWatcherなどにより不正値が格納されるのを防止する
                    if (bRemove)
                    {
                        this.Remove(oInfo);
                    }
                }
            }
        }
    }
}
