/*
 * Binds an editor's document and status to the shared common status view model for one
 * Binder-style editor, and turns model change notices into cached, ordered refresh events for the
 * preview and the whole editing area. The constructor takes collaborators from the editor
 * parameter and subscribes to the common status, import and scan processors for the object's
 * lifetime. Initialize and Suspend add and remove the document-level subscriptions, the document
 * change command and the conflict-start events around each activation. A change notice is first
 * stored by the relay command and then used up by TriggerNotifyChangeCommand, which updates the
 * cache, raises the events and records undo/redo. Setting the InitializeStatus flags drives
 * first-activation setup, cache creation and the wait handles other threads block on.
 */
using System;
using System.ComponentModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.Processor.Import;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Common;
using System.Threading;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// BinderStatusViewModelBaseクラス
	/// </summary>
	public abstract class CDtBinderStatusViewModelBase: CDtViewModelBase, IDisposable
	{
		#region Members

		/// <summary>ログ出力クラス名</summary>
		private const string LOG_CLASS_NAME = "CDtBinderStatusViewModelBase";

		/// <summary>総メモリ</summary>
		private static long s_usedMemory;

		/// <summary>リソースマネージャー</summary>
		private CDtResourceManager _resourceManager;

		/// <summary>ズーム値</summary>
		private double _zoom;

		/// <summary>ズーム状態</summary>
		private DtZoomModes _zoomMode = DtZoomModes.ActualSize;

		/// <summary>初回アクティベーション中判定</summary>
		private bool? m_isDuringFirstActivation;

		/// <summary>モデル通知データ</summary>
		private CDtChangeIwbEventArgs m_modelNotifyChangeData;

		/// <summary>キャッシュ時に起きた、例外</summary>
		private Exception m_notifyChangeDataCacheException;

		/// <summary>キャッシュデータ管理クラス</summary>
		private CDtBinderCacheDataManager m_cacheDataManager;

		/// <summary>Facade機能集約クラス</summary>
		private CDtFacadeAccessAgent m_facadeAccessAgent;

		/// <summary>取り込み開始時のBinder2関する初期化完了イベントオブジェクト</summary>
		private ManualResetEvent m_readyImportBinderPluginEvent;

		/// <summary>初回描画時アクション呼出し確認</summary>
		private bool m_isCalledLanchDisplayFinished;

		/// <summary>デバイス能力キャッシュの事前チェックの時に使用する番号</summary>
		private uint _deviceCapabilityCacheCheckUniqueID;

		/// <summary>BinderImportProcessorクラス</summary>
		private CDtBinderImportProcessor _binderImportProcessor = null;

		#endregion

		#region Properties

		/// <summary>
		/// メインスレッドを保持する処理です。
		/// </summary>
		internal Dispatcher Dispatcher { get; private set; }
			
		/// <summary>
		/// Binderのリソースマネージャー
		/// </summary>
		public CDtResourceManager ResourceManager
		{
			get
			{
				// Created on first read. CanGetFacadeAccessAgent checks the field and not this
				// property, so it reports false until this getter has run once.
				if (_resourceManager == null)
				{
					_resourceManager = new CDtResourceManager();
				}
				return _resourceManager;
			}
		}
		#endregion

		#region ステータスプロパティ

		/// <summary>
		/// スレッド順序制御クラス
		/// </summary>
		internal CDtThreadOrderControl ThreadOrderControl { get; private set; }

		/// <summary>
		/// Undo/Redoマネージャー
		/// </summary>
		internal CDtUndoRedoManager UndoRedoManager { get; private set; }

		/// <summary>
		/// 保存管理クラス
		/// </summary>
		public CDtSaveManager SaveManager { get; private set; }

		/// <summary>
		/// 取り込み起動ならtrue
		/// </summary>
		internal bool IsImportLaunch { get; private set; }

		/// <summary>
		/// 取り込みウエルカム画面から取り込み開始した(trueの)時に、
		/// 取り込み中に操作を無効にした状態で終了した(falseの)時に、破壊的な操作が行われたかどうか
		/// </summary>
		internal bool? IsCanceledImportLaunch { get; private set; }

		#endregion

		#region パブリックプロパティ

		private CDtCommonStatusViewModel _commonStatusViewModel;

		/// <summary>ステータス情報の取得、更新のイベントが発行される.</summary>
		public CDtCommonStatusViewModel CommonStatusViewModel
		{
			get { return _commonStatusViewModel; }
			private set
			{
				// The reference check stops a PropertyChanged event from being raised again when
				// the same common status view model is assigned.
				if (_commonStatusViewModel != value)
				{
					_commonStatusViewModel = value;
					NotifyPropertyChanged("CommonStatusViewModel");
				}
			}
		}

		/// <summary>ズーム倍率を取得または設定する</summary>
		public double Zoom
		{
			get { return _zoom; }
			set
			{
				// Equals on doubles also treats two NaN values as equal, so repeating the same
				// value, NaN included, leaves the common model alone and raises no event.
				if (_zoom.Equals(value))
				{
					// 何もしない
					return;
				}

				// プロパティをCommonStatusViewModelへ委譲する
				_commonStatusViewModel.Zoom = value;

				// The common model may store a value other than the one requested, so the local
				// field takes whatever it kept. For example, setting 2.0 when it stores 2.0 and
				// the old zoom was 1.0 updates the field and notifies. A value it rejects leaves
				// the local zoom unchanged.
				if (!_commonStatusViewModel.Zoom.Equals(_zoom))
				{
					_zoom = _commonStatusViewModel.Zoom;
					NotifyPropertyChanged("Zoom");
				}
			}
		}

		/// <summary>ズーム種類を取得する</summary>
		public DtZoomModes ZoomMode
		{
			get { return _zoomMode; }
			set
			{
				// The early return also ends the feedback loop: the common model's ZoomMode change
				// comes back through CommonStatusViewModelPropertyChangedEventHandler with the
				// value already stored here.
				if (_zoomMode.Equals(value))
				{
					// 何もしない
					return;
				}

				_zoomMode = value;
				// プロパティをCommonStatusViewModelへ委譲する
				_commonStatusViewModel.ZoomMode = value;
				NotifyPropertyChanged("ZoomMode");
			}
		}

		/// <summary>CDtBinderImportProcessorクラス</summary>
		public CDtBinderImportProcessor BinderImportProcessor
		{
			get
			{
				// Created on first read with the common status view model, the UI dispatcher and
				// three callbacks. These are the parameterless refresh, the background-import view
				// update, and the getter for the ready-import wait handle.
				if (_binderImportProcessor == null)
				{
					_binderImportProcessor = new CDtBinderImportProcessor(this._commonStatusViewModel,
																			CDtUIUtility.GetDispatcher(),
																			TriggerNotifyChangeCommand,
																			updateViewByBackgroundImportCallback,
																			getReadyImportBinderPluginEvent);
				}
				return _binderImportProcessor;
			}
		}

		private DtBinderPluginInitializeStatus _initializeStatus;

		/// <summary>Binder生成済か。</summary>
		public DtBinderPluginInitializeStatus InitializeStatus
		{
			get { return _initializeStatus; }
			set
			{
				// Runs only when CanInitialize goes from clear to set. Compound assignments such
				// as |= elsewhere go through this setter, so every flag change passes these
				// checks.
				if (!this._initializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitialize) &&
					value.HasFlag(DtBinderPluginInitializeStatus.CanInitialize))
				{
					// 初期化の直後にInitializeStatusを変更する場合は、通常モードでの初回アクティベーション時実行処理を行う
					bool? isDuringFirstActivation = this.m_isDuringFirstActivation;
					// True or null means no Suspend has run since the first Initialize, so
					// first-activation setup still applies.
					if (isDuringFirstActivation != false)
					{
						this.InitializeInFirstActivation();
					}

					// CacheDataManagerがあるか確認し、キャッシュの初期値の作成
					this.createCacheManager();

					// Selection is prepared only when a cache exists. createCacheManager leaves it
					// null when no document is open or no binder settings exist.
					if (this.m_cacheDataManager != null)
					{
						this.PrepareSelection();
					}
				}
				// The flags are logged and notified only on a real change, but the event checks
				// below run on every assignment, even an unchanged one.
				if (!this._initializeStatus.Equals(value))
				{
					CDtDefines.Logger.LogPerformance("CHANGED_BinderInitializeStatus : {0}", value);
					this._initializeStatus = value;
					NotifyPropertyChanged("InitializeStatus");
				}
				this.SetInitializeConflictStartEvent();

				this.onCanEditHandler();

				// WaitOne(0) only tests the signal without blocking, so Set is skipped when the
				// handle is already signalled.
				if (this._initializeStatus.HasFlag(DtBinderPluginInitializeStatus.InitializeConflictCompleted))
				{
					// 取り込み準備完了状態ならイベントをセットする
					if (!m_readyImportBinderPluginEvent.WaitOne(0))
					{
						m_readyImportBinderPluginEvent.Set();
					}
				}
			}
		}

		/// <summary>
		/// 基盤が提供するユーティリティクラスへのアクセス
		/// </summary>
		internal CDtUtility Utility { get; private set; }

		/// <summary>
		/// BinderPluginの初期化開始イベント
		/// </summary>
		internal ManualResetEvent InitializeConflictStartEvent { get; private set; }

		/// <summary>
		/// BinderPluginの初期化開始イベント
		/// </summary>
		internal ManualResetEvent InitializeTemplateConflictStartEvent { get; private set; }

		/// <summary>ドキュメントモデルを利用する操作がアクセス可能かどうか制御するクラス.</summary>
		internal CDtDocumentModelAccessAwait DocumentModelAccessAwait { get; private set; }

		/// <summary>イベント処理をするためのユーティリティを取得する.</summary>
		internal CDtUIUtility UIUtility { get; private set; }

		/// <summary>
		/// 非同期処理の前後に呼出されるアクションクラスへのアクセス。
		/// </summary>
		internal CDtProcManager ProcManager { get; private set; }

		/// <summary>
		/// デバイス能力キャッシュの事前チェックの時に使用する番号
		/// </summary>
		internal uint DeviceCapabilityCacheCheckUniqueID
		{
			get { return this._deviceCapabilityCacheCheckUniqueID; }
		}

		/// <summary>
		/// デバイス能力キャッシュの事前チェックを中断するか
		/// </summary>
		internal bool IsSuspendCapabilityCacheCheck { get; set; }

		/// <summary>
		/// 起動時のテンプレート適用フラグ
		/// </summary>
		internal bool IsApplyTemplateAtStartup { get; private set; }

		#endregion

		#region Events

		/// <summary>プレビューエリアの更新要求イベント</summary>
		public event EventHandler<CDtBinderChangeEventArgs> PreviewChangedNotify;

		/// <summary>アプリケーションの全体エリアの更新要求イベント</summary>
		public event EventHandler<CDtBinderChangeEventArgs> ChangedNotify;

		/// <summary>
		/// 取り込み中の表示更新イベント
		/// </summary>
		public event EventHandler<CDtImportUpdateViewEventArgs> PreviewImportUpdateViewNotify;

		/// <summary>
		/// 取り込み中の表示更新イベント
		/// </summary>
		public event EventHandler<CDtImportUpdateViewEventArgs> ImportUpdateViewNotify;

		/// <summary>初回描画完了の変更通知イベント</summary>
		public event EventHandler<CDtCompleteProcEventArgs> LaunchDisplayFinishedChanged;

		#endregion

		#region 抽象メソッド

		/// <summary>
		/// ワークペインで選択中のページインデックスを取得する
		/// </summary>
		/// <returns>選択中のページインデックス</returns>
		internal abstract IList<int> GetWorkPaneSelectedIndexes();

		/// <summary>
		/// コミュニケーションエディター変更時の通知受信ハンドラー
		/// </summary>
		/// <param name="i_communicationData">通知データ</param>
		protected abstract void CommunicationEditorReceivedEventHandler(CDtEditorComunicationData i_communicationData);

		/// <summary>
		/// 印刷テンプレート更新履歴の初期化
		/// </summary>
		protected abstract void InitializePrintTemplateUpdateHistory();

		/// <summary>
		/// 初回アクティベーション時の初期化
		/// </summary>
		protected abstract void InitializeInFirstActivation();

		/// <summary>
		/// 選択状態の準備
		/// </summary>
		protected abstract void PrepareSelection();

		/// <summary>
		/// 選択状態のクリア
		/// </summary>
		protected abstract void ClearSelection();

		#endregion

		#region ColloaborateBinder...

		#region コンストラクタ

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtBinderStatusViewModelBase" /> class.
		/// </summary>
		protected CDtBinderStatusViewModelBase()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtBinderStatusViewModelBase" /> class.
		/// </summary>
		/// <param name="i_editorParameter">エディター起動パラメーター</param>
		/// <exception cref="ArgumentNullException">
		/// 取得できない場合
		/// </exception>
		protected CDtBinderStatusViewModelBase(CDtEditorParameter i_editorParameter)
		{
			// Null is refused before any collaborator is read. The parameterless constructor
			// chains here with null, so it throws too.
			if (i_editorParameter == null)
			{
				throw new ArgumentNullException("i_editorParameter");
			}

			// Stores the UI dispatcher that is later used to marshal refreshes and import view
			// updates back from other threads.
			Dispatcher = CDtUIUtility.GetDispatcher();
			CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;
			ThreadOrderControl = i_editorParameter.ThreadOrderControl;
			UndoRedoManager = i_editorParameter.UndoRedoManager;
			SaveManager = i_editorParameter.SaveManager;
			Utility = i_editorParameter.Utility;
			UIUtility = i_editorParameter.UiUtility;

			// The conflict-start events exist only between Initialize and Suspend; until then they
			// are null, and SetInitializeConflictStartEvent skips them.
			this.InitializeConflictStartEvent = null;
			this.InitializeTemplateConflictStartEvent = null;

			this.IsImportLaunch = i_editorParameter.IsLaunchImport;

			// These three subscriptions last for the object's whole lifetime and are removed only
			// in Dispose, unlike the ones Initialize and Suspend manage.
			this._commonStatusViewModel.PropertyChanged += this.CommonStatusViewModelGlobalPropertyChangedEventHandler;
			this._commonStatusViewModel.ImportProcessor.PropertyChanged += this.importProcessorPropertyChangedEventHandler;
			this._commonStatusViewModel.ScanProcesser.PropertyChanged += this.scanProcessorPropertyChangedEventHandler;
			this.m_readyImportBinderPluginEvent = new ManualResetEvent(false);
			// Dispatcher.CurrentDispatcher belongs to the calling thread, so the id is that of the
			// constructing thread.
			this._deviceCapabilityCacheCheckUniqueID = (uint)Dispatcher.CurrentDispatcher.Thread.ManagedThreadId;

			this.ProcManager = new CDtProcManager();
			// CallAfterLaunchDisplayFinishedAction is reached from two sources, the procedure
			// manager's completion and the LaunchDisplayFinished change; it acts only once both
			// conditions hold.
			this.ProcManager.CompleteProcSection += this.completeProcEventHandler;
			this.LaunchDisplayFinishedChanged += this.commonLaunchDisplayFinishedChangedEventHandler;

			// False marks an import launch that has not yet ended; null marks a normal launch.
			// Handlers switch a non-null value to true and leave null unchanged.
			if (this.IsImportLaunch)
			{
				this.IsCanceledImportLaunch = false;
			}
			else
			{
				this.IsCanceledImportLaunch = null;
			}

			this.IsApplyTemplateAtStartup = false;
		}
		#endregion

		/// <summary>
		/// FacadeAgentを作成できる状態かを返す（Binder2限定処理用）
		/// </summary>
		/// <returns>
		/// 作成できる場合はtrue
		/// 作成できない場合はfalse
		/// </returns>
		public bool CanGetFacadeAccessAgent()
		{
			bool canGetFacadeAccessAgent = false;
			// Both fields must already exist. The resource manager field is filled only by the
			// lazy ResourceManager getter.
			if (this._commonStatusViewModel != null && this._resourceManager != null)
			{
				canGetFacadeAccessAgent = true;
			}
			return canGetFacadeAccessAgent;
		}

		/// <summary>
		/// Facade機能集約クラスを返す（Binder2限定処理用）
		/// </summary>
		/// <returns>Facade機能集約クラス</returns>
		public CDtFacadeAccessAgent GetFacadeAccessAgent()
		{
			if (this.m_facadeAccessAgent == null)
			{
				this.m_facadeAccessAgent = new CDtFacadeAccessAgent();
			}
			// Runs on every call, new or reused, so the agent always receives the current common
			// status view model; the ResourceManager property creates the resource manager if it
			// is missing.
			this.m_facadeAccessAgent.Initialize(this._commonStatusViewModel,
												this.ResourceManager);
			return this.m_facadeAccessAgent;
		}

		/// <summary>
		/// 編集画面全体エリアのリフレッシュコマンドを呼び出す。
		/// </summary>
		public void TriggerNotifyChangeCommand()
		{
			// Passing no command means a failed refresh cannot be rolled back, and the catch below
			// turns such a failure into a status-inconsistent exception.
			this.TriggerNotifyChangeCommand(null);
		}

		/// <summary>
		/// 編集画面全体エリアのリフレッシュコマンドを呼び出す。
		/// </summary>
		/// <param name="i_undoRedoCommand">実行されたコマンド</param>
		/// <exception cref="CDtStatusInconsistentException">編集画面全体エリアの更新に失敗し、
		/// ロールバックもできなかった場合</exception>
		public void TriggerNotifyChangeCommand(CDtUndoRedoCommand i_undoRedoCommand)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
																"{0}.{1}",
																LOG_CLASS_NAME,
																"TriggerNotifyChangeCommand"),
																"Argument1 = {0}",
																i_undoRedoCommand);
				// An error kept earlier by notifyChangeCommandExecute, such as two notices in a
				// row, is reported here before any refresh; the finally block then clears it.
				if (this.m_notifyChangeDataCacheException != null)
				{
					throw new CDtStatusInconsistentException(
						"Binderの変更通知キャッシュ時にエラーが発生しました",
						this.m_notifyChangeDataCacheException, "BND", 99);
				}
				try
				{
					this.notifyChangeCommnad();
				}
				catch (OutOfMemoryException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					throw;
				}
				catch (CDtRestoreImpossibleException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					throw;
				}
				catch (CDtInvalidPrinterException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					throw;
				}
				catch (CDtDeviceException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					throw;
				}
				catch (Exception exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					try
					{
						// With a command, the change is undone and the refresh runs again so the
						// views match the restored model.
						if (i_undoRedoCommand != null)
						{
							i_undoRedoCommand.Undo();
							this.notifyChangeCommnad();
						}
						else
						{
							throw new CDtStatusInconsistentException(
								"ロールバック出来ない処理でBinderPlugin更新に失敗しました",
								exception, "BND", 99);
						}
					}
					catch (OutOfMemoryException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						throw;
					}
					catch (CDtRestoreImpossibleException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						throw;
					}
					catch (CDtStatusInconsistentException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						throw;
					}
					catch (Exception ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						throw new CDtStatusInconsistentException(
							"BinderPlugin更新に失敗し、ロールバックにも失敗しました", ex, "BND", 99);
					}
					throw;
				}
				// The command is recorded only after the refresh succeeded, so the undo history
				// holds only changes the views have already shown.
				if (i_undoRedoCommand != null)
				{
					this.UndoRedoManager.AddCommand(i_undoRedoCommand);
				}
			}
			finally
			{
				// Runs on success and on failure alike, so a kept exception is reported by one
				// refresh only.
				this.m_notifyChangeDataCacheException = null;
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
															"{0}.{1}",
															LOG_CLASS_NAME,
															"TriggerNotifyChangeCommand"),
															null);
			}
		}
		#endregion

		#region オーバーライドメソッド
		/// <summary>
		/// 文字列返却
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return (base.ToString());
		}
		#endregion

		#region Privateメソッド
		#region ライフサイクル関連メソッド
		/// <summary>
		/// 初期化時の処理。
		/// </summary>
		/// <exception cref="CDtIwbFileControlException">IWBファイルのアクセスに失敗した場合</exception>
		internal virtual void Initialize()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
															"{0}.{1}",
															LOG_CLASS_NAME,
															"Initialize"), null);

				// ドキュメント変更通知コマンドの取得、未登録の場合は登録を行う
				if (this.m_notifyChangeCommand == null)
				{
					this.m_notifyChangeCommand = new CDtRelayCommand(this.notifyChangeCommandExecute,
																this.canNotifyChangeCommandExecute);
				}
				if (!this.CommonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Contains(
					this.m_notifyChangeCommand))
				{
					this.CommonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Add(
						this.m_notifyChangeCommand);
				}

				// Any handles left from an earlier activation are closed before fresh unsignalled
				// ones are made, so waiters only see signals from this activation.
				if (this.InitializeConflictStartEvent != null)
				{
					this.InitializeConflictStartEvent.Close();
					this.InitializeConflictStartEvent = null;
				}
				this.InitializeConflictStartEvent = new ManualResetEvent(false);
				this.InitializeConflictStartEvent.Reset();

				if (this.InitializeTemplateConflictStartEvent != null)
				{
					this.InitializeTemplateConflictStartEvent.Close();
					this.InitializeTemplateConflictStartEvent = null;
				}
				this.InitializeTemplateConflictStartEvent = new ManualResetEvent(false);
				this.InitializeTemplateConflictStartEvent.Reset();

				// The zoom is zero only before the first activation (the double default), so the
				// values are copied straight into the fields without notifying. Later activations
				// keep the zoom already set.
				if (this.Zoom <= 0)
				{
					this._zoom = this.CommonStatusViewModel.Zoom;
					this._zoomMode = this.CommonStatusViewModel.ZoomMode;
				}

				if (this.DocumentModelAccessAwait == null)
				{
					this.DocumentModelAccessAwait = new CDtDocumentModelAccessAwait();
				}
				// Access starts enabled after Activate and is disabled at once if the document
				// view model already reports disabled access; the handler below follows later
				// changes.
				this.DocumentModelAccessAwait.Activate();
				if (this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.DisabledDocumentModelAccess)
				{
					this.DocumentModelAccessAwait.DisableAccess();
				}

				// プロパティの変更通知ハンドラの登録
				this.removeCommonStatusPropertyChangedEventHandler();
				this.CommonStatusViewModel.PropertyChanged += this.CommonStatusViewModelPropertyChangedEventHandler;
				this.removeDocumentViewModelPropertyChangedEventHandler();
				this.CommonStatusViewModel.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChangedEventHandler;
				// コミュニケーションエディター変更時の通知受信ハンドラーを登録する
				this.removeCommunicationEditorReceivedEventHandler();
				this.CommonStatusViewModel.CommunicationEditorReceived +=
					this.CommunicationEditorReceivedEventHandler;
				this.removeDocumentModelAccessDisabledPropertyChangedEventHandler();
				this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.PropertyChanged += this.documentModelAccessDisabledPropertyChangedEventHandler;

				this.InitializePrintTemplateUpdateHistory();

				// These go through the InitializeStatus setter, so marking the document as opened
				// or applying a template can trigger its event and setup steps.
				if (this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
				{
					this.InitializeStatus |= DtBinderPluginInitializeStatus.OpenedOrCreated;
				}

				if (this.CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate)
				{
					this.InitializeStatus |= DtBinderPluginInitializeStatus.ApplyingTempalte;
					this.IsApplyTemplateAtStartup = true;
				}

				// Records the process memory size only if a document is already open or created;
				// otherwise the IsOpenOrCreate handler records it later.
				this.initializeUsedMemory();
			}
			finally
			{
				// Sets the first-activation marker only on the first call; after a Suspend it
				// stays false, so later activations skip first-activation setup.
				if (!this.m_isDuringFirstActivation.HasValue)
				{
					this.m_isDuringFirstActivation = true;
				}
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
															"{0}.{1}",
															LOG_CLASS_NAME,
															"Initialize"), null);
			}
		}

		/// <summary>
		/// 編集画面を開じるときの処理。
		/// </summary>
		internal virtual void Suspend()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"Suspend"),
														null);
				// A true value becomes false, so the InitializeStatus setter no longer runs
				// first-activation setup on later activations.
				if (this.m_isDuringFirstActivation == true)
				{
					//タブ切り替えアクティベーション画面チェンジフラグクリア
					this.m_isDuringFirstActivation = false;
				}

				// ドキュメント変更通知コマンドの削除
				this.CommonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Remove(this.m_notifyChangeCommand);

				// Closing and nulling the events makes SetInitializeConflictStartEvent and
				// SetInitializeTemplateConflictStartEvent do nothing until the next Initialize.
				if (this.InitializeConflictStartEvent != null)
				{
					this.InitializeConflictStartEvent.Close();
					this.InitializeConflictStartEvent = null;
				}
				if (this.InitializeTemplateConflictStartEvent != null)
				{
					this.InitializeTemplateConflictStartEvent.Close();
					this.InitializeTemplateConflictStartEvent = null;
				}
				if (this.DocumentModelAccessAwait != null)
				{
					this.DocumentModelAccessAwait.Suspend();
				}

				// プロパティの変更通知ハンドラの削除
				this.removeCommonStatusPropertyChangedEventHandler();
				this.removeDocumentViewModelPropertyChangedEventHandler();
				this.removeDocumentModelAccessDisabledPropertyChangedEventHandler();
				this.removeCommunicationEditorReceivedEventHandler();

				// Any pending notice, kept error and cache are dropped, so the next activation
				// starts with no pending notice and with a cache built again when CanInitialize is
				// next set.
				this.m_modelNotifyChangeData = null;
				this.m_notifyChangeDataCacheException = null;
				this.m_cacheDataManager = null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"Suspend"),
														null);
			}
		}
		#endregion

		#region プロパティアクセサー関連メソッド
		/// <summary>
		/// 使用メモリの取得
		/// </summary>
		/// <returns>
		/// 取得した値を返す
		/// </returns>
		internal static long GetUsedMemory()
		{
			long usedMemory = 0;
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"GetUsedMemory"),
														null);
				// Interlocked.Read gives an atomic 64-bit read even on 32-bit processes, where a
				// plain long read could tear against the compare-exchange writer.
				usedMemory = Interlocked.Read(ref s_usedMemory);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"GetUsedMemory"),
														"Return = {0}", usedMemory);
			}
			return (usedMemory);
		}
		#endregion
		#endregion

		#region プロテクトメソッド

		#region キャッシュクラス関連処理

		/// <summary>
		/// キャッシュデータ管理クラスのgetアクセサー
		/// </summary>
		/// <returns>
		/// キャッシュデータ管理クラス
		/// </returns>
		internal CDtBinderCacheDataManager GetCacheDataManager()
		{
			// Before returning, the cache prepares its document structure with the current
			// importing state. It returns null when no cache has been created.
			if (this.m_cacheDataManager != null && this.CommonStatusViewModel.ImportProcessor != null)
			{
				m_cacheDataManager.PrepareDocumentStructure(this.CommonStatusViewModel.ImportProcessor.IsImporting);
			}
			return m_cacheDataManager;
		}
		#endregion
		#endregion

		#region Privateメソッド(共通処理）

		#region プロパティアクセサ―関連メソッド

		/// <summary>
		/// Binder生成時の同時起動機能光学機器制御関連イベントのSet処理
		/// </summary>
		internal void SetInitializeConflictStartEvent()
		{
			// Signals only when CanInitialize and OnLaunchFinished are both set and no template is
			// being applied. For example, CanInitialize plus OnLaunchFinished plus
			// ApplyingTempalte leaves it unsignalled until the template flag is cleared.
			if (this.InitializeConflictStartEvent != null &&
				this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitialize) &&
				this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.OnLaunchFinished) &&
				(!this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.ApplyingTempalte)))
			{
				if (!this.InitializeConflictStartEvent.WaitOne(0))
				{
					this.InitializeConflictStartEvent.Set();
				}
			}
		}

		/// <summary>
		/// Binder生成時の同時起動機能光学機器制御関連イベントのSet処理
		/// </summary>
		internal void SetInitializeTemplateConflictStartEvent()
		{
			// The template event has no status condition; it is set whenever it exists and is not
			// yet signalled.
			if (this.InitializeTemplateConflictStartEvent != null)
			{
				if (!this.InitializeTemplateConflictStartEvent.WaitOne(0))
				{
					this.InitializeTemplateConflictStartEvent.Set();
				}
			}
		}

		/// <summary>
		/// 描画更新スレッド制御フラグの更新を切り替えます。
		/// </summary>
		/// <param name="i_canUpdateView">更新するか</param>
		internal void ChangeCanUpdateView(bool i_canUpdateView)
		{
			// Ignored when the common status view model is null, for example after Dispose has
			// cleared it.
			if (this.CommonStatusViewModel != null)
			{
				this.CommonStatusViewModel.CanUpdateView = i_canUpdateView;
			}
		}

		/// <summary>
		/// 起動初回時と取り込み終了時に呼出されます。
		/// MVVM移行前の処理を実行します。
		/// </summary>
		internal void CallAfterLaunchDisplayFinishedAction()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}",
													LOG_CLASS_NAME,
													"CallAfterLaunchDisplayFinishedAction"), null);
				// Three conditions must all hold: not yet run, the first display is finished, and
				// the procedure manager is in its BeforeAction state. If the display is finished
				// but the state differs, it returns without latching, so a later call can still
				// run it.
				if (!this.m_isCalledLanchDisplayFinished && this._commonStatusViewModel.LaunchDisplayFinished)
				{
					if (this.ProcManager.CompletePrcStatus == DtProcSection.BeforeAction)
					{
						this.m_isCalledLanchDisplayFinished = true;
					}
					else
					{
						return;
					}

					// A suspended capability check is resumed with this instance's thread-based id
					// before a new check job is added, and the flag is cleared so the resume is
					// not repeated.
					if (this.IsSuspendCapabilityCacheCheck)
					{
						this.GetFacadeAccessAgent().ResumeCapabilityCacheCheck(this.DeviceCapabilityCacheCheckUniqueID);
						this.IsSuspendCapabilityCacheCheck = false;
					}
					this.GetFacadeAccessAgent().AddCapabilityCacheCheckJob(null);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}",
													LOG_CLASS_NAME,
													"CallAfterLaunchDisplayFinishedAction"), null);
			}
		}
		#endregion

		#region コールバック関連メソッド

		/// <summary>
		/// CommonStatusViewModelのPropertyChangedイベントを請け取るハンドラメソッド
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		protected virtual void CommonStatusViewModelPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"CommonStatusViewModelPropertyChangedEventHandler"),
														"Argument1 = {0} : Argument2 = {1}",
														i_sender,
														i_args);
				if (i_args != null)
				{
					switch (i_args.PropertyName)
					{
						// Copies the common model's values back through this class's setters,
						// whose equality checks end the two-way feedback.
						case "Zoom":
							this.Zoom = this.CommonStatusViewModel.Zoom;
							break;
						case "ZoomMode":
							this.ZoomMode = this.CommonStatusViewModel.ZoomMode;
							break;
						case "LaunchDisplayFinished":
							// Raising this event runs
							// commonLaunchDisplayFinishedChangedEventHandler, registered in the
							// constructor, and through it the one-time after-launch action.
							if (this.LaunchDisplayFinishedChanged != null)
							{
								//請求された初回描画時の終了通知
								this.LaunchDisplayFinishedChanged(this, new CDtCompleteProcEventArgs());
							}
							break;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"CommonStatusViewModelPropertyChangedEventHandler"), null);
			}
		}

		/// <summary>
		/// CommonStatusViewModelのグローバル用PropertyChangedイベントを請け取るハンドラメソッド
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		/// <exception cref="CDtEditorBaseException">
		/// アプリケーションクローズ時に、カードが変更された場合</exception>
		protected void CommonStatusViewModelGlobalPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"CommonStatusViewModelGlobalPropertyChangedEventHandler"),
														null);
				if (i_args != null)
				{
					switch (i_args.PropertyName)
					{
						case "IsStarting":
							// When startup ends while no import is running, an import launch is
							// marked as ended; a normal launch keeps null.
							if (!this.CommonStatusViewModel.IsStarting
								&& !this.CommonStatusViewModel.ImportProcessor.IsImporting)
							{
								if (this.IsCanceledImportLaunch != null)
								{
									this.IsCanceledImportLaunch = true;
								}
							}
							break;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}", LOG_CLASS_NAME,
													"CommonStatusViewModelGlobalPropertyChangedEventHandler"),
													null);
			}
		}
		#endregion

		#region 通知用

		/// <summary>
		/// 変更通知イベントを発生させる。
		/// </summary>
		/// <param name="i_createChangeEventArgsMethod">
		/// 変更情報を作成する方法
		/// </param>
		protected void OnChangedNotify(Func<CDtBinderChangeEventArgs> i_createChangeEventArgsMethod)
		{
			// The event arguments are built only if someone listens to ChangedNotify and a cache
			// exists, and the cache is updated before any listener sees the arguments.
			if (i_createChangeEventArgsMethod != null && this.ChangedNotify != null
				&& this.m_cacheDataManager != null)
			{
				CDtBinderChangeEventArgs eventArgs = i_createChangeEventArgsMethod.Invoke();
				this.m_cacheDataManager.UpdateCacheData(this.GetFacadeAccessAgent(), eventArgs);
				onChangedNotify(this.CommonStatusViewModel.DocumentViewModel, eventArgs);
			}
		}
		/// <summary>
		/// カレントページのインデックスを更新する
		/// </summary>
		/// <param name="i_newCurrentPageIndex">
		/// ドキュメント構成変更後のカレントページインデックス
		/// nullのとき、選択ページに最も近いインデックスになるように、
		/// nullでないとき、指定したインデックスに最も近いインデックスになるように、カレントページをセットする
		/// </param>
		protected void UpdateCurrentPageIndex(int? i_newCurrentPageIndex)
		{
			if (this.CommonStatusViewModel != null
				&& this.CommonStatusViewModel.DocumentViewModel != null)
			{
				CDtBinderCacheDataManager cacheDataManager = this.GetCacheDataManager();
				if (cacheDataManager != null)
				{
					int newCurrentPageIndex = 0;
					int numberOfPages = cacheDataManager.GetPageCount();
					// With no pages, -1 is passed as the current index.
					if (numberOfPages == 0)
					{
						// 0ページのとき
						newCurrentPageIndex = -1;
					}
					else
					{
						// 1ページ以上のとき
						if (i_newCurrentPageIndex != null)
						{
							// For example, with 5 pages a request of 7 becomes max(0, 7) = 7 and
							// then min(7, 4) = 4, and a request of -3 becomes 0.
							newCurrentPageIndex = Math.Max(0, (int)i_newCurrentPageIndex);
						}
						else
						{
							IList<int> selectedIndexes = this.GetWorkPaneSelectedIndexes();
							if (0 < selectedIndexes.Count)
							{
								newCurrentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
								// The current page is kept if it is selected; otherwise the lowest
								// selected index is used. For example, with 5 pages, current 4 and
								// selection {3, 1}, the result is 1.
								if (!selectedIndexes.Contains(newCurrentPageIndex))
								{
									newCurrentPageIndex = int.MaxValue;
									foreach (int i in selectedIndexes)
									{
										newCurrentPageIndex = Math.Min(newCurrentPageIndex, i);
									}
								}
							}
							else
							{
								newCurrentPageIndex = 0;
							}
						}
						// The final clamp keeps the index inside the page range, so a stale
						// current page after a deletion lands on the last page.
						newCurrentPageIndex = Math.Min(newCurrentPageIndex, numberOfPages - 1);
					}
					this.CommonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(newCurrentPageIndex, null);
				}
			}
		}


		#endregion

		/// <summary>
		/// モデル変更通知クラスの発行を担うRelayCommandの状態判断メソッド。
		/// </summary>
		/// <param name="i_parameter">デフォルト引数</param>
		/// <returns>は呼ばれていない場合はfalse、呼ばれていた場合はtrueを返す。</returns>
		private bool canNotifyChangeCommandExecute(object i_parameter)
		{
			bool result = true;
			// The command is disabled while the common status view model reports startup, and
			// enabled whenever that model is null.
			if (this.CommonStatusViewModel != null && this.CommonStatusViewModel.IsStarting)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// モデル変更通知クラスの発行を担うRelayCommandのExecuteメソッド。
		/// </summary>
		/// <param name="i_parameter">デフォルト引数</param>
		private void notifyChangeCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"notifyChangeCommandExecute"),
														"Argument1 = {0}",
														i_parameter);
				// A notice is taken only when a whole-area listener exists and the Binder has
				// reached CanInitialize; otherwise it is dropped without a message.
				if (this.ChangedNotify != null && this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitialize))
				{
					if (i_parameter == null)
					{
						throw new ArgumentNullException("i_parameter");
					}
					var modelNotifyChangeData = i_parameter as CDtChangeIwbEventArgs;
					if (modelNotifyChangeData != null)
					{
						// Any one of the printer, device settings, print-output settings, image
						// edit or Bates number edit flags makes this notice schedule its own
						// refresh; the checks stop at the first true flag.
						bool mustNotNoticeTimer = false;
						if (!mustNotNoticeTimer)
						{
							mustNotNoticeTimer = modelNotifyChangeData.IsChangedPrinter;
						}
						if (!mustNotNoticeTimer)
						{
							mustNotNoticeTimer = modelNotifyChangeData.IsDeviceSettingsChange;
						}
						if (!mustNotNoticeTimer)
						{
							mustNotNoticeTimer = modelNotifyChangeData.IsChangedSettingsByOutputPrint;
						}
						if (!mustNotNoticeTimer)
						{
							mustNotNoticeTimer = modelNotifyChangeData.IsImageEdit;
						}
						if (!mustNotNoticeTimer)
						{
							mustNotNoticeTimer = modelNotifyChangeData.IsBatesNumberEdit;
						}
						// A second notice before the first is used up is an error. The stored
						// notice is cleared and the exception kept through the catch below, so the
						// next TriggerNotifyChangeCommand reports it.
						if (this.m_modelNotifyChangeData != null)
						{
							String errorMessage = String.Format(
								CultureInfo.InvariantCulture,
								"変更通知が連続で呼び出されました. 1回目通知 = {0}, 2回目通知 = {1}, ",
								this.m_modelNotifyChangeData,
								modelNotifyChangeData);
							this.m_modelNotifyChangeData = null;
							throw new InvalidOperationException(errorMessage);
						}
						// A copy is stored, so later changes to the caller's arguments do not
						// affect the refresh.
						this.m_modelNotifyChangeData = new CDtChangeIwbEventArgs(modelNotifyChangeData);
						if (mustNotNoticeTimer)
						{
							// Send is the highest dispatcher priority, so the refresh runs ahead
							// of other queued UI work; notices without these flags wait for an
							// explicit TriggerNotifyChangeCommand.
							Dispatcher.BeginInvoke((Action)
							delegate
							{
								this.TriggerNotifyChangeCommand();
							},
							DispatcherPriority.Send);
						}
					}
					else
					{
						// 変更通知がCDtChangeIwbEventArgs以外の型で通知されたため無視します
						CDtDefines.Logger.LogWarning("変更通知がCDtChangeIwbEventArgs以外の型で通知されたため無視します。" +
															"i_parameter = {0}",
															i_parameter);
					}
				}
				return;
			}
			catch (Exception exception)
			{
				// Exceptions are not passed on to the command's caller; they are kept and turned
				// into a status-inconsistent exception at the next refresh.
				CDtDefines.Logger.LogErrorException(exception);
				// キャッシュ時に起きた例外を保持
				this.m_notifyChangeDataCacheException = exception;
				return;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}", LOG_CLASS_NAME,
													"notifyChangeCommandExecute"),
													null);
			}
		}

		/// <summary>
		/// documentViewModelのPropertyChangedイベントのコールバック処理
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		private void documentViewModelPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			// documentViewModelのPropertyChanged時
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"documentViewModelPropertyChangedEventHandler"),
														"Argument1 = {0} : Argument2 = {1}",
														i_sender,
														i_args);
				switch (i_args.PropertyName)
				{
					case "IsRequestingApplyTemplate":
						if (this.CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate)
						{
							// Assigning through the property runs the InitializeStatus setter,
							// which can set or hold the conflict-start event depending on this
							// flag.
							this.InitializeStatus |= DtBinderPluginInitializeStatus.ApplyingTempalte;
						}
						else
						{
							this.InitializeStatus &= ~DtBinderPluginInitializeStatus.ApplyingTempalte;
						}
						break;
					case "IsOpenOrCreate":
						// On open or create, the printer is prepared only for a known document
						// type, and memory is recorded before OpenedOrCreated is set, so the
						// setter's steps see the document as open.
						if (this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
						{
							if (this.GetFacadeAccessAgent().DocumentType
								!= DtDocumentType.None)
							{
								this.CommonStatusViewModel.DocumentViewModel.PreparePrinter();
							}
							this.initializeUsedMemory();
							this.InitializeStatus |= DtBinderPluginInitializeStatus.OpenedOrCreated;
							// ModeChanged is added only when the facade reports that preparing the
							// binder file returned true.
							if (this.GetFacadeAccessAgent().PrepareBinderFile())
							{
								this.InitializeStatus |= DtBinderPluginInitializeStatus.ModeChanged;
							}
							if (this.CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate)
							{
								this.InitializeStatus |= DtBinderPluginInitializeStatus.ApplyingTempalte;
							}
							else
							{
								this.InitializeStatus &= ~DtBinderPluginInitializeStatus.ApplyingTempalte;
							}
						}
						else if (this.InitializeStatus.HasFlag(
							DtBinderPluginInitializeStatus.OpenedOrCreated))
						{
							this.InitializeStatus &= ~DtBinderPluginInitializeStatus.OpenedOrCreated;
						}
						break;
					case "Pages":
						// The page cache follows the document's page list only while a cache
						// manager exists.
						if (this.m_cacheDataManager != null)
						{
							this.m_cacheDataManager.SetPageCache(
								this.CommonStatusViewModel.DocumentViewModel.Pages);
						}
						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"documentViewModelPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// DocumentModelAccessDisabledのPropertyChangedイベントのコールバック処理
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		private void documentModelAccessDisabledPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"documentModelAccessDisabledPropertyChangedEventHandler"),
														"Argument1 = {0} : Argument2 = {1}",
														i_sender,
														i_args);
				if (i_args.PropertyName == "DisabledDocumentModelAccess")
				{
					// Mirrors the document view model's flag into the access gate; Initialize has
					// already created the gate before this handler is subscribed.
					if (this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.DisabledDocumentModelAccess)
					{
						this.DocumentModelAccessAwait.DisableAccess();
					}
					else
					{
						this.DocumentModelAccessAwait.EnableAccess();
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"documentModelAccessDisabledPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// 取り込みプロセッサーのPropertyChangedイベントのコールバック処理
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		private void importProcessorPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"importProcessorPropertyChangedEventHandler"),
														"Argument1 = {0} : Argument2 = {1}",
													i_sender,
													i_args);
				switch (i_args.PropertyName)
				{
					case "IsImporting":
						// When an import ends, editing may be re-enabled for an empty document,
						// and an import launch is marked as ended.
						if (!this.CommonStatusViewModel.ImportProcessor.IsImporting)
						{
							this.onCanEditHandler();
							if (this.IsCanceledImportLaunch != null)
							{
								this.IsCanceledImportLaunch = true;
							}
						}
						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"importProcessorPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// スキャン処理機能のPropertyChangedイベントのコールバック処理
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">請け取ったイベント</param>
		private void scanProcessorPropertyChangedEventHandler(
			// ReSharper disable once CodeAnnotationAnalyzer
			object i_sender, // ReSharper disable once CodeAnnotationAnalyzer
			PropertyChangedEventArgs i_args)
		{
			switch (i_args.PropertyName)
			{
				case "IsScanning":
					//スキャン中のフラグが変化して、スキャン中でないならば、画面更新
					if (!this.CommonStatusViewModel.ScanProcesser.IsScanning)
					{
						this.TriggerNotifyChangeCommand();
					}
					break;
			}
		}

		/// <summary>
		/// CommonStatusViewModelのPropertyChangedイベントのハンドラメソッドを削除する
		/// </summary>
		private void removeCommonStatusPropertyChangedEventHandler()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeCommonStatusPropertyChangedEventHandler"),
														null);
				// Removing a handler that was never added does nothing, so the remove-then-add
				// pattern in Initialize is harmless on first use.
				this.CommonStatusViewModel.PropertyChanged
					-= this.CommonStatusViewModelPropertyChangedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeCommonStatusPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// DocumentViewModelのPropertyChangedイベントのハンドラメソッドを削除する
		/// </summary>
		private void removeDocumentViewModelPropertyChangedEventHandler()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeDocumentViewModelPropertyChangedEventHandler"),
														null);
				this.CommonStatusViewModel.DocumentViewModel.PropertyChanged
					-= this.documentViewModelPropertyChangedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeDocumentViewModelPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// CommunicationEditorReceivedのハンドラメソッドを削除する
		/// </summary>
		private void removeCommunicationEditorReceivedEventHandler()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeCommunicationEditorReceivedEventHandler"),
														null);
				this.CommonStatusViewModel.CommunicationEditorReceived
					-= this.CommunicationEditorReceivedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeCommunicationEditorReceivedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// documentModelAccessDisabledのPropertyChangedイベントのハンドラメソッドを削除する
		/// </summary>
		private void removeDocumentModelAccessDisabledPropertyChangedEventHandler()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeDocumentModelAccessDisabledPropertyChangedEventHandler"),
														null);
				this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.PropertyChanged
					-= this.documentModelAccessDisabledPropertyChangedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}", LOG_CLASS_NAME,
														"removeDocumentModelAccessDisabledPropertyChangedEventHandler"),
														null);
			}
		}

		/// <summary>
		/// コールバック関数：取り込み中は逐次表示の更新通知を行う
		/// </summary>
		/// <param name="i_information"></param>
		private void updateViewByBackgroundImportCallback(CDtImportUpdateViewInformation i_information)
		{
			if (i_information != null)
			{
				// Update events are shown only when ImportUpdateViewNotify has a listener;
				// CompleteUpdate is always passed to the facade agent.
				if (i_information.EventKind == DtImportUpdateViewEventKind.Update)
				{
					if (this.ImportUpdateViewNotify != null)
					{
						CDtDefines.Logger.LogPerformance("Preview枠描画（Invoke前）");
						// Dispatcher.Invoke is synchronous, so the calling thread waits until the
						// UI thread has run this at Background priority.
						this.Dispatcher.Invoke(new Action(() =>
						{
							// 取り込み中ダイアログが表示されていれば閉じる
							if (this._commonStatusViewModel.ImportProcessor.ImportingDialog != null)
							{
								this._commonStatusViewModel.ImportProcessor.CloseImportingDialog();
							}

							var eventArgs = new CDtImportUpdateViewEventArgs();
							eventArgs.UpdateViewInformation = i_information;
							// The cache is updated before listeners are told, so they read data
							// that already includes the import step.
							if (this.m_cacheDataManager != null)
							{
								this.m_cacheDataManager.UpdateCacheData(_commonStatusViewModel.DocumentViewModel, eventArgs);
							}
							onImportUpdateViewNotify(_commonStatusViewModel.DocumentViewModel, eventArgs);
						}), DispatcherPriority.Background);
					}
				}
				else if (i_information.EventKind == DtImportUpdateViewEventKind.CompleteUpdate)
				{
					this.Dispatcher.Invoke(new Action(() =>
					{
						GetFacadeAccessAgent().NotifyViewUpdateCompletedForBackgroundImport();
					}), DispatcherPriority.Background);
				}
			}
		}

		private ManualResetEvent getReadyImportBinderPluginEvent()
		{
			// During an import launch the handle is signalled before it is returned, so the import
			// processor does not wait. Otherwise it stays unsignalled until the InitializeStatus
			// setter sees InitializeConflictCompleted.
			if (m_readyImportBinderPluginEvent != null && IsImportLaunch)
			{
				m_readyImportBinderPluginEvent.Set();
			}
			return m_readyImportBinderPluginEvent;
		}

		/// <summary>
		/// モデル変更通知クラスの作成と変更通知イベントを発生させる。<br />
		/// <br />
		/// 原稿サイズの変更後にプレビューの原稿サイズが更新されないエラーを防ぐため、<br />
		/// ステータス不一致の例外を投げる箇所は、プレビューの更新処理を実行してからにしている。
		/// </summary>
		/// <exception cref="OutOfMemoryException">メモリの領域外だった場合</exception>
		/// <exception cref="CDtRestoreImpossibleException">
		/// 戻すことが出来ない時に復帰処理が実行された場合
		/// </exception>
		/// <exception cref="CDtStatusInconsistentException">
		/// Settings.iwbとPrintTemplate.iwbの状態取得に失敗した場合
		/// </exception>
		private void notifyChangeCommnad()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}", LOG_CLASS_NAME, "notifyChangeCommnad"), null);
				// Does nothing without a whole-area listener or a pending notice; the finally
				// block still clears the notice either way.
				if (this.ChangedNotify != null && this.m_modelNotifyChangeData != null)
				{
					// The analyzer turns the stored notice into preview update-mode flags and
					// changed-settings flags carried by the event arguments.
					var modelNoticeAnalyzer = new CDtDocumentModelNoticeAnalyzer(this.m_modelNotifyChangeData);
					var eventArgs = new CDtBinderChangeEventArgs(this.m_modelNotifyChangeData);
					eventArgs.PrevewUpdateModeFlags = modelNoticeAnalyzer.GetPreviewUpdateModeFlags();
					eventArgs.ChangedSettingFlags = modelNoticeAnalyzer.GetChangedSettingsFlags();
					// 取り込み中に取り込みエラーが発生した場合はキャッシュを作り直す。
					if (this.m_modelNotifyChangeData.IsImportSeriousErrorOccurred)
					{
						// After a serious import error the selection is cleared and the cache
						// rebuilt from scratch instead of updated step by step.
						ClearSelection();

						m_cacheDataManager = null;
						createCacheManager();
					}
					else if (this.m_cacheDataManager != null)
					{
						this.m_cacheDataManager.UpdateCacheData(this.GetFacadeAccessAgent(), eventArgs);
					}
					// Listeners are notified before the current page moves, so the page change
					// below sees views that are already refreshed.
					onChangedNotify(this._commonStatusViewModel.DocumentViewModel, eventArgs);

					//取り込み完了通知後にカレントページを変更している
					if (eventArgs.IsCompositionChange)
					{
						//文書構成の変更により、選択ページとカレントページの位置がずれることがある
						//（1ページ目にページ挿入、1ページ目選択中の時、選択ページは1ページ目、カレントページは2ページ目になっている、など）
						//最も近い選択ページにカレントページを移動する
						//Undo/Redo時は現在のカレントページを維持する
						if (!this.CommonStatusViewModel.UndoingRedoing)
						{
							this.UpdateCurrentPageIndex(null);
						}
					}
				}
			}
			finally
			{
				this.m_modelNotifyChangeData = null;
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}", LOG_CLASS_NAME, "notifyChangeCommnad"), null);
			}
		}

		/// <summary>
		/// プレビューユーザーコントロール、全体ユーザーコントロールに通知を行います。
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_eventArgs">イベント引数</param>
		private void onChangedNotify(object i_sender, CDtBinderChangeEventArgs i_eventArgs)
		{
			// The preview listeners are always called before the whole-area listeners.
			if (this.PreviewChangedNotify != null)
			{
				this.PreviewChangedNotify(i_sender, i_eventArgs);
			}
			if (this.ChangedNotify != null)
			{
				this.ChangedNotify(i_sender, i_eventArgs);
			}
		}

		/// <summary>
		/// プレビューユーザーコントロール、全体ユーザーコントロールに通知を行います。
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_eventArgs">イベント引数</param>
		private void onImportUpdateViewNotify(object i_sender, CDtImportUpdateViewEventArgs i_eventArgs)
		{
			// Import view updates use the same order as onChangedNotify: preview first, then the
			// whole area.
			if (this.PreviewImportUpdateViewNotify != null)
			{
				this.PreviewImportUpdateViewNotify(i_sender, i_eventArgs);
			}
			if (this.ImportUpdateViewNotify != null)
			{
				this.ImportUpdateViewNotify(i_sender, i_eventArgs);
			}
		}

		/// <summary>
		/// キャッシュ管理クラスがあるか確認し、Bindingクラスでキャッシュする情報の作成を行います。
		/// </summary>
		private void createCacheManager()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"createCacheManager"),
														null);
				// A cache is built only if none exists, a document is open or created, and the
				// facade reports binder settings; otherwise the field stays null and cache updates
				// are skipped.
				if (this.m_cacheDataManager == null && this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate && this.GetFacadeAccessAgent().IsExistBinderSettings())
				{
					this.m_cacheDataManager = new CDtBinderCacheDataManager(this.GetFacadeAccessAgent(), this.CommonStatusViewModel.DocumentViewModel.Pages);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"createCacheManager"),
														null);
			}
		}

		/// <summary>
		/// 総使用メモリの設定
		/// </summary>
		/// <exception cref="CDtDocumentModelAccessException">
		/// IwbUnsupportImagingFunctionExceptionを除く
		/// ドキュメントにアクセスすることが出来なかった場合</exception>
		[System.Security.Permissions.SecurityPermissionAttribute(
			System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
		private void initializeUsedMemory()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"initializeUsedMemory"),
														null);
				if (this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
				{
					System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
					if (proc != null)
					{
						// Compare-exchange writes the process's virtual memory size only while the
						// shared value is still zero, so the first document opened by any instance
						// fixes it.
						Interlocked.CompareExchange(ref s_usedMemory, proc.VirtualMemorySize64, 0L);
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
														"{0}.{1}",
														LOG_CLASS_NAME,
														"initializeUsedMemory"),
														null);
			}
		}

		private void onCanEditHandler()
		{
			// Editing is re-enabled only when import is possible, conflict initialization is
			// complete, the document has no pages, editing is off and no import is running.
			if (this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanImport)
				&& this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.InitializeConflictCompleted)
				&& this.CommonStatusViewModel.DocumentViewModel.PageCount < 1
					&& !this.CommonStatusViewModel.CanEdit
					&& !this.CommonStatusViewModel.ImportProcessor.IsImporting)
			{
				// 取り込み完了の場合、かつページ数0でかつ操作不可の場合のみ、操作が出来るように変更を通知するハンドラ
				CDtUIUtility.GetDispatcher().BeginInvoke(
					new Action(this.CommonStatusViewModel.OnCanEditHandler),
					DispatcherPriority.ContextIdle);
			}
		}

		
		/// <summary>
		/// 非同期処理の前後に呼出されるアクションクラスのCompleteProcSectionイベントのハンドラ
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">イベント引数</param>
		private void completeProcEventHandler(object i_sender, CDtCompleteProcEventArgs i_args)
		{
			// Only the BeforeAction section is handled. If the first display has not finished, the
			// common model's handler is queued on the dispatcher and the action can run later
			// through the LaunchDisplayFinished change path.
			if (i_args.ProcSection == DtProcSection.BeforeAction)
			{
				if (this._commonStatusViewModel.LaunchDisplayFinished)
				{
					this.CallAfterLaunchDisplayFinishedAction();
				}
				else
				{
					CDtUIUtility.GetDispatcher().BeginInvoke(
						new Action(this._commonStatusViewModel.OnLaunchDisplayFinishedHandler));
				}
			}
		}

		/// <summary>
		/// PropertyChangedイベントのLaunchDisplayFinishedの変更を受け取ったハンドラ
		/// </summary>
		/// <param name="i_sender">発生元のオブジェクト</param>
		/// <param name="i_args">イベント引数</param>
		private void commonLaunchDisplayFinishedChangedEventHandler(object i_sender, CDtCompleteProcEventArgs i_args)
		{
			// Hands off to the shared after-launch method, whose latch and state check stop it
			// from running twice.
			this.CallAfterLaunchDisplayFinishedAction();
		}
		#endregion

		#region IDisposableのメソッド実装


		/// <summary>
		/// インスタンスの各フィールドに格納された
		/// アンマネージドリソースおよびマネージドリソースの破棄、
		/// またはアンマネージドリソースの破棄のみを行います。
		/// </summary>
		public void Dispose()
		{
			// SuppressFinalize is called even though no finalizer is shown; it also covers
			// subclasses that add one.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>破棄済みかどうか</summary>
		private bool m_disposed;

		/// <summary>ドキュメント変更通知コマンド</summary>
		private CDtRelayCommand m_notifyChangeCommand;

		/// <summary>
		/// インスタンスの各フィールドに格納された
		/// アンマネージドリソースおよびマネージドリソースの破棄、
		/// またはアンマネージドリソースの破棄のみを行います。
		/// </summary>
		/// <param name="i_disposing">マネージドリソースとアンマネージドリソースを解放する場合はtrue、アンマネージドリソースだけを解放する場合はfalse</param>
		protected virtual void Dispose(bool i_disposing)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}",
													LOG_CLASS_NAME, "Dispose"),
													"Argument1 = {0}",
													i_disposing);

				// The disposed flag makes repeated Dispose calls do nothing after the first.
				if (!this.m_disposed)
				{
					// マネージド
					if (i_disposing)
					{
						if (this.m_readyImportBinderPluginEvent != null)
						{
							this.m_readyImportBinderPluginEvent.Dispose();
							this.m_readyImportBinderPluginEvent = null;
						}

						// The three lifetime subscriptions from the constructor are removed first,
						// so processors cannot call back into a half-disposed object.
						if (this._commonStatusViewModel != null && this._commonStatusViewModel.ScanProcesser != null)
						{
							this._commonStatusViewModel.ScanProcesser.PropertyChanged -= this.scanProcessorPropertyChangedEventHandler;
						}
						if (this._commonStatusViewModel != null && this._commonStatusViewModel.ImportProcessor != null)
						{
							this._commonStatusViewModel.ImportProcessor.PropertyChanged -= this.importProcessorPropertyChangedEventHandler;
						}
						if (this._commonStatusViewModel != null)
						{
							this.CommonStatusViewModel.PropertyChanged -= this.CommonStatusViewModelGlobalPropertyChangedEventHandler;
						}
						if (this._binderImportProcessor != null)
						{
							this._binderImportProcessor.Dispose();
							this._binderImportProcessor = null;
						}
						// 破棄前にハンドラの削除を行う。
						if (this.m_notifyChangeCommand != null)
						{
							if (this._commonStatusViewModel != null)
							{
								// 中断処理から変更通知を除去する。
								this.Suspend();
							}
							this.m_notifyChangeCommand = null;
						}

						if (this.DocumentModelAccessAwait != null)
						{
							this.DocumentModelAccessAwait.Dispose();
							this.DocumentModelAccessAwait = null;
						}

						this.LaunchDisplayFinishedChanged -= this.commonLaunchDisplayFinishedChangedEventHandler;
						// The handler is removed before the procedure manager is disposed, so
						// disposing it cannot raise a completion into this object.
						this.ProcManager.CompleteProcSection -= this.completeProcEventHandler;
						
						this.ProcManager.Dispose();
						this.ProcManager = null;

						// 参照参照のnull化
						this._commonStatusViewModel = null;
						this._resourceManager = null;
						this.Dispatcher = null;
						this.m_modelNotifyChangeData = null;
					}
					// フラグ
					this.m_disposed = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture,
													"{0}.{1}",
													LOG_CLASS_NAME, "Dispose"),
													null);
			}
		}
		#endregion
	}
}
