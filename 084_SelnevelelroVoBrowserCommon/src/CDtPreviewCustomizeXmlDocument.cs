/*
 * Holds preview timing values and reads LoadingTimerInterval from an XML file whose Prefetch root
 * has Item children. The constructor sets the loading interval to the 500 default, and
 * SetInitialNodeData overwrites it from the file. SizeChangedDelayTimerInterval is a plain
 * settable value that the file never touches. A failed load is logged and rethrown as
 * CDtBrowserXmlLoadException.
 */
using System;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    public class CDtPreviewCustomizeXmlDocument
    {
        const string PREVIEW_CUSTOMIZE_XMLNODE_PREFETCH = "Prefetch";
        const string PREVIEW_CUSTOMIZE_XMLNODE_ITEM = "Item";

        const string PREVIEW_CUSTOMIZE_XMLNODE_LOADING_TIMER_INTERVAL = "LoadingTimerInterval";
        public static readonly int DEFAULT_PREVIEW_CUSTOMIZE_LOADING_TIMER_INTERVAL = 500;

        private int m_previewCustomizeLoadingTimerInterval;

        public int PreviewCustomizeLoadingTimerInterval { get { return m_previewCustomizeLoadingTimerInterval; } }

        public int SizeChangedDelayTimerInterval { get; set; } = 200;

        public CDtPreviewCustomizeXmlDocument()
        {
            m_previewCustomizeLoadingTimerInterval = DEFAULT_PREVIEW_CUSTOMIZE_LOADING_TIMER_INTERVAL;
        }

        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var dxfAccess = new CDtXmlFileAccess();
                var doc = new XmlDocument();


                dxfAccess.LoadXmlFile(ref doc, i_path);

                XmlNode rootNode = doc.DocumentElement;


                if ((rootNode == null) || (!rootNode.Name.Equals(PREVIEW_CUSTOMIZE_XMLNODE_PREFETCH)))
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PreviewCustomize Node don't exist."));
                }


                // Visits every Item in document order, so when several carry the attribute the
                // last one wins. Items without the attribute, or with an empty value, keep the
                // previous value.
                foreach (XmlNode itemNode in rootNode.SelectNodes(PREVIEW_CUSTOMIZE_XMLNODE_ITEM))
                {
                    var loadingTimerIntervalNode = itemNode.Attributes.GetNamedItem(PREVIEW_CUSTOMIZE_XMLNODE_LOADING_TIMER_INTERVAL);
                    if (loadingTimerIntervalNode != null && !string.IsNullOrEmpty(loadingTimerIntervalNode.Value))
                    {
                        // Convert.ToInt32 throws on text that is not numeric or is out of range,
                        // which ends the load through the catch. The value is not range-checked,
                        // so 0 or a negative number is accepted.
                        m_previewCustomizeLoadingTimerInterval = Convert.ToInt32(loadingTimerIntervalNode.Value, Thread.CurrentThread.CurrentCulture);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
