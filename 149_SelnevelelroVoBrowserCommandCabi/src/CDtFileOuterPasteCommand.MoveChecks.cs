/*
 * Pre-checks for moving items that arrived from outside this command's cabinet. canOuterMove works
 * out which source item or common folder and which destination item to test, then asks
 * CDtLibraryCommon.CanOuterMove whether the move between the paste-source cabinet and this.Cabinet
 * is allowed. canRemove asks the source cabinet whether each cut item can be removed. Both methods
 * act only when the clipboard mode is Move and turn library exceptions into CDtResultData error or
 * warning messages rather than throwing them. checkSearchResultItem and getFolderName split
 * '/'-separated paths to support canOuterMove.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        #region 内部メソッド

	        /// <summary>
        /// 外部から受け取ったアイテムが移動可能かを判定する
        /// </summary>
        /// <param name="i_outerPasteItems">外部から受け取ったアイテムのリスト</param>
        /// <param name="i_categoryOriginalFileItemData">カテゴリ変換後の元ファイルアイテムのリスト</param>
        /// <returns>チェック結果</returns>
        private CDtResultData canOuterMove(List<CDtCopyItemData> i_outerPasteItems, CDtCopyItemData i_categoryOriginalFileItemData)
        {
            // When every check passes, this object is returned exactly as constructed, so callers
            // get whatever default Result CDtResultData starts with.
            CDtResultData checkResult = new CDtResultData();
            // Declared outside the try so the duplicate-name handler can put the destination name
            // in its message; if the exception comes before a name is set, the message gets an
            // empty string.
            string checkDestName = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canOuterMove"));

                // Starts true, so a non-Move mode, a null or empty list, or the skipped rename
                // case all finish without the "cannot move" warning.
                bool canMove = true;

                if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                {
                    // Both branches below read i_outerPasteItems[0], so they run only for a
                    // non-empty list.
                    if (i_outerPasteItems != null && i_outerPasteItems.Count > 0)
                    {
                        char[] targetChar = { '/' };

                        //検索結果ビューの場合
                        if (checkSearchResultItem(i_outerPasteItems))
                        {
                            string[] inputParent = CDtBrowserPathUtility.ConcatSeparator(i_outerPasteItems[0].FilePath).Split(targetChar);
                            string sourceCabinetAddress = CDtBrowserPathUtility.ConcatSeparator(m_pasteSourceCabinet.Address);
                            string[] sourceParent = sourceCabinetAddress.Split(targetChar);

                            string destPath = sourceCabinetAddress;
                            string targetPath = sourceCabinetAddress;

                            // The loop starts at the segment just after the cabinet address. For a
                            // cabinet address that reads "r/c/" after ConcatSeparator, Split gives
                            // ["r","c",""], so i starts at 2, and targetPath grows one segment of
                            // the first item's path on each pass.
                            for (int i = (sourceParent.Length - 1); i < inputParent.Length; i++)
                            {
                                targetPath = (targetPath + inputParent[i] + "/");
                                bool matchPath = false;

                                // Each item's path must start with targetPath, ignoring case. The
                                // check stops at the first item that does not match, so matchPath
                                // ends false if any item fails.
                                foreach (CDtCopyItemData copyItemData in i_outerPasteItems)
                                {
                                    matchPath = copyItemData.FilePath.
                                    StartsWith(
                                        targetPath,
                                    StringComparison.OrdinalIgnoreCase);

                                    if (!matchPath)
                                    {
                                        break;
                                    }
                                }

                                // At the first segment that not every item shares, the loop stops
                                // and destPath keeps the deepest folder common to all items. With
                                // "r/c/x/y/a.txt" and "r/c/x/z/b.txt", "r/c/x/" matches both,
                                // "r/c/x/y/" fails the second item, and destPath stays "r/c/x/".
                                if (!matchPath)
                                {
                                    break;
                                }
                                destPath = targetPath;
                            }

                            // Drops the trailing separator left by the loop, so the example above
                            // becomes "r/c/x" before the folder items are built.
                            destPath = CDtBrowserPathUtility.RemoveLastSeparator(destPath);

                            // The common folder is built as the source item and also passed to
                            // GetDestItem to resolve the destination folder.
                            CDtFolderItem sourceFolderItem = CDtCommonDataUtility.CreateFolderItem(destPath);
                            CDtFolderItem destFolderItem = GetDestItem(destPath, 0, DtItemType.FOLDER) as CDtFolderItem;

                            // Records the destination name before CanOuterMove runs, so a
                            // CDtDuplicatedException raised from here on can show it.
                            checkDestName = Path.GetFileName(destFolderItem.Location);

                            // CanOuterMove receives each side's protocol handler together with its
                            // host ID from CDtCabinetCommandUtility.GetHostID.
                            string sourceHostID = CDtCabinetCommandUtility.GetHostID(this.m_pasteSourceCabinet);
                            string destHostID = CDtCabinetCommandUtility.GetHostID(this.Cabinet);

                            canMove = CDtLibraryCommon.CanOuterMove(m_pasteSourceCabinet.ProtocolHandler, sourceFolderItem, sourceHostID, this.Cabinet.ProtocolHandler, destFolderItem, destHostID);
                        }
                        else
                        {
                            // Last segment of the current navigation address, taken in the same
                            // form as the pasted folder names it is compared with.
                            string destFolderName = getFolderName(this.NavigationTreeItem.ViewItem.Address);

                            // The first item stays the base only when the loop finds no matching
                            // folder and no file.
                            CDtCopyItemData baseCopyItemData = i_outerPasteItems[0];

                            // １つでも同じ階層(フォルダ名が同じ)のフォルダがあれば解決したフォルダ名になる
                            foreach (CDtCopyItemData copyItemData in i_outerPasteItems)
                            {
                                if (DtFileType.Folder.Equals(copyItemData.FileType))
                                {
                                    string pasteItemFolderName = getFolderName(copyItemData.FilePath);
                                    if (destFolderName.Equals(pasteItemFolderName))
                                    {
                                        baseCopyItemData = copyItemData;
                                        break;
                                    }
                                }
                                else if (DtFileType.File.Equals(copyItemData.FileType))
                                {
                                    baseCopyItemData = copyItemData;
                                }
                            }

                            // Here the folder's restriction name check runs before the move check,
                            // so a name failure surfaces as one of the exceptions handled below.
                            if (DtFileType.Folder.Equals(baseCopyItemData.FileType))
                            {
                                CDtFolderItem sourceFolderItem = CDtCommonDataUtility.CreateFolderItem(baseCopyItemData.FilePath);

                                CDtFolderItem destFolderItem = GetDestItem(baseCopyItemData.FilePath, 0, DtItemType.FOLDER) as CDtFolderItem;
                                checkDestName = Path.GetFileName(destFolderItem.Location);

                                CDtRestrictDataHelper.FolderFileNameCheck(this.Cabinet.RestrictData, destFolderItem);

                                string sourceHostID = CDtCabinetCommandUtility.GetHostID(this.m_pasteSourceCabinet);
                                string destHostID = CDtCabinetCommandUtility.GetHostID(this.Cabinet);

                                canMove = CDtLibraryCommon.CanOuterMove(m_pasteSourceCabinet.ProtocolHandler, sourceFolderItem, sourceHostID, this.Cabinet.ProtocolHandler, destFolderItem, destHostID);
                            }
                            else
                            {
                                // The file check runs unless both IsFileNameChange and
                                // IsUseUserInput are true; in that case canMove stays true and no
                                // destination is resolved here.
                                if (!IsFileNameChange || !IsUseUserInput)
                                {
                                    CDtFileItem sourceData = CDtCommonDataUtility.CreateFileItem(baseCopyItemData.FilePath);

                                    CDtFileItem destFileItem = null;

                                    // When the source cabinet is a Therefore library and this
                                    // cabinet is not, the destination comes from the
                                    // category-converted original file's path instead of the
                                    // pasted path. That argument is only read on this path.
                                    if (m_pasteSourceCabinet.IsThereforeLibrary && !this.Cabinet.IsThereforeLibrary)
                                    {
                                        destFileItem = GetDestItem(i_categoryOriginalFileItemData.FilePath, 0, DtItemType.FILE) as CDtFileItem;
                                    }
                                    else
                                    {
                                        destFileItem = GetDestItem(baseCopyItemData.FilePath, 0, DtItemType.FILE) as CDtFileItem;
                                    }

                                    // Set before the name check and CanOuterMove, so a later
                                    // duplicate error names this destination file.
                                    checkDestName = Path.GetFileName(destFileItem.Location);

                                    CDtRestrictDataHelper.FolderFileNameCheck(this.Cabinet.RestrictData, destFileItem);

                                    string sourceHostID = CDtCabinetCommandUtility.GetHostID(this.m_pasteSourceCabinet);
                                    string destHostID = CDtCabinetCommandUtility.GetHostID(this.Cabinet);

                                    canMove = CDtLibraryCommon.CanOuterMove(m_pasteSourceCabinet.ProtocolHandler, sourceData, sourceHostID, this.Cabinet.ProtocolHandler, destFileItem, destHostID);
                                }
                            }
                        }
                    }
                }

                // A refused move gives a Warning with MG_FLV_0150 and error code "031". When the
                // move is allowed the result is left untouched.
                if (!canMove)
                {
                    checkResult.Result = DtResultType.Error;
                    checkResult.ErrorType = DtResultErrorType.Warning;
                    checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0150",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                }
            }
            catch (CDtItemMaxCountOverException ex)
            {
                // Each handler logs the exception, marks the result Error, and picks a message and
                // an ErrorType for that exception type. Only the first handler that matches runs.
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0223",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Error;
                // The message ID depends on the cabinet through CDtCabinetHelper, so one handler
                // serves both message families.
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Warning;
                // Uses checkDestName, which names the destination only if it was set before the
                // exception.
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0051",
                    checkDestName,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
			catch (CDtDirectoryTooDeepException ex)
			{
				// Unlike its neighbours, this handler leaves ErrorType unchanged and adds the
				// MaxDepth value to the message.
				CDtDefines.Logger.LogErrorException(ex);
				checkResult.Result = DtResultType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0221",
					ex.MaxDepth,
					CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
			}
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Warning;
                // Uses the message data the exception already carries instead of building one.
                checkResult.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Warning;
                // Length-limit errors take their code from GetHexadecimalProperty with the
                // exception's hexadecimal code, not from _ReturnCode.
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0046",
                    ex.AddressMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Warning;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0049",
                    ex.FolderNameMaxLength,
                    ex.FileNameMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                // Catches any CIwException not matched by a handler above. Exceptions of other
                // types leave the method uncaught.
                CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorType = DtResultErrorType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                // Logs the end in every case, including when an exception leaves the method
                // uncaught.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canOuterMove"));
            }

            return checkResult;
        }

        /// <summary>
        /// 指定したコピーアイテム一覧が検索結果アイテムであるかを確認する
        /// </summary>
        /// <param name="i_outerPasteItems">[in]貼り付けパスリスト</param>
        /// <returns>true:検索結果アイテム false:非検索結果アイテム</returns>
        private static bool checkSearchResultItem(List<CDtCopyItemData> i_outerPasteItems)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFileOuterPasteCommand." + CIwLogger.GetMethodName("checkSearchResultItem"));

                // Stays false when every item has the same parent, including the one-item case.
                bool isSearchResultItem = false;
                // 基本となるパスのみを取得
                string basePath = CDtBrowserPathUtility.RemoveLastSeparator(i_outerPasteItems[0].FilePath);
                // Keeps the first item's path up to and including its last '/', after trimming the
                // trailing separator: "r/c/x/a.txt" gives "r/c/x/". With no '/', LastIndexOf
                // returns -1, so the parent is the empty string.
                string baseParentPath = basePath.Substring(0, basePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
                foreach (CDtCopyItemData copyItem in i_outerPasteItems)
                {
                    string path = CDtBrowserPathUtility.RemoveLastSeparator(copyItem.FilePath);
                    // Each item's parent is taken the same way, then compared with the first
                    // item's parent ignoring case.
                    string parentPath = path.Substring(0, path.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
                    if (!baseParentPath.Equals(parentPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // A single differing parent is enough, so the loop stops at the first one.
                        isSearchResultItem = true;
                        break;
                    }
                }
                // Reads i_outerPasteItems[0] without a check, so the list must not be empty;
                // canOuterMove calls this only after checking the count.
                return isSearchResultItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFileOuterPasteCommand." + CIwLogger.GetMethodName("checkSearchResultItem"));
            }
        }

        /// <summary>
        /// 貼り付けパスからフォルダ名を返す
        /// </summary>
        /// <param name="i_pasteFolderPath">貼り付けパス</param>
        /// <returns>フォルダ名</returns>
        private static string getFolderName(string i_pasteFolderPath)
        {
            // The position just after the last '/' is found in the trimmed path. For "r/c/x/",
            // trimming gives "r/c/x", the last '/' is at 3, and index is 4.
            int index = CDtBrowserPathUtility.RemoveLastSeparator(i_pasteFolderPath).LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1;
            // That index is applied to the ConcatSeparator form of the same path, so the name
            // keeps whatever trailing separator that form has. Because both sides of the
            // comparison in canOuterMove go through this helper, their forms match.
            return CDtBrowserPathUtility.ConcatSeparator(i_pasteFolderPath).Substring(index);
        }




        /// <summary>
        /// 切り取り元キャビネットから削除が可能かを判定する
        /// </summary>
        /// <param name="i_outerPasteItems">外部から受け取ったアイテムのリスト</param>
        /// <returns>チェック結果</returns>
        private CDtResultData canRemove(List<CDtCopyItemData> i_outerPasteItems)
        {
            // Returned unchanged when all items pass or when the mode is not Move.
            CDtResultData checkResult = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canRemove"));

                //クリップボードの状態をチェックする
                if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                {
                    // The whole list is walked without a null or count check. Items that are
                    // neither File nor Folder get no item built and are skipped.
                    foreach (CDtCopyItemData copyItemData in i_outerPasteItems)
                    {
                        CDtItem sourceDtItem = null;

                        //ファイルの場合
                        if (DtFileType.File.Equals(copyItemData.FileType))
                        {
                            sourceDtItem = CDtCommonDataUtility.CreateFileItem(copyItemData.FilePath);
                        }
                        //フォルダの場合
                        else if (DtFileType.Folder.Equals(copyItemData.FileType))
                        {
                            sourceDtItem = CDtCommonDataUtility.CreateFolderItem(copyItemData.FilePath);
                        }

                        if (null != sourceDtItem)
                        {
                            // The first item the source cabinet refuses to remove ends the method
                            // at once with MG_FLV_0010 and code "021". Later items are not
                            // checked.
                            if (!m_pasteSourceCabinet.CanRemove(sourceDtItem, true, true))
                            {
                                checkResult.Result = DtResultType.Error;
                                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                    null,
                                    "MG_FLV_0010",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                                return checkResult;
                            }
                        }
                    }
                }
            }
			catch (IOException ex)
			{
				// An IOException from the removal check is reported with the fixed code "041",
				// since it carries no library return code.
				CDtDefines.Logger.LogErrorException(ex);
				checkResult.Result = DtResultType.Error;
				checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0045",
					CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
			}
            catch (CDtAccessDeniedException ex)
            {
				CDtDefines.Logger.LogErrorException(ex);
                checkResult.Result = DtResultType.Error;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
			catch (CDtPathTooLongException e)
			{
				// A path that is too long gives a Warning. The other handlers in this method leave
				// ErrorType unchanged.
				CDtDefines.Logger.LogErrorException(e);
				checkResult.Result = DtResultType.Error;
				checkResult.ErrorType = DtResultErrorType.Warning;
				checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					"MG_FLV_0155",
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtNotVisibleItemFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				// With direct file reference on the source cabinet, the user decides whether to go
				// on despite items that cannot be seen. Otherwise the same exception is a plain
				// error.
				if (this.m_pasteSourceCabinet.FileDirectReference)
				{
					//ファイル直接参照時は、確認ダイアログを表示する。
					string messageID = "MG_FLV_0255";

					CDtMessageData messageData =
						CDtMessageDataCommon.CreateBrowserMessageData(
							ex,
							messageID,
							CDtBrowserErrorCodeManager.Instance.GetProperty(
								ex._ReturnCode));

					ShowMessageBoxDelegate showMessageBoxDelegate =
						CDtBrowserMessageBoxHelper.ShowMessageBox;

					//このコンソールがフォーカスを持つ親windowを親windowとして指定する
					CDtMessageBoxResultData messageBoxResultData =
							(CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(showMessageBoxDelegate, this.ProgressDialog, messageData);


					DtMessageResult buttonId = messageBoxResultData.MessageResult;

					// Only Yes gives Success and lets the move go on. Any other answer gives
					// Cancel rather than Error, so no error message is set.
					if (buttonId.Equals(DtMessageResult.Yes))
					{
						checkResult.Result = DtResultType.Success;
					}
					else
					{
						checkResult.Result = DtResultType.Cancel;
					}
				}
				else
				{
					string messageID = "MG_FLV_0019";
					checkResult.Result = DtResultType.Error;
					checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						messageID,
						CDtBrowserErrorCodeManager.Instance.GetProperty(
							ex._ReturnCode));
				}
			}
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canRemove"));
            }

            return checkResult;
        }

        /// <summary>
        /// 指定したアイテムを削除する(※通知必須)
        /// </summary>
        /// <param name="i_deleteItem">削除対象のアイテム</param>
        /// <returns>処理結果情報</returns>
        private CDtResultData deleteItem(CDtItem i_deleteItem)
        {
            // Passes true for the second argument, so every caller of this one-argument form gets
            // the same setting.
            return this.deleteItem(i_deleteItem, true);
        }

        #endregion 内部メソッド
    }
}
