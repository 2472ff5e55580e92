/*
 * Offers internal setters for two RibbonControlService attached properties, marking an element as
 * placed in a control group or in the Quick Access Toolbar. Each setter throws
 * ArgumentNullException for a null element before writing the value.
 */
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Ribbon;

    public static class CDtRibbonControlService
    {
        internal static void SetIsInControlGroup(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(RibbonControlService.IsInControlGroupProperty, value);
        }

        internal static void SetIsInQuickAccessToolBar(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(RibbonControlService.IsInQuickAccessToolBarProperty, value);
        }
    }
}
