/*
 * Runs one recovery from the command line. The reader plug-in scans the source, and the folder and
 * contacts it raises through events are gathered into objFolder and lstContacts. The contacts are
 * then printed, exported through reflection where the reader's type offers the export methods,
 * passed to the WAB writer and, given a fourth argument, to the DAT writer. Exit code 2 means bad
 * usage, 1 a failed reader step and 0 success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace ContactRecoveryHost
{
    /// <summary>
    /// Does the host program's part for the plug-ins: finds each factory by reflection, recovers the
    /// contacts of an .nk2 or .dat file and hands them on to the exports
    /// </summary>
    internal class Program
    {
        private static int Main(string[] p_strArgs)
        {
            // The source, key and output folder are required; a fourth argument, the .dat file to
            // append to, is optional.
            if (p_strArgs.Length < 3)
            {
                Console.Error.WriteLine("usage: ContactRecoveryHost.exe <source .nk2 or .dat> <key> <output folder> [<.dat to append to>]");
                return 2;
            }
            string strSource = Path.GetFullPath(p_strArgs[0]);
            string strOutput = Path.GetFullPath(p_strArgs[2]);
            IReader2 objReader;
            try
            {
                // The key goes to the factory as its own argument; this host reports an
                // ArgumentNullException as a missing key and an IOException by its message.
                objReader = CreateFactory<IReaderFactory2>("OutlookCachedContactRecovery.dll").CreateInstance(
                    new CreateParam { m_strSourcePath = strSource, m_strDestinationPath = strOutput }, p_strArgs[1]);
            }
            catch (ArgumentNullException)
            {
                Console.Error.WriteLine("No key given: the reader needs a key.");
                return 1;
            }
            catch (IOException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            if (objReader == null)
            {
                Console.Error.WriteLine(strSource + " is neither an NK2 nor a DAT file.");
                return 1;
            }
            // The exports below write into this folder; CreateDirectory does nothing when it
            // already exists.
            Directory.CreateDirectory(strOutput);

            Folder objFolder = null;
            List<ContactItem> lstContacts = new List<ContactItem>();
            // Both handlers must be attached before Scan and GetFolderItems so that nothing raised
            // is missed; if several folders are raised, objFolder keeps the last.
            objReader.eGetFolder += f => objFolder = f;
            objReader.eventContactFound += c => lstContacts.Add(c);
            if (!objReader.Scan(new ScanParams()))
            {
                Console.Error.WriteLine(strSource + " could not be scanned.");
                return 1;
            }
            objReader.GetFolderItems(new GetParams(), objFolder.m_objFolderID);
            Console.WriteLine(lstContacts.Count + " contacts recovered from " + objFolder.m_strFolderName);
            foreach (ContactItem objContact in lstContacts)
                Console.WriteLine("  " + objContact.NickName + " | " + objContact.Email1DisplayName + " | " + objContact.Email1Address);

            // Reflection finds the method only on the reader's concrete type, so readers without
            // these exports skip the block.
            if (objReader.GetType().GetMethod("ExportNK2AsCSV") != null)
            {
                string strCsv = Path.Combine(strOutput, "Contacts.csv");
                Console.WriteLine("CSV " + strCsv + ": " + Call(objReader, "ExportNK2AsCSV", strCsv));
                // The .vcf count covers every matching file in the folder, including any that were
                // there before this run.
                Console.WriteLine("vCards in " + strOutput + ": " + Call(objReader, "ExportNK2AsVCard", strOutput)
                    + " (" + Directory.GetFiles(strOutput, "*.vcf").Length + " files)");
                Console.WriteLine("Suggested Contacts: " + Call(objReader, "exportAsSuggCon"));
            }

            IWriter objWabWriter = CreateFactory<IWriterFactory>("TORTEZA.WabWriter.dll").CreateInstance(new CreateWriterParams { p_strPath = strOutput });
            objWabWriter.AddFolder(objFolder);
            // Count calls AddItem once per contact and counts only the calls that return true.
            int intWritten = lstContacts.Count(c => objWabWriter.AddItem(objFolder, new CreateParams { objGenericMsgItem = c, DestinationFolderPath = strOutput }));
            // Takes the most recently written matching file; Last throws InvalidOperationException
            // when no such file exists.
            FileInfo objWab = new DirectoryInfo(strOutput).GetFiles("OutlookContacts-*.wab").OrderBy(f => f.LastWriteTimeUtc).Last();
            Console.WriteLine("WAB " + objWab.FullName + ": " + intWritten + " of " + lstContacts.Count + " contacts written");

            if (p_strArgs.Length > 3)
            {
                string strDat = Path.GetFullPath(p_strArgs[3]);
                int intAppended = 0, intRefused = 0;
                IWriter objDatWriter = CreateFactory<IWriterFactory>("DATWriter.dll").CreateInstance(new CreateWriterParams { p_strPath = strDat });
                // Unlike the WAB count, this tally comes from the writer's events rather than from
                // AddItem's return values.
                objDatWriter.OnExportSuccess += i => intAppended++;
                objDatWriter.OnExportFailure += i => intRefused++;
                foreach (ContactItem objContact in lstContacts)
                    objDatWriter.AddItem(objFolder, new CreateParams { objGenericMsgItem = objContact, DestinationFolderPath = strDat });
                Console.WriteLine("DAT " + strDat + ": " + intAppended + " contacts appended, " + intRefused + " refused");
            }
            return 0;
        }

        /// <summary>
        /// Loads a plug-in assembly from beside the host and creates its factory class
        /// </summary>
        private static T CreateFactory<T>(string p_strAssemblyName)
        {
            // The path is resolved against the host's base directory, so the working directory
            // does not affect where plug-ins are found.
            Assembly objAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_strAssemblyName));
            // Single throws unless exactly one type in the assembly is assignable to T, and
            // Activator needs that type to have a public parameterless constructor.
            return (T)Activator.CreateInstance(objAssembly.GetTypes().Single(t => typeof(T).IsAssignableFrom(t)));
        }

        private static object Call(object p_objTarget, string p_strMethod, params object[] p_objArgs)
        {
            // GetMethod returns null for a missing name, so the Invoke call then throws;
            // exceptions raised inside the method arrive wrapped in a TargetInvocationException.
            return p_objTarget.GetType().GetMethod(p_strMethod).Invoke(p_objTarget, p_objArgs);
        }
    }
}
