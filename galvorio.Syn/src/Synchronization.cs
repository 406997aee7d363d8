/*
 * Keeps configured source folders in step between machines by passing packages through a mailbox.
 * A scan records every file under each enabled SynSet source in SynRec. An export copies new or
 * changed files into a temporary folder and lists vanished files in Delete.txt. It then zips that
 * folder into a numbered package, splits it into pieces above 5 MB, and lists the results in
 * SynExport. Sending mails each package and marks it sent; receiving saves mailed packages, merges
 * split pieces and lists them in SynImport; importing unzips a package into the real folders and
 * applies its deletions. All tables live in one DataSet that SaveSyn writes back to the
 * synchronization XML file, while entry methods hand their inputs to background workers through
 * shared fields and report results through events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using galvorio.Common;
using galvorio.Security;
using System.Threading;

namespace galvorio.Syn
{
    /// <summary>
    /// 同步方法
    /// </summary>
    public class Synchronization
    {
        #region 字段

         /// <summary>
         /// A worker set up by the constructor but never started; the entry methods run fresh
         /// workers from createBackgroundWorker. CopyDirectory and scanCopyDirectory call
         /// ReportProgress on this one, and its handler does nothing.
         /// </summary>
         BackgroundWorker backgroundWorker1 = new BackgroundWorker();
         public static bool isBusy = false ;
        /// <summary>
        /// 当前任务标示
        /// </summary>
        private string m_FrontFlag;

        /// <summary>
        /// 共享目录有效表
        /// </summary>
         DataTable m_dtSynSet;

        /// <summary>
        /// 同步备份目录
        /// </summary>
         DataTable m_dtSynRec;

       

        /// <summary>
        /// 忽略目录消除相对路径
        /// </summary>
        private string[] m_Exs;

        /// <summary>
        /// 同步计数
        /// </summary>
        private int m_Count;

        /// <summary>
        /// 同步文件数据集
        /// </summary>
        DataSet m_dsSynchronization = new DataSet();
        
        /// <summary>
        /// 要导出发送的附件
        /// </summary>
        ArrayList m_al = new ArrayList();

        /// <summary>
        /// 要导入的单个附件
        /// </summary>
        private string m_fullName = string.Empty;

        /// <summary>
        /// 当前目标文件名
        /// </summary>
        private string m_difAimName;

        /// <summary>
        /// 任务标示
        /// </summary>
        private enum FrontFlag
        {
            /// <summary>
            /// Each member's name, produced by ToString, is both the argument passed to
            /// RunWorkerAsync and the case label in backgroundWorker1_DoWork, so a rename must be
            /// matched there. The SynExport name is also passed to getLastIndex as a key.
            /// </summary>
            [Description("扫描")]
            SynScan = 0,
            [Description("导出")]
            SynExport = 1,
            [Description("发送")]
            SynSend = 2,
            [Description("接收邮件")]
            SynRecMail = 3,
            [Description("导入附件")]
            SynImportAAttach = 4,
            [Description("批量导入附件")]
            SynImportAttach = 5,
        }

        #endregion

        #region 事件/委托
        //邮件连接
        jmail.POP3Class m_myPop3 = null;

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="al"></param>
        public delegate void delgSynExport(ArrayList al);
        /// <summary>
        /// Raised from the worker thread, so handlers do not run on the UI thread. The list holds
        /// the package paths the export produced; it is empty when nothing changed, the package
        /// failed, or ReadyCopy threw.
        /// </summary>
        public event delgSynExport onDelgSynExport;

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="bl"></param>
        public delegate void delgSynSend(bool bl);
        /// <summary>
        /// True only when every file in the list was found and mailed; the first failure stops the
        /// run and reports false.
        /// </summary>
        public event delgSynSend onDelgSynSend;

        /// <summary>
        /// 接收邮件
        /// </summary>
        /// <param name="bl"></param>
        public delegate void delgSynRecMail(bool bl);
        /// <summary>
        /// False when mail sync is not enabled, the account settings are blank, the connection
        /// fails, or any step throws.
        /// </summary>
        public event delgSynRecMail onDelgSynRecMail ;

        /// <summary>
        /// 导入单个附件
        /// </summary>
        /// <param name="bl"></param>
        public delegate void delgSynImportAAttach(bool bl);
        /// <summary>
        /// Raised with the single import's result, and also raised with true after a batch import
        /// whatever its individual imports returned.
        /// </summary>
        public event delgSynImportAAttach onDelgSynImportAAttach;

        /// <summary>
        /// 扫描完成
        /// </summary>
        public delegate void delgSynScan();
        /// <summary>
        /// Raised after a scan whether or not doSynScan completed.
        /// </summary>
        public event delgSynScan onDelgSynScan;
        
        /// <summary>
        /// 清理完成
        /// </summary>
        public delegate void delgCleanSyn();
        /// <summary>
        /// Raised by cleanSyn on its caller's thread, after the records are saved and the old files
        /// deleted.
        /// </summary>
        public event delgCleanSyn onDelgCleanSyn;

        #endregion

        #region 构造函数和初始化
                
        /// <summary>
        /// 构造函数
        /// </summary>
        public Synchronization()
        {
           
            // Set up the same way createBackgroundWorker sets up the workers that actually run
            // tasks.
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            // The DataSet is loaded once, when Instance first creates the object; later file
            // changes are not reread.
            InitData();
        }

        /// <summary>
        /// 加载同步配置文件
        /// </summary>
        private void InitData()
        {
            // Cleared first, so Merge fills empty tables instead of adding to earlier rows.
            m_dsSynchronization.Clear();
            m_dsSynchronization.Merge(Remind.Instance.readXml(Remind.Instance.m_pathSyn));
            //对于旧的用户数据并不包含此列,程序中统一加上,权限选项
            if (!m_dsSynchronization.Tables["SynSet"].Columns.Contains("Ex"))
                m_dsSynchronization.Tables["SynSet"].Columns.Add("Ex", typeof(string));

            // Cached table references are used throughout; replacing these tables in the DataSet
            // would leave the cache pointing at the old ones.
            m_dtSynSet = m_dsSynchronization.Tables["SynSet"];
            m_dtSynRec = m_dsSynchronization.Tables["SynRec"];
            // Marks every loaded row unchanged, so GetChanges in SaveSyn only sees edits made
            // after loading and an untouched DataSet is never rewritten.
            m_dsSynchronization.AcceptChanges();
        }

        #endregion

        #region 单例模式

        /// <summary>
        /// Created lazily by Instance; every caller shares this one object, its DataSet and its
        /// task fields.
        /// </summary>
        private static Synchronization m_Instance = null;

        /// <summary>
        /// 获取同步实例
        /// </summary>
        public static Synchronization Instance
        {
            get
            {
                // The lock makes the null check and creation atomic, so two threads reaching
                // Instance at once cannot build two objects; the read after the lock returns the
                // stored instance.
                lock (typeof(Synchronization))
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new Synchronization();
                    }
                }
                return m_Instance;
            }
        }

        #endregion

        #region 同步的操作入口

        /// <summary>
        /// 扫描
        /// </summary>
        public void SynScan()
        {
            // Each entry method sets the shared flag and starts a new worker, then returns at
            // once; the task's outcome arrives only through its event.
            m_FrontFlag = FrontFlag.SynScan.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        /// 同步 导出
        /// </summary>
        public void SynExport()
        {
            // Starts ReadyCopy on a background thread; the package list comes back through
            // onDelgSynExport.
            m_FrontFlag = FrontFlag.SynExport.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        /// 同步 发送
        /// </summary>
        public void SynSend(ArrayList al)
        {
            // The list is kept in a field because the worker reads m_al, not its argument; a
            // second call before the worker reads it replaces the list.
            m_al = al;
            m_FrontFlag = FrontFlag.SynSend.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        /// 从邮箱接收
        /// </summary>
        public void SynRecMail()
        {
            m_FrontFlag = FrontFlag.SynRecMail.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        ///  导入单个附件
        /// </summary>
        public void SynImportAAttach(string fullName)
        {
            // Kept in a field for the worker to read, like m_al, so a later call before the worker
            // starts replaces the path.
            m_fullName = fullName;
            m_FrontFlag = FrontFlag.SynImportAAttach.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        /// 同步导入所有附件
        /// </summary>
        public void SynImportAttach()
        {
            // Imports every pending package in order; progress per package is not reported, only
            // one final event.
            m_FrontFlag = FrontFlag.SynImportAttach.ToString();
            BackgroundWorker backgroundWorker1 = createBackgroundWorker();
            backgroundWorker1.RunWorkerAsync(m_FrontFlag);
        }

        /// <summary>
        ///  同步工作者处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // Stays false if the task throws before assigning it, so the finally blocks then
            // report failure to the handlers.
            bool bl = false;
            ArrayList al;
            // The task is the one named when this worker started, whatever was started since. An
            // error still runs the callback, then reaches backgroundWorker1_RunWorkerCompleted,
            // which shows it.
            switch ((string)e.Argument)
            {
                case "SynScan":
                    try
                    {
                        doSynScan();
                    }
                    finally
                    {
                        if (onDelgSynScan != null)
                        {
                            onDelgSynScan();
                        }
                    }
                    break;

                case "SynExport":
                    // Starts as an empty list so that handlers receive an empty list rather than
                    // null when ReadyCopy throws.
                    al = new ArrayList();
                    try
                    {
                        al = ReadyCopy();
                    }
                    finally
                    {
                        if (onDelgSynExport != null)
                        {
                            onDelgSynExport(al);
                        }
                    }
                    break;

                case "SynSend":
                    try
                    {
                       // Reads the list stored by SynSend, not anything carried in the worker
                       // argument.
                       bl= SendAMail(m_al);
                    }
                    finally
                    {
                        if (onDelgSynSend != null)
                        {
                            onDelgSynSend(bl);
                        }
                    }

                    break;
                case "SynRecMail":
                     try
                    {
                        bl= RecEmail();
                    }
                    finally
                    {
                        if (onDelgSynRecMail != null)
                        {
                            onDelgSynRecMail(bl);
                        }
                    }
                    break;
                   

                case "SynImportAAttach":
                    try
                    {
                        bl= ImportAAttach(m_fullName);
                    }
                    finally
                    {
                        if (onDelgSynImportAAttach != null)
                        {
                            onDelgSynImportAAttach(bl);
                        }
                    }
                    break;
                case "SynImportAttach":
                    try
                    {
                        // The batch import returns no result, so the event below always passes
                        // true, and it reuses the single-import event.
                        ImportAttach();
                    }
                    finally
                    {
                        if (onDelgSynImportAAttach != null)
                        {
                            onDelgSynImportAAttach(true);
                        }
                    }
                   
                    break;
            }
         
        }
        
        /// <summary>
        /// 同步工作者特殊处理异常实现发生异常后提示消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is set when DoWork threw, including an exception thrown by an event handler
            // inside a finally block; the message is shown and nothing else is done.
            if (e.Error != null)
            {
                Remind.Instance.showMessage(e.Error.Message, 3);
                return;
            }
            else if (e.Cancelled)
            {
                return;
            }
        }

        /// <summary>
        /// 工作者进度监控
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// 创建工作者线程
        /// </summary>
        /// <returns></returns>
        private BackgroundWorker createBackgroundWorker()
        {
            // A new worker per call, so a task started while another is still running gets its own
            // thread but shares every field of this object.
            BackgroundWorker backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            return backgroundWorker1;
        }

        /// <summary>
        /// 同步计数任务
        /// </summary>
        /// <returns></returns>
        public ArrayList ReadyCopy()
        {
            // Counts copied files plus deletions listed in Delete.txt; a zero count at the end
            // means no package is built.
            m_Count = 0;
            ArrayList al = new ArrayList();

            //若资源列为空,则先同步资源列,再附件
            if (m_dtSynSet.Rows.Count == 0)
            {
               // With no SynSet rows, no log is opened, nothing is saved and the temporary folder
               // is left as it is.
               return al;
            }
            #region 为导出附件创建日志
            // One log per day, named from the date in yyyy-MM-dd form; a second export on the same
            // day appends to it.
            string file = Remind.Instance.m_pathSynLog + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            StreamWriter swLog;
            if (File.Exists(file))
            {
                swLog = File.AppendText(file);
            }
            else
            {
                swLog = File.CreateText(file);
            }

            #endregion

            foreach (DataRow dr in m_dtSynSet.Rows)
            {
                // A row is used only with a non-empty Source that exists on disk and Use equal to
                // "1"; every other row is skipped silently.
                if (dr["Source"].ToString() == "" || !Directory.Exists(dr["Source"].ToString()) || dr["Use"].ToString() != "1")
                {
                    continue;
                }
                #region 拷贝源文件
                DirectoryInfo difSource =  new DirectoryInfo(dr["Source"].ToString());
                // Set per row before the walk, because CopyDirectory reads the field at every
                // depth; Ex holds folder names separated by "|", and an empty Ex ignores nothing.
                m_Exs = dr["Ex"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                // The copy target is a folder under the temporary path named by getLastPath of the
                // source; ImportAAttach later looks for the same name built from the row's Aim.
                DirectoryInfo difAim = new DirectoryInfo(Remind.Instance.m_pathSynTempAttach + SynchronizationCommon.Instance.getLastPath(dr["Source"].ToString()));
                if (!difAim.Exists) difAim.Create();
                CopyDirectory(difSource, difAim,swLog);

                #endregion
            }
            // Delete.txt sits inside the temporary folder so it is zipped into the package
            // together with the copied files.
            string strDelete = Remind.Instance.m_pathSynTempAttach + "Delete.txt";
            StreamWriter swDelete;
            if (File.Exists(strDelete))
            {
                swDelete = File.AppendText(strDelete);
            }
            else
            {
                swDelete = File.CreateText(strDelete);
            }
            // Runs after all copies, so records of files that vanished are dropped and their
            // mapped target paths are written for the other side to delete.
            CheckDelete(m_dtSynRec, swDelete,swLog);
            swDelete.Close();
            if (m_Count != 0)
            {
                swLog.WriteLine("--------******---------同步完毕--------******---------" + DateTime.Now.ToString());
                swLog.WriteLine();
                #region 将空文档,删除
                // An empty Delete.txt is removed so it does not travel in the package.
                FileInfo fiDel = new FileInfo(strDelete);
                if (fiDel.Exists && fiDel.Length == 0)
                {
                    fiDel.Delete();
                }

                #endregion
                #region 删除空文件夹
                // An empty firstPath exempts no folder, and false skips the age check, so every
                // empty folder under the temporary path is removed before zipping.
                DeleteEmptyDir(Remind.Instance.m_pathSynTempAttach, "", false);
                #endregion
                #region 压缩包附加到导出列表
                // Builds a stamp like "yyyy-MM-dd HH_mm_ss", padding one-digit parts with a
                // leading zero, so 9:05:03 gives "09_05_03"; underscores replace colons, which
                // file names cannot hold, and ImportAAttachDetail turns them back to parse the
                // time.
                string strHourSec = DateTime.Now.ToString("yyyy-MM-dd")
                                            +" "
                                            + (DateTime.Now.Hour.ToString().Length == 2 ? DateTime.Now.Hour.ToString() : "0" + DateTime.Now.Hour.ToString())
                                            + "_" 
                                            + (DateTime.Now.Minute.ToString().Length == 2 ? DateTime.Now.Minute.ToString() : "0" + DateTime.Now.Minute.ToString())
                                            + "_"
                                            + (DateTime.Now.Second.ToString().Length==2?DateTime.Now.Second.ToString():"0"+ DateTime.Now.Second.ToString());

                // The package name is "[" + index + "]" + stamp plus the package extension, in the
                // attach folder; isOrder, getIndexFromFullName and ImportAAttachDetail all read
                // the bracketed index and the stamp back out of it.
                string name = Remind.Instance.m_pathSynAttach + "[" + SynchronizationCommon.Instance.getLastIndex(m_dsSynchronization, FrontFlag.SynExport.ToString()) + "]" + strHourSec + ".Cobibi";
                al = addSynAttachAndZip(name);
                // An empty list means the package failed or was too large; RejectChanges then
                // undoes every unsaved change, including the SynRec rows added, updated or deleted
                // during this export, so the next export finds the same files again.
                if (al.Count == 0)
                {
                    m_dsSynchronization.RejectChanges();
                }

                #endregion
            }
            // The log stays open through the zip step and is closed whether or not a package was
            // built.
            swLog.Close();
            #region 删除附件文件临时夹
            // The temporary folder is cleared after every export, so copied files exist only
            // inside the package.
            SynchronizationCommon.Instance.DeleteTempDir();

            #endregion
            // Persists the new or updated SynRec rows and the new SynExport rows, or nothing when
            // they were rejected above.
            SaveSyn();
            return al;
        }

        /// <summary>
        /// 将附件成批发送
        /// </summary>
        /// <param name="alAttach"></param>
        private bool SendAMail(ArrayList alAttach)
        {
            // Files are mailed in list order; each success is marked and saved at once, so an
            // early stop leaves the earlier files recorded as sent.
            try
            {
                for (int i = 0; i < alAttach.Count; i++)
                {
                    if (!File.Exists(alAttach[i].ToString()))
                    {
                        Remind.Instance.showMessage(alAttach[i].ToString() + " 文件不存在,无法发送!", 3);
                        return false;
                    }
                    // Only a failed sendMail call ends the run here; a missing file ends it
                    // earlier with a message.
                    if (sendMail(alAttach[i].ToString()))
                    {
                        // Quotes in the path are doubled to keep the filter literal valid; only
                        // the first matching row is marked sent.
                        DataRow[] drs = m_dsSynchronization.Tables["SynExport"].Select("FullName='" + alAttach[i].ToString().Replace("'", "''") + "'");
                        foreach (DataRow dr in drs)
                        {
                            dr["IsSend"] = 1;
                            break;
                        }
                        SaveSyn();
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                // Any exception, including one from SaveSyn, is reported as failure without a
                // message.
                return false;
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveSyn()
        {
            // Called before checking for changes; SaveSyn is invoked after every batch of edits in
            // this class.
            m_dsSynchronization.EndInit();
            if (!CUtility.Instance.DataHasChanged(m_dsSynchronization)) return;
            DataSet dsModified = m_dsSynchronization.GetChanges();
            // GetChanges returns null when no row was added, changed or deleted since the last
            // AcceptChanges.
            if (dsModified == null) return;
            // The whole DataSet is written, not just the changed rows, so every table is saved
            // each time.
            Remind.Instance.writeXMLDs(m_dsSynchronization, Remind.Instance.m_pathSyn);
            // Accepting after the write means a later RejectChanges only undoes edits made since
            // this save.
            m_dsSynchronization.AcceptChanges();
        }
        
        #endregion

        #region 资源文件的拷贝过程

        /// <summary>
        /// 拷贝文件,在拷贝文件时对比记录表,选择拷贝条件
        /// </summary>
        /// <param name="difSource"></param>
        /// <param name="difAim"></param>
        private void CopyDirectory(DirectoryInfo difSource, DirectoryInfo difAim ,TextWriter sw)
        {
           
            // The try covers the whole walk of this folder, so an error shows a message and
            // abandons this folder and its subfolders, while the caller continues with its next
            // sibling.
            try
            {
                FileInfo[] fis = difSource.GetFiles();
                for (int i = 0; i < fis.Length; i++)
                {
                    FileInfo fi = fis[i];
                    string FileFullName = fi.FullName;
                    // Thumbs.db and any file whose attribute list includes Hidden are never
                    // recorded or copied.
                    if (fi.Name.ToLower() == "thumbs.db" || fi.Attributes.ToString().ToLower().Contains("hidden"))
                    {
                        continue;
                    }
                    DateTime LastWriteTime = fi.LastWriteTime;
                    // The target path is kept in a field shared with the import code; the target
                    // folder itself may not exist yet.
                    m_difAimName = difAim + "\\" + fi.Name;
                    DateTime recordTime = DateTime.Now;
                    DataRow[] synRecs = m_dtSynRec.Select("FullName='" + FileFullName.Replace("'", "''") + "'");
                    // A file with no SynRec row is new: it is recorded with its write time, copied
                    // and logged with the prefix "N.".
                    if (synRecs.Length == 0)
                    {
                        SynchronizationCommon.Instance.addSynRec(FileFullName, LastWriteTime, m_dtSynRec);
                        backgroundWorker1.ReportProgress(m_Count);
                        #region 拷贝文件操作
                        // Target folders are created only when a file is about to be copied into
                        // them, so source folders with nothing to copy leave no empty folder
                        // behind.
                        if (!difAim.Exists) difAim.Create();
                        fi.CopyTo(m_difAimName, true);

                        #endregion
                        m_Count++;
                        sw.WriteLine("N." + m_difAimName );
                      
                    }
                    else
                    {
                        foreach (DataRow synRec in synRecs)
                        {
                            // The first matching record supplies the old time and is overwritten
                            // with the current write time, so the record moves forward whether or
                            // not the file is copied.
                            recordTime = Convert.ToDateTime(synRec["ModifyTime"]);
                            synRec["ModifyTime"] = LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                            break;
                        }
                        // Any gap over 10 seconds already passes the seconds test, so a file is
                        // copied when it is newer than its record by more than 10 seconds; 8
                        // seconds newer is skipped, 15 seconds newer is copied, and an older file
                        // is never copied.
                        TimeSpan ts = LastWriteTime.Subtract(recordTime);
                        if (ts.TotalMinutes > 1 || ts.TotalSeconds > 10) //这样比较是因为拷来的时间会丢失秒
                        {
                            backgroundWorker1.ReportProgress(m_Count);

                            #region 拷贝文件操作
                            if (!difAim.Exists) difAim.Create();
                            fi.CopyTo(m_difAimName, true);

                            #endregion
                            m_Count++;
                            // Changed files are logged with the prefix "M.", new ones with "N.",
                            // and CheckDelete adds "D." lines.
                            sw.WriteLine("M." + m_difAimName );
                        }
                    }
                }
                #region 对子目录进行操作
                // Subfolders are skipped when their last path segment matches an Ex entry,
                // ignoring case; the match applies at every depth, not only directly under the
                // source.
                if (difSource.GetDirectories().Length > 0)
                {
                    DirectoryInfo[] directorys = difSource.GetDirectories();
                    for (int j = 0; j < directorys.Length; j++)
                    {
                        DirectoryInfo dirTemp = directorys[j];
                        //如果忽略此目录则循环下一个目录
                        string name = SynchronizationCommon.Instance.getLastPath(dirTemp.FullName);
                        bool isContinue = false;
                        for (int i = 0; i < m_Exs.Length; i++)
                        {
                            if (m_Exs[i].ToLower() == name.ToLower())
                            {
                                isContinue = true;
                                break;
                            }
                        }
                        if (isContinue) continue;
                        // Only the path is built here; the folder is created later, and only if a
                        // file is copied into it.
                        DirectoryInfo difTemp = new DirectoryInfo(difAim.FullName + "\\" + name);
                        
                        CopyDirectory(dirTemp, difTemp , sw);                      //递归
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                Remind.Instance.showMessage(ex.Message, 3);
            }
        }
        
        /// <summary>
        /// 检查删除规则
        /// </summary>
        public void CheckDelete(DataTable dt, StreamWriter swDelete , StreamWriter swLog)
        {
            // Used by ReadyCopy with a Delete.txt writer and by CheckDeleteFile with none; a null
            // table does nothing.
            if (dt == null)
            {
                return ;
            }
            // The index is advanced only when a row stays in place: deleting an Added row removes
            // it from the collection, while deleting a loaded row leaves it marked Deleted, which
            // the next pass steps over.
            for (int i = 0; i < dt.Rows.Count; )
            {
                if (dt.Rows[i].RowState == DataRowState.Deleted)
                {
                    i++;
                    continue;
                }
                FileInfo fi = new FileInfo(dt.Rows[i]["FullName"].ToString());
                // A record is dropped only when its file is gone; a row whose FullName is the
                // fixed path in this test is always kept.
                if (!fi.Exists && dt.Rows[i]["FullName"].ToString() != "Z:\\NoDelete.Cobibi")
                {
                    string Aim = "";
                    // The listed path is the record's path with the first matching SynSet Source
                    // replaced by that row's Aim; for Source "D:\A" and Aim "E:\B", "D:\A\x.txt"
                    // becomes "E:\B\x.txt", and it stays empty if no Source matches.
                    foreach (DataRow dtSynSet in m_dtSynSet.Rows)
                    {
                        if (dt.Rows[i]["FullName"].ToString().Contains(dtSynSet["Source"].ToString()))
                        {
                            Aim = dt.Rows[i]["FullName"].ToString().Replace(dtSynSet["Source"].ToString(), dtSynSet["Aim"].ToString());
                            break;
                        }
                    }
                    // Deletions count toward m_Count only when a Delete.txt writer is given, so
                    // the import path can drop records without affecting any export count.
                    if (swDelete != null)
                    {
                        //为删除写日志,每删除一文件, m_Count 加 1
                        m_Count++;
                        swDelete.WriteLine(Aim);
                    }
                    if (swLog != null) swLog.WriteLine("D." + dt.Rows[i]["FullName"].ToString());
                    dt.Rows[i].Delete();
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// 移除空目录
        /// </summary>
        public void DeleteEmptyDir(bool isForPeriod)
        {
            // Walks every SynSet row, enabled or not, and keeps each source root itself by passing
            // it as firstPath.
            foreach (DataRow dr in m_dtSynSet.Rows)
            {
                DeleteEmptyDir(dr["Source"].ToString(), dr["Source"].ToString(), isForPeriod);
            }
           
        }

        /// <summary>
        /// 删除一个目录下所有的空目录
        /// </summary>
        /// <param name="path"></param>
        /// <param name="firstPath"></param>
        private void DeleteEmptyDir(string path, string firstPath, bool isForPeriod)
        {
            // A missing path ends the call quietly, so rows pointing at absent folders cause no
            // error.
            DirectoryInfo dif1 = new DirectoryInfo(path);
            if (!dif1.Exists) return;
            if (dif1.GetDirectories().Length > 0)
            {
                // The list is taken once: a folder deleted on the way would shift a fresh one.
                DirectoryInfo[] subDirs = dif1.GetDirectories();
                for (int j = 0; j < subDirs.Length; j++)
                {
                    DeleteEmptyDir(subDirs[j].FullName, firstPath, isForPeriod);
                }
            }
            // Children are handled first, so a folder holding only empty folders is itself empty
            // by now and is removed in the same pass.
            FileInfo[] fis = dif1.GetFiles();
            if ((fis.Length < 1) && (dif1.GetDirectories().Length < 1))
            {
                // The root of the walk is never deleted, even when empty.
                if (dif1.FullName != firstPath)
                {
                    // With isForPeriod set, an empty folder is removed only when last written more
                    // than an hour ago.
                    if (isForPeriod)
                    {
                        //防止非空文件夹也被误删
                        TimeSpan ts = DateTime.Now.Subtract(dif1.LastWriteTime);
                        if (ts.TotalHours > 1)
                            dif1.Delete(true);
                    }
                    else
                    {
                        dif1.Delete(true);
                    }
                }
            }
        }

        /// <summary>
        /// 在拷贝进行完毕后
        /// 检查删除文件
        /// </summary>
        /// <param name="dt">要检查删除的表</param>
        /// <param name="swLog">日志</param>
        private void CheckDeleteFile(DataTable dt , StreamWriter swLog)
        {
            // The table comes from the package's Delete.txt and holds one FullName per path to
            // delete in the real folders.
            if (dt.Rows.Count == 0)
            {
                return ;
            }
            // The list of files that could not be deleted is kept across imports; when missing it
            // is first created by copying the file at m_pathSynNotAllowModifyDeleteSource.
            string path = Remind.Instance.m_pathSynNotAllowModifyDeleteDest;
            //如果有此文件说明原来有不能直接覆盖的文件先直接删除
            DataSet ds;
            if (File.Exists(path))
            {
                ds = Remind.Instance.readXml(path);
            }
            else
            {
                FileInfo fi = new FileInfo(Remind.Instance.m_pathSynNotAllowModifyDeleteSource);
                fi.CopyTo(path);
                ds = Remind.Instance.readXml(path);
            }
            // Entries whose files have since disappeared are dropped, advancing the index only
            // when a row stays in place; the AcceptChanges that follows means this pruning alone
            // is not written back at the end.
            for (int i = 0; i < ds.Tables["DeleteFile"].Rows.Count; )
            {
                if (!File.Exists(ds.Tables["DeleteFile"].Rows[i]["FullName"].ToString()))
                {
                    ds.Tables["DeleteFile"].Rows[i].Delete();
                }
                else
                    i++;
            }
            ds.AcceptChanges();
            //收集源与更改目录情况
            foreach (DataRow dr in dt.Rows)
            {
                FileInfo fi = new FileInfo(dr["FullName"].ToString());

                if (fi.Exists)
                {
                    // modifySynRec decides whether the file may be touched; an allowed file has
                    // its read-only flag cleared and is then deleted.
                    if (SynchronizationCommon.Instance.modifySynRec(fi.FullName, DateTime.Now, m_dtSynRec))
                    {
                        SynchronizationCommon.Instance.ConvertFileToNoReadOnly(fi);
                        fi.Delete();
                    }
                    else
                    {
                        // A refused deletion shows a message unless the dialog form is running,
                        // and is added to the persistent DeleteFile list instead.
                        if(!Remind.Instance.IsRun(Remind.Instance.m_dialogFrm))
                           Remind.Instance.showMessage("存在未删除文件，请在未覆盖页面中处理！", 5);

                        DataRow newDr = ds.Tables["DeleteFile"].NewRow();
                        newDr["FullName"] = fi.FullName;
                        newDr["DeleteTime"] = DateTime.Now;
                        ds.Tables["DeleteFile"].Rows.Add(newDr);
                    }
                }
            }
            if (dt.Rows.Count > 0)
                DeleteEmptyDir(false);
            // The DeleteFile list is written only when a new entry was added during this call.
            if (ds.GetChanges() != null)
                Remind.Instance.writeXMLDs(ds, path);
            // A final pass drops SynRec records of files removed above; with no Delete.txt writer
            // it adds nothing to m_Count and only logs "D." lines.
            CheckDelete(m_dtSynRec, null,swLog);
        }
        
        #endregion

        #region 将改变的文件压缩打包以用于同步

        /// <summary>
        /// 增加附件到此函数压缩附件
        /// </summary>
        /// <returns></returns>
        private ArrayList addSynAttachAndZip(string name)
        {
            ArrayList al = new ArrayList();
            try
            {
                // Everything in the temporary folder goes into the package, including Delete.txt
                // when present.
                ZipClass.Zip(Remind.Instance.m_pathSynTempAttach, name, "");
                string newName = Path.GetFileNameWithoutExtension(name);
                FileInfo fi = new FileInfo(name);
                DirectoryInfo dif = new DirectoryInfo(Remind.Instance.m_pathSynAttach);
                // Size in whole megabytes, rounded down by integer division, so a 5.9 MB package
                // counts as 5 and is not split.
                long lengthMega = fi.Length / 1048576;
                if (lengthMega <= 500)
                {
                    // Packages over 5 MB are split into 5 MB pieces in the attach folder, and the
                    // whole package is deleted once splitting succeeds.
                    if (lengthMega > 5)
                    {
                        if (SplitMerge.splitFile(name, Remind.Instance.m_pathSynAttach, 5, null))
                        {
                            fi.Delete();
                            FileInfo[] fis = dif.GetFiles();
                            for (int i = 0; i < fis.Length; i++)
                            {
                                FileInfo fiTemp = fis[i];
                                // Pieces are found as files whose path contains the package's base
                                // name but whose own base name differs from it; each becomes its
                                // own unsent SynExport row and list entry.
                                if (fiTemp.FullName.Contains(newName) && Path.GetFileNameWithoutExtension(fiTemp.FullName) != newName)
                                {
                                    DataRow dr = m_dsSynchronization.Tables["SynExport"].NewRow();
                                    dr["FileName"] = Path.GetFileNameWithoutExtension(fiTemp.FullName);
                                    dr["FullName"] = fiTemp.FullName;
                                    dr["ExportTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    dr["IsSend"] = 0;
                                    // Sizes are stored in whole kilobytes, rounded down.
                                    dr["Size"] = fiTemp.Length / 1024;
                                    m_dsSynchronization.Tables["SynExport"].Rows.Add(dr);
                                    al.Add(fiTemp.FullName);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Packages of 5 MB or less are listed as one unsent SynExport row.
                        DataRow dr = m_dsSynchronization.Tables["SynExport"].NewRow();
                        dr["FileName"] = Path.GetFileNameWithoutExtension(name);
                        dr["FullName"] = name;
                        dr["ExportTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        dr["IsSend"] = 0;
                        dr["Size"] = fi.Length / 1024;
                        m_dsSynchronization.Tables["SynExport"].Rows.Add(dr);
                        al.Add(name);
                    }
                }
                else
                {
                    // Above 500 MB nothing is listed, so the empty result makes ReadyCopy reject
                    // the export's changes.
                    MessageBox.Show("单个文件过大,同步不能超过500M的单个文件！");
                }
                return al;
            }
            catch (Exception ex)
            {
                Remind.Instance.showMessage(ex.Message, 3);
                // Any failure returns what was listed so far, possibly nothing, after showing the
                // message.
                return al;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        private bool sendMail(string name)
        {
            // Settings come from the first EmailSyn row; only IsUse "0" refuses here, while
            // RecEmail accepts only "1".
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            DataTable dt = ds.Tables["EmailSyn"];
            if (dt.Rows.Count == 0 || dt.Rows[0]["IsUse"].ToString()=="0")
            {
                return false;
            }
            DataRow dr = dt.Rows[0];
            string smtp = "";
            string serverusername = "";
            string fromMail = "";
            string Pwd = "";
            string toAdd = "";
            string title = "";
            string content = "";

            smtp = dr["smtp"].ToString();
            fromMail = dr["email"].ToString();
            toAdd = dr["ToEmail"].ToString();
            Pwd = dr["pwd"].ToString();
            serverusername = dr["serverusername"].ToString();
            // The subject is a fixed prefix plus the text after the last backslash, so a path
            // ending in "\[3]name" gives a subject ending in "[3]name".
            title = "数据同步：" + name.Substring(name.LastIndexOf("\\") + 1, name.Length - name.LastIndexOf("\\") - 1);
            content = Environment.NewLine;
            content += Environment.NewLine;
            content += dr["Sign"].ToString();
            ArrayList alName = new ArrayList();
            alName.Add("亲爱的用户");
            ArrayList alToEmail = new ArrayList();
            alToEmail.Add(toAdd);
            ArrayList alAttachment = new ArrayList();
            alAttachment.Add(name);
            // The SMTP host and credentials are static settings on SendMail, set before each send.
            SendMail.Smtp = smtp;
            SendMail.Pwd = Pwd;
            SendMail.UserName = serverusername;
            return SendMail.Instance.sendmail(fromMail, "我 " + fromMail, title, alName, alToEmail, content, alAttachment);
        }

        #endregion

        #region 接收附件的过程

        /// <summary>
        /// 邮箱连接
        /// </summary>
        /// <returns></returns>
        private bool EmailConnect(string pwd, string pop, string ServerUserName)
        {
            // A new client is created on every call and kept in a field, because RecEmail reads
            // messages through it after this returns.
            m_myPop3 = new jmail.POP3Class();
            try
            {
                // Port 110 is the standard POP3 port; any exception during connect prints its
                // message and returns false.
                m_myPop3.Connect(ServerUserName, pwd, pop, 110);
                m_myPop3.Logging = true;      
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 从附件邮箱收取附件,保存至临时夹
        /// </summary>
        private bool RecEmail()
        {
            try
            {
                string ServerUserName = ""; //设置用户名
                string Pwd = ""; //设置密码 
                string Pop = ""; //设置Pop服务器

                DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
                DataTable dt = ds.Tables["EmailSyn"];
                // Receiving runs only when the first EmailSyn row has IsUse "1".
                if (dt.Rows.Count == 0 || dt.Rows[0]["IsUse"].ToString() != "1")
                {
                    return false;
                }
                DataRow dr = dt.Rows[0];
                ServerUserName = dr["ServerUserName"].ToString();
                Pwd = dr["Pwd"].ToString();
                Pop = dr["Pop"].ToString();
                // A blank user name or POP server ends the run before any connection is made;
                // scanAttach still runs through the finally block.
                if (ServerUserName == "" || Pop =="")
                {
                    return false;
                }
                string fileName = "";
                string path = "";
                if (EmailConnect(Pwd, Pop, ServerUserName))
                {
                    int count = m_myPop3.Messages.Count;
                    if (count != 1)
                    {
                        for (int i = 1; i < count; i++)
                        {
                            // Only messages carrying exactly one attachment are considered.
                            if (m_myPop3.Messages[i].Attachments.Count != 1)
                            {
                                continue;
                            }
                            fileName = m_myPop3.Messages[i].Attachments[0].Name;
                            // An empty name, or one with any character invalid in a file name such
                            // as a path separator, is skipped, so saved files always land directly
                            // in the receive folder.
                            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                            {
                                continue;
                            }
                            path = Remind.Instance.m_pathSynAttachRec + fileName;
                            // Only attachments with the package extension are saved; an existing
                            // file of the same name is never overwritten.
                            if (fileName.EndsWith(".Cobibi"))
                            {
                                #region 判断合理性后将附件保存到接收文件夹
                                if (!File.Exists(path))
                                {
                                    m_myPop3.Messages[i].Attachments[0].SaveToFile(path);
                                    m_myPop3.DeleteSingleMessage(i);//接收后立刻删除
                                }

                                #endregion
                            }
                        }
                        // Marks every remaining message for deletion, then repeats once after a
                        // short pause if more than one message is still listed.
                        m_myPop3.DeleteMessages();
                        Thread.Sleep(200);
                        if (m_myPop3.Messages.Count > 1)
                            m_myPop3.DeleteMessages();
                    }
                    m_myPop3.Disconnect();//POP3在退出时才真正删除邮件
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // A connection the error left open is closed as well.
                if (m_myPop3 != null)
                    try { m_myPop3.Disconnect(); } catch { }
                return false;
            }
            finally //不管是否能够收到附件都扫描一遍接收文件夹
            {
                // Runs after every path out of the try, including the early false returns, so
                // packages already in the receive folder are still listed.
                scanAttach();
            }
            return true;
        }

        /// <summary>
        /// 每次收取邮件后都扫描接收文件夹
        /// </summary>
        private void scanAttach()
        {
           
            //将文件夹内所有文件读入接收表,取一个搜索到就直接退出
            DirectoryInfo di = new DirectoryInfo(Remind.Instance.m_pathSynAttachRec);
            bool isExist = false;//是否已经存在于接收列表
            #region 先进行一行附件的检索,格式未分割
            // The first pass lists whole packages, those whose base name has no parenthesis, that
            // SynImport does not yet hold, comparing paths trimmed and ignoring case.
            foreach (FileInfo fi in di.GetFiles())
            {
                if (!fi.FullName.EndsWith(".Cobibi"))
                {
                    continue;
                }
                if (Path.GetFileNameWithoutExtension(fi.FullName).Contains("("))
                {
                    continue;
                }
                isExist = false;
                DataTable dtImport = m_dsSynchronization.Tables["SynImport"];
                foreach (DataRow dr in dtImport.Rows)
                {
                    if (dr["FullName"].ToString().Trim().ToLower() == fi.FullName.Trim().ToLower())
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist)
                {
                    continue;
                }
                DataRow newDr = dtImport.NewRow();
                newDr["FileName"] = Path.GetFileNameWithoutExtension(fi.FullName);
                newDr["FullName"] = fi.FullName;
                newDr["RecTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newDr["Size"] = fi.Length / 1024;
                newDr["IsIn"] = 0;
                dtImport.Rows.Add(newDr);
            } 
            #endregion
            #region 整理分割文件
            // The second pass handles split pieces; a piece or merged file already in SynImport is
            // passed over.
            foreach (FileInfo fi in di.GetFiles())
            {
                if (!fi.FullName.EndsWith(".Cobibi"))
                {
                    continue;
                }
                isExist = false;
                DataTable dtImport = m_dsSynchronization.Tables["SynImport"];
                foreach (DataRow dr in dtImport.Rows)
                {
                    if (dr["FullName"].ToString().Trim().ToLower() == fi.FullName.Trim().ToLower())
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist)
                {
                    continue;
                }
                // Only the first piece, whose base name contains ")01", starts a merge.
                if (Path.GetFileNameWithoutExtension(fi.FullName).Contains(")01"))
                {
                    string name = Path.GetFileName(fi.FullName);
                    //找到完整文件数加以比较
                    int lastLeft = name.IndexOf("(");
                    int lastRight = name.IndexOf(")");
                    string length = name.Substring(lastLeft + 1, lastRight - lastLeft - 1);
                    name = name.Substring(0, lastLeft) + ".Cobibi";
                    // The merge waits until the number of files starting with the base name equals
                    // the piece count, so a package whose pieces are still arriving is retried on
                    // a later scan.
                    if (di.GetFiles(name.Replace(".Cobibi", "") + "*").Length.ToString() != length)
                    {
                        continue;
                    }
                    string newPath = Remind.Instance.m_pathSynAttachRec + name;
                    // Merging starts from the first piece and writes the whole package into the
                    // receive folder.
                    SplitMerge.MergeFile(fi.FullName, newPath, null);
                    //合并后删除分割文件
                    FileInfo fiNew = new FileInfo(newPath);
                    DataRow dr = dtImport.NewRow();
                    dr["FileName"] = name.Replace(".Cobibi", "");
                    dr["FullName"] = newPath;
                    dr["RecTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dr["Size"] = fiNew.Length / 1024;
                    dr["IsIn"] = 0;
                    dtImport.Rows.Add(dr);
                    // After the merge every file sharing the base name except the merged package
                    // is deleted, leaving one file for the import.
                    FileInfo[] tempFis = di.GetFiles(name.Replace(".Cobibi", "") + "*");
                    foreach (FileInfo tempFi in tempFis)
                    {
                        if (Path.GetFileName(tempFi.FullName) == name)
                        {
                            continue;
                        }
                        tempFi.Delete();
                    }
                }
            } 
            #endregion

            // Saves only when SynImport gained rows, though SaveSyn writes the whole DataSet.
            if (m_dsSynchronization.Tables["SynImport"].GetChanges() != null)
                SaveSyn();
        }

        /// <summary>
        /// 将文件夹内所有文件导入附件
        /// </summary>
        private void ImportAttach()
        {
            //提取未导入数据
            DataTable dtCopy = m_dsSynchronization.Tables["SynImport"].Copy();
            // Works on a copy so the added order column never reaches the saved tables.
            DataColumn dcOrder = new DataColumn("order",typeof(int));
            dtCopy.Columns.Add(dcOrder);
            foreach (DataRow dr in dtCopy.Rows)
            {
                dr["order"] = SynchronizationCommon.Instance.getIndexFromFullName(dr["FullName"].ToString());
            }
           // When checkImportOrder refuses the set, nothing is imported, saved or cleaned up.
           if (!SynchronizationCommon.Instance.checkImportOrder(dtCopy))
                return;
            // Unimported packages are imported in ascending index order, so lower-numbered
            // packages are applied first.
            DataRow[] drs = dtCopy.Select("IsIn='0'",  "order asc");
            //按顺序导入
           
            foreach (DataRow dr in drs)
            {
                if (!File.Exists(dr["FullName"].ToString()))
                {
                    continue;
                }
                // The order check reads the live DataSet, which each successful import updates, so
                // importing one package can clear the way for the next.
                if (!SynchronizationCommon.Instance.IsImportOrder(m_dsSynchronization, dr["FullName"].ToString()))
                {
                    continue;
                }
                //不管成功或失败都打日志
                ImportAAttach(dr["FullName"].ToString());
            }
            // Saves once more and clears the temporary folder even when no package was imported.
            SaveSyn();
            SynchronizationCommon.Instance.DeleteTempDir();
        }

        /// <summary>
        /// 导入单个附件
        /// </summary>
        /// <param name="attach">附件</param>
        private bool ImportAAttach(string attach)
        {
            StreamWriter swLog = null;
            try
            {
                #region 初始化
                // Unpacks into the same temporary folder that exports use; DeleteTempDir clears it
                // again after a successful import.
                UnZipClass.UnZip(attach, Remind.Instance.m_pathSynTempAttach, "");

                // Imports share one log per day, kept apart from the export log by the " Rec"
                // suffix.
                string file = Remind.Instance.m_pathSynLog + DateTime.Now.ToString("yyyy-MM-dd") + " Rec.txt";
                if (File.Exists(file))
                {
                    swLog = File.AppendText(file);
                }
                else
                {
                    swLog = File.CreateText(file);
                }

                #endregion
                foreach (DataRow dr in m_dtSynSet.Rows)
                {
                    if (dr["Source"].ToString() == "" )
                    {
                        continue;
                    }
                    if (!Directory.Exists(dr["Source"].ToString()))
                    {
                        continue;
                    }
                    if (dr["Use"].ToString() != "1")
                    {
                        continue;
                    }
                    swLog.WriteLine();
                    swLog.WriteLine("--------@@@@@@---------" + dr["Memo"].ToString() + "--------@@@@@@---------");
                    DirectoryInfo difSource = new DirectoryInfo(dr["Source"].ToString());
                    // The package holds one top folder per SynSet row, named by getLastPath of
                    // that row's Aim; rows with no matching folder in this package are skipped.
                    DirectoryInfo difAim = new DirectoryInfo(Remind.Instance.m_pathSynTempAttach + SynchronizationCommon.Instance.getLastPath(dr["Aim"].ToString()));
                    if(!difAim.Exists)continue; //当没有单位目录时跳出，不创建目录
                    
                    m_Exs = dr["Ex"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    //不管成功与否都要打印日志
                    if (!difSource.Exists)
                    {
                        // A missing real folder is created, so the package contents always have a
                        // place to go.
                        difSource.Create();
                    }
                    // Arguments are passed crosswise: the parameter named difSource receives the
                    // unpacked package folder, difAim receives the real folder, and Aim receives
                    // the row's Source path.
                    ImportAAttachDetail(difAim, difSource, attach ,swLog ,dr["Source"].ToString());
                }

                #region 对delete.txt进行清理

                // The package's Delete.txt is applied only after all copies for every row have
                // finished.
                DataTable dt = Remind.Instance.ReadTxtFile(Remind.Instance.m_pathSynTempAttach + "Delete.txt");
                CheckDeleteFile(dt ,swLog);
                swLog.WriteLine("--------******---------同步完毕--------******---------" + DateTime.Now.ToString());
                swLog.WriteLine();
                swLog.Close();
                #endregion
                //后台写人附件成功日志
                DataTable dtReceive = m_dsSynchronization.Tables["SynImport"];
                // The package is marked imported with the current time only if its path is listed
                // in SynImport; an unlisted path still returns true.
                DataRow[] drReceivesUpdate = dtReceive.Select("FullName='" + attach.Replace("'", "''") + "'");
                foreach (DataRow drReceiveTemp in drReceivesUpdate)
                {
                    drReceiveTemp["ImportTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    drReceiveTemp["IsIn"] = 1;
                }
                SaveSyn();
                SynchronizationCommon.Instance.DeleteTempDir();
                return true;
            }
            catch (Exception ex)
            {
                // The day's log is closed on an error too, so later imports can write to it.
                if (swLog != null) swLog.Close();
                Remind.Instance.showMessage(ex.Message, 3);
                return false;
            }
        }

        /// <summary>
        /// 同步详细
        /// </summary>
        /// <param name="difSource"></param>
        /// <param name="difAim"></param>
        /// <param name="attach"></param>
        private void ImportAAttachDetail(DirectoryInfo difSource, DirectoryInfo difAim, string attach , StreamWriter sw , string Aim)
        {
             // The package time comes from its file name: underscores become colons again and the
             // 19 characters after "]" are parsed, so "[3]yyyy-MM-dd HH_mm_ss" yields the time
             // "yyyy-MM-dd HH:mm:ss".
             string newIndex = SynchronizationCommon.Instance.getLastPath(attach).Replace("_", ":"); 
            int newIndexTemp = newIndex.IndexOf("]")+1;
            DateTime aimTime = Convert.ToDateTime(newIndex.Substring(newIndexTemp,19));
            FileInfo[] fis = difSource.GetFiles();
                    for (int i = 0; i < fis.Length; i++)
                    {
                        FileInfo fi = fis[i];
                        // The target is the real file; its SynRec record decides whether it may be
                        // changed.
                        m_difAimName = difAim + "\\" + fi.Name;
                        if (SynchronizationCommon.Instance.modifySynRec(m_difAimName , DateTime.Now, m_dtSynRec))
                        {
                            FileInfo existFi = new FileInfo(m_difAimName);
                            if (existFi.Exists)
                            {
                                DateTime existTime = existFi.LastWriteTime;
                                // The gap is the package time minus the real file's write time;
                                // any gap over 10 seconds passes, so a file written 20 seconds
                                // before the package is overwritten and logged "M.".
                                TimeSpan ts = aimTime.Subtract(existTime);
                                if (ts.TotalMinutes > 1 || ts.TotalSeconds > 10) //这样比较是因为拷来的时间会丢失秒
                                {
                                    fi.CopyTo(m_difAimName, true);
                                    m_Count++;
                                    sw.WriteLine("M." + m_difAimName );
                                }
                                else
                                {
                                    // When the real file is at least one second newer than the
                                    // package, it is kept and handed to doNotModifyFile, which
                                    // returns the updated count; gaps between -1 and 10 seconds
                                    // leave the file untouched and unlogged.
                                    if (ts.TotalSeconds <= -1)  //说明目标更早,不允许覆盖
                                    {
                                        m_Count = SynchronizationCommon.Instance.doNotModifyFile(fi, aimTime, Aim, sw, m_Count, m_difAimName);
                                        sw.WriteLine("err:" + m_difAimName + " 该文件比较新!");
                                    }
                                }
                            }
                            else
                            {
                                // A file the real folder lacks is recorded with the current time,
                                // not the file's own write time, then copied and logged "N.".
                                SynchronizationCommon.Instance.addSynRec(m_difAimName, DateTime.Now, m_dtSynRec);
                                fi.CopyTo(m_difAimName, true);
                                m_Count++;
                                sw.WriteLine("N." + m_difAimName );
                            }
                        }
                        else
                        {
                            // Files whose record refuses changes go to doNotModifyFile and are
                            // logged as not overwritable.
                            m_Count = SynchronizationCommon.Instance.doNotModifyFile(fi, aimTime, Aim, sw, m_Count, m_difAimName);
                            sw.WriteLine("N." + m_difAimName + " 文件不允许覆盖" );
                        }
                    }

             #region 对子目录进行操作
                    // Only the subfolder walk is inside this try; a failure while copying files
                    // above goes straight to ImportAAttach's handler.
                    try
                    {
                        if (difSource.GetDirectories().Length > 0)
                        {
                            DirectoryInfo[] directorys = difSource.GetDirectories();
                            for (int j = 0; j < directorys.Length; j++)
                            {
                                DirectoryInfo dirTemp = directorys[j];
                                //如果忽略此目录则循环下一个目录
                                string name = SynchronizationCommon.Instance.getLastPath(dirTemp.FullName);
                                bool isContinue = false;
                                // Excluded names use the m_Exs set by ImportAAttach for the
                                // current row, matched case-insensitively on the last path
                                // segment.
                                for (int i = 0; i < m_Exs.Length; i++)
                                {
                                    if (m_Exs[i].ToLower() == name.ToLower())
                                    {
                                        isContinue = true;
                                        break;
                                    }
                                }
                                if (isContinue) continue;
                                DirectoryInfo difTemp = new DirectoryInfo(difAim.FullName + "\\" + name);
                                if (!difTemp.Exists)
                                {
                                    difTemp.Create();
                                }
                                if (!difTemp.Exists) sw.WriteLine("D." + difTemp.FullName);
                                ImportAAttachDetail(dirTemp, difTemp, attach, sw,Aim);              //递归
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged and handed on, so the attachment is not marked imported.
                        sw.WriteLine("err:" + difSource.FullName + " " + ex.Message);
                        throw;
                    } 
                    #endregion


        }
        #endregion

        #region 同步扫描

        /// <summary>
        /// 同步扫描
        /// </summary>
        private void doSynScan()
        {
            //若资源列为空,则先同步资源列,再附件
            if (m_dtSynSet.Rows.Count == 0)
            {
                // With no SynSet rows, nothing is scanned or saved.
                return;
            }
            foreach (DataRow dr in m_dtSynSet.Rows)
            {
                if (dr["Source"].ToString() == "" || !Directory.Exists(dr["Source"].ToString()) || dr["Use"].ToString() != "1")
                {
                    continue;
                }
                #region 拷贝源文件
                DirectoryInfo difSource = new DirectoryInfo(dr["Source"].ToString());
                // Set before the walk because scanCopyDirectory reads the field at every depth.
                m_Exs = dr["Ex"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                scanCopyDirectory(difSource);

                #endregion
            }
            // Persists the SynRec rows added by the walk.
            SaveSyn();
        }

        /// <summary>
        /// 扫描源目录,将未记录的文件加入同步记录
        /// </summary>
        /// <param name="difSource"></param>
        private void scanCopyDirectory(DirectoryInfo difSource)
        {
            try
            {
                // Unlike CopyDirectory, this walk copies nothing, does not skip hidden files or
                // Thumbs.db, and leaves existing records untouched; it only adds records for
                // unknown files, with their current write times.
                FileInfo[] fis = difSource.GetFiles();
                for (int i = 0; i < fis.Length; i++)
                {
                    FileInfo fi = fis[i];
                    string FileFullName = fi.FullName;
                    DateTime LastWriteTime = fi.LastWriteTime;

                    DataRow[] synRecs = m_dtSynRec.Select("FullName='" + FileFullName.Replace("'", "''") + "'");
                    if (synRecs.Length == 0)
                    {
                        SynchronizationCommon.Instance.addSynRec(FileFullName, LastWriteTime, m_dtSynRec);
                        // m_Count is not changed during a scan, so every report carries the same
                        // value.
                        backgroundWorker1.ReportProgress(m_Count);
                    }
                }
                #region 对子目录进行操作
                if (difSource.GetDirectories().Length > 0)
                {
                    DirectoryInfo[] directorys = difSource.GetDirectories();
                    for (int j = 0; j < directorys.Length; j++)
                    {
                        DirectoryInfo dirTemp = directorys[j];
                        //如果忽略此目录则循环下一个目录
                        string name = SynchronizationCommon.Instance.getLastPath(dirTemp.FullName);
                        bool isContinue = false;
                        for (int i = 0; i < m_Exs.Length; i++)
                        {
                            if (m_Exs[i].ToLower() == name.ToLower())
                            {
                                isContinue = true;
                                break;
                            }
                        }
                        if (isContinue) continue;

                        scanCopyDirectory(dirTemp);                      //递归
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An error shows a message and abandons this folder and its subfolders; the caller
                // continues with its next sibling.
                Remind.Instance.showMessage(ex.Message, 3);
            }
        }

        #endregion

        #region 同步清理

        /// <summary>
        /// 定时清理同步文件以备份
        /// </summary>
        public void cleanSyn()
        {
            try
            {
                // Records older than 30 days are cleaned.
                int cleanPeriod = 30;//写死为清理一个月前的
                bool isDel = false;
                //清理导出与接收
                ArrayList al = new ArrayList();

                DataTable dtExport = m_dsSynchronization.Tables["SynExport"];
                DataTable dtImport = m_dsSynchronization.Tables["SynImport"];
                
                #region 清理导出文件
                int i = 0;
                // The export row whose index from getIndexFromFullName equals getLastIndex minus
                // one is always kept.
                int count = SynchronizationCommon.Instance.getLastIndex(m_dsSynchronization, FrontFlag.SynExport.ToString())-1;
                while (i < dtExport.Rows.Count)
                {
                    if (dtExport.Rows[i].RowState == DataRowState.Deleted)
                    {
                        i++;
                        continue;
                    }
                    // Rows whose FileName contains "[0]" are never cleaned, and neither are rows
                    // without an export time.
                    if (dtExport.Rows[i]["FileName"].ToString().Contains("[0]"))
                    {
                        //不能删除父节点数据
                        i++;
                        continue;
                    }
                    if (dtExport.Rows[i]["ExportTime"].ToString().Trim() == "")
                    {
                        i++;
                        continue;
                    }
                    if (count == SynchronizationCommon.Instance.getIndexFromFullName(dtExport.Rows[i]["FullName"].ToString()))
                    {
                        i++;
                        continue;
                    }
                    TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime(dtExport.Rows[i]["ExportTime"].ToString()));
                    // An old package that was never sent aborts the whole clean: RejectChanges
                    // undoes the deletions already marked in this run, along with any other
                    // unsaved edit.
                    if ((ts.TotalDays >= cleanPeriod))
                    {
                        if (dtExport.Rows[i]["IsSend"].ToString() == "0")
                        {
                            Remind.Instance.showMessage(dtExport.Rows[i]["FileName"].ToString()+" 没有发送，无法清理！" ,5);
                            m_dsSynchronization.RejectChanges();
                            return;
                        }
                        else
                        {
                            al.Add(dtExport.Rows[i]["FullName"].ToString());
                            // The index is not advanced here; deleting leaves a loaded row marked
                            // Deleted, which the next pass steps over, or removes an Added row
                            // from the collection.
                            dtExport.Rows[i].Delete();
                            isDel = true;
                        }
                    }
                    else
                    {
                        i++;
                    } 
                }

                #endregion

                #region 清理接收文件
                i = 0;
                 // The import side uses the same rules, except that rows without an import time,
                 // meaning not yet imported, are kept and no sent check applies.
                 count = SynchronizationCommon.Instance.getLastIndex(m_dsSynchronization, "SynImport")-1;
                while (i < dtImport.Rows.Count)
                {
                    if (dtImport.Rows[i].RowState == DataRowState.Deleted)
                    {
                        i++;
                        continue;
                    }
                    if (dtImport.Rows[i]["FileName"].ToString().Contains("[0]"))
                    {
                        //不能删除父节点数据
                        i++;
                        continue;
                    }
                    if (dtImport.Rows[i]["ImportTime"].ToString().Trim() == "")
                    {
                        i++;
                        continue;
                    }
                    if (count == SynchronizationCommon.Instance.getIndexFromFullName(dtImport.Rows[i]["FullName"].ToString()))
                    {
                        i++;
                        continue;
                    }
                    TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime(dtImport.Rows[i]["ImportTime"].ToString()));
                    if ((ts.TotalDays >= cleanPeriod))
                    {
                        al.Add(dtImport.Rows[i]["FullName"].ToString());
                        dtImport.Rows[i].Delete();
                        isDel = true;
                    }
                    else
                    {
                        i++;
                    }
                }
                #endregion
                // When no record qualified, a message is shown and nothing is saved or deleted.
                if (!isDel)
                {
                    Remind.Instance.showMessage("没有需要清理的记录！", 1);
                    return;
                }
               // Records are saved before the files are deleted, so a failing File.Delete reaches
               // the catch after the removals are already written and RejectChanges has nothing to
               // undo.
               SaveSyn();
               for (int j = 0; j < al.Count; j++)
                {
                    File.Delete(al[j].ToString());
                }
         
                if (onDelgCleanSyn != null) onDelgCleanSyn();
                Remind.Instance.showMessage("清理成功！", 1);
            }
            catch (Exception e)
            {
                m_dsSynchronization.RejectChanges();
                Remind.Instance.showMessage(e.Message, 5);
            }
        }

        #endregion

        #region 正常顺序同步

        /// <summary>
        /// 判断某附件是否可以有序同步
        /// </summary>
        /// <param name="FullName"></param>
        /// <returns></returns>
        public bool isOrder(string FullName)
        {
            // Reads the index between the leading "[" and the first "]" of the file name, so
            // "[5]stamp" gives 5.
            string name = Path.GetFileName(FullName);
            int i;
            int lastIndexOrder;
            i = name.IndexOf("]");
           
            lastIndexOrder = Convert.ToInt32(name.Substring(1, i - 1));
            // Returns false when no SynImport FileName contains the previous index followed by
            // "]", meaning the earlier package has not been received.
            if (m_dsSynchronization.Tables["SynImport"].Select("FileName like '%" + (lastIndexOrder - 1) + "]%'").Length == 0)
                return false;
            lastIndexOrder--;
            // The package right after index 0 is always in order.
            if (lastIndexOrder == 0)
            {
                return true;
            }
            // Otherwise the package must wait while a not-yet-imported SynImport row still carries
            // the previous index; for "[5]stamp" that means a pending "[4]" row.
            DataRow[] drs = m_dsSynchronization.Tables["SynImport"].Select("IsIn='0'");
            foreach (DataRow dr in drs)
            {
                name = Path.GetFileName(dr["FullName"].ToString());
                i = name.IndexOf("]");
                
                i = Convert.ToInt32(name.Substring(1, i - 1));
                if (lastIndexOrder == i)
                {
                    return false;
                }
            }
            
      return true;
        }
        #endregion
       
        /// <summary>
        /// 读取未发送的附件
        /// </summary>
        /// <returns></returns>
        public ArrayList getNotSendFile()
        {
           // A copy gets the order column so sorting never changes the saved table; only unsent
           // rows receive an order value.
           DataTable dt = m_dsSynchronization.Tables["SynExport"].Copy();
            DataColumn dcOrder = new DataColumn("order", typeof(int));
            dt.Columns.Add(dcOrder);
            foreach (DataRow dr in dt.Select("IsSend='0'"))
            {
                dr["order"] = SynchronizationCommon.Instance.getIndexFromFullName(dr["FullName"].ToString());
            }
            ArrayList al = new ArrayList();
            // Returns the paths of unsent packages in ascending index order, the order SynSend
            // mails them in when passed this list.
            DataRow[] drs = dt.Select("IsSend='0'", "order asc");
            foreach (DataRow dr in drs)
            {
                al.Add(dr["FullName"].ToString());
            }
            return al;
        }
    }
}
