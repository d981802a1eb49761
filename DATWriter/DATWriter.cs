/*
 * Appends one contact record at a time to a .dat output file. It copies a byte range from a source
 * file into the destination, just before the destination's last 12 bytes, then increments the
 * contact count stored at byte offset 12. The factory builds the writer from a path. Callers then
 * use AddItem, the only add method here that does work, and get the outcome through the success or
 * failure event it raises. A static flag shared by all instances limits the 1000-contact alert to
 * one showing.
 */
using System;
using System.Collections.Generic;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using TORTEZA.SysMessagingItems;
using System.Runtime.InteropServices;
using log4net;

namespace DATWriter
{
    class DATWriter: IWriter
    {
        string CLASS_NAME;
        /// <summary>
        /// Shared by every instance; errors are logged with CLASS_NAME and the method name as a
        /// prefix.
        /// </summary>
        internal static log4net.ILog ObjLogger = LogManager.GetLogger("");
        string m_DestinationFolderPath = null;
        /// <summary>
        /// A new identity for each writer, created in the constructor and returned unchanged by
        /// GetWriterID.
        /// </summary>
        Guid m_Guid;
        public DATWriter(string p_DestPath)
        {
            CLASS_NAME = "DATWriter";
            try
            {
                this.m_DestinationFolderPath = p_DestPath;
                m_Guid = Guid.NewGuid();
            }
            catch (Exception ex)
            {
                ObjLogger.Error(CLASS_NAME + "->" + "DATWriter :: " + ex.Message);
            }

        }

        /// <summary>
        /// MethodName: AddFolder
        /// Method used to Create a folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <returns>true if success else false</returns>
        public bool AddFolder(Folder p_objFolder)
        {
            // Folders are not created by this writer; a call throws instead of returning false.
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// MethodName: AddFolderItems
        /// Method used add items to a folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objItems">Items</param>
        /// <returns>true if success else false</returns>
        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            // Batch adds are unsupported too, so items go in one at a time through AddItem.
            throw new NotSupportedException();
        }

