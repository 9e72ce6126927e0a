// Stand-in for WPF's PresentationCore, used only where the tests run under Mono, which has no WPF.
// Mono refuses to load a class that has a field of a type it cannot find, so the library's data
// classes (layouts, design objects, fonts) could not even be loaded. These empty shells give
// those field types a home; they have no behaviour, and no test draws anything through them.
// On Windows the real PresentationCore is used.

namespace System.Windows.Media
{
    public class Typeface { }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource { }
}
