namespace Selnevel.elroVo.DMS.NewDM.Properties
{
    using System.Configuration;

    /// <summary>
    /// Settings of the NewDM connector: the endpoints of the document service web reference, one
    /// per interface version the client speaks. CDtEnvironmentInitializer.VersionInformation picks
    /// the first interface version of the server that one of these URLs names. The proxies always
    /// get their Url from the library's site path, so the host here is never called.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        /// <summary>
        /// The settings instance.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Endpoint of the document service, interface "WebDocumentService.asmx".
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost/_vti_bin/WebDocumentService.asmx")]
        public string Selnevel_elroVo_DMS_NewDM_WebDocumentService_WebDocumentService
        {
            get
            {
                return (string)this["Selnevel_elroVo_DMS_NewDM_WebDocumentService_WebDocumentService"];
            }
        }

        /// <summary>
        /// Endpoint of the document service, interface "WebDocumentServiceTrans.asmx".
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost/_vti_bin/WebDocumentServiceTrans.asmx")]
        public string Selnevel_elroVo_DMS_NewDM_WebDocumentService_WebDocumentServiceTrans
        {
            get
            {
                return (string)this["Selnevel_elroVo_DMS_NewDM_WebDocumentService_WebDocumentServiceTrans"];
            }
        }
    }
}
