/*
 * Builds a WabWriter for the factory interface from the path in the create parameters, and returns
 * null after logging the error when construction throws.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.WabWriter
{
    internal class WabWriterFactory:IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            string strMethodName = "CreateInstance";
            WabWriter objWriter = null;
            try
            {
                // The path becomes the writer's destination folder; it is not checked here.
                objWriter = new WabWriter(p_objCreateParam.p_strPath);
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("WabWriterFactory->" + strMethodName + " :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            { p_objCreateParam = null; }
            return objWriter;
        }
    }
}
