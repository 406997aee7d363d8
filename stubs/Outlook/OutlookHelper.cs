// Stand-in for Outlook (a host program the machines lack), which LinkmanCtl reads contacts from and
// writes changed contacts back to. Its address book here is the file Outlook/Contacts.config beside
// the programs: an XML DataSet with the table Contact (name, Mobile, Birthday, Tel, Email, Company,
// Address, EntryID); a missing file is an empty address book.
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace galvorio.business
{
    public class OutlookHelper
    {
        private string m_path = Path.Combine(Path.Combine(Application.StartupPath, "Outlook"), "Contacts.config");

        private DataSet read()
        {
            DataSet ds = new DataSet();
            if (File.Exists(m_path))
                ds.ReadXml(m_path);
            if (ds.Tables["Contact"] == null)
            {
                DataTable contact = ds.Tables.Add("Contact");
                foreach (string column in new string[] { "name", "Mobile", "Birthday", "Tel", "Email", "Company", "Address", "EntryID" })
                    contact.Columns.Add(column);
            }
            return ds;
        }

        /// <summary>
        /// The contacts of the address book.
        /// </summary>
        public DataTable getContactDatable()
        {
            return read().Tables["Contact"];
        }

        /// <summary>
        /// Writes a changed contact back to the address book entry with its EntryID.
        /// </summary>
        public void ModifyOutlook(DataRow changed)
        {
            DataSet ds = read();
            foreach (DataRow contact in ds.Tables["Contact"].Select("EntryID='" + changed["EntryID"].ToString().Replace("'", "''") + "'"))
            {
                contact["name"] = changed["Name"];
                foreach (string column in new string[] { "Mobile", "Birthday", "Tel", "Email", "Company", "Address" })
                    contact[column] = changed[column];
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            ds.WriteXml(m_path, XmlWriteMode.WriteSchema);
        }
    }
}
