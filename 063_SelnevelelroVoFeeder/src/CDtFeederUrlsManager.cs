using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederの接続先URL設定ファイル（FeederUrls.xml）の管理クラスです。
    /// </summary>
    /// <remarks>
    /// The document element carries the usage attribute ("both" or "only"); each Url child holds
    /// one feed URL as its text and, in its language attribute, the locale it is for (none: every
    /// locale).
    /// </remarks>
    public class CDtFeederUrlsManager
    {
        #region Field

        /// <summary> クラスID </summary>
        private const string CLASS_ID = "17";

        /// <summary> 接続先URL設定ファイル名 </summary>
        private const string FEEDER_URLS_XML_FILE = "FeederUrls.xml";

        /// <summary> usage属性名 </summary>
        private const string USAGE_ATTRIBUTE = "usage";

        /// <summary> URLのノード名 </summary>
        private const string URL_NODE = "Url";

        /// <summary> language属性名 </summary>
        private const string LANGUAGE_ATTRIBUTE = "language";

        /// <summary> 接続先URL設定ファイルパス </summary>
        private readonly string m_urlsXmlPath;

        #endregion Field

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFeederUrlsManager()
        {
            m_urlsXmlPath = CDtFeederUtility.NEUTRAL_XML_DATA_FOLDER_PATH + FEEDER_URLS_XML_FILE;
        }

        #endregion Constructor

        #region Property

        /// <summary>
        /// 読み込んだファイルのusage属性値プロパティ（LoadConnectionUrls前、または属性が無い時は null）
        /// </summary>
        public string usage { get; private set; }

        #endregion Property

        #region Public Method

        /// <summary>
        /// 接続先URL設定ファイルを読み込む
        /// </summary>
        /// <returns>URLをキー、言語を値とするディクショナリ。ファイルが無い場合は null</returns>
        /// <exception cref="CDtFeederUrlsException">ファイルの読込みに失敗した場合、または内容が不正な場合</exception>
        public Dictionary<string, string> LoadConnectionUrls()
        {
            const string METHOD_ID = "01";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("LoadConnectionUrls"));

                if (!File.Exists(m_urlsXmlPath))
                {
                    return null;
                }

                XmlDocument document = new XmlDocument();
                // The load helper reports failure by returning true.
                if (new CDtFeederXmlFileAccess().LoadXmlFileWithoutMessageShowing(ref document, m_urlsXmlPath, false)
                    || document.DocumentElement == null)
                {
                    throw new CDtFeederUrlsException("Feederurls file load error.",
                                                     CDtFeederConstants.MODULE_ID_FEEDER,
                                                     CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
                }

                XmlNode usageNode = document.DocumentElement.Attributes.GetNamedItem(USAGE_ATTRIBUTE);
                usage = (usageNode == null) ? null : usageNode.Value;

                Dictionary<string, string> urlsDictionary = new Dictionary<string, string>();
                foreach (XmlNode urlNode in document.DocumentElement.SelectNodes(URL_NODE))
                {
                    string url = urlNode.InnerText.Trim();
                    if (url.Length == 0)
                    {
                        continue;
                    }
                    XmlNode languageNode = urlNode.Attributes.GetNamedItem(LANGUAGE_ATTRIBUTE);
                    // An empty language makes the URL apply to every locale.
                    urlsDictionary[url] = (languageNode == null) ? string.Empty : languageNode.Value;
                }
                return urlsDictionary;
            }
            catch (CDtFeederUrlsException)
            {
                throw;
            }
            catch (Exception error)
            {
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederUrlsException("Feederurls file load error.",
                                                 error,
                                                 CDtFeederConstants.MODULE_ID_FEEDER,
                                                 CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "002"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("LoadConnectionUrls"));
            }
        }

        #endregion Public Method
    }
}
