namespace galvorio.Common
{
    /// <summary>
    /// 要实现唯一性检查的验证方法名
    /// </summary>
    public class CUniqueValidateType
    {
        /// <summary>
        /// 一个参数
        /// </summary>
        public const string ForOne = "UniqueValidateForOne";
        /// <summary>
        /// 两个参数
        /// </summary>
        public const string ForTwo = "UniqueValidateForTwo";
        /// <summary>
        /// 三个参数
        /// </summary>
        public const string ForThree = "UniqueValidateForThree";
        /// <summary>
        /// 四个参数
        /// </summary>
        public const string ForFour = "UniqueValidateForFour";
        /// <summary>
        /// 五个参数
        /// </summary>
        public const string ForFive = "UniqueValidateForFive";
    }
}
