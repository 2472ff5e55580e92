// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: ConditionBehavior, put on a
// trigger, lets the trigger's actions run only while its Condition holds; ConditionalExpression combines
// ComparisonConditions with And or Or.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>A condition that can be evaluated.</summary>
    public interface ICondition
    {
        /// <summary>Evaluates the condition.</summary>
        /// <returns>whether it holds</returns>
        bool Evaluate();
    }

    /// <summary>How a ConditionalExpression combines its conditions.</summary>
    public enum ForwardChaining
    {
        /// <summary>All conditions must hold.</summary>
        And,
        /// <summary>One condition must hold.</summary>
        Or
    }

    /// <summary>How a ComparisonCondition compares its operands.</summary>
    public enum ComparisonConditionType
    {
        /// <summary>left = right</summary>
        Equal,
        /// <summary>left != right</summary>
        NotEqual,
        /// <summary>left &lt; right</summary>
        LessThan,
        /// <summary>left &lt;= right</summary>
        LessThanOrEqual,
        /// <summary>left &gt; right</summary>
        GreaterThan,
        /// <summary>left &gt;= right</summary>
        GreaterThanOrEqual
    }

    /// <summary>
    /// A behaviour for a trigger: the trigger's actions run only when Condition holds.
    /// </summary>
    public class ConditionBehavior : Behavior<System.Windows.Interactivity.TriggerBase>
    {
        /// <summary>The condition.</summary>
        public static readonly DependencyProperty ConditionProperty =
            DependencyProperty.Register("Condition", typeof(ICondition), typeof(ConditionBehavior), new FrameworkPropertyMetadata(null));

        /// <summary>The condition.</summary>
        public ICondition Condition
        {
            get { return (ICondition)GetValue(ConditionProperty); }
            set { SetValue(ConditionProperty, value); }
        }

        /// <summary>Starts checking the trigger's firings.</summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewInvoke += onPreviewInvoke;
        }

        /// <summary>Stops checking the trigger's firings.</summary>
        protected override void OnDetaching()
        {
            AssociatedObject.PreviewInvoke -= onPreviewInvoke;
            base.OnDetaching();
        }

        /// <summary>Cancels the firing when the condition does not hold.</summary>
        private void onPreviewInvoke(object i_sender, PreviewInvokeEventArgs i_e)
        {
            ICondition condition = Condition;
            if (condition != null)
            {
                i_e.Cancelling = !condition.Evaluate();
            }
        }
    }

    /// <summary>
    /// Conditions combined with And or Or.
    /// </summary>
    public class ConditionalExpression : Freezable, ICondition
    {
        /// <summary>How the conditions are combined (default And).</summary>
        public static readonly DependencyProperty ForwardChainingProperty =
            DependencyProperty.Register("ForwardChaining", typeof(ForwardChaining), typeof(ConditionalExpression), new FrameworkPropertyMetadata(ForwardChaining.And));

        /// <summary>Key of the read-only property holding the conditions (a property, so bound operands get the DataContext).</summary>
        private static readonly DependencyPropertyKey s_conditionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Conditions", typeof(FreezableCollection<ComparisonCondition>), typeof(ConditionalExpression), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Makes an expression without conditions.
        /// </summary>
        public ConditionalExpression()
        {
            SetValue(s_conditionsPropertyKey, new FreezableCollection<ComparisonCondition>());
        }

        /// <summary>The conditions.</summary>
        public FreezableCollection<ComparisonCondition> Conditions
        {
            get { return (FreezableCollection<ComparisonCondition>)GetValue(s_conditionsPropertyKey.DependencyProperty); }
        }

        /// <summary>
        /// Evaluates the conditions: with And, whether all hold; with Or, whether one holds.
        /// </summary>
        /// <returns>whether the expression holds</returns>
        public bool Evaluate()
        {
            if ((ForwardChaining)GetValue(ForwardChainingProperty) == ForwardChaining.Or)
            {
                return Conditions.Any(i_condition => i_condition.Evaluate());
            }
            return Conditions.All(i_condition => i_condition.Evaluate());
        }

        /// <summary>Makes a new expression (Freezable cloning).</summary>
        /// <returns>the new expression</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new ConditionalExpression();
        }
    }

    /// <summary>
    /// A comparison of two operands.
    /// </summary>
    public class ComparisonCondition : Freezable
    {
        /// <summary>The left operand.</summary>
        public static readonly DependencyProperty LeftOperandProperty =
            DependencyProperty.Register("LeftOperand", typeof(object), typeof(ComparisonCondition), new FrameworkPropertyMetadata(null));

        /// <summary>The right operand.</summary>
        public static readonly DependencyProperty RightOperandProperty =
            DependencyProperty.Register("RightOperand", typeof(object), typeof(ComparisonCondition), new FrameworkPropertyMetadata(null));

        /// <summary>The comparison (default Equal).</summary>
        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register("Operator", typeof(ComparisonConditionType), typeof(ComparisonCondition), new FrameworkPropertyMetadata(ComparisonConditionType.Equal));

        /// <summary>
        /// Compares the operands, the right one converted to the left one's type where it can be.
        /// </summary>
        /// <returns>whether the comparison holds</returns>
        internal bool Evaluate()
        {
            object left = GetValue(LeftOperandProperty);
            object right = GetValue(RightOperandProperty);
            if (left != null && right != null && !left.GetType().IsInstanceOfType(right))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(left.GetType());
                if (converter.CanConvertFrom(right.GetType()))
                {
                    right = converter.ConvertFrom(null, CultureInfo.InvariantCulture, right);
                }
            }
            ComparisonConditionType comparison = (ComparisonConditionType)GetValue(OperatorProperty);
            if (comparison == ComparisonConditionType.Equal)
            {
                return Equals(left, right);
            }
            if (comparison == ComparisonConditionType.NotEqual)
            {
                return !Equals(left, right);
            }
            IComparable comparable = left as IComparable;
            if (comparable == null || right == null)
            {
                return false;
            }
            int order = comparable.CompareTo(right);
            switch (comparison)
            {
                case ComparisonConditionType.LessThan:
                    return order < 0;
                case ComparisonConditionType.LessThanOrEqual:
                    return order <= 0;
                case ComparisonConditionType.GreaterThan:
                    return order > 0;
                default:
                    return order >= 0;
            }
        }

        /// <summary>Makes a new condition (Freezable cloning).</summary>
        /// <returns>the new condition</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new ComparisonCondition();
        }
    }
}
