namespace galvorio.Common
{
    /// <summary>
    /// 聚合函数名类，它包含一组用于存储SQL语句中聚合函数名的公共方法
    /// </summary>
    public class CSqlCalculate
    {
        /// <summary>
        /// 统计
        /// </summary>
        public const string Sum = "sum";
    }

    /// <summary>
    /// 操作符类，它包含一组用于存储SQL语句中操作符的公共方法
    /// </summary>
    public class CSqlOperator
    {
        /// <summary>
        /// 等于(=)
        /// </summary>
        public const string Equal = "=";

        /// <summary>
        /// 大于(&gt;)
        /// </summary>
        public const string GreaterThan = ">";

        /// <summary>
        /// 小于(&lt;)
        /// </summary>
        public const string LessThan = "<";

        /// <summary>
        /// in()
        /// </summary>
        public const string In = "in";

        /// <summary>
        /// 为空(is)
        /// </summary>
        public const string Is = "is";

        /// <summary>
        /// 模糊匹配(like)
        /// </summary>
        public const string Like = "like";

        /// <summary>
        /// 左侧通配(llike)
        /// </summary>
        public const string Llike = "Llike";

        /// <summary>
        /// 右侧通配(Rlike)
        /// </summary>
        public const string Rlike = "Rlike";

        /// <summary>
        /// 不等于(&lt;&gt;)
        /// </summary>
        public const string NotEqual = "<>";

        /// <summary>
        /// 不大于(&lt;=)
        /// </summary>
        public const string NotGreaterThan = "<=";

        /// <summary>
        /// 不小于(&gt;=)
        /// </summary>
        public const string NotLessThan = ">=";

        /// <summary>
        /// 不为空(is not)
        /// </summary>
        public const string IsNot = "is not";

        /// <summary>
        /// 为空(is null)
        /// </summary>
        public const string IsNull = "is null";

        /// <summary>
        /// 非空(is not null)
        /// </summary>
        public const string IsNotNull = "is not null";
    }

    /// <summary>
    /// 排序方式类，它包含一组用于存储SQL语句中order by排序方式的公共方法
    /// </summary>
    public class CSqlSort
    {
        /// <summary>
        /// 升序(asc)
        /// </summary>
        public const string Asc = "asc";

        /// <summary>
        /// 降序(desc)
        /// </summary>
        public const string Desc = "desc";
    }
}
