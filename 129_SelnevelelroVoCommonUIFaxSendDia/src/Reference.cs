namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "DesktopCommunicatorServiceSoap", Namespace = "http://www.selnevel.com/ns/active/dtcs")]
    public class DesktopCommunicatorService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback GetFaxAddressListWithAccessCodeOperationCompleted;

        private System.Threading.SendOrPostCallback GetFaxAddressListWithFCodeOperationCompleted;

        private System.Threading.SendOrPostCallback GetFaxAddressListWithIPOperationCompleted;

        private System.Threading.SendOrPostCallback GetFaxAddressListWithPhoneticSymbolsOperationCompleted;

        private System.Threading.SendOrPostCallback GetOneTouchAddresListOperationCompleted;

        private System.Threading.SendOrPostCallback GetOneTouchAddresListWithIPOperationCompleted;

        private System.Threading.SendOrPostCallback GetOneTouchAddresListWithPhoneticSymbolsOperationCompleted;

        private System.Threading.SendOrPostCallback GetFaxAddressListOperationCompleted;

        private System.Threading.SendOrPostCallback GetCommunicatorVersionOperationCompleted;


        public DesktopCommunicatorService()
        {
            this.Url = "http://localhost:8000/DesktopCommunicatorService";
        }


        public event GetFaxAddressListWithAccessCodeCompletedEventHandler GetFaxAddressListWithAccessCodeCompleted;

        public event GetFaxAddressListWithFCodeCompletedEventHandler GetFaxAddressListWithFCodeCompleted;

        public event GetFaxAddressListWithIPCompletedEventHandler GetFaxAddressListWithIPCompleted;

        public event GetFaxAddressListWithPhoneticSymbolsCompletedEventHandler GetFaxAddressListWithPhoneticSymbolsCompleted;

        public event GetOneTouchAddresListCompletedEventHandler GetOneTouchAddresListCompleted;

        public event GetOneTouchAddresListWithIPCompletedEventHandler GetOneTouchAddresListWithIPCompleted;

        public event GetOneTouchAddresListWithPhoneticSymbolsCompletedEventHandler GetOneTouchAddresListWithPhoneticSymbolsCompleted;

        public event GetFaxAddressListCompletedEventHandler GetFaxAddressListCompleted;

        public event GetCommunicatorVersionCompletedEventHandler GetCommunicatorVersionCompleted;


    
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetFaxAddressListWithAccessCode", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFaxAddressListWithAccessCodeResult")]
        public FaxAddressList[] GetFaxAddressListWithAccessCode(string password, string accessCode)
        {
            object[] results = this.Invoke("GetFaxAddressListWithAccessCode", new object[] {
                        password,
                        accessCode});
            return ((FaxAddressList[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaxAddressListWithAccessCode(string password, string accessCode, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFaxAddressListWithAccessCode", new object[] {
                        password,
                        accessCode}, callback, asyncState);
        }
        
        public FaxAddressList[] EndGetFaxAddressListWithAccessCode(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressList[])(results[0]));
        }
        
        public void GetFaxAddressListWithAccessCodeAsync(string password, string accessCode)
        {
            this.GetFaxAddressListWithAccessCodeAsync(password, accessCode, null);
        }
        
        public void GetFaxAddressListWithAccessCodeAsync(string password, string accessCode, object userState)
        {
            if ((this.GetFaxAddressListWithAccessCodeOperationCompleted == null))
            {
                this.GetFaxAddressListWithAccessCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxAddressListWithAccessCodeOperationCompleted);
            }
            this.InvokeAsync("GetFaxAddressListWithAccessCode", new object[] {
                        password,
                        accessCode}, this.GetFaxAddressListWithAccessCodeOperationCompleted, userState);
        }
        
        private void OnGetFaxAddressListWithAccessCodeOperationCompleted(object arg)
        {
            if ((this.GetFaxAddressListWithAccessCodeCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxAddressListWithAccessCodeCompleted(this, new GetFaxAddressListWithAccessCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetFaxAddressListWithFCode", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFaxAddressListWithFCodeResult")]
        public FaxAddressListEx[] GetFaxAddressListWithFCode(string password, string accessCode)
        {
            object[] results = this.Invoke("GetFaxAddressListWithFCode", new object[] {
                        password,
                        accessCode});
            return ((FaxAddressListEx[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaxAddressListWithFCode(string password, string accessCode, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFaxAddressListWithFCode", new object[] {
                        password,
                        accessCode}, callback, asyncState);
        }
        
        public FaxAddressListEx[] EndGetFaxAddressListWithFCode(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx[])(results[0]));
        }
        
        public void GetFaxAddressListWithFCodeAsync(string password, string accessCode)
        {
            this.GetFaxAddressListWithFCodeAsync(password, accessCode, null);
        }
        
        public void GetFaxAddressListWithFCodeAsync(string password, string accessCode, object userState)
        {
            if ((this.GetFaxAddressListWithFCodeOperationCompleted == null))
            {
                this.GetFaxAddressListWithFCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxAddressListWithFCodeOperationCompleted);
            }
            this.InvokeAsync("GetFaxAddressListWithFCode", new object[] {
                        password,
                        accessCode}, this.GetFaxAddressListWithFCodeOperationCompleted, userState);
        }
        
        private void OnGetFaxAddressListWithFCodeOperationCompleted(object arg)
        {
            if ((this.GetFaxAddressListWithFCodeCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxAddressListWithFCodeCompleted(this, new GetFaxAddressListWithFCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetFaxAddressListWithIP", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFaxAddressListWithIPResult")]
        public FaxAddressListEx2[] GetFaxAddressListWithIP(string password, string accessCode)
        {
            object[] results = this.Invoke("GetFaxAddressListWithIP", new object[] {
                        password,
                        accessCode});
            return ((FaxAddressListEx2[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaxAddressListWithIP(string password, string accessCode, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFaxAddressListWithIP", new object[] {
                        password,
                        accessCode}, callback, asyncState);
        }
        
        public FaxAddressListEx2[] EndGetFaxAddressListWithIP(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx2[])(results[0]));
        }
        
        public void GetFaxAddressListWithIPAsync(string password, string accessCode)
        {
            this.GetFaxAddressListWithIPAsync(password, accessCode, null);
        }
        
        public void GetFaxAddressListWithIPAsync(string password, string accessCode, object userState)
        {
            if ((this.GetFaxAddressListWithIPOperationCompleted == null))
            {
                this.GetFaxAddressListWithIPOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxAddressListWithIPOperationCompleted);
            }
            this.InvokeAsync("GetFaxAddressListWithIP", new object[] {
                        password,
                        accessCode}, this.GetFaxAddressListWithIPOperationCompleted, userState);
        }
        
        private void OnGetFaxAddressListWithIPOperationCompleted(object arg)
        {
            if ((this.GetFaxAddressListWithIPCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxAddressListWithIPCompleted(this, new GetFaxAddressListWithIPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetFaxAddressListWithPhoneticSymbols", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFaxAddressListWithPhoneticSymbolsResult")]
        public FaxAddressListEx3[] GetFaxAddressListWithPhoneticSymbols(string password, string accessCode)
        {
            object[] results = this.Invoke("GetFaxAddressListWithPhoneticSymbols", new object[] {
                        password,
                        accessCode});
            return ((FaxAddressListEx3[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaxAddressListWithPhoneticSymbols(string password, string accessCode, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFaxAddressListWithPhoneticSymbols", new object[] {
                        password,
                        accessCode}, callback, asyncState);
        }
        
        public FaxAddressListEx3[] EndGetFaxAddressListWithPhoneticSymbols(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx3[])(results[0]));
        }
        
        public void GetFaxAddressListWithPhoneticSymbolsAsync(string password, string accessCode)
        {
            this.GetFaxAddressListWithPhoneticSymbolsAsync(password, accessCode, null);
        }
        
        public void GetFaxAddressListWithPhoneticSymbolsAsync(string password, string accessCode, object userState)
        {
            if ((this.GetFaxAddressListWithPhoneticSymbolsOperationCompleted == null))
            {
                this.GetFaxAddressListWithPhoneticSymbolsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxAddressListWithPhoneticSymbolsOperationCompleted);
            }
            this.InvokeAsync("GetFaxAddressListWithPhoneticSymbols", new object[] {
                        password,
                        accessCode}, this.GetFaxAddressListWithPhoneticSymbolsOperationCompleted, userState);
        }
        
        private void OnGetFaxAddressListWithPhoneticSymbolsOperationCompleted(object arg)
        {
            if ((this.GetFaxAddressListWithPhoneticSymbolsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxAddressListWithPhoneticSymbolsCompleted(this, new GetFaxAddressListWithPhoneticSymbolsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetOneTouchAddresList", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOneTouchAddresListResult")]
        public FaxAddressListEx[] GetOneTouchAddresList(string password)
        {
            object[] results = this.Invoke("GetOneTouchAddresList", new object[] {
                        password});
            return ((FaxAddressListEx[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetOneTouchAddresList(string password, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOneTouchAddresList", new object[] {
                        password}, callback, asyncState);
        }
        
        public FaxAddressListEx[] EndGetOneTouchAddresList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx[])(results[0]));
        }
        
        public void GetOneTouchAddresListAsync(string password)
        {
            this.GetOneTouchAddresListAsync(password, null);
        }
        
        public void GetOneTouchAddresListAsync(string password, object userState)
        {
            if ((this.GetOneTouchAddresListOperationCompleted == null))
            {
                this.GetOneTouchAddresListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOneTouchAddresListOperationCompleted);
            }
            this.InvokeAsync("GetOneTouchAddresList", new object[] {
                        password}, this.GetOneTouchAddresListOperationCompleted, userState);
        }
        
        private void OnGetOneTouchAddresListOperationCompleted(object arg)
        {
            if ((this.GetOneTouchAddresListCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOneTouchAddresListCompleted(this, new GetOneTouchAddresListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetOneTouchAddresListWithIP", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOneTouchAddresListWithIPResult")]
        public FaxAddressListEx2[] GetOneTouchAddresListWithIP(string password)
        {
            object[] results = this.Invoke("GetOneTouchAddresListWithIP", new object[] {
                        password});
            return ((FaxAddressListEx2[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetOneTouchAddresListWithIP(string password, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOneTouchAddresListWithIP", new object[] {
                        password}, callback, asyncState);
        }
        
        public FaxAddressListEx2[] EndGetOneTouchAddresListWithIP(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx2[])(results[0]));
        }
        
        public void GetOneTouchAddresListWithIPAsync(string password)
        {
            this.GetOneTouchAddresListWithIPAsync(password, null);
        }
        
        public void GetOneTouchAddresListWithIPAsync(string password, object userState)
        {
            if ((this.GetOneTouchAddresListWithIPOperationCompleted == null))
            {
                this.GetOneTouchAddresListWithIPOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOneTouchAddresListWithIPOperationCompleted);
            }
            this.InvokeAsync("GetOneTouchAddresListWithIP", new object[] {
                        password}, this.GetOneTouchAddresListWithIPOperationCompleted, userState);
        }
        
        private void OnGetOneTouchAddresListWithIPOperationCompleted(object arg)
        {
            if ((this.GetOneTouchAddresListWithIPCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOneTouchAddresListWithIPCompleted(this, new GetOneTouchAddresListWithIPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetOneTouchAddresListWithPhoneticSymbols", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetOneTouchAddresListWithPhoneticSymbolsResult")]
        public FaxAddressListEx3[] GetOneTouchAddresListWithPhoneticSymbols(string password)
        {
            object[] results = this.Invoke("GetOneTouchAddresListWithPhoneticSymbols", new object[] {
                        password});
            return ((FaxAddressListEx3[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetOneTouchAddresListWithPhoneticSymbols(string password, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOneTouchAddresListWithPhoneticSymbols", new object[] {
                        password}, callback, asyncState);
        }
        
        public FaxAddressListEx3[] EndGetOneTouchAddresListWithPhoneticSymbols(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressListEx3[])(results[0]));
        }
        
        public void GetOneTouchAddresListWithPhoneticSymbolsAsync(string password)
        {
            this.GetOneTouchAddresListWithPhoneticSymbolsAsync(password, null);
        }
        
        public void GetOneTouchAddresListWithPhoneticSymbolsAsync(string password, object userState)
        {
            if ((this.GetOneTouchAddresListWithPhoneticSymbolsOperationCompleted == null))
            {
                this.GetOneTouchAddresListWithPhoneticSymbolsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOneTouchAddresListWithPhoneticSymbolsOperationCompleted);
            }
            this.InvokeAsync("GetOneTouchAddresListWithPhoneticSymbols", new object[] {
                        password}, this.GetOneTouchAddresListWithPhoneticSymbolsOperationCompleted, userState);
        }
        
        private void OnGetOneTouchAddresListWithPhoneticSymbolsOperationCompleted(object arg)
        {
            if ((this.GetOneTouchAddresListWithPhoneticSymbolsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOneTouchAddresListWithPhoneticSymbolsCompleted(this, new GetOneTouchAddresListWithPhoneticSymbolsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetFaxAddressList", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFaxAddressListResult")]
        public FaxAddressList[] GetFaxAddressList(string password)
        {
            object[] results = this.Invoke("GetFaxAddressList", new object[] {
                        password});
            return ((FaxAddressList[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaxAddressList(string password, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFaxAddressList", new object[] {
                        password}, callback, asyncState);
        }
        
        public FaxAddressList[] EndGetFaxAddressList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaxAddressList[])(results[0]));
        }
        
        public void GetFaxAddressListAsync(string password)
        {
            this.GetFaxAddressListAsync(password, null);
        }
        
        public void GetFaxAddressListAsync(string password, object userState)
        {
            if ((this.GetFaxAddressListOperationCompleted == null))
            {
                this.GetFaxAddressListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxAddressListOperationCompleted);
            }
            this.InvokeAsync("GetFaxAddressList", new object[] {
                        password}, this.GetFaxAddressListOperationCompleted, userState);
        }
        
        private void OnGetFaxAddressListOperationCompleted(object arg)
        {
            if ((this.GetFaxAddressListCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxAddressListCompleted(this, new GetFaxAddressListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevel.com/ns/active/dtcs/GetCommunicatorVersion", RequestNamespace = "http://www.selnevel.com/ns/active/dtcs", ResponseNamespace = "http://www.selnevel.com/ns/active/dtcs", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCommunicatorVersion()
        {
            object[] results = this.Invoke("GetCommunicatorVersion", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCommunicatorVersion(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCommunicatorVersion", new object[0], callback, asyncState);
        }
        
        public string EndGetCommunicatorVersion(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetCommunicatorVersionAsync()
        {
            this.GetCommunicatorVersionAsync(null);
        }
        
        public void GetCommunicatorVersionAsync(object userState)
        {
            if ((this.GetCommunicatorVersionOperationCompleted == null))
            {
                this.GetCommunicatorVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommunicatorVersionOperationCompleted);
            }
            this.InvokeAsync("GetCommunicatorVersion", new object[0], this.GetCommunicatorVersionOperationCompleted, userState);
        }
        
        private void OnGetCommunicatorVersionOperationCompleted(object arg)
        {
            if ((this.GetCommunicatorVersionCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCommunicatorVersionCompleted(this, new GetCommunicatorVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.selnevel.com/ns/active/dtcs")]
    public class FaxAddressList
    {

        private string nameField;

        private string destinationField;

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.selnevel.com/ns/active/dtcs")]
    public class FaxAddressListEx3
    {

        private string typeField;

        private int idField;

        private int[] iDListField;

        private string oneTouchNameField;

        private string nameField;

        private string fcpoField;

        private string destinationField;

        private string fCodeField;

        private string fCodePasswordField;

        private string communicationModeField;

        private string destinationTypeField;

        private string phoneticSymbolsField;

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public int ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("IDList")]
        public int[] IDList
        {
            get
            {
                return this.iDListField;
            }
            set
            {
                this.iDListField = value;
            }
        }

        public string OneTouchName
        {
            get
            {
                return this.oneTouchNameField;
            }
            set
            {
                this.oneTouchNameField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string fcpo
        {
            get
            {
                return this.fcpoField;
            }
            set
            {
                this.fcpoField = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }

        public string FCode
        {
            get
            {
                return this.fCodeField;
            }
            set
            {
                this.fCodeField = value;
            }
        }

        public string FCodePassword
        {
            get
            {
                return this.fCodePasswordField;
            }
            set
            {
                this.fCodePasswordField = value;
            }
        }

        public string CommunicationMode
        {
            get
            {
                return this.communicationModeField;
            }
            set
            {
                this.communicationModeField = value;
            }
        }

        public string DestinationType
        {
            get
            {
                return this.destinationTypeField;
            }
            set
            {
                this.destinationTypeField = value;
            }
        }

        public string PhoneticSymbols
        {
            get
            {
                return this.phoneticSymbolsField;
            }
            set
            {
                this.phoneticSymbolsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.selnevel.com/ns/active/dtcs")]
    public class FaxAddressListEx2
    {

        private string typeField;

        private int idField;

        private int[] iDListField;

        private string oneTouchNameField;

        private string nameField;

        private string fcpoField;

        private string destinationField;

        private string fCodeField;

        private string fCodePasswordField;

        private string communicationModeField;

        private string destinationTypeField;

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public int ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("IDList")]
        public int[] IDList
        {
            get
            {
                return this.iDListField;
            }
            set
            {
                this.iDListField = value;
            }
        }

        public string OneTouchName
        {
            get
            {
                return this.oneTouchNameField;
            }
            set
            {
                this.oneTouchNameField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string fcpo
        {
            get
            {
                return this.fcpoField;
            }
            set
            {
                this.fcpoField = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }

        public string FCode
        {
            get
            {
                return this.fCodeField;
            }
            set
            {
                this.fCodeField = value;
            }
        }

        public string FCodePassword
        {
            get
            {
                return this.fCodePasswordField;
            }
            set
            {
                this.fCodePasswordField = value;
            }
        }

        public string CommunicationMode
        {
            get
            {
                return this.communicationModeField;
            }
            set
            {
                this.communicationModeField = value;
            }
        }

        public string DestinationType
        {
            get
            {
                return this.destinationTypeField;
            }
            set
            {
                this.destinationTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.selnevel.com/ns/active/dtcs")]
    public class FaxAddressListEx
    {

        private string typeField;

        private int idField;

        private int[] iDListField;

        private string oneTouchNameField;

        private string nameField;

        private string fcpoField;

        private string destinationField;

        private string fCodeField;

        private string fCodePasswordField;

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public int ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("IDList")]
        public int[] IDList
        {
            get
            {
                return this.iDListField;
            }
            set
            {
                this.iDListField = value;
            }
        }

        public string OneTouchName
        {
            get
            {
                return this.oneTouchNameField;
            }
            set
            {
                this.oneTouchNameField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string fcpo
        {
            get
            {
                return this.fcpoField;
            }
            set
            {
                this.fcpoField = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }

        public string FCode
        {
            get
            {
                return this.fCodeField;
            }
            set
            {
                this.fCodeField = value;
            }
        }

        public string FCodePassword
        {
            get
            {
                return this.fCodePasswordField;
            }
            set
            {
                this.fCodePasswordField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetFaxAddressListWithAccessCodeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetFaxAddressListWithAccessCodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressList[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressList[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetFaxAddressListWithFCodeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetFaxAddressListWithFCodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetFaxAddressListWithIPCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetFaxAddressListWithIPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx2[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx2[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetFaxAddressListWithPhoneticSymbolsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetFaxAddressListWithPhoneticSymbolsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx3[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx3[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetOneTouchAddresListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetOneTouchAddresListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetOneTouchAddresListWithIPCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetOneTouchAddresListWithIPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx2[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx2[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetOneTouchAddresListWithPhoneticSymbolsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetOneTouchAddresListWithPhoneticSymbolsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressListEx3[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressListEx3[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetFaxAddressListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetFaxAddressListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public FaxAddressList[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FaxAddressList[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetCommunicatorVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        
        private object[] results;
        
        internal GetCommunicatorVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
