/*
 * Reads, writes and repairs the application's XML settings files, and adds small helpers for
 * files, folders, paths and XML elements. Loading opens the file so that other handles may still
 * use it, deserializes it into an MLFile, always runs the ForcedRefreshParameters repairs, and
 * then runs the BackwardCompatible chain when the stored FileVersion is older than
 * MLFile.ApplicationFileVersion. Every save method here goes through SaveFile. SaveFile writes a
 * sibling temporary file, reparses it, copies its bytes over the caller's open stream, reparses
 * the result and only then deletes the temporary file. Partial saves load what is already on disk
 * as an XDocument and overwrite only chosen elements with values serialized from the in-memory
 * MLFile, so everything else stays as stored. A nested SerializationBinder rewrites type names
 * that refer to a fixed list of assembly names so that they resolve against the executing
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.InputSetting;
using TELRIVIA.MLV5.Common.Table.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using DisplaySettings = TELRIVIA.MLV5.Common.Input.Data.DisplaySettings;
using WindowsFontSettings = TELRIVIA.MLV5.Common.Design.Data.WindowsFontSettings;

namespace TELRIVIA.MLV5.Common.File
{
    /// <summary>
    /// Every member shown is static or a nested type, so callers use it as a function library and
    /// never create an instance; the private nested Const holds the suffix that SaveFile appends to
    /// build its temporary file path.
    /// </summary>
    public class Library
    {
        /// <summary>定数クラス</summary>
        private class Const
        {
            /// <summary>テンポラリ拡張子</summary>
            public const string TempExt = "$$";
        }


        /// <summary>MLフォーマットファイルをオープンする</summary>
        /// <param name="sFilePath"> 対象のファイルパス </param>
        /// <param name="eOpenMode"> オープンモード </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static FileStream OpenMLFile(string sFilePath, EnumOpenMode eOpenMode, out string sError)
        {
            // The message is cleared first, so a successful open always hands back an empty sError
            // and callers can test the returned stream alone.
            sError = string.Empty;

            FileStream oFileStream = null;
            try
            {
                // Edit opens for writing and keeps others from writing; any other mode opens
                // read-only and tolerates writers, so an editor and any number of viewers can hold
                // the same file at once.
                if (eOpenMode == EnumOpenMode.Edit)
                {
                    // FileShare.Read lets other handles read while this one edits, but refuses a
                    // second writer; FileMode.OpenOrCreate makes an empty file when none exists,
                    // which is why LoadMLFile(string) checks existence first.
                    oFileStream = new FileStream(sFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                }
                else
                {
                    // Read access with FileShare.ReadWrite lets this handle coexist with a handle
                    // already opened in Edit mode elsewhere.
                    oFileStream = new FileStream(sFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                }
                // The caller owns the returned stream and must release it with CloseMLFile; the
                // Edit lock lasts until then.
                return oFileStream;
            }
            catch(Exception e)
            {
                // Failures come back as a null stream plus the exception message, so callers test
                // for null instead of catching.
                sError = e.Message;
                if(oFileStream != null)
                {
                    CloseMLFile(oFileStream);
                }              
                return null;
            }           
        }

        /// <summary>MLフォーマットファイルをオープンする</summary>
        /// <param name="sFilePath"> 対象のファイルパス </param>
        /// <param name="eOpenMode"> オープンモード </param>
        /// <param name="bIsSkipHandle"> 例外発生時のハンドリングを切るフラグ的な </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static FileStream OpenMLFile(string sFilePath, EnumOpenMode eOpenMode, bool bIsSkipHandle, out string sError)
        {
            // Same opening rules as the overload above; the extra flag only decides whether a
            // failure is reported through sError or rethrown.
            sError = string.Empty;

            FileStream oFileStream = null;
            try
            {
                if (eOpenMode == EnumOpenMode.Edit)
                {
                    oFileStream = new FileStream(sFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                }
                else
                {
                    oFileStream = new FileStream(sFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                }
                return oFileStream;
            }
            catch (Exception e)
            {
                if (oFileStream != null)
                {
                    CloseMLFile(oFileStream);
                }
                // With bIsSkipHandle false the caller gets null and the message; with true the out
                // value stays empty and the exception reaches the caller.
                if (!bIsSkipHandle)
                {
                    sError = e.Message;
                }
                else
                {
                    // A bare throw keeps the original exception type and stack, so a caller can
                    // tell a sharing violation from a missing folder or a denied access.
                    throw;
                }
                return null;
            }
        }

        /// <summary>MLフォーマットファイルを読みこむ</summary>
        /// <param name="oFileStream"> 対象のファイルストリーム </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static MLFile LoadMLFile(FileStream oFileStream, out string sError)
        {
            // sError stays empty on success, including the case where the deserializer yields
            // null.
            sError = string.Empty;
            try
            {
                // Deserialization starts at the stream's current position, so a caller that has
                // already read from the stream must rewind it first.
                XmlCorrectingDeserializer xmlSerializer = new XmlCorrectingDeserializer(typeof(MLFile));

                MLFile oMLFile = (MLFile)xmlSerializer.Deserialize(oFileStream);

                if (oMLFile != null)
                {
                    // These repairs run on every successful load, before and independent of the
                    // version comparison, so even a file of the current version is normalized.
                    ForcedRefreshParameters.Execute(ref oMLFile);

                    // The branches are exclusive: a file newer than the application goes to
                    // ForwardCompatible, an older one to BackwardCompatible, and an equal version
                    // to neither.
                    if (MLFile.ApplicationFileVersion < oMLFile.FileVersion)
                    {
                        ForwardCompatible.Execute(ref oMLFile);
                    }
                    else if (MLFile.ApplicationFileVersion > oMLFile.FileVersion)
                    {
                        // For example a file stored with FileVersion 22 and loaded by a newer
                        // application passes the thresholds below 23, 24 and 25, so Compatible22,
                        // Compatible23 and Compatible24 run in that order.
                        BackwardCompatible.Execute(ref oMLFile);
                    }
                }
                return oMLFile;
            }
            catch(Exception e)
            {
                // Any failure in deserializing or in the repair steps is flattened into the
                // message and a null result.
                sError = e.Message;
                return null;
            }
        }

        /// <summary>MLフォーマットファイルを読みこむ</summary>
        /// <param name="sFilePath"> 対象のファイルパス </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static MLFile LoadMLFile(string sFilePath, out string sError)
        {
            // Opens, reads and closes in one call; the returned MLFile keeps no link to the file.
            sError = string.Empty;

            FileStream oFileStream = null;
            try
            {
                // The explicit check matters because OpenMLFile uses FileMode.OpenOrCreate and
                // would otherwise create an empty file and then fail to parse it.
                if (!System.IO.File.Exists(sFilePath))
                {
                    // The temporary exception only supplies the framework's default message text;
                    // the thrown one adds the path and is caught just below, so sError receives
                    // that message.
                    Exception e = new FileNotFoundException();
                    throw new FileNotFoundException(e.Message, sFilePath);
                }               

                // Refer mode is used so loading does not block another handle that has the file
                // open for editing; on failure OpenMLFile has already filled sError.
                oFileStream = OpenMLFile(sFilePath, EnumOpenMode.Refer, out sError);
                if (oFileStream == null)
                {
                    return null;
                }

                // sError from the stream overload is passed straight through when parsing fails.
                MLFile oMLFile = LoadMLFile(oFileStream, out sError);
                if (oMLFile == null)
                {
                    return null;
                }
               
                return oMLFile;
            }
            catch (Exception e)
            {
                sError = e.Message;
                return null;
            }
            finally
            {
                // Runs on every path, including early returns and exceptions, so no handle is left
                // open after loading.
                if (oFileStream != null)
                {
                    CloseMLFile(oFileStream);
                    oFileStream = null;
                }
            }
        }

        /// <summary>MLフォーマットファイルの保存を行う</summary>
        /// <param name="sFilePath"> 保存対象のファイルパス </param>
        /// <param name="oMLFile"> 保存対象のMLFileクラスのインスタンス  </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static bool SaveMLFile(string sFilePath, MLFile oMLFile, out string sError)
        {
            FileStream oFileStream = null;

            try
            {
                // The Edit handle keeps other writers out for the whole save and is released in
                // the finally block below.
                oFileStream = OpenMLFile(sFilePath, EnumOpenMode.Edit, out sError);
                if (oFileStream == null)
                {
                    return false;
                }

                // SaveFile already reports its failure through sError, so only the boolean is
                // added here.
                EnumSaveResult eResult = SaveFile(oFileStream, oMLFile, out sError);
                if (eResult != EnumSaveResult.OK)
                {
                    return false;
                }

                // The change flags are cleared only after a successful write, so a failed save
                // leaves the in-memory changes still marked.
                ClearInputTableSettingsUpdatedFlags(oMLFile);

                return true;
            }
            finally
            {
                // Closing here releases the Edit lock whether the save succeeded, failed or threw.
                if (oFileStream != null)
                {
                    CloseMLFile(oFileStream);
                }
            }
        }

        /// <summary>MLフォーマットファイルの保存を行う</summary>
        /// <param name="oFileStream"> 保存対象のファイルストリーム </param>
        /// <param name="oMLFile"> 保存対象のMLFileクラスのインスタンス  </param>
        /// <param name="sError"> エラーメッセージ </param>
        /// <returns>保存結果</returns>
        public static EnumSaveResult SaveMLFile(FileStream oFileStream, MLFile oMLFile, out string sError)
        {
            // This overload leaves the stream open and owned by the caller, so a file held in Edit
            // mode can be saved repeatedly without losing its lock.
            EnumSaveResult eSaveResult = SaveFile(oFileStream, oMLFile, out sError);
            if (eSaveResult != EnumSaveResult.OK)
            {
                return eSaveResult;
            }

            // Flags are cleared only when the result is OK; any other result is returned without
            // touching them.
            ClearInputTableSettingsUpdatedFlags(oMLFile);

            return eSaveResult;
        }

        /// <summary>MLフォーマットファイルの部分保存を行う</summary>
        /// <param name="oFileStream"> 保存対象のファイルストリーム </param>
        /// <param name="oMLFile"> 保存対象のMLFileクラスのインスタンス  </param>
        /// <param name="sError"> エラーメッセージ </param>
        /// <returns>保存結果</returns>
        public static EnumSaveResult SaveMLFilePartially(FileStream oFileStream, MLFile oMLFile, out string sError)
        {
            // The stream may sit at any position, for example at the end after a previous save, so
            // it is rewound before the current disk contents are read.
            oFileStream.Seek(0, SeekOrigin.Begin);
            // Parse errors here and in SetMLFileData are not caught in this method and reach the
            // caller as exceptions rather than as a save result.
            XDocument oNowDoc = XDocument.Load(oFileStream);

            // The directory is taken from the stream's own file name, so print paths are made
            // relative to wherever this file actually lives.
            string sDirectoryPath = Path.GetDirectoryName(oFileStream.Name);
            // Must run before SetMLFileData serializes the object, otherwise the merged XML would
            // carry the old path settings.
            oMLFile.UpdatePathSettingOnPrint(sDirectoryPath);

            // Copies only the sections chosen by file type from the in-memory object into the
            // loaded document; all other elements stay as they are on disk.
            SetMLFileData(oNowDoc, oMLFile);

            // Passing the XDocument makes SaveFile validate by reparsing plain XML rather than by
            // deserializing into MLFile.
            EnumSaveResult eSaveResult = SaveFile(oFileStream, oNowDoc, out sError);
            if (eSaveResult != EnumSaveResult.OK)
            {
                return eSaveResult;
            }

            // As in the other save overloads, flags are reset only after the file has been written
            // and checked.
            ClearInputTableSettingsUpdatedFlags(oMLFile);

            return eSaveResult;
        }

        /// <summary>MLフォーマットファイルの保存を行う</summary>
        /// <param name="oFileStream"> 保存対象のファイルストリーム </param>
        /// <param name="oSaveData"> 保存対象のデータ(XDocument or MLFile) </param>
        /// <param name="sError"> エラーメッセージ </param>
        public static EnumSaveResult SaveFile(FileStream oFileStream, object oSaveData, out string sError)
        {
            // The result is advanced stage by stage, so a caught exception reports where it
            // failed: SaveError while writing the temporary file, OpenError while reopening and
            // checking it, CopyError while copying or checking the target.
            EnumSaveResult eResult = EnumSaveResult.SaveError;
            sError = string.Empty;

            string sFilePath = string.Empty;
            string sTempFilePath = string.Empty;

            try
            {
                // The target path comes from the open stream, so the temporary file always sits
                // next to the file being saved.
                sFilePath = oFileStream.Name;
                // For a target named layout.xml the temporary file is layout.xml followed by the
                // two-character suffix from Const.
                sTempFilePath = CreateTempFilePath(sFilePath);

                //--- 重要; ファイル保存の順序が以下のように決まっている処理であるので、順番を入れ替えないで下さい。
                //---       ① 作業用のファイルを作成し、データを書き出した。そして正常に書けているかをチェック
                //---       ② 正常に書けたファイルを開く
                //---       ③ オリジナルファイルの内容を消去し、作成したファイルからデータをコピーする
                //---       ④ 作成したファイルを削除する
                SaveToTemporary(sTempFilePath, oSaveData);
                // From here a failure means the temporary file was written but could not be
                // reopened or did not parse back.
                eResult = EnumSaveResult.OpenError;
                using (FileStream oTempFileStream = LoadTemporary(sTempFilePath, oSaveData))
                {
                    // From here a failure happens while the target is truncated, overwritten or
                    // reparsed.
                    eResult = EnumSaveResult.CopyError;
                    CopyStreamData(oFileStream, oTempFileStream, oSaveData);
                }
                // Reached only when the copy and the reparse of the target both succeeded.
                eResult = EnumSaveResult.OK;
                return eResult;
            }
            catch (Exception e)
            {
                if (eResult == EnumSaveResult.OK)
                {
                    //ファイルコピー以外で失敗した場合は、コピー時のエラーをセットする
                    eResult = EnumSaveResult.CopyError;
                }
                // The message of whichever stage threw is returned with the stage result; no
                // exception leaves this method.
                sError = e.Message;
                return eResult;
            }
            finally
            {
                // The temporary file is deleted only after success; after any failure it stays
                // beside the target, so a complete copy of the new data remains when the target
                // was already truncated.
                if (eResult == EnumSaveResult.OK)
                {
                    //保存が出来た場合のみ作成した一時ファイルを削除
                    string sDeleteError = string.Empty;
                    // Deletion errors are ignored, so a successful save is still reported as OK
                    // even if the temporary file could not be removed.
                    DeleteFile(sTempFilePath, out sDeleteError);
                }
            }
        }

        /// <summary>MLフォーマットファイルをクローズする</summary>
        /// <param name="oFileStream"> 対象のファイルストリーム </param>
        public static void CloseMLFile(FileStream oFileStream)
        {
            // Both closing and disposing are attempted; an exception from Close, such as one
            // raised while flushing buffered data, is swallowed.
            try
            {
                oFileStream.Close();
            }
            catch (Exception) { }
            finally
            {
                // A null stream makes Close throw, which is swallowed above, and Dispose is
                // skipped, so passing null is harmless.
                if (oFileStream != null)
                {
                    oFileStream.Dispose();
                }
            }
        }

        /// <summary>ファイル削除処理(Windowsのエラーダイヤログを表示させないバージョン)</summary>
        /// <param name="sFilePath"> 削除対象のファイルパス</param>
        public static bool DeleteFile(string sFilePath)
        {
            // Convenience overload that discards the error message and keeps only success or
            // failure.
            string sDummy = "";

            bool bResult = DeleteFile(sFilePath, out sDummy);

            return bResult;
        }

        /// <summary>ファイル削除処理</summary>
        /// <param name="sFilePath"> 削除対象のファイルパス</param>
        /// <param name="sError"> エラーメッセージ </param>
        public static bool DeleteFile(string sFilePath, out string sError)
        {
            sError = string.Empty;

            try
            {
                // A path that does not exist counts as already deleted and returns true.
                if (System.IO.File.Exists(sFilePath))
                {
                    System.IO.File.Delete(sFilePath);
                }

                // Only an exception from the delete, such as a locked or read-only file, produces
                // false.
                return true;
            }
            catch (Exception e)
            {
                sError = e.Message;
            }

            return false;
        }

        /// <summary>フォルダ削除処理(Windowsのエラーダイヤログを表示させないバージョン)</summary>
        /// <param name="sFolder"> 削除対象の作業フォルダのパス</param>
        public static bool DeleteFolder(string sFolder)
        {
            // Convenience overload that discards the error message.
            string sDummy = "";

            bool bResult = DeleteFolder(sFolder, out sDummy);

            return bResult;
        }

        /// <summary>フォルダ削除処理</summary>
        /// <param name="sFolder"> 削除対象の作業フォルダのパス</param>
        /// <param name="sError"> エラーメッセージ </param>
        public static bool DeleteFolder(string sFolder, out string sError)
        {
            sError = string.Empty;

            try
            {
                if (Directory.Exists(sFolder))
                {
                    // The true flag deletes the folder together with every file and subfolder
                    // inside it.
                    Directory.Delete(sFolder, true);
                }

                // A folder that does not exist is reported as success, matching DeleteFile.
                return true;
            }
            catch (Exception e)
            {
                sError = e.Message;
            }

            return false;
        }

        /// <summary>ディレクトリ作成処理(Windowsのエラーダイヤログを表示させないバージョン)</summary>
        /// <param name="sFolder">作業フォルダのパス</param>
        public static bool CreateFolder(string sFolder)
        {
            // Convenience overload that discards the error message.
            string sDummy = "";

            bool bResult = CreateFolder(sFolder, out sDummy);

            return bResult;
        }

        /// <summary>ディレクトリ作成処理</summary>
        /// <param name="sFolder">作業フォルダのパス</param>
        /// <param name="sError">エラーメッセージ</param>
        public static bool CreateFolder(string sFolder, out string sError)
        {
            sError = string.Empty;

            try
            {
                //--- フォルダ作成を行う
                DirectoryInfo outpuFolder = new DirectoryInfo(sFolder);
                // DirectoryInfo.Create also creates missing parent folders and does nothing when
                // the folder already exists, so an existing folder returns true.
                outpuFolder.Create();

                return true;
            }
            catch(Exception e)
            {
                sError = e.Message;
            }
            return false;            
        }

        /// <summary>テンポラリフォルダパスを取得</summary>
        /// <param name="sBaseFolder"> ベースフォルダ </param>
        /// <param name="sTempFolder"> テンポラリフォルダ( out ) </param>
        public static bool CreateTempFolder(string sBaseFolder, out string sTempFolder)
        {
            // sTempFolder is filled before creation is attempted, so on a false result it still
            // holds the path that could not be created.
            sTempFolder = string.Empty;

            string sTempFileName;
            do
            {
                // GetRandomFileName gives an eight-plus-three character name; the loop retries
                // until the combined path is not an existing folder.
                sTempFileName = Path.GetRandomFileName();
                sTempFolder = Path.Combine(sBaseFolder, sTempFileName);

            } while (Directory.Exists(sTempFolder));
            // Only existence as a folder is checked before creating, unlike GetNewTempFolder,
            // which also rejects an existing file of that name.
            return CreateFolder(sTempFolder);
        }

        /// <summary>未使用のテンポラリフォルダパスを取得する</summary>
        public static string GetNewTempFolder()
        {
            string sFolder;
            do
            {
                // Each try combines the user's temp path with a fresh random name; nothing is
                // created, so the caller must create the folder itself.
                sFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            } while (System.IO.File.Exists(sFolder) || Directory.Exists(sFolder));
            // The path is unused only at the moment of the check; another process could take it
            // before the caller creates it.
            return sFolder;
        }

        /// <summary>　新規ファイル名を取得(固定長)</summary>
        /// <param name="sFolder"></param>
        public static string GetNewTempFileName(string sFolder)
        {
            string sFileName;
            do
            {
                // Rejects names already used by a file or a folder, so the returned path is free
                // to be created as either.
                sFileName = Path.Combine(sFolder, Path.GetRandomFileName());
            } while (System.IO.File.Exists(sFileName) || Directory.Exists(sFileName));
            // Random names are always eight characters, a dot and three characters, which gives
            // the fixed length named in the summary.
            return sFileName;
        }

        /// <summary>読み取り専用チェック</summary>
        /// <param name="sFilePath"> 対象ファイルパス </param>
        public static bool CheckReadOnly(string sFilePath)
        {
            // A missing file is not read-only, so it returns false rather than throwing.
            if (System.IO.File.Exists(sFilePath))
            {
                FileAttributes fileAttributes = System.IO.File.GetAttributes(sFilePath);
                // Masking isolates the ReadOnly bit, so files that also carry Hidden, Archive or
                // other attributes are judged only on that bit.
                return (fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            }
            else
            {
                return false;
            }
        }

        /// <summary>文字列型へ変換</summary>
        /// <param name="oDateTime"> 対象となる日時情報 </param>
        public static string GetMLDateTimeString(DateTime oDateTime)
        {
            // Both parts use the current culture's short date and long time patterns, so the same
            // instant yields different text on machines with different regional settings.
            return string.Format("{0} {1}", oDateTime.ToShortDateString(), oDateTime.ToLongTimeString());
        }

        /// <summary>setting.mlsのフォルダが移動した際にパス情報を入れ替える。</summary>
        /// <param name="ePathType"> 守られなければならないパスタイプ </param>
        /// <param name="sSettingPath"> 設定パス </param>
        /// <param name="sPreviousFolder"> 変更前フォルダPath </param>
        /// <param name="sAfterFolder"> 変更後フォルダPath </param>
        /// <returns> 結果 </returns>
        public static string ExchangePath(EnumPathType ePathType, string sSettingPath, string sPreviousFolder, string sAfterFolder)
        {
            //絶対パスで登録されていた場合の対応;設定により、守られうるパスを計算する
            try
            {
                // Null or empty setting paths are returned untouched, since there is nothing to
                // move.
                if (string.IsNullOrEmpty(sSettingPath))
                {
                    return sSettingPath;
                }

                // Four cases follow: rooted and Relative, rooted and otherwise, relative and
                // Relative, relative and otherwise.
                if (Path.IsPathRooted(sSettingPath))
                {
                    //setting.mlsのフォルダが移動した際にパス情報を入れ替える。
                    //絶対パスの場合、移動先との相対パスを取得する
                    if (ePathType == EnumPathType.Relative)
                    {
                        // A rooted path that must stay relative is re-expressed relative to the
                        // new folder.
                        return LibString.GetRelativePathFromBaseFolder(sAfterFolder, sSettingPath);
                    }
                    else
                    {
                        //絶対パスの場合は移動してもどうにもならないので処理終了
                        return sSettingPath;
                    }
                }
                //相対パスの場合、絶対パスに直す
                string sPath = LibString.GetRootedPathFromBaseFolder(sPreviousFolder, sSettingPath);

                // A relative path is first resolved against the folder it was relative to, then
                // re-expressed against the new folder according to ePathType.
                if (ePathType == EnumPathType.Relative)
                {
                    //以前のフォルダパス基準で絶対パスへ直し
                    //絶対パスへ直したものを利用して
                    //移動先フォルダパス基準で相対パスへ直しして結果とする
                    return LibString.GetRelativePathFromBaseFolder(sAfterFolder, sPath);
                }
                else
                {
                    //以前のフォルダパス基準で絶対パスへ直し
                    //絶対パスへ直したものを利用して
                    //移動先フォルダパス基準で絶対パスへ直して結果とする
                    return LibString.GetRootedPathFromBasePath(sAfterFolder, sPath);
                }
            }
            catch (Exception)
            {
            }
            // Reached only when a helper threw; the original setting is returned so a bad path
            // never replaces a stored one.
            return sSettingPath;
        }

        /// <summary>XElementを取得する</summary>
        /// <param name="oElement"> 検索対象の親要素 </param>
        /// <param name="sLocalName"> 検索要素名 </param>
        /// <returns> 検索結果(結果がない場合には例外が発生します) </returns>
        public static XElement GetElement(XElement oElement, string sLocalName)
        {
            // Matching on LocalName ignores XML namespaces; Single throws when there is no match
            // and also when there is more than one.
            return oElement.Elements().Where(oItem => oItem.Name.LocalName.Equals(sLocalName)).Single();
        }

        /// <summary>要素の個数を取得する</summary>
        /// <param name="oElement"> 検索対象の親要素 </param>
        /// <param name="sLocalName"> 検索する要素名 </param>
        /// <returns> 検索結果 </returns>
        public static int CountElement(XElement oElement, string sLocalName)
        {
            // Counts direct children only, by LocalName; zero means the element is absent, as
            // UpdatePreviewSettings relies on.
            return oElement.Elements().Where(oItem => oItem.Name.LocalName.Equals(sLocalName)).Count();
        }

        /// <summary>XElementを取得する</summary>
        /// <param name="oElement"> 検索対象の親要素 </param>
        /// <param name="sLocalName"> 検索要素名 </param>
        /// <returns> 検索結果(結果がない場合には例外が発生します) </returns>
        public static IEnumerable<XElement> GetElements(XElement oElement, string sLocalName)
        {
            // Returns a lazily evaluated sequence of direct children; when nothing matches the
            // sequence is simply empty.
            return oElement.Elements().Where(oItem => oItem.Name.LocalName.Equals(sLocalName));
        }

        /// <summary>XElementを置き換える</summary>
        /// <param name="oSource"> 置き換え元の要素 </param>
        /// <param name="oTarget"> 置き換え先の親要素 </param>
        /// <param name="sLocalName"> 検索要素名 </param>
        public static void ReplaceElement(XElement oSource, XElement oTarget, string sLocalName)
        {
            // Both lookups use GetElement, so the named child must occur exactly once in the
            // source and once in the target or an exception is thrown.
            XElement oSourceElement = GetElement(oSource, sLocalName);
            XElement oTargetElement = GetElement(oTarget, sLocalName);

            // The target child is swapped in place, so its position among its siblings stays the
            // same in the saved document.
            oTargetElement.ReplaceWith(oSourceElement);
        }

        /// <summary>ファイルの最終更新日時を取得する</summary>
        /// <param name="sFilePath"> 対象ファイルパス </param>
        public static DateTime? TryGetLastWriteTime(string sFilePath)
        {
            try
            {
                // A missing file does not make GetLastWriteTime throw, so null comes back only for
                // errors raised by the call itself, such as an invalid path.
                return System.IO.File.GetLastWriteTime(sFilePath);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>パスが同じかどうか？</summary>
        /// <param name="sFilePath1"> パス１ </param>
        /// <param name="sFilePath2"> パス２ </param>
        /// <remarks>確実にパスであるとわかっているもの同士でしか利用不可</remarks>
        public static bool EqualsFilePath(string sFilePath1, string sFilePath2)
        {
            // Null and empty are treated alike, so a null path equals an empty path.
            if (string.IsNullOrEmpty(sFilePath1) && string.IsNullOrEmpty(sFilePath2)) return true;   //両方空なら同じ扱いにする
            if (string.IsNullOrEmpty(sFilePath1) && !string.IsNullOrEmpty(sFilePath2)) return false; //片方にだけ空の時は同じではない
            if (!string.IsNullOrEmpty(sFilePath1) && string.IsNullOrEmpty(sFilePath2)) return false; //片方にだけ空の時は同じではない

            // The comparison is case-insensitive but not normalized: C:\a.txt equals c:\A.TXT,
            // while C:\dir\..\a.txt does not equal C:\a.txt.
            if (sFilePath1.ToUpper() == sFilePath2.ToUpper())
                return true;
            return false;
        }

        /// <summary>指定のパスと同じものが含まれるか？</summary>
        /// <param name="sFiles"> ファイル群 </param>
        /// <param name="sFilePath"> ファイルパス </param>
        public static bool ContainsFilePath(Collection<string> sFiles, string sFilePath)
        {
            // Uses the same case-insensitive rule as EqualsFilePath, so an empty entry in the list
            // matches an empty search path.
            return sFiles.Where(sFile => EqualsFilePath(sFile, sFilePath)).Count() > 0;
        }

        /// <summary>項目の横幅を設定する</summary>
        /// <param name="oNowDoc"> 現在のXmlDoc </param>
        /// <param name="oMLFile"> MLFileのインスタンス </param>
        public static void SetInputRowWidth(XDocument oNowDoc, MLFile oMLFile)
        {
            // The InputSettings, InputObjects and each ObjectID must exist exactly once or
            // GetElement throws and the partial save fails.
            XElement oInputSettings = GetElement(oNowDoc.Root, "InputSettings");
            // The Input elements are materialized into a list before their children are edited.
            List<XElement> oInputs = GetElements(GetElement(oInputSettings, "InputObjects"), "Input").ToList();
            foreach (var oInput in oInputs)
            {
                XElement oObjectID = GetElement(oInput, "ObjectID");
                string sObjectID = oObjectID.Value;
                // Each element on disk is paired with the in-memory object of the same ObjectID,
                // not by position.
                Input.Data.Input oSourceInput = oMLFile.InputSettings.InputObjects.GetObject(sObjectID) as Input.Data.Input;

                // Objects missing from memory and inputs that are not rows keep the widths stored
                // on disk.
                if (oSourceInput == null || !oSourceInput.IsRow) continue;

                //--- 行の場合は設定を反映
                XElement oInputWidth = GetElement(oInput, "InputWidth");
                // Only these two width values are copied; every other child of the Input element
                // stays as loaded.
                oInputWidth.SetValue(oSourceInput.InputWidth);
                XElement oEditDisplayWidth = GetElement(oInput, "EditDisplayWidth");
                oEditDisplayWidth.SetValue(oSourceInput.EditDisplayWidth);
            }
        }

        /// <summary>項目のInputZoomRatioを設定する</summary>
        /// <param name="oNowDoc"> 現在のXmlDoc </param>
        /// <param name="oMLFile"> MLFileのインスタンス </param>
        public static void SetInputZoomRatio(XDocument oNowDoc, MLFile oMLFile)
        {
            // Requires exactly one DisplaySettings with exactly one Zoom child under
            // InputSettings.
            XElement oInputSettings = GetElement(oNowDoc.Root, "InputSettings");
            XElement oZoomRatio = GetElement(GetElement(oInputSettings, "DisplaySettings"), "Zoom");
            DisplaySettings oDisplaySettings = oMLFile.InputSettings.DisplaySettings;
            // When the in-memory display settings are null the stored Zoom value is left as it is.
            if (oDisplaySettings != null)
            {
                oZoomRatio.SetValue(oDisplaySettings.Zoom);
            }
        }

        /// <summary>シーケンスのセーブ値を書き込む</summary>
        public static void SetSequenceSaveValue(XDocument oNowDoc, MLFile oMLFile)
        {
            // Variable elements on disk and in memory are paired by index, so both lists must be
            // in the same order.
            List<XElement> VariableItems = GetElements(GetElement(oNowDoc.Root, "Variables"), "VariableItem").ToList<XElement>();
            // A count mismatch means the index pairing would be wrong, so the whole save stops
            // with an exception instead of writing values to the wrong variables.
            if (VariableItems.Count != oMLFile.Variables.Count)
                throw new InvalidOperationException();

            for (int i = 0; i < oMLFile.Variables.Count; i++)
            {
                VariableItem oVariable = oMLFile.Variables[i];
                // Variables without a save value keep whatever the file already holds.
                if (oVariable.HasSaveValue)
                {
                    XElement oSequenceSettings = GetElement(VariableItems[i], "SequenceSettings");
                    //SaveValueを更新
                    XElement oSaveValue = GetElement(oSequenceSettings, "SaveValue");
                    // SaveValue is required to exist in the file; GetElement throws if it is
                    // missing.
                    oSaveValue.SetValue(oVariable.SequenceSettings.SaveValue);

                    //SaveValueDateString、SaveValueLastCharIndexesStringは要素がない場合もあるので、
                    //SetElementValueで追加または更新する
                    oSequenceSettings.SetElementValue(oSequenceSettings.Name.Namespace + "SaveValueDateString", oVariable.SequenceSettings.SaveValueDateString);
                    // Both calls use the parent's namespace so the added element matches its
                    // siblings; a null value would make SetElementValue remove the element instead
                    // of writing it.
                    oSequenceSettings.SetElementValue(oSequenceSettings.Name.Namespace + "SaveValueLastCharIndexesString", oVariable.SequenceSettings.SaveValueLastCharIndexesString);

                    // Judge save values are written only for variables that report them, following
                    // the nested path down to the JudgeValue list.
                    if (oVariable.HasJudgeValue)
                    {
                        XElement oSequenceDetailSettings = GetElement(oSequenceSettings, "SequenceDetailSettings");
                        XElement oJudgeValueSettings = GetElement(oSequenceDetailSettings, "JudgeValueSettings");
                        List<XElement> oJudgeValues = GetElements(GetElement(oJudgeValueSettings, "JudgeValues"), "JudgeValue").ToList<XElement>();
                        SetJudgeSaveValue(oJudgeValues, oVariable.SequenceSettings.SequenceDetailSettings.JudgeValueSettings.JudgeValues);
                    }
                }
            }
        }

        /// <summary>判定のセーブ値を書き込む</summary>
        public static void SetJudgeSaveValue(List<XElement> oElements, ArrayOfJudgeValue oJudgeValues)
        {
            // As with variables, judge values are paired by index, so a differing count aborts
            // with an exception.
            if (oElements.Count != oJudgeValues.Count)
                throw new InvalidOperationException();
            // Each JudgeValue element must contain exactly one SaveValue child.
            for (int i = 0; i < oJudgeValues.Count; i++)
            {
                XElement oSaveValue = GetElement(oElements[i], "SaveValue");
                oSaveValue.SetValue(oJudgeValues[i].SaveValue);
            }
        }

        /// <summary>ファイルストリームに、シーケンスのみXMLを書き込む(MLMac用)</summary>
        /// <param name="oFileStream"> 保存対象のファイルストリーム </param>
        /// <param name="oMLFile"> 保存対象のMLFileクラスのインスタンス  </param>
        /// <param name="sError"> エラーメッセージ </param>
        /// <returns> 成功 / 失敗 </returns>
        public static bool SaveSequence(FileStream oFileStream, MLFile oMLFile, out string sError)
        {
            // Updates only the sequence save values in the file already on disk and leaves every
            // other setting as stored.
            sError = string.Empty;
            XDocument oNowDoc = null;
            try
            {
                // Rewinds so the whole current file is read regardless of where the stream was
                // left.
                oFileStream.Seek(0, SeekOrigin.Begin);
                oNowDoc = XDocument.Load(oFileStream);
                // A count mismatch or a missing element throws here and is reported as false with
                // the message.
                SetSequenceSaveValue(oNowDoc, oMLFile);
            }
            catch (Exception e)
            {
                sError = e.Message;
                return false;
            }

            // The patched document goes through the same temporary-file save as every other save.
            EnumSaveResult eResult = SaveFile(oFileStream, oNowDoc, out sError);
            if (eResult != EnumSaveResult.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>デフォルトプリンタをファイルストリームに上書きする(SettingsConnecterのPreInitializeからのみ利用)</summary>
        /// <param name="oFileStream"> 保存対象のファイルストリーム </param>
        /// <param name="oMLFile"> 保存対象のMLFileクラスのインスタンス  </param>
        /// <param name="sError"> エラーメッセージ </param>
        /// <returns> 成功 / 失敗 </returns>
        public static bool SaveDefaultPrinter(FileStream oFileStream, MLFile oMLFile, out string sError)
        {
            // Rewrites only the DefaultPrinter element of the file on disk.
            sError = string.Empty;
            XDocument oNowDoc = null;
            try
            {
                oFileStream.Seek(0, SeekOrigin.Begin);
                // The stream is read from its start so the full stored document is patched, not a
                // tail of it.
                oNowDoc = XDocument.Load(oFileStream);

                XElement oElement = GetElement(oNowDoc.Root, "DefaultPrinter");
                // DefaultPrinter must appear exactly once under the root or GetElement throws and
                // false is returned.
                oElement.SetValue(oMLFile.DefaultPrinter);
            }
            catch (Exception e)
            {
                sError = e.Message;
                return false;
            }

            // SaveFile fills sError on failure, so the message from the failed stage reaches the
            // caller.
            EnumSaveResult eResult = SaveFile(oFileStream, oNowDoc, out sError);
            if (eResult != EnumSaveResult.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>ファイルの列挙を行う</summary>
        /// <param name="sPath"> 検索パス </param>
        /// <param name="sSearchPattern"> 検索用拡張子 </param>
        /// <param name="eSearchOpt"> 再帰設定 </param>
        /// <returns> 列挙されたファイル </returns>
        public static IEnumerable<string> EnumerateFiles(string sPath, string sSearchPattern, SearchOption eSearchOpt)
        {
            // Recursion is done here instead of with AllDirectories, so each folder level is
            // enumerated by its own call.
            try
            {
                IEnumerable<string> oFileList = Enumerable.Empty<string>();
                if (eSearchOpt == SearchOption.AllDirectories)
                {
                    // Each subfolder is searched recursively with the same pattern and option, so
                    // its files come from the nested calls.
                    oFileList = Directory.EnumerateDirectories(sPath).
                                SelectMany(x => EnumerateFiles(x, sSearchPattern, eSearchOpt));
                }
                // Files from subfolders come before the files of the folder itself, because the
                // subfolder sequence is concatenated first.
                return oFileList.Concat(Directory.EnumerateFiles(sPath, sSearchPattern));
            }
            catch (UnauthorizedAccessException)
            {
                // An access-denied error raised while the sequence is being built yields an empty
                // result for this folder instead of an exception.
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>デザインオブジェクトの書体処理のマイグレーション対応</summary>
        /// <param name="oObject"> 対象のデザインオブジェクト</param>
        public static void ExecuteDesignObjectTypeFaceCompatible(DesignObject oObject)
        {
            // Only Text and Barcode objects are touched; every other object type passes through
            // unchanged.
            if (oObject.ObjectType == EnumObjectType.Text)
            {
                Design.Data.Text oText = oObject as Design.Data.Text;
                if (oText == null)
                {
                    return;
                }
                // Printer and WindowsGDI fonts carry no typeface data to migrate, so they return
                // at once.
                if (oText.FontType == EnumFontType.Printer)
                {
                    return;
                }
                if (oText.FontType == EnumFontType.WindowsGDI)
                {
                    return;
                }
                // A font type other than the three listed also returns with no change, since no
                // branch below handles it.
                if (oText.FontType == EnumFontType.Windows)
                {
                    WindowsFontSettings oWindowsFontSettings = oText.FontTypeSettings as WindowsFontSettings;
                    // All four typeface fields being empty or zero marks settings that were never
                    // migrated; already filled settings are left alone, so running this twice
                    // changes nothing more.
                    if (oWindowsFontSettings != null && string.IsNullOrEmpty(oWindowsFontSettings.Win32FamilyName) && string.IsNullOrEmpty(oWindowsFontSettings.Style)
                        && oWindowsFontSettings.Stretch == 0 && oWindowsFontSettings.Weight == 0)
                    {
                        // The lookup uses the stored family name, its culture and the bold and
                        // italic flags to find a matching installed typeface.
                        TypeFaceItem oTypeFaceItem = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                            oWindowsFontSettings.FontName,
                            oWindowsFontSettings.FontNameCaluture,
                            oWindowsFontSettings.IsBold,
                            oWindowsFontSettings.IsItalic);

                        // No matching typeface leaves two outcomes: names in the special family
                        // list keep their name with cleared typeface fields, and all others are
                        // reset to an empty font.
                        if (oTypeFaceItem == null)
                        {
                            // The name must be non-empty and appear in the list returned by
                            // GetPUDHinbanFamilyName; an empty name always falls through to the
                            // reset below.
                            bool bPUDFont = (string.IsNullOrEmpty(oWindowsFontSettings.FontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oWindowsFontSettings.FontName));
                            if (bPUDFont)
                            {
                                //PUDフォントならフォント動作フォーマット無視なので何もしない
                                oWindowsFontSettings.Weight = 0;
                                oWindowsFontSettings.Stretch = 0;
                                oWindowsFontSettings.Win32FamilyName = string.Empty;
                                oWindowsFontSettings.Win32FamilyNameCulture = string.Empty;
                                return;
                            }
                            // Resets to an empty family with normal style and zero weight and
                            // stretch, passing true as the last argument like every other call
                            // here.
                            oText.SetWindowsFont(
                                string.Empty,
                                string.Empty,
                                FontStyles.Normal,
                                0,
                                0,
                                string.Empty,
                                string.Empty,
                                true);
                            return;
                        }

                        //想定している動作
                        oText.SetWindowsFont(
                            oTypeFaceItem.FontFamilyName,
                            oTypeFaceItem.FontFamilyNameCulture,
                            oTypeFaceItem.Typeface.Style,
                            oTypeFaceItem.FontWeight,
                            oTypeFaceItem.FontStretch,
                            oTypeFaceItem.Win32FamilyName,
                            oTypeFaceItem.Win32FamilyNameCulture,
                            true);
                        // Found typeface: its family, style, weight, stretch and Win32 names are
                        // written back, which fills the fields checked above.
                        return;
                    }
                }
            }
            else if (oObject.ObjectType == EnumObjectType.Barcode)
            {
                // Barcodes have no font type switch; their character description font is always
                // treated as a Windows font.
                Barcode oBarcode = oObject as Barcode;
                if (oBarcode == null)
                {
                    return;
                }

                // Same never-migrated test as for text, applied to the barcode's character
                // description font.
                if (string.IsNullOrEmpty(oBarcode.CharDescriptionFontSettings.Win32FamilyName) && string.IsNullOrEmpty(oBarcode.CharDescriptionFontSettings.WindowsStyle)
                    && oBarcode.CharDescriptionFontSettings.WindowsStretch == 0 && oBarcode.CharDescriptionFontSettings.WindowsWeight == 0)
                {
                    TypeFaceItem oTypeFaceItem = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                        oBarcode.CharDescriptionFontSettings.WindowsFontName,
                        oBarcode.CharDescriptionFontSettings.WindowsFontNameCaluture,
                        oBarcode.CharDescriptionFontSettings.IsWindowsFontBold,
                        oBarcode.CharDescriptionFontSettings.IsWindowsFontItalic);

                    // Same fallback rule as for text when no typeface matches.
                    if (oTypeFaceItem == null)
                    {
                        // An empty font name never counts as a member of the special family list.
                        bool bPUDFont = (string.IsNullOrEmpty(oBarcode.CharDescriptionFontSettings.WindowsFontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oBarcode.CharDescriptionFontSettings.WindowsFontName));
                        if (bPUDFont)
                        {
                            //PUDフォントならフォント動作フォーマット無視なので何もしない
                            oBarcode.CharDescriptionFontSettings.WindowsWeight = 0;
                            oBarcode.CharDescriptionFontSettings.WindowsStretch = 0;
                            oBarcode.CharDescriptionFontSettings.Win32FamilyName = string.Empty;
                            oBarcode.CharDescriptionFontSettings.Win32FamilyNameCulture = string.Empty;
                            return;
                        }
                        // The reset uses the same empty values as the text reset.
                        oBarcode.CharDescriptionFontSettings.SetFont(
                            string.Empty,
                            string.Empty,
                            FontStyles.Normal,
                            0,
                            0,
                            string.Empty,
                            string.Empty,
                            true);
                        return;
                    }

                    //想定している動作
                    oBarcode.CharDescriptionFontSettings.SetFont(
                        oTypeFaceItem.FontFamilyName,
                        oTypeFaceItem.FontFamilyNameCulture,
                        oTypeFaceItem.FontStyle,
                        oTypeFaceItem.FontWeight,
                        oTypeFaceItem.FontStretch,
                        oTypeFaceItem.Win32FamilyName,
                        oTypeFaceItem.Win32FamilyNameCulture,
                        true);
                }
            }
        }

        /// <summary>コマンド名</summary>
        public class ConstMLConvertCommand
        {
            /// <summary>ログ出力ファイル名</summary>
            public const string Log = "LOG";
            /// <summary>MLXファイル名出力ファイル名</summary>
            public const string FilenameCheck = "OUT";
        }

        /// <summary>共通のソースAssemblyのBinder</summary>
        public sealed class CommonSourceAssemblySerializationBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>共通のソースAssemblyのBinderで利用する定数</summary>
            public static class Const
            {
                /// <summary>共通のソースAssemblyの数</summary>
                public const int CommonSourceAssemblyCount = 7;

                /// <summary>共通のソースAssemblyの名称定義クラス</summary>
                public static class CommonSourceAssemblyNames
                {
                    /// <summary>Assembly名</summary>
                    public const string AuthenticationFileGenerator = "AuthenticationFileGenerator";
                    /// <summary>Assembly名</summary>
                    public const string MLCommon = "MLCommon";
                    /// <summary>Assembly名</summary>
                    public const string MLComponent = "MLComponent";
                    /// <summary>Assembly名</summary>
                    public const string MLPreviewComponent = "MLPreviewComponent";
                    /// <summary>Assembly名</summary>
                    public const string MLWatch = "MLWatch";
                    /// <summary>Assembly名</summary>
                    public const string MLWatchUILibrary = "MLWatchUILibrary";
                    /// <summary>Assembly名</summary>
                    public const string MLWebComponent = "MLWebComponent";
                }

                /// <summary>Typename用Prefix</summary>
                public const string TypeNamePrefix = ", ";
                /// <summary>Typename用Suffix</summary>
                public const string TypeNameSuffix = ", Version";
            }

            #region SerializationBinder のメンバ

            /// <summary>Assemblyを現在の実行中アセンブリのAssemblyから読む込むような偽装を行う</summary>
            /// <remarks>
            /// いままで固定でAssemblyIDをもっていたが、それでは変更に対応しきれないため、行なっている対応。
            /// 必要なものはシリアライズ対象で、逆シリアライズされたときに必要なものであるため、
            /// 現在の実行中の自分自身のコードを必要とするAssemblyのクラスがあると、
            /// その依存先であるAssemblyのみを現在の実行中自身のAssemblyへ替えることができると思われる。
            /// (下限バージョンとしては、共通ファイルが現在存在しているMLV5.20130116以降)
            /// 但しSourceCodeCommonのVersion逆上がりはリビジョン番号付加で対応することとする。
            /// </remarks>
            public override Type BindToType(string assemblyName, string typeName)
            {
                //現在の実行中のアセンブリ情報を取得
                Assembly currentAssembly = Assembly.GetExecutingAssembly();

                //アセンブリ名を設定済みの名前にする(設定済みの名前以外の場合は、与えられた値をそのまま利用する)
                string sTargetAssemblyName = GetBindingAssemblyName(assemblyName, currentAssembly);

                //Typeを文字列に置き換える。
                string sTargetTypeName = GetBindingTypeName(typeName, currentAssembly);

                //型取得のための文字列を作成する
                StringBuilder sTargetType = new StringBuilder();
                // The result has the form TypeName, AssemblyFullName, which Type.GetType parses as
                // an assembly-qualified name.
                sTargetType.Append(sTargetTypeName);
                // The separator must be a comma and a space so the string stays a valid
                // assembly-qualified name.
                sTargetType.Append(", ");
                // When the assembly was redirected this is the executing assembly's full name,
                // including its own version.
                sTargetType.Append(sTargetAssemblyName);

                //検索して返す
                return Type.GetType(sTargetType.ToString());
            }

            /// <summary>現在の実行中アセンブリを利用するように対象となるアセンブリ名を置き換えるか、利用しないで現在の物利用するか決める</summary>
            /// <param name="sOldAssemblyName">置き換える前のアセンブリ</param>
            /// <param name="oCurrentAssembly">現在の実行中のアセンブリ</param>
            private string GetBindingAssemblyName(string sOldAssemblyName, Assembly oCurrentAssembly)
            {
                //置き換え用のstring
                string sNewAssemblyName = sOldAssemblyName;

                //共通アセンブリ（MLコモンで定義されているAssemblyの名称群）
                //MLCommon
                //MLComponent
                //MLWebComponent
                //MLWatch
                //MLWatchUILibrary
                //MLPreviewComponent
                //AuthenticationFileGenerator

                if (sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.AuthenticationFileGenerator) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLCommon) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLComponent) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLPreviewComponent) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLWebComponent) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLWatch) ||
                    sNewAssemblyName.Contains(Const.CommonSourceAssemblyNames.MLWatchUILibrary)
                    )
                {
                    // The test is a substring match, so any name containing one of the seven
                    // words, including names with version and culture parts, is redirected to the
                    // executing assembly's full name.
                    sNewAssemblyName = oCurrentAssembly.FullName;
                }

                // Names matching none of the seven words are returned unchanged and resolved as
                // given.
                return sNewAssemblyName;
            }

            /// <summary>現在の実行中アセンブリを利用するように対象となるタイプ名を置き換えるか、利用しないで現在の物利用するか決める</summary>
            /// <param name="sOldTypeName">置き換え前のタイプ名</param>
            /// <param name="oCurrentAssembly">現在の実行中のアセンブリ</param>
            private string GetBindingTypeName(string sOldTypeName, Assembly oCurrentAssembly)
            {
                //現在の実行中のアセンブリから取得したAssembly名(hogehoge0.1.2.3.4のようなフォーマットの文字列を切り出し)
                string sTargetAssemblyName = oCurrentAssembly.GetName().Name;

                //置き換え前のタイプ文字列にこの文字列を含んでいた場合に、一部をソース中から感知する文字列に置き換える。
                string sOldTargetTypeName = Const.TypeNamePrefix + sTargetAssemblyName + Const.TypeNameSuffix;

                //置き換え用のstring
                string sNewTypeName = sOldTypeName;

                //置き換えするソース文字列
                string sOldTypeNameReplaceTarget = string.Empty;

                //共通アセンブリ（MLコモンで定義されているAssemblyの名称群）
                //MLCommon
                //MLComponent
                //MLWebComponent
                //MLWatch
                //MLWatchUILibrary
                //MLPreviewComponent
                //AuthenticationFileGenerator

                //Version:リビジョン番号なし
                //例．MLCommon, Version=5.5.3812.27104, Culture=neutral, PublicKeyToken=null

                //Version:リビジョン番号あり
                //例．MLPreviewComponent, Version=5.5.3812.27104, Culture=neutral, PublicKeyToken=null

                //AuthenticationFileGenerator(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.AuthenticationFileGenerator + Const.TypeNameSuffix;
                // Generic type names embed assembly-qualified arguments; matching on comma, name
                // and Version keeps the replacement to those embedded assembly references and out
                // of namespaces.
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    // For example, with the executing assembly named MLWatch, the part [[A.B,
                    // MLCommon, Version=5.5.3812.27104, ...]] becomes [[A.B, MLWatch,
                    // Version=5.5.3812.27104, ...]]; the version text is left as written.
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    // Returns after the first listed name found, so a type name that refers to two
                    // different listed assemblies has only the first one in this check order
                    // rewritten.
                    return sNewTypeName;
                }

                //MLCommon(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLCommon + Const.TypeNameSuffix;
                // Checked after AuthenticationFileGenerator; each later check runs only when no
                // earlier name matched.
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                //MLComponent(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLComponent + Const.TypeNameSuffix;
                // The trailing Version in the pattern keeps MLComponent from matching
                // MLPreviewComponent or MLWebComponent, since those are preceded by other
                // characters, not by the comma and space.
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                //MLPreviewComponent(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLPreviewComponent + Const.TypeNameSuffix;
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                //MLWatch(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLWatch + Const.TypeNameSuffix;
                // The pattern ends in a comma, so MLWatch does not match a reference to
                // MLWatchUILibrary, which is handled by the next check.
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                //MLWatchUILibrary(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLWatchUILibrary + Const.TypeNameSuffix;
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                //MLWebComponent(置き換え対象文字列分岐)
                sOldTypeNameReplaceTarget = Const.TypeNamePrefix + Const.CommonSourceAssemblyNames.MLWebComponent + Const.TypeNameSuffix;
                if (sNewTypeName.Contains(sOldTypeNameReplaceTarget))
                {
                    sNewTypeName = sNewTypeName.Replace(sOldTypeNameReplaceTarget, sOldTargetTypeName);
                    return sNewTypeName;
                }

                // A type name that mentions none of the listed assemblies is returned unchanged.
                return sNewTypeName;
            }
            #endregion
        }

        #region 保存用処理群
        /// <summary>テンポラリファイルパスを取得する</summary>
        /// <param name="sOriginalPath"> 元のファイル </param>
        private static string CreateTempFilePath(string sOriginalPath)
        {
            // The temporary path is the original path with the suffix appended, so it shares the
            // original's folder and name.
            string sDest = string.Format("{0}{1}", sOriginalPath, Const.TempExt);
            return sDest;
        }

        /// <summary>テンポラリファイルに保存を行う</summary>
        /// <param name="sTempPath"> ファイルパス </param>
        /// <param name="oSaveData"> 保存データ </param>
        private static void SaveToTemporary(string sTempPath, object oSaveData)
        {
            // FileMode.Create overwrites a temporary file left behind by an earlier failed save,
            // and FileShare.None keeps others out while it is written.
            using (FileStream oFileStream = new FileStream(sTempPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                // An XDocument is written as is; any other object is serialized with XmlSerializer
                // for its runtime type.
                if (oSaveData is XDocument)
                {
                    XDocument oFile = oSaveData as XDocument;
                    oFile.Save(oFileStream);
                    oFileStream.Flush();
                }
                else
                {
                    // The writer encodes in UTF-8; disposing it also closes the file stream before
                    // the outer using ends.
                    using (StreamWriter oStreamWriter = new StreamWriter(oFileStream, Encoding.UTF8))
                    {
                        //--- MLFileをシリアライズする
                        XmlSerializer xml = new XmlSerializer(oSaveData.GetType());
                        xml.Serialize(oStreamWriter, oSaveData);
                        oStreamWriter.Flush();
                    }
                }
            }
        }

        /// <summary>テンポラリファイルのロード＆チェック</summary>
        /// <param name="sTempPath"> テンポラリファイルパス </param>
        /// <param name="oSaveData"> 保存データ </param>
        private static FileStream LoadTemporary(string sTempPath, object oSaveData)
        {
            // Reopened read-only and exclusively, so no other handle can change the temporary file
            // between the check and the copy.
            FileStream oFileStream = new FileStream(sTempPath, FileMode.Open, FileAccess.Read, FileShare.None);
            try
            {
                //XML書き出しが正常に終了したかチェックする
                DoValidateSavedFile(oFileStream, oSaveData);
            }
            catch
            {
                // On a failed check the handle is released here, because the caller never receives
                // the stream.
                if (oFileStream != null)
                {
                    oFileStream.Close();
                    oFileStream.Dispose();
                    oFileStream = null;
                }
                // Rethrowing keeps the original exception, which SaveFile reports as OpenError.
                throw;
            }
            // On success the caller takes ownership; SaveFile disposes it through its using block.
            return oFileStream;
        }

        /// <summary>実際のファイルに保存を行う</summary>
        /// <param name="oTargetStream">コピー先</param>
        /// <param name="oSourceStream">コピー元</param>
        /// <param name="oSaveData"> 保存データ </param>
        private static void CopyStreamData(FileStream oTargetStream, FileStream oSourceStream, object oSaveData)
        {
            // Source is rewound because the check in LoadTemporary left it at the end.
            oSourceStream.Seek(0, SeekOrigin.Begin);
            // The target is truncated before writing, so a shorter new document leaves no tail of
            // the old one.
            oTargetStream.SetLength(0);
            oTargetStream.Seek(0, SeekOrigin.Begin);
            oTargetStream.Flush();         // キャッシュバッファをクリア

            int iRead;
            // Copies in blocks of 1,000,000 bytes; a 2,500,000-byte file takes three reads of
            // 1,000,000, 1,000,000 and 500,000 bytes, then a read of zero ends the loop.
            int iBuffer = 1000000;
            byte[] abBuffer = new byte[iBuffer];
            try
            {
                while ((iRead = oSourceStream.Read(abBuffer, 0, iBuffer)) != 0)
                {
                    oTargetStream.Write(abBuffer, 0, iRead);
                }
            }
            finally
            {
                // Flushing in finally pushes out whatever was written even when a read or write
                // throws.
                oTargetStream.Flush();         // キャッシュバッファをクリア
            }

            //XML書き出しが正常に終了したかチェックする
            DoValidateSavedFile(oTargetStream, oSaveData);
        }

        /// <summary>保存終了直後のチェック</summary>
        /// <param name="oStream"># ファイルストリーム</param>
        /// <param name="oSaveData"> 保存データ </param>
        private static void DoValidateSavedFile(FileStream oStream, object oSaveData)
        {
            // Rewinds so the whole stream is parsed, whichever stream is being checked.
            oStream.Seek(0, SeekOrigin.Begin);

            // The parse result is thrown away; only whether it throws matters, since an exception
            // marks the written data as unreadable.
            if (oSaveData is XDocument)
            {
                XDocument oLoadFile = XDocument.Load(oStream);
            }
            else
            {
                // Objects are checked with the same deserializer LoadMLFile uses, so a file that
                // passes here can also be loaded.
                XmlCorrectingDeserializer xmlSerializer = new XmlCorrectingDeserializer(oSaveData.GetType());

                object oLoadFile = xmlSerializer.Deserialize(oStream);
            }
        }

        /// <summary>保存対象の更新方法を考えて保存用のデータを決定する</summary>
        /// <param name="oNowDoc">現在のデータ</param>
        /// <param name="oMLFile">保存対象データ</param>
        private static void SetMLFileData(XDocument oNowDoc, MLFile oMLFile)
        {
            // The in-memory object is serialized and reparsed so its values can be copied element
            // by element into the document from disk.
            XDocument oSourceDoc = null;
            // The document is loaded inside the writer's using block, because disposing the writer
            // also closes the memory stream.
            using (MemoryStream oStreamData = new MemoryStream())
            {
                using (StreamWriter oStreamWriter = new StreamWriter(oStreamData, Encoding.UTF8))
                {
                    //--- MLFileをシリアライズする
                    XmlSerializer xml = new XmlSerializer(typeof(MLFile));
                    // Serialization goes through the writer, so the memory stream holds UTF-8 XML
                    // to be parsed next.
                    xml.Serialize(oStreamWriter, oMLFile);
                    oStreamData.Seek(0, SeekOrigin.Begin);
                    oSourceDoc = XDocument.Load(oStreamData);      //メモリストリームの場合、Seekしないと読み取れない
                }
            }
            
            //上記で作ったXML結果を使って必要なところだけ保存する（ドキュメントのルート要素を入れ替えなどを行う）
            if (oMLFile.FileType.Equals(EnumFileType.Layout))
            {
                // Only layout files take the default printer from memory; other file types keep
                // the stored value.
                ReplaceElement(oSourceDoc.Root, oNowDoc.Root, "DefaultPrinter");
            }

            // Layout files also take the print detail values for both sides from memory.
            if (oMLFile.FileType.Equals(EnumFileType.Layout))
            {
                //  デザインの更新      
                XElement oSourceDesignSettings = GetElement(oSourceDoc.Root, "DesignSettings");
                XElement oTargetDesignSettings = GetElement(oNowDoc.Root, "DesignSettings");
                // ・前面
                // 印刷詳細
                XElement oSourcePrintDetailSettings = GetElement(oSourceDesignSettings, "PrintDetailSettings");
                XElement oTargetPrintDetailSettings = GetElement(oTargetDesignSettings, "PrintDetailSettings");

                // The front side replaces seven values; the back side below replaces only the
                // three depth values.
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "HasSpeed");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "Speed");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "OffsetV");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "OffsetH");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "HasDepth");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "Depth");
                ReplaceElement(oSourcePrintDetailSettings, oTargetPrintDetailSettings, "DepthRange");

                // ・後面
                XElement oSourceBackPrintDetailSettings = GetElement(oSourceDesignSettings, "BackPrintDetailSettings");
                XElement oTargetBackPrintDetailSettings = GetElement(oTargetDesignSettings, "BackPrintDetailSettings");
                // Each named child must exist exactly once under both BackPrintDetailSettings
                // elements, or the partial save throws.
                ReplaceElement(oSourceBackPrintDetailSettings, oTargetBackPrintDetailSettings, "HasDepth");
                ReplaceElement(oSourceBackPrintDetailSettings, oTargetBackPrintDetailSettings, "Depth");
                ReplaceElement(oSourceBackPrintDetailSettings, oTargetBackPrintDetailSettings, "DepthRange");
            }

            // Layout and Sort files take their input display, print operation, external file and
            // ODBC settings from memory; the InputObjects list itself stays as stored.
            if (oMLFile.FileType.Equals(EnumFileType.Layout) || oMLFile.FileType.Equals(EnumFileType.Sort))
            {
                XElement oSourceInputSettings = GetElement(oSourceDoc.Root, "InputSettings");
                XElement oTargetInputSettings = GetElement(oNowDoc.Root, "InputSettings");

                // Each of these four children is replaced as a whole, so every value inside them
                // comes from memory.
                ReplaceElement(oSourceInputSettings, oTargetInputSettings, "DisplaySettings");
                ReplaceElement(oSourceInputSettings, oTargetInputSettings, "PrintOperationSettings");
                ReplaceElement(oSourceInputSettings, oTargetInputSettings, "ExternalFileSettings");
                ReplaceElement(oSourceInputSettings, oTargetInputSettings, "OdbcSettings");

                // 入力オブジェクトの中にあるプレビュー設定の要素はMLV5.8.13￥において追加されましたので、
                // 入力オブジェクトの中にプレビュー設定の要素があるかどうかを確認して、あればReplaceElementを使って更新、
                // なければInputObjectsの後に入力オブジェクトの中にあるプレビュー設定の要素を追加する
                UpdatePreviewSettings(oSourceInputSettings, oTargetInputSettings, "PreviewSettings");
            }

            if (oMLFile.FileType.Equals(EnumFileType.Layout) || oMLFile.FileType.Equals(EnumFileType.Sort))
            {
                // Only row inputs take their widths from memory, as SetInputRowWidth decides per
                // object.
                SetInputRowWidth(oNowDoc, oMLFile);
            }

            if (oMLFile.FileType.Equals(EnumFileType.Layout) || oMLFile.FileType.Equals(EnumFileType.Sort))
            {
                // Writes the zoom after the DisplaySettings replacement above, so this value is
                // the one that ends up in the file.
                SetInputZoomRatio(oNowDoc, oMLFile);
            }

            if (oMLFile.FileType.Equals(EnumFileType.Layout) || oMLFile.FileType.Equals(EnumFileType.Global))
            {
                // Layout and Global files carry sequence save values; the index pairing inside
                // throws if the variable counts differ.
                SetSequenceSaveValue(oNowDoc, oMLFile);
            }

            // Called for every file type; the method itself acts only on Layout and Sort files.
            SetTableDisplaySettings(oNowDoc, oMLFile, oSourceDoc);
        }

        /// <summary>入力オブジェクトの中にあるプレビュー設定の要素を更新する。</summary>
        /// <param name="oSource"> 置き換え元の要素 </param>
        /// <param name="oTarget"> 置き換え先の親要素 </param>
        /// <param name="sLocalName"> 検索要素名 </param>
        private static void UpdatePreviewSettings(XElement oSource, XElement oTarget, string sLocalName)
        {
            // A file without the element gets it inserted, while a file that has it gets it
            // replaced, so both older and newer files end with exactly one.
            if (CountElement(oTarget, sLocalName) == 0)
            {
                XElement oPreviewSettings = GetElement(oSource, "PreviewSettings");
                XElement oInputObjects = GetElement(oTarget, "InputObjects");
                // The new element is placed right after InputObjects, so its position is the same
                // as in a file that already had it.
                oInputObjects.AddAfterSelf(oPreviewSettings);
            }
            else
            {
                // An existing element is swapped in place, keeping its position among its
                // siblings.
                ReplaceElement(oSource, oTarget, sLocalName);
            }
        }

        /// <summary>項目のTableDisplaySettingsを設定する</summary>
        /// <param name="oNowDoc"> 現在のXmlDoc(出力より入力を優先する) </param>
        /// <param name="oMLFile"> MLFileのインスタンス </param>
        /// <param name="oNewDoc"> 今保存を行おうとしていた保存予定のXmlDoc</param>
        private static void SetTableDisplaySettings(XDocument oNowDoc, MLFile oMLFile, XDocument oNewDoc)
        {
            // Other file types leave every TableDisplaySettings element as stored.
            if (oMLFile.FileType.Equals(EnumFileType.Layout) || oMLFile.FileType.Equals(EnumFileType.Sort))
            {
                string objectIdPropertyName = "ObjectID";

                // Inputs from the freshly serialized document and from the document on disk are
                // matched by ObjectID value, not by position.
                IEnumerable<XElement> oNewInputs = GetElements(GetElement(GetElement(oNewDoc.Root, "InputSettings"), "InputObjects"), "Input");
                IEnumerable<XElement> oNowInputs = GetElements(GetElement(GetElement(oNowDoc.Root, "InputSettings"), "InputObjects"), "Input");

                // Every new input is compared with the stored inputs, so the work grows with the
                // product of the two counts.
                foreach (var oNewInput in oNewInputs)
                {
                    foreach (var oNowInput in oNowInputs)
                    {
                        // Each input's ObjectID is taken as the first descendant with that name;
                        // an input without one makes First throw.
                        XElement oNewObjectIDElement = oNewInput.Descendants().First(item => item.Name.LocalName == objectIdPropertyName);
                        XElement oNowObjectIDElement = oNowInput.Descendants().First(item => item.Name.LocalName == objectIdPropertyName);

                        // A stored input with no counterpart in the new document keeps its stored
                        // table display settings.
                        if (oNewObjectIDElement.Value == oNowObjectIDElement.Value)
                        {
                            // The whole TableDisplaySettings element is replaced, and it must
                            // occur exactly once in both inputs.
                            ReplaceElement(oNewInput, oNowInput, "TableDisplaySettings");
                            // Stops at the first stored match, so a duplicate ObjectID on disk
                            // would only ever be updated once.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>入力、テーブルの設定クラスに持っている表示変更を取り消すフラグを破棄します(ファイルIOのストリームを経由しないので)</summary>
        /// <param name="oMLFile"> 項目群の情報 </param>
        private static void ClearInputTableSettingsUpdatedFlags(MLFile oMLFile)
        {
            // Null files and null sub-settings are skipped, so this can run after any save without
            // extra checks.
            if (oMLFile == null) return;
            //入力項目側
            if (oMLFile.InputSettings != null && oMLFile.InputSettings.InputObjects != null)
            {
                // Only objects that are Input instances are visited; texts, buttons and null
                // entries are passed over.
                foreach (var oInput in oMLFile.InputSettings.InputObjects)
                {
                    if (oInput != null && oInput is Input.Data.Input)
                    {
                        //入力項目
                        var oInput2 = oInput as Input.Data.Input;
                        // Objects without table display or pop-up layout settings have no flags to
                        // clear.
                        if (oInput2.TableDisplaySettings != null && oInput2.TableDisplaySettings.PopUpLayoutSettings != null)
                        {
                            oInput2.TableDisplaySettings.PopUpLayoutSettings.ClearDidFieldValuesChange();
                        }
                    }
                }
            }
        }
        #endregion

        #region 後方互換対応の処理群

        /// <summary>後方互換対応</summary>
        private static class BackwardCompatible      
        {
            /// <summary>後方互換対応を行う</summary>
            /// <param name="oMLFile"> 対象のMLFile</param>
            public static void Execute(ref MLFile oMLFile)
            {
                // A null file is left alone, so LoadMLFile can pass its result on without a check.
                if (oMLFile == null)
                {
                    return;
                }

                // Repeats the caller's version test, so calling this directly on a current or
                // newer file changes nothing.
                if (MLFile.ApplicationFileVersion <= oMLFile.FileVersion)
                {
                    return;
                }

                // The checks are not exclusive: every step whose threshold is above the file's
                // version runs, oldest first. A file of version 5 runs Compatible5, Compatible6,
                // Compatible7, Compatible8, Compatible9, Compatible13, Compatible22, Compatible23
                // and Compatible24.
                if (oMLFile.FileVersion < 2)
                {
                    Compatible1.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 4)
                {
                    Compatible3.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 6)
                {
                    Compatible5.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 7)
                {
                    Compatible6.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 8)
                {
                    Compatible7.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 9)
                {
                    Compatible8.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 10)
                {
                    Compatible9.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 14)
                {
                    Compatible13.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 23)
                {
                    Compatible22.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 24)
                {
                    Compatible23.Execute(ref oMLFile);
                }
                if (oMLFile.FileVersion < 25)
                {
                    // FileVersion is never changed in this chain, so every threshold is compared
                    // with the version the file was loaded with.
                    Compatible24.Execute(ref oMLFile);
                }
            }

            /// <summary>後方互換対応: Compatible1</summary>
            private static class Compatible1
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：02
                    ExecuteTableColumnSellection(ref oMLFile);
                    // Each of the three steps checks for nulls itself, so their order does not
                    // depend on earlier ones.
                    ExecuteCheckTableColumnSellection(ref oMLFile);
                    ExecutePriceSymbolSetting(ref oMLFile);
                }

                /// <summary>表の表示項目定義クラスに対するバックワードコンパティブル</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteTableColumnSellection(ref MLFile oMLFile)
                {
                    // Null files and files without tables are skipped, and null tables are skipped
                    // one by one below.
                    if ((oMLFile == null) || (oMLFile.Tables == null))
                    {
                        return;
                    }

                    foreach (var oTable in oMLFile.Tables)
                    {
                        if (oTable != null)
                        {
                            // A missing selection is created first so the visibility flags below
                            // always have an object to set.
                            if (oTable.ColumnSelection == null)
                            {
                                oTable.ColumnSelection = new ColumnSelection();
                            }

                            if (oTable.ColumnSelection.IsValueVisibility == null)
                            {
                                // A missing value-visibility array is taken from a new
                                // ColumnSelection, which fixes its length to the default.
                                oTable.ColumnSelection.IsValueVisibility = new ColumnSelection().IsValueVisibility;
                            }
                            // These three are forced visible whatever the file held, so older
                            // files show every column.
                            oTable.ColumnSelection.IsConvValueVisibility = true;
                            oTable.ColumnSelection.IsConvRangeVisibility = true;
                            oTable.ColumnSelection.IsConditionVisibility = true;
                            // Every entry of the value-visibility array is set, whatever its
                            // length.
                            for (int i = 0; i < oTable.ColumnSelection.IsValueVisibility.Length; i++)
                            {
                                oTable.ColumnSelection.IsValueVisibility[i] = true;
                            }
                        }
                    }
                }

                /// <summary>CHK表の表示項目共有クラスに対するバックワードコンパティブル</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteCheckTableColumnSellection(ref MLFile oMLFile)
                {
                    // Same null handling as for ordinary tables, applied to the check tables.
                    if ((oMLFile == null) || (oMLFile.CheckTables == null))
                    {
                        return;
                    }

                    foreach (var oCheckTable in oMLFile.CheckTables)
                    {
                        if (oCheckTable != null)
                        {
                            // Three cases replace the selection with a new one: a null selection,
                            // a null item array, and an array with fewer than five entries.
                            if (oCheckTable.ColumnSelection == null)
                            {
                                oCheckTable.ColumnSelection = new CheckTable.Data.ColumnSelection();
                            }

                            if (oCheckTable.ColumnSelection.Items == null)
                            {
                                oCheckTable.ColumnSelection = new CheckTable.Data.ColumnSelection();
                            }

                            if (oCheckTable.ColumnSelection.Items.Count() < 5)
                            {
                                oCheckTable.ColumnSelection = new CheckTable.Data.ColumnSelection();
                            }

                            // Every existing item is then replaced with one showing both value and
                            // range, so no stored visibility survives.
                            for (int i = 0; i < oCheckTable.ColumnSelection.Items.Count(); i++)
                            {
                                oCheckTable.ColumnSelection.Items[i]
                                    = new CheckTable.Data.ColumnSelectionItem()
                                    {
                                        IsValueVisibility = true,
                                        IsRangeVisibility = true
                                    };
                            }
                        }
                    }
                }

                /// <summary>価格設定の通貨記号実体を生成する(表示用文字列＋3桁区切りのタイプによって必要な文字列の設定)</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecutePriceSymbolSetting(ref MLFile oMLFile)
                {
                    // Price symbols are rebuilt in two places: price-edited inputs and variable
                    // edit parameters.
                    if (oMLFile == null)
                    {
                        return;
                    }

                    //入力項目の更新
                    if ((oMLFile.InputSettings != null) && (oMLFile.InputSettings.InputObjects != null))
                    {
                        // The All mask requests every input item; only those edited as Price with
                        // price symbol settings are updated.
                        var oInputs = oMLFile.InputSettings.InputObjects.GetInputItems(TELRIVIA.MLV5.Common.Input.EnumGetInputItemsMask.All);
                        foreach (var oInput in oInputs)
                        {
                            if (oInput.EditDisplaySettings != null && oInput.EditDisplaySettings.EditType == EnumEditType.Price)
                            {   
                                PriceSettings oPriceSettings = oInput.EditDisplaySettings.EditTypeSettings as PriceSettings;

                                if ((oPriceSettings != null) && (oPriceSettings.PriceSymbolSettings != null))
                                {
                                    //通貨記号を設定する
                                    oPriceSettings.PriceSymbolSettings.SetPriceSymbol();
                                }
                            }
                        }
                    }

                    //変数設定の更新
                    if (oMLFile.Variables != null)
                    {
                        // Variables keep their edit settings in EditParameter, so the price symbol
                        // there is rebuilt separately from the inputs.
                        foreach (VariableItem oVariableItem in oMLFile.Variables)
                        {
                            //変数設定はEditParameterを使って変数の編集設定値を保持している。
                            if ((oVariableItem != null) && (oVariableItem.EditParameter != null) && (oVariableItem.EditParameter.PriceSymbolSettings != null))
                            {
                                //通貨記号を設定する
                                oVariableItem.EditParameter.PriceSymbolSettings.SetPriceSymbol();
                            }
                        }
                    }
                }
            }

            /// <summary>後方互換対応: Compatible3</summary>
            private static class Compatible3
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：04
                    ExecuteLayoutJudgeCompatible(ref oMLFile);
                }

                /// <summary>判定レイアウト設定を10進数判定用に補正する</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteLayoutJudgeCompatible(ref MLFile oMLFile)
                {
                    // Any missing level of the sort settings means there is nothing to mark, so
                    // the file is left as is.
                    if ((oMLFile == null) || (oMLFile.SortSettings == null) || (oMLFile.SortSettings.LayoutJudgeInfo == null))
                    {
                        return;
                    }

                    // Only this flag is set; the stored judge layout values themselves are not
                    // changed.
                    oMLFile.SortSettings.LayoutJudgeInfo.IsJudgeCompatible = true;
                }
            }

            /// <summary>後方互換対応: Compatible5</summary>
            private static class Compatible5
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：06
                    ExecuteTypeFaceCompatible(ref oMLFile);
                }

                /// <summary>書体処理のマイグレーション対応</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteTypeFaceCompatible(ref MLFile oMLFile)
                {
                    // Front and back design objects go through the same typeface migration as
                    // Library.ExecuteDesignObjectTypeFaceCompatible uses elsewhere.
                    if ((oMLFile.DesignSettings != null) && (oMLFile.DesignSettings != null))
                    {
                        foreach (DesignObject oObject in oMLFile.DesignSettings.FrontSettings.DesignObjects)
                        {
                            Library.ExecuteDesignObjectTypeFaceCompatible(oObject);
                        }

                        foreach (DesignObject oObject in oMLFile.DesignSettings.BackSettings.DesignObjects)
                        {
                            Library.ExecuteDesignObjectTypeFaceCompatible(oObject);
                        }
                    }

                    // Input objects are migrated one by one; the method below decides by object
                    // type which font settings apply.
                    if ((oMLFile.InputSettings != null) && (oMLFile.InputSettings.InputObjects != null))
                    {
                        foreach (InputObject oObject in oMLFile.InputSettings.InputObjects)
                        {
                            ExecuteInputObjectTypeFaceCompatible(oObject);
                        }
                    }
                }

                /// <summary>入力オブジェクトの書体処理のマイグレーション対応</summary>
                /// <param name="oInputObject"> 対象の入力オブジェクト</param>
                private static void ExecuteInputObjectTypeFaceCompatible(InputObject oInputObject)
                {
                    // Input objects migrate two font settings, their own and the edit display one;
                    // Text and Button objects migrate one; other types are skipped.
                    switch (oInputObject.InputObjectType)
                    {
                        case EnumInputObjectType.Input:
                            {
                                Input.Data.Input oInput = oInputObject as Input.Data.Input;
                                if(oInput == null)
                                    break;

                                // Unlike the design objects, there is no never-migrated test here,
                                // so every font of these objects is looked up again.
                                TypeFaceItem oTypeFaceItemInputFont = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                                    oInput.InputFontSettings.FontName,
                                    oInput.InputFontSettings.FontNameCaluture,
                                    oInput.InputFontSettings.IsBold,
                                    oInput.InputFontSettings.IsItalic);

                                // A failed lookup resets the font unless the name is in the
                                // special family list, in which case only the typeface fields are
                                // cleared.
                                if (oTypeFaceItemInputFont == null)
                                {
                                    bool bPUDFont = (string.IsNullOrEmpty(oInput.InputFontSettings.FontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oInput.InputFontSettings.FontName));
                                    if (bPUDFont == false)
                                    {
                                        oInput.InputFontSettings.SetFont(
                                            string.Empty,
                                            string.Empty,
                                            FontStyles.Normal,
                                            0,
                                            0,
                                            string.Empty,
                                            string.Empty,
                                            true);
                                    }
                                    else
                                    {
                                        //PUDフォントならフォント動作フォーマット無視なので何もしない
                                        oInput.InputFontSettings.Weight = 0;
                                        oInput.InputFontSettings.Stretch = 0;
                                        oInput.InputFontSettings.Win32FamilyName = string.Empty;
                                        oInput.InputFontSettings.Win32FamilyNameCulture = string.Empty;
                                    }
                                }
                                else
                                {
                                    //想定している動作
                                    oInput.InputFontSettings.SetFont(
                                        oTypeFaceItemInputFont.FontFamilyName,
                                        oTypeFaceItemInputFont.FontFamilyNameCulture,
                                        oTypeFaceItemInputFont.FontStyle,
                                        oTypeFaceItemInputFont.FontWeight,
                                        oTypeFaceItemInputFont.FontStretch,
                                        oTypeFaceItemInputFont.Win32FamilyName,
                                        oTypeFaceItemInputFont.Win32FamilyNameCulture,
                                        true);
                                }


                                // The edit display font goes through the same lookup and fallback
                                // as the input font above.
                                TypeFaceItem oTypeFaceItemEditFont = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                                    oInput.EditDisplaySettings.InputFontSettings.FontName,
                                    oInput.EditDisplaySettings.InputFontSettings.FontNameCaluture,
                                    oInput.EditDisplaySettings.InputFontSettings.IsBold,
                                    oInput.EditDisplaySettings.InputFontSettings.IsItalic);

                                if (oTypeFaceItemEditFont == null)
                                {
                                    bool bPUDFont = (string.IsNullOrEmpty(oInput.EditDisplaySettings.InputFontSettings.FontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oInput.EditDisplaySettings.InputFontSettings.FontName));
                                    if (bPUDFont == false)
                                    {
                                        oInput.EditDisplaySettings.InputFontSettings.SetFont(
                                            string.Empty,
                                            string.Empty,
                                            FontStyles.Normal,
                                            0,
                                            0,
                                            string.Empty,
                                            string.Empty,
                                            true);
                                    }
                                    else
                                    {
                                        //PUDフォントならフォント動作フォーマット無視なので何もしない
                                        oInput.EditDisplaySettings.InputFontSettings.Weight = 0;
                                        oInput.EditDisplaySettings.InputFontSettings.Stretch = 0;
                                        oInput.EditDisplaySettings.InputFontSettings.Win32FamilyName = string.Empty;
                                        oInput.EditDisplaySettings.InputFontSettings.Win32FamilyNameCulture = string.Empty;
                                    }
                                }
                                else
                                {
                                    //想定している動作
                                    oInput.EditDisplaySettings.InputFontSettings.SetFont(
                                        oTypeFaceItemEditFont.FontFamilyName,
                                        oTypeFaceItemEditFont.FontFamilyNameCulture,
                                        oTypeFaceItemEditFont.FontStyle,
                                        oTypeFaceItemEditFont.FontWeight,
                                        oTypeFaceItemEditFont.FontStretch,
                                        oTypeFaceItemEditFont.Win32FamilyName,
                                        oTypeFaceItemEditFont.Win32FamilyNameCulture,
                                        true);
                                }
                            }
                            break;

                        // Text objects have a single input font and follow the same three outcomes
                        // as the Input case.
                        case EnumInputObjectType.Text:
                            {
                                Input.Data.Text oText = oInputObject as Input.Data.Text;
                                if(oText == null)
                                    break;

                                TypeFaceItem oTypeFaceItemInputFont = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                                    oText.InputFontSettings.FontName,
                                    oText.InputFontSettings.FontNameCaluture,
                                    oText.InputFontSettings.IsBold,
                                    oText.InputFontSettings.IsItalic);

                                if (oTypeFaceItemInputFont == null)
                                {
                                    bool bPUDFont = (string.IsNullOrEmpty(oText.InputFontSettings.FontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oText.InputFontSettings.FontName));
                                    if (bPUDFont == false)
                                    {
                                        oText.InputFontSettings.SetFont(
                                            string.Empty,
                                            string.Empty,
                                            FontStyles.Normal,
                                            0,
                                            0,
                                            string.Empty,
                                            string.Empty,
                                            true);
                                    }
                                    else
                                    {
                                        //PUDフォントならフォント動作フォーマット無視なので何もしない
                                        oText.InputFontSettings.Weight = 0;
                                        oText.InputFontSettings.Stretch = 0;
                                        oText.InputFontSettings.Win32FamilyName = string.Empty;
                                        oText.InputFontSettings.Win32FamilyNameCulture = string.Empty;
                                    }
                                }
                                else
                                {
                                    //想定している動作
                                    oText.InputFontSettings.SetFont(
                                        oTypeFaceItemInputFont.FontFamilyName,
                                        oTypeFaceItemInputFont.FontFamilyNameCulture,
                                        oTypeFaceItemInputFont.FontStyle,
                                        oTypeFaceItemInputFont.FontWeight,
                                        oTypeFaceItemInputFont.FontStretch,
                                        oTypeFaceItemInputFont.Win32FamilyName,
                                        oTypeFaceItemInputFont.Win32FamilyNameCulture,
                                        true);
                                }
                            }
                            break;

                        // Buttons follow the same rule; a failed cast simply skips the object.
                        case EnumInputObjectType.Button:
                            {
                                Input.Data.Button oButton = oInputObject as Input.Data.Button;
                                if (oButton != null)
                                {
                                    TypeFaceItem oTypeFaceItemInputFont = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromFontFamily(
                                        oButton.InputFontSettings.FontName,
                                        oButton.InputFontSettings.FontNameCaluture,
                                        oButton.InputFontSettings.IsBold,
                                        oButton.InputFontSettings.IsItalic);

                                    if (oTypeFaceItemInputFont == null)
                                    {
                                        bool bPUDFont = (string.IsNullOrEmpty(oButton.InputFontSettings.FontName) == false) && (WindowsFontTypeFaces.GetInstance().GetPUDHinbanFamilyName().Contains(oButton.InputFontSettings.FontName));
                                        if (bPUDFont == false)
                                        {
                                            oButton.InputFontSettings.SetFont(
                                                string.Empty,
                                                string.Empty,
                                                FontStyles.Normal,
                                                0,
                                                0,
                                                string.Empty,
                                                string.Empty,
                                                true);
                                        }
                                        else
                                        {
                                            //PUDフォントならフォント動作フォーマット無視なので何もしない
                                            oButton.InputFontSettings.Weight = 0;
                                            oButton.InputFontSettings.Stretch = 0;
                                            oButton.InputFontSettings.Win32FamilyName = string.Empty;
                                            oButton.InputFontSettings.Win32FamilyNameCulture = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        //想定している動作
                                        oButton.InputFontSettings.SetFont(
                                            oTypeFaceItemInputFont.FontFamilyName,
                                            oTypeFaceItemInputFont.FontFamilyNameCulture,
                                            oTypeFaceItemInputFont.FontStyle,
                                            oTypeFaceItemInputFont.FontWeight,
                                            oTypeFaceItemInputFont.FontStretch,
                                            oTypeFaceItemInputFont.Win32FamilyName,
                                            oTypeFaceItemInputFont.Win32FamilyNameCulture,
                                            true);
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            /// <summary>後方互換対応: Compatible6</summary>
            private static class Compatible6
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：07
                    ExecuteSequencePrinterSettingsCompatible(ref oMLFile);
                }

                /// <summary>プリンタシーケンスの編集可能設定を再設定する</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteSequencePrinterSettingsCompatible(ref MLFile oMLFile)
                {
                    // Each guard below skips one item at a time, so one bad variable never stops
                    // the rest from being handled.
                    if(oMLFile == null)
                    {
                        return;
                    }

                    if(oMLFile.Variables == null)
                    {
                        return;
                    }

                    foreach(VariableItem oVariableItem in oMLFile.Variables)
                    {
                        if(oVariableItem == null)
                        {
                            continue;
                        }

                        // Only sequence variables carry sequence settings, so all other variable
                        // types are passed over.
                        if(oVariableItem.Type != EnumVariableType.Sequence)
                        {
                            continue;
                        }

                        SequenceSettings oSequenceSettings = oVariableItem.SequenceSettings;
                        if(oSequenceSettings == null)
                        {
                            continue;
                        }

                        // Only printer sequences are adjusted; other sequence types keep their
                        // stored settings.
                        if(oSequenceSettings.SequenceType != EnumSequenceType.Printer)
                        {
                            continue;
                        }

                        if(oSequenceSettings.SequencePrinterSettings == null)
                        {
                            continue;
                        }

                        //結果格納
                        oSequenceSettings.SequencePrinterSettings.ExecuteBackwardCompatible(oSequenceSettings.SaveValue);
                    }
                }
            }

            /// <summary>後方互換対応: Compatible7</summary>
            private static class Compatible7
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //ここはバージョン8で対応すべき対象項目でした。
                    //見逃して、保存してしまったファイルのための対応をバージョン落としで行い、
                    //またバージョンを上げて、ここのコードを組み上げました。
                    //そのためバージョンが一括りになっているモノです。

                    //バージョン：07
                    ExecuteMultipleSettingsCompatible(ref oMLFile);
                }

                /// <summary>拡張階調設定を更新する(6.10.0.0未満用)</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteMultipleSettingsCompatible(ref MLFile oMLFile)
                {
                    // Files whose design is not multiple are left untouched; only multiple designs
                    // are recomputed by UpdateMultiple.
                    if ((oMLFile.DesignSettings != null) && (oMLFile.DesignSettings != null))
                    {
                        if (oMLFile.DesignSettings.MultipleSettings.IsMultiple == false)
                        {
                            return;
                        }
                        oMLFile.DesignSettings.UpdateMultiple();
                    }
                }
            }

            /// <summary>後方互換対応: Compatible8</summary>
            private static class Compatible8
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：08
                    ExecuteOdbcSettingsCompatible(ref oMLFile);
                }

                /// <summary>囲み文字を設定を更新する</summary>
                /// <remarks>
                /// 設定補正:入力項目、表
                /// ・空白の場合を"["に設定する
                /// ・空白でない場合は現状維持
                /// </remarks>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteOdbcSettingsCompatible(ref MLFile oMLFile)
                {
                    // Empty quote text in the input ODBC settings and in each table's ODBC
                    // settings becomes an opening bracket; any non-empty value is kept.
                    if (oMLFile == null)
                    {
                        return;
                    }


                    //--- 入力項目用の確認
                    if (oMLFile.InputSettings != null && oMLFile.InputSettings.OdbcSettings != null)
                    {
                        // IsNullOrEmpty treats a null and an empty quote text alike, so both
                        // receive the bracket.
                        if (string.IsNullOrEmpty(oMLFile.InputSettings.OdbcSettings.QuoteText))
                        {
                            oMLFile.InputSettings.OdbcSettings.QuoteText = "[" ;
                        }
                      
                    }

                    //--- 表用の確認
                    if (oMLFile.Tables != null)
                    {
                        // Each table is checked separately; tables without ODBC settings are
                        // skipped.
                        foreach (Table.Data.Table oOneTable in oMLFile.Tables)
                        {
	                        if (oOneTable.OdbcSettings != null)
	                        {
		                        if (string.IsNullOrEmpty(oOneTable.OdbcSettings.QuoteText))
		                        {
			                        oOneTable.OdbcSettings.QuoteText = "[";
		                        }
	                        }
                        }
                    }
                }
            }

            /// <summary>後方互換対応: Compatible9</summary>
            private static class Compatible9
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：09
                    ExecuteWindowsFontUICultureCompatible(ref oMLFile);
                }

                /// <summary>書体をUICulture動作に変更</summary>
                private static void ExecuteWindowsFontUICultureCompatible(ref MLFile oMLFile)
                {
                    // Front and back design objects and the input objects are adjusted by the two
                    // helpers below.
                    if (oMLFile == null)
                    {
                        return;
                    }

                    //設計データの同期
                    if (oMLFile.DesignSettings != null)
                    {
                        if (oMLFile.DesignSettings.FrontSettings != null)
                        {
                            ExecuteDesginWindowsFontUICultureCompatible(oMLFile.DesignSettings.FrontSettings.DesignObjects);
                        }
                        if (oMLFile.DesignSettings.BackSettings != null)
                        {
                            ExecuteDesginWindowsFontUICultureCompatible(oMLFile.DesignSettings.BackSettings.DesignObjects);
                        }
                    }

                    //入力項目側
                    if (oMLFile.InputSettings != null)
                    {
                        ExecuteInputWindowsFontUICultureCompatible(oMLFile.InputSettings.InputObjects);
                    }
                }

                /// <summary>
                /// Only Windows-font texts and barcode character description fonts are adjusted;
                /// every other design object is skipped.
                /// </summary>
                private static void ExecuteDesginWindowsFontUICultureCompatible(ArrayOfDesignObject oDesignObjects)
                {
                    if (oDesignObjects == null)
                    {
                        return;
                    }

                    foreach (DesignObject oDesignObject in oDesignObjects)
                    {
                        if (oDesignObject == null)
                        {
                            continue;
                        }

                        if (oDesignObject.ObjectType == EnumObjectType.Text)
                        {
                            Design.Data.Text oText = oDesignObject as Design.Data.Text;
                            if (oText == null)
                            {
                                continue;
                            }
                            // Printer and GDI text fonts carry no Windows font settings to adjust.
                            if (oText.FontType != EnumFontType.Windows)
                            {
                                //Windowsフォントでないならフォント設定を使わないので
                                //(プリンタフォントやPUDフォントなら)何もしない
                                continue;
                            }

                            WindowsFontSettings oWindowsFontSettings = oText.FontTypeSettings as WindowsFontSettings;
                            if (oWindowsFontSettings == null)
                            {
                                //nullにはならん気がするが条件文として書いておこう
                                continue;
                            }

                            //動いている環境に合わせてフォント設定の調整を行ってもらう
                            oWindowsFontSettings.ExecuteUICultureBackwardCompatible();
                        }
                        else if (oDesignObject.ObjectType == EnumObjectType.Barcode)
                        {
                            Barcode oBarcode = oDesignObject as Barcode;
                            if (oBarcode == null)
                            {
                                continue;
                            }

                            // A barcode without character description font settings is skipped
                            // instead of failing.
                            if (oBarcode.CharDescriptionFontSettings == null)
                            {
                                //nullにはならん気がするが条件文として書いておこう
                                continue;
                            }

                            //動いている環境に合わせてフォント設定の調整を行ってもらう
                            oBarcode.CharDescriptionFontSettings.ExecuteUICultureBackwardCompatible();
                        }
                    }

                }

                /// <summary>
                /// Inputs adjust both their own font and the edit display font; texts and buttons
                /// adjust their single input font.
                /// </summary>
                private static void ExecuteInputWindowsFontUICultureCompatible(ArrayOfInputObject oInputObjects)
                {
                    if (oInputObjects == null)
                    {
                        return;
                    }

                    foreach (InputObject oInputObject in oInputObjects)
                    {
                        if (oInputObject == null)
                        {
                            continue;
                        }

                        //入力項目側
                        if (oInputObject.InputObjectType == EnumInputObjectType.Input)
                        {
                            Input.Data.Input oInput = oInputObject as Input.Data.Input;
                            if (oInput == null)
                            {
                                continue;
                            }

                            // Each font setting is checked for null on its own, so one missing
                            // setting does not block the other.
                            if (oInput.InputFontSettings != null)
                            {
                                //動いている環境に合わせてフォント設定の調整を行ってもらう
                                oInput.InputFontSettings.ExecuteUICultureBackwardCompatible();
                            }


                            // The edit display font needs both the display settings and their font
                            // to exist.
                            if (oInput.EditDisplaySettings != null && oInput.EditDisplaySettings.InputFontSettings != null)
                            {
                                //動いている環境に合わせてフォント設定の調整を行ってもらう
                                oInput.EditDisplaySettings.InputFontSettings.ExecuteUICultureBackwardCompatible();
                            }
                        }
                        //入力項目側
                        else if (oInputObject.InputObjectType == EnumInputObjectType.Text)
                        {
                            Input.Data.Text oText = oInputObject as Input.Data.Text;
                            if (oText == null)
                            {
                                continue;
                            }
                            if (oText.InputFontSettings != null)
                            {
                                //動いている環境に合わせてフォント設定の調整を行ってもらう
                                oText.InputFontSettings.ExecuteUICultureBackwardCompatible();
                            }

                        }
                        //入力項目側
                        else if (oInputObject.InputObjectType == EnumInputObjectType.Button)
                        {
                            Input.Data.Button oButton = oInputObject as Input.Data.Button;
                            if (oButton == null)
                            {
                                continue;
                            }

                            if (oButton.InputFontSettings != null)
                            {
                                //動いている環境に合わせてフォント設定の調整を行ってもらう
                                oButton.InputFontSettings.ExecuteUICultureBackwardCompatible();
                            }
                        }
                    }

                }
            }

            /// <summary>後方互換対応: Compatible13</summary>
            private static class Compatible13
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：14
                    ExecuteDesignCommandDataTypeCompatible(ref oMLFile);
                }

                /// <summary>デザインのコマンド処理群からコマンドを探し出して、データタイプ設定を補正</summary>
                private static void ExecuteDesignCommandDataTypeCompatible(ref MLFile oMLFile)
                {
                    // Command objects on both sides of the design are visited; other objects are
                    // left as they are.
                    if (oMLFile == null)
                    {
                        return;
                    }

                    //設計データの同期
                    if (oMLFile.DesignSettings != null)
                    {
                        if (oMLFile.DesignSettings.FrontSettings != null)
                        {
                            ExecuteDesignCommandDataTypeCompatible(oMLFile.DesignSettings.FrontSettings.DesignObjects);
                        }
                        if (oMLFile.DesignSettings.BackSettings != null)
                        {
                            ExecuteDesignCommandDataTypeCompatible(oMLFile.DesignSettings.BackSettings.DesignObjects);
                        }
                    }
                }

                /// <summary>実行処理</summary>
                private static void ExecuteDesignCommandDataTypeCompatible(ArrayOfDesignObject oDesignObjects)
                {
                    // A null list is skipped, and inside it every object that is not a Command is
                    // passed over.
                    if (oDesignObjects == null)
                    {
                        return;
                    }

                    foreach (DesignObject oDesignObject in oDesignObjects)
                    {
                        if (oDesignObject == null || oDesignObject.ObjectType != EnumObjectType.Command)
                        {
                            continue;
                        }
                        // The type check and the cast both have to succeed before the command's
                        // data type is corrected.
                        Command oCommand = oDesignObject as Command;
                        if (oCommand != null)
                        {
                            oCommand.SetCommandDataTypeBackwardComatible();
                        }
                    }
                }
            }

            /// <summary>後方互換対応: Compatible22</summary>
            private static class Compatible22
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：23
                    ExecuteTableTrimWhiteSpaceCompatible(ref oMLFile);
                    // Both table kinds are switched to trim trailing whitespace, since older files
                    // predate the setting.
                    ExecuteCheckTableTrimWhiteSpaceCompatible(ref oMLFile);
                }

                /// <summary>通常の表の項目にWhiteSpaceTrim定義を追加された対応</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteTableTrimWhiteSpaceCompatible(ref MLFile oMLFile)
                {
                    // Files without ordinary tables are skipped; otherwise every table is switched
                    // on.
                    if ((oMLFile == null) || (oMLFile.Tables == null))
                    {
                        return;
                    }

                    if(oMLFile.Tables != null)
                    {
                        foreach (var oTable in oMLFile.Tables)
                        {
                            // Set to true for every table, whatever value the loaded object held.
                            oTable.IsEndCharWhiteSpaceTrimmable = true;
                        }
                    }
                }

                /// <summary>CHK表の項目にWhiteSpaceTrim定義を追加された対応</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteCheckTableTrimWhiteSpaceCompatible(ref MLFile oMLFile)
                {
                    if ((oMLFile == null) || (oMLFile.CheckTables == null))
                    {
                        return;
                    }

                    if(oMLFile.CheckTables != null)
                    {
                        foreach (var oCheckTable in oMLFile.CheckTables)
                        {
                            // Every check table is switched on the same way as the ordinary
                            // tables.
                            oCheckTable.IsEndCharWhiteSpaceTrimmable = true;
                        }
                    }
                }
            }

            /// <summary>後方互換対応: Compatible23</summary>
            private static class Compatible23
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：24
                    ExecutePassTimeSettingsCompatible(ref oMLFile);
                }

                /// <summary>基準日時から夜１２時までの時間変数を「加算位置」の個数まで増やす対応</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecutePassTimeSettingsCompatible(ref MLFile oMLFile)
                {
                    // Only date-time variables with pass-time enabled are migrated; all others
                    // keep their settings.
                    if((oMLFile == null))
                    {
                        return;
                    }

                    if((oMLFile.Variables != null))
                    {
                        foreach(VariableItem oVariableItem in oMLFile.Variables)
                        {
                            //時刻変数＋基準日時を利用していた場合の
                            //後方互換対応
                            if((oVariableItem.DateTimeSettings != null) && oVariableItem.DateTimeSettings.PassTimeSettings.IsPassTime)
                            {
                                //従来の変数設定を加算位置に対応する
                                //変数設定へ移し替え、従来の変数設定は
                                //クリアする
                                int iNumber = oVariableItem.DateTimeSettings.PassTimeSettings.Variable.Number;
                                // The old single variable reference is read before being cleared,
                                // so its values can be moved into the field for the configured add
                                // position.
                                int iChild = oVariableItem.DateTimeSettings.PassTimeSettings.Variable.Child;
                                // For example, with AddPosition Day and a stored reference of
                                // Number 3 and Child 1, VariableDay becomes 3 and 1, and the old
                                // reference is set to 0 and 0.
                                switch(oVariableItem.DateTimeSettings.PassTimeSettings.AddPosition)
                                {
                                    case EnumAddPosition.Year:
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableYear.Number = iNumber;
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableYear.Child = iChild;
                                        break;
                                    case EnumAddPosition.Month:
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableMonth.Number = iNumber;
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableMonth.Child = iChild;
                                        break;
                                    case EnumAddPosition.Day:
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableDay.Number = iNumber;
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableDay.Child = iChild;
                                        break;
                                    case EnumAddPosition.Hour:
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableHour.Number = iNumber;
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableHour.Child = iChild;
                                        break;
                                    case EnumAddPosition.Minute:
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableMin.Number = iNumber;
                                        oVariableItem.DateTimeSettings.PassTimeSettings.VariableMin.Child = iChild;
                                        break;
                                }
                                // The old reference is zeroed after the copy, so the value lives
                                // only in the position-specific field.
                                oVariableItem.DateTimeSettings.PassTimeSettings.Variable.Number = 0;
                                oVariableItem.DateTimeSettings.PassTimeSettings.Variable.Child = 0;
                            }
                        }
                    }
                }
            }

            /// <summary>後方互換対応: Compatible24</summary>
            private static class Compatible24
            {
                /// <summary>後方互換対応を行う</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                public static void Execute(ref MLFile oMLFile)
                {
                    //バージョン：25
                    ExecuteTransformFixedTax(ref oMLFile);
                }

                /// <summary>固定税設定の選択デフォルト値の設定</summary>
                /// <param name="oMLFile"> 対象のMLFile</param>
                private static void ExecuteTransformFixedTax(ref MLFile oMLFile)
                {
                    // Fixed tax settings in variables and in price-edited inputs both get the
                    // selection number -1.
                    if ((oMLFile == null))
                    {
                        return;
                    }

                    if ((oMLFile.Variables != null))
                    {
                        foreach (VariableItem oVariableItem in oMLFile.Variables)
                        {
                            // Each missing level of the variable's tax settings skips that
                            // variable only.
                            if ((oVariableItem == null) || (oVariableItem.EditParameter == null) || (oVariableItem.EditParameter.TaxEditSettings == null))
                            {
                                continue;
                            }

                            TaxEditSettings oTaxEditSettings = oVariableItem.EditParameter.TaxEditSettings;
                            if (oTaxEditSettings == null)
                            {
                                continue;
                            }

                            // Only fixed tax settings are changed; non-fixed ones keep their
                            // stored selection number.
                            if (oTaxEditSettings.IsFixed == false)
                            {
                                continue;
                            }

                            //固定税機能がマスタ化された場合の設定ファイルの補正
                            //税の選択番号に管理対象外の番号(-1)を設定する
                            oTaxEditSettings.TaxSelectionNumber = -1;
                        }
                    }

                    // The All mask visits every input item; only Price-edited ones with fixed tax
                    // are changed.
                    if ((oMLFile.InputSettings != null) && (oMLFile.InputSettings.InputObjects != null))
                    {
                        var oInputs = oMLFile.InputSettings.InputObjects.GetInputItems(TELRIVIA.MLV5.Common.Input.EnumGetInputItemsMask.All);
                        foreach (var oInput in oInputs)
                        {
                            if (oInput.EditDisplaySettings != null && oInput.EditDisplaySettings.EditType == EnumEditType.Price)
                            {
                                PriceSettings oPriceSettings = oInput.EditDisplaySettings.EditTypeSettings as PriceSettings;
                                // The price settings must exist and be fixed before the selection
                                // number is overwritten.
                                if ((oPriceSettings != null) && (oPriceSettings.TaxEditSettings.IsFixed ==true ))
                                {
                                    //固定税機能がマスタ化された場合の設定ファイルの補正
                                    //税の選択番号に管理対象外の番号(-1)を設定する
                                    oPriceSettings.TaxEditSettings.TaxSelectionNumber = -1;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 補正処理群

        /// <summary>補正処理群</summary>
        private static class ForwardCompatible
        {
            /// <summary>前方互換対応を行う</summary>
            /// <param name="oMLFile"> 対象のMLFile</param>
            public static void Execute(ref MLFile oMLFile)
            {
                // Called by LoadMLFile when the file is newer than the application; a null file
                // returns at once.
                if (oMLFile == null)
                {
                    return;
                }
            }
        }
        #endregion

        #region ロードミス修正以前のバグに対する状態の保存ファイルを正しく保存しなおす処理群
        /// <summary>ロードミス修正以前のバグに対する状態の保存ファイルを正しく保存しなおす</summary>
        private static class ForcedRefreshParameters
        {
            /// <summary>ロード時の整合性補正及びセーブミス補正を行う</summary>
            /// <param name="oMLFile"> 対象のMLFile</param>
            public static void Execute(ref MLFile oMLFile)
            {
                //変数項目の固定文字列項目の長さが頑張っているのに一致しないケースの補正
                ExecuteFixedVariableDataByLength(ref oMLFile);

                //整形指定変換の有効無効に適さない正規表現が付与されていた場合の補正
                ExecuteFormatRemoveCharacter(ref oMLFile);

                //デザインオブジェクトの数値補正(グリフ調整設定)
                ExecuteWindowsFontAlignGlyphSettings(ref oMLFile);

                //複製設定がヌルの場合の処理
                ExecuteCloneLayoutSettings(ref oMLFile);
            }

            /// <summary>変数項目の固定文字列項目の長さが頑張っているのに一致しないケースの補正を行う</summary>
            private static void ExecuteFixedVariableDataByLength(ref MLFile oMLFile)
            {
            // Repairs fixed string variables whose stored text length differs from their
            // configured Length; files without variables are left alone.
            if (oMLFile == null || oMLFile.Variables == null)
            {
                return;
            }

            // The editor is built for the file's code page so lengths are measured in that
            // encoding.
            MLEdit oMLEdit = null;
            try
            {
                oMLEdit = new MLEdit(oMLFile.CodePageName);
            }
            catch
            {
                // If the file's code page name cannot be used, Shift_JIS is used instead, so the
                // repair still runs.
                oMLEdit = new MLEdit("Shift_JIS");
            }

                //Lengthよりも長い場合は、切って、短い場合は足りない部分を埋める
                foreach (VariableItem oVariableItem in oMLFile.Variables)
                {
                    // Only fixed variables with string data and non-null settings are adjusted;
                    // other types keep their data.
                    if (oVariableItem != null && oVariableItem.Type == EnumVariableType.Fix
                        && oVariableItem.FixSettings != null && oVariableItem.FixSettings.DataType == EnumFixedDataType.String)
                    {
                         // The result is written back into FixedData, so the repaired length is
                         // what the next save writes.
                         oVariableItem.FixSettings.FixedData = oMLEdit.GetLengthString(oVariableItem.FixSettings.FixedData, oVariableItem.Length);
                    }
                }
            }

            /// <summary>複製設定がヌルの場合の処理を行う</summary>
            private static void ExecuteCloneLayoutSettings(ref MLFile oMLFile)
            {
                // A null file or a file without design settings is left unchanged.
                if (oMLFile == null)
                {
                    return;
                }

                //設計データの更新
                if (oMLFile.DesignSettings != null && oMLFile.DesignSettings != null)
                {
                    //保存前状態の設定、保存後状態の設定を複製して保存する
                    oMLFile.DesignSettings.UpdateLayoutOriginalSettings(oMLFile.DesignSettings);
                }
            }

            /// <summary>R&amp;F&amp;Dで実装に置いて指示されていた仕様変更を書式設定変換の機能に伝搬させる</summary>
            private static void ExecuteFormatRemoveCharacter(ref MLFile oMLFile)
            {
                // Normalizes the remove-character settings of every variable so stray stored data
                // cannot change later checks.
                if (oMLFile == null || oMLFile.Variables == null)
                {
                    return;
                }

                foreach (VariableItem oVariableItem in oMLFile.Variables)
                {
                    // Join settings and edit parameters each carry their own remove-character
                    // settings, so both are normalized.
                    if (oVariableItem.JoinSettings != null)
                    {
                        //書式指定変換用の有効無効の情報格納領域があるのでFormatRemoveCharacterクラスにそれなりに
                        //不揃いのデータは格納しないように(予期しない格納データをされてしまうと判定が狂う)
                        oVariableItem.JoinSettings.RemoveCharacterSettings.FormatRemoveCharacter();
                    }
                    // The edit parameter and its remove-character settings must both exist before
                    // they are normalized.
                    if (oVariableItem.EditParameter != null && oVariableItem.EditParameter.RemoveCharacterSettings != null)
                    {
                        oVariableItem.EditParameter.RemoveCharacterSettings.FormatRemoveCharacter();
                    }
                }
            }

            /// <summary>デザインオブジェクトの数値補正(グリフ調整設定)</summary>
            private static void ExecuteWindowsFontAlignGlyphSettings(ref MLFile oMLFile)
            {
                // The design's device type is read once and passed down, since the glyph
                // adjustment depends on it.
                if (oMLFile == null || oMLFile.DesignSettings == null)
                {
                    return;
                }

                //デバイスの情報を整理
                EnumDeviceType eDeviceType = oMLFile.DesignSettings.DeviceType;

                // Front and back are handled separately, and a missing side is skipped.
                if (oMLFile.DesignSettings.FrontSettings != null)
                {
                    ExecuteWindowsFontAlignGlyphSettings(eDeviceType, oMLFile.DesignSettings.FrontSettings.DesignObjects);
                }
                if (oMLFile.DesignSettings.BackSettings != null)
                {
                    ExecuteWindowsFontAlignGlyphSettings(eDeviceType, oMLFile.DesignSettings.BackSettings.DesignObjects);
                }
            }

            /// <summary>デザインオブジェクトの数値補正(グリフ調整設定)</summary>
            private static void ExecuteWindowsFontAlignGlyphSettings(EnumDeviceType eDeviceType, ArrayOfDesignObject oDesignObjects)
            {
                // A null list is skipped; within it only Text design objects are updated.
                if (oDesignObjects == null)
                {
                    return;
                }
             
                //オブジェクト群を順に対象の値を確認して、最新の基準に合わせて更新する
                foreach (var oDesignObject in oDesignObjects)
                {
                    // Null objects and non-text objects are passed over without change.
                    if (oDesignObject == null || oDesignObject.ObjectType != EnumObjectType.Text)
                    {
                        continue;
                    }

                    var oText = oDesignObject as Design.Data.Text;
                    if (oText == null)
                    {
                        continue;
                    }

                    //最新のデータを整えなおす
                    oText.UpdateAlignGlyphSettings(eDeviceType);
                }
            }
        }
        #endregion
    }
}
