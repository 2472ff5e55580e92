/*
 * Wraps calls to a cabinet's IDtProtocolHandler, such as direct-reference paths,
 * extension-function checks, folder creation, download, upload and DB-exclude checks, and adds
 * logging, name and length restriction checks and exception translation around them. An upload
 * passes through three steps: the ten-argument Upload runs AnnotationExtract, which may rewrite
 * the property list and clear the extraction flag. It then calls the eight-argument Upload, which
 * does lock, name and property checks before handing a freshly built item to the handler. A
 * CDtItemLockedException cancels any WebBrowser preview, reloads the retry settings kept in
 * CDtLockFileCommon and re-runs the upload through Retry. Cache removal cancels previews through a
 * shared, lazily built static action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 共通処理のヘルパークラス
    /// </summary>
    internal static class CDtProtocolHandlerCommonHelper
    {
        /// <summary>プレビューのキャンセル処理</summary>
        private static Action<IDtViewItemInfo, CDtLogicViewModel> s_cancelPreviewAction;

        #region Download/Upload 共通処理

        /// <summary>
        /// 直接参照時のファイルパスを作る
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_item">DtItem</param>
        /// <returns>文書パス</returns>
        internal static string GetDirectReferencePath(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // ValidateArgument is called only when the argument is null, and whatever it returns
            // replaces the argument; every method below that null-checks its arguments follows
            // this same pattern.
            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // Stays empty when the cabinet or its protocol handler is missing, so callers get an
            // empty path rather than a null one in that case.
            string finalPath = String.Empty;

            if (i_cabinet != null && i_cabinet.ProtocolHandler != null)
            {
                CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetDirectReferencePath {0} at {1}", i_item.Location, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(GetDirectReferencePath)));
                // The path comes entirely from the cabinet's protocol handler; this helper only
                // adds the null guard and the log line.
                finalPath = i_cabinet.ProtocolHandler.GetDirectReferencePath(i_item);
            }

            return finalPath;
        }

        /// <summary>
        /// IDtProtocolHandler.DownloadのforceパラメータをStreamによるファイルロックリトライのために
        /// FolderならばTrueに強制して返す。それ以外はそのまま返す
        /// </summary>
        /// <param name="i_destItem">Uploadの場合、アップロード先のDtItem、Downloadであれば、Downloadされるファイルのダウンロード先のFileName</param>
        /// <param name="i_force">forceパラメータ</param>
        /// <returns>指定されたパラメータ</returns>
        internal static bool GetForceParameterForFileLockRetry(CDtItem i_destItem, bool i_force)
        {
            // Although the parameter text mentions a download file name, the argument must be a
            // CDtItem, and only its FileType is read.
            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            bool finalForce = i_force;
            // Only a folder with force off is changed. For example, FOLDER with false returns true
            // and logs "False -> True"; FOLDER with true, or any file with either value, is
            // returned unchanged and nothing is logged.
            if (DtItemType.FOLDER.Equals(i_destItem.FileType) && !i_force)
            {
                finalForce = true;
                CDtDefines.Logger.LogComment(15u, "Changed the force parameter {0} -> {1} at {2}", i_force, finalForce, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(GetForceParameterForFileLockRetry)));
            }

            return finalForce;
        }

        #endregion

        #region コピー/移動処理
        
        /// <summary>
        /// 拡張機能が使えるかを判断する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_destCabinet">移動先のキャビネット</param>
        /// <returns>拡張機能が使えればTrue</returns>
        internal static bool CanUseExtensionFunction(CDtAbstractRootItemInfo i_cabinet, CDtAbstractRootItemInfo i_destCabinet)
        {
            // Both cabinets go through the null guard because both of their Address values and
            // ProtocolHandler objects are used below.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            if (i_destCabinet == null)
            {
                i_destCabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_destCabinet, "i_destCabinet");
            }

            bool bResult = false;

            try
            {
                CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:CanUseExtensionFunction {0} -> {1} at {2}",              
                                                                      i_cabinet.Address, 
                                                                      i_destCabinet.Address, 
                                                                      "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(CanUseExtensionFunction)));

                // The source cabinet's handler decides, given the destination cabinet's handler;
                // the second argument is always null here.
                bResult = i_cabinet.ProtocolHandler.CanUseExtensionFunction(i_destCabinet.ProtocolHandler, null);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException cfx)
            {
                // A length-limit error from the Common.Utility layer is rethrown as the
                // Browser.Common type of the same name. It gets this namespace's module id and
                // error code "012", and all four length limits are copied over so the caller can
                // report them.
                throw new Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException(cfx.Message, CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().DeclaringType.Namespace), CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("012", 3))
                {
                    FolderNameMaxLength = cfx.FolderNameMaxLength,
                    FileNameMaxLength = cfx.FileNameMaxLength,
                    DocumentTitleMaxLength = cfx.DocumentTitleMaxLength,
                    VersionCommentMaxLength = cfx.VersionCommentMaxLength,
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException afx)
            {
                // Address-length errors are translated the same way, with error code "022" and the
                // address limit carried over. Any other exception from the handler passes through
                // untouched.
                throw new Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException(afx.Message, CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().DeclaringType.Namespace), CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", 3))
                {
                    AddressMaxLength = afx.AddressMaxLength,
                };
            }

            // Reached only when the handler returned normally; bResult then holds the handler's
            // answer.
            return bResult;
        }

        /// <summary>
        /// 移動先のDtItemのロケーション長が長い場合、移動対象リストから削除する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="io_itemList">移動対象リスト</param>
        /// <returns>削除したアイテムのリスト</returns>
        internal static IList<CDtItem> RemoveExceededLocationLengthItem(CDtCabinet i_cabinet, IList<CDtItem> io_itemList)
        {
            // Always returns a new list, even when nothing is removed, so callers never get null
            // back.
            IList<CDtItem> removedItemList = new Collection<CDtItem>();

            // Without a cabinet, restriction data or list there is nothing to check, so the input
            // list is left as it is and the empty list is returned.
            if (i_cabinet == null || i_cabinet.RestrictData == null || io_itemList == null)
            {
                return removedItemList;
            }

            // Matches are gathered first and removed in a second loop, because removing from
            // io_itemList inside this foreach would invalidate the enumerator and throw
            // InvalidOperationException.
            foreach (CDtItem tempItem in io_itemList)
            {
                if (CDtRestrictDataHelper.IsExceededLocationLength(i_cabinet.RestrictData, tempItem))
                {
                    removedItemList.Add(tempItem);
                }
            }

            // IList.Remove drops the first equal entry each time, so an item listed twice is
            // collected twice and both copies are removed.
            foreach (CDtItem tempItem in removedItemList)
            {
                io_itemList.Remove(tempItem);
            }

            return removedItemList;
        }
        #endregion

        #region 各処理の共通処理

        /// <summary>
        /// キャビネットプラグインプロパティから数値を取得する
        /// </summary>
        /// <param name="i_defaultMaxCount">デフォルトの値</param>
        /// <param name="i_key">取得したいプロパティのキー</param>
        /// <param name="i_defaultValue">デフォルトの文字列</param>
        /// <returns>キャビネットプラグインプロパティから取得した数値</returns>
        internal static int GetNumberProperty(int i_defaultMaxCount, string i_key, string i_defaultValue)
        {
            // The default is both the starting value and the fallback. For example, a property
            // value of "5" yields 5, "0" or "-3" falls back to the default through the < 1 check,
            // and "abc" throws FormatException, which is logged while the default is kept.
            int finalCount = i_defaultMaxCount;
            try
            {
                // Parsing with InvariantCulture keeps the result independent of the user's
                // regional settings; the property store supplies i_defaultValue when the key has
                // no entry.
                finalCount = int.Parse(CDtCabinetPlugInProperties.Instance.GetProperty(i_key, i_defaultValue), CultureInfo.InvariantCulture);
                if (finalCount < 1)
                {
                    finalCount = i_defaultMaxCount;
                }
            }
            catch (ArgumentException exception)
            {
                // Argument, format and overflow errors are only logged, never rethrown, so this
                // method never fails because of a bad property; any other exception type still
                // propagates.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (FormatException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }

            // The result is either a positive parsed number or i_defaultMaxCount. The default
            // itself is not checked, so a default below 1 is returned as given.
            return finalCount;
        }
        #endregion

        #region DocumentFolderPlugin

        /// <summary>
        /// フォルダを作成する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_newItem">作成するフォルダ</param>
        internal static void CreateFolder(CDtCabinet i_cabinet, CDtItem i_newItem)
        {
            // The cabinet has to be present because both its RestrictData and its ProtocolHandler
            // are used below.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_newItem == null)
            {
                i_newItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_newItem, "i_newItem");
            }

            // The name restriction check runs before the log line and the handler call, so a
            // rejected name never reaches the handler.
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_newItem);

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:CreateFolder {0} at {1}", i_newItem.Location, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(CreateFolder)));
            // Exceptions from the handler are neither caught nor translated here.
            i_cabinet.ProtocolHandler.CreateFolder(i_newItem);
        }
        #endregion

        #region DooumentFilePlugin

        /// <summary>
        /// ファイルをダウンロードする
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_sourceItem">ファイルオブジェクト</param>
        /// <param name="i_destPath">ローカルファイルパス</param>
        /// <param name="i_force">ダウンロードのオプション</param>
        internal static void Download(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // Only the cabinet and the source item are null-guarded; i_destPath is handed to the
            // handler and to File.GetLastWriteTime as it is.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            try
            {
                CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:Download {0} -> {1} at {2}", i_sourceItem.Location, i_destPath, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(Download)));
                // i_force is passed straight through; callers that want the folder rule call
                // GetForceParameterForFileLockRetry first.
                i_cabinet.ProtocolHandler.Download(i_sourceItem, i_destPath, i_force);
            }
            catch (CDtInvalidDownloadWordException idwewx)
            {
                // An invalid-download-word error is logged and handed to CheckItemName with the
                // source location instead of being rethrown. If that check returns normally, the
                // method goes on to the cache log step as though the download had finished.
                CDtDefines.Logger.LogErrorException(idwewx);
                CDtBrowserCheckUtility.CheckItemName(i_sourceItem.Location);
            }
            catch (Exception ex)
            {
                // Every other failure is logged here and then rethrown with its original stack
                // trace, because a bare throw is used.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }

            // This block only logs the local file's last write time, and it swallows every
            // exception so that a failure in this diagnostic line can never turn a finished
            // download into an error.
            try
            {
                CDtDefines.Logger.LogComment(15u, "CacheFile:{0} lastWriteTime={1} at {2}", i_destPath, File.GetLastWriteTime(i_destPath).ToString(), "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(Download)));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ファイルをアップロードする
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_sourcePath">アップロードするローカルの\付きフルパス</param>
        /// <param name="i_destItem">>アップロード先のDtItem</param>
        /// <param name="i_force">ファイルの更新ルールを適応するかどうか</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルのキャッシュを更新するかどうか</param>
        /// <param name="i_properties">プロパティのリスト</param>
        /// <param name="i_extractAnnotation">アノテーション抽出可能かどうか</param>
        /// <param name="i_logicViewModel">プレビューのキャンセル処理を行うためのDtLogicViewModel</param>
        /// <param name="i_isLockMySelf">ファイルがロックされているか</param>
        /// <param name="i_annotationText">アノテーション抽出を行う際のアノテーション情報</param>        
        internal static void Upload(CDtCabinet i_cabinet, string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, CDtLogicViewModel i_logicViewModel, bool i_isLockMySelf, string i_annotationText)
        {
            // Extraction runs once, before the first attempt. It may replace i_properties and
            // clear i_extractAnnotation, and the first attempt and every retry reuse those updated
            // locals, so extraction is never repeated.
            AnnotationExtract(i_cabinet, i_sourcePath, ref i_properties, ref i_extractAnnotation, i_annotationText);

            try
            {
                // The eight-argument overload does the checks and the handler call; only a
                // CDtItemLockedException from it gets special handling here.
                Upload(i_cabinet, i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation, i_isLockMySelf);
            }
            catch (CDtItemLockedException)
            {
                // WebBrowserのプレビューをUploadのリトライ前にキャンセルする
                CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);

                // 設定ファイルを読み込む
                CDtLockFileCommon.readRetrySettingXml();

                // With a retry count of 0 the lock error goes to the caller after the preview has
                // been cancelled. Otherwise Retry runs the same upload again, using the count and
                // wait time that readRetrySettingXml has just loaded.
                if (CDtLockFileCommon.RetryCount == 0)
                {
                    // リトライを行わない場合はそのまま例外をスルーする
                    throw;
                }

                // ファイルをアップロードする
                Retry(() => { Upload(i_cabinet, i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation, i_isLockMySelf); } );
            }
        }

        /// <summary>
        /// ファイルをアップロードする
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_sourcePath">アップロードするローカルの\付きフルパス</param>
        /// <param name="i_destItem">>アップロード先のDtItem</param>
        /// <param name="i_force">ファイルの更新ルールを適応するかどうか</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルのキャッシュを更新するかどうか</param>
        /// <param name="i_properties">プロパティのリスト</param>
        /// <param name="i_extractAnnotation">アノテーション抽出可能かどうか</param>
        /// <param name="i_isLockMySelf">ファイルがロックされているか</param>
        internal static void Upload(CDtCabinet i_cabinet, string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, bool i_isLockMySelf)
        {
            // Both the cabinet and the destination item are needed for the restriction checks and
            // the handler call that follow.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // The destination name is checked against the cabinet's restrictions under the File
            // protocol type before any lock check or upload work starts.
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem, CDtBrowserProtocolType.File);

            // The lock check runs only when force is set and the file is not locked by the caller
            // itself. checkLocked then throws CDtPdfLockedException when the direct-reference file
            // is in use.
            if (i_force && !i_isLockMySelf)
            {
                // ロックチェックを行う
                checkLocked(i_cabinet, i_destItem);
            }

            if (i_properties != null)
            {
                string tempName = null;
                string tempExtension = null;
                // The name and extension produced here are discarded. The call is made for its
                // side effect, which is a length check of the renamed location, and the
                // extended-property check runs right after it.
                SetFolderFileName(i_cabinet, i_destItem, i_properties, ref tempName, ref tempExtension);
                CDtRestrictDataHelper.ExtendPropertyCheck(i_cabinet.RestrictData, i_properties, CDtBrowserProtocolType.File);                     // 拡張プロパティチェックを行う
            }

            // アップロード文書のDtItemを作成する
            CDtItem item = CDtCommonDataUtility.CreateItem(i_destItem.Location, i_destItem.FileType);

            // The uploaded item carries only the location, the type and, when neither direct
            // reference nor check-in management is enabled, the destination's Modified time.
            // Nothing else from i_destItem reaches the handler.
            if (!i_cabinet.FileDirectReference && !i_cabinet.CheckinManagement)
            {
                // 直接参照でもチェックイン管理でもない場合はアップロード時の更新日時をItemへ設定する
                item.Modified = i_destItem.Modified;
            }

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:Upload {0} -> {1} at {2}, Modified : {3}", i_sourcePath, i_destItem.Location, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(Upload)), item.Modified);

            // The handler overload that takes the extraction flag is used only while the flag is
            // still true. When AnnotationExtract has already extracted locally it clears the flag,
            // so the plain overload is used.
            if (i_extractAnnotation)
            {
                CDtDefines.Logger.LogPerformanceStart("Upload(ExtractAnnotation)");
                i_cabinet.ProtocolHandler.Upload(i_sourcePath, item, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation);
                CDtDefines.Logger.LogPerformanceEnd("Upload(ExtractAnnotation)");
            }
            else
            {
                CDtDefines.Logger.LogPerformanceStart("Upload");
                i_cabinet.ProtocolHandler.Upload(i_sourcePath, item, i_force, i_bUpdateThumbnailCache, i_properties);
                CDtDefines.Logger.LogPerformanceEnd("Upload");
            }
        }

        /// <summary>
        /// 名前の文字列チェック
        /// </summary>
        ///<param name="i_cabinet">キャビネット</param>
        ///<param name="i_destItem">既存フォルダファイル</param>
        ///<param name="i_properties">拡張プロパティ</param>
        ///<param name="o_name">名前</param>
        ///<param name="o_extension">拡張子</param>
        internal static void SetFolderFileName(CDtCabinet i_cabinet, CDtItem i_destItem, IList<CDtItemProperty> i_properties, ref string o_name, ref string o_extension)
        {
            // プロパティの取得
            foreach (CDtItemProperty property in i_properties)
            {
                // Property names are compared exactly (ordinal, case-sensitive). If a name appears
                // more than once, the last one in the list wins for both the name and the
                // extension.
                if ("Selnevel.elroVo.Name".Equals(property.Item))
                {
                    // 名前が指定されている場合は格納しておく
                    o_name = property.Value as string;
                }
                else if ("Selnevel.elroVo.FileExtension".Equals(property.Item))
                {
                    // 拡張子が指定されている場合
                    if (!string.IsNullOrEmpty(property.Value as string))
                    {
                        // "."付きで格納
                        o_extension = @"." + property.Value;
                    }
                    else
                    {
                        // 空文字をセットしておく
                        o_extension = property.Value as string;
                    }
                }
            }

            // 名前の指定がある場合
            if (o_name != null)
            {
                // 拡張子についてのハンドリング
                if (null == o_extension)
                {
                    // 拡張子の指定がない場合

                    CDtFileItem fileItem = i_destItem as CDtFileItem;
                    // Only a FILE-type item can reach CreateFileItem here. For a folder, fileItem
                    // may stay null, but the FILE test on the next condition fails first, so
                    // FileExtension is never read on null.
                    if (fileItem == null && DtItemType.FILE.Equals(i_destItem.FileType))
                    {
                        // A plain item of file type has no extension property; its location gives it.
                        fileItem = CDtCommonDataUtility.CreateFileItem(i_destItem.Location);
                        // The leading dot is removed so that this value looks like
                        // CDtFileItem.FileExtension, which is stored without a dot. The dot is
                        // added back two lines below.
                        fileItem.FileExtension = Path.GetExtension(i_destItem.Location).TrimStart('.');
                    }
                    // An extension property with an empty string value makes o_extension empty
                    // rather than null, which skips this whole block and leaves the new name
                    // without an extension. A non-string value ends up as null, and then the
                    // item's own extension is used.
                    if (DtItemType.FILE.Equals(i_destItem.FileType) && !string.IsNullOrEmpty(fileItem.FileExtension))
                    {
                        // ファイルの拡張子が空でない場合
                        o_extension = "." + fileItem.FileExtension;
                    }
                    else
                    {
                        // 空をセット
                        o_extension = string.Empty;
                    }
                }

                // アップロードするためのファイル名を作成
                o_name = o_name + o_extension;

                // 変更後の名称の長さチェック
                if (!string.IsNullOrEmpty(o_name))
                {
                    // 拡張子付きの名前の最大文字数チェック
                    int intIndex = i_destItem.Location.LastIndexOf(i_destItem.FileLeafName, StringComparison.OrdinalIgnoreCase);
                    // Everything up to the last case-insensitive match of the leaf name is kept
                    // and the new name is appended. For example, with a location "/a/b/old.txt", a
                    // leaf "old.txt", a name "report" and an extension "pdf", the checked location
                    // is "/a/b/report.pdf".
                    string strChgLocation = i_destItem.Location.Remove(intIndex) + o_name;

                    // A temporary item with the renamed location is checked, so a new name that is
                    // too long is rejected before the upload. i_destItem itself is never changed.
                    CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, CDtCommonDataUtility.CreateItem(strChgLocation, i_destItem.FileType), CDtBrowserProtocolType.File);
                }
            }
        }
        #endregion

        #region アノテーション抽出

        /// <summary>
        /// アノテーション抽出を行う
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_sourcePath">アップロードするローカルパス</param>
        /// <param name="io_properties">アノテーション更新用プロパティ（アノテーション背景色・アノテーション文字色プロパティ取得用に引数で受け取る）</param>
        /// <param name="io_extractAnnotation">アノテーション抽出可能かどうか</param>
        /// <param name="i_annotationText">アノテーション抽出を行わない場合に使用するアノテーション情報</param>
        public static void AnnotationExtract(CDtCabinet i_cabinet, string i_sourcePath, ref IList<CDtItemProperty> io_properties, ref bool io_extractAnnotation, string i_annotationText)
        {
            // Stays null unless the Therefore-library backup below runs; the finally block checks
            // it before restoring anything.
            IList<CDtItemProperty> beforeItemProperty = null;

            try
            {
                CDtDefines.Logger.LogComment(15u, "{0} Begin. i_extractAnnotation=[{1}]",
                    CIwLogger.GetMethodName(nameof(AnnotationExtract)), io_extractAnnotation);

                // The converted path is used both for the extension test and for the rendering
                // helper.
                string replaceSourcePath = CDtCommonFunctions.ReplaceEnFromSlash(i_sourcePath);

                // Returning here still runs the finally block, but with no backup taken it changes
                // nothing, so both the properties and the extraction flag come back untouched.
                if (!IsNeedAnnotationExtract(i_cabinet, replaceSourcePath))
                {
                    return;
                }
                
                // The backup is made only for Therefore libraries that have a non-empty property
                // list, and it covers only the properties named by the extraction settings for
                // this cabinet's address.
                if (i_cabinet != null && i_cabinet.IsThereforeLibrary && io_properties != null && io_properties.Count > 0)
                {
                    // 背景色・文字色のプロパティ取得用に更新用プロパティを引数で引いているが、
                    // 背景色・文字色の更新用プロパティをその時点で抽出したもので上書きしてしまうため、それを防ぎたい。
                    // 更新プロパティのバックアップを作成。最後にそちらのプロパティの背景色・文字色情報を設定する。
                    beforeItemProperty = new List<CDtItemProperty>();
                    
                    // The extraction manager instance is cleared so that the settings are loaded
                    // again for this call rather than reused from an earlier one.
                    CDtExtractManager.ClearInstance();

                    foreach (CDtExtractSettingsData settingData in CDtExtractManager.Instance.GetSameLibraryPathExtractData(i_cabinet.Address))
                    {
                        // SingleOrDefault throws if two properties share the same id. That
                        // exception reaches the outer catch, which then applies the empty-value
                        // extraction settings.
                        CDtItemProperty tempItemProperty = io_properties.SingleOrDefault(x => x.Item.Equals(settingData.PropertyId));
                        if (tempItemProperty != null)
                        {
                            // 更新用プロパティのバックアップ作成
                            CDtItemProperty tmpBack = tempItemProperty.CloneExceptValue();
                            tmpBack.Value = tempItemProperty.Value;
                            tmpBack.ExtensionInfo = tempItemProperty.ExtensionInfo;
                            beforeItemProperty.Add(tmpBack);
                        }
                    }
                }

                // With the flag set, the file is read locally under the rendering helper's shared
                // static lock, so only one extraction in the process uses the helper at a time.
                if (io_extractAnnotation)
                {
                    // アノテーション抽出を行う
                    lock (CDtAddRenderingHelper.s_lockObj)
                    {
                        CDtDefines.Logger.LogComment(15u, "Lock Begin. Method=[{0}]target=[{1}]",
                            CIwLogger.GetMethodName(nameof(AnnotationExtract)), replaceSourcePath);

                        CDtAddRenderingHelper addRenderingObj = null;

                        try
                        {
                            addRenderingObj = new CDtAddRenderingHelper(replaceSourcePath);
                            StringCollection annotations = addRenderingObj.GetAnnotationText();
                            bool hasAnnotation = addRenderingObj.GetHasAnnotation();
                            long totalNum = (long)addRenderingObj.GetTotalPages();
                            // The page count is cast to long before it is stored. The property
                            // list is rebuilt, and a null cabinet is allowed here through the
                            // null-conditional access and the false fallback.
                            io_properties = setAnnotationProperties(i_cabinet?.ExtensionProperties, annotations, hasAnnotation, totalNum, io_properties, i_cabinet != null ? i_cabinet.IsThereforeLibrary : false);

                            // When annotation text was found, it drives the extraction-setting
                            // properties. When none was found, those properties get the
                            // empty-value treatment instead.
                            if (annotations != null && annotations.Count > 0)
                            {
                                io_properties = CDtExtractSettingCommon.updatePropertyExtractSettings(i_cabinet, annotations, io_properties);
                            }
                            else
                            {
                                io_properties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, io_properties);
                            }

                            CDtDefines.Logger.LogComment(15u, "updatePropertyExtractSettings has been completed, set the i_extractAnnotation to false");
                            // Cleared only after a successful extraction, so the following Upload
                            // does not ask the protocol handler to extract again. If an exception
                            // happens earlier, the flag stays as the caller passed it.
                            io_extractAnnotation = false;
                        }
                        finally
                        {
                            // The helper is disposed inside the lock in every case, including
                            // failure, so the next thread that takes the lock finds it released.
                            if (null != addRenderingObj)
                            {
                                addRenderingObj.Dispose();
                                addRenderingObj = null;
                            }
                            CDtDefines.Logger.LogComment(15u, "Lock End. Method=[{0}]target=[{1}]",
                                CIwLogger.GetMethodName(nameof(AnnotationExtract)), replaceSourcePath);
                        }
                    }
                }
                else if (io_properties != null)
                {
                    // アノテーションとして抽出を行ったが、抽出されなかったものについて
                    // ExtractSetting.xmlの存在をチェックする
                    bool isAnnotationProp = false;
                    // Without local extraction, the first property named Selnevel.elroVo.Annotation
                    // (matched ignoring case) supplies the text. An empty or non-string value
                    // counts as no text. i_annotationText is used only when no such property
                    // exists.
                    foreach (CDtItemProperty prop in io_properties)
                    {
                        // The match here ignores case, unlike the exact matching in
                        // setAnnotationProperties and SetFolderFileName.
                        if (prop.Item.Equals("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                        {
                            string temp = prop.Value as string;
                            if (string.IsNullOrEmpty(temp))
                            {
                                io_properties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, io_properties);
                            }
                            else
                            {
                                StringCollection tmp = new StringCollection() { temp };
                                io_properties = CDtExtractSettingCommon.updatePropertyExtractSettings(i_cabinet, tmp, io_properties);
                            }
                            isAnnotationProp = true;
                            break;
                        }
                    }

                    // i_annotationText is used only when the list has no annotation property at
                    // all. An empty text leads to the empty-value settings rather than to an
                    // update with an empty string.
                    if (!isAnnotationProp)
                    {
                        if (string.IsNullOrEmpty(i_annotationText))
                        {
                            io_properties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, io_properties);
                        }
                        else
                        {
                            StringCollection tmp = new StringCollection() { i_annotationText };
                            io_properties = CDtExtractSettingCommon.updatePropertyExtractSettings(i_cabinet, tmp, io_properties);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is logged and not rethrown. The
                // extraction-setting properties fall back to empty values, so the upload can still
                // go ahead.
                CDtDefines.Logger.LogErrorException(ex);
                io_properties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, io_properties);
            }
            finally
            {
                // アノテーション背景色・アノテーション文字色の更新プロパティ（抽出する前の値）とマッチする更新プロパティを、
                // 自身の更新プロパティに一時退避していた背景色・文字色情報に書き換える。
                try
                {
                    // Restoring runs only when a backup was actually taken and the list still has
                    // entries.
                    if (i_cabinet != null && i_cabinet.IsThereforeLibrary && io_properties != null && io_properties.Count > 0
                        && beforeItemProperty != null && beforeItemProperty.Count > 0)
                    {
                        foreach (CDtItemProperty tmp in beforeItemProperty)
                        {
                            CDtItemProperty tempItemProperty = io_properties.SingleOrDefault(x => x.Item.Equals(tmp.Item));
                            if (tempItemProperty != null)
                            {
                                // A backed-up value and its extension info are put back only where
                                // the current property has no value per HasItemPropertyValue. A
                                // value that extraction did fill in is kept.
                                if (!CDtCopyMoveCheckCommon.HasItemPropertyValue(tempItemProperty.Value))
                                {
                                    tempItemProperty.Value = tmp.Value;
                                    tempItemProperty.ExtensionInfo = tmp.ExtensionInfo;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return;
        }

        /// <summary>
        /// アノテーション抽出を行う必要があるか判定
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
		/// <param name="i_sourceLocalPath">ファイルのローカルパス</param>
        /// <returns>アノテーション抽出を行う必要があるか</returns>
        public static bool IsNeedAnnotationExtract(CDtCabinet i_cabinet, string i_sourceLocalPath)
        {
            // Only .iwb and .pdf paths qualify, compared case-insensitively, and the cabinet must
            // also allow annotation updates. For example, "X.PDF" qualifies if the library allows
            // it, while "x.docx" never does.
            return (i_sourceLocalPath.EndsWith(".iwb", StringComparison.OrdinalIgnoreCase) 
                || i_sourceLocalPath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)) 
                && CDtCabinetCheckCommon.CanUpdateAnnotationLibrary(i_cabinet);
        }

        /// <summary>
        /// アノテーションと各値のプロパティ設定
        /// </summary>
        /// <param name="i_extensionProperties">アノテーション・ハスアノテーション・トータルページの拡張プロパティ情報が入り込んだ設定済プロパティ</param>
        /// <param name="i_annotationTextList">アノテーション情報</param>
        /// <param name="i_hasAnnotation">ハスアノテーション情報</param>
        /// <param name="i_totalPageNum">トータルページ数情報</param>
        /// <param name="i_baseUpdateProperties">更新用プロパティ情報</param>
        /// <param name="i_isTherefore">拡張情報もコピーするかどうか</param>
        /// <returns>アノテーション関連プロパティを設定したプロパティ</returns>
        private static IList<CDtItemProperty> setAnnotationProperties(IList<CDtItemProperty> i_extensionProperties, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, IList<CDtItemProperty> i_baseUpdateProperties, bool i_isTherefore)
        {
            // Returns a new list whenever extension properties are supplied, so the caller's
            // original property objects are cloned, not changed.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtProtocolHandlerHelper."
                                               + CIwLogger.GetMethodName(nameof(setAnnotationProperties)),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_extensionProperties != null ? i_extensionProperties.Count : -1,
                    i_annotationTextList != null ? i_annotationTextList.Count : -1,
                    i_hasAnnotation,
                    i_totalPageNum,
                    i_baseUpdateProperties != null ? i_baseUpdateProperties.Count : -1,
                    i_isTherefore);

                // 更新対象以外のプロパティの更新用プロパティへの追加

                IList<CDtItemProperty> resultProperties = new List<CDtItemProperty>();

                // Every base property except HasAnnotation, Annotation and TotalPages (matched
                // ignoring case) is carried over as a clone with its value. Extension info is
                // copied only for Therefore libraries.
                if (i_baseUpdateProperties != null)
                {
                    foreach (CDtItemProperty tempItemProp in i_baseUpdateProperties)
                    {
                        // アノテーション以外のプロパティを更新用プロパティ一覧に追加する
                        if (!tempItemProp.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase) &&
                            !tempItemProp.Item.Equals("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase) &&
                            !tempItemProp.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                        {
                            CDtItemProperty temp = tempItemProp.CloneExceptValue();
                            temp.Value = tempItemProp.Value;
                            if (i_isTherefore)
                            {
                                temp.ExtensionInfo = tempItemProp.ExtensionInfo;
                            }
                            resultProperties.Add(temp);
                        }
                    }
                }

                // アノテーション更新用拡張プロパティを更新対象プロパティ一覧に設定する
                if (i_extensionProperties != null)
                {
                    // The three annotation properties are built from the cabinet's own
                    // definitions, not from the caller's list, so a caller-supplied annotation
                    // value is always replaced.
                    CDtItemProperty annotationProp = null;
                    CDtItemProperty hasAnnotationProp = null;
                    CDtItemProperty totalPageProp = null;

                    foreach (CDtItemProperty extensionProp in i_extensionProperties)
                    {
                        // Definition names are compared exactly here, while the exclusion filter
                        // above ignores case.
                        if ("Selnevel.elroVo.Annotation".Equals(extensionProp.Item))
                        {
                            // アノテーション
                            annotationProp = extensionProp.CloneExceptValue();
                            annotationProp.Value = CDtCabinetPropertyCommon.ConvertAnnotationStrings(i_annotationTextList); ;
                            resultProperties.Add(annotationProp);
                        }
                        else if ("Selnevel.elroVo.HasAnnotation".Equals(extensionProp.Item))
                        {
                            // ハスアノテーション
                            hasAnnotationProp = extensionProp.CloneExceptValue();
                            hasAnnotationProp.Value = i_hasAnnotation;
                            resultProperties.Add(hasAnnotationProp);
                        }
                        else if ("Selnevel.elroVo.TotalPages".Equals(extensionProp.Item))
                        {
                            // トータルページ
                            totalPageProp = extensionProp.CloneExceptValue();
                            totalPageProp.Value = i_totalPageNum;
                            resultProperties.Add(totalPageProp);
                        }

                        // The scan stops as soon as all three annotation properties are built. A
                        // definition that is missing is simply left out of the result.
                        if (annotationProp != null && hasAnnotationProp != null && totalPageProp != null)
                        {
                            break;
                        }
                    }

                    // For example, with a base list [Title, Annotation] and 3 pages, the result is
                    // [Title, Annotation = converted text, HasAnnotation = flag, TotalPages = 3].
                    // Any definition missing from the cabinet is absent from the result.
                    return resultProperties;
                }
                else
                {
                    // Without extension definitions the caller's list is returned unchanged, old
                    // annotation properties included, and the filtered copy is dropped.
                    return i_baseUpdateProperties;
                }
            }
            finally
            {
                // The end marker is logged in finally, so it is written whether the method returns
                // or throws.
                CDtDefines.Logger.LogFunctionEnd("CDtProtocolHandlerHelper." 
			                               + CIwLogger.GetMethodName(nameof(setAnnotationProperties)), null, null);
            }
        }
        #endregion

        #region アイテムプロパティ管理情報プラグイン

        /// <summary>
        /// DBの検索除外フォルダチェック
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_location">除外フォルダチェック対象のロケーション</param>
        /// <param name="isFile">ファイルかどうか</param>
        /// <returns>True：除外フォルダ False：除外フォルダではない</returns>
        internal static bool IsDBExcludeFolder(CDtAbstractRootItemInfo i_cabinet,string i_location,bool isFile)
        {
            // Both the cabinet and a non-empty location are required, because the location is
            // converted to a path below. An empty string goes through the same guard as null.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (String.IsNullOrEmpty(i_location))
            {
                i_location = CDtBrowserUtility.ValidateArgument<string>(i_location, "i_location");
            }

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:IsDBExcludeFolder {0}, {1} at {2}", i_location,isFile, "CDtProtocolHandlerCommonHelper." + CIwLogger.GetMethodName(nameof(IsDBExcludeFolder)));

            // ファイルの場合には親フォルダのロケーションを設定する
            String targetPath = String.Empty;
            // For a file, the check is made against its parent folder, since exclusion is decided
            // per folder. The folder comes from Path.GetDirectoryName applied to the converted
            // full path.
            if (isFile)
            {
                targetPath = Path.GetDirectoryName(CDtCommonItemOperation.LocationToPathFullName(i_location)); 
            }
            else
            {
                targetPath = CDtCommonItemOperation.LocationToPathFullName(i_location);// 対象のロケーション
            }
            // The answer comes entirely from the protocol handler for the path built above.
            return i_cabinet.ProtocolHandler.IsDBExcludeFolder(targetPath);            
        }
        #endregion

        #region ロックチェック処理
        /// <summary>
        /// ロックチェック処理
        /// </summary>
        /// <exception cref="CDtPdfLockedException">ファイルロック中</exception>
        /// <param name="i_cabinet">キャビネットオブジェクト</param>
        /// <param name="i_sourceItem">ソースのアイテムオブジェクト</param>
        internal static void checkLocked(CDtCabinet i_cabinet, CDtItem i_sourceItem)
        {
            // Only a direct-reference cabinet with a PDF or IWB item is checked; every other case
            // returns without doing anything. The cabinet is dereferenced without a guard, and
            // Upload calls this only after both arguments have passed its null handling.
            CDtResultData result = new CDtResultData();

            // 文書直接参照
            if (i_cabinet.FileDirectReference)
            {
                // IWBやPDFファイルであれば
                if (CDtBrowserCheckUtility.IsPdf(i_sourceItem.Location) || CDtBrowserCheckUtility.IsIwb(i_sourceItem.Location))
                {
                    // 直接参照パスを作る
                    string directPath = i_cabinet.GetDirectReferencePath(i_sourceItem);

                    // ロックチェック
                    result = CDtLockFileCommon.CheckLockFile(i_cabinet, directPath);

                    // ロック中の場合は例外を発生させる（発生しない場合は何もしない）
                    if (DtResultType.Error.Equals(result.Result))
                    {
                        // ファイルロック中
                        throw new CDtPdfLockedException(null, null, null, 0, result);
                    }
                }
            }
        }
        #endregion

        #region Retry
        /// <summary>
        /// 指定された処理が終了するまで、設定されているリトライを行う
        /// </summary>
        /// <param name="i_method">リトライするメソッド</param>
        /// <exception cref="ArgumentNullException">メソッドが指定されていないのでArgumentNullExceptionをスロー</exception>
        internal static void Retry(Action i_method)
        {
            // A null action is rejected before any waiting starts.
            if (i_method == null)
            {
                throw new ArgumentNullException("i_method", "Argument i_method is null.");
            }

            // RetryCount is read on every pass and must have been loaded first, as Upload does
            // through readRetrySettingXml. For example, with a count of 3, each attempt sleeps
            // WaitTime first. Lock errors on attempts 1 and 2 are swallowed, and the one on
            // attempt 3 is rethrown.
            for (int currentRetryCount = 1; currentRetryCount <= CDtLockFileCommon.RetryCount; currentRetryCount++)
            {
                // Any exception other than CDtItemLockedException ends the loop at once and
                // propagates.
                try
                {
                    // 設定された時間だけ、待つ
                    Thread.Sleep(CDtLockFileCommon.WaitTime);

                    // リトライ開始
                    i_method();

                    // リトライ成功なのでそのままメソッドを抜ける
                    break;
                }
                catch (CDtItemLockedException)
                {
                    // リトライしたがロックされているので、次のリトライを行う
                    if (currentRetryCount == CDtLockFileCommon.RetryCount)
                    {
                        // リトライ回数最終のためそのままスロー
                        throw;
                    }
                }
            }
        }

        #endregion

        #region キャッシュファイル削除

        /// <summary>
        /// キャッシュファイル削除
        /// </summary>
        /// <param name="i_cabinet">キャビネットオブジェクト</param>
        /// <param name="i_item">削除対象のファイル</param>
        /// <param name="i_logicViewModel">プレビューで使用しているプレビューのキャンセル処理を行うための対象のlogicViewModel</param>
        internal static void RemoveCacheFileFolder(CDtCabinet i_cabinet, CDtItem i_item, CDtLogicViewModel i_logicViewModel)
        {
            // Every failure in this method, including one from the cache removal itself, is logged
            // and swallowed, so the caller is never interrupted.
            try
            {
                // Missing arguments mean nothing is cancelled and nothing is removed.
                if (i_cabinet == null || i_item == null)
                {
                    return;
                }

                bool isCacheFile = false;
                CDtAbstractItemWrapper tempItem = null;

                // A plain item with file type is turned into a CDtFileItem, so that a wrapper can
                // be built and its cache file name found.
                if (i_item.FileType.Equals(DtItemType.FILE))
                {
                    CDtFileItem fileItem = i_item as CDtFileItem;
                    if (fileItem == null)
                    {
                        fileItem = CDtCommonDataUtility.CreateFileItem(i_item.Location);
                    }

                    tempItem = CDtFileItemWrapper.CreateInstance(fileItem, i_cabinet);
                    var tempFileName = CDtCabinetFileCacheUtility.GetFileName(tempItem);

                    // For a file, the preview is cancelled only if it was previewed from this
                    // cabinet's cache under that file name.
                    if (CDtCabinetFileCacheManager.IsPreviewWithCache(i_cabinet, tempFileName))
                    {
                        // ファイルのプレビューを行っていた場合はキャッシュを行っているはず
                        isCacheFile = true;
                    }
                }
                else if (i_item.FileType.Equals(DtItemType.FOLDER))
                {
                    // A folder is treated as always cached, so its preview is always cancelled
                    // before removal.
                    CDtFolderItem folderItem = i_item as CDtFolderItem;

                    if (folderItem == null)
                    {
                        folderItem = CDtCommonDataUtility.CreateFolderItem(i_item.Location);
                    }

                    tempItem = CDtFolderItemWrapper.CreateInstance(folderItem);
                    // Set without any cache lookup, unlike the file branch above.
                    isCacheFile = true;
                }
                else
                {
                    // Items that are neither FILE nor FOLDER leave the method early; no preview is
                    // cancelled and no cache is removed for them.
                    return;
                }
                
                // The preview is cancelled first, so that the cache file it shows is not in use
                // when the removal below runs.
                if (isCacheFile)
                {
                    // キャッシュしていた場合はプレビューをキャンセルする
                    cancelPreview(tempItem, i_logicViewModel);
                }

                // The original item, not the wrapper, is passed to the cabinet for removal.
                i_cabinet.RemoveCacheFileFolder(i_item);
            }
            catch (Exception ex)
            {
                // The error is only logged; callers see normal completion even if the cancel or
                // the removal failed.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion

        #region プレビューのキャンセル
        /// <summary>
        /// プレビューのキャンセル処理
        /// </summary>
        /// <param name="i_targetItem">アイテムオブジェクト</param>
        /// <param name="i_logicViewModel">プレビューのキャンセル処理を行うための対象のlogicViewModel</param>
        private static void cancelPreview(IDtViewItemInfo i_targetItem, CDtLogicViewModel i_logicViewModel)
        {
            // All errors are swallowed here, so a failed preview cancel never stops the cache
            // removal that follows it.
            try
            {
                // An agent and a browser must both exist; otherwise there is nothing to cancel.
                if (i_targetItem == null || i_logicViewModel == null || i_logicViewModel.Agent == null || i_logicViewModel.Agent.Browser == null)
                {
                    return;
                }

                // The action is created once and kept in the static field for every later call.
                if (s_cancelPreviewAction == null)
                {
                    s_cancelPreviewAction = createCancelPreviewAction();
                }

                // The action runs through the agent's Invoke, with the item and the view model
                // passed as its two arguments.
                i_logicViewModel.Agent.Invoke(s_cancelPreviewAction, i_targetItem, i_logicViewModel);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// プレビューのキャンセルを行うアクションの作成
        /// </summary>
        /// <returns>プレビューのキャンセルを行うアクション</returns>
        private static Action<IDtViewItemInfo, CDtLogicViewModel> createCancelPreviewAction()
        {
            // The returned lambda captures nothing and gets everything from its two parameters,
            // which is why one instance can be shared across all calls.
            return (i_targetItem, i_logicViewModel) =>
                {
                    try
                    {
                         // The checks are repeated inside the action because it runs separately
                         // through Invoke.
                         if (i_targetItem == null || i_logicViewModel == null || i_logicViewModel.Agent == null)
                        {
                            return;
                        }

                        // None means no preview window for this item, and the action
                        // ends.
                        DtPreviewWindow previewWindowType = i_logicViewModel.Agent.PreviewHelper.GetPreviewWindowType(i_targetItem);

                        // The first cancel resets the item in whichever preview window currently
                        // reports it.
                        if (previewWindowType == DtPreviewWindow.None)
                        {
                            return;
                        }

                        CDtPreviewCommon.CancelPreview(
                            i_logicViewModel, 
                            i_logicViewModel.Agent, 
                            DtPreviewCancelType.ResetItem,
                            previewWindowType);

                        // The window type is asked for again after the first cancel. If the item
                        // still reports a window, that one is cancelled too; there is no third
                        // pass.
                        previewWindowType = i_logicViewModel.Agent.PreviewHelper.GetPreviewWindowType(i_targetItem);

                        if (previewWindowType == DtPreviewWindow.None)
                        {
                            return;
                        }

                        CDtPreviewCommon.CancelPreview(
                            i_logicViewModel, 
                            i_logicViewModel.Agent,
                            DtPreviewCancelType.ResetItem,
                            previewWindowType);
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the invoked action are logged there and do not reach
                        // cancelPreview.
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                };
        }
        #endregion
    }
}
