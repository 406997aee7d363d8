/*
 * Lets the user choose an action for each of six mouse gestures (Right, Left, Up, Down, DownRight,
 * RightDown) and, for the shortcut action, a modifier and a key. Load reads the settings XML
 * through Remind into m_dsMouseGesture and fills the combos from the rows of the MouseGesture
 * table. Save reads the file again, writes the combo values into the matching rows and writes the
 * whole DataSet back. It then refreshes the reminder window and raises OnSaveSuccess. Six
 * SelectedIndexChanged handlers switch each gesture's modifier and key boxes on or off. Load must
 * run before Save, because Save looks up rows in the table that Load assigns to m_dtMouseGesture.
 */
namespace galvorio.Win
{
    using galvorio.Common;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Each gesture has one row of four controls: a picture, cbxX for the action, cbxX1 for the
    /// modifier (ALT, CTRL, WindowsKey) and cbxX2 for the key (Space, A–Z, F1–F12).
    /// </summary>
    public class MouseGestureFrmSet : CForm
    {
        private ComboBox cbxDown;
        private ComboBox cbxDown1;
        private ComboBox cbxDown2;
        private ComboBox cbxDownRight;
        private ComboBox cbxDownRight1;
        private ComboBox cbxDownRight2;
        private ComboBox cbxLeft;
        private ComboBox cbxLeft1;
        private ComboBox cbxLeft2;
        private ComboBox cbxRight;
        private ComboBox cbxRight1;
        private ComboBox cbxRight2;
        private ComboBox cbxRightDown;
        private ComboBox cbxRightDown1;
        private ComboBox cbxRightDown2;
        private ComboBox cbxUp;
        private ComboBox cbxUp1;
        private ComboBox cbxUp2;
        private IContainer components = null;
        /// <summary>
        /// Holds the whole settings file, not only the gesture table, because Save writes this
        /// DataSet back in full.
        /// </summary>
        private DataSet m_dsMouseGesture = new DataSet();
        /// <summary>
        /// Shared by Load and Save. After Load it refers to the MouseGesture table inside
        /// m_dsMouseGesture, so row edits made through it land in the DataSet that Save writes.
        /// </summary>
        private DataTable m_dtMouseGesture = new DataTable();
        private PictureBox picDown;
        private PictureBox picDownRight;
        private PictureBox picLeft;
        private PictureBox picRight;
        private PictureBox picRightDown;
        private PictureBox picUp;
        private ToolStripButton btnClose;
        private ToolStripButton btnSave;
        private ToolStrip tsMain;
        private Label label1;
        /// <summary>
        /// The six action combos share one item list built from TriggerCornerFunType. SelectedValue
        /// is the "key" column and the text shown is the "value" column.
        /// </summary>
        public MouseGestureFrmSet()
        {
            // Must come first, because the combos are null until InitializeComponent creates them.
            this.InitializeComponent();
            // Each combo receives the result of its own GetEnumView call. Combos bound to one
            // shared list object would share a position in the form's BindingContext, so picking
            // in one would move the others.
            this.cbxDown.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxDownRight.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxLeft.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxRight.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxRightDown.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxUp.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            // The chained assignment gives all six action combos the same member name. It runs
            // after DataSource, so the first SelectedIndexChanged during binding can see a
            // SelectedValue that is not yet a key.
            this.cbxDown.ValueMember = this.cbxDownRight.ValueMember = this.cbxLeft.ValueMember = this.cbxRight.ValueMember = this.cbxRightDown.ValueMember = this.cbxUp.ValueMember = "key";
            this.cbxDown.DisplayMember = this.cbxDownRight.DisplayMember = this.cbxLeft.DisplayMember = this.cbxRight.DisplayMember = this.cbxRightDown.DisplayMember = this.cbxUp.DisplayMember = "value";
        }

