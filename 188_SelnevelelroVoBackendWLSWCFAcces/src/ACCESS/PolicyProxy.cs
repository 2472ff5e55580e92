namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WLSPolicyServiceSoap", Namespace="http://www.selnevel.com/ns/active/meap/login")]
    public class PolicyProxy : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPolicyOperationCompleted;

        /// <remarks/>
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            request.KeepAlive = false;
            return request;
        }

        public PolicyProxy() {
            System.Net.ServicePointManager.Expect100Continue = false;
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
                   new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
        }
        private static bool RemoteCertificateValidationCallback(object sender,
           System.Security.Cryptography.X509Certificates.X509Certificate certificate,
           System.Security.Cryptography.X509Certificates.X509Chain chain,
           System.Net.Security.SslPolicyErrors sslPolicyErrors) {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }


        /// <remarks/>
        public event GetPolicyCompletedEventHandler GetPolicyCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/meap/login/GetPolicy", RequestElementName="GetPolicyRequest", RequestNamespace="http://www.selnevel.com/ns/active/meap/login", ResponseNamespace="http://www.selnevel.com/ns/active/meap/login", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Policy")]
        public Policy GetPolicy(string WsEndPoint) {
            object[] results = this.Invoke("GetPolicy", new object[] {
                        WsEndPoint});
            return ((Policy)(results[0]));
        }
        
        /// <remarks/>
        public void GetPolicyAsync(string WsEndPoint) {
            this.GetPolicyAsync(WsEndPoint, null);
        }
        
        /// <remarks/>
        public void GetPolicyAsync(string WsEndPoint, object userState) {
            if ((this.GetPolicyOperationCompleted == null)) {
                this.GetPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPolicyOperationCompleted);
            }
            this.InvokeAsync("GetPolicy", new object[] {
                        WsEndPoint}, this.GetPolicyOperationCompleted, userState);
        }
        
        private void OnGetPolicyOperationCompleted(object arg) {
            if ((this.GetPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPolicyCompleted(this, new GetPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.selnevel.com/ns/active/meap/login")]
    public class Policy {
        
        private System.Xml.XmlElement wsSecurity11LoginAppPolicyField;
        
        private System.Xml.XmlElement loginAppCustomPolicyField;
        
        /// <remarks/>
        public System.Xml.XmlElement WsSecurity11LoginAppPolicy {
            get {
                return this.wsSecurity11LoginAppPolicyField;
            }
            set {
                this.wsSecurity11LoginAppPolicyField = value;
            }
        }
        
        /// <remarks/>
        public System.Xml.XmlElement LoginAppCustomPolicy {
            get {
                return this.loginAppCustomPolicyField;
            }
            set {
                this.loginAppCustomPolicyField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetPolicyCompletedEventHandler(object sender, GetPolicyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetPolicyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetPolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Policy Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Policy)(this.results[0]));
            }
        }
    }
}
