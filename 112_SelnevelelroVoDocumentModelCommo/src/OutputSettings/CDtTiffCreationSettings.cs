using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// TIFF creation settings.
    /// </summary>
#pragma warning disable CS3003
    public class CDtTiffCreationSettings
#pragma warning restore CS3003
    {
        /// <summary>
        /// Gets or sets the tiff color mode settings.
        /// </summary>
        /// <value>The tiff color mode.</value>
        public DtImageColorMode ColorMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the settings for tiff compression method.
        /// </summary>
        /// <value>The compression method for tiff.</value>
        public DtTiffCopmpressionFormat Compression
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tiff resolution.
        /// </summary>
        /// <value>The resolution value.</value>
        public double Resolution
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value indicated to draw annotation
        /// when saving to tiff format.
        /// </summary>
        /// <value>Value indicating whether draw annotation for tiff.</value>
        public bool IsDrawAnnotation
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTiffCreationSettings"/> class.
        /// </summary>
        public CDtTiffCreationSettings()
        {
            try
            {
                // The end entry is logged in finally, so it is written even if a property setter
                // throws.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The defaults are colour, no compression, resolution 72 and no annotation
                // drawing. Callers change them after construction.
                ColorMode = DtImageColorMode.Color;
                Compression = DtTiffCopmpressionFormat.None;
                Resolution = 72;
                IsDrawAnnotation = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Resolution is a double formatted with the current culture, so its decimal separator
            // follows the user's locale.
            return string.Format(CultureInfo.CurrentCulture, "ColorMode: {0} Compression: {1} Resolution: {2} IsDrawAnnotation: {3}", this.ColorMode, this.Compression, this.Resolution, this.IsDrawAnnotation);
        }
    }
}
