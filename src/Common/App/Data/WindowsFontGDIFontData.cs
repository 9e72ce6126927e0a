namespace TELRIVIA.MLV5.Common.App.Data
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Markup;

    using FontData = TELRIVIA.MLV5.Win32APIs.GDI32.FontData;
    using LogFontCharSet = TELRIVIA.MLV5.Win32APIs.GDI32.LogFontCharSet;
    using ENUMLOGFONTEX = TELRIVIA.MLV5.Win32APIs.GDI32.ENUMLOGFONTEX;

    /// <summary>
    /// GDI フォント情報の単一インスタンスを保持するクラスです。
    /// </summary>
    /// <remarks>
    /// このクラスの初回起動時にシステム GDI フォント情報登録処理を行います。
    /// 以降は、保存している GDI フォント情報を更新しません。
    /// これは、WPF フォント情報と GDI フォント情報が同じサイズとならないため、GDI で表示幅のシミュレート時に
    /// 文字幅が WPF と GDI 同等になるまでリトライを行う必要があり、計算のための情報を初回起動時に登録を行い、そのデータを共有している必要があるためです。（計算のため字間は考慮しません）
    /// </remarks>
    public class WindowsFontGDIFontData
    {
        //// thread safe singleton
        //// lazy initialize (need thread safe)

        private static WindowsFontGDIFontData m_oWindowsFontGDIFontData = null;
        /// <summary>
        /// The cache is static and filled once by LoadSystemFontData; later calls never refresh it,
        /// so fonts installed after the first load stay unseen until restart.
        /// </summary>
        private static Dictionary<string, FontData> m_oGDIFontData = new Dictionary<string, FontData>();

        /// <summary>
        /// Every enumerated entry per face name (one per charset), filled together with m_oGDIFontData.
        /// </summary>
        private static Dictionary<string, List<FontData>> m_oGDIFontDataAllCharSets = new Dictionary<string, List<FontData>>();

        /// <summary>
        /// Built from the culture chosen on first GetInstance; a later settings change does not
        /// rebuild it because the singleton is never recreated.
        /// </summary>
        private CultureInfo m_oGDIFontDataCulutureInfo = null;
        private List<XmlLanguage> m_oCultureSearchList = null;

        /// <summary>
        /// Lock オブジェクト（ロック順を管理する手段が無いため、１つで全ての Lock 処理を行います。）
        /// </summary>
        private static object m_oStaticLockObject = new object();

        /// <summary>
        /// Read only when the singleton is first created; if it is empty at that point the ML
        /// default culture name fills it.
        /// </summary>
        private static string m_sGDIFontDataCultureName;

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private WindowsFontGDIFontData(string sSettingsCultureName)
        {
            // Throws for an unknown culture name, and that exception leaves GetInstance with no
            // instance stored, so the next call retries.
            m_oGDIFontDataCulutureInfo = new CultureInfo(sSettingsCultureName);

            // 設定の言語に合わせて検索順を決めます。
            m_oCultureSearchList = new List<XmlLanguage>();

            //// 第1検索対象文化圏, 第2検索文化圏

            // 基本的に、設定にあわせただ単純に検索を行います。
            m_oCultureSearchList.Add(XmlLanguage.GetLanguage(sSettingsCultureName));

            // 第2検索として、英語で検索を行います。
            m_oCultureSearchList.Add(XmlLanguage.GetLanguage("en-us"));
        }

        /// <summary>
        /// インスタンス取得を行います。
        /// </summary>
        /// <returns>GDI フォント情報クラスのインスタンス</returns>
        public static WindowsFontGDIFontData GetInstance()
        {
            // thread safe singleton 
            lock (m_oStaticLockObject)
            {
                // Creation and the check share one lock, so two threads racing here still get the
                // same instance.
                if (m_oWindowsFontGDIFontData == null)
                {
                    //// 初回起動時
                    if (string.IsNullOrEmpty(m_sGDIFontDataCultureName))
                    {
                        m_sGDIFontDataCultureName = LibCulture.GetMLDefaultCultureName();
                    }
                    m_oWindowsFontGDIFontData = new WindowsFontGDIFontData(m_sGDIFontDataCultureName);
                }

                return m_oWindowsFontGDIFontData;
            }
        }

        /// <summary>
        /// GDI フォント情報を取得します。
        /// </summary>
        /// <returns>GDI フォント情報</returns>
        /// <remarks>
        /// Dictionary[Win32FamilyName変数] = GDI フォント情報の形式で保持しています。単純にすべてのフォント情報を保持しているだけです。
        /// </remarks>
        public Dictionary<string, FontData> FontData
        {
            get
            {
                // The field is initialised at declaration and never reassigned, so this branch is
                // not reached in the shown code.
                if (m_oGDIFontData == null)
                {
                    return null;
                }
                return m_oGDIFontData;
            }
        }

        /// <summary>
        /// GDI フォント情報をシステムから読み込みを行います（システムフォントのみ）。
        /// </summary>
        public void LoadSystemFontData()
        {
            // thread safe singleton
            lock (m_oStaticLockObject)
            {
                //// 列挙可能なシステムフォント生成

                if (m_oGDIFontData.Count <= 0)
                {
                    // Runs under the shared lock, so one enumeration fills the cache even if
                    // several threads call this at once.
                    List<FontData> oFontData = FontService.GetAllGDIFonts();

                    foreach (FontData item in oFontData)
                    {
                        FontData oFontDataTmp = item;

                        string sWin32FamilyName = oFontDataTmp.LogFont.elfLogFont.lfFaceName;
                        // Several entries can share a face name (one per charset); only the first
                        // one enumerated is kept here, and every entry is kept per charset below.
                        if (!m_oGDIFontData.ContainsKey(sWin32FamilyName))
                        {
                            m_oGDIFontData.Add(sWin32FamilyName, oFontDataTmp);
                        }
                        List<FontData> oCharSetList;
                        if (!m_oGDIFontDataAllCharSets.TryGetValue(sWin32FamilyName, out oCharSetList))
                        {
                            oCharSetList = new List<FontData>();
                            m_oGDIFontDataAllCharSets.Add(sWin32FamilyName, oCharSetList);
                        }
                        oCharSetList.Add(oFontDataTmp);
                    }
                }
            }
        }

        /// <summary>
        /// オブジェクト名からフォント情報を取得する。
        /// </summary>
        /// <param name="sWin32FamilyName">Win32 のファミリ名</param>
        /// <param name="eCharSet">文字セット</param>
        /// <param name="oLogFont">取得した LogFont</param>
        /// <returns>取得に成功したかを返却します。
        /// true:成功しました
        /// false:指定された情報が見つかりませんでした。</returns>
        public bool FindFontData(string sWin32FamilyName, LogFontCharSet eCharSet, out ENUMLOGFONTEX oLogFont)
        {
            // Callers get a default struct on every false return, never a stale value.
            oLogFont = new ENUMLOGFONTEX();

            // 検索対象がない場合は早期リターンします。
            if (string.IsNullOrEmpty(sWin32FamilyName) ||
                FontData == null || FontData.Count <= 0)
            {
                return false;
            }
            
            //// 識別名

            if (FontData.ContainsKey(sWin32FamilyName))
            {
                FontData oFontDataTmp;
                this.FontData.TryGetValue(sWin32FamilyName, out oFontDataTmp);
                // DEFAULT_CHARSET matches any stored entry; otherwise an enumerated entry of the
                // face must carry exactly the requested charset.
                if (eCharSet == LogFontCharSet.DEFAULT_CHARSET ||
                    oFontDataTmp.LogFont.elfLogFont.lfCharSet == eCharSet)
                {
                    oLogFont = oFontDataTmp.LogFont;
                    return true;
                }
                List<FontData> oCharSetList;
                if (m_oGDIFontDataAllCharSets.TryGetValue(sWin32FamilyName, out oCharSetList))
                {
                    foreach (FontData oCharSetFontData in oCharSetList)
                    {
                        if (oCharSetFontData.LogFont.elfLogFont.lfCharSet == eCharSet)
                        {
                            oLogFont = oCharSetFontData.LogFont;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 指定されたフォント名が見つかれば true、そうでなければ false を返す。
        /// </summary>
        /// <param name="lfFAceName">フォント名</param>
        /// <returns>見つかった場合は true</returns>
        public bool IsInstallFontData(string lfFAceName)
        {
            // An empty cache also returns false, so this reports false for every name until
            // LoadSystemFontData has run.
            if (string.IsNullOrEmpty(lfFAceName) ||
                FontData == null || FontData.Count <= 0)
            {
                return false;
            }

            return FontData.ContainsKey(lfFAceName);
        }
    }
}
