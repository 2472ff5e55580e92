/*
 * Extends the WPF TreeView with its own multi-selection: it sets the Selected flag on
 * CDtMultiSelectControlData items and reads the current selection from
 * OwnerWindow.TreeViewData.SelectedItems, so OwnerWindow must be set before any selection call.
 * SelectingItem dispatches on the held modifier keys to plain, Ctrl, Shift or Shift+Ctrl handlers.
 * These handlers share the range anchor, which plain and Ctrl clicks set and Shift clicks read,
 * and LastSelectedItem, which Select and UnSelect update. Ranges come from a status walk over root
 * items and their direct children and are limited to items of equal TierCount. ContainerFromItem
 * maps a data item to its TreeViewItem for scrolling, focus and layout calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// マルチセレクトを行うことができるツリービュークラス。
	/// </summary>
	public class CDtMultiSelectTreeView : TreeView
	{
		/// <summary>
		/// 初期化のための定数。
		/// </summary>
		private const int INIT_VALUE = -1;
		/// <summary>
		/// ツリーの状態。
		/// </summary>
		enum DtSelectRangeStatus : int
		{
			/// <summary>
			/// 処理なし。
			/// </summary>
			None = 0,
			/// <summary>
			/// 範囲開始前。
			/// </summary>
			UnStart,
			/// <summary>
			/// 選択中。
			/// </summary>
			Selecting,
			/// <summary>
			/// 選択処理終了直前。
			/// </summary>
			EndSelecting,
			/// <summary>
			/// 選択処理終了。
			/// </summary>
			FinishSelect,
		}
		private PropertyInfo isSelectionChangeActiveProperty;

		/// <summary>
		/// Anchor for Shift ranges: set by plain clicks and by Ctrl clicks that pass the tier
		/// check, never changed by Shift clicks, so repeated Shift clicks all extend from the same
		/// item.
		/// </summary>
		private object _rangeStartItem;

		/// <summary>
		/// 初期化します。
		/// </summary>
		public CDtMultiSelectTreeView() : base()
		{
			// The property is fetched by name with non-public instance binding flags, so
			// construction depends on TreeView having that property; this class sets it to true
			// once here and never resets it.
			isSelectionChangeActiveProperty = typeof(TreeView).GetProperty("IsSelectionChangeActive", BindingFlags.NonPublic | BindingFlags.Instance);
			isSelectionChangeActiveProperty.SetValue(this, true, null);
		}

		/// <summary>
		/// オーナーのウィンドウを取得または設定します。
		/// </summary>
		public IDtMultiSelectTreeViewWindow OwnerWindow
		{
			get;
			set;
		}

		/// <summary>
		/// 最後に選択状態にした範囲選択の始点アイテムを取得または設定します。
		/// </summary>
		public object RangeStartItem
		{
			get
			{
				return _rangeStartItem;
			}

			set 
			{
				// Only stores the value and raises no change notification; the selection handlers
				// write the backing field directly.
				if (!object.Equals(_rangeStartItem, value))
				{
					_rangeStartItem = value;
				}
			}
		}

		/// <summary>
		/// 最後に操作したアイテムを取得または設定します。
		/// </summary>
		public object LastSelectedItem
		{
			// Select and UnSelect write here the last item they touched, so after a Ctrl click
			// that deselects, this names an item that is no longer selected.
			get; set;
		}

		/// <summary>
		/// 選択アイテムが更新された際に選択処理を行うために呼び出されます。
		/// </summary>
		/// <param name="i_selectingItem">対象の選択アイテム。null の場合はすべて未選択にします。</param>
		public virtual void SelectingItem(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				// A null item clears the whole selection instead of being treated as an error.
				if (i_selectingItem == null)
				{
					unSelectAll();
				}
				else
				{
					// Keyboard.Modifiers is read at the time of the call, so the branch follows
					// the keys held at that moment. Shift+Ctrl must be tested first, because with
					// both keys held the Shift-only test below would also be true.
					if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift &&
						(Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
					{
						SelectingItemOnShiftAndCtrlKeyDown(i_selectingItem);
					}
					else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
					{
						SelectingItemOnShiftKeyDown(i_selectingItem);
					}
					else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
					{
						SelectingItemOnCtrlKeyDown(i_selectingItem);
					}
					else
					{
						SelectingItemOnNoneKeyDown(i_selectingItem);
					}
				}
			}
			catch (ArgumentNullException exception)
			{
				CDtMultiSelectConstants.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 開始アイテムから終了アイテムまでの範囲を選択する。
		/// </summary>
		/// <param name="i_startItem">特定の型(CDtMultiSelectTreeViewItemData)の開始アイテム。</param>
		/// <param name="i_endItem">特定の型(CDtMultiSelectTreeViewItemData)の終了アイテム。</param>
		public virtual void SelectingItem(object i_startItem, object i_endItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0} : Argument2 = {1}", i_startItem, i_endItem);

				// The as casts give null for items of any other type, which getRangeItem turns
				// into a logged error and a null result, so the selection is then left as it was.
				List<object> selectRangeItems = getRangeItem(i_startItem as CDtMultiSelectTreeViewItemData
					, i_endItem as CDtMultiSelectTreeViewItemData);
				if (selectRangeItems != null)
				{
					// The old selection is cleared only when a range was found, and is then
					// replaced by the range in the order getRangeItem returned.
					unSelectAll();
					foreach (object data in selectRangeItems)
					{
						Select(data);
					}
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 選択アイテムが更新された際に選択処理を行うために呼び出されます。
		/// </summary>
		/// <param name="i_selectingItem">対象の選択アイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		public virtual void SelectingItem_Keyboard(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}
				else
				{
					// Modifier keys are ignored here: keyboard navigation always behaves like a
					// plain click, making the item the only selection and the new anchor.
					SelectingItemOnNoneKeyDown(i_selectingItem);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 指定したアイテムにスクロールしてくれる。
		/// </summary>
		/// <param name="i_item">スクロールさせたいアイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_item に null が指定された時に発生する。</exception>
		public void ScrollIntoView(object i_item)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_item);

				if (i_item == null)
				{
					throw new ArgumentNullException("i_item");
				}

				TreeViewItem targetItem = null;

				// ContainerFromItem returns null when no container matches, in which case nothing
				// is scrolled and no error is raised.
				DependencyObject container = ContainerFromItem(this, i_item);
				if(container != null)
				{
					targetItem = container as TreeViewItem;
				}
				if (targetItem != null)
				{
					targetItem.BringIntoView();
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// データに一致するツリーのアイテムに選択を当てる。
		/// </summary>
		/// <param name="i_item">ツリーのアイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_item に null が指定された時に発生する。</exception>
		public void SetKeyboardFocusToTreeViewItem(object i_item)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_item);

				if (i_item == null)
				{
					throw new ArgumentNullException("i_item");
				}

				TreeViewItem targetItem = null;

				DependencyObject container = ContainerFromItem(this, i_item);
				if (container != null)
				{
					targetItem = container as TreeViewItem;
				}
				if (targetItem != null)
				{
					// Focus moves only when a matching container is found; otherwise it stays
					// where it was.
					Keyboard.Focus(targetItem);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 指定アイテムコンテナ のレイアウトを更新実行する。
		/// </summary>
		/// <param name="i_item">レイアウトを更新したいアイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_item に null が指定された時に発生する。</exception>
		public void UpdateLayout(CDtMultiSelectControlData i_item)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_item);

				if (i_item == null)
				{
					throw new ArgumentNullException("i_item");
				}

				TreeViewItem targetItem = null;

				DependencyObject container = ContainerFromItem(this, i_item);
				if (container != null)
				{
					targetItem = container as TreeViewItem;
				}
				if (targetItem != null)
				{
					// Only the matching container's layout is updated; this overload takes a data
					// item and is separate from the parameterless UIElement.UpdateLayout.
					targetItem.UpdateLayout();
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 文字列表現を返します。
		/// </summary>
		/// <returns>文字列表現。</returns>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
		}

		/// <summary>
		/// 開始アイテムから終了アイテムの範囲にあるアイテムのコレクションを取得する。
		/// </summary>
		/// <param name="i_startItem">特定の型(CDtMultiSelectTreeViewItemData)の開始アイテム。</param>
		/// <param name="i_endItem">特定の型(CDtMultiSelectTreeViewItemData)の終了アイテム。</param>
		/// <returns>範囲にあるアイテムのコレクション。階層が異なる場合は null。</returns>
		private List<object> getRangeItem(CDtMultiSelectTreeViewItemData i_startItem, CDtMultiSelectTreeViewItemData i_endItem)
		{
			List<object> selectRangeItems = null;

			try
			{
				if (i_startItem == null)
				{
					throw new ArgumentNullException("i_startItem");
				}
				if (i_endItem == null)
				{
					throw new ArgumentNullException("i_endItem");
				}

				// A list is created only for equal TierCount; with different tiers the method
				// returns null, and every caller then leaves the selection unchanged.
				if (i_startItem.TierCount == i_endItem.TierCount)
				{
					// 全ツリー情報から、開始終了間のツリー情報 を取得。
					selectRangeItems = new List<object>();
					getSameTypeItemsRange(OwnerWindow.TreeViewData, i_startItem, i_endItem, selectRangeItems);
				}
			}
			catch (ArgumentException exception)
			{
				// Catching ArgumentException also covers the ArgumentNullException thrown above
				// and by the range walk, for example when TreeViewData is null, so each such
				// argument failure ends as a logged null result.
				CDtMultiSelectConstants.Logger.LogErrorException(exception);
				selectRangeItems = null;
			}
			return selectRangeItems;
		}

		/// <summary>
		/// ツリー情報から、指定ツリー情報間のノードを取得する。
		/// </summary>
		/// <param name="i_treeViewData">ツリー情報。</param>
		/// <param name="i_startItem">開始アイテムのツリー情報。</param>
		/// <param name="i_endItem">終了アイテムのツリー情報。</param>
		/// <param name="io_items">範囲にあるノードの情報。</param>
		private static DtSelectRangeStatus getSameTypeItemsRange(
			CDtMultiSelectTreeViewItemList i_treeViewData,
			CDtMultiSelectTreeViewItemData i_startItem,
			CDtMultiSelectTreeViewItemData i_endItem,
			List<object> io_items
			)
		{
			if (i_treeViewData == null)
			{
				throw new ArgumentNullException("i_treeViewData");
			}
			if (i_startItem == null)
			{
				throw new ArgumentNullException("i_startItem");
			}
			if (i_endItem == null)
			{
				throw new ArgumentNullException("i_endItem");
			}
			if (io_items == null)
			{
				throw new ArgumentNullException("io_items");
			}

			// One status is carried across all root items. It starts at UnStart, and once it
			// reaches FinishSelect, later items that are neither the start nor the end add
			// nothing.
			DtSelectRangeStatus selectStatus = DtSelectRangeStatus.UnStart;
			foreach (CDtMultiSelectTreeViewItemData rootItems in i_treeViewData.RootItems)
			{
				// Only direct children are examined, and the children loop stops at the first
				// child whose TierCount differs from the start item's, so deeper levels are never
				// visited.
				if (rootItems.HasChildren)
				{
					foreach (CDtMultiSelectControlData childItems in rootItems.Children)
					{
						if (((CDtMultiSelectTreeViewItemData)childItems).TierCount != i_startItem.TierCount)
						{
							break;
						}
						selectStatus = getSameTypeItemsRange(childItems, i_startItem, i_endItem, selectStatus, io_items);
						// A finish here breaks only the children loop; the outer loop keeps
						// running, but with the status at FinishSelect, items that are neither
						// start nor end add nothing.
						if (selectStatus.Equals(DtSelectRangeStatus.FinishSelect))
						{
							break;
						}
					}
				}

				// A root joins the walk only when it is on the start item's tier, and it is
				// visited after its own children.
				if (rootItems.TierCount == i_startItem.TierCount)
				{
					selectStatus = getSameTypeItemsRange(rootItems, i_startItem, i_endItem, selectStatus, io_items);

					if (selectStatus.Equals(DtSelectRangeStatus.FinishSelect))
					{
						break;
					}
				}
			}
			return selectStatus;
		}

		/// <summary>
		/// ツリー情報から、指定ツリー情報間のノードを取得する。
		/// </summary>
		/// <param name="i_treeViewItemData">ツリー情報。</param>
		/// <param name="i_startItem">開始アイテムのツリー情報。</param>
		/// <param name="i_endItem">終了アイテムのツリー情報。</param>
		/// <param name="i_selectStatus">ツリーの状態。</param>
		/// <param name="io_items">範囲にあるノードの情報。</param>
		private static DtSelectRangeStatus getSameTypeItemsRange(
			CDtMultiSelectControlData i_treeViewItemData,
			CDtMultiSelectTreeViewItemData i_startItem,
			CDtMultiSelectTreeViewItemData i_endItem,
			DtSelectRangeStatus i_selectStatus,
			List<object> io_items)
		{
			if (i_treeViewItemData == null)
			{
				throw new ArgumentNullException("i_treeViewItemData");
			}
			if (i_startItem == null)
			{
				throw new ArgumentNullException("i_startItem");
			}
			if (i_endItem == null)
			{
				throw new ArgumentNullException("i_endItem");
			}
			if (io_items == null)
			{
				throw new ArgumentNullException("io_items");
			}

			// Each call handles one item in walk order and returns the status for the next. With
			// items A, B, C, D: start B and end D give [B] at B (Selecting), [B, C] at C and [B,
			// C, D] at D (FinishSelect). Start D and end B give [B] at B (EndSelecting), then [C,
			// B], then [D, C, B] at D. Either way the list runs from the start item to the end
			// item.
			DtSelectRangeStatus selectStatus = i_selectStatus;
			bool selectStatusUpdate = false;
			bool doneFinish = false;

			// An item that is both start and end becomes a one-item range: it is added as
			// Selecting and the status finishes in the same call.
			if (i_treeViewItemData == i_startItem && i_treeViewItemData == i_endItem)
			{
				selectStatusUpdate = true;
				doneFinish = true;
			}
			else if ((i_treeViewItemData == i_startItem) || (i_treeViewItemData == i_endItem))
			{
				// Meeting the second of the two bounds ends the range. The status stays Selecting
				// or EndSelecting for now so that this item is still added below, at the back or
				// the front.
				if ((selectStatus.Equals(DtSelectRangeStatus.Selecting) || selectStatus.Equals(DtSelectRangeStatus.EndSelecting)))
				{
					doneFinish = true;
				}
				else if (i_treeViewItemData == i_startItem)
				{
					selectStatusUpdate = true;
				}
				else
				{
					// Reaching the end bound first means the range is walked backwards, so from
					// here on items go to the front of the list.
					selectStatus = DtSelectRangeStatus.EndSelecting;
				}
			}

			if (selectStatusUpdate)
			{
				selectStatus = DtSelectRangeStatus.Selecting;
			}

			if (selectStatus.Equals(DtSelectRangeStatus.Selecting))
			{
				io_items.Add(i_treeViewItemData);
			}
			else if (selectStatus.Equals(DtSelectRangeStatus.EndSelecting))
			{
				// Inserting at index 0 reverses the backward walk and keeps the start item first
				// in the list.
				io_items.Insert(0, i_treeViewItemData);
			}

			if (doneFinish)
			{
				selectStatus = DtSelectRangeStatus.FinishSelect;
			}
			return selectStatus;
		}

		/// <summary>
		/// 指定データが選択済みかによって、それぞれの処理を呼ぶ。
		/// </summary>
		/// <param name="i_selectingItem">データ。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		private void reverseSelect(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}

				// Toggles by membership in SelectedItems rather than by the item's own Selected
				// flag.
				if (OwnerWindow.TreeViewData.SelectedItems.Contains(i_selectingItem))
				{
					UnSelect(i_selectingItem);
				}
				else
				{
					Select(i_selectingItem);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// すべて未選択状態にする。
		/// </summary>
		private void unSelectAll()
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

				// Walking from the last index down keeps the remaining indexes valid if
				// deselecting removes entries from SelectedItems. Unlike UnSelect, this sets only
				// the Selected flag: LastSelectedItem is not changed and TreeViewData raises no
				// notification. Each entry is cast to CDtMultiSelectControlData, so an entry of
				// another type throws InvalidCastException.
				ObservableCollection<object> selectedlist = OwnerWindow.TreeViewData.SelectedItems;
				for (int i = selectedlist.Count - 1; 0 <= i; i--)
				{
					((CDtMultiSelectControlData)selectedlist[i]).Selected = false;
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 選択する。
		/// </summary>
		/// <param name="i_selectItemData">選択したいデータ。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectItemData に null が指定された時に発生する。</exception>
		protected virtual void Select(object i_selectItemData)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectItemData);

				if (i_selectItemData == null)
				{
					throw new ArgumentNullException("i_selectItemData");
				}

				CDtMultiSelectControlData selectItemData = i_selectItemData as CDtMultiSelectControlData;
				if (selectItemData != null)
				{
					// Objects of other types are only logged as a warning. After the flag is set,
					// TreeViewData raises Selected through its own OnPropertyChanged, so its
					// handlers hear of every single selection.
					selectItemData.Selected = true;
					LastSelectedItem = selectItemData;

					OwnerWindow.TreeViewData.OnPropertyChanged(CDtMultiSelectControlData.PROPERTY_NAME_SELECTED);
				}
				else
				{
					CDtMultiSelectConstants.Logger.LogWarning("指定されたデータのコントロールがありません。{0}", i_selectItemData);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 未選択にする。
		/// </summary>
		/// <param name="i_unselectItemData">未選択にしたいデータ。</param>
		/// <exception cref="ArgumentNullException">引数 i_unselectItemData に null が指定された時に発生する。</exception>
		protected virtual void UnSelect(object i_unselectItemData)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_unselectItemData);

				if (i_unselectItemData == null)
				{
					throw new ArgumentNullException("i_unselectItemData");
				}

				CDtMultiSelectControlData unselectItemData = i_unselectItemData as CDtMultiSelectControlData;
				if (unselectItemData != null)
				{
					// Mirrors Select: clears the flag, records the item as LastSelectedItem and
					// raises the same Selected notification on TreeViewData.
					unselectItemData.Selected = false;
					LastSelectedItem = unselectItemData;

					OwnerWindow.TreeViewData.OnPropertyChanged(CDtMultiSelectControlData.PROPERTY_NAME_SELECTED);
				}
				else
				{
					CDtMultiSelectConstants.Logger.LogWarning("指定されたデータのコントロールがありません。{0}", i_unselectItemData);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ShiftKeyダウン時の選択アイテム処理。
		/// </summary>
		/// <param name="i_selectingItem">選択アイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		protected virtual void SelectingItemOnShiftKeyDown(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}

				// Without an anchor a Shift click does nothing; with one, the range from the
				// anchor to the clicked item replaces the whole selection and the anchor stays
				// put.
				if (_rangeStartItem != null)
				{
					List<object> selectRangeItems = getRangeItem(_rangeStartItem as CDtMultiSelectTreeViewItemData
						, i_selectingItem as CDtMultiSelectTreeViewItemData);
					if (selectRangeItems != null)
					{
						unSelectAll();
						foreach (object data in selectRangeItems)
						{
							Select(data);
						}
					}
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// CtrlKeyダウン時の選択アイテム処理。
		/// </summary>
		/// <param name="i_selectingItem">選択アイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		protected virtual void SelectingItemOnCtrlKeyDown(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}

				ObservableCollection<object> selectedlist = OwnerWindow.TreeViewData.SelectedItems;
				// A Ctrl click toggles the item only when its TierCount equals that of the first
				// entry in SelectedItems; a click on another tier is ignored and leaves the anchor
				// unchanged.
				if (0 < selectedlist.Count)
				{
					CDtMultiSelectTreeViewItemData selectedItem = selectedlist[0] as CDtMultiSelectTreeViewItemData;
					CDtMultiSelectTreeViewItemData selectingItem = i_selectingItem as CDtMultiSelectTreeViewItemData;
					if(selectedItem.TierCount == selectingItem.TierCount)
					{
						reverseSelect(i_selectingItem);

						_rangeStartItem = i_selectingItem;
					}
				}
				else
				{
					// With nothing selected, any item starts a new selection and becomes the
					// anchor.
					reverseSelect(i_selectingItem);
					_rangeStartItem = i_selectingItem;
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ShiftKeyダウン+CtrlKeyダウン時の選択アイテム処理。
		/// </summary>
		/// <param name="i_selectingItem">選択アイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		protected virtual void SelectingItemOnShiftAndCtrlKeyDown(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}

				ObservableCollection<object> selectedlist = OwnerWindow.TreeViewData.SelectedItems;
				// Shift+Ctrl adds the anchor-to-item range to the current selection without
				// clearing it, skipping entries that are already selected; the anchor is not
				// moved, and with no anchor the click falls back to plain-click handling.
				if (_rangeStartItem != null)
				{
					List<object> selectRangeItems = getRangeItem(_rangeStartItem as CDtMultiSelectTreeViewItemData
						, i_selectingItem as CDtMultiSelectTreeViewItemData);
					if (selectRangeItems != null)
					{
						foreach (object data in selectRangeItems)
						{
							if (!selectedlist.Contains(data))
							{
								Select(data);
							}
						}
					}
				}
				else
				{
					SelectingItemOnNoneKeyDown(i_selectingItem);
				}
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Key無し時の選択アイテム処理。
		/// </summary>
		/// <param name="i_selectingItem">選択アイテム。</param>
		/// <exception cref="ArgumentNullException">引数 i_selectingItem に null が指定された時に発生する。</exception>
		protected virtual void SelectingItemOnNoneKeyDown(object i_selectingItem)
		{
			try
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "Argument1 = {0}", i_selectingItem);

				if (i_selectingItem == null)
				{
					throw new ArgumentNullException("i_selectingItem");
				}

				ObservableCollection<object> selectedlist = OwnerWindow.TreeViewData.SelectedItems;

				// 新しく選択したアイテムがすでに選択済みだった場合は単一選択状態にして終了。
				if (selectedlist.Contains(i_selectingItem))
				{
					// Example: with SelectedItems [A, B, C] and a click on B, Move(1, 0) gives [B,
					// A, C]; the loop then deselects C and A from the end and stops before index
					// 0, leaving B as the only selection.
					int index = selectedlist.IndexOf(i_selectingItem);
					selectedlist.Move(index, 0);
					for (int i = selectedlist.Count - 1; 0 < i; i--)
					{
						UnSelect(selectedlist[i]);
					}
					// UnSelect in the loop sets LastSelectedItem to each item it clears, so it is
					// set back to the clicked item afterwards.
					LastSelectedItem = i_selectingItem;

				}
				else
				{
					// An item not yet selected replaces the whole selection.
					unSelectAll();
					Select(i_selectingItem);
				}

				// Both paths make the clicked item the anchor for later Shift clicks.
				_rangeStartItem = i_selectingItem;
			}
			finally
			{
				CDtMultiSelectConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 親のコンテナからデータに一致するツリーのアイテムを取得する。
		/// </summary>
		/// <param name="i_parentContainer">親のコンテナ。</param>
		/// <param name="i_item">ツリーのアイテム。</param>
		/// <returns>データに一致したツリーのアイテム。</returns>
		/// <exception cref="ArgumentNullException">引数 i_parentContainer または i_item に null が指定された時に発生する。</exception>
		protected static DependencyObject ContainerFromItem(ItemsControl i_parentContainer, object i_item)
		{
			DependencyObject container = null;

			if (i_parentContainer == null)
			{
				throw new ArgumentNullException("i_parentContainer");
			}
			if (i_item == null)
			{
				throw new ArgumentNullException("i_item");
			}

			// 親のコンテナ以下を調べる。
			foreach (object items in i_parentContainer.Items)
			{
				// The container is null when the generator has not created one; a null container
				// that matches by reference still ends the loop with container null, which sends
				// the search to the fallback below.
				DependencyObject currentContainer
					= i_parentContainer.ItemContainerGenerator.ContainerFromItem(items)
						as DependencyObject;
				if (items == i_item)
				{
					// 対象自体が一致する場合
					container = currentContainer;
					break;
				}
				else
				{
					// treeのitemの場合
					TreeViewItem treeViewItem = currentContainer as TreeViewItem;
					if (treeViewItem != null)
					{
						// Headers are compared by reference, like the items above, so only the
						// same object matches.
						if (treeViewItem.Header == i_item)
						{
							container = currentContainer;
							break;
						}
						else if (0 < treeViewItem.Items.Count)
						{
							// Children whose containers are not generated yet can't be searched
							// now, so a StatusChanged handler is attached that repeats the search
							// inside this item when the generator's status changes.
							if (treeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
							{
								DependencyObject tmpcontainer = null;
								treeViewItem.ItemContainerGenerator.StatusChanged += (e, i) =>
								{
									tmpcontainer = ContainerFromItem(treeViewItem, i_item);
								};

								if (tmpcontainer == null)
								{
									continue;
								}
								else
								{
									container = tmpcontainer;
									break;
								}
							}

							// Otherwise the search goes depth-first into this item's children and
							// stops at the first match.
							DependencyObject dpObj = ContainerFromItem(treeViewItem, i_item);
							if (dpObj != null)
							{
								container = dpObj;
								break;
							}
						}
					}
				}
			}

			// 見つからなかった場合
			if (container == null)
			{
				// CDtMultiSelectTreeView の場合
				CDtMultiSelectTreeView parentTree = i_parentContainer as CDtMultiSelectTreeView;
				// The fallback runs only for the tree itself, not for nested TreeViewItems, and
				// first applies the templates so that the items panel can be reached.
				if (parentTree != null)
				{
					i_parentContainer.ApplyTemplate();
					// The presenter is looked up by the template part name ItemsHost; if that
					// gives null, the visual tree is searched, with one layout pass and a second
					// search when the first finds nothing.
					ItemsPresenter itemsPresenter = (ItemsPresenter)i_parentContainer.Template.FindName("ItemsHost", i_parentContainer);
					if (itemsPresenter != null)
					{
						itemsPresenter.ApplyTemplate();
					}
					else
					{
						itemsPresenter = (ItemsPresenter)Selnevel.elroVo.Library.UI.CDtMultiSelectConstants.FindVisualChild(i_parentContainer, typeof(ItemsPresenter));
						if (itemsPresenter == null)
						{
							i_parentContainer.UpdateLayout();
							itemsPresenter = (ItemsPresenter)Selnevel.elroVo.Library.UI.CDtMultiSelectConstants.FindVisualChild(i_parentContainer, typeof(ItemsPresenter));
						}
					}

					CDtVirtualizingStackPanel itemsHostRef = VisualTreeHelper.GetChild(itemsPresenter, 0) as CDtVirtualizingStackPanel;
					// IndexOf gives -1 for anything that is not a root item, so only a root item
					// at a positive index reaches the scroll below; BringIntoView on the
					// virtualizing panel realizes that root's container so ContainerFromIndex can
					// return it for the search.
					int serchIndex =  parentTree.OwnerWindow.TreeViewData.RootItems.IndexOf(i_item as CDtMultiSelectTreeViewItemData);
					if(0 < serchIndex && itemsHostRef != null)
					{
						itemsHostRef.BringIntoView(serchIndex);
						TreeViewItem targetItem = ((TreeViewItem)i_parentContainer.ItemContainerGenerator.ContainerFromIndex(serchIndex));
						if (targetItem != null)
						{
							DependencyObject dpObj = ContainerFromItem(targetItem, i_item);
							if (dpObj != null)
							{
								container = dpObj;
							}
						}
					}
				}
			}

			return container;
		}

		/// <summary>
		/// コントロール のコンテナである、System.Windows.DependencyObject の新しいインスタンスを作成します。
		/// </summary>
		/// <returns>新しいコンテナインスタンス。</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Each item that is not already a CDtMultiSelectTreeViewItem gets a new
			// CDtMultiSelectTreeViewItem as its container.
			return new CDtMultiSelectTreeViewItem();
		}

		/// <summary>
		/// override と共に使用すると、指定されたオブジェクトがそれ自身のコンテナー (この場合は CDtMultiSelectTreeViewItem) であるかどうかを決定で きます。
		/// </summary>
		/// <param name="item">確認対象オブジェクト。</param>
		/// <returns>指定したアイテムが CDtMultiSelectTreeViewItem の場合は true。それ以外は false。</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Items that already are CDtMultiSelectTreeViewItem are used as their own containers,
			// without wrapping.
			return item is CDtMultiSelectTreeViewItem;
		}
		/// <summary>
		/// PageUp, PageDown, End and Home are marked handled in the preview stage, so the base
		/// TreeView's key-down navigation for them does not run; other keys pass through unchanged,
		/// and base.OnPreviewKeyDown is called in every case.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (e != null)
			{
				switch (e.Key)
				{
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
					e.Handled = true;
					break;
				default:
					break;
				}
			}
			base.OnPreviewKeyDown(e);
		}
	}
}
