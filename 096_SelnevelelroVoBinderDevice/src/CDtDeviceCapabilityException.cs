/*
 * Carries device capability errors for the binder. Each constructor gives an instance the
 * DeviceCapabilityError return code and passes "BDV" to the base class. The class adds no
 * serialized fields, so GetObjectData checks its argument and defers to the base.
 */
using System;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;
using System.Runtime.Serialization;
using System.Reflection;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// 装置能力例外使用クラス
    /// </summary>
    /// <remarks>装置能力プロパティ参照時に起こる例外</remarks>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtDeviceCapabilityException : CIwException
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDeviceCapabilityException() :
            base()
        {
            // All three constructors set the same return code, converted from the enum with the
            // invariant culture, so the code does not depend on which constructor was used.
            _returnCode = Convert.ToInt32(
                    CDtDefines.DtErrorCode.DeviceCapabilityError,
                    CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">例外メッセージ</param>
        public CDtDeviceCapabilityException(string i_message) :
            base(i_message, "BDV")
        {
            _returnCode = Convert.ToInt32(
                    CDtDefines.DtErrorCode.DeviceCapabilityError,
                    CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_ex">内部例外</param>
        public CDtDeviceCapabilityException(string i_message, Exception i_ex) :
            base(i_message, i_ex, "BDV")
        {
            _returnCode = Convert.ToInt32(
                    CDtDefines.DtErrorCode.DeviceCapabilityError,
                    CultureInfo.InvariantCulture);
        }
        #endregion

        #region メソッド
        /// <summary>
        /// オブジェクトにシリアライズデータを設定します
        /// </summary>
        /// <param name="info">シリアライズデータを保持する SerializationInfo</param>
        /// <param name="context">転送先のコンテキストを格納する StreamingContext</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", info, context);

                // A null info is logged and thrown as ArgumentNullException; the catch below logs
                // it again and rethrows it.
                if (info != null)
                {
                    // 親クラスのデータ付加
                    base.GetObjectData(info, context);
                }
                else
                {
                    CDtDefines.LOGGER.LogError("info");
                    throw new ArgumentNullException("info");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace, so base-class failures surface
                // unchanged after logging.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Prefixes the base text with "Base: ", formatted with the current culture.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }
        #endregion
    }
}
