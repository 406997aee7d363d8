/*
 * Reads an XML file into a new object of the given type with XmlSerializer.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace galvorio.Configuration
{
    public class XmlConfigHelper
    {
        /// <summary>
        /// 把XML文件读成该类型的对象;读不出时返回null
        /// </summary>
        public object Get(Type type, string filePath)
        {
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                    return new XmlSerializer(type).Deserialize(stream);
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer reports malformed XML as InvalidOperationException, which becomes
                // null. A missing file raises FileNotFoundException, which is not caught and
                // reaches the caller.
                return null;
            }
        }
    }
}
