/*
 * Keeps a per-user XML settings file that records which paper IDs are selected for output paper
 * matching, plus four threshold values, and exposes them through static members. The static
 * constructor builds an in-memory paper catalog from PaperInformation.xml, resolves the user and
 * default file paths, and loads the user file while holding a named mutex. If that file is missing
 * or fails to load, it copies the default file, merges device settings into it and saves it.
 * SetPaperItems, GetPaperItems and GetPaperSelectedItems take the same mutex and work on the
 * cached document or the file on disk. Export, BackUp, Import and RollBack copy, rebuild or remove
 * the user file, and the threshold properties hold values passed through
 * CIwTypeConverter.Int32ToFixed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PaperUtility {
    /// <summary>
    /// 出力用紙マッチング面積ファイル管理クラス.
    /// </summary>
    public static class CDtOutputPaperMatchingManager {
        #region <フィールド>.
        /// <summary>
        /// 出力用紙マッチング面積設定ファイル名.
        /// </summary>
        public const string USER_OUTPUT_PAPER_SET_FILENAME = "UserOutputPaperSet.xml";

        /// <summary>
        /// デフォルト出力用紙マッチング面積設定ファイル名.
        /// </summary>
        private const string DEFAULT_OUTPUT_PAPER_SET_FILENAME = "DefaultOutputPaperSet.xml";

        /// <summary>SmallPrintOption 1st値 デフォルト値.</summary>
        private const int PAPER_SIZE_BELOW_VALUE_DEFAULT_1ST = 3;

        /// <summary>LargePrintOption 1st デフォルト値.</summary>
        private const int PAPER_SIZE_ABOVE_VALUE_DEFAULT_1ST = 8;

        /// <summary>SmallPrintOption 2nd値 デフォルト値.</summary>
        private const int PAPER_SIZE_BELOW_VALUE_DEFAULT_2ND = 24;

        /// <summary>LargePrintOption 2nd値 デフォルト値.</summary>
        private const int PAPER_SIZE_ABOVE_VALUE_DEFAULT_2ND = 24;

        /// <summary>PaperSizeBelowValue 1stタグ.</summary>
        private const string PAPER_SIZE_BELOW_VALUE_TAG_1ST = "PaperSizeBelowValue1st";

        /// <summary>PaperSizeBelowValue 2ndタグ.</summary>
        private const string PAPER_SIZE_BELOW_VALUE_TAG_2ND = "PaperSizeBelowValue2nd";

        /// <summary>PaperSizeAboveValue 1stタグ.</summary>
        private const string PAPER_SIZE_ABOVE_VALUE_TAG_1ST = "PaperSizeAboveValue1st";

        /// <summary>PaperSizeAboveValue 2ndタグ.</summary>
        private const string PAPER_SIZE_ABOVE_VALUE_TAG_2ND = "PaperSizeAboveValue2nd";

        /// <summary>
        /// スレッドセーフ用Mutex.
        /// </summary>
        private static Mutex s_mutex;

        /// <summary>
        /// 出力用紙マッチング面積設定ファイルのXmlDocumentオブジェクト.
        /// </summary>
        private static XmlDocument s_userOutputPaperDocument;

        /// <summary>
        /// デフォルト出力用紙マッチング面積設定ファイルパス.
        /// </summary>
        private static string s_defaultOutputPaperSetFilePath;

        /// <summary> 
        /// 出力用紙マッチング面積設定ファイルパス.
        /// </summary>
        private static string s_userOutputPaperSetFilePath;

        /// <summary>用紙情報.</summary>
        private static IList<CDtPaper> s_cacheOutputPapers;
        #endregion <フィールド>.

        #region <プロパティ>.
        /// <summary> 
        /// PaperSizeBelowValue 1st値
        /// SmallPrintOption値.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Precise information display requirement.")]
        [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Precise information display requirement.")]
        public static int PaperSizeBelowValue1st { get; private set; }

        /// <summary> 
        /// PaperSizeAboveValue 1st値
        /// LargePrintOption値.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Precise information display requirement.")]
        [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Precise information display requirement.")]
        public static int PaperSizeAboveValue1st { get; private set; }

        /// <summary> 
        /// PaperSizeBelowValue 2nd値
        /// SmallPrintOption値.
        /// </summary>
        public static int PaperSizeBelowValue2nd { get; private set; }

        /// <summary> 
        /// PaperSizeAboveValue 2nd値
        /// LargePrintOption値.
        /// </summary>
        public static int PaperSizeAboveValue2nd { get; private set; }

        /// <summary> 
        /// カスタム用紙設定モード.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Precise information display requirement.")]
        [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Precise information display requirement.")]
        public static DtCustomPaperMode? CustomPaperSetting { get; set; }
        #endregion <プロパティ>.

        #region <パブリック メソッド>.
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "As specifications.")]
        static CDtOutputPaperMatchingManager() {
            // The paper catalog is built first and outside the try block, and cachePaperList
            // resolves its own path, so it does not depend on the mutex or path fields set below.
            // An exception that escapes a static constructor surfaces as
            // TypeInitializationException on first use of the class.
            s_cacheOutputPapers = cachePaperList();
            try {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The mutex name is the class's full type name. A named mutex is visible
                // system-wide, so every user of this class, in this process or another, serializes
                // on the same lock.
                string mutexName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                // スレッドセーフ用Mutexを生成する
                s_mutex = new Mutex(false, mutexName);
                // Localフォルダ取得
                string iWUserZ5Folder = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral);
                // フォルダが存在しない場合は作成する
                Directory.CreateDirectory(iWUserZ5Folder);

                // 出力用紙マッチング面積設定ファイルパスの設定
                s_userOutputPaperSetFilePath = Path.Combine(iWUserZ5Folder, USER_OUTPUT_PAPER_SET_FILENAME);

                // デフォルト出力用紙マッチング面積設定ファイルパスの設定
                s_defaultOutputPaperSetFilePath = Path.Combine(
                     CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral),
                     DEFAULT_OUTPUT_PAPER_SET_FILENAME);

                // WaitOne blocks until the mutex is owned. AbandonedMutexException means a
                // previous owner ended without releasing it, but ownership is still granted, so
                // the exception is swallowed and the load continues under the lock.
                try {
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                }

                // 出力用紙マッチング情報のロード
                if (File.Exists(s_userOutputPaperSetFilePath)) {
                    // CIwFile.Load takes the document by ref, so the field itself receives the
                    // loaded document.
                    s_userOutputPaperDocument = new XmlDocument();
                    try {
                        CIwFile.Load(ref s_userOutputPaperDocument, s_userOutputPaperSetFilePath);

                        // 読み込んだxmlから、閾値情報を抽出する
                        cacheThreshold();
                    } catch (Exception ex) {
                        // A load or threshold parse failure is logged at message level rather than
                        // as an error. Clearing the document makes create() the only source of the
                        // cached document on this path.
                        CDtDefines.LOGGER.LogComment(
                           (uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                           ex.Message);
                        // If create() finds no default file, the document stays null, so
                        // SetPaperItems writes nothing and GetPaperSelectedItems returns an empty
                        // list.
                        s_userOutputPaperDocument = null;

                        // 読み込みに失敗した場合は、「DefaultOutputPaperSet.xml」を読み込んで新たに作成する
                        create();
                    }
                } else {
                    // ファイルが無い場合は、「DefaultOutputPaperSet.xml」を読み込んで新たに作成する
                    create();
                }
            } finally {
                // The mutex is released on both the success and failure paths so other users of
                // the named lock are not blocked.
                s_mutex.ReleaseMutex();
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テーブル移行処理.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No problem.")]
        public static void Upgread() {
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No problem.")]
        public static void Initialize() {
        }

        /// <summary>
        /// 出力用紙マッチングデータの登録.
        /// </summary>
        /// <param name="i_updateItems">更新アイテム</param>
        public static void SetPaperItems(IList<CDtMatchingPaper> i_updateItems) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // A null list is rejected before the mutex is waited on.
                if (i_updateItems == null) {
                    throw new ArgumentNullException("i_updateItems");
                }
                try {
                    // The lock is held across the whole edit-and-save sequence, so concurrent
                    // callers cannot interleave partial updates of the file.
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                }

                // With no cached document, the call changes nothing and writes no file.
                if (s_userOutputPaperDocument != null) {
                    foreach (CDtMatchingPaper paperInfo in i_updateItems) {
                        // 用紙IDに一致するノードを検索し、無ければ追加する
                        string xpath = string.Format(CultureInfo.InvariantCulture, "OutputPaperSet/PaperSettings/Paper[@ID='{0}']", paperInfo.PaperID);
                        // Each item is looked up by its ID attribute. IDs are formatted with the
                        // invariant culture so the XPath matches the way IDs are written elsewhere
                        // in this class.
                        XmlNode selectedNode = s_userOutputPaperDocument.SelectSingleNode(xpath);
                        // An unknown ID gets a new Paper element under PaperSettings. The
                        // IsSelected value set here is only a placeholder, because the line after
                        // the if block overwrites it.
                        if (selectedNode == null) {
                            XmlNode paperSettingNode = s_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/PaperSettings");
                            XmlElement childElement = s_userOutputPaperDocument.CreateElement("Paper");
                            childElement.SetAttribute("ID", paperInfo.PaperID.ToString(CultureInfo.InvariantCulture));
                            childElement.SetAttribute("IsSelected", Boolean.TrueString);
                            paperSettingNode.AppendChild(childElement);

                            // Pointing selectedNode at the new element lets the update below treat
                            // new and existing papers the same way.
                            selectedNode = childElement;
                        }

                        // The value is written as Boolean.TrueString or FalseString, which
                        // getPaperSettings reads back with Boolean.TryParse. For example, PaperID
                        // 5 with IsSelected false becomes Paper ID="5" IsSelected="False".
                        selectedNode.Attributes["IsSelected"].Value = paperInfo.IsSelected ? Boolean.TrueString : Boolean.FalseString;
                    }

                    // The whole document is saved once, after all items have been applied, so one
                    // call produces one file write.
                    CIwFile.Save(s_userOutputPaperDocument, s_userOutputPaperSetFilePath);
                }
            } finally {
                s_mutex.ReleaseMutex();
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力用紙マッチングデータの取得.
        /// </summary>
        /// <returns>リストで管理</returns>
        public static IList<CDtMatchingPaper> GetPaperItems() {
            // This empty list is what the caller gets back if nothing usable is parsed.
            IList<CDtMatchingPaper> outputPaperItems = new List<CDtMatchingPaper>();
            try {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                try {
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                }

                // The file is re-read from disk instead of using the cached document, so the
                // result reflects whatever was last saved, including saves from other processes. A
                // load exception propagates to the caller after the mutex is released.
                XmlDocument doc = new XmlDocument();
                CIwFile.Load(ref doc, s_userOutputPaperSetFilePath);

                // getPaperSettings drops invalid or duplicate entries. If the PaperSettings node
                // is missing, it also fills the node from the default file and saves the result.
                IList<CDtMatchingPaper> items = getPaperSettings(doc);
                if (items != null) {
                    outputPaperItems = items;
                }
            } finally {
                s_mutex.ReleaseMutex();
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return outputPaperItems;
        }

        /// <summary>
        /// マッチング設定がONになっている用紙の取得.
        /// </summary>
        /// <returns>リストで管理</returns>
        public static IList<int> GetPaperSelectedItems() {
            IList<int> matchingpapers = new List<int>();
            try {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                try {
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                }

                // Unlike GetPaperItems, this reads the cached document. It therefore reflects the
                // in-memory state kept by the static constructor and SetPaperItems, and a null
                // document yields an empty list.
                IList<CDtMatchingPaper> items = getPaperSettings(s_userOutputPaperDocument);
                if (items != null) {
                    // Only entries whose IsSelected parsed as true contribute their IDs, in
                    // document order and without duplicate IDs.
                    foreach (CDtMatchingPaper item in items) {
                        if (item.IsSelected) {
                            matchingpapers.Add(item.PaperID);
                        }
                    }
                }
            } finally {
                s_mutex.ReleaseMutex();
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return matchingpapers;
        }

        /// <summary>
        /// 用紙情報を取得する.
        /// </summary>
        /// <param name="i_paperID">用紙サイズコード.</param>
        /// <returns>用紙情報</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "Because the other resources and coordination seem to be unnecessary because it is a note for the administrator only.")]
        public static CDtPaper GetPaper(int i_paperID) {
            // The method returns null when the ID is not in the catalog; getPaperSettings relies
            // on this to switch to a resource-based name.
            CDtPaper result = null;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperID);

                // This is a linear scan of the catalog built in the static constructor. The mutex
                // is not taken here, and s_cacheOutputPapers is assigned only in the static
                // constructor.
                foreach(CDtPaper paper in s_cacheOutputPapers) {
                    if(paper.PaperID == i_paperID) {
                        // The first match wins. The result comes from Clone rather than being the
                        // cached instance itself.
                        result = paper.Clone();
                        break;
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// マッチング面積を書き出す.
        /// </summary>
        /// <param name="i_exportFolder">書き出し先のフォルダ</param>
        public static void Export(string i_exportFolder) {
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("Export"), "Argument1 = {0}", i_exportFolder);
                // The exported file always uses the same name as the user settings file.
                string outFileName = Path.Combine(i_exportFolder, USER_OUTPUT_PAPER_SET_FILENAME);
                // An existing file in the export folder is never overwritten. If the user file
                // does not exist, nothing is copied and no error is raised.
                if (!File.Exists(outFileName) && File.Exists(s_userOutputPaperSetFilePath)) {
                    CIwFile.Copy(s_userOutputPaperSetFilePath, outFileName);
                }
            } catch (Exception ex) {
                // The exception is logged and then rethrown, so callers still see the failure.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("Export"));
            }
        }

        /// <summary>
        /// マッチング面積をインポートする.
        /// </summary>
        /// <param name="i_importFolder">インポート元のフォルダ.</param>
        public static void Import(string i_importFolder) {
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("Import"), "Argument1 = {0}", i_importFolder);
                string importFile = Path.Combine(i_importFolder, USER_OUTPUT_PAPER_SET_FILENAME);
                // A folder without the settings file leaves the current settings untouched.
                if (File.Exists(importFile)) {
                    XmlDocument document = new XmlDocument();
                    CIwFile.Load(ref document, importFile);

                    // This sets the four threshold properties from the imported file, filling gaps
                    // from the default file or the constants. When the default file exists,
                    // importSettingsFileCreate then assigns them again through margeThresholdData
                    // from the default file's Threshold node or the device settings.
                    cacheThreshold(document);
                    // The imported paper entries are parsed first, dropping invalid IDs and
                    // duplicates, and then written into a fresh copy of the default file.
                    importSettingsFileCreate(getPaperSettings(document));
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("Import"));
            }
        }

        /// <summary>
        /// マッチング面積をバックアップする.
        /// </summary>
        /// <param name="i_backUpFolder">書き出し先のフォルダ</param>
        public static void BackUp(string i_backUpFolder) {
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("BackUp"), "Argument1 = {0}", i_backUpFolder);
                string backUpFile = Path.Combine(i_backUpFolder, USER_OUTPUT_PAPER_SET_FILENAME);
                // As in Export, an existing backup is kept, and no backup file is written when the
                // user file is absent.
                if (!File.Exists(backUpFile) && File.Exists(s_userOutputPaperSetFilePath)) {
                    CIwFile.Copy(s_userOutputPaperSetFilePath, backUpFile);
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("BackUp"));
            }
        }

        /// <summary>
        /// マッチング面積設定ファイルの状態を、バックアップ時に戻す.
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先のフォルダ.</param>
        public static void RollBack(string i_backUpFolder) {
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("RollBack"), "Argument1 = {0}", i_backUpFolder);
                string backUpFile = Path.Combine(i_backUpFolder, USER_OUTPUT_PAPER_SET_FILENAME);
                // BackUp copies only when the user file exists, so a missing backup file is
                // treated as the state where no user file existed.
                if (File.Exists(backUpFile)) {
                    // The user file is overwritten with the backup. Only the file changes: the
                    // cached document and threshold properties keep their current values.
                    CIwFile.Copy(backUpFile, s_userOutputPaperSetFilePath, true);
                } else if (File.Exists(s_userOutputPaperSetFilePath)) {
                    // Removing the user file restores the no-file state. The next process start
                    // then rebuilds the file from the default through create().
                    CIwFile.Delete(s_userOutputPaperSetFilePath);
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("RollBack"));
            }
        }
        #endregion <パブリック メソッド>.

        #region <プライベート メソッド>.
        /// <summary>
        /// 閾値情報をキャッシュする.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "対応不要")]
        private static void cacheThreshold() {
            // Refreshes the threshold properties from the currently cached user document.
            cacheThreshold(s_userOutputPaperDocument);
        }

        /// <summary>
        /// 閾値情報をキャッシュする.
        /// </summary>
        /// <param name="i_document">閾値情報ドキュメント.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "対応不要")]
        private static void cacheThreshold(XmlDocument i_document) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("cacheThreshold"), "Argument1 = {0}", i_document);

                // A null document leaves all four properties at their previous values.
                if (i_document != null) {
                    int value = 0;
                    // The default file is loaded lazily, at most once per call, and only if some
                    // tag is missing or unparsable in the given document.
                    XmlDocument defaultFileDocument = null;
                    // The four tags are handled in a fixed order, and each one resolves its value
                    // through up to three sources before being assigned.
                    foreach (string s in new[] { PAPER_SIZE_BELOW_VALUE_TAG_1ST, PAPER_SIZE_ABOVE_VALUE_TAG_1ST, PAPER_SIZE_BELOW_VALUE_TAG_2ND, PAPER_SIZE_ABOVE_VALUE_TAG_2ND }) {
                        string path = "OutputPaperSet/Threshold/" + s;
                        // tryGetThreshold returns a value already passed through Int32ToFixed. On
                        // failure it sets value to 0, which the fallbacks below then replace.
                        if (!tryGetThreshold(i_document, path, out value)) {
                            if (defaultFileDocument == null) {
                                defaultFileDocument = new XmlDocument();
                                // XmlDocument.Load throws if the default file is missing or
                                // malformed. In the static constructor, that exception is caught
                                // and leads to create().
                                defaultFileDocument.Load(s_defaultOutputPaperSetFilePath);
                            }
                            // The last resort is the built-in constant, converted with the same
                            // Int32ToFixed so that all three sources give values in the same form.
                            // For example, PaperSizeAboveValue1st missing from both files becomes
                            // Int32ToFixed(8).
                            if (!tryGetThreshold(defaultFileDocument, path, out value)) {
                                switch (s) {
                                    case PAPER_SIZE_BELOW_VALUE_TAG_1ST:
                                        value = CIwTypeConverter.Int32ToFixed(PAPER_SIZE_BELOW_VALUE_DEFAULT_1ST);
                                        break;
                                    case PAPER_SIZE_ABOVE_VALUE_TAG_1ST:
                                        value = CIwTypeConverter.Int32ToFixed(PAPER_SIZE_ABOVE_VALUE_DEFAULT_1ST);
                                        break;
                                    case PAPER_SIZE_BELOW_VALUE_TAG_2ND:
                                        value = CIwTypeConverter.Int32ToFixed(PAPER_SIZE_BELOW_VALUE_DEFAULT_2ND);
                                        break;
                                    case PAPER_SIZE_ABOVE_VALUE_TAG_2ND:
                                        value = CIwTypeConverter.Int32ToFixed(PAPER_SIZE_ABOVE_VALUE_DEFAULT_2ND);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        // The resolved value is stored in the property that matches the current
                        // tag.
                        switch (s) {
                            case PAPER_SIZE_BELOW_VALUE_TAG_1ST:
                                PaperSizeBelowValue1st = value;
                                break;
                            case PAPER_SIZE_ABOVE_VALUE_TAG_1ST:
                                PaperSizeAboveValue1st = value;
                                break;
                            case PAPER_SIZE_BELOW_VALUE_TAG_2ND:
                                PaperSizeBelowValue2nd = value;
                                break;
                            case PAPER_SIZE_ABOVE_VALUE_TAG_2ND:
                                PaperSizeAboveValue2nd = value;
                                break;
                            default:
                                break;
                        }
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("cacheThreshold"));
            }
        }

        /// <summary>
        /// 閾値を取得する.
        /// </summary>
        /// <param name="i_document">閾値情報ドキュメント.</param>
        /// <param name="i_thresholdPath">閾値XPath.</param>
        /// <param name="o_threshold">閾値.</param>
        /// <returns>取得結果</returns>
        private static bool tryGetThreshold(XmlDocument i_document, string i_thresholdPath, out int o_threshold) {
            bool isSucceed = false;
            // The out value is 0 whenever the method returns false.
            o_threshold = default(int);
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_thresholdPath);
                int orgValue = 0;
                // A missing element yields false without an exception.
                XmlNode node = i_document.SelectSingleNode(i_thresholdPath);
                if (node != null) {
                    // The text must be a whole number; "3.5" or an empty element yields false.
                    // Int32.TryParse without a culture argument parses with the current culture.
                    isSucceed = Int32.TryParse(node.InnerText, out orgValue);
                    if (isSucceed) {
                        // The file stores plain integers, and callers receive them converted with
                        // Int32ToFixed.
                        o_threshold = CIwTypeConverter.Int32ToFixed(orgValue);
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", isSucceed, o_threshold);
            }
            return isSucceed;
        }

        /// <summary>
        /// 用紙リストをキャッシュする.
        /// </summary>
        /// <returns>用紙リスト.</returns>
        private static IList<CDtPaper> cachePaperList() {
            List<CDtPaper> paperList = new List<CDtPaper>();

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The paper catalog file sits in the common application data folder, not the
                // per-user folder.
                string paperInfoPath = Path.Combine(
                    CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral),
                    "PaperInformation.xml");
                XmlDocument paperInfoSetDocument = null;
                // A missing or unloadable catalog file leaves the list empty; load errors are
                // logged and not rethrown.
                if (File.Exists(paperInfoPath)) {
                    try {
                        paperInfoSetDocument = new XmlDocument();
                        paperInfoSetDocument.Load(paperInfoPath);
                    } catch(Exception ex) {
                        CDtDefines.LOGGER.LogErrorException(ex);
                        paperInfoSetDocument = null;
                    }
                }
                if (paperInfoSetDocument != null) {
                    // Without a PaperInformation/PaperItems node, the catalog is empty and
                    // GetPaper always returns null.
                    XmlNode paperItems = paperInfoSetDocument.SelectSingleNode("PaperInformation/PaperItems");
                    if (paperItems != null) {
                        foreach (XmlNode node in paperItems.ChildNodes) {
                            // Each child node must carry ID and x:Uid attributes. A missing
                            // attribute or a non-integer ID throws here, and nothing in this
                            // method catches it.
                            int id = Convert.ToInt32(node.Attributes["ID"].Value, CultureInfo.InvariantCulture);
                            string uid = node.Attributes["x:Uid"].Value;
                            // The display name comes from the application's resources, keyed by
                            // the x:Uid value. If there is no string resource under that key, the
                            // node's inner text is used instead.
                            string viewName = Application.Current.Resources[uid] as string;
                            if (viewName == null) {
                                viewName = node.InnerText;
                            }
                            CDtPaper paper = new CDtPaper(id, viewName);
                            paperList.Add(paper);
                        }
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return paperList;
        }

        /// <summary>
        /// 出力用紙マッチング設定ファイルを作成する.
        /// </summary>
        private static void create() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // ファイルをコピー
                if (File.Exists(s_defaultOutputPaperSetFilePath)) {
                    // Overwrite is allowed so that a user file that failed to load is replaced.
                    File.Copy(s_defaultOutputPaperSetFilePath, s_userOutputPaperSetFilePath, true);
                    FileInfo fileInfo = new FileInfo(s_userOutputPaperSetFilePath);
                    // The read-only flag is cleared so the later Save can write to the copied
                    // file.
                    fileInfo.IsReadOnly = false;

                    // ファイルをロードする
                    s_userOutputPaperDocument = new XmlDocument();
                    CIwFile.Load(ref s_userOutputPaperDocument, s_userOutputPaperSetFilePath);

                    // margeThresholdData and margePaperSettings work on nodes taken from the
                    // freshly loaded copy, and they create elements through
                    // s_userOutputPaperDocument. That is why the document is assigned before these
                    // calls.
                    XmlNode thresholdNode = s_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/Threshold");
                    XmlNode paperSettingsNode = s_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/PaperSettings");

                    // Thresholdのマージ処理
                    margeThresholdData(thresholdNode);

                    // 対象用紙情報
                    margePaperSettings(paperSettingsNode);

                    //-- UserOutputPaperSetファイルを上書き
                    CIwFile.Save(s_userOutputPaperDocument, s_userOutputPaperSetFilePath);
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポートした設定値より、設定ファイルを作成する.
        /// </summary>
        /// <param name="i_matchPaperList">用紙リスト.</param>
        private static void importSettingsFileCreate(IList<CDtMatchingPaper> i_matchPaperList) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("importSettingsFileCreate"), "Argument1 = {0}", i_matchPaperList);
                // ファイルをコピー
                if (File.Exists(s_defaultOutputPaperSetFilePath)) {
                    // The imported settings are applied to a fresh copy of the default file, not
                    // to the existing user file.
                    File.Copy(s_defaultOutputPaperSetFilePath, s_userOutputPaperSetFilePath, true);
                    FileInfo fileInfo = new FileInfo(s_userOutputPaperSetFilePath);
                    fileInfo.IsReadOnly = false;

                    // ファイルをロードする
                    s_userOutputPaperDocument = new XmlDocument();
                    CIwFile.Load(ref s_userOutputPaperDocument, s_userOutputPaperSetFilePath);

                    XmlNode thresholdNode = s_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/Threshold");
                    XmlNode paperSettingsNode = s_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/PaperSettings");

                    // 一度削除してインポートファイルの内容を追加する
                    paperSettingsNode.RemoveAll();

                    // Thresholdのマージ処理
                    margeThresholdData(thresholdNode);

                    // 対象用紙情報
                    foreach (CDtMatchingPaper p in i_matchPaperList) {
                        // Each imported entry becomes a new Paper element with its ID and
                        // selection state.
                        XmlElement childElement = s_userOutputPaperDocument.CreateElement("Paper");
                        childElement.SetAttribute("ID", p.PaperID.ToString(CultureInfo.InvariantCulture));
                        // bool.ToString gives "True" or "False", which Boolean.TryParse accepts
                        // when the file is read back.
                        childElement.SetAttribute("IsSelected", p.IsSelected.ToString());
                        paperSettingsNode.AppendChild(childElement);
                    }
                    // The device paper size filter is applied after the import, so when it is
                    // active it decides which papers end up selected.
                    margePaperSettings(paperSettingsNode);

                    //-- UserOutputPaperSetファイルを上書き
                    CIwFile.Save(s_userOutputPaperDocument, s_userOutputPaperSetFilePath);
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtOutputPaperMatchingManager." + CIwLogger.GetMethodName("importSettingsFileCreate"));
            }
        }

        /// <summary>
        /// 閾値のマージ処理.
        /// </summary>
        /// <param name="i_thresholdNode">閾値用XmlNode.</param>
        private static void margeThresholdData(XmlNode i_thresholdNode) {
            //--[PaperSizeBelowValue1st]
            XmlNode inNodeInfo = i_thresholdNode.SelectSingleNode(PAPER_SIZE_BELOW_VALUE_TAG_1ST);
            // A missing tag is created with the built-in constant, written as a plain integer. For
            // example, a missing PaperSizeBelowValue1st is written as "3".
            if (inNodeInfo == null) {
                XmlElement childElement = s_userOutputPaperDocument.CreateElement(PAPER_SIZE_BELOW_VALUE_TAG_1ST);
                i_thresholdNode.AppendChild(childElement);
                inNodeInfo = childElement;

                inNodeInfo.InnerText = PAPER_SIZE_BELOW_VALUE_DEFAULT_1ST.ToString(CultureInfo.InvariantCulture);
            }

            // デバイス設定値で上書き
            if (CDtDeviceSettings.PaperSizeBelowValue1st != -1) {
                // A device value of -1 means there is no override. Device values are held in fixed
                // form and are turned back to plain integers with FixedToInt32 before being
                // written to the file.
                inNodeInfo.InnerText = CIwTypeConverter.FixedToInt32(CDtDeviceSettings.PaperSizeBelowValue1st).ToString(CultureInfo.InvariantCulture);
            }
            int convertValue = 0;
            // Text that is not an integer falls back to the built-in constant for the property,
            // although the node keeps its text.
            if (!Int32.TryParse(inNodeInfo.InnerText, out convertValue)) {
                convertValue = PAPER_SIZE_BELOW_VALUE_DEFAULT_1ST;
            }
            // The property always holds the fixed form. For example, node text "5" gives
            // Int32ToFixed(5), and a missing node with device value -1 gives Int32ToFixed(3).
            PaperSizeBelowValue1st = CIwTypeConverter.Int32ToFixed(convertValue);

            //--[PaperSizeAboveValue1st]
            XmlNode outNodeInfo = i_thresholdNode.SelectSingleNode(PAPER_SIZE_ABOVE_VALUE_TAG_1ST);
            // Same rule as the first tag, with a default of 8 for PaperSizeAboveValue1st.
            if (outNodeInfo == null) {
                XmlElement childElement = s_userOutputPaperDocument.CreateElement(PAPER_SIZE_ABOVE_VALUE_TAG_1ST);
                i_thresholdNode.AppendChild(childElement);
                outNodeInfo = childElement;

                outNodeInfo.InnerText = PAPER_SIZE_ABOVE_VALUE_DEFAULT_1ST.ToString(CultureInfo.InvariantCulture);
            }

            // デバイス設定値で上書き
            if (CDtDeviceSettings.PaperSizeAboveValue1st != -1) {
                // A device override other than -1 replaces the file value for
                // PaperSizeAboveValue1st.
                outNodeInfo.InnerText = CIwTypeConverter.FixedToInt32(CDtDeviceSettings.PaperSizeAboveValue1st).ToString(CultureInfo.InvariantCulture);
            }
            convertValue = 0;
            if (!Int32.TryParse(outNodeInfo.InnerText, out convertValue)) {
                convertValue = PAPER_SIZE_ABOVE_VALUE_DEFAULT_1ST;
            }
            // PaperSizeAboveValue1st receives the fixed form of the file value, or of 8 when the
            // text is not an integer.
            PaperSizeAboveValue1st = CIwTypeConverter.Int32ToFixed(convertValue);

            //--[PaperSizeBelowValue2nd]
            XmlNode inNodeInfo2nd = i_thresholdNode.SelectSingleNode(PAPER_SIZE_BELOW_VALUE_TAG_2ND);
            // The second-level tags default to 24; a missing PaperSizeBelowValue2nd is written as
            // "24".
            if (inNodeInfo2nd == null) {
                XmlElement childElement = s_userOutputPaperDocument.CreateElement(PAPER_SIZE_BELOW_VALUE_TAG_2ND);
                i_thresholdNode.AppendChild(childElement);
                inNodeInfo2nd = childElement;

                inNodeInfo2nd.InnerText = PAPER_SIZE_BELOW_VALUE_DEFAULT_2ND.ToString(CultureInfo.InvariantCulture);
            }

            // デバイス設定値で上書き
            if (CDtDeviceSettings.PaperSizeBelowValue2nd != -1) {
                // A device override other than -1 replaces the file value for
                // PaperSizeBelowValue2nd.
                inNodeInfo2nd.InnerText = CIwTypeConverter.FixedToInt32(CDtDeviceSettings.PaperSizeBelowValue2nd).ToString(CultureInfo.InvariantCulture);
            }
            convertValue = 0;
            if (!Int32.TryParse(inNodeInfo2nd.InnerText, out convertValue)) {
                convertValue = PAPER_SIZE_BELOW_VALUE_DEFAULT_2ND;
            }
            // PaperSizeBelowValue2nd receives the fixed form of the node text, or of 24 when it
            // does not parse.
            PaperSizeBelowValue2nd = CIwTypeConverter.Int32ToFixed(convertValue);

            //--[PaperSizeAboveValue2nd]
            XmlNode outNodeInfo2nd = i_thresholdNode.SelectSingleNode(PAPER_SIZE_ABOVE_VALUE_TAG_2ND);
            // A missing PaperSizeAboveValue2nd is likewise created with the text "24".
            if (outNodeInfo2nd == null) {
                XmlElement childElement = s_userOutputPaperDocument.CreateElement(PAPER_SIZE_ABOVE_VALUE_TAG_2ND);
                i_thresholdNode.AppendChild(childElement);
                outNodeInfo2nd = childElement;

                outNodeInfo2nd.InnerText = PAPER_SIZE_ABOVE_VALUE_DEFAULT_2ND.ToString(CultureInfo.InvariantCulture);
            }

            // デバイス設定値で上書き
            if (CDtDeviceSettings.PaperSizeAboveValue2nd != -1) {
                // A device override other than -1 replaces the file value for
                // PaperSizeAboveValue2nd.
                outNodeInfo2nd.InnerText = CIwTypeConverter.FixedToInt32(CDtDeviceSettings.PaperSizeAboveValue2nd).ToString(CultureInfo.InvariantCulture);
            }
            convertValue = 0;
            if (!Int32.TryParse(outNodeInfo2nd.InnerText, out convertValue)) {
                convertValue = PAPER_SIZE_ABOVE_VALUE_DEFAULT_2ND;
            }
            // After all four blocks, the Threshold node holds all four tags and every property has
            // been reassigned.
            PaperSizeAboveValue2nd = CIwTypeConverter.Int32ToFixed(convertValue);
        }

        /// <summary>
        /// 用紙情報のマージ処理.
        /// </summary>
        /// <param name="i_paperSettingsNode">設定用XmlNode.</param>
        private static void margePaperSettings(XmlNode i_paperSettingsNode) {
            //-- コントローラーファイル
            if (CDtDeviceSettings.IsExistFile
                && CDtDeviceSettings.IsEnablePaperSizeFilter
                && CDtDeviceSettings.SelectPaperSizeList.Count > 0) {
                // 初期化
                for (int index = 0; index < i_paperSettingsNode.ChildNodes.Count; index++) {
                    // This runs only when the device settings file exists, the filter is enabled
                    // and the device list is non-empty; otherwise the paper settings are left as
                    // they are. Every existing Paper child must carry an IsSelected attribute for
                    // this reset.
                    i_paperSettingsNode.ChildNodes.Item(index).Attributes["IsSelected"].Value = Boolean.FalseString;
                }

                // 追加または更新
                foreach (int id in CDtDeviceSettings.SelectPaperSizeList) {
                    // Each device-listed ID is looked up among the direct Paper children of the
                    // given node.
                    string xpath = string.Format(CultureInfo.InvariantCulture, "Paper[@ID='{0}']", id);
                    XmlNode selectedNode = i_paperSettingsNode.SelectSingleNode(xpath);
                    if (selectedNode != null) {
                        // For example, if the file has IDs 1, 2 and 3 and the device list is {3,
                        // 9}, papers 1 and 2 end False, 3 becomes True, and 9 is appended as True.
                        selectedNode.Attributes["IsSelected"].Value = Boolean.TrueString;
                    } else {
                        // IDs missing from the file are appended as new selected Paper elements.
                        XmlElement childElement = s_userOutputPaperDocument.CreateElement("Paper");
                        childElement.SetAttribute("ID", id.ToString(CultureInfo.InvariantCulture));
                        childElement.SetAttribute("IsSelected", Boolean.TrueString);
                        i_paperSettingsNode.AppendChild(childElement);
                    }
                }
            }
        }

        /// <summary>
        /// 用紙情報を取得し、返す.
        /// </summary>
        /// <param name="i_userOutputPaperDocument">
        /// 用紙情報ドキュメント.
        /// </param>
        /// <returns>
        /// 用紙情報
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "No problem.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "No problem.")]
        private static IList<CDtMatchingPaper> getPaperSettings(XmlDocument i_userOutputPaperDocument) {
            // The method always returns a list, never null, so the null checks in its callers
            // never take the null path.
            List<CDtMatchingPaper> ret = new List<CDtMatchingPaper>();
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (i_userOutputPaperDocument != null) {
                    // When PaperSettings is present, its entries are parsed. When it is absent,
                    // the node is rebuilt from the default file and then parsed.
                    XmlNode rootNode = i_userOutputPaperDocument.SelectSingleNode("OutputPaperSet/PaperSettings");
                    if (rootNode != null) {
                        foreach (XmlNode childNode in rootNode.ChildNodes) {
                            try {
                                int paperIDValue = 0;
                                // An entry whose ID is not an integer is logged and skipped. A
                                // missing ID attribute throws inside the per-node try and is
                                // logged by the catch below.
                                if (!Int32.TryParse(childNode.Attributes["ID"].Value, out paperIDValue)) {
                                    CDtDefines.LOGGER.LogError("ID属性の値が不正:{0}", childNode.Attributes["ID"].Value);
                                    continue;
                                }
                                bool isSelectValue = false;
                                // Boolean.TryParse accepts "True" or "true" in any letter case;
                                // anything else causes the entry to be skipped.
                                if (!Boolean.TryParse(childNode.Attributes["IsSelected"].Value, out isSelectValue)) {
                                    CDtDefines.LOGGER.LogError("IsSelected属性の値が不正:{0}", childNode.Attributes["IsSelected"].Value);
                                    continue;
                                }

                                CDtPaper paper = null;
                                // A Name attribute on the entry takes precedence over the catalog
                                // name.
                                if (childNode.Attributes["Name"] != null) {
                                    string name = childNode.Attributes["Name"].Value;
                                    paper = new CDtPaper(paperIDValue, name);
                                } else {
                                    // Without a Name attribute, the name comes from the paper
                                    // catalog.
                                    paper = GetPaper(paperIDValue);
                                    if (paper == null) {
                                        // For an ID missing from the catalog, the name is the
                                        // resource string GL_PPS_0001_0010 formatted with the ID.
                                        // If that resource is absent, the name stays null.
                                        string viewName = Application.Current.Resources["GL_PPS_0001_0010"] as string;
                                        if (viewName != null) {
                                            viewName = string.Format(CultureInfo.CurrentCulture, viewName, paperIDValue);
                                        }
                                        paper = new CDtPaper(paperIDValue, viewName);
                                    }
                                }

                                CDtMatchingPaper matchingPaper = new CDtMatchingPaper(paper);
                                matchingPaper.IsSelected = isSelectValue;
                                // Duplicate IDs keep the first occurrence. For example, two
                                // entries with ID 7 give one list item, taking its IsSelected from
                                // the first entry, and the second is only logged.
                                if (ret.Find(p => p.PaperID == matchingPaper.PaperID) == null) {
                                    ret.Add(matchingPaper);
                                } else {
                                    CDtDefines.LOGGER.LogComment(0U, "PaperSizeID already exists. PaperSizeID:{0}", paperIDValue);
                                }
                            } catch (Exception ex) {
                                // A failure on one entry is logged, and parsing continues with the
                                // next sibling.
                                CDtDefines.LOGGER.LogErrorException(ex);
                            }
                        }
                    } else {
                        // 出力先用紙マッチング設定情報は空
                        XmlDocument tempDoc = new XmlDocument();
                        // Loading the default file throws if it is missing; this path has no
                        // catch, so the exception reaches the caller.
                        tempDoc.Load(s_defaultOutputPaperSetFilePath);
                        XmlNode defaultRootNode = tempDoc.SelectSingleNode("OutputPaperSet/PaperSettings");

                        if (defaultRootNode != null) {
                            // The new PaperSettings node is added only if the document has an
                            // OutputPaperSet root.
                            XmlNode outputPaperSetNode = i_userOutputPaperDocument.SelectSingleNode("OutputPaperSet");
                            if (outputPaperSetNode != null) {
                                // 「PaperSettings」を作成
                                XmlElement paperSettingsNode = i_userOutputPaperDocument.CreateElement("PaperSettings");
                                outputPaperSetNode.AppendChild(paperSettingsNode);

                                foreach (XmlNode childnode in defaultRootNode.ChildNodes) {
                                    XmlElement childElement = i_userOutputPaperDocument.CreateElement("Paper");
                                    // Only the ID and IsSelected attributes are copied from each
                                    // default entry; any other attributes, such as Name, are not
                                    // carried over.
                                    childElement.SetAttribute("ID", childnode.Attributes["ID"].Value);
                                    childElement.SetAttribute("IsSelected", childnode.Attributes["IsSelected"].Value);
                                    paperSettingsNode.AppendChild(childElement);
                                }
                            }
                        }

                        //-- UserOutputPaperSetファイルを上書き
                        CIwFile.Save(i_userOutputPaperDocument, s_userOutputPaperSetFilePath);
                        // The recursive call parses the newly added PaperSettings node with the
                        // same validation and duplicate rules as above.
                        ret.AddRange(getPaperSettings(i_userOutputPaperDocument));
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return ret;
        }
        #endregion <プライベート メソッド>.
    }
}
