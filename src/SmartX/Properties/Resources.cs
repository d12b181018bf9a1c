/*
 * Supplies the terminal's fixed texts, pictures, icons, cursor files and default workspace through
 * static properties, and each getter builds its result anew on every call. Pictures are 16-pixel
 * Bitmaps, either blank or holding an antialiased filled circle. Icons start from one transparent
 * .ico byte image built once during type initialization, which is either wrapped as is or copied
 * and painted with a round dot. Cursor files and the workspace are byte arrays read from manifest
 * resources that share one name prefix, so a missing resource fails only when its property is
 * read. Every Icon and Bitmap returned is a new object that nothing here keeps or disposes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace SmartX.Properties
{
    /// <summary>
    /// The texts, images, icons, cursors and default workspace of the terminal. Images and icons
    /// are plain placeholders drawn here; the cursors and the default workspace are files
    /// embedded under SmartX.Properties.Resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Width and height in pixels of every drawn picture and icon. The icon header stores it in
        /// single bytes and DotIcon centres its dot at 7.5, so both depend on this value being 16.
        /// A value of 256 or more would be cut short by the byte casts.
        /// </summary>
        private const int ImageSize = 16;

        /// <summary>
        /// A 16x16 32-bit icon file with every pixel transparent.
        /// </summary>
        private static readonly byte[] blankIcon = MakeBlankIcon();

        /// <summary>
        /// Writes a complete .ico file by hand: a 6-byte ICONDIR, one 16-byte ICONDIRENTRY, a
        /// 40-byte BITMAPINFOHEADER, then the 32-bit colour rows and the 1-bit AND mask, all of
        /// them zero. With ImageSize 16 the file is 22 + 40 + 1024 + 64 = 1150 bytes, and the pixel
        /// data starts at byte 62, which DotIcon relies on. BinaryWriter writes little-endian, as
        /// the format requires.
        /// </summary>
        private static byte[] MakeBlankIcon()
        {
            // Colour data: 16 × 16 pixels × 4 bytes (blue, green, red, alpha) = 1024 bytes.
            int pixels = ImageSize * ImageSize * 4;
            // AND mask: one bit per pixel, with each row padded to 4 bytes. A 16-pixel row needs 2
            // bytes, padded to 4, and 16 rows give 64. ImageSize * 4 equals this only while a row
            // fits in 32 bits.
            int mask = ImageSize * 4;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // ICONDIR and the one ICONDIRENTRY.
                writer.Write((short)0);
                // Resource type 1 marks an icon (2 would be a cursor); it is followed by an image
                // count of 1.
                writer.Write((short)1);
                writer.Write((short)1);
                // Width and height as single bytes; in this format a 0 would mean 256.
                writer.Write((byte)ImageSize);
                writer.Write((byte)ImageSize);
                // No palette (0 colours), then a reserved zero byte.
                writer.Write((byte)0);
                writer.Write((byte)0);
                // One colour plane at 32 bits per pixel.
                writer.Write((short)1);
                writer.Write((short)32);
                // Size of the image data that follows the directory: 40 + 1024 + 64 = 1128 bytes.
                writer.Write(40 + pixels + mask);
                // Offset of the image data from the start of the file: 6 bytes of ICONDIR plus 16
                // of the entry = 22.
                writer.Write(22);
                // BITMAPINFOHEADER; the height counts the colour rows and the mask rows.
                writer.Write(40);
                // Width 16; the height written next is the doubled value the header expects.
                writer.Write(ImageSize);
                writer.Write(ImageSize * 2);
                // Planes and bit count repeat the entry's 1 and 32.
                writer.Write((short)1);
                writer.Write((short)32);
                // Compression 0 (BI_RGB), so the rows are stored uncompressed.
                writer.Write(0);
                // Size of the colour data only, 1024; the mask is not counted here.
                writer.Write(pixels);
                // Horizontal and vertical resolution, colours used and important colours, all left
                // 0.
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                // Zero-filled colour and mask bytes: alpha 0 makes every pixel fully transparent.
                writer.Write(new byte[pixels + mask]);
                // ToArray reads the MemoryStream directly, so anything the writer still holds must
                // be pushed into the stream first.
                writer.Flush();
                // ToArray copies the bytes out, so the array stays valid after the using blocks
                // dispose the stream and the writer.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Each call wraps the shared template in a fresh stream, so the Icon is new while the
        /// template bytes are never written to.
        /// </summary>
        private static Icon BlankIcon()
        {
            return new Icon(new MemoryStream(blankIcon));
        }

        /// <summary>
        /// A 16x16 icon holding a dot of the colour: the icons of a window's follow state, grey
        /// while it keeps its own symbol or account, green while it follows the selection.
        /// </summary>
        private static Icon DotIcon(Color color)
        {
            // Clone so the shared template stays transparent; painting it directly would put this
            // dot into every later BlankIcon and DotIcon.
            var data = (byte[])blankIcon.Clone();
            for (int y = 0; y < ImageSize; y++)
                for (int x = 0; x < ImageSize; x++)
                {
                    // Offsets from the centre of the 16-pixel square, which lies between pixels 7
                    // and 8.
                    double dx = x - 7.5, dy = y - 7.5;
                    // Keeps the pixels within radius 5 (5² = 25). Along row 7, x = 3 gives 4.5² +
                    // 0.5² = 20.5 and is painted, while x = 2 gives 5.5² + 0.5² = 30.5 and is
                    // skipped, so that row spans x = 3..12.
                    if (dx * dx + dy * dy > 25)
                        continue;
                    // Pixel data starts after 22 bytes of directory and 40 of header, at byte 62.
                    // Icon rows are stored bottom-up, so y here counts from the bottom row; the
                    // dot is symmetric, so this changes nothing.
                    int i = 62 + (y * ImageSize + x) * 4;
                    // Bytes go in blue, green, red, alpha order. Alpha 255 makes the pixel opaque,
                    // while untouched pixels keep alpha 0.
                    data[i] = color.B;
                    data[i + 1] = color.G;
                    data[i + 2] = color.R;
                    data[i + 3] = 255;
                }
            return new Icon(new MemoryStream(data));
        }

        /// <summary>
        /// new Bitmap(w, h) gives a 32-bit ARGB image whose pixels start fully transparent.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(ImageSize, ImageSize);
        }

        private static Bitmap Circle(Color color)
        {
            var bitmap = Blank();
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                // Antialiasing blends the circle's edge into the transparent background instead of
                // leaving a stepped outline.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Ellipse at (2, 2) with width and height 16 - 5 = 11, so it covers 2..13 and
                // leaves two empty pixels on each side. Its centre falls at 7.5, the same as
                // DotIcon's dot.
                g.FillEllipse(brush, 2, 2, ImageSize - 5, ImageSize - 5);
            }
            // The Graphics and brush are already disposed at this point; the bitmap itself goes to
            // the caller.
            return bitmap;
        }

        /// <summary>
        /// Reads a whole manifest resource into a new array on every call with nothing cached, so a
        /// caller may change the bytes without affecting other callers.
        /// </summary>
        private static byte[] ReadEmbedded(string name)
        {
            // The name given is only the part after the fixed prefix, so "COFist.cur" is looked up
            // as "SmartX.Properties.Resources.COFist.cur"; the lookup is case-sensitive.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("SmartX.Properties.Resources." + name))
            {
                // A missing resource comes back as null and is turned into an exception that names
                // it. The exception is thrown when the property is read, not at start-up.
                if (stream == null)
                    throw new InvalidOperationException("Resource " + name + " is missing.");
                // The buffer is sized from the stream's Length and filled by a single Read.
                var data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                return data;
            }
        }

        #region Тексты

        /// <summary>
        /// The three warning texts are fixed Russian literals, returned as they stand and not
        /// looked up per culture.
        /// </summary>
        internal static string AutoStopWarning1
        {
            get { return "Автоматические стоп-приказы и тейк-профиты выставляет терминал, а не сервер брокера."; }
        }

        internal static string AutoStopWarning2
        {
            get { return "Они выставляются, только пока терминал запущен и соединен с сервером: при обрыве связи позиция остается без защиты."; }
        }

        internal static string AutoStopWarning3
        {
            get { return "Проверяйте выставленные защитные приказы в таблице заявок."; }
        }

        #endregion

        /// <summary>
        /// The workspace loaded when none is chosen: the "Торговля" desktop with the quotes table
        /// and the log.
        /// </summary>
        internal static byte[] defaultWorkspace
        {
            // Reads defaultWorkspace.xml from the manifest on each access. If it is not embedded,
            // InvalidOperationException is thrown at that moment.
            get { return ReadEmbedded("defaultWorkspace.xml"); }
        }

        #region Курсоры

        /// <summary>
        /// The cursor properties return raw .cur file bytes, not Cursor objects. Each read returns
        /// a fresh array, and the two VC… files below are read the same way.
        /// </summary>
        internal static byte[] COCycleLines
        {
            get { return ReadEmbedded("COCycleLines.cur"); }
        }

        internal static byte[] COFibo
        {
            get { return ReadEmbedded("COFibo.cur"); }
        }

        internal static byte[] COFiboArcs
        {
            get { return ReadEmbedded("COFiboArcs.cur"); }
        }

        internal static byte[] COFiboExp
        {
            get { return ReadEmbedded("COFiboExp.cur"); }
        }

        internal static byte[] COFiboFan
        {
            get { return ReadEmbedded("COFiboFan.cur"); }
        }

        internal static byte[] COFist
        {
            get { return ReadEmbedded("COFist.cur"); }
        }

        internal static byte[] COHand
        {
            get { return ReadEmbedded("COHand.cur"); }
        }

        internal static byte[] COHorLine
        {
            get { return ReadEmbedded("COHorLine.cur"); }
        }

        internal static byte[] COLabel
        {
            get { return ReadEmbedded("COLabel.cur"); }
        }

        internal static byte[] CORectangle
        {
            get { return ReadEmbedded("CORectangle.cur"); }
        }

        internal static byte[] COTradingRange
        {
            get { return ReadEmbedded("COTradingRange.cur"); }
        }

        internal static byte[] COTrendLine
        {
            get { return ReadEmbedded("COTrendLine.cur"); }
        }

        internal static byte[] COVerLine
        {
            get { return ReadEmbedded("COVerLine.cur"); }
        }

        internal static byte[] VCHorsScale
        {
            get { return ReadEmbedded("VCHorsScale.cur"); }
        }

        internal static byte[] VCVertScale
        {
            get { return ReadEmbedded("VCVertScale.cur"); }
        }

        #endregion

        #region Значки

        /// <summary>
        /// Icons without a dot are the plain transparent template, returned as a new Icon on each
        /// read.
        /// </summary>
        internal static Icon alerts
        {
            get { return BlankIcon(); }
        }

        internal static Icon brouser
        {
            get { return BlankIcon(); }
        }

        /// <summary>
        /// The gray version of a pair; its _green neighbour draws the same 10-pixel-wide dot in
        /// LimeGreen.
        /// </summary>
        internal static Icon chart_my
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon chart_my_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon close_position_my
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon close_position_my_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon information
        {
            get { return BlankIcon(); }
        }

        internal static Icon logi
        {
            get { return BlankIcon(); }
        }

        internal static Icon open_position_my
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon open_position_my_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon sdelki_clienta
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon sdelki_clienta_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon sostoynie_scheta_my
        {
            get { return BlankIcon(); }
        }

        internal static Icon stakan_my
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon stakan_my_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon ticks_my
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon ticks_my_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        internal static Icon zayvki
        {
            get { return DotIcon(Color.Gray); }
        }

        internal static Icon zayvki_green
        {
            get { return DotIcon(Color.LimeGreen); }
        }

        #endregion

        #region Рисунки

        /// <summary>
        /// Pictures without a shape are empty transparent bitmaps, one new Bitmap per read.
        /// </summary>
        internal static Bitmap alerts_png
        {
            get { return Blank(); }
        }

        internal static Bitmap Bands
        {
            get { return Blank(); }
        }

        internal static Bitmap Bars_menu
        {
            get { return Blank(); }
        }

        internal static Bitmap BarsWM_menu
        {
            get { return Blank(); }
        }

        internal static Bitmap BarsWP_menu
        {
            get { return Blank(); }
        }

        internal static Bitmap black_carret
        {
            get { return Blank(); }
        }

        internal static Bitmap Candles
        {
            get { return Blank(); }
        }

        /// <summary>
        /// The four circle pictures differ only in colour, and each read draws a new one.
        /// </summary>
        internal static Bitmap circle_green
        {
            get { return Circle(Color.LimeGreen); }
        }

        internal static Bitmap circle_grey
        {
            get { return Circle(Color.Gray); }
        }

        internal static Bitmap circle_red
        {
            get { return Circle(Color.Red); }
        }

        internal static Bitmap circle_yellow
        {
            get { return Circle(Color.Gold); }
        }

        internal static Bitmap close_position_png
        {
            get { return Blank(); }
        }

        internal static Bitmap connect
        {
            get { return Blank(); }
        }

        internal static Bitmap disconnect
        {
            get { return Blank(); }
        }

        internal static Bitmap document_plain_new
        {
            get { return Blank(); }
        }

        internal static Bitmap en_lang
        {
            get { return Blank(); }
        }

        internal static Bitmap excel
        {
            get { return Blank(); }
        }

        internal static Bitmap flash_png
        {
            get { return Blank(); }
        }

        internal static Bitmap Help
        {
            get { return Blank(); }
        }

        internal static Bitmap information_png
        {
            get { return Blank(); }
        }

        internal static Bitmap kotirovky_mx_png
        {
            get { return Blank(); }
        }

        internal static Bitmap logi_png
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_clone
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_cycle_lines
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_fibo
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_fibo_arcs
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_fibo_expansion
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_fibo_fan
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_fibo_timezone
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_gotoend
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_h_zoom_in
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_h_zoom_out
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_horline
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_indicator
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_label
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_left
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_rectangle
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_right
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_tradingRange
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_trendline
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_v_autoscale
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_v_zoom_in
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_v_zoom_out
        {
            get { return Blank(); }
        }

        internal static Bitmap m_co_vertline
        {
            get { return Blank(); }
        }

        internal static Bitmap m_col_verhorline
        {
            get { return Blank(); }
        }

        internal static Bitmap Open
        {
            get { return Blank(); }
        }

        internal static Bitmap open_position_png
        {
            get { return Blank(); }
        }

        internal static Bitmap plugin_deficon
        {
            get { return Blank(); }
        }

        internal static Bitmap Print
        {
            get { return Blank(); }
        }

        internal static Bitmap Properties
        {
            get { return Blank(); }
        }

        internal static Bitmap ru_lang
        {
            get { return Blank(); }
        }

        internal static Bitmap Save
        {
            get { return Blank(); }
        }

        internal static Bitmap sdelki_clienta_png
        {
            get { return Blank(); }
        }

        internal static Bitmap sostoyniesoedineniy1_my
        {
            get { return Blank(); }
        }

        internal static Bitmap sostoyniesoedineniy2_my
        {
            get { return Blank(); }
        }

        internal static Bitmap sostoyniesoedineniy3_my
        {
            get { return Blank(); }
        }

        internal static Bitmap sostoyniesoedineniy_png
        {
            get { return Blank(); }
        }

        internal static Bitmap Template
        {
            get { return Blank(); }
        }

        internal static Bitmap zayvki_png
        {
            get { return Blank(); }
        }

        #endregion
    }
}
