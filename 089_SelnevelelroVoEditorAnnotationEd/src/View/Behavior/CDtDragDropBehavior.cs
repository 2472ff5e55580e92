/*
 * Lets the user move items of an ItemsControl by dragging them, drawing a red vertical caret at
 * the drop position and scrolling when the pointer nears a viewport edge. A left-button press over
 * an item inside the scroll viewer's viewport records that item's index and the screen position. A
 * later mouse move beyond the system drag distance wraps the item in a CDtDragDropArgs and starts
 * a blocking DoDragDrop. On DragEnter, DragOver and Drop the args are read back from the drag data
 * and given a destination index computed from container positions. They are then passed to
 * DragDropCommand, whose CanExecute decides the effect and whether the caret shows. The scroll
 * viewer and content presenter are looked up once and cached until detach.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    using System;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
    using Microsoft.Expression.Interactivity.Layout;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// ドラッグアンドドロップビヘイビア
    /// </summary>
    public class CDtDragDropBehavior : CDtBehaviorBase<ItemsControl>
    {
        /// <summary>
        /// ログ出力用クラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDragDropBehavior";

        /// <summary>
        /// 固定の自動スクロール可能領域サイズ(ピクセル)。
        /// </summary>
        public const int AUTO_SCROLLABLE_AREA_SIZE = 15;

        /// <summary>
        /// キャレット線の線太さ(ピクセル)。
        /// </summary>
        public const int CARET_STROKE_THICKNESS = 2;

        /// <summary>
        /// プレビュードラッグ反応開始操作マウス位置。
        /// </summary>
        private Nullable<Point> m_readyScreenPosition;

        /// <summary>
        /// アドーナ表示アドーナレイヤー。
        /// </summary>
        private AdornerLayer m_layer;

        /// <summary>
        /// アドーナコンテナ表示オブジェクト。
        /// </summary>
        private AdornerContainer m_adornerContainer;

        /// <summary>
        /// スクロールビューアキャッシュ。
        /// </summary>
        private ScrollViewer m_scrollViewer;

        /// <summary>
        /// コンテナプレゼンターキャッシュ。
        /// </summary>
        private ContentPresenter m_contentPresenter;

        /// <summary>
        /// ドラッグ開始プレビューコマンド。
        /// </summary>
        public static readonly DependencyProperty PreviewDragStartedCommandProperty =
            DependencyProperty.Register("PreviewDragStartedCommand", typeof(ICommand), typeof(CDtDragDropBehavior), new PropertyMetadata(null));

        /// <summary>
        /// ドラッグドロップコマンドのプロパティ
        /// </summary>
        public static readonly DependencyProperty DragDropCommandProperty =
            DependencyProperty.Register("DragDropCommand", typeof(ICommand), typeof(CDtDragDropBehavior), new PropertyMetadata(null));


        /// <summary>
        /// コントロールIDプロパティ。
        /// </summary>
        public static readonly DependencyProperty ControlIDProperty =
            DependencyProperty.Register("ControlID", typeof(string), typeof(CDtDragDropBehavior), new PropertyMetadata(null));

        /// <summary>
        /// エディタIDプロパティ。
        /// </summary>
        public static readonly DependencyProperty EditorIDProperty =
            DependencyProperty.Register("EditorID", typeof(string), typeof(CDtDragDropBehavior), new PropertyMetadata(null));

        /// <summary>
        /// ドラッグ開始プレビューコマンド。
        /// </summary>
        public ICommand PreviewDragStartedCommand
        {
            get
            {
                // The "as" cast yields null when no command is bound; the move handler checks for
                // null before calling Execute.
                return GetValue(PreviewDragStartedCommandProperty) as ICommand;
            }

            set
            {
                SetValue(PreviewDragStartedCommandProperty, value);
            }
        }

        /// <summary>
        /// ドラッグドロップコマンド。
        /// </summary>
        public ICommand DragDropCommand
        {
            get
            {
                // Null when unbound; drag-enter, drag-over and drop then treat the drop as not
                // allowed.
                return GetValue(DragDropCommandProperty) as ICommand;
            }

            set
            {
                SetValue(DragDropCommandProperty, value);
            }
        }

        /// <summary>
        /// コントロールIDを取得・設定します。
        /// </summary>
        public string ControlID
        {
            get
            {
                // ControlID is written into the args as Source when a drag starts here and as
                // Destination when a drag is over or dropped here, so a command can compare the
                // two.
                return GetValue(ControlIDProperty) as string;
            }

            set
            {
                SetValue(ControlIDProperty, value);
            }
        }

        /// <summary>
        /// エディタIDを取得・設定します。
        /// </summary>
        public string EditorID
        {
            get
            {
                // In this file the property is read only by ToString; the args' EditorID is filled
                // from the dispatcher thread id instead.
                return GetValue(EditorIDProperty) as string;
            }

            set
            {
                SetValue(EditorIDProperty, value);
            }
        }

        /// <summary>
        /// ドラッグドロップ開始アイテムインデックスを取得・設定します。
        /// </summary>
        private int m_hitItemIndex = -1;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtDragDropBehavior()
        {
            try
            {
                // The constructor does nothing but log its start and end.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }

        /// <summary>
        /// 文字列表現へ変換
        /// </summary>
        /// <returns>文字列に変換された文字列表現</returns>
        public override string ToString()
        {
           // Formats the base text plus both IDs using the current culture.
           return ((FormattableString)$"Base:{base.ToString()} {nameof(ControlID)}:{ControlID} {nameof(EditorID)}:{EditorID}").ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 紐付け時のオーバーライド処理を行います。
        /// </summary>
        /// <param name="i_element">関連オブジェクト。</param>
        protected override void AttachedOverride(ItemsControl i_element)
        {
            // Attaching to a null element is rejected after logging the error.
            if (i_element == null)
            {
                var argumentNullException = new ArgumentNullException("i_element");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // Preview (tunnelling) mouse events are used, so the press, release and move reach
            // this behavior before the item containers handle them.
            i_element.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(previewMouseLeftButtonDownHandler);
            i_element.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(previewMouseLeftButtonUpHandler);
            i_element.PreviewMouseMove += new MouseEventHandler(previewMouseMoveHandler);
            // The drop-target events drive the caret, the effect, auto-scroll and the final
            // command call.
            i_element.DragEnter += new DragEventHandler(dragEnterHandler);
            i_element.DragOver += new DragEventHandler(dragOverHandler);
            i_element.DragLeave += new DragEventHandler(dragLeaveHandler);
            i_element.Drop += new DragEventHandler(dropHandler);
        }

        /// <summary>
        /// 紐付け解除時のオーバーライド処理を行います。
        /// </summary>
        /// <param name="i_element">関連オブジェクト。</param>
        protected override void DetachingOverride(ItemsControl i_element)
        {
            if (i_element == null)
            {
                var argumentNullException = new ArgumentNullException("i_element");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // Removal works with fresh delegate instances because delegates compare equal by
            // target and method.
            i_element.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(previewMouseLeftButtonDownHandler);
            i_element.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(previewMouseLeftButtonUpHandler);
            i_element.PreviewMouseMove -= new MouseEventHandler(previewMouseMoveHandler);
            i_element.DragEnter -= new DragEventHandler(dragEnterHandler);
            i_element.DragOver -= new DragEventHandler(dragOverHandler);
            i_element.DragLeave -= new DragEventHandler(dragLeaveHandler);
            i_element.Drop -= new DragEventHandler(dropHandler);
            // Removes the caret from its adorner layer before the cached elements are dropped.
            deleteAdorner();

            // m_layerとm_adornerContainerを破棄後にキャッシュを無効化する。
            m_scrollViewer = null;
            // Clearing the caches makes a later attach search for the scroll viewer and presenter
            // again rather than reuse elements from the previous association.
            m_contentPresenter = null;
        }

        /// <summary>
        /// ドロップイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">ドラッグイベント引数。</param>
        private void dropHandler(object i_sender, DragEventArgs i_e)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(dropHandler));
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName);

                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(dropHandler)));

                bool canDragDrop = false;
                // Reads the args that were placed on the drag data at drag start and stamps the
                // destination index, effects and ControlID on them; the result is null when the
                // data holds no CDtDragDropArgs.
                CDtDragDropArgs dragDropRargs = updateDragDropArgsDestinationData(i_e);
                if (DragDropCommand != null)
                {
                    // CanExecute receives the args even when they are null; Execute runs only when
                    // a command is bound and CanExecute returned true.
                    canDragDrop = DragDropCommand.CanExecute(dragDropRargs);
                }

                if (canDragDrop)
                {
                    DragDropCommand.Execute(dragDropRargs);
                }

                // The caret is hidden after every drop, whether or not the command ran.
                clearInsertMark();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// ドラッグリーブイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">ドラッグイベント引数。</param>
        private void dragLeaveHandler(object i_sender, DragEventArgs i_e)
        {
            if (i_e == null)
            {
                var argumentNullException = new ArgumentNullException("i_e");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // Leaving the control hides the caret and reports that nothing can be dropped here.
            clearInsertMark();

            i_e.Effects = DragDropEffects.None;
            i_e.Handled = true;
        }

        /// <summary>
        /// ドラッグオーバーイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">ドラッグイベント引数。</param>
        private void dragOverHandler(object i_sender, DragEventArgs i_e)
        {
            if (i_e == null)
            {
                var argumentNullException = new ArgumentNullException("i_e");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // The effect and caret are updated first, then each DragOver scrolls at most one line
            // per axis when the pointer is in the 15-pixel edge band.
            dragCore(i_e);
            scrollAuto(i_e);

            i_e.Handled = true;
        }

        /// <summary>
        /// ドラッグエンターイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">ドラッグイベント引数。</param>
        private void dragEnterHandler(object i_sender, DragEventArgs i_e)
        {
            if (i_e == null)
            {
                var argumentNullException = new ArgumentNullException("i_e");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // Enter runs the same evaluation as DragOver, so the effect and caret are set as soon
            // as the pointer enters, without auto-scroll.
            dragCore(i_e);

            i_e.Handled = true;
        }

        /// <summary>
        /// マウス移動プレビューイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">マウスイベント引数。</param>
        private void previewMouseMoveHandler(object i_sender, MouseEventArgs i_e)
        {
            UIElement sourceObject = AssociatedObject as UIElement;

            // A drag needs both a recorded press position and a hit item index; the press handler
            // records the position only when its checks pass.
            if (m_readyScreenPosition != null && m_hitItemIndex > -1)
            {
                // The current position is converted to screen coordinates because the press point
                // was stored in screen coordinates.
                Point mousePosition = Mouse.GetPosition(sourceObject);
                mousePosition = sourceObject.PointToScreen(mousePosition);

                // Either axis alone is enough: if the horizontal minimum were 4, a move from
                // (100,100) to (105,101) starts the drag because 5 exceeds 4.
                if (Math.Abs(mousePosition.X - m_readyScreenPosition.Value.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(mousePosition.Y - m_readyScreenPosition.Value.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(previewMouseMoveHandler)), "DragDrop.DoDragDrop");

                    // Clearing the press position means that once the drag returns, further moves
                    // start no new drag until the button is pressed again.
                    m_readyScreenPosition = null;
                    ItemsControl dragSourceObject = AssociatedObject;
                    // The dragged item is the one at the index found by the press-time hit test;
                    // createDragDropArgs returns null for a null item.
                    CDtDragDropArgs dragDropArgs = createDragDropArgs(AssociatedObject.Items[m_hitItemIndex]);
                    try
                    {
                        if (PreviewDragStartedCommand != null)
                        {
                            // The preview command runs unconditionally, with no CanExecute check,
                            // before the drag loop starts.
                            PreviewDragStartedCommand.Execute(dragDropArgs);
                        }

                        // DoDragDrop blocks until the drag ends; the args object itself is the
                        // drag data, which getDragDropArgs later retrieves by its type.
                        DragDrop.DoDragDrop(dragSourceObject, dragDropArgs, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                    finally
                    {
                        // The finally block hides the caret even when the drag or a command
                        // throws.
                        clearInsertMark();
                    }
                }
            }
        }

        /// <summary>
        /// マウス左クリック解放プレビューイベント取得。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">マウスイベント引数一覧。</param>
        private void previewMouseLeftButtonUpHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            try
            {
                #region log
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewMouseLeftButtonUpHandler)), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                #endregion

                // Releasing the button without enough movement cancels the pending drag.
                m_readyScreenPosition = null;
                m_hitItemIndex = -1;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewMouseLeftButtonUpHandler)));
            }
        }

        /// <summary>
        /// マウス左クリック押下プレビューイベント処理。
        /// </summary>
        /// <param name="i_sender">発行オブジェクト。</param>
        /// <param name="i_e">マウスイベント引数一覧。</param>
        private void previewMouseLeftButtonDownHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            try
            {
                #region log
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewMouseLeftButtonDownHandler)), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                #endregion

                // acquireScrollViewer throws InvalidOperationException when none is found, which
                // ends the handler; this covers condition [1].
                ScrollViewer scrollViewer = acquireScrollViewer();
                Point pointScrollViewer = Mouse.GetPosition(scrollViewer);

                // ドラッグアンドドロップ前提条件。
                // [1] スクロールビューアが取得できること。
                // [2] スクロールビューアビューポートが取得できること。
                // [3] スクロールビューアビューポート内でマウスが押下されていること。
                // [4] スクロールビューアビューポート内でヒットアイテム判定ができること。
                bool isNoDragDrop = false;

                // [2][3]
                if (isNoDragDrop == false)
                {
                    // A press outside the viewport rectangle arms no drag.
                    isNoDragDrop = containsViewport(pointScrollViewer) == false;
                }

                // [4]
                if (isNoDragDrop == false)
                {
                    var selectControl = AssociatedObject;
                    Point pointAssociatedObject = Mouse.GetPosition(selectControl);
                    // isHitItem also stores the hit item's index in m_hitItemIndex as a side
                    // effect, which the move handler later uses.
                    isNoDragDrop = isHitItem(selectControl, pointAssociatedObject) == false;
                }

                if (isNoDragDrop == false)
                {
                    // Screen coordinates are used because the move handler measures from the
                    // ItemsControl rather than the scroll viewer, and screen space is common to
                    // both.
                    Point pointScreen = scrollViewer.PointToScreen(pointScrollViewer);
                    m_readyScreenPosition = pointScreen;
                }

                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(previewMouseLeftButtonDownHandler)));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(nameof(previewMouseLeftButtonDownHandler)));
            }
        }

        /// <summary>
        /// マウス位置のアイテム判定処理。
        /// </summary>
        /// <param name="i_visual">ビジュアル。</param>
        /// <param name="i_point">判定位置。</param>
        /// <returns>アイテムの場合はTrue、それ以外はFalseを返します。</returns>
        private bool isHitItem(Visual i_visual, Point i_point)
        {
            // Reset first, so that a hit test that finds no item container yields false.
            m_hitItemIndex = -1;

            // 重なっているビジュアルをアイテム含め全て列挙し、hitTestPointItemResultCallbackメソッドにて
            // アイテムである場合にチェックする。
            VisualTreeHelper.HitTest(i_visual, null, new HitTestResultCallback(hitTestPointItemResultCallback),
                new PointHitTestParameters(i_point));

            // The callback sets the index; -1 means no item lies under the point.
            return m_hitItemIndex > -1;
        }

        /// <summary>
        /// ヒットテスト結果-アイテム。
        /// </summary>
        /// <param name="i_result">ヒットテスト結果。</param>
        /// <returns>ヒットテスト結果継続動作。</returns>
        private HitTestResultBehavior hitTestPointItemResultCallback(HitTestResult i_result)
        {
            // By default the hit test goes on to the next, lower visual under the point.
            HitTestResultBehavior hitTestResultBehavior = HitTestResultBehavior.Continue;
            // ContainerFromElement maps the hit visual to the item container that holds it, or to
            // null when it lies outside every container.
            DependencyObject container = AssociatedObject.ContainerFromElement(i_result.VisualHit);
            if (container != null)
            {
                // IndexFromContainer returns -1 for an element that is not one of this control's
                // containers.
                m_hitItemIndex = AssociatedObject.ItemContainerGenerator.IndexFromContainer(container);
            }

            if (m_hitItemIndex > -1)
            {
                // The test stops at the first hit, from the top down, that resolves to an item.
                hitTestResultBehavior = HitTestResultBehavior.Stop;
            }

            return hitTestResultBehavior;
        }

        /// <summary>
        /// 移動/ドロップ後の配置位置判定処理。
        /// </summary>
        /// <param name="i_args">ドラッグ/ドロップイベント引数。</param>
        /// <returns>配置インデックス。</returns>
        private int acquireDestinationItemIndex(DragEventArgs i_args)
        {
            // The result is one of three kinds: -1 for no valid target, Items.Count to append, or
            // an insertion index from findDestinationItemIndex.
            int destinationIndex = -1;
            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }

            ScrollViewer scrollViewer = acquireScrollViewer();
            ContentPresenter presenter = acquireContentPresenter();

            Point pointScrollViewerPosition = i_args.GetPosition(scrollViewer);
            Point pointPresenterPosition = i_args.GetPosition(presenter);

            bool isDecided = false;
            // Outside the viewport the index is -1, which dragCore treats as not droppable and
            // which hides the caret.
            if (!isDecided && !containsViewport(pointScrollViewerPosition))
            {
                destinationIndex = -1;
                isDecided = true;
            }

            // Below the last item, or with an empty list, the drop appends; with 5 items and the
            // pointer under the last one, the result is 5.
            if (!isDecided && !containsItemArea(pointPresenterPosition))
            {
                destinationIndex = AssociatedObject.Items.Count;
                isDecided = true;
            }

            if (!isDecided)
            {
                // Otherwise the index comes from the realized containers' positions in the
                // presenter.
                destinationIndex = findDestinationItemIndex(pointPresenterPosition);
            }

            return destinationIndex;
        }

        /// <summary>
        /// アイテム矩形の計算処理。
        /// </summary>
        /// <param name="i_itemIndex">アイテムインデックス。</param>
        /// <returns>コンテンツプレゼンター内のアイテム矩形。</returns>
        private Nullable<Rect> calculateItemRect(int i_itemIndex)
        {
            Nullable<Rect> result = null;
            ContentPresenter presenter = acquireContentPresenter();
            int itemCount = AssociatedObject.Items.Count;
            // The range check makes index -1 and Items.Count return null; setInsertMark relies on
            // this for the first-item and append cases.
            if (0 <= i_itemIndex && i_itemIndex < itemCount)
            {
                FrameworkElement container = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(i_itemIndex) as FrameworkElement;
                // Containers that are not generated or not yet arranged yield null, so items
                // outside the realized range have no rectangle.
                if (container != null && container.IsArrangeValid)
                {
                    result = new Rect()
                    {
                        Location = container.TranslatePoint(new Point(0, 0), presenter),
                        Width = container.ActualWidth,
                        Height = container.ActualHeight
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// ビューポート内の判定処理。
        /// </summary>
        /// <param name="i_mouseScrollViewerPosition">スクロールビューアレイアウトマウス座標。</param>
        /// <returns>ビューポート内の場合、trueを返します。</returns>
        private bool containsViewport(Point i_mouseScrollViewerPosition)
        {
            ScrollViewer scrollViewer = acquireScrollViewer();
            // The viewport rectangle starts at the scroll viewer's origin; Rect.Contains includes
            // points on its edges.
            Rect viewport = new Rect(0, 0, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
            return viewport.Contains(i_mouseScrollViewerPosition);
        }

        /// <summary>
        /// アイテム領域内判定。
        /// </summary>
        /// <param name="i_presenterMousePosition">配置マウス座標。</param>
        /// <returns>アイテム領域内の場合、trueを返します。</returns>
        private bool containsItemArea(Point i_presenterMousePosition)
        {
            bool ret = true;
            ContentPresenter presenter = acquireContentPresenter();
            int itemCount = AssociatedObject.Items.Count;
            // An empty list counts as outside the item area, so acquireDestinationItemIndex
            // returns Items.Count, which is 0.
            if (itemCount > 0)
            {
                var last = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(itemCount - 1) as FrameworkElement;
                // When the last container is not realized or not arranged, the pointer is treated
                // as inside the item area.
                if (last != null && last.IsArrangeValid)
                {
                    // Only a pointer below the bottom edge of the last item counts as outside; a
                    // pointer to its right at the same height stays inside.
                    if (last.TranslatePoint(new Point(0, 0), presenter).Y + last.ActualHeight < i_presenterMousePosition.Y)
                    {
                        ret = false;
                    }
                }
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 配置位置アイテムインデックスの算出処理。
        /// </summary>
        /// <param name="i_presenterMousePosition">マウス配置座標。</param>
        /// <returns>配置位置アイテムインデックス。</returns>
        private int findDestinationItemIndex(Point i_presenterMousePosition)
        {
            // Returns -1 when no rule matches, for example when the pointer is above and to the
            // left of every realized item.
            int ret = -1;
            ContentPresenter presenter = acquireContentPresenter();

            // posYAtLast holds the top Y of the row being scanned, and stays infinite until the
            // first realized container is met.
            double posYAtLast = double.PositiveInfinity;

            // The scan runs from the last item backwards; containers that share a top Y are
            // treated as one row, so rows are visited from the bottom up.
            for (int itemIndex = AssociatedObject.Items.Count - 1; itemIndex >= 0; itemIndex--)
            {
                var container = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(itemIndex) as FrameworkElement;
                if (container != null && container.IsArrangeValid)
                {
                    var topLeftLocation = container.TranslatePoint(new Point(0, 0), presenter);

                    // The last realized container fixes the top of the bottom row.
                    if (double.IsPositiveInfinity(posYAtLast))
                    {
                        posYAtLast = topLeftLocation.Y;
                    }
                    else
                    {
                        // A smaller top Y means the scan has moved up into the previous row.
                        if (topLeftLocation.Y < posYAtLast)
                        {
                            // No item in the row just left matched the midpoint test although the
                            // pointer is below that row's top, so the pointer is left of that
                            // row's first item, which is at itemIndex + 1. With items 0-2 at top 0
                            // and 3-5 at top 50, each 40 wide, a pointer at (10,60) reaches item 2
                            // and returns 3.
                            if (posYAtLast < i_presenterMousePosition.Y)
                            {
                                ret = itemIndex + 1;
                                break;
                            }
                            else
                            {
                                // The pointer is above the lower row, so the scan moves on with
                                // this row's top.
                                posYAtLast = topLeftLocation.Y;
                            }
                        }
                    }

                    Point middleLocation = new Point(topLeftLocation.X + (container.ActualWidth / 2), topLeftLocation.Y);
                    // A pointer right of the item's horizontal middle and below its top means
                    // inserting after it; in the same layout, a pointer at (70,10) matches item 1,
                    // whose middle is 60, and returns 2.
                    if (middleLocation.X < i_presenterMousePosition.X && middleLocation.Y < i_presenterMousePosition.Y)
                    {
                        ret = itemIndex + 1;
                        break;
                    }
                    else if (itemIndex == 0 && topLeftLocation.X < i_presenterMousePosition.X && topLeftLocation.Y < i_presenterMousePosition.Y)
                    {
                        ret = itemIndex;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// アドーナ作成処理。
        /// </summary>
        private void createAdorner()
        {
            ContentPresenter presenter = acquireContentPresenter();

            // The container and its red line are built once and reused across drags until
            // deleteAdorner discards them.
            if (m_adornerContainer == null)
            {
                m_adornerContainer = new AdornerContainer(presenter);

                Line line = new Line();
                line.Stroke = System.Windows.Media.Brushes.Red;
                line.StrokeThickness = CARET_STROKE_THICKNESS;
                line.StrokeStartLineCap = PenLineCap.Flat;
                line.StrokeEndLineCap = PenLineCap.Flat;
                // The caret line itself takes no mouse or drag input.
                line.IsHitTestVisible = false;
                m_adornerContainer.Child = line;
            }

            // The layer is looked up from the presenter's Content; when that is not a Visual, the
            // container is never added and the caret stays invisible.
            if (m_layer == null && m_adornerContainer != null)
            {
                var target = presenter.Content as Visual;
                if (target != null)
                {
                    m_layer = AdornerLayer.GetAdornerLayer(target);
                    m_layer.Add(m_adornerContainer);
                }
            }
        }

        /// <summary>
        /// アドーナ削除処理。
        /// </summary>
        private void deleteAdorner()
        {
            // Removal happens only when the container was actually added to a layer.
            if (m_layer != null && m_adornerContainer != null)
            {
                m_layer.Remove(m_adornerContainer);
            }

            // Both references are cleared, so the next createAdorner builds a new container and
            // looks the layer up again.
            m_adornerContainer = null;
            m_layer = null;
        }

        /// <summary>
        /// アドーナ表示処理。
        /// </summary>
        /// <param name="i_args">アドーナ対象マウス座標を取得する引数。</param>
        /// <param name="i_index">アドーナを表示するインデックス。</param>
        private void setInsertMark(DragEventArgs i_args, int i_index)
        {
            ContentPresenter presenter = acquireContentPresenter();
            createAdorner();

            Nullable<Point> start = null;
            Nullable<Point> end = null;
            // The pointer is taken in presenter coordinates, the same space that calculateItemRect
            // uses.
            Point pointMouseOnPresenter = i_args.GetPosition(presenter);
            // The rectangles of the target item and the item before it; for index 0 the one before
            // is null.
            var currentRect = calculateItemRect(i_index);
            var beforeRect = calculateItemRect(i_index - 1);
            // Append case: the caret stands at the right edge of the last item, from its top to
            // its bottom.
            if (AssociatedObject.Items.Count <= i_index)
            {
                // 一番後ろに移動したとき
                if (beforeRect != null)
                {
                    start = new Point(beforeRect.Value.Right, beforeRect.Value.Top);
                    end = new Point(start.Value.X, beforeRect.Value.Bottom);
                }
            }
            else if (currentRect != null && pointMouseOnPresenter.Y < currentRect.Value.Top)
            {
                // 挿入位置のアイテムより上にマウスがあるとき
                if (beforeRect != null)
                {
                    // The pointer is above the target item, so the target starts a lower row and
                    // the caret is drawn at the right edge of the previous item, at the end of the
                    // pointer's row.
                    start = new Point(beforeRect.Value.Right, beforeRect.Value.Top);
                    end = new Point(start.Value.X, beforeRect.Value.Bottom);
                }
            }
            else if (currentRect != null)
            {
                // Otherwise the caret is drawn at the left edge of the target item.
                start = new Point(currentRect.Value.Left, currentRect.Value.Top);
                end = new Point(start.Value.X, currentRect.Value.Bottom);
            }

            // With no endpoints, as when the relevant item is not realized or when index 0 has the
            // pointer above it, the caret is collapsed instead of being left at a stale place.
            if (start != null && end != null)
            {
                // Only a Line child gets new coordinates; the vertical segment runs from the
                // item's top to its bottom.
                if (m_adornerContainer.Child is Line)
                {
                    Line line = m_adornerContainer.Child as Line;
                    line.X1 = start.Value.X;
                    line.Y1 = start.Value.Y;
                    line.X2 = end.Value.X;
                    line.Y2 = end.Value.Y;
                }

                m_adornerContainer.Visibility = Visibility.Visible;
            }
            else
            {
                m_adornerContainer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// アドーナ非表示処理。
        /// </summary>
        private void clearInsertMark()
        {
            // Hiding keeps the container for reuse; only deleteAdorner removes it from the layer.
            if (m_adornerContainer != null)
            {
                m_adornerContainer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 自動スクロール処理。
        /// </summary>
        /// <param name="i_args">自動スクロールマウス座標を取得する引数。</param>
        private void scrollAuto(DragEventArgs i_args)
        {
            ScrollViewer scrollViewer = acquireScrollViewer();
            Point positionOfViewport = i_args.GetPosition(scrollViewer);
            // With a 300-pixel viewport height, a pointer Y below 15 scrolls up one line and a Y
            // above 285 scrolls down one line.
            if (positionOfViewport.Y < AUTO_SCROLLABLE_AREA_SIZE)
            {
                scrollViewer.LineUp();
            }
            else if (scrollViewer.ViewportHeight - AUTO_SCROLLABLE_AREA_SIZE < positionOfViewport.Y)
            {
                scrollViewer.LineDown();
            }

            // The horizontal check is independent of the vertical one, so a pointer in a corner
            // scrolls along both axes.
            if (positionOfViewport.X < AUTO_SCROLLABLE_AREA_SIZE)
            {
                scrollViewer.LineLeft();
            }
            else if (scrollViewer.ViewportWidth - AUTO_SCROLLABLE_AREA_SIZE < positionOfViewport.X)
            {
                scrollViewer.LineRight();
            }
        }

        /// <summary>
        /// ドラッグパネルに配置されたスクロールビューア取得処理。
        /// </summary>
        /// <returns>スクロールビューア。</returns>
        private ScrollViewer acquireScrollViewer()
        {
            // The lookup starts from the associated ItemsControl and is cached until detach.
            if (m_scrollViewer == null)
            {
                m_scrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollViewer>(AssociatedObject);
            }

            if (m_scrollViewer == null)
            {
                // The exception propagates out of the calling event handler.
                throw new InvalidOperationException("ScrollViewerが取得できません");
            }

            return m_scrollViewer;
        }

        /// <summary>
        /// スクロールビューア内のコンテンツプレゼンター取得処理。
        /// </summary>
        /// <returns>コンテンツプレゼンター。</returns>
        private ContentPresenter acquireContentPresenter()
        {
            if (m_contentPresenter == null)
            {
                // Cached like the scroll viewer; all item rectangles, the caret and the
                // destination math use this presenter's coordinates.
                m_contentPresenter = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ContentPresenter>(AssociatedObject);
            }

            if (m_contentPresenter == null)
            {
                throw new InvalidOperationException("ContentPresenterが取得できません");
            }

            return m_contentPresenter;
        }

        /// <summary>
        /// ドラッグ移動コア処理。
        /// </summary>
        /// <param name="i_e">ドラッグイベント引数。</param>
        private void dragCore(DragEventArgs i_e)
        {
            bool isCanDragDrop = false;
            // Null args, meaning the drag data holds no CDtDragDropArgs, lead to effect None and a
            // hidden caret.
            var dragDropRargs = updateDragDropArgsDestinationData(i_e);
            if (DragDropCommand != null)
            {
                isCanDragDrop = DragDropCommand.CanExecute(dragDropRargs);
            }

            DragDropEffects effect = DragDropEffects.None;
            // The caret shows only when the args exist, the command allows the drop and the index
            // is not -1.
            if (dragDropRargs != null && isCanDragDrop == true && dragDropRargs.DestinationIndex > -1)
            {
                setInsertMark(i_e, dragDropRargs.DestinationIndex);
                // The effect is read back from the args after CanExecute, so a command that
                // changes Effects there controls the cursor shown.
                effect = dragDropRargs.Effects;
            }
            else
            {
                clearInsertMark();
                effect = DragDropEffects.None;
            }

            // Setting the effect on the event tells the drag source which operation would happen
            // here.
            i_e.Effects = effect;
        }

        /// <summary>
        /// ドラッグ/ドロップ引数作成処理。
        /// </summary>
        /// <param name="i_sourceItem">元アイテム。</param>
        /// <returns>ドラッグ/ドロップ引数。</returns>
        private CDtDragDropArgs createDragDropArgs(object i_sourceItem)
        {
            CDtDragDropArgs dragDropArgs = null;
            if (i_sourceItem != null)
            {
                dragDropArgs = new CDtDragDropArgs();
                // The item is stored under its own runtime type inside the args.
                dragDropArgs.SourceItem.SetData(i_sourceItem.GetType(), i_sourceItem);
                dragDropArgs.Source = ControlID;
                dragDropArgs.SourceObject = AssociatedObject;
                // EditorID is set to the managed thread id of the current dispatcher's thread,
                // written with the invariant culture, not to the EditorID property.
                dragDropArgs.EditorID = Dispatcher.CurrentDispatcher.Thread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return dragDropArgs;
        }

        /// <summary>
        /// ドラッグ移動/ドロップコア処理。
        /// </summary>
        /// <param name="io_e">ドラッグ移動/ドロップイベント引数。</param>
        /// <returns>ドラッグ移動/ドロップ判定引数。</returns>
        private CDtDragDropArgs updateDragDropArgsDestinationData(DragEventArgs io_e)
        {
            CDtDragDropArgs dragDropRargs = getDragDropArgs(io_e);
            if (dragDropRargs != null)
            {
                // The event's current Effects is copied first, so CanExecute sees it and can
                // change it.
                dragDropRargs.Effects = io_e.Effects;
                // The destination is computed fresh on every call from the pointer position in the
                // event.
                dragDropRargs.DestinationIndex = acquireDestinationItemIndex(io_e);
                // Source was set at drag start; Destination names this control.
                dragDropRargs.Destination = ControlID;
            }

            return dragDropRargs;
        }

        /// <summary>
        /// ドラッグ移動/ドロップコア処理。
        /// </summary>
        /// <param name="io_e">ドラッグ移動/ドロップイベント引数。</param>
        /// <returns>ドラッグ移動/ドロップ判定引数。</returns>
        private static CDtDragDropArgs getDragDropArgs(DragEventArgs io_e)
        {
            CDtDragDropArgs dragDropRargs = null;
            // Drag data without an object of this type, as from another drag source, yields null.
            if (io_e.Data.GetDataPresent(typeof(CDtDragDropArgs)))
            {
                try
                {
                    // A COMException from GetData is swallowed and null is returned, so the drop
                    // is treated as not allowed.
                    dragDropRargs = io_e.Data.GetData(typeof(CDtDragDropArgs)) as CDtDragDropArgs;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // 取得できない場合はnullを返す。
                }
            }

            return dragDropRargs;
        }
    }
}
