using System;
using System.Collections.Generic;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;

namespace DATWriter
{
    /// <summary>
    /// Base for writers that create output folders and add items to them. Implementations report
    /// failure by returning false, not by throwing. Release unregisters all delegates, so call it
    /// once a writer is no longer used. Items can be added as ready GenericMessageItem objects or
    /// as CreateParams, one at a time or as an array.
    /// </summary>
    public abstract class DATManager
    {
        string CLASS_NAME;

        protected DATManager()
        {
            CLASS_NAME = "DATManager";
        }

        /// <summary>
        /// method used Allow the writer to continue writing disk is full
        /// </summary>
        public bool m_blDiskFullContinue;
        public bool DiskFullContinue
        {
            get
            { 
                return true;  
            }
            set
            {
                this.m_blDiskFullContinue = value;
            }
        }

        /// <summary>
        /// MethodName: AddFolder
        /// Method used to Create a new Output Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <returns>true if success else false</returns>
        public abstract bool AddFolder(Folder p_objFolder);
        /// <summary>
        /// MethodName: AddFolderItems
        /// Method used to Add Item to Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objItems">Items</param>
        /// <returns>true if success else false</returns>
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        /// <summary>
        /// MethodName:AddFolderItems
        /// Method used to Add a List of Items to an existing Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objParams">Item</param>
        /// <returns>true if success else false</returns>
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        /// <summary>
        /// MethodName: AddItem 
        /// Method used to Add a Item into an existing Folder
        /// </summary>
        /// <param name="p_objFolder">Folder</param>
        /// <param name="p_objParams">Item</param>
        /// <returns>true if success else false</returns>
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        /// <summary>
        /// MethodName: GetWriterID
        /// Get GUID
        /// </summary>
        /// <returns>return guid</returns>
        public abstract Guid GetWriterID();
        /// <summary>
        /// MethodName: Release
        /// Method to Unregister All Delegates
        /// </summary>
        public abstract void Release();
     


    }
}
