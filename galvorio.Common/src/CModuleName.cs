namespace galvorio.Common
{
    /// <summary>
    /// 系统模块命名类,用于指定异常所属的模块
    /// </summary>
    /// <remarks>系统模块命名分为4个：框架(Framework),船员人事(HRMS),外派船员管理(VMIS),航运信息系统(VSES)</remarks>
    public class CModuleName
    {
        /// <summary>
        /// These values are const, so the C# compiler copies them into every assembly that
        /// references them. After changing a value, rebuild those assemblies too, or they will keep
        /// reporting the old name. COMMON and MUSIC carry no Framework prefix, unlike the other two
        /// names.
        /// </summary>
        public class Framework
        {
            /// <summary>
            /// 公共类
            /// </summary>
            public const string COMMON = "Common";
            /// <summary>
            /// 系统管理类
            /// </summary>
            public const string SYSTEMMANAGEMENT = "Framework.SystemManagement";
            /// <summary>
            /// 基础数据
            /// </summary>
            public const string BASEDATA = "Framework.BaseData";
            /// <summary>
            /// 音乐
            /// </summary>
            public const string MUSIC = "Music";
        }

        /// <summary>
        /// Every name here starts with the HRMS prefix, so errors from the crew personnel module
        /// can be grouped by that prefix. Being const, a changed value only reaches callers once
        /// they are rebuilt.
        /// </summary>
        public class HRMS
        {
            /// <summary>
            /// 公共类
            /// </summary>
            public const string COMMON = "HRMS.Common";
            /// <summary>
            /// 基础数据
            /// </summary>
            public const string BASEDATA = "HRMS.BaseData";
            /// <summary>
            /// 日常管理 
            /// </summary>
            public const string DAILYMANAGEMENT = "HRMS.DailyManagement";
            /// <summary>
            /// 船员信息管理
            /// </summary>
            public const string EMPLOYEEINFO = "HRMS.EmployeeInfo";
            /// <summary>
            /// 海员业绩考核
            /// </summary>
            public const string PERFORMANCE = "HRMS.Performance";
            /// <summary>
            /// 公共信息管理
            /// </summary>
            public const string PUBLICINFO = "HRMS.PublicInfo";
            /// <summary>
            /// 工资管理 
            /// </summary>
            public const string SALARY = "HRMS.Salary";
            /// <summary>
            /// 报表管理
            /// </summary>
            public const string REPORT = "HRMS.Report";
            /// <summary>
            /// 船员人事档案管理
            /// </summary>
            public const string ARCHIVES = "HRMS.Archives";
        }

        /// <summary>
        /// Only BASEDATA here is a const; the rest are static readonly, so they are read at run
        /// time and cannot be used where a compile-time constant is required, such as switch case
        /// labels or attribute arguments. Changing one of them takes effect without rebuilding the
        /// assemblies that use it. REMIND reports under the Framework.Shared name rather than a
        /// VMIS-prefixed one, so reminders from every module share one module name.
        /// </summary>
        public class VMIS
        {
            /// <summary>
            /// 基础数据
            /// </summary>
            public const string BASEDATA = "VMIS.BaseData";
            /// <summary>
            /// 船舶证书管理
            /// </summary>
            public static readonly string CERTIFICATE = "VMIS.Certificate";
            /// <summary>
            /// 出厂合格证管理
            /// </summary>
            public static readonly string COMPONENT = "VMIS.Component";
            /// <summary>
            /// 船舶修理管理
            /// </summary>
            public static readonly string REPAIR = "VMIS.Repair";
            /// <summary>
            /// 物料管理
            /// </summary>
            public static readonly string SPAREPARTS = "VMIS.SpareParts";
            /// <summary>
            /// 物料需求计划管理
            /// </summary>
            public static readonly string MATREQUIREPLAN = "VMIS.MatRequirePlan";
            /// <summary>
            /// 船员管理
            /// </summary>
            public static readonly string CREWMANAGE = "VMIS.CrewManage";
            /// <summary>
            /// 船厂管理
            /// </summary>
            public static readonly string FACTORIES = "VMIS.Factories";
            /// <summary>
            /// 运费
            /// </summary>
            public static readonly string FREIGHT = "VMIS.Freight";
            /// <summary>
            /// 油料管理
            /// </summary>
            public static readonly string OILMANAGE = "VMIS.OilManage";
            /// <summary>
            /// 保函管理
            /// </summary>
            public static readonly string GUARANTEE = "VMIS.Guarantee";
            /// <summary>
            /// 评估管理
            /// </summary>
            public static readonly string EVALUATE = "VMIS.Evaluate";

            /// <summary>
            /// 所有的提醒
            /// </summary>
            public static readonly string REMIND = "Framework.Shared";
        }

        /// <summary>
        /// Every name here starts with the VSES prefix. As const values, they are fixed into
        /// callers when those callers are compiled.
        /// </summary>
        public class VSES
        {
            /// <summary>
            /// 公共类
            /// </summary>
            public const string COMMON = "VSES.Common";
            /// <summary>
            /// 基础数据
            /// </summary>
            public const string BASEDATA = "VSES.BaseData";
            /// <summary>
            /// 调度管理
            /// </summary>
            public const string DISPATCHMANAGEMENT = "VSES.DispatchManagement";
            /// <summary>
            /// 安全控制
            /// </summary>
            public const string SAFECONTROL = "VSES.SafeControl";
            /// <summary>
            /// 船舶消息
            /// </summary>
            public const string SHIPPINGMESSAGE = "VSES.ShippingMessage";
            /// <summary>
            /// 航海信息
            /// </summary>
            public const string NAVIGATIONALINFORMATION = "VSES.NavigationalInformation";
            /// <summary>
            /// 报表管理模块
            /// </summary>
            public const string REPORT ="VSES.Report";
        }
    }
}
