namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Browser.Common;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using Browser.ViewModel.Common;

    /// <summary>
    /// This is base class of the command execution information.
    /// </summary>
    public class CDtActionCommandBase : IDtActionCommandInvokable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtActionCommandBase"/> class.<br/>
        /// </summary>
        public CDtActionCommandBase()
        {
            // Defaults are an empty cursor list, no priority and a background-thread start. The
            // two-argument constructor runs these first and then assigns its arguments.
            this.m_mouseCursorSettingList = new Collection<FrameworkElement>();
            this.m_actionCommandPriority = DtActionCommandPriorityType.None;
            this.m_actionCommandRunFrom = DtActionCommandRunFromType.BackgroundThread;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtActionCommandBase"/> class.<br/>
        /// </summary>
        /// <param name="i_logicViewModel">The view model that execute this command.</param>
        /// <param name="i_commandParameter">Information class of command information of the user.</param>
        public CDtActionCommandBase(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
            : this()
        {
            this.LogicViewModel = i_logicViewModel;
            this.CommandParameter = i_commandParameter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a object of VM that control command execution.
        /// </summary>
        /// <value>The dt logic view model.</value>
        public CDtLogicViewModel LogicViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        /// <value>The Command parameter.</value>
        public CDtCommandParameter CommandParameter
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execute a corresponding operation to enabled the CommandRunFrom information.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// Interrupt the current Command.
        /// </summary>
        public virtual void Cancel()
        {
        }

        /// <summary>
        /// Process at end of worker thread is executed. <br/>
        /// And erase itself from the waiting list. <br/>
        /// This function is execute a BackgroundWorker.RunWorkerCompleted event handler.
        /// </summary>
        /// <param name="sender">The worker thread.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> 
        /// instance containing the event data.</param>
        public virtual void WorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Removes this command from the invoker's list once its worker finishes. If either
            // reference is null, nothing is removed. An override has to call this base method for
            // the command to leave the list.
            if (null != this.LogicViewModel &&
                null != this.LogicViewModel.ActionCommandInvoker)
            {
                this.LogicViewModel.ActionCommandInvoker.DeleteActionCommand(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stores a cursor figure when executing command. <br/>
        /// Since this field can be overwritten in the constructor of a subclass, you do it in Property. <br/>
        /// </summary>
        /// <value>Return ui Cursors that is change type while dtCommand is invokes.</value>
        public virtual Cursor ExecutingMouseCursor
        {
            get
            {
                // The base keeps the arrow cursor while the command executes.
                return Cursors.Arrow;
            }
        }

        /// <summary>
        /// Stores a collection of UI element set up the display cursor when executing the command. <br/>
        /// Since this field can be overwritten in the constructor of a subclass, you do it in Property. <br/>
        /// </summary>
        /// <value>Return ui collection that is change cursor style while dtCommand is invokes.</value>
        public virtual Collection<FrameworkElement> MouseCursorSettingList
        {
            get
            {
                // Returns the same instance each time, so elements added by a subclass or caller
                // stay in place for the command's lifetime.
                return this.m_mouseCursorSettingList;
            }
        }

        /// <summary>
        /// Stores a priority of the command execution. <br/>
        /// Since this field can be overwritten in the constructor of a subclass, you do it in Property. <br/>
        /// </summary>
        /// <value>The action command priority.</value>
        public virtual DtActionCommandPriorityType ActionCommandPriority
        {
            get
            {
                return this.m_actionCommandPriority;
            }
        }

        /// <summary>
        /// Gets or sets a thread information that starts processing actual content of the command.<br/>
        /// </summary>
        /// <value>
        /// The action command run from.
        /// </value>
        public virtual DtActionCommandRunFromType ActionCommandRunFrom
        {
            get
            {
                // Unlike priority, the start thread can be changed after construction.
                return this.m_actionCommandRunFrom;
            }
            set
            {
                this.m_actionCommandRunFrom = value;
            }
        }

        /// <summary>
        /// Stores the setting of command execution into multiple. <br/>
        /// Since this field can be overwritten in the constructor of a subclass, you do it in Property. <br/>
        /// </summary>
        /// <value>The action command multi.</value>
        public virtual DtActionCommandMultiType ActionCommandMulti
        {
            get
            {
                // Base commands deny multiple execution; a subclass overrides this to change it.
                return DtActionCommandMultiType.Deny;
            }
        }

        #endregion
        /// <summary>
        /// Store the cursor that displayed while executing the command.
        /// </summary>
        private Collection<FrameworkElement> m_mouseCursorSettingList;

        /// <summary>
        /// Command execution priority parameter.
        /// </summary>
        private DtActionCommandPriorityType m_actionCommandPriority;

        /// <summary>
        /// Enumeration type to store the thread that performs a particular command processing.
        /// </summary>
        private DtActionCommandRunFromType m_actionCommandRunFrom;
    }
}
