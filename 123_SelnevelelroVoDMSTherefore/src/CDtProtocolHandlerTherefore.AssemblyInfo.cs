using System.Runtime.CompilerServices;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;
#pragma warning disable 0618

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// CDtProtocolHandlerTherefore
    /// </summary>
    /// <remarks>
    /// <para>IDtProtocolHandlerDMSインターフェースを実装</para>
    /// </remarks>
    public partial class CDtProtocolHandlerTherefore
        : IDtProtocolHandlerDMSV420, IDtProtocolHandlerDMSV400, IDtProtocolHandlerDMSV340, IDtProtocolHandlerDMSV320, IDtProtocolHandlerDMSV310, IDtProtocolHandlerDMS
    {
        #region IDtProtocolHandlerDMSV420 メンバ
        /// ------------------------------------------------------------------------
        /// <summary>
        /// 接続
        /// </summary>
        /// <remarks>
        /// DMS_API_838 接続（Connect）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        [CDtApiId("DMT", "38")]
        public void SessionChangeConnect()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                this.protocolHandler.Connect(true);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }
        #endregion
    }
}
