/*
 * Lets a user pick files or a folder from site and cabinet trees, returns the chosen root,
 * library, folder and file items, and fetches each chosen file to a local path on background
 * workers. A table keyed by upper-cased address is shared by all of this. The pick methods reserve
 * entries in it, the worker code and downloadCompleted record outcomes, and GetTempPathForUri
 * reads an entry back as a prepare result and temp path. Roots that connect while a library is
 * being resolved are cached by library path and reused. Reply-number tables built after a pick
 * collect in one dictionary until GetReplyNumberTable() copies it and empties it. Clear cancels
 * the workers and resets every piece of this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using FolderBrowserDialog = Selnevel.elroVo.Browser.BrowserLib.CDtFolderBrowserDialog;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// This Class provides methods related to the "LibraryList" dialog Box.
    /// </summary>
    public class CDtBrowserFileSortDialogHelper : IDtFileSortDialogHelper
    {
        /// <summary>
        /// One entry of the download table, in one of two shapes. A reservation made at pick time
        /// holds the root and file, an empty path and None. An outcome entry made by
        /// downloadCompleted holds no root or file, only a temp path and a result.
        /// </summary>
        private class CDtReservedDownloadItem
        {
            public IDtRootItemInfo RootItem
            {
                get;
                set;
            }

            public CDtFileItemWrapper FileItem
            {
                get;
                set;
            }

            public string TempFilePath
            {
                get;
                set;
            }

            /// <summary>
            /// None while the file is only reserved, Ready once a temp path is known, and
            /// DownloadFailed only for a location that had no entry when its download failed.
            /// </summary>
            public DtDataPrepareResult Result
            {
                get;
                set;
            }

            /// <summary>
            /// Reservation form. getDownloadSet later reuses RootItem and FileItem from here, so a
            /// reserved file is downloaded without resolving its library again.
            /// </summary>
            public CDtReservedDownloadItem(IDtRootItemInfo i_rootItem, CDtFileItemWrapper i_fileItem)
            {
                this.RootItem = i_rootItem;
                this.FileItem = i_fileItem;
                this.TempFilePath = string.Empty;
                this.Result = DtDataPrepareResult.None;
            }

            /// <summary>
            /// Outcome-only form. Because RootItem stays null, getDownloadSet does not treat this
            /// entry as a reservation: unless it is Ready, the location is resolved again from its
            /// library path on a later pass.
            /// </summary>
            public CDtReservedDownloadItem(string i_tempFilePath, DtDataPrepareResult i_result)
            {
                this.RootItem = null;
                this.FileItem = null;
                this.TempFilePath = i_tempFilePath;
                this.Result = i_result;
            }
        }

        /// <summary>
        /// Workers that are running or not yet cleaned up. IsDuringDownload reports true while this
        /// list is non-empty, and each worker's completion handler removes and disposes it.
        /// </summary>
        private IList<BackgroundWorker> m_backgroundWorkers = null;
        /// <summary>
        /// Download state per file, keyed by address upper-cased with the current culture. Every
        /// read and write locks on this dictionary because the download worker threads record
        /// outcomes into it.
        /// </summary>
        private Dictionary<string, CDtReservedDownloadItem> m_downloadItemList = null;
        /// <summary>
        /// Root items keyed by the library path exactly as passed in, with no case change. An entry
        /// is only stored after that root connects successfully, so later lookups can skip creating
        /// the root again.
        /// </summary>
        private Dictionary<string, IDtRootItemInfo> m_cabinetList = null;

        /// <summary>
        /// Root directory the file dialog last ended on. It is handed to the next file dialog and
        /// read back after OK, so the dialog reopens under the same root.
        /// </summary>
        private string m_selectedRootDirectoryPathForFile = null;
        /// <summary>
        /// Same as the file-dialog value, but kept separately for the folder dialog so the two
        /// dialogs do not overwrite each other's root.
        /// </summary>
        private string m_selectedRootDirectoryPathForFolder = null;
        /// <summary>
        /// Reply numbers by path, gathered across picks. Keys are overwritten by later picks, and
        /// the whole table is emptied when GetReplyNumberTable() or Clear is called.
        /// </summary>
        private IDictionary<string, string> m_replyNumberTable = null;

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBrowserFileSortDialogHelper" /> class.
        /// </summary>
        public CDtBrowserFileSortDialogHelper()
        {
            m_backgroundWorkers = new List<BackgroundWorker>();
            m_downloadItemList = new Dictionary<string, CDtReservedDownloadItem>();
            m_cabinetList = new Dictionary<string, IDtRootItemInfo>();

            m_selectedRootDirectoryPathForFile = string.Empty;
            m_selectedRootDirectoryPathForFolder = string.Empty;

            m_replyNumberTable = new Dictionary<string, string>();
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_window">I_window.</param>
        /// <param name="i_title">I_title.</param>
        /// <param name="i_filter">I_filter.</param>
        /// <param name="io_initialDirectory">IO_initial directory.</param>
        /// <returns>Method Result.</returns>
        [CLSCompliant(false)]
        public IList<CDtItem> ShowFileOpenDialog(Window i_window, string i_title, string i_filter, ref string io_initialDirectory)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            IList<CDtItem> items = new List<CDtItem>();
            CDtOpenFileDialog openFileDialog = null;
            try
            {
                // With no owner window the dialog is not shown, and the caller gets an empty list
                // with every stored path left unchanged.
                if (i_window == null)
                {
                    return items;
                }

                using (openFileDialog = new CDtOpenFileDialog())
                {
                    openFileDialog.Title = i_title;
                    openFileDialog.FileType = i_filter;
                    openFileDialog.InitialDirectory = io_initialDirectory;
                    openFileDialog.SelectedRootDirectoryPath = m_selectedRootDirectoryPathForFile;
                    // Multiselect lets SelectedPathList hold several paths. Each one becomes a
                    // file item, a reservation and one slot in the download result mapping below.
                    openFileDialog.Multiselect = true;

                    // Everything below runs only on OK. On cancel the list stays empty, and
                    // neither io_initialDirectory nor the stored root path changes.
                    if (openFileDialog.ShowBrowserDialog(i_window).Equals(DtBrowserDialogResult.OK))
                    {
                        CDtTreeItemViewModel targetNode = openFileDialog.SelectedNode;
                        if (targetNode != null && targetNode.ViewItem != null)
                        {
                            // The caller's start directory becomes the selected tree node's
                            // address, so its next call opens where this pick ended.
                            io_initialDirectory = targetNode.ViewItem.Address;
                        }

                        m_selectedRootDirectoryPathForFile = openFileDialog.SelectedRootDirectoryPath;

                        // Items come back in a fixed order: the site item if the root node is a
                        // site, then the cabinet's library item, then one item per picked file.
                        // For example, two files in a cabinet under a site give four items.
                        if (openFileDialog.SelectedPathList.Count > 0 && targetNode != null)
                        {
                            CDtSite siteInfo = targetNode.RootNode.ViewItem as CDtSite;
                            if (siteInfo != null)
                            {
                                items.Add(siteInfo.SiteItem);
                            }

                            // The logical root node supplies the cabinet. Without one the method
                            // returns with at most the site item, reserving and downloading
                            // nothing.
                            CDtCabinet cabinetInfo = targetNode.LogicalRootNode != null
                                ? targetNode.LogicalRootNode.ViewItem as CDtCabinet
                                : null;

                            CDtLibraryItem rootItem = null;
                            if (cabinetInfo != null)
                            {
                                rootItem = CDtCabinetGetListCommon.GetLibraryItem(cabinetInfo);
                                items.Add(rootItem);
                            }
                            else
                            {
                                return items;
                            }

                            IList<CDtFileItemWrapper> targetItems = new List<CDtFileItemWrapper>();
                            foreach (string selectedFile in openFileDialog.SelectedPathList)
                            {
                                // Each picked path is turned into an item and completed through
                                // the site or the cabinet. For a cabinet with IsThereforeLibrary
                                // set, its extension properties are requested and the leaf name is
                                // replaced by the summary leaf name built from them.
                                CDtItem fileItem = CDtCommonDataUtility.CreateItem(selectedFile);
                                if (siteInfo != null)
                                {
                                    fileItem = siteInfo.GetItem(null, null, fileItem);
                                }
                                else if (cabinetInfo.IsThereforeLibrary)
                                {
                                    fileItem = cabinetInfo.GetItem(cabinetInfo.ExtensionProperties, null, fileItem);
                                    fileItem.FileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(cabinetInfo, CDtFileItemWrapper.CreateInstance(fileItem as CDtFileItem, cabinetInfo));
                                }
                                else
                                {
                                    fileItem = cabinetInfo.GetItem(null, null, fileItem);
                                }

                                // Only CDtFileItem results are kept. Any other result of GetItem
                                // is neither returned nor reserved, though its path still takes
                                // part in the download result mapping below.
                                CDtFileItem targetFileItem = fileItem as CDtFileItem;
                                if (targetFileItem != null)
                                {
                                    items.Add(targetFileItem);
                                    CDtFileItemWrapper targetItem = CDtFileItemWrapper.CreateInstance(targetFileItem, cabinetInfo);

                                    // The key is the address upper-cased with the current culture,
                                    // the same form used by every other table lookup, so matching
                                    // ignores case. For example "Lib/Doc.pdf" becomes
                                    // "LIB/DOC.PDF".
                                    string addressKey = targetItem.Address.ToUpper(CultureInfo.CurrentCulture);
                                    // An address that is already listed keeps its entry. A file
                                    // that is Ready from an earlier pick keeps its first temp
                                    // path, because downloadCompleted never replaces a Ready path.
                                    lock (m_downloadItemList)
                                    if (m_downloadItemList.ContainsKey(addressKey) == false)
                                    {
                                        CDtReservedDownloadItem preparedFile = null;
                                        if (siteInfo != null)
                                        {
                                            // The reservation stores the site when the root is a
                                            // site, otherwise the cabinet. getDownloadSet
                                            // reconnects that stored root before it downloads.
                                            preparedFile = new CDtReservedDownloadItem(siteInfo, targetItem);
                                        }
                                        else
                                        {
                                            preparedFile = new CDtReservedDownloadItem(cabinetInfo, targetItem);
                                        }

                                        m_downloadItemList.Add(addressKey, preparedFile);
                                    }

                                    targetItems.Add(targetItem);
                                }

                            }

                            // This download uses a worker built from the dialog's file data, not
                            // doWorkFileDownloadEventHandler. If no worker is returned, nothing is
                            // downloaded and no reply numbers are built for this pick.
                            BackgroundWorker bw = CDtBrowserFileUtility.GetDownloadBackgroundWorker(i_window, openFileDialog.GetFileData());
                            if (bw != null)
                            {
                                m_backgroundWorkers.Add(bw);
                                // Maps the worker's result back onto the picked paths through
                                // downloadCompleted, so GetTempPathForUri can report each one.
                                bw.RunWorkerCompleted += (s, e) =>
                                {
                                    try
                                    {
                                        CDtResultData resultData = e.Result as CDtResultData;
                                        // A missing result, or any result other than Success or
                                        // Cancel, marks every picked path failed. A Cancel result
                                        // is handled like Success and goes on to the path pairing
                                        // below.
                                        if (resultData == null ||
                                            (resultData.Result != DtResultType.Success && resultData.Result != DtResultType.Cancel))
                                        {
                                            foreach (var locationFile in openFileDialog.SelectedPathList)
                                            {
                                                // For a path that has no entry this records
                                                // DownloadFailed. A reserved path keeps None,
                                                // because a failure never overwrites an existing
                                                // entry.
                                                this.downloadCompleted(false, locationFile, string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            Collection<string> downloadFiles = resultData.DetailData as Collection<string>;
                                            Collection<string> viewFiles = openFileDialog.SelectedPathList;
                                            // Downloaded files are paired with picked paths by
                                            // index, so both lists must have the same count and
                                            // order. For example, with three picks the file at
                                            // downloadFiles[1] is recorded for viewFiles[1]. If
                                            // the counts differ, every pick is recorded as failed.
                                            if (downloadFiles != null && viewFiles != null && downloadFiles.Count == viewFiles.Count)
                                            {
                                                for (int i = 0; i < viewFiles.Count; i++)
                                                {
                                                    string tempFile = downloadFiles[i];
                                                    string location = viewFiles[i];

                                                    // The outcome is keyed by the picked path, while the
                                                    // reservation was keyed by targetItem.Address. The
                                                    // two meet in one entry only when they are the same
                                                    // text after upper-casing.
                                                    this.downloadCompleted(true, location, tempFile);
                                                }
                                            }
                                            else
                                            {
                                                foreach (var locationFile in openFileDialog.SelectedPathList)
                                                {
                                                    this.downloadCompleted(false, locationFile, string.Empty);
                                                }
                                            }

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDefines.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        // The cleanup sits in finally so the worker leaves the
                                        // list even when the mapping throws. Once the list is
                                        // empty, IsDuringDownload returns false.
                                        m_backgroundWorkers.Remove(bw);
                                        bw.Dispose();
                                        openFileDialog.Dispose();
                                    }
                                };
                                bw.RunWorkerAsync(true);

                                // Reply numbers are only built when the cabinet has them enabled,
                                // and only when a download worker was obtained. A key still there
                                // from an earlier pick that GetReplyNumberTable() has not drained
                                // takes the new value.
                                if (CDtReplyNumberCommon.CheckReplyNumberEnabled(cabinetInfo.Address))
                                {
                                    // getTargetItemInfoList first fills in missing extension
                                    // properties when the cabinet has any, so the reply-number
                                    // table is built from fully populated items.
                                    IList<IDtViewItemInfo> targetItemInfos = getTargetItemInfoList(cabinetInfo, targetItems);
                                    var replyNumberData = CDtReplyNumberCommon.CreateReplyNumberPropertyTable(null, cabinetInfo, null, targetItemInfos);
                                    foreach (var replyNumberDataapair in replyNumberData)
                                    {
                                        this.m_replyNumberTable[replyNumberDataapair.Key] = replyNumberDataapair.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                // On these exceptions the caller gets an empty list. Reservations that were
                // already made and a worker that was already started stay in place.
                items.Clear();
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
                items.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

            return items;
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_window">I_window.</param>
        /// <param name="i_title">I_title.</param>
        /// <param name="io_initialDirectory">IO_initial directory.</param>
        /// <returns>Method Result.</returns>
        [CLSCompliant(false)]
        public IList<CDtItem> ShowFolderOpenDialog(Window i_window, string i_title, ref string io_initialDirectory)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            IList<CDtItem> items = new List<CDtItem>();
            try
            {
                // With no owner window the dialog is not shown and the caller gets an empty list.
                if (i_window == null)
                {
                    return items;
                }

                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
                    folderBrowserDialog.Title = i_title;
                    folderBrowserDialog.InitialDirectory = io_initialDirectory;
                    folderBrowserDialog.SelectedRootDirectoryPath = m_selectedRootDirectoryPathForFolder;

                    if (folderBrowserDialog.ShowBrowserDialog(i_window).Equals(DtBrowserDialogResult.OK))
                    {
                        // Unlike the file dialog, the new start directory is taken from the
                        // dialog's InitialDirectory after OK, not from the selected node.
                        io_initialDirectory = folderBrowserDialog.InitialDirectory;
                        m_selectedRootDirectoryPathForFolder = folderBrowserDialog.SelectedRootDirectoryPath;

                        CDtTreeItemViewModel targetNode = folderBrowserDialog.SelectedNode;
                        // An OK with no selected node still updates both stored paths, but returns
                        // no items.
                        if (targetNode == null)
                        {
                            return items;
                        }

                        CDtSite siteInfo = targetNode.RootNode.ViewItem as CDtSite;

                        CDtCabinet cabinetInfo = targetNode.LogicalRootNode != null
                                ? targetNode.LogicalRootNode.ViewItem as CDtCabinet
                                : null;
                        // Items come back in this order: the site item if any, the cabinet's
                        // library item, then the selected folder's item or a second library item
                        // for a selected cabinet, then the listed files.
                        if (siteInfo != null)
                        {
                            items.Add(siteInfo.SiteItem);
                        }

                        CDtLibraryItem rootItem = null;
                        if (cabinetInfo != null)
                        {
                            // Without a cabinet the method returns with at most the site item, so
                            // there is no listing, no reservation and no download.
                            rootItem = CDtCabinetGetListCommon.GetLibraryItem(cabinetInfo);
                            items.Add(rootItem);
                        }
                        else
                        {
                            return items;
                        }

                        // The selection can be a folder wrapper or a cabinet. For a cabinet, its
                        // leaf name is copied from the selection before its library item is built
                        // and appended.
                        CDtFolderItemWrapper targetFolderItem = folderBrowserDialog.SelectedViewItemInfo as CDtFolderItemWrapper;
                        CDtCabinet targetCabinet = folderBrowserDialog.SelectedViewItemInfo as CDtCabinet;
                        if (targetFolderItem != null)
                        {
                            items.Add(targetFolderItem.FolderItem);
                        }
                        else if (targetCabinet != null)
                        {
                            targetCabinet.FileLeafName = folderBrowserDialog.SelectedViewItemInfo.FileLeafName;
                            rootItem = CDtCabinetGetListCommon.GetLibraryItem(targetCabinet);
                            items.Add(rootItem);
                        }

                        // Files are listed for the dialog's selected path. Any file for which
                        // IsSeitonFaxConfigFileName is true is skipped here, so it is neither
                        // returned nor reserved.
                        IList<CDtFileItemWrapper> fileInfos = cabinetInfo.GetFileItemsForCabinet(folderBrowserDialog.SelectedPath, cabinetInfo, null);
                        foreach (CDtFileItemWrapper fileInfo in fileInfos)
                        {
                            if (CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(fileInfo.FileLeafName, fileInfo.FileType) == false)
                            {
                                items.Add(fileInfo.FileItem);
                                // Same upper-cased key form as the file dialog uses. An address
                                // that is already listed keeps its existing entry.
                                string addressKey = fileInfo.Address.ToUpper(CultureInfo.CurrentCulture);
                                lock (m_downloadItemList)
                                if (m_downloadItemList.ContainsKey(addressKey) == false)
                                {
                                    CDtReservedDownloadItem preparedFile = null;
                                    if (siteInfo != null)
                                    {
                                        preparedFile = new CDtReservedDownloadItem(siteInfo, fileInfo);
                                    }
                                    else
                                    {
                                        preparedFile = new CDtReservedDownloadItem(cabinetInfo, fileInfo);
                                    }

                                    m_downloadItemList.Add(addressKey, preparedFile);
                                }
                            }
                        }

                        // Turns the item list into import data for the worker. rootLocation holds
                        // the last site or library location seen before each file, and that value
                        // becomes the file's LibraryPath.
                        string rootLocation = string.Empty;
                        List<CDtImportData> importList = new List<CDtImportData>();
                        foreach (CDtItem item in items)
                        {
                            // Because the library item comes after the site item, rootLocation
                            // ends up as the library's location when both are present. With items
                            // [site S, library L, folder F, file a], file a gets LibraryPath =
                            // L.Location.
                            if (item is CDtSiteItem || item is CDtLibraryItem)
                            {
                                rootLocation = item.Location;
                            }
                            else if (item is CDtFolderItem)
                            {
                                // A folder gets a name only and no location. getDownloadSet sees
                                // its check result as None and skips it as a chapter.
                                CDtImportData folderData = new CDtImportData(item.FileLeafName);
                                importList.Add(folderData);
                            }
                            else
                            {
                                // Files are marked Importable in their check result so
                                // getDownloadSet does not treat them as chapters. Folders carry
                                // only a name (None, a chapter).
                                CDtImportData data = new CDtImportData(item.FileLeafName, DtImportCheckResult.Importable);
                                data.Location = item.Location;
                                data.LibraryPath = rootLocation;
                                data.Tag = item;
                                importList.Add(data);
                            }

                        }


                        // Starts a worker that runs doWorkFileDownloadEventHandler over this list.
                        // The call returns at once, so downloads finish after the items have been
                        // handed back.
                        this.ExecuteDownloadBackgroundWorker(i_window, importList);

                        // Reply numbers are built here whether or not the worker started, from
                        // every file the listing returned.
                        if (CDtReplyNumberCommon.CheckReplyNumberEnabled(cabinetInfo.Address))
                        {
                            IList<IDtViewItemInfo> targetItemInfos = getTargetItemInfoList(cabinetInfo, fileInfos);
                            var replyNumberData = CDtReplyNumberCommon.CreateReplyNumberPropertyTable(null, cabinetInfo, null, targetItemInfos);
                            foreach (var replyNumberDataapair in replyNumberData)
                            {
                                this.m_replyNumberTable[replyNumberDataapair.Key] = replyNumberDataapair.Value;
                            }
                        }
                    }
                }
            }
            // CDT-008448 Translate CIwException Exception
            catch (CIwException iwException)
            {
                CDtDefines.Logger.LogErrorException(iwException);
                // Any of these exceptions empties the result. Reservations made before the throw
                // stay in the table.
                items.Clear();
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                items.Clear();
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
                items.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

            return items;
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_window">I_window.</param>
        /// <param name="i_importList">I_import list.</param>
        [CLSCompliant(false)]
        public void ExecuteDownloadBackgroundWorker(Window i_window, IList<CDtImportData> i_importList)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                // A null or empty list starts no worker and registers nothing, so IsDuringDownload
                // is not affected.
                if (i_importList == null || i_importList.Count <= 0)
                {
                    return;
                }

                // The items are copied into a new array, so later changes to the caller's list do
                // not change what the worker processes.
                CDtImportData[] items = new CDtImportData[i_importList.Count];
                i_importList.CopyTo(items, 0);

                // The worker handler unpacks this array by position, index 0 as the window and
                // index 1 as the items, so this order must match.
                var arguments = new object[] { i_window, items };

                BackgroundWorker backgroundWorker = null;
                backgroundWorker = new BackgroundWorker();
                // Cancellation must be enabled for CancelDownloadWorker's CancelAsync to work. The
                // handler checks for it before each item.
                backgroundWorker.WorkerSupportsCancellation = true;
                m_backgroundWorkers.Add(backgroundWorker);
                backgroundWorker.DoWork += new DoWorkEventHandler(this.doWorkFileDownloadEventHandler);
                backgroundWorker.RunWorkerAsync(arguments);
                // On completion the worker is removed from the list and disposed, which lets
                // IsDuringDownload drop to false.
                backgroundWorker.RunWorkerCompleted += (s, e) =>
                {
                    m_backgroundWorkers.Remove(backgroundWorker);
                    backgroundWorker.Dispose();
                };
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_location">I_location.</param>
        /// <returns>Method Result.</returns>
        [CLSCompliant(false)]
        public CDtImportData GetTempPathForUri(string i_location)
        {
            // The returned data always carries the location that was asked for. For an empty
            // location it is returned at once, with no table lookup.
            CDtImportData retValue = new CDtImportData(i_location);
            if (string.IsNullOrEmpty(i_location))
            {
                return retValue;
            }

            CDtReservedDownloadItem downloadFile = null;
            lock (m_downloadItemList)
            if (m_downloadItemList.TryGetValue(i_location.ToUpper(CultureInfo.CurrentCulture), out downloadFile))
            {
                retValue.PrepareResult = downloadFile.Result;
                retValue.Value = downloadFile.TempFilePath;
            }
            else
            {
                // An unknown location reports None and leaves Value as the constructor set it.
                retValue.PrepareResult = DtDataPrepareResult.None;
            }

            CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0}: i_location = {1} : PrepareResult = {2}", GetType().Name + "." + CIwLogger.GetMethodName(), i_location, retValue.PrepareResult);

            return retValue;
        }

        /// <summary>
        /// Cancel Download Backgrowd Worker
        /// </summary>
        public void CancelDownloadWorker()
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                // With no registered workers there is nothing to cancel.
                if (m_backgroundWorkers.Count <= 0)
                {
                    return;
                }

                // This only requests cancellation. The item already in progress finishes, and
                // workers stay listed until their completion handlers remove them.
                foreach (BackgroundWorker backgroundWorker in m_backgroundWorkers)
                {
                    // Only busy workers are asked to cancel, so a worker that has finished but is
                    // not yet removed is skipped.
                    if (backgroundWorker.IsBusy == true)
                    {
                        backgroundWorker.CancelAsync();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <returns>Method Result.</returns>
        public bool IsDuringDownload()
        {
            // True while any worker is still registered, including one that has been asked to
            // cancel but has not completed yet.
            if (m_backgroundWorkers.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_window">I_window.</param>
        /// <param name="i_rootNodePath">I_root node path.</param>
        /// <param name="i_libraryPath">I_library path.</param>
        /// <param name="i_location">I_location.</param>
        /// <returns>Method Result.</returns>
        public string GetFileLeafName(Window i_window, string i_rootNodePath, string i_libraryPath, string i_location)
        {
            IDtBrowserViewModel browserVM = null;
            // The window's DataContext is read through the UI dispatcher, so the read happens on
            // the UI thread whichever thread calls this. Invoke blocks until the read is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                browserVM = i_window.DataContext as IDtBrowserViewModel;
            });

            // getCabinet can return null. The code below then creates the item without a cabinet
            // and returns the plain leaf name.
            CDtCabinet cabinet = this.getCabinet(i_window, browserVM, i_rootNodePath, i_libraryPath, i_location);

            CDtFileItemWrapper targetItem = null;
            if (browserVM != null)
            {
                // An item already shown in the browser's file list is preferred, matched by
                // location with case ignored. SingleOrDefault throws if more than one item
                // matches.
                targetItem = browserVM.Status.FileListItems.SingleOrDefault(x => x.EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase)) as CDtFileItemWrapper;
            }

            if (targetItem == null)
            {
                // With no match in the browser, a fresh item is built from the location alone.
                targetItem = CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFileItem(i_location), cabinet);
            }

            // A null cabinet from getCabinet falls back to the plain leaf name.
            if (cabinet != null && cabinet.IsThereforeLibrary)
            {
                // The summary leaf name is built from the cabinet's properties for this item
                // rather than taken from the file's own name.
                return CDtCabinetPropertyCommon.CreateSummaryFileLeafName(cabinet, targetItem);
            }
            else
            {
                return targetItem.FileLeafName;
            }
        }

        /// <summary>
        /// This Method Get Item List.
        /// </summary>
        /// <param name="i_window">Window.</param>
        /// <param name="i_rootNodePath">RootNodePath.</param>
        /// <param name="i_libraryPath">LibraryPath.</param>
        /// <param name="i_location">Location Path.</param>
        /// <returns>If acquisition results are successful,the value is a list ofthe CDtItem.If the acquisition results are not successful,empty.</returns>
        [CLSCompliant(false)]
        public IList<CDtItem> GetItemList(Window i_window, string i_rootNodePath, string i_libraryPath, string i_location)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_location = {0} : i_libraryPath = {1}", i_location, i_libraryPath);
            IList<CDtItem> items = new List<CDtItem>();
            try
            {
                // Both throws are caught by the ArgumentNullException handler below, so a missing
                // location or library path is logged and the caller gets an empty list.
                if (string.IsNullOrEmpty(i_location))
                {
                    throw new ArgumentNullException("i_location");
                }

                if (string.IsNullOrEmpty(i_libraryPath))
                {
                    throw new ArgumentNullException("i_libraryPath");
                }

                // With no window there is no view model to resolve through, so the result is
                // empty.
                if (i_window == null)
                {
                    return items;
                }

                IDtBrowserViewModel browserVM = null;
                // The view model is read on the UI thread, because this may run from a worker
                // thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    browserVM = i_window.DataContext as IDtBrowserViewModel;
                });
                // A null cabinet makes the listing call throw a NullReferenceException. That
                // exception is caught below and the caller gets an empty list.
                CDtCabinet cabinet = this.getCabinet(i_window, browserVM, i_rootNodePath, i_libraryPath, i_location);

                IList<CDtFileItemWrapper> fileInfos = cabinet.GetFileItemsForCabinet(i_location, cabinet, null);
                foreach (CDtFileItemWrapper fileInfo in fileInfos)
                {
                    // Files for which IsSeitonFaxConfigFileName is true are left out, the same
                    // filter the folder dialog applies.
                    if (false == CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(fileInfo.FileLeafName, fileInfo.FileType))
                    {
                        items.Add((CDtItem)fileInfo.FileItem);
                    }
                }
            }
            // CDT-008448 Translate CIwException Exception
            catch (ArgumentNullException argumentNullException)
            {
                CDtDefines.Logger.LogErrorException(argumentNullException);
            }
            catch (CIwException iwException)
            {
                CDtDefines.Logger.LogErrorException(iwException);
            }
            catch (NullReferenceException nullReferenceException)
            {
                CDtDefines.Logger.LogErrorException(nullReferenceException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

            return items;
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_ownerWindow">I_owner window.</param>
        /// <param name="i_sourceTable">I_source table.</param>
        /// <returns>Method Result.</returns>
        [CLSCompliant(false)]
        public IDictionary<string, string> GetReplyNumberTable(Window i_ownerWindow, IDictionary<CDtItem, string> i_sourceTable)
        {
            IDictionary<string, string> retValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Builds a fresh table from the caller's items and returns it. m_replyNumberTable
                // is neither read nor changed.
                retValue = getReplyNumberDataForOuter(i_ownerWindow, i_sourceTable);
                return retValue;
            }
            finally
            {
                // The end log shows -1 when no table could be built.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "ReplyNumberTable.Count = {0}", retValue != null ? retValue.Count : -1);
            }
        }

        /// <summary>
        /// This method gets reply number table.
        /// </summary>
        /// <returns>Dictionary (key: path, value: replyNumber).</returns>
        public IDictionary<string, string> GetReplyNumberTable()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // The table is copied, then cleared, so each pick's reply numbers are handed out
                // once. A second call returns an empty dictionary until another pick adds entries.
                Dictionary<string, string> retValue = new Dictionary<string, string>(this.m_replyNumberTable);
                this.m_replyNumberTable.Clear();
                return retValue;
            }
            finally
            {
                // Logged after the clear, so this count normally reads 0.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "ReplyNumberTable.Count = {0}", m_replyNumberTable != null ? m_replyNumberTable.Count : -1);
            }
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        public void Clear()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Workers are asked to cancel while they are still listed, then the list is
                // dropped. Their completion handlers later call Remove on a list that no longer
                // holds them, which changes nothing.
                this.CancelDownloadWorker();
                m_backgroundWorkers.Clear();
                lock (m_downloadItemList)
                {
                    // After this every location reports None from GetTempPathForUri. A worker that
                    // has not stopped yet can still add outcome entries through downloadCompleted.
                    m_downloadItemList.Clear();
                }
                // With both roots reset, the next dialogs open without a remembered root
                // directory.
                m_selectedRootDirectoryPathForFile = string.Empty;
                m_selectedRootDirectoryPathForFolder = string.Empty;
                this.m_replyNumberTable.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// [CLSCompliant(false)]
        /// </summary>
        /// <param name="i_sourceFilePath">I_source file path.</param>
        /// <returns>Method Result.</returns>
        public string GetConvertPdfPath(string i_sourceFilePath, string i_documentName, int i_coverSheetCount, int i_coverSheetIndex)
        {
            // All conversion work is done by the shared PDF manager instance; this method only
            // passes the arguments through.
            return CDtFaxLibPdfManager.Instance.Convert(i_sourceFilePath, i_documentName, i_coverSheetCount, i_coverSheetIndex);
        }

        #endregion
        #region Private Methods

        // Get File Download Thread ReadEvent.
        private void doWorkFileDownloadEventHandler(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Runs on the worker thread that ExecuteDownloadBackgroundWorker started, once for the
            // whole list.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);
            try
            {
                if (i_eventArgs == null)
                {
                    throw new ArgumentNullException("i_eventArgs");
                }

                // Each validation throws a type derived from ArgumentException, which the handler
                // below catches. A malformed argument is therefore logged and the worker ends
                // without recording anything.
                var arguments = i_eventArgs.Argument as object[];
                if (arguments == null)
                {
                    throw new ArgumentException("i_eventArgs.Argument");
                }

                // The window comes from slot 0 of the packed arguments and is passed through to
                // library resolution and connection.
                var window = arguments[0] as Window;
                var i_importList = arguments[1] as CDtImportData[];
                if (i_importList == null)
                {
                    throw new ArgumentException("importList");
                }

                // The sender is needed to poll CancellationPending before each item.
                BackgroundWorker backgroundWorker = i_sender as BackgroundWorker;
                if (backgroundWorker == null)
                {
                    throw new ArgumentNullException("i_sender");
                }

                // Get File Download.
                if (i_importList.Length > 0)
                {
                    foreach (CDtImportData importData in i_importList)
                    {
                        // Cancellation is checked before each item, so items not yet started get
                        // no outcome recorded.
                        if (backgroundWorker.CancellationPending)
                        {
                            break;
                        }

                        CDtFileItemWrapper fileItem = null;
                        IDtRootItemInfo rootItem = null;
                        bool isSite = false;
                        // A false return means the item is skipped with nothing recorded, for
                        // example a folder (chapter) or a file already Ready.
                        if (getDownloadSet(window, importData, ref fileItem, ref rootItem, ref isSite))
                        {
                            // When no root or file item could be resolved, the failure is recorded
                            // under the import data's location.
                            if (fileItem == null || rootItem == null)
                            {
                                this.downloadCompleted(false, importData.Location, string.Empty);
                                continue;
                            }

                            // An empty local path means neither a direct reference nor the cache
                            // produced a file, and the failure is recorded under the file's
                            // address.
                            string localPath = getFileCache(fileItem, rootItem, isSite);
                            if (string.IsNullOrEmpty(localPath))
                            {
                                this.downloadCompleted(false, fileItem.Address, string.Empty);
                                continue;
                            }

                            // For a cabinet with IsThereforeLibrary set, the cached file is copied
                            // into a new temp folder under its summary leaf name. For example,
                            // cache file x.tmp becomes <temp folder>/<summary name>, and that copy
                            // is the path recorded.
                            if (rootItem.IsThereforeLibrary)
                            {
                                try
                                {
                                    string folder = CDtFileCacheManager.CreateDragDropTempFolder();
                                    string fileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName((CDtCabinet)rootItem, fileItem, folder);
                                    string newFilePath = Path.Combine(folder, fileLeafName);
                                    if (!Directory.Exists(folder))
                                    {
                                        _ = Directory.CreateDirectory(folder);
                                    }

                                    CIwFile.Copy(localPath, newFilePath, true, true);
                                    localPath = newFilePath;
                                }
                                catch (Exception ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                    // When the copy fails, the original cached path is still
                                    // recorded as Ready, because localPath is only replaced after
                                    // a successful copy.
                                    this.downloadCompleted(true, fileItem.Address, localPath);
                                    continue;
                                }
                            }

                            // Success is recorded under the file's address. That address is the
                            // key a reservation of the same address was made under.
                            this.downloadCompleted(true, fileItem.Address, localPath);
                        }
                    }
                }
            }
            catch (ArgumentException argumentException)
            {
                // These exceptions end the whole loop. Items after the failing one are not
                // recorded and keep whatever state they had.
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Record rules: an unknown address gets a new entry, Ready on success and DownloadFailed on
        /// failure. A known entry is only ever upgraded to Ready. A failure never overwrites it,
        /// and a Ready entry keeps its first path. So a reserved entry whose download fails
        /// stays at None rather than DownloadFailed.
        /// </summary>
        private void downloadCompleted(bool i_result, string i_location, string i_tempPath)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_result={0} : i_location={1} : i_tempPath={2}", i_result, i_location, i_tempPath);
            try
            {
                // Same upper-cased key as the reservations use, so an outcome lands on the entry
                // reserved for that address.
                string keyValue = i_location.ToUpper(CultureInfo.CurrentCulture);
                lock (m_downloadItemList)
                if (m_downloadItemList.ContainsKey(keyValue) == false)
                {
                    if (i_result)
                    {
                        // A location with no entry gets one at once. For example, a success with
                        // "C:\t\a.pdf" gives Ready with that path, and a failure gives
                        // DownloadFailed with the path passed in.
                        CDtReservedDownloadItem successReservedDownloadItem = new CDtReservedDownloadItem(i_tempPath, DtDataPrepareResult.Ready);
                        m_downloadItemList.Add(keyValue, successReservedDownloadItem);
                    }
                    else
                    {
                        CDtReservedDownloadItem errorReservedDownloadItem = new CDtReservedDownloadItem(i_tempPath, DtDataPrepareResult.DownloadFailed);
                        m_downloadItemList.Add(keyValue, errorReservedDownloadItem);
                    }
                }
                else
                {
                    CDtReservedDownloadItem targetReservedDownloadItem = null;
                    if (m_downloadItemList.TryGetValue(keyValue, out targetReservedDownloadItem))
                    {
                        // Only a success can change an existing entry. A reserved entry at None
                        // becomes Ready with the new path, while a Ready entry keeps its first
                        // path.
                        if ((i_result == true) && (targetReservedDownloadItem.Result != DtDataPrepareResult.Ready))
                        {
                            targetReservedDownloadItem.TempFilePath = i_tempPath;
                            targetReservedDownloadItem.Result = DtDataPrepareResult.Ready;
                            m_downloadItemList[keyValue] = targetReservedDownloadItem;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Gives the local file path for one item, or an empty string on any handled failure. An
        /// empty string makes the worker record a failure.
        /// </summary>
        private static string getFileCache(CDtFileItemWrapper i_fileItemWrapper, IDtRootItemInfo i_rootItem, bool i_isSite)
        {
            CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserFileSortDialogHelper." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileItemWrapper, i_rootItem, i_isSite);
            string filePath = string.Empty;
            try
            {
                // A cabinet with FileDirectReference set returns its direct reference path at
                // once, without going through the cache. A site always uses the cache.
                if (!i_isSite)
                {
                    CDtCabinet cabinetInfo = i_rootItem as CDtCabinet;

                    if (cabinetInfo.FileDirectReference)
                    {
                        filePath = cabinetInfo.GetDirectReferencePath(i_fileItemWrapper.FileItem);
                        return filePath;
                    }
                }

                // A null or empty cache path is normalized to an empty string, the one failure
                // value the caller checks for.
                filePath = i_rootItem.GetFileCache(i_fileItemWrapper, false);
                if (string.IsNullOrEmpty(filePath))
                {
                    return string.Empty;
                }

                return filePath;
            }
            // CDT-008448 Translate CIwException Exception
            catch (CIwException iwException)
            {
                // Each of these exceptions is logged and turned into an empty string, so one bad
                // file does not stop the worker loop.
                CDtDefines.Logger.LogErrorException(iwException);
                return string.Empty;
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                return string.Empty;
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
                return string.Empty;
            }
            catch (NotSupportedException notSupportedException)
            {
                CDtDefines.Logger.LogErrorException(notSupportedException);
                return string.Empty;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserFileSortDialogHelper." + CIwLogger.GetMethodName(), "filePath={0}", filePath);
            }
        }

        /// <summary>
        /// A return of false means skip this item and record nothing (chapters, local files,
        /// finished files). A return of true means the caller must record an outcome. Null outputs
        /// are recorded as DownloadFailed. Caught exceptions also return true with whatever outputs were
        /// set, so they end up as failures.
        /// </summary>
        private bool getDownloadSet(Window i_window, CDtImportData i_importData, ref CDtFileItemWrapper o_fileItem, ref IDtRootItemInfo o_rootItem, ref bool o_isSite)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Value = {0}, Location = {1}", i_importData.Value, i_importData.Location);

                // Folder entries built by ShowFolderOpenDialog carry a check result of None and
                // are skipped here as chapters.
                if (i_importData.CheckResult == DtImportCheckResult.None)
                {
                    CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0} : This item is Chapter. Not download.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return false;
                }

                // An item with no location is treated as local and needs no download.
                if (string.IsNullOrEmpty(i_importData.Location))
                {
                    CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0} : This item is Local file. Not download.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return false;
                }

                // Already Ready means skip with nothing recorded. A reserved entry reuses the
                // root and file captured at selection time. An entry with no RootItem falls
                // through and is resolved again below, so an earlier failure gets retried.
                CDtReservedDownloadItem targetFile = null;
                bool isListed = false;
                lock (m_downloadItemList)
                {
                    isListed = m_downloadItemList.TryGetValue(i_importData.Location.ToUpper(CultureInfo.CurrentCulture), out targetFile);
                }

                if (isListed)
                {
                    if (targetFile.Result == DtDataPrepareResult.Ready)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0} : This item is Already Download Compleate.", GetType().Name + "." + CIwLogger.GetMethodName());
                        return false;
                    }
                    else if (targetFile.RootItem != null)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0} : This item is Reserved Download. download now.", GetType().Name + "." + CIwLogger.GetMethodName());
                        // If the connect fails, the outputs stay null but true is still returned,
                        // so the caller records DownloadFailed for this location.
                        if (libraryConnect(i_window, targetFile.RootItem))
                        {
                            o_fileItem = targetFile.FileItem;
                            o_rootItem = targetFile.RootItem;
                            // A site root is flagged so getFileCache goes straight to the cache
                            // and skips the cabinet direct-reference path.
                            if (o_rootItem is CDtSite)
                            {
                                o_isSite = true;
                            }

                        }

                        return true;
                    }
                }

                CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "{0} : This item is not Reserved Download. download now.", GetType().Name + "." + CIwLogger.GetMethodName());
                IDtBrowserViewModel browserVM = null;
                // The view model is read on the UI thread, because this runs on the download
                // worker.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    browserVM = i_window.DataContext as IDtBrowserViewModel;
                });
                // A browser of type None resolves the cabinet from both the library path and the
                // file location through the view model. Other browser types resolve the root from
                // the library path alone, using the connected-root cache.
                if (browserVM != null && browserVM.Type == DtBrowserType.None)
                {
                    o_rootItem = getRootItemInfo(i_window, i_importData.LibraryPath, i_importData.Location, browserVM);
                }
                else
                {
                    o_rootItem = getRootItemInfo(i_window, i_importData.LibraryPath);
                }

                if (o_rootItem == null)
                {
                    // No root could be found, so true is returned with null outputs and the caller
                    // records DownloadFailed.
                    return true;
                }

                if (o_rootItem is CDtSite)
                {
                    o_isSite = true;
                }

                // Get File Information
                CDtItem item = CDtCommonDataUtility.CreateItem(i_importData.Location);
                // The item is completed through the root. A result that is not a file leaves
                // o_fileItem null, which the caller records as a failure.
                item = o_rootItem.GetItem(null, null, item);
                CDtFileItem fileItem = item as CDtFileItem;
                if (fileItem != null)
                {
                    o_fileItem = CDtFileItemWrapper.CreateInstance(fileItem, o_rootItem);
                }

                return true;
            }
            // CDT-008448 Translate CIwException Exception
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                // Each caught exception returns true, so the item is recorded with whatever
                // outputs were set before the throw.
                return true;
            }
            catch (CIwException iwException)
            {
                CDtDefines.Logger.LogErrorException(iwException);
                return true;
            }
            catch (NullReferenceException nullReferenceException)
            {
                CDtDefines.Logger.LogErrorException(nullReferenceException);
                return true;
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Resolves the cabinet that holds a location, or returns null. This is the shared lookup
        /// used by GetFileLeafName and GetItemList.
        /// </summary>
        private CDtCabinet getCabinet(Window i_window, IDtBrowserViewModel i_browserVM, string i_rootNodePath, string i_libraryPath, string i_location)
        {
            CDtCabinet cabinet = null;

            // Copy dl library logic to CDT-009883
            if (i_browserVM != null && i_browserVM.Type == DtBrowserType.None)
            {
                // For a browser of type None, the cabinet comes from the path-based lookup, which
                // also connects and caches it when needed.
                cabinet = getRootItemInfo(i_window, i_rootNodePath, i_location, i_browserVM);
            }
            else
            {
                IDtRootItemInfo rootItemInfo = this.getRootItemInfo(i_window, i_rootNodePath);
                CDtSite targetSite = rootItemInfo as CDtSite;
                if (targetSite != null)
                {
                    // Under a site root, a cabinet is built for the library path using the site's
                    // protocol handler, connection manager and thumbnail request. It is marked as
                    // already having its extension properties, and it is not added to the root
                    // cache.
                    cabinet = CDtCabinet.CreateInstance(new CDtLibraryItem(i_libraryPath), targetSite.ProtocolHandler, targetSite.ConnectionManager, targetSite.ThumbnailsRequest, i_rootNodePath);
                    if (cabinet != null)
                    {
                        cabinet.IsExtensionPropertyCompletedAcquisition = true;
                    }
                }
                else
                {
                    // Otherwise the root itself is used. A root that is not a cabinet, or a failed
                    // lookup, gives null.
                    cabinet = rootItemInfo as CDtCabinet;
                }
            }

            return cabinet;
        }

        // Returns the CDtCabinet instance acquired according to the i_library
        // If it fails,null is returned.
        private IDtRootItemInfo getRootItemInfo(Window i_window, string i_library)
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_library = {0}", i_library);
                IDtRootItemInfo cabinet = null;
                // A cached root that is connected is returned as is. A cached root that is not
                // connected skips creation and is reconnected below as the same instance.
                if (this.m_cabinetList.TryGetValue(i_library, out cabinet))
                {
                    if (cabinet.IsConnected == true)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Library[{0}] is already connect.", cabinet.Address);
                        return cabinet;
                    }
                }
                else
                {
                    // For an uncached library, the library definition is loaded through the
                    // library manager.
                    CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
                    if (libraryManager == null)
                    {
                        CDtDefines.Logger.LogWarning("Get IDtRootItemInfo is failed : CDtLibraryManager.GetInstance()");
                        return null;
                    }

                    CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "CDtLibraryManager:GetLibrary at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                    CDtLibraryData data = null;
                    try
                    {
                        // A missing definition or any of the listed library exceptions makes the
                        // lookup return null and caches nothing.
                        data = libraryManager.GetLibrary(i_library);

                        if (data == null)
                        {
                            CDtDefines.Logger.LogWarning("Get IDtRootItemInfo is failed : libraryManager.GetLibrary()");
                            return null;
                        }
                    }
                    // CDT-008448 Translate DMS Exception
                    catch (CDtXmlLoadException xmlLoadException)
                    {
                        CDtDefines.Logger.LogErrorException(xmlLoadException);
                        return null;
                    }
                    catch (CDtLibraryDuplicatedException libraryDuplicatedException)
                    {
                        CDtDefines.Logger.LogErrorException(libraryDuplicatedException);
                        return null;
                    }
                    catch (CDtLibraryNotFoundException libraryNotFoundException)
                    {
                        CDtDefines.Logger.LogErrorException(libraryNotFoundException);
                        return null;
                    }
                    catch (CDtLibraryResolveTimeoutException libraryResolveTimeoutException)
                    {
                        CDtDefines.Logger.LogErrorException(libraryResolveTimeoutException);
                        return null;
                    }

                    // A MultiplexGroup becomes a site and a Cabinet becomes a cabinet. Any other
                    // library type leaves the root null, and null is returned.
                    if (data.LibraryType == DMS.DtCabinetType.MultiplexGroup)
                    {
                        cabinet = CDtSite.CreateInstance(data);
                    }
                    else if (data.LibraryType == DMS.DtCabinetType.Cabinet)
                    {
                        cabinet = CDtCabinet.CreateInstance(data);
                    }

                    if (cabinet == null)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Library.CreateInstance() failed [{0}]", i_library);
                        CDtDefines.Logger.LogWarning("Get IDtRootItemInfo is failed : Library.CreateInstance()");
                        return null;
                    }
                }

                // A root that fails to connect is not cached. A cached but disconnected root keeps
                // its old cache entry.
                if (false == libraryConnect(i_window, cabinet))
                {
                    CDtDefines.Logger.LogWarning("Get IDtRootItemInfo is failed : Library.Connect()");
                    return null;
                }

                // The root is stored only after it connects, so cache hits above are usually
                // connected already.
                if (this.m_cabinetList.ContainsKey(i_library))
                {
                    this.m_cabinetList[i_library] = cabinet;
                }
                else
                {
                    this.m_cabinetList.Add(i_library, cabinet);
                }

                return cabinet;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        // Returns the CDtCabinet instance acquired according to the i_library
        // If it fails,null is returned.
        private CDtCabinet getRootItemInfo(Window i_window, string i_library, string i_filePath, IDtBrowserViewModel i_browserVM)
        {
            CDtResultData resultData = new CDtResultData();
            CDtCabinet cabinet = null;

            // The cabinet lookup runs on the UI thread and writes its status into resultData.
            Application.Current.Dispatcher.Invoke(() =>
            {
                cabinet = CDtCabinetGetListCommon.GetCabinetData(i_library, i_filePath, getLogicVM(i_window, i_browserVM), resultData);
            });
            // Failure and FileNotFound give null. Any other status continues, and a null cabinet
            // is then returned as null.
            if (resultData.Result == DtResultType.Failure || resultData.Result == DtResultType.FileNotFound)
            {
                return null;
            }

            // Only a cabinet that was disconnected gets connected and cached here. A cabinet that
            // was already connected is returned without being cached.
            if (cabinet != null && cabinet.IsConnected == false)
            {
                if (false == libraryConnect(i_window, cabinet))
                {
                    CDtDefines.Logger.LogWarning("Get CDtCabinet is failed : Library.Connect()");
                    return null;
                }

                if (this.m_cabinetList.ContainsKey(i_library))
                {
                    this.m_cabinetList[i_library] = cabinet;
                }
                else
                {
                    this.m_cabinetList.Add(i_library, cabinet);
                }
            }

            return cabinet;
        }

        /// <summary>
        /// Ensures a root is connected. Returns true when it already is or when Connect reports
        /// Success, and false for a null root or any other result.
        /// </summary>
        private static bool libraryConnect(Window i_window, IDtRootItemInfo rootItem)
        {
            CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserFileSortDialogHelper" + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (rootItem == null)
                {
                    return false;
                }

                // An already connected root is not connected again, so callers can use this as a
                // cheap check.
                if (rootItem.IsConnected)
                {
                    return true;
                }

                CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Cabinet Connect Start [{0}]", rootItem.Address);

                CDtResultData result = null;
                // With a window, Connect is given owner info built from it. Without one, Connect
                // runs on the UI dispatcher with no owner.
                if (i_window != null)
                {
                    CDtBrowserDialogOwnerWindowInfo ownerInfo = new CDtBrowserDialogOwnerWindowInfo(i_window);
                    result = rootItem.Connect(ownerInfo, null);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        result = rootItem.Connect(null, null);
                    });
                }

                // Any result other than Success, Cancel included, counts as a failed connection.
                if (result.Result != DtResultType.Success)
                {
                    CDtDefines.Logger.LogWarning("Cabinet connect End.[Failure]");
                    return false;
                }
                else
                {
                    CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "Cabinet connect End.[Success]");
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserFileSortDialogHelper" + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        private IDictionary<string, string> getReplyNumberDataForOuter(Window i_ownerWindow, IDictionary<CDtItem, string> i_dataTable)
        {
            // Temporary set
            // Get existing setting value
            try
            {
                // A null source table yields null without loading any settings.
                if (i_dataTable != null)
                {
                    string replyNumberRootPath = string.Empty;
                    // The system settings are reloaded on every call, so the configured
                    // reply-number library and root path are current.
                    CDtUserSettings.LoadSystemSettingSettingFile();
                    string replyNumberLibPath = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;
                    string replyNumberNavPath = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberRootPath;
                    // Among the table's values the library setting wins over the root-path
                    // setting. When neither appears, the method returns null.
                    if (i_dataTable.Values.Contains(replyNumberLibPath))
                    {
                        replyNumberRootPath = replyNumberLibPath;
                    }
                    else if (i_dataTable.Values.Contains(replyNumberNavPath))
                    {
                        replyNumberRootPath = replyNumberNavPath;
                    }
                    else
                    {
                        return null;
                    }

                    // Connect
                    IDtRootItemInfo rootItem = this.getRootItemInfo(i_ownerWindow, replyNumberRootPath);
                    if (rootItem == null)
                    {
                        return null;
                    }

                    CDtCabinet cabinet = rootItem as CDtCabinet;
                    if (cabinet == null)
                    {
                        // If the root is not a cabinet, a cabinet is looked up under it using the
                        // library setting, even when the root-path setting was the one chosen. A
                        // non-Success status gives null.
                        CDtResultData resultData = new CDtResultData();
                        cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(replyNumberLibPath, rootItem, new CDtBrowserDialogOwnerWindowInfo(i_ownerWindow), null, resultData);
                        if (resultData.Result != DtResultType.Success)
                        {
                            return null;
                        }
                    }

                    // Check the cabinet is therefore
                    bool isThereforeLib = false;
                    // A cabinet with any extension properties is treated as needing them filled in
                    // on items that lack them.
                    if (cabinet != null && cabinet.ExtensionProperties != null && cabinet.ExtensionProperties.Count > 0)
                    {
                        isThereforeLib = true;
                    }

                    // Create file item
                    IList<IDtViewItemInfo> fileContainers = new Collection<IDtViewItemInfo>();
                    foreach (CDtItem file in i_dataTable.Keys)
                    {
                        // Only items whose value matches either configured path, with case
                        // ignored, become reply-number targets.
                        if (i_dataTable[file].Equals(replyNumberLibPath, StringComparison.OrdinalIgnoreCase) || i_dataTable[file].Equals(replyNumberNavPath, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtFileItem fileItem = file as CDtFileItem;
                            if (fileItem != null)
                            {
                                if (cabinet.IsThereforeLibrary)
                                {
                                    // For a cabinet with IsThereforeLibrary set, the item is
                                    // rebuilt from its location alone, which drops the data
                                    // carried by the passed item.
                                    fileItem = CDtCommonDataUtility.CreateFileItem(file.Location);
                                }

                                // get Extension Property
                                if (fileItem.ExtendProperties == null || fileItem.ExtendProperties.Count == 0)
                                {
                                    if (isThereforeLib)
                                    {
                                        // Extension properties are fetched through the cabinet
                                        // with no thumbnail request.
                                        fileItem = cabinet.GetItem(cabinet.ExtensionProperties, CDtProtocolHandlerHelper.NoneThumbnailRequest, fileItem) as CDtFileItem;
                                    }
                                }

                                fileContainers.Add(CDtFileItemWrapper.CreateInstance(fileItem, cabinet));
                            }
                        }
                    }

                    // With no matching file items the method falls through to return null.
                    if (fileContainers.Count > 0)
                    {
                        return CDtReplyNumberCommon.CreateReplyNumberPropertyTable(null, cabinet, null, fileContainers);
                    }
                }
            }
            // CDT-008448
            catch (CIwException iwException)
            {
                // Both exception types are logged and end with a null result.
                CDtDefines.Logger.LogErrorException(iwException);
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
            }

            return null;
        }

        /// <summary>
        /// Wraps file items for reply-number building. It fills in extension properties from the
        /// cabinet when the cabinet has any and an item has none. Items without a file item are
        /// skipped.
        /// </summary>
        private static IList<IDtViewItemInfo> getTargetItemInfoList(CDtCabinet i_cabinet, IList<CDtFileItemWrapper> i_fileItems)
        {
            // Check the cabinet is therefore
            bool isThereforeLib = false;
            if (i_cabinet != null && i_cabinet.ExtensionProperties != null && i_cabinet.ExtensionProperties.Count > 0)
            {
                isThereforeLib = true;
            }

            IList<IDtViewItemInfo> targetItemInfos = new Collection<IDtViewItemInfo>();
            foreach (CDtFileItemWrapper item in i_fileItems)
            {
                var fileItem = item.FileItem;
                if (fileItem != null)
                {
                    // get Extension Property
                    if (fileItem.ExtendProperties == null || fileItem.ExtendProperties.Count == 0)
                    {
                        if (isThereforeLib)
                        {
                            // The completed item replaces the original, so the wrapper carries the
                            // fetched properties.
                            fileItem = i_cabinet.GetItem(i_cabinet.ExtensionProperties, CDtProtocolHandlerHelper.NoneThumbnailRequest, fileItem) as CDtFileItem;
                        }
                    }

                    targetItemInfos.Add(CDtFileItemWrapper.CreateInstance(fileItem, i_cabinet));
                }
            }

            return targetItemInfos;
        }

        /// <summary>
        /// Builds the logic view model passed to the cabinet lookup. With no browser view model it
        /// logs an error and returns null.
        /// </summary>
        private static CDtLogicViewModel getLogicVM(Window i_ownerWindow, IDtBrowserViewModel i_browserVM)
        {
            CDtLogicViewModel retValue = null;

            if (i_browserVM != null)
            {
                // because CDT-011230 wants to mimic Library Navigator.
                retValue = CDtLogicViewModel.GetDummyLogicViewModel(getAgentInstance(i_browserVM, i_ownerWindow));
            }
            else
            {
                CDtDefines.Logger.LogError("Not exists [Browser LogicViewModel].");
            }

            return retValue;
        }

        private static CDtUIAgent getAgentInstance(IDtBrowserViewModel i_browserVM, Window i_ownerWindow)
        {
            // A new UI agent is created on every call, bound to the given view model and owner
            // window.
            return new CDtUIAgent(i_browserVM, i_ownerWindow);
        }
        #endregion
    }
}
