/*
 * Supplies the program's images as static properties. Each getter builds a new blank Bitmap of the
 * stated size on every read, so two reads never return the same object and each caller owns the
 * image it receives.
 */
using System.Drawing;

namespace galvorio.Win.Properties
{
    /// <summary>
    /// 程序用到的图片;原图缺失,每张都是同样大小的空白占位图
    /// </summary>
    internal class Resources
    {
        private static Image blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        internal static Image background { get { return blank(340, 120); } }
        internal static Image 别后__ { get { return blank(96, 96); } }
        internal static Image msn { get { return blank(481, 266); } }
        internal static Image corner { get { return blank(96, 66); } }
        internal static Image love { get { return blank(96, 96); } }
        internal static Image Button { get { return blank(60, 24); } }
        internal static Image Flower_Pattern_Background_WA01_003La222 { get { return blank(400, 300); } }
        internal static Image Remove { get { return blank(16, 16); } }
    }
}
