using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace galvorio.Common
{
    /// <summary>
    /// 枚举的描述与列表
    /// </summary>
    public static class FrameEnumHelper
    {
        /// <summary>
        /// 枚举值的Description,没有时为名称
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            string name = Enum.GetName(value.GetType(), value);
            if (name == null)
                return value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : name;
        }

        /// <summary>
        /// 每个值一行:key为数值,value为描述
        /// </summary>
        public static DataView GetEnumView(Type enumType)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("key", typeof(string));
            dt.Columns.Add("value", typeof(string));
            foreach (Enum value in Enum.GetValues(enumType))
            {
                string key = Convert.ToInt64(value).ToString();
                if (dt.Select("key='" + key + "'").Length == 0)
                    dt.Rows.Add(key, GetEnumDescription(value));
            }
            return new DataView(dt);
        }
    }
}
