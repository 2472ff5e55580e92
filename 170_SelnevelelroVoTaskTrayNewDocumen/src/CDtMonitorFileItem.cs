using System;

using System.Text;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// The File information monitored.
    /// </summary>
    public class CDtMonitorFileItem
    {
        /// <summary>
        /// file name.
        /// </summary>
        public string FileName
        {
            // FileName is the key for matching items within a folder. It is compared
            // case-sensitively in the current culture.
            get;
            set;
        }

        /// <summary>
        /// Name of a summary.
        /// </summary>
        public string Summary
        {
            get;
            set;
        }

        /// <summary>
        /// Storage location.
        /// </summary>
        public string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Author name.
        /// </summary>
        public string Author
        {
            get;
            set;
        }

        /// <summary>
        /// Update Date and Time.
        /// </summary>
        public DateTime UpdateTime
        {
            get;
            set;
        }

        /// <summary>
        /// It indicates whether the highlight.<br />
        /// true is Highlight，It indicates the a non-Highlight.
        /// </summary>
        public bool IsEmphasis
        {
            // Carried over by FileName when SetAllFiles replaces a folder, so a new list does not
            // reset it.
            get;
            set;
        }

        /// <summary>
        /// It is whether indicates that the update.<br />
        /// If it is true, Indicates that it has been updated.<br />
        /// It is false to be a state did not update.
        /// </summary>
        /// <remarks>
        /// Start state, The file will be displayed in the update did not become highlighted from the outside.
        /// </remarks>
        public bool IsUpdated
        {
            // Calls to SetEmphasisFiles from the browser leave this flag and UpdateTime as
            // recorded.
            get;
            set;
        }

        /// <summary>
        /// Get the file name of the file display.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // A null or empty Summary counts as missing. For Summary null and FileName
                // "a.txt", the display name is "a.txt".
                if (!string.IsNullOrEmpty(Summary))
                {
                    return Summary;
                }
                else
                {
                    return FileName;
                }
            }
        }

        #region Method

        /// <summary>
        /// Create a string containing the Debug information.
        /// </summary>
        /// <returns>String containing the Debug information.</returns>
        public override string ToString()
        {
            StringBuilder strbuf = new StringBuilder();
            // UpdateTime is formatted with the invariant culture, so the text does not depend on
            // the machine's regional settings.
            strbuf.Append("FileName:")
                .Append(FileName)
                .Append("Summary:")
                .Append(Summary)
                .Append(";Location:")
                .Append(Location)
                .Append(";Author:")
                .Append(Author)
                .Append(";UpdateTime:")
                .Append(UpdateTime.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .Append(";IsEmphasis:")
                .Append(IsEmphasis)
                .Append(";IsUpdated:")
                .Append(IsUpdated);
            return strbuf.ToString();
        }
        #endregion
    }
}
