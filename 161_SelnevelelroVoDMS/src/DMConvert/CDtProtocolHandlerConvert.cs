using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.DMConvert;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// The ProtecolHandler for IIDMS cations.
    /// </summary>
    public class CDtProtocolHandlerConvert : IDtProtocolHandlerDMSV420
    {
        #region Constants
        /// <summary>
        /// Plugin version constants.
        /// </summary>
        internal const string PLUGIN_VERSION = "3.1";

        /// <summary>
        /// Plugin folder constants.
        /// </summary>
        internal const string PLUGIN_FOLDER = "Convert";

        /// <summary>
        /// ADDIN plugin version constants.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.2.5.0";
        #endregion

        #region Fields
        /// <summary>
        /// IIDMS Core class.
        /// </summary>
        private CDtProtocolHandlerConvertCore protocolHandler;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtProtocolHandlerConvert()
        {
            // Each handler owns its own core instance, and CabinetPath and AuthObject are stored
            // only in that core. Every supported operation below is a thin wrapper: it logs a
            // start entry, forwards to this core, and writes an end entry in a finally block.
            this.protocolHandler = new CDtProtocolHandlerConvertCore();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Dms cabinet path.
        /// </summary>
        public string CabinetPath
        {
            // This is read by every start entry that prints "CabinetPath=". Set it before calling
            // an operation if the log is to show which cabinet was used.
            get { return this.protocolHandler.CabinetPath; }
            // The value is stored in the core only. This class keeps no copy, so the getter always
            // reflects what the core holds.
            set { this.protocolHandler.CabinetPath = value; }
        }

        /// <summary>
        /// Authentication object by Dms information.
        /// </summary>
        public object AuthObject
        {
            // The value is passed through unchanged as an object. This class never inspects the
            // authentication value.
            get { return this.protocolHandler.AuthObject; }
            set { this.protocolHandler.AuthObject = value; }
        }

        /// <summary>
        /// Dms process mode type.
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// Is Dms RecycleBin is Use.
        /// </summary>
        private int m_recycleBinUsed;
        /// <summary>
        /// CabinetPath and AuthObject live in the core, but this value is kept in this class and
        /// not handed to the core. No method here reads it. Delete takes its recycle-bin choice
        /// from its own argument instead.
        /// </summary>
        public int RecycleBinUsed
        {
            get
            {
                return m_recycleBinUsed;
            }

            set
            {
                m_recycleBinUsed = value;
            }
        }
        #endregion

        #region IDtProtocolHandlerDMS Method
        /// <summary>
        /// Check In processing.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Item for uploading.</param>
        /// <param name="i_versionType">Check In version type.</param>
        /// <param name="i_checkinComment">Check In comment.</param>
        /// <returns>Check Incheckout item info.</returns>
        [CDtApiId("CNV", "17")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment)
        {
            // Most unsupported operations throw before any log entry is written, so a call to
            // CheckIn leaves no start or end record. The file-watcher methods further down throw
            // inside try, so their start and end entries are still logged.
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Check Out processing.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Checkout object.</param>
        [CDtApiId("CNV", "18")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// Create a new folder.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_newItem">Information of item to create.</param>
        [CDtApiId("CNV", "10")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateFolder(CDtItem i_newItem)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Delete a file/folder.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Delete object.</param>
        /// <param name="i_force">Control flag for force delete.</param>
        /// <param name="i_RecycleBinOperation">TargetRecycleBin.</param>
        [CDtApiId("CNV", "11")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // The start entry is written before the try. If writing it throws, the core is not
            // called and no end entry follows.
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_item=[{0}] i_force=[{1}] i_recycleBinOperation=[{2}]",
                i_item,
                i_force,
                i_RecycleBinOperation);
            
            // The finally pairs every start entry with an end entry even when the core throws.
            // There is no catch, so the exception reaches the caller unchanged.
            try
            {
                // The interface passes the recycle-bin choice as an int. The cast to
                // DtRecycleBinOperation does not check the value against the enum's defined
                // members, so any number, including one with no named member, reaches the core as
                // is.
                this.protocolHandler.Delete(i_item, i_force, (DtRecycleBinOperation)i_RecycleBinOperation);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Delete recycle bin item list.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_deleteItems">Delete item list.</param>
        [CDtApiId("CNV", "25")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // Only the cabinet path is logged, not the items, so the log does not show which or
            // how many recycle-bin entries were requested.
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                // The list is forwarded as given. Null and empty lists are left to the core.
                this.protocolHandler.DeleteRecycleBinItems(i_deleteItems);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Delete all of recycle bin items.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        [CDtApiId("CNV", "26")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRecycleBinItemsAll()
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // String concatenation turns a null CabinetPath into an empty string, so an unset path
            // logs as "CabinetPath=" with nothing after it.
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                // This empties the recycle bin of the cabinet set in CabinetPath. No item filter
                // applies.
                this.protocolHandler.DeleteRecycleBinItemsAll();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// Download.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_sourceItem">Source item information.</param>
        /// <param name="i_destPath">Destination physical path.</param>
        /// <param name="i_force">Control flag for force delete.</param>
        [CDtApiId("CNV", "16")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_sourceItem=[{0}] i_destPath=[{1}] i_force=[{2}]",
                i_sourceItem,
                i_destPath,
                i_force);
            
            try
            {
                // i_force is forwarded unchanged. How an existing file at i_destPath is treated is
                // decided by the core.
                this.protocolHandler.Download(i_sourceItem, i_destPath, i_force);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Download specific version item.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Source item information.</param>
        /// <param name="i_destPath">Destination physical path.</param>
        /// <param name="i_versionValue">Versions value.</param>
        /// <param name="i_force">Control flag for force delete.</param>
        [CDtApiId("CNV", "22")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Get cabinet capabilities.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <returns>List of cabinet capabilities.</returns>
        [CDtApiId("CNV", "01")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtCabinetCapability GetCabinetCapability()
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                // The return expression is evaluated before the finally runs, so the end entry is
                // written only after the core has produced the capability object.
                return this.protocolHandler.GetCabinetCapability();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get cabinet property list.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <returns>List of cabinet Property.</returns>
        [CDtApiId("CNV", "02")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                return this.protocolHandler.GetCabinetProperties();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get extension item properties.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <returns>List of extension item property.</returns>
        [CDtApiId("CNV", "05")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                return this.protocolHandler.GetExtensionItemProperties();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get cabinets item list.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_folder">Folder object path to acquire child items.</param>
        /// <param name="i_requestingProperties">Requesting properties list for client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail record.</param>
        /// <param name="i_maxCount">MaxCount per one acquire.</param>
        /// <param name="io_pagingKey">PagingKey.</param>
        /// <returns>List of item property to acquire.</returns>
        [CDtApiId("CNV", "06")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> GetItemList(
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // The paging key is logged as it arrives. The value the core writes back is not
            // logged, so the start entry of the next call is the place to see it.
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_folder.Location=[{0}]" +
                "i_thumbnaisRequest=[{1}]" +
                "i_maxCount=[{2}]" +
                "io_pagingKey=[{3}]",
                i_folder,
                i_thumbnailsRequest,
                i_maxCount,
                io_pagingKey);
            
            try
            {
                // io_pagingKey is passed by reference so the core can hand back the key for the
                // next page. To continue the listing, the caller passes the key it got back on its
                // following call.
                return this.protocolHandler.GetItemList(i_folder,
                    i_requestingProperties,
                    i_thumbnailsRequest,
                    i_maxCount,
                    ref io_pagingKey);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get cabinets item properties.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_requestingProperties">Requesting properties list for client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail record.</param>
        /// <param name="i_item">Item path to acquire properties.</param>
        /// <returns>List of item property to acquire.</returns>
        [CDtApiId("CNV", "07")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItemProperty> GetItemProperties(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_thumbnaisRequest=[{0}]" +
                "i_item=[{1}]",
                i_thumbnailsRequest,
                i_item);
            
            try
            {
                // GetItemProperties and GetItem take the same arguments in the same order. The
                // first returns a property list, and GetItem below returns a single item.
                return this.protocolHandler.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get cabinets item
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_requestingProperties">Requesting properties list for client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail record.</param>
        /// <param name="i_item">Item path to acquire properties.</param>
        /// <returns>List of item property to acquire.</returns>
        [CDtApiId("CNV", "08")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtItem GetItem(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_thumbnaisRequest=[{0}]" +
                "i_item=[{1}]",
                i_thumbnailsRequest,
                i_item);
            
            try
            {
                // The item the core returns is passed to the caller as is. This wrapper adds only
                // the log entries.
                return this.protocolHandler.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get item property definitions.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <returns>List of item property difinitions.</returns>
        [CDtApiId("CNV", "04")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                return this.protocolHandler.GetItemPropertyDefinitions();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get recycle bin item list.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_maxCount">Max count for acquire.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <returns></returns>
        [CDtApiId("CNV", "23")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // This follows the same paging pattern as GetItemList. The start entry shows the
            // incoming key, and the updated key comes back through the ref argument.
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "i_maxCount=[{0}]io_pagingKey=[{1}]", i_maxCount, io_pagingKey);
            
            try
            {
                return this.protocolHandler.GetRecycleBinItemList(i_maxCount, ref io_pagingKey);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get item version history.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Item to acquire histories.</param>
        /// <returns>List of version history.</returns>
        [CDtApiId("CNV", "20")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Inner copy.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_sourceItem">Source item informatin.</param>
        /// <param name="i_destItem">Destinetion item information.</param>
        /// <param name="i_force">Force delete control flag.</param>
        [CDtApiId("CNV", "14")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Inner Copy
        /// </summary>
        /// <param name="i_sourceItem">Source item</param>
        /// <param name="i_destItem">Destinetion item</param>
        /// <param name="i_force">Overwrite flag</param>
        /// <param name="i_rootPath">root path</param>
        /// <param name="i_properties">property list</param>
        [CDtApiId("CNV", "51")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Inner move.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_sourceItem">Source item informatin.</param>
        /// <param name="i_destItem">Destinetion item information.</param>
        /// <param name="i_force">Force delete control flag.</param>
        [CDtApiId("CNV", "13")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// Inner move.
        /// </summary>
        /// <param name="i_sourceItem">Source item</param>
        /// <param name="i_destItem">Destinetion item</param>
        /// <param name="i_force">Overwrite flag</param>
        /// <param name="i_rootPath">root path</param>
        /// <param name="i_properties">property list</param>
        [CDtApiId("CNV", "50")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// Restore revycle bin items.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_restoreItems">Restore item list.</param>
        [CDtApiId("CNV", "24")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                // The list is forwarded without progress or cancellation. Null and empty lists are
                // left to the core to handle.
                this.protocolHandler.RestoreRecycleBinItems(i_restoreItems);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Restore version item.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Item to restore.</param>
        /// <param name="i_versionValue">Version values.</param>
        [CDtApiId("CNV", "21")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestoreVersion(CDtItem i_item, string i_versionValue)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Undo Check Out. 
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Target item.</param>
        [CDtApiId("CNV", "19")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UndoCheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Update cabinet property value.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_requestingProperties">Requesting properties list.</param>
        [CDtApiId("CNV", "03")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Update item property value.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_item">Object item location.</param>
        /// <param name="i_properties">Requesting properties list.</param>
        [CDtApiId("CNV", "09")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// Upload.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_sourcePath">Source Physical path.</param>
        /// <param name="i_destItem">Destination Item information.</param>
        /// <param name="i_force">Force delete control flag.</param>
        /// <param name="i_properties">Updating property list.</param>
        [CDtApiId("CNV", "15")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// Get DirectReference
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>DirectReference</returns>
        [CDtApiId("CNV", "33")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            // The item is joined by concatenation rather than a format argument. A null item
            // therefore logs as "i_item=" with nothing after it.
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "i_item=" + i_item);

            try
            {
                // This is called as a static member of the core, so the result does not depend on
                // this instance's CabinetPath or AuthObject. It is the same for any handler given
                // the same item.
                return CDtProtocolHandlerConvertCore.GetDirectReferencePath(i_item);
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// Get Name Restriction
        /// </summary>
        /// <returns>Name Restriction</returns>
        [CDtApiId("CNV", "35")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetNameRestrict()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);

            try
            {
                return this.protocolHandler.GetNameRestrict();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        ///  Can Remove
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>True or False</returns>
        [CDtApiId("CNV", "36")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanRemove(CDtItem i_item)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "i_item=[{0}]",i_item);

            try
            {
                // The answer comes entirely from the core. This wrapper adds only logging and does
                // not check the item first.
                return this.protocolHandler.CanRemove(i_item);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// Connect
        /// </summary>
        [CDtApiId("CNV", "38")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);

            try
            {
                // Connect forwards to the core, while Disconnect below does not, so a connection
                // opened here is not closed through this class.
                this.protocolHandler.Connect();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// Disconnect
        /// </summary>
        [CDtApiId("CNV", "39")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Disconnect()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);

            // The try block is empty, so Disconnect writes only its start and end entries. It
            // leaves the core, its CabinetPath and its AuthObject as they are, whereas Connect
            // above does call the core.
            try
            {
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// AttributeSearch.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition</param>
        /// <param name="i_folder">Acquiring Target Item</param>
        /// <param name="i_requestingProperties">Requesting property list</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
        [CDtApiId("CNV", "27")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            // io_cancel is logged with its value on entry. A change made by the core during the
            // search is not in the log.
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                "i_folder=[{0}]" +
                "i_requestingProperties=[{1}]" +
                "i_thumbnaisRequest=[{2}]" +
                "i_maxCount=[{3}]" +
                "io_pagingKey=[{4}]" +
                "io_cancel=[{5}]",
                i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel);

            try
            {
                // Both io_pagingKey and io_cancel are passed by reference, so the core can return
                // the next page key and change the cancel flag the caller sees.
                return this.protocolHandler.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// AttributeSearchDirectly
        /// </summary>
        /// <param name="i_searchCondition">i_searchCondition</param>
        /// <param name="i_folder">i_folder</param>
        /// <param name="i_requestingProperties">i_requestingProperties</param>
        /// <param name="i_thumbnailsRequest">i_thumbnailsRequest</param>
        /// <param name="i_maxCount">i_maxCount</param>
        /// <param name="io_pagingKey">io_pagingKey</param>
        /// <param name="io_cancel">io_cancel</param>
        /// <returns>CDtItem List</returns>
        [CDtApiId("CNV", "28")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// FullTextSearch.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition</param>
        /// <param name="i_folder">Acquiring Target Item</param>
        /// <param name="i_requestingProperties">Requesting property list</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
        [CDtApiId("CNV", "29")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }
        /// <summary>
        /// SimpleSearch.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition</param>
        /// <param name="i_folder">Acquiring Target Item</param>
        /// <param name="i_requestingProperties">Requesting property list</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
        [CDtApiId("CNV", "36")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                "i_folder=[{0}]" +
                "i_requestingProperties=[{1}]" +
                "i_thumbnaisRequest=[{2}]" +
                "i_maxCount=[{3}]" +
                "io_pagingKey=[{4}]" +
                "io_cancel=[{5}]",
                i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel);

            try
            {
                // The core's SimpleSearch takes no cancel flag. io_cancel is only written to the
                // start entry and comes back to the caller exactly as it was passed in.
                return this.protocolHandler.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// GetSearchCapability.
        /// </summary>
        /// <returns>Search Capability List.</returns>
        [CDtApiId("CNV", "31")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSearchCapability()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);

            try
            {
                return this.protocolHandler.GetSearchCapability();
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }
        /// <summary>
        /// DeleteRecycleBinItemsAll
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        [CDtApiId("CNV", "26")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            // The item argument is not used. This overload shares API id 26 with the parameterless
            // version, and the log entries are written once, inside that method.
            DeleteRecycleBinItemsAll();
        }

        /// <summary>
        /// GetCabinetCapability
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>CabinetCapability</returns>
        [CDtApiId("CNV", "01")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            // The item argument is not used. The result and the log entries come from the
            // parameterless GetCabinetCapability.
            return GetCabinetCapability();
        }

        /// <summary>
        /// GetCabinetProperties
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>CDtItemProperty List</returns>
        [CDtApiId("CNV", "02")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            // The item argument is not used. The list is the same one the parameterless overload
            // returns for the current cabinet.
            return GetCabinetProperties();
        }

        /// <summary>
        /// GetExtensionItemProperties
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>CDtItemProperty List</returns>
        [CDtApiId("CNV", "05")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            // The item argument is not used. The result comes from the parameterless
            // GetExtensionItemProperties.
            return GetExtensionItemProperties();
        }

        /// <summary>
        /// GetItemPropertyDefinitions
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>CDtCabinetItemPropertyDefinition</returns>
        [CDtApiId("CNV", "04")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
        {
            // The item argument is not used. The definitions come from the parameterless overload
            // for the current CabinetPath.
            return GetItemPropertyDefinitions();
        }
        /// <summary>
        /// Add file system watcher.
        /// </summary>
        /// <remarks>This method isn't supported by Convert protocol handler at this time.</remarks>
        /// <param name="i_path">the path to monitor.</param>
        /// <param name="i_notifyFilter">the file and folder property to monitor.</param>
        /// <param name="i_eventHandler">the event handler.</param>
        /// <param name="i_option">the option to monitor.</param>
        [CDtApiId("CNV", "40")]
        public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option)
        {
            // The arguments, including the event handler, are only logged. No watcher is
            // registered and the handler is never attached, so it is never invoked.
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_path=[{0}]" +
                "i_notifyFilter=[{1}]" +
                "i_eventHandler=[{2}]" +
                "i_option=[{3}]",
                i_path,
                i_notifyFilter,
                i_eventHandler,
                i_option);
            
            try
            {
                // The throw sits inside try so that the finally still writes the end entry. The
                // caller always receives the not-implemented exception after both entries are in
                // the log.
                throw CDtDMSNotImplementedException.NewInstance("IIDMS(Convert Cabinet ProtocolHandler) doesn't support this method.");
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// remove file system watcher.
        /// </summary>
        /// <remarks>This method isn't supported by IIDMS protocol handler at this time.</remarks>
        /// <param name="i_path">the path to monitor.</param>
        [CDtApiId("CNV", "41")]
        public void RemoveFileSystemWatcher(string i_path)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "i_path=[{0}]",
                i_path);
            
            try
            {
                throw CDtDMSNotImplementedException.NewInstance("IIDMS(Convert Cabinet ProtocolHandler) doesn't support this method.");
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Clear file system watcher.
        /// </summary>
        /// <remarks>This method isn't supported by IIDMS protocol handler at this time.</remarks>
        [CDtApiId("CNV", "42")]
        public void ClearFileSystemWatcher()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                throw CDtDMSNotImplementedException.NewInstance("IIDMS(Convert Cabinet ProtocolHandler) doesn't support this method.");
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Get file system watcher path list.
        /// </summary>
        /// <remarks>This method isn't supported by IIDMS protocol handler at this time.</remarks>
        /// <returns>the path list.</returns>
        [CDtApiId("CNV", "43")]
        public IList<string> GetFileSystemWatcherPathList()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName, "CabinetPath=" + CabinetPath);
            
            try
            {
                // This throws rather than returning an empty list, so a caller cannot mistake "not
                // supported" for "no paths are being watched".
                throw CDtDMSNotImplementedException.NewInstance("IIDMS(Convert Cabinet ProtocolHandler) doesn't support this method.");
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Whether it can use extenstion funciton or not.
        /// </summary>
        /// <param name="i_protocolHandler">the target IIDMS protocol handler.</param>
        /// <param name="i_option">the option.</param>
        /// <returns>true : Yes. false : No.</returns>
        [CDtApiId("CNV", "44")]
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
        {
            // The arguments are only logged. The answer does not depend on the target handler or
            // the option.
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(
                funcName,
                "CabinetPath=[{0}]" +
                "i_protocolHandler=[{1}]" +
                "i_option=[{2}]",
                CabinetPath,
                i_protocolHandler,
                i_option);

            try
            {
                // Always return false.
                return false;
            }
            finally
            {
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// The extension function of the move between different types of IIDMS cabinets.
        /// <remarks>This method isn't recommended because it runs more than normal move method.</remarks>
        /// </summary>
        /// <param name="i_sourceItem">the source item.</param>
        /// <param name="i_destItem">the destination item.</param>
        /// <param name="i_force">over write option.</param>
        /// <param name="i_option">the option.</param>
        [CDtApiId("CNV", "45")]
        public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            // ExtensionMove and ExtensionCopy both throw, which matches CanUseExtensionFunction
            // answering false for every input.
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by convert protocolhandler.");
        }

        /// <summary>
        /// The extension function of the copy between different types of IIDMS cabinets.
        /// <remarks>This method isn't recommended because it runs more than normal copy method.</remarks>
        /// </summary>
        /// <param name="i_sourceItem">the source item.</param>
        /// <param name="i_destItem">the destination item.</param>
        /// <param name="i_force">over write option.</param>
        /// <param name="i_option">the option.</param>
        [CDtApiId("CNV", "46")]
        public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(CNV Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// Get plugin version.
        /// </summary>
        /// <returns>The plugin version.</returns>
        public string GetPluginVersion()
        {
            // This returns ADDIN_PLUGIN_VERSION, not PLUGIN_VERSION. The two constants hold
            // different values, and only this one is reported here.
            return CDtProtocolHandlerConvert.ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// Attribute search with DB usage.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition.</param>
        /// <param name="i_folder">Acquiring Target Item.</param>
        /// <param name="i_requestingProperties">Requesting property list.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting.</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="i_usedDB">Used DB.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
        [CDtApiId("CNV", "48")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            // GetCurrentMethod().Name yields only the method name, so every AttributeSearch
            // overload logs as "AttributeSearch". The presence of i_usedDB in the arguments is
            // what tells the entries apart.
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                "i_folder=[{0}]" +
                "i_requestingProperties=[{1}]" +
                "i_thumbnaisRequest=[{2}]" +
                "i_maxCount=[{3}]" +
                "i_usedDB=[{4}]" +
                "io_pagingKey=[{5}]" +
                "io_cancel=[{6}]",
                i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel);

            try
            {
                // i_usedDB appears in the start entry but is not passed on. The core call is the
                // same as in the overload without it, so the flag does not change the result.
                return this.protocolHandler.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Simple search with DB usage.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition.</param>
        /// <param name="i_folder">Acquiring Target Item.</param>
        /// <param name="i_requestingProperties">Requesting property list.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting.</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="i_usedDB">Used DB.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
        [CDtApiId("CNV", "49")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                "i_folder=[{0}]" +
                "i_requestingProperties=[{1}]" +
                "i_thumbnaisRequest=[{2}]" +
                "i_maxCount=[{3}]" +
                "i_maxCount=[{4}]" +
                "io_pagingKey=[{5}]" +
                "io_cancel=[{6}]",
                i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel);

            try
            {
                // As in the overload without i_usedDB, the core receives neither i_usedDB nor
                // io_cancel. The flag and the cancel value are only logged.
                return this.protocolHandler.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// DB除外フォルダか？の判定を取得します
        /// </summary>
        /// <param name="i_folderPath">Target folder path.</param>
        /// <returns></returns>
        [CDtApiId("CNV", "52")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDBExcludeFolder(string i_folderPath)
        {
            // CNVの場合は常にfalseを返す。
            return false;
        }

        /// <summary>
        /// An outer move is never reported as replaceable by an inner move, whatever the source and
        /// destination handler types are. The type names are neither examined nor logged.
        /// </summary>
        [CDtApiId("CNV", "53")]
        public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType,
                string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                "i_protocolHandler=[{0}]" + i_destProtocolHandler);

            try
            {
                return false;
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Simple search with index.
        /// </summary>
        /// <param name="i_searchCondition">Seach condition.</param>
        /// <param name="i_folder">Acquiring Target Item.</param>
        /// <param name="i_requestingProperties">Requesting property list.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail setting.</param>
        /// <param name="i_maxCount">Max Count.</param>
        /// <param name="i_usedDB">Used DB.</param>
        /// <param name="i_usedIndex">Used Index.</param>
        /// <param name="io_pagingKey">Paging key.</param>
        /// <param name="io_cancel">Cansel request.</param>
        /// <returns>Item list.</returns>
		[CDtApiId("DML", "54")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel)
        {
            // DBM and is Use Index
            return this.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// DeleteRecycleBin
        /// </summary>

		[CDtApiId("DMN", "55")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteRecycleBin()
        {
        }

        /// <summary>
        /// Restore revycle bin items with progress report.
        /// <see cref="IDtProtocolHandlerDMS"/>
        /// </summary>
        /// <param name="i_restoreItems">Restore item list.</param>
        /// <param name="i_progress">Report countUnit as rate.</param>
        /// <param name="i_cancellationToken">cancellationToken.</param>
		[CDtApiId("DMN", "56")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            // Log Method Start
            string funcName = MethodBase.GetCurrentMethod().Name;
            // The list is logged by its count, with 0 for a null list. The token is logged by
            // whether cancellation was already requested on entry, so a request made later does
            // not show in the log.
            CDtCnvLogging.Instance.LogFunctionStart(funcName,
                                                           "i_restoreItems=[{0}] i_progress=[{1}] i_cancellationToken=[{2}]",
                                                           i_restoreItems != null ? i_restoreItems.Count : 0 ,
                                                           i_progress,
                                                           i_cancellationToken.IsCancellationRequested);
            try
            {
                // Unlike the single-argument overload, this passes the progress reporter and the
                // cancellation token through to the core. How often progress is reported and when
                // cancellation is checked is left to the core.
                this.protocolHandler.RestoreRecycleBinItems(i_restoreItems, i_progress, i_cancellationToken);
            }
            finally
            {
                // Log Method End
                CDtCnvLogging.Instance.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// Delete a file/folder with isLock.
        /// <see cref="IDtProtocolHandlerDMS "/>
        /// </summary>
        /// <param name="i_item">Delete object.</param>
        /// <param name="i_force">Control flag for force delete.</param>
        /// <param name="i_RecycleBinOperation">RecycleBinUsed.</param>
        /// <param name="i_isLock">Suspend wdt service process.</param>
        /// <param name="i_progress">reporting Control.</param>
        /// <param name="i_cancellationToken">cancellation Control.</param>
		[CDtApiId("DMN", "57")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            // i_isLock, i_progress and i_cancellationToken are not passed on. The call goes to the
            // three-argument Delete, which writes the start and end entries under the name
            // "Delete". This overload therefore behaves exactly like that one, and cancelling the
            // token has no effect on this path.
            this.Delete(i_item, i_force, i_RecycleBinOperation);
        }
        #endregion
    }
}
