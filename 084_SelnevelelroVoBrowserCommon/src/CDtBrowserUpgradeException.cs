using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Data exception class upgrade
    /// </summary>
    [Serializable]
    public class CDtBrowserUpgradeException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtBrowserUpgradeException(string i_message)
            : base(i_message)
        {
        }
    }
}
