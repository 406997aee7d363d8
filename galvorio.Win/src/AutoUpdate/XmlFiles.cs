using System.Xml;

namespace AutoUpdate {
    /// <summary>
    /// XmlDocument loaded from a file when constructed, with XPath lookup helpers.
    /// </summary>
    public class XmlFiles : System.Xml.XmlDocument {
        /// <summary>
        /// Xml文件名
        /// </summary>
        private string _xmlFileName;
        public string XmlFileName {
            get {
                return _xmlFileName;
            }
            set {
                _xmlFileName = value;
            }
        }

        public XmlFiles(string xmlFile) {
            XmlFileName = xmlFile;
            // Set before Load, so external resources the file refers to are not fetched.
            this.XmlResolver = null;
            // A missing or malformed file throws to the caller, which reports it.
            this.Load(xmlFile);
        }
        /// <summary>
        /// 寻找节点
        /// </summary>
        /// <param name="xpath">xpath表达式</param>
        /// <returns>节点</returns>
        public XmlNode FindNode(string xPath) {
            XmlNode xNode = this.SelectSingleNode(xPath);
            return xNode;
        }
        /// <summary>
        /// 获得节点文字
        /// </summary>
        /// <param name="xpath">xpath表达式</param>
        /// <returns>文本</returns>
        public string GetNodeValue(string xPath) {
            XmlNode xNode = this.SelectSingleNode(xPath);
            // Throws NullReferenceException when nothing matches, including after a failed load.
            return xNode.InnerText;
        }
        /// <summary>
        /// 获得节点集
        /// </summary>
        /// <param name="xpath">xpath表达式</param>
        /// <returns>节点集</returns>
        public XmlNodeList GetNodeList(string xPath) {
            // Returns only the children of the first matching node.
            XmlNode xNode = this.SelectSingleNode(xPath);
            XmlNodeList xNodeList = xNode.ChildNodes;
            return xNodeList;
        }
    }
}
