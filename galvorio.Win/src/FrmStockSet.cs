/*
 * Form for editing the watched-stock list in the MyStock file. It loads the file into a private
 * DataSet and shows it through a view sorted by the sorting column. Deletes happen in memory until
 * Save writes every change back. Adding goes through FrmStockAdd, whose add event reloads the
 * list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 股票设置:自选股(MyStock)列表与提醒的上下限;添加用FrmStockAdd
    /// </summary>
    public class FrmStockSet : Form
    {
        private DataSet m_dsMyStock;
        private DataGridView dgvMyStock;
        private Button btnAdd, btnDelete, btnSave;

        public FrmStockSet()
        {
            InitializeComponent();
            this.Load += delegate { reFreshData(); };
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnDelete.Click += delegate
            {
                // Deleting through the row view only marks the row deleted; the view hides it, and
                // the file changes on Save.
                if (dgvMyStock.CurrentRow != null)
                    ((DataRowView)dgvMyStock.CurrentRow.DataBoundItem).Delete();
            };
            btnSave.Click += new EventHandler(btnSave_Click);
        }

        private void InitializeComponent()
        {
            this.Text = "股票设置";
            this.ClientSize = new Size(480, 320);
            this.StartPosition = FormStartPosition.CenterScreen;
            dgvMyStock = new DataGridView();
            dgvMyStock.SetBounds(12, 12, 456, 260);
            dgvMyStock.AllowUserToAddRows = false;
            btnAdd = new Button();
            btnAdd.Text = "添加";
            btnAdd.SetBounds(12, 282, 75, 25);
            btnDelete = new Button();
            btnDelete.Text = "删除";
            btnDelete.SetBounds(93, 282, 75, 25);
            btnSave = new Button();
            btnSave.Text = "保存";
            btnSave.SetBounds(393, 282, 75, 25);
            Controls.AddRange(new Control[] { dgvMyStock, btnAdd, btnDelete, btnSave });
        }

        private void reFreshData()
        {
            m_dsMyStock = new DataSet();
            // A fresh DataSet replaces the previous one, so unsaved edits are dropped.
            m_dsMyStock.Merge(Remind.Instance.readXml(Remind.m_pathMyStock));
            // CurrentRows hides rows marked deleted.
            dgvMyStock.DataSource = new DataView(m_dsMyStock.Tables["MyStock"], "", "sorting", DataViewRowState.CurrentRows);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            FrmStockAdd frm = new FrmStockAdd();
            // The reload after an add reads the file again, which drops unsaved edits in the grid.
            frm.OnAddStock += new FrmStockAdd.addStockHandle(reFreshData);
            frm.ShowDialog();
        }

        /// <summary>
        /// 保存;改过上下限的股票重新开始监视(status为2)
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            dgvMyStock.EndEdit();
            // Modified means edited since load or the last AcceptChanges; added rows are not
            // flagged. The flag is set before writing, so it reaches the file.
            foreach (DataRow dr in m_dsMyStock.Tables["MyStock"].Rows)
                if (dr.RowState == DataRowState.Modified)
                    dr["status"] = "2";
            Remind.Instance.writeXMLDs(m_dsMyStock, Remind.m_pathMyStock);
            // Resets row states after writing, so the next save flags only rows edited after it.
            m_dsMyStock.AcceptChanges();
            Remind.Instance.setTimerTip(this, "保存成功!");
        }
    }
}
