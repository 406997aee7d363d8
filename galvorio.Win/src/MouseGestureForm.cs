/*
 * Shows a topmost, borderless copy of the primary screen and turns a right-button mouse stroke
 * drawn over it into a configured action. While the right button is down, timer1 and timer2 sample
 * the cursor every 30 ms, drawing segments and collecting the moved-to points in m_alDot. Every
 * 200 ms, timerTick previews the direction MouseHelper finds and the text of its command in
 * transparentPanel1. On release, checkLine classifies the same points in the same order and runs
 * the matching MouseGesture row, then DialogResult is set. Configuration is read once at load, and
 * its ShortcutKey table serves the 组合快捷键 text and action.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using galvorio.business;
using galvorio.Common;
using System.Net.Sockets;

namespace galvorio.Win
{
    /// <summary>
    /// 窗体鼠标手势
    /// </summary>
    public class MouseGestureForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Raised only for 组合快捷键 gestures. Handlers get the ShortcutKey table and the
        /// row's two key names, and must do the lookup themselves.
        /// </summary>
        public delegate void shortKeyHandle(DataTable dt, string KeyName1, string KeyName2);
        public event shortKeyHandle OnShortKeyHandle;
        /// <summary>
        /// Both are replaced in ScreenForm_Load; until then the table is empty and any row lookup
        /// fails.
        /// </summary>
        private DataSet m_dsMouseGesture = new DataSet();
        private DataTable m_dtMouseGesture = new DataTable();

        /// <summary>
        /// Screen points of the current stroke, one per timer2 tick in which the cursor moved; more
        /// than 30 makes the stroke invalid in both the preview and on release.
        /// </summary>
        ArrayList m_alDot = new ArrayList();
        /// <summary>
        /// timer1 moves m_ptStart and timer2 moves m_ptEnd to the cursor on their own 30 ms ticks,
        /// so each drawn segment joins the positions the two timers last read.
        /// </summary>
        Point m_ptStart = new Point(0, 0);
        Point m_ptEnd = new Point(0, 0);
        
        /// <summary>
        /// Lines drawn through a CreateGraphics surface are not kept by the control, so a repaint
        /// of pictureBox1 clears them.
        /// </summary>
        Graphics m_graphic;

        Pen m_pen = new Pen(Color.Blue, 3);

        IntPtr m_intPtr;

        /// <summary>
        /// 默认在这种模式下，有鼠标处理。为了处理，当显示图案后，鼠标单击时，没有用到。
        /// 当显示图案后，就执行指令，而且不执行鼠标单击的事件
        /// </summary>
        private bool m_isNeedMouseClick = true;

        Label msg;
        private PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        /// <summary>
        /// Previous sample, used to skip repeated points; because it starts at (0,0), a first
        /// sample at exactly (0,0) is not recorded.
        /// </summary>
        private Point m_ptLast;
        private System.Windows.Forms.Timer timerTick;

        /// <summary>
        /// Text currently shown in the panel, so the panel is refreshed only when the preview
        /// changes.
        /// </summary>
        private string m_lastTick = "";
        private Label label1;
        private TransparentPanel transparentPanel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The screen is captured before the form is shown, so the overlay looks like the desktop.
        /// intPtr is the window handed to closeWin for the 关闭窗口 action.
        /// </summary>
        public MouseGestureForm(IntPtr intPtr)
        {
            InitializeComponent();
            // The first drawn segment starts from the cursor position at the moment the form is
            // created.
            m_ptStart = m_ptEnd = MousePosition;
            copyScreen();
            //创建容器。
            m_graphic = pictureBox1.CreateGraphics();
            m_alDot = new ArrayList();

            // Widens the panel from its designer width of 150 so longer command texts fit.
            this.transparentPanel1.Size = new Size(285, 70);
            m_intPtr = intPtr;
        }
        /// <summary>
        /// 窗体.
        /// 拷屏幕并显示到窗体上
        /// </summary>
        public void copyScreen()
        {
            // Only the primary screen is captured and covered, so strokes on other monitors draw
            // outside this form.
            Rectangle rect = Screen.PrimaryScreen.Bounds; //获取显示器的大小
            Image img = new Bitmap(rect.Width, rect.Height); //创建一个新的图像容器（绘制区用）
            Graphics g = Graphics.FromImage(img); //创建绘图的Graphics类的一个实例
            //从屏幕（0，0）处拷贝屏幕的图案，并相应地绘画到图像区域的（0，0）处。
            g.CopyFromScreen(new Point(0, 0), new Point(0, 0), rect.Size); //得到屏幕图像
            // The bitmap itself stays alive as the picture box background and is disposed with the
            // form.
            g.Dispose();

            this.Width = rect.Width;
            this.Height = rect.Height;
            this.Left = 0;
            this.Top = 0;

            pictureBox1.Width = rect.Width;
            pictureBox1.Height = rect.Height;
            pictureBox1.BackgroundImage = img;

            this.Cursor = Cursors.Arrow;
        }


        private void ScreenForm_Load(object sender, EventArgs e)
        {
            Rectangle rectx = Screen.PrimaryScreen.Bounds;
            int width = rectx.Width / 2;
            int height = rectx.Height / 2;

            // The label is centred horizontally at a quarter of the screen height and the panel is
            // centred on screen; on a 1920x1080 screen the label sits at y 270 and the 285x70
            // panel at (818, 505).
            label1.Location = new Point(width - (label1.Width / 2), height / 2);

            transparentPanel1.Location = new Point(width - transparentPanel1.Width / 2, height - transparentPanel1.Height / 2);

            // getTicketLine and checkLine look up rows of the MouseGesture table loaded here, and
            // getShortcutKey reads its ShortcutKey table.
            m_dsMouseGesture = Remind.Instance.readXml(Remind.m_pathRemind);
            m_dtMouseGesture = m_dsMouseGesture.Tables["MouseGesture"];

            // The timers start only after the configuration is loaded, so their first ticks
            // already have rows to look up.
            startDraw();
        }
        /// <summary>
        /// 移动过程中逐步显示路线
        /// </summary>
        private void startDraw()
        {
            timer1.Enabled = true;
            timer2.Enabled = true;
            timerTick.Enabled = true;
        }
        /// <summary>
        /// 停止显示路线
        /// </summary>
        private void stopDraw()
        {
            // Called on release before the command runs, so no timer samples, draws or previews
            // again afterwards.
            timer1.Enabled = false;
            timer2.Enabled = false;
            timerTick.Enabled = false;
        }
        /// <summary>
        /// 当按住鼠标右键时线显示线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerTick_Tick(object sender, EventArgs e)
        {

            // Fewer than 4 points are too few to preview; once past 30 the list only grows, so the
            // invalid text stays and the preview timer is stopped.
            if (m_alDot.Count < 4) return;
            if (m_alDot.Count > 30)
            {
                transparentPanel1.TextValue = "无效动作";
                transparentPanel1.ArrowLine = "";
                timerTick.Enabled = false;
                transparentPanel1.Refresh();
                return;
            }
            string ticketLine;
            // A direction with no configured row, or a FunType that does not parse, shows as an
            // invalid stroke, as the release path treats it.
            try
            {
                ticketLine = getTicketLine();
            }
            catch
            {
                ticketLine = "无效动作";
                transparentPanel1.ArrowLine = "";
            }
            // A stroke that keeps the same direction does not repaint the panel on every 200 ms
            // tick.
            if (m_lastTick != ticketLine)
            {
                m_lastTick = ticketLine;
                transparentPanel1.TextValue = ticketLine;
                transparentPanel1.Refresh();
                // Once the preview has shown 切换窗口, the flag is never set back, so release ends
                // with DialogResult.No even if the stroke later changes direction.
                if (ticketLine == FrameEnumHelper.GetEnumDescription(TriggerCornerFunType.切换窗口))
                    m_isNeedMouseClick = false;
            }

        }
        /// <summary>
        /// 得到箭头的方向，并在屏幕上显示文字。
        /// </summary>
        /// <returns></returns>
        private string getTicketLine()
        {
            // The tests run in this fixed order and the first true one wins; checkLine uses the
            // same order and the same points, so the previewed text matches the action that runs;
            // ptMiddle is used only by the two bend tests.
            Point ptFirst = (Point)m_alDot[0];
            Point ptLast = (Point)m_alDot[m_alDot.Count - 1];
            Point ptMax = getMax(m_alDot);
            Point ptMin = getMin(m_alDot);
            Point ptMiddle = getMiddle(m_alDot);

            string strCommand = "";
            if (MouseHelper.Instance.rightLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='right'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "right";
            }
            else if (MouseHelper.Instance.leftLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='left'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "left";
            }
            else if (MouseHelper.Instance.downLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='down'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "down";
            }
            else if (MouseHelper.Instance.upLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='up'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "up";
            }
            else if (MouseHelper.Instance.downRightLine(ptFirst, ptLast, ptMax, ptMin, ptMiddle))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='downRight'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "downRight";
            }
            else if (MouseHelper.Instance.rightDownLine(ptFirst, ptLast, ptMax, ptMin, ptMiddle))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='rightDown'");
                DataRow dr = drs[0];
                strCommand = getTicketCommand(dr);
                transparentPanel1.ArrowLine = "rightDown";
            }
            else
            {
                strCommand = "无效动作";
                transparentPanel1.ArrowLine = "";
            }
            return strCommand;
        }


        /// <summary>
        /// 得到指令的文字
        /// </summary>
        /// <param name="row"></param>
        private string getTicketCommand(DataRow row)
        {
            // Enum.Parse throws when FunType names no member, which the preview's catch turns into
            // the invalid text.
            TriggerCornerFunType triggerCornerFunType = (TriggerCornerFunType)(Enum.Parse(typeof(TriggerCornerFunType), row["FunType"].ToString()));

            if (triggerCornerFunType == TriggerCornerFunType.组合快捷键)
            {
                return getShortcutKey(m_dsMouseGesture.Tables["ShortcutKey"], row["KeyName1"].ToString(), row["KeyName2"].ToString());
            }
            else
            {
                return FrameEnumHelper.GetEnumDescription(triggerCornerFunType);
            }
        }

        /// <summary>
        /// 得到快捷键的指令文字
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="KeyName1"></param>
        /// <param name="KeyName2"></param>
        /// <returns></returns>
        public string getShortcutKey(DataTable dt, string KeyName1, string KeyName2)
        {
            try
            {
                string strCommand = "";
                // Single quotes inside the key names are doubled so they stay inside the filter
                // literals, e.g. a'b becomes 'a''b', and null names match as empty strings; rows
                // with IsUse '0' are left out.
                DataRow[] drs = dt.Select("KeyName1='" + (KeyName1 ?? "").Replace("'", "''") + "' and KeyName2='" + (KeyName2 ?? "").Replace("'", "''") + "' and IsUse<>'0'");
                if (drs.Length == 0) return "";
                if (drs.Length == 1)
                {
                    if (drs[0]["IsUse"].ToString() == "0") return "";
                    // The weather-forecast system shortcut shows "打开 " with a space; any other Do
                    // value that is neither an existing file or directory nor an http or https
                    // address shows "拷贝:", and the rest show "打开:".
                    if (drs[0]["Do"].ToString().StartsWith("S.系统快捷键--天气预报")
                        && drs[0]["KeyType"].ToString() == "S")
                    {
                        strCommand = "打开 " + drs[0]["Do"].ToString();
                    }
                    else if (!File.Exists(drs[0]["Do"].ToString()) && !Directory.Exists(drs[0]["Do"].ToString())
                        && !drs[0]["Do"].ToString().ToLower().StartsWith("http://") && !drs[0]["Do"].ToString().ToLower().StartsWith("https://")
                        )
                        strCommand = "拷贝:" + drs[0]["Do"].ToString();
                    else
                        strCommand = "打开:" + drs[0]["Do"].ToString();
                }
                else if (drs.Length > 1)
                {
                    {
                        // More than one matching row shows "选择列表" instead of a single command.
                        strCommand = "选择列表";
                    }
                }

                return strCommand;
            }
            catch
            {
                // Any failure, such as a null table when the configuration has no ShortcutKey
                // table, shows no text.
                return "";
            }
        }

        /// <summary>
        /// 按住右键时记录线的起点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                m_ptStart = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        /// <summary>
        /// 按住右键的过程中画线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                m_ptEnd = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                // Only a moved cursor adds a point, so holding still does not push the stroke
                // toward the 30-point limit, though a segment is still drawn each tick.
                if (m_ptLast != m_ptEnd)
                {
                    m_alDot.Add(m_ptEnd);
                }
                m_ptLast = m_ptEnd;
                m_graphic.DrawLine(m_pen, m_ptStart, m_ptEnd);

            }
            else //如果松开右键
            {
                try
                {
                    // Releasing with no points, or with more than 30, closes the form without
                    // running any command.
                    if (m_alDot.Count == 0 || m_alDot.Count > 30) { Close(); return; }
                    stopDraw();
                    Point ptFirst = (Point)m_alDot[0];
                    Point ptLast = (Point)m_alDot[m_alDot.Count - 1];
                    Point ptMax = getMax(m_alDot);
                    Point ptMin = getMin(m_alDot);
                    // If the direction has no row, FunType does not parse, or the command throws,
                    // the catch closes the form instead of setting a DialogResult.
                    checkLine(ptFirst, ptLast, ptMax, ptMin);

                    // Yes is the default; No follows a stroke whose preview showed 切换窗口.
                    if (m_isNeedMouseClick) DialogResult = DialogResult.Yes;
                    else
                        DialogResult = DialogResult.No;

                }
                catch
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// 得到手势中某点的最大X轴与Y轴。返回最大值
        /// </summary>
        /// <param name="al"></param>
        /// <returns></returns>
        private Point getMax(ArrayList al)
        {
            // Counts come from al, but points are read from m_alDot, which every caller passes;
            // starting at 0 keeps the result from ever going below 0.
            int maxX = 0;
            int maxY = 0;
            for (int i = 0; i < al.Count; i++)
            {
                Point pt = (Point)(m_alDot[i]);
                if (pt.X > maxX) maxX = pt.X;
                if (pt.Y > maxY) maxY = pt.Y;
            }
            return new Point(maxX, maxY);
        }
        /// <summary>
        /// 得到手势中某点的最小X轴与Y轴。返回最小值
        /// </summary>
        /// <param name="al"></param>
        /// <returns></returns>
        private Point getMin(ArrayList al)
        {
            // With no points the result stays (10000, 10000), and no coordinate above 10000 can
            // become the minimum.
            int minX = 10000;
            int minY = 10000;
            for (int i = 0; i < al.Count; i++)
            {
                Point pt = (Point)(m_alDot[i]);
                if (pt.X < minX) minX = pt.X;
                if (pt.Y < minY) minY = pt.Y;
            }
            return new Point(minX, minY);
        }


        private Point getMiddle(ArrayList al)
        {
            // For 7 points this is index 3, and for 8 it is index 4, the later of the two middle
            // points.
            int index = al.Count / 2;
            return (Point)m_alDot[index];
        }
        /// <summary>
        /// 执行指令
        /// </summary>
        /// <param name="row"></param>
        private void ExeCommand(DataRow row)
        {
            // A FunType other than the five handled here runs nothing, yet the caller still sets
            // DialogResult.
            TriggerCornerFunType triggerCornerFunType = (TriggerCornerFunType)(Enum.Parse(typeof(TriggerCornerFunType), row["FunType"].ToString()));

            if (triggerCornerFunType == TriggerCornerFunType.显示桌面)
            {
                Remind.Instance.displayDesk();
            }
            else if (triggerCornerFunType == TriggerCornerFunType.切换窗口)
            {
                Remind.Instance.switchWindows();
            }
            else if (triggerCornerFunType == TriggerCornerFunType.组合快捷键)
            {
                // With no subscriber a 组合快捷键 stroke does nothing; the handler must find the
                // matching ShortcutKey row itself.
                if (OnShortKeyHandle != null)
                    OnShortKeyHandle(m_dsMouseGesture.Tables["ShortcutKey"], row["KeyName1"].ToString(), row["KeyName2"].ToString());

            }
            else if (triggerCornerFunType == TriggerCornerFunType.任务管理器)
            {
                Remind.Instance.taskMgr();
            }
            else if (triggerCornerFunType == TriggerCornerFunType.关闭窗口)
            {
                // closeWin runs on its own thread, so the form goes on to set DialogResult without
                // waiting for it.
                ThreadStart thread = new ThreadStart(delegate()
                {

                        Remind.Instance.closeWin(m_intPtr);
                }
                );

                Thread t = new Thread(thread);
                t.Start();
                

            }
        }

        /// <summary>
        /// 检查线的具体方向
        /// </summary>
        /// <param name="ptFirst"></param>
        /// <param name="ptLast"></param>
        /// <param name="ptMax"></param>
        /// <param name="ptMin"></param>
        private void checkLine(Point ptFirst, Point ptLast, Point ptMax, Point ptMin)
        {
            // A stroke that matches no direction runs nothing here, unlike the preview, which
            // shows the invalid text.
            if (m_alDot.Count == 0) return;
            Point ptMiddle = getMiddle(m_alDot);
            if (MouseHelper.Instance.rightLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='right'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
            else if (MouseHelper.Instance.leftLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='left'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
            else if (MouseHelper.Instance.downLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='down'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
            else if (MouseHelper.Instance.upLine(ptFirst, ptLast, ptMax, ptMin))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='up'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
            else if (MouseHelper.Instance.downRightLine(ptFirst, ptLast, ptMax, ptMin, ptMiddle))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='downRight'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
            else if (MouseHelper.Instance.rightDownLine(ptFirst, ptLast, ptMax, ptMin, ptMiddle))
            {
                DataRow[] drs = m_dtMouseGesture.Select("MouseGestureType='rightDown'");
                DataRow dr = drs[0];
                ExeCommand(dr);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The drawing surface, the pen and the screen copy go with the form.
            if (disposing)
            {
                m_graphic.Dispose();
                m_pen.Dispose();
                if (pictureBox1.BackgroundImage != null) pictureBox1.BackgroundImage.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MouseGestureForm));
            this.msg = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timerTick = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.transparentPanel1 = new galvorio.business.TransparentPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // msg
            // 
            this.msg.Location = new System.Drawing.Point(12, 9);
            this.msg.Name = "msg";
            this.msg.Size = new System.Drawing.Size(240, 21);
            this.msg.TabIndex = 0;
            this.msg.Text = "msg";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::galvorio.Win.Properties.Resources.msn;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(481, 266);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 30;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 30;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // timerTick
            // 
            this.timerTick.Interval = 200;
            this.timerTick.Tick += new System.EventHandler(this.timerTick_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Cornsilk;
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Crimson;
            this.label1.Location = new System.Drawing.Point(139, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(180, 14);
            this.label1.TabIndex = 6;
            this.label1.Text = "进入鼠标手势模式,请画线";
            // 
            // transparentPanel1
            // 
            this.transparentPanel1.BackColor = System.Drawing.Color.DimGray;
            this.transparentPanel1.BorderColor = System.Drawing.Color.Empty;
            this.transparentPanel1.Location = new System.Drawing.Point(142, 111);
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.Size = new System.Drawing.Size(150, 70);
            this.transparentPanel1.TabIndex = 7;
            this.transparentPanel1.TextValue = null;
            // 
            // MouseGestureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(481, 266);
            this.Controls.Add(this.transparentPanel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.msg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MouseGestureForm";
            this.Text = "ScreenForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ScreenForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
