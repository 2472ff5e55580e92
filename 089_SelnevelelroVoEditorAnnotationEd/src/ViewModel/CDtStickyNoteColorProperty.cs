namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    using System.Globalization;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;

    /// <summary>
    /// Class CDtStickyNoteColorProperty.
    /// </summary>
    public class CDtStickyNoteColorProperty :  CDtViewModelBase
    {
        /// <summary>
        /// the L fill color
        /// </summary>
        private SolidColorBrush _fillColorL = Brushes.Transparent;

        /// <summary>
        /// the M fill color
        /// </summary>
        private SolidColorBrush _fillColorM = Brushes.Transparent;
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtStickyNoteColorProperty" /> class.
        /// </summary>
        internal CDtStickyNoteColorProperty()
        {
        }

        /// <summary>
        /// Gets or sets the L fill color.
        /// </summary>
        /// <value>The L fill color.</value>
        public SolidColorBrush StickyNoteLFillColor
        {
            get
            {
                return _fillColorL;
            }

            set
            {
                // Reference comparison: assigning a different brush instance of the same colour
                // still raises a change notification, while changing the current brush in place
                // raises none.
                if (_fillColorL != value)
                {
                    _fillColorL = value;
                    // The name must match the property exactly, or bound views will not refresh.
                    NotifyPropertyChanged("StickyNoteLFillColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the M fill color.
        /// </summary>
        /// <value>The M fill color.</value>
        public SolidColorBrush StickyNoteMFillColor 
        {
            get
            {
                return _fillColorM;
            }

            set
            {
                // Same reference check as the L colour, so only a new brush instance counts as a
                // change.
                if (_fillColorM != value)
                {
                    _fillColorM = value;
                    NotifyPropertyChanged("StickyNoteMFillColor");
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Lists base state first, then both fill colours as name-value pairs.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "StickyNoteLFillColor", _fillColorL,
                "StickyNoteMFillColor", _fillColorM);
        }
    }
}
