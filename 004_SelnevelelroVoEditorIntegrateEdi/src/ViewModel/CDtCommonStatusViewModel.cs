/*
 * Holds the editor's shared window state: zoom, pane visibility, the busy flags (starting, ending,
 * editing, saving, undo/redo, outer-output-icon) and the launch progress, all raised as property
 * changes for binding. The public constructor builds the document view model and the command
 * router, and it reads the stored user operation. Child view models and processors are created
 * lazily on first access, and several of them depend on DocumentViewModel already being set.
 * Launch completion is a handshake: the main side and the framework side each report "finished"
 * and "display finished", and the nested manager acts only once both sides have reported. It also
 * holds back an early CanEdit signal until the launch is finished. Dispose unhooks event handlers
 * and releases the children this object created.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

using Selnevel.iW.Common.Library.PageSize;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// PlugIN非依存メインWindowStatus用ViewModel
    /// </summary>
    [System.CLSCompliant(false)]
	public class CDtCommonStatusViewModel : CDtViewModelBase, IDisposable
	{
        private const string CLASS_NAME = "CDtCommonStatusViewModel";
        
		#region Instance Fields

		///////////////////////////////////////////////////////////////////////
		// ViewModelClasses
		///////////////////////////////////////////////////////////////////////
        private CDtDocumentViewModel _documentViewModel;
        private CDtManuscriptWorkPaneViewModel _manuscriptWorkPaneViewModel;
        private CDtToolTipViewModel _mouseWithToolTipViewModel;
        private CDtInternalProperty _internalProperty;
        /// <summary>
        /// Undo/redo manager handed in by the constructor and passed on to the command router and
        /// the import processor. Dispose only drops the reference to it and does not dispose it.
        /// </summary>
        private CDtUndoRedoManager m_undoManager;
        private CDtEditingModeManager _modeManager;

		///////////////////////////////////////////////////////////////////////
		// base Properties
		///////////////////////////////////////////////////////////////////////
		private DtZoomModes _zoomMode;
		private DtPane _currentFocusedPane;
		private BitmapScalingMode _previewImageScalingMode;
        private double _zoom;
        private CDtUtility m_utility;
        private CDtSaveManager m_saveManager;
        private RequestCommunicationEditor m_requestCommunicationEditor;
        /// <summary>
        /// Callback that the nested finish manager runs just before editing is enabled. It may be
        /// null, in which case it is skipped.
        /// </summary>
        private System.Action m_prepareCanEditAction;
        private CDtImeManagerWrapper m_ImeManagerWrapper;
        /// <summary>
        /// Supplier read by IsRibbonMinimized. When it is null, that method logs an error and
        /// reports the ribbon as minimized.
        /// </summary>
        private Func<bool> m_isRibbonMinimizedFunc;
        private bool _ReadOnly;
        private CDtCommonImportProcessor _importProcessor;
        private CDtScanProcessor _scanProcesser;
        private bool _IsStarting;
        private bool _IsEnding;
        private bool _IsEditing;
        private bool _IsSaving;
        private bool _UndoingRedoing;
        private bool _OuterOutputIconProcessing;

        /// <summary>
        /// Starts as true so that views can update before any output happens.
        /// documentViewModelPropertyChanged then keeps it equal to the inverse of the document's
        /// IsOutputting flag.
        /// </summary>
        private bool m_canUpdateView = true;

		private bool _isMainWindowActive;
		private bool _isPropertyPaneVisible;
        private CDtPaneVisibilitySwitcher _PaneVisibilitySwitcher;
        private bool _guardingPane;
        private CDtDeviceSettingsChangeManager _deviceSettingsChangeManager;

        /// <summary>
        /// Created on first use through ImageCreator. Dispose cancels its async tasks and cleans it
        /// up only if it was ever created.
        /// </summary>
        private CDtImageCreator _imageCreator;

		#region LaunchProcess用フラグ
		// LaunchProcess用フラグ
        private CDtCanEditProperty _canEditProperty;
		#endregion
		
		#region 公開プロパティ用ルーター

        private CDtCommonEditCommands _commonEditCommands;
        private bool _displayedAnnotation;
        private CDtUserOperation _userOperation;
        private CDtOuterOutputIconManagerWrapper _OuterOutputIconManagerWrapper;
		/// <summary>
		/// Tracks the launch-finished and display-finished signals from both sides. It is created
		/// in the public constructor, and every On...Handler forwarding method needs it.
		/// </summary>
		private CDtCallFinishedEventManager m_CallFinishedEventManager;

		#endregion

		#endregion // Instance Fields

		#region Instance Properties

		///////////////////////////////////////////////////////////////////////
		// Main ViewModel classes
		///////////////////////////////////////////////////////////////////////

        public CDtDocumentViewModel DocumentViewModel
        {
            get
            {
                return this._documentViewModel;
            }
            // Private, so only the constructor assigns the document. Assigning the same instance
            // again raises no notification.
            private set
            {
                if (this._documentViewModel != value)
                {
                    this._documentViewModel = value;
                    this.NotifyPropertyChanged("DocumentViewModel");
                }
            }
        }

        public CDtManuscriptWorkPaneViewModel ManuscriptWorkPaneViewModel
        {
            get
            {
                // The manuscript pane view model is created on first access with whatever
                // m_utility holds at that moment. IsFullScreenMode's getter deliberately checks
                // the field instead, so that reading it does not trigger this creation.
                if (this._manuscriptWorkPaneViewModel == null)
                {
                    this._manuscriptWorkPaneViewModel = new CDtManuscriptWorkPaneViewModel(this,this.m_utility);
                }

                return this._manuscriptWorkPaneViewModel;
            }
        }

        public CDtToolTipViewModel MouseWithToolTipViewModel
        {
            get
            {
                if (this._mouseWithToolTipViewModel == null)
                {
                    this._mouseWithToolTipViewModel = new CDtToolTipViewModel();
                }

                return this._mouseWithToolTipViewModel;
            }
        }

        public CDtInternalProperty InternalProperty
        {
			get
			{
				return this._internalProperty;
			}
            internal set
            {
                if (this._internalProperty != value)
                {
                    this._internalProperty = value;
                    this.NotifyPropertyChanged("InternalProperty");
                }
            }
        }

        /// <summary>
        /// アプリケーションの編集モードを管理する
        /// </summary>
		public CDtEditingModeManager ModeManager
		{
			get
			{
                // Built from InternalProperty. The private constructor sets that router before
                // anything else, so it is available at the first access after construction.
                if (this._modeManager == null)
				{
					this._modeManager = new CDtEditingModeManager(this.InternalProperty);
				}
				
				return this._modeManager;
			}
		}


        ///////////////////////////////////////////////////////////////////////
        // Accessor Properties
        ///////////////////////////////////////////////////////////////////////
		
		public DtPane CurrentFocusedPane
		{
			get
			{
				return this._currentFocusedPane;
			}
			internal set
			{
				if(this._currentFocusedPane != value)
				{
					this._currentFocusedPane = value;
					this.NotifyPropertyChanged("CurrentFocusedPane");
				}
			}
		}
		
		/// <summary>
		/// ズーム率
		/// </summary>
		public double Zoom
		{
			get
            {
				return this._zoom;
			}
			set
			{
                // Remembers the previous value so that PropertyChanged fires only when the final,
                // clamped value differs from it.
                double wkPreZoom = this._zoom;

                // Clamps to the range 0.05–2.0. For example, 3.0 becomes 2.0, 0.01 becomes 0.05
                // and 0.8 stays 0.8.
                if (value < 0.05d)
                {
                    this._zoom = 0.05d;
                }
                else if (value > 2.0d)
                {
                    this._zoom = 2.0d;
                }
                else
				{
                    this._zoom = value;
				}

                if (this.DocumentViewModel != null)
                {
                    // In the manuscript style a further cap applies. The longest crop-box side
                    // over all pages, or the longest sticky-note side if that is larger, is turned
                    // into a maximum percent rate. If that rate were 150, a zoom of 1.8 would drop
                    // to 1.5. With no pages, a size of 0 is passed.
                    if (DtWorkPaneStyle.Manuscript.Equals(this.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
                    {
                        double wkMaxPage = 0;
                        if (this.DocumentViewModel.Pages.Count > 0)
                        {
                            wkMaxPage = this.DocumentViewModel.Pages.Max(e => Math.Max(e.CropBox.Width, e.CropBox.Height));
                            double wkNoteMaxSize = this.ManuscriptWorkPaneViewModel.GetMaxStickyNoteSizeLength();
                            wkMaxPage = Math.Max(wkMaxPage, wkNoteMaxSize);
                        }

                        int wkMaxRate = CIwPageSize.GetPreviewMaxZoomRateOfPoint(wkMaxPage);
                        double wkCheckPreviewImageMaxZoom = wkMaxRate / 100.0d;

                        if (wkCheckPreviewImageMaxZoom < this._zoom)
                        {
                            this._zoom = wkCheckPreviewImageMaxZoom;
                        }
                    }
                }
                
                // The resulting value is pushed to the manuscript pane or to the current mode's
                // work-pane info even when it has not changed, so the target always holds the
                // clamped value.
                if (DtWorkPaneStyle.Manuscript.Equals(this.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
                {
                    this.ManuscriptWorkPaneViewModel.Zoom = this._zoom;
                }
                else
                {
                    this.ModeManager.CurrentEditingMode.WorkPaneInfo.Zoom = this._zoom;
                }

                if (!wkPreZoom.Equals(this._zoom))
                {
                    this.NotifyPropertyChanged("Zoom");
                }
			}
		}

		/// <summary>
		/// ズーム率のプリセット
		/// </summary>
        [System.CLSCompliant(false)]
        public DtZoomModes ZoomMode
		{
			get
			{
				return this._zoomMode;
			}
			set
			{
                if (this._zoomMode != value)
                {
                    this._zoomMode = value;

                    // Only a changed preset is forwarded. It goes to the manuscript pane view
                    // model in the manuscript style, and to the current editing mode's work-pane
                    // info otherwise.
                    if (DtWorkPaneStyle.Manuscript.Equals(this.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
                    {
                        this.ManuscriptWorkPaneViewModel.ZoomMode = value;
                    }
                    else
                    {
                        this.ModeManager.CurrentEditingMode.WorkPaneInfo.ZoomMode = value;
                    }

                    this.NotifyPropertyChanged("ZoomMode");
                }
			}
		}

        public BitmapScalingMode PreviewImageScalingMode
        {
            get
            {
                return this._previewImageScalingMode;
            }
            set 
            {
                // Uses Equals on the enum so that a repeated assignment of the same scaling mode
                // raises no notification.
                if (!this._previewImageScalingMode.Equals(value))
                {
                    this._previewImageScalingMode = value;
                    this.NotifyPropertyChanged("PreviewImageScalingMode");
                }
            }
        }

        /// <summary>
        /// 読み取り専用フラグ
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }
            set
            {
                if (this._ReadOnly != value)
                {
                    this._ReadOnly = value;
                    this.NotifyPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// 取込み用処理クラス
        /// </summary>
        public CDtCommonImportProcessor ImportProcessor
        {
            get
            {
                if (this._importProcessor == null)
                {
                    // Created on first access and requires DocumentViewModel, since it takes the
                    // document model and hands a finished import to the document's CompleteImport.
                    // The template and ready events are routed to handlers here, and Dispose
                    // unhooks them.
                    this._importProcessor = new CDtCommonImportProcessor(this.DocumentViewModel.DocumentModel, CDtUIUtility.GetDispatcher(), CDtUIUtility.GetCurrentThreadWindow(), this.m_saveManager, this.m_undoManager,this.m_utility);
                    this._importProcessor.CompleteImport += new EventHandler<CDtChangeEventArgs>(this.DocumentViewModel.CompleteImport);
                    this._importProcessor.AppliedTemplate += this.appliedTemplateByImportLaunchEventHandler;
                    this._importProcessor.ReadyImporting += readyImportingEventHandler;
                }

                return this._importProcessor;
            }
            private set
            {
                this._importProcessor = value;
            }
        }

        /// <summary>
        /// スキャン取り込み用処理クラス
        /// </summary>
        public CDtScanProcessor ScanProcesser
        {
            get
            {
                if (this._scanProcesser == null)
                {
                    // Building the scan processor also reads ImportProcessor, so that processor is
                    // created too if needed. A finished scan reaches the same document handler as
                    // a finished import.
                    this._scanProcesser = new CDtScanProcessor(this.m_utility, this.DocumentViewModel.DocumentModel, this.ImportProcessor);
                    this._scanProcesser.ReadyScanning += scanProcessingReadyScanEventHandler;
                    this._scanProcesser.CompleteScan += new EventHandler<CDtChangeEventArgs>(this.DocumentViewModel.CompleteImport);

                }

                return this._scanProcesser;
            }
            private set
            {
                this._scanProcesser = value;
            }
        }

        /// <summary>
        /// 起動中フラグ
        /// </summary>
        public bool IsStarting
        {
            get
            {
                return this._IsStarting;
            }
            internal set
            {
                if (this._IsStarting != value)
                {
                    this._IsStarting = value;
                    this.NotifyPropertyChanged("IsStarting");
                }
            }
        }

        /// <summary>
        /// 終了中フラグ
        /// </summary>
        public bool IsEnding
        {
            get
            {
                return this._IsEnding;
            }
            internal set
            {
                if (this._IsEnding != value)
                {
                    this._IsEnding = value;
                    this.NotifyPropertyChanged("IsEnding");
                }
            }
        }

        /// <summary>
        /// 異常終了フラグ
        /// </summary>
        internal bool IsIrregularEnding { get; set; }

        /// <summary>
        /// 編集中フラグ
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this._IsEditing;
            }
            set
            {
                if (this._IsEditing != value)
                {
                    this._IsEditing = value;
                    this.NotifyPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// 保存中フラグ
        /// </summary>
        public bool IsSaving
        {
            get
            {
                return this._IsSaving;
            }
            internal set
            {
                if (this._IsSaving != value)
                {
                    this._IsSaving = value;
                    this.NotifyPropertyChanged("IsSaving");
                }
            }
        }

        /// <summary>
        /// UNDO/REDO中フラグ
        /// </summary>
        public bool UndoingRedoing
        {
            get
            {
                return this._UndoingRedoing;
            }
            set
            {
                if (this._UndoingRedoing != value)
                {
                    this._UndoingRedoing = value;
                    this.NotifyPropertyChanged("UndoingRedoing");
                }
            }
        }

        /// <summary>
        /// OuterOutputIcon処理中フラグ
        /// </summary>
        public bool OuterOutputIconProcessing
        {
            get
            {
                return this._OuterOutputIconProcessing;
            }
            set
            {
                if (this._OuterOutputIconProcessing != value)
                {
                    this._OuterOutputIconProcessing = value;
                    this.NotifyPropertyChanged("OuterOutputIconProcessing");
                }
            }
        }

		/// <summary>
		/// メインウィンドウがアクティブになった状態かどうか。
		/// </summary>
		public bool IsMainWindowActive
		{
			get
			{
				return this._isMainWindowActive;
			}
			internal set
			{
				if(this._isMainWindowActive != value)
				{
					this._isMainWindowActive = value;
					this.NotifyPropertyChanged("IsMainWindowActive");
				}
			}
        }

        public bool CanUpdateView
        {
            get
            {
                return this.m_canUpdateView;
            }
            set
            {
                if (this.m_canUpdateView != value)
                {
                    this.m_canUpdateView = value;
                    this.NotifyPropertyChanged("CanUpdateView");
                }
            }
        }

        /// <summary>
        /// Has no field of its own: the value is stored in InternalProperty. Reading or writing it
        /// therefore requires that router to be set.
        /// </summary>
        public bool IsNavigationPaneVisible
        {
            get
            {
                return this.InternalProperty.IsNavigationPaneVisible;
            }
            set
            {
                if (this.InternalProperty.IsNavigationPaneVisible != value)
                {
                    this.InternalProperty.IsNavigationPaneVisible = value;
                    this.NotifyPropertyChanged("IsNavigationPaneVisible");
                }
            }
        }

		/// <summary>
		/// プロパティペインの表示/非表示状態判定
		/// </summary>
        public bool IsPropertyPaneVisible
		{
			get
			{
				return this._isPropertyPaneVisible;
			}
			set
			{
				if(this._isPropertyPaneVisible != value)
				{
					this._isPropertyPaneVisible = value;
                    // The flag is mirrored into the current editing mode's property-pane info only
                    // when a mode and its info exist. Otherwise only this view model keeps the
                    // value.
                    if (this.ModeManager.CurrentEditingMode != null && this.ModeManager.CurrentEditingMode.PropertyPaneInfo != null)
                    {
                        this.ModeManager.CurrentEditingMode.PropertyPaneInfo.IsPropertyPaneVisible = value;
                    }
					this.NotifyPropertyChanged("IsPropertyPaneVisible");
				}
			}
		}

        /// <summary>
        /// ペインの表示を切り替える
        /// </summary>
        public CDtPaneVisibilitySwitcher PaneVisibilitySwitcher
        {
            // Plain get/set without a change notification. The constructor assigns a switcher
            // bound to this view model.
            get
            {
                return this._PaneVisibilitySwitcher;
            }
            set
            {
                this._PaneVisibilitySwitcher = value;
            }
        }

        /// <summary>
        /// ペイン前面表示ガード
        /// </summary>
        public bool GuardingPane
        {
            get
            {
                return this._guardingPane;
            }
            set
            {
                if (this._guardingPane != value)
                {
                    this._guardingPane = value;
                    this.NotifyPropertyChanged("GuardingPane");
                }
            }
        }

        /// <summary>
        /// デバイス設定画面による変更の通知を管理する
        /// </summary>
        public CDtDeviceSettingsChangeManager DeviceSettingsChangeManager
        {
            get
            {
                if (this._deviceSettingsChangeManager == null)
                {
                    this._deviceSettingsChangeManager = new CDtDeviceSettingsChangeManager(this);
                }

                return this._deviceSettingsChangeManager;
            }
        }

        /// <summary>
        /// プレビュー画像を作成する
        /// </summary>
        internal CDtImageCreator ImageCreator
        {
            get
            {
                if (this._imageCreator == null)
                {
                    this._imageCreator = new CDtImageCreator(this);
                }

                return this._imageCreator;
            }
        }

		#region LaunchProcess用フラグ
		
		// LaunchProcess用フラグ
		/// <summary>
		/// 編集操作可否状態プロパティ
		/// </summary>
		public CDtCanEditProperty CanEditProperty
		{
			get
			{
                // Created lazily and bound to this view model. The setter can still replace it,
                // and it notifies only on a different instance.
                if (this._canEditProperty == null)
				{
					this._canEditProperty = new CDtCanEditProperty(this);
				}
				
				return  this._canEditProperty;
			}
			set
            {
                if (this._canEditProperty != value)
				{
                    this._canEditProperty = value;
					this.NotifyPropertyChanged("CanEditProperty");
				}
			}
		}

		#endregion
	
		#region 公開プロパティ用ルーター
		
		//公開プロパティ化したのでProperty用Router化
		public CDtCommonEditCommands CommonEditCommands
		{
			get
			{
				return this._commonEditCommands;
			}
			set
			{
                if (this._commonEditCommands != value)
                {
                    this._commonEditCommands = value;
                    this.NotifyPropertyChanged("CommonEditCommands");
                }
			}
        }

        public bool DisplayedAnnotation
		{
			get
			{
                return this._displayedAnnotation;
			}
			set
			{
                if (this._displayedAnnotation != value)
				{
                    this._displayedAnnotation = value;
                    this.NotifyPropertyChanged("DisplayedAnnotation");
				}
			}
		}

        /// <summary>
        /// フルスクリーンモードかどうか
        /// </summary>
        public bool IsFullScreenMode
        {
            get
            {
                // Reports false while no manuscript pane view model exists, without creating one.
                // The setter, by contrast, creates the pane view model on first use through the
                // ManuscriptWorkPaneViewModel property.
                if (this._manuscriptWorkPaneViewModel == null)
                {
                    return false;
                }
                else
                {
                    return this.ManuscriptWorkPaneViewModel.Layouter.IsFullScreenMode;
                }
            }
            set
            {
                if (this.ManuscriptWorkPaneViewModel.Layouter.IsFullScreenMode != value)
                {
                    this.ManuscriptWorkPaneViewModel.Layouter.IsFullScreenMode = value;
                    this.NotifyPropertyChanged("IsFullScreenMode");
                }
            }
        }

        /// <summary>
        /// ユーザー操作状態プロパティ
        /// </summary>
        public CDtUserOperation UserOperation
        {
			get
			{
				return this._userOperation;
			}
			set
            {
                if (this._userOperation != value)
				{
                    this._userOperation = value;
					this.NotifyPropertyChanged("UserOperation");
				}
			}
		}

        public CDtOuterOutputIconManagerWrapper OuterOutputIconManagerWrapper
        {
            get
            {
                if (this._OuterOutputIconManagerWrapper == null)
                {
                    this._OuterOutputIconManagerWrapper = new CDtOuterOutputIconManagerWrapper();
                }

                return this._OuterOutputIconManagerWrapper;
            }
        }

        public bool IsSilentLaunch { get; private set; }

        /// <summary>
        /// 起動時のデバイス設定変更フラグ
        /// </summary>
        public bool IsExecutDeviceSettingChange { get; set; }

		/// <summary>
		/// 起動時の処理が完了したかどうか。
		/// </summary>
        private bool _LaunchFinished;
        /// <summary>
        /// Only the nested finish manager sets this to true, once both launch signals have arrived.
        /// The constructor initialises it to false.
        /// </summary>
        public bool LaunchFinished
        {
            get
            {
                return this._LaunchFinished;
            }
            private set
            {
                if (this._LaunchFinished != value)
                {
                    this._LaunchFinished = value;
                    this.NotifyPropertyChanged("LaunchFinished");
                }
            }
        }

		/// <summary>
		/// 起動処理が完了し、かつ、参照状態でない(編集操作が可能)かどうか。
		/// </summary>
        private bool _canEdit;
        /// <summary>
        /// Set to true by the nested finish manager after the launch is finished, except in a
        /// silent launch. The public setter also lets other code change it.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return this._canEdit;
            }
            set
            {
                if (this._canEdit != value)
                {
                    this._canEdit = value;
                    this.NotifyPropertyChanged("CanEdit");
                }
            }
        }

        private bool _LaunchDisplayFinished;
        /// <summary>
        /// Set to true inside the dispatcher callback queued once both display-finished signals
        /// have arrived. Any later signal is then ignored.
        /// </summary>
        public bool LaunchDisplayFinished
        {
            get
            {
                return this._LaunchDisplayFinished;
            }
            private set
            {
                if (this._LaunchDisplayFinished != value)
                {
                    this._LaunchDisplayFinished = value;
                    this.NotifyPropertyChanged("LaunchDisplayFinished");
                }
            }
        }
        
		#endregion

        private bool _IsStandardEdition;
        /// <summary>
        /// スタンダード版＝真
        /// </summary>
        public bool IsStandardEdition
        {
            get
            {
                return this._IsStandardEdition;
            }
            private set
            {
                if (this._IsStandardEdition != value)
                {
                    this._IsStandardEdition = value;
                    this.NotifyPropertyChanged("IsStandardEdition");
                }
            }
        }

		#endregion // Instance Properties
		
		#region Constuctors

        /// <summary>
        /// Runs first through this() in the public constructor. It creates the InternalProperty
        /// router, which ModeManager, IsNavigationPaneVisible, SetCommand and
        /// SetMainWindowCommandExecutor all read.
        /// </summary>
        private CDtCommonStatusViewModel()
		{
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonStatusViewModel..Ctor()");

                // Init Router
                this.InternalProperty = new CDtInternalProperty(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCommonStatusViewModel..Ctor()");
            }
		}
        /// <summary>
        /// NewDefaultConstructor
        /// </summary>
        internal CDtCommonStatusViewModel(CDtDocumentInformation i_DocumentInformation, CDtUndoRedoManager i_undoRedoManager, CDtSaveManager i_saveManager, CDtUtility i_utility, RequestCommunicationEditor i_requestCommunicationEditor, RequestUpdatePrintersCallback i_requestUpdatePrintersCallback, Int32 pageIndex, CDtClosedPrinterInformation printerInformation, bool i_IsSilentLaunch, System.Action i_prepareCanEditAction, Func<bool> isRibbonMinimizedFunc, Action i_launchedAction)
            : this()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonStatusViewModel..Ctor()");
                // The page-index guard delegate lets the document ask the current editing mode
                // before it switches pages. The mode manager behind that guard is created lazily
                // at the first query.
                this.DocumentViewModel = new CDtDocumentViewModel(i_DocumentInformation, new CanChangeCurrentPageIndexHandler(canChangeCurrentPageIndex), pageIndex, i_saveManager, i_undoRedoManager, printerInformation, i_requestUpdatePrintersCallback, i_utility, i_IsSilentLaunch);
                // The finish manager receives the launched callback, which it calls once the
                // editing view has finished displaying.
                this.m_CallFinishedEventManager = new CDtCallFinishedEventManager(this,i_launchedAction);

                //ViewModelClasses
                this.m_undoManager = i_undoRedoManager;
                // The undo manager and the utility have to be stored before CommonEditCommands is
                // built from them a few lines below.
                this.m_utility = i_utility;
                this.IsSilentLaunch = i_IsSilentLaunch;
                this.m_saveManager = i_saveManager;
                // ReadOnly and IsStarting are written to their fields directly, so no notification
                // is raised for them here. The other flags go through setters, which notify only
                // on a real change; of these, only DisplayedAnnotation becoming true does.
                this._ReadOnly = false;
                this._IsStarting = false;
                this.IsEnding = false;
                this.IsIrregularEnding = false;
                this.IsEditing = false;
                this.GuardingPane = false;
                this.LaunchFinished = false;
                this.DisplayedAnnotation = true;
                this.m_requestCommunicationEditor = i_requestCommunicationEditor;
                this.CommonEditCommands = new Command.CDtCommonEditCommands(this, this.m_undoManager,this.m_utility);

                // ドキュメントのプロパティ変更を検知する
                this.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChanged;

                // Init UserOperation
                this.UserOperation = CDtUserOperationKeeper.ReadUserOperation();

                // The stored user operation is adjusted in memory when the document has a library
                // path: both the last-saved and the last-exported cabinet paths are set to that
                // path. Nothing is written back to storage at this point.
                var wkLibraryFileData = i_DocumentInformation.DMSFileData;
                if (CDtDMSFileData.ExistLibraryFilePath(wkLibraryFileData))
                {
                    string wkLibraryPath = CDtDMSFileData.GetLibraryFilePath(wkLibraryFileData);
                    this.UserOperation.LastSavedCabinetPath = wkLibraryPath;
                    this.UserOperation.LastExportedCabinetPath = wkLibraryPath;
                }

                this.m_prepareCanEditAction = i_prepareCanEditAction;
                this.m_ImeManagerWrapper = new CDtImeManagerWrapper();
                this.m_isRibbonMinimizedFunc = isRibbonMinimizedFunc;

                // The edition flag is copied once at construction and has no public setter.
                this.IsStandardEdition = CDtCommonDefines.IsStandardEdition;

                this.PaneVisibilitySwitcher = new CDtPaneVisibilitySwitcher(this);
                this.IsExecutDeviceSettingChange = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCommonStatusViewModel..Ctor()");
            }
        }

        /// <summary>
        /// 起動処理が完了した時のハンドラ
        /// </summary>
        public void OnLaunchFinishedHandler(EventArgs e)
        {
            // The event argument is not used. The call only records the main-side "finished"
            // signal.
            this.m_CallFinishedEventManager.OnLaunchFinishedHandler();
        }

        /// <summary>
        /// フレームワーク側の起動処理が完了した時のハンドラ
        /// </summary>
        internal void OnFrameworkLaunchFinishedHandler()
        {
            this.m_CallFinishedEventManager.OnFrameworkLaunchFinishedHandler();
        }

        /// <summary>
        /// 編集操作開始可能になった時のハンドラ(CanEdit)
        /// </summary>
        public void OnCanEditHandler()
        {
            this.m_CallFinishedEventManager.OnCanEditHandler();
        }

        public void OnLaunchDisplayFinishedHandler()
        {
            this.m_CallFinishedEventManager.OnLaunchDisplayFinishedHandler();
        }

        internal void OnFrameworkLaunchDisplayFinishedHandler()
        {
            this.m_CallFinishedEventManager.OnFrameworkLaunchDisplayFinishedHandler();
        }
        
        /// <summary>
        /// 指定されたコマンドを設定する
        /// </summary>
        /// <param name="i_commandList">コマンドリスト列挙値</param>
        /// <param name="i_command">設定するコマンド</param>
        public void SetCommand(DtCommandList i_commandList, ICommand i_command)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonStatusViewModel.SetCommand", "Argument1 = {0} : Argument2 = {1}", i_commandList, i_command);
                // A null command is rejected. To empty a slot, ClearSettingCommands stores
                // DummyCommand instead.
                if (i_command == null)
                {
                    throw new System.ArgumentNullException("i_command");
                }
                // The key is the enum member's name, and any existing entry under that name is
                // overwritten.
                this.InternalProperty.CommandBindingsList[i_commandList.ToString()] = i_command;
            }
            catch
            {
                // Rethrows the exception unchanged. The finally block still logs the end of the
                // function.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCommonStatusViewModel.SetCommand");
            }
        }

        internal void ClearSettingCommands()
        {
            // Walks every DtCommandList value, so any member added to the enum later is reset as
            // well.
            foreach (DtCommandList commandList in Enum.GetValues(typeof(DtCommandList)))
            {
                this.SetCommand(commandList, CDtDefines.DummyCommand);
            }
        }

        /// <summary>
        /// 指定されたコマンド実行クラスを設定する
        /// </summary>
        public void SetMainWindowCommandExecutor(IDtSearchExecutor i_searchExecutor)
        {
            // Stores the search executor in the shared router, where other code can retrieve it.
            this.InternalProperty.SearchExecutor = i_searchExecutor;
        }

        /// <summary>
        /// 指定モードタブであるか？
        /// </summary>
        public bool IsCurrentEditMode(string i_modeKey)
        {
            return this.ModeManager.IsCurrentEditMode(i_modeKey);
        }

        /// <summary>
        /// 指定サイドペインタブがアクティブであるかを判定する
        /// </summary>
        public bool IsCurrentNavigationTabMode(string i_modeKey)
        {
            return this.ModeManager.IsCurrentNavigationTabMode(i_modeKey);
        }

        /// <summary>
        /// 現在のサイドペイン表示状態を返す
        /// </summary>
        public bool IsCurrentNavigationPaneVisible()
        {
            return this.ModeManager.IsCurrentNavigationPaneVisible();
        }
        
        /// <summary>
        /// 現在のドキュメントで保護モード以外のコマンドが実行できるか？
        /// </summary>
        public bool CanExecuteExceptProtectionMode()
        {
            // Starts from true and only ever narrows. Any of these gives false: no document, a
            // document neither opened nor created, zero pages, protection mode, an edit in
            // progress, or an import in progress.
            bool canExecute = true;
		
            try
            {
                if (this.DocumentViewModel != null)
                {
                    if (!this.DocumentViewModel.IsOpenOrCreate || this.DocumentViewModel.PageCount == 0 || this.DocumentViewModel.ProtectionMode)
                    {
                        canExecute = false;
                    }
                }
                else
                {
                    canExecute = false;
                }
				
                // 編集中・取込み中なら抜ける
                if (canExecute)
                {
                    // Reading ImportProcessor here creates that processor on the first call that
                    // gets this far.
                    if (this.IsEditing || this.ImportProcessor.IsImporting)
                    {
                        canExecute = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the checks is swallowed without logging, and the command is
                // reported as not executable.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>
        /// 取込み可能か
        /// </summary>
        public bool CanImport()
        {
            // The checks run in order: editing, full-screen mode, whether this is the top window,
            // and then the current mode's own rule. The last two are skipped once an earlier check
            // has failed, and an exception is logged and reported as false.
            bool canExecute = true;

            try
            {
                //編集中なら抜ける
                if (canExecute)
                {
                    if (this.IsEditing)
                    {
                        canExecute = false;
                    }
                }

                //フルスクリーンモードなら抜ける
                if (this.IsFullScreenMode)
                {
                    canExecute = false;
                }

                // トップレベルウインドウではないアクティブなウィンドウがないならば実行する
                if (canExecute)
                {
                    canExecute = CDtUIUtility.IsTopWindow();
                }

                // モードに応じて取込み可否の確認
                if (canExecute)
                {
                    canExecute = this.ModeManager.CurrentEditingMode.CanImport();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>
        /// エディタ通信設定要求を発効する
        /// </summary>
        /// <param name="i_editorComunicationData">エディタ通信設定データ</param>
        public void RequestCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
        {
            // When no request delegate was supplied, the request is dropped silently.
            if (this.m_requestCommunicationEditor != null)
            {
                this.m_requestCommunicationEditor(i_editorComunicationData);
            }
        }

        /// <summary>
        /// エディタ通信設定要求を受ける
        /// </summary>
        public void ReceiveCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
        {
            // Passes the incoming communication data to every subscriber of
            // CommunicationEditorReceived. With no subscribers nothing happens.
            if (this.CommunicationEditorReceived != null)
            {
                this.CommunicationEditorReceived(i_editorComunicationData);
            }
        }

        /// <summary>
        /// 保存成功時の処理
        /// </summary>
        internal void OnSaved(CDtSaveResult saveResult)
        {
            // Only a result carrying the Success flag clears ReadOnly, updates the cabinet paths
            // and raises Saved. A result with other flags set alongside Success still counts as
            // success.
            if (saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Success))
            {
                this.ReadOnly = false;
                // Compares the saved location with the document's current one. The
                // null-conditional chains pass null when any link is missing, and
                // updateUserOperation then does nothing.
                updateUserOperation(saveResult.DMSAccessData?.DMSFileData?.LibraryFileData, this.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData, this.UserOperation);
                if (this.Saved != null)
                {
                    this.Saved(this, new EventArgs());
                }
            }

            // The document view model is told of every save result, whether it succeeded or not.
            this.DocumentViewModel.OnSaved(saveResult);
        }

        /// <summary>
        /// Updates the cabinet paths when a save produced a library location. In-memory, both the
        /// last-saved and last-exported paths change; in storage, only the last-saved path changes.
        /// </summary>
        internal static void updateUserOperation(CDtLibraryFileData newlibraryFileData, CDtLibraryFileData currentLibraryFileData, CDtUserOperation ioUserOperation)
        {
            // Uses reference identity. Two distinct objects describing the same path still trigger
            // the update, while the very same instance is skipped.
            if (System.Object.ReferenceEquals(currentLibraryFileData, newlibraryFileData)==false
                && CDtDMSFileData.ExistLibraryFilePath(newlibraryFileData))
            {
                string wkLibraryPath = CDtDMSFileData.GetLibraryFilePath(newlibraryFileData);
                ioUserOperation.LastSavedCabinetPath = wkLibraryPath;
                ioUserOperation.LastExportedCabinetPath = wkLibraryPath;
                // The stored copy is re-read so that its other fields keep their persisted values.
                // Only LastSavedCabinetPath is written back, so the exported path changes in
                // memory only.
                CDtUserOperation wkUserOperation = CDtUserOperationKeeper.ReadUserOperation();
                wkUserOperation.LastSavedCabinetPath = wkLibraryPath;
                CDtUserOperationKeeper.WriteUserOperation(wkUserOperation);
            }
        }

        public event EventHandler BringIntoViewCurrentPage;
        /// <summary>
        /// Raises BringIntoViewCurrentPage with empty arguments when at least one handler is
        /// attached.
        /// </summary>
        public void OnBringIntoViewCurrentPage()
        {
            if (this.BringIntoViewCurrentPage != null)
            {
                this.BringIntoViewCurrentPage(this, new EventArgs());
            }
        }

        public event RequestCommunicationEditor CommunicationEditorReceived;

        public bool IsRibbonMinimized()
        {
            if (this.m_isRibbonMinimizedFunc != null)
            {
                return this.m_isRibbonMinimizedFunc();
            }
            else
            {
                CDtDefines.Logger.LogError("m_isRibbonMinimizedFunc is null");
                // A missing supplier is treated as a minimized ribbon.
                return true;
            }
        }
		#endregion

		#region Event Handling
		#region Child ViewModel Event Handlings
        private void documentViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsOutputting is handled. View updates are turned off while the document is
            // outputting and turned back on when it stops.
            if (e.PropertyName == "IsOutputting")
            {
                if (this.DocumentViewModel.IsOutputting)
                {
                    this.CanUpdateView = false;
                }
                else
                {
                    this.CanUpdateView = true;
                }
            }
        }

		#endregion //Child ViewModel Event Handlings

		#region Other Event Handlings

        /// <summary>
        /// 取込準備完了後のフレームワーク側のタスク処理済み通知イベントハンドラ
        /// </summary>
        private void appliedTemplateByImportLaunchEventHandler(object i_sender, EventArgs i_args)
        {
            // Clears the document's pending template-apply request once the framework side has
            // applied the template.
            if (this.DocumentViewModel != null)
            {
                this.DocumentViewModel.IsRequestingApplyTemplate = false;
            }
        }

        /// <summary>
        /// 取込みイベント
        /// </summary>
        private void readyImportingEventHandler(object i_sender, EventArgs i_args)
        {
            this.readyImport();
        }

        private void scanProcessingReadyScanEventHandler(object i_sender, EventArgs i_e)
        {
            this.readyImport();
        }

        /// <summary>
        /// Shared by import readiness and scan readiness. It commits the current edit, ignoring
        /// whether the mode cancelled, and then turns off page-collection change notifications on
        /// the document.
        /// </summary>
        private void readyImport()
        {
            this.FixEditing();

            if (this.DocumentViewModel != null)
            {
                this.DocumentViewModel.IsFirePropertyChangePages = false;
            }
        }

        /// <summary>
        /// ドキュメントページ編集を確定する
        /// </summary>
        internal bool FixEditing()
        {
            // Returns false only when the current editing mode answers Cancel. With no mode, or
            // any other result, the edit counts as committed.
            bool wkResult = true;
            if (this.ModeManager != null && this.ModeManager.CurrentEditingMode != null)
            {
                DtFixEditingResult wkFixResult = this.ModeManager.CurrentEditingMode.FixEditing();
                if (wkFixResult == DtFixEditingResult.Cancel)
                {
                    wkResult = false;
                }
            }

            return wkResult;
        }

        /// <summary>
        /// Allows the page change by default when there is no editing mode. Otherwise the current
        /// mode decides.
        /// </summary>
        private bool canChangeCurrentPageIndex()
        {
            bool wkResult = true;

            if (this.ModeManager != null && this.ModeManager.CurrentEditingMode != null)
            {
                wkResult = this.ModeManager.CurrentEditingMode.CanChangeCurrentPageIndex();
            }

            return wkResult;
        }
		#endregion Other Event Handlings
		#endregion

		#region IDisposable Members

        /// <summary>
        /// 公開用Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Everything is released in Dispose(true), so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonStatusViewModel.Dispose");
                // Children are released only on the Dispose() path. Called with disposing false,
                // this method only logs.
                if (disposing)
                {
                    if (this.m_ImeManagerWrapper != null)
                    {
                        this.m_ImeManagerWrapper.Dispose();
                        this.m_ImeManagerWrapper = null;
                    }

                    if (this._imageCreator!=null)
                    {
                        try
                        {
                            // Pending async tasks are cancelled before clean-up. A failure in
                            // either step is logged and does not stop the rest of the disposal.
                            this._imageCreator.CancelToAsyncTaskAll();
                            this._imageCreator.CleanUp();
                        }
                        catch(Exception e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }

                        this._imageCreator = null;
                    }

                    if (this._scanProcesser != null)
                    {
                        // CompleteScan has to be unhooked while the document view model still
                        // exists, because the handler is rebuilt from that instance. That is why
                        // this block runs before the document is released below.
                        if (this._documentViewModel != null)
                        {
                            this._scanProcesser.CompleteScan -= new EventHandler<CDtChangeEventArgs>(this._documentViewModel.CompleteImport);
                        }

                        this._scanProcesser.ReadyScanning -= scanProcessingReadyScanEventHandler;
                        this._scanProcesser.Dispose();
                        this._scanProcesser = null;
                    }

                    //ViewModelClasses
                    if (this._documentViewModel != null)
                    {
                        // Unhooks the property-change handler first, so that disposing the
                        // document cannot call back into this view model.
                        this._documentViewModel.PropertyChanged -= this.documentViewModelPropertyChanged;
                        this._documentViewModel.Dispose();
                        this._documentViewModel = null;
                    }

                    if (this._manuscriptWorkPaneViewModel != null)
                    {
                        this._manuscriptWorkPaneViewModel.Dispose();
                        this._manuscriptWorkPaneViewModel = null;
                    }

                    if (this._internalProperty != null)
                    {
                        this._internalProperty.Dispose();
                        this._internalProperty = null;
                    }

                    // The undo manager was passed in from outside, so it is only dereferenced and
                    // not disposed.
                    if (this.m_undoManager != null)
                    {
                        this.m_undoManager = null;
                    }

                    // Released after the scan processor, which was built holding a reference to
                    // this import processor.
                    if (this._importProcessor != null)
                    {
                        this._importProcessor.AppliedTemplate -= this.appliedTemplateByImportLaunchEventHandler;
                        this._importProcessor.ReadyImporting -= readyImportingEventHandler;
                        this._importProcessor.Dispose();
                        this._importProcessor = null;
                    }

                    if (this._OuterOutputIconManagerWrapper != null)
                    {
                        this._OuterOutputIconManagerWrapper.Dispose();
                        this._OuterOutputIconManagerWrapper = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown. The finally block still records the end of the
                // function.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCommonStatusViewModel.Dispose");
            }
        }

		#endregion

        #region 保存時・解除時・起動時に実行するイベント用Event


        /// <summary>
        /// 保存時に実行されるイベント
        /// </summary>
        internal event EventHandler<System.EventArgs> Saved;

        #endregion

        /// <summary>
        /// 起動時の完了がシングルタスクで実行されない問題へ対処するためのクラス
        /// </summary>
        private class CDtCallFinishedEventManager
        {
            /// <summary>
            /// Coordinates the launch signals from the main side and the framework side. Each
            /// signal sets its own flag, and the shared action runs only when both flags are set
            /// and the view model has not yet been marked finished.
            /// </summary>
            public CDtCallFinishedEventManager(CDtCommonStatusViewModel commonStatusViewModel,Action i_launchedAction)
            {
                this.m_CommonStatusViewModel = commonStatusViewModel;
                this.m_LaunchedCallback = i_launchedAction;
            }

            public void OnLaunchFinishedHandler()
            {
                // Records the main side's signal. The framework side's call sets the other flag,
                // and the two may arrive in either order.
                this.m_calledLaunchFinished = true;
                onLaunchFinished();
            }

            public void OnFrameworkLaunchFinishedHandler()
            {
                this.m_calledFrameworkLaunchFinished = true;
                onLaunchFinished();
            }

            /// <summary>
            /// Acts only on the first moment both flags are true. After LaunchFinished has become
            /// true, repeated signals fall through this check.
            /// </summary>
            private void onLaunchFinished()
            {
                // 本体とフレームワークの両方から呼ばれた時動作する
                if (!this.m_CommonStatusViewModel.LaunchFinished && this.m_calledLaunchFinished && this.m_calledFrameworkLaunchFinished)
                {
                    this.m_CommonStatusViewModel.GuardingPane = false;
                    this.m_CommonStatusViewModel.IsStarting = false;

                    // 編集操作が開始可能になった時点でマウスカーソルを未設定にしておく
                    Mouse.OverrideCursor = null;

                    // プレビュー画像抽出結果メッセージの表示を許可する
                    this.m_CommonStatusViewModel.DocumentViewModel.AllowShowPreparePrinterResultMessage();

                    // LaunchFinished is set before the deferred CanEdit replay below, so
                    // OnCanEditHandler sees the launch as finished and proceeds instead of
                    // deferring again.
                    this.m_CommonStatusViewModel.LaunchFinished = true;

                    // 無音起動の時は何もしない
                    // IMEの状態適用を行う
                    if (!this.m_CommonStatusViewModel.IsSilentLaunch)
                    {
                        this.m_CommonStatusViewModel.m_ImeManagerWrapper.ApplyImeState();
                    }

                    // A CanEdit signal that arrived before the launch finished was only
                    // remembered. It is replayed here, unless editing has already been enabled.
                    if (this.m_calledCanEdit && !this.m_CommonStatusViewModel.CanEdit)
                    {
                        this.OnCanEditHandler();
                    }
                }
            }

            /// <summary>
            /// 編集操作開始可能になった時のハンドラ(CanEdit)
            /// </summary>
            public void OnCanEditHandler()
            {
                //  起動処理が完了するまで無視する

                if (!this.m_CommonStatusViewModel.CanEdit)
                {
                    // Before the launch is finished, the call is only recorded in m_calledCanEdit.
                    // Once the launch is finished, the prepare action runs immediately.
                    if (this.m_CommonStatusViewModel.LaunchFinished)
                    {
                        CDtDefines.Logger.LogPerformance("#MeasuringPoint_OnCanEdit");

                        if (this.m_CommonStatusViewModel.m_prepareCanEditAction != null)
                        {
                            this.m_CommonStatusViewModel.m_prepareCanEditAction();
                        }

                        // 無音起動の時は何もしない
                        // 編集操作時の動作を行う
                        if (!this.m_CommonStatusViewModel.IsSilentLaunch)
                        {
                            this.m_CommonStatusViewModel.CanEdit = true;

                            // 編集操作開始前の処理が終了した時点で、バックグラウンドで残りの処理を行う
                            Thread wkThread = new Thread(() => this.onCanEditAfterExecuteAsync());
                            // The follow-up work runs on a separate STA thread, so the caller
                            // returns as soon as CanEdit is raised.
                            wkThread.SetApartmentState(ApartmentState.STA);
                            wkThread.Start();
                        }
                    }
                    else
                    {
                        this.m_calledCanEdit = true;
                    }
                }
            }

            /// <summary>
            /// 編集操作開始可能になった後に実行される処理
            /// </summary>
            /// <remarks>
            /// このメソッドは別スレッドで実行される
            /// </remarks>
            private void onCanEditAfterExecuteAsync()
            {
                // Any exception on this worker thread is logged here instead of escaping the
                // thread.
                try
                {
                    this.m_CommonStatusViewModel.DocumentViewModel.onCanEditAfterExecuteAsync();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogError("最近使用したファイルが正しく表示されていない可能性があります");
                    CDtDefines.LogErrorException(ex);
                }
            }

            public void OnLaunchDisplayFinishedHandler()
            {
                // Records the main side's display-finished signal. Either side may arrive first.
                this.m_calledLaunchDisplayFinished = true;
                onLaunchDisplayFinished();
            }

            public void OnFrameworkLaunchDisplayFinishedHandler()
            {
                this.m_calledFrameworkLaunchDisplayFinished = true;
                onLaunchDisplayFinished();
            }

            /// <summary>
            /// When both display signals are in and the flag is still false, the remaining work is
            /// queued on the calling thread's dispatcher.
            /// </summary>
            private void onLaunchDisplayFinished()
            {
                // 本体とフレームワークの両方から呼ばれた時動作する
                if (this.m_calledLaunchDisplayFinished && this.m_calledFrameworkLaunchDisplayFinished && !this.m_CommonStatusViewModel.LaunchDisplayFinished)
                {
                    CDtDefines.Logger.LogPerformance("#MeasuringPoint_onLaunchDisplayFinished");

                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        // Checked again inside the callback, because a repeated signal before the
                        // first callback runs would queue a second callback. This check keeps the
                        // work to a single run.
                        if (!this.m_CommonStatusViewModel.LaunchDisplayFinished)
                        {
                            this.m_CommonStatusViewModel.LaunchDisplayFinished = true;

                            // Document follow-up work and the loading of font names run on their
                            // own STA thread, while the launched callback runs on the dispatcher
                            // thread.
                            Thread wkThread = new Thread(() => this.onLaunchDisplayFinishedAfterExecuteAsync());
                            wkThread.SetApartmentState(ApartmentState.STA);
                            wkThread.Start();

                            //CALLBACK:編集時ビューの起動が完了した際に呼ばれるメソッド
                            if (this.m_LaunchedCallback != null)
                            {
                                // The launched callback from the constructor is called at most
                                // once, after LaunchDisplayFinished has been set.
                                this.m_LaunchedCallback();
                            }
                        }
                    }));
                }
            }

            /// <summary>
            /// 起動が完了した後の処理の完了処理を行う
            /// </summary>
            /// <remarks>
            /// このメソッドは別スレッドで実行される
            /// </remarks>
            private void onLaunchDisplayFinishedAfterExecuteAsync()
            {
                try
                {
                    this.m_CommonStatusViewModel.DocumentViewModel.onLaunchDisplayFinishedAfterExecuteAsync();

                    // Fetches the supported font names on this background thread. A failure here
                    // is only logged.
                    CDtPDFDocument.GetSupportFontNames(); // サポートしているフォント一覧を取得
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            /// <summary>
            /// Callback supplied by the constructor's caller. It may be null.
            /// </summary>
            Action m_LaunchedCallback;
            private CDtCommonStatusViewModel m_CommonStatusViewModel;
            /// <summary>
            /// The five flags below record which signals have arrived. Once set they are never
            /// reset, so each handshake can complete only once.
            /// </summary>
            private bool m_calledFrameworkLaunchFinished;
            private bool m_calledLaunchFinished;
            private bool m_calledCanEdit;
            private bool m_calledLaunchDisplayFinished;
            private bool m_calledFrameworkLaunchDisplayFinished;
        }
	}
}
