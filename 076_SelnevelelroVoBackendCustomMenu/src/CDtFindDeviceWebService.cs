using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Backend.CustomMenu
{
    /// <summary>
    /// Finds a web service of a device: its URL on the device, and whether the device offers it.
    /// </summary>
    /// <remarks>
    /// A service's URL is its URL format with the device's address in it: the application
    /// setting "&lt;service name&gt;.UrlFormat" (e.g. "CustomService.UrlFormat"), else for
    /// "CustomService" the custom menu service on the device's web service port,
    /// http://&lt;device&gt;:8000/custommenu_ws. The device offers the service when that URL answers
    /// over HTTP (any HTTP status); a device that does not answer (not reachable, nothing
    /// listening) offers none.
    /// </remarks>
    public class CDtFindDeviceWebService
    {
        /// <summary>
        /// Log category (that of CDtCustomMenuButton).
        /// </summary>
        private const string LogCategoryName = "CustomMenu";

        /// <summary>
        /// Application setting key of a service's URL format ({0} is the service name).
        /// </summary>
        private const string URL_FORMAT_SETTING = "{0}.UrlFormat";

        /// <summary>
        /// Service name of the custom menu service.
        /// </summary>
        private const string CUSTOM_SERVICE = "CustomService";

        /// <summary>
        /// URL format of the custom menu service ({0} is the device's address).
        /// </summary>
        private const string CUSTOM_SERVICE_URL_FORMAT = "http://{0}:8000/custommenu_ws";

        /// <summary>
        /// Time to wait for the device's answer, in milliseconds.
        /// </summary>
        private const int TIMEOUT = 10000;

        /// <summary>
        /// Logger.
        /// </summary>
        private readonly CIwLogger m_logger = CIwLogManager.GetLogger(LogCategoryName);

        /// <summary>
        /// Gets the ID of a service that the device offers.
        /// </summary>
        /// <param name="i_deviceAddress">Device's address (host name or IP address).</param>
        /// <param name="i_serviceName">Service name.</param>
        /// <returns>The service's ID (its name), or null when the device does not offer it.</returns>
        public string FindService(string i_deviceAddress, string i_serviceName)
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "device:{0} service:{1}", i_deviceAddress, i_serviceName);
            string serviceId = string.IsNullOrEmpty(GetServiceUrl(i_deviceAddress, i_serviceName)) ? null : i_serviceName;
            m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return {0}", serviceId);
            return serviceId;
        }

        /// <summary>
        /// Gets the URL of a service that the device offers.
        /// </summary>
        /// <param name="i_deviceAddress">Device's address (host name or IP address).</param>
        /// <param name="i_serviceName">Service name.</param>
        /// <returns>The service's URL, or null when the device does not offer it.</returns>
        public string GetServiceUrl(string i_deviceAddress, string i_serviceName)
        {
            m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "device:{0} service:{1}", i_deviceAddress, i_serviceName);
            string result = null;
            try
            {
                string urlFormat = ConfigurationManager.AppSettings[string.Format(CultureInfo.InvariantCulture, URL_FORMAT_SETTING, i_serviceName)];
                if (string.IsNullOrEmpty(urlFormat) && string.Equals(i_serviceName, CUSTOM_SERVICE, StringComparison.Ordinal))
                {
                    urlFormat = CUSTOM_SERVICE_URL_FORMAT;
                }
                if (string.IsNullOrEmpty(urlFormat) || string.IsNullOrEmpty(i_deviceAddress))
                {
                    return null;
                }

                string url = string.Format(CultureInfo.InvariantCulture, urlFormat, i_deviceAddress);
                if (isAnswering(url))
                {
                    result = url;
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "return {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Whether a URL answers over HTTP (with any status).
        /// </summary>
        /// <param name="i_url">URL.</param>
        /// <returns>True when an HTTP answer came.</returns>
        private bool isAnswering(string i_url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(i_url);
                request.Method = "GET";
                request.Timeout = TIMEOUT;
                request.Proxy = null;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException exception)
            {
                m_logger.LogComment(CIwLogger.LogLevel.Low, "{0} : {1}", i_url, exception.Message);
                if (exception.Response != null)
                {
                    exception.Response.Close();
                    return true;
                }
                return false;
            }
            catch (UriFormatException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
        }
    }
}
