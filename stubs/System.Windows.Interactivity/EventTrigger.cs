// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: EventTriggerBase and EventTrigger. The
// trigger listens, by name, to an event of its source (SourceObject, else the element named SourceName, else
// the object it is attached to) and runs its actions with the event's arguments.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A trigger that fires on an event of its source object.
    /// </summary>
    public abstract class EventTriggerBase : TriggerBase
    {
        /// <summary>The object whose event is listened to.</summary>
        public static readonly DependencyProperty SourceObjectProperty =
            DependencyProperty.Register("SourceObject", typeof(object), typeof(EventTriggerBase), new FrameworkPropertyMetadata(null, sourceChanged));

        /// <summary>The name of the element whose event is listened to.</summary>
        public static readonly DependencyProperty SourceNameProperty =
            DependencyProperty.Register("SourceName", typeof(string), typeof(EventTriggerBase), new FrameworkPropertyMetadata(null, sourceChanged));

        /// <summary>The object whose event is listened to (else SourceName, else the object attached to).</summary>
        public object SourceObject
        {
            get { return GetValue(SourceObjectProperty); }
            set { SetValue(SourceObjectProperty, value); }
        }

        /// <summary>The name of the element whose event is listened to, when SourceObject is not set.</summary>
        public string SourceName
        {
            get { return (string)GetValue(SourceNameProperty); }
            set { SetValue(SourceNameProperty, value); }
        }

        /// <summary>The method every event handler runs.</summary>
        private static readonly MethodInfo s_onEventImplMethod =
            typeof(EventTriggerBase).GetMethod("onEventImpl", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The object whose event is hooked.</summary>
        private object m_source;

        /// <summary>The hooked event.</summary>
        private EventInfo m_event;

        /// <summary>The handler added to the hooked event.</summary>
        private Delegate m_handler;

        /// <summary>
        /// Makes a trigger for any dependency object.
        /// </summary>
        protected EventTriggerBase() : base(typeof(DependencyObject))
        {
        }

        /// <summary>The name of the event to listen to.</summary>
        /// <returns>the event name</returns>
        protected abstract string GetEventName();

        /// <summary>
        /// Called when the event is raised: runs the actions with the event's arguments.
        /// </summary>
        /// <param name="eventArgs">the event's arguments</param>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        /// <summary>Hooks the event on attach.</summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            RegisterEvent();
        }

        /// <summary>Unhooks the event on detach.</summary>
        protected override void OnDetaching()
        {
            UnregisterEvent();
            base.OnDetaching();
        }

        /// <summary>
        /// Hooks the named event on the source, when attached.
        /// </summary>
        internal void RegisterEvent()
        {
            UnregisterEvent();
            if (AssociatedObject == null)
            {
                return;
            }
            object source = GetValue(SourceObjectProperty);
            string sourceName = (string)GetValue(SourceNameProperty);
            FrameworkElement associatedElement = AssociatedObject as FrameworkElement;
            if (source == null && !string.IsNullOrEmpty(sourceName) && associatedElement != null)
            {
                source = associatedElement.FindName(sourceName);
            }
            if (source == null)
            {
                source = AssociatedObject;
            }
            string eventName = GetEventName();
            EventInfo eventInfo = string.IsNullOrEmpty(eventName) ? null : source.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                return;
            }
            m_handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, s_onEventImplMethod);
            eventInfo.AddEventHandler(source, m_handler);
            m_source = source;
            m_event = eventInfo;
        }

        /// <summary>
        /// Unhooks the event, if hooked.
        /// </summary>
        internal void UnregisterEvent()
        {
            if (m_event != null)
            {
                m_event.RemoveEventHandler(m_source, m_handler);
            }
            m_source = null;
            m_event = null;
            m_handler = null;
        }

        /// <summary>The handler added to the event.</summary>
        private void onEventImpl(object i_sender, EventArgs i_eventArgs)
        {
            OnEvent(i_eventArgs);
        }

        /// <summary>Hooks the event again on the new source.</summary>
        private static void sourceChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            ((EventTriggerBase)i_obj).RegisterEvent();
        }
    }

    /// <summary>
    /// A trigger that fires on the event named EventName (default Loaded).
    /// </summary>
    public class EventTrigger : EventTriggerBase
    {
        /// <summary>The name of the event to listen to.</summary>
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", eventNameChanged));

        /// <summary>The name of the event to listen to.</summary>
        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        /// <summary>The name of the event to listen to.</summary>
        /// <returns>EventName</returns>
        protected override string GetEventName()
        {
            return EventName;
        }

        /// <summary>Hooks the newly named event.</summary>
        private static void eventNameChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            ((EventTrigger)i_obj).RegisterEvent();
        }
    }
}
