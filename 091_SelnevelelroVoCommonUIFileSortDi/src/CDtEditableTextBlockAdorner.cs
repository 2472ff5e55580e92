using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// editable texblock adorner
    /// </summary>
    internal class CDtEditableTextBlockAdorner : Adorner
    {
        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="CDtEditableTextBlockAdorner"/> class.
        /// </summary>
        static CDtEditableTextBlockAdorner()
        {
            // Makes a theme style keyed to this adorner type apply to it.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CDtEditableTextBlockAdorner), new FrameworkPropertyMetadata(typeof(CDtEditableTextBlockAdorner)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEditableTextBlockAdorner"/> class.
        /// </summary>
        /// <param name="adornedElement">The adorned element.</param>
        public CDtEditableTextBlockAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The collection holds a single canvas that hosts the edit box. VisualChildrenCount
            // and GetVisualChild read from it and must stay consistent with it.
            this.m_visualChildren = new VisualCollection(this);

            this.EditBox = new TextBox();
            var canvas = new Canvas();
            canvas.Children.Add(this.EditBox);
            this.m_visualChildren.Add(canvas);

            // The binding targets the adorned block's Text in both directions. With an explicit
            // trigger, typing does not change Text until a commit calls UpdateSource, so a cancel
            // just discards the typed text.
            var binding = new Binding("Text");
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            binding.Source = this.AdornedElement;
            // The rule rejects null or empty text, which is how empty names are refused on commit.
            binding.ValidationRules.Add(new CDtChapterNameRule());

            this.EditBox.SetBinding(TextBox.TextProperty, binding);

            // Removes the default error border that failed validation would otherwise draw around
            // the box.
            Validation.SetErrorTemplate(this.EditBox, null);

            // The adorner starts collapsed and is shown only through UpdateVisibilty(true).
            this.Visibility = Visibility.Collapsed;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the editbox.
        /// </summary>
        /// <value>The editbox.</value>
        public TextBox EditBox { get; set; }

        /// <summary>
        /// Gets or sets the scrollviewer.
        /// </summary>
        /// <value>The scrollviewer.</value>
        public ScrollViewer Scrollviewer { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shows or collapses the editor and forces a new measure, because the size reported by
        /// MeasureOverride depends on visibility.
        /// </summary>
        public void UpdateVisibilty(bool i_isVisible)
        {
            this.Visibility = i_isVisible ? Visibility.Visible : Visibility.Collapsed;
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Returns a <see cref="T:System.Windows.Media.Visual" /> child at the specified index from a collection of child elements.
        /// </summary>
        /// <param name="index">The zero-based index of the requested child element in the collection.</param>
        /// <returns>
        /// The requested <see cref="T:System.Windows.Media.Visual" /> child.
        /// </returns>
        protected override Visual GetVisualChild(int index)
        {
            return this.m_visualChildren[index];
        }

        /// <summary>
        /// Implements any custom measuring behavior for the adorner.
        /// </summary>
        /// <param name="constraint">A size to constrain the adorner to.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Size" /> object representing the amount of layout space needed by the adorner.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            Size res = Size.Empty;

            // While collapsed the adorner reports a zero size, so it takes no space.
            if (this.Visibility == Visibility.Visible)
            {
                this.EditBox.Measure(constraint);

                var width = this.EditBox.ActualWidth;

                if (Scrollviewer != null)
                {
                    // With a viewer, the width comes from the viewport, not from the text. For
                    // example, a viewport of 300 gives 300 - 40 = 260.
                    width = Math.Max(0.0, Scrollviewer.ViewportWidth - EDITBOX_WIDTH_OFFSET);
                }

                res = new Size(width, this.EditBox.DesiredSize.Height);
            }
            else
            {
                res = new Size(0, 0);
            }

            return res;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement" /> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size res = Size.Empty;
            // The box is 4 less than the arranged width, for example 260 gives 256. The value is
            // clamped to 0 so a very narrow slot cannot produce a negative width.
            double editBoxWidth = finalSize.Width - 4.0;
            if (editBoxWidth < 0)
            {
                editBoxWidth = 0;
            }

            // Children are arranged only when the adorned element is a CDtEditableTextBlock;
            // otherwise Size.Empty is returned.
            if (!(this.AdornedElement is CDtEditableTextBlock tb))
            {
                return res;
            }

            // Centres the box on the block. For example, a block 20 high and a box 24 high give
            // -2, so the box sits slightly above the block.
            double verticalOffset = (tb.ActualHeight - this.EditBox.ActualHeight) / 2;

            this.EditBox.Width = editBoxWidth;
            // Fixing both Width and MaxWidth stops the box from growing with long text; the text
            // scrolls inside it instead.
            this.EditBox.MaxWidth = editBoxWidth;
            Rect rect = new Rect(0, verticalOffset, editBoxWidth, finalSize.Height);

            this.EditBox.Arrange(rect);

            res = finalSize;

            return res;
        }

        #endregion

        #region Override property
        /// <summary>
        /// Gets the number of visual child elements within this element.
        /// </summary>
        /// <returns>
        /// An integer representing the number of visual child elements within this element.
        /// </returns>
        protected override int VisualChildrenCount => this.m_visualChildren.Count;
        #endregion

        #region Class
        /// <summary>
        /// validation rule for the edited text
        /// </summary>
        private class CDtChapterNameRule : ValidationRule
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CDtChapterNameRule"/> class.
            /// </summary>
            public CDtChapterNameRule()
            {
            }

            /// <summary>
            /// When overridden in a derived class, performs validation checks on a value.
            /// </summary>
            /// <param name="value">The value from the binding target to check.</param>
            /// <param name="cultureInfo">The culture to use in this rule.</param>
            /// <returns>
            /// A <see cref="T:System.Windows.Controls.ValidationResult" /> object.
            /// </returns>
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                ValidationResult result = null;

                try
                {
                    CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", value, cultureInfo);
                    string inputText = value as string;

                    if (!string.IsNullOrEmpty(inputText))
                    {
                        if (inputText.Length < 1)
                        {
                            result = new ValidationResult(false, "Input Text NG");
                        }
                        else
                        {
                            result = new ValidationResult(true, null);
                        }
                    }
                    else
                    {
                        result = new ValidationResult(false, "Input Text Null ");
                    }

                    return result;
                }
                catch (Exception e)
                {
                    // Any exception during the check is treated as invalid input, so the source is
                    // not updated.
                    result = new ValidationResult(false, "Illegal characters or " + e.Message);
                    return result;
                }
                finally
                {
                    CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            }
        }
        #endregion

        private VisualCollection m_visualChildren;
        private const double EDITBOX_HORIZONTAL_OFFSET = 4.0;
        private const double EDITBOX_WIDTH_OFFSET = 40.0;
    }
}
