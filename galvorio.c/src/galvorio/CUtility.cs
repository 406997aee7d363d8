/*
 * Provides one lazily created shared utility object that checks ADO.NET DataSets and rows for real
 * edits, plus a static check for a running Windows service. DataHasChanged and DataRowHasChanged
 * both treat Added and Deleted rows as changed and compare current with original values for
 * Modified rows, so a row edited back to its old value counts as unchanged. DataSetGetChanges
 * copies a DataSet and strips the rows that DataRowHasChanged rejects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mail;
using System.Data;
using System.Management;
using System.ServiceProcess;

namespace galvorio.Common
{
    public class CUtility
    {
        #region Singleton

        /// <summary>
        /// Singleton stuff
        /// </summary>
        private static CUtility instance_ = null;
        private CUtility() { }

        public static CUtility Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // calls share a single instance.
                lock (typeof(CUtility))
                {
                    if (instance_ == null)
                        instance_ = new CUtility();
                }

                return instance_;
            }
        }

        #endregion

        /// <summary>
        /// check whether a dataset contains changes or not
        /// </summary>
        public bool DataHasChanged(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0)
                return false;

            foreach (DataTable t in ds.Tables)
            {
                foreach (DataRow r in t.Rows)
                {
                    // These rows are skipped rather than ending the scan, so later rows and tables
                    // are still examined.
                    if (r.RowState == DataRowState.Detached || r.RowState == DataRowState.Unchanged)
                        continue;
                    
                    if (r.RowState == DataRowState.Added || r.RowState == DataRowState.Deleted)
                        return true;
                    
                    // check column value hs been modified. If modified, need to check value of column until find changed values
                    if (r.RowState == DataRowState.Modified)
                    {
                        foreach (DataColumn c in t.Columns)
                        {
                            // Decimal columns are compared as numbers with DBNull read as 0, so
                            // 1.50 against 1.5, or DBNull against 0, counts as unchanged.
                            if (c.DataType.Name == "Decimal")
                            {
                                decimal _columnValue = Convert.ToDecimal(r[c.ColumnName] == DBNull.Value ? 0 : r[c.ColumnName]);
                                decimal _columnOriginalValue = Convert.ToDecimal(r[c.ColumnName, DataRowVersion.Original]==DBNull.Value?0:r[c.ColumnName, DataRowVersion.Original]);
                                if (_columnValue == _columnOriginalValue)
                                    continue;
                                else
                                    return true;
                            }

                            // Other columns compare trimmed text, so "abc " matches "abc", and
                            // DBNull matches an empty string because both give "".
                            if (r[c.ColumnName].ToString().Trim() == r[c.ColumnName, DataRowVersion.Original].ToString().Trim())
                            {
                                continue;
                            }
                            else
                                return true;
                        }
                    }
                }               
            }

            return false;
        }

        public bool DataRowHasChanged(DataRow row)
        {
            if (row == null)
                return false;

            if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Unchanged)
                return false;

            if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Deleted)
                return true;

            // check column value hs been modified. If modified, need to check value of column until find changed values
            if (row.RowState == DataRowState.Modified)
            {
                foreach (DataColumn c in row.Table.Columns)
                {
                    // Unlike DataHasChanged, this compares untrimmed text with no decimal case, so
                    // 1.50 against 1.5 counts as a change here.
                    if (row[c.ColumnName].ToString() == row[c.ColumnName, DataRowVersion.Original].ToString())
                        continue;
                    else
                        return true;
                }
            }

            return false;
        }

        public DataSet DataSetGetChanges(DataSet ds)
        {
            // The loop walks the source set while rows are removed from the copy, so removals
            // never disturb the enumeration.
            DataSet result = ds.Copy();

            foreach (DataTable t in ds.Tables)
            {
                foreach (DataRow r in t.Rows)
                {
                    if (!DataRowHasChanged(r))
                    {
                        // Each table needs a primary key, and Find receives only the first key
                        // column's value, so it must locate the matching row in the copy.
                        result.Tables[t.TableName].Rows.Remove(result.Tables[t.TableName].Rows.Find(r[t.PrimaryKey[0]]));
                    }
                }
            }

            return result;
        }

        public static bool ExistService(String ServiceName)
        {
            bool Running = false;
            // Services are matched by name on the local machine; the result stays false when no
            // name matches or every match is stopped.
            ServiceController[] controlers = System.ServiceProcess.ServiceController.GetServices();
            int lg = controlers.Length;
            for (int i = 0; i < lg; i++)
            {
                // Matching is a case-insensitive substring test, so "sql" also matches a longer
                // service name; any running match decides the result.
                if (controlers[i].ServiceName.ToLower().Contains(ServiceName.ToLower()))
                {
                    if (controlers[i].Status == ServiceControllerStatus.Running)
                    {
                        Running = true;
                        break;
                    }
                }
            }
            return Running;
        }

        
    }
}
