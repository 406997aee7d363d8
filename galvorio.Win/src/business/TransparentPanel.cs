/*
 * Draws the panel itself. It shows the part of the parent's background image that lies behind the
 * panel and dims it with a semi-transparent fill of BackColor. On top it draws an optional border,
 * a white arrow in a square on the left, and word-wrapped text to the arrow's right. The arrow
 * shape comes from the ArrowLine string, and unknown values draw no arrow.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galvorio.business
{
    /// <summary>
    /// 鼠标手势的提示框:透出下面的画面,画出手势方向的箭头和指令文字
    /// </summary>
    public class TransparentPanel : Panel
    {
        private string m_arrowLine = "";

        public TransparentPanel()
        {
            // UserPaint and AllPaintingInWmPaint send all drawing through the two overrides, and
            // double buffering avoids flicker. The property setters do not invalidate, so a caller
            // must trigger the repaint.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// 显示的指令文字
        /// </summary>
        public string TextValue { get; set; }

        /// <summary>
        /// 箭头方向:right、left、down、up、downRight、rightDown,空为不画
        /// </summary>
        public string ArrowLine
        {
            get { return m_arrowLine; }
            // Null is stored as an empty string, so the switch in arrowPoints never sees null.
            set { m_arrowLine = value ?? ""; }
        }

        public Color BorderColor { get; set; }

        /// <summary>
        /// 先画出父窗体在此处的背景,再盖上半透明的底色
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Parent != null && Parent.BackgroundImage != null)
                e.Graphics.DrawImage(Parent.BackgroundImage, ClientRectangle, Bounds, GraphicsUnit.Pixel);
            // An alpha of 160 out of 255 keeps BackColor mostly opaque over that image.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(160, BackColor)))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (!BorderColor.IsEmpty)
                using (Pen border = new Pen(BorderColor))
                    g.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            // The arrow box is a square with side Height-20 and a 10-pixel margin. A 60-pixel-high
            // panel gives a 40-pixel square at (10,10), with the text starting at x=60.
            int size = Height - 20;
            Point[] arrow = arrowPoints(new Rectangle(10, 10, size, size));
            if (arrow != null)
                using (Pen pen = new Pen(Color.White, 3))
                {
                    g.DrawLines(pen, arrow);
                    // The head follows the last segment, so the two L shapes get their head on the
                    // final leg.
                    drawHead(g, arrow[arrow.Length - 2], arrow[arrow.Length - 1]);
                }
            if (!string.IsNullOrEmpty(TextValue))
                TextRenderer.DrawText(g, TextValue, Font, new Rectangle(size + 20, 0, Width - size - 24, Height), Color.White,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        private Point[] arrowPoints(Rectangle r)
        {
            // Straight arrows run through the middle of the box; downRight and rightDown are L
            // shapes that start at its top-left corner.
            int midX = r.Left + r.Width / 2, midY = r.Top + r.Height / 2;
            switch (m_arrowLine)
            {
                case "right": return new Point[] { new Point(r.Left, midY), new Point(r.Right, midY) };
                case "left": return new Point[] { new Point(r.Right, midY), new Point(r.Left, midY) };
                case "down": return new Point[] { new Point(midX, r.Top), new Point(midX, r.Bottom) };
                case "up": return new Point[] { new Point(midX, r.Bottom), new Point(midX, r.Top) };
                case "downRight": return new Point[] { new Point(r.Left, r.Top), new Point(r.Left, r.Bottom), new Point(r.Right, r.Bottom) };
                case "rightDown": return new Point[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom) };
            }
            return null;
        }

        /// <summary>
        /// 在线段终点画一个三角形箭头
        /// </summary>
        private static void drawHead(Graphics g, Point from, Point to)
        {
            // Sign reduces the direction to -1, 0 or 1, which fits because every segment is
            // horizontal or vertical. The head's back corners sit 8 pixels behind the tip and 6 to
            // either side, so a rightward segment ending at (50,30) gives (42,24) and (42,36).
            int dx = System.Math.Sign(to.X - from.X), dy = System.Math.Sign(to.Y - from.Y);
            Point[] head = { to, new Point(to.X - 8 * dx - 6 * dy, to.Y - 8 * dy - 6 * dx), new Point(to.X - 8 * dx + 6 * dy, to.Y - 8 * dy + 6 * dx) };
            g.FillPolygon(Brushes.White, head);
        }
    }
}
