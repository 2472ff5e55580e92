// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: Interaction's attached Triggers and
// Behaviors collections. The first Get makes the object's collection and attaches it to the object, so each
// behaviour or trigger added to it is attached there and each one removed is detached.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// The attached Triggers and Behaviors collections (XAML: i:Interaction.Triggers, i:Interaction.Behaviors).
    /// </summary>
    public static class Interaction
    {
        /// <summary>The object's trigger collection (registered under another name, so XAML adds to the collection and never sets it).</summary>
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, collectionChanged));

        /// <summary>The object's behaviour collection (registered under another name, so XAML adds to the collection and never sets it).</summary>
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, collectionChanged));

        /// <summary>
        /// Gets the object's triggers, making the collection on first use.
        /// </summary>
        /// <param name="obj">the object</param>
        /// <returns>the object's trigger collection</returns>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            TriggerCollection triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        /// <summary>
        /// Gets the object's behaviours, making the collection on first use.
        /// </summary>
        /// <param name="obj">the object</param>
        /// <returns>the object's behaviour collection</returns>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            BehaviorCollection behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        /// <summary>
        /// Detaches the collection that went and attaches the one that came to the object.
        /// </summary>
        private static void collectionChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            IAttachedObject oldCollection = i_e.OldValue as IAttachedObject;
            if (oldCollection != null)
            {
                oldCollection.Detach();
            }
            IAttachedObject newCollection = i_e.NewValue as IAttachedObject;
            if (newCollection != null)
            {
                newCollection.Attach(i_obj);
            }
        }
    }
}
