/*
 * Builds a DATWriter for the writer framework from the path in the creation parameters. If
 * construction throws, the error is logged and null is returned instead of a writer.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using log4net;

namespace DATWriter
{
    class DATWriterFactory : IWriterFactory
    {
        //MethodName: CreateInstance
        //Method used to create an instance
        internal static log4net.ILog ObjLogger = LogManager.GetLogger("");

        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            string MethodName = "CreateInstance";
            DATWriter objDatwriter = null;
            try
            {
                objDatwriter = new DATWriter(p_objCreateParam.p_strPath);
            }
            catch (Exception ex)
            {
                ObjLogger.Error("DATWriterFactory->" + MethodName + " :: " + ex.Message);
            }
            return objDatwriter;
        }
    }
}
