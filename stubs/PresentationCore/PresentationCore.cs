// Stand-in for WPF's PresentationCore, used only where the tests run under Mono, which has no WPF.
// Mono refuses to load a class that has a field of a type it cannot find, so the library's data
// classes (layouts, design objects, fonts) could not even be loaded. These shells give those field
// types a home, and colours (plain ARGB values the layout data keeps) work as WPF's do; nothing is
// drawn through them. On Windows the real PresentationCore is used.

namespace System.Windows.Media
{
    public class Typeface
    {
        public FontFamily FontFamily { get; }
        public FontStyle Style { get; }
    }

    // Fonts and font families: a Mono machine has no WPF fonts, so the system list is empty.
    public static class Fonts
    {
        public static Collections.Generic.ICollection<Typeface> SystemTypefaces { get; } = new Typeface[0];
    }

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Source = familyName;
        }

        public string Source { get; }
        public LanguageSpecificStringDictionary FamilyNames { get; } = new LanguageSpecificStringDictionary();
    }

    public sealed class LanguageSpecificStringDictionary
    {
        public Collections.Generic.ICollection<string> Values { get; } = new string[0];
    }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public static bool operator ==(Color color1, Color color2)
        {
            return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
        }

        public static bool operator !=(Color color1, Color color2)
        {
            return !(color1 == color2);
        }

        public override bool Equals(object o)
        {
            return o is Color && this == (Color)o;
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromRgb(0x00, 0x00, 0x00); } }
        public static Color LightGray { get { return Color.FromRgb(0xD3, 0xD3, 0xD3); } }
        public static Color Magenta { get { return Color.FromRgb(0xFF, 0x00, 0xFF); } }
        public static Color Orange { get { return Color.FromRgb(0xFF, 0xA5, 0x00); } }
        public static Color Red { get { return Color.FromRgb(0xFF, 0x00, 0x00); } }
        public static Color Transparent { get { return Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF); } }
        public static Color White { get { return Color.FromRgb(0xFF, 0xFF, 0xFF); } }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource { }
}

namespace System.Windows
{
    public struct FontStyle { }
}

namespace System.Windows.Markup
{
    public class XmlLanguage
    {
        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            return new XmlLanguage();
        }
    }
}
