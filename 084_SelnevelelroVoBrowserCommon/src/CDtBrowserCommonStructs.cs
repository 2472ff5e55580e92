/*
 * Defines shared data types: a conversion result value with field-by-field equality, a menu-item
 * description, and the state behind a crawl-scope dialog. The dialog state keeps an initial list
 * and a current editable list of excluded folders for each library path, plus an index from each
 * excluded folder to the libraries that exclude it. InitializeMember must run first: it builds the
 * current lists and the index by replaying every initial entry through
 * AddUserSettingCrawlExcludeFolder, and every other public method reads what it creates. Each
 * public dialog method holds one lock object, and paths pass through
 * CDtBrowserPathUtility.ConcatSeparator before lookups and case-insensitive comparisons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 変換結果
    /// </summary>
    public struct DT_CONVERT_RESULT
    {
        /// <summary>
        /// 対象ファイルパス
        /// </summary>
        private string m_filePath;

        /// <summary>
        /// 変換結果
        /// </summary>
        private DtConvertResultType m_result;

        /// <summary>
        /// 発生した例外
        /// </summary>
        private Exception m_exception;

        /// <summary>
        /// 編集中ユーザ名
        /// </summary>
        private string m_lockUserName;

        /// <summary>
        /// 編集中ユーザのPC名
        /// </summary>
        private string m_lockMachineName;

        /// <summary>
        /// PDF変換対象ファイルパスプロパティ
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                m_filePath = value;
            }
        }

        /// <summary>
        /// 変換結果プロパティ
        /// </summary>
        public DtConvertResultType Result
        {
            get
            {
                return m_result;
            }
            set
            {
                m_result = value;
            }
        }

        /// <summary>
        /// 発生した例外プロパティ
        /// </summary>
        public Exception Exception
        {
            get
            {
                return m_exception;
            }
            set
            {
                m_exception = value;
            }
        }

        /// <summary>
        /// 編集中ユーザ名プロパティ
        /// </summary>
        public string LockUserName
        {
            get
            {
                return m_lockUserName;
            }
            set
            {
                m_lockUserName = value;
            }
        }

        /// <summary>
        /// 編集中ユーザのPC名プロパティ
        /// </summary>
        public string LockMachineName
        {
            get
            {
                return m_lockMachineName;
            }
            set
            {
                m_lockMachineName = value;
            }
        }

        /// <summary>
        /// 描画結果同士が等しいかどうかの判定を行う
        /// </summary>
        /// <param name="obj">比較対象となる描画結果データ</param>
        /// <returns>比較の結果（等しい：true,等しくない：false)</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a boxed DT_CONVERT_RESULT, including null, is unequal.
            if (!(obj is DT_CONVERT_RESULT))
            {
                return false;
            }

            DT_CONVERT_RESULT other = (DT_CONVERT_RESULT)obj;
            // Equal only when all five fields match: strings by string equality, the result by its
            // Equals, and the exception through isEqual. For an Exception that does not override
            // Equals, isEqual means the same instance. Example: two results with the same path and
            // result type but separately thrown exceptions compare unequal.
            return
                isEqual(this.m_filePath, other.m_filePath)
             && this.m_result.Equals(other.m_result)
             && isEqual(this.m_exception, other.m_exception)
             && isEqual(this.m_lockUserName, other.m_lockUserName)
             && isEqual(this.m_lockMachineName, other.m_lockMachineName);
        }

        /// <summary>
        /// "等しくない"のか"等しい"のかの判定を行う
        /// </summary>
        /// <param name="resultX">比較対象となる描画結果データ１</param>
        /// <param name="resultY">比較対象となる描画結果データ２</param>
        /// <returns>真偽値（等しい：true,等しくない：false）</returns>
        public static bool operator ==(DT_CONVERT_RESULT resultX, DT_CONVERT_RESULT resultY)
        {
            // Both operators box their operands and defer to Equals, so they follow the same
            // five-field rule.
            return resultX.Equals(resultY);
        }

        /// <summary>
        /// "等しい"のか"等しくない"のかの判定を行う
        /// </summary>
        /// <param name="bindX">比較対象となるバインド情報１</param>
        /// <param name="bindY">比較対象となるバインド情報２</param>
        /// <returns>真偽値（等しい：false,等しくない：true）</returns>
        public static bool operator !=(DT_CONVERT_RESULT bindX, DT_CONVERT_RESULT bindY)
        {
            // Negation of Equals, so exactly one of == and != is true for any pair.
            return !bindX.Equals(bindY);
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// オブジェクト同士が等しいかどうかの判定を行う
        /// </summary>
        /// <param name="i_objectX">オブジェクト１</param>
        /// <param name="i_objectY">オブジェクト２</param>
        /// <returns>オブジェクト同士が等しいかどうか</returns>
        private static bool isEqual(object i_objectX, object i_objectY)
        {
            // Two nulls count as equal, and a null against a non-null counts as unequal in either
            // order, because Equals is reached only when both are non-null.
            if (i_objectX == null && i_objectY == null)
            {
                return true;
            }

            if (i_objectX != null && i_objectY != null && i_objectX.Equals(i_objectY))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// DBマネージャのクロールスコープ設定ダイアログデータ管理クラス
    /// </summary>
    public class CDtDBManagerCrawlScopeSettingDialogData
    {
        /// <summary>
        /// 初期状態のクロール対象外フォルダリスト
        /// [キー]：ライブラリパス, [バリュー]：クロール対象外フォルダリスト
        /// </summary>
        private IDictionary<string, Collection<CDtCrawlExcludeFolderData>> m_initialCrawlExcludeFolderList;

        /// <summary>
        /// クロール対象外フォルダリスト
        /// [キー]：ライブラリパス, [バリュー]：クロール対象外フォルダリスト
        /// </summary>
        private IDictionary<string, ObservableCollection<CDtCrawlExcludeFolderData>> m_crawlExcludeFolderList;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object m_lockObject = new object();

        /// <summary>
        /// クロール対象外フォルダリストの状態を取得・設定する
        /// </summary>
        public Collection<CDtLibraryInclusionCrawlExcludeFolderData> LibraryInclusionCrawlExcludeFolderList { get; private set; }

        /// <summary>
        /// オーナーウィンドウ
        /// </summary>
        public Window OwnerWindow { get; private set; }

        /// <summary>
        /// クロール処理開始要求のハンドラ
        /// </summary>
        public DoWorkEventHandler DoWorkEventHandler { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDBManagerCrawlScopeSettingDialogData()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_initialCrawlExcludeFolderList">[キー]：ライブラリパス, [バリュー]：クロール対象外フォルダリスト</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_doWorkEventHandler">クロール処理開始要求のハンドラ</param>
        public void InitializeMember(Object i_initialCrawlExcludeFolderList, Window i_ownerWindow, DoWorkEventHandler i_doWorkEventHandler)
        {
            try
            {
                // Every method logs entry here and exit in its finally block, so the exit entry is
                // written even when the body throws.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A C# lock is reentrant for the same thread, so the nested calls to
                // AddUserSettingCrawlExcludeFolder below take the same lock without blocking.
                lock (m_lockObject)
                {
                    // The argument must be an IDictionary<string,
                    // Collection<CDtCrawlExcludeFolderData>>; for any other type the as cast
                    // yields null and the key loop below throws NullReferenceException. The
                    // dictionary is kept by reference, not copied, and serves as the baseline that
                    // the Initial queries read.
                    m_initialCrawlExcludeFolderList = i_initialCrawlExcludeFolderList as IDictionary<string, Collection<CDtCrawlExcludeFolderData>>;
                    // Calling this method again discards the current lists and the cross-library
                    // index and rebuilds them from the given baseline.
                    m_crawlExcludeFolderList = new Dictionary<string, ObservableCollection<CDtCrawlExcludeFolderData>>();
                    LibraryInclusionCrawlExcludeFolderList = new Collection<CDtLibraryInclusionCrawlExcludeFolderData>();

                    foreach (string libraryPath in m_initialCrawlExcludeFolderList.Keys)
                    {
                        // A fresh collection for each library, separate from the baseline
                        // collection, so later edits to the current list leave the baseline
                        // untouched.
                        ObservableCollection<CDtCrawlExcludeFolderData> crawlExcludeFolderDataList = new ObservableCollection<CDtCrawlExcludeFolderData>();

                        // The key must be registered before the replay below, because
                        // AddUserSettingCrawlExcludeFolder does nothing for a library path it
                        // cannot find. The raw key is used here, while Add looks up
                        // ConcatSeparator of the entry's LibraryPath. Entries are therefore copied
                        // only when the key already has that form and matches each entry's own
                        // library path.
                        m_crawlExcludeFolderList.Add(libraryPath, crawlExcludeFolderDataList);

                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_initialCrawlExcludeFolderList[libraryPath])
                        {
                            // Replays each baseline entry with its cancelable flag. A folder path
                            // repeated within one library is added once, and each folder also gets
                            // its place in LibraryInclusionCrawlExcludeFolderList.
                            AddUserSettingCrawlExcludeFolder(crawlExcludeFolderData.CrawlExcludeFolderPath, crawlExcludeFolderData.IsCancelable, crawlExcludeFolderData.LibraryPath);
                        }
                    }

                    // The owner window and the work handler are only stored here, for callers of
                    // the dialog data to read.
                    OwnerWindow = i_ownerWindow;
                    DoWorkEventHandler = i_doWorkEventHandler;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期状態のクロール対象外フォルダリストを取得する
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>クロール対象外フォルダリスト</returns>
        public Collection<CDtCrawlExcludeFolderData> GetInitialCrawlExcludeFolder(string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderList = null;

                lock (m_lockObject)
                {
                    // Brings the argument into the same form as the keys; the lookup then uses
                    // whatever comparer the caller's baseline dictionary was built with.
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_initialCrawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        crawlExcludeFolderList = m_initialCrawlExcludeFolderList[libraryPath];
                    }
                    // Returns null for an unknown library, otherwise the caller's own baseline
                    // collection, not a copy.
                    return crawlExcludeFolderList;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クロール対象外フォルダリストを取得する
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>クロール対象外フォルダリスト</returns>
        public Collection<CDtCrawlExcludeFolderData> GetCrawlExcludeFolder(string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderList = null;

                lock (m_lockObject)
                {
                    // m_crawlExcludeFolderList is a Dictionary with the default string comparer,
                    // so the library key must match case-sensitively even though folder paths in
                    // this class compare case-insensitively.
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        crawlExcludeFolderList = m_crawlExcludeFolderList[libraryPath];
                    }
                    // Returns the stored ObservableCollection typed as Collection, or null for an
                    // unknown library. Edits made through it change the stored list directly and
                    // raise its change notifications, but they do not update
                    // LibraryInclusionCrawlExcludeFolderList.
                    return crawlExcludeFolderList;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クロール対象外フォルダを追加する
        /// </summary>
        /// <param name="i_folderPath">クロール対象外フォルダパス</param>
        /// <param name="i_isCancelable">クロール対象外解除可否</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>クロール対象外フォルダを追加したかどうか</returns>
        public bool AddUserSettingCrawlExcludeFolder(string i_folderPath, bool i_isCancelable, string i_libraryPath)
        {
            // Stays false for an unknown library or a folder already listed, so the return value
            // reports only a new entry in the library's own list.
            bool isAdded = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    string folderPath = CDtBrowserPathUtility.ConcatSeparator(i_folderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    // An unregistered library is ignored entirely: nothing is added anywhere and
                    // false is returned.
                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        // This flag stays true only while no listed entry matches folderPath; the
                        // loop clears it on the first case-insensitive match.
                        bool exists = true;
                        ObservableCollection<CDtCrawlExcludeFolderData> crawlExcludeFolderDataList = m_crawlExcludeFolderList[libraryPath];
                        CDtLibraryInclusionCrawlExcludeFolderData libraryInclusionCrawlExcludeFolderData;

                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in crawlExcludeFolderDataList)
                        {
                            if (crawlExcludeFolderData.CrawlExcludeFolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                exists = false;
                                break;
                            }
                        }

                        if (exists)
                        {
                            isAdded = true;
                            // The entry is built from the already normalized paths, and its
                            // constructor passes them through ConcatSeparator again.
                            crawlExcludeFolderDataList.Add(new CDtCrawlExcludeFolderData(folderPath, i_isCancelable, libraryPath));
                        }

                        // The index is updated even when the folder was already listed, and
                        // AddLibraryPathList skips a library it already holds. Example: adding
                        // folder F under library L1 and then F under L2 gives one index entry for
                        // F with LibraryPathList L1, L2. Adding F under L1 again returns false and
                        // leaves the index as it is.
                        libraryInclusionCrawlExcludeFolderData = getLibraryInclusionFolderData(folderPath);

                        if (libraryInclusionCrawlExcludeFolderData == null)
                        {
                            // The first library to exclude this folder creates a new index entry,
                            // which owns a new one-item library list.
                            LibraryInclusionCrawlExcludeFolderList.Add(new CDtLibraryInclusionCrawlExcludeFolderData(folderPath, new Collection<string> { libraryPath }));
                        }
                        else
                        {
                            libraryInclusionCrawlExcludeFolderData.AddLibraryPathList(libraryPath);
                        }
                    }

                    return isAdded;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クロール対象外フォルダを削除する
        /// </summary>
        /// <param name="i_folderPath">クロール対象外フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>クロール対象外フォルダを削除したかどうか</returns>
        public bool RemoveUserSettingCrawlExcludeFolder(string i_folderPath, string i_libraryPath)
        {
            bool isRemoved = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    string folderPath = CDtBrowserPathUtility.ConcatSeparator(i_folderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        // Takes the first listed entry whose path matches case-insensitively.
                        CDtCrawlExcludeFolderData removeCrawlExcludeFolderData = null;
                        ObservableCollection<CDtCrawlExcludeFolderData> crawlExcludeFolderDataList = m_crawlExcludeFolderList[libraryPath];

                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in crawlExcludeFolderDataList)
                        {
                            if (crawlExcludeFolderData.CrawlExcludeFolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                removeCrawlExcludeFolderData = crawlExcludeFolderData;
                                break;
                            }
                        }

                        // A matched entry with IsCancelable false is never removed, so the method
                        // returns false and leaves both the list and the index unchanged; a folder
                        // that is not listed gives the same result.
                        if ((removeCrawlExcludeFolderData != null) && (removeCrawlExcludeFolderData.IsCancelable))
                        {
                            // The instance being removed came from this same list, so the
                            // collection finds it and reports true.
                            isRemoved = crawlExcludeFolderDataList.Remove(removeCrawlExcludeFolderData);
                            // The index is looked up by the entry's stored path, which its
                            // constructor already normalized.
                            CDtLibraryInclusionCrawlExcludeFolderData libraryInclusionCrawlExcludeFolderData = getLibraryInclusionFolderData(removeCrawlExcludeFolderData.CrawlExcludeFolderPath);

                            if (libraryInclusionCrawlExcludeFolderData != null)
                            {
                                // Drops this library from the folder's index entry. Once no
                                // library excludes the folder, the entry itself leaves
                                // LibraryInclusionCrawlExcludeFolderList, so the index never keeps
                                // an entry with an empty library list through this path.
                                libraryInclusionCrawlExcludeFolderData.RemoveLibraryPathList(libraryPath);

                                if (libraryInclusionCrawlExcludeFolderData.LibraryPathList.Count == 0)
                                {
                                    LibraryInclusionCrawlExcludeFolderList.Remove(libraryInclusionCrawlExcludeFolderData);
                                }
                            }
                        }
                    }
                    return isRemoved;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダが初期クロール対象外フォルダリストに存在するかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダが初期クロール対象外フォルダリストに存在するかどうか</returns>
        public bool ContainsInitialCrawlExcludeFolderList(string i_targetFolderPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // Returns true when the target is an initial excluded folder or begins with
                    // one, and false for an unknown library or an empty baseline.
                    bool isContain = false;
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_initialCrawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_initialCrawlExcludeFolderList[libraryPath])
                        {
                            // Baseline entries are normalized here again before comparison,
                            // because the baseline collection comes from the caller as given.
                            string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                            if (targetFolderPath.Equals(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isContain = true;
                                break;
                            }

                            // Prefix test: a target that lies under an excluded folder counts as
                            // excluded. Example with normalized paths: baseline D:\L\A and target
                            // D:\L\A\B give true, while target D:\L gives false.
                            if (targetFolderPath.StartsWith(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isContain = true;
                                break;
                            }
                        }
                    }

                    return isContain;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダがクロール対象外フォルダリストに存在するかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダがクロール対象外フォルダリストに存在するかどうか</returns>
        public bool ContainsUserSettingCrawlExcludeFolderList(string i_targetFolderPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // Unlike the initial-list check, this overload accepts only an exact
                    // case-insensitive match, so a folder under an excluded folder reports false.
                    bool isContain = false;
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_crawlExcludeFolderList[libraryPath])
                        {
                            string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                            if (targetFolderPath.Equals(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isContain = true;
                                break;
                            }
                        }
                    }

                    return isContain;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダがクロール対象外フォルダリストに存在するかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_isCheckedParentFolder">親フォルダのチェック状態</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダがクロール対象外フォルダリストに存在するかどうか</returns>
        public bool? ContainsUserSettingCrawlExcludeFolderList(string i_targetFolderPath, bool? i_isCheckedParentFolder, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // Defaults to true, which is also the result for an unknown library or an
                    // empty list. It becomes false when the target itself is excluded, follows the
                    // parent state when the target lies under an excluded folder, and becomes null
                    // when an excluded folder lies below the target.
                    bool? isChecked = true;
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        Collection<CDtCrawlExcludeFolderData> userSettingCrawlExcludeFolderList = m_crawlExcludeFolderList[libraryPath];

                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in userSettingCrawlExcludeFolderList)
                        {
                            string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                            // The first pass checks the target and its excluded ancestors and
                            // stops at the first entry that is equal or a prefix, so entry order
                            // decides which rule applies when several entries match.
                            if (targetFolderPath.Equals(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isChecked = false;
                                break;
                            }

                            if (targetFolderPath.StartsWith(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                // A null parent state leaves isChecked true, so the second pass
                                // can still turn it into null. A parent value of true or false is
                                // copied, and only true lets the second pass run.
                                if (!i_isCheckedParentFolder.HasValue)
                                {
                                    break;
                                }
                                else
                                {
                                    isChecked = i_isCheckedParentFolder.Value;
                                    break;
                                }
                            }
                        }

                        // The second pass runs only while the result is true: any entry beginning
                        // with the target path is an excluded folder below the target, and the
                        // result becomes null. Example with entry D:\L\A: target D:\L gives null,
                        // target D:\L\A gives false, and target D:\L\A\B gives true with parent
                        // true and false with parent false.
                        if ((isChecked.HasValue) && (isChecked.Value))
                        {
                            foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in userSettingCrawlExcludeFolderList)
                            {
                                if (CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath).StartsWith(targetFolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    isChecked = null;
                                    break;
                                }
                            }
                        }
                    }

                    return isChecked;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダがクロール対象外フォルダリストに存在するかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダがクロール対象外フォルダリストに存在するかどうか</returns>
        public bool CheckCawlExcludeFolderCancelable(string i_targetFolderPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // Defaults to true, so an unlisted folder or an unknown library reports
                    // cancelable; only an exact case-insensitive match returns the entry's own
                    // flag.
                    bool isCancelable = true;
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_crawlExcludeFolderList[libraryPath])
                        {
                            if (CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath).Equals(targetFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isCancelable = crawlExcludeFolderData.IsCancelable;
                                break;
                            }
                        }
                    }

                    return isCancelable;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダのサブフォルダがクロール対象外となっているかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダのサブフォルダがクロール対象外となっているかどうか</returns>
        public bool CheckSubFolderCawlExclude(string i_targetFolderPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // True only when a current entry lies strictly below the target, meaning it
                    // begins with the target path but is not the target itself. Example: entry
                    // D:\L\A\B and target D:\L\A give true, while an entry equal to D:\L\A alone
                    // gives false.
                    bool isExclude = false;
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    if (m_crawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_crawlExcludeFolderList[libraryPath])
                        {
                            string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                            if ((!tempFolderPath.Equals(targetFolderPath, StringComparison.OrdinalIgnoreCase)) && (tempFolderPath.StartsWith(targetFolderPath, StringComparison.OrdinalIgnoreCase)))
                            {
                                isExclude = true;
                                break;
                            }
                        }
                    }

                    return isExclude;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダのサブフォルダが初期クロール対象外となっているかどうかを確認する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>指定されたフォルダのサブフォルダがクロール対象外となっているかどうか</returns>
        public bool CheckInitialCrawlExcludeFolderON(string i_targetFolderPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // Answers whether at least one initial excluded folder below the target is
                    // still covered by the current list.
                    bool result = false;
                    Collection<string> targetFolderPathList = new Collection<string>();
                    string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

                    // Collects baseline entries strictly below the target, the same test
                    // CheckSubFolderCawlExclude applies to the current list.
                    if (m_initialCrawlExcludeFolderList.ContainsKey(libraryPath))
                    {
                        foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in m_initialCrawlExcludeFolderList[libraryPath])
                        {
                            string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                            if ((!tempFolderPath.Equals(targetFolderPath, StringComparison.OrdinalIgnoreCase)) && (tempFolderPath.StartsWith(targetFolderPath, StringComparison.OrdinalIgnoreCase)))
                            {
                                targetFolderPathList.Add(tempFolderPath);
                            }
                        }
                    }

                    // When no baseline entry lies below the target, or the library has no current
                    // list, the else branch returns true without comparing anything.
                    if ((targetFolderPathList.Count > 0) && (m_crawlExcludeFolderList.ContainsKey(libraryPath)))
                    {
                        Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderDataList = m_crawlExcludeFolderList[libraryPath];

                        foreach (string folderPath in targetFolderPathList)
                        {
                            string checkFolderPath = CDtBrowserPathUtility.ConcatSeparator(folderPath);

                            // A collected folder is still covered when a current entry equals it
                            // or is a prefix of it, meaning the folder or one of its ancestors is
                            // excluded. Example: baseline D:\L\A\B and target D:\L\A give true
                            // when the current list holds D:\L\A\B or D:\L\A, and false when only
                            // D:\L\C remains.
                            foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in crawlExcludeFolderDataList)
                            {
                                string tempFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath);

                                if (checkFolderPath.Equals(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    result = true;
                                    break;
                                }

                                if (checkFolderPath.StartsWith(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            // Stops after the first collected folder that is still covered; false
                            // is returned only when none of them is.
                            if (result)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        result = true;
                    }

                    return result;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたフォルダのクロール対象外フォルダリスト情報を取得する
        /// </summary>
        /// <param name="i_targetFolderPath">対象フォルダパス</param>
        /// <returns>指定されたフォルダのクロール対象外フォルダリスト情報</returns>
        private CDtLibraryInclusionCrawlExcludeFolderData getLibraryInclusionFolderData(string i_targetFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Has no lock of its own; Add and Remove call it while they already hold
                // m_lockObject.
                CDtLibraryInclusionCrawlExcludeFolderData libraryInclusionCrawlExcludeFolderData = null;
                string targetFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_targetFolderPath);

                foreach (CDtLibraryInclusionCrawlExcludeFolderData availableLibraryInclusionCrawlExcludeFolderData in LibraryInclusionCrawlExcludeFolderList)
                {
                    // Index entries store their path through RemoveLastSeparator, so both sides
                    // pass through ConcatSeparator before the case-insensitive comparison. Null is
                    // returned when no entry matches.
                    string tempCrawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(availableLibraryInclusionCrawlExcludeFolderData.CrawlExcludeFolderPath);

                    if (targetFolderPath.Equals(tempCrawlExcludeFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        libraryInclusionCrawlExcludeFolderData = availableLibraryInclusionCrawlExcludeFolderData;
                        break;
                    }
                }

                return libraryInclusionCrawlExcludeFolderData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// クロール対象外フォルダリスト管理クラス
    /// </summary>
    public class CDtCrawlExcludeFolderData
    {
        /// <summary>
        /// クロール対象外フォルダパスを取得・設定する
        /// </summary>
        public string CrawlExcludeFolderPath { get; private set; }

        /// <summary>
        /// クロール対象外解除可否を取得・設定する
        /// </summary>
        public bool IsCancelable { get; private set; }
        
        /// <summary>
        /// ライブラリパスを取得・設定する
        /// </summary>
        public string LibraryPath { get; private set; }

        /// <summary>
        /// 表示用クロール対象外フォルダパスを取得・設定する
        /// </summary>
        public string DisplayCrawlExcludeFolderPath { get; private set; }

        /// <summary>
        /// 表示用クロール対象外フォルダ名を取得・設定する
        /// </summary>
        public string DisplayCrawlExcludeFolderName { get; private set; }

        /// <summary>
        /// 表示用のクロール対象外フォルダアイコンを取得する
        /// </summary>
        public static System.Windows.Media.ImageSource DisplayCrawlExcludeFolderIcon
        {
            get
            {
                try
                {
                    // Built on each read from two path constants and passed to the icon manager
                    // each time.
                    string displayFolderIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_SICON_NAME;

                    return CDtIconManager.Instance.GetFolderIcon(displayFolderIconPath);
                }
                catch (UnauthorizedAccessException e)
                {
                    // Only access and I/O failures are caught. They are logged and turned into a
                    // null icon, and any other exception reaches the caller.
                    CDtDefines.Logger.LogErrorException(e);
                    return null;
                }
                catch (IOException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCrawlExcludeFolderData()
        {
        }

        /// <summary>
        /// クロール対象外フォルダ管理クラスのコンストラクタ
        /// </summary>
        /// <param name="i_crawlExcludeFolderPath">クロール対象外フォルダパス</param>
        /// <param name="i_isCancelable">クロール対象外解除可否</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        public CDtCrawlExcludeFolderData(string i_crawlExcludeFolderPath, bool i_isCancelable, string i_libraryPath)
        {

            // Stored paths go through ConcatSeparator so they compare directly with the normalized
            // keys and arguments of the dialog data class. The display path instead comes from the
            // raw argument through RemoveLastSeparator, and Path.GetFileName takes its text after
            // the last directory separator as the display name.
            CrawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_crawlExcludeFolderPath);
            IsCancelable = i_isCancelable;
            LibraryPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);
            DisplayCrawlExcludeFolderPath = CDtBrowserPathUtility.RemoveLastSeparator(i_crawlExcludeFolderPath);
            DisplayCrawlExcludeFolderName = System.IO.Path.GetFileName(DisplayCrawlExcludeFolderPath);
        }
    }

    /// <summary>
    /// クロール対象外フォルダリスト管理クラス
    /// </summary>
    public class CDtLibraryInclusionCrawlExcludeFolderData
    {
        /// <summary>
        /// クロール対象外フォルダ名を取得・設定する
        /// </summary>
        public string CrawlExcludeFolderName { get; set; }

        /// <summary>
        /// クロール対象外フォルダパスを取得・設定する
        /// </summary>
        public string CrawlExcludeFolderPath { get; set; }

        /// <summary>
        /// ライブラリパスを取得・設定する
        /// </summary>
        public Collection<string> LibraryPathList { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtLibraryInclusionCrawlExcludeFolderData()
        {
        }

        /// <summary>
        /// クロール対象外フォルダ管理クラスのコンストラクタ
        /// </summary>
        /// <param name="i_crawlExcludeFolderPath">クロール対象外フォルダパス</param>
        /// <param name="i_libraryPathList">ライブラリ一覧</param>
        public CDtLibraryInclusionCrawlExcludeFolderData(string i_crawlExcludeFolderPath, Collection<string> i_libraryPathList)
        {
            // Unlike CDtCrawlExcludeFolderData, this stores the path through RemoveLastSeparator,
            // so lookups normalize it again with ConcatSeparator. The given list is kept by
            // reference and becomes this entry's LibraryPathList.
            CrawlExcludeFolderPath = CDtBrowserPathUtility.RemoveLastSeparator(i_crawlExcludeFolderPath);
            CrawlExcludeFolderName = System.IO.Path.GetFileName(CrawlExcludeFolderPath);
            LibraryPathList = i_libraryPathList;
        }

        /// <summary>
        /// ライブラリパスを追加する
        /// </summary>
        /// <param name="i_targetLibraryPath">対象ライブラリパス</param>
        /// <returns>成功：true / 失敗：false</returns>
        public bool AddLibraryPathList(string i_targetLibraryPath)
        {
            bool isAdded = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                // LibraryPathList is null for an instance from the parameterless constructor, and
                // then Add, Remove and Contains all return false without changing anything.
                if (LibraryPathList != null)
                {
                    string targetLibraryPath = CDtBrowserPathUtility.ConcatSeparator(i_targetLibraryPath);

                    // The duplicate check is case-insensitive on normalized paths, so a library
                    // that differs only in case or in that normalization is not added twice; the
                    // normalized form is what gets stored.
                    if (!ContainsLibraryPathList(targetLibraryPath))
                    {
                        LibraryPathList.Add(targetLibraryPath);
                        isAdded = true;
                    }
                }

                return isAdded;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリパスを削除する
        /// </summary>
        /// <param name="i_targetLibraryPath">対象ライブラリパス</param>
        /// <returns>成功：true / 失敗：false</returns>
        public bool RemoveLibraryPathList(string i_targetLibraryPath)
        {
            bool isRemoved = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (LibraryPathList != null)
                {
                    // The membership test runs first, so a library that is not in the list returns
                    // false with no change.
                    string targetLibraryPath = CDtBrowserPathUtility.ConcatSeparator(i_targetLibraryPath);

                    if (ContainsLibraryPathList(targetLibraryPath))
                    {
                        LibraryPathList.Remove(targetLibraryPath);
                        isRemoved = true;
                    }
                }

                return isRemoved;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリパスが存在するか確認する
        /// </summary>
        /// <param name="i_targetLibraryPath">対象ライブラリパス</param>
        /// <returns>成功：true / 失敗：false</returns>
        public bool ContainsLibraryPathList(string i_targetLibraryPath)
        {
            bool isContained = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                             System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (LibraryPathList != null)
                {
                    string targetLibraryPath = CDtBrowserPathUtility.ConcatSeparator(i_targetLibraryPath);

                    foreach (string libraryPath in LibraryPathList)
                    {
                        // Each stored path is normalized again before comparison, since lists
                        // passed to the constructor are kept as given.
                        if (CDtBrowserPathUtility.ConcatSeparator(libraryPath).Equals(targetLibraryPath, StringComparison.OrdinalIgnoreCase))
                        {
                            isContained = true;
                            break;
                        }
                    }
                }

                return isContained;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                                           System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// アイコンメニュー表示用情報格納クラス
    /// </summary>
    public class CDtIconContextInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIconContextInfo()
        {
            // Strings start empty rather than null, DisableAtExecuting starts true, the checkable
            // and separator flags start false, and CommandId keeps its enum default.
            this.FunctionName = string.Empty;
            this.Key = string.Empty;
            this.GroupKey = string.Empty;
            this.DisableAtExecuting = true;
            this.IsCheckable = false;
            this.IsSeparator = false;
        }

        /// <summary>
        /// 機能名を取得または設定します。
        /// </summary>
        public string FunctionName { get; set; }

        /// <summary>
        /// キーを取得または設定します
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// グループキーを取得または設定します
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// コマンドIDを取得または設定します
        /// </summary>
        public DtCommandId CommandId { get; set; }

        /// <summary>
        /// 実行中に無効化するかを取得または設定します
        /// </summary>
        public bool DisableAtExecuting { get; set; }

        /// <summary>
        /// チェック可能かを取得または設定します
        /// </summary>
        public bool IsCheckable { get; set; }

        /// <summary>
        /// セパレータか否かを取得または設定します
        /// </summary>
        public bool IsSeparator { get; set; }
    }
}
