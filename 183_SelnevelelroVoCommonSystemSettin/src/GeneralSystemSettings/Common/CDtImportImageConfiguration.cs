/*
 * Keeps an in-process cache of the scan paper list and the selected PaperKind, backed by a
 * per-user XML file that is seeded by copying a default XML from the common application data
 * folder. The static constructor builds both paths and seeds the user file when it is missing. The
 * getters load the cache lazily through loadConfiguration, which on failure recreates the user
 * file from the default and tries once more. SetSelectPaperID writes the choice back, Reset
 * empties the cache, and Read imports a file from another folder once. Every step takes one named
 * mutex, which the owning thread may reacquire, so nested calls do not block.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    using System;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Xml;
    using Selnevel.iW.Common.Library;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
    using Selnevel.elroVo.Common.SystemSettings.Common;

    /// <summary>
    /// 画像読取設定クラス
    /// </summary>
    public static class CDtImportImageConfiguration
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtImportImageConfiguration";

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMMON_COMPONENT_ID = "Common";
        /// <summary>
        /// ユーザー用ファイル名
        /// </summary>
        public const string USER_IMPORT_IMAGE_CONFIGURATION_FILENAME = "UserImportImageConfiguration.xml";
        /// <summary>
        /// 初期値用ファイル名
        /// </summary>
        private const string DEFAULT_IMPORT_IMAGE_CONFIGURATION_FILENAME = "DefaultImportImageConfiguration.xml";

        /// <summary>
        /// configuration
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_CONFIGURATION = "configuration";
        /// <summary>
        /// SelectedItemID
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_SELECTPAPER_ID = "SelectedItemID";
        /// <summary>
        /// ID
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_ID = "ID";
        /// <summary>
        /// x:Uid
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_UID = "x:Uid";
        /// <summary>
        /// Width
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_WIDTH = "Width";
        /// <summary>
        /// Height
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_HEIGHT = "Height";
        /// <summary>
        /// PaperItems
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_PAPERITEMLIST = "PaperItems";
        /// <summary>
        /// Item
        /// </summary>
        private const string IMPORTIMAGE_XMLNODE_ITEM = "Item";

        /// <summary>
        /// ミューテックスハンドル。
        /// </summary>
        private static Mutex s_mutex;

        /// <summary>
        /// 初期値ファイルパス
        /// </summary>
        private static string s_defaultImportImageConfigurationPath;

        /// <summary>
        /// ユーザー設定用ファイルパス
        /// </summary>
        private static string s_userImportImageConfigurationPath;

        /// <summary>
        /// PaperSizeリスト
        /// </summary>
        private static List<CDtImportPaper> s_importPaperList;

        /// <summary>
        /// 選択中のPaperSize
        /// </summary>
        private static PaperKind? s_selectPaperID;

        /// <summary>
        /// 全てのインポートが行われていたらtrue
        /// </summary>
        private static bool s_isFinishedImport;

        /// <summary>
        /// UserImportImageConfigurationFilePathのプロパティ
        /// </summary>
        public static string UserImportImageConfigurationFilePath
        {
            get
            {
                return s_userImportImageConfigurationPath;
            }
        }

        /// <summary>
        /// staticクラス初期化情報
        /// </summary>
        static CDtImportImageConfiguration()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // The mutex name is the type's full name, so every process that loads this class
                // opens the same named mutex and access to the user file is serialized. Passing
                // false means the constructor does not take ownership.
                string mutexName = MethodBase.GetCurrentMethod().DeclaringType.FullName;
                s_mutex = new Mutex(false, mutexName);

                //共通設定のファイルパスをセット
                string filePath = string.Empty;
                // The user file sits in the per-user local application data folder and the default
                // file sits in the common application data folder, both under the Common component
                // ID.
                filePath = CIwAppEnvironment.GetLocalAppDataPath(COMMON_COMPONENT_ID, LocaleType.Neutral);
                // Creating the folder first gives createUserXml a target for its copy.
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(filePath);
                s_userImportImageConfigurationPath = Path.Combine(filePath, CDtImportImageConfiguration.USER_IMPORT_IMAGE_CONFIGURATION_FILENAME);
                filePath = CIwAppEnvironment.GetCommonAppDataPath(COMMON_COMPONENT_ID, LocaleType.Neutral);
                s_defaultImportImageConfigurationPath = Path.Combine(filePath, CDtImportImageConfiguration.DEFAULT_IMPORT_IMAGE_CONFIGURATION_FILENAME);

                bool existsXml = File.Exists(s_userImportImageConfigurationPath);
                // A missing user file is seeded from the default right away. If the default is
                // missing too, no file is created here.
                if (!existsXml)
                {
                    createUserXml();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷用紙一覧を取得する
        /// </summary>
        /// <returns>印刷用紙一覧</returns>
        public static IList<CDtImportPaper> GetPaperItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                try
                {
                    // WaitOne blocks until this thread owns the mutex. An AbandonedMutexException
                    // still grants ownership, because the previous owner ended without releasing
                    // it, so it is ignored and the ReleaseMutex in finally stays balanced; every
                    // method below uses the same pattern.
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // The list is loaded only while the cache is null, that is, on first use or after
                // Reset. loadPaperList assigns a new list before parsing, so a document with no
                // usable items leaves an empty, non-null list that is not reread until Reset.
                if (s_importPaperList == null)
                {
                    loadConfiguration(true);
                }
            }
            finally
            {
                // Releasing here pairs with the WaitOne above. The cached list itself is returned,
                // so every caller shares the same instance.
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", s_importPaperList);
            }

            return s_importPaperList;
        }

        /// <summary>
        /// 印刷サイズを取得する
        /// </summary>
        /// <returns>印刷サイズ</returns>
        public static PaperKind GetSelectPaperID()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // The selected kind is loaded lazily in the same way, and the load fills the paper
                // list as well.
                if (!s_selectPaperID.HasValue)
                {
                    loadConfiguration(true);
                }
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", s_selectPaperID);
            }

            // If loading never found exactly one SelectedItemID under a configuration root, even
            // after the retry, the nullable stays empty and Value throws
            // InvalidOperationException.
            return s_selectPaperID.Value;
        }

        /// <summary>
        /// 印刷サイズを設定する
        /// </summary>
        /// <param name="i_paperID">PaperKind</param>
        public static void SetSelectPaperID(PaperKind i_paperID)
        {
            XmlDocument xmlDocument = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_paperID);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // The cache is updated before the file is touched, so even if the save below
                // throws, later GetSelectPaperID calls in this process return the new kind.
                s_selectPaperID = i_paperID;

                bool existsXml = File.Exists(s_userImportImageConfigurationPath);
                // Recreating a missing user file from the default gives SaveSelectPaper a document
                // that contains a SelectedItemID node to update.
                if (!existsXml)
                {
                    createUserXml();
                }

                xmlDocument = new XmlDocument();
                // The whole user file is reread and only the ID attribute is changed, so the paper
                // list stored in the file stays as it is.
                CIwFile.Load(ref xmlDocument, s_userImportImageConfigurationPath);
                SaveSelectPaper(xmlDocument);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Errors are logged and rethrown unchanged, and the finally block still releases
                // the mutex.
                throw;
            }
            finally
            {
                if (xmlDocument != null)
                {
                    xmlDocument = null;
                }

                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メモリの初期化メソッド。
        /// </summary>
        public static void Reset()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // メモリを初期化
                s_importPaperList = null;
                // Clearing both cached values makes the next GetPaperItems or GetSelectPaperID
                // reread the user file; the file itself is not touched. s_isFinishedImport is not
                // cleared, so Read stays a no-op after Reset.
                s_selectPaperID = null;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 画像読取設定 Read
        /// <summary>
        /// 画像読取設定のインポートを行う
        /// </summary>
        /// <param name="i_targetFolderPath">更新対象パス</param>
        public static void Read(string i_targetFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("Read"), "Argument1 = {0}", i_targetFolderPath);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // Read imports at most once per process. The flag is set after the first run
                // whether or not the folder held a file, so later calls do nothing, even for a
                // different folder.
                if (!s_isFinishedImport)
                {
                    // The source must carry the same name as the user file,
                    // UserImportImageConfiguration.xml, inside i_targetFolderPath.
                    string path = Path.Combine(i_targetFolderPath, USER_IMPORT_IMAGE_CONFIGURATION_FILENAME);
                    bool exist = File.Exists(path);
                    if (exist)
                    {
                        // Loading with doRetry false fills the cache from the source and throws on
                        // an unreadable source instead of falling back to the default.
                        // createImportData then writes the source's content over the user file. If
                        // either step throws, the flag stays false, so a later Read tries again.
                        loadConfiguration(false, path);
                        createImportData(path);
                    }

                    s_isFinishedImport = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("Read"));
            }
        }
        #endregion 画像読取設定 Read

        /// <summary>
        /// 設定ファイルの読み込み
        /// </summary>
        /// <param name="doRetry">リトライ可否</param>
        private static void loadConfiguration(bool doRetry)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("loadConfiguration"), "Argument1 = {0}", doRetry);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }
                
                bool existsXml = File.Exists(s_userImportImageConfigurationPath);
                if (!existsXml)
                {
                    // A missing user file is recreated from the default before loading, and
                    // loading then goes ahead with the user path.
                    createUserXml();

                    // ファイルの再探索をする
                    existsXml = File.Exists(s_userImportImageConfigurationPath);
                }

                // Delegates to the overload with the user file path and passes doRetry through
                // unchanged.
                loadConfiguration(doRetry, s_userImportImageConfigurationPath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("loadConfiguration"));
            }
        }

        /// <summary>
        /// 設定ファイルの読み込み
        /// </summary>
        /// <param name="doRetry">リトライ可否</param>
        /// <param name="i_loadFilePath">ロードする設定ファイルパス</param>
        private static void loadConfiguration(bool doRetry, string i_loadFilePath)
        {
            XmlDocument xmlDocument = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("loadConfiguration"), "Argument1 = {0} : Argument2 = {1}", doRetry, i_loadFilePath);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // doContinue records whether each stage succeeded. A false result skips the stages
                // after it.
                bool doContinue = true;

                xmlDocument = new XmlDocument();
                try
                {
                    // With doRetry true, the exception filter catches any load failure and marks
                    // the load as failed instead of throwing. With doRetry false the filter does
                    // not match, and the exception reaches the outer catch, which logs and
                    // rethrows it.
                    CIwFile.Load(ref xmlDocument, i_loadFilePath);
                }
                catch (Exception) when(doRetry)
                {
                    doContinue = false;
                    xmlDocument = null;
                }

                if (doContinue)
                {
                    // The selected ID is read first. The list is read only when the root is
                    // configuration and SelectedItemID is unique; otherwise the list cache keeps
                    // its previous value.
                    doContinue = loadSelectPaper(xmlDocument);
                }

                if (doContinue)
                {
                    doContinue = loadPaperList(xmlDocument);
                }

                // There is only one retry: the default is copied over the user file and loaded
                // with doRetry false, so a second failure is not retried. Example: a user file
                // without PaperItems makes loadPaperList return false, the default is copied over
                // it, and the default's items are loaded. Exceptions thrown inside loadSelectPaper
                // or loadPaperList, such as for a missing Width attribute, propagate instead of
                // causing a retry.
                if (doRetry && !doContinue)
                {
                    createUserXml();
                    loadConfiguration(false);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                if (xmlDocument != null)
                {
                    xmlDocument = null;
                }

                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("loadConfiguration"));
            }
        }

        /// <summary>
        /// ユーザー用の設定ファイルを初期値ファイルから作成（バックアップからコピー）
        /// </summary>
        /// <returns>作成可否（true：作成成功）</returns>
        private static bool createUserXml()
        {
            bool doContinue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // 初期値ファイルチェック
                bool existsDefaultXml = File.Exists(s_defaultImportImageConfigurationPath);
                // Without a default file nothing is copied and false is returned, and any existing
                // user file is left untouched.
                if (existsDefaultXml)
                {
                    // ユーザーファイルに初期値ファイルをコピー
                    File.Copy(s_defaultImportImageConfigurationPath, s_userImportImageConfigurationPath, true);
                    
                    // 読み込み不可となるのでReadOnly属性を解除する
                    FileInfo fi = new FileInfo(s_userImportImageConfigurationPath);
                    // File.Copy keeps the source's attributes, so a read-only default would give a
                    // read-only user file. Clearing the flag lets later saves overwrite it.
                    fi.IsReadOnly = false;

                    doContinue = true;
                }
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", doContinue);
            }

            return doContinue;
        }

        /// <summary>
        /// 用紙設定のインポートを行う。
        /// </summary>
        /// <param name="i_importPath">インポートするパス</param>
        private static void createImportData(string i_importPath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("createImportData"), "Argument1 = {0}", i_importPath);

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                XmlDocument xmlDocument = new XmlDocument();
                // The source is loaded into its own document so that items can be pruned before it
                // is saved as the new user file.
                CIwFile.Load(ref xmlDocument, i_importPath);
                XmlNode rootNode = xmlDocument.DocumentElement;
                // SelectSingleNode returns null when the root has no PaperItems child. The next
                // call then throws, and the error is logged and rethrown.
                XmlNode paperItemNode = rootNode.SelectSingleNode(IMPORTIMAGE_XMLNODE_PAPERITEMLIST);
                XmlNodeList paperItemNodeList = paperItemNode.SelectNodes(IMPORTIMAGE_XMLNODE_ITEM);
                for (int i = 0; i < paperItemNodeList.Count; i++)
                {
                    // Each item needs an x:Uid attribute; a missing one throws. Its value is used
                    // as a key into the running WPF application's resources.
                    string uid = paperItemNodeList[i].Attributes[IMPORTIMAGE_XMLNODE_UID].Value;
                    string paperName = null;
                    try
                    {
                        // TryFindResource gives null for an unknown key, and the as cast gives
                        // null for a resource that is not a string. Exceptions, for example when
                        // there is no current Application, are swallowed, and the item's inner
                        // text is used instead.
                        paperName = Application.Current.TryFindResource(uid) as string;
                    }
                    catch (Exception)
                    {
                    }

                    if (paperName == null)
                    {
                        paperName = paperItemNodeList[i].InnerText;
                    }

                    // An item with neither a string resource nor non-empty text is removed, so the
                    // saved file lists only items that loadPaperList would show.
                    if (string.IsNullOrEmpty(paperName))
                    {
                        paperItemNode.RemoveChild(paperItemNodeList[i]);
                    }
                }
                // The pruned source replaces the user file, including the source's SelectedItemID.
                // Read has already loaded the cache from the same source.
                CIwFile.Save(xmlDocument, s_userImportImageConfigurationPath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("createImportData"));
            }
        }

        #region 印刷用紙の保存・読み込み
        /// <summary>
        /// 印刷サイズの保存を行う。
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument</param>
        private static void SaveSelectPaper(XmlDocument i_xmlDocument)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_xmlDocument);

                if (i_xmlDocument == null)
                {
                    throw new ArgumentNullException("i_xmlDocument");
                }

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                var saveRequired = false;
                var rootNode = i_xmlDocument.DocumentElement;
                if (rootNode != null && rootNode.Name.Equals(IMPORTIMAGE_XMLNODE_CONFIGURATION))
                {
                    var selectedPaperIDNodeList = rootNode.SelectNodes(IMPORTIMAGE_XMLNODE_SELECTPAPER_ID);
                    // The file is written only when the root is configuration and exactly one
                    // SelectedItemID exists. Otherwise the document is not saved and the call
                    // returns without an error.
                    if (selectedPaperIDNodeList.Count == 1)
                    {
                        var selectedPaperIDNode = selectedPaperIDNodeList[0];
                        var attributeID = selectedPaperIDNode.Attributes.GetNamedItem(IMPORTIMAGE_XMLNODE_ID);
                        // The enum's numeric value is written with invariant culture, so
                        // PaperKind.A4 becomes "9", which loadSelectPaper reads back through
                        // Enum.TryParse. The ID attribute must exist, because GetNamedItem returns
                        // null otherwise and the assignment throws.
                        attributeID.Value = ((int)s_selectPaperID.Value).ToString(CultureInfo.InvariantCulture);
                        saveRequired = true;
                    }
                }

                if (saveRequired)
                {
                    CIwFile.Save(i_xmlDocument, s_userImportImageConfigurationPath);
                }
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷サイズの読み込みを行う
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <returns>読み込み結果。</returns>
        private static bool loadSelectPaper(XmlDocument i_xmlDocument)
        {
            var rt = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_xmlDocument);

                if (i_xmlDocument == null)
                {
                    throw new ArgumentNullException("i_xmlDocument");
                }

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                var rootNode = i_xmlDocument.DocumentElement;
                if (rootNode != null && rootNode.Name.Equals(IMPORTIMAGE_XMLNODE_CONFIGURATION))
                {
                    var selectedPaperIDList = rootNode.SelectNodes(IMPORTIMAGE_XMLNODE_SELECTPAPER_ID);
                    if (selectedPaperIDList.Count == 1)
                    {
                        var selectedPaperIDNode = selectedPaperIDList[0];
                        var attributeID = selectedPaperIDNode.Attributes.GetNamedItem(IMPORTIMAGE_XMLNODE_ID);
                        // Enum.TryParse accepts both a number such as "9" and a name such as "A4".
                        // Text that is neither falls back to A4, while a number with no named
                        // member, such as "999", still parses and is kept.
                        if (!Enum.TryParse(attributeID.Value, out PaperKind tmpPaperKind))
                        {
                            tmpPaperKind = PaperKind.A4;
                        }
                        s_selectPaperID = tmpPaperKind;
                        // True only for a configuration root with exactly one SelectedItemID. Any
                        // other shape returns false, which makes a retrying load replace the file
                        // with the default.
                        rt = true;
                    }
                }
            }
            catch (Exception e)
            {
                rt = false;
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt);
            }

            return rt;
        }

        /// <summary>
        /// 印刷用紙の読み込みを行う。
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <returns>読み込み結果。</returns>
        private static bool loadPaperList(XmlDocument i_xmlDocument)
        {
            var rt = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_xmlDocument);

                if (i_xmlDocument == null)
                {
                    throw new ArgumentNullException("i_xmlDocument");
                }

                try
                {
                    s_mutex.WaitOne();
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (AbandonedMutexException)
                {
                }

                // A new list replaces the cache before any checks, so a document without a usable
                // PaperItems element leaves an empty list rather than the previous one.
                s_importPaperList = new List<CDtImportPaper>();
                var rootNode = i_xmlDocument.DocumentElement;
                if (rootNode != null && rootNode.Name.Equals(IMPORTIMAGE_XMLNODE_CONFIGURATION))
                {
                    var paperItemsList = rootNode.SelectNodes(IMPORTIMAGE_XMLNODE_PAPERITEMLIST);
                    // Exactly one PaperItems element is required; zero or several give false.
                    if (paperItemsList.Count == 1)
                    {
                        var paperList = paperItemsList[0].SelectNodes(IMPORTIMAGE_XMLNODE_ITEM);
                        foreach (XmlNode paperNode in paperList)
                        {
                            // Item IDs use the same parsing and A4 fallback as the selected ID.
                            if (!Enum.TryParse(paperNode.Attributes[IMPORTIMAGE_XMLNODE_ID].Value, out PaperKind paperKind))
                            {
                                paperKind = PaperKind.A4;
                            }

                            // Width and Height must be integer strings in invariant form. A
                            // missing attribute or a value such as "210.5" throws, and the error
                            // is logged and rethrown instead of being retried.
                            var paperWidth = Convert.ToInt32(paperNode.Attributes[IMPORTIMAGE_XMLNODE_WIDTH].Value, CultureInfo.InvariantCulture);
                            var paperHeight = Convert.ToInt32(paperNode.Attributes[IMPORTIMAGE_XMLNODE_HEIGHT].Value, CultureInfo.InvariantCulture);

                            var uid = paperNode.Attributes[IMPORTIMAGE_XMLNODE_UID].Value;
                            string paperName = null;
                            try
                            {
                                // The name is resolved as in createImportData: a string resource
                                // for the x:Uid key wins, otherwise the item's inner text is used.
                                paperName = Application.Current.TryFindResource(uid) as string;
                            }
                            catch (Exception)
                            {
                            }

                            if (paperName == null)
                            {
                                paperName = paperNode.InnerText;
                            }

                            // Items without a name are left out of the list, but they still count
                            // toward the result below.
                            if (!string.IsNullOrEmpty(paperName))
                            {
                                var importPaper = new CDtImportPaper(paperName, paperKind, paperWidth, paperHeight);
                                s_importPaperList.Add(importPaper);
                            }
                            // rt becomes true once any Item node is visited, even if every item
                            // was skipped for lacking a name. A PaperItems element with no Item
                            // children returns false, which triggers the default-file retry when
                            // loading with doRetry.
                            rt = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                rt = false;
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_mutex.ReleaseMutex();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt);
            }

            return rt;
        }
        #endregion 印刷用紙の保存・読み込み
    }
}
