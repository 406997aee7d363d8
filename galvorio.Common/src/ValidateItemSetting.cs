/*
 * Holds one field's validation rule as read from XML; the length and value bounds start at -1,
 * meaning the rule leaves them unset.
 */
namespace galvorio.Configuration
{
    /// <summary>
    /// 一个字段的规则;-1表示没有设置
    /// </summary>
    public class ValidateItemSetting
    {
        public string id;
        public string text;
        public string nullable;
        public string format;
        public int minLen = -1;
        public int maxLen = -1;
        public decimal minValue = -1;
        public decimal maxValue = -1;
    }
}
