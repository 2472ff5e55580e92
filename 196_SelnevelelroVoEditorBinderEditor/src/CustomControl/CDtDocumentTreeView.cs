/*
 * A tree view that answers drag-and-drop questions about a pointer position: whether the point
 * lands on an item, whether it lies below the root item, which item of a given data type sits
 * nearest above it, and whether it is close enough to an edge that the parent ScrollViewer should
 * scroll. Two hit tests fill one shared list, m_hitTestTreeViewItemResult, through their
 * callbacks. Each caller clears the list first and reads it right after, so these calls must not
 * interleave. Containers are generated as CDtDocumentTreeViewItem, the only type the callbacks
 * collect. The key-modified selection hooks are overridden with empty bodies. A keyboard-focus
 * command is created on Loaded when none was supplied.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// ドキュメントツリービュークラス
    /// </summary>
    public class CDtDocumentTreeView : CDtMultiSelectTreeView
    {
        #region TreeView用コマンド
        #region SetKeyboardFocus
        /// <summary>
        /// フォーカス設定コマンドを取得または設定します。
        /// </summary>
        public ICommand SetKeyboardFocusCommand
        {
            // Backed by SetKeyboardFocusCommandProperty, so a binding can supply the command.
            // loadedEventHandler only fills it in while it is still null.
            get { return (ICommand)GetValue(SetKeyboardFocusCommandProperty); }
            set { SetValue(SetKeyboardFocusCommandProperty, value); }
        }

        /// <summary>
        /// 依存プロパティの登録。
        /// </summary>
        public static readonly DependencyProperty SetKeyboardFocusCommandProperty =
        DependencyProperty.Register("SetKeyboardFocusCommand", typeof(ICommand), typeof(CDtDocumentTreeView));
        #endregion SetKeyboardFocus
        #endregion TreeView用コマンド


        /// <summary>
        /// ロガー用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentTreeView";

        /// <summary>
        /// スクロール可能な自動スクロールエリアのサイズ(ピクセル数)
        /// </summary>
        public const int AUTO_SCROLLABLE_AREA_SIZE = 15;

        /// <summary>
        /// ドラッグ中のポインタにヒットしたTreeViewItemを格納するコレクション
        /// </summary>
        private List<CDtDocumentTreeViewItem> m_hitTestTreeViewItemResult;

        #region Constructor
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        public CDtDocumentTreeView()
        {
            // The list is created before Loaded is hooked, and both hit-test paths reuse it for
            // the life of the control.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.コンストラクタ");

                //ツリー中のPointとヒットしたTreeViewItemを受け取るコレクションを初期化
                m_hitTestTreeViewItemResult = new List<CDtDocumentTreeViewItem>();
                // The command is created on Loaded rather than here, so a value that markup or a
                // binding sets first is kept.
                this.Loaded += this.loadedEventHandler; 
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.コンストラクタ");
            }
        }
        #endregion


        #region Public/InternalMethod
        /// <summary>
        /// ドラッグ中のポインタがTreeViewItem範囲内かどうかをチェックします
        /// </summary>
        /// <param name="i_point">ドラッグ中のポインタ位置</param>
        /// <returns>TreeViewItem範囲内ならTrue、そうでなければFalse</returns>
        internal bool IsTreeViewItemHit(Point i_point)
        {
            // This is a point hit test run from this control's origin, so i_point must be in tree
            // coordinates. The callback stops at the first hit visual that resolves to a
            // CDtDocumentTreeViewItem. The list therefore holds at most one item, and true means
            // the point lies over some item.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.IsTreeViewItemHit",
                                                   "Argument1 = {0}",
                                                   i_point);

                //コレクションに保存されている過去に判定した履歴を削除する
                m_hitTestTreeViewItemResult.Clear();

                //指定過去ポイントにあるTreeViewItemを判定する
                VisualTreeHelper.HitTest(
                    this
                    , null
                    , hitTestPointTreeViewItemResultCallback
                    , new PointHitTestParameters(i_point)
                    );

                //TreeViewItemにもさんした場合
                if (0 < m_hitTestTreeViewItemResult.Count)
                {
                    ret = true;
                }
            }
            finally
            {
                //処理終了ログを出力する
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.IsTreeViewItemHit"
                                   , "Return = {0}"
                                   , ret);
            }
            return ret;
        }

        /// <summary>
        /// マウスポインタが領域外にあるかどうか
        /// </summary>
        /// <param name="i_mousePosition">ポインタ位置</param>
        /// <returns>Treeの領域外にポインタがあるかどうか</returns>
        internal bool IsOutsideOfTreeArea(Point i_mousePosition)
        {
            // Only the container at index 0 is treated as the root. The pointer counts as outside
            // when its Y exceeds that item's desired height. For example, with a root height of
            // 200, Y 250 gives true and Y 150 gives false. X is never checked.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.IsOutsideOfTreeArea",
                                                   "Argument1 = {0}",
                                                   i_mousePosition);

                //ルート要素を取得する
                TreeViewItem rootTreeViewItem = ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                // If there is no container for index 0 (an empty tree, or one not generated yet),
                // the result stays false.
                if (rootTreeViewItem != null)
                {
                    if (rootTreeViewItem.DesiredSize.Height < i_mousePosition.Y)
                    {
                        ret = true;
                    }
                }
            }
            finally
            {
                //処理終了ログを出力する
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.IsOutsideOfTreeArea",
                                                 "Return = {0}",
                                                 ret);
            }

            return ret;
        }

        /// <summary>
        /// 与えられたポインタの位置が、与えられたTreeViewItemの上方にあるかどうかを判定します。
        /// （要素の上端から、その要素の高さの半分の範囲にポインタがあるかどうか）
        /// </summary>
        /// <param name="i_treeViewItem">親TreeView要素</param>
        /// <param name="i_position">判定を行いたいポインタの位置情報</param>
        /// <returns>上方であればtrue、そうでなければfalse</returns>
        internal bool IsPositionUpsideOfItem(TreeViewItem i_treeViewItem, Point i_position)
        {
            // A thin wrapper that exposes the base class's test to callers in this assembly,
            // without logging.
            return base.IsItemMousePositionUp(i_treeViewItem, i_position);
        }

        /// <summary>
        /// 制限エリア外にマウスポインタがあるかを判定し、かつ制限エリア外にマウスポインタがあればスクロールを行なう。
        /// </summary>
        /// <param name="i_mousePosition">マウスポインタの位置。
        /// （TreeViewコントロールに対する相対位置。）</param>
        internal void ScrollAuto(Point i_mousePosition)
        {
            // The edge bands are AUTO_SCROLLABLE_AREA_SIZE (15) pixels wide. The vertical and
            // horizontal checks are independent, so a pointer in a corner scrolls both axes, and
            // each call scrolls at most one line per axis.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.ScrollAuto",
                                    "Argument1 = {0}",
                                                   i_mousePosition);

                // Only a ScrollViewer that is the direct Parent is used; with any other parent the
                // method does nothing.
                ScrollViewer viewer = this.Parent as ScrollViewer;
                if (viewer != null)
                {
                    // A Y below 15 scrolls up, including a negative Y above the control. Otherwise
                    // the bottom band is measured from the viewport: with ViewportHeight 300, Y
                    // 290 leaves 10 < 15 and scrolls down, while Y 285 leaves exactly 15 and does
                    // not.
                    if (i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        //上にスクロールする
                        viewer.LineUp();
                    }
                    else if (viewer.ViewportHeight - i_mousePosition.Y < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        //下にスクロールする
                        viewer.LineDown();
                    }

                    // The same rule applies horizontally against ViewportWidth. It is checked even
                    // when a vertical scroll has just happened.
                    if (i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        //左にスクロールする
                        viewer.LineLeft();
                    }
                    else if (viewer.ViewportWidth - i_mousePosition.X < AUTO_SCROLLABLE_AREA_SIZE)
                    {
                        //右にスクロールする
                        viewer.LineRight();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from the ScrollViewer calls are logged and rethrown unchanged.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                //処理終了ログを出力する
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.ScrollAuto");
            }
        }

        /// <summary>
        /// 指定したポインタより、上にあるItemのContainerを返します。
        /// </summary>
        /// <param name="i_mousePosition">ポインタ位置</param>
        /// <param name="i_itemType">取得したいアイテムのデータタイプ。指定した場合、同じタイプのものだけ対象になります。</param>
        /// <returns>指定したポインタより上にあるContainer。なければNULL</returns>
        internal TreeViewItem GetContainerFromMousePosition(Point i_mousePosition, Type i_itemType)
        {
            // Hit-tests a rectangle the size of the whole control and collects every distinct item
            // it touches. The items are sorted by top edge through compareTreeViewItem and then
            // reversed, so the lowest comes first. Walking upward from there, the method returns
            // the first item of the requested type whose reference point lies above the pointer,
            // which is the nearest such item above it.
            TreeViewItem ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.ContainerFromMousePosition",
                                    "Argument1 = {0} : Argument2 = {1}",
                                                   i_mousePosition, i_itemType);

                //このTreeViewコントロールのサイズと同じ大きさのジオメトリデータを作成
                RectangleGeometry rectangleGeometry = new RectangleGeometry(new Rect(0, 0,
                                                                                     this.ActualWidth,
                                                                                     this.ActualHeight));

                //前回の処理結果をクリア
                m_hitTestTreeViewItemResult.Clear();

                //Visual Treeをサーチして、ジオメトリデータが接触しているVisual Objectを取得する
                VisualTreeHelper.HitTest(
                    this
                    , null
                    , hitTestGeometryTreeViewItemResultCallback
                    , new GeometryHitTestParameters(rectangleGeometry)
                    );

                //取得したという事は、ラインと接触するツリー要素が1つ以上あるためソートする
                if (0 < m_hitTestTreeViewItemResult.Count)
                {
                    //接触するツリー要素をコンパレータを使用して上から順にソートする
                    //※y座標で比較する
                    m_hitTestTreeViewItemResult.Sort(compareTreeViewItem);

                    //ソートした結果を反転させる
                    m_hitTestTreeViewItemResult.Reverse(0, m_hitTestTreeViewItemResult.Count);

                    // The reference point is the item's top-left in tree coordinates, moved down
                    // by half a row. An expanded item with children spans its header plus its
                    // children, so its height is split into Items.Count + 1 equal shares. Height
                    // 120 with 3 children gives 120 / 4 / 2 = 15. A collapsed or childless item of
                    // height 24 gives 12.
                    Point ptContainer;
                    Point ptZero = new Point(0, 0);

                    //反転させた要素を先頭から探索する
                    foreach (CDtMultiSelectTreeViewItem tvi in m_hitTestTreeViewItemResult)
                    {
                        //DataContextが指定された type に割り当て可能であるかどうか
                        //指定が無い場合は必ずTrue
                        bool isAssignable = false;
                        // A null i_itemType accepts every item. Otherwise the DataContext's exact
                        // runtime type must equal i_itemType, so a derived type or a null
                        // DataContext does not match.
                        if (i_itemType != null)
                        {
                            if (tvi.DataContext != null &&
                                i_itemType.Equals(tvi.DataContext.GetType()))
                            {
                                isAssignable = true;
                            }
                        }
                        else
                        {
                            isAssignable = true;
                        }

                        //型が一致する場合
                        if (isAssignable)
                        {
                            //探索中の要素の左上座標を取得
                            ptContainer = tvi.TranslatePoint(ptZero, this);

                            //要素の中心座標を求める
                            if (tvi.HasItems && tvi.IsExpanded)
                            {
                                //子を持っている要素の場合
                                ptContainer.Y += tvi.ActualHeight / (tvi.Items.Count + 1) / 2;
                            }
                            else
                            {
                                //子を持っていない要素の場合
                                ptContainer.Y += tvi.ActualHeight / 2;
                            }

                            //y座標を比較して決定
                            if (ptContainer.Y < i_mousePosition.Y)
                            {
                                // The item must be strictly above the pointer: a pointer at
                                // exactly the reference Y skips this item and the search keeps
                                // going upward.
                                ret = tvi;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                //処理終了ログを出力する
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.ContainerFromMousePosition"
                                   , "Return = {0}"
                                   , ret);
            }
            // Null when no item was collected, when no item has the requested type,
            // or when no matching reference point lies above the pointer.
            return ret;
        }

        /// <summary>
        /// 指定したアイテムのコンテナを取得します。
        /// </summary>
        /// <param name="i_item">探したいアイテム</param>
        /// <returns>コンテナ要素（ヒットしなければNULL）</returns>
        internal TreeViewItem GetContainerFromItem(object i_item)
        {
            // Null when the base lookup finds no container, or finds something that is not a
            // TreeViewItem.
            return CDtMultiSelectTreeView.ContainerFromItem(this, i_item) as TreeViewItem;
        }

        /// <summary>
        /// マウス挿入時の線を表示する
        /// </summary>
        /// <param name="i_adornedItem">選択位置</param>
        /// <param name="i_insertMarkAfterObject">オブジェクトの後に挿入するかどうか</param>
        internal void SetInsertMark(object i_adornedItem,
                                    bool i_insertMarkAfterObject)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentTreeView.SetInsertMark",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_adornedItem,
                                                   i_insertMarkAfterObject);

                //編集先又は挿入先TreeViewItemを検索する
                //（選択したオブジェクトのTreeViewItemを検索し取得する）
                TreeViewItem item = null;
                // A null item skips the lookup and passes a null container to the base. An item
                // with no generated container does the same.
                if (i_adornedItem != null)
                {
                    // The container found here serves as both the element to mark and the insert
                    // element in the base call.
                    item = GetContainerFromItem(i_adornedItem);
                }

                //編集した階層を取得
                base.SetInsertMark(item, item, i_insertMarkAfterObject);
            }
            finally
            {
                //処理終了ログを出力する
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentTreeView.SetInsertMark");
            }
        }
        #endregion


        #region ProtectedMethod
        /// <summary>
        /// TreeViewItem の代わりに使うコンテナ コントロールを作成します。
        /// </summary>
        /// <remarks>
        /// このメソッドはItemContainerGenerator にGenerate されたコンテナを返します。
        /// </remarks>
        /// <returns>アイテムのコンテナとして使用する新規に作成したコントロール</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Top-level containers are CDtDocumentTreeViewItem, and the item class does the same
            // for nested levels. Every row is therefore of the type the hit-test callbacks
            // collect.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);

                return new CDtDocumentTreeViewItem();
            }
            catch (Exception e)
            {
                // Errors during container creation are logged and rethrown, so the generator
                // receives the original exception.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shift、Ctrlキー押下時選択アイテム処理
        /// </summary>
        /// <param name="i_selectingItem">選択してるアイテム</param>
        protected override void SelectingItemOnShiftAndCtrlKeyDown(object i_selectingItem)
        {
            //何もしない
        }

        /// <summary>
        /// Shiftキー押下時選択アイテム処理
        /// </summary>
        /// <param name="i_selectingItem">選択してるアイテム</param>
        protected override void SelectingItemOnShiftKeyDown(object i_selectingItem)
        {
            //何もしない
        }

        /// <summary>
        /// Ctrlキー押下時選択アイテム処理
        /// </summary>
        /// <param name="i_selectingItem">選択してるアイテム</param>
        protected override void SelectingItemOnCtrlKeyDown(object i_selectingItem)
        {
            //何もしない
        }

        /// <summary>
        /// キー未押下時選択アイテム処理
        /// </summary>
        /// <param name="i_selectingItem">選択してるアイテム</param>
        protected override void SelectingItemOnNoneKeyDown(object i_selectingItem)
        {
            //何もしない
        }
        #endregion ProtectedMethod


        #region PrivateMethod
        /// <summary>
        /// このコントロールのLoadedイベントハンドラ
        /// </summary>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Loaded can fire more than once. The null check keeps an existing command, whether it
            // was created here earlier or supplied from outside.
            if (SetKeyboardFocusCommand == null)
            {
                // The command runs setKeyboardFocusExecute with the command parameter.
                SetKeyboardFocusCommand = new CDtIntegrateRelayCommand(setKeyboardFocusExecute, false);
            }
        }

        /// <summary>
        /// フォーカス設定コマンドが実行された際の処理
        /// </summary>
        /// <param name="i_commandParameter">設定したいオブジェクト</param>
        private void setKeyboardFocusExecute(object i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeView.setKeyboardFocusExecute", "Argument1 = {0}", i_commandParameter);
                // A non-null parameter is passed on to SetKeyboardFocusToTreeViewItem as a data
                // object; a null parameter focuses the tree view itself.
                if (i_commandParameter != null)
                {
                    //パラメータがDataContextに設定されているオブジェクトならばそのオブジェクトにキーフォーカスを設定
                    SetKeyboardFocusToTreeViewItem(i_commandParameter);
                }
                else
                {
                    //パラメータが無い場合はTreeViewにキーフォーカスを設定
                    this.Focus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeView.setKeyboardFocusExecute");
            }
        }

        /// <summary>
        /// ポイントのヒットテスト結果からTreeViewItemを取得します。
        /// </summary>
        /// <param name="i_result">ヒットテスト結果</param>
        /// <returns>ヒットテスト処理の継続が必要かどうか</returns>
        private HitTestResultBehavior hitTestPointTreeViewItemResultCallback(HitTestResult i_result)
        {
            // Called once per hit visual, topmost first. The first visual that resolves to a
            // CDtDocumentTreeViewItem adds that item and stops the test. Visuals outside any such
            // item let the test continue.
            HitTestResultBehavior ret = HitTestResultBehavior.Continue;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeView.hitTestPointTreeViewItemResultCallback",
                                                        "Argument1 = {0}",
                                                        i_result);
                if (i_result != null)
                {
                    //TreeViewItemを取得できた場合はコレクションに追加する
                    CDtDocumentTreeViewItem tvi = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                        i_result.VisualHit,
                        typeof(CDtDocumentTreeViewItem)) as CDtDocumentTreeViewItem;
                    if (tvi != null)
                    {
                        m_hitTestTreeViewItemResult.Add(tvi);
                        ret = HitTestResultBehavior.Stop;
                    }
                    else
                    {
                        ret = HitTestResultBehavior.Continue;
                    }
                }
                else
                {
                    // A null result is logged and then thrown. The exception leaves through
                    // VisualTreeHelper.HitTest and reaches the method that started the test.
                    ArgumentNullException e = new ArgumentNullException("i_result");
                    //ヒットの結果がNullの場合
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeView.hitTestPointTreeViewItemResultCallback"
                                                    , "Return = {0}"
                                                    , ret);
            }
            return ret;
        }
        /// <summary>
        /// ジオメトリのヒットテスト結果からTreeViewItemを取得します。
        /// </summary>
        /// <param name="i_result">ヒットテスト結果</param>
        /// <returns>ヒットテスト処理の継続が必要かどうか</returns>
        private HitTestResultBehavior hitTestGeometryTreeViewItemResultCallback(HitTestResult i_result)
        {
            // The same null rule as in the point callback applies here.
            if (i_result == null)
            {
                ArgumentNullException e = new ArgumentNullException("i_result");
                //ヒットの結果がNullの場合
                CDtDefines.Logger.LogError("{0}", e.Message);
                throw e;
            }

            //次に処理をすべきかどうかの値
            HitTestResultBehavior result = HitTestResultBehavior.Continue;

            //ジオメトリオブジェクトとの接触状態を提供するenumのインスタンスを取得
            IntersectionDetail id = (i_result as GeometryHitTestResult).IntersectionDetail;

            //取得対象ビジュアルオブジェクトの初期化
            DependencyObject putOutDependObj = null;

            //接触状態で判定
            switch (id)
            {
                //ジオメトリはヒットテスト可能な描かれたピクセルを完全に含んでいます。 [とはいえ、端を接することはありうる]。
                case IntersectionDetail.FullyContains:
                    //接触しているビジュアルオブジェクトを取得
                    putOutDependObj = i_result.VisualHit;
                    break;
                //ジオメトリはヒットテスト可能な描かれたピクセルと部分的に交わります。
                case IntersectionDetail.Intersects:
                    //接触しているビジュアルオブジェクトを取得
                    putOutDependObj = i_result.VisualHit;
                    break;
                //ヒットテスト可能な描かれたピクセルは、完全にジオメトリ範囲内に含まれます。
                case IntersectionDetail.FullyInside:
                    //接触しているビジュアルオブジェクトを取得
                    putOutDependObj = i_result.VisualHit;
                    break;
                //ジオメトリもヒットテスト可能な描かれたピクセルも、交わりません。または、判別できません。
                default:
                    // Any other detail, such as Empty or NotCalculated, stops the whole hit test,
                    // so visuals that have not been reported yet are never examined.
                    result = HitTestResultBehavior.Stop;
                    break;
            }
            if (putOutDependObj != null)
            {
                //取得したビジュアルオブジェクトからツリー要素にアクセスするオブジェクトを取得し、
                //それをList<>に追加する
                CDtDocumentTreeViewItem tvi = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(
                    putOutDependObj,
                    typeof(CDtDocumentTreeViewItem)) as CDtDocumentTreeViewItem;
                // Many visuals inside one item resolve to the same item, so the Contains check
                // keeps each item only once before sorting.
                if (tvi != null && false == m_hitTestTreeViewItemResult.Contains(tvi))
                {
                    m_hitTestTreeViewItemResult.Add(tvi);
                }
            }

            //結果を返す
            return result;
        }

        /// <summary>
        /// x位置が上であれば、「-1」を返却する
        /// y座標が同じ場合は、「０」を返却する
        /// y位置が下であれば、「1」を返却する。
        /// </summary>
        /// <param name="i_x">比較対象オブジェクト</param>
        /// <param name="i_y">比較オブジェクト</param>
        /// <returns>負の数は、x座標が上 ⇔ 整数はy座標が上 ⇔ 同一レベルは0を返す。</returns>
        private int compareTreeViewItem(CDtDocumentTreeViewItem i_x, CDtDocumentTreeViewItem i_y)
        {
            // Orders items by the Y of their top-left corner in tree coordinates, ascending. Nulls
            // sort first, and two nulls are equal. Items with the same top compare equal whatever
            // their X, and List.Sort is not stable, so their relative order after sorting is not
            // fixed.
            int ret = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeView.compareTreeViewItem",
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        i_x, i_y);
                if (i_x == null)
                {
                    if (i_y == null)
                    {
                        // ともにnullの場合は同じ
                        return 0;
                    }
                    else
                    {
                        // xのほうが、nullより小さい
                        return -1;
                    }
                }
                else
                {
                    if (i_y == null)
                    {
                        // i_xのほうが、nullより大きい
                        return 1;
                    }
                }

                //要素がTreeViewに対してどこまで中にあるのかを取得する。
                //※上下の比較しかしないので、0だけ指定して、y座標だけを比較する。
                Point xP = i_x.TranslatePoint(new Point(0, 0), this);
                Point yP = i_y.TranslatePoint(new Point(0, 0), this);
                //y座標を比較し、比較結果を返却する
                ret = xP.Y.CompareTo(yP.Y);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeView.compareTreeViewItem"
                                                    , "Return = {0}"
                                                    , ret);
            }
            return ret;
        }
        #endregion PrivateMethod



    }
}
