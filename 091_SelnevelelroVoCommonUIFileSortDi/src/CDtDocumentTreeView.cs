/*
 * Provides the document tree of the file sort dialog: chapter items (TierCount 1) with file items
 * (TierCount 2) beneath them, reordered by dragging or fed by files dropped from outside. A left
 * press on a tree item records its screen position. A later mouse move past the system drag
 * distance starts DoDragDrop with the single selected item. While the drag is over the tree,
 * OnPreviewDragOver asks getDestinationItemObject, which hit-tests through
 * getDestinationItemFromMousePos, for a target and an above/below flag, and setInsertMark draws a
 * line adorner there. OnDrop turns the same target into an insert index and raises
 * DropCompletedHandler, or builds import arguments with createImportFileEventArgs and raises
 * ImportFileHandler. The adorner layer is captured on Loaded and must exist before any insert mark
 * is set or cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// ドキュメントツリークラス
    /// </summary>
    internal class CDtDocumentTreeView : CDtMultiSelectTreeView
    {
        /// <summary>左クリック時の座標位置</summary>
        private Point m_mouseLeftClickPosition = CDtDialogConstants.DEFAULT_POINT;

        /// <summary>Adorner</summary>
        private AdornerLayer m_adornerLayer;

        /// <summary>マウス左ボタン押下フラグ</summary>
        private Boolean m_isMouseLeftDown;

        /// <summary>現在のドロップ先候補の情報</summary>
        private CDtDestinationInformation m_destinationItemObject;

        /// <summary>
        /// ドロップ完了イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDropCompletedEventArgs> DropCompletedHandler;

        /// <summary>
        /// インポートを行ったことをオーナに通知するイベントハンドラ
        /// </summary>
        public event EventHandler<CDtImportFileEventArgs> ImportFileHandler;

        /// <summary>
        /// ドラッグ開始フラグプロパティ
        /// </summary>
        public Boolean IsDragStart
        {
            // OnPreviewMouseMove sets this to true while it decides whether to start a drag, and
            // resets it in its finally block, so it is true only during that handler's own run,
            // including the blocking DoDragDrop call.
            get;
            set;
        }

        /// <summary>
        /// オーナーウィンドウ
        /// </summary>
        public static Window ownerWindow
        {
            // This static window is shared by every instance. It is passed to
            // CDtCooperationOutlook.checkOutlook when a drop carries the "RenPrivateSourceFolder"
            // format. It is separate from the instance's OwnerWindow, which supplies the tree data
            // elsewhere.
            get;
            set;
        }

        /// <summary>
        /// 章ツリー要素
        /// </summary>
        private readonly int TIRE_COUNT_CAPTER = 1;

        /// <summary>
        /// ファイルツリー要素
        /// </summary>
        private readonly int TIRE_COUNT_FILE = 2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDocumentTreeView()
        {
            // The adorner layer can only be found once the control is in the visual tree, so it is
            // fetched on Loaded. setInsertMark and UnsetInsertMark use m_adornerLayer without a
            // null check, so they fail if called before this handler has run.
            Loaded += loadedHandler;
        }

        /// <summary>
        /// 論理ツリーから指定したアイテムの要素を探し物理ツリーから取得する
        /// </summary>
        /// <param name="i_parentContainer">親コントロール</param>
        /// <param name="i_item">アイテム，ISearchable</param>
        /// <returns>アイテムに対応するコントロール</returns>
        private static DependencyObject localContainerFromItem(ItemsControl i_parentContainer, Object i_item)
        {
            // The search is depth-first over the item containers that have been generated. It
            // returns null when either argument is null or no match is found, so callers must
            // treat null as "not currently realized" as well as "absent".
            DependencyObject foundContainer = null;

            if (null == i_parentContainer)
            {
                return foundContainer;
            }

            if (null == i_item)
            {
                return foundContainer;
            }

            foreach (Object item in i_parentContainer.Items)
            {
                // ContainerFromItem returns null for an item whose container has not been
                // generated, for example under a collapsed branch that was never expanded. That
                // container then fails the TreeViewItem cast below and is skipped.
                DependencyObject container = i_parentContainer.ItemContainerGenerator.ContainerFromItem(item);

                // Items match by reference. An item matches either as the data item itself or, at
                // the next check, as the Header of a TreeViewItem that was added directly.
                if (item == i_item)
                {
                    foundContainer = container;
                    break;
                }

                TreeViewItem parentTreeViewItem = container as TreeViewItem;
                if (null != parentTreeViewItem)
                {
                    if (parentTreeViewItem.Header == i_item)
                    {
                        foundContainer = container;
                        break;
                    }

                    // The search descends only into containers whose children have already been
                    // generated. Items under a never-expanded node can therefore not be found, and
                    // the caller receives null for them.
                    if (0 < parentTreeViewItem.Items.Count &&
                        System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated == parentTreeViewItem.ItemContainerGenerator.Status)
                    {
                        DependencyObject descendantContainer
                            = localContainerFromItem(parentTreeViewItem, i_item);
                        if (null != descendantContainer)
                        {
                            foundContainer = descendantContainer;
                            break;
                        }
                    }
                }
            }
            return foundContainer;
        }

        /// <summary>
        /// Nullチェック
        /// </summary>
        /// <param name="i_selectingItem">チェック対象アイテム</param>
        /// <param name="isCtrlKeyDown">Ctrlキーの押下状態</param>
        public void SelectingItem(Object i_selectingItem, Boolean isCtrlKeyDown)
        {
            // A null item is ignored. Otherwise the choice between the base class's Ctrl-toggle
            // handling and plain single selection is made purely by the flag passed in, not by the
            // live keyboard state.
            if (null == i_selectingItem)
            {
                return;
            }

            if (true == isCtrlKeyDown)
            {
                SelectingItemOnCtrlKeyDown(i_selectingItem);
            }
            else
            {
                SelectingItemOnNoneKeyDown(i_selectingItem);
            }
        }

        /// <summary>
        /// ツリーのAdorderで描かれたものを消す
        /// </summary>
        public void UnsetInsertMark()
        {
            // Passing nulls makes setInsertMark only strip the existing adorners without adding a
            // new one.
            setInsertMark(null, null, false);
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="i_sender">Load対象</param>
        /// <param name="io_args">イベントパラメータ</param>
        private void loadedHandler(Object i_sender, RoutedEventArgs io_args)
        {
            // The layer is stored once and reused for every add and remove of the insert mark
            // during later drags.
            m_adornerLayer = AdornerLayer.GetAdornerLayer(this);
        }

        /// <summary>
        /// ツリーが上下をはみ出たときにオートスクロールをする
        /// </summary>
        /// <param name="i_mousePosition">マウスのポインタのX,Y座標</param>
        private void scrollAuto(Point i_mousePosition)
        {
            // ツリー上のスクロールビューワを取得
            ScrollViewer elroVoScrollViewer = CDtControlUtilities.FindVisualChild(this, typeof(ScrollViewer)) as ScrollViewer;
            // Nothing scrolls if the tree has no ScrollViewer in its visual tree. Otherwise a
            // pointer within 15 pixels of an edge scrolls one line toward that edge: with
            // ViewportHeight 300 and Y 290, 300 - 290 = 10 < 15, so LineDown runs. One line
            // scrolls per DragOver event, so the scroll speed follows the rate of those events.
            if (null != elroVoScrollViewer)
            {
                // 縦方向のスクロール判定
                if (i_mousePosition.Y < 15)
                {
                    // ドラッグ箇所がツリー表示範囲の上側で15ピクセル以内にある場合は上に
                    elroVoScrollViewer.LineUp();
                }
                else if (15 > (elroVoScrollViewer.ViewportHeight - i_mousePosition.Y))
                {
                    // ドラッグ箇所がツリー表示範囲の下側で15ピクセル以内にある場合は下に
                    elroVoScrollViewer.LineDown();
                }

                // 横方向のスクロール判定
                if (i_mousePosition.X < 15)
                {
                    // ドラッグ箇所がツリー表示範囲の左側で15ピクセル以内にある場合は左に
                    elroVoScrollViewer.LineLeft();
                }
                else if (15 > (elroVoScrollViewer.ViewportWidth - i_mousePosition.X))
                {
                    // ドラッグ箇所がツリー表示範囲の右側で15ピクセル以内にある場合は右に
                    elroVoScrollViewer.LineRight();
                }
            }
        }

        /// <summary>
        ///  ツィリー外にいるかを判定する
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        /// <returns>判定結果</returns>
        private Boolean outsideTreeAreaHitTest(DragEventArgs i_args)
        {
            // The result is false for a null argument or when no ScrollViewer is found, so those
            // cases count as inside the tree.
            Boolean _result = false;

            if (null == i_args)
            {
                return _result;
            }

            // The pointer counts as outside only when it lies below the ScrollViewer's
            // DesiredSize.Height, which is the space under the last laid-out row. Pointers to the
            // left or right are not tested.
            Point _location = i_args.GetPosition(this);
            ScrollViewer _sc = CDtControlUtilities.FindVisualChild(this, typeof(ScrollViewer)) as ScrollViewer;
            if (null != _sc)
            {
                // 要素下部のスペースより下回っている場合
                if (_sc.DesiredSize.Height < _location.Y)
                {
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// ドラッグ操作の座標位置から、処理対象候補となるDataContextを返す。
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        /// <param name="i_bDragOver">ドラッグオーバー時にTrue、ドロップ時にFalseを指定する</param>
        /// <returns>処理対象候補のDataContext</returns>
        private CDtDestinationInformation getDestinationItemObject(DragEventArgs i_args, Boolean i_bDragOver)
        {
            // The method has three distinct results. A null return means the drop is refused. An
            // info object with a null DestinationItemObject means there is no specific target. A
            // filled info gives the target and whether to insert above it. Callers tell these
            // apart: OnPreviewDragOver still allows Move for the empty info but clears the mark.
            CDtDestinationInformation _info = null;
            try
            {
                // A null argument returns null, the same result as a refused drop.
                if (null == i_args)
                {
                    return _info;
                }

                // A fresh object is created on every call. Any path below that does not assign a
                // target returns it with DestinationItemObject null and IsUp false.
                _info = new CDtDestinationInformation();

                // ツィリー表示範囲内で発生したら
                if (!outsideTreeAreaHitTest(i_args))
                {
                    // If the pointer hits nothing, for example on the tree's own chrome, the empty
                    // info from above is returned unchanged.
                    if (null != InputHitTest(i_args.GetPosition(this)))
                    {
                        // When the data is importable external content, the search below considers
                        // only chapters. External files can only be placed relative to chapters.
                        Boolean _chapterSearchFlag = CDtDataImportUtility.canDragDrop(i_args.Data);
                        // マウスポインタの座標位置から処理対象候補のTreeViewItemのDataContextを取得する
                        _info = getDestinationItemFromMousePos(i_args, _chapterSearchFlag);

                        // Only internal tree moves are validated here. External imports keep
                        // whatever target the mouse search produced.
                        if (i_args.Data.GetDataPresent(typeof(CDtMultiSelectTreeViewItemData)))
                        {
                            // 処理対象候補のDataContextがツリー要素か判定する。
                            CDtMultiSelectTreeViewItemData _compareItem = _info.DestinationItemObject as CDtMultiSelectTreeViewItemData;
                            if (null != _compareItem)
                            {
                                // 移動対象がファイルアイテムの場合
                                CDtMultiSelectTreeViewItemData _moveTargetItem = i_args.Data.GetData(typeof(CDtMultiSelectTreeViewItemData)) as CDtMultiSelectTreeViewItemData;
                                // A dragged file may only stay inside its own chapter. A file
                                // target in another chapter is refused. A chapter other than the
                                // file's parent is refused. Hovering over its own parent chapter
                                // is turned into "above that chapter's first file".
                                if (null != _moveTargetItem && TIRE_COUNT_FILE == _moveTargetItem.TierCount)
                                {
                                    // 処理対象候補のDataContextを取得する
                                    if (TIRE_COUNT_FILE == _compareItem.TierCount)
                                    {
                                        // 移動対象と比較対象の親アイテムが同じか判定
                                        if (_moveTargetItem.Parent != _compareItem.Parent)
                                        {
                                            // Setting the result to null refuses the drop, so the
                                            // drag shows no-drop and the mark is cleared.
                                            _info = null;
                                        }
                                    }
                                    else if (_moveTargetItem.Parent != _compareItem)
                                    {
                                        // 移動対象の親以外の章データ上にある場合は無効とする。
                                        _info = null;
                                    }
                                    else
                                    {
                                        // 移動対象の親の章データ上にある場合は先頭ファイルの上とする
                                        _info.DestinationItemObject = _compareItem.Children[0];
                                        // Targeting Children[0] with IsUp set means the file is
                                        // inserted before the current first file. This assumes the
                                        // parent chapter has at least one child, which it does
                                        // since the dragged file is among them.
                                        _info.IsUp = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // ツィリー範囲外にマウスポインタがあれば最終の章と比較する
                    ObservableCollection<CDtMultiSelectTreeViewItemData> _tree = OwnerWindow.TreeViewData.RootItems;
                    // Below the last row, the last root chapter serves as the comparison point.
                    // With no root items the empty info is returned.
                    if (null != _tree && 0 < _tree.Count)
                    {
                        // 処理対象候補のDataContextを取得する
                        CDtMultiSelectTreeViewItemData _compareChapter = _tree[_tree.Count - 1];
                        // External import data below the tree goes to the last chapter as a whole.
                        if (CDtDataImportUtility.canDragDrop(i_args.Data))
                        {
                            // ドラッグ＆ドロップされたデータからインポート対象を判別する
                            _info.DestinationItemObject = _compareChapter;
                        }
                        else
                        {
                            // ドラッグ＆ドロップされたデータからインポート対象を判別する
                            CDtMultiSelectTreeViewItemData _importTarget = i_args.Data.GetData(typeof(CDtMultiSelectTreeViewItemData)) as CDtMultiSelectTreeViewItemData;
                            // For an internal chapter drag, the target becomes the last chapter. A
                            // file drag is accepted only if that file already belongs to the last
                            // chapter.
                            if (null != _importTarget)
                            {
                                if (TIRE_COUNT_CAPTER == _importTarget.TierCount)
                                {
                                    _info.DestinationItemObject = _compareChapter;
                                }
                                else if (TIRE_COUNT_FILE == _importTarget.TierCount)
                                {
                                    // 移動対象と比較対象の親アイテムが同じか判定
                                    if (_importTarget.Parent != _compareChapter)
                                    {
                                        // Returning null here refuses a file from any other
                                        // chapter being dropped below the tree.
                                        return null;
                                    }

                                    // While hovering over a collapsed last chapter, the chapter
                                    // row itself is marked. Otherwise, including at drop time, the
                                    // target is the last file of that chapter. A chapter with no
                                    // files refuses the drop.
                                    if (i_bDragOver && !_compareChapter.IsExpanded)
                                    {
                                        _info.DestinationItemObject = _compareChapter;
                                    }
                                    else
                                    {
                                        ObservableCollection<CDtMultiSelectTreeViewItemData> _chapterItems
                                            = _compareChapter.Children;
                                        if (null != _chapterItems && 0 < _chapterItems.Count)
                                        {
                                            _info.DestinationItemObject = _chapterItems[_chapterItems.Count - 1];
                                        }
                                        else
                                        {
                                            // 無い場合は処理を返さない
                                            return null;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Data that is neither a tree item nor importable still gets the
                                // last root item as its target. The drag-over and drop handlers
                                // decide separately whether to act on it.
                                _info.DestinationItemObject = _tree[_tree.Count - 1];
                            }
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                // Any exception, such as a cast or collection error during the lookup, is logged
                // and turns into a refused drop rather than reaching the drag-and-drop machinery.
                CDtDialogConstants.Logger.LogErrorException(_e);
                _info = null;
            }
            return _info;
        }

        /// <summary>
        /// マウスポインタの座標位置からツリーアイテムがどれか求める
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        /// <param name="i_chapterSearchFlag">章検索フラグ</param>
        /// <returns>捜査アイテムのDataContext</returns>
        private CDtDestinationInformation getDestinationItemFromMousePos(DragEventArgs i_args, Boolean i_chapterSearchFlag)
        {
            // A null argument returns null. Otherwise every path returns an info object, possibly
            // with no destination set.
            CDtDestinationInformation _info = null;
            if (null == i_args)
            {
                return _info;
            }

            _info = new CDtDestinationInformation();

            // マウスポインタから検索するツリー要素の座標を算出する
            Point _mouseLocation = i_args.GetPosition(this);

            // アイテムの物理ツリー情報取得
            List<CDtDocumentTreeViewItem> _items = new List<CDtDocumentTreeViewItem>();
            // Only two levels are collected: each root item's container and, when that container
            // is expanded, the containers of its children. Children whose containers are not
            // realized are left out.
            foreach (CDtMultiSelectTreeViewItemData _bigIndex in Items)
            {
                CDtDocumentTreeViewItem _itemInfo = localContainerFromItem(this, _bigIndex) as CDtDocumentTreeViewItem;
                if (null != _itemInfo)
                {
                    _items.Add(_itemInfo);
                    if (_itemInfo.IsExpanded)
                    {
                        foreach (var _smallIndex in _bigIndex.Children)
                        {
                            CDtDocumentTreeViewItem _childItemInfo = localContainerFromItem(this, _smallIndex) as CDtDocumentTreeViewItem;
                            if (null != _childItemInfo)
                            {
                                _items.Add(_childItemInfo);
                            }
                        }
                    }
                }
            }
            // An empty list means nothing is realized and the result is null. Otherwise the list
            // is sorted by each container's top Y in tree coordinates and then reversed. The scan
            // below therefore runs from the bottom-most row upward, and the last element is the
            // top-most row.
            if (0 >= _items.Count)
            {
                return null;
            }

            // 座標情報でソートする
            _items.Sort(new Comparison<CDtDocumentTreeViewItem>(compareTreeviewItem));

            // 座標情報で逆にする
            _items.Reverse(0, _items.Count);

            // 物理ツリー上で捜査対象を検索する
            Point _findLocation = new Point(0, 0);

            // 比較対象かどうかの判定フラグ
            Boolean _compareFlag = false;

            // 章検索フラグ
            Boolean _chapterFlag = false;

            // Chapter-only mode applies when the dragged item is a chapter. If the data is not a
            // tree item, it applies when the caller passed the importable flag. A dragged file
            // always compares against every row.
            CDtMultiSelectTreeViewItemData _itemData = i_args.Data.GetData(typeof(CDtMultiSelectTreeViewItemData)) as CDtMultiSelectTreeViewItemData;
            if (null != _itemData)
            {
                if (TIRE_COUNT_CAPTER == _itemData.TierCount)
                {
                    _chapterFlag = true;
                }
            }
            else if (i_chapterSearchFlag)
            {
                _chapterFlag = true;
            }

            // ツリー情報比較
            foreach (var _iwItemPointer in _items)
            {
                // The flag is reset for each row, so a chapter-mode scan skips file rows and does
                // not carry over the previous row's result.
                _compareFlag = false;

                if (_chapterFlag)
                {
                    // 章要素判定
                    CDtMultiSelectTreeViewItemData _bitItem = _iwItemPointer.DataContext as CDtMultiSelectTreeViewItemData;
                    if (_bitItem != null && TIRE_COUNT_CAPTER == _bitItem.TierCount)
                    {
                        _compareFlag = true;
                    }
                }
                else
                {
                    _compareFlag = true;
                }

                if (_compareFlag)
                {
                    // The top-left corner of the container is expressed in tree coordinates, so it
                    // can be compared directly with the pointer position taken from this control.
                    Point _canvasPoint = _iwItemPointer.TranslatePoint(_findLocation, this);
                    Point _compareStart = _canvasPoint;

                    // 親コンテナのビューポート内に収まっている場合は判定する
                    ScrollViewer _iwContainer = CDtControlUtilities.FindVisualChild(this, typeof(ScrollViewer)) as ScrollViewer;
                    // Rows whose top lies below the viewport are skipped. If no ScrollViewer is
                    // found, every row is compared.
                    if (null == _iwContainer || _iwContainer.ViewportHeight >= _canvasPoint.Y)
                    {
                        // In chapter mode, an expanded chapter's container spans its children, so
                        // its split point is the middle of its visible part. For height 200 and
                        // top -50, the visible height is 150, the top becomes 0 and the split is
                        // at 75. In file mode, the next branch splits an expanded chapter at half
                        // of its estimated header row. For height 100 and 4 children, that is
                        // 100/5/2 = 10 below the top.
                        if (_iwItemPointer.HasItems && _iwItemPointer.IsExpanded && _chapterFlag)
                        {
                            // 要素の高さ
                            double _increaseHeight = _iwItemPointer.ActualHeight;

                            // ビューポートに収まりきらない要素の場合
                            if (0 > _canvasPoint.Y)
                            {
                                // ビューポート外にある分を引く
                                _increaseHeight = _canvasPoint.Y + _increaseHeight;

                                // ポインタ座標を縮める
                                _compareStart.Y = _canvasPoint.Y = 0;
                            }

                            // ビューポートを比較対象の座標がはみ出る場合
                            if (null != _iwContainer && _increaseHeight > (_iwContainer.ViewportHeight - _canvasPoint.Y))
                            {
                                // 残りスペースを加算する
                                _increaseHeight = _iwContainer.ViewportHeight - _canvasPoint.Y;
                            }

                            // 親ビューポート内に収まっている場合
                            _compareStart.Y += (_increaseHeight / 2);
                        }
                        else if (_iwItemPointer.HasItems && _iwItemPointer.IsExpanded && (false == _chapterFlag))
                        {
                            // ファイル要素の始点を算出
                            _compareStart.Y += _iwItemPointer.ActualHeight
                                             / (_iwItemPointer.Items.Count + 1) / 2;
                        }
                        else
                        {
                            // Collapsed or childless rows, and every row that reaches here in
                            // chapter mode, split at half their own ActualHeight.
                            double _increaseHeight = _iwItemPointer.ActualHeight;
                            _compareStart.Y += (_increaseHeight / 2);
                        }

                        // Scanning upward, the first row whose split point lies above the pointer
                        // wins with "insert after". For a row with top 40 and height 20 the split
                        // is 50, so a pointer at Y 55 inserts after it.
                        if (_compareStart.Y < _mouseLocation.Y)
                        {
                            // The data item behind the container becomes the target.
                            _info.DestinationItemObject = _iwItemPointer.DataContext;
                            _info.IsUp = false;
                            return _info;
                        }
                        else if (_canvasPoint.Y < _mouseLocation.Y)
                        {
                            // A pointer between the row's top and its split point, such as Y 45
                            // for the row above, gets "insert before" the row.
                            _info.DestinationItemObject = _iwItemPointer.DataContext;
                            _info.IsUp = true;
                            return _info;
                        }
                    }
                }
            }

            // 最下要素捜査
            CDtDocumentTreeViewItem _itemPoint= _items[_items.Count - 1] as CDtDocumentTreeViewItem;
            // This is reached when the pointer is above every compared split point. The top-most
            // row is then used with "insert before", provided it is a chapter in chapter mode or
            // any data row in file mode.
            if (null != _itemPoint)
            {
                CDtMultiSelectTreeViewItemData _iw = _itemPoint.DataContext as CDtMultiSelectTreeViewItemData;

                // 章でサーチしていて、その下の要素の場合
                if (null != _iw && TIRE_COUNT_CAPTER == _iw.TierCount && _chapterFlag)
                {
                    // 章の下にある場合は停止要素を探したアイテムの配下に入れる
                    _info.DestinationItemObject = _iw;
                    _info.IsUp = true;
                }
                else if (null != _iw && _chapterFlag == false)
                {
                    // 章でサーチしてないのにマウス要素の下にある場合はそのままの物理ツリーの要素の下にねじ込ませる
                    _info.DestinationItemObject = _iw;
                    _info.IsUp = true;
                }
            }

            // 何も見つからなかった場合は章の下端にマウスポインタがあった場合を想定
            if (null == _info.DestinationItemObject && _chapterFlag)
            {
                // In chapter mode with no result yet, rows are counted from the top-most one
                // downward until a chapter row is met. That count is used to estimate where the
                // top chapter's region ends.
                Int32 _searchLength = 0;
                for (Int32 i = _items.Count - 1; i >= 0; i--)
                {
                    CDtMultiSelectTreeViewItemData _searchData = _items[i].DataContext as CDtMultiSelectTreeViewItemData;
                    if (null != _searchData
                        && TIRE_COUNT_CAPTER == _searchData.TierCount)
                    {
                        break;
                    }
                    _searchLength++;
                }

                if (_searchLength > _items.Count)
                {
                    _searchLength--;
                }
                CDtDocumentTreeViewItem _parentItemPoint= _items[_items.Count - 1] as CDtDocumentTreeViewItem;
                // The threshold is the top row's height times the count, halved. For height 20 and
                // 3 rows the threshold is 30, so a pointer at Y 35 gives IsUp false and a pointer
                // at Y 25 gives IsUp true.
                if (_parentItemPoint.ActualHeight*(_searchLength) / 2 < _mouseLocation.Y)
                {
                    _info.IsUp = false;
                }
                else
                {
                    _info.IsUp = true;
                }
                // The target is the nearest CDtMultiSelectTreeViewItem that is a visual ancestor
                // of the top-most row. If none is found, the info is returned with no destination.
                CDtMultiSelectTreeViewItem _iwSubParent= CDtControlUtilities.GetDependencyObjectFromVisualTree(VisualTreeHelper.GetParent(_parentItemPoint), typeof(CDtMultiSelectTreeViewItem)) as CDtMultiSelectTreeViewItem;
                if (null != _iwSubParent)
                {
                    _info.DestinationItemObject = _iwSubParent.DataContext;
                }
            }
            return _info;
        }

        /// <summary>
        /// ツリーアイテムの座標情報から比較判定を行う
        /// </summary>
        /// <param name="i_x">比較するA引数</param>
        /// <param name="i_y">比較するB引数</param>
        /// <returns>比較結果</returns>
        private Int32 compareTreeviewItem(CDtDocumentTreeViewItem i_x, CDtDocumentTreeViewItem i_y)
        {
            // Null containers sort before every non-null one, and two nulls are equal. This keeps
            // the comparison consistent for List.Sort.
            Int32 _rate = 0;
            if (null == i_x)
            {
                if (null == i_y)
                {
                    return 0;
                }
                return -1;
            }

            if (null == i_y)
            {
                return 1;
            }

            // ツリービューにおけるアイテムの比較
            Point _xItems = i_x.TranslatePoint(new Point(0, 0), this);
            Point _yItems = i_y.TranslatePoint(new Point(0, 0), this);

            // Rows are ordered only by the Y of their top-left corner in tree coordinates, so rows
            // with equal tops compare as equal.
            _rate = _xItems.Y.CompareTo(_yItems.Y);

            return _rate;
        }
        /// <summary>
        /// ドロップ時の挿入場所にマークを表示する
        /// </summary>
        /// <param name="i_adornedObject">adorner を適用させるオブジェクト</param>
        /// <param name="i_insertElement">挿入場所</param>
        /// <param name="i_insertMarkAfterObject">挿入場所の下に挿入マークをつける場合はtrue</param>
        private void setInsertMark(TreeViewItem i_adornedObject, UIElement i_insertElement, Boolean i_insertMarkAfterObject)
        {
            // すべての adorner を削除する。
            Adorner[] _adorners = m_adornerLayer.GetAdorners(this);
            // Every adorner attached to the tree view itself is removed first, so after this call
            // at most one insert mark exists.
            if (null != _adorners)
            {
                foreach (Adorner _adorner in _adorners)
                {
                    m_adornerLayer.Remove(_adorner);
                }
            }

            // The mark is only redrawn when both elements are given and a ScrollViewer is found.
            // Otherwise the call just clears.
            if (null != i_adornedObject && null != i_insertElement)
            {
                ScrollViewer _scrollViewer = CDtControlUtilities.FindVisualChild(this, typeof(ScrollViewer)) as ScrollViewer;
                if (null != _scrollViewer)
                {
                    try
                    {
                        // スクロール時に挿入マークの描画場所のズレを調整するためにスクロールビューアを渡す。
                        CDtInsertLineAdorner _insertLineAdorner = new CDtInsertLineAdorner(this, _scrollViewer);
                        // SetInsertMark throws before the adorner is added to the layer. On
                        // failure the error is logged, the drag continues and no mark is shown.
                        _insertLineAdorner.SetInsertMark(i_adornedObject, i_insertElement, i_insertMarkAfterObject);

                        // ツリービューに挿入場所マーク登録
                        m_adornerLayer.Add(_insertLineAdorner);
                    }
                    catch (ArgumentNullException e)
                    {
                        CDtDialogConstants.Logger.LogErrorException(e);
                    }
                    catch (InvalidOperationException e)
                    {
                        CDtDialogConstants.Logger.LogErrorException(e);
                    }
                }
            }
        }

        /// <summary>
        /// ドラッグ往路操作時の画面カーソルを指定する
        /// </summary>
        /// <param name="io_e">イベントパラメータ</param>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs io_e)
        {
            if (null == io_e)
            {
                return;
            }

            // Default cursors are used, so the pointer shape follows the Effects value chosen by
            // the drag handlers.
            io_e.UseDefaultCursors = true;
        }

        /// <summary>
        /// ドラッグ往路開始イベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewDragEnter(DragEventArgs i_args)
        {
            if (null == i_args)
            {
                return;
            }
            //ウィンドウをアクティブ化
            IntPtr windowHandle = NativeMethods.GetTopWindowHandle(OwnerWindow as Window);
            // Dispatcher.Invoke runs synchronously on the UI thread and brings the owner's
            // top-level window to the front. This happens whenever a drag enters the tree,
            // including drags from other applications.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CDtControlUtilities.SetForeground(windowHandle);
            }));

            // 移動不可能領域からドラッグ操作されても何もしない
            if (null == m_destinationItemObject)
            {
                i_args.Effects = DragDropEffects.None;
            }

            if (i_args.Data.GetDataPresent(typeof(CDtMultiSelectTreeViewItemData)))
            {
                // Internal tree items are offered as Move and importable external data as Copy.
                // Anything else is refused, and OnPreviewDragOver re-evaluates the effect on every
                // move.
                i_args.Effects = DragDropEffects.Move;
            }
            else if (CDtDataImportUtility.canDragDrop(i_args.Data))
            {
                i_args.Effects = DragDropEffects.Copy;
            }
            else
            {
                i_args.Effects = DragDropEffects.None;
            }

            // Marking the event handled keeps the base control's own drag handling from overriding
            // the effect chosen here.
            i_args.Handled = true;
        }

        /// <summary>
        /// ドラッグ往路終了イベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewDragLeave(DragEventArgs i_args)
        {
            if (null == i_args)
            {
                return;
            }

            // The mark and the remembered target are cleared only when the current effect is None.
            // Otherwise the last mark stays on screen after the pointer leaves.
            if (i_args.Effects.Equals(DragDropEffects.None))
            {
                setInsertMark(null, null, false);
                m_destinationItemObject = null;
            }
            i_args.Handled = true;
        }

        /// <summary>
        /// ドラッグ往路処理中イベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewDragOver(DragEventArgs i_args)
        {
            if (null == i_args)
            {
                return;
            }

            // ドラッグ操作したオブジェクト取得
            if (i_args.Data.GetDataPresent(typeof(CDtMultiSelectTreeViewItemData)))
            {
                // The dragged item is read once here so the target lookup below can be checked
                // against it.
                CDtMultiSelectTreeViewItemData _dragOverObjectForTreeView = i_args.Data.GetData(typeof(CDtMultiSelectTreeViewItemData)) as CDtMultiSelectTreeViewItemData;

                Object _treeViewItemObject = null;
                Boolean _isUp = false;

                // ドラッグ操作した位置から処理対象候補のTreeViewItemのDataContextを取得する。
                CDtDestinationInformation _info = getDestinationItemObject(i_args, true);
                // A null result refuses the drop. A non-null result allows Move even when it names
                // no destination, and in that case the mark is cleared below.
                if (null != _info)
                {
                    i_args.Effects = DragDropEffects.Move;
                    _isUp = _info.IsUp;
                    _treeViewItemObject = _info.DestinationItemObject;
                }
                else
                {
                    i_args.Effects = DragDropEffects.None;
                }

                // A mark is drawn only when there is both a target and a tree item being dragged.
                // Every other case clears the mark and forgets the target.
                if (null != _treeViewItemObject && null != _dragOverObjectForTreeView)
                {
                    CDtMultiSelectTreeViewItemData _itemData = _treeViewItemObject as CDtMultiSelectTreeViewItemData;
                    if (null != _itemData)
                    {
                        // 処理対象候補のTreeViewItemのDataContextをTreeViewItemに変換する
                        TreeViewItem _overTreeViewItem = CDtMultiSelectTreeView.ContainerFromItem(this, _itemData) as TreeViewItem;

                        // The stored target is compared by reference with the new info. When it
                        // differs, the mark is redrawn and the new info is kept for the next
                        // comparison.
                        if (null == m_destinationItemObject || _info != m_destinationItemObject)
                        {
                            // The same container is both the adorned row and the insert position.
                            // Passing !_isUp puts the line at the row's bottom for "insert after"
                            // and at its top for "insert before".
                            setInsertMark(_overTreeViewItem, _overTreeViewItem, !_isUp);
                            m_destinationItemObject = _info;
                        }
                    }
                }
                else
                {
                    // Clearing the stored target here lets the next valid position redraw the
                    // mark.
                    setInsertMark(null, null, false);
                    m_destinationItemObject = null;
                }

                i_args.Handled = true;
            }
            else if (CDtDataImportUtility.canDragDrop(i_args.Data))
            {
                // The import branch uses the same target rules as moves, but the effect becomes
                // Copy. The mark is updated only when the target is some
                // CDtMultiSelectControlData.
                CDtDestinationInformation _info = getDestinationItemObject(i_args, true);
                if (null != _info)
                {
                    i_args.Effects = DragDropEffects.Copy;
                    if (null == m_destinationItemObject || _info != m_destinationItemObject)
                    {
                        if (null != _info.DestinationItemObject)
                        {
                            Boolean _isUp = _info.IsUp;
                            // The cast accepts any CDtMultiSelectControlData. A target of another
                            // type leaves the previous mark and the stored target untouched.
                            CDtMultiSelectControlData _cData = _info.DestinationItemObject as CDtMultiSelectControlData;
                            if (null != _cData)
                            {
                                TreeViewItem _overTreeViewItem = CDtMultiSelectTreeView.ContainerFromItem(this, _cData) as TreeViewItem;
                                setInsertMark(_overTreeViewItem, _overTreeViewItem, !_isUp);
                                m_destinationItemObject = _info;
                            }
                        }
                    }
                }

                i_args.Handled = true;
            }
            else
            {
                i_args.Effects = DragDropEffects.None;
                i_args.Handled = true;
            }

            // Auto-scroll runs only while a drop is allowed, so refused drags never scroll the
            // tree.
            if (DragDropEffects.None != i_args.Effects)
            {
                scrollAuto(i_args.GetPosition(this));
            }
        }

        /// <summary>
        /// ドロップイベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnDrop(DragEventArgs i_args)
        {
            try
            {
                // Entry and exit are logged around the whole handler. The finally block below
                // writes the end entry even on early returns.
                CDtDialogConstants.Logger.LogLocalFunctionStart(CIwLogger.GetMethodName("OnDrop"), "Argument1 = {0}", i_args);
                if (null == i_args)
                {
                    return;
                }

                // The mark is cleared before any index is worked out, so it disappears even if the
                // drop is then ignored.
                setInsertMark(null, null, false);

                Boolean _isUp = false;

                CDtDestinationInformation _info = getDestinationItemObject(i_args, true);
                if (null != _info)
                {
                    _isUp = _info.IsUp;
                    // This is null when the lookup gave no destination or a non-tree object. Each
                    // branch below has its own fallback for that case.
                    CDtMultiSelectTreeViewItemData _destinationItemData = _info.DestinationItemObject as CDtMultiSelectTreeViewItemData;

                    // ドラッグ＆ドロップされたデータがツリーアイテムかどうかで処理を変える
                    if (i_args.Data.GetDataPresent(typeof(CDtMultiSelectTreeViewItemData)))
                    {
                        // ドラッグ＆ドロップされたデータを取得する。
                        CDtMultiSelectTreeViewItemData _dragTargetData = i_args.Data.GetData(typeof(CDtMultiSelectTreeViewItemData)) as CDtMultiSelectTreeViewItemData;
                        // The effect is set to Move even if the dragged data turns out to be null
                        // and no event is raised.
                        i_args.Effects = DragDropEffects.Move;
                        if (null != _dragTargetData)
                        {
                            CDtDropCompletedEventArgs _completedEventArgs = new CDtDropCompletedEventArgs();
                            _completedEventArgs.SelectedItem = _dragTargetData;

                            // For chapters, indexes are taken in RootItems. A file target stands
                            // for its parent chapter, so dropping on any file of a chapter
                            // positions relative to that chapter.
                            if (_dragTargetData.TierCount == TIRE_COUNT_CAPTER)
                            {
                                if (null != _destinationItemData)
                                {
                                    // ドラッグしたアイテム、ドロップ先アイテムのインデックスを取得する
                                    Int32 _dragTargetIndex = -1;
                                    Int32 _destinationItemObjectIndex = -1;
                                    if (null == _destinationItemData.Parent)
                                    {
                                        _dragTargetIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_dragTargetData);
                                        _destinationItemObjectIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_destinationItemData);
                                    }
                                    else
                                    {
                                        _dragTargetIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_dragTargetData.Parent);
                                        _destinationItemObjectIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_destinationItemData.Parent);
                                    }

                                    // Dropping a chapter onto itself or onto one of its own files
                                    // is a no-op, and no event is raised.
                                    if (_destinationItemObjectIndex == _dragTargetIndex)
                                    {
                                        return;
                                    }

                                    // 挿入先のアイテムをセット
                                    _completedEventArgs.InsertIndex = _destinationItemObjectIndex;

                                    // For RootItems [A,B,C,D], dragging A (index 0) onto the lower
                                    // half of C (index 2) gives 2, then 1, then 2. Counted in the
                                    // list without A, which is [B,C,D], index 2 is just after C.
                                    if (_destinationItemObjectIndex > _dragTargetIndex)
                                    {
                                        _completedEventArgs.InsertIndex--;
                                    }

                                    if (!_isUp)
                                    {
                                        _completedEventArgs.InsertIndex++;
                                    }
                                }
                                else
                                {
                                    // With no usable destination, a chapter is placed at the last
                                    // index of RootItems.
                                    _completedEventArgs.InsertIndex = OwnerWindow.TreeViewData.RootItems.Count - 1;
                                }

                                // The list the receiver reorders is the same live RootItems
                                // collection the indexes came from.
                                _completedEventArgs.DataList = OwnerWindow.TreeViewData.RootItems;
                            }
                            else if (null != _destinationItemData)
                            {
                                // ドラッグしたアイテム、ドロップ先アイテムのインデックスを取得する
                                Int32 _dragTargetIndex = -1;
                                Int32 _destinationItemIndex = -1;
                                // Both indexes come from the destination's parent chapter.
                                // getDestinationItemObject only accepts file targets inside the
                                // dragged file's own chapter, so both are found in the same list.
                                _dragTargetIndex = _destinationItemData.Parent.Children.IndexOf(_dragTargetData);
                                _destinationItemIndex = _destinationItemData.Parent.Children.IndexOf(_destinationItemData);

                                // Dropping a file onto itself raises no event.
                                if (_destinationItemIndex == _dragTargetIndex)
                                {
                                    return;
                                }

                                _completedEventArgs.InsertIndex = _destinationItemIndex;
                                _completedEventArgs.DataList = _destinationItemData.Parent.Children;

                                // The same shift as for chapters applies. For children [a,b,c],
                                // dragging a (0) to the upper half of c (2) gives 2 then 1, which
                                // is before c in [b,c].
                                if (_destinationItemIndex > _dragTargetIndex)
                                {
                                    _completedEventArgs.InsertIndex--;
                                }

                                // Dropping on the lower half moves the insert position one past
                                // the destination.
                                if (!_isUp)
                                {
                                    _completedEventArgs.InsertIndex++;
                                }
                            }
                            else
                            {
                                // ドロップ先のアイテムが取得できない場合は最終要素の末尾に挿入する
                                _destinationItemData = OwnerWindow.TreeViewData.RootItems[OwnerWindow.TreeViewData.RootItems.Count - 1];
                                _completedEventArgs.InsertIndex = _destinationItemData.Parent.Children.IndexOf(_destinationItemData);
                                _completedEventArgs.DataList = _destinationItemData.Parent.Children;
                            }

                            // ドロップ完了イベント発行
                            DropCompletedHandler(this, _completedEventArgs);

                            // Handled is set only after the completion event has been raised.
                            i_args.Handled = true;
                        }
                        else
                        {
                            // The data claimed the tree-item format but did not yield one, so no
                            // move event is raised and only a warning is logged.
                            CDtDialogConstants.Logger.LogWarning("移動元アイテムがありません");
                        }
                    }
                    else
                    {
                        // 他ファイル（ファイル、フォルダから）ドラッグ＆ドロップされたデータを取得する。
                        CDtImportFileEventArgs _importFileEventArgs = createImportFileEventArgs(i_args.Data);
                        // A null result means the dropped formats were not recognized or could not
                        // be read, so no import event is raised.
                        if (null == _importFileEventArgs)
                        {
                            return;
                        }

                        // These are set before the chapter index is resolved, so the drop is
                        // reported as a copy even if raising the event fails later.
                        i_args.Effects = DragDropEffects.Copy;
                        i_args.Handled = true;

                        // インポートするチャプタを設定する
                        if (null != _destinationItemData)
                        {
                            // The import position is a chapter index. For a file target, its
                            // parent chapter counts. Dropping on the lower half of a file in
                            // chapter index 1 gives ImportChapterIndex 2.
                            Int32 _destinationItemIndex = -1;
                            if (null == _destinationItemData.Parent)
                            {
                                _destinationItemIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_destinationItemData);
                            }
                            else
                            {
                                _destinationItemIndex = OwnerWindow.TreeViewData.RootItems.IndexOf(_destinationItemData.Parent);
                            }

                            _importFileEventArgs.ImportChapterIndex = _destinationItemIndex;
                            if (!_isUp)
                            {
                                _importFileEventArgs.ImportChapterIndex++;
                            }
                        }
                        else
                        {
                            // Without a destination, the import goes after all existing chapters:
                            // with 3 chapters the index is 3.
                            _importFileEventArgs.ImportChapterIndex = OwnerWindow.TreeViewData.RootItems.Count;
                        }

                        ImportFileHandler(this, _importFileEventArgs);
                    }
                }

            }
            catch (Exception e)
            {
                // Every exception from lookup, index work or the event handlers is logged and
                // swallowed, so a failed drop never propagates back into DoDragDrop.
                CDtDialogConstants.Logger.LogErrorException(e);
            }
            finally
            {
                // The end entry is logged on every path, including the early returns above.
                CDtDialogConstants.Logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("OnDrop"));
            }
        }

        /// <summary>
        /// Drop 操作でドロップされたデータの createImportFileEventArgs 作成
        /// </summary>
        /// <param name="i_dataObject">ドロップされたデータ</param>
        /// <returns>ドロップされたデータを分析して作られた createImportFileEventArgs</returns>
        private static CDtImportFileEventArgs createImportFileEventArgs(IDataObject i_dataObject)
        {
            // 戻り値
            CDtImportFileEventArgs _importFileEventArgs
            = new CDtImportFileEventArgs();

            // IDataObjectがサポートしているフォーマットを取得する
            ReadOnlyCollection<String> _formatsCollection
            = new ReadOnlyCollection<String>(i_dataObject.GetFormats());

            // The dropped formats are checked in a fixed order: "ELROVO_BROWSER_ITEMS" (only when
            // IsBrowserProcess agrees), then "RenPrivateSourceFolder", then FileDrop, then the
            // shell's FileGroupDescriptor formats. Data carrying several of these is handled only
            // by the first match.
            if (_formatsCollection.Contains("ELROVO_BROWSER_ITEMS")
                && CDtDataImportUtility.IsBrowserProcess())
            {
                // The helper is created once per drop and used only for items flagged as fax
                // items.
                IDtFileSortDialogHelper _helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();
                // The payload must be a Collection of CDtImportData. Any other type yields null,
                // and the whole drop is rejected.
                IList<CDtImportData> _dataList = i_dataObject.GetData("ELROVO_BROWSER_ITEMS", true) as Collection<CDtImportData>;
                if (null == _dataList)
                {
                    CDtDialogConstants.Logger.LogWarning("Dropアイテム取得失敗");
                    return null;
                }

                for (Int32 i = 0; i < _dataList.Count; i++)
                {
                    Boolean _isFaxItem = false;
                    Int32 _coverSheetCount = 0;
                    Int32 _coverSheetIndex = 0;
                    String _documenName = String.Empty;

                    var _data = _dataList[i];
                    IDictionary<String, String> _attributes = _data.Attributes;
                    // All four attribute keys must be present. Otherwise the item keeps the
                    // defaults and is imported as an ordinary item.
                    if (null != _attributes
                        && _attributes.ContainsKey("IsFaxItem")
                        && _attributes.ContainsKey("CoverSheetCount")
                        && _attributes.ContainsKey("CoverSheetIndex")
                        && _attributes.ContainsKey("DocumenName"))
                    {
                        // These parses throw on malformed text. The exception leaves this method
                        // and is caught by OnDrop's handler, so the whole drop is abandoned.
                        _isFaxItem = Boolean.Parse(_attributes["IsFaxItem"]);
                        _coverSheetCount = Int32.Parse(_attributes["CoverSheetCount"], CultureInfo.InvariantCulture);
                        _coverSheetIndex = Int32.Parse(_attributes["CoverSheetIndex"], CultureInfo.InvariantCulture);
                        _documenName = _attributes["DocumenName"];
                    }

                    // Ordinary items go through createItemForDrop, which keeps their item type.
                    if(!_isFaxItem)
                    {
                        CDtItem _item = createItemForDrop(_data);
                        _importFileEventArgs.ImportItems.Add(_item);
                    }
                    else
                    {
                        // Flagged items are first turned into a PDF path by the helper. A null
                        // path silently drops that item while the others continue.
                        String _convertPdfPath = _helper.GetConvertPdfPath(_data.Location, _documenName, _coverSheetCount, _coverSheetIndex);
                        if (null != _convertPdfPath)
                        {
                            CDtFileItem _item = new CDtFileItem(_convertPdfPath);
                            // The leaf name is taken from the converted path, not from the item's
                            // attributes.
                            _item.FileLeafName = Path.GetFileName(_convertPdfPath);
                            _importFileEventArgs.ImportItems.Add(_item);
                        }
                    }
                }
            }

            // Outlookからドロップされた情報を取得する
            else if (_formatsCollection.Contains("RenPrivateSourceFolder"))
            {
                IDtDataImportHelper _helper = CDtDataImportHelperCreator.Instance.DataImportHelperInstance();
                // If the check fails, the arguments are returned with no items rather than null,
                // so OnDrop still raises the import event.
                if (CDtCooperationOutlook.checkOutlook(ownerWindow, _helper.Caption))
                {
                    // The returned object replaces the arguments built so far.
                    _importFileEventArgs = CDtCooperationOutlook.copyMemoryStreem(i_dataObject, _importFileEventArgs);
                }
            }
            else if (_formatsCollection.Contains(DataFormats.FileDrop))
            {
                String[] _topLevelfileNameArray = null;
                try
                {
                    // Passing autoConvert true lets the data object convert compatible formats. A
                    // COM failure while reading is logged and treated as no data.
                    _topLevelfileNameArray = i_dataObject.GetData(DataFormats.FileDrop, true) as String[];
                }
                catch (COMException)
                {
                    CDtDialogConstants.Logger.LogWarning("IDataObject.GetData( FileDrop )：Data取得失敗");
                    _topLevelfileNameArray = null;
                }

                if (null == _topLevelfileNameArray)
                {
                    CDtDialogConstants.Logger.LogWarning("Dropアイテム取得失敗");
                    return null;
                }

                // The extra format is expected to hold a file path. The table read from it is
                // attached only when it has entries, but the path is recorded in either case.
                if (_formatsCollection.Contains("ELROVO_BROWSER_FAXADDRESS"))
                {
                    String _filePath = i_dataObject.GetData("ELROVO_BROWSER_FAXADDRESS") as String;
                    IDictionary<String, String> _numberTable = CDtDataImportUtility.ReadReplyNumberTable(_filePath);
                    if (null != _numberTable && 0 < _numberTable.Count)
                    {
                        _importFileEventArgs.ReplyNumberTable = _numberTable;
                    }
                    _importFileEventArgs.ReplyNumberXmlPath = _filePath;
                }

                // Each dropped path is added as given. A directory also contributes its *.msg
                // files that pass IsMsg, taken only from its top level because GetFiles is not
                // recursive, and these come before the directory path itself.
                foreach (String _topLevelfileName in _topLevelfileNameArray)
                {
                    // フォルダドロップの場合
                    if (Directory.Exists(_topLevelfileName))
                    {
                        String[] _dropFile = Directory.GetFiles(_topLevelfileName, "*.msg");
                        if (null != _dropFile && 0 != _dropFile.Length)
                        {
                            foreach (String _file in _dropFile)
                            {
                                if (CDtDataImportUtility.IsMsg(_file))
                                {
                                    _importFileEventArgs.ImportFiles.Add(_file);
                                }
                            }
                        }
                    }

                    _importFileEventArgs.ImportFiles.Add(_topLevelfileName);
                }
            }
            else if (_formatsCollection.Contains("FileGroupDescriptor")
                     || _formatsCollection.Contains("FileGroupDescriptorW"))
            {
                if (_formatsCollection.Contains("FileContents"))
                {
                    // Each drop gets its own temporary folder, named with a timestamp down to
                    // milliseconds, under the local "Browser" temp path in an "Output" subfolder.
                    String _folderPath = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar
                                            + "Output" + Path.DirectorySeparatorChar
                                            + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                    IList<String> _fileNameArray = null;

                    try
                    {
                        // The folder path is recorded before extraction, so the receiver knows
                        // which temporary folder belongs to this import.
                        _importFileEventArgs.UnZipFolderPath = _folderPath;
                        // SetDescriptorData writes the descriptor contents into the folder. On
                        // argument, IO, access or unsupported-path errors, the code falls back to
                        // GetDescriptorData for the file names alone.
                        _fileNameArray = CDtDragDropUtility.SetDescriptorData(i_dataObject, _folderPath);
                    }
                    catch (ArgumentException)
                    {
                        _fileNameArray = CDtDragDropUtility.GetDescriptorData(i_dataObject);
                    }
                    catch (IOException)
                    {
                        _fileNameArray = CDtDragDropUtility.GetDescriptorData(i_dataObject);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        _fileNameArray = CDtDragDropUtility.GetDescriptorData(i_dataObject);
                    }
                    catch (NotSupportedException)
                    {
                        _fileNameArray = CDtDragDropUtility.GetDescriptorData(i_dataObject);
                    }

                    // When no names are available at all, the temporary folder is deleted and the
                    // drop is rejected.
                    if (null == _fileNameArray)
                    {
                        CDtDialogConstants.Logger.LogWarning("Dropアイテム取得失敗");
                        CDtDataImportHelperBase.DeleteTempFolder(_folderPath);
                        return null;
                    }

                    foreach (String _fileName in _fileNameArray)
                    {
                        // フォルダドロップの場合
                        if (Directory.Exists(_fileName))
                        {
                            String[] _dropFile = Directory.GetFiles(_fileName, "*.msg");
                            if (null != _dropFile && 0 != _dropFile.Length)
                            {
                                foreach (String _file in _dropFile)
                                {
                                    if (CDtDataImportUtility.IsMsg(_file))
                                    {
                                        _importFileEventArgs.ImportFiles.Add(_file);
                                    }
                                }
                            }
                        }

                        // Only names that include a directory part are imported. A bare name is
                        // skipped and the temporary folder is deleted, once for each such name.
                        if (!String.IsNullOrEmpty(Path.GetDirectoryName(_fileName)))
                        {
                            _importFileEventArgs.ImportFiles.Add(_fileName);
                        }
                        else
                        {
                            CDtDataImportHelperBase.DeleteTempFolder(_folderPath);
                        }
                    }
                }
                else
                {
                    // Descriptor formats without FileContents cannot be read, so the drop is
                    // rejected.
                    return null;
                }
            }
            else
            {
                // Data in none of the handled formats gives null, and OnDrop raises no import
                // event.
                return null;
            }

            return _importFileEventArgs;
        }

        /// <summary>
        /// 取り込み用データ作成
        /// </summary>
        /// <param name="i_fileItem">アイテム</param>
        /// <returns>取り込みデータクラス</returns>
        private static CDtItem createItemForDrop(CDtImportData i_fileItem)
        {
            // The item's Tag must hold a boxed DtItemType. Any other value throws, and the drop is
            // abandoned in OnDrop.
            DtItemType _itemType = (DtItemType)i_fileItem.Tag;

            // アイテムタイプがファイルの場合はファイルアイテムを作成する
            if (_itemType == DtItemType.FILE)
            {
                // ファイル名がブラウザから来ているので設定してやる
                CDtFileItem _item = new CDtFileItem(i_fileItem.Location);
                // The leaf name is copied from Value only when the import data says it need not be
                // looked up. Otherwise CDtFileItem keeps whatever name its constructor gives it.
                if (false == i_fileItem.NeedGetFileLeafName)
                {
                    _item.FileLeafName = i_fileItem.Value;
                }

                return _item;
            }
            else
            {
                // インポートデータの作成
                CDtItem _item = new CDtItem(i_fileItem.Location, _itemType);
                // Items that are not files always take Value as their leaf name.
                _item.FileLeafName = i_fileItem.Value;
                return _item;
            }
        }

        /// <summary>
        /// マウスの左ボタン押下イベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            if (null == i_args)
            {
                return;
            }

            // The press position is converted to screen coordinates when stored.
            // OnPreviewMouseMove compares in screen coordinates too, so scrolling between press
            // and move does not distort the distance.
            Point _pointerLocation = Mouse.GetPosition(this);

            // 左クリック時ポインタの座標位置を保持
            m_mouseLeftClickPosition = PointToScreen(_pointerLocation);
            // The drag flag is set only when the press lands inside a CDtMultiSelectTreeViewItem.
            // Presses on empty tree space never start a drag.
            IInputElement _hitView = InputHitTest(_pointerLocation);
            if (null != _hitView)
            {
                if (CDtControlUtilities.GetDependencyObjectFromVisualTree(_hitView as DependencyObject, typeof(CDtMultiSelectTreeViewItem))
                    is CDtMultiSelectTreeViewItem)
                {
                    m_isMouseLeftDown = true;
                }
            }
        }

        /// <summary>
        /// マウスの左ボタンを上げた時のイベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs i_args)
        {
            // Releasing the button cancels any pending drag, even if the distance threshold was
            // never reached.
            m_isMouseLeftDown = false;
            m_mouseLeftClickPosition = CDtDialogConstants.DEFAULT_POINT;
        }

        /// <summary>
        /// マウスの移動イベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewMouseMove(MouseEventArgs i_args)
        {
            try
            {
                if (null == i_args)
                {
                    return;
                }

                // A drag is considered only while the left button is down over an item and no
                // other check is in progress. If the pointer has not moved far enough, the flag
                // stays set and the next move checks again.
                if (m_isMouseLeftDown && (false == IsDragStart))
                {
                    IsDragStart = true;

                    // 左クリック時ポインタの座標位置を取得
                    Point _pointerLocation = Mouse.GetPosition(this);

                    // スクリーン座標で保持
                    _pointerLocation = PointToScreen(_pointerLocation);

                    // Either axis alone can pass the system threshold. If the minimum is 4 pixels,
                    // a 5-pixel move along X starts the drag even with no vertical movement.
                    if (Math.Abs(_pointerLocation.X - m_mouseLeftClickPosition.X) > SystemParameters.MinimumHorizontalDragDistance
                     || Math.Abs(_pointerLocation.Y - m_mouseLeftClickPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        // The selection comes from the owner's tree data, not from this control's
                        // own selection state.
                        ObservableCollection<Object> _treeViewData = OwnerWindow.TreeViewData.SelectedItems;

                        Boolean _isEditing = true;
                        // A drag starts only when exactly one item is selected and that item is
                        // not in editing. Multiple selections or an empty selection never start a
                        // drag.
                        if (1 == _treeViewData.Count)
                        {
                            CDtMultiSelectTreeViewItemData _itemData = _treeViewData[0] as CDtMultiSelectTreeViewItemData;
                            if (null != _itemData)
                            {
                                _isEditing = !_itemData.IsEditing;
                            }
                        }
                        else
                        {
                            _isEditing = false;
                        }

                        if (_isEditing)
                        {
                            // ドラッグ&ドロップによるオブジェクト移動
                            DragDrop.DoDragDrop(this, _treeViewData[0], DragDropEffects.Move);
                            // DoDragDrop blocks until the drop ends. This reset then clears the
                            // press state, the mark and the target, whatever the outcome was.
                            m_isMouseLeftDown = false;
                            m_mouseLeftClickPosition = CDtDialogConstants.DEFAULT_POINT;
                            setInsertMark(null, null, false);
                            m_destinationItemObject = null;
                        }
                    }
                }
            }
            finally
            {
                // The flag is cleared on every exit from this handler, so it never stays true
                // after a move event.
                IsDragStart = false;
            }
        }

        /// <summary>
        /// コンテナが新しいアイテムオブジェクトをホストしなければならないときに、アーキテクチャのサポート呼び出す
        /// </summary>
        /// <returns>新しいインスタンスを指定するCDtDocumentTreeViewItem</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a CDtDocumentTreeViewItem.
            // getDestinationItemFromMousePos relies on this when it casts the containers it
            // collects.
            return new CDtDocumentTreeViewItem();
        }

        /// <summary>
        /// キーダウンイベントハンドラ
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected override void OnPreviewKeyDown(KeyEventArgs i_args)
        {
            try
            {
                if (null == i_args)
                {
                    return;
                }

                // With no tree data or no root items, the custom key handling is skipped. The base
                // handler still runs from the finally block.
                if (null == OwnerWindow.TreeViewData
                 || null == OwnerWindow.TreeViewData.RootItems
                 || 1 > OwnerWindow.TreeViewData.RootItems.Count)
                {
                    return;
                }

                ObservableCollection<Object> _selectedItemData = OwnerWindow.TreeViewData.SelectedItems;
                // While the only selected item is in editing, the keys are left to the base
                // handler so that typing and caret movement work.
                if (null != _selectedItemData && 1 == _selectedItemData.Count
                 && (_selectedItemData[0] as CDtMultiSelectTreeViewItemData).IsEditing)
                {
                    return;
                }

                // For arrow keys, the last visible row is the last child of the last chapter when
                // that chapter is expanded, and the chapter itself otherwise.
                if (Key.Up == i_args.Key || Key.Down == i_args.Key || Key.Right == i_args.Key || Key.Left == i_args.Key)
                {
                    CDtMultiSelectTreeViewItemData _lastRoot = OwnerWindow.TreeViewData.RootItems[OwnerWindow.TreeViewData.RootItems.Count - 1];
                    CDtMultiSelectTreeViewItemData _lastItem = null;
                    if (null != _lastRoot && _lastRoot.IsExpanded)
                    {
                        // This assumes an expanded last chapter has at least one child. With no
                        // children, the index is -1 and the exception propagates after the base
                        // handler runs.
                        _lastItem = _lastRoot.Children[_lastRoot.Children.Count - 1];
                    }
                    else
                    {
                        _lastItem = _lastRoot;
                    }

                    CDtMultiSelectTreeViewItemData _lastSelectedItem = LastSelectedItem as CDtMultiSelectTreeViewItemData;
                    if (null == _lastSelectedItem)
                    {
                        return;
                    }
                    // Pressing Down on the last visible row is consumed, so the focus stays there
                    // and does not leave the tree.
                    if (_lastSelectedItem == _lastItem && Key.Down == i_args.Key)
                    {
                        i_args.Handled = true;
                        return;
                    }

                    // If the last-selected item has lost its selection, it is selected again
                    // before the focus returns to it. The base handler then moves the focus from
                    // that item.
                    if (false == _lastSelectedItem.Selected)
                    {
                        SelectingItem(_lastSelectedItem);
                        SetKeyboardFocusToTreeViewItem(_lastSelectedItem);
                    }
                    else
                    {
                        SetKeyboardFocusToTreeViewItem(_lastSelectedItem);
                    }

                    return;
                }
                else if (Key.Subtract == i_args.Key)
                {
                    // The Subtract key, the numeric keypad minus, selects the parent chapter of
                    // the last-selected file. It does nothing when that item is already a chapter.
                    CDtMultiSelectTreeViewItemData _lastSelectedItem = LastSelectedItem as CDtMultiSelectTreeViewItemData;
                    if (null == _lastSelectedItem)
                    {
                        return;
                    }
                    if (OwnerWindow.TreeViewData.RootItems.Contains(_lastSelectedItem))
                    {
                        return;
                    }

                    SelectingItemOnNoneKeyDown(_lastSelectedItem.Parent);
                }
            }
            finally
            {
                // The base handler always runs, including after the early returns and after the
                // cases handled above.
                base.OnPreviewKeyDown(i_args);
            }
        }

        /// <summary>
        ///  コントロールをアイテムの対応する物理ツリー上に追加する
        /// </summary>
        /// <param name="element">追加する要素</param>
        /// <param name="item">追加する要素を関連付けるアイテム</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, Object item)
        {
            // The base preparation runs first, so the container is bound to its item before its
            // selection state is checked.
            base.PrepareContainerForItemOverride(element, item);

            CDtDocumentTreeViewItem _treeViewItem = element as CDtDocumentTreeViewItem;
            CDtMultiSelectTreeViewItemData _itemData = item as CDtMultiSelectTreeViewItemData;
            // When the container being prepared belongs to the last-selected item, and either the
            // container or the data is selected, it takes keyboard focus. Focus is thus restored
            // whenever that item's container is prepared again.
            if (LastSelectedItem as CDtMultiSelectTreeViewItemData == _itemData)
            {
                if ((null != _treeViewItem && _treeViewItem.IsSelected) || (null != _itemData && _itemData.Selected))
                {
                    Keyboard.Focus(_treeViewItem);
                }
            }
        }

        /// <summary>
        /// ドキュメントツリーコントロール内でドロップ先候補を表す情報クラス
        /// </summary>
        private class CDtDestinationInformation
        {
            /// <summary>ドロップする候補が持つコンテキスト（CDtMultiSelectTreeViewItemDataを想定）</summary>
            public Object DestinationItemObject
            {
                // This is null when no specific row was found. Callers then clear the mark or fall
                // back to the last chapter or root item.
                get;
                set;
            }

            /// <summary>ドロップ候補に対して、ドロップする要素の座標が上か判定する</summary>
            public Boolean IsUp
            {
                // True means insert before the target and draw the mark at its top. False means
                // insert after it and draw the mark at its bottom.
                get;
                set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtDestinationInformation()
            {
                // The defaults are no target and "insert after". This is the empty result that
                // getDestinationItemObject returns when nothing is hit.
                DestinationItemObject = null;
                IsUp = false;
            }

            /// <summary>
            /// ToString用オーバーライド
            /// </summary>
            /// <returns>クラスのサマリー</returns>
            public override String ToString()
            {
                // The target and the flag are formatted for logging with the current culture.
                return String.Format(CultureInfo.CurrentCulture, "DestinationItemObject : {0} IsUp : {1}", DestinationItemObject, IsUp);
            }
        }

        /// <summary>
        /// ドロップ時の挿入場所を示す線を描画するAdorner
        /// </summary>
        private class CDtInsertLineAdorner : Adorner
        {
            /// <summary> ブラシ </summary>
            private static Brush s_insertMarkBrush;

            /// <summary> ペン </summary>
            private static Pen s_insertMarkPen;

            /// <summary> (挿入先を示す線)の太さ</summary>
            private const Double INSERT_MARK_PEN_THICKNESS = 1.5;

            /// <summary>画面上の挿入先を示す線</summary>
            private LineGeometry m_insertLine;

            /// <summary> オーナーウィンドウのリソース</summary>
            private ResourceDictionary m_resource;

            /// <summary> スクロールビューア</summary>
            private ScrollViewer m_scrollViewer;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_adornedElement" >adorner を適用させるオブジェクト</param>
            /// <param name="i_scrollViewer" >スクロールビュー</param>
            public CDtInsertLineAdorner(UIElement i_adornedElement, ScrollViewer i_scrollViewer)
                : base(i_adornedElement)
            {
                // The adorner is excluded from hit testing, so it never intercepts the drag events
                // aimed at the rows beneath it.
                IsHitTestVisible = false;
                // The adorned element must be a CDtMultiSelectTreeView whose OwnerWindow is a
                // Window. The brush and pen resources are read from that window's resources.
                m_resource = ((i_adornedElement as CDtMultiSelectTreeView).OwnerWindow as Window).Resources;
                m_scrollViewer = i_scrollViewer;
                m_insertLine = new LineGeometry();
                // The brush and pen are loaded when the adorner is initialized, not in the
                // constructor.
                Initialized += new EventHandler(initializedHandler);
            }

            /// <summary>
            /// 挿入先のマークを設定する
            /// </summary>
            /// <param name="i_adornedElement">adorner を適用させるオブジェクト</param>
            /// <param name="i_insertElement">挿入場所マーク</param>
            /// <param name="i_insertMarkAfterObject">挿入場所の下に挿入マークをつける場合はtrue</param>
            public void SetInsertMark(UIElement i_adornedElement, UIElement i_insertElement, Boolean i_insertMarkAfterObject)
            {
                // These exceptions are the ones setInsertMark catches. A failed call therefore
                // never adds the adorner to the layer.
                if (null == i_adornedElement)
                {
                    throw new ArgumentNullException("i_adornedElement");
                }
                if (null == i_insertElement)
                {
                    throw new ArgumentNullException("i_insertElement");
                }

                // Both positions are taken in the tree view's coordinates, because the adorner
                // draws on the tree view itself.
                Point _parentTreeViewItemPos = i_adornedElement.TranslatePoint(new Point(0, 0), AdornedElement);
                Point _insertMarkItemPoint = i_insertElement.TranslatePoint(new Point(0, 0), AdornedElement);

                Size _adornedElementSize = new Size(0, 0);

                // AdornedElement はUIElementまで上がるので，FrameworkElementにキャストしてActualWidthとActualHeightを得る
                FrameworkElement _adornedElement = AdornedElement as FrameworkElement;

                // ActualWidth and ActualHeight exist only on FrameworkElement. Any other adorned
                // element throws InvalidOperationException, which setInsertMark catches.
                if (null != _adornedElement)
                {
                    _adornedElementSize = new Size(_adornedElement.ActualWidth, _adornedElement.ActualHeight);
                }
                else
                {
                    throw new InvalidOperationException("修飾先コントロールが取得できません");
                }

                Double _lineEndPosition = 0;
                Double _lineStartPositionY = 0;

                // "After" puts the line at the row's top plus its DesiredSize.Height. For an
                // expanded chapter, that desired height includes its children, so the line falls
                // below the whole chapter. "Before" uses the row's top.
                if (i_insertMarkAfterObject)
                {
                    _lineEndPosition = _adornedElementSize.Width;
                    _lineStartPositionY = _parentTreeViewItemPos.Y + i_adornedElement.DesiredSize.Height;
                }
                else
                {
                    _lineEndPosition = _adornedElementSize.Width;
                    _lineStartPositionY = _parentTreeViewItemPos.Y;
                }

                if (null !=  m_scrollViewer)
                {
                    // 縦スクロールバーが表示されている場合は、スクロールバーの幅だけ挿入マークの終端を短くする
                    if (Visibility.Visible == m_scrollViewer.ComputedVerticalScrollBarVisibility)
                    {
                        // The vertical scrollbar's width is the ScrollViewer's ActualWidth minus
                        // its ViewportWidth. With 220 and 200, the line ends 20 pixels earlier and
                        // does not run under the scrollbar.
                        Double setInsertMarginEndPosition = m_scrollViewer.ActualWidth - m_scrollViewer.ViewportWidth;
                        _lineEndPosition -= setInsertMarginEndPosition;
                    }

                    // With a horizontal scrollbar showing, the line is clamped to the viewport
                    // height so it stays above the scrollbar. Otherwise it is clamped to the
                    // ScrollViewer's full height.
                    if (Visibility.Visible == m_scrollViewer.ComputedHorizontalScrollBarVisibility)
                    {
                        // 横スクロールバーが表示されている場合、ビューポートを超えていたら
                        if (m_scrollViewer.ViewportHeight < _lineStartPositionY)
                        {
                            // ビューポートの値に設定してはみ出ないようにする
                            _lineStartPositionY = m_scrollViewer.ViewportHeight;
                        }
                    }
                    else
                    {
                        // スクロールビューアの高さを超えていたら
                        if (m_scrollViewer.ActualHeight < _lineStartPositionY)
                        {
                            // スクロールビューアの高さに挿入場所を調整する
                            _lineStartPositionY = m_scrollViewer.ActualHeight;
                        }
                    }

                    // A row scrolled partly above the viewport would give a negative Y, so the
                    // line is pinned to the top edge.
                    if (_lineStartPositionY < 0)
                    {
                        _lineStartPositionY = 0;
                    }
                }

                // 挿入マークの始点が左にはみ出る場合は補正する
                if (0 > _insertMarkItemPoint.X)
                {
                    // A row scrolled horizontally to the left would start the line off-screen, so
                    // the start is pinned to X 0.
                    _insertMarkItemPoint.X = 0;
                }

                // 挿入マークの線を設定する
                m_insertLine.StartPoint = new Point(_insertMarkItemPoint.X, _lineStartPositionY);
                // The line is horizontal, running from the row's left edge to the adjusted right
                // edge at the computed Y.
                m_insertLine.EndPoint = new Point(_lineEndPosition, _lineStartPositionY);
            }

            /// <summary>
            /// ToString 用オーバーライド
            /// </summary>
            /// <returns>クラスのサマリー</returns>
            public override String ToString()
            {
                // Only the base description is included. The line geometry is not part of the
                // text.
                return String.Format(CultureInfo.CurrentCulture, "Base : {0} ", base.ToString());
            }

            /// <summary>
            /// 挿入マークを描画する
            /// </summary>
            /// <param name="i_drawingContext">描画領域</param>
            protected override void OnRender(DrawingContext i_drawingContext)
            {
                if (null == i_drawingContext)
                {
                    return;
                }

                // The same static brush and pen are used by every instance. The line shown is
                // whatever geometry the last SetInsertMark call stored.
                i_drawingContext.DrawGeometry(s_insertMarkBrush, s_insertMarkPen, m_insertLine);
            }

            /// <summary>
            /// 初期化時に挿入マーク用のブラシとペンをリソースから取得する
            /// </summary>
            /// <param name="i_sender">状態反映対象</param>
            /// <param name="i_args">イベントパラメータ</param>
            private void initializedHandler(Object i_sender, EventArgs i_args)
            {
                // The static brush and pen are loaded once, from the first adorner's owner
                // resources, and shared by every later instance, even one with a different owner.
                // If the resource is missing or not a Brush or Pen, the cast gives null and the
                // Freeze call below throws.
                if (null == s_insertMarkBrush)
                {
                    s_insertMarkBrush = m_resource["InsertMarkBrush"] as Brush;
                    s_insertMarkBrush.Freeze();
                }

                if (null == s_insertMarkPen)
                {
                    s_insertMarkPen = m_resource["InsertMarkPen"] as Pen;
                    // The thickness must be set before Freeze, because a frozen Pen cannot be
                    // changed. Freezing makes the brush and pen read-only, so every instance can
                    // share them safely.
                    s_insertMarkPen.Thickness = INSERT_MARK_PEN_THICKNESS;
                    s_insertMarkPen.Freeze();
                }
            }
        }

        /// <summary>
        /// 範囲選択操作状態を表す
        /// </summary>
        private enum DtSelectRangeStatus
        {
            /// <summary>
            /// 未使用
            /// </summary>
            None,

            /// <summary>
            /// 移動元の未選択状態
            /// </summary>
            UnStart,

            /// <summary>
            /// 移動先の選択中状態
            /// </summary>
            Selecting,

            /// <summary>
            /// 移動先の選択完了状態
            /// </summary>
            FinishSelect
        }
    }
}
