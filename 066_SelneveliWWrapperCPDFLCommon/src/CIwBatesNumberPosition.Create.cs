namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 番付与位置のオプション情報
    /// </summary>
    public partial class CIwBatesNumberPosition
    {
        /// <summary>
        /// Creates a position with no option lists (null lists give no options when written to the engine); the caller sets them through the properties.
        /// </summary>
        public CIwBatesNumberPosition()
        {
        }
    }
}
