/*
 * Avatar picker dialog: it previews the current picture and lets the user browse for another. OK
 * closes it with Yes, and the caller then reads m_picturePath.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace galvorio.Win
{
    /// <summary>
    /// 联系人头像:预览当前图片,选择新的图片;确定时返回Yes,路径在m_picturePath
    /// </summary>
    public class LinkmanPictureFrm : CForm
    {
        /// <summary>
        /// Starts as the current path and changes on every successful browse. Cancel does not
        /// restore it after a file has been picked.
        /// </summary>
        public string m_picturePath;

        private PictureBox picPreview;
        private Button btnBrowse, btnOK, btnCancel;

        public LinkmanPictureFrm(string currentPicturePath)
        {
            m_picturePath = currentPicturePath;
            InitializeComponent();
            // Shows the starting picture before the form opens.
            showPicture();
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
        }

        private void InitializeComponent()
        {
            this.Text = "选择头像";
            this.ClientSize = new Size(260, 250);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            picPreview = new PictureBox();
            picPreview.SetBounds(12, 12, 236, 190);
            picPreview.SizeMode = PictureBoxSizeMode.Zoom;
            picPreview.BorderStyle = BorderStyle.FixedSingle;
            btnBrowse = new Button();
            btnBrowse.Text = "浏览...";
            btnBrowse.SetBounds(12, 212, 75, 25);
            btnOK = new Button();
            btnOK.Text = "确定";
            btnOK.DialogResult = DialogResult.Yes;
            btnOK.SetBounds(92, 212, 75, 25);
            btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(173, 212, 75, 25);
            Controls.AddRange(new Control[] { picPreview, btnBrowse, btnOK, btnCancel });
        }

        private void showPicture()
        {
            // Falls back to a built-in image when the path is empty or the file is missing.
            // Image.FromFile keeps the file locked while the image is in use.
            picPreview.Image = File.Exists(m_picturePath) ? Image.FromFile(m_picturePath) : Properties.Resources.love;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "图片(*.jpg;*.gif;*.bmp;*.png)|*.jpg;*.gif;*.bmp;*.png";
            // A cancelled browse keeps the current path and preview.
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            m_picturePath = ofd.FileName;
            showPicture();
        }
    }
}
