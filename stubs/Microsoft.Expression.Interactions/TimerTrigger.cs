// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: TimerTrigger. When its event is
// raised it starts a timer that runs the actions every MillisecondsPerTick, TotalTicks times (forever when
// TotalTicks is not positive).
using System;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// A trigger that, once its event is raised, fires on a timer.
    /// </summary>
    public class TimerTrigger : System.Windows.Interactivity.EventTrigger
    {
        /// <summary>The time between two firings, in milliseconds (default 1000).</summary>
        public static readonly DependencyProperty MillisecondsPerTickProperty =
            DependencyProperty.Register("MillisecondsPerTick", typeof(double), typeof(TimerTrigger), new FrameworkPropertyMetadata(1000.0));

        /// <summary>How many times it fires (default -1: without end).</summary>
        public static readonly DependencyProperty TotalTicksProperty =
            DependencyProperty.Register("TotalTicks", typeof(int), typeof(TimerTrigger), new FrameworkPropertyMetadata(-1));

        /// <summary>The running timer, or null.</summary>
        private DispatcherTimer m_timer;

        /// <summary>How many times it has fired since the timer started.</summary>
        private int m_tickCount;

        /// <summary>
        /// Starts the timer (again) when the event is raised.
        /// </summary>
        /// <param name="eventArgs">the event's arguments, handed to the actions on each firing</param>
        protected override void OnEvent(EventArgs eventArgs)
        {
            stopTimer();
            m_tickCount = 0;
            m_timer = new DispatcherTimer();
            m_timer.Interval = TimeSpan.FromMilliseconds((double)GetValue(MillisecondsPerTickProperty));
            m_timer.Tick += (i_sender, i_e) =>
            {
                InvokeActions(eventArgs);
                m_tickCount++;
                int totalTicks = (int)GetValue(TotalTicksProperty);
                if (totalTicks > 0 && m_tickCount >= totalTicks)
                {
                    stopTimer();
                }
            };
            m_timer.Start();
        }

        /// <summary>Stops the timer on detach.</summary>
        protected override void OnDetaching()
        {
            stopTimer();
            base.OnDetaching();
        }

        /// <summary>Stops the timer, if running.</summary>
        private void stopTimer()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer = null;
            }
        }
    }
}
