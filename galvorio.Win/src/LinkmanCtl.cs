/*
 * Shows the contacts of the Linkman table in a grid and keeps them in step with the XML store that
 * Remind reads and writes. reFresh loads the store into m_dsLinkman and binds it, and saveLinkman
 * writes the whole table back. Adds, deletes, edits, imports from OutlookHelper, picture changes
 * and hide toggles all change that one in-memory set, so they rely on reFresh having run first.
 * m_drv follows the binding source's current row and is the target whenever no row is ticked in
 * the selection column. timerBirthday_Tick reloads the store, picks contacts whose solar or lunar
 * birthday is today, sends mail or SMS, stamps lastRemindDate and saves.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using galvorio.business;
using galvorio.Common;
using System.IO;
using System.Diagnostics;
using System.Web.UI.WebControls.WebParts;
using System.Web;

namespace galvorio.Win
{
    /// <summary>
    /// Contact grid control; Instance hands out one shared copy, while the public constructor still
    /// lets other code build separate ones.
    /// </summary>
    public class LinkmanCtl : CUserControl 
    {
        
        /// <summary>
        /// Columns are not generated: each is bound by DataPropertyName, and the checkbox columns
        /// map ticks to the strings "1" and "0", which is why the code compares cell values with
        /// "1".
        /// </summary>
        public System.Windows.Forms.DataGridView dgvLinkman;
        /// <summary>
        /// Bound to the Linkman table of m_dsLinkman, sorted by Name; the Load handler filters it
        /// to IsHide '0', so hidden contacts stay in the table and are saved but not shown.
        /// </summary>
        public System.Windows.Forms.BindingSource bsLinkman;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 发送邮件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 与其QQ聊天ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 发送短信ToolStripMenuItem;
        /// <summary>
        /// Unbound, so ticks live only in the grid rows and are not written to the store.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridSelect;
        private DataGridViewTextBoxColumn gridName;
        private DataGridViewTextBoxColumn gridMobile;
        /// <summary>
        /// Bound to picturePic, an Image column that exists only in memory and is added by
        /// getPicturePic.
        /// </summary>
        private DataGridViewImageColumn gridPicturePic;
        private DataGridViewTextBoxColumn gridEmail;
        private DataGridViewTextBoxColumn gridQQ;
        private DataGridViewTextBoxColumn gridPicture;
        private DataGridViewTextBoxColumn gridTel;
        private DataGridViewTextBoxColumn gridBirthday;
        private DataGridViewTextBoxColumn gridMSN;
        private DataGridViewTextBoxColumn gridCompany;
        private DataGridViewTextBoxColumn gridAddress;
        private DataGridViewTextBoxColumn gridDesc;
        private DataGridViewCheckBoxColumn gridIsFromOutlook;
        private DataGridViewCheckBoxColumn gridBirthdayRemind;
        private DataGridViewCheckBoxColumn gridBirthdaySMS;
        private DataGridViewCheckBoxColumn gridBirthdayChineseRemind;
        private DataGridViewCheckBoxColumn gridBirthdayChineseSMS;
        private DataGridViewTextBoxColumn gridEntryID;
        private DataGridViewTextBoxColumn gridUpdateTime;
        private DataGridViewTextBoxColumn gridLastRemindDate;
        /// <summary>
        /// Its text is switched between hide and show by the right-click handler, according to the
        /// clicked row's IsHide.
        /// </summary>
        public ToolStripMenuItem 隐藏ToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;
        
        

        /// <summary>
        /// Replaced by each reFresh; besides Linkman, the timer reads its BirthdaySign table for
        /// the greeting templates.
        /// </summary>
        public DataSet m_dsLinkman = new DataSet();
        /// <summary>
        /// Set by CurrentChanged, CellEndEdit and right clicks; null when the binding source has no
        /// current row.
        /// </summary>
        DataRowView m_drv;
        /// <summary>
        /// Number of contacts added by the last import; reset to 0 when an import starts.
        /// </summary>
        public int outlookCount = 0;

        #region 构造函数及单实例

        /// <summary>
        /// Created on the first read of Instance and kept from then on.
        /// </summary>
        private static LinkmanCtl m_Instance = null;

        public LinkmanCtl()
	    {
            InitializeComponent();
            this.Load += new EventHandler(LinkmanCtl_Load);
            this.bsLinkman.CurrentChanged += new EventHandler(bsLinkman_CurrentChanged);
            this.dgvLinkman.MouseUp += new MouseEventHandler(dgvLinkman_MouseUp);
	    }

        public static LinkmanCtl Instance
        {
            get
            {
                if (LinkmanCtl.m_Instance == null)
                    LinkmanCtl.m_Instance = new LinkmanCtl();
                return LinkmanCtl.m_Instance;
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Loads and binds the data before setting the filter that hides contacts whose IsHide is
        /// '1'.
        /// </summary>
        private void LinkmanCtl_Load(object sender, EventArgs e)
        {
            this.reFresh();
            this.bsLinkman.Filter = "IsHide='0'";
        }


        /// <summary>
        /// Builds a new set each time, so edits not yet saved are dropped.
        /// </summary>
        public void reFresh()
        {
            m_dsLinkman = new DataSet();
            m_dsLinkman.Merge(Remind.Instance.readXml(Remind.m_pathRemind));
            // Marks the loaded rows unchanged, so GetChanges and isDataChange see only edits made
            // after the load.
            m_dsLinkman.Tables["Linkman"].AcceptChanges();
            bsLinkman.DataSource = m_dsLinkman;
            bsLinkman.DataMember = "Linkman";
            bsLinkman.Sort = "Name asc";
            this.dgvLinkman.DataSource = bsLinkman;
            // Runs after binding so the picture column is filled for the rows the grid now shows.
            this.getPicturePic();
        }

        private void getPicturePic()
        {
            // Adds the Image column only once; later calls reuse it.
            if (!m_dsLinkman.Tables["Linkman"].Columns.Contains("picturePic"))
                m_dsLinkman.Tables["Linkman"].Columns.Add("picturePic", typeof(Image));
                    

            foreach (DataRow dr in m_dsLinkman.Tables["Linkman"].Rows)
            {
                // Fields of a deleted row cannot be read, so such rows keep no image.
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                // An empty or missing path fails File.Exists and gets the built-in default image.
                if (File.Exists(dr["picture"].ToString()))
                    dr["picturePic"] = Image.FromFile(dr["picture"].ToString());
                else dr["picturePic"] = Properties.Resources.love;
            }
            // Commits every pending change of the table, not only the images, so GetChanges
            // returns null after this until the next edit.
            m_dsLinkman.Tables["Linkman"].AcceptChanges();
        }
        

        #endregion

        #region 主表删除，修改，取消，增加等功能

        private void bsLinkman_CurrentChanged(object sender, EventArgs e)
        {
            // Keeps m_drv on the row the binding source points to after moves, sorts and deletes.
            m_drv = bsLinkman.Current as DataRowView;
        }

        /// <summary>
        /// 增加姓名数据
        /// </summary>
        public void addLinkman()
        {
            // Sorting is cleared so the new row, whose Name is empty, stays last and MoveLast
            // lands on it instead of it sorting to the top.
            bsLinkman.Sort = "";
            DataRow dr = m_dsLinkman.Tables["Linkman"].NewRow();
            dr.BeginEdit();
            dr["Name"] = "";
            dr["IsFromOutlook"] = "0";
            dr["Mobile"] = "1";
            dr["Birthday"] = "1980-01-01";
            dr["BirthdayRemind"] = "1";
            dr["BirthdayChineseRemind"] = "0";
            dr["Tel"] = "";
            dr["Email"] = "";
            dr["Company"] = "";
            dr["Address"] = "";
            dr["Desc"] = "";
            dr["QQ"] = "";
            dr["MSN"] = "";
            dr["picture"] = "";
            // EntryID is the key that saveLinkman and the birthday tick use in their Select
            // lookups, so each new row gets a fresh GUID.
            dr["EntryID"] = Guid.NewGuid().ToString();
            dr["updateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            dr["IsHide"] = "0";
            dr.EndEdit();
            // The row enters in Added state, so the next saveLinkman picks it up and cancelLinkman
            // removes it.
            m_dsLinkman.Tables["Linkman"].Rows.Add(dr);
            bsLinkman.MoveLast();
        }


        /// <summary>
        /// 删除选中的一条或多条记录
        /// </summary>
        public void delLinkman()
        {
            // Commits pending cell and binding edits first so the tick values read below are
            // current.
            dgvLinkman.EndEdit();
            bsLinkman.EndEdit();
            m_dsLinkman.EndInit();
            if (m_drv == null) return;
            // Count is taken after the IsHide filter, so with one visible contact nothing is
            // deleted even if hidden ones exist.
            if (bsLinkman.Count == 1)
            {
                Remind.Instance.showMessageLocalAutoClose("记录数至少需要一条！", Remind.m_name, 3);
                return;
            }

            // This first pass only decides whether any row is ticked; the deleting happens in the
            // second pass.
            bool isChecked = false;
            foreach (DataGridViewRow dr in dgvLinkman.Rows)
            {
                if (dr.Cells["gridSelect"].Value == null) continue;
                if (dr.Cells["gridSelect"].Value.ToString() == "1")
                {
                    isChecked = true;
                    break;
                }
            }

            if (isChecked)
            {
                // Declining the question leaves every row as it was.
                if (!Remind.Instance.showMessageQuestionLocalAutoClose("是否删除选中的联系人?", Remind.m_name, 3))
                    return;

                // The ticked rows are collected first: deleting one removes it from the grid and
                // shifts the rows after it.
                System.Collections.Generic.List<DataRowView> ticked = new System.Collections.Generic.List<DataRowView>();
                foreach (DataGridViewRow dr in dgvLinkman.Rows)
                {
                    if (dr.Cells["gridSelect"].Value == null) continue;
                    if (dr.Cells["gridSelect"].Value.ToString() == "1")
                        ticked.Add((DataRowView)dr.DataBoundItem);
                }
                // Delete marks loaded rows Deleted and drops rows added since the last accept; the
                // store changes only on the next save.
                foreach (DataRowView drv in ticked)
                    drv.Delete();
                return;
                
            }


            // With no tick, the current row is deleted without asking.
            m_drv.Row.Delete();

        }

        /// <summary>
        /// 取消修改后的数据
        /// </summary>
        public void cancelLinkman() 
        {
            dgvLinkman.EndEdit();
            bsLinkman.EndEdit();
            // RejectChanges returns the table to its last accepted state: added rows go, deleted
            // rows return and edits are undone since the last load, save or getPicturePic.
            m_dsLinkman.Tables["Linkman"].EndInit();

            m_dsLinkman.Tables["Linkman"].RejectChanges();
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <returns></returns>
        public string saveLinkman(bool modifyOutLook) 
        {
            
            // Returns an empty string when nothing changed, otherwise a success or failure text;
            // an exception is also shown in a message that closes itself after the given delay.
            try
            {
                dgvLinkman.EndEdit();
                bsLinkman.EndEdit();
                m_dsLinkman.EndInit();

                // GetChanges returns a copy holding only added, changed and deleted rows, or null
                // when there are none.
                DataTable dtLinkmanTmp = m_dsLinkman.Tables["Linkman"].GetChanges();
                if (dtLinkmanTmp == null) return "";
                foreach (DataRow drLinkmanTmp in dtLinkmanTmp.Rows)
                {
                    // A deleted row's fields cannot be read, so it gets no timestamp.
                    if (drLinkmanTmp.RowState == DataRowState.Deleted) continue;
                    // The stamp must go on the live row, found by EntryId, since writing to the
                    // copy would not reach the table; with two edited rows both get today's date
                    // as yyyy-MM-dd.
                    DataRow[] drFind = m_dsLinkman.Tables["Linkman"].Select("EntryId='" + drLinkmanTmp["EntryId"].ToString() + "'");
                    if (drFind.Length > 0)
                        drFind[0]["updateTime"] = DateTime.Now.ToString("yyyy-MM-dd");

                }

              
               
                
                m_dsLinkman.Tables["Linkman"].EndInit();
                DataSet dsTmp = new DataSet();
                
                // Reading the store again brings its other tables, such as BirthdaySign, so only
                // Linkman is replaced when the file is rewritten.
                dsTmp.Merge(Remind.Instance.readXml(Remind.m_pathRemind));
                dsTmp.Tables["Linkman"].Clear();

                //picturePic字段是添加进来的，要去掉！只是写入时没有写入，但还是存在于数据类中，这里不去掉的话克隆会出问题
                if (m_dsLinkman.Tables["Linkman"].Columns.Contains("picturePic"))
                    m_dsLinkman.Tables["Linkman"].Columns.Remove("picturePic");

                // The cleared store table takes the current in-memory Linkman rows.
                dsTmp.Tables["Linkman"].Merge(m_dsLinkman.Tables["Linkman"]);
                Remind.Instance.writeXMLDs(dsTmp, Remind.m_pathRemind);
                // Puts back the picture column that was removed for the merge and reloads every
                // image.
                this.getPicturePic();


                // Called after getPicturePic, which has already accepted the changes it would look
                // for.
                if (modifyOutLook) modifyOutlook();

                // Marks the saved state as the new base for cancelLinkman and isDataChange.
                m_dsLinkman.Tables["Linkman"].AcceptChanges();
                return "数据保存成功";
            }
            catch (Exception err)
            {
                Remind.Instance.showMessageLocalAutoClose(err.Message, Remind.m_name, 3);
                return "数据保存失败";
            }
        
        }

        /// <summary>
        /// Hands each changed row flagged IsFromOutlook '1' to OutlookHelper.ModifyOutlook; Select
        /// leaves out deleted rows, and no helper is created when nothing matches.
        /// </summary>
        public void modifyOutlook()
        {
            DataTable dtLinkmanTmp = m_dsLinkman.Tables["Linkman"].GetChanges();
            if (dtLinkmanTmp == null) return;
            DataRow[] drChanges = dtLinkmanTmp.Select("IsFromOutlook='1'");
            if (drChanges.Length == 0) return;
            OutlookHelper outlookHelper = new OutlookHelper();
            foreach (DataRow drChange in drChanges)
			{
                 outlookHelper.ModifyOutlook(drChange);
			}
            
        }

        #endregion

        #region 其它公共方法

        /// <summary>
        /// 判断数据是否发生过改变
        /// </summary>
        /// <returns></returns>
        public bool isDataChange()
        {
            // Returns false when the set has no Linkman table, as before the first load.
            if (this.m_dsLinkman.Tables["Linkman"] == null) return false;
            dgvLinkman.EndEdit();
            this.bsLinkman.EndEdit();
            m_dsLinkman.Tables["Linkman"].EndInit();
            DataSet dsCNew = new DataSet();
            // Merge keeps row states, so CUtility.DataHasChanged decides from a copy that still
            // shows which rows were added, changed or deleted.
            dsCNew.Merge(m_dsLinkman.Tables["Linkman"]);
            
            dsCNew.EndInit();
            if (CUtility.Instance.DataHasChanged(dsCNew))
                return true;
            return false;
        }

        /// <summary>
        ///  导入outlook数据
        /// </summary>
        public void btnImportFromOutlook_Click()
        {
            // Declining the question leaves the table and outlookCount untouched.
            if (!Remind.Instance.showMessageQuestionLocalAutoClose("确认导入outlook数据吗？", Remind.m_name, 3))
                return;

            outlookCount = 0;
            OutlookHelper outlookHelper = new OutlookHelper();
            DataTable dtContacts = new DataTable();
            dtContacts.Merge(outlookHelper.getContactDatable());
            dtContacts.AcceptChanges();

            // Snapshot of the existing contacts, taken before any are added, used only for the
            // EntryID match.
            DataTable dtNewContact = m_dsLinkman.Tables["Linkman"].Copy();
            bool find = false;

            foreach (DataRow drContacts in dtContacts.Rows)
            {

                foreach (DataRow drNewContact in dtNewContact.Rows)
                {
                    // Match by trimmed EntryID; a contact already present is skipped, not updated.
                    if (drNewContact["EntryID"].ToString().Trim() == drContacts["EntryID"].ToString().Trim())
                    {
                        find = true;
                        break;
                    }
                }

                if (find)
                {
                    // The flag is reset here; without this every later contact would be skipped
                    // too.
                    find = false;
                    continue;
                }



                outlookCount++;
                DataRow newRow = m_dsLinkman.Tables["Linkman"].NewRow();
                newRow["Name"] = drContacts["name"];
                newRow["IsFromOutlook"] = "1";
                newRow["Mobile"] = drContacts["Mobile"];
                newRow["Birthday"] = Convert.ToDateTime(drContacts["Birthday"]).ToString("yyyy-MM-dd");
                TimeSpan ts = Convert.ToDateTime(newRow["Birthday"]).Subtract(DateTime.Now);
                // A birthday more than 36500 days from now either way gets reminders off: one 120
                // years back gives about -43800 days and turns them off, one 40 years back gives
                // about -14600 and leaves them on.
                if (ts.TotalDays > 36500 || ts.TotalDays < -36500)
                    newRow["BirthdayRemind"] = "0";
                else
                    newRow["BirthdayRemind"] = "1";
                newRow["BirthdayChineseRemind"] = "0";
                newRow["Tel"] = drContacts["Tel"];
                newRow["Email"] = drContacts["Email"];
                newRow["Company"] = drContacts["Company"];
                newRow["Address"] = drContacts["Address"];
                newRow["Desc"] = "";
                newRow["Picture"] = "";
                newRow["QQ"] = "";
                newRow["MSN"] = "";
                newRow["EntryID"] = drContacts["EntryID"];
                newRow["updateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
                newRow["IsHide"] = "0";
                m_dsLinkman.Tables["Linkman"].Rows.Add(newRow);
            }

            // Saves without pushing rows back through OutlookHelper, since they came from there.
            saveLinkman(false);
            
        }

        public void btnLinkmanSendMail_Click()
        {
            this.sendMessage(true);
        }
        
        #endregion


        private void 发送短信ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.sendMessage(false);
        }

        /// <summary>
        /// Mail uses the collected addresses and SMS the collected mobile numbers; each ticked row
        /// adds only the first entry of a ";"-separated field.
        /// </summary>
        private void sendMessage(bool isMail)
        {
            string email = "";
            string mailbody = "";
            string name = "";
            string receiver = "";
            string sms = "";
            dgvLinkman.EndEdit();
            bsLinkman.EndEdit();
            m_dsLinkman.Tables["Linkman"].EndInit();

            foreach (DataGridViewRow dr in dgvLinkman.Rows)
            {
                if (dr.Cells["gridSelect"].Value == null) continue;
                // Ticked rows with an empty email add nothing, and name ends as the last ticked
                // row that has one.
                if (dr.Cells["gridSelect"].Value.ToString() == "1" && dr.Cells["gridEmail"].Value.ToString().Trim() != "")
                {
                    string[] temp = dr.Cells["gridEmail"].Value.ToString().Split(new string[] { ";" }, StringSplitOptions.None);
                    email += temp[0] + ";";
                    name = dr.Cells["gridName"].Value.ToString();
                }
                if (dr.Cells["gridSelect"].Value.ToString() == "1" && dr.Cells["gridMobile"].Value.ToString().Trim() != "")
                {
                    string[] temp = dr.Cells["gridMobile"].Value.ToString().Split(new string[] { ";" }, StringSplitOptions.None);
                    sms += temp[0] + ";";
                }
            }

            // Nothing ticked with an email: falls back to the first address of the current row.
            if (email == "")
            {
                string[] temp = m_drv["email"].ToString().Split(new string[] { ";" }, StringSplitOptions.None);
                email = temp[0];
                name = m_drv["name"].ToString();
                mailbody = name + "您好";
                receiver = "给" + name + "的一封信";
            }
            else
            {
                // Drops the trailing ";"; a remaining ";" means several recipients, which gets a
                // greeting to everyone, e.g. rows "a@x;b@x" and "c@x" give "a@x;c@x".
                email = email.Substring(0, email.Length - 1);
                if (email.Contains(";"))
                {
                    mailbody = "大家好";
                    receiver = "给大家的一封信";
                }
                else
                {
                    mailbody = name + "您好";
                    receiver = "给" + name + "的一封信";
                }
            }

            // The SMS list falls back to the current row the same way as mail.
            if (sms == "")
            {
                string[] temp = m_drv["mobile"].ToString().Split(new string[] { ";" }, StringSplitOptions.None);
                sms = temp[0];
            }
            else
            {
                sms = sms.Substring(0, sms.Length - 1);
            }
            
          
            // Appends blank lines, the send date and Remind.Instance.EmailSign to the greeting.
            mailbody += "\r\n\r\n\r\n";
             mailbody += "                          发送日期："+DateTime.Now.ToShortDateString();
            mailbody += Environment.NewLine + Environment.NewLine;
            mailbody += Remind.Instance.EmailSign;
            if (isMail)
            {
                SendMailSelectFrm frmCommonMailSend = new SendMailSelectFrm(email, "", receiver, mailbody, true, false, false, false, false, false);
                frmCommonMailSend.ShowDialog();
            }
            else
            {
                // SMS uses another constructor of the same dialog, given only the number list.
                SendMailSelectFrm frmCommonMailSend = new SendMailSelectFrm(sms, "", false, false);
                frmCommonMailSend.ShowDialog();
            }
        }

        private void dgvLinkman_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Refreshes m_drv so the handler works on the row just edited.
                m_drv = bsLinkman.Current as DataRowView;
                if (m_drv == null) return;

                if (dgvLinkman.Columns[e.ColumnIndex].Name == gridBirthday.Name)
                {
                    if (dgvLinkman.CurrentRow.Cells[gridBirthday.Name].Value == null) return;
                    // Rewrites any parsable birthday as yyyy-MM-dd; text that cannot be parsed
                    // throws and the catch clears the cell.
                    dgvLinkman.CurrentRow.Cells[gridBirthday.Name].Value = Convert.ToDateTime(dgvLinkman.CurrentRow.Cells[gridBirthday.Name].Value).ToString("yyyy-MM-dd");
                }
                if (dgvLinkman.Columns[e.ColumnIndex].Name == gridEmail.Name)
                {
                    // An address that CommonMethod.Instance.isEmail rejects is reported and
                    // cleared.
                    if (!CommonMethod.Instance.isEmail(dgvLinkman.CurrentRow.Cells[gridEmail.Name].Value.ToString()))
                    {
                        Remind.Instance.showMessageLocalAutoClose("邮箱格式错误",Remind.m_name, 3);
                        dgvLinkman.CurrentRow.Cells[gridEmail.Name].Value = "";
                    }
                }
                

            }
            catch
            {
                // Any exception in the handler ends here, and the birthday cell is cleared.
                Remind.Instance.showMessageLocalAutoClose("生日格式设置错误", Remind.m_name, 3);
                dgvLinkman.CurrentRow.Cells[gridBirthday.Name].Value = "";
            }
        }

        private void 发送邮件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnLinkmanSendMail_Click();
        }

        private void dgvLinkman_MouseUp(object sender, MouseEventArgs e)
        {
            // An empty grid has nothing to act on, so the menu is not shown.
            if (dgvLinkman.Rows.Count == 0) return;
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hti = dgvLinkman.HitTest(e.X, e.Y);
                // Clicks on headers or empty space give index -1 and are ignored.
                if (hti.RowIndex == -1 || hti.ColumnIndex == -1) return;
                // Moving the current cell moves bsLinkman.Current, so m_drv and the menu act on
                // the clicked row.
                dgvLinkman.CurrentCell = dgvLinkman.Rows[hti.RowIndex].Cells[hti.ColumnIndex];

                m_drv = bsLinkman.Current as DataRowView;
                if (m_drv == null) return;
                if (m_drv["IsHide"].ToString() == "1")
                {
                    this.隐藏ToolStripMenuItem.Text = "显示";
                }
                else
                {
                    this.隐藏ToolStripMenuItem.Text = "隐藏";
                }
                this.contextMenuStrip1.Show(dgvLinkman, e.X, e.Y);
            }
        }

        private void dgvLinkman_CellContentDoubleClick_1(object sender, DataGridViewCellEventArgs e)
        {
            // Acts only on double-clicks in the picture column and on the current row.
            if (m_drv == null) return;
            if (dgvLinkman.Columns[e.ColumnIndex].Name != gridPicturePic.Name) return;
            LinkmanPictureFrm frmLinkmanPictrue = new LinkmanPictureFrm(m_drv["picture"].ToString());
            frmLinkmanPictrue.ShowDialog(); 
            if (frmLinkmanPictrue.DialogResult == DialogResult.Yes)
            {
                // The path is stored only when the dialog returns Yes; saveLinkman then writes all
                // pending changes, not just this one, and reloads the images.
                m_drv["picture"] = frmLinkmanPictrue.m_picturePath;
                saveLinkman(false);
            }
        }

        private void 隐藏ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_drv == null) return;
            // Flips IsHide between "0" and "1" and saves; under the load filter a row set to
            // hidden leaves the grid.
            m_drv["IsHide"] = m_drv["IsHide"].ToString() == "1" ? "0" : "1";
            saveLinkman(false);
        }

        private void 与其QQ聊天ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_drv == null) return;
            // An empty QQ field only shows a message.
            if (m_drv["QQ"] == null || m_drv["QQ"].ToString().Trim() == "")
            {
                Remind.Instance.showMessageLocalAutoClose("该用户没有QQ",Remind.m_name, 3);
                return;
            }
            
            try
            {
                // Opens a web address built from the QQ number through the shell; any failure is
                // shown as a message.
                Process.Start("http://wpa.qq.com/msgrd?V=1&Uin=" + m_drv["QQ"].ToString());
            }
            catch (System.Exception err)
            {
                Remind.Instance.showMessageLocalAutoClose(err.Message,Remind.m_name, 3);
            }
            
        }

        /// <summary>
        /// Reads the store fresh, queues contacts whose birthday is today in dtRemind for mail and
        /// dtSMS for SMS, keyed by EntryId, then works through both queues.
        /// </summary>
        public void timerBirthday_Tick()
        {
            // An exception ends the tick with a message; the greetings sent before it are saved.
            try
            {
                // Reloads the store and binds the grid to it, so the grid, later saves and adds
                // all work on the one set.
                reFresh();
                // Marks the reloaded data unchanged so the final save writes the lastRemindDate
                // stamps on top of the store as read.
                m_dsLinkman.AcceptChanges();
                DataTable dtRemind = new DataTable();
                DataColumn dc;
                dc = new DataColumn("EntryId");
                dtRemind.Columns.Add(dc);

                string strName = "";
                string strBirthday = "";
                DataTable dtSMS = new DataTable();
                dc = new DataColumn("EntryId");
                dtSMS.Columns.Add(dc);
                foreach (DataRow drLinkman in m_dsLinkman.Tables["Linkman"].Rows)
                {
                    if (drLinkman["Birthday"] == null || drLinkman["Birthday"].ToString() == "") continue;
                    // A birthday that is no date is skipped like an empty one; the checks below use
                    // the parsed date.
                    DateTime birthday;
                    if (!DateTime.TryParse(drLinkman["Birthday"].ToString(), out birthday)) continue;
                    TimeSpan ts = birthday.Subtract(DateTime.Now);
                    // Birthdays more than 36500 days from now either way are skipped, as on
                    // import.
                    if (ts.TotalDays > 36500 || ts.TotalDays < -36500)
                        continue;

                    // lastRemindDate is stored as a date without time, so the check skips contacts
                    // reminded today: a stamp from today's midnight seen at 15:00 gives -0.625
                    // days and is skipped, while at 10:00 the next day it gives about -1.42 and is
                    // not.
                    if (drLinkman["lastRemindDate"] != null && drLinkman["lastRemindDate"].ToString() != "")
                    {
                        ts = Convert.ToDateTime(drLinkman["lastRemindDate"]).Subtract(DateTime.Now);
                        if (ts.TotalDays > -1 && ts.TotalDays < 0) continue;
                    }

                    if (drLinkman["BirthdayRemind"].ToString() == "1")
                    {
                        // Compares month and day only: a birthday 1980-03-07 gives "03-07" and
                        // matches that day in any year, so 02-29 matches only in leap years.
                        strBirthday = birthday.ToString("yyyy-MM-dd").Substring(5);
                        if (DateTime.Now.ToString("yyyy-MM-dd").Substring(5) == strBirthday)
                        {
                            DataRow dr = dtRemind.NewRow();
                            dr["EntryId"] = drLinkman["EntryId"];
                            dtRemind.Rows.Add(dr);
                        }
                    }
                    // A contact already greeted for the solar birthday is not queued again.
                    if (drLinkman["BirthdayChineseRemind"].ToString() == "1" && dtRemind.Select("EntryId='" + drLinkman["EntryId"] + "'").Length == 0)
                    {
                        // Compares the two lunar date strings from index 6 on, as
                        // ChineseCalendarHelper formats them.
                        if (ChineseCalendarHelper.GetChineseDateTime(birthday).Substring(6) == ChineseCalendarHelper.GetChineseDateTime(DateTime.Now).Substring(6))
                        {
                            DataRow dr = dtRemind.NewRow();
                            dr["EntryId"] = drLinkman["EntryId"];
                            dtRemind.Rows.Add(dr);
                        }
                    }
                    if (drLinkman["BirthdaySMS"].ToString() == "1")
                    {
                        strBirthday = birthday.ToString("yyyy-MM-dd").Substring(5);
                        if (DateTime.Now.ToString("yyyy-MM-dd").Substring(5) == strBirthday)
                        {
                            DataRow dr = dtSMS.NewRow();
                            dr["EntryId"] = drLinkman["EntryId"];
                            dtSMS.Rows.Add(dr);
                        }
                    }
                    // Same de-duplication for SMS, so a contact gets at most one SMS per tick.
                    if (drLinkman["BirthdayChineseSMS"].ToString() == "1" && dtSMS.Select("EntryId='" + drLinkman["EntryId"] + "'").Length == 0)
                    {
                        if (ChineseCalendarHelper.GetChineseDateTime(birthday).Substring(6) == ChineseCalendarHelper.GetChineseDateTime(DateTime.Now).Substring(6))
                        {
                            DataRow dr = dtSMS.NewRow();
                            dr["EntryId"] = drLinkman["EntryId"];
                            dtSMS.Rows.Add(dr);
                        }
                    }


                }

                string email = String.Empty;
                string sms = String.Empty;
                // Templates come from the first BirthdaySign row; without one both stay empty.
                if (m_dsLinkman.Tables["BirthdaySign"].Rows.Count > 0)
                {
                    email = m_dsLinkman.Tables["BirthdaySign"].Rows[0]["email"].ToString();
                    sms = m_dsLinkman.Tables["BirthdaySign"].Rows[0]["sms"].ToString();
                }

                foreach (DataRow dr in dtRemind.Rows)
                {
                    DataRow[] drFind = m_dsLinkman.Tables["Linkman"].Select("EntryID='" + dr["EntryID"].ToString() + "'");
                    if (drFind.Length > 0)
                    {

                        // The stamp is set before the address check, so contacts without an email
                        // are also marked as reminded today.
                        drFind[0]["lastRemindDate"] = DateTime.Now.ToShortDateString();
                        string name = drFind[0]["name"].ToString();
                        strBirthday = drFind[0]["email"].ToString();
                        // Contacts without email are gathered into one comma-separated list for a
                        // single remind record.
                        if (strBirthday == "")
                        {
                            strName += name + ",";
                            continue;
                        }
                        Remind remind = new Remind();                        
                        string mailSubj = "给 "+ name +" 的一封信";
                        // Remind.m_signName and Remind.m_signDate in the template are replaced
                        // with the name and the date as month and day.
                        string mailBody = email.Replace(Remind.m_signName, name);
                        mailBody = mailBody.Replace(Remind.m_signDate, System.DateTime.Now.ToString("M月d日"));
                        remind.m_toEmail = strBirthday;
                        remind.sendMail(mailSubj, mailBody, "" , false, "生日提醒", mailSubj);
                        // Pauses one second after each mail sent.
                        System.Threading.Thread.Sleep(1000);
                    }
                }

                if (strName != "")
                {
                    Remind remind = new Remind();
                    remind.addRemindRecSingle("生日提醒", strName + "的生日到了，但他们没有邮件", "0", "0", "0", "");
                }
                // Reset so the SMS pass builds its own list of contacts without a number.
                strName = "";
                foreach (DataRow dr in dtSMS.Rows)
                {
                    DataRow[] drFind = m_dsLinkman.Tables["Linkman"].Select("EntryID='" + dr["EntryID"].ToString() + "'");
                    if (drFind.Length > 0)
                    {
                        drFind[0]["lastRemindDate"] = DateTime.Now.ToShortDateString();
                        string name = drFind[0]["name"].ToString();
                        strBirthday = drFind[0]["Mobile"].ToString();
                        if (strBirthday == "")
                        {
                            strName += name + ",";
                            continue;
                        }
                        string mailSubj = sms.Replace(Remind.m_signName, name);
                        mailSubj = mailSubj.Replace(Remind.m_signDate, System.DateTime.Now.ToString("M月d日"));
                        // The SMS text is built from the sms template with the same two
                        // replacements.
                        SMSHelper.Instance.sendSMS(strBirthday, mailSubj);
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                if (strName != "")
                {
                    Remind remind = new Remind();
                    remind.addRemindRecSingle("生日提醒", strName + "的生日到了，但他们没有手机号码", "0", "0", "0", "");
                }
                // Writes the lastRemindDate stamps so the next tick skips these contacts for
                // today.
                saveLinkman(false);
            }
            catch (Exception err)
            {
                // Saves the stamps of greetings already sent before showing the error.
                saveLinkman(false);
                Remind.Instance.showMessageLocalAutoClose(err.Message, Remind.m_name, 3);
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, which holds the binding source and the context
            // menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, its columns and the context menu, wires the double-click and end-edit
        /// handlers, and assigns the grid to MainDataGridView.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkmanCtl));
            this.dgvLinkman = new System.Windows.Forms.DataGridView();
            this.gridSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridMobile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridPicturePic = new System.Windows.Forms.DataGridViewImageColumn();
            this.gridEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridQQ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridPicture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridTel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridBirthday = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridMSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridCompany = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridIsFromOutlook = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridBirthdayRemind = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridBirthdaySMS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridBirthdayChineseRemind = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridBirthdayChineseSMS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gridEntryID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridUpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridLastRemindDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bsLinkman = new System.Windows.Forms.BindingSource(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.发送邮件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.与其QQ聊天ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.发送短信ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.隐藏ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinkman)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsLinkman)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvLinkman
            // 
            this.dgvLinkman.AllowUserToAddRows = false;
            this.dgvLinkman.AllowUserToDeleteRows = false;
            this.dgvLinkman.AutoGenerateColumns = false;
            this.dgvLinkman.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLinkman.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLinkman.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLinkman.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridSelect,
            this.gridName,
            this.gridMobile,
            this.gridPicturePic,
            this.gridEmail,
            this.gridQQ,
            this.gridPicture,
            this.gridTel,
            this.gridBirthday,
            this.gridMSN,
            this.gridCompany,
            this.gridAddress,
            this.gridDesc,
            this.gridIsFromOutlook,
            this.gridBirthdayRemind,
            this.gridBirthdaySMS,
            this.gridBirthdayChineseRemind,
            this.gridBirthdayChineseSMS,
            this.gridEntryID,
            this.gridUpdateTime,
            this.gridLastRemindDate});
            this.dgvLinkman.DataSource = this.bsLinkman;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLinkman.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLinkman.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLinkman.Location = new System.Drawing.Point(0, 0);
            this.dgvLinkman.MultiSelect = false;
            this.dgvLinkman.Name = "dgvLinkman";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLinkman.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLinkman.RowTemplate.Height = 23;
            this.dgvLinkman.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvLinkman.Size = new System.Drawing.Size(719, 410);
            this.dgvLinkman.TabIndex = 187;
            this.dgvLinkman.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLinkman_CellContentDoubleClick_1);
            this.dgvLinkman.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLinkman_CellEndEdit);
            // 
            // gridSelect
            // 
            this.gridSelect.FalseValue = "0";
            this.gridSelect.Frozen = true;
            this.gridSelect.HeaderText = "选择";
            this.gridSelect.Name = "gridSelect";
            this.gridSelect.TrueValue = "1";
            this.gridSelect.Width = 40;
            // 
            // gridName
            // 
            this.gridName.DataPropertyName = "Name";
            this.gridName.Frozen = true;
            this.gridName.HeaderText = "姓名";
            this.gridName.Name = "gridName";
            this.gridName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridName.Width = 60;
            // 
            // gridMobile
            // 
            this.gridMobile.DataPropertyName = "Mobile";
            dataGridViewCellStyle4.Format = "g";
            this.gridMobile.DefaultCellStyle = dataGridViewCellStyle4;
            this.gridMobile.Frozen = true;
            this.gridMobile.HeaderText = "手机";
            this.gridMobile.Name = "gridMobile";
            this.gridMobile.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // gridPicturePic
            // 
            this.gridPicturePic.DataPropertyName = "picturePic";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.NullValue = resources.GetObject("dataGridViewCellStyle3.NullValue");
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridPicturePic.DefaultCellStyle = dataGridViewCellStyle5;
            this.gridPicturePic.Frozen = true;
            this.gridPicturePic.HeaderText = "头像";
            this.gridPicturePic.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.gridPicturePic.Name = "gridPicturePic";
            this.gridPicturePic.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridPicturePic.Width = 40;
            // 
            // gridEmail
            // 
            this.gridEmail.DataPropertyName = "Email";
            this.gridEmail.HeaderText = "电子邮件";
            this.gridEmail.Name = "gridEmail";
            this.gridEmail.Width = 170;
            // 
            // gridQQ
            // 
            this.gridQQ.DataPropertyName = "QQ";
            this.gridQQ.HeaderText = "QQ";
            this.gridQQ.Name = "gridQQ";
            this.gridQQ.Width = 80;
            // 
            // gridPicture
            // 
            this.gridPicture.DataPropertyName = "picture";
            this.gridPicture.HeaderText = "头像地址";
            this.gridPicture.Name = "gridPicture";
            this.gridPicture.ReadOnly = true;
            this.gridPicture.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridPicture.Visible = false;
            // 
            // gridTel
            // 
            this.gridTel.DataPropertyName = "Tel";
            this.gridTel.HeaderText = "电话";
            this.gridTel.Name = "gridTel";
            this.gridTel.Width = 90;
            // 
            // gridBirthday
            // 
            this.gridBirthday.DataPropertyName = "Birthday";
            this.gridBirthday.HeaderText = "生日";
            this.gridBirthday.Name = "gridBirthday";
            // 
            // gridMSN
            // 
            this.gridMSN.DataPropertyName = "MSN";
            this.gridMSN.HeaderText = "MSN";
            this.gridMSN.Name = "gridMSN";
            // 
            // gridCompany
            // 
            this.gridCompany.DataPropertyName = "Company";
            this.gridCompany.HeaderText = "公司";
            this.gridCompany.Name = "gridCompany";
            // 
            // gridAddress
            // 
            this.gridAddress.DataPropertyName = "Address";
            this.gridAddress.HeaderText = "地址";
            this.gridAddress.Name = "gridAddress";
            this.gridAddress.Width = 200;
            // 
            // gridDesc
            // 
            this.gridDesc.DataPropertyName = "Desc";
            this.gridDesc.HeaderText = "备注";
            this.gridDesc.Name = "gridDesc";
            this.gridDesc.Width = 200;
            // 
            // gridIsFromOutlook
            // 
            this.gridIsFromOutlook.DataPropertyName = "IsFromOutlook";
            this.gridIsFromOutlook.FalseValue = "0";
            this.gridIsFromOutlook.HeaderText = "来自outlook";
            this.gridIsFromOutlook.Name = "gridIsFromOutlook";
            this.gridIsFromOutlook.ReadOnly = true;
            this.gridIsFromOutlook.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridIsFromOutlook.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.gridIsFromOutlook.TrueValue = "1";
            this.gridIsFromOutlook.Width = 90;
            // 
            // gridBirthdayRemind
            // 
            this.gridBirthdayRemind.DataPropertyName = "BirthdayRemind";
            this.gridBirthdayRemind.FalseValue = "0";
            this.gridBirthdayRemind.HeaderText = "生日邮件祝福";
            this.gridBirthdayRemind.Name = "gridBirthdayRemind";
            this.gridBirthdayRemind.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.gridBirthdayRemind.TrueValue = "1";
            // 
            // gridBirthdaySMS
            // 
            this.gridBirthdaySMS.DataPropertyName = "BirthdaySMS";
            this.gridBirthdaySMS.FalseValue = "0";
            this.gridBirthdaySMS.HeaderText = "生日短信祝福";
            this.gridBirthdaySMS.Name = "gridBirthdaySMS";
            this.gridBirthdaySMS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridBirthdaySMS.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.gridBirthdaySMS.TrueValue = "1";
            // 
            // gridBirthdayChineseRemind
            // 
            this.gridBirthdayChineseRemind.DataPropertyName = "BirthdayChineseRemind";
            this.gridBirthdayChineseRemind.FalseValue = "0";
            this.gridBirthdayChineseRemind.HeaderText = "农历生日邮件祝福";
            this.gridBirthdayChineseRemind.Name = "gridBirthdayChineseRemind";
            this.gridBirthdayChineseRemind.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.gridBirthdayChineseRemind.TrueValue = "1";
            this.gridBirthdayChineseRemind.Width = 120;
            // 
            // gridBirthdayChineseSMS
            // 
            this.gridBirthdayChineseSMS.DataPropertyName = "BirthdayChineseSMS";
            this.gridBirthdayChineseSMS.FalseValue = "0";
            this.gridBirthdayChineseSMS.HeaderText = "农历生日短信祝福";
            this.gridBirthdayChineseSMS.Name = "gridBirthdayChineseSMS";
            this.gridBirthdayChineseSMS.TrueValue = "1";
            this.gridBirthdayChineseSMS.Width = 120;
            // 
            // gridEntryID
            // 
            this.gridEntryID.DataPropertyName = "EntryID";
            this.gridEntryID.HeaderText = "EntryID";
            this.gridEntryID.Name = "gridEntryID";
            this.gridEntryID.Visible = false;
            // 
            // gridUpdateTime
            // 
            this.gridUpdateTime.DataPropertyName = "updateTime";
            this.gridUpdateTime.HeaderText = "修改时间";
            this.gridUpdateTime.Name = "gridUpdateTime";
            this.gridUpdateTime.ReadOnly = true;
            // 
            // gridLastRemindDate
            // 
            this.gridLastRemindDate.DataPropertyName = "LastRemindDate";
            this.gridLastRemindDate.HeaderText = "LastRemindDate";
            this.gridLastRemindDate.Name = "gridLastRemindDate";
            this.gridLastRemindDate.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.发送邮件ToolStripMenuItem,
            this.与其QQ聊天ToolStripMenuItem,
            this.发送短信ToolStripMenuItem,
            this.隐藏ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(163, 114);
            // 
            // 发送邮件ToolStripMenuItem
            // 
            this.发送邮件ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("发送邮件ToolStripMenuItem.Image")));
            this.发送邮件ToolStripMenuItem.Name = "发送邮件ToolStripMenuItem";
            this.发送邮件ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.发送邮件ToolStripMenuItem.Text = "发送邮件";
            this.发送邮件ToolStripMenuItem.Click += new System.EventHandler(this.发送邮件ToolStripMenuItem_Click);
            // 
            // 与其QQ聊天ToolStripMenuItem
            // 
            this.与其QQ聊天ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("与其QQ聊天ToolStripMenuItem.Image")));
            this.与其QQ聊天ToolStripMenuItem.Name = "与其QQ聊天ToolStripMenuItem";
            this.与其QQ聊天ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.与其QQ聊天ToolStripMenuItem.Text = "与他(她)QQ聊天";
            this.与其QQ聊天ToolStripMenuItem.Click += new System.EventHandler(this.与其QQ聊天ToolStripMenuItem_Click);
            // 
            // 发送短信ToolStripMenuItem
            // 
            this.发送短信ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("发送短信ToolStripMenuItem.Image")));
            this.发送短信ToolStripMenuItem.Name = "发送短信ToolStripMenuItem";
            this.发送短信ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.发送短信ToolStripMenuItem.Text = "发送短信";
            this.发送短信ToolStripMenuItem.Click += new System.EventHandler(this.发送短信ToolStripMenuItem_Click);
            // 
            // 隐藏ToolStripMenuItem
            // 
            this.隐藏ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("隐藏ToolStripMenuItem.Image")));
            this.隐藏ToolStripMenuItem.Name = "隐藏ToolStripMenuItem";
            this.隐藏ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.隐藏ToolStripMenuItem.Text = "隐藏";
            this.隐藏ToolStripMenuItem.Click += new System.EventHandler(this.隐藏ToolStripMenuItem_Click);
            // 
            // LinkmanCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvLinkman);
            this.MainDataGridView = this.dgvLinkman;
            this.Name = "LinkmanCtl";
            this.Size = new System.Drawing.Size(719, 410);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinkman)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsLinkman)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
