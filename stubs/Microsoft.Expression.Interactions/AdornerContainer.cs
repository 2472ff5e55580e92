// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: AdornerContainer, an adorner that
// shows one child element laid over the adorned element (the editors' drag-and-drop insert marks use it).
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Layout
{
    /// <summary>
    /// An adorner that hosts a single child element, arranged over the whole adorned element.
    /// </summary>
    public class AdornerContainer : Adorner
    {
        private UIElement child;

        /// <summary>
        /// Creates the container for the given adorned element.
        /// </summary>
        public AdornerContainer(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// The hosted element (null for none). Setting it replaces the previous child in the visual tree.
        /// </summary>
        public UIElement Child
        {
            get { return this.child; }
            set
            {
                if (this.child != null)
                {
                    this.RemoveVisualChild(this.child);
                }
                this.child = value;
                if (this.child != null)
                {
                    this.AddVisualChild(this.child);
                }
                this.InvalidateMeasure();
            }
        }

        /// <summary>One visual child while a child is set.</summary>
        protected override int VisualChildrenCount
        {
            get { return this.child == null ? 0 : 1; }
        }

        /// <summary>Returns the hosted child.</summary>
        protected override Visual GetVisualChild(int index)
        {
            return this.child;
        }

        /// <summary>Measures the child to the adorned element's size.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (this.child != null)
            {
                this.child.Measure(constraint);
            }
            return this.AdornedElement.RenderSize;
        }

        /// <summary>Arranges the child over the adorned element.</summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.child != null)
            {
                this.child.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }
    }
}
