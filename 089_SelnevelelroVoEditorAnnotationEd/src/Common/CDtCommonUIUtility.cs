/*
 * Implements the editor's common UI access: keyboard and mouse queries, hit tests against the work
 * pane's page image, focus helpers, override-cursor handling and lookups of the named canvases and
 * the scroll viewer in the visual tree. Most lookups go through getWorkPane, which finds the work
 * pane from a given element or from the current thread's window, and then search that pane's
 * descendants or ancestors by type and name. SetOverrideCursor records the wanted cursor, and
 * SetOverrideCursorWait shows the wait cursor and returns a disposable token for it. While any
 * token is outstanding the recorded cursor is only stored, and releasing the last token applies
 * it, provided the status facade is valid, not ending and not in save-and-send. Dispose releases
 * outstanding tokens before dropping its references.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common {
    using Image = System.Windows.Controls.Image;
    internal sealed class CDtCommonUIUtility : IDtCommonUIAccess, IDisposable {
        private const string LOG_CLASS_NAME = "CDtCommonUIUtility";
        private bool m_disposed;
        private CDtUIUtility m_uiUtility;
        private CDtCommonStatusFacade m_commonFacade;
        private Dispatcher m_dispatcher;
        /// <summary>
        /// Last cursor chosen by SetOverrideCursor; it is kept even while a wait cursor is showing
        /// so it can be put back when the last wait token is released.
        /// </summary>
        private Cursor m_overrideCursor;
        /// <summary>
        /// Outstanding wait-cursor tokens, created lazily by either cursor method; while it holds
        /// any entry, SetOverrideCursor does not touch Mouse.OverrideCursor.
        /// </summary>
        private IList<IDisposable> m_duringBusyWaitList;

        /// <summary>
        /// Raised once at the end of Dispose; the wait tokens from SetOverrideCursorWait use it to
        /// schedule the cursor restore.
        /// </summary>
        private event EventHandler Disposed;

        public Dispatcher Dispatcher {
            get { return this.m_dispatcher; }
        }

        private CDtCommonUIUtility() {
        }

        /// <summary>
        /// Both arguments are required and each null throws ArgumentNullException after logging.
        /// The dispatcher is captured here so SetOverrideCursorWait can fall back to it when no
        /// dispatcher is obtained for the calling context.
        /// </summary>
        public CDtCommonUIUtility(CDtEditorParameter i_editorParameter, CDtCommonStatusFacade i_commonFacade) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(CDtCommonUIUtility.LOG_CLASS_NAME + ".CDtCommonUIUtility");

                if (i_editorParameter == null) {
                    CDtDefines.LOGGER.LogError("i_editorParameterにnullは渡せません");
                    throw new ArgumentNullException("i_editorParameter");
                }
                if (i_commonFacade == null) {
                    CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません");
                    throw new ArgumentNullException("i_commonFacade");
                }

                this.m_uiUtility = i_editorParameter.UiUtility;
                this.m_commonFacade = i_commonFacade;
                this.m_dispatcher = CDtUIUtility.GetDispatcher();

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(CDtCommonUIUtility.LOG_CLASS_NAME + ".CDtCommonUIUtility");
            }
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string ToString() {
            System.Text.StringBuilder l_strBuilder = new System.Text.StringBuilder();
            l_strBuilder.Append("Dispatcher : ").Append(this.Dispatcher);
            return l_strBuilder.ToString();
        }

        /// <summary>
        /// The m_disposed guard makes a second call a no-op, so Disposed fires at most once per
        /// instance.
        /// </summary>
        private void Dispose(bool i_disposeManaged) {
            if (this.m_disposed) {
                return;
            }

            if (i_disposeManaged) {
                if (this.m_duringBusyWaitList != null) {
                    // Disposing a token raises its Disposed handler, which may remove that token
                    // from this same list at once when the restore runs through Invoke. Walking
                    // from the end keeps the remaining indexes valid, and Clear drops any entries
                    // whose removal was posted with BeginInvoke.
                    for (int i = this.m_duringBusyWaitList.Count - 1; 0 <= i; i--) {
                        this.m_duringBusyWaitList[i].Dispose();
                    }
                    this.m_duringBusyWaitList.Clear();
                }
                if (this.m_uiUtility != null) {
                    this.m_uiUtility = null;
                }

                if (this.m_commonFacade != null) {
                    this.m_commonFacade = null;
                }
            }

            // The flag is set before Disposed fires, so a handler that disposes this instance
            // again returns early.
            this.m_disposed = true;

            if (this.Disposed != null) {
                this.Disposed.Invoke(this, EventArgs.Empty);
            }
        }

        #region IDtCommonUIAccessメンバ
        public bool IsModifiersCtrl() {
            return CDtUIUtility.IsCtrlKeyDown();
        }

        public bool IsModifiersShift() {
            return CDtUIUtility.IsShiftKeyDown();
        }

        /// <summary>
        /// Reads Keyboard.Modifiers directly, whereas the Ctrl and Shift checks go through
        /// CDtUIUtility.
        /// </summary>
        public bool IsModifiersAlt() {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Alt);
        }


        /// <summary>
        /// Each key check passes the argument cast to KeyEventArgs; a non-key argument becomes null
        /// and isKeyDown then reads the live keyboard state instead. Key.Prior and Key.Next are the
        /// WPF names for Page Up and Page Down.
        /// </summary>
        public bool IsKeyDownF2(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.F2);
        }

        public bool IsKeyDownEnter(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Return);
        }

        public bool IsKeyDownTab(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Tab);
        }

        public bool IsKeyDownPageUp(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Prior);
        }

        public bool IsKeyDownPageDown(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Next);
        }

        public bool IsKeyDownUp(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Up);
        }

        public bool IsKeyDownDown(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Down);
        }

        public bool IsKeyDownLeft(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Left);
        }

        public bool IsKeyDownRight(RoutedEventArgs i_args) {
            return isKeyDown(i_args as KeyEventArgs, Key.Right);
        }

        public void ReleaseCapture() {
            Mouse.Capture(null);
        }

        /// <summary>
        /// Non-mouse arguments yield a point whose coordinates are both NaN instead of throwing, so
        /// callers should test for NaN before using the result.
        /// </summary>
        public Point GetPoint(EventArgs i_args, FrameworkElement i_relativeTo) {
            MouseEventArgs l_mouseEventArgs = i_args as MouseEventArgs;
            if (l_mouseEventArgs == null) {
                return new Point(double.NaN, double.NaN);
            }

            return l_mouseEventArgs.GetPosition(i_relativeTo);
        }

        /// <summary>
        /// 左クリックが押下中かを取得する。
        /// </summary>
        /// <param name="i_args">イベント引数。マウスイベント引数ではない場合はマウスの左ボタンの状態を取得する。</param>
        /// <returns>マウスの左ボタンが押下している場合true、それ以外はfalse。</returns>
        public bool IsPressedLeftButton(EventArgs i_args) {
            MouseEventArgs l_mouseEventArgs = i_args as MouseEventArgs;
            // Mouse arguments report the button state recorded with the event; any other argument
            // falls back to the current state of the left mouse button.
            MouseButtonState l_btnState = (l_mouseEventArgs != null ? l_mouseEventArgs.LeftButton : Mouse.LeftButton);
            return (l_btnState.Equals(MouseButtonState.Pressed));
        }

        /// <summary>
        /// Returns true only when every check passes: a scroll viewer is found with non-zero size,
        /// the point lies within its viewport, the page image named "PageImage" exists with
        /// non-zero size, and the point falls inside the page canvas. The point is expected in the
        /// scroll viewer's coordinates.
        /// </summary>
        public bool IsOverImage(Point i_point, FrameworkElement i_scrollViewer) {
            bool overImage = false;
            // 許容範囲のポイントかどうか判定

            ScrollViewer viewer = i_scrollViewer as ScrollViewer ?? this.GetScrollViewer(i_scrollViewer);
            if (viewer != null && viewer.ActualHeight != 0 && viewer.ActualWidth != 0) {
                // viewerの許容範囲内にポイントがあるかどうか
                if (!this.IsOverScrollBar(i_point, viewer)) {
                    // ビューア上でのキャンバスの存在確定
                    // また、描画エリアが可視状態かの確認をするためにここまで避けて置く必要がある。
                    FrameworkElement pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(viewer, "PageImage");
                    // A zero-sized page image means nothing is laid out yet, so the point is
                    // treated as off the image.
                    if (pageImage != null && pageImage.ActualHeight != 0 && pageImage.ActualWidth != 0) {
                        // ワークエリアの取得
                        DependencyObject l_workPane = getWorkPane(viewer);
                        if (l_workPane != null) {
                            FrameworkElement pageCanvas = this.GetPageCanvas(l_workPane);
                            if (pageCanvas != null) {
                                // viewerサイズ内におけるキャンバスサイズ(スペースあり)
                                //viewerが絶対なので、キャンバスの座標も絶対座標でとる
                                Rect canvasSpaceRect = new Rect(0, 0, pageCanvas.ActualWidth - 1, pageCanvas.ActualHeight - 1);
                                Point translatePoint = viewer.TranslatePoint(i_point, pageCanvas);
                                overImage = canvasSpaceRect.Contains(translatePoint);//ここでFalseだとすべてFalse
                            }
                        }
                    }
                }
            }

            return overImage;
        }

        public bool IsMouseOverIncludeStickyNotePageImage() {
            return CDtManuscriptWorkPaneViewModel.IsMouseOverImage();
        }

        public bool IsOverScrollBar(Point i_point, FrameworkElement i_scrollViewer) {
            bool l_isOverScrollBar = false;
            ScrollViewer l_viewer = i_scrollViewer as ScrollViewer ?? this.GetScrollViewer(i_scrollViewer);
            // A point counts as over a scroll bar when it lies beyond the viewport's width or
            // height; with an 800-wide viewport, x = 805 returns true. Negative coordinates never
            // count, and no viewer found means false.
            if (l_viewer != null) {
                // ポイントがビューアのサイズを超えている場合はスクロールバー上にある
                l_isOverScrollBar = (l_viewer.ViewportWidth < i_point.X) || (l_viewer.ViewportHeight < i_point.Y);
            }
            return l_isOverScrollBar;
        }

        /// <summary>
        /// The chosen cursor is always stored in m_overrideCursor, but it is applied only when no
        /// wait token is outstanding and the facade is valid, not ending and not in save-and-send.
        /// </summary>
        public void SetOverrideCursor(CDtOperatableCursorInfo i_cursorInfo, AnnotationTypes i_insertionType) {
            DtCursorState l_cursorState = DtCursorState.None;
            if (i_cursorInfo != null) {
                l_cursorState = i_cursorInfo.CursorState;
            }

            // 挿入中は矢印カーソルを上書きして挿入対象アノテーションを挿入カーソルにする
            if (i_insertionType != AnnotationTypes.None) {
                // While an annotation is being inserted, the Annotation and ManuscriptText states
                // are cleared to None, so the switch sets a null override and the normal cursor
                // shows. For example, hovering over an existing annotation during insertion gives
                // no arrow override.
                if (l_cursorState == DtCursorState.Annotation
                    || l_cursorState == DtCursorState.ManuscriptText
                    || l_cursorState == DtCursorState.ManuscriptTextHorizon) {
                    l_cursorState = DtCursorState.None;
                }
            }

            switch (l_cursorState) {
                case DtCursorState.Annotation:
                    this.m_overrideCursor = Cursors.Arrow;
                    break;

                case DtCursorState.ManuscriptTextHorizon:
                    this.m_overrideCursor = Cursors.IBeam;
                    break;

                case DtCursorState.ManuscriptText:
                    this.m_overrideCursor = CDtBitmapUriSources.SELECTION_TEXT_CURSOR;
                    break;

                case DtCursorState.AnnotationText:
                    this.m_overrideCursor = Cursors.IBeam;
                    break;

                case DtCursorState.ManuscriptTextVertical:
                    this.m_overrideCursor = CDtBitmapUriSources.IBEAM_HORIZONTAL_CURSOR;
                    break;

                case DtCursorState.MovableAnnotation:
                    this.m_overrideCursor = Cursors.SizeAll;
                    break;

                // None and any unlisted state clear the override to null, which lets the element's
                // own cursor show.
                default:
                    this.m_overrideCursor = null;
                    break;
            }

            // overridecursorを使っているので、UI上に表示できないから一回ローカル変数に格納してあとから格納する。
            if (this.m_duringBusyWaitList == null) {
                // The list is created lazily here and in SetOverrideCursorWait, so the Count test
                // below is safe on the first call.
                this.m_duringBusyWaitList = new List<IDisposable>();
            }

            // The facade is dereferenced without a null check, so this method relies on being
            // called before Dispose clears it.
            if (this.m_commonFacade.IsValid && this.m_commonFacade.IsEnding == false
                && this.m_commonFacade.IsDuringSaveAndSend == false  // M20131004-01
                && this.m_duringBusyWaitList.Count <= 0) {
                if (Mouse.OverrideCursor != this.m_overrideCursor) {
                    Mouse.OverrideCursor = this.m_overrideCursor;
                }
            }
        }

        /// <summary>
        /// Returns a token whose disposal restores the last cursor from SetOverrideCursor once no
        /// other token remains; tokens can nest, and the cursor returns only after the last one is
        /// disposed. Any exception is logged and the method returns null, so callers must handle a
        /// null result.
        /// </summary>
        public IDisposable SetOverrideCursorWait(DispatcherPriority? i_unsetAsyncPriority = null) {
            CDtCommonUIUtility l_isBusy = null;
            
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(CDtCommonUIUtility.LOG_CLASS_NAME + ".SetOverrideCursorWait", "Argument1 = {0}", i_unsetAsyncPriority);

                if (this.m_duringBusyWaitList == null) {
                    this.m_duringBusyWaitList = new List<IDisposable>();
                }
                Action l_action = () => {
                    Mouse.OverrideCursor = Cursors.Wait;
                };
                // Runs after a token is disposed. It removes that token and restores the stored
                // cursor only if the list is now empty and the facade is still present and in a
                // normal state. The null checks cover a restore that runs after this instance has
                // been disposed.
                Action l_unsetBusyAction = () => {
                    if (this.m_duringBusyWaitList != null) {
                        // l_isBusy is read when the lambda runs, not when it is created, so it
                        // refers to the token assigned further down.
                        this.m_duringBusyWaitList.Remove(l_isBusy);

                        // M20131004-01
                        if (this.m_commonFacade != null
                            && this.m_commonFacade.IsValid
                            && this.m_commonFacade.IsEnding == false
                            && this.m_commonFacade.IsDuringSaveAndSend == false
                            && this.m_duringBusyWaitList.Count <= 0) {
                            if (Mouse.OverrideCursor != this.m_overrideCursor) {
                                Mouse.OverrideCursor = this.m_overrideCursor;
                            }
                        }
                    }
                };

                Dispatcher l_dispatcher = CDtUIUtility.GetDispatcher();
                // With no dispatcher for the current context, the wait cursor is posted to the
                // dispatcher captured at construction, at Render priority unless the caller gave
                // one. That priority is then also used to post the restore asynchronously.
                if (l_dispatcher == null) {
                    // 外部から呼ばれる場合は、何故か別のスレッド上で呼ばれることもあるらしい。
                    l_dispatcher = this.m_dispatcher;
                    if (i_unsetAsyncPriority == null) {
                        i_unsetAsyncPriority = DispatcherPriority.Render;
                    }
                    l_dispatcher.BeginInvoke(l_action, i_unsetAsyncPriority.Value);
                } else {
                    // With a dispatcher available, the wait cursor is set synchronously; the
                    // restore is still posted asynchronously if the caller passed a priority,
                    // otherwise it also runs through Invoke.
                    l_dispatcher.Invoke(l_action);
                }

                // The token is a bare instance built with the private constructor; its only role
                // is to raise Disposed when its owner disposes it.
                l_isBusy = new CDtCommonUIUtility();
                this.m_duringBusyWaitList.Add(l_isBusy);

                // The handler captures the chosen dispatcher and priority, so the restore runs on
                // the same dispatcher that set the wait cursor.
                l_isBusy.Disposed += (o, e) => {
                    if (i_unsetAsyncPriority != null) {
                        l_dispatcher.BeginInvoke(l_unsetBusyAction, i_unsetAsyncPriority.Value);
                    } else {
                        l_dispatcher.Invoke(l_unsetBusyAction);
                    }
                };

            } catch (Exception l_ex) {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                if (l_isBusy != null) {
                    l_isBusy.Dispose();
                    l_isBusy = null;
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CDtCommonUIUtility.LOG_CLASS_NAME + ".SetOverrideCursorWait", "Return = {0}", l_isBusy);
            }

            return l_isBusy;
        }

        public void FocusToWorkPane() {
            CDtUIUtility.SetFocusPane(DtPane.WorkPane);
        }

        public void FocusToNext(FrameworkElement i_element) {
            i_element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        public void FocusToPrevious(FrameworkElement i_element) {
            i_element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
        }

        /// <summary>
        /// Focusable is switched off only for the duration of SetFocusedElement and restored in
        /// finally even if the call throws, so the element is recorded as its scope's focused
        /// element while not being keyboard-focusable during the update.
        /// </summary>
        public void LogicalFocus(FrameworkElement i_element) {
            DependencyObject l_scope = FocusManager.GetFocusScope(i_element);

            bool l_prevFocusable = i_element.Focusable;
            i_element.Focusable = false;
            try {
                FocusManager.SetFocusedElement(l_scope, i_element);
            } finally {
                i_element.Focusable = l_prevFocusable;
            }
        }

        /// <summary>
        /// Passing null makes the lookup start from the current thread's window; returns null when
        /// no scroll viewer is found.
        /// </summary>
        public IInputElement GetFocusedElementOnWorkPane() {
            IInputElement l_focusElem = null;

            ScrollViewer l_viewer = this.GetScrollViewer(null);
            if (l_viewer != null) {
                l_focusElem = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(l_viewer));
            }

            return l_focusElem;
        }

        public bool IsFocusWithinPropertyPane(RoutedEventArgs i_args) {
            KeyboardFocusChangedEventArgs l_keyboardArgs = i_args as KeyboardFocusChangedEventArgs;

            CDtPropertyPane l_propertyPane = null;
            // A focus-change event supplies the element that is receiving focus; any other
            // argument falls back to the element that currently has keyboard focus. The result is
            // true only if a CDtPropertyPane is among that element's ancestors.
            FrameworkElement l_focusElem = CDtAnnotationUIUtility.FindFrameworkElement(l_keyboardArgs != null ? l_keyboardArgs.NewFocus : Keyboard.FocusedElement);
            if (l_focusElem != null) {
                l_propertyPane = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtPropertyPane>(l_focusElem);
            }
            return (l_propertyPane != null);
        }

        public bool IsSameFocusScope(DependencyObject i_checkObject) {
            bool l_result = false;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(CDtCommonUIUtility.LOG_CLASS_NAME + ".IsSameFocusScope", "Argument1 = {0}", i_checkObject);
                DependencyObject l_checkElement = FocusManager.GetFocusScope(i_checkObject);
                DependencyObject l_focusElement = Keyboard.FocusedElement as DependencyObject;

                DependencyObject l_focusScope = null;
                if (l_focusElement != null) {
                    l_focusScope = FocusManager.GetFocusScope(l_focusElement);
                }
                // When nothing has keyboard focus the compared scope is null, so the result is
                // true only if the checked object also has no focus scope.
                l_result = (l_checkElement == l_focusScope);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CDtCommonUIUtility.LOG_CLASS_NAME + ".IsSameFocusScope", "Return = {0}", l_result);
            }

            return l_result;
        }

        public Point GetWorkPaneVisualCenter() {
            Point l_point = new Point();
            try {
                CDtDefines.LOGGER.LogFunctionStart(CDtCommonUIUtility.LOG_CLASS_NAME + ".GetWorkPaneVisualCenter");

                CDtCommonStatusViewModel l_commonStatusViewModel = this.m_commonFacade.GetCommonStatusViewModel();

                // The visual center is half the viewport size; an 800 by 600 viewport gives (400,
                // 300), which is then converted to a full-scale position on the page.
                Point l_viewCenterPoint = new Point(l_commonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollViewerViewportWidth / 2,
                                                    l_commonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollViewerViewportHeight / 2);

                l_point = l_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetFullScalePositionToPage(l_viewCenterPoint);

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(CDtCommonUIUtility.LOG_CLASS_NAME + ".GetWorkPaneVisualCenter", "Return = {0}", l_point);
            }
            return l_point;
        }

        public bool IsAdornerDecorator(object i_object) {
            bool l_result = false;
            try {
                CDtDefines.LOGGER.LogFunctionStart(CDtCommonUIUtility.LOG_CLASS_NAME + ".IsAdornerDecorator");
                if (i_object is AdornerDecorator) {
                    l_result = true;
                }

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(CDtCommonUIUtility.LOG_CLASS_NAME + ".IsAdornerDecorator", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 親方向へサムを探す。
        /// </summary>
        /// <param name="i_child">探索開始位置となる子アノテーションのFrameworkElement。</param>
        /// <returns>アノテーションのサムを返す。アノテーションではない場合はnull。</returns>
        public Thumb FindThumbFromParent(object i_child) {
            Thumb l_anotationThumb = null;

            FrameworkElement l_child = CDtAnnotationUIUtility.FindFrameworkElement(i_child);
            if (l_child != null) {
                l_anotationThumb = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Thumb>(l_child);
            }

            return l_anotationThumb;
        }

        /// <summary>
        /// プロパティーパネルやリボンのComboBox等がDropされた時のpopupを取得する。
        /// </summary>
        public CDtPopupCtrl FindPopupCtrlFromParent(object i_child) {

            CDtPopupCtrl dtPopupCtrl = null;

            FrameworkElement child = CDtAnnotationUIUtility.FindFrameworkElement(i_child);
            if (child != null) {
                dtPopupCtrl = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtPopupCtrl>(child);
                if (dtPopupCtrl != null) {
                    // A popup is accepted only when its DataContext is an annotation view model or
                    // the annotation ribbon tab view model. Any other DataContext, including null,
                    // is logged as a warning and returns null.
                    bool checkResult = !(dtPopupCtrl.DataContext is CDtAbstractAnnotationViewModel)
                                       && !(dtPopupCtrl.DataContext is CDtAnnotationRibbonTabViewModel);
                    if (checkResult) {
                        CDtDefines.LOGGER.LogWarning("想定していないDataContextを持つPopupCtrlを検出しました. {0}", dtPopupCtrl.DataContext);
                        dtPopupCtrl = null;
                    }
                }
            }

            return dtPopupCtrl;
        }

        /// <summary>
        /// The canvas lookups search beneath the work pane by type and name, while GetScrollViewer
        /// searches the work pane's ancestors, since the scroll viewer contains the pane.
        /// </summary>
        public Canvas GetPageCanvas(DependencyObject i_neighbor) {
            DependencyObject l_workPane = getWorkPane(i_neighbor);

            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(l_workPane, "PageCanvas");
        }

        public Canvas GetIconCanvas(DependencyObject i_neighbor) {
            DependencyObject l_workPane = getWorkPane(i_neighbor);

            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(l_workPane, "IconCanvas");
        }

        public ScrollViewer GetScrollViewer(DependencyObject i_neighbor) {
            DependencyObject l_workPane = getWorkPane(i_neighbor);

            return CDtCommonUIControlsUtility.FindDependencyObjectFromParent<ScrollViewer>(l_workPane);
        }

        /// <summary>
        /// The mode and tab methods forward to the UI utility taken from the editor parameter,
        /// which Dispose clears, so they must be called before disposal.
        /// </summary>
        internal void ChangeMode(string i_destinationModeKey) {
            this.m_uiUtility.ChangeMode(i_destinationModeKey);
        }

        internal void ReturnMode() {
            this.m_uiUtility.ReturnMode();
        }

        internal void ChangeNavigationTab(string i_navigationTabID) {
            this.m_uiUtility.ChangeNavigationTab(i_navigationTabID);
        }

        public RibbonTab GetSelectedRibbonTab() {
            return this.m_uiUtility.GetSelectedRibbonTab();
        }
        #endregion
        /// <summary>
        /// With no key event the key's live state is read, so the check also works from mouse or
        /// other events; with an event, only that event's key is compared.
        /// </summary>
        private static bool isKeyDown(KeyEventArgs i_args, Key i_testKey) {
            if (i_args == null) {
                return Keyboard.IsKeyDown(i_testKey);
            } else {
                return i_args.Key.Equals(i_testKey);
            }
        }

        /// <summary>
        /// 画像位置を取る際などで使われる作業欄を取得する。
        /// </summary>
        /// <param name="i_neighbor">作業欄オブジェクトへ探索する際の起点となるオブジェクト。</param>
        /// <returns>作業欄オブジェクトを返す。</returns>
        private static CDtWorkPane getWorkPane(DependencyObject i_neighbor) {
            // 作業領域はまたはstatusbarのあるwindow
            DependencyObject l_neighbor = i_neighbor ?? CDtUIUtility.GetCurrentThreadWindow();

            // A null start uses the current thread's window. Descendants are searched before
            // ancestors, so an element that contains the pane and one inside it both resolve; the
            // result is null if neither search finds one.
            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtWorkPane>(l_neighbor)
                   ?? CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtWorkPane>(l_neighbor);
        }
    }
}
