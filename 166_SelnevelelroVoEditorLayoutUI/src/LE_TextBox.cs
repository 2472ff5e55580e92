using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// The text box the detail mode shows over the page while a text object is created or edited
    /// (LE_DetailStatusViewModel.CreateTextBox). It grows with its text up to MaximumWidth, the room left to the edge of
    /// the page or the edit area; on commit each line is cut to what fits in that width.
    /// </summary>
    public class LE_TextBox : TextBox
    {
        #region Fields

        /// <summary>
        /// Status view model of the detail mode that owns the box
        /// </summary>
        private readonly LE_DetailStatusViewModel m_detailStatusViewModel;

        /// <summary>
        /// Width the box and its lines may reach
        /// </summary>
        private double m_maximumWidth = double.PositiveInfinity;

        /// <summary>
        /// Offset of the box on the work pane
        /// </summary>
        private Point m_textboxOffset;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a box for multi-line text placed at the top left of the work pane grid.
        /// </summary>
        /// <param name="i_detailStatusViewModel">Status view model of the detail mode</param>
        public LE_TextBox(LE_DetailStatusViewModel i_detailStatusViewModel)
        {
            m_detailStatusViewModel = i_detailStatusViewModel;
            this.AcceptsReturn = true;
            this.TextWrapping = TextWrapping.NoWrap;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the status view model of the detail mode that owns the box
        /// </summary>
        public LE_DetailStatusViewModel DetailStatusViewModel
        {
            get { return m_detailStatusViewModel; }
        }

        /// <summary>
        /// Gets or sets the width the box and its lines may reach (work pane pixels); the box does not grow past it
        /// </summary>
        public double MaximumWidth
        {
            get { return m_maximumWidth; }
            set
            {
                m_maximumWidth = value;
                this.MaxWidth = (double.IsNaN(value) || value < 0) ? double.PositiveInfinity : value;
            }
        }

        /// <summary>
        /// Gets or sets the offset of the box on the work pane; the box is moved there
        /// </summary>
        public Point TextboxOffset
        {
            get { return m_textboxOffset; }
            set
            {
                m_textboxOffset = value;
                this.RenderTransform = new TranslateTransform(value.X, value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the rotation of the text object being edited (degrees)
        /// </summary>
        public double RtbRotate { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Measures a string in the box's font.
        /// </summary>
        /// <param name="i_text">The string</param>
        /// <returns>The formatted string, whose Width and Height are its size in work pane pixels</returns>
        public FormattedText GetFormattedText(string i_text)
        {
            Typeface typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
            return new FormattedText(i_text ?? string.Empty, CultureInfo.CurrentCulture, this.FlowDirection, typeface,
                this.FontSize, this.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        /// <summary>
        /// Cuts each line of the text to the characters that fit in MaximumWidth, less the box's padding and border.
        /// </summary>
        public void ClipStringOnFinalize()
        {
            if (double.IsNaN(m_maximumWidth) || double.IsInfinity(m_maximumWidth) || string.IsNullOrEmpty(this.Text))
            {
                return;
            }

            double available = m_maximumWidth - this.Padding.Left - this.Padding.Right
                - this.BorderThickness.Left - this.BorderThickness.Right;
            string[] lines = this.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            StringBuilder clipped = new StringBuilder();
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex];
                while (line.Length > 0 && GetFormattedText(line).WidthIncludingTrailingWhitespace > available)
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (lineIndex > 0)
                {
                    clipped.Append(Environment.NewLine);
                }
                clipped.Append(line);
            }

            string result = clipped.ToString();
            if (result != this.Text)
            {
                this.Text = result;
            }
        }

        #endregion
    }
}
