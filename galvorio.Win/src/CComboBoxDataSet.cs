/*
 * Caches drop-down item lists as tables in one shared DataSet, each table named after a list type
 * and filled from the matching rows of the ComboBoxItem table in Config/ComboBox.config. The
 * singleton Instance holds both data sets. GetTable fills a type on its first request through
 * RefreshTable. GetDataRow finds one row of that table by a key column. The config file is read
 * once, lazily, the first time DsType is touched. If the file is absent, DsType stays an empty
 * DataSet.
 */
using System;
using System.Data;
using galvorio.business;
using System.IO;

namespace galvorio.Win
{
    public class CComboBoxDataSet
    {
        private DataSet m_dataSet = null;
        private DataSet m_dsType = null;

        /// <summary>
        /// Declared volatile so that a thread reading it outside the lock in Instance sees a fully
        /// constructed object.
        /// </summary>
        static volatile CComboBoxDataSet instance;

        public DataSet DataSet
        {
            get { return m_dataSet; }
        } 

        public DataSet DsType
        {
            get {

                // Loaded once per process; later changes to the file are not picked up, because
                // the cached DataSet is returned from then on.
                if (m_dsType == null)
                {
                    m_dsType = new DataSet();

                    // A relative path, so it resolves against the process's current working
                    // directory.
                    string filename = @"Config/ComboBox.config";
                    if (File.Exists(filename))
                        m_dsType.ReadXml(filename);
                }

                return m_dsType; 
            }
        }

        private CComboBoxDataSet()
        {
            if (m_dataSet == null)
            {
                m_dataSet = new DataSet();
            }
        }

        public static CComboBoxDataSet Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(CComboBoxDataSet))
                    {
                        if (instance == null)
                        {
                            instance = new CComboBoxDataSet();
                        }
                    }
                }
                return instance;
            }
        }



        public DataSet GetDataSet(string type)
        {
            GetTable(type);

            return Instance.m_dataSet;

        }

        public DataTable GetTable(string type)
        {
            // A list is filled from ComboBox.config the first time it is asked for.
            if (!Instance.m_dataSet.Tables.Contains(type))
                RefreshTable(type);
            // The collection indexer yields null when RefreshTable found no config rows for this
            // type, so callers must handle a null table.
            return Instance.m_dataSet.Tables[type];
        }

        public DataRow GetDataRow(string type, string keyFieldName, string keyFieldValue)
        {
            DataTable dt = GetTable(type);
            if (dt == null || dt.Rows.Count == 0)
                return null;

            // Single quotes are doubled so the value stays inside the Select string literal, e.g.
            // a'b becomes 'a''b'.
            string escapedValue = keyFieldValue == null ? null : keyFieldValue.Replace("'", "''");
            DataRow[] rows = dt.Select(keyFieldName + "='" + escapedValue + "'");
            // Only the first match is returned when several rows share the key value.
            return ((rows == null) || (rows.Length == 0)) ? null : rows[0];
        }


        /// <summary>
        /// A cached table is refilled in place, so controls already bound to that DataTable object
        /// see the new rows. When the config has no rows for the type, it returns null and leaves
        /// any cached table as it was.
        /// </summary>
        public DataTable RefreshTable(string type)
        {
            if (m_dataSet.Tables.Contains(type))
            {
                DataRow[] rows = DsType.Tables["ComboBoxItem"].Select("Name='" + type + "'");
                if (rows == null || rows.Length == 0)
                    return null;

                DataTable dtReturn = m_dataSet.Tables[type];
                fillTable(dtReturn, rows);
                return dtReturn;
            }
            else
            {
                 DataRow[] rows = DsType.Tables["ComboBoxItem"].Select("Name='" + type + "'");
                if (rows == null || rows.Length == 0)
                    return null;

                // The table is created only after rows were found, so an unknown type is never
                // cached and is looked up again on each GetTable call.
                DataTable dtReturn = m_dataSet.Tables.Add(type);
                fillTable(dtReturn, rows);
                return dtReturn;
            }
        }

        /// <summary>
        /// 用ComboBoxItem中该类型的行(除Name外的各列,如ComboBox_Value、ComboBox_Description)填充列表
        /// </summary>
        private static void fillTable(DataTable dt, DataRow[] rows)
        {
            // Old rows are cleared, but existing columns are kept and only missing ones are added.
            // The shape copies every ComboBoxItem column except Name. Callers pass only non-empty
            // arrays, which makes rows[0] valid.
            dt.Clear();
            foreach (DataColumn column in rows[0].Table.Columns)
                if (column.ColumnName != "Name" && !dt.Columns.Contains(column.ColumnName))
                    dt.Columns.Add(column.ColumnName, column.DataType);
            foreach (DataRow row in rows)
            {
                DataRow item = dt.NewRow();
                foreach (DataColumn column in dt.Columns)
                    item[column.ColumnName] = row[column.ColumnName];
                dt.Rows.Add(item);
            }
        }

    }
}
