using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace galvorio.Common
{
    /// <summary>
    /// 鼠标手势的方向判断与鼠标操作
    /// </summary>
    public class MouseHelper
    {
        private static MouseHelper instance_ = null;

        public static MouseHelper Instance
        {
            get
            {
                lock (typeof(MouseHelper))
                {
                    if (instance_ == null)
                        instance_ = new MouseHelper();
                }
                return instance_;
            }
        }

        [DllImport("user32.dll")]
        public static extern int SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        public static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

        [Flags]
        public enum MouseEventFlag : uint
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100,
            Wheel = 0x0800,
            VirtualDesk = 0x4000,
            Absolute = 0x8000
        }

        /// <summary>
        /// 一笔的最短长度(像素)
        /// </summary>
        private const int MinLength = 30;

        /// <summary>
        /// 从a到b是否主要朝(dx,dy)方向:该方向上至少MinLength,且是另一方向偏移的两倍以上
        /// </summary>
        private static bool isStroke(Point a, Point b, int dx, int dy)
        {
            int along = (b.X - a.X) * dx + (b.Y - a.Y) * dy;
            int across = Math.Abs((b.X - a.X) * dy) + Math.Abs((b.Y - a.Y) * dx);
            return along >= MinLength && along > 2 * across;
        }

        /// <summary>
        /// 直线:首尾朝该方向,并且整笔在另一方向上的摆动不超过长度的一半(L形不算)
        /// </summary>
        private static bool isLine(Point first, Point last, Point max, Point min, int dx, int dy)
        {
            int length = (last.X - first.X) * dx + (last.Y - first.Y) * dy;
            int swing = dx != 0 ? max.Y - min.Y : max.X - min.X;
            return isStroke(first, last, dx, dy) && 2 * swing <= length;
        }

        public bool rightLine(Point first, Point last, Point max, Point min) { return isLine(first, last, max, min, 1, 0); }
        public bool leftLine(Point first, Point last, Point max, Point min) { return isLine(first, last, max, min, -1, 0); }
        public bool downLine(Point first, Point last, Point max, Point min) { return isLine(first, last, max, min, 0, 1); }
        public bool upLine(Point first, Point last, Point max, Point min) { return isLine(first, last, max, min, 0, -1); }

        /// <summary>
        /// 先向下再向右:起点到中点向下,中点到终点向右
        /// </summary>
        public bool downRightLine(Point first, Point last, Point max, Point min, Point middle)
        {
            return isStroke(first, middle, 0, 1) && isStroke(middle, last, 1, 0);
        }

        /// <summary>
        /// 先向右再向下
        /// </summary>
        public bool rightDownLine(Point first, Point last, Point max, Point min, Point middle)
        {
            return isStroke(first, middle, 1, 0) && isStroke(middle, last, 0, 1);
        }
    }
}
