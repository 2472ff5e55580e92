using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Save settings.
    /// </summary>
#pragma warning disable CS3003
    public class CDtSaveSettings
#pragma warning restore CS3003
    {
        /// <summary>
        /// Gets or sets the pdf creation settings.
        /// </summary>
        /// <value>The pdf creation settings.</value>
        public CDtPdfCreationSettings PdfCreationSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSaveSettings"/> class.
        /// </summary>
        public CDtSaveSettings()
        {
            try
            {
                // This constructor logs a fixed name instead of the reflection-built name the
                // other settings classes use.
                CDtDefines.LOGGER.LogFunctionStart("CDtSaveSettings.CDtSaveSettings");
                // No PDF creation settings exist until a caller assigns them. A null value is
                // formatted as empty text in ToString.
                this.PdfCreationSettings = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSaveSettings.CDtSaveSettings");
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            string retString = string.Empty;

            // Any formatting failure yields an empty string, so producing this text never throws
            // to the caller.
            try
            {
                StringBuilder sb = new StringBuilder();
                // base.ToString() comes from object and gives the type name.
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", PdfCreationSettings: {0}", PdfCreationSettings);
                retString = sb.ToString();
            }
            catch (Exception)
            {
                retString = string.Empty;
            }

            return retString;
        }
    }
}
