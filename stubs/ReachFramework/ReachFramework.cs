// Stand-in for WPF's ReachFramework, used only where the tests run under Mono, which has no WPF
// printing. Mono refuses to load a class that has a field of a type it cannot find, so a layout's
// design settings, which keep a print ticket, could not be loaded. This empty shell gives that field
// type a home; it has no behaviour. On Windows the real ReachFramework is used.

namespace System.Printing
{
    public sealed class PrintTicket
    {
        public PrintTicket Clone()
        {
            return new PrintTicket();
        }
    }
}
