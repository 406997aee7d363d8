/*
 * Runs a small top-most window that adds a stock to the user's list. On load it reads two XML
 * files through Remind into data sets and keeps their AllStock and MyStock tables. Typing in the
 * name box searches the code and py columns and fills a list box with "type+code - name" strings.
 * If nothing matches and six characters are typed, it asks a web address about both the "sh" and
 * "sz" prefixes, adds each answer to AllStock and saves it. Picking an entry copies its parts into
 * the hidden code box and the name box; Add checks the input, appends a MyStock row, saves it and
 * raises OnAddStock.
 */
using galvorio.Common;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace galvorio.Win
{
    public partial class FrmStockAdd : Form
    {
        /// <summary>
        /// 添加股票事件委托
        /// </summary>
        public delegate void addStockHandle();

        /// <summary>
        /// 添加事件
        /// </summary>
        public event addStockHandle OnAddStock;

        /// <summary>
        /// Both data sets are replaced on load; the table fields stay null until then, and stay
        /// null if the files lack tables of those names.
        /// </summary>
        private DataSet m_dsAllStock = new DataSet();
        private DataSet m_dsMyStock = new DataSet();
        private DataTable m_dtAllStock;
        private DataTable m_dtMyStock;
        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public FrmStockAdd()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.Manual;
            // Places the window in the bottom-right corner of the primary screen's working area.
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.Width,
                                  Screen.PrimaryScreen.WorkingArea.Height - this.Height);
        }

        private void FrmStockAdd_Load(object sender, EventArgs e)
        {
            //获取上证和深市所有股票数据
            m_dsAllStock = new DataSet();
            // Merge copies the XML into a new DataSet, so each load starts from the file's
            // contents.
            m_dsAllStock.Merge(Remind.Instance.readXml(Remind.m_pathAllStock));

            //获取个人股票数据
            m_dsMyStock = new DataSet();
            m_dsMyStock.Merge(Remind.Instance.readXml(Remind.m_pathMyStock));

            //下拉列表绑定股票名称
            m_dtAllStock = m_dsAllStock.Tables["AllStock"];

            //绑定个人股票信息
            m_dtMyStock = m_dsMyStock.Tables["MyStock"];
           
        }

        private void txtStockName_Enter(object sender, EventArgs e)
        {
            this.lbStock.Visible = false;
        }

        private void txtStockName_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;
            this.txtStockName = txt;

            //上移
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left)
            {
                // Up/Left and Down/Right move the selection inside the list's bounds. From no
                // selection (-1), Down selects the first item and Up does nothing.
                if (lbStock.SelectedIndex > 0)
                    lbStock.SelectedIndex -= 1;
            }//下移
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
            {
                if (lbStock.SelectedIndex < lbStock.Items.Count - 1)
                    lbStock.SelectedIndex += 1;
            }
            else if (e.KeyCode == Keys.Return)//回车选中
            {
                if (this.lbStock.SelectedItem == null) return;
                string strSelect = this.lbStock.SelectedItem.ToString();
                // Example: "sh600000 - Name" splits into "sh600000 " and " Name". A name that
                // itself contains "-" gives more than two parts and the entry is ignored.
                string[] item = strSelect.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (item.Length != 2) return;
                // The code part keeps its trailing space here; btnAdd trims it before use.
                this.txtStockName.Text = item[1].Trim();
                this.txtStockValue.Text = item[0];
                this.lbStock.Visible = false;
            }
            else
            {
                if (txtStockName.Text.Trim() != "")
                {
                    this.lbStock.Items.Clear();
                    // The text is escaped so that wildcards or quotes typed by the user are
                    // matched literally in the filter below.
                    string keyword = EscapeLikeValue(txtStockName.Text.Trim());
                    // Matches rows whose code or py column contains the text anywhere.
                    DataRow[] drs = m_dtAllStock.Select("code like '%" + keyword + "%' or py like  '%" + keyword + "%'");
                    if (drs.Length > 0)
                    {
                        foreach (DataRow dr in drs)
                        {
                            // Type and code are joined with no gap, such as "sh" and "600000"
                            // giving "sh600000 - Name", which the split on "-" later takes apart.
                            lbStock.Items.Add(dr["type"].ToString() + dr["code"].ToString() + " - " + dr["name"].ToString());
                        }
                    }
                    else
                    {
                        //手动输入代码识别控制
                        string type = "";
                        string url = "";
                        string information = "";
                        string name = "";
                        string market = "";
                        // Only six-character input triggers a lookup, and both prefixes are tried,
                        // so one code can yield two entries.
                        if (txtStockName.Text.Trim().Length == 6)
                        {
                            market = "sh";
                            type = market + this.txtStockName.Text.Trim();
                            url = Remind.m_AddressStock + type;
                            information = Remind.Instance.getWebsource(url);
                            string[] strAttribute = information.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            // The reply counts as found only when it splits into more than ten
                            // comma-separated fields; the name is the text after the first double
                            // quote of the first field.
                            if (strAttribute.Length > 10)
                            {
                                int indexLeft = strAttribute[0].IndexOf("\"");
                                if (indexLeft > 0)
                                {
                                    name = strAttribute[0].Substring(indexLeft + 1, strAttribute[0].Length - indexLeft - 1);
                                }
                                // type.Substring(2) removes the two-letter prefix again, giving
                                // the typed code.
                                lbStock.Items.Add(market + type.Substring(2) + " - " + name);
                                DataRow addRow = m_dtAllStock.NewRow();
                                addRow["type"] = market;
                                addRow["code"] = type.Substring(2);
                                addRow["name"] = name;
                                // The py value is stored so that later searches by py find the
                                // added row.
                                addRow["py"] = Remind.GetSpellCode(name);

                                m_dtAllStock.Rows.Add(addRow);
                            }


                            market = "sz";
                            type = market + this.txtStockName.Text.Trim();
                            url = Remind.m_AddressStock + type;
                            information = Remind.Instance.getWebsource(url);
                            strAttribute = information.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            if (strAttribute.Length > 10)
                            {
                                int indexLeft = strAttribute[0].IndexOf("\"");
                                if (indexLeft > 0)
                                {
                                    name = strAttribute[0].Substring(indexLeft + 1, strAttribute[0].Length - indexLeft - 1);
                                }
                                lbStock.Items.Add(market + type.Substring(2) + " - " + name);
                                DataRow addRow = m_dtAllStock.NewRow();
                                addRow["type"] = market;
                                addRow["code"] = type.Substring(2);
                                addRow["name"] = name;
                                addRow["py"] = Remind.GetSpellCode(name);
                                m_dtAllStock.Rows.Add(addRow);
                            }
                        }
                        // GetChanges is non-null only when a row was added above. The file is
                        // written and changes accepted, so the same rows are not saved again.
                        if (m_dtAllStock.GetChanges() != null)
                        {
                            Remind.Instance.writeXMLDs(m_dsAllStock, Remind.m_pathAllStock);
                            m_dtAllStock.AcceptChanges();
                            m_dsAllStock.AcceptChanges();
                        }
                    }
                    // The list appears only while the box holds non-blank text.
                    this.lbStock.Visible = true;

                }
                else
                {
                    this.lbStock.Visible = false;
                }
            }
            // Puts the caret back at the end of the text after every key.
            txtStockName.Select(txtStockName.Text.Length, 1);
        }

        /// <summary>
        /// 转义筛选表达式中like条件的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // Example: "60%" becomes "60[%]" and "a'b" becomes "a''b" for a DataTable.Select
                // LIKE expression.
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private void lbStock_Click(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            // A click on the empty area of the list has no selected item and does nothing.
            if (lb.SelectedItem == null) return;
            string strSelect = lb.SelectedItem.ToString();
            string[] item = strSelect.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            if (item.Length != 2) return;
            this.txtStockName.Text = item[1].Trim();
            this.txtStockValue.Text = item[0];
            lb.Visible = false;
            txtStockName.Select(txtStockName.Text.Length, 1);
        }

        private void lbStock_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lb = sender as ListBox;
            // Hovering selects the item under the pointer; off the items IndexFromPoint returns
            // -1, which clears the selection.
            lb.SelectedIndex = lb.IndexFromPoint(e.Location);
        }

        private void lbStock_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // An empty or unfocused list is drawn with index -1: there is no item to draw.
            if (e.Index < 0) return;
            string strSelect = (sender as ListBox).Items[e.Index].ToString();
            if (string.IsNullOrEmpty(strSelect)) return;
            string[] item = strSelect.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            if (item.Length != 2) return;
            // The name part is trimmed when redrawn, and the brush is disposed after each item.
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(item[0] + " - " + item[1].Trim(), e.Font, brush, e.Bounds);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The personal list holds at most 99 rows.
            if (m_dtMyStock.Rows.Count >= 99)
            {
                Remind.Instance.setTimerTip(this, "目前最多只能存储99支股票信息");
                return;
            }

            // Both a list selection and the hidden code are needed; the code box is filled only by
            // picking an entry.
            if (this.lbStock.SelectedItem == null || this.txtStockValue.Text.Trim() == "")
            {
                Remind.Instance.setTimerTip(this, "请选择股票再添加");
                return;
            }

            // The check uses the code without its two-letter prefix, so the same code under
            // another prefix also counts as existing.
            if (checkIsExist(txtStockValue.Text.Trim().Substring(2)))
            {
                Remind.Instance.setTimerTip(this, "该股票已存在");
                return;

            }

            // Validity is checked with the full prefixed code.
            if (!Remind.Instance.checkStockValid(txtStockValue.Text.Trim()))
            {
                Remind.Instance.setTimerTip(this, "该股票已摘牌");
                return;
            }

            m_dsMyStock.EndInit();
            // An empty name from the lookup keeps the typed name. A different non-empty name also
            // updates the AllStock row and replaces the shown name.
            string name = Remind.Instance.getStockNameByCode(txtStockValue.Text);
            if (name != "")
            {
                if (txtStockName.Text != name)
                {
                    updateAllStock(name);
                    txtStockName.Text = name;
                }

            }
            DataRow dr = m_dtMyStock.NewRow();
            dr.BeginEdit();
            // The first two characters are the market prefix and the rest is the code, as built by
            // the list strings.
            dr["type"] = txtStockValue.Text.Substring(0, 2);
            dr["code"] = txtStockValue.Text.Trim().Substring(2);
            dr["name"] = txtStockName.Text.Trim();

            // Sorting is the new row's 1-based position, zero-padded below 10: with 4 rows it is
            // "05", with 9 rows it is 10.
            int rows = m_dtMyStock.Rows.Count + 1;
            if (rows < 10)
                dr["sorting"] = "0" + rows;
            else
                dr["sorting"] = rows;

            dr["status"] = 2;
            dr["upValue"] = "";
            dr["downValue"] = "";
            dr.EndEdit();
            m_dtMyStock.Rows.Add(dr);

            // The row is written to file before listeners are told, so handlers of OnAddStock can
            // read the saved list.
            save();
            if (OnAddStock != null)
                OnAddStock();
        }

        /// <summary>
        /// 更新股票名字
        /// </summary>
        /// <param name="name"></param>
        private void updateAllStock(string name)
        {
            // Finds the AllStock row with the same prefix and code; if none exists the file is
            // still written unchanged.
            DataRow[] dr = m_dtAllStock.Select("type='" + txtStockValue.Text.Substring(0, 2) + "' and code='" + txtStockValue.Text.Trim().Substring(2) + "'");
            if (dr.Length > 0)
            {
                dr[0]["name"] = name;
                dr[0]["py"] = Remind.GetSpellCode(name);
            }

            Remind.Instance.writeXMLDs(m_dsAllStock, Remind.m_pathAllStock);
            m_dtAllStock.AcceptChanges();
            m_dsAllStock.AcceptChanges();
        }

        /// <summary>
        /// 校验是否重复
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool checkIsExist(string code)
        {
            // Matches only the code column, without the prefix.
            DataRow[] dr = m_dtMyStock.Select("code='" + code + "'");
            if (dr.Length > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void save()
        {
            m_dsMyStock.EndInit();
            // Changes are accepted only after the file is written.
            Remind.Instance.writeXMLDs(m_dsMyStock, Remind.m_pathMyStock);
            m_dsMyStock.AcceptChanges();
            Remind.Instance.setTimerTip(this, "添加成功");
        }




    }
}
