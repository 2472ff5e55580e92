using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.OfficeToolbar
{
    /// <summary>
    /// Exception classe of Office registry information.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtOfficeRegistryException : CIwException
    {
        /// <summary>ctor</summary>
        public CDtOfficeRegistryException()
            : base()
        {
        }

        /// <summary>ctor</summary>
        /// <param name="i_message">message</param>
        public CDtOfficeRegistryException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>ctor</summary>
        /// <param name="i_message">message</param>
        /// <param name="i_inner">Inner Exception</param>
        public CDtOfficeRegistryException(string i_message, Exception i_inner)
            : base(i_message, i_inner)
        {
        }
    }

    

}
