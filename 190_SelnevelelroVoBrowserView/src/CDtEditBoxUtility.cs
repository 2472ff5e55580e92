/*
 * Supports in-place renaming with CDtEditBox inside list and tree views: finding a popup's window
 * handle, scrolling the edited item into view, restoring edit mode, and handling the
 * rename-processing flag. When SetIsRenameProcessing raises the flag, it acts on the box's state.
 * If the box is already in edit mode, the typed text goes into EditText and the IDtRenameInfo edit
 * context. If not, the item is only scrolled into view and the tree gets focus. RetryEditMode
 * restores the selection and focus around an edit box, keeping IsRenameProcessing raised while it
 * runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 編集コントロールユーティリティクラス
    /// </summary>
    public static class CDtEditBoxUtility
    {
        #region メソッド
        #region 公開メソッド
        /// <summary>
        /// 指定したポップアップのハンドル取得メソッド
        /// </summary>
        /// <param name="i_popup">検索対象のポップアップ</param>
        /// <returns>ハンドル</returns>
        public static IntPtr GetHwnd(Popup i_popup)
        {
            // IntPtr.Zero is returned for a missing popup or child. It is also returned, with an
            // error log, when the child is not hosted in an HwndSource.
            if (i_popup == null || i_popup.Child == null)
            {
                return IntPtr.Zero;
            }

            var source = PresentationSource.FromVisual(i_popup.Child) as HwndSource;
            if (source == null)
            {
                CDtDefines.Logger.LogError("CDtEditBox.GetHwnd source is null");
                return IntPtr.Zero;
            }

            return source.Handle;
        }

        /// <summary>
        /// 指定したEditBoxが可視エリア内に表示されるようスクロールする
        /// </summary>
        /// <param name="i_editBox">対象EditBox</param>
        /// <param name="i_isStart">変更開始／終了判定フラグ、開始：true、終了：false</param>
        public static void ScrollIntoEditBoxItem(UIElement i_editBox, bool i_isStart)
        {
            if (i_editBox != null)
            {
                // The nearest enclosing CDtCommonListView is tried first; a CDtCommonTreeView is
                // looked for only when there is none.
                var listView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonListView>(i_editBox);
                if (listView != null)
                {
                    // Calls the behavior's property-changed handler directly with a false-to-true
                    // change, running its scroll-into-view logic without setting the property.
                    // i_isStart plays no part in this list branch.
                    CDtItemsControlBehavior.OnIsScrollIntoViewPropertyChanged(
                        listView,
                        new DependencyPropertyChangedEventArgs(CDtItemsControlBehavior.IsScrollIntoViewProperty, false, true));

                    Point point = i_editBox.TranslatePoint(new Point(0, 0), listView);
                    // When the box's left edge lies outside the list horizontally, the offset
                    // moves so that edge sits 10 units inside. For example, offset 200 with the
                    // edge at X = -30 gives 200 - 30 - 10 = 160, which puts the edge at X = 10.
                    if (point.X < 0 || point.X > listView.ActualWidth)
                    {
                        listView.ScrollViewer.ScrollToHorizontalOffset(
                            listView.ScrollViewer.HorizontalOffset + point.X - 10);
                    }
                }
                else
                {
                    var treeView = CDtViewGetUtility.FindVisualAncestorEx<CDtCommonTreeView>(i_editBox);
                    if (treeView != null)
                    {
                        var targetItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(i_editBox);
                        if (targetItem != null)
                        {
                            // At the start of a rename the tree only takes focus. Otherwise the
                            // item's IDtTreeItem data context is brought into view, and that step
                            // is skipped when the DataContext is of another type.
                            if (i_isStart)
                            {
                                treeView.Focus();
                            }
                            else
                            {
                                var treeItem = targetItem.DataContext as IDtTreeItem;
                                if (treeItem != null)
                                {
                                    treeView.BringItemIntoView(treeItem);
                                }
                            }

                            // The same horizontal correction as in the list branch, measured
                            // against the tree.
                            var point = i_editBox.TranslatePoint(new Point(0, 0), treeView);
                            if (point.X < 0 || point.X > treeView.ActualWidth)
                            {
                                treeView.ScrollViewer.ScrollToHorizontalOffset(
                                    treeView.ScrollViewer.HorizontalOffset + point.X - 10);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 編集モードの強制再開処理
        /// 対象エディット:Edit部のTextBlock変更通知からのUI更新による編集モード停止処理の解除
        /// </summary>
        /// <param name="i_sender">対象エディット</param>
        public static void RetryEditMode(object i_sender)
        {
            CDtEditBox editBox = i_sender as CDtEditBox;
            if (editBox == null)
            {
                return;
            }

            try
            {
                // Raised for the whole retry and lowered in finally, even if a step throws.
                editBox.IsRenameProcessing = true;

                ListViewItem targetItem = CDtViewGetUtility.FindVisualAncestorEx<ListViewItem>(editBox);
                if (targetItem != null)
                {
                    var listView = CDtViewGetUtility.FindVisualAncestorEx<ListView>(targetItem);
                    if (listView != null)
                    {
                        // Leaves the target as the only selected item. With no selection it is
                        // simply selected; otherwise everything is unselected first.
                        if ((listView.SelectedItems.Count != 1 || !targetItem.IsSelected))
                        {
                            if (listView.SelectedItems.Count == 0)
                            {
                                targetItem.IsSelected = true;
                            }
                            else
                            {
                                listView.UnselectAll();
                                targetItem.IsSelected = true;
                            }
                        }
                    }
                }

                // Runs separately from the list branch, for an edit box inside a TreeViewItem.
                TreeViewItem targetTreeItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(editBox);
                if (targetTreeItem != null && !targetTreeItem.IsSelected)
                {
                    targetTreeItem.IsSelected = true;
                }

                if (editBox.IsVisible)
                {
                    if (!editBox.IsInEditMode)
                    {
                        editBox.IsInEditMode = true;
                    }

                    if (editBox.TextBox != null)
                    {
                        // Keyboard focus goes to the TextBox on both sides of the popup focus
                        // call, so it ends on the TextBox before the text is selected.
                        editBox.TextBox.Text = editBox.Text;
                        editBox.SetTextBoxKeyboardFocus();
                        editBox.SetPopupFocus();
                        editBox.SetTextBoxKeyboardFocus();
                        editBox.SelectEditText();
                    }
                }
                else
                {
                    // A hidden box only has its text reset and leaves edit mode.
                    if (editBox.TextBox != null)
                    {
                        editBox.TextBox.Text = editBox.Text;
                    }

                    editBox.IsInEditMode = false;
                }
            }
            finally
            {
                editBox.IsRenameProcessing = false;
            }
        }

        /// <summary>
        /// Is Rename Processingの設定変更通知からのリネーム開始、終了処理
        /// </summary>
        /// <param name="i_sender">対象EditBox</param>
        /// <param name="i_isRenameProcessing">変更開始／終了判定フラグ、開始：true、終了：false</param>
        public static void SetIsRenameProcessing(object i_sender, bool i_isRenameProcessing)
        {
            CDtEditBox editBox = i_sender as CDtEditBox;
            if (editBox == null)
            {
                CDtDefines.Logger.LogError("EditBox is null at setIsRenameProcessing.");
                return;
            }

            // The flag is stored first, so the branches below read the new value back.
            editBox.IsRenameProcessing = i_isRenameProcessing;
            if (editBox.IsInEditMode && editBox.IsRenameProcessing)
            {
                ScrollIntoEditBoxItem(editBox, false);

                IDtRenameInfo editContext = editBox.EditContext as IDtRenameInfo;
                // Text is copied only when the context allows renaming. The TextBox's text is
                // preferred, and Text is used when there is no TextBox.
                if (editContext != null && editContext.CanRename)
                {
                    if (editBox.TextBox != null)
                    {
                        editBox.EditText = editBox.TextBox.Text;
                    }
                    else
                    {
                        editBox.EditText = editBox.Text;
                    }

                    // EditName is written only when it is non-null and different, so EditName "a"
                    // with EditText "a" leaves the context untouched.
                    if (editContext.EditName != null && !editContext.EditName.Equals(editBox.EditText))
                    {
                        editContext.EditName = editBox.EditText;
                    }
                }
                else
                {
                    CDtDefines.Logger.LogError("EditContext(value={0}) or TextBox(value={1}) is null.", editContext, editBox.TextBox);
                }
            }
            else if (!editBox.IsInEditMode && editBox.IsRenameProcessing)
            {
                // When the box is not in edit mode, raising the flag only scrolls with the start
                // behaviour. Lowering the flag does nothing beyond storing it.
                ScrollIntoEditBoxItem(editBox, true);
            }
        }

        /// <summary>
        /// Is Rename Processingの取得アクセサ
        /// </summary>
        /// <param name="i_sender">対象EditBox</param>
        /// <returns>Is Rename Processingプロパティ値</returns>
        public static bool GetIsRenameProcessing(object i_sender)
        {
            CDtEditBox editBox = i_sender as CDtEditBox;
            if (editBox == null)
            {
                // A sender that is not a CDtEditBox is logged and reported as false.
                CDtDefines.Logger.LogError("EditBox is null at getIsRenameProcessing.");
                return false;
            }

            return editBox.IsRenameProcessing;
        }
        #endregion 公開メソッド
        #endregion メソッド
    }
}
