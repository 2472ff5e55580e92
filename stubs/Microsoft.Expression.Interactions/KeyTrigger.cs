// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: KeyTrigger. Once its object is
// loaded it watches the key presses (of its object when ActiveOnFocus, else of the object's window) and fires
// when Key is pressed (or released, by FiredOn) with Modifiers held.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Input
{
    /// <summary>Whether a KeyTrigger fires on key down or key up.</summary>
    public enum KeyTriggerFiredOn
    {
        /// <summary>On key down.</summary>
        KeyDown,
        /// <summary>On key up.</summary>
        KeyUp
    }

    /// <summary>
    /// A trigger that fires on a key with modifiers.
    /// </summary>
    public class KeyTrigger : EventTriggerBase
    {
        /// <summary>The key.</summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register("Key", typeof(Key), typeof(KeyTrigger), new FrameworkPropertyMetadata(Key.None));

        /// <summary>The modifier keys that must be held.</summary>
        public static readonly DependencyProperty ModifiersProperty =
            DependencyProperty.Register("Modifiers", typeof(ModifierKeys), typeof(KeyTrigger), new FrameworkPropertyMetadata(ModifierKeys.None));

        /// <summary>Whether it fires on key down or key up.</summary>
        public static readonly DependencyProperty FiredOnProperty =
            DependencyProperty.Register("FiredOn", typeof(KeyTriggerFiredOn), typeof(KeyTrigger), new FrameworkPropertyMetadata(KeyTriggerFiredOn.KeyDown));

        /// <summary>Whether only key presses while its object has the focus count.</summary>
        public static readonly DependencyProperty ActiveOnFocusProperty =
            DependencyProperty.Register("ActiveOnFocus", typeof(bool), typeof(KeyTrigger), new FrameworkPropertyMetadata(false));

        /// <summary>The element whose key events are watched.</summary>
        private UIElement m_targetElement;

        /// <summary>The event that starts the watching.</summary>
        /// <returns>Loaded</returns>
        protected override string GetEventName()
        {
            return "Loaded";
        }

        /// <summary>
        /// Starts watching the key events once the object is loaded.
        /// </summary>
        /// <param name="eventArgs">the Loaded event's arguments</param>
        protected override void OnEvent(EventArgs eventArgs)
        {
            unhookKeys();
            UIElement element = AssociatedObject as UIElement;
            m_targetElement = (bool)GetValue(ActiveOnFocusProperty) || element == null ? element : (Window.GetWindow(element) ?? element);
            if (m_targetElement == null)
            {
                return;
            }
            if ((KeyTriggerFiredOn)GetValue(FiredOnProperty) == KeyTriggerFiredOn.KeyUp)
            {
                m_targetElement.KeyUp += onKey;
            }
            else
            {
                m_targetElement.KeyDown += onKey;
            }
        }

        /// <summary>Stops watching on detach.</summary>
        protected override void OnDetaching()
        {
            unhookKeys();
            base.OnDetaching();
        }

        /// <summary>Fires when the key and modifiers match.</summary>
        private void onKey(object i_sender, KeyEventArgs i_e)
        {
            Key key = i_e.Key == Key.System ? i_e.SystemKey : i_e.Key;
            if (key == (Key)GetValue(KeyProperty) && Keyboard.Modifiers == (ModifierKeys)GetValue(ModifiersProperty))
            {
                InvokeActions(i_e);
            }
        }

        /// <summary>Stops watching the key events.</summary>
        private void unhookKeys()
        {
            if (m_targetElement != null)
            {
                m_targetElement.KeyDown -= onKey;
                m_targetElement.KeyUp -= onKey;
                m_targetElement = null;
            }
        }
    }
}
