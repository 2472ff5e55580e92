namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Bates番付与オプションの全権情報
    /// </summary>
    public partial class CIwBatesNumberOption
    {
        /// <summary>
        /// Creates an option with start 0, no digits and no prefix or suffix; the caller sets them through the properties.
        /// </summary>
        public CIwBatesNumberOption()
        {
        }
    }
}
