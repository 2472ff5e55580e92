using System;
using System.Collections;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Containerize the data of scan result.
    /// </summary>
    public class CDtScanResultData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the scan processing result.
        /// </summary>
        public DtScanResultType Result { get; set; }
        /// <summary>
        /// Gets or sets the scan processing Error Code if have occurred.
        /// </summary>
        public String ErrorCode { get; set; }
        
        /// <summary>
        /// Gets acquisition file list.
        /// </summary>
        public ArrayList Files { get; private set; }

        /// <summary>
        /// Gets or sets the name of the selected scan driver.
        /// </summary>
        public String SelectDriverName { get; set; }


        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtScanResultData" /> class.
        /// </summary>
        public CDtScanResultData()
        {
            // With these defaults, a run that reports no failure counts as Success, with an empty
            // error code, no files and no driver name.
            this.Result = DtScanResultType.Success;
            this.ErrorCode = string.Empty;
            // The receive loop fills this list with file path strings.
            this.Files = new ArrayList();
            this.SelectDriverName = string.Empty;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Return a string representing this instance.
        /// </summary>
        /// <returns>
        /// Returns a string representing this instance.
        /// </returns>
        public override string ToString()
        {
            // Files is not part of the text.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Result", this.Result,
                "ErrorCode", this.ErrorCode,
                "SelectDriverName", this.SelectDriverName);
        }


        #endregion Public Methods
    }
}
