/*
 * Groups the per-field rules and the expression rules of the one screen named by fullName.
 */
namespace galvorio.Configuration
{
    /// <summary>
    /// 一个界面(fullName)的字段规则与表达式规则
    /// </summary>
    public class ValidateSetting
    {
        public string fullName;
        public ValidateItemSetting[] validateSettings;
        public ExpressionItemSetting[] expressionSettings;
    }
}
