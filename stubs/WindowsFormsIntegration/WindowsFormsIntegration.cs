// Stand-in for WPF's WindowsFormsIntegration, used only where the tests run under Mono, which has
// no WPF. Mono refuses to load a class that has a field of a type it cannot find, so the Windows
// Forms control that hosts the preview could not be loaded at all. This empty shell gives that
// field type a home; it has no behaviour. On Windows the real WindowsFormsIntegration is used.

namespace System.Windows.Forms.Integration
{
    public class ElementHost { }
}
