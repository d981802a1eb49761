// Stand-in for WABLib's wjwabClass, the component that reads and writes Windows Address Book (.wab) files.
// It keeps the address book's records in the .wab file itself, in a plain text form of its own: one line a
// record, its fields as Name=value separated by tabs, with '\', tabs and line breaks escaped. Open reads
// the file and Close writes it back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WABLib
{
    public class wjwabClass
    {
        private string m_strPath;
        private List<Dictionary<string, string>> m_lstRecords;
        private Dictionary<string, string> m_objCurrent;

        /// <summary>
        /// Opens an address book file
        /// </summary>
        /// <returns>0 where the file cannot be read, else 1</returns>
        public int Open(string p_strPath)
        {
            if (!File.Exists(p_strPath))
                return 0;
            m_strPath = p_strPath;
            m_lstRecords = File.ReadAllLines(p_strPath).Where(l => l.Length > 0).Select(Parse).ToList();
            m_objCurrent = null;
            return 1;
        }

        public short GetCount()
        {
            return (short)m_lstRecords.Count;
        }

        /// <summary>
        /// Makes the record with the given e-mail the current one
        /// </summary>
        /// <returns>1 where it is found, else 0</returns>
        public int SelectByEmail(string p_strEmail)
        {
            Dictionary<string, string> objRecord = m_lstRecords.FirstOrDefault(r => Value(r, "Email1Address") == p_strEmail);
            if (objRecord == null)
                return 0;
            m_objCurrent = objRecord;
            return 1;
        }

        /// <summary>
        /// Adds a record and makes it the current one
        /// </summary>
        /// <returns>0 where the name is taken, else 1</returns>
        public int CreateNew(string p_strName, string p_strEmail)
        {
            if (m_lstRecords.Any(r => Value(r, "Name") == p_strName))
                return 0;
            m_objCurrent = new Dictionary<string, string> { { "Name", p_strName }, { "Email1Address", p_strEmail } };
            m_lstRecords.Add(m_objCurrent);
            return 1;
        }

        /// <summary>
        /// Sets a field of the current record
        /// </summary>
        /// <returns>0 where there is no current record, else 1</returns>
        public int SetValue(string p_strField, string p_strValue)
        {
            if (m_objCurrent == null)
                return 0;
            m_objCurrent[p_strField] = p_strValue;
            return 1;
        }

        /// <summary>
        /// Reads a field of the current record
        /// </summary>
        public string GetValue(string p_strField)
        {
            return m_objCurrent == null ? null : Value(m_objCurrent, p_strField);
        }

        /// <summary>
        /// Writes the records back into the file
        /// </summary>
        public void Close()
        {
            File.WriteAllLines(m_strPath, m_lstRecords.Select(r => string.Join("\t", r.Select(f => f.Key + "=" + Escape(f.Value)))));
        }

        private static string Value(Dictionary<string, string> p_objRecord, string p_strField)
        {
            string strValue;
            return p_objRecord.TryGetValue(p_strField, out strValue) ? strValue : null;
        }

        private static Dictionary<string, string> Parse(string p_strLine)
        {
            Dictionary<string, string> objRecord = new Dictionary<string, string>();
            foreach (string strField in p_strLine.Split('\t'))
            {
                int intAt = strField.IndexOf('=');
                objRecord[strField.Substring(0, intAt)] = Unescape(strField.Substring(intAt + 1));
            }
            return objRecord;
        }

        private static string Escape(string p_strValue)
        {
            return (p_strValue ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string p_strValue)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < p_strValue.Length; i++)
            {
                char ch = p_strValue[i];
                if (ch == '\\' && i + 1 < p_strValue.Length)
                {
                    ch = p_strValue[++i];
                    ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
