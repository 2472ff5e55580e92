/*
 * Acts as the view model behind the work pane. It exposes lazily created commands that the view
 * binds to mouse, drag-and-drop, scroll, zoom, focus and print-preview events, and each command
 * forwards to a private handler that reads or changes state held by CDtWorkPaneViewModelBase:
 * SelectionRect, m_mouseLeftButtonDownData, m_deferredScrollData, m_updateVisibleFirstOperation
 * and the zoom fields. A range selection runs in order: DragReady captures the mouse and seeds
 * SelectionRect, then Delta grows it, then Completed applies it or Canceled drops it. A left press
 * on a manuscript page instead sets IsManuscriptPageHit, which is the only way StartDrag becomes
 * executable. The edit commands come from m_editRelayCommands, the print-setting commands forward
 * to m_binderViewModelComponent.PagePrintSettings, and the arrange pass queues deferred work on
 * the dispatcher that the scroll-changed handler later waits for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    // <summary>
    // ワークビューモデルクラスです。
    // </summary>
    internal class CDtWorkPaneViewModel : CDtWorkPaneViewModelBase
    {
        #region 変数定数
        // <summary>
        // クラス名称
        // </summary>
        private const string LOG_CLASS_NAME = "CDtWorkPaneViewModel";

        // <summary>
        // ワークペインエディット関係のコマンド群
        // </summary>
        private CDtWorkPaneEditRelayCommands m_editRelayCommands;

        // <summary>
        // ズーム計算ツーコマンド
        // </summary>
        private CDtIntegrateRelayCommand _activateZoomCalculatorCommand;

        // <summary>
        // 用紙片面の長さ計測コマンド
        // </summary>
        private CDtIntegrateRelayCommand _measureCommand;

        // <summary>
        // プレビュー生成アイテムコマンド
        // </summary>
        private CDtIntegrateRelayCommand _previewGenerateItemsCommand;

        // <summary>
        // 整列動作準備コマンド
        // </summary>
        private CDtIntegrateRelayCommand _arrangeOverrideCommand;

        // <summary>
        // 選択中ステートコマンド
        // </summary>
        private CDtIntegrateRelayCommand _selectingCommand;

        // <summary>
        // ドラッグ準備コマンド
        // </summary>
        private CDtIntegrateRelayCommand _dragReadyCommand;

        // <summary>
        // ドラッグ開始コマンド
        // </summary>
        private CDtIntegrateRelayCommand _startDragCommand;

        // <summary>
        // 範囲選択時のドラッグ継続コマンド
        // </summary>
        private CDtIntegrateRelayCommand _rangeSelectionDragDeltaCommand;

        // <summary>
        // 範囲選択時のドラッグ完了コマンド
        // </summary>
        private CDtIntegrateRelayCommand _rangeSelectionDragCompletedCommand;

        // <summary>
        // 範囲選択時のドラッグ中断コマンド
        // </summary>
        private CDtIntegrateRelayCommand _rangeSelectionDragCanceledCommand;

        // <summary>
        // フォーカス移動要求コマンド
        // </summary>
        private CDtIntegrateRelayCommand _moveToTraversalRequestCommand;

        // <summary>
        // 印刷ページプレビュー要求コマンド
        // </summary>
        private CDtIntegrateRelayCommand _requestPrintPagePreviewCommand;

        // <summary>
        // 遅延スクロール予約コマンド
        // </summary>
        private CDtIntegrateRelayCommand _reserveDeferredScrollCommand;

        // <summary>
        // マウスボタン押下コマンド
        // </summary>
        private CDtIntegrateRelayCommand _previewMouseRightButtonDownCommand;

        // <summary>
        // マウスボタン押下コマンド
        // </summary>
        private CDtIntegrateRelayCommand _previewMouseLeftButtonUpCommand;

        // <summary>
        // マウスボタン押下コマンド
        // </summary>
        private CDtIntegrateRelayCommand _mouseLeftButtonUpCommand;

        // <summary>
        // マウスボタン押下コマンド
        // </summary>
        private CDtIntegrateRelayCommand _mouseRightButtonDownCommand;

        // <summary>
        // マウスホイール回転変更コマンド
        // </summary>
        private CDtIntegrateRelayCommand _previewMouseWheelCommand;

        // <summary>
        // ドラッグ領域進入コマンド
        // </summary>
        private CDtIntegrateRelayCommand _dragEnterCommand;

        // <summary>
        // ドラッグ領域退出コマンド
        // </summary>
        private CDtIntegrateRelayCommand _dragLeaveCommand;

        // <summary>
        // ドラッグ中マウス移動コマンド
        // </summary>
        private CDtIntegrateRelayCommand _dragOverCommand;

        // <summary>
        // ドロップ処理コマンド
        // </summary>
        private CDtIntegrateRelayCommand _dropCommand;

        // <summary>
        // コンテクスト・メニュー表示処理コマンド
        // </summary>
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;

        // <summary>
        // ドラッグ中フィードバック処理コマンド
        // </summary>
        private CDtIntegrateRelayCommand _giveFeedbackCommand;

        // <summary>
        // スクロール変更コマンド
        // </summary>
        private CDtIntegrateRelayCommand _scrollChangedCommand;

        // <summary>
        // 表示倍率モード変更コマンド
        // </summary>
        private CDtIntegrateRelayCommand _zoomModeChangedCommand;

        // <summary>
        // 表示倍率変更コマンド
        // </summary>
        private CDtIntegrateRelayCommand _zoomChangedCommand;

        // <summary>
        // フォーカスオブジェクト変更コマンド
        // </summary>
        private CDtIntegrateRelayCommand _gotKeyboardFocusCommand;

        // <summary>
        // アンド選択コマンド
        // </summary>
        private CDtIntegrateRelayCommand _selectDocumentAllCommand;

        // <summary>
        // 表示されたプリントページの印刷色設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _openedPageColorModeCommand;

        // <summary>
        // 表示されたプリントページの給紙元設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _openedPagePaperSourceCommand;

        // <summary>
        // トップメニューに戻るコマンド
        // </summary>
        private CDtIntegrateRelayCommand _openedPageTopMenuCommand;

        // <summary>
        // プリントページの印刷色設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _pageColorModeCommand;

        // <summary>
        // プリントページの給紙元設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _pagePaperSourceCommand;

        // <summary>
        // 透かしを含まない設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _pageWatermarkCommand;

        // <summary>
        // ヘッダー／フッターを含まない設定コマンド
        // </summary>
        private CDtIntegrateRelayCommand _pageHeaderFooterCommand;

        // <summary>
        // プリントページの印刷カスタマイズの開くコマンド
        // </summary>
        private CDtIntegrateRelayCommand _changePagePrintSettingsCommand;

        // <summary>
        // 縮小印刷コマンド（メイン操作で使用する縮小印刷動作クラス）
        // </summary>
        private bool _pageScaling = false;
        #endregion

        #region プロパティ
        // <summary>
        // 縮小印刷プロパティ(全てのプリント縮小印刷設定と同じ)
        // </summary>
        public bool PageScaling
        {
            get
            {
                return _pageScaling;
            }
            set
            {
                // The equality check makes assigning the current value a no-op, so bindings are
                // only notified when the scaling state actually flips, for example from false to
                // true after the top-menu command refreshes it.
                if (this._pageScaling != value)
                {
                    this._pageScaling = value;
                    // 縮小印刷設定の通知
                    this.NotifyPropertyChanged("PageScaling");
                }
            }
        }

        // <summary>
        // ズーム計算ツールコマンドプロパティ
        // </summary>
        public ICommand ActivateZoomCalculatorCommand
        {
            get
            {
                if (_activateZoomCalculatorCommand == null)
                {
                    // Like every command property here, the command is built on the first read and
                    // cached in its field, so all bindings share one instance. This one has a
                    // CanExecute predicate that blocks it while the zoom calculator is active, and
                    // it passes null where most gated commands pass the common status view model.
                    _activateZoomCalculatorCommand = new CDtIntegrateRelayCommand(new Action<object>(activateZoomCalculatorCommandExecute), new Predicate<object>(activateZoomCalculatorCommandCanExecute), null, false);
                }
                return _activateZoomCalculatorCommand;
            }
        }

        // <summary>
        // 用紙片面の長さ計測コマンドプロパティ
        // </summary>
        public ICommand MeasureCommand
        {
            get
            {
                if (_measureCommand == null)
                {
                    // No CanExecute predicate is supplied. The handler only acts when the
                    // parameter is a Tuple<double, double> and ignores anything else.
                    _measureCommand = new CDtIntegrateRelayCommand(new Action<object>(measureCommandExecute), false);
                }
                return _measureCommand;
            }
        }

        // <summary>
        // プレビュー生成アイテムコマンドプロパティ
        // </summary>
        public ICommand PreviewGenerateItemsCommand
        {
            get
            {
                if (_previewGenerateItemsCommand == null)
                {
                    // The view passes its CDtLayoutPanel as the parameter, and the handler derives
                    // the viewport rectangle from it.
                    _previewGenerateItemsCommand = new CDtIntegrateRelayCommand(new Action<object>(previewGenerateItemsCommandExecute), false);
                }
                return _previewGenerateItemsCommand;
            }
        }

        // <summary>
        // 整列動作進備コマンドプロパティ
        // </summary>
        public ICommand ArrangeOverrideCommand
        {
            get
            {
                if (_arrangeOverrideCommand == null)
                {
                    // This command is what schedules deferred scrolling and the first-visible
                    // update on the dispatcher, so it must fire during layout for
                    // scrollChangedCommandExecute to have anything to wait on.
                    _arrangeOverrideCommand = new CDtIntegrateRelayCommand(new Action<object>(arrangeOverrideCommandExecute), false);
                }
                return _arrangeOverrideCommand;
            }
        }

        // <summary>
        // 選択中ステートコマンドプロパティ
        // </summary>
        public ICommand SelectingCommand
        {
            get
            {
                if (_selectingCommand == null)
                {
                    _selectingCommand = new CDtIntegrateRelayCommand(new Action<object>(selectingCommandExecute), false);
                }
                return _selectingCommand;
            }
        }

        // <summary>
        // ドラッグ準備コマンドプロパティ
        // </summary>
        public ICommand DragReadyCommand
        {
            get
            {
                if (_dragReadyCommand == null)
                {
                    // The gate is dragReadyCommandCanExecute, so a new press cannot start a second
                    // range selection while one is in progress.
                    _dragReadyCommand = new CDtIntegrateRelayCommand(new Action<object>(dragReadyCommandExecute), new Predicate<object>(dragReadyCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel, false);
                }
                return _dragReadyCommand;
            }
        }

        // <summary>
        // ドラッグ開始コマンドプロパティ
        // </summary>
        public ICommand StartDragCommand
        {
            get
            {
                if (_startDragCommand == null)
                {
                    // The gate is startDragCommandCanExecute, which needs the last left press to
                    // have landed on a manuscript page and no range selection to be running.
                    _startDragCommand = new CDtIntegrateRelayCommand(new Action<object>(startDragCommandExecute), new Predicate<object>(startDragCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel, false);
                }
                return _startDragCommand;
            }
        }

        // <summary>
        // 範囲選択時のドラッグ継続コマンドプロパティ
        // </summary>
        public ICommand RangeSelectionDragDeltaCommand
        {
            get
            {
                if (_rangeSelectionDragDeltaCommand == null)
                {
                    // The Delta, Completed and Canceled commands share the
                    // rangeSelectionDragCommandCanExecute predicate, so all three do nothing
                    // unless a range selection is in progress.
                    _rangeSelectionDragDeltaCommand = new CDtIntegrateRelayCommand(new Action<object>(rangeSelectionDragDeltaCommandExecute), new Predicate<object>(rangeSelectionDragCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel, false);
                }
                return _rangeSelectionDragDeltaCommand;
            }
        }

        // <summary>
        // 範囲選択時のドラッグ完了コマンドプロパティ
        // </summary>
        public ICommand RangeSelectionDragCompletedCommand
        {
            get
            {
                if (_rangeSelectionDragCompletedCommand == null)
                {
                    // Unlike its Delta and Canceled siblings, this construction omits the trailing
                    // false argument and uses the constructor's default for it.
                    _rangeSelectionDragCompletedCommand = new CDtIntegrateRelayCommand(new Action<object>(rangeSelectionDragCompletedCommandExecute), new Predicate<object>(rangeSelectionDragCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _rangeSelectionDragCompletedCommand;
            }
        }

        // <summary>
        // 範囲選択時の中断コマンドプロパティ
        // </summary>
        public ICommand RangeSelectionDragCanceledCommand
        {
            get
            {
                if (_rangeSelectionDragCanceledCommand == null)
                {
                    _rangeSelectionDragCanceledCommand = new CDtIntegrateRelayCommand(new Action<object>(rangeSelectionDragCanceledCommandExecute), new Predicate<object>(rangeSelectionDragCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel, false);
                }
                return _rangeSelectionDragCanceledCommand;
            }
        }

        // <summary>
        // フォーカス移動要求コマンドプロパティ
        // </summary>
        public ICommand MoveToTraversalRequestCommand
        {
            get
            {
                if (_moveToTraversalRequestCommand == null)
                {
                    // The predicate requires a Tuple<FocusNavigationDirection,
                    // CDtWorkPaneItemsControl> with a non-null control, so the handler only runs
                    // with a usable control.
                    _moveToTraversalRequestCommand = new CDtIntegrateRelayCommand(new Action<object>(moveToTraversalRequestCommandExecute), new Predicate<object>(moveToTraversalRequestCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _moveToTraversalRequestCommand;
            }
        }

        // <summary>
        // 印刷ページプレビュー情報設定コマンドプロパティ
        // </summary>
        public ICommand RequestPrintPagePreviewCommand
        {
            get
            {
                if (_requestPrintPagePreviewCommand == null)
                {
                    // The parameter is a CDtPrintPageViewModel, and the handler decides whether to
                    // use the cache, queue image creation, trim the cache, or show a failure
                    // image.
                    _requestPrintPagePreviewCommand = new CDtIntegrateRelayCommand(new Action<object>(requestPrintPagePreviewCommandExecute), false);
                }
                return _requestPrintPagePreviewCommand;
            }
        }

        // <summary>
        // スクロールコマンドプロパティ
        // </summary>
        public ICommand ScrollCommand { get; set; }

        // <summary>
        // フォーカス要求コマンドプロパティ
        // </summary>
        public ICommand SetKeyboardFocusCommand { get; set; }

        // <summary>
        // 遅延スクロール予約コマンドプロパティ
        // </summary>
        public ICommand ReserveDeferredScrollCommand
        {
            get
            {
                if (_reserveDeferredScrollCommand == null)
                {
                    // No predicate is attached here, even though
                    // reserveDeferredScrollCommandCanExecute exists. The only runtime gate is the
                    // IsAvailable check inside the handler.
                    _reserveDeferredScrollCommand = new CDtIntegrateRelayCommand(new Action<object>(reserveDeferredScrollCommandExecute), false);
                }
                return _reserveDeferredScrollCommand;
            }
        }

        // <summary>
        // マウスボタン押下コマンドプロパティ
        // </summary>
        public ICommand PreviewMouseRightButtonDownCommand
        {
            get
            {
                if (_previewMouseRightButtonDownCommand == null)
                {
                    // The right-button preview handler clears the manuscript-page hit flag, so a
                    // right click cannot arm a page drag.
                    _previewMouseRightButtonDownCommand = new CDtIntegrateRelayCommand(new Action<object>(previewMouseRightButtonDownCommandExecute));
                }
                return _previewMouseRightButtonDownCommand;
            }
        }

        // <summary>
        // マウスボタン押下コマンドプロパティ
        // </summary>
        public ICommand PreviewMouseLeftButtonUpCommand
        {
            get
            {
                if (_previewMouseLeftButtonUpCommand == null)
                {
                    // This runs in the preview (tunnelling) phase and clears both the hit flag and
                    // any visible insert mark.
                    _previewMouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(new Action<object>(previewMouseLeftButtonUpCommandExecute));
                }
                return _previewMouseLeftButtonUpCommand;
            }
        }

        // <summary>
        // マウスホイール通知コマンドプロパティ
        // </summary>
        public ICommand PreviewMouseWheelCommand
        {
            get
            {
                if (_previewMouseWheelCommand == null)
                {
                    // Wheel input only changes the zoom while Ctrl is held. Otherwise the event
                    // passes through untouched and the pane scrolls normally.
                    _previewMouseWheelCommand = new CDtIntegrateRelayCommand(new Action<object>(previewMouseWheelCommandExecute), false);
                }
                return _previewMouseWheelCommand;
            }
        }

        // <summary>
        // マウスボタン押下コマンドプロパティ
        // </summary>
        public ICommand MouseLeftButtonUpCommand
        {
            get
            {
                if (_mouseLeftButtonUpCommand == null)
                {
                    // On release with no page hit and no insert mark, the handler clears the
                    // selection unless Ctrl or Shift is held.
                    _mouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(new Action<object>(mouseLeftButtonUpCommandExecute));
                }
                return _mouseLeftButtonUpCommand;
            }
        }

        // <summary>
        // マウスボタン押下コマンドプロパティ
        // </summary>
        public ICommand MouseRightButtonDownCommand
        {
            get
            {
                if (_mouseRightButtonDownCommand == null)
                {
                    // Clears the work-pane selection on a right press unless a selection drag is
                    // running or Ctrl/Shift is held.
                    _mouseRightButtonDownCommand = new CDtIntegrateRelayCommand(new Action<object>(mouseRightButtonDownCommandExecute));
                }
                return _mouseRightButtonDownCommand;
            }
        }

        // <summary>
        // ドラッグ領域進入コマンドプロパティ
        // </summary>
        public ICommand DragEnterCommand
        {
            get
            {
                if (_dragEnterCommand == null)
                {
                    // DragEnter, DragOver and Drop each pass createDropTargetData to
                    // CDtWorkPaneDragDropAssistant, which then decides where a dropped item would
                    // go.
                    _dragEnterCommand = new CDtIntegrateRelayCommand(new Action<object>(dragEnterCommandExecute), false);
                }
                return _dragEnterCommand;
            }
        }

        // <summary>
        // ドラッグ領域退出コマンドプロパティ
        // </summary>
        public ICommand DragLeaveCommand
        {
            get
            {
                if (_dragLeaveCommand == null)
                {
                    _dragLeaveCommand = new CDtIntegrateRelayCommand(new Action<object>(dragLeaveCommandExecute), false);
                }
                return _dragLeaveCommand;
            }
        }

        // <summary>
        // ドラッグ中マウス移動コマンドプロパティ
        // </summary>
        public ICommand DragOverCommand
        {
            get
            {
                if (_dragOverCommand == null)
                {
                    _dragOverCommand = new CDtIntegrateRelayCommand(new Action<object>(dragOverCommandExecute), false);
                }
                return _dragOverCommand;
            }
        }

        // <summary>
        // ドロップ処理コマンドプロパティ
        // </summary>
        public ICommand DropCommand
        {
            get
            {
                if (_dropCommand == null)
                {
                    // Drop is built without the trailing false argument, unlike DragEnter,
                    // DragLeave and DragOver.
                    _dropCommand = new CDtIntegrateRelayCommand(new Action<object>(dropCommandExecute));
                }
                return _dropCommand;
            }
        }

        // <summary>
        // コンテクスト・メニュー表示処理コマンドプロパティ
        // </summary>
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if (_contextMenuOpeningCommand == null)
                {
                    // The context-menu handler has no logging wrapper and hands everything to
                    // CDtWorkPaneAssistant.
                    _contextMenuOpeningCommand = new CDtIntegrateRelayCommand(new Action<object>(contextMenuOpeningCommandExecute));
                }
                return _contextMenuOpeningCommand;
            }
        }

        // <summary>
        // ドラッグ中フィードバック処理コマンドプロパティ
        // </summary>
        public ICommand GiveFeedbackCommand
        {
            get
            {
                if (_giveFeedbackCommand == null)
                {
                    // GiveFeedback is forwarded with only the status view model, since cursor
                    // feedback needs no drop-target calculation.
                    _giveFeedbackCommand = new CDtIntegrateRelayCommand(new Action<object>(giveFeedbackCommandExecute), false);
                }
                return _giveFeedbackCommand;
            }
        }

        // <summary>
        // スクロール変更コマンドプロパティ
        // </summary>
        public ICommand ScrollChangedCommand
        {
            get
            {
                if (_scrollChangedCommand == null)
                {
                    // The handler recalculates zoom and restores the first visible print page
                    // after viewport or extent changes, depending on the zoom mode.
                    _scrollChangedCommand = new CDtIntegrateRelayCommand(new Action<object>(scrollChangedCommandExecute), false);
                }
                return _scrollChangedCommand;
            }
        }

        // <summary>
        // 表示倍率モード変更コマンドプロパティ
        // </summary>
        public ICommand ZoomModeChangedCommand
        {
            get
            {
                if (_zoomModeChangedCommand == null)
                {
                    // Changing the zoom mode reapplies it and invalidates the layout panel's
                    // measure, which leads to a new arrange pass.
                    _zoomModeChangedCommand = new CDtIntegrateRelayCommand(new Action<object>(zoomModeChangedCommandExecute), false);
                }
                return _zoomModeChangedCommand;
            }
        }

        // <summary>
        // 表示倍率変更コマンドプロパティ
        // </summary>
        public ICommand ZoomChangedCommand
        {
            get 
            {
                if (_zoomChangedCommand == null)
                {
                    // The predicate returns m_canExecuteZoomChangedCommand, which
                    // activateZoomCalculatorCommandExecute sets to true. Zoom changes before that
                    // point are ignored.
                    _zoomChangedCommand = new CDtIntegrateRelayCommand(new Action<object>(zoomChangedCommandExecute), new Predicate<object>(zoomChangedCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel, false);
                }
                return _zoomChangedCommand; 
            }
        }

        // <summary>
        // フォーカスオブジェクト変更コマンドプロパティ
        // </summary>
        public ICommand GotKeyboardFocusCommand
        {
            get
            {
                if (_gotKeyboardFocusCommand == null)
                {
                    // When the view itself receives focus, the handler forwards focus to an item
                    // through SetKeyboardFocusCommand.
                    _gotKeyboardFocusCommand = new CDtIntegrateRelayCommand(new Action<object>(gotKeyboardFocusCommandExecute), false);
                }
                return _gotKeyboardFocusCommand;
            }
        }

        // <summary>
        // アンド選択コマンドプロパティ
        // </summary>
        public ICommand SelectDocumentAllCommand
        {
            get
            {
                if (_selectDocumentAllCommand == null)
                {
                    // Execution forwards to OtherSettings.SelectDocumentAll on the binder
                    // component.
                    _selectDocumentAllCommand = new CDtIntegrateRelayCommand(new Action<object>(selectDocumentAllCommandExecute));
                }
                return _selectDocumentAllCommand;
            }
        }

        // <summary>
        // 未挿入差込みページ挿入コマンドプロパティ
        // </summary>
        public ICommand InsertBlankPageCommand
        {
            // The edit commands are not created lazily. They read m_editRelayCommands, which the
            // constructor assigns before any binding can query them.
            get { return this.m_editRelayCommands.InsertBlankPageCommand; }
        }

        // <summary>
        // ページ回転コマンドプロパティ
        // </summary>
        public ICommand RotatePagesCommand
        {
            get { return this.m_editRelayCommands.RotatePagesCommand; }
        }

        // <summary>
        // ページ分割コマンドプロパティ
        // </summary>
        public ICommand DividePagesCommand
        {
            get { return this.m_editRelayCommands.DividePagesCommand; }
        }

        // <summary>
        // 文書アイテム削除コマンドプロパティ
        // </summary>
        public ICommand DeleteDocumentItemsCommand
        {
            get { return this.m_editRelayCommands.DeleteDocumentItemsCommand; }
        }

        // <summary>
        // 範囲をチャプターにするコマンドプロパティ
        // </summary>
        public ICommand CreateChapterCommand
        {
            get { return this.m_editRelayCommands.CreateChapterCommand; }
        }

        // <summary>
        // コピーコマンドプロパティ
        // </summary>
        public ICommand CopyCommand
        {
            get { return this.m_editRelayCommands.CopyCommand; }
        }

        // <summary>
        // カットコマンドプロパティ
        // </summary>
        public ICommand CutCommand
        {
            get { return this.m_editRelayCommands.CutCommand; }
        }

        // <summary>
        // オブジェクトレイアウト統合コマンドプロパティ
        // </summary>
        public ICommand MergeObjectLayoutCommand
        {
            get { return this.m_editRelayCommands.MergeObjectLayoutCommand; }
        }

        // <summary>
        // チャプター編集開始コマンドプロパティ
        // </summary>
        public ICommand BeginRenameChapterCommand
        {
            get { return this.m_editRelayCommands.BeginRenameChapterCommand; }
        }

        // <summary>
        // 表示されたプリントページの印刷色設定コマンド
        // </summary>
        public ICommand OpenedPageColorModeCommand
        {
            get
            {
                if(_openedPageColorModeCommand == null)
                {
                    // The opened-page print commands wrap the matching PagePrintSettings commands
                    // and supply no CanExecute predicate of their own.
                    _openedPageColorModeCommand = new CDtIntegrateRelayCommand(new Action<object>(openedPageColorModeCommandExecute));
                }
                return _openedPageColorModeCommand;
            }
        }

        // <summary>
        // 表示されたプリントページの給紙元設定コマンド
        // </summary>
        public ICommand OpenedPagePaperSourceCommand
        {
            get
            {
                if (_openedPagePaperSourceCommand == null)
                {
                    _openedPagePaperSourceCommand = new CDtIntegrateRelayCommand(new Action<object>(openedPagePaperSourceCommandExecute));
                }
                return _openedPagePaperSourceCommand;
            }
        }

        // <summary>
        // トップメニューに戻るコマンド
        // </summary>
        public ICommand OpenedPageTopMenuCommand
        {
            get
            {
                if (_openedPageTopMenuCommand == null)
                {
                    // After forwarding, the handler re-reads page scaling from PagePrintSettings
                    // so the PageScaling property reflects the settings component.
                    _openedPageTopMenuCommand = new CDtIntegrateRelayCommand(new Action<object>(openedPageTopMenuCommandExecute));
                }
                return _openedPageTopMenuCommand;
            }
        }

        // <summary>
        // プリントページの印刷色設定コマンド
        // </summary>
        public ICommand PageColorModeCommand
        {
            get
            {
                if (_pageColorModeCommand == null)
                {
                    // The page print-setting commands gate on wrappers that ask the
                    // PagePrintSettings command itself. If that query throws, the wrapper returns
                    // false.
                    _pageColorModeCommand = new CDtIntegrateRelayCommand(new Action<object>(setPageColorModeCommandExecute), new Predicate<object>(setPageColorModeCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _pageColorModeCommand;
            }
        }

        // <summary>
        // プリントページの給紙元設定コマンド
        // </summary>
        public ICommand PagePaperSourceCommand
        {
            get
            {
                if (_pagePaperSourceCommand == null)
                {
                    _pagePaperSourceCommand = new CDtIntegrateRelayCommand(new Action<object>(setPagePaperSourceCommandExecute), new Predicate<object>(setPagePaperSourceCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _pagePaperSourceCommand;
            }
        }

        // <summary>
        // 透かしを含まない設定コマンド
        // </summary>
        public ICommand PageWatermarkCommand
        {
            get
            {
                if (_pageWatermarkCommand == null)
                {
                    _pageWatermarkCommand = new CDtIntegrateRelayCommand(new Action<object>(excludeWatermarkCommandExecute), new Predicate<object>(excludeWatermarkCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _pageWatermarkCommand;
            }
        }

        // <summary>
        // ヘッダー／フッターを含まない設定コマンド
        // </summary>
        public ICommand PageHeaderFooterCommand
        {
            get
            {
                if (_pageHeaderFooterCommand == null)
                {
                    _pageHeaderFooterCommand = new CDtIntegrateRelayCommand(new Action<object>(excludeHeaderFooterCommandExecute), new Predicate<object>(excludeHeaderFooterCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _pageHeaderFooterCommand;
            }
        }

        // <summary>
        // プリントページの印刷カスタマイズの開くコマンド
        // </summary>
        public ICommand ChangePagePrintSettingsCommand
        {
            get
            {
                if (_changePagePrintSettingsCommand == null)
                {
                    // Despite the exclude prefix on its handler names, this command opens the page
                    // print settings through ChangePagePrintSettingsCommand.
                    _changePagePrintSettingsCommand = new CDtIntegrateRelayCommand(new Action<object>(excludeChangePagePrintSettingsCommandExecute), new Predicate<object>(excludeChangePagePrintSettingsCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _changePagePrintSettingsCommand;
            }
        }

        // <summary>
        // 縮小印刷コマンド（メインで使用する縮小印刷動作）
        // </summary>
        private ICommand _pageScalingCommand;
        /// <summary>
        /// Its backing field is declared as ICommand rather than CDtIntegrateRelayCommand, but it
        /// is filled lazily in the same way as the others.
        /// </summary>
        public ICommand PageScalingCommand
        {
            get
            {
                if (_pageScalingCommand == null)
                {
                    _pageScalingCommand = new CDtIntegrateRelayCommand(new Action<object>(pageScalingCommandExecute), new Predicate<object>(pageScalingCommandCanExecute), BinderStatusViewModel.CommonStatusViewModel);
                }
                return _pageScalingCommand;
            }
        }
        #endregion

        #region コンストラクタ
        // <summary>
        // ワークビューモデルクラスのコンストラクタです。
        // </summary>
        public CDtWorkPaneViewModel()
            : this(null, null)
        {
        }

        // <summary>
        // ワークビューモデルクラスのコンストラクタです。
        // </summary>
        // <param name="i_binderStatusViewModel">
        // チャプター編集ステータスビューモデル
        // </param>
        // <param name="i_binderViewModelComponent">
        // バインダーコンポーネント
        // </param>
        public CDtWorkPaneViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent)
            : base(i_binderStatusViewModel, i_binderViewModelComponent)
        {
            try
            {
                // The start log records the parameter names and the next log records their values,
                // so a trace shows which arguments were null. The parameterless constructor passes
                // null for both.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtWorkPaneViewModel", "Argument1 = {0} : Argument2 = {1}", new object[] { "i_binderStatusViewModel", "i_binderViewModelComponent" });
                CDtDefines.Logger.LogInformation(LOG_CLASS_NAME + ".CDtWorkPaneViewModel : Argument1 = {0} : Argument2 = {1}", new object[] { i_binderStatusViewModel, i_binderViewModelComponent });

                // BinderStatusViewModel is read from the base class, which the base constructor
                // has already set up from i_binderStatusViewModel. The edit commands therefore
                // share that status view model with this pane.
                m_editRelayCommands = new CDtWorkPaneEditRelayCommands(BinderStatusViewModel, i_binderViewModelComponent);

                // The subscription lets other panes request keyboard focus in the work pane. The
                // handler acts only once the view has assigned SetKeyboardFocusCommand.
                BinderStatusViewModel.FocusRequested += new EventHandler<CDtFocusRequestedEventArgs>(focusRequestedEventHandler);
            }
            finally
            {
                // The end log is in a finally block, so it is written even if creating the edit
                // commands or subscribing throws.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtWorkPaneViewModel");
            }
        }
        #endregion

        #region パブリック関数
        // <summary>
        // このオブジェクトの文字列表記を取得します。
        // </summary>
        // <returns>
        // 文字列
        // </returns>
        public override string ToString()
        {
            // The base representation is wrapped as "Base: …" because this class adds no state
            // worth printing.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region プライベート関数
        // <summary>
        // スクロール指令を通知します。
        // </summary>
        // <param name="i_horizontalOffset">
        // 水平スクロールオフセット
        // </param>
        // <param name="i_verticalOffset">
        // 垂直スクロールオフセット
        // </param>
        protected override void ExecuteScrollCommand(double i_horizontalOffset, double i_verticalOffset)
        {
            // Scrolling is possible only after the view has assigned ScrollCommand. Until then,
            // requests from the zoom, focus and deferred-scroll paths are silently dropped.
            if (this.ScrollCommand != null)
            {
                // The offsets are packed as (horizontal, vertical), so the view's command must
                // read Item1 as X and Item2 as Y. For example, a target at (0, 1450) scrolls to
                // the left edge at vertical offset 1450.
                Tuple<double, double> tuple = Tuple.Create<double, double>(i_horizontalOffset, i_verticalOffset);
                if (this.ScrollCommand.CanExecute(tuple))
                {
                    ScrollCommand.Execute(tuple);
                    // The helper is asked to refresh the first visible item early only after the
                    // scroll actually executes, so later scroll-back logic works from the new
                    // position.
                    m_workPaneHelper.ReserveUpdateVisibleFirstEarly();
                }
            }
        }

        // <summary>
        // ズーム計算ツール起動コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool activateZoomCalculatorCommandCanExecute(object i_parameter)
        {
            // Returns false while the helper reports the calculator as active, so the command
            // cannot re-run its zoom initialisation while the calculator is already active.
            return !m_workPaneHelper.IsZoomCalculatorActive();
        }

        // <summary>
        // ズーム計算ツール起動コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void activateZoomCalculatorCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".activateZoomCalculatorCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The order matters. The calculator is activated first, then the zoom-changed gate
                // is opened, then the zoom data is refreshed, and only then is the zoom for the
                // current mode computed and applied.
                m_workPaneHelper.ActivateZoomCalculator();
                m_canExecuteZoomChangedCommand = true;
                UpdateZoomData();
                UpdateZoom(CalculateZoom(BinderStatusViewModel.ZoomMode), true);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".activateZoomCalculatorCommandExecute");
            }
        }

        // <summary>
        // 用紙片面の長さ計測コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void measureCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".measureCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // A parameter of any other type, including null, is ignored, so rows are only
                // rebuilt from a measured pair of lengths.
                Tuple<double, double> attachedData = i_parameter as Tuple<double, double>;
                if (attachedData != null)
                {
                    UpdateRows(attachedData.Item1, attachedData.Item2);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".measureCommandExecute");
            }
        }

        // <summary>
        // プレビュー生成アイテムコマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void previewGenerateItemsCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".previewGenerateItemsCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtLayoutPanel layoutPanel = i_parameter as CDtLayoutPanel;
                if (layoutPanel != null)
                {
                    // The vertical offset comes from GetActualVerticalOffset rather than a plain
                    // offset property. With a horizontal offset of 0, a vertical offset of 1200
                    // and an 800×600 viewport, the rectangle is (0, 1200, 800, 600).
                    Rect viewportRect = new Rect(layoutPanel.HorizontalOffset, layoutPanel.GetActualVerticalOffset(), layoutPanel.ViewportWidth, layoutPanel.ViewportHeight);
                    // ExtentWidth is passed separately because the viewport rectangle alone does
                    // not carry the full content width.
                    UpdateLayoutState(viewportRect, layoutPanel.ExtentWidth);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".previewGenerateItemsCommandExecute");
            }
        }

        // <summary>
        // 整列動作進備コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void arrangeOverrideCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".arrangeOverrideCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The deferred scroll is posted only when scroll data exists and is not already
                // queued, so repeated arrange passes do not stack several copies of the same
                // scroll.
                if (m_deferredScrollData != null && !m_deferredScrollData.IsQueued)
                {
                    // The posted operation is stored on the deferred data so
                    // scrollChangedCommandExecute can wait for it.
                    // executeDeferredScrollAfterZoomChange clears the data when it finishes.
                    m_deferredScrollData.DispatcherOperation = BinderStatusViewModel.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(executeDeferredScrollAfterZoomChange));
                }
                // While m_updateVisibleFirstOperation holds an operation, no new one is posted,
                // which keeps at most one first-visible update pending from this path.
                if (m_updateVisibleFirstOperation == null)
                {
                    m_updateVisibleFirstOperation = BinderStatusViewModel.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateVisibleFirst));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".arrangeOverrideCommandExecute");
            }
        }

        // <summary>
        // 選択中ステートコマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void selectingCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectingCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The selection editor is fetched before the parameter check because both branches
                // use it.
                IDtSelectionEditor selectionEditor = BinderStatusViewModel.GetSelectionEditor();
                Tuple<object, ModifierKeys> selectingData = i_parameter as Tuple<object, ModifierKeys>;

                if (selectingData != null)
                {
                    // Item1 is expected to be a page view model. Its PageIndex and the modifier
                    // keys in Item2 decide how the selection changes, for example a replace or an
                    // extend with Ctrl.
                    CDtPageViewModel selectedPageViewModel = selectingData.Item1 as CDtPageViewModel;
                    selectionEditor.ChangeSelection(DtItemType.Page, selectedPageViewModel.PageIndex, selectingData.Item2, DtSelectionTrigger.WorkPane);
                    // The early return still runs the finally block, so the end log is written and
                    // NotifyUnchanged is skipped.
                    return;
                }

                // Any other parameter tells the selection editor that the work pane left the
                // selection as it was.
                selectionEditor.NotifyUnchanged(DtSelectionTrigger.WorkPane);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectingCommandExecute");
            }
        }

        // <summary>
        // ドラッグ準備コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool dragReadyCommandCanExecute(object i_parameter)
        {
            // This is the inverse of the range-selection gate, so drag preparation and range-drag
            // updates never run for the same gesture.
            return !IsRangeSelecting();
        }

        // <summary>
        // ドラッグ準備コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void dragReadyCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".dragReadyCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtTriggerActionCommandArgs triggerActionCommandArgs = i_parameter as CDtTriggerActionCommandArgs;

                CDtWorkPaneItemsControl workPaneItemsControl = triggerActionCommandArgs.AssociatedObject as CDtWorkPaneItemsControl;

                // The position is read from the mouse event relative to the items control, then
                // converted into inner-panel coordinates for hit tests and the selection
                // rectangle.
                Point? nullableMousePosition = CDtWorkPaneAssistant.GetMousePositionFromMouseEventArgs(triggerActionCommandArgs.EventArgs, workPaneItemsControl);

                Point innerPanelPoint = workPaneItemsControl.ConvertToInnerPanelPoint(nullableMousePosition.Value);

                // The press point is stored before the viewport check, so startDragCommandExecute
                // and the range-selection Delta both measure from it even when the press was
                // outside the viewport.
                m_mouseLeftButtonDownData.MousePosition = innerPanelPoint;

                if (workPaneItemsControl.ContainsViewport(nullableMousePosition.Value) == true)
                {
                    // The hit result is saved in the shared mouse-down data, because
                    // startDragCommandCanExecute and the button-up handlers read it later.
                    bool isManuscriptPageHit = IsManuscriptPageHit(innerPanelPoint);

                    m_mouseLeftButtonDownData.IsManuscriptPageHit = isManuscriptPageHit;

                    // 原稿ページ上で押下された場合は範囲選択を開始しない
                    if(m_mouseLeftButtonDownData.IsManuscriptPageHit == true)
                    {
                        // Leaving here keeps IsManuscriptPageHit true and the mouse uncaptured.
                        // That enables StartDrag instead of a range selection.
                        return;
                    }
                    // Focus is taken before capture so keyboard input follows the pane during the
                    // rubber-band selection.
                    workPaneItemsControl.Focus();
                    if (workPaneItemsControl.CaptureMouse())
                    {
                        // The rectangle starts at the press point with zero size only when capture
                        // succeeds. Later Delta calls stretch it from this corner.
                        SelectionRect = new Rect(m_mouseLeftButtonDownData.MousePosition.Value.X, m_mouseLeftButtonDownData.MousePosition.Value.Y, 0.0, 0.0);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dragReadyCommandExecute");
            }
        }

        // <summary>
        // ドラッグ開始コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool startDragCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            // Both conditions must hold: no range selection in progress and the last left press on
            // a manuscript page. Any handler that resets the flag, such as a right press or a
            // button release, disables the drag.
            if (IsRangeSelecting() == false && m_mouseLeftButtonDownData.IsManuscriptPageHit != false)
            {
                canExecute = true;
            }
            return canExecute;
        }

        // <summary>
        // ドラッグ開始コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void startDragCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startDragCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtTriggerActionCommandArgs triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
                CDtWorkPaneItemsControl workPaneItemsControl = (triggerActionArgs.AssociatedObject as CDtWorkPaneItemsControl);

                // A drag needs importing to be allowed and no edit in progress. If either check
                // fails, the mouse move is ignored.
                bool isLegal = true;
                if (BinderStatusViewModel.CommonStatusViewModel.CanImport() == false)
                {
                    isLegal = false;
                }
                if (isLegal != false)
                {
                    isLegal = !BinderStatusViewModel.CommonStatusViewModel.IsEditing;
                }
                if (isLegal != false)
                {
                    Point? nullableMousePosition = CDtWorkPaneAssistant.GetMousePositionFromMouseEventArgs(triggerActionArgs.EventArgs, workPaneItemsControl);
                    // The current point is converted to inner-panel coordinates so it can be
                    // compared with the press point stored by dragReadyCommandExecute in the same
                    // space.
                    nullableMousePosition = workPaneItemsControl.ConvertToInnerPanelPoint(nullableMousePosition.Value);

                    // The distances are absolute per axis. With a press at (100, 100) and the
                    // pointer at (103, 106), they are 3 and 6, and the vertical one alone can
                    // exceed the system minimum and start the drag.
                    double horizontalDistance = Math.Abs(nullableMousePosition.Value.X - m_mouseLeftButtonDownData.MousePosition.Value.X);

                    double verticalDistance = Math.Abs(nullableMousePosition.Value.Y - m_mouseLeftButtonDownData.MousePosition.Value.Y);

                    // ドラッグ開始距離を超えた場合にドラッグを開始する
                    if (SystemParameters.MinimumHorizontalDragDistance < horizontalDistance || SystemParameters.MinimumVerticalDragDistance < verticalDistance)
                    {
                        // The flag is cleared before the drag starts, so later moves in the same
                        // gesture cannot start a second drag and the button-up handlers treat the
                        // release as a non-page click.
                        m_mouseLeftButtonDownData.IsManuscriptPageHit = false;

                        try
                        {
                            CDtDocumentItemDragDropExecutor.DoDragDrop(BinderStatusViewModel, workPaneItemsControl);
                        }
                        catch (COMException ex)
                        {
                            // A COM failure during drag-and-drop is logged and swallowed, which
                            // ends the drag without taking down the pane.
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startDragCommandExecute");
            }
        }

        // <summary>
        // 範囲選択ドラッグコマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool rangeSelectionDragCommandCanExecute(object i_parameter)
        {
            // This single predicate gates all three range-selection commands.
            return IsRangeSelecting();
        }

        // <summary>
        // 範囲選択ドラッグコマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void rangeSelectionDragDeltaCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".rangeSelectionDragDeltaCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtTriggerActionCommandArgs triggerActionCommandArgs = i_parameter as CDtTriggerActionCommandArgs;

                // The control is taken from CommandParameter here, while the Completed and
                // Canceled handlers take it from AssociatedObject, so the view must pass the items
                // control as the parameter.
                CDtWorkPaneItemsControl workPaneItemsControl = triggerActionCommandArgs.CommandParameter as CDtWorkPaneItemsControl;

                // The current pointer position is the fallback, used when the event arguments
                // yield no position.
                Point mousePosition = CDtWorkPaneAssistant.GetMousePosition(workPaneItemsControl);

                Point? workPaneItemsControlMousePosition = CDtWorkPaneAssistant.GetMousePositionFromMouseEventArgs(triggerActionCommandArgs.EventArgs, workPaneItemsControl);

                if (workPaneItemsControlMousePosition != null)
                {
                    mousePosition = workPaneItemsControlMousePosition.Value;
                }

                Point innerPanelPoint = workPaneItemsControl.ConvertToInnerPanelPoint(mousePosition);
                // Rect built from two corners normalises the direction. A press at (200, 150) and
                // a pointer at (120, 180) give X 120, Y 150, width 80 and height 30, so dragging
                // up or left works.
                SelectionRect = new Rect(m_mouseLeftButtonDownData.MousePosition.Value, innerPanelPoint);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".rangeSelectionDragDeltaCommandExecute");
            }
        }

        // <summary>
        // 範囲選択ドラッグ完了コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void rangeSelectionDragCompletedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".rangeSelectionDragCompletedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtWorkPaneItemsControl workPaneItemsControl = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as CDtWorkPaneItemsControl;

                // The intersecting pages are collected before SelectionRect is reset further down.
                // The order cannot be swapped without losing the selection.
                IList<int> intersetingPageIndexes = GetIntersectingPageIndexes(SelectionRect);

                IDtSelectionEditor selectionEditor = BinderStatusViewModel.GetSelectionEditor();
                // containsText becomes false only when both sides are under 1. A 0.5×0.5
                // rectangle, which is effectively a click, clears it, while 0.5×10 keeps it true.
                bool containsText = true;

                // 選択範囲が幅・高さともに 1 未満の場合
                if (SelectionRect.Width < 1.0)
                {
                    if(SelectionRect.Height < 1.0)
                    {
                        containsText = false;
                    }
                }

                // The modifier keys are read at release time, so pressing Ctrl just before
                // releasing changes how the hit pages combine with the existing selection.
                selectionEditor.SelectWorkPane(intersetingPageIndexes, Keyboard.Modifiers, containsText);

                // The rectangle is cleared before capture is released, so the rubber band
                // disappears and IsRangeSelecting no longer sees a selection for the next gesture.
                SelectionRect = Rect.Empty;
                
                workPaneItemsControl.ReleaseMouseCapture();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".rangeSelectionDragCompletedCommandExecute");
            }
        }

        // <summary>
        // 範囲選択ドラッグコマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void rangeSelectionDragCanceledCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".rangeSelectionDragCanceledCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtWorkPaneItemsControl workPaneItemsControl = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as CDtWorkPaneItemsControl;

                // Cancelling discards the rectangle without touching the selection, then frees the
                // mouse taken in dragReadyCommandExecute.
                SelectionRect = Rect.Empty;

                workPaneItemsControl.ReleaseMouseCapture();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".rangeSelectionDragCanceledCommandExecute");
            }
        }

        // <summary>
        // フォーカス移動要求コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool moveToTraversalRequestCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl> tuple = i_parameter as Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl>;
            // The control must be non-null as well as the tuple, because every navigation branch
            // uses it.
            if ((tuple != null) && (tuple.Item2 != null))
            {
                canExecute = true;
            }

            return canExecute;
        }

        // <summary>
        // フォーカス移動要求コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void moveToTraversalRequestCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".moveToTraversalRequestCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl> tuple = i_parameter as Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl>;

                if (tuple != null)
                {
                    FocusNavigationDirection focusNavDirection = tuple.Item1;
                    CDtWorkPaneItemsControl itemsControl = tuple.Item2;

                    // First and Last jump to the ends, and the four arrow directions move relative
                    // to the current page. Other values, such as Next or Previous, do nothing.
                    switch (focusNavDirection)
                    {
                        case FocusNavigationDirection.First:
                            moveFocusToHome(itemsControl);
                            break;

                        case FocusNavigationDirection.Left:
                        case FocusNavigationDirection.Right:
                        case FocusNavigationDirection.Up:
                        case FocusNavigationDirection.Down:
                            moveFocus(itemsControl, focusNavDirection);
                            break;

                        case FocusNavigationDirection.Last:
                            moveFocusToEnd(itemsControl);
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".moveToTraversalRequestCommandExecute");
            }
        }

        // <summary>
        // 印刷ページプレビュー情報設定コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void requestPrintPagePreviewCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".requestPrintPagePreviewCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtPrintPageViewModel printPageViewModel = i_parameter as CDtPrintPageViewModel;

                if (printPageViewModel != null)
                {
                    // Pages whose image creation already failed are left as they are, so no new
                    // request is made for them.
                    if (!printPageViewModel.ImageState.Equals(DtImageCreateState.CreateFailure))
                    {
                        // Once any image creation has failed, later pages are not queued but are
                        // given the failure image directly.
                        if (m_hasImageCreationFailureOccurred == false)
                        {
                            if (printPageViewModel.IsWithinViewport == true)
                            {
                                if (printPageViewModel.IsUpdated == true)
                                {
                                    // An updated page inside the viewport only has its entry added
                                    // to the helper's cache, keyed by the zero-based print page
                                    // index ImageNo − 1.
                                    m_workPaneHelper.AddCache(printPageViewModel.ImageNo - 1, PrintPages);
                                }
                                else
                                {
                                    // Before queuing, every page's annotation flag is set from the
                                    // current annotation display setting, so the generated image
                                    // matches what the user has chosen to show.
                                    foreach (CDtLayoutInformation layoutInformation  in printPageViewModel.ImageInformation.LayoutInformations)
                                    {
                                        foreach(CDtPageInformation pageInformation in layoutInformation.PageInformations)
                                        {
                                            pageInformation.IsOutputAnnotation = BinderStatusViewModel.CommonStatusViewModel.DisplayedAnnotation;                                        
                                        }
                                    }
                                    m_workPaneHelper.EnqueueCreationRequest(printPageViewModel);

                                    // The state is set to Creating after the request is queued.
                                    // The early return leaves the cache logic below untouched.
                                    printPageViewModel.ImageState = DtImageCreateState.Creating;
                                    return;
                                }
                            }
                            else if(printPageViewModel.IsUpdated == true && m_workPaneHelper.IsOverThreshold())
                            {
                                // For an updated page outside the viewport, the cache is cleared
                                // only after the helper reports its threshold exceeded, which
                                // trims memory as pages scroll away.
                                m_workPaneHelper.ClearCache(true, PrintPages);
                                return;
                            }
                        }
                        else
                        {
                            CDtWorkPaneViewModelBase.SetFailureImage(printPageViewModel);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".requestPrintPagePreviewCommandExecute");
            }
        }

        // <summary>
        // 遅延スクロール予約コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool reserveDeferredScrollCommandCanExecute(object i_parameter)
        {
            // Returns true only while no deferred scroll is pending.
            return (m_deferredScrollData == null);
        }

        // <summary>
        // 遅延スクロール予約コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void reserveDeferredScrollCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".reserveDeferredScrollCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The reservation is skipped while the pane is not available, so no deferred
                // scroll is recorded before the pane can use it.
                if (IsAvailable == true)
                {
                    ReserveDeferredScroll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".reserveDeferredScrollCommandExecute");
            }
        }

        // <summary>
        // マウスボタン押下コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void previewMouseRightButtonDownCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".previewMouseRightButtonDownCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Clearing the flag on a right press stops a pending left-press page hit from
                // turning a following move into a page drag.
                m_mouseLeftButtonDownData.IsManuscriptPageHit = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".previewMouseRightButtonDownCommandExecute");
            }
        }

        // <summary>
        // マウスボタン押下コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void previewMouseLeftButtonUpCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".previewMouseLeftButtonUpCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The flag is reset on every left release, so the next move cannot start a page
                // drag without a new press.
                m_mouseLeftButtonDownData.IsManuscriptPageHit = false;

                // 挿入マークが表示されていれば消去する
                if (IsInsertMarkVisible == true)
                {
                    // The control is looked up only when a mark is visible. A null control leaves
                    // the mark as it is.
                    CDtWorkPaneItemsControl workPaneItemsControl = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as CDtWorkPaneItemsControl;

                    if (workPaneItemsControl != null)
                    {
                        workPaneItemsControl.SetInsertMark(Rect.Empty, DtDirection.None, false);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".previewMouseLeftButtonUpCommandExecute");
            }
        }

        // <summary>
        // マウスホイール回転変更コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void previewMouseWheelCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".previewMouseWheelCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Ctrl キー押下中のホイール操作で表示倍率を変更する
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    CDtTriggerActionCommandArgs triggerActionCommandArgs = i_parameter as CDtTriggerActionCommandArgs;

                    // The wheel arguments and the items control are taken from the trigger
                    // arguments, which the binding must supply along with the event.
                    MouseWheelEventArgs mousewheelargs = triggerActionCommandArgs.EventArgs as MouseWheelEventArgs;

                    CDtWorkPaneItemsControl itemsControl = triggerActionCommandArgs.AssociatedObject as CDtWorkPaneItemsControl;

                    // Any fitted mode is switched to Select first, so the explicit zoom set below
                    // is not overridden by a fitted calculation.
                    if (!BinderStatusViewModel.ZoomMode.Equals(DtZoomModes.Select))
                    {
                        BinderStatusViewModel.ZoomMode = DtZoomModes.Select;
                    }

                    // A positive delta zooms in by MOUSE_WHEEL_CHANGE_ZOOM, and a zero or negative
                    // delta zooms out by the same step through AddZoom.
                    if (0 < mousewheelargs.Delta)
                    {
                        BinderStatusViewModel.Zoom = CDtWorkPaneHelper.AddZoom(BinderStatusViewModel.Zoom, CDtWorkPaneDefines.MOUSE_WHEEL_CHANGE_ZOOM);
                    }
                    else
                    {
                        BinderStatusViewModel.Zoom = CDtWorkPaneHelper.AddZoom(BinderStatusViewModel.Zoom, -CDtWorkPaneDefines.MOUSE_WHEEL_CHANGE_ZOOM);
                    }
                    itemsControl.SetKeyboardFocus();
                    // Marking the event handled keeps the ScrollViewer from also scrolling on the
                    // same Ctrl+wheel turn.
                    mousewheelargs.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".previewMouseWheelCommandExecute");
            }
        }

        // <summary>
        // マウスボタン押下コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void mouseLeftButtonUpCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".mouseLeftButtonUpCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // A release that did not start on a page and showed no insert mark counts as a
                // click on empty space, which clears the selection.
                if (m_mouseLeftButtonDownData.IsManuscriptPageHit == false && IsInsertMarkVisible == false)
                {
                    // Ctrl / Shift が押されていなければ全選択解除する
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // Ctrl or Shift keeps the selection, matching the usual add/extend
                        // convention, so only an unmodified click on empty space deselects.
                        BinderStatusViewModel.GetSelectionEditor().UnSelectWorkPaneAll(DtSelectionTrigger.WorkPane, true);
                    }
                }
                else
                {
                    CDtWorkPaneItemsControl workPaneItemsControl = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as CDtWorkPaneItemsControl;

                    if (workPaneItemsControl != null)
                    {
                        // Otherwise the release ends a page interaction, and any insert mark left
                        // from a drag is hidden.
                        workPaneItemsControl.SetInsertMark(Rect.Empty, DtDirection.None, false);
                    }
                }
                
                // The flag is reset after both branches, so the next gesture starts clean.
                m_mouseLeftButtonDownData.IsManuscriptPageHit = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".mouseLeftButtonUpCommandExecute");
            }
        }

        // <summary>
        // マウスボタン押下コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void mouseRightButtonDownCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".mouseRightButtonDownCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // A right press on empty space clears the selection unless a selection drag is
                // running or a modifier is held, so the context menu then applies to nothing.
                if (!IsSelectionDragging && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    BinderStatusViewModel.GetSelectionEditor().UnSelectWorkPaneAll(DtSelectionTrigger.WorkPane, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".mouseRightButtonDownCommandExecute");
            }
        }

        // <summary>
        // ドラッグ領域進入コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void dragEnterCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".dragEnterCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // The assistant is given createDropTargetData as a callback, along with the shared
                // insert-mark data, so it can compute the target and mark for each position.
                CDtWorkPaneDragDropAssistant.HandleDragEnterCommandExecute(i_parameter, BinderStatusViewModel, createDropTargetData, m_insertMarkData, MouseWithToolTipViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dragEnterCommandExecute");
            }
        }

        // <summary>
        // ドラッグ領域退出コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void dragLeaveCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".dragLeaveCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Leaving needs no drop-target callback. The assistant only receives the status
                // and tooltip view models.
                CDtWorkPaneDragDropAssistant.HandleDragLeaveCommandExecute(i_parameter, BinderStatusViewModel, MouseWithToolTipViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dragLeaveCommandExecute");
            }
        }

        // <summary>
        // ドラッグ中マウス移動コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void dragOverCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".dragOverCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtWorkPaneDragDropAssistant.HandleDragOverCommandExecute(i_parameter, BinderStatusViewModel, createDropTargetData, m_insertMarkData, MouseWithToolTipViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dragOverCommandExecute");
            }
        }

        // <summary>
        // ドロップ処理コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void dropCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".dropCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Drop reuses createDropTargetData to find the final target but does not pass the
                // insert-mark data.
                CDtWorkPaneDragDropAssistant.HandleDropCommandExecute(i_parameter, BinderStatusViewModel, createDropTargetData, MouseWithToolTipViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dropCommandExecute");
            }
        }

        // <summary>
        // コンテクスト・メニュー表示処理コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void contextMenuOpeningCommandExecute(object i_parameter)
        {
            // No logging wraps this call. The status view model and the event parameter go
            // straight to the assistant.
            CDtWorkPaneAssistant.ContextMenuOpeningCommandExecute(BinderStatusViewModel, i_parameter);
        }

        // <summary>
        // ドラッグ中フィードバック処理コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void giveFeedbackCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".giveFeedbackCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Cursor feedback during a drag is delegated as a whole.
                CDtWorkPaneDragDropAssistant.HandleGiveFeedbackCommandExecute(i_parameter, BinderStatusViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".giveFeedbackCommandExecute");
            }
        }

        // <summary>
        // スクロール変更コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void scrollChangedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".scrollChangedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // A pending first-visible update is waited on first, so the mode checks below see
                // a current first visible row.
                if ((m_updateVisibleFirstOperation != null) && m_workPaneHelper.IsUpdateVisibleFirstReserved() == true)
                {
                    m_updateVisibleFirstOperation.Wait();
                }

                // 表示倍率の再計算が必要かどうか
                bool isZoomUpdateNeeded = false;
                // 先頭表示位置へのスクロールが必要かどうか
                bool isScrollBackNeeded = false;

                // The event arguments are unwrapped from the trigger arguments. If they are not
                // ScrollChangedEventArgs, both flags stay false.
                System.Windows.Controls.ScrollChangedEventArgs scrollChangedEventArgs = (i_parameter as CDtTriggerActionCommandArgs).EventArgs as System.Windows.Controls.ScrollChangedEventArgs;

                if (scrollChangedEventArgs != null)
                {
                    switch (BinderStatusViewModel.ZoomMode)
                    {
                        // In StandardsWidth mode only a width change of the viewport needs a new
                        // zoom, because the zoom is fitted to the width.
                        case DtZoomModes.StandardsWidth:
                            if (scrollChangedEventArgs.ViewportWidthChange != 0.0)
                            {
                                isZoomUpdateNeeded = true;
                            }
                            break;

                        // In PageAll mode a viewport resize needs both a new zoom and a scroll
                        // back. A change only to the extent just needs the scroll back. Other zoom
                        // modes need neither.
                        case DtZoomModes.PageAll:
                            if (scrollChangedEventArgs.ViewportWidthChange != 0.0 || scrollChangedEventArgs.ViewportHeightChange != 0.0)
                            {
                                isZoomUpdateNeeded = true;
                                isScrollBackNeeded = true;
                            }
                            else if (scrollChangedEventArgs.ExtentWidthChange != 0.0 || scrollChangedEventArgs.ExtentHeightChange != 0.0)
                            {
                                isScrollBackNeeded = true;
                            }
                            break;
                    }
                }

                // When a deferred scroll is queued, it owns the final position, so the scroll back
                // is dropped after waiting for it.
                if (m_deferredScrollData != null && m_deferredScrollData.IsQueued == true)
                {
                    // The wait is skipped while the operation's status is Executing, so the
                    // handler does not block on an operation that is already running.
                    if(!m_deferredScrollData.DispatcherOperation.Status.Equals(DispatcherOperationStatus.Executing))
                    {
                        m_deferredScrollData.DispatcherOperation.Wait();
                    }
                    isScrollBackNeeded = false;
                }
                if(isZoomUpdateNeeded == true)
                {
                    // The zoom is recalculated for the current mode and applied before any scroll
                    // back, so the restored position uses the new layout.
                    UpdateZoom(CalculateZoom(BinderStatusViewModel.ZoomMode), true);
                }
                if(isScrollBackNeeded == true)
                {
                    // When deferred scroll data still exists at this point, it is left to decide
                    // the position.
                    if (m_deferredScrollData != null)
                    {
                        isScrollBackNeeded = false;
                    }
                    else
                    {
                        // A non-negative offset within the first visible row lets the pane return
                        // precisely to the same print page. A negative value falls through to the
                        // coarser row-based scroll below.
                        double visibleFirstRowOffsetInRow = m_workPaneHelper.GetVisibleFirstRowOffsetInRow();
                        if (0.0 <= visibleFirstRowOffsetInRow)
                        {
                            ScrollToPrintPage(m_workPaneHelper.GetVisibleFirstPrintPageIndex(), visibleFirstRowOffsetInRow);
                            isScrollBackNeeded = false;
                        }
                    }
                }
                if (m_updateVisibleFirstOperation != null)
                {
                    // The first-visible update is waited on again before the fallback, so the row
                    // looked up below comes from the latest layout.
                    m_updateVisibleFirstOperation.Wait();
                }
                if (isScrollBackNeeded == true)
                {
                    // In the fallback, the view scrolls to the top-left of the row containing the
                    // first visible print page. A missing row leaves the position unchanged.
                    CDtRowInformation rowInformation = CDtWorkPaneAssistant.GetRowInformation(m_workPaneHelper.GetVisibleFirstPrintPageIndex(), PrivateRows);
                    if (rowInformation != null)
                    {
                        ExecuteScrollCommand(rowInformation.Rect.X, rowInformation.Rect.Y);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".scrollChangedCommandExecute");
            }
        }

        // <summary>
        // 表示倍率モード変更コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void zoomModeChangedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".zoomModeChangedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                if (IsAvailable == true)
                {
                    CDtTriggerActionCommandArgs triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
                    // The associated object must be the layout panel, and InvalidateMeasure makes
                    // it lay out again at the zoom that ApplyZoomMode set.
                    CDtLayoutPanel layoutPanel = triggerActionArgs.AssociatedObject as CDtLayoutPanel;
                    ApplyZoomMode();
                    layoutPanel.InvalidateMeasure();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".zoomModeChangedCommandExecute");
            }
        }

        // <summary>
        // 表示倍率変更コマンド実施可否判定コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        // <returns>
        // 判定結果
        // </returns>
        private bool zoomChangedCommandCanExecute(object i_parameter)
        {
            // Stays false until the zoom calculator has been activated, so zoom notifications
            // raised during start-up are not applied.
            return m_canExecuteZoomChangedCommand;
        }

        // <summary>
        // 表示倍率変更コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void zoomChangedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".zoomChangedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                if (IsAvailable == true)
                {
                    // The rounded zoom is applied to the pane, while the image information is
                    // rescaled from the status view model's Zoom value.
                    double zoom = GetRoundedZoom(BinderStatusViewModel.Zoom);
                    UpdateZoom(zoom, false);
                    List<CDtImageInformation> imageInformations = CDtWorkPaneAssistant.ChangeImageInformationZoom(GetImageInformationFromPrintPage().ToList<CDtImageInformation>(), BinderStatusViewModel.Zoom, true);
                    // The rescaled image information is fed into the full Update path, so print
                    // page images are rebuilt for the new zoom.
                    Update(false, CreateWorkPaneUpdateInformation(imageInformations, false, false, false), new CDtFacadeDocumentInformation(BinderStatusViewModel), true, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".zoomChangedCommandExecute");
            }
        }

        // <summary>
        // フォーカスオブジェクト変更コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void gotKeyboardFocusCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".gotKeyboardFocusCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                CDtTriggerActionCommandArgs triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
                if (triggerActionArgs != null)
                {
                    // ワークペインビューがフォーカスを得た場合はアイテムへフォーカスを設定する
                    if (((triggerActionArgs.EventArgs as KeyboardFocusChangedEventArgs).NewFocus is CDtWorkPaneView) && (SetKeyboardFocusCommand != null))
                    {
                        if (SetKeyboardFocusCommand.CanExecute(null))
                        {
                            // A null parameter leaves the choice of which item receives focus to
                            // the view's command.
                            SetKeyboardFocusCommand.Execute(null);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".gotKeyboardFocusCommandExecute");
            }
        }

        // <summary>
        // アンド選択コールバック関数です。
        // </summary>
        // <param name="i_parameter">
        // コマンドパラメータ
        // </param>
        private void selectDocumentAllCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectDocumentAllCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                m_binderViewModelComponent.OtherSettings.SelectDocumentAll();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectDocumentAllCommandExecute");
            }
        }

        // <summary>
        // 表示されたプリントページの印刷色設定コマンド
        // </summary>
        private void openedPageColorModeCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.OpenedPageColorModeCommand.Execute(i_parameter);
        }

        // <summary>
        // 表示されたプリントページの給紙元設定コマンド
        // </summary>
        private void openedPagePaperSourceCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.OpenedPagePaperSourceCommand.Execute(i_parameter);
        }

        // <summary>
        // トップメニューに戻るコマンド
        // </summary>
        private void openedPageTopMenuCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.OpenedPageTopMenuCommand.Execute(i_parameter);
            // PageScaling is synchronised after the top-menu command runs, and its setter raises a
            // notification only when the value changes.
            PageScaling = m_binderViewModelComponent.PagePrintSettings.GetPageScaling();
        }

        // <summary>
        // プリントページの印刷色設定コマンド
        // </summary>
        private void setPageColorModeCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.PageColorModeCommand.Execute(i_parameter);
        }

        // <summary>
        // プリントページの印刷色設定コマンド
        // </summary>
        private bool setPageColorModeCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // Any exception from the settings component's CanExecute is turned into false, so
                // a failing query disables the button instead of propagating into WPF's command
                // requery.
                canExecute = m_binderViewModelComponent.PagePrintSettings.PageColorModeCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // プリントページの給紙元設定コマンド
        // </summary>
        private void setPagePaperSourceCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.PagePaperSourceCommand.Execute(i_parameter);
        }

        // <summary>
        // プリントページの給紙元設定コマンド
        // </summary>
        private bool setPagePaperSourceCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                canExecute = m_binderViewModelComponent.PagePrintSettings.PagePaperSourceCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // 透かしを含まない設定コマンド
        // </summary>
        private void excludeWatermarkCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.PageWatermarkCommand.Execute(i_parameter);
        }

        // <summary>
        // 透かしを含まない設定コマンド
        // </summary>
        private bool excludeWatermarkCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                canExecute = m_binderViewModelComponent.PagePrintSettings.PageWatermarkCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // ヘッダー／フッターを含まない設定コマンド
        // </summary>
        private void excludeHeaderFooterCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.PageHeaderFooterCommand.Execute(i_parameter);
        }

        // <summary>
        // ヘッダー／フッターを含まない設定コマンド
        // </summary>
        private bool excludeHeaderFooterCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                canExecute = m_binderViewModelComponent.PagePrintSettings.PageHeaderFooterCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // プリントページの印刷カスタマイズの開く
        // </summary>
        private void excludeChangePagePrintSettingsCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.ChangePagePrintSettingsCommand.Execute(i_parameter);
        }

        // <summary>
        // プリントページの印刷カスタマイズの開く
        // </summary>
        private bool excludeChangePagePrintSettingsCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                canExecute = m_binderViewModelComponent.PagePrintSettings.ChangePagePrintSettingsCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // 縮小印刷コマンド
        // </summary>
        private void pageScalingCommandExecute(object i_parameter)
        {
            m_binderViewModelComponent.PagePrintSettings.PageScalingCommand.Execute(i_parameter);
        }

        // <summary>
        // 縮小印刷コマンド
        // </summary>
        private bool pageScalingCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                canExecute = m_binderViewModelComponent.PagePrintSettings.PageScalingCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        // <summary>
        // フォーカス要求イベントハンドラです。
        // </summary>
        // <param name="i_sender">
        // 送信元
        // </param>
        // <param name="i_args">
        // 引数
        // </param>
        private void focusRequestedEventHandler(object i_sender, CDtFocusRequestedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".focusRequestedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

                // A focus request is ignored when the arguments are null, when
                // CDtWorkPaneAssistant.CanHandle rejects them, or when the view has not yet
                // assigned SetKeyboardFocusCommand.
                if (i_args != null && CDtWorkPaneAssistant.CanHandle(i_args) && SetKeyboardFocusCommand != null)
                {
                    Tuple<int, int> tuple = null;

                    if (i_args.TypeIndexPair != null)
                    {
                        // TypeIndexPair.Index counts pages across all print pages in order. With
                        // print pages holding 2 and 3 pages, index 3 is the second page of the
                        // second print page.
                        CDtPageViewModel pageInformation = PrintPages.SelectMany((CDtPrintPageViewModel printPage) => printPage.Pages).ElementAtOrDefault(i_args.TypeIndexPair.Index);
                        if(pageInformation != null)
                        {
                            int pageIndexInPrintPage = ConvertToPageIndexInPrintPage(pageInformation);
                            if(0 <= pageIndexInPrintPage)
                            {
                                // The tuple is (print page index, page index inside it). It stays
                                // null when the index is out of range or the in-page index is
                                // negative.
                                tuple = Tuple.Create(pageInformation.ImageNo - 1, pageIndexInPrintPage);
                            }
                        }
                    }
                    // Before focus has been initialised, the request is reserved on the status
                    // view model rather than executed.
                    if (BinderStatusViewModel.IsInitializedFocus)
                    {
                        if (SetKeyboardFocusCommand.CanExecute(tuple))
                        {
                            SetKeyboardFocusCommand.Execute(tuple);
                        }
                    }
                    else
                    {
                        BinderStatusViewModel.ReserveInitializeFocus(i_args);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".focusRequestedEventHandler");
            }
        }

        // <summary>
        // 表示倍率変更後、遅延スクロールを実行します。
        // </summary>
        private void executeDeferredScrollAfterZoomChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".executeDeferredScrollAfterZoomChange");

                if (m_deferredScrollData != null)
                {
                    // 選択中の原稿ページのうち先頭のインデックス
                    int pageIndex = -1;
                    // The smallest selected index is used so the scroll targets the first selected
                    // manuscript page. With selection {5, 2}, pageIndex is 2, and with no
                    // selection it stays −1.
                    IList<int> workPaneSelectedIndexes = BinderStatusViewModel.GetWorkPaneSelectedIndexes();
                    if (0 < workPaneSelectedIndexes.Count)
                    {
                        pageIndex = workPaneSelectedIndexes.Min();
                    }

                    bool? isScrollManuscriptPages = null;
                    int printPageIndex;
                    // PageAll mode starts with the scroll flag set to true, so the visibility
                    // check below is skipped. Other modes start undecided (null).
                    if (BinderStatusViewModel.ZoomMode.Equals(DtZoomModes.PageAll))
                    {
                        isScrollManuscriptPages = true;
                    }
                    printPageIndex = m_deferredScrollData.PrintPageIndex;

                    if (0 <= pageIndex)
                    {
                        bool isPageVisible = false;
                        if (isScrollManuscriptPages.HasValue == false)
                        {
                            // The visibility check runs only in modes other than PageAll. In
                            // PageAll, isPageVisible stays false, so the selected page's print
                            // page is always targeted.
                            isPageVisible = IsManuscriptPageVisible(pageIndex, true);
                        }
                        if (isPageVisible == false)
                        {
                            // 選択中の原稿ページを含むプリントページへスクロールする
                            isScrollManuscriptPages = true;
                            CDtPageViewModel singletonPrintPage = PrintPages.SelectMany((CDtPrintPageViewModel printPage) => printPage.Pages).ElementAtOrDefault(pageIndex);
                            if (singletonPrintPage != null)
                            {
                                // The target becomes the zero-based print page holding the
                                // selected page, replacing the index stored in the deferred data.
                                printPageIndex = singletonPrintPage.ImageNo - 1;
                            }
                        }
                        else
                        {
                            // A selected page that is already visible needs no scroll, so the flag
                            // is set to false and the check below cannot turn it back on.
                            isScrollManuscriptPages = false;
                        }
                    }
                    // A flag that is null or true becomes true when the target print page index is
                    // valid and not visible. With no selection in Select mode, this is the only
                    // way to scroll.
                    if (isScrollManuscriptPages != false && 0 <= printPageIndex && !IsPrintPageVisible(printPageIndex))
                    {
                        isScrollManuscriptPages = true;
                    }
                    if (isScrollManuscriptPages == true)
                    {
                        CDtPrintPageViewModel documentsPrintPageViewModel = PrintPages.ElementAtOrDefault(printPageIndex);
                        if (documentsPrintPageViewModel != null)
                        {
                            // The view scrolls to the top-left of the target print page. An index
                            // outside PrintPages leaves the position unchanged.
                            ExecuteScrollCommand(documentsPrintPageViewModel.X, documentsPrintPageViewModel.Y);
                        }
                    }
                }
            }
            finally
            {
                // The deferred data is cleared in finally, even if something above throws, so
                // arrangeOverrideCommandExecute can queue a new deferred scroll and
                // scrollChangedCommandExecute stops deferring to it.
                m_deferredScrollData = null;

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".executeDeferredScrollAfterZoomChange");
            }
        }

        // <summary>
        // ドラッグ領域進入コマンド実行コールバック関数です。
        // </summary>
        // <param name="i_targetPoint">
        // ドロップされた位置
        // </param>
        // <returns>
        // ドロップターゲットデータ
        // </returns>
        private CDtDropTargetData createDropTargetData(Point i_targetPoint)
        {
            CDtDropTargetData data = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createDropTargetData", "Argument1 = {0}", new object[] { i_targetPoint });

                // An image hit is tried first. When none is found, the print page's wider hit area
                // is used, further down.
                CDtPrintPageViewModel printPageViewModel = GetPrintPageContainingHitImage(i_targetPoint);

                if (printPageViewModel != null)
                {
                    if (0 < printPageViewModel.Pages.Count)
                    {
                        bool isPointInsidePage = false;

                        bool? changedReverseSequenceWhenCollectPage = null;
                        
                        // The pointer is moved into the preview image's coordinates. For an image
                        // whose top-left is (40, 60), a point at (90, 100) becomes (50, 40).
                        Point originPoint = printPageViewModel.GetPreviewImageRect().TopLeft;

                        // プレビュー画像左上を原点とした位置
                        Point mousePointer = new Point(i_targetPoint.X - originPoint.X, i_targetPoint.Y - originPoint.Y);

                        CDtPageViewModel documentPageViewModel = printPageViewModel.GetPageContainingPoint(mousePointer);

                        if (documentPageViewModel != null)
                        {
                            isPointInsidePage = true;
                        }
                        else
                        {
                            // When the pointer is between pages, the side under it is found.
                            // Searching backwards from that side for its last page targets the
                            // page before the gap, with insertion after it.
                            int containedSideIndex = printPageViewModel.GetContainedSideIndex(mousePointer);

                            if(0 <= containedSideIndex)
                            {
                                for (int i = containedSideIndex; 0 <= i; i--)
                                {
                                    documentPageViewModel = printPageViewModel.GetLastPage(i);

                                    if (documentPageViewModel != null)
                                    {
                                        changedReverseSequenceWhenCollectPage = false;
                                        break;
                                    }
                                }
                                if (documentPageViewModel == null)
                                {
                                    // When no earlier side holds a page, the print page's first
                                    // page is used, with insertion before it.
                                    documentPageViewModel = printPageViewModel.Pages.First<CDtPageViewModel>();
                                    changedReverseSequenceWhenCollectPage = true;
                                }
                            }
                        }
                        // A contents page cannot be a drop target, so the nearest manuscript page
                        // in this print page is searched for. The first search's flag is recorded
                        // as true and the fallback's as false.
                        if (documentPageViewModel != null && documentPageViewModel.IsContents == true)
                        {
                            int indexInPrintPage = printPageViewModel.Pages.IndexOf(documentPageViewModel);
                            int printPageIndex = printPageViewModel.ImageNo - 1;
                            documentPageViewModel = GetFirstManuscriptPage(printPageIndex, indexInPrintPage, false, true);
                            changedReverseSequenceWhenCollectPage = true;
                            
                            if (documentPageViewModel == null)
                            {
                                documentPageViewModel = GetFirstManuscriptPage(printPageIndex, indexInPrintPage, true, true);
                                changedReverseSequenceWhenCollectPage = false;
                            }
                            // After this substitution the pointer no longer lies on the target
                            // page, so the direction comes from the recorded flag instead of the
                            // pointer position.
                            isPointInsidePage = false;
                        }
                        if (documentPageViewModel != null)
                        {
                            data = new CDtDropTargetData();
                            data.TargetPage = documentPageViewModel;
                            if (isPointInsidePage == true)
                            {
                                // Inside a page, the direction comes from where the pointer lies
                                // within the page's division area. The print style and book
                                // opening then decide whether that direction means before or
                                // after.
                                Point manuscriptPageDivisionAreaPoint = ConvertToManuscriptPageDivisionAreaPoint(i_targetPoint, documentPageViewModel);
                                data.Direction = documentPageViewModel.GetDireciton(manuscriptPageDivisionAreaPoint);
                                data.IsBefore = documentPageViewModel.IsBeforeDirection(data.Direction, this.m_documentPrintSettings.PrintStyle, this.m_documentPrintSettings.BookOpening);
                            }
                            else
                            {
                                bool isBefore = false;
                                if (changedReverseSequenceWhenCollectPage.HasValue)
                                {
                                    // When neither search branch set the flag, isBefore stays
                                    // false.
                                    isBefore = changedReverseSequenceWhenCollectPage.Value;
                                }
                                data.Direction = documentPageViewModel.GetDirection(isBefore, this.m_documentPrintSettings.PrintStyle, this.m_documentPrintSettings.BookOpening);
                                data.IsBefore = isBefore;
                            }
                            // The insert mark outlines the whole division area of the chosen page.
                            data.InsertMarkArea = this.createManuscriptPageInsertMarkArea(data.TargetPage);
                        }
                    }
                    else
                    {
                        // A print page with no pages delegates to the index-based overload,
                        // searching in reverse when IsNormalSideTypeWithin is true.
                        bool isOneSideOnly = printPageViewModel.IsNormalSideTypeWithin();
                        bool isReverseSequence = false;
                        if (isOneSideOnly)
                        {
                            isReverseSequence = true;
                        }
                        data = this.createDropTargetData(printPageViewModel.ImageNo - 1, isReverseSequence, false);
                    }
                }
                else
                {
                    // Without an image hit, the wider hit area is checked. A point outside every
                    // print page leaves the result null, which means no drop target.
                    CDtPrintPageViewModel hitAreaPrintPageViewModel = base.GetPrintPageContainingHitArea(i_targetPoint);
                    if (hitAreaPrintPageViewModel != null)
                    {
                        bool isReverseSequence = false;
                        if (0 < hitAreaPrintPageViewModel.Pages.Count)
                        {
                            // For a populated print page, a point past its middle, as reported by
                            // IsPositionBeforeWithinPrintPageArea, searches in reverse.
                            if (!base.IsPositionBeforeWithinPrintPageArea(hitAreaPrintPageViewModel, i_targetPoint))
                            {
                                isReverseSequence = true;
                            }
                        }
                        else if (hitAreaPrintPageViewModel.IsNormalSideTypeWithin())
                        {
                            isReverseSequence = true;
                        }
                        data = this.createDropTargetData(hitAreaPrintPageViewModel.ImageNo - 1, isReverseSequence, false);
                    }
                }
            }
            catch (Exception exception1)
            {
                // Any exception is logged and yields null, so a failure during hit testing means
                // no drop target instead of an exception inside the drag event.
                CDtDefines.Logger.LogErrorException(exception1);
                data = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createDropTargetData", "Return = {0}", new object[] { data });
            }
            return data;
        }

        // <summary>
        // ドロップターゲットのページ作成
        // </summary>
        private CDtDropTargetData createDropTargetData(int i_startItemIndex, bool i_isReverseSequence, bool i_isOneSideOnly)
        {
            CDtDropTargetData data = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createDropTargetData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_startItemIndex, i_isReverseSequence, i_isOneSideOnly });

                bool changedReverseSequenceWhenCollectPage = i_isReverseSequence;
                // The first search starts at the given print page in the requested direction, with
                // the third argument false.
                CDtPageViewModel documentPageViewModel = base.GetFirstManuscriptPage(i_startItemIndex, changedReverseSequenceWhenCollectPage, false);
                if (!i_isOneSideOnly)
                {
                    // 見つからなければ逆方向に検索する
                    if (documentPageViewModel == null)
                    {
                        // When nothing is found in the requested direction, the direction is
                        // flipped once. The final flag decides IsBefore below.
                        changedReverseSequenceWhenCollectPage = !changedReverseSequenceWhenCollectPage;
                        documentPageViewModel = base.GetFirstManuscriptPage(i_startItemIndex, changedReverseSequenceWhenCollectPage, false);
                    }
                    if (documentPageViewModel != null && documentPageViewModel.IsContents == true)
                    {
                        // When the match is a contents page, the search restarts from its print
                        // page with the third argument true, forward first. In reverse it starts
                        // one print page later, for example index 4 instead of 3.
                        int imageNoMinus1 = documentPageViewModel.ImageNo - 1;
                        int retryStartIndex = imageNoMinus1;
                        if (changedReverseSequenceWhenCollectPage)
                        {
                            retryStartIndex = imageNoMinus1 + 1;
                        }
                        changedReverseSequenceWhenCollectPage = false;
                        documentPageViewModel = base.GetFirstManuscriptPage(retryStartIndex, changedReverseSequenceWhenCollectPage, true);
                        if (documentPageViewModel == null)
                        {
                            changedReverseSequenceWhenCollectPage = !changedReverseSequenceWhenCollectPage;
                            // The last fallback searches backwards from the contents page's own
                            // print page.
                            documentPageViewModel = base.GetFirstManuscriptPage(imageNoMinus1, changedReverseSequenceWhenCollectPage, true);
                        }
                    }
                }
                if (documentPageViewModel != null)
                {
                    data = new CDtDropTargetData();
                    data.TargetPage = documentPageViewModel;
                    // IsBefore is the opposite of the final search direction. A forward match
                    // means inserting before it, and a reverse match means inserting after it.
                    data.IsBefore = !changedReverseSequenceWhenCollectPage;

                    bool isLargerThanOrEquals = data.IsBefore;

                    // 右から左のレイアウトでは左右を反転する
                    if (LayoutDirection.Equals(DtLayoutDirection.RightToLeft))
                    {
                        // In right-to-left layout the mark side is mirrored. With IsBefore true,
                        // left-to-right gives Left and right-to-left gives Right.
                        isLargerThanOrEquals = !data.IsBefore;
                    }

                    if (isLargerThanOrEquals)
                    {
                        data.Direction = DtDirection.Left;
                    }
                    else
                    {
                        data.Direction = DtDirection.Right;
                    }
                    CDtPrintPageViewModel print = PrintPages.ElementAtOrDefault(data.TargetPage.ImageNo - 1);
                    // The mark is placed on the target page's own print page, beside its image on
                    // the side given by IsBefore.
                    data.InsertMarkArea = createPrintPageInsertMarkArea(print, data.IsBefore);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createDropTargetData", "Return = {0}", new object[]{data});
            }
            return data;
        }

        // <summary>
        // プリントページの入れ替えマーク領域を作る
        // </summary>
        // <param name="i_dropTargetManuscriptPage">
        // ドロップターゲットの原稿ページビューモデル
        // </param>
        // <returns>
        // 入れ替えマーク領域
        // </returns>
        private Rect createManuscriptPageInsertMarkArea(CDtPageViewModel i_dropTargetManuscriptPage)
        {
            Rect insertMarkArea = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createManuscriptPageInsertMarkArea", "Argument1 = {0}", new object[] { i_dropTargetManuscriptPage });

                if (i_dropTargetManuscriptPage != null)
                {
                    // The origin of the page's division area is converted into panel coordinates,
                    // and the mark keeps the division area's size, so it covers exactly that area.
                    Point originPoint = ConvertFromManuscriptPageDivisionAreaPoint(new Point(0.0, 0.0), i_dropTargetManuscriptPage);
                    insertMarkArea = new Rect(originPoint.X, originPoint.Y, i_dropTargetManuscriptPage.DivisionArea.Width, i_dropTargetManuscriptPage.DivisionArea.Height);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createManuscriptPageInsertMarkArea", "Return = {0}", new object[] { insertMarkArea });
            }
            return insertMarkArea;
        }

        // <summary>
        // プリントページの入れ替えマーク領域を作る
        // </summary>
        // <param name="i_dropTargetPrintPage">
        // ドロップターゲットのプリントページビューモデル
        // </param>
        // <param name="i_isBefore">
        // プリントページを挿入するかどうか
        // </param>
        // <returns>
        // 入れ替えマーク領域
        // </returns>
        private Rect createPrintPageInsertMarkArea(CDtPrintPageViewModel i_dropTargetPrintPage, bool i_isBefore)
        {
            // Builds a vertical insert mark between print pages as a zero-width rectangle at X =
            // markX, spanning the tops and bottoms of the images. It stays Rect.Empty when the print
            // page is null or has no preview image.
            Rect insertMarkArea = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createPrintPageInsertMarkArea", "Argument1 = {0} : Argument2 = {1}", new object[] { i_dropTargetPrintPage, i_isBefore });

                if (i_dropTargetPrintPage != null)
                {
                    double markX = 0.0;
                    double markTop = 0.0;
                    double markBottom = 0.0;
                    Rect previewImageRect = i_dropTargetPrintPage.GetPreviewImageRect();

                    if (!previewImageRect.IsEmpty)
                    {
                        markTop = previewImageRect.Top;
                        markBottom = previewImageRect.Bottom;
                        int imageNoMinus = i_dropTargetPrintPage.ImageNo - 1;
                        int neighbourImageIndex = -1;
                        if (i_isBefore)
                        {
                            // The neighbour is the previous print page when inserting before and
                            // the next one otherwise. For ImageNo 4 (index 3), that is index 2 or
                            // index 4.
                            neighbourImageIndex = imageNoMinus - 1;
                        }
                        else
                        {
                            neighbourImageIndex = imageNoMinus + 1;
                        }
                        // 隣接プリントページが同じ行にある場合は両者の中間にマークを置く
                        if (base.IsSameRow(imageNoMinus, neighbourImageIndex))
                        {
                            // If the neighbour is missing or has no image, markX stays 0 and the
                            // clamp below moves it to 3.
                            Rect neighbourRect = Rect.Empty;
                            CDtPrintPageViewModel print = this.PrintPages.ElementAtOrDefault(neighbourImageIndex);
                            if (print != null)
                            {
                                neighbourRect = print.GetPreviewImageRect();
                            }
                            if (!neighbourRect.IsEmpty)
                            {
                                // The mark spans from the higher top to the lower bottom of the
                                // two images, so it covers both in a row of uneven heights.
                                markTop = Math.Min(neighbourRect.Top, markTop);
                                markBottom = Math.Max(neighbourRect.Bottom, markBottom);
                                double midX;
                                if (previewImageRect.Left < neighbourRect.Left)
                                {
                                    midX = previewImageRect.Right;
                                    // With the neighbour to the right, the mark sits in the middle
                                    // of the gap. A current image with Right 300 and a neighbour
                                    // with Left 340 give X 320.
                                    midX += (neighbourRect.Left - previewImageRect.Right) / 2.0;
                                }
                                else
                                {
                                    midX = previewImageRect.Left;
                                    // With the neighbour to the left, the mark is halfway back
                                    // from this image's left edge. A current Left of 400 and a
                                    // neighbour Right of 360 give X 380.
                                    midX -= (previewImageRect.Left - neighbourRect.Right) / 2.0;
                                }
                                markX = midX;
                            }
                        }
                        else
                        {
                            bool isMarkOnLeft = i_isBefore;
                            if (this.LayoutDirection.Equals(DtLayoutDirection.RightToLeft))
                            {
                                isMarkOnLeft = !i_isBefore;
                            }
                            if (isMarkOnLeft)
                            {
                                // When the neighbour is in another row, the mark is placed just
                                // outside this image's edge, on the side mirrored for
                                // right-to-left layout.
                                markX = previewImageRect.Left - CDtWorkPaneDefines.INSERT_LINE_OFFSET_OUTSIDE_PREVIEW_IMAGE;
                            }
                            else
                            {
                                markX = previewImageRect.Right + CDtWorkPaneDefines.INSERT_LINE_OFFSET_OUTSIDE_PREVIEW_IMAGE;
                            }
                        }
                        // The mark is kept at least 3 inside the wider of viewport and extent.
                        // Example: markX -5 becomes 3. With a viewport width of 800 and an extent
                        // width of 600, markX 799 becomes 797.
                        if (markX < 3.0)
                        {
                            markX = 3.0;
                        }
                        double maxWidth = Math.Max(this.ViewportWidth, this.ExtentWidth);
                        if (maxWidth <= markX + 3.0)
                        {
                            markX = maxWidth - 3.0;
                        }
                        // Both corners share X, so the rectangle has zero width and works as a
                        // vertical line from markTop to markBottom.
                        insertMarkArea = new Rect(new Point(markX, markTop), new Point(markX, markBottom));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createPrintPageInsertMarkArea", "Return = {0}", new object[] { insertMarkArea });
            }
            return insertMarkArea;
        }

        // <summary>
        // 指定された方向に応じてフォーカスを移動します。
        // </summary>
        // <param name="i_itemsControl">
        // アイテムグループコントロール
        // </param>
        // <param name="i_direction">
        // フォーカスを移動する方向
        // </param>
        // <remarks>この処理で I_direction がワークペインの範囲外を指した場合は、フォーカスの移動は行わない。</remarks>
        private void moveFocus(CDtWorkPaneItemsControl i_itemsControl, FocusNavigationDirection i_direction)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".moveFocus", "Argument1 = {0} : Argument2 = {1}", new object[] { i_itemsControl, i_direction });

                if (i_itemsControl == null)
                {
                    return;
                }
                // The focused element's templated parent tells which manuscript page currently
                // holds focus within the control's focus scope.
                FrameworkElement focusedElement = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(i_itemsControl)) as FrameworkElement;
                CDtManuscriptPage manuscriptPage = null;
                if (focusedElement != null)
                {
                    manuscriptPage = focusedElement.TemplatedParent as CDtManuscriptPage;
                }
                CDtPageViewModel pageViewModel = null;
                if (manuscriptPage != null)
                {
                    pageViewModel = manuscriptPage.DataContext as CDtPageViewModel;
                }
                else
                {
                    // フォーカス中のページがなければ最後に選択されたページを基準にする
                    IList<int> workPaneSelectedIndexes = BinderStatusViewModel.GetWorkPaneSelectedIndexes();
                    if (workPaneSelectedIndexes.Any<int>())
                    {
                        // Without a focused page, the last selected index is the reference. With
                        // selection [1, 4, 6], page 6 is used.
                        int pageIndex = workPaneSelectedIndexes.Last<int>();
                        pageViewModel = PrintPages.SelectMany((CDtPrintPageViewModel printPage) => printPage.Pages).ElementAtOrDefault(pageIndex);
                    }
                }
                if (pageViewModel != null)
                {
                    Rect scrollTargetManuscriptPageRect;

                    // This overload passes false as the visibility check's second argument, while
                    // the page-target overload passes true.
                    if (IsManuscriptPageVisible(pageViewModel.PageIndex, false) == false)
                    {
                        scrollTargetManuscriptPageRect = GetScrollTargetManuscriptPageRect(pageViewModel.PageIndex, true);
                        ExecuteScrollCommand(scrollTargetManuscriptPageRect.X, scrollTargetManuscriptPageRect.Y);
                    }
                    int imageNoMinus = pageViewModel.ImageNo - 1;
                    int pageIndexInPrintPage = this.ConvertToPageIndexInPrintPage(pageViewModel);
                    if (0 <= pageIndexInPrintPage)
                    {
                        // Focus is placed on the reference page first. A negative in-page index
                        // skips this step.
                        i_itemsControl.SetFocusToManuscriptPage(imageNoMinus, pageIndexInPrintPage);
                    }
                }
                // The next page is predicted from the direction and the current rows even when no
                // reference page was found, and focus moves only when a prediction exists.
                CDtPageViewModel predictedPageViewModel = CDtWorkPaneAssistant.PredictFocus(i_direction, PrivateRows);
                if (predictedPageViewModel != null)
                {
                    moveFocus(i_itemsControl, predictedPageViewModel);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".moveFocus");
            }
        }

        // <summary> 
        // 指定されたページへフォーカスを移動します。
        // </summary>
        // <param name="i_itemsControl">
        // アイテムグループコントロール
        // </param>
        // <param name="i_pageViewModel">
        // フォーカス移動対象原稿ページ
        // </param>
        private void moveFocus(CDtWorkPaneItemsControl i_itemsControl, CDtPageViewModel i_pageViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".moveFocus", "Argument1 = {0} : Argument2 = {1}", new object[] { i_itemsControl, i_pageViewModel });

                if (i_itemsControl != null && i_pageViewModel != null)
                {
                    // The view scrolls to the page before focus moves when it is not visible, so
                    // the focused element is realised and on screen.
                    if (!IsManuscriptPageVisible(i_pageViewModel.PageIndex, true))
                    {
                        Rect scrollTargetManuscriptPageRect = GetScrollTargetManuscriptPageRect(i_pageViewModel.PageIndex, true);
                        ExecuteScrollCommand(scrollTargetManuscriptPageRect.X, scrollTargetManuscriptPageRect.Y);
                    }
                    int imageNoMinus = i_pageViewModel.ImageNo - 1;
                    int pageIndexInPrintPage = this.ConvertToPageIndexInPrintPage(i_pageViewModel);

                    // Unlike the direction-based overload, this call is made without checking that
                    // the in-page index is non-negative.
                    i_itemsControl.SetFocusToManuscriptPage(imageNoMinus, pageIndexInPrintPage);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".moveFocus");
            }
        }

        // <summary>
        // 先頭へフォーカスを移動します。
        // </summary>
        // <param name="i_itemsControl">
        // アイテムグループコントロール
        // </param>
        private void moveFocusToHome(CDtWorkPaneItemsControl i_itemsControl)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".moveFocusToHome", "Argument1 = {0}", new object[] { i_itemsControl });

                // The first page across all print pages is the target. When there are no pages,
                // the result is null and moveFocus does nothing.
                CDtPageViewModel pageViewModel = PrintPages.SelectMany((CDtPrintPageViewModel printPage) => printPage.Pages).FirstOrDefault<CDtPageViewModel>();

                moveFocus(i_itemsControl, pageViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".moveFocusToHome");
            }
        }

        // <summary>
        // 末尾へフォーカスを移動
        // </summary>
        // <param name="i_itemsControl">
        // アイテムグループコントロール
        // </param>
        private void moveFocusToEnd(CDtWorkPaneItemsControl i_itemsControl)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".moveFocusToEnd", "Argument1 = {0}", new object[] { i_itemsControl });

                // The last page across all print pages is the target. An empty pane yields null,
                // which moveFocus ignores.
                CDtPageViewModel pageViewModel = PrintPages.SelectMany((CDtPrintPageViewModel printPage) => printPage.Pages).LastOrDefault<CDtPageViewModel>();

                moveFocus(i_itemsControl, pageViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".moveFocusToEnd");
            }
        }
        #endregion
    }
}
