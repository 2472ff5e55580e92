/*
 * Keeps the dialog view model's SelectedSettingUnit in step with the TreeView it is attached to,
 * and removes itself from that TreeView's behaviors once the tree unloads.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings.Behaviors
{
  using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
  /// <summary>
  /// <para>Class name : CDtTreeViewBehavior</para>
  /// </summary>
  public class CDtTreeViewBehavior : Behavior<TreeView>
  {
    /// <summary>
    /// <para>Constructor : 引数なしコンストラクタ</para>
    /// </summary>
    public CDtTreeViewBehavior()
    {
    }

    /// <summary>
    /// override method OnAttached
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      // Both handlers are hooked here and unhooked in OnDetaching, so the behavior only reacts
      // while it is attached.
      AssociatedObject.SelectedItemChanged += this.selectedItemChanged;
      AssociatedObject.Unloaded += this.unLoaded;
    }

    /// <summary>
    /// override method OnDetaching
    /// </summary>
    protected override void OnDetaching()
    {
      base.OnDetaching();
      AssociatedObject.SelectedItemChanged -= this.selectedItemChanged;
      AssociatedObject.Unloaded -= this.unLoaded;
    }

    /// <summary>
    /// treeView selected item changed.
    /// </summary>
    private void selectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);
      TreeView treeView = sender as TreeView;
      if (treeView != null)
      {
        // The Grid found from the tree's logical parents supplies the view model; if that
        // element's DataContext is not the dialog view model, nothing is updated.
        var unitUI = UIUtility.FindFrameworkElementFromLogicalParent(treeView, typeof(Grid));
        CDtSystemSettingsDialogViewModel viewModel = unitUI.DataContext as CDtSystemSettingsDialogViewModel;
        if (viewModel != null)
        {
          // A selected item that is not a CDtSettingUnitBase sets the property to null.
          // CDtMouseDownAction later reads this value to validate the unit.
          viewModel.SelectedSettingUnit = treeView.SelectedItem as CDtSettingUnitBase;
        }
      }
      CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
    }

    /// <summary>
    /// treeview unloaded.
    /// </summary>
    private void unLoaded(object sender, RoutedEventArgs args)
    {
      // Removing the behavior from the attached collection detaches it, which runs OnDetaching and
      // unhooks both handlers; it does not attach again if the tree is reloaded.
      Interaction.GetBehaviors(AssociatedObject).Remove(this);
    }
  }
}
