namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Batesが出力した情報
    /// </summary>
    public partial class CIwBatesNumberState
    {
        /// <summary>
        /// Creates a state with no contents; the caller sets them through the property.
        /// </summary>
        public CIwBatesNumberState()
        {
        }
    }
}
