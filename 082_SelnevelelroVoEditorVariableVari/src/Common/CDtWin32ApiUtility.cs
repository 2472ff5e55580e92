/*
 * Tells whether a Win32 error code means the system ran out of memory, by looking it up in a fixed
 * table of codes and logging entry and exit.
 */
using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Win32API に関連したユーティリティクラスです。
    /// </summary>
    /// <remarks>
    /// ユーティリティクラスには、他ユーティリティが必要な場合以外、
    /// 不要なブロック要素は書かないでください。
    /// </remarks>
    public static class CDtWin32ApiUtility
    {
        #region 型宣言

        #region 定数エラーコード

        /// <summary>
        /// The codes treated as out-of-memory; adding a code here is all it takes for
        /// IsOutOfMemoryError to accept it.
        /// </summary>
        private static readonly Int32[] OUT_OF_MEMORY_ERROR_CODES = {
		                                                                8, //Not enough storage is available to process this command (Win32 API)
		                                                                14 //Not enough storage is available to complete this operation (Win32 API)
		                                                            };
        #endregion

        #endregion


        #region 公開メソッド

        /// <summary>
        /// Returns false for every code not in the table; the result is logged before it is
        /// returned.
        /// </summary>
        public static bool IsOutOfMemoryError(int i_win32ErrorCode)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_win32ErrorCode);

                // Array.IndexOf returns -1 when the code is absent, so 8 or 14 gives true and any
                // other code gives false.
                if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, i_win32ErrorCode) > -1)
                {
                    returnValue = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        #endregion

        #region 非公開メソッド

        #endregion
    }
}
