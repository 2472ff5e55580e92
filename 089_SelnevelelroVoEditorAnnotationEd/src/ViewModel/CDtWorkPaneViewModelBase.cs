/*
 * Base view model for the annotation work pane: it turns WPF events, delivered as command
 * parameters, into virtual OnXxx hooks that subclasses override, and it owns the selection
 * machinery they share. That machinery is a rectangle and text tracker, a free-shape path tracker,
 * icon and area managers, and a set of context menus. Assigning AnnotationStatusViewModel in the
 * constructor subscribes to its change events, and those handlers route page, zoom, mode, display
 * and window changes into the hooks. The first Loaded command creates the trackers, managers and
 * menus, so members that use them without a null check must run only after that first Loaded.
 * Commands are cached per key, and Dispose detaches the events and releases the icon manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using DtRotateAngle = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// [AN-O.02.03-R.a] : ワークペインView用ViewModelの基底クラス
    /// </summary>
    internal class CDtWorkPaneViewModelBase : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// ログ用のクラス名を指定する定数
        /// ClassName for Log
        /// </summary>
        private const string LOG_CLASS_NAME = "WorkPaneViewModelBase";

        /// <summary>
        /// シグネチャの形状の表示/非表示のデフォルト値を表す定数
        /// Default value for Signature status hiding
        /// </summary>
        private const bool DEFAULT_SHOW_SIGNATURE_STATUS = true;

        /// <summary>
        /// メンバ変数を管理するフィールドのコレクション
        /// </summary>
        #region Fields
        /// <summary>
        /// オブジェクトの解放状況を保持します。
        /// trueの場合解放済みです。
        /// </summary>
        protected bool m_disposed;

        /// <summary>
        /// CommandFactory
        /// </summary>
        protected CDtCommandFactory m_commandFactory;

        /// <summary>
        /// 初回Loaded完了したか
        /// </summary>
        protected bool m_isFirstLoadedCompleted;

        /// <summary>
        /// ペインデータ
        /// Pane data
        /// </summary>
        protected readonly CDtPaneData m_paneData;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ページ上のアノテーションやシグネチャを選択矩形で選択する際に用いるトラッカー。
        /// [AN-O.02.03-R.h.٢] : コメント入力欄で表示する外字を数式またはテキストで展開した文字列を範囲選択するトラッカー。
        /// Selected Rectangle Tracker
        /// [AN-O.02.03-R.h.١] : Trackers for selecting some annotation or signature in selected rectangle.
        /// [AN-O.02.03-R.h.٢] : Tracker for selecting the characters of gaiji or the characters expanded the gaiji by equations or text displayed in the comment when selecting.
        /// </summary>
        private CDtSelectRectTracker m_tracker;

        /// <summary>
        /// [AN-O.02.03-R.aw.١] : 任意形状コントロールポイント。
        /// Free shape Control point
        /// </summary>
        private CDtPathTracker m_selectPointPath;

        /// <summary>
        /// PreviewMouseLeftButtonDown時のマウス座標
        /// Mouse point of PreviewMouseLeftButtonDown
        /// </summary>
        private Point? m_mouseLeftButtonDownPoint;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペイン上のコンテキストメニュー
        /// Workpane ContextMenu
        /// </summary>
        private ContextMenu m_workpaneContext;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペイン上のシグネチャ用コンテキストメニュー
        /// Signature ContextMenu on WorkPane
        /// </summary>
        private ContextMenu m_signatureContext;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペイン上のアノテーション用コンテキストメニュー
        /// Annotation ContextMenu on WorkPane
        /// </summary>
        private ContextMenu m_annotationContext;

        /// <summary>
        /// [AN-O.02.03-R.h.٢] : ワークペイン上の手書き文字列用コンテキストメニュー
        /// Manuscript text ContextMenu on WorkPane
        /// </summary>
        private ContextMenu m_manuscriptTextContext;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペイン上の範囲版選択モード用コンテキストメニュー
        /// Selected area on WorkPane
        /// </summary>
        private ContextMenu m_selectAreaModeContext;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペイン上のなしのシグネチャ用コンテキストメニュー
        /// None ContextMenu on WorkPane
        /// </summary>
        private ContextMenu m_noneContext;

        /// <summary>
        /// [AN-O.02.03-R.h.٢] : EditModeのうち「コメント入力モード」及び「コメント検索モード」を判定するDelegate
        /// CanExecute EditMode Delegate
        /// [AN-O.02.03-R.h.٢] : A delegate to determine either "Comment Insertion Mode" or "Comment Search Mode" of the EditMode.
        /// </summary>
        private Func<bool> m_shouldExecuteOnCanEditDelegate;

        /// <summary>
        /// AnnotationStatusViewModel
        /// </summary>
        private CDtAnnotationStatusViewModel _statusViewModel;

        /// <summary>
        /// [AN-O.02.03-R.ah] : アイコン表示/非表示管理モジュール
        /// IconManager
        /// [AN-O.02.03-R.ah] : The module to manage the visible status of icons
        /// </summary>
        private CDtIconManager _iconManager;

        /// <summary>
        /// [AN-O.08.01-F.ad] : 選択範囲管理モジュール
        /// SelectAreaManager
        /// </summary>
        private CDtSelectAreaManager _areaManager;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : ワークペインコンテキストメニュー種別
        /// ShowWorkPaneContextMenu
        /// </summary>
        private DtWorkPaneContextMenuTypes _workPaneContextMenuType;

        /// <summary>
        /// [AN-O.02.03-R.h.١] : コンテキストメニューの表示状態
        /// ContextMenu show status
        /// </summary>
        private bool _isContextMenuVisible;
        #endregion

        /// <summary>
        /// メンバ変数のプロパティのコレクション
        /// </summary>
        #region Properties

        /// <summary>
        /// AnnotationStatusViewModel
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return _statusViewModel;
            }
            private set
            {
                // The comparison means that assigning the instance already held does nothing, so
                // the handlers are never subscribed twice through this setter.
                if (_statusViewModel != value)
                {
                    // This has to run before the field is overwritten, because the previous
                    // instance is only reachable through _statusViewModel at this point. The old
                    // instance's handlers are removed and the new instance's handlers are added,
                    // in that order.
                    setAnnotationStatusViewModel(value, _statusViewModel);
                    _statusViewModel = value;
                    NotifyPropertyChanged("AnnotationStatusViewModel");
                }
            }
        }

        /// <summary>
        /// [AN-O.02.03-R.ah] : アイコン表示/非表示管理モジュール
        /// IconManager
        /// [AN-O.02.03-R.ah] : The module to manage the visible status of icons
        /// </summary>
        public CDtIconManager IconManager
        {
            get
            {
                return _iconManager;
            }
            private set
            {
                // Unlike AnnotationStatusViewModel, this setter does not compare values, so it
                // raises a change notification on every assignment, including when Dispose assigns
                // null. AreaManager behaves the same way.
                _iconManager = value;
                NotifyPropertyChanged("IconManager");
            }
        }

        /// <summary>
        /// [AN-O.08.01-F.ad] : 選択範囲管理モジュール
        /// SelectAreaManager
        /// </summary>
        public CDtSelectAreaManager AreaManager
        {
            get
            {
                return _areaManager;
            }
            private set
            {
                _areaManager = value;
                NotifyPropertyChanged("AreaManager");
            }
        }

        /// <summary>
        /// 選択矩形でドラッグ中かどうか
        /// True when dragging the select rectangle
        /// </summary>
        internal bool IsSelectingRect
        {
            get
            {
                // Returns false while the tracker does not exist yet (before the first Loaded) and
                // when DraggedProperty has no value. Otherwise it returns the tracker's drag flag.
                // Because of this, ToString and the tracking handlers can read the property at any
                // time without dereferencing a null tracker.
                bool dragging = false;
                if (m_tracker != null)
                {
                    if (m_tracker.DraggedProperty.HasValue)
                    {
                        dragging = m_tracker.DraggedProperty.Value;
                    }
                }

                return dragging;
            }
        }

        /// <summary>
        /// [AN-O.02.03-R.h.١] : WorkPaneContextMenuType
        /// WorkPaneContextMenuType
        /// </summary>
        public DtWorkPaneContextMenuTypes WorkPaneContextMenuType
        {
            get
            {
                return _workPaneContextMenuType;
            }
            private set
            {
                // The private setter is assigned only in contextMenuOpeningExecute, with the type
                // chosen by GetShowContextMenuType. Equal values raise no notification.
                if (_workPaneContextMenuType != value)
                {
                    _workPaneContextMenuType = value;
                    NotifyPropertyChanged("WorkPaneContextMenuType");
                }
            }
        }

        /// <summary>
        /// [AN-O.02.03-R.h.١] : コンテキストメニューの表示状態
        /// ContextMenu show status
        /// </summary>
        internal bool IsContextMenuVisible
        {
            get
            {
                return _isContextMenuVisible;
            }

            private set
            {
                // The flag is set true when a non-empty menu opens and recomputed from the menus'
                // visibility when one closes. ModeChangedFinalize forces it to false. While it is
                // true, previewMouseLeftButtonDownExecute returns before any hit test or
                // selection.
                if (_isContextMenuVisible != value)
                {
                    _isContextMenuVisible = value;
                    NotifyPropertyChanged("IsContextMenuVisible");
                }
            }
        }

        /// <summary>
        /// [AN-O.02.03-R.bd.١] : シグネチャの形状の表示／非表示
        /// Show signature status
        /// [AN-O.02.03-R.bd.١] : The hide/visible of the Signature status
        /// </summary>
        public bool ShowSignatureStatus
        {
            get
            {
                return _showSignatureStatus;
            }
            set
            {
                // The public setter notifies only on a real change. readSettingData overwrites the
                // default during the first Loaded.
                if (_showSignatureStatus != value)
                {
                    _showSignatureStatus = value;
                    NotifyPropertyChanged("ShowSignatureStatus");
                }
            }
        }
        /// <summary>
        /// Starts at DEFAULT_SHOW_SIGNATURE_STATUS (true). readSettingData falls back to the same
        /// constant when the stored setting cannot be parsed as a boolean.
        /// </summary>
        private bool _showSignatureStatus = DEFAULT_SHOW_SIGNATURE_STATUS;
        #endregion

        /// <summary>
        /// メソッドのコレクション
        /// </summary>
        #region Methods

        /// <summary>
        /// [AN-O.02.03-R.g.١] : デフォルトコンストラクタ
        /// Default constructor
        /// </summary>
        private CDtWorkPaneViewModelBase()
        {
        }

        /// <summary>
        /// [AN-O.02.03-R.a] : コンストラクタ
        /// Constructor
        /// </summary>
        public CDtWorkPaneViewModelBase(CDtAnnotationStatusViewModel i_annotationStatusViewModel, Func<bool> i_shouldExecuteOnCanEditDelegate)
        {
            m_disposed = false;

            // The assignment goes through the property setter, so the status view model's Common,
            // PropertyChanged and PageEdited events are hooked here in the constructor, well
            // before the first Loaded. The handlers must therefore cope with the trackers and
            // managers still being null until Loaded has run.
            AnnotationStatusViewModel = i_annotationStatusViewModel;
            // The factory keeps its own reference to the same status view model. Commands that
            // take a CanExecute predicate read ParameterForRelayCommandCanExecute from it when
            // they are first created in a command getter.
            m_commandFactory = new CDtCommandFactory(i_annotationStatusViewModel);
            m_paneData = new CDtPaneData();
            // The delegate may be null. loadedExecute tests it for null before calling it.
            m_shouldExecuteOnCanEditDelegate = i_shouldExecuteOnCanEditDelegate;
        }

        /// <summary>
        /// コマンドのプロパティを保護するフィールドのコレクション
        /// </summary>
        #region Commands

        /// <summary>
        /// [AN-O.06.14.b] : [コマンド] LoadedCommand
        /// LoadedCommand
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Like every command here, this one is built once and cached under the key
                // "LoadedCommand" inside the factory. The false argument is the isLogCommand flag,
                // so this command is created without command logging.
                return m_commandFactory.GetIntegrateRelayCommand("LoadedCommand", loadedExecute, false);
            }
        }

        /// <summary>
        /// [AN-O.06.14.b] : [コマンド] LoadedCommand
        /// </summary>
        private void loadedExecute(object i_parameter)
        {
            // The performance measurement brackets the whole handler. The matching
            // LogPerformanceEnd sits after the finally block, so it is reached only when no
            // exception leaves the try.
            CDtDefines.LOGGER.LogPerformanceStart("loadedExecute_Annotation");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(loadedExecute), "Argument1 = {0}", i_parameter);

                // The single command parameter carries three things: the associated element that
                // raised Loaded, the event args, and a bound parameter. Here the bound parameter
                // is the main window, which is used for the shadow-window calculation.
                FrameworkElement sender = CDtTriggerActionUtility.GetAssociatedObject<FrameworkElement>(i_parameter);
                EventArgs args = CDtTriggerActionUtility.GetEventArgs<EventArgs>(i_parameter);
                Window mainWindow = CDtTriggerActionUtility.GetParameter<Window>(i_parameter);

                CDtDefines.LOGGER.LogPerformanceStart("InitializeCalculateShadowWindow");
                // This runs on every Loaded, not only the first, and before the first-load branch.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(mainWindow);
                CDtDefines.LOGGER.LogPerformanceEnd("InitializeCalculateShadowWindow");

                // The first-load-only sequence is: OnLoadedLaunchOnce builds the trackers,
                // managers and menus; launch-finished handling runs; the override cursor is
                // cleared; and, when the delegate allows it, the can-edit handler is queued. This
                // ordering matters because OnLoaded below dereferences the trackers created here.
                if (!m_isFirstLoadedCompleted)
                {
                    //[AN-P.07.04-F.e.١],[AN-P.07.04-F.e.٢] 前回終了時の選択ページを開く
                    OnLoadedLaunchOnce(sender, args);

                    //[AN-O.06.14.b.٣.١] : 選択ページを開く完了処理
                    //[AN-P.07.04-F.c.٥] : 起動完了処理
                    AnnotationStatusViewModel.Common.OnLaunchFinishedHandler();

                    //[AN-O.06.14.b.٣.٢] : 選択ページを開く完了処理
                    //[AN-P.07.04-F.c.٦] : 編集許可通知処理
                    AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);

                    //[AN-O.06.14.b.٣.٣] : 選択ページを開く完了処理
                    if (m_shouldExecuteOnCanEditDelegate != null && m_shouldExecuteOnCanEditDelegate())
                    {
                        // The delegate is evaluated now, but OnCanEditHandler is queued with
                        // BeginInvoke. It therefore runs on the UI dispatcher after this handler
                        // returns, which means after OnLoaded and InitializeFocus below.
                        CDtUIUtility.GetDispatcher().BeginInvoke(new Action(AnnotationStatusViewModel.Common.OnCanEditHandler));
                    }
                }

                CDtDefines.LOGGER.LogPerformance("AE_OnLaunchFinished");

                // OnLoaded runs on every Loaded. On the first one it follows OnLoadedLaunchOnce,
                // because it attaches the trackers created there to the adorner layer.
                OnLoaded(sender, args);

                // The flag is set only after OnLoaded succeeds. If anything above throws, it stays
                // false, and the next Loaded runs the launch-once path again.
                if (!m_isFirstLoadedCompleted)
                {
                    m_isFirstLoadedCompleted = true;
                }

                // On each load the empty, collapsed menu is published as the current manuscript
                // work-pane menu. contextMenuOpeningExecute later replaces it with the menu it
                // chooses.
                AnnotationStatusViewModel.Common.SetManuscriptWorkPaneContextMenu(m_noneContext);

                // Focus is initialized last, after the adorners and user data are set up.
                AnnotationStatusViewModel.InitializeFocus();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(loadedExecute));
            }
            CDtDefines.LOGGER.LogPerformanceEnd("loadedExecute_Annotation");
        }

        /// <summary>
        /// [AN-O.06.14.c] : [コマンド] ScrollChangedCommand
        /// ScrollChangedCommand 
        /// </summary>
        public ICommand ScrollChangedCommand
        {
            get
            {
                return m_commandFactory.GetIntegrateRelayCommand("ScrollChangedCommand", scrollChangedExecute, false);
            }
        }

        /// <summary>
        /// [AN-O.06.14.c] : [コマンド] ScrollChangedCommand
        /// ScrollChangedCommand 
        /// </summary>
        private void scrollChangedExecute(object i_parameter)
        {
            // No logging and no mode checks apply here. The event is simply forwarded to
            // OnScrollChanged, which is empty in this base class.
            FrameworkElement sender = CDtTriggerActionUtility.GetAssociatedObject<FrameworkElement>(i_parameter);
            EventArgs args = CDtTriggerActionUtility.GetEventArgs<EventArgs>(i_parameter);

            OnScrollChanged(sender, args);
        }

        /// <summary>
        /// [AN-O.06.15.m.١] : [コマンド] MouseLeaveCommand
        /// MouseLeaveCommand
        /// </summary>
        public ICommand MouseLeaveCommand
        {
            get
            {
                // Page relay command with command logging turned off (the false argument). It has
                // no custom CanExecute predicate.
                return m_commandFactory.GetPageRelayCommand("MouseLeaveCommand", mouseLeaveExecute, false);
            }
        }

        /// <summary>
        /// [AN-O.06.15.m.١] : [コマンド] MouseLeaveCommand
        /// </summary>
        private void mouseLeaveExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(mouseLeaveExecute), "Argument1 = {0}", i_parameter);

                // Leaving the pane clears any override cursor, so a tool cursor does not stay in
                // place outside the work pane.
                AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(mouseLeaveExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.15.a.١] : [コマンド] PreviewMouseLeftButtonDownCommand
        /// PreviewMouseLeftButtonDownCommand
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                // Page relay command built with the status view model's
                // ParameterForRelayCommandCanExecute. It is cached under its key like the other
                // commands.
                return m_commandFactory.GetPageRelayCommand("PreviewMouseLeftButtonDownCommand", previewMouseLeftButtonDownExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.15.a.١] : [コマンド] PreviewMouseLeftButtonDownCommand
        /// PreviewMouseLeftButtonDownCommand
        /// </summary>
        private void previewMouseLeftButtonDownExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewMouseLeftButtonDownExecute), "Argument1 = {0}", i_parameter);

                // Here the sender comes from the bound parameter, not from the associated object
                // as in Loaded. It serves as the coordinate reference for GetPoint and as the root
                // for InputHitTest, and it is passed to the hit-test parameters as the scroll
                // viewer.
                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                // Outside Grab mode the continuing-action flag is cleared at once, so every early
                // return below leaves it cleared. In Grab mode it stays as set unless a later
                // branch clears it explicitly. That is why several branches repeat the clear only
                // for Grab.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                }

                // While a work-pane context menu is shown, the press only returns here, clearing
                // the flag in Grab mode. No selection rectangle, hit test or deselection starts.
                if (IsContextMenuVisible)
                {
                    if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                    {
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                    }
                    return;
                }

                // In an insert mode the press is left to other handlers. It returns before any hit
                // test, so no selection rectangle or path point is started.
                if (AnnotationStatusViewModel.IsCurrentInsertMode)
                {
                    return;
                }

                // Presses inside a popup control are ignored here, so interacting with a popup
                // does not start a selection behind it.
                if (AnnotationStatusViewModel.UI.FindPopupCtrlFromParent(args.OriginalSource) != null)
                {
                    if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                    {
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                    }
                    return;
                }

                //[AN-O.07.03-R.by] : MouseDown時の座標の取得
                Point leftDownPoint = AnnotationStatusViewModel.UI.GetPoint(args, sender);
                // A press on a scroll bar skips everything below. The else branch at the end of
                // the method only clears the continuing-action flag.
                bool isOverScrollBar = AnnotationStatusViewModel.UI.IsOverScrollBar(leftDownPoint, sender);

                if (!isOverScrollBar)
                {
                    // isSelectRectExecute stays true when the hit element is the sender itself. It
                    // becomes false when a child is hit and that child has a Thumb ancestor (for
                    // example a comment icon), or when the event source is an AdornerDecorator.
                    // Example: a press on an icon thumb sets it to false, and the method returns
                    // without a hit test.
                    bool isSelectRectExecute = true;
                    IInputElement localHit = sender.InputHitTest(leftDownPoint);
                    if (localHit != sender)
                    {
                        //[AN-P.05.14-R.h.١],[AN-O.08.03-R.l.١] : イベントソースにIconが含まれる場合は範囲選択を行わない
                        if (AnnotationStatusViewModel.UI.FindThumbFromParent(localHit) == null)
                        {
                            var srcDepObj = args.Source as AdornerDecorator;
                            if (srcDepObj != null)
                            {
                                isSelectRectExecute = false;
                            }
                        }
                        else
                        {
                            isSelectRectExecute = false;
                        }
                    }

                    if (!isSelectRectExecute)
                    {
                        if (AnnotationStatusViewModel.IsManuscriptTextSelectMode)
                        {
                            // In manuscript text selection mode, a press that lands on the already
                            // selected text geometry clears the text selection through
                            // SelectManuscriptTextCore(null). A press elsewhere leaves the
                            // selection unchanged.
                            if (m_tracker.SelectedTextSettings != null && m_tracker.IsHitSelectedTextGeometry())
                            {
                                SelectManuscriptTextCore(null);
                            }
                        }
                        // Every press on a thumb or adorner ends here with the flag cleared.
                        // OnHitTestObject and the page-image hooks are not reached.
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                        return;
                    }
                    //ここまでの条件は、履歴ペイン上でも同じく成立する

                    bool isMouseOverOnPageImage = AnnotationStatusViewModel.UI.IsOverImage(leftDownPoint, sender);
                    // The second flag checks whether the mouse is over a page image that includes
                    // sticky notes. It is computed separately from the plain IsOverImage test
                    // above.
                    bool isMouseOnStickyNotePageImage = AnnotationStatusViewModel.UI.IsMouseOverIncludeStickyNotePageImage();
                    // Note the argument positions: the IsOverImage result becomes the parameter's
                    // IsMouseOverOnPage, and the sticky-note result becomes
                    // IsMouseOverOnPageImage. OnHitTestObject in this class reads only
                    // IsMouseOverOnPage.
                    CDtPageObjectHitTestParameters hitTestParameter = new CDtPageObjectHitTestParameters(leftDownPoint, sender, isMouseOverOnPageImage, isMouseOnStickyNotePageImage);
                    // Subclasses can set IsHit or IsHandledEvent. The base implementation sets
                    // IsHit itself in SelectVertex mode and otherwise may start the selection
                    // rectangle.
                    OnHitTestObject(hitTestParameter);
                    // When an override reports that it handled the event, the routed event is
                    // marked handled and the flag is cleared. Neither page-image hook runs in that
                    // case.
                    if (hitTestParameter.IsHandledEvent)
                    {
                        args.Handled = true;
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                        return;
                    }

                    // With no object hit, a press over the page image goes to
                    // OnPreviewMouseLeftButtonDownAtPageImage. A press outside the image clears
                    // the flag and goes to OnPreviewMouseLeftButtonDownAtOutOfImage, which drops
                    // the area and text selections.
                    if (!hitTestParameter.IsHit)
                    {
                        //履歴ペインはHitTestVisibleがFalseだから、ここに入らない。
                        if (isMouseOverOnPageImage)
                        {
                            //[AN-O.06.15.a.١]
                            OnPreviewMouseLeftButtonDownAtPageImage(sender, args);
                            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                            {
                                // The stored press position is compared by exact equality in
                                // OnPreviewMouseLeftButtonUp to recognise a click without
                                // movement. CancelGrabDragMove and that method both reset it to
                                // null.
                                m_mouseLeftButtonDownPoint = leftDownPoint;
                            }
                        }
                        else
                        {
                            CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                            OnPreviewMouseLeftButtonDownAtOutOfImage(sender, args);
                        }
                    }
                    else
                    {
                        // Something was hit (for example a path point in SelectVertex mode), so
                        // only the flag is cleared.
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                    }
                }
                else
                {
                    CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewMouseLeftButtonDownExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.15.b.١] : [コマンド] PreviewMouseLeftButtonUpCommand
        /// PreviewMouseLeftButtonUpCommand
        /// </summary>
        public ICommand PreviewMouseLeftButtonUpCommand
        {
            get
            {
                return m_commandFactory.GetPageRelayCommand("PreviewMouseLeftButtonUpCommand", previewMouseLeftButtonUpExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.15.b.١] : [コマンド] PreviewMouseLeftButtonUpCommand
        /// PreviewMouseLeftButtonUpCommand
        /// </summary>
        private void previewMouseLeftButtonUpExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewMouseLeftButtonUpExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                // Same flag rule as on press: outside Grab mode the continuing-action flag is
                // cleared before anything else.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                }

                // In insert mode, and inside popups just below, the method returns before
                // OnPreviewMouseLeftButtonUp. A selection rectangle is therefore not completed
                // there.
                if (AnnotationStatusViewModel.IsCurrentInsertMode)
                {
                    return;
                }

                if (AnnotationStatusViewModel.UI.FindPopupCtrlFromParent(args.OriginalSource) != null)
                {
                    return;
                }

                // In Grab mode, a release counts as landing on something operable when any of
                // these holds: the hit element has a Thumb ancestor, the source is an
                // AdornerDecorator, or the cursor info at the full-scale page position reports a
                // known annotation type. In that case the flag is cleared and the grab drag is
                // cancelled. OnPreviewMouseLeftButtonUp still runs afterwards.
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                {
                    bool isProcess = false;

                    //[AN-O.07.03-R.bz] : MouseUp時の座標の取得
                    Point leftUpPoint = AnnotationStatusViewModel.UI.GetPoint(args, sender);
                    IInputElement localHit = sender.InputHitTest(leftUpPoint);

                    //[AN-O.06.14.a.١.١]
                    if (AnnotationStatusViewModel.UI.FindThumbFromParent(localHit) != null)
                    {
                        isProcess = true;
                    }
                    else if (args.Source is AdornerDecorator)
                    {
                        // アドーナ部分ヒット時は処理を行う。
                        isProcess = true;
                    }
                    else
                    {
                        // This branch uses the pointer position in full-scale page coordinates
                        // from Common, not leftUpPoint, because GetOperatableCursorInfo is queried
                        // in page space.
                        Point position = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                        CDtOperatableCursorInfo cursorInfo = AnnotationStatusViewModel.GetOperatableCursorInfo(position);
                        if (cursorInfo != null && cursorInfo.AnnotationType != AnnotationTypes.Unknown)
                        {
                            isProcess = true;
                        }
                    }

                    if (isProcess)
                    {
                        CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                        // Passing false cancels the drag even when none has started, and it nulls
                        // m_mouseLeftButtonDownPoint. OnPreviewMouseLeftButtonUp then finds no
                        // stored point, so it does not treat this release as a plain click that
                        // unselects everything.
                        CancelGrabDragMove(false);
                    }
                }

                //[AN-O.08.02-R.j.١] : 選択矩形確定処理
                OnPreviewMouseLeftButtonUp(sender, args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewMouseLeftButtonUpExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.16.a.١] : [コマンド] PreviewMouseRightButtonDownCommand
        /// PreviewMouseRightButtonDownCommand
        /// </summary>
        public ICommand PreviewMouseRightButtonDownCommand
        {
            get
            {
                // The dictionary key differs from the property name. Keys only need to be unique
                // within this factory, because the first key lookup creates the command and later
                // lookups return it.
                return m_commandFactory.GetPageRelayCommand("PreviewMouseRightButtonDown", previewMouseRightButtonDownExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.16.a.١] : [コマンド] PreviewMouseRightButtonDownCommand
        /// PreviewMouseRightButtonDownCommand
        /// </summary>
        private void previewMouseRightButtonDownExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewMouseRightButtonDownExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                // Right-button handling is skipped in insert mode. Unlike the left-button
                // handlers, the continuing-action flag is not touched here.
                if (AnnotationStatusViewModel.IsCurrentInsertMode)
                {
                    return;
                }

                OnPreviewMouseRightButtonDown(sender, args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewMouseRightButtonDownExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.16.b.١] : [コマンド] PreviewMouseRightButtonUpCommand
        /// PreviewMouseRightButtonUpCommand
        /// </summary>
        public ICommand PreviewMouseRightButtonUpCommand
        {
            get
            {
                return m_commandFactory.GetPageRelayCommand("PreviewMouseRightButtonUpCommand", previewMouseRightButtonUpExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.16.b.١] : [コマンド] PreviewMouseRightButtonUpCommand
        /// PreviewMouseRightButtonUpCommand
        /// </summary>
        private void previewMouseRightButtonUpExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewMouseRightButtonUpExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                if (AnnotationStatusViewModel.IsCurrentInsertMode)
                {
                    return;
                }

                OnPreviewMouseRightButtonUp(sender, args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewMouseRightButtonUpExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.15.c.١] : [コマンド] PreviewMouseMoveCommand
        /// PreviewMouseMoveCommand
        /// </summary>
        public ICommand PreviewMouseMoveCommand
        {
            get
            {
                // The only command here with its own CanExecute, canPreviewMouseMoveExecute, and
                // it is built with command logging turned off.
                return m_commandFactory.GetPageRelayCommand("PreviewMouseMoveCommand", previewMouseMoveExecute, canPreviewMouseMoveExecute, false);
            }
        }

        /// <summary>
        /// [AN-O.06.15.c.١] : [コマンド] PreviewMouseMoveCommand
        /// </summary>
        private void previewMouseMoveExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewMouseMoveExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                // Same flag rule as for the button handlers: it is cleared outside Grab mode.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    CDtTriggerActionUtility.SetContinuingActionFlag(i_parameter, false);
                }

                // Over a popup the override cursor is reset, and no tracker update happens.
                if (AnnotationStatusViewModel.UI.FindPopupCtrlFromParent(args.OriginalSource) != null)
                {
                    AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);
                    return;
                }

                // Moves are ignored while the current or selected pages are changing, so the
                // tracker is not driven against a page that is being replaced.
                if (!AnnotationStatusViewModel.Common.IsChangingCurrentAndSelectedPages)
                {
                    OnPreviewMouseMove(sender, args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewMouseMoveExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.15.c.١] : [コマンド] PreviewMouseMoveCommand
        /// 動作条件
        /// </summary>
        internal bool canPreviewMouseMoveExecute(object i_parameter)
        {
            // Returns false when there is no status view model, which is the case after Dispose
            // has nulled the field. Otherwise the result comes from CanModelAccess.
            bool returnValue = false;
            if (AnnotationStatusViewModel != null)
            {
                returnValue = AnnotationStatusViewModel.CanModelAccess();
            }

            return returnValue;
        }

        /// <summary>
        /// [AN-O.06.15.e.١] : [コマンド] PreviewKeyDownCommand
        /// PreviewKeyDownCommand
        /// </summary>
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                return m_commandFactory.GetPageRelayCommand("PreviewKeyDownCommand", previewKeyDownExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.15.e.١] : [コマンド] PreviewKeyDownCommand
        /// PreviewKeyDownCommand
        /// </summary>
        private void previewKeyDownExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(previewKeyDownExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                // Tab is always marked handled and never reaches OnKeyDown, so the default
                // keyboard navigation for Tab never happens here. OnTabKeyDown runs only when no
                // grab drag has started. Example: Ctrl+Shift+Tab moves focus back, while a plain
                // Tab is swallowed with no focus change.
                if (AnnotationStatusViewModel.UI.IsKeyDownTab(args))
                {
                    //[AN-O.07.03-R.bz] : ドラッグ中は動作しない
                    if (!AnnotationStatusViewModel.Common.IsGrabDragStart)
                    {
                        //[AN-O.06.15.f.١] : PreviewKeyDownイベント発生時
                        OnTabKeyDown(sender, args);
                    }
                    //[AN-S.02.01-F.d.١] shiftキーを押さずTabキーを押下したときのキーボードでのフォーカス移動（次のコントロールへのフォーカス移動）は行わない
                    args.Handled = true;
                    return;
                }
                //[AN-O.06.15.b.١],[AN-O.06.15.c.١],[AN-O.08.01-F.a.١],[AN-O.08.03-R.f.١] : PreviewKeyDownイベント発生時
                OnKeyDown(sender, args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(previewKeyDownExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.15.d.١] : [コマンド] EscKeyDownCommand
        /// EscKeyDownCommand
        /// </summary>
        public ICommand EscKeyDownCommand
        {
            get
            {
                // Built with the overload that has neither CanExecute nor a logging flag, so
                // CDtIntegrateRelayCommand's own defaults apply.
                return m_commandFactory.GetIntegrateRelayCommand("EscKeyDownCommand", escKeyDownExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.15.d.١] : [コマンド] EscKeyDownCommand
        /// EscKeyDownCommand
        /// </summary>
        private void escKeyDownExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(escKeyDownExecute), "Argument1 = {0}", i_parameter);

                FrameworkElement sender = CDtTriggerActionUtility.GetParameter<FrameworkElement>(i_parameter);
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);

                OnEscKeyDown(sender, args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(escKeyDownExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.17.a.١] : [コマンド] ContextMenuOpeningCommand
        /// ContextMenuOpeningCommand
        /// </summary>
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                return m_commandFactory.GetIntegrateRelayCommand("ContextMenuOpeningCommand", contextMenuOpeningExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.17.a.١] : [コマンド] ContextMenuOpeningCommand
        /// </summary>
        private void contextMenuOpeningExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(contextMenuOpeningExecute), "Argument1 = {0}", i_parameter);

                // Opening events that are null or already handled are ignored entirely, which
                // leaves the menu type and the visible flag unchanged.
                RoutedEventArgs args = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);
                if (args != null && !args.Handled)
                {
                    //[AN-P.08.04-F.bc.١] もし表示中のコミュントにフォーカスが入っていれば、編集を完了する
                    if (_statusViewModel != null)
                    {
                        // Any text being edited in a displayed comment is committed before the
                        // menu appears, so menu commands act on the committed text.
                        _statusViewModel.AnnotationEdit.DecideEditingText();
                    }

                    //[AN-O.07.05-R.k.٣.١] : 呼び出し中の選択矩形のラバーバンドを消す
                    if (IsSelectingRect)
                    {
                        // A rubber band still being dragged is removed, so it does not stay on
                        // screen behind the menu.
                        m_tracker.CancelSelectRectDotLine();
                    }

                    // GetShowContextMenuType is virtual. The base version returns only WorkPane,
                    // SelectAreaMode, Manuscript or None, so the Annotation and Signature cases
                    // below are reached only through overrides.
                    DtWorkPaneContextMenuTypes showContextMenuType = GetShowContextMenuType();
                    WorkPaneContextMenuType = showContextMenuType;

                    ContextMenu showContextMenu = null;
                    switch (showContextMenuType)
                    {
                        case DtWorkPaneContextMenuTypes.Annotation:
                            showContextMenu = m_annotationContext;
                            break;

                        case DtWorkPaneContextMenuTypes.Signature:
                            showContextMenu = m_signatureContext;
                            break;

                        case DtWorkPaneContextMenuTypes.Manuscript:
                            showContextMenu = m_manuscriptTextContext;
                            break;

                        case DtWorkPaneContextMenuTypes.SelectAreaMode:
                            showContextMenu = m_selectAreaModeContext;
                            break;

                        case DtWorkPaneContextMenuTypes.WorkPane:
                            showContextMenu = m_workpaneContext;
                            break;

                        // None and any unlisted value map to the empty, collapsed menu, so no menu
                        // becomes visible.
                        default:
                            showContextMenu = m_noneContext;
                            break;
                    }

                    if (_statusViewModel != null)
                    {
                        // The chosen menu is handed to Common, including the empty one when
                        // nothing should show.
                        _statusViewModel.Common.SetManuscriptWorkPaneContextMenu(showContextMenu);
                    }

                    // The empty menu is recognised by reference. Choosing it leaves
                    // IsContextMenuVisible unchanged, so a suppressed menu does not block the next
                    // left-button press.
                    if (m_noneContext != showContextMenu)
                    {
                        IsContextMenuVisible = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(contextMenuOpeningExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.17.b.١] : [コマンド] ContextMenuClosingCommand
        /// ContextMenuClosingCommand
        /// </summary>
        public ICommand ContextMenuClosingCommand
        {
            get
            {
                return m_commandFactory.GetIntegrateRelayCommand("ContextMenuClosingCommand", contextMenuClosingExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.17.b.١] : [コマンド] ContextMenuClosingCommand
        /// </summary>
        private void contextMenuClosingExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(contextMenuClosingExecute), "Argument1 = {0}", i_parameter);

                // The flag is recomputed from the five resource menus instead of being set to
                // false, so it stays true while any of them is still visible. The empty menu is
                // not checked because it is collapsed.
                bool isVisible = false;
                isVisible |= m_workpaneContext.IsVisible;
                isVisible |= m_signatureContext.IsVisible;
                isVisible |= m_annotationContext.IsVisible;
                isVisible |= m_manuscriptTextContext.IsVisible;
                isVisible |= m_selectAreaModeContext.IsVisible;

                IsContextMenuVisible = isVisible;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(contextMenuClosingExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.17.c] : [コマンド] RotatePageCommand
        /// ページを回転する
        /// RotatePageCommand
        /// </summary>
        public ICommand RotatePageCommand
        {
            get
            {
                // The routed command is registered once with the shared RoutedCommandManager. If a
                // command for RotatePage already exists there, it is returned as is, so the first
                // execute and CanExecute registered for it are the ones used.
                return m_commandFactory.GetRoutedCommand(DtCommandList.RotatePage, rotatePageExecute, canRotatePageExecute);
            }
        }

        /// <summary>
        /// [AN-O.06.17.c] : [コマンド] RotatePageCommand
        /// ページを回転する
        /// </summary>
        private void rotatePageExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(rotatePageExecute), "Argument1 = {0}", i_parameter);

                // Text being edited is committed before the page turns.
                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                // The explicit cast requires the command parameter to be a DtRotateAngle. Any
                // other parameter type makes the cast throw before any rotation happens.
                DtRotateAngle rotate = (DtRotateAngle)i_parameter;
                AnnotationStatusViewModel.RotateCurrentPage(rotate);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(rotatePageExecute));
            }
        }

        /// <summary>
        /// [AN-O.06.17.c] : [コマンド] RotatePageCommand
        /// ページを回転する
        /// 動作条件
        /// </summary>
        private bool canRotatePageExecute(object i_parameter)
        {
            // Rotation is disabled without a status view model and in any edit mode other than
            // "Annotation". In the remaining case the current page decides through
            // CanRotateCurrentPage.
            bool returnValue = true;

            if (AnnotationStatusViewModel == null)
            {
                //[AN-O.07.02-R.a.٢],[AN-O.07.02-R.a.٣] : ModelにアクセスできないState
                returnValue = false;
            }
            else if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                //[AN-O.07.02-R.a.١] : Graphicsの場合は無効
                returnValue = false;
            }
            else
            {
                returnValue = AnnotationStatusViewModel.CanRotateCurrentPage();
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// ToStringのオーバーライド
        /// Override ToString
        /// </summary>
        public override string ToString()
        {
            // Diagnostic text for logging. It reads IsSelectingRect, which tolerates a missing
            // tracker, so it can be called before the first Loaded.
            StringBuilder buffer = new StringBuilder();
            buffer.Append("Base : ").Append(base.ToString());
            buffer.Append(", AnnotationStatusViewModel : ").Append(AnnotationStatusViewModel);
            buffer.Append(", IconManager : ").Append(IconManager);
            buffer.Append(", AreaManager : ").Append(AreaManager);
            buffer.Append(", IsSelectingRect : ").Append(IsSelectingRect);
            buffer.Append(", WorkPaneContextMenuType : ").Append(WorkPaneContextMenuType);
            buffer.Append(", IsContextMenuVisible : ").Append(IsContextMenuVisible);
            buffer.Append(", ShowSignatureStatus : ").Append(ShowSignatureStatus);
            return buffer.ToString();
        }

        /// <summary>
        /// 手書き文字列を選択状態にする
        /// </summary>
        /// <param name="i_textSelection"></param>
        internal void SelectManuscriptText(CDtTextSelectionPropertySettings i_textSelection)
        {
            // A null argument clears the text selection and does nothing else. A non-null argument
            // is applied, scrolled into view, and switches the edit mode to SelectManuscript.
            SelectManuscriptTextCore(i_textSelection);

            if (i_textSelection != null)
            {
                m_tracker.SelectedTextBringIntoView();
                AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectManuscript;
            }
        }

        /// <summary>
        /// 手書き文字列が選択されているか
        /// </summary>
        internal bool IsManuscriptTextSelected()
        {
            bool returnValue = false;

            // True exactly when the tracker holds text selection settings. This needs the tracker
            // created by the first Loaded.
            if (m_tracker.SelectedTextSettings != null)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// 範囲選択（AN-O.08.01-F）範囲を消す
        /// </summary>
        internal void ClearSelectedArea()
        {
            // Clears both the rectangular area kept by the area manager and the free-shape path
            // tracker. Both are null-checked, so this can be called before the first Loaded and
            // from Dispose-time handlers.
            if (AreaManager != null)
            {
                AreaManager.ClearArea();
            }

            if (m_selectPointPath != null)
            {
                m_selectPointPath.TerminateTracker();
            }
        }

        /// <summary>
        /// 手書き文字列のアノテーション情報を取得する
        /// </summary>
        /// <returns>手書き文字列のアノテーション情報</returns>
        public IList<CDtManuscriptTextInfo> GetManuscriptTextInfo()
        {
            // Precondition: a manuscript text selection must exist (see IsManuscriptTextSelected).
            // It reads SelectedTextSettings without a null check.
            return m_tracker.SelectedTextSettings.GetManuscriptTextInfo();
        }

        /// <summary>
        /// ドラッグ中のMouseMoveをキャンセル
        /// </summary>
        internal void CancelGrabDragMove(bool i_isCheckDragStart)
        {
            //[AN-O.07.03-R.cb] : ドラッグ中無い場合(i_isCheckDragStart == true)は処理しない
            if (!i_isCheckDragStart || (i_isCheckDragStart && AnnotationStatusViewModel.Common.IsGrabDragStart))
            {
                // The condition reduces to "not checking, or a grab drag has started". Example:
                // CancelGrabDragMove(true) with no drag under way does nothing, while
                // CancelGrabDragMove(false) always cancels. In both cancel cases the stored press
                // point is dropped as well.
                AnnotationStatusViewModel.Common.CancelGrabDragMove();
                m_mouseLeftButtonDownPoint = null;
            }
        }

        /// <summary>
        /// Undo/Redo時の更新処理
        /// </summary>
        /// <param name="i_result"></param>
        internal void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(UndoRedoVMUpdate), "Argument1 = {0}", i_result);

                //[AN-O.08.03-R.i] : ダブルクリックによって、コントロールにフォーカスを移動する場合があるので、UndoRedo処理のフォーカスを選択解除よりも前で実施する。
                //[AN-O.08.03-R.i] : このFocus処理をUnSelectAll後に実施すると、UnSelectAllによって生じたBack画像の再描画時に、
                //[AN-O.08.03-R.i] : コントロール類がWorkPane上に直接配置されていた場合、BackPane上に直接配置表示される現象が発生。
                SetNeutralFocus();

                // After focus has been made neutral, all selections are removed and mouse capture
                // is released, so no stale selection or capture survives the undo or redo.
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
                AnnotationStatusViewModel.UI.ReleaseCapture();

                // Resets the tracker's text-selection preview and then drops any area or path
                // selection.
                m_tracker.InitPreview();
                ClearSelectedArea();

                // Only cancels a grab drag that has actually started, unlike the unconditional
                // cancel used on left-button release.
                CancelGrabDragMove(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(UndoRedoVMUpdate));
            }
        }

        /// <summary>
        /// ModeチェンジInitialize
        /// </summary>
        internal virtual void ModeChangedInitialize()
        {
        }

        /// <summary>
        /// ModeチェンジFinalize
        /// </summary>
        internal virtual void ModeChangedFinalize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(ModeChangedFinalize));

                // The tracker is null-checked because a mode change can happen before the first
                // Loaded.
                if (m_tracker != null)
                {
                    m_tracker.InitPreview();
                }

                // Leaving a mode also clears the menu flag, so a menu that was open then does not
                // keep blocking left-button presses.
                IsContextMenuVisible = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(ModeChangedFinalize));
            }
        }

        /// <summary>
        /// Mode変更した時ためにFocus「なし」状態にする
        /// </summary>
        protected void SetNeutralFocus()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(SetNeutralFocus));

                // Focus moves to the work pane in every case except when the navigation pane holds
                // focus, which is left undisturbed.
                switch (AnnotationStatusViewModel.Common.CurrentFocusedPane)
                {
                    case DtPane.NavigationPane:
                        break;

                    default:
                        AnnotationStatusViewModel.UI.FocusToWorkPane();
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(SetNeutralFocus));
            }
        }

        /// <summary>
        /// 手書き文字列選択状態なら選択状態の手書き文字列情報のクローン
        /// </summary>
        /// <returns></returns>
        protected CDtTextSelectionPropertySettings GetSelectedTextSettingsAsClone()
        {
            CDtTextSelectionPropertySettings returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(GetSelectedTextSettingsAsClone));

                // Returns null when no text is selected. Otherwise it returns the result of
                // Clone() on the tracker's settings, cast with as, so it is a separate object from
                // the one the tracker keeps.
                if (IsManuscriptTextSelected())
                {
                    returnValue = m_tracker.SelectedTextSettings.Clone() as CDtTextSelectionPropertySettings;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(GetSelectedTextSettingsAsClone), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 特定の手書き文字列を選択状態にする
        /// </summary>
        /// <param name="i_textProperty">手書き文字列設定プロパティ</param>
        protected void SelectManuscriptTextCore(CDtTextSelectionPropertySettings i_textProperty)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(SelectManuscriptTextCore), "Argument1 = {0}", i_textProperty);

                // Assigning null clears the text selection. UpdateAdornerLayer redraws the adorner
                // so the highlight matches the new settings at once.
                m_tracker.SelectedTextSettings = i_textProperty;
                m_tracker.UpdateAdornerLayer();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(SelectManuscriptTextCore));
            }
        }

        /// <summary>
        /// 範囲選択済みならTrue
        /// </summary>
        /// <returns>範囲選択済みならTrue</returns>
        protected bool IsAreaSelected()
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(IsAreaSelected));

                // Outside SelectArea and SelectVertex the result is false, even if the area
                // manager still holds an area.
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea
                    || AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    returnValue = AreaManager.IsSelected();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(IsAreaSelected), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 現在表示しているページの範囲を全て選択する
        /// </summary>
        protected void SelectAreaAll()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(SelectAreaAll));

                // The area is cleared first in every mode. Only in the two area modes is a new
                // full-page area then selected.
                ClearSelectedArea();
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea
                    || AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    // The rectangle starts at the page origin and uses the original page size.
                    // Example: a 595 by 842 page gives Rect(0, 0, 595, 842).
                    Rect rect = new Rect(new Size(AnnotationStatusViewModel.Common.OriginalPageWidth, AnnotationStatusViewModel.Common.OriginalPageHeight));
                    CDtWorkPaneViewModelBasePrivate.SelectArea(rect, AnnotationStatusViewModel, AreaManager, m_selectPointPath);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(SelectAreaAll));
            }
        }

        /// <summary>
        /// [AN-O.09.01-F.m.١] : 範囲をコピーする。
        /// </summary>
        protected void CopyArea()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(CopyArea));

                Geometry selectedGeometry = null;
                //[AN-O.09.01-F.m.١] : 座標/範囲情報を取得
                if (AnnotationStatusViewModel.CurrentEditMode.Equals(DtEditMode.SelectVertex))
                {
                    // Only SelectVertex supplies a shape geometry. In SelectArea the geometry
                    // stays null, and the copy is taken from the selected rectangle alone.
                    selectedGeometry = AreaManager.GetSelectedGeometry();
                }

                // The copy resolution falls back to 96 dpi when there is no system settings
                // manager.
                int copyResolution = 96;
                if (AnnotationStatusViewModel.SystemSettingsManager != null)
                {
                    copyResolution = AnnotationStatusViewModel.SystemSettingsManager.GetResolutionOfSnippedImage();
                }

                //[AN-O.09.01-F.m.١] : コピー処理
                bool isSnipPageImage = AnnotationStatusViewModel.SnipPageImage(AreaManager.GetSelectedArea(), selectedGeometry, copyResolution);
                // A false result only shows the message identified by the two codes. No exception
                // is raised.
                if (!isSnipPageImage)
                {
                    //[AN-O.21.01-R.l.١] : ちいさなおわびウインドウを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0126", "WANO44101");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, not rethrown. Memory-related failures get
                // the memory message through CheckAndMessageMemoryException, and any other failure
                // gets the generic message with a different code.
                CDtDefines.LOGGER.LogErrorException(ex);

                //[AN-O.20.01-R.l.١],[AN-O.20.01-R.i.١] : CPDFL Memory関係エラー時処理
                if (!CheckAndMessageMemoryException(ex, "WANO44104"))
                {
                    //[AN-O.21.01-R.l.٢] : ちいさなおわびウインドウを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0126", "WANO44102");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(CopyArea));
            }
        }

        /// <summary>
        /// メモリ関連の例外ならメッセージを出す
        /// </summary>
        protected static bool CheckAndMessageMemoryException(Exception i_exception, string i_errorCode)
        {
            bool isOutOfMemory = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(CheckAndMessageMemoryException), "Argument1 = {0} : Argument2 = {1}", i_exception, i_errorCode);

                // The code is copied into a local so the ref call below can replace it with a more
                // specific one. The caller's argument stays unchanged.
                string errorCode = i_errorCode;
                // Two checks run in order. The CPDFL API check is consulted only when the first
                // one reports no memory problem, and only that second check can change errorCode.
                isOutOfMemory = CDtEAnalysis.IsNotEnoughMemoryException(i_exception);
                if (!isOutOfMemory)
                {
                    isOutOfMemory = CDtErrorAnalysis.IsNotEnoughMemoryCPDFLAPIException(i_exception, ref errorCode);
                }

                // The message is shown only for memory-related exceptions. The return value tells
                // the caller whether one was shown, so the caller can skip its own message.
                if (isOutOfMemory)
                {
                    //[OPENVIEWERS - 59467]メモリ関連の場合のメッセージを変更
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0104", errorCode);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(CheckAndMessageMemoryException), "Return = {0}", isOutOfMemory);
            }

            return isOutOfMemory;
        }

        /// <summary>
        /// 表示優先するコンテキストメニュー種別を返す
        /// </summary>
        protected virtual DtWorkPaneContextMenuTypes GetShowContextMenuType()
        {
            // WorkPane is the default. With zero pages it is returned whatever the edit mode.
            DtWorkPaneContextMenuTypes returnValue = DtWorkPaneContextMenuTypes.WorkPane;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(GetShowContextMenuType));

                //[OPENVIEWERS - 56139]ページ数が０の場合(サムネイルでページが何も選択されていない場合）、通常のコンテキストメニュー
                if (_statusViewModel.Common.PageCount > 0)
                {
                    // Priority order: SelectArea gives SelectAreaMode; SelectVertex gives None
                    // while a shape is being traced and SelectAreaMode otherwise; any other mode
                    // gives Manuscript when text is selected and WorkPane when nothing is.
                    // Example: right-clicking mid-shape in SelectVertex shows no menu.
                    if (_statusViewModel.CurrentEditMode.Equals(DtEditMode.SelectArea))
                    {
                        //[AN-O.09.01-F] : 範囲のコンテキストを表示
                        returnValue = DtWorkPaneContextMenuTypes.SelectAreaMode;
                    }
                    else if (_statusViewModel.CurrentEditMode.Equals(DtEditMode.SelectVertex))
                    {
                        //[AN-O.08.01-F.a.١] : 形状選択中、右クリックでのコンテキスト非表示
                        if (m_selectPointPath.IsTracking)
                        {
                            // None maps to the empty, collapsed menu in contextMenuOpeningExecute,
                            // so right-clicking while tracing a shape does not open a menu or set
                            // the visible flag.
                            returnValue = DtWorkPaneContextMenuTypes.None;
                        }
                        else
                        {
                            //[AN-O.09.01-F] : 範囲のコンテキストを表示
                            returnValue = DtWorkPaneContextMenuTypes.SelectAreaMode;
                        }
                    }
                    //[AN-O.07.04-R.l.١] : 手書き文字列選択中
                    else if (m_tracker.SelectedTextSettings != null)
                    {
                        //[AN-O.07.04-R.l] : 手書き文字列のコンテキストを表示
                        returnValue = DtWorkPaneContextMenuTypes.Manuscript;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(GetShowContextMenuType), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Loaded時の初回のみの処理
        /// OnLoaded時一度だけ呼び出される
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnLoadedLaunchOnce(FrameworkElement i_sender, EventArgs i_args)
        {
            // Both trackers adorn the same page canvas found from the sender. OnLoaded later looks
            // up the adorner layer of that same canvas.
            FrameworkElement parent = AnnotationStatusViewModel.UI.GetPageCanvas(i_sender);
            m_tracker = new CDtSelectRectTracker(parent);
            //選択矩形トラッカーの初期化
            m_tracker.InitSelectRectTracker(AnnotationStatusViewModel);
            // The two trackers report completion to separate handlers but share
            // trackingChangedEventHandler, which switches vertical scrolling off while either one
            // is dragging.
            m_tracker.TrackingFinished += selectAnnotationTrackerFinishEventHandler;
            m_tracker.TrackingChanged += trackingChangedEventHandler;

            m_selectPointPath = new CDtPathTracker(parent);
            m_selectPointPath.TrackingFinished += selectPointTrackerFinishEventHandler;
            m_selectPointPath.TrackingChanged += trackingChangedEventHandler;

            //[AN-O.02.04-R.c],[AN-O.08.03-R] : 外部モジュール間で、選択中の注釈の照会や配置通知位置照会を行うためのモジュールを初期化する
            IconManager = new CDtIconManager(AnnotationStatusViewModel);
            // The area manager receives the same m_paneData instance that OnZoomChanged and
            // updatePaneDataIsHitTestVisible keep up to date.
            AreaManager = new CDtSelectAreaManager(AnnotationStatusViewModel, m_paneData);

            // The menus are looked up in the sender's resources, and the signature display setting
            // is read, on this first Loaded only.
            findContextMenuResource(i_sender);
            readSettingData();

            //[AN-P.04.06-F.d.١] 編集可
            AnnotationStatusViewModel.Selection.SelectedAnnotationChanged += annotationStatusVMSelectedAnnotationChangedEventHandler;
            // These two Selection subscriptions are made here, not in
            // setAnnotationStatusViewModel, so they are not part of the set that
            // setAnnotationStatusViewModel detaches.
            AnnotationStatusViewModel.Selection.BringIntoViewRequested += annotationStatusVMBringIntoViewRequestedEventHandler;
        }

        /// <summary>
        /// Loaded時の処理
        /// サブクラスでオーバーライドする場合は呼び先で例外を処理は必ず最後に呼ぶこと。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnLoaded(FrameworkElement i_sender, EventArgs i_args)
        {
            //表示するAdornerをAdornerLayerにセット
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(AnnotationStatusViewModel.UI.GetPageCanvas(i_sender));
            // Each tracker is added to the adorner layer only while its Parent is null, so
            // repeated Loaded events do not add it twice.
            if (m_tracker.Parent == null)
            {
                layer.Add(m_tracker);
            }

            if (m_selectPointPath.Parent == null)
            {
                layer.Add(m_selectPointPath);
            }

            // Both adorners are refreshed on every Loaded, whether or not they were just added.
            m_tracker.UpdateAdornerLayer();
            m_selectPointPath.UpdateAdornerLayer();

            //[AN-O.04.01-R.d],[AN-O.04.01-R.f] : ユーザーデータの情報を設定する
            if (AnnotationStatusViewModel.Common.CanEdit)
            {
                // User data is initialized on each Loaded, but only when editing is allowed.
                AnnotationStatusViewModel.UserDataManager.Initialize();
            }
        }

        /// <summary>
        /// ScrollChanged時の処理
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnScrollChanged(FrameworkElement i_sender, EventArgs i_args)
        {
        }

        /// <summary>
        /// アノテーションと当たり判定しているか判定する
        /// </summary>
        /// <param name="io_parameter">ヒットテストのパラメータ</param>
        protected virtual void OnHitTestObject(CDtPageObjectHitTestParameters io_parameter)
        {
            //[AN-P.04.06-F.g.٢] : Hit確認
            // Previewで処理していて、サブクラス側で特別な処理をしてない場合
            if (io_parameter.IsHit == false)
            {
                // 範囲選択モードの場合
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    //選択中の範囲を消す
                    if (AreaManager.IsSelected())
                    {
                        // SelectVertex mode: a completed area is removed before the first point of
                        // a new shape is recorded.
                        ClearSelectedArea();
                    }

                    // IsMouseOverOnPage carries the IsOverImage result from the caller. Only a
                    // click on the page image adds a full-scale point and initializes the path
                    // tracker.
                    if (io_parameter.IsMouseOverOnPage)
                    {   // サイズはFullScalePoint
                        Point FullScaleMouseClick = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                        m_selectPointPath.ClickedPoints.Add(FullScaleMouseClick);
                        m_selectPointPath.InitializeTracker();
                    }

                    //[AN-O.08.01-F.e.٤],[AN-O.29.02-R.a.٢] : 範囲選択モードの場合は処理を抜ける
                    io_parameter.IsHit = true;

                    // IsHit is set even for a click off the page. The caller then clears the flag
                    // and skips both page-image hooks in SelectVertex mode.
                    return;
                }

                // In every mode except Grab and SelectVertex, an unhit press discards the current
                // area selection.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    //選択中の範囲を消す
                    ClearSelectedArea();
                }

                // ページの範囲選択モードならばページの範囲選択開始（クリックしたのは外か内か
                bool isAreaSelect = false;
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea)
                {
                    isAreaSelect = true;
                }

                //注釈選択モードか
                bool isAnnotationSelect = false;
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectAnnotation)
                {
                    isAnnotationSelect = true;
                }

                //[AN-P.03.01-F.a] : 選択矩形初期処理呼び出しかどうか
                //選択矩形初期処理を呼ぶかどうか画像上クリックし、Gepモードでないならば
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab && (io_parameter.IsMouseOverOnPage | isAnnotationSelect))
                {
                    // The single | evaluates both operands but gives the same result as ||. A
                    // rectangle starts outside Grab mode when the press is over the page image, or
                    // in SelectAnnotation mode anywhere. Example: in SelectArea mode a press
                    // beside the page starts nothing.
                    m_tracker.StartSelectRect(isAreaSelect, isAnnotationSelect);
                }
            }
        }

        /// <summary>
        /// アノテーションじゃないところを左クリックした時の処理。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseLeftButtonDownAtOutOfImage(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //選択中の範囲を消す
            if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectVertex)
            {
                // In SelectVertex mode the shape in progress is kept. The text selection is
                // cleared in every mode.
                ClearSelectedArea();
            }
            //選択中の手書き文字列領域を消す
            SelectManuscriptTextCore(null);
        }

        /// <summary>
        /// アノテーションじゃないところを左クリックした時の処理
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseLeftButtonDownAtPageImage(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
        }

        /// <summary>
        /// 左ボタンが離れた時の処理
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseLeftButtonUp(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // Grab mode: a plain click, meaning no Ctrl or Shift and a release point exactly equal
            // to the stored press point, unselects everything. A text selection also causes an
            // unselect. Example: press at (120,40) and release at (121,40) counts as a drag and
            // keeps the selection.
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
            {
                Point releasePoint = AnnotationStatusViewModel.UI.GetPoint(io_args, i_sender); //AN-O.07.04-R.by

                bool isProcessGrab = false;
                if (!AnnotationStatusViewModel.UI.IsModifiersCtrl() && !AnnotationStatusViewModel.UI.IsModifiersShift())
                {
                    if (m_mouseLeftButtonDownPoint.HasValue)
                    {
                        if (m_mouseLeftButtonDownPoint.Value.Equals(releasePoint))
                        {
                            isProcessGrab = true;
                        }
                    }
                }
                // The stored press point is dropped on every Grab release, so the next comparison
                // always needs a fresh press.
                m_mouseLeftButtonDownPoint = null;

                if (isProcessGrab || m_tracker.SelectedTextSettings != null)
                {
                    //ボタンUpで選択解除
                    //[AN-P.08.01-R.a.٢] : Grabで、[Ctrl]＋[Click]/[Shift]+[Click]の場合は、選択解除を行わない
                    AnnotationStatusViewModel.Selection.UnSelectAll(true);
                }
            }
            else
            {
                //[AN-O.08.02-R.j.١] : 画面上で左ドラッグを終了して、選択矩形確定処理を行う
                m_tracker.CompleteSelectRect();

                // Outside Grab mode the selection rectangle is completed first. If that left a
                // text selection, annotation selections are removed so the two kinds are not
                // selected together.
                if (m_tracker.SelectedTextSettings != null)
                {
                    AnnotationStatusViewModel.Selection.UnSelectAll(true);
                }

                // Vertical scrolling, which trackingChangedEventHandler turns off during a drag,
                // is turned back on here, except in SelectTemporarySignature mode.
                if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectTemporarySignature)
                {
                    AnnotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
            }
        }

        /// <summary>
        /// 右クリック時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseRightButtonDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // Only manuscript text selection mode does anything in the base version. Other modes
            // only compute the point.
            Point rightDownPoint = AnnotationStatusViewModel.UI.GetPoint(io_args, i_sender); //AN-O.07.04-R.by

            bool isAreaDeselect = false;
            if (AnnotationStatusViewModel.IsManuscriptTextSelectMode)
            {
                IInputElement localHit = i_sender.InputHitTest(rightDownPoint);
                // A right-press that hits a child element, or that lands off the page image where
                // an icon canvas is found, counts as a deselecting press.
                if (localHit != i_sender)
                {
                    isAreaDeselect = true;
                }
                else if (!AnnotationStatusViewModel.UI.IsOverImage(rightDownPoint, i_sender))
                {
                    var iconCanvas = AnnotationStatusViewModel.UI.GetIconCanvas(localHit as DependencyObject);
                    if (iconCanvas != null)
                    {
                        //[AN-P.05.14-R.h.١] : コメントのIcon以外の何もないところマウスがあるときはfalse
                        isAreaDeselect = true;
                    }
                }
            }

            if (isAreaDeselect)
            {
                // The text selection's dotted line is finished only when the press is outside the
                // selected text geometry. A right-press on the selected text keeps it unchanged.
                if (m_tracker.SelectedTextSettings != null && !m_tracker.IsHitSelectedTextGeometry())
                {
                    m_tracker.FinishSelectRectDotLine();
                }
            }
        }

        /// <summary>
        /// 右ボタン（離した時）。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseRightButtonUp(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
        }

        /// <summary>
        /// マウスが動いた時
        /// サブクラスでオーバーライドする場合は呼び先で例外を処理は必ず最後に呼ぶこと。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnPreviewMouseMove(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //[AN-O.06.15.c.٣] : MouseMoveイベント発生時
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea ||
                    AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
            {
                // In the two area modes the tracker is driven only while the left button is down.
                // When the tracker reports that it consumed the move, the event is marked handled.
                bool pressedLeftButton = AnnotationStatusViewModel.UI.IsPressedLeftButton(io_args);
                if (pressedLeftButton)
                {
                    if (m_tracker.AdornedElement_MouseMove(pressedLeftButton))
                    {
                        io_args.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                if (!AnnotationStatusViewModel.IsCurrentInsertMode && AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                {
                    //[AN-P.03.01-F.a.٤] マウスの左ボタン押下
                    bool isPressedLeftButton = AnnotationStatusViewModel.UI.IsPressedLeftButton(io_args);

                    // The tracker is also driven after the button has been released while a drag
                    // is still flagged. In that case it receives false as the button state.
                    if (IsSelectingRect || isPressedLeftButton)
                    {
                        if (m_tracker.AdornedElement_MouseMove(isPressedLeftButton))
                        {
                            io_args.Handled = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escが押された時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnEscKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //[AN-O.08.01-F.public.١] : [esc]で、 選択状態ならば範囲選択機能を終了
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea)
            {
                //範囲が選択されていれば、範囲を解除
                if (AreaManager.IsSelected())
                {
                    ClearSelectedArea();
                }
                else
                {
                    // In SelectArea mode the first Esc clears a selected area and a second Esc
                    // switches to SelectAnnotation. The SelectVertex check below reads the mode
                    // again, so one Esc never runs both branches.
                    AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
                }
            }

            //[AN-O.08.01-R.public.٢] : [esc]で、 選択状態ならば選択形状機能を終了
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
            {
                // In SelectVertex mode a shape still being traced also counts as a selection to
                // clear before Esc leaves the mode.
                if (AreaManager.IsSelected() || m_selectPointPath.IsTracking)
                {
                    //範囲／形状が選択されていれば、範囲／形状を解除
                    ClearSelectedArea();
                }
                else
                {
                    AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
                }
            }
        }

        /// <summary>
        /// Tabが押された時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnTabKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //[AN-O.06.15.f.١] : PreviewKeyDownイベント発生時
            if (AnnotationStatusViewModel.UI.IsModifiersCtrl())
            {
                //もしShiftキーも押されているならば、shiftキーを押さずTabキーを押下したとき（[AN-O.06.15.e.٣.١]）と同じ処理を行う。
                //[AN-O.07.03-R.ca] : Annotation / Grapic = ドラッグ中または範囲選択中は動作しない([AN-O.06.15.f.٣.١]は実施する)
                if (AnnotationStatusViewModel.UI.IsModifiersShift())
                {
                    // Only Ctrl+Tab combinations move focus: with Shift to the previous element,
                    // without Shift to the next. Plain Tab does nothing here.
                    AnnotationStatusViewModel.UI.FocusToPrevious(i_sender);
                }
                //Ctrlのみの場合は、Ctrlキーを押さずTabキーを押下したとき（[AN-O.06.15.e.١]）と同じ処理を行う。
                else
                {
                    AnnotationStatusViewModel.UI.FocusToNext(i_sender);
                }
            }
        }

        /// <summary>
        /// キーボード入力のイベント（Keydown.Tab以外）
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void OnKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //[AN-O.06.15.b.٢] : Delete時処理（Annotationの場合） 締め処理は各サブクラスが持つ
            //[AN-O.06.15.c.٤] : Annotation = 矢印キーが押下された場合
            //[AN-O.08.01-F.a.٢] : Annotation形状の選択コピー用
            //[AN-O.08.01-F.a.٣] : Annotation矩形の選択コピー用
            //[AN-O.08.03-R.f.٢.١] : Grab = 矢印キーが押下された場合
            //[AN-O.08.03-R.h.٢] : Grabの作業可写し紙が合った時
            //メソッドを管理クラス（サブクラス）に押し上げで対応しているので、この処理としてはなし。
        }

        /// <summary>
        /// CurrentAnnotationTypeが変わった時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnCurrentAnnotationTypeChanged(object i_sender, EventArgs i_args)
        {
        }

        /// <summary>
        /// 現在の編集モードが変わった時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnCurrentEditModeChanged(object i_sender, EventArgs i_args)
        {
            if (m_tracker != null)
            {
                // The tracker's text-selection mode follows the edit mode. Leaving text-selection
                // mode also resets the preview, which drops any highlighted text.
                m_tracker.SetTextSelectMode(AnnotationStatusViewModel.IsManuscriptTextSelectMode);

                if (!AnnotationStatusViewModel.IsManuscriptTextSelectMode)
                {
                    m_tracker.InitPreview();
                }
            }

            // This runs on every edit-mode change. Entering or staying in an area mode unselects
            // everything and hides icons. Leaving area modes clears the area, shows the icons
            // again and ends any path tracing.
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea || AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
            {
                setSelectAreaMode(true);
            }
            else
            {
                setSelectAreaMode(false);
            }

            if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.InsertFavoriteAnnotation)
            {
                // Favorite annotation data is kept only while the mode stays
                // InsertFavoriteAnnotation. Any other mode discards it.
                AnnotationStatusViewModel.FavoriteAnnotationData = null;
            }
        }

        /// <summary>
        /// 選択ページが変わった時。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnSelectedPageChanged(object i_sender, EventArgs i_args)
        {
            // The tracker may still be null if the page changes before the first Loaded. The area
            // is cleared in either case.
            if (m_tracker != null)
            {
                //アノテーション矩形選択をしていたら、アノテーション矩形選択をキャンセル
                if (IsSelectingRect)
                {
                    m_tracker.CancelSelectRectDotLine();
                }

                if (m_tracker.SelectedTextSettings != null)
                {
                    //手書き文字列選択領域を消す
                    SelectManuscriptTextCore(null);
                }
            }
            //[AN-O.08.01-F.g.٣],[AN-O.08.03-R.g.١] : 選択中のページが変わった場合は、選択範囲を解除する
            ClearSelectedArea();
        }

        /// <summary>
        /// 表示倍率が変わった時
        /// </summary>
        protected virtual void OnZoomChanged(object i_sender, EventArgs i_args)
        {
            // m_paneData is shared with the area manager, so the new zoom takes effect in area
            // calculations without any other call.
            m_paneData.Scale = AnnotationStatusViewModel.Common.Zoom;
        }

        /// <summary>
        /// MainWindowActiveが変わった時。
        /// </summary>
        protected virtual void OnIsMainWindowActiveChanged(object i_sender, EventArgs i_args)
        {
            //[AN-O.29.01-R.c.٢.٢] : MainWindowがスリープになった場合
            if (!AnnotationStatusViewModel.Common.IsMainWindowActive && !AnnotationStatusViewModel.Common.IsStarting && !AnnotationStatusViewModel.Common.IsEnding
                && AnnotationStatusViewModel.Common.IsEditableDocument && AnnotationStatusViewModel.Common.CanEditPageWithoutModeStatus()
                && AreaManager != null && AreaManager.IsSelected())
            {
                // When the main window loses activity while an editable page has a selected area,
                // a pending cursor-key move of that area is committed. This is skipped during
                // application start and shutdown.
                AreaManager.FixSelectAreaCursorKeyMove();
            }

            //[AN-P.03.01-F.e] : MainWindowがスリープになった場合はラバーバンド++を解除する。
            //[AN-P.03.01-F.f] : MainWindowがスリープになった場合はラバーバンド++を解除する。
            if (m_tracker != null)
            {
                // Both trackers receive the activity state, and each is null-checked because
                // activation can change before the first Loaded.
                m_tracker.IsMainWindowActive = AnnotationStatusViewModel.Common.IsMainWindowActive;
            }

            if (m_selectPointPath != null)
            {
                m_selectPointPath.IsMainWindowActive = AnnotationStatusViewModel.Common.IsMainWindowActive;
            }
        }

        /// <summary>
        /// BringIntoViewRequestedイベント発生時。
        /// </summary>
        protected virtual void OnBringIntoViewRequested(object i_sender, CDtBringIntoViewRequestedEventArgs io_args)
        {
            if (io_args.TargetViews.HasFlag(DtBringIntoViewTypes.WorkPane)
                && io_args.Targets.HasFlag(DtBringIntoViewTargets.ManuscriptText))
            {
                // Scrolling the text into view is queued at Background priority, so it runs after
                // the dispatcher work queued at higher priorities, such as layout and rendering.
                m_tracker.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(m_tracker.SelectedTextBringIntoView));

                // The condition guarantees that the ManuscriptText flag is set, so XOR removes it
                // and leaves the other targets for the remaining handlers. Example: ManuscriptText
                // plus another target becomes just that other target.
                io_args.Targets = io_args.Targets ^ DtBringIntoViewTargets.ManuscriptText;
            }
        }

        /// <summary>
        /// SelectRectFinishedを発生した。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        protected virtual void OnSelectRectFinished(FrameworkElement i_sender, EventArgs i_args)
        {
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea)
            {
                // Only SelectArea mode turns the finished rectangle into an area. The sender is
                // expected to be the rectangle tracker.
                CDtSelectRectTracker selectTracker = i_sender as CDtSelectRectTracker;
                Point start = selectTracker.StartPointProperty;
                Point end = selectTracker.EndPointProperty;

                // Rect(Point, Point) accepts the corners in either order. Example: start (100,80)
                // and end (20,30) give Rect(20, 30, 80, 50).
                Rect rect = new Rect(start, end);
                CDtWorkPaneViewModelBasePrivate.SelectArea(rect, AnnotationStatusViewModel, AreaManager, m_selectPointPath);
            }
        }
        #endregion

        /// <summary>
        /// イベントハンドラ
        /// Event Handler
        /// </summary>
        #region EventHandler

        /// <summary>
        /// AnnotationStatusViewModel上での選択アノテーションが変わった場合の処理
        /// </summary>
        private void annotationStatusVMSelectedAnnotationChangedEventHandler(object i_sender, CDtSelectedAnnotationChangedEventArgs i_args)
        {
            // Any change of annotation selection removes the manuscript text highlight, so text
            // and annotations are not selected together.
            if (m_tracker.SelectedTextSettings != null)
            {
                //[AN-O.06.22.a.١] : 手書き文字列の選択解除
                m_tracker.InitPreview();
            }
        }

        /// <summary>
        /// AnnotationStatusViewModel.PropertyChangeイベント時
        /// </summary>
        private void annotationStatusViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs io_e)
        {
            // Dispatch depends on the exact property-name strings. A renamed property in the
            // status view model would silently stop reaching these hooks.
            if (io_e.PropertyName == "CurrentAnnotationType")
            {
                OnCurrentAnnotationTypeChanged(i_sender, io_e);
            }
            else if (io_e.PropertyName == "CurrentEditMode")
            {
                OnCurrentEditModeChanged(i_sender, io_e);

                // Hit-test visibility depends on both the edit mode and the insert sequence, so it
                // is recomputed when either of them changes.
                updatePaneDataIsHitTestVisible();
            }
            else if (io_e.PropertyName == "IsInsertSequence")
            {
                updatePaneDataIsHitTestVisible();
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.IsMainWindowActiveChangedイベント時。
        /// </summary>
        private void commonAccessIsMainWindowActiveChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessIsMainWindowActiveChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                OnIsMainWindowActiveChanged(i_sender, i_args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessIsMainWindowActiveChangedEventHandler));
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.DisplayAnnotationChangedイベント時。
        /// </summary>
        private void commonAccessDisplayAnnotationChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessDisplayAnnotationChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                //選択中の範囲を消す
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea || AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    // Switching annotation display leaves the area modes for SelectAnnotation and
                    // drops the selected area.
                    AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
                    ClearSelectedArea();
                }

                //[AN-O.07.04-R.l.١],[AN-O.08.01-F.g.٢],[AN-O.08.03-R.g.٢] : 手書き文字列の領域を解除
                SelectManuscriptTextCore(null);

                // Hiding annotations also hides the text-note icon canvas and moves focus away
                // from any annotation control. Showing them again only restores the canvas.
                if (!AnnotationStatusViewModel.Common.DisplayedAnnotation)
                {
                    //アノテーションを非表示状態にする
                    IconManager.IsTextNoteIconCanvasVisible = false;
                    //[AN-P.08.15-F.a.١] アノテーション非表示
                    SetNeutralFocus();
                }
                else
                {
                    //アノテーションを表示状態に戻す
                    IconManager.IsTextNoteIconCanvasVisible = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessDisplayAnnotationChangedEventHandler));
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.IsFullScreenModeChangedイベント時。
        /// </summary>
        private void commonAccessIsFullScreenModeChangedEventHandler(object i_sender, EventArgs i_args)
        {
            string logTitle = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(commonAccessIsFullScreenModeChangedEventHandler));
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(logTitle, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                //[AN-O.07.04-R.l.١] : 選択中の範囲を消す
                if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea || AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    ClearSelectedArea();
                }

                // Switching full-screen mode always clears every selection, after any area in the
                // area modes has been dropped.
                AnnotationStatusViewModel.Selection.UnSelectAll(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(logTitle);
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.ZoomChangedイベント時。
        /// </summary>
        private void commonAccessZoomChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessZoomChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                OnZoomChanged(i_sender, i_args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessZoomChangedEventHandler));
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.CurrentPageChangedイベント時。
        /// </summary>
        private void commonAccessCurrentPageChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(commonAccessCurrentPageChangedEventHandler)), string.Empty);
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // A page change clears the rectangle, text and area selections, rebuilds the icon
                // collection, and returns focus to the work pane unless the navigation pane has
                // focus.
                OnSelectedPageChanged(i_sender, i_args);

                if (IconManager != null)
                {
                    // Unlike the rotation handler, which clears the icon collection, this handler
                    // resets it for the new page.
                    IconManager.ResetIconCollection();
                }
                // AN-X.02.07-F.a : ページ変更後に入力欄にフォーカスを移動することはない
                SetNeutralFocus();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageChangedEventHandler));
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.CurrentPageIndexChangedイベント時。
        /// </summary>
        private void commonAccessCurrentPageIndexChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(commonAccessCurrentPageIndexChangedEventHandler)), string.Empty);
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageIndexChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                OnSelectedPageChanged(i_sender, i_args);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageIndexChangedEventHandler));
            }
        }

        /// <summary>
        /// AnnotationCommonAccess.CurrentPageAngleChangedイベント時。
        /// </summary>
        private void commonAccessCurrentPageAngleChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(commonAccessCurrentPageAngleChangedEventHandler)), string.Empty);
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageAngleChangedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                //[AN-O.09.01-F.ak] : 範囲の選択を解除する
                AnnotationStatusViewModel.Selection.UpdateSelectedAnnotation(DtUpdateSelecionKey.ID);
                ClearSelectedArea();

                if (m_tracker.SelectedTextSettings != null)
                {
                    //回転矩形座標を更新して再描画
                    CDtTextSelectionPropertySettings settings = AnnotationStatusViewModel.GetManuscriptTextInfo(m_tracker.SelectedTextSettings.GetManuscriptTextInfo());
                    // The text selection is recomputed for the new angle from the current text
                    // info. The tracker cache is cleared before the new settings are applied and
                    // redrawn.
                    m_tracker.ClearCache();
                    SelectManuscriptTextCore(settings);
                }

                if (IconManager != null)
                {
                    // After rotation the icon collection is cleared rather than reset.
                    IconManager.ClearIconCollection();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(commonAccessCurrentPageAngleChangedEventHandler));
            }
        }

        /// <summary>
        /// CommandPageEdited
        /// Pageが編集された場合に投げられる
        /// </summary>
        private void pageEditedEventHandler(object i_sender, EventArgs i_args)
        {
            // Focus is made neutral only for page edits caused by undo or redo, and never in
            // SelectTemporarySignature mode.
            if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectTemporarySignature)
            {
                if (AnnotationStatusViewModel.Common.IsDuringUndoRedo)
                {
                    //フォーカスを「なし」にする
                    SetNeutralFocus();
                }
            }
        }

        /// <summary>
        /// SelectRectTrackerでSelectRect機能終了時
        /// </summary>
        private void selectAnnotationTrackerFinishEventHandler(object i_sender, EventArgs i_args)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(selectAnnotationTrackerFinishEventHandler)), string.Empty);

            // The sender is expected to be the rectangle tracker. The area is created only when
            // there is no text selection or the text has no quads, which matches the existing
            // comment about GetManuscriptTextInfo.
            CDtSelectRectTracker tracker = i_sender as CDtSelectRectTracker;
            //text未作成時は、GetManuscriptTextInfoで、スタックオーバーフローが発生するため例外条件の回避を行う。
            if (tracker.SelectedTextSettings == null || tracker.SelectedTextSettings.TextQuad.Count == 0)
            {
                OnSelectRectFinished(tracker, i_args);
            }
        }

        /// <summary>
        /// SelectPointTrackerで矩形選択機能終了時
        /// </summary>
        private void selectPointTrackerFinishEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(selectPointTrackerFinishEventHandler)), string.Empty);
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(selectPointTrackerFinishEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                //[AN-O.08.01-R.aq.١] : 形状確定タイミング
                CDtPathTracker tracker = i_sender as CDtPathTracker;
                if (tracker != null)
                {
                    // The clicked points are passed as a copy made with CloneCurrentValue, so the
                    // polygon area does not change when the tracker's points are later modified or
                    // cleared.
                    CDtWorkPaneViewModelBasePrivate.SelectPolygonArea(tracker.ClickedPoints.CloneCurrentValue(), AnnotationStatusViewModel, AreaManager, m_selectPointPath);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(selectPointTrackerFinishEventHandler));
            }
        }

        /// <summary>
        /// TrackingChangedイベント時
        /// </summary>
        private void trackingChangedEventHandler(object i_sender, EventArgs i_args)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(trackingChangedEventHandler)), string.Empty);

            if (AnnotationStatusViewModel != null)
            {
                DtEditMode editMode = AnnotationStatusViewModel.CurrentEditMode;
                // SelectTemporarySignature leaves the scrolling state untouched. Every other mode
                // sets it explicitly.
                if (DtEditMode.SelectTemporarySignature != editMode)
                {
                    bool verticallyScroll = true;
                    // Rectangle-based modes disable vertical scrolling while a rectangle is
                    // dragged, and SelectVertex disables it while a shape is traced. Modes not
                    // listed, such as Grab, keep verticallyScroll true. Example: dragging in
                    // SelectAnnotation sets CanVerticallyScroll to false.
                    switch (editMode)
                    {
                        case DtEditMode.SelectAnnotation:
                        case DtEditMode.SelectManuscript:
                        case DtEditMode.SearchAnnotation:
                        case DtEditMode.SearchManuscript:
                        case DtEditMode.SelectArea:
                            verticallyScroll = !IsSelectingRect;
                            break;

                        case DtEditMode.SelectVertex:
                            if (m_selectPointPath != null)
                            {
                                verticallyScroll = !m_selectPointPath.IsTracking;
                            }
                            break;
                    }
                    AnnotationStatusViewModel.Common.CanVerticallyScroll = verticallyScroll;
                }
            }
        }

        /// <summary>
        /// AnnotationStatusViewModelのBringIntoViewRequestイベント
        /// </summary>
        private void annotationStatusVMBringIntoViewRequestedEventHandler(object i_sender, CDtBringIntoViewRequestedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(annotationStatusVMBringIntoViewRequestedEventHandler), "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Only requests aimed at the work pane reach OnBringIntoViewRequested, which then
                // checks the ManuscriptText target itself.
                if (io_args.TargetViews.HasFlag(DtBringIntoViewTypes.WorkPane))
                {
                    OnBringIntoViewRequested(i_sender, io_args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(annotationStatusVMBringIntoViewRequestedEventHandler));
            }
        }

        /// <summary>
        /// 範囲選択モードと設定する
        /// </summary>
        private void setSelectAreaMode(bool i_isSelectAreaMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(setSelectAreaMode), "Argument1 = {0}", i_isSelectAreaMode);

                //範囲選択モードのとき
                if (i_isSelectAreaMode)
                {
                    //[AN-O.06.15.m.١] : 選択解除（選択中のアノテーション／シグネチャ／範囲）
                    AnnotationStatusViewModel.Selection.UnSelectAll(true);
                    IconManager.SetIconVisible(false);
                }
                else
                {
                    // Leaving the area modes drops the area, shows icons again and ends any path
                    // tracing. ClearSelectedArea already terminates the path tracker, so the
                    // explicit call repeats that step.
                    ClearSelectedArea();
                    IconManager.SetIconVisible(true);

                    if (m_selectPointPath != null)
                    {
                        m_selectPointPath.TerminateTracker();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(setSelectAreaMode));
            }
        }

        /// <summary>
        /// コンテキストメニューのリソースを探し、格納する
        /// </summary>
        private void findContextMenuResource(FrameworkElement i_workPane)
        {
            if (i_workPane != null)
            {
                // TryFindResource returns null for a missing key, and as returns null for a
                // resource that is not a ContextMenu. Nothing is assigned when the work pane is
                // null.
                m_workpaneContext = i_workPane.TryFindResource("WorkPaneContext") as ContextMenu;
                m_signatureContext = i_workPane.TryFindResource("WorkPaneSignatureContext") as ContextMenu;
                m_annotationContext = i_workPane.TryFindResource("WorkPaneAnnotationContext") as ContextMenu;
                m_manuscriptTextContext = i_workPane.TryFindResource("WorkPaneManuscriptTextContext") as ContextMenu;
                m_selectAreaModeContext = i_workPane.TryFindResource("WorkPaneSelectAreaModeContext") as ContextMenu;
                // A new, collapsed menu serves as the "no menu" value. contextMenuOpeningExecute
                // recognises it by reference.
                m_noneContext = new ContextMenu();
                m_noneContext.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// ヒットテストパラメータを更新
        /// </summary>
        private void updatePaneDataIsHitTestVisible()
        {
            //一連の注釈挿入シーケンス有、かつ、挿入モードならば
            if (AnnotationStatusViewModel.AnnotationEdit.IsInsertSequence
                && AnnotationStatusViewModel.IsCurrentInsertMode)
            {
                // Hit testing on the pane is turned off only while an insert sequence runs in an
                // insert mode. Every other combination turns it back on.
                m_paneData.IsHitTestVisible = false;
            }
            else
            {
                m_paneData.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Save設定ファイルからデータを読み込む
        /// </summary>
        private void readSettingData()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(readSettingData));

                IDtSettingData settingData = new CDtSettingData();
                bool showSignatureStatus;
                // The stored text must parse with bool.TryParse, which ignores case and
                // surrounding white space. Example: "False" gives false, while null or "yes" falls
                // back to the default, true.
                bool showSignatureStatusRead = bool.TryParse(settingData.Read(SettingDatas.DisplaySignStatus), out showSignatureStatus) ?
                                                showSignatureStatus : DEFAULT_SHOW_SIGNATURE_STATUS;
                // The value goes through the property, so bindings are notified if it differs from
                // the current value.
                ShowSignatureStatus = showSignatureStatusRead;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(readSettingData));
            }
        }

        /// <summary>
        /// AnnotationStatusViewModelを設定する
        /// </summary>
        /// <param name="i_new">新しい値</param>
        /// <param name="i_old">古い値</param>
        private void setAnnotationStatusViewModel(CDtAnnotationStatusViewModel i_new, CDtAnnotationStatusViewModel i_old)
        {
            // Removes exactly the nine handlers that the block below adds. Handlers attached to
            // Selection in OnLoadedLaunchOnce are not in this set.
            if (i_old != null)
            {
                //解除
                i_old.Common.IsMainWindowActiveChanged -= commonAccessIsMainWindowActiveChangedEventHandler;
                i_old.Common.DisplayAnnotationChanged -= commonAccessDisplayAnnotationChangedEventHandler;
                i_old.Common.ZoomChanged -= commonAccessZoomChangedEventHandler;
                i_old.Common.CurrentPageChanged -= commonAccessCurrentPageChangedEventHandler;
                i_old.Common.CurrentPageIndexChanged -= commonAccessCurrentPageIndexChangedEventHandler;
                i_old.Common.CurrentPageAngleChanged -= commonAccessCurrentPageAngleChangedEventHandler;
                i_old.Common.IsFullScreenModeChanged -= commonAccessIsFullScreenModeChangedEventHandler;
                i_old.PropertyChanged -= annotationStatusViewModelPropertyChanged;
                i_old.PageEdited -= pageEditedEventHandler;
            }

            // Subscriptions for a non-null new instance. A null new value, as passed from Dispose,
            // only detaches the old one.
            if (i_new != null)
            {
                //登録
                i_new.Common.CurrentPageAngleChanged += commonAccessCurrentPageAngleChangedEventHandler;
                i_new.Common.CurrentPageIndexChanged += commonAccessCurrentPageIndexChangedEventHandler;
                i_new.Common.CurrentPageChanged += commonAccessCurrentPageChangedEventHandler;
                i_new.Common.ZoomChanged += commonAccessZoomChangedEventHandler;
                i_new.Common.DisplayAnnotationChanged += commonAccessDisplayAnnotationChangedEventHandler;
                i_new.Common.IsMainWindowActiveChanged += commonAccessIsMainWindowActiveChangedEventHandler;
                i_new.Common.IsFullScreenModeChanged += commonAccessIsFullScreenModeChangedEventHandler;
                i_new.PropertyChanged += annotationStatusViewModelPropertyChanged;
                i_new.PageEdited += pageEditedEventHandler;
            }
        }
        #endregion

        /// <summary>
        /// 解放処理
        /// Dispose
        /// </summary>
        #region Dispose

        /// <summary>
        /// リソースを解放する
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize is called even though this class has no finalizer, which is the
            // usual dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">マネージリソースを解放する場合はTrue</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Cleanup runs once. A second Dispose, or a call with i_disposing false, does nothing.
            if (i_disposing && !m_disposed)
            {
                if (IconManager != null)
                {
                    // The icon manager is disposed and then cleared through the property, which
                    // raises a change notification with null.
                    IconManager.Dispose();
                    IconManager = null;
                }

                if (AnnotationStatusViewModel != null)
                {
                    // Detaching calls setAnnotationStatusViewModel directly and nulls the field,
                    // which bypasses the property setter, so no change notification is raised.
                    // Afterwards canPreviewMouseMoveExecute returns false.
                    setAnnotationStatusViewModel(null, _statusViewModel);
                    _statusViewModel = null;
                }

                // The flag is set only when this branch ran.
                m_disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// コマンド生成ファクトリ
        /// Command Factory
        /// </summary>
        #region CommandFactory

        /// <summary>
        /// [AN-O.06.14-AN-O.06.17] : ワークペインView用ViewModelのコマンド生成を共通化するクラス。
        /// [AN-O.06.14-AN-O.06.17] : Class to standardize generation of ViewModel command for WorkPaneView
        /// </summary>
        protected class CDtCommandFactory
        {
            /// <summary>
            /// メンバ変数を管理するフィールドのコレクション
            /// Fields
            /// </summary>
            #region Fields

            /// <summary>
            /// AnnotationStatusViewModel
            /// </summary>
            private CDtAnnotationStatusViewModel m_annotationStatusViewModel;

            /// <summary>
            /// Commandのディクショナリ
            /// Command dictionary
            /// </summary>
            private Dictionary<string, ICommand> m_commandDictionary;
            #endregion

            /// <summary>
            /// メソッドのコレクション
            /// Methods
            /// </summary>
            #region Methods

            /// <summary>
            /// コンストラクタ
            /// Constructor
            /// </summary>
            internal CDtCommandFactory(CDtAnnotationStatusViewModel i_annotationStatusViewModel)
            {
                // Each work-pane view model has its own dictionary, so equal keys in different
                // instances give different commands.
                m_annotationStatusViewModel = i_annotationStatusViewModel;
                m_commandDictionary = new Dictionary<string, ICommand>();
            }

            /// <summary>
            /// RoutedCommandを取得する
            /// Get Routed Command
            /// </summary>
            internal ICommand GetRoutedCommand(DtCommandList i_command, Action<object> i_execute, Predicate<object> i_canExecute)
            {
                // Routed commands live in the status view model's RoutedCommandManager, not in
                // this dictionary, so other owners of that manager can see them too.
                ICommand command = m_annotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(i_command);

                // When no command exists yet, the delegates are registered and the command is read
                // back. If a command already exists, the passed delegates are ignored.
                if (command == null)
                {
                    m_annotationStatusViewModel.RoutedCommandManager.SetRoutedCommand(i_command, i_execute, i_canExecute);
                    command = m_annotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(i_command);
                }

                return command;
            }

            /// <summary>
            /// IntegrateRelayCommandを取得する
            /// Get IntegrateRelayCommand
            /// </summary>
            internal ICommand GetIntegrateRelayCommand(string i_key, Action<object> i_execute)
            {
                // The first call for a key creates and stores the command. Later calls return it
                // and ignore their delegates, so the first getter call fixes the behaviour for
                // that key.
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    m_commandDictionary.Add(i_key, new CDtIntegrateRelayCommand(i_execute));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// IntegrateRelayCommandを取得する
            /// Get IntegrateRelayCommand
            /// </summary>
            internal ICommand GetIntegrateRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    // Overloads that take a CanExecute predicate also pass
                    // ParameterForRelayCommandCanExecute, read from the status view model when the
                    // command is first created.
                    m_commandDictionary.Add(i_key, new CDtIntegrateRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// IntegrateRelayCommandを取得する
            /// Get IntegrateRelayCommand
            /// </summary>
            internal ICommand GetIntegrateRelayCommand(string i_key, Action<object> i_execute, bool i_isLogCommand)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    // The logging flag is likewise fixed when the command is first created. A
                    // later call with a different flag gets the cached command.
                    m_commandDictionary.Add(i_key, new CDtIntegrateRelayCommand(i_execute, i_isLogCommand));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// IntegrateRelayCommandを取得する
            /// Get IntegrateRelayCommand
            /// </summary>
            internal ICommand GetIntegrateRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute, bool i_isLogCommand)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    m_commandDictionary.Add(i_key, new CDtIntegrateRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute, i_isLogCommand));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// PageRelayCommandを取得する
            /// Get PageRelayCommand
            /// </summary>
            internal ICommand GetPageRelayCommand(string i_key, Action<object> i_execute)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    // Page relay commands always receive ParameterForRelayCommandCanExecute, even
                    // in the overloads without a predicate.
                    m_commandDictionary.Add(i_key, new CDtPageRelayCommand(i_execute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// PageRelayCommandを取得する
            /// Get PageRelayCommand
            /// </summary>
            internal ICommand GetPageRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    m_commandDictionary.Add(i_key, new CDtPageRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// PageRelayCommandを取得する
            /// Get PageRelayCommand
            /// </summary>
            internal ICommand GetPageRelayCommand(string i_key, Action<object> i_execute, bool i_isLogCommand)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    m_commandDictionary.Add(i_key, new CDtPageRelayCommand(i_execute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute, i_isLogCommand));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// PageRelayCommandを取得する
            /// Get PageRelayCommand
            /// </summary>
            internal ICommand GetPageRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute, bool i_isLogCommand)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    m_commandDictionary.Add(i_key, new CDtPageRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute, i_isLogCommand));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// EditPageRelayCommandを取得する
            /// Get EditPageRelayCommand
            /// </summary>
            internal ICommand GetEditPageRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    // Same caching rule, producing edit-page relay commands built with the
                    // predicate and the CanExecute parameter.
                    m_commandDictionary.Add(i_key, new CDtEditPageRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel.ParameterForRelayCommandCanExecute));
                }

                return m_commandDictionary[i_key];
            }

            /// <summary>
            /// PrepareEditPageRelayCommandを取得する
            /// Get PrepareEditPageRelayCommand
            /// </summary>
            internal ICommand GetPrepareEditPageRelayCommand(string i_key, Action<object> i_execute, Predicate<object> i_canExecute)
            {
                if (!m_commandDictionary.ContainsKey(i_key))
                {
                    // Unlike the other builders, this one passes the whole status view model
                    // instead of its CanExecute parameter.
                    m_commandDictionary.Add(i_key, new CDtPrepareEditPageRelayCommand(i_execute, i_canExecute, m_annotationStatusViewModel));
                }

                return m_commandDictionary[i_key];
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// HitTestのパラメータ
        /// HitTest Parameters
        /// </summary>
        #region CDtPageObjectHitTestParameters

        /// <summary>
        /// ヒットテストのパラメータクラス
        /// HitTest Parameter class
        /// </summary>
        protected class CDtPageObjectHitTestParameters : PointHitTestParameters
        {
            /// <summary>
            /// ヒットテストの結果
            /// HitTest Result
            /// </summary>
            public bool IsHit { get; set; }

            /// <summary>
            /// イベントを処理したかどうか
            /// Whether the event was handled
            /// </summary>
            public bool IsHandledEvent { get; set; }

            /// <summary>
            /// WorkPaneのScrollViewer
            /// WorkPane ScrollViewer
            /// </summary>
            public FrameworkElement ScrollViewer { get; private set; }

            /// <summary>
            /// マウスの位置がアノテーションをのせているページ内かどうか
            /// Whether mouse position is on the flat with annotations
            /// </summary>
            public bool IsMouseOverOnPage { get; private set; }

            /// <summary>
            /// マウスの位置がページ内かどうか
            /// Whether mouse position is on the flat
            /// </summary>
            public bool IsMouseOverOnPageImage { get; private set; }

            /// <summary>
            /// コンストラクタ
            /// Constructor
            /// </summary>
            public CDtPageObjectHitTestParameters(Point i_point, FrameworkElement i_scrollViewer, bool i_isMouseOverOnPage, bool i_isMouseOverOnPageImage)
                : base(i_point)
            {
                // The hit point is stored by the PointHitTestParameters base class. This class
                // adds the element and the two page flags, which are fixed after construction.
                ScrollViewer = i_scrollViewer;
                IsMouseOverOnPage = i_isMouseOverOnPage;
                IsMouseOverOnPageImage = i_isMouseOverOnPageImage;

                // Both results start as false. OnHitTestObject and its overrides set them, and
                // previewMouseLeftButtonDownExecute reads IsHandledEvent first and IsHit second.
                IsHit = false;
                IsHandledEvent = false;
            }

            /// <summary>
            /// ToStringのオーバーライド
            /// Override ToString
            /// </summary>
            public override string ToString()
            {
                StringBuilder buffer = new StringBuilder();
                buffer.Append("Base : ").Append(base.ToString());
                buffer.Append(", IsHit : ").Append(IsHit);
                buffer.Append(", IsHandledEvent : ").Append(IsHandledEvent);
                buffer.Append(", ScrollViewer : ").Append(ScrollViewer);
                buffer.Append(", IsMouseOverOnPage : ").Append(IsMouseOverOnPage);
                buffer.Append(", IsMouseOverOnPageImage : ").Append(IsMouseOverOnPageImage);
                return buffer.ToString();
            }
        }
        #endregion
    }
}
