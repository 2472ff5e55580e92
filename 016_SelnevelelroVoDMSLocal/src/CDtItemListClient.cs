/*
 * Lists, reads, updates, renames, copies and moves the items of a cabinet that lives on the local
 * file system. A file's extra properties are kept in a side file whose path comes from
 * CDtFileIwz.MakeIwzPathString, and a folder's are kept in a "dt.iwn" file inside it. GetItemList
 * reads a folder, filters out side files and hidden kinds, pairs each document with its side file,
 * skips to the paging offset and, unless annotation is disabled, refreshes annotation properties
 * before cutting out one page. A refresh happens when a .pdf or .iwb file is newer than its side
 * file; the annotations are then written through UpdateItemProperties, which can rename the item
 * first and moves it back if writing fails. A static lock makes annotation syncs from every
 * instance run one at a time.
 */
namespace Selnevel.elroVo.DMS.Local
{
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Local.FSDItem;
    using Selnevel.elroVo.DMS.Local.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// Relies on the CDtFileIoApi base for the wrapped file operations it calls, such as the
    /// directory listings, FileDeleteWrap, StreamCopyWrap, FileExists and the document and
    /// directory transfer transactions.
    /// </summary>
    internal class CDtItemListClient : CDtFileIoApi
    {
        /// <summary>
        /// Supplies the cabinet path, the DisableAnnotation switch, the property definitions used
        /// to build annotation, page count and slot properties, and the cabinet-level properties
        /// that library items show.
        /// </summary>
        private CDtCabinetEnvironment m_cabinetEnvironment;
        /// <summary>
        /// Static, so the lock in SyncAnnotation and SyncAccotationEx is shared by every instance
        /// of this class, not only by one client.
        /// </summary>
        private static object s_lockObj = new object();
        /// <summary>
        /// Suffix of temporary side files. FilterFile checks the same suffix as a literal, so such
        /// files are never deleted as orphaned side files.
        /// </summary>
        private const string TMP_IWZ_FILE_EXTENSION = ".tmp.iwx";

        /// <summary>
        /// Passes the cabinet path and IsABox to the base, then keeps the whole environment for
        /// property definitions and flags.
        /// </summary>
        internal CDtItemListClient(CDtCabinetEnvironment i_cabinetEnvironment) : base(i_cabinetEnvironment.CabinetPath, i_cabinetEnvironment.IsABox)
        {
            this.m_cabinetEnvironment = i_cabinetEnvironment;
        }

        /// <summary>
        /// Adds a CDtDirectoryInfoData for each directory that enableDirectory accepts. An
        /// UnauthorizedAccessException or CDtDMSException for one entry is logged and only that
        /// entry is skipped, so one unreadable folder does not fail the whole listing. hitList is
        /// only appended to.
        /// </summary>
        internal static void FilterDirectory(CDtDirectoryInfo[] dirInfos, ref IList<CDtAbstractItemData> hitList)
        {
            foreach (CDtDirectoryInfo info in dirInfos)
            {
                try
                {
                    if (enableDirectory(info))
                    {
                        hitList.Add(new CDtDirectoryInfoData(info));
                    }
                    continue;
                }
                catch (UnauthorizedAccessException exception)
                {
                    logIgnoreException(exception);
                    continue;
                }
                catch (CDtDMSException exception2)
                {
                    logIgnoreException(exception2);
                    continue;
                }
            }
        }

