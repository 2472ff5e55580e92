/*
 * Keeps an in-memory list of property extraction settings, each tying a root path, library path
 * and property ID to a regular expression, and mirrors that list to an XML file in the Browser
 * MainWindow folder under local app data. The single instance is built lazily through Instance,
 * and its constructor either writes a file with an empty List root when none exists or loads the
 * file's Item elements into the list. Add, insert, remove and reorder calls change the list and,
 * when asked, rewrite the whole file while holding a named system mutex. The mutex is tried with
 * no wait, so if another holder has it the call fails at once. Lookups match entries by library
 * path, ignoring case, and by property ID, with case.
 */
namespace Selnevel.elroVo.Browser.Common {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;

    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;

    /// <summary>
    /// 属性抽出情報管理のクラス
    /// </summary>
    public class CDtExtractManager : IDisposable {
        /// <summary>
        /// 登録最大数の初期値
        /// </summary>
        public static readonly int DEFAULT_REGIST_MAXNUM = 10;

        /// <summary>
        /// 抽出設定で使用するファイルのパス
        /// </summary>
        public static readonly string DIRECTORY_PATH_EXTRACTSETTINGS_FILE = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Neutral) + Path.DirectorySeparatorChar.ToString() + "MainWindow" + Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// 抽出設定ファイル名
        /// </summary>
        public const string FILE_NAME_EXTRACTSETTINGS = "ExtractSettings.xml";

        /// <summary>
        /// 抽出設定ファイルのパス
        /// </summary>
        public static readonly string FILE_PATH_EXTRACTSETTINGS = CDtExtractManager.DIRECTORY_PATH_EXTRACTSETTINGS_FILE + FILE_NAME_EXTRACTSETTINGS;

        /// <summary>
        /// XMLファイルのリストのノード名
        /// </summary>
        public static readonly string XML_ROOTNODE_LIST = "List";

        /// <summary>
        /// XMLファイルの項目のノード名
        /// </summary>
        public static readonly string XML_NODE_ITEM = "Item";

        /// <summary>
        /// XMLファイルのルートフォルダのノード名
        /// </summary>
        public static readonly string XML_NODE_ROOTPATH = "RootPath";

        /// <summary>
        /// XMLファイルのライブラリパスのノード名
        /// </summary>
        public static readonly string XML_NODE_LIBRARYPATH = "LibraryPath";

        /// <summary>
        /// XMLファイルのライブラリ名のノード名
        /// </summary>
        public static readonly string XML_NODE_LIBRARYNAME = "LibraryName";

        /// <summary>
        /// XMLファイルのプロパティ名のノード名
        /// </summary>
        public static readonly string XML_NODE_PROPERTYNAME = "PropertyName";

        /// <summary>
        /// XMLファイルのプロパティIDのノード名
        /// </summary>
        public static readonly string XML_NODE_PROPERTYID = "PropertyId";

        /// <summary>
        /// XMLファイルの説明文のノード名
        /// </summary>
        public static readonly string XML_NODE_REGEXDESCRIPTION = "RegexDescription";

        /// <summary>
        /// XMLファイルの正規表現文字列のノード名
        /// </summary>
        public static readonly string XML_NODE_REGEXPATTERN = "RegexPattern";

        /// <summary>
        /// XMLファイルの大文字と小文字を区別するかどうかのノード名
        /// </summary>
        public static readonly string XML_NODE_REGEXCLASSIFYCASE = "RegexClassifyCase";

        /// <summary>
        /// 抽出設定ファイル用ミューテックス名
        /// </summary>
        private const string EXTRACTSETTINGS_MUTEX_NAME = "Selnevel.elroVo.Browser.ViewModel.Logic.CDtExtractManager";

        /// <summary>
        /// CDtExtractManager のインスタンスフィールド
        /// </summary>
        private static CDtExtractManager s_instance = null;

