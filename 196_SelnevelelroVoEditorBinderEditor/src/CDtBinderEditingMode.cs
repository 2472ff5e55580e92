/*
 * Runs the binder editing mode inside the host editor by filling one shared
 * CDtBinderEditingModeData object, which the nested import helper, the pane handlers and the close
 * and dispose steps all read. The constructor stores the status view model in that object and
 * registers ribbon, work pane, navigation, property pane and status bar descriptors; their
 * handlers build views and read settings only when the host calls them. Initialize registers two
 * setting getters and creates the settings manager, which later handlers, CloseFinished and those
 * getters read. Mode switches go to CDtBinderEditingModeProcessor. CloseFinished copies pane state
 * back into the settings, releases views and saves, and Dispose frees the shared data and removes
 * the getters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.View;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// Binderエディタ用編集モード拡張クラス。
    /// </summary>
    public class CDtBinderEditingMode : CDtEditingMode, IDisposable
    {
        #region サブクラス
        /// <summary>
        /// Binderエディタ用編集モードのインポート補助クラス。
        /// </summary>
        private class CDtBinderEditingModeImportSupporter
        {
            #region コンストラクタ
            /// <summary>
            /// The private parameterless constructor means the helper can only be built with a data
            /// object.
            /// </summary>
            private CDtBinderEditingModeImportSupporter()
            {
            }

            /// <summary>
            /// The helper keeps the same data object as the outer class, not a copy, so view models
            /// assigned to it later are visible here.
            /// </summary>
            internal CDtBinderEditingModeImportSupporter(CDtBinderEditingModeData i_editingModeData)
            {
                // The reference is shared, not owned: the outer class disposes the data object,
                // and this helper never does.
                m_binderEditingModeData = i_editingModeData;
            }
            #endregion

            #region インスタンス変数
            /// <summary>
            /// Every import call reaches its view models and import processor through this shared
            /// object at call time.
            /// </summary>
            private CDtBinderEditingModeData m_binderEditingModeData;
            #endregion

            #region 公開メソッド
            /// <summary>
            /// Each import entry point first sets IsFirePropertyChangePages to false on the
            /// document view model and then hands its arguments unchanged to the binder import
            /// processor; nothing in this class sets the flag back to true.
            /// </summary>
            internal void Import(
                Collection<string> i_fileList,
                bool i_insertToTop,
                bool i_isCanShowImportDialog)
            {
                // The flag is cleared before the processor call so that it is already off for the
                // whole import.
                m_binderEditingModeData.BinderStatusViewModel
                    .CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;

                // The insert position and the dialog permission are passed through as given:
                // i_insertToTop chooses the front or the end, and i_isCanShowImportDialog says
                // whether a dialog may appear.
                m_binderEditingModeData
                    .BinderStatusViewModel.BinderImportProcessor
                    .Import(
                        i_fileList,
                        i_insertToTop,
                        i_isCanShowImportDialog);
            }

            /// <summary>
            /// Same pattern as Import: turn off page property notifications, then let the processor
            /// run the import with the given window as the owner of its dialog.
            /// </summary>
            internal void CabinetImport(Window i_fileDialog)
            {
                // Cleared before the processor call, as in Import, so the flag is already false
                // while the cabinet import runs.
                m_binderEditingModeData.BinderStatusViewModel
                    .CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;

                m_binderEditingModeData
                    .BinderStatusViewModel.BinderImportProcessor
                    .CabinetImport(i_fileDialog);
            }

            /// <summary>
            /// The template name and the force flag go straight to the processor; unlike the other
            /// imports, the caller supplies no owner window.
            /// </summary>
            internal void ImportFromImportInformationFile(
                string i_templateName,
                bool i_forciblyApplyTemplate)
            {
                // Same flag reset as the other imports, done before the processor is called.
                m_binderEditingModeData.BinderStatusViewModel
                    .CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;

                // The owner window is looked up here with CDtUIUtility.GetCurrentThreadWindow,
                // because no window is passed into this method.
                m_binderEditingModeData
                    .BinderStatusViewModel.BinderImportProcessor
                    .ImportFromImportInformationFile(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        i_templateName,
                        i_forciblyApplyTemplate);
            }

            /// <summary>
            /// Imports from a writer manuscript information file; i_name is the name to write into
            /// the manuscript collection. The flag is cleared first, as in the other imports.
            /// </summary>
            internal void WriterImport(string i_filePath, string i_name)
            {
                m_binderEditingModeData.BinderStatusViewModel
                    .CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;

                m_binderEditingModeData
                    .BinderStatusViewModel.BinderImportProcessor
                    .WriterImport(i_filePath, i_name);
            }

            /// <summary>
            /// Unlike the import calls, this check leaves the notification flag untouched; the
            /// answer comes entirely from the processor's reading of the shared data.
            /// </summary>
            internal bool CanImport()
            {
                return CDtBinderEditingModeProcessor.CanImport(m_binderEditingModeData);
            }
            #endregion
        }
        #endregion

        #region 非公開定数
        /// <summary>ログ出力用クラス名。</summary>
        private const string LOG_CLASS_NAME = "CDtBinderEditingMode";

        /// <summary>DocumentTreeView用ナビゲーションタブのキー。</summary>
        private const string NAVI_DOCUMENT_TREEVIEW_TAB_KEY = "DocumentNavigationTabItem";

        /// <summary>OriginalDocumentListView用ナビゲーションタブのキー。</summary>
        private const string NAVI_ORIGINAL_LIST_TAB_KEY = "OriginalListTabItem";

        /// <summary>プリント設定タブのキー。</summary>
        private const string BINDER_RIBBONTAB_KEY = "BinderRibbonTab";

        /// <summary>
        /// Key of the second print ribbon tab, registered beside BINDER_RIBBONTAB_KEY in
        /// initializeViews.
        /// </summary>
        private const string BINDER_EXTRA_RPINT_RIBBONTAB_KEY = "BinderExtraPrintRibbonTab";     // 追加Printタブキー
        #endregion

        #region 非公開クラス変数
        /// <summary>リボンコントロールリスト。</summary>
        private static readonly List<CDtRibbonControlData> s_ribbonControlDataList =
            CDtBinderEditingModeRibbonControlData.RibbonControlList;
        #endregion

        #region インスタンス変数
        /// <summary>破棄済みか否か。</summary>
        private bool m_disposed;

        /// <summary>
        /// Created when the field is initialised, so it already exists when the constructor body
        /// runs. Dispose sets it to null, so no member that reads it may be called after Dispose.
        /// </summary>
        private CDtBinderEditingModeData m_binderEditingModeData = new CDtBinderEditingModeData();

        /// <summary>
        /// Built in the constructor around m_binderEditingModeData; the five public import members
        /// only forward to it.
        /// </summary>
        private CDtBinderEditingModeImportSupporter m_importSupporter;

        /// <summary>
        /// Backing field for IsGlossaryFileReady; it starts false, and nothing in this class sets
        /// it back to false.
        /// </summary>
        private bool _isGlossaryFileReady;
        /// <summary>
        /// Tracks whether the binder glossary has been merged into the application resources. Only
        /// a change from false to true has a side effect.
        /// </summary>
        private bool IsGlossaryFileReady
        {
            get
            {
                return _isGlossaryFileReady;
            }
            set
            {
                // Assigning the value it already holds does nothing. For example, if
                // setGlossaryFile runs three times, only the first call changes the flag and sets
                // the default chapter name.
                if (_isGlossaryFileReady != value)
                {
                    _isGlossaryFileReady = value;
                    if (_isGlossaryFileReady)
                    {
                        // Runs right after the flag turns true, which happens in setGlossaryFile
                        // after the glossary dictionary has been added.
                        m_binderEditingModeData.BinderStatusViewModel
                            .ResourceManager.SetDefaultChapterName();
                    }
                }
            }
        }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// 無効にする機能。
        /// </summary>
        public override DtFunction DisableFunction
        {
            get
            {
                // Showing or hiding annotations is the function disabled while this mode is active.
                return DtFunction.UnDisplayAnnotation;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_plugInName">プラグイン名。</param>
        /// <param name="i_binderStatusViewModel">Binderエディタ用ビューを作成する際に必要な状態保持ビューモデル。</param>
        /// 
        /// <example>Binderエディタ用編集モード拡張オブジェクトを生成するサンプルです。
        /// <code>
        ///  m_DtBinderEditingMode = new CDtBinderEditingMode("Binder", m_binderStatusViewModel);
        /// </code>
        /// </example>
        public CDtBinderEditingMode(
            string i_plugInName,
            CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_plugInName, "Binder", false)
        {
            // The try/finally pairs the start and end log entries even if building the views
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderEditingMode.コンストラクタ",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_plugInName, i_binderStatusViewModel);

                // With a null argument both view model slots stay unset. initializeViews below
                // reads BinderStatusViewModel.ResourceManager, so a non-null argument is required.
                if (i_binderStatusViewModel != null)
                {
                    m_binderEditingModeData.BinderStatusViewModel = i_binderStatusViewModel;
                    // CommonStatusViewModel is taken from the binder view model, so both paths in
                    // the data object reach the same common status object.
                    m_binderEditingModeData.CommonStatusViewModel = i_binderStatusViewModel.CommonStatusViewModel;
                }

                // The helper gets the data object itself, not its view models, so the order of
                // this line and the assignments above does not matter to it.
                m_importSupporter = new CDtBinderEditingModeImportSupporter(m_binderEditingModeData);

                // Runs last because the print tab headers are read through the status view model's
                // resource manager, which must already be stored.
                initializeViews();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderEditingMode.コンストラクタ");
            }
        }
        #endregion

        #region 公開メソッド
        #region CDtPluginObject<ICDtEditingMode>
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ。</param>
        public override void Initialize(CDtEditorParameter i_editorParameter)
        {
            // The host calls this after the constructor. It wires the global setting getters and
            // creates the settings manager before any pane handler needs it.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderEditingMode.Initialize",
                        "Argument1 = {0}", i_editorParameter);

                // The two getters read this instance's settings manager on demand. Dispose passes
                // the same method groups to the Clear calls, and those form equal delegates (same
                // target and method), so the registrations can be matched and removed.
                CDtSettingsAccessor.SetIsClippingPrintableAreaGetter(getIsClippingPrintableArea);
                CDtSettingsAccessor.SetIsCenterImposeGetter(getIsCenterImpose);

                // The pane info handlers, CloseFinished and the two getters read SettingsManager,
                // so this step has to come before any of them.
                m_binderEditingModeData.BinderStatusViewModel.CreateSettingsManager();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderEditingMode.Initialize");
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// リソースの破棄。
        /// </summary>
        public void Dispose()
        {
            // The public Dispose runs the full release path once and logs its start and end, even
            // if releasing throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderEditingMode.Dispose");

                Dispose(true);
                // Tells the garbage collector that no finalizer needs to run for this object,
                // because its resources were already released above.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderEditingMode.Dispose");
            }
        }
        #endregion

        #region ICDtEditingMode
        /// <summary>
        /// モード切り替え時の初期化処理。
        /// </summary>
        /// <example>
        /// モード切り替え時の初期化処理を行います。
        /// <code>
        /// m_DtBinderEditingMode.ModeChangedInitialize();
        /// </code>
        /// </example>
        public override void ModeChangedInitialize()
        {
            // Prepares the mode each time the user switches into it. The glossary must be in place
            // before the processor builds or refreshes views.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                           GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Starts a performance timer under the same label that the finally block ends.
                CDtDefines.Logger.LogPerformanceStart("ModeChangedInitialize_BE");

                // Merges the glossary only on the first switch in; after that IsGlossaryFileReady
                // stays true and the merge is skipped.
                if (IsGlossaryFileReady == false)
                {
                    setGlossaryFile();
                }

                // NavigationInfo was set by initializeViews in the constructor, so it is available
                // here.
                CDtBinderEditingModeProcessor.ModeChangedInitialize(m_binderEditingModeData, NavigationInfo);
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd("ModeChangedInitialize_BE");
                CDtDefines.Logger.LogFunctionEnd(
                        GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// モード切り替え前の後処理。
        /// </summary>
        /// <example>
        /// モード切り替え前の後処理を行います。
        /// <code>
        /// m_DtBinderEditingMode.ModeChangedFinalize();
        /// </code>
        /// </example>
        public override void ModeChangedFinalize()
        {
            // Cleanup before leaving the mode; the processor gets both the navigation and the
            // property pane descriptors along with the shared data.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtDefines.Logger.LogPerformanceStart("#MeasuringPoint_ModeChangedFinalize_BE");

                // All the work is done by the processor; this method only adds logging around it.
                CDtBinderEditingModeProcessor.ModeChangedFinalize(m_binderEditingModeData, NavigationInfo, PropertyPaneInfo);
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd("ModeChangedFinalize_BE");
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルの保存が完了した直後に呼び出されます。
        /// </summary>
        public override void SaveFinished()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtBinderEditingMode.SaveFinished");

                // The base class handles the save first; only then is the binder status view model
                // told that saving has finished.
                base.SaveFinished();

                m_binderEditingModeData.BinderStatusViewModel
                            .NotifySaveFinished();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtBinderEditingMode.SaveFinished");
            }
        }

        /// <summary>
        /// ファイルのクローズが完了した直後に呼び出されます。
        /// </summary>
        public override void CloseFinished()
        {
            // Runs once the document is closed. It first writes the current pane state back into
            // the settings, unless this is a silent launch. It then always releases the views and
            // view models, and finally saves the settings, again unless silent.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtBinderEditingMode.CloseFinished");

                // A silent launch skips both the write-back here and the Save at the end; the
                // release of views and view models in between still runs.
                if (!m_binderEditingModeData.CommonStatusViewModel.IsSilentLaunch)
                {
                    IDictionary<DtSettingsType, bool> reloadSettingKinds
                        = new Dictionary<DtSettingsType, bool>();

                    // The SystemSettings entry is passed with false here, while
                    // UpdateSystemSetting passes true for the same key.
                    reloadSettingKinds.Add(DtSettingsType.SystemSettings, false);

                    // The reload comes before the pane values are copied in, so the values written
                    // below are the last ones set before Save.
                    m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                        .Reload(reloadSettingKinds);

                    // LoadedSettingKinds gets a bit each time a pane info handler runs, so only
                    // panes whose settings were actually read are written back. For example, if
                    // only the navigation handler ran, the flags equal NavigationPane, and only
                    // the page list visibility and width are stored.
                    if (m_binderEditingModeData.LoadedSettingKinds.HasFlag(DtPaneKinds.WorkPane))
                    {
                        // The zoom and zoom mode come from the status view model, not from the
                        // copy taken in getWorkPaneInfoDataHandler, so changes the user made while
                        // working are kept.
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager.Zoom
                            = m_binderEditingModeData.BinderStatusViewModel.Zoom;
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager.ZoomMode
                            = m_binderEditingModeData.BinderStatusViewModel.ZoomMode;
                    }

                    if (m_binderEditingModeData.LoadedSettingKinds.HasFlag(DtPaneKinds.NavigationPane))
                    {
                        // The navigation pane's visible flag is stored as Visible or Collapsed,
                        // the opposite of the mapping in getNavigationInfoDataHandler.
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                            .PageListPanelVisiblity = NavigationInfo.IsNavigationVisible
                            ? Visibility.Visible : Visibility.Collapsed;
                        // Only the number of the GridLength is kept; getNavigationInfoDataHandler
                        // turns it back into a pixel GridLength on the next load.
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                            .PageListPanelWidth = NavigationInfo.NavigationPaneWidth.Value;
                    }

                    if (m_binderEditingModeData.LoadedSettingKinds.HasFlag(DtPaneKinds.PropertyPane))
                    {
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                            .PrintSettingsPanelVisiblity = PropertyPaneInfo.IsPropertyPaneVisible
                            ? Visibility.Visible : Visibility.Collapsed;
                    }

                    // Records which navigation tab was showing: if the original document list is
                    // visible, that list is stored as selected; otherwise the page tree is. If the
                    // list view was never created, neither flag is changed.
                    if (m_binderEditingModeData.OriginalDocumentListView != null)
                    {
                        if (m_binderEditingModeData.OriginalDocumentListView.IsVisible)
                        {
                            m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                                .IsSelectedPageTree = false;
                            m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                                .IsSelectedOriginalDocumentList = true;
                        }
                        else
                        {
                            m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                                .IsSelectedPageTree = true;
                            m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                                .IsSelectedOriginalDocumentList = false;
                        }
                    }


                    // プレビュー色設定がカラーだった場合はカラーモードを保存しておく
                    var isColor = m_binderEditingModeData.BinderViewModelComponent.PrintSettings.IsPreviewWithColorMode();
                    // IsPreviewWithColorMode returns a nullable bool; null leaves the stored
                    // preview color setting as it was.
                    if (isColor != null)
                    {
                        m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                            .IsPreviewWithColorMode = (bool)isColor;
                    }
                }

                // From here on, view model references are dropped and each view's DataContext is
                // cleared before its reference is released, so the released views no longer hold
                // their view models.
                if (m_binderEditingModeData.BinderViewModelComponent != null)
                {
                    // The component stays in the data object after DisposeOfData; only its data is
                    // released.
                    m_binderEditingModeData.BinderViewModelComponent.DisposeOfData();
                }

                if (m_binderEditingModeData.PrintRibbonViewModel != null)
                {
                    m_binderEditingModeData.PrintRibbonViewModel = null;
                }

                if (m_binderEditingModeData.PrintRibbonView != null)
                {
                    // The DataContext is cleared first, then the reference. The next
                    // getPrintRibbonView call sees null and builds a new view.
                    m_binderEditingModeData.PrintRibbonView.DataContext = null;
                    m_binderEditingModeData.PrintRibbonView = null;
                }

                if (m_binderEditingModeData.ExtraPrintRibbonView != null)
                {
                    // Same release order as the print ribbon view; getExtraPrintRibbonView creates
                    // a new one when it is next needed.
                    m_binderEditingModeData.ExtraPrintRibbonView.DataContext = null;
                    m_binderEditingModeData.ExtraPrintRibbonView = null;
                }

                if (m_binderEditingModeData.DocumentTreeViewModel != null)
                {
                    m_binderEditingModeData.DocumentTreeViewModel = null;
                }

                if (m_binderEditingModeData.DocumentTreeView != null)
                {
                    m_binderEditingModeData.DocumentTreeView.DataContext = null;
                    // The tree view's DataContext is cleared before the reference is dropped, the
                    // same order used for the ribbon views.
                    m_binderEditingModeData.DocumentTreeView = null;
                }

                if (m_binderEditingModeData.OriginalDocumentListViewModel != null)
                {
                    m_binderEditingModeData.OriginalDocumentListViewModel = null;
                }

                // This check comes after the selection flags above, which needed the list view's
                // IsVisible before the view is released here.
                if (m_binderEditingModeData.OriginalDocumentListView != null)
                {
                    m_binderEditingModeData.OriginalDocumentListView.DataContext = null;
                    m_binderEditingModeData.OriginalDocumentListView = null;
                }

                // Unlike the other view models, the work pane view model is kept: it is marked
                // unavailable and its data released, but the reference stays set.
                if (m_binderEditingModeData.WorkPaneViewModel != null)
                {
                    // IsAvailable is set to false before DisposeOfData, so the view model is
                    // already marked unavailable while its data is being released.
                    m_binderEditingModeData.WorkPaneViewModel.IsAvailable = false;
                    m_binderEditingModeData.WorkPaneViewModel.DisposeOfData();
                }

                if (m_binderEditingModeData.WorkPaneView != null)
                {
                    // The work pane view drops its DataContext and reference, while the view model
                    // above keeps its reference.
                    m_binderEditingModeData.WorkPaneView.DataContext = null;
                    m_binderEditingModeData.WorkPaneView = null;
                }
                if (m_binderEditingModeData.PropertyPaneViewModel != null)
                {
                    m_binderEditingModeData.PropertyPaneViewModel = null;
                }

                if (m_binderEditingModeData.PropertyPaneView != null)
                {
                    // The property pane view is released last among the views, with its
                    // DataContext cleared before the reference is dropped.
                    m_binderEditingModeData.PropertyPaneView.DataContext = null;
                    m_binderEditingModeData.PropertyPaneView = null;
                }

                if (!m_binderEditingModeData.CommonStatusViewModel.IsSilentLaunch)
                {
                    // サイレントモード以外の場合オブジェクト破棄の後、設定ファイルを保存する。
                    m_binderEditingModeData.BinderStatusViewModel.SettingsManager.Save();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtBinderEditingMode.CloseFinished");
            }
        }
        #endregion
        /// <summary>
        /// 編集モード表示名を取得する処理。
        /// </summary>
        /// <returns>編集モード表示名。</returns>
        /// <example>編集モード表示名を取得するサンプルです。
        /// <code>
        /// String editingModeName = m_DtBinderEditingMode.GetModeName();
        /// </code>
        /// </example>
        public override string GetModeName()
        {
            // Merges the glossary before the lookup so that the mode name key can be found.
            // FindResource throws if the key is missing, and the as cast yields null if the
            // resource is not a string.
            setGlossaryFile();
            return Application.Current.FindResource("GL_BND_8000_0000") as string;
        }

        /// <summary>
        /// ペーストコマンド処理。
        /// </summary>
        /// <param name="i_commandParameter">編集モードから送られるパラメータ。</param>
        /// <example>編集モードでペーストする際に起動されるメソッドのサンプルです。
        /// <code>
        /// editorPlugIn.Paste(commandParameter);
        /// </code>
        /// </example>
        public override void Paste(object i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderEditingMode.Paste",
                        "Argument1 = {0}", i_commandParameter);

                // Passed straight to the document edit component; no null check is made on
                // BinderViewModelComponent.
                m_binderEditingModeData.BinderViewModelComponent.DocumentEdit.Paste(i_commandParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderEditingMode.Paste");
            }
        }

        /// <summary>
        /// ペーストコマンドが実行できるかのの判定。
        /// </summary>
        /// <param name="i_commandParameter">編集モードから送られるパラメータ。</param>
        /// <returns>true : 実行可能。false : 実行不可能。</returns>
        /// <example>編集モードでペーストする際実行可能か否かを判定するサンプルです。
        /// <code>
        /// if ( m_DtBinderEditingMode.CanPaste(null))
        /// {
        /// //ペースト処理
        /// }
        /// </code>
        /// </example>
        public override bool CanPaste(object i_commandParameter)
        {
            // The answer comes wholly from the document edit component, so it always matches what
            // Paste will do with the same parameter.
            return m_binderEditingModeData.BinderViewModelComponent.DocumentEdit
                .CanPaste(i_commandParameter);
        }

        /// <summary>
        /// 編集可能か否かの判定。
        /// </summary>
        /// <returns>true : 編集可能。false : 編集不可能。</returns>
        /// <example>編集モードで編集可能か否かの判定を行うサンプルです。
        /// <code>
        /// if ( m_DtBinderEditingMode.CanEdit())
        /// {
        /// //RibbonGalleryの(NEW) NEXTページ挿入ボタンを有効にする処理
        /// }
        /// </code>
        /// </example>
        public override bool CanEdit()
        {
            // Editing is allowed only when the InitializeConflictCompleted bit is set in
            // InitializeStatus; any other bits are ignored. For example, a status with that bit
            // plus others gives true, and one without it gives false.
            bool canEdit = true;

            // The AND keeps only the InitializeConflictCompleted bit, and comparing it with the
            // bit checks that this bit is set.
            if (!((m_binderEditingModeData.BinderStatusViewModel.InitializeStatus &
                DtBinderPluginInitializeStatus.InitializeConflictCompleted) ==
                DtBinderPluginInitializeStatus.InitializeConflictCompleted))
            {
                canEdit = false;
            }

            return canEdit;
        }

        /// <summary>
        /// ファイルインポートコマンド処理。
        /// </summary>
        /// <param name="i_fileList">インポートファイルリスト。</param>
        /// <param name="i_insertToTop">true : 文頭に追加 false : 文末に追加。</param>
        /// <param name="i_isCanShowImportDialog">true : インポートダイアログを表示可能 false : 表示不可。</param>
        /// <example>編集モードでファイルインポートが実行された際に起動されるメソッドのサンプルです。
        /// <code>
        /// editorPlugIn.Import(i_fileList, true, true);
        /// </code>
        /// </example>
        public override void Import(Collection<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
            // All five import members delegate to the helper, which clears the page notification
            // flag before calling the import processor.
            m_importSupporter.Import(i_fileList, i_insertToTop, i_isCanShowImportDialog);
        }

        /// <summary>
        /// 独自形式ファイルの取込、取込メニューの呼び出し処理。
        /// </summary>
        /// <param name="i_fileDialog">開くダイアログのオーナーウィンドウ。</param>
        public override void CabinetImport(Window i_fileDialog)
        {
            // Passes the owner window given by the caller, unlike ImportFromImportInformationFile,
            // which looks up the current thread's window.
            m_importSupporter.CabinetImport(i_fileDialog);
        }

        /// <summary>
        /// インポート情報ファイルによる取込処理。
        /// </summary>
        /// <param name="i_templateName">インポート設定名。</param>
        /// <param name="i_forciblyApplyTemplate">強制適用モード(true：強制適用する false：強制適用しない)</param> 
        public override void ImportFromImportInformationFile(string i_templateName,
            bool i_forciblyApplyTemplate)
        {
            // The helper supplies the owner window itself, so none is passed from here.
            m_importSupporter.ImportFromImportInformationFile(i_templateName, i_forciblyApplyTemplate);
        }

        /// <summary>
        /// ライター原稿情報によるファイルインポートコマンド処理。
        /// </summary>
        /// <param name="i_filePath">原稿情報ファイルのフルパス。</param>
        /// <param name="i_name">原稿集に更新する名称</param>
        public override void WriterImport(string i_filePath, string i_name)
        {
            // Forwarded unchanged; the helper clears the page notification flag first, as for
            // every import.
            m_importSupporter.WriterImport(i_filePath, i_name);
        }

        /// <summary>
        /// インポートコマンドが使用できるかどうかを返却する
        /// </summary>
        /// <returns>true : 利用可能／ false : 利用不可</returns>
        public override bool CanImport()
        {
            // No notification flag is touched; the helper asks the processor directly.
            return m_importSupporter.CanImport();
        }

        /// <summary>
        /// Undo/Redo結果によるViewModelの更新
        /// </summary>
        /// <param name="i_result">CDtUndoRedoCommandResult</param>
        /// <param name="i_settedCurrentAndSelectedPageIndex">
        /// true : Undo/Redo結果により現在ページまたは選択ページの変更を行った
        /// false : Undo/Redo結果により現在ページまたは選択ページの変更を行っていない
        /// </param>
        public override void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result, out bool i_settedCurrentAndSelectedPageIndex)
        {
            // Converts the general undo/redo result into the binder's own result type before the
            // status view model applies it.
            CDtBinderUndoRedoEditResult binderUndoRedoEditResult = CDtBinderUndoRedoEditResult.ConvertToBinderUndoRedoEditResult(i_result);
            // The out value is whatever ReflectUndoRedoResult returns, meaning whether applying
            // the result changed the current or selected page.
            i_settedCurrentAndSelectedPageIndex = m_binderEditingModeData.BinderStatusViewModel.ReflectUndoRedoResult(binderUndoRedoEditResult);
        }

        /// <summary>
        /// 編集確定処理を行います。
        /// </summary>
        /// <returns>DtFixEditingResult</returns>
        public override DtFixEditingResult FixEditing()
        {
            // A chapter name still being edited in the page tree is committed if the tree view
            // model exists. The result is always Edited.
            if (m_binderEditingModeData.DocumentTreeViewModel != null)
            {
                m_binderEditingModeData.DocumentTreeViewModel.FixEditChapterName();
            }

            return DtFixEditingResult.Edited;
        }
        /// <summary>システム設定を更新するイベント</summary>
        public override void UpdateSystemSetting(Collection<DtApplicationType> i_updates)
        {
            // A null list is ignored completely, including the base class update.
            if (i_updates != null)
            {
                base.UpdateSystemSetting(i_updates);
                // Only an EditorOption change reloads the binder settings, and the SystemSettings
                // entry is passed as true here, unlike the false used in CloseFinished.
                if (i_updates.Contains(DtApplicationType.EditorOption))
                {
                    IDictionary<DtSettingsType, bool> reloadSettingKinds
                        = new Dictionary<DtSettingsType, bool>();

                    reloadSettingKinds.Add(DtSettingsType.SystemSettings, true);

                    m_binderEditingModeData.BinderStatusViewModel.SettingsManager
                        .Reload(reloadSettingKinds);
                }
            }
        }
        /// <summary>システム設定を適用するイベント</summary>
        public override void ApplySystemSetting()
        {
            // Base first, then command states are refreshed, then the image scaling and display
            // extension are updated only for parts that already exist.
            base.ApplySystemSetting();
            m_binderEditingModeData.BinderStatusViewModel.TriggerNotifyChangeCommand();
            // The work pane view model may not exist yet or may be marked unavailable after close,
            // so it is checked before use.
            if(m_binderEditingModeData.WorkPaneViewModel != null)
            {
                m_binderEditingModeData.WorkPaneViewModel.UpdateImageScalingMode();
            }
            // Both the component and its original document must exist before the display extension
            // is updated.
            if(m_binderEditingModeData.BinderViewModelComponent != null && m_binderEditingModeData.BinderViewModelComponent.OriginalDocument != null)
            {
                m_binderEditingModeData.BinderViewModelComponent.OriginalDocument.UpdateDisplayExtension();
            }
        }
        #endregion

        /// <summary>
        /// このインスタンスを表す文字列を返す。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // The text is "Base: " followed by the base class ToString; no binder state is
            // included.
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.Append("Base: ").Append(base.ToString());
            return textBuilder.ToString();
        }

        #region 非公開メソッド
        #region リソースの破棄
        /// <summary>
        /// メモリーの解放。
        /// </summary>
        /// <param name="i_disposing">リソースの破棄。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Shared release path. The m_disposed guard makes any later call a no-op, and with
            // i_disposing false only the flag is set.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderEditingMode.Dispose",
                                "Argument1 = {0}", i_disposing);

                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        // The data object is disposed and then set to null, so a second release
                        // attempt cannot dispose it twice even without the guard.
                        if (m_binderEditingModeData != null)
                        {
                            m_binderEditingModeData.Dispose();
                            m_binderEditingModeData = null;
                        }

                        // Removes the delegates added in Initialize; the same method groups give
                        // equal delegates, so the registration made by this instance is the one
                        // matched.
                        CDtSettingsAccessor.ClearIsClippingPrintableAreaGetter(getIsClippingPrintableArea);
                        CDtSettingsAccessor.ClearIsCenterImposeGetter(getIsCenterImpose);
                    }

                    // Set even when i_disposing is false, so a later Dispose(true) will not
                    // release managed data.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderEditingMode.Dispose");
            }
        }
        #endregion

        #region ビューの作成
        /// <summary>
        /// ビューの作成。
        /// </summary>
        private void initializeViews()
        {
            #region リボン(プリントタブ)
            // The tab header text is looked up at construction time through the status view
            // model's resource manager, which is why the view model must be stored first.
            string printTabName = m_binderEditingModeData.BinderStatusViewModel
                .ResourceManager.FindResource("GL_ITE_0002_0004") as string;
            // The lambda reads PrintRibbonViewModel when it is called, not now, so a view model
            // assigned later is still picked up.
            Func<object> getPrintButtonContext = () => m_binderEditingModeData.PrintRibbonViewModel;
            Func<ResourceDictionary> getRibbonResource =
                () => CDtPrintResourceDictionary.PrintRibbonGroupResource;
            // The view itself is not created here; getPrintRibbonView is handed over as a handler
            // and builds the tab on first request.
            CDtRibbonTabInfo printTabInfo = new CDtRibbonTabInfo("Binder",
                getPrintRibbonView, //リボンタブのビュー取得ハンドラ
                BINDER_RIBBONTAB_KEY, //リボンタブのキー
                printTabName, //リボンタブのヘッダーに表示する文字列
                false, //リボンタブのヘッダーにアイコン表示するか否かのフラグ
                getPrintButtonContext, //プリントボタンのコンテキスト
                getRibbonResource); //リボンリソース取得ハンドラ

            #region 拡張プリントタブ
            string extraPrintTabName
                = m_binderEditingModeData.BinderStatusViewModel.ResourceManager.FindResource("GL_ITE_0002_0005") as string;
            // Like the print tab, this reads the extra print view model when called, so a later
            // assignment is seen.
            Func<object> getExtraPrintButtonContext = () => m_binderEditingModeData.ExtraPrintRibbonViewModel;
            Func<ResourceDictionary> extraGetRibbonResource = () => CDtPrintResourceDictionary.PrintRibbonGroupResource;
            CDtRibbonTabInfo extraPrintTabInfo = new CDtRibbonTabInfo("Binder",
                                                                    getExtraPrintRibbonView,
                                                                    BINDER_EXTRA_RPINT_RIBBONTAB_KEY,
                                                                    extraPrintTabName,
                                                                    false,
                                                                    getExtraPrintButtonContext,
                                                                    extraGetRibbonResource);
            #endregion

            // The print tab comes first in the list and is also passed on its own to CDtRibbonInfo
            // below.
            List<CDtRibbonTabInfo> tabInfos = new List<CDtRibbonTabInfo>
                { printTabInfo ,extraPrintTabInfo};

            RibbonInfo = new CDtRibbonInfo("Binder", tabInfos,printTabInfo);

            // The control list is a static field, so every instance of this class shares the same
            // list object.
            RibbonInfo.RibbonControlDataList = s_ribbonControlDataList;
            #endregion

            #region 作業ウィンドウ
            //作業ウィンドウの設定
            WorkPaneInfo = new CDtWorkPaneInfo(
                "Binder",
                getWorkPaneView, //作業ウィンドウのビュー取得ハンドラ
                DtWorkPaneStyle.Individual, //作業ウィンドウのスタイル
                getWorkPaneInfoDataHandler, //作業ウィンドウ情報取得ハンドラ
                getZoomMagnificationHandler); //拡大縮小率取得ハンドラ
            #endregion

            #region ナビゲーションペイン
            // DocumentTreeVio用ナビゲーションタブの設定。
            CDtNavigationTabInfo dotumentControlTabInfo = new CDtNavigationTabInfo(
                "Binder",
                DtNavigationStyle.Individual, // ナビゲーションタブのスタイル
                getDocumentTreeView, // ナビゲーションタブのビュー取得ハンドラ
                getDocumentTreeViewCommandBindings, // ナビゲーションタブのコマンドバインディング取得ハンドラ
                NAVI_DOCUMENT_TREEVIEW_TAB_KEY, // ナビゲーションタブのキー
                "DOCUMENT_PANE_IMAGE_TOOLTIP_PAGE_TREE", // ナビゲーションタブのツールチップ
                "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/tab_pagetree.png"); // ナビゲーションタブのアイコン

            // OriginalDocumentListView用ナビゲーションタブの設定。
            CDtNavigationTabInfo originalDocumentListViewTabInfo = new CDtNavigationTabInfo(
                "Binder",
                DtNavigationStyle.Individual, // ナビゲーションタブのスタイル
                getOriginalDocumentListView, // ナビゲーションタブのビュー取得ハンドラ
                getOriginalDocumentListViewCommandBindings, // ナビゲーションタブのコマンドバインディング取得ハンドラ
                NAVI_ORIGINAL_LIST_TAB_KEY, // ナビゲーションタブのキー
                "DOCUMENT_PANE_IMAGE_TOOLTIP_ORIGINAL", // ナビゲーションタブのツールチップ
                "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/tab_originaldoc.png"); // ナビゲーションタブのアイコン

            // The page tree tab is added first and the original document list second, and the page
            // tree is also named as the initially shown tab below.
            List<CDtNavigationTabInfo> navigationTabInfos = new List<CDtNavigationTabInfo>();
            navigationTabInfos.Add(dotumentControlTabInfo);
            navigationTabInfos.Add(originalDocumentListViewTabInfo);

            // getNavigationInfoDataHandler runs later, when the host asks for the pane state, and
            // it marks the navigation pane as loaded for CloseFinished.
            NavigationInfo = new CDtNavigationInfo(
                "Binder",
                getNavigationInfoDataHandler, //ナビゲーションペイン情報取得ハンドラ
                navigationTabInfos, //ナビゲーションタブ情報のリスト
                dotumentControlTabInfo); //初期表示するナビゲーションタブ情報
            #endregion

            #region プロパティペイン
            // The title view is created right away because getPropertyPaneTitleView is called
            // here, while getPropertyPaneView is passed as a handler and runs later.
            PropertyPaneInfo = new CDtPropertyPaneInfo("Binder",
                getPropertyPaneTitleView(), getPropertyPaneView, getPropertyPaneInfoData);
            #endregion

            #region ステータスバーペイン
            //ステータスバーペインの設定
            StatusBarPaneInfo = new CDtStatusBarPaneInfo(
                "Binder",
                getStatusbarPaneView); //ステータスバーペインのビュー取得ハンドラ
            #endregion
        }

        /// <summary>
        /// プリントのRibbonTabを返す
        /// </summary>
        /// <returns>プリントのRibbonTab</returns>
        private RibbonTab getPrintRibbonView()
        {
            // The view is created lazily. The glossary is merged first, so its dictionary is
            // already in the application resources when the view is constructed.
            if (m_binderEditingModeData.PrintRibbonView == null)
            {
                setGlossaryFile();
                m_binderEditingModeData.PrintRibbonView = new CDtPrintRibbonView();
            }

            // DataContext and tab resources are reapplied on every call, so a view model replaced
            // after the view was built is picked up the next time the tab is fetched.
            if (m_binderEditingModeData.PrintRibbonView != null)
            {
                m_binderEditingModeData.PrintRibbonView.DataContext = m_binderEditingModeData.PrintRibbonViewModel;
                // PrintRibbonViewModel is used without a null check, so it has to be set before
                // the host asks for this tab.
                m_binderEditingModeData.PrintRibbonViewModel.SetRibbonTabResource(
                    m_binderEditingModeData.PrintRibbonView.Resources);
            }

            return m_binderEditingModeData.PrintRibbonView;
        }

        /// <summary>
        /// Same lazy build and rebinding as getPrintRibbonView, but for the extra print tab and its
        /// own view model.
        /// </summary>
        private RibbonTab getExtraPrintRibbonView()
        {
            if (m_binderEditingModeData.ExtraPrintRibbonView == null)
            {
                setGlossaryFile();
                m_binderEditingModeData.ExtraPrintRibbonView = new CDtExtraPrintRibbonView();
            }

            if (m_binderEditingModeData.ExtraPrintRibbonView != null)
            {
                m_binderEditingModeData.ExtraPrintRibbonView.DataContext = m_binderEditingModeData.ExtraPrintRibbonViewModel;
                // The extra print view model likewise has to be set before this tab is requested,
                // because it is used without a check.
                m_binderEditingModeData.ExtraPrintRibbonViewModel.SetRibbonTabResource(m_binderEditingModeData.ExtraPrintRibbonView.Resources);
            }

            return m_binderEditingModeData.ExtraPrintRibbonView;
        }

        /// <summary>
        /// 作業ウィンドウのビューを返す
        /// </summary>
        /// <returns>作業ウィンドウのビュー(例：WorkPaneView(NormalPaneView))</returns>
        private FrameworkElement getWorkPaneView()
        {
            // Building and caching the view is left to the processor, which is given the whole
            // shared data object.
            return CDtBinderEditingModeProcessor.GetWorkPaneView(m_binderEditingModeData);
        }

        /// <summary>
        /// プロパティペインのビューを返す
        /// </summary>
        /// <returns>プロパティペインのビュー</returns>
        private FrameworkElement getPropertyPaneView()
        {
            return CDtBinderEditingModeProcessor.GetPropertyPaneView(m_binderEditingModeData);
        }

        /// <summary>
        /// プロパティペインのタイトルビューを返す
        /// </summary>
        /// <returns>プロパティペインのビュー</returns>
        private FrameworkElement getPropertyPaneTitleView()
        {
            // Called once from initializeViews during construction, not on demand like the other
            // view getters.
            return CDtBinderEditingModeProcessor.GetPropertyPaneTitleView(m_binderEditingModeData);
        }

        /// <summary>
        /// ステータスバーペインのビューを返す
        /// </summary>
        /// <returns>ステータスバーペインのビュー</returns>
        private FrameworkElement getStatusbarPaneView()
        {
            return CDtBinderEditingModeProcessor.GetStatusbarPaneView(m_binderEditingModeData);
        }

        /// <summary>
        /// DocumentTreeViewのビューを返す
        /// </summary>
        /// <returns>DocumentTreeViewのビュー</returns>
        private FrameworkElement getDocumentTreeView()
        {
            // Also used by getDocumentTreeViewCommandBindings, so the tab and its command bindings
            // come from the same view.
            return CDtBinderEditingModeProcessor.GetDocumentTreeView(m_binderEditingModeData);
        }

        /// <summary>
        /// OriginalDocumentListViewのビューを返す
        /// </summary>
        /// <returns>OriginalDocumentListViewのビュー</returns>
        private FrameworkElement getOriginalDocumentListView()
        {
            return CDtBinderEditingModeProcessor.GetOriginalDocumentListView(m_binderEditingModeData);
        }

        /// <summary>
        /// 作業ウィンドウ情報取得ハンドラ。
        /// </summary>
        /// <returns>作業ウィンドウ情報</returns>        
        private CDtWorkPaneZoomInfoData getWorkPaneInfoDataHandler()
        {
            // Copies the saved zoom and zoom mode into the shared data, and the returned info is
            // built from those copies.
            m_binderEditingModeData.Zoom = m_binderEditingModeData.BinderStatusViewModel.SettingsManager.Zoom;
            m_binderEditingModeData.ZoomMode = m_binderEditingModeData.BinderStatusViewModel.SettingsManager.ZoomMode;

            CDtWorkPaneZoomInfoData workPaneInfoData = new CDtWorkPaneZoomInfoData(
                        m_binderEditingModeData.Zoom,
                        m_binderEditingModeData.ZoomMode);

            // Marks the work pane as loaded, so CloseFinished will write the zoom values back.
            m_binderEditingModeData.LoadedSettingKinds |= DtPaneKinds.WorkPane;

            return workPaneInfoData;
        }

        /// <summary>
        /// ナビゲーションペイン情報取得ハンドラ。
        /// </summary>        
        /// <returns>ナビゲーションペイン情報。</returns>
        private CDtNavigationInfoData getNavigationInfoDataHandler()
        {
            // The visible flag is true only for Visible, and the stored width becomes a pixel
            // GridLength. For example, a width of 240 gives a 240-pixel pane.
            CDtNavigationInfoData navigationInfoData =
                new CDtNavigationInfoData(
                    m_binderEditingModeData.BinderStatusViewModel.SettingsManager.PageListPanelVisiblity == Visibility.Visible,
                    new GridLength(m_binderEditingModeData.BinderStatusViewModel.SettingsManager.PageListPanelWidth),
                    m_binderEditingModeData.LastSelectedNavigationTabInfo);

            // Marks the navigation pane as loaded, so CloseFinished will store its visibility and
            // width.
            m_binderEditingModeData.LoadedSettingKinds |= DtPaneKinds.NavigationPane;

            return navigationInfoData;
        }

        /// <summary>
        /// プロパティペイン情報取得ハンドラ。
        /// </summary>        
        /// <returns>プロパティペイン情報。</returns>
        private CDtPropertyPaneInfoData getPropertyPaneInfoData()
        {
            // Only Visible maps to true; Collapsed and Hidden both give false.
            CDtPropertyPaneInfoData propertyPaneInfoData = new CDtPropertyPaneInfoData(
                    (m_binderEditingModeData.BinderStatusViewModel.SettingsManager.PrintSettingsPanelVisiblity == Visibility.Visible) ? true : false);

            // Marks the property pane as loaded, so CloseFinished will store its visibility.
            m_binderEditingModeData.LoadedSettingKinds |= DtPaneKinds.PropertyPane;

            return propertyPaneInfoData;
        }

        /// <summary>
        /// 拡大縮小率取得すハンドラ。
        /// </summary>
        /// <param name="i_zoomMode">拡大縮小モード。</param>
        /// <returns>拡大縮小率。</returns>
        private double getZoomMagnificationHandler(DtZoomModes i_zoomMode)
        {
            // Returns 0.0 while no work pane view model exists, for example before the work pane
            // has been built.
            double zoom = 0.0;
            if (m_binderEditingModeData.WorkPaneViewModel != null)
            {
                zoom = m_binderEditingModeData.WorkPaneViewModel.GetZoom(i_zoomMode);
            }

            return zoom;
        }

        /// <summary>
        /// ペインで使用しているCommandBindingを返す。
        /// </summary>
        /// <returns>ペインで使用しているCommandBinding</returns>
        private CommandBindingCollection getDocumentTreeViewCommandBindings()
        {
            // The bindings are taken from the same view the tab shows; if the getter returns null,
            // null is returned.
            CommandBindingCollection commandBindings = null;

            var documentTreeView = getDocumentTreeView();
            if (documentTreeView != null)
            {
                commandBindings = documentTreeView.CommandBindings;
            }

            return commandBindings;
        }

        /// <summary>
        /// ペインで使用しているCommandBindingを返す。
        /// </summary>
        /// <returns>ペインで使用しているCommandBinding</returns>
        private CommandBindingCollection getOriginalDocumentListViewCommandBindings()
        {
            CommandBindingCollection commandBindings = null;

            // Gets the original document list view, despite the variable name, and returns its
            // command bindings, or null if there is no view.
            var documentTreeView = getOriginalDocumentListView();

            if (documentTreeView != null)
            {
                commandBindings = documentTreeView.CommandBindings;
            }

            return commandBindings;
        }
        #endregion

        private void setGlossaryFile()
        {
            // Adds the binder glossary dictionary to the application's merged dictionaries. It
            // runs each time this method is called, from GetModeName, ModeChangedInitialize and
            // the ribbon view getters.
            CDtGlossaryHelper.AddGlossaryResource(
                Application.Current.Resources.MergedDictionaries,
                "gl_elrovo_binder_editor.xaml");
            // Setting the flag after the merge means the first call also sets the default chapter
            // name, once the glossary is in place.
            IsGlossaryFileReady = true;
        }

        private bool getIsClippingPrintableArea()
        {
            // Gives false when no status view model was stored; otherwise the clip setting is read
            // from the settings manager.
            bool result = false;
            if (m_binderEditingModeData.BinderStatusViewModel != null)
            {
                result = m_binderEditingModeData.BinderStatusViewModel.SettingsManager.IsClipByPrintableArea;
            }

            return result;
        }

        private bool getIsCenterImpose()
        {
            // Same fallback as getIsClippingPrintableArea: false without a status view model, else
            // the settings value.
            bool result = false;
            if (m_binderEditingModeData.BinderStatusViewModel != null)
            {
                result = m_binderEditingModeData.BinderStatusViewModel.SettingsManager.IsCenterImpose;
            }

            return result;
        }
        #endregion
    }
}
