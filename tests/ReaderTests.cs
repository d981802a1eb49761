/*
 * Tests drive the contact recovery plug-in the way its host does. Each test builds NK2 or DAT
 * files byte by byte with TestFiles, gets a reader from the factory found by reflection, scans the
 * file, and checks the events, contacts, exports and saved scans that result. xUnit makes a new
 * ReaderTests for each test, so each test gets its own temp folder. Most checks need Scan to run
 * first: Recover scans and then raises the folder's items, and the export, filter and GetContact
 * calls read what the scan found. Contact IDs are row indexes written as strings, with "0" for the
 * first row.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using OutlookCachedContactRecovery;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Each test instance has its own folder. Nk2 always writes Outlook.NK2 here, so a second
        /// call within one test replaces the first file.
        /// </summary>
        private readonly string m_strFolder = TestFiles.NewFolder();

        /// <summary>
        /// Writes the header, the row count, the given rows and a 12-byte tail. With no rows the
        /// file holds a zero count and no contacts.
        /// </summary>
        private string Nk2(params byte[][] p_objRows)
        {
            return TestFiles.Write(Path.Combine(m_strFolder, "Outlook.NK2"), TestFiles.NK2Header, p_objRows);
        }

        /// <summary>
        /// Three contacts whose values test the exports: Ann's display name has an accented letter,
        /// Bob's has an apostrophe, and Carl's has a comma, double quotes and a line break. They
        /// sit in rows 0, 1 and 2.
        /// </summary>
        private string ThreeContactsNk2()
        {
            return Nk2(TestFiles.Row("ann@example.org", "Ann Lée", "ann@example.org", "Ann Lee (ann@example.org)"),
                TestFiles.Row("bob", "Bob O'Brien", "bob@example.com", "Bob"),
                TestFiles.Row("carl", "Carl, \"C\"\nJr", "carl@test.net", "Carl"));
        }

        [Fact]
        public void FactoryPicksTheReaderByHeaderAndRefusesAnEmptyKey()
        {
            // The NK2 header yields an NK2Scan and the DAT header yields a DatAnalyser.
            Assert.IsType<NK2Scan>(TestFiles.CreateReader(Nk2(), m_strFolder));
            string strDat = TestFiles.Write(Path.Combine(m_strFolder, "Stream.dat"), TestFiles.DATHeader);
            Assert.IsType<DatAnalyser>(TestFiles.CreateReader(strDat, m_strFolder));
            string strOther = Path.Combine(m_strFolder, "other.bin");
            File.WriteAllBytes(strOther, new byte[40]);
            // Forty zero bytes match neither header, so the factory returns null instead of a
            // reader.
            Assert.Null(TestFiles.CreateReader(strOther, m_strFolder));
            // An empty key is refused with ArgumentNullException even when the file's header fits.
            // Elsewhere CreateReader passes "key".
            Assert.Throws<ArgumentNullException>(() => TestFiles.CreateReader(strDat, m_strFolder, ""));
        }

        [Fact]
        public void Nk2ScanRaisesMailboxFolderAndOneContactPerRowWithItsByteRange()
        {
            byte[] objRow = TestFiles.Row("bob", "Bob Smith", "bob@example.com", "Bob");
            string strPath = Nk2(TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"), objRow);
            IReader2 objReader = TestFiles.CreateReader(strPath, m_strFolder);
            Mailbox objMailbox = null;
            // Attached before Recover, which runs both Scan and GetFolderItems.
            objReader.eGetMailbox += m => objMailbox = m;

            Folder objFolder;
            var lstContacts = TestFiles.Recover(objReader, out objFolder);

            // The mailbox and the folder are both named after the file.
            Assert.Equal("Outlook.NK2", objMailbox.m_strMailboxName);
            Assert.Equal("Outlook.NK2", objFolder.m_strFolderName);
            Assert.Equal(new[] { "Ann Lee", "Bob Smith" }, lstContacts.Select(c => c.Email1DisplayName));
            Assert.Equal(new[] { "0", "1" }, lstContacts.Select(c => c.Contact_ID.strContactID));
            // GetContact looks a contact up by its row-index ID. NickName comes from Row's first
            // argument, the display name from its second, and FirstName here matches its fourth.
            ContactItem objBob = objReader.GetContact(new GetParams(), new ContactID { strContactID = "1" });
            Assert.Equal("bob@example.com", objBob.Email1Address);
            Assert.Equal("bob", objBob.NickName);
            Assert.Equal("Bob", objBob.FirstName);

            int intStart, intEnd;
            ((NK2Scan)objReader).GetOffset("1", out intStart, out intEnd);
            Assert.Equal(intStart + "," + intEnd, objBob.ContactItemData);
            byte[] objFile = File.ReadAllBytes(strPath);
            // Skip(start - 1) turns the 1-based start into an index, and end - start + 1 is the
            // row's length. Bob's row follows the 12-byte header, the 4-byte count and Ann's row,
            // so if Ann's row is L bytes the start is 16 + L + 1.
            Assert.Equal(objRow, objFile.Skip(intStart - 1).Take(intEnd - intStart + 1).ToArray());
        }

        [Fact]
        public void Nk2RowsOfFewerThanTwelvePropertiesAreSkipped()
        {
            // The short row holds 2 properties where a full row holds 14, so only Ann's row
            // becomes a contact.
            string strPath = Nk2(TestFiles.Row("short", "", "", "", true), TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"));
            Folder objFolder;
            var lstContacts = TestFiles.Recover(TestFiles.CreateReader(strPath, m_strFolder), out objFolder);
            Assert.Equal("ann", lstContacts.Single().NickName);
        }

        [Fact]
        public void Nk2ScanOfAFileWithoutContactsGivesAnEmptyFolderAndEachScanClosesTheFile()
        {
            string strPath = Nk2();
            Folder objFolder;
            Assert.Empty(TestFiles.Recover(TestFiles.CreateReader(strPath, m_strFolder), out objFolder));
            // A file with a zero row count still raises the folder, which has no items.
            Assert.Equal(0, objFolder.FolderItemCount);

            // a second scan by the same reader reads the file again
            strPath = Nk2(TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"));
            IReader2 objReader = TestFiles.CreateReader(strPath, m_strFolder);
            // Both scans must release the file. Opening it with FileShare.None throws IOException
            // if any handle is still open, and that fails the test.
            objReader.Scan(new ScanParams());
            objReader.Scan(new ScanParams());
            new FileStream(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void ReadersReadAFileThatAnotherProgramReadsAndFailTheScanOfOneItLocks()
        {
            string strNk2 = Nk2(TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"));
            string strDat = TestFiles.Write(Path.Combine(m_strFolder, "Stream.dat"), TestFiles.DATHeader, TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"));
            Folder objFolder;
            IReader2 objReader = TestFiles.CreateReader(strNk2, m_strFolder);
            // The outside stream shares read access only, so this scan succeeds only if the reader
            // opens the file for reading and lets others read.
            using (new FileStream(strNk2, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("ann", TestFiles.Recover(objReader, out objFolder).Single().NickName);

            foreach (string strPath in new[] { strNk2, strDat })
            {
                IReader2 objLocked = TestFiles.CreateReader(strPath, m_strFolder);
                bool blFolderRaised = false;
                objLocked.eGetFolder += f => blFolderRaised = true;
                using (new FileStream(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Assert.False(objLocked.Scan(new ScanParams()));
                Assert.False(blFolderRaised);
            }
        }

        [Fact]
        public void DatAnalyserRecoversEachContact()
        {
            string strPath = TestFiles.Write(Path.Combine(m_strFolder, "Stream_Autocomplete.dat"), TestFiles.DATHeader,
                TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"), TestFiles.Row("bob", "Bob Smith", "bob@example.com", "Bob"));
            IReader2 objReader = TestFiles.CreateReader(strPath, m_strFolder);
            Folder objFolder;
            var lstContacts = TestFiles.Recover(objReader, out objFolder);

            // The DAT reader names the folder after the file and numbers contacts by row, as
            // NK2Scan does.
            Assert.Equal("Stream_Autocomplete.dat", objFolder.m_strFolderName);
            Assert.Equal(new[] { "ann@example.org", "bob@example.com" }, lstContacts.Select(c => c.Email1Address));
            Assert.Equal("Bob Smith", objReader.GetContact(new GetParams(), new ContactID { strContactID = "1" }).Email1DisplayName);
        }

        [Fact]
        public void CsvExportWritesTheHeaderAndCleansEachValue()
        {
            NK2Scan objReader = (NK2Scan)TestFiles.CreateReader(ThreeContactsNk2(), m_strFolder);
            objReader.Scan(new ScanParams());
            string strCsv = Path.Combine(m_strFolder, "Contacts.csv");

            Assert.True(objReader.ExportNK2AsCSV(strCsv));
            string[] strLines = File.ReadAllLines(strCsv);
            Assert.Equal("Entry Id,Display Name,Email Address,Nick Name,ContactItemData,Dropdown Display Name", strLines[0]);
            Assert.Equal(4, strLines.Length);
            Assert.Contains(",Bob O`Brien,bob@example.com,bob,", strLines[2]);
            // Apostrophes and double quotes become backticks, and commas and line breaks become
            // semicolons, so Carl's value is written as Carl; `C`;Jr.
            Assert.Contains(",Carl; `C`;Jr,carl@test.net,carl,", strLines[3]);
        }

        [Fact]
        public void VCardExportWritesOneFilePerContactInTheFolder()
        {
            NK2Scan objReader = (NK2Scan)TestFiles.CreateReader(ThreeContactsNk2(), m_strFolder);
            objReader.Scan(new ScanParams());
            string strOut = Directory.CreateDirectory(Path.Combine(m_strFolder, "vcards")).FullName;

            Assert.True(objReader.ExportNK2AsVCard(strOut));
            Assert.Equal(3, Directory.GetFiles(strOut, "*.vcf").Length);
            // Files are named Recovered_Contact_N, with N counting from 1 in row order, so Bob in
            // row 1 is file 2.
            string strCard = File.ReadAllText(Path.Combine(strOut, "Recovered_Contact_2.vcf"));
            Assert.Contains("FN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:Bob O'Brien", strCard);
            Assert.Contains("EMAIL;PREF;INTERNET;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:bob@example.com", strCard);
            Assert.StartsWith("BEGIN:VCARD", strCard);
            // FN is quoted-printable UTF-8: é is the two bytes C3 A9, written =C3=A9. Carl's line
            // break becomes =0A, while his comma and quotes stay as they are.
            Assert.Contains("FN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:Ann L=C3=A9e", File.ReadAllText(Path.Combine(strOut, "Recovered_Contact_1.vcf")));
            Assert.Contains("FN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:Carl, \"C\"=0AJr", File.ReadAllText(Path.Combine(strOut, "Recovered_Contact_3.vcf")));

            // A destination folder that does not exist makes the export return false.
            Assert.False(objReader.ExportNK2AsVCard(Path.Combine(m_strFolder, "missing")));
        }

        [Fact]
        public void GetContactsFiltersByFirstLettersAnyFieldAllAndQuotes()
        {
            NK2Scan objReader = (NK2Scan)TestFiles.CreateReader(ThreeContactsNk2(), m_strFolder);
            objReader.Scan(new ScanParams());
            // Reads the Nick Name column of each returned row, in table order.
            Func<DataTable, string[]> Names = t => t.Rows.Cast<DataRow>().Select(r => r["Nick Name"].ToString()).ToArray();

            // The first argument holds first letters: B and A pick Ann and Bob, whose names begin
            // with them, and leave out Carl.
            Assert.Equal(new[] { "ann@example.org", "bob" }, Names(objReader.GetContacts("BA", null)));
            // The second argument is text matched in any field. Both example addresses match it,
            // and test.net matches only Carl.
            Assert.Equal(new[] { "ann@example.org", "bob" }, Names(objReader.GetContacts(null, "example")));
            Assert.Equal(new[] { "carl" }, Names(objReader.GetContacts(null, "test.net")));
            // #ALL# as the first argument returns every contact.
            Assert.Equal(3, objReader.GetContacts("#ALL#", null).Rows.Count);
            // A value with an apostrophe still matches. 50% matches nothing because no field holds
            // it.
            Assert.Equal(new[] { "bob" }, Names(objReader.GetContacts(null, "O'Brien")));
            Assert.Empty(Names(objReader.GetContacts(null, "50%")));
            // With neither argument, no rows come back.
            Assert.Equal(0, objReader.GetContacts(null, null).Rows.Count);
        }

        [Fact]
        public void SuggestedContactsExportSavesEachNamedContactIntoTheStore()
        {
            string strStore = Path.Combine(m_strFolder, "store");
            // The store's location comes from this environment variable, and items land in its
            // Suggested Contacts folder.
            Environment.SetEnvironmentVariable("REDEMPTION_STORE", strStore);
            // The second row has an empty display name and address. The Single call below shows
            // that only the named contact is saved.
            NK2Scan objReader = (NK2Scan)TestFiles.CreateReader(Nk2(TestFiles.Row("ann", "Ann Lee", "ann@example.org", "Ann"),
                TestFiles.Row("nobody", "", "", "")), m_strFolder);
            objReader.Scan(new ScanParams());

            Assert.True(objReader.exportAsSuggCon());
            string strItem = File.ReadAllText(Directory.GetFiles(Path.Combine(strStore, "Suggested Contacts")).Single());
            // The saved item holds the name, address and nick name as Field: value text.
            Assert.Contains("FullName: Ann Lee", strItem);
            Assert.Contains("Email1Address: ann@example.org", strItem);
            Assert.Contains("NickName: ann", strItem);
        }

        [Fact]
        public void SerializedScanRestoresIntoANewReader()
        {
            string strPath = ThreeContactsNk2();
            IReader2 objReader = TestFiles.CreateReader(strPath, m_strFolder);
            Folder objFolder;
            TestFiles.Recover(objReader, out objFolder);
            string strSaved = Path.Combine(m_strFolder, "scan.bin");
            // Serialize saves what the scan found into one file.
            Assert.True(objReader.Serialize(strSaved));

            // This reader is never scanned, so its contacts can come only from the saved file.
            IReader2 objRestored = TestFiles.CreateReader(strPath, m_strFolder);
            // A missing file makes DeSerialize return false.
            Assert.False(objRestored.DeSerialize(Path.Combine(m_strFolder, "missing.bin")));
            Assert.True(objRestored.DeSerialize(strSaved));
            // Each of the three contacts keeps its address and its byte range across the round
            // trip.
            for (int i = 0; i < 3; i++)
            {
                ContactID objId = new ContactID { strContactID = i.ToString() };
                ContactItem objBefore = objReader.GetContact(new GetParams(), objId), objAfter = objRestored.GetContact(new GetParams(), objId);
                Assert.Equal(objBefore.Email1Address, objAfter.Email1Address);
                Assert.Equal(objBefore.ContactItemData, objAfter.ContactItemData);
            }
        }

        /// <summary>
        /// A serializable type that no saved scan holds. OnDeserialized sets the static flag
        /// whenever the formatter builds an instance, so the flag shows whether DeSerialize made
        /// one.
        /// </summary>
        [Serializable]
        private class Foreign
        {
            internal static bool Made;

            [OnDeserialized]
            private void OnDeserialized(StreamingContext p_objContext)
            {
                Made = true;
            }
        }

        [Fact]
        public void DeSerializeMakesNoTypeThatASavedScanDoesNotHold()
        {
            string strSaved = Path.Combine(m_strFolder, "foreign.bin");
            using (FileStream objStream = File.Create(strSaved))
                new BinaryFormatter().Serialize(objStream, new Foreign());

            // The test passes only if DeSerialize rejects the file and Made stays false, meaning
            // no Foreign object was built.
            Assert.False(TestFiles.CreateReader(ThreeContactsNk2(), m_strFolder).DeSerialize(strSaved));
            Assert.False(Foreign.Made);
        }
    }
}
