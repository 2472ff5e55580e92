/*
 * Extends TreeView with inline-rename and scroll handling. Each generated item container gets
 * mouse handlers that run before a click is processed. These handlers move focus off a property
 * pane that is in edit mode, and they commit or block a pending rename in the window's edit box.
 * The handlers are removed when the container is cleared. The ScrollViewer is found lazily; after
 * it loads, a scroll handler forces layout on large jumps. GetBringTreeViewItem walks from an item
 * up to the root and back down, expanding each level and forcing container generation, so items
 * deep in a virtualized tree can be reached.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

#endregion

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// user defined TreeView使用
    /// </summary>
    public class CDtCommonTreeView : TreeView, IDisposable
    {
        #region フィールド変数

        /// <summary>
        ///     TreeViewのスクロールビューワー
        /// </summary>
        private ScrollViewer m_scrollViewer;

        /// <summary>
        ///     TreeViewの縦スクロールの値が変更されたときに発生
        /// </summary>
        private ScrollChangedEventHandler m_scrollChangedEventHandler;
        
        /// <summary>
        /// 編集実行のトリガ
        /// </summary>
        private DtContextTriggerType m_contextTriggerType;
        #endregion

        #region プロパティ

        /// <summary>スクロールビューワー</summary>
        public ScrollViewer ScrollViewer
        {
            get
            {
                // Searched in the visual tree on first read and cached; a null result is not
                // cached, so later reads search again.
                if (m_scrollViewer == null)
                {
                    m_scrollViewer = CDtViewGetUtility.FindVisualChildEx<ScrollViewer>(this);
                }

                return m_scrollViewer;
            }
        }
        /// <summary>
        /// 編集実行のトリガ
        /// </summary>
        public DtContextTriggerType ContextTriggerType
        {
            get { return m_contextTriggerType; }
            set { m_contextTriggerType = value; }
        }
        #endregion
        #region イベントハンドラ
        /// <summary>TreeViewのスクロールビューワーがロードされた際に生成される</summary>
        private void scrollViewerLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // The null check keeps repeated Loaded events from subscribing more than once. The
            // delegate is stored so Dispose can remove the same instance.
            if (m_scrollChangedEventHandler == null)
            {
                m_scrollChangedEventHandler = scrollViewerScrollChangedEventHandler;
                ScrollViewer.ScrollChanged += m_scrollChangedEventHandler;
            }
        }

        private void scrollViewerScrollChangedEventHandler(object sender, ScrollChangedEventArgs e)
        {
            // 垂直オフセットに表示領域高さ以上変化があった場合に再レイアウトを行う
            // => Scroll可能領域の構造が変わっても最後のスクロールを保持するので、表示位置がスクロール範囲外になる可能性あり
            // 　=> 範囲外の参照でエラー発生
            // 親フォルダ選択など、表示領域高さ以上の垂直オフセット変更を行ったときに発生
            if (Math.Abs(e.VerticalChange) >= e.ViewportHeight)
            {
                // For example, with a viewport 300 high, a change of -450 or 300 triggers the
                // layout pass, while a change of 120 does not.
                this.UpdateLayout();
            }
        }
        #endregion

        #region WpfControls(OverRide)

        /// <summary>TreeViewのアイテムコンテナが生成された際に生成される</summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Loaded is hooked only while the field is still empty. Reading ScrollViewer performs
            // the lookup and caches a found viewer, so later containers skip this step.
            if (m_scrollViewer == null)
            {
                ScrollViewer.Loaded += new RoutedEventHandler(scrollViewerLoadedEventHandler);
            }

            TreeViewItem tvItemElement = element as TreeViewItem;

            if (tvItemElement != null)
            {
                // Each container gets the same four handlers; ClearContainerForItemOverride
                // removes exactly these when the container is released.
                tvItemElement.PreviewMouseLeftButtonDown += treeViewItem_PreviewMouseLeftButtonDown;
                tvItemElement.PreviewMouseRightButtonDown += treeViewItem_PreviewMouseRightButtonDown;
                tvItemElement.MouseRightButtonUp += treeViewItem_MouseRightButtonUp;
                tvItemElement.MouseRightButtonDown += treeViewItem_MouseRightButtonDown;
            }
        }

        private void treeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both press handlers run the property-pane check before the rename check, so a pane
            // in edit mode loses focus first.
            checkEditProperty();
            checkRename(e);
        }

        private void treeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            checkEditProperty();
            checkRename(e);
        }

        /// <summary>
        /// On right release, the item under the pointer is focused unless keyboard focus is already
        /// inside it.
        /// </summary>
        private void treeViewItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource != null)
            {
                var treeViewItem =
                    CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(e.OriginalSource as DependencyObject);

                if ((treeViewItem != null) && (treeViewItem.IsKeyboardFocusWithin == false))
                {
                    treeViewItem.Focus();
                }
            }
        }
        
        private void treeViewItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource != null)
            {
                var treeViewItem =
                    CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(e.OriginalSource as DependencyObject);

                if (treeViewItem != null)
                {
                    // The right press focuses the item under the pointer and marks the event
                    // handled, which stops ordinary handlers further along the bubble route.
                    treeViewItem.Focus();
                    e.Handled = true;
                }
            }
        }
                
        /// <summary>コンテナがアイテムから分離される時に発生</summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Base cleanup runs first, then the four handlers attached during preparation are
            // removed.
            base.ClearContainerForItemOverride(element, item);

            TreeViewItem tvItemElement = element as TreeViewItem;
            if (tvItemElement != null)
            {
                tvItemElement.PreviewMouseLeftButtonDown -= treeViewItem_PreviewMouseLeftButtonDown;
                tvItemElement.PreviewMouseRightButtonDown -= treeViewItem_PreviewMouseRightButtonDown;
                tvItemElement.MouseRightButtonUp -= treeViewItem_MouseRightButtonUp;
                tvItemElement.MouseRightButtonDown -= treeViewItem_MouseRightButtonDown;
            }
        }
        #endregion

        #region WpfControls(OverRide)
        /// <summary>
        ///     TreeViewItemのPreviewMouseDownイベントが発生する前に生成されるイベント
        /// </summary>
        /// <param name="e">
        ///     System.Input.MouseButtonEventArgsマウスボタンイベントデータマウスイベントIDをその
        ///     <see cref="T:System.Input.Mouse.PreviewMouseDown" /> events
        /// </param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // スクロールバーのみに反応。
            // TreeView内のマウスイベントはスクロールバー（ここに限らずWindow全体で）以外届かない。
            if (CDtViewCheckUtility.IsMouseOverScrollbar(this))
            {
                checkRename(e);
            }
        }
        
        /// <summary>
        /// OnMouseDoubleClick
        /// </summary>
        /// <param name="e">
        /// MouseButtonEventArgs
        /// </param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // 右ボタンのダブルクリックを抑止
            if (e == null) 
            {
                e = CDtBrowserUtility.ValidateArgument<MouseButtonEventArgs>(e, "e");
            }

            // A double click with the right button still pressed is consumed and returns before
            // renaming is touched.
            if (e.ChangedButton.Equals(MouseButton.Right))
            {
                if (e.ButtonState.Equals(MouseButtonState.Pressed))
                {
                    e.Handled = true;
                    return;
                }
            }
            // リネーム抑止
            if (SelectedItem == null)
            {
                return;
            }

            // After any other double click on a selected item, that item's edit box, if found, has
            // IsRenamable cleared.
            var editBox = GetSelectedItemEditBox();
            if (editBox != null)
            {
                editBox.IsRenamable = false;
            }
        }
        #endregion
        #region NonPublic

        /// <summary>
        ///     TreeViewItemを表示位置に移動する
        /// </summary>
        /// <param name="i_treeItem">対象のアイテム</param>
        internal void BringItemIntoView(IDtTreeItem i_treeItem)
        {
            if (i_treeItem == null)
            {
                return;
            }
            // GetBringTreeViewItem can return an ancestor container, or the TreeView itself, when
            // the target cannot be realized. The cast then gives that ancestor or null.
            TreeViewItem item = GetBringTreeViewItem(i_treeItem) as TreeViewItem;
            if (item != null)
            {
                item.BringIntoView();
            }
        }

        /// <summary>
        ///     TreeViewItemを取得する
        /// </summary>
        /// <param name="i_treeItem">対象のアイテム</param>
        /// <returns>表示位置のItemsControl</returns>
        internal ItemsControl GetBringTreeViewItem(IDtTreeItem i_treeItem)
        {
            if (i_treeItem == null)
            {
                return null;
            }
            // The stack holds the path from the item up to its top-level ancestor, so popping
            // yields the root side first. For example, C under B under A pushes C, B, A and pops
            // A, B, C.
            Stack<IDtTreeItem> stack = new Stack<IDtTreeItem>();

            // 親ノードをスタックに入れる
            stack.Push(i_treeItem);
            while (i_treeItem.Parent != null)
            {
                stack.Push(i_treeItem.Parent);
                i_treeItem = i_treeItem.Parent;
            }
            // root treeviewを取得
            var itemsControl = (ItemsControl) this;

            // 親ノードから順に展開して目的のアイテムを取得する
            while (stack.Count > 0)
            {
                // Each pass descends one level; itemsControl starts at the TreeView and becomes
                // the container found for the previous node.
                IDtTreeItem treeItem = stack.Pop();

                var searchItemsControl = itemsControl as TreeViewItem;

                // The current node is expanded so that containers for its children can be
                // generated.
                if (searchItemsControl != null && !searchItemsControl.IsExpanded)
                {
                    searchItemsControl.IsExpanded = true;
                }

                // A layout pass makes the generator create containers when their status is not yet
                // ContainersGenerated.
                if (itemsControl.ItemContainerGenerator.Status !=
                    GeneratorStatus.ContainersGenerated)
                {
                    itemsControl.UpdateLayout(); // Container未生成の場合は生成させる
                }

                var foundItemsControl =
                    itemsControl.ItemContainerGenerator.ContainerFromItem(treeItem) as ItemsControl;

                // If the child has no container even after layout, the code asks the virtualizing
                // panel to realize it by index.
                if (foundItemsControl == null)
                {
                    // 見つからない場合は、パネルからBringIntoViewを試みる
                    var panel =
                        CDtViewGetUtility.FindVisualChildEx<CDtTreeViewVirtualizingStackPanel>(itemsControl);
                    if (panel == null)
                    {
                        // Containerが生成されていないので、ApplyTemplateを実行して生成を試みる

                        itemsControl.ApplyTemplate();

                        // The host is found by the template part name ItemsHost, and applying its
                        // template builds the panel. Without that part, a full layout pass is used
                        // instead.
                        var itemsHost =
                            itemsControl.Template.FindName("ItemsHost", itemsControl) as ItemsPresenter;
                        if (itemsHost != null)
                        {
                            itemsHost.ApplyTemplate();
                        }
                        else
                        {
                            itemsControl.UpdateLayout();
                        }

                        panel = CDtViewGetUtility.FindVisualChildEx<CDtTreeViewVirtualizingStackPanel>(itemsControl);
                    }
                    // The index comes from the data model: the item's position among its parent's
                    // Children, or among the TreeView's Items for a top-level node.
                    int findIndex = (treeItem.Parent != null) ? treeItem.Parent.Children.IndexOf(treeItem) : this.Items.IndexOf(treeItem);
                    if (panel != null)
                    {
                        // Failures of these three exception types are logged and swallowed; the
                        // container lookup that follows decides the outcome.
                        try
                        {
                            panel.BringIntoView(findIndex);
                        }
                        catch (InvalidOperationException ex)
                        {
                            CDtDefines.Logger.LogError("BringIntoView failed. Value={0}", treeItem.ToString());
                            CDtDefines.Logger.LogErrorException(ex);
                            // nop
                        }
                        catch (NullReferenceException ex)
                        {
                            CDtDefines.Logger.LogError("BringIntoView failed. Value={0}", treeItem.ToString());
                            CDtDefines.Logger.LogErrorException(ex);
                            // nop
                        }
                        catch (ArgumentException ex)
                        {
                            CDtDefines.Logger.LogError("BringIntoView failed. Value={0}", treeItem.ToString());
                            CDtDefines.Logger.LogErrorException(ex);
                            // nop
                        }
                    }
                    else
                    {
                        // 項目を画面内に展開させる
                        for (int i = 0; i < findIndex; i++)
                        {
                            // For example, findIndex 3 visits containers 0, 1 and 2 in order,
                            // bringing each existing one into view and skipping missing ones.
                            foundItemsControl = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;
                            if (foundItemsControl != null)
                            {
                                foundItemsControl.BringIntoView();
                            }
                        }
                    }
                    // The lookup is repeated after the realization attempts.
                    foundItemsControl =
                       itemsControl.ItemContainerGenerator.ContainerFromItem(treeItem) as ItemsControl;
                }

                if (foundItemsControl == null)
                {
                    // 見つからない場合は、BringIntoViewできなかった状態で戻る
                    // 呼び出し元の責任でBringIntoviewすること
                    CDtDefines.Logger.LogError("TreeView itemsControl not found.");
                    // The returned control is the deepest container reached, or the TreeView
                    // itself when a top-level node failed.
                    return itemsControl;
                }

                itemsControl = foundItemsControl;
            }

            // After every level succeeds, this is the container for the requested item.
            return itemsControl;
        }

        /// <summary>
        /// マウスカーソルがツリービューアイテム内にあるか判定する。
        /// </summary>
        /// <param name="i_e">マウスイベント</param>
        /// <returns>判定結果</returns>
        internal static bool IsMouseOverTreeViewItem(MouseEventArgs i_e)
        {
            // The walk starts from the element that originated the event; a source that is not a
            // FrameworkElement is passed on as null.
            var treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(i_e.OriginalSource as FrameworkElement);
            
            if (treeViewItem != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// マウスカーソルがテキストボックス上にあるか判定する。
        /// </summary>
        /// <param name="i_e">マウスイベント</param>
        /// <returns>判定結果</returns>
        internal static bool IsMouseOverTextBox(MouseEventArgs i_e)
        {
            var textBox = CDtViewGetUtility.FindVisualAncestorEx<TextBox>(i_e.OriginalSource as FrameworkElement);

            if (textBox != null)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// EditBoxを取得する
        /// </summary>
        /// <returns>セットされたEditBox</returns>
        internal CDtEditBox GetSelectedItemEditBox()
        {
            // 選択されたアイテムがない場合
            if (SelectedItem == null)
            {
                return null;
            }
            // No lookup is attempted while the root's containers are still being generated.
            if (this.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            // The selected item is located only if it implements IDtTreeItem; otherwise the cast
            // yields null and GetBringTreeViewItem returns null.
            TreeViewItem treeViewItem = GetBringTreeViewItem(SelectedItem as IDtTreeItem) as TreeViewItem;
            if (treeViewItem == null)
            {
                return null;
            }
            // ツリー内で選択されているアイテムのEditBoxコントロールを取得
            return CDtViewGetUtility.FindVisualChildEx<CDtEditBox>(treeViewItem);
        }

        /// <summary>
        ///     名前編集状態で他の箇所をクリックされた場合は処理を分岐する
        /// </summary>
        /// <param name="i_e">
        ///     System.Input.MouseEventArgsマウス位置データ、状態データ、およびマウス関連イベントのすべての
        ///     イベントデータを含みます。
        /// </param>
        private void checkRename(MouseButtonEventArgs i_e)
        {
            // 他のTreeViewItemをクリックされた場合は編集状態を抜ける
            var window = Window.GetWindow(this) as Common.IDtBrowserWindow;
            // Only windows implementing IDtBrowserWindow provide the edit box; in any other window
            // the click is not checked.
            if (window == null)
            {
                return;
            }
            // windowのテキストボックスにモードチェック
            var control = window.EditBoxControl as CDtEditBox;
            if (control != null)
            {
                if (control.IsInEditMode)
                {
                    // 編集状態の場合は、後続を抜ける
                    if (i_e.ClickCount != 1)
                    {
                        // クリックイベント時間内に別のアイテムをクリックされた場合
                        // --> 別のアイテムを開く挙動を抑止する
                        return;
                    }

                    // A single press outside the text box commits the rename via
                    // DoRenameEvent(true). If that returns false, the press is marked handled. A
                    // press inside the text box is left alone.
                    if ((IsMouseOverTextBox(i_e) == false) && (control.DoRenameEvent(true) == false))
                    {
                        // 名前編集確定失敗
                        i_e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// プロパティ編集状態のチェック
        /// </summary>
        private void checkEditProperty()
        {
            // プロパティ編集状態の場合、TreeViewにフォーカスを与え、編集BoxのLostKeyboardFocusイベントを発生させる
            var window = Window.GetWindow(this) as Common.IDtBrowserWindow;
            if (window == null)
            {
                return;
            }
            var control = window.PropertyPaneControl as CDtPropertyPane;
            if ((control != null) && control.m_editButton != null)
            {
                if (control.m_editButton.IsChecked.Value == true)
                {
                    // Focus moves to the tree only while the pane's edit toggle is checked;
                    // otherwise the check does nothing.
                    Keyboard.Focus(this);
                }
            }
        }

        #endregion

        #region CDtCommonTreeView

        public void Dispose()
        {
            // When no viewer was ever cached, Dispose(true) does nothing.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_scrollViewer != null)
            {
                if (m_scrollChangedEventHandler != null)
                {
                    // The field is cleared after detaching, so a later Loaded event could
                    // subscribe again.
                    m_scrollViewer.ScrollChanged -= m_scrollChangedEventHandler;
                    m_scrollChangedEventHandler = null;
                }

                // Loaded is detached in the same pass, undoing the subscription made during
                // container preparation.
                m_scrollViewer.Loaded -= scrollViewerLoadedEventHandler;
            }
        }
        #endregion
    }
}
