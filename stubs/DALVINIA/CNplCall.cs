// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the common frame of an engine entry point. It finds
// the engine object a struct names, runs the work and turns a failure into the engine's error code.
using System;

namespace DALVINIA
{
    /// <summary>Runs the work of an engine entry point.</summary>
    internal static class CNplCall
    {
        /// <summary>
        /// Runs i_work on the engine object of i_handle; ILLEGAL_ACCESS when the handle names none, else the
        /// error code of the failure (SUCCESS when it ran through).
        /// </summary>
        internal static ushort Run<T>(IntPtr i_handle, Action<T> i_work, out uint o_detailedErrorCode) where T : CNplObject
        {
            o_detailedErrorCode = 0;
            try
            {
                T target = CNplObject.From<T>(i_handle);
                if (target == null)
                {
                    return CNplError.ILLEGAL_ACCESS;
                }
                i_work(target);
                return CNplError.SUCCESS;
            }
            catch (Exception e)
            {
                return CNplError.From(e, out o_detailedErrorCode);
            }
        }
    }
}
