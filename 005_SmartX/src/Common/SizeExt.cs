using System.Drawing;
using System.Globalization;

namespace SmartX.Common
{
    /// <summary>
    /// A size kept in a setting as "width;height"; an empty or unreadable setting reads as
    /// Size.Empty.
    /// </summary>
    public static class SizeExt
    {
        public static string Serialize(Size size)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", size.Width, size.Height);
        }

        public static Size Deserialize(string text)
        {
            int a, b;
            return PointExt.TryParsePair(text, out a, out b) ? new Size(a, b) : Size.Empty;
        }
    }

    /// <summary>
    /// A point kept in a setting as "x;y"; an empty or unreadable setting reads as Point.Empty.
    /// </summary>
    public static class PointExt
    {
        public static string Serialize(Point point)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", point.X, point.Y);
        }

        public static Point Deserialize(string text)
        {
            int a, b;
            return TryParsePair(text, out a, out b) ? new Point(a, b) : Point.Empty;
        }

        internal static bool TryParsePair(string text, out int a, out int b)
        {
            a = b = 0;
            if (string.IsNullOrEmpty(text))
                return false;
            string[] parts = text.Split(';');
            return parts.Length == 2
                && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out a)
                && int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out b);
        }
    }
}
