using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    public delegate void ExportSuccess(ItemInfo p_Info);
    public delegate void ExportFailure(ItemInfo p_Info);
    public delegate void ExportDriveFull();
    public delegate void ExportFileNameChanged(ExportFileInfo p_objEptFileInfo);

    /// <summary>
    /// A writer plug-in: puts the items that a reader recovered into its destination
    /// </summary>
    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;
        event ExportFailure OnExportFailure;
        event ExportDriveFull OnExportDriveFull;
        event ExportFileNameChanged onExportFileNameChanged;

        bool DiskFullContinue { get; set; }

        bool AddFolder(Folder p_objFolder);
        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        Guid GetWriterID();
        void Release();
        void RaiseOnExportSuccess(ItemInfo p_Info);
        void RaiseOnExportFailure(ItemInfo p_Info);
        void RaiseOnExportDriveFull();
        void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo);
    }

    /// <summary>
    /// An item to write and where it goes
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string DestinationFolderPath;
    }

    /// <summary>
    /// What a writer reports of an item it wrote or could not write
    /// </summary>
    public class ItemInfo
    {
        public string FolderPath;
        public string OriginalFilePath;
        public string SavedFilePath;
        public ItemType Type;
    }

    /// <summary>
    /// The kinds of item a writer reports
    /// </summary>
    public enum ItemType
    {
        Contact
    }

    /// <summary>
    /// What a writer reports when it changes an output file's name
    /// </summary>
    public class ExportFileInfo
    {
    }
}
