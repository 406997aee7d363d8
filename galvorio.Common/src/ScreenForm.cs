/*
 * Captures a screen region by grabbing the whole desktop once and showing it as the background of
 * a borderless top-most form, so the user drags over a frozen image. Mouse down records the anchor
 * point. Dragging with the left button updates a normalized rectangle and repaints a red outline.
 * Releasing the left button copies that part of the saved bitmap to the clipboard and closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galvorio.Common
{
    /// <summary>
    /// 屏幕截图:拖出一个区域,松开鼠标时复制到剪贴板;Esc或右键取消
    /// </summary>
    public class ScreenForm : Form
    {
        private Bitmap m_desk;
        private Point m_start;
        private Rectangle m_selection = Rectangle.Empty;

        public ScreenForm()
        {
            m_desk = Win32APICall.GetDesktop();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = SystemInformation.VirtualScreen;
            BackgroundImage = m_desk;
            TopMost = true;
            ShowInTaskbar = false;
            Cursor = Cursors.Cross;
            DoubleBuffered = true;
            KeyPreview = true;
            // KeyPreview lets the form receive Escape, which closes it without copying anything.
            KeyDown += delegate (object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                Close();
            m_start = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Min and Max normalize the corners, so dragging up or left still gives a positive
                // size; e.g. from (100,80) to (40,120) gives left 40, top 80, width 60, height 40.
                m_selection = Rectangle.FromLTRB(Math.Min(m_start.X, e.X), Math.Min(m_start.Y, e.Y), Math.Max(m_start.X, e.X), Math.Max(m_start.Y, e.Y));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A selection with zero width or height is not copied, and the form stays open.
            if (e.Button == MouseButtons.Left && m_selection.Width > 0 && m_selection.Height > 0)
            {
                using (Bitmap part = m_desk.Clone(m_selection, m_desk.PixelFormat))
                    Clipboard.SetImage(part);
                Close();
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_selection.IsEmpty)
                using (Pen pen = new Pen(Color.Red, 2))
                    e.Graphics.DrawRectangle(pen, m_selection);
        }

        protected override void Dispose(bool disposing)
        {
            // The form owns the desktop bitmap and disposes it along with itself.
            if (disposing && m_desk != null)
                m_desk.Dispose();
            base.Dispose(disposing);
        }
    }
}
