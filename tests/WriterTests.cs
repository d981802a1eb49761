/*
 * xUnit tests that build NK2 and DAT source files with TestFiles, recover their contacts through a
 * reader, and pass them to writers loaded by assembly name. They then check what was written by
 * reading the output back, either with the DAT reader or with wjwabClass. The DAT tests inspect
 * raw bytes: the contact count at offset 12 and the file's tail. The WAB tests check how contacts
 * are renamed when their email or name is already taken.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using WABLib;
using Xunit;

namespace Tests
{
    public class WriterTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test writes into its own
        /// folder.
        /// </summary>
        private readonly string m_strFolder = TestFiles.NewFolder();

        private static IWriter CreateWriter(string p_strAssembly, string p_strPath)
        {
            // Loads the named assembly and takes its IWriterFactory from TestFiles. The writer is
            // created for this one output path.
            return TestFiles.Factory<IWriterFactory>(Assembly.Load(p_strAssembly)).CreateInstance(new CreateWriterParams { p_strPath = p_strPath });
        }

        private ContactItem[] Recover(string p_strName, byte[] p_objHeader, out Folder p_objFolder, params byte[][] p_objRows)
        {
            // Writes the header and the rows into the test folder, then reads that file back as
            // contacts and its folder.
            string strPath = TestFiles.Write(Path.Combine(m_strFolder, p_strName), p_objHeader, p_objRows);
            return TestFiles.Recover(TestFiles.CreateReader(strPath, m_strFolder), out p_objFolder).ToArray();
        }

        private static bool Add(IWriter p_objWriter, Folder p_objFolder, GenericMessageItem p_objItem, string p_strDestination)
        {
            // Returns the writer's own success flag for this item. The destination path travels in
            // CreateParams.
            return p_objWriter.AddItem(p_objFolder, new CreateParams { objGenericMsgItem = p_objItem, DestinationFolderPath = p_strDestination });
        }

        [Fact]
        public void DatWriterAppendsEachRowBeforeTheTailAndTheDatReadsBack()
        {
            Folder objNk2Folder, objDatFolder;
            ContactItem[] objNk2Contacts = Recover("Outlook.NK2", TestFiles.NK2Header, out objNk2Folder,
                TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"), TestFiles.Row("bob", "Bob Smith", "bob@example.com", "Bob"));
            ContactItem[] objDatContacts = Recover("Source.dat", TestFiles.DATHeader, out objDatFolder,
                TestFiles.Row("carl", "Carl Jones", "carl@test.net", "Carl"));
            // The target DAT file starts as a bare header, with no rows.
            string strDat = TestFiles.Write(Path.Combine(m_strFolder, "Stream_Autocomplete.dat"), TestFiles.DATHeader);
            IWriter objWriter = CreateWriter("DATWriter", strDat);
            int intSucceeded = 0;
            // Counts OnExportSuccess events; three adds must raise three of them.
            objWriter.OnExportSuccess += i => intSucceeded++;

            Assert.All(objNk2Contacts, c => Assert.True(Add(objWriter, objNk2Folder, c, strDat)));
            Assert.True(Add(objWriter, objDatFolder, objDatContacts[0], strDat));

            byte[] objDat = File.ReadAllBytes(strDat);
            Assert.Equal(3, intSucceeded);
            // The Int32 at byte offset 12 holds the contact count: it goes from the header's value
            // to 3.
            Assert.Equal(3, BitConverter.ToInt32(objDat, 12));
            // After three adds the file must still end in twelve zero bytes.
            Assert.Equal(new byte[12], objDat.Skip(objDat.Length - 12).ToArray());
            Folder objFolder;
            var lstBack = TestFiles.Recover(TestFiles.CreateReader(strDat, m_strFolder), out objFolder);
            // Contacts read back in the order they were added: both NK2 rows first, then the DAT
            // row.
            Assert.Equal(new[] { "ann", "bob", "carl" }, lstBack.Select(c => c.NickName));
            Assert.Equal(new[] { "Ann Lee", "Bob Smith", "Carl Jones" }, lstBack.Select(c => c.Email1DisplayName));
        }

        [Fact]
        public void DatWriterRefusesAContactBeyondTheThousandth()
        {
            Folder objFolder;
            ContactItem objContact = Recover("Outlook.NK2", TestFiles.NK2Header, out objFolder, TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"))[0];
            string strDat = TestFiles.Write(Path.Combine(m_strFolder, "Full.dat"), TestFiles.DATHeader);
            byte[] objFull = File.ReadAllBytes(strDat);
            // Writes 1000 into the count field at offset 12, so the file looks full without
            // holding any rows.
            BitConverter.GetBytes(1000).CopyTo(objFull, 12);
            File.WriteAllBytes(strDat, objFull);
            IWriter objWriter = CreateWriter("DATWriter", strDat);
            // Sets the writer type's public static field flag to false through reflection; a null
            // target works only because the field is static.
            objWriter.GetType().GetField("flag").SetValue(null, false);
            ItemInfo objFailed = null;
            objWriter.OnExportFailure += i => objFailed = i;

            Assert.False(Add(objWriter, objFolder, objContact, strDat));
            // The failure event must name the DAT file as its SavedFilePath.
            Assert.Equal(strDat, objFailed.SavedFilePath);
            // The refused add must leave the file byte for byte as it was.
            Assert.Equal(objFull, File.ReadAllBytes(strDat));
        }

        private wjwabClass WriteWab(params ContactItem[] p_objContacts)
        {
            string strOut = Path.Combine(m_strFolder, "wab");
            IWriter objWriter = CreateWriter("TORTEZA.WabWriter", strOut);
            Folder objFolder = new Folder();
            // AddFolder must succeed before any item is added. Every contact goes into this one
            // folder under the wab directory.
            Assert.True(objWriter.AddFolder(objFolder));
            Assert.All(p_objContacts, c => Assert.True(Add(objWriter, objFolder, c, strOut)));
            wjwabClass objWab = new wjwabClass();
            // Exactly one OutlookContacts-*.wab file may exist, and Open must return 1 for it.
            Assert.Equal(1, objWab.Open(Directory.GetFiles(strOut, "OutlookContacts-*.wab").Single()));
            return objWab;
        }

        [Fact]
        public void WabWriterWritesEachRecoveredContactIntoANewWab()
        {
            Folder objFolder;
            ContactItem[] objContacts = Recover("Outlook.NK2", TestFiles.NK2Header, out objFolder,
                TestFiles.Row("ann@example.org", "Ann Lee", "ann@example.org", "Ann Lee"), TestFiles.Row("bob", "Bob Smith", "bob@example.com", "Bob"));
            wjwabClass objWab = WriteWab(objContacts);

            Assert.Equal(2, objWab.GetCount());
            Assert.Equal(1, objWab.SelectByEmail("ann@example.org"));
            // Name reads back with a leading space. DisplayName holds the row's first value,
            // "ann", and NickName holds the email.
            Assert.Equal(" Ann Lee", objWab.GetValue("Name"));
            Assert.Equal("ann", objWab.GetValue("DisplayName"));
            Assert.Equal("ann@example.org", objWab.GetValue("NickName"));
            // The date that reads back for this contact is 01:01:0001, the first day of year one.
            Assert.Equal("01:01:0001", objWab.GetValue("Birthday"));
            Assert.Equal(1, objWab.SelectByEmail("bob@example.com"));
            Assert.Equal("Bob", objWab.GetValue("FirstName"));
        }

        [Fact]
        public void WabWriterNumbersATakenEmailAndATakenName()
        {
            wjwabClass objWab = WriteWab(new ContactItem { FirstName = "Ann", Email1Address = "a@x.org" },
                new ContactItem { FirstName = "Other", Email1Address = "a@x.org" },
                new ContactItem { FirstName = "Ann", Email1Address = "b@x.org" });

            Assert.Equal(3, objWab.GetCount());
            Assert.Equal(1, objWab.SelectByEmail("a@x.org(1)"));
            Assert.Equal(" Other", objWab.GetValue("Name"));
            Assert.Equal(1, objWab.SelectByEmail("b@x.org"));
            // The third contact reuses the first name Ann, so it is stored as " Ann(1)" under its
            // own unique email.
            Assert.Equal(" Ann(1)", objWab.GetValue("Name"));
        }

        [Fact]
        public void WabWriterRefusesAnItemThatIsNoContact()
        {
            IWriter objWriter = CreateWriter("TORTEZA.WabWriter", m_strFolder);
            objWriter.AddFolder(new Folder());
            // A Mail item is refused with false, even after a folder has been added.
            Assert.False(Add(objWriter, new Folder(), new Mail(), m_strFolder));
        }
    }
}
