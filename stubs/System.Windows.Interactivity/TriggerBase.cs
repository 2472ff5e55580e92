// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: TriggerBase. A trigger attached to an
// object (through Interaction.GetTriggers) attaches its actions to the same object and, when it fires, runs
// them in order unless a PreviewInvoke handler cancels.
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Arguments of TriggerBase.PreviewInvoke: setting Cancelling keeps the actions from running.
    /// </summary>
    public class PreviewInvokeEventArgs : EventArgs
    {
        /// <summary>Whether the actions are not to run this time.</summary>
        public bool Cancelling { get; set; }
    }

    /// <summary>
    /// Base of every trigger.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        /// <summary>Key of the read-only property holding the actions (a property, so they get this trigger's DataContext).</summary>
        private static readonly DependencyPropertyKey s_actionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata(null));

        /// <summary>The type the trigger may be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>The object the trigger is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>
        /// Makes a trigger for objects of the given type.
        /// </summary>
        /// <param name="i_associatedType">the type the trigger may be attached to</param>
        internal TriggerBase(Type i_associatedType)
        {
            m_associatedType = i_associatedType;
            SetValue(s_actionsPropertyKey, new TriggerActionCollection());
        }

        /// <summary>Raised before the actions run; a handler may cancel them.</summary>
        public event EventHandler<PreviewInvokeEventArgs> PreviewInvoke;

        /// <summary>The actions the trigger runs.</summary>
        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)GetValue(s_actionsPropertyKey.DependencyProperty); }
        }

        /// <summary>The object the trigger is attached to, or null.</summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>The object the trigger is attached to, or null.</summary>
        DependencyObject IAttachedObject.AttachedTo
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the trigger and its actions to the object and runs OnAttached.
        /// </summary>
        /// <param name="dependencyObject">the object to attach to</param>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == m_associatedObject)
            {
                return;
            }
            if (m_associatedObject != null)
            {
                throw new InvalidOperationException("The trigger is already attached to another object.");
            }
            if (dependencyObject != null && !m_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException("The trigger cannot be attached to an object of type " + dependencyObject.GetType().FullName + ".");
            }
            m_associatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        /// <summary>
        /// Runs OnDetaching and detaches the trigger and its actions.
        /// </summary>
        public void Detach()
        {
            if (m_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            m_associatedObject = null;
            Actions.Detach();
        }

        /// <summary>
        /// Runs the actions in order with the parameter, unless a PreviewInvoke handler cancels.
        /// </summary>
        /// <param name="parameter">the parameter handed to each action</param>
        protected void InvokeActions(object parameter)
        {
            EventHandler<PreviewInvokeEventArgs> previewInvoke = PreviewInvoke;
            if (previewInvoke != null)
            {
                PreviewInvokeEventArgs previewArgs = new PreviewInvokeEventArgs();
                previewInvoke(this, previewArgs);
                if (previewArgs.Cancelling)
                {
                    return;
                }
            }
            foreach (TriggerAction action in Actions)
            {
                if (action != null)
                {
                    action.CallInvoke(parameter);
                }
            }
        }

        /// <summary>Called after the trigger is attached.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the trigger is detached.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Makes a new instance of the same trigger type (Freezable cloning).</summary>
        /// <returns>the new instance</returns>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A trigger for objects of type T.
    /// </summary>
    /// <typeparam name="T">the type the trigger may be attached to</typeparam>
    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        /// <summary>
        /// Makes a trigger for objects of type T.
        /// </summary>
        protected TriggerBase() : base(typeof(T))
        {
        }

        /// <summary>The object the trigger is attached to, or null.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
