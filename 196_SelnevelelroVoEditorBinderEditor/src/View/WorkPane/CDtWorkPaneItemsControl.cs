using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane {
    /// <summary>
    /// CDtWorkPaneItemsControl
    /// </summary>
    /// <remarks>
    /// CDtWorkPaneItemsControl override ItemsControl for CDtWorkPane control.
    /// This control mange print page arrangement.
    /// This control support KeyDown event route, but we should call OnKeyDown manually.
    /// </remarks>
    internal class CDtWorkPaneItemsControl : ItemsControl {
        /// <summary>
        /// Auto-scrollable area size (pixel)
        /// </summary>
        private const int AUTO_SCROLLABLE_AREA_SIZE = 15;

        /// <summary>
        /// Marginal width of insert mark to scroll (pixel)
        /// </summary>
        public const Double SCROLL_TO_INSERT_MARK_MARGIN = 5;

        /// <summary>
        /// Log class name
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtWorkPaneItemsControl";

        /// <summary>
        /// AutoScroll timer interval.
        /// </summary>
        private static readonly TimeSpan AUTO_SCROLL_DISPATCHER_TIME_SPAN = new TimeSpan(0, 0, 0, 0, 50);

        #region DependencyProperty

        /// <summary>
        /// DependencyProperty IsInsertMarkVisible
        /// </summary>
        public static readonly DependencyProperty IsInsertMarkVisibleProperty = DependencyProperty.Register("IsInsertMarkVisible", typeof(Boolean), typeof(CDtWorkPaneItemsControl));

        /// <summary>
        /// DependencyProperty IsCareOfLogicalFocusNecessary
        /// </summary>
        public static readonly DependencyProperty IsCareOfLogicalFocusNecessaryProperty = DependencyProperty.RegisterAttached("IsCareOfLogicalFocusNecessary", typeof(Boolean), typeof(CDtWorkPaneItemsControl), new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty MoveToTraversalRequestCommand
        /// </summary>
        public static readonly DependencyProperty MoveToTraversalRequestCommandProperty = DependencyProperty.Register("MoveToTraversalRequestCommand", typeof(ICommand), typeof(CDtWorkPaneItemsControl));

        /// <summary>
        /// DependencyProperty SetKeyboardFocusCommand
        /// </summary>
        public static readonly DependencyProperty SetKeyboardFocusCommandProperty = DependencyProperty.Register("SetKeyboardFocusCommand", typeof(ICommand), typeof(CDtWorkPaneItemsControl));
        #endregion

        /// <summary>
        /// Insert mark adorner
        /// </summary>
        private CDtWorkPaneInsertLineAdorner m_insertLineAdorner;

        /// <summary>
        /// Selection rect adorner
        /// </summary>
        private CDtSelectionRectAdorner m_selectionRectAdorner;

        /// <summary>
        /// 描画領域コントロール
        /// </summary>
        private CDtLayoutPanel _innerLayoutPanel;

        /// <summary>
        /// 親スクロールビューワーコントロール
        /// </summary>
        private CDtWorkPaneScrollViewer _childScrollViewer;

        /// <summary>
        /// AutoScroll timer.
        /// </summary>
        private DispatcherTimer m_autoScrollTimer;

        /// <summary>
        /// IsInsertMarkVisible
        /// </summary>
        public Boolean IsInsertMarkVisible {
            get {
                return (Boolean)GetValue(IsInsertMarkVisibleProperty);
            }
            set {
                SetValue(IsInsertMarkVisibleProperty, value);
            }
        }

        /// <summary>
        /// MoveToTraversalRequestCommand
        /// </summary>
        public ICommand MoveToTraversalRequestCommand {
            get {
                return (ICommand)GetValue(MoveToTraversalRequestCommandProperty);
            }
            set {
                SetValue(MoveToTraversalRequestCommandProperty, value);
            }
        }

        /// <summary>
        /// SetKeyboardFocusCommand
        /// </summary>
        public ICommand SetKeyboardFocusCommand {
            get {
                return (ICommand)GetValue(SetKeyboardFocusCommandProperty);
            }
            set {
                SetValue(SetKeyboardFocusCommandProperty, value);
            }
        }

        /// <summary>
        /// 描画領域コントロールのゲッタ
        /// </summary>
        private CDtLayoutPanel InnerLayoutPanel {
            get {
                if (_innerLayoutPanel == null) {
                    // Lazy lookup, cached once found. While the template is not applied yet this
                    // returns null and the search is repeated on the next access.
                    _innerLayoutPanel = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtLayoutPanel>(this);
                }
                return _innerLayoutPanel;
            }
        }

        /// <summary>
        /// 親スクロールビューワーコントロールのゲッタ
        /// </summary>
        private CDtWorkPaneScrollViewer ChildScrollViewer {
            get {
                if (_childScrollViewer == null) {
                    // Same lazy lookup as InnerLayoutPanel. A null result is not cached, so
                    // callers must handle null until the template is applied.
                    _childScrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtWorkPaneScrollViewer>(this);
                }
                return _childScrollViewer;
            }
        }

        #region Create my instance

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtWorkPaneItemsControl() {
            // The auto-scroll timer is created here but never started. It only ticks between
            // StartAutoScroll and StopAutoScroll, once every 50 ms on this control's dispatcher.
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.CDtWorkPaneItemsControl");
                //初期化
                m_autoScrollTimer = new DispatcherTimer();
                //タイマーをセット
                m_autoScrollTimer.Interval = AUTO_SCROLL_DISPATCHER_TIME_SPAN;
                m_autoScrollTimer.Tick += dispatcherTimerTickHandler;

                Loaded += loadedEventHandler;
                // Watches container changes so that focus can be pulled back here when pages are
                // removed, replaced, moved or reset.
                ItemContainerGenerator.ItemsChanged += itemContainerGeneratorItemsChangedEventHandler;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.CDtWorkPaneItemsControl");
            }
        }
        #endregion

        #region For DependencyProperty

        /// <summary>
        /// Set IsCareOfLogicalFocusNecessary
        /// </summary>
        /// <param name="i_element">i_element</param>
        /// <param name="i_value">i_value</param>
        public static void SetIsCareOfLogicalFocusNecessary(UIElement i_element, Boolean i_value) {
            i_element.SetValue(IsCareOfLogicalFocusNecessaryProperty, i_value);
        }

        /// <summary>
        /// Get IsCareOfLogicalFocusNecessary
        /// </summary>
        /// <param name="i_element">i_element</param>
        /// <returns>IsCareOfLogicalFocusNecessary</returns>
        public static Boolean GetIsCareOfLogicalFocusNecessary(UIElement i_element) {
            return (Boolean)i_element.GetValue(IsCareOfLogicalFocusNecessaryProperty);
        }
        #endregion

        #region ItemsControl の仮想メソッド

        /// <summary>
        /// String expression of model object
        /// </summary>
        /// <returns>result string</returns>
        public override string ToString() {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Add selection rect adorner
        /// </summary>
        public void AddSelectionRectAdorner() {
            // One selection adorner instance is created and then reused. The Parent check keeps it
            // from being added to the adorner layer twice.
            if (m_selectionRectAdorner == null) {
                m_selectionRectAdorner = new CDtSelectionRectAdorner(InnerLayoutPanel);
            }
            if (m_selectionRectAdorner.Parent == null) {
                AdornerLayer.GetAdornerLayer(InnerLayoutPanel).Add(m_selectionRectAdorner);
            }
        }

        /// <summary>
        /// Remove selection rect adorner
        /// </summary>
        public void RemoveSelectionRectAdorner() {
            // Only detaches the adorner. The instance is kept so that AddSelectionRectAdorner can
            // attach it again.
            if (m_selectionRectAdorner != null) {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(InnerLayoutPanel);
                if (layer != null) {
                    layer.Remove(m_selectionRectAdorner);
                }
            }
        }
        #endregion

        #region External pubic method

        /// <summary>
        /// Start auto scroll.
        /// </summary>
        public void StartAutoScroll() {
            // Each tick samples the current mouse position and scrolls one line toward any edge
            // band it lies in. Nothing scrolls while the timer is stopped.
            m_autoScrollTimer.Start();
        }

        /// <summary>
        /// Stop auto scroll.
        /// </summary>
        public void StopAutoScroll() {
            m_autoScrollTimer.Stop();
        }

        /// <summary>
        /// Contain i_point in viewport?
        /// </summary>
        /// <param name="i_point">target point</param>
        /// <returns>Contain or not</returns>
        /// <remarks> Viewport means visible area,not panel size.</remarks>
        internal Boolean ContainsViewport(Point i_point) {
            // Bounds are inclusive and start at 0,0, so the point must be relative to the visible
            // area's top-left. With a 800x600 viewport, (800,600) counts as inside and (-0.1,0)
            // does not.
            Boolean result = false;
            if (0.0 <= i_point.X && i_point.X <= InnerLayoutPanel.ViewportWidth && 0.0 <= i_point.Y && i_point.Y <= InnerLayoutPanel.ViewportHeight) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Convert i_point to InnerPanel based point from CDtWorkPaneItemsControl based one
        /// </summary>
        /// <param name="i_point">target point</param>
        /// <returns>converted point</returns>
        internal Point ConvertToInnerPanelPoint(Point i_point) {
            return TranslatePoint(i_point, InnerLayoutPanel);
        }

        /// <summary>
        /// Set logical and keyboard focus to paper pane.
        /// </summary>
        internal void SetKeyboardFocus() {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.SetKeyboardFocus");
                //FocusVisualStyle を外して、focus が当たった際に点線で囲まれないようにする。
                Style backupStyle = FocusVisualStyle;
                // The focus visual is suppressed only for the duration of the Keyboard.Focus call.
                // The caller's style is put back right after.
                FocusVisualStyle = null;
                //ItemsControl にフォーカスを当てる。
                Keyboard.Focus(this);
                //FocusVisualStyle を元に戻す。
                FocusVisualStyle = backupStyle;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.SetKeyboardFocus");
            }
        }

        /// <summary>
        /// Set focus to specified print page manuscript page.
        /// </summary>
        /// <param name="i_printPageIndex">Specified print page index</param>
        /// <param name="i_pageIndexInPrintPage">Specified manuscript page index In specified print page</param>
        internal void SetFocusToManuscriptPage(Int32 i_printPageIndex, Int32 i_pageIndexInPrintPage) {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.SetFocusToManuscriptPage", "Argument1 = {0} : Argument2 = {1}", i_printPageIndex, i_pageIndexInPrintPage);
                // The first try is direct. It finds nothing when the containers for the requested
                // pages are not generated yet.
                CDtManuscriptPage manuscriptPage = getManuscriptPage(i_printPageIndex, i_pageIndexInPrintPage);
                if (manuscriptPage == null) {
                    //Loaded列挙体にしないと、描画してないから見つからない。
                    try {
                        Func<Int32, Int32, CDtManuscriptPage> StrObj = getManuscriptPage;

                        // Invoke is synchronous. At Loaded priority it runs only after pending
                        // layout work, so containers generated by that layout can be found. Any
                        // failure is logged and treated as page not found.
                        manuscriptPage = Dispatcher.Invoke(DispatcherPriority.Loaded, StrObj, i_printPageIndex, i_pageIndexInPrintPage) as CDtManuscriptPage;
                    }
                    catch (Exception ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                        manuscriptPage = null;
                    }
                }
                // Skipped when focus is already inside the page, so an existing focus position
                // within it is not reset.
                if ((manuscriptPage != null) && (!manuscriptPage.IsKeyboardFocusWithin)) {
                    manuscriptPage.FocusToChildGrid();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.SetFocusToManuscriptPage");
            }
        }

        /// <summary>
        /// Predict rect of insert mark raise in virtual space from specified parameters
        /// </summary>
        /// <param name="i_adornedRect">Inserted object based rect in virtual space</param>
        /// <param name="i_markDirection">insert mark direction(base position)</param>
        /// <returns>Rect of insert mark</returns>
        internal Rect PredictInsertMarkRect(Rect i_adornedRect, DtDirection i_markDirection) {
            // Returns Rect.Empty for an empty input or when the panel or scroll viewer cannot be
            // found. This never creates an adorner and never scrolls.
            Rect insertRect = Rect.Empty;
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.PredictInsertMarkRect", "Argument1 = {0} : Argument2 = {1}", i_adornedRect, i_markDirection);
                if ((i_adornedRect.IsEmpty == false) && (ChildScrollViewer != null) && (InnerLayoutPanel != null)) {
                    insertRect = CDtWorkPaneInsertLineAdorner.GetInsertMarkRect(i_adornedRect, i_markDirection);
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.PredictInsertMarkRect", "Return = {0}", insertRect);
            }
            return insertRect;
        }

        /// <summary>
        /// Set insert mark
        /// </summary>
        /// <param name="i_adornedRect">Inserted object based rect in virtual space</param>
        /// <param name="i_markDirection">insert mark direction(base position)</param>
        /// <param name="i_scrollsToInsertMark">Scroll to insert mark if true</param>
        internal void SetInsertMark(Rect i_adornedRect, DtDirection i_markDirection, Boolean i_scrollsToInsertMark) {
            Boolean setInsertMarkVisible = false;
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.SetInsertMark", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_adornedRect, i_markDirection, i_scrollsToInsertMark);

                // The previous mark is always removed first. Passing an empty rect therefore just
                // hides the mark.
                removeInsertLineAdorner();

                if (i_adornedRect.IsEmpty == false) {
                    //挿入カレットを作成
                    if ((ChildScrollViewer != null) && (InnerLayoutPanel != null)) {
                        m_insertLineAdorner = new CDtWorkPaneInsertLineAdorner(InnerLayoutPanel);
                        AdornerLayer.GetAdornerLayer(InnerLayoutPanel).Add(m_insertLineAdorner);

                        //スクロールビュー内に挿入カレットが入るようにスクロール
                        if (i_scrollsToInsertMark) {
                            Rect insertMarkRect = CDtWorkPaneInsertLineAdorner.GetInsertMarkRect(i_adornedRect, i_markDirection);
                            // The mark's top-left is moved from panel coordinates to scroll viewer
                            // coordinates so it can be tested against a viewport rect anchored at
                            // 0,0.
                            Point areaOfInsertMarkTopLeftPoint = InnerLayoutPanel.TranslatePoint(insertMarkRect.TopLeft, ChildScrollViewer);
                            Rect areaOfInsertMarkRect = new Rect(areaOfInsertMarkTopLeftPoint, insertMarkRect.Size);
                            Rect visibleAreaRect = new Rect(0, 0, ChildScrollViewer.ViewportWidth, ChildScrollViewer.ViewportHeight);

                            // First pass: scroll along the axis the mark faces. Left/Right marks
                            // change the horizontal offset and Top/Bottom marks change the
                            // vertical offset.
                            if (areaOfInsertMarkRect.IntersectsWith(visibleAreaRect) == false) {
                                Double horizontalOffset = getInsertMarkVisiblePosition(insertMarkRect, i_markDirection);
                                
                                switch (i_markDirection) {
                                case DtDirection.Left:
                                case DtDirection.Right:
                                    InnerLayoutPanel.SetHorizontalOffset(horizontalOffset);
                                    break;
                                case DtDirection.Top:
                                case DtDirection.Bottom:
                                    InnerLayoutPanel.SetVerticalOffset(horizontalOffset);
                                    break;
                                }
                            }

                            // The position is recomputed because the first pass may have changed
                            // the offset. The viewport rect itself is unchanged.
                            areaOfInsertMarkTopLeftPoint = InnerLayoutPanel.TranslatePoint(insertMarkRect.TopLeft, ChildScrollViewer);
                            areaOfInsertMarkRect = new Rect(areaOfInsertMarkTopLeftPoint, insertMarkRect.Size);

                            // Second pass: if the mark is still outside the view, scroll on the
                            // other axis. The choice between the two candidate offsets is made by
                            // comparing distances.
                            if (areaOfInsertMarkRect.IntersectsWith(visibleAreaRect) == false) {
                                switch (i_markDirection) {
                                case DtDirection.Left:
                                case DtDirection.Right:
                                    Double upVertical = getInsertMarkVisiblePosition(insertMarkRect, DtDirection.Top);
                                    Double downVertical = getInsertMarkVisiblePosition(insertMarkRect, DtDirection.Bottom);

                                    Double distanceOfUp = Math.Abs(upVertical - InnerLayoutPanel.VerticalOffset);
                                    Double distanceOfDown = Math.Abs(downVertical - InnerLayoutPanel.VerticalOffset);

                                    if (distanceOfDown <= distanceOfUp)
                                        InnerLayoutPanel.SetVerticalOffset(upVertical);
                                    else
                                        InnerLayoutPanel.SetVerticalOffset(downVertical);
                                    break;
                                case DtDirection.Top:
                                case DtDirection.Bottom:
                                    Double leftHorizontal = getInsertMarkVisiblePosition(insertMarkRect, DtDirection.Left);
                                    Double rightHorizontal = getInsertMarkVisiblePosition(insertMarkRect, DtDirection.Right);

                                    Double distanceOfLeft = Math.Abs(leftHorizontal);
                                    Double distanceOfRight = Math.Abs(rightHorizontal);

                                    if (distanceOfRight <= distanceOfLeft)
                                        InnerLayoutPanel.SetHorizontalOffset(leftHorizontal);
                                    else
                                        InnerLayoutPanel.SetHorizontalOffset(rightHorizontal);
                                    break;
                                }
                            }
                        }
                        
                        //挿入カレットを描画領域へセット
                        m_insertLineAdorner.SetInsertMark(i_adornedRect, i_markDirection);

                        setInsertMarkVisible = true;
                    }
                    else {
                        // Reached when the panel or scroll viewer cannot be found. The finally
                        // block still sets IsInsertMarkVisible to false.
                        InvalidOperationException e = new InvalidOperationException("カレットの表示ができません");
                        CDtDefines.Logger.LogError("{0}", e.Message);
                        throw e;
                    }
                }
            }
            finally {
                // This runs on every exit, including exceptions. The property is true only when an
                // adorner was actually placed.
                IsInsertMarkVisible = setInsertMarkVisible;
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.SetInsertMark");
            }
        }

        /// <summary>
        /// 外部から呼び出されるメソッド
        /// </summary>
        /// <param name="i_mousePosition">対象座標</param>
        /// <returns>LayoutPanelが移動を実施したか否か</returns>
        internal Boolean ScrollAuto(Point i_mousePosition) {
            Boolean result = false;
            try {
                CDtDefines.Logger.LogFunctionStart("CDtWorkPaneItemsControl.ScrollAuto", "Argument1 = {0}", i_mousePosition);
                // A logging wrapper around the same routine the timer uses. The caller supplies
                // the position instead of the live mouse position.
                result = scrollAuto(i_mousePosition);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkPaneItemsControl.ScrollAuto", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// OnPreviewKeyDown
        /// </summary>
        /// <param name="i_args">i_args</param>
        protected override void OnPreviewKeyDown(KeyEventArgs i_args) {
            try {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("OnPreviewKeyDown"));
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneItemsControl.OnPreviewKeyDown", "Argument1 = {0}", i_args);

                // Arrow keys map to Up/Down/Left/Right, Home maps to First and End maps to Last.
                // Every other key takes the default branch.
                FocusNavigationDirection focusDirection = FocusNavigationDirection.Down;
                Boolean directionKeyDown = true;
                switch (i_args.Key) {
                case Key.Up:
                    focusDirection = FocusNavigationDirection.Up;
                    break;
                case Key.Down:
                    focusDirection = FocusNavigationDirection.Down;
                    break;
                case Key.Left:
                    focusDirection = FocusNavigationDirection.Left;
                    break;
                case Key.Right:
                    focusDirection = FocusNavigationDirection.Right;
                    break;
                case Key.Home:
                    focusDirection = FocusNavigationDirection.First;
                    break;
                case Key.End:
                    focusDirection = FocusNavigationDirection.Last;
                    break;
                default:
                    // DtPxPp#48　Down
                    // WPF既定の動作（キー押下でスクロール）を行わないため、子オブジェクトに対してKeyDownイベントを発生させる。
                    // なぜなら、子オブジェクトのKeyDownイベントで二重にスクロールが行われるのを防ぐため。
                    if (IsFocused) {
                        ChildScrollViewer.KeyDownEventRoute(i_args);
                    }

                    // WPF既定の動作（キー押下でスクロール）を実行させない。
                    directionKeyDown = false;
                    break;
                }

                // Direction keys go to MoveToTraversalRequestCommand with the direction and this
                // control as parameters. The key is marked handled only when the command executes,
                // so no further handler acts on that key.
                if (directionKeyDown) {
                    //move focus to adjacent printpage by Virtical/Horizontal traversal requested from user.
                    //We donot need a key trip after moved focus, so set handled property true.
                    if (MoveToTraversalRequestCommand != null) {
                        //Set tuple for request information.
                        Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl> param = new Tuple<FocusNavigationDirection, CDtWorkPaneItemsControl>(focusDirection, this);

                        //Command invoke
                        if (MoveToTraversalRequestCommand.CanExecute(param)) {
                            MoveToTraversalRequestCommand.Execute(param);
                            i_args.Handled = true;
                            return;
                        }
                    }
                }
                else {
                    // Only non-direction keys reach the base handler. A direction key that the
                    // command does not take is left unhandled and does not reach it.
                    base.OnPreviewKeyDown(i_args);
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneItemsControl.OnPreviewKeyDown");
            }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Event handler for auto scroll timer tick event.
        /// </summary>
        /// <param name="i_sender">Event sender.</param>
        /// <param name="i_args">Event arguments.</param>
        private void dispatcherTimerTickHandler(
            Object i_sender,
            EventArgs i_args) {

            //描画領域がセットされていたら
            if (InnerLayoutPanel != null) {
                // The position is relative to this control and is read on every tick, so scrolling
                // continues while the mouse is held still in an edge band.
                Point mousePoint = Mouse.GetPosition(this);

                scrollAuto(mousePoint);
            }
        }

        /// <summary>
        /// Loaded event handler on this control.
        /// </summary>
        /// <param name="i_sender">i_sender</param>
        /// <param name="i_args">i_args</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args) {
            // A default command is created only when none was set or bound. The null check also
            // prevents replacing it when Loaded fires again.
            if (SetKeyboardFocusCommand == null) {
                SetKeyboardFocusCommand = new CDtIntegrateRelayCommand(setKeyboardFocusExecute, false);
            }
        }

        /// <summary>
        /// Source is ItemContainerGenerator of CDtWorkPaneItemsControl.
        /// ItemContainerGenerator is affected from onPagesPropertyChanged in ViewModel.CDtWorkPane.
        /// When an event other than add was fired, this hander make a focus to ItemControl.
        /// </summary>
        /// <param name="i_sender">ItemContainerGenerator</param>
        /// <param name="i_args">Event args</param>
        private void itemContainerGeneratorItemsChangedEventHandler(object i_sender, ItemsChangedEventArgs i_args) {
            if (i_args != null) {
                //Event other than add.
                if (!i_args.Action.Equals(NotifyCollectionChangedAction.Add)) {
                    UIElement focusedElement = null;
                    DependencyObject focusScope = FocusManager.GetFocusScope(this);
                    //FocusScope is Window. This element has FocusManager.FocusedElementProperty.
                    if (focusScope != null) {
                        //Get Focus object in FocusScope
                        focusedElement = FocusManager.GetFocusedElement(focusScope) as UIElement;
                    }
                    //Funtional limitation:
                    //  In case of easy view, focused element don't have parent CDtWorkPaneItemsControl even if focusScope is window.
                    //  focusedElement is child element of CDtEasyViewContentControl and CDtEasyViewContentControl is easy view's content control.
                    //  Easy view's content control don't have System.Windows.Input.FocusScope class information,
                    //  because it isn't window.
                    //Funtional limitation:
                    //  In case ObjectPanel, focus logical object  and focus column header object don't have parent CDtWorkPaneItemsControl.
                    //  So they don't get focus at add print object.
                    if (focusedElement != null
                         && GetIsCareOfLogicalFocusNecessary(focusedElement)
                         && CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtWorkPaneItemsControl>(focusedElement) == null) {
                        this.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Set logical and keyboard focus to paper pane or manuscript page.
        /// </summary>
        /// <param name="i_commandParameter">Null, or Tuple<Int32, Int32></param>
        private void setKeyboardFocusExecute(Object i_commandParameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneItemsControl.setKeyboardFocusExecute", "Argument1 = {0}", i_commandParameter);

                // A Tuple<Int32, Int32> means (print page index, manuscript index in that page).
                // Any other value, including null, focuses the control itself.
                Tuple<Int32, Int32> _pageIndexes = i_commandParameter as Tuple<Int32, Int32>;

                if (_pageIndexes != null) {
                    //SetFocusToManuscriptPage(print page index, manuscript index in its print page)
                    this.SetFocusToManuscriptPage(_pageIndexes.Item1, _pageIndexes.Item2);
                }
                else {
                    this.SetKeyboardFocus();
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneItemsControl.setKeyboardFocusExecute");
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// 引数で指定された座標に応じて、描画領域をスクロールさせる。
        /// </summary>
        /// <param name="i_mousePosition">対象座標</param>
        /// <returns>描画領域をスクロールしたか否か。</returns>
        private Boolean scrollAuto(Point i_mousePosition) {
            // Edge bands are 15 px wide. With a viewport height of 600, Y below 15 scrolls up and
            // Y above 585 scrolls down. The axes are checked independently, so a corner scrolls
            // diagonally.
            Boolean result = false;
            //描画領域がセットされていたら
            if (InnerLayoutPanel != null) {
                Double verticalOffsetBefore = InnerLayoutPanel.VerticalOffset;
                Double horizontalOffsetBefore = InnerLayoutPanel.HorizontalOffset;
                //上にスクロール
                if (i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE) {
                    InnerLayoutPanel.LineUp();
                }
                    //下にスクロール
                else if (InnerLayoutPanel.ViewportHeight - i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE) {
                    InnerLayoutPanel.LineDown();
                }
                //左にスクロール
                if (i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE) {
                    InnerLayoutPanel.LineLeft();
                }
                    //右にスクロール
                else if (InnerLayoutPanel.ViewportWidth - i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE) {
                    InnerLayoutPanel.LineRight();
                }

                Double verticalOffsetAfter = InnerLayoutPanel.VerticalOffset;
                Double horizontalOffsetAfter = InnerLayoutPanel.HorizontalOffset;
                // A move is reported only if an offset change rounds to at least 1. Math.Round
                // rounds half to even, so a change of 0.5 gives 0 and is not reported, while 0.6
                // is reported.
                if (1.0 <= Math.Round(Math.Abs(verticalOffsetBefore - verticalOffsetAfter)) || 1.0 <= Math.Round(Math.Abs(horizontalOffsetBefore - horizontalOffsetAfter))) {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Get object of manuscript page. The manuscript page contain in specified print page index and specified page index in the print page.
        /// </summary>
        /// <param name="i_printPageIndex">Specified print page index</param>
        /// <param name="i_pageIndexInPrintPage">Spicified page index in print page</param>
        /// <returns>Hit manuscript page</returns>
        private CDtManuscriptPage getManuscriptPage(Int32 i_printPageIndex, Int32 i_pageIndexInPrintPage) {
            CDtManuscriptPage manuscriptPage = null;

            // ContainerFromIndex returns null for an out-of-range index or a container that is not
            // generated. In that case the result is null and nothing is thrown.
            DependencyObject container = ItemContainerGenerator.ContainerFromIndex(i_printPageIndex);
            if (container != null) {
                CDtPrintPageView printPageView = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtPrintPageView>(container);
                //Get parent layouthost from layouthost's childlen.
                if (printPageView != null) {
                    // Second level: the manuscript index is resolved inside the print page's own
                    // PageItemsControl, not inside this control.
                    DependencyObject manuscriptPageParent = printPageView.PageItemsControl.ItemContainerGenerator.ContainerFromIndex(i_pageIndexInPrintPage);
                    if (manuscriptPageParent != null) {
                        //Focusable manuscript page.
                        manuscriptPage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtManuscriptPage>(manuscriptPageParent);
                    }
                }
            }
            return manuscriptPage;
        }

        /// <summary>
        /// Calculate insert mark visible position in parent of visual tree.
        /// </summary>
        /// <param name="i_insertMarkRect">Rect of insert mark</param>
        /// <param name="i_direction">mark direction</param>
        /// <returns>Insert mark visible position</returns>
        private Double getInsertMarkVisiblePosition(Rect i_insertMarkRect, DtDirection i_direction) {
            Double insertMarkVisiblePosition = 0;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneItemsControl.getInsertMarkVisiblePosition", "Argument1 = {0} : Argument2 = {1}", i_insertMarkRect, i_direction);
                // This returns a scroll offset. If the mark edge is at or past the current offset,
                // the edge is placed 5 px inside the far side of the view, for example Right 1200
                // with width 800 gives 1200-800+5 = 405. Otherwise the edge is placed 5 px inside
                // the near side, for example Right 300 gives 295.
                switch (i_direction) {
                case DtDirection.Right:
                    if (InnerLayoutPanel.HorizontalOffset <= i_insertMarkRect.Right) {
                        insertMarkVisiblePosition = i_insertMarkRect.Right - ChildScrollViewer.ViewportWidth + SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    else {
                        insertMarkVisiblePosition = i_insertMarkRect.Right - SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    break;
                case DtDirection.Left:
                    if (InnerLayoutPanel.HorizontalOffset <= i_insertMarkRect.Left) {
                        insertMarkVisiblePosition = i_insertMarkRect.Left - ChildScrollViewer.ViewportWidth + SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    else {
                        insertMarkVisiblePosition = i_insertMarkRect.Left - SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    break;
                case DtDirection.Top:
                    if (InnerLayoutPanel.VerticalOffset <= i_insertMarkRect.Top) {
                        insertMarkVisiblePosition = i_insertMarkRect.Top - ChildScrollViewer.ViewportHeight + SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    else {
                        insertMarkVisiblePosition = i_insertMarkRect.Top - SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    break;
                case DtDirection.Bottom:
                    if (InnerLayoutPanel.VerticalOffset <= i_insertMarkRect.Bottom) {
                        insertMarkVisiblePosition = i_insertMarkRect.Bottom - ChildScrollViewer.ViewportHeight + SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    else {
                        insertMarkVisiblePosition = i_insertMarkRect.Top - SCROLL_TO_INSERT_MARK_MARGIN;
                    }
                    break;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneItemsControl.getInsertMarkVisiblePosition", "Return = {0}", insertMarkVisiblePosition);
            }
            // Returns 0 for any direction not listed.
            return insertMarkVisiblePosition;
        }

        /// <summary>
        /// Remove insert mark
        /// </summary>
        private void removeInsertLineAdorner() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneItemsControl.removeInsertLineAdorner");

                // The insert adorner is not reused. SetInsertMark creates a new one every time.
                if (m_insertLineAdorner != null) {
                    AdornerLayer.GetAdornerLayer(InnerLayoutPanel).Remove(m_insertLineAdorner);
                    m_insertLineAdorner = null;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneItemsControl.removeInsertLineAdorner", null);
            }
        }
        #endregion
    }
}
