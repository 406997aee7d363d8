namespace galvorio.Configuration
{
    /// <summary>
    /// 两个字段比较的规则,如 "Order.StartDate &lt;= Order.EndDate"
    /// </summary>
    public class ExpressionItemSetting
    {
        public string value;
        public string field1;
        public string field2;
    }
}
