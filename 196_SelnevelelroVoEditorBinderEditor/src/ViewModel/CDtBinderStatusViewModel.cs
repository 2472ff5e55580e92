/*
 * Holds a binder editor's per-document UI state for WPF: which navigation and property pane tabs
 * are shown, the selection (routed through a selection manager created on first use),
 * keyboard-focus requests, and scroll-position initialization queued on the dispatcher. It exposes
 * commands that open the print template, stamp, header/footer and custom tab management dialogs.
 * Each dialog except custom tab then passes OnChangedNotify a factory for a change event whose
 * flags name the settings that changed. Print template editing across instances in a session is
 * serialized by a named mutex. Edits to the template list are detected by comparing the facade
 * agent's history string with a stored baseline. Focus setup runs once per cycle: Initialize
 * clears the flag, ReserveInitializeFocus can queue a request beforehand, and InitializeFocus
 * applies it once launch has finished and the work pane can be initialized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp;
using Selnevel.elroVo.Editor.Binder.Editor.Processor;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// Binder状態情報を管理するビューモデルクラスです。
	/// </summary>
	public class CDtBinderStatusViewModel : CDtBinderStatusViewModelBase, IDtDialogUtility
	{
		#region ■ Propertyメンバ
		/// <summary>
		/// Backing field for the property pane tab. The setter below stores a value and notifies
		/// only when the value differs, so assigning the current tab again changes nothing and
		/// raises no notification.
		/// </summary>
		private DtDisplayPropertyPaneTab _displayPropertyPaneTab;
		/// <summary>
		/// プロパティペインで表示するタブを取得/設定します。
		/// </summary>
		public DtDisplayPropertyPaneTab DisplayPropertyPaneTab
		{
			get
			{
				return this._displayPropertyPaneTab;
			}

			set
			{
				// object.Equals boxes both enum values and compares them by value, so an equal
				// assignment skips both the store and the notification.
				if (!object.Equals(this._displayPropertyPaneTab, value))
				{
					this._displayPropertyPaneTab = value;
					this.NotifyPropertyChanged("DisplayPropertyPaneTab");
				}
			}
		}

		/// <summary>
		/// Backing field for the navigation pane tab. IsDocumentTreeVisible,
		/// IsOriginalDocumentListVisible and the parameterless SetKeyboardFocusToDocumentItem all
		/// read it, so changing it changes where keyboard focus can land.
		/// </summary>
		private DtDisplayNavigationPaneTab _displayNavigationPaneTab;
		/// <summary>
		/// ナビゲーションペインで表示するタブを取得/設定します。
		/// </summary>
		public DtDisplayNavigationPaneTab DisplayNavigationPaneTab
		{
			get
			{
				return _displayNavigationPaneTab;
			}

			set
			{
				if (!object.Equals(_displayNavigationPaneTab, value))
				{
					_displayNavigationPaneTab = value;
					NotifyPropertyChanged("DisplayNavigationPaneTab");
				}
			}
		}

		/// <summary>
		/// Stays null until CreateSettingsManager first runs, which happens either directly or
		/// through the SettingsManager getter.
		/// </summary>
		private CDtSettingsManager _settingsManager;
		/// <summary>
		/// 設定管理を取得します。
		/// </summary>
		public CDtSettingsManager SettingsManager
		{
			get
			{
				// Creating the manager on read means this getter returns the same instance on
				// every call after the first.
				this.CreateSettingsManager();
				return _settingsManager;
			}
		}

		/// <summary>
		/// Starts as None and only ever stores the DocumentTree and OriginalDocumentList bits of
		/// what is assigned.
		/// </summary>
		private DtViews _dataInitializationRequestedNavigationViews = DtViews.None;
		/// <summary>
		/// データ初期化依頼が行われたナビゲーションのビューを取得/設定します。
		/// </summary>
		public DtViews DataInitializationRequestedNavigationViews
		{
			get
			{
				return this._dataInitializationRequestedNavigationViews;
			}

			set
			{
				if (this._dataInitializationRequestedNavigationViews != value)
				{
					// Any other flag in the assigned value is dropped. Example: with DocumentTree
					// stored, assigning DocumentTree plus another flag passes the raw inequality
					// test above, but the masked value equals the stored one, so nothing is stored
					// and no notification is raised.
					DtViews treeOrListFlags = value & (DtViews.DocumentTree | DtViews.OriginalDocumentList);
					if (this._dataInitializationRequestedNavigationViews != treeOrListFlags)
					{
						this._dataInitializationRequestedNavigationViews = treeOrListFlags;

						this.NotifyPropertyChanged("DataInitializationRequestedNavigationViews");
					}
				}
			}
		}
		/// <summary>
		/// フォーカス上の初期化が済んだか否かを取得します。
		/// </summary>
		internal Boolean IsInitializedFocus { get; private set; }

		/// <summary>
		/// 文書ツリーの移動(ドラッグ)開始準備の状態。文書ツリーのビューモデルが作成時に設定します。
		/// </summary>
		internal CDtDocumentTreeViewModel.CDtMousePositionData DocumentTreeMoveManageProc { get; set; }

		/// <summary>
		/// 保護モードであるか否かを取得します。
		/// </summary>
		internal Boolean ProtectionMode
		{
			// Read live from the document view model on each access, so CanEditPrintTemplate
			// always sees the current protection state.
			get
			{
				return this.CommonStatusViewModel.DocumentViewModel.ProtectionMode;
			}
		}
		#endregion

		#region ■ Commandメンバ
		/// <summary>
		/// Each management command is created the first time its property is read and then reused.
		/// Every command gets its execute and can-execute handlers from this class and
		/// CommonStatusViewModel as the third argument.
		/// </summary>
		private CDtIntegrateRelayCommand _managementPrintTemplateCommand;
		/// <summary>
		/// 印刷テンプレート管理Commandを取得します。
		/// </summary>
		public ICommand ManagementPrintTemplateCommand
		{
			get
			{
				if (this._managementPrintTemplateCommand == null)
				{
					this._managementPrintTemplateCommand = new CDtIntegrateRelayCommand(
						managementPrintTemplateExecute, managementPrintTemplateCanExecute, this.CommonStatusViewModel
						);
				}

				return this._managementPrintTemplateCommand;
			}
		}
		#endregion
		#region ■ Commandメンバ
		private CDtIntegrateRelayCommand m_managementStampCommand;
		/// <summary>
		/// スタンプ管理コマンドを取得ます。
		/// </summary>
		public ICommand ManagementStampCommand
		{
			get
			{
				if (this.m_managementStampCommand == null)
				{
					this.m_managementStampCommand = new CDtIntegrateRelayCommand(
						managementStampExecute, managementStampCanExecute, this.CommonStatusViewModel
						);
				}

				return this.m_managementStampCommand;
			}
		}
		#endregion
		#region ■ Commandメンバ
		private CDtIntegrateRelayCommand _managementHeaderFooterCustomSettingsCommand;
		/// <summary>
		/// ヘッダ・フッタカスタム設定管理コマンドを取得します。
		/// </summary>
		public ICommand ManagementHeaderFooterCustomSettingsCommand
		{
			get
			{
				if (this._managementHeaderFooterCustomSettingsCommand == null)
				{
					this._managementHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
						managementHeaderFooterCustomSettingsExecute, managementHeaderFooterCustomSettingsCanExecute, this.CommonStatusViewModel
						);
				}

				return this._managementHeaderFooterCustomSettingsCommand;
			}
		}
		#endregion

		/// <summary>
		/// 管理カスタムタブ Command を取得します.
		/// </summary>
		public ICommand ManagemenCustomTabCommand
		{
			// Follows the same create-on-first-read pattern as the other management commands; its
			// backing field is declared just after this property.
			get
			{
				if (this._managementCustomTabCommand == null)
				{
					this._managementCustomTabCommand = new CDtIntegrateRelayCommand(
						this.managementCustomTabExecute, this.managementCustomTabCanExecute, this.CommonStatusViewModel
						);
				}
				return this._managementCustomTabCommand;
			}
		}

		private CDtIntegrateRelayCommand _managementCustomTabCommand;

		#region ■ SelectionManagerメンバ
		private CDtSelectionManager _selectionManager;
		/// <summary>
		/// Viewで行われる選択の管理を行うマネジャを取得します。
		/// </summary>
		private CDtSelectionManager SelectionManager
		{
			get
			{
				// The selection manager is created on first access, and its two events are hooked
				// only here, so they are subscribed exactly once. The preview handlers test the
				// backing field rather than this property so that they do not trigger this
				// creation.
				if (_selectionManager == null)
				{
					_selectionManager = new CDtSelectionManager(this.CommonStatusViewModel);

					_selectionManager.SelectionChanged += this.selectionChangedEventHandler;
					_selectionManager.SelectionChangeCompleted += this.selectionChangeCompletedEventHandler;
				}

				return _selectionManager;
			}
		}
		#endregion


		#region ■ Eventメンバ
		/// <summary>
		/// 選択状態が変更されたときに発生するイベントです。
		/// </summary>
		internal event EventHandler<CDtSelectionChangedEventArgs> SelectionChanged;

		/// <summary>
		/// 格納文書ファイルへの保存が完了したときに発生するイベントです。
		/// </summary>
		internal event EventHandler<EventArgs> SaveFinished;
		#endregion

		#region ◆ Constructorメソッド
		/// <summary>
		/// Runs only the base constructor, so an instance built this way has no mutex and no
		/// preview event subscriptions.
		/// </summary>
		private CDtBinderStatusViewModel()
			:
			base()
		{
		}

		/// <summary>
		/// デフォルトの値を代入してインスタンスの生成を行います。
		/// </summary>
		public CDtBinderStatusViewModel(CDtEditorParameter i_editorParameter)
			:
			base(i_editorParameter)
		{
#pragma warning disable 0618
			// Opens or creates a named mutex in the session-local namespace without taking
			// ownership. Every instance in the same session therefore shares one lock for print
			// template editing.
			m_mutexPrintTemplateEditing = new Mutex(false, "Local\\elroVo.PrintTemplateEditing");
#pragma warning restore

			// These base-class notifications let the selection manager adjust page indexes when
			// the document composition changes.
			this.PreviewChangedNotify += this.previewChangedNotifyEventHandler;
			this.PreviewImportUpdateViewNotify += this.previewImportUpdateViewNotifyEventHandler;
		}
		#endregion

		#region-■Objectメソッド
		/// <summary>
		/// このインスタンスの値をStringとして取得します。
		/// </summary>
		/// <returns>このインスタンスの値を表現する文字列</returns>
		public override string ToString()
		{
			// The result is the base description prefixed with "Base: "; this class adds nothing
			// of its own to it.
			System.Text.StringBuilder buff = new System.Text.StringBuilder();

			buff.Append("Base: ").Append(base.ToString());
			return buff.ToString();
		}
		#endregion

		#region ■ Methodメンバ
		/// <summary>
		/// 作業スペースペインの各ページのインデックスリストを取得します。
		/// </summary>
		/// <returns>作業スペースペインの各ページのインデックスリスト</returns>
		internal override IList<Int32> GetWorkPaneSelectedIndexes()
		{
			IList<Int32> ret = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetWorkPaneSelectedIndexes");
				// Delegates to the selection manager, creating it if this is the first selection
				// access.
				ret = this.SelectionManager.GetWorkPaneSelectedIndexes();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetWorkPaneSelectedIndexes", "Return = {0}", "IList<Int32>");
			}
			return ret;
		}

		/// <summary>
		/// 子メソッドに関与する変数を初期化します。
		/// </summary>
		internal override void Initialize()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.Initialize");

				// Clearing the flag lets a later InitializeFocus run again. base.Initialize sits
				// in finally so it runs even if the start log throws.
				this.IsInitializedFocus = false;
			}
			finally
			{
				base.Initialize();
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.Initialize");
			}
		}

		/// <summary>
		/// 一時停止処理を行います。
		/// </summary>
		internal override void Suspend()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.Suspend");

				// Once the base has suspended, any scroll-position initialization still queued on
				// the dispatcher is aborted so it cannot run while suspended.
				base.Suspend();

				this.abortInitializeScrollPosition();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.Suspend");
			}
		}

		/// <summary>
		/// 特定ビューへフォーカスを当てる処理を行います。
		/// </summary>
		internal void InitializeFocus()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.InitializeFocus");

				// Focus is set at most once per cycle. All three conditions must hold, and
				// IsInitializedFocus becomes true at the end, so later calls do nothing until
				// Initialize resets it. If the work pane is not ready yet, the reserved request is
				// kept for a later call.
				if (this.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
					&& this.CommonStatusViewModel.LaunchFinished
					&& !this.IsInitializedFocus)
				{
					if (this.m_reservedFocusRequestedEventArgs != null)
					{
						// The reserved request is replayed on the dispatcher at Loaded priority
						// with this instance as sender. A pending scroll initialization is run
						// synchronously first inside the callback.
						this.Dispatcher.BeginInvoke(
							new Action<Object, CDtFocusRequestedEventArgs>(
								(i_sender, i_args) =>
								{
									// スクロール位置の初期化が保留中であれば、フォーカスを行う前に実行する。
									if (this.isInitializeScrollPositionPending())
									{
										this.initializeScrollPosition(false);
									}
									this.FocusRequested(i_sender, i_args);
								}
							),
							DispatcherPriority.Loaded,
							new Object[] { this, this.m_reservedFocusRequestedEventArgs }
						);

						// The reservation is cleared as soon as it is queued, so it is replayed
						// only once.
						this.m_reservedFocusRequestedEventArgs = null;
					}
					else
					{
						// With nothing reserved, focus simply goes to the work pane.
						CDtUIUtility.SetFocusPane(DtPane.WorkPane);
					}

					this.IsInitializedFocus = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.InitializeFocus");
			}
		}
		/// <summary>
		/// Stores a focus request for InitializeFocus to replay. A second call before then replaces
		/// the first, and storing null makes InitializeFocus fall back to the work pane.
		/// </summary>
		internal void ReserveInitializeFocus(CDtFocusRequestedEventArgs i_reservedFocusRequestedEventArgs)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.ReserveInitializeFocus", "Argument1 = {0}", i_reservedFocusRequestedEventArgs);

				this.m_reservedFocusRequestedEventArgs = i_reservedFocusRequestedEventArgs;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.ReserveInitializeFocus");
			}
		}

		/// <summary>
		/// 設定管理を生成します。
		/// </summary>
		internal void CreateSettingsManager()
		{
			// The first call creates the manager; every later call keeps the existing one.
			if (this._settingsManager == null)
			{
				this._settingsManager = new CDtSettingsManager();
			}
		}

		/// <summary>
		/// 選択状態を更新します。
		/// </summary>
		internal void UpdateSelection()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.UpdateSelection");

				if (this.CommonStatusViewModel != null)
				{
					// Applies the framework's selection to the manager first. It then queues
					// scroll initialization asynchronously at Input priority, replacing any
					// operation already queued.
					this.SelectionManager.ApplyFrameworkSelection();
					this.initializeScrollPosition(true);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.UpdateSelection");
			}
		}

		/// <summary>
		/// 選択Editorを取得します。
		/// </summary>
		/// <returns>選択Editor</returns>
		internal IDtSelectionEditor GetSelectionEditor()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetSelectionEditor");

				// The manager is prepared with the current cache data manager on every call,
				// before it is handed out.
				this.SelectionManager.PrepareEdit(this.GetCacheDataManager());
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetSelectionEditor", "Return = {0}", "CDtFacadeAccessAgent");
			}

			// The editor returned is the selection manager itself, seen through
			// IDtSelectionEditor.
			return this.SelectionManager;
		}

		/// <summary>
		/// 文書ツリービューで選択されている項目の種類を取得します。
		/// </summary>
		/// <returns>文書ツリービューで選択されている項目の種類</returns>
		internal DtItemType GetDocumentTreeSelectedItemType()
		{
			DtItemType itemType = DtItemType.None;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetDocumentTreeSelectedItemType");

				itemType = this.SelectionManager.GetDocumentTreeSelectedItemType();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetDocumentTreeSelectedItemType", "Return = {0}", "itemType");
			}

			return itemType;
		}

		/// <summary>
		/// 文書ツリービューで選択されている項目の番号リストを取得します。
		/// </summary>
		/// <returns>文書ツリービューで選択されている項目の番号リスト</returns>
		internal IList<Int32> GetDocumentTreeSelectedIndexes()
		{
			IList<Int32> ret = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetDocumentTreeSelectedIndexes");

				ret = this.SelectionManager.GetDocumentTreeSelectedIndexes();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetDocumentTreeSelectedIndexes", "Return = {0}", "IList<Int32>");
			}
			return ret;
		}
		/// <summary>
		/// 文書ツリービューで範囲選択開始項目情報を取得します。
		/// </summary>
		/// <returns>文書ツリービューで範囲選択開始項目情報（項目種別、項目番号列挙）</returns>
		internal CDtItemTypeIndexPair GetDocumentTreeRangeStartItem()
		{
			CDtItemTypeIndexPair ret = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetDocumentTreeRangeStartItem");

				ret = this.SelectionManager.GetDocumentTreeRangeStartItem();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetDocumentTreeRangeStartItem", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// 原稿リストビューで選択されているインデックスリストを取得します。
		/// </summary>
		/// <returns>原稿リストビューで選択されているインデックスリスト</returns>
		internal IList<Int32> GetOriginalDocumentSelectedIndexes()
		{
			IList<Int32> ret = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetOriginalDocumentSelectedIndexes");

				ret = this.SelectionManager.GetOriginalDocumentSelectedIndexes();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetOriginalDocumentSelectedIndexes", "Return = {0}", "IList<Int32>");
			}

			return ret;
		}

		/// <summary>
		/// 現在の選択状態に基いた選択内容セットを作成します。
		/// </summary>
		/// <returns>作成した選択内容セット</returns>
		internal CDtSelectionCompositionSet GetCurrentSelectionSet()
		{
			CDtSelectionCompositionSet ret = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.GetCurrentSelectionSet");

				// Combines four inputs: the document tree's selected item type, its selected
				// indexes, the cache's chapter page count list and the range start item. Each
				// getter logs its own start and end.
				ret = CDtSelectionCompositionSet.Create(this.GetDocumentTreeSelectedItemType(), this.GetDocumentTreeSelectedIndexes(), this.GetCacheDataManager().GetChapterPageCountList(), this.GetDocumentTreeRangeStartItem());
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.GetCurrentSelectionSet", "Return = {0}", ret);
			}
			return ret;
		}

		#region メソッド -

		/// <summary>
		/// 文書編集プロセッサーを取得します。
		/// </summary>
		/// <returns>文書編集プロセッサー</returns>
		internal CDtDocumentEditProcessor GetDocumentEditProcessor()
		{
			// Builds a new processor on each call. It is wired to this view model's change-command
			// trigger and view-update callback, the current cache, and the document view model.
			return new CDtDocumentEditProcessor(this.GetFacadeAccessAgent(), this.TriggerNotifyChangeCommand, this.ChangeCanUpdateView, this.GetCacheDataManager(), this.CommonStatusViewModel.DocumentViewModel);
		}

		/// <summary>
		/// 統合原稿編集プロセッサーを取得します。
		/// </summary>
		/// <param name="i_completedCallback">結合処理完了のコールバック</param>
		/// <returns>統合原稿編集プロセッサー</returns>
		internal CDtMergeObjectProcessor GetMergeObjectProcessor(Action<CDtSelectionCompositionSet, CDtBinderUndoRedoEditResult> i_completedCallback)
		{
			// Also a fresh instance per call. The caller's completion callback is passed straight
			// through, together with the resource manager.
			return new CDtMergeObjectProcessor(this.GetFacadeAccessAgent(), this.TriggerNotifyChangeCommand, this.ChangeCanUpdateView, this.CommonStatusViewModel.DocumentViewModel, i_completedCallback, this.ResourceManager);
		}
		#endregion

		/// <summary>
		/// 文書ツリータブが表示中であるか否かを取得します。
		/// </summary>
		/// <returns>文書ツリータブが表示中である = True ／ 文書ツリータブが表示中でない = False</returns>
		internal Boolean IsDocumentTreeVisible()
		{
			Boolean ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.IsDocumentTreeVisible");

				// True only when the navigation pane is visible and the document tree tab is
				// selected. A hidden pane yields false whatever tab is stored.
				if (this.CommonStatusViewModel.IsNavigationPaneVisible &&
					this.DisplayNavigationPaneTab == DtDisplayNavigationPaneTab.DocumentTree)
				{
					ret = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.IsDocumentTreeVisible", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// 原稿リストタブが表示中であるか否かを取得します。
		/// </summary>
		/// <returns>原稿リストタブが表示中である = True ／原稿リストタブが表示中でない = False</returns>
		internal Boolean IsOriginalDocumentListVisible()
		{
			Boolean ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.IsOriginalDocumentListVisible");

				// Same two-part test as IsDocumentTreeVisible, applied to the original document
				// tab.
				if (this.CommonStatusViewModel.IsNavigationPaneVisible &&
					this.DisplayNavigationPaneTab == DtDisplayNavigationPaneTab.OriginalDocument)
				{
					ret = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.IsOriginalDocumentListVisible", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// 印刷テンプレートの読込処理を開始します。
		/// </summary>
		internal void StartReadingPrintTemplate()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.StartReadingPrintTemplate");
				// The counter lets overlapping reads nest. Example: two starts followed by one
				// finish leave the count at 1, so IsReadingPrintTemplate stays true until the
				// second finish.
				this.m_printTemplateReadingCount++;
				this.updateIsReadingPrintTemplate();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.StartReadingPrintTemplate");
			}
		}

		/// <summary>
		/// 印刷テンプレートの読込処理が完了した状態にします。
		/// </summary>
		internal void FinishReadingPrintTemplate()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.FinishReadingPrintTemplate");
				// Each call must pair with an earlier StartReadingPrintTemplate; the flag turns
				// false only when the count returns to zero.
				this.m_printTemplateReadingCount--;
				this.updateIsReadingPrintTemplate();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.FinishReadingPrintTemplate");
			}
		}

		/// <summary>
		/// 印刷テンプレートを編集可能であるかを通知します。
		/// </summary>
		/// <returns>編集可能な場合はTrue、それ以外はFalse</returns>
		internal Boolean CanEditPrintTemplate()
		{
			Boolean ret = false;

			Boolean isEditing = false;
			try
			{
				try
				{
					// Probes the shared mutex without waiting. A failed WaitOne(0) means another
					// holder is editing.
					isEditing = !this.m_mutexPrintTemplateEditing.WaitOne(0);
				}
				catch (AbandonedMutexException)
				{
					// An AbandonedMutexException from WaitOne still hands ownership to this
					// thread, so the lock is treated as free and released in finally.
					isEditing = false;
				}

				// Editing is allowed only outside protection mode and only while nobody holds the
				// lock.
				if (!this.ProtectionMode && isEditing == false)
				{
					ret = true;
				}
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				ret = false;
			}
			finally
			{
				// When the probe acquired the mutex it is released at once, so this check never
				// keeps the lock.
				if (!isEditing)
				{
					this.m_mutexPrintTemplateEditing.ReleaseMutex();
				}
			}

			return ret;
		}

		/// <summary>
		/// 印刷テンプレートの編集を開始しようとします。
		/// </summary>
		/// <returns>他に編集している者がいないならTrue、それ以外はFalse</returns>
		internal Boolean TryStartEditPrintTemplate()
		{
			Boolean ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.TryStartEditPrintTemplate");
				// Unlike CanEditPrintTemplate, a successful wait keeps the mutex. The caller must
				// call EndEditPrintTemplate on the same thread, because a mutex is owned by the
				// thread that acquired it.
				ret = this.m_mutexPrintTemplateEditing.WaitOne(0);
			}
			catch (AbandonedMutexException)
			{
				// Ownership of an abandoned mutex passes to this thread, so editing may start.
				ret = true;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				ret = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.TryStartEditPrintTemplate", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 印刷テンプレートの編集を終了しました。
		/// </summary>
		internal void EndEditPrintTemplate()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.EndEditPrintTemplate");
				// ReleaseMutex throws ApplicationException when the calling thread does not own
				// the mutex; that case is logged and otherwise ignored.
				this.m_mutexPrintTemplateEditing.ReleaseMutex();
			}
			catch (ApplicationException e)
			{
				CDtDefines.Logger.LogErrorException(e);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.EndEditPrintTemplate");
			}
		}

		/// <summary>
		/// 印刷テンプレート一覧が編集されているかを取得します。
		/// </summary>
		/// <returns>印刷テンプレート一覧が編集されている場合はTrue、そうでない場合はFalse</returns>
		internal Boolean IsEditedPrintTemplate()
		{
			Boolean ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.IsEditedPrintTemplate");

				// The current history string is fetched from the facade agent and compared with
				// the baseline stored by UpdatePrintTemplateUpdateHistory.
				String curHistory = this.GetFacadeAccessAgent().GetFavoriteTemplateListHistory();

				// Before any baseline exists, the list counts as unedited whatever the history
				// returns.
				if (!this.m_isPrintTemplateUpdateHistoryInitialized)
				{
					ret = false;
				}
				else if (this.m_printTemplateUpdateHistory != curHistory)
				{
					// Any difference in the string counts as an edit, even one with the same
					// length.
					ret = true;
				}
				else
				{
					ret = false;
				}
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				ret = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.IsEditedPrintTemplate", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 印刷テンプレートの編集履歴を更新します。
		/// </summary>
		internal void UpdatePrintTemplateUpdateHistory()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.UpdatePrintTemplateUpdateHistory");

				// The fetched history becomes the new baseline. Later IsEditedPrintTemplate calls
				// report false until the facade returns a different string.
				this.m_printTemplateUpdateHistory = this.GetFacadeAccessAgent().GetFavoriteTemplateListHistory();

				if (!this.m_isPrintTemplateUpdateHistoryInitialized)
				{
					this.m_isPrintTemplateUpdateHistoryInitialized = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.UpdatePrintTemplateUpdateHistory");
			}
		}

		/// <summary>
		/// Undo/Redoの結果を、画面に反映します。
		/// </summary>
		/// <param name="i_result">Undo/Redo実施結果情報</param>
		/// <returns>非同期での遅延アップデートを行った場合はTrue、そうでない場合はFalse</returns>
		internal Boolean ReflectUndoRedoResult(CDtBinderUndoRedoEditResult i_result)
		{
			Boolean ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.ReflectUndoRedoResult", "Argument1 = {0}", i_result);

				// The change command is triggered first. The selection then moves according to the
				// result's command kind and change arguments, and finally keyboard focus follows
				// the new selection.
				this.TriggerNotifyChangeCommand();

				// The return value comes from the selection editor unchanged. GetSelectionEditor
				// also prepares the manager with the current cache before it is used.
				ret = this.GetSelectionEditor().ChangeSelectionByUndoRedoResult(this.GetCacheDataManager(), i_result.BinderCommandKind, i_result.ChangeEventArgs);
				this.SetKeyboardFocusToDocumentItem();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.ReflectUndoRedoResult", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// 格納文書ファイルへの保存が完了したことを通知します。
		/// </summary>
		internal void NotifySaveFinished()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.NotifySaveFinished");

				// The event is raised only while the common view model's current edit mode is
				// "Binder" and at least one handler is subscribed.
				if (this.CommonStatusViewModel.IsCurrentEditMode("Binder") &&
					this.SaveFinished != null)
				{
					this.SaveFinished(this, EventArgs.Empty);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.NotifySaveFinished");
			}
		}

		/// <summary>
		/// 現在フォーカスのあるペインに応じて、選択された項目にキーボードフォーカスを設定します。
		/// </summary>
		internal void SetKeyboardFocusToDocumentItem()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.SetKeyboardFocusToDocumentItem");

				DtViewType viewType = DtViewType.None;
				// Maps the focused pane to a view type: the work pane gives WorkPane, and the
				// navigation pane gives DocumentTree only while that tab is shown. Every other
				// case stays None, which the overload handles like the original document list by
				// focusing the work pane.
				switch (this.CommonStatusViewModel.CurrentFocusedPane)
				{
					case DtPane.WorkPane:
						viewType = DtViewType.WorkPane;
						break;
					case DtPane.NavigationPane:
						if (this.DisplayNavigationPaneTab.Equals(DtDisplayNavigationPaneTab.DocumentTree))
						{
							viewType = DtViewType.DocumentTree;
						}
						break;
				}

				this.SetKeyboardFocusToDocumentItem(viewType);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.SetKeyboardFocusToDocumentItem");
			}
		}
		/// <summary>
		/// 選択された特定の表示領域内の項目内にキーボートフォーカスを設定します。
		/// </summary>
		/// <param name="i_viewType">特定の表示領域</param>
		internal void SetKeyboardFocusToDocumentItem(DtViewType i_viewType)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtBinderStatusViewModel.SetKeyboardFocusToDocumentItem", "Argument1 = {0}", i_viewType);

				CDtItemTypeIndexPair item = null;
				// With no FocusRequested subscriber, item stays null and focus falls back to the
				// work pane.
				if(this.FocusRequested != null)
				{
					switch (i_viewType)
					{
						case (DtViewType.DocumentTree):
							{
								// A hidden document tree also leaves item null, so focus goes to
								// the work pane.
								if(this.IsDocumentTreeVisible())
								{
									// Only the first selected index is used, with -1 meaning
									// nothing is selected. Example: selected indexes [4, 7] give
									// index 4; an empty list gives -1, paired with the current
									// item type.
									var itemIndex = -1;
									var selectedIndexes = this.GetDocumentTreeSelectedIndexes();
									if(0 < selectedIndexes.Count)
									{
										itemIndex = selectedIndexes[0];
									}

									item = new CDtItemTypeIndexPair(this.GetDocumentTreeSelectedItemType(), itemIndex);
								}
								break;
							}
						case (DtViewType.WorkPane):
							{
								var itemIndex = -1;
								var selectedIndexes = this.GetWorkPaneSelectedIndexes();
								if(0 < selectedIndexes.Count)
								{
									itemIndex = selectedIndexes[0];
								}

								// Work pane items are always paired with the Page item type.
								item = new CDtItemTypeIndexPair(DtItemType.Page, itemIndex);
								break;
							}
						case (DtViewType.OriginalDocumentList):		// 原稿リストタブ
						default:
							{
								// この場合は作業スペースペインへフォーカスを与える
								item = null;
								break;
							}
					}
				}

				// A non-null item is sent to FocusRequested subscribers along with the view type;
				// otherwise the work pane gets focus directly.
				if (item != null)
				{
					CDtFocusRequestedEventArgs args = new CDtFocusRequestedEventArgs();
					args.ViewType = i_viewType;
					args.TypeIndexPair = item;
					this.FocusRequested(
						this,
						args
					);
				}
				else
				{
					CDtUIUtility.SetFocusPane(DtPane.WorkPane);
				}

				// Asks WPF to re-evaluate the CanExecute state of commands after the focus target
				// has changed.
				CommandManager.InvalidateRequerySuggested();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtBinderStatusViewModel.SetKeyboardFocusToDocumentItem");
			}
		}
		#endregion

		#region ■ EventHandlerメソッド
		/// <summary>
		/// Editor間通信の受信処理として、継承先独自の処理を行うイベントハンドラです。
		/// </summary>
		/// <param name="i_communicationData">Editor間で共有する通信情報</param>
		protected override void CommunicationEditorReceivedEventHandler(CDtEditorComunicationData i_communicationData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel.CommunicationEditorReceivedEventHandler", "Argument1 = {0}", i_communicationData);

				// All inter-editor data received here is handed to the drag-and-drop executor
				// together with this view model.
				CDtDocumentItemDragDropExecutor.HandleReceivedEditorCommunicationData(this, i_communicationData);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel.CommunicationEditorReceivedEventHandler");
			}
		}

		/// <summary>
		/// 印刷テンプレートの編集履歴を初期化します。
		/// </summary>
		protected override void InitializePrintTemplateUpdateHistory()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel.InitializePrintTemplateUpdateHistory");

				// Takes a baseline only the first time. Afterwards this call does nothing, so it
				// cannot overwrite the baseline that edit detection compares against.
				if (!m_isPrintTemplateUpdateHistoryInitialized)
				{
					this.UpdatePrintTemplateUpdateHistory();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel.InitializePrintTemplateUpdateHistory");
			}
		}

		/// <summary>
		/// 初回起動時として必要な初期化処理を行います。
		/// </summary>
		protected override void InitializeInFirstActivation()
		{
			// Reading SettingsManager creates it if needed. Its color-mode preview setting is then
			// pushed to the facade agent.
			this.GetFacadeAccessAgent().SetPreviewWithColorMode(this.SettingsManager.IsPreviewWithColorMode);
		}

		/// <summary>
		/// 選択状態の初期化を行います。
		/// </summary>
		protected override void PrepareSelection()
		{
			// The manager is prepared with the current cache before UpdateSelection applies the
			// framework selection and queues scroll initialization.
			this.SelectionManager.PrepareEdit(this.GetCacheDataManager());
			this.UpdateSelection();
		}

		/// <summary>
		/// 選択状態を解除します。
		/// </summary>
		protected override void ClearSelection()
		{
			// Deselects every work pane item with the Edit trigger, passing false as the second
			// argument.
			this.SelectionManager.UnSelectWorkPaneAll(DtSelectionTrigger.Edit, false);
		}
		#endregion

		#region ■ 受信Eventハンドラメンバ
		/// <summary>
		/// 他Editor共通状態情報ビューモデルに発生したプロパティ変更通知の受信処理のイベントハンドラです。
		/// </summary>
		/// <param name="i_sender">他Editor共通状態情報ビューモデル</param>
		/// <param name="i_args">発生した変更通知の内容</param>
		protected override void CommonStatusViewModelPropertyChangedEventHandler(Object i_sender, PropertyChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel.CommonStatusViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

				// Null arguments are ignored. The two property names handled here do not reach the
				// base handler; every other name is passed on to it.
				if (i_args != null)
				{
					switch (i_args.PropertyName)
					{
						case "LaunchFinished":
							{
								// Launch completion calls InitializeFocus, which still checks
								// work-pane readiness and its once-only flag on its own.
								if (this.CommonStatusViewModel.LaunchFinished)
								{
									this.InitializeFocus();
								}
							}
							break;
						case "IsFullScreenMode":
							{
								// Only leaving full-screen mode acts here; entering it does
								// nothing in this handler.
								if (!this.CommonStatusViewModel.IsFullScreenMode)
								{
									// フルスクリーン終了処理
									this.UpdateSelection();

									// 作業スペースペインへフォーカスを戻す
									CDtUIUtility.SetFocusPane(DtPane.WorkPane);
								}
							}
							break;
						default:
							base.CommonStatusViewModelPropertyChangedEventHandler(i_sender, i_args);
							break;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel.CommonStatusViewModelPropertyChangedEventHandler");
			}
		}

		#region ◆ Binder - 印刷テンプレートボタンのCommandメソッド
		/// <summary>
		/// 印刷テンプレート管理コマンドのEXECUテハンドラです。
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void managementPrintTemplateExecute(Object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel.managementPrintTemplateExecute");

				// When another holder has the print template lock, the command does nothing and
				// shows no dialog.
				if (this.TryStartEditPrintTemplate())
				{
					try
					{
						var templateManagementDialog = new CDtTemplateManagementDialog();
						templateManagementDialog.WindowTitle = this.ResourceManager.FindResource(CDtCommonDefines.EditorNameGlossaryID).ToString();
						// The ContentRendered handler lets edits made before the dialog appeared
						// be reported over the dialog.
						templateManagementDialog.ContentRendered += this.printTemplateManagementDialogContentRenderedEventHandler;
						templateManagementDialog.ShowTemplateManagementDialog(CDtUIUtility.GetCurrentThreadWindow());

						CDtDefines.Logger.LogCommand(false, templateManagementDialog.GetType().FullName, "Result[{0}]", templateManagementDialog.DialogResult);
					}
					finally
					{
						// The lock is released in finally, so an exception from the dialog does
						// not leave it held.
						this.EndEditPrintTemplate();
					}

					// After the dialog closes, a changed history becomes the new baseline and a
					// print-template setting change is announced. Otherwise only a first-time
					// baseline is taken.
					if (this.IsEditedPrintTemplate())
					{
						this.UpdatePrintTemplateUpdateHistory();
						// プレビューの再描画のために行う
						this.OnChangedNotify(() => new CDtBinderChangeEventArgs()
						{
							PrevewUpdateModeFlags = CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.None,
							ChangedSettingFlags = CDtBinderChangeEventArgs.DtChangedSettingFlags.PrintTempate
						});
					}
					else
					{
						this.InitializePrintTemplateUpdateHistory();
					}
				}
			}
			catch (OutOfMemoryException)
			{
				// Out-of-memory errors are rethrown untouched. Other failures are logged and shown
				// in a message box, with an error code taken from the exception when it is a
				// CIwException.
				throw;
			}
			catch (CIwException e)
			{
				CDtDefines.Logger.LogErrorException(e);

				CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0110", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);

				CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0110", CDtMessageBox.FormatErrorCode("BND", 43));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel.managementPrintTemplateExecute");
			}
		}

		/// <summary>
		/// 印刷テンプレート管理コマンドのCanExecteハンドラです。
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>実行が必要ならば<c>true</c></returns>
		private Boolean managementPrintTemplateCanExecute(Object i_parameter)
		{
			Boolean ret = false;

			try
			{
				// Enabled only when the lock is free outside protection mode and no print template
				// read is in progress. Any exception disables the command.
				if (this.CanEditPrintTemplate() && !this.IsReadingPrintTemplate)
				{
					ret = true;
				}
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// 印刷テンプレート管理ダイアログのContentRenderedイベントハンドラです。
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="i_args">イベント引数</param>
		private void printTemplateManagementDialogContentRenderedEventHandler(Object i_sender, EventArgs i_args)
		{
			// Runs when the dialog first renders. If the history already differs from the baseline
			// at that point, a message is shown owned by the dialog.
			if (this.IsEditedPrintTemplate())
			{
				var dialog = i_sender as CDtTemplateManagementDialog;
				if (dialog != null)
				{
					CDtMessageBox.ShowMessageBox(dialog, "MG_BND_0198");
				}
			}
		}



		#endregion

		#region ◆ Binder - スタンプボタンのCommandメソッド
		/// <summary>
		/// スタンプ管理コマンド実行
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void managementStampExecute(object parameter)
		{
			// The stamp dialog receives this view model and is shown modally over the current
			// thread's window.
			var dlg = new CDtStampManageDialog(this);
			

			dlg.Owner = CDtUIUtility.GetCurrentThreadWindow();
			var result = dlg.ShowDialog();
			CDtDefines.Logger.LogCommand(false, dlg.GetType().FullName, "Result[{0}]", result);
			// 強制的にプレビュー更新
			var changedEvent = new Func<CDtBinderChangeEventArgs>(
				() =>
				{
					// Whatever the dialog result, the event marks document print settings as
					// changed: LargeForm is in the alternative update list and PaperSize is
					// flagged as updated.
					var ret = new CDtBinderChangeEventArgs();
					ret.PrevewUpdateModeFlags = CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.None;
					ret.ChangedSettingFlags = CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings;
					ret.DocumentPrintSettings = new CDtChangeIwbEventArgs.CDtPrintSettings();
					ret.DocumentPrintSettings.UpdateAlternativeList = new List<Enum>();
					ret.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.LargeForm);
					ret.DocumentPrintSettings.ChangedAttributeList =
									new Dictionary<Enum, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind>();
					ret.DocumentPrintSettings.ChangedAttributeList.Add(DtAttribute.PaperSize, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update);
					return ret;
				});
			// OnChangedNotify receives the event as a factory function rather than a built
			// instance.
			this.OnChangedNotify(changedEvent);
		}

		/// <summary>
		/// スタンプ管理コマンド実行判断
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		/// <returns>実行が必要ならば<c>true</c></returns>
		private bool managementStampCanExecute(object parameter)
		{
			// Always enabled; nothing about the current state is checked.
			Boolean ret = true;

			return ret;
		}
		#endregion
		// 「ヘッダ・フッタカスタム設定管理」ダイアログの表示する。
		//
		// @param i_parameter 画面Action拡張メソッドの呼び出しパラメータ
		#region ◆ ヘッダ・フッタカスタム設定管理コマンドのCommandメソッド

		/// <summary>
		/// ヘッダ・フッタカスタム設定管理コマンド 実行
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void managementHeaderFooterCustomSettingsExecute(Object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel." + CIwLogger.GetMethodName("managementHeaderFooterCustomSettingsExecute"), "Argument1 = {0}", i_parameter);

				// The dialog opens only if the facade agent allows the edit to begin. Otherwise a
				// message box is shown and nothing else runs.
				if (GetFacadeAccessAgent().BeginHeaderFooterCustomSettingEdit())
				{
					try
					{
						var headerFooterCustomSettingsMgrDlgVM = new CDtHeaderFooterCustomSettingsManagementDialogViewModel(this);
						var headerFooterCustomSettingsMgrDlg = new CDtHeaderFooterCustomSettingsManagementDialogView();
						// The dialog view model is initialized before it becomes the view's
						// DataContext, so bindings attach to its initialized state.
						headerFooterCustomSettingsMgrDlgVM.Initialize();
						headerFooterCustomSettingsMgrDlg.DataContext = headerFooterCustomSettingsMgrDlgVM;
						headerFooterCustomSettingsMgrDlg.Owner = CDtUIUtility.GetCurrentThreadWindow();

						var i_result = headerFooterCustomSettingsMgrDlg.ShowDialog();
						CDtDefines.Logger.LogCommand(false, headerFooterCustomSettingsMgrDlg.GetType().FullName, "Result[{0}]", i_result);

						// 強制的にプレビュー更新
						var changedEvent = new Func<CDtBinderChangeEventArgs>(
							() =>
							{
								var ret =  new CDtBinderChangeEventArgs();
								ret.PrevewUpdateModeFlags = CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.None;
								// Both the print-settings and the header/footer-settings flags are
								// set, and HeaderFooterCustomSettings is marked updated. The event
								// is raised whatever the dialog result.
								ret.ChangedSettingFlags = 
										CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings | 
										CDtBinderChangeEventArgs.DtChangedSettingFlags.ManagementHeaderFooterCustomSettings;
								ret.DocumentPrintSettings = new CDtChangeIwbEventArgs.CDtPrintSettings();
								ret.DocumentPrintSettings.ChangedAttributeList =
									new Dictionary<Enum, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind>();
								ret.DocumentPrintSettings.ChangedAttributeList.Add(DtAttribute.HeaderFooterCustomSettings, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update);

								return ret;
							});
			
						this.OnChangedNotify(changedEvent);
					}
					finally
					{
						// The edit is ended in finally, only on the path where it began
						// successfully.
						GetFacadeAccessAgent().EndHeaderFooterCustomSettingEdit();
					}
				}
				else
				{
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0250");
				}
			}
			catch (OutOfMemoryException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// Out-of-memory errors are logged and rethrown. Other exceptions are logged and
				// reported with an error code, taken from the exception when it is a CIwException.
				throw;
			}
			catch (CIwException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// 393233:MG_BND_0076
				CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// 393233:MG_BND_0076
				CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", 30));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel." + CIwLogger.GetMethodName("managementHeaderFooterCustomSettingsExecute"));
			}
		}

		/// <summary>
		/// ヘッダ・フッタカスタム設定管理コマンドの実行判断処理を行います。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>状態の判断結果</returns>
		private Boolean managementHeaderFooterCustomSettingsCanExecute(Object i_parameter)
		{
			return true;
		}

		#endregion ◆ ヘッダ・フッタカスタム設定管理コマンドのCommandメソッド

		/// <summary>
		/// Opens the custom tab management dialog and warns when a confirmed dialog turned a
		/// non-embedded custom tab into an embedded one. Example: before, the format is CustomTab
		/// and not embedded, the dialog returns true, and afterwards it is CustomTab and embedded,
		/// so the message appears. There are no catch blocks, so exceptions leave this method after
		/// the end log.
		/// </summary>
		private void managementCustomTabExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtBinderStatusViewModel." + CIwLogger.GetMethodName("managementCustomTabExecute"), "Argument1 = {0}", i_parameter);

				// 1. 文書が新規作成、もしくはインポートで作成した文書の場合
				if (!this.GetFacadeAccessAgent().IsExistBinderSettings())
				{
					// この時はユーザトランザクションのBinder設定ファイルが作成されないため
					// 値の取得や設定を行う前に、格納文書ファイルとユーザトランザクションの作業
					// ディレクトリを作成して、メモリ上のBinder設定値が初期化されていない状態にします。
					this.GetFacadeAccessAgent().PrepareBinderFile();
				}

				// 2. 選択中のタブを取得
				var currentPaperKind = (DtTabPaperFormat)this.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPaperFormat);

				// 3. タブを埋め込む前にカスタムのTab用紙の場合は埋め込みかどうか状態を取得。埋め込みファイルを変更できないから
				bool isEmbedded = false;
				// Embedding is checked only for the CustomTab format; for any other format
				// isEmbedded stays false and no warning can follow.
				if (currentPaperKind == DtTabPaperFormat.CustomTab)
				{
					var customTabData = this.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabCustomData) as CDtTabCustomData;
					isEmbedded = this.GetFacadeAccessAgent().IsEmbeddedCustomTab(currentPaperKind, customTabData);
				}
				// 4. カスタムタブ管理ダイアログを表示
				var isUpdated = false;
				// A true result from the executor is taken as the dialog having been confirmed.
				if (CDtCustomTabManagementDialogExecutor.Execute(this))
				{
					isUpdated = true;
				}
				// 5. 4.で OK ボタンが押されたら

				if (isUpdated && currentPaperKind == DtTabPaperFormat.CustomTab && !isEmbedded)
				{
					// 6. 5.でカスタムのタブ用紙を埋め込みのカスタムタブ用紙に変更していたら
					var newTabPaperKind = (DtTabPaperFormat)this.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPaperFormat);
					// If the dialog switched away from CustomTab, or the new custom tab is still
					// not embedded, no message is shown.
					if (newTabPaperKind == DtTabPaperFormat.CustomTab)
					{
						var newCustomTabData = this.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabCustomData) as CDtTabCustomData;
						if (this.GetFacadeAccessAgent().IsEmbeddedCustomTab(newTabPaperKind, newCustomTabData))
						{
							// 7. アラートダイアログを表示。
							CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0248");
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderStatusViewModel." + CIwLogger.GetMethodName("managementCustomTabExecute"));
			}
		}

		/// <summary>
		/// Always enabled; nothing about the current state is checked.
		/// </summary>
		private Boolean managementCustomTabCanExecute(object parameter)
		{
			return true;
		}

		/// <summary>
		/// Relays selection-manager notifications as this class's SelectionChanged event, keeping
		/// the manager as the sender.
		/// </summary>
		private void selectionChangedEventHandler(Object i_sender, CDtSelectionChangedEventArgs i_args)
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(i_sender, i_args);
			}
		}

		private void selectionChangeCompletedEventHandler(Object i_sender, CDtSelectionChangeCompletedEventArgs i_args)
		{
			// When a selection change completes, the page index it reports within the selected
			// page becomes the current page index.
			this.UpdateCurrentPageIndex(i_args.CurrentPageIndexWithinSelectedPage);
		}
        private void previewChangedNotifyEventHandler(Object i_sender, CDtBinderChangeEventArgs i_args)
        {
            // Tests the backing field so that a preview change does not create the selection
            // manager; until the manager exists there are no page indexes to adjust.
            if (this._selectionManager != null)
            {
                this.SelectionManager.UpdatePageIndexesFromCompositionChange(i_args, this.GetCacheDataManager());
            }
        }

        private void previewImportUpdateViewNotifyEventHandler(Object i_sender, CDtImportUpdateViewEventArgs i_args)
        {
            // Same guard as the preview-change handler, but the manager receives the import's
            // update-view information instead.
            if (this._selectionManager != null)
            {
                this.SelectionManager.UpdatePageIndexesFromCompositionChange(i_args.UpdateViewInformation);
            }
        }
		#endregion

		#region ■ selection-scroll position

		/// <summary>
		/// 位置初期化のDispatcher処理です。
		/// </summary>
		private DispatcherOperation m_initializeScrollPositionOperation = null;

		/// <summary>
		/// Position initialization Dispatcher processing running is stopped.
        /// 位置初期化のDispatcher処理実行を止める。
		/// </summary>
		private void abortInitializeScrollPosition()
		{
			// Only an operation that is still pending or executing is aborted; completed or
			// already-aborted operations are left alone.
			if (this.m_initializeScrollPositionOperation != null)
			{
				DispatcherOperationStatus status = this.m_initializeScrollPositionOperation.Status;

				if (status == DispatcherOperationStatus.Pending ||
					status == DispatcherOperationStatus.Executing)
				{
					this.m_initializeScrollPositionOperation.Abort();
				}
			}
		}

		/// <summary>
		/// Position is initialized.
        /// 位置が初期化させる。
		/// </summary>
		/// <param name="i_isAsync">If true that are operating within Dispatcher is performed asynchronously</param>
		private void initializeScrollPosition(Boolean i_isAsync)
		{
			// Aborting first means at most one scroll initialization is ever queued.
			this.abortInitializeScrollPosition();

			if (i_isAsync)
			{
				// The operation handle is kept so that abortInitializeScrollPosition and
				// isInitializeScrollPositionPending can find it.
				this.m_initializeScrollPositionOperation = this.Dispatcher.BeginInvoke(
					new Action(
						() =>
						{
							this.SelectionManager.NotifyUnchanged(DtSelectionTrigger.Edit);
						}
					),
					DispatcherPriority.Input,
					(Object[])null
				);
			}
			else
			{
				// The synchronous path runs immediately and leaves the stored handle unchanged.
				this.SelectionManager.NotifyUnchanged(DtSelectionTrigger.Edit);
			}
		}

		/// <summary>
		/// PositionInitialize Dispatcher status to determine whether pending process.
        /// PositionInitializeのDispatcher処理が保留中か否かの状態を判定します。
		/// </summary>
		/// <returns>If True is Dispatcher processing and pending, Else False</returns>
		private Boolean isInitializeScrollPositionPending()
		{
			Boolean ret = false;

			if (this.m_initializeScrollPositionOperation != null)
			{
				// Only Pending counts; an executing, completed or aborted operation returns false.
				ret = this.m_initializeScrollPositionOperation.Status.Equals(DispatcherOperationStatus.Pending);
			}

			return ret;
		}
		#endregion

		#region ■ Member Preprint pattern edit

		/// <summary>
		/// 印刷テンプレートを読込中の処理数
		/// </summary>
		private UInt32 m_printTemplateReadingCount = 0;

		/// <summary>
		/// Updates the state of loading printing template.
        /// 印刷テンプレートを読んでいる状態を更新します。
		/// </summary>
		private void updateIsReadingPrintTemplate()
		{
			// Zero means no read is in progress; any positive count sets the flag true.
			if (this.m_printTemplateReadingCount == 0)
			{
				this.IsReadingPrintTemplate = false;
			}
			else
			{
				this.IsReadingPrintTemplate = true;
			}
		}

		/// <summary>
		/// Reading of printing template Gets a condition.
        /// 印刷テンプレートを読んでいるかの状態を取得します。
		/// </summary>
		private Boolean _isReadingPrintTemplate;

		/// <summary>
		/// Public to read, privately written by updateIsReadingPrintTemplate. It notifies only on a
		/// real change and feeds managementPrintTemplateCanExecute.
		/// </summary>
		public Boolean IsReadingPrintTemplate
		{
			get
			{
				return this._isReadingPrintTemplate;
			}

			private set
			{
				if (this._isReadingPrintTemplate != value)
				{
					this._isReadingPrintTemplate = value;
					this.NotifyPropertyChanged("IsReadingPrintTemplate");
				}
			}
		}
		#endregion

		#region ■ Member Printing template function of editing.

		/// <summary>
		/// 印刷テンプレートの編集を排他制御するミューテックス
		/// </summary>
		private Mutex m_mutexPrintTemplateEditing;

		#endregion

		#region ■ Pattern print list is edited?
		/// <summary>
		/// 印刷テンプレートの更新履歴が初期化済みかを示すフラグ
		/// </summary>
		private Boolean m_isPrintTemplateUpdateHistoryInitialized = false;

		/// <summary>
		/// Printing template is updated History.
        /// 印刷テンプレートの更新履歴
		/// </summary>
		private String m_printTemplateUpdateHistory = String.Empty;
		#endregion

		#region ■ Member Selection / focus
		/// <summary>
		/// Raised by SetKeyboardFocusToDocumentItem and by the reserved-focus replay in
		/// InitializeFocus. Handlers receive the view type and the item type and index pair to
		/// focus.
		/// </summary>
		internal event EventHandler<CDtFocusRequestedEventArgs> FocusRequested;
		#endregion

		#region ■カスタム色
		/// <summary>
		/// カスタム色
		/// </summary>
		private ReadOnlyCollection<Color> m_customColors = null;
		
		/// <summary>
		/// カスタム色を取得します。
		/// </summary>
		/// <returns>カスタム色</returns>
		public ReadOnlyCollection<Color> GetCustomColors()
		{
			// Returns the stored reference, which is null until SetCustomColors is called.
			return m_customColors;
		}
		/// <summary>
		/// カスタム色を設定します。
		/// </summary>
		/// <param name="i_customColor">カスタム色</param>
		public void SetCustomColors(ReadOnlyCollection<Color> i_customColor)
		{
			// Replaces the stored reference; passing null clears it.
			m_customColors = i_customColor;
		}
		#endregion
		#region ■ Member for reservation to catch up the focus
        /// <summary>
        /// 予約されたフォーカス要求のイベント引数です
        /// </summary>
        private CDtFocusRequestedEventArgs m_reservedFocusRequestedEventArgs = null;
        #endregion

		#region Dispose [BgnTag]

		/// <summary>
		/// It's been disposed of?
		/// </summary>
		private Boolean m_disposed = false;

		/// <summary>
		/// Dispose resource.
		/// </summary>
		/// <param name="i_disposing"></param>
		protected override void Dispose(Boolean i_disposing)
		{
			#region ■Traceログ
			CDtDefines.Logger.LogLocalFunctionStart(CBinderStatusViewModelLogClassName + ".Dispose", "Argument1 = {0}", i_disposing);
			#endregion Traceログ

			try
			{
				// The guard makes repeated calls release the mutex only once.
				if (this.m_disposed == false)
				{
					if (i_disposing == true)
					{
						if (this.m_mutexPrintTemplateEditing != null)
						{
							// The mutex is disposed only on the explicit disposing path, and the
							// field is cleared afterwards.
							this.m_mutexPrintTemplateEditing.Dispose();
							this.m_mutexPrintTemplateEditing = null;
						}
					}

					//解放処理が完了したことを示す
					this.m_disposed = true;
				}
			}
			finally
			{
				// base.Dispose runs on every call, including repeated ones, because it sits in
				// finally.
				base.Dispose(i_disposing);
				#region ■Traceログ
				CDtDefines.Logger.LogLocalFunctionEnd(CBinderStatusViewModelLogClassName + ".Dispose");
				#endregion Traceログ
			}
		}
		#endregion Dispose [EndTag]

		#region LogClassName BgnTag
		/// <summary>
		/// Class name used as the log prefix in Dispose.
		/// </summary>
		private static readonly string CBinderStatusViewModelLogClassName = "CDtBinderStatusViewModel";
		#endregion LogClassName EndTag
	}
}
