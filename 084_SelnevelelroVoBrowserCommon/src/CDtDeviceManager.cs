using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Manages the Device setting xml.
    /// </summary>
    public class CDtDeviceManager
    {
        #region Const
        /// <summary>
        /// Xml root node.
        /// </summary>
        private const string DEVICE_SETTING_XML_ROOT_NODE = "DeviceSetting";

        /// <summary>
        /// Xml MEAP HTTP port node.
        /// </summary>
        private const string DEVICE_SETTING_XML_MEAP_HTTP_PORT_NODE = "MeapHttpPort";

        /// <summary>
        /// Xml MEAP HTTPS port node.
        /// </summary>
        private const string DEVICE_SETTING_XML_MEAP_HTTPS_PORT_NODE = "MeapHttpsPort";

        /// <summary>
        /// Default value of MEAP HTTP port.
        /// </summary>
        private const ushort DEFAULT_MEAP_HTTP_PORT = 8000;

        /// <summary>
        /// Default value of MEAP HTTPS port.
        /// </summary>
        private const ushort DEFAULT_MEAP_HTTPS_PORT = 8443;

        #endregion

        #region Field
        /// <summary>
        /// Instance of this class.
        /// </summary>
        private static CDtDeviceManager s_instance = null;

        /// <summary>
        /// A flag which enables the setting file.
        /// </summary>
        private bool m_enabledSettingFile = false;

        /// <summary>
        /// Device setting xml path.
        /// </summary>
        private string m_deviceSettingXmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DeviceSetting.xml";

        /// <summary>
        /// MEAP HTTP port value.
        /// </summary>
        private ushort m_meapHttpPort = DEFAULT_MEAP_HTTP_PORT;

        /// <summary>
        /// MEAP HTTPS port value.
        /// </summary>
        private ushort m_meapHttpsPort = DEFAULT_MEAP_HTTPS_PORT;
        #endregion

        #region Constructor
        /// <summary>
        /// Do not allow constructor invoke.
        /// </summary>
        private CDtDeviceManager()
        {
            // The file is read only here, so the ports are fixed for the life of the single
            // instance and later edits to the file are not seen.
            readSettingXml();
        }
        #endregion

        /// <summary>
        /// The instance of this class.
        /// </summary>
        public static CDtDeviceManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // The first call to Instance or Initialize creates the instance and reads the
                    // file; later calls reuse it.
                    s_instance = new CDtDeviceManager();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// A flag which enables the setting file.
        /// </summary>
        public bool EnabledSettingFile
        {
            get
            {
                return this.m_enabledSettingFile;
            }
        }

        #region Method
        /// <summary>
        /// Initialization.
        /// </summary>
        public static void Initialize()
        {
            if (s_instance == null)
            {
                s_instance = new CDtDeviceManager();
            }
        }

        /// <summary>
        /// To get the MEAP HTTP port value.
        /// </summary>
        /// <returns>
        /// The MEAP HTTP port value will be return.
        /// </returns>
        [CLSCompliant(false)]
        public ushort GetMeapHttpPort()
        {
            return this.m_meapHttpPort;
        }

        /// <summary>
        /// To get the MEAP HTTPS port value.
        /// </summary>
        /// <returns>
        /// The MEAP HTTPS port value will be return.
        /// </returns>
        [CLSCompliant(false)]
        public ushort GetMeapHttpsPort()
        {
            return this.m_meapHttpsPort;
        }
        #endregion

        /// <summary>
        /// Reads the setting xml file and saves the information of setting.
        /// </summary>
        private void readSettingXml()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlDocument document = new XmlDocument();
                // A missing file leaves both ports at their defaults (8000 and 8443) and the flag
                // false.
                if (File.Exists(this.m_deviceSettingXmlPath))
                {
                    try
                    {
                        CDtXmlFileAccess.Load(ref document, this.m_deviceSettingXmlPath, false);
                    }
                    catch (System.Exception e)
                    {
                        // A file that fails to load is logged and treated like a missing one:
                        // defaults stay and the flag stays false.
                        CDtDefines.Logger.LogErrorException(e);
                        this.m_enabledSettingFile = false;
                        return;
                    }
                }
                else
                {
                    this.m_enabledSettingFile = false;
                    return;
                }

                // The root must be named DeviceSetting, with case-sensitive matching, and must
                // have children; otherwise the defaults stay and the flag stays false.
                XmlElement root = document.DocumentElement;

                if (root != null && root.Name.Equals(DEVICE_SETTING_XML_ROOT_NODE) && root.HasChildNodes)
                {
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        try
                        {
                            // An empty element such as <MeapHttpPort/> has no last child, so it is
                            // skipped and that port keeps its default.
                            if (node.LastChild != null)
                            {
                                if (node.Name.Equals(DEVICE_SETTING_XML_MEAP_HTTP_PORT_NODE))
                                {
                                    // ushort.Parse accepts 0 to 65535. For example, "70000" throws
                                    // OverflowException and "abc" throws FormatException. A null
                                    // value throws ArgumentNullException, which the
                                    // ArgumentException handler catches. If an element appears
                                    // twice, the last valid value wins.
                                    this.m_meapHttpPort = ushort.Parse(node.LastChild.Value, CultureInfo.InvariantCulture);
                                    // The flag turns true once any port parses and stays true even
                                    // if a later element fails.
                                    this.m_enabledSettingFile = true;
                                }
                                else if (node.Name.Equals(DEVICE_SETTING_XML_MEAP_HTTPS_PORT_NODE))
                                {
                                    this.m_meapHttpsPort = ushort.Parse(node.LastChild.Value, CultureInfo.InvariantCulture);
                                    this.m_enabledSettingFile = true;
                                }
                            }
                        }
                        catch (System.ArgumentException e)
                        {
                            // Each failure skips only the current element, so the other port can
                            // still be read from the file.
                            CDtDefines.Logger.LogErrorException(e);
                        }
                        catch (System.FormatException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                        catch (System.OverflowException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                }
                else
                {
                    this.m_enabledSettingFile = false;
                    return;
                }
            }
            finally
            {
                // This runs in finally, so the end log is also written on every early return
                // above.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
