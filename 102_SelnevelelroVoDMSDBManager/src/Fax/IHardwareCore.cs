namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// IHardwareCore interface
    /// </summary>
    public interface IHardwareCore
    {
        /// <summary>
        /// Get the logical number of cores
        /// </summary>
        /// <returns>
        /// Set the number of logical cores that can be used by PrintAssist.
        /// If you cannot get the logical number of cores, you will set an empty array.
        /// It will be returned in an array of ascending order consecutively from 0 number.
        /// </returns>
        int[] LogicalCores { get; }
    }
}
