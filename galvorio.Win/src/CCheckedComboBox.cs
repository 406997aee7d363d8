/*
 * A user control that shows a read-only text box with a drop-down button and opens a popup holding
 * a CCheckedComboBoxProvider, whose checked list the rest of the control reads. Setting Type loads
 * the named table from CComboBoxDataSet into the provider's BindingSource and binds it. Values and
 * Texts build comma-separated strings from the checked DataRowView items, and the Values setter
 * checks items that match a given list. The m_IsPopupClosed flag lets the button open or close the
 * popup, and popup_Closed copies Texts into the text box.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using PopupControl;

using System.ComponentModel;

using NUnit.Framework;

namespace galvorio.Win
{
	public partial class CCheckedComboBox : UserControl
	{
		#region 变量

		CCheckedComboBoxProvider m_Provider;
		PopupControl.Popup popup;
		private string type;
		private bool m_IsPopupClosed = true;

		#endregion

		#region Properties

		/// <summary>
		/// 下拉列表的数据类型（表名）
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				// Clears any filter before the source is rebound, so a filter set for the previous
				// table is not carried onto the new one.
				BindingSource.RemoveFilter();
				type = value;

				// In the designer only the name is stored and no data is loaded.
				if (!this.DesignMode)
				{
					if (Type != null && !Type.Equals(""))
					{
						// A load failure is shown in a message box instead of leaving the setter,
						// and the new type value stays set.
						try
						{
							GetDataSource();
							InitProviders();
						}
						catch (Exception ex)
						{
							CMessageBox.ShowError(ex);
						}
					}
				}
			}
		}

		[Browsable(false)]
		public string DisplayMember
		{
			get
			{
				if (m_Provider == null)
					return null;
				else
					return m_Provider.DisplayMember;
			}
			set
			{
				if (m_Provider != null)
					m_Provider.DisplayMember = value;
			}
		}

		[Browsable(false)]
		public BindingSource BindingSource
		{
			get
			{
				// Creates a BindingSource on first use, so Type and Filter can work before one is
				// assigned.
				if (m_Provider.BindingSource == null)
					m_Provider.BindingSource = new BindingSource();

				return m_Provider.BindingSource;
			}
			set
			{
				if (m_Provider != null)
					m_Provider.BindingSource = value;
			}
		}

		[Browsable(false)]
		public string Filter
		{
			get
			{
				return BindingSource.Filter;
			}
			set
			{
				BindingSource.Filter = value;
			}
		}

		[Browsable(false)]
		public CheckedListBox.CheckedItemCollection CheckedItemCollection
		{
			get
			{
				if (m_Provider == null)
					return null;
				else
					return m_Provider.CheckedListBox.CheckedItems;
			}
		}

		/// <summary>
		/// 选中项的值，以逗号分隔
		/// </summary>
		[Browsable(false)]
		public string Values
		{
			get
			{
				if (m_Provider == null)
					return null;

				string values = "";

				// For checked values "A", "" and "B " this gives "A,B". Empty values are skipped
				// and the others are trimmed.
				foreach (DataRowView row in CheckedItemCollection)
				{
					if (!row["ComboBox_Value"].ToString().Equals(""))
						values = values + row["ComboBox_Value"].ToString().Trim() + ",";
				}

				// Removes the trailing comma. With no checked items the result stays "".
				if (!(values.Length < 1))
					values = values.Remove(values.Length - 1);

				return values;
			}
			set
			{
				// For "1, 2" the keys are "1" and "2". Null or blank input gives null, and the
				// setter then changes nothing.
				Hashtable table = StrToHashTable(value);

				if (table == null || table.Count <= 0)
					return;

				if (m_Provider == null)
					return;

				// Items are only ever checked here. An item whose value is not in the list keeps
				// whatever state it already had.
				for (int i = 0; i < m_Provider.CheckedListBox.Items.Count; i++)
				{
					DataRowView row = m_Provider.CheckedListBox.Items[i] as DataRowView;
					string itemValue = row["ComboBox_Value"].ToString().Trim();

					if (!itemValue.Equals("") && table.Contains(itemValue))
					{
						m_Provider.CheckedListBox.SetItemChecked(i, true);
					}
				}

				// Updates the text box right away, because no popup closes on this path.
				textBox.Text = Texts;
			}
		}

		/// <summary>
		/// 选中项的显示文本，以逗号分隔
		/// </summary>
		[Browsable(false)]
		public string Texts
		{
			get
			{
				string texts = "";

				if (m_Provider == null)
					return texts;

				if (m_Provider.CheckedListBox == null)
					return texts;

				foreach (DataRowView row in m_Provider.CheckedListBox.CheckedItems)
				{
					// Reads the DisplayMember column without trimming and keeps empty texts,
					// unlike Values, so the two lists can differ in length.
					texts = texts + row[DisplayMember].ToString() + ",";
				}

				if (!(texts.Length < 1))
				{
					texts = texts.Remove(texts.Length - 1);
				}

				return texts;
			}
		}

		#endregion Properties

		#region Constructor

		/// <summary>
		/// The provider must exist before DisplayMember is set, because that setter does nothing
		/// while m_Provider is null.
		/// </summary>
		public CCheckedComboBox() 
		{
			//加载窗体内的各元素
			InitializeComponent();

			//实例化DropDown的内容：CCheckedComboBoxProvider
			m_Provider = new CCheckedComboBoxProvider();

			//实例化DropDown
			popup = new PopupControl.Popup(m_Provider);

			//弹出窗体关闭时，执行后续任务：是否有选项
			popup.Closed += new ToolStripDropDownClosedEventHandler(popup_Closed);

			//设置默认字段
			DisplayMember = "ComboBox_Description";
		}
		#endregion Constructor

		#region Methods

		public void ClearChecked()
		{
			for (int i = 0; i < m_Provider.CheckedListBox.Items.Count; i++)
			{
				m_Provider.CheckedListBox.SetItemChecked(i, false);
			}

			textBox.Text = "";
		}

		/// <summary>
		/// 执行DataBinding
		/// </summary>
		private void InitProviders()
		{
			m_Provider.DataBinding();
		}

		#region getDataSource
		/// <summary>
		/// 获取下拉列表的DataSource
		/// </summary>
		private void GetDataSource()
		{
			//添加获取combobox的dataset对象: 数据来源为配置文件
			CComboBoxDataSet.Instance.GetTable(type);

			//源数据
			BindingSource.DataSource = CComboBoxDataSet.Instance.DataSet;
			//使用表的名称字段
			BindingSource.DataMember = type;
			BindingSource.MoveFirst();
		}
		#endregion
		#endregion

		#region Events
		 
		/// <summary>
		/// 弹出窗体关闭时触发
		/// </summary>
		void popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// The popup can also close by a click outside it. Resetting the flag here keeps the
			// next button click opening it again.
			m_IsPopupClosed = true;

			//将选中的项目添加进Textbox
			textBox.Text = Texts;
		}

		/// <summary>
		/// 按下设定下拉按钮时
		/// </summary>
		private void buttonDropDown_Click(object sender, EventArgs e)
		{
			//下拉框已展开，在下拉框打开期间，如果下拉按钮被按下，需要折叠下拉框
			if (m_IsPopupClosed == false)
			{
				//折叠下拉窗体
				popup.Close();
				//设置打开标记
				m_IsPopupClosed = true;
			}
			else
			{
				//设置下拉框的与该控件一致
				popup.Width = this.Width;
				//设置打开标记
				m_IsPopupClosed = false;
				//显示下拉框
				popup.Show(this);
			}
		}
		#region StrToHashTable
		/// <summary>
		/// 将以字符分隔的字符串转为hashtable,
		/// 用于做相同条件的比较
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		static Hashtable StrToHashTable(string values)
		{
			// Blank input returns null, while ",," returns an empty table.
			if (values == null || values.Trim().Equals(""))
				return null;

			Hashtable table = new Hashtable();

			//以 ，作为分隔符
			string[] itemArray = values.Split(new char[] { ',' });

			foreach (string item in itemArray)
			{
				// Key and value are the same trimmed text, so repeated entries collapse into one.
				if (!item.Trim().Equals(""))
					table[item.Trim()] = item.Trim();
			}

			return table;
		}
		#endregion StrToHashTable

		#endregion Events

		#region TestCase

		[TestFixture]
		public class Test
		{
			[TestAttribute]
			public void StrToHashTableTest()
			{
				//空值、空字符
				Assert.AreEqual(null, StrToHashTable(null));
				Assert.AreEqual(null, StrToHashTable(""));

				//转换生成的hashtable实例，都用该值进行比较
				Hashtable compareTables = new Hashtable();
				//列表项之间用小写的逗号分隔
				Assert.AreEqual(compareTables, StrToHashTable(",,"));

				compareTables.Add("1", "1");
				Assert.AreEqual(compareTables, StrToHashTable("1"));

				compareTables.Add("2", "2");
				Assert.AreEqual(compareTables, StrToHashTable("1,2"));

				//删除两端的空格
				Assert.AreEqual(compareTables, StrToHashTable("1,2 "));
				Assert.AreEqual(compareTables, StrToHashTable("1,2 ,"));
			}
		}

		#endregion TestCase
	}
}
