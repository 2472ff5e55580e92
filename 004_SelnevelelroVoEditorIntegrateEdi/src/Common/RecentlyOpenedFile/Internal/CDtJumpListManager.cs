/*
 * Keeps a custom Windows jump list category of recently opened files in step with an XML file
 * under the local app data folder, and turns a key from a jump-list launch back into startup
 * parameters. Initialize rebuilds the list from the XML. AddJumpTask moves or inserts an entry at
 * the top and trims the list to the maximum. Entries the user removes are dropped through the
 * event handler. All of these share the static JumpList, the file-info collection and the
 * task-to-info map under one lock. Each entry's JumpKey forms its task argument, and the three
 * info subclasses decide which entries count as the same file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal
{
    /// <summary>
    /// ジャンプリストを管理する
    /// </summary>
    public static class CDtJumpListManager
    {
        #region 定数
        private const string CLASS_NAME = "CDtJumpListManager";
        #endregion

        #region 変数
        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// ジャンプリスト
        /// </summary>
        private static JumpList s_JumpList = null;

        /// <summary>
        /// ジャンプリスト内のファイル情報
        /// </summary>
        private static Collection<CDtRecentlyOpenedFileInfo> s_JumpListFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();

        /// <summary>
        /// ジャンプタスクとファイル情報の対応
        /// </summary>
        private static Dictionary<JumpTask, CDtRecentlyOpenedFileInfo> s_Dictionary;

        /// <summary>
        /// アプリケーション起動パス
        /// </summary>
        private static string s_ApplicationPath = "";

        /// <summary>
        /// ジャンプリスト	表示タイプ
        /// </summary>
        private static DtJumpListDisplayType s_JumpListDisplayType = DtJumpListDisplayType.Original;

        /// <summary>
        /// PDFアイコン画像ファイルパス
        /// </summary>
        private static string s_pdfIconResourcePath = "";

        /// <summary>
        /// IWBアイコン画像ファイルパス
        /// </summary>
        private static string s_iwbIconResourcePath = "";
        #endregion

        #region クラス変数
        /// <summary>
        /// ジャンプリスト設定クラス
        /// </summary>
        internal static class CDtJumpListXmlSettings
        {
            /// <summary>
            /// ファイル名
            /// </summary>
            private const string FILE_NAME = "JumpList.xml";

            /// <summary>
            /// ファイルパス
            /// </summary>
            private static string s_xmlFilePath = "";

            /// <summary>
            /// パス取得
            /// </summary>
            /// <returns>ファイルパス</returns>
            private static string getXmlFilePath()
            {
                // The path is worked out on the first call only and cached; later calls return the
                // cached string without touching the disk.
                if (string.IsNullOrEmpty(s_xmlFilePath))
                {
                    // The folder is created if absent so the XML reader and writer always have a
                    // parent directory.
                    string tempPath = CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral);
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }

                    // For example, a data folder "X" gives "X" + separator + "JumpList.xml".
                    s_xmlFilePath = tempPath + Path.DirectorySeparatorChar + FILE_NAME;
                }

                return s_xmlFilePath;
            }

            /// <summary>
            /// 終了処理
            /// </summary>
            internal static void WriteClear()
            {
                // Empties the stored jump list file; Cleanup calls this when the custom category
                // is switched off.
                CDtCommonRecentlyOpenedFileXmlSettings.WriteClear(getXmlFilePath());
            }

            /// <summary>
            /// ジャンプリスト情報更新。
            /// </summary>
            /// <param name="recentlyOpenedFileInfoList">最近使ったファイルリスト情報</param>
            internal static void Write(Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList)
            {
                // An empty collection goes in the second position, so only the given list is
                // written; the list is passed as it stands, with the JumpKeys createJumpTask has
                // filled in.
                CDtCommonRecentlyOpenedFileXmlSettings.Write(getXmlFilePath(), new Collection<CDtRecentlyOpenedFileInfo>(), recentlyOpenedFileInfoList, true);
            }

            /// <summary>
            /// ジャンプリスト情報読み込み
            /// </summary>
            /// <param name="recentlyOpenedFileInfoList">最近使ったファイルリスト情報</param>
            internal static void Read(out Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList)
            {
                Collection<CDtRecentlyOpenedFileInfo> full = null;
                // The first output is read into a local and discarded; only the second list
                // reaches the caller.
                CDtCommonRecentlyOpenedFileXmlSettings.Read(getXmlFilePath(), out full, out recentlyOpenedFileInfoList, true);
            }
        }
        #endregion

        #region public関数

        #region 起動時の処理
        /// <summary>
        /// ジャンプリストを初期化する。
        /// </summary>
        internal static void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Runs only while no list has been built, so a second call after a successful one
                // does nothing.
                if (null == s_JumpList)
                {
                    lock (s_lockObject)
                    {
                        // 表示タイプ読み込み
                        s_JumpListDisplayType = CDtRecentlyOpenedFileCommonSettings.GetJumpListDisplayType();

                        // 表示タイプにOriginalが含まれるか
                        if (s_JumpListDisplayType.HasFlag(DtJumpListDisplayType.Original))
                        {
                            // A fresh collection, list and map are made together so indexes in
                            // JumpItems line up with positions in the file-info collection from
                            // the start.
                            s_JumpListFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();
                            s_JumpList = new JumpList();
                            // Entries the user removes from the taskbar menu are routed to
                            // onRemovedJumpTask so the collection and the XML lose them too.
                            s_JumpList.JumpItemsRemovedByUser += jumpItemsRemovedByUser;

                            // 最近使ったファイルに表示するかをセット
                            s_JumpList.ShowRecentCategory = s_JumpListDisplayType.HasFlag(DtJumpListDisplayType.OS);
                            s_Dictionary = new Dictionary<JumpTask, CDtRecentlyOpenedFileInfo>();

                            // ジャンプリスト情報を読み込む
                            CDtJumpListXmlSettings.Read(out s_JumpListFileInfoList);

                            // Each stored entry becomes one task in stored order, and its
                            // task-to-info pair is recorded for later removal lookups.
                            foreach (CDtRecentlyOpenedFileInfo fileInfo in s_JumpListFileInfoList)
                            {
                                JumpTask jt = createJumpTask(fileInfo);
                                if (jt != null)
                                {
                                    s_JumpList.JumpItems.Add(jt);
                                    s_Dictionary.Add(jt, fileInfo);
                                }
                            }

                            // Registers the rebuilt list with the running WPF application so
                            // Windows shows it.
                            JumpList.SetJumpList(Application.Current, s_JumpList);

                            // ジャンプリスト情報を更新
                            CDtJumpListXmlSettings.Write(s_JumpListFileInfoList);
                        }
                        else
                        {
                            // With the Original flag absent, Cleanup runs while s_JumpList is
                            // still null, which installs an empty list and clears the XML.
                            Cleanup();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
        
        #region 終了時の処理

        /// <summary>
        /// ジャンプリストを終了する。
        /// </summary>
        internal static void Cleanup()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // Acts only while s_JumpList is null, i.e. when Initialize has not built a custom
                // list.
                if (null == s_JumpList)
                {
                    lock (s_lockObject)
                    {
                        s_JumpListFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();
                        s_JumpList = new JumpList();
                        // An empty list is registered and applied so any custom category shown by
                        // Windows is emptied.
                        JumpList.SetJumpList(Application.Current, s_JumpList);

                        s_JumpList.JumpItems.Clear();
                        s_JumpList.Apply();

                        // Clears the stored XML too, so a later Initialize with the Original flag
                        // starts with no entries.
                        CDtJumpListXmlSettings.WriteClear();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region 最近開いたファイルの追加

        /// <summary>
        /// ジャンプリストにファイル情報を追加する
        /// </summary>
        /// <param name="currentOpenedFileInfo">ジャンプリスト登録情報</param>
        internal static void AddJumpTask(CDtRecentlyOpenedFileInfo currentOpenedFileInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", new object[] { currentOpenedFileInfo });

                // 削除タスクインデックス
                int removeIndex = -1;
                // A C# lock is re-entrant on the same thread, so the nested lock in
                // onRemovedJumpTask called below does not block.
                lock (s_lockObject)
                {
                    // 表示タイプにOriginalが含まれるか
                    if (s_JumpListDisplayType.HasFlag(DtJumpListDisplayType.Original))
                    {
                        // WPF raises JumpItemsRemovedByUser during Apply, so this first Apply lets
                        // user removals reach onRemovedJumpTask before the lookup and index below
                        // use the collection.
                        s_JumpList.Apply();
                        // A match takes over the old JumpKey so the task argument stays the same
                        // for the file, and its old position is removed so the file appears once.
                        CDtRecentlyOpenedFileInfo info = CDtRecentlyOpenedFileManager.FindSameFileInfo(currentOpenedFileInfo, s_JumpListFileInfoList);

                        if (info != null)
                        {
                            // 同じファイルのJumpKeyをセット
                            if (!string.IsNullOrEmpty(info.JumpKey))
                            {
                                currentOpenedFileInfo.JumpKey = info.JumpKey;
                            }

                            // 同じファイルのインデックス
                            removeIndex = s_JumpListFileInfoList.IndexOf(info);

                            // 同じファイルは削除
                            s_JumpListFileInfoList.Remove(info);
                        }

                        // 先頭に挿入
                        s_JumpListFileInfoList.Insert(0, currentOpenedFileInfo);

                        // createJumpTaskArgument always returns "/jump " followed by a key, so
                        // this task is not null in practice.
                        JumpTask jumpTask = createJumpTask(currentOpenedFileInfo);
                        if (jumpTask != null)
                        {
                            // removeIndex is the old position in the file-info collection; the
                            // same index is removed from JumpItems because both lists are kept in
                            // the same order. Example: the file was third (index 2), so item 2
                            // goes and the new task goes in at 0.
                            if (-1 != removeIndex && s_JumpList.JumpItems.Count > removeIndex)
                            {
                                s_JumpList.JumpItems.RemoveAt(removeIndex);
                            }

                            // 先頭に挿入
                            s_JumpList.JumpItems.Insert(0, jumpTask);
                            // The map keeps the task-to-info pair so a later user removal can be
                            // traced back to this entry.
                            s_Dictionary.Add(jumpTask, currentOpenedFileInfo);
                        }

                        // 最大保存数以上なら最後尾から削除
                        try
                        {
                            // Walks from the end down to LIST_MAX. With LIST_MAX 50 and 51 entries
                            // after the insert, only index 50 is visited.
                            for (int i = s_JumpListFileInfoList.Count - 1; i >= CDtRecentlyOpenedFileCommonSettings.LIST_MAX; i--)
                            {
                                // onRemovedJumpTask takes the matching info out of the collection
                                // and map before the task itself is removed from JumpItems.
                                if (i < s_JumpList.JumpItems.Count)
                                {
                                    onRemovedJumpTask(s_JumpList.JumpItems[i] as JumpTask);
                                    s_JumpList.JumpItems.RemoveAt(i);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LogErrorException(ex);
                        }

                        // A second Apply publishes the reordered and trimmed list to Windows.
                        s_JumpList.Apply();

                        // ジャンプリスト情報を更新
                        CDtJumpListXmlSettings.Write(s_JumpListFileInfoList);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ジャンプタスク	追加
        /// </summary>
        /// <param name="fileInfo">ジャンプリスト登録情報</param>
        /// <param name="removeIndex">削除インデックス</param>
        private static void addJumpTask(CDtRecentlyOpenedFileInfo fileInfo, int removeIndex)
        {
            lock (s_lockObject)
            {
                // Does the same remove-then-insert-at-top on JumpItems and the map as AddJumpTask,
                // but leaves the file-info collection alone.
                JumpTask jumpTask = createJumpTask(fileInfo);
                if (jumpTask != null)
                {
                    if (-1 != removeIndex && s_JumpList.JumpItems.Count > removeIndex)
                    {
                        s_JumpList.JumpItems.RemoveAt(removeIndex);
                    }

                    s_JumpList.JumpItems.Insert(0, jumpTask);
                    s_Dictionary.Add(jumpTask, fileInfo);
                }
            }
        }

        /// <summary>
        ///  ジャンプタスク	作成
        /// </summary>
        /// <param name="fileInfo">ジャンプリスト登録情報</param>
        /// <returns>作成したジャンプタスク</returns>
        private static JumpTask createJumpTask(CDtRecentlyOpenedFileInfo fileInfo)
        {
            // The task is built only when the argument string is non-empty; otherwise null is
            // returned.
            JumpTask jumpTask = null;

            //　起動条件文字列
            string argument = createJumpTaskArgument(fileInfo);

            // 起動条件
            if (!string.IsNullOrEmpty(argument))
            {
                jumpTask = new JumpTask();

                // Every task starts the running executable, with the file's key as its argument.
                jumpTask.ApplicationPath = getApplicationPath();
                // The icon path depends on the file extension; for other extensions it is an empty
                // string.
                jumpTask.IconResourcePath = getIconResourcePath(fileInfo.FileName);

                // カテゴリー名
                jumpTask.CustomCategory = Application.Current.TryFindResource("GL_ITE_0000_0046") as string;
                // The file name is the visible title and the description is the tooltip text.
                jumpTask.Title = fileInfo.FileName;
                jumpTask.Description = fileInfo.Description;
                jumpTask.Arguments = argument;
            }
            return jumpTask;
        }

        /// <summary>
        ///  ジャンプタスク アイコンリソース	取得
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>アイコンリソースファイルパス</returns>
        private static string getIconResourcePath(string fileName)
        {
            // Returns the empty string for any name that is neither .pdf nor .iwb, or when icon
            // creation throws.
            var iconResourcePath = "";
            try
            {
                if (fileName.IsMatchExtension(".pdf"))
                {
                    // When the cached path field is empty, the icon bitmap is written out again on
                    // this call.
                    if (string.IsNullOrEmpty(s_pdfIconResourcePath))
                    {
                        iconResourcePath = createIconResourcePath(fileName, "pdf.bmp");
                    }
                    else
                    {
                        iconResourcePath = s_pdfIconResourcePath;
                    }
                }
                else if (fileName.IsMatchExtension(".iwb"))
                {
                    if (string.IsNullOrEmpty(s_iwbIconResourcePath))
                    {
                        iconResourcePath = createIconResourcePath(fileName, "iwb.bmp");
                    }
                    else
                    {
                        iconResourcePath = s_iwbIconResourcePath;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }

            return iconResourcePath;
        }

        /// <summary>
        /// アイコン画像リソースファイルパス 作成
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="resourceName">リソースファイル名</param>
        /// <returns>アイコン画像リソースファイルパス</returns>
        private static string createIconResourcePath(string fileName, string resourceName)
        {
            string iconPath = "";
            // アイコンファイル格納フォルダパス
            string folderPath = CDtUtility.GetLocalRemainTempPathAndCreateFolder("IntegrateEditor");
            // The icon is saved as a .bmp under a temp folder for the editor, with a fixed name
            // per type such as "pdf.bmp".
            iconPath = Path.Combine(folderPath, resourceName);
            // The small system icon for the file's type is drawn from the file name and encoded as
            // a single-frame BMP into the stream.
            BitmapSource bitmap = CDtFileIconManager.Instance.GetSmallIconFromFileType(fileName) as BitmapSource;
            using (FileStream fs = new FileStream(iconPath, FileMode.OpenOrCreate))
            {
                BmpBitmapEncoder bmp = new BmpBitmapEncoder();
                bmp.Frames.Add(BitmapFrame.Create(bitmap));
                bmp.Save(fs);
            }

            return iconPath;
        }

        /// <summary>
        ///  ジャンプタスク起動条件	作成
        /// </summary>
        /// <param name="io_fileInfo">ジャンプリスト登録情報</param>
        /// <returns>起動条件</returns>
        private static string createJumpTaskArgument(CDtRecentlyOpenedFileInfo io_fileInfo)
        {
            // A key is generated only when missing, and the new key is written back into the info
            // so it is saved with it and reused later.
            if (string.IsNullOrEmpty(io_fileInfo.JumpKey))
            {
                io_fileInfo.JumpKey = Guid.NewGuid().ToString();
            }
            // For example, key "k1" gives the argument "/jump k1"; ParseJumpListCommandLine later
            // matches the key part against the stored entries.
            return "/jump " + io_fileInfo.JumpKey;
        }

        /// <summary>
        /// アプリケーションパス	取得
        /// </summary>
        /// <returns>アプリケーションパス</returns>
        private static string getApplicationPath()
        {
            // Built once and cached, for example the install folder combined with "Editor.exe" for
            // a process named "Editor".
            if (string.IsNullOrEmpty(s_ApplicationPath))
            {
                s_ApplicationPath = Path.Combine(CIwAppEnvironment.GetInstallPath(), Process.GetCurrentProcess().ProcessName + ".exe");
            }

            return s_ApplicationPath;
        }

        /// <summary>
        /// ユーザーによってJumpTaskが削除したとき
        /// </summary>
        /// <param name="sender">Windows JumpList</param>
        /// <param name="e">削除情報</param>
        private static void jumpItemsRemovedByUser(object sender, JumpItemsRemovedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", new object[] { e?.RemovedItems?.Count });

                // 表示タイプにOriginalが含まれるか
                if (s_JumpListDisplayType.HasFlag(DtJumpListDisplayType.Original))
                {
                    // The loop runs only when the Original flag is set; each removed item is
                    // handed on, and anything that is not a JumpTask arrives as null and is
                    // ignored there.
                    foreach (var item in e.RemovedItems)
                    {
                        onRemovedJumpTask(item as JumpTask);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// JumpTaskが削除されたときの処理
        /// </summary>
        /// <param name="jumpTask">削除JumpTask</param>
        private static void onRemovedJumpTask(JumpTask jumpTask)
        {
            lock (s_lockObject)
            {
                if (null != jumpTask)
                {
                    // Tasks are matched by their Arguments string ("/jump <key>"), not by object
                    // identity.
                    foreach (JumpTask item in s_Dictionary.Keys)
                    {
                        if (string.Equals(item.Arguments, jumpTask.Arguments))
                        {
                            CDtRecentlyOpenedFileInfo info = s_Dictionary[item];

                            // 同じファイルを探す
                            info = CDtRecentlyOpenedFileManager.FindSameFileInfo(info, s_JumpListFileInfoList);

                            // 同じファイルがあれば削除
                            if (null != info)
                            {
                                // The entry goes from both the collection and the map, and the
                                // loop stops here, since changing the dictionary while enumerating
                                // its keys would throw on the next step.
                                s_JumpListFileInfoList.Remove(info);
                                s_Dictionary.Remove(item);
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 起動時引数確認
        /// <summary>
        /// ジャンプ起動時、引数を解析し処理を切り替える。
        /// </summary>
        /// <param name="startupInformation">起動時パラメータクラス</param>
        /// <param name="jumpKey">ジャンプリストから入手可能な引数</param>
        /// <returns>解析後の起動時パラメータ</returns>
        public static CDtStartupInformation ParseJumpListCommandLine(CDtStartupInformation startupInformation, string jumpKey)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // A null input is logged and returned as null; no error type can be set on it.
                if (null == startupInformation)
                {
                    CDtDefines.Logger.LogError("StartupInformation is null");
                    return startupInformation;
                }

                // The command type and open path are reset first, so only what the key resolves to
                // sets them below.
                startupInformation.CommandType = DtCommandType.None;
                startupInformation.OpenFilePath = "";

                Collection<CDtRecentlyOpenedFileInfo> fileInfoList = null;
                lock (s_lockObject)
                {
                    // The XML is read fresh under the lock rather than taken from the in-memory
                    // list, so this works before Initialize has run.
                    CDtJumpListXmlSettings.Read(out fileInfoList);
                }

                // The key comparison is exact and case-sensitive; a null or missing list gives no
                // match.
                CDtRecentlyOpenedFileInfo openedInfo = fileInfoList?.FirstOrDefault(x => string.Equals(x.JumpKey, jumpKey));
                if (openedInfo != null)
                {
                    CDtRecentlyOpenedWindowsFolderFileInfo windowsInfo = openedInfo as CDtRecentlyOpenedWindowsFolderFileInfo;
                    CDtRecentlyOpenedLibraryFileInfo libraryInfo = openedInfo as CDtRecentlyOpenedLibraryFileInfo;
                    CDtRecentlyOpenedT4FileInfo t4Info = openedInfo as CDtRecentlyOpenedT4FileInfo;

                    // The concrete info type decides the result: a folder file gives a plain path,
                    // while library and T4 entries give file data built from their stored details.
                    if (windowsInfo != null)
                    {
                        startupInformation.OpenFilePath = windowsInfo.FilePath;
                    }
                    else if (libraryInfo != null)
                    {
                        startupInformation.DMSFileData = CDtDMSFileData.CreateInstance(libraryInfo.LibraryFileData);
                    }
                    else if (t4Info != null)
                    {
                        startupInformation.DMSFileData = CDtDMSFileData.CreateInstance(new CDtT4FileData(t4Info.DocumentID, t4Info.CategoryID, t4Info.CategoryName));
                    }

                    // For PDF files the startup mode key is also set to "Annotation", whatever the
                    // source type.
                    if (openedInfo.FileName.IsMatchExtension(".pdf"))
                    {
                        startupInformation.StartModeKey = "Annotation";
                    }
                }
                else
                {
                    CDtDefines.Logger.LogError("JumpKey Notfound");

                    // JumpKeyが見つからないのはエラー画面表示
                    startupInformation.ErrorType = DtStartupInformationErrorType.NoticeError;
                }

                return startupInformation;
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);

                if (null != startupInformation)
                {
                    // Any exception is turned into the Error type on the returned object so
                    // callers see the failure without catching.
                    startupInformation.ErrorType = DtStartupInformationErrorType.Error;
                }

                return startupInformation;
            }
            finally
            {
                CDtDefines.Logger.LogCommand(CLASS_NAME + "." + CIwLogger.GetMethodName(), "");
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { startupInformation });
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// [Windowsフォルダ内のファイル用]最近使われたファイル情報クラス
    /// </summary>
    /// <remarks>
    /// ファイル名、パス、JumpKey内の値を保持する。
    /// </remarks>
    internal class CDtRecentlyOpenedWindowsFolderFileInfo : CDtRecentlyOpenedFileInfo
    {
        /// <summary>
        /// ファイルパス
        /// </summary>
        internal string FilePath { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        internal CDtRecentlyOpenedWindowsFolderFileInfo(string filePath)
        {
            // ファイルパス
            this.FilePath = filePath;

            // Path情報から表示用情報作成
            this.FileName = Path.GetFileName(this.FilePath);
            // For example, "C:\a\b.pdf" gives FileName "b.pdf" and FilePlace "C:\a".
            this.FilePlace = Path.GetDirectoryName(this.FilePath);
        }

        /// <summary>
        /// 同じファイルかを取得
        /// </summary>
        /// <param name="info">比較対象</param>
        /// <returns>同じであればTrue</returns>
        internal override bool IsSameFile(CDtRecentlyOpenedFileInfo info)
        {
            CDtRecentlyOpenedWindowsFolderFileInfo integper = info as CDtRecentlyOpenedWindowsFolderFileInfo;
            // Only another folder-file info can match, and the path comparison is ordinal and
            // case-sensitive.
            return (integper != null && this.FilePath == integper.FilePath);
        }

        internal override object GetDetailData()
        {
            return this.FilePath;
        }
    }

    /// <summary>
    /// [ライブラリ内のファイル用]最近使われたファイル情報クラス
    /// </summary>
    internal class CDtRecentlyOpenedLibraryFileInfo : CDtRecentlyOpenedFileInfo
    {
        /// <summary>
        /// ライブラリファイルデータ
        /// </summary>
        internal CDtLibraryFileData LibraryFileData { get; }
        
        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="libraryFileData">
        /// ライブラリファイルデータ
        /// </param>
        /// <param name="fileName">
        /// 表示ファイル名
        /// </param>
        /// <returns>
        /// CDtRecentlyOpenedLibraryFileInfo
        /// </returns>
        internal static CDtRecentlyOpenedLibraryFileInfo Create(CDtLibraryFileData libraryFileData, string fileName)
        {
            CDtRecentlyOpenedLibraryFileInfo info = null;
            // Returns null unless there is a first location that is not empty and a root location
            // that is not empty, so the constructor and IsSameFile can index Locations[0].
            if (libraryFileData.Locations != null
                && 0 < libraryFileData.Locations.Count
                && !string.IsNullOrEmpty(libraryFileData.Locations[0])
                && !string.IsNullOrEmpty(libraryFileData.RootLocation))
            {
                info = new CDtRecentlyOpenedLibraryFileInfo(libraryFileData, fileName);
            }

            return info;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="libraryFileData">
        /// ライブラリファイルデータ
        /// </param>
        /// <param name="fileName">
        /// 表示ファイル名
        /// </param>
        private CDtRecentlyOpenedLibraryFileInfo(CDtLibraryFileData libraryFileData, string fileName)
        {
            this.LibraryFileData = libraryFileData;

            if (null != this.LibraryFileData && 0 < this.LibraryFileData.Locations.Count)
            {
                this.FileName = fileName;
                string filePlace = this.LibraryFileData.Locations[0];
                // An empty display name falls back to the last segment of the first location.
                if (string.IsNullOrEmpty(this.FileName))
                {
                    this.FileName = Path.GetFileName(filePlace);
                }

                // FilePlace is the text before the last "/". For example, "lib/docs/a.pdf" gives
                // "lib/docs"; with no "/" FilePlace is left unset.
                int index = filePlace.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                if (0 <= index)
                {
                    this.FilePlace = filePlace.Substring(0, index);
                }
            }
        }

        /// <summary>
        /// 同じファイルかを取得
        /// </summary>
        /// <param name="info">比較対象</param>
        /// <returns>同じであればTrue</returns>
        internal override bool IsSameFile(CDtRecentlyOpenedFileInfo info)
        {
            CDtRecentlyOpenedLibraryFileInfo libraryInfo = info as CDtRecentlyOpenedLibraryFileInfo;
            // Entries match only when each has exactly one location and the location, root library
            // location and root location agree, ignoring case.
            return (null != libraryInfo
                    && (1 == this.LibraryFileData.Locations.Count)
                    && (1 == libraryInfo.LibraryFileData.Locations.Count)
                    && this.LibraryFileData.Locations[0].Equals(libraryInfo.LibraryFileData.Locations[0], StringComparison.OrdinalIgnoreCase)
                    && this.LibraryFileData.RootLibraryLocation.Equals(libraryInfo.LibraryFileData.RootLibraryLocation, StringComparison.OrdinalIgnoreCase)
                    && this.LibraryFileData.RootLocation.Equals(libraryInfo.LibraryFileData.RootLocation, StringComparison.OrdinalIgnoreCase));
        }

        internal override object GetDetailData()
        {
            return this.LibraryFileData;
        }
    }

    /// <summary>
    /// [T4内のファイル用]最近使われたファイル情報クラス
    /// </summary>
    /// <remarks>
    /// ファイル名、データベースID、T4カテゴリーID、T4カテゴリー名、JumpKeyの値を保持する。
    /// データベースIDが同じ場合は同じファイル扱いで判定する。
    /// </remarks>
    internal class CDtRecentlyOpenedT4FileInfo : CDtRecentlyOpenedFileInfo
    {
        /// <summary>
        /// データベースID
        /// </summary>
        internal int DocumentID { get; }
        /// <summary>
        /// T4カテゴリーID
        /// </summary>
        internal int CategoryID { get; }
        /// <summary>
        /// T4カテゴリー名
        /// </summary>
        internal string CategoryName { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="t4FileData">T4ファイルデータ</param>
        /// <param name="fileName">ファイル名</param>
        internal CDtRecentlyOpenedT4FileInfo(CDtT4FileData t4FileData, string fileName)
        {
            // データベースID
            this.DocumentID = t4FileData.DocumentID;

            // T4カテゴリーID
            this.CategoryID = t4FileData.CategoryID;

            // T4カテゴリー名
            this.CategoryName = t4FileData.CategoryName;

            // T4ファイル名
            this.FileName = fileName;

            // 表示用パス
            this.FilePlace = this.CategoryName;
        }

        /// <summary>
        /// 同じファイルかを取得
        /// </summary>
        /// <param name="info">比較対象</param>
        /// <returns>同じであればTrue</returns>
        internal override bool IsSameFile(CDtRecentlyOpenedFileInfo info)
        {
            CDtRecentlyOpenedT4FileInfo integper = info as CDtRecentlyOpenedT4FileInfo;
            // Two T4 entries are the same file when their document IDs are equal; category values
            // are not compared.
            return (integper != null && this.DocumentID == integper.DocumentID);
        }

        internal override object GetDetailData()
        {
            // A new data object is built from the stored IDs and name on each call.
            return new CDtT4FileData(this.DocumentID, this.CategoryID, this.CategoryName);
        }
    }
}
