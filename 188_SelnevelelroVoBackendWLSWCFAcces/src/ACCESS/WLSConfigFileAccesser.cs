/*
 * Reads service settings and single values from WlsSetting.config in the application's base
 * directory. Both readers stream the XML and stop at the first element whose name matches the
 * requested one, ignoring case and at any depth, so later elements with the same name are ignored.
 * If the file is missing, GetSettingData falls back to built-in values for the Policy and STS
 * services, while GetValueData lets the FileNotFoundException reach its caller.
 */
using System;
using System.IO;
using System.Xml;

using System.Web.Services;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    internal class WLSConfigFileAccesser {
        private const string CONFIG_FILE = "WlsSetting.config";
        private const string CONFIG_URL = "url";
        private const string CONFIG_PORT = "port";
        private const string CONFIG_TIMEOUT = "timeout";
        private const string CONFIG_PROXY = "proxy";
        private const string CONFIG_VALUE = "value";
     
        string m_settingFilePath;

        public WLSConfigFileAccesser() {
            m_settingFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILE);
        }

        public WSSetting GetSettingData(string i_serviceName) {
            // Starts from WSSetting defaults, so a missing attribute keeps its default value. If
            // no element matches, the defaults are returned with Url still null.
            WSSetting setting = new WSSetting(i_serviceName);
            try {
                using (XmlReader settingReader = XmlReader.Create(m_settingFilePath)) {
                    bool found = false;
                    while (settingReader.Read()) {
                        XmlNodeType nodeType = settingReader.NodeType;
                        if (nodeType == XmlNodeType.Element) {
                            if (string.Compare(settingReader.Name, i_serviceName, StringComparison.OrdinalIgnoreCase) == 0) {
                                setting.Url = settingReader.GetAttribute(CONFIG_URL);
                                // Url is required: a matching element without a non-empty url
                                // attribute throws.
                                if (string.IsNullOrEmpty(setting.Url)) {
                                    throw new Exception("URL is invalid data.");
                                }
                                string port = settingReader.GetAttribute(CONFIG_PORT);
                                if (port != null && port.Length != 0) {
                                    // Parsing and reprinting normalises the text, e.g. "08000"
                                    // becomes "8000"; non-numeric text throws FormatException.
                                    setting.Port = int.Parse(port).ToString();
                                }
                                string timeout = settingReader.GetAttribute(CONFIG_TIMEOUT);
                                if (timeout != null && timeout.Length != 0) {
                                    setting.Timeout = int.Parse(timeout);
                                }
                                string proxy = settingReader.GetAttribute(CONFIG_PROXY);
                                if (proxy != null && proxy.Length != 0) {
                                    // bool.Parse accepts "true" or "false" in any case and throws
                                    // on any other text.
                                    setting.ProxyFlg = bool.Parse(proxy);
                                }
                                found = true;
                            }
                        }
                        if (found) {
                            break;
                        }
                    }
                }
                return setting;
            } catch (FileNotFoundException) {
                // Names other than Policy and STS get the plain WSSetting defaults, with a null
                // Url.
                if (string.Compare("Policy", i_serviceName, StringComparison.OrdinalIgnoreCase) == 0) {
                    setting.Url = "/wls/WLSPolicyService.actv";
                    setting.Port = "8000";
                    setting.Timeout = 180000;
                    setting.ProxyFlg = false;
                }
                if (string.Compare("STS", i_serviceName, StringComparison.OrdinalIgnoreCase) == 0) {
                    setting.Url = "/wls/STSServer.actv";
                    setting.Port = "8000";
                    setting.Timeout = 200000;
                    setting.ProxyFlg = false;
                }
                return setting;
            } catch (Exception) {
                throw;
            }
        }

        public string GetValueData(string i_getPropertyName) {
            try {
                string strValue = string.Empty;
                using (XmlReader settingReader = XmlReader.Create(m_settingFilePath)) {
                    bool found = false;
                    while (settingReader.Read()) {
                        XmlNodeType nodeType = settingReader.NodeType;
                        if(nodeType == XmlNodeType.Element) {
                            if(string.Compare(settingReader.Name,i_getPropertyName,StringComparison.OrdinalIgnoreCase) == 0) {
                                // Returns null if the element has no value attribute; the empty
                                // string is kept only when no element matches.
                                strValue = settingReader.GetAttribute(CONFIG_VALUE);
                                found = true;
                            }
                        }
                        if(found) {
                            break;
                        }
                    }
                }
                return strValue;
            } catch (FileNotFoundException) {
                // Passed on so that WLSClient can fall back to its default retry count.
                throw;
            } catch (Exception) {
                throw;
            }
        }
    }
}
