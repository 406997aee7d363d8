/*
 * Holds shared constants for report and template handling: two enums with fixed integer values,
 * each member tagged with a Description attribute carrying Chinese display text, plus a print row
 * limit, a tip threshold, and string keys for print-limit tips.
 */
using System.ComponentModel;

namespace galvorio.Common
{
    /// <summary>
    /// 报表及模板管理相关的常量配置项
    /// </summary>
    public class ReportTemplateConst
    {
        /// <summary>
        /// 执行时机
        /// </summary>
        public enum ExecType
        {
            /// <summary>
            /// Being 0, RealTime is what an unassigned ExecType field or default(ExecType) holds.
            /// </summary>
            [Description("即时")]
            RealTime = 0,
            /// <summary>
            /// Explicit numbers keep each member's integer value fixed even if members are
            /// reordered.
            /// </summary>
            [Description("异步")]
            Asynchronous = 1,
            [Description("定时")]
            Plan = 2
        }

        /// <summary>
        /// 报表类型
        /// </summary>
        public enum ReportType
        { 
            /// <summary>
            /// Being 0, Table is the default value of ReportType.
            /// </summary>
            [Description("列表")]
            Table = 0,
            [Description("不规则")]
            Voluntariness = 1,
            [Description("图表")]
            Graph = 2,
            [Description("可输入")]
            Inputable = 3,
            [Description("分组循环")]
            Group = 4
        }

        /// <summary>
        /// 系统配置值
        /// </summary>
        public static readonly int PRINTMAXCOUNT = 60000;
        /// <summary>
        /// 越限提示值
        /// </summary>
        public static readonly int PRINTMAXCOUNT_TIP = 100;

        /// <summary>
        /// 越限提示(参数)
        /// </summary>
        public static readonly string CS_PRINT_DATACHANGED_TIP = "CS_Print_DataChanged";
        /// <summary>
        /// 越限提示(没有打印任何数据)
        /// </summary>
        public static readonly string CS_PRINT_NOTHING_TIP = "CS_Print_Nothing";
        /// <summary>
        /// 越限提示(数据较多部分打印)
        /// </summary>
        public static readonly string CS_PRINT_MOREDATA_TIP = "CS_Print_MoreData";
        /// <summary>
        /// 越限提示(顶数据越限)
        /// </summary>
        public static readonly string CS_PRINT_OUTMAXCOUNT = "CS_Print_OutMaxCount";
    }
}
