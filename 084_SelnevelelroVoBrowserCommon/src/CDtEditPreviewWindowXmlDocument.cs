/*
 * Reads and writes one window setting, the output bar's visibility, from an XML file whose root
 * element must hold exactly one PaneStatus element. SetInitialNodeData loads the file and finds
 * the Visibility attribute on the PaneStatus child named
 * "Selnevel.elroVo.Browser.View.CDtOutputBar". It passes that attribute to
 * setEditPreviewWindowXmlDocumentProperties, which sets the inherited OutputBarVisibility.
 * SaveWindowXmlDocument works the other way: it loads the existing file, or a default template
 * when no file exists, writes the current OutputBarVisibility into the same attribute and saves to
 * the given path. Load errors are logged and rethrown as CDtBrowserXmlLoadException, while save
 * errors reach the caller unchanged.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.Browser.Common
{
    public class CDtEditPreviewWindowXmlDocument : CDtWindowXmlDocumentBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditPreviewWindowXmlDocument()
        {
        }

        /// <summary>
        /// 初期起動時にのみ設定する値（主に固定値）の設定を行う
        /// </summary>
        /// <param name="i_path">XMLファイルのPath</param>
        public override void SetInitialNodeData(string i_path)
        {
            // Every exception from the body is logged and rethrown as CDtBrowserXmlLoadException
            // with the original as inner exception, including the FormatExceptions thrown below,
            // so callers only need to catch that one type.
            try
            {
                // The start and end log entries both build the name from the runtime type plus the
                // method name, so a subclass is logged under its own name.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, (object[])null);

                // XMLDocumentオブジェクトを生成
                XmlDocument xmlDocument = new XmlDocument();

                // ファイルを読み込みます
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                xmlAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, i_path);

                // 要素の取得
                XmlElement xmlElem = xmlDocument.DocumentElement;
                // A file with no root element cannot hold PaneStatus, so it is rejected before any
                // lookup.
                if (xmlElem == null)
                {
                    throw new FormatException(
                            string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist.")
                        );
                }

                // PaneStatus要素ノードから属性値、属性名を取得
                XmlNodeList xmlNodeList = xmlElem.SelectNodes("PaneStatus");

                // Both a missing PaneStatus and more than one are rejected. SelectNodes with a
                // bare name matches only direct children of the root, so a PaneStatus nested
                // deeper does not count.
                if (!xmlNodeList.Count.Equals(1))
                {
                    throw new FormatException(
                            string.Format(System.Threading.Thread.CurrentThread.CurrentCulture,"指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist.")
                        );
                }

                XmlNode outputBarVisibilityNode = null;
                // If the output bar element appears more than once, the last one's attribute wins.
                // If it does not appear, the node stays null.
                foreach (XmlNode innerNode in xmlNodeList[0].ChildNodes)
                {
                    if (innerNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtOutputBar"))
                    {
                        // GetNamedItem returns null when the element has no Visibility attribute,
                        // which is handled in the same way as a missing element.
                        outputBarVisibilityNode = innerNode.Attributes.GetNamedItem("Visibility");
                    }
                }

                // A null node makes this call throw FormatException, which the catch below wraps
                // like the other format errors.
                setEditPreviewWindowXmlDocumentProperties(outputBarVisibilityNode);
            }
            catch (Exception ex)
            {
                // ロガーへ記録
                CDtDefines.Logger.LogErrorException(ex);

                // xml文書ロード時の例外
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, (object[])null);
            }
        }

        /// <summary>
        /// xmlDocを保存する。
        /// </summary>
        /// <param name="i_xmlFilePath">xmlファイルのパス</param>
        public override void SaveWindowXmlDocument(string i_xmlFilePath)
        {
            // This method has no catch, so load, format and save errors propagate unchanged after
            // the end log entry is written.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, (object[])null);

                XmlDocument xmlDocument = new XmlDocument();

                // ファイルを読み込みます
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                // XMLファイルが存在するなら
                if (File.Exists(i_xmlFilePath))
                {
                    // The existing file is reloaded rather than rebuilt, so every other content in
                    // it is written back as it was.
                    xmlAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, i_xmlFilePath);
                }
                else
                {
                    // When no file exists yet, the default template is used, so the first save
                    // creates the user's file from the template with only the visibility changed.
                    string path = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultEditPreviewWindow.xml";
                    xmlAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, path);
                }

                // 要素の取得
                XmlElement xmlElem = xmlDocument.DocumentElement;
                if (xmlElem == null)
                {
                    throw new FormatException(
                            string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist.")
                        );
                }

                // PaneStatus要素ノードから属性値、属性名を取得
                XmlNodeList xmlNodeList = xmlElem.SelectNodes("PaneStatus");
                if (!xmlNodeList.Count.Equals(1))
                {
                    throw new FormatException(
                            string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist.")
                        );
                }

                XmlNode outputBarVisibilityNode = null;
                foreach (XmlNode innerNode in xmlNodeList[0].ChildNodes)
                {
                    if (innerNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtOutputBar"))
                    {
                        outputBarVisibilityNode = innerNode.Attributes.GetNamedItem("Visibility");
                    }
                }

                // Only this attribute is updated. Visibility.ToString writes "Visible", "Hidden"
                // or "Collapsed", and the loader maps "Collapsed" back to Visible.
                outputBarVisibilityNode.Value = OutputBarVisibility.ToString();

                // Saves to the requested path even when the content came from the template, so the
                // template itself is never overwritten here.
                xmlAccess.SaveXmlFile(xmlDocument, i_xmlFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, (object[])null);
            }
        }
                
        #region Private Method
        /// <summary>
        /// Maps the attribute text to OutputBarVisibility with a case-sensitive match. "Visible"
        /// and "Hidden" map directly, and any other text, such as "Collapsed" or "visible", falls
        /// back to Visible. A null node means the attribute was not found and raises
        /// FormatException.
        /// </summary>
        private void setEditPreviewWindowXmlDocumentProperties(XmlNode i_outputBarVisibilityNode)
        {
            if (i_outputBarVisibilityNode != null)
            {
                // OutputBar
                if (i_outputBarVisibilityNode.Value.Equals(Visibility.Visible.ToString()))
                {
                    OutputBarVisibility = Visibility.Visible;
                }
                else if (i_outputBarVisibilityNode.Value.Equals(Visibility.Hidden.ToString()))
                {
                    OutputBarVisibility = Visibility.Hidden;
                }
                else
                {
                    OutputBarVisibility = Visibility.Visible;
                }
            }
            else
            {
                throw new FormatException(
                        string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtOutputBar Visibility data is inaccuracy.")
                    );
            }
        }
        #endregion // Private Method

    }
}
