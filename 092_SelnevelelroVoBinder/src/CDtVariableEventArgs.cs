using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// Event args for variable update event.
    /// </summary>
    public class CDtVariableEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the update page index list.
        /// </summary>
        public IList<int> UpdatePageIndexList { get; private set; }

        /// <summary>
        /// Prevents a default instance of the CDtVariableEventArgs class from being created.
        /// </summary>
        private CDtVariableEventArgs()
        {
            // The only private path; it still gives a non-null, empty list.
            this.UpdatePageIndexList = new List<int>();
        }

        /// <summary>
        /// Initializes a new instance of the CDtVariableEventArgs class.
        /// </summary>
        /// <param name="i_updatePageIndexList">Update page index list.</param>
        public CDtVariableEventArgs(IList<int> i_updatePageIndexList)
        {
            // Stores the caller's list reference as is. Later changes by the caller show through
            // this property, and a null argument is kept as null.
            this.UpdatePageIndexList = i_updatePageIndexList;
        }

        /// <summary>
        /// Gets this instance information as string format.
        /// </summary>
        /// <returns>String contains the base information and the update page index list.</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder date = new StringBuilder();
                date.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                date.AppendFormat(CultureInfo.CurrentCulture, ", UpdatePageIndexList: {0}", this.UpdatePageIndexList);
                ret = date.ToString();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }

            return ret;
        }
    }
}
