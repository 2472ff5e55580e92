/*
 * Puts the folder list behind a lock and provides the edits that the manager forwards: registering
 * files under a folder, removing files or whole folders, reading lists, updating a file's status
 * and result, moving a folder to a new path, and saving. Each method runs inside lock(this), so
 * calls on one handler run one at a time. Each method logs its exit in a finally block, so the
 * exit is logged even when an exception escapes. Of the methods here, only Save and
 * TakeOverAutoExecutionFileItems write to disk; the other edits stay in memory until a later save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// AEファイルリストを操作機能を提供するクラスを実装します。
    /// </summary>
    public class CDtAutoExecutionFilesHandler
    {
        /// <summary>
        /// ロガー用 クラス名。
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionFilesHandler";

        /// <summary>
        /// フォルダリストクラスインスタンス。<br/>
        /// </summary>
        private CDtAutoExecutionFolderList m_folderList;


        /// <summary>
        /// イベントハンドラクラスコンストラクタ。<br/>
        /// フィールドの初期化を行う。
        /// </summary>
        public CDtAutoExecutionFilesHandler()
        {
            // 各フィールドの初期化。
            this.m_folderList = new CDtAutoExecutionFolderList();
        }

        /// <summary>
        /// Save処理。<br/>
        /// フォルダ一覧情報をメモリからファイルに保存する。
        /// </summary>
        internal void Save()
        {
            // Writes the whole in-memory list while holding the lock, so no other method on this
            // handler can change it mid-write. The folder list itself skips the write when the
            // text content is unchanged.
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

            try
            {
                lock (this)
                {
                    if (this.m_folderList != null)
                    {
                        this.m_folderList.SaveFiles();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダパス項目に対し、引数に指定されたAE対象ファイル情報をフォルダアイテムのファイルアイテムリストに格納する。<br/>
        /// 所属するファイルアイテムリスト内に該当要素がなかった場合、追加する。
        /// </summary>
        /// <param name="i_folderPath">登録先フォルダパス。</param>
        /// <param name="i_fileList">登録対象ファイルリスト。</param>
        internal void SetAllFiles(string i_folderPath, IList<CDtAutoExecutionFileItem> i_fileList)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}" , i_folderPath, i_fileList);

            try
            {
                lock (this)
                {
                    // Looks the folder up by path with an ordinal, case-insensitive comparison;
                    // null means the path is not registered yet.
                    var folderItem = m_folderList.GetFolderItem(i_folderPath);

                    // For an existing folder, an incoming item is added only if no stored item has
                    // the same FileName ignoring case. With "A.pdf" stored, an incoming "a.PDF" is
                    // skipped and the stored item keeps its status and result.
                    if (folderItem == null)
                    {
                        //// フォルダが登録されていない場合

                        // フォルダアイテムを生成する。
                        CDtAutoExecutionFolderItem newFolderItem = new CDtAutoExecutionFolderItem();
                        // A new folder takes every incoming item without a duplicate check, so two
                        // items with the same name in i_fileList are both stored.
                        newFolderItem.FolderPath = i_folderPath;

                        // ファイルリストを作成
                        foreach (CDtAutoExecutionFileItem fileItem in i_fileList)
                        {
                            // 要素（ファイル名称）を追加
                            newFolderItem.AddFileItem(fileItem);
                        }
                        // The folder is appended only after its items are filled in; nothing is
                        // saved here.
                        this.m_folderList.Add(newFolderItem);
                    }
                    else
                    {
                        //// フォルダが登録されている場合

                        foreach (CDtAutoExecutionFileItem fileItem in i_fileList)
                        {
                            // 同一の要素が存在するかチェックする
                            if (!folderItem.FileItemList.Any(a => a.FileName.Equals(fileItem.FileName, StringComparison.OrdinalIgnoreCase)))
                            {
                                // 要素（ファイル名称）を追加
                                folderItem.AddFileItem(fileItem);
                            }
                        }
                    }

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定された情報と一致するファイルアイテムをフォルダアイテムのファイルアイテムリストから削除する。
        /// </summary>
        /// <param name="i_folderPath">削除対象フォルダパス。</param>
        /// <param name="i_fileList">削除対象ファイルリスト。</param>
        internal void DeleteAllFiles(string i_folderPath, IList<CDtAutoExecutionFileItem> i_fileList)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_folderPath, i_fileList);

            try
            {
                lock (this)
                {
                    var folderItem = m_folderList.GetFolderItem(i_folderPath);
                    if (folderItem != null)
                    {
                        // 指定ファイルリストの内、一致する要素を削除する。
                        foreach (CDtAutoExecutionFileItem fileItem in i_fileList)
                        {
                            // Presence is checked by FileName, but DeleteFileItem removes by
                            // Location. A removal therefore needs both a stored item with the same
                            // name and a stored item with the same Location. An unknown folder
                            // leaves everything unchanged.
                            if (folderItem.FileItemList.Any(a => a.FileName.Equals(fileItem.FileName, StringComparison.OrdinalIgnoreCase)))
                            {
                                // 要素（ファイル）を削除
                                folderItem.DeleteFileItem(fileItem);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定されたパスに合致するフォルダアイテムのファイルアイテムリストを取得する。
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス。</param>
        /// <returns>ファイルアイテムリスト。</returns>
        internal IList<CDtAutoExecutionFileItem> GetAllFiles(string i_folderPath)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}" , i_folderPath);

            // Starts as an empty list, so an unknown folder gives an empty result rather than
            // null.
            IList<CDtAutoExecutionFileItem> ret = new List<CDtAutoExecutionFileItem>();
            try
            {
                lock (this)
                {
                    var folderItem = this.m_folderList.GetFolderItem(i_folderPath);
                    if (folderItem != null)
                    {
                        // This is the folder's own collection, not a copy, so changes the caller
                        // makes to it alter the stored list and are written at the next save.
                        ret = folderItem.FileItemList;
                    }
                }

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
        }

        /// <summary>
        /// 引数に指定された情報と一致するファイルアイテムの実行ステータスを更新する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <param name="i_filePath">ファイルパス。</param>
        /// <param name="i_status">AE抽出状況。</param>
        /// <param name="i_result">AE結果（抽出状況）</param>
        internal void SetFileExecutionStatus(string i_folderPath, string i_filePath, DtAutoExecutionTaskStatus i_status,
            CDtAutoExecutionResult i_result)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_folderPath, i_filePath, i_status, i_result);

            try
            {
                lock (this)
                {
                    var folderItem = this.m_folderList.GetFolderItem(i_folderPath);
                    if (folderItem != null)
                    {
                        // The file is found by Location ignoring case, not by FileName. Only the
                        // first match is updated, and an unknown folder or path changes nothing.
                        var fileItem = folderItem.FileItemList.FirstOrDefault(item => item.Location.Equals(i_filePath, StringComparison.OrdinalIgnoreCase));
                        if (fileItem != null)
                        {
                            // The status is written as soon as the file is found, even when
                            // i_result is null.
                            fileItem.AutoExecutionTaskStatus = i_status;
                            // Result values are copied into the existing result object rather than
                            // replacing it, and only when both objects exist. The manager's
                            // three-argument overload passes null, so that overload changes the
                            // status alone.
                            if (fileItem.ExecutionResult != null && i_result != null)
                            {
                                fileItem.ExecutionResult.ExecutionTime = i_result.ExecutionTime;
                                fileItem.ExecutionResult.Detail = i_result.Detail;
                                fileItem.ExecutionResult.SavedPath = i_result.SavedPath;
                            }
                        }
                    }
                }

               
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダパスに格納されているAEファイルし、引数に指定されたAE抽出状況と一致するファイルのみ絞り込んで返す。
        /// </summary>
        /// <param name="i_targetFolder">対象フォルダパス。</param>
        /// <param name="i_status">対象AE抽出状況。</param>
        /// <returns>AEファイルリスト。</returns>
        internal IList<CDtAutoExecutionFileItem> GetFiles(string i_targetFolder, DtAutoExecutionTaskStatus i_status)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_targetFolder, i_status);

            try
            {
                lock (this)
                {
                    var folderItem = this.m_folderList.GetFolderItem(i_targetFolder);
                    // Returns a new list built by ToList, so adding or removing entries does not
                    // touch the stored collection, though the items themselves are shared. An
                    // unregistered folder makes the null-conditional yield null, unlike
                    // GetAllFiles.
                    return folderItem?.FileItemList.Where(fileItem => fileItem.AutoExecutionTaskStatus.Equals(i_status)).ToList();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダアイテムをフォルダリストから削除する。
        /// </summary>
        /// <param name="i_folderPath">削除対象フォルダパス。</param>
        internal void DeleteFolderItem(string i_folderPath)
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}" , i_folderPath);

            try
            {
                lock (this)
                {
                    var folderItem = this.m_folderList.GetFolderItem(i_folderPath);
                    if (folderItem != null)
                    {
                        // Remove matches by path again rather than by reference. The removal stays
                        // in memory until the next save.
                        this.m_folderList.Remove(folderItem);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定されたフォルダのパス情報を別のパス情報に書き換える。
        /// </summary>
        /// <param name="i_oldFolderPath">旧フォルダパス。</param>
        /// <param name="i_newFolderPath">新フォルダパス。</param>
        internal void TakeOverAutoExecutionFileItems(string i_oldFolderPath, string i_newFolderPath)
        {
            var methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}" , i_oldFolderPath, i_newFolderPath);

                lock (this)
                {
                    var folderItem = this.m_folderList.GetFolderItem(i_oldFolderPath);

                    if (folderItem != null)
                    {
                        // The folder keeps its items and only its path changes, so their statuses
                        // and results carry over to the new path.
                        folderItem.FolderPath = i_newFolderPath;

                        //Location情報を更新
                        foreach (var fileItem in folderItem.FileItemList)
                        {
                            // Each item's new Location is built from the new folder path and its
                            // current FileName. RenameFileItem then finds the first item with the
                            // old Location and resets FileName from the new path. Since it only
                            // changes properties, the loop's enumeration is not disturbed.
                            string newLocation = CDtUriPathUtility.Combine(i_newFolderPath, fileItem.FileName);
                            folderItem.RenameFileItem(fileItem.Location, newLocation);
                        }
                    }

                    // A save is attempted even when the old path was not registered.
                    if (this.m_folderList != null)
                    {
                        this.m_folderList.SaveFiles();
                    }
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
    }
}
