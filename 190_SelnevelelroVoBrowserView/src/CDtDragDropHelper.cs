/*
 * Starts drag-and-drop from a ListView, TreeView or UserControl, and works out which item a drop
 * landed on. EnableDragDrop creates one helper per control. Its constructor subscribes the mouse
 * and drag events that suit the control type, and those subscriptions keep the instance alive. A
 * mouse-down records m_startPoint, a mouse-move past the system minimum drag distance clears it
 * and calls dragStartCore, and a mouse-up clears it. dragStartCore gets effects and data from the
 * control's CDtDragSourceBehavior drag source, runs the drag through CDtDragDropManager and
 * reports the outcome, with any caught exception, back to that drag source. During a drag,
 * GiveFeedback and QueryContinueDrag are passed on to the same drag source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ドラッグ開始に利用するヘルパークラス
    /// </summary>
    public class CDtDragDropHelper
    {
        #region フィールド
        /// <summary>
        /// ドラッグ開始ポインター
        /// </summary>
        private System.Nullable<Point> m_startPoint;

        /// <summary>
        /// ダミーポイント
        /// </summary>
        public static readonly System.Windows.Point DEFAULT_POINT = new System.Windows.Point(-10000, -10000);
        #endregion フィールド

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dep"></param>
        private CDtDragDropHelper(DependencyObject i_dep)
        {
            // Types are tested in the order ListView, TreeView, UserControl, and only the first
            // match is wired. Any other object gets no handlers, so the returned helper never
            // acts.
            var lv = i_dep as ListView;
            if (lv != null)
            {
                // The drag-time events are wired for every ListView, however its drag is started.
                lv.QueryContinueDrag += this.listView_QueryContinueDrag;
                lv.GiveFeedback += this.listView_GiveFeedback;
                ////キーボード操作で複数データになった時は不具合回避では機能しなくなる。
                var commonLv = lv as CDtCommonListView;
                // An extended-selection CDtCommonListView raises CLVDragStart itself, so it gets
                // no mouse tracking and m_startPoint is never used for it. Every other ListView
                // goes through the press, move and release handlers below.
                if (commonLv != null && commonLv.SelectionMode == SelectionMode.Extended)
                {
                    commonLv.CLVDragStart += new RoutedEventHandler(commonLv_DragStart);
                }
                else
                {
                    lv.PreviewMouseDown += this.listView_PreviewMouseDown;
                    lv.MouseMove += this.listView_MouseMove;
                    lv.MouseUp += this.listView_MouseUp;
                }
                return;
            }

            var tree = i_dep as TreeView;
            if (tree != null)
            {
                // Mouse-up is hooked as a preview event here, so the start point is cleared before
                // the tree's own handling of the release.
                tree.PreviewMouseDown += this.treeView_PreviewMouseDown;
                tree.MouseMove += this.treeView_MouseMove;
                tree.PreviewMouseUp += this.treeView_MouseUp;
                tree.QueryContinueDrag += this.treeView_QueryContinueDrag;
                tree.GiveFeedback += this.treeView_GiveFeedback;
                return;
            }

            var ctl = i_dep as UserControl;
            if (ctl != null)
            {
                // Only left-button preview events are used, and they tunnel from the control down,
                // so the gesture is seen even when a child element handles the mouse.
                ctl.PreviewMouseLeftButtonDown += this.userControl_PreviewMouseLeftButtonDown;
                ctl.PreviewMouseMove += this.userControl_PreviewMouseMove;
                ctl.PreviewMouseLeftButtonUp += this.userControl_PreviewMouseLeftButtonUp;
            }
        }
        #endregion コンストラクタ

        #region メソッド
        #region 公開メソッド
        /// <summary>
        /// ドラッグ機能設定
        /// </summary>
        /// <param name="i_targetObj"></param>
        /// <returns></returns>
        public static CDtDragDropHelper EnableDragDrop(DependencyObject i_targetObj)
        {
            // Each call makes a new helper with its own start point, so calling it twice for one
            // control attaches two independent sets of handlers.
            return new CDtDragDropHelper(i_targetObj);
        }

        /// <summary>
        /// ドロップ先のデータを取得する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static object GetDataContext(object sender, DragEventArgs e)
        {
            // Returns null when sender is not a FrameworkElement or the args are null. In every
            // other case it falls back to the sender's own DataContext when no item lies under the
            // drop position.
            var element = sender as FrameworkElement;
            if (element == null || e == null)
            {
                return null;
            }

            var dataContext = element.DataContext;
            var lv = element as ListView;
            if (lv != null)
            {
                // The drop position is taken relative to the ScrollContentPresenter, the same
                // space listView_PreviewMouseDown uses, and the Content of the item under it
                // becomes the result.
                var scrollContent = CDtViewGetUtility.GetScrollContentPresenter(lv);
                var target = CDtViewGetUtility.GetListViewItem(scrollContent, e.GetPosition(scrollContent));
                if (target != null)
                {
                    dataContext = target.Content;
                }

                return dataContext;
            }

            var tree = element as TreeView;
            if (tree != null)
            {
                var target = CDtViewGetUtility.GetTreeViewItem(tree, e.GetPosition(tree));
                var origin = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(e.OriginalSource as DependencyObject);
                // The item found by position counts only when it is also the nearest TreeViewItem
                // enclosing the element the event came from. Otherwise the tree's own DataContext
                // is returned.
                if (target != null && target.Equals(origin))
                {
                    dataContext = target.Header;
                }

                return dataContext;
            }

            var scroll = element as ScrollViewer;
            if (scroll != null)
            {
                var target = CDtViewGetUtility.GetUserControl(scroll, e.GetPosition(scroll));
                if (target != null)
                {
                    // A drop onto a CDtOutputButton whose inner button is disabled yields null
                    // instead of the ScrollViewer's DataContext.
                    if (target is CDtOutputButton && !(target as CDtOutputButton).m_outputButton.IsEnabled)
                    {
                        return null;
                    }

                    dataContext = target.DataContext;
                }

                return dataContext;
            }

            return dataContext;
        }
        #endregion 公開メソッド

        #region 非公開メソッド
        #region ListView
        /// <summary>
        /// ListView上でマウスダウン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press that lands directly on the ScrollViewer returns at once and leaves
            // m_startPoint as it was.
            if (e.MouseDevice.DirectlyOver is ScrollViewer)
            {
                return;
            }

            var lv = sender as ListView;
            var sContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(lv);
            if (sContentPresenter == null)
            {
                return;
            }

            // The point is stored relative to the ScrollContentPresenter so that
            // listView_MouseMove compares it with positions in the same space.
            this.m_startPoint = e.GetPosition(sContentPresenter);

            var hitListViewItem = CDtViewGetUtility.GetListViewItem(sContentPresenter, this.m_startPoint.Value);
            // Only a single click on an item may start a drag; a double click, or a press that
            // hits no item, clears the start point.
            if (hitListViewItem != null && e.ClickCount == 1)
            {
                // For an unselected item in a GridView the press must fall on content. With a
                // TextBlock whose desired width is 80, a press at X = 120 inside it clears the
                // start point, while X = 40 keeps it. If no TextBlock is found, the item must
                // contain an Image. Selected items skip this check.
                if (lv.View is GridView && !hitListViewItem.IsSelected)
                {
                    var textBlock = CDtViewGetUtility.FindVisualChildEx<TextBlock>(hitListViewItem);
                    if (textBlock != null)
                    {
                        if (e.GetPosition(textBlock).X > textBlock.DesiredSize.Width)
                        {
                            this.m_startPoint = null;
                        }
                    }
                    else
                    {
                        var image = CDtViewGetUtility.FindVisualChildEx<Image>(hitListViewItem);
                        if (image == null)
                        {
                            this.m_startPoint = null;
                        }
                    }
                }
            }
            else
            {
                this.m_startPoint = null;
            }
        }

        /// <summary>
        /// ListView上でのマウスムーブ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button drag with the right button up is handled. Any other button
            // combination leaves the start point untouched.
            if ((e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released))
            {
                if (!this.m_startPoint.HasValue)
                {
                    return;
                }

                var listView = sender as ListView;
                if (listView == null)
                {
                    return;
                }

                var sContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(listView);
                var currentPoint = e.GetPosition(sContentPresenter);

                // Convert.ToInt32 rounds each offset before the comparison, so a move of 3.6
                // counts as 4.
                int diffx = System.Convert.ToInt32(currentPoint.X - this.m_startPoint.Value.X);
                diffx = System.Math.Abs(diffx);

                int diffy = System.Convert.ToInt32(currentPoint.Y - this.m_startPoint.Value.Y);
                diffy = System.Math.Abs(diffy);

                // A drag starts once either axis reaches its system minimum. With both minimums at
                // 4, a move of 2 across and 5 down starts it.
                if (diffx < SystemParameters.MinimumHorizontalDragDistance &&
                    diffy < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // 選択なしでのドラッグはここで抜ける。
                if (listView.SelectionMode == SelectionMode.Single && listView.SelectedItem == null)
                {
                    // The start point is kept here, so a later move of the same press can still
                    // start the drag once an item is selected.
                    return;
                }

                // Cleared before the drag so that further MouseMove events of this press cannot
                // start a second drag.
                this.m_startPoint = null;

                // The ListView's own DataContext, not the hit item, is passed to dragStartCore and
                // from there to the drag source.
                var dataContext = listView.GetValue(FrameworkElement.DataContextProperty);
                dragStartCore(listView, dataContext);
            }
        }

        /// <summary>
        /// コモンリストビュードラッグ開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void commonLv_DragStart(object sender, System.Windows.RoutedEventArgs e)
        {
            // The drag starts at once; the distance and selection checks of listView_MouseMove are
            // not repeated on this path.
            var listView = (FrameworkElement)sender;
            System.Object dataContext = listView.GetValue(FrameworkElement.DataContextProperty);
            dragStartCore(listView, dataContext);
        }

        /// <summary>
        /// ListView上でのマウスアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button before moving far enough ends the gesture without a drag.
            if (this.m_startPoint.HasValue)
            {
                this.m_startPoint = null;
            }
        }

        /// <summary>
        /// ドラッグ時のActionを、ドラッグ元から取得し、反映
        /// （ドラッグ元側でGiveFeedback が呼ばれる）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The control's drag source chooses the feedback, given the control's DataContext.
            var fe = (FrameworkElement)sender;
            var dataContext = fe.GetValue(FrameworkElement.DataContextProperty);
            var dragSourceHelper = CDtDragSourceBehavior.GetDragSource(fe);
            dragSourceHelper.GiveFeedBack(dataContext, e);
        }

        /// <summary>
        /// ドラッグ時のキャンセル条件を変更
        /// （ドラッグ元側でQueryContinueDrag が呼ばれる）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // While the hosting browser window's preview pane reports that its web browser has not
            // finished loading, the drag is cancelled and marked handled, and the drag source is
            // never asked.
            var targetWindow = Window.GetWindow(sender as DependencyObject) as elroVo.Browser.Common.IDtBrowserWindow;
            if (targetWindow != null)
            {
                var previewPane = targetWindow.PreviewPaneControl as CDtPreviewPane;
                if (previewPane != null && !previewPane.IsWebBrowserLoadCompleted)
                {
                    e.Action = DragAction.Cancel;
                    e.Handled = true;
                    return;
                }
            }

            var fe = (FrameworkElement)sender;
            var dataContext = fe.GetValue(FrameworkElement.DataContextProperty);
            var dragSourceHelper = CDtDragSourceBehavior.GetDragSource(fe);
            dragSourceHelper.QueryContinueDrag(dataContext, e);
        }
        #endregion ListView

        #region Treeview
        /// <summary>
        /// TreeView上でマウスダウン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.DirectlyOver is ScrollViewer)
            {
                return;
            }

            var tree = sender as TreeView;
            if (tree == null)
            {
                return;
            }

            // Stored relative to the tree itself, the space treeView_MouseMove measures in.
            this.m_startPoint = e.GetPosition(tree);

            TreeViewItem itemEx = CDtViewGetUtility.GetTreeViewItem(tree, this.m_startPoint.Value);
            TreeViewItem origin = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            // The item found by position must also be the nearest TreeViewItem enclosing the
            // clicked element. A press on empty space, or one where the two differ, clears the
            // start point.
            if (itemEx == null || !itemEx.Equals(origin))
            {
                this.m_startPoint = null;
            }
        }

        /// <summary>
        /// TreeView上でのマウスムーブ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            // ドラッグの実行
            if ((e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released) ||
                (e.RightButton == MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Released))
            {
                // Unlike the ListView, a drag with the right button alone also starts here;
                // holding both buttons starts none.
                if (!this.m_startPoint.HasValue)
                {
                    return;
                }

                var tree = sender as TreeView;
                if (tree == null)
                {
                    return;
                }

                Point currentPoint = e.GetPosition(tree);

                int diffx = System.Convert.ToInt32(currentPoint.X - this.m_startPoint.Value.X);
                diffx = System.Math.Abs(diffx);

                int diffy = System.Convert.ToInt32(currentPoint.Y - this.m_startPoint.Value.Y);
                diffy = System.Math.Abs(diffy);

                if (diffx < SystemParameters.MinimumHorizontalDragDistance &&
                    diffy < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // Cleared first so that this press yields a single drag.
                this.m_startPoint = null;

                object dataContext = tree.GetValue(FrameworkElement.DataContextProperty);
                dragStartCore(tree, dataContext);
            }
        }

        /// <summary>
        /// TreeView上でのマウスアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared on every release, whether or not a start point was set.
            this.m_startPoint = null;
        }

        /// <summary>
        /// ドラッグ時のActionを、ドラッグ元から取得し、反映
        /// （ドラッグ元側でGiveFeedback が呼ばれる）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            var fe = (FrameworkElement)sender;
            var dataContext = fe.GetValue(FrameworkElement.DataContextProperty);
            var dragSourceHelper = CDtDragSourceBehavior.GetDragSource(fe);
            dragSourceHelper.GiveFeedBack(dataContext, e);
        }

        /// <summary>
        /// ドラッグ時のキャンセル条件を変更
        /// （ドラッグ元側でQueryContinueDrag が呼ばれる）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Unlike the ListView handler, there is no preview pane check here; the drag source
            // alone decides whether the drag goes on.
            var fe = (FrameworkElement)sender;
            var dataContext = fe.GetValue(FrameworkElement.DataContextProperty);
            var dragSourceHelper = CDtDragSourceBehavior.GetDragSource(fe);
            dragSourceHelper.QueryContinueDrag(dataContext, e);
        }
        #endregion Treeview

        #region UserControl
        /// <summary>
        /// UserControl上でマウスダウン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var ctl = sender as UserControl;
            if (ctl == null)
            {
                return;
            }

            // Any left press on the control records a start point, with no hit test on child
            // elements.
            this.m_startPoint = e.GetPosition(ctl);
        }

        /// <summary>
        /// UserControl上でのマウスムーブ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // ドラッグの実行
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only the left button is checked, so a move with both buttons held still counts.
                if (!this.m_startPoint.HasValue)
                {
                    return;
                }

                var ctl = sender as UserControl;
                if (ctl == null)
                {
                    return;
                }

                Point currentPoint = e.GetPosition(ctl);

                int diffx = System.Convert.ToInt32(currentPoint.X - this.m_startPoint.Value.X);
                diffx = System.Math.Abs(diffx);

                int diffy = System.Convert.ToInt32(currentPoint.Y - this.m_startPoint.Value.Y);
                diffy = System.Math.Abs(diffy);

                if (diffx < SystemParameters.MinimumHorizontalDragDistance &&
                    diffy < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // Cleared before the drag so this press cannot start another one. The control's
                // DataContext is what the drag source receives.
                this.m_startPoint = null;

                // ドラッグして良いか判定
                dragStartCore(ctl, ctl.DataContext);
            }
        }

        /// <summary>
        /// UserControl上でのマウスクリップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_startPoint = null;
        }
        #endregion UserControl

        #region 共通
        /// <summary>
        /// ドラッグ開始処理の基本部分 
        /// （状態フラグ不要な場合は直接呼び出す。状態フラグ必要な場合は、各メソッド内から呼び出す。）
        /// </summary>
        /// <param name="i_dependencyObject">ドラッグ元</param>
        /// <param name="i_dataContext">ドラッグ元データ</param>
        private static void dragStartCore(DependencyObject i_dependencyObject, object i_dataContext)
        {
            // The drag-drop manager is initialized before each drag attempt, including attempts
            // that stop below for lack of data.
            elroVo.Browser.Common.CDtDragDropManager.GetInstance().Initialize();

            var dragSourceHelper = CDtDragSourceBehavior.GetDragSource(i_dependencyObject);
            // Effects are worked out first because GetData receives them together with the data
            // context.
            var dragEffects = dragSourceHelper.GetDragEffects(i_dataContext);
            var doObject = dragSourceHelper.GetData(i_dataContext, dragEffects);
            // With no data the method logs and returns before the try block, so FinishDrag is not
            // called in this case.
            if (doObject == null)
            {
                CDtDefines.Logger.LogComment(1u, "DataObject is null. DragDrop don't start.");
                return;
            }

            // The result stays None whenever DoDragDrop throws, and FinishDrag then also receives
            // the caught exception.
            DragDropEffects dropResult = DragDropEffects.None;
            System.Exception dragDropException = null;
            try
            {
                dropResult = elroVo.Browser.Common.CDtDragDropManager.GetInstance().DoDragDrop(i_dependencyObject, doObject, dragEffects);
            }
            catch (System.NotImplementedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                dragDropException = ex;
            }
            catch (System.ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                dragDropException = ex;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // For a COMException, its ErrorCode is logged under the GetLastWin32Error label.
                CDtDefines.Logger.LogError("DoDragDrop Error(GetLastWin32Error:{0})", ex.ErrorCode);
                dragDropException = ex;
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other exception type is logged together with the last Win32 error and
                // rethrown. The finally block first runs FinishDrag with a null exception.
                var getLastWin32Error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                CDtDefines.Logger.LogError("DoDragDrop Error(GetLastWin32Error:{0})", getLastWin32Error);
                throw;
            }
            finally
            {
                // Runs both after a normal return and after every exception, so the drag source
                // always receives the outcome of a started DoDragDrop call.
                dragSourceHelper.FinishDrag(i_dataContext, doObject, dropResult, dragDropException);
            }
        }
        #endregion 共通
        #endregion 非公開メソッド
        #endregion メソッド
    }
}
