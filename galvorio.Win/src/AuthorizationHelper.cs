using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace galvorio.Win
{
	/// <summary>
	/// 权限控制辅助类
	/// </summary>
	public class AuthorizationHelper
	{
		/// <summary>
		/// 功能ID列表
		/// </summary>
		private ArrayList m_FuncList = new ArrayList();

		/// <summary>
		/// 操作ID列表
		/// </summary>
		private ArrayList m_OperateList = new ArrayList();

		/// <summary>
		/// 系统菜单
		/// </summary>
		private DataSet m_FuncDataSet = new DataSet();

		/// <summary>
		/// 实例的引用
		/// </summary>
		private static AuthorizationHelper m_Instance = null;

		#region 构造函数
		private AuthorizationHelper()
		{
			
		}
		#endregion

		#region 公共属性
		/// <summary>
		/// 返回唯一实例
		/// </summary>
		public static AuthorizationHelper Instance
		{
			// Locking keeps concurrent first calls from creating two instances.
			get
			{
				// 线程锁定
				lock (typeof(AuthorizationHelper))
				{
					// 创建唯一实例
					if(null == m_Instance)
						m_Instance = new AuthorizationHelper();

					// 返回实例引用
					return m_Instance;
				}
			}
		}

		/// <summary>
		/// 菜单节点数据集
		/// </summary>
		public DataSet FuncDataSet
		{
			get{ return m_FuncDataSet; }
			set
			{
				// A null assignment is ignored and the earlier data stays.
				if(null != value)
				{
					// 可用功能菜单
					m_FuncDataSet.Clear();
					// Clear keeps the held tables and drops their rows, then Merge copies in the
					// given rows.
					m_FuncDataSet.Merge(value);
					m_FuncDataSet.AcceptChanges();

					// 有效功能列表
					int i = 0;
					// Ids are trimmed here, so FuncEnabled and OperateEnabled match only an exact,
					// unpadded id. The lists are emptied first, so only the given ids stay.
					m_FuncList.Clear();
					m_OperateList.Clear();
					for(i = 0; i < m_FuncDataSet.Tables["SYS_Func"].Rows.Count; i ++)
					{
						// 功能列表
						m_FuncList.Add(m_FuncDataSet.Tables["SYS_Func"].Rows[i]["FuncId"].ToString().Trim());
					}

					// 有效操作列表
					for(i = 0; i < m_FuncDataSet.Tables["SYS_Operate"].Rows.Count; i ++)
					{
						// 操作列表
						m_OperateList.Add(m_FuncDataSet.Tables["SYS_Operate"].Rows[i]["OperateId"].ToString().Trim());
					}
				}
			}
		}
        #endregion

        #region 接口
        /// <summary>
        /// 获得系统DataRow
        /// </summary>
        /// <param name="SystemId"></param>
        /// <returns></returns>
        public DataRow GetSystemData(string SystemId)
        {
            if (SystemId == "") return null;

            // Quotes are doubled so an id containing an apostrophe stays inside the filter
            // literal, e.g. O'Brien becomes 'O''Brien'. A null id concatenates as nothing, giving
            // SystemId=''.
            DataRow[] rs = m_FuncDataSet.Tables["SYS_System"].Select("SystemId='" + (SystemId == null ? null : SystemId.Replace("'", "''")) + "'");

            // When several rows share the id, only the first is returned.
            return (rs != null && rs.Length > 0) ? rs[0] : null;
        }

        /// <summary>
        /// 获得一个数据row
        /// </summary>
        /// <param name="FuncId"></param>
        /// <returns></returns>
        public DataRow GetFuncData(string FuncId)
        {
            if (FuncId == "") return null;

            DataRow[] rs = m_FuncDataSet.Tables["SYS_Func"].Select("FuncId='" + (FuncId == null ? null : FuncId.Replace("'", "''")) + "'");

            return (rs != null && rs.Length > 0) ? rs[0] : null;
        }

        /// <summary>
        /// 控制操作按键的可见性
        /// </summary>
        /// <param name="toolStrip">控制类</param>
        public void CheckToolStrip(ToolStrip toolStrip)
		{
			// 非有效参数
			if(null == toolStrip || toolStrip.Items.Count == 0)
				return;

			// 控制操作
			foreach(ToolStripItem toolStripItem in toolStrip.Items)
			{
				// 隐藏控件
				if(null == toolStripItem.Tag)
					continue;
				else
					toolStripItem.Visible = m_OperateList.Contains(toolStripItem.Tag.ToString());
			}
		}

		/// <summary>
		/// 检查功能权限有效性
		/// </summary>
		/// <param name="funcId"></param>
		/// <returns></returns>
		public bool FuncEnabled(string funcId)
		{
			return m_FuncList.Contains(funcId);
		}

		/// <summary>
		/// 检查操作权限的有效性
		/// </summary>
		/// <param name="operateId"></param>
		/// <returns></returns>
		public bool OperateEnabled(string operateId)
		{
			return m_OperateList.Contains(operateId);
		}
		#endregion
	}
}
