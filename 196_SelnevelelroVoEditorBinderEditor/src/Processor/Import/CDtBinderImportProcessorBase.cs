/*
 * Runs a background import of files into a binder document and keeps the document model, the view
 * and the importing dialog in step while it runs. A derived class first calls
 * InitializeImportProcess, then PrepareImport or PrepareBackgroundImport, then
 * RunBackgroundImport. RunBackgroundImport starts a worker task that queues each file into a
 * CDtBackgroundImporter. The importer's events reach importerEventMethod, which adds chapters and
 * pages to the binder document, forwards progress notices to the view, and counts progress in the
 * nested CDtBackgroundImportManager. When every wait flag in that manager is cleared,
 * CompletedBackgroundImport decides success from the last page position, rolls back added chapters
 * on serious errors, cleans up and shows result messages. Document access goes through
 * CDtModelTaskFactory.RunNew on the model's task scheduler, and view work goes through the UI
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Library.UI;
using Size = System.Drawing.Size;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
	/// <summary>
	/// バインダー編集向けのインポート処理の基底クラスです。
	/// </summary>
	public abstract class CDtBinderImportProcessorBase : IDisposable
	{
		#region private member

		/// <summary>
		/// 本クラスのログ出力用クラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtBinderImportProcessorBase";

		/// <summary>
		/// Dispose済みか否かを表します。
		/// </summary>
		private bool m_isDisposed;

		/// <summary>
		/// データモデルのViewModelです。
		/// </summary>
		private CDtCommonStatusViewModel _commonStatusViewModel;

		/// <summary>
		/// Viewのディスパッチャーです。
		/// </summary>
		private Dispatcher _uiDispatcher;

		/// <summary>
		/// Viewにデータモデルを適用するためのコマンドのデリゲートです。
		/// </summary>
		private NotifyChangeCommandCallback m_notifyChangeCommand;

		/// <summary>
		/// インポート中のビュー更新処理のコールバックです。
		/// </summary>
		private ImportUpdateViewCallback m_updateViewCallback;

		/// <summary>
		/// Bindine向けのインポートプラグインから通知を受けるためのコールバックです。
		/// </summary>
		private GetReadyImportBinderPluginEventCallback m_getReadyImportBinderPluginEventCallback;

		/// <summary>
		/// インポート処理を非同期で実行するためのクラスです。
		/// </summary>
		private CDtBackgroundImporter m_backgroundImporter;

		/// <summary>
		/// インポート完了処理を実行済みか否かを表すフラグです。
		/// </summary>
		private bool m_isCompleted;

		/// <summary>
		/// インポート中の処理か否かを示すイベントです。
		/// </summary>
		private EventWaitHandle m_importProcessEvent;

		/// <summary>
		/// インポートがキャンセルされたイベントです。
		/// </summary>
		private EventWaitHandle m_canceledImportProcessEvent;

		/// <summary>
		/// Viewにインポート処理完了メッセージを送信したか否かのフラグです。
		/// </summary>
		private bool _isRecievedImportNotify;

		/// <summary>
		/// Viewにインポート処理完了メッセージを送信したか否かのフラグのリーダー・ライター排他用オブジェクトです。
		/// </summary>
		private ReaderWriterLock m_isRecievedImportNotifyLock;

		/// <summary>
		/// インポート前の最後のページの位置を表します。
		/// </summary>
		private CDtCompositionPlace m_lastPageBeforeImport;

		/// <summary>
		/// バックグラウンド処理のインポートを管理します。
		/// </summary>
		private CDtBackgroundImportManager m_importManager;

		/// <summary>
		/// インポート処理の通知回数のカウント値です。同じ値の場合はインクリメント処理に失敗します。
		/// </summary>
		private int m_isPrepareImportCount;

		#endregion

		#region CommonStatusViewModel Property

		/// <summary>
		/// データモデルのViewModelを取得します。
		/// </summary>
		protected CDtCommonStatusViewModel CommonStatusViewModel
		{
			get
			{
				return _commonStatusViewModel;
			}
		}

		#endregion // Property Definition

		#region UiDispatcher Property

		/// <summary>
		/// Viewのディスパッチャーを取得します。
		/// </summary>
		protected Dispatcher UiDispatcher
		{
			get
			{
				return _uiDispatcher;
			}
		}

		#endregion // Property Definition

		#region IsRecievedImportNotify Property

		/// <summary>
		/// Viewに<see cref="elroVo.DocumentModel.Common.Import.DtImportProcessNotify.EndProcess"/>を送信したか否かを示すフラグを取得・設定します。
		/// </summary>
		private bool IsRecievedImportNotify
		{
			get
			{
				// The getter uses the lock that the setter creates. InitializeImportProcess
				// assigns this flag before the importer is started, so the lock exists by the time
				// importerEventHandler reads it.
				bool result = false;
				try
				{
					// Readers share the ReaderWriterLock and a writer holds it alone, so the
					// importer thread and the UI thread can each read or write the flag without
					// tearing.
					m_isRecievedImportNotifyLock.AcquireReaderLock(Timeout.Infinite);
					result = this._isRecievedImportNotify;
				}
				finally
				{
					m_isRecievedImportNotifyLock.ReleaseReaderLock();
				}

				return result;
			}

			set
			{
				try
				{
                    // The lock is created on the first write and kept for the life of the
                    // instance. Later imports reuse the same lock.
                    if (m_isRecievedImportNotifyLock == null)
                    {
                        m_isRecievedImportNotifyLock = new ReaderWriterLock();
                    }
					m_isRecievedImportNotifyLock.AcquireWriterLock(Timeout.Infinite);
					this._isRecievedImportNotify = value;
				}
				finally
				{
					m_isRecievedImportNotifyLock.ReleaseWriterLock();
				}
			}
		}
		#endregion // Property Definition

		#region ImportManager Property

		/// <summary>
		/// 非同期で行われるインポート処理を管理するオブジェクトを取得します。
		/// </summary>
		private CDtBackgroundImportManager ImportManager
		{
			get
			{
			    // The manager is created on first use. Its constructor already runs Initialize(0,
			    // 0), so before InitializeImportProcess the counters are zero and
			    // IsImportProcessing is false.
			    if (m_importManager == null)
			    {
					m_importManager = new CDtBackgroundImportManager();
			    }
				return m_importManager;
			}
		}

		#endregion // Property Definition
		#region ImportProcessEvent Property

		/// <summary>
		/// インポート中の処理か否かを示すイベントを取得します。
		/// </summary>
		private EventWaitHandle ImportProcessEvent
		{
			get
			{
				// The handle is manual-reset, so it stays signaled from InitializeImportProcess
				// until CompletedBackgroundImport or a cancel notice resets it. cancelImport polls
				// it to tell whether an import is still running.
				if (m_importProcessEvent == null)
				{
					m_importProcessEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
				}

				return m_importProcessEvent;
			}
		}
		#endregion // Property Definition
		#region CanceledImportProcessEvent Property

		/// <summary>
		/// インポートがキャンセルされたイベントを取得します。
		/// </summary>
		private EventWaitHandle CanceledImportProcessEvent
		{
			get
			{
				// cancelImport sets this handle and InitializeImportProcess resets it. The
				// callbacks test it with WaitOne(0), which returns at once and does not block the
				// importer thread.
				if (m_canceledImportProcessEvent == null)
				{
					m_canceledImportProcessEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
				}

				return m_canceledImportProcessEvent;
			}
		}
		#endregion // Property Definition

		#region IsDocumentModelAccessDisabled Property

		/// <summary>
		/// データモデルへのアクセスの無効化を設定する場合は true、有効化を設定する場合は 
		/// false を取得・設定します。
		/// </summary>
		protected bool IsDocumentModelAccessDisabled
		{
			// A derived class sets this to true when it disables model access. The UI callback
			// queued by CleanupImport then ends the DocumentModelAccessDisabled scope and sets
			// this back to false.
			get; set;
		}
		#endregion // Property Definition

		#region Constructor and Destructor Definitions

		/// <summary>
		/// 本クラスの新しいインスタンスを初期化します。
		/// </summary>
		protected CDtBinderImportProcessorBase()
		{
		}

		/// <summary>
		/// 必要なパラメータを指定して、本クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="i_commonStatusViewModel">アプリケーションの共通処理を行います。</param>
		/// <param name="i_uiDispatcher">ビューがバインドされている <see cref="System.Windows.Threading.Dispatcher"/> オブジェクトです。</param>
		/// <param name="i_notifyChangeCommand">ビューにデータモデルを適用するためのコマンドのデリゲートです。</param>
		/// <param name="i_updateViewCallback">インポート中のビュー更新処理を行います。</param>
		/// <param name="i_getReadyImportBinderPluginEventCallback">BINDERプラグインの読み込み開始を通知するイベントを待機するイベントハンドルを取得します。</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="i_commonStatusViewModel"/>がnullです。</para>
		/// <para>-又は-</para>
		/// <para><paramref name="i_uiDispatcher"/>がnullです。</para>
		/// <para>-又は-</para>
		/// <para><paramref name="i_notifyChangeCommand"/>がnullです。</para>
		/// <para>-又は-</para>
		/// <para><paramref name="i_updateViewCallback"/>がnullです。</para>
		/// <para>-又は-</para>
		/// <para><paramref name="i_getReadyImportBinderPluginEventCallback"/>がnullです。</para>
		/// </exception>
		protected CDtBinderImportProcessorBase(
			CDtCommonStatusViewModel i_commonStatusViewModel,
			Dispatcher i_uiDispatcher,
			NotifyChangeCommandCallback i_notifyChangeCommand,
			ImportUpdateViewCallback i_updateViewCallback,
			GetReadyImportBinderPluginEventCallback i_getReadyImportBinderPluginEventCallback)
		{
			// Each argument is checked in parameter order, so the first null one names the
			// exception. Any exception is logged and rethrown unchanged.
			try
			{
				if (i_commonStatusViewModel == null)
				{
					throw new ArgumentNullException("i_commonStatusViewModel");
				}

				if (i_uiDispatcher == null)
				{
					throw new ArgumentNullException("i_uiDispatcher");
				}

				if (i_notifyChangeCommand == null)
				{
					throw new ArgumentNullException("i_notifyChangeCommand");
				}

				if (i_updateViewCallback == null)
				{
					throw new ArgumentNullException("i_updateViewCallback");
				}

				if (i_getReadyImportBinderPluginEventCallback == null)
				{
					throw new ArgumentNullException("i_getReadyImportBinderPluginEventCallback");
				}

				// These references are kept for the life of the instance. The delegates are called
				// later from the worker thread, the importer's event threads and the UI
				// dispatcher.
				_commonStatusViewModel = i_commonStatusViewModel;
				_uiDispatcher = i_uiDispatcher;
				this.m_notifyChangeCommand = i_notifyChangeCommand;
				this.m_updateViewCallback = i_updateViewCallback;
				this.m_getReadyImportBinderPluginEventCallback = i_getReadyImportBinderPluginEventCallback;
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
		}

		#endregion

		#region Dispose Method

		/// <summary>
		/// 本クラスが使用しているリソースを解放します。
		/// </summary>
		public void Dispose()
		{
			// GC.SuppressFinalize comes after the managed release so a finalizer, if a subclass
			// adds one, does not repeat the work.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 本クラスが使用しているリソースを解放します。
		/// </summary>
		/// <param name="i_disposing">マネージリソースを解放する場合は true です。</param>
		protected virtual void Dispose(bool i_disposing)
		{
			// m_isDisposed makes a second Dispose call do nothing.
			if (!this.m_isDisposed)
			{
				if (i_disposing)
				{
					// The importer and the two lazily created wait handles are released, and their
					// fields are set to null. If the ImportProcessEvent or
					// CanceledImportProcessEvent getter is used after disposal, it creates a new
					// handle.
					if (this.m_backgroundImporter != null)
					{
						this.m_backgroundImporter.Dispose();
						this.m_backgroundImporter = null;
					}

					if (this.m_canceledImportProcessEvent != null)
					{
						this.m_canceledImportProcessEvent.Dispose();
						this.m_canceledImportProcessEvent = null;
					}

					if (this.m_importProcessEvent != null)
					{
						this.m_importProcessEvent.Dispose();
						this.m_importProcessEvent = null;
					}
				}

				// The flag is set even when i_disposing is false, so a later call with true
				// releases nothing more.
				this.m_isDisposed = true;
			}
		}
		#endregion // Method Definition

		#region protected method

		#region InitializeImportProcess Method

		/// <summary>
		/// バックグラウンド処理のインポートの前準備処理を行います。
		/// </summary>
		/// <exception cref="System.Exception">
		/// <para>前準備処理に失敗しました。</para>
		/// </exception>
		protected void InitializeImportProcess()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.InitializeImportProcess");

				// The importer is created once and reused for later imports. Its four handlers are
				// subscribed only here, at creation, so they are never subscribed twice.
				if (m_backgroundImporter == null)
				{
					m_backgroundImporter = new CDtBackgroundImporter(
						((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel,
						this.CommonStatusViewModel.ImportProcessor.EditorTemporaryFolder,
						CDtCommonImportProcessor.GetAuthorName());
					m_backgroundImporter.OccurredException +=
						occurredExceptionCallback;
					m_backgroundImporter.ImporterProcessNotifyHandler +=
						importerEventHandler;
					m_backgroundImporter.TimeoutEventHandler +=
						importTimeoutCallback;
					m_backgroundImporter.NeedPasswordEventHandler +=
						needPasswordCallback;
				}

				// Initialize runs on every import, including when the importer is reused.
				m_backgroundImporter.Initialize();

				// m_isCompleted lets CompletedBackgroundImport run exactly once per import.
				// Signaling ImportProcessEvent marks the import as running, and resetting the
				// canceled handle clears any cancel left over from the previous import.
				this.m_isCompleted = false;
				this.ImportProcessEvent.Set();
				this.CanceledImportProcessEvent.Reset();

				// This first write also creates the reader-writer lock that the getter needs.
				this.IsRecievedImportNotify = false;

				CDtDesktopDocumentModel dm = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
				int currentChapterIndex = 0;
				int nextAddPageNo = 0;

				// インポート前の最後のページの位置を取得
				Action action = delegate
				{
					// The last existing chapter and page are recorded. For example, with 3
					// chapters and 5 pages in the last one, the place is (2, 4). If there are no
					// chapters, the page index stays INVALID_INDEX. CompletedBackgroundImport
					// compares this place with the one after the import.
					IDtBinderDocument bd = dm.GetBinderDocument();
					int chapterIndex = bd.GetChapterCount() - 1;
					int pageIndex = CDtCompositionPlace.INVALID_INDEX;
					if (chapterIndex > CDtCompositionPlace.INVALID_INDEX)
					{
						pageIndex = bd.GetChapterPageCount(chapterIndex) - 1;
					}
					this.m_lastPageBeforeImport = new CDtCompositionPlace(chapterIndex, pageIndex);
					// The chapter count is the index that the first imported chapter will get. The
					// document's total page count becomes the first page number that addPageMethod
					// hands out.
					currentChapterIndex = bd.GetChapterCount();
					nextAddPageNo = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.GetPageCount();
				};
				// currentChapterIndex and nextAddPageNo are read on the next line, so this step
				// depends on RunNew having run the action on the model scheduler before it
				// returns.
				CDtModelTaskFactory.RunNew(dm.TaskScheduler, action);
				// This resets the counters, flags and failure list. It also stores the starting
				// chapter index that rollbackDocumentStructure deletes from.
				this.ImportManager.Initialize(currentChapterIndex, nextAddPageNo);
			}
			catch (Exception)
			{
				// On failure the importer is released and cleared, so the next call creates a new
				// one and subscribes its handlers again.
				if (m_backgroundImporter != null)
				{
					m_backgroundImporter.Dispose();
					m_backgroundImporter = null;
				}
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.InitializeImportProcess");
			}
		}
		#endregion // Method Definition

		private void needPasswordCallback(object i_sender, CDtNeedPasswordEventArgs io_args)
		{
			// The exception is captured inside the UI-thread action and rethrown here, on the
			// importer's thread, so the password request is not forwarded when enabling view
			// updates fails.
			Exception invokeException = null;
			{
				_uiDispatcher.Invoke(new Action(() =>
				{
					try
					{
						// View updates are re-enabled before the password callback runs, because
						// RunBackgroundImport turned them off before starting the worker.
						this.CommonStatusViewModel.CanUpdateView = true;
					}
					catch (Exception exception)
					{
						invokeException = exception;
					}
				}));
			}

			// Throwing the captured exception object here skips the forwarding call below.
			if (invokeException != null)
			{
				throw invokeException;
			}

			((CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor).NeedPasswordCallback(i_sender, io_args);
		}

		#region PrepareImport Method

		/// <summary>
		/// データモデルのインポートのModel更新の前準備を行います。
		/// </summary>
		/// <param name="i_importChapterIndex">指定したインデックスのチャプターをインポートページの最初のチャプターに設定します。</param>
		protected void PrepareImport(
			int i_importChapterIndex)
		{
			try
			{
				// PrepareImport is one of the two ways to prepare the model;
				// PrepareBackgroundImport is the other. Each adds one to m_isPrepareImportCount.
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.PrepareImport", "Argument1 = {0}", i_importChapterIndex);

				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
				System.Action action = delegate
				{
					IDtBinderDocument bd = documentModel.GetBinderDocument();
					// The binder document is prepared with the given chapter as the first chapter
					// of the import, a true flag and no callbacks.
					bd.PrepareImport(
						i_importChapterIndex,
						true,
						null,
						null,
						null);

					// The count is raised before StartProcess is sent. CleanupImport acts only
					// when the count is exactly 1, so one prepare call must pair with one cleanup.
					Interlocked.Increment(ref this.m_isPrepareImportCount);
					bd.SetImportProcessNotify(DtImportProcessNotify.StartProcess, null);
				};
				// The whole action runs through the model's task scheduler, like every other
				// document access in this class.
				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.PrepareImport");
			}
		}
		#endregion // Method Definition

		#region PrepareBackgroundImport Method

		/// <summary>
		/// バックグラウンド処理のインポートのModel更新の前準備を行います。
		/// </summary>
		/// <param name="i_ownerWindow">インポート時オブジェクト所属のウィンドウです。</param>
		/// <param name="i_templateName">印刷テンプレート名です。</param>
		/// <param name="i_forciblyApplyTemplate">印刷テンプレートの適用時、指定したテンプレートが存在しない場合は適用せず、警告ダイアログを表示するか否かを表します。</param>
		/// <exception cref="System.ArgumentException">
		/// <para><paramref name="i_templateName"/>内のテンプレートファイル名が長すぎます。</para>
		/// </exception>
		protected void PrepareBackgroundImport(Window i_ownerWindow, string i_templateName, bool i_forciblyApplyTemplate)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.PrepareBackgroundImport", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ownerWindow, i_templateName, i_forciblyApplyTemplate);

				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;

				// These locals are filled by action1 and read after it, first by
				// checkTemplateSettingResult and then by action2.
				CDtImportOptionSetting optionSetting = null;
				DtImportPrintTemplateSettingResult templateSettingResult = default(DtImportPrintTemplateSettingResult);
				Action action1 = delegate
				{
					// The model is prepared with the view-update callback,
					// updateImportCompletedEventHandler and viewUpdaterExceptionEventEventHandler.
					// The second of these clears the last wait flag and can end the import, and
					// the third cancels it on a view error.
					optionSetting = documentModel.PrepareImport(
						false,
						false,
						this.m_updateViewCallback,
						this.updateImportCompletedEventHandler,
						this.viewUpdaterExceptionEventEventHandler);
					// A print template is set only when a name is given. Otherwise
					// templateSettingResult keeps its default value and action2 never looks at the
					// returned flag.
					if (!string.IsNullOrEmpty(i_templateName))
					{
						templateSettingResult = optionSetting.SetPrintTemplate(i_templateName);
					}
				};

				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action1);
				// This step runs between the two model actions. Any message box it shows is
				// marshalled to the UI dispatcher, and its answer decides whether action2 applies
				// or cancels the template.
				bool isApplyConflictPrintTemplate = this.checkTemplateSettingResult(
					templateSettingResult, i_ownerWindow, i_forciblyApplyTemplate);

				Action action2 = delegate
				{
					// An applied or cancelled template only makes sense when a name was given and
					// SetPrintTemplate ran in action1.
					if (!string.IsNullOrEmpty(i_templateName))
					{
						if (isApplyConflictPrintTemplate)
						{
							optionSetting.ApplyPrintTemplate();
						}
						else
						{
							optionSetting.CancelPrintTemplate();
						}
					}

					// This is the same count-then-StartProcess order as PrepareImport, so
					// CleanupImport later sees a count of 1.
					Interlocked.Increment(ref this.m_isPrepareImportCount);
					documentModel.GetBinderDocument().SetImportProcessNotify(DtImportProcessNotify.StartProcess, null);
				};
				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action2);

				// The pending template request is cleared once the template has been applied or
				// cancelled.
				this.CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.PrepareBackgroundImport");
			}
		}
		#endregion // Method Definition

		#region RunBackgroundImport Method

		/// <summary>
		/// バックグラウンド処理のインポートを開始します。
		/// </summary>
		/// <param name="i_chapterList">インポート対象のファイルリストです。</param>
		/// <param name="i_ownerWindow">インポート時オブジェクト所属のウィンドウです。</param>
		protected void RunBackgroundImport(IList<CDtImportFileList> i_chapterList, Window i_ownerWindow)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.RunBackgroundImport", "Argument1 = {0} : Argument2 = {1}", i_chapterList, i_ownerWindow);

				// The importing dialog is created only when the owner window is loaded, no dialog
				// is showing yet, and the document has no pages.
				if (i_ownerWindow != null)
				{
					if (i_ownerWindow.IsLoaded)
					{
						if (!this.CommonStatusViewModel.ImportProcessor.IsShowedDialog && this.CommonStatusViewModel.DocumentViewModel.PageCount == 0)
						{
							this.CommonStatusViewModel.ImportProcessor.CreateImportingDialog(i_ownerWindow);
						}
					}
				}

				// バックグラウンドでインポート処理を実施をする為に、非同期処理用データを作成
				CDtImportArgs importArgs = this.CreateImportArgs(i_chapterList, i_ownerWindow);
				// View updates stay off while files are read. CleanupImport's UI callback,
				// needPasswordCallback and the error paths turn them back on.
				this.CommonStatusViewModel.CanUpdateView = false;

				// The worker runs on a thread-pool task. This method does not wait for it and goes
				// on to show the dialog.
				Task.Factory.StartNew(() =>
					  this.backgroundImportWorker(importArgs));

				// ImportingDialog was copied into importArgs by CreateImportArgs, so it is
				// non-null only if the processor had a dialog at that moment. ShowDialog is modal:
				// it keeps this call inside the dialog's message loop until
				// CompletedBackgroundImport closes the dialog.
				if (importArgs.ImportingDialog != null)
				{
					if (!importArgs.ImportingDialog.IsLoaded)
					{
					importArgs.ImportingDialog.ShowDialog();
					}
				    // The dialog is brought to the front whether it was just shown or was already
				    // loaded.
				    CDtCommonUIControlsUtility.SetForeground(importArgs.ImportingDialog);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.RunBackgroundImport");
			}
		}
		#endregion // Method Definition

		#region CompletedBackgroundImport Method

		/// <summary>
		/// バックグラウンド処理のインポート完了処理を行います。
		/// </summary>
		/// <exception cref="System.Exception">
		/// <para>インポートの完了処理に失敗しました。</para>
		/// </exception>
		protected void CompletedBackgroundImport()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.CompletedBackgroundImport");

				// m_isCompleted is reset only by InitializeImportProcess. Later calls for the same
				// import, whether from the dispatcher queue, the worker or the error path, do
				// nothing.
				if (this.m_isCompleted == false)
				{
					this.m_isCompleted = true;
					// isSuccess, isCompleted (rollback already done) and isEndImport (cleanup
					// already done) let the catch and finally blocks skip steps that already ran.
					bool isSuccess = false;
					bool isCompleted = false;
					bool isEndImport = false;

					try
					{
						// EndProcess is sent to the view before the document is inspected.
						this.setImportProcessNotifyToViewUpdater(DtImportProcessNotify.EndProcess, null);

						CDtDesktopDocumentModel dm = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;

						// インポートに成功したか否か
						 Action action = delegate
						 {
							 // The last chapter and page are read again in the same way as in
							 // InitializeImportProcess.
							 IDtBinderDocument bd = dm.GetBinderDocument();
							 int chapterIndex = bd.GetChapterCount() - 1;
							 int pageIndex = CDtCompositionPlace.INVALID_INDEX;
							 if (chapterIndex > CDtCompositionPlace.INVALID_INDEX)
							 {
								 pageIndex = bd.GetChapterPageCount(chapterIndex) - 1;
							 }
							var lastPageAfterImport = new CDtCompositionPlace(chapterIndex, pageIndex);
							// Any change in position counts as success. For example, (2, 4) before
							// and (3, 2) after, when a 3-page chapter was added, gives success. If
							// no page was added, the places compare equal and isSuccess stays
							// false.
							if (m_lastPageBeforeImport.CompareTo(lastPageAfterImport) != 0)
							 {
								 isSuccess = true;
							 }
						 };
						CDtModelTaskFactory.RunNew(dm.TaskScheduler, action);

						// A stored exception or a serious error removes every chapter added since
						// the import began and forces the result to failure, even when pages were
						// added.
						if (this.ImportManager.OccuredException != null || this.ImportManager.IsSeriousErrorOccurred)
						{
							this.rollbackDocumentStructure();
							isCompleted = true;
							isSuccess = false;
						}

						// CleanupImport runs here with the final result. isEndImport stops the
						// finally block from running it a second time.
						this.CleanupImport(isSuccess);
						isEndImport = true;

						this._commonStatusViewModel.ImportProcessor.CleareImportedPageCount();

						IntPtr mainWindowHandle = CDtCommonUIControlsUtility.GetTopWindowHandle(
							this.CommonStatusViewModel.ImportProcessor.ImportOwnerWindow);

						// The top window of the import owner is brought forward and the wait
						// cursor is cleared before any result dialog opens.
						CDtWin32Api.SetForegroundWindow(mainWindowHandle);
						Mouse.OverrideCursor = null;

						// バックグラウンドインポート処理で致命的なエラーが発生した場合は、エラーダイアログを表示する
						if (this.ImportManager.OccuredException != null)
						{
							// A fatal exception shows only this error message. The failure list
							// and the warnings below are skipped.
							CDtMessageBox.ShowMessageBox(
								mainWindowHandle,
								"MG_ITE_0028",
								CDtMessageBox.FormatErrorCode("BND", 8));
						}
						else
						{
							// インポートに失敗したファイルがあればインポートエラーダイアログを表示する
							CDtImportFileList importFailList = this.ImportManager.ImportFailList;
							// Files whose result was one of the three warning kinds are not in
							// this list; AddImportFailedFile records them as flags instead.
							if (0 < importFailList.Count)
							{
								((CDtBaseImportProcessor)CommonStatusViewModel.ImportProcessor).ShowImportErrorDialog(
									new CDtReadOnlyImportFileList(importFailList));
							}

							// The warning messages appear only when no serious error occurred,
							// because a serious error has already rolled back the imported
							// chapters.
							if (!this.ImportManager.IsSeriousErrorOccurred)
							{
								if (this.ImportManager.HasSignaturePDFImported)
								{
									// 署名済みPDFがインポートされた場合、ダイアログを表示
									CDtMessageBox.ShowMessageBox(
										mainWindowHandle,
										"MG_ITE_0100",
										string.Empty);
								}

								// 旧形式のアノテーションが含まれる場合は削除して、ダイアログを表示
								bool hasOldAnnotation = false;
								// The check and the removal are two separate model actions.
								// hasOldAnnotation is read on this thread between them to decide
								// whether to remove the annotations and show the message.
								CDtModelTaskFactory.RunNew(dm.TaskScheduler, new Action(() =>
								{
									hasOldAnnotation = dm.IsNeedPieceInfoConversion();
								}));
								if (hasOldAnnotation)
								{
									CDtModelTaskFactory.RunNew(dm.TaskScheduler, new Action(() =>
									{
										dm.RemovePieceInfoAnnotation();
									}));
									CDtMessageBox.ShowMessageBox(
										mainWindowHandle,
										"MG_ITE_0152",
										CDtMessageBox.FormatWarningCode("BND", 8));
								}

								// Each flag set by AddImportFailedFile produces its own warning,
								// so several messages can appear one after another.
								if (this.ImportManager.HasUnsupportedVersionIwdImported)
								{
									// Ver3.0以降形式のIWDを読み込んだ場合にダイアログを表示
									CDtMessageBox.ShowMessageBox(
										mainWindowHandle,
										"MG_ITE_0101",
										CDtMessageBox.FormatWarningCode("BND", 8));
								}
								if (this.ImportManager.HasUnsupportedAnnDataImported)
								{
									// Ver3.0以降形式のアノテーションデータファイルをインポートした場合、ダイアログを表示する
									CDtMessageBox.ShowMessageBox(
										mainWindowHandle,
										"MG_ITE_0102",
										CDtMessageBox.FormatWarningCode("BND", 8));
								}
							}
						}
					}
					catch (Exception exception)
					{
						// A rollback runs here only if neither the rollback above nor cleanup has
						// already happened, because cleanup finalises the import in the model.
						CDtDefines.Logger.LogErrorException(exception);
						if (isCompleted == false && isEndImport == false)
						{
							this.rollbackDocumentStructure();
						}
						// View updates are re-enabled before the exception is rethrown, so the
						// view does not stay frozen.
						this.CommonStatusViewModel.CanUpdateView = true;
						isSuccess = false;
						throw;
					}
					finally
					{
						// Resetting this handle marks the import as finished and ends the waiting
						// loop in cancelImport.
						this.ImportProcessEvent.Reset();

						// Cleanup still runs when an exception stopped the try block before it
						// reached the call above.
						if (isEndImport == false)
						{
							this.CleanupImport(isSuccess);
						}

						// The remaining steps always run: close the dialog, delete temporary
						// files, clear the importing state and cursor, remove the cancel action
						// and release the helper.
						if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
						{
							this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
						}
						this.CommonStatusViewModel.ImportProcessor.DeleteTemporaryFile();
						this.CommonStatusViewModel.ImportProcessor.IsImporting = false;

						Mouse.OverrideCursor = null;
						this.CommonStatusViewModel.ImportProcessor.SetCancellAction(null);
						((CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor).DisposeHelper();
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.CompletedBackgroundImport");
			}
		}
		#endregion // Method Definition

		#region CleanupImport Method

		/// <summary>
		/// インポートの終了処理を行います。
		/// </summary>
		/// <param name="i_success">インポート処理の結果です。</param>
		protected void CleanupImport(bool i_success)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.CleanupImport", "Argument1 = {0}", i_success);

				// Cleanup runs only when the count is exactly 1, and it sets the count to 0 in the
				// same atomic step. For example, a count of 1 runs cleanup once, a second call
				// sees 0 and does nothing, and a count of 2 from two prepare calls is left
				// unchanged with no cleanup.
				if (Interlocked.CompareExchange(ref this.m_isPrepareImportCount, 0, 1) == 1)
				{
					CDtChangeEventArgs args = null;
					System.Action action = delegate
					{
						((CDtOutputDocumentViewModel)this._commonStatusViewModel.DocumentViewModel).DocumentModel.ClearupImport(i_success, out args);
						((CDtOutputDocumentViewModel)this._commonStatusViewModel.DocumentViewModel).DocumentModel.GetBinderDocument().
							SetImportProcessNotify(DtImportProcessNotify.EndProcess, null);
					};
					// ClearupImport and EndProcess run together in one model action, so the view
					// is told the import ended right after the model finishes cleaning up.
					CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)this._commonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler, action);

					// The view work is queued with BeginInvoke and not waited for. Its finally
					// block re-enables view updates even if the notify command throws.
					this._uiDispatcher.BeginInvoke(
						new Action(delegate
						{
							try
							{
								// The access-disabled scope is ended only if a derived class set
								// the flag, and the flag is cleared so the scope is ended just
								// once.
								if (this.IsDocumentModelAccessDisabled)
								{
									((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModelAccessDisabled.End();

									this.IsDocumentModelAccessDisabled = false;
								}

								// Page change notices are turned back on before the notify command
								// applies the model to the view. InvalidateRequerySuggested then
								// makes WPF re-evaluate command availability.
								this._commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = true;
								this.callNotifyChangeCommand();

								CommandManager.InvalidateRequerySuggested();
							}
							finally
							{
								this._commonStatusViewModel.CanUpdateView = true;
							}
						}));
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.CleanupImport");
			}
		}
		#endregion // Method Definition

		#region CreateImportArgs Method

		/// <summary>
		/// 非同期処理用データを作成を作成します。
		/// </summary>
		/// <param name="i_chapterList">インポートファイルのリストです。</param>
		/// <param name="i_ownerWindow">インポート時のオブジェクト所属のウィンドです。</param>
		/// <returns>非同期処理用データを返します。</returns>
		protected CDtImportArgs CreateImportArgs(
			IList<CDtImportFileList> i_chapterList,
			Window i_ownerWindow)
		{
			// The import paper size from the system settings is turned into the largest bitmap
			// size used when images are imported.
			Size importPaperSize = new Size(
				CDtSystemSettingsManager.ImportPaper.Width,
				CDtSystemSettingsManager.ImportPaper.Height);
			Size maxImageSize = ((CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor).GetImportImageMaxSize(importPaperSize);

			// The processor's current importing dialog and the author name are captured now, so
			// later changes to them do not reach this import.
			return new CDtImportArgs(
				i_chapterList,
				this.CommonStatusViewModel.ImportProcessor.ImportingDialog,
				i_ownerWindow,
				maxImageSize,
				CDtCommonImportProcessor.GetAuthorName());
		}
		#endregion // Method Definition

		#endregion // protected method Definition

		#region private method

		#region callbackfunction

		#region importTimeoutCallback method

		/// <summary>
		/// インポート処理でタイムアウトが発生した場合の処理を行います。
		/// </summary>
		/// <param name="i_sender">イベント発信元</param>
		/// <param name="io_eventArgs">タイムアウト時のイベントデータ</param>
		private void importTimeoutCallback(object i_sender, CDtTimeoutEventArgs io_eventArgs)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.importTimeoutCallback", "Argument1 = {0} : Argument2 = {1}", i_sender, io_eventArgs);

				// インポートがキャンセルされている場合は、タイムアウト後の処理をキャンセルとする
				if (this.CanceledImportProcessEvent.WaitOne(0))
				{
					// After a cancel, a timeout is always handled as Cancel, whatever the
					// processor would otherwise choose.
					io_eventArgs.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
				}

				((CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor).ImportTimeoutCallback(io_eventArgs);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.importTimeoutCallback", "Result1 = {0}", io_eventArgs);
			}
		}
		#endregion // method Definition

		#region importerEventHandler method

		/// <summary>
		/// インポート処理の状態を示すイベント通知、およびインポート処理の制御を行うイベントハンドラです。
		/// </summary>
		/// <param name="i_sender">イベント発信元</param>
		/// <param name="i_e">イベントデータ</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "理由を添えて抑止する。\r\n機    能：例外が発生した場合にキャッチして、異常を監視プロセスに通知します。\r\n呼出関数：HikakuKitenInTenbetsu\r\n呼出関数（サブスレッド）：occurredException")]
		private void importerEventHandler(object i_sender, CDtImporterProcessNotifyEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.importerEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
				// WaitOne(0) tests the canceled state without blocking the importer's event
				// thread.
				bool isCanceled = this.CanceledImportProcessEvent.WaitOne(0);

				// After a cancel, every notice is ignored except CanceledImportProcess. None of
				// them reaches the document or the counters.
				if (isCanceled)
				{
					// インポートイベントがキャンセルされている場合
					// 実態がある、ないの判断は無い。

					// インポート処理キャンセルが通知された場合のみ処理
					if (i_e.Notify == DtImporterProcessNotify.CanceledImportProcess)
					{
						// Resetting the running handle here lets cancelImport's waiting loop end
						// once the importer confirms the cancel.
						this.ImportProcessEvent.Reset();
					}
				}
				else
				{
					// インポートイベントがキャンセルされていない場合は
					// 受け取ったイベントによる処理を行う。

					// Viewにインポート処理がReadyとなった事を通知する。
					// この通知が行われる事で、インポート処理が始まっているという事が分かるようにする。
					if (this.IsRecievedImportNotify == false)
					{
						// Only the first notice that is not cancelled sends BeginImportAction. The
						// flag is set before the send, so a later notice does not send it again.
						this.IsRecievedImportNotify = true;
						this.setImportProcessNotifyToViewUpdater(DtImportProcessNotify.BeginImportAction, null);
					}

					// Every notice that is not cancelled, including the first, is then handled
					// normally.
					this.importerEventMethod(i_e);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.importerEventHandler");
			}
		}
		#endregion // method Definition

		#region importerEventMethod method

		/// <summary>
		/// インポート処理の状態を示すイベント通知、およびインポート処理の制御を行うメソッドです。
		/// </summary>
		/// <param name="i_e">イベントデータ</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void importerEventMethod(CDtImporterProcessNotifyEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.importerEventMethod", "Argument1 = {0}", i_e);
				// notify stays None for cases that send nothing to the view. attachment carries
				// the place, if any, sent with the notice.
				DtImportProcessNotify notify = DtImportProcessNotify.None;
				object attachment = null;

				// This is the same lock that the worker and updateImportCompletedEventHandler
				// take, so counter changes and the completion check below never interleave.
				lock (this.ImportManager)
				{
					switch (i_e.Notify)
					{
						case DtImporterProcessNotify.BeginFile:
							{
								// チャプター（属性情報あり）の追加
								this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.BeginChapter);

								string chapterName = i_e.Value as string;
								// A chapter is added only for a non-empty name. Otherwise
								// CurrentChapterIndex keeps pointing at the current chapter and
								// the pages that follow go into it.
								if (!string.IsNullOrEmpty(chapterName))
								{
									this.addChapterMethod(chapterName);
								}

								notify = DtImportProcessNotify.INSERT_NEW_CHAPTER;
								// The attached place holds only the chapter index, either the new
								// chapter or the unchanged current one.
								attachment = new CDtCompositionPlace(this.ImportManager.CurrentChapterIndex);
							}
							break;

						case DtImporterProcessNotify.AddPage:
							{
								// ページ（属性情報なし）の追加
								Size pageSize = (Size)i_e.Value;
								// The page goes to the end of the current chapter, and the
								// returned index is its position in that chapter.
								int pageIndex = this.addPageMethod(pageSize);
								notify = DtImportProcessNotify.InsertedPage;

								CDtCompositionPlace place = new CDtCompositionPlace(this.ImportManager.CurrentChapterIndex, pageIndex);
								attachment = place;

								// Only the first page of the first chapter matches, for example a
								// page added to an empty document. That case also sends
								// TopPageAdded and queues the notify command.
								if (place.ChapterIndex == 0 && place.PageIndex == 0)
								{
									// View側のInsertTopでエラーになってしまうので暫定対応
									this.notifyInsertTopPageToViewUpdater();
								}
							}
							break;

						case DtImporterProcessNotify.EndFile:
							{
								// The chapter is counted as finished only while the chapter wait
								// flag is still set. After a cancel clears that flag, an EndFile
								// notice sends nothing.
								if (this.ImportManager.IsWaitingStatus(CDtBackgroundImportManager.DtImporStatusFlag.WaitChapterProcess))
								{
									this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndChapter);
									notify = DtImportProcessNotify.EndChapter;
								}
							}
							break;

						case DtImporterProcessNotify.AddOriginalFile:
							{
								notify = DtImportProcessNotify.AddOriginalFile;
							}
							break;

						case DtImporterProcessNotify.EndOneFileImportProcess:
							{
								// The value is read as a list of per-file results. Every result
								// except Success and CANCELED is recorded, and the file counter
								// then goes down by one.
								if (this.ImportManager.IsWaitingStatus(CDtBackgroundImportManager.DtImporStatusFlag.WaitFileProcess))
								{
									foreach (CDtBackgroundImportResult errorFile in i_e.Value as List<CDtBackgroundImportResult>)
									{
										if (errorFile.ImportResult.Result != DtImportResult.Success &&
											errorFile.ImportResult.Result != DtImportResult.CANCELED)
										{
											// インポート処理でエラーになったファイル
											this.ImportManager.AddImportFailedFile(errorFile);
										}
									}
									// After this decrement, reaching zero files clears the file
									// wait flag. The chapter count may also drop, as shown in
									// SetNotify.
									this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndFile);

									// 致命傷みたいなエラーが発生した場合は、CDtBackgroundImporterでのキャンセル通知しないと
									// インポート処理が途中で止まるので、処理追加するようにしました。
									if (this.ImportManager.IsSeriousErrorOccurred)
									{
										// A serious error cancels the rest of the import at once,
										// and CompletedBackgroundImport later rolls back the added
										// chapters.
										this.m_backgroundImporter.CancelProcess();
									}
								}
							}
							break;

						case DtImporterProcessNotify.CanceledImportProcess:
							{
								// A cancel zeroes the file and chapter counters, so the checks
								// below can end the document-tree phase and then the whole import.
								this.ImportManager.SetImportProcesCanceledNotify();
							}
							break;

						default:
							break;
					}

					// Most cases send exactly one notice to the view. EndFile without the chapter
					// flag, CanceledImportProcess and unknown notices send none.
					if (notify != DtImportProcessNotify.None)
					{
						this.setImportProcessNotifyToViewUpdater(notify, attachment);
					}

					// For example, one file in one chapter: EndChapter brings the remaining
					// chapters to 0 while the tree flag is still set, so the flag is cleared and
					// FinishImportAction is sent once.
					if (!this.ImportManager.HasRemainChapters &&
						this.ImportManager.IsWaitingEndEditDocumnentTree)
					{
						this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndEditDocumentTree);
						this.setImportProcessNotifyToViewUpdater(DtImportProcessNotify.FinishImportAction, null);
					}

					// The import is over only when all four wait flags are cleared. The
					// view-updater flag is cleared only by updateImportCompletedEventHandler, so
					// this check and that handler together decide who calls the completion.
					if (!this.ImportManager.IsImportProcessing)
					{
						// Completion is queued at Background priority on the UI thread rather than
						// run on the importer's thread, because it shows dialogs and touches the
						// view.
						this._uiDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.CompletedBackgroundImport()));
					}
				}
			}
			catch (Exception exception)
			{
				// The exception is stored for CompletedBackgroundImport, which then rolls back and
				// shows the error message. Cancelling the importer lets it wind down instead of
				// stopping partway.
				CDtDefines.Logger.LogErrorException(exception);
				this.ImportManager.OccuredException = exception;
				this.m_backgroundImporter.CancelProcess();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.importerEventMethod");
			}
		}
		#endregion // method Definition
		
		#region notifyInsertTopPageToViewUpdater method
		/// <summary>
		/// 先頭ページ挿入の通知を行います。
		/// </summary>
		private void notifyInsertTopPageToViewUpdater()
		{
			// TopPageAdded goes to the model first, and the notify command is then queued on the
			// UI thread at Background priority without waiting.
			this.setImportProcessNotifyToViewUpdater(DtImportProcessNotify.TopPageAdded, null);
			this._uiDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.callNotifyChangeCommand()));
		}
		#endregion // method Definition

		#region rollbackDocumentStructure method
		/// <summary>
		/// データモデルの構造を元の状態に戻します。
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <para>「バインダー」形式以外のドキュメントが開かれています。</para>
		/// </exception>
		private void rollbackDocumentStructure()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.rollbackDocumentStructure");

				// StartChapterIndex is the chapter count captured at InitializeImportProcess, so
				// every chapter from that index on was added by this import.
				int startChapterIndex = this.ImportManager.StartChapterIndex;
				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
				System.Action action = delegate
				{
					IDtBinderDocument bd = documentModel.GetBinderDocument();
					// For example, with 3 chapters before the import (start 3) and 5 after,
					// chapters 3 and 4 are deleted. If nothing was added, the end is 2, the loop
					// adds nothing and no delete call is made.
					int endChapterIndex = bd.GetChapterCount() - 1;
					if (0 <= endChapterIndex && 0 <= startChapterIndex)
					{
						IList<int> deleteChapterIndexList = new List<int>();
						for (int chapterIndex = startChapterIndex; chapterIndex <= endChapterIndex; chapterIndex++)
						{
							deleteChapterIndexList.Add(chapterIndex);
						}
						if (deleteChapterIndexList.Count > 0)
						{
							bd.DeleteChaptersForImport(deleteChapterIndexList);
						}
					}
				};

				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.rollbackDocumentStructure");
			}
		}
		#endregion // method Definition

		#region addChapterMethod method

		/// <summary>
		/// インポートファイルのチャプター名からチャプター（属性情報あり）の追加を行います。
		/// </summary>
		/// <param name="i_chapterName">新規作成するチャプターの名称です。</param>
		/// <exception cref="System.ArgumentException">
		/// <para>「バインダー」形式以外のドキュメントが開かれています。</para>
		/// </exception>
		private void addChapterMethod(string i_chapterName)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.addChapterMethod", "Argument1 = {0}", i_chapterName);

				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
				int newIndex = 0;
				System.Action action = delegate
				{
					IDtBinderDocument bd = documentModel.GetBinderDocument();
					// The chapter count is the next free index, so the new chapter is always
					// appended at the end.
					newIndex = bd.GetChapterCount();

					int maxNameLength = bd.GetMaxChapterNameLength();
					string name = i_chapterName;
					// A name longer than the document's limit is cut to its first characters. For
					// example, with a limit of 10, a 14-character name keeps its first 10.
					if (maxNameLength < name.Length)
					{
						name = name.Substring(0, maxNameLength);
					}

					bd.InsertNewChapterForImport(newIndex, name);
				};
				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);
				// newIndex is read after RunNew returns, and later pages go into this chapter.
				this.ImportManager.CurrentChapterIndex = newIndex;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.addChapterMethod");
			}
		}
		#endregion // method Definition

		#region addPageMethod method

		/// <summary>
		/// 掲示用データ用の「ページ番号無」で１ページ挿入します。（属性情報無し）
		/// </summary>
		/// <param name="i_pageSize">挿入するページサイズです。</param>
		/// <returns>挿入したページのインデックスをページ番号で返します。</returns>
		/// <exception cref="System.ArgumentException">
		/// <para>「バインダー」形式以外のドキュメントが開かれています。</para>
		/// </exception>
		private int addPageMethod(Size i_pageSize)
		{
			int pageIndex = -1;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.addPageMethod", "Argument1 = {0}", i_pageSize);

				// The chapter index and page number are read before the model action, and the page
				// number is advanced only after that action.
				int chapterIndex = this.ImportManager.CurrentChapterIndex;
				int addPageNo = this.ImportManager.NextAddPageNo;
				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;

				System.Action action = delegate
				{
					IDtBinderDocument bd = documentModel.GetBinderDocument();
					// The chapter's page count is the index just past its last page, so the page
					// is appended. For example, a chapter with 4 pages gets the new page at index
					// 4.
					pageIndex = bd.GetChapterPageCount(chapterIndex);
					bd.InsertNoDocumentPage(
						chapterIndex,
						pageIndex,
						addPageNo,
						i_pageSize.Width,
						i_pageSize.Height);
				};
				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);
				// Each inserted page takes the next number in sequence. For example, with 12 pages
				// in the document at the start, the first imported page gets number 12 and the
				// next gets 13.
				this.ImportManager.NextAddPageNo = addPageNo + 1;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.addPageMethod", "Return = {0}", pageIndex);
			}

			// The index within the chapter is returned; it is not the document-wide page number.
			return pageIndex;
		}
		#endregion // method Definition

		#region setImportProcessNotifyToViewUpdater
		/// <summary>
		/// インポート処理を通知します。
		/// </summary>
		/// <param name="i_notify">インポート中に発生するイベントをModelからViewに通知する列挙です。</param>
		/// <param name="i_object">イベントに付加する情報となります。</param>
		/// <exception cref="System.ArgumentException">
		/// <para>「バインダー」形式以外のドキュメントが開かれています。</para>
		/// </exception>
		private void setImportProcessNotifyToViewUpdater(DtImportProcessNotify i_notify, object i_object)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.setImportProcessNotifyToViewUpdater", "Argument1 = {0} : Argument2 = {1}", i_notify, i_object);

				CDtDesktopDocumentModel documentModel =
					((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
				System.Action action = delegate
				{
					// Every view notice in this class reaches the view through
					// SetImportProcessNotify on the binder document, run on the model scheduler.
					documentModel.GetBinderDocument().SetImportProcessNotify(i_notify, i_object);
				};
				CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.setImportProcessNotifyToViewUpdater");
			}
		}
		#endregion // method Definition

		#region occurredExceptionCallback method

		/// <summary>
		/// 各所でスローされた例外を捕捉・通知し、インポートをキャンセルする処理を行います。
		/// </summary>
		/// <param name="i_sender">オブジェクトのインスタンスです。</param>
		/// <param name="i_occurredExceptionEventArgs">イベント情報です。</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Viewに監視プロセス通知をするため、例外が発生した場合にキャッチして故障処理へ回します。\r\n\r\n呼出元：ファイルインポートボタンクリック")]
		private void occurredExceptionCallback(
			object i_sender,
			CDtImportOccurredExceptionEventArgs i_occurredExceptionEventArgs)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.occurredExceptionCallback", "Argument1 = {0} : Argument2 = {1}", i_sender, i_occurredExceptionEventArgs);

				// The import is cancelled and waited on first, and then the reported exception
				// object is thrown on this thread, so it reaches whoever raised the event.
				this.cancelImport();
				throw i_occurredExceptionEventArgs.Exception;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.occurredExceptionCallback", "Result1 = {0}", i_occurredExceptionEventArgs);
			}
		}
		#endregion // method Definition

		#endregion

		/// <summary>
		/// インポート処理をキャンセルを行います。
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "キャンセルイベントの設定を行う為、例外が発生した場合にキャッチしてログ出力を行います。\r\n\r\n呼出元初回：ファイルインポートボタンクリック")]
		private void cancelImport()
		{
			// The finally block releases the helper whether or not an import was running.
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.cancelImport");

				// Nothing is cancelled unless the running handle is set, so a cancel after
				// completion only releases the helper.
				if (this.ImportProcessEvent.WaitOne(0))
				{
					// The canceled handle is set before the importer is told to cancel, so any
					// notice arriving meanwhile is already filtered by the callbacks.
					this.CanceledImportProcessEvent.Set();
					this.m_backgroundImporter.CancelProcess();
					// The loop polls every 100 ms while the import is marked running and pumps the
					// dispatcher each time. It ends when CompletedBackgroundImport or the
					// CanceledImportProcess notice resets the handle.
					while (this.ImportProcessEvent.WaitOne(100))
					{
						this.doEvents();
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
				((CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor).DisposeHelper();
				CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.cancelImport");
			}
		}

		#region doEvents Method

		/// <summary>
		/// アプリケーションのメッセージループを手動で処理する方法を提供します。
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "メッセージループを呼び出しを行う為、例外が発生した場合にキャッチしてログ出力を行います。\r\n\r\n呼出元初回：ファイルインポートボタンクリック")]
		private void doEvents()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.doEvents");
				// A nested dispatcher frame is pushed, and a Background-priority item is queued
				// that ends it. Work queued above Background priority is processed first, then the
				// frame exits and control returns here.
				DispatcherFrame frame = new DispatcherFrame();
				// Dispatcher.CurrentDispatcher belongs to the calling thread, so this pumps
				// whichever thread runs cancelImport.
				Dispatcher.CurrentDispatcher.BeginInvoke(
					DispatcherPriority.Background,
					new DispatcherOperationCallback(this.exitFrames),
					frame);
				Dispatcher.PushFrame(frame);
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.doEvents");
			}
		}
		#endregion // Method Definition

		/// <summary>
		/// tframeオブジェクトが入っているかどうかをテストします。
		/// </summary>
		/// <param name="i_frame">フレームリストを取得します。</param>
		/// <returns>操作が正常に終了した場合はnullを返します。</returns>
		private object exitFrames(object i_frame)
		{
			((DispatcherFrame)i_frame).Continue = false;

			// Setting Continue to false ends the frame pushed by doEvents. The return value is
			// unused.
			return null;
		}

		#region checkTemplateSettingResult Method

		/// <summary>
		/// 印刷テンプレートの設定結果をチェックすします。
		/// </summary>
		/// <param name="i_templateSettingResult">印刷テンプレートの設定結果です。</param>
		/// <param name="i_ownerWindow">インポート時のオブジェクト所属のウィンドです。</param>
		/// <param name="i_forciblyApplyTemplate">対象のファイルが存在しない場合、指定した対象のファイルのサポートと違う場合に警告ダイアログを表示するかどうか、ダイアログを表示しない場合は常に失敗結果で返します。</param>
		/// <returns>リターンOKの場合は<c>true</c>を返します。リターンNGの場合は<c>false</c>を返します。</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "理由を添えて抑止する。\r\n機    能：電子文書ツールバー印刷、及び上書き保存ボタンクリックのみ使用する。使用する前はNullチェックが行われている。\r\n呼出関数：OutputDocument.UIElement_PreviewKeyInputDocument\r\n呼出関数（サブスレッド）：PreviewMouseRightButtonUp")]
		private bool checkTemplateSettingResult(
			DtImportPrintTemplateSettingResult i_templateSettingResult,
			Window i_ownerWindow,
			bool i_forciblyApplyTemplate)
		{
			// The result starts as true, so NoProblem, and a conflict with forced application,
			// return true without any dialog.
			bool isApplyConflictPrintTemplate = true;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.checkTemplateSettingResult", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_templateSettingResult, i_ownerWindow, i_forciblyApplyTemplate);

				switch (i_templateSettingResult)
				{
					// A missing template file shows an error on the UI thread and the template is
					// not applied.
					case DtImportPrintTemplateSettingResult.NotFoundPrintTemplateFile:
						this._uiDispatcher.Invoke(new Action(
							delegate
							{
								CDtMessageBox.ShowMessageBox(
									i_ownerWindow,
									"MG_ITE_0139",
									CDtMessageBox.FormatErrorCode("BND", 8));
							}));

						isApplyConflictPrintTemplate = false;
						break;

					case DtImportPrintTemplateSettingResult.ConflictPrintTemplate:
						// With forced application the conflicting template is applied without
						// asking.
						if (i_forciblyApplyTemplate)
						{
							break;
						}

						// Without forced application the user is asked, and only a Yes answer
						// keeps the result true.
						this._uiDispatcher.Invoke(new Action(
							delegate
							{
								if (CDtMessageBox.ShowMessageBox(
									i_ownerWindow,
									"MG_ITE_0140",
									string.Empty) != DtMessageResult.Yes)
								{
									isApplyConflictPrintTemplate = false;
								}
							}));
						break;

					case DtImportPrintTemplateSettingResult.NoProblem:
						break;

					// Any other result value means the template is not applied.
					default:
						isApplyConflictPrintTemplate = false;
						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.checkTemplateSettingResult", "Return = {0}", isApplyConflictPrintTemplate);
			}

			return isApplyConflictPrintTemplate;
		}
		#endregion // Method Definition

		#region backgroundImportWorker Method

		/// <summary>
		/// バックグラウンド処理のインポートを行います。
		/// </summary>
		/// <param name="i_importArgs">非同期処理用データです。</param>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void backgroundImportWorker(CDtImportArgs i_importArgs)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.backgroundImportWorker", "Argument1 = {0}", i_importArgs);
				if (i_importArgs != null)
				{
					ManualResetEvent readyImportBinderPluginEvent = null;
					Action action = delegate
					{
						// The plugin-ready handle is fetched on the UI thread, and Invoke waits
						// for it before the worker goes on.
						readyImportBinderPluginEvent = this.m_getReadyImportBinderPluginEventCallback();
					};
					this._uiDispatcher.Invoke(action, DispatcherPriority.Normal);

					if (readyImportBinderPluginEvent != null)
					{
						// The worker blocks with no timeout until the handle is signaled. A null
						// handle means there is nothing to wait for.
						readyImportBinderPluginEvent.WaitOne();
					}
					// The cancel action is registered only after the plugin is ready, so a cancel
					// from the processor runs cancelImport against an import that is about to
					// start.
					this.CommonStatusViewModel.ImportProcessor.SetCancellAction(new Action(this.cancelImport));
					IList<CDtImportFileList> chapterList = i_importArgs.ImportChapterList;
					// A null chapter list queues nothing, so completion is invoked directly on the
					// import UI dispatcher at ApplicationIdle priority.
					if (chapterList != null)
					{
						backgroundImportCore(chapterList, i_importArgs.MaxImageSize);
					}
					else
					{
						this._commonStatusViewModel.ImportProcessor.ImportUIDispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
						{
							this.CompletedBackgroundImport();
						}));
					}
				}
				i_importArgs.Result = DtBackgroundWorkerResult.Success;
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				// On failure, the dialog is closed and an error shown on the main window's thread,
				// then completion runs and view updates are re-enabled. The failure handling is
				// skipped when there is no main window.
				if (i_importArgs.MainWindow != null)
				{
					i_importArgs.MainWindow.Dispatcher.Invoke(
						new Action(delegate
						{
							if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
							{
								this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
							}
							CDtMessageBox.ShowMessageBox(
								i_importArgs.MainWindow,
								"MG_ITE_0028",
								CDtMessageBox.FormatErrorCode("BND", 8));
							this.CompletedBackgroundImport();
							this.CommonStatusViewModel.CanUpdateView = true;
						}));
				}
				// The result records only success or failure; the exception itself is logged here
				// and not stored in importArgs.
				i_importArgs.Result = DtBackgroundWorkerResult.Fail;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.backgroundImportWorker");
			}
		}
		#endregion // Method Definition

		#region backgroundImportCore Method

		/// <summary>
		/// バックグラウンド処理のインポート処理を行います。
		/// </summary>
		/// <param name="i_chapterList">インポートを行うチャプターリストを取得します。</param>
		/// <param name="i_maxImageSize">ビットマップの最大サイズを取得します。</param>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void backgroundImportCore(IList<CDtImportFileList> i_chapterList, Size? i_maxImageSize)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.backgroundImportCore", "Argument1 = {0} : Argument2 = {1}", i_chapterList, i_maxImageSize);
				// インポートすべきファイルを取得する
				// ※インポートファイルが 0 件の場合は、このままインポートは終了
				this.m_backgroundImporter.MaxImageSize = i_maxImageSize;

				// The first pass counts every listed file with BeginFile before any file is
				// queued. For example, chapters of 3 and 1 files give 4 remaining files and 4
				// remaining chapters, and all wait flags are set.
				foreach (CDtImportFileList chapter in i_chapterList)
				{
					for (int j = 0; j < chapter.Count; j++)
					{
						lock (this.ImportManager)
						{
							this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.BeginFile);
						}
					}
				}

				// インポートより先に、インポートに必要なデータを用意する
				bool isSuccess = false;
				foreach (CDtImportFileList chapter in i_chapterList)
				{
					// The chapter flag stays true until a file of this chapter is actually queued.
					// So if the first file fails, the next file is still the one that creates the
					// chapter.
					bool isFirstFile = true;
					for (int index = 0, count = chapter.Count; index < count; index++)
					{
						// A file already marked with a result is recorded as failed, and its count
						// is ended at once, so the totals from the first pass still reach zero.
						if (chapter[index].Result != DtImportResult.None)
						{
							// チャプター化する時点でエラーが発生しているファイル
							// ファイルによるチャプターでインポートに失敗した対象が、他のチャプターにまたがるので、ここで先に元ファイルを登録
							this.ImportManager.AddImportFailedFile(chapter[index]);
							lock (this.ImportManager)
							{
								this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndFile);
							}
							continue;
						}

						CDtReadOnlyImportFileList fileList = null;
						CDtImportFile file = chapter[index];
						// The file is expanded into the list of files to import. Attached files in
						// a longer list add their own BeginFile counts inside that method.
						CDtImportFileListFromLocationPath listFromLocationPath =
							this.getImportFileListFromLocationPath(ref file, isFirstFile, true);
						DtGetImportFileListFromLocationPathResult creatingListResult = listFromLocationPath.Result;
						fileList = listFromLocationPath.ImportFileList;

						// NotFound is reported as an unsupported file and every other failure as a
						// general error. The file is recorded and its count ended.
						if (creatingListResult != DtGetImportFileListFromLocationPathResult.Success)
						{
							if (creatingListResult == DtGetImportFileListFromLocationPathResult.NotFound)
							{
								chapter[index].Result = DtImportResult.NotSupportFileError;
							}
							else
							{
								chapter[index].Result = DtImportResult.ERROR_FAILURE;
							}
							this.ImportManager.AddImportFailedFile(chapter[index]);
							lock (this.ImportManager)
							{
								this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndFile);
							}

						}

						// The returned list is walked even after a failed expansion. Each entry
						// without a result is queued on the importer, and each entry with a result
						// is recorded and its count ended.
						foreach (CDtImportFile tmpFile in fileList)
						{
							if (tmpFile.Result == DtImportResult.None)
							{
								this.m_backgroundImporter.AddImportData(tmpFile);
								isFirstFile = false;
								isSuccess = true;
							}
							else
							{
								this.ImportManager.AddImportFailedFile(tmpFile);
								lock (this.ImportManager)
								{
									this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.EndFile);
								}
							}
						}
					}
				}

				// If no file was queued, the importer sends no events, so completion is invoked
				// here; otherwise importerEventMethod drives it.
				if (!isSuccess)
				{
					this._commonStatusViewModel.ImportProcessor.ImportUIDispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
					{
						this.CompletedBackgroundImport();
					}));
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.backgroundImportCore");
			}
		}
		#endregion // Method Definition

		#region getImportFileListFromLocationPath Method

		/// <summary>
		/// デスクトップ/バインダーに依存しない機能のインポートファイルのリストを取得するメソッドを呼び出し、パラメータ指定したインポートするファイルの格納場所のリストを取得します。
		/// </summary>
		/// <param name="i_file">インポートするファイルです。</param>
		/// <param name="i_isCreateChapter">インポートするファイルからチャプターを作成するかどうかです。</param>
		/// <param name="i_isBackgroundImport">バックグランド処理でのインポートかどうかです。</param>
		/// <returns>取得したインポートファイルのリストです。</returns>
		private CDtImportFileListFromLocationPath getImportFileListFromLocationPath(ref CDtImportFile i_file, bool i_isCreateChapter, bool i_isBackgroundImport)
		{
			CDtReadOnlyImportFileList importFileList = null;
			CDtImportFileListFromLocationPath listFromLocationPath = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.getImportFileListFromLocationPath", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_file, i_isCreateChapter, i_isBackgroundImport);
				// The chapter flag is passed on unchanged, and the processor decides how the given
				// file expands into files to import.
				listFromLocationPath = ((CDtBaseImportProcessor)this._commonStatusViewModel.ImportProcessor).
																   GetImportFileListFromLocationPath(
																	i_file,
																	i_isCreateChapter);

				importFileList = listFromLocationPath.ImportFileList;
				int count = importFileList.Count;

				// Extra BeginFile counts are added only when the file expands into more than one
				// entry during a background import. Each attached file then adds one count, which
				// its own completion later ends.
				if (importFileList != null && count > 1)
				{

					if (i_isBackgroundImport)
					{
						lock (this.ImportManager)
						{
							foreach (CDtImportFile tmpFile in importFileList)
							{
								if (tmpFile.IsAttachedFile)
								{
									this.ImportManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.BeginFile);
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.getImportFileListFromLocationPath", "Return = {0}", listFromLocationPath);
			}

			return listFromLocationPath;
		}
		#endregion // Method Definition

		#region updateImportCompletedEventHandler Method

		/// <summary>
		/// インポート処理の終了イベントのイベントハンドラです。
		/// </summary>
		/// <param name="i_sender">オブジェクトのインスタンスです。</param>
		/// <param name="i_e">イベントの引数です。</param>
		private void updateImportCompletedEventHandler(object i_sender, EventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.updateImportCompletedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

				// インポート処理が完了した状態になっていない場合は、処理完了と判断して完了処理を実施
				// インポートバックグラウンド処理側で処理の再試行を行うので、次回処理完了を通知しても、既に処理が完了しているので何もしない。
				this._uiDispatcher.BeginInvoke(new Action(() =>
				{
					// The manager field is used directly, so this handler relies on
					// InitializeImportProcess having created it. The lock keeps this check from
					// interleaving with importerEventMethod.
					lock (this.m_importManager)
					{
						// Only the first completion notice during an import clears the
						// view-updater flag. Later notices find the import already over and do
						// nothing.
						if (this.m_importManager.IsImportProcessing)
						{
							this.m_importManager.SetNotify(CDtBackgroundImportManager.DtImportNotify.ViewUpdaterImportCompleted);

							// If the file, chapter and tree flags were already cleared, clearing
							// this flag ends the import and completion runs here instead of in
							// importerEventMethod.
							if (!this.m_importManager.IsImportProcessing)
							{
								this.CompletedBackgroundImport();
							}
						}
					}
				}));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.updateImportCompletedEventHandler");
			}
		}
		#endregion // Method Definition

		#region viewUpdaterExceptionEventEventHandler Method

		/// <summary>
		/// ビュー更新処理で発生した例外を通知するイベントのイベントハンドラです。
		/// </summary>
		/// <param name="i_sender">オブジェクトのインスタンスです。</param>
		/// <param name="i_e">例外を通知するイベントの引数です。</param>
		private void viewUpdaterExceptionEventEventHandler(object i_sender, CDtOccurredExceptionEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessorBase.viewUpdaterExceptionEventEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
				// The exception from the view updater is stored like importer exceptions, so
				// completion rolls back, and the importer is cancelled.
				this.m_importManager.OccuredException = i_e.Exception;
				this.m_backgroundImporter.CancelProcess();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessorBase.viewUpdaterExceptionEventEventHandler");
			}
		}
		#endregion // Method Definition

		#region callNotifyChangeCommand Method

		/// <summary>
		/// Viewにデータモデルを適用するためのコマンドを呼び出します。
		/// </summary>
		private void callNotifyChangeCommand()
		{
			// 画面更新
			if(this.m_notifyChangeCommand != null)
			{
				// The delegate is checked for null here as well, even though the constructor
				// already rejects null.
				this.m_notifyChangeCommand();
			}
		}
		#endregion // Method Definition

		#endregion // private method Definition

		#region internal class

		/// <summary>
		/// バックグラウンド処理のインポートを管理するための内部クラスです。
		/// </summary>
		private class CDtBackgroundImportManager
		{
			#region field

			/// <summary>
			/// 非同期インポート処理の状態を表すフラグです。
			/// </summary>
			private CDtBackgroundImportManager.DtImporStatusFlag m_importStatus;

			/// <summary>
			/// インポート処理の残りファイル数です。
			/// </summary>
			private int m_remainFiles;

			/// <summary>
			/// インポート処理の残りチャプター数です。
			/// </summary>
			private int m_remainChapters;

			/// <summary>
			/// インポートに失敗したファイル(リスト)を保持するオブジェクトです。
			/// </summary>
			private CDtImportFileList m_importFailList;
			#endregion // Field Definition

			#region public method

			#region IsImportProcessing Property

			/// <summary>
			/// インポート処理中か否かを取得します。
			/// </summary>
			public bool IsImportProcessing
			{
				get
				{
					// The import counts as running while any wait flag remains set; only the value
					// None means finished.
					if (this.m_importStatus != CDtBackgroundImportManager.DtImporStatusFlag.None)
					{
						return true;
					}

					return false;
				}
			}
			#endregion // Property Definition

			#region StartChapterIndex Property

			/// <summary>
			/// インポートするチャプターインデックスの開始位置を取得・設定します。
			/// </summary>
			public int StartChapterIndex
			{
				get; set;
			}
			#endregion // Property Definition

			#region CurrentChapterIndex Property

			/// <summary>
			/// 現在インポート中のチャプターインデックスを取得・設定します。
			/// </summary>
			public int CurrentChapterIndex
			{
				get; set;
			}
			#endregion // Property Definition

			#region NextAddPageNo Property

			/// <summary>
			/// インポート中に自動インクリメントするページ番号を取得・設定します。
			/// （通常挿入時と重複しないように、取得後にページ番号を+1する必要あり）
			/// </summary>
			public int NextAddPageNo
			{
				get; set;
			}
			#endregion // Property Definition

			#region ImportFailList Property

			/// <summary>
			/// インポートに失敗したファイル(リスト)を保持するオブジェクトを取得します。
			/// </summary>
			public CDtImportFileList ImportFailList
			{
				get
				{
					return this.m_importFailList;
				}
			}
			#endregion // Property Definition

			#region OccuredException Property

			/// <summary>
			/// 発生した例外を取得・設定します。
			/// </summary>
			public Exception OccuredException
			{
				get; set;
			}
			#endregion // Property Definition

			#region HasRemainFiles Property

			/// <summary>
			/// インポート処理で残りのファイル処理が存在するか否かを取得します。
			/// </summary>
			public bool HasRemainFiles
			{
				get
				{
					if (0 < m_remainFiles)
					{
						return true;
					}

					return false;
				}
			}
			#endregion // Property Definition

			#region HasRemainChapters Property

			/// <summary>
			/// インポート処理で残りのチャプター処理が存在するか否かを取得します。
			/// </summary>
			public bool HasRemainChapters
			{
				get
				{
					if (0 < m_remainChapters)
					{
						return true;
					}

					return false;
				}
			}
			#endregion // Property Definition

			#region IsWaitingEndEditDocumnentTree Property

			/// <summary>
			/// 終了待ち中のドキュメントツリーを編集をしているかどうかを取得します。
			/// </summary>
			public bool IsWaitingEndEditDocumnentTree
			{
				get
				{
					// This is true only while the document-tree wait bit is set. It is cleared
					// once, right after the remaining chapters reach zero.
					if ((this.m_importStatus & CDtBackgroundImportManager.DtImporStatusFlag.WaitEditDocumentTreeProcess) != 0)
					{
						return true;
					}

					return false;
				}
			}
			#endregion // Property Definition

			#region HasSignaturePDFImported Property
			/// <summary>
			/// 署名済みPDFがインポートされたか否かを取得します。
			/// </summary>
			public bool HasSignaturePDFImported { get; private set; }
			#endregion // Property Definition

			#region HasUnsupportedVersionIwdImported Property
			/// <summary>
			/// Ver3.0以降形式のIWDファイルを読み込んだか否かを取得します。
			/// </summary>
			public bool HasUnsupportedVersionIwdImported { get; private set; }
			#endregion // Property Definition

			#region HasUnsupportedAnnDataImported Property
			/// <summary>
			/// Ver3.0以降形式のアノテーションファイルをインポートしたか否かを取得します。
			/// </summary>
			public bool HasUnsupportedAnnDataImported { get; private set; }
			#endregion // Property Definition

			#region IsSeriousErrorOccurred Property
			/// <summary>
			/// 致命的なエラーが発生したかどうかを取得する。
			/// </summary>
			public bool IsSeriousErrorOccurred { get; private set; }
			#endregion // Property Definition

			#region Constructor Definition

			/// <summary>
			/// 本クラスの新しいインスタンスを初期化します。
			/// </summary>
			public CDtBackgroundImportManager()
			{
				// The failure list is created once and cleared by every Initialize, so the same
				// list object is reused across imports.
				this.m_importFailList = new CDtImportFileList();
				this.Initialize(0, 0);
			}
			#endregion // Method Definition

			#region Initialize method

			/// <summary>
			/// 初期化を行います。
			/// </summary>
			/// <param name="i_currentChapterIndex">インポート中のチャプターインデックス</param>
			/// <param name="i_nextAddPageNo">次に追加するページ番号</param>
			public void Initialize(int i_currentChapterIndex, int i_nextAddPageNo)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.Initialize", "Argument1 = {0} : Argument2 = {1}", i_currentChapterIndex, i_nextAddPageNo);

					// All counters and flags return to the idle state, so IsImportProcessing is
					// false until the first BeginFile.
					this.m_importStatus = CDtBackgroundImportManager.DtImporStatusFlag.None;
					this.m_remainFiles = 0;
					this.m_remainChapters = 0;
					this.m_importFailList.Clear();

					this.CurrentChapterIndex = i_currentChapterIndex;
					// The start index used by rollback and the current chapter both begin at the
					// chapter count before the import.
					this.StartChapterIndex = i_currentChapterIndex;
					this.NextAddPageNo = i_nextAddPageNo;

					this.HasSignaturePDFImported = false;
					this.HasUnsupportedVersionIwdImported = false;
					this.HasUnsupportedAnnDataImported = false;
					this.IsSeriousErrorOccurred = false;
					this.OccuredException = null;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.Initialize");
				}
			}
			#endregion // method Definition

			#region IsWaitingStatus method

			/// <summary>
			/// 指定した状態で処理が動いているかどうかを取得します。
			/// </summary>
			/// <param name="i_status">指定した状態です。</param>
			/// <returns>指定した状態で処理が動いているかどうか</returns>
			public bool IsWaitingStatus(CDtBackgroundImportManager.DtImporStatusFlag i_status)
			{
				bool isWaiting = false;
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.IsWaitingStatus", "Argument1 = {0}", i_status);

					// This is true if any bit of the given flag is still set in the status.
					if ((this.m_importStatus & i_status) != 0)
					{
						isWaiting = true;
					}
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.IsWaitingStatus", "Return = {0}", isWaiting);
				}

				return isWaiting;
			}
			#endregion // method Definition

			#region SetNotify method

			/// <summary>
			/// 非同期インポート処理の状態を設定します。
			/// </summary>
			/// <param name="i_notify">非同期インポート処理の状態です。</param>
			public void SetNotify(DtImportNotify i_notify)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.SetNotify", "Argument1 = {0}", i_notify);

					switch (i_notify)
					{
						case DtImportNotify.BeginFile:
							{
								// Each file adds one to both counters, and the status is set to
								// all four wait flags. Chapters are counted per file, so both
								// counters begin equal.
								this.m_remainFiles++;
								this.m_remainChapters++;
								this.m_importStatus = CDtBackgroundImportManager.
														  DtImporStatusFlag.WaitAll;
							}
							break;

						case DtImportNotify.EndFile:
							{
								// An EndFile notice with no files remaining is ignored, so extra
								// notices cannot drive the counter below zero.
								if (0 < m_remainFiles)
								{
									this.m_remainFiles--;
									if (this.m_remainFiles == 0)
									{
										this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitFileProcess;
									}

									// The chapter count is lowered whenever it would exceed the
									// remaining files. For example, with 2 files and 2 chapters, a
									// failed file leaves 1 file and so lowers the chapters to 1,
									// because that file will never send EndChapter.
									if (this.m_remainFiles < this.m_remainChapters)
									{
										this.m_remainChapters--;
										if (this.m_remainChapters == 0)
										{
											this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitChapterProcess;
										}
									}
								}
							}
							break;

						case DtImportNotify.EndChapter:
							{
								// EndChapter lowers only the chapter counter, and it clears the
								// chapter flag when the counter reaches zero.
								if (0 < this.m_remainChapters)
								{
									this.m_remainChapters--;
									if (this.m_remainChapters == 0)
									{
										this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitChapterProcess;
									}
								}
							}
							break;

						case DtImportNotify.EndEditDocumentTree:
							{
								// These two notices each clear a single flag and do not touch the
								// counters.
								this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitEditDocumentTreeProcess;
							}
							break;

						case DtImportNotify.ViewUpdaterImportCompleted:
							{
								this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitViewUpdaterComplete;
							}
							break;
					}
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.SetNotify");
				}
			}
			#endregion // method Definition

			#region SetImportProcesCanceledNotify method

			/// <summary>
			/// インポート処理のキャンセルを設定します。
			/// </summary>
			public void SetImportProcesCanceledNotify()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.SetImportProcesCanceledNotify");

					// Both counters and their flags are cleared together. The tree and
					// view-updater flags remain, so completion still waits for FinishImportAction
					// and the view-updater completion.
					this.m_remainFiles = 0;
					this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitFileProcess;
					this.m_remainChapters = 0;
					this.m_importStatus &= ~CDtBackgroundImportManager.DtImporStatusFlag.WaitChapterProcess;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.SetImportProcesCanceledNotify");
				}
			}
			#endregion // method Definition

			#region AddImportFailedFile method

			/// <summary>
			/// インポートに失敗したファイルを格納リストの末尾に追加します。
			/// </summary>
			/// <param name="i_failedFile">インポートに失敗したファイルの結果を表す列挙値です。</param>
			public void AddImportFailedFile(CDtImportFile i_failedFile)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.AddImportFailedFile", "Argument1 = {0}", i_failedFile);

					// The three warning results only set a flag and are not added to the failure
					// list, so they produce their own messages instead of entries in the error
					// dialog.
					switch (i_failedFile.Result)
					{
						case DtImportResult.WarningFileSignature:
							// 署名済みPDFのインポートエラーの場合として扱う
							this.HasSignaturePDFImported = true;
							break;

						case DtImportResult.UnsupportedVersionIwdFile:
							// Ver3.0以降形式のIwdがインポートされた場合
							this.HasUnsupportedVersionIwdImported = true;
							break;

						case DtImportResult.UnsupportedVersion:
							// Ver3.0以降形式のアノテーションファイルがインポートされた場合
							this.HasUnsupportedAnnDataImported = true;
							break;

						default:
							this.m_importFailList.Add(i_failedFile);
							break;
					}
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.AddImportFailedFile");
				}
			}

			/// <summary>
			/// インポートに失敗したファイルを格納リストの末尾に追加します。
			/// </summary>
			/// <param name="i_failedFile">インポートに失敗したファイルの結果を表す列挙値です。</param>
			public void AddImportFailedFile(CDtBackgroundImportResult i_failedFile)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessorBase.AddImportFailedFile", "Argument1 = {0}", i_failedFile);

					// The file's own result is recorded first, through the CDtImportFile overload.
					this.AddImportFailedFile(i_failedFile.ImportResult);

					// A failure while getting page sizes or inserting pages counts as serious,
					// except when the result is FailNotAllowEditBySignature. A serious error
					// cancels the import and rolls back the added chapters.
					if ( i_failedFile.ErrorProcess == DtBackgroundImportProcess.GetPageSize ||
							i_failedFile.ErrorProcess == DtBackgroundImportProcess.InsertPages)
					{
						if (i_failedFile.ImportResult.Result != DtImportResult.FailNotAllowEditBySignature)
						{
							// 署名済みPDF以外でインポート処理の後半でエラーが発生した場合
							// ページサイズの取得失敗、PDFページ数取得失敗、挿入処理失敗など
							this.IsSeriousErrorOccurred = true;
						}
						
					}
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessorBase.AddImportFailedFile");
				}
			}
			#endregion // method Definition

			#endregion // public method Definition

			/// <summary>
			/// インポートを非同期にを行う為の列挙値です。
			/// </summary>
			[Flags]
			public enum DtImporStatusFlag
			{
				/// <summary>
				/// Each wait condition is a single bit: 1, 2, 4 and 8.
				/// </summary>
				None = 0,
				WaitFileProcess = 1,
				WaitChapterProcess = 1 << 1,
				WaitEditDocumentTreeProcess = 1 << 2,
				WaitViewUpdaterComplete = 1 << 3,
				/// <summary>
				/// WaitAll is all four bits together, 15. The import ends only after each bit has
				/// been cleared by its own notice.
				/// </summary>
				WaitAll = WaitFileProcess |
						  WaitChapterProcess |
						  WaitEditDocumentTreeProcess |
						  WaitViewUpdaterComplete,
			}

			/// <summary>
			/// 非同期インポート処理の状態を表す列挙値です。
			/// </summary>
			public enum DtImportNotify
			{
				/// <summary>
				/// 変化なし
				/// </summary>
				None = 0,

				/// <summary>
				/// ファイル処理中
				/// </summary>
				BeginFile,

				/// <summary>
				/// ファイルインポート完了
				/// </summary>
				EndFile,

				/// <summary>
				/// チャプター情報処理中
				/// </summary>
				BeginChapter,

				/// <summary>
				/// チャプター情報インポート完了
				/// </summary>
				EndChapter,

				/// <summary>
				/// ドキュメントツリー編集中
				/// </summary>
				BeginEditDocumentTree,

				/// <summary>
				/// ドキュメントツリー編集完了
				/// </summary>
				EndEditDocumentTree,

				/// <summary>
				/// ビュー更新処理完了
				/// </summary>
				ViewUpdaterImportCompleted,
			}
		}
		#endregion // Class Definition

		#region nested class

		/// <summary>
		/// インポート処理でのバックグラウンド処理に必要な引数を保持するクラスです。
		/// </summary>
		protected class CDtImportArgs
		{
			#region field

			/// <summary>
			/// インポートするチャプターとファイルのコレクションオブジェクトです。
			/// </summary>
			private IList<CDtImportFileList> _importChapterList;
			#endregion // field

			#region ImportArgs Constructor

			/// <summary>
			/// 本クラスの新しいインスタンスを初期化します。
			/// </summary>
			public CDtImportArgs()
			{
				// The parameterless constructor leaves MainWindow unset. With args built this way,
				// a worker failure shows no message and does not run completion.
				this._importChapterList = null;
				this.ImportingDialog = null;
				this.Result = DtBackgroundWorkerResult.None;
				this.Exception = null;
				this.MaxImageSize = null;
				this.AuthorName = null;
			}

			/// <summary>
			/// 必要なパラメータを指定して、本クラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="i_importChapterList">インポートするチャプターとファイルのコレクションオブジェクトです。</param>
			/// <param name="i_importingDialog">インポートファイルのダイアログのオブジェクトです。</param>
			/// <param name="i_mainWindow">インポートを呼び出したWindowのオブジェクトです。</param>
			/// <param name="i_maxImageSize">ビットマップの最大サイズを取得します。</param>
			/// <param name="i_authorName">作業者を取得します。</param>
			public CDtImportArgs(
				IList<CDtImportFileList> i_importChapterList,
				CDtImportingFilesDialog i_importingDialog,
				Window i_mainWindow,
				Size? i_maxImageSize,
				string i_authorName)
			{
				// The chapter list is stored as given, with no copy; the worker later reads the
				// same list and updates the files' Result values in place.
				this._importChapterList = i_importChapterList;
				this.ImportingDialog = i_importingDialog;
				this.Result = DtBackgroundWorkerResult.None;
				this.Exception = null;
				this.MainWindow = i_mainWindow;
				this.MaxImageSize = i_maxImageSize;
				this.AuthorName = i_authorName;
			}
			#endregion // Method Definition

			#region ImportChapterList Property

			/// <summary>
			/// インポートするチャプターとファイルのコレクションオブジェクトを取得します。
			/// </summary>
			public IList<CDtImportFileList> ImportChapterList
			{
				get
				{
					return this._importChapterList;
				}
			}
			#endregion // Property Definition

			#region ImportingDialog Property

			/// <summary>
			/// インポートファイルのダイアログのオブジェクトを取得・設定します。
			/// </summary>
			public CDtImportingFilesDialog ImportingDialog
			{
				get; set;
			}
			#endregion // Property Definition

			#region Result Property

			/// <summary>
			/// バックグランド処理の結果を取得・設定します。
			/// </summary>
			public DtBackgroundWorkerResult Result
			{
				get; set;
			}
			#endregion // Property Definition

			#region Exception Property

			/// <summary>
			/// バックグランド処理で発生した例外を取得・設定します。
			/// </summary>
			public Exception Exception
			{
				get; set;
			}
			#endregion // Property Definition

			#region MainWindow Property

			/// <summary>
			/// インポートを呼び出したWindowのオブジェクトを取得・設定します。
			/// </summary>
			public Window MainWindow
			{
				get; set;
			}
			#endregion // Property Definition


			#region MaxImageSize Property

			/// <summary>
			/// ビットマップの最大サイズを取得・設定します。
			/// </summary>
			public Size? MaxImageSize
			{
				get; set;
			}
			#endregion // Property Definition

			#region AuthorName Property

			/// <summary>
			/// 作業者を取得・設定します。
			/// </summary>
			public string AuthorName
			{
				get; set;
			}
			#endregion // Property Definition
		}
		#endregion // Class Definition
	}
}
