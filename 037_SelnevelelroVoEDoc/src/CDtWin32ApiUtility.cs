using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class provides utility for WIN32 Api Result.
    /// </summary>
    public static class CDtWin32ApiUtility
    {
        #region variable

        /// <summary>
        /// エラーコード
        /// </summary>
        private static readonly uint[] OUT_OF_MEMORY_ERROR_CODES =
            new uint[]
                {
                    // ERROR_NOT_ENOUGH_MEMORY
                    8u,

                    // ERROR_OUTOFMEMORY
                    14u
                };

        #endregion

        #region method
        #region public

        /// <summary>
        /// Check if the error code is out of memory.
        /// </summary>
        /// <param name="i_win32ErrorCode">The WIN32 error code.</param>
        /// <returns>True if the error code is out of memory; otherwise, false.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public static bool IsOutOfMemoryError(uint i_win32ErrorCode)
        {
            // Declared outside the try so the finally block can log the result on every exit.
            bool ret = false;
            try
            {
                object[] objs1 = new object[1];
                objs1[0] = i_win32ErrorCode;
                CDtDefines.LOGGER.LogFunctionStart(typeof(CDtWin32ApiUtility).Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : ", objs1);

                // Array.IndexOf returns -1 when the code is absent. The table holds only 8 and 14,
                // so any other code, including 0, gives false.
                if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, i_win32ErrorCode) > -1)
                {
                    ret = true;
                }
            }
            finally
            {
                // Runs on every exit, including a throw from the start log, so each start entry
                // gets a matching end entry.
                var objs2 = new object[1];
                objs2[0] = ret;
                CDtDefines.LOGGER.LogFunctionEnd(typeof(CDtWin32ApiUtility).Name + @"." + MethodBase.GetCurrentMethod().Name, "Result = {0}", objs2);
            }

            return ret;
        }

        #endregion
        #endregion
    }
}
