/*
 * A note editor that shows one note at a time from the "FastMemo" table of an XML data set, and
 * lets the user step through notes, save, search, tag subjects, number paragraphs, edit full
 * screen and send a selection by mail. Only one instance runs at a time: a second process sends
 * the string "Front" through WM_COPYDATA to the window titled 速记本, and WndProc in the running
 * instance brings its form to the front. m_index picks the row. m_memoRtf is a snapshot of the RTF
 * as last loaded or saved, which the navigation buttons, the save button and FormClosing compare
 * with to detect unsaved edits. Each load or save ends by calling getFastMemoSubject, which
 * rebuilds the subject combo from <*…*> marks in the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using galvorio.Common;

namespace FastMemo
{
    /// <summary>
    /// The form reads and writes rows of the "FastMemo" table through xmlHelper at m_pathMenology,
    /// using the columns index, MemoRtf and MemoContent.
    /// </summary>
    public class cForm1 : Form
    {
        #region private variable
        private const int WM_COPYDATA = 74; //0x004A
        //系统消息此消息用于发送一个只读数据缓冲区到一个目标进程的指定窗口过程(window procedure)。
        private string m_memoRtf;
        /// <summary>
        /// Form and box of the full-screen copy; the box is the one menuBox returns while the form
        /// is visible.
        /// </summary>
        private Form m_frmMaxFastMemo;
        private RichTextBox m_rtbMaxFastMemo;
        /// <summary>
        /// Position of the shown row among the table's rows; previous and next wrap it within
        /// 0..rowCount-1.
        /// </summary>
        private int m_index = 0;//索引
        private string m_indexString = "00";//索引字符串
        /// <summary>
        /// Caret offset recorded by insertParagraph, used afterwards to reselect or restore the
        /// insertion point.
        /// </summary>
        private int m_MemoIndex;
        /// <summary>
        /// Count of full-screen toggles; its parity decides whether the copy is opened or closed.
        /// </summary>
        private int m_fullScreenClicks = 0;

        /// <summary>
        /// Subject marks keyed by their start offset in the text, valued by the marked text with
        /// its markers.
        /// </summary>
        private SortedList m_htFastMemo = new SortedList();
        private RichTextBox richTextBox1;
        private ToolStrip tsMain;
        private ToolStripButton btnClose;
        private ToolStripButton btnSave;
        private ToolStripButton btnEmailSet;
        private System.Windows.Forms.Timer timer1;
        private ContextMenuStrip cmsFastMemo;
        private ToolStripMenuItem 字体与颜色ToolStripMenuItem;
        private ToolStripMenuItem 全屏ToolStripMenuItem;
        private ToolStripButton btmNext;
        private ToolStripButton btnLast;
        private ToolStripTextBox toolStripTextBox1;
        private galvorio.Win.CComboBox cbxFastMemoSubject;
        private ToolStripMenuItem 插入段落ToolStripMenuItem;
        private ToolStripMenuItem 发送选中文本ToolStripMenuItem;
        private ToolStripMenuItem 添加主题ToolStripMenuItem;
        private Label lblSubject;
        private ToolStripButton btnSearch;
        private ToolStripTextBox txtSearch;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region constructor

        //构造函数
        /// <summary>
        /// 用文件打开:文件的文字接在速记的后面(保存后才写入速记)
        /// </summary>
        public cForm1(string filePath) : this()
        {
            // This handler is added after InitializeComponent has subscribed Form1_Load, so it
            // runs after the note is loaded and m_memoRtf is taken. The file text therefore counts
            // as an unsaved change until it is saved.
            this.Load += delegate
            {
                richTextBox1.AppendText(System.IO.File.ReadAllText(filePath));
                richTextBox1.SelectionStart = richTextBox1.Text.Length;
            };
        }

        public cForm1()
        {
            // The current process also counts, so a second instance sees a count of at least 2.
            if (isRepeatProcess("FastMemo"))
            {
                string str = "Front";
                // FindWindow returns 0 when no top-level window has this exact title.
                int hd = FindWindow(null, "速记本");
                if (hd != 0)
                {
                    // cbData is the length in ANSI bytes plus one for the terminating null,
                    // matching lpData's LPStr marshaling.
                    byte[] sarr = System.Text.Encoding.Default.GetBytes(str);
                    int len = sarr.Length;
                    COPYDATASTRUCT cds;
                    cds.dwData = (IntPtr)100;
                    cds.lpData = str;
                    cds.cbData = len + 1;
                    // SendMessage blocks until the running instance's WndProc has handled the
                    // message.
                    SendMessage(hd, WM_COPYDATA, 0, ref cds);
                }

                Close();
            }
            else
            {
                // InitializeComponent runs only for the first instance, which builds the controls
                // and wires every event handler.
                InitializeComponent();
                StyleHelper.Instance.SetStyle(tsMain);
                tsMain.BackColor = lblSubject.BackColor = Remind.m_ColorControlOnTsMainLight;
            }
        }

        #endregion

        #region function

        /// <summary>
        /// Loads the row for m_index, rebuilds the subject list, and ensures the text ends with a
        /// blank line. The caret goes to the end, and the snapshot is taken only after the newlines
        /// are appended, so that padding does not count as an edit. The toolbar preview then shows
        /// the first 20 characters: a 35-character note shows characters 0 to 19.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            //将Memo中内容显示在richTextBox1中
            DataSet ds = new DataSet();
            ds.Merge(xmlHelper.Instance.readXml(xmlHelper.Instance.m_pathMenology));
            DataTable dt = ds.Tables["FastMemo"];
            // The filter matches the index stored either plainly or padded to two digits: m_index
            // 3 matches '3' or '03'.
            DataRow[] dr = dt.Select("index='" + m_index + "' or index='" + IndexString + "'");
            if (dr.Length > 0)
                richTextBox1.Rtf = dr[0]["MemoRtf"].ToString();
            getFastMemoSubject();
            // The box's Text uses \n for line breaks, so two trailing \n mean a blank last line.
            if (!richTextBox1.Text.EndsWith("\n\n"))
                richTextBox1.AppendText(System.Environment.NewLine + System.Environment.NewLine);
            richTextBox1.Focus();
            richTextBox1.SelectionStart = richTextBox1.Text.Length;
            m_memoRtf = richTextBox1.Rtf;
            if (richTextBox1.Text.Length > 20)
                toolStripTextBox1.Text = richTextBox1.Text.Substring(0, 20);
            else
                toolStripTextBox1.Text = richTextBox1.Text;

            // The handler ignores its arguments, so passing null lays out the label and combo once
            // at load.
            Form1_Resize(null, null);
        }

        /// <summary>
        /// Steps to the previous note after the same unsaved-change check as the next button. The
        /// XML is read again so the row count is current. With 5 rows, index 0 goes to 4 and index
        /// 3 goes to 2. With no rows the index is kept and no row matches, so the box keeps its
        /// text.
        /// </summary>
        private void btnLast_Click(object sender, EventArgs e)
        {

            // When both trimmed RTF strings are longer than 3 characters, they are compared
            // without their last three characters; otherwise they are compared in full.
            if ((m_memoRtf.Trim().Length > 3 && richTextBox1.Rtf.Trim().Length > 3))
            {
                if (m_memoRtf.Trim().Substring(0, m_memoRtf.Trim().Length - 3) != richTextBox1.Rtf.Trim().Substring(0, richTextBox1.Rtf.Trim().Length - 3))
                {
                    MessageBox.Show("数据已经改变，请先保存!");
                    return;
                }
            }
            else
            {
                if (m_memoRtf.Trim() != richTextBox1.Rtf.Trim())
                {
                    MessageBox.Show("数据已经改变，请先保存!");
                    return;
                }
            }


            DataSet ds = new DataSet();
            ds.Merge(xmlHelper.Instance.readXml(xmlHelper.Instance.m_pathMenology));
            int rowCount = ds.Tables["FastMemo"].Rows.Count;
            if (rowCount > 0)
            {
                if (m_index == 0)
                {
                    m_index = rowCount - 1;
                }
                else
                {
                    m_index = m_index - 1;
                }
            }
            DataTable dt = ds.Tables["FastMemo"];
            DataRow[] dr = dt.Select("index='" + m_index + "' or index='" + IndexString + "'");
            if (dr.Length > 0)
               richTextBox1.Rtf = dr[0]["MemoRtf"].ToString();
            getFastMemoSubject();

            if (!richTextBox1.Text.EndsWith("\n\n"))
                richTextBox1.AppendText(System.Environment.NewLine + System.Environment.NewLine);
            richTextBox1.Focus();
            richTextBox1.SelectionStart = richTextBox1.Text.Length;
            m_memoRtf = richTextBox1.Rtf;
            if (richTextBox1.Text.Length > 20)
                toolStripTextBox1.Text = richTextBox1.Text.Substring(0, 20);
            else
                toolStripTextBox1.Text = richTextBox1.Text;


        }

        /// <summary>
        /// Steps to the next note; with 5 rows, index 4 wraps to 0 and index 1 goes to 2. The rest
        /// mirrors btnLast_Click, from the unsaved-change check to the refreshed preview.
        /// </summary>
        private void btmNext_Click(object sender, EventArgs e)
        {
            if ((m_memoRtf.Trim().Length > 3 && richTextBox1.Rtf.Trim().Length > 3))
            {
                if (m_memoRtf.Trim().Substring(0, m_memoRtf.Trim().Length - 3) != richTextBox1.Rtf.Trim().Substring(0, richTextBox1.Rtf.Trim().Length - 3))
                {
                    MessageBox.Show("数据已经改变，请先保存!");
                    return;
                }
            }
            else
            {
                if (m_memoRtf.Trim() != richTextBox1.Rtf.Trim())
                {
                    MessageBox.Show("数据已经改变，请先保存!");
                    return;
                }
            }



            DataSet ds = new DataSet();
            ds.Merge(xmlHelper.Instance.readXml(xmlHelper.Instance.m_pathMenology));
            int rowCount = ds.Tables["FastMemo"].Rows.Count;
            if (rowCount > 0)
            {
                if (m_index == rowCount - 1)
                {
                    m_index = 0;
                }
                else
                {
                    m_index = m_index + 1;
                }
            }
            DataTable dt = ds.Tables["FastMemo"];
            DataRow[] dr = dt.Select("index='" + m_index + "' or index='" + IndexString + "'");
            if (dr.Length > 0)
                richTextBox1.Rtf = dr[0]["MemoRtf"].ToString();
            getFastMemoSubject();

            if (!richTextBox1.Text.EndsWith("\n\n"))
                richTextBox1.AppendText(System.Environment.NewLine + System.Environment.NewLine);
            richTextBox1.Focus();
            richTextBox1.SelectionStart = richTextBox1.Text.Length;
            m_memoRtf = richTextBox1.Rtf;
            if (richTextBox1.Text.Length > 20)
                toolStripTextBox1.Text = richTextBox1.Text.Substring(0, 20);
            else
                toolStripTextBox1.Text = richTextBox1.Text;
        }

        //点击保存按钮保存当前编辑信息
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Nothing is written when the trimmed RTF equals the snapshot.
            if (m_memoRtf.Trim() == richTextBox1.Rtf.Trim())
                return;
            //将RichTextBox中内容Memo修改
            DataSet ds = new DataSet();
            ds.Merge(xmlHelper.Instance.readXml(xmlHelper.Instance.m_pathMenology));
            DataTable dt = ds.Tables["FastMemo"];
            DataRow[] dr = dt.Select("index='" + m_index + "' or index='" + IndexString + "'");
            // When no row matches, as in an empty memo file, the note gets a row of its own.
            DataRow row = dr.Length > 0 ? dr[0] : dt.Rows.Add(m_index.ToString());
            // The RTF passes through portableRtf before it is stored; the plain text goes into
            // MemoContent beside it.
            row["MemoRtf"] = StyleHelper.Instance.portableRtf(richTextBox1.Rtf);
            row["MemoContent"] = richTextBox1.Text;
            xmlHelper.Instance.writeXMLDs(ds, xmlHelper.Instance.m_pathMenology);
            // The snapshot is refreshed only after the write, so a failing write leaves the note
            // marked as changed.
            m_memoRtf = richTextBox1.Rtf;
            this.Text = "速记本 保存成功！";
            // timer1 fires after 3000 ms and restores the plain title.
            timer1.Enabled = true;
            getFastMemoSubject();
        }

        private void btnEmailSet_Click(object sender, EventArgs e)
        {
            try
            {
                // The note is saved first; remindSet.exe in the startup folder is started with the
                // argument "FastMemo", then the close button exits. A failure in any step is shown
                // in a message box.
                btnSave.PerformClick();
                System.Diagnostics.Process.Start(Application.StartupPath + @"\remindSet.exe", "FastMemo");
                btnClose.PerformClick();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }


        /// <summary>
        /// Uses the same comparison as the navigation buttons. If there is a change, Yes lets the
        /// form close and No sets e.Cancel to keep it open.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_memoRtf.Trim().Length > 3 && richTextBox1.Rtf.Trim().Length > 3)
            {
                int lastIndex = m_memoRtf.Trim().Length;
                int curIndex = richTextBox1.Rtf.Trim().Length;
                if (m_memoRtf.Trim().Substring(0, lastIndex - 3) == richTextBox1.Rtf.Trim().Substring(0, curIndex - 3))
                    return;
            }
            else
            {
                if (m_memoRtf.Trim() == richTextBox1.Rtf.Trim())
                    return;
            }

            if (MessageBox.Show("数据已经改变，是否继续？", "数据已改变",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
                return;
            else
                e.Cancel = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing, so the unsaved-change prompt can still cancel
            // it.
            Application.Exit();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer disables itself and resets the title changed by save or search.
            timer1.Enabled = false;
            this.Text = "速记本";
        }

        private void 字体与颜色ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on menuBox, so in full screen the dialog styles the copy, not the memo.
            StyleHelper.Instance.fontDialog(menuBox);
        }

        /// <summary>
        /// The box the context menu acts on: the full-screen copy while it is open, else the memo.
        /// </summary>
        private RichTextBox menuBox
        {
            get { return m_frmMaxFastMemo != null && m_frmMaxFastMemo.Visible ? m_rtbMaxFastMemo : richTextBox1; }
        }

        //获取所有段落
        private bool getAllParagraph()
        {
            // Returns false when the text has no ^段落^ marker. Otherwise it renumbers every marker
            // in text order as 1, 2, 3…; two markers split the text into three pieces, so the loop
            // runs twice. A -1 from a single renumbering stops it and gives false.
            string rtbText = richTextBox1.Text;
            string[] totalText = rtbText.Split(new string[] { "^段落^" }, StringSplitOptions.None);
            if (totalText.Length == 0 || totalText.Length == 1)
                return false;

            int index = 0;
            int number = 0;
            for (int i = 0; i < totalText.Length - 1; i++)
            {
                number++;
                index = getAllParagraph(index, number);
                if (index == -1)
                    return false;
            }
            return true;
        }

        //全屏
        private void 全屏ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The full-screen form is sized to the primary screen before it is maximized and made
            // borderless.
            int iWidth = Screen.PrimaryScreen.Bounds.Width;//屏幕宽    
            int iHeight = Screen.PrimaryScreen.Bounds.Height;//屏幕高
            // The parity of m_fullScreenClicks tracks the toggle. Odd opens the full-screen copy.
            // Even copies the text and selection back and disposes it. ShowDialog blocks, so the
            // even branch is reached through the context menu of the full-screen box, which is
            // wired to richTextBox1_MouseUp.
            m_fullScreenClicks++;
            if (m_fullScreenClicks % 2 != 0)
            {
                m_frmMaxFastMemo = new Form();
                m_rtbMaxFastMemo = new RichTextBox();
                m_rtbMaxFastMemo.Name = "max";
                // The copy gets portable RTF and the same caret and selection, so editing resumes
                // where it left off in the memo.
                m_rtbMaxFastMemo.Rtf = StyleHelper.Instance.portableRtf(richTextBox1.Rtf);
                m_rtbMaxFastMemo.Dock = DockStyle.Fill;
                m_rtbMaxFastMemo.MouseUp += new MouseEventHandler(richTextBox1_MouseUp);
                m_rtbMaxFastMemo.LinkClicked += new LinkClickedEventHandler(richTextBox1_LinkClicked);
                //同步选中位置
                m_rtbMaxFastMemo.SelectionStart = richTextBox1.SelectionStart;
                m_rtbMaxFastMemo.SelectionLength = richTextBox1.SelectionLength;

                m_frmMaxFastMemo.Controls.Add(m_rtbMaxFastMemo);
                m_frmMaxFastMemo.Height = iHeight;
                m_frmMaxFastMemo.Width = iWidth;
                m_frmMaxFastMemo.FormBorderStyle = FormBorderStyle.None;
                m_frmMaxFastMemo.WindowState = FormWindowState.Maximized;
                m_frmMaxFastMemo.Text = "速记本(全屏)";
                m_rtbMaxFastMemo.BackColor = Color.LightGray;
                // ShowDialog blocks this handler until the full-screen form closes.
                m_frmMaxFastMemo.ShowDialog();
            }
            else
            {
                // RTF is copied back only when it differs; the selection is always restored.
                if (richTextBox1.Rtf != m_rtbMaxFastMemo.Rtf)
                    richTextBox1.Rtf = StyleHelper.Instance.portableRtf(m_rtbMaxFastMemo.Rtf);
                richTextBox1.SelectionStart = m_rtbMaxFastMemo.SelectionStart;
                richTextBox1.SelectionLength = m_rtbMaxFastMemo.SelectionLength;
                m_frmMaxFastMemo.WindowState = FormWindowState.Normal;
                // Closed first: under Mono a modal form only disposed leaves the memo disabled.
                m_frmMaxFastMemo.Close();
                m_frmMaxFastMemo.Dispose();
            }
        }

        private void 插入段落ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Inserting adds a marker numbered 1, then every marker is renumbered so the new one
            // takes its place in sequence. On success the first 10 characters at the insertion
            // point are selected and the note is saved. On failure the caret returns there and
            // Ctrl+Shift+Z is sent as keystrokes to the focused control.
            insertParagraph();
            if (getAllParagraph())
            {
                richTextBox1.SelectionStart = m_MemoIndex;
                richTextBox1.SelectionLength = 10;
                //保存
                btnSave.PerformClick();
            }
            else
            {
                richTextBox1.SelectionStart = m_MemoIndex;
                SendKeys.Send("^+{Z}");
            }

        }

        /// <summary>
        /// Records the caret, then types the red paragraph line in place of any selection. The line
        /// is a newline, the digit 1, the ^段落^ marker, a row of full-width underscores and a
        /// closing ^.
        /// </summary>
        private void insertParagraph()
        {
            //记录当前插入位置
            this.m_MemoIndex = richTextBox1.SelectionStart;

            richTextBox1.SelectionColor = Color.Red;
            richTextBox1.SelectionFont = new Font("华文彩云", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            richTextBox1.SelectedText = "\r\n1^段落^＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿＿^";
        }

        private int getAllParagraph(int pos, int number)
        {
            string rtbText = richTextBox1.Text;
            // The search starts at pos, which is past the marker handled before.
            pos = rtbText.IndexOf("^段落^", pos);
            // subLength is the count of digits before the marker; 0 for 1000 or more, -1 when no
            // number is there.
            int subLength = getParagraphNumber(rtbText, pos);
            if (subLength == -1)
                return -1;
            richTextBox1.SelectionStart = pos - subLength;
            // The selection covers the digits plus the 4 characters of ^段落^; for "12^段落^" at pos p
            // it starts at p-2 with length 6.
            richTextBox1.SelectionLength = subLength + 4;
            string numberString = richTextBox1.SelectedText;
            // The whole selection is replaced by the new number and the marker, so "12^段落^" with
            // number 3 becomes "3^段落^".
            richTextBox1.SelectedText = numberString.Replace(numberString, number + "^段落^");

            // The next search starts 10 characters past this marker's old position.
            return pos + 10;
        }

        /// <summary>
        /// Returns how many digit characters precede the marker: 1 for values 0–9, 2 for 10–99, 3
        /// for 100–999. It returns 0 for 1000 and above; in the first five characters it counts the
        /// digits there. When the preceding text is not a number a message is shown and it returns -1.
        /// For "\n12^段落^", "\n12" parses to 12, so the result is 2.
        /// </summary>
        private int getParagraphNumber(string rtbText, int pos)
        {
            // Near the start only the digits that are there are counted: "\n1^段落^" gives 1.
            if (pos <= 4)
                return pos - rtbText.Substring(0, pos).TrimEnd("0123456789".ToCharArray()).Length;
            try
            {
                // Two characters before the marker are parsed after trimming: "\n5" trims to "5",
                // which is below 10, so one digit is counted. Text that is not a number makes
                // Convert.ToInt32 throw and ends in the catch below.
                if (Convert.ToInt32(rtbText.Substring(pos - 2, 2).Trim()) >= 10)
                {
                    if (Convert.ToInt32(rtbText.Substring(pos - 3, 3).Trim()) >= 100)
                    {
                        if (Convert.ToInt32(rtbText.Substring(pos - 4, 4).Trim()) >= 1000)
                        {
                            return 0;
                        }
                        else
                            return 3;
                    }
                    else
                        return 2;
                }
                else
                    return 1;
            }
            catch (Exception)
            {
                MessageBox.Show("段落需要插入空白行中！");
                return -1;
            }
        }

        //RichTextBox鼠标右击事件
        private void richTextBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Serves both the memo box and the full-screen copy, so the box is taken from sender.
            RichTextBox rtbDemo = (RichTextBox)sender;
            if (e.Button == MouseButtons.Right)
            {
                // With a selection, font and sending are offered, and adding a subject is offered
                // only for selections under 20 characters. Without one, only paragraph insertion
                // is offered; 全屏 is never hidden here.
                if (rtbDemo.SelectedText != "")
                {
                    字体与颜色ToolStripMenuItem.Visible = true;
                    发送选中文本ToolStripMenuItem.Visible = true;
                    插入段落ToolStripMenuItem.Visible = false;
                    if (rtbDemo.SelectionLength < 20)
                        添加主题ToolStripMenuItem.Visible = true;
                    else
                        添加主题ToolStripMenuItem.Visible = false;
                }
                else
                {
                    字体与颜色ToolStripMenuItem.Visible = false;
                    插入段落ToolStripMenuItem.Visible = true;
                    添加主题ToolStripMenuItem.Visible = false;
                    发送选中文本ToolStripMenuItem.Visible = false;
                }

                // In full screen 插入段落 is hidden; otherwise it shows only without a selection,
                // which the paragraph line would replace.
                if (m_frmMaxFastMemo != null && m_frmMaxFastMemo.WindowState == FormWindowState.Maximized)
                {
                    插入段落ToolStripMenuItem.Visible = false;
                }
                else
                {
                    插入段落ToolStripMenuItem.Visible = rtbDemo.SelectedText == "";
                }

                // The menu opens at the mouse position relative to the box that was clicked.
                cmsFastMemo.Show(rtbDemo, e.X, e.Y);
            }
        }

        #region protected function
        //RichTextBox超链接点击事件
        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Process.Start is given the clicked link text as it stands.
            System.Diagnostics.Process.Start(e.LinkText);
        }

        //处理快捷键
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            // Ctrl+S saves, F3 and Shift+F3 search forward and backward when the search box is not
            // blank, and Ctrl+F focuses the search box. Every key still goes on to the base class,
            // whose result is returned.
            if (keyData == (Keys.S | Keys.Control))
            {
                btnSave.PerformClick();
            }
            else
                if (keyData == Keys.F3 && txtSearch.Text.Trim() != "")
                {
                    btnSearch.PerformClick();
                }
                else
                    if (keyData == (Keys.F3 | Keys.Shift) && txtSearch.Text.Trim() != "")
                    {
                        // The backward search looks only in the text before the caret; with no
                        // earlier match the title reports the start and the caret goes to 0.
                        int postion = getLastPost(richTextBox1.SelectionStart);
                        if (postion == -1)
                        {
                            this.Text = "速记本 已经到达文本首部!";
                            timer1.Enabled = true;
                            this.richTextBox1.SelectionStart = 0;
                        }
                        else
                        {
                            this.richTextBox1.SelectionStart = postion;
                            this.richTextBox1.SelectionLength = this.txtSearch.Text.Length;
                        }
                    }
                    else
                        if (keyData == (Keys.F | Keys.Control))
                        {
                            this.txtSearch.Focus();
                        }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private int getLastPost(int curPost)
        {
            // LastIndexOf uses the trimmed search text: for text "ab ab", caret 3 and search "ab",
            // the prefix "ab " gives 0.
            int i = richTextBox1.Text.Substring(0, curPost).LastIndexOf(txtSearch.Text.Trim());
            return i;
        }
        #endregion
        //匹配主题集
        private void getFastMemoSubject()
        {
            // The handler is detached first, so clearing and rebinding the combo cannot move the
            // caret. The label is black until subjects have been scanned. Empty text, or text with
            // no "<*", returns with an empty list.
            lblSubject.ForeColor = Color.Black;
            cbxFastMemoSubject.SelectedIndexChanged -= new EventHandler(cbxFastMemoSubject_SelectedIndexChanged);
            cbxFastMemoSubject.DataSource = null;
            cbxFastMemoSubject.SelectedIndex = -1;
            m_htFastMemo.Clear();
            string rtbText = richTextBox1.Text.Trim();
            if (rtbText == "")
                return;
            // The loop runs once per "<*" in the text; a call that finds no pair leaves both
            // positions as they were.
            string[] totalText = rtbText.Split(new string[] { "<*" }, StringSplitOptions.None);
            if (totalText.Length == 0 || totalText.Length == 1)
                return;
            // Each search starts two characters past the previous hit, so the first starts at 0.
            int Lpos = -2, Rpos = -2;
            for (int i = 0; i < totalText.Length - 1; i++)
            {
                string result = getFastMemoSubject(Lpos, Rpos);
                if (result == "") { }
                else
                {
                    string[] results = result.Split(new string[] { "," }, StringSplitOptions.None);
                    Lpos = Convert.ToInt32(results[0]);
                    Rpos = Convert.ToInt32(results[1]);
                }
            }

            // colValue holds the start offset used to place the caret, and colDisPlay holds the
            // marked text shown in the list.
            DataTable dt = new DataTable();
            DataColumn dtValColumn = new DataColumn("colValue", typeof(string));
            DataColumn dtDisColumn = new DataColumn("colDisPlay", typeof(string));
            dt.Columns.Add(dtValColumn);
            dt.Columns.Add(dtDisColumn);

            foreach (DictionaryEntry de in m_htFastMemo)
            {
                DataRow dr = dt.NewRow();
                dr["colDisPlay"] = de.Value;
                dr["colValue"] = de.Key;
                dt.Rows.Add(dr);
            }

            cbxFastMemoSubject.DataSource = dt;
            cbxFastMemoSubject.ValueMember = "colValue";
            cbxFastMemoSubject.DisplayMember = "colDisPlay";
            // Nothing is preselected, so rebinding does not move the caret; the label turns red to
            // show the scan found subject marks.
            cbxFastMemoSubject.SelectedIndex = -1;
            cbxFastMemoSubject.SelectedIndexChanged += new EventHandler(cbxFastMemoSubject_SelectedIndexChanged);
            lblSubject.ForeColor = Color.Red;
        }

        private string getFastMemoSubject(int Lpos, int Rpos)
        {
            // Offsets are taken in the text as it stands, since the caret is set from them.
            string rtbText = this.richTextBox1.Text;

            // Each marker is searched for separately, starting just past its own previous hit.
            int LIndex = rtbText.IndexOf("<*", Lpos + 2);
            int RIndex = rtbText.IndexOf("*>", Rpos + 2);
            // A result of 2 or below, including -1 for not found, ends the scan for this call.
            if (RIndex <= 2)
                return "";
            // The substring includes both markers: "<*abc*>" starting at 5 gives LIndex 5 and
            // RIndex 10, a length of 10-5+2 = 7, and the whole "<*abc*>". The call returns "5,10".
            string RtfText = rtbText.Substring(LIndex, (RIndex - LIndex) + 2);
            // The key is the start offset in the text. Because SortedList orders by key,
            // the combo lists subjects in text order. A longer one is passed over.
            if (RtfText.Length <= 32)
                m_htFastMemo.Add(LIndex, RtfText);

            return LIndex.ToString() + "," + RIndex;
        }
        //索引字符串
        public string IndexString
        {
            get
            {
                // Pads one-digit indexes to two digits: 3 gives "03", 12 gives "12". The result is
                // also stored in m_indexString.
                if (this.m_index < 10)
                    m_indexString = "0" + this.m_index.ToString();
                else
                    m_indexString = this.m_index.ToString();
                return m_indexString;
            }
        }

        private void cbxFastMemoSubject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a bound offset is used: null, or a value whose text is the DataRowView type
            // name, is skipped because it would not convert to a caret position.
            if (cbxFastMemoSubject.SelectedValue != null && cbxFastMemoSubject.SelectedValue.ToString() != "System.Data.DataRowView")
            {
                richTextBox1.Focus();
                richTextBox1.SelectionStart = Convert.ToInt32(cbxFastMemoSubject.SelectedValue.ToString());
            }
        }
        #endregion

        private void Form1_Resize(object sender, EventArgs e)
        {
            // The label and combo are placed over the bottom toolbar: the label 8 px in and 8 px
            // down from its corner, the combo 36 px to the label's right.
            int x = tsMain.Location.X + 8;
            int y = tsMain.Location.Y + 3;

            lblSubject.Location = new System.Drawing.Point(x, y + 5);
            cbxFastMemoSubject.Location = new System.Drawing.Point(x + 36, y);
        }

        private void 发送选中文本ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RichTextBox box = menuBox;
            // The mail subject is 发送选中文本 followed by the current short date and time, and the body
            // is the portable RTF of menuBox's selection.
            string subject = "发送选中文本 " + System.DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();

            galvorio.Win.SendMailSelectFrm frm = new galvorio.Win.SendMailSelectFrm("", "", subject, StyleHelper.Instance.portableRtf(box.SelectedRtf), true, false, false, false, false, true);
            frm.ShowDialog();

        }

        private void 添加主题ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RichTextBox box = menuBox;
            int index = box.SelectionStart;
            int length = box.SelectionLength;
            string Content = box.SelectedText;
            // The selection is wrapped as <*text*>; the caret returns to its start, and the save
            // that follows rebuilds the subject list.
            box.SelectedText = Content.Replace(Content, "<*" + Content + "*>");

            box.Focus();
            box.SelectionStart = index;

            btnSave.PerformClick();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank search box does nothing, and a search text longer than the note returns
                // without searching.
                if (txtSearch.Text.Trim() == "")
                    return;
                this.Text = "速记本";

                richTextBox1.Focus();

                string contentText = richTextBox1.Text;

                if (contentText.Length < txtSearch.Text.Length)
                    return;

                // When the caret is past the last place a match could start, the title reports the
                // end and the caret goes to 0, so the search below wraps to the start. With text
                // length 10 and a 3-character search, caret 8 exceeds 7 and the search runs from
                // 0.
                if (richTextBox1.SelectionStart > contentText.Length - txtSearch.Text.Length)
                {
                    this.Text = "速记本 已经到达文本尾部!";
                    timer1.Enabled = true;
                    this.richTextBox1.Select(0, 0);
                }

                // The search text is matched as plain text, as the backward search takes it, and
                // regardless of case.
                Regex rx = new Regex(Regex.Escape(txtSearch.Text), RegexOptions.IgnoreCase);
                // The search starts after the selection, so a match found last time is skipped and
                // one right at the caret is found. For example, "abc" selected at 10 searches from 13.
                Match match = rx.Match(contentText, richTextBox1.SelectionStart + richTextBox1.SelectionLength);
                if (match.Success)
                {
                    richTextBox1.SelectionStart = match.Index;
                    richTextBox1.SelectionLength = txtSearch.Text.Length;
                }
                else
                {
                    this.Text = "速记本 已经到达文本尾部!";
                    timer1.Enabled = true;
                    this.richTextBox1.Select(0, 0);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }


        public bool isRepeatProcess(string ProcessName)
        {
            // Counts processes whose name matches ignoring case. Reading a process name can throw,
            // and such processes are skipped. A count above 1 means another instance runs besides
            // this one.
            System.Diagnostics.Process[] pro = System.Diagnostics.Process.GetProcesses();//获取已开启的所有进程
            int count = 0;
            foreach (System.Diagnostics.Process p in pro)
            {
                try
                {
                    if (p.ProcessName.ToLower() == ProcessName.ToLower())//如果与传入进程名相同
                    {
                        count++;
                    }
                }
                catch
                {
                }

            }
            if (count > 1)//如果相同进程已打开多于1个
                return true;
            else
                return false;
        }

        //通信
        protected override void WndProc(ref Message SystemMessage)
        {
            switch (SystemMessage.Msg)
            {
                case WM_COPYDATA:   //系统消息
                    // The lParam of WM_COPYDATA points to a COPYDATASTRUCT, marshaled here into
                    // the struct declared below.
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();
                    Type mytype = cds.GetType();
                    cds = (COPYDATASTRUCT)SystemMessage.GetLParam(mytype);
                    // A minimized window is restored first. Setting TopMost on and then off raises
                    // the form above other windows without keeping it topmost.
                    if (cds.lpData.Contains("Front"))
                    {
                        if (WindowState == FormWindowState.Minimized)
                            this.WindowState = FormWindowState.Normal;
                        this.BringToFront();
                        this.TopMost = true;
                        this.TopMost = false;
                    }
                    // Every WM_COPYDATA message is consumed here and never passed to the base
                    // procedure.
                    return;
            }
            base.WndProc(ref SystemMessage);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; the full-screen form is
            // disposed when it is toggled off.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer code that builds the controls, wires their handlers and the Load, FormClosing
        /// and Resize events, and sets the title 速记本 the second instance looks for.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cForm1));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnEmailSet = new System.Windows.Forms.ToolStripButton();
            this.btmNext = new System.Windows.Forms.ToolStripButton();
            this.btnLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.txtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.cmsFastMemo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.字体与颜色ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全屏ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入段落ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.发送选中文本ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加主题ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbxFastMemoSubject = new galvorio.Win.CComboBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.tsMain.SuspendLayout();
            this.cmsFastMemo.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(837, 478);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            this.richTextBox1.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox1_LinkClicked);
            this.richTextBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.richTextBox1_MouseUp);
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose,
            this.btnSave,
            this.btnEmailSet,
            this.btmNext,
            this.btnLast,
            this.toolStripTextBox1,
            this.btnSearch,
            this.txtSearch});
            this.tsMain.Location = new System.Drawing.Point(0, 478);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsMain.Size = new System.Drawing.Size(837, 30);
            this.tsMain.TabIndex = 792;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(60, 25);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = false;
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 25);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnEmailSet
            // 
            this.btnEmailSet.AutoSize = false;
            this.btnEmailSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEmailSet.Image = ((System.Drawing.Image)(resources.GetObject("btnEmailSet.Image")));
            this.btnEmailSet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEmailSet.Name = "btnEmailSet";
            this.btnEmailSet.Size = new System.Drawing.Size(70, 25);
            this.btnEmailSet.Text = "打开列表";
            this.btnEmailSet.Click += new System.EventHandler(this.btnEmailSet_Click);
            // 
            // btmNext
            // 
            this.btmNext.AutoSize = false;
            this.btmNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btmNext.Image = ((System.Drawing.Image)(resources.GetObject("btmNext.Image")));
            this.btmNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btmNext.Name = "btmNext";
            this.btmNext.Size = new System.Drawing.Size(60, 25);
            this.btmNext.Text = "下一篇";
            this.btmNext.Click += new System.EventHandler(this.btmNext_Click);
            // 
            // btnLast
            // 
            this.btnLast.AutoSize = false;
            this.btnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnLast.Image = ((System.Drawing.Image)(resources.GetObject("btnLast.Image")));
            this.btnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(60, 25);
            this.btnLast.Text = "上一篇";
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.ReadOnly = true;
            this.toolStripTextBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripTextBox1.Size = new System.Drawing.Size(180, 30);
            // 
            // btnSearch
            // 
            this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(23, 27);
            this.btnSearch.Text = "toolStripButton1";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(100, 30);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // cmsFastMemo
            // 
            this.cmsFastMemo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.字体与颜色ToolStripMenuItem,
            this.全屏ToolStripMenuItem,
            this.插入段落ToolStripMenuItem,
            this.发送选中文本ToolStripMenuItem,
            this.添加主题ToolStripMenuItem});
            this.cmsFastMemo.Name = "contextMenuStrip1";
            this.cmsFastMemo.Size = new System.Drawing.Size(143, 114);
            // 
            // 字体与颜色ToolStripMenuItem
            // 
            this.字体与颜色ToolStripMenuItem.Name = "字体与颜色ToolStripMenuItem";
            this.字体与颜色ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.字体与颜色ToolStripMenuItem.Text = "字体与颜色";
            this.字体与颜色ToolStripMenuItem.Click += new System.EventHandler(this.字体与颜色ToolStripMenuItem_Click);
            // 
            // 全屏ToolStripMenuItem
            // 
            this.全屏ToolStripMenuItem.Name = "全屏ToolStripMenuItem";
            this.全屏ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.全屏ToolStripMenuItem.Text = "全屏/非全屏";
            this.全屏ToolStripMenuItem.Click += new System.EventHandler(this.全屏ToolStripMenuItem_Click);
            // 
            // 插入段落ToolStripMenuItem
            // 
            this.插入段落ToolStripMenuItem.Name = "插入段落ToolStripMenuItem";
            this.插入段落ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.插入段落ToolStripMenuItem.Text = "插入段落";
            this.插入段落ToolStripMenuItem.Click += new System.EventHandler(this.插入段落ToolStripMenuItem_Click);
            // 
            // 发送选中文本ToolStripMenuItem
            // 
            this.发送选中文本ToolStripMenuItem.Name = "发送选中文本ToolStripMenuItem";
            this.发送选中文本ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.发送选中文本ToolStripMenuItem.Text = "发送选中文本";
            this.发送选中文本ToolStripMenuItem.Click += new System.EventHandler(this.发送选中文本ToolStripMenuItem_Click);
            // 
            // 添加主题ToolStripMenuItem
            // 
            this.添加主题ToolStripMenuItem.Name = "添加主题ToolStripMenuItem";
            this.添加主题ToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.添加主题ToolStripMenuItem.Text = "添加主题";
            this.添加主题ToolStripMenuItem.Click += new System.EventHandler(this.添加主题ToolStripMenuItem_Click);
            // 
            // cbxFastMemoSubject
            // 
            this.cbxFastMemoSubject.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxFastMemoSubject.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxFastMemoSubject.CurrentDataRowView = null;
            this.cbxFastMemoSubject.DisplayMember = "ComboBox_Description";
            this.cbxFastMemoSubject.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxFastMemoSubject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFastMemoSubject.Filter = null;
            this.cbxFastMemoSubject.Font = new System.Drawing.Font("宋体", 9.5F);
            this.cbxFastMemoSubject.FormattingEnabled = true;
            this.cbxFastMemoSubject.Location = new System.Drawing.Point(43, 483);
            this.cbxFastMemoSubject.Name = "cbxFastMemoSubject";
            this.cbxFastMemoSubject.Size = new System.Drawing.Size(158, 23);
            this.cbxFastMemoSubject.SubCComboBox = null;
            this.cbxFastMemoSubject.SubFilterColumn = null;
            this.cbxFastMemoSubject.TabIndex = 793;
            this.cbxFastMemoSubject.Type = null;
            this.cbxFastMemoSubject.ValueMember = "ComboBox_Value";
            this.cbxFastMemoSubject.SelectedIndexChanged += new System.EventHandler(this.cbxFastMemoSubject_SelectedIndexChanged);
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.BackColor = System.Drawing.Color.Transparent;
            this.lblSubject.Location = new System.Drawing.Point(8, 486);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(35, 12);
            this.lblSubject.TabIndex = 794;
            this.lblSubject.Text = "主题:";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(837, 508);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.cbxFastMemoSubject);
            this.Controls.Add(this.tsMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "速记本";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.cmsFastMemo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region dll
        /// <summary>
        /// The handle is passed as int, matching the int that FindWindow returns.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(
            int hWnd, // handle to destination window
            int Msg, // message
            int wParam, // first message parameter
            ref COPYDATASTRUCT lParam // second message parameter
        );

        /// <summary>
        /// A null class name matches on the window title alone.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);


        /// <summary>
        /// Takes a bitwise combination of MouseEventFlag values together with the motion and data
        /// arguments.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "mouse_event")]
        static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        public extern static int SetCursorPos(int x, int y);

        /// <summary>
        /// Flags for mouse_event; values can be combined with |, such as LeftDown | LeftUp for a
        /// click.
        /// </summary>
        [Flags]
        enum MouseEventFlag : uint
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
        #endregion

        //使用下面的结构存储字符串方便进程之间通信
        public struct COPYDATASTRUCT
        {
            /// <summary>
            /// The fields follow Win32 COPYDATASTRUCT order: dwData is a user value (100 for the
            /// "Front" request), cbData is the byte count, and lpData is marshaled as a
            /// null-terminated ANSI string.
            /// </summary>
            public IntPtr dwData;
            public int cbData;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string lpData;
        }
    }
}
