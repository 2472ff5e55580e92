/*
 * Acts as the inner view model for annotation status. The constructor builds a
 * CDtAnnotationStatusContext, then a CDtProcManager, then a CDtAnnotationStatusFunction, and
 * registers itself as the callback of both the context and the function. Most public members
 * forward to these objects. The context reports each manager it creates or disposes by name
 * through NotifyIinitializedInstance and NotifyDisposingInstance, and this class hooks or unhooks
 * that manager's events in reply. ModeChangedInitialize subscribes to the common status events and
 * runs one registration section on ProcManager. The launch-display-finished work runs once, only
 * when the display launch has finished and ProcManager's completed section is Initialize;
 * ModeChangedFinalize and Dispose undo the wiring.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;

using Selnevel.elroVo.Editor.Annotation.DataConvert;


namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status
{
    internal class CDtAnnotationStatusInnerViewModel : CDtViewModelBase,
        CDtAnnotationStatusContext.IContextCallback,
        CDtAnnotationStatusFunction.IFunctionCallback,
        IDisposable
    {
        #region Variables

        /// <summary>
        /// Joined with the current method name to label every LogFunctionStart and LogFunctionEnd
        /// entry written by this class.
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationStatusInnerViewModel";

        /// <summary>
        /// File name handed to CDtHistorySettingData in initializeDateFormatManager, together with
        /// the manager's MaxHistoryCount, to read the saved date pattern history.
        /// </summary>
        private readonly string DATE_PATTERN_HISTORY_XML_FILENAME
            = "DatePatternHistory.xml";

        /// <summary>
        /// Guards Dispose so the teardown of Function, Context and ProcManager runs once; it is set
        /// only after all three have been released.
        /// </summary>
        private Boolean m_disposed = false;
        /// <summary>
        /// Set to true by Initialize just before Function.Initialize runs.
        /// </summary>
        protected Boolean m_initialized = false;


        #region Function Member

        /// <summary>
        /// Code in this class only ever sets this back to true, from
        /// currentPropertyChangedEventHandler when the annotation type or settings change while no
        /// text is being edited; any false value comes in through the public setter.
        /// </summary>
        private Boolean _isFunctionFontSetting = true;                          // Font Property設定可否 true : 設定可能、false : 設定不可能

        /// <summary>
        /// Cleared by userDataPropertyChangedEventHandler once the user data manager stops loading;
        /// this class never sets it to true itself.
        /// </summary>
        private Boolean _isSuppressTracking = false;

        /// <summary>
        /// Built lazily by notifyDocumentChangeCommand and then reused, so the instance that
        /// ModeChangedFinalize removes from Context.Common is the same one that
        /// ModeChangedInitialize added.
        /// </summary>
        private CDtRelayCommand _notifyDocumentChangeCommand = null;

        /// <summary>
        /// Keeps the work in callAfterLaunchDisplayFinishedAction to a single run per instance;
        /// nothing here resets it, so a later mode change on the same instance does not repeat that
        /// work.
        /// </summary>
        private Boolean m_isCalledLanchDisplayFinished = false;

        #endregion Member

        #endregion Variables


        #region Events

        /// <summary>
        /// Handlers are stored on Function's event, not here, so they belong to whichever Function
        /// instance exists when they are added or removed.
        /// </summary>
        internal event EventHandler<CDtSignatureVerifyEventArgs> SignatureVerified
        {
            [DebuggerStepThrough]
            add
            {
                Function.SignatureVerified += value;
            }
            [DebuggerStepThrough]
            remove
            {
                Function.SignatureVerified -= value;
            }
        }

        /// <summary>
        /// Exposes Function's delegate as a property rather than an event, so assigning replaces
        /// whatever handler Function held instead of adding to it.
        /// </summary>
        internal EventHandler PageEdited
        {
            [DebuggerStepThrough]
            get { return Function.PageEdited; }
            [DebuggerStepThrough]
            set { Function.PageEdited = value; }
        }

        #endregion Events


        #region Function Property

        public Boolean IsFunctionFontSetting
        {
            get { return _isFunctionFontSetting; }
            set
            {
                if (_isFunctionFontSetting != value)
                {
                    _isFunctionFontSetting = value;
                    NotifyPropertyChanged("IsFunctionFontSetting");
                }
            }
        }

        public Boolean IsSuppressTracking
        {
            get { return _isSuppressTracking; }
            set
            {
                if (_isSuppressTracking != value)
                {
                    _isSuppressTracking = value;
                    NotifyPropertyChanged("IsSuppressTracking");
                }
            }
        }

        protected CDtAnnotationStatusFunction Function
        {
            get;
            private set;
        }

        /// <summary>
        /// Yields null both when Function has no AnnotationExecutor and when that executor's Search
        /// is null, so callers must check the result; Selection, AnnotationEdit and SignatureEdit
        /// below follow the same pattern.
        /// </summary>
        public IDtAnnotationSearchExecutor Search
        {
            get
            {
                IDtAnnotationSearchExecutor ret = null;

                if (Function.AnnotationExecutor != null)
                {
                    if (Function.AnnotationExecutor.Search != null)
                    {
                        ret = Function.AnnotationExecutor.Search;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// jumpStickyNoteEventHandler calls into this without a null check, so it relies on the
        /// selection executor already existing when a sticky note jump arrives.
        /// </summary>
        public IDtAnnotationSelectExecutor Selection
        {
            get
            {
                IDtAnnotationSelectExecutor ret = null;

                if (Function.AnnotationExecutor != null)
                {
                    if (Function.AnnotationExecutor.Selection != null)
                    {
                        ret = Function.AnnotationExecutor.Selection;
                    }
                }

                return ret;
            }
        }

        public IDtAnnotationEditExecutor AnnotationEdit
        {
            get
            {
                IDtAnnotationEditExecutor ret = null;

                if (Function.AnnotationExecutor != null)
                {
                    if (Function.AnnotationExecutor.AnnotationEdit != null)
                    {
                        ret = Function.AnnotationExecutor.AnnotationEdit;
                    }
                }

                return ret;
            }
        }

        public IDtSignatureEditExecutor SignatureEdit
        {
            get
            {
                IDtSignatureEditExecutor ret = null;

                if (Function.AnnotationExecutor != null)
                {
                    if (Function.AnnotationExecutor.SignatureEdit != null)
                    {
                        ret = Function.AnnotationExecutor.SignatureEdit;
                    }
                }

                return ret;
            }
        }

        public IDtCommonStatusAccess Common
        {
            [DebuggerStepThrough]
            get { return Function.Common; }
        }

        public IDtCommonUIAccess UI
        {
            [DebuggerStepThrough]
            get { return Function.UI; }
        }

        #region Function Param

        internal CDtCommonStatusViewModel ParameterForRelayCommandCanExecute
        {
            [DebuggerStepThrough]
            get { return Function.ParameterForRelayCommandCanExecute; }
        }

        #endregion

        public Boolean IsUpdatingSource
        {
            get
            {
                return Function.IsUpdatingSource;
            }
        }
        #endregion Function Property


        #region Editor Method

        /// <summary>
        /// Evaluated afresh from Context by the helper on every read; nothing is cached here.
        /// </summary>
        public Boolean IsManuscriptTextSelectMode
        {
            [DebuggerStepThrough]
            get { return CDtAnnotationStatusHelper.IsManuscriptTextSelectMode(Context); }
        }

        public Boolean CanHitAnnotation
        {
            [DebuggerStepThrough]
            get { return CDtAnnotationStatusHelper.CanHitAnnotation(Context); }
        }

        #endregion Editor Method


        #region Accessor Proerps

        /// <summary>
        /// Returns Function's own collection instance, so bindings observe changes that Function
        /// makes to it directly.
        /// </summary>
        public ObservableCollection<CDtAbstractAnnotationInfo> AnnotationSourceCollection
        {
            [DebuggerStepThrough]
            get { return Function.AnnotationSourceCollection; }
        }

        public ObservableCollection<CDtSignatureData> SignatureSourceCollection
        {
            [DebuggerStepThrough]
            get { return Function.SignatureSourceCollection; }
        }

        public Boolean IsSourceInvalid
        {
            [DebuggerStepThrough]
            get { return Function.IsSourceInvalid; }
        }

        public Boolean IsFavoriteAnnotationExportVisible
        {
            [DebuggerStepThrough]
            get { return Function.IsFavoriteAnnotationExportVisible; }
        }

        #endregion Accessor Proerps


        #region Status Proerps

        /// <summary>
        /// Assigned once in the public constructor and set to null in Dispose;
        /// NotifyDisposingInstance and the Dispose path touch it, while the other members assume it
        /// is set.
        /// </summary>
        protected CDtAnnotationStatusContext Context
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter writes straight into Context; when Context.CurrentProperty reports the
        /// change, currentPropertyChangedEventHandler raises "CurrentEditMode" on this object.
        /// </summary>
        public DtEditMode CurrentEditMode
        {
            [DebuggerStepThrough]
            get { return Context.CurrentEditMode; }
            [DebuggerStepThrough]
            set { Context.CurrentEditMode = value; }
        }

        public AnnotationTypes CurrentAnnotationType
        {
            [DebuggerStepThrough]
            get { return Context.CurrentAnnotationType; }
        }

        /// <summary>
        /// A change that comes back through Context.CurrentProperty is re-raised here as
        /// "CurrentAnnotationSettings". While a mode is initialized, myPropertyChangedEventHandler
        /// then forwards that name to Function.ChangedCurrentProperty.
        /// </summary>
        public CDtAbstractAnnotationSettings CurrentAnnotationSettings
        {
            [DebuggerStepThrough]
            get { return Context.CurrentAnnotationSettings; }
            [DebuggerStepThrough]
            set { Context.CurrentAnnotationSettings = value; }
        }

        public CDtStickyNoteColorProperty StickyNoteColorProperty
        {
            [DebuggerStepThrough]
            get { return Context.StickyNoteColorProperty; }
        }

        public CDtDateFormatManager DateFormatManager
        {
            [DebuggerStepThrough]
            get { return Context.DateFormatManager; }
        }

        internal CDtSystemSettingsManager SystemSettingsManager
        {
            [DebuggerStepThrough]
            get { return Context.SystemSettingsManager; }
        }

        public CDtUserDataManager UserDataManager
        {
            [DebuggerStepThrough]
            get { return Context.UserDataManager; }
        }

        internal CDtClipboardData ClipboardData
        {
            [DebuggerStepThrough]
            get { return Context.ClipboardData; }
        }

        public CDtFavoriteAnnotationData FavoriteAnnotationData
        {
            [DebuggerStepThrough]
            get { return Context.FavoriteAnnotationData; }
            [DebuggerStepThrough]
            set { Context.FavoriteAnnotationData = value; }
        }

        /// <summary>
        /// Created in the constructor before Context.Initialize, so the context, and later
        /// Function, are given this same manager instance.
        /// </summary>
        public CDtProcManager ProcManager
        {
            get;
            private set;
        }

        #endregion Status Proerps


        #region Execute/CanExecute Setting

        /// <summary>
        /// On first access creates the relay command whose execute goes to
        /// notifyDocumentChangeExcute and whose can-execute goes to canNotifyDocumentChangeExcute;
        /// later reads return that stored command.
        /// </summary>
        private ICommand notifyDocumentChangeCommand
        {
            get
            {
                if (_notifyDocumentChangeCommand == null)
                {
                    _notifyDocumentChangeCommand = new CDtRelayCommand(
                         param => this.notifyDocumentChangeExcute(param),
                         param => this.canNotifyDocumentChangeExcute(param));
                }
                return _notifyDocumentChangeCommand;
            }
        }

        #endregion Expression Exec/CanExec Delegate


        #region Constructor/Destructor

        /// <summary>
        /// Creates nothing, so Context, Function and ProcManager stay null on an instance built
        /// this way.
        /// </summary>
        protected CDtAnnotationStatusInnerViewModel()
        {
        }

        /// <summary>
        /// The order matters: Context must exist and have this callback before its Initialize call,
        /// and Function is built last because it takes the initialized Context and ProcManager.
        /// </summary>
        public CDtAnnotationStatusInnerViewModel(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_editorParameter);

                Context = new CDtAnnotationStatusContext();
                // Registered before Context.Initialize, so any notification the context raises
                // while initializing already reaches this instance.
                Context.AddCallback(this);

                ProcManager = new CDtProcManager();
                // Subscribed before the manager is handed to Context and Function, so completion
                // of any proc section they start is seen by completeProcEventHandler.
                ProcManager.CompleteProcSection += completeProcEventHandler;

                Context.Initialize(i_editorParameter, ProcManager);

                Function = new CDtAnnotationStatusFunction(
                    i_editorParameter, Context, ProcManager);
                Function.AddCallback(this);
            }
            finally
            {
                // Runs in finally, so the end entry is logged even when construction throws
                // partway through.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        #region ToString Method

        /// <summary>
        /// Builds a name and value listing with the current culture; Function, Context and
        /// ProcManager appear through their own string forms.
        /// </summary>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsFunctionFontSetting", IsFunctionFontSetting,
                "IsSuppressTracking", IsSuppressTracking,
                "Function", Function,
                "Context", Context,
                "ProcManager", ProcManager);
        }

        #endregion ToString Method


        #region IDisposable Methods

        /// <summary>
        /// Runs the managed teardown, then tells the garbage collector not to call a finalizer for
        /// this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With i_disposing false, or after a first successful run, this only logs. Function is
        /// released before Context, and the CurrentProperty handler is detached before Context
        /// itself is disposed.
        /// </summary>
        protected void Dispose(Boolean i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_disposing);

                if (i_disposing && !m_disposed)
                {
                    if (Function != null)
                    {
                        Function.Dispose();
                        Function = null;
                    }
                    if (Context != null)
                    {
                        // Detached while Context is still alive, because after Context.Dispose and
                        // the null assignment the CurrentProperty object can no longer be reached
                        // from here.
                        Context.CurrentProperty.PropertyChanged
                            -= currentPropertyChangedEventHandler;
                        Context.Dispose();
                        Context = null;
                    }
                    // Detached here as well as in ModeChangedFinalize, so a disposal without a
                    // prior mode finalize still drops this handler.
                    PropertyChanged -= myPropertyChangedEventHandler;
                    if (ProcManager != null)
                    {
                        ProcManager.CompleteProcSection -= completeProcEventHandler;
                        ProcManager.Dispose();
                        ProcManager = null;
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        #endregion Dispose Methods

        #endregion Constructor/Destructor


        /// <summary>
        /// The context names the member it has just created; each handled name wires that member's
        /// events, and names not listed are ignored. NotifyDisposingInstance holds the mirror case
        /// for each name.
        /// </summary>
        public void NotifyIinitializedInstance(
            String i_propertyName)
        {
            switch (i_propertyName)
            {
                case "CurrentProperty":
                    addCurrentPropertyEvent();
                    break;
                case "UserDataManager":
                    addUserDataManagerEvent();
                    NotifyPropertyChanged("UserDataManager");
                    break;
                case "SelectionManager":
                    // The selection executor attaches its own handlers to the new selection
                    // manager; nothing is hooked on this object.
                    Function.AnnotationExecutor.Selection.ReflectSelectionManagerEventHandler();
                    break;
                case "SettingsManager":
                    addSettingsManagerEvent();
                    break;
                case "SearchManager":
                    addSearchManagerEvent();
                    break;
                case "SourceManager":
                    // This class hooks UpdateRequired and UpdateCompleted first, then Function
                    // attaches its own source manager handlers, including the one for the
                    // annotation update proc.
                    addSourceManagerEvent();
                    Function.ReflectSourceManagerEventHandler();
                    Function.ReflectSourceManagerCompleteAnnoUpdateProcHandler();
                    break;
                case "DateFormatManager":
                    // The history-added handler is attached and bound views are told the manager
                    // changed before the saved history is loaded into it.
                    addDateFormatManagerEvent();
                    NotifyPropertyChanged("DateFormatManager");
                    initializeDateFormatManager();
                    break;
            }
        }

        /// <summary>
        /// Function can already be null here, because Dispose releases Function before disposing
        /// Context; that is why the SourceManager path and removeSearchManagerEvent check for it.
        /// SelectionManager needs no unhooking from this class.
        /// </summary>
        public void NotifyDisposingInstance(
            String i_propertyName)
        {
            switch (i_propertyName)
            {
                case "CurrentProperty":
                    removeCurrentPropertyEvent();
                    break;
                case "UserDataManager":
                    removeUserDataManagerEvent();
                    break;
                case "SelectionManager":
                    break;
                case "SettingsManager":
                    removeSettingsManagerEvent();
                    break;
                case "SearchManager":
                    removeSearchManagerEvent();
                    break;
                case "SourceManager":
                    removeSourceManagerEvent();
                    if (Function != null)
                    {
                        Function.RemoveSourceManagerCompleteAnnoUpdateProcHandler();
                    }
                    break;
                case "DateFormatManager":
                    removeDateFormatManagerEvent();
                    break;
            }
        }

        /// <summary>
        /// Re-raises Function's property names on this object, so bindings to this view model see
        /// Function's changes.
        /// </summary>
        public void NotifyFunctionPropertyChanged(
            String i_propertyName)
        {
            NotifyPropertyChanged(i_propertyName);
        }

        #region Initialize/Finalize

        /// <summary>
        /// Only sets the flag and initializes Function; the event wiring and proc registration
        /// happen separately in ModeChangedInitialize.
        /// </summary>
        internal void Initialize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);

                m_initialized = true;

                Function.Initialize();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Steps run in order: register the command, hook the common events and this object's
        /// PropertyChanged, open and close a ProcManager registration section, try the once-only
        /// launch work, then let Function initialize the mode.
        /// </summary>
        internal void ModeChangedInitialize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);

                // Uses the lazily built command, so the same instance can be removed again in
                // ModeChangedFinalize.
                Context.Common.AddNotifyDocumentChangeCommand(notifyDocumentChangeCommand);

                Context.Common.Opened += commonOpenedEventHandler;
                Context.Common.Closed += commonClosedEventHandler;
                Context.Common.LaunchFinished += commonLaunchFinishedEventHandler;
                Context.Common.CurrentImageChanged += commonCurrentImageChangedEventHandler;
                Context.Common.CurrentPageChanging += commonCurrentPageChangingEventHandler;
                Context.Common.CurrentPageAngleChanged += commonCurrentPageAngleChangedEventHandler;
                Context.Common.CanEditChanged += commonCanEditChangedEventHandler;
                Context.Common.LaunchDisplayFinishedChanged += commonLaunchDisplayFinishedChangedEventHandler;
                Context.Common.DisplayAnnotationChanged += commonDisplayAnnotationChangedEventHandler;
                Context.Common.JumpStickyNote += jumpStickyNoteEventHandler;
                // Lets changes to CurrentAnnotationSettings on this object reach Function while
                // the mode is active.
                PropertyChanged += myPropertyChangedEventHandler;

                ProcManager.StartRegistrationProc();

                // メンバの設定順の制約などでFunction.InitializeSettingsのレベルの処理でも
                // 登録処理が必要になった場合DoManageメソッド内の処理に含めこむ。
                // (Functionをメンバに持つが特にRegisterManageProc()を非公開とし、Functionは外部に晒されていない
                //  ということが前提の話)  20110803
                UserDataManager.RegisterManageProc();
                Function.RegisterManageProc();

                // Closes the section opened by StartRegistrationProc, after both UserDataManager
                // and Function have registered their procs.
                ProcManager.EndRegistrationProc();

                // Called here in case the display launch and the Initialize proc section had both
                // completed before the events above were hooked; otherwise one of those events
                // triggers it later.
                callAfterLaunchDisplayFinishedAction();

                Function.InitializeModeChange();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// When the display launch has not finished, the launch-finished handler is forced on the
        /// UI thread first; Dispatcher.Invoke blocks until it has run. Function.FinalizeModeChange
        /// runs while every common event handler is still attached, and Context.FinalizeModeChange
        /// runs only after all of them are removed.
        /// </summary>
        internal void ModeChangedFinalize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);

                if (!Context.Common.LaunchDisplayFinished)
                {
                    // CurrentScaleを1.0にするためにDispatcher.Invokeを使用する。
                    UI.Dispatcher.Invoke(
                        new Action(() => Context.Common.OnLaunchDisplayFinishedHandler()));
                }
                Context.Common.RemoveNotifyDocumentChangeCommand(notifyDocumentChangeCommand);
                // The extend mode is put back to NormalMode before Function finalizes.
                Context.Common.ExtendMode = DtExtendMode.NormalMode;

                Function.FinalizeModeChange();

                Context.Common.Opened -= commonOpenedEventHandler;
                Context.Common.Closed -= commonClosedEventHandler;
                Context.Common.LaunchFinished -= commonLaunchFinishedEventHandler;
                Context.Common.CurrentImageChanged -= commonCurrentImageChangedEventHandler;
                Context.Common.CurrentPageChanging -= commonCurrentPageChangingEventHandler;
                Context.Common.CurrentPageAngleChanged -= commonCurrentPageAngleChangedEventHandler;
                Context.Common.CanEditChanged -= commonCanEditChangedEventHandler;
                Context.Common.DisplayAnnotationChanged -= commonDisplayAnnotationChangedEventHandler;
                Context.Common.LaunchDisplayFinishedChanged -= commonLaunchDisplayFinishedChangedEventHandler;
                Context.Common.JumpStickyNote -= jumpStickyNoteEventHandler;
                PropertyChanged -= myPropertyChangedEventHandler;

                Context.FinalizeModeChange();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        #endregion Initialize/Finalize


        #region EventHandler

        /// <summary>
        /// Runs only when three things hold: it has not run yet, Common reports
        /// LaunchDisplayFinished, and ProcManager's completed section is Initialize. It is retried
        /// from ModeChangedInitialize, from the LaunchDisplayFinishedChanged event and from
        /// completeProcEventHandler, so whichever of these comes last does the work.
        /// </summary>
        private void callAfterLaunchDisplayFinishedAction()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);

                if (!m_isCalledLanchDisplayFinished
                    && Common.LaunchDisplayFinished
                    && ProcManager.CompletePrcStatus == DtProcSection.Initialize)
                {
                    // Set before the updates, so a re-entrant call triggered by those updates
                    // finds the flag already set and returns.
                    m_isCalledLanchDisplayFinished = true;

                    Function.UpdateSourceForLaunchDisplayFinished();
                    Function.UpdateStickyNotePropertyForLaunchDisplayFinished();

                    // Started with Task.Factory.StartNew and not awaited, so this method returns
                    // before the stamp list is reflected; any exception in that task is not
                    // observed here.
                    Task.Factory.StartNew(new Action(() =>
                        { UserDataManager.ReflectStampList(null); }));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." +
                        CIwLogger.GetMethodName(), null);
            }
        }

        #region Context/Function.Internal Event

        /// <summary>
        /// Re-raises the four listed context property names on this object. For type and settings
        /// changes it first re-enables font setting, unless text is being edited: switching
        /// annotation type mid-edit leaves IsFunctionFontSetting as it was.
        /// </summary>
        private void currentPropertyChangedEventHandler(Object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                switch (i_args.PropertyName)
                {
                    case "CurrentAnnotationType":
                        if (!CDtAnnotationStatusHelper.IsEditingText(Context))
                        {
                            IsFunctionFontSetting = true;
                        }
                        NotifyPropertyChanged("CurrentAnnotationType");
                        break;

                    case "CurrentAnnotationSettings":
                        if (!CDtAnnotationStatusHelper.IsEditingText(Context))
                        {
                            IsFunctionFontSetting = true;
                        }
                        NotifyPropertyChanged("CurrentAnnotationSettings");
                        break;

                    case "CurrentEditMode":
                        NotifyPropertyChanged("CurrentEditMode");
                        break;

                    case "FavoriteAnnotationData":
                        NotifyPropertyChanged("FavoriteAnnotationData");
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Acts only when IsLoadingData turns false; a change to true, or any other property name,
        /// is ignored.
        /// </summary>
        private void userDataPropertyChangedEventHandler(Object i_sender, PropertyChangedEventArgs i_args)
        {
            switch (i_args.PropertyName)
            {
                case "IsLoadingData":
                    if (!Context.UserDataManager.IsLoadingData)
                    {
                        CDtAnnotationStatusHelper.ChangedUserDataIsLoading(Context);
                        IsSuppressTracking = false;
                    }
                    break;
            }
        }

        private void settingsManagerStateChangedEventHandler(AnnotationTypes i_changedAnnotationType, DtAnnotationSettingsState i_changedState)
        {
            Function.ChangedStateAnnotationSettings(i_changedAnnotationType, i_changedState);
        }

        #endregion Context/Function Interfal Event

        #region RelayCommand Event

        private void notifyDocumentChangeExcute(Object i_parameter)
        {
            // The parameter is cast with as, so anything other than a CDtChangeEventArgs reaches
            // Function as null.
            Function.ExecuteDocumentChange(i_parameter as CDtChangeEventArgs);
        }

        /// <summary>
        /// Disables the command only while Common reports IsStarting; with no Common it stays
        /// enabled.
        /// </summary>
        private bool canNotifyDocumentChangeExcute(Object i_parameter)
        {
            var b = true;

            if (Common != null)
            {
                if (Common.IsStarting)
                {
                    b = false;
                }
            }
            return b;
        }

        #endregion RelayCommand Event


        #region Function Event

        #region Non Force PropertyChanged Event

        private void myPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The null-conditional lets a null args object fall through the switch; only
            // CurrentAnnotationSettings is forwarded.
            switch (i_args?.PropertyName)
            {
                case "CurrentAnnotationSettings":
                    Function.ChangedCurrentProperty(i_args.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Context is told of the open before Function, and a new date format manager is created on
        /// every open before Function initializes its source manager.
        /// </summary>
        private void commonOpenedEventHandler(object i_sender, EventArgs i_args)
        {
            Context.Opened();
            Function.Opend();
            Context.CreateDateFormatManager();
            Function.InitializeSourceManager();
        }

        private void commonClosedEventHandler(object i_sender, EventArgs i_args)
        {
            Context.Closed();
        }

        private void commonLaunchFinishedEventHandler(object i_sender, EventArgs i_args)
        {
            Function.FinishedLaunch();
        }

        private void commonCurrentImageChangedEventHandler(object i_sender, EventArgs i_args)
        {
            Function.ChangedCurrentImage();
        }

        private void commonCurrentPageChangingEventHandler(object i_sender, EventArgs i_args)
        {
            Function.ChangingCurrentPage();
        }

        private void commonCurrentPageAngleChangedEventHandler(object i_sender, EventArgs i_args)
        {
            Function.ChangedCurrentPageAngle();
        }

        /// <summary>
        /// Initializes the source manager only when editing becomes allowed; a change to not
        /// editable does nothing here.
        /// </summary>
        private void commonCanEditChangedEventHandler(object i_sender, EventArgs i_args)
        {
            if (Common.CanEdit)
            {
                Function.InitializeSourceManager();
            }
        }

        void commonLaunchDisplayFinishedChangedEventHandler(object i_sender, EventArgs i_args)
        {
            callAfterLaunchDisplayFinishedAction();
        }

        private void commonDisplayAnnotationChangedEventHandler(object i_sender, EventArgs i_args)
        {
            Function.ChangedDisplayAnnotation();
        }

        private void sourceUpdateRequiredEventHandler(object i_sender, EventArgs i_args)
        {
            Function.RequiredSourceUpdate();
        }

        private void sourceUpdateCompletedEventHandler(object i_sender, CDtSourceUpdateCompletedEventArgs i_args)
        {
            Function.CompletedSourceUpdate(i_args);
        }

        private void dateHistoryCollectionAddedEventHandler(object i_sender, EventArgs i_args)
        {
            // The sender is cast with as, so a sender that is not a list of CDtDateSettingsData
            // reaches the helper as null, along with the manager's MaxHistoryCount.
            CDtAnnotationStatusHelper.AddedDateHistoryCollection(Context.DateFormatManager.MaxHistoryCount, i_sender as IList<CDtDateSettingsData>);
        }

        /// <summary>
        /// Only the Initialize section matters. If the display launch has already finished, the
        /// once-only work runs now; otherwise the launch-finished handler is forced synchronously
        /// on the UI thread.
        /// </summary>
        private void completeProcEventHandler(object i_sender, CDtCompleteProcEventArgs i_args)
        {
            if (i_args.ProcSection == DtProcSection.Initialize)
            {
                if (Common.LaunchDisplayFinished)
                {
                    callAfterLaunchDisplayFinishedAction();
                }
                else
                {
                    // CurrentScaleを1.0にするためにDispatcher.Invokeを使用する。
                    UI.Dispatcher.Invoke(
                        new Action(() => Context.Common.OnLaunchDisplayFinishedHandler()));
                }
            }
        }

        #endregion Non Force PropertyChanged Event

        /// <summary>
        /// Moves to the note's page only when it differs from the current one, so for PageIndex 3
        /// while page 1 is shown, page 3 is selected before the annotation is looked up there.
        /// </summary>
        private void jumpStickyNoteEventHandler(object i_sender, CDtJumpStickyNoteEventArgs i_args)
        {
            var pageIndex = i_args.PageIndex;
            var annotationId = i_args.AnnotationId;

            if (Common.CurrentPageIndex != pageIndex)
            {
                Common.SetCurrentPageWithSelectPage(pageIndex);
            }

            // Looked up by the single annotation ID on the target page; the helper's result is
            // what gets selected in Group mode below.
            var annotations
                = CDtAnnotationStatusHelper.GetAnnotationOnWholeGroup(
                    Context, pageIndex, new List<uint> { annotationId });

            // 他機能の処理を中断する
            Function.CancelAddAnnotation();
            Function.CancelSelectAreaMode();

            // 選択された注釈のみを選択する
            Selection.UnSelectAll(false);

            Selection.Select(annotations,
                DtGroupDrawingMode.Group, true, false);

            // Scrolls to the annotation by its ID with the UserSelect trigger, after the selection
            // has been replaced.
            Selection.BringIntoView(DtBringIntoViewSearchMethod.ID,
                DtTargetType.Annotation, annotationId,
                DtBringIntoViewTrigger.UserSelect);
        }

        #endregion Function Event


        #region EventHandler Control Methods

        private void addCurrentPropertyEvent()
        {
            Context.CurrentProperty.PropertyChanged += currentPropertyChangedEventHandler;
        }

        private void removeCurrentPropertyEvent()
        {
            Context.CurrentProperty.PropertyChanged -= currentPropertyChangedEventHandler;
        }

        private void addUserDataManagerEvent()
        {
            Context.UserDataManager.PropertyChanged += userDataPropertyChangedEventHandler;
        }

        private void removeUserDataManagerEvent()
        {
            Context.UserDataManager.PropertyChanged -= userDataPropertyChangedEventHandler;
        }

        private void addSettingsManagerEvent()
        {
            Context.SettingsManager.ChangedStateAnnotationSettings += settingsManagerStateChangedEventHandler;
        }

        private void removeSettingsManagerEvent()
        {
            Context.SettingsManager.ChangedStateAnnotationSettings -= settingsManagerStateChangedEventHandler;
        }

        private void addSearchManagerEvent()
        {
            // Hooking is left to the search executor itself; this assumes Function and its
            // executor already exist.
            Function.AnnotationExecutor.Search.AddSearchManagerEvent();
        }

        private void removeSearchManagerEvent()
        {
            // Guards against Function already being null during Dispose, and against an executor
            // that has no Search.
            if (Function != null)
            {
                if (Function.AnnotationExecutor.Search != null)
                {
                    Function.AnnotationExecutor.Search.RemoveSearchManagerEvent();
                }
            }
        }

        private void addSourceManagerEvent()
        {
            // UpdateRequired and UpdateCompleted are hooked together and removed together in
            // removeSourceManagerEvent, so Function sees both the request and the completion of a
            // source update.
            Context.SourceManager.UpdateRequired += sourceUpdateRequiredEventHandler;
            Context.SourceManager.UpdateCompleted += sourceUpdateCompletedEventHandler;
        }

        private void removeSourceManagerEvent()
        {
            Context.SourceManager.UpdateRequired -= sourceUpdateRequiredEventHandler;
            Context.SourceManager.UpdateCompleted -= sourceUpdateCompletedEventHandler;
        }

        private void addDateFormatManagerEvent()
        {
            Context.DateFormatManager.HistoryCollectionAdded += dateHistoryCollectionAddedEventHandler;
        }

        private void removeDateFormatManagerEvent()
        {
            Context.DateFormatManager.HistoryCollectionAdded -= dateHistoryCollectionAddedEventHandler;
        }

        #endregion EventHandler Control Methods

        #region Private Methods

        /// <summary>
        /// Reads the history file and the pattern order on the calling thread, then queues
        /// SetHistoryList, SetOrderList and UpdateDateFormatList on the UI dispatcher in that
        /// order. Without a UI or dispatcher nothing is loaded. Any exception is logged and
        /// swallowed, leaving the manager's lists as they were.
        /// </summary>
        private void initializeDateFormatManager()
        {
            //これは永続化からの読み込みなので、非同期にしない。

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(), null);

                if (Context.UI != null)
                {
                    if (Context.UI.Dispatcher != null)
                    {
                        IList<CDtDateSettingsData> historyList
                            = ((IDtHistorySettingData)new CDtHistorySettingData(
                                DATE_PATTERN_HISTORY_XML_FILENAME,
                                Context.DateFormatManager.MaxHistoryCount)).ReadHistoryList();
                        // A null list is skipped, so the manager keeps whatever history it already
                        // had.
                        if (historyList != null)
                        {
                            Context.UI.Dispatcher.BeginInvoke(
                                new Action<IList<CDtDateSettingsData>>(
                                    Context.DateFormatManager.SetHistoryList),
                                new object[] { historyList });
                        }

                        // Read through a separate reader that takes no file name here.
                        IList<CDtCustomaizeDatePatternData> orderList
                            = new CDtCustomDateSettingData().ReadDatePatternKindOrder();
                        if (orderList != null)
                        {
                            Context.UI.Dispatcher.BeginInvoke(
                                new Action<IList<CDtCustomaizeDatePatternData>>(
                                    Context.DateFormatManager.SetOrderList),
                                new object[] { orderList });
                        }

                        // Queued whenever a dispatcher exists, even if both lists were null.
                        // Because it is queued last with the default priority, it runs after the
                        // two list setters.
                        Context.UI.Dispatcher.BeginInvoke(
                            new Action(Context.DateFormatManager.UpdateDateFormatList));
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." +
                        CIwLogger.GetMethodName(), null);
            }
        }

        #endregion Private Methods

        #endregion EventHandler
    }
}
