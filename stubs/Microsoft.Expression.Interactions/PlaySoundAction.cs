// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: PlaySoundAction, which plays the
// sound file Source at Volume.
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Media
{
    /// <summary>
    /// An action that plays a sound.
    /// </summary>
    public class PlaySoundAction : TriggerAction<DependencyObject>
    {
        /// <summary>The sound file.</summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(Uri), typeof(PlaySoundAction), new FrameworkPropertyMetadata(null));

        /// <summary>The volume, 0 to 1 (default 0.5).</summary>
        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register("Volume", typeof(double), typeof(PlaySoundAction), new FrameworkPropertyMetadata(0.5));

        /// <summary>The player of the last sound (kept so that it plays to the end).</summary>
        private MediaPlayer m_player;

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            Uri source = (Uri)GetValue(SourceProperty);
            if (source == null)
            {
                return;
            }
            m_player = new MediaPlayer();
            m_player.Open(source);
            m_player.Volume = (double)GetValue(VolumeProperty);
            m_player.Play();
        }
    }
}
