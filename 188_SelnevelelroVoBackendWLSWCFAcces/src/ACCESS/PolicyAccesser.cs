/*
 * Fetches policy for an endpoint from a SOAP service. The constructor reads the "Policy"
 * configuration entry for the URL, timeout and proxy flag. GetPolicy then builds one PolicyProxy
 * on first use, reuses it on later calls, and wraps its answer in a WLSPolicyInfo. An HTTP 302
 * reply becomes a WLSRedirectException carrying the Location header.
 */
using System.Web.Services.Protocols;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    /// <summary>
    /// ポリシー取得のアクセスロジック実装
    /// </summary>
    internal class PolicyAccesser : WLSAccesser {
        /// <summary>コンフィグのPolicyの要素名</summary>
        private const string CONFIG_POLICY = "Policy";
        /// <summary>リダイレクトのLocation要素</summary>
        private const string REDIRECT_LOCATION = "Location";
        
        /// <summary>ポリシーのプロキシ</summary>
        private PolicyProxy  m_porlicySrv;
        
        /// <summary>
        /// PolicyAccesserコンストラクタ
        /// </summary>
        /// <param name="i_ipAddress">IPアドレス</param>
        /// <param name="i_requireSsl">SSL</param>
        /// <param name="port">ポート</param>
        public PolicyAccesser(string i_ipAddress, bool i_requireSsl,string port) {
			WSSetting setting = this.GetSetting(CONFIG_POLICY);
			this.CreateURL(i_ipAddress, port, setting.Url, i_requireSsl);

			this.Timeout = setting.Timeout;
			this.Proxy = setting.ProxyFlg;
			this.Mtom = false;
        }
		public WLSPolicyInfo GetPolicy(string i_endPoint)
		{
			try
			{
				if (null == this.m_porlicySrv)
				{
					this.m_porlicySrv = new PolicyProxy();
					if (false == this.Proxy)
					{
						// With the proxy flag off, an empty WebProxy with no address is assigned,
						// so requests go straight to the server instead of through the default
						// proxy.
						this.m_porlicySrv.Proxy = new System.Net.WebProxy();
					}
					this.m_porlicySrv.SoapVersion = SoapProtocolVersion.Soap12;
					this.m_porlicySrv.Timeout = this.Timeout;
				}
				// This is set on every call, not only when the proxy is created, so the cached
				// proxy always follows the current Url.
				this.m_porlicySrv.Url = this.Url;
				return new WLSPolicyInfo(this.m_porlicySrv.GetPolicy(i_endPoint));
			}
			catch (System.Net.WebException exc)
			{
				System.Net.HttpWebResponse response = exc.Response as System.Net.HttpWebResponse;

				// The response is null when the failure produced no HTTP reply, and that error is
				// rethrown.
				if ((null != response) && (response.StatusCode == System.Net.HttpStatusCode.Found))
				{
					throw new WLSRedirectException(response.Headers.Get(REDIRECT_LOCATION));
				}
				throw exc;
			}
		}
    } // end of class
}
