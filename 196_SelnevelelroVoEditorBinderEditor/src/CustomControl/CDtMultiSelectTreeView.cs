/*
 * Provides a tree-shaped ItemsControl whose selection logic is left to subclasses. SelectingItem
 * reads the Shift and Ctrl modifier state and dispatches to one of four virtual handlers, while
 * SelectingItem_Keyboard always takes the no-modifier path. Each base handler, like Select and
 * UnSelect, throws InvalidOperationException until overridden, and SelectionCompletedHandler is
 * raised after a handler returns. ContainerFromItem walks generated TreeViewItem containers
 * depth-first to find an item's container for scrolling and keyboard focus. The adorner layer
 * captured on Loaded is reused by SetInsertMark to draw a single drag-and-drop insert line, and
 * IsItemMousePositionUp decides whether a point lies in the upper half of an item's header row.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
	/// <summary>
	/// 複数選択ができるTreeView
	/// </summary>
	public class CDtMultiSelectTreeView : ItemsControl
    {
        #region Field

        /// <summary>
        /// アドナーレイヤー
        /// </summary>
        private AdornerLayer m_adornerLayer;

        #endregion Field

        #region Event
        /// <summary>
        /// 選択処理完了時に発生するイベント
        /// </summary>
        public event EventHandler SelectionCompletedHandler;

        #endregion Event

        #region Constructor

        /// <summary>
        /// CDtMultiSelectTreeViewクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtMultiSelectTreeView()
        {
            // The adorner layer is looked up on Loaded rather than here, because during
            // construction the control has no visual ancestors from which a layer could be found.
            try
            {
                this.Loaded += new System.Windows.RoutedEventHandler(this.LoadedHandler);
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 選択された項目を選択する。無選択状態の場合はそのままの状態を
        /// 保持することに注意
        /// </summary>
        /// <param name="i_selectingItem">選択対象</param>
        public virtual void SelectingItem(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                if (i_selectingItem == null)
                {
                    throw new ArgumentNullException("i_selectingItem");
                }

                // Shift+Ctrl is tested first because each single-modifier test would also match
                // when both keys are held. For example, Ctrl+Shift goes to
                // SelectingItemOnShiftAndCtrlKeyDown, while Alt alone matches neither key and
                // takes the no-modifier path.
                if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift &&
                    (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    this.SelectingItemOnShiftAndCtrlKeyDown(i_selectingItem);
                }
                else if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    this.SelectingItemOnShiftKeyDown(i_selectingItem);
                }
                else if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    this.SelectingItemOnCtrlKeyDown(i_selectingItem);
                }
                else
                {
                    this.SelectingItemOnNoneKeyDown(i_selectingItem);
                }

                // Raised only when the chosen handler returns normally. If the handler throws, the
                // exception is logged and rethrown and no event fires.
                this.OnSelectionComplated(EventArgs.Empty);
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

		/// <summary>
		/// 指定されたアイテムを選択する
		/// </summary>
		/// <param name="i_selectingItem">選択対象アイテム</param>
		public virtual void SelectingItem_Keyboard(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                if (i_selectingItem == null)
                {
                    throw new ArgumentNullException("i_selectingItem");
                }

                // Takes the same path as a selection with no modifier, whatever keys are held at
                // the time.
                this.SelectingItemOnNoneKeyDown(i_selectingItem);

                this.OnSelectionComplated(EventArgs.Empty);
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたアイテムが表示されるようにスクロールを変更する
        /// </summary>
        /// <param name="i_item">アイテム</param>
        public void ScrollIntoView(object i_item)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_item);

                if (i_item == null)
                {
                    throw new ArgumentNullException("i_item");
                }

                TreeViewItem item = null;
                // コントロールからアイテムを取得する
                var control = ContainerFromItem(this, i_item);
                if (control != null)
                {
                    item = control as TreeViewItem;
                }

                if (item != null)
                {
                    // BringIntoView raises RequestBringIntoView, which an enclosing ScrollViewer
                    // handles by scrolling the item into its viewport.
                    item.BringIntoView();
                }
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
		/// 指定されたアイテムにキーボードフォーカスを設定する
		/// </summary>
		/// <param name="i_item">アイテム(nullは登録できない)</param>
		public void SetKeyboardFocusToTreeViewItem(object i_item)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_item);

                if (i_item == null)
                {
                    throw new ArgumentNullException("i_item");
                }

                // そのアイテムが子要素を保持しているかしていないかに関わらず、
                // キーボードフォーカスを当てれるようにTreeViewItemを取得しなけらばならない
                TreeViewItem item = null;
                // コントロールからアイテムを取得する
                var control = ContainerFromItem(this, i_item);
                if (control != null)
                {
                    // A non-TreeViewItem container yields null here, so focus is left where it is.
                    item = control as TreeViewItem;
                }

                // TreeViewItemを取得できれば設定する(取得したものはSelectedプロパティをTrueにして選択状態にしているが、
                // フォーカスが選択状態にあるとは限らないため)
                if (item != null)
                {
                    // Only keyboard focus moves; the item's selection state is not changed here.
                    Keyboard.Focus(item);
                }
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在のオブジェクトを表す <see cref="T:System.String" /> を返します。
        /// </summary>
        /// <returns>
        /// 現在のオブジェクトを表す <see cref="T:System.String" />。
        /// </returns>
        public override string ToString()
        {
            // Prefixes the base ItemsControl text with "Base : ".
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }

        #region 追加関数

        #region イベントハンドラ

        /// <summary>
		/// ビューがロードされた時によばれる
		/// </summary>
		/// <param name="i_sender">
		/// ロードされたオブジェクト
		/// </param>
		/// <param name="io_args">
		/// パラメータ
		/// </param>
		private void LoadedHandler(object i_sender, RoutedEventArgs io_args)
		{
			try
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (i_sender == null)
				{
					throw new ArgumentNullException("i_sender");
				}

				if (io_args == null)
				{
					throw new ArgumentNullException("io_args");
				}

				// GetAdornerLayer returns null when no AdornerDecorator is above this control.
				// SetInsertMark dereferences this field, so it may run only after Loaded has found
				// a layer.
				this.m_adornerLayer = AdornerLayer.GetAdornerLayer(this);
			}
			catch (System.Exception i_exception)
			{
				// 例外をログ出力する
				CDtDefines.Logger.LogErrorException(i_exception);

				// 上位へ送る
				throw;
			}
			finally
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

        #endregion イベントハンドラ

        #region 処理関数

        /// <summary>
        /// 選択処理が完了した際の処理
        /// </summary>
        /// <param name="i_args">イベントパラメータ</param>
        protected virtual void OnSelectionComplated(EventArgs i_args)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_args);

                // The null check skips raising when nobody subscribed. Exceptions thrown by
                // subscribers propagate to the caller after the end log.
                if (this.SelectionCompletedHandler != null)
                {
                    this.SelectionCompletedHandler(this, i_args);
                }
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
		/// アイテムを選択する。
		/// </summary>
		/// <param name="i_selectItemData">選択対象</param>
		protected virtual void Select(object i_selectItemData)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectItemData);

                // The base implementation always throws, so a derived class must override Select
                // before anything calls it.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイテムの選択を解除する
        /// </summary>
        /// <param name="i_unselectItemData">選択解除対象アイテム</param>
        protected virtual void UnSelect(object i_unselectItemData)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unselectItemData);

                // Like Select, UnSelect always throws in the base class and must be overridden
                // before use.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログに出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 呼出し元へ通知する
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたアイテムコンテナを取得する（子を含む）
        /// </summary>
        /// <param name="i_parentContainer">親コンテナ</param>
        /// <param name="i_item">アイテム</param>
        /// <returns>アイテムコンテナ（nullの場合はない）</returns>
        protected static DependencyObject ContainerFromItem(ItemsControl i_parentContainer, object i_item)
        {
            // Set before the try so the finally log can report the result on every exit, including
            // a throw.
            DependencyObject container = null;

            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_parentContainer, i_item);

                if (i_parentContainer == null)
                {
                    throw new ArgumentNullException("i_parentContainer");
                }

                if (i_item == null)
                {
                    throw new ArgumentNullException("i_item");
                }

                // Depth-first search in item order. Each item is compared first; if its container
                // is a TreeViewItem with children, that subtree is searched before the next
                // sibling.
                foreach (object childItem in i_parentContainer.Items)
                {
                    DependencyObject childContainer
                        = i_parentContainer.ItemContainerGenerator.ContainerFromItem(childItem);

                    // object == compares references, so a distinct instance equal by Equals is not
                    // matched. The container stored on a match can still be null when this item's
                    // container has not been generated.
                    if (childItem == i_item)
                    {
                        container = childContainer;
                        break;
                    }

                    // Null when the container is not generated or is not a TreeViewItem; such
                    // items are never descended into.
                    TreeViewItem currentContainer = childContainer as TreeViewItem;

                    if (currentContainer != null && currentContainer.Items.Count > 0)
                    {
                        // Children of a TreeViewItem whose containers are not generated yet cannot
                        // be searched now.
                        if (currentContainer.ItemContainerGenerator.Status
                            != GeneratorStatus.ContainersGenerated)
                        {
                            DependencyObject statusChangedContainer = null;
                            // TreeViewItem(currentContainer)のGeneratorのStatusは、ContainerGenerated or NotGeneratedになる
                            // ここではNotGeneratedだったとき、StatusChangedイベントであとでやることにする
                            currentContainer.ItemContainerGenerator.StatusChanged += (e, n) => statusChangedContainer = ContainerFromItem(currentContainer, i_item);
                            if (statusChangedContainer == null)
                            {
                                continue;
                            }
                            else
                            {
                                container = statusChangedContainer;
                                break;
                            }
                        }
                        else
                        {
                            // Recursion into a generated subtree. Its result is taken only when
                            // found; otherwise the loop moves on to the next sibling.
                            DependencyObject childChangedContainer =
                                CDtMultiSelectTreeView.ContainerFromItem(currentContainer, i_item);
                            if (childChangedContainer != null)
                            {
                                container = childChangedContainer;
                                break;
                            }
                        }
                    }
                }
                // Null when no generated container anywhere in the tree holds the item.
                return container;
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", container);
            }
        }

        #region Keyボード操作時限定のSelectionのカスタマイズ

        /// <summary>
        /// Shiftキーを押下した際の選択処理
        /// </summary>
        /// <param name="i_selectingItem">選択対象</param>
        protected virtual void SelectingItemOnShiftKeyDown(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                if (i_selectingItem == null)
                {
                    throw new ArgumentNullException("i_selectingItem");
                }

                // The base versions of all four modifier handlers throw, so SelectingItem works
                // only in a subclass that overrides every handler it can reach.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Ctrlキーを押下中の場合の選択処理
        /// </summary>
        /// <param name="i_selectingItem">選択対象</param>
        protected virtual void SelectingItemOnCtrlKeyDown(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                // Reached from SelectingItem when Ctrl is held without Shift.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// シフトキーもコントロールキーを押下した際の選択処理
        /// </summary>
        /// <param name="i_selectingItem">選択対象</param>
        protected virtual void SelectingItemOnShiftAndCtrlKeyDown(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                if (i_selectingItem == null)
                {
                    throw new ArgumentNullException("i_selectingItem");
                }

                // Reached from SelectingItem only when both Shift and Ctrl are held.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キーを押下しない場合の選択処理
        /// </summary>
        /// <param name="i_selectingItem">選択対象</param>
        protected virtual void SelectingItemOnNoneKeyDown(object i_selectingItem)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_selectingItem);

                // The no-modifier handler is reached by both SelectingItem and
                // SelectingItem_Keyboard, so it is the one override both entry points need.
                throw new InvalidOperationException("このメソッドはオーバーライドしてください");
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 派生クラスからオーバーライドされたメソッド
        /// <summary>
		/// 指定されたアイテム用に生成された、またはアイテム自体のコンテナの <see cref="T:System.Windows.DependencyObject"/> を返します。
		/// </summary>
		/// <returns>
		/// アイテムに対する <see cref="T:System.Windows.DependencyObject"/>。
		/// </returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			try
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

				// Each item that is not already its own container is wrapped in a new
				// CDtMultiSelectTreeViewItem.
				return new CDtMultiSelectTreeViewItem();
			}
			catch (System.Exception i_exception)
			{
				// 例外をログ出力する
				CDtDefines.Logger.LogErrorException(i_exception);

				// 上位へ送る
				throw;
			}
			finally
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 指定されたアイテムが独自のコンテナであるか否かを判断します。
		/// </summary>
		/// <param name="item">アイテム。</param>
		/// <returns>
		/// <strong>true</strong> の場合は、指定されたアイテムが「CDtMultiSelectTreeViewItem」であること。<strong>false</strong> の場合は、そのアイテムが他の型であること。
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			var returnValue = false;
			try
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", item);

				if (item == null)
				{
					throw new ArgumentNullException("item");
				}

				// A CDtMultiSelectTreeViewItem placed directly in Items is used as its own
				// container, while any other object gets one from GetContainerForItemOverride. A
				// null item throws.
				returnValue = item is CDtMultiSelectTreeViewItem;
				return returnValue;
			}
			catch (System.Exception i_exception)
			{
				// 例外をログ出力する
				CDtDefines.Logger.LogErrorException(i_exception);

				// 上位へ送る
				throw;
			}
			finally
			{
				// ログを出力する
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
			}
		}

        #endregion

        #endregion 処理関数

        #region ドラッグ＆ドロップのマーク表示処理

        /// <summary>
        /// マーク表示を行う
        /// </summary>
        /// <param name="i_adornedObject">このオブジェクトの</param>
        /// <param name="i_insertElement">ここに</param>
        /// <param name="i_insertMarkAfterObject">後に挿入する</param>
        protected virtual void SetInsertMark(TreeViewItem i_adornedObject,
            UIElement i_insertElement, bool i_insertMarkAfterObject)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_adornedObject, i_insertElement, i_insertMarkAfterObject);

                // Collects every adorner attached to this control, not only insert marks, and
                // removes them all, so at most one insert mark exists after each call. GetAdorners
                // returns null when none are attached, hence the check.
                Adorner[] existInsertMarkList = this.m_adornerLayer.GetAdorners(this);

                if (existInsertMarkList != null)
                {
                    foreach (var removeInsertMark in existInsertMarkList)
                    {
                        this.m_adornerLayer.Remove(removeInsertMark);
                    }
                }

                // Passing null for either the item or the element only clears existing marks
                // without drawing a new one.
                if (i_adornedObject != null && i_insertElement != null)
                {
                    //マークを生成
                    CDtInsertLineAdorner insertMark = new CDtInsertLineAdorner(this);

                    insertMark.SetInsertMark(i_adornedObject,
                        i_insertElement, i_insertMarkAfterObject);
                    //アドーンする
                    this.m_adornerLayer.Add(insertMark);
                }
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Itemのドラッグが上にあるかを返す
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <param name="i_position">位置</param>
        /// <returns>
        /// true = 上
        /// false = 下
        /// </returns>
        protected virtual bool IsItemMousePositionUp(TreeViewItem i_item, Point i_position)
        {
            var returnValue = false;
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_item, i_position);

                if (i_item == null)
                {
                    throw new ArgumentNullException("i_item");
                }

                // The DesiredSize of an expanded item includes its children's rows, so the height
                // is split evenly among the header and the children. For example,
                // DesiredSize.Height 100 with 4 expanded children gives 100/5 = 20 per row, so Y
                // below 10 counts as upper; a collapsed item 20 tall gives the same boundary of
                // 10.
                double height = i_item.DesiredSize.Height;
                // A zero height, as for an item not yet measured, is rejected rather than treated
                // as the lower half.
                if (height == 0)
                {
                    throw new InvalidOperationException("指定されたアイテムの高さが０です。");
                }

                if (i_item.HasItems && i_item.IsExpanded)
                {

                    height /= i_item.Items.Count + 1;
                }

                // i_position is compared against the header's half height, so it must be relative
                // to the item's top. A Y exactly at the midpoint counts as lower.
                returnValue = (height / 2) > i_position.Y;
                return returnValue;
            }
            catch (System.Exception i_exception)
            {
                // 例外をログ出力する
                CDtDefines.Logger.LogErrorException(i_exception);

                // 上位へ送る
                throw;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
        }

        #endregion  ドラッグ＆ドロップのマーク表示処理

        #endregion 追加関数

        #endregion Method
    }
}
