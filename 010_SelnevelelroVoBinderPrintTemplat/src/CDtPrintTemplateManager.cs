/*
 * Stores, loads and maintains print templates kept as XML files with the iwbt extension. User
 * templates sit under GUID file names in the local application-data PrintTemplate folder. Presets
 * sit in the common application-data folder and in subfolders listed by an option. GetItemFromPath
 * parses one file and GetList merges user and preset templates, while Create, Regist, Import,
 * Export, Rename and Delete build or change files. Favorites are an ordered list of file names
 * plus a GUID history token that changes when the order is updated or a favorite is renamed. Most
 * public methods hold one named system mutex and call each other while holding it, relying on its
 * re-entrancy for the owning thread.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Media.Imaging;
    using System.Xml;

    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Common.PrintSettings;
    using Selnevel.elroVo.Common.PrinterCacheManager;
    using Selnevel.elroVo.DocumentModel.Common;

    using CIwAppEnvironment = Selnevel.iW.Common.Library.Data.CIwAppEnvironment;
    using CIwLogger = Selnevel.iW.Common.Library.Log.CIwLogger;
    using LocaleType = Selnevel.iW.Common.Library.Data.LocaleType;

    ///<summary>
    /// テンプレート管理用クラス。(staticクラス)
    ///</summary>
    public static class CDtPrintTemplateManager
    {
        #region メンバ変数

        /// <summary>
        /// PrintTemplateIconSets.xmlに設定されたアイコンセットの読み込み情報を保持する
        /// </summary>
        /// <remarks>参照はGetUserIconSetメソッドを介してのみ可能である
        /// 本クラスではiwbtやxmlファイルをディスク上で移動・削除する場合がある
        /// メソッドの呼び出しのたびにディスク上から読み込んでいると、メソッドの中途で変更されてしまう恐れがある
        /// そのため、アプリケーションの起動時に一度だけ読み込む仕様にした
        /// iwbtやxmlファイルの操作は単一プロセス化に手間がかかる
        /// 本情報も起動時でしか書き換えられないため、実質読み取りのみとなっており高速化される
        /// </remarks>
        private static List<CDtPrintTemplateIconSet> s_userIconSets;

        /// <summary>
        /// プロセスの単一化
        /// </summary>
        private static Mutex s_mutex;

        /// <summary>
        /// ユーザオプション情報
        /// </summary>
        private static CDtPrintTemplateOption s_userOption;

        /// <summary>ロックオブジェクト。</summary>
        private static readonly object s_lockObject;

        /// <summary>
        /// 最新テンプレートのバージョン情報
        /// </summary>
        [System.CLSCompliant(false)]
        public const uint LATEST_VERSION = 1;

        /// <summary>
        /// 最新テンプレートのマイナーバージョン番号情報
        /// </summary>
        [System.CLSCompliant( false )]
        public const uint LATEST_MINOR_VERSION = 7;

        /// <summary>
        /// テンプレートの互換性のあるバージョン情報
        /// </summary>
        private const double COMPATIBLE_VERSION = 1.0;

        /// <summary>
        /// テンプレートの拡張子
        /// </summary>
        public const string PRINT_TEMPLATE_EXTENSION = "iwbt";

        /// <summary>
        /// デフォルトテンプレートの名前
        /// </summary>
        public const string PRINT_TEMPLATE_DEFAULT_NAME = "DefaultPrintTemplate";

        /// <summary>
        /// ユーザ・アイコンセット情報のファイル名
        /// </summary>
        private const string PRINT_TEMPLATE_USERICONSETS_FILENAME = "PrintTemplateIconSets.xml";

        /// <summary>
        /// お気に入りテンプレート並び順情報ファイル名
        /// </summary>
        private const string PRINT_TEMPLATE_FAVORITEORDER_FILENAME = "FavoritePrintTemplateOrder.xml";

        /// <summary>
        /// お気に入りテンプレート並び順既定値情報ファイル名
        /// </summary>
        private const string PRINT_TEMPLATE_DEFAULT_FAVORITEORDER_FILENAME = "DefaultFavoritePrintTemplateOrder.xml";

        /// <summary>
        /// お気に入りテンプレート履歴情報ファイル名
        /// </summary>
        private const string PRINT_TEMPLATE_FAVORITEHISTORY_FILENAME = "FavoritePrintTemplateHistory.xml";
        #endregion

        /// <summary>
        /// ユーザ・アイコンセット情報を取得する。
        /// </summary>
        public static ReadOnlyCollection<CDtPrintTemplateIconSet> UserIconSets {
            // The lock makes the first caller from any thread run readUserIconSets once, and later
            // calls find the list already set and skip it. readUserIconSets assigns the empty list
            // before it loads the XML. So if loading throws, the exception reaches this caller,
            // yet later reads return that empty list and never retry.
            get {
                lock (s_lockObject) {
                    if (s_userIconSets == null) {
                        readUserIconSets();
                    }
                }

                // Each read returns a fresh read-only wrapper over the shared list, so callers
                // cannot add or remove icon sets. The wrapper is built after leaving the lock, and
                // in the shown code the list is only filled during the single load.
                return new ReadOnlyCollection<CDtPrintTemplateIconSet>(s_userIconSets);
            }
        }

        #region コンストラクタ
        /// <summary>
        /// 初期化
        /// </summary>
        static CDtPrintTemplateManager()
        {
            // The lock object is created in the static constructor because the field is readonly
            // and must exist before UserIconSets first locks on it.
            s_lockObject = new Object();

            try {
                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The mutex name is the class's full type name, so every process that loads this
                // class opens the same named system mutex. initiallyOwned is false, so nothing is
                // held until a method calls WaitOne.
                string pid = MethodBase.GetCurrentMethod().DeclaringType.FullName;
                s_mutex = new Mutex(false, pid);
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// テンプレートの比較を行います。
        /// </summary>
        /// <param name="i_majorVersion">メジャーバージョン</param>
        /// <param name="i_minorVersion">マイナーバージョン</param>
        /// <returns>バージョン情報からみた比較結果</returns>
        [System.CLSCompliant( false )]
        public static DtVersionCompareResult CompareVersion(uint i_majorVersion, uint i_minorVersion)
        {
            // The default result is what the finally block logs if the calculation throws before a
            // value is assigned.
            DtVersionCompareResult ret = DtVersionCompareResult.CurrentVersion;

            try {
                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[]{i_majorVersion, i_minorVersion});
                // The current version is COMPATIBLE_VERSION plus LATEST_MINOR_VERSION tenths: 1.0
                // + 7 / 10.0 = 1.7.
                double currentVersion = COMPATIBLE_VERSION + Convert.ToDouble(LATEST_MINOR_VERSION) / 10.0;
                // The target is built the same way from the arguments. (1, 7) gives 1.7 and yields
                // CurrentVersion, (1, 8) gives 1.8 and yields UpperVersion, and (1, 3) gives 1.3
                // and yields LowerVersion.
                double targetVersion = i_majorVersion + Convert.ToDouble(i_minorVersion) / 10.0;
                if (currentVersion == targetVersion) {
                    ret = DtVersionCompareResult.CurrentVersion;
                } else {
                    if (currentVersion < targetVersion) {
                        ret = DtVersionCompareResult.UpperVersion;
                    } else {
                        ret = DtVersionCompareResult.LowerVersion;
                    }
                }
            }
            catch (OutOfMemoryException ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{ret});
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// テンプレート情報を指定ファイルパスへ出力します。
        /// </summary>
        /// <param name="i_printTemplate">出力するテンプレート情報。</param>
        /// <param name="i_outputPath">出力ファイルパス。</param>
        [System.CLSCompliant( false )]
        public static void Export(CDtPrintTemplate i_printTemplate, string i_outputPath)
        {
            try {
                #region 排他開始
                try
                {
                    // WaitOne blocks until no other thread or process holds the named mutex. If
                    // the previous owner ended without releasing it, WaitOne throws
                    // AbandonedMutexException but still grants ownership. Swallowing it and going
                    // on therefore keeps the single ReleaseMutex in the finally block balanced
                    // with this wait.
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[]{i_printTemplate, i_outputPath});
                // Arguments are checked after the mutex is taken, so a rejected call still passes
                // through the finally block that releases it.
                if (i_printTemplate == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_printTemplate", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }

                if (i_outputPath == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_outputPath", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_outputPath.Length == 0) {
                    ArgumentException argException = new ArgumentException("String.Emptyを指定できない。", "i_outputPath");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argException.Message});
                    throw argException;
                }
                // The file is written through the XML helper with the same three version arguments
                // that Regist and Rename pass, so exported, registered and renamed files carry the
                // same version stamp.
                CDtPrintTemplateXmlHelper.SaveXml(i_printTemplate, i_outputPath, COMPATIBLE_VERSION, LATEST_MINOR_VERSION, COMPATIBLE_VERSION);
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 排他終了
                // Releasing in finally keeps the ownership count balanced even when validation or
                // saving throws. Every method that waits releases exactly once, which lets nested
                // calls on the same thread unwind correctly.
                s_mutex.ReleaseMutex();
                #endregion
            }
        }

        #region CDtPrintTemplateクラス public メソッド

        /// <summary>
        /// 印刷テンプレートを作成します。
        /// </summary>
        /// <param name="i_templateName">テンプレート名。
        /// String.Empty or nullでない。
        /// </param>
        /// <param name="i_iconSet">アイコンセット情報。</param>
        /// <param name="i_isAutoPaperOrient">
        /// プリンタ搭載メディアの用紙向き情報を自動切り換えするかどうか。
        /// trueの場合、プリンタ機能にメディア短辺給紙方向の用紙が搭載されていた場合
        /// 用紙サイズの縦横方向を長辺給紙方向に一致させるように調整するかどうかを表す。
        /// falseは短辺給紙として出力する。
        /// </param>
        /// <param name="i_printSettings">印刷設定。nullは不可</param>
        /// <param name="i_settingString">印刷設定を指定する文字列。Null, Empty可。</param>
        /// <returns>パラメータで指定された情報により生成されたテンプレート情報。</returns>
        [System.CLSCompliant( false )]
        public static CDtPrintTemplate Create(string i_templateName, CDtPrintTemplateIconSet i_iconSet,
            bool i_isAutoPaperOrient, SortedList<int, object> i_printSettings, IList<CDtSettingString> i_settingString)
        {
            CDtPrintTemplate ret = null;

            try {
                #region 排他開始
                try
                {
                    // Create only builds a template in memory and writes no file, but it still
                    // takes the mutex like the other public methods.
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name   , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[]{i_templateName, i_iconSet, i_isAutoPaperOrient, i_printSettings, i_settingString});

                #region パラメータチェック
                // The name must be non-null and non-empty, and the icon set and print settings
                // must be non-null. The setting strings may be null.
                if (i_templateName == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_templateName", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_templateName.Length == 0) {
                    ArgumentException argException = new ArgumentException("String.Emptyを指定できない。", "i_templateName");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argException.Message});
                    throw argException;
                }

                if (i_iconSet == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_iconSet", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_printSettings == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_printSettings", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                #endregion

                #region 初期化
                ret = new CDtPrintTemplate();
                ret.Name = i_templateName;
                // The icon shown for the template is taken from the set's Icon32 entry. An icon
                // set whose Icon32 is null fails here, and the catch logs and rethrows the
                // exception.
                ret.Icon = i_iconSet.Icon32.Image;
                ret.IconSet = i_iconSet;
                // A created template is always a user template. It takes the latest major and
                // minor version, with COMPATIBLE_VERSION as its compatibility stamp.
                ret.IsPreset = false;
                ret.IsAutoPaperOrient = i_isAutoPaperOrient;
                ret.PrintSettings = i_printSettings;
                // A null list of setting strings is replaced by an empty list, so later code can
                // enumerate SettingsString without a null check. Otherwise the caller's own list
                // instance is stored.
                if (i_settingString == null) {
                    ret.SettingsString = new List<CDtSettingString>();
                } else {
                    ret.SettingsString = i_settingString;
                }
                ret.Version = LATEST_VERSION;
                ret.MinorVersion = LATEST_MINOR_VERSION;
                ret.CompatibleVersion = COMPATIBLE_VERSION;
                // The file path stays empty because nothing has been saved. Regist chooses a GUID
                // file name but does not write it back to this property.
                ret.FilePath = String.Empty;
                // The compatible settings are derived from the same input settings and are passed
                // just below as the first set given to the localizer.
                ret.CompatiblePrintSettings = CDtPrintTemplateComplementer.GetCompatiblePrintSettings(i_printSettings);

                Dictionary<DtTemplateAttribute, string> dependDeviceSettingString = new Dictionary<DtTemplateAttribute, string>();

                // 依存プリンタの設定のみ抜き出し
                if (i_settingString != null)
                {
                    // Only entries flagged as device-dependent are copied into the dictionary,
                    // keyed by their attribute. Two such entries with the same attribute make
                    // Dictionary.Add throw; the catch logs and rethrows it, so no template is
                    // returned.
                    foreach (CDtSettingString oneSetting in i_settingString)
                    {
                        if ((oneSetting.DependenceDevice == true))
                        {
                            dependDeviceSettingString.Add(oneSetting.Attribute, oneSetting.Value );
                        }
                    }
                }

                // Both sorted lists are wrapped as CDtPrintSettings so the localizer can work on
                // the derived compatible settings and the settings as supplied, together with the
                // device-dependent texts.
                CDtPrintSettings compatible = new CDtPrintSettings(ret.CompatiblePrintSettings);
                CDtPrintSettings loaded = new CDtPrintSettings( i_printSettings );

                ret.CompatibleSettingsString = CDtLocalizer.GetCompatibleSettingStrings(compatible, loaded, dependDeviceSettingString);
                
                // The base and difference parts are computed from the full input. These are the
                // same two properties that GetItemFromPath fills from Parameters/PrintSettings and
                // Parameters/DifferentSettings when loading.
                ret.BasePrintSettings = CDtPrintTemplateComplementer.GetBasePrintSettings(i_printSettings);
                ret.DifferentPrintSettings = CDtPrintTemplateComplementer.GetDifferentPrintSettings(i_printSettings);
                #endregion
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{ret});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return ret;
        }

        /// <summary>
        /// テンプレートを登録する。
        /// </summary>
        /// <param name="i_printTemplate">登録テンプレート情報。</param>
        /// <returns>登録したテンプレートのファイル名。</returns>
        [System.CLSCompliant( false )]
        public static string Regist(CDtPrintTemplate i_printTemplate)
        {
            // The returned name starts empty and is logged as such if anything fails before the
            // GUID name is made.
            string outputFileName = String.Empty;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_printTemplate});
                #region パラメータチェック
                if (i_printTemplate == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_printTemplate", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                #endregion

                #region テンプレートパスの存在確認
                // The user folder is created on demand, so the first registration works even when
                // the folder does not exist yet.
                string printTemplatesPath = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                if (!Directory.Exists(printTemplatesPath)) {
                    Directory.CreateDirectory(printTemplatesPath);
                }
                #endregion

                #region 登録数の制限確認
                // The limit check counts the user templates already listed plus this one and
                // throws CDtOverflowPrintTemplateException when the sum would pass the configured
                // maximum. It calls GetList, which re-enters the mutex this thread already holds.
                checkOverflowPrintTemplate(1);
                #endregion

                #region 出力パス作成
                // ファイル名をGUIDとする。
                outputFileName = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", Guid.NewGuid(), PRINT_TEMPLATE_EXTENSION);
                // The full path joins the user folder and the GUID file name with a backslash.
                // Only the bare file name, such as the GUID followed by .iwbt, is returned to the
                // caller.
                string printTemplatePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", printTemplatesPath, outputFileName);

                // The caller's object is marked as a user template before saving, so a template
                // that was a preset is stored as a user template. The flag change stays visible on
                // the object after return.
                i_printTemplate.IsPreset = false;

                // If saving fails the exception propagates, but outputFileName is already set and
                // so appears in the closing log entry.
                CDtPrintTemplateXmlHelper.SaveXml(i_printTemplate, printTemplatePath, COMPATIBLE_VERSION, LATEST_MINOR_VERSION, COMPATIBLE_VERSION);
                #endregion
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{outputFileName});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return outputFileName;
        }

        /// <summary>
        /// テンプレートインポート情報を返します。
        /// </summary>
        /// <param name="i_template">インポートするテンプレート情報。</param>
        /// <param name="o_versionCompareResult">バージョン比較結果。</param>
        /// <returns>インポート後のテンプレートファイル名。</returns>
        public static string Import(CDtPrintTemplate i_template, out DtVersionCompareResult o_versionCompareResult)
        {
            string fileName = String.Empty;
            // The out value gets a default so it is assigned even when the argument check throws.
            o_versionCompareResult = DtVersionCompareResult.CurrentVersion;

            try {
                #region 排他開始
                try {
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                #region パラメータチェック
                if (i_template == null) {
                    ArgumentNullException exNull = new ArgumentNullException("i_template");
                    CDtDefines.LOGGER.LogError(exNull.Message);
                    throw exNull;
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_template});
                // The version is compared before complementing, so the result describes the
                // template as it was read rather than as completed.
                o_versionCompareResult = CompareVersion(i_template.Version, i_template.MinorVersion);
                // Complement takes the local parameter by reference and may replace it, and the
                // resulting object is what Regist saves. The caller's own variable is not updated,
                // because this parameter is not passed by reference.
                CDtPrintTemplateComplementer.Complement(ref i_template);
                // Regist re-enters the mutex held here, checks the limit again and returns the new
                // GUID file name. This overload has no catch block, so any failure passes through
                // after the closing log entry and the release.
                fileName = Regist(i_template);

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", new Object[]{fileName, o_versionCompareResult});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }
            return fileName;
        }

        /// <summary>
        /// テンプレートインポート情報を返します。
        /// </summary>
        /// <param name="i_templateList">インポートするテンプレート情報。</param>
        /// <returns>インポート結果。</returns>
        public static IList<CDtPrintTemplateImportResult> Import(IList<CDtPrintTemplate> i_templateList)
        {
            IList<CDtPrintTemplateImportResult> printTemplateList = null;

            try {
                #region 排他開始
                try {
                    s_mutex.WaitOne();
                } catch (AbandonedMutexException) {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_templateList});
                #region パラメータチェック

                if (i_templateList == null) {
                    ArgumentNullException exNull = new ArgumentNullException("i_templateList");
                    CDtDefines.LOGGER.LogError(exNull.Message);
                    throw exNull;
                }
                // An empty list is rejected before any file is touched, just like a null list.
                if (i_templateList.Count == 0) {
                    ArgumentException ex = new ArgumentException("i_templateListの数が0です");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }
                #endregion

                #region 登録数の制限確認
                // The limit is checked once for the whole batch, so nothing is written when the
                // batch cannot fit. For example, with three user templates, a limit of four and
                // two imports, 3 + 2 > 4 throws. Each Regist call below checks again for one more
                // file.
                checkOverflowPrintTemplate(i_templateList.Count);
                #endregion


                // テンプレートファイル名を格納するコレクション
                printTemplateList = new List<CDtPrintTemplateImportResult>();
                foreach (CDtPrintTemplate one in i_templateList) {
                    CDtPrintTemplateImportResult resultOne = new CDtPrintTemplateImportResult();

                    // A local copy is needed because the foreach variable cannot be passed by
                    // reference to Complement.
                    CDtPrintTemplate templateOne = one;
                    // Each result records, in input order, the version comparison of the template
                    // as given, the template after complementing, and the GUID file name returned
                    // by Regist.
                    resultOne.VersionCompareResult = CompareVersion(templateOne.Version, templateOne.MinorVersion);
                    CDtPrintTemplateComplementer.Complement(ref templateOne);
                    resultOne.PrintTemplate = templateOne;
                    resultOne.FileName = Regist(templateOne);
                    printTemplateList.Add(resultOne);
                }

            } catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            } catch (Exception ex) {
                // On any failure other than OutOfMemoryException, the files already registered by
                // this call are deleted before the original exception is rethrown. A result is
                // added only after its Regist returns, so the template being processed when the
                // failure happened is not in the list.
                CDtDefines.LOGGER.LogErrorException (ex);

                // 途中でエラーとなったファイルは削除
                try {
                    if (printTemplateList != null) {
                        if (0 < printTemplateList.Count) {
                            string printTemplatesPath = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                            foreach (CDtPrintTemplateImportResult one in printTemplateList) {
                                try {
                                    // FileName holds only the GUID file name, so it is combined
                                    // with the user folder to locate the file.
                                    string filePath = Path.Combine(printTemplatesPath, one.FileName);
                                    if (File.Exists(filePath)) File.Delete(filePath);
                                } catch (OutOfMemoryException) {
                                    throw;
                                } catch (Exception) {
                                    // 何もしない
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                // The bare throw rethrows the original exception with its stack trace after the
                // cleanup has run.
                throw;

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{printTemplateList});
                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return printTemplateList;
        }

        /// <summary>
        /// テンプレートが規定数を越えないかをチェックする
        /// </summary>
        /// <param name="i_addTemplateCount">テンプレート登録予定件数</param>
        private static void checkOverflowPrintTemplate(int i_addTemplateCount)
        {
            // テンプレート登録数チェック
            ReadOnlyCollection<CDtPrintTemplate> templateList = GetList(DtGetTemplateItemMode.Normal);
            // Only templates not flagged as presets count toward the limit. GetList also returns
            // presets, and it returns an empty list when it fails, so a listing error counts as
            // zero.
            int regist = 0;
            for (int i = 0; i < templateList.Count; ++i)
            {
                bool preset = true;
                preset = templateList[i].IsPreset;
                if (!preset)
                {
                    ++regist;
                }
            }
            // The test is sum greater than the maximum, so reaching the maximum exactly is
            // allowed. With a limit of 4, three stored plus one new passes, and three stored plus
            // two new throws.
            if (regist + i_addTemplateCount > CDtPrintTemplateConfiguration.MaxRegistableItem)
            {
                CDtOverflowPrintTemplateException exOverflow = new CDtOverflowPrintTemplateException("テンプレート登録件数のオーバーフローです。");
                CDtDefines.LOGGER.LogError("{0}", new Object[]{exOverflow.Message});
                throw exOverflow;
            }
        }

        /// <summary>
        /// 印刷テンプレートを改名する。
        /// </summary>
        /// <param name="i_printTemplate">対象テンプレート。</param>
        /// <param name="i_templateName">新しいテンプレート名。
        /// String.Empty or nullでない。
        /// </param>
        /// <param name="i_isFavoriteTemplate">改名テンプレートの場所がお気に入りの場合true, その他はfalseを設定する。</param>
        [System.CLSCompliant( false )]
        public static void Rename(CDtPrintTemplate i_printTemplate, string i_templateName, bool i_isFavoriteTemplate)
        {
            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_printTemplate});

                #region パラメータチェック
                if (i_printTemplate == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_printTemplate", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_templateName == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_templateName", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_templateName.Length == 0) {
                    ArgumentException argException = new ArgumentException("String.Emptyを指定できない。", "i_templateName");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argException.Message});
                    throw argException;
                }
                #endregion

                // The template is looked up among all listed templates by exact, case-sensitive
                // file path. Only the presence of a match is checked; the caller's own object is
                // then renamed and saved to its own FilePath.
                ReadOnlyCollection<CDtPrintTemplate> templateList = GetList(DtGetTemplateItemMode.Normal);
                IEnumerable<CDtPrintTemplate> target = from n in templateList where n.FilePath.Equals(i_printTemplate.FilePath) select n;
                if (target.Count() == 0) {
                    ArgumentOutOfRangeException argOutException = new ArgumentOutOfRangeException("i_printTemplate" ,  i_printTemplate, "変更するテンプレートが見つかりません。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argOutException.Message});
                    throw argOutException;
                }
                // The new name is written into the caller's object before saving, so the object
                // stays renamed even if saving then fails.
                i_printTemplate.Name = i_templateName;
                // Saving goes to the template's existing path with the same version arguments that
                // Regist and Export use.
                CDtPrintTemplateXmlHelper.SaveXml(i_printTemplate, i_printTemplate.FilePath, COMPATIBLE_VERSION, LATEST_MINOR_VERSION, COMPATIBLE_VERSION);

                // Only renames flagged as coming from the favorites write a new history token. A
                // caller holding an earlier token from GetFavoriteListHistory can then see that
                // the favorites changed.
                if (i_isFavoriteTemplate)
                {
                    // お気に入り履歴ファイルの更新
                    writeFavoriteListHistory();
                }
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }
        }

        /// <summary>
        /// 印刷テンプレートを削除する。
        /// </summary>
        /// <param name="i_printTemplate">削除対象のテンプレート</param>
        [System.CLSCompliant( false )]
        public static void Delete(CDtPrintTemplate i_printTemplate)
        {
            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_printTemplate});

                #region パラメータチェック
                if (i_printTemplate == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_printTemplate", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                #endregion

                // The lookup works as in Rename: exact path equality against the full list, with
                // ArgumentOutOfRangeException when nothing matches.
                ReadOnlyCollection<CDtPrintTemplate> templateList = GetList(DtGetTemplateItemMode.Normal);
                IEnumerable<CDtPrintTemplate> target = from n in templateList where n.FilePath.Equals(i_printTemplate.FilePath) select n;
                if (target.Count() == 0) {
                    ArgumentOutOfRangeException argOutException = new ArgumentOutOfRangeException("i_printTemplate" ,  i_printTemplate, "削除対象のテンプレートが見つかりません。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argOutException.Message});
                    throw argOutException;
                }
                // The matched listing entry, not the argument, supplies the path to delete.
                CDtPrintTemplate one = target.First();
                string filePath = one.FilePath;
                // The file is deleted only if it still exists. Either way, the cache entry keyed
                // by the file name without extension is dropped next; Terminate compares with the
                // same key form.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // ファイル名取得
                string templateFileName = Path.GetFileNameWithoutExtension(filePath);

                // キャッシュから削除
                CDtPrinterCacheFileManager.DeleteTemplateConflictResult(templateFileName);
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }
        }

        /// <summary>
        /// 工場出荷時情報を取得する。
        /// </summary>
        /// <returns>工場出荷時テンプレート。</returns>
        [System.CLSCompliant( false )]
        public static CDtPrintTemplate GetDefaultItem()
        {
            CDtPrintTemplate printTemplate = null;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The factory template is a fixed DefaultPrintTemplate.iwbt in the common folder.
                // When it is absent the method returns null rather than throwing.
                string filePath = String.Format(CultureInfo.CurrentCulture, "{0}\\{1}.{2}", CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral), PRINT_TEMPLATE_DEFAULT_NAME, PRINT_TEMPLATE_EXTENSION);
                if (File.Exists(filePath))
                {
                    // It is read in Detail mode, so print settings and setting strings are loaded,
                    // but the icon, compatible print settings and compatible setting strings that
                    // only Full mode reads are not.
                    printTemplate = GetItemFromPath(filePath, DtGetTemplateItemMode.Detail);
                    printTemplate.FilePath = filePath;
                }
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{printTemplate});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return printTemplate;
        }

        /// <summary>
        /// 印刷テンプレート情報を取得します。
        /// </summary>
        /// <param name="i_fileName">テンプレートファイル名。String.Empty or nullでない。</param>
        /// <param name="i_getItemMode">取得するアイテム数。</param>
        /// <returns>印刷テンプレート情報。</returns>
        public static CDtPrintTemplate GetItemFromFileName(string i_fileName, DtGetTemplateItemMode i_getItemMode)
        {
            CDtPrintTemplate printTemplate = null;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[]{i_fileName, i_getItemMode});

                #region パラメータチェック
                
                if (i_fileName == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_fileName", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_fileName.Length == 0) {
                    ArgumentException argException = new ArgumentException("String.Emptyを指定できない。", "i_fileName");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argException.Message});
                    throw argException;
                }
                #endregion

                // お気に入りでリストを絞る場合もあるので、直アクセスはしない。
                string pattern = "*." + PRINT_TEMPLATE_EXTENSION;
                // Both arrays start empty, so a missing folder or a listing error still leaves a
                // valid array to concatenate.
                string[] presetFiles = new string[]{};

                // getPresetFilePathList returns null when the preset folder is missing or listing
                // fails, which leaves the preset array empty.
                IList<string> presetList = getPresetFilePathList();
                if( presetList != null )
                {
                    presetFiles = presetList.ToArray();
                }

                string[] customFiles = new string[]{};
                // Errors while listing the user folder are logged and dropped, so the presets are
                // still searched.
                try
                {
                    string customDir = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                    if (Directory.Exists(customDir)) {
                        customFiles = Directory.GetFiles(customDir, pattern);
                    }
                }
                catch (UnauthorizedAccessException exAccess)
                {
                    // アクセス権のない状態でディレクトリを操作した場合。
                    //この場合は、もともとファイルを全く操作できない状態であると判断して、
                    //何もしない。あるいは、そもそもガイドで操作できないように制度化している。
                    CDtDefines.LOGGER.LogErrorException(exAccess);
                }
                catch (Exception ex) {
                    CDtDefines.LOGGER.LogErrorException (ex);
                }
                // User files come before presets, so when both contain a matching name the user
                // template wins.
                IEnumerable<string> pathAll = customFiles.Concat(presetFiles);
                foreach (string one in pathAll)
                {
                    // The name is matched as a case-insensitive suffix of the full path, so a.iwbt
                    // also matches xa.iwbt. The first match in the order above is loaded and the
                    // rest are ignored. Null is returned when nothing matches.
                    if (one.EndsWith(i_fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        printTemplate = GetItemFromPath(one, i_getItemMode);
                        break;
                    }
                }
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{printTemplate});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return printTemplate;
        }

        /// <summary>
        /// 印刷テンプレート情報を取得します。
        /// </summary>
        /// <param name="i_filePath">テンプレートファイルパス。String.Empty or nullでない。</param>
        /// <param name="i_getItemMode">取得するアイテム数。</param>
        /// <returns>印刷テンプレート情報。</returns>
        public static CDtPrintTemplate GetItemFromPath(string i_filePath, DtGetTemplateItemMode i_getItemMode)
        {
            CDtPrintTemplate printTemplate = null;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[]{i_filePath, i_getItemMode});

                #region パラメータチェック
                
                if (i_filePath == null) {
                    ArgumentNullException argNullException = new ArgumentNullException("i_filePath", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argNullException.Message});
                    throw argNullException;
                }
                if (i_filePath.Length == 0) {
                    ArgumentException argException = new ArgumentException("String.Emptyを指定できない。", "i_filePath");
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{argException.Message});
                    throw argException;
                }
                // The existence check raises FileNotFoundException directly, instead of the
                // wrapped format error that a failing Load would become.
                if (!File.Exists(i_filePath)) {
                    FileNotFoundException fileNotFoundException = new FileNotFoundException("ファイルが存在しません。", i_filePath);
                    CDtDefines.LOGGER.LogError("{0}", new Object[]{fileNotFoundException.Message});
                    throw fileNotFoundException;
                }
                #endregion

                try
                {
                    // Everything from here on runs inside an inner try, so parsing failures become
                    // CDtPrintTemplateFormatException. The argument errors above keep their own
                    // types.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(i_filePath);
                    XmlNode xmlNode = null;

                    printTemplate = new CDtPrintTemplate();
                    printTemplate.FilePath = i_filePath;

                    // 登録時点での名前を保持
                    xmlNode = xmlDoc.SelectSingleNode(@"Template/Name");
                    // The Name node and its x:Uid attribute are required; a missing one causes a
                    // null reference that ends up wrapped as a format error. A non-empty UID
                    // replaces the stored name with the localized resource string, and an empty
                    // UID keeps the stored text.
                    printTemplate.Name = xmlNode.InnerText;
                    
                    printTemplate.NameUID = xmlNode.Attributes[ "x:Uid" ].Value;
                    if ( !String.IsNullOrEmpty( printTemplate.NameUID ) )
                    {
                        printTemplate.Name = CDtLocalizer.GetResourceString( printTemplate.NameUID );
                    }
                    
                    xmlNode = xmlDoc.SelectSingleNode(@"Template/Version");
                    // Version is required and parsed as an unsigned integer with the current
                    // culture. MinorVersion and CompatibleVersion are optional and keep the
                    // object's defaults when absent. CompatibleVersion is parsed with the
                    // invariant culture, so a dotted value reads the same under any locale.
                    printTemplate.Version = Convert.ToUInt32(xmlNode.InnerText, CultureInfo.CurrentCulture);
                    xmlNode = xmlDoc.SelectSingleNode(@"Template/MinorVersion");
                    if (xmlNode != null) {
                        printTemplate.MinorVersion = Convert.ToUInt32(xmlNode.InnerText, CultureInfo.CurrentCulture);
                    }
                    xmlNode = xmlDoc.SelectSingleNode(@"Template/CompatibleVersion");
                    if (xmlNode != null) {
                        printTemplate.CompatibleVersion = Convert.ToDouble(xmlNode.InnerText, CultureInfo.InvariantCulture);
                    }

                    //互換性のあるバージョンをチェック
                    if (printTemplate.CompatibleVersion > (COMPATIBLE_VERSION + (double)Convert.ToDouble(LATEST_MINOR_VERSION) / 10.0)) {
                        // A file whose compatible version exceeds 1.0 + 7 / 10.0 = 1.7 is refused:
                        // a stamp of 1.8 throws here, while 1.0 through 1.7 load. The inner catch
                        // below rethrows this exception without wrapping it.
                        CDtVersionException exVersion = new CDtVersionException("指定したテンプレートファイルのバージョンに対応していません。");
                        CDtDefines.LOGGER.LogError("{0}", new Object[]{exVersion.Message});
                        throw exVersion;
                    }

                    xmlNode = xmlDoc.SelectSingleNode(@"Template/IsPreset");
                    // IsPreset is required and stored as an integer: 0 means false and any other
                    // integer means true. Text that is not an integer fails and becomes a format
                    // error.
                    printTemplate.IsPreset = Convert.ToBoolean(Convert.ToInt32(xmlNode.InnerText, CultureInfo.CurrentCulture), CultureInfo.InvariantCulture);
                    // The flag is copied to a local that is handed to every print-settings
                    // conversion below.
                    bool isPreset = false;
                    if (printTemplate.IsPreset) isPreset = true;
                    
                    // IsAutoPaperOrient follows the same integer rule but defaults to false when
                    // the node is missing.
                    xmlNode = xmlDoc.SelectSingleNode(@"Template/IsAutoPaperOrient");
                    if (xmlNode != null) {
                        printTemplate.IsAutoPaperOrient = Convert.ToBoolean(Convert.ToInt32(xmlNode.InnerText, CultureInfo.CurrentCulture), CultureInfo.InvariantCulture);
                    } else {
                        printTemplate.IsAutoPaperOrient = false;
                    }

                    // プレビュー画像作成用XML
                    // 【2403要望対応】比較不要なアイコン情報の取得なので、バージョンの影響を受けない位置から取得する
                    xmlNode = xmlDoc.SelectSingleNode(@"Template");
                    // The icon set is deserialized from the root Template node in every mode. A
                    // root with empty inner XML sets it to null.
                    if (xmlNode != null && xmlNode.InnerXml.Length > 0) {
                        // アイコン情報取得
                        printTemplate.IconSet = CDtXmlSerializer.ToObject(xmlNode, "IconSet") as CDtPrintTemplateIconSet;
                    } else {
                        printTemplate.IconSet = null;
                    }

                    CDtPrintSettings comparisonOriginPS = null;

                    // Only Detail, Full and Print read the print settings. Any other mode, such as
                    // Normal, leaves them unset and therefore produces no setting strings below
                    // either.
                    switch (i_getItemMode)
                    {
                    case DtGetTemplateItemMode.Detail:      //上位から削除しないこと
                    case DtGetTemplateItemMode.Full:        //上位から削除しないこと
                    case DtGetTemplateItemMode.Print:       //必要な情報なので、現状以下には識別子存在しないが念のため
                        xmlNode = xmlDoc.SelectSingleNode(@"Template/Parameters/PrintSettings");
                        if (xmlNode != null && xmlNode.InnerText.Length > 0 )
                        {
                            // The base settings come from Parameters/PrintSettings, converted with
                            // the preset flag. An empty or missing node skips this block and
                            // leaves the print settings unset.
                            CDtPrintSettings loadedPrintSettings = CDtPrintSettingsConverter.FromXmlText(xmlNode.OuterXml, isPreset);

                            // プリンタ情報補完・サニタイズ向け
                            // テンプレートの比較実行用の印刷設定のサニタイズの前後状態を取得し、
                            // テンプレートのパラメータ群との差分を抽出するため
                            // 現状はサニタイズ前のテンプレートの印刷設定値をあらかじめ取得しておく
                            comparisonOriginPS = (loadedPrintSettings.Clone() as CDtPrintSettings);

                            // テンプレートとしての印刷設定項目の補完
                            // フェイルセーフ
                            SortedList<int, object> hierarchicalPrintSetting = new SortedList<int, object>();
                            // Two lists start with the same base values: hierarchicalPrintSetting
                            // stays the base only, and baseAllPrintSettings is later overridden by
                            // differences. A repeated attribute makes SortedList.Add throw, which
                            // becomes a format error.
                            SortedList<int, object> baseAllPrintSettings = new SortedList<int, object>();

                            // The clone taken just above keeps the loaded base values separate
                            // from later changes. Differences are applied to the clone, so it ends
                            // up holding the effective settings used for the setting strings.
                            IList<DtAttribute> loadedAttList = loadedPrintSettings.GetAttributeList();
                            foreach (DtAttribute att in loadedAttList)
                            {
                                object value = loadedPrintSettings.GetValue(att);
                                hierarchicalPrintSetting.Add((int)att, value);
                                baseAllPrintSettings.Add((int)att, value);
                            }

                            // Differences override the base. With base A=1, B=2 and difference
                            // B=3, BasePrintSettings becomes {A=1, B=2}, PrintSettings {A=1, B=3}
                            // and DifferentPrintSettings {B=3}. Without this node,
                            // DifferentPrintSettings is not assigned here.
                            xmlNode = xmlDoc.SelectSingleNode(@"Template/Parameters/DifferentSettings");
                            if (xmlNode != null && xmlNode.InnerText.Length > 0 )
                            {
                                CDtPrintSettings loadedDifferentSettings = CDtPrintSettingsConverter.FromXmlText(xmlNode.OuterXml, isPreset);

                                // テンプレートとしての印刷設定項目の補完
                                // フェイルセーフ
                                SortedList<int, object> differentPrintSetting = new SortedList<int, object>();
                                IList<DtAttribute> loadedDiffList = loadedDifferentSettings.GetAttributeList();
                                foreach (DtAttribute att in loadedDiffList)
                                {
                                    object value = loadedDifferentSettings.GetValue(att);
                                    // 上位に反映して印刷設定に渡す
                                    comparisonOriginPS.SetValue(att, value);
                                    // The indexer is used because the key normally already exists
                                    // from the base, where Add would throw. The difference list
                                    // itself uses Add, so a repeated attribute among the
                                    // differences throws and becomes a format error.
                                    baseAllPrintSettings[(int)att] = value;
                                    differentPrintSetting.Add((int)att, value);
                                }

                                printTemplate.DifferentPrintSettings = differentPrintSetting;
                            }

                            printTemplate.BasePrintSettings = hierarchicalPrintSetting;
                            printTemplate.PrintSettings = baseAllPrintSettings;
                        }

                        break;
                    }

                    #region 設定情報
                    // 詳細情報か全情報の場合のみ。もしくは、印刷設定の補完のため
                    // 印刷設定情報の補完のため、先行して実行
                    if (i_getItemMode == DtGetTemplateItemMode.Detail || i_getItemMode == DtGetTemplateItemMode.Full)
                    {
                        // Setting strings are built only in Detail and Full modes. They come after
                        // the print settings because they are computed from the effective settings
                        // held in comparisonOriginPS.
                        Dictionary<DtTemplateAttribute, string> dependDeviceSettingString = new Dictionary<DtTemplateAttribute, string>();

                        XmlNodeList attList = xmlDoc.SelectNodes(@"Template/Parameters/Attributes/Attribute");
                        if (attList != null && attList.Count > 0) {
                            foreach (XmlNode attribute in attList) {
                                // Each Parameters/Attributes/Attribute needs a Value child with an
                                // x:Uid attribute, and an ID attribute. A non-empty UID swaps the
                                // text for the localized string. An ID that does not parse as
                                // DtTemplateAttribute is skipped, and a repeated ID makes
                                // Dictionary.Add throw into a format error.
                                string valueString = attribute.SelectSingleNode(@"Value").InnerText;

                                string uid = attribute.SelectSingleNode(@"Value").Attributes["x:Uid"].Value;
                                if( ! String.IsNullOrEmpty( uid ) )
                                {
                                    valueString = CDtLocalizer.GetResourceString(uid);
                                }

                                string attributeTemp = attribute.Attributes["ID"].Value;
                                DtTemplateAttribute attributeValue;
                                if (Enum.TryParse(attributeTemp, out attributeValue)) {
                                    dependDeviceSettingString.Add(attributeValue, valueString);
                                }
                            }
                        }


                        //互換チェックとしての設定内容テキスト情報は
                        //完全な互換性を保つために、プレビュー表示と操作可不可状態を強制するモードに切り替える
                        //プレビューの表現が崩れてしまう可能性がある
                        //印刷先のプリンタ情報は補完を行わない
                        //プレビュー表示はテンプレート登録画面 -> CDtPrinterCapabiilityから
                        //得たプリンタ情報を適用し、再度表現することに徹する
                        
                        // テンプレートの印刷設定補完・サニタイズを実施する方針にしたため
                        // 再取得しました
                        // 現状は、プレビュー表示につかわれているものはテンプレート実行用の印刷設定テキストであり
                        //  画面描画用のm_compatiblePrintSetting などにprintsettingsNormalized の古いインスタンスがバインドされてしまっているため
                        if (comparisonOriginPS != null)
                        {
                            // When the parameters node was empty, comparisonOriginPS is still null
                            // and SettingsString is left untouched.
                            printTemplate.SettingsString = CDtLocalizer.GetSettingStrings(comparisonOriginPS, dependDeviceSettingString, printTemplate.IsPreset, printTemplate.IsAutoPaperOrient);
                        }
                    }
                    #endregion

                    // Full mode adds the preview icon, the top-level compatible print settings and
                    // the compatible setting strings on top of what Detail loads.
                    if (i_getItemMode == DtGetTemplateItemMode.Full)
                    {
                        #region プレビューアイコン
                        xmlNode = xmlDoc.SelectSingleNode(@"Template/Icon");
                        // The Icon node is required. Empty text gives a null icon; otherwise the
                        // Base64 text is decoded and the bitmap is read from a memory stream
                        // rewound to its start.
                        if (xmlNode.InnerText.Length > 0) {
                            byte[] imageBuf = Convert.FromBase64String(xmlNode.InnerText);
                            MemoryStream ms = new MemoryStream(imageBuf);
                            ms.Position = 0;
                            BitmapImage image = new BitmapImage();
                            image.BeginInit();
                            image.StreamSource = ms;
                            image.EndInit();
                            image.Freeze(); // 【Jira5542のため】スレッドからの参照を抑止
                            printTemplate.Icon = image;
                        } else {
                            printTemplate.Icon = null;
                        }
                        #endregion

                        #region 印刷設定

                        xmlNode = xmlDoc.SelectSingleNode(@"Template/PrintSettings");
                        // Unlike the parameters block, the top-level PrintSettings node must have
                        // content in Full mode. An empty one throws a format error directly, which
                        // the inner catch lets through unchanged. Its values become
                        // CompatiblePrintSettings with no difference overlay.
                        if (xmlNode.InnerText.Length > 0) {
                            CDtPrintSettings printSettings = null;
                            printSettings = CDtPrintSettingsConverter.FromXmlText(xmlNode.OuterXml, isPreset);
                            SortedList<int, object> baseAllPrintSettings = new SortedList<int, object>();

                            IList<DtAttribute> printAttList = printSettings.GetAttributeList();
                            foreach (DtAttribute att in printAttList) {
                                object value = printSettings.GetValue(att);
                                baseAllPrintSettings.Add((int)att, value);
                            }
                            printTemplate.CompatiblePrintSettings = baseAllPrintSettings;
                        } else {
                            CDtPrintTemplateFormatException exFormat = new CDtPrintTemplateFormatException("印刷設定が存在しません。");
                            CDtDefines.LOGGER.LogError("{0}", new Object[]{exFormat.Message});
                            throw exFormat;
                        }

                        #endregion

                        #region 説明
                        List<CDtSettingString> settingsString = new List<CDtSettingString>();
                        XmlNodeList attList = xmlDoc.SelectNodes(@"Template/Attributes/Attribute");
                        if (attList != null && attList.Count > 0) {
                            // Entries without an ID keep only name, value and value UID. Entries
                            // whose ID fails to parse are dropped by the continue. The value text
                            // here is kept as stored, with its UID beside it, rather than
                            // localized as in the Detail block.
                            foreach (XmlNode attribute in attList) {
                                CDtSettingString settingString = new CDtSettingString();
                                if (attribute.Attributes["ID"] == null) {
                                    string tempSettingString = attribute.SelectSingleNode(@"Setting").InnerText;
                                    settingString.Name = tempSettingString;
                                    string tempValueString = attribute.SelectSingleNode(@"Value").InnerText;
                                    settingString.Value = tempValueString;
                                    settingString.ValueUID = attribute.SelectSingleNode(@"Value").Attributes[ "x:Uid" ].Value;
                                } else {
                                    string tempSettingString = attribute.SelectSingleNode(@"Setting").InnerText;
                                    settingString.Name = tempSettingString;
                                    string tempValueString = attribute.SelectSingleNode(@"Value").InnerText;
                                    settingString.Value = tempValueString;
                                    string attribueTemp = attribute.Attributes["ID"].Value;
                                    DtTemplateAttribute attributeValue;
                                    if (Enum.TryParse(attribueTemp, out attributeValue)) {
                                        settingString.Attribute = attributeValue;
                                    } else {
                                        continue;
                                    }
                                    settingString.ValueUID = attribute.SelectSingleNode(@"Value").Attributes["x:Uid"].Value;
                                }
                                settingsString.Add(settingString);
                            }
                        }

                        // The list is assigned even when there are no entries, so Full mode always
                        // leaves a non-null CompatibleSettingsString.
                        printTemplate.CompatibleSettingsString = settingsString;
                        #endregion
                    }
                } catch (OutOfMemoryException) {
                    // OutOfMemory, format and version exceptions pass through unchanged. Every
                    // other failure, such as a missing node, a bad number or malformed XML, is
                    // logged and wrapped in CDtPrintTemplateFormatException with the original as
                    // the inner exception.
                    throw;
                } catch (CDtPrintTemplateFormatException) {
                    throw;
                } catch (CDtVersionException) {
                    throw;
                } catch (Exception ex) {
                    CDtDefines.LOGGER.LogErrorException (ex);
                    CDtPrintTemplateFormatException exf = new CDtPrintTemplateFormatException("iwbtファイルのフォーマットエラー", ex);
                    throw exf;
                }
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{printTemplate});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return printTemplate;
        }

        /// <summary>
        /// テンプレート情報コレクションを返す。
        /// </summary>
        /// <param name="i_getMode">取得する情報量。</param>
        /// <returns>テンプレート情報コレクション。</returns>
        [System.CLSCompliant( false )]
        public static ReadOnlyCollection<CDtPrintTemplate> GetList(DtGetTemplateItemMode i_getMode)
        {
            ReadOnlyCollection<CDtPrintTemplate> printTemplatesList = null;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_getMode});
                List<CDtPrintTemplate> templates = new List<CDtPrintTemplate>();

                // ユーザ登録テンプレート
                IList<CDtPrintTemplate> customTemplates = getCustomList(i_getMode);
                // User templates come first, sorted by name, followed by presets in folder order.
                // Files that fail to load are left out by the helper methods instead of failing
                // the whole list.
                if( customTemplates != null && customTemplates.Count > 0 )
                {
                    templates.AddRange(customTemplates);
                }

                // プリセットテンプレート
                IList<CDtPrintTemplate> presetTemplates = getPresetList(i_getMode);
                if (presetTemplates != null && presetTemplates.Count > 0)
                {
                    templates.AddRange(presetTemplates);
                }

                // The combined list is new on every call, so the read-only view is not shared
                // between callers.
                printTemplatesList = templates.AsReadOnly();
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                // Any error other than OutOfMemoryException is logged and turned into an empty
                // list. Callers such as checkOverflowPrintTemplate, Rename and Delete therefore
                // see no templates instead of an exception.
                CDtDefines.LOGGER.LogErrorException (ex);
                printTemplatesList = new ReadOnlyCollection<CDtPrintTemplate>(new List<CDtPrintTemplate>());
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{printTemplatesList});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return printTemplatesList;
        }

        /// <summary>
        /// お気に入りのテンプレート情報を返す。
        /// </summary>
        /// <param name="i_getMode">取得する情報量。</param>
        /// <returns>お気に入りテンプレート情報コレクション。</returns>
        public static ReadOnlyCollection<CDtPrintTemplate> GetFavoriteList(DtGetTemplateItemMode i_getMode)
        {
            List<CDtPrintTemplate> favoriteList = null;

            try
            {
                #region 排他開始
                // Mutex ownership is recursive for the owning thread, so taking it here and again
                // inside GetFavoriteListOrder and GetItemFromFileName does not deadlock. Each
                // level releases once.
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                string history = String.Empty;
                // int.MaxValue removes the cap, so every name in the order list is tried. The
                // history token is read but discarded.
                favoriteList = getFavoriteList(int.MaxValue, i_getMode, out history);
            }
            finally {
                // There is no catch here. When getFavoriteList throws, the finally still logs and
                // releases the mutex, and the exception reaches the caller.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", favoriteList);

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return favoriteList.AsReadOnly();
        }

        /// <summary>
        /// お気に入りのテンプレート情報を返す。
        /// </summary>
        /// <param name="i_maxItem">最大取得数。</param>
        /// <param name="i_history">お気に入りの更新履歴。
        /// （ユーザテンプレートの登録、改名、削除、テンプレート並び順が更新された場合）
        /// テンプレート管理画面はこのアイテムと現在の履歴情報をもとに
        /// 更新を行う必要があるか判断する。
        /// </param>
        /// <returns>お気に入りテンプレート情報コレクション。</returns>
        public static ReadOnlyCollection<CDtPrintTemplate> GetFavoriteList(int i_maxItem, out string i_history)
        {
            List<CDtPrintTemplate> favoriteList = null;
            i_history = String.Empty;

            try
            {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[] { i_maxItem });
                // This overload always loads in Normal mode, so no print settings are read. An
                // i_maxItem below 1 makes getFavoriteList throw ArgumentOutOfRangeException.
                favoriteList = getFavoriteList(i_maxItem, DtGetTemplateItemMode.Normal, out i_history);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[] { favoriteList });

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return favoriteList.AsReadOnly();
        }

        /// <summary>
        /// お気に入りテンプレートの並び順をテンプレートファイル名の一覧で返します。
        /// (フルパスではなく、ファイル名；拡張子付き)
        /// </summary>
        /// <returns>並び順テンプレートファイル名一覧</returns>
        public static IList<string> GetFavoriteListOrder()
        {
            IList<string> orderlist = null;

            try
            {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string filePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral), PRINT_TEMPLATE_FAVORITEORDER_FILENAME);
                // The saved order lives in the user folder. When Open gives no node, as before any
                // order has been saved, a default order is built from the presets.
                XmlNode xmlNode = CDtXmlSerializer.Open(filePath, false);

                if(xmlNode != null)
                {
                    // A node that does not deserialize to a string list leaves orderlist null.
                    orderlist = CDtXmlSerializer.ToObject(xmlNode, "Order") as IList<string>;
                }
                else
                {
                    // 並び順が未保存の場合は、既存のプリセットテンプレートの順序をお気に入りの順序にする - Jira5363.
                    orderlist = new List<string>();
                    IList<string> presetFilePaths = getPresetFilePathList();
                    if (presetFilePaths != null)
                    {
                        // 既定の並び順ファイルがあれば、その順序でプリセットテンプレートを並べる。
                        // 初回起動時のみ実行される。
                        string defaultFavOrderPath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}",
                            CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral), 
                            PRINT_TEMPLATE_DEFAULT_FAVORITEORDER_FILENAME);
                        // When a default order file exists in the common folder, it fixes the
                        // order. Each listed name is kept only if a preset file with that name
                        // exists, compared case-insensitively, and the preset's own spelling is
                        // stored. Without that file, all presets are taken in listing order.
                        xmlNode = CDtXmlSerializer.Open(defaultFavOrderPath, false);
                        if (xmlNode != null)
                        {
                            IList<string> defaultPath = CDtXmlSerializer.ToObject(xmlNode, "Order") as IList<string>;
                            foreach (string templateFileName in defaultPath)
                            {
                                IEnumerable<string> fullpath = presetFilePaths.Where(p => Path.GetFileName(p).Equals(templateFileName, StringComparison.OrdinalIgnoreCase));
                                if (fullpath.Count() > 0)
                                {
                                    string path = fullpath.First();
                                    // Only the file name with extension is kept, which is the form
                                    // GetItemFromFileName matches against.
                                    orderlist.Add(Path.GetFileName(path));
                                }
                            }
                        }
                        else
                        {
                            foreach (string path in presetFilePaths)
                            {
                                orderlist.Add(Path.GetFileName(path));
                            }
                        }
                        // Saving the built order means this branch runs only until the first
                        // successful save, and that save also writes a new history token. An empty
                        // order makes UpdateFavoriteListOrder throw, and the exception leaves this
                        // method. When no preset list exists at all, the empty order is returned
                        // without being saved.
                        UpdateFavoriteListOrder(orderlist);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return orderlist;
        }

        /// <summary>
        /// お気に入りテンプレート並び順情報を更新します。
        /// </summary>
        /// <param name="i_orderList">お気に入りテンプレート並び順情報(ファイル名一覧)</param>
        public static void UpdateFavoriteListOrder(IList<string> i_orderList)
        {
            try
            {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[] { i_orderList });

                #region パラメータチェック
                // Null and empty lists are both refused, so a saved order file always holds at
                // least one name.
                if (i_orderList == null)
                {
                    ArgumentNullException argNullException = new ArgumentNullException("i_orderList");
                    CDtDefines.LOGGER.LogError(argNullException.Message);
                    throw argNullException;
                }

                if (i_orderList.Count == 0)
                {
                    ArgumentOutOfRangeException argOutOfRange = new ArgumentOutOfRangeException("i_orderList");
                    CDtDefines.LOGGER.LogError(argOutOfRange.Message);
                    throw argOutOfRange;
                }
                #endregion

                // テンプレートパスの存在確認
                string printTemplatesPath = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                if (!Directory.Exists(printTemplatesPath))
                {
                    Directory.CreateDirectory(printTemplatesPath);
                }

                // 並び順を記録したファイルの新規出力
                string content = CDtXmlSerializer.ToXml("Order", i_orderList);

                // The whole list is serialized under the Order name, the same name
                // GetFavoriteListOrder reads back, and written into the user folder created above.
                string orderFilePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", printTemplatesPath, PRINT_TEMPLATE_FAVORITEORDER_FILENAME);
                CDtXmlSerializer.Save(orderFilePath, content);

                // 並び順変更に伴って、お気に入り履歴も更新する
                // 次回起動時に更新が必要かを判断するため
                writeFavoriteListHistory();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }
        }

        /// <summary>
        /// お気に入りテンプレート履歴情報を返します。
        /// </summary>
        /// <returns>お気に入り履歴情報。</returns>
        public static string GetFavoriteListHistory()
        {
            string history = String.Empty;

            try
            {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string filePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral), PRINT_TEMPLATE_FAVORITEHISTORY_FILENAME);
                // A missing history file or a null node leaves the empty string. A node whose
                // History value is not a string yields null.
                if (File.Exists(filePath))
                {
                    XmlNode xmlNode = CDtXmlSerializer.Open(filePath, false);
                    if (xmlNode != null)
                    {
                        history = CDtXmlSerializer.ToObject(xmlNode, "History") as string;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[] { history });

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return history;
        }

        /// <summary>
        /// アイコンセットフォルダのパスを取得する
        /// </summary>
        /// <returns>アイコンセットフォルダのパス</returns>
        public static string GetIconPath()
        {
            string iconPath = String.Empty;

            try {
                #region 排他開始
                try
                {
                    s_mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // ※ MSDNの情報によると、 Abandon状態を解放できるのは自スレッドだけ
                }
                #endregion

                CDtDefines.LOGGER.LogFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This lookup uses the overload without LocaleType.Neutral, unlike the other
                // PrintTemplate folder lookups here.
                iconPath = CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate");
            }
            catch (OutOfMemoryException exOutOfMemory) {
                CDtDefines.LOGGER.LogErrorException (exOutOfMemory);
                throw;
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException (ex);
                throw;
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{iconPath});

                #region 排他終了
                s_mutex.ReleaseMutex();
                #endregion
            }

            return iconPath;
        }

        /// <summary>
        /// テンプレートのImport, Export用評価
        /// バージョン、名前、印刷設定、用紙向き自動切り換えが一致するかを判定する
        /// </summary>
        /// <param name="i_sourcePrintTemplate">比較元テンプレート</param>
        /// <param name="i_destPrintTemplate">比較先テンプレート</param>
        /// <returns>判定結果</returns>
        public static bool IsEqualsPrintTemplateForImportExport( CDtPrintTemplate i_sourcePrintTemplate ,
            CDtPrintTemplate i_destPrintTemplate)
        {
            bool isEquals = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName( "IsEqualsPrintTemplateForImportExport" ) , "Argument1 = {0} : Argument2 = {1}", new Object[] {i_sourcePrintTemplate ,
            i_destPrintTemplate});

                // Two nulls are equal. A single null leaves isEquals false.
                if (i_sourcePrintTemplate == null && i_destPrintTemplate == null)
                {
                    isEquals = true;
                }

                if (i_sourcePrintTemplate != null && i_destPrintTemplate != null)
                {
                    // Checks run in order and stop at the first mismatch: version, minor version,
                    // name compared ordinally, base settings, difference settings, then the
                    // automatic orientation flag. Icons, icon set, compatible data and setting
                    // strings are not compared, and no mutex is taken.
                    isEquals = true;

                    if( isEquals )
                    {
                        isEquals = ( i_sourcePrintTemplate.Version == i_destPrintTemplate.Version );
                    }
                    if( isEquals )
                    {
                        isEquals = ( i_sourcePrintTemplate.MinorVersion == i_destPrintTemplate.MinorVersion );
                    }
                    if( isEquals)
                    {
                        isEquals = String.Equals( i_sourcePrintTemplate.Name , i_destPrintTemplate.Name , StringComparison.Ordinal );
                    }
                    // Iwordが所持しているBasePrintSettings , DifferentPrintSettingsの
                    // 値が変更されなければ正常であり、入力テンプレートとIwordのテンプレートに差異はない
                    if( isEquals )
                    {
                        isEquals = isEqualsPrintSettings( i_sourcePrintTemplate.BasePrintSettings , i_destPrintTemplate.BasePrintSettings );
                    }
                    if( isEquals )
                    {
                        isEquals = isEqualsPrintSettings( i_sourcePrintTemplate.DifferentPrintSettings , i_destPrintTemplate.DifferentPrintSettings );
                    }

                    if( isEquals )
                    {
                        isEquals = ( i_sourcePrintTemplate.IsAutoPaperOrient == i_destPrintTemplate.IsAutoPaperOrient );
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName("IsEqualsPrintTemplateForImportExport") , "Return = {0}" , new Object[] {isEquals});
            }

            return isEquals;
        }

        /// <summary>
        /// テンプレートの補完処理を行う
        /// </summary>
        /// <param name="i_printTemplate">インポートするテンプレート情報。</param>
        /// <returns>補完後のテンプレート情報</returns>
        public static CDtPrintTemplate ComplementPrintTemplate( CDtPrintTemplate i_printTemplate )
        {
            CDtPrintTemplate complementedPrintTemplate = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName( "ComplementPrintTemplate" ) , "Argument1 = {0}" , new Object[] {i_printTemplate});
                complementedPrintTemplate = i_printTemplate;
                // Complement may replace the reference, so the returned object can differ from the
                // argument. Nothing is saved and no mutex is taken.
                CDtPrintTemplateComplementer.Complement(ref complementedPrintTemplate);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName("ComplementPrintTemplate") , "Return = {0}" , new Object[] {complementedPrintTemplate});
            }

            return complementedPrintTemplate;
        }

        /// <summary>
        /// お気に入りテンプレートの並び順キャッシュファイルを目的とするプリンタ起動ごとに必ず呼ばれるterminate関数
        /// キャッシュファイルはIwordファイル , 出力先プリンタ名で生成されているが、
        /// キャッシュファイルからIwordファイルを検索することができない
        /// そのため、ディスク上のファイル名に紐づけた形でキャッシュファイルを生成し , お気に入りを走査して
        /// 存在を確認できたファイルのキャッシュファイルを存続させる仕様とする
        /// <remarks>
        /// 都度の削除が望ましいが、起動ごとの処理回数を減らすためにキャッシュの一部削除は起動ごとの削除処理にした
        /// </remarks>
        /// </summary>
        public static void Terminate()
        {
            // The name is built once and reused for both the start and end log entries.
            string javaDebugMethodName = "CDtPrintTemplateManager." + CIwLogger.GetMethodName("Terminate");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(javaDebugMethodName);

                //キャッシュファイル名の一覧を取得
                IList<string> details = CDtPrinterCacheFileManager.GetPrintTemplateCacheFileNameList();

                // Cache entries are named by template file name without extension, so they can be
                // compared directly with the favorite names built below.
                if( details != null )
                {
                    // Favorites are loaded in Normal mode, which re-enters the mutex inside
                    // GetFavoriteList. A favorite whose file no longer loads is absent from this
                    // list, so its cache entry is removed below.
                    IList<CDtPrintTemplate> favorites = GetFavoriteList(DtGetTemplateItemMode.Normal);
                    List<string> favoriteFileNameList = new List<string>();
                    foreach (CDtPrintTemplate template in favorites)
                    {
                        // テンプレートのファイルパスからテンプレート名を取得
                        string fileName = Path.GetFileNameWithoutExtension(template.FilePath);

                        // 取得できなかった場合は追加しない
                        if(!String.IsNullOrEmpty(fileName)){
                            favoriteFileNameList.Add(fileName);
                        }                        
                    }

                    // Each cache name not among the favorites is deleted, matched by
                    // case-sensitive equality. An error stops the loop and is only logged.
                    foreach (string one in details)
                    {
                        if( favoriteFileNameList.Contains(one))
                        {
                            continue;
                        }

                        //テンプレートファイルが削除されていたらキャッシュファイルを削除する
                        CDtPrinterCacheFileManager.DeleteTemplateConflictResult(one);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(javaDebugMethodName);
            }
        }
        #endregion

        #region private メソッド
        /// <summary>
        /// プリセットテンプレートのパスリストを返す。
        /// </summary>
        /// <returns>パスリスト。</returns>
        private static IList<string> getPresetFilePathList()
        {
            IList<string> presetFileList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                string pattern = "*." + PRINT_TEMPLATE_EXTENSION;

                // Top-level preset files come first, then files from each subfolder named in the
                // option's PresetSearchFolders, in that order.
                string presetDir = CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral);
                if (Directory.Exists(presetDir))
                {
                	// プリセットテンプレートファイルを取得
                    string[] presetFiles = Directory.GetFiles(presetDir, pattern);
                    
                    // グループでフォルダ分けされているプリセットテンプレートが存在するかチェック
                    if (s_userOption == null)
                    {
                        // The option is opened once and kept in the static field. If Open returns
                        // null, it is retried on the next call and subfolders are skipped
                        // meanwhile.
                        s_userOption = CDtPrintTemplateOption.Open();
                    }
                    
                    if (s_userOption != null)
                    {
                    	// プリセットテンプレートファイルが存在するフォルダをループ
                    	string[] presetGroupFiles = { };
                        foreach (string folderName in s_userOption.PresetSearchFolders)
                        {
                            // Each folder name is joined to the preset folder with a backslash, so
                            // the names are treated as relative subfolders. Missing subfolders are
                            // ignored.
                            string filepath = presetDir + "\\" + folderName;
                            // プリセットテンプレートファイルが存在するフォルダなら
                            // その配下のファイルを取得
                            if (Directory.Exists(filepath))
                            {
                                string[] getfiles = Directory.GetFiles(filepath, pattern);
                                if (getfiles.Length > 0)
                                {
                                    presetGroupFiles = presetGroupFiles.Concat(getfiles).ToArray();
                                }
                            }
                        }
                        // フォルダ分けされているプリセットテンプレートの
                        // ファイル一覧を一時記憶テーブルに保存
                        if (presetGroupFiles.Length > 0)
                        {
                        	presetFiles = presetFiles.Concat(presetGroupFiles).ToArray();
                        }
                    }
                // A missing preset folder returns null rather than an empty list. Any error also
                // returns null after logging, and callers treat null as no presets.
                presetFileList = new List<string>(presetFiles);
                }

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                presetFileList = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[] { presetFileList });
            }

            return presetFileList;
        }

        /// <summary>
        /// プリセットテンプレート情報のコレクションを返す。
        /// </summary>
        /// <param name="i_getMode">取得する情報量。</param>
        /// <returns>プリセットテンプレート情報リスト。</returns>
        private static IList<CDtPrintTemplate> getPresetList(DtGetTemplateItemMode i_getMode)
        {
            IList<CDtPrintTemplate> presetList = null;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_getMode});

                presetList = new List<CDtPrintTemplate>();

                // プリセットテンプレートファイルを走査
                IList<string> presetFilePathList = getPresetFilePathList();
                if( presetFilePathList != null )
                {
                    foreach(string presetFilePath in presetFilePathList)
                    {
                        CDtPrintTemplate printTemplate = null;
                        try
                        {
                            // Each preset is parsed on its own; a file that fails is logged and
                            // left out. The path from the listing then overwrites FilePath.
                            printTemplate = GetItemFromPath(presetFilePath, i_getMode);
                            printTemplate.FilePath = presetFilePath;

                            // テンプレートリストに追加
                            presetList.Add(printTemplate);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                    }
                }                               
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{presetList});
            }

            return presetList;
        }

        /// <summary>
        /// ユーザ登録テンプレート情報のコレクションを返す。
        /// </summary>
        /// <param name="i_getMode">取得する情報量。</param>
        /// <returns>ユーザ登録テンプレート情報リスト。</returns>
        private static IList<CDtPrintTemplate> getCustomList(DtGetTemplateItemMode i_getMode)
        {
            IList<CDtPrintTemplate> templateList = null;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[]{i_getMode});

                // お気に入りでリストを絞る場合もあるので、直アクセスはしない。
                string pattern = "*." + PRINT_TEMPLATE_EXTENSION;
                string[] files = new string[]{};
                try
                {
                    string dir = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                    if (Directory.Exists(dir)) {
                        // Only the top level of the user folder is searched, unlike presets, and
                        // listing errors leave the array empty.
                        files = Directory.GetFiles(dir, pattern);
                    }
                }
                catch (UnauthorizedAccessException exAccess)
                {
                    // アクセス権のない状態でディレクトリを操作した場合。
                    //この場合は、もともとファイルを全く操作できない状態であると判断して、
                    //何もしない。あるいは、そもそもガイドで操作できないように制度化している。
                    CDtDefines.LOGGER.LogErrorException(exAccess);
                }
                catch (Exception ex) {
                    CDtDefines.LOGGER.LogErrorException (ex);
                }

                List<CDtPrintTemplate> customTemplates = new List<CDtPrintTemplate>();
                
                foreach (string one in files) {
                    CDtPrintTemplate printTemplate = null;
                    try {
                        printTemplate = GetItemFromPath(one, i_getMode);
                        printTemplate.FilePath =  one;
                        customTemplates.Add(printTemplate);
                    } catch (Exception ex) {
                        CDtDefines.LOGGER.LogErrorException (ex);
                    }
                }

                // Loaded templates are sorted by Name with the default string comparer before
                // being returned.
                templateList = new List<CDtPrintTemplate>(from n in customTemplates orderby n.Name select n);

            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[]{templateList});
            }

            return templateList;
        }

        /// <summary>
        /// アイコンセット情報をxmlファイルから読み込む。
        /// </summary>
        private static void readUserIconSets() 
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Return variable initialize.
                s_userIconSets = new List<CDtPrintTemplateIconSet>();

                // Directory of iconset.
                string iconDir = String.Format(CultureInfo.InvariantCulture, "{0}\\", CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral));

                // The folder path ends with a backslash, so relative icon file names from the XML
                // can be appended directly.
                XmlDocument xmlDoc = new XmlDocument();
                // Load throws when PrintTemplateIconSets.xml is missing or malformed. There is no
                // catch, so the exception reaches UserIconSets after s_userIconSets has already
                // been set to the empty list.
                xmlDoc.Load(iconDir + PRINT_TEMPLATE_USERICONSETS_FILENAME);
                if (xmlDoc != null)
                {
                    XmlNode xmlIconSets = xmlDoc.SelectSingleNode(@"IconSets");
                    if (xmlIconSets != null)
                    {
                        // A child of IconSets becomes an icon set only if it has ID, Icon96,
                        // Icon54, Icon32 and Icon24 children and all four icon files exist. Other
                        // children are skipped without an error.
                        foreach (XmlNode xmlIconSet in xmlIconSets.ChildNodes)
                        {
                            // Takes the file name.
                            XmlNode xmlId = xmlIconSet.SelectSingleNode(@"ID");
                            XmlNode xmlIcon96 = xmlIconSet.SelectSingleNode(@"Icon96");
                            XmlNode xmlIcon54 = xmlIconSet.SelectSingleNode(@"Icon54");
                            XmlNode xmlIcon32 = xmlIconSet.SelectSingleNode(@"Icon32");
                            XmlNode xmlIcon24 = xmlIconSet.SelectSingleNode(@"Icon24");

                            if ((xmlId != null && xmlIcon96 != null && xmlIcon54 != null && xmlIcon32 != null) && (xmlIcon24 != null)) {
                                // File existense check.
                                // note that a custom icon file existence can not be checked here.
                                // because it is written as absolute path in the iwbt in general.
                                if (!File.Exists(iconDir + xmlIcon96.InnerText)) continue;      // Skip to next XmlNode in XmlList if icon1 file doesn't exist.
                                if (!File.Exists(iconDir + xmlIcon54.InnerText)) continue;      // Skip to next XmlNode in XmlList if icon2 file doesn't exist.
                                if (!File.Exists(iconDir + xmlIcon32.InnerText)) continue;      // Skip to next XmlNode in XmlList if icon3 file doesn't exist.
                                if (!File.Exists(iconDir + xmlIcon24.InnerText)) continue;      // Skip to next XmlNode in XmlList if icon4 file doesn't exist.
                                
                                // Make single icon set.
                                CDtPrintTemplateIconSet oneIconSet = new CDtPrintTemplateIconSet();
                                // Icons are created from the relative file names as written in the
                                // XML, not from the joined full paths used for the existence
                                // checks.
                                oneIconSet.ID     = xmlId.InnerText;
                                oneIconSet.Icon96 = new CDtPrintTemplateIcon( xmlIcon96.InnerText );
                                oneIconSet.Icon54 = new CDtPrintTemplateIcon( xmlIcon54.InnerText );
                                oneIconSet.Icon32 = new CDtPrintTemplateIcon( xmlIcon32.InnerText );
                                oneIconSet.Icon24 = new CDtPrintTemplateIcon( xmlIcon24.InnerText );
                                
                                // Add to return variable
                                s_userIconSets.Add( oneIconSet );
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>お気に入りテンプレート履歴情報を更新する。</summary>
        /// <remarks>
        /// お気に入りテンプレート履歴情報は以下の出力契機で出力される。
        /// ・ユーザテンプレートの改名
        /// ・テンプレート並び順が更新された場合
        /// </remarks>
        private static void writeFavoriteListHistory()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string printTemplatesPath = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral);
                if (!Directory.Exists(printTemplatesPath))
                {
                    Directory.CreateDirectory(printTemplatesPath);
                }

                // 履歴を記録したファイルの新規出力
                string history = CDtXmlSerializer.ToXml("History", Guid.NewGuid().ToString());

                // Each call stores a new GUID, so every order update or favorite rename yields a
                // token different from all earlier ones. A caller holding an older token can then
                // tell that something changed.
                string favoriteHistoryFileName = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", printTemplatesPath, PRINT_TEMPLATE_FAVORITEHISTORY_FILENAME);
                CDtXmlSerializer.Save(favoriteHistoryFileName, history);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// お気に入りテンプレートの情報を返します。
        /// </summary>
        /// <param name="i_maxItem">最大取得数。</param>
        /// <param name="i_getItemMode">取得する情報量。</param>
        /// <param name="o_history">お気に入りの更新履歴。</param>
        /// <returns>お気に入りテンプレート情報リスト。</returns>
        private static List<CDtPrintTemplate> getFavoriteList(int i_maxItem, DtGetTemplateItemMode i_getItemMode, out string o_history)
        {
            List<CDtPrintTemplate> favoriteList = new List<CDtPrintTemplate>();
            o_history = String.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[] { i_maxItem, i_getItemMode });

                #region パラメータチェック
                // A maximum below 1 is refused before the order is read.
                if (i_maxItem < 1)
                {
                    ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("i_maxItem");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }
                #endregion

                // GetFavoriteListOrder re-enters the mutex, and on first use it may build and save
                // a default order.
                IList<string> orderlist = GetFavoriteListOrder();

                // Only the first max names are tried. With five names and a maximum of three,
                // names four and five are never looked up even if one of the first three is
                // missing, so the result can hold fewer than three templates.
                int max = Math.Min(orderlist.Count, i_maxItem);
                for (int i = 0; i < max; i++)
                {
                    CDtPrintTemplate template = null;

                    try
                    {
                        // A name with no matching file makes GetItemFromFileName return null, and
                        // a load failure throws. Both cases are skipped; only OutOfMemoryException
                        // stops the loop.
                        template = GetItemFromFileName(orderlist[i], i_getItemMode);
                    }
                    catch (OutOfMemoryException exOutOfMemory)
                    {
                        CDtDefines.LOGGER.LogErrorException(exOutOfMemory);
                        throw;
                    }
                    catch (Exception)
                    {
                        // 並び順リスト内のテンプレートファイル名が実体に存在しない。
                        // とくに対応しない
                    }

                    if (template != null)
                    {
                        favoriteList.Add(template);
                    }
                }

                // The history token is read last and handed back through the out parameter
                // together with the list.
                o_history = GetFavoriteListHistory();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", new Object[] { favoriteList, o_history });
            }

            return favoriteList;
        }

        /// <summary>
        /// 印刷設定の情報を比較する。
        /// </summary>
        /// <param name="i_sourcePrintSettings">比較元</param>
        /// <param name="i_destPrintSettings">比較先</param>
        /// <returns>判定結果</returns>
        private static bool isEqualsPrintSettings( SortedList<int , object> i_sourcePrintSettings , SortedList<int , object> i_destPrintSettings )
        {
            bool isEquals = false;

            // Two null lists are equal. A single null leaves isEquals false.
            if( i_sourcePrintSettings == null
                && i_destPrintSettings == null )
           {
                isEquals = true;
           }

            if( i_sourcePrintSettings != null
                && i_destPrintSettings != null )
            {
                // Lists of different sizes are unequal without any entry being inspected.
                if( i_sourcePrintSettings.Count == i_destPrintSettings.Count )
                {
                    isEquals = true;
                }

                if( isEquals )
                {
                    // SortedList enumerates by ascending key, so walking both lists side by side
                    // pairs entries of equal rank. {1:a, 2:b} against {1:a, 3:b} fails at the
                    // second pair because the keys differ. Two empty lists stay equal.
                    IEnumerator<KeyValuePair<int,object>> sourceEnum = i_sourcePrintSettings.GetEnumerator();
                    IEnumerator<KeyValuePair<int,object>> destEnum = i_destPrintSettings.GetEnumerator();
                    while ( sourceEnum.MoveNext() && destEnum.MoveNext() && isEquals )
                    {
                        KeyValuePair<int,object> sourceKeyValuePair = sourceEnum.Current;
                        KeyValuePair<int,object> destKeyValuePair = destEnum.Current;

                        if( isEquals )
                        {
                            isEquals = (sourceKeyValuePair.Key == destKeyValuePair.Key);
                        }
                        if (isEquals)
                        {
                        	// 改行コードに差異があるためCDtPrintSettingsUtility.AttributeValueEqualsで検証
                            isEquals = CDtPrintSettingsUtility.AttributeValueEquals(sourceKeyValuePair.Value, destKeyValuePair.Value);
                        }
                    }
                }
            }
            return isEquals;
        }
        #endregion
    }
}
