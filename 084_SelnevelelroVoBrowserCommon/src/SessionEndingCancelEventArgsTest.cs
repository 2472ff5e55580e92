using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Provides data for Windows Session Manager events notifying an application of change in personal settings.
    /// </summary>
    [Serializable]
    public class SessionEndingCancelEventArgsTest
    {
        /// <summary>
        /// Get or sets value associated whith the reason shutdown  must be canceled.
        /// </summary>
        /// <value> The reason Session End </value>
        public ReasonSessionEnding ReasonSessionEnding
        {
            // This holds the WPF ReasonSessionEnding value, which is Logoff or Shutdown.
            get;
            set;
        }

        /// <summary>
        /// Get or sets whether shutdown should be stopped.
        /// </summary>
        /// <value>A value indicating whether the operation should be cancelled; otherwise, false.</value>
        public bool Cancel
        {
            // Starts as false, so the session ends unless a handler sets it to true.
            get;
            set;
        }
    }
}
