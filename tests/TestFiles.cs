using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Builds small NK2 and DAT files in a temp folder and reaches the plug-ins the way their host does
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// The two headers differ only at byte 4 and byte 8. Rows and the 12-byte tail are built
        /// the same way for both kinds of file.
        /// </summary>
        internal static readonly byte[] NK2Header = { 0x0D, 0xF0, 0xAD, 0xBA, 0x0A, 0, 0, 0, 1, 0, 0, 0 };
        internal static readonly byte[] DATHeader = { 0x0D, 0xF0, 0xAD, 0xBA, 0x0C, 0, 0, 0, 0, 0, 0, 0 };

        internal static string NewFolder()
        {
            // A new GUID-named folder per call keeps tests from sharing files. Nothing here
            // deletes it.
            string strPath = Path.Combine(Path.GetTempPath(), "occr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strPath);
            return strPath;
        }

        /// <summary>
        /// One contact row: the property count, then the nick name 0x6001 first and 0x6004 last;
        /// a short row holds those two alone
        /// </summary>
        internal static byte[] Row(string p_strNick, string p_strDisplay, string p_strEmail, string p_strDropdown, bool p_blShort = false)
        {
            List<byte[]> lstProps = new List<byte[]> { Text(0x6001, p_strNick) };
            if (!p_blShort)
            {
                lstProps.Add(Text(0x3001, p_strDisplay));
                lstProps.Add(Text(0x3003, p_strEmail));
                lstProps.Add(Text(0x3002, "SMTP"));
                lstProps.Add(Text(0x6003, p_strDropdown));
                lstProps.Add(Prop(0x0102, 0x0FFF, 0, new byte[] { 1, 2, 3, 4 }));
                lstProps.Add(Prop(0x0102, 0x300B, 0, Encoding.ASCII.GetBytes("SMTP:" + p_strEmail)));
                lstProps.Add(Prop(0x0003, 0x0FFE, 6, null));
                lstProps.Add(Prop(0x0003, 0x3900, 0, null));
                lstProps.Add(Text(0x39FE, p_strEmail));
                lstProps.Add(Text(0x3A00, p_strNick));
                lstProps.Add(Prop(0x0102, 0x0FF9, 0, new byte[] { 5, 6, 7, 8 }));
                lstProps.Add(Prop(0x000B, 0x6002, 1, null));
            }
            lstProps.Add(Prop(0x0003, 0x6004, 1, null));
            // The count goes first as a 4-byte int in the machine's byte order. A short row gives
            // a count of 2, a full row a count of 14.
            return BitConverter.GetBytes(lstProps.Count).Concat(lstProps.SelectMany(p => p)).ToArray();
        }

        /// <summary>
        /// A file: the header, the row count, the rows and the 12-byte tail
        /// </summary>
        internal static string Write(string p_strPath, byte[] p_objHeader, params byte[][] p_objRows)
        {
            // With no rows the file is 12 + 4 + 12 = 28 bytes. The row count always sits at offset
            // 12, which is where WriterTests reads and patches it.
            File.WriteAllBytes(p_strPath, p_objHeader.Concat(BitConverter.GetBytes(p_objRows.Length))
                .Concat(p_objRows.SelectMany(r => r)).Concat(new byte[12]).ToArray());
            return p_strPath;
        }

        private static byte[] Text(ushort p_intId, string p_strValue)
        {
            // UTF-16 bytes with no terminator, so "ann" gives 6 data bytes.
            return Prop(0x001F, p_intId, 0, Encoding.Unicode.GetBytes(p_strValue));
        }

        private static byte[] Prop(ushort p_intType, ushort p_intId, long p_intUnion, byte[] p_objData)
        {
            // The type fills the low 16 bits and the id the high 16, then 4 zero bytes, then the
            // 8-byte value. Data, when given, adds a 4-byte length and the bytes. Text(0x6001,
            // "ab") is 4 + 4 + 8 + 4 + 4 = 24 bytes.
            IEnumerable<byte> objBytes = BitConverter.GetBytes(p_intType | (p_intId << 16)).Concat(new byte[4]).Concat(BitConverter.GetBytes(p_intUnion));
            if (p_objData != null)
                objBytes = objBytes.Concat(BitConverter.GetBytes(p_objData.Length)).Concat(p_objData);
            return objBytes.ToArray();
        }

        /// <summary>
        /// Finds the plug-in's factory class by reflection, as the host does
        /// </summary>
        internal static T Factory<T>(Assembly p_objAssembly)
        {
            // Single throws unless exactly one type in the assembly is assignable to T. That type
            // needs a public parameterless constructor.
            return (T)Activator.CreateInstance(p_objAssembly.GetTypes().Single(t => typeof(T).IsAssignableFrom(t)));
        }

        internal static IReader2 CreateReader(string p_strSource, string p_strDestination, string p_strKey = "key")
        {
            return Factory<IReaderFactory2>(typeof(OutlookCachedContactRecovery.NK2Scan).Assembly).CreateInstance(
                new CreateParam { m_strSourcePath = p_strSource, m_strDestinationPath = p_strDestination }, p_strKey);
        }

        /// <summary>
        /// Scans and raises the folder's items; gives the folder and the contacts raised
        /// </summary>
        internal static List<ContactItem> Recover(IReader2 p_objReader, out Folder p_objFolder)
        {
            Folder objFolder = null;
            List<ContactItem> lstContacts = new List<ContactItem>();
            // Handlers are attached before Scan so the folder raised during the scan is caught. If
            // Scan raises none, objFolder stays null and the GetFolderItems call throws.
            p_objReader.eGetFolder += f => objFolder = f;
            p_objReader.eventContactFound += c => lstContacts.Add(c);
            p_objReader.Scan(new ScanParams());
            p_objReader.GetFolderItems(new GetParams(), objFolder.m_objFolderID);
            p_objFolder = objFolder;
            return lstContacts;
        }
    }
}
