/*
 * Reads and writes the Document Monitor settings as a dictionary keyed by DtDocMonSettingsKind.
 * GetAllSettings and SetSettings each create a fresh settings-data object, work against
 * DocMonitorSetting.xml through its Read, SetNode and Write calls, and dispose it in a finally
 * block, so exceptions still propagate after cleanup. Private helpers parse the values read and
 * substitute defaults: true for flags and 10 for the interval, while string values are returned as
 * read. The static s_appSettingList is filled once and then shared by later calls, either from the
 * settings data during GetAllSettings or with fallback values by GetAppSetting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.TaskTray.DocumentMonitor;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document monitor のシステム設定の管理クラスです。
    /// Set/Get独自設定は非対応。
    /// </summary>
    public static class CDtDocumentMonitorSystemSettingsManager
    {
        #region プロパティ

        /// <summary>
        /// 全設定取得処理でキャンセルされたかどうかを保持するプロパティです。
        /// </summary>
        public static bool IsGetAllSettingsByCancel
        {
            // A plain accessor over s_isGetAllSettingsByCancel; within this class, only this
            // property reads or writes that field.
            get
            {
                return s_isGetAllSettingsByCancel;
            }

            set
            {
                s_isGetAllSettingsByCancel = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 全設定を取得します。
        /// 読み取りに失敗した場合は、内部データ等のデフォルト値を返却します。
        /// </summary>
        /// <returns>全設定情報</returns>
        public static IDictionary<DtDocMonSettingsKind, object> GetAllSettings()
        {
            // settingsData is declared outside the try so it can be returned after finally. If any
            // step throws, the exception propagates and nothing is returned.
            Dictionary<DtDocMonSettingsKind, object> settingsData = null;
            IDtDocumentMonitorSystemSettingData documentMonitorSystemSettingData = null;

            try
            {
                settingsData = new Dictionary<DtDocMonSettingsKind, object>();
                // The settings-data object is owned here and disposed in finally. The application
                // setting list is cached from it first, before any setting value is read.
                documentMonitorSystemSettingData = CDtDocumentMonitorSystemSettingsManager.getDocumentMonitorSystemSettingData();

                //アプリケーションの設定取得(※システム設定以外なので最初に取得しておく)
                CDtDocumentMonitorSystemSettingsManager.setAppSetting(documentMonitorSystemSettingData);

                //「ポップアップ通知」設定取得
                bool isDisplayNewArrivalIcon;
                // Each flag goes through getSettingData, which yields true when the stored text is
                // empty or is not a valid bool.
                isDisplayNewArrivalIcon = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                                    DocumentMonitorSettingData.IsDisplayNewArrivalIcon);
                // Dictionary.Add throws on a repeated key, so each kind is added exactly once. The
                // result holds one entry for each of the twenty kinds mapped in
                // s_docMonSettingsKind.
                settingsData.Add(DtDocMonSettingsKind.IsDisplayNewArrivalIcon, isDisplayNewArrivalIcon);

                //「サムネイル表示」設定取得
                bool isDisplayThumbnail;
                isDisplayThumbnail = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                                     DocumentMonitorSettingData.IsDisplayThumbnail);
                settingsData.Add(DtDocMonSettingsKind.IsDisplayThumbnail, isDisplayThumbnail);

                //「Document Monitorのフォルダを常に表示する」設定取得
                bool isFolderAlwaysDisplayed;
                isFolderAlwaysDisplayed = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                                 DocumentMonitorSettingData.IsFolderAlwaysDisplayed);
                settingsData.Add(DtDocMonSettingsKind.IsFolderAlwaysDisplayed, isFolderAlwaysDisplayed);

                //「常に手前に表示する」設定取得
                bool isWindowAlwaysTopmost;
                isWindowAlwaysTopmost = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                               DocumentMonitorSettingData.IsWindowAlwaysTopmost);
                settingsData.Add(DtDocMonSettingsKind.IsWindowAlwaysTopmost, isWindowAlwaysTopmost);

                //「ドキュメントの取り込み対象とする」設定取得
                bool isMonitorNewArrival;
                isMonitorNewArrival = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                              DocumentMonitorSettingData.IsMonitorNewArrival);
                settingsData.Add(DtDocMonSettingsKind.IsMonitorNewArrival, isMonitorNewArrival);

                //取り込み間隔
                int monitorIntaval;
                // The interval is the only integer entry, and it defaults to 10 when missing or
                // unparsable.
                monitorIntaval = CDtDocumentMonitorSystemSettingsManager.getMonitorIntaval(documentMonitorSystemSettingData);
                settingsData.Add(DtDocMonSettingsKind.MonitorIntaval, monitorIntaval);

                //「新着メッセージを表示する」設定取得
                bool isNotifyNewArrival;
                isNotifyNewArrival = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                            DocumentMonitorSettingData.IsNotifyNewArrival);
                settingsData.Add(DtDocMonSettingsKind.IsNotifyNewArrival, isNotifyNewArrival);

                //「ドキュメントの通知履歴を保存する」設定取得
                bool isSaveHistoryNewArrivalDocument;
                isSaveHistoryNewArrivalDocument = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                            DocumentMonitorSettingData.IsSaveHistoryNewArrivalDocument);
                settingsData.Add(DtDocMonSettingsKind.IsSaveHistoryNewArrivalDocument, isSaveHistoryNewArrivalDocument);

                //「新着ドキュメントに関するメッセージを表示する」設定取得
                bool isNotifyNewArrivalDocuments;
                isNotifyNewArrivalDocuments = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                            DocumentMonitorSettingData.IsNotifyNewArrivalDocuments);
                settingsData.Add(DtDocMonSettingsKind.IsNotifyNewArrivalDocuments, isNotifyNewArrivalDocuments);

                //「取り込みドキュメントに関するメッセージを表示する」設定取得
                bool isNotifyImport;
                isNotifyImport = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                            DocumentMonitorSettingData.IsNotifyImport);
                settingsData.Add(DtDocMonSettingsKind.IsNotifyImport, isNotifyImport);

                //「ドキュメントの取り込み履歴を保存する」設定取得
                bool isSaveHistoryImportDocument;
                isSaveHistoryImportDocument = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                            DocumentMonitorSettingData.IsSaveHistoryImportDocument);
                settingsData.Add(DtDocMonSettingsKind.IsSaveHistoryImportDocument, isSaveHistoryImportDocument);

                //「サウンド再生」設定取得
                bool isNotifyNewArrivalWithSound;
                isNotifyNewArrivalWithSound = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                           DocumentMonitorSettingData.IsNotifyNewArrivalWithSound);
                settingsData.Add(DtDocMonSettingsKind.IsNotifyNewArrivalWithSound, isNotifyNewArrivalWithSound);

                //「標準」サウンド再生
                bool isUseDefaultSoundNewArrival;
                isUseDefaultSoundNewArrival = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                              DocumentMonitorSettingData.IsUseDefaultSoundNewArrival);
                settingsData.Add(DtDocMonSettingsKind.IsUseDefaultSoundNewArrival, isUseDefaultSoundNewArrival);

                //「指定したファイルを再生」ファイルパス
                string newArrivalSoundFilePath;
                // Sound file paths are stored as the raw string returned by Read, with no default
                // substituted.
                newArrivalSoundFilePath = CDtDocumentMonitorSystemSettingsManager.getNewArrivalSoundFilePath(documentMonitorSystemSettingData);
                settingsData.Add(DtDocMonSettingsKind.NewArrivalSoundFilePath, newArrivalSoundFilePath);

                //取り込み時：「サウンド再生」設定取得
                bool isNotifyImportWithSound;
                isNotifyImportWithSound = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                           DocumentMonitorSettingData.IsNotifyImportWithSound);
                settingsData.Add(DtDocMonSettingsKind.IsNotifyImportWithSound, isNotifyImportWithSound);

                //取り込み時：「標準」サウンド再生
                bool isUseDefaultSoundImport;
                isUseDefaultSoundImport = CDtDocumentMonitorSystemSettingsManager.getSettingData(documentMonitorSystemSettingData,
                                                                                              DocumentMonitorSettingData.IsUseDefaultSoundImport);
                settingsData.Add(DtDocMonSettingsKind.IsUseDefaultSoundImport, isUseDefaultSoundImport);

                //取り込み時：「指定したファイルを再生」ファイルパス
                string importSoundFilePath;
                importSoundFilePath = CDtDocumentMonitorSystemSettingsManager.getImportSoundFilePath(documentMonitorSystemSettingData);
                settingsData.Add(DtDocMonSettingsKind.ImportSoundFilePath, importSoundFilePath);

                //「選択されたフォルダに、既に存在しているドキュメントを確認しない」設定取得
                bool isAutoExecutionStartConfirmationOfExistingFiles;
                isAutoExecutionStartConfirmationOfExistingFiles = CDtDocumentMonitorSystemSettingsManager.getSettingData(
                    documentMonitorSystemSettingData, DocumentMonitorSettingData.IsAutoExecutionStartConfirmationOfExistingFiles);
                settingsData.Add(DtDocMonSettingsKind.IsAutoExecutionStartConfirmationOfExistingFiles, isAutoExecutionStartConfirmationOfExistingFiles);

                //「ジョブの実行を行わない拡張子を指定する」設定取得
                bool isUseNonAutoExecutionExtensions;
                isUseNonAutoExecutionExtensions = CDtDocumentMonitorSystemSettingsManager.getSettingData(
                    documentMonitorSystemSettingData, DocumentMonitorSettingData.IsUseNonAutoExecutionExtensions);
                settingsData.Add(DtDocMonSettingsKind.IsUseNonAutoExecutionExtensions, isUseNonAutoExecutionExtensions);

                //「ジョブの実行を行わない拡張子を指定する：(拡張子) を指定する」
                string nonAutoExecutionExtensions;
                // The extension list is likewise stored exactly as read.
                nonAutoExecutionExtensions = CDtDocumentMonitorSystemSettingsManager.getNonAutoExecutionExtensions(documentMonitorSystemSettingData);
                settingsData.Add(DtDocMonSettingsKind.NonAutoExecutionExtensions, nonAutoExecutionExtensions);
            }
            finally
            {
                // Disposal runs whether reading succeeded or threw. The null check covers a
                // failure before the object was created.
                if (documentMonitorSystemSettingData != null)
                {
                    documentMonitorSystemSettingData.Dispose();
                    documentMonitorSystemSettingData = null;
                }
            }
            
            return settingsData;
        }

        /// <summary>
        /// 全設定を設定します。
        /// 設定に失敗した場合はfalseを返却します。
        /// </summary>
        /// <param name="i_settingsData">設定情報</param>
        /// <returns>true:成功/false:失敗</returns>
        public static bool SetSettings(IDictionary<DtDocMonSettingsKind, object> i_settingsData)
        {
            // isSuccess stays false unless Write is reached and returns true.
            bool isSuccess = false;
            IDtDocumentMonitorSystemSettingData documentMonitorSystemSettingData = null;

            try
            {
                // A null dictionary is logged and thrown. The finally block still runs, but it has
                // nothing to dispose.
                if (i_settingsData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsData");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                documentMonitorSystemSettingData = CDtDocumentMonitorSystemSettingsManager.getDocumentMonitorSystemSettingData();

                // Entries are applied in dictionary order, and keys missing from
                // s_docMonSettingsKind are skipped without notice. An empty or unmapped dictionary
                // therefore still leads to a Write.
                foreach (KeyValuePair<DtDocMonSettingsKind, object> pair in i_settingsData)
                {
                    // The initial value is only a placeholder, because TryGetValue overwrites it
                    // whether or not the key is found.
                    DocumentMonitorSettingData docMonSettingsKind = DocumentMonitorSettingData.IsDisplayNewArrivalIcon;
                    if (CDtDocumentMonitorSystemSettingsManager.s_docMonSettingsKind.TryGetValue(pair.Key, out docMonSettingsKind))
                    {
                        // A null value is passed through as null instead of being converted to
                        // text.
                        if (pair.Value == null)
                        {
                            documentMonitorSystemSettingData.SetNode(docMonSettingsKind, null, "DocMonitorSetting.xml");
                        }
                        else
                        {
                            // Values are stored as their ToString text, which bool.TryParse and
                            // int.TryParse in the getters read back. For example, true becomes
                            // "True" and 10 becomes "10".
                            documentMonitorSystemSettingData.SetNode(docMonSettingsKind, pair.Value.ToString(), "DocMonitorSetting.xml");
                        }
                    }
                }

                // Write is called once, after every SetNode call, and its return value becomes the
                // method's result.
                isSuccess = documentMonitorSystemSettingData.Write("DocMonitorSetting.xml");
            }
            finally
            {
                // Disposal runs even when the null check above or a SetNode call throws.
                if (documentMonitorSystemSettingData != null)
                {
                    documentMonitorSystemSettingData.Dispose();
                    documentMonitorSystemSettingData = null;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// ｱﾌﾟﾘｹｰｼｮﾝ設定値の取得を行います。
        /// </summary>
        /// <returns>ｱﾌﾟﾘ設定値</returns>
        public static Collection<int> GetAppSetting()
        {
            // Lazy initialization: if setAppSetting has already filled the list during
            // GetAllSettings, that list is returned instead of these fallback values.
            if (CDtDocumentMonitorSystemSettingsManager.s_appSettingList == null)
            {
                CDtDocumentMonitorSystemSettingsManager.s_appSettingList = new Collection<int>();

                // These are the same two fallback values that setAppSetting uses.
                CDtDocumentMonitorSystemSettingsManager.s_appSettingList.Add(9);
                CDtDocumentMonitorSystemSettingsManager.s_appSettingList.Add(10);
            }

            // The shared Collection itself is returned, so a caller that modifies it changes what
            // later calls see.
            return CDtDocumentMonitorSystemSettingsManager.s_appSettingList;
        }

        #endregion

        #region 内部関数

        /// <summary>
        /// 既存の設定値を取得します。
        /// </summary>
        /// <param name="i_settingData">取得対象</param>
        /// <param name="i_saveDataTag">保存データのタグ</param>
        /// <returns>既存の設定値</returns>
        /// <remarks>既存値の取出しに失敗した場合、デフォルト値を返却します。</remarks>
        private static bool getSettingData(
                                            IDtDocumentMonitorSystemSettingData i_settingData, 
                                            DocumentMonitorSettingData i_saveDataTag)
        {
            bool settingData = true;

            // Logs and throws when no settings-data object is given. Every private getter in this
            // class has the same guard.
            if (i_settingData == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", exception.Message);
                throw exception;
            }

            // Read receives the tag together with the file name DocMonitorSetting.xml, which every
            // read and write in this class uses.
            string readData = i_settingData.Read(
                        i_saveDataTag,
                        "DocMonitorSetting.xml");

            //読み込み失敗時はデフォルト値とする
            bool isParseSuccessful = false;
            // Null or empty text skips parsing and falls through to the default below.
            if (!String.IsNullOrEmpty(readData))
            {
                // bool.TryParse accepts "True" or "false" in any letter case, while text such as
                // "1" or "yes" fails.
                isParseSuccessful = bool.TryParse(readData, out settingData);
            }

            // TryParse sets the out value to false when it fails, so the default true must be
            // restored here. Without this step, unparsable text would read as false.
            if (!isParseSuccessful)
            {
                settingData = true;
            }

            return settingData;
        }

        /// <summary>
        /// 取り込み間隔を取得します。
        /// </summary>
        /// <param name="i_settingData">取得対象</param>
        /// <returns>取り込み間隔</returns>
        /// <remarks>取り込み間隔の取出しに失敗した場合、デフォルト値を返却します。</remarks>
        private static int getMonitorIntaval(IDtDocumentMonitorSystemSettingData i_settingData)
        {
            // Starts at the default of 10, but TryParse below can overwrite it.
            int monitorIntaval = 10;

            if (i_settingData == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", exception.Message);
                throw exception;
            }

            string readData = i_settingData.Read(
                                                DocumentMonitorSettingData.MonitorIntaval,
                                                "DocMonitorSetting.xml");

            //読み込み失敗時はデフォルト値とする
            bool isParseSuccessful = false;
            if (!String.IsNullOrEmpty(readData))
            {
                // int.TryParse turns "30" into 30, and any value it accepts is returned unchanged.
                // Text such as "abc" fails and leaves 0 in the variable.
                isParseSuccessful = int.TryParse(readData, out monitorIntaval);
            }

            // The default of 10 is put back after a failed parse, because TryParse wrote 0.
            if (!isParseSuccessful)
            {
                monitorIntaval = 10;
            }

            return monitorIntaval;
        }

        /// <summary>
        /// 新着ドキュメントに関係するサウンド再生で使用するファイルパスを取得します。
        /// </summary>
        /// <param name="i_settingData">取得対象</param>
        /// <returns>新着ドキュメントに関係するサウンド再生で使用するファイルパス</returns>
        /// <remarks>新着ドキュメントに関係するサウンド再生で使用するファイルパスの取出しに失敗した場合、デフォルト値を返却します。</remarks>
        private static string getNewArrivalSoundFilePath(IDtDocumentMonitorSystemSettingData i_settingData)
        {
            if (i_settingData == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", exception.Message);
                throw exception;
            }

            // Read's result is returned directly, without any fallback value.
            return i_settingData.Read(
                                        DocumentMonitorSettingData.NewArrivalSoundFilePath,
                                        "DocMonitorSetting.xml");
        }

        /// <summary>
        /// 取り込みドキュメントに関係するサウンド再生で使用するファイルパスを取得します。
        /// </summary>
        /// <param name="i_settingData">取得対象</param>
        /// <returns>取り込みドキュメントに関係するサウンド再生で使用するファイルパス</returns>
        /// <remarks>取り込みドキュメントに関係するサウンド再生で使用するファイルパスの取出しに失敗した場合、デフォルト値を返却します。</remarks>
        private static string getImportSoundFilePath(IDtDocumentMonitorSystemSettingData i_settingData)
        {
            if (i_settingData == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", exception.Message);
                throw exception;
            }

            // As with the new-arrival path, the stored text is returned as read.
            return i_settingData.Read(
                                        DocumentMonitorSettingData.ImportSoundFilePath,
                                        "DocMonitorSetting.xml");
        }

        /// <summary>
        /// ジョブの実行を行わない拡張子を取得します。
        /// </summary>
        /// <param name="i_settingData">取得対象</param>
        /// <returns>ジョブの実行を行わない拡張子</returns>
        /// <remarks>ジョブの実行を行わない拡張子の取出しに失敗した場合、デフォルト値を返却します。</remarks>
        private static string getNonAutoExecutionExtensions(IDtDocumentMonitorSystemSettingData i_settingData)
        {
            if (i_settingData == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", exception.Message);
                throw exception;
            }

            // The stored extension text is returned as read, without parsing or a default.
            return i_settingData.Read(
                                        DocumentMonitorSettingData.NonAutoExecutionExtensions,
                                        "DocMonitorSetting.xml");
        }

        /// <summary>
        /// アプリケーション設定情報を取得します。
        /// 1回以上呼出しておく必要があります。
        /// </summary>
        /// <param name="i_settingData">Document Monitor システム設定情報</param>
        private static void setAppSetting(IDtDocumentMonitorSystemSettingData i_settingData)
        {
            // Runs only while the cache is empty, so only the first GetAllSettings call consults
            // the settings data. If GetAppSetting ran first, its fallback list is already cached
            // and the settings data is never read.
            if (CDtDocumentMonitorSystemSettingsManager.s_appSettingList == null)
            {
                CDtDocumentMonitorSystemSettingsManager.s_appSettingList = i_settingData.GetAppSetting();

                // The list that was read is kept only when it is non-null and has exactly two
                // items. For example, a list of three items is replaced with the same two values
                // that GetAppSetting uses.
                if (CDtDocumentMonitorSystemSettingsManager.s_appSettingList == null ||
                    CDtDocumentMonitorSystemSettingsManager.s_appSettingList.Count != 2)
                {
                    CDtDocumentMonitorSystemSettingsManager.s_appSettingList = new Collection<int>();
                    CDtDocumentMonitorSystemSettingsManager.s_appSettingList.Add(9);
                    CDtDocumentMonitorSystemSettingsManager.s_appSettingList.Add(10);
                }
            }
        }

        /// <summary>
        /// Document Monitor システム設定情報クラスのインスタンスを取得します。
        /// </summary>
        /// <returns>Document Monitor システム設定情報</returns>
        /// <remarks>呼出し元に返却される場合、処理内で後から毎回初期化することはありませんので、
        /// インスタンスの初期化位置は呼出し元で適宜状況を加味した上で決定してください。</remarks>
        private static CDtDocumentMonitorSystemSettingData getDocumentMonitorSystemSettingData()
        {
            // Each call creates a new instance, which the calling method in this class owns and
            // disposes in its finally block.
            return new CDtDocumentMonitorSystemSettingData();
        }

        #endregion

        #region 内部変数
                /// <summary>
        /// 保存データのタグの設定情報の初期化子
        /// </summary>
        private static IDictionary<DtDocMonSettingsKind, DocumentMonitorSettingData> s_docMonSettingsKind = new Dictionary<DtDocMonSettingsKind, DocumentMonitorSettingData>(){
            { DtDocMonSettingsKind.IsDisplayNewArrivalIcon,                     DocumentMonitorSettingData.IsDisplayNewArrivalIcon},
            { DtDocMonSettingsKind.IsDisplayThumbnail,                          DocumentMonitorSettingData.IsDisplayThumbnail},
            { DtDocMonSettingsKind.IsFolderAlwaysDisplayed,                     DocumentMonitorSettingData.IsFolderAlwaysDisplayed },
            { DtDocMonSettingsKind.IsWindowAlwaysTopmost,                       DocumentMonitorSettingData.IsWindowAlwaysTopmost },
            { DtDocMonSettingsKind.IsMonitorNewArrival,                         DocumentMonitorSettingData.IsMonitorNewArrival },
            { DtDocMonSettingsKind.MonitorIntaval,                              DocumentMonitorSettingData.MonitorIntaval },
            { DtDocMonSettingsKind.IsNotifyNewArrival,                          DocumentMonitorSettingData.IsNotifyNewArrival },
            { DtDocMonSettingsKind.IsSaveHistoryNewArrivalDocument,             DocumentMonitorSettingData.IsSaveHistoryNewArrivalDocument },
            { DtDocMonSettingsKind.IsNotifyNewArrivalDocuments,                 DocumentMonitorSettingData.IsNotifyNewArrivalDocuments },
            { DtDocMonSettingsKind.IsNotifyImport,                              DocumentMonitorSettingData.IsNotifyImport },
            { DtDocMonSettingsKind.IsSaveHistoryImportDocument,                 DocumentMonitorSettingData.IsSaveHistoryImportDocument },
            { DtDocMonSettingsKind.IsNotifyNewArrivalWithSound,                 DocumentMonitorSettingData.IsNotifyNewArrivalWithSound},
            { DtDocMonSettingsKind.IsUseDefaultSoundNewArrival,                 DocumentMonitorSettingData.IsUseDefaultSoundNewArrival},
            { DtDocMonSettingsKind.NewArrivalSoundFilePath,                     DocumentMonitorSettingData.NewArrivalSoundFilePath},
            { DtDocMonSettingsKind.IsNotifyImportWithSound,                     DocumentMonitorSettingData.IsNotifyImportWithSound},
            { DtDocMonSettingsKind.IsUseDefaultSoundImport,                     DocumentMonitorSettingData.IsUseDefaultSoundImport},
            { DtDocMonSettingsKind.ImportSoundFilePath,                         DocumentMonitorSettingData.ImportSoundFilePath},
            { DtDocMonSettingsKind.IsAutoExecutionStartConfirmationOfExistingFiles,DocumentMonitorSettingData.IsAutoExecutionStartConfirmationOfExistingFiles},
            { DtDocMonSettingsKind.IsUseNonAutoExecutionExtensions,             DocumentMonitorSettingData.IsUseNonAutoExecutionExtensions},
            { DtDocMonSettingsKind.NonAutoExecutionExtensions,                  DocumentMonitorSettingData.NonAutoExecutionExtensions}};

        /// <summary>
        /// アプリケーション識別番号リストです。
        /// </summary>
        private static Collection<int> s_appSettingList = null;

        /// <summary>
        /// true:GetAllSettingsメソッドがCancelで処理を終了した/false:上記以外
        /// </summary>
        private static bool s_isGetAllSettingsByCancel = false;
        #endregion
    }
}
