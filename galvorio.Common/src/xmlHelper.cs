/*
 * Exposes one lazily created instance that passes reads and writes of DataSet XML files on to
 * Remind.Instance.
 */
using System.Data;

namespace galvorio.Common
{
    /// <summary>
    /// 速记本的数据文件(Menology)读写,与Remind的readXml、writeXMLDs相同
    /// </summary>
    public class xmlHelper
    {
        private static xmlHelper instance_ = null;

        public static xmlHelper Instance
        {
            get
            {
                // The lock ensures only one instance is created, even when several threads read
                // Instance at once.
                lock (typeof(xmlHelper))
                {
                    if (instance_ == null)
                        instance_ = new xmlHelper();
                }
                return instance_;
            }
        }

        /// <summary>
        /// Copied from Remind.m_pathMenology when the instance is built; later changes to that
        /// static are not seen here.
        /// </summary>
        public string m_pathMenology = Remind.m_pathMenology;

        public DataSet readXml(string path)
        {
            return Remind.Instance.readXml(path);
        }

        public void writeXMLDs(DataSet ds, string path)
        {
            Remind.Instance.writeXMLDs(ds, path);
        }
    }
}
