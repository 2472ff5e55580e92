// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: GoToStateAction, which moves its
// target to the visual state StateName.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// An action that moves its target (a control, else an element) to a visual state.
    /// </summary>
    public class GoToStateAction : TargetedTriggerAction
    {
        /// <summary>The name of the visual state.</summary>
        public static readonly DependencyProperty StateNameProperty =
            DependencyProperty.Register("StateName", typeof(string), typeof(GoToStateAction), new FrameworkPropertyMetadata(null));

        /// <summary>Whether visual transitions run (default true).</summary>
        public static readonly DependencyProperty UseTransitionsProperty =
            DependencyProperty.Register("UseTransitions", typeof(bool), typeof(GoToStateAction), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Moves the target to the state.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            string stateName = (string)GetValue(StateNameProperty);
            bool useTransitions = (bool)GetValue(UseTransitionsProperty);
            FrameworkElement element = Target as FrameworkElement;
            if (element == null || string.IsNullOrEmpty(stateName))
            {
                return;
            }
            Control control = element as Control;
            if (control != null)
            {
                VisualStateManager.GoToState(control, stateName, useTransitions);
            }
            else
            {
                VisualStateManager.GoToElementState(element, stateName, useTransitions);
            }
        }
    }
}
