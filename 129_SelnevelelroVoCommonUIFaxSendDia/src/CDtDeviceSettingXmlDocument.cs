/*
 * Reads the MEAP HTTP and HTTPS port numbers from DeviceSetting.xml in the shared neutral data
 * folder and serves them through one lazily created instance. The private constructor runs
 * readSettingXml, so the file is read the first time Instance or Initialize is used and not again.
 * Ports start at 8000 and 8443. They are replaced only by values that parse as 16-bit unsigned
 * numbers. EnabledSettingFile becomes true only when at least one port was taken from the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// &lt;装置ネットワーク設定&gt;XMLファイル読込みクラスです。
    /// </summary>
    internal class CDtDeviceSettingXmlDocument
    {
        /// <summary>
        /// クラスの唯一無二のインスタンス
        /// </summary>
        private static CDtDeviceSettingXmlDocument s_instance;

        /// <summary>
        /// 設定ファイル読み込み可否
        /// </summary>
        private bool m_enabledSettingFile;

        #region 定数

        /// <summary>
        /// 識別名
        /// </summary>
        private const string DEVICE_SETTING_XML_ROOT_NODE = "DeviceSetting";

        /// <summary>
        /// MEAP HTTPポート
        /// </summary>
        private const string DEVICE_SETTING_XML_MEAP_HTTP_PORT_NODE = "MeapHttpPort";

        /// <summary>
        /// MEAP HTTPSポート
        /// </summary>
        private const string DEVICE_SETTING_XML_MEAP_HTTPS_PORT_NODE = "MeapHttpsPort";

        /// <summary>
        /// MEAP HTTPポート初期値
        /// </summary>
        private const UInt16 DEFAULT_MEAP_HTTP_PORT = 8000;

        /// <summary>
        /// MEAP HTTPSポート初期値
        /// </summary>
        private const UInt16 DEFAULT_MEAP_HTTPS_PORT = 8443;
        #endregion

        /// <summary>
        /// 設定格納XMLファイルパス
        /// </summary>
        private string m_deviceSettingXmlPath = CDtFaxSendDialogCommon.NEUTRAL_XML_DATA_FOLDER_PATH + "DeviceSetting.xml";

        /// <summary>
        /// MEAP HTTPポート
        /// </summary>
        private UInt16 m_meapHttpPort = DEFAULT_MEAP_HTTP_PORT;

        /// <summary>
        /// MEAP HTTPSポート
        /// </summary>
        private UInt16 m_meapHttpsPort = DEFAULT_MEAP_HTTPS_PORT;

        /// <summary>
        /// <para>CDtDeviceSettingXmlDocumentクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        private CDtDeviceSettingXmlDocument()
        {
            // 設定追加分のXMLファイル読み込み
            this.readSettingXml();
        }

        /// <summary>
        /// クラスの唯一無二のインスタンス
        /// </summary>
        internal static CDtDeviceSettingXmlDocument Instance
        {
            get
            {
                // Creates the instance on first access, which also reads the file; later calls
                // return the same object without reading the file again.
                if (s_instance == null)
                {
                    s_instance = new CDtDeviceSettingXmlDocument();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// 設定ファイル読込み可否
        /// </summary>
        internal bool EnabledSettingFile
        {
            get
            {
                return m_enabledSettingFile;
            }
        }

        /// <summary>
        /// クラスを初期化します。
        /// </summary>
        internal static void Initialize()
        {
            // Lets a caller trigger the file read at a chosen point instead of on the first
            // Instance access; once the instance exists, this does nothing.
            if (s_instance == null)
            {
                s_instance = new CDtDeviceSettingXmlDocument();
            }
        }

        /// <summary>
        /// MEAP HTTPポートを取得する
        /// </summary>
        /// <returns>MEAP HTTPポート</returns>
        internal UInt16 GetMeapHttpPort()
        {
            // Returns 8000 unless a MeapHttpPort element with a parsable value was read.
            return m_meapHttpPort;
        }

        /// <summary>
        /// MEAP HTTPSポートを取得する
        /// </summary>
        /// <returns>MEAP HTTPSポート</returns>
        internal UInt16 GetMeapHttpsPort()
        {
            // Returns 8443 unless a MeapHttpsPort element with a parsable value was read.
            return m_meapHttpsPort;
        }

        /// <summary>
        /// 設定追加分のXMLファイル読み込み
        /// </summary>
        private void readSettingXml()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                XmlDocument xml = new XmlDocument();
                XmlElement root;

                // A missing file and a file that fails to load both leave the default ports in
                // place and clear the flag; the finally block still logs the end on these early
                // returns.
                if (File.Exists(m_deviceSettingXmlPath))
                {
                    try
                    {
                        CDtXmlFileAccess.Load(ref xml, m_deviceSettingXmlPath, false);
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        m_enabledSettingFile = false;
                        return;
                    }
                }
                else
                {
                    m_enabledSettingFile = false;
                    return;
                }

                // The root must be named DeviceSetting and have children, otherwise the flag is
                // cleared and the defaults stay. Element names are compared case-sensitively, so
                // meaphttpport is ignored.
                root = xml.DocumentElement;
                if (root != null && root.Name.Equals(DEVICE_SETTING_XML_ROOT_NODE) && root.HasChildNodes)
                {
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        try
                        {
                            // For an element such as <MeapHttpPort>8080</MeapHttpPort>, LastChild
                            // is the text node and its Value is "8080". An empty element has no
                            // child and is skipped without error.
                            if (node.LastChild != null)
                            {
                                if (node.Name.Equals(DEVICE_SETTING_XML_MEAP_HTTP_PORT_NODE))
                                {
                                    // Parsing uses the invariant culture. A value such as "70000"
                                    // or "-1" lies outside 0 to 65535 and throws
                                    // OverflowException, which is logged, and the port keeps its
                                    // previous value. If the element appears twice, the later
                                    // valid value wins.
                                    m_meapHttpPort = UInt16.Parse(node.LastChild.Value, CultureInfo.InvariantCulture);
                                    m_enabledSettingFile = true;
                                }
                                else if (node.Name.Equals(DEVICE_SETTING_XML_MEAP_HTTPS_PORT_NODE))
                                {
                                    m_meapHttpsPort = UInt16.Parse(node.LastChild.Value, CultureInfo.InvariantCulture);
                                    m_enabledSettingFile = true;
                                }
                            }
                        }
                        catch (ArgumentException e)
                        {
                            // Each catch only logs and moves on to the next child, so one bad
                            // entry does not discard ports read from other entries. A null Value,
                            // as when the last child is an element, makes Parse throw
                            // ArgumentNullException, which this ArgumentException handler catches.
                            CDtDefines.Logger.LogErrorException(e);
                            continue;
                        }
                        catch (FormatException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            continue;
                        }
                        catch (OverflowException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            continue;
                        }
                    }
                }
                else
                {
                    m_enabledSettingFile = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
    }
}
