// Stand-in for WPF's System.Windows.Media.ColorConverter (PresentationCore), which Mono lacks: "#AARRGGBB" or "#RRGGBB" to a boxed Color.
using System.Globalization;

namespace System.Windows.Media
{
    public class ColorConverter
    {
        public static object ConvertFromString(string value)
        {
            var hex = value.TrimStart('#');
            var argb = uint.Parse(hex.Length == 6 ? "FF" + hex : hex, NumberStyles.HexNumber);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
