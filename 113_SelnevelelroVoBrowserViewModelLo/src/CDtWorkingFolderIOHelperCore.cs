/*
 * Reads and maintains the working folder's metadata files and the documents they point to, using
 * the Win32 find-file API for timestamps and sizes. Listing returns the find records of the
 * metadata files. Each record, or a single item's metadata path passed to GetItemCore, becomes a
 * CDtWorkingFolderItem: the metadata is loaded and its properties reshaped, the document's find
 * record is read and thumbnails are attached. For EPP transfers, annotation and page-count values
 * are also refreshed and saved back. The other helpers validate and build property updates and
 * renames, move and delete the file pair, check locks and retry locked operations. The class is
 * static, and besides constants its only shared state is one thumbnail creator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// WorkingFolderOperationのHelperの実処理を実装するクラス。
    /// </summary>
    internal static class CDtWorkingFolderIOHelperCore
    {
        #region ConstantMemberVariables

        /// <summary>
        /// Wildcard that the listing search appends to the working folder path; it is public, so
        /// other code can build the same pattern. getMetaDataFiles filters the matches again by
        /// name, so the pattern alone does not decide what is listed.
        /// </summary>
        public static readonly string METADATA_SEARCH_PATTERN = "*" + CDtMetaDataUtility.MetaDataExtension;

        /// <summary>
        /// Requested pixel sizes for the three thumbnail slots. setThumbnailProperty pairs them
        /// with the request flags Thumbnails_S, Thumbnails_M and Thumbnails_L, so the large slot
        /// asks for 256 by 256.
        /// </summary>
        private static readonly Size LARGE_THUMBNAIL_SIZE = new Size(256, 256);
        private static readonly Size MEDIUM_THUMBNAIL_SIZE = new Size(96, 96);
        private static readonly Size SMALL_THUMBNAIL_SIZE = new Size(48, 48);

        /// <summary>
        /// Win32 error 206 is treated as harmless in two places: when the first find call fails,
        /// listing returns an empty list, and when FindNextFile fails, the search goes on.
        /// </summary>
        private const int ERROR_FILENAME_EXCED_RANGE = 206;
        /// <summary>
        /// Passed unchanged as the last argument to each CDtRestrictDataHelper check in
        /// checkRestrictUpdatePropertiesArgument.
        /// </summary>
        private const int METADATA_RESTRICT_TARGET = 5;

        #endregion

        #region StaticMemberVariables

        /// <summary>
        /// One creator instance serves every thumbnail request made through getBitmapSource, for
        /// all callers of this class.
        /// </summary>
        private static CDtThumbnailCreator s_thumbnailCreator = new CDtThumbnailCreator();

        #endregion

        #region StaticProperties

        /// <summary>
        /// ファイルに影響を及ぼす値の制限を取得する
        /// </summary>
        /// <value>The meta data restrict.</value>
        public static CDtRestrictData MetaDataRestrict
        {
            get
            {
                // Not cached: each read calls GetMetaDataRestrict again, and
                // checkRestrictUpdatePropertiesArgument reads it once for each check it runs.
                return CDtMetaDataUtility.GetMetaDataRestrict();
            }
        }

        #endregion

        #region WorkingFolderOperationHelper

        /// <summary>
        /// Reloads one item from disk and uses only the given item's MetaDataFilePath; none of its
        /// other values are reused. A null item throws ArgumentNullException.
        /// </summary>
        internal static CDtWorkingFolderItem GetItemCore(CDtWorkingFolderItem i_workingFolderItem, CDtThumbnailsRequest i_thumbnailsRequest, bool isSyncHasAnnotationAndTotalPages)
        {
            try
            {
                // Start and end log entries bracket the helpers; the end entry is written in
                // finally, so it also appears when an exception leaves the method.
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                if (i_workingFolderItem == null)
                {
                    throw new ArgumentNullException("i_workingFolderItem", "i_workingFolderItem argument is null.");
                }

                // The metadata path is only looked up with FindFirstFile; getWorkingFolderItem
                // then rebuilds the path from the working folder and the found file name. Passing
                // true lets an UnauthorizedAccessException reach the caller unwrapped instead of
                // becoming a schema validation exception.
                return getWorkingFolderItem(getFileData(i_workingFolderItem.MetaDataFilePath), i_thumbnailsRequest, isSyncHasAnnotationAndTotalPages, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Lists the files directly inside the working folder that match the metadata pattern,
        /// returning their Win32 find records with name, attributes, times and size. A null or
        /// empty folder path throws DirectoryNotFoundException, while an empty folder, or error 206
        /// on the first call, yields an empty list.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        internal static IList<FileIOWin32APIAdapter.WIN32_FIND_DATA> getMetaDataFiles()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                int lastError;
                IList<FileIOWin32APIAdapter.WIN32_FIND_DATA> metaDataFileDataList = new List<FileIOWin32APIAdapter.WIN32_FIND_DATA>();

                string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();

                if (string.IsNullOrEmpty(workingFolderPath))
                {
                    throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
                }

                string searchPath = workingFolderPath + Path.DirectorySeparatorChar + METADATA_SEARCH_PATTERN;
                FileIOWin32APIAdapter.WIN32_FIND_DATA fileData = new FileIOWin32APIAdapter.WIN32_FIND_DATA();

                // FindFirstFile fills fileData with the first match; the returned handle is closed
                // with FindClose once the loop ends.
                var fileHandle = FileIOWin32APIAdapter.NativeMethods.FindFirstFile(searchPath, fileData);

                if (fileHandle == FileIOWin32APIAdapter.INVALID_HANDLE_VALUE)
                {
                    lastError = Marshal.GetLastWin32Error();

                    // ERROR_FILE_NOT_FOUND と ERROR_FILENAME_EXCED_RANGE は拾わない
                    if (lastError == FileIOWin32APIAdapter.ERROR_FILE_NOT_FOUND || lastError == ERROR_FILENAME_EXCED_RANGE)
                    {
                        return metaDataFileDataList;
                    }

                    // Any other failure of the first call is handed to WinIOError together with
                    // the search path.
                    FileIOWin32APIAdapter.WinIOError(lastError, searchPath);
                }

                bool isSuccess = true;
                bool isCheck = true;

                do
                {
                    isCheck = true;

                    // Only '.' and '..' are flagged among non-file entries, but every directory
                    // also fails the isfile test below, so no directory is ever listed.
                    var isfile = (fileData.dwFileAttributes & FileIOWin32APIAdapter.FILE_ATTRIBUTE_DIRECTORY) == 0;
                    if (isfile == false)
                    {
                        if (fileData.cFileName.Equals(".") ||
                                fileData.cFileName.Equals(".."))
                        {
                            isCheck = false;
                        }
                    }

                    if (isCheck)
                    {
                        // ファイルであり、かつメタデータの拡張子である場合のみ追加する
                        if (isfile && CDtBrowserCheckUtility.IsIwc(fileData.cFileName))
                        {
                            metaDataFileDataList.Add(fileData);
                        }
                    }

                    // WIN32_FIND_DATA is a reference type here (it is compared with null elsewhere
                    // in this class), so each FindNextFile call needs a new instance; filling the
                    // old one would overwrite the record just added to the list.
                    fileData = new FileIOWin32APIAdapter.WIN32_FIND_DATA();

                    isSuccess = FileIOWin32APIAdapter.NativeMethods.FindNextFile(fileHandle, fileData);

                    // パス名が長すぎる場合は ERROR_FILENAME_EXCED_RANGE が返ってくるため、検索を続ける
                    if (isSuccess == false)
                    {
                        lastError = Marshal.GetLastWin32Error();

                        if (lastError == ERROR_FILENAME_EXCED_RANGE)
                        {
                            isSuccess = true;
                        }
                    }
                }
                while (isSuccess);

                FileIOWin32APIAdapter.NativeMethods.FindClose(fileHandle);

                // Once the loop ends, the last Win32 error decides the outcome: success and
                // no-more-files end normally, and any other code goes to WinIOError with the
                // search path.
                lastError = Marshal.GetLastWin32Error();

                switch (lastError)
                {
                    case FileIOWin32APIAdapter.ERROR_SUCCESS:
                        break;

                    // 見つかるファイルがない場合は ERROR_NO_MORE_FILES が返ってくる
                    case FileIOWin32APIAdapter.ERROR_NO_MORE_FILES:
                        break;

                    default:
                        FileIOWin32APIAdapter.WinIOError(lastError, searchPath);
                        break;
                }

                return metaDataFileDataList;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Reads the document's find record for getWorkingFolderItem. An IOException from
        /// CanSaveMetaData is ignored. Other failures, including those from getFileData, become
        /// CDtMetaDataSchemaValidationException: code 33 for UnauthorizedAccessException unless the
        /// caller asked for a rethrow, and code 10 for anything else. A rethrow from the first
        /// catch is not caught by the second, because sibling catch clauses never handle each
        /// other's exceptions.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        private static FileIOWin32APIAdapter.WIN32_FIND_DATA getDocumentFileData(string i_documentFilePath, CDtMetaDataInfo i_metaDataInfo, bool isUnauthorizedAccessExceptionThrowable)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                try
                {
                    CDtMetaDataUtility.CanSaveMetaData(i_documentFilePath);
                }
                catch (IOException)
                {
                    // 保存不可の場合はIgnore
                }

                return getFileData(i_documentFilePath);
            }
            catch (UnauthorizedAccessException exception)
            {
                if (isUnauthorizedAccessExceptionThrowable)
                {
                    throw;
                }

                var metaDataException = new CDtMetaDataSchemaValidationException(CDtMetaDataErrorMessageStrings.Instance.GetErrorMessage("MG_MDE_0033", i_documentFilePath), exception, "MMC", 33);

                // i_metaDataInfo is dereferenced here, so this path needs loaded metadata from the
                // caller; getWorkingFolderItem passes the info it has just read.
                setMetaDataExceptionProperties(i_metaDataInfo.MetaDataFilePath, i_metaDataInfo, metaDataException);

                throw metaDataException;
            }
            catch (Exception exception)
            {
                var metaDataException = new CDtMetaDataSchemaValidationException(CDtMetaDataErrorMessageStrings.Instance.GetErrorMessage("MG_MDE_0010", i_documentFilePath), exception, "MMC", 10);

                setMetaDataExceptionProperties(i_metaDataInfo.MetaDataFilePath, i_metaDataInfo, metaDataException);

                throw metaDataException;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Looks up one path with FindFirstFile and returns its record, closing the handle at once.
        /// It serves both as an existence check and as the source of times and size. If the path
        /// holds wildcards the first match is returned, and an invalid handle is passed to
        /// WinIOError with the current Win32 error.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        internal static FileIOWin32APIAdapter.WIN32_FIND_DATA getFileData(string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                var fileData = new FileIOWin32APIAdapter.WIN32_FIND_DATA();

                var fileHandle = FileIOWin32APIAdapter.NativeMethods.FindFirstFile(i_filePath, fileData);

                if (fileHandle == FileIOWin32APIAdapter.INVALID_HANDLE_VALUE)
                {
                    FileIOWin32APIAdapter.WinIOError(Marshal.GetLastWin32Error(), i_filePath);
                }

                FileIOWin32APIAdapter.NativeMethods.FindClose(fileHandle);

                return fileData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Builds one item from a metadata find record, in this order: load and reshape metadata,
        /// resolve the document path, read the document record, add thumbnail entries, optionally
        /// refresh annotation and page data, then create the item. Creation comes last so the
        /// refreshed values and thumbnails are already in the property list it sorts.
        /// </summary>
        internal static CDtWorkingFolderItem getWorkingFolderItem(FileIOWin32APIAdapter.WIN32_FIND_DATA i_metaDataFileData, CDtThumbnailsRequest i_thumbnailsRequest, bool isSyncHasAnnotationAndTotalPages, bool isUnauthorizedAccessExceptionThrowable)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                string metaDataFilePath = null;
                string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                // When the working folder path is null or empty, metaDataFilePath stays null and
                // is passed on to readMetaData as is.
                if (string.IsNullOrEmpty(workingFolderPath) == false)
                {
                    metaDataFilePath = workingFolderPath + System.IO.Path.DirectorySeparatorChar + i_metaDataFileData.cFileName;
                }

                CDtMetaDataInfo metaDataInfo = null;
                IList<CDtItemProperty> itemPropertyList = null;
                try
                {
                    itemPropertyList = readMetaData(metaDataFilePath, out metaDataInfo);
                }
                catch (UnauthorizedAccessException exception)
                {
                    // metaDataInfo can still be null here if LoadMetaData itself threw, and then
                    // setMetaDataExceptionProperties records only the path. Code 32 covers access
                    // failures while reading the metadata file, and getDocumentFileData uses code
                    // 33 for the document.
                    if (isUnauthorizedAccessExceptionThrowable)
                    {
                        throw;
                    }

                    var newException = new CDtMetaDataSchemaValidationException(CDtMetaDataErrorMessageStrings.Instance.GetErrorMessage("MG_MDE_0032", metaDataFilePath), exception, "MMC", 32);
                    setMetaDataExceptionProperties(metaDataFilePath, metaDataInfo, newException);

                    throw newException;
                }

                // DocumentPath is stored relative to the working folder and made absolute here;
                // later steps use the full path, while the created item also keeps the relative
                // one.
                string dcumentFilePath = CDtMetaDataUtility.ConvertRelativePathToFullPath(workingFolderPath, metaDataInfo.DocumentPath);

                FileIOWin32APIAdapter.WIN32_FIND_DATA documentFileData = getDocumentFileData(dcumentFilePath, metaDataInfo, isUnauthorizedAccessExceptionThrowable);

                // Thumbnail entries are appended to this same list as basic properties, so
                // createWorkingFolderItem puts them into the item's basic list.
                setThumbnailProperty(dcumentFilePath, i_thumbnailsRequest, itemPropertyList);

                // The refresh runs only when the caller asks for it and the transfer type is
                // EPPFile. GetItemCore passes its flag through, and getUpdateWorkingFolderItem
                // passes false.
                if (isSyncHasAnnotationAndTotalPages)
                {
                    // EPP Fileの場合
                    if (DtTransferType.EPPFile.Equals(metaDataInfo.TransferType))
                    {
                        syncHasAnnotationAndTotalPages(i_metaDataFileData, documentFileData, dcumentFilePath, itemPropertyList, metaDataInfo);
                    }
                }

                return createWorkingFolderItem(metaDataFilePath, i_metaDataFileData, itemPropertyList, dcumentFilePath, documentFileData, metaDataInfo.DocumentPath);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Loads the metadata and returns its property list after reshaping: DocumentName is
        /// replaced by FileLeafName, Name and FileExtension entries, and MemoColor and TotalPages,
        /// when present, are replaced by Color- and long-typed copies added at the end. The loaded
        /// info goes out through o_metaDataInfo before any later step can throw, so callers can
        /// report it. Metadata without a DocumentName property makes
        /// convertDocumentNameToItemDefineProperty throw ArgumentNullException.
        /// </summary>
        private static IList<CDtItemProperty> readMetaData(string i_metaDataFilePath, out CDtMetaDataInfo o_metaDataInfo)
        {
            CDtMetaDataInfo metaDataInfo = null;
            metaDataInfo = CDtMetaDataUtility.LoadMetaData(i_metaDataFilePath);
            o_metaDataInfo = metaDataInfo;

            try
            {
                // Only IOException is ignored here; an UnauthorizedAccessException passes up to
                // getWorkingFolderItem, which decides whether to wrap it.
                CDtMetaDataUtility.CanSaveMetaData(i_metaDataFilePath);
            }
            catch (IOException)
            {
                // 保存不可の場合はIgnore
            }

            IList<CDtItemProperty> itemPropertyList = metaDataInfo.AllItemPropertyList;

            var documentNameProperty = searchItemProperty(itemPropertyList, DtItemProprtyType.BASIC_ITEM_PROPERTY, "DocumentName");

            foreach (var item in convertDocumentNameToItemDefineProperty(documentNameProperty))
            {
                itemPropertyList.Add(item);
            }

            // After this the list has no DocumentName entry; createWorkingFolderItem takes the
            // name from the FileLeafName entry instead.
            itemPropertyList.Remove(documentNameProperty);

            // searchItemProperty matches names ignoring case, so only the first matching extension
            // property is replaced, and its replacement moves to the end of the list.
            var memoColorProperty = searchItemProperty(itemPropertyList, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, "Selnevel.elroVo.MemoColor");
            if (memoColorProperty != null)
            {
                var newMemoColorProperty = createMemoColorProperty(memoColorProperty);
                itemPropertyList.Remove(memoColorProperty);
                itemPropertyList.Add(newMemoColorProperty);
            }

            // TotalPages becomes long-typed here, which is the Format that
            // syncHasAnnotationAndTotalPages requires when it looks for the page count.
            var totalPagesProperty = searchItemProperty(itemPropertyList, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, "Selnevel.elroVo.TotalPages");
            if (totalPagesProperty != null)
            {
                var newTotalPagesProperty = createTotalPagesProperty(totalPagesProperty);
                itemPropertyList.Remove(totalPagesProperty);
                itemPropertyList.Add(newTotalPagesProperty);
            }

            return itemPropertyList;
        }

        /// <summary>
        /// プロパティ一覧から指定した条件を満たすプロパティを取得する。
        /// </summary>
        /// <param name="i_list">プロパティ一覧。</param>
        /// <param name="i_searchItemProprtyType">検索するプロパティ項目種別。</param>
        /// <param name="i_searchItemName">検索するプロパティ名。</param>
        /// <returns>引数の条件に該当するプロパティ</returns>
        private static CDtItemProperty searchItemProperty(IList<CDtItemProperty> i_list, DtItemProprtyType i_searchItemProprtyType, string i_searchItemName)
        {
            if (i_list == null)
            {
                throw new ArgumentNullException("i_list", "Argument i_list is null.");
            }

            if (i_searchItemName == null)
            {
                throw new ArgumentNullException("i_searchItemName", "Argument i_searchItemName is null.");
            }

            CDtItemProperty item = null;
            foreach (var currentItem in i_list)
            {
                // The property type must match exactly, while the name is compared ordinally
                // ignoring case; the first match wins, and null is returned when nothing matches.
                if (i_searchItemProprtyType.Equals(currentItem.ItemProprtyTypeELROVO) && i_searchItemName.Equals(currentItem.Item, StringComparison.OrdinalIgnoreCase))
                {
                    item = currentItem;
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// CDtWorkingFolderItemを作成する。
        /// </summary>
        /// <param name="i_metaDataFilePath">MetaDataファイルパス。</param>
        /// <param name="i_metaDataFileData">MetaDataファイルデータ。</param>
        /// <param name="i_itemPropertyList">ItemPropertyリスト。</param>
        /// <param name="i_dcumentFilePath">ドキュメントファイルパス。</param>
        /// <param name="i_documentFileData">ドキュメントファイルデータ。</param>
        /// <param name="i_documentFileRelativePath">ドキュメントファイルの相対パス。</param>
        /// <returns>作成したCDtWorkingFolderItemクラス。</returns>
        private static CDtWorkingFolderItem createWorkingFolderItem(string i_metaDataFilePath, FileIOWin32APIAdapter.WIN32_FIND_DATA i_metaDataFileData, IList<CDtItemProperty> i_itemPropertyList, string i_dcumentFilePath, FileIOWin32APIAdapter.WIN32_FIND_DATA i_documentFileData, string i_documentFileRelativePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                // Defaults for entries the list lacks: a Cabinet transfer, a fresh Guid (so
                // repeated reads of an item without DocumentID give different IDs), null strings
                // and DateTime.MinValue dates.
                DtTransferType transferType = DtTransferType.Cabinet;
                Guid documentId = Guid.NewGuid();
                string documentName = null;
                string documentExtension = null;
                DateTime createdDate = DateTime.MinValue;
                DateTime timeOutDate = DateTime.MinValue;
                string circularComment = null;

                IList<CDtItemProperty> basicItems = new List<CDtItemProperty>();
                IList<CDtItemProperty> systemItems = new List<CDtItemProperty>();

                // Basic and extension (system) properties are kept apart on the item. The casts throw InvalidCastException if a stored value has another
                // type. Without a DocumentID entry the item gets a newly generated Guid, and
                // without a TransferType entry it is Cabinet.
                foreach (var item in i_itemPropertyList)
                {
                    if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(item.ItemProprtyTypeELROVO))
                    {
                        basicItems.Add(item);

                        // Names here are compared ordinally and case-sensitively, unlike the
                        // case-insensitive lookup in searchItemProperty.
                        if ("TransferType".Equals(item.Item))
                        {
                            transferType = (DtTransferType)item.Value;
                        }
                        else if ("DocumentID".Equals(item.Item))
                        {
                            documentId = (Guid)item.Value;
                        }
                        else if ("Selnevel.elroVo.FileLeafName".Equals(item.Item))
                        {
                            // This FileLeafName entry is the one readMetaData built from
                            // DocumentName, so documentName is the full file name including its
                            // extension.
                            documentName = item.Value as string;
                        }
                        else if ("CreatedDate".Equals(item.Item))
                        {
                            createdDate = (DateTime)item.Value;
                        }
                        else if ("TimeOutDate".Equals(item.Item))
                        {
                            timeOutDate = (DateTime)item.Value;
                        }
                        else if ("Selnevel.elroVo.FileExtension".Equals(item.Item))
                        {
                            documentExtension = item.Value as string;
                        }
                        else if ("CircularComment".Equals(item.Item))
                        {
                            circularComment = item.Value as string;
                        }
                    }
                    else if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(item.ItemProprtyTypeELROVO))
                    {
                        systemItems.Add(item);
                    }
                }

                // The owner string is a fixed literal, and the relative document path comes from
                // the metadata, not from the property list.
                var workingFolderItem = new CDtWorkingFolderItem(i_metaDataFilePath, i_dcumentFilePath, basicItems, systemItems, transferType, "CabinetPlugIn", i_documentFileRelativePath);

                // メンバー変数設定
                setWorkingFolderItemMemberVariable(documentId, documentName, documentExtension, createdDate, timeOutDate, circularComment, i_metaDataFileData, i_documentFileData, workingFolderItem);

                return workingFolderItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// DocumentNameプロパティより、Nameプロパティ、FileExtensionプロパティを作成する。
        /// </summary>
        /// <param name="i_documentNameProperty">DocumentNameプロパティ。</param>
        /// <returns>アイテムプロパティ。</returns>
        private static IList<CDtItemProperty> convertDocumentNameToItemDefineProperty(CDtItemProperty i_documentNameProperty)
        {
            if (i_documentNameProperty == null)
            {
                throw new ArgumentNullException("i_documentNameProperty", "i_documentNameProperty argument is null.");
            }

            if (i_documentNameProperty.Value == null)
            {
                throw new ArgumentOutOfRangeException("i_documentNameProperty", "i_documentNameProperty.Value is null.");
            }

            IList<CDtItemProperty> itemProperty = new List<CDtItemProperty>();

            string fileNameWithoutExtension = null;
            string fileExtension = null;
            // fileLeafName is null only if ConvertItemPropertyValueToString returns null, and then
            // Name and FileExtension are created with null values. For example, 'report.final.pdf'
            // gives Name 'report.final' and extension 'pdf', because GetExtension returns '.pdf'
            // and the leading dot is cut off; 'README' gives an empty extension because
            // GetExtension finds no dot.
            string fileLeafName = CDtMetaDataInfo.ConvertItemPropertyValueToString(i_documentNameProperty.Value);
            if (fileLeafName != null)
            {
                fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileLeafName);
                fileExtension = System.IO.Path.GetExtension(fileLeafName);
                if (fileExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    fileExtension = fileExtension.Substring(1);
                }
            }

            // Returned in a fixed order: full name, name without extension, extension;
            // readMetaData appends them in that order.
            itemProperty.Add(createFileLeafNameItemProperty(i_documentNameProperty));
            itemProperty.Add(createFileNameItemProperty(fileNameWithoutExtension));
            itemProperty.Add(createFileExtensionItemProperty(fileExtension));

            return itemProperty;
        }

        /// <summary>
        /// FileLeafNameアイテムプロパティを作成する。
        /// </summary>
        /// <param name="i_documentNameProperty">DocumentNameプロパティ。</param>
        /// <returns>アイテムプロパティ。</returns>
        private static CDtItemProperty createFileLeafNameItemProperty(CDtItemProperty i_documentNameProperty)
        {
            // Copies format, value, display name, flags, property type and text type from
            // DocumentName under the FileLeafName key. The two trailing flags are true and false,
            // in the positions where createMemoColorProperty passes IsUserEditable and
            // IsSystemEditable.
            return new CDtItemProperty(
                "Selnevel.elroVo.FileLeafName", i_documentNameProperty.Format, i_documentNameProperty.Value, "Selnevel.elroVo.FileLeafName",
                i_documentNameProperty.DisplayName, i_documentNameProperty.IsRequired, i_documentNameProperty.IsVisible,
                i_documentNameProperty.ItemProprtyTypeELROVO, i_documentNameProperty.IsSearchable, true, false)
                {
                    TextType = i_documentNameProperty.TextType,
                    Owner = DtPropertyOwner.User
                };
        }

        /// <summary>
        /// Nameアイテムプロパティを作成する。
        /// </summary>
        /// <param name="i_value">値。</param>
        /// <returns>アイテムプロパティ。</returns>
        private static CDtItemProperty createFileNameItemProperty(string i_value)
        {
            // Starts as a basic, string-typed property with a null value. Its last flag, in the
            // position where createMemoColorProperty passes IsSystemEditable, is true, which
            // validateUpdatePropertiesArgument requires of any property it accepts.
            var item = new CDtItemProperty(
                "Selnevel.elroVo.Name", typeof(string), null, "Selnevel.elroVo.Name", "DocumentName（※ローカライズしていません）", true, false,
                DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, true);

            item.TextType = DtTextType.String;
            item.Owner = DtPropertyOwner.User;
            if (i_value != null)
            {
                // A null input leaves Value null; otherwise the string is converted with the
                // property's own Format.
                item.Value = CDtMetaDataInfo.ConvertStringToItemPropertyValue(i_value, item.Format);
            }

            return item;
        }

        /// <summary>
        /// FileExtensionアイテムプロパティを作成する。
        /// </summary>
        /// <param name="i_value">値。</param>
        /// <returns>アイテムプロパティ。</returns>
        private static CDtItemProperty createFileExtensionItemProperty(string i_value)
        {
            var item = new CDtItemProperty(
                "Selnevel.elroVo.FileExtension", typeof(string), null, "Selnevel.elroVo.FileExtension", "Extension（※ローカライズしていません）", false, true,
                DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, true);

            item.TextType = DtTextType.String;
            item.Owner = DtPropertyOwner.User;
            if (i_value != null)
            {
                item.Value = CDtMetaDataInfo.ConvertStringToItemPropertyValue(i_value, item.Format);
            }

            return item;
        }

        /// <summary>
        /// Rebuilds MemoColor with Format Color and keeps every flag of the stored property. The
        /// stored value is turned into text and parsed back as a Color; a null value, or one whose
        /// text is empty, leaves Value null.
        /// </summary>
        private static CDtItemProperty createMemoColorProperty(CDtItemProperty i_memoColorProperty)
        {
            var item = new CDtItemProperty(
                "Selnevel.elroVo.MemoColor", typeof(Color), null, "Selnevel.elroVo.MemoColor", i_memoColorProperty.DisplayName, i_memoColorProperty.IsRequired, i_memoColorProperty.IsVisible,
                i_memoColorProperty.ItemProprtyTypeELROVO, i_memoColorProperty.IsSearchable, i_memoColorProperty.IsUserEditable, i_memoColorProperty.IsSystemEditable);

            item.TextType = DtTextType.None;
            item.Owner = DtPropertyOwner.User;
            if (i_memoColorProperty.Value != null && !string.IsNullOrEmpty(i_memoColorProperty.Value.ToString()))
            {
                item.Value = CDtMetaDataInfo.ConvertStringToItemPropertyValue(i_memoColorProperty.Value.ToString(), typeof(Color));
            }

            return item;
        }

        /// <summary>
        /// Rebuilds TotalPages with Format long and keeps every flag of the stored property. The
        /// stored value is turned into text and parsed as a long; a null or empty value leaves
        /// Value null.
        /// </summary>
        private static CDtItemProperty createTotalPagesProperty(CDtItemProperty i_totalPagesProperty)
        {
            var item = new CDtItemProperty(
                "Selnevel.elroVo.TotalPages", typeof(long), null, "Selnevel.elroVo.TotalPages", i_totalPagesProperty.DisplayName, i_totalPagesProperty.IsRequired, i_totalPagesProperty.IsVisible,
                i_totalPagesProperty.ItemProprtyTypeELROVO, i_totalPagesProperty.IsSearchable, i_totalPagesProperty.IsUserEditable, i_totalPagesProperty.IsSystemEditable);

            item.TextType = DtTextType.None;
            item.Owner = DtPropertyOwner.User;
            if (i_totalPagesProperty.Value != null && !string.IsNullOrEmpty(i_totalPagesProperty.Value.ToString()))
            {
                item.Value = CDtMetaDataInfo.ConvertStringToItemPropertyValue(i_totalPagesProperty.Value.ToString(), typeof(long));
            }

            return item;
        }

        /// <summary>
        /// CDtWorkingFolderItemのメンバー変数を設定する。
        /// </summary>
        /// <param name="i_documentId">文書ID</param>
        /// <param name="i_documentName">文書名</param>
        /// <param name="i_documentExtension">文書拡張子</param>
        /// <param name="i_createdDate">文書作成日付</param>
        /// <param name="i_timeOutDate">収納期限切れ日時</param>
        /// <param name="i_circularComment">回覧備考</param>
        /// <param name="i_metaDataFileData">MetaDataファイルデータ。</param>
        /// <param name="i_documentFileData">ドキュメントファイルデータ。</param>
        /// <param name="o_item">作成したCDtWorkingFolderItemクラス。</param>
        private static void setWorkingFolderItemMemberVariable(Guid i_documentId, string i_documentName, string i_documentExtension, DateTime i_createdDate, DateTime i_timeOutDate, string i_circularComment, FileIOWin32APIAdapter.WIN32_FIND_DATA i_metaDataFileData, FileIOWin32APIAdapter.WIN32_FIND_DATA i_documentFileData, CDtWorkingFolderItem o_item)
        {
            // Each FILETIME's two halves are joined into one 64-bit count before FromFileTime,
            // which gives local time; Created and Modified are converted to UTC below. Imported
            // takes the metadata's CreatedDate, while Created is the document file's own creation
            // time.
            DateTime metaDataFileLastWriteTime = DateTime.FromFileTime(convertSeparatedLngToUnifiedLng(i_metaDataFileData.ftLastWriteTime_dwLowDateTime, i_metaDataFileData.ftLastWriteTime_dwHighDateTime));
            DateTime documentFileCreationTime = DateTime.FromFileTime(convertSeparatedLngToUnifiedLng(i_documentFileData.ftCreationTime_dwLowDateTime, i_documentFileData.ftCreationTime_dwHighDateTime));
            DateTime documentFileLastWriteTime = DateTime.FromFileTime(convertSeparatedLngToUnifiedLng(i_documentFileData.ftLastWriteTime_dwLowDateTime, i_documentFileData.ftLastWriteTime_dwHighDateTime));

            o_item.DocumentID = i_documentId;
            o_item.FileLeafName = i_documentName;
            o_item.FileExtension = i_documentExtension;
            o_item.Imported = i_createdDate;
            o_item.TimeOutDate = i_timeOutDate;
            o_item.CircularComment = i_circularComment;
            o_item.Created = documentFileCreationTime.ToUniversalTime();
            // Modified is the later of the metadata's and the document's last write time, so
            // editing only the metadata still moves it forward.
            o_item.Modified = getModifiedUtc(metaDataFileLastWriteTime, documentFileLastWriteTime);
            // File size is rebuilt from the high and low 32-bit halves, so files above 4 GB keep
            // their full size.
            o_item.FileSize = convertSeparatedLngToUnifiedLng(i_documentFileData.nFileSizeLow, i_documentFileData.nFileSizeHigh);
            // setThumbnailProperty appends these entries before this runs; each holds a
            // CDtThumbnail whose image is null when that size was not requested or could not be
            // made.
            o_item.ThumbnailS = o_item.BasicProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.ThumbnailS").Value as CDtThumbnail;
            o_item.ThumbnailM = o_item.BasicProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.ThumbnailM").Value as CDtThumbnail;
            o_item.ThumbnailL = o_item.BasicProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.ThumbnailL").Value as CDtThumbnail;
        }

        /// <summary>
        /// Example: metadata written at 10:05 and the document at 10:00 local time give 10:05,
        /// converted to UTC. On a tie the document time is kept, which is the same value.
        /// </summary>
        private static DateTime getModifiedUtc(DateTime i_metaDataLastWriteTime, DateTime i_dcumentLastWriteTime)
        {
            var modified = i_dcumentLastWriteTime;

            if (i_metaDataLastWriteTime > i_dcumentLastWriteTime)
            {
                modified = i_metaDataLastWriteTime;
            }

            return modified.ToUniversalTime();
        }

        /// <summary>
        /// 分かれているlong型を1つのlong型にする
        /// </summary>
        /// <param name="i_lowValue">下位マスク値 0xffffffff。</param>
        /// <param name="i_highValue">上位マスク値 0xffffffff。</param>
        /// <returns>分かれているlong型を1つのlong型。</returns>
        private static long convertSeparatedLngToUnifiedLng(int i_lowValue, int i_highValue)
        {
            // Both halves go through uint so that a negative int, which is how a set top bit
            // arrives, is not sign-extended. Example: low -1 (all 32 bits set) and high 1 give (1
            // << 32) + 4294967295 = 8589934591, whereas adding the signed low value would give
            // 4294967295.
            uint tmpLow = (uint)i_lowValue;

            return ((long)((uint)i_highValue) << 32) + tmpLow;
        }

        /// <summary>
        /// 例外発生時にファイルパスと副ディレクトリを設定する。
        /// </summary>
        /// <param name="i_metaDataFilePath">MetaDataファイルパス。</param>
        /// <param name="i_metaDataInfo">MetaData情報。</param>
        /// <param name="o_metaDataException">設定対象のCDtMetaDataExceptionクラス。</param>
        private static void setMetaDataExceptionProperties(string i_metaDataFilePath, CDtMetaDataInfo i_metaDataInfo, CDtMetaDataException o_metaDataException)
        {
            // The path is always recorded; transfer type, document id and document path are added
            // only when the metadata was loaded.
            o_metaDataException.MetaDataFilePath = i_metaDataFilePath;

            if (i_metaDataInfo != null)
            {
                o_metaDataException.TransferType = i_metaDataInfo.TransferType;
                o_metaDataException.DocumentId = i_metaDataInfo.DocumentId;
                o_metaDataException.DocumentPath = i_metaDataInfo.DocumentPath;
            }
        }

        /// <summary>
        /// Refreshes HasAnnotation and TotalPages from the document when it was written after its
        /// metadata file. Only PDF and Iwb documents are examined, and TotalPages is looked up only
        /// for names ending in .pdf. Any exception is logged and swallowed, so a failed refresh
        /// never stops the item from being built, and the loaded values stay as they were.
        /// </summary>
        private static void syncHasAnnotationAndTotalPages(FileIOWin32APIAdapter.WIN32_FIND_DATA i_metaDataFileData, FileIOWin32APIAdapter.WIN32_FIND_DATA i_documentFileData, string i_dcumentFilePath, IList<CDtItemProperty> io_itemProperties, CDtMetaDataInfo o_metaDataInfo)
        {
            try
            {
                if (i_metaDataFileData == null)
                {
                    throw new ArgumentNullException("i_metaDataFileData", "i_metaDataFileData argument is null.");
                }

                if (i_documentFileData == null)
                {
                    throw new ArgumentNullException("i_documentFileData", "i_documentFileData argument is null.");
                }

                if (string.IsNullOrEmpty(i_dcumentFilePath))
                {
                    throw new ArgumentException("i_dcumentFilePath argument is null or Empty.");
                }

                if (io_itemProperties == null)
                {
                    throw new ArgumentNullException("io_itemProperties", "io_itemProperties argument is null.");
                }

                if (o_metaDataInfo == null)
                {
                    throw new ArgumentNullException("o_metaDataInfo", "o_metaDataInfo argument is null.");
                }

                if (!CDtBrowserCheckUtility.IsPdf(i_dcumentFilePath) && !CDtBrowserCheckUtility.IsIwb(i_dcumentFilePath))
                {
                    return;
                }

                CDtItemProperty hasAnnotationProperty = null;
                CDtItemProperty totalPagesProperty = null;
                // isPdf tests the suffix directly rather than calling IsPdf. For documents that
                // are not PDF, the loop stops at the first HasAnnotation match.
                bool isPdf = i_dcumentFilePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
                foreach (var properity in io_itemProperties)
                {
                    // Both lookups need the extension property type, an exact ordinal name match
                    // and the expected Format; TotalPages is long here because readMetaData
                    // retyped it.
                    if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(properity.ItemProprtyTypeELROVO) && "Selnevel.elroVo.HasAnnotation".Equals(properity.Item) && typeof(bool).Equals(properity.Format))
                    {
                        hasAnnotationProperty = properity;
                        if (isPdf == false)
                        {
                            break;
                        }
                    }
                    else if (isPdf)
                    {
                        if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(properity.ItemProprtyTypeELROVO) && "Selnevel.elroVo.TotalPages".Equals(properity.Item) && typeof(long).Equals(properity.Format))
                        {
                            totalPagesProperty = properity;
                        }
                    }

                    if (hasAnnotationProperty != null && totalPagesProperty != null)
                    {
                        break;
                    }
                }

                if (hasAnnotationProperty == null && totalPagesProperty == null)
                {
                    return;
                }

                var metaDataLastWriteTime = DateTime.FromFileTime(convertSeparatedLngToUnifiedLng(i_metaDataFileData.ftLastWriteTime_dwLowDateTime, i_metaDataFileData.ftLastWriteTime_dwHighDateTime));
                var documentLastWriteTime = DateTime.FromFileTime(convertSeparatedLngToUnifiedLng(i_documentFileData.ftLastWriteTime_dwLowDateTime, i_documentFileData.ftLastWriteTime_dwHighDateTime));

                // Example: a document written at 10:10 and metadata written at 10:00 run the
                // update, which then sets the metadata's write time to 10:10. The next read
                // compares equal and skips, and any equal or older document time returns here.
                if (documentLastWriteTime.CompareTo(metaDataLastWriteTime) <= 0)
                {
                    return;
                }

                updateHasAnnotationAndTotalPages(i_dcumentFilePath, hasAnnotationProperty, totalPagesProperty, o_metaDataInfo, documentLastWriteTime);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// Reads annotation presence and page count from the document once. For each non-null
        /// property it saves a value-less clone carrying the new value into the metadata, then
        /// updates the in-memory property so the item built afterwards shows the new value. The
        /// metadata is saved once per property, so twice when both are present.
        /// </summary>
        private static void updateHasAnnotationAndTotalPages(string i_documentFilePath, CDtItemProperty i_hasAnnotationProperty, CDtItemProperty i_totalPagesProperty, CDtMetaDataInfo o_metaDataInfo, DateTime i_documentModified)
        {
            if (string.IsNullOrEmpty(i_documentFilePath))
            {
                throw new ArgumentException("i_dcumentFilePath argument is null or Empty.");
            }

            if (o_metaDataInfo == null)
            {
                throw new ArgumentNullException("o_metaDataInfo", "o_metaDataInfo argument is null.");
            }

            var annotationInfo = CDtAddRenderingHelper.GetAnnotationFromFile(i_documentFilePath);

            if (i_hasAnnotationProperty != null)
            {
                var copyHasAnnotationProperty = i_hasAnnotationProperty.CloneExceptValue();
                copyHasAnnotationProperty.Value = annotationInfo.Contains;
                o_metaDataInfo.UpdatePropertyDescription(copyHasAnnotationProperty);
                CDtMetaDataUtility.SaveMetaData(o_metaDataInfo);
                i_hasAnnotationProperty.Value = annotationInfo.Contains;
            }

            if (i_totalPagesProperty != null)
            {
                var copyTotalPagesProperty = i_totalPagesProperty.CloneExceptValue();

                // 保存型がnullになるのを防ぐ
                copyTotalPagesProperty.Format = typeof(double);

                // PDFなので小数点はない。
                copyTotalPagesProperty.Value = annotationInfo.TotalPages;

                o_metaDataInfo.UpdatePropertyDescription(copyTotalPagesProperty);

                CDtMetaDataUtility.SaveMetaData(o_metaDataInfo);

                i_totalPagesProperty.Value = annotationInfo.TotalPages;
            }

            // This runs after the saves, so any write they make comes earlier; the metadata's time
            // then equals the document's, and syncHasAnnotationAndTotalPages skips next time.
            System.IO.File.SetLastWriteTimeUtc(o_metaDataInfo.MetaDataFilePath, i_documentModified.ToUniversalTime());
        }

        /// <summary>
        /// ドキュメントのサムネイルを取得して、アイテムプロパティにサムネイル情報を設定する。
        /// </summary>
        /// <param name="i_documentFilePath">ドキュメントのファイルパス。</param>
        /// <param name="i_thumbnailsRequest">サムネイル必要情報。</param>
        /// <param name="o_itemProperties">サムネイルデータを設定するアイテムプロパティ配列。</param>
        private static void setThumbnailProperty(string i_documentFilePath, CDtThumbnailsRequest i_thumbnailsRequest, IList<CDtItemProperty> o_itemProperties)
        {
            // All three entries are added whatever the request says, each starting with an empty
            // CDtThumbnail, because setWorkingFolderItemMemberVariable looks each one up by name.
            // A null request leaves all three empty.
            CDtItemProperty smallThmnalItemProperty = createThumbnailItemProperty("Selnevel.elroVo.ThumbnailS");
            o_itemProperties.Add(smallThmnalItemProperty);

            CDtItemProperty mediumThmnalItemProperty = createThumbnailItemProperty("Selnevel.elroVo.ThumbnailM");
            o_itemProperties.Add(mediumThmnalItemProperty);

            CDtItemProperty largeThmnalItemProperty = createThumbnailItemProperty("Selnevel.elroVo.ThumbnailL");
            o_itemProperties.Add(largeThmnalItemProperty);

            if (i_thumbnailsRequest != null)
            {
                if (i_thumbnailsRequest.Thumbnails_S)
                {
                    setThumbnailPropertyValue(i_documentFilePath, SMALL_THUMBNAIL_SIZE, smallThmnalItemProperty);
                }

                if (i_thumbnailsRequest.Thumbnails_M)
                {
                    setThumbnailPropertyValue(i_documentFilePath, MEDIUM_THUMBNAIL_SIZE, mediumThmnalItemProperty);
                }

                if (i_thumbnailsRequest.Thumbnails_L)
                {
                    setThumbnailPropertyValue(i_documentFilePath, LARGE_THUMBNAIL_SIZE, largeThmnalItemProperty);
                }
            }
        }

        /// <summary>
        /// サムネイルプロパティにサムネイル情報を設定する。
        /// </summary>
        /// <param name="i_documentFilePath">ドキュメントのファイルパス。</param>
        /// <param name="i_size">イメージサイズ。</param>
        /// <param name="o_thumbnailItemProperty">サムネイル情報を設定するアイテムプロパティ。</param>
        private static void setThumbnailPropertyValue(string i_documentFilePath, Size i_size, CDtItemProperty o_thumbnailItemProperty)
        {
            // getThumbnail swallows its own errors and returns a CDtThumbnail whose image may be
            // null; that object replaces the placeholder value.
            CDtThumbnail thumbnail = getThumbnail(i_documentFilePath, i_size);

            if (thumbnail != null)
            {
                o_thumbnailItemProperty.Value = thumbnail;
            }
        }

        /// <summary>
        /// サムネイル情報用アイテムプロパティを作成する。
        /// </summary>
        /// <param name="i_thumbnaiItemName">アイテム名。</param>
        /// <returns>サムネイル情報用アイテムプロパティ。</returns>
        private static CDtItemProperty createThumbnailItemProperty(string i_thumbnaiItemName)
        {
            var thumbnailItemProperty = new CDtItemProperty(i_thumbnaiItemName, typeof(CDtThumbnail), null, i_thumbnaiItemName, i_thumbnaiItemName, false, false, DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, false);

            // The placeholder's image is null, so the slot holds a CDtThumbnail object rather than
            // null even when no image is made.
            var thumbnail = new CDtThumbnail();
            thumbnail.Thumbnail = null;

            thumbnailItemProperty.Value = thumbnail;

            return thumbnailItemProperty;
        }

        /// <summary>
        /// ドキュメントのサムネイルを取得する。
        /// </summary>
        /// <param name="i_documentFilePath">ドキュメントファイルのパス。</param>
        /// <param name="i_size">イメージサイズ。</param>
        /// <returns>Thumbnails。</returns>
        private static CDtThumbnail getThumbnail(string i_documentFilePath, Size i_size)
        {
            // Any exception from thumbnail creation is discarded, so a document that cannot be
            // rendered just gets no image. A freezable bitmap is frozen, which makes it read-only
            // and usable from threads other than the one that created it.
            var thumbnail = new CDtThumbnail();
            thumbnail.Thumbnail = null;

            try
            {
                var bs = getBitmapSource(i_documentFilePath, i_size);
                if (bs != null)
                {
                    if (bs.CanFreeze)
                    {
                        bs.Freeze();
                    }

                    thumbnail.Thumbnail = bs;
                }
            }
            catch
            {
            }

            return thumbnail;
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        private static System.Windows.Media.Imaging.BitmapSource getBitmapSource(string i_absoluteFilePath, Size i_requestSize)
        {
            // Hands the absolute path and requested size to the shared creator.
            return s_thumbnailCreator.GetThumbnailSource(i_absoluteFilePath, i_requestSize);
        }

        /// <summary>
        /// UpdatePropertiesメソッドの引数を検証する。
        /// </summary>
        /// <param name="i_properties">更新する属性一覧。</param>
        /// <exception cref="ArgumentException">i_properties引数がEmptyの場合、またはシステム編集不可のプロパティが含まれている場合、または同一キーのプロパティが指定された場合。</exception>
        /// <exception cref="ArgumentNullException">i_properties引数がnullの場合。</exception>
        internal static void validateUpdatePropertiesArgument(IList<CDtItemProperty> i_properties)
        {
            // Checks run in this order: null, empty, properties whose IsSystemEditable is false,
            // duplicate names within the basic or the extension group, then basic names outside
            // the allowed four. Extension properties are not limited by name here. Example:
            // uneditable items 'A' and 'B' give a message ending 'ItemProperty=A,B', with the
            // trailing comma trimmed.
            if (i_properties == null)
            {
                throw new ArgumentNullException("i_properties", "i_properties argument is null.");
            }

            if (i_properties.Count == 0)
            {
                throw new ArgumentException("i_properties argument is Empty.");
            }

            var uneditableItemProperties = i_properties.Where(x => x.IsSystemEditable == false);
            if (uneditableItemProperties.Count() > 0)
            {
                var exceptionMessage = new StringBuilder("Uneditable itemproperty is specified. ItemProperty=");

                foreach (var item in uneditableItemProperties)
                {
                    exceptionMessage.Append(item.Item);
                    exceptionMessage.Append(",");
                }

                throw new ArgumentException(exceptionMessage.ToString().TrimEnd(','));

            }

            var basicProperties = checkProperty(i_properties);
            foreach (var basicProperty in basicProperties)
            {
                // The allowed basic names are Name, FileExtension, Convert and CircularComment,
                // compared ordinally and case-sensitively.
                if (!"Selnevel.elroVo.Name".Equals(basicProperty.Item) && !"Selnevel.elroVo.FileExtension".Equals(basicProperty.Item) && !"Convert".Equals(basicProperty.Item) && !"CircularComment".Equals(basicProperty.Item))
                {
                    throw new ArgumentException("The Item is not supported. Item=" + basicProperty.Item);
                }
            }
        }

        /// <summary>
        /// Splits the properties into basic ones and all others, then finds duplicate names within
        /// each group: SingleOrDefault throws InvalidOperationException when more than one element
        /// matches, and its result is discarded. Names are compared with ==, so case matters, and
        /// one name may appear once in each group. Only the basic group is returned.
        /// </summary>
        private static IList<CDtItemProperty> checkProperty(IList<CDtItemProperty> i_properties)
        {
            IList<CDtItemProperty> basicProperties = new List<CDtItemProperty>();
            IList<CDtItemProperty> systemProperties = new List<CDtItemProperty>();

            foreach (var item in i_properties)
            {
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(item.ItemProprtyTypeELROVO))
                {
                    basicProperties.Add(item);
                }
                else
                {
                    systemProperties.Add(item);
                }
            }

            foreach (var property in basicProperties)
            {
                try
                {
                    basicProperties.SingleOrDefault<CDtItemProperty>(x => x.Item == property.Item);
                }
                catch (InvalidOperationException)
                {
                    throw new ArgumentException("Item has already been added. Key in dictionary: '" + property.Item + "'  Key being added: '" + property.Item + "'");
                }
            }

            foreach (var property in systemProperties)
            {
                try
                {
                    systemProperties.SingleOrDefault<CDtItemProperty>(x => x.Item == property.Item);
                }
                catch (InvalidOperationException)
                {
                    throw new ArgumentException("Item has already been added. Key in dictionary: '" + property.Item + "'  Key being added: '" + property.Item + "'");
                }
            }

            return basicProperties;
        }

        /// <summary>
        /// UpdateProperties, RenameItemメソッドの引数を検証する。
        /// </summary>
        /// <param name="i_workingFolderItem">更新する対象新規書類ファイル情報。</param>
        /// <param name="i_properties">更新する属性一覧。</param>
        /// <exception cref="ItemValueCheckException">FileNameが長すぎる場合。</exception>
        /// <exception cref="ItemValueCheckException">Titleが長すぎる場合。</exception>
        internal static void checkRestrictUpdatePropertiesArgument(CDtWorkingFolderItem i_workingFolderItem, IList<CDtItemProperty> i_properties)
        {
            // A null list skips every check. Otherwise, when a recognized item name appears more
            // than once, the last value wins.
            if (i_properties != null)
            {
                string inputFileLeafName = null;
                string inputFileExtension = null;
                string inputTitle = string.Empty;
                string inputVersionComment = string.Empty;

                // i_propertyの値を取得する。
                foreach (var item in i_properties)
                {
                    if ("Selnevel.elroVo.Name".Equals(item.Item))
                    {
                        inputFileLeafName = item.Value as string;
                    }
                    else if ("Selnevel.elroVo.FileExtension".Equals(item.Item))
                    {
                        // A non-empty extension gets a leading dot. An empty string stays empty,
                        // and a null or non-string value becomes null, which the code below treats
                        // as not supplied.
                        if (!string.IsNullOrEmpty(item.Value as string))
                        {
                            inputFileExtension = "." + item.Value;
                        }
                        else
                        {
                            inputFileExtension = item.Value as string;
                        }
                    }
                    else if ("Selnevel.elroVo.Title".Equals(item.Item))
                    {
                        inputTitle = item.Value as string;
                    }
                    else if ("CircularComment".Equals(item.Item))
                    {
                        inputVersionComment = item.Value as string;
                    }
                }

                // NameのItemPropertyの項目が設定されている場合
                if (inputFileLeafName != null)
                {
                    // Without a supplied extension, the item's current one is used. Example: Name
                    // 'memo' with no FileExtension entry and a current extension 'pdf' gives
                    // 'memo.pdf'; a supplied empty extension gives just 'memo'.
                    if (inputFileExtension == null)
                    {
                        if (!string.IsNullOrEmpty(i_workingFolderItem.FileExtension))
                        {
                            inputFileExtension = "." + i_workingFolderItem.FileExtension;
                        }
                        else
                        {
                            inputFileExtension = string.Empty;
                        }
                    }

                    inputFileLeafName = inputFileLeafName + inputFileExtension;

                    if (!string.IsNullOrEmpty(inputFileLeafName))
                    {
                        // For the length check the new name is placed in the document's current
                        // folder. For a document path 'dir\old.pdf', the text up to the last
                        // separator, 'dir\', is kept and 'memo.pdf' is appended. Without a
                        // separator, LastIndexOf returns -1, Remove(0) gives an empty string and
                        // only the name is checked.
                        var folderPath = i_workingFolderItem.DocumentFilePath;
                        var lastIndex = folderPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);
                        var fileLeafName = i_workingFolderItem.DocumentFilePath.Remove(lastIndex + 1) + inputFileLeafName;

                        CDtRestrictDataHelper.FileNameCheck(MetaDataRestrict, fileLeafName, METADATA_RESTRICT_TARGET);
                    }
                }

                // TitleのItemPropertyの項目が設定されている場合
                if (!string.IsNullOrEmpty(inputTitle))
                {
                    // Title and circular comment are checked only when non-empty, while the
                    // extension-property check at the end runs on the full list.
                    CDtRestrictDataHelper.DocumentTitleCheck(MetaDataRestrict, inputTitle, METADATA_RESTRICT_TARGET);
                }

                // VersionCommentItemPropertyの項目が設定されている場合
                if (!string.IsNullOrEmpty(inputVersionComment))
                {
                    CDtRestrictDataHelper.DocumentVersionCommentCheck(MetaDataRestrict, inputVersionComment, METADATA_RESTRICT_TARGET);
                }

                // 拡張プロパティに値が入っているか確認
                CDtRestrictDataHelper.ExtendPropertyCheck(MetaDataRestrict, i_properties, METADATA_RESTRICT_TARGET);
            }
        }

        /// <summary>
        /// リネーム対象のプロパティリストを取得する。
        /// </summary>
        /// <param name="i_workingFolderItem">新規書類ファイル情報。</param>
        /// <param name="i_newNameItemProperty">新しいファイル名のアイテムプロパティ。</param>
        /// <param name="i_newFileExtensionItemProperty">新しい拡張子のアイテムプロパティ。</param>
        /// <returns>リネーム対象のプロパティリスト</returns>
        internal static IList<CDtItemProperty> getRenameProperty(CDtWorkingFolderItem i_workingFolderItem, CDtItemProperty i_newNameItemProperty, CDtItemProperty i_newFileExtensionItemProperty)
        {
            // Builds the properties a rename needs: DocumentName and, when found, DocumentPath.
            // The list is empty when neither input is given, when the new name works out to null,
            // or when it equals the current name under ordinal, case-sensitive comparison, so
            // changing only letter case counts as a rename. The current names come from re-reading
            // the item from disk, not from i_workingFolderItem's own properties.
            IList<CDtItemProperty> itemPropertyList = new List<CDtItemProperty>();

            if (i_newNameItemProperty == null && i_newFileExtensionItemProperty == null)
            {
                return itemPropertyList;
            }

            string newFileNameWithoutExtension = null;
            string newFileExtension = null;

            if (i_newNameItemProperty != null)
            {
                newFileNameWithoutExtension = CDtMetaDataInfo.ConvertItemPropertyValueToString(i_newNameItemProperty.Value);
            }

            if (i_newFileExtensionItemProperty != null)
            {
                newFileExtension = CDtMetaDataInfo.ConvertItemPropertyValueToString(i_newFileExtensionItemProperty.Value);
            }

            string oldFileLeafName = null;
            string oldFileNameWithoutExtension = null;
            string oldFileExtension = null;
            var item = getUpdateWorkingFolderItem(i_workingFolderItem, ref oldFileLeafName, ref oldFileNameWithoutExtension, ref oldFileExtension);
            string newFileLeafName = setFileLeafName(i_newNameItemProperty, i_newFileExtensionItemProperty, newFileNameWithoutExtension, newFileExtension, oldFileNameWithoutExtension, oldFileExtension);

            if (newFileLeafName == null)
            {
                return itemPropertyList;
            }

            if (newFileLeafName.Equals(oldFileLeafName))
            {
                return itemPropertyList;
            }

            // DocumentName is created fresh and carries the full new file name, the form that
            // setProperties writes into the metadata.
            var documentNameProperty = CDtMetaDataInfo.CreateItemProperty("DocumentName");
            documentNameProperty.Value = newFileLeafName;
            itemPropertyList.Add(documentNameProperty);

            foreach (var property in item.BasicProperties)
            {
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO) && "DocumentPath".Equals(property.Item, StringComparison.OrdinalIgnoreCase))
                {
                    // The stored relative path keeps its directory part. Example: 'sub\a.pdf'
                    // renamed to 'b.pdf' becomes 'sub\b.pdf', and a path without a directory
                    // becomes just 'b.pdf'.
                    string directoryName = System.IO.Path.GetDirectoryName(property.Value as string);
                    string documentPath = null;

                    if (string.IsNullOrEmpty(directoryName))
                    {
                        documentPath = newFileLeafName;
                    }
                    else
                    {
                        documentPath = directoryName + System.IO.Path.DirectorySeparatorChar + newFileLeafName;
                    }

                    CDtItemProperty copyItemProperty = property.CloneExceptValue();
                    copyItemProperty.Value = documentPath;

                    itemPropertyList.Add(copyItemProperty);

                    break;
                }
            }

            return itemPropertyList;
        }

        /// <summary>
        /// ファイル名を設定する。
        /// </summary>
        /// <param name="i_newNameItemProperty">新しいファイル名を持つアイテムプロパティ。</param>
        /// <param name="i_newFileExtensionItemProperty">新しい拡張子を持つアイテムプロパティ。</param>
        /// <param name="i_newFileNameWithoutExtension">新しいファイル名。</param>
        /// <param name="i_newFileExtension">新しい拡張子。</param>
        /// <param name="i_oldFileNameWithoutExtension">古いファイル名。</param>
        /// <param name="i_oldFileExtension">古い拡張子。</param>
        /// <returns>ファイルパス。</returns>
        private static string setFileLeafName(CDtItemProperty i_newNameItemProperty, CDtItemProperty i_newFileExtensionItemProperty, string i_newFileNameWithoutExtension, string i_newFileExtension, string i_oldFileNameWithoutExtension, string i_oldFileExtension)
        {
            // Which parts are used depends on which inputs are present: a name property alone
            // keeps the old extension, an extension property alone keeps the old name, and with
            // both (the else branch) only the new parts are used. Blank or whitespace-only parts
            // are skipped, while kept parts are not trimmed. Example: new name 'draft' with old
            // extension 'pdf' gives 'draft.pdf'; a blank name with extension 'pdf' gives '.pdf',
            // since concatenating null yields an empty string; two blank parts leave null.
            string newFileLeafName = null;

            if (i_newNameItemProperty != null && i_newFileExtensionItemProperty == null)
            {
                if (i_newFileNameWithoutExtension != null && !string.IsNullOrEmpty(i_newFileNameWithoutExtension.Trim()))
                {
                    newFileLeafName += i_newFileNameWithoutExtension;
                }

                if (i_oldFileExtension != null && !string.IsNullOrEmpty(i_oldFileExtension.Trim()))
                {
                    newFileLeafName = newFileLeafName + "." + i_oldFileExtension;
                }
            }
            else if (i_newNameItemProperty == null && i_newFileExtensionItemProperty != null)
            {
                if (i_oldFileNameWithoutExtension != null && !string.IsNullOrEmpty(i_oldFileNameWithoutExtension.Trim()))
                {
                    newFileLeafName += i_oldFileNameWithoutExtension;
                }

                if (i_newFileExtension != null && !string.IsNullOrEmpty(i_newFileExtension.Trim()))
                {
                    newFileLeafName = newFileLeafName + "." + i_newFileExtension;
                }
            }
            else
            {
                // 両方存在する場合
                if (i_newFileNameWithoutExtension != null && !string.IsNullOrEmpty(i_newFileNameWithoutExtension.Trim()))
                {
                    newFileLeafName += i_newFileNameWithoutExtension;
                }

                if (i_newFileExtension != null && !string.IsNullOrEmpty(i_newFileExtension.Trim()))
                {
                    newFileLeafName = newFileLeafName + "." + i_newFileExtension;
                }
            }

            return newFileLeafName;
        }

        /// <summary>
        /// CDtWorkingFolderItemを取得する。
        /// </summary>
        /// <param name="i_workingFolderItem">作業フォルダ内の文書ファイルの情報。</param>
        /// <param name="o_oldFileLeafName">元のファイル名。FileLeafNameの項目の値。</param>
        /// <param name="o_oldFileNameWithoutExtension">元のファイル名。拡張子を除いたNameの項目の値。</param>
        /// <param name="o_oldFileExtension">元の拡張子。FileExtensionの項目の値。</param>
        /// <returns>取得対象のCDtWorkingFolderItem</returns>
        private static CDtWorkingFolderItem getUpdateWorkingFolderItem(CDtWorkingFolderItem i_workingFolderItem, ref string o_oldFileLeafName, ref string o_oldFileNameWithoutExtension, ref string o_oldFileExtension)
        {
            // Reloads the item from its metadata without thumbnails or annotation refresh, then
            // reads its stored FileLeafName, Name and FileExtension values, matching names
            // ignoring case. Any output that is not found keeps the value the caller passed in.
            var item = GetItemCore(i_workingFolderItem, null, false);

            foreach (var property in item.BasicProperties)
            {
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO) && "Selnevel.elroVo.FileLeafName".Equals(property.Item, StringComparison.OrdinalIgnoreCase))
                {
                    o_oldFileLeafName = CDtMetaDataInfo.ConvertItemPropertyValueToString(property.Value);
                }

                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO) && "Selnevel.elroVo.Name".Equals(property.Item, StringComparison.OrdinalIgnoreCase))
                {
                    o_oldFileNameWithoutExtension = CDtMetaDataInfo.ConvertItemPropertyValueToString(property.Value);
                }

                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO) && "Selnevel.elroVo.FileExtension".Equals(property.Item, StringComparison.OrdinalIgnoreCase))
                {
                    o_oldFileExtension = CDtMetaDataInfo.ConvertItemPropertyValueToString(property.Value);
                }
            }

            return item;
        }

        /// <summary>
        /// 指定したパスにファイルをmoveする。
        /// </summary>
        /// <param name="i_sourcePath">operationの操作したいsource path。</param>
        /// <param name="i_destinationPath">source pathを移動もしくは名前を変更したいpath。</param>
        internal static void fileMoveWrapper(string i_sourcePath, string i_destinationPath)
        {
            // Moves or renames a file and maps failures. NotSupportedException becomes
            // ArgumentException. An IOException is first tested for a lock (code 101), then for an
            // existing destination file or directory (code 102), and otherwise rethrown unchanged.
            // The lock test comes first, so a locked source is reported as locked even when the
            // destination exists. Other exception types pass through.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                File.Move(i_sourcePath, i_destinationPath);

                return;
            }
            catch (NotSupportedException exception)
            {
                throw new ArgumentException(exception.Message, exception);
            }
            catch (IOException exception)
            {
                if (CDtMetaDataUtility.CheckFileLockedException(exception))
                {
                    throw new CDtWorkingFolderItemLockedException("It failed in the movement of the file because the file was using. i_sourcePath=" + i_sourcePath, exception, "MMC", 101);
                }
                else if (File.Exists(i_destinationPath) || Directory.Exists(i_destinationPath))
                {
                    throw new CDtWorkingFolderItemDuplicatedException("It failed in the movement of the file because the destination file or directory has already existed. i_sourcePath=" + i_sourcePath + ", i_destinationPath=" + i_destinationPath, exception, "MMC", 102);
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Applies update properties to loaded metadata. Each extension property goes through
        /// UpdatePropertyDescription, and basic ones are matched by exact name to DocumentPath,
        /// Convert, DocumentName or CircularComment. Any other basic name throws ArgumentException,
        /// and properties applied before it stay applied on i_metaDataInfo. This accepts the
        /// DocumentName and DocumentPath entries that getRenameProperty produces.
        /// </summary>
        internal static void setProperties(CDtMetaDataInfo i_metaDataInfo, IList<CDtItemProperty> i_itemProperties)
        {
            foreach (var property in i_itemProperties)
            {
                if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(property.ItemProprtyTypeELROVO))
                {
                    i_metaDataInfo.UpdatePropertyDescription(property);
                }
                else if ("DocumentPath".Equals(property.Item))
                {
                    i_metaDataInfo.DocumentPath = property.Value as string;
                }
                else if ("Convert".Equals(property.Item))
                {
                    // The cast throws InvalidCastException when the value is not a DtConvertType.
                    i_metaDataInfo.Convert = (DtConvertType)property.Value;
                }
                else if ("DocumentName".Equals(property.Item))
                {
                    i_metaDataInfo.DocumentName = property.Value as string;
                }
                else if ("CircularComment".Equals(property.Item))
                {
                    i_metaDataInfo.CircularComment = property.Value as string;
                }
                else
                {
                    throw new ArgumentException("The Item is not supported. Item=" + property.Item);
                }
            }
        }

        /// <summary>
        /// 削除対象の作業フォルダのメタファイルおよびその参照ファイルの削除が可能であるか判定する。
        /// </summary>
        /// <param name="i_workingFolderItem">文書情報</param>
        internal static void canDelete(CDtWorkingFolderItem i_workingFolderItem)
        {
            // Prepares and tests both files for deletion without deleting them, document first,
            // then metadata. Each file's read-only attribute is actually removed, not just tested,
            // and stays removed even if a later step fails. deleteFilePath tracks the file being
            // handled, so the lock error (code 301) names it; other IOExceptions are rethrown.
            string deleteFilePath = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                // 参照ファイルの読み取り専用属性が設定されている場合、読み取り専用の属性が外れるかテストを行う
                deleteFilePath = i_workingFolderItem.DocumentFilePath;

                removeReadonlyAttribute(deleteFilePath);

                CDtMetaDataUtility.CanSaveMetaData(deleteFilePath);

                // メタファイルの読み取り専用属性が設定されている場合、読み取り専用の属性が外れるかテストを行う
                deleteFilePath = i_workingFolderItem.MetaDataFilePath;

                removeReadonlyAttribute(deleteFilePath);

                CDtMetaDataUtility.CanSaveMetaData(deleteFilePath);
            }
            catch (IOException exception)
            {
                if (CDtMetaDataUtility.CheckFileLockedException(exception))
                {
                    throw new CDtWorkingFolderItemLockedException("It failed in the deletion of the file because the file was using. DeleteFilePath=" + deleteFilePath, exception, "MMC", 301);
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 削除対象の作業フォルダのメタファイルおよびその参照ファイルの削除を行う。ファイルが使用中で削除できなかった場合は、CDtWorkingFolderItemLockedException を throw する。
        /// </summary>
        /// <param name="i_workingFolderItem">文書情報</param>
        internal static void delete(CDtWorkingFolderItem i_workingFolderItem)
        {
            // Deletes the document before its metadata file, so if the second delete fails, the
            // document is already gone. deleteFilePath names the failing file in the lock error
            // (code 401), and NotSupportedException becomes ArgumentException as in
            // fileMoveWrapper. File.Delete does not throw when the file is already missing.
            string deleteFilePath = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);

                CDtDefines.Logger.LogComment(15, "CDtWorkingFolderIOHelper:Delete {0} at {1}", i_workingFolderItem.DocumentFilePath, "CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName());
                deleteFilePath = i_workingFolderItem.DocumentFilePath;

                File.Delete(deleteFilePath);

                CDtDefines.Logger.LogComment(15, "CDtWorkingFolderIOHelper:Delete {0} at {1}", i_workingFolderItem.MetaDataFilePath, "CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName());
                deleteFilePath = i_workingFolderItem.MetaDataFilePath;

                File.Delete(deleteFilePath);

                return;
            }
            catch (NotSupportedException exception)
            {
                throw new ArgumentException(exception.Message, exception);
            }
            catch (IOException exception)
            {
                if (CDtMetaDataUtility.CheckFileLockedException(exception))
                {
                    throw new CDtWorkingFolderItemLockedException("It failed in the deletion of the file because the file was using. DeleteFilePath=" + deleteFilePath, exception, "MMC", 401);
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderIOHelperCore." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Clears only the ReadOnly attribute through CIwFile and maps NotSupportedException to
        /// ArgumentException; other exceptions go to the caller, where canDelete handles
        /// IOException.
        /// </summary>
        private static void removeReadonlyAttribute(string i_deleteFilePath)
        {
            try
            {
                CIwFile.RemoveAttributes(i_deleteFilePath, FileAttributes.ReadOnly);
            }
            catch (NotSupportedException exception)
            {
                throw new ArgumentException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Only PDF and Iwb paths are checked against their lock file. A Failure result throws
        /// CDtPdfLockedException carrying the whole result, and any other path returns without a
        /// check.
        /// </summary>
        internal static void checkLocked(string i_sourceItemPath)
        {
            CDtResultData checkLockFileResult = new CDtResultData();

            // ロックチェック
            if (CDtBrowserCheckUtility.IsPdf(i_sourceItemPath) || CDtBrowserCheckUtility.IsIwb(i_sourceItemPath))
            {
                checkLockFileResult = CDtLockFileCommon.CheckLockFile(null, i_sourceItemPath);

                if (DtResultType.Failure.Equals(checkLockFileResult.Result))
                {
                    throw new CDtPdfLockedException(null, null, null, 0, checkLockFileResult);
                }
            }
        }

        /// <summary>
        /// Runs i_method and retries only on CDtWorkingFolderItemLockedException. The retry
        /// settings are read first, then up to RetryCount + 1 attempts run. Example: RetryCount 3
        /// allows four calls and three waits of WaitTime, and the fourth failure is rethrown. The
        /// web browser preview is cancelled after every locked failure, including the last. Any
        /// other exception ends the loop at once, and a negative RetryCount means i_method is never
        /// called.
        /// </summary>
        internal static void Retry(Action i_method, CDtLogicViewModel i_logicViewModel)
        {
            if (i_method == null)
            {
                throw new ArgumentNullException("i_method", "Argument i_method is null.");
            }

            CDtLockFileCommon.readRetrySettingXml();

            for (var retry = 0; retry <= CDtLockFileCommon.RetryCount; retry++)
            {
                try
                {
                    i_method();

                    break;
                }
                catch (CDtWorkingFolderItemLockedException)
                {
                    CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);
                    if (retry == CDtLockFileCommon.RetryCount)
                    {
                        throw;
                    }

                    System.Threading.Thread.Sleep(CDtLockFileCommon.WaitTime);
                }
            }
        }
        #endregion
    }
}
