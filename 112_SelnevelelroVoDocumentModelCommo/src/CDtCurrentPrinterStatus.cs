using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <Summary>
    /// This class is a business entity of current printer status.
    /// </Summary>
    public class CDtCurrentPrinterStatus
    {
        /// <summary>
        /// Being private, this constructor means callers outside the class must supply all four
        /// values.
        /// </summary>
        private CDtCurrentPrinterStatus()
        {

        }

        /// <summary>
        /// Initializes a new instance of the CDtCurrentPrinterStatus class.
        /// </summary>
        /// <param name="i_modelName">model name of the Printer.</param>
        /// <param name="i_status">the current printer status.</param>
        /// <param name="i_location">the current printer location.</param>
        /// <param name="i_comments">the current printer comments.</param>
        public CDtCurrentPrinterStatus(string i_modelName, string i_status, string i_location, string i_comments)
        {
            // The values are kept as given, null included, and cannot change afterwards because
            // the setters are private.
            this.ModelName = i_modelName;
            this.Status = i_status;
            this.Location = i_location;
            this.Comments = i_comments;
        }

        /// <summary>
        /// Gets model of this printer.
        /// </summary>
        public string ModelName { get; private set; }

        /// <summary>
        /// Gets the printer status.
        /// </summary>
        public string Status { get; private set; }

        /// <summary>
        /// Gets the printer location.
        /// </summary>
        public string Location { get; private set; }

        /// <summary>
        /// Gets the printer comments.
        /// </summary>
        public string Comments { get; private set; }

        /// <summary>
        /// Do the string formatting for class object
        /// </summary>
        /// <returns>
        /// formatting string
        /// </returns>
        public override string ToString()
        {
            string returnString = string.Empty;
            // The catch rethrows with a bare throw, so an exception reaches the caller unchanged,
            // keeping its original stack trace.
            try
            {
                StringBuilder stringBuilder = new StringBuilder();

                // A null property is written as empty text, e.g. "ModelName: , Status: ...".
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "ModelName: {0}", this.ModelName);
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Status: {0}", this.Status);
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Location: {0}", this.Location);
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Comments: {0}", this.Comments);
                returnString = stringBuilder.ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return returnString;
        }
    }
}