        #region prop
        /// <summary>
        /// インスタンス取得のプロパティ
        /// </summary>
        public static CDtExtractManager Instance {
            // The instance is created on first access, and construction reads or creates the
            // settings file, so the first read of this property can throw what the constructor
            // throws. After ClearInstance, the next access builds a fresh instance and reads the
            // file from disk again.
            get {
                if (s_instance == null) {
                    s_instance = new CDtExtractManager();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// 登録されている数を取得
        /// </summary>
        public int RegistCount {
            get {
                // Counts every entry in the current list, including any added through
                // ExtractDataList without a save.
                return this.m_extractDataList.Count;
            }
        }

        /// <summary>
        /// 登録可能な最大値を取得
        /// </summary>
        public static int RegistMaxCount {
            get {
                // Always DEFAULT_REGIST_MAXNUM, which is 10.
                return DEFAULT_REGIST_MAXNUM;
            }
        }

        /// <summary>
        /// 項目を追加可能なら True
        /// </summary>
        public bool CanAdd {
            get {
                // With 10 entries registered this gives false and with 9 it gives true.
                // InsertExtractData does not check this limit, so callers must test CanAdd before
                // adding.
                if (this.RegistCount >= RegistMaxCount) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 属性抽出情報を取得
        /// </summary>
        public IList<CDtExtractSettingsData> ExtractDataList {
            get {
                // Returns the live list rather than a copy, so changes made through it skip the
                // mutex and reach the file only with a later save. SortExtractDataList empties
                // this list object and then swaps in a new one, so a reference taken earlier ends
                // up pointing at an empty list.
                return this.m_extractDataList;
            }
        }
        #endregion

        /// <summary>
        /// 抽出設定項目のリスト
        /// </summary>
        private IList<CDtExtractSettingsData> m_extractDataList = new List<CDtExtractSettingsData>();
        /// <summary>
        /// Set by createMutex and cleared by releaseMutex. It is null whenever this instance does
        /// not hold the lock.
        /// </summary>
        private Mutex m_settingMutex = null;

        #region 作成/破棄
        /// <summary>
        /// 構築
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">ファイルが存在しない</exception>
        /// <exception cref="CDtBrowserXmlLoadException">XML読込例外</exception>
        /// <exception cref="CDtBrowserXmlSaveException">XML保存例外</exception>
        private CDtExtractManager() {
            // Callers get either a ready instance or an exception. Half-loaded entries can remain
            // only in an instance that threw, and that instance is never stored in s_instance.
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);
                // A missing file is written at once with an empty List root, so later reads find a
                // valid document. An existing file is parsed into m_extractDataList, which is
                // still empty at this point.
                if (!File.Exists(FILE_PATH_EXTRACTSETTINGS)) {
                    //ファイルが存在しない時は新規に作成
                    saveExtractSettingsXml();
                }else {
                    //設定があるときの処理
                    readExtractSettingsXml();
                }
            } catch (FileNotFoundException e) {
                // Only FileNotFoundException is logged here before being rethrown. The load and
                // save exceptions from the helpers pass through without this catch, though the
                // finally block still logs the end of the constructor.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }

        /// <summary>
        /// シングルトンのインスタンスをクリアします。
        /// </summary>
        public static void ClearInstance() {
            // Drops the reference without calling Dispose, and the next Instance access reloads
            // the list from the file.
            s_instance = null;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 項目を抽出情報に追加し、XMLに保存する
        /// </summary>
        /// <exception cref="CDtBrowserXmlSaveException">XML保存例外</exception>
        /// <exception cref="ArgumentException">
        /// <list type="bullet">
        ///  <item>引数の値が正しくない</item>
        /// </list>
        /// </exception>
        public bool AddExtractData(CDtExtractSettingsData i_addData) {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("AddExtractData"), (i_addData == null) ? "i_addData=NULL" : i_addData.ToString());

                // Appends to the end, with no overwrite, and saves straight away. A null or
                // invalid item makes InsertExtractData throw ArgumentException before any change
                // is made.
                return this.InsertExtractData(i_addData, null, false, true);

            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("AddExtractData"));
            }
        }

        /// <summary>
        /// 引数で指定された情報を抽出情報に指定位置へ挿入し、XMLに保存する
        /// </summary>
        /// <param name="i_insertData">追加する項目</param>
        /// <param name="i_index">追加位置</param>
        /// <param name="i_canOverwrite">true で上書き</param>
        /// <param name="i_canSave">ture で保存</param>
        /// <returns>true 正常終了, false 異常終了</returns>
        /// <exception cref="CDtBrowserXmlSaveException">XML保存例外</exception>
        /// <exception cref="ArgumentException">
        /// <list type="bullet">
        ///  <item>引数の値が正しくない</item>
        /// </list>
        /// </exception>
        public bool InsertExtractData(CDtExtractSettingsData i_insertData, int? i_index, bool i_canOverwrite, bool i_canSave) {
            bool isMutex = false;
            try {
                // Validation runs before the mutex is taken, so a bad argument never locks the
                // file.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("InsertExtractData"), (i_insertData == null) ? "i_insertData=NULL" : i_insertData.ToString());

                //登録されているものと比較する
                if ((i_insertData == null) || (!i_insertData.IsParamNormal)) {
                    throw new ArgumentException("Argument is illegal");
                }

                // createMutex either returns true or throws. If another thread or process holds
                // the lock, the exception leaves the list unchanged.
                isMutex = this.createMutex();
                // With an index and overwrite, the entry at that index is replaced, so the index
                // must be from 0 to Count-1. Without overwrite the item is inserted there, so the
                // index may also equal Count. Any index outside those ranges is rejected by the
                // list itself.
                if (i_index.HasValue) {
                    if (i_canOverwrite) {
                        this.m_extractDataList[i_index.Value] = i_insertData;
                    } else {
                        this.m_extractDataList.Insert(i_index.Value, i_insertData);
                    }
                } else {
                    // With no index the item is always appended, whatever i_canOverwrite says.
                    this.m_extractDataList.Add(i_insertData);
                }
                // If i_canSave is false, the change lives only in memory until another call saves
                // the list.
                if (i_canSave) {
                    saveExtractSettingsXml();
                }
                // Success is always reported as true, and every failure shows up as an exception
                // instead.
                return true;
            } finally {
                // The mutex is released only if it was taken, so an exception from validation or
                // from createMutex does not try to release a lock this call never held.
                if (isMutex) {
                    this.releaseMutex();
                } 
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("InsertExtractData"));
            }
        }

        /// <summary>
        /// 指定された属性抽出情報を抽出情報から削除し、XMLに保存する
        /// </summary>
        /// <param name="i_delData">抽出設定情報(チェックパラメータ別チェック済み)</param>
        /// <param name="i_canSave">ture で保存</param>
        /// <returns></returns>
        public bool RemoveExtractData(CDtExtractSettingsData i_delData, bool i_canSave) {
            bool isMutex = false;
            try {
                // Removal keys on library path and property ID only. The other fields of i_delData
                // do not need to match.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RemoveExtractData"), (i_delData == null) ? "i_delData=NULL" : i_delData.ToString());

                //登録されているものと比較する
                if ((i_delData == null) || (!i_delData.IsParamNormal)) {
                    throw new ArgumentException("Argument is illegal");
                }

                // The lookup returns the list's own instance, so removing it works even when
                // i_delData is a separate object with the same keys.
                CDtExtractSettingsData delItem = GetSamePropertyIdData(i_delData);
                if (delItem == null) {
                    //見つからない
                    CDtDefines.Logger.LogError("specified folder is not defined");
                    // A missing entry gives false without taking the mutex or writing the file.
                    return false;
                }

                // The mutex is taken only after the entry is found, so the lookup itself runs
                // without the lock.
                isMutex = this.createMutex();
                // Only the first matching entry is removed, which is the one GetSamePropertyIdData
                // returned.
                m_extractDataList.Remove(delItem);
                if (i_canSave) {
                    // When i_canSave is false, the file keeps the removed entry until a later
                    // save.
                    this.saveExtractSettingsXml();
                }
                return true;
            } finally {
                if (isMutex) {
                    this.releaseMutex();
                }
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RemoveExtractData"));
            }
        }

        /// <summary>
        /// 内部のリストを入れ替え、XMLに保存する
        /// </summary>
        /// <param name="i_sortedDataList">属性抽出情報</param>
        /// <exception cref="CDtBrowserXmlSaveException">XML保存例外</exception>
        public void SortExtractDataList(IList<CDtExtractSettingsData> i_sortedDataList) {
            bool isMutex = false;
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SortExtractDataList"));

                // These ArgumentExceptions are caught by the catch at the end of this method and
                // reach the caller wrapped in CDtBrowserXmlSaveException.
                if (i_sortedDataList == null) {
                    throw new ArgumentException("Argument is illegal");
                }
                // The new order must hold exactly as many entries as the current list. For
                // example, passing 3 items while 4 are registered is rejected.
                if (i_sortedDataList.Count != this.RegistCount) {
                    throw new ArgumentException("ListCount is not same");
                }

                //ライブラリいずれにも登録されていないものがある場合はエラー
                foreach (CDtExtractSettingsData compData in i_sortedDataList) {
                    if (!this.IsRegistedPropertyId(compData)) {
                        throw new ArgumentException("SortedDataList's ExtractData is not found");
                    }
                }

                //入出力のパスが全て同じなら処理を終了する
                bool isSame = false;
                // isSame turns true at the first position where library path or property ID
                // differs, and here both are compared with case. If every position matches, the
                // file is not rewritten. For example, with current order [A, B], passing [B, A]
                // differs at position 0 and rebuilds the list, while passing [A, B] leaves it
                // alone.
                for (int listLoop = 0; listLoop < m_extractDataList.Count; listLoop++) {
                    CDtExtractSettingsData tmpSortedExtractData = i_sortedDataList[listLoop];
                    CDtExtractSettingsData thisExtractData = m_extractDataList[listLoop];
                    // This comparison is case-sensitive, unlike the lookup above. An input path
                    // that differs only in case therefore counts as a change and leads to a
                    // rewrite.
                    if (false == tmpSortedExtractData.LibraryPath.Equals(thisExtractData.LibraryPath)) {
                        isSame = true;
                        break;
                    }

                    if (false == tmpSortedExtractData.PropertyId.Equals(thisExtractData.PropertyId)) {
                        isSame = true;
                        break;
                    }
                }

                if (isSame) {
                    //リストを作り変えて保存
                    isMutex = this.createMutex();
                    IList<CDtExtractSettingsData> tmpExtractDataList = new List<CDtExtractSettingsData>();
                    foreach (CDtExtractSettingsData tmpSortedExtractData in i_sortedDataList) {
                        // The rebuilt list holds the registered instances found by key, not the
                        // caller's objects, so the other fields of the input items are ignored and
                        // only their order counts.
                        CDtExtractSettingsData tmpExtractData = GetSamePropertyIdData(tmpSortedExtractData);
                        if (tmpExtractData != null) {
                            tmpExtractDataList.Add(tmpExtractData);
                        } else {
                            CDtDefines.Logger.LogError("SortExtractDataList Sort item Not Found. sortedExtractData,={0})", tmpSortedExtractData.ToString());
                            // Every item already passed IsRegistedPropertyId with the same
                            // matching rule, so reaching this branch means the list changed
                            // between that check and this loop.
                            throw new CDtBrowserXmlSaveException("Sort item Not Found");
                        }
                    }

                    // The count was checked against RegistCount, and a difference can only be
                    // found in a list that has items, so this list is not empty when reached.
                    if (tmpExtractDataList.Count != 0) {
                        //リストをクリアしてXML保存
                        m_extractDataList.Clear();
                        m_extractDataList = null;
                        m_extractDataList = tmpExtractDataList;

                        // The save runs while the mutex is still held and before the finally block
                        // releases it.
                        saveExtractSettingsXml();
                    }
                }
            } catch (Exception e) {
                // Every exception, including the ArgumentExceptions above and a
                // CDtBrowserXmlSaveException from the save, is logged and wrapped in a new
                // CDtBrowserXmlSaveException. Callers therefore see that single type even for bad
                // arguments.
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException(e.Message, e);
            }finally {
                if (isMutex) {
                    this.releaseMutex();
                }
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SortExtractDataList"));
            }
        }

        /// <summary>
        /// 引数のルートフォルダパスと同じ登録先の属性抽出情報一覧を取得
        /// </summary>
        /// <param name="i_rootPath">ルートフォルダパス</param>
        /// <returns>属性抽出情報一覧</returns>
        public IList<CDtExtractSettingsData> GetSameRootPathExtractData(string i_rootPath) {
            // Always returns a new list, which is empty for a null or empty path or when nothing
            // matches.
            IList<CDtExtractSettingsData> dataList = new List<CDtExtractSettingsData>();

            if (!String.IsNullOrEmpty(i_rootPath)) {
                foreach (CDtExtractSettingsData extractData in m_extractDataList) {
                    // Root paths are compared ignoring case under the current culture, while the
                    // key lookups below use ordinal rules.
                    if (extractData.RootPath.Equals(i_rootPath, StringComparison.CurrentCultureIgnoreCase)) {
                        dataList.Add(extractData);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// 引数のライブラリパスと同じ登録先の属性抽出情報一覧を取得
        /// </summary>
        /// <param name="i_ibraryPath">ライブラリパス</param>
        /// <returns>属性抽出情報一覧</returns>
        public IList<CDtExtractSettingsData> GetSameLibraryPathExtractData(string i_ibraryPath) {
            // Same pattern as the root path search, returning every entry whose library path
            // matches. A null or empty argument gives an empty list.
            IList<CDtExtractSettingsData> dataList = new List<CDtExtractSettingsData>();


            if (!String.IsNullOrEmpty(i_ibraryPath)) {
                foreach (CDtExtractSettingsData setting in m_extractDataList) {
                    // The current-culture, case-ignoring comparison here can differ from the
                    // ordinal, case-ignoring match used by GetSamePropertyIdData for some
                    // characters.
                    if (setting.LibraryPath.Equals(i_ibraryPath, StringComparison.CurrentCultureIgnoreCase)) {
                        dataList.Add(setting);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// 引数のライブラリパスおよびプロパティIDと同じ登録先の属性抽出情報を取得
        /// </summary>
        /// <param name="i_extractSettingsData">属性抽出情報</param>
        /// <returns>登録先の属性抽出情報</returns>
        public CDtExtractSettingsData GetSamePropertyIdData(CDtExtractSettingsData i_extractSettingsData) {
            CDtExtractSettingsData data = null;

            // The argument must pass IsParamNormal, otherwise null is returned without searching.
            if ((i_extractSettingsData != null) && (i_extractSettingsData.IsParamNormal)) {
                foreach (CDtExtractSettingsData extractData in m_extractDataList) {
                    // The first entry in list order wins. The library path is ordinal and ignores
                    // case, while the property ID is ordinal and exact. For example, "C:\Lib" with
                    // ID "p1" matches "c:\lib" with "p1", but not "c:\lib" with "P1".
                    if (extractData.LibraryPath.Equals(i_extractSettingsData.LibraryPath, StringComparison.OrdinalIgnoreCase) && extractData.PropertyId.Equals(i_extractSettingsData.PropertyId, StringComparison.Ordinal)) {
                        data = extractData;
                        break;
                    }
                }
            }
            return data;
        }

        /// <summary>
        ///このインスタンスが、属性抽出設定に登録されているのかどうかをチェック
        /// </summary>
        /// <param name="i_extractSettingsData">属性抽出情報</param>
        /// <returns>登録済みならtrue</returns>
        public bool IsRegistedPropertyId(CDtExtractSettingsData i_extractSettingsData) {
            bool compareResult = false;

            // Only requires a non-empty library path and property ID, not IsParamNormal, so an
            // item the insert methods would reject can still be found registered here.
            if ((i_extractSettingsData != null)
                && (String.IsNullOrEmpty(i_extractSettingsData.LibraryPath) == false)
                && (String.IsNullOrEmpty(i_extractSettingsData.PropertyId) == false)) {

                foreach (CDtExtractSettingsData extractData in m_extractDataList) {
                    // Uses the same key rule as GetSamePropertyIdData, but returns a flag instead
                    // of the entry.
                    if (extractData.LibraryPath.Equals(i_extractSettingsData.LibraryPath, StringComparison.OrdinalIgnoreCase)
                        && extractData.PropertyId.Equals(i_extractSettingsData.PropertyId, StringComparison.Ordinal)) {
                        compareResult = true;
                        break;
                    }
                }
            }
            return compareResult;

        }

        /// <summary>
        ///このインスタンスが、属性抽出設定に登録されているのかどうかをチェック、変更時のみ
        /// </summary>
        /// <param name="i_extractSettingsData">属性抽出情報</param>
        /// <param name="i_index">変更する項目　新規はnull</param>
        /// <returns>登録済みならtrue</returns>
        public bool IsRegistedPropertyId(CDtExtractSettingsData i_extractSettingsData, int? i_index) {
            bool compareResult = false;

            // Used when editing. The entry at i_index is the one being changed, so a match with
            // itself does not count as a duplicate.
            if ((i_extractSettingsData != null)
                && (string.IsNullOrEmpty(i_extractSettingsData.LibraryPath) == false)
                && (string.IsNullOrEmpty(i_extractSettingsData.PropertyId) == false)) {

                foreach (CDtExtractSettingsData extractData in m_extractDataList) {
                    if (extractData.LibraryPath.Equals(i_extractSettingsData.LibraryPath, StringComparison.OrdinalIgnoreCase)
                        && extractData.PropertyId.Equals(i_extractSettingsData.PropertyId, StringComparison.Ordinal)) {

                        //変更時のインデックスとの比較
                        if ((i_index != null) && ((0 <= i_index) && (i_index < m_extractDataList.Count))
                            && (extractData.Equals((object)m_extractDataList[(int)i_index]))) {
                                // Only the first key match is examined. After this break no later
                                // entry is checked.
                                break;
                        }

                        compareResult = true;
                        break;
                    }
                }
            }
            return compareResult;

        }

        /// <summary>
        /// 指定されたプロパティIDが一覧に登録されているかどうか
        /// をチェックして結果を返します
        /// </summary>
        /// <param name="i_extractSettingsDataList">属性抽出情報一覧</param>
        /// <param name="i_propertyId">プロパティID</param>
        /// <returns>登録済みならtrue</returns>
        public static bool IsRegistedPropertyId(IList<CDtExtractSettingsData> i_extractSettingsDataList, string i_propertyId) {
            bool compareResult = false;
            // Checks the property ID alone, with an exact ordinal comparison, and ignores which
            // library the entry belongs to. Entries with an empty library path or property ID are
            // skipped. A null list or an empty ID gives false.
            if (i_extractSettingsDataList != null && !string.IsNullOrEmpty(i_propertyId)) {
                foreach (CDtExtractSettingsData extractData in i_extractSettingsDataList) {
                    if (!(string.IsNullOrEmpty(extractData.LibraryPath))
                    && !(string.IsNullOrEmpty(extractData.PropertyId))
                    && i_propertyId.Equals(extractData.PropertyId)) {
                        compareResult = true;
                        break;
                    }
                }
            }
            return compareResult;
        }

        /// <summary>
        /// このインスタンスが、属性抽出設定に登録されているのかどうかをチェック
        /// </summary>
        /// <param name="i_rootPath">対処のルートフォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_ibraryName">ライブラリ名</param>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_description">正規表現の説明</param>
        /// <param name="i_regexPattern">正規表現の式</param>
        /// <param name="i_regexClassifyCase">大文字小文字の区別</param>
        /// <returns></returns>
        public bool IsRegisted(string i_rootPath, string i_libraryPath, string i_ibraryName, string i_propertyName, string i_propertyId, string i_description, string i_regexPattern, bool i_regexClassifyCase) {
            bool compareResult = false;

            //一致比較する
            foreach (CDtExtractSettingsData currentExtractData in m_extractDataList) {
                if (currentExtractData.IsSame(i_rootPath, i_libraryPath, i_ibraryName, i_propertyName, i_propertyId, i_description, i_regexPattern, i_regexClassifyCase)) {
                    compareResult = true;
                    break;
                }
            }
            return compareResult;
        }

        /// <summary>
        /// 文字列として入力された対象のライブラリパスと、文字列として入力された比較対象のライブラリパスで同一であれば True を返します
        /// </summary>
        /// <param name="i_sLibraryPath">対象のライブラリパス</param>
        /// <param name="i_sPropertyId">対象のプロパティID</param>
        /// <param name="i_dLibraryPath">比較対象のライブラリパス</param>
        /// <param name="i_dPropertyId">比較対象のプロパティID</param>
        /// <returns>比較結果</returns>
        public static bool CompareSameProperty(string i_sLibraryPath, string i_sPropertyId, string i_dLibraryPath, string i_dPropertyId) {
            bool compareResult = false;

            // An empty source path or ID always gives false. A null destination value also gives
            // false, because string.Equals returns false for null.
            if (!string.IsNullOrEmpty(i_sLibraryPath) && !string.IsNullOrEmpty(i_sPropertyId)) {
                // Both path and ID ignore case here, unlike the instance lookups, which treat the
                // property ID as case-sensitive. So ("L", "p1") and ("l", "P1") compare equal here
                // but would not match in GetSamePropertyIdData.
                if (i_sLibraryPath.Equals(i_dLibraryPath, StringComparison.OrdinalIgnoreCase) && i_sPropertyId.Equals(i_dPropertyId, StringComparison.OrdinalIgnoreCase)) {
                    compareResult = true;
                }
            }
            return compareResult;
        }

        /// <summary>
        /// 属性抽出設定への保存
        /// </summary>
        /// <exception cref="CDtBrowserXmlSaveException"></exception>
        private void saveExtractSettingsXml() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("saveExtractSettingsXml"));

                // DirectoryInfo.Create builds every missing folder on the path, so the first save
                // on a fresh profile succeeds.
                DirectoryInfo dirInfo = new DirectoryInfo(DIRECTORY_PATH_EXTRACTSETTINGS_FILE);
                if (!dirInfo.Exists) {
                    CDtDefines.Logger.LogComment(0xFFFFu, "Directory is not found. create new directory({0})", DIRECTORY_PATH_EXTRACTSETTINGS_FILE);
                    dirInfo.Create();
                }

                //最小XML作成
                XmlDocument xmlDoc = new XmlDocument();

                //　XML標準宣言
                XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmlDec);

                //　<List>要素生成
                XmlElement rootNode = xmlDoc.CreateElement(CDtExtractManager.XML_ROOTNODE_LIST);
                xmlDoc.AppendChild(rootNode);

                // An empty list still produces a file with an empty List root, which
                // readExtractSettingsXml loads as zero entries.
                if (m_extractDataList != null && m_extractDataList.Count != 0) {
                    foreach (CDtExtractSettingsData data in m_extractDataList) {
                        //子を表す「item」過程の作成
                        XmlNode currentRootNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_ITEM);
                        rootNode.AppendChild(currentRootNode);

                        //RootPath
                        XmlNode rootPathNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_ROOTPATH);
                        // Each text value is written through InnerText, so the XML writer escapes
                        // characters such as < and & in paths and regex patterns.
                        rootPathNode.InnerText = data.RootPath;
                        currentRootNode.AppendChild(rootPathNode);

                        // LibraryPath
                        XmlNode libraryPathNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_LIBRARYPATH);
                        libraryPathNode.InnerText = data.LibraryPath;
                        currentRootNode.AppendChild(libraryPathNode);

                        // LibraryName
                        XmlNode libraryNameNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_LIBRARYNAME);
                        libraryNameNode.InnerText = data.LibraryName;
                        currentRootNode.AppendChild(libraryNameNode);

                        // PropertyName
                        XmlNode propertyNameNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_PROPERTYNAME);
                        propertyNameNode.InnerText = data.PropertyName;
                        currentRootNode.AppendChild(propertyNameNode);

                        // PropertyId
                        XmlNode propertyIdNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_PROPERTYID);
                        propertyIdNode.InnerText = data.PropertyId;
                        currentRootNode.AppendChild(propertyIdNode);

                        // 正規表現の説明文
                        XmlNode regexDescriptionNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_REGEXDESCRIPTION);
                        regexDescriptionNode.InnerText = data.RegexDescription;
                        currentRootNode.AppendChild(regexDescriptionNode);

                        // 正規表現の式
                        XmlNode regexPatternNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_REGEXPATTERN);
                        regexPatternNode.InnerText = data.RegexPattern;
                        currentRootNode.AppendChild(regexPatternNode);

                        //大文字小文字の区別
                        XmlNode regexClassifyCaseNode = xmlDoc.CreateElement(CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE);
                        // The invariant culture yields "True" or "False", which Convert.ToBoolean
                        // in the reader parses back.
                        regexClassifyCaseNode.InnerText = Convert.ToString(data.RegexClassifyCase, System.Globalization.CultureInfo.InvariantCulture);
                        currentRootNode.AppendChild(regexClassifyCaseNode);
                    }
                }
                // CDtXmlFileAccess.Save writes the document to FILE_PATH_EXTRACTSETTINGS, and any
                // failure it raises falls into the catch clauses below.
                CDtXmlFileAccess.Save(xmlDoc, FILE_PATH_EXTRACTSETTINGS);
            } catch (System.Xml.XmlException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("XMLException", e);
            } catch (PathTooLongException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("PathTooLongException", e);
            } catch (FileNotFoundException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("FileNotFoundException", e);
            } catch (IOException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("IOException", e);
            } catch (UnauthorizedAccessException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("UnauthorizedAccessException", e);
            } catch (ArgumentException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("ArgumentException", e);
            } catch (NotSupportedException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlSaveException("NotSupportedException", e);
            } catch (Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                // Any other exception keeps its own message when wrapped, so the caller always
                // receives CDtBrowserXmlSaveException from this method.
                throw new CDtBrowserXmlSaveException(e.Message, e);
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("saveExtractSettingsXml"));
            }
        }

        /// <summary>
        /// 属性抽出設定ファイルを読み込んで、マネージャに展開する
        /// </summary>
        /// <exception cref="CDtBrowserXmlLoadException"></exception>
        private void readExtractSettingsXml() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("readExtractSettingsXml"));

                // The loaded document is filled in through the ref argument before its root
                // element is walked.
                XmlDocument xmlDoc = new XmlDocument();
                CDtXmlFileAccess.Load(ref xmlDoc, FILE_PATH_EXTRACTSETTINGS);

                // Only direct children of the root whose name is Item, ignoring case, are read.
                // Other nodes, including comments, are skipped.
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
                    //子を表す「item」の判定
                    if (CDtExtractManager.XML_NODE_ITEM.Equals(node.Name, StringComparison.OrdinalIgnoreCase)) {
                        // Each field starts empty or false. A child element that is missing
                        // therefore leaves its default, which makes the item fail the completeness
                        // check below unless it is the description or the case flag.
                        String tmpRootPath = string.Empty;
                        String tmpLibraryPath = string.Empty;
                        String tmpLibraryName = string.Empty;
                        String tmpPropertyName = string.Empty;
                        String tmpPropertyId = string.Empty;
                        String tmpRegexDescription = string.Empty;
                        String tmpRegexPattern = string.Empty;
                        bool tmpRegexClassifyCase = false;
                        // Unknown child elements are ignored. If a child name appears twice, the
                        // later value overwrites the earlier one.
                        foreach (XmlNode childNode in node.ChildNodes) {
                            if (CDtExtractManager.XML_NODE_ROOTPATH.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpRootPath = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_LIBRARYPATH.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpLibraryPath = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_LIBRARYNAME.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpLibraryName = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_PROPERTYNAME.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpPropertyName = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_PROPERTYID.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpPropertyId = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_REGEXDESCRIPTION.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpRegexDescription = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_REGEXPATTERN.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                tmpRegexPattern = childNode.InnerText;
                            } else if (CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE.Equals(childNode.Name, StringComparison.OrdinalIgnoreCase)) {
                                // Boolean parsing accepts "true" or "false" in any case. Any other
                                // text throws FormatException, which the general clause turns into
                                // CDtBrowserXmlLoadException, so one bad flag stops the whole
                                // load.
                                tmpRegexClassifyCase = Convert.ToBoolean(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // An item is kept only if root path, library path, library name, property
                        // name, property ID and pattern are all non-empty. The description starts
                        // as an empty string, so its null test never rejects an item.
                        if (string.IsNullOrEmpty(tmpRootPath) || string.IsNullOrEmpty(tmpLibraryPath) || string.IsNullOrEmpty(tmpLibraryName)
                          || string.IsNullOrEmpty(tmpPropertyName) || string.IsNullOrEmpty(tmpPropertyId) || tmpRegexDescription == null
                          || string.IsNullOrEmpty(tmpRegexPattern)) {
                            // Rejected items are logged with all their values and dropped. The
                            // next save then leaves them out of the file.
                            CDtDefines.Logger.LogComment(0xFFFFu, "rootPath={0} libraryPath={1} libraryName={2} propertyName={3} propertyId={4} regexDescription={5} regexPattern={6} regexClassifyCase={7}"
                                                             , tmpRootPath, tmpLibraryPath, tmpLibraryName, tmpPropertyName, tmpPropertyId, tmpRegexDescription, tmpRegexPattern, tmpRegexClassifyCase);
                        } else {
                            CDtExtractSettingsData settingData = new CDtExtractSettingsData(tmpRootPath, tmpLibraryPath, tmpLibraryName, tmpPropertyName, tmpPropertyId, tmpRegexDescription, tmpRegexPattern, tmpRegexClassifyCase);
                            // Entries are appended in file order. The constructor calls this
                            // method on an empty list, so the loaded order matches the file's
                            // order.
                            m_extractDataList.Add(settingData);
                        }
                    }
                }
            } catch (System.Xml.XmlException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("XMLException", e);
            } catch (PathTooLongException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("PathTooLongException", e);
            } catch (FileNotFoundException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("FileNotFoundException", e);
            } catch (IOException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("IOException", e);
            } catch (UnauthorizedAccessException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("UnauthorizedAccessException", e);
            } catch (ArgumentException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("ArgumentException", e);
            } catch (NotSupportedException e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("NotSupportedException", e);
            } catch (Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException(e.Message, e);
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("readExtractSettingsXml"));
            }
        }

        /// <summary>
        /// ミューテックスを生成する
        /// </summary>
        /// <returns>成功したか</returns>
        /// <exception cref="CDtBrowserXmlSaveException"></exception>
        private bool createMutex() {
            // A named mutex is visible to every thread and process that opens the same name.
            // Because initiallyOwned is false, this call gains ownership only through WaitOne.
            m_settingMutex = new Mutex(false, EXTRACTSETTINGS_MUTEX_NAME);
            try {
                // A zero timeout means no waiting. If another holder owns the mutex,
                // CDtBrowserXmlSaveException is thrown at once and m_settingMutex keeps the handle
                // it does not own.
                if (!m_settingMutex.WaitOne(0, false)) {
                    throw new CDtBrowserXmlSaveException("Failed mutex lock");
                }
            } catch (AbandonedMutexException e) {
                //ミューテックスの放棄
                CDtDefines.Logger.LogErrorException(e);
                this.releaseMutex();

                m_settingMutex = new Mutex(false, EXTRACTSETTINGS_MUTEX_NAME);
                if (!m_settingMutex.WaitOne(0, false)) {
                    throw new CDtBrowserXmlSaveException("Failed mutex lock");
                }
            }
            // The method returns true or throws and never returns false, so callers use the result
            // only to know that a release is due.
            return true;
        }

        /// <summary>
        /// ミューテックスを解放する
        /// </summary>
        private void releaseMutex() {
            // The null check makes a call without a held lock do nothing. ReleaseMutex throws if
            // the calling thread does not own the mutex, so it must run on the thread that called
            // createMutex.
            if (m_settingMutex != null) {
                m_settingMutex.ReleaseMutex();
                m_settingMutex = null;
            }
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        public void Dispose() {
            // Standard dispose pattern. SuppressFinalize is called although this class defines no
            // finalizer of its own.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="disposing">Disposeメソッドから呼び出された時はtrue</param>
        private void Dispose(bool disposing) {
            // Only the mutex still referenced by m_settingMutex is disposed. The list and the
            // static instance are left as they are, so Instance can still return this object
            // afterward.
            if (disposing) {
                if (m_settingMutex != null) {
                    m_settingMutex.Dispose();
                    m_settingMutex = null;
                }
            }
        }
        #endregion
    }
}
