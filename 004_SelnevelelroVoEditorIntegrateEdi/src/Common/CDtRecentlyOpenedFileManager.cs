/*
 * Keeps two process-wide lists, pinned files and recently opened files, and loads them from and
 * saves them to an XML file under the local application data folder. Initialize must run first. It
 * creates the lists once and then either reads the stored history or, when storing history is
 * turned off, clears the file and the jump list. After changing the lists, the add, remove and pin
 * operations call update, which rewrites the XML file and raises Updated.
 * GetRecentlyOpenedFileList merges both lists for display, with pinned entries first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ファイルを開いた履歴の情報を管理する
    /// </summary>
    class CDtRecentlyOpenedFileManager
    {
        /// <summary>
        /// Guards the static lists and the XML reads and writes. It is static, so every manager
        /// instance shares it.
        /// </summary>
        private static object s_lockObject = new object();

        #region property

        /// <summary>
        /// Static, so all manager instances see the same lists. SetPin puts the same object into
        /// both lists, so a pinned entry found through one list is the entry held in the other.
        /// </summary>
        private static Collection<CDtRecentlyOpenedFileInfo> s_PinnedFileInfoList;
        private static Collection<CDtRecentlyOpenedFileInfo> s_RecentlyOpenedFileInfoList;

        /// <summary>
        /// Built on first use by isIgnoreFilePlace and kept for the rest of the process.
        /// </summary>
        private static Collection<string> s_IgnoreFolderPathList = null;

        #endregion

        /// <summary>
        /// 最近開いたファイルの更新した時
        /// </summary>
        public event EventHandler Updated;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtRecentlyOpenedFileManager()
        {
        }


        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        internal void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The body runs only once per process. After the lists exist, later calls do
                // nothing, even if the storage setting has since changed.
                if (s_PinnedFileInfoList == null ||
                    s_RecentlyOpenedFileInfoList == null)
                {
                    s_PinnedFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();
                    s_RecentlyOpenedFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();

                    if (CDtRecentlyOpenedFileCommonSettings.IsStoredRecentlyOpenedFile() == true)
                    {
                        lock (s_lockObject)
                        {
                            // Read replaces both freshly created lists through its out parameters.
                            CDtRecentlyOpenedFileXmlSettings.Read(out s_PinnedFileInfoList, out s_RecentlyOpenedFileInfoList);
                        }
                        CDtJumpListManager.Initialize();
                    }
                    else
                    {
                        // When history is not stored, the lists stay empty, and the saved file and
                        // jump list are cleared.
                        cleanup();
                        CDtJumpListManager.Cleanup();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 最近開いたファイルの履歴一覧を取得する
        /// </summary>
        /// <returns>ピン止め情報一覧＋最近開いたファイルの履歴一覧</returns>
        internal Collection<CDtRecentlyOpenedFileInfo> GetRecentlyOpenedFileList()
        {
            var result = new Collection<CDtRecentlyOpenedFileInfo>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                lock (s_lockObject)
                {
                    //- 最後に開いたファイルを表示する一覧の上部にピン止め情報を表示する
                    foreach (var pinInfo in s_PinnedFileInfoList)
                    {
                        result.Add(pinInfo);
                    }
                    // Recent entries with Pin set are skipped. SetPin places that same object in
                    // the pinned list, so without this filter a pinned file would be listed twice.
                    foreach (var openInfo in s_RecentlyOpenedFileInfoList)
                    {

                        //ピン止めの設定あり（過去に固定し、削除済み）だけのファイルの履歴は除いた情報が渡される
                        if (openInfo.Pin != true)
                        {
                            result.Add(openInfo);
                        }
                    }
                }

                // The result is a new collection, so callers can change it without touching the
                // stored lists, although the entries themselves are shared.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}",
                    result);
            }
        }

        /// <summary>
        /// 引数のファイル情報を最近開いたファイルの履歴に登録する。
        /// </summary>
        /// <param name="currentOpenedFileInfo">開いたファイルの情報</param>
        internal void AddFileInfo(CDtRecentlyOpenedFileInfo currentOpenedFileInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", currentOpenedFileInfo);

                // When history storage is turned off, nothing is recorded, saved, sent to the jump
                // list or announced through Updated.
                if (CDtRecentlyOpenedFileCommonSettings.IsStoredRecentlyOpenedFile() == true)
                {
                    lock (s_lockObject)
                    {
                        // 登録除外フォルダを開いた履歴は登録しない
                        if (isIgnoreFilePlace(currentOpenedFileInfo) == true)
                        {
                            return;
                        }

                        // There are three cases. If no match is found, the new info goes to the
                        // top. If a match is found and is not pinned, the old entry is replaced by
                        // the new one at the top. If a match is found and is pinned, the list is
                        // left unchanged, so the pinned object keeps its place.
                        var fileInfo = FindSameFileInfo(currentOpenedFileInfo, s_RecentlyOpenedFileInfoList);
                        if (fileInfo == null)
                        {
                            // ない場合は、引数の情報を履歴情報一覧の先頭に登録する。
                            s_RecentlyOpenedFileInfoList.Insert(0, currentOpenedFileInfo);
                        }
                        else if (fileInfo.Pin != true)
                        {
                            // ある場合は、一覧から削除する。先頭に新規の情報を登録する。
                            s_RecentlyOpenedFileInfoList.Remove(fileInfo);
                            s_RecentlyOpenedFileInfoList.Insert(0, currentOpenedFileInfo);
                        }

                        // ファイルを開いた上限の件数を超えた履歴情報は後方から削除する。
                        for (var i = s_RecentlyOpenedFileInfoList.Count - 1; i >= CDtRecentlyOpenedFileCommonSettings.LIST_MAX; i--)
                        {
                            s_RecentlyOpenedFileInfoList.RemoveAt(i);
                        }

                        // The jump list receives every accepted open, including one for a pinned
                        // file whose entry was not moved.
                        CDtJumpListManager.AddJumpTask(currentOpenedFileInfo);
                    }

                    // update runs after the lock block ends and takes the lock again itself for
                    // the write.
                    update();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定したファイル情報を最近ファイルを開いた履歴から削除する。
        /// </summary>
        /// <param name="currentOpenedFileInfo">開いたファイルの情報</param>
        internal void RemoveFileInfo(CDtRecentlyOpenedFileInfo currentOpenedFileInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", currentOpenedFileInfo);

                lock (s_lockObject)
                {
                    // Only the first matching entry in each list is removed, because
                    // FindSameFileInfo stops at the first match. update then saves and raises
                    // Updated even if nothing matched.
                    removeFileInfo(currentOpenedFileInfo, s_RecentlyOpenedFileInfoList);
                    removeFileInfo(currentOpenedFileInfo, s_PinnedFileInfoList);
                }

                update();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファイルを開いた履歴情報一覧で指定した情報にピン止め情報の設定する
        /// </summary>
        /// <param name="currentOpenedFileInfo">ピン止めの設定をしたファイルの情報</param>
        /// <param name="pinOnOff">ピン止めの状態</param>
        internal void SetPin(CDtRecentlyOpenedFileInfo currentOpenedFileInfo, bool pinOnOff)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}",
                    currentOpenedFileInfo, pinOnOff);

                // Pinning works on the entry already in the recent list, not on the argument. That
                // object gets Pin set and is added to the pinned list, so both lists then hold the
                // same object.
                var recentlyInfo = FindSameFileInfo(currentOpenedFileInfo, s_RecentlyOpenedFileInfoList);
                if (recentlyInfo != null)
                {
                    // Nothing changes when the entry already has the requested pin state, but
                    // update below still runs.
                    if (recentlyInfo.Pin != pinOnOff)
                    {
                        var pinnedInfo = FindSameFileInfo(recentlyInfo, s_PinnedFileInfoList);
                        if (pinOnOff == true)
                        {
                            recentlyInfo.Pin = true;
                            if (pinnedInfo == null)
                            {
                                s_PinnedFileInfoList.Add(recentlyInfo);
                            }
                        }
                        else
                        {
                            recentlyInfo.Pin = false;
                            if (pinnedInfo != null)
                            {
                                s_PinnedFileInfoList.Remove(pinnedInfo);
                            }
                        }
                    }
                }
                else
                {
                    // For a file that is no longer in the recent list, only unpinning has an
                    // effect. A pin request for such a file changes nothing, yet update below
                    // still saves and raises Updated.
                    if (pinOnOff != true)
                    {
                        //ない万が一の対策
                        var pinnedInfo = FindSameFileInfo(currentOpenedFileInfo, s_PinnedFileInfoList);
                        if (pinnedInfo != null)
                        {
                            s_PinnedFileInfoList.Remove(pinnedInfo);
                        }
                    }
                }

                update();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファイルを開いた情報を作成する
        /// </summary>
        /// <param name="filePath">1ファイル名</param>
        /// <returns>1ファイルを開いた情報</returns>
        internal static CDtRecentlyOpenedFileInfo CreateFileInfo(string filePath)
        {
           // Plain file paths become Windows-folder entries. Those are the only kind that
           // isIgnoreFilePlace checks against the temp and internet-cache folders.
           return new CDtRecentlyOpenedWindowsFolderFileInfo(filePath);
        }

        /// <summary>
        /// ファイルを開いた情報を作成する
        /// </summary>
        /// <param name="libraryFileData">指定フォルダで情報取得したファイル情報</param>
        /// <param name="fileName">1ファイル名</param>
        /// <returns>1ファイルを開いた情報</returns>
        internal static CDtRecentlyOpenedFileInfo CreateFileInfo(CDtLibraryFileData libraryFileData, string fileName)
        {
           return CDtRecentlyOpenedLibraryFileInfo.Create(libraryFileData, fileName);
        }

        /// <summary>
        /// ファイルを開いた情報を作成する
        /// </summary>
        /// <param name="t4FileData">T4ライブラリのファイル情報</param>
        /// <param name="fileName">1ファイル名</param>
        /// <returns>1ファイルを開いた情報</returns>
        internal static CDtRecentlyOpenedFileInfo CreateFileInfo(CDtT4FileData t4FileData, string fileName)
        {
            return new CDtRecentlyOpenedT4FileInfo(t4FileData, fileName);
        }

        #endregion


        #region private function

        /// <summary>
        /// ファイルを開いた情報と同じデータがあるか探す
        /// </summary>
        /// <param name="currentfileInfo">ファイルを開いた情報</param>
        /// <param name="fileInfoList">ファイルを開いた情報一覧</param>
        /// <returns>確認結果</returns>
        internal static CDtRecentlyOpenedFileInfo FindSameFileInfo(CDtRecentlyOpenedFileInfo currentfileInfo,
            Collection<CDtRecentlyOpenedFileInfo> fileInfoList)
        {
            // Returns the first entry whose own IsSameFile accepts the argument, or null when
            // nothing matches or the list is empty. The comparison uses the list entry's override,
            // not the argument's.
            CDtRecentlyOpenedFileInfo result = null;
            foreach (var info in fileInfoList)
            {
                if (info.IsSameFile(currentfileInfo))
                {
                    result = info;
                    break;
                }
            }

            return result;
        }

        private void update()
        {
            lock (s_lockObject)
            {
                // Both lists are written together on every change, replacing the saved history.
                CDtRecentlyOpenedFileXmlSettings.Write(s_PinnedFileInfoList, s_RecentlyOpenedFileInfoList);
            }

            // Updated is raised after the lock block has ended and after the file has been
            // written.
            if (Updated != null)
            {
                Updated(this, EventArgs.Empty);
            }
        }


        private static void cleanup()
        {
            lock (s_lockObject)
            {
                // The saved file is cleared under the same lock that guards reads and writes.
                CDtRecentlyOpenedFileXmlSettings.WriteClear();
            }
        }


        private static void removeFileInfo(CDtRecentlyOpenedFileInfo currentOpenedFileInfo,
            Collection<CDtRecentlyOpenedFileInfo> fileInfoList)
        {
            CDtRecentlyOpenedFileInfo fileInfo = null;
            fileInfo = FindSameFileInfo(currentOpenedFileInfo, fileInfoList);
            if (fileInfo != null)
            {
                fileInfoList.Remove(fileInfo);
            }
        }


        private static bool isIgnoreFilePlace(CDtRecentlyOpenedFileInfo fileInfo)
        {
            var result = false;
            try
            {
                // Only Windows-folder entries can be ignored. Every other kind returns false.
                var windowsFileinfo = fileInfo as CDtRecentlyOpenedWindowsFolderFileInfo;
                if (windowsFileinfo != null)
                {
                    var filePlace = windowsFileinfo.FilePlace;
                    // Trailing backslashes are trimmed from both the file's folder and the ignore
                    // paths, so "C:\Temp\" and "C:\Temp" compare alike.
                    filePlace = filePlace.TrimEnd('\\');

                    if (s_IgnoreFolderPathList == null)
                    {
                        s_IgnoreFolderPathList = new Collection<string>();
                        // The ignore paths are the temp folder and the internet cache folder, read
                        // once on first use.
                        var list = new []
                        {
                            Path.GetTempPath(),
                            Environment.GetFolderPath(Environment.SpecialFolder.InternetCache),
                        };

                        foreach (var path in list)
                        {
                            s_IgnoreFolderPathList.Add(path.TrimEnd('\\'));
                        }
                    }

                    // 保存先フォルダが取得できていない場合、対象外とする
                    if (string.IsNullOrEmpty(filePlace) == true)
                    {
                        // An entry whose folder is empty is never recorded.
                        result = true;
                    }
                    else
                    {
                        foreach (var ignoreFilePlace in s_IgnoreFolderPathList)
                        {
                            // A prefix match that ignores case, so subfolders are caught too. With
                            // an ignore path "C:\Temp", a file in "c:\temp\sub" is ignored.
                            if (filePlace.StartsWith(ignoreFilePlace, StringComparison.OrdinalIgnoreCase) == true)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the file is treated as not ignored, so the open is
                // still recorded.
                CDtDefines.LogErrorException(ex);
            }
            return result;
        }
        #endregion


        private static class CDtRecentlyOpenedFileXmlSettings
        {
            private static string s_xmlFilePath;
            private const string FILE_NAME = "RecentlyOpenedFileList.xml";

            
            #region private funciton

            /// <summary>
            /// XMLファイルパスを返す
            /// </summary>
            /// <returns>XMLファイル名</returns>
            private static string getXmlFilePath()
            {
                // The path is worked out once and cached. The folder returned by
                // CIwAppEnvironment.GetLocalAppDataPath is created if it is missing, and the file
                // name is then appended.
                if (string.IsNullOrEmpty(s_xmlFilePath))
                {

                    var preferencesPath = CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor",
                        LocaleType.Current);

                    if (!Directory.Exists(preferencesPath))
                    {
                        Directory.CreateDirectory(preferencesPath);
                    }


                    s_xmlFilePath = preferencesPath + Path.DirectorySeparatorChar + FILE_NAME;

                }

                return s_xmlFilePath;
            }

            #endregion


            /// <summary>
            /// 最近開いたファイルの履歴をクリアする
            /// </summary>
            internal static void WriteClear()
            {
                // WriteClear, Write and Read all pass this cached path to
                // CDtCommonRecentlyOpenedFileXmlSettings. The first of them to run creates the
                // folder.
                CDtCommonRecentlyOpenedFileXmlSettings.WriteClear(getXmlFilePath());
            }

            /// <summary>
            /// 最近開いたファイルの履歴を保存する
            /// </summary>
            /// <param name="pinnedFileInfoList">ピン止め情報</param>
            /// <param name="recentlyOpenedFileInfoList">履歴情報</param>
            internal static void Write(Collection<CDtRecentlyOpenedFileInfo> pinnedFileInfoList,
                Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList)
            {
                CDtCommonRecentlyOpenedFileXmlSettings.Write(getXmlFilePath(), pinnedFileInfoList, recentlyOpenedFileInfoList, false);
            }

            /// <summary>
            /// 最近開いたファイルの履歴を読み込む
            /// </summary>
            /// <param name="pinnedFileInfoList">ピン止め情報</param>
            /// <param name="recentlyOpenedFileInfoList">履歴情報</param>
            internal static void Read(out Collection<CDtRecentlyOpenedFileInfo> pinnedFileInfoList,
                out Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList)
            {
                CDtCommonRecentlyOpenedFileXmlSettings.Read(getXmlFilePath(), out pinnedFileInfoList, out recentlyOpenedFileInfoList, false);
            }
        }
    }
}
