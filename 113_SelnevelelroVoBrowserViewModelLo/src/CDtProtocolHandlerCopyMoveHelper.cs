/*
 * Wraps the cabinet protocol handler's copy and move operations. Each call has its arguments
 * checked, the destination name checked against the cabinet's restriction data, and the call
 * logged. Length-limit exceptions from the utility layer are re-raised as the browser layer's own
 * exception types. InnerCopy and InnerMove delegate to private core methods. When a core method
 * throws CDtItemLockedException, they cancel any print preview, read the retry settings and run
 * the core again through CDtProtocolHandlerCommonHelper.Retry. Moves also clear the source item's
 * cached files once the handler call returns, and inner moves check direct-reference files for
 * locks before moving. The class keeps no state of its own; everything lives in the cabinet, item
 * and view-model objects passed in.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ProtocolHandler:CopyItem, MoveItem
    /// </summary>
    internal static class CDtProtocolHandlerCopyMoveHelper
    {
        /// <summary>
        /// OuterMoveをInnerMoveに置き換え可能かを判定する。
        /// </summary>
        /// <param name="i_sourceCabinet">コピー元キャビネット情報</param>
        /// <param name="i_destCabinet">コピー先キャビネット情報</param>
        /// <returns>true:置き換え可能 false:置き換え不可</returns>
        internal static bool CanReplaceOuterMoveWithInnerMove(CDtAbstractRootItemInfo i_sourceCabinet, CDtAbstractRootItemInfo i_destCabinet)
        {
            // If either cabinet is missing, replacement is not possible and no protocol handler is
            // consulted.
            if (i_sourceCabinet == null || i_destCabinet == null)
            {
                return false;
            }

            // The library types stay null when a cabinet has no LibraryData, and null is passed on
            // to the handler unchanged.
            string sourceLibraryType = null;
            string destLibraryType = null;
            if (i_sourceCabinet.LibraryData != null)
            {
                sourceLibraryType = i_sourceCabinet.LibraryData.ProtoclolHandlerType;
            }
            if (i_destCabinet.LibraryData != null)
            {
                destLibraryType = i_destCabinet.LibraryData.ProtoclolHandlerType;
            }

            // The source cabinet's handler makes the decision and is given both library types and
            // the destination's handler. For example, two cabinets whose LibraryData are both null
            // still reach this call, with two null types.
            bool result = i_sourceCabinet.ProtocolHandler.CanReplaceOuterMoveWithInnerMove(sourceLibraryType, destLibraryType, i_destCabinet.ProtocolHandler);
            // The result is logged before it is returned, so the chosen path can be traced.
            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:CanReplaceOuterMoveWithInnerMove = {0}", new object[] { result.ToString() });
            return result;
        }

        /// <summary>
        /// API:ExtensionCopyアイテム
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">コピー元ドキュメント情報</param>
        /// <param name="i_destItem">コピー先ドキュメント情報</param>
        /// <param name="i_force">上書き指定</param>
        internal static void ExtensionCopy(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            // Each null argument is passed to CDtBrowserUtility.ValidateArgument with its
            // parameter name, and the return value replaces the argument. Non-null arguments skip
            // the call.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // フォルダファイル名チェック
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem, (int)CDtExecuteKBN.CopyMove_InCabinet);

            // The name check above sits outside this try block, so any exception it raises reaches
            // the caller untranslated. Only exceptions from inside the block are converted.
            try
            {
                CDtDefines.Logger.LogComment(
                    15u
                    , "IDtProtocolHandler:ExtensionCopy {0} -> {1} at {2}"
                    , new object[] { i_sourceItem.Location, i_destItem.Location, "CDtProtocolHandlerCopyMoveHelper." + CIwLogger.GetMethodName("ExtensionCopy") });
                // The fourth argument to the handler is always null here.
                i_cabinet.ProtocolHandler.ExtensionCopy(i_sourceItem, i_destItem, i_force, (object)null);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException ex)
            {
                // A text-length overrun is rebuilt by setTextMaxLengthOverException as the
                // browser-layer type and thrown in place of the original.
                throw setTextMaxLengthOverException(ex);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException ex)
            {
                // An address-length overrun becomes the browser-layer
                // CDtAddressMaxLengthOverException. It keeps the original message, takes a module
                // ID looked up from this class's namespace, and takes the error number for code
                // "022" of the Item kind.
                var dtAddressMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException(
                    ex.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", (int)DtErrorCodeKind.Item));
                // The allowed address length is copied across so that callers can report it.
                dtAddressMaxLengthOverException.AddressMaxLength = ex.AddressMaxLength;
                throw dtAddressMaxLengthOverException;
            }
        }

        /// <summary>
        /// API:ExtensionMoveアイテム
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">移動元ドキュメント情報</param>
        /// <param name="i_destItem">移動先ドキュメント情報</param>
        /// <param name="i_force">上書き指定</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        internal static void ExtensionMove(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel)
        {
            // The argument checks, name check and exception translation are the same as in
            // ExtensionCopy; only the handler call and the cache step differ.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // フォルダファイル名チェック
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem, (int)CDtExecuteKBN.CopyMove_InCabinet);

            try
            {
                CDtDefines.Logger.LogComment(
                    15u
                    , "IDtProtocolHandler:ExtensionMove {0} -> {1} at {2}"
                    , new object[] { i_sourceItem.Location, i_destItem.Location, "CDtProtocolHandlerCopyMoveHelper." + CIwLogger.GetMethodName("ExtensionMove") });
                // The move runs with a null fourth argument, as in ExtensionCopy.
                i_cabinet.ProtocolHandler.ExtensionMove(i_sourceItem, i_destItem, i_force, (object)null);
                // The source's cached files are removed only after the handler's move returns,
                // because an exception from the move skips this line. This call is inside the try,
                // so any length exception it raises is translated the same way as the move's.
                CDtProtocolHandlerCommonHelper.RemoveCacheFileFolder(i_cabinet, i_sourceItem, i_logicViewModel);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException ex)
            {
                throw setTextMaxLengthOverException(ex);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException ex)
            {
                var dtAddressMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException(
                    ex.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", (int)DtErrorCodeKind.Item));
                dtAddressMaxLengthOverException.AddressMaxLength = ex.AddressMaxLength;
                throw dtAddressMaxLengthOverException;
            }
        }

        /// <summary>
        /// API:InnerCopyアイテム
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">コピー元ドキュメント情報</param>
        /// <param name="i_destItem">コピー先ドキュメント情報</param>
        /// <param name="i_force">上書き指定</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_properties">プロパティリスト</param>
        internal static void InnerCopy(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
        {
            // The first attempt uses the caller's force flag. A locked item is the only exception
            // handled here; every other exception from innerCopyCore propagates unchanged.
            try
            {
                innerCopyCore(i_cabinet, i_sourceItem, i_destItem, i_force, i_properties);
            }
            catch (CDtItemLockedException)
            {
                // 印刷プレビューを開いている場合、ファイルがロックされたままになるので、プレビューをキャンセルする
                CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);
                // The force flag for the retry comes from
                // CDtProtocolHandlerHelper.GetForceParameterForFileLockRetry, using the
                // destination item and the original flag. It is computed before the retry settings
                // are read.
                var forceForFileLockRetry = CDtProtocolHandlerHelper.GetForceParameterForFileLockRetry(i_destItem, i_force);
                // The retry settings are read again on every lock failure, before RetryCount is
                // consulted.
                CDtLockFileCommon.readRetrySettingXml();
                // A retry count of zero turns retrying off, and the original
                // CDtItemLockedException is rethrown with its stack trace intact.
                if (CDtLockFileCommon.RetryCount == 0)
                {
                    throw;
                }

                // Otherwise innerCopyCore runs again through Retry with the same arguments except
                // the recomputed force flag. If Retry returns normally, the original exception is
                // dropped and InnerCopy completes as if the first attempt had succeeded.
                CDtProtocolHandlerCommonHelper.Retry(
                    () => innerCopyCore(i_cabinet, i_sourceItem, i_destItem, forceForFileLockRetry, i_properties)
                    );
            }
        }

        /// <summary>
        /// Makes one inner copy attempt: it checks the arguments and destination names, lock-checks
        /// the destination when force is set, calls the handler overload that fits the property
        /// list, and translates the two length-limit exceptions. It can run once directly and again
        /// from Retry, so every attempt repeats all of these checks.
        /// </summary>
        private static void innerCopyCore(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }
            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // フォルダファイル名チェック
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem, (int)CDtExecuteKBN.CopyMove_InCabinet);

            try
            {
                CDtDefines.Logger.LogComment(
                    15u
                    , "IDtProtocolHandler:InnerCopy {0} -> {1} at {2}"
                    , new object[] { i_sourceItem.Location, i_destItem.Location, "CDtProtocolHandlerCopyMoveHelper." + CIwLogger.GetMethodName("innerCopyCore") });

                // This uses the shared CDtProtocolHandlerCommonHelper.checkLocked, whereas
                // innerMoveCore uses the local checkLockedAll.
                if (i_force)
                {
                    // forceを指定した場合は、コピー先がロックされているかをチェックする
                    CDtProtocolHandlerCommonHelper.checkLocked(i_cabinet, i_destItem);
                }
                // A null or empty property list selects the three-argument overload. For example,
                // a list holding one property selects the five-argument overload, which also
                // receives the cabinet's address.
                if (i_properties == null || i_properties.Count == 0)
                {
                    i_cabinet.ProtocolHandler.InnerCopy(i_sourceItem, i_destItem, i_force);
                }
                else
                {
                    i_cabinet.ProtocolHandler.InnerCopy(i_sourceItem, i_destItem, i_force, i_cabinet.Address, i_properties);
                }
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException ex)
            {
                // This builds the same exception that setTextMaxLengthOverException would: the
                // same code "012", a module ID from this class's namespace, and the folder, file,
                // title and version-comment limits copied over.
                var dtTextMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException(
                    ex.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("012", (int)DtErrorCodeKind.Item));
                dtTextMaxLengthOverException.FolderNameMaxLength = ex.FolderNameMaxLength;
                dtTextMaxLengthOverException.FileNameMaxLength = ex.FileNameMaxLength;
                dtTextMaxLengthOverException.DocumentTitleMaxLength = ex.DocumentTitleMaxLength;
                dtTextMaxLengthOverException.VersionCommentMaxLength = ex.VersionCommentMaxLength;
                throw dtTextMaxLengthOverException;
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException ex)
            {
                // An address overrun is translated exactly as in ExtensionCopy.
                var dtAddressMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException(
                    ex.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", (int)DtErrorCodeKind.Item));
                dtAddressMaxLengthOverException.AddressMaxLength = ex.AddressMaxLength;
                throw dtAddressMaxLengthOverException;
            }
        }

        /// <summary>
        /// API:InnerMoveアイテム
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">移動元ドキュメント情報</param>
        /// <param name="i_destItem">移動先ドキュメント情報</param>
        /// <param name="i_force">上書き指定</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_properties">プロパティリスト</param>
        internal static void InnerMove(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
        {
            // The retry scheme is the same as in InnerCopy, except that the force flag for the
            // retry is computed only after RetryCount has been found to be non-zero.
            try
            {
                innerMoveCore(i_cabinet, i_sourceItem, i_destItem, i_force, i_logicViewModel, i_properties);
            }
            catch (CDtItemLockedException)
            {
                // 印刷プレビューを開いている場合、ファイルがロックされたままになるので、プレビューをキャンセルする
                CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);
                CDtLockFileCommon.readRetrySettingXml();
                if (CDtLockFileCommon.RetryCount == 0)
                {
                    // With retries off, the original lock exception is rethrown unchanged.
                    throw;
                }
                var forceForFileLockRetry = CDtProtocolHandlerHelper.GetForceParameterForFileLockRetry(i_destItem, i_force);
                // The view model is passed into the retry so that a successful retry still clears
                // the source's cache inside innerMoveCore.
                CDtProtocolHandlerCommonHelper.Retry(
                    () => innerMoveCore(i_cabinet, i_sourceItem, i_destItem, forceForFileLockRetry, i_logicViewModel, i_properties)
                    );
            }
        }

        /// <summary>
        /// Makes one inner move attempt. Unlike innerCopyCore, it checks the source for open
        /// direct-reference files on every attempt and the destination only when force is set, and
        /// it removes the source's cache after a successful move.
        /// </summary>
        private static void innerMoveCore(CDtCabinet i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // フォルダファイル名チェック
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem, (int)CDtExecuteKBN.CopyMove_InCabinet);

            try
            {
                CDtDefines.Logger.LogComment(
                    15u
                    , "IDtProtocolHandler:InnerMove {0} -> {1} at {2}"
                    , new object[] { i_sourceItem.Location, i_destItem.Location, "CDtProtocolHandlerCopyMoveHelper." + CIwLogger.GetMethodName("innerMoveCore") });

                // PDFファイルが開かれているかのチェック
                checkLockedAll(i_cabinet, i_sourceItem);

                // When force is off, the destination gets no lock check here.
                if (i_force)
                {
                    // forceを指定した場合は、移動先がロックされているかをチェックする
                    checkLockedAll(i_cabinet, i_destItem);
                }

                // The overload is chosen from the property list in the same way as in
                // innerCopyCore.
                if (i_properties == null || i_properties.Count == 0)
                {
                    i_cabinet.ProtocolHandler.InnerMove(i_sourceItem, i_destItem, i_force);
                }
                else
                {
                    i_cabinet.ProtocolHandler.InnerMove(i_sourceItem, i_destItem, i_force, i_cabinet.Address, i_properties);
                }

                // Cache removal comes after the handler call, so a move that throws leaves the
                // source's cache untouched.
                CDtProtocolHandlerCommonHelper.RemoveCacheFileFolder(i_cabinet, i_sourceItem, i_logicViewModel);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException ex)
            {
                // The text-length overrun is translated by the shared builder and thrown in place
                // of the original.
                throw setTextMaxLengthOverException(ex);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException ex)
            {
                // An address overrun is translated as in ExtensionCopy.
                var dtAddressMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException(
                    ex.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", (int)DtErrorCodeKind.Item));
                dtAddressMaxLengthOverException.AddressMaxLength = ex.AddressMaxLength;
                throw dtAddressMaxLengthOverException;
            }
        }

        /// <summary>
        /// 開かれているかのチェック
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">移動元ドキュメント情報</param>
        private static void checkLockedAll(CDtCabinet i_cabinet, CDtItem i_sourceItem)
        {
            // The lock check applies only to cabinets with FileDirectReference set; for any other
            // cabinet the method returns without doing anything.
            CDtResultData result = new CDtResultData();

            if (i_cabinet.FileDirectReference)
            {
                // The item is mapped to its direct-reference path, and CheckLockFile examines that
                // path with its third argument set to true.
                var DirectReference = i_cabinet.GetDirectReferencePath(i_sourceItem);
                result = CDtLockFileCommon.CheckLockFile(i_cabinet, DirectReference, true);
                // Only a Failure result stops the operation. The result object travels inside
                // CDtPdfLockedException, and the exception's other constructor arguments are null
                // or zero.
                if (DtResultType.Failure.Equals(result.Result))
                {
                    throw new CDtPdfLockedException(null, null, null, 0, result);
                }
            }
        }

        /// <summary>
        /// Builds the browser-layer text-length exception from the utility-layer one but does not
        /// throw it; callers throw the returned object. The message is kept, the module ID is
        /// looked up from this class's namespace, the error number is code "012" of the Item kind,
        /// and the folder, file, title and version-comment limits are copied.
        /// </summary>
        private static Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException setTextMaxLengthOverException(Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException textMaxLengthOverEx)
        {
            var dtTextMaxLengthOverException = new Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException(
                textMaxLengthOverEx.Message,
                CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("012", (int)DtErrorCodeKind.Item));
            dtTextMaxLengthOverException.FolderNameMaxLength = textMaxLengthOverEx.FolderNameMaxLength;
            dtTextMaxLengthOverException.FileNameMaxLength = textMaxLengthOverEx.FileNameMaxLength;
            dtTextMaxLengthOverException.DocumentTitleMaxLength = textMaxLengthOverEx.DocumentTitleMaxLength;
            dtTextMaxLengthOverException.VersionCommentMaxLength = textMaxLengthOverEx.VersionCommentMaxLength;
            return dtTextMaxLengthOverException;
        }
    }
}
