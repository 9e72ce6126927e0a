/*
 * Supplies the default culture names and picks which culture-specific subfolder of a base folder
 * to use. The lookup tries the requested culture's full name, then its two-letter language name,
 * then en-US, en, ja-JP and ja in turn. It returns the first name whose folder exists and, when a
 * file name is given, also contains that file. The result is a folder name, not a path, and is an
 * empty string when nothing matches.
 */
using System.Globalization;
using System.IO;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// カルチャー操作クラス
    /// </summary>
    public static class LibCulture
    {
        /// <summary>
        /// 既定のカルチャー名を取得する
        /// </summary>
        /// <returns></returns>
        public static string GetMLDefaultCultureName()
        {
            return Const.MLDefaultCultureName;
        }

        /// <summary>
        /// 既定のカルチャー情報を取得する
        /// </summary>
        /// <returns></returns>
        public static CultureInfo GetMLDefaultCulture()
        {
            // A new CultureInfo is built from "ja-JP" on each call.
            return new CultureInfo(GetMLDefaultCultureName());
        }

        /// <summary>
        /// 既定のカルチャー名を取得する
        /// </summary>
        /// <returns></returns>
        public static string GetMLDefaultUICultureName()
        {
            return Const.MLDefaultUICultureName;
        }

        /// <summary>
        /// 既定のカルチャー情報を取得する
        /// </summary>
        /// <returns></returns>
        public static CultureInfo GetMLDefaultUICulture()
        {
            // Built from "en", a neutral culture.
            return new CultureInfo(GetMLDefaultUICultureName());
        }

        /// <summary>
        /// カルチャー別の定義ファイルが格納されているフォルダの名称を取得する
        /// </summary>
        /// <param name="baseFolderPath"></param>
        /// <param name="cultureName"></param>
        /// <returns>カルチャー別の定義ファイルが格納されているフォルダの名称</returns>
        public static string GetCultureFolderName(string baseFolderPath, string cultureName)
        {
            return GetCultureFolderName(baseFolderPath, cultureName, string.Empty);
        }

        /// <summary>
        /// カルチャー別の定義ファイルが格納されているフォルダの名称を取得する
        /// </summary>
        /// <param name="baseFolderPath"></param>
        /// <param name="cultureName"></param>
        /// <param name="targetFileName"></param>
        /// <returns>カルチャー別の定義ファイルが格納されているフォルダの名称</returns>
        public static string GetCultureFolderName(string baseFolderPath, string cultureName, string targetFileName)
        {
            CultureInfo oCultureInfo;
            try
            {
                // A name that CultureInfo cannot resolve, or a null name, falls back to the
                // installed UI culture instead of failing.
                oCultureInfo = new CultureInfo(cultureName);
            }
            catch
            {
                oCultureInfo = CultureInfo.InstalledUICulture;
            }
            return GetCultureFolderName(baseFolderPath, oCultureInfo, targetFileName);
        }

        /// <summary>
        /// カルチャー別の定義ファイルが格納されているフォルダの名称を取得する
        /// </summary>
        /// <param name="baseFolderPath"></param>
        /// <param name="cultureInfo"></param>
        /// <returns>カルチャー別の定義ファイルが格納されているフォルダの名称</returns>
        public static string GetCultureFolderName(string baseFolderPath, CultureInfo cultureInfo)
        {
            return GetCultureFolderName(baseFolderPath, cultureInfo, string.Empty);
        }

        /// <summary>
        /// カルチャー別の定義ファイルが格納されているフォルダの名称を取得する
        /// </summary>
        /// <param name="baseFolderPath"></param>
        /// <param name="cultureInfo"></param>
        /// <param name="targetFileName"></param>
        /// <returns>カルチャー別の定義ファイルが格納されているフォルダの名称</returns>
        public static string GetCultureFolderName(string baseFolderPath, CultureInfo cultureInfo, string targetFileName)
        {
            string sCultureName = string.Empty;

            // カルチャー指定カルチャー名称で存在チェック
            sCultureName = cultureInfo.Name;
            // Example: for fr-CA when only an "en" folder exists under the base folder, fr-CA, fr
            // and en-US fail and "en" is returned.
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // ２文字コードカルチャー名称で存在チェック
            sCultureName = cultureInfo.TwoLetterISOLanguageName;
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // en-USで存在チェック
            sCultureName = "en-US";
            // These fixed fallbacks apply whatever culture was requested, with English tried
            // before Japanese.
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // enで存在チェック
            sCultureName = "en";
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // ja-JPで存在チェック
            sCultureName = "ja-JP";
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // jaで存在チェック
            sCultureName = "ja";
            if (IsExistCultureFolder(baseFolderPath, sCultureName, targetFileName))
            {
                return sCultureName;
            }

            // An empty string means none of the six candidates qualified.
            return string.Empty;
        }

        /// <summary>
        /// カルチャーフォルダが存在するかチェックする
        /// </summary>
        /// <param name="baseFolderPath"></param>
        /// <param name="cultureName"></param>
        /// <param name="targetFileName"></param>
        /// <returns></returns>
        private static bool IsExistCultureFolder(string baseFolderPath, string cultureName, string targetFileName)
        {
            string sCulturePath = Path.Combine(baseFolderPath, cultureName);
            // An empty culture name combines to baseFolderPath itself, so it passes this check
            // whenever the base folder exists.
            if (!Directory.Exists(sCulturePath))
            {
                return false;
            }
            // Without a target file, the existing folder alone is enough.
            if (string.IsNullOrEmpty(targetFileName))
            {
                return true;
            }
            string sCulturePathFile = Path.Combine(sCulturePath, targetFileName);
            if (!File.Exists(sCulturePathFile))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 定数定義用
        /// </summary>
        private static class Const
        {
            /// <summary>
            /// These default names are what the culture getters above return and build on.
            /// </summary>
            public static readonly string MLDefaultCultureName = "ja-JP";
            public static readonly string MLDefaultUICultureName = "en";
        }
    }
}
