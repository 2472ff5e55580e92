// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: CallMethodAction, which calls the
// public method MethodName of TargetObject (else of the object it is attached to), either without arguments
// or with (sender, event arguments).
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// An action that calls a method.
    /// </summary>
    public class CallMethodAction : TriggerAction<DependencyObject>
    {
        /// <summary>The name of the method to call.</summary>
        public static readonly DependencyProperty MethodNameProperty =
            DependencyProperty.Register("MethodName", typeof(string), typeof(CallMethodAction), new FrameworkPropertyMetadata(null));

        /// <summary>The object whose method is called (default: the object the action is attached to).</summary>
        public static readonly DependencyProperty TargetObjectProperty =
            DependencyProperty.Register("TargetObject", typeof(object), typeof(CallMethodAction), new FrameworkPropertyMetadata(null));

        /// <summary>The name of the method to call.</summary>
        public string MethodName
        {
            get { return (string)GetValue(MethodNameProperty); }
            set { SetValue(MethodNameProperty, value); }
        }

        /// <summary>The object whose method is called (default: the object the action is attached to).</summary>
        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        /// <summary>
        /// Calls the method.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (the event's arguments for an event trigger)</param>
        protected override void Invoke(object parameter)
        {
            object target = GetValue(TargetObjectProperty) ?? AssociatedObject;
            string methodName = (string)GetValue(MethodNameProperty);
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    method.Invoke(target, null);
                    return;
                }
                if (parameters.Length == 2 && parameters[0].ParameterType == typeof(object)
                    && typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType)
                    && (parameter == null || parameters[1].ParameterType.IsInstanceOfType(parameter)))
                {
                    method.Invoke(target, new object[] { AssociatedObject, parameter });
                    return;
                }
            }
            throw new ArgumentException("No method " + methodName + " to call on " + target.GetType().FullName + ".");
        }
    }
}
