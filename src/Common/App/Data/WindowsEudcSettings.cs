/*
 * Finds the system default EUDC font file through the current user's EUDC registry key and exposes
 * it as a font family reference that can be appended to other family names. A lock-guarded
 * singleton runs the registry search once, in its constructor. Subkey "932" is tried first, then
 * each subkey in order until one names an existing font file. On success the file path and a "file
 * URI#EUDC" family name are stored, and the file is opened for shared reading into a static
 * stream. The two GetFontFamilyName methods build comma-separated family lists from a base name,
 * that EUDC name and optionally a fallback font.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace TELRIVIA.MLV5.Common.App.Data
{
    public class WindowsEudcSettings
    {
        private static class Const
        {
            /// <summary>
            /// Registry value name, under each EUDC subkey, whose data is the font file path.
            /// </summary>
            public const string DefaultEudcFontName = "SystemDefaultEUDCFont";

            /// <summary>
            /// Appended as the last family only when WindowsFontTypeFaces reports that fallback
            /// fonts are enabled.
            /// </summary>
            public const string FallbackFontName = "Global User Interface";
        }

        private static object m_oStaticLockObject = new object();
        private static WindowsEudcSettings m_oInstance = null;
        /// <summary>
        /// Keeps the found EUDC file open for reading with read sharing, so other readers can still
        /// open it.
        /// </summary>
        private static FileStream m_oEudcFileStream = null;

        private WindowsEudcSettings()
        {
            try
            {
                // OpenSubKey returns null when the EUDC key is absent, so GetSubKeyNames then
                // throws and the outer catch leaves both properties null.
                using (RegistryKey oEudcKey = Registry.CurrentUser.OpenSubKey("EUDC"))
                {
                    string[] oEudcSubKeyNames = oEudcKey.GetSubKeyNames();
                    if (oEudcSubKeyNames == null || oEudcSubKeyNames.Count() < 1)
                    {
                        return;
                    }

                    // "932"をデフォルト用として、見つかったものを設定用とする
                    if (oEudcSubKeyNames.Contains("932"))
                    {
                        // If "932" exists but gives no usable file, the loop below still tries
                        // every subkey, "932" included.
                        if (this.TryGetEudcSettings(oEudcKey, "932"))
                        {
                            return;
                        }
                    }

                    foreach (string sEudcSubKeyName in oEudcSubKeyNames)
                    {
                        // An exception from one subkey only moves the search to the next one; the
                        // first subkey for which TryGetEudcSettings returns true ends it.
                        try
                        {
                            if (this.TryGetEudcSettings(oEudcKey, sEudcSubKeyName))
                            {
                                break;
                            }
                        }
                        catch
                        {
                            // 該当するEudcフォントファイルが無い等の場合は次の番号を参照させる
                        }
                    }
                }
            }
            catch
            {
                //// 読み込み可能なフォントファイルが無い
            }
        }

        public string EudcFilePath
        {
            get;
            private set;
        }

        public string EudcFontFamilyName
        {
            get;
            private set;
        }

        /// <summary>
        /// The lock makes concurrent first calls build a single instance, so the registry search
        /// runs once per process.
        /// </summary>
        public static WindowsEudcSettings GetInstance()
        {
            // thread safe singleton
            lock (m_oStaticLockObject)
            {
                if (m_oInstance == null)
                {
                    m_oInstance = new WindowsEudcSettings();
                }

                return m_oInstance;
            }
        }

        public string GetFontFamilyName(string BaseFontFamilyName)
        {
            StringBuilder oStr = new StringBuilder(BaseFontFamilyName);
            if (string.IsNullOrEmpty(this.EudcFontFamilyName))
            {
                return oStr.ToString();
            }

            oStr.Append(",");
            oStr.Append(this.EudcFontFamilyName);
            return oStr.ToString();
        }

        public string GetFontFamilyNameWithFallbackFont(string BaseFontFamilyName)
        {
            StringBuilder oStr = new StringBuilder(GetFontFamilyName(BaseFontFamilyName));
            if (WindowsFontTypeFaces.GetInstance().IsEnableFallbackFont)
            {
                oStr.Append(",");
                oStr.Append(Const.FallbackFontName);
            }
            return oStr.ToString();
        }

        /// <summary>
        /// Returns true only when the subkey has a non-empty SystemDefaultEUDCFont string naming an
        /// existing file. Any exception, such as a missing subkey, yields false.
        /// </summary>
        private bool TryGetEudcSettings(RegistryKey oEudcKey, string sEudcSubKeyName)
        {
            try
            {
                using (RegistryKey oCulturEudcKey = oEudcKey.OpenSubKey(sEudcSubKeyName))
                {
                    string[] oValueNames = oCulturEudcKey.GetValueNames();
                    if (oValueNames == null || oValueNames.Count() < 1)
                    {
                        return false;
                    }

                    if (!oValueNames.Contains(Const.DefaultEudcFontName))
                    {
                        return false;
                    }

                    string sSystemDefaultEUDCFontFilePath =
                        oCulturEudcKey.GetValue(Const.DefaultEudcFontName) as string;
                    if (string.IsNullOrEmpty(sSystemDefaultEUDCFontFilePath))
                    {
                        return false;
                    }

                    string sFullPath;
                    // A relative value is resolved against the Windows Fonts folder; for example
                    // "EUDC.TTE" becomes that folder joined with EUDC.TTE.
                    if (Path.IsPathRooted(sSystemDefaultEUDCFontFilePath))
                    {
                        sFullPath = sSystemDefaultEUDCFontFilePath;
                    }
                    else
                    {
                        string oRootDirPath =
                            Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                        sFullPath = Path.Combine(oRootDirPath, sSystemDefaultEUDCFontFilePath);
                    }

                    if (!System.IO.File.Exists(sFullPath))
                    {
                        return false;
                    }

                    Uri oEudcTtfUri = new Uri("file://" + sFullPath);
                    this.EudcFilePath = sFullPath;
                    // The "location#family" form lets WPF look up the face named EUDC inside that
                    // file.
                    this.EudcFontFamilyName = string.Format("{0}#EUDC", oEudcTtfUri);
                    // A failure to open the stream is ignored, so the properties stay set and the
                    // method still returns true.
                    try
                    {
                        m_oEudcFileStream = new FileStream(EudcFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    catch{}

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
