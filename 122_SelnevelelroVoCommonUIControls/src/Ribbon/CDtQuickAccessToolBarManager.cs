/*
 * Manages a ribbon's quick access toolbar. It fills the toolbar with clones of the ribbon controls
 * named by IDs in a user settings XML file, falls back to a default file or an in-memory default
 * document, and writes the toolbar's IDs and three display settings back to that file.
 * readToolBarList loads one CDtToolBarXmlDocument per manager and caches it, so later reads,
 * dialog edits and saves all act on that instance. Changes come from the Qat*Execute and
 * ShowQuickAccessToolBar*Execute entry points, from targeted updates, and from the customize
 * dialog, whose events edit the live toolbar before the result is saved. When a save fails with
 * CDtToolBarCustomizeException, most callers restore the toolbar or view-model settings from a
 * snapshot taken before the change, and Dispose detaches the mouse handler attached in the
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Ribbon.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// クイックアクセスツールバーの生成に必要なメソッドを含む。
    /// </summary>
    public class CDtQuickAccessToolBarManager : IDisposable
    {
        private const string LOG_CLASS_NAME = "CDtQuickAccessToolBarManager";
        private const int CLASS_ID = 2;

        /// <summary>
        /// Set only through the Ribbon property; DeleteRibbonControl searches upward from it for
        /// the Window that owns its error message.
        /// </summary>
        private System.Windows.Controls.Ribbon.Ribbon m_ribbon;
        /// <summary>
        /// Called by makeClone with the tab list and an ID when the clone helper returns nothing
        /// for that ID; a RibbonGroup result is rebuilt as a new group, and any other result is
        /// ignored.
        /// </summary>
        private Func<IList<RibbonTab>, string, FrameworkElement> m_getRibbonControlFromQatID;
        /// <summary>
        /// Supplies the available-control dictionary and the three display settings: item labels,
        /// toolbar above the ribbon, and bottom image size. Only the second constructor sets it,
        /// and most public methods read it.
        /// </summary>
        private CDtRibbonViewModelBaseCore m_ribbonViewModelBase;
        private ObservableCollection<RibbonTab> m_ribbonTabList;
        /// <summary>
        /// The toolbar whose Items this manager fills, reorders and reads back when saving; the
        /// constructors attach the preview mouse handler to it when it is not null.
        /// </summary>
        private RibbonQuickAccessToolBar m_ribbonQuickAccessToolBar;
        private readonly string m_userSettingsPath;
        private readonly string m_defaultSettingsPath;
        /// <summary>
        /// When not null, defaults come from this in-memory document: readDefaultXml parses it
        /// instead of copying the default file, and the dialog reloads its default list from it.
        /// </summary>
        private readonly IXPathNavigable m_defaultQatSettings;
        /// <summary>
        /// Cache filled by readToolBarList. Once it holds a document, every later read returns this
        /// same instance, so the setters called before saving change what later reads see, and the
        /// file is not read again.
        /// </summary>
        private CDtToolBarXmlDocument m_userToolBarXmlDocument;
        /// <summary>
        /// Default document, read at most once by readDefaultXml; when the user file cannot be
        /// used, readToolBarList caches this same object as the user document.
        /// </summary>
        private CDtToolBarXmlDocument m_defaultToolBarXmlDocument;
        private readonly string m_localAppDataPath;
        /// <summary>
        /// Static, so every instance shares it; the second constructor overwrites it with the view
        /// model's caption ID, and showMessageBox reads it through messageCaptionID.
        /// </summary>
        private static string s_messageCaptionID = string.Empty;

        /// <summary>
        /// Private, so only code in this class can use it; it only logs entry and exit and leaves
        /// every field at its default.
        /// </summary>
        private CDtQuickAccessToolBarManager() {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_userSettingsPath">ユーザ設定ツールチップダイアログ情報(XML)の絶対パス</param>
        /// <param name="i_defaultSettingsPath">デフォルト設定ツールチップダイアログ情報(XML)の絶対パス</param>
        /// <param name="i_localAppDataPath">XMLファイルを格納するローカルアプリケーションデータフォルダの絶対パス</param>
        /// <param name="i_ribbonTabList">リボンのタブ群</param>
        /// <param name="i_ribbonQuickAccessToolBar">リボンのクイックアクセスツールバー</param>
        /// <param name="i_getRibbonControlFromQatID">QATIdからRibbonControlを取得するFunc</param>
        internal CDtQuickAccessToolBarManager(
            string i_userSettingsPath,
            string i_defaultSettingsPath,
            string i_localAppDataPath,
            ObservableCollection<RibbonTab> i_ribbonTabList,
            RibbonQuickAccessToolBar i_ribbonQuickAccessToolBar,
            Func<IList<RibbonTab>, string, FrameworkElement> i_getRibbonControlFromQatID) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                // This overload takes no view model and no in-memory default, so
                // m_ribbonViewModelBase and m_defaultQatSettings stay null and s_messageCaptionID
                // keeps whatever value it already had.
                m_ribbonTabList = i_ribbonTabList;
                m_ribbonQuickAccessToolBar = i_ribbonQuickAccessToolBar;
                if (m_ribbonQuickAccessToolBar != null) {
                    // The toolbar's event now holds a reference to this manager; Dispose removes
                    // the subscription.
                    m_ribbonQuickAccessToolBar.PreviewMouseDown += previewMouseButtonDownEventHandler;
                }
                m_getRibbonControlFromQatID = i_getRibbonControlFromQatID;
                m_userSettingsPath = i_userSettingsPath;
                m_defaultSettingsPath = i_defaultSettingsPath;
                m_localAppDataPath = i_localAppDataPath;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_userSettingsPath">ユーザ設定ツールチップダイアログ情報(XML)の絶対パス</param>
        /// <param name="i_defaultSettingsPath">デフォルト設定ツールチップダイアログ情報(XML)の絶対パス</param>
        /// <param name="i_defaultQatSettings">デフォルト設定ツールチップダイアログ情報XMLドキュメント</param>
        /// <param name="i_localAppDataPath">XMLファイルを格納するローカルアプリケーションデータフォルダの絶対パス</param>
        /// <param name="i_ribbonTabList">リボンのタブ群</param>
        /// <param name="i_ribbonQuickAccessToolBar">リボンのクイックアクセスツールバー</param>
        /// <param name="i_getRibbonControlFromQatID">QATIdからRibbonControlを取得するFunc</param>
        /// <param name="i_ribbonViewModelBase">リボンビューモデル</param>
        internal CDtQuickAccessToolBarManager(
            string i_userSettingsPath,
            string i_defaultSettingsPath,
            IXPathNavigable i_defaultQatSettings,
            string i_localAppDataPath,
            ObservableCollection<RibbonTab> i_ribbonTabList,
            RibbonQuickAccessToolBar i_ribbonQuickAccessToolBar,
            Func<IList<RibbonTab>, string, FrameworkElement> i_getRibbonControlFromQatID,
            CDtRibbonViewModelBaseCore i_ribbonViewModelBase) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                m_ribbonTabList = i_ribbonTabList;
                m_ribbonQuickAccessToolBar = i_ribbonQuickAccessToolBar;
                if (m_ribbonQuickAccessToolBar != null) {
                    m_ribbonQuickAccessToolBar.PreviewMouseDown += previewMouseButtonDownEventHandler;
                }
                m_getRibbonControlFromQatID = i_getRibbonControlFromQatID;
                m_userSettingsPath = i_userSettingsPath;
                m_defaultSettingsPath = i_defaultSettingsPath;
                m_localAppDataPath = i_localAppDataPath;
                // クラスタ共通設定時のみ、local上のファイルを参照しないための対応
                m_defaultQatSettings = i_defaultQatSettings;
                m_ribbonViewModelBase = i_ribbonViewModelBase;
                // Copying the caption ID into the static field changes the caption used by the
                // message boxes of every manager, not just this one.
                s_messageCaptionID = m_ribbonViewModelBase.MessageCaptionID;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// 親リボンにアクセスするためのプロパティ　。
        /// </summary>
        public System.Windows.Controls.Ribbon.Ribbon Ribbon {
            get {
                return m_ribbon;
            }
            set {
                // Nothing else changes here; DeleteRibbonControl reads the value when it looks for
                // a Window above the ribbon to own its error message.
                m_ribbon = value;
            }
        }

        /// <summary>
        /// ユーザが<see cref="RibbonQuickAccessToolBar"/>に追加したコントロールのうち
        /// 指定したコントロールを削除する。
        /// </summary>
        /// <param name="i_controlId">削除するコントロールのId</param>
        public void DeleteRibbonControl(string i_controlId) {
            // Only IDs in the cached user list are handled: the matching toolbar item is removed,
            // the ID is dropped from the list, and the list is written to the user file. An ID
            // that is not in the list changes nothing. Key tips are not renumbered here.
            CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
            string fileName = null;
            if (userToolBarXmlDocument != null) {
                if (userToolBarXmlDocument.UserCustomizeToolBarList != null &&
                    userToolBarXmlDocument.UserCustomizeToolBarList.Contains(i_controlId)) {
                    // Contains has just succeeded, so this index is not negative, and the check
                    // below depends only on whether a toolbar item carries the ID.
                    int qattID = userToolBarXmlDocument.UserCustomizeToolBarList.IndexOf(i_controlId);
                    System.Windows.DependencyObject deleteControl =
                        m_ribbonQuickAccessToolBar.Items.OfType<DependencyObject>().
                        Where(control => i_controlId.Equals(RibbonControlService.
                        GetQuickAccessToolBarId(control)))
                        .FirstOrDefault();
                    if (deleteControl != null && qattID >= 0) {
                        m_ribbonQuickAccessToolBar.Items.Remove(deleteControl);
                    }
                    // The ID leaves the saved list whether or not a toolbar item was removed.
                    userToolBarXmlDocument.UserCustomizeToolBarList.Remove(i_controlId);
                    try {
                        // The file name is taken before saving so that the error message below can
                        // name it.
                        fileName = Path.GetFileName(m_userSettingsPath);
                        userToolBarXmlDocument.SaveUserCustomizeToolBarListXmlDocument(m_userSettingsPath);
                    }
                    catch (DirectoryNotFoundException ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                        //ツールバー取得処理中にディレクトリが存在しないため、無視して次に進む
                        return;
                    }
                    catch (FileNotFoundException ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                        //ツールバー取得処理中にファイルが存在しないため、無視して次に進む
                        return;
                    }
                    catch (CDtToolBarCustomizeException ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                        // The error code is built from 2 and 1; the other save sites pass 2 with 2
                        // or 3, so the code tells which call failed.
                        showMessageBox(
                            CDtCommonUIControlsUtility.FindDependencyObjectFromParent(m_ribbon,
                            typeof(Window)) as Window,
                            "MG_COM_0009", 2, 1, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// ユーザが<see cref="RibbonQuickAccessToolBar"/>に追加したコントロールの中から
        /// 指定したコントロールのみ更新する。
        /// </summary>
        /// <param name="i_controlIdList">置き換え対象のコントロールのIDリスト</param>
        public void UpdateTargetControl(IList<string> i_controlIdList) {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                        "i_controlIdList: {0}", i_controlIdList);
                // A null ID list makes the method do nothing except log.
                if (i_controlIdList != null) {
                    CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
                    if (userToolBarXmlDocument != null && userToolBarXmlDocument.UserCustomizeToolBarList != null) {
                        // Walks the saved user list, not the requested list, so only requested IDs
                        // that are also saved are refreshed, in saved order; requested IDs missing
                        // from the user list are ignored.
                        foreach (string controlId in userToolBarXmlDocument.UserCustomizeToolBarList) {
                            if (i_controlIdList.Contains(controlId)) {
                                // A fresh clone replaces whatever the toolbar held for the ID;
                                // when no clone can be made, the toolbar entry is left as it was.
                                FrameworkElement clonedElement = makeClone(controlId);
                                // IndexOf gives the first position of the ID in the saved list,
                                // which becomes the insert position when the toolbar has no item
                                // for it.
                                int qattID = userToolBarXmlDocument.UserCustomizeToolBarList.IndexOf(controlId);
                                if (clonedElement != null && qattID >= 0) {
                                    System.Windows.DependencyObject targetControl =
                                        m_ribbonQuickAccessToolBar.Items.OfType<DependencyObject>().
                                        Where(control => controlId.Equals(RibbonControlService.
                                        GetQuickAccessToolBarId(control)))
                                        .FirstOrDefault();

                                    if (targetControl != null) {
                                        // The clone takes the old item's slot, so the toolbar
                                        // keeps its order.
                                        int replaceTargetIndex = m_ribbonQuickAccessToolBar.Items.IndexOf(targetControl);
                                        m_ribbonQuickAccessToolBar.Items[replaceTargetIndex] = clonedElement;
                                    }
                                    else {
                                        // Example: saved list [A, B, C], toolbar [A, C], B
                                        // requested. qattID is 1, which is below Count 2, so B is
                                        // inserted at 1, giving [A, B, C]; a qattID of 2 or more
                                        // would append it instead.
                                        if (qattID < m_ribbonQuickAccessToolBar.Items.Count) {
                                            m_ribbonQuickAccessToolBar.Items.Insert(qattID, clonedElement);
                                        }
                                        else {
                                            m_ribbonQuickAccessToolBar.Items.Add(clonedElement);
                                        }
                                    }
                                }
                            }
                        }
                        // Runs once after all replacements so that key tips follow the new items;
                        // nothing is written to the file here.
                        updateKeyTips();
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// ユーザ設定ファイルから<see cref="RibbonQuickAccessToolBar"/>に表示する
        /// コントロールを特定するためのキー群を取得する。
        /// </summary>
        /// <param name="i_path">ユーザ設定ファイルのパス</param>
        /// <returns>キーの一覧</returns>
        public static Collection<string> GetImportQATList(string i_path) {
            // These static helpers work only on a new CDtToolBarXmlDocument and the given path, so
            // they neither read nor change any manager's cached document or toolbar.
            CDtToolBarXmlDocument userToolBarXmlDocument = new CDtToolBarXmlDocument();
            return userToolBarXmlDocument.GetImportQATList(i_path);
        }

        /// <summary>
        /// ユーザ設定ファイルから<see cref="RibbonQuickAccessToolBar"/>に表示する
        /// コントロールを特定するためのデフォルトキー群を取得する。
        /// </summary>
        /// <param name="i_path">ユーザ設定ファイルのパス</param>
        /// <returns>キーの一覧</returns>
        public static Collection<string> GetImportBaseQATList(string i_path) {
            CDtToolBarXmlDocument userToolBarXmlDocument = new CDtToolBarXmlDocument();
            return userToolBarXmlDocument.GetImportBaseQATList(i_path);
        }

        /// <summary>
        /// ToolBarのXMLを読込み、保持中のデフォルト値のみを使用して新規のユーザファイルを作成する。
        /// </summary>
        /// <param name="i_qatList">導入対象ユーザ設定の準キー群</param>
        /// <param name="i_defaultSettingPath">デフォルトのQATコントロール情報が入っているファイルの完全パス</param>
        /// <param name="i_userSettingPath">ユーザ設定ファイルのパス</param>
        /// <param name="i_userSetting">ユーザ設定のキー群を使用して更新するかどうか
        /// <para>[true:更新する] [false:更新しない]</para></param>
        public static void SaveMergeQATSetting(
            Collection<string> i_qatList,
            string i_defaultSettingPath,
            string i_userSettingPath,
            bool i_userSetting) {
            // Works on a new document instance with a default file path, unlike the overload
            // below, which passes an in-memory default to the static method of
            // CDtToolBarXmlDocument.
            CDtToolBarXmlDocument userToolBarXmlDocument = new CDtToolBarXmlDocument();
            userToolBarXmlDocument.SaveMergeQATSetting(
                i_qatList, i_defaultSettingPath, i_userSettingPath, i_userSetting);
        }

        /// <summary>
        /// ToolBarのXMLを読込み、保持中のデフォルト値のみを使用して新規のユーザファイルを作成する。
        /// </summary>
        /// <param name="i_qatList">導入対象ユーザ設定の準キー群</param>
        /// <param name="i_userSettingPath">ユーザ設定ファイルのパス</param>
        /// <param name="i_xmlDocument">デフォルトのQATコントロール情報が入っているXMLドキュメント</param>
        public static void SaveMergeQATSetting(
            Collection<string> i_qatList,
            string i_userSettingPath,
            IXPathNavigable i_xmlDocument) {
            CDtToolBarXmlDocument.SaveMergeQATSetting(
                i_qatList, i_userSettingPath, i_xmlDocument);
        }

        /// <summary>
        /// XMLファイルから<see cref="RibbonQuickAccessToolBar"/>に表示するリボンコントロールの情報を取得する
        /// </summary>
        /// <returns>リボンコントロールを特定する為のデータクラス。読み込みに失敗した場合はnull。</returns>
        public CDtToolBarXmlDocument ReadToolBarList() {
            // Callers get the same cached instance that readToolBarList holds, so changes they
            // make to it show up in this manager's later reads and saves.
            return readToolBarList();
        }

        /// <summary>
        /// ツールバーカスタマイズダイアログを表示する。
        /// </summary>
        /// <param name="i_dialogOwner">ダイアログの親ウインドウの参照</param>
        /// <param name="i_availableRibbonControlDataDictionary">利用可能なリボンコントロール一覧を取得するためのリストディクショナリ</param>
        internal void ShowToolBarCustomizeDialog(
            Window i_dialogOwner,
            Dictionary<string, CDtToolBarCustomizeData> i_availableRibbonControlDataDictionary) {
            // Passes null for the not-addable list, and the dialog receives it as is.
            ShowToolBarCustomizeDialog(i_dialogOwner, i_availableRibbonControlDataDictionary, null);
        }
        /// <summary>
        /// ツールバーカスタマイズダイアログを表示する。
        /// </summary>
        /// <param name="i_dialogOwner">ダイアログの親ウインドウの参照</param>
        /// <param name="i_availableRibbonControlDataDictionary">利用可能なリボンコントロール一覧を取得するためのリストディクショナリ</param>
        /// <param name="i_notAddableIDList"> 追加不可のコントロールのID一覧</param>
        internal void ShowToolBarCustomizeDialog(
            Window i_dialogOwner,
            Dictionary<string, CDtToolBarCustomizeData> i_availableRibbonControlDataDictionary,
            IList<string> i_notAddableIDList) {
            CDtDefines.Logger.LogFunctionStart(
                "CDtQuickAccessToolBarManager.ShowToolBarCustomizeDialog",
                "Argument1 = {0} : Argument2 = {1}", i_dialogOwner, i_availableRibbonControlDataDictionary);
            try {
                // This is the cached instance, so the list and settings written to it after the
                // dialog stay in memory for later reads.
                CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
                // An in-memory default takes precedence over the default file path. If neither is
                // given, the default list stays as it was read. When nothing could be read, a new
                // empty document is used.
                if (userToolBarXmlDocument == null) {
                    userToolBarXmlDocument = new CDtToolBarXmlDocument();
                }
                else if (m_defaultQatSettings != null) {
                    // The default list passed to the dialog below is read from this document after
                    // this call.
                    userToolBarXmlDocument.SetInitialDefaultNodeData(m_defaultQatSettings);
                }
                else if (!string.IsNullOrEmpty(m_defaultSettingsPath)) {
                    userToolBarXmlDocument.SetInitialDefaultNodeData(m_defaultSettingsPath);
                }
                //クイックアクセスツールバーのカスタマイズは、完全指定の場合は禁止。
                Dictionary<string, CDtToolBarCustomizeData> availableControlList
                    = new Dictionary<string, CDtToolBarCustomizeData>();
                // Each allowed entry is copied into a new CDtToolBarCustomizeData holding four of
                // its properties, so the dialog never receives the caller's objects. Entries whose
                // key is on an escape list are left out.
                foreach (KeyValuePair<string, CDtToolBarCustomizeData> pair
                    in i_availableRibbonControlDataDictionary) {
                    if (canCustomizeToolBar(pair.Key)) {
                        CDtToolBarCustomizeData dialogData = new CDtToolBarCustomizeData();
                        dialogData.Name = pair.Value.Name;
                        dialogData.IconImage = pair.Value.IconImage;
                        dialogData.ControlType = pair.Value.ControlType;
                        dialogData.DynamicControl = pair.Value.DynamicControl;
                        availableControlList.Add(pair.Key, dialogData);
                    }
                }

                //クイックアクセスツールバーのカスタマイズは、完全指定の場合は禁止。
                Collection<string> qatList = new Collection<string>();
                // The dialog's current list holds only IDs that pass canCustomizeToolBar, so its
                // indices can differ from Items indices whenever an escaped control sits on the
                // toolbar; toToolBarIndex maps between them. Each item is cast to
                // FrameworkElement.
                foreach (FrameworkElement control in m_ribbonQuickAccessToolBar.Items) {
                    string id = RibbonControlService.GetQuickAccessToolBarId(control) as string;
                    if (canCustomizeToolBar(id)) {
                        qatList.Add(id);
                    }
                }

                CDtToolBarCustomizeDialog dialog = new CDtToolBarCustomizeDialog();
                dialog.SetDefaultButtonList(userToolBarXmlDocument.DefaultToolBarList);
                dialog.SetCurrentButtonList(qatList);
                dialog.SetAvailableButtonList(availableControlList);
                dialog.SetNotAddableButtonIDList(i_notAddableIDList);
                // The three display settings are read from the view model so that the dialog opens
                // showing the current state; the same values are also kept below for restoring.
                dialog.ButtonNameVisibility = m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel ?
                    Visibility.Visible : Visibility.Collapsed;
                dialog.ShowQuickAccessToolBarOnTop = m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop;
                dialog.QuickAccessToolBarItemBottomImageSizeIsLarge =
                    (RibbonImageSize.Large.Equals(
                    m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize)) ? true : false;
                // TryFindResource gives null when no resource exists for the caption ID, and the
                // as-cast gives null for a resource that is not a string, so the caption may be
                // null.
                string messageCaption = Application.Current.TryFindResource(s_messageCaptionID) as string;
                dialog.MessageCaption = messageCaption;

                //保存失敗時に元に戻すための情報退避。ここから>>
                ObservableCollection<FrameworkElement> nowQatList = new ObservableCollection<FrameworkElement>();
                // The snapshot holds references to the current items, not copies, so restoring
                // puts the same elements back.
                foreach (FrameworkElement id in m_ribbonQuickAccessToolBar.Items) {
                    nowQatList.Add(id);
                }
                bool showQuickAccessToolBarOnTop = m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop;
                RibbonImageSize quickAccessToolBarItemBottomImageSize
                    = m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize;
                bool isQuickAccessToolBarItemLabel = m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel;
                //<<ここまで

                //ダイアログのイベントハンドラを登録
                dialog.Add += toolBarCustomizeDialogAddHandler;
                // These handlers change the live toolbar and view model while the dialog is open,
                // so each edit shows at once; the file is written only after the dialog closes.
                dialog.Deleted += toolBarCustomizeDialogDeletedHandler;
                dialog.OrderChanged += toolBarCustomizeDialogOrderChangedHandler;
                dialog.ToolbarInitialized += toolBarCustomizeDialogToolbarInitializedHandler;
                dialog.ButtonNameVisibilityChanged += toolBarCustomizeDialogButtonNameVisibilityChangedHandler;
                dialog.ShowQuickAccessToolBarOnTopChanged +=
                    toolBarCustomizeDialogShowQuickAccessToolBarOnTopChangedHandler;
                dialog.QuickAccessToolBarItemBottomImageSizeChanged +=
                    toolBarCustomizeDialogQuickAccessToolBarItemBottomImageSizeChangedHandler;

                // No dialog result is checked; whatever state the dialog ends in is taken as the
                // outcome and saved.
                dialog.ShowDialog(i_dialogOwner);

                //ダイアログの結果をユーザ設定に反映して保存する
                userToolBarXmlDocument.SetUserCustomizeToolBarList(dialog.CurrentButtonList);
                // The label flag is set here as well as by the visibility handler, so it matches
                // the dialog's final value even if that event never fired.
                m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel =
                    dialog.ButtonNameVisibility == Visibility.Visible ? true : false;
                userToolBarXmlDocument.SetToolBarTextVisibility(dialog.ButtonNameVisibility);
                userToolBarXmlDocument.SetShowQuickAccessToolBarOnTop(dialog.ShowQuickAccessToolBarOnTop);
                userToolBarXmlDocument.SetQuickAccessToolBarItemBottomImageSizeIsLarge(
                    dialog.QuickAccessToolBarItemBottomImageSizeIsLarge);

                string fileName = null;
                try {
                    fileName = Path.GetFileName(m_userSettingsPath);
                    // Only CDtToolBarCustomizeException is caught here; any other exception goes
                    // to the outer catch, which logs and rethrows without restoring the toolbar.
                    userToolBarXmlDocument.SaveUserCustomizeToolBarListXmlDocument(m_userSettingsPath);
                }
                catch (CDtToolBarCustomizeException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    showMessageBox(i_dialogOwner, "MG_COM_0009", 2, 2, fileName);
                    //エラーが発生したときは、ダイアログのイベント発生前からやり直し
                    m_ribbonQuickAccessToolBar.Items.Clear();
                    // Rebuilds Items from the snapshot and puts back the three view-model
                    // settings, undoing every change the dialog's handlers made during this
                    // session.
                    foreach (FrameworkElement element in nowQatList) {
                        m_ribbonQuickAccessToolBar.Items.Add(element);
                    }
                    updateKeyTips();
                    m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = showQuickAccessToolBarOnTop;
                    m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize
                        = quickAccessToolBarItemBottomImageSize;
                    m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel = isQuickAccessToolBarItemLabel;
                }
            }
            catch (Exception ex) {
                // Logging and then rethrowing keeps the exception visible to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtQuickAccessToolBarManager.ShowToolBarCustomizeDialog");
            }
        }

        //false:追加できない true:追加できる
        private static bool canCustomizeToolBar(string i_id) {
            // Returns false only when the ID is on either escape list; when both lists are empty,
            // the first part is false and every ID is allowed. Example: EscapeControlIds holds "X"
            // and EscapeGroupIds is empty, so "X" gives false and "Y" gives true.
            if (!(0 >=
                CDtRibbonEscapeData.Instance.EscapeGroupIds.Count &&
                0 >=
                CDtRibbonEscapeData.Instance.EscapeControlIds.Count) &&
                (CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(i_id) ||
                CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(i_id))
                ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// XMLファイルから<see cref="RibbonQuickAccessToolBar"/>に表示するリボンコントロールを取得し、初期化する。
        /// ユーザ設定ファイルの読込に失敗した時は、デフォルトのツールバーを使用する。
        /// </summary>
        public void InitializeToolBar() {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                // Applies the stored display settings to the view model, then rebuilds Items from
                // clones. If nothing could be read, the toolbar and the view model are left
                // untouched.
                CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
                if (userToolBarXmlDocument != null) {
                    Visibility visibility = userToolBarXmlDocument.ToolBarTextVisibility;
                    m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel =
                        visibility == Visibility.Visible ? true : false;
                    m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop =
                        userToolBarXmlDocument.ShowQuickAccessToolBarOnTop;
                    m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize =
                        userToolBarXmlDocument.QuickAccessToolBarItemBottomImageSizeIsLarge ? RibbonImageSize.Large :
                        RibbonImageSize.Small;
                    // Items are cleared first, so existing items, including any placeholder from
                    // CreateDummyToolBar, are replaced.
                    m_ribbonQuickAccessToolBar.Items.Clear();
                    if (userToolBarXmlDocument.UserCustomizeToolBarList != null) {
                        foreach (string i_qatID in userToolBarXmlDocument.UserCustomizeToolBarList) {
                            // IDs whose control cannot be cloned are skipped, so the toolbar may
                            // hold fewer items than the list names.
                            FrameworkElement clonedElement = makeClone(i_qatID);
                            if (clonedElement != null) {
                                m_ribbonQuickAccessToolBar.Items.Add(clonedElement);
                            }
                        }
                    }
                    else if (userToolBarXmlDocument.DefaultToolBarList != null) {
                        foreach (string i_qatID in userToolBarXmlDocument.DefaultToolBarList) {
                            FrameworkElement clonedElement = makeClone(i_qatID);
                            if (clonedElement != null) {
                                m_ribbonQuickAccessToolBar.Items.Add(clonedElement);
                            }
                        }
                    }
                    // Key tips are numbered in item order after the full rebuild.
                    updateKeyTips();
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Return = {0}",
                    string.Empty
                    );
            }
        }

        /// <summary>
        /// クイックアクセスツールバーが空の場合に、ユーザ設定の表示設定を反映し、
        /// 表示するコントロールがある場合は非表示のダミーコントロールを追加する。
        /// </summary>
        public void CreateDummyToolBar() {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
                // Runs only while the toolbar is empty, so it never disturbs items already placed;
                // it copies the three display settings and then adds at most one placeholder.
                if (userToolBarXmlDocument != null && m_ribbonQuickAccessToolBar.Items.Count == 0) {
                    m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop =
                        userToolBarXmlDocument.ShowQuickAccessToolBarOnTop;
                    m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize =
                        userToolBarXmlDocument.QuickAccessToolBarItemBottomImageSizeIsLarge ? RibbonImageSize.Large :
                            RibbonImageSize.Small;
                    m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel
                        = userToolBarXmlDocument.ToolBarTextVisibility == Visibility.Visible;
                    m_ribbonQuickAccessToolBar.Items.Clear();
                    // ツールバーがカスタマイズされている場合
                    if (userToolBarXmlDocument.UserCustomizeToolBarList != null &&
                        0 < userToolBarXmlDocument.UserCustomizeToolBarList.Count) {
                        // A new hidden RibbonButton with no QAT ID stands in when the user list
                        // has entries. SaveToolBar skips it because its ID is null, and
                        // InitializeToolBar clears it.
                        RibbonButton button = new RibbonButton();
                        button.Visibility = Visibility.Hidden;
                        m_ribbonQuickAccessToolBar.Items.Add(button);
                    }
                    // デフォルトのツールバーが設定されている場合
                    else if (userToolBarXmlDocument.DefaultToolBarList != null &&
                        0 < userToolBarXmlDocument.DefaultToolBarList.Count) {
                        // The same placeholder is used when only the default list has entries.
                        RibbonButton button = new RibbonButton();
                        button.Visibility = Visibility.Hidden;
                        m_ribbonQuickAccessToolBar.Items.Add(button);
                    }
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Return = {0}",
                    string.Empty
                    );
            }
        }

        /// <summary>
        /// <see cref="RibbonQuickAccessToolBar"/>のシェブロンボタンのツールチップ情報を変更する。
        /// </summary>
        public void SetChevronToolTip() {
            if (m_ribbonQuickAccessToolBar != null) {
                // The overflow button is found by its template part name; if no such part exists
                // or it is not a RibbonToggleButton, nothing changes.
                var overflowButton =
                    CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(
                    m_ribbonQuickAccessToolBar, "PART_OverflowButton") as RibbonToggleButton;
                if (overflowButton != null) {
                    // A missing resource gives a null title.
                    overflowButton.ToolTipTitle = m_ribbonQuickAccessToolBar.
                        TryFindResource("GL_CUC_5000_0010") as string;
                }
            }
        }

        /// <summary>
        /// クイックアクセスツールバーの現在の状態をユーザ設定ファイルに保存する。
        /// </summary>
        /// <param name="i_dialogOwner">ダイアログの親ウインドウの参照</param>
        public void SaveToolBar(Window i_dialogOwner) {
            CDtDefines.Logger.LogLocalFunctionStart(
                CIwLogger.GetMethodName(
                CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            // Declared before the try so the catch that shows the message box can name the file.
            string fileName = null;
            try {
                //XMLファイルからリボンコントロールのリストを取得する。
                CDtToolBarXmlDocument userToolBarXmlDocument = readToolBarList();
                if (userToolBarXmlDocument == null) {
                    // This new document is not stored in m_userToolBarXmlDocument, so the next
                    // read still tries the files.
                    userToolBarXmlDocument = new CDtToolBarXmlDocument();
                }

                //クイックアクセスツールバーに表示するリボンコントロールを決定する。
                Collection<string> newQatList = new Collection<string>();
                // The saved list is rebuilt from what Items holds now, not from the cached list,
                // so the file follows the toolbar's current order.
                foreach (FrameworkElement element in m_ribbonQuickAccessToolBar.Items) {
                    string id = RibbonControlService.GetQuickAccessToolBarId(element) as string;
                    // Items without a QAT ID, such as the hidden placeholder, are left out of the
                    // saved list.
                    if (id != null) {
                        newQatList.Add(id);
                    }
                }
                // A new document is used when readToolBarList returned none.
                userToolBarXmlDocument.SetUserCustomizeToolBarList(newQatList);
                // The view model's label flag maps to Visible or Collapsed; Hidden is never
                // written from here.
                userToolBarXmlDocument.SetToolBarTextVisibility(m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel ?
                    Visibility.Visible : Visibility.Collapsed);
                userToolBarXmlDocument.SetShowQuickAccessToolBarOnTop(
                    m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop);
                userToolBarXmlDocument.SetQuickAccessToolBarItemBottomImageSizeIsLarge(
                        RibbonImageSize.Large.Equals(m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize) ?
                        true : false);

                fileName = Path.GetFileName(m_userSettingsPath);
                // The file name is recorded first so a save error can report it.
                userToolBarXmlDocument.SaveUserCustomizeToolBarListXmlDocument(m_userSettingsPath);
            }
            catch (DirectoryNotFoundException ex) {
                // A missing folder or file is only logged and not rethrown, so callers see success
                // and do not roll back.
                CDtDefines.Logger.LogErrorException(ex);
                //Ribbonで選択できない設定のため、ユーザには通知しない。
            }
            catch (FileNotFoundException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                //Ribbonで選択できない設定のため、ユーザには通知しない。
            }
            catch (CDtToolBarCustomizeException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // The user is told with error code 2/3, and the exception is then rethrown so that
                // QatAddExecute, QatDeleteExecute and the above/below commands can roll back their
                // changes.
                showMessageBox(i_dialogOwner, "MG_COM_0009", 2, 3, fileName);
                throw;
            }
            catch (Exception ex) {
                // Any other failure is logged and rethrown.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Adds a clone of the given ribbon control at the end of the toolbar and saves; on
        /// CDtToolBarCustomizeException the toolbar is restored from a snapshot. Other exceptions
        /// propagate without a restore.
        /// </summary>
        internal void QatAddExecute(FrameworkElement i_original) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));

            //失敗時に戻せるように退避
            ObservableCollection<FrameworkElement> nowQatList = new ObservableCollection<FrameworkElement>();

            // The snapshot of references is taken before any change, so the catch can rebuild
            // Items exactly.
            foreach (FrameworkElement element in m_ribbonQuickAccessToolBar.Items) {
                nowQatList.Add(element);
            }

            try {
                // The clone is looked up by the original's QAT ID, not made from the element
                // itself. When no clone results, nothing is added, but the toolbar is still saved.
                string id = RibbonControlService.GetQuickAccessToolBarId(i_original) as string;
                var cloned = makeClone(id);
                if (cloned != null) {
                    m_ribbonQuickAccessToolBar.Items.Add(cloned);
                }
                updateKeyTips();
                // The owner Window is found by searching upward from the original control, and it
                // only owns the error message shown by SaveToolBar.
                Window owner = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                            i_original, typeof(Window)) as Window;
                this.SaveToolBar(owner);
            }
            catch (CDtToolBarCustomizeException) {
                // SaveToolBar has already shown the message by the time this runs.
                m_ribbonQuickAccessToolBar.Items.Clear();
                foreach (FrameworkElement element in nowQatList) {
                    m_ribbonQuickAccessToolBar.Items.Add(element);
                }
                updateKeyTips();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Removes the given toolbar item and saves; on CDtToolBarCustomizeException the previous
        /// items are restored from the snapshot.
        /// </summary>
        internal void QatDeleteExecute(UIElement i_original) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));

            //失敗時に戻せるように退避
            ObservableCollection<FrameworkElement> nowQatList = new ObservableCollection<FrameworkElement>();

            foreach (FrameworkElement element in m_ribbonQuickAccessToolBar.Items) {
                nowQatList.Add(element);
            }
            try {
                // The element itself is removed, not looked up by ID; an element that is not on
                // the toolbar is ignored, and the current state is saved anyway.
                if (m_ribbonQuickAccessToolBar.Items.Contains(i_original)) {
                    m_ribbonQuickAccessToolBar.Items.Remove(i_original);
                }
                updateKeyTips();
                Window owner = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                            i_original, typeof(Window)) as Window;
                this.SaveToolBar(owner);
            }
            catch (CDtToolBarCustomizeException) {
                m_ribbonQuickAccessToolBar.Items.Clear();
                foreach (FrameworkElement element in nowQatList) {
                    m_ribbonQuickAccessToolBar.Items.Add(element);
                }
                updateKeyTips();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Moves the toolbar below the ribbon and saves; if saving fails with
        /// CDtToolBarCustomizeException, the flag is set back to true.
        /// </summary>
        internal void ShowQuickAccessToolBarBelowExecute(object parameter) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                // parameter is expected to be a RibbonMenuItem; any other value gives null here.
                RibbonMenuItem ribbonMenuItem = parameter as RibbonMenuItem;
                m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = false;
                Window owner = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                            ribbonMenuItem, typeof(Window)) as Window;
                SaveToolBar(owner);
            }
            catch (CDtToolBarCustomizeException) {
                m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = true;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Mirror of ShowQuickAccessToolBarBelowExecute: places the toolbar above the ribbon,
        /// saves, and sets the flag to false if saving fails.
        /// </summary>
        internal void ShowQuickAccessToolBarAboveExecute(object parameter) {
            CDtDefines.Logger.LogFunctionStart(
                GetType().Name + '.' +
                CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            try {
                RibbonMenuItem ribbonMenuItem = parameter as RibbonMenuItem;
                m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = true;
                Window owner = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                            ribbonMenuItem, typeof(Window)) as Window;
                SaveToolBar(owner);
            }
            catch (CDtToolBarCustomizeException) {
                m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + '.' +
                    CIwLogger.GetMethodName(
                        CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// <see cref="m_userSettingsPath"/>又は<see cref="m_defaultSettingsPath"/>に格納された
        /// XMLファイルを読込み<see cref="CDtToolBarXmlDocument"/>のインスタンスを返却する。
        /// </summary>
        /// <returns>リボンコントロールを特定する為のデータクラス。
        /// 読み込みに失敗した場合は、null</returns>
        private CDtToolBarXmlDocument readToolBarList() {

            //既に読み込んでいる場合は、そのまま返却する
            if (m_userToolBarXmlDocument != null) {
                // Cached result: once a document is held, neither the folder nor the files are
                // checked again for the life of the manager.
                return m_userToolBarXmlDocument;
            }
            //localAppDataフォルダがない場合は作成
            if (!Directory.Exists(m_localAppDataPath)) {
                try {
                    // Failures to create the folder are only logged, and reading goes on.
                    Directory.CreateDirectory(m_localAppDataPath);
                }
                catch (IOException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (ArgumentException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (NotSupportedException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            // ローカルAppData上に保存されているデータを参照する場合に設定する為チェック
            bool isLocalUse = File.Exists(m_userSettingsPath);

            CDtToolBarXmlDocument userToolBarXmlDocument = null;
            FileInfo userFile = null;
            if (isLocalUse) {
                // Setting Normal clears every attribute, read-only included, so a later save to
                // the same path can overwrite the file.
                userFile = new FileInfo(m_userSettingsPath);
                if (userFile.IsReadOnly) {
                    userFile.Attributes = FileAttributes.Normal;
                }
                userToolBarXmlDocument = new CDtToolBarXmlDocument();
                try {
                    // A parse failure leaves userToolBarXmlDocument null, which sends control to
                    // the default branch below.
                    userToolBarXmlDocument.SetInitialUserNodeData(m_userSettingsPath);
                }
                catch (CDtToolBarCustomizeException ex) {
                    userToolBarXmlDocument = null;
                    // SetInitialUserNodeDataの設定が失敗した場合は、ローカル上にはるファイルの読み込みの失敗として
                    // ひも付けられているメッセージ制御に引っ掛かりメッセージが出ることを防ぐ為。
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            //デフォルトのリボンコントロールのリストを取得する
            if (userToolBarXmlDocument == null) {
                //デフォルトは一度だけ読み込み、以降は保持した値を使用する
                if (m_defaultToolBarXmlDocument == null) {
                    // Reached when the user file is missing or unreadable; readDefaultXml may copy
                    // the default file over the user path.
                    m_defaultToolBarXmlDocument = readDefaultXml();
                }
                userToolBarXmlDocument = m_defaultToolBarXmlDocument;
            }
            // A null result is stored as well, so the next call tries reading again.
            m_userToolBarXmlDocument = userToolBarXmlDocument;
            return userToolBarXmlDocument;
        }

        /// <summary>
        /// Produces the default document. With no in-memory default, the default file is copied
        /// over the user settings path and parsed as user data, so the user file then holds the
        /// defaults; with an in-memory default, nothing is written to disk. Every handled failure
        /// returns null.
        /// </summary>
        private CDtToolBarXmlDocument readDefaultXml() {
            CDtToolBarXmlDocument userToolBarXmlDocument = new CDtToolBarXmlDocument();

            //XMLドキュメントが与えられていない場合は、従来通りファイルを扱う
            if (m_defaultQatSettings == null) {
                //デフォルトのリボンコントロールのリストを取得する
                FileInfo defaultFile = new FileInfo(m_defaultSettingsPath);
                try {
                    // The true argument overwrites an existing user file, including one that
                    // failed to parse.
                    defaultFile.CopyTo(m_userSettingsPath, true);
                }
                catch (DirectoryNotFoundException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    //Ribbonで選択できない設定のため、ユーザには通知しない。
                    return null;
                }
                catch (FileNotFoundException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    //Ribbonで選択できない設定のため、ユーザには通知しない。
                    return null;
                }

                FileInfo userFile = new FileInfo(m_userSettingsPath);
                if (userFile.IsReadOnly) {
                    userFile.Attributes = FileAttributes.Normal;
                }
                try {
                    // The copied file is read with SetInitialUserNodeData, the same call used for
                    // an existing user file.
                    userToolBarXmlDocument.SetInitialUserNodeData(m_userSettingsPath);
                }
                catch (CDtToolBarCustomizeException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
            else {
                try {
                    // The in-memory document goes through SetInitialDefaultNodeData, not the
                    // user-data call used in the file branch.
                    userToolBarXmlDocument.SetInitialDefaultNodeData(m_defaultQatSettings);
                }
                catch (CDtToolBarCustomizeException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
            return userToolBarXmlDocument;
        }

        /// <summary>
        /// The new group copies only the QAT ID, header and small image of the original; makeClone
        /// adds its items.
        /// </summary>
        private static RibbonGroup makeNewGroup(RibbonGroup i_originalRibbonGroup) {
            return new RibbonGroup
            {
                QuickAccessToolBarId = RibbonControlService.GetQuickAccessToolBarId(i_originalRibbonGroup),
                Header = i_originalRibbonGroup.Header,
                SmallImageSource = i_originalRibbonGroup.SmallImageSource,
            };
        }

        /// <summary>
        /// Resolves an ID to a new element for the toolbar. A control with a dynamic view model is
        /// cloned from that view model, and any other ID is cloned by ID. If that fails, the ID is
        /// looked up as a RibbonGroup and rebuilt with clones of its children. Returns null when
        /// none of these succeed.
        /// </summary>
        private FrameworkElement makeClone(string i_qatID) {
            CDtRibbonControlData controlData = null;
            FrameworkElement cloned = null;
            //ボタンがリボンコントロールであった場合はクローンを作成する。
            m_ribbonViewModelBase.AvailableRibbonControlDataDictionary.TryGetValue(
                    i_qatID, out controlData);
            // The dictionary entry decides which clone overload is used; TryGetValue leaves
            // controlData null for unknown IDs.
            if (controlData != null && controlData.DynamicControlViewModel != null) {
                cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                m_ribbonTabList, controlData.DynamicControlViewModel);
            }
            else {
                cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                m_ribbonTabList, i_qatID);
            }

            // Only a RibbonGroup from m_getRibbonControlFromQatID is rebuilt; any other element,
            // or null, leaves cloned null.
            if (cloned == null) {
                //ボタンがリボンコントロールでは無かった場合は、xmlに定数で登録された値がグループなので、
                //それを取得する。
                RibbonGroup originalGroup = m_getRibbonControlFromQatID(
                    m_ribbonTabList, i_qatID) as RibbonGroup;
                if (originalGroup != null) {
                    // The original group stays in its tab, and the toolbar gets a new group built
                    // from it.
                    RibbonGroup clonedGroup = makeNewGroup(originalGroup);
                    foreach (FrameworkElement ribbonControl in originalGroup.Items) {
                        string controlId = RibbonControlService.
                            GetQuickAccessToolBarId(ribbonControl) as string;
                        FrameworkElement subClonedGroup = null;
                        controlData = null;
                        // Children without a QAT ID skip the dictionary lookup and go to the
                        // ID-based clone with a null ID.
                        if (controlId != null) {
                            m_ribbonViewModelBase.AvailableRibbonControlDataDictionary.TryGetValue(
                                controlId, out controlData);
                        }
                        if (controlData != null && controlData.DynamicControlViewModel != null) {
                            subClonedGroup = CDtCustomRibbonHelper.GetClonedElementForQat(
                            m_ribbonTabList, controlData.DynamicControlViewModel);
                        }
                        else {
                            subClonedGroup = CDtCustomRibbonHelper.GetClonedElementForQat(
                            m_ribbonTabList, controlId);
                        }
                        // Children that cannot be cloned are left out, so the rebuilt group may
                        // have fewer items, or none, and it is still returned.
                        if (subClonedGroup != null) {
                            clonedGroup.Items.Add(subClonedGroup);
                        }
                    }
                    cloned = clonedGroup;
                }

            }
            return cloned;
        }
        /// <summary>
        /// Runs while the dialog is open when the user adds an entry: clones the control from the
        /// dynamic view model or from the ID in Source, and inserts it at the dialog's new index
        /// mapped to Items.
        /// </summary>
        private void toolBarCustomizeDialogAddHandler(object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                FrameworkElement cloned = null;
                if (io_args.DynamicControl != null) {
                    // here DynamicControl is CDtRibbonDynamicControlViewModelBase type always
                    cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                    m_ribbonTabList, io_args.DynamicControl as CDtRibbonDynamicControlViewModelBase);
                }
                else {
                    cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                    m_ribbonTabList, io_args.Source as string);
                }
                if (cloned != null) {
                    // NewValue is an index in the dialog's current list. toToolBarIndex turns it
                    // into an Items index, and an index past the last customizable item becomes
                    // Items.Count, which appends.
                    m_ribbonQuickAccessToolBar.Items.Insert(toToolBarIndex((int)io_args.NewValue), cloned);
                }

                updateKeyTips();
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Converts an index in the dialog's current list into the matching index in Items.
        /// Items whose ID is on an escape list are not in the dialog's list and are skipped.
        /// </summary>
        private int toToolBarIndex(int i_dialogIndex) {
            // Example: Items [A, X, B] with X escaped, so the dialog shows [A, B]. For dialog
            // index 1, A is customizable and counts as 0, X is skipped, and B matches count 1, so
            // 2 is returned. An item that is not a DependencyObject gets a null ID and is judged
            // by canCustomizeToolBar(null).
            int dialogIndex = 0;
            for (int i = 0; i < m_ribbonQuickAccessToolBar.Items.Count; i++) {
                DependencyObject item = m_ribbonQuickAccessToolBar.Items[i] as DependencyObject;
                string id = item == null ? null : RibbonControlService.GetQuickAccessToolBarId(item) as string;
                if (canCustomizeToolBar(id)) {
                    if (dialogIndex == i_dialogIndex) {
                        return i;
                    }
                    dialogIndex++;
                }
            }
            // An index beyond the customizable items maps to Items.Count, the append position.
            return m_ribbonQuickAccessToolBar.Items.Count;
        }

        /// <summary>
        /// Removes the toolbar item at the position matching the dialog's removed index, which
        /// arrives in OldValue.
        /// </summary>
        private void toolBarCustomizeDialogDeletedHandler(object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                // Removal is by the dialog's index, mapped to the matching position in Items.
                m_ribbonQuickAccessToolBar.Items.RemoveAt(toToolBarIndex((int)io_args.OldValue));

                // Renumbering shifts the key tips of the items after the removed one down by one.
                updateKeyTips();
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Moves an entry by removing the item at the mapped old index and inserting a fresh clone
        /// at the mapped new index; if no clone can be made, nothing moves.
        /// </summary>
        private void toolBarCustomizeDialogOrderChangedHandler(object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                int oldIndex = (int)io_args.OldValue;
                int newIndex = (int)io_args.NewValue;

                FrameworkElement cloned = null;
                if (io_args.DynamicControl != null) {
                    // here DynamicControl is CDtRibbonDynamicControlViewModelBase type always
                    cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                        m_ribbonTabList, io_args.DynamicControl as CDtRibbonDynamicControlViewModelBase);
                }
                else {
                    cloned = CDtCustomRibbonHelper.GetClonedElementForQat(
                    m_ribbonTabList, io_args.Source as string);
                }
                if (cloned != null) {
                    // The new index is mapped after the removal, against the shortened Items.
                    // Example with no escaped items: Items [A, B, C], A moved from 0 to 2.
                    // Removing A gives [B, C], then 2 maps to Count 2, so the clone is appended,
                    // giving [B, C, A].
                    m_ribbonQuickAccessToolBar.Items.RemoveAt(toToolBarIndex(oldIndex));
                    m_ribbonQuickAccessToolBar.Items.Insert(toToolBarIndex(newIndex), cloned);
                }

                updateKeyTips();
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        private void toolBarCustomizeDialogButtonNameVisibilityChangedHandler(
            object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                // NewValue is cast to Visibility; any value other than Visible, Hidden included,
                // turns labels off.
                Visibility newVisibility = (Visibility)io_args.NewValue;

                m_ribbonViewModelBase.IsQuickAccessToolBarItemLabel =
                    newVisibility == Visibility.Visible ? true : false;
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        private void toolBarCustomizeDialogShowQuickAccessToolBarOnTopChangedHandler(
            object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                // NewValue must be a boxed bool; any other value makes the cast throw, and the
                // catch logs and rethrows.
                bool newBoolean = (bool)io_args.NewValue;

                m_ribbonViewModelBase.ShowQuickAccessToolBarOnTop = newBoolean;
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        private void toolBarCustomizeDialogQuickAccessToolBarItemBottomImageSizeChangedHandler(
            object sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", sender, io_args);

                // Small is the default, and only a true NewValue selects Large.
                RibbonImageSize imageSize = RibbonImageSize.Small;
                bool quickAccessToolBarItemBottomImageSizeIsLarge = (bool)io_args.NewValue;
                if (quickAccessToolBarItemBottomImageSizeIsLarge) {
                    imageSize = RibbonImageSize.Large;
                }

                m_ribbonViewModelBase.QuickAccessToolBarItemBottomImageSize = imageSize;
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Runs when the dialog resets the toolbar: Items are replaced by clones of the dialog's
        /// DefaultButtonList.
        /// </summary>
        private void toolBarCustomizeDialogToolbarInitializedHandler(
            object i_sender, CDtDialogEventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    CIwLogger.GetMethodName(
                    CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())),
                    "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // A sender that is not a CDtToolBarCustomizeDialog leaves the toolbar unchanged.
                CDtToolBarCustomizeDialog sender = i_sender as CDtToolBarCustomizeDialog;
                if (sender != null) {
                    m_ribbonQuickAccessToolBar.Items.Clear();
                    foreach (string i_qatID in sender.DefaultButtonList) {
                        // Default IDs that cannot be cloned are skipped.
                        FrameworkElement clonedElement = makeClone(i_qatID);
                        if (clonedElement != null) {
                            m_ribbonQuickAccessToolBar.Items.Add(clonedElement);
                        }
                    }
                    updateKeyTips();
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    CIwLogger.GetMethodName(
                     CDtReflectionUtility.GetNonGenericMethod(MethodInfo.GetCurrentMethod())));
            }
        }

        /// <summary>
        /// Handles presses while the overflow panel is open. A press on the overflow button closes
        /// the panel and is marked handled; a press on a toolbar item in the main panel closes it
        /// but lets the press go on to the item. Any other press is left alone.
        /// </summary>
        private void previewMouseButtonDownEventHandler(object sender, MouseButtonEventArgs e) {
            if (m_ribbonQuickAccessToolBar?.IsOverflowOpen ?? false) {
                //折り返しボタンを押したかの判定
                bool isPushOverflowButton = false;
                bool isPushRightSpace = false;

                RibbonToggleButton overflowButton =
                    CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(
                    m_ribbonQuickAccessToolBar, "PART_OverflowButton") as RibbonToggleButton;
                if (overflowButton != null) {
                    // Hit testing at the mouse position relative to the button gives a result only
                    // when the pointer is over the button.
                    Point buttonPoint = Mouse.GetPosition(overflowButton);
                    HitTestResult result = VisualTreeHelper.HitTest(overflowButton, buttonPoint);
                    if (result != null) {
                        isPushOverflowButton = true;
                    }
                }
                //折り返しボタンが押されていない
                if (!isPushOverflowButton) {
                    //QAT上のボタンを判定する
                    FrameworkElement overButton = null;
                    // The first item under the pointer is taken; items that are not
                    // FrameworkElements are skipped.
                    for (int i = 0; i < m_ribbonQuickAccessToolBar.Items.Count; i++) {
                        FrameworkElement button = m_ribbonQuickAccessToolBar.Items[i] as FrameworkElement;
                        if (button != null) {

                            Point buttonPoint = Mouse.GetPosition(button);
                            HitTestResult result = VisualTreeHelper.HitTest(button, buttonPoint);
                            if (result != null) {
                                overButton = button;
                                break;
                            }
                        }
                    }
                    //メインパネル上のボタンがクリックされた
                    if (overButton != null &&
                        CDtCommonUIControlsUtility.FindDependencyObjectFromParent<FrameworkElement>(
                        overButton, "PART_MainPanel") is RibbonQuickAccessToolBarPanel) {
                        // An item counts only when its PART_MainPanel lookup yields a
                        // RibbonQuickAccessToolBarPanel; any other item leaves the overflow open.
                        isPushRightSpace = true;
                    }
                }
                //折り返しのボタンを押した時は、折り返しを閉じてイベントを処理済みにする
                if (isPushOverflowButton) {
                    m_ribbonQuickAccessToolBar.IsOverflowOpen = false;
                    // Marking the event handled stops it from going on along its route, so the
                    // overflow toggle does not also process this press.
                    e.Handled = true;
                }
                //メインパネル上のボタンを押した時は、折り返しを閉じる
                else if (isPushRightSpace) {
                    // The event is not marked handled, so the press still reaches the clicked
                    // item.
                    m_ribbonQuickAccessToolBar.IsOverflowOpen = false;
                }
            }
        }
        /// <summary>
        /// Builds an error code from the two numbers and shows a message box owned by window, with
        /// the shared caption ID and the file name.
        /// </summary>
        private static DtMessageResult showMessageBox(Window window, string i_messageID, int i_returnCode,
            int i_lowerData, string i_fileName) {
            string errorCode = CDtCommonUIMessageBoxBase.CreateErrorCode(i_returnCode, i_lowerData);
            return CDtCommonUIMessageBoxBase.ShowMessageBox(
                window, messageCaptionID, i_messageID, errorCode, i_fileName);
        }

        /// <summary>
        /// MesssageBoxに表示するキャプションのID
        /// </summary>
        public static string messageCaptionID {
            // Every instance shares this value; setting it here, or calling the second
            // constructor, changes the caption for all managers.
            get {
                return s_messageCaptionID;
            }
            set {
                s_messageCaptionID = value;
            }
        }

        /// <summary>
        /// クイックアクセスツールバーのコントロールに先頭から順にキーチップを割り当てる。
        /// </summary>
        private void updateKeyTips() {
            // Counts only FrameworkElements that are not separators. Numbers 1 to 9 give "1" to
            // "9", 10 to 18 give "09" down to "01", 19 to 44 give "0A" to "0Z", and from 45 on the
            // key tip is cleared. Separators have their key tip cleared and do not advance the
            // count.
            int number = 0;
            // QAT上のボタンを判定する
            for (int i = 0; i < m_ribbonQuickAccessToolBar.Items.Count; i++) {
                FrameworkElement button = m_ribbonQuickAccessToolBar.Items[i] as FrameworkElement;
                if (button != null) {
                    if (!(button is CDtQatSeparator)) {
                        number += 1;
                        if (number < 10) {
                            // 1-9
                            KeyTipService.SetKeyTip(
                                button, number.ToString(CultureInfo.CurrentCulture));
                        }
                        else if (10 <= number && number < 19) {
                            // 09-01 (逆順に割り当てるため、減算する。)
                            int i_value = 19 - number;
                            // Example: number 10 gives 19 − 10 = 9, so "09"; number 18 gives 1, so
                            // "01".
                            string display = string.Format(
                                CultureInfo.CurrentCulture, "0{0}", i_value);
                            KeyTipService.SetKeyTip(
                                button, display);
                        }
                        else if (19 <= number && number < 45) {
                            // 0A-0Z
                            char ch = System.Convert.ToChar(65 + (number - 19));
                            // 65 is the character code of 'A', so number 19 gives "0A" and number
                            // 44 gives 65 + 25, which is "0Z".
                            string display = string.Format(
                                CultureInfo.CurrentCulture, "0{0}", ch);
                            KeyTipService.SetKeyTip(
                                button, display);
                        }
                        else {
                            // Items past the 44th counted one get no key tip.
                            KeyTipService.SetKeyTip(
                                    button, null);
                        }
                    }
                    else {
                        KeyTipService.SetKeyTip(
                                 button, null);
                    }
                }
            }
        }

        /// <summary>
        /// オブジェクトが保持する全てのリソースを解放する。
        /// </summary>
        public void Dispose() {
            // All cleanup here is managed: the PreviewMouseDown handler attached by the
            // constructors is removed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトが使用しているアンマネージリソースを解放する。
        /// 必要に応じて、マネージリソースも解放する。
        /// </summary>
        /// <param name="disposing"> 
        /// マネージ リソースとアンマネージ リソースの両方を解放する場合は <see langword="true"/>、
        /// アンマネージ リソースだけを解放する場合は <see langword="false"/> です。
        /// </param>
        protected virtual void Dispose(bool disposing) {
            // With disposing false, nothing is done. A second Dispose removes the handler again,
            // and removing a delegate that is no longer attached has no effect.
            if (disposing) {
                if (m_ribbonQuickAccessToolBar != null) {
                    m_ribbonQuickAccessToolBar.PreviewMouseDown -= previewMouseButtonDownEventHandler;
                }
            }
        }

        /// <summary>
        /// このオブジェクトを表す<see cref="string"/>を返す。
        /// </summary>
        /// <returns>このオブジェクトを表す<see cref="string"/>。</returns>
        public override string ToString() {
            // base.ToString() on object gives the full name of the runtime type, so the result
            // reads "Base:" followed by that name.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
    }
}
