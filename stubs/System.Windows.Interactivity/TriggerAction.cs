// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: TriggerAction, TriggerAction<T> and
// TargetedTriggerAction. A trigger runs its actions' Invoke with the event's arguments; an action whose
// IsEnabled is false is skipped.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Base of every action a trigger runs.
    /// </summary>
    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        /// <summary>Whether the trigger runs this action (default true).</summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(TriggerAction), new FrameworkPropertyMetadata(true));

        /// <summary>The type the action may be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>The object the action is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>
        /// Makes an action for objects of the given type.
        /// </summary>
        /// <param name="i_associatedType">the type the action may be attached to</param>
        internal TriggerAction(Type i_associatedType)
        {
            m_associatedType = i_associatedType;
        }

        /// <summary>The object the action is attached to (the trigger's object), or null.</summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>The object the action is attached to, or null.</summary>
        DependencyObject IAttachedObject.AttachedTo
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the action to the object and runs OnAttached.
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
                throw new InvalidOperationException("The action is already attached to another object.");
            }
            if (dependencyObject != null && !m_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException("The action cannot be attached to an object of type " + dependencyObject.GetType().FullName + ".");
            }
            m_associatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// Runs OnDetaching and detaches the action from its object.
        /// </summary>
        public void Detach()
        {
            if (m_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            m_associatedObject = null;
        }

        /// <summary>
        /// Runs Invoke when the action is attached and enabled.
        /// </summary>
        /// <param name="i_parameter">the trigger's parameter (the event's arguments for an event trigger)</param>
        internal void CallInvoke(object i_parameter)
        {
            if (m_associatedObject != null && (bool)GetValue(IsEnabledProperty))
            {
                Invoke(i_parameter);
            }
        }

        /// <summary>Does the action.</summary>
        /// <param name="parameter">the trigger's parameter (the event's arguments for an event trigger)</param>
        protected abstract void Invoke(object parameter);

        /// <summary>Called after the action is attached.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the action is detached.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Makes a new instance of the same action type (Freezable cloning).</summary>
        /// <returns>the new instance</returns>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// An action for objects of type T.
    /// </summary>
    /// <typeparam name="T">the type the action may be attached to</typeparam>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        /// <summary>
        /// Makes an action for objects of type T.
        /// </summary>
        protected TriggerAction() : base(typeof(T))
        {
        }

        /// <summary>The object the action is attached to, or null.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>
    /// An action that works on a target: TargetObject when set, else the element named TargetName, else the
    /// object the action is attached to.
    /// </summary>
    public abstract class TargetedTriggerAction : TriggerAction<DependencyObject>
    {
        /// <summary>The target object.</summary>
        public static readonly DependencyProperty TargetObjectProperty =
            DependencyProperty.Register("TargetObject", typeof(object), typeof(TargetedTriggerAction), new FrameworkPropertyMetadata(null));

        /// <summary>The name of the target element, looked up from the object the action is attached to.</summary>
        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(TargetedTriggerAction), new FrameworkPropertyMetadata(null));

        /// <summary>The target object.</summary>
        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        /// <summary>The name of the target element.</summary>
        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        /// <summary>The object the action works on.</summary>
        protected object Target
        {
            get
            {
                object target = GetValue(TargetObjectProperty);
                if (target != null)
                {
                    return target;
                }
                string targetName = (string)GetValue(TargetNameProperty);
                FrameworkElement associatedElement = AssociatedObject as FrameworkElement;
                if (!string.IsNullOrEmpty(targetName) && associatedElement != null)
                {
                    return associatedElement.FindName(targetName);
                }
                return AssociatedObject;
            }
        }
    }
}
