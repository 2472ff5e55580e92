/*
 * Drives a full-screen slideshow of the manuscript pages, one page per step, with an end screen
 * after the last page. The constructor first snapshots the shared editor state: zoom, work pane
 * style, extend mode, image margin and preview option. It then forces full-screen values, saves
 * the existing command map and binds this class's mouse, key and context-menu commands. Once the
 * window has loaded, windowLoaded hides the editing overlays and installs the close and cursor
 * actions; until then those actions are null. Next and Previous move the current page or switch
 * between the page image and the end text. windowClosing undoes every change in turn, and a timer
 * hides the cursor after three seconds without mouse movement.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.View;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// CDtFullScreenWindowクラスのViewModelクラスです。
    /// </summary>
    public class CDtFullScreenWindowViewModel : CDtViewModelBase
    {
        #region Variables

        /// <summary>クラス名</summary>
        private const string CLASS_NAME = "CDtFullScreenWindowViewModel";
        /// <summary>
        /// Shared editor state that this class changes while full screen is open and restores when
        /// the window closes.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;
        /// <summary>
        /// The fields from here to m_previewOption hold the editor values captured in the
        /// constructor, which restoreSetting writes back.
        /// </summary>
        private DtWorkPaneStyle m_WorkPaneStyle;
        private DtZoomModes m_ZoomMode;
        private double m_Zoom;
        private double m_ManuscriptZoom;
        private DtExtendMode m_ExtendMode;
        private Thickness m_ImageMargin;
        private DtWorkPanePreviewOption m_previewOption;
        /// <summary>
        /// The editor's existing command map, captured before this class installs its own commands;
        /// windowClosing installs each entry again.
        /// </summary>
        private Dictionary<string, ICommand> m_CommandCollection;
        /// <summary>
        /// Mouse.OverrideCursor as it was when the window loaded; it is cleared while full screen
        /// is open and put back on close.
        /// </summary>
        private Cursor m_overrideCursor;
        /// <summary>
        /// The page image's effect before full screen began; windowLoaded removes it from the image
        /// and windowClosing puts it back.
        /// </summary>
        private Effect m_imageEffect;
        /// <summary>
        /// Counts down the idle time before the cursor is hidden; a mouse move stops and restarts
        /// it, which resets the countdown.
        /// </summary>
        private readonly DispatcherTimer m_cursorTimer;
        /// <summary>
        /// Last mouse position seen; it starts at (0,0) and is used to ignore move events in which
        /// the pointer did not actually move.
        /// </summary>
        private Point m_previousPoint;
        /// <summary>
        /// True while the cursor is hidden, so a repeated tick or a repeated move does not apply
        /// the same cursor twice.
        /// </summary>
        private bool m_isHiddenCursor;

        /// <summary>カーソル非表示判断の間隔時間</summary>
        private static readonly TimeSpan HIDE_CURSOR_TIME = new TimeSpan(0, 0, 0, 3);

        #endregion

        #region Constructers / Destructor
        /// <summary>
        /// CDtFullScreenWindowViewModelクラスのデフォルトコンストラクターです。
        /// </summary>
        private CDtFullScreenWindowViewModel() { }

        /// <summary>
        /// CDtFullScreenWindowViewModelクラスのコンストラクターです。
        /// </summary>
        internal CDtFullScreenWindowViewModel(CDtCommonStatusViewModel i_commonStatusViewModel, CDtManuscriptWorkPane i_manuscriptPane)
        {
            // All settings are read before any are changed, so the snapshot holds the editor's own
            // values rather than the full-screen ones.
            m_commonStatusViewModel = i_commonStatusViewModel;
            ManuscriptWorkPane = i_manuscriptPane;
            m_ZoomMode = m_commonStatusViewModel.ZoomMode;
            m_Zoom = m_commonStatusViewModel.Zoom;
            m_ManuscriptZoom = m_commonStatusViewModel.ManuscriptWorkPaneViewModel.Zoom;

            m_WorkPaneStyle = m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle;
            m_ExtendMode = m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode;
            m_ImageMargin = m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.ImageMargin;
            m_previewOption = m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PreviewOption;

            // Forces a whole-page zoom in the manuscript style with no extension, no image margin
            // and no preview; m_Zoom and m_ManuscriptZoom are saved here but set only on restore.
            m_commonStatusViewModel.ZoomMode = DtZoomModes.PageAll;
            m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle = DtWorkPaneStyle.Manuscript;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode = DtExtendMode.NormalMode;

            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.ImageMargin = new Thickness(0);

            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PreviewOption = DtWorkPanePreviewOption.None;

            // An empty menu replaces the editor's context menu until contextMenuOpeningExecute
            // installs the full-screen window's own menu.
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(new ContextMenu());

            // The map is captured before SetCommand replaces any entries, so windowClosing can
            // rebind each editor command to its key.
            m_CommandCollection = m_commonStatusViewModel.InternalProperty.CommandBindingsList.CommandCollection;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetFrameworkCommand();
            m_commonStatusViewModel.SetCommand(DtCommandList.PreviewMouseWheelCommand, PreviewMouseWheelCommand);
            m_commonStatusViewModel.SetCommand(DtCommandList.PreviewKeyDown, PreviewKeyDownCommand);
            m_commonStatusViewModel.SetCommand(DtCommandList.ContextMenuOpening, ContextMenuOpeningCommand);
            // A left-button release steps forward, so each click advances in the same way as the
            // Next keys.
            m_commonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonUp, NextCommand);
            m_commonStatusViewModel.SetCommand(DtCommandList.MouseMoveCommand, MouseMoveCommand);
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.ClearImage();

            // The timer starts at once, so the cursor can be hidden three seconds after opening
            // even if the mouse never moves.
            m_cursorTimer = new DispatcherTimer();
            m_cursorTimer.Interval = HIDE_CURSOR_TIME;
            m_cursorTimer.Tick += (dispatcherTimerTickHandler);
            m_cursorTimer.Start();
        }

        #endregion

        #region Properties
        /// <summary>
        /// 原稿ビューです。
        /// </summary>
        public CDtManuscriptWorkPane ManuscriptWorkPane
        {
            get
            {
                return _manuscriptWorkPane;
            }
            // Set once by the constructor and cleared to null by windowClosing; each change raises
            // a property-change notification for the view.
            private set
            {
                _manuscriptWorkPane = value;
                NotifyPropertyChanged("ManuscriptWorkPane");
            }
        }

        /// <summary>
        /// Close action
        /// </summary>
        private Action CloseAction { get; set; }

        /// <summary>
        /// Cange cursor action
        /// </summary>
        private Action<Cursor> CangeCursorAction { get; set; }

        /// <summary>
        /// Visibility of the "PageImage" element, which is looked up on first use and cached in
        /// _pageImage. The end text "m_endText" is always given the opposite state: setting
        /// Collapsed shows the end text, and setting Visible hides it.
        /// </summary>
        private Visibility PageImageVisibility
        {
            get
            {
                if (_pageImage == null)
                {
                    _pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(ManuscriptWorkPane.WorkPaneScrollViewer, "PageImage");
                }
                return _pageImage.Visibility;
            }
            set
            {
                if (_pageImage == null)
                {
                    _pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(ManuscriptWorkPane.WorkPaneScrollViewer, "PageImage");
                }
                // The window and the end text are looked up only when the value actually changes,
                // so setting the current value costs nothing.
                if (_pageImage.Visibility != value)
                {
                    _pageImage.Visibility = value;
                    // The window is reached from the pane's scroll viewer, so this setter needs
                    // ManuscriptWorkPane to be set when it is called.
                    var window = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Window>(ManuscriptWorkPane.WorkPaneScrollViewer, "FullScreenWindow");
                    var endElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<TextBlock>(window, "m_endText");
                    endElement.Visibility = value == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// イメージエフェクト
        /// </summary>
        private Effect ImageEffect
        {
            get
            {
                if (_pageImage == null)
                {
                    _pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(ManuscriptWorkPane.WorkPaneScrollViewer, "PageImage");
                }
                return _pageImage.Effect;
            }
            // Uses the same cached "PageImage" lookup as PageImageVisibility, and assigns the
            // effect only when it differs from the current one.
            set
            {
                if (_pageImage == null)
                {
                    _pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(ManuscriptWorkPane.WorkPaneScrollViewer, "PageImage");
                }
                if (_pageImage.Effect != value)
                {
                    _pageImage.Effect = value;
                }
            }
        }
        #endregion

        #region Variable
        private CDtManuscriptWorkPane _manuscriptWorkPane;
        /// <summary>
        /// PageImage
        /// </summary>
        private Image _pageImage;
        #endregion

        #region Methods

        #region dispatcherTimerTickHandler
        /// <summary>
        /// カーソル非表示タイマー用イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void dispatcherTimerTickHandler(object i_sender, EventArgs i_args)
        {
            // The timer is stopped on every tick, so it fires once per idle period and runs again
            // only when mouseMoveExecute restarts it.
            m_cursorTimer.Stop();
            // カーソル非表示操作
            if (!m_isHiddenCursor && CangeCursorAction != null)
            {
                CangeCursorAction(Cursors.None);

                // フラグの設定
                m_isHiddenCursor = true;
            }
        }
        #endregion

        #region Commands
        #region MouseMoveCommand
        #region Variable
        private CDtIntegrateRelayCommand m_mouseMoveCommand;
        #endregion

        #region Property
        public ICommand MouseMoveCommand
        {
            get
            {
                if (m_mouseMoveCommand == null)
                {
                    // Built on first access and then cached, so the constructor and every later
                    // caller share a single instance.
                    m_mouseMoveCommand = new CDtIntegrateRelayCommand(mouseMoveExecute, false);
                }
                return m_mouseMoveCommand;
            }
        }
        #endregion

        #region mouseMoveExecute
        private void mouseMoveExecute(object i_parameter)
        {
            var triggerArgs = i_parameter as CDtTriggerActionCommandArgs;
            // 引数の型チェック
            if (triggerArgs != null)
            {
                var sender = triggerArgs.CommandParameter as FrameworkElement;
                // 座標取得
                Point currentPoint = Mouse.GetPosition(sender);
                // カーソル位置が変更されていなければ処理しない
                if (m_previousPoint == currentPoint)
                {
                    return;
                }
                // 座標移動を記録する
                m_previousPoint = currentPoint;

                // Stopping and then starting the timer restarts the three-second countdown from
                // this move.
                m_cursorTimer.Stop();
                // カーソル表示操作
                if (m_isHiddenCursor && CangeCursorAction != null)
                {
                    CangeCursorAction(Cursors.Arrow);

                    // フラグの設定
                    m_isHiddenCursor = false;
                }
                m_cursorTimer.Start();
            }
        }
        #endregion
        #endregion // MouseMoveCommand

        #region PreviewMouseWheelCommand
        #region Variable
        private CDtIntegrateRelayCommand m_previewMouseWheelCommand;
        #endregion

        #region Property
        public ICommand PreviewMouseWheelCommand
        {
            get
            {
                if (m_previewMouseWheelCommand == null)
                {
                    m_previewMouseWheelCommand = new CDtIntegrateRelayCommand(previewMouseWheelExecute);
                }
                return m_previewMouseWheelCommand;
            }
        }
        #endregion

        #region previewMouseWheelExecute
        /// <summary>
        /// Turning the wheel toward the user (Delta below zero) steps forward; any other Delta,
        /// including zero, steps back.
        /// </summary>
        private void previewMouseWheelExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewMouseWheelExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                var triggerArgs = i_parameter as CDtTriggerActionCommandArgs;
                var mouseEventArgs = triggerArgs.EventArgs as MouseWheelEventArgs;
                if (mouseEventArgs.Delta < 0)
                {
                    NextCommand.Execute(null);
                }
                else
                {
                    PreviousCommand.Execute(null);
                }
                var args = triggerArgs.EventArgs as MouseWheelEventArgs;
                // Marking the event handled stops the scroll viewer from also scrolling the page.
                args.Handled = true;

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // PreviewMouseWheelCommand

        #region PreviewKeyDownCommand
        #region Variable
        private CDtIntegrateRelayCommand m_previewKeyDownCommand;
        #endregion

        #region Property
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                if (m_previewKeyDownCommand == null)
                {
                    m_previewKeyDownCommand = new CDtIntegrateRelayCommand(previewKeyDownExecute);
                }
                return m_previewKeyDownCommand;
            }
        }
        #endregion

        #region previewKeyDownExecute
        /// <summary>
        /// Escape closes the window, Up, Left and PageUp step back, and Down, Right, Return and
        /// PageDown step forward. Home and End do nothing.
        /// </summary>
        private void previewKeyDownExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewKeyDownExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                var triggerArgs = i_parameter as CDtTriggerActionCommandArgs;
                var args = triggerArgs.EventArgs as KeyEventArgs;
                switch (args.Key)
                {
                    case Key.Escape:
                        // Unlike the Next and Close commands, this call does not check CloseAction
                        // for null, so it depends on windowLoaded having run first.
                        CloseAction();
                        break;
                    case Key.Up:
                    case Key.Left:
                    case Key.PageUp:
                        PreviousCommand.Execute(null);
                        break;
                    case Key.Down:
                    case Key.Right:
                    case Key.Return:
                    case Key.PageDown:
                        NextCommand.Execute(null);
                        break;
                    case Key.Home:
                        break;
                    case Key.End:
                        break;
                    default:
                        // 何もしない
                        break;
                }
                // Every key is marked handled, including keys with no action, so none of them
                // reaches the editor controls underneath.
                args.Handled = true;

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // PreviewKeyDownCommand

        #region NextCommand
        #region Variable
        private CDtIntegrateRelayCommand m_nextCommand;
        #endregion

        #region Property
        public ICommand NextCommand
        {
            get
            {
                if (m_nextCommand == null)
                {
                    m_nextCommand = new CDtIntegrateRelayCommand(nextCommandExecute);
                }
                return m_nextCommand;
            }
        }
        #endregion

        #region nextCommandExecute
        /// <summary>
        /// The end text counts as one extra step after the last page. With PageCount 3, the index
        /// moves 0 to 1 and then 1 to 2. The next step collapses the page image to show the end
        /// text, and the step after that closes the window.
        /// </summary>
        private void nextCommandExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(nextCommandExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                // 表紙画像→原稿ページ
                if (PageImageVisibility == Visibility.Visible)
                {
                    var docVM = m_commonStatusViewModel.DocumentViewModel;
                    var nextPagaIndex = docVM.CurrentPageIndex;
                    // Only advances while the index is below the last index (PageCount - 1); at
                    // the last page the image is hidden instead.
                    if (nextPagaIndex < docVM.PageCount - 1)
                    {
                        docVM.SetCurrentPageWithSelectPage(++nextPagaIndex);
                    }
                    else
                    {
                        PageImageVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (CloseAction != null)
                    {
                        CloseAction();
                    }
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // NextCommand

        #region PreviousCommand
        #region Variable
        private CDtIntegrateRelayCommand m_previousCommand;
        #endregion

        #region Property
        public ICommand PreviousCommand
        {
            get
            {
                if (m_previousCommand == null)
                {
                    m_previousCommand = new CDtIntegrateRelayCommand(previousCommandExecute);
                }
                return m_previousCommand;
            }
        }
        #endregion

        #region previousCommandExecute
        /// <summary>
        /// Steps back through the same sequence that nextCommandExecute follows. From the end text
        /// it only shows the page image again, which returns to the last page without changing the
        /// index. At page 0 it does nothing.
        /// </summary>
        private void previousCommandExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previousCommandExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                var docVM = m_commonStatusViewModel.DocumentViewModel;
                var currentPagaIndex = docVM.CurrentPageIndex;
                // ページ→表紙画像
                if (PageImageVisibility == Visibility.Visible)
                {
                    if (0 < currentPagaIndex)
                    {
                        docVM.SetCurrentPageWithSelectPage(--currentPagaIndex);
                    }
                    else
                    {
                        // 何もしない
                    }
                }
                else
                {
                    PageImageVisibility = Visibility.Visible;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // PreviousCommand

        #region CloseCommand
        #region Variable
        private CDtIntegrateRelayCommand m_closeCommand;
        #endregion

        #region Property
        public ICommand CloseCommand
        {
            get
            {
                if (m_closeCommand == null)
                {
                    m_closeCommand = new CDtIntegrateRelayCommand(closeCommandExecute);
                }
                return m_closeCommand;
            }
        }
        #endregion

        #region closeCommandExecute
        private void closeCommandExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(closeCommandExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                if (CloseAction != null)
                {
                    CloseAction();
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // CloseCommand

        #region ContextMenuOpeningCommand
        #region Variable
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;
        #endregion

        #region Property
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if (_contextMenuOpeningCommand == null)
                {
                    _contextMenuOpeningCommand = new CDtIntegrateRelayCommand(contextMenuOpeningExecute);
                }
                return _contextMenuOpeningCommand;
            }
        }
        #endregion

        #region contextMenuOpeningExecute
        private void contextMenuOpeningExecute(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(contextMenuOpeningExecute));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                // The menu is fetched from the full-screen window's resources at each opening and
                // replaces the empty menu set in the constructor; TryFindResource gives null when
                // "m_contextMenu" is not defined.
                var triggerArgs = i_parameter as CDtTriggerActionCommandArgs;
                var scroll = triggerArgs.AssociatedObject as ScrollViewer;
                var win = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Window>(scroll, "FullScreenWindow") as Window;
                var modeAdorner = win.TryFindResource("m_contextMenu") as ContextMenu;
                // コンテキストメニュー設定
                m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(modeAdorner);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion
        #endregion // ContextMenuOpeningCommand

        #region WindowClosingCommand

        private ICommand _windowClosingCommand;
        public ICommand WindowClosingCommand
        {
            get
            {
                if (_windowClosingCommand == null)
                {
                    _windowClosingCommand = new CDtIntegrateRelayCommand(windowClosing, false);
                }
                return _windowClosingCommand;
            }
        }

        /// <summary>
        /// Reverses the changes made by windowLoaded and the constructor. The page image is made
        /// visible and its effect restored before ManuscriptWorkPane is cleared, because both steps
        /// reach the visual tree through that pane.
        /// </summary>
        private void windowClosing(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(windowClosing));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                // Puts back the global override cursor that windowLoaded cleared.
                Mouse.OverrideCursor = m_overrideCursor;
                // Making the image visible also hides the end text, in case the window closes
                // while the end text is showing.
                PageImageVisibility = Visibility.Visible;
                var adornerDecorator = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<AdornerDecorator>(ManuscriptWorkPane.WorkPaneScrollViewer, "ADLayer");
                adornerDecorator.AdornerLayer.Visibility = Visibility.Visible;

                var modeWorkPane = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<UserControl>(ManuscriptWorkPane.WorkPaneScrollViewer, "ModeWorkPane");
                modeWorkPane.Visibility = Visibility.Visible;

                ImageEffect = m_imageEffect;

                ManuscriptWorkPane = null;
                restoreSetting();
                // The editor's framework commands are set again first, and then each saved entry
                // is bound once more to its command.
                m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetFrameworkCommand();
                foreach (var item in m_CommandCollection)
                {
                    // Each key must be the exact name of a DtCommandList member, because
                    // Enum.Parse throws for any other name.
                    var key = (DtCommandList)Enum.Parse(typeof(DtCommandList), item.Key);
                    m_commonStatusViewModel.SetCommand(key, item.Value);
                }
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// Writes back every value captured in the constructor; the work pane style is set first,
        /// then the zoom mode, then the numeric zoom values.
        /// </summary>
        private void restoreSetting()
        {
            m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle = m_WorkPaneStyle;
            m_commonStatusViewModel.ZoomMode = m_ZoomMode;
            m_commonStatusViewModel.Zoom = m_Zoom;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.Zoom = m_ManuscriptZoom;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode = m_ExtendMode;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.ImageMargin = m_ImageMargin;
            m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PreviewOption = m_previewOption;
        }
        #endregion

        #region WindowLoadedCommand

        private ICommand _windowLoadedCommand;
        public ICommand WindowLoadedCommand
        {
            get
            {
                if (_windowLoadedCommand == null)
                {
                    _windowLoadedCommand = new CDtIntegrateRelayCommand(windowLoaded, false);
                }
                return _windowLoadedCommand;
            }
        }

        /// <summary>
        /// Does nothing if the pane or its full-screen window cannot be found, in which case the
        /// close and cursor actions stay null.
        /// </summary>
        private void windowLoaded(object i_parameter)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(windowLoaded));
            try
            {
                // Log
                CDtDefines.Logger.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_parameter);

                var fullScreenWindow = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Window>(ManuscriptWorkPane?.WorkPaneScrollViewer, "FullScreenWindow") as Window;
                if (fullScreenWindow != null)
                {
                    // Gives keyboard focus to the scroll viewer so that key presses are routed to
                    // the element that carries PreviewKeyDownCommand.
                    Keyboard.Focus(ManuscriptWorkPane.WorkPaneScrollViewer);
                    var adornerLayer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<AdornerDecorator>(ManuscriptWorkPane.WorkPaneScrollViewer, "ADLayer");
                    // AdornerLayerを非表示
                    adornerLayer.AdornerLayer.Visibility = Visibility.Hidden;
                    // ModeWorkPaneを非表示
                    var modeWorkPane = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<UserControl>(ManuscriptWorkPane.WorkPaneScrollViewer, "ModeWorkPane");
                    modeWorkPane.Visibility = Visibility.Hidden;

                    // The original effect is captured only while m_imageEffect is null, so a later
                    // call does not overwrite the saved effect with the null set below.
                    if (m_imageEffect == null)
                    {
                        m_imageEffect = ImageEffect;
                        ImageEffect = null;
                    }

                    // Installed only once; Mouse.OverrideCursor takes precedence over element
                    // cursors, so it is saved and cleared here, or the window cursor set by the
                    // hide timer would have no effect.
                    if (CangeCursorAction == null)
                    {
                        CangeCursorAction = (i_cursor) => { fullScreenWindow.Cursor = i_cursor; };
                        m_overrideCursor = Mouse.OverrideCursor;
                        Mouse.OverrideCursor = null;
                        fullScreenWindow.Cursor = Cursors.Arrow;
                    }

                    if (CloseAction == null)
                    {
                        // The lambda captures this window instance, so the close action always
                        // closes the window found here.
                        CloseAction = () =>
                        {
                            fullScreenWindow.Close();
                        };
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }
        #endregion

        #endregion // Commands

        #endregion // Methods
    }
}
