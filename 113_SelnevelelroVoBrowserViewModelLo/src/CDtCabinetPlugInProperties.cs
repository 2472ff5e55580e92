using System.Linq;

using Selnevel.elroVo.Browser.Common;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Selnevel CabinetPluginのProperties情報Singletonクラスです。
    /// </summary>
    public sealed class CDtCabinetPlugInProperties
    {
        // ****************************************************
        // Define Constants
        // ****************************************************
        #region " Constants"

        /// <summary>
        /// Property Definition Information XML File Name
        /// </summary>
        public const string PROCESS_CONTROL_XML_FILE_NAME = "CabinetPlugInProperties.xml";

        /// <summary>
        /// ProtocolHandler.GetItemList.MaxCount
        /// </summary>
        public const string PROTOCOLHANDLER_GETITEMLIST_MAXCOUNT = "ProtocolHandler.GetItemList.MaxCount";

        /// <summary>
        /// ProtocolHandler.GetItemList.TotalMaxCount
        /// </summary>
        public const string PROTOCOLHANDLER_GETITEMLIST_TOTALMAXCOUNT = "ProtocolHandler.GetItemList.TotalMaxCount";

        /// <summary>
        /// PropertyUpdate.DelayTimerInterval
        /// </summary>
        public const string PROPERTYUPDATE_DELAYTIMERINTERVAL = "PropertyUpdate.DelayTimerInterval";

        /// <summary>
        /// ProtocolHandler.InvokeItemsChangedEvent.Interval
        /// </summary>
        public const string PROTOCOLHANDLER_INVOKEITEMSCHANGEDEVENT_INTERVAL = "ProtocolHandler.InvokeItemsChangedEvent.Interval";

        /// <summary>
        /// ProtocolHandler.GetItemList.MaxCount Default Value
        /// </summary>
        public const string PROTOCOLHANDLER_GETITEMLIST_MAXCOUNT_DEFAULT_VALUE = "100";

        /// <summary>
        /// ProtocolHandler.GetItemList.TotalMaxCount Default Value
        /// </summary>
        public const string PROTOCOLHANDLER_GETITEMLIST_TOTALMAXCOUNT_DEFAULT_VALUE = "5000";

        /// <summary>
        /// PropertyUpdate.DelayTimerInterval Default Value
        /// </summary>
        public const string PROPERTYUPDATE_DELAYTIMERINTERVAL_DEFAULT_VALUE = "300";

        /// <summary>
        /// ProtocolHandler.InvokeItemsChangedEvent.Interval Default Value
        /// </summary>
        public const string PROTOCOLHANDLER_INVOKEITEMSCHANGEDEVENT_INTERVAL_DEFAULT_VALUE = "10";

        /// <summary>
        /// PropertyUpdate.DelayTimerInterval Default Value Numerical
        /// </summary>
        public const int PROPERTYUPDATE_DELAYTIMERINTERVAL_DEFAULT_NUMERICVALUE = 300;

        /// <summary>
        /// DBManager.QualityGuarantee.DocumentCount
        /// </summary>
        public const string DBMANAGER_QUALITYGUARANTEE_DOCUMENTCOUNT = "DBManager.QualityGuarantee.DocumentCount";

        /// <summary>
        /// DBManager.QualityGuarantee.DocumentCount Default Value
        /// </summary>
        public const string DBMANAGER_QUALITYGUARANTEE_DOCUMENTCOUNT_DEFAULT_VALUE = "20000";

        #endregion " Constants"


        // ****************************************************
        // Member Variables (Private)
        // ****************************************************
        #region " Properties"

        private static CDtCabinetPlugInProperties s_instance;
        /// <summary>
        /// Created before the file is loaded, so it is never null after construction, even when
        /// loading fails.
        /// </summary>
        private CDtProperties m_cabinetPlugInProperties;

        /// <summary>
        /// My Cabinet Plug In prpeties Instance[Singleton]
        /// </summary>
        public static CDtCabinetPlugInProperties Instance
        {
            get
            {
                // Created on first use without locking, then kept in the static field.
                if (null == s_instance)
                {
                    s_instance = new CDtCabinetPlugInProperties();
                }

                return s_instance;
            }
        }

        #endregion " Properties"

        /// <summary>
        /// The private constructor.
        /// </summary>
        private CDtCabinetPlugInProperties()
            : base()
        {
            // Only CDtBrowserXmlLoadException is caught. In that case the instance is still
            // created and lookups use whatever CDtProperties holds. Any other exception escapes
            // from Instance and leaves s_instance null, so the next read tries again.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

                // Read the definition of the property from the file
                m_cabinetPlugInProperties = new CDtProperties();
                string v_filePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + PROCESS_CONTROL_XML_FILE_NAME;
                m_cabinetPlugInProperties.load(v_filePath, "propertyName", "value");

            }
            catch (CDtBrowserXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Runs on every path, so the end entry is logged even when loading fails.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        /// <summary>
        /// Which get an updated Properties
        /// </summary>
        /// <param name="i_key"></param>
        /// <returns></returns>
        public string GetProperty(string i_key)
        {
            // What a missing key returns is decided by CDtProperties. Use the two-argument
            // overload where a default is needed.
            return m_cabinetPlugInProperties.GetProperty(i_key);
        }

        /// <summary>
        /// Returns the Properties
        /// </summary>
        /// <param name="i_key"></param>
        /// <param name="i_defaultValue"></param>
        /// <returns></returns>
        public string GetProperty(string i_key, string i_defaultValue)
        {
            // DelayTimerInterval relies on this overload to get "300" for a missing key.
            return m_cabinetPlugInProperties.GetProperty(i_key, i_defaultValue);
        }
    }
}
