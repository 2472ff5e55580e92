/*
 * Adapts the Standard library's AppCert, from the ACP2 namespace, to IDtEditionManager, with one
 * AppCert per instance that is opened in the constructor and used by every forwarding method.
 * ConvertException recognizes only this library's AppCertException and yields its type name and
 * error code. For anything else, including null, it yields an empty name with code 0.
 */
using System;
using Selnevel.elroVo.ACP2;

namespace Selnevel.elroVo.License.LicenseManager
{
    internal class CDtACPWrapperStandard : IDtEditionManager
    {
        AppCert appCert;
        public CDtACPWrapperStandard(string certFilePath, string appName)
        {
            this.appCert = new AppCert(certFilePath, appName);
        }
        public void Activate(int certMode, string moduleName)
        {
            this.appCert.Activate(certMode, moduleName);
        }
        public uint GetLicenseType()
        {
            return this.appCert.GetLicenseType();
        }
        public uint GetLicenseLimit()
        {
            return this.appCert.GetLicenseLimit();
        }
        public string GetCustomer()
        {
            return this.appCert.GetCustomer();
        }
        public static Tuple<string, uint> ConvertException(System.Exception ex)
        {
            string exceptionText = string.Empty;
            uint errorCode = 0;

            AppCertException appCertEx = ex as AppCertException;
            if (appCertEx != null)
            {
                exceptionText = appCertEx.GetType().ToString();
                errorCode = appCertEx.GetErrorCode();
            }

            Tuple<string, uint> result = new Tuple<string, uint>(exceptionText, errorCode);
            return result;
        }
    }
}
