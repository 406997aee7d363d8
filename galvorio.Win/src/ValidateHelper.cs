/*
 * Validates form input against rules read from *.Validate.config files under Config\Validate. The
 * rules are keyed first by a UI name, then by a control name or a "Table.Column" id. One
 * DoValidate overload checks a single control by reading its Name, Text and Value properties
 * through reflection. The other checks the added and modified rows of a DataSet. It first runs
 * cross-field comparison expressions, then per-column required, length, range and regex rules. A
 * failure shows one error prompt through CMessageBox and returns false at once, so only the first
 * problem is reported. Rule sets are loaded from disk on first use per UI name and cached in two
 * dictionaries on the singleton.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using galvorio.Configuration;
using System.IO;
using galvorio.Common;
using System.Data;

namespace galvorio.Win
{
	public class ValidateHelper
	{
		private static ValidateHelper m_Instance;
        /// <summary>
        /// Maps UI name to a map from control or "Table.Column" id to its rule, and is filled only
        /// by getValidateSetting.
        /// </summary>
        private Dictionary<string,Dictionary<string,ValidateItemSetting> > validateSettings=
            new Dictionary<string,Dictionary<string,ValidateItemSetting> >();
        /// <summary>
        /// Maps UI name to its comparison expressions; the stored array can be null when a matching
        /// config entry defines none.
        /// </summary>
        private Dictionary<string, ExpressionItemSetting[]> expressionSettings =
            new Dictionary<string, ExpressionItemSetting[]>();

        private ValidateHelper()
        {
        }

        public static ValidateHelper Instance
        {
            get {
                // The lock is taken on every access, not just on first creation.
                lock (typeof(ValidateHelper)) {
                    if (m_Instance == null)
                        m_Instance = new ValidateHelper();
                }
                return m_Instance; 
            }
        }

        /// <summary>
        /// Control checks run in a fixed order: value range, then length, then regex format. A
        /// control with no configured rule passes. The Name property is found by reflection,
        /// including non-public properties.
        /// </summary>
        public bool DoValidate(string uiName, Object controller)
        {
            if (string.IsNullOrEmpty(uiName) || controller == null)
                throw new ArgumentNullException("Ui name or controler can not be null!Validate failed!");

            
            PropertyInfo pname = controller.GetType().GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (pname == null)
                throw new ArgumentNullException("Controler name property can not be null!Validate failed!");

            string controllerName = (pname.GetValue(controller, null)) as string;

            ValidateItemSetting itemSetting = getValidateSetting(uiName, controllerName);
            if (itemSetting == null)
                return true;

            // Range and length rules apply only to a bound that is zero or greater, so a negative
            // bound such as -1 leaves that side open.
            if (!validateValueScope(controller, itemSetting))
            {
                CMessageBox.ShowError(CMessageName.PromptNumValueScope,itemSetting.text,itemSetting.minValue.ToString(),
                    itemSetting.maxValue.ToString());
                return false;
            }
            if (!validateLength(controller, itemSetting))
            {
                CMessageBox.ShowError(CMessageName.PromptStrLengthScope, itemSetting.text, itemSetting.minLen.ToString(),
                    itemSetting.maxLen.ToString());
                return false;
            }
            if (!validateFormat(controller, itemSetting))
            {
                CMessageBox.ShowError(CMessageName.PromptFormat,itemSetting.text,itemSetting.format);
                return false;
            }

            return true;
        }

        public bool DoValidate(string uiName, DataSet ds)
        {
            // A missing UI name or an empty DataSet passes without any check.
            if (string.IsNullOrEmpty(uiName)||ds==null||ds.Tables.Count==0)
                return true;

            //表达式验证
            if (!DoValidateByExpression(uiName, ds))
                return false;

            // Loops go table, then column, then row, so the reported error is for the first
            // failing column rather than the first failing row.
            foreach (DataTable dt in ds.Tables)
            {
                if (dt.Rows.Count == 0)
                {
                    continue;
                }

                foreach (DataColumn column in dt.Columns)
                {
                    //判断字段有效性 是否必须输入、长度、值范围、格式
                    string controlerId = dt.TableName + "." + column.ColumnName;

                    ValidateItemSetting itemSetting = getValidateSetting(uiName, controlerId);
                    if (itemSetting == null)
                    {
                        continue;
                    }

                    foreach (DataRow row in dt.Rows)
                    {

                        // Only Added and Modified rows are checked; untouched rows are assumed to
                        // be valid already.
                        if ((row.RowState == DataRowState.Deleted)
                            || (row.RowState == DataRowState.Detached)
                            || (row.RowState == DataRowState.Unchanged))
                        {
                            continue;
                        }

                        Object ov = row[column.ColumnName];

                        //如果不能为空的字段，检查值是否为空
                        if ((ov == null || ov.ToString().Trim() == "") && itemSetting.nullable == "0")
                        {
                            CMessageBox.ShowError(CMessageName.PromptNoAllowNull, itemSetting.text);
                            return false;
                        }

                        //检验最大最小值
                        // With both bounds at -1 there is no length rule, and the row goes on
                        // to the format check. The numeric blocks skip the same way.
                        if (column.DataType.Name == typeof(string).Name && ov.ToString().Trim() != ""
                            && !(itemSetting.maxLen == -1 && itemSetting.minLen == -1))
                        {
                            // Each length bound of -1 disables only its own side. Example: minLen
                            // 2 and maxLen -1 reject "a", and the prompt shows 2 as the minimum
                            // and the column's MaxLength as the maximum.
                            if ((itemSetting.maxLen >= 0 && ov.ToString().Length > itemSetting.maxLen) 
                                || (itemSetting.minLen >= 0 && ov.ToString().Length < itemSetting.minLen))
                            {
                                CMessageBox.ShowError(CMessageName.PromptStrLengthScope, itemSetting.text, 
                                    itemSetting.minLen == -1 ? "0" : itemSetting.minLen.ToString(),
                                    itemSetting.maxLen == -1 ? column.MaxLength.ToString() : itemSetting.maxLen.ToString());
                                return false;
                            }
                        }

                        // Any type name containing "Int" takes this path, and the value is widened
                        // to Int64. Unlike the control overload, only -1 means "no bound" here.
                        // Example: min 1 and max -1 reject 0 with the minimum-value prompt.
                        if (column.DataType.Name.IndexOf("Int") >= 0 && ov.ToString().Trim() != ""
                            && !(itemSetting.maxValue == -1 && itemSetting.minValue == -1))
                        {
                            long value = Convert.ToInt64(ov);
                            if ((itemSetting.maxValue != -1 && value > itemSetting.maxValue)||
                                (itemSetting.minValue != -1 && value < itemSetting.minValue))
                            {
                                // The prompt names just the bound that is configured, or the whole
                                // range when both are set.
                                if (itemSetting.maxValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMinValue, itemSetting.text, itemSetting.minValue.ToString());
                                }
                                else if (itemSetting.minValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMaxValue, itemSetting.text, itemSetting.maxValue.ToString());
                                }
                                else
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumValueScope, itemSetting.text, itemSetting.minValue.ToString(),
                                        itemSetting.maxValue.ToString());
                                }
                                return false;
                            }
                        }

                        if (column.DataType .Name== typeof(decimal) .Name&& ov.ToString().Trim() != ""
                            && !(itemSetting.maxValue == -1 && itemSetting.minValue == -1))
                        {
                            // The cast is direct because the column type was just checked to be
                            // decimal.
                            decimal value = (decimal)ov;
                            if ((itemSetting.maxValue != -1 && value > itemSetting.maxValue) ||
                                (itemSetting.minValue != -1 && value < itemSetting.minValue))
                            {
                                 if (itemSetting.maxValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMinValue, itemSetting.text, itemSetting.minValue.ToString());
                                }
                                else if (itemSetting.minValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMaxValue, itemSetting.text, itemSetting.maxValue.ToString());
                                }
                                else
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumValueScope, itemSetting.text, itemSetting.minValue.ToString(),
                                        itemSetting.maxValue.ToString());
                                 }
                                return false;
                            }
                        }

                        if (column.DataType.Name==typeof(Double).Name && ov.ToString().Trim() != ""
                            && !(itemSetting.maxValue == -1 && itemSetting.minValue == -1))
                        {
                            // The bounds are converted to double before they are compared with the
                            // cell value.
                            Double value = (Double)ov;
                            if ((itemSetting.maxValue != -1 && value > Convert.ToDouble(itemSetting.maxValue)) ||
                                (itemSetting.minValue != -1 && value < Convert.ToDouble(itemSetting.minValue)))
                            {
                                if (itemSetting.maxValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMinValue, itemSetting.text, itemSetting.minValue.ToString());
                                }
                                else if (itemSetting.minValue == -1)
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumMaxValue, itemSetting.text, itemSetting.maxValue.ToString());
                                }
                                else
                                {
                                    CMessageBox.ShowError(CMessageName.PromptNumValueScope, itemSetting.text, itemSetting.minValue.ToString(),
                                        itemSetting.maxValue.ToString());
                                }
                                return false;
                            }
                        }

                        //检验格式
                        if (!string.IsNullOrEmpty(itemSetting.format))
                        {
                            // Regex.IsMatch matches anywhere in the text unless the pattern is
                            // anchored. An empty value in a nullable column still reaches this
                            // check.
                            if (!System.Text.RegularExpressions.Regex.IsMatch(ov.ToString(), itemSetting.format))
                            {
                                CMessageBox.ShowError(CMessageName.PromptFormat, itemSetting.text, itemSetting.format);
                                return false;
                            }
                        }

                    }
                }
            }

            return true;

               
        }

        /// <summary>
        /// Expressions compare two "Table.Column" operands, such as "Order.Start &lt;= Order.End".
        /// Malformed expressions, unknown tables or columns, and mismatched column types throw
        /// exceptions instead of prompting, because they are configuration errors.
        /// </summary>
        private bool DoValidateByExpression(string uiName, DataSet ds)
        {
            ExpressionItemSetting[] eis = getExpressionSettings(uiName);
            if (eis != null && eis.Length > 0)
            {
                foreach (ExpressionItemSetting itemSetting in eis)
                {
                    if (string.IsNullOrEmpty(itemSetting.value))
                    {
                        continue;
                    }

                    // The operator characters are stripped and a double space is collapsed, so
                    // "Order.Start <= Order.End" becomes "Order.Start Order.End" and splits into
                    // exactly two parts. Without spaces around the operator, e.g. "A.x<=B.y", only
                    // one part remains and the expression is rejected.
                    string[] values = itemSetting.value.Replace(">", "").Replace("<", "").Replace("=", "").Replace("  ", " ").Split(' ');
                    if (values.Length != 2)
                        throw new Exception("Validate expression " + itemSetting.value + " format error!");

                    string[] values1 = values[0].Split('.');
                    string[] values2 = values[1].Split('.');

                    if (values1.Length != 2 || values2.Length != 2)
                        throw new Exception("Validate expression " + itemSetting.value + " format error!");


                    if (!ds.Tables.Contains(values1[0]))
                        throw new Exception("Validate Config Error: Table :" + values1[0] + " Not Exist!Please check validate config file!");

                    if (!ds.Tables[values1[0]].Columns.Contains(values1[1]))
                        throw new Exception("Validate Config Error: Table Column:" + values1[1] + " Not Exist!Please check validate config file!");


                    if (!ds.Tables.Contains(values2[0]))
                        throw new Exception("Validate Config Error: Table :" + values2[0] + " Not Exist!Please check validate config file!");

                    if (!ds.Tables[values2[0]].Columns.Contains(values2[1]))
                        throw new Exception("Validate Config Error: Table Column:" + values2[1] + " Not Exist!Please check validate config file!");


                    // Both columns must share one DataType, because CompareObject converts the
                    // second value to the type of the first.
                    if (!ds.Tables[values1[0]].Columns[values1[1]].DataType.Equals(ds.Tables[values2[0]].Columns[values2[1]].DataType))
                        throw new Exception("Validate expression " + itemSetting.value + " datatype must be match!");


                    // Each branch below either shows a prompt and returns false or goes on to the
                    // next row, so every non-deleted row that has both values present is compared.
                    // A column of another table is read from that table's first current row.
                    DataRow[] rows2 = ds.Tables[values2[0]].Select();
                    foreach (DataRow row in ds.Tables[values1[0]].Rows)
                    {
                        // Deleted rows are skipped because reading their current values throws.
                        // Unlike the column rules, unchanged rows are compared here.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        // Select() with no filter returns the current, non-deleted rows. For a
                        // column in the same table, each row is compared with itself.
                        DataRow row2 = row.Table == ds.Tables[values2[0]] ? row : (rows2.Length > 0 ? rows2[0] : null);

                        // Rows where either value is DBNull, or the other table has no row, are
                        // skipped, so CompareObject receives no null here.
                        if (row2 == null || row[values1[1]].Equals(DBNull.Value) || row2[values2[1]].Equals(DBNull.Value))
                        {
                            continue;
                        }

                        // The test order matters. IndexOf("<") also matches "<=" and "<>", and
                        // IndexOf("=") also matches "<=" and ">=", so compound operators must be
                        // tested first. The index must be above 1, so the operator cannot sit at
                        // the very start of the expression.
                        if (itemSetting.value.IndexOf("<>") > 1) //<>
                        {
                            if (CompareObject(row[values1[1]], row2[values2[1]]) == 0)
                            {
                                CMessageBox.ShowError(CMessageName.PromptNoEqualValue, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (itemSetting.value.IndexOf("<=") > 1)
                        {
                            // These tests compare against exactly -1 or 1, so they rely on
                            // CompareObject returning only a sign or -2.
                            if (CompareObject(row[values1[1]], row2[values2[1]]) == 0 || CompareObject(row[values1[1]], row2[values2[1]]) == -1)
                            {
                                continue;
                            }
                            else
                            {
                                // DateTime operands get prompts worded as earlier or later; other
                                // types get less or greater. The configured field captions fill
                                // the message.
                                CMessageBox.ShowError(row[values1[1]].GetType().Name.Equals(typeof(DateTime).Name) ? CMessageName.PromptLaterOrEqualError : CMessageName.PromptLessOrEqualError, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                        }

                        if (itemSetting.value.IndexOf(">=") > 1)
                        {
                            if (CompareObject(row[values1[1]], row2[values2[1]]) == 0 || CompareObject(row[values1[1]], row2[values2[1]]) == 1)
                            {
                                continue;
                            }
                            else
                            {
                                CMessageBox.ShowError(row[values1[1]].GetType().Name.Equals(typeof(DateTime).Name) ? CMessageName.PromptEarlierOrEqualError : CMessageName.PromptGreaterOrEqualError, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                        }

                        // Reached only for a strict "<", because "<>" and "<=" were handled above.
                        if (itemSetting.value.IndexOf("<") > 1)
                        {

                            if (CompareObject(row[values1[1]], row2[values2[1]]) != -1)
                            {
                                CMessageBox.ShowError(row[values1[1]].GetType().Name.Equals(typeof(DateTime).Name) ? CMessageName.PromptLaterError : CMessageName.PromptLessError, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (itemSetting.value.IndexOf(">") > 1)
                        {

                            if (CompareObject(row[values1[1]], row2[values2[1]]) != 1)
                            {
                                CMessageBox.ShowError(row[values1[1]].GetType().Name.Equals(typeof(DateTime).Name) ? CMessageName.PromptEarlierError : CMessageName.PromptGreaterError, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // A plain "=" is tested last, after every operator that contains "=".
                        if (itemSetting.value.IndexOf("=") > 1) //=
                        {
                            if (CompareObject(row[values1[1]], row2[values2[1]]) == 0)
                            {
                                continue;
                            }
                            else
                            {
                                CMessageBox.ShowError(CMessageName.PromptNoEqualError, itemSetting.field1, itemSetting.field2);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        #region 私有函数

        /// <summary>
        /// Fails when the control's Text cannot be read, because the exception is swallowed and
        /// turned into false. It also fails when the text length falls outside an active bound.
        /// </summary>
        private bool validateLength(Object controller, ValidateItemSetting setting)
        {
            if (setting.maxLen >= 0 ||
                setting.minLen >= 0)
            {
                try
                {
                    string s = getTextValue(controller);

                    if (s == null)
                        return false;

                    if (setting.maxLen >= 0 &&
                       s.Length > setting.maxLen)
                        return false;

                    if (setting.minLen >= 0 &&
                       s.Length < setting.minLen)
                        return false;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Any exception, such as an invalid pattern or a missing Text property, counts as a format
        /// failure and triggers the format prompt.
        /// </summary>
        private bool validateFormat(Object controller, ValidateItemSetting setting)
        {
            try
            {
                if (!string.IsNullOrEmpty(setting.format))
                {
                    string s = getTextValue(controller);
                    return System.Text.RegularExpressions.Regex.IsMatch(s, setting.format);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A control whose Value or Text cannot be converted to decimal fails the range check, e.g.
        /// Text "abc" with min 0. An empty Text also fails, because Convert.ToDecimal throws on an
        /// empty string.
        /// </summary>
        private bool validateValueScope(Object controller, ValidateItemSetting setting)
        {
            if ((setting.maxValue >= 0 ||
                setting.minValue >= 0))
            {
                try
                {

                    decimal d = getNumValue(controller);

                    if (setting.maxValue >= 0 &&
                        d > setting.maxValue)
                        return false;

                    if (setting.minValue >= 0 &&
                        d < setting.minValue)
                        return false;
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Missing properties and conversion errors surface as ArgumentNullException, which the
        /// validate helpers catch.
        /// </summary>
        private string getTextValue(Object controller)
        {
            string value = null;

            PropertyInfo pvalue = controller.GetType().GetProperty("Text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (pvalue == null)
                throw new ArgumentNullException("Controler text property can not be null!Validate length property failed!");

            try
            {
                value = Convert.ToString(pvalue.GetValue(controller, null));
            }
            catch
            {
                throw new ArgumentNullException("Convert controler value to string failed!");
            }

            return value;
        }

        private decimal getNumValue(Object controller)
        {
            decimal value = -1;

            // Value is preferred, and Text is used only when no Value property exists. A null
            // Value converts to 0.
            PropertyInfo pvalue = controller.GetType().GetProperty("Value", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (pvalue == null)
            {
                pvalue = controller.GetType().GetProperty("Text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            if (pvalue != null)
            {
                try
                {
                    value = Convert.ToDecimal(pvalue.GetValue(controller, null));
                }
                catch
                {
                    throw new ArgumentNullException("Controler value or text must be decimal!");
                }
            }
            else
            {
                throw new ArgumentNullException("Controler value or text property can not be null!Validate length property failed!");
            }
          
            return value;
        }

        /// <summary>
        /// Files are scanned in the order Directory.GetFiles returns them, and the first entry
        /// whose fullName equals the UI name wins. The result is cached only when that entry has
        /// item rules. Otherwise the directory is scanned again on each call for that UI. Duplicate
        /// item ids within one entry make Dictionary.Add throw.
        /// </summary>
        private ValidateItemSetting getValidateSetting(string uiName,string controlerId)
        {
            if (!validateSettings.ContainsKey(uiName))
            {
                // The path is built from the current working directory rather than the
                // executable's folder.
                string directory = Directory.GetCurrentDirectory() + @"\Config\Validate";
                if (Directory.Exists(directory))
                {
                    string[] files = Directory.GetFiles(directory, "*.Validate.config");
                    XmlConfigHelper xc = new XmlConfigHelper();
                    foreach (string file in files)
                    {
                        bool found = false;

                        ValidateSettings ss = xc.Get(typeof(ValidateSettings), file) as ValidateSettings;
                        if (ss == null)
                            continue;

                        foreach (ValidateSetting s in ss.validateSettings)
                        {
                            if (s.fullName .Equals( uiName))
                            {
                                Dictionary<string, ValidateItemSetting> items = new Dictionary<string, ValidateItemSetting>();
                                if (s.validateSettings != null)
                                {
                                    foreach (ValidateItemSetting setting in s.validateSettings)
                                    {
                                        items.Add(setting.id, setting);
                                    }
                                    validateSettings.Add(uiName, items);
                                }
                                found = true;
                                break;
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                    }
                }

            }

            ValidateItemSetting itemSetting = null;
            if (validateSettings.ContainsKey(uiName)&&validateSettings[uiName].ContainsKey(controlerId))
                itemSetting=validateSettings[uiName][controlerId];

            return itemSetting;
        }

        private ExpressionItemSetting[] getExpressionSettings(string uiName)
        {
            if (!expressionSettings.ContainsKey(uiName))
            {
                string directory = Directory.GetCurrentDirectory() + @"\Config\Validate";
                if (Directory.Exists(directory))
                {
                    string[] files = Directory.GetFiles(directory, "*.Validate.config");
                    XmlConfigHelper xc = new XmlConfigHelper();
                    foreach (string file in files)
                    {
                        bool found = false;

                        ValidateSettings ss = xc.Get(typeof(ValidateSettings), file) as ValidateSettings;
                        if (ss == null)
                            continue;

                        foreach (ValidateSetting s in ss.validateSettings)
                        {
                            if (s.fullName .Equals(uiName ))
                            {
                                // The expression array is cached even when it is null, so a
                                // matched UI name is never looked up on disk again.
                                expressionSettings.Add(uiName, s .expressionSettings);
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
            }

            ExpressionItemSetting[] itemSetting = null;
            if (expressionSettings.ContainsKey(uiName))
                itemSetting = expressionSettings[uiName];

            return itemSetting;
        }

        /// <summary>
        /// Returns -1, 0 or 1 for ordered values, and -2 when either value is null. The switch uses
        /// the runtime type of the first value, and the second value is converted to that same
        /// type. Other types are compared as strings.
        /// </summary>
        private int CompareObject(object obj1, object obj2)
        {
            if (obj1 == null || obj2 == null) return -2;

            int flag = -2;

            string type = obj1.GetType().Name;

            switch (type)
            {
                case "DateTime":
                    flag = Convert.ToDateTime(obj1).CompareTo(Convert.ToDateTime(obj2));
                    break;
                case "Int32":
                    flag = Convert.ToInt32(obj1).CompareTo(Convert.ToInt32(obj2));
                    break;
                case "Int16":
                    // Math.Sign keeps the Int16 result to -1, 0 or 1 like the other cases, which
                    // the exact -1 and 1 tests in DoValidateByExpression need.
                    flag = Math.Sign(Convert.ToInt16(obj1).CompareTo(Convert.ToInt16(obj2)));
                    break;
                case "Int64":
                    flag = Convert.ToInt64(obj1).CompareTo(Convert.ToInt64(obj2));
                    break;
                case "Single":
                    flag = Convert.ToSingle(obj1).CompareTo(Convert.ToSingle(obj2));
                    break;
                case "Double":
                    flag = Convert.ToDouble(obj1).CompareTo(Convert.ToDouble(obj2));
                    break;
                case "Decimal":
                    flag = Convert.ToDouble(obj1).CompareTo(Convert.ToDouble(obj2));
                    break;
                default:
                    flag = obj1.ToString().CompareTo(obj2.ToString());
                    break;
            }

            return flag;

        }
        #endregion

        /// <summary>
        /// 验证日历控件的起始时间和截至时间
        /// </summary>
        /// <param name="dtpFrom"></param>
        /// <param name="dtpTo"></param>
        /// <returns></returns>
        public bool ValidateDate(DateTimePicker dtpFrom, DateTimePicker dtpTo)
        {
            // An unchecked picker means that end of the range is open, so the pair passes.
            if ((!dtpFrom.Checked) || (!dtpTo.Checked))
                return true;

            return (dtpFrom.Value <= dtpTo.Value);
        }


        public bool ValidateDate(CDateTimePicker dtpFrom, CDateTimePicker dtpTo)
        {
            if ((!dtpFrom.Checked) || (!dtpTo.Checked))
                return true;

            // Both values go through Convert.ToDateTime before they are compared.
            return (Convert.ToDateTime(dtpFrom.Value) <= Convert.ToDateTime(dtpTo.Value));
        }

        /// <summary>
        /// Accepts an optional leading '-' or '.', then digits, an optional '.', and at least one
        /// final digit. Example: "-1.5" passes. "5." fails because it must end in a digit, and
        /// "1-2" fails because '-' is allowed only first.
        /// </summary>
        public bool IsNumber(string strNumber)
        {
            //数值类型验证
            System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(@"[^0-9.-]");
            // Rejects any text holding two dots, such as "1.2.3", before the main pattern is
            // tried.
            System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex(@"[0-9]*[.][0-9]*[.][0-9]*");
            // Likewise rejects text with two hyphens, such as "1-2-3".
            System.Text.RegularExpressions.Regex regex3 = new System.Text.RegularExpressions.Regex(@"[0-9]*[-][0-9]*[-][0-9]*");

            #region 字符串验证表达式
            string strRegex1 = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";
            string strRegex2 = "^([-]|[0-9])[0-9]*$";
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(" + strRegex1 + ")|(" + strRegex2 + ")");
            #endregion

            // Any character other than a digit, '.' or '-' fails at once through regex1.
            return !(regex1.IsMatch(strNumber) || regex2.IsMatch(strNumber) || regex3.IsMatch(strNumber)) && regex.IsMatch(strNumber);
        }


        /// <summary>
        /// Only the control's first binding is checked. The method returns true when there is no
        /// binding, the data source is not a BindingSource, or nothing is current. Otherwise it
        /// returns the bound column's AllowDBNull flag.
        /// </summary>
        public bool ControlBindingValueAllowDBNull(System.Windows.Forms.Control c)
        {
            if (c.DataBindings.Count == 0)
                return true;

            Binding b = c.DataBindings[0];
            BindingSource bs = b.DataSource as BindingSource;

            if (bs == null || bs.Current == null)
                return true;

            DataRowView drv = bs.Current as DataRowView;

            return drv.Row.Table.Columns[b.BindingMemberInfo.BindingField].AllowDBNull;


        }
	}
}
