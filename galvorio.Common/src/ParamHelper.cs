using System.Collections;

namespace galvorio.Common
{
    public static class ParamHelper
    {
        /// <summary>
        /// 把参数表转成CForm.Param读取的"键=值;"文本
        /// </summary>
        public static string GetStrFromHastable(Hashtable ht)
        {
            string result = "";
            foreach (DictionaryEntry entry in ht)
                result += entry.Key + "=" + entry.Value + ";";
            return result;
        }
    }
}
