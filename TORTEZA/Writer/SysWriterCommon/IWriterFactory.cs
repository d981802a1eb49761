namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// The factory class that a writer plug-in holds and its host finds
    /// </summary>
    public abstract class IWriterFactory
    {
        public abstract IWriter CreateInstance(CreateWriterParams p_objCreateParam);
    }

    /// <summary>
    /// What a writer is created for
    /// </summary>
    public class CreateWriterParams
    {
        public string p_strPath;
    }
}
