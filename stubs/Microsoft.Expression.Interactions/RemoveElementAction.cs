// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: RemoveElementAction, which takes
// its target element out of its parent.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// An action that removes its target element from its parent panel, content control, decorator or items control.
    /// </summary>
    public class RemoveElementAction : TargetedTriggerAction
    {
        /// <summary>
        /// Removes the target from its parent.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            FrameworkElement element = Target as FrameworkElement;
            if (element == null)
            {
                return;
            }
            DependencyObject parent = element.Parent;
            if (parent is Panel)
            {
                ((Panel)parent).Children.Remove(element);
            }
            else if (parent is ContentControl && ((ContentControl)parent).Content == element)
            {
                ((ContentControl)parent).Content = null;
            }
            else if (parent is Decorator && ((Decorator)parent).Child == element)
            {
                ((Decorator)parent).Child = null;
            }
            else if (parent is ItemsControl)
            {
                ((ItemsControl)parent).Items.Remove(element);
            }
        }
    }
}
