// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: Behavior and Behavior<T>. A behaviour is
// attached to one object (Attach, or by being added to Interaction.GetBehaviors(obj)) and runs OnAttached; it
// runs OnDetaching when detached (Detach, or removed from that collection).
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Base of every behaviour. A Freezable, so that bindings on its properties see the DataContext of the
    /// object whose behaviour collection holds it.
    /// </summary>
    public abstract class Behavior : Animatable, IAttachedObject
    {
        /// <summary>The type the behaviour may be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>The object the behaviour is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>
        /// Makes a behaviour for objects of the given type.
        /// </summary>
        /// <param name="i_associatedType">the type the behaviour may be attached to</param>
        internal Behavior(Type i_associatedType)
        {
            m_associatedType = i_associatedType;
        }

        /// <summary>The object the behaviour is attached to, or null.</summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>The object the behaviour is attached to, or null.</summary>
        DependencyObject IAttachedObject.AttachedTo
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the behaviour to the object and runs OnAttached. Attaching again to the same object does
        /// nothing; attaching to another one while attached is an error.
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
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }
            if (dependencyObject != null && !m_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException("The behavior cannot be attached to an object of type " + dependencyObject.GetType().FullName + ".");
            }
            m_associatedObject = dependencyObject;
            OnAttached();
        }

        /// <summary>
        /// Runs OnDetaching and detaches the behaviour from its object.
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

        /// <summary>Called after the behaviour is attached; AssociatedObject is set.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the behaviour is detached; AssociatedObject is still set.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Makes a new instance of the same behaviour type (Freezable cloning).</summary>
        /// <returns>the new instance</returns>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behaviour for objects of type T.
    /// </summary>
    /// <typeparam name="T">the type the behaviour may be attached to</typeparam>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// Makes a behaviour for objects of type T.
        /// </summary>
        protected Behavior() : base(typeof(T))
        {
        }

        /// <summary>The object the behaviour is attached to, or null.</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
