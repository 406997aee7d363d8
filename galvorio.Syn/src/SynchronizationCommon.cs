/*
 * Shared file-sync helpers, reached through one lazily created instance. Attachment indexes come
 * from a [n] marker in names. Sync records, a DataTable of FullName and ModifyTime, decide whether
 * a local file may be overwritten. Imports proceed strictly in index order, and incoming files
 * that may not overwrite a local one are copied aside.
 */
using System;
using System.Data;
using System.IO;
using galvorio.Common;

namespace galvorio.Syn
{
    /// <summary>
    /// 同步的公共方法:路径与序号、同步记录、导入顺序、不允许覆盖的文件
    /// </summary>
    public class SynchronizationCommon
    {
        private static SynchronizationCommon m_Instance = null;

        public static SynchronizationCommon Instance
        {
            get
            {
                // The lock ensures only one instance is created under concurrent first access.
                lock (typeof(SynchronizationCommon))
                {
                    if (m_Instance == null)
                        m_Instance = new SynchronizationCommon();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 路径的最后一段:文件夹名或文件名
        /// </summary>
        public string getLastPath(string path)
        {
            // Trailing separators are trimmed first, so C:\a\b\ gives b. A path with no separator
            // is returned whole, because LastIndexOfAny gives -1.
            string trimmed = path.TrimEnd('\\', '/');
            return trimmed.Substring(trimmed.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// 文件名中[n]的n;没有时为-1
        /// </summary>
        public int getIndexFromFullName(string fullName)
        {
            string name = getLastPath(fullName);
            int left = name.IndexOf('[');
            int right = name.IndexOf(']');
            int index;
            // Only the last path segment is searched. Example: pack[12].zip gives 12, while
            // pack[].zip, pack[x].zip and a name with ']' before '[' all give -1.
            if (left < 0 || right < left || !int.TryParse(name.Substring(left + 1, right - left - 1), out index))
                return -1;
            return index;
        }

        /// <summary>
        /// 下一个附件的序号:表中最大的[n]加1,空表为0
        /// </summary>
        public int getLastIndex(DataSet ds, string table)
        {
            // Starting at -1 makes an empty table, or one whose names carry no index, return 0.
            int last = -1;
            // Deleted rows are skipped because reading their columns throws.
            foreach (DataRow dr in ds.Tables[table].Rows)
                if (dr.RowState != DataRowState.Deleted)
                    last = Math.Max(last, getIndexFromFullName(dr["FullName"].ToString()));
            return last + 1;
        }

        public void addSynRec(string fullName, DateTime modifyTime, DataTable synRec)
        {
            DataRow dr = synRec.NewRow();
            dr["FullName"] = fullName;
            // Stored as text to the second; modifySynRec parses it back with Convert.ToDateTime.
            dr["ModifyTime"] = modifyTime.ToString("yyyy-MM-dd HH:mm:ss");
            synRec.Rows.Add(dr);
        }

        /// <summary>
        /// 本机文件能否被覆盖或删除:没有记录、文件不存在,或上次同步后没有改过(不比记录新10秒以上)时可以,
        /// 并把记录时间改为time;本机改过时不可以
        /// </summary>
        public bool modifySynRec(string fullName, DateTime time, DataTable synRec)
        {
            // Doubling single quotes keeps names containing an apostrophe valid in the Select
            // filter.
            DataRow[] drs = synRec.Select("FullName='" + fullName.Replace("'", "''") + "'");
            FileInfo fi = new FileInfo(fullName);
            // Example: with a record of 10:00:00, a file written at 10:00:08 may still be
            // replaced. One written at 10:00:11 counts as a local edit, and false is returned with
            // the record unchanged.
            if (drs.Length > 0 && fi.Exists && fi.LastWriteTime.Subtract(Convert.ToDateTime(drs[0]["ModifyTime"])).TotalSeconds > 10)
                return false;
            // Updates every row recorded for the name; when there is no record, no row is added.
            foreach (DataRow dr in drs)
                dr["ModifyTime"] = time.ToString("yyyy-MM-dd HH:mm:ss");
            return true;
        }

        public void ConvertFileToNoReadOnly(FileInfo fi)
        {
            // Deleting a read-only file throws, so DeleteTempDir clears the flag before each
            // delete.
            if (fi.IsReadOnly)
                fi.IsReadOnly = false;
        }

        /// <summary>
        /// 清空同步临时文件夹,保留文件夹本身
        /// </summary>
        public void DeleteTempDir()
        {
            // A missing folder is created and left empty.
            DirectoryInfo temp = new DirectoryInfo(Remind.Instance.m_pathSynTempAttach);
            if (!temp.Exists)
            {
                temp.Create();
                return;
            }
            foreach (FileInfo fi in temp.GetFiles())
            {
                ConvertFileToNoReadOnly(fi);
                fi.Delete();
            }
            foreach (DirectoryInfo di in temp.GetDirectories())
                di.Delete(true);
        }

        /// <summary>
        /// 已导入的最大序号,没有时为-1
        /// </summary>
        private int lastImported(DataTable synImport)
        {
            int last = -1;
            // Only rows whose IsIn is 1 count as imported.
            foreach (DataRow dr in synImport.Rows)
                if (dr.RowState != DataRowState.Deleted && dr["IsIn"].ToString() == "1")
                    last = Math.Max(last, getIndexFromFullName(dr["FullName"].ToString()));
            return last;
        }

        /// <summary>
        /// 是否可以开始导入:待导入的附件中有紧接已导入序号的那一个(附件按序号依次导入,缺了就等)
        /// </summary>
        public bool checkImportOrder(DataTable copyWithOrder)
        {
            // Example: with indexes 0, 1 and 2 imported, next is 3; with nothing imported, next is
            // 0.
            int next = lastImported(copyWithOrder) + 1;
            // Unlike lastImported, this matches the order column rather than the [n] in FullName.
            // IsIn is compared as text.
            return copyWithOrder.Select("IsIn='0' and order=" + next).Length > 0;
        }

        /// <summary>
        /// 该附件是否正好是下一个要导入的
        /// </summary>
        public bool IsImportOrder(DataSet ds, string fullName)
        {
            // Reads the SynImport table of ds. With 0 through 4 imported, only a name marked [5]
            // qualifies.
            return getIndexFromFullName(fullName) == lastImported(ds.Tables["SynImport"]) + 1;
        }

        /// <summary>
        /// 不允许覆盖的文件:把收到的文件存到未覆盖文件夹(按附件时间与相对路径),供未覆盖页面处理;返回新的计数
        /// </summary>
        public int doNotModifyFile(FileInfo incoming, DateTime archiveTime, string sourceRoot, StreamWriter log, int count, string targetPath)
        {
            string root = sourceRoot.TrimEnd('\\', '/');
            // Keeps the target's path below sourceRoot. When targetPath lies outside it, only the
            // incoming file's bare name is kept.
            string relative = targetPath.StartsWith(root) ? targetPath.Substring(root.Length).TrimStart('\\', '/') : incoming.Name;
            // The folder name is m_pathNotAllowModify joined directly to the archive time. The
            // time uses underscores in place of colons, which Windows does not allow in folder
            // names.
            string keep = Path.Combine(Remind.m_pathNotAllowModify + archiveTime.ToString("yyyy-MM-dd HH_mm_ss"), relative.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(keep));
            // Overwrites an earlier copy stored at the same place.
            incoming.CopyTo(keep, true);
            // Returns the caller's count plus one instead of changing it in place.
            return count + 1;
        }
    }
}
