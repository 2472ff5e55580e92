/*
 * Keeps the per-folder list of new-arrival files, held by the CDtAutoExecutionFilesManager
 * singleton, in step with what the folder and the browser report, and changes the task status of
 * its entries. The folder listing and the browser's new-file list come from two static delegates
 * that the host sets. UpdateAutoExecutionFiles adds newly listed files as NotExecuted and removes
 * entries whose files are gone. The Exclude methods move entries to NotTarget and write them back
 * through SetAllFiles. Files are matched only by the file-name part of their location, ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    public static class CDtAutoExecutionUtility
    {
        #region Delegates

        /// <summary>
        /// フォルダ内のファイル名一覧を取得するためのデリゲート
        /// </summary>
        public static GetFileNameListDelegate DelegateGetFileNameList { get; set; }

        /// <summary>
        /// ブラウザに表示されている新着ファイル一覧を取得するためのデリゲート
        /// </summary>
        public static GetNewFilesInBrowserDelegate DelegatGetNewFilesInBrowser { get; set; }

        #endregion

        #region public method

        /// <summary>
        /// AutoExecutionFileItem のヘルパーメソッド
        /// </summary>
        public static CDtAutoExecutionFileItem CreateAutoExecutionFileItem(string i_fileName, string i_filePath, DtAutoExecutionTaskStatus i_autoExecutionTaskStatus, CDtAutoExecutionResult i_executionResult)
        {
            return new CDtAutoExecutionFileItem
            {
                FileName = i_fileName,
                Location = i_filePath,
                AutoExecutionTaskStatus = i_autoExecutionTaskStatus,
                ExecutionResult = i_executionResult
            };
        }

        /// <summary>
        /// 指定されたフォルダ内の新着リストを、フォルダ内の実際のファイルと同期する。
        /// </summary>
        public static void UpdateAutoExecutionFiles(string i_folderPath)
        {
            // With no delegate or a null result the folder contents are unknown, so the tracked
            // entries are left as they are.
            var fileNameList = getFileNameList(i_folderPath);
            if (fileNameList is null)
            {
                return;
            }
            // This snapshot is taken before anything is added, and the deletion loop below scans
            // it.
            var unifiedFilesInfo = CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath);
            var notExistsFiles = new List<CDtAutoExecutionFileItem>();
            foreach (var fileName in fileNameList)
            {
                // A tracked entry counts as present when the file name in its Location matches
                // ignoring case, so ".../Report.PDF" matches a listed "report.pdf" and is not
                // added twice.
                if (unifiedFilesInfo.Any(a => Path.GetFileName(a.Location).Equals(fileName, StringComparison.OrdinalIgnoreCase)) == false)
                {
                    // A newly seen file starts as NotExecuted with an empty result, and its path
                    // is built from the folder path and the listed name.
                    var newFileItem = CreateAutoExecutionFileItem(fileName, CDtUriPathUtility.Combine(i_folderPath, fileName), DtAutoExecutionTaskStatus.NotExecuted, new CDtAutoExecutionResult());
                    notExistsFiles.Add(newFileItem);
                }
            }
            // Only the entries found to be missing from the tracked list are passed here.
            CDtAutoExecutionFilesManager.Instance.SetAllFiles(i_folderPath, notExistsFiles);
            var toBeDeleted = new List<CDtAutoExecutionFileItem>();
            foreach (var fileItem in unifiedFilesInfo)
            {
                // An entry whose file name no longer appears in the listing is queued for removal.
                // An empty but non-null listing therefore queues every tracked entry.
                if (fileNameList.Any(a => a.Equals(Path.GetFileName(fileItem.Location), StringComparison.OrdinalIgnoreCase)) == false)
                {
                    toBeDeleted.Add(fileItem);
                }
            }
            CDtAutoExecutionFilesManager.Instance.DeleteAllFiles(i_folderPath, toBeDeleted);
        }

        /// <summary>
        /// 指定されたフォルダ内の新着リスト一覧で「未実行」のファイルが存在するかどうか
        /// </summary>
        public static bool HadNotExecutedFiles(string i_folderPath)
        {
            // For an empty tracked list this is false.
            return CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath).Any(a => a.AutoExecutionTaskStatus == DtAutoExecutionTaskStatus.NotExecuted);
        }

        /// <summary>
        /// 指定されたフォルダ内の新着リスト一覧で「未実行」のファイルを対象外にする
        /// </summary>
        public static void ExcludeNotExecutedFIles(string i_folderPath)
        {
            var unifiedFilesInfo = CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath);
            foreach (var fileInfo in unifiedFilesInfo)
            {
                // Only NotExecuted entries change. Executing, Completed, Error and Cancel entries
                // keep their status.
                if (fileInfo.AutoExecutionTaskStatus == DtAutoExecutionTaskStatus.NotExecuted)
                {
                    fileInfo.AutoExecutionTaskStatus = DtAutoExecutionTaskStatus.NotTarget;
                }
            }
            // The whole list, with changed and unchanged entries, is written back.
            CDtAutoExecutionFilesManager.Instance.SetAllFiles(i_folderPath, unifiedFilesInfo);
        }

        /// <summary>
        /// 指定されたフォルダ内の新着リスト一覧で、ブラウザに表示されている新着ファイルが存在するかどうか
        /// </summary>
        public static bool IsThereExistingFilesInBrowser(string i_cabinetPath, string i_folderPath)
        {
            return getNewFilesInBrowser(i_cabinetPath, i_folderPath).Count > 0;
        }

        /// <summary>
        /// 指定されたフォルダ内の新着リスト一覧で、ブラウザに表示されている新着ファイルを対象外にする
        /// </summary>
        public static void ExcludeExistingFilesInBrowser(string i_cabinetPath, string i_folderPath)
        {
            var newFilesInBrowser = getNewFilesInBrowser(i_cabinetPath, i_folderPath);
            foreach (var newFile in newFilesInBrowser)
            {
                // Every item the browser reports becomes NotTarget, whatever its previous status.
                newFile.AutoExecutionTaskStatus = DtAutoExecutionTaskStatus.NotTarget;
            }
            // Only the browser-reported items are written back, not the folder's full list.
            CDtAutoExecutionFilesManager.Instance.SetAllFiles(i_folderPath, newFilesInBrowser);
        }

        /// <summary>
        /// 指定されたフォルダパス内の新着リストを継承する
        /// </summary>
        public static void TakeOverAutoExecutionFileItems(string i_oldFolderPath, string i_newFolderPath)
        {
            // Passes the two paths to the manager unchanged.
            CDtAutoExecutionFilesManager.Instance.TakeOverAutoExecutionFileItems(i_oldFolderPath, i_newFolderPath);
        }

        #endregion

        #region private method

        /// <summary>
        /// 指定したフォルダ内のファイル名一覧を取得する（取得できない場合はnull）
        /// </summary>
        private static IEnumerable<string> getFileNameList(string i_folderPath)
        {
            // Returns null when no delegate is set or the listing failed.
            return DelegateGetFileNameList?.Invoke(i_folderPath);
        }

        /// <summary>
        /// 指定された書庫、フォルダ内に属するブラウザに表示されている新着ファイルの情報一覧を取得する
        /// </summary>
        private static IList<CDtAutoExecutionFileItem> getNewFilesInBrowser(string i_cabinetPath, string i_folderPath)
        {
            return DelegatGetNewFilesInBrowser?.Invoke(i_cabinetPath, i_folderPath);
        }

        #endregion
    }
}
