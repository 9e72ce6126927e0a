/*
 * Reads the desktop window's DPI once, in the static constructor, and exposes the horizontal DPI
 * and its ratio to the 96 DPI baseline. Both values stay fixed for the life of the process.
 */
using System.Windows.Media;

using TELRIVIA.MLV5.Win32APIs;


namespace TELRIVIA.MLV5
{
    /// <summary>
    ///  DPI解決クラス
    /// </summary>
    public static class DpiResolver
    {
        private static readonly double _desktopWindowDpiX;
        private static readonly double _dpiScaling;

        /// <summary>
        /// 静的クラスの初期化処理。
        /// </summary>
        static DpiResolver()
        {
            double dpiY;
            GetDesktopWindowDpi(out _desktopWindowDpiX, out dpiY);
            // 96 DPI gives a scale of 1.0; a desktop at 144 DPI gives 144 / 96 = 1.5.
            _dpiScaling = _desktopWindowDpiX / 96;
        }

        /// <summary>
        /// デスクトップのX方向のDPIを取得する
        /// </summary>
        public static double DesktopWindowDpiX
        {
            get
            {
                return _desktopWindowDpiX;
            }
        }

        /// <summary>
        /// DPI倍率値を取得する
        /// </summary>
        public static double DpiScaling
        {
            get
            {
                return _dpiScaling;
            }
        }


        /// <summary>
        /// デスクトップウィンドウのDPIを取得する
        /// </summary>
        /// <param name="dpiX"></param>
        /// <param name="dpiY"></param>
        private static void GetDesktopWindowDpi(out double dpiX, out double dpiY)
        {
            // A GDI+ Graphics created on the desktop window handle reports that window's DPI and
            // is disposed right after it is read; only the X value is kept.
            using (var graphics = System.Drawing.Graphics.FromHwnd(User32.GetDesktopWindow()))
            {
                dpiX = graphics.DpiX;
                dpiY = graphics.DpiY;
            }
        }



    }
}
