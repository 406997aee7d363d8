using System.ComponentModel;
using System.Windows.Forms;

namespace galvorio.Win
{
    /// <summary>
    /// A grid whose paint errors do not escape OnPaint.
    /// </summary>
    public class CDataGridView : DataGridView
    {
        public CDataGridView()
        {
            InitializeComponent();
        }
        protected override void OnPaint(PaintEventArgs e)
        {

            try
            {
                base.OnPaint(e);
            }
            catch
            {
                // An exception thrown while painting is swallowed and a repaint is queued, so the
                // grid draws again on a later paint.
                Invalidate();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        private System.ComponentModel.IContainer components = null;
    }
}
