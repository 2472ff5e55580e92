// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: StoryboardAction and
// ControlStoryboardAction, which plays, stops, pauses, resumes or skips its Storyboard.
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Microsoft.Expression.Interactivity.Media
{
    /// <summary>What a ControlStoryboardAction does with its storyboard.</summary>
    public enum ControlStoryboardOption
    {
        /// <summary>Begin it.</summary>
        Play,
        /// <summary>Stop it.</summary>
        Stop,
        /// <summary>Pause it when running, else resume or begin it.</summary>
        TogglePlayPause,
        /// <summary>Pause it.</summary>
        Pause,
        /// <summary>Resume it.</summary>
        Resume,
        /// <summary>Skip to its end.</summary>
        SkipToFill
    }

    /// <summary>
    /// An action working on a storyboard.
    /// </summary>
    public abstract class StoryboardAction : TriggerAction<DependencyObject>
    {
        /// <summary>The storyboard.</summary>
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof(Storyboard), typeof(StoryboardAction), new FrameworkPropertyMetadata(null));
    }

    /// <summary>
    /// An action that controls a storyboard.
    /// </summary>
    public class ControlStoryboardAction : StoryboardAction
    {
        /// <summary>What is done with the storyboard (default Play).</summary>
        public static readonly DependencyProperty ControlStoryboardProperty =
            DependencyProperty.Register("ControlStoryboard", typeof(ControlStoryboardOption), typeof(ControlStoryboardAction), new FrameworkPropertyMetadata(ControlStoryboardOption.Play));

        /// <summary>
        /// Does ControlStoryboard with the storyboard.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            Storyboard storyboard = (Storyboard)GetValue(StoryboardProperty);
            if (storyboard == null)
            {
                return;
            }
            switch ((ControlStoryboardOption)GetValue(ControlStoryboardProperty))
            {
                case ControlStoryboardOption.Play:
                    storyboard.Begin();
                    break;
                case ControlStoryboardOption.Stop:
                    storyboard.Stop();
                    break;
                case ControlStoryboardOption.TogglePlayPause:
                    if (storyboard.GetCurrentState() == ClockState.Stopped)
                    {
                        storyboard.Begin();
                    }
                    else if (storyboard.GetIsPaused())
                    {
                        storyboard.Resume();
                    }
                    else
                    {
                        storyboard.Pause();
                    }
                    break;
                case ControlStoryboardOption.Pause:
                    storyboard.Pause();
                    break;
                case ControlStoryboardOption.Resume:
                    storyboard.Resume();
                    break;
                case ControlStoryboardOption.SkipToFill:
                    storyboard.SkipToFill();
                    break;
            }
        }
    }
}
