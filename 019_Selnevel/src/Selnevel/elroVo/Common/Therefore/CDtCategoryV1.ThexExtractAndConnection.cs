/*
 * Extracts files from a Thex document, shows the category selection dialog, and loads one
 * category's metadata together with license and user details into this instance's members. Static
 * helpers close documents and connect or disconnect a TheServer. Each instance method wraps its
 * server work in an Action<TheServer> and hands it to workerManager.DoJobSync. Results and error
 * flags leave that action only through captured locals or instance members. COMException is turned
 * into CDtThereforeException, first through a conversion helper and then through a fixed ErrorKind
 * fallback. Both extraction methods delete the files they wrote when their catch blocks have set
 * an error flag that the finally block then reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using System.Globalization;
using Therefore.API;
using System.IO;
using System.Reflection;

namespace Selnevel.elroVo.Common.Therefore
{
    partial class CDtCategoryV1 : CDtCategory
    {
        /// <summary>
        /// Therefore™のThex File Open. 
        /// このシーケンス（Thex File Open → Therefore™カテゴリへの登録 → Commit）を使用したものはGlobalToolbar1からの登録処理とし、再申請不可とする。
        /// →[v2]削除
        /// </summary>
        /// <param name="thexFilePath"></param>
        /// <param name="destinationFolderPath"></param>
        /// <returns></returns>
        internal override Dictionary<string, string> ExtractFileFromThex(string thexFilePath, string destinationFolderPath)
        {
            // Extracts every stream of the Thex file at thexFilePath into destinationFolderPath.
            // It returns a map from each extracted file path to that stream's original file name.
            // On any failure, files already extracted are deleted and a CDtThereforeException is
            // thrown.
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);

            // Keys are the paths returned by ExtractStream and values are the names from
            // GetStreamInfo. The finally block below uses the keys as its list of files to delete,
            // so an entry is added only after its file has been written.
            Dictionary<string, string> fileInfoDictionary = new Dictionary<string, string>();
            TheDocument doc = null; // 不正終了時にファイル削除対象から除くためにfinallyブロックの外でdeclare
            // Set only in the lambda's catch blocks. It tells the lambda's finally to delete
            // extracted files, and MethodLeave logs it after the job has run.
            bool errorOccured = false;
            try
            {
                // The server argument is unused here. Results leave the lambda only through the
                // captured fileInfoDictionary, doc and errorOccured.
                Action<TheServer> action = (TheServer thereforeServer) =>
                {
                    try
                    {
                        // Thex File Open
                        doc = new TheDocument();
                        debugLogger.Debug("Thex File Open [{0}]", thexFilePath);
                        doc.Open(thexFilePath, 0);

                        // ダウンロードする長さをＴｈｅｒｅｆｏｒｅ™から取得したファイルサイズより優先する
                        string originalFilename = string.Empty;
                        // Streams are processed in index order from 0 to StreamCount-1. With a
                        // StreamCount of 0 the loop does nothing and an empty dictionary is
                        // returned.
                        for (int streamNo = 0; streamNo < doc.StreamCount; streamNo++)
                        {
                            // 元のファイル名を取得しておく
                            doc.GetStreamInfo(streamNo, out originalFilename);

                            string downloadFilePath = string.Empty;
                            try
                            {
                                // A COMException from this call is handled by the inner catch, not
                                // the outer COMException clause. The code marked as file-in-use
                                // becomes CREATE_FILE_ERROR; otherwise
                                // ConvertToCDtThereforeException is tried, and THEREFORE_API_ERROR
                                // is the last fallback.
                                downloadFilePath = doc.ExtractStream(streamNo, destinationFolderPath);
                            }
                            catch (COMException ce)
                            {
                                // ErrorCode is logged both as eight lowercase hex digits and as a
                                // signed decimal; for example, -1 prints as ffffffff(-1).
                                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                                debugLogger.Error(ce);
                                CDtThereforeException cdte = null;
                                if (ce.ErrorCode == -2147467259) //ファイル使用中のためストリームを保存できませんでした。
                                {
                                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR, ce.Message, ce);
                                }
                                cdte = cdte ?? ConvertToCDtThereforeException(ce);
                                cdte = cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                                // This exception leaves the inner try and is caught by the
                                // lambda's CDtThereforeException clause. That clause sets
                                // errorOccured, so files extracted by earlier iterations are
                                // deleted.
                                throw cdte;
                            }

                            debugLogger.Debug("Download File Path [{0}], Original File Name [{1}]", downloadFilePath, originalFilename);

                            // Adding only after a successful extract keeps the cleanup list to
                            // files that were written. A path that is already present makes Add
                            // throw, and the general catch turns that into UNKNOWN_ERROR with
                            // cleanup.
                            fileInfoDictionary.Add(downloadFilePath, originalFilename);
                        }
                    }
                    catch (COMException cme)
                    {
                        // Catches COM errors from Open, StreamCount, GetStreamInfo and other calls
                        // outside the ExtractStream try. They get the same conversion and
                        // fallback, but without the file-in-use special case.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", cme.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), cme.ErrorCode, cme.Message);
                        errorOccured = true;
                        debugLogger.Error(cme);
                        CDtThereforeException cdte = ConvertToCDtThereforeException(cme);
                        throw cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, cme.Message, cme);
                    }
                    catch (CDtThereforeException)
                    {
                        // The exception is already converted, so only the flag is set and the
                        // original exception is rethrown unchanged.
                        errorOccured = true;
                        throw;
                    }
                    catch (Exception e)
                    {
                        errorOccured = true;
                        debugLogger.Error(e);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
                    }
                    finally
                    {
                        // The document is closed before any file is deleted. DocumentDispose is
                        // called without isDispose, so it takes the Close branch; it logs its own
                        // errors instead of throwing, so the exception in flight is not replaced.
                        DocumentDispose(doc);
                        // A deletion error is logged for that file and the loop continues with the
                        // rest. The original exception still propagates once the finally block
                        // ends.
                        if (errorOccured)
                        {
                            // 途中で失敗したらダウンロード済みのファイルを削除
                            foreach (string filePath in fileInfoDictionary.Keys)
                            {
                                try
                                {
                                    File.Delete(filePath);
                                }
                                catch (Exception ex)
                                {
                                    debugLogger.Error(ex, "failed to delete file [{0}]", filePath);
                                }
                            }
                        }
                    }
                };

                // Exceptions coming out of DoJobSync are handled below. A CDtThereforeException is
                // logged with both paths and rethrown as is; anything else becomes UNKNOWN_ERROR.
                workerManager.DoJobSync(action);
            }
            catch (CDtThereforeException cdtte)
            {
                debugLogger.Error(cdtte, "thexFilePath=[{0}]  destinationFolderPath=[{1}]", thexFilePath, destinationFolderPath);
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e, "thexFilePath=[{0}]  destinationFolderPath=[{1}]", thexFilePath, destinationFolderPath);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
            }
            finally
            {
                // Runs on both success and failure. The count includes files that cleanup deleted,
                // because deleting a file does not remove its dictionary entry.
                debugLogger.MethodLeave(methodName, new Dictionary<string, object>() { { "errorOccured", errorOccured }, { "fileInfoDictionary.Count", fileInfoDictionary.Count } });
            }

            // Reached only when no exception escaped, so every entry names a file extracted in
            // this call.
            return fileInfoDictionary;
        }

        /// <summary>
        /// Therefore™のThex File Open. 
        /// このシーケンス（Thex File Open → Therefore™カテゴリへの登録 → Commit）を使用したものはGlobalToolbar1からの登録処理とし、再申請不可とする。
        /// </summary>
        /// <param name="thexFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <param name="force"></param>
        internal override void ExtractFileFromThex(string thexFilePath, string destinationFilePath, bool force)
        {
            // Extracts only stream 0 of the Thex file into the exact file destinationFilePath,
            // copying it through memory. Unless force is true, an existing destination makes the
            // call fail before the document is opened.
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);

            // With force false and the destination present, CREATE_FILE_ERROR is thrown at once.
            // With force true, the existing file is deleted later, only after the new content has
            // been read into memory.
            if (!force && File.Exists(destinationFilePath))
            {
                debugLogger.Error(null, "file Exists. thexFilePath=[{0}]  destinationFilePath=[{1}] force=[{2}]", thexFilePath, destinationFilePath, force);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR, "file Exists.");
            }

            TheDocument doc = null; // 不正終了時にファイル削除対象から除くためにfinallyブロックの外でdeclare
            bool errorOccured = false;
            try
            {
                Action<TheServer> action = (TheServer thereforeServer) =>
                {
                    // Tracks whether this call may have written destinationFilePath. Cleanup
                    // therefore leaves alone a file that existed before and that an earlier
                    // failure never touched.
                    bool fileCreated = false;
                    try
                    {
                        doc = new TheDocument();
                        debugLogger.Debug("Thex File Open [{0}]", thexFilePath);
                        doc.Open(thexFilePath, 0);

                        // ファイルを解凍し、バッファメモリへ繋ぐ
                        // StreamInfoは取得できるが、何か変なので使用しない
                        System.Runtime.InteropServices.ComTypes.IStream stream = (System.Runtime.InteropServices.ComTypes.IStream)doc.GetStream(0); // TheStream_S0
                        // The whole stream is read into a MemoryStream before the destination is
                        // touched, so a read failure leaves any existing file in place. The stream
                        // is released in the matching finally whether or not the copy succeeds.
                        try
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Each Read asks for up to 4096 bytes, and the loop ends after a
                                // read that reports 0. For example, a 10,000-byte stream gives
                                // reads of 4096, 4096, 1808 and 0, and the final zero-length Write
                                // adds nothing.
                                int bufferSize = 4096;
                                byte[] buffer = new byte[bufferSize];
                                int readSize = 0;
                                do
                                {
                                    // IStream.Read reports its byte count through a pointer. A
                                    // 4-byte unmanaged slot is therefore allocated for each read,
                                    // read back with ReadInt32, and freed in the finally even if
                                    // Read throws.
                                    IntPtr cb = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)));
                                    try
                                    {
                                        stream.Read(buffer, bufferSize, cb);
                                        readSize = Marshal.ReadInt32(cb);
                                    }
                                    finally
                                    {
                                        Marshal.FreeCoTaskMem(cb);
                                    }

                                    ms.Write(buffer, 0, readSize);
                                }
                                while (readSize > 0);

                                // With force false the file was absent at the entry check, so this
                                // delete matters mainly when force is true. A failed delete
                                // becomes CREATE_FILE_ERROR while fileCreated is still false, so
                                // cleanup does not try again.
                                if (File.Exists(destinationFilePath))
                                {
                                    try
                                    {
                                        File.Delete(destinationFilePath);
                                    }
                                    catch (Exception e)
                                    {
                                        debugLogger.Error(e, "file delete. ");
                                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR, e.Message, e);
                                    }
                                }

                                try
                                {
                                    // Set before the FileStream is opened, so a failure while
                                    // opening or writing also marks the destination for deletion.
                                    // FileMode.Create truncates a file that appeared after the
                                    // delete above.
                                    fileCreated = true;
                                    using (FileStream fs = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write))
                                    {
                                        // WriteTo copies the MemoryStream's entire contents
                                        // regardless of its Position, which sits at the end after
                                        // the writes.
                                        ms.WriteTo(fs);
                                    }
                                }
                                catch (Exception e)
                                {
                                    debugLogger.Error(e, "file create.");
                                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR, e.Message, e);
                                }
                            }
                        }
                        finally
                        {
                            // The stream wrapper is released here, on both the success and failure
                            // paths, before DocumentDispose closes the document in the outer
                            // finally.
                            Marshal.ReleaseComObject(stream);
                        }

                        debugLogger.Debug("Download File Path [{0}]", destinationFilePath);
                    }
                    catch (COMException cme)
                    {
                        // COM errors from Open, GetStream or Read arrive here and set
                        // errorOccured. If fileCreated is still false, cleanup deletes nothing.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", cme.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), cme.ErrorCode, cme.Message);
                        errorOccured = true;
                        debugLogger.Error(cme);
                        CDtThereforeException cdte = ConvertToCDtThereforeException(cme);
                        throw cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, cme.Message, cme);
                    }
                    catch (CDtThereforeException)
                    {
                        errorOccured = true;
                        throw;
                    }
                    catch (Exception e)
                    {
                        errorOccured = true;
                        debugLogger.Error(e);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
                    }
                    finally
                    {
                        DocumentDispose(doc);
                        // A failure after the file is created deletes the file at destinationFilePath, and
                        // delete errors are only logged.
                        if (errorOccured && fileCreated)
                        {
                            // 途中で失敗したらダウンロード済みのファイルを削除
                            try
                            {
                                File.Delete(destinationFilePath);
                            }
                            catch (Exception ex)
                            {
                                debugLogger.Error(ex, "failed to delete file [{0}]", destinationFilePath);
                            }
                        }
                    }
                };

                // Nothing is returned. Success means destinationFilePath holds the stream's bytes;
                // failures reach the caller as CDtThereforeException.
                workerManager.DoJobSync(action);
            }
            catch (CDtThereforeException cdtte)
            {
                debugLogger.Error(cdtte, "thexFilePath=[{0}]  destinationFilePath=[{1}] force=[{2}]", thexFilePath, destinationFilePath, force);
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e, "thexFilePath=[{0}]  destinationFilePath=[{1}] force=[{2}]", thexFilePath, destinationFilePath, force);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
            }
            finally
            {
                debugLogger.MethodLeave(methodName, new Dictionary<string, object>() { { "errorOccured", errorOccured } });
            }
        }

        /// <summary>
        /// カテゴリ選択ダイアログを表示
        /// </summary>
        /// <returns></returns>
        internal override int ShowCategorySelectionDialog()
        {
            // Shows the server's category selection dialog, limited by an access mask holding the
            // Access permission, and returns the dialog's integer result. A result equal to
            // CATEGORY_SELECTION_CANCEL becomes a USER_CANCEL exception, so callers only ever
            // receive non-cancel values.
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);

            int ret = 0;
            try
            {
                Action<TheServer> action = (TheServer thereforeServer) =>
                {
                    try
                    {
                        // The dialog call runs inside an ActiveWindow scope started with DoAsync,
                        // and the using block disposes that scope even when the call throws.
                        using (var aw = new CDtThereforeUtil.ActiveWindow())
                        {
                            aw.DoAsync();
                            TheAccessMask accessMask = new TheAccessMask();
                            accessMask.AddPermission((ulong)accessMask.PermissionConstants.Access);
                            string uri;
                            // The uri output is discarded. Only the integer result is kept in ret,
                            // which the outer finally logs.
                            ret = thereforeServer.ShowCategorySelectionDialog(accessMask, 0, out uri);
                        }
                    }
                    catch (COMException ce)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                        debugLogger.Error(ce);
                        CDtThereforeException cdte = ConvertToCDtThereforeException(ce);
                        throw cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                    }
                    catch (Exception e)
                    {
                        debugLogger.Error(e);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
                    }

                    // Placed after the try/catch so the cancel exception is not caught by the
                    // catch (Exception) clause and rewrapped as UNKNOWN_ERROR. The outer handler
                    // logs it and rethrows it unchanged.
                    if (ret == CATEGORY_SELECTION_CANCEL)
                    {
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL, "Operation is canceld");
                    }
                };

                workerManager.DoJobSync(action);
            }
            catch (CDtThereforeException cdte)
            {
                debugLogger.Error(cdte);
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
            }
            finally
            {
                debugLogger.MethodLeave(methodName, new Dictionary<string, object>() { { "ret", ret } });
            }

            return ret;
        }

        /// <summary>
        /// Therefore™サーバーの指定カテゴリをロードします。
        /// </summary>
        /// <param name="categoryID"></param>
        internal override void LoadCategory(int categoryID)
        {
            // Loads category categoryID and fills this instance's members: name, folder path,
            // description, category flags, check-in comment mode, server name, connected user
            // details, field table and unsupported field numbers. The tenant name is filled last,
            // after the worker job returns.
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object>() { { "categoryID", categoryID } });

            // キャッシュクリア
            Action<TheServer> action = (TheServer thereforeServer) =>
            {
                // The category object cache is cleared first, so the Load and
                // LoadFieldRightsForCtgry calls below start from an emptied category cache.
                thereforeServer.ClearLocalCache(TheObjectType.CategoryObject);

                // カテゴリロード
                TheCategory category = new TheCategory();
                TheCtgryFieldRights ctgryFieldRights = new TheCtgryFieldRights();
                // Only failures of these two loads are converted here. When
                // ConvertToCDtThereforeException gives null, the fallback is CATEGORY_NOT_FOUND
                // carrying the ID, not THEREFORE_API_ERROR as in the other methods.
                try
                {
                    // キャッシュ情報からの取得
                    category.Load(categoryID, thereforeServer);
                    ctgryFieldRights.LoadFieldRightsForCtgry(categoryID, thereforeServer);
                }
                catch (COMException ce)
                {
                    debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                    debugLogger.Error(ce);
                    CDtThereforeException cdte = ConvertToCDtThereforeException(ce);
                    throw cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", categoryID));
                }

                // Permission を取得
                ThePermissionConstants permissionConstants = new ThePermissionConstants();

                // A category that fails the Access permission check stops the load with
                // ACCESS_DENIED before any member of this instance has been changed.
                if (!HasPermission(thereforeServer, 3, categoryID, 0, (ulong)permissionConstants.Access))
                {
                    debugLogger.Error(null, "not right to access a category. categoryID[{0}]", categoryID);
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, string.Format(CultureInfo.InvariantCulture, "not right to access a category. categoryID=[{0}]", categoryID));
                }

                // カテゴリ名表示
                string categoryName = category.Name;

                // 全体フォルダ名表示
                string folderName = string.Empty;
                // A category that belongs to a case definition uses that definition's folder, and
                // folderName starts as the definition's name. Otherwise the category's own
                // FolderNo is used and folderName starts empty.
                int folderID = category.FolderNo;
                if (category.BelongsToCaseDefinition > 0)
                {
                    // ケースフォルダと関連したカテゴリ
                    TheCaseDefinition caseDefinition = new TheCaseDefinition();
                    caseDefinition.Load(category.BelongsToCaseDefinition, thereforeServer);
                    folderID = caseDefinition.FolderNo;
                    folderName = caseDefinition.Name;
                }
                // A folderID of 0 or less skips the folder lookup, leaving folderName as the case
                // definition name or empty.
                if (folderID > 0)
                {
                    TheAccessMask accessMask = new TheAccessMask();
                    accessMask.AddPermission(1UL);
                    TheFolderList folderList = new TheFolderList();
                    TheFolderItemList itemList = new TheFolderItemList();
                    // All folders are fetched in order to locate the one with folderID. If Find
                    // returns null, the folder part is left out of the result.
                    thereforeServer.GetCategories(accessMask, TheGetObjectFlags.GetAllFolders, out itemList, out folderList);
                    TheFolder folder = folderList.Find(folderID);
                    if (folder != null)
                    {
                        string retFolderName = folder.Name;
                        // GetPath's result is prepended with no separator added here, and an empty
                        // path leaves only the folder's own name.
                        string path = folderList.GetPath(folder);
                        if (!string.IsNullOrEmpty(path))
                        {
                            retFolderName = path + folder.Name;
                        }

                        // Example: a folder named Sales with an empty path and a case definition
                        // named Orders gives Sales\Orders. Without a case definition the result is
                        // just Sales.
                        if (string.IsNullOrEmpty(folderName))
                        {
                            folderName = retFolderName;
                        }
                        else
                        {
                            folderName = retFolderName + "\\" + folderName;
                        }
                    }
                }

                // These assignments go to members of this instance. The path declared inside the
                // folder block above is out of scope here.
                name = categoryName;
                path = folderName;

                description = category.Description;
                documentTitleLength = category.DocumentTitleLength;
                newVersionOnIndexDataChange = category.NewVersionOnIndexDataChange;
                belongsToCaseDefinitionNo = category.BelongsToCaseDefinition;

                // The three listed modes map to DtCheckinCommentType values. Any other mode hits
                // default and leaves checkInCommentsMode as it was before this call.
                TheCheckInCommentsMode theCheckInCommentsMode = category.CheckInCommentsMode;
                switch (theCheckInCommentsMode)
                {
                    case TheCheckInCommentsMode.CommentsMandatory:
                        this.checkInCommentsMode = DtCheckinCommentType.Mondatory;
                        break;

                    case TheCheckInCommentsMode.CommentsAllowed:
                        this.checkInCommentsMode = DtCheckinCommentType.Optional;
                        break;

                    case TheCheckInCommentsMode.CommentsDisabled:
                        this.checkInCommentsMode = DtCheckinCommentType.Disabled;
                        break;

                    default:
                        break;
                }

                //ライセンス情報表示
                string productName = string.Empty;
                string licensee = string.Empty;
                // serverName is written straight into the instance member through the out
                // argument. productName and licensee are used only for the log line.
                thereforeServer.GetLicenseInfo(out productName, out licensee, out this.serverName);
                debugLogger.Information(LogIdTable.INF_00000004, "ProductName=[{0}] Licensee=[{1}] ServerName=[{2}]", productName, licensee, this.serverName);

                // The connected user's domain, user name, display name and ID are copied into
                // members of this instance below.
                TheUser theUser = thereforeServer.GetConnectedUser(true);

                // ドメイン名称
                this.domainName = theUser.DomainName;

                // ユーザ名称
                this.logOnUserName = theUser.UserName;

                // ユーザ表示名称
                this.logOnUserDisplayName = theUser.DisplayName;

                // ユーザID
                this.logOnUserID = theUser.UserID;

                debugLogger.Information(LogIdTable.INF_00000004, "currentUserName=[{0}] currentUserDisplayName=[{1}]", this.logOnUserName, this.logOnUserDisplayName);

                // fieldTable is replaced on every load and maps each CanonicalName to the server's
                // field number. notSupportFieldTable is not recreated here, so the numbers below
                // are appended to whatever it already holds.
                fieldTable = new Dictionary<string, int>();

                for (int i = 0; i < category.FieldCount; i++)
                {
                    TheCategoryField categoryField = category.GetFieldByIndex(i);
                    // Fields are visited by index from 0 to FieldCount-1, and a null property
                    // marks a field as unsupported. A second field with the same CanonicalName
                    // makes the Add below throw.
                    CDtItemProperty property = CategoryField2ItemProp(thereforeServer, category, ctgryFieldRights, categoryField);

                    if (property != null)
                    {
                        // カテゴリから検索用の項目情報を作成
                        fieldTable.Add(property.CanonicalName, categoryField.FieldNo);
                    }
                    else
                    {
                        // 未サポートフィールドのナンバーを返却
                        notSupportFieldTable.Add(categoryField.FieldNo);
                    }
                }
                debugLogger.Information(LogIdTable.INF_00000004, "NewVersionOnIndexDataChange=[{0}]", category.NewVersionOnIndexDataChange);
            };

            try
            {
                // Only a COMException is converted in this catch. The CATEGORY_NOT_FOUND and
                // ACCESS_DENIED exceptions thrown inside the action pass through unchanged, and
                // tenantName is set only after the job completes without throwing.
                workerManager.DoJobSync(action);

                this.tenantName = CDtThereforeUtil.GetTenantName();
                debugLogger.Information(LogIdTable.INF_00000004, "TenantName=[{0}]", this.tenantName);
            }
            catch (COMException ce)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                debugLogger.Error(ce);
                CDtThereforeException cdte = ConvertToCDtThereforeException(ce);
                throw cdte ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }


        #region Object dispose and disconnect
        /// <summary>
        /// Closes the TheDocument passed in as object and ignores null. Exceptions inside the try
        /// are logged but not rethrown, which lets callers use it in finally blocks. The cast comes
        /// before the try, so an argument of another type still throws.
        /// </summary>
        protected static void DocumentDispose(object documentObj, bool isDispose = false)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);
            TheDocument theDocument = (TheDocument)documentObj;
            try
            {
                if (theDocument == null)
                {
                    // Returning inside the try still runs the finally, so MethodLeave is logged
                    // for a null document too.
                    return;
                }
                // If isDispose is false, Close is called whatever the FilePath. If isDispose is
                // true, Close is called for an empty FilePath and Dispose for any other. Both
                // extraction methods pass the default, so they always take the Close branch.
                if (string.IsNullOrEmpty(theDocument.FilePath) || !isDispose)
                {
                    theDocument.Close(); // ドキュメントを閉じる。ドキュメントオブジェクトは再利用できる。
                }
                else
                {
                    // 一時ファイルを使用していないときにドキュメントを閉じられないこと対策
                    // ドキュメントオブジェクトは再利用できない。
                    theDocument.Dispose();
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 接続します。
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        protected static void Connect(object serverObj, string userName, string password)
        {
            // Connects serverObj as a CustomApplication client inside an ActiveWindow scope. Only
            // userName is logged, not the password. A COM error becomes the result of
            // ConvertToCDtThereforeException_Must or, if that is null, THEREFORE_API_ERROR.
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName, new Dictionary<string, object>() { { "userName", userName } });

            TheServer server = (TheServer)serverObj;
            try
            {
                using (var aw = new CDtThereforeUtil.ActiveWindow())
                {
                    aw.DoAsync();
                    server.Connect(TheClientType.CustomApplication, userName, password);
                }
            }
            catch (COMException ce)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                logger.Error(ce, "userName=[{0}]", userName);
                CDtThereforeException cdte = CDtThereforeUtil.ConvertToCDtThereforeException_Must(ce);
                if (cdte == null)
                {
                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                }
                throw cdte;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 接続します。
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="showConnectDialog">接続ダイアログ表示</param>
        protected static void Connect(object serverObj, string userName, string password, bool showConnectDialog)
        {
            // Works like the three-argument Connect but passes empty strings for the two extra
            // arguments and forwards showConnectDialog. The code that the existing comment marks
            // as an aborted operation is checked first and reported as USER_CANCEL.
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName, new Dictionary<string, object>() { { "userName", userName }, { "showConnectDialog", showConnectDialog } });

            TheServer server = (TheServer)serverObj;
            try
            {
                using (var aw = new CDtThereforeUtil.ActiveWindow())
                {
                    aw.DoAsync();
                    server.Connect(TheClientType.CustomApplication, userName, password, string.Empty, string.Empty, showConnectDialog);
                }
            }
            catch (COMException ce)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                logger.Error(ce, "userName=[{0}] showConnectDialog=[{1}]", userName, showConnectDialog);
                CDtThereforeException cdte = null;
                if (ce.ErrorCode == -2147467260)    //操作が中止されました。
                {
                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL, ce.Message, ce);
                }
                cdte = cdte ?? CDtThereforeUtil.ConvertToCDtThereforeException_Must(ce);
                if (cdte == null)
                {
                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                }
                throw cdte;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 接続します。
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="showConnectDialog">接続ダイアログ表示</param>
        /// <param name="moveLicense">最後に接続したマシンに対して、ライセンスを獲得できなくても、ユーザを無理やり接続させる</param>
        protected static void Connect(object serverObj, string userName, string password, bool showConnectDialog, bool moveLicense)
        {
            // Unlike the other overloads, this one uses no ActiveWindow scope, logs COM errors at
            // Debug level, and inspects the string that Connect returns.
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName, new Dictionary<string, object>() { { "userName", userName }, { "showConnectDialog", showConnectDialog }, { "moveLicense", moveLicense } });

            TheServer server = (TheServer)serverObj;
            try
            {
                string cantMoveReason = server.Connect(TheClientType.CustomApplication, userName, password, string.Empty, string.Empty, showConnectDialog, moveLicense);

                // With moveLicense false, a non-empty reason is treated as a failed logon: the
                // connection cache is cleared, and OTHER_SESSION is thrown with the reason in
                // ErrorInfo. With moveLicense true, the returned reason is ignored.
                if (!moveLicense && !string.IsNullOrEmpty(cantMoveReason))
                {
                    // 失敗したら、キャッシュから接続するかも。一度ディスコネクトする
                    server.ClearConnectionCache(true);

                    // 既に他のユーザがログオンしているため、ライセンス不足により ログオンは失敗する
                    string message = string.Format(CultureInfo.InvariantCulture, "connected by the other session. [{0}]", cantMoveReason);
                    logger.Debug(message);
                    // This exception is not a COMException, so it bypasses the catch below and
                    // reaches the caller exactly as thrown.
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.OTHER_SESSION, message) { ErrorInfo = cantMoveReason, };
                }
            }
            catch (COMException ce)
            {
                logger.Debug(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                logger.Debug(ce, "userName=[{0}] showConnectDialog=[{1}] moveLicense=[{2}]", userName, showConnectDialog, moveLicense);
                // Listed codes map straight to specific ErrorKinds, and -1073741704 and
                // -1073741642 both become THEREFORE_API_ERROR. Any unlisted code breaks out to
                // ConvertToCDtThereforeException_Must with the usual THEREFORE_API_ERROR fallback.
                switch (ce.ErrorCode)
                {
                    case -2147467260:
                        // Operation Aborted
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL, ce.Message, ce);

                    case -1073741803:  //サーバーは古いです。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_OLD_CLIENT, ce.Message, ce);

                    case -1073741802:  //クライアントのバージョンが古すぎます。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_OLD_SERVER, ce.Message, ce);

                    case -1073741800:  //サーバーサービスへのアクセスが拒否されました。サーバープロパティを正しく設定しているか，お使いのThereforeライセンスが有効か確認してください。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_SERVER_SERVICE_ACCESS_DENIED, ce.Message, ce);

                    case -1073741797:  //ログオンユーザ名、パスワードが正しくありません。ログオンユーザ名、またはパスワードが変更されたため、ログオンできません。
                    case -1073741611:  // 指定されたログオン情報は無効です。ユーザがActive directoryに登録されているか、登録される前にパスワードが変更されています。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_LOGON_USER, ce.Message, ce);

                    case -1073741793:  //ユーザ「ユーザ名」は再度ログオンする前にパスワードを変更する必要があります。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.USER_MUST_CHANGE_PASSWORD, ce.Message, ce);

                    case -1073741788:  // アカウントはロックされています。管理者に連絡してください。
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.ACCOUNT_LOCKED, ce.Message, ce);

                    case -1073741787:  // 既に他のユーザがThereforeにログオンしているため、ライセンス不足によりThereforeログオンは失敗する
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.OTHER_SESSION, ce.Message, ce);

                    case -1073741704:  // このクライアントバージョンは 使用が禁止されています。
                    case -1073741642:
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);

                    case -1073741644:
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_CONNECT_LIMIT_EXCEEDED, ce.Message, ce);

                    case -1073741643:
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_CONNECT_LICENSE_ERROR, ce.Message, ce);

                    default:
                        break;
                }

                CDtThereforeException cdte = CDtThereforeUtil.ConvertToCDtThereforeException_Must(ce);
                if (cdte == null)
                {
                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                }
                throw cdte;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 切断します。
        /// </summary>
        protected static void Disconnect(object serverObj, bool suppressExceptionFlag)
        {
            // Forwards suppressExceptionFlag to TheServer.Disconnect. A COMException that still
            // escapes is converted the same way as in the first Connect overload.
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName, new Dictionary<string, object>() { { "suppressExceptionFlag", suppressExceptionFlag } });

            TheServer server = (TheServer)serverObj;
            try
            {
                server.Disconnect(suppressExceptionFlag);
            }
            catch (COMException ce)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ce.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ce.ErrorCode, ce.Message);
                logger.Error(ce, "suppressExceptionFlag=[{0}]", suppressExceptionFlag);
                CDtThereforeException cdte = CDtThereforeUtil.ConvertToCDtThereforeException_Must(ce);
                if (cdte == null)
                {
                    cdte = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ce.Message, ce);
                }
                throw cdte;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
