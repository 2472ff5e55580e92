using System.Globalization;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Class stores setting-value.
    /// </summary>
    public class CDtSettingImportStatusData
    {
        /// <summary>
        /// Defaults to true, so a new instance asks for the sample library to be registered unless
        /// a caller clears it.
        /// </summary>
        private bool m_registeredSampleLibrary = true;
        /// <summary>
        /// Constructor (Here, does nothing.)
        /// </summary>
        public CDtSettingImportStatusData()
        {
            // nothing.
        }

        /// <summary>
        /// Gets or sets a value whether to register a sample library.
        /// </summary>
        public bool RegisteredSampleLibrary
        {
            get { return m_registeredSampleLibrary; }
            set { m_registeredSampleLibrary = value; }
        }
        /// <summary>
        /// Builds strings that shows values of which the member variables is had.
        /// </summary>
        /// <returns>A built string.</returns>
        public override string ToString()
        {
            // Produces, for example, "RegisteredSampleLibrary=True".
            return string.Format(CultureInfo.CurrentCulture
                , "RegisteredSampleLibrary={0}"
                         , RegisteredSampleLibrary);
        }
    }
}
