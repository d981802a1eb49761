/*
 * Picks a reader for a source file by its leading bytes. The first 12 bytes are read as uppercase
 * hex without dashes and compared with two fixed signatures, choosing NK2Scan or DatAnalyser built
 * from the same source, destination and key, or null when neither matches.
 */
using System;
using System.Data.OleDb;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using log4net;
using log4net.Core;

namespace OutlookCachedContactRecovery 
{
    class OutlookCachedContactFactoryClass : IReaderFactory2
    {
        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey)) throw new ArgumentNullException("p_strkey");

            // FileShare.None opens the file exclusively, so this throws if another handle already
            // holds it.
            BinaryReader reader = new BinaryReader(new FileStream(p_objCreateInstanceParams.m_strSourcePath, FileMode.Open, FileAccess.Read, FileShare.None));
            reader.BaseStream.Position = 0;
            // A file shorter than 12 bytes gives a shorter hex string that matches neither
            // signature, so the method returns null.
            var bytes = reader.ReadBytes(12);
            var hex = BitConverter.ToString(bytes).Replace("-", "");
            reader.Close();

            if (hex.Equals("0DF0ADBA0A00000001000000"))
            {
                return new NK2Scan(
                    p_objCreateInstanceParams.m_strSourcePath,
                    p_objCreateInstanceParams.m_strDestinationPath,
                    p_strkey);
            }
            if (hex.Equals("0DF0ADBA0C00000000000000"))
            {
                return new DatAnalyser(
                    p_objCreateInstanceParams.m_strSourcePath,
                    p_objCreateInstanceParams.m_strDestinationPath,
                    p_strkey);
            }

            return null;
        }
    }
}
