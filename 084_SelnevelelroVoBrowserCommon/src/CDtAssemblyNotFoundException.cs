using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Assembly file not found exception
    /// </summary>
    [Serializable]
    public class CDtAssemblyNotFoundException : Exception
    {
        #region public

        #region CDtAssemblyNotFoundException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtAssemblyNotFoundException(string i_message)
            : base(i_message)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message Trace</param>
        /// <param name="i_innerException">internal exception</param>
        public CDtAssemblyNotFoundException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {

        }
        #endregion
        #endregion
    }
}
