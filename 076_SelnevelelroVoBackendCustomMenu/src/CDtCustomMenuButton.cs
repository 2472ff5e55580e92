/*
 * Adds a button to a device's custom menu. First the device address is resolved to a CustomService
 * URL and the device's WLS authentication policy is read. A login then yields a SAML token, and
 * that token authorises SOAP calls that fetch the button schema and add the button. All state
 * lives in instance fields, so the public calls must run in order: PrepareCustomMenuService,
 * GetWLSPolicy, LoginDevice or LoginDeviceWithPCCredential, then GetButtonSpec and CreateButton,
 * and finally LogoutDevice. Each SOAP step builds a fresh client through
 * CallWebService_CustomMenuInitialize, opens it, and closes it in finally only if Open succeeded.
 * Two local XML files, when present, override the service URL and the button data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS;
using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;
using Selnevel.elroVo.Backend.WLS.WCFAccess.DEFINITION;
using System.Xml;
using System.Xml.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using System.Xml.Serialization;
using System.IO;
using System.IdentityModel.Tokens;
using System.Net;
using System.Web.Services.Protocols;
using System.Globalization;

namespace Selnevel.elroVo.Backend.CustomMenu
{
    /// <summary>
    /// One instance holds a whole session with one device: the resolved URL and port, the WLS
    /// client, the SAML token and the button data fetched for one application. A new instance
    /// starts with none of these set.
    /// </summary>
    public class CDtCustomMenuButton
    {
        #region Defines
        /// Category name when using this class with a log
        private const string LogCategoryName = "CustomMenu";
        /// Log instance
        private CIwLogger m_logger = CIwLogManager.GetLogger(LogCategoryName);
        /// <summary>
        /// Used as the SOAP fault subcode name when LoginDevice rethrows an authentication fault
        /// that arrived without a subcode, so a caller reading SubCode.Code still finds a value.
        /// </summary>
        private const string ERROR_AuthenticationFail = "FailedAuthentication";
        #endregion

        #region Fields
        /// <summary>
        /// Endpoint every SOAP client is built from. PrepareCustomMenuService sets it.
        /// GetFunctionWebService then replaces it with the settings file entry when that file
        /// exists, or with the response URI of a protocol error on its first attempt.
        /// </summary>
        private string m_serviceUrl;
        /// <summary>
        /// Application name, ID, function name and ability chosen by SetApplicationParameter. All
        /// four are the arguments of getFunctionAbilityInfo, and the name and ID are sent again
        /// with addButton.
        /// </summary>
        private string m_appName;
        private string m_appID;
        private string m_funcName;
        private string m_ability;
        /// <summary>
        /// First icon ID from the ability result; AddButtonWebService refuses to run while it is
        /// empty and copies it into the button it sends.
        /// </summary>
        private string m_iconID;
        /// <summary>
        /// Raw schema and device setting bytes from the ability result, handed unchanged to the
        /// ButtonSpec constructor.
        /// </summary>
        private byte[] m_schemaData;
        private byte[] m_deviceSetting;
        /// <summary>
        /// Device host from a successful PrepareCustomMenuService; GetWLSPolicy treats a non-empty
        /// value as proof that preparation succeeded.
        /// </summary>
        private string m_deviceAddress;
        /// <summary>
        /// Port read from the resolved service URL as an invariant-culture string; GetWLSPolicy
        /// uses it only while m_IsSetPort is true.
        /// </summary>
        private string m_devicePort;
        /// <summary>
        /// Created by GetWLSPolicy and reused by LoginDevice and LogoutDevice; while it is null,
        /// both of those throw InvalidOperationException.
        /// </summary>
        private WLSClient m_wlsClient;
        /// <summary>
        /// Token from the last login attempt, cleared at the start of each attempt; every SOAP
        /// client copies its assertion ID.
        /// </summary>
        private SamlSecurityToken m_saml_token;
        /// <summary>
        /// True means GetWLSPolicy uses the stored m_devicePort. The one-argument
        /// PrepareCustomMenuService sets it to false, after which the port is re-parsed from
        /// m_serviceUrl. Only the constructor sets it to true.
        /// </summary>
        private bool m_IsSetPort;
        #endregion

        #region Constractors
        public CDtCustomMenuButton()
        {
            m_logger.LogFunctionStart("CDtCustomMenuButton", "CDtCustomMenuButton Constructor");
            // Only the port flag is set here; every other field starts at its default until the
            // preparation and login calls fill it.
            init();
            m_logger.LogFunctionEnd("CDtCustomMenuButton", "CDtCustomMenuButton Constructor");
        }
        #endregion
        #region Privates
        /// <summary>
        /// Initialize Fields.
        /// </summary>
        private void init()
        {
            // This default assumes the two-argument PrepareCustomMenuService supplies the port.
            m_IsSetPort = true;
        }
        #endregion
        #region Publics
        /// <summary>
        /// HasCustomMenuService
        /// </summary>
        /// <param name="searchDevice"></param>
        /// <returns></returns>
        public static bool HasCustomMenuService(string searchDevice)
        {
            // A static method has no instance logger, so it fetches one for the same category.
            CIwLogger logger = CIwLogManager.GetLogger(LogCategoryName);
            logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "searchDevice:{0}", searchDevice);
            // A null or empty name fails with ArgumentException before any lookup is made.
            if (string.IsNullOrEmpty(searchDevice))
            {
                ArgumentException ex = new ArgumentException("IsNullOrEmpty", "searchDevice");
                logger.LogError("Param searchDevice IsNullOrEmpty");
                throw ex;
            }
            CDtFindDeviceWebService fdeviceWebService = new CDtFindDeviceWebService();
            // Looks up the CustomService ID for the device. Any non-empty ID counts as support, so
            // an empty or null ID returns false rather than throwing.
            var serviceID = fdeviceWebService.FindService(searchDevice, "CustomService");
            bool result = false;
            if (!string.IsNullOrEmpty(serviceID))
            {
                result = true;
            }
            else
            {
                result = false;
            }
            logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "return {0} (serviceID:{1})", result.ToString(), serviceID);
            return result;
        }
        /// <summary>
        /// PrepareCustomMenuService(For another port)
        /// </summary>
        /// <param name="deviceAddress"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool PrepareCustomMenuService(string deviceAddress, string port)
        {
            m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "deviceAddress:{0} Port:{1}", deviceAddress, port);
            bool result = false;
            
            // Only the address is validated; port may be null or empty, since it is used only as a
            // fallback.
            if (string.IsNullOrEmpty(deviceAddress))
            {
                ArgumentException ex = new ArgumentException("IsNullOrEmpty", "deviceAddress");
                m_logger.LogError("Param deviceAddress IsNullOrEmpty");
                throw ex;
            }
            CDtFindDeviceWebService fdeviceWebService = new CDtFindDeviceWebService();
            // Resolves the CustomService URL for the device. An empty result leaves every field
            // untouched and the method returns false.
            var serviceUrl = fdeviceWebService.GetServiceUrl(deviceAddress, "CustomService");

            if (!string.IsNullOrEmpty(serviceUrl))
            {
                // EndpointAddress parses the URL so its Uri.Port can be read. For a URL without an
                // explicit port, Uri.Port gives the scheme default, for example 80 for http and
                // 443 for https.
                EndpointAddress endpointAddress = new EndpointAddress(serviceUrl);
                // Address and URL are stored only on success; these are the values GetWLSPolicy
                // and the SOAP methods later check.
                m_deviceAddress = deviceAddress;
                m_serviceUrl = serviceUrl;
                m_devicePort = endpointAddress.Uri.Port.ToString(CultureInfo.InvariantCulture);
                if (string.IsNullOrEmpty(m_devicePort))
                {
                    // if port number is binary number,URI.Default.Port's value is 0
                    // it is insted by @param port
                    m_devicePort = port;
                }
                result = true;
            }
            else
            {
                result = false;
            }
            m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "return {0} (serviceUrl:{1})", result, serviceUrl);
            return result;
        }
        /// <summary>
        /// PrepareCustomMenuService（Set default port)
        /// </summary>
        /// <param name="deviceAddress"></param>
        /// <returns></returns>
        public bool PrepareCustomMenuService(string deviceAddress)
        {
            m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "deviceAddress:{0} Use DefaultPort", deviceAddress);
            // Clearing this flag makes GetWLSPolicy re-derive the port from the URL instead of
            // using m_devicePort, and the flag stays cleared on this instance.
            m_IsSetPort = false;
            bool result = false;
            // The same 8000 string that GetPortFromUrl returns when parsing fails is passed here
            // as the fallback port.
            result = PrepareCustomMenuService(deviceAddress, "8000");
            m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "return :{0}", result);
            return result;
        }
        /// <summary>
        /// WLSPolicy
        /// </summary>
        /// <returns></returns>
        public CDtDeviceAuthType[] GetWLSPolicy()
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
           
            // A non-empty m_deviceAddress shows that PrepareCustomMenuService returned true on
            // this instance.
            if (string.IsNullOrEmpty(m_deviceAddress))
            {
                InvalidOperationException ex = new InvalidOperationException("Device Address is not set. PrepareCustomMenuService is not succeeded.");
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : Device Address is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
            string portNo;
            // Both branches end up with the port of the service URL. For a URL on port 8443,
            // either branch yields "8443". The else branch re-parses m_serviceUrl through
            // GetPortFromUrl, which falls back to 8000 if parsing throws.
            if (m_IsSetPort)
            {
                portNo = m_devicePort;
            }
            else
            {
                portNo = GetPortFromUrl(m_serviceUrl);
                m_logger.LogComment(CIwLogger.LogLevel.Low, "GetPortFromUrl, Port:{0}", portNo);
            }

            m_logger.LogComment(CIwLogger.LogLevel.Low, "Call WLSClient  deviceAddress:{0}, Port:{1}", m_deviceAddress, portNo);
            // Each call replaces any earlier WLSClient, so a later LoginDevice talks to this
            // device and port.
            m_wlsClient = new WLSClient(m_deviceAddress, portNo);
            //
            // Get WLS Policy information
            //
            WLSPolicyInfo wlsPolicyInfo = null;
            try
            {
                // Reads the policy for the custom menu path. A WebException passes up unchanged,
                // while an InvalidOperationException is wrapped in a CIwException with category
                // CMB and code 2001, keeping it as the inner exception.
                wlsPolicyInfo = m_wlsClient.GetPolicy("/custommenu_ws");
            }
            catch (WebException)
            {
                throw;
            }
            catch (InvalidOperationException succeededException)
            {
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : Unknown Authentication Application in Device ??");
                throw new CIwException("Unknown Authentication Application", succeededException, "CMB", 2001);
            }

            // sdl(MultiServer) vs sdl2(Convenience)
            bool itisSDL = false;
            bool itisSDL2 = false;
            // Basic2
            bool itisBasic2 = false;

            ArrayList typeArrayList = new ArrayList();
            // Each recognised policy entry adds one item with its Info as domain, followed by one
            // item per SubInfoList string carrying the same type. Unrecognised type strings add
            // nothing, their sub entries included.
            foreach (WLSAuthInfo authInfo in wlsPolicyInfo.AuthInfoList)
            {
                CDtDeviceAuthType deviceAuthType = new CDtDeviceAuthType();
                // Type names are compared case-sensitively, so a value such as basic falls to the
                // final else and is skipped.
                if (authInfo.AuthType == "DeptID")
                {
                    deviceAuthType.authType = AuthTypes.DeptID;
                }
                else if (authInfo.AuthType == "Basic")
                {
                    deviceAuthType.authType = AuthTypes.BASIC;
                }
                else if (authInfo.AuthType == "Basic2")
                {
                    deviceAuthType.authType = AuthTypes.BASIC2;
                    itisBasic2 = true;
                }
                else if (authInfo.AuthType == "SDL")
                {
                    deviceAuthType.authType = AuthTypes.SDL;
                    itisSDL = true;
                }
                else if (authInfo.AuthType == "SDL2")
                {
                    deviceAuthType.authType = AuthTypes.SDL2;
                    itisSDL2 = true;
                }
                else if (authInfo.AuthType == "NTLM")
                {
                    // NTLM needs a domain in Info. Without one, continue skips the entry and its
                    // sub entries before anything is added.
                    if (string.IsNullOrEmpty(authInfo.Info))
                    { continue; }
                    deviceAuthType.authType = AuthTypes.NTLM;
                }
                else
                {
                    continue;
                }
                // The main entry's Info becomes its domain; only NTLM is checked for emptiness, so
                // other types may carry a null or empty domain.
                deviceAuthType.domain = authInfo.Info;
                typeArrayList.Add(deviceAuthType);

                // Example: a Basic2 entry with Info LOCAL and SubInfoList [LDAP, CUSTOM] adds
                // (BASIC2, LOCAL), (BASIC2, LDAP) and (BASIC2, CUSTOM). The Basic2 pass below then
                // removes the last two.
                foreach (string subInfo in authInfo.SubInfoList)
                {
                    CDtDeviceAuthType subDeviceAuthType = new CDtDeviceAuthType();
                    subDeviceAuthType.authType = deviceAuthType.authType;
                    subDeviceAuthType.domain = subInfo;
                    typeArrayList.Add(subDeviceAuthType);
                }
            }
            // Delete one of sdl if itis sdl and sdl2
            if (itisSDL && itisSDL2)
            {
                // The loop leaves j at the index of the last SDL-typed item, and exactly one item
                // is removed. Example: the list [SDL, SDL2] gives j = 0 and leaves [SDL2]. Any
                // earlier SDL items from sub entries remain.
                int i = 0, j = 0;
                foreach (CDtDeviceAuthType dType in typeArrayList)
                {
                    if (dType.authType == AuthTypes.SDL)
                    {
                        j = i;
                    }
                    i++;
                }
                typeArrayList.RemoveAt(j);
            }
            // Delete ldap or custom after basic2
            if (itisBasic2)
            {
                // Walking backwards keeps the indices of unvisited items valid while RemoveAt
                // shifts later ones down. Only BASIC2 items whose domain is exactly LDAP or
                // CUSTOM, case-sensitive, are dropped.
                for (int i = typeArrayList.Count - 1; 0 <= i; i--)
                {
                    CDtDeviceAuthType deviceAuthInfo = typeArrayList[i] as CDtDeviceAuthType;
                    if (deviceAuthInfo.authType == AuthTypes.BASIC2)
                    {
                        if ((deviceAuthInfo.domain == "LDAP") || (deviceAuthInfo.domain == "CUSTOM"))
                        {
                            typeArrayList.RemoveAt(i);
                        }
                    }
                }
            }

            // ArrayList.ToArray with an element type builds a typed CDtDeviceAuthType array. It is
            // empty when no entry was kept.
            CDtDeviceAuthType[] deviceAuthTypeArray = (CDtDeviceAuthType[])typeArrayList.ToArray(typeof(CDtDeviceAuthType));
            if (deviceAuthTypeArray != null)
            {
                for (int i = 0; i < deviceAuthTypeArray.Length; i++)
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Low, "CDtDeviceAuthType[{0}] authType = {1},domain = {2}",
                        i, deviceAuthTypeArray[i].authType, deviceAuthTypeArray[i].domain);
                }
            }
            else
            {
                m_logger.LogComment(CIwLogger.LogLevel.Low, "CDtDeviceAuthType null");
            }
            m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return {0}", (object[])deviceAuthTypeArray);

            return deviceAuthTypeArray;

        }
        /// <summary>
        /// LoginDeviceWithPCCredential
        /// </summary>
        /// <returns></returns>
        public bool LoginDeviceWithPCCredential()
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            // Logs in with the Windows session: no user name or password, the current user's
            // domain from Environment.UserDomainName, and NTLM.
            bool result = LoginDevice(null, null, Environment.UserDomainName, AuthTypes.NTLM);
            m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return {0}", "");
            return result;
        }
        /// <summary>
        /// Loginを実行する
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <param name="authType"></param>
        /// <returns></returns>
        public bool LoginDevice(string userName, string password, string domain, AuthTypes authType)
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            bool result = false;
            // Login depends on the WLSClient created by GetWLSPolicy and throws
            // InvalidOperationException without it.
            if (m_wlsClient==null)
            {
                result = false;
                InvalidOperationException ex = new InvalidOperationException("GetWLSPolicy is not succeeded.");
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : WlsClient in null. GetWLSPolicy is not succeeded.");
                throw ex;
            }
            AuthenticationType wlsAuthType = AuthenticationType.SDL;
            // DeptID, SDL and SDL2 send an empty domain; Basic, Basic2 and NTLM pass the caller's
            // domain through.
            if (authType == AuthTypes.DeptID)
            {
                wlsAuthType = AuthenticationType.DeptID;
                domain = String.Empty;
            }
            else if (authType == AuthTypes.SDL)
            {
                wlsAuthType = AuthenticationType.SDL;
                domain = String.Empty;
            }
            else if (authType == AuthTypes.SDL2)
            {
                wlsAuthType = AuthenticationType.SDL2;
                domain = String.Empty;
            }
            else if (authType == AuthTypes.BASIC2)
            {
                wlsAuthType = AuthenticationType.Basic2;
            }
            else if (authType == AuthTypes.BASIC)
            {
                wlsAuthType = AuthenticationType.Basic;
            }
            else if (authType == AuthTypes.NTLM)
            {
                wlsAuthType = AuthenticationType.NTLM;
            }
            else
            {
                // Any other AuthTypes value fails with a CIwException, category CMB and code 3001,
                // before the stored token is touched.
                result = false;
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : AuthenticationType is not supported.");
                throw new CIwException("AuthenticationType is not supported.", "CMB", 3001);
            }
            // Clearing the old token first means a failed or non-SAML authentication leaves
            // m_saml_token null. GetFunctionWebService and LogoutDevice then reject the instance
            // until a login succeeds.
            if (m_saml_token != null)
            {
                m_saml_token = null;
            }
            m_logger.LogComment(CIwLogger.LogLevel.Low, "AuthenticationType = {0}", wlsAuthType);
            // Authenticate
            try
            {
                // The as-cast yields null when Authenticate returns another token type, and the
                // method then returns false instead of throwing.
                m_saml_token = m_wlsClient.Authenticate(userName, password, domain, wlsAuthType) as SamlSecurityToken;
            }
            catch (SoapException e)
            {
                m_logger.LogErrorException(e);
                m_logger.LogComment(CIwLogger.LogLevel.Low, "SoapException.Message = {0}", e.Message);
                // A fault that already has a subcode is rethrown as it is. One without a subcode
                // is replaced by a new SoapException carrying the original message, an empty fault
                // code and the FailedAuthentication subcode; the original is not attached as an
                // inner exception.
                if (e.SubCode != null)
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Low, "SoapException.SubCode.Code = {0}", e.SubCode.Code);
                }
                else
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Low, "SoapException.SubCode.Code null. create new SoapException");
                    XmlQualifiedName subCodeName = new XmlQualifiedName(ERROR_AuthenticationFail);
                    SoapFaultSubCode subCode = new SoapFaultSubCode(subCodeName);
                    XmlQualifiedName xmlQualifiedName = new XmlQualifiedName();
                    SoapException newSoapException = new SoapException(e.Message,xmlQualifiedName, subCode);
                    throw newSoapException;
                }
                throw;
            }
            if (m_saml_token != null)
            {
                result = true;
            }

            m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return :{0}", result);
            return result;
        }
        /// <summary>
        /// GetButtonSpec
        /// </summary>
        /// <param name="appFunction"></param>
        /// <returns></returns>
        public ButtonSpec GetButtonSpec(string appFunction)
        {
         
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "appFunction:{0}", appFunction);
            ButtonSpec buttonSpec = null;           //ButtonSpecを格納
            bool result = false;                    //success判定用
            FunctionResult funcResult = new FunctionResult();
            // The first call passes retry false, which allows GetFunctionWebService one redirect
            // retry. A false getFunction result, an unmatched application or an empty icon list
            // each throw CustomMenuButtonException, which the catch only logs, so the method
            // returns null. Other exceptions from these calls reach the caller.
            try
            {
                 //get制数機能ID,appID,functionName,ability,postScanActionから、対象アプリのfuncResultを取得
                funcResult = GetFunctionWebService(appFunction, false);
                if (!funcResult.result)
                {throw new CustomMenuButtonException();}
                //Set m_appName,m_appID,m_funcName
                result = SetApplicationParameter(funcResult, appFunction);
                if (!result)
                { throw new CustomMenuButtonException(); }
                // Uses the application fields just stored to fetch the icon ID, schema bytes and
                // setting bytes into fields.
                result = GetFunctionAbilityInfoWebService();
                if (!result)
                { throw new CustomMenuButtonException(); }
                // ButtonSpec is created only after all three steps pass, so the result is either
                // complete or null.
                buttonSpec = new ButtonSpec(m_schemaData, m_deviceSetting);
                // Schema and setting bytes are decoded as UTF-8 purely for the log.
                m_logger.LogComment(CIwLogger.LogLevel.Low, "[ButtonSchema]\n{0}\n\n[DeviceSetting]\n{1}",
                Encoding.UTF8.GetString(buttonSpec.GetButtonSchema()),
                Encoding.UTF8.GetString(buttonSpec.GetDeviceSetting()));
            }
            catch (CustomMenuButtonException e)
            {
                if (buttonSpec == null)
                {e.SetMessage(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " :ButtonSpec is null");}
                if (buttonSpec != null)
                {e.SetMessage(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " :ButtonSpec set null");}
                e.Writelog();
            }
            finally
            {
                m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return buttonSpec;
        }
        /// <summary>
        /// CreateButton
        /// </summary>
        /// <returns></returns>
        public bool CreateButton(AddButtonInfo addButtonInfo)
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            bool addButtonResult;
            try
            {
                // A null argument lands in the catch below, and the method returns false rather
                // than throwing.
                if(addButtonInfo == null)
                {throw new CustomMenuButtonException();}
                try
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // The relative path resolves against the current directory. When the file
                    // exists, its XML text encoded as UTF-8 replaces whatever data the caller set.
                    // When it is missing, the caller's data is kept.
                    xmldoc.Load("elroVo.Backend.CustomMenuButton.dll.SendData.xml");
                    addButtonInfo.data = Encoding.UTF8.GetBytes(@xmldoc.OuterXml);
                }
                catch (FileNotFoundException) { }
                // Exceptions from AddButtonWebService, including the CIwException for a rejected
                // button, are not caught here and reach the caller.
                addButtonResult = AddButtonWebService(addButtonInfo);
                m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return {0}", addButtonResult);
            }
            catch (CustomMenuButtonException)
            {
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "addButtonResult = null");
                addButtonResult = false;
            }
            return addButtonResult;
        }
        /// <summary>
        /// Logout
        /// </summary>
        /// <returns></returns>
        public bool LogoutDevice()
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "deviceAddress:{0}, Port:{1}", m_deviceAddress, m_devicePort);
            bool result = false;
            // Logout needs both the WLS client from GetWLSPolicy and a token from a successful
            // login; either one missing throws InvalidOperationException.
            if (m_wlsClient == null)
            {
                result = false;
                throw new InvalidOperationException("WlsClient in null. GetWLSPolicy is not succeeded.");
            }
            if (m_saml_token == null)
            {
                result = false;
                throw new InvalidOperationException("Token is Null. Login is not succeeded.");
            }

            try
            {
                // Cancels the token on the device. A SOAP fault is logged and surfaced as
                // InvalidOperationException, and m_saml_token keeps its value afterwards.
                m_wlsClient.CancelToken(m_saml_token);
                result = true;
            }
            catch (SoapException e)
            {
                m_logger.LogErrorException(e);
                result = false;
                throw new InvalidOperationException("CancelToken Unkown Error.");
            }
            m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return :{0}", result);
            return result;
        }
        #endregion
        
        #region WebServices
        /// <summary>
        /// 機能IDを取得するために、初期化メソッドを呼び出し、呼び出し結果を返却する
        /// </summary>
        /// <param name="appName">対象アプリ名</param>
        /// <returns>FunctionResult：機能情報</returns>
        private FunctionResult GetFunctionWebService(string appName,bool retry)
        {
            // Tracks whether Open succeeded, so finally closes only an opened client. Each handler
            // that aborts clears it, so an aborted client is not closed as well.
            bool openedService = false;         //初期化メソッド実行フラグ
            FunctionResult funcResult = new FunctionResult();

            try
            {
                // When the settings file exists, the text of its first CutsomMenuUrl element
                // becomes the service URL for this and every later call. A missing file keeps the
                // URL from PrepareCustomMenuService.
                XElement xelement = XElement.Load("elroVo.Backend.CustomMenuButton.dll.Setting.xml");
                IEnumerable<string> CustomMenuUrl = from custommenuurl in xelement.Descendants("CutsomMenuUrl")
                                                    select (string)custommenuurl;
                string Url = CustomMenuUrl.First();
                m_serviceUrl = Url;
            }
            catch (FileNotFoundException) { }

            m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "appName:{0},endpoint:{1}", appName, m_serviceUrl);

            // This check runs after the settings file is read, so a URL from that file lets the
            // call proceed even without a successful PrepareCustomMenuService.
            if (string.IsNullOrEmpty(m_serviceUrl))
            {
                ArgumentException ex = new ArgumentException("Device Address is not set. PrepareCustomMenuService is not succeeded.");
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : Device Address is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
            // A token from LoginDevice is required, since the client built below copies its
            // assertion ID.
            if (m_saml_token == null)
            {
                m_logger.LogError(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " : m_saml_token = null");
                InvalidOperationException e = new InvalidOperationException("Illegal SecurityToken.");
                throw e;
            }
            funcResult.result = false;
            // The client is built before the try, so a failure while building it bypasses the
            // handlers below.
            ServiceSoapClient client = CallWebService_CustomMenuInitialize(m_saml_token);
            try
            {
                //初期化メソッド実行
                m_logger.LogLocalFunctionStart(client.GetType().Name + ".Open()");
                client.Open();
                openedService = true;
                m_logger.LogLocalFunctionEnd(client.GetType().Name + ".Open()");

                //getFunction実行 ※WSDLで定義された引数でなければ受け付けない
                m_logger.LogLocalFunctionStart(client.GetType().Name + ".getFunction:seqNo:{0}", "1");
                //第一引数は、実行IDで、認証デバイス内部で処理を識別するために使用される。任意による構成は不可
                funcResult = client.getFunction("1");
                m_logger.LogLocalFunctionEnd(client.GetType().Name + ".getFunction:seqNo:{0}", "1");
                // A false result throws CustomMenuButtonException. The catch further down only
                // logs it, and the method returns funcResult with result false for the caller to
                // check.
                if (!funcResult.result)
                {
                    throw new CustomMenuButtonException(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " :can not get value from Device");
                }
            }
            catch (SoapException e)
            {
                m_logger.LogError(e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                throw;
            }
            catch (WebException e)
            {
                m_logger.LogError(e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                throw;
            }
            catch (InvalidOperationException e)
            {
                m_logger.LogError(e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                throw;
            }
            catch (ArgumentNullException e)
            {
                m_logger.LogError(e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                throw;
            }
            catch (System.ServiceModel.FaultException e)
            {
                m_logger.LogError(e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                throw;
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Only a CommunicationException wrapping a WebException is examined. On a first
                // protocol error, the ResponseUri of the attached HTTP response becomes
                // m_serviceUrl, and the method calls itself once with retry true, returning that
                // result. A second protocol error rethrows. Any other WebException status aborts
                // and returns funcResult with result false.
                WebException ie = e.InnerException as WebException;
                if (ie != null)
                {
                    client.Abort();
                    openedService = false;
                    if (ie.Status == WebExceptionStatus.ProtocolError)
                    {
                        if (!retry)
                        {
                            m_logger.LogError("There was a communication problem. --- Retry GetFunctionWebService()");
                            m_logger.LogComment(CIwLogger.LogLevel.Low, "serviceUrl before :" + m_serviceUrl);
                            HttpWebResponse res = ie.Response as HttpWebResponse;
                            m_serviceUrl = res.ResponseUri.OriginalString;
                            m_logger.LogComment(CIwLogger.LogLevel.Low, "serviceUrl after :" + m_serviceUrl);
                            funcResult = GetFunctionWebService(appName, true);
                            m_logger.LogError("GetFunctionWebService() --- Retry End");
                        }
                        else
                        {
                            m_logger.LogError(e.Message + e.StackTrace);
                            throw;
                        }
                    }
                }
                else
                {
                    m_logger.LogError(e.Message + e.StackTrace);
                    client.Abort();
                    openedService = false;
                    throw;
                }
            }
            catch (CustomMenuButtonException ee)
            {
                ee.Writelog();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (openedService)
                {
                    m_logger.LogLocalFunctionStart(client.GetType().Name + ".Close()");
                    client.Close();
                    m_logger.LogLocalFunctionEnd(client.GetType().Name + ".Close()");
                }
            }
            m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "FunctionResult.result:{0} ", funcResult.result);
            return funcResult;
        }
        /// <summary>
        /// 各クライアントメソッド呼出前に共通して行うCustomMenuのインスタンスと、認証情報の初期化 
        /// </summary>
        /// <param name="token">SecurityToken</param>
        /// <returns>初期化に使用するCustomMenuServiceインスタンス（FormからはOpenさせる）</returns>
        private ServiceSoapClient CallWebService_CustomMenuInitialize(SecurityToken token)
        {
            
            // Builds a SOAP client for the current m_serviceUrl with a SAML-aware binding and an
            // STS behaviour carrying the token's assertion ID. It does not open the client; the
            // caller opens it, uses it, and closes or aborts it.
            m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "SecurityToken:{0}", token);
            
            // EndpointAddress作成Create
            EndpointAddress address = new EndpointAddress(m_serviceUrl);

            int timeOut = 12000;

            // プロキシのクライアントのBinding設定
            bool transferModeIsStreamed = false;
            bool inboundIsSoap11 = false;
            bool toHttps = false;
            // Case-insensitive scheme match, so HTTPS and https both set toHttps; any other
            // scheme, http included, leaves it false.
            int ret = string.Compare("https", address.Uri.Scheme, StringComparison.OrdinalIgnoreCase);    //大文字小文字を区別しない比較
            if (ret == 0)
            {
                toHttps = true;
            }
            else
            {
                toHttps = false;
            }
            //プロキシのクライアントのBinding設定は 自作したクラスを用い、用途に応じた値を設定する
            //timeOut 通信に関するタイムアウト時間
            //transferModeIsStreamed   true ならば ファイルの読み込み,false なら 非ファイルの文字データなどの読み込み
            //inboundIsSoap11 true ならば 挙動不正となるので常にfalse false ならば Soap1.2（Soap1.2が正しい）
            //toHttps https形式ならばtrue, http形式ならfalse
            ClientSamlHttpBinding samlHttpBinding = new ClientSamlHttpBinding(timeOut, transferModeIsStreamed, inboundIsSoap11, toHttps);
            
            // プロキシのクライアント作成
            ServiceSoapClient client;
            // ret_client owns the new client until setup finishes, then is handed to client and
            // set to null. As a result, finally closes it only when a step such as adding the
            // behaviour or reading the assertion threw.
            ServiceSoapClient ret_client = new ServiceSoapClient(samlHttpBinding, address);
            try
            {
                //プロキシのクライアントの拡張機能追加
                //認証情報は、StsClientのためのプロキシのクライアントが持つBehaviorsという属性に追加する
                STSClientBehavior behavior = new STSClientBehavior(true);//警告が出るがクラス内でProxy化に必要な初期化処理が走るようになっているので、ここでは<obsolete>をそのまま利用する

                ret_client.Endpoint.Behaviors.Add(behavior);
                // The token is cast to SamlSecurityToken, and its assertion ID is stored on the
                // behaviour object already added to the endpoint.
                SamlSecurityToken samlToken = token as SamlSecurityToken;
                behavior.AssertionID = samlToken.Assertion.AssertionId;             //保存していた情報の中からAssertionIDを取り出して利用

                m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                client = ret_client;
                ret_client = null;
            }
            finally
            {
                if(ret_client!=null)
                {
                    ret_client.Close();         //失敗した場合のみクローズ呼出す
                }
            }
            return client;
        }
        /// <summary>
        /// GetFunctionAbilityInfoWebService
        /// </summary>
        private bool GetFunctionAbilityInfoWebService()
        {
            m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "");

            bool result = false;
            bool openedService = false;         //初期化メソッド実行フラグ
            // Needs the service URL and, through CallWebService_CustomMenuInitialize, a SAML
            // token; the application fields from SetApplicationParameter are sent as they are.
            if (string.IsNullOrEmpty(m_serviceUrl))
            {
                result = false;
                string message = "Device Address is not set. PrepareCustomMenuService is not succeeded.";
                ArgumentNullException ex = new ArgumentNullException(message);
                m_logger.LogError("Device Address is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
        
            ServiceSoapClient client = CallWebService_CustomMenuInitialize(m_saml_token);
            try
            {
     
                //初期化メソッド実行
                m_logger.LogLocalFunctionStart(client.GetType().Name + ".Open()");
                client.Open();
                openedService = true;
                m_logger.LogLocalFunctionEnd(client.GetType().Name + ".Open()");

                FunctionAbilityResult result_detail = new FunctionAbilityResult();

                //getFunctionAbilityInfo実行 ※WSDLで定義された引数でなければ受け付けない
                m_logger.LogLocalFunctionStart(client.GetType().Name + ".getFunctionAbilityInfo", "seqNo:{0},m_appName:{1},m_appID:{2},m_funcName:{3},m_ability:{4}", 2, m_appName, m_appID, m_funcName, m_ability);
                // Sequence numbers in this class are fixed strings: 1 for getFunction, 2 for
                // getFunctionAbilityInfo and 3 for addButton.
                result_detail = client.getFunctionAbilityInfo("2", m_appName, m_appID, m_funcName, m_ability);
               
                m_logger.LogLocalFunctionEnd(client.GetType().Name + ".getFunctionAbilityInfo", " :FunctionAbilityResult.result = {0}",result_detail.result);

                // Success depends only on at least one icon ID being returned, not on
                // result_detail.result. The first icon ID and the schema and setting bytes are
                // kept. An empty icon list returns false, which GetButtonSpec turns into a null
                // result.
                if (result_detail.remoteAddButton.iconId.GetLength(0) > 0)
                {
                    m_iconID = result_detail.remoteAddButton.iconId[0];
                    m_schemaData = result_detail.remoteAddButton.schemaData;
                    m_deviceSetting = result_detail.remoteAddButton.settingData;
                    result = true;
                }
                else
                {
                    m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "FunctionAbilityResult Data Nothing.");
                    result = false;
                }
            }
            catch (System.TimeoutException e)
            {
                m_logger.LogError("The service operation timed out. " + e.Message);
                client.Abort();
                openedService = false;
                result = false;
                throw;
            }
            catch (System.ServiceModel.FaultException e)
            {
                m_logger.LogError("An unknown exception was received. " + e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                result = false;
                throw;
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                m_logger.LogError("There was a communication problem. " + e.Message + e.StackTrace);
                client.Abort();
                openedService = false;
                result = false;
                throw;
            }
            catch (System.ServiceModel.QuotaExceededException)
            {
                client.Abort();
                result = false;
                openedService = false;
                throw;
            }
            finally
            {
                if (openedService)
                {
                    m_logger.LogLocalFunctionStart(client.GetType().Name + ".Close()");          
                    client.Close();
                    m_logger.LogLocalFunctionEnd(client.GetType().Name + ".Close()");
                }
            }
            m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "iconID:{0},", m_iconID);            
            return result;
        }
        /// <summary>
        /// AddButton
        /// </summary>
        /// <param name="addButtonInfo"></param>
        private bool AddButtonWebService(AddButtonInfo addButtonInfo)
        {
            m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "AddButtonInfo:{0}", addButtonInfo);
            bool result = false;
            bool openedService = false;         //初期化メソッド実行フラグ
            // All checks run before any client is built: the URL, icon ID and function name from
            // earlier steps, then the caller's actionId and data.
            if (string.IsNullOrEmpty(m_serviceUrl))
            {
                InvalidOperationException ex = new InvalidOperationException("Device Address is not set. PrepareCustomMenuService is not succeeded.");
                m_logger.LogError("Device Address is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
            //01 iconID
            if (string.IsNullOrEmpty(m_iconID))
            {
                InvalidOperationException ex = new InvalidOperationException("Button iconID is not set. PrepareCustomMenuService is not succeeded.");
                m_logger.LogError("Button iconID is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
            //02 FunctionName
            if (string.IsNullOrEmpty(m_funcName))
            {
                InvalidOperationException ex = new InvalidOperationException("Button Functin Name is not set. PrepareCustomMenuService is not succeeded.");
                m_logger.LogError("Button Functin Name is not set. PrepareCustomMenuService is not succeeded.");
                throw ex;
            }
            //03 ActionID
            if (string.IsNullOrEmpty(addButtonInfo.actionId))
            {
                ArgumentException ex = new ArgumentException("actionID IsNullOrEmpty", "addButtonInfo");
                m_logger.LogError("actionID IsNullOrEmpty");
                throw ex;
            }
            //06 data
            if(addButtonInfo.data.Length == 0)
            {
                ArgumentException ex = new ArgumentException("data is 0 Length", "addButtonInfo");
                m_logger.LogError("data is 0 Length", "addButtonInfo");
                throw ex;
            }
            //07　name 17文字まで表示可能
            //Replace CR "\r" → ""
            //Device Manual says that "name" is limited -but actual is 17 byte
            if (string.IsNullOrEmpty(addButtonInfo.name))
            {
                // A null or empty name is sent as an empty string. Otherwise only carriage returns
                // are removed, so "A\r\nB" becomes "A\nB".
                m_logger.LogComment(CIwLogger.LogLevel.Low, "addButtonInfo.name = null.");
                addButtonInfo.name = string.Empty;
            }
            else
            {
                 addButtonInfo.name = addButtonInfo.name.Replace("\r", "");
            }
            //11　comment 47文字まで表示可能 半角カナやガイルやアルファベットだと46、半角は23
            //Replace CR "\r" → ""
            if (string.IsNullOrEmpty(addButtonInfo.comment))
            {
                // The comment gets the same treatment as the name: null or empty becomes an empty
                // string, otherwise carriage returns are stripped.
                m_logger.LogComment(CIwLogger.LogLevel.Low, "addButtonInfo.comment = null.");
                addButtonInfo.comment = string.Empty;
            }
            else
            {
                addButtonInfo.comment = addButtonInfo.comment.Replace("\r", "");
            }

            AddButtonResult addButtonResult = new AddButtonResult();
            // The client is created only after validation, so a rejected argument never builds
            // one.
            ServiceSoapClient client = CallWebService_CustomMenuInitialize(m_saml_token);
            try
            {
                client.Open();
                openedService = true;
                // iconId and functionName on the caller's object are overwritten with the stored
                // values just before sending.
                addButtonInfo.iconId = m_iconID;
                addButtonInfo.functionName = m_funcName;
                m_logger.LogComment(CIwLogger.LogLevel.Low, "Call Web Service ({8}) [addButton]: 3, appName {0}, appID {1},\n addButtonInfo [ actionID {2}, iconID {3}, functionName {4}, name {5}, comment {6}, type {7}]",
             m_appName, m_appID, addButtonInfo.actionId, addButtonInfo.iconId, addButtonInfo.functionName, addButtonInfo.name, addButtonInfo.comment, addButtonInfo.type, m_serviceUrl);
                // Sends sequence number 3 with the stored application name and ID; a normal return
                // leaves the client for finally to close.
                addButtonResult = client.addButton("3", m_appName, m_appID, addButtonInfo);
                // 正常終了後はcloseを呼ぶ必要があります
            }
            catch (WebException)
            {
                throw;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                m_logger.LogComment(CIwLogger.LogLevel.Low, "FaultException.Message = {0}", ex.Message);
                m_logger.LogErrorException(ex);
                // Only the exact message "LoginContext is not valid." is turned into a
                // session_error result; any other fault is rethrown after logging.
                switch (ex.Message)
                {
                    case "LoginContext is not valid.":
                        addButtonResult.result = false;
                        addButtonResult.detail = "session_error";
                        break;
                    default:
                        throw;

                }
            }
            catch (System.TimeoutException ex)
            {
                m_logger.LogComment(CIwLogger.LogLevel.Low, "TimeoutException.Message = {0}", ex.Message);
                m_logger.LogErrorException(ex);
                addButtonResult.result = false;
                addButtonResult.detail = "session_error";
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if(openedService)
                {
                    client.Close();
                }
            }
            m_logger.LogComment(CIwLogger.LogLevel.Low, "addButtonResult: result {0}, detail {1}", addButtonResult.result, addButtonResult.detail);
            // A false result always throws, so the method returns only true. Example: detail
            // button_data_over throws a CIwException with category CMB and code 1002; error or any
            // unknown detail gives 1999.
            if (!addButtonResult.result)
            {
                //例外も投げる
                string str = addButtonResult.detail;
                m_logger.LogComment(CIwLogger.LogLevel.Low, "addButtonResult.detail = {0}", str);
                ushort detailNumber = 0;
                switch (addButtonResult.detail)
                {
                    case "button_over":
                        detailNumber = 1001;
                        break;
                    case "button_data_over":
                        detailNumber = 1002;
                        break;
                    case "data_invalid":
                        detailNumber = 1003;
                        break;
                    case "operation_conflict":
                        detailNumber = 1004;
                        break;
                    case "session_error":
                        detailNumber = 1005;
                        break;
                    case "function_no_response":
                        detailNumber = 1006;
                        break;
                    case "no_privilege":
                        detailNumber = 1007;
                        break;
                    case "error":
                        detailNumber = 1999;
                        break;
                    default:
                        detailNumber = 1999;
                        break;
                }
                m_logger.LogError("addButtonResult:{0},detail{1}", addButtonResult.result, addButtonResult.detail);
                throw new CIwException(addButtonResult.detail, "CMB", detailNumber);
            }
            
            m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);                
            return addButtonResult.result;

        }
        #endregion WebServices

        #region Methods
        /// <summary>
        /// Returns the URL's port as an invariant-culture string, or 8000 when parsing throws one
        /// of the caught exceptions, such as for a null or malformed url.
        /// </summary>
        private static string GetPortFromUrl(string url)
        {
            string portNumber = "8000";
            try
            {
                Uri endpointUri = new Uri(url);
                portNumber = endpointUri.Port.ToString(CultureInfo.InvariantCulture);
            }
            catch (InvalidOperationException) { }
            catch (ArgumentNullException) { }
            catch (UriFormatException) { }
            return portNumber;
        }
        /// <summary>
        /// Generate Application&function string
        /// </summary>
        /// <param name="funcResult"></param>
        private bool SetApplicationParameter(FunctionResult funcResult, string appName)
        {
            // Picks the application whose name equals appName and stores its ID, its first
            // function's name and that function's first ability. Returns false when the list is
            // empty or no name matches.
            m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            bool result = false;
            try
            {
                // An empty application array throws CustomMenuButtonException carrying the count,
                // which the catch only logs, leaving result false.
                if (funcResult.application.GetLength(0) > 0)
                {
                    foreach (Application app in funcResult.application)
                    {
                        if (appName == app.appName)
                        {
                            m_appName = app.appName;
                            m_appID = app.appId;
                            // Only function[0] and its ability[0] are used; any further functions
                            // or abilities of the application are ignored.
                            m_funcName = app.function[0].functionName;
                            m_ability = app.function[0].ability[0];
                            result = true;
                            // Throwing here leaves the loop at the first match; the catch only
                            // logs, and result stays true. Without it, a later non-matching entry
                            // would reset result to false.
                            throw new CustomMenuButtonException("");
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    result = false;
                    throw new CustomMenuButtonException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "ServiceCustomMenu.FunctionResult.GetLength = " + funcResult.application.GetLength(0));
                }
            }
            catch (CustomMenuButtonException e)
            {
                e.Writelog();
            }

            if (result)
            {
                m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "appName:{0},app_ID:{1},funcName:{2},ability:{3}", m_appName, m_appID, m_funcName, m_ability);
            }
            else
            {
                m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "FunctionResult Data Nothing.");
            }
            return result;
        }

        #endregion
    }
}
