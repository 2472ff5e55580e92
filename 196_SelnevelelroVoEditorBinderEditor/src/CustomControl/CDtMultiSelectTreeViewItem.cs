/*
 * Tree item container that turns mouse and keyboard input into bindable commands and into its own
 * focus navigation. Clicks and focus changes made by keyboard run SelectingCommand. A single click
 * on an item that is already selected starts a one-shot timer, which runs BeginEditNameCommand
 * unless a second click or a deselection stops it first. Home, End, Up and Down are resolved by
 * private search methods that walk siblings, children and ancestors through ParentItemsControl,
 * which each item sets on the child containers it creates. Only ancestors of this same type count,
 * so the topmost one acts as the root.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.Controls;
using System.Globalization;


namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 複数選択が可能なツリービュー ITEM部
    /// </summary>
    public class CDtMultiSelectTreeViewItem : TreeViewItem 
    {
        /// <summary>
        /// リネームコマンド実行までの時間オフセット
        /// </summary>
        public const int CHANGE_NAME_TIMER_INTERVAL_OFFSET = 100;

        private const string LOG_CLASS_NAME = "CDtMultiSelectTreeViewItem";

        #region １．依存プロパティ

        #region 選択コマンド

        /// <summary>
        /// 選択コマンド属性
        /// </summary>
        public static readonly DependencyProperty SelectingCommandProperty = DependencyProperty.Register(
            "SelectingCommand", typeof(ICommand), typeof(CDtMultiSelectTreeViewItem));

        /// <summary>
        /// 選択コマンド
        /// </summary>
        public ICommand SelectingCommand
        {
            // Read through the dependency property, so a binding or style can supply the command.
            // When it is null, clicks and focus changes run no selection command.
            get { return (ICommand)GetValue(SelectingCommandProperty); }
            set { SetValue(SelectingCommandProperty, value); }
        }

        #endregion

        #region 名称変更コマンド

        /// <summary>
        /// 名称変更コマンド属性
        /// </summary>
        public static readonly DependencyProperty BeginEditNameCommandProperty = DependencyProperty.Register(
            "BeginEditNameCommand", typeof(ICommand), typeof(CDtMultiSelectTreeViewItem));

        /// <summary>
        /// 名称変更コマンド
        /// </summary>
        public ICommand BeginEditNameCommand
        {
            // When this is null, the rename timer's tick only stops the timer.
            get { return (ICommand)GetValue(BeginEditNameCommandProperty); }
            set { SetValue(BeginEditNameCommandProperty, value); }
        }
        #endregion

        #endregion

        #region ２．その他

        /// <summary>
        /// Step direction for the sibling searches. Previous lowers the child index by one and Next
        /// raises it by one. Searches that enter a branch start at its last child for Previous and
        /// at its first child for Next.
        /// </summary>
        private  enum DtFindDirection
        {
            Previous,
            Next,
        }


        #endregion

        #region フィールド

        //!< マウス左ボタン押下時に選択コマンドを実行したか
        internal bool m_isOnMouseLeftButtonDownSelected;

        //!< 親のItemsControl
        private ItemsControl m_parentItemsControl;

        //!< リネームコマンド実行用タイマー
        private DispatcherTimer m_changeNameCmdExecuteTimer = null;

        //!< ダブルクリック判定フラグ
        private bool m_isDoubleClicked;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMultiSelectTreeViewItem()
        {
            //何もしない
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 文字列化処理
        /// </summary>
        /// <returns>基底クラスで文字列化された文字列</returns>
        public override String ToString()
        {
            // 基底クラス
            return String.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }

        #region プロパティ
 
	    /// <summary>
        /// コントロールキーかシフトキーが押されているかを判定する
        /// </summary>
        private static bool isControlOrShiftKeyDown()
        {
            // True when CDtUIUtility reports Ctrl or Shift as down. The key handlers use it to
            // keep Home, End, Up and Down at the current depth, and to turn Left and Right into
            // scrolling.
            bool result = false;
            if (CDtUIUtility.IsCtrlKeyDown())
            {
                result = true;
            }
            else if (CDtUIUtility.IsShiftKeyDown())
            {
                result = true;
            }

            return result;
        }
        #endregion
 
        #region 検索処理
 
        /// <summary>
        /// Previous方向に検索をします
        /// </summary>
        /// <param name="i_isSameHierarchyOnly">同一階層内を探すのか(false=階層を問わない)</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>見つかった階層、なし場合はnullを返す</returns>
        private ItemsControl findPreviousFocusableItem(bool i_isSameHierarchyOnly, bool i_canExpand)
        {
            // The starting value matters: when the unrestricted path finds no previous sibling,
            // this parent is returned. Up from a first child therefore moves to its parent. For a
            // top-level item it is whatever ParentItemsControl holds, possibly null.
            ItemsControl result = ParentItemsControl;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findPreviousFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_isSameHierarchyOnly, i_canExpand);

                // Restricted mode skips tree order entirely. It only looks for the nearest item at
                // this item's depth, crossing into neighbouring branches if needed.
                if (i_isSameHierarchyOnly)
                {
                    // 同一階層内だけを検索の場合
                    result = findSameHierarchyFocusableItem(DtFindDirection.Previous, i_canExpand);
                    return result;
                }

                // 階層を問わずに検索の場合
                // 同一階層内を検索
                CDtMultiSelectTreeViewItem foundTreeViewItem =
                    findSameParentAndHierarchyFocusableItem(DtFindDirection.Previous, i_canExpand);

                // With a previous sibling found, the result is that sibling's last focusable
                // direct child, descending only one level. If the sibling has no such child
                // (collapsed with expansion off, empty, or all children disabled), the sibling
                // itself is used. Example: siblings A and B, with A expanded over children A1 and
                // A2; Up from B gives A2.
                if (foundTreeViewItem != null)
                {
                    // 同一階層内から最後の子まで
                    result = foundTreeViewItem.getLastFocusableChild(i_canExpand, 0);
                    if (result == null)
                    {
                        // 一番最後が展開されない
                        result = foundTreeViewItem;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findPreviousFocusableItem",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Next方向に検索をします
        /// </summary>
        /// <param name="i_isSameHierarchyOnly">同一階層内を探すのか(false=階層を問わない)</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>見つかった階層、なし場合はnullを返す</returns>
        private ItemsControl findNextFocusableItem(bool i_isSameHierarchyOnly, bool i_canExpand)
        {
            ItemsControl result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findNextFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_isSameHierarchyOnly, i_canExpand);

                if (i_isSameHierarchyOnly)
                {
                    // 同一階層内だけを検索の場合
                    result = findSameHierarchyFocusableItem(DtFindDirection.Next, i_canExpand);
                    return result;
                }

                // 一番の子を検索
                result = getFocusableChild(0, i_canExpand);
                // Tree order for Down starts with this item's first child, and only index 0 is
                // tried, so a disabled first child skips straight to the siblings. Next comes the
                // next enabled sibling, and after that the parent's next sibling.
                if (result == null)
                {
                    // 一番最後が展開されない
                    result = findSameParentAndHierarchyFocusableItem(DtFindDirection.Next, i_canExpand);
                }

                // Only one level is climbed. From the last child of a parent that is itself a last
                // child, nothing is found and focus stays where it is.
                if (result == null)
                {
                    // 一番の子が展開されない
                    CDtMultiSelectTreeViewItem parentItem = ParentItemsControl as CDtMultiSelectTreeViewItem;
                    if (parentItem != null)
                    {
                        result = parentItem.findSameParentAndHierarchyFocusableItem(DtFindDirection.Next, i_canExpand);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findNextFocusableItem",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 同一階層総当りでFocus可能なものを検索する
        /// </summary>
        /// <param name="i_isSameHierarchyOnly">同一階層内を探すのか(false=階層を問わない)</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>見つかった階層、なし場合はnullを返す</returns>
        private CDtMultiSelectTreeViewItem findFirstFocusableItem(bool i_isSameHierarchyOnly, bool i_canExpand)
        {
            CDtMultiSelectTreeViewItem result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findFirstFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_isSameHierarchyOnly, i_canExpand);

                int hierarchicalDepth = 0;
                // hierarchicalDepth comes back as the number of levels between this item and the
                // root, 0 when this item is the root.
                CDtMultiSelectTreeViewItem rootItem = getRootItem(out hierarchicalDepth);
                // Without the restriction, Home goes to the topmost ancestor of this type. That is
                // the top of this item's own branch, not necessarily the first item of the whole
                // tree.
                if (i_isSameHierarchyOnly)
                {
                    // 同一階層内だけを検索の場合
                    int maxHierarchicalDepth = hierarchicalDepth - 1;
                    // Searching hierarchicalDepth - 1 levels below the root's children lands on
                    // this item's own depth. Example: for a grandchild (depth 2), this returns the
                    // first enabled grandchild of the root, trying the root's children from index
                    // 0 onwards. For the root itself the limit is -1, findFocusableChild returns
                    // null, and Ctrl+Home on a root moves nothing.
                    result = rootItem.findFocusableChild(0, DtFindDirection.Next, i_canExpand, maxHierarchicalDepth);
                    return result;
                }

                // 階層を問わず、ルートから検索した最初の階層
                result = rootItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findFirstFocusableItem", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 同一階層総当りでFocus可能なものの最終階層を検索する
        /// </summary>
        /// <param name="i_isSameHierarchyOnly">同一階層内を探すのか(false=階層を問わない)</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>見つかった階層、なし場合はnullを返す</returns>
        private CDtMultiSelectTreeViewItem findLastFocusableItem(bool i_isSameHierarchyOnly, bool i_canExpand)
        {
            CDtMultiSelectTreeViewItem result = null;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findLastFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_isSameHierarchyOnly, i_canExpand);

                int hierarchicalDepth = 0;
                CDtMultiSelectTreeViewItem rootItem = getRootItem(out hierarchicalDepth);
                if (i_isSameHierarchyOnly)
                {
                    // 同一階層内だけを検索の場合
                    if (0 < hierarchicalDepth)
                    {
                        int maxHierarchicalDepth = hierarchicalDepth - 1;
                        // Returns the last enabled descendant exactly as deep as this item,
                        // scanning the root's children from the last one backwards. A root item
                        // (depth 0) skips this and returns itself below.
                        result = rootItem.getLastFocusableChild(i_canExpand, maxHierarchicalDepth);

                    }
                    else
                    {
                        result = rootItem;
                    }
                    return result;
                }

                // 階層を問わず、ルートから最後の階層まで探す
                for (CDtMultiSelectTreeViewItem target = rootItem; target != null;)
                {
                    // Follows the chain of last focusable children down from the root until none
                    // is left, keeping the last non-null item. End passes canExpand true, so
                    // collapsed items on that chain are expanded along the way. Example: root R
                    // whose last child R3 has a last child R3b with no children gives R3b.
                    result = target;

                    target = target.getLastFocusableChild(i_canExpand, 0);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findLastFocusableItem", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 同一階層内でFocus可能なものを検索する
        /// </summary>
        /// <param name="i_findDirection">探索方向</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>同一階層内にFocus可能なものがあればこれを返す,見つからないとき、または、親が見つからないときはnull</returns>
        private CDtMultiSelectTreeViewItem findSameParentAndHierarchyFocusableItem(
                DtFindDirection i_findDirection, bool i_canExpand)
        {
            CDtMultiSelectTreeViewItem result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findSameParentAndHierarchyFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_findDirection, i_canExpand);

                // Only a parent of this same type counts. For a top-level item the result stays
                // null, so these searches treat it as having no siblings.
                CDtMultiSelectTreeViewItem parentItem = ParentItemsControl as CDtMultiSelectTreeViewItem;
                // The search starts one step past this item's position among the parent's children
                // and continues in the same direction, skipping disabled siblings. Example: for
                // this item at index 2, Previous tries index 1 and then 0. Running off either end
                // gives null.
                if (parentItem != null)
                {
                    // 親が存在する場合

                    int index = parentItem.ItemContainerGenerator.IndexFromContainer(this);

                    // 探す方向で検索位置を調整
                    if (i_findDirection.Equals(DtFindDirection.Previous))
                    {
                        index--;
                    }
                    else
                    {
                        index++;
                    }

                    // 目的の階層を検索
                    result = parentItem.findFocusableChild(index, i_findDirection, i_canExpand, 0);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findSameParentAndHierarchyFocusableItem", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 現在の階層から上位に向けて現在の階層と同一階層内でFocus可能なものを検索する
        /// </summary>
        /// <param name="i_findDirection">探索方向</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <returns>同一階層内にFocus可能なものがあればこれを返す,見つからないときはnull</returns>
        private CDtMultiSelectTreeViewItem findSameHierarchyFocusableItem(
                DtFindDirection i_findDirection, bool i_canExpand)
        {
            CDtMultiSelectTreeViewItem result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findSameHierarchyFocusableItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_findDirection, i_canExpand);

                CDtMultiSelectTreeViewItem parentItem = ParentItemsControl as CDtMultiSelectTreeViewItem;
                if (parentItem != null)
                {
                    // 親が存在する場合

                    // 同一階層内を検索する
                    result = findSameParentAndHierarchyFocusableItem(i_findDirection, i_canExpand);
                    // With no sibling found, the search moves into neighbouring branches. The
                    // parent's nearest item at its own depth is found recursively, and that item's
                    // first child (Next) or last child (Previous) is tried. If that branch yields
                    // nothing, the search carries on from that branch's item to the next one at
                    // the parent's depth, until none is left.
                    if (result == null)
                    {
                        // 階層を上がる
                        for (CDtMultiSelectTreeViewItem target = parentItem;
                            target != null; )
                        {
                            // 親が同一階層で操作可能な項目を探す
                            CDtMultiSelectTreeViewItem parentTreeViewItem =
                                target.findSameHierarchyFocusableItem(i_findDirection, i_canExpand);

                            if (parentTreeViewItem != null)
                            {
                                int startIndex = 0;
                                int length = parentTreeViewItem.Items.Count;
                                
                                // 探す方向で検索位置を調整
                                if (i_findDirection.Equals(DtFindDirection.Previous))
                                {
                                    // Previous starts at the last child. For an empty branch this
                                    // is -1, and findFocusableChild returns null.
                                    startIndex = length - 1;
                                }

                                // 目的の階層を検索
                                result = parentTreeViewItem.findFocusableChild(
                                    startIndex, i_findDirection, i_canExpand, 0);
                            }

                            // Example for Next: parent P1 has no sibling after this item, and P1's
                            // next item P2 is collapsed with expansion off. Every child of P2 then
                            // fails, so target becomes P2 and the next pass tries the first child
                            // of P3.
                            if (result != null)
                            {
                                break;
                            }
                            else
                            {
                                // なければ階層を上がる
                                target = parentTreeViewItem;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findSameHierarchyFocusableItem", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定したインデックスから起点にしてFoucus可能な階層を探します
        /// </summary>
        /// <param name="i_startIndex">起点</param>
        /// <param name="i_findDirection">探索方向</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <param name="i_hierarchicalDepth">通常は0だが、同一階層内を検索する場合はその階層数</param>
        /// <returns></returns>
        private CDtMultiSelectTreeViewItem findFocusableChild(
            int i_startIndex, DtFindDirection i_findDirection, bool i_canExpand, int i_hierarchicalDepth)
        {
            CDtMultiSelectTreeViewItem result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.findFocusableChild",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_startIndex, i_findDirection, i_canExpand, i_hierarchicalDepth);

                // A negative depth limit finds nothing. This is how a restricted Home on a root
                // item ends with null.
                if (0 <= i_hierarchicalDepth)
                {
                    int count = Items.Count;
                    // The loop keeps to indices 0 through Items.Count - 1. A start index outside
                    // that range, such as -1 for an empty item, returns null at once.
                    for (int index = i_startIndex; 0 <= index && index < count;)
                    {
                        // Focus可能な子を取得
                        CDtMultiSelectTreeViewItem child = getFocusableChild(index, i_canExpand);
                        // With a depth limit, the child is only a waypoint. The search descends
                        // into it from its first or last child with the limit lowered by one, and
                        // the child is replaced by what that finds, possibly null. Depth 0 returns
                        // a direct child; depth 1 returns a grandchild.
                        if (child != null && 0 < i_hierarchicalDepth)
                        {
                            // 階層制限が設定されている場合

                            int childIndex = 0;

                            // 探す方向で検索位置を調整
                            if (i_findDirection.Equals(DtFindDirection.Previous))
                            {
                                childIndex = child.Items.Count - 1;
                            }

                            // 目的の階層を検索
                            child = child.findFocusableChild(
                                childIndex, i_findDirection, i_canExpand, i_hierarchicalDepth - 1);
                        }

                        if (child != null)
                        {
                            // 見つかったら終了
                            result = child;
                            break;
                        }

                        // 探す方向で検索位置を調整
                        if (i_findDirection.Equals(DtFindDirection.Previous))
                        {
                            index--;
                        }
                        else
                        {
                            index++;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.findFocusableChild", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ルートの階層情報を取得する
        /// </summary>
        /// <param name="o_hierarchicalCount">階層数</param>
        /// <returns>一番上の階層情報</returns>
        private CDtMultiSelectTreeViewItem getRootItem(out int o_hierarchicalCount)
        {
            CDtMultiSelectTreeViewItem result = null;
            // Starts at -1 so that visiting this item alone gives 0 for a root, 1 for its child,
            // and so on.
            o_hierarchicalCount = -1;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.getRootItem", "Argument1 = {0}", o_hierarchicalCount);

                // Climbs through ParentItemsControl while the parent is this same type; a parent
                // of any other type, or null, ends the walk. The result is never null, because
                // this item is the first one visited.
                for (CDtMultiSelectTreeViewItem target = this;
                    target != null; target = target.ParentItemsControl as CDtMultiSelectTreeViewItem)
                {
                        result = target;
                        ++o_hierarchicalCount;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.getRootItem", 
                    "Return = {0} : Result1 = {1}", result, o_hierarchicalCount);
            }

            return result;
        }
        
        /// <summary>
        /// 一番最後のFocus可能な子を探す
        /// </summary>
        /// <param name="i_canExpand">trueの場合はExpand可能なものに対して子を展開して検索を行う</param>
        /// <param name="i_hierarchicalDepth">通常は0だが、同一階層内を検索する場合はその階層数</param>
        /// <returns></returns>
        private CDtMultiSelectTreeViewItem getLastFocusableChild(bool i_canExpand, int i_hierarchicalDepth)
        {
            CDtMultiSelectTreeViewItem result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.getLastFocusableChild",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_canExpand, i_hierarchicalDepth);

                // For an empty item the index is -1 and the search returns null.
                int index = Items.Count - 1;
                result = findFocusableChild(index, DtFindDirection.Previous, i_canExpand, i_hierarchicalDepth);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.getLastFocusableChild", "Return = {0}", result);
            }

            return result;
        }
        
        /// <summary>
        /// 指定したインデックスから起点にしてFoucus可能な階層を探します
        /// </summary>
        /// <param name="i_index">起点</param>
        /// <param name="i_canExpand">trueの場合はExpand可能なものを取得する</param>
        /// <returns></returns>
        private CDtMultiSelectTreeViewItem getFocusableChild(int i_index, bool i_canExpand)
        {
            CDtMultiSelectTreeViewItem result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMultiSelectTreeViewItem.getFocusableChild",
                    "Argument1 = {0} : Argument2 = {1}", i_index, i_canExpand);

                // 子を表示できるか
                // HasItemのみを用いるとLoadする前なのでうまく判定できないのでIsExpandedで判断する
                bool isCanDisplayChild = false;

                // Children count only when this item is enabled and has items. A collapsed item is
                // expanded here when i_canExpand is true, and it stays expanded after the search.
                if (IsEnabled && HasItems)
                {
                    if (IsExpanded)
                    {
                        // 展開されているか
                        isCanDisplayChild = true;
                    }
                    else
                    {
                        // UpdateLayout runs right after expanding so the child containers exist
                        // before ContainerFromIndex asks for them; otherwise the lookup below
                        // could find none.
                        if (i_canExpand)
                        {
                            // Expandが可能な条件が指定されている場合
                            IsExpanded = true;

                            // 展開
                            UpdateLayout();
                            isCanDisplayChild = true;
                        }
                    }
                }

                // An out-of-range index, a container that is not generated or not of this type,
                // and a disabled child all give null.
                if (isCanDisplayChild && 0 <= i_index && i_index < Items.Count)
                {
                    // 返却前に有効なものであるかチェック
                    CDtMultiSelectTreeViewItem child = 
                        ItemContainerGenerator.ContainerFromIndex(i_index) as CDtMultiSelectTreeViewItem;

                    if (child != null)
                    {
                        if (child.IsEnabled)
                        {
                            result = child;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMultiSelectTreeViewItem.getFocusableChild", "Return = {0}", result);
            }

            return result;
        }

        #endregion 検索

        #region 各コンテナを作成するメソッド

        /// <summary>
        /// TreeViewItemを作成する
        /// </summary>
        /// <returns>作成したTreeViewItem</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            DependencyObject treeViewItem = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // Every child container is this same type, so the commands, the navigation and the
                // ParentItemsControl link apply at every depth.
                treeViewItem = new CDtMultiSelectTreeViewItem();
                return treeViewItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", treeViewItem);
            }
        }

        /// <summary>
        /// TreeViewItemか調べる
        /// </summary>
        /// <param name="item">任意の参照</param>
        /// <returns>TreeItemに変換できればtrue,でなければfalse</returns>
        protected override bool IsItemItsOwnContainerOverride(Object item)
        {
            // Items that already are this type are used as their own containers instead of being
            // wrapped.
            bool isDtTreeViewItem = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", item);

                // 自身による
                isDtTreeViewItem = item is CDtMultiSelectTreeViewItem;

                return isDtTreeViewItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", isDtTreeViewItem);
            }
        }
        #endregion

        #region オーバーライド

        /// <summary>
        /// アイテムコンテナにアイテムをセットする
        /// この時点で作られたアイテムにTreeViewor自信を保持させる
        /// </summary>
        /// <param name="element">アイテム</param>
        /// <param name="item">保持させるアイテムビュー</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, Object item)
        {
            // Records this item as the child's parent before the base preparation runs. The search
            // methods depend on this link, and a container of another type gets none.
            CDtMultiSelectTreeViewItem treeViewItem = element as CDtMultiSelectTreeViewItem;
            if (treeViewItem != null)
            {
                // 自身をItemsControlにセット
                treeViewItem.ParentItemsControl = this;
            }

            base.PrepareContainerForItemOverride(element, item);
        }
        #endregion

        #region 選択コマンド実行関数
        
        /// <summary>
        /// 選択コマンド実行
        /// </summary>
        protected virtual void ExecuteSelectingCommand()
        {
            // Parameterless variant: CanExecute and Execute both receive null, with no DataContext
            // or modifier information. Within this class it is called only from the keyboard-focus
            // handler, when Ctrl is held without Shift.
            if (SelectingCommand != null && SelectingCommand.CanExecute(null))
            {
                SelectingCommand.Execute(null);
            }
        }
        
        /// <summary>
        /// 選択コマンド実行
        /// </summary>
        /// <param name="i_modifierKeys">押下キー</param>
        protected virtual void ExecuteSelectingCommand(ModifierKeys i_modifierKeys)
        {
            if (SelectingCommand != null)
            {
                // The parameter pairs this item's DataContext with the modifier keys. The same
                // object goes to CanExecute and Execute, so the command receives both the item
                // data and how it was selected.
                var param = new Tuple<Object, ModifierKeys>(DataContext, i_modifierKeys);
                if (SelectingCommand.CanExecute(param))
                {
                    SelectingCommand.Execute(param);
                }
            }
        }

        #endregion
        
        #region 名称変更コマンド実行関数

        /// <summary>
        /// 名称変更コマンド実行
        /// </summary>
        protected virtual void ExecuteBeginEditNameCommand()
        {
            // Called from the rename timer's tick; CanExecute and Execute both receive null.
            if (BeginEditNameCommand != null && BeginEditNameCommand.CanExecute(null))
            {
                BeginEditNameCommand.Execute(null);
            }
        }

        #endregion
        
        #region マウス・キーボード操作関連

        /// <summary>
        /// OnMouseLeftButtonDownのオーバーライド
        /// </summary>
        /// <param name="e">パラメータ</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                // A null argument is rejected before any state changes, and the finally block
                // still logs the end.
                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                // フォーカス設定
                Keyboard.Focus(this);

                // Focus is taken before the base handler runs, and IsSelected is read only after
                // both. The test below therefore sees whatever selection state they left.
                base.OnMouseLeftButtonDown(e);

                if (e.ClickCount == 1)
                {
                    //　シングルクリック

                    if (!IsSelected)
                    {
                        // 未選択時のみ選択コマンド実行
                        ExecuteSelectingCommand(Keyboard.Modifiers);
                        // Tells button-up that selection already happened on this press, so it
                        // neither selects again nor starts the rename timer. A second click leaves
                        // this flag alone, so a whole double click keeps the value set by its
                        // first press.
                        m_isOnMouseLeftButtonDownSelected = true;
                    }
                    else
                    {
                        // On an item that is already selected, selection is left to button-up,
                        // which is where the rename timer can start. A second click of a double
                        // click stops that timer and sets m_isDoubleClicked, so the following
                        // button-up does not restart it.
                        m_isOnMouseLeftButtonDownSelected = false;
                    }
                }
                else if (e.ClickCount == 2)
                {
                    // ダブルクリック
                    if (m_changeNameCmdExecuteTimer != null && m_changeNameCmdExecuteTimer.IsEnabled)
                    {
                        // 起動中のタイマーを止める
                        m_changeNameCmdExecuteTimer.Stop();
                    }

                    // ダブルクリックフラグをオン
                    m_isDoubleClicked = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OnMouseLeftButtonUpのオーバーライド
        /// </summary>
        /// <param name="e">パラメータ</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                // Runs only when the matching press did not select. The command then runs with the
                // modifiers held at release, which may change IsSelected.
                if (!m_isOnMouseLeftButtonDownSelected)
                {
                    ExecuteSelectingCommand(Keyboard.Modifiers);

                    // The rename timer starts only if the item is selected after that command,
                    // this release does not end a double click, and Shift is up. Example: click an
                    // already selected item once, and if no second click follows within the
                    // interval, the tick begins renaming.
                    if (IsSelected && !m_isDoubleClicked && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // 選択状態になっているときはダブルクリックでない場合は名称変更タイマー起動
                        if (m_changeNameCmdExecuteTimer == null)
                        {
                            // Created once and reused, so the tick handler is attached once. The
                            // interval is fixed at creation to the system double-click time plus
                            // CHANGE_NAME_TIMER_INTERVAL_OFFSET milliseconds. A 500 ms
                            // double-click time gives 600 ms, so the second click of a double
                            // click lands before the tick and stops it.
                            m_changeNameCmdExecuteTimer =
                                new DispatcherTimer(DispatcherPriority.Normal);
                            m_changeNameCmdExecuteTimer.Tick += changeNameCmdExecuteTimerTickEventHandler;

                            // ダブルクリック間隔から算出
                            TimeSpan changeNameCmdExecuteInterval = new TimeSpan(
                                0, 0, 0, 0,
                                System.Windows.Forms.SystemInformation.DoubleClickTime + CHANGE_NAME_TIMER_INTERVAL_OFFSET);

                            // タイマー間隔設定
                            m_changeNameCmdExecuteTimer.Interval = changeNameCmdExecuteInterval;
                        }

                        // タイマー起動
                        m_changeNameCmdExecuteTimer.Start();
                    }
                }

                // ダブルクリックフラグをオフ
                m_isDoubleClicked = false;

                // Every release is marked handled, whether or not anything ran, and the base
                // handler is not called. The double-click flag was cleared just above, so it only
                // affects the release that ends a double click.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }        

        /// <summary>
        /// OnMouseRightButtonDownのオーバーライド
        /// </summary>
        /// <param name="e">パラメータ</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                // フォーカス設定
                Keyboard.Focus(this);

                // With Ctrl or Shift held, a right press neither selects nor is marked handled, so
                // the selection stays as it is and the event keeps routing.
                if (((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                    && ((Keyboard.Modifiers & ModifierKeys.Shift) == 0))
                {
                    // シフトキー及びコントロールキー共に押下されていない場合は
                    // 選択されていない場合のみ選択コマンド実行
                    if (!IsSelected)
                    {
                        ExecuteSelectingCommand(Keyboard.Modifiers);
                    }

                    e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OnKeyDown
        /// </summary>
        /// <param name="e">パラメータ</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                // An event that something else already handled is left alone entirely, base
                // handler included.
                if (!e.Handled)
                {
                    // With Alt held, the navigation block is skipped and the key goes straight to
                    // the base handler below.
                    if ((Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt)
                    {
                        // Altが押されていない
                        bool isHandledKey = false;
                        // Keys are tested by their current state rather than by e.Key, in the
                        // order Home, End, Up, Down, Left, Right. If several are down, the first
                        // of these wins.
                        ItemsControl nextFocus = null;

                        #region パネル間のフォーカス移動キー動作
                        // Key.Home - パネル内の一番上のツリーの項目までフォーカスを移動
                        // Key.End - パネル内の一番下のツリーの項目までフォーカスを移動
                        // Key.Down/Key.Up - Expand次の子のフォーカス(Expandしているか問わず親の次までフォーカスを移動
                        // Key.Right/Key.Left - コントロールキーを押しながら左右キーでフォーカスラインの横の移動

                        // パネル間のフォーカス移動キー、Key.Home, Key.End
                        if ((Keyboard.GetKeyStates(Key.Home) & KeyStates.Down) == KeyStates.Down)
                        {
                            // 一番上のフォーカス解決(同一階層内、Expandあり)
                            if (isControlOrShiftKeyDown())
                            {
                                nextFocus = findFirstFocusableItem(true, true);
                            }
                            else
                            {
                                nextFocus = findFirstFocusableItem(false, true);
                            }

                            // Home, End, Up and Down are marked handled even when no target is
                            // found, so the base handler never receives them.
                            isHandledKey = true;
                        }
                        else
                        if ((Keyboard.GetKeyStates(Key.End) & KeyStates.Down) == KeyStates.Down)
                        {
                            // 一番下のフォーカス解決(同一階層内、Expandあり)
                            if (isControlOrShiftKeyDown())
                            {
                                nextFocus = findLastFocusableItem(true, true);
                            }
                            else
                            {
                                nextFocus = findLastFocusableItem(false, true);
                            }

                            isHandledKey = true;
                        }

                        // Key.Down/Key.Up
                        else
                        if ((Keyboard.GetKeyStates(Key.Up) & KeyStates.Down) == KeyStates.Down)
                        {
                            // 前のフォーカス解決(階層を問わず、Expand不可)  
                            if (isControlOrShiftKeyDown())
                            {
                                // With Ctrl or Shift, Up stays at this item's depth and may expand
                                // collapsed items to reach one. Plain Up follows tree order
                                // without expanding anything.
                                nextFocus = findPreviousFocusableItem(true, true);
                            }
                            else
                            {
                                nextFocus = findPreviousFocusableItem(false, false);
                            }

                            isHandledKey = true;
                        }
                        else
                        if ((Keyboard.GetKeyStates(Key.Down) & KeyStates.Down) == KeyStates.Down)
                        {
                            // 次のフォーカス解決(階層を問わず、Expand不可)  
                            if (isControlOrShiftKeyDown())
                            {
                                nextFocus = findNextFocusableItem(true, true);
                            }
                            else
                            {
                                // Plain Down enters only children that are already expanded.
                                nextFocus = findNextFocusableItem(false, false);
                            }

                            isHandledKey = true;
                        }

                        // Ctrl + Key.Right Or Left
                        else
                        if ((Keyboard.GetKeyStates(Key.Left) & KeyStates.Down) == KeyStates.Down)
                        {
                            // ScrollViewerを左移動
                            if (isControlOrShiftKeyDown())
                            {
                                // Ctrl or Shift with Left or Right scrolls the nearest
                                // ScrollViewer above this item by one line, without moving focus.
                                // The key counts as handled even when no ScrollViewer is found.
                                ScrollViewer sc = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<ScrollViewer>(this);
                                if (sc != null)
                                {
                                        sc.LineLeft();
                                }
                                isHandledKey = true;
                            }
                        }
                        else
                        if ((Keyboard.GetKeyStates(Key.Right) & KeyStates.Down) == KeyStates.Down)
                        {
                            if (isControlOrShiftKeyDown())
                            {
                                // ScrollViewerを右移動
                                ScrollViewer sc = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<ScrollViewer>(this);
                                if (sc != null)
                                {
                                        sc.LineRight();
                                }
                                    
                                isHandledKey = true;
                            }
                        }
                        else
                        {
                            // 何もしない
                        }

                        // 解決したフォーカスがあればウィンドウフォーカスを変える
                        if (nextFocus != null)
                        {
                            // フォーカス入替
                            nextFocus.Focus();
                        }

                        // Focus has already moved by this point. When the target is an item of
                        // this type, its keyboard-focus handler runs the selecting command,
                        // because the navigation key is still down. Plain Left and Right leave
                        // isHandledKey false, so they reach the base handler below like every
                        // other unhandled key.
                        e.Handled = isHandledKey;
                        #endregion パネル間のフォーカス移動キー動作
                    }
                    
                    // 上位に通知
                    if (!e.Handled)
                    {
                        base.OnKeyDown(e);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gotキーボードフォーカスのオーバーライド
        /// (コントロールキーを押しながらツリーを選択中に左右キーを押すと消失するための対応)
        /// </summary>
        /// <param name="e">パラメータ</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                // A null argument just returns, whereas the mouse handlers throw.
                if (e == null)
                {
                    return;
                }

                // Only focus that arrives while a navigation key is held runs selection, which
                // ties selection to the focus moves made in OnKeyDown. Without such a key down,
                // this handler does nothing.
                if ((Keyboard.GetKeyStates(Key.Left) & KeyStates.Down) == KeyStates.Down ||
                   (Keyboard.GetKeyStates(Key.Up) & KeyStates.Down) == KeyStates.Down ||
                   (Keyboard.GetKeyStates(Key.Right) & KeyStates.Down) == KeyStates.Down ||
                   (Keyboard.GetKeyStates(Key.Down) & KeyStates.Down) == KeyStates.Down ||
                   (Keyboard.GetKeyStates(Key.Home) & KeyStates.Down) == KeyStates.Down ||
                   (Keyboard.GetKeyStates(Key.End) & KeyStates.Down) == KeyStates.Down)                    
                {
                    // Ctrl alone uses the parameterless call, which passes null. Any other
                    // combination, no modifiers included, passes the DataContext and the
                    // modifiers.
                    if (CDtUIUtility.IsCtrlKeyDown() && !CDtUIUtility.IsShiftKeyDown())
                    {
                        ExecuteSelectingCommand();
                    }
                    else
                    {
                        ExecuteSelectingCommand(Keyboard.Modifiers);
                    }

                    // The event is marked handled only in this branch, and the base handler is not
                    // called in either case.
                    e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// 選択属性外れたタイミング
        /// </summary>
        /// <param name="e">オブジェクトルーティンイベントパラメータ</param>
        protected override void OnUnselected(RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                // Losing selection stops a pending rename timer, so the delayed rename is
                // cancelled for this item.
                if (m_changeNameCmdExecuteTimer != null && m_changeNameCmdExecuteTimer.IsEnabled)
                {
                    // 起動中のタイマーを止める
                    m_changeNameCmdExecuteTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown unchanged.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }        

        /// <summary>
        /// 親のItemsControl プロパティ
        /// </summary>
        protected ItemsControl ParentItemsControl
        {
            get
            {
                // Set by the parent item's PrepareContainerForItemOverride and null before that.
                // The searches treat a null parent, or a parent of another type, as the top of the
                // tree.
                return m_parentItemsControl;
            }
            set
            {
                if (m_parentItemsControl == value)
                {
                    ///何もしない
                }
                else
                {
                    m_parentItemsControl = value;
                }
            }
        }

        /// <summary>
        /// 名称変更コマンド実行クリック時イベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void changeNameCmdExecuteTimerTickEventHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                if (m_changeNameCmdExecuteTimer == null)
                {
                    throw new InvalidOperationException("m_changeNameCmdExecuteTimerがnullです");
                }

                // Stopping first makes the timer one-shot, so each qualifying release yields at
                // most one tick.
                m_changeNameCmdExecuteTimer.Stop();

                // Renaming starts only if this item still has keyboard focus when the interval
                // ends.
                if (IsKeyboardFocused)
                {
                    // フォーカス中の項目のみリネームに入る
                    ExecuteBeginEditNameCommand();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion メソッド
    }
}
