/*
 * Keeps the UI-side state of one document in step with a document model that is reached only
 * through that model's own task scheduler. Each model access is wrapped in an Action and passed to
 * CDtModelTaskFactory.RunNew with the model's TaskScheduler, and values written inside the action
 * are read back after the call returns. Model change notifications arrive through a relay command
 * installed in the constructor and update the page list, the current page and the saved state;
 * UI-bound parts are queued on the dispatcher captured at construction. Setting IsOpenOrCreate to
 * true rebuilds Pages from the model and picks the startup page. Two property-changed controllers,
 * switched by PageDisableCount and IsFirePropertyChangePages, mute page and selection
 * notifications during bulk changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// View model for one document window: it holds the page view models, the current and selected
    /// pages, the editable state and the saved-file details, and turns model change events into
    /// updates of these.
    /// </summary>
    [CLSCompliant(false)]
	public class CDtDocumentViewModel : CDtDocumentViewModelBase, IDisposable
	{
		private const string LOG_CLASS_NAME = "CDtDocumentViewModel";

		/// <summary>
		/// Dispatcher captured at the end of the constructor; work that must run on the UI thread
		/// is posted through it, and that work is skipped while it is null.
		/// </summary>
		private System.Windows.Threading.Dispatcher _uiDispatcher;
		/// <summary>
		/// Produces names for new documents in CreateDocument; it is disposed and set to null in
		/// Dispose.
		/// </summary>
		private CDtDocumentNameCreator m_documentNameCreator;
		/// <summary>
		/// Receives change notifications but is only used to clear the undo buffer after insert or
		/// add-move imports.
		/// </summary>
		private CDtUndoRedoManager m_undoRedoManager;
		/// <summary>
		/// When true, the model change command is never installed and CreateDocument uses a fixed
		/// name instead of the name creator.
		/// </summary>
		private bool m_IsSilentLaunch;
		/// <summary>
		/// Flags of image warnings already shown; ShowDocumentImageWarning reads it so the message
		/// for a flag is shown at most once per view model.
		/// </summary>
		private DtImageWarning m_imageWarning;

		internal event EventHandler PreviewCloseEventHandler;

		/// <summary>
		/// ビュー表示モードを示す変数<para />
		/// ビュー表示モードはスクリプト生成、ドキュメント保護中を含みます
		/// </summary>
		private bool _viewMode;

		/// <summary>
		/// プロテクトモードの時はtureを返却する<para />
		/// 何かしらのプロテクト(IWBファイルからPDF、PDF印刷、セキュリティ設定変更)実施中を含みます。<para />
		/// </summary>
		private bool _protectionMode;

		/// <summary>
		/// 司令塔Coreで定義したインタフェースメソッドを呼び出すのが面倒なので置いてある
		/// </summary>
		CanChangeCurrentPageIndexHandler m_canChangeCurrentPageIndexHandler;

		/// <summary>
		/// File name part of SaveFilePath, or the model's document name when SaveFilePath gives no
		/// name.
		/// </summary>
		private string _documentName;

		/// <summary>
		/// 背景画像にて更新時刻を監視している変数です。
		/// </summary>
		private System.DateTime _fileUpdateTime;

		/// <summary>
		/// Mirrors the model's IsEncryptionDocument; it is refreshed by
		/// reflectDocumentInfoByDocumentModel.
		/// </summary>
		bool _hasPassword;

		/// <summary>
		/// アップロード時にテンプレートの同一チェック要求があることを示す変数<para />
		/// 【補足説明】<para />
		/// 意図としては「背景表示モード」から「付加印刷」へ要求を上げるためのもの<para />
		/// が発生していた。<para />
		/// しかし、データを2つ持っていることになるため使用しないこと。<para />
		/// </summary>
		bool _isRequestingApplyTemplate;

		/// <summary>
		/// Set from the model only while the model is open; it is one of the three conditions that
		/// make EditableDocument false.
		/// </summary>
		bool _isPdfCertifiedDocument;

		/// <summary>
		/// Last change argument passed to notifyDocumentChange; it stays null until the first model
		/// notification.
		/// </summary>
		Selnevel.elroVo.DocumentModel.Common.CDtChangeEventArgs _lastNotifyDocumentChange;
		/// <summary>
		/// Controller shared by Pages and every page view model it creates; its
		/// FirePropertyChangeFlag is driven by changePageDisableCount.
		/// </summary>
		Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtPropertyChangedEventController _pageViewModelPropertyChangedController = new Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtPropertyChangedEventController();
		/// <summary>
		/// Controller shared by this view model and SelectedPageIndexs; it is muted while
		/// PageDisableCount is above zero.
		/// </summary>
		Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtPropertyChangedEventController _currentPageAndSelectedPageIndexPropertyChangedController = new Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtPropertyChangedEventController();
		/// <summary>
		/// Page to show after opening; -1 means none, and values at or beyond PageCount are
		/// ignored.
		/// </summary>
		int _startupPageIndex = -1;

		/// <summary>
		/// Starts as true so that the constructor's assignment to false counts as a change and
		/// starts DocumentModelAccessDisabled.
		/// </summary>
		bool _isOpenOrCreate = true;

		/// <summary>
		/// 現在のページのViewModel<para />
		/// 主にDocumentWindowを表示するときに使用する<para />
		/// </summary>
		private CDtPageViewModel _currentPage;

		/// <summary>
		/// Created lazily by the Pages getter, which also attaches the collection-changed handler
		/// and the listener.
		/// </summary>
		private Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtObservableCollection<CDtPageViewModel> _pages;

		/// <summary>
		/// Created lazily by the SelectedPageIndexs getter; SetCurrentAndSelectPages replaces it
		/// with a new collection rather than editing it.
		/// </summary>
		private Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtObservableCollection<int> _selectedPageIndexs;

		/// <summary>
		/// ドキュメント修正ファイルが編集可能かどうか
		/// </summary>
		private bool _editableDocument = true;

		/// <summary>
		/// -1 means no current page; CorrectCurrentPageIndex replaces it with 0 once pages exist.
		/// </summary>
		private int _currentPageIndex = -1;

		/// <summary>
		/// Combined with PageDisableCount in changePageDisableCount; page notifications fire only
		/// when this is true and the count is zero.
		/// </summary>
		bool _isFirePropertyChangePages;
		/// <summary>
		/// Number of outstanding DisablePagePropertyChanged calls; expected never to go below zero.
		/// </summary>
		int _pageDisableCount;

		/// <summary>
		/// ドキュメントモデルの変更を通知するコマンド
		/// </summary>
		private ICommand _notifyDocumentChangeCommand;

		/// <summary>
		/// ドキュメントモデルの変更後、開始時の処理より先に各フォームにイベント通知を行うコマンド<para />
		/// 通常は追加しないが、開始時の遅延を避けるため、RibbonWindows等で使用する<para />
		/// </summary>
		IList<ICommand> _notifyDocumentOpenCommandList;

		/// <summary>
		/// Takes the startup page index and the handler that later decides whether CurrentPageIndex
		/// may change; a null handler makes CurrentPageIndex impossible to change.
		/// </summary>
		internal CDtDocumentViewModel(
			CDtDocumentInformation i_DocumentInformation,
			CanChangeCurrentPageIndexHandler i_canChangeCurrentPageIndexHandler,
			int i_pageIndex,
			CDtSaveManager i_saveManager,
			CDtUndoRedoManager i_undoRedoManager,
			CDtClosedPrinterInformation i_printerInformation,
			RequestUpdatePrintersCallback i_requestUpdatePrintersCallback,
			CDtUtility i_utility,
			bool i_IsSilentLaunch)
			: base(
			i_DocumentInformation,
			i_saveManager,
			i_printerInformation,
			i_requestUpdatePrintersCallback,
			i_utility,
			i_IsSilentLaunch)
		{
			// Log start and end always pair up because the end call is in finally; exceptions
			// still leave the constructor.
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtDocumentViewModel");

				// 新規生成とみなして初期化処理を行う
				this.Initialiize(this._currentPageAndSelectedPageIndexPropertyChangedController);
				// Watching this controller's FirePropertyChangeFlag lets the base class react when
				// selection notifications are muted or resumed.
				System.ComponentModel.PropertyChangedEventManager.AddListener(this._currentPageAndSelectedPageIndexPropertyChangedController, this, "FirePropertyChangeFlag");
				// Copies the page controller's current flag; if it differs from the default false,
				// the setter runs changePageDisableCount right away.
				this.IsFirePropertyChangePages = this._pageViewModelPropertyChangedController.FirePropertyChangeFlag;

				// Changing from the initial true to false starts DocumentModelAccessDisabled
				// without building pages; pages are built only when the value is later set back to
				// true.
				this.IsOpenOrCreate = false;
				this.m_undoRedoManager = i_undoRedoManager;

				// i_DocumentInformation.SaveFilePath が nullの場合、SaveFilePathへ代入する際に例外が発生するため、
				// nullの場合は "" を代入する。 PDFメーカー供給品では入ってこない想定だが、共通にいれておく。
				if(i_DocumentInformation.SaveFilePath == null)
				{
					this.SaveFilePath = "";
				}
				else
				{
					this.SaveFilePath = i_DocumentInformation.SaveFilePath;
				}

				// Path.GetFileName of an empty path returns an empty name, so a new document has
				// no name until reflectDocumentInfoByDocumentModel falls back to the model's name.
				this._documentName = Path.GetFileName(this.SaveFilePath);
				this.HasPassword = false;
				this._viewMode = false;

				this._startupPageIndex = i_pageIndex;

				this._fileUpdateTime = DateTime.MinValue;

				this.m_canChangeCurrentPageIndexHandler = i_canChangeCurrentPageIndexHandler;

				m_documentNameCreator = new CDtDocumentNameCreator();

				this.m_IsSilentLaunch = i_IsSilentLaunch;

				// The model's NotifyChangeCommand is assigned inside the model's scheduler, like
				// every other model access here; in silent launch no change notifications reach
				// this view model.
				if(m_IsSilentLaunch == false)
				{
                    // モデル側変更通知ハンドラの設定
                    var action = new Action(() =>
                    {
                        DocumentModel.NotifyChangeCommand = notifyDocumentChangeCommand;
                    });
                    CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, action);
                }
                this._uiDispatcher = CDtUIUtility.GetDispatcher();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDocumentViewModel");
			}
		}

		public string DocumentName { get { return _documentName; } }

		public string DocumentNameWithoutExtension
		{
			get
			{
				string result = "";

				if(!string.IsNullOrEmpty(this._documentName))
				{
					result = System.IO.Path.GetFileNameWithoutExtension(this._documentName);
				}

				return result;
			}
		}

		internal System.DateTime FileUpdateTime
		{
			get { return this._fileUpdateTime; }
		}

		/// <summary>
		/// Reports zero while the document is not open or the model is missing, even if Pages still
		/// holds items.
		/// </summary>
		public int PageCount
		{
			get
			{
				var result = 0;

				if((this.DocumentModel != null) &&
				   this.IsOpenOrCreate)
				{
					result = this.Pages.Count();
				}

				return result;
			}
		}

		/// <summary>
		/// ドキュメントのオープン・新規作成中かどうか
		/// </summary>
		public bool IsOpenOrCreate
		{
			get { return this._isOpenOrCreate; }
			// Order matters: the field is set before notifyDocumentCreateOrOpen so that PageCount
			// inside it already counts pages, and pages are built before listeners hear
			// IsOpenOrCreate.
			set
			{
				if(this._isOpenOrCreate != value)
				{
					this._isOpenOrCreate = value;
					if(this._isOpenOrCreate)
					{
						this.notifyDocumentCreateOrOpen(null);
					}
					this.NotifyPropertyChanged("IsOpenOrCreate");

					if(!this._isOpenOrCreate)
					{
						// Closing starts the access-disabled state; opening ends it, so every
						// true/false change pairs one Start with one End.
						this.DocumentModelAccessDisabled.Start();
					}
					else
					{
						this.DocumentModelAccessDisabled.End();
					}
				}
			}
		}

		/// <summary>
		/// アップロード時にテンプレートの同一チェック要求があることを示す変数<para />
		/// 【補足説明】<para />
		/// 意図としては「背景表示モード」から「付加印刷」へ要求を上げるためのもの<para />
		/// が発生していた。<para />
		/// しかし、データを2つ持っていることになるため使用しないこと。<para />
		/// </summary>
		public bool IsRequestingApplyTemplate
		{
			get { return this._isRequestingApplyTemplate; }
			set
			{
				if(this._isRequestingApplyTemplate != value)
				{
					this._isRequestingApplyTemplate = value;
					this.NotifyPropertyChanged("IsRequestingApplyTemplate");
				}
			}
		}

		/// <summary>
		/// 該当ドキュメントがPDF原紙であれば、TRUEを返却する<para />
		/// </summary>
		public bool IsPdfCertifiedDocument
		{
			get { return this._isPdfCertifiedDocument; }
			private set
			{
				if(this._isPdfCertifiedDocument != value)
				{
					this._isPdfCertifiedDocument = value;
					this.NotifyPropertyChanged("IsPdfCertifiedDocument");
				}
			}
		}

		/// <summary>
		/// ビュー表示モードかどうか<para />
		/// 【補足】<para />
		/// ビュー表示モードはスクリプト生成、ドキュメント保護中を含みます<para />
		/// </summary>
		public bool ViewMode
		{
			get { return _viewMode; }
			set
			{
				// Only turning the mode on recomputes EditableDocument; turning it off leaves
				// EditableDocument as it is until updateEditableDocument runs again, for example
				// from reflectDocumentInfoByDocumentModel.
				if(_viewMode != value)
				{
					_viewMode = value;
					if(_viewMode)
					{
						updateEditableDocument();
					}
					NotifyPropertyChanged("ViewMode");
				}
			}
		}

		/// <summary>
		/// プロテクトモード中かどうか<para />
		/// 【補足】<para />
		/// 何かしらのプロテクト(IWBファイルからPDF、PDF印刷、セキュリティ設定変更)実施中を含みます。<para />
		/// </summary>
		public bool ProtectionMode
		{
			get { return _protectionMode; }
			set
			{
				// As with ViewMode, only switching on recomputes EditableDocument, but printer
				// change permission is updated in both directions through setChnagePrinterEnable.
				if(_protectionMode != value)
				{
					_protectionMode = value;
					if(_protectionMode)
					{
						updateEditableDocument();
					}
					NotifyPropertyChanged("ProtectionMode");
					setChnagePrinterEnable();
				}
			}
		}
		
		/// <summary>
		/// ドキュメントがEditableのどうか<para />
		/// 【Editable値】<para />
		/// PDF原紙/ビュー表示モード/プロテクト中はFALSE<para />
		/// </summary>
		public bool EditableDocument
        {
			get
			{
				return _editableDocument;
			}
			
			private set
			{
				if(_editableDocument != value )
				{
					_editableDocument = value;
					NotifyPropertyChanged("EditableDocument");
				}
			}
		}
			
		/// <summary>
		/// 該当ドキュメントがパスワード保留をかけているかどうか
		/// </summary>
		internal bool HasPassword
		{
			get
			{
				return _hasPassword;
			}
			
			set
			{
				if(_hasPassword != value )
				{
					_hasPassword = value;
					NotifyPropertyChanged("HasPassword");
				}
			}
		}

        /// <summary>
        /// 最近発生した通知のドキュメント変更イベント引数
        /// </summary>
        public Selnevel.elroVo.DocumentModel.Common.CDtChangeEventArgs LastNotifyDocumentChange
		{
			get
			{
				return this._lastNotifyDocumentChange;
			}
		}

		/// <summary>
		/// 現在アクティブなページのインデックス
		/// </summary>
		public int CurrentPageIndex
		{
			get { return this._currentPageIndex; }
			private set
			{
				// The value is kept only when it differs, a handler exists and the handler allows
				// it; otherwise the call is silently ignored and CurrentPage stays as it was.
				if((!object.Equals(this._currentPageIndex, value))
					&& this.m_canChangeCurrentPageIndexHandler != null)
				{
					if(this.m_canChangeCurrentPageIndexHandler())
					{
						this._currentPageIndex = value;
						// An out-of-range index such as -1 yields a null CurrentPage while the
						// index itself is still stored.
						this.CurrentPage = getPageViewModel(this.Pages, value);
						this.OnNotifyPropertyChanged("CurrentPageIndex");
					}
				}
			}
		}

		/// <summary>
		/// 現在のページのViewModel
		/// </summary>
		public CDtPageViewModel CurrentPage
		{
			get { return this._currentPage; }
			private set
			{
				if(!object.Equals(this._currentPage, value))
				{
					this._currentPage = value;
					NotifyPropertyChanged("CurrentPage");
				}
			}
		}

		public CDtObservableCollection<CDtPageViewModel> Pages
		{
			get
			{
				if(this._pages == null)
				{
					this._pages = new CDtObservableCollection<CDtPageViewModel>(this._pageViewModelPropertyChangedController);
					this._pages.CollectionChanged += pagesCollectionChanged;
					System.ComponentModel.PropertyChangedEventManager.AddListener(this._pageViewModelPropertyChangedController, this._pages, "FirePropertyChangeFlag");
				}

				return this._pages;
			}
			private set
			{
				// Handlers and listeners move from the old collection to the new one before the
				// field is replaced, so only one collection is wired at a time.
				if(!object.Equals(this._pages, value))
				{
					this._pages.CollectionChanged -= pagesCollectionChanged;
					System.ComponentModel.PropertyChangedEventManager.RemoveListener(this._pageViewModelPropertyChangedController, this._pages, "FirePropertyChangeFlag");
					value.CollectionChanged += pagesCollectionChanged;
					System.ComponentModel.PropertyChangedEventManager.AddListener(this._pageViewModelPropertyChangedController, value, "FirePropertyChangeFlag");
					this._pages = value;
					NotifyPropertyChanged("Pages");
				}
			}
		}

		public CDtObservableCollection<int> SelectedPageIndexs
		{
			get
			{
				if(this._selectedPageIndexs == null)
				{
					this._selectedPageIndexs = new CDtObservableCollection<int>(this._currentPageAndSelectedPageIndexPropertyChangedController);
					System.ComponentModel.PropertyChangedEventManager.AddListener(this._currentPageAndSelectedPageIndexPropertyChangedController, this._selectedPageIndexs, "FirePropertyChangeFlag");
				}

				return this._selectedPageIndexs;
			}
			set
			{
				// Reference comparison means a new collection with the same contents is still
				// treated as a change and rewired.
				if(!object.ReferenceEquals(this._selectedPageIndexs, value))
				{
					System.ComponentModel.PropertyChangedEventManager.RemoveListener(this._currentPageAndSelectedPageIndexPropertyChangedController, this._selectedPageIndexs, "FirePropertyChangeFlag");
					System.ComponentModel.PropertyChangedEventManager.AddListener(this._currentPageAndSelectedPageIndexPropertyChangedController, value, "FirePropertyChangeFlag");
					this._selectedPageIndexs = value;
					OnNotifyPropertyChanged("SelectedPageIndexs");
				}
			}
		}

		public bool IsFirePropertyChangePages
		{
			get
			{
				return this._isFirePropertyChangePages;
			}
			set
			{
				// Any change reruns changePageDisableCount, so resuming page notifications takes
				// effect only if PageDisableCount is also zero.
				if(!object.Equals(this._isFirePropertyChangePages, value))
				{
					this._isFirePropertyChangePages = value;
					this.changePageDisableCount();
				}
			}
		}

		/// <summary>
		/// True while SetCurrentAndSelectPages or changePageDisableCount is running, so listeners
		/// can tell these bulk updates apart from single edits.
		/// </summary>
		public bool IsChangingCurrentAndSelectedPages { get; private set; }
		
		/// <summary>
		/// ドキュメントオープン時に通知するコマンドのリストを取得します。<para />
		/// 通常は追加しないが、開始時の遅延を避けるため、RibbonWindows等で使用する<para />
		/// </summary>
		public IList<ICommand> NotifyDocumentOpenCommandList
		{
			get
			{
				if(this._notifyDocumentOpenCommandList == null)
				{
					this._notifyDocumentOpenCommandList = new List<ICommand>();
				}
				return this._notifyDocumentOpenCommandList;
			}
		}

		/// <summary>
		/// ドキュメントモデルの変更を通知するコマンド
		/// </summary>
		private ICommand notifyDocumentChangeCommand
		{
			get
			{
				if(this._notifyDocumentChangeCommand == null)
				{
					// Created once and reused; the constructor hands this same instance to the
					// model.
					this._notifyDocumentChangeCommand = new CDtRelayCommand(documentModelNotifyChangeExcute, canDocumentModelNotifyChangeExcute);
				}
				return this._notifyDocumentChangeCommand;
			}
		}

		/// <summary>
		/// ドキュメント変更を通知します
		/// </summary>
		/// <param name="i_parameter">ドキュメント変更イベント引数</param>
		private void documentModelNotifyChangeExcute(object i_parameter)
		{
			// Updates this view model first, then forwards the argument to each registered extra
			// command whose CanExecute allows it.
			this.notifyDocumentChange(i_parameter);
			foreach(var command in this.NotifyDocumentChangeCommandList)
			{
				if(command.CanExecute(i_parameter))
				{
					command.Execute(i_parameter);
				}
			}
			// After launch display has finished, printer resources are released at background
			// priority, but only if no output is running when that queued work executes.
			if(this.IsLaunchDisplayFinished &&
			   (this._uiDispatcher != null))
			{
				this._uiDispatcher.BeginInvoke(
				new Action(() =>
				{
					if(this.IsOutputting == false)
					{
						this.ReleasePrinterResource();
					}
				}), DispatcherPriority.Background);
			}
		}

		/// <summary>
		/// ドキュメント変更を通知します
		/// </summary>
		/// <param name="parameter">ドキュメント変更イベント引数</param>
		private void notifyDocumentChange(object parameter)
		{
			// Arguments of another type are ignored entirely, including the page update at the
			// end.
			var args = parameter as Selnevel.elroVo.DocumentModel.Common.CDtChangeEventArgs;

			if(args != null)
			{
				this._lastNotifyDocumentChange = args;
				int maxPrintCopy = 0;
				// The maximum copy count is read here, before dispatching, so the queued UI work
				// uses a captured value instead of touching the model.
				if(args.IsChangedPrinter)
				{
					maxPrintCopy = DocumentModel.GetMaxCopies();
				}
				
				if(this._uiDispatcher != null)
				{
					this._uiDispatcher.BeginInvoke(
					new Action(() =>
					{
						// Insert and add-move imports cannot be undone, so the undo buffer is
						// emptied and the document is marked modified outside undo/redo.
						if((args.ImportMode == DtImportMode.INSERT) || (args.ImportMode == DtImportMode.ADD_MOVE_EXECUTION))
						{
							if(this.m_undoRedoManager != null)
							{
								this.m_undoRedoManager.ClearBuffer();
							}
							if(this.SaveManager != null)
							{
								this.SaveManager.ModifiedExceptUndoRedo();
								this.SaveManager.SetHasInfoOfOnlyIwbScope();
							}
						}

						// DeviceChangedをチェックすると、他の要素のコレクションが更新されるので、先に処理する
						CheckDeviceChange(args, maxPrintCopy);

						if(args.IsChangedSettingsByOutputPrint)
						{
						   if(this.SaveManager != null)
						   {
							   this.SaveManager.ModifiedExceptUndoRedo();
						   }
					   }
					}));

				}

				// Page updates run on the calling thread right away, so they can finish before the
				// dispatched UI work above has run.
				if(args.PageSettingsList != null)
				{
					this.UpdatePages(args.PageSettingsList);
				}
			}
		}

		/// <summary>
		/// ドキュメント変更を通知できるかどうか
		/// </summary>
		/// <param name="i_parameter">未使用</param>
		/// <returns>
		/// bool
		/// true:ドキュメント変更を通知できる
		/// false:ドキュメント変更を通知できない
		/// </returns>
		private bool canDocumentModelNotifyChangeExcute(object i_parameter)
		{
			// Returns true only when at least one extra command is registered; the handler's own
			// update does not count.
			return this.NotifyDocumentChangeCommandList.Count > 0;
		}

		/// <summary>
		/// ドキュメント作成時またはオープン直後の処理<para />
		/// Pagesの初期化を行う
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void notifyDocumentCreateOrOpen(object parameter)
		{
			// Document info is read first so that SaveFilePath and the open state are current
			// before the file time is taken.
			this.reflectDocumentInfoByDocumentModel();
			RefrectFileUpdateTime("notifyDocumentCreateOrOpen");

			// ドキュメントのページ状態からページViewModelをすべて作成し、
			// CDtObservableCollectionの登録を行う
			this.initializePages();

			// The startup page is applied only when it lies within 0 to PageCount-1; otherwise
			// CorrectCurrentPageIndex picks page 0 if the index is still -1.
			if(0 <= this._startupPageIndex)
			{
				if(this._startupPageIndex < this.PageCount)
				{
					this.SetCurrentPageWithSelectPage(this._startupPageIndex);
				}
			}

			this.CorrectCurrentPageIndex();
		}

		#region Editable判定

		/// <summary>
		/// EditableDocument is false when any of certified PDF, view mode or protection mode is on,
		/// and true only when all three are off.
		/// </summary>
		void updateEditableDocument()
		{
			//PDF原紙/ビュー表示モード/プロテクト中
			if(
			    this.IsPdfCertifiedDocument ||
			    this.ViewMode ||
			    this.ProtectionMode)
			{
				this.EditableDocument = false;
			}
			else
			{
				this.EditableDocument = true;
			}
		}

		#endregion

		/// <summary>
		/// Returns null for any index outside the list, including -1 and an empty list.
		/// </summary>
		private static CDtPageViewModel getPageViewModel(IList<CDtPageViewModel> i_pageList, int i_index)
		{
			CDtPageViewModel result = null;
			if(0 <= i_index && i_index < i_pageList.Count)
			{
				result = (i_pageList[i_index]);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// [OnDocumentCreateOrOpen]にて実行される処理<para />
		/// 
		/// Pagesの初期化を行う
		/// </summary>
		private void initializePages()
		{
			// データを読む側は影響がないから先に１つにしておく
			var tempList = new List<CDtPageViewModel>();
			// Page view models are created inside the model's scheduler into a local list, and the
			// list is copied into Pages on the calling thread afterwards.
			var action = new Action(() =>
			{
				// ドキュメントのページ状態からページViewModelをすべて作成し、
				// CDtObservableCollectionの登録を行う
				int count = this.DocumentModel.GetPageCount();
				for(int i = 0; i < count; i++)
				{
					var pageViewModel = CDtPageViewModel.Create(
						this.DocumentModel, this._pageViewModelPropertyChangedController, i, false);
					tempList.Add(pageViewModel);
				}
			});
			CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, action);

			// ObservableCollectionの処理が増えるので、ClearしてからAddする
			Pages.Clear();
			foreach(var item in tempList)
			{
				Pages.Add(item);
			}
		}

		/// <summary>
		/// イベント通知<para />
		/// Page変更通知<para />
		/// 通知したEventArgsに応じてページインデックスが変化する可能性がある
		/// 現在ページが変わった可能性があるならばCurrentPageを通知する
		/// </summary>
		private void pagesCollectionChanged(
			object i_sender,
			System.Collections.Specialized.NotifyCollectionChangedEventArgs i_e)
		{
			// Only CurrentPage is refreshed here; CurrentPageIndex keeps its number, so after an
			// insert before the current page CurrentPage shows whichever page now sits at that
			// index.
			var isCurrentPageAffected = false;
			switch(i_e.Action)
			{
			case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				// Example: with the current index at 3, an add at 2 or 3 shifts the page at index
				// 3, while an add at 4 leaves it alone.
				if(i_e.NewStartingIndex <= this.CurrentPageIndex)
				{
					isCurrentPageAffected = true;
				}
				break;
			case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
				if(i_e.NewStartingIndex <= this.CurrentPageIndex
					&& i_e.OldStartingIndex <= this.CurrentPageIndex)
				{
					isCurrentPageAffected = false;
				}
				if(i_e.NewStartingIndex <= this.CurrentPageIndex)
				{
					isCurrentPageAffected = true;
				}
				if(i_e.OldStartingIndex <= this.CurrentPageIndex)
				{
					isCurrentPageAffected = true;
				}
				break;
			case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				if(i_e.OldStartingIndex <= this.CurrentPageIndex)
				{
					isCurrentPageAffected = true;
				}
				break;
			case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
				// A replace changes only the item at its own index, so only an exact match
				// matters.
				if(i_e.NewStartingIndex == this.CurrentPageIndex)
				{
					isCurrentPageAffected = true;
				}
				break;
			case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
				// A reset such as Clear can change any position, so CurrentPage is always
				// re-fetched.
				isCurrentPageAffected = true;
				break;
			}
			if(isCurrentPageAffected)
			{
				this.CurrentPage = getPageViewModel(this.Pages, this.CurrentPageIndex);
			}
		}

		private void setChnagePrinterEnable()
		{
			// Printer changes are blocked while protection mode is on and allowed otherwise.
			if(this.ProtectionMode)
			{
				this.IsChangedPrinterEnable = false;
			}
			else
			{
				this.IsChangedPrinterEnable = true;
			}
		}

		internal void OnSaved(CDtSaveResult saveResult)
		{
			// Refreshes DocumentFilePath from the model before the success branch copies it into
			// SaveFilePath.
			this.reflectDocumentInfoByDocumentModel();
			this.RefrectFileUpdateTime("OnSaved");

			// HasFlag means a result that also carries other flags still counts as success.
			if(saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Success))
			{
				this.SaveFilePath = this.DocumentFilePath;
				this._documentName = Path.GetFileName(this.SaveFilePath);
				// Called again because SaveFilePath may have just changed, so the stored time
				// belongs to the newly saved file.
				this.RefrectFileUpdateTime("OnSaved");
				this.IsCreateDocument = false;

				this.baseOnSaved(saveResult);
			}
		}

		/// <summary>
		/// Turns the document back into an unsaved new document; when saved is false, SaveManager
		/// must not be null.
		/// </summary>
		internal void ResetCreateDocumentStatus(bool saved)
		{
			this.IsCreateDocument = true;
			this.SaveFilePath = "";
			if(!saved)
			{
				this.SaveManager.ModifiedExceptUndoRedo();
			}
		}

		private void reflectDocumentInfoByDocumentModel()
		{
			var action = new Action(() =>
			{
				// The certified-PDF check runs only while the model is open; a closed model counts
				// as not certified.
				if(this.DocumentModel.IsOpen)
				{
					this.IsPdfCertifiedDocument = this.DocumentModel.IsPdfCertifiedDocument();
				}
				else
				{
					this.IsPdfCertifiedDocument = false;
				}

				this.DocumentFilePath = this.DocumentModel.DocumentFilePath;
				// Example: an empty SaveFilePath gives an empty name, so a new document takes the
				// model's DocumentName instead.
				_documentName = Path.GetFileName(this.SaveFilePath);

				//SaveFilePathがない場合DocumentNameを入れる
				if(string.IsNullOrEmpty(_documentName)){
					_documentName = this.DocumentModel.DocumentName;
				}

				if(this.DocumentModel.IsEncryptionDocument)
				{
					this.HasPassword = true;
				}
				else
				{
					this.HasPassword = false;
				}
			});
			CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

			// Runs after the model work, on the calling thread, and can set EditableDocument back
			// to true once all three modes are off.
			this.updateEditableDocument();
		}

		#region PageViewModelの情報を更新を行うメソッド

		/// <summary>
		/// 指定されたページ変更情報をもとにページ情報をView側に反映を行う<para />
		/// ページ情報を更新する処理を行う<para />
		/// </summary>
		/// <param name="i_pageSettingsList">ページ情報</param>
		public void UpdatePages(IList<CDtPageChangeSettings> i_pageSettingsList)
		{
			// ModelからRemoveが発生する可能性があるので、i_pageSettingsListを直に使用しない
			// i_pageSettingsList内のKind要素がRemove以外はIndex昇順となると可定する
			if(i_pageSettingsList != null)
			{
				// RemoveはViewModelのインデックスを考慮しないで動く
				var removeSettingsList = new SortedList<int, CDtPageChangeSettings>();

				// InvalidateはViewModelのインデックスを考慮しないで動く
				List<int> invalidateOldIndexList = new List<int>();

				// Add, Delete and Move entries are keyed by index in one SortedList so they are
				// applied in ascending order; two entries with the same key make SortedList.Add
				// throw ArgumentException.
				foreach(var settings in i_pageSettingsList)
				{
					switch(settings.Kind)
					{
					case CDtPageChangeSettings.DtKind.Add:
						removeSettingsList.Add(settings.NewPageIndex, settings);
						break;
					case CDtPageChangeSettings.DtKind.Delete:
						removeSettingsList.Add(settings.OldPageIndex, settings);
						break;
					case CDtPageChangeSettings.DtKind.Move:
						removeSettingsList.Add(settings.OldPageIndex, settings);
						break;
					case CDtPageChangeSettings.DtKind.Update:
						// Update entries are only collected here and refreshed after all
						// structural changes and reindexing are done.
						invalidateOldIndexList.Add(settings.NewPageIndex);
						break;
					default:
						// 通常は実行されない処理
						break;
					}
				}
				// Each delete shifts later pages left by one, so later old indices are corrected
				// by this running offset.
				int prevRemoveOffset = 0;
				for(int removeSortListIndex = 0; removeSortListIndex < removeSettingsList.Count; removeSortListIndex++)
				{
					var orderedSetting = removeSettingsList.ElementAt(removeSortListIndex);
					var pageSettings = orderedSetting.Value;
					switch(pageSettings.Kind)
					{
					case CDtPageChangeSettings.DtKind.Add:
						{
							var pvm = CDtPageViewModel.Create(
								this.DocumentModel, this._pageViewModelPropertyChangedController,
								pageSettings.NewPageIndex, true);
							this.Pages.Insert(pageSettings.NewPageIndex, pvm);
						}
						break;
					case CDtPageChangeSettings.DtKind.Delete:
						// Example: deletes at old indices 2 and 5 remove position 2 first, and the
						// offset then turns 5 into 4, which is where that page now sits.
						this.Pages.RemoveAt(pageSettings.OldPageIndex + prevRemoveOffset);
						prevRemoveOffset-=1;
						break;
					case CDtPageChangeSettings.DtKind.Move:
						//処理量を減らす為に削除するページが連番になる場合はまとめて実行
						int offset = movePages(removeSettingsList, removeSortListIndex);
						// movePages applies the run of consecutive Move entries that starts at
						// this position and returns the length of that run. The loop's own
						// increment adds one, so the index advances by the run length minus one.
						removeSortListIndex += offset - 1;
						break;
					default:
						// 無効非対処
						break;
					}
				}
				// インデックスを合わせる
				for(int i = 0; i < this.Pages.Count; i++)
				{
					this.Pages[i].Index = i;
				}

				if(0 < invalidateOldIndexList.Count)
				{
					foreach(var index in invalidateOldIndexList)
					{
						// Uses the new index, which matches the reindexed Pages.
						this.Pages[index].Update(this.DocumentModel);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes each page's crop box from the model; any exception is logged and not rethrown.
		/// </summary>
		public void UpdateCropBox()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UpdateCropBox");
				List<Rect> cropBoxs = new List<Rect>();

				var action = new Action(() =>
				{
					// ドキュメントの各ページのCropBoxを取得する
					for(int i = 0; i < this.DocumentModel.GetPageCount(); i++)
					{
						var cropbox = this.DocumentModel.GetCropBox(i);
						cropBoxs.Add(cropbox);
					}
				});

				CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

				// Crop boxes beyond Pages.Count are dropped, and pages beyond the number of crop
				// boxes keep their old value.
				for(int i = 0; i < cropBoxs.Count; i++)
				{
					if((Pages != null) && (i < Pages.Count()))
					{
						Pages[i].CropBox = cropBoxs[i];
					}
				}
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UpdateCropBox");
			}

		}

		/// <summary>
		/// Applies the run of consecutive Move entries starting at i_index and returns how many
		/// entries the run holds, including entries whose source and target are the same, which are
		/// not moved.
		/// </summary>
		private int movePages(SortedList<int, CDtPageChangeSettings> i_pageIndexOrderedPageChangeSettings, int i_index)
		{
			List<CDtMovePageSet> moveSetList = new List<CDtMovePageSet>();
			for(int i = i_index; i < i_pageIndexOrderedPageChangeSettings.Count; i++)
			{
				var setting = i_pageIndexOrderedPageChangeSettings.ElementAt(i);
				if(setting.Value.Kind != CDtPageChangeSettings.DtKind.Move)
				{
					break;
				}
				moveSetList.Add(new CDtMovePageSet(setting.Value.OldPageIndex, setting.Value.NewPageIndex, 0));
			}

			List<CDtMovePageSet> temp = new List<CDtMovePageSet>();
			// Left moves are applied in ascending order as they come; right moves are collected
			// and applied in reverse order afterwards.
			foreach(CDtMovePageSet moveSet in moveSetList)
			{
				// 左へ移動　先に実行してよい
				if(moveSet.MoveFrom > moveSet.MoveTo)
				{
					this.Pages.Move(moveSet.MoveFrom, moveSet.MoveTo);
				}
					// 右へ移動だが　後で逆転して　実行
				else if(moveSet.MoveFrom < moveSet.MoveTo)
				{
					temp.Add(moveSet);
				}
			}
			if(0 < temp.Count)
			{
				// Example: right moves 0→2 then 1→3 are applied as 1→3 first and then 0→2.
				temp.Reverse();
				foreach(var t in temp)
				{
					this.Pages.Move(t.MoveFrom, t.MoveTo);
				}

			}

			return moveSetList.Count;
		}

		/// <summary>
		/// Source and target index of one page move; the offset argument is always 0 in movePages.
		/// </summary>
		class CDtMovePageSet
		{
				CDtMovePageSet()
			{
			}
			public CDtMovePageSet(int i_moveFrom, int i_moveTo, int i_consecutivOffset)
			{
				this.MoveFrom = i_moveFrom;
				this.MoveTo = i_moveTo;
				this.ConsecutivOffset = i_consecutivOffset;
			}

			public int MoveFrom { get; set; }
			public int MoveTo { get; set; }
			public int ConsecutivOffset { get; set; }
		}

		#endregion

		/// <summary>
		/// 選択ページをまとめて更新を行います。<para />
		/// 【設定値がnull】<para />
		/// ・SelectedPageIndexsに対する処理はスキップして、CurrentPageIndexへ設定を行います。<para />
		/// </summary>
		/// <param name="i_currentPageIndex">現在のページのインデックス（nullならCurrentPageIndexへ関する処理はスキップ）</param>
		/// <param name="i_selectedPageIndexs">選択されているページ（nullならSelectedPageIndexsへ関する処理はスキップ）</param>
		public void SetCurrentAndSelectPages(int? i_currentPageIndex, IList<int> i_selectedPageIndexs)
		{
				
			try
			{
				// Selection is replaced before the current index, so listeners see the new
				// selection when CurrentPageIndex changes.
				this.IsChangingCurrentAndSelectedPages = true;
				if(i_selectedPageIndexs != null)
				{
					// A new collection is built from the given indices, which also moves the
					// listener onto it through the SelectedPageIndexs setter.
					this.SelectedPageIndexs = new CDtObservableCollection<int>(this._currentPageAndSelectedPageIndexPropertyChangedController, i_selectedPageIndexs);
				}

				// ドキュメント移動用
				if(i_currentPageIndex != null)
				{
					// Still subject to the CurrentPageIndex setter rules, so the value may be
					// ignored.
					this.CurrentPageIndex = i_currentPageIndex.Value;
				}

			}
			finally
			{
				this.IsChangingCurrentAndSelectedPages = false;
			}
		}

		/// <summary>
		/// 指定したページを選択ページにする
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		public void SetCurrentPageWithSelectPage(int i_pageIndex)
		{
			var SelectPageIndex = new List<int>() { i_pageIndex };
			this.SetCurrentAndSelectPages(i_pageIndex, SelectPageIndex);
		}

		/// <summary>
		/// ドキュメント及びPage情報の反映が終了した際に、<para />
		/// CurrentPageIndexが値のない「-1」が設定されたままなので、<para />
		/// ド正式なページのインデックス値(0始まり)を設定する
		/// </summary>
		public void CorrectCurrentPageIndex()
		{
			// Acts only when pages exist and no page is current; it makes page 0 current with an
			// empty selection.
			if(0 < this.PageCount)
			{
				if(this.CurrentPageIndex == -1)
				{
					this.SetCurrentAndSelectPages(0, new List<int>());
				}
			}
		}

		/// <summary>
		/// イラスト読込警告対象ファイルを扱う時に計画的にメッセージを表示
		/// </summary>
		/// <param name="i_imageWarning">表示検証する警告</param>
		public void ShowDocumentImageWarning(DtImageWarning i_imageWarning)
		{
			// 事前条件
			if(i_imageWarning.HasFlag(DtImageWarning.ManuscriptInvalidData))
			{
				// イラストファイルが違法である
				if(this.m_imageWarning == 0)
				{
					// 初めて
					// 属性セットして
					this.m_imageWarning |= DtImageWarning.ManuscriptInvalidData ;
					// メッセージ表示
					CDtMessageBox.ShowMessageBox("MG_ITE_0157", new string[] { string.Empty });
				}
			}
		}

		internal void Close()
		{
			// The event is raised without a null check, so at least one handler must be attached
			// before Close is called.
			this.PreviewCloseEventHandler(null, null);

			// Marks the document closed before the model is closed, which starts
			// DocumentModelAccessDisabled and makes PageCount report zero.
			this.IsOpenOrCreate = false;

			var action = new Action(() =>
			{
				this.DocumentModel.Close();
			});
			CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

			this.CanPreparePrinter = false;
		}

		internal bool CreateDocument()
		{
			var result = true;

			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CreateDocument");

				string newDocumentName = "";
				// Silent launch uses a fixed name and does not touch the name creator.
				if(!m_IsSilentLaunch)
				{
					newDocumentName = m_documentNameCreator.GetNewDocumentName();
				}
				else
				{
					newDocumentName = "SilentLaunch";
				}

				var action = new Action(() =>
				{
					this.DocumentModel.CreateDocument(newDocumentName);
				});
				CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

				// Reached only when model creation did not throw; on failure the path and create
				// flag stay as they were.
				this.SaveFilePath = "";
				this.IsCreateDocument = true;
			}
			catch(Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				CDtEAnalysis.dumpUnhandledException(exception);
				// Failure is reported to the caller through the return value and to the user
				// through a message box.
				result = false;

				CDtMessageBox.ShowMessageBox("MG_ITE_0125", new string[]
				{
					CDtDefines.GetCommonErrorCode(exception, DtErrorCode.CreateError)
				});
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CreateDocument", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 保存ファイルの最終更新時間を取得して保持する<para />
		/// </summary>
		/// <param name="i_callerMethodName"></param>
		internal void RefrectFileUpdateTime(string i_callerMethodName)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RefrectFileUpdateTime", "caller " + i_callerMethodName);

				var isOpen = false;

				var action = new Action(() =>
				{
					// The open state is read inside the model's scheduler and used after RunNew
					// returns.
					isOpen = this.DocumentModel.IsOpen;
				});
				CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

				// 事前条件
                // ※以下条件でFileNotFoundExceptionが発生するのでこの条件を再追加する。
                if (!string.IsNullOrEmpty(this.SaveFilePath) & isOpen)
                {
					// 最終更新時間を更新する
					try
					{
						_fileUpdateTime = System.IO.File.GetLastWriteTime(this.SaveFilePath);
					}
					catch(Exception e)
					{
						CDtDefines.Logger.LogErrorException(e);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RefrectFileUpdateTime");
			}
		}

		/// <summary>
		/// ドライバ名を取得して返します。
		/// </summary>
		/// <returns></returns>
		internal string GetDriverName()
		{
			// Starts as an empty string, which is what the caller gets if the action does not
			// assign a value.
			string driverName = string.Empty;

			var action = new Action(() =>
			{
				driverName = this.DocumentModel.GetDriverName();
			});
			CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

			return driverName;
		}

		/// <summary>
		/// ドライバ種別を取得して返します。
		/// </summary>
		/// <returns></returns>
		internal DtDeviceDriverType GetDriverType()
		{
			// Starts as the enum's default value, which is what the caller gets if the action does
			// not assign a value.
			DtDeviceDriverType driverType = default(DtDeviceDriverType);

			var action = new Action(() =>
			{
				driverType = this.DocumentModel.GetDriverType();
			});
			CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

			return driverType;
	   }

		/// <summary>
		/// 起動表示完了後の処理<para />
		/// 各ページの付箋情報を更新する
		/// </summary>
		internal override void onLaunchDisplayFinishedAfterExecuteAsync()
		{
			base.onLaunchDisplayFinishedAfterExecuteAsync();
			foreach(var page in this.Pages)
			{
				// Checked for each page, so if the document closes during the loop, the remaining
				// pages are skipped.
				if(this.IsOpenOrCreate)
				{
					page.UpdateOutsideStickyNote(this.DocumentModel);
				}
			}
		}

		/// <summary>
		/// Disppose
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");

				// マネージ リソースの解放
				if(disposing)
				{
					// The selection collection is cleared and released; Pages is left to the base
					// class or the garbage collector.
					if(this._selectedPageIndexs != null)
					{
						this._selectedPageIndexs.Clear();
						this._selectedPageIndexs = null;
					}

					if(!ReferenceEquals(this.m_documentNameCreator, null))
					{
						this.m_documentNameCreator.Dispose();
						this.m_documentNameCreator = null;
					}
				}
			}
			catch(Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				// Dispose書式におけるアンマネードリソース解放処理
				base.Dispose(disposing);
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
			}
		}

		#region Pageイベント抑止関係

		/// <summary>
		/// ページViewModelのプロパティ変更イベントを抑止する数<para />
		/// ただページ数に応じた影響を受けるイベントは実行しない仕様（Onをベースに命名）<para />
		/// PageDisableCountは0未満には設定しない想定<para />
		/// </summary>
		internal int PageDisableCount
		{
			get
			{
				return this._pageDisableCount;
			}
			set
			{
				// Any change reruns changePageDisableCount, which applies the new count to both
				// controllers.
				if(!object.Equals(this._pageDisableCount, value) )
				{
					this._pageDisableCount = value;
					this.changePageDisableCount();
				}
			}
		}

		/// <summary>
		/// 抑止数にPageDisable値に影響を受けるイベントの抑止を実行<para />
		/// </summary>
		private void changePageDisableCount()
		{
			try
			{
				this.IsChangingCurrentAndSelectedPages = true;
				var value = false;
				// Page notifications fire only at count zero with IsFirePropertyChangePages true;
				// selection notifications are off above zero and back on at zero, and a negative
				// count leaves them unchanged.
				if(object.Equals(this.PageDisableCount, 0)
					&& this._isFirePropertyChangePages)
				{
					value = true;
				}
				this._pageViewModelPropertyChangedController.FirePropertyChangeFlag = value;
				if(0 < this.PageDisableCount)
				{
					this._currentPageAndSelectedPageIndexPropertyChangedController.FirePropertyChangeFlag = false;
				}
				if(object.Equals(this.PageDisableCount, 0))
				{
					this._currentPageAndSelectedPageIndexPropertyChangedController.FirePropertyChangeFlag = true;
				}
			}
			finally
			{
				this.IsChangingCurrentAndSelectedPages = false;
			}
		}

		/// <summary>
		/// PageViewModelの変更で影響を受けるイベントを抑制するオブジェクトの生成<para />
		/// オブジェクトが破棄されるときに、イベント抑止数を自動で減らす<para />
		/// </summary>
		/// <returns>PageViewModelの変更で影響を受けるイベントを抑制するオブジェクト</returns>
		public CDtPagePropertyChangedDisabled DisablePagePropertyChanged()
		{
			// The count is raised before the object is returned, so page notifications are already
			// muted when the caller starts its bulk change.
			var disable = new CDtPagePropertyChangedDisabled(this);
			this.PageDisableCount += 1;
			return disable;
		}

		internal void CompleteImport(object i_sender, CDtChangeEventArgs i_result)
		{
			// Imports without page settings change nothing here.
			if(i_result.PageSettingsList != null)
			{
				// Page notifications are resumed only while the document is open.
				if(this.IsOpenOrCreate)
				{
					this.IsFirePropertyChangePages = true;
				}
				if(this.CurrentPageIndex < 0)
				{
					// 何も読み込まれていなければインデックス0を設定
					this.SetCurrentPageWithSelectPage(0);
				}
				else
				{
					int differencOfPageFromBeforeCurrentPage = 0;
					// Example: current index 3 and two settings whose first new index is 1 give
					// new index 5; if the first new index were 4, the index would stay 3.
					var befoflePageCount = i_result.PageSettingsList.Count;
					if(0 < i_result.PageSettingsList.Count
						&& i_result.PageSettingsList[0].NewPageIndex <= this.CurrentPageIndex)
					{
						//更新されたページが現在のページの前にある
						differencOfPageFromBeforeCurrentPage = befoflePageCount;
					}
					var newPageIndex = this.CurrentPageIndex + differencOfPageFromBeforeCurrentPage;
					// Only the current index moves; passing null keeps the existing selection.
					this.SetCurrentAndSelectPages(newPageIndex, null);
				}
			}
		}

		#endregion
	}
}
