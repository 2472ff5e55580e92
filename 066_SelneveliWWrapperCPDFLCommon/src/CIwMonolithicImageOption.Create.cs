namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Holds information on monolithic image conversion
    /// </summary>
    public partial class CIwMonolithicImageOption
    {
        /// <summary>
        /// Creates options with every value at its default (page 0, no gap, no check); the caller sets them through the properties.
        /// </summary>
        public CIwMonolithicImageOption()
        {
        }
    }
}
