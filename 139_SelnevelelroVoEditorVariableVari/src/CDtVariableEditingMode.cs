/*
 * Implements the variable editing mode inside the editor host. It hands the host callbacks that
 * build the work pane, property pane, ribbon tab, navigation data and status bar on demand, and it
 * opens and closes editing of a variable library taken from the binder document. The host must
 * call Initialize first. CheckCanChangeModalMode may then show a database registration dialog, and
 * ModeChangedInitialize builds the view models, wires the work pane commands and registers them
 * with the host. ModeChangedFinalize, CloseFinished and Dispose each go through finalize, which
 * detaches views, disposes view models and ends library editing, while pane layout is read from
 * and written back to persisted settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Command;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Configuration;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Library.UI;
using CDtPropertyPaneViewModel = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.CDtPropertyPaneViewModel;
using CDtStatusBarViewModel = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.CDtStatusBarViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor
{
    /// <summary>
    /// バリアブルの編集モードクラスです。
    /// </summary>
    internal class CDtVariableEditingMode : CDtEditingMode, IDisposable
    {
        /// <summary>
        /// Key under which the single ribbon tab is registered with the host in the constructor.
        /// </summary>
        private const string VARIABLE_RIBBONTAB_KEY = "VariableRibbonTab";
        /// <summary>
        /// Set only by Initialize. CheckCanChangeModalMode, getVariableRibbonTab and
        /// ModeChangedInitialize dereference it or values derived from it, so Initialize has to run
        /// before any of them.
        /// </summary>
        private CDtEditorParameter m_editorParameter = null;

        /// <summary>
        /// Lets Dispose(bool) tear down at most once per instance.
        /// </summary>
        private bool m_disposed = false;
        
        /// <summary>
        /// Set at the end of the first ModeChangedInitialize and never cleared. It gates the
        /// one-time resource setup there, and it decides whether CloseFinished writes pane settings
        /// back, so a mode that was never entered leaves the stored layout untouched.
        /// </summary>
        private bool m_isFirstInitializeCompleted = false;
        /// <summary>
        /// These two flags separate the first call of each pane-data callback, which reads
        /// persisted settings, from later calls, which reuse the layout kept during this instance's
        /// life. Neither flag is reset by finalize.
        /// </summary>
        private bool m_isGetNavigationInfoDataCalled = false;
        private bool m_isGetPropertyPaneInfoDataCalled = false;

        /// <summary>
        /// Built once by getVariableRibbonTab. Unlike the other views, finalize does not clear it,
        /// so it is reused across mode switches and is released only in Dispose.
        /// </summary>
        private RibbonTab m_printRibbonTabView = null;
        /// <summary>
        /// The pane views are created lazily by their getters and bound to whichever view model is
        /// current at that moment. finalize nulls them so the next request builds a fresh view for
        /// the next session's view models.
        /// </summary>
        private CDtWorkPane m_workPane = null;
        private CDtPropertyPane m_propertyPane = null;
        private FrameworkElement m_statusBar = null;
        /// <summary>
        /// The property pane's DB pane height, captured in ModeChangedFinalize before the property
        /// pane view model is disposed. getPropertyPaneInfoData restores it on later entries, and
        /// CloseFinished writes it when that view model no longer exists.
        /// </summary>
        private GridLength m_archivalDBPaneHeight;
        /// <summary>
        /// The library under edit. It is non-null between prepareEditVariableLibrary and
        /// endEditVariableLibrary, and both methods assign it only inside actions run on the
        /// document model's task scheduler.
        /// </summary>
        private CDtVariableLib m_variableLib = null;
        /// <summary>
        /// Outcome of the registration dialog, which is passed into the status view model. It is
        /// reset to DBSelectLater at the start of each CheckCanChangeModalMode and in
        /// ModeChangedFinalize, so it stays DBSelectLater whenever a database path already exists
        /// or no dialog was shown.
        /// </summary>
        private DtDBRegisterStatus m_registerStatus = DtDBRegisterStatus.DBSelectLater;
        /// <summary>
        /// Shared by the ribbon tab view model and ModeChangedInitialize. Whichever of
        /// getVariableRibbonTab or ModeChangedInitialize needs it first creates it, and finalize
        /// disposes it so a later entry makes a new one.
        /// </summary>
        private CDtCommandManager m_commandManager = null;

        /// <summary>
        /// Central state for one session in the mode. It is built from the library, register
        /// status, editor parameter, settings and copy data, and every pane view model below is
        /// constructed around it.
        /// </summary>
        private CDtVariableStatusViewModel m_variableStatusViewModel = null;
        /// <summary>
        /// Lives alongside the ribbon tab view across sessions. finalize only uninitializes it, and
        /// ModeChangedInitialize initializes it again with the new status view model and command
        /// manager.
        /// </summary>
        private CDtPrintRibbonTabViewModel m_printRibbonTabViewModel = null;
        /// <summary>
        /// The pane view models are recreated on each entry by ModeChangedInitialize and released
        /// by finalize.
        /// </summary>
        private CDtWorkPaneViewModel m_workPaneViewModel = null;
        private CDtPropertyPaneViewModel m_propertyPaneViewModel = null;
        private CDtStatusBarViewModel m_statusBarViewModel = null;

        /// <summary>
        /// The single mode key that every ribbon control entry below is tied to.
        /// </summary>
        private static readonly List<string> s_modeKeyList =
                                          new List<string>
                                          {
                                              "Variable"
                                          };

        /// <summary>
        /// Eleven ribbon entries: four groups (database, edit, record, close) followed by seven
        /// controls. Each entry carries a resource key for its label, a pack URI icon, no
        /// customization and the variable mode key. The list is static, so every instance attaches
        /// the same definitions to its RibbonInfo.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonControlDataList =
                                                              new List<CDtRibbonControlData>
                                                              {
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_GROUP_DATABASE",
                                                                          "GL_VRE_2000_1001",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/database_settings-s.png",
                                                                          DtControlType.Group,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_GROUP_EDIT",
                                                                          "GL_VRE_2000_1005",
                                                                          "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/order_front-s.png",
                                                                          DtControlType.Group,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_GROUP_RECORD",
                                                                          "GL_VRE_2000_1018",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/record_check-s.png",
                                                                          DtControlType.Group,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_GROUP_CLOSE",
                                                                          "GL_VRE_2000_1025",
                                                                          "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png",
                                                                          DtControlType.Group,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_SHOW_DATA_CHECK_DIALOG",
                                                                          "GL_VRE_2000_1024",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/record_check-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_DATABASE_CONNECT",
                                                                          "GL_VRE_2000_1002",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/database_settings-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_DATABASE_DISCONNECT",
                                                                          "GL_VRE_2000_1003",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/database_disconnect-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_DATABASE_OPEN",
                                                                          "GL_VRE_2000_1004",
                                                                          "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/database_open-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_EDIT_FIELD_ALIGN",
                                                                          "GL_VRE_2000_1011",
                                                                          "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/align_left-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_EDIT_FIELD_ORDER",
                                                                          "GL_BND_0003_0011",
                                                                          "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/order_front-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      ),
                                                                  new CDtRibbonControlData
                                                                      (
                                                                          "VariableModeRibbon_SETTING_END",
                                                                          "GL_VRE_2000_1006",
                                                                          "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png",
                                                                          DtControlType.Control,
                                                                          DtCustomizeType.None,
                                                                          s_modeKeyList
                                                                      )
                                                              }
                                                              ;


        #region プロパティ

        /// <summary>設定管理用の作業変数</summary>
        internal CDtSettingData SettingData
        {
            // Reads settings from storage on the first access and caches them. CloseFinished
            // writes this cached object back, so values changed through it during the session are
            // the ones that get persisted.
            get
            {
                if (m_SettingData == null)
                {
                    m_SettingData = CDtSettingManager.Read();
                }
                return m_SettingData;
            }
        }
        private CDtSettingData m_SettingData = null;

        /// <summary>フィールドコピー用の管理変数</summary>
        internal CDtFieldCopyData FieldCopyData
        {
            // Created empty on the first access and then reused. The same instance is handed to
            // each status view model built in ModeChangedInitialize, so its contents outlast any
            // single status view model while this mode object lives.
            get
            {
                if (m_FieldCopyData == null)
                {
                    m_FieldCopyData = new CDtFieldCopyData();
                }
                return m_FieldCopyData;
            }
        }
        private CDtFieldCopyData m_FieldCopyData = null;

        /// <summary>編集モードで無効にする共通編集機能</summary>
        public override DtFunction DisableFunction
        {
            // Only Cut is reported as disabled for this mode; every other common function remains
            // enabled as far as this property is concerned.
            get
            {
                return DtFunction.Cut
                     ;
            }
        }

        /// <summary>共通状態ViewModel</summary>
        private CDtCommonStatusViewModel CommonStatusViewModel
        {
            // Returns null before Initialize has stored the editor parameter. Callers in this
            // class dereference the result, so they rely on Initialize having already run.
            get
            {
                if (m_editorParameter == null)
                {
                    return null;
                }
                return m_editorParameter.CommonStatusViewModel;
            }
        }
        #endregion プロパティ


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtVariableEditingMode(string i_pluginKey, CDtCommonStatusViewModel i_commonStatusViewModel)
            : base(i_pluginKey, "Variable", true)
        {
            //UIFieldのコントロールテンプレート読み込み
            CDtResourceHelper.AddApplicationCurrentResource
            (
                new Uri("/elroVo.Editor.Variable.VariableEditor;component/View/UIFieldTemplate.xaml",
                        UriKind.Relative
                       )
            );
            // The work pane is not built here. The host receives getWorkPane and calls it when it
            // needs the view, and the same deferral applies to every pane info created below.
            this.WorkPaneInfo = new CDtWorkPaneInfo
                                (
                                    base.EditModeKey,
                                    this.getWorkPane,
                                    DtWorkPaneStyle.Manuscript
                                );

            // Resource key of the property pane title, handed over unresolved; the property pane
            // itself comes from getPropertyPane and its visibility from getPropertyPaneInfoData.
            string titleKey = "GL_VRE_0002_0015";
            this.PropertyPaneInfo = new CDtPropertyPaneInfo
                                        (
                                            base.EditModeKey,
                                            titleKey,
                                            this.getPropertyPane,
                                            this.getPropertyPaneInfoData
                                        );

            // TryFindResource returns null when the key is missing, and the as-cast yields null
            // for a non-string value, so the tab name can be null.
            string GL_PrintRibbonTab_Name = Application.Current.TryFindResource("GL_ITE_0002_0020") as string;

            // The single ribbon tab. It is built on demand by getVariableRibbonTab and registered
            // under VARIABLE_RIBBONTAB_KEY.
            CDtRibbonTabInfo printRibbonTabInfo = new CDtRibbonTabInfo
                                                  (
                                                      base.EditModeKey,
                                                      this.getVariableRibbonTab,
                                                      VARIABLE_RIBBONTAB_KEY,
                                                      GL_PrintRibbonTab_Name,
                                                      true
                                                  );
            // The same tab info is both the only entry in the tab list and the tab passed as the
            // last argument of CDtRibbonInfo.
            List<CDtRibbonTabInfo> ribbonTabList = new List<CDtRibbonTabInfo>();
            ribbonTabList.Add(printRibbonTabInfo);
            this.RibbonInfo = new CDtRibbonInfo(base.EditModeKey,
                                                ribbonTabList,
                                                printRibbonTabInfo);
			// Attaches the static control definitions declared above, so the host knows the groups
			// and controls belonging to this mode.
			this.RibbonInfo.RibbonControlDataList = s_ribbonControlDataList;

            // A thumbnail navigation tab with no content callbacks. It is the only navigation tab,
            // which is why getNavigationInfoData can pick it by index 0 on its first call.
            CDtNavigationTabInfo thumbNavigationTabInfo = new CDtNavigationTabInfo
                                                          (
                                                              base.EditModeKey,
                                                              DtNavigationStyle.Thumbnail,
                                                              null,
                                                              null,
                                                              "ThumbnailNavigationTabItem"
                                                          );
            List<CDtNavigationTabInfo> navTabList = new List<CDtNavigationTabInfo>();
            navTabList.Add(thumbNavigationTabInfo);

            // Navigation pane state is requested from getNavigationInfoData each time the host
            // asks, rather than being fixed here.
            this.NavigationInfo = new CDtNavigationInfo
                                  (
                                      base.EditModeKey,
                                      this.getNavigationInfoData,
                                      navTabList,
                                      thumbNavigationTabInfo
                                  );

            // The status bar view is supplied lazily by getStatusBar, bound to the status bar view
            // model current when it is first built.
            this.StatusBarPaneInfo = new CDtStatusBarPaneInfo
                                     (
                                         base.EditModeKey,
                                         this.getStatusBar
                                     );
        }

        #endregion コンストラクタ

        /// <summary>
        /// 初期化処理です。
        /// </summary>
        /// <param name="i_editorParameter">エディタ連携パラメータデータです。</param>
        /// <remarks>
        /// オブジェクト生成後10秒以内に呼び出しが行われず、
        /// また、編集ウィンドウのフォーカスイベントが発生しない場合、
        /// プロパティ、ツールバー表示等が正しく表示されません。
        /// </remarks>
        /// <see cref="CDtPluginParameter"/>
        /// <see cref="CDtRequestManager.RaiseSwitchEditingMode(CDtEditingMode)"/>
        public override void Initialize(CDtEditorParameter i_editorParameter)
        {
            try
            {
                // Only stores the parameter. The library and view models are created later, in
                // CheckCanChangeModalMode and ModeChangedInitialize, and both read from it.
                CDtVariableEditorDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                m_editorParameter = i_editorParameter;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// バリアブルの編集モードが開始するときに、バリアブル用ダイアログを表示するための処理です。
        /// </summary>
        /// <remarks>
        /// バリアブルの編集モードが開始するときに、バリアブル用ダイアログを表示するための処理です。
        /// </remarks>
        public override bool CheckCanChangeModalMode()
        {

            //実行フラグ
            bool result = true;

            // Runs before the mode becomes active. A false return refuses the switch, and in that
            // case any library opened here is released in the finally block.
            try
            {

                // While an undo or redo is in progress the whole check is skipped and true is
                // returned. No dialog appears during replay, and the register status keeps its
                // previous value.
                if (m_editorParameter.CommonStatusViewModel.UndoingRedoing == false)
                {
                    CDtDBRegisterDialog dialog = null;

                    // Reset before each check so the result of an earlier dialog does not carry
                    // over into the status view model built next.
                    m_registerStatus = DtDBRegisterStatus.DBSelectLater;

                    // Opens library editing if it is not already open. ModeChangedInitialize calls
                    // the same method later, and that second call does nothing because
                    // m_variableLib is then set.
                    prepareEditVariableLibrary();

                    string dbFilePath = "";
                    // The database path is read inside an action run on the document model's task
                    // scheduler, like the library setup itself. The check below reads dbFilePath
                    // as soon as RunNew returns, so the action has to have assigned it by then.
                    Action action =
                        () =>
                        {
                            dbFilePath = m_variableLib.VariableDataBase.FilePath;
                        }
                    ;
                    CDtModelTaskFactory.RunNew
                    (
                        ((CDtOutputDocumentViewModel)m_editorParameter.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler,
                        action
                    );

                    // An empty path means no database is registered yet, so the registration
                    // dialog is shown modally over the current thread's window. Example: with a
                    // registered file path the dialog is skipped, and the method returns true with
                    // status DBSelectLater.
                    if (string.IsNullOrEmpty(dbFilePath))
                    {
                        dialog = new CDtDBRegisterDialog(CDtUIUtility.GetCurrentThreadWindow());
                        dialog.ShowDialog();

                        m_registerStatus = dialog.DBRegisterStatus;

                        // Only Cancel blocks the mode change. Any other dialog outcome returns
                        // true, and its status is later passed into the status view model.
                        if (m_registerStatus ==
                            DtDBRegisterStatus.Cancel)
                        {
                            result = false;
                        }
                    }
                }
            }
            finally
            {
                // result turns false only on Cancel, so this releases the library just for a
                // cancelled entry and leaves none open in edit.
                if (result == false)
                {
                    this.endEditVariableLibrary();
                }
            }

            return result;

        }

        /// <summary>
        /// ライブリリの編集を開始する
        /// </summary>
        private void prepareEditVariableLibrary()
        {
            // A library already in edit is reused, so the calls from CheckCanChangeModalMode and
            // ModeChangedInitialize open it only once per session.
            if (m_variableLib == null)
            {
                // All library setup runs as one action on the document model's task scheduler.
                Action action =
                    () => 
                    {
                        //ライブラリー編集の開始
                        CDtBinderLibraryHandler binderDocument = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.GetBinderDocument().GetBinderInterfaceCoreGetter().GetBinderDocumentCore() as CDtBinderLibraryHandler;
                        // The binder document core is cast with as, and the library comes from
                        // that handler's PrepareEditVariableLibrary; endEditVariableLibrary calls
                        // EndEditVariableLibrary on the same handler type to close it.
                        // onDBConnectForExportPage is then registered as the hook the library
                        // calls before export page content is fetched.
                        m_variableLib = binderDocument.PrepareEditVariableLibrary();

                        //EXパネルに出力する際のDBアクセスロジックをセット
                        m_variableLib.SetAdaptDBAccessForExportPage(this.onDBConnectForExportPage, true);

                        //用語集のファイルパスを取得する
                        setGlossaryFile();
                        // Glossary resources are registered just before this, and the label and UI
                        // class prefixes for field names come from them. Either prefix is null if
                        // its key is missing.
                        string fieldPrefixLabelText =
                                Application.Current.TryFindResource("GL_VRE_0106_0003") as string;
                        string fieldPrefixUIClassName =
                                Application.Current.TryFindResource("GL_VRE_0107_0002") as string;

                        m_variableLib.SetFieldPrefix
                        (
                             fieldPrefixLabelText,
                             fieldPrefixUIClassName
                        );

                    }
                ;

                CDtModelTaskFactory.RunNew
                (
                    ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler,
                    action
                );
            }
        }


        /// <summary>
        /// EXパネルのコンテンツ取得前に呼び出されるDBアクセスロジック
        /// </summary>
        /// <remarks>
        /// OK->コンテンツを取得する, NG->部品側にDBから取得されていないことを通知する。
        /// </remarks>
        private void onDBConnectForExportPage()
        {
            //DBリフレッシュ
            if (this.m_variableStatusViewModel != null &&
                this.m_variableStatusViewModel.DBSettingDialogViewModel != null)
            {
                // Refreshes the DB settings view model only while a status view model exists.
                // Between sessions, after finalize has disposed it, a call from the library does
                // nothing.
                this.m_variableStatusViewModel.DBSettingDialogViewModel.Refresh();
            }
        }

        /// <summary>
        /// ライブリリの編集を終了する
        /// </summary>
        private void endEditVariableLibrary()
        {
            // There is nothing to end when no library is open, so a second call, for example from
            // a cancelled CheckCanChangeModalMode followed by finalize, returns at once.
            if (m_variableLib == null)
            {
                return;
            }
            // Ending the edit, clearing the export hook with null and false, and dropping the
            // reference all happen together on the model's task scheduler, mirroring
            // prepareEditVariableLibrary.
            Action action =
                () => 
                {
                    //ライブラリー編集の終了
                    CDtBinderLibraryHandler binderDocument = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.GetBinderDocument().GetBinderInterfaceCoreGetter().GetBinderDocumentCore() as CDtBinderLibraryHandler;
                    binderDocument.EndEditVariableLibrary();

                    //EXパネルに出力する際のDBアクセスロジックをクリア
                    m_variableLib.SetAdaptDBAccessForExportPage(null, false);
                    // Clearing the reference is what lets the next prepareEditVariableLibrary open
                    // a fresh library.
                    m_variableLib = null;
                }
                ;
            CDtModelTaskFactory.RunNew
            (
                ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler,
                action
            );
        }

        /// <summary>
        /// バリアブルの編集モードが開始するときに、バリアブルの編集処理を初期化するためにコールされる処理です。
        /// </summary>
        /// <remarks>
        /// バリアブルの編集モードが開始するときに、バリアブルの編集処理を初期化するために、
        /// バリアブル初期化処理をコールします。
        /// </remarks>
        public override void ModeChangedInitialize()
        {
            // Runs on every entry into the mode, after CheckCanChangeModalMode. It rebuilds all
            // per-session view models and must complete before the host asks the pane getters for
            // views bound to them.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The current page index is corrected and scrolled into view on every entry,
                // before any view model is built.
                this.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();
                this.CommonStatusViewModel.OnBringIntoViewCurrentPage();

                // Resource dictionaries, ModeResource and the default font are set up only on the
                // first entry for this instance.
                if (m_isFirstInitializeCompleted == false)
                {
                    // The shared dictionary has to be merged into
                    // CDtViewProperties.WindowResourceDictionary before that dictionary is
                    // assigned as the mode resource on the next line.
                    addApplicationResource();
                    this.ModeResource = CDtViewProperties.WindowResourceDictionary;

                    //画面単位のデフォルトフォントの設定(リソースから取得)
                    string defaultFontName =
                        Application.Current.TryFindResource("GL_VRE_0008_0004") as string;

                    // The default font changes only when the resource provides a non-empty name;
                    // otherwise the existing default is kept.
                    if (string.IsNullOrEmpty
                        (
                            defaultFontName
                        ) == false)
                    {
                        CDtDefaultSetting.SetDefaultFontName
                        (
                            defaultFontName
                        );
                    }
                    m_isFirstInitializeCompleted = true;
                }

                // Normally done already by CheckCanChangeModalMode. This call covers entries where
                // that check returned early, such as during undo or redo.
                prepareEditVariableLibrary();

                //ViewModelの生成処理
                //状態モデル
                if (m_variableStatusViewModel == null)
                {
                    // Created only when none exists. finalize disposes and nulls it, so a new one
                    // is built on each entry after the previous exit, capturing the register
                    // status from this entry's check.
                    m_variableStatusViewModel = new CDtVariableStatusViewModel(m_variableLib,
                                                                               this.m_registerStatus,
                                                                               this.m_editorParameter,
                                                                               this.SettingData,
                                                                               this.FieldCopyData);
                }

                //右ペインコントロール
                m_workPaneViewModel = new CDtWorkPaneViewModel(m_variableStatusViewModel);


                //リボンタブコントロール
                if (m_printRibbonTabViewModel != null)
                {
                    // This block runs only when the ribbon tab view model already exists, that is,
                    // after the host has requested the ribbon through getVariableRibbonTab. The
                    // command manager is created here if the ribbon request did not create it.
                    if (m_commandManager == null)
                    {
                        m_commandManager = new CDtCommandManager(this.CommonStatusViewModel, m_editorParameter.UiUtility);
                    }

                    // The ribbon view model is initialized before the command manager. The command
                    // manager then receives the status view model and three work pane callbacks:
                    // jump to checked field, adorner update and fix editing.
                    m_printRibbonTabViewModel.Initialize
                    (
                        m_variableStatusViewModel,
                        m_commandManager
                    );
                    m_commandManager.Initialize
                    (
                        m_variableStatusViewModel,
                        m_workPaneViewModel.JumpToCheckdField,
                        m_workPaneViewModel.UpdateUIFieldAdorner,
                        m_workPaneViewModel.FixEditing
                    );
                }
                //プロパティペインコントロール
                m_propertyPaneViewModel = new CDtPropertyPaneViewModel(m_variableStatusViewModel);
                // The DB pane adds fields through the work pane view model, so fields created from
                // either pane go through the same code path.
                m_propertyPaneViewModel.DBPaneViewModel.AddFieldCommand =
                                              m_workPaneViewModel.AddFieldFromDBPane;

                // The property pane's field commands are the work pane's own command objects, and
                // commandEntry registers those same objects with the host, so every entry point
                // triggers identical actions.
                m_propertyPaneViewModel.DeleteFieldCommand = m_workPaneViewModel.DeleteFieldComand;
                m_propertyPaneViewModel.CutFieldCommand = m_workPaneViewModel.CutFieldComand;
                m_propertyPaneViewModel.CopyFieldCommand = m_workPaneViewModel.CopyFieldComand;
                m_propertyPaneViewModel.SelectAllFieldCommand = m_workPaneViewModel.SelectAllFieldCommand;

                //ステータスペイン
                m_statusBarViewModel = new CDtStatusBarViewModel(m_variableStatusViewModel);

                //コマンド登録処理
                commandEntry();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バリアブルの編集モードが終了するときに、バリアブルの編集処理を初期化するためにコールされる処理です。
        /// </summary>
        /// <remarks>
        /// バリアブルの編集モードが終了するときに、バリアブルの編集処理を初期化するために、
        /// バリアブル最終処理をコールします。
        /// </remarks>
        public override void ModeChangedFinalize()
        {
            // Reset so that an entry made without a dialog starts again from DBSelectLater.
            m_registerStatus = DtDBRegisterStatus.DBSelectLater;
            // The height is captured before finalize disposes the property pane view model.
            // getPropertyPaneInfoData restores it on later entries, and CloseFinished falls back
            // to it.
            m_archivalDBPaneHeight = this.m_propertyPaneViewModel.DBPaneHeight;
            this.finalize();
        }

        /// <summary>
        /// 元に戻す、やり直し時に、ViewModel処理を行う。
        /// </summary>
        /// <param name="result">元に戻す、やり直しの結果</param>
        /// <param name="i_settedCurrentAndSelectedPageIndex">
        /// このメソッドで、[カレントページ, 選択ページ] を、すでに設定したのかどうか。
        /// </param>
        /// <remarks>
        /// 元に戻す、やり直し時に、Undo・Redoで保存したコンテキストにより
        /// 各ViewModelの再構築を行う。
        /// </remarks>
        public override void UndoRedoVMUpdate(CDtUndoRedoCommandResult result, out bool i_settedCurrentAndSelectedPageIndex)
        {
            // Only a variable edit result rebuilds the work pane and realigns the current page.
            // Any other result type is ignored, but the out flag is still set.
            CDtUndoRedoVariableEditResult variableEditResult = result as CDtUndoRedoVariableEditResult;
            if (variableEditResult != null)
            {
                m_workPaneViewModel.UndoRedoVMUpdate(variableEditResult.VariableEditResult);
                this.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();
                this.CommonStatusViewModel.OnBringIntoViewCurrentPage();
            }

            // Reports that current and selected pages were handled, whichever branch ran.
            i_settedCurrentAndSelectedPageIndex = true;
        }

        /// <summary>
        /// 編集可能かどうか
        /// </summary>
        public override bool CanEdit()
        {
            // Editing, saving and closing are allowed unconditionally; these checks read no state.
            return true;
        }
        /// <summary>
        /// 現在表示・編集中の個別データに対する処理を完了（ページ編集の確定）します。
        /// </summary>
        public override DtFixEditingResult FixEditing()
        {
            // The result is always Edited; the work pane is told to fix editing only if it exists.
            DtFixEditingResult result = DtFixEditingResult.Edited;
            // The work pane view model exists only between ModeChangedInitialize and finalize, so
            // outside a session only the result is returned.
            if (m_workPaneViewModel != null)
            {
                m_workPaneViewModel.FixEditing();
            }
            return result;
        }

        /// <summary>
        /// 保存できるかどうか
        /// </summary>
        public override bool CanSave()
        {
            return true;
        }

        /// <summary>保存処理終了後呼ばれる処理</summary>
        public override void SaveFinished()
        {
        }

        /// <summary>
        /// 終了できるかどうか
        /// </summary>
        public override bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// モードの終了処理
        /// </summary>
        public override void CloseFinished()
        {
            // Layout is written back only if the mode was entered at least once, so stored values
            // are not replaced by defaults that were never shown.
            if (m_isFirstInitializeCompleted == true)
            {
                // Visibility and width come from the host's current info objects, which the
                // navigation and property pane callbacks also read after their first call.
                SettingData.IsNavigationPaneVisible = this.NavigationInfo.IsNavigationVisible;
                SettingData.NavigationPaneWidth     = this.NavigationInfo.NavigationPaneWidth;
                SettingData.IsPropertyPaneVisible   = this.PropertyPaneInfo.IsPropertyPaneVisible;
                // The property pane view model exists only during a session. After
                // ModeChangedFinalize has disposed it, the height saved then in
                // m_archivalDBPaneHeight is written instead.
                if (m_propertyPaneViewModel != null)
                {
                    SettingData.DBPaneHeight = this.m_propertyPaneViewModel.DBPaneHeight;
                }
                else
                {
                    SettingData.DBPaneHeight = m_archivalDBPaneHeight;

                }
                CDtSettingManager.Write(SettingData);
            }

            // Teardown errors are logged and not rethrown. The settings above are written first,
            // so they persist even if finalize fails.
            try
            {
                // finalize runs only when the variable mode is still current. If the mode was
                // already left, ModeChangedFinalize has already torn it down.
                if (this.CommonStatusViewModel.IsCurrentEditMode("Variable"))
                {
                    finalize();
                }
            }
            catch (Exception ex)
            {
                //例外は握りつぶす
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
            }
        }
        #region 共通編集処理関連メソッドの実装

        /// <summary>
        /// PasteField処理を実行する
        /// </summary>
        /// <see cref="CDtWorkPaneViewModel"/>
        public override void Paste(object i_commandParameter)
        {
            // Without a work pane view model, which is the case outside a session, the paste
            // request is ignored.
            if (m_workPaneViewModel != null)
            {
                m_workPaneViewModel.PasteField();
            }
        }

        /// <summary>
        /// PasteField処理が実行可能か問い合わせる
        /// </summary>
        /// <see cref="CDtWorkPaneViewModel"/>
        public override bool CanPaste(object i_commandParameter)
        {
            // Defaults to false, so paste is reported unavailable when no work pane view model
            // exists.
            bool result = false;
            if (m_workPaneViewModel != null)
            {
                result = m_workPaneViewModel.CanPasteField();
            }
            return result;
        }

        #endregion 共通編集処理関連メソッドの実装

        /// <summary>モード名を取得する</summary>
        /// <returns>IsModal時に使用する。</returns>
        public override string GetModeName()
        {
            // A fixed literal name that is not looked up in resources; per its doc comment it is
            // used when the mode is modal.
            return "バリアブル";
        }

        /// <summary>
        /// 予期せぬ例外エラーハンドリング処理
        /// </summary>
        public override void OnUnhandledException()
        {
            // IsOnUnhandledException stays true for the duration of the recovery, and the finally
            // block clears it even if a recovery step throws.
            try
            {
                if (this.m_variableStatusViewModel != null)
                {
                    // Both the edit interface manager's buffer and the edit status buffer are
                    // cleared, so neither keeps undo or redo context from before the failure.
                    this.m_variableStatusViewModel.IsOnUnhandledException = true;
                    //バリアブル編集IFマネージャの持っているコンテキストをクリア
                    this.m_variableStatusViewModel.VariableEditIFManager.CancelUndoRedoBuffer();
                    //ライブラリ上に持っているコンテキストをクリア
                    this.m_variableStatusViewModel.EditStatusViewModel.ClearUndoRedoBuffer();
                }

                // The work pane's fields are reloaded after the buffers are cleared, so the
                // rebuilt fields reflect the post-recovery state.
                if (this.m_workPaneViewModel != null)
                {
                    //固定表示フィールドの再構築
                    this.m_workPaneViewModel.LoadFields();
                }

            }
            finally
            {
                if (this.m_variableStatusViewModel != null)
                {
                    this.m_variableStatusViewModel.IsOnUnhandledException = false;
                }
            }
        }

        public override string ToString()
        {
            // Formats the mode keys, modal flag, pane info objects and mode resource on one line,
            // using the current culture.
            return string.Format
                       (
                            CultureInfo.CurrentCulture,
                            "EditModeKey: {0} PluginKey: {1} IsModal: {2} WorkPaneInfo: {3} PropertyPaneInfo: {4} RibbonInfo: {5} NavigationInfo: {6} StatusBarPaneInfo: {7} ModeResource: {8}",
                            this.EditModeKey,
                            this.PluginKey,
                            this.IsModal,
                            this.WorkPaneInfo,
                            this.PropertyPaneInfo,
                            this.RibbonInfo,
                            this.NavigationInfo,
                            this.StatusBarPaneInfo,
                            this.ModeResource
                       );
        }

        #region IDisposableの実装

        /// <summary>
        /// IDisposable.Dispose処理
        /// </summary>
        public void Dispose()
        {
            // Passes true to run the managed teardown, then suppresses finalization, following the
            // standard dispose pattern.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable.Dispose処理
        /// </summary>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // A second Dispose returns immediately.
            if (m_disposed == true)
            {
                return;
            }
            // Managed teardown runs only when called from Dispose(); with false, only the disposed
            // flag is set.
            if (i_isDisposing == true)
            {
                // finalize releases the panes, view models, command manager and library. The
                // ribbon tab view and its view model, which finalize leaves in place, are released
                // after it.
                finalize();

                if (m_printRibbonTabView != null)
                {
                    // The DataContext is cleared before the reference is dropped, so the tab no
                    // longer binds to its view model.
                    m_printRibbonTabView.DataContext = null;
                    m_printRibbonTabView = null;
                }
                if (m_printRibbonTabViewModel != null)
                {
                    m_printRibbonTabViewModel = null;
                }
            }
            m_disposed = true;
        }
        #endregion IDisposableの実装


        #region ペインコントロール取得処理

        /// <summary>
        /// ペインコントロールを取得する処理です。
        /// </summary>
        private RibbonTab getVariableRibbonTab()
        {
            // Built on the first request only, with glossary resources registered just before the
            // view is created. Later calls return the same tab until Dispose clears it.
            if (m_printRibbonTabView == null)
            {
                //リソースの登録
                setGlossaryFile();

                m_printRibbonTabView = new CDtPrintRibbonTabView();

                // Shares the command manager with ModeChangedInitialize, creating it here when the
                // ribbon is requested first.
                if (m_commandManager == null)
                {
                    m_commandManager = new CDtCommandManager(this.CommonStatusViewModel, m_editorParameter.UiUtility);
                }

                // The view model gets only the command manager at this point; its Initialize with
                // the status view model happens in ModeChangedInitialize.
                m_printRibbonTabViewModel = new CDtPrintRibbonTabViewModel(m_commandManager);

                m_printRibbonTabView.DataContext = m_printRibbonTabViewModel;
                // The view model receives the tab's own resource dictionary, which exists only
                // once the view has been constructed.
                m_printRibbonTabViewModel.SetRibbonTabResource(m_printRibbonTabView.Resources);

            }
            return m_printRibbonTabView;
        }

        /// <summary>
        /// ペインコントロールを取得する処理です
        /// </summary>
        private FrameworkElement getWorkPane()
        {
            // Binds whichever work pane view model is current when the view is first built.
            // finalize clears the view, so the next call binds the next session's view model.
            if (m_workPane == null)
            {
                m_workPane = new CDtWorkPane();
                m_workPane.DataContext = m_workPaneViewModel;
            }
            return m_workPane;
        }

        /// <summary>
        /// ペインコントロールを取得する処理です
        /// </summary>
        private FrameworkElement getPropertyPane()
        {
            // Same lazy pattern as getWorkPane, bound to the property pane view model current at
            // creation.
            if (m_propertyPane == null)
            {
                m_propertyPane = new CDtPropertyPane();
                m_propertyPane.DataContext = m_propertyPaneViewModel;
            }
            return m_propertyPane;
        }

        /// <summary>
        /// ペインコントロールを取得する処理です
        /// </summary>
        private FrameworkElement getStatusBar()
        {
            // Same lazy pattern, bound to the status bar view model current at creation.
            if (m_statusBar == null)
            {
                m_statusBar = new CDtStatusBar();
                m_statusBar.DataContext = m_statusBarViewModel;
            }
            return m_statusBar;
        }
        #endregion ペインコントロール取得処理


        /// <summary>
        /// 用語集リソースファイルの登録処理です。
        /// </summary>
        private static void setGlossaryFile()
        {
            try
            {
                // Static so the static resource loaders can call it. It is also called from
                // getVariableRibbonTab and from the library setup action on the model's task
                // scheduler, so the glossary can be requested several times.
                CDtVariableEditorDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //用語集ファイルが存在していれば登録する。
                CDtGlossaryHelper.AddGlossaryResource
                (
                    Application.Current.Resources.MergedDictionaries,
                    "gl_elrovo_variable_editor.xaml"
                );
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// 共通の画面スタイルを記述したリソースを、
        /// ウィンドウに登録する。
        /// </summary>
        private static void addApplicationResource()
        {
            try
            {
                // The message file is loaded first, and that step also registers the glossary
                // resources.
                CDtVariableEditorDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //Application ResourceにMessage.xmlを登録する
                loadMessageFile();

                //登録済み取得用のUri一覧
                List<Uri> resourceDictionaryUriList = Application.Current.Resources.MergedDictionaries
                    .Select(rd => rd.Source).ToList();


                // The shared style dictionary is identified by this fixed relative pack URI.
                Uri dictionaryUri = new Uri("/elroVo;component/139_selnevelelrovoeditorvariablevari/src/resources/ve_dictionary.xaml",
                                            UriKind.Relative
                                           );

                // Presence is judged by comparing each merged dictionary's Source with this URI.
                // Setting Source below is what lets a later call find the dictionary and skip
                // loading it again.
                if (resourceDictionaryUriList.Contains(dictionaryUri) == false)
                {
                    //xamlから読み込む
                    ResourceDictionary dictionary = Application.LoadComponent(dictionaryUri) as ResourceDictionary;
                    // LoadComponent's result is cast with as; if it is not a ResourceDictionary,
                    // nothing is registered.
                    if (dictionary != null)
                    {
                        dictionary.Source = dictionaryUri;
                        //アプリケーションに登録する
                        Application.Current.Resources.MergedDictionaries.Add(dictionary);

                        // The same dictionary instance is merged into both the application
                        // resources and the window resource dictionary that ModeChangedInitialize
                        // assigns to ModeResource.
                        CDtViewProperties.WindowResourceDictionary.MergedDictionaries.Add(dictionary);
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メッセージFileの読込処理です。
        /// </summary>
        private static void loadMessageFile()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Stays empty when the editor name resource is absent, and LoadXml then receives
                // the empty string.
                string glossaryPath = string.Empty;

                //用語集ファイルが存在していれば登録する。
                setGlossaryFile();

                // The glossary is registered just before this check, so the program name can come
                // from it.
                if (Application.Current.Resources.Contains(CDtCommonDefines.EditorNameGlossaryID))
                {
                    //プログラム名
                    glossaryPath =
                        Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
                }

                // Message definitions are loaded together with the program name taken from the
                // glossary.
                CDtMessageBoxHelper.LoadXml
                (
                    "ms_elrovo_variable_editor.xml",
                    glossaryPath
                );

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }


        /// <summary>
        /// ナビゲーションペインを取得する処理です
        /// </summary>
        private CDtNavigationInfoData getNavigationInfoData()
        {
            // These defaults are overwritten in either branch below.
            GridLength width          = GridLength.Auto;
            bool       isPaneVisible  = false;
            CDtNavigationTabInfo tabInfo = null;

            // The first call for this instance uses persisted settings and the first tab. Later
            // calls mirror the host's current state. Example: with a stored width of 200 and a
            // hidden pane, the first call returns hidden, 200 and the thumbnail tab; after the
            // user widens the pane to 300, the next call returns 300 and the last selected tab.
            if (m_isGetNavigationInfoDataCalled == false)
            {
                width = SettingData.NavigationPaneWidth;
                isPaneVisible = SettingData.IsNavigationPaneVisible;
                tabInfo = this.NavigationInfo.NavigationTabList[0];
                m_isGetNavigationInfoDataCalled = true;
            }
            else
            {
                width = this.NavigationInfo.NavigationPaneWidth;
                isPaneVisible = this.NavigationInfo.IsNavigationVisible;
                tabInfo = this.NavigationInfo.LastSelectedNavigationTabInfo;
            }
            
            return new CDtNavigationInfoData
                       (
                           isPaneVisible,
                           width,
                           tabInfo
                       );
        }

        /// <summary>
        /// プロパティーペインを取得する際に呼ばれる処理です。
        /// </summary>
        private CDtPropertyPaneInfoData getPropertyPaneInfoData()
        {
            bool isPaneVisible = true;

            // The first call reads visibility from settings and pushes the stored DB pane height
            // into the property pane view model, but only if that view model already exists at
            // that moment.
            if (m_isGetPropertyPaneInfoDataCalled == false)
            {
                isPaneVisible = SettingData.IsPropertyPaneVisible;
                if (m_propertyPaneViewModel != null)
                {
                    m_propertyPaneViewModel.DBPaneHeight = SettingData.DBPaneHeight;
                }
                m_isGetPropertyPaneInfoDataCalled = true;
            }
            else
            {
                // Later calls take visibility from the host and restore the height saved at
                // ModeChangedFinalize.
                isPaneVisible = this.PropertyPaneInfo.IsPropertyPaneVisible;
                m_propertyPaneViewModel.DBPaneHeight = m_archivalDBPaneHeight;
            }
            return new CDtPropertyPaneInfoData
                       (
                           isPaneVisible
                       );
        }

        #region コマンド編集処理
        /// <summary>
        /// コマンド登録処理
        /// </summary>
        private void commandEntry()
        {
            // Maps host command slots to the current work pane view model's commands. It runs on
            // every entry because that view model is recreated each time.
            CommonStatusViewModel.SetCommand(DtCommandList.DeleteUIField, m_workPaneViewModel.DeleteFieldComand);
            CommonStatusViewModel.SetCommand(DtCommandList.Cut, m_workPaneViewModel.CutFieldComand);
            CommonStatusViewModel.SetCommand(DtCommandList.Copy, m_workPaneViewModel.CopyFieldComand);
            
            CommonStatusViewModel.SetCommand(DtCommandList.SelectAllFields, m_workPaneViewModel.SelectAllFieldCommand);
            // Mouse, drag, key and focus events of the work area are routed to the matching
            // commands of the work pane view model.
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaContextMenuOpening, m_workPaneViewModel.ContextMenuOpeningCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseLeftButtonDown, m_workPaneViewModel.MouseLeftButtonDownCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseRightButtonDown, m_workPaneViewModel.MouseRightButtonDownCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseLeftButtonUp, m_workPaneViewModel.MouseLeftButtonUpCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseMove, m_workPaneViewModel.MouseMoveCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseEnter, m_workPaneViewModel.MouseEnterCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaMouseLeave, m_workPaneViewModel.MouseLeaveCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaDragEnter, m_workPaneViewModel.DragEnterCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaDragOver, m_workPaneViewModel.DragOverCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaDragLeave, m_workPaneViewModel.DragLeaveCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaDrop, m_workPaneViewModel.DropCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaKeyDown, m_workPaneViewModel.KeyDownCommand);
            CommonStatusViewModel.SetCommand(DtCommandList.WorkAreaLostKeyboardFocus, m_workPaneViewModel.LostKeyboardFocusCommand);

        }
        #endregion

        #region ViewModelの初期化、後始末メソッド

        /// <summary>
        /// 編集ページのViewModel類の変更関連ハンドラを
        /// レイヤーViewModelから外し、ViewModelを破棄する。
        /// </summary>
        /// <remarks>
        /// ・レイヤーViewModelから外している変更関連ハンドラ
        /// ・UIフィールドViewModelの変更関連ハンドラ
        /// 変更関連ハンドラをレイヤーViewModelから消しているのは、
        /// 編集モードを切り替えている間に、DBの内容が書き変わってしまうと、
        /// 参照されてしまうから。
        /// 例）もっているODBC接続情報が残っているのでEXパネルにDB接続状態とかでる。
        /// </remarks>
        private void finalize()
        {
            // Each view's DataContext is cleared before its view model is disposed, pane by pane.
            // Then the status view model and command manager are released, and the library is
            // released last.
            if (m_workPane != null)
            {
                m_workPane.DataContext = null;
                m_workPane = null;
            }
            if (m_workPaneViewModel != null)
            {
                m_workPaneViewModel.Dispose();
                m_workPaneViewModel = null;
            }

            if (m_propertyPane != null)
            {
                m_propertyPane.DataContext = null;
                m_propertyPane = null;
            }
            if (m_propertyPaneViewModel != null)
            {
                m_propertyPaneViewModel.Dispose();
                m_propertyPaneViewModel = null;
            }

            if (m_statusBar != null)
            {
                m_statusBar.DataContext = null;
                m_statusBar = null;
            }
            // The status bar view model is only dropped, not disposed.
            if (m_statusBarViewModel != null)
            {
                m_statusBarViewModel = null;
            }

            // The ribbon view model is uninitialized but kept, because the ribbon view built once
            // by getVariableRibbonTab stays bound to it; ModeChangedInitialize initializes it
            // again on the next entry.
            if (m_printRibbonTabViewModel != null)
            {
                m_printRibbonTabViewModel.Uninitialize();
            }

            // Disposed only after the pane view models built around it have been released.
            if (m_variableStatusViewModel != null)
            {
                m_variableStatusViewModel.Dispose();
                m_variableStatusViewModel = null;
            }

            // Disposed and cleared so that the next entry or ribbon request creates a new command
            // manager.
            if (m_commandManager != null)
            {
                m_commandManager.Dispose();
                m_commandManager = null;
            }

            // Ends library editing on the model's task scheduler and clears the export-page hook,
            // after everything that reads the library is gone.
            endEditVariableLibrary();

        }
        #endregion



    }
}
