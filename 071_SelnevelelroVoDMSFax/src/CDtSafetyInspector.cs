namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Class of safery inspection information.
    /// </summary>
    public class CDtSafetyInspector
    {
        /// <summary>
        /// Gets or sets a value indicating whether... we want to know for valid library path.
        /// </summary>
        /// <value>
        ///     I have to do valid folder path.
        /// </value>
        public bool IHaveToDoValidFolderPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether.. we want to know for creating folder.
        /// </summary>
        /// <value>
        /// I have to do create folder.
        /// </value>
        public bool IHaveToDoCreateFolder { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether.. we want to know for copying sample metadata.
        /// </summary>
        /// <value>
        /// I have to do copy sample datas.
        /// </value>
        public bool IHaveToDoCopySampleDatas { get; set; }
    }
}