        /// <summary>
        /// Reads the value from sender but always toggles cbxDown1 and cbxDown2, so it only gives
        /// the right result when cbxDown raises it. The other five handlers differ only in the pair
        /// they toggle.
        /// </summary>
        private void cbxDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // During binding, SelectedValue can be null or not parseable as a member, and then
                // the empty catch leaves both boxes as they are. Enum.Parse accepts either a
                // member name or a numeric string.
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    // Modifier and key boxes are usable only for the shortcut action. The designer
                    // creates them disabled, and this handler also runs when Load sets
                    // SelectedValue.
                    this.cbxDown1.Enabled = this.cbxDown2.Enabled = true;
                }
                else
                {
                    // Disabling only greys the boxes out. Their Text stays and is still saved.
                    this.cbxDown1.Enabled = this.cbxDown2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same test as the Down handler, applied to the DownRight modifier and key boxes.
        /// </summary>
        private void cbxDownRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxDownRight1.Enabled = this.cbxDownRight2.Enabled = true;
                }
                else
                {
                    this.cbxDownRight1.Enabled = this.cbxDownRight2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same test as the Down handler, for the Left boxes.
        /// </summary>
        private void cbxLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxLeft1.Enabled = this.cbxLeft2.Enabled = true;
                }
                else
                {
                    this.cbxLeft1.Enabled = this.cbxLeft2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same test as the Down handler, for the Right boxes.
        /// </summary>
        private void cbxRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxRight1.Enabled = this.cbxRight2.Enabled = true;
                }
                else
                {
                    this.cbxRight1.Enabled = this.cbxRight2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same test as the Down handler, for the RightDown boxes.
        /// </summary>
        private void cbxRightDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxRightDown1.Enabled = this.cbxRightDown2.Enabled = true;
                }
                else
                {
                    this.cbxRightDown1.Enabled = this.cbxRightDown2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same test as the Down handler, for the Up boxes.
        /// </summary>
        private void cbxUp_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TriggerCornerFunType) Enum.Parse(typeof(TriggerCornerFunType), ((ComboBox) sender).SelectedValue.ToString())) == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxUp1.Enabled = this.cbxUp2.Enabled = true;
                }
                else
                {
                    this.cbxUp1.Enabled = this.cbxUp2.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// components is disposed only when disposing is true and it is non-null. The base Dispose
        /// runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Closes without writing anything, so any combo changes since Load are dropped.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Works on a fresh read of the file rather than on what Load read, then overwrites only
        /// FunType, KeyName1 and KeyName2 in the six gesture rows.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_dsMouseGesture.Clear();
                // Clear empties every table but keeps m_dtMouseGesture attached to the DataSet, so
                // after the merge each Select below sees only the rows just read from the file.
                // Settings outside the MouseGesture table are written back as they were read.
                this.m_dsMouseGesture.Merge(Remind.Instance.readXml(Remind.m_pathRemind));
                // This relies on Load having replaced the field-initialized table, which has no
                // MouseGestureType column. A missing direction row makes [0] throw. All six rows
                // are looked up before anything is written, so a missing row means the file is
                // left unchanged.
                DataRow rightRow = this.m_dtMouseGesture.Select("MouseGestureType='Right'")[0];
                // FunType stores the combo's "key" value. Load assigns it back through
                // SelectedValue, so both sides must use the same format.
                rightRow["FunType"] = this.cbxRight.SelectedValue.ToString();
                // The modifier and key text is saved even when those boxes are disabled, so a
                // non-shortcut action keeps its last key choice.
                rightRow["KeyName1"] = this.cbxRight1.Text;
                // With DropDownList and no item selected, Text is an empty string, and that empty
                // string is stored.
                rightRow["KeyName2"] = this.cbxRight2.Text;
                // Rows are found by MouseGestureType, so the order in which directions are written
                // has no effect on the file.
                DataRow leftRow = this.m_dtMouseGesture.Select("MouseGestureType='Left'")[0];
                leftRow["FunType"] = this.cbxLeft.SelectedValue.ToString();
                leftRow["KeyName1"] = this.cbxLeft1.Text;
                leftRow["KeyName2"] = this.cbxLeft2.Text;
                DataRow downRow = this.m_dtMouseGesture.Select("MouseGestureType='Down'")[0];
                downRow["FunType"] = this.cbxDown.SelectedValue.ToString();
                downRow["KeyName1"] = this.cbxDown1.Text;
                downRow["KeyName2"] = this.cbxDown2.Text;
                DataRow upRow = this.m_dtMouseGesture.Select("MouseGestureType='Up'")[0];
                upRow["FunType"] = this.cbxUp.SelectedValue.ToString();
                upRow["KeyName1"] = this.cbxUp1.Text;
                upRow["KeyName2"] = this.cbxUp2.Text;
                DataRow rightDownRow = this.m_dtMouseGesture.Select("MouseGestureType='RightDown'")[0];
                rightDownRow["FunType"] = this.cbxRightDown.SelectedValue.ToString();
                rightDownRow["KeyName1"] = this.cbxRightDown1.Text;
                rightDownRow["KeyName2"] = this.cbxRightDown2.Text;
                DataRow downRightRow = this.m_dtMouseGesture.Select("MouseGestureType='DownRight'")[0];
                downRightRow["FunType"] = this.cbxDownRight.SelectedValue.ToString();
                downRightRow["KeyName1"] = this.cbxDownRight1.Text;
                downRightRow["KeyName2"] = this.cbxDownRight2.Text;
                // The file is written before the reminder window is refreshed and before listeners
                // are told.
                Remind.Instance.writeXMLDs(this.m_dsMouseGesture, Remind.m_pathRemind);
                Remind.Instance.CallRemindFrm("reFreshData");
                Remind.Instance.setTimerTip(this, "保存成功!");
                // This is raised only if the read, the write and the refresh all returned without
                // throwing. Any exception skips it and shows the message instead.
                if (this.OnSaveSuccess != null)
                {
                    // Subscribers run inside the try. An exception from one is caught below and
                    // shown as a message, after the success tip has already appeared.
                    this.OnSaveSuccess();
                }
            }
            catch (Exception exception)
            {
                // Every failure ends up here: a failed read, a missing row, a failed write or a
                // failing subscriber. Only the message is shown and the form stays open.
                Remind.Instance.showMessage(exception.Message, 5);
            }
        }

        /// <summary>
        /// Lays out six gesture rows. Each row's combos share one y value, with the action combo at
        /// x 0x77, the modifier at 0x107 and the key at 0x162. For example, Right is at y 0x1a = 26
        /// and Left at 0x43 = 67, a step of 41. The action combos are wired to their handlers here,
        /// before the constructor sets DataSource, so binding already raises them. All modifier and
        /// key combos start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MouseGestureFrmSet));
            this.cbxRight = new ComboBox();
            this.cbxRight2 = new ComboBox();
            this.cbxRight1 = new ComboBox();
            this.cbxLeft = new ComboBox();
            this.cbxLeft2 = new ComboBox();
            this.cbxLeft1 = new ComboBox();
            this.cbxDown = new ComboBox();
            this.cbxDown2 = new ComboBox();
            this.cbxDown1 = new ComboBox();
            this.cbxUp = new ComboBox();
            this.cbxUp2 = new ComboBox();
            this.cbxUp1 = new ComboBox();
            this.cbxDownRight = new ComboBox();
            this.cbxDownRight2 = new ComboBox();
            this.cbxDownRight1 = new ComboBox();
            this.picRight = new PictureBox();
            this.picLeft = new PictureBox();
            this.picDown = new PictureBox();
            this.picUp = new PictureBox();
            this.picDownRight = new PictureBox();
            this.picRightDown = new PictureBox();
            this.cbxRightDown = new ComboBox();
            this.cbxRightDown2 = new ComboBox();
            this.cbxRightDown1 = new ComboBox();
            this.tsMain = new ToolStrip();
            this.btnClose = new ToolStripButton();
            this.btnSave = new ToolStripButton();
            this.label1 = new Label();
            ((ISupportInitialize) this.picRight).BeginInit();
            ((ISupportInitialize) this.picLeft).BeginInit();
            ((ISupportInitialize) this.picDown).BeginInit();
            ((ISupportInitialize) this.picUp).BeginInit();
            ((ISupportInitialize) this.picDownRight).BeginInit();
            ((ISupportInitialize) this.picRightDown).BeginInit();
            this.tsMain.SuspendLayout();
            base.SuspendLayout();
            this.cbxRight.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRight.FormattingEnabled = true;
            this.cbxRight.Location = new Point(0x77, 0x1a);
            this.cbxRight.Name = "cbxRight";
            this.cbxRight.Size = new Size(0x84, 20);
            this.cbxRight.TabIndex = 5;
            this.cbxRight.SelectedIndexChanged += new EventHandler(this.cbxRight_SelectedIndexChanged);
            this.cbxRight2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRight2.Enabled = false;
            this.cbxRight2.FormattingEnabled = true;
            object[] items = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxRight2.Items.AddRange(items);
            this.cbxRight2.Location = new Point(0x162, 0x1a);
            this.cbxRight2.Name = "cbxRight2";
            this.cbxRight2.Size = new Size(60, 20);
            this.cbxRight2.TabIndex = 4;
            this.cbxRight1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRight1.Enabled = false;
            this.cbxRight1.FormattingEnabled = true;
            object[] objArray2 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxRight1.Items.AddRange(objArray2);
            this.cbxRight1.Location = new Point(0x107, 0x1a);
            this.cbxRight1.Name = "cbxRight1";
            this.cbxRight1.Size = new Size(0x56, 20);
            this.cbxRight1.TabIndex = 3;
            this.cbxLeft.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLeft.FormattingEnabled = true;
            this.cbxLeft.Location = new Point(0x77, 0x43);
            this.cbxLeft.Name = "cbxLeft";
            this.cbxLeft.Size = new Size(0x84, 20);
            this.cbxLeft.TabIndex = 8;
            this.cbxLeft.SelectedIndexChanged += new EventHandler(this.cbxLeft_SelectedIndexChanged);
            this.cbxLeft2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLeft2.Enabled = false;
            this.cbxLeft2.FormattingEnabled = true;
            object[] objArray3 = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxLeft2.Items.AddRange(objArray3);
            this.cbxLeft2.Location = new Point(0x162, 0x43);
            this.cbxLeft2.Name = "cbxLeft2";
            this.cbxLeft2.Size = new Size(60, 20);
            this.cbxLeft2.TabIndex = 7;
            this.cbxLeft1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLeft1.Enabled = false;
            this.cbxLeft1.FormattingEnabled = true;
            object[] objArray4 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxLeft1.Items.AddRange(objArray4);
            this.cbxLeft1.Location = new Point(0x107, 0x43);
            this.cbxLeft1.Name = "cbxLeft1";
            this.cbxLeft1.Size = new Size(0x56, 20);
            this.cbxLeft1.TabIndex = 6;
            this.cbxDown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDown.FormattingEnabled = true;
            this.cbxDown.Location = new Point(0x77, 0x6c);
            this.cbxDown.Name = "cbxDown";
            this.cbxDown.Size = new Size(0x84, 20);
            this.cbxDown.TabIndex = 11;
            this.cbxDown.SelectedIndexChanged += new EventHandler(this.cbxDown_SelectedIndexChanged);
            this.cbxDown2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDown2.Enabled = false;
            this.cbxDown2.FormattingEnabled = true;
            object[] objArray5 = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxDown2.Items.AddRange(objArray5);
            this.cbxDown2.Location = new Point(0x162, 0x6c);
            this.cbxDown2.Name = "cbxDown2";
            this.cbxDown2.Size = new Size(60, 20);
            this.cbxDown2.TabIndex = 10;
            this.cbxDown1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDown1.Enabled = false;
            this.cbxDown1.FormattingEnabled = true;
            object[] objArray6 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxDown1.Items.AddRange(objArray6);
            this.cbxDown1.Location = new Point(0x107, 0x6c);
            this.cbxDown1.Name = "cbxDown1";
            this.cbxDown1.Size = new Size(0x56, 20);
            this.cbxDown1.TabIndex = 9;
            this.cbxUp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUp.FormattingEnabled = true;
            this.cbxUp.Location = new Point(0x77, 0x95);
            this.cbxUp.Name = "cbxUp";
            this.cbxUp.Size = new Size(0x84, 20);
            this.cbxUp.TabIndex = 14;
            this.cbxUp.SelectedIndexChanged += new EventHandler(this.cbxUp_SelectedIndexChanged);
            this.cbxUp2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUp2.Enabled = false;
            this.cbxUp2.FormattingEnabled = true;
            object[] objArray7 = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxUp2.Items.AddRange(objArray7);
            this.cbxUp2.Location = new Point(0x162, 0x95);
            this.cbxUp2.Name = "cbxUp2";
            this.cbxUp2.Size = new Size(60, 20);
            this.cbxUp2.TabIndex = 13;
            this.cbxUp1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxUp1.Enabled = false;
            this.cbxUp1.FormattingEnabled = true;
            object[] objArray8 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxUp1.Items.AddRange(objArray8);
            this.cbxUp1.Location = new Point(0x107, 0x95);
            this.cbxUp1.Name = "cbxUp1";
            this.cbxUp1.Size = new Size(0x56, 20);
            this.cbxUp1.TabIndex = 12;
            this.cbxDownRight.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDownRight.FormattingEnabled = true;
            this.cbxDownRight.Location = new Point(0x77, 190);
            this.cbxDownRight.Name = "cbxDownRight";
            this.cbxDownRight.Size = new Size(0x84, 20);
            this.cbxDownRight.TabIndex = 0x11;
            this.cbxDownRight.SelectedIndexChanged += new EventHandler(this.cbxDownRight_SelectedIndexChanged);
            this.cbxDownRight2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDownRight2.Enabled = false;
            this.cbxDownRight2.FormattingEnabled = true;
            object[] objArray9 = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxDownRight2.Items.AddRange(objArray9);
            this.cbxDownRight2.Location = new Point(0x162, 190);
            this.cbxDownRight2.Name = "cbxDownRight2";
            this.cbxDownRight2.Size = new Size(60, 20);
            this.cbxDownRight2.TabIndex = 0x10;
            this.cbxDownRight1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDownRight1.Enabled = false;
            this.cbxDownRight1.FormattingEnabled = true;
            object[] objArray10 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxDownRight1.Items.AddRange(objArray10);
            this.cbxDownRight1.Location = new Point(0x107, 190);
            this.cbxDownRight1.Name = "cbxDownRight1";
            this.cbxDownRight1.Size = new Size(0x56, 20);
            this.cbxDownRight1.TabIndex = 15;
            this.picRight.BackgroundImage = (Image) resources.GetObject("picRight.BackgroundImage");
            this.picRight.BackgroundImageLayout = ImageLayout.Stretch;
            this.picRight.Location = new Point(0x11, 0x15);
            this.picRight.Name = "picRight";
            this.picRight.Size = new Size(0x5b, 0x1f);
            this.picRight.TabIndex = 0x12;
            this.picRight.TabStop = false;
            this.picLeft.BackgroundImage = (Image) resources.GetObject("picLeft.BackgroundImage");
            this.picLeft.BackgroundImageLayout = ImageLayout.Stretch;
            this.picLeft.Location = new Point(0x11, 0x3e);
            this.picLeft.Name = "picLeft";
            this.picLeft.Size = new Size(0x5b, 0x1f);
            this.picLeft.TabIndex = 0x13;
            this.picLeft.TabStop = false;
            this.picDown.BackgroundImage = (Image) resources.GetObject("picDown.BackgroundImage");
            this.picDown.BackgroundImageLayout = ImageLayout.Stretch;
            this.picDown.Location = new Point(0x11, 0x67);
            this.picDown.Name = "picDown";
            this.picDown.Size = new Size(0x5b, 0x1f);
            this.picDown.TabIndex = 20;
            this.picDown.TabStop = false;
            this.picUp.BackgroundImage = (Image) resources.GetObject("picUp.BackgroundImage");
            this.picUp.BackgroundImageLayout = ImageLayout.Stretch;
            this.picUp.Location = new Point(0x11, 0x90);
            this.picUp.Name = "picUp";
            this.picUp.Size = new Size(0x5b, 0x1f);
            this.picUp.TabIndex = 0x15;
            this.picUp.TabStop = false;
            this.picDownRight.BackgroundImage = (Image) resources.GetObject("picDownRight.BackgroundImage");
            this.picDownRight.BackgroundImageLayout = ImageLayout.Stretch;
            this.picDownRight.Location = new Point(0x11, 0xb9);
            this.picDownRight.Name = "picDownRight";
            this.picDownRight.Size = new Size(0x5b, 0x1f);
            this.picDownRight.TabIndex = 0x16;
            this.picDownRight.TabStop = false;
            this.picRightDown.BackgroundImage = (Image) resources.GetObject("picRightDown.BackgroundImage");
            this.picRightDown.BackgroundImageLayout = ImageLayout.Stretch;
            this.picRightDown.Location = new Point(0x11, 0xe1);
            this.picRightDown.Name = "picRightDown";
            this.picRightDown.Size = new Size(0x5b, 0x1f);
            this.picRightDown.TabIndex = 0x1a;
            this.picRightDown.TabStop = false;
            this.cbxRightDown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRightDown.FormattingEnabled = true;
            this.cbxRightDown.Location = new Point(0x77, 230);
            this.cbxRightDown.Name = "cbxRightDown";
            this.cbxRightDown.Size = new Size(0x84, 20);
            this.cbxRightDown.TabIndex = 0x19;
            this.cbxRightDown.SelectedIndexChanged += new EventHandler(this.cbxRightDown_SelectedIndexChanged);
            this.cbxRightDown2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRightDown2.Enabled = false;
            this.cbxRightDown2.FormattingEnabled = true;
            object[] objArray11 = new object[] { 
                "Space", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", 
                "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "F1", "F2", "F3", "F4", "F5", 
                "F6", "F7", "F8", "F9", "F10", "F11", "F12"
             };
            this.cbxRightDown2.Items.AddRange(objArray11);
            this.cbxRightDown2.Location = new Point(0x162, 230);
            this.cbxRightDown2.Name = "cbxRightDown2";
            this.cbxRightDown2.Size = new Size(60, 20);
            this.cbxRightDown2.TabIndex = 0x18;
            this.cbxRightDown1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxRightDown1.Enabled = false;
            this.cbxRightDown1.FormattingEnabled = true;
            object[] objArray12 = new object[] { "ALT", "CTRL", "WindowsKey" };
            this.cbxRightDown1.Items.AddRange(objArray12);
            this.cbxRightDown1.Location = new Point(0x107, 230);
            this.cbxRightDown1.Name = "cbxRightDown1";
            this.cbxRightDown1.Size = new Size(0x56, 20);
            this.cbxRightDown1.TabIndex = 0x17;
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = Color.Transparent;
            this.tsMain.Dock = DockStyle.Bottom;
            this.tsMain.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new ToolStripItem[] { this.btnClose, this.btnSave });
            this.tsMain.Location = new Point(0, 0x125);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = RightToLeft.Yes;
            this.tsMain.Size = new Size(0x1b2, 30);
            this.tsMain.TabIndex = 0xba;
            this.btnClose.AutoSize = false;
            this.btnClose.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnClose.Image = (Image) resources.GetObject("btnClose.Image");
            this.btnClose.ImageTransparentColor = Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(60, 0x19);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnSave.AutoSize = false;
            this.btnSave.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnSave.Image = (Image) resources.GetObject("btnSave.Image");
            this.btnSave.ImageTransparentColor = Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(60, 0x19);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.Maroon;
            this.label1.Location = new Point(0x76, 0x110);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x12b, 12);
            this.label1.TabIndex = 0xbc;
            this.label1.Text = "提示：鼠标不移动,按住右键半秒钟则进入鼠标手势模式";
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = (Image) resources.GetObject("$this.BackgroundImage");
            base.ClientSize = new Size(0x1b2, 0x143);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.tsMain);
            base.Controls.Add(this.picRightDown);
            base.Controls.Add(this.cbxRightDown);
            base.Controls.Add(this.cbxRightDown2);
            base.Controls.Add(this.cbxRightDown1);
            base.Controls.Add(this.picDownRight);
            base.Controls.Add(this.picUp);
            base.Controls.Add(this.picDown);
            base.Controls.Add(this.picLeft);
            base.Controls.Add(this.picRight);
            base.Controls.Add(this.cbxDownRight);
            base.Controls.Add(this.cbxDownRight2);
            base.Controls.Add(this.cbxDownRight1);
            base.Controls.Add(this.cbxUp);
            base.Controls.Add(this.cbxUp2);
            base.Controls.Add(this.cbxUp1);
            base.Controls.Add(this.cbxDown);
            base.Controls.Add(this.cbxDown2);
            base.Controls.Add(this.cbxDown1);
            base.Controls.Add(this.cbxLeft);
            base.Controls.Add(this.cbxLeft2);
            base.Controls.Add(this.cbxLeft1);
            base.Controls.Add(this.cbxRight);
            base.Controls.Add(this.cbxRight2);
            base.Controls.Add(this.cbxRight1);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            this.MainToolStrip = this.tsMain;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "MouseGestureFrmSet";
            this.Text = "鼠标手势设置";
            base.Load += new EventHandler(this.MouseGestureFrm_Load);
            ((ISupportInitialize) this.picRight).EndInit();
            ((ISupportInitialize) this.picLeft).EndInit();
            ((ISupportInitialize) this.picDown).EndInit();
            ((ISupportInitialize) this.picUp).EndInit();
            ((ISupportInitialize) this.picDownRight).EndInit();
            ((ISupportInitialize) this.picRightDown).EndInit();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Wired to the form's Load event, so it runs after the constructor's binding is complete.
        /// </summary>
        private void MouseGestureFrm_Load(object sender, EventArgs e)
        {
            // The DataSet is empty at this point, so the merge fills it only with the file's
            // contents. Save later clears and re-merges into the same table.
            this.m_dsMouseGesture.Merge(Remind.Instance.readXml(Remind.m_pathRemind));
            // This must name the table in m_dsMouseGesture so that Save's edits reach the DataSet
            // it writes. There is no try here, so a missing table or direction row makes Load
            // throw.
            this.m_dtMouseGesture = this.m_dsMouseGesture.Tables["MouseGesture"];
            // Setting SelectedValue selects by the "key" column and can raise the matching
            // handler, which enables or disables the two boxes set on the next lines.
            DataRow rightRow = this.m_dtMouseGesture.Select("MouseGestureType='Right'")[0];
            this.cbxRight.SelectedValue = rightRow["FunType"].ToString();
            // Text is assigned even when the box is disabled, so a stored key is shown greyed out
            // for a non-shortcut action.
            this.cbxRight1.Text = rightRow["KeyName1"].ToString();
            this.cbxRight2.Text = rightRow["KeyName2"].ToString();
            DataRow leftRow = this.m_dtMouseGesture.Select("MouseGestureType='Left'")[0];
            this.cbxLeft.SelectedValue = leftRow["FunType"].ToString();
            this.cbxLeft1.Text = leftRow["KeyName1"].ToString();
            this.cbxLeft2.Text = leftRow["KeyName2"].ToString();
            // Load reads Up before Down while Save writes Down before Up. Both look rows up by
            // type, so the order does not matter.
            DataRow upRow = this.m_dtMouseGesture.Select("MouseGestureType='Up'")[0];
            this.cbxUp.SelectedValue = upRow["FunType"].ToString();
            this.cbxUp1.Text = upRow["KeyName1"].ToString();
            this.cbxUp2.Text = upRow["KeyName2"].ToString();
            DataRow downRow = this.m_dtMouseGesture.Select("MouseGestureType='Down'")[0];
            this.cbxDown.SelectedValue = downRow["FunType"].ToString();
            this.cbxDown1.Text = downRow["KeyName1"].ToString();
            this.cbxDown2.Text = downRow["KeyName2"].ToString();
            // The six type literals here and in Save must match the MouseGestureType values in the
            // file. Renaming one needs both places changed, or the lookup returns no row and [0]
            // throws.
            DataRow downRightRow = this.m_dtMouseGesture.Select("MouseGestureType='DownRight'")[0];
            this.cbxDownRight.SelectedValue = downRightRow["FunType"].ToString();
            this.cbxDownRight1.Text = downRightRow["KeyName1"].ToString();
            this.cbxDownRight2.Text = downRightRow["KeyName2"].ToString();
            DataRow rightDownRow = this.m_dtMouseGesture.Select("MouseGestureType='RightDown'")[0];
            this.cbxRightDown.SelectedValue = rightDownRow["FunType"].ToString();
            this.cbxRightDown1.Text = rightDownRow["KeyName1"].ToString();
            this.cbxRightDown2.Text = rightDownRow["KeyName2"].ToString();
        }

        /// <summary>
        /// Raised with no arguments after a successful save.
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;

        /// <summary>
        /// Takes no parameters, so subscribers learn only that the save succeeded, not what was
        /// saved.
        /// </summary>
        public delegate void SaveSuccessHandle();
    }
}
