using System;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;


namespace TELRIVIA.MLV5
{
    internal sealed class LibResource
    {
        private class Const
        {
            public const string LocalAssemblyRoot = "pack://application:,,,";
            public const string RootUri = "/MLCommon;component/";
            public const string ImageUri = "/MLCommon;component/Images/";
            public const string ThemeUri = "/MLCommon;component/Themes/";
        }
        
        /// <summary>
        /// Set only after the root path is fully built, so a failure leaves it false and the next
        /// read tries again.
        /// </summary>
        private static bool m_bGetAssemblyName = false;
        private static string m_sAssemblyRootPath = string.Empty;

        private static string AssemblyRootPath
        {
            get
            {
                try
                {
                    if (false == m_bGetAssemblyName)
                    {
                        Assembly asm = typeof(LibResource).Assembly;
                        StringBuilder builder = new StringBuilder(Const.LocalAssemblyRoot);
                        builder.Append("/");
                        builder.Append(asm.GetName().Name);
                        builder.Append(";component/");
                        m_sAssemblyRootPath = builder.ToString();
                        m_bGetAssemblyName = true;
                    }
                }
                catch {}
                return m_sAssemblyRootPath;
            }
        }
        
        /// <summary>
        /// UIPath のインスタンスを取得します。
        /// </summary>
        /// <param name="sPath">指定のパス</param>
        /// <returns>UIPath</returns>
        public static Uri GetUri(string sPath)
        {
            try
            {
                // sPath is appended as is, so it is given without a leading slash; "Images/a.png"
                // gives ".../component/Images/a.png".
                string sSourcePath = AssemblyRootPath + sPath;
                return new Uri(sSourcePath, UriKind.RelativeOrAbsolute);
            }
            catch { return null; }
        }

        /// <summary>
        /// Windows Presentation Foundation (WPF) アプリケーション内のリソースや、
        /// ページ、外部リソース、XML Path Language (XPath) クエリで選択する
        /// XML の要素を定義する XAML パターン、または HTTP で検索される XML ファイルで定義されている事前定義されたラスタ化イメージ ファイルにアクセスできるようにする ResourceDictionary クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="sPath">指定のパス</param>
        /// <returns>ResourceDictionary</returns>
        public static ResourceDictionary GetDictionary(string sPath)
        {
            try
            {
                // Setting Source loads the dictionary, and any failure while loading is caught so
                // the caller receives null.
                ResourceDictionary sDictionary = new ResourceDictionary
                {
                    Source = GetUri(sPath)
                };
                return sDictionary;
            }
            catch { return null; }
        }

        /// <summary>
        /// BitmapImage のインスタンスを返却します。
        /// </summary>
        /// <returns>BitmapImage</returns>
        public static BitmapImage GetBitmapImage(string sImagePath)
        {
            try
            {
                string sLoaclImagePath = Const.LocalAssemblyRoot + Const.ImageUri + sImagePath;
                BitmapImage img = new BitmapImage(new Uri(sLoaclImagePath, UriKind.RelativeOrAbsolute));
                return img;
            }
            catch { return null; }
        }

        /// <summary>
        /// テーマの追加を行います。
        /// </summary>
        /// <param name="sThemePath">テーマパス（相対パスのみの想定！）</param>
        public static void AddTheme(string sThemePath)
        {
            try
            {
                // Without a running Application there is no resource collection to merge the theme
                // into.
                if (null == Application.Current)
                {
                    return;
                }

                ResourceDictionary mergedDictionary = new ResourceDictionary();
                // The URI has no pack prefix; "Dark.xaml" becomes
                // "/MLCommon;component/Themes/Dark.xaml". Each call merges a new dictionary, so
                // adding the same theme twice merges it twice.
                string sThemeFile = Const.ThemeUri + sThemePath;

                mergedDictionary.Source = new Uri(sThemeFile, UriKind.RelativeOrAbsolute);
                Application.Current.Resources.MergedDictionaries.Add(mergedDictionary);
            }
            catch { return; }
        }
    }
}
