// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: what behaviours, triggers and actions
// share so that the attached collections can attach and detach them.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An object that is attached to one DependencyObject at a time.
    /// </summary>
    internal interface IAttachedObject
    {
        /// <summary>The object this one is attached to, or null.</summary>
        DependencyObject AttachedTo { get; }

        /// <summary>Attaches to the given object.</summary>
        void Attach(DependencyObject dependencyObject);

        /// <summary>Detaches from the object it is attached to.</summary>
        void Detach();
    }
}