        /// <summary>
        /// MethodName: AddFolderItems
        /// Method used to Add a List of Items to an existing Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objParams">Item</param>
        /// <returns>true if success else false</returns>
        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Static, so every writer shares it: it becomes false the first time the contact limit is
        /// hit, and nothing here sets it back to true.
        /// </summary>
        public static bool flag = true;
        /// <summary>
        /// MethodName: AddItem
        /// Method used to Add a Item into an existing Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objParams">Item</param>
        /// <returns>true if success else false</returns>
        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            
            string MethodName = "AddItem";
            // Created before the try so the catch block can still raise the failure event with
            // whatever paths were set before the error.
            ItemInfo objItemInfo = new ItemInfo();
            try
            {
                int startValue = 0;
                int endValue = 0;
                // A cast to ContactItem that fails, or data without a "start,end" pair of
                // integers, throws into the catch and returns false.
                ContactItem Citem = (ContactItem)p_objParams.objGenericMsgItem;
                string[] data = Citem.ContactItemData.Split(',');
                // The trim changes the caller's Folder object itself, and the trimmed path names
                // the source file that is read below.
                p_objFolder.m_folderPath = p_objFolder.m_folderPath.TrimStart('\\');
                objItemInfo.FolderPath = p_objFolder.m_folderPath;
                objItemInfo.OriginalFilePath = p_objFolder.m_folderPath;
                objItemInfo.Type = ItemType.Contact;
                objItemInfo.SavedFilePath = p_objParams.DestinationFolderPath;
                startValue = Int32.Parse(data[0]);
                endValue = Int32.Parse(data[1]);
                //to update the no of contacts
                System.IO.FileStream fsDest = System.IO.File.Open(p_objParams.DestinationFolderPath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
                // The whole destination is held in memory; the new file is built from this copy
                // and written back in one step.
                byte[] buffDest = new byte[fsDest.Length];
                fsDest.Read(buffDest, 0, (int)fsDest.Length);
                fsDest.Close();
                System.IO.BinaryReader bReader = new System.IO.BinaryReader(new System.IO.FileStream(p_objParams.DestinationFolderPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None));
                // Skipping 12 bytes puts the reader at the Int32 contact count stored at offset
                // 12, the same offset rewritten after the copy.
                bReader.ReadBytes(12);
                int noOfContacts = bReader.ReadInt32();
                bReader.Close();

                // With 999 contacts the check is 1000 > 1000, which is false, so the add goes
                // ahead; with 1000 it is 1001 > 1000, and the method fails without writing either
                // file.
                if (noOfContacts + 1 > 1000)
                {
                    if (flag)
                    {
                        flag = false;
                       

                        GalneVan.Tools.SysUtil.ShowAlert("Prinovex", "Outlook Cached Contacts Recovery", ".dat file cannot exceed 1000 contact at once", GalneVan.Tools.Choice.OK, GalneVan.Tools.IconType.Error);
                    }
                    RaiseOnExportFailure(objItemInfo);
                    return false;
                }
                fsDest = System.IO.File.OpenRead(p_objFolder.m_folderPath);
                byte[] buff = new byte[fsDest.Length];
                fsDest.Read(buff, 0, (int)fsDest.Length);
                fsDest.Close();
               


                {
                    int count = 0;
                    // The range is 1-based and inclusive: data "5,8" gives a 4-byte array filled
                    // from buff[4] through buff[7]. A start of 0, or an end past the source
                    // length, throws into the catch.
                    byte[] copyFileData = new byte[endValue - startValue + 1];

                    for (int i = (startValue - 1); i < endValue; i++)
                    {
                        copyFileData[count] = buff[i];
                        count++;
                    }

                    // The new layout is the destination without its last 12 bytes, then the
                    // record, then those 12 bytes. For example, a 100-byte destination and a
                    // 4-byte record give 104 bytes: the record sits at 88 to 91, and the old bytes
                    // 88 to 99 move to 92 to 103.
                    byte[] arrayBytes = new byte[buffDest.Length + copyFileData.Length];

                    count = 0;

                    for (int i = 0; i < buffDest.Length - 12; i++)
                    {
                        arrayBytes[i] = buffDest[i];
                        count++;
                    }

                    for (int i = 0; i < copyFileData.Length; i++)
                    {
                        arrayBytes[count] = copyFileData[i];
                        count++;
                    }

                    for (int i = buffDest.Length - 12; i < buffDest.Length; i++)
                    {
                        arrayBytes[count] = buffDest[i];
                        count++;
                    }

                    noOfContacts++;

                    // The rebuilt file is written first, and the incremented count is then patched
                    // in at offset 12 so the header counts the record just added.
                    System.IO.File.WriteAllBytes(p_objParams.DestinationFolderPath, arrayBytes);

                    System.IO.BinaryWriter updateNoOfContacts = new System.IO.BinaryWriter(new System.IO.FileStream(p_objParams.DestinationFolderPath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite));
                    updateNoOfContacts.BaseStream.Seek(12, System.IO.SeekOrigin.Begin);
                    updateNoOfContacts.Write(noOfContacts);
                    updateNoOfContacts.Close(); 
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from casting, parsing, indexing or file access, is logged
                // and reported through the failure event with a false result instead of being
                // rethrown.
                ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + ex.Message);
                RaiseOnExportFailure(objItemInfo);
                return false;
            }
            RaiseOnExportSuccess(objItemInfo);
            return true;
        }
        /// <summary>
        /// MethodName: GetWriterID
        /// Get GUID
        /// </summary>
        /// <returns>return guid</returns>
        public Guid GetWriterID()
        {
            return m_Guid;
        }
     
        /// <summary>
        /// method used UnRegister All Existing Events
        /// </summary>
        public void Release()
        { }
        /// <summary>
        /// method to Raise On Export Success Event
        /// </summary>
        /// <param name="p_Info"></param>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            // Each Raise method calls its event only when a handler is attached, so raising with
            // no subscribers does nothing.
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        /// <summary>
        /// method to Raise On Export Failure Event
        /// </summary>
        /// <param name="p_Info"></param>
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        /// <summary>
        /// method to Raise On Export Drive Full Event
        /// </summary>
        public void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }

        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (onExportFileNameChanged != null)
            {
                onExportFileNameChanged(p_objEptFileInfo);
            }
        }
        //event to raise on export results
        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportDriveFull OnExportDriveFull;
        public event ExportFileNameChanged onExportFileNameChanged;
        /// <summary>
        /// Stores the last value given to DiskFullContinue; the property getter does not read it.
        /// </summary>
        public bool m_blDiskFullContinue = false;
        #region
        /// <summary>
        /// Method used Allow the writer to continue writing disk is full
        /// </summary>
        public bool DiskFullContinue
        {
            get
            { 
                // Returns true whatever was assigned, so callers always see continue-on-disk-full
                // as enabled.
                return true;  
            }
            set
            {
                this.m_blDiskFullContinue = value;
            }
        }
        #endregion
    }
}
