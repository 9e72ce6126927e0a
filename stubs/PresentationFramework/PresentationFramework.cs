// Stand-in for WPF's PresentationFramework, used only where the tests run under Mono, which has no
// WPF. Mono refuses to load a class whose base or field types it cannot find, so the preview
// control's classes could not be loaded at all. These empty shells give those types a home; they
// have no behaviour, and nothing is shown through them. On Windows the real PresentationFramework
// is used.

namespace System.Windows.Controls
{
    public class UserControl { }
}

namespace System.Windows
{
    // The font Windows uses for messages; the layout data only reads its name.
    public static class SystemFonts
    {
        public static Media.FontFamily MessageFontFamily { get; } = new Media.FontFamily("Segoe UI");
    }
}
