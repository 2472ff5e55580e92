/*
 * Wires the rename edit box's popup and text box events to behaviour. When the popup opens it
 * records the popup and the item's selection state and subscribes to window, pane, scroll and
 * text-box size events. Those events all route through EventCommon to re-place and re-limit the
 * popup. It also installs a custom placement callback that shifts the popup upward when it would
 * not fit below. PopupClosedEventHandler removes those same subscriptions. When the text box loses
 * focus, the handler tracks a context menu so focus can return to the text box once the menu
 * closes, and otherwise either commits the rename or keeps editing based on where focus went. Key
 * presses commit on Enter or Tab, call DoRenameEvent with a second argument of true on Escape, and
 * insert a literal + or - for the numeric keypad keys.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// フォルダ/ファイル名編集欄イベントハンドラ
    /// </summary>
    public class CDtEditBoxEventHandler
    {
        /// <summary>ポップアップウィンドウの高さ最大値（ピクセル）</summary>
        private const double POPUP_MAX_HEIGHT = 500;
        /// <summary>ポップアップウィンドウの幅最大値（ピクセル）</summary>
        private const double POPUP_MAX_WIDTH = 500;

        /// <summary>フォルダ/ファイル名編集欄</summary>
        private CDtEditBox m_editBox;
        
        /// <summary>テキストボックスコンテキストメニュー</summary>
        private ContextMenu m_textBoxContextMenu;

    	/// <summary>フォルダ/ファイル名編集欄イベントハンドラ共通クラス</summary>
        private CDtEditBoxEventCommon m_editBoxEventCommon;

        /// <summary>フォルダ/ファイル名編集欄イベントハンドラ共通クラス</summary>
        public CDtEditBoxEventCommon EventCommon
        {
            get
            {
                // The common helper is created on first use and reused afterwards, bound to the
                // m_editBox held at that moment.
                if (m_editBoxEventCommon == null)
                {
                    m_editBoxEventCommon = new CDtEditBoxEventCommon(m_editBox);
                }
                return m_editBoxEventCommon;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editBox">フォルダ/ファイル名編集欄</param>
        public CDtEditBoxEventHandler(CDtEditBox i_editBox)
        {
            // Every handler dereferences m_editBox without a null check, so it must be non-null.
            m_editBox = i_editBox;
        }

        /// <summary>
        /// ポップアップウィンドウオープンイベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        public void PopupOpenedEventHandler(object i_sender)
        {
            //ポップアップウィンドウ(CDtNonTopmostPopupのインスタンス)
            m_editBox.Popup = i_sender as CDtNonTopmostPopup;

            //リストビューアイテム/ツリービューアイテムの選択状態取得
            ListBoxItem listViewItem = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>(m_editBox);
            // ListBoxItem also matches ListViewItem, so list hosts are caught here.
            if (listViewItem != null)
            {
                m_editBox.IsSelected = listViewItem.IsSelected;
            }
            TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(m_editBox);
            if (treeViewItem != null)
            {
                // If a TreeViewItem ancestor is found as well, its selection state overrides the
                // one from the list item.
                m_editBox.IsSelected = treeViewItem.IsSelected;
            }

            //リネーム終了(処理しない)
            if (!m_editBox.IsSelected)
            {
                // An unselected item leaves edit mode and returns before any event is subscribed
                // or focus is set.
                m_editBox.IsInEditMode = false;
                return;
            }

            //ポップアップウィンドウ配置時のイベント設定
            Window editWindow = Window.GetWindow(m_editBox);
            // All follow-up subscriptions depend on the edit box having a window. Without one,
            // only the visibility-based focus step below runs.
            if (editWindow != null)
            {
                // Moving or resizing the window re-runs popup placement, because the popup would
                // otherwise stay where it was on screen.
                editWindow.LocationChanged += this.onFollowLocationChanged;
                editWindow.SizeChanged += this.onFollowLocationChanged;

                IDtBrowserWindow browserWindow = editWindow as IDtBrowserWindow;
                if (browserWindow != null)
                {
                    //ビュー部サイズ変更時のイベント設定
                    if (browserWindow.FileListViewPaneControl != null)
                    {
                        // Resizing the file list pane also re-places the popup.
                        browserWindow.FileListViewPaneControl.SizeChanged += this.onFollowLocationChanged;
                    }

                    //リストビュー・ツリービュースクロール時のイベント設定
                    var commonListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(m_editBox);
                    if (commonListView != null)
                    {
                        // Only one scroll viewer is subscribed. A list view takes precedence, and
                        // the tree view is used only when no list view ancestor exists.
                        // PopupClosedEventHandler mirrors this order when unsubscribing.
                        commonListView.ScrollViewer.ScrollChanged += this.onFollowLocationChanged;
                    }
                    else
                    {
                        var commonTreeView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonTreeView>(m_editBox);
                        if (commonTreeView != null)
                        {
                            commonTreeView.ScrollViewer.ScrollChanged += this.onFollowLocationChanged;
                        }
                    }
                }

                //ポップアップウィンドウサイズ変更時のイベント設定
                TextBox textBox = m_editBox.Popup.Child as TextBox;
                // Size changes of the popup's text box recompute the maximum size, but only when
                // the width changes (see onFollowSizeChanged).
                if (textBox != null)
                {
                    textBox.SizeChanged += this.onFollowSizeChanged;
                }
                    
                //位置変更時のイベント設定
                m_editBox.Popup.Placement = PlacementMode.Custom;
                // With Custom placement the Popup asks placePopup for positions every time it is
                // re-placed, including the nudge in FollowPopupLocation.
                m_editBox.Popup.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(placePopup);
                
                //ポップアップウィンドウオープン時のフォーカス設定
                m_editBox.SetPopupFocus();

                //初回の配置更新処理
                EventCommon.FollowPopupLocation();
            }

            //ポップアップウィンドウ非表示対応
            if (m_editBox.IsVisible)
            {
                //フォーカス設定と編集欄の選択
                m_editBox.SetTextBoxKeyboardFocus();
                // The edit text is selected only after keyboard focus is on the text box.
                m_editBox.SelectEditText();
            }
        }

        /// <summary>
        /// ポップアップウィンドウクローズドイベント
        /// </summary>
        public void PopupClosedEventHandler()
        {
            //ポップアップウィンドウ配置時のイベント解除
            Window editWindow = Window.GetWindow(m_editBox);
            // This mirrors the subscriptions made when the popup opened. Without it, these
            // handlers would keep running after the popup closes.
            if (editWindow != null)
            {
                editWindow.LocationChanged -= this.onFollowLocationChanged;
                editWindow.SizeChanged -= this.onFollowLocationChanged;

                IDtBrowserWindow browserWindow = editWindow as IDtBrowserWindow;
                if (browserWindow != null)
                {
                    //ビュー部サイズ変更時のイベント解除
                    if (browserWindow.FileListViewPaneControl != null)
                    {
                        browserWindow.FileListViewPaneControl.SizeChanged -= this.onFollowLocationChanged;
                    }
                }

                //リストビュー・ツリービュースクロール時のイベント解除
                var commonListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(m_editBox);
                if (commonListView != null)
                {
                    // The same list-before-tree lookup as at open time ensures the same scroll
                    // viewer is unsubscribed.
                    commonListView.ScrollViewer.ScrollChanged -= this.onFollowLocationChanged;
                }
                else
                {
                    var commonTreeView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonTreeView>(m_editBox);
                    if (commonTreeView != null)
                    {
                        commonTreeView.ScrollViewer.ScrollChanged -= this.onFollowLocationChanged;
                    }
                }
            }

            //ポップアップウィンドウサイズ変更時のイベント解除
            if (m_editBox.TextBox != null)
            {
                // The text box size subscription is removed through m_editBox.TextBox.
                m_editBox.TextBox.SizeChanged -= this.onFollowSizeChanged;
            }

            //コンテキストメニューの状態をクリア
            if (m_textBoxContextMenu != null)
            {
                // Dropping the tracked context menu prevents a later Closed event from pulling
                // focus back into a closed editor.
                m_textBoxContextMenu.Closed -= this.contextMenuClosedEventHandler;
                m_textBoxContextMenu = null;
            }
        }

        /// <summary>
        /// テキストボックスロードイベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        public void TextBoxLoadedEventHandler(object i_sender)
        {
            //リネーム処理中状態を解除
            m_editBox.IsRenameProcessing = false;

            //ポップアップウィンドウの表示状態によって、編集中状態にする
            if (m_editBox.IsVisible && Window.GetWindow(m_editBox).IsActive)
            {
                //テキストボックスの初期化
                m_editBox.TextBox = i_sender as TextBox;
                // The text box only enters editing when the edit box is visible and its window is
                // active, and it starts with the edit box's Text. Otherwise the item is marked
                // unselected.
                m_editBox.TextBox.Text = m_editBox.Text;

                //ポップアップウィンドウのコントロールにフォーカス設定
                m_editBox.TextBox.Focus();
                //ポップアップウィンドウ内表示のコントロールにフォーカス設定
                m_editBox.SetTextBoxKeyboardFocus();
                
                //編集欄選択
                m_editBox.SelectEditText();
            }
            else
            {
                //リネーム終了(処理しない)
                m_editBox.IsSelected = false;
            }
        }

        /// <summary>
        /// テキストボックスフォーカス取得イベント
        /// </summary>
        public void TextBoxGotKeyboardFocusEventHandler()
        {
            // 左クリック(右クリック)した場合とリネーム処理の場合は、フォーカスを取り返さない
            if (!Mouse.RightButton.Equals(MouseButtonState.Pressed) && !m_editBox.IsRenameProcessing)
            {
                // Focus is pulled back to the popup only while in edit mode, and not while the
                // right mouse button is down or a rename is being processed.
                if (m_editBox.IsInEditMode)
                {
                    m_editBox.SetPopupFocus();
                }
            }
        }

        /// <summary>
        /// テキストボックスフォーカスロストイベント
        /// </summary>
        /// <param name="i_e">キーボードフォーカス変更イベントデータ</param>
        public void TextBoxLostKeyboardFocusEventHandler(KeyboardFocusChangedEventArgs i_e)
        {
            if (i_e == null)
            {
                // A null argument returns before any logging happens.
                return;
            }
            
            // リネーム実行時に非同期 or 同期処理を分岐させる為のフラグ設定
            bool isSync = true;
            // isSync starts as true. The branches that move focus to another window or application
            // clear it, and the finally block logs its final value along with Handled.
            try
            {
                // ログ
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName("TextBoxLostKeyboardFocusEventHandler"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_e.OldFocus, i_e.NewFocus);

                //テキストボックスコンテキストメニュー
                if (i_e.NewFocus is ContextMenu)
                {
                    // The previous menu's Closed subscription is removed first, so at most one
                    // tracked menu refocuses the text box.
                    if (m_textBoxContextMenu != null)
                    {
                        //テキストボックスコンテキストメニューのイベント解除
                        m_textBoxContextMenu.Closed -= this.contextMenuClosedEventHandler;
                    }

                    //テキストボックスコンテキストメニューのインスタンス取得
                    m_textBoxContextMenu = (ContextMenu)i_e.NewFocus;

                    //テキストボックスコンテキストメニューのイベント設定
                    m_textBoxContextMenu.Closed += this.contextMenuClosedEventHandler;

                    // Focus moving into the text box's own context menu does not end the rename.
                    return;
                }

                //自身内のフォーカスの移動を検知
                IDtBrowserWindow newWindow = i_e.NewFocus as IDtBrowserWindow;
                // thisWindow is null when the hosting window is not an IDtBrowserWindow, and the
                // helper treats a null current window as a different window.
                Window window = Window.GetWindow(m_editBox);
                IDtBrowserWindow thisWindow = window as IDtBrowserWindow;
                //ブラウザウィンドウにフォーカス
                if (newWindow != null)
                {
                    if (EventCommon.TextBoxLostKeyboardFocusToBrowserWindow(i_e, thisWindow, newWindow, ref isSync))
                    {

                        // When the browser-window helper returns false, nothing further happens in
                        // this branch.
                        return;
                    }
                }
                else
                {
                //他のウィンドウにフォーカス            
                    if (i_e.NewFocus != null)
                    {
                        //ブラウザウィンドウにフォーカス
                        if (EventCommon.TextBoxLostKeyboardFocusToOther(i_e, window, ref isSync))
                        {
                            // When this helper returns false, execution continues to the hit test
                            // below, which may still commit.
                            return;
                        }
                    }
                    else
                    {
                        //他のアプリケーションにフォーカス
                        // リネーム実行時は非同期処理とする
                        isSync = false;

                        // A null NewFocus means focus left the application. The rename is then
                        // committed asynchronously, except that focus is taken back while the
                        // preview pane is busy.
                        if (thisWindow != null)
                        {
                            CDtPreviewPane targetPreviewPane = thisWindow.PreviewPaneControl as CDtPreviewPane;
                            if ((targetPreviewPane != null) && (targetPreviewPane.PreviewInfo.IsBusy))
                            {
                                // トグルタブの上にマウスオーバしているかの情報は正しくないため
                                // マウスオーバの情報には頼らず常にキーボードフォーカス取り返しを行う
                                i_e.Handled = true;

                                // リネームのTextBoxに対してキーボードフォーカスを再設定
                                m_editBox.SetPopupFocus();
                                // Focus is restored to the popup and then to its text box, in the
                                // same order used after a context menu closes.
                                m_editBox.SetTextBoxKeyboardFocus();
                            }
                        }
                    }

                    //リストビュー・ファイルリストビューペイン・プレビューペイン・リボンにフォーカス
                    DependencyObject visualHitObject = CDtViewGetUtility.GetVisualHitObject(window);
                    // This hit test also runs after focus has been taken back for a busy preview.
                    // A hit in a pane or the ribbon returns without committing.
                    if (visualHitObject != null)
                    {
                        //ナビゲーションペインのText(TextBlock)をクリック
                        //ファイルリストビューペインの名前(TextBlock)をクリック
                        //プレビューペインのText(TextBlock)をクリック
                        //リボンをクリック
                        if ((CDtViewGetUtility.FindVisualAncestorEx<CDtNavigationPane>(visualHitObject) != null)
                        || (CDtViewGetUtility.FindVisualAncestorEx<CDtFileListViewPane>(visualHitObject) != null)
                        || (CDtViewGetUtility.FindVisualAncestorEx<CDtPreviewPane>(visualHitObject) != null)
                        || (CDtViewGetUtility.FindVisualAncestorEx<CDtRibbon>(visualHitObject) != null))
                        { 
                            return;
                        }
                    }

                    //上記のif文で引っかからず、行き着いた場合はポップアップ上
                    //リネーム終了(保存実行)
                    if ((m_editBox.Popup != null) && (m_editBox.Popup.IsOpen))
                    {
                        // リネーム実行(非同期(isSync = false)/同期(isSync = true))
                        if (m_editBox.DoRenameEvent(isSync) && m_editBox.IsInEditMode)
                        {
                            // Handled is set only when the rename ran and the box is still in edit
                            // mode, and the commit happens only while the popup is open.
                            i_e.Handled = true;
                        }
                    }
                }
            }
            finally
            {
                // ログ
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName("TextBoxLostKeyboardFocusEventHandler"),
                    "Result1 = {0} : Result2 = {1}",
                    isSync, i_e.Handled);
            }
         }

        /// <summary>
        /// テキストボックスキーダウンイベント
        /// </summary>
        /// <param name="i_e">キーボードイベントデータ</param>
        public void TextBoxKeyDownEventHandler(KeyEventArgs i_e)
        {
            if (i_e != null)
            {
                //テキストボックスkey｢Enter｣↲,｢Tab｣↹
                if (i_e.Key == Key.Return || i_e.Key == Key.Tab)
                {
                    //リネーム終了(保存実行)
                    m_editBox.DoRenameEvent(false);
                    // Enter and Tab commit asynchronously and are marked handled, so the text box
                    // itself never receives them.
                    i_e.Handled = true;
                }
                //テキストボックスkey｢Esc｣
                else if (i_e.Key == Key.Escape)
                {
                    //リネーム終了(処理しない)
                    m_editBox.DoRenameEvent(false, true);
                    // Escape calls DoRenameEvent with a second argument of true and is also marked
                    // handled.
                    i_e.Handled = true;
                }
                //テキストボックスkey｢Add｣(「+」),｢Subtract｣(「-」)
                else if ((i_e.Key == Key.Add) || (i_e.Key == Key.Subtract))
                {
                    //キーカードコムの判定、｢+｣,｢-｣文字列設定
                    string setKeyString = (i_e.Key == Key.Add) ? "+" : "-";

                    //テキストボックスのキーカードコム文字列初期化(キーカードで入力する引数文字を置き換え)
                    int selectionStart = m_editBox.TextBox.SelectionStart;
                    //範囲選択文字列削除
                    string selectString = m_editBox.TextBox.Text.Remove(m_editBox.TextBox.SelectionStart, m_editBox.TextBox.SelectionLength);
                    //キーカードコム設定
                    m_editBox.TextBox.Text = selectString.Insert(selectionStart, setKeyString);
                    // The keypad key replaces the current selection with the character and puts
                    // the caret just after it. Example: Text "abcdef" with selection start 2 and
                    // length 3 becomes "abf", then "ab+f", with the caret at 3.
                    m_editBox.TextBox.SelectionStart = selectionStart + 1;

                    i_e.Handled = true;
                }
            }
        }

        /// <summary>
        /// テキストブロック初期化イベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="i_uiElement">フォルダ/ファイル名編集欄</param>
        public void TextBlockInitializedEventHandler(object i_sender, UIElement i_uiElement)
        {
            TextBlock textBlock = i_sender as TextBlock;
            FrameworkElement frameworkElement = i_uiElement as FrameworkElement;
            // The popup's text block shares the edit box's DataContext so its bindings resolve
            // against the same item.
            if (frameworkElement != null)
            {
                //ポップアップウィンドウのデータコンテキストにフォルダ/ファイル名編集欄のデータコンテキストを設定
                textBlock.DataContext = frameworkElement.DataContext;
            }
        }

        /// <summary>
        /// ポップアップウィンドウ配置場所取得
        /// </summary>
        /// <param name="i_popupSize">ポップアップウィンドウのサイズ</param>
        /// <param name="i_targetSize">配置場所(ポップアップウィンドウターゲットプロパティ)のサイズ</param>
        /// <param name="i_offset">フォルダ/ファイル名編集欄中央原点を定義するオフセット</param>
        /// <returns>CustomPopupPlacement列挙</returns>
        private CustomPopupPlacement[] placePopup(Size i_popupSize, Size i_targetSize, Point i_offset)
        {
            //垂直方向・水平方向の移動判定
            CustomPopupPlacement verticalPlacement = new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical);
            CustomPopupPlacement horizontalPlacement = new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Horizontal);
            // The default result puts both candidates at the target origin, with vertical
            // preferred and horizontal second.
            CustomPopupPlacement[] customPopupPlacement = new CustomPopupPlacement[] { verticalPlacement, horizontalPlacement };

            //ポップアップウィンドウ未取得なら移動しない
            if (m_editBox.Popup == null) 
            {
                return customPopupPlacement;
            }

            //リストビュー・ファイルリストビューの場合はスクロールバーの幅を取得、それ以外の場合は0
            double horizontalScrollHeight = 0;
            // Only list view hosts can move the popup. Tree view hosts always get the default
            // placements.
            CDtCommonListView commonListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(m_editBox);
            if (commonListView != null)
            {
                //選択解除、編集欄ウィンドウ非表示
                if (commonListView.SelectedItems.Count != 1)
                {
                    m_editBox.IsInEditMode = false;
                    // Without exactly one selected item the box leaves edit mode, and null is
                    // returned instead of any placement.
                    return null;
                }

                //水平スクロールバーの幅を取得
                horizontalScrollHeight = CDtViewGetUtility.GetScrollBarHeight(commonListView.ScrollViewer);

                //ポップアップウィンドウの変更箇所
                Point point = m_editBox.Popup.TranslatePoint(new Point(0, 0), commonListView);
                // This is the space from the popup's top to the bottom of the scroll viewer, minus
                // the horizontal scroll bar, capped at 500.
                double popupChangeMaxHeight = commonListView.ScrollViewer.ActualHeight - point.Y - horizontalScrollHeight;
                if (popupChangeMaxHeight > POPUP_MAX_HEIGHT)
                {
                    popupChangeMaxHeight = POPUP_MAX_HEIGHT;
                }

                //ポップアップウィンドウ存在時
                TextBox popupTextBox = m_editBox.Popup.Child as TextBox;
                // The popup is shifted only when the text box is at least as tall as the space
                // left below it.
                if ((popupTextBox != null) && (popupChangeMaxHeight <= popupTextBox.ActualHeight))
                {                    
                    // Example: a scroll viewer 400 high, popup at Y=380 and a scroll bar of 17
                    // leave 3. With a text box 24 high and a rectangle top of 2 the offset is
                    // 3-24-2 = -23, which lifts the popup 23 pixels.
                    double verticalPopupChangeOffset = popupChangeMaxHeight - popupTextBox.ActualHeight - m_editBox.PopupPlacementRectangle.Top;
                    CustomPopupPlacement popupChangeVerticalPlacement = new CustomPopupPlacement(new Point(0, verticalPopupChangeOffset), PopupPrimaryAxis.Vertical);
                    return new CustomPopupPlacement[] { popupChangeVerticalPlacement, horizontalPlacement };
                }
            }
            
            // When there is enough room, or no text box child, the default placements are used.
            return customPopupPlacement;
        }

        /// <summary>
        /// ポップアップウィンドウ配置場所イベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        private void onFollowLocationChanged(object i_sender, EventArgs i_e)
        {
            //ポップアップウィンドウの配置場所を更新
            EventCommon.FollowPopupLocation();
        }

        /// <summary>
        /// ポップアップウィンドウサイズイベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="i_e">サイズ変更イベントのイベント情報</param>
        private void onFollowSizeChanged(object i_sender, SizeChangedEventArgs i_e)
        {
            //ポップアップウィンドウの横幅サイズ変更時、最大サイズ変更
            if (i_e.WidthChanged)
            {
                // Height-only changes are ignored, because only a width change triggers a new
                // maximum size.
                EventCommon.SetPopupMaxSize();
            }
        }
        /// <summary>
        /// テキストボックスコンテキストメニュークローズイベント
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="i_e">イベントデータ</param>
        private void contextMenuClosedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            //編集状態ならばフォーカス再設定
            if (m_editBox.IsInEditMode)
            {
                // When the menu closes while still editing, focus returns to the popup and then to
                // the text box.
                m_editBox.SetPopupFocus();
                m_editBox.SetTextBoxKeyboardFocus();
            }
        }
    }
}
