/*
 * Moves the annotation editor's user data from a previous version's app-data folders into the new
 * version's neutral folder. UpgradeUserData first fills the folder-path fields, and every later
 * step reads them, so they must be set first. It then runs the upgrade steps in a fixed order.
 * Each step loads old XML from the old current, neutral, zh-TW and zh-SG folders, merges it with
 * new-version or default files, and writes the result through saveXmlDocument. Every outcome is
 * added to m_returnResult, which UpgradeUserData returns. The ESeal and stamp steps must run
 * before the conversion, because the conversion reads their output.
 */
using System.Windows;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions;
using Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// コンポーネントのアップグレード処理
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        // Mdl 識別子
        private const string s_szMdlIdentifier = "AEU";

        /// <summary>
        /// Annotationのアップグレード方式
        /// </summary>
        private enum MergeMethod
        {
            /// <summary>
            /// マージなし
            /// </summary>
            None,
            /// <summary>
            /// 足りないのをコピー
            /// </summary>
            Shortage,
            /// <summary>
            /// 足りないのをコピー、重複する場合は新しいほうをコピー（上書き）
            /// </summary>
            ShortageOverride
        }

        /// <summary>
        /// ルートタグ文字列設定
        /// </summary>
        private enum RootTags
        {
            //私印
            ESeal,
            //官印
            Stamp
        }

        /// <summary>
        /// アップグレード処理用の関数
        /// </summary>
        private delegate void UpgradeFunction();
        /// <summary>
        /// Xmlタグ名称変更
        /// </summary>
        private enum ChangeTagName
        {
            /// <summary>
            /// This is the only member. upgradeNeutralSettingData uses its ToString() text as the
            /// old element name and renames that element to DisplaySignStatus, so the member name
            /// must match the XML tag exactly.
            /// </summary>
            MenuDispSignStatus
        }

        /// <summary>
        /// Xmlタグ名称削除(都合上、Xmlに名称を揃える)
        /// </summary>
        private enum DeleteTagName
        {
            /// <summary>
            /// Each member's name is used as an element name. upgradeNeutralSettingData removes the
            /// first element found with that name from the old neutral setting file. This happens
            /// only on the path where the new neutral folder has no setting file to merge.
            /// </summary>
            UIWidth,
            UIHeight,
            UILeft,
            UITop,
            WindowState,
            DefaultTextStampID,
            DefaultImageStampID,
            ShowStatusBar,
            DefaultMaskType,
            DefaultSignedSealID,
            DefaultUnSignedSealID,
            ShowListPaneThumbnail,
            ShowListPaneSigneture,
            ShowPageListPane,
            PaneWidth,
            ShowListPaneAnnotation,
            PrintAreaFitting,
            PrintAnnotation,
            /// <summary>
            /// getPreviousVersionMenuFixedSealSize reads this same element name from the unchanged
            /// old file, so its value is still carried into the system settings file even though it
            /// is dropped from the setting file.
            /// </summary>
            MenuFixedSealSize
        }

        /// <summary>
        /// Annotationカスタム情報Xmlタグの削除
        /// </summary>
        private enum DtDeleteCustomTagName
        {
            /// <summary>
            /// Removed from the old CustomSettings.xml only when the new neutral folder has no
            /// CustomSettings.xml of its own. When a new file exists, that file's content is merged
            /// in instead.
            /// </summary>
            DispHighQualityImage
        }

        //最新の中立フォルダ配下にあるアプリケーションデータフォルダの名称
        private const string s_appFolderName = "Annotation";

        //お気に入り注釈ツール機能のアプリケーションデータフォルダの名称
        private const string FAVORITEANNOTATION_DATAFOLDER_NAME = "Favorite";

        //注釈ツールのガイドアノテーションデータファイルの名称
        private const string ANNOTATION_GLOSSARY_FILE_NAME = "gl_elrovo_annotation_editor.xaml";

        //注釈ツールの設定情報データの保存名称
        private const string s_settingDataFileName = "Annotation.xml";

        //注釈ツールのユーザカスタム情報データの保存名称
        private const string s_customSettingDataFileName = "CustomSettings.xml";

        //注釈ツールの私印情報の保存名称
        private const string s_esealDataFileName = "UserESeal.xml";

        //注釈ツールの官印情報の保存名称
        private const string s_stampDataFileName = "UserStamp.xml";

        //注釈ツールの私印情報(初期値)の保存名称
        private const string s_esealDefaultDataFileName = "DefaultESeal.xml";

        //注釈ツールの官印情報(初期値)の保存名称
        private const string s_stampDefaultDataFileName = "DefaultStamp.xml";

        //お気に入り注釈ツール機能の保存名称
        private const string FAVORITEANNOTATION_DATAFILE_NAME = "FavoriteAnnotation.xml";

        //Annotationシステムの設定情報データの保存名称
        private const string USER_SYSTEM_SETTINGS_FILE_NAME = "UserSystemSettings.xml";

        //Annotationシステムの設定情報データ(初期値)の保存名称
        private const string DEFALUT_SYSTEM_SETTINGS_FILE_NAME = "DefaultSystemSettings.xml";

        //印影捺印機能の私印情報の保存名称
        private const string IMPRESSION_ESEAL_DATAFILE_NAME = "ESealImpression.xml";

        //印影捺印機能の官印情報の保存名称
        private const string IMPRESSION_STAMP_DATAFILE_NAME = "StampImpression.xml";

        //任意日付印情報の保存名称
        private const string CUSTOM_DATE_SETTINGS_FILE_NAME = "CustomDateSettings.xml";

        //日付印補完方法履歴情報の保存名称
        private const string DATEPATTERN_HISTORY_FILE_NAME = "DatePatternHistory.xml";

        //試行実行使の成功ファイル名頭文字
        private const string s_tryWritePrefix = "Try";

        //お気に入り注釈ツール機能ファイルのルートタグ名称
        private const string FAVORITEANNOTATION_IWDTFAVORITEANNOTATION_TAG = "elroVoFavoriteAnnotation";
        /// <summary>
        /// complementFavoriteAnnotationData uses these tag names in XPath queries with the x
        /// prefix, so they must match the element names in the favorite annotation file exactly.
        /// </summary>
        private const string FAVORITEANNOTATION_VERSION_TAG = "Version";
        private const string FAVORITEANNOTATION_FAVORITEANNOTATIONLIST_TAG = "FavoriteAnnotationList";
        private const string FAVORITEANNOTATION_FAVORITEANNOTATIONDATA_TAG = "FavoriteAnnotationData";
        private const string FAVORITEANNOTATION_FAVORITEANNOTATIONCHILDDATA_TAG = "FavoriteAnnotationChildData";
        /// <summary>
        /// A child-data element is converted only when it has a direct child with this name.
        /// </summary>
        private const string FAVORITEANNOTATION_ANNOTATIONTYPE_TAG = "AnnotationType";

        //形式情報(YYYY年MM月DD日の形式)
        private const string ANNOTATION_LONGDATEPATTERN_TAG = "LongDatePattern";
        //形式情報(YYYY/MM/DDの形式)
        private const string ANNOTATION_SHORTDATEPATTERN_TAG = "ShortDatePattern";
        //形式情報
        private const string ANNOTATION_DATETIMEFORMAT_TAG = "DateTimeFormat";

        /// <summary>
        /// 印鑑サイズ固定化タグ名
        /// </summary>
        private const string SYSTEM_FIXED_SEAL_SIZE_TAG = "FixedSealSize";

        /// <summary>
        /// 設定ファイルルートタグ名称
        /// </summary>
        private const string SYSTEM_SETTING_DATA_TAG = "SettingData";

        //ロケール：簡体
        private const string s_loCaleZHSG = "zh-SG";

        //ロケール：繁体
        private const string s_loCaleZHTW = "zh-TW";

        //XMLのバージョン
        private const string s_xmlVersion = "1.0";

        //XMLの標準文字コード
        private const string s_xmlEncoding = "utf-8";

        //一つ前の旧バージョンのCurrentフォルダパス
        private string m_previousVersionCurrentFolderPath;
        //一つ前の旧バージョンのNeutralフォルダパス
        private string m_previousVersionNeutralFolderPath;
        //新バージョンのNeutralフォルダパス
        private string m_newVersionNeutralFolderPath;
        //新バージョンのCommonNeutralフォルダパス
        private string m_newVersionCommonNeutralFolderPath;
        //前バージョンの簡体フォルダパス
        private string m_previousVersionZHSGFolderPath;
        //前バージョンの繁体フォルダパス
        private string m_previousVersionZHTWFolderPath;
        //結果情報
        private readonly CDtUpgradeResultEx m_returnResult = new CDtUpgradeResultEx();
        //ロガー
        private CIwLogger m_logger;

        /// <summary>
        /// ユーザデータをアップグレードします。
        /// </summary>
        /// <param name="oldVersion">アップグレード前のバージョン</param>
        /// <returns>アップグレード結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [CLSCompliant(false)]
        public CDtUpgradeResult UpgradeUserData(string oldVersion)
        {
            // A single try wraps every step. An exception from any step skips all the steps after
            // it. The catch adds one NG result and the method still returns what was collected so
            // far.
            try
            {
                // Initialize must come before the logger is fetched. It is paired with the
                // Shutdown call after the catch, which runs on both the success and the failure
                // path.
                CIwLib.Initialize();
                this.m_logger = CIwLogManager.GetLogger(s_szMdlIdentifier);
                // The logger is assigned before the argument check. This lets the catch below log
                // an ArgumentNullException for an empty version.
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    "caller " + MethodBase.GetCurrentMethod().Name + "( {0} )", oldVersion);

                // A null or empty version is not returned early. It is thrown, and the outer catch
                // turns it into a generic NG result.
                if (string.IsNullOrEmpty(oldVersion))
                {
                    throw new ArgumentNullException("oldVersion");
                }

                // ツール起動用アノテーション項目追加
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, ANNOTATION_GLOSSARY_FILE_NAME);

                // The two previous-version paths depend on oldVersion. The new-version paths use
                // the running version. All private steps read these fields rather than taking
                // parameters.
                this.m_previousVersionCurrentFolderPath = CIwAppEnvironment.GetLocalAppDataPath(s_appFolderName,
                                                                                                LocaleType.Current,
                                                                                                oldVersion);
                this.m_previousVersionNeutralFolderPath = CIwAppEnvironment.GetLocalAppDataPath(s_appFolderName,
                                                                                                LocaleType.Neutral,
                                                                                                oldVersion);

                // The new local neutral folder is where every step writes. The common neutral
                // folder only supplies default files to merge from or copy.
                this.m_newVersionNeutralFolderPath = CIwAppEnvironment.GetLocalAppDataPath(s_appFolderName, LocaleType.Neutral);
                this.m_newVersionCommonNeutralFolderPath = CIwAppEnvironment.GetCommonAppDataPath(s_appFolderName, LocaleType.Neutral);

                // The Chinese locale folders are built by replacing the neutral locale name inside
                // the old neutral path with "zh-SG" or "zh-TW". Every occurrence in the path is
                // replaced, not just the last folder name.
                this.m_previousVersionZHSGFolderPath = this.m_previousVersionNeutralFolderPath.Replace(LocaleType.Neutral.ToString(), s_loCaleZHSG);
                this.m_previousVersionZHTWFolderPath = this.m_previousVersionNeutralFolderPath.Replace(LocaleType.Neutral.ToString(), s_loCaleZHTW);

                // 旧バージョン番号取得
                int majorVersion = 0;
                // The major number is parsed only when the version has at least two dot-separated
                // parts. For example, "3.10" gives 3, but "4" leaves 0 and so counts as an old
                // version. int.Parse throws on non-numeric text, which the outer catch records.
                string[] strVersion = oldVersion.Split('.');
                if (strVersion != null && 2 <= strVersion.Length)
                {
                    majorVersion = int.Parse(strVersion[0], CultureInfo.InvariantCulture);
                }
                
                //中立フォルダの設定ファイルをコピー
                this.upgradeNeutralSettingData(oldVersion);
                
                //カレントフォルダの設定ファイルをコピー
                //カレントフォルダと中立フォルダのファイルアップグレード
                this.upgradeSettingData();

                //私印情報のアップグレード
                this.upgradeESealData();

                //官印情報のアップグレード
                this.upgradeStampData();

                // Runs only for old major versions. It must come after upgradeESealData and
                // upgradeStampData, because it reads the files those steps wrote to the new
                // neutral folder.
                if (majorVersion < 4)
                {
                    //私印情報のコンバート
                    this.convertESealDataToStampData();
                }

                //印影捺印機能の私印情報アップグレード
                this.upgradeImpressionESealData();

                //印影捺印機能の官印情報アップグレード
                this.upgradeImpressionStampData();

                //ユーザカスタム情報ファイルのアップグレード
                this.upgradeCustomSettingData();

                //お気に入り注釈ツール機能のアップグレード
                this.upgradeFavoriteAnnotationData();

                //Annotationシステム設定データ情報のアップグレード
                this.upgradeUserSystemSettingsData();
                
                //Annotation任意日付印情報のアップグレード
                this.upgradeCustomDateSettingsData();

                //Annotation日付印補完方法情報のアップグレード
                this.upgradeDatePatternHistoryData();
            }
            catch (Exception ex)
            {
                // One NG entry with unknown attributes stands for the whole failure. Results added
                // by the steps that already ran are kept.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, UpgradeFileAttributes.None, UpgradeResultAttributes.Unknown);
                this.m_logger.LogErrorException(ex);
                // 補足できなかった成果物故に例外に依存して良いので処理を続ける
            }

            // Reached whether or not an exception was caught, so the end log and the Shutdown call
            // are always paired with the start above.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            CIwLib.Shutdown();
            // Returns the combined result of every AddResult call made during this run.
            return this.m_returnResult.UpgradeResult;
        }

        /// <summary>
        /// 旧バージョンのツールバーレイアウト情報ファイルから、移動ボタン表示情報を取得します
        /// </summary>
        /// <param name="i_oldVersion">旧バージョン</param>
        /// <returns>移動ボタン表示フラグ(true：表示、false：非表示)</returns>
        public static bool IsVisibleMovesButton(string i_oldVersion)
        {
            // Stays false when the toolbar file is missing, so a missing file reads as "not
            // visible".
            bool targetFlg = false;
            // There is no catch here. An exception still writes the end log in the finally and
            // then reaches the caller. Unlike UpgradeUserData, this method never calls Shutdown.
            try
            {
                // Iwdt共通初期化処理
                CIwLib.Initialize();
                // CIwLogManager初期化
                CIwLogManager.GetLogger(s_szMdlIdentifier).LogFunctionStart("CDtComponentUpgradeImpl.IsVisibleMovesButton", "Argument1 = {0}", i_oldVersion);

                // パラメータチェック
                if (string.IsNullOrEmpty(i_oldVersion))
                {
                    // Goes straight to the caller, because this method has no catch.
                    throw new ArgumentNullException("i_oldVersion");
                }

                // Reads only the previous version's neutral folder. The new version's toolbar file
                // is not consulted.
                var previousVersionNeutralFolderPath = CIwAppEnvironment.GetLocalAppDataPath(s_appFolderName, LocaleType.Neutral, i_oldVersion);
                var toolBarListFilePath = Path.Combine(previousVersionNeutralFolderPath, "ToolBarList.xml");
                // If the file is absent, the method returns false without reading anything.
                if (File.Exists(toolBarListFilePath))
                {
                    // ツールバー情報読み込み
                    CDtToolBarXmlDocument toolBarXmlDocument = new CDtToolBarXmlDocument();
                    // The flag becomes true only when the user's customized toolbar ID list
                    // contains the exact string "28".
                    toolBarXmlDocument.SetInitialUserNodeData(toolBarListFilePath);

                    /* カスタマイズ情報にID:28が含まれている”場合は、表示状態として設定 */
                    targetFlg = toolBarXmlDocument.UserCustomizeToolBarList.Contains("28");
                }
            }
            finally
            {
                // CIwLogManager終了
                CIwLogManager.GetLogger(s_szMdlIdentifier).LogFunctionEnd("CDtComponentUpgradeImpl.IsVisibleMovesButton", "Return = {0}", targetFlg);
            }
            // Returned after the finally has logged this same value.
            return targetFlg;
        }

        /// <summary>
        /// 旧バージョンの中立フォルダの設定ファイルを新バージョンの中立フォルダから取得したデータでマージを行いファイルを書き出します
        /// </summary>
        /// <param name="i_oldVersion">旧バージョン番号</param>
        private void upgradeNeutralSettingData(string i_oldVersion)
        {
            // Must run before upgradeSettingData, because that method loads the Annotation.xml
            // this method writes as its base document.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //設定ファイル情報の読み込み(中立フォルダ)
            string filePath = Path.Combine(this.m_previousVersionNeutralFolderPath, s_settingDataFileName);
            // The attribute records which file and folder a result belongs to. It is reassigned
            // before each load so that every result names the right source.
            UpgradeFileAttributes fileAttribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            // loadXmlFile returns null for a missing or unreadable file and has already recorded
            // why. The null check below just stops the step.
            XmlDocument priviousNeutralSettingDataDocument = this.loadXmlFile(filePath, fileAttribute);

            //ファイルを 読み込めない場合はアップグレードを行わない
            if (priviousNeutralSettingDataDocument == null)
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            //アップグレードを行わない場合
            XmlElement settingDataRoot = priviousNeutralSettingDataDocument.DocumentElement;
            // The old file's root must be SettingData. If it is not, an NG InvalidData result is
            // recorded and nothing is written.
            if (!settingDataRoot.Name.Equals(SYSTEM_SETTING_DATA_TAG))
            {
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            //設定ファイル情報の読み込み(新中立Commonフォルダ)
            string mergeFilePath = Path.Combine(this.m_newVersionCommonNeutralFolderPath, s_settingDataFileName);
            // The common defaults are merged first with Shortage. Only top-level elements missing
            // from the old file are added, and the user's existing values stay as they are.
            fileAttribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.NewVersionCommonNeutralFolder;
            XmlDocument commonSettingDataDocument = this.loadXmlFile(mergeFilePath, fileAttribute);

            // 中立Commonフォルダのデータが読み込める場合は上書きマージ処理実施
            if (commonSettingDataDocument != null)
            {
                //setting.xmlのマージ
                this.mergeSettingData(priviousNeutralSettingDataDocument, settingDataRoot, commonSettingDataDocument,
                                        fileAttribute, MergeMethod.Shortage);
            }

            //設定ファイル情報の読み込み(新中立フォルダ)
            mergeFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, s_settingDataFileName);
            // The new neutral file is merged second with ShortageOverride. Its top-level elements
            // replace matching ones, for example a Foo element in both files ends with the new
            // file's content.
            fileAttribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
            XmlDocument neutralSettingDataDocument = this.loadXmlFile(mergeFilePath, fileAttribute);

            // 新中立フォルダのデータが読み込める場合は上書きマージ処理実施
            if (neutralSettingDataDocument != null)
            {
                //setting.xmlのマージ
                this.mergeSettingData(priviousNeutralSettingDataDocument, settingDataRoot, neutralSettingDataDocument,
                                        fileAttribute, MergeMethod.ShortageOverride);
            }
            // 一つ前のバージョンの中立データから作成した配置データを保存
            else
            {
                // XMLドキュメントに宣言情報が含まれていない場合は任意で宣言を追加
                if (priviousNeutralSettingDataDocument.FirstChild.GetType() != typeof(XmlDeclaration))
                {
                    // A declaration is added only when the first child is not one. A document that
                    // starts with a comment also gets a declaration inserted before its root.
                    XmlDeclaration xmldecl;
                    xmldecl = priviousNeutralSettingDataDocument.CreateXmlDeclaration(s_xmlVersion, s_xmlEncoding, null);

                    if (xmldecl != null)
                    {
                        priviousNeutralSettingDataDocument.InsertBefore(xmldecl, priviousNeutralSettingDataDocument.DocumentElement);
                    }
                }

                // 削除使用されているタグを削除
                foreach (DeleteTagName deleteTagName in Enum.GetValues(typeof(DeleteTagName)))
                {
                    // Item(0) takes the first descendant with that name. RemoveChild on the root
                    // expects that element to be a direct child of the root.
                    XmlNode deleteNode = settingDataRoot.GetElementsByTagName(deleteTagName.ToString()).Item(0);
                    if (deleteNode != null)
                    {
                        settingDataRoot.RemoveChild(deleteNode);
                    }
                }

                // ノードの名称変更
                replaceXmlTagName(ChangeTagName.MenuDispSignStatus.ToString(), "DisplaySignStatus", priviousNeutralSettingDataDocument);

                // 旧バージョンが v3.xx の場合、タグ情報が存在しないため新規作成
                Version version = new Version(i_oldVersion);
                // System.Version needs at least major.minor. For example, "3.10" is less than
                // "4.0", so the two property-pane flags are added. "4.0.1" is not, so nothing is
                // added.
                if (version < new Version("4.0"))
                {
                    // Each entry is a slash-separated path from the root. Missing elements are
                    // created on the way down, and the last one is set to "True".
                    List<string> newTags= new List<string>();
                    newTags.Add("UIStatus/AnnotationEditMode/IsPropertyPaneVisible");
                    newTags.Add("UIStatus/SignatureEditMode/IsPropertyPaneVisible");

                    foreach (string tag in newTags)
                    {
                        // For example, "UIStatus/SignatureEditMode/IsPropertyPaneVisible" splits
                        // into three names, and each name is one step down the tree.
                        string[] tagArray = tag.Split('/');
                        XmlNode currentNode = priviousNeutralSettingDataDocument.DocumentElement;
                        foreach (string nodeName in tagArray)
                        {
                            // createNodeIfNotExist reuses an existing element or appends a new
                            // one. The result is the parent for the next name, so a partly present
                            // path is completed rather than duplicated.
                            currentNode = createNodeIfNotExist(priviousNeutralSettingDataDocument, currentNode, nodeName);
                        }
                        // Overwrites any existing text of the leaf element, so the flag is "True"
                        // even if an older value was there.
                        currentNode.InnerText = bool.TrueString;
                    }
                }
            }
            // Runs on both branches and always writes to the new neutral folder. When the new
            // neutral file was read above, it is replaced by the merged document.
            this.saveXmlDocument(priviousNeutralSettingDataDocument, this.m_newVersionNeutralFolderPath, s_settingDataFileName, fileAttribute);

            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 各バージョンの設定ファイル情報データをマージを行い新中立フォルダに書き出します
        /// </summary>
        private void upgradeSettingData()
        {
            // Builds the final Annotation.xml in the new neutral folder from several sources. An
            // earlier source takes priority over later ones for elements it already has.
            m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            UpgradeFileAttributes attribute;
            XmlDocument settingDataDocument = null;
            XmlElement settingDataRoot = null;

            // This is the file upgradeNeutralSettingData just saved, which makes it the preferred
            // base here.
            string neutralFilePath = Path.Combine(m_newVersionNeutralFolderPath, s_settingDataFileName);
            string neutralCommonFilePath = Path.Combine(m_newVersionCommonNeutralFolderPath, s_settingDataFileName);
            string currentFilePath = Path.Combine(m_previousVersionCurrentFolderPath, s_settingDataFileName);
            string neutralZHTWFilePath = Path.Combine(m_previousVersionZHTWFolderPath, s_settingDataFileName);
            string neutralZHSGFilePath = Path.Combine(m_previousVersionZHSGFolderPath, s_settingDataFileName);

            // 新バージョン中立フォルダから設定ファイル情報データを取得し基準の設定ファイル情報データとする
            // 取得できない場合は新バージョン中立Commonから取得する
            attribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
            // The base is the new neutral file, or the common default if that cannot be loaded. If
            // both are missing, the first old file found becomes the base below.
            settingDataDocument = loadXmlFile(neutralFilePath, attribute);
            if (settingDataDocument == null)
            {
                attribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.NewVersionCommonNeutralFolder;
                settingDataDocument = loadXmlFile(neutralCommonFilePath, attribute);
            }

            // settingDataRoot stays null while there is no base document. The first old file that
            // loads then provides both the document and the root.
            if (settingDataDocument != null)
            {
                settingDataRoot = settingDataDocument.DocumentElement;
            }

            // 一つ前のバージョンのカレントフォルダから設定ファイル情報を取得し存在する場合はマージ
            attribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.PreviousVersionCurrentFolder;
            // The old current-folder file is merged with Shortage, so it only fills in elements
            // the base lacks and never replaces existing values.
            XmlDocument mergeSettingDataDocument = loadXmlFile(currentFilePath, attribute);
            if (mergeSettingDataDocument != null)
            {
                // If no base could be loaded, the old current file becomes the base without any
                // merge.
                if (settingDataDocument == null)
                {
                    settingDataDocument = mergeSettingDataDocument;
                    settingDataRoot = settingDataDocument.DocumentElement;
                }
                else
                {
                    // mergeSettingData also compares root names and records NG without merging
                    // when they differ.
                    mergeSettingData(settingDataDocument, settingDataRoot, mergeSettingDataDocument, attribute, MergeMethod.Shortage);
                }
            }

            // 一つ前のバージョンの中立繁体フォルダから設定ファイル情報を取得し存在する場合はマージ
            mergeSettingDataDocument = loadXmlFile(neutralZHTWFilePath, attribute);
            // The zh-TW load reuses the current-folder attribute, so its results are recorded
            // under that attribute. The sources are read in this order: current, then zh-TW, then
            // zh-SG. Because each merge is Shortage, the first source that has an element wins.
            // For example, if only zh-TW and zh-SG have element X, the zh-TW copy is kept.
            if (mergeSettingDataDocument != null)
            {
                // Same fallback as above. The first locale file that loads becomes the base when
                // nothing earlier loaded.
                if (settingDataDocument == null)
                {
                    settingDataDocument = mergeSettingDataDocument;
                    settingDataRoot = settingDataDocument.DocumentElement;
                }
                else
                {
                    // Shortage again, so zh-TW values never replace values already taken from the
                    // new, common or current files.
                    mergeSettingData(settingDataDocument, settingDataRoot, mergeSettingDataDocument, attribute, MergeMethod.Shortage);
                }
            }
            // 一つ前のバージョンの中立簡体フォルダから設定ファイル情報を取得し存在する場合はマージ
            mergeSettingDataDocument = loadXmlFile(neutralZHSGFilePath, attribute);
            // zh-SG is last, so it only supplies elements that no earlier source had.
            if (mergeSettingDataDocument != null)
            {
                // This fallback applies only when no other source could be loaded.
                if (settingDataDocument == null)
                {
                    settingDataDocument = mergeSettingDataDocument;
                    settingDataRoot = settingDataDocument.DocumentElement;
                }
                else
                {
                    // Shortage merge of the last source, which completes the element set before
                    // the root check and the complement step.
                    mergeSettingData(settingDataDocument, settingDataRoot, mergeSettingDataDocument, attribute, MergeMethod.Shortage);
                }
            }

            // 設定ファイル情報できない場合はreturn
            if (settingDataDocument != null)
            {
                // 指定したノード名は故意に限定
                attribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
                // The root check happens after merging. If the base came from a file with another
                // root name, nothing is saved.
                if (!settingDataRoot.Name.Equals(SYSTEM_SETTING_DATA_TAG))
                {
                    // The attribute names the new neutral folder as the target, because the
                    // failure is about the document that would have been written there.
                    this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                    this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                    return;
                }

                // 登録されていない内容を補完
                this.complementSettingData(settingDataDocument, attribute);

                // 設定ファイル情報の保存
                this.saveXmlDocument(settingDataDocument, this.m_newVersionNeutralFolderPath, s_settingDataFileName, attribute);
            }

            // Reached when there is no document to save, or after a successful save.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 各バージョンのユーザカスタム情報ファイル情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeCustomSettingData()
        {
            // The try/finally only makes sure the end log is written. Exceptions still reach
            // UpgradeUserData.
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // result stays true only while every stage succeeds. The conditions below assign
                // it and test it in the same expression, so a failed load or a wrong root leaves
                // it false and stops the save.
                bool result = true;
                //ユーザカスタム情報ファイルの一つ前のバージョンの中立フォルダパスと新バージョンの中立フォルダパスを取得
                string priviouseFilePath = Path.Combine(this.m_previousVersionNeutralFolderPath, s_customSettingDataFileName);
                string newFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, s_customSettingDataFileName);

                // If the old file is missing, nothing is written and no result is recorded for
                // this file.
                if (File.Exists(priviouseFilePath))
                {
                    UpgradeFileAttributes fileAttribute = UpgradeFileAttributes.CustomSettingDataFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
                    // If the load fails, loadXmlFile has already recorded the reason and result
                    // becomes false on the next line.
                    XmlDocument previouseCustomSettingDataDocument = this.loadXmlFile(priviouseFilePath, fileAttribute);

                    if (result = (previouseCustomSettingDataDocument != null))
                    {
                        // The root must be named exactly CustomSettings. Any other name sets
                        // result to false and records InvalidData.
                        XmlElement custmDataRoot = previouseCustomSettingDataDocument.DocumentElement;

                        // 指定したノード名は故意に限定
                        if (result = custmDataRoot.Name.Equals("CustomSettings"))
                        {
                            // 新バージョンのユーザカスタム情報ファイルの読み込み
                            if (File.Exists(newFilePath))
                            {
                                // When the new version already has a CustomSettings.xml, it is
                                // merged into the old document with ShortageOverride. The new
                                // file's top-level elements replace matching old ones, and the
                                // merged old document is then saved over the new file.
                                fileAttribute = UpgradeFileAttributes.CustomSettingDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
                                XmlDocument newCustomSettingDataDocument = this.loadXmlFile(newFilePath, fileAttribute);

                                // If the new file exists but cannot be loaded, result becomes
                                // false and the existing new file is left untouched.
                                if (result = (newCustomSettingDataDocument != null))
                                {
                                    //中立フォルダからCustomSettings.xmlをマージ
                                    this.mergeCustomSettingData(previouseCustomSettingDataDocument, custmDataRoot, newCustomSettingDataDocument,
                                                            fileAttribute, MergeMethod.ShortageOverride);
                                }
                            }
                            else
                            {
                                // 削除使用されているタグを削除
                                foreach (DtDeleteCustomTagName deleteTagName in Enum.GetValues(typeof(DtDeleteCustomTagName)))
                                {
                                    // Only on the path without a new file: the first element found
                                    // with each listed name is removed from the old document
                                    // before it is copied over.
                                    XmlNode deleteNode = custmDataRoot.GetElementsByTagName(deleteTagName.ToString()).Item(0);
                                    if (deleteNode != null)
                                    {
                                        custmDataRoot.RemoveChild(deleteNode);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The NG result still carries the previous-folder attribute, because
                            // the bad root belongs to the old file.
                            this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.InvalidDataException);
                        }
                    }
                    // The save happens only when all checks passed. The target attribute is set
                    // just for the result entry.
                    if (result)
                    {
                        //書き出し
                        fileAttribute = UpgradeFileAttributes.CustomSettingDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
                        // The document being saved is always the old file's document, whether or
                        // not new content was merged into it.
                        this.saveXmlDocument(previouseCustomSettingDataDocument, this.m_newVersionNeutralFolderPath, s_customSettingDataFileName, fileAttribute);
                    }
                }
            }
            finally
            {
                // Written even when an exception escapes, because it is in a finally.
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 各バージョンの私印情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeESealData()
        {
            // The previous-version file paths are used for reading. The new neutral path is used
            // for a final merge and for the save.
            m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
            // Stays None only when no old file exists and the method returns early after copying
            // the default.
            UpgradeFileAttributes attribute = UpgradeFileAttributes.None;

            XmlElement esealDataRoot = null;
            XmlDocument esealDataDocument = null;

            string bootFolderESealDataPath = null;
            string neutralZhsgFilePath = Path.Combine(this.m_previousVersionZHSGFolderPath, s_esealDataFileName);
            string neutralZhtwEilePath = Path.Combine(this.m_previousVersionZHTWFolderPath, s_esealDataFileName);
            string neutralFilePath = Path.Combine(this.m_previousVersionNeutralFolderPath, s_esealDataFileName);
            string currentFilePath = Path.Combine(this.m_previousVersionCurrentFolderPath, s_esealDataFileName);
            // Despite the variable name, this path points to the default e-seal file in the common
            // neutral folder. It is used only as a copy source when the user has no e-seal data at
            // all.
            string commonCurrentFilePath = Path.Combine(this.m_newVersionCommonNeutralFolderPath, s_esealDefaultDataFileName);
            string newFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, s_esealDataFileName);

            // All existence checks are done once here, and the branches below decide the load
            // order from them.
            bool hasNeutralZhsgEFile = File.Exists(neutralZhsgFilePath);
            bool hasNeutralZhtwEFile = File.Exists(neutralZhtwEilePath);
            bool hasNeutralEFile = File.Exists(neutralFilePath);
            bool hasCurrentEFile = File.Exists(currentFilePath);

            // 一つ前のバージョンの中立フォルダの中立フォルダからブートフォルダのファイルを取得
            if (hasNeutralEFile)
            {
                // Source priority is the old neutral file first, then the old current file.
                // bootFolderESealDataPath remembers which one was chosen.
                bootFolderESealDataPath = neutralFilePath;
                attribute = UpgradeFileAttributes.EsealDataFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            }
            else if (hasCurrentEFile)
            {
                bootFolderESealDataPath = currentFilePath;
                attribute = UpgradeFileAttributes.EsealDataFile | UpgradeFileAttributes.PreviousVersionCurrentFolder;
            }
            // 中立繁体、中立簡体中立から前バージョンファイルを取得 すでにアップグレードされている場合も中立フォルダのデータを基準とするため影響は無い
            else if (hasNeutralZhsgEFile || hasNeutralZhtwEFile)
            {
                // The locale-only case sets no boot path. Both locale files are then loaded below,
                // and the results are recorded under the current-folder attribute.
                attribute = UpgradeFileAttributes.EsealDataFile | UpgradeFileAttributes.PreviousVersionCurrentFolder;
            }
            // 中立ファイルが存在しない場合はCommonフォルダのファイル覗いてファイルが無すときは中立ファイルは作成し入力内容を入力してリターンする
            else
            {
                // When no old e-seal file exists anywhere and the new file is also missing, the
                // default is copied in and the method returns without merging or recording a
                // result.
                if (!File.Exists(newFilePath))
                {
                    // The overwrite flag makes no difference here, because the target was just
                    // shown to be missing. An exception from the copy reaches UpgradeUserData,
                    // whose catch skips the steps after this one.
                    File.Copy(commonCurrentFilePath, newFilePath, true);
                    this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                    return;
                }
            }

            // 読み込みファイルがhasNeutralEFileの場合は前バージョンの中立フォルダのデータからXMLデータを取得
            if (hasNeutralEFile)
            {
                // With an old neutral file present, it is the only old source. The locale and
                // current files are ignored in this case.
                esealDataDocument = this.loadXmlFile(bootFolderESealDataPath, attribute);
                esealDataRoot = (esealDataDocument != null) ? esealDataDocument.DocumentElement : null;
            }
            // 読み込みファイルがhasNeutralEFile以外の場合は以下の条件を満たす場合は読み込みを実施して反映する
            else
            {
                // In this branch the boot path is either the current file or null, never a locale
                // path, so both flags are false.
                bool isSamePathZHSG = neutralZhsgFilePath.Equals(bootFolderESealDataPath);
                bool isSamePathZHTW = neutralZhtwEilePath.Equals(bootFolderESealDataPath);
                // 一つ前のバージョンの中立簡体フォルダからブートフォルダを作成
                if (hasNeutralZhsgEFile && !isSamePathZHSG)
                {
                    // zh-SG is loaded first and becomes the base document for the locale and
                    // current merges.
                    esealDataDocument = this.loadXmlFile(neutralZhsgFilePath, attribute);
                    esealDataRoot = (esealDataDocument != null) ? esealDataDocument.DocumentElement : null;
                }

                // 一つ前のバージョンの中立繁体フォルダからマージデータを作成
                if (hasNeutralZhtwEFile && !isSamePathZHTW)
                {
                    // zh-TW seals are merged with ShortageOverride. A seal with the same ESealId
                    // replaces the zh-SG version, and new IDs are appended.
                    XmlDocument mergeDocument = this.loadXmlFile(neutralZhtwEilePath, attribute);
                    if (mergeDocument != null)
                    {
                        if (esealDataDocument == null)
                        {
                            esealDataDocument = mergeDocument;
                            esealDataRoot = esealDataDocument.DocumentElement;
                        }
                        else
                        {
                            this.mergeESealData(esealDataDocument, esealDataRoot, mergeDocument,
                                                attribute, MergeMethod.ShortageOverride);
                        }
                    }
                }

                // 一つ前のバージョンの現在のフォルダからマージデータを作成
                if (hasCurrentEFile)
                {
                    // When the current file exists, the boot path equals the current path. This
                    // file is merged last among the old files, so its seals win over both locale
                    // files.
                    XmlDocument mergeDocument = this.loadXmlFile(bootFolderESealDataPath, attribute);
                    if (mergeDocument != null)
                    {
                        if (esealDataDocument == null)
                        {
                            esealDataDocument = mergeDocument;
                            esealDataRoot = esealDataDocument.DocumentElement;
                        }
                        else
                        {
                            this.mergeESealData(esealDataDocument, esealDataRoot, mergeDocument,
                                                attribute, MergeMethod.ShortageOverride);
                        }
                    }
                }
            }

            // 新バージョン中立フォルダから不足データを取得しマージする
            attribute = UpgradeFileAttributes.EsealDataFile | UpgradeFileAttributes.NewVersionCommonCurrentFolder;
            // Last, the existing new neutral file is merged with ShortageOverride. For an ID in
            // both, the new file's copy is saved. For example, seal A named X in the old data and
            // Y in the new file ends up as Y.
            XmlDocument neutralDocument = this.loadXmlFile(newFilePath, attribute);
            if (neutralDocument != null)
            {
                if (esealDataDocument != null)
                {
                    this.mergeESealData(esealDataDocument, esealDataRoot, neutralDocument,
                                        attribute, MergeMethod.ShortageOverride);
                }
                else
                {
                    // With no old data loaded, the existing new file is used as is and saved again
                    // below.
                    esealDataDocument = neutralDocument;
                    esealDataRoot = neutralDocument.DocumentElement;
                }
            }

            // 指定したノード名は故意に限定
            if (esealDataRoot != null && !esealDataRoot.Name.Equals("iWDTESeal"))
            {
                // The root name is checked after all merges. A mismatch records InvalidData and
                // nothing is saved. Each merge has already skipped sources whose root did not
                // match.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }
            // The result attribute is switched to the new-version target used for the save entry.
            attribute = UpgradeFileAttributes.EsealDataFile | UpgradeFileAttributes.NewVersionCurrentFolder;
            // 作成したデータを保存する
            if (esealDataDocument != null)
            {
                // A null document means nothing could be loaded, so nothing is written.
                this.saveXmlDocument(esealDataDocument, this.m_newVersionNeutralFolderPath, s_esealDataFileName, attribute);
            }

            // Skipped on the early-return paths, which each log the end themselves.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 各バージョンの官印情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeStampData()
        {
            // Same layered load as upgradeESealData. It differs only in the file names, in the
            // stamp merge and search by StampId, and in a complement pass before the save.
            m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
            UpgradeFileAttributes attribute = UpgradeFileAttributes.None;

            XmlElement stampDataRoot = null;
            XmlDocument stampDataDocument = null;

            string bootFolderStampDataPath = null;
            string neutralZhsgFilePath = Path.Combine(this.m_previousVersionZHSGFolderPath, s_stampDataFileName);
            string neutralZhtwFilePath = Path.Combine(this.m_previousVersionZHTWFolderPath, s_stampDataFileName);
            string neutralFilePath = Path.Combine(this.m_previousVersionNeutralFolderPath, s_stampDataFileName);
            string currentFilePath = Path.Combine(this.m_previousVersionCurrentFolderPath, s_stampDataFileName);
            string commonNeutralFilePath = Path.Combine(this.m_newVersionCommonNeutralFolderPath, s_stampDefaultDataFileName);
            string neutralStampFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, s_stampDataFileName);

            // The existence flags decide the source order below. A missing file is never loaded.
            bool hasNeutralZhsgSFile = File.Exists(neutralZhsgFilePath);
            bool hasNeutralZhtwSFile = File.Exists(neutralZhtwFilePath);
            bool hasNeutralSFile = File.Exists(neutralFilePath);
            bool hasCurrentSFile = File.Exists(currentFilePath);

            // 一つ前のバージョンの中立フォルダの中立フォルダからブートフォルダのファイルを取得
            if (hasNeutralSFile)
            {
                // The old neutral file has priority. Next comes the old current file, then the
                // locale files.
                bootFolderStampDataPath = neutralFilePath;
                attribute = UpgradeFileAttributes.StampDataFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            }
            else if (hasCurrentSFile)
            {
                bootFolderStampDataPath = currentFilePath;
                attribute = UpgradeFileAttributes.StampDataFile | UpgradeFileAttributes.PreviousVersionCurrentFolder;
            }
            // 中立繁体、中立簡体中立から前バージョンファイルを取得 すでにアップグレードされている場合も中立フォルダのデータを基準とするため影響は無い
            else if (hasNeutralZhsgSFile || hasNeutralZhtwSFile)
            {
                // Locale-only case: no boot path is set, so both locale files are read, under the
                // current-folder attribute.
                attribute = UpgradeFileAttributes.StampDataFile | UpgradeFileAttributes.PreviousVersionCurrentFolder;
            }
            // 中立ファイルが存在しない場合はCommonフォルダのファイル覗いてブートフォルダのデータへ作成
            // ファイル自体されてない場合は中立ファイルは作成し入力内容を入力してリターンする
            else
            {
                // When there is no stamp data at all and the new file is missing, the default
                // stamp file is copied in as is. The complement step is skipped on this path.
                if (!File.Exists(neutralStampFilePath))
                {
                    // An exception from this copy reaches UpgradeUserData and ends the remaining
                    // steps.
                    File.Copy(commonNeutralFilePath, neutralStampFilePath, true);
                    this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                    return;
                }
            }

            // 読み込みファイルがhasNeutralEFileの場合は前バージョンの中立フォルダのデータからXMLデータを取得
            if (hasNeutralSFile)
            {
                // The old neutral stamp file alone becomes the base. A load failure leaves both
                // the document and the root null.
                stampDataDocument = this.loadXmlFile(bootFolderStampDataPath, attribute);
                stampDataRoot = (stampDataDocument != null) ? stampDataDocument.DocumentElement : null;
            }
            // 読み込みファイルがhasNeutralEFile以外の場合は以下の条件を満たす場合は読み込みを実施して反映する
            else
            {
                // The boot path is the current file or null here, so these comparisons never
                // exclude a locale file.
                bool isSamePathZHSG = neutralZhsgFilePath.Equals(bootFolderStampDataPath);
                bool isSamePathZHTW = neutralZhtwFilePath.Equals(bootFolderStampDataPath);

                // 一つ前のバージョンの中立簡体フォルダからブートフォルダを作成
                if (hasNeutralZhsgSFile && !isSamePathZHSG)
                {
                    // zh-SG stamps form the base when that file exists.
                    stampDataDocument = this.loadXmlFile(neutralZhsgFilePath, attribute);
                    stampDataRoot = (stampDataDocument != null) ? stampDataDocument.DocumentElement : null;
                }

                // 一つ前のバージョンの中立繁体フォルダからマージデータを作成
                if (hasNeutralZhtwSFile && !isSamePathZHTW)
                {
                    // zh-TW stamps override zh-SG stamps with the same StampId and add new ones.
                    XmlDocument mergeDocument = this.loadXmlFile(neutralZhtwFilePath, attribute);
                    if (mergeDocument != null)
                    {
                        if (stampDataDocument == null)
                        {
                            stampDataDocument = mergeDocument;
                            stampDataRoot = stampDataDocument.DocumentElement;
                        }
                        else
                        {
                            this.mergeStampData(stampDataDocument, stampDataRoot, mergeDocument,
                                                attribute, MergeMethod.ShortageOverride);
                        }
                    }
                }

                // 一つ前のバージョンの現在のフォルダからマージデータを作成
                if (hasCurrentSFile)
                {
                    // The old current file is merged last among the old files, so it wins any
                    // StampId conflict with the locale files.
                    XmlDocument mergeDocument = this.loadXmlFile(bootFolderStampDataPath, attribute);
                    if (mergeDocument != null)
                    {
                        if (stampDataDocument == null)
                        {
                            stampDataDocument = mergeDocument;
                            stampDataRoot = stampDataDocument.DocumentElement;
                        }
                        else
                        {
                            this.mergeStampData(stampDataDocument, stampDataRoot, mergeDocument,
                                                attribute, MergeMethod.ShortageOverride);
                        }
                    }
                }
            }

            // 新バージョン中立フォルダから不足データを取得しマージする
            attribute = UpgradeFileAttributes.StampDataFile | UpgradeFileAttributes.NewVersionNeutralFolder;
            // The existing new neutral stamp file is merged last with ShortageOverride. Its stamps
            // replace old ones with the same StampId.
            XmlDocument neutralDocument = this.loadXmlFile(neutralStampFilePath, attribute);
            if (neutralDocument != null)
            {
                if (stampDataDocument != null)
                {
                    this.mergeStampData(stampDataDocument, stampDataRoot, neutralDocument,
                                        attribute, MergeMethod.ShortageOverride);
                }
                else
                {
                    stampDataDocument = neutralDocument;
                    stampDataRoot = neutralDocument.DocumentElement;
                }
            }

            // 指定したノード名は故意に限定
            if (stampDataRoot != null && !stampDataRoot.Name.Equals("elroVoStamp"))
            {
                // A wrong root name ends the method with InvalidData. Nothing is complemented and
                // nothing is saved.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }
            // 印鑑登録内容の不足分を補完
            if (stampDataDocument != null)
            {
                // Runs before the save. It uses the user-stamp complement, because the bare
                // StampDataFile attribute is not the impression attribute.
                this.complementStampAnnotationData(stampDataDocument, UpgradeFileAttributes.StampDataFile);

                // 作成したデータを保存する
                this.saveXmlDocument(stampDataDocument, this.m_newVersionNeutralFolderPath, s_stampDataFileName, attribute);
            }
            // Reached after a save, or when no stamp document could be built.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 印影捺印機能の各バージョンの私印情報をフォルダから読み込んで新中立フォルダに書き出します
        /// </summary>
        private void upgradeImpressionESealData()
        {
            // The try/finally pairs the start and end logs, including on the early return below.
            try
            {
                // getEditDataDocument runs the same source priority as upgradeESealData.
                // mergeESealData is passed as the merge delegate, so seals are matched by ESealId.
                this.m_logger.LogLocalFunctionStart("upgradeImpressionESealData");
                
                // 編集データ読込
                var ret = this.getEditDataDocument(
                        UpgradeFileAttributes.ImpressionESealDataFile,
                        IMPRESSION_ESEAL_DATAFILE_NAME,
                        this.mergeESealData);

                // データ保存
                if (ret != null)
                {
                    // 指定したノード名は故意に限定
                    var esealDataRoot = ret.DocumentElement;
                    // A missing root or an unexpected root name records InvalidData with no file
                    // attribute and skips the save.
                    if (esealDataRoot == null || !esealDataRoot.Name.Equals("iWDTESeal"))
                    {
                        // Only the result kind carries information here. No file or folder flag is
                        // set.
                        var attribute = UpgradeFileAttributes.None;
                        this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                        return;
                    }

                    // 捺印機能以外の情報の削除
                    this.eliminationImpressionESealData(ret, UpgradeFileAttributes.ImpressionESealDataFile);

                    // 作成したデータを保存する
                    var attr = UpgradeFileAttributes.ImpressionESealDataFile | UpgradeFileAttributes.NewVersionCurrentFolder;
                    // eliminationImpressionESealData has already removed entries that fail its
                    // warrant check, so the saved file holds only the entries that were kept.
                    this.saveXmlDocument(ret, this.m_newVersionNeutralFolderPath, IMPRESSION_ESEAL_DATAFILE_NAME, attr);
                }
            }
            finally
            {
                // Runs on the normal path and on the early return.
                this.m_logger.LogLocalFunctionEnd("upgradeImpressionESealData");
            }
        }

        /// <summary>
        /// 印影捺印機能の各バージョンの官印情報をフォルダから読み込んで新中立フォルダに書き出します
        /// </summary>
        private void upgradeImpressionStampData()
        {
            // Mirrors upgradeImpressionESealData for the impression stamp file, using
            // mergeStampData to match by StampId.
            try
            {
                // The start log names the method with a literal string rather than through
                // reflection.
                this.m_logger.LogLocalFunctionStart("upgradeImpressionStampData");

                // 編集データ読込
                var ret = this.getEditDataDocument(
                        UpgradeFileAttributes.ImpressionStampDataFile,
                        IMPRESSION_STAMP_DATAFILE_NAME,
                        this.mergeStampData);

                // データ保存
                if (ret != null)
                {
                    // 指定したノード名は故意に限定
                    var stampDataRoot = ret.DocumentElement;
                    // The root must exist and match the expected stamp root name before the file
                    // is complemented and saved.
                    if (stampDataRoot == null || !stampDataRoot.Name.Equals("elroVoStamp"))
                    {
                        // エラーログ
                        var attribute = UpgradeFileAttributes.None;
                        // The same InvalidData entry with no file attribute as the e-seal version.
                        // Nothing is written.
                        this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                        return;
                    }

                    // 印鑑登録内容の不足分を補完
                    this.complementStampAnnotationData(ret, UpgradeFileAttributes.ImpressionStampDataFile);

                    // 作成したデータを保存する
                    var attr = UpgradeFileAttributes.ImpressionStampDataFile | UpgradeFileAttributes.NewVersionCurrentFolder;
                    // complementStampAnnotationData was called with the impression attribute,
                    // which selects the impression complement class before this save.
                    this.saveXmlDocument(ret, this.m_newVersionNeutralFolderPath, IMPRESSION_STAMP_DATAFILE_NAME, attr);
                }
            }
            finally
            {
                // Runs on both the normal path and the early return.
                this.m_logger.LogLocalFunctionEnd("upgradeImpressionStampData");
            }
        }

        /// <summary>
        /// 各バージョンのお気に入り注釈ツール機能情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeFavoriteAnnotationData()
        {
            // This method writes no start or end log.
            string previousNeutralDataPath = Path.Combine(this.m_previousVersionNeutralFolderPath, FAVORITEANNOTATION_DATAFILE_NAME);
            bool isSuccessful = false;

            // If the old favorite file is missing, nothing is recorded and the Favorite folder is
            // not copied.
            if (File.Exists(previousNeutralDataPath))
            {
                // complementFavoriteAnnotationData converts the file and saves it itself. It
                // returns false when the file cannot be loaded or when IO or access errors occur.
                isSuccessful = this.complementFavoriteAnnotationData(previousNeutralDataPath, UpgradeFileAttributes.FavoriteAnnotationFile | UpgradeFileAttributes.PreviousVersionNeutralFolder);
                if (isSuccessful)
                {
                    // The data folder is copied only after the XML was upgraded successfully.
                    string previousNeutralAppDataFolderPath = Path.Combine(this.m_previousVersionNeutralFolderPath, FAVORITEANNOTATION_DATAFOLDER_NAME);
                    if (Directory.Exists(previousNeutralAppDataFolderPath))
                    {
                        string newNeutralAppDataFolderPath = Path.Combine(this.m_newVersionNeutralFolderPath, FAVORITEANNOTATION_DATAFOLDER_NAME);
                        // CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(newNeutralAppDataFolderPath);

                        DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(previousNeutralAppDataFolderPath);

                        // Only first-level subfolders are copied, and copyDirectory copies only
                        // the files directly inside each one. Files sitting directly in Favorite,
                        // and deeper folders, are not copied.
                        foreach (DirectoryInfo destinationDirectoryInfo in sourceDirectoryInfo.GetDirectories("*", SearchOption.TopDirectoryOnly))
                        {
                            string destinationPath = Path.Combine(newNeutralAppDataFolderPath, destinationDirectoryInfo.Name);
                           // copyDirectory does not overwrite. A file that already exists throws,
                           // the error is recorded inside copyDirectory, and the rest of that
                           // folder's files are skipped.
                           this.copyDirectory(destinationDirectoryInfo.FullName, destinationPath);
                        }
                    }
                    else
                    {
                        // A missing Favorite folder is recorded as NG, even though the XML file
                        // was already upgraded and saved.
                        this.m_returnResult.AddResult(UpgradeResultKinds.NG, UpgradeFileAttributes.PreviousVersionNeutralFolder, UpgradeResultAttributes.IOException);
                    }
                }
            }
        }

        /// <summary>
        /// Annotationシステムの各バージョンの設定ファイル情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeUserSystemSettingsData()
        {
            // Builds UserSystemSettings.xml from the old user file. If there is no old user file,
            // it starts from the common default, but only when an old FixedSealSize value exists.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            UpgradeFileAttributes attribute;
            // null means the old setting file had no usable MenuFixedSealSize element. Bad text in
            // that element throws from here into UpgradeUserData's catch.
            var previousVersionMenuFixedSealSize = this.getPreviousVersionMenuFixedSealSize();
            // ユーザー設定ファイルの読み込み
            string filePath = Path.Combine(this.m_previousVersionNeutralFolderPath, USER_SYSTEM_SETTINGS_FILE_NAME);
            attribute = UpgradeFileAttributes.UserSystemSettingsFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            // If the old file cannot be loaded, that is recorded inside loadXmlFile and decides
            // which branch runs below.
            XmlDocument userSystemSettingsDocument = this.loadXmlFile(filePath, attribute);

            // 書き込みファイルのパスと属性をセット
            string mergeFilePath = null;
            UpgradeFileAttributes attribute2 = UpgradeFileAttributes.None;
            // The target path and attribute are set only when something may be written. Otherwise
            // mergeFilePath stays null and attribute2 stays None.
            if (userSystemSettingsDocument != null || previousVersionMenuFixedSealSize.HasValue)
            {
                mergeFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, USER_SYSTEM_SETTINGS_FILE_NAME);
                attribute2 = UpgradeFileAttributes.UserSystemSettingsFile | UpgradeFileAttributes.NewVersionNeutralFolder;
            }

            XmlDocument newUserSystemSettingsDocument = null;
            // ユーザー設定ファイルの情報 があれば設定
            if (userSystemSettingsDocument != null)
            {
                XmlElement userSettingsRoot = userSystemSettingsDocument.DocumentElement;
                if (!userSettingsRoot.Name.Equals(SYSTEM_SETTING_DATA_TAG))
                {
                    // On a wrong root, newUserSystemSettingsDocument stays null. Because the
                    // else-if below is not reached, nothing is saved even if an old fixed seal
                    // size exists.
                    this.m_returnResult.AddResult(UpgradeResultKinds.NG, attribute, UpgradeResultAttributes.InvalidDataException);
                }
                else
                {
                    //ユーザー設定ファイルの情報があればマージ
                    XmlDocument mergeSystemSettingsDocument = this.loadXmlFile(mergeFilePath, attribute2);
                    // The new neutral file is merged with ShortageOverride, so its top-level
                    // elements replace the old user values.
                    if (mergeSystemSettingsDocument != null)
                    {
                        this.mergeSettingData(userSystemSettingsDocument, userSettingsRoot, mergeSystemSettingsDocument,
                                                attribute2, MergeMethod.ShortageOverride);
                    }
                    else
                    {
                        // ドキュメント宣言が存在しない場合は作成
                        if (userSystemSettingsDocument.FirstChild.GetType() != typeof(XmlDeclaration))
                        {
                            // A declaration is added only when nothing was merged and the first
                            // child is not already a declaration.
                            XmlDeclaration xmldecl;
                            xmldecl = userSystemSettingsDocument.CreateXmlDeclaration(s_xmlVersion, s_xmlEncoding, null);

                            if (xmldecl != null)
                            {
                                userSystemSettingsDocument.InsertBefore(xmldecl, userSystemSettingsDocument.DocumentElement);
                            }
                        }
                    }

                    // フォーマット情報がなければ現在のバージョンの物を追加
                    XmlNode dispSettings = userSystemSettingsDocument.DocumentElement.SelectSingleNode("FileVersion");
                    // A FileVersion child of the root is added only when none exists. It is
                    // inserted as the root's first child.
                    if (dispSettings == null)
                    {
                        // Versionタグ作成
                        Version version = CDtAnnotationSystemSettingsManager.GetFileVersion();
                        XmlElement versionElement = userSystemSettingsDocument.CreateElement("FileVersion", null);
                        XmlAttribute majorAttribute = userSystemSettingsDocument.CreateAttribute("Major", null);
                        XmlAttribute minorAttribute = userSystemSettingsDocument.CreateAttribute("Minor", null);
                        XmlAttribute revisionAttribute = userSystemSettingsDocument.CreateAttribute("Revision", null);
                        // The numbers are formatted with the current culture.
                        majorAttribute.Value = version.Major.ToString(CultureInfo.CurrentCulture);
                        minorAttribute.Value = version.Minor.ToString(CultureInfo.CurrentCulture);
                        revisionAttribute.Value = version.Revision.ToString(CultureInfo.CurrentCulture);
                        versionElement.SetAttributeNode(majorAttribute);
                        versionElement.SetAttributeNode(minorAttribute);
                        versionElement.SetAttributeNode(revisionAttribute);
                        userSystemSettingsDocument.DocumentElement.InsertBefore(versionElement, userSystemSettingsDocument.DocumentElement.FirstChild);
                    }

                    // The old user document, possibly merged and stamped with a version, becomes
                    // the document to save.
                    newUserSystemSettingsDocument = userSystemSettingsDocument;
                }
            }
            else if (previousVersionMenuFixedSealSize.HasValue)
            {
                // With no old user file but an old fixed seal size, the common default system
                // settings file becomes the base.
                string commonFilePath = Path.Combine(this.m_newVersionCommonNeutralFolderPath, DEFALUT_SYSTEM_SETTINGS_FILE_NAME);
                UpgradeFileAttributes commonAttribute = UpgradeFileAttributes.DefaultSystemSettingsFile | UpgradeFileAttributes.NewVersionCommonNeutralFolder;

                // If this load fails, the document stays null and nothing is saved.
                newUserSystemSettingsDocument = this.loadXmlFile(commonFilePath, commonAttribute);
            }

            if (newUserSystemSettingsDocument != null)
            {
                // complementSystemSettingData updates the first FixedSealSize element, or appends
                // one to the root.
                if (previousVersionMenuFixedSealSize.HasValue)
                {
                    this.complementSystemSettingData(attribute2, previousVersionMenuFixedSealSize.Value, newUserSystemSettingsDocument);
                }

                // The file is saved under the attribute chosen earlier, so the result names the
                // new neutral folder.
                this.saveXmlDocument(newUserSystemSettingsDocument, this.m_newVersionNeutralFolderPath, USER_SYSTEM_SETTINGS_FILE_NAME, attribute2);
            }

            // This method has no try/finally, so the end log is skipped when an exception escapes.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Annotationの各バージョンの任意日付印情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeCustomDateSettingsData()
        {
            // copyBetweenNeutralData copies the file only when the new folder does not have it
            // yet, so an existing newer file is kept.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //登録済み情報のコピー
            this.copyBetweenNeutralData(CUSTOM_DATE_SETTINGS_FILE_NAME, UpgradeFileAttributes.CustomDateSettingsFile);

            // Logged after the single result entry for this file has been recorded.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Annotationの各バージョンの日付印補完方法履歴情報データを新中立フォルダに書き出します
        /// </summary>
        private void upgradeDatePatternHistoryData()
        {
            // Same copy rule as the custom date file: a plain file copy with no merge.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //登録済み情報のコピー
            this.copyBetweenNeutralData(DATEPATTERN_HISTORY_FILE_NAME, UpgradeFileAttributes.DatePatternHistoryFile);

            // Exactly one result entry has been added for this file.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 古い形式の 私印情報データから新しい形式の官印データが利用可能な状態か否かをチェック後、変換して書き出します。
        /// </summary>
        private void convertESealDataToStampData()
        {
            // The try/finally only pairs the logs. Exceptions reach UpgradeUserData.
            try
            {
                // Runs only for major versions below 4. It reads files that earlier steps wrote to
                // the new neutral folder, not files in the old folders.
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
                // 新の私印データをロード

                XmlDocument esealDataDocument = null;
                XmlElement esealDataRoot = null;
                XmlDocument stampDataDocument = null;
                XmlElement stampDataRoot = null;

                // These are the files just saved by upgradeESealData and upgradeStampData.
                string newFileESealPath = Path.Combine(this.m_newVersionNeutralFolderPath, s_esealDataFileName);
                string newFileStampPath = Path.Combine(this.m_newVersionNeutralFolderPath, s_stampDataFileName);
                // The ByESealToStamp flags keep these results apart from the earlier results for
                // the same files.
                UpgradeFileAttributes eAttribute = UpgradeFileAttributes.EsealDataFileByESealToStamp | UpgradeFileAttributes.NewVersionNeutralFolder;
                UpgradeFileAttributes sAttribute = UpgradeFileAttributes.StampDataFileByESealToStamp | UpgradeFileAttributes.NewVersionNeutralFolder;
                // 私印情報ファイルの読み込み
                esealDataDocument = this.loadXmlFile(newFileESealPath, eAttribute);
                // Both files must load. If either is missing or unreadable, the conversion is
                // skipped.
                if (esealDataDocument != null)
                {
                    // 官印情報ファイルの読み込み
                    stampDataDocument = this.loadXmlFile(newFileStampPath, sAttribute);
                    // If the stamp file is missing, the e-seal data is not converted and no stamp
                    // file is created.
                    if (stampDataDocument != null)
                    {
                        // The root names are not checked here. Earlier steps checked them before
                        // saving.
                        esealDataRoot = esealDataDocument.DocumentElement;
                        stampDataRoot = stampDataDocument.DocumentElement;

                        // コンバート用私印情報データの作成
                        IList<Dictionary<ESealTags, string>> eSealPropertyList = this.createESealPropertyList(esealDataRoot, eAttribute);
                        // Only ESeal entries whose ESeals value is Document produce dictionaries.
                        // An empty list leaves the stamp file unchanged.
                        if ((eSealPropertyList != null) && (0 < eSealPropertyList.Count))
                        {
                            //官印情報ファイルに私印データを加える
                            this.reflectESealDataToStampNode(stampDataDocument, eSealPropertyList, sAttribute, stampDataRoot);

                            // 官印データの保存
                            this.saveXmlDocument(stampDataDocument, this.m_newVersionNeutralFolderPath, s_stampDataFileName, sAttribute);
                        }
                    }
                }
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定した回数だけリトライしながらファイルをXmlDocument読み込みます
        /// </summary>
        /// <param name="filePath">読み込み対象のフォルダパス</param>
        /// <param name="fileAttribute">結果格納用属性</param>
        /// <returns>読み込んだXmlDocumentオブジェクト</returns>
        private XmlDocument loadXmlFile(string filePath, UpgradeFileAttributes fileAttribute)
        {
            // The log states "retries", but the body performs a single Load.
            m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "caller " + MethodBase.GetCurrentMethod().Name + "( {0}, CDtUpgradeResult )", filePath);

            // The path is checked with FileInfo before loading, so a missing file is reported as
            // None instead of an IO error.
            FileInfo fileInfo = new FileInfo(filePath);

            // そもそもファイルがなければ復元しない ここではただ情報を格納するのみ
            if (!fileInfo.Exists)
            {
                // A missing file is recorded as None, not NG, so absent optional files do not mark
                // the upgrade as failed.
                this.m_returnResult.AddResult(UpgradeResultKinds.None, fileAttribute, UpgradeResultAttributes.None);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return null;
            }

            XmlDocument document = null;
            bool isError = false;
            try
            {
                // A new empty document is created first. The finally block discards it if Load
                // throws.
                document = new XmlDocument();

                // ファイルの読み込み（この2行が重要）
                document.Load(filePath);
            }
            catch (XmlException ex)
            {
                // Malformed XML is recorded as NG with the XmlException attribute.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.XmlException);
                isError = true;
            }
            catch(IOException ex)
            {
                // IO failures such as a locked file are recorded as IOException.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.IOException);
                isError = true;
            }
            catch(UnauthorizedAccessException ex)
            {
                // Unauthorized access and security errors are both recorded as AccessException.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException);
                isError = true;
            }
            catch (SecurityException ex)
            {
                // Exceptions of other types are not caught here and reach the caller.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException);
                isError = true;
            }
            finally
            {
                // On any caught error the caller gets null rather than an empty or partly loaded
                // document, so every caller can test only for null.
                if (isError)
                {
                    document = null;
                }
            }
            
            // The end log is reached on both the success path and the error path.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            return document;
        }

        /// <summary>
        /// 一時ファイルから保存するXmlファイルへ書き出します
        /// </summary>
        /// <param name="xmlDocument">書き出し情報ドキュメント</param>
        /// <param name="destinationPath">書き出し先のパス</param>
        /// <param name="destinationFileName">書き出しファイル名</param>
        /// <param name="savefileAttribute">結果情報</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        private void saveXmlDocument(XmlDocument xmlDocument, string destinationPath, string destinationFileName, UpgradeFileAttributes savefileAttribute)
        {
            // Writes to a temporary file and then swaps it in, so a failed write leaves the
            // existing destination file as it was.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "caller " + MethodBase.GetCurrentMethod().Name + "(XmlDocument, {0}, {1} )", destinationPath, destinationFileName);

            bool isError = false;
            try
            {
                //書き出し先のディレクトリを確認
                DirectoryInfo directoryInfo = new DirectoryInfo(destinationPath);
                // The destination directory is created if needed, because this can be the first
                // write into the new neutral folder.
                if (!directoryInfo.Exists)
                {
                    Directory.CreateDirectory(directoryInfo.FullName);
                }
                
                // 一時ファイルへの出力（バックアップ処理を途中で失敗した場合に読み込むファイルがなくなる場合がある）
                string tryWriteFilePath = Path.Combine(destinationPath, s_tryWritePrefix + destinationFileName);
                // The temporary file is named "Try" plus the target name, for example
                // TryUserStamp.xml, in the same folder. FileMode.Create truncates any leftover
                // temporary file.
                using (FileStream fileStream = new FileStream(tryWriteFilePath, FileMode.Create))
                {
                    // XMLドキュメントを一時ファイル名に出力する。
                    xmlDocument.Save(fileStream);
                    // The using block disposes the stream after this explicit Close. The
                    // suppression attribute on the method covers that double release.
                    fileStream.Close();
                }

                //試行書き込みの成功したファイルをバックアップも出力もせずリネーム
                string destinationFilePath = Path.Combine(destinationPath, destinationFileName);
                // The swap happens only when the temporary file exists. An existing target is
                // replaced through CDtReplaceFileHelper, and a missing target is created by a
                // move.
                if (File.Exists(tryWriteFilePath))
                {
                    if (File.Exists(destinationFilePath))
                    {
                        CDtReplaceFileHelper.ReplaceFile(tryWriteFilePath, destinationFilePath);
                    }
                    else
                    {
                        File.Move(tryWriteFilePath, destinationFilePath);
                    }
                }
            }
            catch(IOException ex)
            {
                // Write failures are recorded with the Write flag added. This method does not
                // delete the temporary file on failure.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, savefileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
                isError = true;
            }
            catch (SecurityException ex)
            {
                m_logger.LogErrorException(ex);
                // Security and unauthorized-access errors are both recorded as AccessException
                // with the Write flag.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, savefileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
                isError = true;
            }
            catch(UnauthorizedAccessException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, savefileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
                isError = true;
            }
            finally
            {
                // OK is recorded only when none of the three caught exceptions occurred. Other
                // exception types reach the caller without an OK entry.
                if (!isError)
                {
                    this.m_returnResult.AddResult(UpgradeResultKinds.OK, savefileAttribute, UpgradeResultAttributes.None);
                }
            }

            // This log is not reached when an uncaught exception escapes.
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }
        
        /// <summary>
        /// 指定された古いXMLタグを用いて新しいXMLタグの箇所を更新します
        /// </summary>
        /// <param name="i_oldName">古いタグ名称</param>
        /// <param name="i_newName">新しいタグ名称</param>
        /// <param name="io_xmlDocument">書き換え対象のXMLドキュメント</param>
        private static void replaceXmlTagName(string i_oldName, string i_newName, XmlDocument io_xmlDocument)
        {
            // Works on the whole document but changes only the first old-named element.
            XmlElement xmlRoot = io_xmlDocument.DocumentElement;

            // 古いタグを検索
            XmlNode oldNode = xmlRoot.GetElementsByTagName(i_oldName).Item(0);
            // If the document has no element with the old name, nothing changes.
            if (oldNode != null)
            {
                // Looks for an element that already has the new name anywhere in the document.
                XmlNode newNode = xmlRoot.GetElementsByTagName(i_newName).Item(0);

                // When no new-named element exists, a new one takes over the old element's inner
                // XML and position. For example, <MenuDispSignStatus>True</MenuDispSignStatus>
                // becomes <DisplaySignStatus>True</DisplaySignStatus> in the same place. The old
                // element's attributes are not copied.
                if (newNode == null)
                {
                    // InsertAfter and RemoveChild are called on the root, so they expect the old
                    // element to be a direct child of the root.
                    XmlNode createNode = io_xmlDocument.CreateElement(i_newName);

                    // 古いノードの子情報を新しいノードにコピー
                    createNode.InnerXml = oldNode.InnerXml;

                    // 古いノードの兄弟に新しいノードを挿入
                    xmlRoot.InsertAfter(createNode, oldNode);

                    // 古いノードを削除
                    xmlRoot.RemoveChild(oldNode);
                }
                else
                {
                    // 古いノードの子情報を新しいノードにコピー
                    newNode.InnerXml = oldNode.InnerXml;
                }
            }
        }

        /// <summary>
        /// 新規で追加された内容などを初期化する等、情報が足りない箇所を補完する
        /// </summary>
        /// <param name="io_editStampDataDocument">書き換え対象の官印情報データドキュメント</param>
        /// <param name="fileAttribute">ファイルの属性</param>
        private void complementStampAnnotationData(XmlDocument io_editStampDataDocument, UpgradeFileAttributes fileAttribute)
        {
            // Chooses the complement class from the attribute and lets it fill in missing stamp
            // content in place.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", io_editStampDataDocument, fileAttribute);

            try
            {
                CDtComplementUserStamp impl = null;
                // This is an exact equality test. A combined flag value would select the
                // user-stamp class. Both callers pass the bare file flag.
                if (fileAttribute == UpgradeFileAttributes.ImpressionStampDataFile)
                {
                    // The impression class is stored in the base-class variable, so the single
                    // ComplementXMLDocument call below works for either choice.
                    impl = new CDtComplementStampImpression(this.m_logger);
                }
                else
                {
                    impl = new CDtComplementUserStamp(this.m_logger);
                }

                // Changes the document in place. The caller saves it afterwards.
                impl.ComplementXMLDocument(io_editStampDataDocument);
            }
            catch (IOException ex)
            {
                // On an error the NG result carries the Write flag. The document may be partly
                // complemented and the caller still saves it.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
            }
            catch (SecurityException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            catch (UnauthorizedAccessException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// お気に入り注釈ツール機能情報データのアップグレードを行い、アップグレードされたデータを新中立フォルダに書き出します
        /// </summary>
        /// <param name="i_previousNeutralDataPath">中立ファイルのパス</param>
        /// <param name="fileAttribute">結果格納用属性</param>
        /// <returns>お気に入り注釈ツール機能情報データのアップグレードの成否(true：成功、false：失敗)</returns>
        private bool complementFavoriteAnnotationData(string i_previousNeutralDataPath, UpgradeFileAttributes fileAttribute)
        {
            // Loads the old favorite file, writes the running product version into it, converts
            // every child-data entry, and saves the file to the new neutral folder.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_previousNeutralDataPath, fileAttribute);
            // Stays true unless loading fails or one of the caught exceptions occurs.
            bool isSuccessful = true;
            try
            {
                // The load uses a fixed attribute, which is the same value the only caller passes
                // as fileAttribute.
                XmlDocument xmlDocument = this.loadXmlFile(i_previousNeutralDataPath, UpgradeFileAttributes.FavoriteAnnotationFile | UpgradeFileAttributes.PreviousVersionNeutralFolder);
                if (xmlDocument == null)
                {
                    isSuccessful = false;
                    return isSuccessful;
                }
                
                // Maps the x prefix to the XAML namespace. Every name in the queries below carries
                // this prefix, so the file's elements must be in that namespace.
                XmlNamespaceManager xmlNameSpaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                xmlNameSpaceManager.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");

                string elroVoFavoriteAnnotationPath = "//x:" + FAVORITEANNOTATION_IWDTFAVORITEANNOTATION_TAG;  

                // The leading "//" finds the favorite root element anywhere in the document.
                XmlNode elroVoFavoriteAnnotation = xmlDocument.SelectSingleNode(elroVoFavoriteAnnotationPath, xmlNameSpaceManager);

                // The leading "//" searches from the document root, not from
                // elroVoFavoriteAnnotation. The first Version element in the document is used.
                XmlNode versionNode = elroVoFavoriteAnnotation.SelectSingleNode("//x:" + FAVORITEANNOTATION_VERSION_TAG, xmlNameSpaceManager);

                // The old version text is read before it is overwritten below, so the converter
                // gets the file's original version.
                string[] versionList = versionNode.InnerText.Split('.');

                // int.MaxValue is the value used when the version has fewer than two parts. For
                // example, "4" gives MaxValue for both numbers.
                int majorVersion = int.MaxValue;
                int minorVersion = int.MaxValue;

                // For example, "3.10.0" gives major 3 and minor 10. Any part after the first two
                // is ignored.
                if (versionList != null && 1 < versionList.Length)
                {
                    majorVersion = int.Parse(versionList[0], CultureInfo.InvariantCulture);
                    minorVersion = int.Parse(versionList[1], CultureInfo.InvariantCulture);
                }

                // Builds "Major.Minor.Revision" from the running product, for example 5.2.1, and
                // writes it over the old version text.
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                StringBuilder versionInfoStrBuilder = new StringBuilder();
                versionInfoStrBuilder.Append(productInfo.MajorVersion.ToString(CultureInfo.InvariantCulture));
                versionInfoStrBuilder.Append(".");
                versionInfoStrBuilder.Append(productInfo.MinorVersion.ToString(CultureInfo.InvariantCulture));
                versionInfoStrBuilder.Append(".");
                versionInfoStrBuilder.Append(productInfo.Revision.ToString(CultureInfo.InvariantCulture));

                // 現行のバージョン情報をセットする
                versionNode.InnerText = versionInfoStrBuilder.ToString();

                // Selects every child-data element under a list under a favorite data element, at
                // any depth in the document.
                string favoriteAnnotationListPath = "//x:" + FAVORITEANNOTATION_FAVORITEANNOTATIONDATA_TAG + "//x:" + FAVORITEANNOTATION_FAVORITEANNOTATIONLIST_TAG + "//x:" + FAVORITEANNOTATION_FAVORITEANNOTATIONCHILDDATA_TAG;
                // SelectNodes is called on the root element, but the leading "//" still searches
                // the whole document.
                XmlNodeList favoriteAnnotationListChildData = elroVoFavoriteAnnotation.SelectNodes(favoriteAnnotationListPath, xmlNameSpaceManager);
                CDtComplementFavoriteAnnotation complementFavoriteAnnotationImpl = new CDtComplementFavoriteAnnotation();

                // A child-data entry is rebuilt only when it has a direct AnnotationType child.
                // Other entries are left as they are.
                foreach (XmlNode favoriteAnnotationChildDataNode in favoriteAnnotationListChildData)
                {
                    foreach (XmlNode childNode in favoriteAnnotationChildDataNode.ChildNodes)
                    {
                        if (childNode.Name == FAVORITEANNOTATION_ANNOTATIONTYPE_TAG)
                        {
                            // The converter receives the original major and minor numbers. A null
                            // return leaves the entry unchanged.
                            XmlDocument convertFavoriteAnnotationChildDataXmlDocument = complementFavoriteAnnotationImpl.MakeComplementFavoriteAnnotationXmlDocument(favoriteAnnotationChildDataNode, majorVersion, minorVersion);
                            if (convertFavoriteAnnotationChildDataXmlDocument != null)
                            {
                                // RemoveAll clears both the children and the attributes. The
                                // converted document's root children then become the entry's new
                                // children.
                                favoriteAnnotationChildDataNode.RemoveAll();
                                foreach (XmlNode convertChildNode in convertFavoriteAnnotationChildDataXmlDocument.DocumentElement.ChildNodes)
                                {
                                    // ImportNode is needed because nodes from the converter's
                                    // document cannot be appended directly to this document.
                                    XmlNode importChildNode = xmlDocument.ImportNode(convertChildNode, true);
                                    favoriteAnnotationChildDataNode.AppendChild(importChildNode);
                                }
                            }
                        }
                    }
                }

                // ファイルの書き出し
                this.saveXmlDocument(xmlDocument, this.m_newVersionNeutralFolderPath, FAVORITEANNOTATION_DATAFILE_NAME, UpgradeFileAttributes.FavoriteAnnotationFile | UpgradeFileAttributes.PreviousVersionNeutralFolder);
            }
            catch (IOException ioException)
            {
                // IO and access failures make the method return false, and
                // upgradeFavoriteAnnotationData then skips copying the data folder.
                this.m_logger.LogErrorException(ioException);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
                isSuccessful = false;
            }
            catch (SecurityException securityEx)
            {
                this.m_logger.LogErrorException(securityEx);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
                isSuccessful = false;
            }
            catch (UnauthorizedAccessException unauthorizedEx)
            {
                this.m_logger.LogErrorException(unauthorizedEx);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
                isSuccessful = false;
            }
            finally
            {
                // The finally logs the return value on every path, including the early return
                // after a failed load.
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", isSuccessful);
            }
            return isSuccessful;
        }

        /// <summary>
        /// 新規で追加された内容などを初期化する等、情報が足りない箇所を補完する
        /// </summary>
        /// <param name="io_editSettingDataDocument">書き換え対象の設定情報データドキュメント</param>
        /// <param name="fileAttribute">ファイルの属性</param>
        private void complementSettingData(XmlDocument io_editSettingDataDocument, UpgradeFileAttributes fileAttribute)
        {
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", io_editSettingDataDocument, fileAttribute);

            try
            {
                // Setting.xmlの日付印補完タイプの内容をLocaleの形式に変更する
                XmlNode settingDataRoot = io_editSettingDataDocument.DocumentElement.SelectSingleNode(SYSTEM_SETTING_DATA_TAG);
                // DefaultDateStampID is looked up only as a direct child of the root.
                XmlNode datestampIdNode = io_editSettingDataDocument.DocumentElement.SelectSingleNode("DefaultDateStampID");

                // Stays empty when the ID is neither LongDatePattern nor ShortDatePattern. An
                // empty DateTimeFormat is still written in that case.
                string dateTimeFormatstring = string.Empty;

                if (datestampIdNode != null)
                {
                    // The comparison is an exact, case-sensitive match. The pattern comes from the
                    // culture running the upgrade. For example, under en-US, ShortDatePattern
                    // gives "M/d/yyyy".
                    if (string.Equals(datestampIdNode.InnerText, ANNOTATION_LONGDATEPATTERN_TAG))
                    {
                        dateTimeFormatstring = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
                    }
                    else if(string.Equals(datestampIdNode.InnerText, ANNOTATION_SHORTDATEPATTERN_TAG))
                    {
                        dateTimeFormatstring = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    }

                    // The old ID element is removed whatever its value, so the file can no longer
                    // hold the old ID form.
                    io_editSettingDataDocument.DocumentElement.RemoveChild(datestampIdNode);
                }

                // The first DateStamp element anywhere in the document receives the format.
                XmlNode dateStamp = io_editSettingDataDocument.GetElementsByTagName("DateStamp")[0];

                // The format is added only when an ID element was found and a DateStamp exists. If
                // DateStamp is missing, the ID is still removed and the pattern is discarded.
                if (datestampIdNode != null && dateStamp != null)
                {
                    XmlNode dateTimeFormat = io_editSettingDataDocument.CreateElement(ANNOTATION_DATETIMEFORMAT_TAG);
                    if (dateTimeFormat != null)
                    {
                        // For example, an ID of ShortDatePattern under en-US produces
                        // <DateTimeFormat>M/d/yyyy</DateTimeFormat> inside DateStamp.
                        dateTimeFormat.InnerText = dateTimeFormatstring;
                        dateStamp.AppendChild(dateTimeFormat);
                    }
                }                
            }
            catch (XPathException ex)
            {
                // An XPath failure records XmlException. Any changes made before the failure stay
                // in the document.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttribute, UpgradeResultAttributes.XmlException);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// システム情報の不足データに情報を書き加えてください
        /// </summary>
        /// <param name="i_fileAttribute">ファイルの属性</param>
        /// <param name="i_fixedSealSizeValue">印鑑サイズ固定化データ</param>
        /// <param name="io_editSettingDataDocument">書き換え対象のシステム情報ドキュメント</param>
        private void complementSystemSettingData(UpgradeFileAttributes i_fileAttribute, bool i_fixedSealSizeValue, XmlDocument io_editSettingDataDocument)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_fileAttribute, i_fixedSealSizeValue, io_editSettingDataDocument);
                
                // The first FixedSealSize anywhere in the document is updated. If there is none, a
                // new one is appended to the root.
                XmlNodeList fixedSealSizeNodeList = io_editSettingDataDocument.GetElementsByTagName(SYSTEM_FIXED_SEAL_SIZE_TAG);
                if (fixedSealSizeNodeList != null && 0 < fixedSealSizeNodeList.Count)
                {
                    (fixedSealSizeNodeList[0]).InnerText = i_fixedSealSizeValue.ToString();
                }
                else
                {
                    // bool.ToString writes "True" or "False", which is the same form the old value
                    // was parsed from.
                    XmlNode fixedSealSizeNode = io_editSettingDataDocument.CreateElement(SYSTEM_FIXED_SEAL_SIZE_TAG);
                    if (fixedSealSizeNode != null)
                    {
                        fixedSealSizeNode.InnerText = i_fixedSealSizeValue.ToString();

                        // 子ノードが複数あっても最後に追加する
                        io_editSettingDataDocument.DocumentElement.AppendChild(fixedSealSizeNode);
                    }
                }
            }
            catch (XPathException ex)
            {
                // An XPath failure records NG under the target attribute. The caller still saves
                // the document.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.XmlException);
            }
            finally
            {
                // The format string has a placeholder but no argument is supplied, so only the
                // template is passed.
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Result1 = {0}");
            }
        }

        /// <summary>
        /// 捺印機能でセットされる設定以外の情報を消す
        /// </summary>
        /// <param name="io_impressionESealDataDocument">書き換え対象の私印情報データドキュメント</param>
        /// <param name="i_fileAttribute">ファイルの属性</param>
        private void eliminationImpressionESealData(XmlDocument io_impressionESealDataDocument, UpgradeFileAttributes i_fileAttribute)
        {
            // Keeps only the impression e-seal entries that pass a warrant check. Entries with any
            // other ESeals value are never touched.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", io_impressionESealDataDocument, i_fileAttribute);

            try
            {
                // A document with no root is left unchanged.
                var esealDataRoot = io_impressionESealDataDocument.DocumentElement;

                if (esealDataRoot != null)
                {
                    // 捺印機能以外の情報との切り分けを行う
                    var xpath = @"ESeal[@ESeals='Impression']";
                    // The matches are copied into a list first, so removing nodes does not disturb
                    // the node list being iterated.
                    var esealDataNodes = new List<XmlNode>();
                    // The relative path selects only direct ESeal children of the root whose
                    // ESeals attribute equals "Impression".
                    foreach (XmlNode selectedNode in esealDataRoot.SelectNodes(xpath))
                    {
                        esealDataNodes.Add(selectedNode);
                    }
                    foreach (XmlNode esealDataNode in esealDataNodes)
                    {
                        // An entry is removed only when it has a non-empty ImpressionWithWarrant
                        // child that does not parse as true. For example, "False" and "yes" are
                        // removed, "True" is kept, and a missing or empty child keeps the entry.
                        bool needRemove = false;
                        var xpath2 = "ImpressionWithWarrant";
                        var refineNode = esealDataNode.SelectSingleNode(xpath2);
                        if (refineNode != null && !string.IsNullOrEmpty(refineNode.InnerText))
                        {
                            bool isImpressionWithWarrant = false;
                            if (!bool.TryParse(refineNode.InnerText, out isImpressionWithWarrant) || !isImpressionWithWarrant)
                            {
                                needRemove = true;
                            }
                        }

                        // 無い場合は削除する
                        if (needRemove)
                        {
                            // Safe to remove from the root, because every selected node is a
                            // direct child of it.
                            esealDataRoot.RemoveChild(esealDataNode);
                        }
                    }
                }

            }
            catch (IOException ex)
            {
                // The exceptions caught here are recorded with the Write flag under the impression
                // attribute.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
            }
            catch (SecurityException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            catch (UnauthorizedAccessException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ディレクトリ階層をコピーする
        /// </summary>
        /// <param name="i_sourceDirectoryPath">コピー元のディレクトリパス</param>
        /// <param name="i_destDirectoryPath">コピー先のディレクトリパス</param>
        private void copyDirectory(string i_sourceDirectoryPath, string i_destDirectoryPath)
        {
            // Every result from this method uses the favorite annotation and previous neutral
            // flags, whatever paths are passed in.
            UpgradeFileAttributes fileAttributes = UpgradeFileAttributes.FavoriteAnnotationFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sourceDirectoryPath, i_destDirectoryPath);

                //不正な値の場合はログの出力とリターンの返却を行う
                bool isValidArgument = true;
                // Each failed check adds its own None entry. A null source adds three entries: one
                // for null, one for null-or-empty, and one because Directory.Exists(null) is
                // false.
                if (i_sourceDirectoryPath == null)
                {
                    m_returnResult.AddResult(UpgradeResultKinds.None, fileAttributes, UpgradeResultAttributes.None);
                    isValidArgument = false;
                }
                if (String.IsNullOrEmpty(i_sourceDirectoryPath))
                {
                    m_returnResult.AddResult(UpgradeResultKinds.None, fileAttributes, UpgradeResultAttributes.None);
                    isValidArgument = false;
                }
                // A source folder that does not exist stops the copy with a None result, not an
                // error.
                if (!Directory.Exists(i_sourceDirectoryPath))
                {
                    m_returnResult.AddResult(UpgradeResultKinds.None, fileAttributes, UpgradeResultAttributes.None);
                    isValidArgument = false;
                }
                if (i_destDirectoryPath == null)
                {
                    m_returnResult.AddResult(UpgradeResultKinds.None, fileAttributes, UpgradeResultAttributes.None);
                    isValidArgument = false;
                }
                if (String.IsNullOrEmpty(i_destDirectoryPath))
                {
                    m_returnResult.AddResult(UpgradeResultKinds.None, fileAttributes, UpgradeResultAttributes.None);
                    isValidArgument = false;
                }

                // Only when every check passed is the destination created and filled.
                if (isValidArgument)
                {
                    if (!Directory.Exists(i_destDirectoryPath))
                    {
                        Directory.CreateDirectory(i_destDirectoryPath);
                    }

                    // Only files directly in the source folder are copied. Subfolders are not
                    // recursed into.
                    string[] fileList = Directory.GetFiles(i_sourceDirectoryPath);

                    // The destination path is built by adding the separator to the destination
                    // folder and then the file name.
                    string pathWithSlash = i_destDirectoryPath + Path.DirectorySeparatorChar;

                    foreach (string filePath in fileList)
                    {
                        string fileName = Path.GetFileName(filePath);
                        // Copies without overwrite. An existing destination file throws an
                        // IOException, the catch below records it, and the remaining files are
                        // skipped.
                        File.Copy(filePath, pathWithSlash + fileName);
                    }
                }
            }
            catch (IOException ioException)
            {
                // The NG entry is recorded with the Write flag.
                this.m_logger.LogErrorException(ioException);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttributes, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
            }
            catch (SecurityException securityEx)
            {
                this.m_logger.LogErrorException(securityEx);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttributes, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            catch (UnauthorizedAccessException unauthorizedEx)
            {
                this.m_logger.LogErrorException(unauthorizedEx);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, fileAttributes, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            finally
            {
                // Always paired with the start log at the top of the try.
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 前バージョンの中立→新中立のようなデータの移行をおこないます
        /// </summary>
        /// <param name="i_fileName">移行するファイル名</param>
        /// <param name="i_fileAttribute">結果情報属性情報</param>
        private void copyBetweenNeutralData(string i_fileName, UpgradeFileAttributes i_fileAttribute)
        {
            // The result kind stays None unless a copy is attempted.
            Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds resultKinds = Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds.None;  //結果情報
            UpgradeResultAttributes resultAtributes = UpgradeResultAttributes.None;                                                                      //結果情報属性
            UpgradeFileAttributes fileAttribute = i_fileAttribute;                                                                                       //結果情報属性にファイル情報属性を付与したもの

            //一つ前のバージョンの中立ファイルを取得　あればコピーなければ一つ前の中立フォルダの情報
            string previousNeutralDataPath = Path.Combine(this.m_previousVersionNeutralFolderPath, i_fileName);
            // If the old neutral file exists, the result is recorded under the new neutral folder
            // flag.
            if (File.Exists(previousNeutralDataPath))
            {
                fileAttribute = fileAttribute | UpgradeFileAttributes.NewVersionNeutralFolder;

                // Creates the target folder, because this step can run before anything else has
                // been written there.
                if (!Directory.Exists(this.m_newVersionNeutralFolderPath))
                {
                    Directory.CreateDirectory(this.m_newVersionNeutralFolderPath);
                }

                // The target file name is the same as the source file name.
                string newVersionNeutralDataPath = Path.Combine(this.m_newVersionNeutralFolderPath, i_fileName);

                // そもそもファイルがある場合はコピーしない ここではただ情報を格納するのみ
                if (!File.Exists(newVersionNeutralDataPath))
                {
                    try
                    {
                        // The copy happens only when the target is missing, and does not
                        // overwrite. An existing new-version file is kept, and the result stays
                        // None.
                        File.Copy(previousNeutralDataPath, newVersionNeutralDataPath, false);
                        resultKinds = Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds.OK;
                    }
                    catch (IOException ex)
                    {
                        // Each caught failure becomes NG with the Write flag. The single AddResult
                        // below records it.
                        m_logger.LogErrorException(ex);
                        resultKinds = Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds.NG;
                        resultAtributes = UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write;
                    }
                    catch (SecurityException ex)
                    {
                        m_logger.LogErrorException(ex);
                        resultKinds = Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds.NG;
                        resultAtributes = UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        m_logger.LogErrorException(ex);
                        resultKinds = Selnevel.elroVo.Common.Configuration.Upgrade.UpgradeResultKinds.NG;
                        resultAtributes = UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write;
                    }
                }
            }
            else
            {
                // If the old file is missing, a None result is recorded under the previous neutral
                // folder flag.
                fileAttribute = fileAttribute | UpgradeFileAttributes.PreviousVersionNeutralFolder;
            }

            // Every call adds exactly one result entry, whichever branch ran.
            this.m_returnResult.AddResult(resultKinds, fileAttribute, resultAtributes);
        }

        /// <summary>
        /// 一つ前のバージョンの印鑑サイズ固定化の値情報を取得する
        /// </summary>
        /// <returns>印鑑サイズ固定化データ</returns>
        private bool? getPreviousVersionMenuFixedSealSize()
        {
            // null means "no value". upgradeUserSystemSettingsData uses null to skip the fixed
            // seal size handling.
            bool? value = null;
            // There is only a finally, no catch. A value that Convert.ToBoolean cannot read throws
            // a FormatException into UpgradeUserData. For example, "true" gives true, but "1"
            // throws.
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    null);

                // Readで使うパスを取得
                string filePath = Path.Combine(this.m_previousVersionNeutralFolderPath, s_settingDataFileName);

                UpgradeFileAttributes fileAttribute = UpgradeFileAttributes.SettingDataFile | UpgradeFileAttributes.PreviousVersionNeutralFolder;
                // Reads the old neutral setting file, which the earlier steps never change because
                // they write only to the new folder.
                XmlDocument document = this.loadXmlFile(filePath, fileAttribute);

                if (document != null)
                {
                    XmlElement settingDataRoot = document.DocumentElement;

                    // A root other than SettingData gives null without recording a result.
                    // loadXmlFile has already recorded the load itself.
                    if (settingDataRoot.Name.Equals(SYSTEM_SETTING_DATA_TAG))
                    {
                        // Uses the deleted-tag name, which is the old element's name, and takes
                        // the first match anywhere under the root.
                        XmlNodeList fixedSealSizeNodeList = settingDataRoot.GetElementsByTagName(DeleteTagName.MenuFixedSealSize.ToString());

                        if (fixedSealSizeNodeList != null && 0 < fixedSealSizeNodeList.Count)
                        {
                            XmlNode fixedSealSizeNode = fixedSealSizeNodeList.Item(0);
                            if (fixedSealSizeNode != null)
                            {
                                value = Convert.ToBoolean(fixedSealSizeNode.InnerText, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", value);
            }
            return value;
        }

        /// <summary>
        /// 設定情報をマージする
        /// </summary>
        /// <param name="settingDataDocument">下地の設定情報ドキュメント</param>
        /// <param name="settingDataRoot">下地のルート情報</param>
        /// <param name="mergeSettingDataDocument">マージするデータのドキュメント</param>
        /// <param name="mergeFileAttribute">結果情報</param>
        /// <param name="method">マージ方式</param>
        private void mergeSettingData(XmlDocument settingDataDocument, XmlElement settingDataRoot, 
                                        XmlDocument mergeSettingDataDocument, UpgradeFileAttributes mergeFileAttribute, MergeMethod method)
        {
            // Matches only direct children of the two roots by element name. AnnotationPalette
            // gets a deeper merge, one entry at a time.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //まずルートノード名が同じであることを確認する
            XmlElement mergeSettingDataRoot = mergeSettingDataDocument.DocumentElement;

            //指定したノード名は故意に固定化
            if (!mergeSettingDataRoot.Name.Equals(settingDataRoot.Name))
            {
                // The root names must match exactly. A mismatch records InvalidData and merges
                // nothing.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, mergeFileAttribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            // Only top-level element children are merged. Text, comments and whitespace under the
            // merge root are skipped.
            foreach (XmlNode mergeChildNode in mergeSettingDataRoot.ChildNodes)
            {
                XmlElement mergeSettingDataNode = mergeChildNode as XmlElement;
                if (mergeSettingDataNode == null)
                {
                    continue;
                }
                // The element name is used as a relative XPath, so the match is the first direct
                // child with that name in the base.
                XmlNode node = settingDataRoot.SelectSingleNode(mergeSettingDataNode.Name);
                if (node == null)
                {
                    // A missing element is created with the same name and inner XML and appended
                    // at the end. Its attributes are not copied. With MergeMethod.None nothing is
                    // added.
                    if (method == MergeMethod.ShortageOverride || method == MergeMethod.Shortage)
                    {
                        // ノードが存在しなければ作成
                        var newNode = settingDataDocument.CreateElement(mergeSettingDataNode.Name);

                        // 子情報はそのままコピー
                        newNode.InnerXml = mergeSettingDataNode.InnerXml;

                        //親に追加
                        settingDataRoot.AppendChild(newNode);

                        // 追加したことをメッセージ出力
                        this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                    }
                }
                else
                {
                    //上書き
                    if (method == MergeMethod.ShortageOverride)
                    {
                        // With ShortageOverride, AnnotationPalette is merged entry by entry, so
                        // entries only in the base survive. For example, a base palette A,B merged
                        // with B',C gives A,B',C. Other elements are replaced as a whole.
                        if (mergeSettingDataNode.Name.Equals(FileControl.SettingDatas.AnnotationPalette.ToString()))
                        {
                            //Annotationパレットデータをマージ
                            XmlNode settingDataPalette = settingDataRoot.SelectSingleNode(FileControl.SettingDatas.AnnotationPalette.ToString());
                            // settingDataPalette is the same base element already found as node.
                            mergeAnnotationPaletteSettingData(settingDataDocument, settingDataPalette as XmlElement, mergeSettingDataNode, mergeFileAttribute, method);
                        }
                        else
                        {
                            // 子情報はそのままコピー
                            node.InnerXml = mergeSettingDataNode.InnerXml;
                            // Each replaced element adds its own OK result. With Shortage,
                            // existing elements are never changed.
                            this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                        }
                    }
                }
            }
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// カスタム設定情報をマージする
        /// </summary>
        /// <param name="settingDataDocument">下地のカスタム設定情報ドキュメント</param>
        /// <param name="settingDataRoot">下地のルート情報</param>
        /// <param name="mergeSettingDataDocument">マージするデータのドキュメント</param>
        /// <param name="mergeFileAttribute">結果情報</param>
        /// <param name="method">マージ方式</param>
        private void mergeCustomSettingData(XmlDocument settingDataDocument, XmlElement settingDataRoot,
                                        XmlDocument mergeSettingDataDocument, UpgradeFileAttributes mergeFileAttribute, MergeMethod method)
        {
            // Same merge rules as mergeSettingData, but every element, including any palette, is
            // replaced as a whole.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //まずルートノード名が同じであることを確認する
            XmlElement mergeSettingDataRoot = mergeSettingDataDocument.DocumentElement;

            //指定したノード名は故意に固定化
            if (!mergeSettingDataRoot.Name.Equals(settingDataRoot.Name))
            {
                // A root name mismatch records InvalidData, and the base document is returned
                // unchanged.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, mergeFileAttribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            // Only element children are considered. Other node types are skipped.
            foreach (XmlNode node in mergeSettingDataRoot.ChildNodes)
            {
                XmlElement mergeSettingDataNode = node as XmlElement;
                if (mergeSettingDataNode != null)
                {
                    // The first direct child with the same name is matched. Duplicate names in the
                    // base are not matched separately.
                    XmlNode currentNode = settingDataRoot.SelectSingleNode(mergeSettingDataNode.Name);
                    if (currentNode == null)
                    {
                        // A missing element is added with its inner XML but without its
                        // attributes.
                        if (method == MergeMethod.ShortageOverride || method == MergeMethod.Shortage)
                        {
                            // ノードが存在しなければ作成
                            var newNode = settingDataDocument.CreateElement(mergeSettingDataNode.Name);

                            // 子情報はそのままコピー
                            newNode.InnerXml = mergeSettingDataNode.InnerXml;

                            //親に追加
                            settingDataRoot.AppendChild(newNode);

                            // 追加したことをメッセージ出力
                            this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                        }
                    }
                    else
                    {
                        //上書き
                        if (method == MergeMethod.ShortageOverride)
                        {
                            // 子情報はそのままコピー
                            currentNode.InnerXml = mergeSettingDataNode.InnerXml;
                            // Under ShortageOverride an existing element's content is replaced,
                            // and one OK entry is added per element.
                            this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                        }
                    }
                }
            }
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 注釈パレット設定情報をマージする
        /// </summary>
        /// <param name="settingDataDocument">下地の設定情報ドキュメント</param>
        /// <param name="settingDataRoot">下地のパレットルート情報</param>
        /// <param name="mergeSettingDataRoot">マージするパレットデータのノード</param>
        /// <param name="mergeFileAttribute">結果情報</param>
        /// <param name="method">マージ方式</param>
        private void mergeAnnotationPaletteSettingData(XmlDocument settingDataDocument, XmlElement settingDataRoot,
                                        XmlElement mergeSettingDataRoot, UpgradeFileAttributes mergeFileAttribute, MergeMethod method)
        {
            // There is no root-name check here. The caller has already matched the palette
            // elements by name.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            // Each direct element child of the merge palette is matched by name against the base
            // palette's direct children.
            foreach (XmlNode mergeChildNode in mergeSettingDataRoot.ChildNodes)
            {
                XmlElement mergeNode = mergeChildNode as XmlElement;
                if (mergeNode == null)
                {
                    continue;
                }
                // If several children share a name, only the first one in the base is updated.
                XmlNode node = settingDataRoot.SelectSingleNode(mergeNode.Name);
                if (node == null)
                {
                    // Missing palette entries are appended with their inner XML only. Their
                    // attributes are dropped.
                    if (method == MergeMethod.ShortageOverride || method == MergeMethod.Shortage)
                    {
                        // ノードが存在しなければ作成
                        var newNode = settingDataDocument.CreateElement(mergeNode.Name);

                        // 子情報はそのままコピー
                        newNode.InnerXml = mergeNode.InnerXml;

                        //親に追加
                        settingDataRoot.AppendChild(newNode);

                        // 追加したことをメッセージ出力
                        this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                    }
                }
                else
                {
                    //上書き マージ元からの内容を上書きする
                    if (method == MergeMethod.ShortageOverride)
                    {
                        // 子情報はそのままコピー
                        node.InnerXml = mergeNode.InnerXml;
                        // An existing entry's content is replaced only under ShortageOverride. The
                        // caller only calls this method under that mode.
                        this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                    }
                }
            }
        }

        /// <summary>
        /// 私印情報をマージする
        /// </summary>
        /// <param name="esealDataDocument">下地の私印情報ドキュメント</param>
        /// <param name="esealDataRoot">下地の私印情報のルートノード</param>
        /// <param name="mergeESealDataDocument">マージするデータのドキュメント</param>
        /// <param name="mergeFileAttribute">結果情報</param>
        /// <param name="method">マージ方式</param>
        private void mergeESealData(XmlDocument esealDataDocument, XmlElement esealDataRoot,
                                        XmlDocument mergeESealDataDocument, UpgradeFileAttributes mergeFileAttribute, MergeMethod method)
        {
            // Merges e-seal entries by their ESealId attribute rather than by element name, so
            // several ESeal elements can sit side by side.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            // まずルートノード名が同じであることを確認する
            XmlElement mergeESealDataRoot = mergeESealDataDocument.DocumentElement;

            // 指定したノード名は故意に固定化
            if (!mergeESealDataRoot.Name.Equals(esealDataRoot.Name))
            {
                // A root mismatch records InvalidData and leaves the base unchanged.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, mergeFileAttribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            // Only element children named ESeal are merged. Other elements in the merge document
            // are neither added nor replaced.
            foreach (XmlNode eNode in mergeESealDataRoot.ChildNodes)
            {
                if (eNode.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = eNode as XmlElement;
                    if (element.Name.Equals(RootTags.ESeal.ToString()))
                    {   // 私印タグの場合
                        // 登録されている印影のIDを取得
                        XmlNode esealIDNode = element.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());

                        // 一致する IDの印影が存在するか検索
                        XmlElement currentNode = searchESeal(esealDataRoot, esealIDNode.Value);
                        // searchESeal compares IDs with exact string equality and returns the
                        // first match or null.
                        if (currentNode == null)
                        {
                            // A new ESeal is built in the base document. Each attribute is
                            // recreated by name, the inner XML is copied, and the element is
                            // appended at the end.
                            if (method == MergeMethod.ShortageOverride || method == MergeMethod.Shortage)
                            {
                                // ノードが存在しなければ作成
                                XmlNode eSealNode = esealDataDocument.CreateElement(element.Name);

                                // 属性情報をコピー
                                foreach (XmlAttribute attribute in element.Attributes)
                                {
                                    // Attributes are recreated by qualified name only, so their
                                    // namespace URIs are not copied.
                                    XmlAttribute createAttribute = esealDataDocument.CreateAttribute(attribute.Name);
                                    createAttribute.Value = attribute.Value;
                                    eSealNode.Attributes.Append(createAttribute);
                                }

                                // 子情報はそのままコピー
                                eSealNode.InnerXml = element.InnerXml;

                                //親に追加
                                esealDataRoot.AppendChild(eSealNode);

                                // 追加したことをメッセージ出力
                                this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                            }
                        }
                        else
                        {
                            // 上書き
                            if (method == MergeMethod.ShortageOverride)
                            {
                                // 属性情報をコピー
                                currentNode.Attributes.RemoveAll();
                                // Under ShortageOverride all attributes of the matched entry are
                                // replaced. An attribute only on the base entry is lost. For
                                // example, if base seal A has Foo and the merge copy of A lacks
                                // it, Foo disappears.
                                foreach (XmlAttribute attribute in element.Attributes)
                                {
                                    XmlAttribute createAttribute = esealDataDocument.CreateAttribute(attribute.Name);
                                    createAttribute.Value = attribute.Value;
                                    currentNode.Attributes.Append(createAttribute);
                                }
                                
                                // 子情報はそのままコピー
                                currentNode.InnerXml = element.InnerXml;
                                // One OK entry is added per replaced seal.
                                this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                            }
                        }
                    }
                }
            }
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        // 与えられたルートノードからIDをもとに印影XmlDataを検索し、ルート格納して返却する
        private static XmlElement searchESeal(XmlElement searchRootElement, string esealID)
        {
            // A null result tells mergeESealData that the seal is new.
            XmlElement currentRootElement = null;

            // IDをもとに登録されていインXmlを検索
            foreach (XmlNode eNode in searchRootElement.ChildNodes)
            {
                // Every element child is checked, whatever its name, and the first one with a
                // matching ESealId is returned.
                if (eNode.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = eNode as XmlElement;
                    // Elements without an ESealId attribute are skipped.
                    var nameAttributeNode = element.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());

                    // 登録されている印影のIDを見て一致するか確認  (廃止されているため、登録されているIDと等しいか否かだけ確認)
                    if (nameAttributeNode != null && nameAttributeNode.Value.Equals(esealID))
                    {
                        // Stopping at the first match means a duplicated ID only ever affects the
                        // earlier element.
                        currentRootElement = element;
                        break;
                    }
                }
            }

            return currentRootElement;
        }

        /// <summary>
        /// 官印情報データをマージする
        /// </summary>
        /// <param name="stampDataDocument">下地の官印情報ドキュメント</param>
        /// <param name="stampDataRoot">下地の官印情報のルートノード</param>
        /// <param name="mergeStampDataDocument">マージするデータのドキュメント</param>
        /// <param name="mergeFileAttribute">結果情報</param>
        /// <param name="method">マージ方式</param>
        private void mergeStampData(XmlDocument stampDataDocument, XmlElement stampDataRoot,
                                        XmlDocument mergeStampDataDocument, UpgradeFileAttributes mergeFileAttribute, MergeMethod method)
        {
            // Same structure as mergeESealData, but it matches Stamp elements by their StampId
            // attribute.
            this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            // まずルートノード名が同じであることを確認する
            XmlElement mergeStampDataRoot = mergeStampDataDocument.DocumentElement;
            
            // 指定したノード名は故意に固定化
            if (!mergeStampDataRoot.Name.Equals(stampDataRoot.Name))
            {
                // A root mismatch records InvalidData and merges nothing.
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, mergeFileAttribute, UpgradeResultAttributes.InvalidDataException);
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                return;
            }

            // Only element children are checked. Non-Stamp elements in the merge document are
            // ignored.
            foreach (XmlNode sNode in mergeStampDataRoot.ChildNodes)
            {
                if (sNode.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = sNode as XmlElement;

                    // Only elements named Stamp take part in the merge.
                    if (element.Name.Equals(RootTags.Stamp.ToString()))
                    {   // 官印タグの場合
                        // 登録されている印影のIDを取得
                        var stampIDNode = element.Attributes.GetNamedItem(StampAttributes.StampId.ToString());

                        // 一致する IDの印影が存在するか検索
                        XmlElement currentNode = searchStamp(stampDataRoot, stampIDNode.Value);
                        // searchStamp returns the first base child with the same StampId, or null
                        // when the stamp is new.
                        if (currentNode == null)
                        {
                            // A new stamp gets copies of all attributes and the inner XML, and is
                            // appended at the end of the base root.
                            if (method == MergeMethod.ShortageOverride || method == MergeMethod.Shortage)
                            {
                                // ノードが存在しなければ作成
                                XmlNode stampNode = stampDataDocument.CreateElement(element.Name);

                                // 属性情報をコピー
                                foreach (XmlAttribute attribute in element.Attributes)
                                {
                                    // Each attribute is recreated by name in the base document.
                                    XmlAttribute createAttribute = stampDataDocument.CreateAttribute(attribute.Name);
                                    createAttribute.Value = attribute.Value;
                                    stampNode.Attributes.Append(createAttribute);
                                }

                                // 子情報はそのままコピー
                                stampNode.InnerXml = element.InnerXml;

                                //親に追加
                                stampDataRoot.AppendChild(stampNode);

                                // 追加したことをメッセージ出力
                                this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                            }
                        }
                        else
                        {
                            // 上書き
                            if (method == MergeMethod.ShortageOverride)
                            {
                                // 属性情報をコピー
                                currentNode.Attributes.RemoveAll();
                                // Under ShortageOverride the old attributes are cleared first, so
                                // the result has exactly the merge copy's attributes and children.
                                foreach (XmlAttribute attribute in element.Attributes)
                                {
                                    XmlAttribute createAttribute = stampDataDocument.CreateAttribute(attribute.Name);
                                    createAttribute.Value = attribute.Value;
                                    currentNode.Attributes.Append(createAttribute);
                                }
                                // 子情報はそのままコピー
                                currentNode.InnerXml = element.InnerXml;

                                // One OK result is added per overwritten stamp.
                                this.m_returnResult.AddResult(UpgradeResultKinds.OK, mergeFileAttribute, UpgradeResultAttributes.None);
                            }
                        }
                    }
                }
            }
            this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 与えられたルートノードからIDをもとに官印XmlDataを検索し、ルート格納して返却する
        /// </summary>
        /// <param name="searchRootElement">値</param>
        /// <param name="stampID">値</param>
        /// <returns>戻り値</returns>
        private static XmlElement searchStamp(XmlElement searchRootElement, string stampID)
        {
            // Stays null when no element has the given StampId.
            XmlElement currentRootElement = null;

            // IDをもとに登録されていインXmlを検索
            foreach (XmlNode sNode in searchRootElement.ChildNodes)
            {
                // This is a linear scan over direct children, regardless of their element names.
                if (sNode.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = sNode as XmlElement;

                    // Elements without a StampId attribute cannot match.
                    var nameAttributeNode = element.Attributes.GetNamedItem(StampAttributes.StampId.ToString());

                    // 登録されている印影のIDを見て一致するか確認  (入力になるなどが一致しているか見ない）
                    if (nameAttributeNode != null && nameAttributeNode.Value.Equals(stampID))
                    {
                        // The first match wins. Later elements with the same ID are never
                        // returned.
                        currentRootElement = element;
                        break;
                    }
                }
            }

            return currentRootElement;
        }

        /// <summary>
        /// 印影捺印機能のアップグレードデータを編集アップグレードに使うデータを仕様書に従って、
        /// レイヤー別データ読込、そのマージ、汎用編集データマージを実施して、
        /// 編集用データを作成して返却します
        /// </summary>
        /// <param name="i_baseAttribute">レイヤー別に付加する属性</param>
        /// <param name="i_dataFileName">読み込む際のデータ名称</param>
        /// <param name="i_margeAction">マージするメソッドのデリゲート</param>
        /// <returns>編集データ</returns>
        private XmlDocument getEditDataDocument(
                UpgradeFileAttributes i_baseAttribute,
                string i_dataFileName,
                Action<XmlDocument, XmlElement, XmlDocument, UpgradeFileAttributes, MergeMethod> i_margeAction)
        {
            // A null return means there is nothing to write, and both impression callers skip the
            // save.
            XmlDocument ret = null;

            try
            {
                // The literal name in the log matches the literal used in the finally.
                this.m_logger.LogLocalFunctionStart("getEditDataDocument");

                // 編集データ取得用データ格納変数
                var attribute = UpgradeFileAttributes.None;
                // This holds the chosen old neutral or current path. It stays null in the
                // locale-only and no-old-file cases.
                string bootFolderPath = null;

                // 各パス取得
                string zhsgFilePath = Path.Combine(this.m_previousVersionZHSGFolderPath, i_dataFileName);
                string zhtwFilePath = Path.Combine(this.m_previousVersionZHTWFolderPath, i_dataFileName);
                string neutralFilePath = Path.Combine(this.m_previousVersionNeutralFolderPath, i_dataFileName);
                string currentFilePath = Path.Combine(this.m_previousVersionCurrentFolderPath, i_dataFileName);
                string newFilePath = Path.Combine(this.m_newVersionNeutralFolderPath, i_dataFileName);

                // ファイルの有無を見る
                bool hasZhsgEFile = File.Exists(zhsgFilePath);
                // All existence flags are taken once, and they decide the branch and the merge
                // order below.
                bool hasZhtwEFile = File.Exists(zhtwFilePath);
                bool hasNeutralEFile = File.Exists(neutralFilePath);
                bool hasCurrentEFile = File.Exists(currentFilePath);

                // 一つ前のバージョンの中立フォルダの中立フォルダからブートフォルダのファイルを取得
                if (hasNeutralEFile)
                {
                    // The old neutral file has the highest priority and is then the only old
                    // source.
                    bootFolderPath = neutralFilePath;
                    attribute = UpgradeFileAttributes.PreviousVersionNeutralFolder | i_baseAttribute;
                }
                else if (hasCurrentEFile)
                {
                    bootFolderPath = currentFilePath;
                    attribute = UpgradeFileAttributes.PreviousVersionCurrentFolder | i_baseAttribute;
                }
                else
                {
                    // 繁体、簡体中立から前バージョンファイルを取得 すでにアップグレードされている場合も中立フォルダのデータを基準とするため影響は無い
                    if (hasZhsgEFile || hasZhtwEFile)
                    {
                        // If only locale files exist, both are read under the current-folder
                        // attribute.
                        attribute = UpgradeFileAttributes.PreviousVersionCurrentFolder | i_baseAttribute;
                    }
                    else if (!File.Exists(newFilePath))
                    {
                        // If there is no old file in any folder and no new file either, the method
                        // returns null. The finally still writes the end log.
                        return ret;
                    }
                }

                if (hasNeutralEFile)
                {
                    // 読み込みファイルがhasNeutralFileの場合は前バージョンの中立フォルダのデータからXMLデータを取得
                    ret = this.loadXmlFile(bootFolderPath, attribute);
                }
                else
                {
                    // The boot path is the current file or null here, so neither locale file is
                    // excluded. With no old file at all, every flag is false and only the new file
                    // is used below.
                    bool isSamePathZHSG = zhsgFilePath.Equals(bootFolderPath);
                    bool isSamePathZHTW = zhtwFilePath.Equals(bootFolderPath);

                    // 読み込みファイルが中立ファイルの場合は以下の条件を満たす場合は読み込みを実施して反映する
                    // 一つ前のバージョンの中立簡体フォルダからブートフォルダを作成
                    if (hasZhsgEFile && !isSamePathZHSG)
                    {
                        // zh-SG becomes the base when it exists.
                        ret = this.loadXmlFile(zhsgFilePath, attribute);
                    }

                    // ブートフォルダからマージする一つ前のバージョンの中立繁体フォルダを作成
                    if (hasZhtwEFile && !isSamePathZHTW)
                    {
                        // zh-TW becomes the base, or is merged through the delegate with
                        // ShortageOverride, so its entries win ID conflicts with zh-SG.
                        XmlDocument mergeDocument = this.loadXmlFile(zhtwFilePath, attribute);
                        if (mergeDocument != null)
                        {
                            if (ret == null)
                            {
                                ret = mergeDocument;
                            }
                            else
                            {
                                // A null delegate means that, once a base exists, this source and
                                // later ones are ignored.
                                if (i_margeAction != null)
                                {
                                    var root = ret.DocumentElement;
                                    i_margeAction(ret, root, mergeDocument, attribute, MergeMethod.ShortageOverride);
                                }
                            }
                        }
                    }

                    // ブートフォルダからマージする一つ前のバージョンの原内フォルダを作成
                    if (hasCurrentEFile)
                    {
                        // The old current file is merged last among the old sources, so its
                        // entries win over both locale files.
                        XmlDocument mergeDocument = this.loadXmlFile(currentFilePath, attribute);
                        if (mergeDocument != null)
                        {
                            if (ret == null)
                            {
                                ret = mergeDocument;
                            }
                            else
                            {
                                if (i_margeAction != null)
                                {
                                    var root = ret.DocumentElement;
                                    i_margeAction(ret, root, mergeDocument, attribute, MergeMethod.ShortageOverride);
                                }
                            }
                        }
                    }
                }

                // 新バージョン中立フォルダから不足データを取得しマージする
                attribute = UpgradeFileAttributes.NewVersionNeutralFolder | i_baseAttribute;
                // The existing new neutral file is merged last with ShortageOverride. For a
                // matching ID, the new file's entry is kept.
                XmlDocument neutralDocument = this.loadXmlFile(newFilePath, attribute);
                if (neutralDocument != null)
                {
                    if (ret != null)
                    {
                        if (i_margeAction != null)
                        {
                            var root = ret.DocumentElement;
                            i_margeAction(ret, root, neutralDocument, attribute, MergeMethod.ShortageOverride);
                        }
                    }
                    else
                    {   // ブートフォルダ生成
                        // If no old data loaded, the new file itself is returned and saved again
                        // by the caller.
                        ret = neutralDocument;
                    }
                }
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd("getEditDataDocument");
            }

            return ret;
        }

        /// <summary>
        /// 指定したノードがなかったら作成します
        /// </summary>
        /// <param name="i_document">XMLドキュメント</param>
        /// <param name="i_parentNode">検索対象となる親ノード</param>
        /// <param name="i_nodeName">確認するノード名称</param>
        /// <returns>データ</returns>
        private static XmlNode createNodeIfNotExist(XmlDocument i_document, XmlNode i_parentNode, string i_nodeName)
        {
            // Looks only among direct children, using the name as a relative XPath.
            var returnNode = i_parentNode.SelectSingleNode(i_nodeName);
            if (returnNode == null)
            {
                // A missing element is created with no namespace and appended as the last child.
                // For example, walking UIStatus, AnnotationEditMode and IsPropertyPaneVisible
                // under an empty root creates three nested elements.
                returnNode = i_document.CreateNode(XmlNodeType.Element, i_nodeName, null);
                i_parentNode.AppendChild(returnNode);
            }
            // Returns either the found or the new element, so the caller can continue one level
            // down.
            return returnNode;
        }

        /// <summary>
        /// 古い情報から作成した私印情報データを官印データに反映させます
        /// </summary>
        /// <param name="i_stampDataDocument">書き込み対象となるドキュメント</param>
        /// <param name="i_eSealPropertyList"> 私印情報データの内容</param>
        /// <param name="i_fileAttribute">情報処理の属性情報</param>
        /// <param name="io_stampDataRootElement">書き込み対象となるルートノード</param>
        private void reflectESealDataToStampNode(XmlDocument i_stampDataDocument,
                                                IList<Dictionary<ESealTags, string>> i_eSealPropertyList,
                                                UpgradeFileAttributes i_fileAttribute,
                                                XmlElement io_stampDataRootElement)
        {
            // Every dictionary adds a new Stamp. Existing stamps are never matched or replaced, so
            // each run appends new entries.
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_stampDataDocument, i_eSealPropertyList, i_fileAttribute, io_stampDataRootElement);

                // 印影情報ごとに官印データを作成し、書式にあっているかの確認を実施後にノードに挿入する
                foreach (Dictionary<ESealTags, string> stampData in i_eSealPropertyList)
                {
                    // Every stamp passes through the same conversion pipeline in CDtUpgradeCommon
                    // before it is appended to the root.
                    CDtUpgradeCommon.ConvertESealDataToStampNode(i_stampDataDocument, stampData, io_stampDataRootElement);
                }
            }
            catch (IOException ex)
            {
                // A failure during one stamp ends the loop. Stamps appended before it stay in the
                // document and are still saved.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
            }
            catch (SecurityException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            catch (UnauthorizedAccessException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "out = {0}", io_stampDataRootElement);
            }
        }

        /// <summary>
        /// すでに存在する私印情報データから官印情報データにコンバートし得る項目の辞書を作成します。
        /// </summary>
        /// <param name="i_eSealDataElement">情報取得対象となかる私印データのルートノード</param>
        /// <param name="i_fileAttribute">情報処理の属性情報</param>
        /// <returns>データリスト</returns>
        private IList<Dictionary<ESealTags, string>> createESealPropertyList(XmlElement i_eSealDataElement, 
                                                                                UpgradeFileAttributes i_fileAttribute)
        {
            // プロパティ用のリスト作成
            IList<Dictionary<ESealTags, string>> returnList = null;

            // IO and access errors are caught. Other exceptions reach convertESealDataToStampData.
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_eSealDataElement, i_fileAttribute);

                // 私印情報から官印に移行できるデータを列挙
                returnList = new List<Dictionary<ESealTags, string>>();

                // 子要素から必要な情報を抜き取りDictionaryに値を入れて子要素分リスト要素に格納する
                foreach (XmlNode eNode in i_eSealDataElement.ChildNodes)
                {
                    // Only direct ESeal children are converted. Other elements are ignored.
                    if (eNode.NodeType == XmlNodeType.Element)
                    {
                        string eNodeName = eNode.Name;
                        if (eNodeName == RootTags.ESeal.ToString())
                        {
                            // プロパティの用登録err
                            Dictionary<ESealTags, string> sealProperty = new Dictionary<ESealTags, string>();

                            // 必要な情報を子要素情報から取得
                            XmlAttributeCollection collection = eNode.Attributes;
                            // An ESeal without an ESeals attribute produces no dictionary at all.
                            XmlNode attributeNode = collection.GetNamedItem(ESealAttributes.ESeals.ToString());

                            // 捺印機能用の私印情報は作成しない
                            if (attributeNode != null)
                            {
                                try
                                {
                                    // Enum.Parse is case-sensitive. Only entries that parse to
                                    // Document continue, and impression and other types are
                                    // skipped.
                                    ESeals seal = (ESeals)Enum.Parse(typeof(ESeals), attributeNode.Value);

                                    if (seal != ESeals.Document)
                                    {
                                        // continue moves on to the next child of the root, so this
                                        // entry is not added to the list.
                                        continue;
                                    }
                                }
                                catch (ArgumentNullException)
                                {
                                    // Unparsable values are skipped without recording a result.
                                    continue;
                                }
                                catch (ArgumentException)
                                {
                                    continue;
                                }

                                // Impression-only tags have no counterpart in a document stamp and
                                // are left out of the dictionary.
                                List<ESealTags> exceptNodeNameList = new List<ESealTags>();
                                exceptNodeNameList.Add(ESealTags.ImpressionWithSuffix);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithUserName);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithUserNameColor);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithUserNameFont);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithWarrant);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithDate);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithDocumentName);
                                exceptNodeNameList.Add(ESealTags.ImpressionWithDocumentNameFixedFirstPage);

                                // 取得できる情報を子要素から取得
                                XmlNode childNode = null;
                                // Every other ESealTags name is looked up as a direct child, and
                                // the children found are stored with their inner text. For
                                // example, children Name "A", Type "ImageESeal" and
                                // ImpressionWithDate "True" give {Name: A, Type: ImageESeal}.
                                foreach (ESealTags eSealName in Enum.GetValues(typeof(ESealTags)))
                                {
                                    if (!exceptNodeNameList.Contains(eSealName))
                                    {
                                        childNode = eNode.SelectSingleNode(eSealName.ToString());
                                        if (childNode != null)
                                        {
                                            sealProperty.Add(eSealName, childNode.InnerText);
                                        }
                                    }
                                }
                                // An entry with none of the listed children still adds an empty
                                // dictionary, which later produces a Stamp with only the fixed
                                // attributes and GroupType.
                                returnList.Add(sealProperty);
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // On a caught error the list built so far is returned, and the caller converts
                // those entries.
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.IOException | UpgradeResultAttributes.Write);
            }
            catch (SecurityException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            catch (UnauthorizedAccessException ex)
            {
                m_logger.LogErrorException(ex);
                this.m_returnResult.AddResult(UpgradeResultKinds.NG, i_fileAttribute, UpgradeResultAttributes.AccessException | UpgradeResultAttributes.Write);
            }
            finally
            {
                // The end log includes the returned list object.
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "return = {0}", returnList);
            }
            return returnList;
        }

        /// <summary>
        /// 共通処理が増加した場合はアップグレードを使う共通クラスを作成更新しましょう
        /// </summary>
        private static class CDtUpgradeCommon
        {
            /// <summary>
            /// 私印情報のデータを官印情報データに反映させる
            /// </summary>
            /// <param name="i_stampDataDocument">書き込み対象のXMLドキュメント</param>
            /// <param name="i_eSealPropertyData"> 私印情報のデータ辞書</param>
            /// <param name="io_stampDataRootElement">書き込み対象のルートノードエレメント</param>
            internal static void ConvertESealDataToStampNode(XmlDocument i_stampDataDocument,
                                                Dictionary<ESealTags, string> i_eSealPropertyData, 
                                                XmlElement io_stampDataRootElement)
            {
                // 私印のデータから官印のデータに代入
                XmlNode stampNode = i_stampDataDocument.CreateNode(XmlNodeType.Element, RootTags.Stamp.ToString(), null);

                // v3系のデータ作成
                convertESealDataToV310StampNode(i_stampDataDocument, i_eSealPropertyData, stampNode);

                // v3系から現行のtextに情報作成
                CDtComplementUserStamp.ConvertV310TextStampToV410TextStamp(i_stampDataDocument, stampNode);
                // Order matters: the node is first built in the older layout, then passed through
                // the two CDtComplementUserStamp calls, then name-checked by CDtStampControl, and
                // only then appended to the root.
                CDtComplementUserStamp.RemoveTextStampNodeV410(stampNode);

                // 作成した印影のデータラインの官印名称チェック
                CDtStampControl.CheckStampName(stampNode, i_stampDataDocument);

                // 作成した印影のデータ要素の格納
                io_stampDataRootElement.AppendChild(stampNode);
            }

            /// <summary>
            /// 入力された検索名称と一致する場合に要素追加を行う
            /// </summary>
            /// <param name="i_eSealPropertyData">取得できる子要素情報からインポートした私印のデータ</param>
            /// <param name="i_stampDataDocument">作成した印影のXml</param>
            /// <param name="i_eSealTag">取得できる有効です要素</param>
            /// <param name="i_stampTag">分類名称</param>
            /// <param name="io_stampNode">生成した要素を追加するノード</param>
            private static void appendStampPropertyNode(
                Dictionary<ESealTags, string> i_eSealPropertyData,
                XmlDocument i_stampDataDocument,
                ESealTags i_eSealTag,
                StampTags i_stampTag,
                XmlNode io_stampNode)
            {
                // Nothing is added when the key is absent, so a missing e-seal value leaves out
                // the stamp element instead of writing an empty one.
                if (i_eSealPropertyData.ContainsKey(i_eSealTag))
                {
                    // The element is named after the stamp tag, which can differ from the e-seal
                    // tag, for example WordColor becomes TextColor.
                    XmlNode childNode = i_stampDataDocument.CreateNode(XmlNodeType.Element, i_stampTag.ToString(), null);
                    // The value is copied unchanged as text. No conversion or validation happens
                    // here.
                    childNode.InnerText = i_eSealPropertyData[i_eSealTag];
                    io_stampNode.AppendChild(childNode);
                }
            }

            /// <summary>
            /// 一つ前のバージョンの私印から現バージョンの 官印情報データでv3.x系の官印情報を作成する
            /// </summary>
            /// <param name="i_stampDataDocument">書き込み対象のXMLドキュメント</param>
            /// <param name="i_eSealPropertyData">取得できる子要素情報からインポートした私印のデータ</param>
            /// <param name="io_stampNode">Stamp情報のルートノード（値要素無でのよい）</param>
            private static void convertESealDataToV310StampNode(XmlDocument i_stampDataDocument,
                Dictionary<ESealTags, string> i_eSealPropertyData, XmlNode io_stampNode)
            {
                // Every converted stamp is marked visible with the text "True".
                XmlAttribute visibleAttribute = i_stampDataDocument.CreateAttribute(StampAttributes.IsVisible.ToString());
                visibleAttribute.Value = true.ToString();

                // stampタグ属性:印影の処理種別を設定格納
                // v310は文書印のみのため文書印のみ作成する
                XmlAttribute typeAttribute = i_stampDataDocument.CreateAttribute(StampAttributes.Stamps.ToString());
                // The type is always Document, to match the older layout this node is built in.
                typeAttribute.Value = Stamps.Document.ToString();

                // stampタグ属性:ユニークコード
                XmlAttribute uniqueCodeAttribute = i_stampDataDocument.CreateAttribute(StampAttributes.StampId.ToString());
                // A fresh GUID per stamp means converted stamps never share an ID with existing
                // stamps or with each other, so searchStamp never matches them during later
                // merges.
                uniqueCodeAttribute.Value = Guid.NewGuid().ToString();

                // 上記のノード情報を事前にノードに作成
                io_stampNode.Attributes.Append(visibleAttribute);
                // The attributes are added in a fixed order: IsVisible, Stamps, StampId.
                io_stampNode.Attributes.Append(typeAttribute);
                // The node now has its identifying attributes before any child elements are added.
                io_stampNode.Attributes.Append(uniqueCodeAttribute);

                // 種別チェック
                XmlNode childNode = null;
                // A Type child is written only when the e-seal had a Type value.
                if (i_eSealPropertyData.ContainsKey(ESealTags.Type))
                {
                    string eSealType = i_eSealPropertyData[ESealTags.Type];
                    // TextStamp is the default, so any value other than the image e-seal name
                    // becomes a text stamp.
                    string typeString = StampTypes.TextStamp.ToString();
                    // Only the exact text "ImageESeal" maps to an image stamp. Any other Type value,
                    // including a different case, becomes TextStamp.
                    if (eSealType == ESealTypes.ImageESeal.ToString())
                    {
                        // An exact match on the image e-seal name switches the type to ImageStamp.
                        typeString = StampTypes.ImageStamp.ToString();
                    }

                    // タグ名：官印データの取り出し（無い場合テキスト入力印）
                    // タグ種別：官印情報じゃないときに入れ替え処理に未実装のため官印タグ名を格納
                    childNode = i_stampDataDocument.CreateNode(XmlNodeType.Element, StampTags.Type.ToString(), null);

                    // 値：私印の値を官印の値に格納
                    childNode.InnerText = typeString;

                    // 上記のノードをStamp情報のルートノードに格納
                    io_stampNode.AppendChild(childNode);
                }

                // タグ名：条件に一致する値を取得した場合登録を行う 格納可能なタグ順に格納
                // タグ種別：Stamp情報のルートノードを格納する

                // 私印情報の氏名（テキスト）:ユーザ使用度データからオーナー名格納
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Name, StampTags.Name, io_stampNode);

                // 括弧：官印情報の氏名で使用していた括弧情報を格納
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.WithBracket, StampTags.WithBracket, io_stampNode);

                // 囲み線：官印情報の日付で使用していた囲み線情報を格納
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.WithFrame, StampTags.WithFrame, io_stampNode);

                // 下線
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Underline, StampTags.Underline, io_stampNode);

                // グループ化
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Group, StampTags.Group, io_stampNode);

                // グループ種別を格納
                childNode = i_stampDataDocument.CreateNode(XmlNodeType.Element, StampTags.GroupType.ToString(), null);
                // GroupType is always written with the Text value, even when the e-seal had no
                // Group value.
                childNode.InnerText = StampBoxes.Text.ToString();
                io_stampNode.AppendChild(childNode);

                // 場所関連の情報
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.X, StampTags.X, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Y, StampTags.Y, io_stampNode);

                // Width and Height are copied as text with no unit or scale change.
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Width, StampTags.Width, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Height, StampTags.Height, io_stampNode);

                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Vertical, StampTags.Vertical, io_stampNode);

                // 私印情報の色
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.WordColor, StampTags.TextColor, io_stampNode);

                // 私印情報:テキストか否か
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.ShowText, StampTags.Text, io_stampNode);

                // 私印情報の接頭辞
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Prefix, StampTags.Prefix, io_stampNode);

                // 私印情報のフォント
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.WordFont, StampTags.TextFont, io_stampNode);

                // 私印情報の名称後情報
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Suffix, StampTags.Suffix, io_stampNode);

                // 回転関連の情報
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Rotate, StampTags.Rotate, io_stampNode);
                // The rotation and opacity values are copied as text without range checks.
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.SavedAngle, StampTags.SavedAngle, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.Opacity, StampTags.Opacity, io_stampNode);

                // 私印情報の名称前情報
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.PriorText, StampTags.PriorText, io_stampNode);

                // 日付関連の情報
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.WithDate, StampTags.WithDate, io_stampNode);
                // The date-related tags are copied under the same names as a group, in this fixed
                // order.
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.DateFormat, StampTags.DateFormat, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.DateColor, StampTags.DateColor, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.DateFont, StampTags.DateFont, io_stampNode);
                appendStampPropertyNode(i_eSealPropertyData, i_stampDataDocument, ESealTags.DatePosition, StampTags.DatePosition, io_stampNode);
            }
        }
    }
}
