/*
 * Moves pages between document editors through the Windows clipboard. A copy exports the selected
 * pages into a local temporary folder. It then puts a serialized page model on the clipboard under
 * a private format; the model records that folder, the source editor's ID and the edit flags
 * shared by all copied pages. A paste reads the model back and runs an undoable paste command that
 * inserts the exported pages after the last selected page, and a cut is a copy followed by
 * deleting the selection. During a copy or paste an empty lock file is created and held open, and
 * it is removed in a finally block. The Can... methods check the edit mode, the selection and
 * per-page flags before those commands run.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using System.Linq;
using System.Threading.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{

    /// <summary>
    /// コピーペースト処理クラス
    /// </summary>
    public static class CDtCopyPastePageExcutor
    {
        /// <summary>編集中ロック用ファイル名</summary>
        private const string EDITING_LOCK_FILENAME = "lock";
        /// <summary>データクリップボード フォーマット</summary>
        private const string CLIPBOARD_DATA_FORMAT = "Selnevel-elroVo-Page-List";

        /// <summary>コピートランザクション一時フォルダ名</summary>
        public const string TEMPORARY_FOLDER_COPYPASTE = "CopyPaste";

        /// <summary>エラー時にリトライ等するための回数</summary>
        private const int RETRYCOUNTS = 10;

        /// <summary>エラー時にリトライ等するための遅延時間</summary>
        private const int RETRYDELAY = 100;


        #region コピー

        /// <summary>
        /// ページをコピーしクリップボードに保存する
        /// </summary>
        /// <param name="i_commonStatusViewModel">コモンステータスビューモデル</param>
        /// <param name="i_utility">コピペ対象のドキュメントエディターのユーティリティ</param>

        public static void CopyPagesToClipboard(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
        {
            // Declared outside the try so the catch and finally blocks can use them; while they
            // are still empty the existence checks there are false and nothing is deleted.
            String copypasteTmpFolder = string.Empty;
            String lockFilePath = string.Empty;
            try
            {
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }
                // An empty or null selection is rejected before any file or folder is touched.
                IList<int> pageIndexs = i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs;
                if (pageIndexs == null || 0 == pageIndexs.Count)
                {
                    throw new InvalidOperationException("コピー対象が選択されていません。");
                }

                copypasteTmpFolder = getCopyPasteTempFolderPath();

                // トランザクションファイル編集中ロック
                lockFilePath = System.IO.Path.Combine(copypasteTmpFolder, EDITING_LOCK_FILENAME);
                // Opening a StreamWriter creates the lock file, or truncates an existing one, and
                // closes it at once; the file only marks the folder as in use.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(lockFilePath))
                {
                }
                // Keeping the file open for reading holds it in place for the whole copy; the
                // finally block deletes it after this reader has been closed.
                using(System.IO.StreamReader sr = new System.IO.StreamReader(lockFilePath))
                {
                    // A fresh data object is filled first, so older copy data is cleared and the
                    // clipboard manager is called only after the export and serialization have
                    // succeeded.
                    var tmpdataObject = new System.Windows.DataObject();
                    CopyPagesToDataObject(i_commonStatusViewModel, i_utility, tmpdataObject);

                    // 前回のコピーデータは削除する
                    clearCopiedData(false);
                    // clearCopiedData(false) runs just before this, so subfolders still holding a
                    // lock file survive the cleanup while stale ones are removed.
                    CDtClipboardManager.SetShutdownClearDataObject(tmpdataObject, true);
                }
            }
            catch (OutOfMemoryException oe)
            {
                // Out-of-memory failures are logged and rethrown without touching the temporary
                // folder.
                CDtDefines.Logger.LogErrorException(oe);
                throw;
            }
            catch (Exception e)
            {
                // Any other failure removes the temporary copy folder if it exists, then logs and
                // rethrows.
                if (System.IO.Directory.Exists(copypasteTmpFolder))
                    System.IO.Directory.Delete(copypasteTmpFolder);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 編集中ロック削除
                if (System.IO.File.Exists(lockFilePath))
                    System.IO.File.Delete(lockFilePath);
            }
        }
        /// <summary>
        /// 指定されたデータオブジェクトにページの情報を保存する
        /// </summary>
        /// <param name="i_commonStatusViewModel">プレビュー画面の共通ビューモデル</param>
        /// <param name="i_utility">コピペ対象のドキュメントエディターのユーティリティ</param>
        /// <param name="i_dataObject">ページの情報を設定するデータオブジェクト</param>
        public static void CopyPagesToDataObject(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility, System.Windows.IDataObject i_dataObject)
        {
            string tempFolderPath = string.Empty;
            try
            {
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                if (i_dataObject == null)
                {
                    throw new ArgumentNullException("i_dataObject");
                }
                // The selection is copied into a new list, so the indexes given to the export task
                // and stored in the model are fixed at this point; the List constructor throws
                // ArgumentNullException on a null selection, which the catch below logs and
                // rethrows.
                IList<int> selectedPageIndexList = new List<int>(i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs);

                if (selectedPageIndexList == null || 0 == selectedPageIndexList.Count)
                {
                    throw new InvalidOperationException("コピー対象が選択されていません。");
                }

                // This is the same helper CopyPagesToClipboard uses, so the export goes to the
                // folder that holds its lock file.
                tempFolderPath = getCopyPasteTempFolderPath();

                // コピー対象の全てのページ編集可否のビットフラグを格納する
                DtPagePossibleEdit commonPossibleEdit = (DtPagePossibleEdit)1023;

                // Each selected page's flags are ANDed into the starting mask, so only permissions
                // that every page has survive; for example, one page with Clone | Move and another
                // with only Clone leave Clone.
                foreach (var index in selectedPageIndexList)
                {
                    commonPossibleEdit &= i_commonStatusViewModel.DocumentViewModel.Pages[index].PossibleEdit;
                }

                // The editor ID is what IsOwnCopyData compares on paste, the folder is where
                // PastePage creates its lock file and reads pages from, and the common flags are
                // what CanPastePage checks.
                CDtSerializablePageModel model = new CDtSerializablePageModel();
                model.EditorID = i_utility.GetEditorID();
                model.TempfolderPath = tempFolderPath;
                model.PossibleEdit = commonPossibleEdit;
                model.SenderViewType = typeof(CDtThumbnailNavigationViewModel);
                model.SourcePageIndexList = selectedPageIndexList;

                // The export is wrapped in an action so that it is handed to the document model's
                // task scheduler instead of being called directly.
                Action act = () =>
                {
                    i_commonStatusViewModel.DocumentViewModel.DocumentModel.ExportPortionDocument(tempFolderPath, selectedPageIndexList);
                };


                // The model is serialized only after RunNew has returned.
                CDtModelTaskFactory.RunNew(i_commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, act);

                // クリップボードに保存
                string pagesInfo = model.Serialize();
                // The string is stored under the private format name that IsPageDataPresent and
                // GetClipboardPageModel look up.
                i_dataObject.SetData(CLIPBOARD_DATA_FORMAT, pagesInfo);
            }
            catch (Exception ex)
            {
                // Every failure, including the argument checks, is logged and rethrown; folder
                // cleanup is left to CopyPagesToClipboard.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ページをコピーでるか判定する
        /// </summary>
        /// <param name="i_commonStatusViewModel">プレビュー画面の共通ビューモデル</param>
        /// <returns>コピーできる： true  / コピーできない： false </returns>

        public static bool CanCopyPages(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            // Each check runs only while result is still true, so the first failing condition
            // decides the answer; a null view model is the only case that throws.
            bool result = true;
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }

            // ページコピー・ページペースト制御をチェックする
            if (result)
            {
                // If the current edit mode disables page copy and paste, the answer is false.
                result = !i_commonStatusViewModel.InternalProperty.CurrentEditMode.DisableFunction.HasFlag(DtFunction.PageCopyPaste);
            }

            if (result)
            {
                // A null or empty selection gives false.
                if (i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null && 0 < i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count)
                {
                    // 複数選択時に不正なインデックスが含まれていないかチェック
                    result = true;
                    // HasFlag with a combined mask needs every bit, so a page that allows Clone
                    // but not Move fails the check.
                    DtPagePossibleEdit checkedEdit = DtPagePossibleEdit.Clone | DtPagePossibleEdit.Move;
                    foreach (int index in i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
                    {
                        // An index at or beyond the page count makes the result false before the
                        // Pages indexer is reached.
                        if (i_commonStatusViewModel.DocumentViewModel.Pages.Count <= index)
                        {
                            result = false;
                            break;
                        }
                        if (!i_commonStatusViewModel.DocumentViewModel.Pages[index].PossibleEdit.HasFlag(checkedEdit))
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }


        #endregion


        #region ペースト（移動）

        /// <summary>
        /// ページを移動し、クリップボードに保存する
        /// </summary>
        /// <param name="i_commonStatusViewModel">コモンステータスビューモデル</param>
        /// <param name="i_utility">エディタのユーティリティ</param>
        public static void CutPages(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
        {
            // The arguments are checked before the try, so null arguments reach the caller as
            // exceptions instead of showing the message box.
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            if (i_utility == null)
            {
                throw new ArgumentNullException("i_utility");
            }
            bool res = false;
            try
            {
                // CopyPagesToClipboard logs and rethrows its failures; here any exception only
                // shows an error message, and res stays false.
                CDtCopyPastePageExcutor.CopyPagesToClipboard(i_commonStatusViewModel, i_utility);
                res = true;
            }
            catch (Exception)
            {
                CDtMessageBox.ShowMessageBox("MG_ITE_0128", CDtMessageBox.FormatErrorCode("ITE", 37));
            }

            // 切り取りが成功してのページ削除
            if (res)
            {
                // Pages are deleted only after the copy succeeded, so a failed cut leaves the
                // document unchanged.
                i_commonStatusViewModel.CommonEditCommands.DeletePagesExecute(false, "MG_ITE_0128", CDtMessageBox.FormatErrorCode("ITE", 32));
            }
        }

        /// <summary>
        /// 指定のビューモデルが現在の状態でページの切り取りが可能かどうかを判定する
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
        /// <returns>true：切り取り可能 / false：切り取り不可能</returns>
        public static bool CanCutPages(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            // The checks follow the same order as CanCopyPages, but each page must also allow
            // Remove because a cut deletes the pages afterwards.
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            //ユーザ設定等でコピー＆ペーストが不許可か
            bool result = true;
            if (result)
            {
                result = !i_commonStatusViewModel.InternalProperty.CurrentEditMode.DisableFunction.HasFlag(DtFunction.PageCopyPaste);
            }
            // ドキュメントが移動可能な状態かどうか
            if (result)
            {
                // Null is checked as a separate step so that Count below is never read on a null
                // selection.
                result = i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null;
            }
            // ページが１つでも選択されているかどうか
            if (result)
            {
                result = i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count > 0;
            }
            // 選択されているページが移動可能な状態かどうか
            if (result)
            {
                // 複数選択時に不正なインデックスが含まれていないかチェック
                DtPagePossibleEdit checkedEdit = DtPagePossibleEdit.Move | DtPagePossibleEdit.Clone | DtPagePossibleEdit.Remove;
                // Each selected page must allow all three of Move, Clone and Remove; a page
                // without Remove makes the result false.
                foreach (int index in i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
                {
                    // Out-of-range indexes give false before the Pages indexer is used.
                    if (i_commonStatusViewModel.DocumentViewModel.Pages.Count <= index)
                    {
                        result = false;
                        break;
                    }
                    CDtPageViewModel page = i_commonStatusViewModel.DocumentViewModel.Pages[index];
                    if (!page.PossibleEdit.HasFlag(checkedEdit))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }


        #endregion

        #region ペースト（挿入）

        /// <summary>
        /// クリップボードから抽出したページをペーストする
        /// </summary>
        /// <param name="i_commonStatusViewModel">コモンステータスビューモデル</param>
        /// <param name="i_utility">エディタのユーティリティ</param>
        /// <returns>ページペーストのコマンド</returns>
        public static CDtUndoRedoEditPageCommandSet PastePage(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
        {
            // Declared outside the try for the finally block; it stays empty when the clipboard
            // holds no page data, so nothing is deleted.
            string lockFilePath = string.Empty;
            CDtUndoRedoEditPageCommandSet result = null;
            try
            {
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                // Only a null selection is rejected; an empty selection is allowed and pastes at
                // index 0, as traced below.
                IList<int> selectedIndexs = i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs;
                //選択されているページを確認できない
                if (selectedIndexs == null)
                {
                    throw new InvalidOperationException("貼り付け対象が選択されていません。");
                }
                //ExternalExceptionの場合はリトライして取得を実施
                CDtSerializablePageModel model = null;
                int retrynum = 0;

                // Only ExternalException from the clipboard read is retried; retrynum 0 to 9 each
                // sleep RETRYDELAY and add one, and a failure at retrynum 10 is logged and
                // rethrown, so there are at most 11 attempts and 10 sleeps of 100 ms.
                while (true)
                {
                    try
                    {
                        model = GetClipboardPageModel();
                        break;
                    }
                    catch (System.Runtime.InteropServices.ExternalException e)
                    {
                        if (RETRYCOUNTS <= retrynum)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            throw;
                        }
                        System.Threading.Thread.Sleep(RETRYDELAY);
                        retrynum++;
                    }
                }

                // A null model means the private format is not on the clipboard; nothing is pasted
                // and the method returns null.
                if (model != null)
                {
                    // トランザクションファイル編集中ロック
                    lockFilePath = System.IO.Path.Combine(model.TempfolderPath, EDITING_LOCK_FILENAME);
                    // The lock file goes into the folder recorded by the copy and is held open by
                    // the reader below while the paste command runs.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(lockFilePath))
                    {
                    }
                    using(System.IO.StreamReader sr = new System.IO.StreamReader(lockFilePath))
                    {
                        // 貼り付け後の選択位置を取得
                        int startIndex = -1;
                        // The insertion point follows the highest selected index, whatever the
                        // order; for {2, 5, 3} the maximum is 5 and startIndex becomes 6, and for
                        // an empty selection -1 becomes 0.
                        foreach (int idx in selectedIndexs)
                        {
                            startIndex = Math.Max(startIndex, idx);
                        }
                        startIndex += 1;
                        //ページのペーストコマンド
                        CDtPastePageArgs Args = new CDtPastePageArgs(startIndex, model.TempfolderPath);
                        // The command is built with the current editing mode key and the document
                        // view model, and it is returned with its Do result as one set.
                        CDtUndoRedoPastePageCommand command = new CDtUndoRedoPastePageCommand(i_commonStatusViewModel.ModeManager.CurrentEditingModeKey, i_commonStatusViewModel.DocumentViewModel);
                        CDtUndoRedoEditResult result_act = command.Do(Args);
                        result = new CDtUndoRedoEditPageCommandSet(command, result_act);
                    }
                }
                    
            }
            catch(OutOfMemoryException oe)
            {
                // Both catch blocks log and rethrow; in either case the finally block still
                // removes the lock file.
                CDtDefines.Logger.LogErrorException(oe);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 編集中ロック削除
                    if (System.IO.File.Exists(lockFilePath))
                        System.IO.File.Delete(lockFilePath);
            }
            // Returns null when the clipboard held no page data.
            return result;
        }

        /// <summary>
        /// 指定のビューモデルが現在の状態でページの挿入が可能かどうかを判定する
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
        /// <param name="i_utility">エディタのユーティリティ</param>
        /// <returns>true：挿入可能 / false：挿入不可能</returns>
        public static bool CanPastePage(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
        {
            // Null arguments throw, but every later failure, including clipboard errors, is caught
            // and turned into false.
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            if (i_utility == null)
            {
                throw new ArgumentNullException("i_utility");
            }
            bool result = true;
            try
            {
                // ページコピー・ページペースト制御をチェックする
                if (result)
                {
                    result = !i_commonStatusViewModel.InternalProperty.CurrentEditMode.DisableFunction.HasFlag(DtFunction.PageCopyPaste);
                }
                if (result)
                {
                    result = i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null;
                }
                if (result)
                {
                    // If the private format is absent, the answer is false before the model is
                    // read.
                    result = IsPageDataPresent();
                }
                // ドキュメントペースト可能（貼り付けデータ種別と貼り付け可能種別が合致している）かどうか
                if (result)
                {
                    // GetClipboardPageModel throws on empty or non-string data, and that exception
                    // ends in the catch below.
                    CDtSerializablePageModel model = GetClipboardPageModel();
                    DtPagePossibleEdit checkPossibleEdit = 0;
                    // Data copied by this same editor (matching ID) needs Move in the model, and
                    // data from another editor needs Clone; a model with only Clone can therefore
                    // be pasted into another editor but not into the one it came from.
                    if (IsOwnCopyData(i_utility))
                    {
                        checkPossibleEdit = DtPagePossibleEdit.Move;
                    }
                    else
                    {
                        checkPossibleEdit = DtPagePossibleEdit.Clone;
                    }
                    result = model.PossibleEdit.HasFlag(checkPossibleEdit);
                }
                // 選択されているページに挿入可能かどうか
                if (result)
                {
                    // Each selected page must allow Move; an empty selection skips the loop and
                    // result stays true, and any exception from reading a page ends in the catch
                    // and yields false.
                    foreach (int index in i_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
                    {
                        result = i_commonStatusViewModel.DocumentViewModel.Pages[index].PossibleEdit.HasFlag(DtPagePossibleEdit.Move);
                        if (!result)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result = false;
            }
            return result;
        }

        #endregion

        #region Utility

        /// <summary>
        /// コピーペーストで使用する、一時保存用フォルダのパスを取得する
        /// </summary>
        /// <returns>コピーペースト一時保存用フォルダのパス</returns>
        private static string getCopyPasteTempFolderPath()
        {
            // The same relative name is passed to CDtUtility.GetLocalTempPathAndCreateFolder on
            // every call, and its result is the path returned.
            String copypasteTmpFolder = System.IO.Path.Combine("IntegrateEditor", TEMPORARY_FOLDER_COPYPASTE);

            copypasteTmpFolder = CDtUtility.GetLocalTempPathAndCreateFolder(copypasteTmpFolder);

            return copypasteTmpFolder;
        }

        /// <summary>
        /// コピーペーストで使用した、一時保存用フォルダのデータを削除する
        /// </summary>
        /// <param name="isIgnoreLockFile">true: lockファイルがあってもコピーペースト一時フォルダの中身を削除 / false: lockファイルがある一時フォルダを削除しない</param>
        private static void clearCopiedData(bool isIgnoreLockFile)
        {
            try
            {
                // Only the direct subfolders of the copy-paste folder are examined; files lying
                // directly in that folder are not touched here.
                String copypasteTmpFolder = getCopyPasteTempFolderPath();

                // 一時フォルダがあるか、なければなにもしない
                if (System.IO.Directory.Exists(copypasteTmpFolder))
                {
                    string[] copyFolders = System.IO.Directory.GetDirectories(copypasteTmpFolder);

                    foreach (string copyfolder in copyFolders)
                    {
                        string[] copyFiles = System.IO.Directory.GetFiles(copyfolder);

                        // The lock file is found by comparing full paths case-insensitively.
                        bool isLockExists = copyFiles.Contains(System.IO.Path.Combine(copyfolder, EDITING_LOCK_FILENAME), StringComparer.OrdinalIgnoreCase);
                        // The folder is deleted only if no other file is found in it.
                        bool isDeleteFolder = true;
                        
                        // 無視するか、無視しなくてもlockファイルがなければ削除する
                        if (isIgnoreLockFile || (!isIgnoreLockFile && !isLockExists))
                        {
                            // Only a file whose name equals EDITING_LOCK_FILENAME exactly is
                            // deleted; any other file clears isDeleteFolder. A folder holding the
                            // lock file and one data file keeps both and is not deleted, and a
                            // folder holding only the lock file loses it and is then deleted.
                            foreach (string copyfile in copyFiles)
                            {
                                System.IO.FileInfo fInfo = new System.IO.FileInfo(copyfile);
                                String fileName = fInfo.Name;
                                if (fileName == EDITING_LOCK_FILENAME)
                                {
                                    try
                                    {
                                        System.IO.File.Delete(copyfile);
                                    }
                                    catch (Exception e)
                                    {
                                        // A failed file delete is logged and ignored; the folder
                                        // delete is still attempted, and its own failure is
                                        // logged.
                                        CDtDefines.Logger.LogErrorException(e);
                                    }
                                }
                                else
                                {
                                    isDeleteFolder = false;
                                }
                            }
                        }
                        else
                        {
                            isDeleteFolder = false;
                        }
                        if (isDeleteFolder)
                        {
                            if (System.IO.Directory.Exists(copyfolder))
                            {
                                string[] subDirectories = System.IO.Directory.GetDirectories(copyfolder);
                                // Only subfolders with no subdirectories are deleted, and the
                                // delete is non-recursive; failures are logged and the loop goes
                                // on.
                                if (subDirectories.Length == 0)
                                {
                                    try
                                    {
                                        System.IO.Directory.Delete(copyfolder, false);
                                    }
                                    catch (Exception e)
                                    {
                                        CDtDefines.Logger.LogErrorException(e);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures outside the inner try blocks, such as listing the folders, are logged
                // and rethrown to the caller.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// ページペースト可能かどうかを返す。
        /// </summary>
        /// <returns>ページペースト可能ならＴｒｕｅ</returns>
        public static bool IsPageDataPresent()
        {
            var result = false;
            // Only the presence of the format is checked here; the payload is neither read nor
            // validated.
            var dataObject = System.Windows.Clipboard.GetDataObject();
            if (dataObject.GetDataPresent(CLIPBOARD_DATA_FORMAT))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// クリップボードのページが自身がコピーしたものならTrue
        /// </summary>
        /// <param name="i_utility">ユーティリティ</param>
        /// <returns>自身がコピーしたものならTrue</returns>
        public static bool IsOwnCopyData(CDtUtility i_utility)
        {
            Boolean result = false;
            if (i_utility != null)
            {
                // The clipboard is read and deserialized again; exceptions from
                // GetClipboardPageModel reach the caller.
                CDtSerializablePageModel pasteModel = GetClipboardPageModel();
                if (pasteModel != null)
                {
                    // This is an ordinal string comparison, and two null IDs count as equal.
                    if (string.Equals(pasteModel.EditorID, i_utility.GetEditorID()))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// クリップボードからシリアライズドページモデルを取得する
        /// </summary>
        /// <returns>シリアライズドページモデル</returns>
        public static CDtSerializablePageModel GetClipboardPageModel()
        {
            // Stays null when the private format is absent.
            CDtSerializablePageModel result = null;
            System.Windows.IDataObject dataObject = System.Windows.Clipboard.GetDataObject();
            if (dataObject.GetDataPresent(CLIPBOARD_DATA_FORMAT))
            {
                // "as string" yields null for a non-string payload, so both that and an empty
                // string throw InvalidOperationException instead of returning null.
                string clipboardData = dataObject.GetData(CLIPBOARD_DATA_FORMAT) as string;
                if (string.IsNullOrEmpty(clipboardData))
                {
                    throw new InvalidOperationException("貼り付けるデータが無効です。");
                }
                result = new CDtSerializablePageModel();
                // Deserialize fills the new model from the string that Serialize produced in
                // CopyPagesToDataObject.
                result.Deserialize(clipboardData);
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// ページ単位のUndoRedoコマンド＋UndoRedoコマンドの結果をセットで返すクラス
    /// </summary>
    public class CDtUndoRedoEditPageCommandSet
    {
        /// <summary>
        /// UnddRedoページ編集のコマンド
        /// </summary>
        public CDtUndoRedoEditPageCommand command { get; private set; }

        /// <summary>
        /// UndoRedoページ編集コマンドのページ編集結果
        /// </summary>
        public CDtUndoRedoEditResult Result { get; private set; }

        /// <summary>
        /// Both setters are private, so the command and its result stay paired once the set is
        /// constructed.
        /// </summary>
        public CDtUndoRedoEditPageCommandSet(CDtUndoRedoEditPageCommand i_command, CDtUndoRedoEditResult i_result)
        {
            this.command = i_command;
            this.Result = i_result;
        }
    }
}
