using System.Drawing;
using System.Globalization;
using SmartX.Controls.TableControl.TableControl.Common.VisualModels;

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
}
