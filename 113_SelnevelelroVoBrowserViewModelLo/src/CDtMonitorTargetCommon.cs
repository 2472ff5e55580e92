/*
 * Decides whether files shown in the browser should be emphasized as newly arrived, based on what
 * the document monitor records for a watched folder or search condition. A target's type is
 * fetched from CDtMoniTargetHandlerManager and written back onto the view item, which then judges
 * whether monitoring is enabled. CDtMoniFilesManager supplies, per location, the list of files not
 * to emphasize and the list of all recorded files. GetUnEmphasisFileList serves a whole listing
 * and reports load failures through the passed CDtResultData. The four-argument IsEmphasisFile
 * works per file, independent of the current list, and absorbs failures itself.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 文書モニターの監視対象 (フォルダ、検索条件) の共通処理
    /// </summary>
    public static class CDtMonitorTargetCommon
    {
        #region PublicMethod

        /// <summary>
        /// 監視が有効なフォルダ (検索条件) か判定する。
        /// 文書モニターから監視対象種別を取り直し、表示アイテムの種別と異なれば反映してから、表示アイテムの判定を返す。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットのアドレス</param>
        /// <param name="i_monitorTargetViewItem">監視対象にできる表示アイテム</param>
        /// <returns>監視が有効ならtrue</returns>
        /// <exception cref="CDtMonitorXmlLoadException">監視対象定義の読み込みに失敗した</exception>
        /// <exception cref="ArgumentException">引数が不正</exception>
        public static bool IsEnabledMonitoringFolder(string i_cabinetPath, IDtMonitorTargetViewItem i_monitorTargetViewItem)
        {
            if (i_monitorTargetViewItem == null)
            {
                // Only reached when the item is null. The argument check is left to
                // CDtBrowserUtility.ValidateArgument, and its result replaces the parameter before
                // any member is read.
                i_monitorTargetViewItem = CDtBrowserUtility.ValidateArgument<IDtMonitorTargetViewItem>(i_monitorTargetViewItem, "i_monitorTargetViewItem");
            }

            CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", i_monitorTargetViewItem.MonitorTargetLocation, "CDtMonitorTargetCommon." + CIwLogger.GetMethodName("IsEnabledMonitoringFolder"));
            // The type is read from the monitor on every call rather than taken from the view
            // item. This way a change the monitor has recorded is applied before the item's own
            // IsEnabledMonitoringFolder is evaluated.
            DtMonitorTargetType monitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(i_cabinetPath, i_monitorTargetViewItem.MonitorTargetLocation);
            if (i_monitorTargetViewItem.MonitorTargetType != monitorTargetType)
            {
                // The type is written only when it differs, so an item that already matches is
                // left untouched.
                i_monitorTargetViewItem.MonitorTargetType = monitorTargetType;
            }

            // The enabled decision itself comes from the view item, judged against the type that
            // was just refreshed.
            return i_monitorTargetViewItem.IsEnabledMonitoringFolder;
        }

        /// <summary>
        /// 一覧を取得する場所の、強調表示しない (既読の) ファイルのリストを取得する。
        /// メインブラウザで監視が有効なフォルダ (検索条件) でなければ null を返す (どのファイルも強調表示しない)。
        /// 監視ファイルの読み込みに失敗した場合は結果にエラーを設定して null を返す。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_navigationTreeItem">ナビゲーションエリアのアイテム</param>
        /// <param name="io_resultData">処理結果</param>
        /// <param name="i_location">一覧を取得する場所</param>
        /// <returns>強調表示しないファイルのリスト</returns>
        [CLSCompliant(false)]
        public static IList<CDtMonitorFileItem> GetUnEmphasisFileList(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationTreeItem, CDtResultData io_resultData, string i_location)
        {
            // Each guard returns null without touching io_resultData. The logical root is required
            // because its ViewItem.Address is used below as the cabinet path.
            if (i_logicViewModel == null || i_navigationTreeItem == null || i_navigationTreeItem.LogicalRootNode == null)
            {
                return null;
            }

            // The list is worked out only in the main browser; every other browser type gets null.
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                return null;
            }

            // Only navigation items that implement IDtMonitorTargetViewItem can be monitored; any
            // other kind of item returns null.
            var monitorTargetViewItem = i_navigationTreeItem.ViewItem as IDtMonitorTargetViewItem;
            if (monitorTargetViewItem == null)
            {
                return null;
            }

            try
            {
                // The cabinet path is the address of the tree's logical root, and the monitored
                // place is the item's own MonitorTargetLocation. This call may also update the
                // item's MonitorTargetType.
                if (IsEnabledMonitoringFolder(i_navigationTreeItem.LogicalRootNode.ViewItem.Address, monitorTargetViewItem) == false)
                {
                    return null;
                }

                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler:GetUnEmphasisFiles {0} at {1}", i_location, "CDtMonitorTargetCommon." + CIwLogger.GetMethodName("GetUnEmphasisFileList"));
                // The list is selected by i_location, the place being listed, not by the tree
                // item's location.
                return CDtMoniFilesManager.Instance.GetUnEmphasisFiles(i_location);
            }
            catch (CDtNotEntryPathException)
            {
                // 監視ファイルの記録がない場所
                return null;
            }
            catch (CDtMonitorXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A failure to load the monitor definition is added as an extra MG_NTF_0010
                // message and io_resultData.Result is left unchanged. The two read errors below,
                // by contrast, mark the whole result as an error.
                io_resultData.AddMessageInformationList(new CDtMessageInformation
                {
                    MessageType = DtResultErrorType.Error,
                    MessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)),
                    MessageTrigger = DtMessageTrigger.None,
                });
                return null;
            }
            catch (CDtInvalidMonitorPathException ex)
            {
                // An invalid monitor path and a failed XML load both report MG_FLV_0123 through
                // setReadErrorData, then return null.
                setReadErrorData(io_resultData, ex, ex._ReturnCode);
                return null;
            }
            catch (CDtXmlLoadFailedException ex)
            {
                setReadErrorData(io_resultData, ex, ex._ReturnCode);
                return null;
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                // 監視対象でないものとして扱う
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            catch (CDtMonitorTargetException ex)
            {
                // This handler is listed after the more specific ones, so any of those types
                // derived from it keep their own handling. Any other monitor-target failure is
                // only logged, and the method returns null.
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
        }

        /// <summary>
        /// 監視フォルダのファイルが強調表示 (新着) の対象か判定する。
        /// 文書モニターの強調表示しないファイルのリストにファイル名 (大文字小文字を区別) があれば false、なければ true。
        /// </summary>
        /// <param name="i_monitorTargetLocation">監視対象の場所</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>強調表示の対象ならtrue</returns>
        /// <exception cref="CDtNotEntryPathException">監視ファイルの記録がない場所</exception>
        public static bool IsEmphasisFile(string i_monitorTargetLocation, string i_fileName)
        {
            // Exceptions from GetUnEmphasisFiles are not caught here and reach the caller, for
            // example CDtNotEntryPathException for a location with no record.
            CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler:GetUnEmphasisFiles {0} at {1}", i_monitorTargetLocation, "CDtMonitorTargetCommon." + CIwLogger.GetMethodName("IsEmphasisFile"));
            foreach (CDtMonitorFileItem unEmphasisFileItem in CDtMoniFilesManager.Instance.GetUnEmphasisFiles(i_monitorTargetLocation))
            {
                // Entries with a null or empty FileName are skipped. The comparison is ordinal and
                // case-sensitive, so "A.pdf" and "a.pdf" differ, and a null i_fileName never
                // matches and yields true.
                if (string.IsNullOrEmpty(unEmphasisFileItem.FileName) == false && unEmphasisFileItem.FileName.Equals(i_fileName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 強調表示の判定 (<see cref="IsEmphasisFile(string, string, string, bool)"/>) に渡すファイルの場所を取得する。
        /// 文書モニターは監視フォルダ (検索条件) の下のファイルをその場所で記録するので、ファイルのアドレスを返す
        /// (予備情報ソースのファイルは検索条件の ID を含むアドレス)。
        /// </summary>
        /// <param name="i_fileItem">判定するファイル</param>
        /// <param name="i_logicViewModel">ファイルを表示しているブラウザの CDtLogicViewModel (アドレスはブラウザによらない)</param>
        /// <returns>ファイルの場所</returns>
        public static string GetFileAddressForIsEmphasisFile(CDtFileItemWrapper i_fileItem, CDtLogicViewModel i_logicViewModel)
        {
            if (i_fileItem == null)
            {
                // As in IsEnabledMonitoringFolder, a null item is passed to
                // CDtBrowserUtility.ValidateArgument and the result replaces it.
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtFileItemWrapper>(i_fileItem, "i_fileItem");
            }

            // The address is returned as is. The four-argument IsEmphasisFile converts it to the
            // location of the containing folder or search condition itself.
            return i_fileItem.Address;
        }

        /// <summary>
        /// 一覧の場所によらずに (検索結果などで)、ファイルが強調表示 (新着) の対象か判定する。
        /// ファイルを格納するフォルダ (予備情報ソースでは検索条件) がキャビネットの監視が有効な場所でなければ false。
        /// 監視が有効な場所なら、その場所の強調表示しないファイルのリストにファイル名がなければ true
        /// (予備情報ソースのファイルは、さらに監視ファイルの記録にあるものだけ true)。
        /// 監視ファイルの記録がない、または読めない場所のファイルは、一覧を取得したときと同じく強調表示する。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットのアドレス</param>
        /// <param name="i_fileAddress">ファイルの場所 (<see cref="GetFileAddressForIsEmphasisFile"/>)</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_isThereforeItem">予備情報ソースのファイルなら true</param>
        /// <returns>強調表示の対象なら true</returns>
        public static bool IsEmphasisFile(string i_cabinetPath, string i_fileAddress, string i_fileName, bool i_isThereforeItem)
        {
            string monitorTargetLocation;
            DtMonitorTargetType monitorTargetType;
            try
            {
                // The file address becomes the location of the folder or search condition that
                // holds it. An ArgumentException from this step or from the type lookup means
                // there is no such folder, and the file is not emphasized.
                monitorTargetLocation = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(i_fileAddress);
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", monitorTargetLocation, "CDtMonitorTargetCommon." + CIwLogger.GetMethodName("IsEmphasisFile"));
                monitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(i_cabinetPath, monitorTargetLocation);
            }
            catch (ArgumentException ex)
            {
                // フォルダを持たない場所
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                // 監視対象でないものとして扱う
                CDtDefines.Logger.LogErrorException(ex);
                // A settings failure is logged and treated as outside any monitored place, giving
                // false. This is the opposite of the record failures further down, which give
                // true.
                return false;
            }

            // 監視が有効な場所か (フォルダは CDtFolderItemWrapper、検索条件は CDtCategorySearchItemWrapper の判定と同じ種別)
            bool isMonitoring;
            if (i_isThereforeItem)
            {
                // Search-condition-source files count only under a global or local category search
                // condition. Other files count only under Normal, SeitonFaxSubFolder or
                // SeitonFaxWithoutFolderRule. A file whose kind does not match the location's type
                // is never emphasized.
                isMonitoring = DtMonitorTargetType.CategoryGlobalSearchCondition.Equals(monitorTargetType)
                    || DtMonitorTargetType.CategoryLocalSearchCondition.Equals(monitorTargetType);
            }
            else
            {
                isMonitoring = DtMonitorTargetType.Normal.Equals(monitorTargetType)
                    || DtMonitorTargetType.SeitonFaxSubFolder.Equals(monitorTargetType)
                    || DtMonitorTargetType.SeitonFaxWithoutFolderRule.Equals(monitorTargetType);
            }

            if (!isMonitoring)
            {
                return false;
            }

            bool isEmphasis = true;
            try
            {
                // The two-argument overload gives false when the name is in the location's
                // not-to-emphasize list. Only a file that passes that test goes on to the extra
                // record check.
                isEmphasis = IsEmphasisFile(monitorTargetLocation, i_fileName);
                if (isEmphasis && i_isThereforeItem)
                {
                    // 予備情報ソースのファイルは監視ファイルの記録にあるものだけを新着とする
                    isEmphasis = false;
                    // Example: with i_isThereforeItem true and "a.pdf" absent from the
                    // not-to-emphasize list, the result is still false unless GetAllFiles for that
                    // location also lists "a.pdf". The match is ordinal, and empty names are
                    // skipped.
                    foreach (CDtMonitorFileItem monitorFileItem in CDtMoniFilesManager.Instance.GetAllFiles(monitorTargetLocation))
                    {
                        if (string.IsNullOrEmpty(monitorFileItem.FileName) == false && monitorFileItem.FileName.Equals(i_fileName))
                        {
                            isEmphasis = true;
                            break;
                        }
                    }
                }
            }
            catch (CIwException ex)
            {
                // 監視ファイルの記録がない、または読めない場所: 強調表示のままにする
                CDtDefines.Logger.LogErrorException(ex);
                // Any CIwException from either lookup, including one for a location with no
                // record, leaves the file emphasized.
                isEmphasis = true;
            }

            return isEmphasis;
        }
        #endregion

        #region PrivateMethod

        /// <summary>
        /// 監視ファイルの読み込み失敗を結果に設定する
        /// </summary>
        private static void setReadErrorData(CDtResultData io_resultData, Exception i_exception, int i_returnCode)
        {
            CDtDefines.Logger.LogErrorException(i_exception);
            // The whole result is marked as an error, not just given an extra message as with the
            // definition load failure.
            io_resultData.Result = DtResultType.Error;
            io_resultData.ErrorType = DtResultErrorType.Error;
            // The return code is padded to at least three digits, so 7 becomes "007" and 1234
            // stays "1234". It is passed with DtFileCheckErrorType.FileIsRead to look up the error
            // property, and MG_FLV_0123 serves as both the message id and the DetailData.
            var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", i_returnCode);
            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_exception, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsRead));
            io_resultData.DetailData = "MG_FLV_0123";
        }
        #endregion
    }
}
