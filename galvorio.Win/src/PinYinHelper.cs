/*
 * A lazily created singleton maps single characters to pinyin codes loaded once from
 * Config/PinYinTable.txt, a path relative to the working directory. Each line holds a key before
 * its first space and codes after it. GetPinYin joins the codes of every known character in order.
 */
using System;

using System.Collections;
using System.IO;

namespace galvorio.Win
{
	public class PinYinHelper
	{
		#region Constructor
		private static PinYinHelper m_Instance;
		Hashtable m_pinYinTable = null;

		private PinYinHelper() { }
		#endregion Constructor

		#region Publics
		public static PinYinHelper Instance
		{
			get
			{
				//因为.NET对多线程的支持已是内置的,因此,我们需要使用同步机制实现对多线程的手工控制,保证对象的全局唯一性
				lock (typeof(PinYinHelper))
				{
					if (m_Instance == null)
					{
						m_Instance = new PinYinHelper();
					}
				}

				//返回共享的实例化对象
				return m_Instance;
			}
		}

		public Hashtable PinYinTable
		{
			get
			{
				if (m_pinYinTable == null)
				{
					// Filled apart and published whole, so another thread never reads a part.
					Hashtable table = new Hashtable();

					string fileName = "Config/PinYinTable.txt";

					// If the file is missing, an empty table is cached, so the file is not checked
					// again.
					if (File.Exists(fileName))
					{
						StreamReader sr = File.OpenText(fileName);

						while (!sr.EndOfStream)
						{
							string vals = sr.ReadLine();

							int index = vals.IndexOf(' ');
							// Lines with no space, or that start with one, are skipped.
							if (index > 0)
							{
								string key = vals.Substring(0, index).Trim();
								string value = vals.Substring(index + 1).Trim();

								if (key != "")
								{
									// For the line "x ab cd" the key "x" maps to "ab,cd".
									table[key] = value.Replace(' ', ',').Replace(" ", "");
								}
							}
						}

						sr.Close();
					}
					m_pinYinTable = table;
				}

				return m_pinYinTable;
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// 获取一个字符的拼音码
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public string GetPinYin(string val)
		{
			if (string.IsNullOrEmpty(val)) return "";

			string r = "";

			foreach (char c in val)
			{
				// Unknown characters add nothing, and the codes are joined with no separator
				// between characters.
				if (PinYinTable.ContainsKey(c.ToString()))
					r += PinYinTable[c.ToString()] as string;
			}

			return r;
		}
		#endregion Functions
	}
}
