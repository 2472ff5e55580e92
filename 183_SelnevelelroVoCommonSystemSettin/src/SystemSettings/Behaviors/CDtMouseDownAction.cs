/*
 * Runs when its trigger fires with mouse-button event args, and holds the user on the current
 * setting unit while that unit's data fails IsValidData. It reads the unit that
 * CDtTreeViewBehavior stores in the dialog view model's SelectedSettingUnit and marks the mouse
 * event handled when validation fails.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.ViewModel;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings.Behaviors
{
  using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
  /// <summary>
  /// <para>Class name : CDtMouseDownAction</para>
  /// </summary>
  public class CDtMouseDownAction : TriggerAction<FrameworkElement>
  {
    /// <summary>dependency property</summary>
    public static readonly DependencyProperty BehaviorParameterProperty = DependencyProperty.Register("BehaviorParameter", typeof(Object), typeof(CDtMouseDownAction), new UIPropertyMetadata(null));
    /// <summary>
    /// <para>Property name : BehaviorParameter</para>
    /// <para>description</para>
    /// <para>- Get / Set</para>
    /// </summary>
    public Object BehaviorParameter
    {
      get
      {
        // The value is stored in the dependency property, so it can be bound in XAML; Invoke
        // expects it to be the settings TreeView.
        return GetValue(BehaviorParameterProperty);
      }
      set
      {
        SetValue(BehaviorParameterProperty, value);
      }
    }
    /// <summary>
    /// 指定イベントに関連付けられたActionを実行する
    /// </summary>
    /// <param name="parameter">イベントハンドラの2番目の引数</param>
    protected override void Invoke(object parameter)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
        var arg = parameter as MouseButtonEventArgs;
        // The TreeView's DataContext must be the dialog view model. If either cast gives null, the
        // next dereference throws and is caught below.
        var treeView = this.BehaviorParameter as TreeView;
        var viewModel = treeView.DataContext as CDtSystemSettingsDialogViewModel;
        //□□□ 選択解除前の項目についてValidationチェックを実施するとともに
        //□□□     チェックでエラーが発生する場合は 選択解除 をキャンセルする。
        CDtSettingUnitBase unitBase = viewModel.SelectedSettingUnit;
        var hasNoError = unitBase.IsValidData();
        if (!hasNoError)
        {
          // Marking the routed event handled keeps it from reaching later handlers that do not ask
          // for handled events, so the click does not go on to change the selection.
          arg.Handled = true;
        }
      }
      catch (NullReferenceException ex)
      {
        // Only NullReferenceException is caught: a missing tree, view model, selected unit or
        // mouse args is logged, and the event is left unhandled.
        CDtDefines.Logger.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", ex);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }
  }
}
