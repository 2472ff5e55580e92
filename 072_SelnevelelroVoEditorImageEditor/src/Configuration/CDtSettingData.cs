using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Image.Editor.Configuration
{
    /// <summary>
    /// Setting data class.
    /// </summary>
    internal class CDtSettingData
    {
        /// <summary>
        /// Default value of Navigation Pane Width.
        /// </summary>
        private const double DEFAULT_NAVIGATION_PANE_WIDTH = 230;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSettingData"/> class.
        /// </summary>
        internal CDtSettingData()
        {
            // These are the values Read returns for anything missing or unparsable: a 230-pixel
            // pane that is shown.
            this.NavigationPaneWidth = new GridLength(DEFAULT_NAVIGATION_PANE_WIDTH);
            this.IsNavigationPaneVisible = true;
        }

        /// <summary>
        /// Gets or sets the width of navigation pane.
        /// </summary>
        internal GridLength NavigationPaneWidth { get; set; }

        /// <summary>
        /// Gets or sets the status of navigation pane. Return false when a main windows is minized.
        /// </summary>
        internal bool IsNavigationPaneVisible { get; set; }

        /// <summary>
        /// Tostring.
        /// </summary>
        /// <returns>String that is combined all member variables.</returns>
        public override string ToString()
        {
            // Feeds the start and end log entries in CDtSettingManager. The GridLength part is
            // invariant text, the same as what is written to the file.
            return string.Format(CultureInfo.CurrentCulture, "base: {0} NavigationPaneWidth: {1} IsNavigationPaneVisible: {2} ", base.ToString(), this.NavigationPaneWidth.ToString(), this.IsNavigationPaneVisible.ToString());
        }
    }
}
