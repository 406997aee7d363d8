/*
 * Captures the whole desktop as a bitmap and converts colours to and from the Windows COLORREF
 * integer layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galvorio.Common
{
    public static class Win32APICall
    {
        /// <summary>
        /// 整个桌面的截图
        /// </summary>
        public static Bitmap GetDesktop()
        {
            // VirtualScreen spans every monitor, and its Location can be negative when a monitor
            // lies left of or above the primary one. Copying from that Location to Point.Empty
            // still fills the bitmap from its top-left corner.
            Rectangle bounds = SystemInformation.VirtualScreen;
            Bitmap desk = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(desk))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            return desk;
        }

        /// <summary>
        /// 颜色转为Windows的COLORREF值(0x00BBGGRR)
        /// </summary>
        public static int ParseRGB(Color color)
        {
            // Example: R 0x12, G 0x34, B 0x56 gives 0x563412; alpha is dropped.
            return color.R | (color.G << 8) | (color.B << 16);
        }

        /// <summary>
        /// COLORREF值转为颜色
        /// </summary>
        public static Color RGB(int color)
        {
            // The top byte is ignored, and the colour returned is always fully opaque.
            return Color.FromArgb(color & 0xFF, (color >> 8) & 0xFF, (color >> 16) & 0xFF);
        }
    }
}
