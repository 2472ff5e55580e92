// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: StoryboardTrigger and
// StoryboardCompletedTrigger, which fires when its Storyboard completes.
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Microsoft.Expression.Interactivity.Media
{
    /// <summary>
    /// A trigger watching a storyboard.
    /// </summary>
    public abstract class StoryboardTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>The storyboard.</summary>
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof(Storyboard), typeof(StoryboardTrigger), new FrameworkPropertyMetadata(null, storyboardChanged));

        /// <summary>Called when the storyboard is replaced.</summary>
        /// <param name="args">the change</param>
        protected virtual void OnStoryboardChanged(DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>Hands the change on.</summary>
        private static void storyboardChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            ((StoryboardTrigger)i_obj).OnStoryboardChanged(i_e);
        }
    }

    /// <summary>
    /// A trigger that fires when its storyboard completes.
    /// </summary>
    public class StoryboardCompletedTrigger : StoryboardTrigger
    {
        /// <summary>
        /// Watches the new storyboard's completion instead of the old one's.
        /// </summary>
        /// <param name="args">the change</param>
        protected override void OnStoryboardChanged(DependencyPropertyChangedEventArgs args)
        {
            Storyboard oldStoryboard = args.OldValue as Storyboard;
            if (oldStoryboard != null)
            {
                oldStoryboard.Completed -= storyboardCompleted;
            }
            Storyboard newStoryboard = args.NewValue as Storyboard;
            if (newStoryboard != null)
            {
                newStoryboard.Completed += storyboardCompleted;
            }
        }

        /// <summary>Fires on completion.</summary>
        private void storyboardCompleted(object i_sender, EventArgs i_e)
        {
            InvokeActions(i_e);
        }
    }
}
