/*
 * Defines the exception raised for device mode failures. Every constructor stores the DevModeError
 * code in _returnCode, and the public ones also pass "BDV" to the base. GetObjectData checks its
 * argument and logs entry, errors and exit around the base serializer, and ToString prefixes the
 * base text.
 */
using System;
using System.Globalization;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>CDtDevModeの例外クラス</summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtDevModeException : CIwException
    {
        /// <summary>例外クラスを初期化する。</summary>
        private CDtDevModeException() 
        {
            // With no message, the implicit parameterless base constructor runs, so only the
            // return code is set here. Convert.ToInt32 turns the enum member into its underlying
            // number, read with the invariant culture.
            _returnCode = Convert.ToInt32(CDtDefines.DtErrorCode.DevModeError
                                         ,CultureInfo.InvariantCulture);
        }
        /// <summary>例外メッセージを指定して、例外クラスを初期化する。</summary>
        /// <param name="i_message">エラーメッセージ</param>
        public CDtDevModeException(string i_message) :
            base(i_message, "BDV")
        {
            _returnCode = Convert.ToInt32(CDtDefines.DtErrorCode.DevModeError
                                         ,CultureInfo.InvariantCulture);
        }

        /// <summary>エラーメッセージと内部例外メッセージを指定して、例外クラスを初期化する。</summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_ex">内部例外メッセージ</param>
        public CDtDevModeException(string i_message, Exception i_ex) :
            base(i_message, i_ex, "BDV")
        {
            _returnCode = Convert.ToInt32(CDtDefines.DtErrorCode.DevModeError, CultureInfo.InvariantCulture);
        }
        /// <summary>シリアライズを行います。</summary>
        /// <param name="info">シリアライズしたオブジェクトデータを格納するオブジェクト</param>
        /// <param name="context">転送先情報</param>
        /// <exception cref="System.ArgumentNullException">info がnullです。</exception>
        /// <exception cref="System.Security.SecurityException">安全なアクセス許可がありません。</exception>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    new object[] { info, context });

                // A null info is logged and turned into ArgumentNullException, so the base
                // serializer is only called with a real SerializationInfo.
                if (info != null)
                {
                    base.GetObjectData(info, context);
                }
                else
                {
                    CDtDefines.LOGGER.LogError("info");
                    throw new ArgumentNullException("info");
                }
            }
            catch (Exception e)
            {
                // Any exception, including the ArgumentNullException thrown above, is logged here
                // and rethrown with throw, which keeps the original stack trace; the finally block
                // still logs the function end.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>「文字列」を作成して返します。</summary>
        /// <returns>作成した「文字列」</returns>
        public override string ToString()
        {
            // Example: if the base text is "X", the result is "Base: X".
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
