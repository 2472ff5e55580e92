/*
 * Gives an element one of three shared ribbon context menus, chosen by an enum set through an
 * attached property. Setting the property runs the change callback. The callback looks up the menu
 * resource by key the first time it is needed on the current thread, keeps it in a thread-static
 * field and assigns it to the element's ContextMenu. None, or any value not handled, leaves
 * ContextMenu null. The getter logs and throws on a null target, while the setter skips a null
 * target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
  /// <summary>
  /// ドキュメントリボンのコンテキストメニュー用アタッチドプロパティ。
  /// 基本的にRibbonContextMenuType列挙体で指定を行います。
  /// </summary>
  public static class CDtRibbonContextMenuAttached
  {
    /// <summary>
    /// どのコンテキストメニューを使用するか（列挙体で指定）
    /// </summary>
    public static readonly DependencyProperty RibbonContextMenuTypeProperty =
        DependencyProperty.RegisterAttached(
            "RibbonContextMenuType",
            typeof(RibbonContextMenuType),
            typeof(CDtRibbonContextMenuAttached),
            new UIPropertyMetadata(RibbonContextMenuType.None, onRibbonContextMenuTypeChanged));

    /// <summary>
    /// どのコンテキストメニューを使用するか（列挙体で指定）
    /// </summary>
    /// <param name="i_obj"></param>
    /// <returns></returns>
    public static RibbonContextMenuType GetRibbonContextMenuType(DependencyObject i_obj)
    {
      // The getter fails loudly on null, unlike the setter below, which returns without doing
      // anything.
      if (i_obj == null)
      {
        CDtDefines.Logger.LogError("i_objがnullです", new object[] { i_obj });
        throw new System.ArgumentNullException("i_obj");
      }
      return (RibbonContextMenuType)i_obj.GetValue(RibbonContextMenuTypeProperty);
    }

    /// <summary>
    /// どのコンテキストメニューを使用するか（列挙体で指定）
    /// </summary>
    /// <param name="i_obj"></param>
    /// <param name="i_value"></param>
    public static void SetRibbonContextMenuType(DependencyObject i_obj, RibbonContextMenuType i_value)
    {
      // A null target is ignored with no log and no exception, so the property is never set and
      // the change callback never runs.
      if (i_obj != null)
      {
        i_obj.SetValue(RibbonContextMenuTypeProperty, i_value);
      }
    }
    /// <summary>
    /// どのコンテキストメニューを使用するか（列挙体で指定）に変更があった場合に呼ばれるコールバックメソッド
    /// </summary>
    /// <param name="i_dependencyObject"></param>
    /// <param name="io_args"></param>
    private static void onRibbonContextMenuTypeChanged(DependencyObject i_dependencyObject, DependencyPropertyChangedEventArgs io_args)
    {
      // Only FrameworkElement exposes ContextMenu, so on any other DependencyObject the value is
      // stored but no menu is attached.
      var controlElement = i_dependencyObject as FrameworkElement;
      if (controlElement != null)
      {
        var value = (RibbonContextMenuType)io_args.NewValue;
        // This stays null for None and for unlisted enum values, so switching an element back to
        // None removes the menu it had.
        RibbonContextMenu ribbonContextMenu = null;
        switch (value)
        {
          case RibbonContextMenuType.Add:
            if (s_addRibbonContextMenu == null)
            {
              // If the key is missing or the resource is not a RibbonContextMenu, the cache stays
              // null and the lookup is tried again on the next change.
              s_addRibbonContextMenu = Application.Current.TryFindResource("RibbonAddContextMenu") as RibbonContextMenu;
            }
            ribbonContextMenu = s_addRibbonContextMenu;
            break;
          case RibbonContextMenuType.Delete:
            if (s_deleteRibbonContextMenu == null)
            {
              s_deleteRibbonContextMenu = Application.Current.TryFindResource("RibbonDeleteContextMenu") as RibbonContextMenu;
            }
            ribbonContextMenu = s_deleteRibbonContextMenu;
            break;
          case RibbonContextMenuType.Normal:
            if (s_normalRibbonContextMenu == null)
            {
              s_normalRibbonContextMenu = Application.Current.TryFindResource("RibbonNormalContextMenu") as RibbonContextMenu;
            }
            ribbonContextMenu = s_normalRibbonContextMenu;
            break;
          default:
            break;
        }
        // Every element set to the same type on a thread receives the same cached menu instance.
        controlElement.ContextMenu = ribbonContextMenu;
      }
    }
    /// <summary>
    /// Thread-static fields start null on each thread, so each UI thread keeps its own cache and
    /// does its own resource lookup.
    /// </summary>
    [ThreadStatic]
    private static RibbonContextMenu s_addRibbonContextMenu;

    [ThreadStatic]
    private static RibbonContextMenu s_deleteRibbonContextMenu;

    [ThreadStatic]
    private static RibbonContextMenu s_normalRibbonContextMenu;
  }
}
