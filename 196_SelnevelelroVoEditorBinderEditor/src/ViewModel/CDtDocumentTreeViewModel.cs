/*
 * Drives the binder's document tree: one document item holding chapter items, which hold page
 * items, kept in Documents and bound to a tree view. Binder change and import-view notifications
 * arrive through the overridden IsUpdateNecessary and Update pairs. These either rebuild the tree
 * from the facade or patch items located by global page index. Selection changes from the status
 * view model are copied onto the items' Selected flags, and drag, drop, focus and key events from
 * the view arrive as relay commands. A press record shared with the status view model lets a later
 * mouse move start a drag, and chapter expansion is cached by chapter ID across rebuilds and
 * across DisposeOfData and InitializeData.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.Processor;
using Selnevel.elroVo.Editor.Binder.Editor.Processor.Import;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CDtImportFileEventArgs = Selnevel.elroVo.Editor.Binder.Editor.Processor.Import.CDtImportFileEventArgs;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// ドキュメントツリーのビューモデル系のクラス
	/// </summary>
	internal class CDtDocumentTreeViewModel : CDtChangedNotifyHandleViewModel
	{
		/// <summary>このクラス名</summary>
		private const string LOG_CLASS_NAME = "CDtDocumentTreeViewModel";

		/// <summary>着色モードのキャンセル項目を表すint値</summary>
		public const int CANCEL_COLOR_MODE = 0;

		/// <summary>ウォーターマーク除外メニュー</summary>
		public const string MENU_IDENTIFIER_EXCLUDE_WATERMARK = "menuExcludeWatermark";

		/// <summary>Header用レイアウト済みページ除外メニュー</summary>
		public const string MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE = "menuExcludeHeaderLayoutedPage";

		/// <summary>Footer用レイアウト済みページ除外メニュー</summary>
		public const string MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE = "menuExcludeFooterLayoutedPage";

		#region メンバー変数
		/// <summary>ドキュメントデータの元となるオブジェクト</summary>
		private ObservableCollection<CDtTreeViewDocumentItemData> _documents = null;

		/// <summary>マウスの左ボタンが押された時のマウスの状態</summary>
		private CDtMousePositionData m_mouseLeftButtonDownData = null;

		/// <summary>キャッシュ済みの展開状態</summary>
		private CDtExpansionState m_cachedExpansionState = null;

		/// <summary>バインダーのビュー系モデルコンポーネント</summary>
		private CDtBinderViewModelComponent m_binderViewModelComponent = null;
		#endregion

		#region プロパティ
		/// <summary>ドキュメントデータのプロパティ</summary>
		public ObservableCollection<CDtTreeViewDocumentItemData> Documents
		{
			// Created on first read, so the getter never returns null. Items are added only by
			// updateDocumentItem, so Documents[0], which most methods here use as the one
			// document, exists only after InitializeData has called updateDocumentItem(0).
			get
            {
				if(null == _documents)
                {
					_documents = new ObservableCollection<CDtTreeViewDocumentItemData>();
                }

				return _documents;
			}
		}

		/// <summary>
		/// ドキュメント編集エレメント
		/// </summary>
		public CDtDocumentEditElement DocumentEdit
		{
			// Reads through m_binderViewModelComponent, which the public constructor assigns last.
			// The command getters that call DocumentEdit, and every forwarding command below,
			// therefore depend on construction having finished.
			get { return m_binderViewModelComponent.DocumentEdit; }
		}

		/// <summary>
		/// その他設定エレメント
		/// </summary>
		public CDtOtherSettingsElement OtherSettings
        {
			get{ return m_binderViewModelComponent.OtherSettings; }
        }

		/// <summary>部分拡大「をする」or「しない」</summary>
		private bool _pageScaling = false;
		/// <summary>
		/// Raises PropertyChanged only when the value really changes.
		/// openedPageTopMenuCommandExecute copies the page print-settings element's scaling state
		/// here each time the page menu opens, so bindings on the tree's menu see the current
		/// state.
		/// </summary>
		public bool PageScaling {
			get
			{
				return _pageScaling;
			}
			set
			{
				if (_pageScaling != value)
				{
					_pageScaling = value;
					NotifyPropertyChanged("PageScaling");
				}
			}
		}

		/// <summary>キーボードフォーカスを設定するコマンドのプロパティ</summary>
		public ICommand SetKeyboardFocusCommand { get; set; }

		/// <summary>ドラッグの開始準備が整ったときに実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_dragReadyCommand = null;
		/// <summary>
		/// Like the other command properties, the relay command is built on first read and reused
		/// afterwards, so every binding receives the same instance. Its parameter is the tree view
		/// itself rather than trigger arguments, and dragReadyCommandExecute reads the press
		/// position from it.
		/// </summary>
		public ICommand DragReadyCommand
		{
			get
			{
				if (null == m_dragReadyCommand)
				{
					m_dragReadyCommand = new CDtIntegrateRelayCommand(dragReadyCommandExecute, false);
				}

				return m_dragReadyCommand;
			}
		}

		/// <summary>ドラッグの開始準備のキャンセルが行われたときに実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_cancelDragReadyCommand = null;
		public ICommand CancelDragReadyCommand
		{
			get
			{
				if (null == m_cancelDragReadyCommand)
				{
					m_cancelDragReadyCommand = new CDtIntegrateRelayCommand(cancelDragReadyCommandExecute, false);
				}

				return m_cancelDragReadyCommand;
			}
		}

		/// <summary>ドラッグ操作の開始を行うコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_previewMouseMoveCommand = null;
		/// <summary>
		/// Works with DragReadyCommand. The move handler compares the current pointer against the
		/// press stored by the ready command and starts a drag only once the system drag distance
		/// is exceeded.
		/// </summary>
		public ICommand PreviewMouseMoveCommand
		{
			get
			{
				if (null == m_previewMouseMoveCommand)
				{
					m_previewMouseMoveCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							previewMouseMoveCommandExecute(parameter);
						}, false);
				}

				return m_previewMouseMoveCommand;
			}
		}

		/// <summary>ドラッグ操作でマウスがドラッグ操作の有効ターゲット領域に入った時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_dragEnterCommand = null;
		public ICommand DragEnterCommand
		{
			get
			{
				if (null == m_dragEnterCommand)
				{
					m_dragEnterCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							dragEnterCommandExecute(parameter);
						}, false);
				}

				return m_dragEnterCommand;
			}
		}

		/// <summary>ドラッグ操作でマウスがカーソルがドロップ ターゲットの領域から外に移動した時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_dragLeaveCommand = null;
		public ICommand DragLeaveCommand
		{
			get
			{
				if (null == m_dragLeaveCommand)
				{
					m_dragLeaveCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							dragLeaveCommandExecute(parameter);
						}, false);
				}

				return m_dragLeaveCommand;
			}
		}

		/// <summary>マウスがあるコントロール上を動くたびに繰り返し実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_dragOverCommand = null;
		public ICommand DragOverCommand
		{
			get
			{
				if (null == m_dragOverCommand)
				{
					m_dragOverCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							dragOverCommandExecute(parameter);
						}, false);
				}

				return m_dragOverCommand;
			}
		}

		/// <summary>ドラッグ元にマウスの制御方法とスクロールの必要性を伝えるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_giveFeedbackCommand = null;
		public ICommand GiveFeedbackCommand
		{
			get
			{
				if (null == m_giveFeedbackCommand)
				{
					m_giveFeedbackCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							giveFeedbackCommandExecute(parameter);
						}, false);
				}

				return m_giveFeedbackCommand;
			}
		}

		/// <summary>ドラッグドロップが行われた時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_dropCommand = null;
		/// <summary>
		/// The drop handler clears the stored press and the insertion marker first, then leaves
		/// drop to choose between a file import and a chapter or page reorder.
		/// </summary>
		public ICommand DropCommand
		{
			get
			{
				if (null == m_dropCommand)
				{
					m_dropCommand = new CDtIntegrateRelayCommand(
						parameter =>
						{
							dropCommandExecute(parameter);
						});
				}

				return m_dropCommand;
			}
		}

		/// <summary>子要素がキーボードからフォーカスを取得した時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_gotKeyboardFocusCommand = null;
		public ICommand GotKeyboardFocusCommand
		{
			get
			{
				if (null == m_gotKeyboardFocusCommand)
				{
					m_gotKeyboardFocusCommand = new CDtIntegrateRelayCommand(gotKeyboardFocusCommandExecute, false);
				}

				return m_gotKeyboardFocusCommand;
			}
		}

		/// <summary>子要素でキボードのキーが押下された時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_keyDownCommand = null;
		public ICommand KeyDownCommand
		{
			get
			{
				if (null == m_keyDownCommand)
				{
					m_keyDownCommand = new CDtIntegrateRelayCommand(keyDownCommandExecute, false);
				}

				return m_keyDownCommand;
			}
		}

		/// <summary>章をリネームするコメンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _beginRenameChapterCommand = null;
		/// <summary>
		/// 章をリネームするコメンド
		/// </summary>
		public ICommand BeginRenameChapterCommand
		{
			get
			{
				if (null == _beginRenameChapterCommand)
				{
					// Built with a can-execute callback and the common status view model, like the
					// other edit commands. canBeginRenameChapterCommandExecute refuses it while
					// Ctrl is reported down during a rename in progress, and otherwise defers to
					// the document edit element.
					_beginRenameChapterCommand = new CDtEditDocumentRelayCommand(
						beginRenameChapterCommandExecute,
						canBeginRenameChapterCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _beginRenameChapterCommand;
			}
		}

		/// <summary>名前編集をするコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _beginEditChapterNameCommand = null;
		/// <summary>
		/// 名前編集をするコマンド
		/// </summary>
		public ICommand BeginEditChapterNameCommand
		{
			get
			{
				if (null == _beginEditChapterNameCommand)
				{
					// Starts inline editing on the chapter item in the tree itself. In contrast,
					// BeginRenameChapterCommand hands the rename to the document edit element.
					_beginEditChapterNameCommand = new CDtIntegrateRelayCommand(
						beginEditChapterNameCommandExecute,
						canBeginEditChapterNameCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel,
						false);
				}

				return _beginEditChapterNameCommand;
			}
		}

		/// <summary>編集完了イベント発生時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_editChapterNameCompleted = null;
		public ICommand EditChapterNameCompletedCommand
		{
			get
			{
				if (null == m_editChapterNameCompleted)
				{
					m_editChapterNameCompleted = new CDtIntegrateRelayCommand(
						parameter =>
						{
							editChapterNameCompletedCommandExecute(parameter);
						});
				}

				return m_editChapterNameCompleted;
			}
		}

		/// <summary>ツリーの項目が選択される時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand m_selectingCommand = null;
		public ICommand SelectingCommand
		{
			get
			{
				if (null == m_selectingCommand)
				{
					m_selectingCommand = new CDtIntegrateRelayCommand(selectingCommandExecute, false);
				}

				return m_selectingCommand;
			}
		}

		/// <summary>項目を表示領域内にスクロールするコマンドのプロパティ</summary>
		public ICommand BringIntoViewCommand { get; set; }

		/// <summary>全ての章を展開するコマンドの要求コマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _requestExpandAllChaptersCommand = null;
		/// <summary>
		/// 全ての章を展開するコマンドの要求コマンド
		/// </summary>
		public ICommand RequestExpandAllChaptersCommand
		{
			get
			{
				if (null == _requestExpandAllChaptersCommand)
				{
					// The request command only asks OtherSettings to raise the expand-all request
					// and changes no tree item itself. ExpandAllChaptersCommand below sets the
					// items' expansion, and both use the same OtherSettings.CanExpandAllChapters
					// check.
					_requestExpandAllChaptersCommand = new CDtIntegrateRelayCommand(
						requestExpandAllChaptersCommandExecute,
						canRequestExpandAllChaptersCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _requestExpandAllChaptersCommand;
			}
		}

		/// <summary>全ての章を展開するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand m_expandAllChapters = null;
		/// <summary>
		/// 全ての章を展開するコマンド
		/// </summary>
		public ICommand ExpandAllChaptersCommand
		{
			get
			{
				if (null == m_expandAllChapters)
				{
					m_expandAllChapters = new CDtIntegrateRelayCommand(
						expandAllChaptersCommandExecute,
						expandAllChaptersCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return m_expandAllChapters;
			}
		}

		/// <summary>全ての章を折りたたむコマンドの要求コマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _requestFoldAllChaptersCommand = null;
		/// <summary>
		/// 全ての章を折りたたむコマンドの要求コマンド
		/// </summary>
		public ICommand RequestFoldAllChaptersCommand
		{
			get
			{
				if (null == _requestFoldAllChaptersCommand)
				{
					// Mirrors the expand-all pair. The request goes through
					// OtherSettings.RequestFoldAllChapters, and both fold commands use
					// OtherSettings.CanFoldAllChapters.
					_requestFoldAllChaptersCommand = new CDtIntegrateRelayCommand(
						requestFoldAllChaptersCommandExecute,
						canRequestFoldAllChaptersCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _requestFoldAllChaptersCommand;
			}
		}

		/// <summary>全ての章を折りたたむコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand m_foldAllChapters = null;
		/// <summary>
		/// 全ての章を折りたたむコマンド
		/// </summary>
		public ICommand FoldAllChaptersCommand
		{
			get
			{
				if (null == m_foldAllChapters)
				{
					m_foldAllChapters = new CDtIntegrateRelayCommand(
						foldAllChaptersCommandExecute,
						foldAllChaptersCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return m_foldAllChapters;
			}
		}

		/// <summary>章を展開するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand m_expandChapter = null;
		/// <summary>
		/// 章を展開するコマンド
		/// </summary>
		public ICommand ExpandChapterCommand
		{
			get
			{
				if (null == m_expandChapter)
				{
					m_expandChapter = new CDtIntegrateRelayCommand(
						expandChapterCommandExecute,
						expandChapterCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return m_expandChapter;
			}
		}

		/// <summary>章を折りたたむコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand m_foldChapter = null;
		/// <summary>
		/// 章を折りたたむコマンド
		/// </summary>
		public ICommand FoldChapterCommand
		{
			get
			{
				if (null == m_foldChapter)
				{
					m_foldChapter = new CDtIntegrateRelayCommand(
						foldChapterCommandExecute,
						foldChapterCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return m_foldChapter;
			}
		}

		/// <summary>ドキュメントの全選択を実行するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _selectDocumentAllCommand = null;
		/// <summary>
		/// ドキュメントの全選択を実行するコマンド
		/// </summary>
		public ICommand SelectDocumentAllCommand
		{
			get
			{
				if (null == _selectDocumentAllCommand)
				{
					_selectDocumentAllCommand = new CDtIntegrateRelayCommand(selectDocumentAllCommandExecute);
				}

				return _selectDocumentAllCommand;
			}
		}

		/// <summary>空白ページを追加するコマンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _insertBlankPageCommand = null;
		/// <summary>
		/// 空白ページを追加するコマンド
		/// </summary>
		public ICommand InsertBlankPageCommand
		{
			get
			{
				if (null == _insertBlankPageCommand)
				{
					// Obtained from the document edit element rather than built here, so this
					// command shares that element's execute and can-execute logic. Rotate, delete,
					// copy and cut are obtained the same way, each passing LOG_CLASS_NAME.
					_insertBlankPageCommand = DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.InsertBlankPage, LOG_CLASS_NAME);
				}

				return _insertBlankPageCommand;
			}
		}

		/// <summary>ページを回転させるコマンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _rotatePagesCommand = null;
		/// <summary>
		/// ページを回転させるコマンド
		/// </summary>
		public ICommand RotatePagesCommand
		{
			get
			{
				if (null == _rotatePagesCommand)
				{
					_rotatePagesCommand = DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.RotatePages, LOG_CLASS_NAME);
				}

				return _rotatePagesCommand;
			}
		}

		/// <summary>ページを分割するコメンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _dividePagesCommand = null;
		/// <summary>
		/// ページを分割するコメンド
		/// </summary>
		public ICommand DividePagesCommand
		{
			get
			{
				if (null == _dividePagesCommand)
				{
					// Built locally, but both callbacks forward straight to
					// DocumentEdit.DividePages and CanDividePages with the parameter unchanged.
					// Chapter creation below follows the same pattern.
					_dividePagesCommand = new CDtEditDocumentRelayCommand(
						dividePagesCommandExecute,
						canDividePagesCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _dividePagesCommand;
			}
		}

		/// <summary>章・ページを削除するコマンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _deleteDocumentItemsCommand = null;
		/// <summary>
		/// 章・ページを削除するコマンド
		/// </summary>
		public ICommand DeleteDocumentItemsCommand
		{
			get
			{
				if (null == _deleteDocumentItemsCommand)
				{
					_deleteDocumentItemsCommand = DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.DeleteDocumentItems, LOG_CLASS_NAME);
				}

				return _deleteDocumentItemsCommand;
			}
		}

		/// <summary>章を挿入するコメンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _createChapterCommand = null;
		/// <summary>
		/// 章を挿入するコメンド
		/// </summary>
		public ICommand CreateChapterCommand
		{
			get
			{
				if (null == _createChapterCommand)
				{
					_createChapterCommand = new CDtEditDocumentRelayCommand(
						createChapterCommandExecute,
						canCreateChapterCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _createChapterCommand;
			}
		}

		/// <summary>コピーのコマンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _copyCommand = null;
		/// <summary>
		/// 切り取り元の情報をクリップボードにコピーするコマンド
		/// </summary>
		public ICommand CopyCommand
		{
			get
			{
				if (null == _copyCommand)
				{
					_copyCommand = DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.Copy, LOG_CLASS_NAME);
				}

				return _copyCommand;
			}
		}

		/// <summary>削除のコマンド用メンバ変数</summary>
		private CDtEditDocumentRelayCommand _cutCommand = null;
		/// <summary>
		/// 切り取り（元の削除）をするコマンド
		/// </summary>
		public ICommand CutCommand
		{
			get
			{
				if (null == _cutCommand)
				{
					_cutCommand = DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.Cut, LOG_CLASS_NAME);
				}

				return _cutCommand;
			}
		}

		/// <summary>章設定コマンドのメンバー変数</summary>
		private CDtIntegrateRelayCommand _settingsChapterCommand = null;
		/// <summary>
		/// 章設定のコマンドプロパティ
		/// </summary>
		public ICommand SettingsChapterCommand
        {
			get
            {
				if (null == _settingsChapterCommand)
				{
					// Wraps the chapter print-settings element's command, forwarding both Execute
					// and CanExecute with the same parameter.
					_settingsChapterCommand = new CDtIntegrateRelayCommand(
						settingsChapterCommandExecute,
						canSettingsChapterCommandExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _settingsChapterCommand;
			}
        }

		/// <summary>ディスプレイスコープ上のメニューのモノカラーモードを開く時に実行されるコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _openedPageColorModeCommand = null;
		/// <summary>
		/// ディスプレイスコープ上のメニューのモノカラーモードを開く時に実行されるコマンド
		/// </summary>
		public ICommand OpenedPageColorModeCommand
        {
			get
            {
				if (null == _openedPageColorModeCommand)
				{
					_openedPageColorModeCommand = new CDtIntegrateRelayCommand(openedPageColorModeCommandExecute);
				}

				return _openedPageColorModeCommand;
			}
        }

		/// <summary>給紙カセットを開く時に実行されるコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _openedPagePaperSourceCommand = null;
		/// <summary>
		/// 給紙カセットを開く時に実行されるコマンド
		/// </summary>
		public ICommand OpenedPagePaperSourceCommand
		{
			get
			{
				if (null == _openedPagePaperSourceCommand)
				{
					_openedPagePaperSourceCommand = new CDtIntegrateRelayCommand(openedPagePaperSourceCommandExecute);
				}

				return _openedPagePaperSourceCommand;
			}
		}

		/// <summary>ディスプレイスコープ上のメニューのメニューの表示イベントしたトリガのコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _openedPageTopMenuCommand = null;
		/// <summary>
		/// ディスプレイスコープ上のメニューのメニューの表示イベントしたトリガのコマンド
		/// </summary>
		public ICommand OpenedPageTopMenuCommand
		{
			get
			{
				if (null == _openedPageTopMenuCommand)
				{
					_openedPageTopMenuCommand = new CDtIntegrateRelayCommand(openedPageTopMenuCommandExecute);
				}

				return _openedPageTopMenuCommand;
			}
		}

		/// <summary>着色モードを変更するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _pageColorModeCommand = null;
		/// <summary>
		/// 着色モードを変更するコマンド
		/// </summary>
		public ICommand PageColorModeCommand
		{
			get
			{
				if (null == _pageColorModeCommand)
				{
					// For this and the other page print-setting commands, the can-execute callback
					// returns false instead of passing on an exception thrown by the underlying
					// command.
					_pageColorModeCommand = new CDtIntegrateRelayCommand(
						setPageColorModeCommandExecute,
						setPageColorModeCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _pageColorModeCommand;
			}
		}

		/// <summary>給紙カセットを変更するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _pagePaperSourceCommand = null;
		/// <summary>
		/// 給紙カセットを変更するコマンド
		/// </summary>
		public ICommand PagePaperSourceCommand
		{
			get
			{
				if (null == _pagePaperSourceCommand)
				{
					_pagePaperSourceCommand = new CDtIntegrateRelayCommand(
						setPagePaperSourceCommandExecute,
						setPagePaperSourceCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _pagePaperSourceCommand;
			}
		}

		/// <summary>ウォーターマーク印刷方法を変更するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _pageWatermarkCommand = null;
		/// <summary>
		/// ウォーターマーク印刷方法を変更するコマンド
		/// </summary>
		public ICommand PageWatermarkCommand
		{
			get
			{
				if (null == _pageWatermarkCommand)
				{
					_pageWatermarkCommand = new CDtIntegrateRelayCommand(
						excludeWatermarkCommandExecute,
						excludeWatermarkCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _pageWatermarkCommand;
			}
		}

		/// <summary>ヘッダーフッター印刷方法を変更するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _pageHeaderFooterCommand = null;
		/// <summary>
		/// ヘッダーフッター印刷方法を変更するコマンド
		/// </summary>
		public ICommand PageHeaderFooterCommand
		{
			get
			{
				if (null == _pageHeaderFooterCommand)
				{
					_pageHeaderFooterCommand = new CDtIntegrateRelayCommand(
						excludeHeaderFooterCommandExecute,
						excludeHeaderFooterCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _pageHeaderFooterCommand;
			}
		}

		/// <summary>印刷設定を変更するコマンド用メンバ変数</summary>
		private CDtIntegrateRelayCommand _changePagePrintSettingsCommand = null;
		/// <summary>
		/// 印刷設定を変更するコマンド
		/// </summary>
		public ICommand ChangePagePrintSettingsCommand
		{
			get
			{
				if (null == _changePagePrintSettingsCommand)
				{
					_changePagePrintSettingsCommand = new CDtIntegrateRelayCommand(
						excludeChangePagePrintSettingsCommandExecute,
						excludeChangePagePrintSettingsCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _changePagePrintSettingsCommand;
			}
		}

		/// <summary>レイアウトのオブジェクトをマージするコマンド用メンバ変数</summary>
		private CDtEditPageRelayCommand _mergeObjectLayoutCommand = null;
		/// <summary>
		/// レイアウトのオブジェクトをマージする
		/// </summary>
		public ICommand MergeObjectLayoutCommand
        {
			get
			{
				if (null == _mergeObjectLayoutCommand)
				{
					// The only command here built as CDtEditPageRelayCommand, with
					// DtEditRelayCommandFunction.MergingObjectSetting as its function kind.
					// Execute and can-execute forward to the document edit element.
					_mergeObjectLayoutCommand = new CDtEditPageRelayCommand(
						mergeObjectLayoutExecute,
						canMergeObjectLayoutExecute,
						BinderStatusViewModel.CommonStatusViewModel,
						DtEditRelayCommandFunction.MergingObjectSetting);
				}

				return _mergeObjectLayoutCommand;
			}
        }

		/// <summary>ページ拡大印刷を切り替えるコマンド用メンバ変数</summary>
		private ICommand _pageScalingCommand = null;
		/// <summary>
		/// ページ拡大印刷を切り替えるコマンド
		/// </summary>
		public ICommand PageScalingCommand
		{
			get
			{
				if (null == _pageScalingCommand)
				{
					_pageScalingCommand = new CDtIntegrateRelayCommand(
						pageScalingCommandExecute,
						pageScalingCommandCanExecute,
						BinderStatusViewModel.CommonStatusViewModel);
				}

				return _pageScalingCommand;
			}
		}

		/// <summary>章の可視情報が変化した時に実行されるコマンドのプロパティ</summary>
		private CDtIntegrateRelayCommand _chapterVisibleChangedCommand = null;
		public ICommand ChapterVisibleChangedCommand
		{
			get
			{
				if (null == _chapterVisibleChangedCommand)
				{
					// Commits a chapter rename in progress when the chapter's visibility changes,
					// through chapterVisibleChanged and FixEditChapterName.
					_chapterVisibleChangedCommand = new CDtIntegrateRelayCommand(chapterVisibleChanged);
				}

				return _chapterVisibleChangedCommand;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>デフォルトコンストラクタ</summary>
		/// <remarks>
		/// このクラスはビューモデルクラスのため、DIでインスタンスを生成する必要がある。
		/// そのため、セッターインジェクションのためのコンストラクタを追加しておく。
		/// </remarks>
		private CDtDocumentTreeViewModel()
            : this(null, null)
        {
        }

		/// <summary>パラメータ付きコンストラクタ</summary>
		/// <param name="i_binderStatusViewModel">バインダーステータスのビューモデル</param>
		/// <param name="i_binderViewModelComponent">バインダーのビュー系モデルコンポーネント</param>
		public CDtDocumentTreeViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent)
			: base(i_binderStatusViewModel)
		{
			// Needs a non-null status view model: the press record is handed to it, and its events
			// are subscribed, before the component is stored.
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtDocumentTreeViewModel.CDtDocumentTreeViewModel",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { "i_binderStatusViewModel", "i_binderViewModelComponent" });

				CDtDefines.Logger.LogInformation(
					"CDtDocumentTreeViewModel.CDtDocumentTreeViewModel : Argument1 = {0} : Argument2 = {1}",
					new object[] { i_binderStatusViewModel, i_binderViewModelComponent });

				// A single press record is created here and shared with the status view model
				// through DocumentTreeMoveManageProc. This class writes it in the drag-ready,
				// cancel, move and drop handlers.
				m_mouseLeftButtonDownData = new CDtMousePositionData();
				i_binderStatusViewModel.DocumentTreeMoveManageProc = m_mouseLeftButtonDownData;
				// Selection changes from any view go to selectionChangedEventHandler, which
				// updates Selected flags here. Focus requests go to focusRequestedEventHandler.
				i_binderStatusViewModel.SelectionChanged += new EventHandler<CDtSelectionChangedEventArgs>(selectionChangedEventHandler);
				BinderStatusViewModel.FocusRequested += new EventHandler<CDtFocusRequestedEventArgs>(focusRequestedEventHandler);
				// Assigned last. DocumentEdit, OtherSettings and every forwarding command read it.
				m_binderViewModelComponent = i_binderViewModelComponent;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeViewModel.CDtDocumentTreeViewModel");
			}
		}
		#endregion

		#region オーバーライドメソッド
		/// <summary>オーバーライドした文字列変換メソッド</summary>
		/// <returns>オブジェクトを表現した文字列</returns>
		public override string ToString()
		{
			// Formats the collection object itself, not its items. ObservableCollection does not
			// override ToString, so this gives the type name, or an empty value before Documents
			// has first been read.
			return string.Format(CultureInfo.CurrentCulture, "Documents: {0} ", _documents);
		}

		/// <summary>データの破棄処理をするメソッド</summary>
		public override void DisposeOfData()
		{
			try
            {
				CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeViewModel.DisposeOfData");
				// The expansion state is read before base disposal and the clear, because nothing
				// is left to read afterwards. getExpansionState returns null for an empty tree,
				// and in that case an earlier cached state is kept rather than overwritten.
				CDtExpansionState expansionState = getExpansionState();
				if (null != expansionState)
				{
					m_cachedExpansionState = expansionState;
				}

				base.DisposeOfData();
				// Clearing the items keeps the collection object, so the view's binding stays
				// attached and InitializeData can refill it.
				Documents.Clear();
			}
			finally
            {
				CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeViewModel.DisposeOfData");
            }
		}
		#endregion

		#region 内部メソッド
		/// <summary>
		/// 編集状態になった章の名前の入力確定（タスクバーの遷移で発生する問題を回避）
		/// </summary>
		internal void FixEditChapterName()
		{
			try
            {
				CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeViewModel.FixEditChapterName");
				// Only a single selected chapter is considered; any other selection is ignored.
				// The item is looked up by its index among all chapter items, and clearing
				// IsEditing ends its inline edit state.
				IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				if (1 == selectedIndexes.Count)
                {
					DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
					if (DtItemType.Chapter == selectedItemType)
                    {
						CDtTreeViewChapterItemData chapterData =
							getTreeViewItemData(selectedItemType, selectedIndexes[0]) as CDtTreeViewChapterItemData;
						if (chapterData.IsEditing)
                        {
							//編集状態を解除する
							chapterData.IsEditing = false;
						}
					}
                }
			}
			finally
            {
				CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeViewModel.FixEditChapterName");
            }
		}
		#endregion

		#region オーバーライドした通知メソッド
		/// <summary>編集エンジンを使ってドキュメントデータを更新する通知メソッド</summary>
		/// <param name="i_args">変更の通知を表す情報</param>
		/// <returns>更新の必要があるかどうか</returns>
		protected override bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args)
		{
			bool updateNecessary = false;
			// Nothing updates before the data is initialized. A serious import error always forces
			// an update. Otherwise picture-mode imports return false here, and every other change
			// is judged by CDtDocumentTreeUpdateNeedsAnalyzer.
			if (IsDataInitialized && null != i_args)
			{
				if (!updateNecessary && i_args.IsImportSeriousErrorOccurred)
				{
					updateNecessary = true;
				}

                if (!updateNecessary && (i_args.ImportMode != DtImportMode.Picture))
                {
					//画像取り込み以外の場合は、更新の要否を解析する
					updateNecessary = CDtDocumentTreeUpdateNeedsAnalyzer.IsUpdateNecessary(i_args);
				}
			}

			return updateNecessary;
		}

		/// <summary>ドキュメントデータを更新する通知メソッド</summary>
		/// <param name="i_args">変更の通知を表す情報</param>
		protected override void Update(CDtBinderChangeEventArgs i_args)
		{
			if (null != i_args)
			{
				//深刻なエラーが発生した時の処理・・・ツリービューの再構築
				if (i_args.IsImportSeriousErrorOccurred)
				{
					// A serious import error rebuilds the whole tree from the facade without
					// saving chapter expansion first, unlike the IsUpdateAll branch below.
					updateDocumentTree();
				}
				else
				{
					// The analyzer chooses between a full rebuild (IsUpdateAll) and partial
					// updates described by PartialUpdateData. A null method means nothing is done.
					CDtDocumentTreeUpdateMethod method = CDtDocumentTreeUpdateNeedsAnalyzer.GetUpdateMethod(i_args);
					if (null != method)
					{
						if (method.IsUpdateAll)
						{
							//ツリービュー全体で更新処理が必要な場合は、章の展開状態を残して、全更新をかける
							Dictionary<uint, bool> expansionState = getAllChapterExpansionState();
							// Expansion was saved by ChapterID rather than position, so a chapter
							// that moved keeps its state after the rebuild. Chapters whose ID is
							// not in the map come back expanded.
							updateDocumentTree();
							setAllChapterExpansionState(expansionState);
						}
						else
						{
							// Partial updates are grouped by DataKind. AllData refreshes names,
							// indexes and icons through updateTreeItem, while IconAndFontColor
							// only recomputes icons and text colour. Each kind applies document,
							// then chapter, then page lists.
							foreach (KeyValuePair<DtDocumentTreeUpdateDataKind, CDtIndexListSet> keyListSet
								in getUpdateIndexListDictionary(method.PartialUpdateData))
							{
								switch (keyListSet.Key)
								{
									case DtDocumentTreeUpdateDataKind.AllData:
										updateItemData(DtItemType.Document, keyListSet.Value.DocumentIndexList);
										updateItemData(DtItemType.Chapter, keyListSet.Value.ChapterIndexList);
										updateItemData(DtItemType.Page, keyListSet.Value.PageIndexList);
										break;
									case DtDocumentTreeUpdateDataKind.IconAndFontColor:
										updateItemImageAndFontColor(DtItemType.Document, keyListSet.Value.DocumentIndexList);
										updateItemImageAndFontColor(DtItemType.Chapter, keyListSet.Value.ChapterIndexList);
										updateItemImageAndFontColor(DtItemType.Page, keyListSet.Value.PageIndexList);
										break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>描画エンジンを使ってドキュメントデータを更新する通知メソッド</summary>
		/// <param name="i_args">変更の通知を表す情報</param>
		/// <returns>更新の必要があるかどうか</returns>
		protected override bool IsUpdateNecessary(CDtImportUpdateViewEventArgs i_args)
		{
			bool updateNecessary = false;
			// Only ImportView events need an update, and only when the image effect is Normal and
			// at least one of the first and last places is valid. For example, an event whose two
			// places are both invalid returns false. Other event kinds leave the result false.
			if ((null != i_args) && (null != i_args.UpdateViewInformation))
			{
				if (i_args.UpdateViewInformation.EventKind == DtImportUpdateViewEventKind.ImportView)
				{
					// ImageUpdateInformation carries the first and last composition places
					// (chapter and chapter-local page) of the range that changed.
					CDtImageUpdateInformation updateInfo =
						(i_args.UpdateViewInformation.Information as CDtViewUpdateInformation).ImageUpdateInformation;
					if ((updateInfo.Effect.Equals(DtImageUpdateEffect.Normal))
						&& (!(updateInfo.FirstPlace.IsInvalid && updateInfo.LastPlace.IsInvalid)))
					{
						updateNecessary = true;
					}
					else
					{
						updateNecessary = false;
					}
				}
			}

			return updateNecessary;
		}

		/// <summary>描画エンジンを使ってドキュメントデータを更新する通知メソッド</summary>
		/// <param name="i_args">変更の通知を表す情報</param>
		protected override void Update(CDtImportUpdateViewEventArgs i_args)
		{
			if ((null != i_args) && (null != i_args.UpdateViewInformation))
			{
				CDtViewUpdateInformation viewUpdateInformation = i_args.UpdateViewInformation.Information
					as CDtViewUpdateInformation;
				if (null != viewUpdateInformation)
				{
					int importedPageCount = 0;
					// updateTreeItems returns how many page items were newly inserted, not how
					// many were refreshed. That count goes to the import processor only while an
					// import is running.
					importedPageCount = updateTreeItems(viewUpdateInformation);
					if (importedPageCount > 0)
					{
						CDtCommonStatusViewModel commonStatus = BinderStatusViewModel.CommonStatusViewModel;
						if (commonStatus.ImportProcessor.IsImporting)							
						{
							commonStatus.ImportProcessor.SetImportedPageCount(importedPageCount);
						}
					}
				}
			}
		}

		/// <summary>保存処理時（保存・印刷・圧縮）のドキュメントデータを更新する通知メソッド</summary>
		/// <remarks>ドキュメントのツリー構成が更新されている可能性があらため、保存した瞬間にすべて更新する</remarks>
		protected override void UpdateAfterSave()
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.UpdateAfterSave");
				// Only the document item at index 0 is refreshed here: its display name from the
				// facade and its icon. Chapters and pages are not rebuilt. The refresh is skipped
				// when the common status reports that the application is ending.
				base.UpdateAfterSave();
				if (!BinderStatusViewModel.CommonStatusViewModel.IsEnding)
				{
					updateDocumentItem(0);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.UpdateAfterSave");
			}
		}

		/// <summary>データ初期化</summary>
		protected override void InitializeData()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.InitializeData");
				// updateDocumentItem(0) must come first. On an empty tree it appends the single
				// document item that updateDocumentTree then fills with chapters and pages. The
				// expansion cached by DisposeOfData is applied afterwards and then dropped, so a
				// later initialize with no dispose in between starts fully expanded.
				base.InitializeData();
				updateDocumentItem(0);
				updateDocumentTree();

				//展開パラメータを戻す
				setExpansionState(m_cachedExpansionState);
				m_cachedExpansionState = null;

				//起動完了通知の前に以下イベントメソッドを実行する必要がある
				//―――ここから―――
				if (!BinderStatusViewModel.CommonStatusViewModel.LaunchFinished)
				{
					// The launch-finished handler runs at most once, guarded by LaunchFinished,
					// and before the OnLaunchFinished flag is OR-ed into InitializeStatus.
					BinderStatusViewModel.CommonStatusViewModel.OnLaunchFinishedHandler(null);
				}
				//―――ここまで―――
				//終了計測ログ出力
				CDtDefines.Logger.LogPerformance("BE_OnLaunchFinished");

				// 初期化ステータスに「OnLaunchFinished」イベントメソッドを実行完了の状態を格納する
				BinderStatusViewModel.InitializeStatus |= DtBinderPluginInitializeStatus.OnLaunchFinished;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.InitializeData");
			}
		}
		#endregion //メソッド

		#region プライベートメソッド
		/// <summary>選択状態を適用する</summary>
		/// <param name="i_selectedIndexes">選択するインデックスのリスト</param>
		/// <param name="i_selectTargetItemData">選択対象のドキュメントアイテムのデータのリスト</param>
		/// <param name="i_isSelected">選択状態にするかどうか</param>
		private static void applySelection(IList<int> i_selectedIndexes, IEnumerable<CDtItemData> i_selectTargetItemData, bool i_isSelected)
		{
			foreach (int index in i_selectedIndexes)
			{
				// ElementAtOrDefault skips indexes past the end of the list instead of throwing,
				// so indexes from the selection state that no longer match an item are ignored.
				CDtItemData itemData = i_selectTargetItemData.ElementAtOrDefault(index);
                if (null != itemData)
				{
					itemData.Selected = i_isSelected;
				}
			}
		}

		/// <summary>ドラッグ操作の開始準備ができた時に実行されるメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void dragReadyCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.dragReadyCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				//左マウスボタンが押下されたときのマウスの状態を記録
				CDtDocumentTreeView treeView = i_parameter as CDtDocumentTreeView;
                if (null != treeView)
                {
					// The press is stored in screen coordinates, the same form
					// previewMouseMoveCommandExecute computes for its comparison. IsItemHit
					// records whether the press landed on a tree item; a press on empty space
					// never starts a drag.
					Point hitPoint = Mouse.GetPosition(treeView);
					m_mouseLeftButtonDownData.MousePosition = treeView.PointToScreen(hitPoint);
					m_mouseLeftButtonDownData.IsItemHit = treeView.IsTreeViewItemHit(hitPoint);
				}					
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.dragReadyCommandExecute");
			}
		}

		/// <summary>ドラッグ操作の開始準備をキャンセルするメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void cancelDragReadyCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.cancelDragReadyCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				//マウスの状態を初期化
				m_mouseLeftButtonDownData.IsItemHit = false;
				// With both fields cleared, a following mouse move cannot start a drag until
				// dragReadyCommandExecute records a new press.
				m_mouseLeftButtonDownData.MousePosition = null;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.cancelDragReadyCommandExecute");
			}
		}

		/// <summary>ドラッグ操作でマウスが有効ターゲット領域に入った時に実行するメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void dragEnterCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.dragEnterCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}
				DragEventArgs args = (i_parameter as CDtTriggerActionCommandArgs).EventArgs
					as DragEventArgs;

				//取り込み可能かチェック
				if (BinderStatusViewModel.CommonStatusViewModel.CanImport())
                {
					if (null != args)
					{
						//ドラッグドロップの可能かチェック
						if (CDtBaseImportProcessor.CanImportFile(args.Data))
						{
							//取り込みドラッグ＆ドロップの場合
							args.Effects = DragDropEffects.Copy;
						}
						else if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(args.Data))
						{
							//章・ページ並び替えのドラッグ&ドロップの場合
							//対象アプリケーションの前面化
							CDtWin32Api.SetForegroundWindow(
								CDtCommonUIControlsUtility.GetTopWindowHandle(CDtUIUtility.GetCurrentThreadWindow()));

							// For a reorder drag the application window is first brought to the
							// front. The result is None when no destination is found or CanDrop is
							// false; otherwise the effect comes from
							// CDtDocumentItemDragDataAnalyzer.GetDropEffects.
							CDtDestinationInformation destinationInfo = getDestinationInformation(args);
							if ((null == destinationInfo) || (!destinationInfo.CanDrop))
							{
								args.Effects = DragDropEffects.None;
							}
							else
							{
								args.Effects = CDtDocumentItemDragDataAnalyzer.GetDropEffects(args, BinderStatusViewModel.Utility);
							}
						}
						else
						{
							//ファイル以外のDrag Dropのフォーマットはすべて無効とする
							args.Effects = DragDropEffects.None;
						}

						//取り込みのDrag Dropか、並び替えのDrag Dropで、ドロップ予定の項目があれば
						//Documentも含めて常に展開
						if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(args.Data) || (0 != args.Effects))
						{
							// On entry every document item is expanded, both for reorder drags and
							// for any drag that ended with a non-None effect, so chapters are
							// listed as drop targets.
							foreach (CDtTreeViewDocumentItemData documentData in Documents)
							{
								if (!documentData.IsExpanded)
								{
									documentData.IsExpanded = true;
								}
							}
						}
					}
				}
				else
				{
					// 取り込み不可能な状態の場合はドロップされないようにする
					args.Effects = DragDropEffects.None;
				}
				// Marked handled on every path, so the routed drag event goes no further.
				args.Handled = true;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.dragEnterCommandExecute");
			}
		}

		/// <summary>ドラッグ操作でマウスが有効ターゲット領域から外に出た時に実行するメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private static void dragLeaveCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.dragLeaveCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				// Removes the insertion marker when the pointer leaves the tree.
				// dragOverCommandExecute draws it again after re-entry.
				CDtDocumentTreeView treeView = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject
					as CDtDocumentTreeView;
				if (null != treeView)
				{
					treeView.SetInsertMark(null, false);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.dragLeaveCommandExecute");
			}
		}

		/// <summary>ドラッグ操作でマウスが有効ターゲット領域内のコントロール上で移動した時に実行するメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void dragOverCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.dragOverCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				// Runs repeatedly while the pointer moves. Unlike dragEnter, it also places the
				// insertion marker and auto-scrolls. The marker's second argument is the negation
				// of IsUp, the same after-target flag that createDragInformation receives.
				CDtTriggerActionCommandArgs commandArgs = i_parameter as CDtTriggerActionCommandArgs;
				CDtDocumentTreeView treeView = commandArgs.AssociatedObject as CDtDocumentTreeView;
				DragEventArgs args = commandArgs.EventArgs as DragEventArgs;

                if (BinderStatusViewModel.CommonStatusViewModel.CanImport())
                {
					if ((null != args) && (null != treeView))
					{
						if (CDtBaseImportProcessor.CanImportFile(args.Data))
						{
							//取り込みドラッグ＆ドロップの場合
							//ドロップ可能かどうか
							CDtDestinationInformation destinationInfo = getDestinationInformation(args);
							if (null != destinationInfo) 
							{
								// For file imports the effect follows CanDrop directly: Copy when
								// the destination accepts the import, None otherwise. The marker
								// is drawn only for an accepted destination, which is always a
								// chapter item.
								args.Effects = destinationInfo.CanDrop ? DragDropEffects.Copy : DragDropEffects.None;
								if ((null != destinationInfo.DestinationItemData) && (destinationInfo.CanDrop))
								{
									treeView.SetInsertMark(destinationInfo.DestinationItemData, !destinationInfo.IsUp);
								}
							}
						}
						else if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(args.Data))
						{
							//章・ページ並び替えのドラッグ&ドロップの場合
							CDtDestinationInformation destinationInfo = getDestinationInformation(args);
							CDtItemData dropToItemData = null;
							if ((null != destinationInfo) && destinationInfo.CanDrop)
							{
								args.Effects = CDtDocumentItemDragDataAnalyzer.GetDropEffects(args, BinderStatusViewModel.Utility);
								// dropToItemData stays null when the drop is refused, and the
								// branch below then clears the marker.
								dropToItemData = destinationInfo.DestinationItemData;
							}
							else
							{
								//ドロップ不可
								args.Effects = DragDropEffects.None;
							}

							if (null != dropToItemData)
							{
								Type itemType = dropToItemData.GetType();
								// Reorder markers are drawn only on chapter and page items. A
								// document destination leaves the marker where it was.
								if ((itemType == typeof(CDtTreeViewChapterItemData))
									|| (itemType == typeof(CDtTreeViewPageItemData)))
								{
									treeView.SetInsertMark(destinationInfo.DestinationItemData, !destinationInfo.IsUp);
								}

							}
							else
							{
								treeView.SetInsertMark(null, false);
							}

							// Reorder drags are marked handled here. The assignment after the
							// branch covers the import and other-format cases too.
							args.Handled = true;
						}
						else
						{
							//ファイル以外のドラッグドロップのフォーマットはすべて無効とする
							args.Effects = DragDropEffects.None;
						}

						//ドロップ可能な場合はマウス位置に合わせて自動スクロールする
						if ((null != treeView) && (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(args.Data) || (0 != args.Effects)))
						{
							// Auto-scroll receives the pointer position relative to the tree's
							// parent element, and is skipped when the parent is not an input
							// element. It runs for reorder drags and for any drag with a non-None
							// effect.
							IInputElement treeViewParent = treeView.Parent as IInputElement;
							if (null != treeViewParent)
							{
								treeView.ScrollAuto(args.GetPosition(treeViewParent));
							}
						}
					}
				}
				else
                {
					// 取り込み不可能な状態の場合はドロップされないようにする
					args.Effects = DragDropEffects.None;
				}
				args.Handled = true;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.dragOverCommandExecute");
			}
		}

		/// <summary>ドロップ操作が行われた時に実行するメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void dropCommandExecute(object i_parameter)
		{
			// The performance marker is written before the try block, so it is logged even when
			// the argument check throws.
			CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartDropImport_DocumentTree");
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.dropCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				CDtTriggerActionCommandArgs commandArgs = i_parameter as CDtTriggerActionCommandArgs;
				CDtDocumentTreeView treeView = commandArgs.AssociatedObject as CDtDocumentTreeView;
				DragEventArgs args = commandArgs.EventArgs as DragEventArgs;

				//マウスの状態を初期化
				m_mouseLeftButtonDownData.IsItemHit = false;
				m_mouseLeftButtonDownData.MousePosition = null;

				// The press record has just been cleared, and the insertion marker is cleared
				// here. Neither survives a drop, even one that is refused below.
				if (null != treeView)
				{
					treeView.SetInsertMark(null, false);
				}

                if (BinderStatusViewModel.CommonStatusViewModel.CanImport())
                {
					// drop handles both file imports and reorders. When importing is not possible,
					// the drop is refused with None and marked handled.
					drop(args);
				}
				else
                {
					// 取り込み不可能な状態の場合はドロップされないようにする
					args.Effects = DragDropEffects.None;
					// ドロップイベントを終了する
					args.Handled = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.dropCommandExecute");
			}
		}

		/// <summary>ドロップ操作が行われた時に実行するメソッド</summary>
		/// <param name="i_dragEventArgs">ドラッグンドロップイベント情報</param>
		private void drop(DragEventArgs i_dragEventArgs)
		{
			//ドラッグされているファイルの形式を調べ、
			if (null != i_dragEventArgs)
			{
				// ドロップ情報を取得
				CDtDestinationInformation destinationInformation = getDestinationInformation(i_dragEventArgs);
				// A null destination, returned when the event source is not the document tree
				// view, ends the method without setting any effect.
				if (null != destinationInformation)
				{
					if (CDtBaseImportProcessor.CanImportFile(i_dragEventArgs.Data))
					{
						//取り込み処理
						i_dragEventArgs.Effects = destinationInformation.CanDrop ? DragDropEffects.Copy : DragDropEffects.None;

						//ドロップ可能であれば・・・
						if (destinationInformation.CanDrop)
						{
							Window currentWindow = CDtUIUtility.GetCurrentThreadWindow();
							System.Windows.Threading.Dispatcher dispatcher = CDtUIUtility.GetDispatcher();
							CDtImportFileEventArgs importArgs = new CDtImportFileEventArgs();
							// The target chapter position is an insertion index. Example: dropping
							// on the chapter item with Index 2 in its upper part (IsUp true)
							// imports at 2, before it; in its lower part the index becomes 3. With
							// no chapter destination the import goes after the last chapter, at
							// Chapters.Count.
							importArgs.ImportChapterIndex = 0;
							CDtTreeViewChapterItemData td = destinationInformation.DestinationItemData as CDtTreeViewChapterItemData;

							if (null != td)
							{
								importArgs.ImportChapterIndex = td.Index;
								if (!destinationInformation.IsUp)
								{
									++importArgs.ImportChapterIndex;
								}
							}
							else
							{
								if (null != Documents[0].Chapters)
								{
									importArgs.ImportChapterIndex = Documents[0].Chapters.Count;
								}
							}
							bool isAnalyzeSuccess = false;
							// The data object is analysed synchronously against the current
							// window. The sort dialog is requested only when the system setting
							// enables the import dialog and the analysis succeeded.
							isAnalyzeSuccess = ((CDtBaseImportProcessor)BinderStatusViewModel.CommonStatusViewModel.ImportProcessor).Helper.DataObjectAnalysis(
										i_dragEventArgs.Data, currentWindow);
							importArgs.IsShowSortImportDialog =
									CDtSystemSettingsManager.IsShowImportDialog
									?
									isAnalyzeSuccess
									:
									false;
							// The import itself is queued on the dispatcher with BeginInvoke, so
							// this drop handler returns before the import starts.
							dispatcher.BeginInvoke(new Action(() =>
							{
								BinderStatusViewModel.BinderImportProcessor.Import(importArgs, true);
							}));
						}
					}
					else if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_dragEventArgs.Data) && destinationInformation.CanDrop)
					{
						//章・ページのドラッグ＆ドロップ
						//ドラッグ&ドロップ対象の処理
						CDtDocumentItemDragInformation dragInformation = createDragInformation(
								i_dragEventArgs, destinationInformation.DestinationItemData, !destinationInformation.IsUp,
								BinderStatusViewModel.Utility);

						// The executor performs the move or copy. A false result reports None back
						// to the drag source. The after-target flag is the negation of IsUp, as in
						// getDestinationInformation.
						if (!CDtDocumentItemDragDropExecutor.HandleDocumentItemDropData(BinderStatusViewModel, dragInformation, DtViewType.DocumentTree))
						{
							i_dragEventArgs.Effects = DragDropEffects.None;
						}

						i_dragEventArgs.Handled = true;
					}
				}
			}
		}

		/// <summary>子要素がキーボードからフォーカスを取得した時に行う処理</summary>
		/// <param name="i_parameter">Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior.CDtTriggerActionCommandArgsのオブジェクトで補足情報を格納</param>
		private void gotKeyboardFocusCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.gotKeyboardFocusCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				// The trigger arguments supply the focus event, the owning TabItem as command
				// parameter and the tree view as associated object. Any of these may be missing,
				// and nothing is done without the focus event args.
				CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
				KeyboardFocusChangedEventArgs eventArgs = null;
				TabItem tabItem = null;
				CDtDocumentTreeView treeView = null;
				if (null != args)
				{
					eventArgs = args.EventArgs as KeyboardFocusChangedEventArgs;
					tabItem = args.CommandParameter as TabItem;
					treeView = args.AssociatedObject as CDtDocumentTreeView;
				}

				bool isConsumed = false;
				if (null != eventArgs)
				{
					// ツリーの項目からShift+Tabでフォーカスが移動してきた場合はタブへフォーカスを戻す
					if ((null != eventArgs.OldFocus) && (eventArgs.OldFocus.GetType().Equals(typeof(CDtDocumentTreeViewItem))))
                    {
						// Shift+Tab pressed while focus arrives from a tree item means focus is
						// moving backwards out of the items, so it goes to the tab header instead.
						if ((Keyboard.GetKeyStates(Key.Tab) & KeyStates.Down) == KeyStates.Down)
						{
							if (Keyboard.Modifiers == ModifierKeys.Shift)
							{
								//Tabフォーカスを移動
								if (null != tabItem)
								{
									tabItem.Focus();
								}
								isConsumed = true;
							}
						}
					}

					if (!isConsumed)
					{
						//Tabもしくは↑ボタンが押された時　かつ複数選択出来て
						//Keyboardフォーカスがドキュメントのツリーにある場合
						if (((Keyboard.GetKeyStates(Key.Tab) & KeyStates.Down) == KeyStates.Down)
							|| ((Keyboard.GetKeyStates(Key.Up) & KeyStates.Down) == KeyStates.Down))
						{
							IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
							if (0 < selectedIndexes.Count)
							{
								// The focus target follows the selection. The range-start item
								// wins if it has the selected type and is itself selected;
								// otherwise the smallest selected index is used. Example: selected
								// chapters {3, 1, 5} with range start chapter 5 focus chapter 5;
								// with a page as range start, chapter 1.
								int targetIndex = -1;
								DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
								CDtItemTypeIndexPair rangeStartItem = BinderStatusViewModel.GetDocumentTreeRangeStartItem();
								//選択範囲があり範囲開始アイテムが現在と同じ種類の要素で範囲開始アイテムが現在選択しているアイテムであれば
								if ((null != rangeStartItem) && (selectedItemType.Equals(rangeStartItem.ItemType))
									&& (0 <= selectedIndexes.IndexOf(rangeStartItem.Index)))
								{
									//範囲開始要素を取得
									targetIndex = rangeStartItem.Index;
								}
								else
								{
									//選択済み要素の先頭要素を取得
									targetIndex = selectedIndexes.Min();
								}
								
								// getTreeViewItemData resolves the index within its type across
								// the flattened tree. A missing item leaves focus unchanged.
								CDtItemData selectedItemData = getTreeViewItemData(selectedItemType, targetIndex);
								if (null != selectedItemData)
								{
									treeView.SetKeyboardFocusToTreeViewItem(selectedItemData);
								}
							}
						}
					}
					
					// Marked handled whenever focus event args were present, even when no item
					// received focus.
					eventArgs.Handled = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.gotKeyboardFocusCommandExecute");
			}
		}

		/// <summary>子要素でキボードのキーが押下された時に行う処理</summary>
		/// <param name="i_parameter">Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior.CDtTriggerActionCommandArgsのオブジェクトで補足情報を格納</param>
		private void keyDownCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.keyDownCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
				KeyEventArgs eventArgs = null;
				CDtDocumentTreeView treeView = null;
				if (null != args)
				{
					eventArgs = args.EventArgs as KeyEventArgs;
					treeView = args.AssociatedObject as CDtDocumentTreeView;
				}

				if (null != eventArgs && null != treeView)
				{
					//Keyboard.FocusedElementが取得できないことがあるため、Nullじゃないの条件を追加
					if ((null != Keyboard.FocusedElement) && (Keyboard.FocusedElement == treeView))
					{
						// Applies only when the tree control itself, not one of its items, holds
						// keyboard focus. Down then moves focus to the document item at index 0,
						// the first item in the tree.
						if (Key.Down == eventArgs.Key)
						{
							//Downボタンが押された時はフォーカスが設定できる先頭のアイテムにフォーカスをセット
							CDtItemData firstFocusableItem = getTreeViewItemData(DtItemType.Document, 0);
							if (null != firstFocusableItem)
							{
								treeView.SetKeyboardFocusToTreeViewItem(firstFocusableItem);
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.keyDownCommandExecute");
			}
		}

		/// <summary>ドラッグ操作の開始を行うメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void previewMouseMoveCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.previewMouseMoveCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				//左マウスボタンが押下した上でマウスがドキュメントツリー上にある場合
				CDtDocumentTreeView treeView = i_parameter as CDtDocumentTreeView;
				// A move matters only after dragReadyCommandExecute has recorded a press on an
				// item, and before cancel or drop clear it.
				if ((null != treeView) && (m_mouseLeftButtonDownData.IsItemHit))
				{
					if (m_mouseLeftButtonDownData.MousePosition.HasValue)
					{
						//マウスの始点と終点の差を取得
						Point hitPoint = Mouse.GetPosition(treeView);
						Point nowButtonDownPosition = treeView.PointToScreen(hitPoint);
						// Distances are absolute and per axis, so exceeding either system minimum
						// starts the drag. Example: with both minimums at 4, a move of 3 right and
						// 5 down exceeds the vertical minimum.
						double differenceX = Math.Abs(nowButtonDownPosition.X - m_mouseLeftButtonDownData.MousePosition.Value.X);
						double differenceY = Math.Abs(nowButtonDownPosition.Y - m_mouseLeftButtonDownData.MousePosition.Value.Y);
						// ドラッグ操作の開始判定
						if ((SystemParameters.MinimumHorizontalDragDistance < differenceX)
							|| (SystemParameters.MinimumVerticalDragDistance < differenceY))
						{
							//ドラッグ操作を開始するので、マウスが押された状態のデータはクリアしておく
							m_mouseLeftButtonDownData.IsItemHit = false;

							// IsItemHit was cleared just above, so further moves during the same
							// press cannot start a second drag, even if the checks below refuse
							// this one. Permission needs at least one selected item, no single
							// selected chapter in name editing, CanImport, and no editing in
							// progress.
							bool isPermition = true;
							IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
							if (1 == selectedIndexes.Count)
							{
								//章名編集中の章はドラッグを開始しない
								if (BinderStatusViewModel.GetDocumentTreeSelectedItemType().Equals(DtItemType.Chapter))
								{
									// The selected chapter index is used directly as a position in
									// the first document's Chapters, which requires chapter
									// selection indexes to equal positions in that list.
									bool isDraging = !Documents[0].Chapters[selectedIndexes[0]].IsEditing;
									isPermition = isDraging;
								}
							}
							else if (selectedIndexes.Count < 1 )
							{
								isPermition = false;
							}
							
							//取り込み可能かチェック
							if (isPermition)
							{
								isPermition = BinderStatusViewModel.CommonStatusViewModel.CanImport();
							}

							// 編集状態でない場合のみ
							if (isPermition)
							{
								isPermition = !BinderStatusViewModel.CommonStatusViewModel.IsEditing;
							}

							if (isPermition)
							{
								//ドラッグ&ドロップ操作でのデータのドラッグ処理必須
								try
								{
									// A COMException from the drag is logged and swallowed, so the
									// mouse-move handler returns normally. Other exceptions
									// propagate.
									CDtDocumentItemDragDropExecutor.DoDragDrop(BinderStatusViewModel, treeView);
								}
								catch (System.Runtime.InteropServices.COMException ce)
								{
									//COM操作が失敗した場合の処理
									CDtDefines.Logger.LogErrorException(ce);
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.previewMouseMoveCommandExecute");
			}
		}

		/// <summary>編集完了イベント発生時に実行されること</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void editChapterNameCompletedCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.editChapterNameCompletedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
				{
					// The parameter must be CDtTriggerActionCommandArgs. Anything else raises
					// ArgumentException, which the general catch below logs and reports as a
					// rename error instead of propagating.
					if (!(i_parameter is CDtTriggerActionCommandArgs))
					{
						throw new ArgumentException("引数が不正", "i_parameter");
					}

					CDtCompleteEditArgs eventArgs = args.EventArgs as CDtCompleteEditArgs;
					CDtDocumentTreeView treeView = args.CommandParameter as CDtDocumentTreeView;
					if ((null != eventArgs) && (null != treeView))
					{
						IList<int> selectedItemIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
						if (1 == selectedItemIndexes.Count)
						{
							DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
							if (selectedItemType == DtItemType.Chapter)
							{
								CDtTreeViewChapterItemData processItemData =
									getTreeViewItemData(selectedItemType, selectedItemIndexes[0]) as CDtTreeViewChapterItemData;
								// A rename is sent only when the text is non-null and differs from
								// the raw chapter name. Otherwise the item's Name, switched to the
								// raw name by beginEditChapterNameCommandExecute, is rebuilt into
								// the numbered display form.
								if ((null != eventArgs.Text)
									&& (!eventArgs.Text.Equals(processItemData.ChapterName)))
								{
									//変更があった場合のみ更新
									Mouse.OverrideCursor = Cursors.Wait;
									// The wait cursor set just before this call is reset in the
									// finally block, whether the rename succeeds or throws.
									BinderStatusViewModel.GetDocumentEditProcessor()
										.RenameChapter(processItemData.Index, eventArgs.Text);
								}
								else
								{
									//変更がない場合は表示名を元に戻す
									processItemData.Name = createDisplayChapterName(processItemData.ChapterName, processItemData.Index);
								}

								// Return and Escape end the edit from the keyboard, so focus goes
								// back to the chapter item. Other keys leave focus where it is.
								if ((Key.Return == eventArgs.PressKey) || (Key.Escape == eventArgs.PressKey))
								{
									//リターンキー押下又はEscキー押下の場合はKeyboardFocusを戻す
									treeView.SetKeyboardFocusToTreeViewItem(processItemData);
								}
							}
						}
					}
					return;
				}
			}
			catch (OutOfMemoryException Err) {
				// Out-of-memory, restore-impossible and status-inconsistent exceptions are logged
				// and rethrown. Every other exception is logged, view updates are re-enabled
				// through CanUpdateView, and an error is shown under the rename error code.
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			}catch(CDtRestoreImpossibleException Err){
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			} catch (CDtStatusInconsistentException Err) {
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			} catch (System.Exception Err){
				CDtDefines.Logger.LogErrorException(Err);
				// JOBが詰まらないために描画更新許可を与える
				BinderStatusViewModel.CommonStatusViewModel.CanUpdateView = true; 
				// エラー表示
				CDtDocumentEditProcessor.HandleEditingException(
						"MG_BND_0076", Err, CDtDefines.DtErrorCode.RenameChapterError);
					return;
			}
			finally
			{
				if (null != Mouse.OverrideCursor)
				{
					Mouse.OverrideCursor = null;
				}
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.editChapterNameCompletedCommandExecute");
			}
		}

		/// <summary>ツリーの項目が選択される時に選択状態を変更する</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void selectingCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.selectingCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				//引数は、選択アイテムのオブジェクトと、押されているキー(ctrlかshiftか押されていないか)の情報
				Tuple<object, ModifierKeys> parameter = i_parameter as Tuple<object, ModifierKeys>;
				// The parameter is a tuple of the clicked item and the modifier keys held. A
				// non-tuple parameter is reported as an unchanged selection. An item that is not
				// one of the three tree item types maps to DtItemType.None and changes nothing.
				if (null != parameter)
				{
					if (null != parameter.Item1)
					{
						Tuple<DtItemType, int> itemData
							= getItemTypeData(parameter.Item1 as CDtItemData);

						if (!itemData.Item1.Equals(DtItemType.None))
						{

							//選択状態を変更
							BinderStatusViewModel.GetSelectionEditor().ChangeSelection(
								itemData.Item1, itemData.Item2, parameter.Item2, DtSelectionTrigger.DocumentTree);
						}
					}
				}
				else
                {
					BinderStatusViewModel.GetSelectionEditor().NotifyUnchanged(DtSelectionTrigger.DocumentTree);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.selectingCommandExecute");
			}
		}

		/// <summary>ページインデックスリストを下層プロセッサの引数型に変換する</summary>
		/// <param name="i_pageIndexList">ツリービューデータのページインデックスのリスト</param>
		/// <returns>下層プロセッサ用に変換したデータ</returns>
		private Dictionary<int, CDtCompositionPlace> convertToCompositionPlaceDictionary(IList<int> i_pageIndexList)
        {
			Dictionary<int, CDtCompositionPlace> dictionary = null;

			// Returns null on an empty tree, which both callers treat as nothing to update.
			if (null == Documents || 0 == Documents.Count)
            {
				return null;
            }

			dictionary = new Dictionary<int, CDtCompositionPlace>();

			// Requested global page indexes are de-duplicated and sorted, so a single pass over
			// chapters and pages in tree order can match them. Example: input {4, 1, 1} becomes
			// [1, 4]; with chapter 0 holding pages 0 to 2 and chapter 1 holding 3 to 4, the result
			// maps 1 to (0, 1) and 4 to (1, 1).
			List<int> pageIndexList =
				i_pageIndexList.Distinct().OrderBy(index => index).ToList();

			// DefaultIfEmpty(-1) turns an empty list into -1, so nothing is searched and an empty
			// dictionary is returned.
			int targetPageIndex = pageIndexList.DefaultIfEmpty(-1).FirstOrDefault();
			if (0 <= targetPageIndex) {
				for (int chapterIndex = 0; chapterIndex < Documents[0].Chapters.Count; ++chapterIndex)
				{
					CDtTreeViewChapterItemData chapterData = Documents[0].Chapters[chapterIndex];
					for (int chapterPageIndex = 0; chapterPageIndex < chapterData.Pages.Count; ++chapterPageIndex)
					{
						CDtTreeViewPageItemData pageData = chapterData.Pages[chapterPageIndex];
						// Only the smallest remaining index is compared, so matching relies on
						// page Index values rising in tree order. When the list runs out, -1 ends
						// both loops.
						if (targetPageIndex == pageData.Index)
						{
							dictionary.Add(targetPageIndex, new CDtCompositionPlace(chapterIndex, chapterPageIndex));
							pageIndexList.RemoveAt(0);
							targetPageIndex = pageIndexList.DefaultIfEmpty(-1).FirstOrDefault();
							if (targetPageIndex < 0)
							{
								break;
							}
						}
					}

					if (0 > targetPageIndex)
					{
						break;
					}
				}
			}


			return dictionary;
        }

		/// <summary>ツリービューのドキュメント情報を更新する</summary>
		/// <param name="i_index">更新するドキュメントの位置</param>
		private void updateDocumentItem(int i_index)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateDocumentItem", "Argument1 = {0}", new object[] { i_index });

				// The display name wraps the facade's document name in the GL_BND_0004_0004 format
				// resource, read from the resource manager each time.
				string documentName = BinderStatusViewModel.GetFacadeAccessAgent().DocumentName;
				string displayDocumentName = string.Format(CultureInfo.CurrentCulture,
					BinderStatusViewModel.ResourceManager.FindResource("GL_BND_0004_0004").ToString(), documentName);

				// Negative positions are logged and rejected with ArgumentOutOfRangeException. A
				// position equal to Documents.Count appends a new document item; an existing
				// position is refreshed in place.
				if (i_index < 0)
				{
					string errorMessage = string.Format(CultureInfo.InvariantCulture, "範囲外です。index:{0}", i_index);

					ArgumentOutOfRangeException aore = new ArgumentOutOfRangeException("i_index", errorMessage);
					CDtDefines.Logger.LogError(aore.Message);
					throw aore;
				}
				else if ((Documents.Count + 1) < i_index)
				{
					ArgumentOutOfRangeException aore =
						new ArgumentOutOfRangeException("i_position",
							string.Format(CultureInfo.InvariantCulture, "指定した位置にドキュメントを追加できません。ドキュメントアイテムが不足しています。ドキュメントindex:{0}", i_index));
					CDtDefines.Logger.LogError(aore.Message);
					throw aore;
				}
				else if (Documents.Count == i_index)
				{
					CDtTreeViewDocumentItemData item = new CDtTreeViewDocumentItemData();
					Documents.Add(item);
				}

				CDtTreeViewDocumentItemData documentItem = Documents[i_index];
				documentItem.Name = displayDocumentName;
				// setTreeIcon picks the icon from the document's security print attribute, so this
				// refresh also updates the icon.
				setTreeIcon(documentItem);
			}
			catch (OutOfMemoryException Err) {
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateDocumentItem");
			}
		}

		/// <summary>ドキュメントのデータから、ドキュメントツリーを作成</summary>
		private void updateDocumentTree()
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateDocumentTree");
				// ドキュメント内の章数を取得
				int chapterCount = BinderStatusViewModel.GetFacadeAccessAgent().GetChapterCount();

				// The facade adapter supplies chapter names, IDs and settings from the live
				// document. The tree is reconciled in place: existing items are updated, missing
				// ones are appended by updateTreeItem, and surplus ones are removed from the end.
				// Item objects at unchanged positions are therefore kept.
				IDtBinderDocumentInformation facadeDocumentInformation = new CDtFacadeDocumentInformation(BinderStatusViewModel);
				
				foreach (CDtTreeViewDocumentItemData documentData in Documents)
				{
					int chapterDataCount = documentData.Chapters.Count;
					// prevIndex is the running global page index across chapters. Example: chapter
					// 0 with 3 pages gives its pages global indexes 0 to 2, and chapter 1's first
					// page gets 3.
					int prevIndex = 0;
					for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
					{
						//章データを更新
						updateTreeItem(facadeDocumentInformation, DtItemType.Chapter, chapterIndex, -1, -1);
						//章ごとのページ情報を更新
						int chapterPageDataCount = documentData.Chapters[chapterIndex].Pages.Count;
						int chapterPageCount = BinderStatusViewModel.GetFacadeAccessAgent().GetChapterPageCount(chapterIndex);
						for (int chapterPageIndex = 0; chapterPageIndex < chapterPageCount; ++chapterPageIndex)
						{
							//ページを更新
							updateTreeItem(facadeDocumentInformation, DtItemType.Page, chapterIndex, prevIndex, chapterPageIndex);
							++prevIndex;
						}

						//UIに表示されているページ数とドキュメントのページ数を比較
						int chapterPageDifference = chapterPageDataCount - chapterPageCount;
						// Example of the trim: 5 page items shown but 3 pages in the chapter gives
						// a difference of 2 and removeIndex 2, so positions 4 and then 3 are
						// removed. Removing from the end keeps the earlier positions valid.
						if (0 < chapterPageDifference)
						{
							// UIに表示されている章のページ数がドキュメントのデータより多い場合は
							// 余分に表示されているページデータを削除する
							for (int removeIndex = (chapterPageDataCount - Math.Abs(chapterPageDifference) - 1),
								chapterPageIndex = chapterPageDataCount - 1; chapterPageIndex > removeIndex; --chapterPageIndex)
							{
								documentData.Chapters[chapterIndex].Pages.RemoveAt(chapterPageIndex);
							}
						}
						//章のページ数の調整　END
					}

					//章数調整
					int chapterDifference = chapterDataCount - chapterCount;
					// Chapters are trimmed the same way, using the item count taken before the
					// loop above appended any chapters. When the document has more chapters than
					// the tree had, the difference is negative and nothing is removed.
					if (0 < chapterDifference)
					{
						//UIに表示されている章の数がドキュメントの章の数より多い場合は
						//余分に表示されている章のデータを削除
						for (int removeIndex = (chapterDataCount - Math.Abs(chapterDifference) - 1), documentIndex = chapterDataCount - 1;
							documentIndex > removeIndex; --documentIndex)
						{
							documentData.Chapters.RemoveAt(documentIndex);
						}
					}					
				}
				//章数調整 END

				//ドキュメントツリー内の選択状態を調整
				refreshSelectedItem();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateDocumentTree");
			}
        }

		/// <summary>ドキュメントツリーの更新範囲を保存しているディクショナリより、実行する更新のためのIndexリストのディクショナリを作成する</summary>
		/// <param name="i_updateList">更新を保持しているリスト</param>
		/// <returns>更新を行うためのデータが入ったディクショナリ</returns>
		private Dictionary<DtDocumentTreeUpdateDataKind, CDtIndexListSet> getUpdateIndexListDictionary(IList<CDtDocumentTreeUpdateTarget> i_updateList)
		{
			Dictionary<DtDocumentTreeUpdateDataKind, CDtIndexListSet> indexListDictionary = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getUpdateIndexListDictionary", "Argument1 = {0}", new object[] { i_updateList });

				if (null != i_updateList)
				{
					// Targets with the same DataKind are merged with duplicates removed, so each
					// kind yields one set of document, chapter and page indexes. A target marked
					// IsUpdateTargetAll expands to every index currently in the tree for its item
					// type.
					indexListDictionary = new Dictionary<DtDocumentTreeUpdateDataKind, CDtIndexListSet>();
					foreach (CDtDocumentTreeUpdateTarget target in i_updateList)
					{
						CDtIndexListSet addItemListSet = null;

						if (target.IsUpdateTargetAll)
						{
							addItemListSet = getIndexListSet(target.Target, target.IsChildrenUpdateNecessary);
						}
						else
						{
							addItemListSet = getIndexListSet(target.Target, target.IndexList, target.IsChildrenUpdateNecessary);
						}

						if (null != addItemListSet)
						{
							//同じ場所の更新対象が存在する場合は結合する
							if (indexListDictionary.ContainsKey(target.DataKind))
							{
								indexListDictionary[target.DataKind].AddListSet(addItemListSet);
							}
							else
							{
								indexListDictionary.Add(target.DataKind, addItemListSet);
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getUpdateIndexListDictionary", "Return = {0}", new object[] { indexListDictionary });
			}

			return indexListDictionary;
		}

		/// <summary>ドキュメントに存在している全てのIndexリストを作成するメソッド</summary>
		/// <param name="i_itemType">作成する要素の種類</param>
		/// <param name="i_containsChildren">対象となる要素の子要素をIndexリストに含めるかどうか</param>
		/// <returns>Indexリスト</returns>
		private CDtIndexListSet getIndexListSet(DtItemType i_itemType, bool i_containsChildren)
		{
			CDtIndexListSet indexListSet = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getIndexListSet", "Argument1 = {0} : Argument2 = {1}", new object[] { i_itemType, i_containsChildren });

				switch (i_itemType)
				{
					case DtItemType.Document:
						// The tree holds one document, so all documents means index 0. Chapter and
						// page counts come from the tree items rather than the facade. An empty
						// result becomes an empty set, never null.
						indexListSet = getIndexListSet(i_itemType, new List<int>() { 0 }, i_containsChildren);
						break;
					case DtItemType.Chapter:
						int chapterCount = 0;
						if ((null != Documents) && (null != Documents[0].Chapters))
						{
							chapterCount = Documents[0].Chapters.Count;
						}
						if (0 < chapterCount)
						{
							List<int> chapterIndexes = Enumerable.Range(0, chapterCount).Select(index => index).ToList();
							indexListSet = getIndexListSet(i_itemType, chapterIndexes, i_containsChildren);
						}
						break;
					case DtItemType.Page:
						int pageCount = 0;
						if (null != Documents)
						{
							// Pages are counted across all chapters because page indexes are
							// global. Example: chapters holding 2 and 3 pages produce page indexes
							// 0 to 4.
							pageCount = Documents[0].Chapters.SelectMany(chapter => chapter.Pages).Count();
						}
						if (0 < pageCount)
						{
							List<int> pageIndexes = Enumerable.Range(0, pageCount).Select(index => index).ToList();
							indexListSet = getIndexListSet(i_itemType, pageIndexes, i_containsChildren);
						}
						break;
					default:
						break;
				}

				if (null == indexListSet)
				{
					indexListSet = new CDtIndexListSet();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getIndexListSet", "Return = {0}", new object[] { indexListSet });
			}

			return indexListSet;
		}

		/// <summary>ドキュメントの対象となるIndexのリストを作成するメソッド</summary>
		/// <param name="i_itemType">生成する文書ツリアイテムの種類</param>
		/// <param name="i_indexList">生成対象インデックスリスト</param>
		/// <param name="i_containsChildren">対象となる要素の子要素をIndexリストに含めるかどうか</param>
		/// <returns>Indexリスト</returns>
		private CDtIndexListSet getIndexListSet(DtItemType i_itemType, IList<int> i_indexList, bool i_containsChildren)
		{
			CDtIndexListSet indexListSet = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getIndexListSet", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_itemType, i_indexList, i_containsChildren });

				indexListSet = new CDtIndexListSet();

				switch (i_itemType)
				{
					case DtItemType.Document:
						foreach (int index in i_indexList)
						{
							// Document children are expanded through the chapter overload with the
							// same flag. With children requested, the set therefore holds the
							// document, every chapter and every page of those chapters.
							CDtIndexListSet.AddIndex(index, indexListSet.DocumentIndexList);
							if (i_containsChildren)
							{
								CDtIndexListSet childrenIndexListSet = getIndexListSet(DtItemType.Chapter, i_containsChildren);
								indexListSet.AddListSet(childrenIndexListSet);
							}
						}
						break;
					case DtItemType.Chapter:
						foreach (int chapterIndex in i_indexList)
						{
							CDtIndexListSet.AddIndex(chapterIndex, indexListSet.ChapterIndexList);
							if (i_containsChildren)
							{
								// A chapter's children are added by each page item's global Index,
								// not by its position inside the chapter.
								for (int pageIndex = 0; pageIndex < Documents[0].Chapters[chapterIndex].Pages.Count; ++pageIndex)
								{
									CDtTreeViewPageItemData pageData = Documents[0].Chapters[chapterIndex].Pages[pageIndex];
									if (null != pageData)
									{
										CDtIndexListSet.AddIndex(pageData.Index, indexListSet.PageIndexList);
									}
								}
							}
						}
						break;
					case DtItemType.Page:
						// Page indexes are added as given, with duplicates dropped.
						CDtIndexListSet.Add(i_indexList, indexListSet.PageIndexList);
						break;
					default:
						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getIndexListSet", "Return = {0}",
					new object[] { indexListSet });
			}

			return indexListSet;
		}

		/// <summary>ツリービューに表示する生の文書情報の更新</summary>
		/// <param name="i_itemType">更新する文書ツリーアイテムの種類</param>
		/// <param name="i_indexList">更新対象インデックスリスト</param>
		private void updateItemData(DtItemType i_itemType, IList<int> i_indexList)
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateItemData", "Argument1 = {0} : Argument2 = {1}", new object[] { i_itemType, i_indexList });

				// Null lists and an empty tree are ignored. Chapters are refreshed through
				// updateTreeItem, whose page arguments do not apply to chapters. Pages are first
				// resolved from global index to chapter and chapter-local position.
				if (null == i_indexList)
                {
					return;
                }

				if (null == Documents || 0 == Documents.Count)
                {
					return;
                }

				switch (i_itemType)
                {
					case DtItemType.Document:
						foreach (int index in i_indexList)
                        {
							updateDocumentItem(index);
                        }
						break;
					case DtItemType.Chapter:
						CDtFacadeDocumentInformation facadeDocument = new CDtFacadeDocumentInformation(BinderStatusViewModel);
						foreach (int chapterIndex in i_indexList)
                        {
							updateTreeItem(facadeDocument, DtItemType.Chapter, chapterIndex, 0, 0);
						}
						break;
					case DtItemType.Page:
						// A global page index not found in the tree produces no entry in the
						// dictionary, so no item is updated for it.
						Dictionary<int, CDtCompositionPlace> pageDictionary
							= convertToCompositionPlaceDictionary(i_indexList);
						if (null != pageDictionary)
						{
							CDtFacadeDocumentInformation facadeDoc2 = new CDtFacadeDocumentInformation(BinderStatusViewModel);
							foreach (KeyValuePair<int, CDtCompositionPlace> keyValue in pageDictionary)
                            {
								updateTreeItem(facadeDoc2, DtItemType.Page,
									keyValue.Value.ChapterIndex, keyValue.Key, keyValue.Value.PageIndex);
                            }
                        }

						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateItemData");
			}
		}


		/// <summary>ツリービューの表示内容であるアイコンや文字色などの更新</summary>
		/// <param name="i_itemType">更新する文書ツリーアイテムの種類</param>
		/// <param name="i_indexList">更新対象インデックスリスト</param>
		private void updateItemImageAndFontColor(DtItemType i_itemType, IList<int> i_indexList)
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateItemImageAndFontColor", "Argument1 = {0} : Argument2 = {1}", new object[] { i_itemType, i_indexList });

				if (null == i_indexList)
				{
					return;
				}

				if (null == Documents || 0 == Documents.Count)
				{
					return;
				}

				// Unlike updateItemData, names and indexes are left alone and only icons and text
				// colour are recomputed. Document positions index Documents directly, so they must
				// exist.
				switch (i_itemType)
				{
					case DtItemType.Document:
						foreach (int index in i_indexList)
						{
							CDtTreeViewDocumentItemData documentItem = Documents[index];
							setTreeIcon(documentItem);
						}
						break;
					case DtItemType.Chapter:
						CDtFacadeDocumentInformation facadeDocument = new CDtFacadeDocumentInformation(BinderStatusViewModel);
						foreach (int chapterIndex in i_indexList)
						{
							updateChapterImageAndFontColor(facadeDocument, chapterIndex);
						}
						break;
					case DtItemType.Page:
						Dictionary<int, CDtCompositionPlace> pageDictionary
							= convertToCompositionPlaceDictionary(i_indexList);
						if (null != pageDictionary)
						{
							CDtFacadeDocumentInformation facadeDoc2 = new CDtFacadeDocumentInformation(BinderStatusViewModel);
							foreach (KeyValuePair<int, CDtCompositionPlace> keyValue in pageDictionary)
							{
								updatePageImageAndFontColor(facadeDoc2,
									keyValue.Value.ChapterIndex, keyValue.Key, keyValue.Value.PageIndex);
							}
						}

						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateItemImageAndFontColor");
			}
		}

		/// <summary>ツリービューの章の表示内容であるアイコンや文字色などの更新</summary>
		/// <param name="i_document">章が所属しているドキュメント</param>
		/// <param name="i_chapterIndex">描画更新対象チャプターインデックス</param>
		private void updateChapterImageAndFontColor(IDtBinderDocumentInformation i_document, int i_chapterIndex)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateChapterImageAndFontColor", "Argument1 = {0} : Argument2 = {1}", new object[] { i_document, i_chapterIndex });

				foreach (CDtTreeViewDocumentItemData documentItemData in Documents)
				{
					// A chapter index past the end of the item list ends the loop instead of
					// throwing.
					if (documentItemData.Chapters.Count <= i_chapterIndex)
					{
						break;
					}

					CDtTreeViewChapterItemData chapterItem = documentItemData.Chapters[i_chapterIndex];
					// Icon and colour come from the same document information. Chapter-specific
					// settings give both the _EX icon and blue text.
					chapterItem.IconSource = getChapterImage(i_document, i_chapterIndex);
					chapterItem.Foreground = getChapterFontColor(i_document, i_chapterIndex);
				}
			}
			catch (OutOfMemoryException Err) {
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateChapterImageAndFontColor");
			}
		}

		/// <summary>ツリービューのドキュメント名更新</summary>
		private void updateDocumentName()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateDocumentName");

				if (Documents.Count > 0)
				{
					// Sets the raw facade name, without the GL_BND_0004_0004 format that
					// updateDocumentItem applies.
					Documents[0].Name = BinderStatusViewModel.GetFacadeAccessAgent().DocumentName;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateDocumentName");
			}
		}

		/// <summary>章名前からツリービューに表示可能な形式の文字列を作成するメソッド</summary>
		/// <param name="i_chapterName">章名</param>
		/// <param name="i_chapterIndex">対象となる章のインデックス</param>
		/// <returns>ツリービューに表示可能な文字列</returns>
		private string createDisplayChapterName(string i_chapterName, int i_chapterIndex)
		{
			string chapterName = string.Empty;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.createDisplayChapterName", "Argument1 = {0} : Argument2 = {1}", new object[] { i_chapterName, i_chapterIndex });

				// Positions are shown 1-based. Example: the chapter at index 0 is formatted with
				// its name and the number 1 through the GL_BND_0004_0002 resource.
				chapterName = string.Format(CultureInfo.CurrentCulture,
					BinderStatusViewModel.ResourceManager.FindResource("GL_BND_0004_0002").ToString(), i_chapterName, (i_chapterIndex + 1).ToString(CultureInfo.CurrentCulture));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.createDisplayChapterName", "Return = {0}", new object[] { chapterName });
			}

			return chapterName;
		}

		/// <summary>ページ位置からツリービューに表示可能な形式のページ名文字列を作成するメソッド</summary>
		/// <param name="i_chapterPageIndex">ページが存在している章内のページインデックス</param>
		/// <returns>ツリービューに表示可能なページ名文字列</returns>
		private string getPageName(int i_chapterPageIndex)
        {
			string pageName = string.Empty;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getPageName", "Argument1 = {0}", new object[] { i_chapterPageIndex });

				// Numbering restarts in each chapter because the chapter-local position is used.
				// For example, the third page of any chapter is formatted with 3.
				pageName = string.Format(CultureInfo.CurrentCulture,
					BinderStatusViewModel.ResourceManager.FindResource("GL_BND_0004_0003").ToString(), (i_chapterPageIndex + 1).ToString(CultureInfo.CurrentCulture));
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getPageName", "Return = {0}", new object[] { pageName });
			}

			return pageName;
		}

		/// <summary>ドキュメントアイテムにドキュメントのアイコンを設定するメソッド</summary>
		/// <param name="i_documentItem">ドキュメントアイテム</param>
		private void setTreeIcon(CDtTreeViewDocumentItemData i_documentItem)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.setTreeIcon", "Argument1 = {0}", new object[] { i_documentItem });

				if (null == i_documentItem)
				{
					ArgumentException ae = new ArgumentNullException("i_documentItem");
					CDtDefines.Logger.LogError("{0}", new object[] { ae.Message });
					throw ae;
				}

				// The security print attribute is cast straight to DtSecurityPrint. Only True
				// selects the pattern icon; any other value gives the plain document icon.
				if ((DtSecurityPrint)BinderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.SecurityPrint) == DtSecurityPrint.True)
				{
					i_documentItem.IconSource = (BitmapImage)BinderStatusViewModel.ResourceManager.FindResource("IMG_TREE_ADD_PATTERN");
				}
				else
				{
					i_documentItem.IconSource = (BitmapImage)BinderStatusViewModel.ResourceManager.FindResource("IMG_TREE_DOCU");
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.setTreeIcon");
			}
		}

		/// <summary>更新情報に基づいて、該当項目のツリービューを更新する</summary>
		/// <param name="i_viewUpdateInformation">更新情報</param>
		/// <returns>更新されたページの数</returns>
		private int updateTreeItems(CDtViewUpdateInformation i_viewUpdateInformation)
		{
			int returnValue = 0;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateTreeItems", "Argument1 = {0}", new object[] { i_viewUpdateInformation });

				// Chapter and page details are read from the update information itself rather than
				// from the facade, so the tree follows the state the import view reported. Each
				// chapter from the first place to the last is visited once per document item.
				IDtBinderDocumentInformation updateViewInformation = new CDtViewUpdateDocumentInformation(i_viewUpdateInformation);

				CDtCompositionPlace firstPlace = i_viewUpdateInformation.ImageUpdateInformation.FirstPlace;
				CDtCompositionPlace lastPlace = i_viewUpdateInformation.ImageUpdateInformation.LastPlace;
				int firstChapterIndex = firstPlace.ChapterIndex;
				int lastChapterIndex = lastPlace.ChapterIndex;

				foreach (CDtTreeViewDocumentItemData document in Documents)
				{
					for (int chapterIndex = firstChapterIndex; chapterIndex <= lastChapterIndex; ++chapterIndex)
					{
						//章情報を更新
						int firstLocation = 0;
						// firstLocation and lastLocation are the chapter-local page range to
						// refresh in this chapter. Example: first place (1, 2) and last place (3,
						// 1) give chapter 1 page 2 to its last page, chapter 2 all pages, and
						// chapter 3 pages 0 to 1. When both places share a chapter, only the pages
						// between them are refreshed.
						int lastLocation = 0;
						//不足している章を該当する章まで追加
						if (document.Chapters.Count <= chapterIndex)
						{
							// Missing chapters are appended one at a time up to the target,
							// because updateTreeItem can only append at the end. Each newly
							// created chapter is expanded, so its imported pages are listed.
							for (int chapterCount = document.Chapters.Count; chapterCount <= chapterIndex; ++chapterCount)
							{
								if (updateTreeItem(updateViewInformation, DtItemType.Chapter, chapterCount, -1, -1))
								{
									//新規に追加された章は展開しておく
									expandItems(DtItemType.Chapter, new List<int>() { chapterCount }, true);
								}
							}
						}

						// ページの始まりと終りを求める
						if ((chapterIndex == firstChapterIndex) && (chapterIndex != lastChapterIndex))
						{
							firstLocation = firstPlace.PageIndex;
							lastLocation = i_viewUpdateInformation.GetChapterPageCount(chapterIndex) - 1;
						}
						else if ((chapterIndex == firstChapterIndex) && (chapterIndex == lastChapterIndex))
						{
							firstLocation = firstPlace.PageIndex;
							lastLocation = lastPlace.PageIndex;
						}
						else if ((chapterIndex != firstChapterIndex) && (chapterIndex == lastChapterIndex))
						{
							firstLocation = 0;
							lastLocation = lastPlace.PageIndex;
						}
						else if ((chapterIndex != firstChapterIndex) && (chapterIndex != lastChapterIndex))
						{
							firstLocation = 0;
							lastLocation = i_viewUpdateInformation.GetChapterPageCount(chapterIndex) - 1;
						}

						// ページ単位の更新
						if (CDtCompositionPlace.INVALID_INDEX == firstLocation)
						{
							// An invalid first page index is treated as the start of the chapter.
							firstLocation = 0;
						}
						for (int page = firstLocation; page <= lastLocation; ++page)
						{
							CDtCompositionPlace newPlace = new CDtCompositionPlace(chapterIndex, page);
							// The global page index is looked up for each chapter-local position.
							// Only pages newly inserted into the tree count towards the returned
							// total.
							int originalPageIndex = i_viewUpdateInformation.GetPageIndex(newPlace);
							if (updateTreeItem(updateViewInformation, DtItemType.Page, chapterIndex, originalPageIndex, page))
							{
								++returnValue;

							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateTreeItems", "Return = {0}", new object[] { returnValue });
			}

			return returnValue;
		}

		/// <summary>更新生成時にツリービューの章・ページアイテムを更新する</summary>
		/// <param name="i_document">ドキュメントのインタフェース</param>
		/// <param name="i_itemType">更新する文書ツリーアイテムの種類</param>
		/// <param name="i_chapterIndex">描画前チャプターインデックス</param>
		/// <param name="i_pageIndex">描画前ページインデックス</param>
		/// <param name="i_chapterPageIndex">章内ページインデックス</param>
		/// <returns>更新が発生した項目かどうか（更新が必要になる新規データ発生）</returns>
		private bool updateTreeItem(IDtBinderDocumentInformation i_document, DtItemType i_itemType,
			int i_chapterIndex, int i_pageIndex, int i_chapterPageIndex)
		{
			bool updated = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updateTreeItem", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					new object[] { i_document, i_itemType, i_chapterIndex, i_pageIndex, i_chapterPageIndex });


				// Items are only ever appended at the end. A chapter index above the current count
				// throws, an equal index appends a new item and sets updated, and a lower one
				// refreshes the existing item. Example: with 3 chapter items, index 3 appends and
				// index 4 throws.
				if (i_itemType.Equals(DtItemType.Chapter))
				{
					foreach (CDtTreeViewDocumentItemData documentItemData in Documents)
					{
						if (documentItemData.Chapters.Count < i_chapterIndex)
						{
							string errorMessage = string.Format(CultureInfo.InvariantCulture,
								"指定した位置に章を追加できません。章アイテムが不足しています。章index:{0}", i_chapterIndex);

							ArgumentOutOfRangeException aore = new ArgumentOutOfRangeException("i_chapterIndex", errorMessage);
							CDtDefines.Logger.LogError(aore.Message);
							throw aore;
						}
						else if (documentItemData.Chapters.Count == i_chapterIndex)
						{
							//不足している場合は追加
							CDtTreeViewChapterItemData itemData = new CDtTreeViewChapterItemData();
							documentItemData.Chapters.Insert(i_chapterIndex, itemData);
							updated = true;
						}

						CDtTreeViewChapterItemData chapterData = documentItemData.Chapters[i_chapterIndex];
						// Index is overwritten on every refresh, so a reused item follows its new
						// position after chapters are inserted or removed.
						chapterData.Index = i_chapterIndex;
						chapterData.ChapterName = i_document.GetChapterName(i_chapterIndex);
						chapterData.Name = createDisplayChapterName(chapterData.ChapterName, i_chapterIndex);

						//ツリービュー更新時にインデックスが重複する可能性があるため
						//恒久識別子を更新を行うためのKeyとして扱う
						chapterData.ChapterID = i_document.ConvertToChapterIDFromChapterIndex(i_chapterIndex);

						updateChapterImageAndFontColor(i_document, i_chapterIndex);
					}
				}
				else if (i_itemType.Equals(DtItemType.Page))
				{
					foreach (CDtTreeViewDocumentItemData documentItemData in Documents)
					{
						// A page needs its chapter item to exist; otherwise an exception tells the
						// caller to create the chapter first. This is why updateTreeItems and
						// updateDocumentTree refresh the chapter before its pages. Page positions
						// follow the same append-at-end rule as chapters.
						if (i_chapterIndex < documentItemData.Chapters.Count)
						{
							CDtTreeViewChapterItemData chapterItemData = documentItemData.Chapters[i_chapterIndex];
							if (chapterItemData.Pages.Count < i_chapterPageIndex)
							{
								string errorMessage = string.Format(CultureInfo.InvariantCulture,
									"指定した位置にページを追加できません。ページアイテムが不足しています。章Index:{0} ページindex:{1}", i_chapterIndex, i_chapterPageIndex);

								ArgumentOutOfRangeException aore = new ArgumentOutOfRangeException("i_chapterPageIndex", errorMessage);
								CDtDefines.Logger.LogError(aore.Message);
								throw aore;
							}
							else if (chapterItemData.Pages.Count == i_chapterPageIndex)
							{
								//不足している場合は追加
								CDtTreeViewPageItemData itemData = new CDtTreeViewPageItemData();
								chapterItemData.Pages.Insert(i_chapterPageIndex, itemData);
								updated = true;
							}

							CDtTreeViewPageItemData pageData = chapterItemData.Pages[i_chapterPageIndex];
							// Index holds the global page index, which selection, drag and update
							// lookups use. The display name uses the chapter-local position.
							pageData.Index = i_pageIndex;
							pageData.Name = getPageName(i_chapterPageIndex);
							updatePageImageAndFontColor(i_document, 
								i_chapterIndex, i_pageIndex, i_chapterPageIndex);		//ページのマークについて
						}
						else
						{
							string errorMessage2 = string.Format(CultureInfo.InvariantCulture,
								"指定した位置に章が見つかりません。章を追加してからページ更新して下さい。。章index:{0}",
								i_chapterIndex);
							ArgumentOutOfRangeException aore2 = new ArgumentOutOfRangeException("i_chapterIndex", errorMessage2);
							CDtDefines.Logger.LogError(aore2.Message);
							throw aore2;
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updateTreeItem",
					"Return = {0}", new object[] { updated });
			}

			return updated;
		}

		/// <summary>ページのアイテム文字色・画像の更新</summary>
		/// <param name="i_document">描画更新伝達オブジェクト</param>
		/// <param name="i_chapterIndex">描画更新対象チャプターインデックス</param>
		/// <param name="i_pageIndex">描画更新対象ページインデックス</param>
		/// <param name="i_chapterPageIndex">章内ページインデックス</param>
		private void updatePageImageAndFontColor(IDtBinderDocumentInformation i_document, 
			int i_chapterIndex, int i_pageIndex, int i_chapterPageIndex)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.updatePageImageAndFontColor",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_document, i_chapterIndex, i_pageIndex, i_chapterPageIndex });

				foreach (CDtTreeViewDocumentItemData documentItemData in Documents)
				{
					// Chapter or page positions outside the items end the loop instead of
					// throwing.
					if (documentItemData.Chapters.Count <= i_chapterIndex)
					{
						break;
					}

					CDtTreeViewChapterItemData chapterItemData = documentItemData.Chapters[i_chapterIndex];
					if (chapterItemData.Pages.Count <= i_chapterPageIndex)
					{
						break;
					}

					bool isContentsPage = i_document.IsContentsPage(i_pageIndex);							//目次かどうか
					bool isExistPageSettings = i_document.IsExistPageSettings(i_pageIndex);
					object colorValue = null;
					// The colour mode comes from the most specific source. PCPrint mode forces
					// Monochrome; otherwise the page value, then the chapter value, then the
					// document value, then Monochrome. Example: a page without its own mode in a
					// chapter set to Color gets a Color icon.
					if (i_document.GetPrintMode() == DtPrintMode.PCPrint)
					{
						// ディストリビューションモードの場合
						colorValue = DtColorMode.Monochrome;
					}
					if (null == colorValue)
					{
						colorValue = i_document.GetPageValue(i_pageIndex, DtAttribute.ColorMode);          //カラーモードの取得
					}
					if (null == colorValue)
					{
						colorValue = i_document.GetChapterValue(i_chapterIndex, DtAttribute.ColorMode);          //カラーモードの取得
					}
					if (null == colorValue)
					{
						colorValue = i_document.GetDocumentValue(DtAttribute.ColorMode);						//ドキュメントカラーモード取得
					}
					if (null == colorValue)
					{
						colorValue = DtColorMode.Monochrome;
					}

					DtColorMode colorMode = (DtColorMode)colorValue;

					// The icon key combines three facts: contents page or not, page-level settings
					// or document-level, and the colour mode. Any mode other than Monochrome or
					// Color uses the AUTO variant.
					string resourceKey = string.Empty;
					//目次の場合
					if (isContentsPage)
					{
						if (isExistPageSettings)
						{
							switch (colorMode)
							{
								case DtColorMode.Monochrome:
									resourceKey = "IMG_TREE_PAGE_MONO_CONTENTS";
									break;
								case DtColorMode.Color:
									resourceKey = "IMG_TREE_PAGE_COLOR_CONTENTS";
									break;
								default:
									resourceKey = "IMG_TREE_PAGE_AUTO_CONTENTS";
									break;
							} 
						}
						else
						{
							switch (colorMode)
							{
								case DtColorMode.Monochrome:
									resourceKey = "IMG_TREE_DOCUMENT_MONO_CONTENTS";
									break;
								case DtColorMode.Color:
									resourceKey = "IMG_TREE_DOCUMENT_COLOR_CONTENTS";
									break;
								default:
									resourceKey = "IMG_TREE_DOCUMENT_AUTO_CONTENTS";
									break;
							} 
						}

					}
					else if (isExistPageSettings)
					{
						switch (colorMode)
						{
							case DtColorMode.Monochrome:
								resourceKey = "IMG_TREE_PAGE_MONO";
								break;
							case DtColorMode.Color:
								resourceKey = "IMG_TREE_PAGE_COLOR";
								break;
							default:
								resourceKey = "IMG_TREE_PAGE_AUTO";
								break;
						}
					}
					else // ドキュメントレベルの設定
					{
						switch (colorMode)
						{
							case DtColorMode.Monochrome:
								resourceKey = "IMG_TREE_DOCUMENT_MONO";
								break;
							case DtColorMode.Color:
								resourceKey = "IMG_TREE_DOCUMENT_COLOR";
								break;
							default:
								resourceKey = "IMG_TREE_DOCUMENT_AUTO";
								break;
						}
					}

					if (string.IsNullOrEmpty(resourceKey))
					{
						throw new InvalidOperationException("Failed to get 'resourceKey'.");
					}

					// Blue text marks pages with their own settings, matching the chapter rule in
					// getChapterFontColor; all other pages are black.
					CDtTreeViewPageItemData pageItemData = chapterItemData.Pages[i_chapterPageIndex];
					//ページ設定を設定していれば、色を青に
					if (isExistPageSettings)
					{
						pageItemData.Foreground = Brushes.Blue;
					}
					else
					{
						pageItemData.Foreground = Brushes.Black;
					}
					// The resource is cast with as, so a resource of another type leaves the icon
					// null instead of throwing.
					pageItemData.IconSource = BinderStatusViewModel.ResourceManager.FindResource(resourceKey) as BitmapImage;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.updatePageImageAndFontColor");
			}
		}

		/// <summary>チャプターフォントカラーの取得</summary>
		/// <param name="i_document">ドキュメント情報HOLD</param>
		/// <param name="i_chapterIndex">取得先チャプターインデックス</param>
		/// <returns>取得結果</returns>
		private static Brush getChapterFontColor(IDtBinderDocumentInformation i_document, int i_chapterIndex)
		{
			Brush fontColor = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getChapterFontColor",
					"Argument1 = {0} : Argument2 = {1}", new object[] { i_document, i_chapterIndex });

				// The early return still runs the finally block, so Blue is logged as the return
				// value too.
				if (i_document.IsExistChapterSettings(i_chapterIndex))
				{
					fontColor = Brushes.Blue;
					return fontColor;
				}

				fontColor = Brushes.Black;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getChapterFontColor", "Return = {0}", new object[] { fontColor });
			}

			return fontColor;
		}

		/// <summary>チャプターイメージの取得</summary>
		/// <param name="i_document">ドキュメント情報HOLD</param>
		/// <param name="i_chapterIndex">取得先チャプターインデックス</param>
		/// <returns>取得結果</returns>
		private BitmapImage getChapterImage(IDtBinderDocumentInformation i_document, int i_chapterIndex)
		{
			BitmapImage image = new BitmapImage();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getChapterImage",
					"Argument1 = {0} : Argument2 = {1}", new object[] { i_document, i_chapterIndex });

				// The key combines two flags: contents chapter or not, and whether
				// chapter-specific settings exist (the _EX variants).
				bool exPages = i_document.IsExistChapterSettings(i_chapterIndex);

				string resourceKey;
				if (!i_document.IsContentsChapter(i_chapterIndex))
				{
					if (!exPages)
					{
						resourceKey = "IMG_TREE_CHAP";
					}
					else
					{
						resourceKey = "IMG_TREE_CHAP_EX";
					}
				}
				else
				{
					if (!exPages)
					{
						resourceKey = "IMG_TREE_CHAP_CONTENTS";
					}
					else
					{
						resourceKey = "IMG_TREE_CHAP_EX_CONTENTS";
					}
				}

				// This uses a direct cast, so a resource that is not a BitmapImage throws here.
				image = (BitmapImage)BinderStatusViewModel.ResourceManager.FindResource(resourceKey);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getChapterImage", "Return = {0}", new object[] { image });
			}

			return image;
		}

		/// <summary>ドキュメントツリーのデータを種類とインデックス位置で取得するメソッド</summary>
		/// <param name="i_itemType">文書ツリイアイテムの種類別</param>
		/// <param name="i_index">種類の中でのインデックス</param>
		/// <returns>ドキュメントツリーのデータ、見つからない場合はNull</returns>
		private CDtItemData getTreeViewItemData(DtItemType i_itemType, int i_index)
		{
			CDtItemData itemData = null;
			// Indexes are global within each type, counted in tree order across all documents and
			// chapters. Example: with chapters of 2 and 3 pages, page index 3 is the second page
			// of the second chapter. Out-of-range indexes and other types return null.
			switch (i_itemType)
			{
				case DtItemType.Document:
					itemData = Documents.ElementAtOrDefault(i_index);
					break;
				case DtItemType.Chapter:
					itemData = Documents.SelectMany(document => document.Chapters).ElementAtOrDefault(i_index);
					break;
				case DtItemType.Page:
					itemData = Documents.SelectMany(document => document.Chapters.SelectMany(chapter => chapter.Pages)).ElementAtOrDefault(i_index);
					break;
				default:
					break;
			}
			return itemData;
		}

		/// <summary>選択情報変更情報をもとに、ドキュメントツリー内の項目の選択状態を適用するメソッド</summary>
		/// <param name="i_changedData">選択情報変更情報</param>
		private void applySelection(CDtSelectionChangedEventArgs.CDtDocumentTreeChangedData i_changedData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.applySelection", "Argument1 = {0}", new object[] { i_changedData });

				List<CDtTreeViewChapterItemData> allChapterDataList = null;
				List<CDtTreeViewPageItemData> allPageDataList = null;
				// Two passes run the same code. The first deselects the removed indexes under the
				// old item type; the second selects the added indexes under the new type.
				// Flattened chapter and page lists are built at most once and reused by the second
				// pass when the type is unchanged.
				DtItemType targetItemType = i_changedData.OldItemType;
				IList<int> targetIndexes = i_changedData.RemovedIndexes;
				bool isSelected = false;
				//同じ処理を選択解除対象データと選択済み対象データで2回行う
				for (int repeat = 0; repeat < 2; ++repeat)
				{
					switch (targetItemType)
					{
						case DtItemType.Document:
							applySelection(targetIndexes, Documents, isSelected);
							break;
						case DtItemType.Chapter:
							if (null == allChapterDataList)
							{
								allChapterDataList = Documents.SelectMany(document => document.Chapters).ToList();
							}
							applySelection(targetIndexes, allChapterDataList, isSelected);
							break;
						case DtItemType.Page:
							if (null == allPageDataList)
							{
								allPageDataList = Documents.SelectMany(document => document.Chapters.SelectMany(chapter => chapter.Pages)).ToList();
							}
							applySelection(targetIndexes, allPageDataList, isSelected);
							break;
						default:
							break;
					}

					targetItemType = i_changedData.NewItemType;
					targetIndexes = i_changedData.AddedIndexes;
					isSelected = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.applySelection");
			}
		}

		/// <summary>ドキュメントツリーでの選択項目をリフレッシュするメソッド</summary>
		private void refreshSelectedItem()
        {
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.refreshSelectedItem");
				DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
				IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				// Only items of the currently selected type are cleared and then re-selected from
				// the status view model's indexes. After a rebuild this reapplies the selection to
				// new and reused items. Items of other types keep their Selected flags.
				switch (selectedItemType)
				{
					case DtItemType.Document:
						foreach (var documentData in Documents)
						{
							documentData.Selected = false;
						}
						applySelection(selectedIndexes, Documents, true);
						break;
					case DtItemType.Chapter:
						List<CDtTreeViewChapterItemData> chapterDataList =
							Documents.SelectMany(document => document.Chapters).ToList();
						foreach (var chapterData in chapterDataList)
						{
							chapterData.Selected = false;
						}
						applySelection(selectedIndexes, chapterDataList, true);
						break;
					case DtItemType.Page:
						List<CDtTreeViewPageItemData> pageDataList =
							Documents.SelectMany(document => document.Chapters.SelectMany(chapter => chapter.Pages)).ToList();
						foreach (var pageData in pageDataList)
						{
							pageData.Selected = false;
						}
						applySelection(selectedIndexes, pageDataList, true);
						break;
					default:
						break;
				}
			}
			finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.refreshSelectedItem");
            }
        }

		/// <summary>ドキュメントツリーで現在選択している項目の先頭項目がツリービュー内に表示されるように伝達するメソッド</summary>
		private void scrollSelectedFirstItemIntoView()
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.scrollSelectedFirstItemIntoView");
				DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
				IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				if (0 < selectedIndexes.Count)
				{
					object targetItem = null;

					// The first selected item is the one with the smallest index. Nothing happens
					// when no item is found or the view has not supplied an executable
					// BringIntoViewCommand.
					int targetIndex = selectedIndexes.Min();
					switch (selectedItemType)
					{
						case DtItemType.Document:
							targetItem = Documents.ElementAtOrDefault(targetIndex);
							break;
						case DtItemType.Chapter:
							targetItem = Documents.SelectMany(document => document.Chapters).ElementAtOrDefault(targetIndex);
							break;
						case DtItemType.Page:
							targetItem = Documents.SelectMany(document =>
								document.Chapters.SelectMany(chapter => chapter.Pages)).ElementAtOrDefault(targetIndex);
							break;
						default:
							break;
					}

					if ((null != targetItem) && (null != BringIntoViewCommand) && BringIntoViewCommand.CanExecute(null))
					{
						//ドキュメントを展開し、ページの場合は所属する章も展開する
						expandItems(DtItemType.Document, new List<int>() { 0 }, true);
						// The page's chapter is found from running page counts. Example: chapters
						// with 3 and 2 pages and target page 4 give totals 3 and then 5, so page 4
						// falls in chapter 1, which is expanded before scrolling.
						if (selectedItemType == DtItemType.Page)
                        {
							int pageCount = 0;
							int chapterIndex = 0;
							foreach (CDtTreeViewChapterItemData chapterData in Documents[0].Chapters) {
								pageCount = pageCount + chapterData.Pages.Count;
								if (targetIndex < pageCount)
								{
									expandItems(DtItemType.Chapter, new List<int>() { chapterIndex }, true);
									break;
								}
								++chapterIndex;
							}
						}
						// The command receives the item itself, after its document and, for pages,
						// its chapter have been expanded, so the item is not hidden inside a
						// collapsed parent.
						BringIntoViewCommand.Execute(targetItem);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.scrollSelectedFirstItemIntoView");
			}
		}

		/// <summary>
		/// 全ての章を展開するコマンドの要求を発生させる
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void requestExpandAllChaptersCommandExecute(object i_parameter)
        {
			// Only raises the request through OtherSettings; no tree item is changed here.
			OtherSettings.RequestExpandAllChapters();
		}

		/// <summary>
		/// 全ての章を展開するコマンドの要求を発生できるかどうか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>要求を出せればtrue, 出せなければfalse</returns>
		private bool canRequestExpandAllChaptersCommandExecute(object i_parameter)
        {
			return OtherSettings.CanExpandAllChapters();
		}

		/// <summary>
		/// 全ての章を展開するコマンドの実処理
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void expandAllChaptersCommandExecute(object i_parameter)
        {
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.expandAllChaptersCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				// The document item is expanded first so expanded chapters are listed. Chapter
				// indexes come from each item's Index, and expandItems looks them up by position
				// in the flattened chapter list.
				List<int> targetItemIndexes = new List<int>() { 0 };
				expandItems(DtItemType.Document, targetItemIndexes, true);
				targetItemIndexes = Documents.SelectMany(doc => doc.Chapters.Select(chap => chap.Index)).ToList();
				expandItems(DtItemType.Chapter, targetItemIndexes, true);
            }
            finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.expandAllChaptersCommandExecute");
			}
		}

		/// <summary>
		/// 全ての章を展開するコマンドの実処理ができるか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>処理できればtrue, 処理できなければfalse</returns>
		private bool expandAllChaptersCommandCanExecute(object i_parameter)
		{
			// Uses the same OtherSettings.CanExpandAllChapters check as the request command, so
			// both are enabled together.
			return OtherSettings.CanExpandAllChapters();
		}

		/// <summary>
		/// 全ての章を折りたたむコマンドの要求を発生させる
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void requestFoldAllChaptersCommandExecute(object i_parameter)
		{
			OtherSettings.RequestFoldAllChapters();
		}

		/// <summary>
		/// 全ての章を折りたたむコマンドの要求を発生できるかどうか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>要求を出せればtrue, 出せなければfalse</returns>
		private bool canRequestFoldAllChaptersCommandExecute(object i_parameter)
		{
			return OtherSettings.CanFoldAllChapters();
		}

		/// <summary>
		/// 全ての章を折りたたむコマンドの実処理
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void foldAllChaptersCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.foldAllChaptersCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				List<int> targetItemIndexes = new List<int>() { 0 };
				// Folding also expands the document item, so the folded chapters stay listed under
				// it.
				expandItems(DtItemType.Document, targetItemIndexes, true);
				targetItemIndexes = Documents.SelectMany(doc => doc.Chapters.Select(chap => chap.Index)).ToList();
				expandItems(DtItemType.Chapter, targetItemIndexes, false);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME);
			}
		}

		/// <summary>
		/// 全ての章を折りたたむコマンドの実処理ができるか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>処理できればtrue, 処理できなければfalse</returns>
		private bool foldAllChaptersCommandCanExecute(object i_parameter)
		{
			return OtherSettings.CanFoldAllChapters();
		}

		/// <summary>
		/// 選択している章を展開するコマンドの実処理
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void expandChapterCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.expandChapterCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				DtItemType nowType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
				IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				// Acts only when the selection is made of chapters and is not empty.
				if ((DtItemType.Chapter == nowType) && (0 < selectedIndexes.Count)) {
					expandItems(DtItemType.Document, selectedIndexes, true);
					expandItems(nowType, selectedIndexes, true);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.expandChapterCommandExecute");
			}
		}

		/// <summary>
		/// 選択している章を展開するコマンドの実処理ができるか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>処理できればtrue, 処理できなければfalse</returns>
		private bool expandChapterCommandCanExecute(object i_parameter)
		{
			bool ret = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.expandChapterCommandCanExecute", "Argument1 = {0}", new object[] { i_parameter });
				if (BinderStatusViewModel.IsDocumentTreeVisible())
				{
					DtItemType nowType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
					IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
					if (DtItemType.Chapter == nowType)
					{
						foreach (int selectIndex in selectedIndexes)
						{
							// True when at least one selected chapter has page items, so a
							// selection of empty chapters alone cannot be expanded. Checked only
							// while the tree is visible.
							if (0 < Documents.SelectMany(doc => doc.Chapters.Where(chap => ((chap.Index == selectIndex) && (0 < chap.Pages.Count))).Select(chap => chap.Index)).ToList().Count)
							{
								ret = true;
								break;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.expandChapterCommandCanExecute");
			}
			return ret;
		}

		/// <summary>
		/// 選択している章を折りたたむコマンドの実処理
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void foldChapterCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.foldChapterCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				DtItemType nowType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
				IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				if ((DtItemType.Chapter == nowType) && (0 < selectedIndexes.Count))
				{
					expandItems(DtItemType.Document, selectedIndexes, true);
					expandItems(nowType, selectedIndexes, false);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.foldChapterCommandExecute");
			}
		}

		/// <summary>
		/// 選択している章を折りたたむコマンドの実処理ができるか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>処理できればtrue, 処理できなければfalse</returns>
		private bool foldChapterCommandCanExecute(object i_parameter)
		{
			bool ret = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.foldChapterCommandCanExecute", "Argument1 = {0}", new object[] { i_parameter });
				if (BinderStatusViewModel.IsDocumentTreeVisible())
				{
					DtItemType nowType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
					IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
					if (DtItemType.Chapter == nowType)
					{
						foreach (int selectIndex in selectedIndexes)
						{
							// Same test as expandChapterCommandCanExecute, so expand and fold are
							// enabled under identical conditions.
							if (0 < this.Documents.SelectMany(doc => doc.Chapters.Where(chap => ((chap.Index == selectIndex) && (0 < chap.Pages.Count))).Select(chap => chap.Index)).ToList().Count)
							{
								ret = true;
								break;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.foldChapterCommandCanExecute");
			}
			return ret;
		}

		/// <summary>
		/// 章・原稿を展開・折りたたむ処理
		/// </summary>
		/// <param name="i_itemTyep">種類</param>
		/// <param name="i_itemIndexes">適用先インデックス</param>
		/// <param name="i_isExpanded">展開かどうか</param>
		void expandItems(DtItemType i_itemTyep, IList<int> i_itemIndexes, bool i_isExpanded)
        {
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.expandItems", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_itemTyep, i_itemIndexes, i_isExpanded });
				// An empty index list does nothing. Document and chapter items are addressed by
				// position in Documents or in the chapter list flattened over all documents, and
				// indexes past the end are skipped by ElementAtOrDefault.
				if (0 < i_itemIndexes.Count) {

					IEnumerable<object> dataSource = null;
					switch (i_itemTyep)
					{
						case DtItemType.Document:
							dataSource = Documents;
							break;
						case DtItemType.Chapter:
							dataSource = Documents.SelectMany(document => document.Chapters);
							break;
						default:
							break;
					}

					foreach (int itemIndex in i_itemIndexes)
					{
						object item = dataSource.ElementAtOrDefault(itemIndex);
						if (null != item)
						{
							switch (i_itemTyep)
							{
								case DtItemType.Document:
									CDtTreeViewDocumentItemData docItem = item as CDtTreeViewDocumentItemData;
									if (null != docItem)
									{
										docItem.IsExpanded = i_isExpanded;
									}
									break;
								case DtItemType.Chapter:
									CDtTreeViewChapterItemData chapterDocItem = item as CDtTreeViewChapterItemData;
									if (null != chapterDocItem)
									{
										chapterDocItem.IsExpanded = i_isExpanded;
									}
									break;
								default:
									break;
							}
							
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.expandItems");
			}
        }

		/// <summary>
		/// ドキュメントの全選択を実行するコマンド
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void selectDocumentAllCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.selectDocumentAllCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				// Delegates to OtherSettings; no tree item is changed here.
				m_binderViewModelComponent.OtherSettings.SelectDocumentAll();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.selectDocumentAllCommandExecute");
			}
		}

		/// <summary>
		/// ページを分割するコメンド
		/// </summary>
		/// <param name="i_parameter"></param>
		private void dividePagesCommandExecute(object i_parameter)
        {
			// Forwarded to the document edit element with the parameter unchanged.
			m_binderViewModelComponent.DocumentEdit.DividePages(i_parameter);
		}

		/// <summary>
		/// ページを分割するコマンドのcanExecute
		/// </summary>
		/// <param name="i_parameter"></param>
		/// <returns></returns>
		private bool canDividePagesCommandExecute(object i_parameter)
        {
			return m_binderViewModelComponent.DocumentEdit.CanDividePages(i_parameter);
		}

		/// <summary>
		/// 章を挿入するメソッドを実行するコマンド
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void createChapterCommandExecute(object i_parameter)
        {
			m_binderViewModelComponent.DocumentEdit.CreateChapter(i_parameter);
		}

		/// <summary>
		/// 章を挿入するメソッドを実行可能かどうか
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>コマンドが実行できるかどうか</returns>
		private bool canCreateChapterCommandExecute(object i_parameter)
        {
			return m_binderViewModelComponent.DocumentEdit.CanCreateChapter(i_parameter);
		}

		/// <summary>
		/// 章をリネームするコメンド
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		private void beginRenameChapterCommandExecute(object i_parameter)
		{
			// Passes false to the edit element; the command parameter is not used.
			DocumentEdit.BeginRenameChapter(false);
		}

		/// <summary>
		/// 章をリネームするコメンドが実行可能かどうか
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		/// <returns>変更できるとき：true 変更できないとき：false</returns>
		private bool canBeginRenameChapterCommandExecute(object i_parameter)
		{
			bool? canBeginRenameChapter = null;

			//リネーム中にctrlキーが押された場合は、リネームコマンドを実行させない
			if (null != i_parameter)
			{
				bool isCtrlDown = false;
				// The parameter is read as a Ctrl-down flag when its text parses as a boolean.
				// Example: True while a chapter is being renamed returns false. An unparseable or
				// false parameter falls through to DocumentEdit.CanBeginRenameChapter.
				bool tryParse = bool.TryParse(i_parameter.ToString(), out isCtrlDown);
				if (tryParse)
				{
					if (isCtrlDown && DocumentEdit.IsChapterRenaming)
					{
						canBeginRenameChapter = false;
					}
				}
			}

			if (null == canBeginRenameChapter)
			{
				canBeginRenameChapter = DocumentEdit.CanBeginRenameChapter(i_parameter);
			}

			return (bool)canBeginRenameChapter;
		}

		/// <summary>名前編集する時の処理</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void beginEditChapterNameCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.beginEditChapterNameCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				IList<int> selectedItemIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
				if (1 == selectedItemIndexes.Count)
				{
					DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
					if (selectedItemType == DtItemType.Chapter)
					{
						CDtTreeViewChapterItemData processItemData =
							getTreeViewItemData(selectedItemType, selectedItemIndexes[0]) as CDtTreeViewChapterItemData;
						// Name is switched from the numbered display text to the raw chapter name
						// for the edit. editChapterNameCompletedCommandExecute rebuilds the
						// display form when the text did not change.
						processItemData.Name = processItemData.ChapterName;
						processItemData.IsEditing = true;

						BinderStatusViewModel.GetSelectionEditor().NotifyUnchanged(DtSelectionTrigger.DocumentTree);
					}
				}
			}
			catch (OutOfMemoryException Err) {
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			}catch(CDtRestoreImpossibleException Err){
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			} catch (CDtStatusInconsistentException Err) {
				CDtDefines.Logger.LogErrorException(Err);
				throw;
			} catch (System.Exception Err){
				CDtDefines.Logger.LogErrorException(Err);
				// JOBが詰まらないために描画更新許可を与える
				BinderStatusViewModel.CommonStatusViewModel.CanUpdateView = true; 
				// エラー表示
				CDtDocumentEditProcessor.HandleEditingException(
						"MG_BND_0076", Err, CDtDefines.DtErrorCode.RenameChapterError);
					return;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.beginEditChapterNameCommandExecute");
			}
		}

		/// <summary>名前編集する時の判定処理</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>章名編集ができる状態であればTrue,できない状態であればFalse</returns>
		private bool canBeginEditChapterNameCommandExecute(object i_parameter)
		{
			bool canBeginRenameChapter = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.canBeginEditChapterNameCommandExecute", "Argument1 = {0}", new object[] { i_parameter });
				// バインダー編集モードで、作業ペインの初期化が可能な状態で、ドキュメントツリー画面が表示されている場合のみ判定する
				if (BinderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
					 && BinderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
					 && BinderStatusViewModel.IsDocumentTreeVisible())
				{
					// Reached only in Binder edit mode, once the work pane can be initialized and
					// while the tree is visible. The edit processor then decides from the selected
					// indexes and type. Any exception counts as not allowed.
					IList<int> selectedIndexes = BinderStatusViewModel.GetDocumentTreeSelectedIndexes();
					if (0 < selectedIndexes.Count)
					{
						DtItemType selectedItemType = BinderStatusViewModel.GetDocumentTreeSelectedItemType();
						canBeginRenameChapter = BinderStatusViewModel.GetDocumentEditProcessor().CanRenameChapter(
							selectedIndexes, selectedItemType);

					}
				}
			}
			catch (Exception ex1)
			{
				CDtDefines.Logger.LogErrorException(ex1);
				canBeginRenameChapter = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.canBeginEditChapterNameCommandExecute", "Return = {0}", new object[] { canBeginRenameChapter });
			}

			return canBeginRenameChapter;
		}

		/// <summary>章設定コマンドのメソッド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void settingsChapterCommandExecute(object i_parameter)
        {
			// Forwarded unchanged to the chapter print-settings element's command.
			m_binderViewModelComponent.ChapterPrintSettings.ChangeChapterPrintSettingsCommand.Execute(i_parameter);
        }

		/// <summary>章設定コマンドのメソッドが実行できるかどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>章設定の実行が可能であればTrue,不可能であればFalse</returns>
		private bool canSettingsChapterCommandExecute(object i_parameter)
        {
			return m_binderViewModelComponent.ChapterPrintSettings.ChangeChapterPrintSettingsCommand.CanExecute(i_parameter);
		}

		/// <summary>ディスプレイスコープ上のメニューのモノカラーモードを開く時に実行される</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void openedPageColorModeCommandExecute(object i_parameter)
        {
			// Forwarded unchanged to the page print-settings element, as are the other page menu
			// and print-setting handlers below.
			m_binderViewModelComponent.PagePrintSettings.OpenedPageColorModeCommand.Execute(i_parameter);
		}

		/// <summary>
		/// 給紙カセットを開く時に実行されるコマンド
		/// </summary>
		/// <param name="i_parameter"></param>
		private void openedPagePaperSourceCommandExecute(object i_parameter)
		{
			m_binderViewModelComponent.PagePrintSettings.OpenedPagePaperSourceCommand.Execute(i_parameter);
		}

		/// <summary>ディスプレイスコープ上のメニューのメニューの表示イベントしたトリガのコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void openedPageTopMenuCommandExecute(object i_parameter)
		{
			// After the element handles the menu opening, its page scaling state is copied into
			// PageScaling so the tree's menu binding reflects it.
			m_binderViewModelComponent.PagePrintSettings.OpenedPageTopMenuCommand.Execute(i_parameter);
			//部分拡大の状態をドキュメントツリー側に格納する
			PageScaling = m_binderViewModelComponent.PagePrintSettings.GetPageScaling();
		}

		/// <summary>着色モードを変更するコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void setPageColorModeCommandExecute(object i_parameter)
        {
			m_binderViewModelComponent.PagePrintSettings.PageColorModeCommand.Execute(i_parameter);
        }

		/// <summary>ディスプレイスコープ上のメニューのモノカラーモードを開く時に実行されるコマンドが実行可能かどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行可能ならtrue, 不可能ならfalse</returns>
		private bool setPageColorModeCommandCanExecute(object i_parameter)
        {
			bool result = false;
			try
			{
				// An exception from the element's can-execute is treated as false, here and in the
				// other page print-setting can-execute methods below.
				result = m_binderViewModelComponent.PagePrintSettings.PageColorModeCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// 給紙カセットを変更するコマンド
		/// </summary>
		/// <param name="i_parameter"></param>
		private void setPagePaperSourceCommandExecute(object i_parameter)
		{
			m_binderViewModelComponent.PagePrintSettings.PagePaperSourceCommand.Execute(i_parameter);
		}

		/// <summary>
		/// 給紙カセットを変更するコマンド
		/// </summary>
		/// <param name="i_parameter"></param>
		private bool setPagePaperSourceCommandCanExecute(object i_parameter)
		{
			bool result = false;
			try
			{
				result = m_binderViewModelComponent.PagePrintSettings.PagePaperSourceCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}


		/// <summary>ウォーターマーク印刷方法を除外指定/除外解除指定を行うコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void excludeWatermarkCommandExecute(object i_parameter)
        {
			m_binderViewModelComponent.PagePrintSettings.PageWatermarkCommand.Execute(i_parameter);
        }

		/// <summary>ウォーターマーク印刷方法を除外指定/除外解除指定を行うコマンドが実行可能かどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行可能ならtrue, 不可能ならfalse</returns>
		private bool excludeWatermarkCommandCanExecute(object i_parameter)
        {
			bool result = false;
			try
			{
				result = m_binderViewModelComponent.PagePrintSettings.PageWatermarkCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>ヘッダーフッター印刷方法を除外指定/除外解除指定を行うコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void excludeHeaderFooterCommandExecute(object i_parameter)
        {
			m_binderViewModelComponent.PagePrintSettings.PageHeaderFooterCommand.Execute(i_parameter);
		}

		/// <summary>ヘッダーフッター印刷方法を除外指定/除外解除指定を行うコマンドが実行可能かどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行可能ならtrue, 不可能ならfalse</returns>
		private bool excludeHeaderFooterCommandCanExecute(object i_parameter)
        {
			bool result = false;
			try
			{
				result = m_binderViewModelComponent.PagePrintSettings.PageHeaderFooterCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>印刷設定を変更するコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void excludeChangePagePrintSettingsCommandExecute(object i_parameter)
        {
			m_binderViewModelComponent.PagePrintSettings.ChangePagePrintSettingsCommand.Execute(i_parameter);
		}

		/// <summary>印刷設定を変更するコマンドが実行可能かどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行可能ならtrue, 不可能ならfalse</returns>
		private bool excludeChangePagePrintSettingsCommandCanExecute(object i_parameter)
        {
			bool result = false;
			try
			{
				result = m_binderViewModelComponent.PagePrintSettings.ChangePagePrintSettingsCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>レイアウトのオブジェクトをマージするコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void mergeObjectLayoutExecute(object i_parameter)
        {
			m_binderViewModelComponent.DocumentEdit.MergeObjectLayout(i_parameter);
		}

		/// <summary>レイアウトのオブジェクトをマージするコマンドが実行できるるかどうか</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行できるならtrue, 不可能ならfalse</returns>
		private bool canMergeObjectLayoutExecute(object i_parameter)
        {
			return m_binderViewModelComponent.DocumentEdit.CanMergeObjectLayout(i_parameter);
		}

		/// <summary>ページ拡大印刷を切り替えるコマンドのExecute</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void pageScalingCommandExecute(object i_parameter)
		{
			m_binderViewModelComponent.PagePrintSettings.PageScalingCommand.Execute(i_parameter);
		}

		/// <summary>ページ拡大印刷を切り替えるコマンドのCanExecute</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>実行できるならtrue, 不可能ならfalse</returns>
		private bool pageScalingCommandCanExecute(object i_parameter)
		{
			bool result = false;
			try
			{
				result = m_binderViewModelComponent.PagePrintSettings.PageScalingCommand.CanExecute(i_parameter);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>選択状態変更イベントハンドラ</summary>
		/// <param name="i_sender">イベント送信者</param>
		/// <param name="i_args">選択状態変更イベントの引数</param>
		private void selectionChangedEventHandler(object i_sender, CDtSelectionChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.selectionChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

				bool applySelectionMethodRequired = false;

				CDtSelectionChangedEventArgs.CDtDocumentTreeChangedData changedData = i_args.DocumentTreeChangedData;
				// Selected flags are changed only when indexes were added or removed or the
				// selected item type changed.
				if ((0 < changedData.AddedIndexes.Count) || (0 < changedData.RemovedIndexes.Count) || (changedData.IsItemTypeChanged))
				{
					applySelectionMethodRequired = true;
				}

				if (applySelectionMethodRequired)
				{
					applySelection(changedData);
				}

				// Scrolling into view happens only for selection changes started outside the tree,
				// so selecting an item in the tree itself does not move the scroll position.
				if (DtSelectionTrigger.DocumentTree != i_args.Trigger)
				{
					scrollSelectedFirstItemIntoView();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.selectionChangedEventHandler");
			}
		}

		/// <summary>フォーカス要求イベントハンドラ</summary>
		/// <param name="i_sender">イベント送信者</param>
		/// <param name="i_args">フォーカス要求イベントの引数</param>
		private void focusRequestedEventHandler(object i_sender, CDtFocusRequestedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.focusRequestedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

				if (null != i_args)
				{
					// Handled only for requests aimed at the document tree, and only once the view
					// has supplied SetKeyboardFocusCommand. Before focus is initialized, the
					// request is stored with ReserveInitializeFocus instead of being applied.
					if (i_args.ViewType.Equals(DtViewType.DocumentTree) && (null != SetKeyboardFocusCommand))
					{
						CDtItemData itemData = getTreeViewItemData(i_args.TypeIndexPair.ItemType, i_args.TypeIndexPair.Index);
						if (BinderStatusViewModel.IsInitializedFocus)
						{
							if (SetKeyboardFocusCommand.CanExecute(itemData))
							{
								SetKeyboardFocusCommand.Execute(itemData);
							}
						}
						else
						{
							BinderStatusViewModel.ReserveInitializeFocus(i_args);
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.focusRequestedEventHandler");
			}
		}

		/// <summary>ドラッグ操作でマウスが有効ターゲット領域に入っているか、領域内のコントロール上で移動した時に
		/// ドラッグ操作中のデータや、カーソル位置から、対象となるリストの操作対象となる情報とデータを取得する</summary>
		/// <param name="i_args">ドラッグ操作のデータ</param>
		/// <returns>ドロップ先に関する情報</returns>
		private CDtDestinationInformation getDestinationInformation(DragEventArgs i_args)
		{
			CDtDestinationInformation destinationInformation = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getDestinationInformation", "Argument1 = {0}", new object[] { i_args });

				if (null == i_args)
				{
					throw new ArgumentNullException("i_args");
				}

				// ドロップターゲットのTreeViewを取得
				CDtDocumentTreeView treeView = i_args.Source as CDtDocumentTreeView;
                if (null != treeView)
                {
					Tuple<CDtItemData, bool> dropData = null;

					// Returns null when the event source is not the document tree view. Inside the
					// tree the item under the pointer decides the destination; outside it the end
					// of the tree is used.
					if (!treeView.IsOutsideOfTreeArea(i_args.GetPosition(treeView)))
					{
						//マウスがTreeViewの領域内の場合
						dropData = getDropDestinationInsideOfTreeView(i_args);
					}
					else
					{
						//マウスがTreeViewの領域外の場合
						dropData = getDropDestinationOutsideOfTreeView(i_args);
					}

					//ドロップの許容情報を作成
					CDtItemData destinationItemData = null;
					bool isUp = false;
					if (null != dropData)
					{
						destinationItemData = dropData.Item1;
						isUp = dropData.Item2;
					}

					//ドロップを許容するかどうか
					bool canDrop = false;
					// canDrop starts from CanImport. Import files keep it, reorder data is checked
					// against the destination by the analyzer, and other formats keep the
					// CanImport result; dragEnter and dragOver set None for those formats anyway.
					canDrop = BinderStatusViewModel.CommonStatusViewModel.CanImport();

					if (canDrop)
					{
						if (CDtBaseImportProcessor.CanImportFile(i_args.Data))
						{
							canDrop = true;
						}
						else if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_args.Data))
						{
							// The after-target flag is the negation of IsUp, so a drop in the
							// lower part of an item goes after it.
							CDtDocumentItemDragInformation information = createDragInformation(
								i_args, destinationItemData, !isUp, BinderStatusViewModel.Utility);

							canDrop = CDtDocumentItemDragDataAnalyzer.CanDrop(BinderStatusViewModel, information, false);
						}
					}

					//ドロップ先情報を作成
					destinationInformation = new CDtDestinationInformation();
					destinationInformation.DestinationItemData = destinationItemData;
					destinationInformation.IsUp = isUp;
					destinationInformation.CanDrop = canDrop;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getDestinationInformation", "Return = {0}", new object[] { destinationInformation });
			}

			return destinationInformation;
		}

		/// <summary>ドロップ先の情報を取得する処理(TreeView内でのドロップ時)</summary>
		/// <param name="i_args">ドラッグ操作のデータ</param>
		/// <returns>ドロップ先に関する情報</returns>
		private Tuple<CDtItemData, bool> getDropDestinationInsideOfTreeView(DragEventArgs i_args)
		{
			Tuple<CDtItemData, bool> destinationInformation = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getDropDestinationInsideOfTreeView", "Argument1 = {0}", new object[] { i_args });

				if (null == i_args)
				{
					throw new ArgumentNullException("i_args");
				}

				CDtItemData destinationItemData = null;
				bool isUp = false;
				CDtDocumentTreeView treeView = i_args.Source as CDtDocumentTreeView;
                if (null != treeView)
				{
					Point mousePosition = i_args.GetPosition(treeView);
					//マウス位置が存在しているコントロール
					FrameworkElement hitElement = treeView.InputHitTest(mousePosition) as FrameworkElement;

					//マウス位置が存在しているコントロールがある場合
					if (null != hitElement)
					{
						bool isImportPage = false;
						// Reorder drags may target any item. File imports target only chapter
						// items, so a page or document under the pointer gives no direct
						// destination.
						if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_args.Data))
						{
							destinationItemData = hitElement.DataContext as CDtItemData;
						}
						else if (CDtBaseImportProcessor.CanImportFile(i_args.Data))
						{
							//ドロップ対象が章リスト
							destinationItemData = hitElement.DataContext as CDtTreeViewChapterItemData;
							isImportPage = true;
						}

						if (null != destinationItemData)
						{
							// IsUp comes from where the pointer sits within the item's container.
							// When no container is returned, IsUp stays false.
							TreeViewItem resolveItem = treeView.GetContainerFromItem(destinationItemData);
							if (null != resolveItem)
							{
								isUp = treeView.IsPositionUpsideOfItem(
										resolveItem, i_args.GetPosition(resolveItem));
							}
						}
						else
						{
							//DataContextから取得できなかった場合はマウス位置からContainerの取得を試みる
							Type itemType = null;
							if (isImportPage)
							{
								//取り込み時
								itemType = typeof(CDtTreeViewChapterItemData);
							}
							else if (CDtDocumentItemDragDataAnalyzer.GetSourceItemType(i_args.Data) == DtItemType.Chapter)
							{
								//ドラッグアンドドロップでの章移動時
								itemType = typeof(CDtTreeViewChapterItemData);
							}
							// When the hit element's data gives no destination, the container
							// under the pointer is searched, restricted to chapter items for
							// imports and chapter moves, and a found container means after it. If
							// none is found, the first chapter, or the document item when no type
							// applies, is used with IsUp true, meaning before it.
							TreeViewItem hitItem = treeView.GetContainerFromMousePosition(mousePosition, itemType);
							if (null != hitItem)
							{
								destinationItemData = hitItem.DataContext as CDtItemData;
								isUp = false;
							}
							else
							{
								//ドラッグ先が見つからない場合は先頭の項目を対象にする
								if (null != itemType)
								{
									destinationItemData = getTreeViewItemData(DtItemType.Chapter, 0);
								}
								else
								{
									destinationItemData = getTreeViewItemData(DtItemType.Document, 0);
								}
								isUp = true;
							}
						}

						if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_args.Data))
						{
							// ドラッグ対象がページでドラッグ先が章の場合のみ処理する
							CDtTreeViewChapterItemData destinationChapterItem = destinationItemData as CDtTreeViewChapterItemData;
							// A page dragged onto a chapter is redirected to a page position, and
							// the chapters involved are expanded. Upper part of chapter 2: after
							// the last page of chapter 1, or after chapter 1 itself when it is
							// empty. Lower part: before the first page of chapter 2 when it has
							// pages. Upper part of chapter 0 keeps chapter 0.
							if ((null != destinationChapterItem)
								&& (CDtDocumentItemDragDataAnalyzer.GetSourceItemType(i_args.Data) == DtItemType.Page))
							{
								// ドラッグ先の章が閉じている場合は章を開いておく
								if (!destinationChapterItem.IsExpanded)
								{
									destinationChapterItem.IsExpanded = true;
								}
								if (isUp)
								{
									// ドロップ先の章のＩｎｄｅｘから１つ手前の章を取得し、章のリストを開いて、一番後ろのページにセットする
									if (0 < destinationChapterItem.Index)
									{
										CDtTreeViewChapterItemData beforeChapterData
															= getTreeViewItemData(DtItemType.Chapter, destinationChapterItem.Index - 1) as CDtTreeViewChapterItemData;
										if (null != beforeChapterData)
										{
											if (!beforeChapterData.IsExpanded)
											{
												beforeChapterData.IsExpanded = true;
											}
											if (0 < beforeChapterData.Pages.Count)
											{
												destinationItemData = beforeChapterData.Pages.LastOrDefault();
												isUp = false;
											}
											else
											{
												destinationItemData = beforeChapterData;
												isUp = false;
											}
										}
									}
								}
								else
								{
									// ドロップ先がページが存在する章の場合、章のリストを開いて、一番前のページにセットする
									if (0 < destinationChapterItem.Pages.Count)
									{
										destinationItemData = destinationChapterItem.Pages[0];
										isUp = true;
									}
								}
							}
						}
					}
				}

				if (null != destinationItemData)
				{
					destinationInformation = Tuple.Create(destinationItemData, isUp);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getDropDestinationInsideOfTreeView", "Return = {0}", new object[] { destinationInformation });
			}

			return destinationInformation;
		}

		/// <summary>ドロップ先の情報を取得する処理(TreeViewの外でドロップ時)</summary>
		/// <param name="i_args">ドラッグ操作のデータ</param>
		/// <returns>ドロップ先に関する情報</returns>
		private Tuple<CDtItemData, bool> getDropDestinationOutsideOfTreeView(DragEventArgs i_args)
		{
			//ツリービューの外で操作がされた時TreeViewの最後にデータを挿入する
			Tuple<CDtItemData, bool> destinationInformation = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getDropDestinationOutsideOfTreeView", "Argument1 = {0}", new object[] { i_args });

				if (null == i_args)
				{
					throw new ArgumentNullException("i_args");
				}

				CDtItemData destinationItemData = null;
				bool isUp = false;

				// Every outside destination uses IsUp false, meaning after the item, and nothing
				// is returned when there are no chapters. Imports, documents and chapters go after
				// the last chapter. Pages go after the last page of the last chapter, or after the
				// last chapter when it is empty or folded during DragOver.
				if (0 < Documents.Count)
				{
					CDtTreeViewChapterItemData lastChapter = Documents[0].Chapters.LastOrDefault();
					if (null != lastChapter)
					{
						if (CDtBaseImportProcessor.CanImportFile(i_args.Data))
						{
							//取り込み可能なファイルの場合は最後の章を対象にする
							destinationItemData = lastChapter;
						}
						else if (CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData(i_args.Data))
						{
							// ドラッグ元アイテムの種類により、挿入先を変える
							DtItemType sourceItemType = CDtDocumentItemDragDataAnalyzer.GetSourceItemType(i_args.Data);
							if ((DtItemType.Document == sourceItemType) || (DtItemType.Chapter == sourceItemType))
							{
								// 「ドキュメント」「章」情報の場合は、章一覧の最後の章位置に移動する
								destinationItemData = lastChapter;
							}
							else if (DtItemType.Page == sourceItemType)
							{
								// The folded-chapter case applies only to DragOver events, so an
								// actual drop still lands after the last page.
								if (i_args.RoutedEvent.Name.Equals(System.Windows.DragDrop.DragOverEvent.Name)
									&& (!lastChapter.IsExpanded))
								{
									// ドラッグ中で最後の章が閉じている場合は、章を挿入先にする
									destinationItemData = lastChapter;
								}
								else
								{
									// それ以外は最後の章の最後のページを挿入先にする
									CDtTreeViewPageItemData lastPage = lastChapter.Pages.LastOrDefault();
									if (null != lastPage)
									{
										destinationItemData = lastPage;
									}
									else
									{
										destinationItemData = lastChapter;
									}
								}
							}
						}
					}
				}

				if (null != destinationItemData)
				{
					destinationInformation = Tuple.Create(destinationItemData, isUp);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getDropDestinationOutsideOfTreeView", "Return = {0}", new object[] { destinationInformation });
			}

			return destinationInformation;
		}

		/// <summary>全ての章の章IDに対する展開状態を取得する</summary>
		/// <returns>章IDに対する展開状態を持ったディクショナリ</returns>
		private Dictionary<uint, bool> getAllChapterExpansionState()
        {
			Dictionary<uint, bool> ret = null;

			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getAllChapterExpansionState");
				ret = new Dictionary<uint, bool>();
				// Keyed by ChapterID from the first document. Dictionary.Add throws on a repeated
				// key, so IDs must be unique within the document. An empty chapter list gives an
				// empty dictionary.
				if ((null != Documents[0]) && (0 < Documents[0].Chapters.Count)) {
					foreach (CDtTreeViewChapterItemData chapterData in Documents[0].Chapters)
					{
						ret.Add(chapterData.ChapterID, chapterData.IsExpanded);
					}
				}
			}
			finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getAllChapterExpansionState", "Return = {0}", new object[] { ret });
			}

			return ret;
        }

		/// <summary>現在の章の展開状態を取得する</summary>
		/// <returns>章の展開状態</returns>
		private CDtExpansionState getExpansionState()
        {
			CDtExpansionState ret = null;
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getExpansionState");
				// Null for an empty tree; DisposeOfData then keeps its earlier cache.
				if ((null != Documents) && (0 < Documents.Count))
                {
					ret = new CDtExpansionState();
					ret.IsDocumentExpanded = Documents[0].IsExpanded;
					ret.ChapterState = getAllChapterExpansionState();
                }
			}
			finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getExpansionState", "Return = {0}", new object[] { ret });
			}
			return ret;
        }

		/// <summary>すべての章に対して展開状態を設定する</summary>
		/// <param name="i_expansionState">各章の章IDに対する展開状態</param>
		private void setAllChapterExpansionState(Dictionary<uint, bool> i_expansionState)
        {
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.setAllChapterExpansionState", "Argument1 = {0}", new object[] { i_expansionState });

				bool isDefaultExpanded = false;
				// A null or empty map means every chapter is expanded. Otherwise known IDs get
				// their saved state and chapters with new IDs are expanded. Example: saved {7:
				// false} with chapters of IDs 7 and 9 ends with 7 folded and 9 expanded.
				if ((null == i_expansionState) || (0 == i_expansionState.Count))
                {
					isDefaultExpanded = true;
                }

				if ((null != Documents[0]) && (0 < Documents[0].Chapters.Count))
				{
					foreach (CDtTreeViewChapterItemData chapterData in Documents[0].Chapters)
					{
						if (!isDefaultExpanded)
						{
							if (i_expansionState.ContainsKey(chapterData.ChapterID))
							{
								chapterData.IsExpanded = i_expansionState[chapterData.ChapterID];
							}
							else
							{
								chapterData.IsExpanded = true;
							}
						}
						else
						{
							chapterData.IsExpanded = true;
						}
					}
				}
			}
			finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.setAllChapterExpansionState");
			}
        }

		/// <summary>展開状態を設定</summary>
		/// <param name="i_expansionState">章関連の展開状態</param>
		private void setExpansionState(CDtExpansionState i_expansionState)
        {
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.setExpansionState", "Argument1 = {0}", new object[] { i_expansionState });
				
				// With no saved state the document defaults to expanded, matching the all-expanded
				// chapter default.
				bool docExpandState = true;
				Dictionary<uint, bool> chapterState = null;
				if (null != i_expansionState)
                {
					docExpandState = i_expansionState.IsDocumentExpanded;
					chapterState = i_expansionState.ChapterState;
                }

				if ((null != Documents) && (0 < Documents.Count))
                {
					// Only the first document item's expansion is restored.
					Documents[0].IsExpanded = docExpandState;
                }

				setAllChapterExpansionState(chapterState);
			}
			finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.setExpansionState");
			}
        }

		/// <summary>章の可視情報が変更した時に実行される処理</summary>
		/// <param name="i_parameter">操作対象の要素情報</param>
		private void chapterVisibleChanged(object i_parameter)
        {
			try
            {
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.chapterVisibleChanged", "Argument1 = {0}", new object[] { i_parameter });
				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}
				CDtEditableTextBlock textBlock = i_parameter as CDtEditableTextBlock;
				// Only a CDtEditableTextBlock in editing state triggers the commit.
				// FixEditChapterName then finds the chapter from the current selection rather than
				// from this text block.
				if ((null != textBlock) && textBlock.IsEditing)
				{
					//名前編集中の場合のみ編集を確定する
					FixEditChapterName();
				}
            }
            finally
            {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.chapterVisibleChanged");
            }
        }

		/// <summary>ドラッグ＆ドロップ情報を作成する</summary>
		/// <param name="i_dragEventArgs">ドラッグ＆ドロップのイベント引数</param>
		/// <param name="i_targetItemData">ドロップ先アイテム</param>
		/// <param name="i_isAfterTarget">ドロップ先アイテムよりも後にドロップするかどうか</param>
		/// <param name="i_utility">互換ライブラリ全てのｸﾗｽのｲﾝｽﾀﾝｽをﾌﾟﾛﾊﾟﾃｨで持つﾕｰﾃｨﾘﾃｨｸﾗｽのｵﾌﾞｼﾞｪｸﾄ。</param>
		/// <returns>ドラッグ＆ドロップ情報</returns>
		private static CDtDocumentItemDragInformation createDragInformation(
			DragEventArgs i_dragEventArgs, CDtItemData i_targetItemData, bool i_isAfterTarget,
			CDtUtility i_utility)
		{
			CDtDocumentItemDragInformation dragInformation = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.createDragInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_dragEventArgs, i_targetItemData, i_isAfterTarget, i_utility });

				// With no target item the type is None and the index -1. Drop effects are computed
				// afresh from the event args here, separately from any Effects value already set
				// on them.
				DtItemType targetItemType = DtItemType.None;
				int targetItemIndex = -1;
				if (null != i_targetItemData)
				{
					Tuple<DtItemType, int> itemData = getItemTypeData(i_targetItemData);
					targetItemType = itemData.Item1;
					targetItemIndex = itemData.Item2;
				}
				DragDropEffects dragDropEffects
					= CDtDocumentItemDragDataAnalyzer.GetDropEffects(i_dragEventArgs, i_utility);

				dragInformation = new CDtDocumentItemDragInformation();
				dragInformation.DragData = i_dragEventArgs.Data;
				dragInformation.TargetItemType = targetItemType;
				dragInformation.TargetItemIndex = targetItemIndex;
				dragInformation.IsDropToAfterTarget = i_isAfterTarget;
				dragInformation.TargetDropEffects = dragDropEffects;
				dragInformation.TargetTreeViewItemData = i_targetItemData;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.createDragInformation", "Return = {0}", new object[] { dragInformation });
			}

			return dragInformation;
		}

		/// <summary>文書ツリービューで取得したデータから、要素の種類と、章・ページのインデックスを取得する</summary>
		/// <param name="i_treeItemData">文書ツリビューで取得したデータ</param>
		/// <returns>要素の種類とインデックス</returns>
		private static Tuple<DtItemType, int> getItemTypeData(CDtItemData i_treeItemData)
		{
			Tuple<DtItemType, int> typeData = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.getItemTypeData", "Argument1 = {0}", new object[] { i_treeItemData });

				DtItemType itemType = DtItemType.None;
				int index = -1;

				if (null != i_treeItemData)
				{
					// Types are compared exactly, so a subclass of a tree item type maps to None
					// with index -1. The document always maps to index 0 because the tree holds
					// one document.
					Type type = i_treeItemData.GetType();
					if (type == typeof(CDtTreeViewPageItemData))
					{
						CDtTreeViewPageItemData pageData = i_treeItemData as CDtTreeViewPageItemData;
						itemType = DtItemType.Page;
						index = pageData.Index;
					}
					else if (type == typeof(CDtTreeViewChapterItemData))
					{
						CDtTreeViewChapterItemData chapterData = i_treeItemData as CDtTreeViewChapterItemData;
						itemType = DtItemType.Chapter;
						index = chapterData.Index;
					}
					else if (type == typeof(CDtTreeViewDocumentItemData))
					{
						itemType = DtItemType.Document;
						index = 0;
					}
				}

				typeData = Tuple.Create(itemType, index);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.getItemTypeData", "Return = {0}", new object[] { typeData });
			}

			return typeData;
		}

		/// <summary>ドラッグ元にマウスの制御方法とスクロールの必要性を伝えるコマンド</summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private static void giveFeedbackCommandExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeViewModel.giveFeedbackCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

				if (null == i_parameter)
				{
					throw new ArgumentNullException("i_parameter");
				}

				GiveFeedbackEventArgs giveFeedbackEventArgs 
					= (i_parameter as CDtTriggerActionCommandArgs).EventArgs as GiveFeedbackEventArgs;
                if (null != giveFeedbackEventArgs)
                {
					//ドロップ効果に応じてカーソルを変更する
					giveFeedbackEventArgs.UseDefaultCursors = false;
					// Default cursors are turned off so the cursors come from window resources.
					// Move is tested before Copy, so an effect with both flags shows the move
					// cursor.
					if ((giveFeedbackEventArgs.Effects & DragDropEffects.Move) == DragDropEffects.Move)
					{
						Mouse.SetCursor(CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageMoveCursor") as Cursor);
					}
					else if ((giveFeedbackEventArgs.Effects & DragDropEffects.Copy) == DragDropEffects.Copy)
					{
						Mouse.SetCursor(CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageCopyCursor") as Cursor);
					}
					else if ((giveFeedbackEventArgs.Effects & DragDropEffects.None) == 0)
					{
						Mouse.SetCursor(CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageNoDropCursor") as Cursor);
					}
					else
					{
						Mouse.SetCursor(null);
					}
					//処理はここで終了
					giveFeedbackEventArgs.Handled = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeViewModel.giveFeedbackCommandExecute");
			}
		}
		#endregion

		#region CDtMousePositionData
		/// <summary>マウスの押下状態を保持するクラス</summary>
		internal class CDtMousePositionData
		{
			#region プロパティ
			/// <summary>ドラッグ操作の判定に使用するマウスの押下状態</summary>
			internal Point? MousePosition { get; set; }

			/// <summary>マウス押下時の位置にツリービューのアイテムが存在しているかの状態</summary>
			internal bool IsItemHit { get; set; }
			#endregion

			#region コンストラクタ
			/// <summary>デフォルトコンストラクタ</summary>
			internal CDtMousePositionData()
			{
				// Starts with a position of (0, 0) rather than null. IsItemHit false still keeps
				// previewMouseMoveCommandExecute from starting a drag.
				MousePosition = new Point();
				IsItemHit = false;
			}
			#endregion

			#region メソッド
			/// <summary>ドラッグ(移動)開始準備のマウス押下状態を初期化します。</summary>
			internal void Reset()
			{
				// Same clearing as done inline in cancelDragReadyCommandExecute and
				// dropCommandExecute.
				IsItemHit = false;
				MousePosition = null;
			}
			#endregion

			#region オーバーライドメソッド
			/// <summary>文字列変換メソッド</summary>
			/// <returns>オブジェクトを表現した文字列</returns>
			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Base: ").Append(base.ToString());
				sb.Append(" MousePosition: ").Append(MousePosition);
				sb.Append(" IsItemHit: ").Append(IsItemHit);
				return sb.ToString();
			}
			#endregion
		}
		#endregion //プライベートクラス

		#region CDtDestinationInformation
		/// <summary>ドロップ操作の操作先を表すクラス</summary>
		/// <remarks>ドラッグ&ドロップ操作時のイベント発生時に対象位置を解析して、取得する</remarks>
		private class CDtDestinationInformation
		{
			#region プロパティ
			/// <summary>ドロップした時に基準となるアイテム</summary>
			public CDtItemData DestinationItemData { get; set; }

			/// <summary>基準となるアイテムより、上にドロップするかどうか</summary>
			public bool IsUp { get; set; }

			/// <summary>ドロップ許可が行われているかどうか</summary>
			public bool CanDrop { get; set; }
			#endregion

			#region コンストラクタ
			/// <summary>デフォルトコンストラクタ</summary>
			public CDtDestinationInformation()
            {
				// Defaults mean no destination, placed after it, drop refused.
				// getDestinationInformation sets all three whenever it creates an instance.
				DestinationItemData = null;
				IsUp = false;
				CanDrop = false;
            }
			#endregion

			#region オーバーライドメソッド
			/// <summary>文字列変換メソッド</summary>
			/// <returns>オブジェクトを表現した文字列</returns>
			public override string ToString()
            {
				return string.Format(CultureInfo.CurrentCulture,
					"DestinationItemData : {0} IsUp : {1} CanDrop : {2}", DestinationItemData, IsUp, CanDrop);
            }
			#endregion
		}
		#endregion

		#region CDtExpansionState
		/// <summary>展開状態を扱うクラス</summary>
		private class CDtExpansionState
        {
			#region プロパティ
			/// <summary>ドキュメントの展開状態を表す値</summary>
			public bool IsDocumentExpanded { get; set; }

			/// <summary>章の情報に対する展開状態を表す値</summary>
			public Dictionary<uint, bool> ChapterState { get; set; }
			#endregion

			#region コンストラクタ
			/// <summary> デフォルトコンストラクタ </summary>
			public CDtExpansionState()
            {
				// ChapterState starts as an empty map, which setAllChapterExpansionState treats as
				// expanding every chapter.
				IsDocumentExpanded = false;
				ChapterState = new Dictionary<uint, bool>();
            }
			#endregion

			#region オーバーライドメソッド
			/// <summary>文字列変換メソッド</summary>
			/// <returns>オブジェクトを表現した文字列</returns>
			public override string ToString()
            {
				return string.Format(CultureInfo.CurrentCulture,
					"IsDocumentExpanded : {0} ChapterState : {1}", IsDocumentExpanded, ChapterState);
			}
			#endregion
		}
		#endregion //プライベートクラス

		#region CDtIndexListSet
		/// <summary>章がドキュメントないに存在しているIndexのリストをドキュメント、章、ページの単位を保持するクラス</summary>
		private class CDtIndexListSet
		{
			#region プロパティ
			/// <summary>ドキュメント要素に関するIndex情報を取得</summary>
			internal IList<int> DocumentIndexList { get; private set; }

			/// <summary>章要素に関するIndex情報を取得</summary>
			internal IList<int> ChapterIndexList { get; private set; }

			/// <summary>ページ要素に関するIndex情報を取得</summary>
			internal IList<int> PageIndexList { get; private set; }
			#endregion

			#region コンストラクタ
			/// <summary> デフォルトコンストラクタ </summary>
			internal CDtIndexListSet()
			{
				// Each set gets three new lists, one per item type. AddListSet copies indexes into
				// them, so merged sets do not share list instances.
				DocumentIndexList = new List<int>();
				ChapterIndexList = new List<int>();
				PageIndexList = new List<int>();
			}

			/// <summary>パラメータ付きコンストラクタ</summary>
			/// <param name="i_documentIndexList">ドキュメント要素に関するIndex情報</param>
			/// <param name="i_chapterIndexList">章要素に関するIndex情報</param>
			/// <param name="i_pageIndexList">ページ要素に関するIndex情報</param>
			internal CDtIndexListSet(IList<int> i_documentIndexList, IList<int> i_chapterIndexList, IList<int> i_pageIndexList)
			{
				// Stores the given list objects themselves, so later additions through AddIndex
				// also change the caller's lists.
				DocumentIndexList = i_documentIndexList;
				ChapterIndexList = i_chapterIndexList;
				PageIndexList = i_pageIndexList;
			}
			#endregion

			#region オーバーライドメソッド
			/// <summary>オーバーライドした文字列変換メソッド</summary>
			/// <returns>オブジェクトを表現した文字列</returns>
			public override string ToString()
            {
				StringBuilder sb = new StringBuilder();
				sb.Append("Base: ").Append(base.ToString());
				sb.Append(" DocumentIndexList: ").Append(DocumentIndexList);
				sb.Append(" ChapterIndexList: ").Append(ChapterIndexList);
				sb.Append(" PageIndexList: ").Append(PageIndexList);
				return sb.ToString();
			}
			#endregion

			#region 内部メソッド
			/// <summary>インデックスリストに存在していないインデックスを追加する</summary>
			/// <param name="i_addtionIndex">追加するインデックス</param>
			/// <param name="io_sourceList">追加対象のリスト</param>
			internal static void AddIndex(int i_addtionIndex, IList<int> io_sourceList)
            {
				// Keeps the list free of duplicates, with Contains making each call linear in the
				// list length. A null list is ignored.
				if (null == io_sourceList)
                {
					return;
                }

				if (!io_sourceList.Contains(i_addtionIndex))
				{
					io_sourceList.Add(i_addtionIndex);
				}
            }

			/// <summary>インデックスの追加元データから、インデックスの1つ1つを適切に追加先のリストへ追加するメソッド</summary>
			/// <param name="i_additionList">インデックスの追加元データ</param>
			/// <param name="io_sourceList">追加対象となるインデックスリスト</param>
			internal static void Add(IList<int> i_additionList, IList<int> io_sourceList)
            {
				// Either list being null makes this a no-op. Otherwise each index is added once,
				// in order of first appearance.
				if ((null == io_sourceList) || (null == i_additionList))
                {
					return;
                }

				foreach (int index in i_additionList)
				{
					AddIndex(index, io_sourceList);
				}
            }

			/// <summary>インデックスリストを保持しているデータをこのデータに追加するメソッド</summary>
			/// <param name="i_indexListSet">インデックスリストを保持しているデータ</param>
			internal void AddListSet(CDtIndexListSet i_indexListSet)
            {
				if (null != i_indexListSet)
                {
					// Merges per item type. Existing order is kept because indexes are only
					// appended.
					Add(i_indexListSet.DocumentIndexList, DocumentIndexList);
					Add(i_indexListSet.ChapterIndexList, ChapterIndexList);
					Add(i_indexListSet.PageIndexList, PageIndexList);
                }
            }
			#endregion //メソッド
		}
		#endregion
	}
}
