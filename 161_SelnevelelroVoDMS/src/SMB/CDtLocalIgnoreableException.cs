/*
 * Defines an exception that holds only a message and an inner exception; its only constructor is
 * internal, so it can be created only within this assembly.
 */
using System;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// The exception content for: ignoreable
    /// </summary>
    [Serializable]
    public class CDtLocalIgnoreableException : System.Exception
    {
        internal CDtLocalIgnoreableException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
