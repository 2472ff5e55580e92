/*
 * Plugs an annotation editor into a host editor by building two editing modes, annotation and
 * signature. Each mode gets a bundle of delegates that point back at private methods here. The
 * host calls them to fetch views and pane state, to import, paste and save, and to ask whether
 * save, close or a page change is allowed. Views and view models are created on first request,
 * cached in fields, and built around one shared CDtAnnotationStatusViewModel. Pane layout is
 * loaded once from stored settings and written back once by saveConfigurationData. GetEditModeList
 * must run before the mode-dependent delegates are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.View;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;

using CDtPropertyPaneViewModel = Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.CDtPropertyPaneViewModel;
using PdfCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 注釈エディタ（プラグイン）
    /// </summary>	
#pragma warning disable 1591
    public class CDtAnnotationEditor : IDisposable
    {
        /// <summary>
        /// Prefix for every log entry this class writes; joined with a method name it gives, for
        /// example, "CDtAnnotationEditor.initialize".
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationEditor";
        /// <summary>
        /// Plugin name given to both editing modes when GetEditModeList builds them.
        /// </summary>
        public const string ANNOTATION_EDITOR_PLUGIN_NAME = "AnnotationEditor";

        #region "Member Variable"
        /// <summary>
        /// Set at the end of Dispose(bool). The lazy properties check it so no view model is
        /// recreated after teardown; they then return whatever the backing field holds.
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// Source of CommonStatusViewModel and of the search word used by commandEntry. It is
        /// cleared in Dispose, after which CommonStatusViewModel returns null.
        /// </summary>
        private CDtEditorParameter m_editorParameter = null;

        /// <summary>
        /// Set by the first modeChangedInitialize. Until then saveConfigurationData writes nothing,
        /// and because of it the glossary load, resource add and status Initialize run a single
        /// time.
        /// </summary>
        private bool m_isFirstInitializeCompleted = false;

        /// <summary>
        /// Built once by GetEditModeList and returned on every later call, so the two modes and
        /// their delegate bundles exist a single time.
        /// </summary>
        private Collection<CDtEditingMode> m_editModeCollection = null;
        /// <summary>
        /// Kept so the pane-info getters, onCanEdit and saveConfigurationData can read the mode's
        /// NavigationInfo, PropertyPaneInfo and RibbonInfo. It is null until GetEditModeList runs
        /// and again after Dispose.
        /// </summary>
        private CDtEditingMode m_annotationEditMode = null;
        private CDtEditingMode m_signatureEditMode = null;
        /// <summary>
        /// First-call flags. While a flag is false, its getter seeds pane state from stored
        /// settings; once true, the getter reads back what the mode currently holds.
        /// saveConfigurationData also treats a false flag as a sign that the mode's panes were
        /// never requested.
        /// </summary>
        private bool m_isGetAnnotationModeNavigationInfoDataCalled = false;
        private bool m_isGetSignatureModeNavigationInfoDataCalled = false;
        private bool m_isGetAnnotationModePropertyPaneInfoDataCalled = false;
        private bool m_isGetSignatureModePropertyPaneInfoDataCalled = false;

        /// <summary>
        /// Views created on first request by the get* methods and cached here. Dispose clears each
        /// view's DataContext and then drops it.
        /// </summary>
        private FrameworkElement m_navigationAnnotationList = null;
        private FrameworkElement m_navigationSignatureList = null;
        private RibbonTab m_annotationRibbonTab = null;
        private RibbonTab m_signatureRibbonTab = null;
        /// <summary>
        /// Application menu lists, built on first request and reused afterwards.
        /// </summary>
        private List<CDtApplicationMenuItemData> m_annotationRibbonApplicationMenuItemList = null;
        private List<CDtApplicationMenuItemData> m_signatureRibbonApplicationMenuItemList = null;
        private FrameworkElement m_workPane = null;
        private FrameworkElement m_propertyPane = null;
        private FrameworkElement m_statusbar = null;
        /// <summary>
        /// Pane settings read from storage by loadPaneSettingData. Either one stays null if nothing
        /// was stored for that mode.
        /// </summary>
        private CDtUISettings m_annotationModePaneSettings = null;
        private CDtUISettings m_signatureModePaneSettings = null;
        /// <summary>
        /// True only once both modes' settings have been loaded, so loading is tried again on later
        /// calls while one is still absent.
        /// </summary>
        private bool m_isPaneDataLoadingCompleted = false;
        /// <summary>
        /// Each of these flags lets its part of saveConfigurationData succeed at most once, so
        /// repeated save calls do not write again.
        /// </summary>
        private bool m_isPaneDataSavingCompleted = false;
        private bool m_isSelectedStampDataSavingCompleted = false;
        private bool m_isSaveConfigPropertyPaneDataCompleted = false;
        private bool m_isSaveConfigAnnotationDataCompleted = false;
        private bool m_isSaveImpressionDataCompleted = false;

        /// <summary>
        /// Created by commandEntry on the first activation and reused afterwards;
        /// modeChangedFinalize closes its search dialog.
        /// </summary>
        private CDtSearchExecutor m_searchExecutor = null;
        #endregion "Member Variable"

        #region "Temporary Member"
        /// <summary>
        /// Backing fields for the lazily created view models. Methods that must not create a view
        /// model read these fields directly instead of the properties.
        /// </summary>
        private CDtAnnotationStatusViewModel _annotationStatusViewModel = null;
        private CDtPrepareWorkPaneOperationViewModel _prepareWorkPaneOperationViewModel = null;
        private CDtWorkPaneViewModel _workPaneViewModel = null;
        private CDtAnnotationRibbonTabViewModel _annotationRibbonTabViewModel = null;
        private CDtSignatureRibbonTabViewModel _signatureRibbonTabViewModel = null;
        private CDtNavigationAnnotationListViewModel _annotationListViewModel = null;
        private CDtNavigationSignatureListViewModel _signatureListViewModel = null;
        private CDtPropertyPaneViewModel _propertyPaneViewModel = null;
        #endregion "Temporary Member"

        #region "Property"
        /// <summary>
        /// Pass-through to the editor parameter. It returns null before the constructor sets the
        /// parameter and after Dispose clears it, which is why the import methods test it for null.
        /// </summary>
        internal CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                if (this.m_editorParameter == null)
                {
                    return null;
                }
                else
                {
                    return this.m_editorParameter.CommonStatusViewModel;
                }
            }
        }

        /// <summary>
        /// Created on first access and subscribed so that CurrentAnnotationType changes build the
        /// property pane view model. Dispose unsubscribes, and after disposal a null field is not
        /// refilled.
        /// </summary>
        internal CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                if (this.m_disposed == false && this._annotationStatusViewModel == null)
                {
                    this._annotationStatusViewModel = new CDtAnnotationStatusViewModel(m_editorParameter);
                    this._annotationStatusViewModel.PropertyChanged += this.annotationStatusViewModelPropertyChangeEventHandler;
                }

                return this._annotationStatusViewModel;
            }
        }

        /// <summary>
        /// Built from WorkPaneViewModel and AnnotationStatusViewModel, so reading this property
        /// also creates those two if they do not exist yet.
        /// </summary>
        internal CDtPrepareWorkPaneOperationViewModel PrepareWorkPaneOperationViewModel
        {
            get
            {
                if (this.m_disposed == false && this._prepareWorkPaneOperationViewModel == null)
                {
                    this._prepareWorkPaneOperationViewModel = new CDtPrepareWorkPaneOperationViewModel(WorkPaneViewModel, AnnotationStatusViewModel);
                }

                return _prepareWorkPaneOperationViewModel;
            }
        }

        /// <summary>
        /// The work pane receives the shared status view model and an edit check that it evaluates
        /// later. That check reads m_annotationEditMode, so GetEditModeList must have run and
        /// Dispose must not yet have cleared the mode.
        /// </summary>
        internal CDtWorkPaneViewModel WorkPaneViewModel
        {
            get
            {
                if (this.m_disposed == false && this._workPaneViewModel == null)
                {
                    Func<bool> onCanEdit = () =>
                    {
                        // The decision goes to the static helper, which gets the status view
                        // model, the annotation ribbon's tab list and the add-annotation command.
                        return CDtAnnotationEditorPrivate.ShouldExecuteOnCanEdit(this.AnnotationStatusViewModel, this.m_annotationEditMode.RibbonInfo.RibbonTabInfoList, this.PrepareWorkPaneOperationViewModel.PrepareAddAnnotationCommand);
                    };

                    this._workPaneViewModel = new CDtWorkPaneViewModel(AnnotationStatusViewModel, onCanEdit);
                }

                return _workPaneViewModel;
            }
        }

        /// <summary>
        /// The tab ID is a fixed string assigned right after construction. This view model is the
        /// DataContext of the tab built in getAnnotationRibbonTab and is also what
        /// getAnnotationRibbonTabViewModel returns.
        /// </summary>
        internal CDtAnnotationRibbonTabViewModel AnnotationRibbonTabViewModel
        {
            get
            {
                if (this.m_disposed == false && this._annotationRibbonTabViewModel == null)
                {
                    this._annotationRibbonTabViewModel = new CDtAnnotationRibbonTabViewModel(AnnotationStatusViewModel);
                    this._annotationRibbonTabViewModel.RibbonTabID = "AnnotationRibbonTab";
                }

                return this._annotationRibbonTabViewModel;
            }
        }

        /// <summary>
        /// Counterpart of the annotation ribbon view model, bound to the tab built in
        /// getSignatureRibbonTab.
        /// </summary>
        internal CDtSignatureRibbonTabViewModel SignatureRibbonTabViewModel
        {
            get
            {
                if (this.m_disposed == false && this._signatureRibbonTabViewModel == null)
                {
                    this._signatureRibbonTabViewModel = new CDtSignatureRibbonTabViewModel(AnnotationStatusViewModel);
                    this._signatureRibbonTabViewModel.RibbonTabID = "SignatureRibbonTab";
                }

                return this._signatureRibbonTabViewModel;
            }
        }

        /// <summary>
        /// Both navigation list view models are built on the same status view model that the work
        /// pane uses.
        /// </summary>
        internal CDtNavigationAnnotationListViewModel AnnotationListViewModel
        {
            get
            {
                if (this.m_disposed == false && this._annotationListViewModel == null)
                {
                    this._annotationListViewModel = new CDtNavigationAnnotationListViewModel(AnnotationStatusViewModel);
                }

                return this._annotationListViewModel;
            }
        }

        internal CDtNavigationSignatureListViewModel SignatureListViewModel
        {
            get
            {
                if (this.m_disposed == false && this._signatureListViewModel == null)
                {
                    this._signatureListViewModel = new CDtNavigationSignatureListViewModel(AnnotationStatusViewModel);
                }

                return this._signatureListViewModel;
            }
        }

        /// <summary>
        /// Creation lives in createPropertyPaneViewModel because a CurrentAnnotationType change
        /// also triggers it; whichever path runs first makes the single instance.
        /// </summary>
        internal CDtPropertyPaneViewModel PropertyPaneViewModel
        {
            get
            {
                this.createPropertyPaneViewModel();
                return this._propertyPaneViewModel;
            }
        }
        #endregion "Property"

        #region "Constructor & Destructor"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAnnotationEditor()
        {
            ;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editorParameter">エディタ初期化パラメーター</param>
        [CLSCompliant(false)]
        public CDtAnnotationEditor(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME, "Argument1 = {0}", i_editorParameter);

                this.m_editorParameter = i_editorParameter;

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME);
            }
        }

        /// <summary>
        /// 文字列に変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region "Method"
        /// <summary>
        /// 注釈エディタ領域を提供する編集モードコレクションを返します
        /// </summary>
        /// <returns>編集モードコレクション</returns>
        [CLSCompliant(false)]
        public Collection<CDtEditingMode> GetEditModeList()
        {
            if (this.m_editModeCollection == null)
            {
                this.m_editModeCollection = new Collection<CDtEditingMode>();

                // Each entry maps a host callback to a private method. The fix-editing entry wraps
                // a static helper, so it reads the current view models at call time.
                CDtEditingModeDelegates commonDelegates = new CDtEditingModeDelegates()
                {
                    GetWorkPaneDelegate = this.getWorkPane,
                    GetPropertyPaneDelegate = this.getPropertyPane,
                    GetStatusBarDelegate = this.getStatusBar,
                    GetNavigationAnnotationListDelegate = this.getNavigationAnnotationList,
                    GetNavigationSignatureListDelegate = this.getNavigationSignatureList,
                    GetNavigationInfoDataDelegate = this.getAnnotationModeNavigationInfoData,
                    GetPropertyPaneInfoDataDelegate = this.getAnnotationModePropertyPaneInfoData,
                    GetNavigationAnnotationListCommandBindingsDelegate = this.getNavigationAnnotationListCommandBindings,
                    GetNavigationSignatureListCommandBindingsDelegate = this.getNavigationSignatureListCommandBindings,
                    GetAnnotationRibbonTabViewModelDelegate = this.getAnnotationRibbonTabViewModel,
                    ImportDelegate = this.import,
                    ImportFromImportInformationFileDelegate = this.importFromImportInformationFile,
                    WriterImportDelegate = this.writerImport,
                    CanImportDelegate = this.canImport,
                    CabinetImport = this.cabinetImport,
                    InitializeDelegate = this.initialize,
                    ModeChangedInitializeDelegate = this.modeChangedInitialize,
                    ModeChangedFinalizeDelegate = this.modeChangedFinalize,
                    UndoRedoViewModelUpdateDelegate = this.undoRedoVMUpdate,
                    SaveConfigurationDataDelegate = this.saveConfigurationData,
                    FixEditingDelegate = () => CDtAnnotationEditorPrivate.FixEditing(this.CommonStatusViewModel, this.AnnotationStatusViewModel, this.WorkPaneViewModel),
                    SaveFinishedDelegate = this.saveFinished,
                    CanSaveDelegate = this.canSave,
                    CanChangeCurrentPageIndexDelegate = this.canChangeAnnotationModeCurrentPageIndex,
                    CanCloseDelegate = this.canClose,
                    CanPasteDelegate = this.canPaste,
                    PasteDelegate = this.paste,
                    UpdateSystemSettingDelegate = this.updateSystemSetting
                };

                // The ribbon tab is passed as a factory method, so the tab is built only when the
                // host asks for it.
                this.m_annotationEditMode = new CDtAnnotationEditingMode(ANNOTATION_EDITOR_PLUGIN_NAME, this.getAnnotationRibbonTab, commonDelegates);
                // Menu item lists are also supplied through a getter and built on first request.
                this.m_annotationEditMode.RibbonInfo.GetRibbonApplicationMenuItemList = this.getAnnotationModeRibbonApplicationMenuItemList;
                this.m_editModeCollection.Add(this.m_annotationEditMode);

                // The copy starts from the annotation bundle, so any entry not reset below is
                // shared by both modes, including import, save, close and initialize.
                CDtEditingModeDelegates signatureModeDelegates = new CDtEditingModeDelegates(commonDelegates);
                // Signature mode gets no annotation ribbon view model and no status bar.
                signatureModeDelegates.GetAnnotationRibbonTabViewModelDelegate = null;
                signatureModeDelegates.GetStatusBarDelegate = null;
                // Reads the backing field, not the property, so checking edit ability does not
                // create the status view model; before it exists the helper receives null.
                signatureModeDelegates.CanEditDelegate = () => CDtAnnotationEditorPrivate.CanSignatureModeEdit(this._annotationStatusViewModel);
                signatureModeDelegates.GetNavigationInfoDataDelegate = this.getSignatureModeNavigationInfoData;
                signatureModeDelegates.GetPropertyPaneInfoDataDelegate = this.getSignatureModePropertyPaneInfoData;
                signatureModeDelegates.GetNavigationAnnotationListCommandBindingsDelegate = null;
                // Page-change permission in signature mode also reads the backing field and is
                // decided by the helper.
                signatureModeDelegates.CanChangeCurrentPageIndexDelegate = () => CDtAnnotationEditorPrivate.CanChangeSignatureModeCurrentPageIndex(this._annotationStatusViewModel);
                signatureModeDelegates.CanPasteDelegate = null;
                signatureModeDelegates.PasteDelegate = null;
                // Runs before a switch to signature mode. checkCanChangeSignatureMode prepares the
                // status view model and returns true.
                signatureModeDelegates.CheckCanChangeModalModeDelegate = this.checkCanChangeSignatureMode;

                this.m_signatureEditMode = new CDtSignatureEditingMode(ANNOTATION_EDITOR_PLUGIN_NAME, this.getSignatureRibbonTab, signatureModeDelegates);
                this.m_signatureEditMode.RibbonInfo.GetRibbonApplicationMenuItemList = this.getSignatureModeRibbonApplicationMenuItemList;
                this.m_editModeCollection.Add(this.m_signatureEditMode);
            }

            return this.m_editModeCollection;
        }
        #endregion

        #region "IDisposable-MemberMethod"
        /// <summary>
        /// Dispose
        /// </summary>
        // FxCop : IDisposableは配下のコンストラクトのメンバーも破棄してあげなければならない (CA1806)
        // FxCop : IDisposableを実装しているに、配下のコンストラクトのメンバーを破棄せずnullを設定しているため。
        // 考慮：ユーティリティクラスを解放するのには的はずれの警告。
        // 対応：対象外とする。
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "CA1806")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        /// <param name="i_isDisposing"></param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            if (m_disposed)
            {
                return;
            }

            if (i_isDisposing)
            {
                // This view model has no view of its own, so it is disposed whenever it exists.
                if (this._prepareWorkPaneOperationViewModel != null)
                {
                    this._prepareWorkPaneOperationViewModel.Dispose();
                    this._prepareWorkPaneOperationViewModel = null;
                }

                // Clearing DataContext detaches the view from its view model before both
                // references are dropped; the same pattern repeats for the ribbon tabs, lists and
                // property pane.
                if (this.m_workPane != null)
                {
                    if (this._workPaneViewModel != null)
                    {
                        this._workPaneViewModel.Dispose();
                        this._workPaneViewModel = null;
                    }

                    this.m_workPane.DataContext = null;
                    this.m_workPane = null;
                }

                if (this.m_annotationRibbonTab != null)
                {
                    if (this._annotationRibbonTabViewModel != null)
                    {
                        this._annotationRibbonTabViewModel.Dispose();
                        this._annotationRibbonTabViewModel = null;
                    }

                    this.m_annotationRibbonTab.DataContext = null;
                    this.m_annotationRibbonTab = null;
                }

                if (this.m_signatureRibbonTab != null)
                {
                    if (this._signatureRibbonTabViewModel != null)
                    {
                        this._signatureRibbonTabViewModel.Dispose();
                        this._signatureRibbonTabViewModel = null;
                    }

                    this.m_signatureRibbonTab.DataContext = null;
                    this.m_signatureRibbonTab = null;
                }

                if (this.m_navigationAnnotationList != null)
                {
                    if (this._annotationListViewModel != null)
                    {
                        this._annotationListViewModel.Dispose();
                        this._annotationListViewModel = null;
                    }

                    this.m_navigationAnnotationList.DataContext = null;
                    this.m_navigationAnnotationList = null;
                }

                if (this.m_navigationSignatureList != null)
                {
                    if (this._signatureListViewModel != null)
                    {
                        this._signatureListViewModel.Dispose();
                        this._signatureListViewModel = null;
                    }

                    this.m_navigationSignatureList.DataContext = null;
                    this.m_navigationSignatureList = null;
                }

                if (this.m_propertyPane != null)
                {
                    if (this._propertyPaneViewModel != null)
                    {
                        this._propertyPaneViewModel.Dispose();
                        this._propertyPaneViewModel = null;
                    }

                    this.m_propertyPane.DataContext = null;
                    this.m_propertyPane = null;
                }

                // The status bar has no view model here, so only the reference is dropped.
                if (this.m_statusbar != null)
                {
                    this.m_statusbar = null;
                }

                // Disposing the search executor also drops the one registered with the host
                // through commandEntry.
                if (m_searchExecutor != null)
                {
                    m_searchExecutor.Dispose();
                    m_searchExecutor = null;
                }

                // From here on CommonStatusViewModel returns null, and the delegates that check it
                // take their null branch.
                this.m_editorParameter = null;

                if (this._annotationStatusViewModel != null)
                {
                    // The handler is removed first, so a late property change cannot call
                    // createPropertyPaneViewModel during teardown.
                    this._annotationStatusViewModel.PropertyChanged -= this.annotationStatusViewModelPropertyChangeEventHandler;
                    this._annotationStatusViewModel.ClearAnnotationAuthorNameGetter();
                    this._annotationStatusViewModel.Dispose();
                    this._annotationStatusViewModel = null;
                }

                //計算中のダイアログを閉じる
                PdfCommon.CloseCalculateShadowWindow();

                // Mode references are cleared last. onCanEdit, the pane-info getters and
                // saveConfigurationData read them and need them set.
                this.m_annotationEditMode = null;
                this.m_signatureEditMode = null;
            }

            // Set even when called with false, so a later Dispose(true) does no work.
            this.m_disposed = true;
        }
        #endregion "IDisposable-MemberMethod"

        #region "Instance-Method"
        /// <summary>
        ///  プラグインの初期化可能時に呼ばれます
        /// </summary>
        /// <param name="i_editorParameter">エディター初期化パラメーター</param>
        private void initialize(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".initialize", "Argument1 = {0}", i_editorParameter);

                // Reading the property here also creates the status view model, so the backing
                // field used two steps below is set.
                if (this.AnnotationStatusViewModel.SystemSettingsManager == null)
                {
                    this.AnnotationStatusViewModel.InitializeSystemSettingsManager();
                    this.AnnotationStatusViewModel.InitializeIsSettledSignatureWhenInsert();
                }

                this._annotationStatusViewModel.SetAnnotationAuthorNameGetter();

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".initialize");
            }
        }

        /// <summary>
        /// プラグインの編集モード切り替え時に呼ばれます
        /// </summary>
        private void modeChangedInitialize()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".modeChangedInitialize");

                this.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();

                if (this.m_isFirstInitializeCompleted == false)
                {
                    // The glossary and application resources are loaded on the first activation;
                    // the ribbon tab getters also load the glossary when they build a tab.
                    CDtEditingModeDelegates.LoadGlossaryFile();
                    CDtEditingModeDelegates.AddApplicationResource();
                    this.AnnotationStatusViewModel.Initialize();

                    this.m_isFirstInitializeCompleted = true;
                }
                // ReflectSignatureList(null) runs when signature mode is current and its
                // collection is not initialized yet. The mode field must be set, so
                // GetEditModeList has run.
                if (this.m_signatureEditMode != null && this.CommonStatusViewModel.IsCurrentEditMode("Signature") && this.AnnotationStatusViewModel.IsInitializedSignatureDataCollection() == false)
                {
                    this.AnnotationStatusViewModel.ReflectSignatureList(null);
                }

                // The status view model is reinitialized before the work pane, which was built on
                // it.
                this.AnnotationStatusViewModel.ModeChangedInitialize();
                this.WorkPaneViewModel.ModeChangedInitialize();

                this.setViewModel();

                // Registers the work pane's commands and the search executor with the host on
                // every activation, not just the first.
                this.commandEntry();

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".modeChangedInitialize");
            }
        }

        /// <summary>
        /// View Model Setting.
        /// </summary>
        private void setViewModel()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".setViewModel");

                if (this.AnnotationRibbonTabViewModel.WorkPaneViewModel == null)
                {
                    this.AnnotationRibbonTabViewModel.WorkPaneViewModel = this.WorkPaneViewModel;
                }

                if (this.AnnotationRibbonTabViewModel.PrepareWorkPaneOperationViewModel == null)
                {
                    this.AnnotationRibbonTabViewModel.PrepareWorkPaneOperationViewModel = this.PrepareWorkPaneOperationViewModel;
                }

                if (this._signatureRibbonTabViewModel != null && this._signatureRibbonTabViewModel.PrepareWorkPaneOperationViewModel == null)
                {
                    this._signatureRibbonTabViewModel.PrepareWorkPaneOperationViewModel = this.PrepareWorkPaneOperationViewModel;
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".setViewModel");
            }
        }

        /// <summary>
        /// プラグインの編集モード切り替え前に呼ばれます
        /// </summary>
        private void modeChangedFinalize()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".modeChangedFinalize");

                // The property is used only after the field check, so it returns the existing
                // instance.
                if (this._workPaneViewModel != null)
                {
                    this.WorkPaneViewModel.ModeChangedFinalize();
                }

                if (m_searchExecutor != null)
                {
                    m_searchExecutor.CloseSearchDialog();
                }

                if (this._annotationStatusViewModel != null)
                {
                    this.AnnotationStatusViewModel.ModeChangedFinalize();
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".modeChangedFinalize");
            }
        }

        /// <summary>
        /// Applies an undo or redo result to the view models and returns whether it was an
        /// annotation result. Results of type CDtAnnotationUndoRedoCommandResult update the status
        /// view model; other types go to the work pane's own handler and make the method return
        /// false. Nothing is updated before the work pane view model exists. Mode keys other than
        /// "Annotation" and "Signature" only affect the return value.
        /// </summary>
        private bool undoRedoVMUpdate(CDtUndoRedoCommandResult i_result)
        {
            bool isHandled = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".undoRedoVMUpdate", "Argument1 = {0}", i_result);

                // Null when the result is another type; this one cast decides both the branch
                // taken and the return value.
                CDtAnnotationUndoRedoCommandResult annotationResult = i_result as CDtAnnotationUndoRedoCommandResult;

                if (i_result.ModeKey == "Annotation")
                {
                    if (this._workPaneViewModel != null)
                    {
                        if (annotationResult != null)
                        {
                            // Annotations are marked as displayed before the result is applied.
                            AnnotationStatusViewModel.Common.DisplayedAnnotation = true;
                            bool updated = AnnotationStatusViewModel.UpdateUndoRedoResult(i_result);

                            // The text selection recorded in the result is restored on the work
                            // pane.
                            WorkPaneViewModel.SelectManuscriptText(annotationResult.SelectedTextPropertySettings);

                            // Annotation mode scrolls the restored manuscript text selection into
                            // view. Commands are refreshed only when the status update reported a
                            // change: updated true gives updateCommand true, and false leaves it
                            // false.
                            if (WorkPaneViewModel.IsManuscriptTextSelected())
                            {
                                bool updateCommand = false;

                                if (updated)
                                {
                                    updateCommand = true;
                                }

                                AnnotationStatusViewModel.Selection.BringIntoView(DtBringIntoViewSearchMethod.None, DtBringIntoViewTargets.ManuscriptText, 0, DtBringIntoViewTrigger.Edit, updateCommand);
                            }

                            // Any grab-drag move in progress is cancelled after an annotation
                            // result has been applied.
                            WorkPaneViewModel.CancelGrabDragMove(true);
                        }
                        else
                        {
                            WorkPaneViewModel.UndoRedoVMUpdate(i_result);
                        }
                    }
                }
                else if (i_result.ModeKey == "Signature")
                {
                    // Signature mode applies the result without restoring a text selection or
                    // scrolling.
                    if (this._workPaneViewModel != null)
                    {
                        if (annotationResult != null)
                        {
                            AnnotationStatusViewModel.Common.DisplayedAnnotation = true;
                            AnnotationStatusViewModel.UpdateUndoRedoResult(i_result);
                        }
                        else
                        {
                            WorkPaneViewModel.UndoRedoVMUpdate(i_result);
                        }
                    }
                }

                // Non-annotation results return false even when the work pane received them.
                if (annotationResult == null)
                {
                    isHandled = false;
                }

                return isHandled;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".undoRedoVMUpdate");
            }
        }

        /// <summary>
        /// コマンド入口
        /// </summary>
        private void commandEntry()
        {
            //ビューから下記のコマンドを叩かれる可能性があるため操作系の入口を定義する

            // Delete
            this.CommonStatusViewModel.SetCommand(DtCommandList.Delete, this.WorkPaneViewModel.DeleteCommand);

            // SelectAll
            this.CommonStatusViewModel.SetCommand(DtCommandList.SelectAll, this.WorkPaneViewModel.SelectAllCommand);

            // Copy
            this.CommonStatusViewModel.SetCommand(DtCommandList.Copy, this.WorkPaneViewModel.CopyCommand);

            // Cut
            this.CommonStatusViewModel.SetCommand(DtCommandList.Cut, this.WorkPaneViewModel.CutCommand);

            // EscKeyDown
            this.CommonStatusViewModel.SetCommand(DtCommandList.EscKeyDown, this.WorkPaneViewModel.EscKeyDownCommand);

            // RotatePage
            this.CommonStatusViewModel.SetCommand(DtCommandList.RotatePage, this.WorkPaneViewModel.RotatePageCommand);

            // MouseLeave
            this.CommonStatusViewModel.SetCommand(DtCommandList.MouseLeave, this.WorkPaneViewModel.MouseLeaveCommand);

            // PreviewMouseLeftButtonDown
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonDown, this.WorkPaneViewModel.PreviewMouseLeftButtonDownCommand);

            // PreviewMouseLeftButtonUp
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonUp, this.WorkPaneViewModel.PreviewMouseLeftButtonUpCommand);

            // PreviewMouseRightButtonDown
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseRightButtonDown, this.WorkPaneViewModel.PreviewMouseRightButtonDownCommand);

            // PreviewMouseRightButtonUp
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseRightButtonUp, this.WorkPaneViewModel.PreviewMouseRightButtonUpCommand);

            // PreviewMouseMove
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseMove, this.WorkPaneViewModel.PreviewMouseMoveCommand);

            // PreviewKeyDown
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewKeyDown, this.WorkPaneViewModel.PreviewKeyDownCommand);

            // ScrollChanged
            this.CommonStatusViewModel.SetCommand(DtCommandList.ScrollChanged, this.WorkPaneViewModel.ScrollChangedCommand);

            // ContextMenuOpening
            this.CommonStatusViewModel.SetCommand(DtCommandList.ContextMenuOpening, this.WorkPaneViewModel.ContextMenuOpeningCommand);

            // ContextMenuClosing
            this.CommonStatusViewModel.SetCommand(DtCommandList.ContextMenuClosing, this.WorkPaneViewModel.ContextMenuClosingCommand);

            // PreviewGotKeyboardFocus
            this.CommonStatusViewModel.SetCommand(DtCommandList.PreviewGotKeyboardFocus, this.WorkPaneViewModel.PreviewGotKeyboardFocusCommand);

            // LostKeyboardFocus
            this.CommonStatusViewModel.SetCommand(DtCommandList.LostKeyboardFocus, this.WorkPaneViewModel.LostKeyboardFocusCommand);

            // Search
            if (m_searchExecutor == null)
            {
                // The executor is created once with the work pane view model and the parameter's
                // search word, and is then registered with the host on every activation.
                m_searchExecutor = new CDtSearchExecutor(this.WorkPaneViewModel, this.m_editorParameter.SearchWord);
            }
            this.CommonStatusViewModel.SetMainWindowCommandExecutor(m_searchExecutor);

            return;
        }

        /// <summary>
        /// Built once on first request. The glossary is loaded before the tab is created, the tab
        /// gets the ribbon view model as DataContext, and string resources are added to the tab's
        /// Resources. Later calls return the cached tab.
        /// </summary>
        private RibbonTab getAnnotationRibbonTab()
        {
            if (m_annotationRibbonTab == null)
            {
                CDtEditingModeDelegates.LoadGlossaryFile();
                m_annotationRibbonTab = CDtEditorViewFactory.CreateAnnotationRibbonTab();
                m_annotationRibbonTab.DataContext = AnnotationRibbonTabViewModel;

                // 文字列リソースを追加する
                AnnotationRibbonTabViewModel.SetRibbonTabResource(m_annotationRibbonTab.Resources);
            }

            return m_annotationRibbonTab;
        }

        /// <summary>
        /// Works like the annotation tab, except that signature resources are also added before the
        /// tab is created.
        /// </summary>
        private RibbonTab getSignatureRibbonTab()
        {
            if (m_signatureRibbonTab == null)
            {
                CDtEditingModeDelegates.LoadGlossaryFile();
                CDtEditingModeDelegates.AddSignatureResource();
                m_signatureRibbonTab = CDtEditorViewFactory.CreateSignatureRibbonTab();
                m_signatureRibbonTab.DataContext = SignatureRibbonTabViewModel;

                // 文字列リソースを追加する
                SignatureRibbonTabViewModel.SetRibbonTabResource(m_signatureRibbonTab.Resources);
            }

            return m_signatureRibbonTab;
        }

        /// <summary>
        /// The work pane receives its view model through the factory's constructor argument instead
        /// of a DataContext assignment.
        /// </summary>
        private FrameworkElement getWorkPane()
        {
            if (this.m_workPane == null)
            {
                this.m_workPane = CDtEditorViewFactory.CreateWorkPane(this.WorkPaneViewModel);
            }

            return this.m_workPane;
        }

        /// <summary>
        /// Creating the list also creates its view model and, through it, the status view model.
        /// </summary>
        private FrameworkElement getNavigationAnnotationList()
        {
            if (this.m_navigationAnnotationList == null)
            {
                this.m_navigationAnnotationList = CDtEditorViewFactory.CreateNavigationAnnotationList();
                this.m_navigationAnnotationList.DataContext = AnnotationListViewModel;
            }

            return this.m_navigationAnnotationList;
        }

        private FrameworkElement getNavigationSignatureList()
        {
            if (this.m_navigationSignatureList == null)
            {
                this.m_navigationSignatureList = CDtEditorViewFactory.CreateSignatureList();
                this.m_navigationSignatureList.DataContext = this.SignatureListViewModel;
            }

            return this.m_navigationSignatureList;
        }

        /// <summary>
        /// Looks inside the annotation list view for the element named AnnotationListView and
        /// returns that element's command bindings. It returns null when the name is not found or
        /// the element is not a FrameworkElement. Calling it builds the list view if needed.
        /// </summary>
        private CommandBindingCollection getNavigationAnnotationListCommandBindings()
        {
            CommandBindingCollection commandBindings = null;
            FrameworkElement element = this.getNavigationAnnotationList();
            if (element != null)
            {
                FrameworkElement list = element.FindName("AnnotationListView") as FrameworkElement;
                if (list != null)
                {
                    commandBindings = list.CommandBindings;
                }
            }

            return commandBindings;
        }

        /// <summary>
        /// Unlike the annotation list, this returns the bindings of the signature list view itself,
        /// with no name lookup.
        /// </summary>
        private CommandBindingCollection getNavigationSignatureListCommandBindings()
        {
            CommandBindingCollection commandBindings = null;
            FrameworkElement element = this.getNavigationSignatureList();
            if (element != null)
            {
                commandBindings = element.CommandBindings;
            }

            return commandBindings;
        }

        /// <summary>
        /// Assigning DataContext reads PropertyPaneViewModel, which creates the property pane view
        /// model unless the status change handler has already done so.
        /// </summary>
        private FrameworkElement getPropertyPane()
        {
            if (this.m_propertyPane == null)
            {
                this.m_propertyPane = CDtEditorViewFactory.CreatePropertyPane();
                this.m_propertyPane.DataContext = this.PropertyPaneViewModel;
            }

            return this.m_propertyPane;
        }

        /// <summary>
        /// No DataContext is set on the status bar here.
        /// </summary>
        private FrameworkElement getStatusBar()
        {
            if (this.m_statusbar == null)
            {
                this.m_statusbar = CDtEditorViewFactory.CreateStatusBar();
            }

            return this.m_statusbar;
        }

        /// <summary>
        /// The export-favorite item is added first and only in the standard edition, so the list
        /// has two items there and one otherwise. The edition is checked when the list is built;
        /// later calls reuse the cached list. The string keys and image paths are passed to each
        /// item as given.
        /// </summary>
        private List<CDtApplicationMenuItemData> getAnnotationModeRibbonApplicationMenuItemList()
        {
            if (this.m_annotationRibbonApplicationMenuItemList == null)
            {
                this.m_annotationRibbonApplicationMenuItemList = new List<CDtApplicationMenuItemData>();

                CDtApplicationMenuItemData item = null;
                // Export Favorite Annotation
                if (this.CommonStatusViewModel.IsStandardEdition)
                {
                    item = new CDtApplicationMenuItemData(
                        "GL_ANO_0000_1006",
                        "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/favorite_export-l.png",
                        "GL_ANO_2000_1121",
                        "GL_ANO_2000_7121",
                        this.AnnotationStatusViewModel.ExportFavoriteAnnotationCommand
                        );
                    this.m_annotationRibbonApplicationMenuItemList.Add(item);
                }

                // Manage Stamps
                item = new CDtApplicationMenuItemData(
                    "GL_ANO_0000_1002",
                    "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/manage_stamp-l.png",
                    "GL_ANO_2000_1041",
                    "GL_ANO_2000_7041",
                    this.AnnotationStatusViewModel.ShowManageStampDialogCommand
                    );
                this.m_annotationRibbonApplicationMenuItemList.Add(item);
            }

            return this.m_annotationRibbonApplicationMenuItemList;
        }

        /// <summary>
        /// Signature mode has a single menu item, backed by the status view model's
        /// manage-signature dialog command.
        /// </summary>
        private List<CDtApplicationMenuItemData> getSignatureModeRibbonApplicationMenuItemList()
        {
            if (this.m_signatureRibbonApplicationMenuItemList == null)
            {
                this.m_signatureRibbonApplicationMenuItemList = new List<CDtApplicationMenuItemData>();

                // Manage Signatures
                CDtApplicationMenuItemData item = new CDtApplicationMenuItemData(
                    "GL_ANO_0000_1004",
                    "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/manage_seal-l.png",
                    "GL_ANO_2000_1096",
                    "GL_ANO_2000_7096",
                    this.AnnotationStatusViewModel.ShowManageSignatureDialogCommand
                    );
                this.m_signatureRibbonApplicationMenuItemList.Add(item);
            }

            return this.m_signatureRibbonApplicationMenuItemList;
        }

        /// <summary>
        /// 注釈編集モードが選択されたナビゲーション領域情報を返します
        /// </summary>
        /// <returns>ナビゲーション領域情報</returns>
        private CDtNavigationInfoData getAnnotationModeNavigationInfoData()
        {
            // Placeholders; both branches below overwrite all three before the result is built.
            GridLength lastPaneWidth = GridLength.Auto;
            bool lastIsNavigationPaneVisible = false;
            CDtNavigationTabInfo lastSelectedNavigationTabInfo = null;

            //初回のみ、初期情報を格納する
            if (this.m_isGetAnnotationModeNavigationInfoDataCalled == false)
            {
                this.loadPaneSettingData();
                if (this.m_annotationModePaneSettings != null)
                {
                    lastPaneWidth = new GridLength(this.m_annotationModePaneSettings.NavigationPaneWidth);
                    lastIsNavigationPaneVisible = this.m_annotationModePaneSettings.IsNavigationPaneVisible;
                    // Picks the tab whose ID matches the stored ID by ordinal comparison, and
                    // falls back to the first tab when no ID matches. SingleOrDefault throws if
                    // two tabs share that ID.
                    lastSelectedNavigationTabInfo = this.m_annotationEditMode.NavigationInfo.NavigationTabList.SingleOrDefault(tabInfo => (tabInfo.NavigationTabID.Equals(this.m_annotationModePaneSettings.SelectedNavigationTabID, StringComparison.Ordinal)));
                    if (lastSelectedNavigationTabInfo == null)
                    {
                        lastSelectedNavigationTabInfo = this.m_annotationEditMode.NavigationInfo.NavigationTabList[0];
                    }
                }
                else
                {
                    // The default width is DEFAULT_NAVIGATION_PANE_WIDTH, 230, as a pixel
                    // GridLength.
                    lastPaneWidth = new GridLength(CDtUISettings.DEFAULT_NAVIGATION_PANE_WIDTH);
                    lastIsNavigationPaneVisible = true;
                    lastSelectedNavigationTabInfo = this.m_annotationEditMode.NavigationInfo.NavigationTabList[0];
                }

                // Set even when no settings were stored, so defaults are used only once and later
                // calls read the mode.
                this.m_isGetAnnotationModeNavigationInfoDataCalled = true;
            }
            else
            {
                lastPaneWidth = this.m_annotationEditMode.NavigationInfo.NavigationPaneWidth;
                lastIsNavigationPaneVisible = this.m_annotationEditMode.NavigationInfo.IsNavigationVisible;
                lastSelectedNavigationTabInfo = this.m_annotationEditMode.NavigationInfo.LastSelectedNavigationTabInfo;
            }

            return new CDtNavigationInfoData(lastIsNavigationPaneVisible, lastPaneWidth, lastSelectedNavigationTabInfo);
        }

        /// <summary>
        /// 署名編集モードが選択されたナビゲーション領域情報を返します
        /// </summary>
        /// <returns>ナビゲーション領域情報</returns>
        private CDtNavigationInfoData getSignatureModeNavigationInfoData()
        {
            GridLength lastPaneWidth = GridLength.Auto;
            bool lastIsNavigationPaneVisible = false;
            CDtNavigationTabInfo lastSelectedNavigationTabInfo = null;

            if (this.m_isGetSignatureModeNavigationInfoDataCalled == false)
            {
                this.loadPaneSettingData();
                if (this.m_signatureModePaneSettings != null)
                {
                    lastPaneWidth = new GridLength(this.m_signatureModePaneSettings.NavigationPaneWidth);
                    lastIsNavigationPaneVisible = this.m_signatureModePaneSettings.IsNavigationPaneVisible;
                    lastSelectedNavigationTabInfo = this.m_signatureEditMode.NavigationInfo.NavigationTabList.SingleOrDefault(tabInfo => (tabInfo.NavigationTabID.Equals(this.m_signatureModePaneSettings.SelectedNavigationTabID, StringComparison.Ordinal)));
                    if (lastSelectedNavigationTabInfo == null)
                    {
                        lastSelectedNavigationTabInfo = this.m_signatureEditMode.NavigationInfo.NavigationTabList[0];
                    }
                }
                else
                {
                    lastPaneWidth = new GridLength(CDtUISettings.DEFAULT_NAVIGATION_PANE_WIDTH);
                    lastIsNavigationPaneVisible = true;
                    lastSelectedNavigationTabInfo = this.m_signatureEditMode.NavigationInfo.NavigationTabList[0];
                }

                this.m_isGetSignatureModeNavigationInfoDataCalled = true;
            }
            else
            {
                lastPaneWidth = this.m_signatureEditMode.NavigationInfo.NavigationPaneWidth;
                lastIsNavigationPaneVisible = this.m_signatureEditMode.NavigationInfo.IsNavigationVisible;
                lastSelectedNavigationTabInfo = this.m_signatureEditMode.NavigationInfo.LastSelectedNavigationTabInfo;
            }

            return new CDtNavigationInfoData(lastIsNavigationPaneVisible, lastPaneWidth, lastSelectedNavigationTabInfo);
        }

        /// <summary>
        /// On the first call, returns the stored property pane visibility, or false when nothing
        /// was stored. Later calls return the mode's current value.
        /// </summary>
        private CDtPropertyPaneInfoData getAnnotationModePropertyPaneInfoData()
        {
            bool lastIsPropertyPaneVisible = false;

            //初回のみ、初期情報を格納する
            if (this.m_isGetAnnotationModePropertyPaneInfoDataCalled == false)
            {
                this.loadPaneSettingData();
                if (this.m_annotationModePaneSettings != null)
                {
                    lastIsPropertyPaneVisible = this.m_annotationModePaneSettings.IsPropertyPaneVisible;
                }

                this.m_isGetAnnotationModePropertyPaneInfoDataCalled = true;
            }
            else
            {
                lastIsPropertyPaneVisible = this.m_annotationEditMode.PropertyPaneInfo.IsPropertyPaneVisible;
            }

            return new CDtPropertyPaneInfoData(lastIsPropertyPaneVisible);
        }

        /// <summary>
        /// Same logic as the annotation variant, applied to the signature mode's settings and
        /// PropertyPaneInfo.
        /// </summary>
        private CDtPropertyPaneInfoData getSignatureModePropertyPaneInfoData()
        {
            bool lastIsPropertyPaneVisible = false;
            if (this.m_isGetSignatureModePropertyPaneInfoDataCalled == false)
            {
                this.loadPaneSettingData();
                if (this.m_signatureModePaneSettings != null)
                {
                    lastIsPropertyPaneVisible = this.m_signatureModePaneSettings.IsPropertyPaneVisible;
                }

                this.m_isGetSignatureModePropertyPaneInfoDataCalled = true;
            }
            else
            {
                lastIsPropertyPaneVisible = this.m_signatureEditMode.PropertyPaneInfo.IsPropertyPaneVisible;
            }

            return new CDtPropertyPaneInfoData(lastIsPropertyPaneVisible);
        }

        /// <summary>
        /// Reads stored pane settings into the two fields. A field is overwritten only with a
        /// non-null value, and loading counts as complete only when both fields are set; otherwise
        /// the next call reads storage again. Exceptions are logged and swallowed, and the fields
        /// keep their earlier values.
        /// </summary>
        private void loadPaneSettingData()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".loadPaneSettingData");

                if (this.m_isPaneDataLoadingCompleted == false)
                {
                    // A new utility reads storage on each attempt.
                    CDtUISettingsUtility settingsUtility = new CDtUISettingsUtility();
                    settingsUtility.LoadSettings();

                    // A null result keeps any settings loaded on an earlier attempt.
                    if (settingsUtility.AnnotationModePaneSettings != null)
                    {
                        this.m_annotationModePaneSettings = settingsUtility.AnnotationModePaneSettings;
                    }

                    if (settingsUtility.SignatureModePaneSettings != null)
                    {
                        this.m_signatureModePaneSettings = settingsUtility.SignatureModePaneSettings;
                    }

                    if (this.m_annotationModePaneSettings != null && this.m_signatureModePaneSettings != null)
                    {
                        this.m_isPaneDataLoadingCompleted = true;
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".loadPaneSettingData");
            }
        }

        /// <summary>
        /// Save config information. 
        /// </summary>
        private void saveConfigurationData()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".saveConfigurationData");

                //もし初期化をしていない場合データは存在しないので保存しない。
                if (this.m_isFirstInitializeCompleted == false)
                {
                    return;
                }

                //起動中にサイレント起動しているかもしれないので保存しない
                if (this.CommonStatusViewModel.IsSilentLaunch)
                {
                    return;
                }

                if (this.m_isPaneDataSavingCompleted == false)
                {
                    // A new utility collects what will be written; both modes' pane settings are
                    // set on it below.
                    CDtUISettingsUtility settingsUtility = new CDtUISettingsUtility();

                    ////
                    //// アノテーション編集モードが保持するパネルの情報を読み込む
                    ////

                    // ナビゲーション領域、折りたたみ
                    bool isNavigationPaneVisible = this.m_annotationEditMode.NavigationInfo.IsNavigationVisible;

                    // ナビゲーション領域、領域サイズ
                    double navigationPaneWidth = this.m_annotationEditMode.NavigationInfo.NavigationPaneWidth.Value;

                    // ナビゲーション領域、選択タブ
                    string selectedNavigationTabId = this.m_annotationEditMode.NavigationInfo.LastSelectedNavigationTabInfo.NavigationTabID;

                    // プロパティウィンドウ、表示状態
                    bool isPropertyPaneVisible = this.m_annotationEditMode.PropertyPaneInfo.IsPropertyPaneVisible;

                    // 注釈編集モードの情報がもはやUIには表示されていない状態（インスタンスは生きている）の時は、
                    // 保持するUIの情報をロードした情報で上書きする。
                    if ((this.m_isGetAnnotationModeNavigationInfoDataCalled == false) || (this.m_isGetAnnotationModePropertyPaneInfoDataCalled == false))
                    {
                        //相当する情報がロードできなかった場合はデフォルト値を設定する
                        if (this.m_isPaneDataLoadingCompleted == false)
                        {
                            // When loading did not complete for both modes, this mode's settings
                            // are reset to the defaults of the parameterless constructor before
                            // the values are copied.
                            this.m_annotationModePaneSettings = new CDtUISettings();
                        }

                        // ナビゲーション領域、折りたたみ
                        isNavigationPaneVisible = this.m_annotationModePaneSettings.IsNavigationPaneVisible;

                        // ナビゲーション領域、領域サイズ
                        navigationPaneWidth = this.m_annotationModePaneSettings.NavigationPaneWidth;

                        // ナビゲーション領域、選択タブ
                        selectedNavigationTabId = this.m_annotationModePaneSettings.SelectedNavigationTabID;

                        // プロパティウィンドウ、表示状態
                        isPropertyPaneVisible = this.m_annotationModePaneSettings.IsPropertyPaneVisible;
                    }

                    // 格納
                    settingsUtility.AnnotationModePaneSettings = new CDtUISettings(isNavigationPaneVisible, navigationPaneWidth, selectedNavigationTabId, isPropertyPaneVisible);

                    ////
                    //// 署名編集モードが保持するパネルの情報を読み込む
                    ////

                    // ナビゲーション領域、折りたたみ
                    bool isNavigationPaneVisible2 = this.m_signatureEditMode.NavigationInfo.IsNavigationVisible;

                    // ナビゲーション領域、領域サイズ
                    double navigationPaneWidth2 = this.m_signatureEditMode.NavigationInfo.NavigationPaneWidth.Value;

                    // ナビゲーション領域、選択タブ
                    string selectedNavigationTabId2 = this.m_signatureEditMode.NavigationInfo.LastSelectedNavigationTabInfo.NavigationTabID;

                    // プロパティウィンドウ、表示状態
                    bool isPropertyPaneVisible2 = this.m_signatureEditMode.PropertyPaneInfo.IsPropertyPaneVisible;

                    // 署名編集モードの情報がもはやUIには表示されていない状態（インスタンスは生きている）の時は、
                    // 保持するUIの情報をロードした情報で上書きする。
                    if ((this.m_isGetSignatureModeNavigationInfoDataCalled == false) || (this.m_isGetSignatureModePropertyPaneInfoDataCalled == false))
                    {
                        //相当する情報がロードできなかった場合はデフォルト値を設定する
                        if (this.m_isPaneDataLoadingCompleted == false)
                        {
                            // Keeps every constructor default except the selected tab, which is
                            // set to this ID.
                            this.m_signatureModePaneSettings = new CDtUISettings();
                            this.m_signatureModePaneSettings.SelectedNavigationTabID = "AnnotationSinatureTabItem";
                        }

                        // ナビゲーション領域、折りたたみ
                        isNavigationPaneVisible2 = this.m_signatureModePaneSettings.IsNavigationPaneVisible;

                        // ナビゲーション領域、領域サイズ
                        navigationPaneWidth2 = this.m_signatureModePaneSettings.NavigationPaneWidth;

                        // ナビゲーション領域、選択タブ
                        selectedNavigationTabId2 = this.m_signatureModePaneSettings.SelectedNavigationTabID;

                        // プロパティウィンドウ、表示状態
                        isPropertyPaneVisible2 = this.m_signatureModePaneSettings.IsPropertyPaneVisible;
                    }

                    // 格納
                    settingsUtility.SignatureModePaneSettings = new CDtUISettings(isNavigationPaneVisible2, navigationPaneWidth2, selectedNavigationTabId2, isPropertyPaneVisible2);

                    ////
                    //// 表示状態の書き込み
                    ////
                    try
                    {
                        // The work pane's ShowSignatureStatus is stored in string form next to the
                        // pane data; reading WorkPaneViewModel creates it if needed.
                        settingsUtility.SetDisplaySignStatus(this.WorkPaneViewModel.ShowSignatureStatus.ToString());
                        settingsUtility.SaveSettings();

                        // Set only after SaveSettings returns, so an exception leaves pane saving
                        // to be tried on a later call.
                        this.m_isPaneDataSavingCompleted = true;
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and the method goes on to the view model saves
                        // below.
                        CDtDefines.LOGGER.LogErrorException(ex);
                    }
                }

                // Read through the backing fields, so saving never creates a view model. A part
                // whose view model does not exist stays unsaved and is tried on each later call.
                if (this._prepareWorkPaneOperationViewModel != null && this.m_isSelectedStampDataSavingCompleted == false)
                {
                    this._prepareWorkPaneOperationViewModel.SaveSelectedStampId();
                    this.m_isSelectedStampDataSavingCompleted = true;
                }

                if (this._propertyPaneViewModel != null && this.m_isSaveConfigPropertyPaneDataCompleted == false)
                {
                    this._propertyPaneViewModel.SaveConfigPalletPaneData();
                    this.m_isSaveConfigPropertyPaneDataCompleted = true;
                }

                if (this._annotationStatusViewModel != null && this.m_isSaveConfigAnnotationDataCompleted == false)
                {
                    this._annotationStatusViewModel.SaveConfigAnnotationData();
                    this.m_isSaveConfigAnnotationDataCompleted = true;
                }

                if (this._annotationStatusViewModel != null && this.m_isSaveImpressionDataCompleted == false)
                {
                    this._annotationStatusViewModel.SaveImpressionData();
                    this.m_isSaveImpressionDataCompleted = true;
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".saveConfigurationData");
            }
        }

        /// <summary>
        /// Gives the host the ribbon view model, creating it on the first call.
        /// </summary>
        private CDtAnnotationRibbonTabViewModel getAnnotationRibbonTabViewModel()
        {
            return this.AnnotationRibbonTabViewModel;
        }

        /// <summary>
        /// 指定されたファイルを取込み
        /// </summary>
        /// <param name="i_fileList">入力データのファイル名リスト</param>
        /// <param name="i_isInsertToTop">先頭ページへの挿入（false：最終ページへ挿入）</param>
        /// <param name="i_isCanShowImportDialog">取込ダイアログを表示可能か</param>
        private void import(Collection<string> i_fileList, bool i_isInsertToTop, bool i_isCanShowImportDialog)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".import", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileList, i_isInsertToTop, i_isCanShowImportDialog);

                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                    this.CommonStatusViewModel.ImportProcessor.Import(i_fileList, i_isInsertToTop, i_isCanShowImportDialog, this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.CommonStatusViewModel.DeviceSettingsChangeManager);
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".import");
            }
        }

        /// <summary>
        /// Cabinet取込
        /// </summary>
        /// <param name="i_window">i_window</param>
        private void cabinetImport(Window i_window)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".cabinetImport", "Argument1 = {0}", i_window);

                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                    this.CommonStatusViewModel.ImportProcessor.CabinetImport(i_window, this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.CommonStatusViewModel.DeviceSettingsChangeManager);
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".cabinetImport");
            }
        }

        /// <summary>
        /// 取込定義情報ファイルを利用した読み込み
        /// </summary>
        /// <param name="i_templateName">テンプレート名称</param>
        /// <param name="i_forciblyApplyTemplate">強制掛け合わせフラグ</param>
        private void importFromImportInformationFile(string i_templateName, bool i_forciblyApplyTemplate)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".importFromImportInformationFile", "Argument1 = {0} : Argument2 = {1}", i_templateName, i_forciblyApplyTemplate);

                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                    this.CommonStatusViewModel.ImportProcessor.ImportFromImportInformationFile(CDtUIUtility.GetCurrentThreadWindow(), i_templateName, i_forciblyApplyTemplate, this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.CommonStatusViewModel.DeviceSettingsChangeManager);
                }

                return;
            }
            finally
            {
                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".importFromImportInformationFile");
            }
        }

        /// <summary>
        /// 書き込んだファイルの取込
        /// </summary>
        /// <param name="i_filePath">コンバート済みファイルのパス</param>
        /// <param name="i_name">ドキュメントの表示名称</param>
        private void writerImport(string i_filePath, string i_name)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".writerImport", "Argument1 = {0} : Argument2 = {1}", i_filePath, i_name);

                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                    this.CommonStatusViewModel.ImportProcessor.WriterImport(i_filePath, i_name, this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.CommonStatusViewModel.DeviceSettingsChangeManager);
                }

                return;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".writerImport");
            }
        }

        /// <summary>
        /// 取込可能か
        /// </summary>
        /// <returns>取込可能ならTrue、取込不可ならFalse</returns>
        private bool canImport()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".canImport");

                if (this.CommonStatusViewModel != null)
                {
                    result = true;
                    if (result)
                    {
                        result = this.CommonStatusViewModel.DocumentViewModel.EditableDocument;
                    }

                    if (result)
                    {
                        result = this.CommonStatusViewModel.ImportProcessor.CanImport();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".canImport", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Tells the status view model that a save finished. This happens only when the view model
        /// exists, the application is not ending, and the given mode key is non-blank and is the
        /// current edit mode. A save owned by Signature while Annotation is current is ignored.
        /// </summary>
        private void saveFinished(string i_ownerEditingModeKey)
        {
            if (this._annotationStatusViewModel != null && this.CommonStatusViewModel != null && this.CommonStatusViewModel.IsEnding == false && string.IsNullOrWhiteSpace(i_ownerEditingModeKey) == false && this.CommonStatusViewModel.IsCurrentEditMode(i_ownerEditingModeKey))
            {
                this._annotationStatusViewModel.UpdateSaveFinished();
            }
        }

        /// <summary>
        /// 保存可か
        /// </summary>
        /// <returns></returns>
        private bool canSave()
        {
            bool result = true;

            // 注釈のドラッグドロップ中の保存は不可とする。
            if (this._workPaneViewModel != null)
            {
                bool isDraggingAnnotation = this._workPaneViewModel.IsDraggingAnnotation();
                if (this._annotationStatusViewModel != null)
                {
                    // 文字列入力中は、不可とする。
                    if (this._annotationStatusViewModel.AnnotationEdit.IsInsertTracking)
                    {
                        result = false;
                    }
                    else
                    {
                        result = !isDraggingAnnotation;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 終了可能か
        /// </summary>
        /// <returns></returns>
        private bool canClose()
        {
            bool result = true;

            // 注釈のドラッグドロップ中の終了は不可とする。
            if (this._workPaneViewModel != null)
            {
                result = !this._workPaneViewModel.IsDraggingAnnotation();
            }

            return result;
        }

        /// <summary>
        /// 貼付可否判定
        /// </summary>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <returns>可否</returns>
        private bool canPaste(object i_commandParameter)
        {
            bool result = false;
            if (this._workPaneViewModel != null)
            {
                result = this._workPaneViewModel.CanPaste(i_commandParameter);
            }
            return result;
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="i_commandParameter">コマンド引数</param>
        private void paste(object i_commandParameter)
        {
            if (this._workPaneViewModel != null)
            {
                this._workPaneViewModel.Paste(i_commandParameter);
            }
        }

        /// <summary>
        /// Page changes are allowed unless text insertion is being tracked; without a status view
        /// model they are allowed.
        /// </summary>
        private bool canChangeAnnotationModeCurrentPageIndex()
        {
            bool result = true;

            if (this._annotationStatusViewModel != null)
            {
                // 文字列入力中は、不可とする。
                result = !this._annotationStatusViewModel.AnnotationEdit.IsInsertTracking;
            }

            return result;
        }

        /// <summary>
        /// Prepares the status view model for signature mode when it exists. It returns true in
        /// every case, so this hook never blocks the switch.
        /// </summary>
        private bool checkCanChangeSignatureMode()
        {
            if (this._annotationStatusViewModel != null)
            {
                this._annotationStatusViewModel.PrepareChangeSignatureMode();
            }
            return true;
        }

        /// <summary>
        /// Reacts only to CurrentAnnotationType changes by creating the property pane view model if
        /// it does not exist; other property names are ignored.
        /// </summary>
        private void annotationStatusViewModelPropertyChangeEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            string propertyName = io_args.PropertyName;

            if (propertyName == "CurrentAnnotationType")
            {
                this.createPropertyPaneViewModel();
            }
        }

        /// <summary>
        /// Creates the property pane view model once, unless the editor is disposed. Its
        /// AnnotationPropertyViewModel is handed to the annotation ribbon view model when that view
        /// model exists and has none yet.
        /// </summary>
        private void createPropertyPaneViewModel()
        {
            if (this.m_disposed == false && this._propertyPaneViewModel == null)
            {
                this._propertyPaneViewModel = new CDtPropertyPaneViewModel(AnnotationStatusViewModel, PrepareWorkPaneOperationViewModel);

                if (this._annotationRibbonTabViewModel != null && this._annotationRibbonTabViewModel.AnnotationPropertyViewModel == null)
                {
                    this._annotationRibbonTabViewModel.AnnotationPropertyViewModel = this._propertyPaneViewModel.AnnotationPropertyViewModel;
                }
            }
        }

        /// <summary>
        /// Called by the host with the application types whose system settings changed.
        /// </summary>
        private void updateSystemSetting(Collection<DtApplicationType> i_updates)
        {
            if (i_updates != null)
            {
                // Settings are reloaded only when Annotation settings changed. A null collection
                // changes nothing.
                if (i_updates.Contains(DtApplicationType.Annotation))
                {
                    this.AnnotationStatusViewModel.InitializeSystemSettingsManager();
                    this.AnnotationStatusViewModel.InitializeIsSettledSignatureWhenInsert();
                }
            }
        }
        #endregion "Instance-Method"

        /// <summary>
        /// UI情報を取り扱うクラス
        /// </summary>
        private class CDtUISettings
        {
            /// <summary>
            /// 注釈エディタの初期情報デフォルト値
            /// </summary>
            internal const double DEFAULT_NAVIGATION_PANE_WIDTH = 230d;

            /// <summary>
            /// 編集モードでのナビゲーション領域表示値を格納したプロパティを表します
            /// </summary>
            internal bool IsNavigationPaneVisible { get; set; }

            /// <summary>
            /// 注釈編集モードでのナビゲーション領域幅を格納したプロパティを表します
            /// </summary>
            internal double NavigationPaneWidth { get; set; }

            /// <summary>
            /// 注釈編集モードで最後に選択されたナビゲーションタブのIDを格納したプロパティを表します
            /// </summary>
            internal string SelectedNavigationTabID { get; set; }

            /// <summary>
            /// 注釈編集モードでのプロパティ領域表示値を格納したプロパティを表します
            /// </summary>
            internal bool IsPropertyPaneVisible { get; set; }

            /// <summary>
            /// 設定情報クラスのコンストラクタ(デフォルト値)
            /// </summary>
            internal CDtUISettings()
            {
                // Default state: navigation visible at the default width, thumbnail tab selected,
                // property pane hidden.
                this.IsNavigationPaneVisible = true;
                this.NavigationPaneWidth = CDtUISettings.DEFAULT_NAVIGATION_PANE_WIDTH;
                this.SelectedNavigationTabID = "ThumbnailNavigationTabItem";
                this.IsPropertyPaneVisible = false;

                return;
            }

            /// <summary>
            /// 設定情報クラスのコンストラクタ(初期化)
            /// </summary>
            /// <param name="i_isNavigationPaneVisible">ナビゲーション領域の表示状態</param>
            /// <param name="i_navigationPaneWidth">ナビゲーション領域の幅</param>
            /// <param name="i_selectedNavigationTabId">選択中のナビゲーション領域タブのID</param>
            /// <param name="i_isPropertyPaneVisible">編集プロパティ領域の表示状態</param>
            internal CDtUISettings(bool i_isNavigationPaneVisible, double i_navigationPaneWidth, string i_selectedNavigationTabId, bool i_isPropertyPaneVisible)
            {
                this.IsNavigationPaneVisible = i_isNavigationPaneVisible;
                this.NavigationPaneWidth = i_navigationPaneWidth;
                this.SelectedNavigationTabID = i_selectedNavigationTabId;
                this.IsPropertyPaneVisible = i_isPropertyPaneVisible;

                return;
            }

            /// <summary>
            /// 文字列に変換
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // Formats with the current culture, so the width's decimal separator follows the
                // user's locale.
                return string.Format(CultureInfo.CurrentCulture,
                    "IsNavigationPaneVisible: {0} NavigationPaneWidth: {1} SelectedNavigationTabID: {2} IsPropertyPaneVisible: {3}",
                    this.IsNavigationPaneVisible,
                    this.NavigationPaneWidth,
                    this.SelectedNavigationTabID,
                    this.IsPropertyPaneVisible);
            }
        }

        /// <summary>
        /// UI情報を取り扱うクラス
        /// </summary>
        private class CDtUISettingsUtility
        {
            /// <summary>
            /// Storage object that LoadSettings reads from and SaveSettings writes to.
            /// </summary>
            private IDtSettingData m_settingData;
            /// <summary>
            /// Extra keyed values queued by SetDisplaySignStatus and written by SaveSettings after
            /// the pane records; a repeated key overwrites the earlier value.
            /// </summary>
            private IDictionary<SettingDatas, string> m_writeData;

            /// <summary>
            /// 注釈編集モードの設定情報を取得・阿入する
            /// </summary>
            internal CDtUISettings AnnotationModePaneSettings { get; set; }

            /// <summary>
            /// 署名編集モードの設定情報を取得・阿入する
            /// </summary>
            internal CDtUISettings SignatureModePaneSettings { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtUISettingsUtility()
            {
                this.m_settingData = new CDtSettingData();
                this.m_writeData = new Dictionary<SettingDatas, string>();

                return;
            }

            /// <summary>
            /// 文字列に変換
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                StringBuilder strBuilder = new StringBuilder();

                strBuilder.Append("AnnotationModePaneSettings : ").Append(this.AnnotationModePaneSettings);
                strBuilder.Append(", SignatureModePaneSettings : ").Append(this.SignatureModePaneSettings);

                return strBuilder.ToString();
            }

            /// <summary>
            /// 保存された設定情報を読み込む
            /// </summary>
            internal void LoadSettings()
            {
                // Takes the first stored record for each editing mode. If a mode has no record,
                // its settings stay null. A record starts from defaults and overrides only the
                // stored values: one holding only a width of 300 gives visible navigation, width
                // 300, thumbnail tab, hidden property pane. A null list leaves both modes null.
                IEnumerable<CDtAnnotationPaneData> dataList = m_settingData.ReadUIStatusData();

                if (dataList != null)
                {
                    CDtAnnotationPaneData dataAni = dataList.FirstOrDefault(a => (SettingDatas.AnnotationEditMode.Equals(a.EditingMode)));
                    CDtAnnotationPaneData dataSig = dataList.FirstOrDefault(a => (SettingDatas.SignatureEditMode.Equals(a.EditingMode)));
                    if (dataAni != null)
                    {
                        this.AnnotationModePaneSettings = new CDtUISettings();

                        if (dataAni.IsNavigationPaneVisible != null)
                        {
                            this.AnnotationModePaneSettings.IsNavigationPaneVisible = dataAni.IsNavigationPaneVisible.Value;
                        }

                        if (dataAni.IsPropertyPaneVisible != null)
                        {
                            this.AnnotationModePaneSettings.IsPropertyPaneVisible = dataAni.IsPropertyPaneVisible.Value;
                        }

                        if (dataAni.NavigationPaneWidth != null)
                        {
                            this.AnnotationModePaneSettings.NavigationPaneWidth = dataAni.NavigationPaneWidth.Value;
                        }

                        // A null or empty stored tab ID keeps the default tab.
                        if (!string.IsNullOrEmpty(dataAni.SelectedNavigationTabID))
                        {
                            this.AnnotationModePaneSettings.SelectedNavigationTabID = dataAni.SelectedNavigationTabID;
                        }
                    }

                    if (dataSig != null)
                    {
                        this.SignatureModePaneSettings = new CDtUISettings();

                        if (dataSig.IsNavigationPaneVisible != null)
                        {
                            this.SignatureModePaneSettings.IsNavigationPaneVisible = dataSig.IsNavigationPaneVisible.Value;
                        }

                        if (dataSig.IsPropertyPaneVisible != null)
                        {
                            this.SignatureModePaneSettings.IsPropertyPaneVisible = dataSig.IsPropertyPaneVisible.Value;
                        }

                        if (dataSig.NavigationPaneWidth != null)
                        {
                            this.SignatureModePaneSettings.NavigationPaneWidth = dataSig.NavigationPaneWidth.Value;
                        }

                        if (!string.IsNullOrEmpty(dataSig.SelectedNavigationTabID))
                        {
                            this.SignatureModePaneSettings.SelectedNavigationTabID = dataSig.SelectedNavigationTabID;
                        }
                    }
                }

            }


            /// <summary>
            /// 新設定情報を書き込みを行う
            /// </summary>
            internal void SaveSettings()
            {
                // Writes the pane records, then each queued value, then saves the file.
                // enumeratePaneData is an iterator, so its records are produced when the sequence
                // is enumerated.
                IEnumerable<CDtAnnotationPaneData> dataList = enumeratePaneData();

                this.m_settingData.WriteUIStatusData(dataList);

                foreach (SettingDatas key in this.m_writeData.Keys)
                {
                    this.m_settingData.Write(key, this.m_writeData[key]);
                }

                this.m_settingData.SaveFile();
            }

            /// <summary>
            /// 署名表示状態をセットアップする
            /// </summary>
            /// <param name="i_status"></param>
            internal void SetDisplaySignStatus(string i_status)
            {
                // Indexer assignment adds or replaces, so calling twice keeps the last status.
                this.m_writeData[SettingDatas.DisplaySignStatus] = i_status;
            }

            /// <summary>
            /// Yields one record for each mode whose settings are set, annotation first, so the
            /// sequence has zero, one or two records.
            /// </summary>
            private IEnumerable<CDtAnnotationPaneData> enumeratePaneData()
            {
                if (this.AnnotationModePaneSettings != null)
                {
                    CDtAnnotationPaneData dataAni = new CDtAnnotationPaneData(SettingDatas.AnnotationEditMode,
                        this.AnnotationModePaneSettings.IsNavigationPaneVisible,
                        this.AnnotationModePaneSettings.IsPropertyPaneVisible,
                        this.AnnotationModePaneSettings.NavigationPaneWidth,
                        this.AnnotationModePaneSettings.SelectedNavigationTabID);

                    yield return dataAni;
                }

                if (this.SignatureModePaneSettings != null)
                {
                    CDtAnnotationPaneData dataSig = new CDtAnnotationPaneData(SettingDatas.SignatureEditMode,
                                    this.SignatureModePaneSettings.IsNavigationPaneVisible,
                                    this.SignatureModePaneSettings.IsPropertyPaneVisible,
                                    this.SignatureModePaneSettings.NavigationPaneWidth,
                                    this.SignatureModePaneSettings.SelectedNavigationTabID);

                    yield return dataSig;
                }
            }
        }

        /// <summary>
        /// Every view type is instantiated here; only the work pane receives its view model through
        /// its constructor.
        /// </summary>
        private static class CDtEditorViewFactory
        {
            internal static FrameworkElement CreateNavigationAnnotationList()
            {
                return new CDtNavigationAnnotationList();
            }

            internal static FrameworkElement CreateSignatureList()
            {
                return new CDtNavigationSignatureList();
            }

            internal static RibbonTab CreateAnnotationRibbonTab()
            {
                return new CDtAnnotationRibbonTab();
            }

            internal static RibbonTab CreateSignatureRibbonTab()
            {
                return new CDtSignatureRibbonTab();
            }

            internal static FrameworkElement CreateWorkPane(CDtWorkPaneViewModel i_viewModel)
            {
                return new CDtWorkPane(i_viewModel);
            }

            internal static FrameworkElement CreatePropertyPane()
            {
                return new CDtPropertyPane();
            }

            internal static FrameworkElement CreateStatusBar()
            {
                return new CDtStatusbarView();
            }
        }
    }

#pragma warning restore 1591
}
