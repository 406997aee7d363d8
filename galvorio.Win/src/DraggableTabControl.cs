/*
 * Lets the user reorder tabs by dragging their headers. A left press on a header starts a drag
 * that carries that TabPage. While the drag passes over another header, OnDragOver moves the page
 * to that index at once, selects it and writes the order to the TabPageControl table through
 * Remind. Reordering is skipped while Remind.m_isLockTab is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win {
    [ToolboxBitmap(typeof(DraggableTabControl))]
    public class DraggableTabControl : TabControl {
        private System.ComponentModel.IContainer components = null;

        public DraggableTabControl() {
            InitializeComponent();
            this.AllowDrop = true;
        }
        protected override void OnDragOver(DragEventArgs e){
		    base.OnDragOver(e);
		    if(Remind.m_isLockTab)return;//判断是否锁定tab。
		    Point pt = new Point(e.X, e.Y);
		    // Drag coordinates are in screen space, unlike the ones OnMouseDown receives.
		    pt = this.PointToClient(pt);
		    //如果是TabPage,证明用户拖动的正是TabPage,则显示移动图标
		    TabPage page2 = GetTabPageByTab(pt);
		    if(page2 != null){
			    if(e.Data.GetDataPresent(typeof(TabPage))){
				    e.Effect = DragDropEffects.Move; 
				    TabPage page = (TabPage)(e.Data.GetData(typeof(TabPage)));				   
				    int from = FindIndex(page);
				    int to = FindIndex(page2);
				    // After a move the dragged page sits under the pointer, so repeated DragOver
				    // events over it stop here instead of reshuffling.
				    if(from == to) return;
				    ArrayList pgs = new ArrayList();
				    for(int i = 0; i < TabPages.Count;i++){
					    if( i == from ) continue;
					    pgs.Add(TabPages[i]);
				    }
				    // Example: with pages A, B, C, D, dragging A (from 0) over C (to 2) leaves B,
				    // C, D, and inserting at 2 gives B, C, A, D.
				    pgs.Insert(to, page);
				    TabPages.Clear();
				    TabPages.AddRange((TabPage[])pgs.ToArray(typeof(TabPage)));
				    this.SelectedTab = page;
                    //取出控件管理tab所需控件拖拉后的缓存顺序
                    DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
                    DataTable tabTb = ds.Tables["TabPageControl"];
                    // Marking every row Unchanged lets the loop further down tell rows given an
                    // index in this pass from the rest.
                    tabTb.AcceptChanges();
                    if (tabTb.Rows.Count == 0) return;
                    for (int i = 0; i < TabPages.Count; i++) {
                            // Single quotes in a tab name are doubled so the Select filter stays a
                            // valid string literal.
                            DataRow[] rows = tabTb.Select("tabPageName='" + TabPages[i].Name.Replace("'", "''") + "'");
                            if (rows.Length > 0) {
                                rows[0]["index"] = i;
                            }
                    }

                    // Rows still Unchanged are numbered from TabPages.Count upward in table order.
                    // With 3 tabs, two leftover rows get 3 and 4.
                    int j = TabPages.Count;
                    foreach (DataRow row in tabTb.Rows) {
                        if (row.RowState == DataRowState.Unchanged) {
                            row["index"] = j;
                            j++;
                        }
                    }
                    Remind.Instance.writeXMLDt(tabTb, Remind.m_pathRemind);
			    }
		    }
		    else{
			    // A pointer that is not over any header refuses the drop.
			    e.Effect = DragDropEffects.None;
		    }
	    }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right) return;
            Point pt = new Point(e.X, e.Y);
           
            TabPage page = GetTabPageByTab(pt);
            if (page != null) {
                this.DoDragDrop(page, DragDropEffects.All);
            }
        }
        /// <summary>
        /// Returns the first page whose header rectangle contains the client point, or null when
        /// the point is over no header, such as the page body.
        /// </summary>
        private TabPage GetTabPageByTab(Point pt) {
            TabPage page = null;
            for (int i = 0; i < TabPages.Count; i++) {
                if (GetTabRect(i).Contains(pt)) {
                    page = TabPages[i];
                    break;
                }
            }
            return page;
        }
        private int FindIndex(TabPage page) {
            for (int i = 0; i < TabPages.Count; i++) {
                if (TabPages[i] == page) return i;
            }
            return -1;
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
