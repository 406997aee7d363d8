/*
 * Root object of a validation config file; the array starts empty rather than null.
 */
namespace galvorio.Configuration
{
    /// <summary>
    /// *.Validate.config的根:各界面的校验规则
    /// </summary>
    public class ValidateSettings
    {
        public ValidateSetting[] validateSettings = new ValidateSetting[0];
    }
}
