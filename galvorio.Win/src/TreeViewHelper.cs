/*
 * Builds WinForms TreeView nodes from the first table of a DataSet whose rows point to a parent
 * row through a parent-id column. CreateTreeViewNodes adds rows with an empty parent as roots,
 * then passes each root that has children to the first CreateTreeNodes overload. That overload
 * recurses downward by filtering the table for rows whose parent equals the current node's id. The
 * second overload fills a node collection level by level, starting from rows with an empty or NULL
 * parent when given an empty parent value, and labels nodes through GetText. Every parent value
 * goes through EscapeFilterValue before it is placed in a DataTable.Select filter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;


namespace galvorio.Win
{
    public class TreeViewHelper
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        private TreeViewHelper()
        { }
        /// <summary>
        /// 成员变量
        /// </summary>
        private static TreeViewHelper m_instance = null;
        /// <summary>
        /// 属性
        /// </summary>
        public static TreeViewHelper Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // calls share a single instance.
                lock (typeof(TreeViewHelper))
                {
                    if (m_instance == null)
                        m_instance = new TreeViewHelper();
                }
                return m_instance;
            }
        }

        /// <param name="ds">字典DataSet</param>
        /// <param name="tv">树组件</param>
        public void CreateTreeViewNodes(TreeView tv, DataSet ds, string IdFieldName, string TextFieldName, string ParentIdFieldName, string SortFieldName, string FirstSortName)
        {
            #region 当存在多个顶级根时         
            int index = 0;
            int i = 0;
            // Holds parent ids whose children are already built, so later rows with the same
            // parent skip the rebuild.
            Hashtable hash = new Hashtable();
            string ParentValue = string.Empty;
            string FieldName = string.Empty;

            //动态创建顶级根节点//
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A row whose parent cell is empty or DBNull becomes a top-level node, because
                // DBNull.ToString gives an empty string.
                if (string.IsNullOrEmpty(dr[ParentIdFieldName].ToString()))
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = "[" + dr[IdFieldName].ToString().Trim() + "]" + dr[TextFieldName].ToString();
                    tn.Tag = dr[IdFieldName].ToString();
                    // Only a value of exactly "0" in the FirstSortName column draws the node
                    // struck through; any other value, including empty, keeps the default font.
                    if (dr[FirstSortName].ToString().Equals("0"))
                    {
                        tn.NodeFont = new Font("宋体", 9, FontStyle.Strikeout, GraphicsUnit.Point, ((byte)(134)));
                    }
                    tv.Nodes.Add(tn);
                }
            }
            // The first root's icon depends on the table's total row count, not on its own
            // children: one row gives image 2, more rows give image 1. CreateTreeNodes later
            // overwrites this if it builds children for that root.
            if (ds.Tables[0].Rows.Count == 1)
            {
                tv.Nodes[0].ImageIndex = 2;
            }
            else
            {
                tv.Nodes[0].ImageIndex = 1;
            }

            /////动态为每个根节点添加子节点////
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (!string.IsNullOrEmpty(dr[ParentIdFieldName].ToString()))
                {
                    ParentValue = dr[ParentIdFieldName].ToString();
                    // With row A (no parent) and rows B and C (both with parent A), row B builds B
                    // and C under A and records A, so row C is skipped here.
                    if (hash.Contains(ParentValue)) continue;

                    FieldName = dr[TextFieldName].ToString();
                    // Only children of a top-level node start here; deeper levels are added by
                    // CreateTreeNodes' recursion.
                    i = -1;
                    // Every root is checked and the last one whose Tag matches wins; i stays -1
                    // when the parent is not a root.
                    foreach (TreeNode tnt in tv.Nodes)
                    {
                        if (tnt.Tag.ToString().Equals(dr[ParentIdFieldName].ToString()))
                        {
                            i = tnt.Index;
                        }
                    }
                    if (i < 0) continue;
                    // Children are sorted by FirstSortName descending and then by id ascending,
                    // for example "Active Desc, Code Asc".
                    CreateTreeNodes(ds, tv.Nodes[i], tv.Nodes[i].Nodes, IdFieldName, TextFieldName, ParentIdFieldName, ParentValue, FirstSortName + " Desc, " + IdFieldName + " Asc", FirstSortName);
                    // A parent is recorded only after its children are built, and only when that
                    // parent is a root.
                    hash.Add(ParentValue, index);
                    index++;
                }
            }
            #endregion
        }
        /// <summary>
        ///显示字典DataSet
        /// </summary>
        /// <param name="ds">字典DataSet</param>
        /// <param name="tn">根节点</param>
        /// <param name="tnc">树组件</param>
        public void CreateTreeNodes(DataSet ds, TreeNode tn, TreeNodeCollection tnc, string IdFieldName, string TextFieldName, string ParentIdFieldName, string ParentIdValue, string SortFieldName, string FirstSortName)
        {
            // Builds a filter such as ParentId='A01'; escaping stops a quote inside the id from
            // ending the literal early.
            string sqlStr = ParentIdFieldName + "='" + EscapeFilterValue(ParentIdValue) + "'";

            DataRow[] cRows = ds.Tables[0].Select(sqlStr, SortFieldName);
            if (cRows == null) return;

            // The parent's icon shows whether it has children: image 2 when it has none, image 1
            // when it has at least one.
            if (cRows.Length == 0)
            {
                tn.ImageIndex = 2;
            }
            else
            {
                tn.ImageIndex = 1;
            }
            foreach (DataRow cRow in cRows)
            {
                // The trimmed id serves as both the Tag and the parent value for the recursive
                // call. Recursion stops at rows without children, so the parent links must contain
                // no cycle.
                string TextValue = cRow[IdFieldName].ToString().Trim();
                TreeNode ctn = new TreeNode();
                ctn.Tag = TextValue;
                ctn.Text = "[" + TextValue + "]" + cRow[TextFieldName].ToString().Trim();
                if (cRow[FirstSortName].ToString().Equals("0"))
                {
                    ctn.NodeFont = new Font("宋体", 9, FontStyle.Strikeout, GraphicsUnit.Point, ((byte)(134)));
                }
                tnc.Add(ctn);
                CreateTreeNodes(ds, ctn, ctn.Nodes, IdFieldName, TextFieldName, ParentIdFieldName, TextValue, SortFieldName, FirstSortName);
            }
        }

        /// <summary>
        /// Adds the rows under ParentIdValue to tnc and recurses into each, without setting icons;
        /// an empty ParentIdValue starts from the roots, so a single call builds the whole forest.
        /// </summary>
        public void CreateTreeNodes(DataSet ds, TreeNodeCollection tnc, string IdFieldName, string TextFieldName, string ParentIdFieldName, string ParentIdValue, string SortFieldName, string ActiveFieldName)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;

            string sqlStr = "";
            // An empty value has to match both empty-string and NULL parent cells.
            if (string.IsNullOrEmpty(ParentIdValue))
                sqlStr = ParentIdFieldName + "='' or (" + ParentIdFieldName + " is NULL)";
            else
                sqlStr = ParentIdFieldName + "='" + EscapeFilterValue(ParentIdValue) + "'";
            DataRow[] cRows = ds.Tables[0].Select(sqlStr, SortFieldName);
            if (cRows == null || cRows.Length == 0) return;

            foreach (DataRow cRow in cRows)
            {
                TreeNode tn = new TreeNode();
                string TextValue = cRow[IdFieldName].ToString().Trim();
                tn.Tag = TextValue;
                tn.Text = GetText(TextFieldName, cRow);
                // Unlike the other overload, a node is struck through whenever its active column
                // is anything but "1", including "0", empty or NULL; an empty ActiveFieldName
                // turns this check off.
                if (!string.IsNullOrEmpty(ActiveFieldName) && cRow[ActiveFieldName].ToString() != "1")
                    tn.NodeFont = new Font("宋体", 9, FontStyle.Strikeout, GraphicsUnit.Point, ((byte)(134)));
                tnc.Add(tn);
                CreateTreeNodes(ds, tn.Nodes, IdFieldName, TextFieldName, ParentIdFieldName, TextValue, SortFieldName, ActiveFieldName);
            }
        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s, which is how a DataTable filter
        /// literal encodes a quote; null comes back as null.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private string GetText(string TextFieldName, DataRow dr)
        {
            string tmp = "";
            // Column names are not trimmed, so "Code, Name" looks up a column called " Name".
            string[] fieldList = TextFieldName.Split(new char[] { ',' });
            if (fieldList == null || fieldList.Length == 0) return "";
            // Every field except the last is joined with commas inside brackets, followed by the
            // last field's value: "Code,Name" gives "[C01] Widget", "A,B,C" gives "[a,b] c", and a
            // single column gives just its value. If all leading values are empty, the brackets
            // are left out.
            for (int i = 0; i < fieldList.Length; i++)
            {
                string fieldValue = dr[fieldList[i]].ToString().Trim();
                if (i < fieldList.Length - 1)
                    tmp = tmp + (tmp == "" ? "" : ",") + fieldValue;
                else
                    tmp = (tmp == "" ? "" : "[" + tmp + "] ") + fieldValue;
            }

            return tmp;
        }
    }
}
