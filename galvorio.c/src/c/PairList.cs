/*
 * Keeps string pairs in two parallel lists and turns them into a sorted two-column DataView. Add
 * appends to both lists at once, so index i in each holds one pair. ToDataView copies every pair
 * into a row of a new DataTable, can add a blank row, and then sorts the view. Each call builds a
 * fresh table, so later Add calls do not change a view already returned.
 */
using System;
using System.Collections;
using System.Data;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Security.Principal;
using System.Windows.Forms;

namespace c
{
	internal class PairList
	{
		private ArrayList firstValues;

		private ArrayList secondValues;

		public PairList()
		{
			this.firstValues = new ArrayList();
			this.secondValues = new ArrayList();
		}

		/// <summary>
		/// The two lists must stay the same length, because ToDataView reads secondValues at every
		/// index of firstValues. A null argument is stored as is, and ToDataView then throws at its
		/// ToString call.
		/// </summary>
		public void Add(string first, string second)
		{
			this.firstValues.Add(first);
			this.secondValues.Add(second);
		}

		public DataView ToDataView(bool addEmptyRow)
		{
			DataTable dataTable = new DataTable();
			DataColumn dataColumn = new DataColumn(a.ADqLg8JqZK2r3hB9a.bs("\u0084ࡱॣཥᵧ"), typeof(string));
			DataColumn dataColumn1 = new DataColumn(a.ADqLg8JqZK2r3hB9a.bs("Ȕख᱘༚ẜℾ"), typeof(string));
			DataColumnCollection columns = dataTable.Columns;
			DataColumn[] dataColumnArray = new DataColumn[] { dataColumn, dataColumn1 };
			columns.AddRange(dataColumnArray);
			int num = 0;
			while (num < this.firstValues.Count)
			{
				DataRow dataRow = dataTable.NewRow();
				// The row is indexed by the same column-name expressions used when the columns
				// were created.
				dataRow[a.ADqLg8JqZK2r3hB9a.bs("\u0084ࡱॣཥᵧ")] = this.firstValues[num].ToString();
				dataRow[a.ADqLg8JqZK2r3hB9a.bs("Ȕख᱘༚ẜℾ")] = this.secondValues[num].ToString();
				dataTable.Rows.Add(dataRow);
				num++;
			}
			if (addEmptyRow)
			{
				// The blank row is sorted with the others, so it need not end up last in the view.
				dataTable.Rows.Add(new object[] { string.Empty, string.Empty });
			}
			DataView dataView = new DataView(dataTable)
			{
				Sort = a.ADqLg8JqZK2r3hB9a.bs("\u0004ӶмԸ")
			};
			return dataView;
		}

		/// <summary>
		/// Same as ToDataView(false), with no blank row.
		/// </summary>
		public DataView ToDataView()
		{
			return this.ToDataView(false);
		}
	}
}
