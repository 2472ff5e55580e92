namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Class that shows the end point setting
    /// </summary>
    public partial class CIwEndPointSetting
    {
        /// <summary>
        /// Creates settings with every unit length zero and no inner line; the caller sets the ones it uses through the properties.
        /// </summary>
        public CIwEndPointSetting()
        {
        }
    }
}
