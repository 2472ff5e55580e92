using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;
using System.Net.Sockets;
using Selnevel.elroVo.DMS.Exception;
using System.Drawing;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// File item wrapper
    /// </summary>
    public class CDtFileItemWrapper : CDtAbstractItemWrapper, IDtPreviewItemInfo
    {
        #region Member Variables

        /// <summary>
        /// Local file-system path of the file. It stays empty unless a constructor taking a local
        /// location, UpdateData, UpdateDataOtherWindowItem or UpdateItemLocation sets it. The
        /// thumbnail getters read it, and so does GetShortcutContentAddress when the cabinet uses
        /// direct reference.
        /// </summary>
        private string m_localLocation = string.Empty;

        /// <summary>
        /// Shortcut file? flag
        /// </summary>
        private bool m_shortcutFile = false;

        /// <summary>
        /// Has the checkout with rename been completed?
        /// </summary>
        private bool m_hasCheckedOutWithRename = false;

        /// <summary>
        /// Emphasis display?
        /// </summary>
        private bool m_isEmphasis = false;

        /// <summary>
        /// Memo
        /// </summary>
        private string m_memo = string.Empty;

        /// <summary>
        /// Disable Annotation
        /// </summary>
        private bool m_isDisableAnnotation = false;

        /// <summary>
        /// Large Thumbnail ImageSource
        /// </summary>
        private System.Windows.Media.ImageSource m_largeThumbnailImageSource;

        /// <summary>
        /// Middle Thumbnail ImageSource
        /// </summary>
        private System.Windows.Media.ImageSource m_middleThumbnailImageSource;

        /// <summary>
        /// Small Thumbnail ImageSource
        /// </summary>
        private System.Windows.Media.ImageSource m_smallThumbnailImageSource;

        /// <summary>
        /// Memo icon type
        /// </summary>
        private DtMemoIconType m_memoIconType = DtMemoIconType.None;

        /// <summary>
        /// Auto Execution Status
        /// </summary>
        private DtAutoExecutionItemStatus m_autoExecutionStatus = DtAutoExecutionItemStatus.FileNotExecuted;

        /// <summary>
        /// Auto Execution Status Tool Tip Text
        /// </summary>
        private string m_autoExecutionStatusToolTipText = string.Empty;

        /// <summary>
        /// Id location
        /// </summary>
        private string m_idLocation = null;

        /// <summary>
        /// Set only on the wrapper that GetPreviewItemInfo builds, where it points back at the
        /// wrapper it was built from. While it is null, OriginalPreviewItemInfo returns the wrapper
        /// itself.
        /// </summary>
        private IDtViewItemInfo m_originalPreviewItemInfo = null;

        #endregion

        #region Protected Member Methods

        /// <summary>
        /// The default constructor
        /// </summary>
        protected CDtFileItemWrapper()
        {
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        [CLSCompliant(false)]
        protected CDtFileItemWrapper(CDtThumbnailsRequest i_thumbnailsRequest)
            : this()
        {
            // ThumbnailsRequest has to be in place before initialize runs, because
            // updateThumbnailInformation reads its size flags to decide which thumbnail source to
            // store.
            this.ThumbnailsRequest = i_thumbnailsRequest;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        /// <param name="i_localLocation">Local location</param>
        [CLSCompliant(false)]
        protected CDtFileItemWrapper(CDtThumbnailsRequest i_thumbnailsRequest, string i_localLocation)
            : this()
        {
            this.ThumbnailsRequest = i_thumbnailsRequest;
            // The path is stored exactly as given. CreateInstance only reaches this constructor
            // when the path is non-null, so a null path ends up in the constructor that keeps the
            // empty default.
            this.m_localLocation = i_localLocation;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        [CLSCompliant(false)]
        protected CDtFileItemWrapper(CDtCabinet i_cabinet, CDtThumbnailsRequest i_thumbnailsRequest)
            : this()
        {
            this.ThumbnailsRequest = i_thumbnailsRequest;
            // m_cabinet is inherited and is read later by EqualsLocation, TotalPages,
            // getImageSourceArgumentFileLeafName, UpdateItemLocation and GetPreviewItemInfo, so
            // wrappers built without a cabinet skip all of those cabinet-dependent paths.
            this.m_cabinet = i_cabinet;

            // The cabinet's annotation setting is copied once, at construction. A later change on
            // the cabinet does not reach this wrapper, and with a null cabinet annotations stay
            // enabled.
            if (i_cabinet != null)
            {
                this.m_isDisableAnnotation = i_cabinet.IsDisableAnnotation;
            }
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        /// <param name="i_localLocation">Local location</param>
        [CLSCompliant(false)]
        protected CDtFileItemWrapper(CDtCabinet i_cabinet, CDtThumbnailsRequest i_thumbnailsRequest, string i_localLocation)
            : this()
        {
            this.ThumbnailsRequest = i_thumbnailsRequest;
            this.m_localLocation = i_localLocation;
            this.m_cabinet = i_cabinet;

            if (i_cabinet != null)
            {
                this.m_isDisableAnnotation = i_cabinet.IsDisableAnnotation;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Creates and returns an instance of this class. 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <returns>This class instance</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFileItemWrapper CreateInstance(CDtFileItem i_fileItem)
        {
            // Passes no cabinet, so setThereforeLocation makes no change and a wrapper built
            // through this overload is not flagged IsThereforeItem.
            return CDtFileItemWrapper.CreateInstance(i_fileItem, null);
        }

        /// <summary>
        /// Creates and returns an instance of this class. 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_cabinet">Cabinet info</param>
        /// <returns>This class instance</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFileItemWrapper CreateInstance(CDtFileItem i_fileItem, IDtRootItemInfo i_cabinet)
        {
            // Declared outside the try so that the finally block can see it. It is still null
            // there if the constructor threw.
            CDtFileItemWrapper fileItemWrapper = null;

            try
            {
                fileItemWrapper = new CDtFileItemWrapper();
                // No constructor sets the request here, so it is assigned before initialize.
                // updateThumbnailInformation then picks whichever branch this request's flags
                // select.
                fileItemWrapper.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;

                // Passing null as the original info makes initialize use i_fileItem directly
                // instead of building a copy from it.
                fileItemWrapper.initialize(i_fileItem, null);

                // Both acquisition flags are set to true at once. This lets Summary read the basic
                // property immediately instead of returning an empty string.
                fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
                fileItemWrapper.IsSummaryCompletedAcquisition = true;

                return fileItemWrapper;
            }
            finally
            {
                // Runs on a normal return and also when initialize throws; in that case the partly
                // built wrapper is still handed over. This overload keeps i_cabinet only for the
                // id location and never stores it in m_cabinet.
                CDtFileItemWrapper.setThereforeLocation(i_fileItem, i_cabinet, fileItemWrapper);
            }
        }

        /// <summary>
        /// Creates and returns an instance of this class. 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        /// <param name="i_cabinet">Cabinet info</param>
        /// <param name="i_isEmphasis">Emphasis display?</param>
        /// <returns>This class instance</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFileItemWrapper CreateInstance(CDtFileItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, bool i_isEmphasis)
        {
            string localLocation = null;

            // Only a cabinet with FileDirectReference resolves a local path. Otherwise
            // localLocation stays null, and the next overload uses a constructor that leaves
            // m_localLocation empty.
            if (i_cabinet != null && i_cabinet.FileDirectReference)
            {
                try
                {
                    // A CIwException from the path lookup is swallowed. The wrapper is still
                    // created, with localLocation left null, as if the cabinet had no direct
                    // reference.
                    localLocation = i_cabinet.GetDirectReferencePath(i_fileItem);
                }
                catch (CIwException)
                {
                }
            }

            // Hands the resolved path, possibly null, on to the five-argument overload, which
            // chooses the constructor from it.
            return CreateInstance(i_fileItem, i_thumbnailsRequest, i_cabinet, i_isEmphasis, localLocation);
        }

        /// <summary>
        /// Creates and returns an instance of this class. 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        /// <param name="i_cabinet">Cabinet info</param>
        /// <param name="i_isEmphasis">Emphasis display?</param>
        /// <param name="i_localLocation">Local location</param>
        /// <returns>This class instance</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFileItemWrapper CreateInstance(CDtFileItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, bool i_isEmphasis, string i_localLocation)
        {
            // Declared before the try so that the finally block can apply emphasis and the id
            // location to whatever got built.
            CDtFileItemWrapper fileItemWrapper = null;

            try
            {
                // The three branches differ only in the constructor they call. Each one
                // initializes without original info and marks both acquisition flags complete.
                if (i_cabinet != null)
                {
                    if (i_localLocation != null)
                    {
                        fileItemWrapper = new CDtFileItemWrapper(i_cabinet, i_thumbnailsRequest, i_localLocation);

                        fileItemWrapper.initialize(i_fileItem, null);

                        fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
                        fileItemWrapper.IsSummaryCompletedAcquisition = true;

                        return fileItemWrapper;
                    }
                    else
                    {
                        fileItemWrapper = new CDtFileItemWrapper(i_cabinet, i_thumbnailsRequest);

                        fileItemWrapper.initialize(i_fileItem, null);

                        fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
                        fileItemWrapper.IsSummaryCompletedAcquisition = true;

                        return fileItemWrapper;
                    }
                }
                else
                {
                    // Without a cabinet, the local location argument is ignored even when it is
                    // non-null.
                    fileItemWrapper = new CDtFileItemWrapper(i_thumbnailsRequest);

                    fileItemWrapper.initialize(i_fileItem, null);

                    fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
                    fileItemWrapper.IsSummaryCompletedAcquisition = true;

                    return fileItemWrapper;
                }
            }
            finally
            {
                if (fileItemWrapper != null)
                {
                    // Emphasis is applied in the finally block, after initialize, so it is not
                    // affected by the member updates there. SetEmphasis only stores the flag and
                    // raises no notification.
                    fileItemWrapper.SetEmphasis(i_isEmphasis);
                }

                // The cabinet is passed as IDtRootItemInfo. When its IsThereforeLibrary is set,
                // the new wrapper becomes IsThereforeItem and gets an id location built from the
                // cabinet address and the item.
                CDtFileItemWrapper.setThereforeLocation(i_fileItem, i_cabinet, fileItemWrapper);
            }
        }

        /// <summary>
        /// Creates and returns an instance of this class. 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_thumbnailsRequest">Thumbnails request info</param>
        /// <param name="i_cabinet">Cabinet info</param>
        /// <param name="i_isEmphasis">Emphasis display?</param>
        /// <param name="i_localLocation">Local location</param>
        /// <param name="i_originalItemInfo">Original viewItemInfo</param>
        /// <returns>This class instance</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFileItemWrapper CreateInstance(CDtFileItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, bool i_isEmphasis, string i_localLocation, IDtViewItemInfo i_originalItemInfo)
        {
            // Unlike the five-argument overload, the two cabinet branches pass i_originalItemInfo
            // to initialize and do not set the acquisition flags. IsSummaryCompletedAcquisition
            // therefore stays false, and Summary returns an empty string until an update sets it.
            CDtFileItemWrapper fileItemWrapper = null;

            try
            {
                if (i_cabinet != null)
                {
                    if (i_localLocation != null)
                    {
                        fileItemWrapper = new CDtFileItemWrapper(i_cabinet, i_thumbnailsRequest, i_localLocation);

                        // When the original is a CDtFileItemWrapper, initialize builds a new item
                        // that keeps its extend properties and dates. Any other original type gets
                        // an empty extend-property list instead.
                        fileItemWrapper.initialize(i_fileItem, i_originalItemInfo);

                        return fileItemWrapper;
                    }
                    else
                    {
                        fileItemWrapper = new CDtFileItemWrapper(i_cabinet, i_thumbnailsRequest);

                        fileItemWrapper.initialize(i_fileItem, i_originalItemInfo);

                        return fileItemWrapper;
                    }
                }
                else
                {
                    fileItemWrapper = new CDtFileItemWrapper(i_thumbnailsRequest);

                    // In the branch without a cabinet the original item info is dropped, and the
                    // item is used as is, just as in the five-argument overload.
                    fileItemWrapper.initialize(i_fileItem, null);

                    fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
                    fileItemWrapper.IsSummaryCompletedAcquisition = true;

                    return fileItemWrapper;
                }
            }
            finally
            {
                if (fileItemWrapper != null)
                {
                    // Applied whichever branch ran, including when initialize threw after the
                    // constructor succeeded.
                    fileItemWrapper.SetEmphasis(i_isEmphasis);
                }

                CDtFileItemWrapper.setThereforeLocation(i_fileItem, i_cabinet, fileItemWrapper);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update information
        /// </summary>
        /// <param name="i_data">Data</param>
        [SecurityCritical]
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Input that is not a CDtFileItemWrapper is ignored without notification.
            CDtFileItemWrapper fileItemWrapper = i_data as CDtFileItemWrapper;

            if (fileItemWrapper != null)
            {
                this.ThumbnailsRequest = fileItemWrapper.ThumbnailsRequest;
                // The current location is captured before the item is replaced, so that an
                // IsThereforeItem wrapper can keep its own location.
                var oldLocation = this.m_item.Location;
                // The wrapper takes over the other wrapper's Item as returned, instead of building
                // a new one as UpdateDataOtherWindowItem does.
                this.m_item = fileItemWrapper.Item;
                // Example: the old location is "A/x" and the incoming item has "B/x". Because both
                // wrappers are IsThereforeItem and the strings differ even when case is ignored,
                // the adopted item's Location is set back to "A/x". If one wrapper is not
                // IsThereforeItem, the incoming location is kept.
                if (this.IsThereforeItem && fileItemWrapper.IsThereforeItem &&
                    !fileItemWrapper.Item.Location.Equals(oldLocation, StringComparison.OrdinalIgnoreCase))
                {
                    this.m_item.Location = oldLocation;
                }
                // IdLocation on the source returns its m_idLocation when it is IsThereforeItem,
                // and the base id location otherwise. Either way, that value becomes this
                // wrapper's field.
                this.m_idLocation = fileItemWrapper.IdLocation;
                this.m_localLocation = fileItemWrapper.LocalLocation;
                this.m_isEmphasis = fileItemWrapper.GetEmphasis();

                // This flag only ever goes from false to true here. An update never resets it to
                // false.
                if (!this.IsExtensionPropertyCompletedAcquisition)
                {
                    this.IsExtensionPropertyCompletedAcquisition = true;
                }

                // Unlike the extension flag, the summary flag is copied in both directions, so an
                // update can make Summary return an empty string again.
                this.IsSummaryCompletedAcquisition = fileItemWrapper.IsSummaryCompletedAcquisition;
                // The flag is only overwritten when it differs, which amounts to copying it from
                // the source.
                if (this.IsShortcutFile != fileItemWrapper.IsShortcutFile)
                {
                    this.m_shortcutFile = fileItemWrapper.m_shortcutFile;
                }

                // Recomputes the size text and the thumbnail sources from the new item. Inside it,
                // the shortcut check can only set m_shortcutFile to true, never back to false.
                this.updateMemberVariable();

                // A single notification with a null name is raised instead of naming each changed
                // property, because nearly every displayed value may have changed.
                this.onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// update info for open another window
        /// </summary>
        /// <param name="data"></param>
        [SecurityCritical]
        public void UpdateDataOtherWindowItem(IDtViewItemInfo data)
        {
            CDtFileItemWrapper fileItemWrapper = data as CDtFileItemWrapper;

            if (fileItemWrapper != null)
            {
                var oldLocation = this.m_item.Location;
                // Builds a separate CDtFileItem with new property objects, so this window's
                // wrapper does not hold the other window's item object. Unlike UpdateData,
                // ThumbnailsRequest is not taken over.
                this.m_item = CreateFileItem(fileItemWrapper.FileItem);
                if (this.IsThereforeItem && fileItemWrapper.IsThereforeItem &&
                    !fileItemWrapper.Item.Location.Equals(oldLocation, StringComparison.OrdinalIgnoreCase))
                {
                    this.m_item.Location = oldLocation;
                }
                this.m_idLocation = fileItemWrapper.IdLocation;
                this.m_localLocation = fileItemWrapper.LocalLocation;
                this.m_isEmphasis = fileItemWrapper.GetEmphasis();

                if (!IsExtensionPropertyCompletedAcquisition)
                {
                    IsExtensionPropertyCompletedAcquisition = true;
                }

                this.IsSummaryCompletedAcquisition = fileItemWrapper.IsSummaryCompletedAcquisition;
                if (this.IsShortcutFile != fileItemWrapper.IsShortcutFile)
                {
                    this.m_shortcutFile = fileItemWrapper.m_shortcutFile;
                }

                this.updateMemberVariable();

                this.onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// To determine if information of data is identical.
        /// </summary>
        /// <param name="i_data">Data</param>
        /// <returns>true:identical, false:different</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            // The base comparison is tried first. The id-location fallback is only considered when
            // it reports a difference.
            bool result = base.EqualsItem(i_data);

            if (!result)
            {
                CDtFileItemWrapper fileItemWrapper = i_data as CDtFileItemWrapper;

                // Two wrappers with different Location strings still count as the same item when
                // both are IsThereforeItem and their IdLocation values match, ignoring case.
                if (
                    (fileItemWrapper != null) &&
                    fileItemWrapper.IsThereforeItem &&
                    (this.IsThereforeItem) &&
                    (this.IdLocation.Equals(fileItemWrapper.IdLocation, StringComparison.OrdinalIgnoreCase))
                    )
                {
                    // ViewItemType here always returns File, so the match further requires the
                    // other wrapper to report File as well.
                    if (this.ViewItemType.Equals(fileItemWrapper.ViewItemType))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// To determine whether location match
        /// </summary>
        /// <param name="i_location">Location</param>
        public override bool EqualsLocation(string i_location)
        {
            // The default comparison ignores case.
            return this.EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// To determine whether location match
        /// </summary>
        /// <param name="i_location">Location</param>
        /// <param name="i_stringComparison">StringComparison</param>
        public override bool EqualsLocation(string i_location, StringComparison i_stringComparison)
        {
            // The base comparison is tried first. The fallback below needs a non-null location, a
            // cabinet with IsThereforeLibrary set, and an IsThereforeItem wrapper.
            var result = base.EqualsLocation(i_location, i_stringComparison);
            if (!result && i_location != null && m_cabinet != null && m_cabinet.IsThereforeLibrary &&
                this.IsThereforeItem)
            {
                // A temporary file item is built from the given location, and its id location
                // within this cabinet is compared with this wrapper's IdLocation. This lets a
                // location string in either form match the wrapper.
                result = CDtCommonDataUtility.CreateCategoryFileIdLocation(
                                m_cabinet.Address, CDtCommonDataUtility.CreateFileItem(i_location)).Equals(IdLocation,
                                                                                                i_stringComparison);
            }
            return result;
        }

        /// <summary>
        /// Update extend properties
        /// </summary>
        /// <param name="data">Data</param>
        [CLSCompliant(false)]
        public override void UpdateExtendProperties(CDtItem data)
        {
            // Null data, or data without extend properties, leaves the wrapper unchanged and
            // raises no notification.
            if (data != null)
            {
                if (data.ExtendProperties != null)
                {
                    var oldLocation = this.m_item.Location;
                    this.m_item = data;
                    // For an IsThereforeItem wrapper, the adopted item's Location is set back to
                    // the one it had before whenever the two differ, ignoring case.
                    if (this.IsThereforeItem && !data.Location.Equals(oldLocation, StringComparison.OrdinalIgnoreCase))
                    {
                        this.m_item.Location = oldLocation;
                    }
                    // Called after m_item has been replaced and its location restored, so the base
                    // works with the final item.
                    base.UpdateExtendProperties(data);
                    // Only the annotation visibility change is announced here, although memo, memo
                    // colour and page count are also read from extend properties.
                    onNotifyPropertyChanged("AnnotationIconVisibility");
                }
            }
        }

        /// <summary>
        /// Update summary
        /// </summary>
        /// <param name="i_data">Data</param>
        [CLSCompliant(false)]
        public void UpdateSummary(CDtItem i_data)
        {
            // Null data, or data without basic properties, is ignored.
            if (i_data != null)
            {
                if (i_data.BasicProperties != null)
                {
                    // An InvalidOperationException raised after the item has been replaced leaves
                    // the new item in place and skips the remaining notifications.
                    try
                    {
                        var oldLocation = this.m_item.Location;
                        this.m_item = i_data;
                        if (this.IsThereforeItem && !i_data.Location.Equals(oldLocation, StringComparison.OrdinalIgnoreCase))
                        {
                            this.m_item.Location = oldLocation;
                        }

                        // Both names are announced because DisplayFileLeafName and
                        // ToolTipFileLeafName return Summary for IsThereforeItem wrappers.
                        onNotifyPropertyChanged("DisplayFileLeafName");
                        onNotifyPropertyChanged("Summary");
                    }
                    catch (System.InvalidOperationException)
                    {
                        // nop
                    }
                }
            }
        }

        /// <summary>
        /// Shortcut file contents location
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>Content address collection</returns>
        public IList<string> GetShortcutContentAddress(CDtCabinet i_cabinet, Window i_ownerWindow, CDtLogicViewModel i_logicViewModel)
        {
            // Each early return below hands back this list, which holds a single empty-string
            // entry. A failure therefore looks the same to the caller as a file that is not a
            // shortcut.
            var contentAddressCollection = new List<string>();

            contentAddressCollection.Add("");

            // Not is shortcut file?
            if (CDtShortcutManager.IsShortcutFilePath(this.Address) == false)
            {
                // The address is not a shortcut path, so nothing is read and the one-entry list is
                // returned.
                return contentAddressCollection;
            }

            // When i_cabinet is null, this stays empty and the empty path is passed on to
            // CDtShortcutManager unchanged.
            string cacheFile = string.Empty;
            if (i_cabinet != null)
            {
                // A cabinet without direct reference needs the content fetched into a new cache
                // file first. With direct reference, the existing local path is read instead.
                if (i_cabinet.FileDirectReference == false)
                {
                    try
                    {
                        // Every catch below follows the same pattern: log the exception, show a
                        // message box owned by i_ownerWindow with a message id and an error-code
                        // text, then return the one-entry list.
                        cacheFile = i_cabinet.GetNewCacheFile(this, false);
                    }
                    catch (WebException webException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(webException);
                        // A timeout is told apart from other WebException statuses and gets its
                        // own message id and error code.
                        if (WebExceptionStatus.Timeout.Equals(webException.Status))
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(webException, "MG_FLV_0110", CDtBrowserErrorCodeManager.Instance.GetProperty("006")));
                        }
                        else
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(webException, "MG_FLV_0184", CDtBrowserErrorCodeManager.Instance.GetProperty("004")));
                        }
                        return contentAddressCollection;
                    }
                    catch (PathTooLongException pathTooLongException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(pathTooLongException);
                        // PathTooLongException derives from IOException, so this handler must stay
                        // before the IOException handler or it would never be reached.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(pathTooLongException, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                        return contentAddressCollection;
                    }
                    catch (IOException iOException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(iOException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(iOException, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("002")));
                        return contentAddressCollection;
                    }
                    catch (UnauthorizedAccessException unauthorizedAccessException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(unauthorizedAccessException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(unauthorizedAccessException, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("003")));
                        return contentAddressCollection;
                    }
                    catch (CDtUnauthorizedAccessException cDtUnauthorizedAccessException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(cDtUnauthorizedAccessException);
                        // The message id is chosen by the cabinet helper, and the error-code text
                        // is looked up from the exception's _ReturnCode.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(cDtUnauthorizedAccessException, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(cDtUnauthorizedAccessException._ReturnCode)));
                        return contentAddressCollection;
                    }
                    catch (CDtCredentialException credentialException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(credentialException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(credentialException, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(credentialException._ReturnCode)));
                        return contentAddressCollection;
                    }
                    catch (CDtDMSNotFoundException dmsNotFoundException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(dmsNotFoundException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(dmsNotFoundException, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(dmsNotFoundException._ReturnCode)));
                        return contentAddressCollection;
                    }
                    catch (CDtItemNotFoundException itemNotFoundException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(itemNotFoundException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(itemNotFoundException, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode)));
                        return contentAddressCollection;
                    }
					catch (CDtResourceThresholdException resourceException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(resourceException);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(resourceException, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(resourceException._ReturnCode)));
                        return contentAddressCollection;
                    }
                    catch (CDtInvalidItemNameException invalidItemNameException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(invalidItemNameException);
                        // This exception carries its own display message data, which is shown as
                        // is.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, invalidItemNameException.DisplayMessageData);
                        return contentAddressCollection;
                    }
                    catch (CIwException cIwException)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(cIwException);
                        // Catches any CIwException that none of the more specific handlers above
                        // matched.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(cIwException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(cIwException._ReturnCode)));
                        return contentAddressCollection;
                    }
                    catch (Exception exception)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(exception);
                        // Last resort for any other exception, with a fixed error-code key.
                        // Nothing escapes this method from the cache-file step.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("005")));
                        return contentAddressCollection;
                    }
                }
                else
                {
                    // Direct reference
                    cacheFile = this.LocalLocation;
                }
            }

            // The manager is created with the view model and the same cache path that it is then
            // asked to read.
            var shortcutManager = new CDtShortcutManager(i_logicViewModel, cacheFile);
            // The as-cast returns null whenever the collection returned is not a List<string>, so
            // callers can receive null here as well as the one-entry list.
            return shortcutManager.ReadLocalShortcutFile(cacheFile) as List<string>;
        }

        /// <summary>
        /// Update item information location
        /// </summary>
        /// <param name="i_oldParentItemLocation">Old parent item location(Null if failure)</param>
        /// <param name="i_newParentItemLocaiton">New parent item location(Null if failure)</param>
        /// <param name="i_cabinet">Cabinet(Null not allowed)</param>
        public void UpdateItemLocation(string i_oldParentItemLocation, string i_newParentItemLocaiton, CDtCabinet i_cabinet)
        {
            if (i_oldParentItemLocation == null)
            {
                // A null location is passed to ValidateArgument, and its return value replaces the
                // argument.
                i_oldParentItemLocation = CDtBrowserUtility.ValidateArgument<string>(i_oldParentItemLocation, "i_oldParentItemLocation");
            }

            if (i_cabinet == null)
            {
                // A null cabinet is handed to ValidateArgument in the same way before the cabinet
                // is used below.
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }
            
            // Both parent paths are normalized the same way so that the prefix test and the
            // substring length below stay consistent with each other.
            i_oldParentItemLocation = CDtBrowserPathUtility.ConcatSeparator(i_oldParentItemLocation);
            i_newParentItemLocaiton = CDtBrowserPathUtility.ConcatSeparator(i_newParentItemLocaiton);

            // Only items under the old parent, matched ignoring case, are moved. Example: old
            // parent "A/", new parent "B/" and Address "A/x.doc" give "B/x.doc" in the
            // non-IsThereforeItem branch below.
            if (this.Address.StartsWith(i_oldParentItemLocation, StringComparison.OrdinalIgnoreCase))
            {
                if (this.IsThereforeItem)
                {
                    // For IsThereforeItem wrappers the location is rebuilt from the new parent and
                    // the item. The id-location refresh that follows uses m_cabinet, not
                    // i_cabinet, and only changes anything when m_cabinet has IsThereforeLibrary
                    // set.
                    this.FileItem.Location = CDtCommonDataUtility.CreateCategoryFileLocation(i_newParentItemLocaiton, this.Item);
                    // Update IdLocation
                    setThereforeLocation(this.FileItem, this.m_cabinet, this);
                }
                else
                {
                    // Update Address
                    this.FileItem.Location = i_newParentItemLocaiton + this.Address.Substring(i_oldParentItemLocation.Length);

                    // If the new location cannot be parsed as a Uri, both exceptions are
                    // swallowed, remoteUri stays null, and the local location keeps its old value.
                    Uri remoteUri = null;
                    try
                    {
                        remoteUri = new Uri(this.FileItem.Location);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (UriFormatException)
                    {
                    }

                    // Update LocalLocation
                    if (remoteUri != null && i_cabinet.FileDirectReference)
                    {
                        // The local path is only re-derived when the cabinet reads files directly.
                        // Otherwise m_localLocation stays as it was.
                        this.m_localLocation = CDtBrowserPathUtility.GetLocalUriString(remoteUri);
                    }
                }
            }
        }

        /// <summary>
        /// Set full highlight(highlight all text)
        /// </summary>
        /// <param name="i_isEmphasis">Emphasis display?</param>
        public override void SetEmphasis(bool i_isEmphasis)
        {
            // Only the flag is stored and no notification is raised. TextFontWeight,
            // UnreadStatusImageSource and UnreadStatusVisibility read this field the next time
            // they are evaluated.
            this.m_isEmphasis = i_isEmphasis;
        }

        /// <summary>
        /// Get full highlight value
        /// </summary>
        /// <returns>Full highlight value</returns>
        public bool GetEmphasis()
        {
            // UpdateData and UpdateDataOtherWindowItem read this to copy emphasis from another
            // wrapper.
            return this.m_isEmphasis;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The image source for icon.
        /// </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                const string argumentPropertyName = "IconImageSource";
                // For cabinets with IsThereforeLibrary set, this is a placeholder name built from
                // the extension rather than the real leaf name, as
                // getImageSourceArgumentFileLeafName shows.
                string argumentFileLeafName = this.getImageSourceArgumentFileLeafName();

                if (argumentFileLeafName == null)
                {
                    // When there is no leaf name, no icon is requested and the binding receives
                    // null.
                    return null;
                }

                // The size used for the icon follows the current ThumbnailsRequest, so the same
                // property can yield icons of different sizes.
                var thumbnailSize = CDtAbstractItemWrapperHelper.getThumbnailSize(ThumbnailsRequest);

                if (thumbnailSize == DtThumbnailSize.LARGE_THUMBNAIL_SIZE)
                {
                    // No stored thumbnail is passed as the existing source. The helper receives
                    // the property name and the notifier, so it can announce IconImageSource
                    // itself.
                    return CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                        thumbnailSize, this.LocalLocation, argumentFileLeafName, "ico_folder_shortcut.png",
                        null, argumentPropertyName, this.onNotifyPropertyChanged);
                }
                else
                {
                    // This call matches the large-size branch argument for argument. Only the size
                    // value obtained above differs between the two paths.
                    return CDtAbstractItemWrapperHelper.getThumbnailImageSource(thumbnailSize, LocalLocation, argumentFileLeafName, "ico_folder_shortcut.png", null, argumentPropertyName, onNotifyPropertyChanged);
                }
            }
        }

        /// <summary>
        /// This is source of image at time of the simple header's icon
        /// </summary>
        public override System.Windows.Media.ImageSource LargeThumbnailIconImageSource
        {
            get
            {
                System.Windows.Media.ImageSource result = null;
                // The icon variant is only produced once a thumbnail of the same size has been
                // stored in this field. Until then the getter returns null.
                if (this.m_largeThumbnailImageSource != null)
                {
                    var fileName = this.getImageSourceArgumentFileLeafName();
                    // The image is derived from the local location and the file name, not taken
                    // from the stored field. The field only decides whether an icon is offered.
                    result = CDtAbstractItemWrapperHelper.getImageSource(DtThumbnailSize.LARGE_THUMBNAIL_SIZE, LocalLocation, fileName, "LargeThumbnailIconImageSource", this.onNotifyPropertyChanged);
                }
                return result;
            }

            // Assignments are ignored. This icon changes only through the
            // LargeThumbnailImageSource setter, which also announces this property.
            set { }
        }

        /// <summary>
        /// This is source of image at time of the simple header's icon
        /// </summary>
        public override System.Windows.Media.ImageSource MiddleThumbnailIconImageSource
        {
            get
            {
                System.Windows.Media.ImageSource result = null;
                if (this.m_middleThumbnailImageSource != null)
                {
                    var fileName = this.getImageSourceArgumentFileLeafName();
                    // Same rule as the large icon: the medium icon is only produced after a medium
                    // thumbnail has been stored.
                    result = CDtAbstractItemWrapperHelper.getImageSource(DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE, LocalLocation, fileName, "MiddleThumbnailIconImageSource", this.onNotifyPropertyChanged);
                }
                return result;
            }

            set { }
        }

        /// <summary>
        /// This is source of image at time of the simple header's icon
        /// </summary>
        public override System.Windows.Media.ImageSource SmallThumbnailIconImageSource
        {
            get
            {
                System.Windows.Media.ImageSource result = null;
                if (this.m_smallThumbnailImageSource != null)
                {
                    var fileName = this.getImageSourceArgumentFileLeafName();
                    // Same rule for the small size, keyed on m_smallThumbnailImageSource.
                    result = CDtAbstractItemWrapperHelper.getImageSource(DtThumbnailSize.SMALL_THUMBNAIL_SIZE, LocalLocation, fileName, "SmallThumbnailIconImageSource", this.onNotifyPropertyChanged);
                }
                return result;
            }

            set { }
        }

        /// <summary>
        /// The image source for thumbnail of large size.
        /// </summary>
        public override System.Windows.Media.ImageSource LargeThumbnailImageSource
        {
            get
            {
                const string argumentPropertyName = "LargeThumbnailImageSource";
                string argumentFileLeafName = this.getImageSourceArgumentFileLeafName();

                // The stored thumbnail is passed as the existing source, and a size-specific
                // resource name is given, which the helper receives alongside it.
                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(DtThumbnailSize.LARGE_THUMBNAIL_SIZE,
                    LocalLocation, argumentFileLeafName, "ico_folder_shortcut_xl.png",
                    m_largeThumbnailImageSource, argumentPropertyName, onNotifyPropertyChanged);
            }
            set
            {
                // Setting a thumbnail also announces the matching icon property, because that icon
                // getter's null check depends on this field.
                this.m_largeThumbnailImageSource = value;

                this.onNotifyPropertyChanged("LargeThumbnailImageSource");
                this.onNotifyPropertyChanged("LargeThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// The image source for thumbnail of middle size.
        /// </summary>
        public override System.Windows.Media.ImageSource MiddleThumbnailImageSource
        {
            get
            {
                const string argumentPropertyName = "MiddleThumbnailImageSource";
                string argumentFileLeafName = this.getImageSourceArgumentFileLeafName();

                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE,
                    LocalLocation, argumentFileLeafName, "ico_folder_shortcut_l.png",
                    m_middleThumbnailImageSource, argumentPropertyName, onNotifyPropertyChanged);
            }
            set
            {
                // Same pairing as the large size: the medium thumbnail and the medium icon are
                // announced together.
                this.m_middleThumbnailImageSource = value;

                this.onNotifyPropertyChanged("MiddleThumbnailImageSource");
                this.onNotifyPropertyChanged("MiddleThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// The image source for thumbnail of small size.
        /// </summary>
        public override System.Windows.Media.ImageSource SmallThumbnailImageSource
        {
            get
            {
                const string argumentPropertyName = "SmallThumbnailImageSource";
                string argumentFileLeafName = this.getImageSourceArgumentFileLeafName();

                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(DtThumbnailSize.SMALL_THUMBNAIL_SIZE,
                    LocalLocation, argumentFileLeafName, "ico_folder_shortcut_m.png",
                    m_smallThumbnailImageSource, argumentPropertyName, onNotifyPropertyChanged);
            }
            set
            {
                // Same pairing for the small size.
                this.m_smallThumbnailImageSource = value;

                this.onNotifyPropertyChanged("SmallThumbnailImageSource");
                this.onNotifyPropertyChanged("SmallThumbnailIconImageSource");
            }
        }

        private string getImageSourceArgumentFileLeafName()
        {
            // FileLeafName is the default name passed to the image helpers.
            string result = this.FileLeafName;
            if (this.m_cabinet != null && this.m_cabinet.IsThereforeLibrary)
            {
                // For IsThereforeLibrary cabinets only the extension is carried over. Example:
                // extension "pdf" gives "Temp.pdf", and an empty extension gives "Temp.".
                result = "Temp." + this.FileExtension;
            }
            return result;
        }

        /// <summary>
        /// The image source for auto execution monitoring folder icon
        /// </summary>
        public override ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            // Files have no monitoring-folder icon, so this getter always returns null.
            get
            {
                // never get
                return null;
            }
        }

        /// <summary>
        /// The image source for CheckOutIcon
        /// </summary>
        public override ImageSource CheckOutIconSource
        {
            get
            {
                // The checkout icon is offered only for checked-out items. Unauthorized-access and
                // I/O errors while loading it are logged and give null.
                if (this.FileItem.IsCheckout)
                {
                    try
                    {
                        return CDtIconManager.Instance.GetCheckoutIcon();
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(uae);
                        return null;
                    }
                    catch (IOException ioe)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(ioe);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The image source for AnnotationIcon
        /// </summary>
        public override ImageSource AnnotationIconSource
        {
            get
            {
                // Visibility depends on the HasAnnotation extend property and the cabinet's
                // disable setting, as isAnnotationIconVisible computes.
                if (this.isAnnotationIconVisible())
                {
                    try
                    {
                        return CDtIconManager.Instance.GetAnnotationIcon();
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(uae);
                        return null;
                    }
                    catch (IOException ioe)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(ioe);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The image source for MemoIcon
        /// </summary>
        public override ImageSource MemoIconSource
        {
            get
            {
                ImageSource result = null;
                if (this.isMemoIconVisible())
                {
                    // MemoIconColorから参照した、MemoIconTypeを用いてアイコンを取得する
                    // Acquire icons using MemoType, referred from MemoIconColor
                    if (this.MemoIconType.Equals(DtMemoIconType.None))
                    {
                        // Reading this getter has a side effect: assigning NoColor goes through
                        // the MemoIconType setter, which writes that colour into the MemoColor
                        // extend property whenever one exists.
                        this.MemoIconType = DtMemoIconType.NoColor;
                    }

                    try
                    {
                        // The icon manager is given the icon type just read or set, which is
                        // NoColor when none was stored.
                        result = CDtIconManager.Instance.GetMemoIcon(this.MemoIconType);
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(uae);
                        return null;
                    }
                    catch (IOException ioe)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(ioe);
                        return null;
                    }
                }
                else
                {
                    if (!this.MemoIconType.Equals(DtMemoIconType.None))
                    {
                        // When no memo is visible, the type is reset to None. Through the setter
                        // this also clears an existing MemoColor value to null.
                        this.MemoIconType = DtMemoIconType.None;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The image source for MemoIcon for TagItem
        /// </summary>
        public DtMemoIconType MemoIconType
        {
            get
            {
                // The field is refreshed from the first MemoColor extend property on every read.
                // Without such a property, the last value seen in the field is returned.
                var items = this.FileItem.ExtendProperties;
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        if (item.Item == CDtBrowserStaticData.ExtendPropertyName_MemoColor)
                        {
                            if (item.Value != null)
                            {
                                // A non-null value is cast to System.Drawing.Color and converted
                                // into an icon type. A null value means None.
                                this.m_memoIconType = CDtBrowserConvertUtility.MemoIconColorToType((System.Drawing.Color)item.Value);
                            }
                            else
                            {
                                this.m_memoIconType = DtMemoIconType.None;
                            }
                            break;
                        }
                    }
                }
                return this.m_memoIconType;
            }
            set
            {
                // The comparison goes through the getter, which re-reads MemoColor first. A value
                // equal to the stored colour's type therefore writes nothing.
                if (!this.MemoIconType.Equals(value))
                {
                    var items = this.FileItem.ExtendProperties;

                    if (items != null && items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            if (item.Item == CDtBrowserStaticData.ExtendPropertyName_MemoColor)
                            {
                                // Unknown is kept only in the field and the stored color is left as
                                // it is. The next getter call re-reads MemoColor whenever that
                                // property exists, so the field is replaced from the stored color.
                                if (DtMemoIconType.Unknown.Equals(value))
                                {
                                    break;
                                }
                                else if(DtMemoIconType.None.Equals(value))
                                {
                                    // None clears the stored colour, so later reads also return
                                    // None.
                                    item.Value = null;
                                    break;
                                }
                                else
                                {
                                    // Every other type is stored back as its colour, which the
                                    // getter then converts back into the same type.
                                    item.Value = CDtBrowserConvertUtility.MemoIconTypeToColor(value);
                                    break;
                                }
                            }
                        }
                    }
                    // The field is updated even when the item has no MemoColor property. No change
                    // notification is raised by this setter.
                    this.m_memoIconType = value;
                }
            }
        }

        /// <summary>
        /// File item
        /// </summary>
        [CLSCompliant(false)]
        public CDtFileItem FileItem
        {
            // Returns null when m_item is not a CDtFileItem. Many members below read FileItem
            // without checking for that.
            get { return this.m_item as CDtFileItem; }
        }
        /// <summary>
        /// File type
        /// </summary>
        public override DtFileType ViewItemType
        {
            // Reported by EqualsItem's id-location fallback, which requires both wrappers to give
            // the same type.
            get { return DtFileType.File; }
        }

        /// <summary>
        /// Can output?
        /// </summary>
        public override bool CanOutput
        {
            // A file always allows output, multi-output and shortcut creation, regardless of its
            // state. The three getters here return constant true.
            get { return true; }
        }

        /// <summary>
        /// Can multi-output?
        /// </summary>
        public override bool CanMultiOutput
        {
            get { return true; }
        }

        /// <summary>
        /// Can shortcut?
        /// </summary>
        public override bool CanShortcut
        {
            get { return true; }
        }

        /// <summary>
        /// Type
        /// </summary>
        public override string TypeName
        {
            get
            {
                // A missing extension produces a localized fallback text. Extension uses the same
                // key for the same case.
                if (string.IsNullOrEmpty(this.FileExtension))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                }
                else
                {
                    return CDtFileTypeManager.Instance.GetFileTypeName(this.FileExtension);
                }
            }
        }

        /// <summary>
        /// Text font weight
        /// </summary>
        /// <remarks>
        /// Emphasis display is applicable for old file items
        /// </remarks>
        public override FontWeight TextFontWeight
        {
            get
            {
                // Bold is used only when the item is emphasized and is not shown as a search
                // result.
                if (this.m_isEmphasis && !this.IsSearchResult)
                {
                    return FontWeights.Bold;
                }
                else
                {
                    return FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// View item information type
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get { return DtViewItemInfoType.File; }
        }

        /// <summary>
        /// Location information
        /// </summary>
        public override string Location
        {
            get
            {
                return base.Location;
            }
        }

        /// <summary>
        /// Id location information
        /// </summary>
        public override string IdLocation
        {
            get
            {
                // For IsThereforeItem wrappers this returns the field set by setThereforeLocation.
                // Before that has run, the field is null.
                if (this.IsThereforeItem)
                {
                    return this.m_idLocation;
                }
                else
                {
                    return base.IdLocation;
                }
            }
        }

        /// <summary>
        /// Can rename?
        /// </summary>
        public override bool CanRename
        {
            get
            {
                // Wrappers marked IsThereforeItem cannot be renamed. All other file wrappers can.
                return this.IsThereforeItem ? false : true;
            }
        }

        /// <summary>
        /// File size with unit
        /// </summary>
        public string FileSizeB
        {
            // The backing field is overwritten by setFileSize on every updateMemberVariable, so a
            // value assigned here lasts only until the next update.
            get { return this.m_fileSizeB; }
            set { this.m_fileSizeB = value; }
        }

        /// <summary>
        /// Checkout user name
        /// </summary>
        public string CheckoutUser
        {
            // Reads and writes pass straight through to the file item, with nothing kept in the
            // wrapper.
            get { return this.FileItem.CheckoutUser; }
            set { this.FileItem.CheckoutUser = value; }
        }

        /// <summary>
        /// CheckOutIcon Visiiblity
        /// </summary>
        public Visibility CheckOutIconVisibility
        {
            get
            {
                if (this.FileItem.IsCheckout)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// AnnotationIcon Visiiblity
        /// </summary>
        public Visibility AnnotationIconVisibility
        {
            get
            {
                if (this.isAnnotationIconVisible())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Memo
        /// </summary>
        public override string Memo
        {
            get
            {
                // Works like the MemoIconType getter. The first Memo extend property refreshes the
                // field, and a value that is not a string becomes null through the as-cast.
                var items = this.FileItem.ExtendProperties;
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        if (item.Item == CDtBrowserStaticData.ExtendPropertyName_Memo)
                        {
                            this.m_memo = item.Value as string;
                            break;
                        }
                    }
                }
                return this.m_memo;
            }
            set
            {
                // Only the first matching property is written. The field is always updated, even
                // when no Memo property exists.
                var items = this.FileItem.ExtendProperties;
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        if (item.Item == CDtBrowserStaticData.ExtendPropertyName_Memo)
                        {
                            item.Value = value;
                            break;
                        }
                    }
                }
                this.m_memo = value;
            }
        }

        /// <summary>
        /// The MemoToolTip's visiibility
        /// </summary>
        public override Visibility MemoToolTipVisibilty
        {
            get
            {
                // Hidden is used here rather than Collapsed, so the tooltip element keeps its
                // layout space when there is no memo.
                if (string.IsNullOrEmpty(this.Memo))
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// MemoIcon Visibility
        /// </summary>
        public override Visibility MemoIconVisibility
        {
            get
            {
                if (!this.isMemoIconVisible())
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The information of total pages of file (displayed on Ctl_Viewer_BottomReady)
        /// </summary>
        public override string TotalPages
        {
            get
            {
                // Stays -1 unless a stored value parses. Only a positive count produces text.
                long count = -1;

                // Wrappers without a cabinet always show an empty page count.
                if (this.m_cabinet != null)
                {
                    try
                    {
                        if (this.m_item.ExtendProperties != null && this.m_item.ExtendProperties.Count > 0)
                        {
                            // SingleOrDefault throws InvalidOperationException when more than one
                            // TotalPages property exists. The catch below turns that into an empty
                            // string.
                            var exist = this.m_item.ExtendProperties.SingleOrDefault(x => x.Item == CDtBrowserStaticData.ExtendPropertyName_TotalPages);

                            if (exist != null && exist.Value != null)
                            {
                                // Example: "1" uses the singular text with 1, and "12" uses the
                                // plural text with 12. Values such as "0", "-3" or text that is
                                // not a number fall through to an empty string.
                                if ((long.TryParse(exist.Value.ToString(), out count) == true) && (count > 0))
                                {
                                    if (count == 1)
                                    {
                                        return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0013_0003", count);
                                    }
                                    else
                                    {
                                        return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0013_0004", count);
                                    }
                                }
                            }
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // nop
                    }
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Checkin comment
        /// </summary>
        public string CheckinComment
        {
            get { return this.FileItem.CheckinComment; }
            set { this.FileItem.CheckinComment = value; }
        }

        /// <summary>
        /// File extension
        /// </summary>
        public string FileExtension
        {
            // Reads and writes the file item directly, and TypeName, Extension and the placeholder
            // icon name all depend on it.
            get { return this.FileItem.FileExtension; }
            set { this.FileItem.FileExtension = value; }
        }

        /// <summary>
        /// Extension
        /// </summary>
        public string Extension
        {
            get
            {
                if (string.IsNullOrEmpty(this.FileExtension))
                {
                    // Same localized fallback as TypeName when no extension is set. Otherwise the
                    // raw extension is returned.
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                }
                else
                {
                    return this.FileExtension;
                }
            }
        }

        /// <summary>
        /// Thumbnail(large size)
        /// </summary>
        [CLSCompliant(false)]
        public new CDtThumbnail ThumbnailL
        {
            // The new keyword hides the base member. Code that holds this object through a
            // base-typed reference uses the base property instead of this one.
            get { return this.m_item.ThumbnailL; }
            set { this.m_item.ThumbnailL = value; }
        }

        /// <summary>
        /// Thumbnail(middle size)
        /// </summary>
        [CLSCompliant(false)]
        public new CDtThumbnail ThumbnailM
        {
            get { return this.m_item.ThumbnailM; }
            set { this.m_item.ThumbnailM = value; }
        }

        /// <summary>
        /// Thumbnail(small size)
        /// </summary>
        [CLSCompliant(false)]
        public new CDtThumbnail ThumbnailS
        {
            get { return this.m_item.ThumbnailS; }
            set { this.m_item.ThumbnailS = value; }
        }

        /// <summary>
        /// Shortcut file? flag
        /// </summary>
        public bool IsShortcutFile
        {
            // Read-only outside the class. It is set by the leaf-name check in
            // updateThumbnailInformation or copied in by the update methods.
            get { return this.m_shortcutFile; }
        }

        /// <summary>
        /// Has the checkout with rename been completed?
        /// </summary>
        public bool HasCheckedOutWithRename
        {
            get { return this.m_hasCheckedOutWithRename; }
            set { this.m_hasCheckedOutWithRename = value; }
        }

        /// <summary>
        /// Local location
        /// </summary>
        public string LocalLocation
        {
            get { return this.m_localLocation; }
        }

        /// <summary>
        /// UnreadStatusImageSource
        /// </summary>
        public override ImageSource UnreadStatusImageSource
        {
            get
            {
                // The unread marker follows the emphasis flag. Icon load failures are logged and
                // give null.
                if (!this.m_isEmphasis)
                {
                    return null;
                }
                try
                {
                    return CDtIconManager.Instance.GetUnreadStatusIcon();
                }
                catch (UnauthorizedAccessException uae)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(uae);
                    return null;
                }
                catch (IOException ioe)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(ioe);
                    return null;
                }
            }
        }

        /// <summary>
        /// UnreadStatus Visiiblity
        /// </summary>
        public override Visibility UnreadStatusVisibility
        {
            get
            {
                if (!this.m_isEmphasis)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Auto Execution Item Status
        /// </summary>
        public override DtAutoExecutionItemStatus AutoExecutionStatus
        {
            get { return this.m_autoExecutionStatus; }
            set
            {
                // The notification is raised only on a real change, and with a null name, so every
                // dependent binding, including the status icon and visibility, refreshes.
                if (!this.m_autoExecutionStatus.Equals(value))
                {
                    this.m_autoExecutionStatus = value;

                    this.onNotifyPropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// Auto Execution Status Icon Image Source
        /// </summary>
        public override ImageSource AutoExecutionStatusIconImageSource
        {
            get
            {
                // FileNotExecuted, the initial value, shows no status icon.
                if (DtAutoExecutionItemStatus.FileNotExecuted.Equals(this.AutoExecutionStatus))
                {
                    return null;
                }
                try
                {
                    return CDtIconManager.Instance.GetAutoExecutionStatusIcon(this.AutoExecutionStatus);
                }
                catch (UnauthorizedAccessException uae)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(uae);
                    return null;
                }
                catch (IOException ioe)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(ioe);
                    return null;
                }
            }
        }

        /// <summary>
        /// Auto Execution Status Icon Visibility
        /// </summary>
        public override Visibility AutoExecutionStatusIconVisibility
        {
            get
            {
                // Collapsed, unlike the tooltip below, which uses Hidden.
                if (DtAutoExecutionItemStatus.FileNotExecuted.Equals(this.AutoExecutionStatus))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }   
        }

        /// <summary>
        /// AutoExecutionItem Status ToolTip Visibility
        /// </summary>
        public override Visibility AutoExecutionStatusToolTipVisibility
        {
            get 
            {
                // Both null and empty text hide the tooltip.
                if (!String.IsNullOrEmpty(this.AutoExecutionStatusToolTipText))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Auto Execution Status ToolTip Text
        /// </summary>
        public override string AutoExecutionStatusToolTipText
        {
            get { return this.m_autoExecutionStatusToolTipText; }
            set
            {
                // The static String.Equals accepts null on either side, so setting null over null
                // or empty raises nothing.
                if (!String.Equals(this.m_autoExecutionStatusToolTipText, value))
                {
                    this.m_autoExecutionStatusToolTipText = value;

                    this.onNotifyPropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// File Leaf Name(for ToolTip)
        /// </summary>
        public override string ToolTipFileLeafName
        {
            get
            {
                // IsThereforeItem wrappers show the summary instead of the file name. That summary
                // is empty until acquisition has completed.
                if (this.IsThereforeItem)
                {
                    return this.Summary;
                }
                else
                {
                    return this.FileLeafName;
                }
            }
        }

        /// <summary>
        /// File Leaf Name(for display)
        /// </summary>
        public override string DisplayFileLeafName
        {
            get
            {
                // Same substitution for the displayed name. Other items use the base display name.
                if (this.IsThereforeItem)
                {
                    return this.Summary;
                }
                else
                {
                    return base.DisplayFileLeafName;
                }
            }
        }

        /// <summary>
        /// Is acquired summary(completed)?
        /// </summary>
        public bool IsSummaryCompletedAcquisition
        {
            // Defaults to false. CreateInstance sets it to true, except in the six-argument
            // overload's cabinet branches. UpdateData copies it from the source wrapper.
            get;
            set;
        }
        /// <summary>
        /// Summary
        /// </summary>
        public string Summary
        {
            get
            {
                // Returns an empty string until acquisition has completed, or when the summary
                // basic property is missing.
                if (IsSummaryCompletedAcquisition)
                {
                    object result = CDtCommonDataUtility.GetBasicPropertyValue(Item, CDtItemBasicDefine.ITEM_PROPERTY_SUMMARY);
                    if (result != null)
                    {
                        return result.ToString();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// CheckoutDateTime
        /// </summary>
        public virtual DateTime? CheckoutDateTime
        {
            get
            {
                object result = CDtCommonDataUtility.GetBasicPropertyValue(Item, CDtItemBasicDefine.ITEM_PROPERTY_CHECKOUTDATETIME);
                if (result != null)
                {
                    // A non-null value is unboxed directly, so it must be a DateTime or the cast
                    // throws InvalidCastException.
                    return (DateTime)result;
                }
                return null;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_originalItemInfo">Original viewItemInfo</param>
        private void initialize(CDtFileItem i_fileItem, IDtViewItemInfo i_originalItemInfo)
        {
            CDtFileItem fileItem;

            // A null item is replaced by an empty-location file item of type FILE, so m_item is
            // never null after initialize.
            if (i_fileItem == null)
            {
                fileItem = CDtCommonDataUtility.CreateFileItem(string.Empty);
                fileItem.FileType = DtItemType.FILE;
            }
            else
            {
                if (i_originalItemInfo != null)
                {
                    CDtFileItemWrapper fileItemWrapper = i_originalItemInfo as CDtFileItemWrapper;

                    if (fileItemWrapper != null)
                    {
                        // The new item takes location and basic properties from the incoming item,
                        // but extend properties and the three dates from the original wrapper.
                        fileItem = CDtCommonDataUtility.CreateFileItem(
                            i_fileItem.Location, i_fileItem.BasicProperties, fileItemWrapper.ExtendProperties);
                        fileItem.LastModified = fileItemWrapper.FileItem.LastModified;
                        fileItem.Modified = fileItemWrapper.FileItem.Modified;
                        fileItem.Created = fileItemWrapper.FileItem.Created;
                    }
                    else
                    {
                        // An original that is not a file wrapper contributes nothing, and the
                        // extend properties start as an empty list.
                        fileItem = CDtCommonDataUtility.CreateFileItem(
                            i_fileItem.Location, i_fileItem.BasicProperties,
                            new List<CDtItemProperty>());
                    }
                }
                else
                {
                    // Without original info the given item object is used itself, not a copy.
                    fileItem = i_fileItem;
                }
            }

            // m_item must be set before updateMemberVariable, because both of its steps read the
            // item.
            this.m_item = fileItem;

            this.updateMemberVariable();
        }

        /// <summary>
        /// Update member variables
        /// </summary>
        private void updateMemberVariable()
        {
            // The size text is computed before the thumbnails. Neither step depends on the other.
            this.setFileSize();
            this.updateThumbnailInformation();
        }

        /// <summary>
        /// File size set
        /// </summary>
        private void setFileSize()
        {
            // The size is formatted with the "N" format and placed into a localized template.
            // Example: with "," as the group separator and two decimal digits, 1234567 becomes
            // "1,234,567.00" before insertion.
            this.m_fileSizeB = string.Format(Thread.CurrentThread.CurrentCulture,
                CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029", FileSize.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
        }

        /// <summary>
        /// Update thumbnail information
        /// </summary>
        [SecurityCritical]
        private void updateThumbnailInformation()
        {
            // Only one size is stored. L alone stores the large thumbnail and M alone stores the
            // medium one. Any other combination, such as L and M together or no flag at all, falls
            // to the small branch.
            if (this.ThumbnailsRequest.Thumbnails_L && !this.ThumbnailsRequest.Thumbnails_M && !this.ThumbnailsRequest.Thumbnails_S)
            {
                // A missing thumbnail, or one without an image, leaves the previously stored
                // source and its notifications untouched.
                if (this.FileItem.ThumbnailL != null && this.FileItem.ThumbnailL.Thumbnail != null)
                {
                    this.LargeThumbnailImageSource = this.FileItem.ThumbnailL.Thumbnail;
                }
            }
            else if (!this.ThumbnailsRequest.Thumbnails_L && this.ThumbnailsRequest.Thumbnails_M && !this.ThumbnailsRequest.Thumbnails_S)
            {
                if (this.FileItem.ThumbnailM != null && this.FileItem.ThumbnailM.Thumbnail != null)
                {
                    this.MiddleThumbnailImageSource = this.FileItem.ThumbnailM.Thumbnail;
                }
            }
            else
            {
                if (this.FileItem.ThumbnailS != null && this.FileItem.ThumbnailS.Thumbnail != null)
                {
                    this.SmallThumbnailImageSource = this.FileItem.ThumbnailS.Thumbnail;
                }
            }
            // The shortcut flag is detected from the leaf name and only ever set to true here,
            // never cleared.
            if (!string.IsNullOrEmpty(this.FileLeafName) && CDtShortcutManager.IsShortcutFilePath(this.FileLeafName))
            {
                this.m_shortcutFile = true;
            }

        }
        /// <summary>
        /// To check AnnotationIcon's visibility
        /// </summary>
        /// <returns>true: display, false: hidde</returns>
        private bool isAnnotationIconVisible()
        {
            bool result = false;
            try
            {
                if (this.FileItem.ExtendProperties != null && this.FileItem.ExtendProperties.Count > 0)
                {
                    foreach (var item in this.FileItem.ExtendProperties)
                    {
                        // Only the first HasAnnotation property counts. A null value leaves the
                        // result false, and any other value is unboxed as bool.
                        if (item.Item == CDtBrowserStaticData.ExtendPropertyName_HasAnnotation)
                        {
                            if (item.Value == null)
                            {
                                break;
                            }
                            result = (bool)item.Value;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (System.InvalidOperationException)
            {
                // nop
                result = false;
            }

            // Disable Annotation
            if (result == false || this.m_isDisableAnnotation)
            {
                // The cabinet's disable setting overrides a stored true value.
                return false;
            }

            return true;
        }

        /// <summary>
        /// To check MemoIcon's visibility
        /// </summary>
        /// <returns>true: display, false: hidde</returns>
        private bool isMemoIconVisible()
        {
            bool result = false;
            try
            {
                if (this.FileItem.ExtendProperties != null && this.FileItem.ExtendProperties.Count > 0)
                {
                    foreach (var item in this.FileItem.ExtendProperties)
                    {
                        // Uses the memo key defined by the search utility, not the Memo property's
                        // key, and reads the first matching property only.
                        if (item.Item == CDtSearchUtility.EXTENSION_ITEM_PROPERTY_HASMEMO)
                        {
                            if (item.Value == null)
                            {
                                break;
                            }
                            result = (bool)item.Value;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (System.InvalidOperationException)
            {
                // nop
                result = false;
            }
            // False when there are no extend properties, when the value is null, or when the scan
            // throws InvalidOperationException.
            return result;
        }

        /// <summary>
        /// Builds an independent file item. Each basic and extend property is recreated through
        /// CloneExceptValue, then its value is assigned. Location, file type and the three dates
        /// are kept. Used only by UpdateDataOtherWindowItem.
        /// </summary>
        private static CDtFileItem CreateFileItem(CDtFileItem i_baseItem)
        {
            IList<CDtItemProperty> basicProperties = new List<CDtItemProperty>();

            IList<CDtItemProperty> extendProperties = new List<CDtItemProperty>();

            foreach (CDtItemProperty item in i_baseItem.BasicProperties)
            {
                CDtItemProperty property = item.CloneExceptValue();
                property.Value = item.Value;
                basicProperties.Add(property);
            }

            foreach (CDtItemProperty item in i_baseItem.ExtendProperties)
            {
                CDtItemProperty property = item.CloneExceptValue();
                property.Value = item.Value;
                extendProperties.Add(property);
            }

            CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_baseItem.Location, basicProperties,
                extendProperties, i_baseItem.FileType);

            fileItem.LastModified = i_baseItem.LastModified;
            fileItem.Modified = i_baseItem.Modified;
            fileItem.Created = i_baseItem.Created;

            return fileItem;
        }

        /// <summary>
        /// Set locate for file on both Cabinet and Libarary 
        /// </summary>
        /// <param name="i_fileItem">File item</param>
        /// <param name="i_cabinet">Cabinet info</param>
        /// <param name="io_fileItemWrapper">file item wrapper</param>
        private static void setThereforeLocation(CDtFileItem i_fileItem, IDtRootItemInfo i_cabinet, CDtFileItemWrapper io_fileItemWrapper)
        {
            // Requires a wrapper and a cabinet whose IsThereforeLibrary is set. The flag is only
            // ever set to true here, never back to false.
            if (io_fileItemWrapper != null && null != i_cabinet && i_cabinet.IsThereforeLibrary)
            {
                io_fileItemWrapper.IsThereforeItem = true;
                // The id location is built from the cabinet address and the file item, and it is
                // what IdLocation, EqualsItem and EqualsLocation compare.
                io_fileItemWrapper.m_idLocation = CDtCommonDataUtility.CreateCategoryFileIdLocation(i_cabinet.Address, i_fileItem);
            }
        }

        /// <summary>
        /// Obtain PreviewItemInfo
        /// </summary>
        /// <returns>PreviewItemInfo</returns>
        public IDtViewItemInfo GetPreviewItemInfo()
        {
            try
            {
                if (this.IsThereforeItem)
                {
                    // A separate wrapper is built whose item location is this wrapper's
                    // IdLocation, with the same properties, request, cabinet, emphasis and local
                    // path. Because m_cabinet is passed, setThereforeLocation runs again for the
                    // new wrapper.
                    var i = CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFileItem(this.IdLocation, this.Item.BasicProperties, this.Item.ExtendProperties), this.ThumbnailsRequest, this.m_cabinet, this.m_isEmphasis, this.m_localLocation);
                    // Links the preview wrapper back to this one, so its OriginalPreviewItemInfo
                    // returns this wrapper.
                    i.m_originalPreviewItemInfo = this;
                    return i;
                }
                else
                {
                    // Items that are not IsThereforeItem are used for preview as they are.
                    return this;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any failure while building the preview wrapper is logged, and the wrapper itself
                // is returned instead.
                return this;
            }
        }

        /// <summary>
        /// Obtain OriginalPreviewItemInfo
        /// </summary>
        /// <returns>OriginalPreviewItemInfo</returns>
        public IDtViewItemInfo OriginalPreviewItemInfo
        {
            get
            {
                if (this.m_originalPreviewItemInfo == null)
                {
                    // Every wrapper not created by GetPreviewItemInfo is its own original.
                    return this;
                }

                return m_originalPreviewItemInfo;
            }
        }

        #endregion
    }
}
