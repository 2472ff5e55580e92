// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: the collections Interaction hands out
// (BehaviorCollection, TriggerCollection) and a trigger's TriggerActionCollection. While the collection is
// attached to an object, an item added is attached to it and an item removed is detached.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A collection of behaviours, triggers or actions that attaches its items to the object it is attached to.
    /// </summary>
    /// <typeparam name="T">the item type</typeparam>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject
    {
        /// <summary>The items as last seen, to detach them when the collection is cleared.</summary>
        private readonly List<T> m_snapshot = new List<T>();

        /// <summary>The object the collection is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>
        /// Makes an empty collection.
        /// </summary>
        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += collectionChanged;
        }

        /// <summary>The object the collection is attached to, or null.</summary>
        DependencyObject IAttachedObject.AttachedTo
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the collection and every item in it to the object.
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
                throw new InvalidOperationException("The collection is already attached to another object.");
            }
            m_associatedObject = dependencyObject;
            foreach (T item in this)
            {
                attachItem(item);
            }
        }

        /// <summary>
        /// Detaches every item and the collection.
        /// </summary>
        public void Detach()
        {
            foreach (T item in this)
            {
                detachItem(item);
            }
            m_associatedObject = null;
        }

        /// <summary>
        /// Attaches or detaches the items that came in or went out.
        /// </summary>
        private void collectionChanged(object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            if (i_e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in m_snapshot)
                {
                    if (!Contains(item))
                    {
                        detachItem(item);
                    }
                }
                foreach (T item in this)
                {
                    attachItem(item);
                }
            }
            else
            {
                if (i_e.OldItems != null)
                {
                    foreach (T item in i_e.OldItems)
                    {
                        detachItem(item);
                    }
                }
                if (i_e.NewItems != null)
                {
                    foreach (T item in i_e.NewItems)
                    {
                        attachItem(item);
                    }
                }
            }
            m_snapshot.Clear();
            m_snapshot.AddRange(this);
        }

        /// <summary>Attaches the item to the collection's object, if the collection is attached.</summary>
        private void attachItem(T i_item)
        {
            IAttachedObject attachable = i_item as IAttachedObject;
            if (attachable != null && m_associatedObject != null)
            {
                attachable.Attach(m_associatedObject);
            }
        }

        /// <summary>Detaches the item, if it is attached.</summary>
        private void detachItem(T i_item)
        {
            IAttachedObject attachable = i_item as IAttachedObject;
            if (attachable != null && attachable.AttachedTo != null)
            {
                attachable.Detach();
            }
        }
    }

    /// <summary>The behaviours of an object (Interaction.GetBehaviors).</summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        /// <summary>Makes an empty collection.</summary>
        internal BehaviorCollection()
        {
        }

        /// <summary>Makes a new empty collection (Freezable cloning).</summary>
        /// <returns>the new collection</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>The triggers of an object (Interaction.GetTriggers).</summary>
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        /// <summary>Makes an empty collection.</summary>
        internal TriggerCollection()
        {
        }

        /// <summary>Makes a new empty collection (Freezable cloning).</summary>
        /// <returns>the new collection</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    /// <summary>The actions of a trigger (TriggerBase.Actions).</summary>
    public class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        /// <summary>Makes an empty collection.</summary>
        internal TriggerActionCollection()
        {
        }

        /// <summary>Makes a new empty collection (Freezable cloning).</summary>
        /// <returns>the new collection</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
