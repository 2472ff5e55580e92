using System;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Provides data for Windows CommandsServerCom.RenameCommand.
    /// </summary>
    public class CDtRenameArgs : RoutedEventArgs, IDtCommandArgs
    {
        #region Field

        /// <summary>
        /// Retry event.
        /// </summary>
        private static Action<object> s_retryAction;

        /// <summary>
        /// Processing action.
        /// </summary>
        private static Action<object, bool> s_setIsRenameProcessingAction;

        /// <summary>
        /// Processing action.
        /// </summary>
        private static Func<object, bool> s_getIsRenameProcessingAction;

        #endregion

        #region Constructors

        /// <summary>
        /// Hides generated constructor.
        /// </summary>
        private CDtRenameArgs()
            : base()
        {
            // These match the field defaults. The public constructor does not chain here, but its
            // flags start as false anyway.
            this.IsRetry = false;
            this.IsCancel = false;
            this.IsSync = false;
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of RoutedEventArgs using the RoutedEvent.
        /// </summary>
        /// <param name="i_event">The routed event identifier for this instance of the RoutedEventArgs class.</param>
        /// <param name="i_source">An alternate source that will be reported when the event is handled. This pre-populates the Source property.</param>
        public CDtRenameArgs(RoutedEvent i_event, object i_source)
            : base(i_event, i_source)
        {
        }

        #region Property

        /// <summary>
        /// Gets or sets the item to be renamed.
        /// </summary>
        /// <value>The item to be renamed.</value>
        public IDtRenameInfo TargetRenameItem
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is canceled.
        /// </summary>
        /// <value>
        /// True if cancel.
        /// </value>
        public bool IsCancel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is retry.
        /// </summary>
        /// <value><c>true</c> if this instance is retry; otherwise, <c>false</c>.</value>
        public bool IsRetry
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync.
        /// </summary>
        /// <value>
        /// True if sync.
        /// </value>
        public bool IsSync
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the retry action.
        /// </summary>
        /// <value>The retry action.</value>
        public static Action<object> RetryAction
        {
            get
            {
                // These delegates are static, so one registration serves every instance. Assigning
                // again replaces the earlier delegate for all rename args.
                return s_retryAction;
            }

            set
            {
                s_retryAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the set is re name processing action.
        /// </summary>
        /// <value>The set is re name processing action.</value>
        public static Action<object, bool> SetIsRenameProcessingAction
        {
            get
            {
                return s_setIsRenameProcessingAction;
            }

            set
            {
                s_setIsRenameProcessingAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the get is re name processing action.
        /// </summary>
        /// <value>The get is re name processing action.</value>
        public static Func<object, bool> GetIsRenameProcessingAction
        {
            get
            {
                return s_getIsRenameProcessingAction;
            }

            set
            {
                s_getIsRenameProcessingAction = value;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Retries this instance.
        /// </summary>
        public void Retry()
        {
            if (s_retryAction != null)
            {
                // IsRetry is set before the action runs, so the action already sees it as true. It
                // is set only when an action is registered, and this class never resets it.
                this.IsRetry = true;
                s_retryAction(this.Source);
            }
        }

        /// <summary>
        /// Sets the is rename processing.
        /// </summary>
        /// <param name="i_isRenameProcessing"> Flag indicating whether if the Rename processing has been that in progress </param>
        public void SetIsRenameProcessing(bool i_isRenameProcessing)
        {
            if (s_setIsRenameProcessingAction != null)
            {
                // This does nothing when no setter delegate is registered. The routed event Source
                // tells the delegate which element to update.
                s_setIsRenameProcessingAction(this.Source, i_isRenameProcessing);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is rename processing.
        /// </summary>
        /// <returns>
        /// True if processing.
        /// </returns>
        public bool GetIsRenameProcessing()
        {
            // Returns false when no getter is registered. The && short-circuit keeps a null
            // delegate from being invoked.
            return (s_getIsRenameProcessingAction != null) && (s_getIsRenameProcessingAction(this.Source));
        }

        /// <summary>
        /// Converts to command log string.
        /// </summary>
        /// <returns>
        /// The log text.
        /// </returns>
        public string ToCommandLogString()
        {
            // Invariant culture keeps log lines identical under any user locale. The flags print
            // as True or False.
            return string.Format(CultureInfo.InvariantCulture, "IsCancel:{0} IsRetry:{1} IsSync:{2}", this.IsCancel, this.IsRetry, this.IsSync);
        }
        #endregion
    }
}
