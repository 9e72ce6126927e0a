using System.Runtime.InteropServices;

namespace TELRIVIA.MLV5.Win32APIs
{
    /// <summary>
    /// kernel32.dll の宣言 (Windows の宣言どおり。Windows 上でのみ動作します)
    /// </summary>
    public static class Kernel32
    {
        [DllImport("kernel32.dll")]
        public static extern int MulDiv(int nNumber, int nNumerator, int nDenominator);
    }
}
