/*
 * Adds two behaviours to tree views. SelectCommand runs a command with SelectCommandParameter
 * whenever the selected item changes. VirtualizationSelectedItem asks a CDtCommonTreeView to bring
 * an item into view. The bring-into-view call is queued on the tree's dispatcher at Send priority
 * and runs under a static lock. An exception from that call is logged and not rethrown.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// Attached property for TreeView.
    /// the purpose is to invoke a command when the selected item changes.
    /// </summary>
    public static class CDtTreeViewBehavior
    {
        #region SelectCommand
        /// <summary>
        /// SelectCommand const for dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectCommandProperty =
            DependencyProperty.RegisterAttached(
            "SelectCommand",
            typeof(ICommand),
            typeof(CDtTreeViewBehavior),
            new PropertyMetadata(null, new PropertyChangedCallback(onCommandPropertyChanged))
            );

        /// <summary>
        /// Get SelectCommand parameter.
        /// </summary>
        /// <param name="tree">TreeView</param>
        /// <returns>tree's SelectCommand parameter</returns>
        public static ICommand GetSelectCommand(DependencyObject tree)
        {
            // Returns null for a null tree instead of throwing.
            if (tree == null) return null;
            return (ICommand)tree.GetValue(SelectCommandProperty);
        }

        /// <summary>
        /// Set SelectCommand parameter.
        /// </summary>
        /// <param name="tree">TreeView</param>
        /// <param name="value">tree parameter's value.</param>
        public static void SetSelectCommand(DependencyObject tree, ICommand value)
        {
            if (tree == null) return;
            tree.SetValue(SelectCommandProperty, value);
        }

        /// <summary>
        /// Attach or detach the selected item changed handler.
        /// </summary>
        /// <param name="dep">TreeView</param>
        /// <param name="e">new value that has been changed.</param>
        private static void onCommandPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            var tree = dep as TreeView;
            if (tree == null)
            {
                return;
            }

            // Any value that is not a command, null included, removes the handler. A command first
            // removes and then adds the handler, so replacing the command keeps a single
            // subscription.
            if (e.NewValue is ICommand == false)
            {
                tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(tree_SelectedItemChanged);
            }
            else
            {
                tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(tree_SelectedItemChanged);
                tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(tree_SelectedItemChanged);
            }
        }

        /// <summary>
        /// Invoke command onItemChange
        /// </summary>
        /// <param name="sender">TreeView object.</param>
        /// <param name="e"></param>
        private static void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The command and parameter are read from the tree that raised the event, taken from
            // OriginalSource rather than sender.
            var tree = e.OriginalSource as TreeView;
            if (tree == null)
            {
                return;
            }
            var command = GetSelectCommand(tree);
            // The parameter passed is SelectCommandParameter, not the newly selected item; if it
            // was never set, it is the empty-string default. It is read twice, once for CanExecute
            // and once for Execute.
            if (command != null && command.CanExecute(GetSelectCommandParameter(tree)))
            {
                command.Execute(GetSelectCommandParameter(tree));
            }
        }

        #endregion SelectCommand

        #region CommandParameter
        /// <summary>
        /// Set SelectCommand parameter property.
        /// </summary>
        public static readonly DependencyProperty SelectCommandParameterProperty =
            DependencyProperty.RegisterAttached(
            "SelectCommandParameter",
            typeof(object),
            typeof(CDtTreeViewBehavior),
            new PropertyMetadata("")
            );

        /// <summary>
        /// Get SelectCommand parameter.
        /// </summary>
        /// <param name="tree">TreeView</param>
        /// <returns>tree's SelectCommand parameter</returns>
        public static object GetSelectCommandParameter(DependencyObject tree)
        {
            // Returns null for a null tree and the empty-string default when no parameter has been
            // set.
            if (tree == null) return null;
            return tree.GetValue(SelectCommandParameterProperty);
        }

        /// <summary>
        /// Set SelectCommand parameter.
        /// </summary>
        /// <param name="tree">TreeView</param>
        /// <param name="value">tree parameter's value.</param>
        public static void SetSelectCommandParameter(DependencyObject tree, object value)
        {
            if (tree == null) return;
            tree.SetValue(SelectCommandParameterProperty, value);
        }
        #endregion CommandParameter

        #region Object Selection With Bring Into View
        public static readonly DependencyProperty VirtualizationSelectedItemProperty =
            DependencyProperty.RegisterAttached(
            "VirtualizationSelectedItem",
            typeof(object),
            typeof(CDtTreeViewBehavior),
            new UIPropertyMetadata(null, new PropertyChangedCallback(onVirtualizationSelectedItemChanged)));

        public static object GetVirtualizationSelectedItem(DependencyObject treeView)
        {
            if (treeView == null) return false;
            return treeView.GetValue(VirtualizationSelectedItemProperty);
        }

        public static void SetVirtualizationSelectedItem(DependencyObject treeView, object value)
        {
            if (treeView == null) return;
            treeView.SetValue(VirtualizationSelectedItemProperty, value);
        }

        /// <summary>
        /// One lock object is shared by every tree, so at most one bring-into-view call holds it at
        /// a time.
        /// </summary>
        private static object s_bringItemLock = new object();

        /// <summary>
        /// Bring specified dir into view
        /// </summary>
        /// <param name="dep">Target ibject</param>
        /// <param name="e">virtualization item</param>
        private static void onVirtualizationSelectedItemChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            var commonTree = dep as CDtCommonTreeView;
            // A null value does nothing, so clearing the property leaves the tree as it is.
            // Setting the same item again does not raise the callback, so bringing that item into
            // view a second time needs a different value in between.
            if (commonTree == null || e.NewValue == null) return;
            Action act = () =>
            {
                lock (s_bringItemLock)
                {
                    try
                    {
                        // A value that is not an IDtTreeItem is passed on as null.
                        commonTree.BringItemIntoView(e.NewValue as IDtTreeItem);
                    }
                    catch (Exception ex)
                    {
                        // Only the value's text and the exception are logged; the exception does
                        // not leave the dispatcher callback.
                        CDtDefines.Logger.LogError("BringTreeItem failed. Value={0}", e.NewValue.ToString());
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            };
            // BeginInvoke returns at once, so this callback finishes before the item is brought
            // into view. The action runs later on the tree's dispatcher thread at Send, the
            // highest dispatcher priority.
            commonTree.Dispatcher.BeginInvoke(act, DispatcherPriority.Send);
        }
        #endregion Object Selection With Bring Into View
    }
}
