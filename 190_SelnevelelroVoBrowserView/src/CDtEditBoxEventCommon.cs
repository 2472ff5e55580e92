/*
 * Supports the inline rename edit box in two ways: it keeps the box's popup placed and
 * size-limited inside the list view or tree view that hosts it, and it decides what happens when
 * the popup's text box loses keyboard focus. FollowPopupLocation forces the popup to re-run its
 * placement and then calls SetPopupMaxSize, so both are refreshed together. The focus-loss methods
 * look at where focus or the hit element went and then either commit the rename through
 * DoRenameEvent or leave editing open. A return of true tells the caller the event is finished. A
 * return of false lets the caller carry on with its own checks. io_isSync is forced to false
 * whenever focus moves to a different window, and callers read that value back afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// フォルダ/ファイル名編集欄イベントハンドラ共通
    /// </summary>
    public class CDtEditBoxEventCommon
    {
        /// <summary>ポップアップウィンドウの高さ最大値（ピクセル）</summary>
        private const double POPUP_MAX_HEIGHT = 500;

        /// <summary>ポップアップウィンドウの幅最大値（ピクセル）</summary>
        private const double POPUP_MAX_WIDTH = 500;

        /// <summary>フォルダ/ファイル名編集欄</summary>
        private CDtEditBox m_editBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editBox">フォルダ/ファイル名編集欄</param>
        public CDtEditBoxEventCommon(CDtEditBox i_editBox)
        {
            // Every method dereferences m_editBox without a null check, so the edit box passed in
            // here must be non-null.
            m_editBox = i_editBox;
        }

        /// <summary>
        /// ポップアップウィンドウ配置
        /// </summary>
        public void FollowPopupLocation()
        {
            // Popup stays null until PopupOpenedEventHandler assigns it, so before the popup first
            // opens nothing is repositioned.
            if (m_editBox.Popup != null)
            {
                //位置更新
                double offset = m_editBox.Popup.HorizontalOffset;
                // Setting HorizontalOffset to the value it already holds is not a property change
                // and would not make the Popup recompute its placement. Nudging it by a tiny
                // amount and then restoring it produces two real changes, so the custom placement
                // runs again while the final offset stays the same.
                m_editBox.Popup.HorizontalOffset = offset + 0.001;
                m_editBox.Popup.HorizontalOffset = offset;

                // Re-placement can move the popup relative to its host, so the maximum size is
                // recomputed against the new position.
                this.SetPopupMaxSize();
            }
        }

        /// <summary>
        /// ポップアップウィンドウ最大サイズ設定
        /// </summary>
        public void SetPopupMaxSize()
        {
            if (m_editBox.Popup != null)
            {
                // Whether the popup has a ListViewItem ancestor decides between the list branch
                // and the tree branch.
                ListViewItem listViewItem = CDtViewGetUtility.FindVisualAncestorEx<ListViewItem>(m_editBox.Popup);
                if (listViewItem != null)
                {
                    //リストビューの場合
                    CDtCommonListView commonListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(listViewItem);
                    // Size limits apply only when exactly one item is selected and it is this
                    // popup's own item. Otherwise MaxWidth and MaxHeight keep their previous
                    // values.
                    if ((commonListView != null) && (commonListView.SelectedItems.Count == 1) && listViewItem.IsSelected)
                    {
                        //垂直・水平スクロールバーの幅を取得
                        double verticalScrollWidth = CDtViewGetUtility.GetScrollBarWidth(commonListView.ScrollViewer);
                        double horizontalScrollHeight = CDtViewGetUtility.GetScrollBarHeight(commonListView.ScrollViewer);

                        //ポップアップウィンドウ最大幅設定
                        Point point = m_editBox.Popup.TranslatePoint(new Point(0, 0), commonListView);
                        // Available width runs from the popup's left edge to the host's right
                        // edge, minus the vertical scroll bar and the placement rectangle's left
                        // inset. Example: host 800 wide, popup at X=300, scroll bar 17, inset 4
                        // gives 800-300-17-4 = 479.
                        double popupMaxWidth = commonListView.ActualWidth - point.X - verticalScrollWidth - m_editBox.PopupPlacementRectangle.Left;
                        // A floor of 10 keeps MaxWidth positive when the popup starts at or beyond
                        // the visible right edge, where the formula goes to zero or below.
                        m_editBox.Popup.MaxWidth = (popupMaxWidth > 10) ? popupMaxWidth : 10;

                        //ポップアップウィンドウ最大高さ設定
                        double popupMaxHeight = (commonListView.ActualHeight - horizontalScrollHeight > POPUP_MAX_HEIGHT) ? POPUP_MAX_HEIGHT : (commonListView.ActualHeight - horizontalScrollHeight);
                        // The height limit is the host height minus the horizontal scroll bar,
                        // capped at 500. A 300-high host with a 17 scroll bar gives 283, while a
                        // 900-high host gives 500.
                        double minEditBoxHeight = 0;                                
                        if (m_editBox.TextBox != null)
                        {
                            minEditBoxHeight = m_editBox.TextBox.MinHeight;
                        }
                        // MaxHeight never drops below the text box's MinHeight, so the edit field
                        // keeps its minimum height even in a very short host. With no text box the
                        // floor is 0.
                        m_editBox.Popup.MaxHeight = (popupMaxHeight >= minEditBoxHeight) ? popupMaxHeight : minEditBoxHeight;
                    } 
                }
                else
                {
                    //ツリービューの場合
                    TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(m_editBox.Popup);
                    if (treeViewItem != null)
                    {
                        CDtCommonTreeView commonTreeView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonTreeView>(treeViewItem);
                        // Unlike the list branch, the tree branch checks only that the item is
                        // selected and does not count selections, and it limits width only, never
                        // height.
                        if ((commonTreeView != null) && treeViewItem.IsSelected)
                        {
                            //垂直スクロールバーの幅を取得
                            double verticalScrollWidth = CDtViewGetUtility.GetScrollBarWidth(commonTreeView.ScrollViewer);

                            //ポップアップウィンドウ最大幅設定
                            Point point = m_editBox.Popup.TranslatePoint(new Point(0, 0), commonTreeView);
                            // Same width formula as the list branch, measured against the tree
                            // view.
                            double popupMaxWidth = commonTreeView.ActualWidth - point.X - verticalScrollWidth - m_editBox.PopupPlacementRectangle.Left;
                            m_editBox.Popup.MaxWidth = (popupMaxWidth > 10) ? popupMaxWidth : 10;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ブラウザウィンドウキーボードフォーカスロストイベント(テキストボックス)
        /// </summary>
        /// <param name="i_e">キーボードフォーカス変更イベントデータ</param>
        /// <param name="i_currentWindow">現在ウィンドウ</param>
        /// <param name="i_browserWindow">フォーカスが移ったウィンドウ</param>
        /// <param name="io_isSync">false:非同期処理／true:同期処理</param>
        /// <returns>処理成功/処理失敗</returns>
        public bool TextBoxLostKeyboardFocusToBrowserWindow(RoutedEventArgs i_e, IDtBrowserWindow i_currentWindow, IDtBrowserWindow i_browserWindow, ref bool io_isSync)
        {
            // mainWindow is null when the current window is not a CDtMainWindow, and in that case
            // the maximized-window check below is skipped.
            CDtMainWindow mainWindow = i_currentWindow as CDtMainWindow;
            //ブラウザウィンドウにフォーカス
            //ウィンドウ非アクティブ化
            if ((i_currentWindow == null) || !(i_currentWindow.Equals(i_browserWindow)))
            {
                // Focus moved to another browser window, or the current window is unknown, so the
                // rename is committed asynchronously. The flag is written back to the caller so
                // the caller sees the mode used.
                io_isSync = false;

                // Handled is set only when DoRenameEvent reports true and the box is still in edit
                // mode afterwards.
                if (m_editBox.DoRenameEvent(io_isSync) && (i_e != null) && m_editBox.IsInEditMode)
                {
                    i_e.Handled = true;
                }

                return true;
            }

            // Every check below is based on the element GetVisualHitObject returns for the target
            // window. When it returns null the method stops without committing.
            DependencyObject visualHitObject = CDtViewGetUtility.GetVisualHitObject(i_browserWindow as IInputElement);
            if (visualHitObject == null)
            {
                return true;
            }

            //ナビゲーションペインのText(TextBlock)をクリック
            if (CDtViewGetUtility.FindVisualAncestorEx<CDtNavigationPane>(visualHitObject) != null)
            {
                // Hits inside the navigation pane, file list pane, preview pane or ribbon all
                // return true without committing, leaving the rename open.
                return true;
            }
            //ファイルリストビューペインの名前(TextBlock)をクリック
            else if (CDtViewGetUtility.FindVisualAncestorEx<CDtFileListViewPane>(visualHitObject) != null)
            {
                return true;
            }
            //プレビューペインのText(TextBlock)をクリック
            else if (CDtViewGetUtility.FindVisualAncestorEx<CDtPreviewPane>(visualHitObject) != null)
            {
                return true;
            }
            //リボンをクリック
            else if (CDtViewGetUtility.FindVisualAncestorEx<CDtRibbon>(visualHitObject) != null)
            {
                return true;
            }
            else if ((mainWindow != null) && (mainWindow.WindowState == WindowState.Maximized) && (!mainWindow.IsMouseOver))
            {
                // When the main window is maximized and the mouse is not over it, the focus change
                // is ignored.
                return true;
            }

            //フォーカス変更障害回避(ボタン・トグルボタンコントロール)
            if ((CDtViewGetUtility.FindVisualAncestorEx<Button>(visualHitObject) != null) || (CDtViewGetUtility.FindVisualAncestorEx<ToggleButton>(visualHitObject) != null))
            {
                //コンボボックス
                if (CDtViewGetUtility.FindVisualAncestorEx<ComboBox>(visualHitObject) == null)
                {
                    // Buttons and toggle buttons are ignored unless they sit inside a ComboBox. A
                    // ComboBox hit falls through and commits the rename.
                    return true;
                }
            }

            //リネーム終了(保存実行)
            if (m_editBox.DoRenameEvent(io_isSync) && (i_e != null) && m_editBox.IsInEditMode)
            {
                // Any hit not excluded above commits the rename, using the sync mode the caller
                // supplied.
                i_e.Handled = true;
            }

            // The method returns false even though the rename was triggered.
            return false;
        }

        /// <summary>
        /// リネーム処理中キーボードフォーカスロストイベント(テキストボックス)
        /// </summary>
        /// <param name="i_e">キーボードフォーカス変更イベントデータ</param>
        /// <param name="i_window">ブラウザウィンドウ</param>
        /// <param name="i_focusWindow">フォーカスが移ったウィンドウ</param>
        /// <param name="io_isSync">false:非同期処理／true:同期処理</param>
        /// <returns>処理成功/処理失敗</returns>
        private bool TextBoxPreviewLostKeyboardFocusToListView(KeyboardFocusChangedEventArgs i_e, Window i_window, Window i_focusWindow, ref bool io_isSync)
        {
            //フォーカス関連設定
            CDtMainWindow mainWindow = i_window as CDtMainWindow;
            // These two values are the list view hosting the edit box and the list view receiving
            // focus. They are compared further down to detect focus moving within the same list.
            CDtCommonListView previousListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(m_editBox);
            CDtCommonListView currentListView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(i_e.NewFocus as DependencyObject);
            // i_focusWindow comes straight from the caller's Window.GetWindow lookup and is passed
            // on unchanged.
            DependencyObject visualHitObject = CDtViewGetUtility.GetVisualHitObject(i_focusWindow);
            if (visualHitObject == null)
            {
                return true;
            }

            //フォーカス変更障害回避(リストビューボタンパネルグリッド)
            Grid grid = visualHitObject as Grid;
            // A Grid named "ButtonPanel" under the hit point is ignored so that focus moving there
            // does not end the rename.
            if ((grid != null) && (grid.Name == "ButtonPanel"))
            {
                return true;
            }

            //リストビューアイテムにフォーカス
            if ((CDtViewGetUtility.FindVisualAncestorEx<ListView>(visualHitObject) == null) || (CDtViewGetUtility.FindVisualAncestorEx<ListViewItem>(visualHitObject) == null))
            {
                //ナビゲーションペインのText(TextBlock)をクリック
                if (CDtViewGetUtility.FindVisualAncestorEx<CDtNavigationPane>(visualHitObject) != null)
                {
                    // When the hit is not inside both a ListView and a ListViewItem, the same
                    // pane, ribbon and maximized-window exclusions apply as for a browser window.
                    return true;
                }
                //ファイルリストビューペインの名前(TextBlock)をクリック
                else if (CDtViewGetUtility.FindVisualAncestorEx<CDtFileListViewPane>(visualHitObject) != null)
                {
                    return true;
                }
                //プレビューペインのText(TextBlock)をクリック
                else if (CDtViewGetUtility.FindVisualAncestorEx<CDtPreviewPane>(visualHitObject) != null)
                {
                    return true;
                }
                //リボンをクリック
                else if (CDtViewGetUtility.FindVisualAncestorEx<CDtRibbon>(visualHitObject) != null)
                {
                    return true;
                }

                //ブラウザウィンドウが最大化状態でマウスがウィンドウ上にない場合は処理しない
                if ((mainWindow != null) && (mainWindow.WindowState == WindowState.Maximized) && (!mainWindow.IsMouseOver))
                {
                    return true;
                }

                //ポップアップが開いていればリネーム終了(保存実行)
                if ((m_editBox.Popup != null) && (m_editBox.Popup.IsOpen))
                {
                    // Outside a list item the rename is committed only while the popup is open.
                    // With the popup closed nothing is saved.
                    if (m_editBox.DoRenameEvent(io_isSync) && m_editBox.IsInEditMode)
                    {
                        i_e.Handled = true;
                    }
                }

                // Both paths return true, so the caller stops after this branch whether or not a
                // commit happened.
                return true;
            }

            //移動先が移動元と同じリストビューなら処理しない
            if (previousListView != null)
            {
                // Focus moving to the same list view that hosts the edit box is ignored.
                if (previousListView.Equals(currentListView))
                {
                    return true;
                }
            }

            //「列ヘッダのドラッグ移動」を行う場合は、キーボードフォーカスが失われない
            if (currentListView != null)
            {
                // A mouse over a GridView column header means a column drag is starting, so the
                // rename is left open.
                if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(currentListView, Mouse.GetPosition(currentListView)))
                {
                    return true;
                }
            }

            // False means no commit happened here. The caller then goes on to its button checks.
            return false;
        }

        /// <summary>
        /// ブラウザウィンドウキーボードフォーカスロストイベント(テキストボックス)
        /// </summary>
        /// <param name="i_e">キーボードフォーカス変更イベントデータ</param>
        /// <param name="i_window">現在ウィンドウ</param>
        /// <param name="io_isSync">false:非同期／true:同期(同期処理)</param>
        /// <returns>処理成功/処理失敗</returns>
        public bool TextBoxLostKeyboardFocusToOther(KeyboardFocusChangedEventArgs i_e, Window i_window, ref bool io_isSync)
        {
            if (i_e != null)
            {
                // windowNewFocus is null when NewFocus is not inside any window. In that case the
                // cross-window commit is skipped and the later checks still run.
                Window windowNewFocus = Window.GetWindow(i_e.NewFocus as DependencyObject);
                if (windowNewFocus != null)
                {
                    //ブラウザウィンドウにフォーカス
                    //ウィンドウ非アクティブ化
                    if ((i_window == null) || !(i_window.Equals(windowNewFocus)))
                    {
                        // Focus landed in a different window, so the rename is committed
                        // asynchronously and the caller's flag is set to match.
                        io_isSync = false;

                        if (m_editBox.DoRenameEvent(io_isSync) && m_editBox.IsInEditMode)
                        {
                            i_e.Handled = true;
                        }

                        return true;
                    }
                }

                //フォーカス障害回避／リストビューペインにフォーカス
                if ((i_e.NewFocus is ListView) || (i_e.NewFocus is ListViewItem))
                {
                    // List view targets are delegated to the private helper. Only a true result
                    // ends processing here.
                    if (TextBoxPreviewLostKeyboardFocusToListView(i_e, i_window, windowNewFocus, ref io_isSync))
                    { 
                        return true; 
                    }
                }

                //フォーカス変更障害回避(ボタン・トグルボタンコントロール)
                if ((i_e.NewFocus is Button) || (i_e.NewFocus is ToggleButton) || (i_e.NewFocus is TabItem))
                {
                    // Focus moving to a Button, ToggleButton or TabItem is ignored without
                    // committing.
                    return true;
                }
            }

            // False lets the caller go on to its own hit test, which may still commit the rename.
            return false;
        }
    }
}
