/*
 * Represents one selectable page in a preview list and turns mouse and focus input on it into
 * selection calls on the enclosing CDtPreviewItemsControl. A left press on an unselected page
 * selects it at once and records that in m_isOnMouseLeftButtonDownSelected. A left press on a page
 * that is already selected leaves the SelectingItem call to the release, which reads that flag. A
 * double press without Ctrl or Shift raises the bubbling PreviewPageMouseDoubleClick routed event,
 * and a right press selects the page only if it is unselected and neither Ctrl nor Shift is held.
 * Left and right presses first move keyboard focus to the template grid, and focus that arrives
 * while an arrow, Home or End key is down is reported through MovingSelectItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>
    /// CDtPreviewPage クラス
    /// </summary>
    public class CDtPreviewPage : ContentControl
    {
        #region プロパティ

        /// <summary>
        /// 選択状態プロパティ
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
                                                                        "IsSelected",
                                                                        typeof(bool),
                                                                        typeof(CDtPreviewPage));

        /// <summary>
        /// 選択状態を取得・設定する
        /// </summary>
        /// <value>選択状態</value>
        public bool IsSelected
        {
            // Registered without metadata, so it defaults to false and a change runs no callback
            // here; this class only reads it to decide when to call SelectingItem.
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }
        
        #endregion

        #region イベント
        /// <summary>
        /// ページのダブルクリックイベント
        /// </summary>
        public event RoutedEventHandler PreviewPageMouseDoubleClick
        {
            // Handlers attach through the routed event system, so ancestors can also catch the
            // bubbled event without a reference to this page.
            add { this.AddHandler(PreviewPageMouseDoubleClickEvent, value); }
            remove { this.RemoveHandler(PreviewPageMouseDoubleClickEvent, value); }
        }

        /// <summary>
        /// ページのダブルクリックイベント
        /// </summary>
        public static readonly RoutedEvent PreviewPageMouseDoubleClickEvent =
                                            EventManager.RegisterRoutedEvent("PreviewPageMouseDoubleClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CDtPreviewPage));
        #endregion

        #region フィールド
        /// <summary>
        /// 選択状態で左クリックしたかどうか
        /// </summary>
        private bool m_isOnMouseLeftButtonDownSelected = false;
        #endregion

        #region メソッド
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewPage()
        {
            // GotFocus is a bubbling routed event, so focus landing on the template grid or on any
            // other descendant also reaches gotFocusHandler.
            this.GotFocus += new RoutedEventHandler(gotFocusHandler);
        }
        #endregion

        /// <summary>
        /// 子グラフにフォーカスをあてる
        /// </summary>
        public void FocusToChildGrid()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("FocusToChildGrid"), null, null);
                // フォーカスを移動する
                Grid grid = this.Template.FindName("PreviewPageTemplateGrid", this) as Grid;
                // FindName searches the applied template; if it holds no Grid by that name, focus
                // is left where it was.
                if (grid != null)
                {
                    // Moving keyboard focus raises GotFocus, which bubbles back to gotFocusHandler
                    // on this page.
                    Keyboard.Focus(grid);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("FocusToChildGrid"), null, null);
            }
        }

        /// <summary>
        /// 子グラフにフォーカスがあるかどうか
        /// </summary>
        /// <returns>判定結果</returns>
        public bool IsKeyboardFocusToChildGrid()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("IsKeyboardFocusToChildGrid"), null, null);
                // Stays false when the grid is not found.
                bool isFocused = false;

                Grid grid = this.Template.FindName("PreviewPageTemplateGrid", this) as Grid;
                if (grid != null)
                {
                    // IsKeyboardFocused is true only when the grid itself holds focus, not when
                    // one of its children does.
                    isFocused = grid.IsKeyboardFocused;
                }

                return isFocused;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("IsKeyboardFocusToChildGrid"), null, null);
            }
        }

        /// <summary>
        /// マウスの押下を解除する
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OnMouseLeftButtonUp"), null, null);
                if (e == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("e");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Selects on release only if this press did not already select the page and the
                // page is selected. For example, a click on an unselected page selects it on the
                // press (flag true), so the release does nothing; a click on a selected page (flag
                // false) calls SelectingItem here.
                if (this.m_isOnMouseLeftButtonDownSelected == false && this.IsSelected == true)
                {
                    CDtPreviewItemsControl itemsControl = CDtControlUtilities.GetDependencyObjectFromVisualTree(this, typeof(CDtPreviewItemsControl)) as CDtPreviewItemsControl;
                    if (itemsControl != null)
                    {
                        CDtSelectablePageData item = this.DataContext as CDtSelectablePageData;
                        // A DataContext that is not a CDtSelectablePageData becomes null through
                        // 'as' and is passed on as it is.
                        itemsControl.SelectingItem(item);
                    }
                }

                // Marking the release handled stops it from bubbling on to ancestor controls.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OnMouseLeftButtonUp"), null, null);
            }
        }

        /// <summary>
        /// マウスの押下
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OnPreviewMouseLeftButtonDown"), null, null);
                if (e == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("e");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }

                // グラフクリック時、グラフにフォーカス移動する
                this.FocusToChildGrid();

                // ClickCount separates a first press from the second press of a double click; a
                // count of 3 or more only moves focus and marks the event handled.
                if (e.ClickCount == 1)
                {
                    if (this.IsSelected == false)
                    {
                        // 親がいなければ何も処理しない
                        CDtPreviewItemsControl itemsControl = CDtControlUtilities.GetDependencyObjectFromVisualTree(this, typeof(CDtPreviewItemsControl)) as CDtPreviewItemsControl;
                        if (itemsControl != null)
                        {
                            CDtSelectablePageData item = this.DataContext as CDtSelectablePageData;
                            itemsControl.SelectingItem(item);
                        }

                        // Records that this press did the selecting, so OnMouseLeftButtonUp skips
                        // a second SelectingItem.
                        this.m_isOnMouseLeftButtonDownSelected = true;
                    }
                    else
                    {
                        // The page was already selected, so the selection call is left to the
                        // release.
                        this.m_isOnMouseLeftButtonDownSelected = false;
                    }
                }
                else if (e.ClickCount == 2)
                {
                    // A double press is ignored while Ctrl or Shift is held; in either case the
                    // flag keeps the value set by the first press.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control  && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
                    {
                        RoutedEventArgs args = new RoutedEventArgs(PreviewPageMouseDoubleClickEvent);
                        // Raised on this page and bubbles upward, so a parent can react to the
                        // double press.
                        this.RaiseEvent(args);
                    }
                    
                }

                // Handling the tunnelling preview event also marks the paired bubbling
                // MouseLeftButtonDown handled, so ordinary handlers on this page and its children
                // do not see the press.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OnPreviewMouseLeftButtonDown"), null, null);
            }
        }

        /// <summary>
        /// マウスの押下
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OnMouseRightButtonDown"), null, null);
                if (e == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("e");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }

                // グラフクリック時、グラフにフォーカス移動する
                this.FocusToChildGrid();

                // A page that is already selected keeps the current selection on a right press.
                if (this.IsSelected == false)
                {
                    // Holding Ctrl or Shift also leaves the selection unchanged.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
                    {
                        // 親がいなければ何も処理しない
                        CDtPreviewItemsControl panel = CDtControlUtilities.GetDependencyObjectFromVisualTree(this, typeof(CDtPreviewItemsControl)) as CDtPreviewItemsControl;
                        if (panel != null)
                        {
                            CDtSelectablePageData item = this.DataContext as CDtSelectablePageData;
                            panel.SelectingItem(item);
                        }
                    }
                }

                // Handled on every path, including when no selection was made.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OnMouseRightButtonDown"), null, null);
            }
        }

        #region イベントハンドラ

        /// <summary>
        /// フォーカス取得ハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信オブジェクト</param>
        /// <param name="i_e">イベント生成時の情報</param>
        private void gotFocusHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("gotFocusHandler"), null, null);
                CDtPreviewItemsControl itemsControl = CDtControlUtilities.GetDependencyObjectFromVisualTree(this, typeof(CDtPreviewItemsControl)) as CDtPreviewItemsControl;
                CDtSelectablePageData item = this.DataContext as CDtSelectablePageData;

                // Without a host control or page data, the event is left unhandled and bubbles on.
                if (itemsControl != null && item != null)
                {
                    // Key states are read at the moment focus arrives, so an arrow, Home or End
                    // key still held means focus arrived during keyboard navigation, and the page
                    // is reported as the target of the move.
                    if ((Keyboard.GetKeyStates(Key.Left) & KeyStates.Down) == KeyStates.Down ||
                        (Keyboard.GetKeyStates(Key.Up) & KeyStates.Down) == KeyStates.Down ||
                        (Keyboard.GetKeyStates(Key.Right) & KeyStates.Down) == KeyStates.Down ||
                        (Keyboard.GetKeyStates(Key.Down) & KeyStates.Down) == KeyStates.Down ||
                        (Keyboard.GetKeyStates(Key.Home) & KeyStates.Down) == KeyStates.Down ||
                        (Keyboard.GetKeyStates(Key.End) & KeyStates.Down) == KeyStates.Down)
                    {
                        // Focus moved by FocusToChildGrid during a mouse press finds none of these
                        // keys down, so no call is made here and selection is left to the mouse
                        // handlers.
                        itemsControl.MovingSelectItem(item);
                    }
                    // Marked handled whether or not a navigation key was down, so GotFocus stops
                    // here instead of reaching ancestors.
                    i_e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("gotFocusHandler"), null, null);
            }
        }       
        #endregion
        #endregion
    }
}
