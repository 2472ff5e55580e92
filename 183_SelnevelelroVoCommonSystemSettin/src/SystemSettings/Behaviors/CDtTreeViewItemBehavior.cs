/*
 * Provides an attached bool property that, when set to true on a TreeViewItem, scrolls that item
 * into view each time it becomes selected. Changing the property subscribes or unsubscribes a
 * shared static Selected handler, and the handler calls BringIntoView only on the item that raised
 * the event.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings.Behaviors
{
  using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
  /// <summary>
  /// <para>Class name : CDtTreeViewItemBehavior</para>
  /// </summary>
  public class CDtTreeViewItemBehavior
  {
    /// <summary>Attached property deciding whether a selected item is scrolled into view.</summary>
    public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
                                               DependencyProperty.RegisterAttached("IsBroughtIntoViewWhenSelected",
                                                                                    typeof(bool),
                                                                                    typeof(CDtTreeViewItemBehavior),
                                                                                    new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

    /// <summary>
    /// The constructor is internal because the class is used only through its static property,
    /// accessors and handlers.
    /// </summary>
    internal CDtTreeViewItemBehavior()
    {
    }

    /// <summary>Getter method for IsBroughtIntoViewWhenSelected property.Decide whether to scroll into view.</summary>
    /// <param name="param">Affected TreeViewItem.</param>
    public static bool GetIsBroughtIntoViewWhenSelected(DependencyObject param)
    {
      // Any object that is not a TreeViewItem reads as false, the same as the registered default.
      bool bResult = false;
      TreeViewItem treeViewItem = param as TreeViewItem;
      if (treeViewItem != null)
      {
        bResult = (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
      }

      return bResult;
    }

    /// <summary>Setter method for IsBroughtIntoViewWhenSelected property.Decide whether to scroll into view.</summary>
    /// <param name="param">Affected TreeViewItem.</param>
    /// <param name="value">Property value.</param>
    public static void SetIsBroughtIntoViewWhenSelected(DependencyObject param, bool value)
    {
      TreeViewItem treeViewItem = param as TreeViewItem;
      if (treeViewItem != null)
      {
        // Non-TreeViewItem targets are ignored without an error.
        treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
      }
    }

    static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", d, e);
      TreeViewItem item = d as TreeViewItem;
      // A boxed bool matches the bool? pattern, so this test only filters out non-bool values. WPF
      // calls this callback only when the value actually changes, so repeated true settings do not
      // subscribe twice.
      if (item != null && e.NewValue is bool?)
      {
        if ((bool)e.NewValue)
        {
          // The handler is static and shared by all items, so subscribing adds no per-item state
          // to keep track of.
          item.Selected += OnTreeViewItemSelected;
        }
        else
        {
          item.Selected -= OnTreeViewItemSelected;
        }
      }
      CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
    }
    ///<summary>Event implicitly called when item selectedly changed.Scroll the new selected item into view.</summary>
    static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);
      // Selected is a bubbling routed event, so parent items also receive it; comparing sender
      // with OriginalSource limits scrolling to the item that was actually selected and not to its
      // ancestors.
      if (sender == e.OriginalSource)
      {
        TreeViewItem item = e.OriginalSource as TreeViewItem;
        if (item != null)
        {
          item.BringIntoView();
        }
      }
      CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
    }
  }
}