        /// <summary>
        /// Hides the recycler folder, matched by exact case-sensitive name, and any folder whose
        /// attributes CDtDirectoryAccessRightsLocal.EnableAttributes rejects. A
        /// PathTooLongException is logged and the folder is hidden instead of failing the listing.
        /// </summary>
        internal static bool enableDirectory(CDtDirectoryInfo dirInfo)
        {
            try
            {
                if (dirInfo.Name.Equals("$Recycler.DT"))
                {
                    return false;
                }
                if (!CDtDirectoryAccessRightsLocal.EnableAttributes(dirInfo.FullName))
                {
                    return false;
                }
            }
            catch (PathTooLongException exception)
            {
                logIgnoreException(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works in three passes. First it collects every ".iwx" and ".iwn" file by name. Then it
        /// pairs each shown document with the entry named document name plus
        /// CDtFileIwz.FileExtension. Finally it deletes leftover ".iwx" files whose document no
        /// longer exists. The ".iwn" entries are never paired or deleted here; they only sit in the
        /// dictionary.
        /// </summary>
        internal void FilterFile(CDtFileInfo[] fileInfos, ref IList<CDtAbstractItemData> hitList)
        {
            Dictionary<string, CDtFileInfo> dictionary = new Dictionary<string, CDtFileInfo>();
            foreach (CDtFileInfo info in fileInfos)
            {
                string extension = info.Extension;
                // Extensions are compared ignoring case here, so "A.PDF.IWX" is collected as well.
                // Dictionary.Add throws if the same name is added twice.
                if (extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase) || extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase))
                {
                    dictionary.Add(info.Name, info);
                }
            }
            string fileExtension = CDtFileIwz.FileExtension;
            // Reset to null in the else branch on every pass, so a document without a side file
            // never inherits the previous document's pair.
            CDtFileInfo item = null;
            foreach (CDtFileInfo documentInfo in fileInfos)
            {
                if (enableFile(documentInfo))
                {
                    // Lookup uses the dictionary's default ordinal, case-sensitive comparer, so
                    // the side-file name must match the document name plus the extension character
                    // for character.
                    if (dictionary.ContainsKey(documentInfo.Name + fileExtension))
                    {
                        item = dictionary[documentInfo.Name + fileExtension];
                        // Removing the paired entry is what leaves only orphaned side files in the
                        // dictionary for the cleanup loop below.
                        dictionary.Remove(documentInfo.Name + fileExtension);
                    }
                    else
                    {
                        item = null;
                    }
                    // The document and its side file, or null, travel together, so the later
                    // annotation sync can read the side file's write time without touching the
                    // disk again.
                    hitList.Add(new CDtFileInfoData(documentInfo, item, this.m_cabinetEnvironment));
                }
            }
            // Cleanup is best-effort: any exception is swallowed, so a failed delete never stops
            // the listing that was already built.
            try
            {
                foreach (string sideFileName in dictionary.Keys)
                {
                    // Only ".iwx" leftovers are candidates; ".iwn" entries in the dictionary are
                    // passed over.
                    if (dictionary[sideFileName].Extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase))
                    {
                        string fullName = dictionary[sideFileName].FullName;
                        // Temporary side files made during a side-file update are left alone even
                        // when their document is missing.
                        if (!fullName.EndsWith(".tmp.iwx", StringComparison.OrdinalIgnoreCase))
                        {
                            // The document path is the side-file path minus ".iwx". For example,
                            // "C:\cab\a.pdf.iwx" checks for "C:\cab\a.pdf", and the side file is
                            // deleted only when that lookup finds nothing.
                            if (!fileExists(fullName.Substring(0, fullName.Length - ".iwx".Length)))
                            {
                                FileDeleteWrap(dictionary[sideFileName].FullName);
                                CDtDotNetIoApiWrapper.s_logger.LogComment(2, "cleanup IllegalIwx. path = {0}", new object[] { fullName });
                            }
                            else
                            {
                                // The document exists but was not listed, for example because
                                // enableFile hid it, so the side file is kept and only logged.
                                CDtDotNetIoApiWrapper.s_logger.LogComment(2, "not cleanup iwx file = {0}", new object[] { fullName });
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when Directory.GetFiles finds at least one entry in the parent directory,
        /// searching that directory only, with the file name used as the search pattern.
        /// </summary>
        private static bool fileExists(string i_itemPath)
        {
            string directoryName = System.IO.Path.GetDirectoryName(i_itemPath);
            string fileName = System.IO.Path.GetFileName(i_itemPath);
            return (0 < Directory.GetFiles(directoryName, fileName, SearchOption.TopDirectoryOnly).Length);
        }

        /// <summary>
        /// Hides side files (".iwx", ".iwn", ".iwu"), temporary and lock files, ".iwaefo" files,
        /// "Thumbs.db" and files whose attributes CDtFileAccessRightsLocal.EnableAttributes
        /// rejects. The three side-file checks compare case-sensitively, while the other extension
        /// and name checks ignore case. A PathTooLongException is logged and the file is hidden.
        /// </summary>
        internal static bool enableFile(CDtFileInfo fileInfo)
        {
            try
            {
                string extension = fileInfo.Extension;
                if (extension.Equals(".iwx"))
                {
                    return false;
                }
                if (extension.Equals(".iwn") || extension.Equals(".iwu"))
                {
                    return false;
                }
                if (extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase) || extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (fileInfo.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (!CDtFileAccessRightsLocal.EnableAttributes(fileInfo))
                {
                    return false;
                }
            }
            catch (PathTooLongException exception)
            {
                logIgnoreException(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-filters an existing list in place with the same rules as the listing. A null or empty
        /// list is left untouched, and entries that are neither directory nor file data are always
        /// removed.
        /// </summary>
        internal static void FilterFileAndDirectory(ref IList<CDtAbstractItemData> hitList)
        {
            if ((hitList != null) && (hitList.Count != 0))
            {
                int index = 0;
                // The index moves forward only when an entry stays, because RemoveAt shifts the
                // next entry into the current slot. For [kept folder, Thumbs.db, a.pdf]: index 0
                // stays and moves to 1, Thumbs.db is removed, a.pdf slides to 1 and stays, then
                // index 2 ends the loop.
                while (true)
                {
                    if (index > (hitList.Count - 1))
                    {
                        break;
                    }
                    if (hitList[index] is CDtDirectoryInfoData)
                    {
                        if (!enableDirectory(((CDtDirectoryInfoData) hitList[index]).DirInfo))
                        {
                            hitList.RemoveAt(index);
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else if (hitList[index] is CDtFileInfoData)
                    {
                        if (!enableFile(((CDtFileInfoData) hitList[index]).FilInfo))
                        {
                            hitList.RemoveAt(index);
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else
                    {
                        hitList.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one page of a folder's or library's children. Directories come first, then
        /// files, and both are filtered. io_pagingKey is a decimal offset into that filtered list,
        /// parsed by getPagingKey. Annotation is refreshed before GetCutoutList takes at most
        /// i_maxCount items and sets the key returned to the caller.
        /// </summary>
        internal IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            int pagingKey;
            CDtArgumentValidator.ValidateArgument(i_folder);
            // Only FOLDER and LIBRARY items can be listed; a FILE or any other type is rejected
            // here.
            if ((i_folder != null) && (i_folder.FileType != DtItemType.FOLDER) && (i_folder.FileType != DtItemType.LIBRARY))
            {
                throw CDtArgumentException.NewInstance("Parameter 'Folder' is not FolderItem.");
            }
            CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_folder);
            CDtArgumentValidator.ValidateExistsAnyone(i_folder);
            // A negative count is an error, and zero returns an empty list before the disk is
            // touched.
            if (i_maxCount < 0)
            {
                throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
            }
            if (i_maxCount == 0)
            {
                return new List<CDtItem>();
            }
            // The folder's cabinet location is turned into a full path, and its files are read
            // before its directories, although directories are added to hitList first.
            CDtDirectoryInfo dirInfo = new CDtDirectoryInfo(CDtCommonItemOperation.LocationToPathFullName(i_folder.Location));
            CDtFileInfo[] fileInfos = this.DirectoryInfoGetFilesWrap(dirInfo);
            IList<CDtAbstractItemData> hitList = new List<CDtAbstractItemData>();
            FilterDirectory(this.DirectoryInfoGetDirectoriesWrap(dirInfo), ref hitList);
            this.FilterFile(fileInfos, ref hitList);
            // The offset counts filtered entries with directories first. For example, key "50"
            // with 12 folders and 108 files skips all 12 folders and 38 files, leaving 70 files.
            hitList = hitList.Skip<CDtAbstractItemData>(pagingKey = getPagingKey(io_pagingKey)).ToList<CDtAbstractItemData>();
            // The sync runs for every entry left after the skip, including entries that
            // GetCutoutList later drops beyond i_maxCount.
            if (!this.m_cabinetEnvironment.DisableAnnotation)
            {
                // When HasAnnotation or TotalPages is requested, SyncAccotationEx may build
                // annotation properties even for files that have no side file yet.
                bool createIwzFile = hasPdfInfoRequest(i_requestingProperties);
                for (int j = 0; j < hitList.Count; j++)
                {
                    CDtFileInfoData fileData = hitList[j] as CDtFileInfoData;
                    if (fileData != null)
                    {
                        // The result can be a new CDtFileInfoData that carries a side file created
                        // during the sync, so the listing reflects it.
                        hitList[j] = SyncAccotationEx(fileData, createIwzFile);
                    }
                }
            }
            // io_pagingKey is passed on by reference, so the key returned to the caller is the one
            // GetCutoutList leaves in it.
            IList<CDtItem> cutoutList = new CDtItemTransfer().GetCutoutList(hitList, ref io_pagingKey, i_maxCount, i_requestingProperties, this.m_cabinetEnvironment.PropertyDefinition);
            CDtOSThumbnailUtilities.SettingThumbnail(cutoutList, i_thumbnailsRequest, this.m_cabinetEnvironment.PropertyDefinition);
            return cutoutList;
        }

        /// <summary>
        /// Returns true at the first requested property named HasAnnotation or TotalPages, using
        /// ordinal string equality; a null list gives false.
        /// </summary>
        private static bool hasPdfInfoRequest(IList<CDtItemProperty> i_requestingProperties)
        {
            if (i_requestingProperties == null)
            {
                return false;
            }
            bool hasPdfInfo = false;
            foreach (CDtItemProperty property in i_requestingProperties)
            {
                if ((property.Item == "Selnevel.elroVo.HasAnnotation") || (property.Item == "Selnevel.elroVo.TotalPages"))
                {
                    hasPdfInfo = true;
                    break;
                }
            }
            return hasPdfInfo;
        }

        /// <summary>
        /// Turns a paging key into a non-negative offset. Null gives 0 through Convert.ToInt32,
        /// text that is not a number gives 0 through the caught FormatException, and "-5" gives 0.
        /// A value beyond the Int32 range raises OverflowException, which is not caught here.
        /// </summary>
        public static int getPagingKey(string i_pagingKey)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(i_pagingKey, CultureInfo.InvariantCulture);
                if (result < 0)
                {
                    result = 0;
                }
            }
            catch (FormatException)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Sizes the list up front and returns the basic properties followed by the extension
        /// properties of the item GetItem builds, so a file's annotations are refreshed before they
        /// are read.
        /// </summary>
        internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            CDtItem item = this.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
            List<CDtItemProperty> list = new List<CDtItemProperty>(item.BasicProperties.Count + item.ExtendProperties.Count);
            list.AddRange(item.BasicProperties);
            list.AddRange(item.ExtendProperties);
            return list;
        }

        /// <summary>
        /// Rebuilds annotation properties for one file under the static lock, writes them, and then
        /// sets the side file's write time to the document's. Example: the document was written at
        /// 10:00 and has no side file; the write creates the side file at 10:05, the time is reset
        /// to 10:00, and the next editItemProperties finds 10:00 &lt;= 10:00 and skips re-reading
        /// annotations.
        /// </summary>
        internal CDtFileInfoData SyncAnnotation(CDtFileInfoData i_itemData)
        {
            CDtFileInfoData data = i_itemData;
            CDtItem i_item = new CDtItem(CDtCommonItemOperation.PathFullNameToLocation(i_itemData.FilInfo.FullName), DtItemType.FILE);
            // Starts empty, so the only properties written are the ones advicedProperties adds for
            // annotation and page count.
            IList<CDtItemProperty> i_properties = new List<CDtItemProperty>();
            lock (s_lockObj)
            {
                i_properties = this.advicedProperties(i_item, i_properties);
                if (i_properties.Count > 0)
                {
                    string absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
                    string i_iwzPath = CDtFileIwz.MakeIwzPathString(absoluteFilePath);
                    // MinValue when there was no side file, so any side file that exists after the
                    // update counts as newly written.
                    DateTime previousIwzWriteTimeUtc = DateTime.MinValue;
                    if (File.Exists(i_iwzPath))
                    {
                        CDtFileInfo info = new CDtFileInfo(i_iwzPath);
                        previousIwzWriteTimeUtc = info.LastWriteTimeUtc;
                    }
                    try
                    {
                        // Failures of the write are logged and ignored; the caller still gets item
                        // data, and the timestamp step below runs only if the side file really
                        // changed.
                        this.UpdateItemProperties(i_item, i_properties);
                    }
                    catch (CDtDMSException exception)
                    {
                        logIgnoreException(exception);
                    }
                    catch (IOException exception2)
                    {
                        logIgnoreException(exception2);
                    }
                    DateTime iwzWriteTimeUtc = DateTime.MinValue;
                    CDtFileInfo iwzInfo = new CDtFileInfo(i_iwzPath);
                    bool iwzExists = File.Exists(i_iwzPath);
                    if (iwzExists)
                    {
                        iwzWriteTimeUtc = iwzInfo.LastWriteTimeUtc;
                    }
                    // Only a side file that exists and is newer than before gets its time reset,
                    // so a write that did nothing leaves the file alone.
                    if (iwzExists && (iwzWriteTimeUtc.CompareTo(previousIwzWriteTimeUtc) > 0))
                    {
                        CDtFileInfo sourceInfo = new CDtFileInfo(absoluteFilePath);
                        // The CDtFileInfo object takes the document's times, and
                        // File.SetLastWriteTimeUtc stamps the same UTC time on the side file on
                        // disk.
                        iwzInfo.LastWriteTimeUtc = sourceInfo.LastWriteTimeUtc;
                        iwzInfo.LastWriteTime = sourceInfo.LastWriteTime;
                        File.SetLastWriteTimeUtc(iwzInfo.FullName, sourceInfo.LastWriteTimeUtc);
                        // Data that already had a side file is returned as it came; otherwise new
                        // data pairs the document with the side file just created.
                        if (!i_itemData.HasIwzFile())
                        {
                            data = new CDtFileInfoData(sourceInfo, iwzInfo);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Works like SyncAnnotation but starts from listing data. The write times come from the
        /// CDtFileInfo objects FilterFile already read, and i_createIwx decides whether a file with
        /// no side file gets one. The CDtItem is built only once there is something to write.
        /// </summary>
        internal CDtFileInfoData SyncAccotationEx(CDtFileInfoData i_itemData, bool i_createIwx)
        {
            CDtFileInfoData data = i_itemData;
            string i_location = CDtCommonItemOperation.PathFullNameToLocation(i_itemData.FilInfo.FullName);
            IList<CDtItemProperty> i_properties = new List<CDtItemProperty>();
            lock (s_lockObj)
            {
                i_properties = this.advicedPropertiesEx(i_itemData, i_properties, i_createIwx);
                if (i_properties.Count > 0)
                {
                    CDtItem i_item = new CDtItem(i_location, DtItemType.FILE);
                    string absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
                    string iwzPath = CDtFileIwz.MakeIwzPathString(absoluteFilePath);
                    DateTime previousIwzWriteTimeUtc = DateTime.MinValue;
                    if (File.Exists(iwzPath))
                    {
                        CDtFileInfo info = new CDtFileInfo(iwzPath);
                        previousIwzWriteTimeUtc = info.LastWriteTimeUtc;
                    }
                    try
                    {
                        this.UpdateItemProperties(i_item, i_properties);
                    }
                    catch (CDtDMSException exception)
                    {
                        logIgnoreException(exception);
                    }
                    catch (IOException exception2)
                    {
                        logIgnoreException(exception2);
                    }
                    DateTime iwzWriteTimeUtc = DateTime.MinValue;
                    CDtFileInfo iwzInfo = new CDtFileInfo(iwzPath);
                    bool iwzExists = File.Exists(iwzPath);
                    if (iwzExists)
                    {
                        iwzWriteTimeUtc = iwzInfo.LastWriteTimeUtc;
                    }
                    if (iwzExists && (iwzWriteTimeUtc.CompareTo(previousIwzWriteTimeUtc) > 0))
                    {
                        CDtFileInfo sourceInfo = new CDtFileInfo(absoluteFilePath);
                        iwzInfo.LastWriteTimeUtc = sourceInfo.LastWriteTimeUtc;
                        iwzInfo.LastWriteTime = sourceInfo.LastWriteTime;
                        File.SetLastWriteTimeUtc(iwzInfo.FullName, sourceInfo.LastWriteTimeUtc);
                        if (!i_itemData.HasIwzFile())
                        {
                            data = new CDtFileInfoData(sourceInfo, iwzInfo);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Checks its arguments and, when annotation is enabled, lets editItemProperties append
        /// annotation, HasAnnotation and TotalPages properties for the item's path and side-file
        /// path. Any error there is wrapped in a CDtDMSException. With annotation disabled the list
        /// comes back unchanged.
        /// </summary>
        private IList<CDtItemProperty> advicedProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            if (((i_item == null) || string.IsNullOrEmpty(i_item.Location)) || (i_properties == null))
            {
                throw CDtDMSArgumentException.NewInstance("Parameter is illegal. (null or empty)");
            }
            if (!this.m_cabinetEnvironment.DisableAnnotation)
            {
                string i_sourcePath = CDtCommonItemOperation.LocationToPathFullName(i_item.Location);
                try
                {
                    i_properties = this.editItemProperties(i_sourcePath, CDtFileIwz.MakeIwzPathString(i_sourcePath), i_properties);
                }
                catch (Exception exception)
                {
                    throw CDtDMSException.NewInstance("LocalCB Cabinet ProtocolHandler inner error has occured.", exception);
                }
            }
            return i_properties;
        }

        /// <summary>
        /// Listing-data counterpart of advicedProperties. It passes the file data and i_createIwx
        /// to editItemPropertiesEx and wraps any error in the same CDtDMSException. A null i_item
        /// is caught by the first test before FilInfo is read.
        /// </summary>
        private IList<CDtItemProperty> advicedPropertiesEx(CDtFileInfoData i_item, IList<CDtItemProperty> i_properties, bool i_createIwx)
        {
            if (((i_item == null) || string.IsNullOrEmpty(i_item.FilInfo.FullName)) || (i_properties == null))
            {
                throw CDtDMSArgumentException.NewInstance("Parameter is illegal. (null or empty)");
            }
            if (!this.m_cabinetEnvironment.DisableAnnotation)
            {
                try
                {
                    i_properties = this.editItemPropertiesEx(i_item, i_properties, i_createIwx);
                }
                catch (Exception exception)
                {
                    throw CDtDMSException.NewInstance("LocalCB Cabinet ProtocolHandler inner error has occured.", exception);
                }
            }
            return i_properties;
        }

        /// <summary>
        /// Appends annotation properties to i_properties and returns the same list. This happens
        /// only for .pdf or .iwb files that are newer than their side file or have none. Annotation
        /// text comes from CDtAddRenderingHelper.GetAnnotationFromFile, and TotalPages is added
        /// only for .pdf. Missing argument values throw ArgumentException.
        /// </summary>
        private IList<CDtItemProperty> editItemProperties(string i_sourcePath, string i_propertyFilePathOnDMS, IList<CDtItemProperty> i_properties)
        {
            if (string.IsNullOrEmpty(i_sourcePath))
            {
                throw new ArgumentException("Argument nullORempty has specified. :i_sourcePath");
            }
            if (string.IsNullOrEmpty(i_propertyFilePathOnDMS))
            {
                throw new ArgumentException("Argument nullORempty has specified. :i_propertyFilePathOnDMS");
            }
            if (i_properties == null)
            {
                throw new ArgumentException("Argument null has specified. :i_properties");
            }
            bool isAnnotationSupplied = false;
            try
            {
                // Any other file type returns the list unchanged, so only these two kinds of file
                // ever carry extracted annotations.
                if (!i_sourcePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) && !i_sourcePath.EndsWith(".iwb", StringComparison.OrdinalIgnoreCase))
                {
                    return i_properties;
                }
            }
            catch
            {
                throw;
            }
            // When the caller already supplies Annotation, only TotalPages may still be added, and
            // only for .pdf; isAnnotationSupplied then keeps the extracted text from being added next to the
            // caller's. SingleOrDefault throws if two entries share one Item.
            if (i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.Annotation")) != null)
            {
                if (i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.TotalPages")) != null)
                {
                    return i_properties;
                }
                if (!i_sourcePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    return i_properties;
                }
                isAnnotationSupplied = true;
            }
            // If the document itself cannot be found, there is nothing to extract and the list is
            // returned as given.
            DateTime lastWriteTimeUtc = new DateTime();
            try
            {
                lastWriteTimeUtc = new CDtFileInfo(i_sourcePath, true).LastWriteTimeUtc;
            }
            catch (FileNotFoundException)
            {
                return i_properties;
            }
            DateTime iwzWriteTimeUtc = new DateTime();
            try
            {
                iwzWriteTimeUtc = new CDtFileInfo(i_propertyFilePathOnDMS, true).LastWriteTimeUtc;
                // A document written no later than its side file already has current annotations,
                // so nothing is added. This is the comparison that the timestamp reset in the sync
                // methods satisfies.
                if (lastWriteTimeUtc.CompareTo(iwzWriteTimeUtc) <= 0)
                {
                    return i_properties;
                }
            }
            catch (PathTooLongException exception)
            {
                logIgnoreException(exception);
                return i_properties;
            }
            catch (FileNotFoundException)
            {
            }
            CDtAnnotationInfo annotationFromFile = CDtAddRenderingHelper.GetAnnotationFromFile(i_sourcePath);
            if (!isAnnotationSupplied)
            {
                // The Annotation definition must exist in the cabinet; without it an
                // ArgumentException is thrown, which advicedProperties wraps.
                CDtItemProperty property = this.m_cabinetEnvironment.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.Annotation");
                if (property == null)
                {
                    throw new ArgumentException("Property definition(Selnevel.elroVo.Annotation) didn't exist.");
                }
                property = property.CloneExceptValue();
                // The clone takes the definition without its value, and the value is set to the
                // annotation lines joined by ConvertAnnotationStrings, one line per annotation.
                property.Value = ConvertAnnotationStrings(annotationFromFile.Texts);
                i_properties.Add(property);
                // HasAnnotation is optional: it is added only when the cabinet defines it, with
                // the extractor's Contains flag as its value.
                CDtItemProperty hasAnnotationProperty = this.m_cabinetEnvironment.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.HasAnnotation");
                if (hasAnnotationProperty != null)
                {
                    hasAnnotationProperty = hasAnnotationProperty.CloneExceptValue();
                    hasAnnotationProperty.Value = annotationFromFile.Contains;
                    i_properties.Add(hasAnnotationProperty);
                }
            }
            // Runs even when the caller supplied Annotation. The earlier checks guarantee that in
            // that case the file is a .pdf and TotalPages is still missing.
            createTotalPagesProperty(annotationFromFile, i_sourcePath, this.m_cabinetEnvironment.PropertyDefinition, i_properties);
            return i_properties;
        }

        /// <summary>
        /// Same rules as editItemProperties, but the times come from the listing's CDtFileInfo
        /// objects instead of new disk reads. When the listing found no side file, extraction
        /// happens only if i_createIwx is true.
        /// </summary>
        private IList<CDtItemProperty> editItemPropertiesEx(CDtFileInfoData i_sourceFileInfoData, IList<CDtItemProperty> i_properties, bool i_createIwx)
        {
            string fullName = i_sourceFileInfoData.FilInfo.FullName;
            string i_propertyFilePathOnDMS = CDtFileIwz.MakeIwzPathString(fullName);
            if (string.IsNullOrEmpty(fullName))
            {
                throw new ArgumentException("Argument nullORempty has specified. :i_sourcePath");
            }
            if (string.IsNullOrEmpty(i_propertyFilePathOnDMS))
            {
                throw new ArgumentException("Argument nullORempty has specified. :i_propertyFilePathOnDMS");
            }
            if (i_properties == null)
            {
                throw new ArgumentException("Argument null has specified. :i_properties");
            }
            bool isAnnotationSupplied = false;
            try
            {
                if (!fullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) && !fullName.EndsWith(".iwb", StringComparison.OrdinalIgnoreCase))
                {
                    return i_properties;
                }
            }
            catch
            {
                throw;
            }
            // When the caller already supplies Annotation, only TotalPages may still be added, and
            // only for .pdf. SingleOrDefault throws if two entries share one Item.
            if (i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.Annotation")) != null)
            {
                if (i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.TotalPages")) != null)
                {
                    return i_properties;
                }
                if (!fullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    return i_properties;
                }
                isAnnotationSupplied = true;
            }
            DateTime lastWriteTimeUtc = new DateTime();
            DateTime iwzWriteTimeUtc = new DateTime();
            try
            {
                lastWriteTimeUtc = i_sourceFileInfoData.FilInfo.LastWriteTimeUtc;
            }
            catch (FileNotFoundException)
            {
                return i_properties;
            }
            try
            {
                // IwzFile is null when FilterFile found no matching side file for this document.
                if (i_sourceFileInfoData.IwzFile != null)
                {
                    iwzWriteTimeUtc = i_sourceFileInfoData.IwzFile.LastWriteTimeUtc;
                    if (lastWriteTimeUtc.CompareTo(iwzWriteTimeUtc) <= 0)
                    {
                        return i_properties;
                    }
                }
                else if (!i_createIwx)
                {
                    return i_properties;
                }
            }
            catch (PathTooLongException exception)
            {
                logIgnoreException(exception);
                return i_properties;
            }
            catch (FileNotFoundException)
            {
            }
            // Reading annotations from the document is the costly step, which is why the
            // write-time checks above come first.
            CDtAnnotationInfo annotationFromFile = CDtAddRenderingHelper.GetAnnotationFromFile(fullName);
            if (!isAnnotationSupplied)
            {
                CDtItemProperty property = this.m_cabinetEnvironment.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.Annotation");
                if (property == null)
                {
                    throw new ArgumentException("Property definition(Selnevel.elroVo.Annotation) didn't exist.");
                }
                property = property.CloneExceptValue();
                property.Value = ConvertAnnotationStrings(annotationFromFile.Texts);
                i_properties.Add(property);
                CDtItemProperty hasAnnotationProperty = this.m_cabinetEnvironment.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.HasAnnotation");
                if (hasAnnotationProperty != null)
                {
                    hasAnnotationProperty = hasAnnotationProperty.CloneExceptValue();
                    hasAnnotationProperty.Value = annotationFromFile.Contains;
                    i_properties.Add(hasAnnotationProperty);
                }
            }
            createTotalPagesProperty(annotationFromFile, fullName, this.m_cabinetEnvironment.PropertyDefinition, i_properties);
            return i_properties;
        }

        /// <summary>
        /// Adds a TotalPages property only when none is present, the source ends in ".pdf" and the
        /// cabinet defines TotalPages. The value is the extractor's page count when
        /// IsCorrectTotalPagesValue accepts it, and null otherwise, so the property is still added.
        /// </summary>
        private static void createTotalPagesProperty(CDtAnnotationInfo i_annotInfo, string i_sourcePath, CDtCabinetItemPropertyDefinition i_def, IList<CDtItemProperty> io_propList)
        {
            CDtItemProperty item = null;
            if ((io_propList.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.TotalPages")) == null) && i_sourcePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                item = i_def.GetExtensionItemProperty("Selnevel.elroVo.TotalPages");
                if (item != null)
                {
                    item = item.CloneExceptValue();
                    if (i_annotInfo.IsCorrectTotalPagesValue())
                    {
                        item.Value = i_annotInfo.TotalPages.Value;
                    }
                    else
                    {
                        item.Value = null;
                    }
                    io_propList.Add(item);
                }
            }
        }

        /// <summary>
        /// Rewrites the item's location so its leading part has the cabinet path's own spelling,
        /// comparing the two after ReplaceSlashFromEn and ignoring case. Example: cabinet "C:\Cab"
        /// and location "c:\cab\x.pdf" give "C:\Cab\x.pdf". The prefix length used is the cabinet
        /// path's length, and the item passed in is changed in place.
        /// </summary>
        private void refineItemLocationCase(CDtItem i_item)
        {
            string cabinetPath = this.m_cabinetEnvironment.CabinetPath;
            string left = CDtCommonFunctions.ReplaceSlashFromEn(cabinetPath);
            if (CDtCommonFunctions.ReplaceSlashFromEn(i_item.Location).StartsWith(left, StringComparison.OrdinalIgnoreCase))
            {
                i_item.Location = cabinetPath + i_item.Location.Substring(cabinetPath.Length);
            }
        }

        /// <summary>
        /// The order matters: the location's case is aligned, an UNKNOWN type is resolved from the
        /// disk, and the item is validated before any file is opened. Files are synced first, so
        /// the returned properties include freshly extracted annotations, and then get a thumbnail.
        /// Folders wrap access errors, and libraries take the cabinet's properties.
        /// </summary>
        internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            this.refineItemLocationCase(i_item);
            if (i_item.FileType == DtItemType.UNKNOWN)
            {
                i_item.FileType = getItemTypeIfUnknown(i_item);
            }
            CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateExistsAnyone(i_item);
            string absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
            switch (i_item.FileType)
            {
                case DtItemType.FILE:
                {
                    CDtFileInfoData data = this.SyncAnnotation(new CDtFileInfoData(new CDtFileInfo(absoluteFilePath), this.m_cabinetEnvironment));
                    CDtFileItem item = data.GetItem(i_requestingProperties, this.m_cabinetEnvironment.PropertyDefinition, false) as CDtFileItem;
                    CDtOSThumbnailUtilities.SettingThumbnail(item, i_thumbnailsRequest, this.m_cabinetEnvironment.PropertyDefinition);
                    return item;
                }
                case DtItemType.FOLDER:
                try
                {
                    return new CDtDirectoryInfoData(new CDtDirectoryInfo(absoluteFilePath)).GetItem(i_requestingProperties, this.m_cabinetEnvironment.PropertyDefinition, false);
                }
                catch (UnauthorizedAccessException exception)
                {
                    throw CDtUnauthorizedAccessException.NewInstance("could't access directory or sub items(includes dt.iwn)." + absoluteFilePath, exception);
                }

                case DtItemType.LIBRARY:
                    return this.getLibraryItem(i_item);
            }
            // Reached for any type other than FILE, FOLDER or LIBRARY, for example UNKNOWN left
            // unresolved.
            throw CDtArgumentException.NewInstance("unknown item type. Expected type is [file,folder],but " + i_item.FileType);
        }

        /// <summary>
        /// Keeps any known type. UNKNOWN becomes FILE if a file exists at the path, or FOLDER if a
        /// directory does, with the file check first; otherwise it stays UNKNOWN. A null item or
        /// empty location throws.
        /// </summary>
        private static DtItemType getItemTypeIfUnknown(CDtItem i_judgeItem)
        {
            if ((i_judgeItem == null) || string.IsNullOrEmpty(i_judgeItem.Location))
            {
                throw CDtDMSArgumentException.NewInstance("Parameter error has occurred. i_unknownItem is null or empty.");
            }
            DtItemType document = i_judgeItem.FileType;
            if (i_judgeItem.FileType == DtItemType.UNKNOWN)
            {
                string fileName = CDtFileSystemUtility.GetAbsoluteFilePath(i_judgeItem.Location);
                if (System.IO.File.Exists(fileName))
                {
                    document = DtItemType.FILE;
                }
                else if (System.IO.Directory.Exists(fileName))
                {
                    document = DtItemType.FOLDER;
                }
            }
            return document;
        }

        /// <summary>
        /// Writes properties for a file or folder. A Name or FileExtension property first renames
        /// the item, then the remaining properties, plus any annotation properties, go into the
        /// side file at the new location. If anything fails after the rename, the item is moved
        /// back to its old location and the original exception is rethrown.
        /// </summary>
        internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateUpdatePropertiesArgument(i_properties);
            CDtArgumentValidator.ValidateDateTimeArgument(i_properties);
            CDtArgumentValidator.ValidateExistsAnyone(i_item);
            // Combines Name and FileExtension into one target file name, or returns null when
            // neither was given.
            CDtItemProperty nameProp = createNameProperty(i_item, i_properties);
            CDtItem targetItem = i_item;
            // A copy, so removing the name properties and appending annotation properties never
            // changes the caller's list.
            IList<CDtItemProperty> propertiesToWrite = new List<CDtItemProperty>(i_properties);
            if (nameProp != null)
            {
                targetItem = this.updateNameProperty(i_item, nameProp);
            }
            try
            {
                CDtItemProperty property = i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.Name"));
                CDtItemProperty extensionProperty = i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.FileExtension"));
                // Name and FileExtension are expressed by the file name itself, so they are left
                // out of what is written to the side file.
                if (property != null)
                {
                    propertiesToWrite.Remove(property);
                }
                if (extensionProperty != null)
                {
                    propertiesToWrite.Remove(extensionProperty);
                }
                propertiesToWrite = this.advicedProperties(targetItem, propertiesToWrite);
                this.updateIwzFile(i_item, targetItem, propertiesToWrite);
            }
            catch (Exception)
            {
                try
                {
                    // targetItem differs from i_item whenever a name property was given, because
                    // updateNameProperty always returns a new item.
                    if (targetItem != i_item)
                    {
                        this.InnerMove(targetItem, i_item, true);
                    }
                }
                catch (CDtDMSException exception)
                {
                    logIgnoreException(exception);
                }
                catch (IOException exception2)
                {
                    logIgnoreException(exception2);
                }
                // Errors from the move back are only logged, so the caller always sees the
                // exception that caused the rollback.
                throw;
            }
        }

        /// <summary>
        /// The side-file path is the file's side file or "dt.iwn" in the folder, decided by the
        /// type of the original item but built from the renamed location. An existing side file is
        /// copied to a temporary backup, restored if writing fails, and deleted after success. A
        /// new side file is deleted if writing it fails.
        /// </summary>
        private void updateIwzFile(CDtItem i_item, CDtItem targetItem, IList<CDtItemProperty> i_properties)
        {
            string i_itemPath = CDtFileSystemUtility.GetAbsoluteFilePath(targetItem.Location);
            DtItemType itemTypeIfUnknown = getItemTypeIfUnknown(i_item);
            string path = (itemTypeIfUnknown == DtItemType.FILE) ? CDtFileIwz.MakeIwzPathString(i_itemPath) : (i_itemPath + Path.DirectorySeparatorChar + "dt.iwn");
            string i_tempIwzPath = string.Empty;
            CDtFileIwz iwz = null;
            iwz = (itemTypeIfUnknown == DtItemType.FILE) ? new CDtFileIwz(path) : new CDtFolderIwz(path);
            if (!this.m_cabinetEnvironment.DisableAnnotation)
            {
                // Called again here after UpdateItemProperties; the Annotation and TotalPages
                // presence checks in editItemProperties keep it from adding a second copy of
                // either property.
                i_properties = this.editItemProperties(i_itemPath, path, i_properties);
            }
            // With nothing to write, the side file is neither touched nor created.
            if (i_properties.Count == 0)
            {
                return;
            }
            if (FileExists(path))
            {
                // The backup goes to a random temporary file; when StreamCopyWrap reports failure,
                // that stream is disposed here.
                CIwFileStreamData randomFileStream = GetRandomFileStream(path);
                i_tempIwzPath = randomFileStream.Name;
                if (!StreamCopyWrap(path, i_tempIwzPath, randomFileStream.FileStream) && (randomFileStream != null))
                {
                    randomFileStream.FileStream.Dispose();
                }
            }
            else
            {
                try
                {
                    iwz.CreateNewIwz();
                }
                catch (Exception)
                {
                    // A side file left half-created is removed before the creation error goes on.
                    if (FileExists(path) && (iwz != null))
                    {
                        FileDeleteIgnoreException(iwz.FilePath);
                    }
                    throw;
                }
            }
            try
            {
                // When the side file was created just now, i_tempIwzPath is still empty.
                this.updateIwzFileEngine(i_properties, iwz);
            }
            catch (Exception)
            {
                try
                {
                    if (iwz != null)
                    {
                        FileDeleteIgnoreException(iwz.FilePath);
                    }
                    FileRepairMoveIgnoreException(i_tempIwzPath, path, true);
                }
                catch (CDtDMSException exception)
                {
                    logIgnoreException(exception);
                }
                throw;
            }
            try
            {
                // Deleting the backup happens only after a successful write; a failure here is
                // logged and the update still counts as done.
                FileDeleteIgnoreException(i_tempIwzPath);
            }
            catch (Exception exception2)
            {
                logIgnoreException(exception2);
            }
        }

        /// <summary>
        /// Loads the side file into memory and closes it, maps the properties to what the file
        /// stores, then saves it. Opening for read gets up to three attempts on
        /// CDtAccessDeniedException, with RetryCehck deciding whether to wait and retry. Saving
        /// gets up to eleven attempts, 500 ms apart, on CDtUnauthorizedAccessException.
        /// </summary>
        private void updateIwzFileEngine(IList<CDtItemProperty> i_properties, CDtFileIwz targetIwzFile)
        {
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    targetIwzFile.OpenFile(DtIwzFileOpenMode.Read);
                }
                catch (CDtAccessDeniedException)
                {
                    if (!CDtCommonFunctions.RetryCehck(i, 2, FILENOTFOUND_RETRY_WAIT_TIME))
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }
            // The file is closed before properties are prepared, so it is not held open during the
            // mapping below.
            targetIwzFile.LoadToMemory();
            targetIwzFile.CloseFile();
            List<CDtItemProperty> list = new List<CDtItemProperty>();
            List<string> removedSlotNames = new List<string>();
            foreach (CDtItemProperty property in i_properties)
            {
                // Name and FileLeafName are carried by the file name, never by the side file.
                if ((property.Item == "Selnevel.elroVo.Name") || (property.Item == "Selnevel.elroVo.FileLeafName"))
                {
                    continue;
                }
                if ((property.Item == "Selnevel.elroVo.Annotation") && (property.Value != null))
                {
                    // Lines split on Environment.NewLine or "\n", and empty entries are dropped,
                    // so blank lines and the trailing line break from ConvertAnnotationStrings use
                    // no slot.
                    string[] strArray = ((string) property.Value).Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    int slotIndex = 0;
                    // Each line fills one numbered slot property, starting at slot 1. Slots past
                    // the last line are queued for removal, so stale lines from a longer earlier
                    // annotation disappear. Example: two lines fill slots 1 and 2 and queue slots
                    // 3 up to MAX_ITEM_PROPERTY_ANNOTATION.
                    while (slotIndex < CDtItemDefineLocal.MAX_ITEM_PROPERTY_ANNOTATION)
                    {
                        if (slotIndex < strArray.Length)
                        {
                            CDtItemProperty item = this.m_cabinetEnvironment.PropertyDefinition.ExtensionProperties.SingleOrDefault<CDtItemProperty>(x => (x.Item == CDtItemDefineLocal.GetItemPropertyAnnotationName(slotIndex + 1)));
                            // If a slot's definition is missing, the whole Annotation property is
                            // stored unsplit and the slot loop stops, so later slots are neither
                            // filled nor queued for removal.
                            if (item == null)
                            {
                                list.Add(property);
                                break;
                            }
                            item = item.CloneExceptValue();
                            item.Value = (slotIndex < strArray.Length) ? strArray[slotIndex] : string.Empty;
                            list.Add(item);
                        }
                        else
                        {
                            removedSlotNames.Add(CDtItemDefineLocal.GetItemPropertyAnnotationName(slotIndex + 1));
                        }
                        slotIndex++;
                    }
                    continue;
                }
                list.Add(property);
            }
            // The file is saved only when there is something to set or remove.
            if ((removedSlotNames.Count > 0) || (list.Count > 0))
            {
                if (list.Count > 0)
                {
                    targetIwzFile.SetProperties(list);
                }
                if (removedSlotNames.Count > 0)
                {
                    targetIwzFile.RemoveProperties(removedSlotNames);
                }
                for (int j = 0; j <= 10; j++)
                {
                    try
                    {
                        targetIwzFile.OpenFile(DtIwzFileOpenMode.Write);
                        // Side files whose version string sorts below "3.1" by ordinal comparison
                        // get their /Root/Iwz Version attribute raised to "3.1" before saving.
                        if (string.Compare(targetIwzFile.IwzVersion, "3.1", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            XmlNode node = targetIwzFile.XmlDoc.SelectSingleNode("/Root/Iwz");
                            if (node != null)
                            {
                                XmlAttribute attribute = node.Attributes["Version"];
                                if (attribute != null)
                                {
                                    attribute.Value = "3.1";
                                }
                            }
                        }
                        targetIwzFile.SaveToFile();
                        targetIwzFile.CloseFile();
                    }
                    catch (CDtUnauthorizedAccessException exception)
                    {
                        // The eleventh failure (j = 10) rethrows; earlier failures sleep, log the
                        // attempt number and try again. Any other exception ends the loop at once.
                        if (j >= 10)
                        {
                            throw;
                        }
                        Thread.Sleep(500);
                        CDtDotNetIoApiWrapper.s_logger.LogComment(2, "updateIwzFile failed. retry-count={0} : method={1} : ex={2} : message={3}", new object[] { j, MethodBase.GetCurrentMethod().Name, exception.GetType().Name, exception.Message });
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Logs an exception that is deliberately swallowed at level 2 with its type and message.
        /// The method name comes from GetCurrentMethod inside this method, so it always reads
        /// logIgnoreException, not the caller's name.
        /// </summary>
        public static void logIgnoreException(Exception ignore)
        {
            CDtDotNetIoApiWrapper.s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", new object[] { MethodBase.GetCurrentMethod().Name, ignore.GetType().Name, ignore.Message });
        }

        /// <summary>
        /// Builds the target item in the same parent directory with the new name. Example:
        /// "/cab/docs/a.pdf" with name "b.pdf" becomes "/cab/docs/b.pdf". It moves there without
        /// force and with i_notRename false, and returns the new item even when the location is
        /// unchanged and no move happens. Types other than FILE and FOLDER are rejected.
        /// </summary>
        private CDtItem updateNameProperty(CDtItem item, CDtItemProperty nameProp)
        {
            if ((item.FileType != DtItemType.FILE) && (item.FileType != DtItemType.FOLDER))
            {
                throw CDtArgumentException.NewInstance("Invalid parameter is specified. i_item=" + item.ToString());
            }
            CDtItem renamedItem = new CDtItem(CDtFileSystemUtility.GetDirectoryName(item.Location) + "/" + ((string) nameProp.Value), item.FileType);
            if (!item.Location.Equals(renamedItem.Location))
            {
                this.InnerMove(item, renamedItem, false, false);
            }
            return renamedItem;
        }

        /// <summary>
        /// Returns the full target name as a clone. Neither property gives null. FileExtension
        /// alone gives the current base name plus "." and the extension, with the Item still
        /// FileExtension, since only the Value is used. Name "plan" with FileExtension "xlsx" gives
        /// "plan.xlsx". Name alone on a file keeps the current extension from GetExtension.
        /// </summary>
        private static CDtItemProperty createNameProperty(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            CDtItemProperty nameProperty = null;
            CDtItemProperty extensionProperty = null;
            CDtItemProperty givenProperty = i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.Name"));
            if (givenProperty != null)
            {
                nameProperty = givenProperty.CloneExceptValue();
                nameProperty.Value = givenProperty.Value;
            }
            givenProperty = i_properties.SingleOrDefault<CDtItemProperty>(x => (x.Item == "Selnevel.elroVo.FileExtension"));
            if (givenProperty != null)
            {
                extensionProperty = givenProperty.CloneExceptValue();
                extensionProperty.Value = givenProperty.Value;
            }
            if (nameProperty == null)
            {
                if (extensionProperty != null)
                {
                    nameProperty = extensionProperty;
                    nameProperty.Value = CDtFileSystemUtility.GetFileBaseName(i_item.Location) + "." + extensionProperty.Value;
                }
            }
            else
            {
                // An empty name is rejected before any rename is attempted.
                if (string.IsNullOrEmpty((string) nameProperty.Value))
                {
                    throw CDtDMSArgumentException.NewInstance(nameProperty.Item + "value is empty.", i_item.Location, 1);
                }
                // Folders have no extension, so a FileExtension property alongside Name on a
                // folder is an error.
                if ((i_item.FileType == DtItemType.FOLDER) && (extensionProperty != null))
                {
                    throw CDtArgumentException.NewInstance("Uneditable itemproperty is specified. ItemProperty=Selnevel.elroVo.FileExtension");
                }
                if (i_item.FileType == DtItemType.FILE)
                {
                    if ((extensionProperty != null) && (extensionProperty.Value is string))
                    {
                        // An extension that is blank after trimming adds nothing, so Name "plan"
                        // with FileExtension " " gives "plan" with no extension.
                        if (!string.IsNullOrEmpty(((string) extensionProperty.Value).Trim()))
                        {
                            nameProperty.Value = ((string) nameProperty.Value) + "." + extensionProperty.Value;
                        }
                    }
                    else
                    {
                        nameProperty.Value = ((string) nameProperty.Value) + CDtFileSystemUtility.GetExtension(i_item.Location);
                    }
                }
            }
            return nameProperty;
        }

        /// <summary>
        /// Validates the pair, then copies a file through documentTransferTransaction or a folder
        /// tree through directoryTransferTransaction. The fifth argument is true here, where
        /// InnerMove passes false.
        /// </summary>
        internal void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            this.checkParameterInnerMethod(i_sourceItem, i_destItem, i_force);
            string i_sourcePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
            string i_destPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
            if (i_sourceItem.FileType == DtItemType.FILE)
            {
                this.documentTransferTransaction(i_sourcePath, i_destPath, i_force, true, true, false);
            }
            else
            {
                this.directoryTransferTransaction(i_sourcePath, i_destPath, i_force, true, true);
            }
        }

        /// <summary>
        /// Ordinary moves use i_notRename true; the rename path in updateNameProperty calls the
        /// four-argument overload with false.
        /// </summary>
        internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            this.InnerMove(i_sourceItem, i_destItem, i_force, true);
        }

        internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, bool i_notRename)
        {
            this.checkParameterInnerMethod(i_sourceItem, i_destItem, i_force, i_notRename);
            string i_sourcePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
            string i_destPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
            if (i_sourceItem.FileType == DtItemType.FILE)
            {
                // Moves pass a seventh argument that copies and transfers in from outside the
                // cabinet do not pass.
                this.documentTransferTransaction(i_sourcePath, i_destPath, i_force, true, false, i_notRename, true);
            }
            else
            {
                this.directoryTransferTransaction(i_sourcePath, i_destPath, i_force, true, false, i_notRename);
            }
        }

        private void checkParameterInnerMethod(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            this.checkParameterInnerMethod(i_sourceItem, i_destItem, i_force, true);
        }

        /// <summary>
        /// Requires both items to be files or both folders, rejects a destination equal to the
        /// source as judged by PathEquals with i_notRename, and rejects moving or copying a folder
        /// into its own subtree. The cabinet location checks run only when
        /// IsSameReposForDirectReference is false for the pair.
        /// </summary>
        private void checkParameterInnerMethod(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, bool i_notRename)
        {
            if (!CDtCommonFunctions.IsSameReposForDirectReference(i_sourceItem.Location, i_destItem.Location))
            {
                CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_sourceItem);
                CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_destItem);
            }
            if (((i_sourceItem.FileType != DtItemType.FILE) || (i_destItem.FileType != DtItemType.FILE)) && ((i_sourceItem.FileType != DtItemType.FOLDER) || (i_destItem.FileType != DtItemType.FOLDER)))
            {
                throw CDtArgumentException.NewInstance(string.Concat(new object[] { "FileType property of i_sourceItem doesn't equal to that of i_destItem. i_sourceItem.FileType=", i_sourceItem.FileType, ", i_destItem.FileType=", i_destItem.FileType, ", i_force=", i_force }));
            }
            string i_sourcePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
            string i_destPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
            if (CDtItemLocal.PathEquals(i_sourcePath, i_destPath, i_notRename))
            {
                throw CDtDMSArgumentException.NewInstance("Upload source path was equal to destination path. " + (" i_sourceItem.Location=" + i_sourceItem.Location + ", i_destItem.Location=" + i_destItem.Location));
            }
            if ((i_sourceItem.FileType == DtItemType.FOLDER) && IsSubPath(i_sourcePath, i_destPath))
            {
                throw CDtDMSArgumentException.NewInstance("i_destItem.Location is underground path of i_sourceItem.Location. " + (" i_sourceItem.Location=" + i_sourceItem.Location + ", i_destItem.Location=" + i_destItem.Location));
            }
        }
        
        /// <summary>
        /// After ReplaceSlashFromEn, the target must start with the source ignoring case and have
        /// '/' right after that prefix. "/a/b" with "/a/b/c" is true, "/a/bc" is false because
        /// character 4 is 'c', and "/a/b" with itself is false. Null or empty input throws.
        /// </summary>
        public static bool IsSubPath(string srcPath, string targetPath)
        {
            string srcNormalized = CDtCommonFunctions.ReplaceSlashFromEn(srcPath);
            string targetNormalized = CDtCommonFunctions.ReplaceSlashFromEn(targetPath);
            if (string.IsNullOrEmpty(srcNormalized) || string.IsNullOrEmpty(targetNormalized))
            {
                throw CDtArgumentException.NewInstance("srcPath or targetPath string is null or empty.");
            }
            bool isSubPath = false;
            if (!srcNormalized.Equals(targetNormalized, StringComparison.OrdinalIgnoreCase))
            {
                isSubPath = targetNormalized.StartsWith(srcNormalized, StringComparison.OrdinalIgnoreCase);
                if (isSubPath)
                {
                    if (targetNormalized.Length > srcNormalized.Length)
                    {
                        if (targetNormalized[srcNormalized.Length].Equals('/'))
                        {
                            return true;
                        }
                    }
                    isSubPath = false;
                }
            }
            return isSubPath;
        }


        /// <summary>
        /// Copies an outside file into the cabinet. The destination must be a FILE item in the
        /// cabinet, a folder source is rejected, and the same source and destination path is an
        /// error. Access errors are rethrown with both paths in the message.
        /// </summary>
        internal void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force)
        {
            this.checkParameterUploadDownload(i_destItem);
            if (Directory.Exists(i_sourcePath))
            {
                throw CDtArgumentException.NewInstance("Folder has specified as i_sourcePath.");
            }
            string i_destPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
            if (CDtItemLocal.PathEquals(i_sourcePath, i_destPath))
            {
                throw CDtArgumentException.NewInstance("Upload source path was equal to destination path. " + ("i_sourcePath=" + i_sourcePath + ", i_destItem.Location=" + i_destItem.Location));
            }
            try
            {
                this.documentTransferTransaction(i_sourcePath, i_destPath, i_force, false, true, false);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. " + ("i_destItem.Location=" + i_destItem.Location + ", i_sourcePath=" + i_sourcePath), exception);
            }
        }

        /// <summary>
        /// Copies a cabinet file to an outside path. A folder source is rejected with
        /// CDtUnauthorizedAccessException, and the same path is allowed only when i_force is set.
        /// Access errors are rethrown with both paths in the message.
        /// </summary>
        internal void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            this.checkParameterUploadDownload(i_sourceItem);
            string i_sourcePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
            if (Directory.Exists(i_sourcePath))
            {
                throw CDtUnauthorizedAccessException.NewInstance("Folder has specified as i_sourceItem.");
            }
            if (CDtItemLocal.PathEquals(i_sourcePath, i_destPath) && !i_force)
            {
                throw CDtDuplicatedException.NewInstance("Download source path was equal to destination path. i_destPath=" + i_destPath + ", i_sourceItem.Location=" + i_sourceItem.Location);
            }
            try
            {
                this.documentTransferTransaction(i_sourcePath, i_destPath, i_force, false, true, false);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_sourceItem.Location=" + i_sourceItem.Location + ", i_destPath=" + i_destPath, exception);
            }
        }

        /// <summary>
        /// Upload and download work only on FILE items inside the cabinet.
        /// </summary>
        private void checkParameterUploadDownload(CDtItem i_Item)
        {
            CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_Item);
            if (i_Item.FileType != DtItemType.FILE)
            {
                throw CDtArgumentException.NewInstance("Method parameter is illegal. i_Item.FileType=" + i_Item.FileType);
            }
        }

        /// <summary>
        /// Fails with CDtLocalDuplicatedException when either a folder or a file already occupies
        /// the path, and creates the directory otherwise.
        /// </summary>
        internal void CreateFolder(CDtItem i_newItem)
        {
            CDtArgumentValidator.ValidateItemLocation(this.m_cabinetEnvironment.CabinetPath, i_newItem);
            string i_absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_newItem.Location);
            if (System.IO.Directory.Exists(i_absoluteFilePath) || System.IO.File.Exists(i_absoluteFilePath))
            {
                throw CDtLocalDuplicatedException.NewInstance("Destination directory or file already exists. destinationPath=" + i_absoluteFilePath, i_absoluteFilePath);
            }
            this.DirectoryCreateDirectoryWrap(i_absoluteFilePath);
        }

        /// <summary>
        /// Prefers the item's EncodedAbsLocation when it is non-empty; otherwise it converts the
        /// absolute path with ReplaceEnFromSlash.
        /// </summary>
        internal static string GetDirectReferencePath(CDtItem i_item)
        {
            string encodedAbsLocation = i_item.EncodedAbsLocation;
            if (!string.IsNullOrEmpty(encodedAbsLocation))
            {
                return encodedAbsLocation;
            }
            string absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
            return CDtCommonFunctions.ReplaceEnFromSlash(absoluteFilePath);
        }

        /// <summary>
        /// Joins at most MAX_ITEM_PROPERTY_ANNOTATION entries, each followed by
        /// Environment.NewLine, so the text always ends with a line break. ["a", "b"] gives "a",
        /// newline, "b", newline, and null gives an empty string. Entries past the limit are
        /// dropped, matching the number of slots updateIwzFileEngine can fill.
        /// </summary>
        internal static string ConvertAnnotationStrings(StringCollection annotations)
        {
            if (annotations == null)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            int count = Math.Min(CDtItemDefineLocal.MAX_ITEM_PROPERTY_ANNOTATION, annotations.Count);
            for (int i = 0; i < count; i++)
            {
                builder.AppendLine(annotations[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces the library item's default basic and extension lists with the cabinet's
        /// properties, sorted by property type. Properties of any other type are ignored, and a
        /// null cabinet list leaves the item's own lists untouched.
        /// </summary>
        private CDtItem getLibraryItem(CDtItem i_item)
        {
            CDtLibraryItem item = new CDtLibraryItem(i_item.Location);
            if (i_item.FileType == DtItemType.LIBRARY)
            {
                IList<CDtItemProperty> cabinetProperties = this.m_cabinetEnvironment.CabinetProperties;
                if (cabinetProperties != null)
                {
                    item.BasicProperties.Clear();
                    item.ExtendProperties.Clear();
                    foreach (CDtItemProperty property in cabinetProperties)
                    {
                        if (property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                        {
                            item.BasicProperties.Add(property);
                        }
                        else if (property.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                        {
                            item.ExtendProperties.Add(property);
                        }
                    }
                }
            }
            return item;
        }
    }
}
