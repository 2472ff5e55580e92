/*
 * A ScrollViewer with a paging style that exposes the template's previous and next page buttons
 * and snaps each scroll to whole-number offsets. The constructor applies the style and then forces
 * the template to build, so OnApplyTemplate fills the button fields before the constructor
 * returns. OnScrollChanged then rounds both offsets in the direction of movement.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// CDtPageScrollViewer
    /// </summary>
    public class CDtPageScrollViewer : ScrollViewer
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CDtPageScrollViewer class.
        /// </summary>
        public CDtPageScrollViewer()
            : base()
        {
            // FindResource throws if the key cannot be found, so the style resource must be
            // reachable from this control or the application.
            this.Style = this.FindResource("ScrollViewerStyle_page") as System.Windows.Style;
            // Building the template here, rather than at first layout, lets callers read
            // PrevPageButton and NextPageButton right after construction.
            this.ApplyTemplate();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets PrevPageButton
        /// </summary>
        public Button PrevPageButton
        {
            get
            {
                // This stays null until the template is applied, or if the template has no element
                // with this name.
                return this.m_prevPageButton;
            }
        }

        /// <summary>
        /// Gets NextPageButton
        /// </summary>
        public Button NextPageButton
        {
            get
            {
                return this.m_nextPageButton;
            }
        }
        #endregion

        #region Event Handler
        /// <inherited/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The "as Button" cast gives null if the named element is missing or is not a Button.
            this.m_prevPageButton = this.Template.FindName("PrevPageButton", this) as Button;
            this.m_nextPageButton = this.Template.FindName("NextPageButton", this) as Button;
        }

        /// <inherited/>
        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);

            if (e != null)
            {
                double verticalTarget = 0.0;

                // Upward movement rounds down and any other movement rounds up, so 3.4 becomes 3
                // when moving up and 4 when moving down. Once the offset is a whole number, the
                // rounding returns it unchanged, so the rounding settles.
                if (e.VerticalChange < 0.0)
                {
                    verticalTarget = Math.Floor(e.VerticalOffset);
                }
                else
                {
                    verticalTarget = Math.Ceiling(e.VerticalOffset);
                }

                this.ScrollToVerticalOffset(verticalTarget);

                double horizontalTarget = 0.0;

                // Horizontal offsets use the same rule: leftward movement rounds down and any
                // other movement rounds up.
                if (e.HorizontalChange < 0.0)
                {
                    horizontalTarget = Math.Floor(e.HorizontalOffset);
                }
                else
                {
                    horizontalTarget = Math.Ceiling(e.HorizontalOffset);
                }

                this.ScrollToHorizontalOffset(horizontalTarget);
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// 前のボタン
        /// </summary>
        private Button m_prevPageButton = null;

        /// <summary>
        /// 次のボタン
        /// </summary>
        private Button m_nextPageButton = null;
        #endregion
    }
}
