/*
 * Loads and saves the search window's layout: window state, size, position, preview pane settings
 * and the pin flag, all kept as attributes in an XML file. SetInitialNodeData reads the root's
 * WindowState, Width, Height, Top, Left and SearchFront attributes. It also reads the
 * CDtPreviewPane element under a single PaneStatus child and passes all these nodes to
 * setMainWindowXmlDocumentProperties, which parses them into the inherited properties.
 * SaveWindowXmlDocument reopens the target file, or a default template when the file does not
 * exist, writes the current property values into the same attribute nodes, and saves it.
 * getAttributeNode throws when a required attribute is missing, so both paths fail on an
 * incomplete file.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Search Window 画面の状態保存/反映操作
    /// </summary>
    public class CDtSearchWindowXmlDocument : CDtWindowXmlDocumentBase
    {
        /// <summary>
        /// 検索 Pin 現状態プロパティ
        /// </summary>
        public bool IsSearchPin { get; set; }

        /// <summary>PropertyPane の表示状態（固定で非表示）</summary>
        public override Visibility PropertyPaneVisibility
        {
            // Always reports Hidden and ignores assignments, so this window never takes a property
            // pane visibility from outside.
            get { return Visibility.Hidden; }
            set { } // 何もしない（Read Only 実装）
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSearchWindowXmlDocument()
        {
            return;
        }

        /// <summary>
        /// 初期ノードデータを取得する
        /// </summary>
        /// <param name="i_path">XMLファイルパス</param>
        /// <exception cref="System.IO.IOException">XMLファイルアクセスに失敗した場合</exception>
        /// <exception cref="System.ArgumentException">XMLファイルが本プログラムで使用されているXMLフォーマットでない時</exception>
        public override void SetInitialNodeData(string i_path)
        {
            try
            {
                //ログ：関数開始
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var dxfAccess = new CDtXmlFileAccess();
                var doc = new XmlDocument();

                dxfAccess.LoadXmlFileWithoutMessageShowing(ref doc, i_path);

                XmlElement rootNode = doc.DocumentElement;

                // Only the presence of a root element is checked here; its name is not.
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtSearchWindow data don't exist."));
                }

                // Each lookup throws FormatException through getAttributeNode when the attribute
                // is absent. All six root attributes, SearchFront included, are therefore
                // required, even though setMainWindowXmlDocumentProperties accepts a null
                // SearchFront.
                XmlNode windowStateNode = getAttributeNode(rootNode, "WindowState");
                XmlNode windowWidthNode = getAttributeNode(rootNode, "Width");
                XmlNode windowHeightNode = getAttributeNode(rootNode, "Height");
                XmlNode windowTopNode = getAttributeNode(rootNode, "Top");
                XmlNode windowLeftNode = getAttributeNode(rootNode, "Left");

                XmlNode searchFront = getAttributeNode(rootNode, "SearchFront");

                XmlNodeList paneStatusNodes = rootNode.SelectNodes("PaneStatus");
                // Exactly one direct PaneStatus child is required; having none or two both fail.
                if (!(paneStatusNodes.Count.Equals(1)))
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist."));
                }

                XmlNode previewPaneVisibilityNode = null;
                XmlNode previewPaneWidthNode = null;
                XmlNode previewPaneDefaultWidthNode = null;

                // Children are matched by full element name. If several CDtPreviewPane elements
                // exist, the last one's attributes are used. If none exists, the three nodes stay
                // null, which setMainWindowXmlDocumentProperties rejects.
                foreach (XmlNode eachNode in paneStatusNodes[0].ChildNodes)
                {
                    if (eachNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPreviewPane"))
                    {
                        previewPaneVisibilityNode = eachNode.Attributes.GetNamedItem("Visibility");
                        previewPaneWidthNode = eachNode.Attributes.GetNamedItem("Width");
                        previewPaneDefaultWidthNode = eachNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                }

                setMainWindowXmlDocumentProperties(windowStateNode, windowWidthNode, windowHeightNode, windowTopNode, windowLeftNode, previewPaneVisibilityNode, previewPaneWidthNode, previewPaneDefaultWidthNode, searchFront);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Every failure, including missing attributes and parse errors, is logged and
                // rethrown as CDtBrowserXmlLoadException with the original as its inner exception.
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally
            {
                //ログ：関数終了
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定XMLファイルに設定を保存する
        /// </summary>
        /// <remarks>
        /// Search Window は、ファイルを共有することができないため元データの構造を維持する
        /// </remarks>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        /// <exception cref="System.IO.IOException">XMLファイルアクセスに失敗した場合</exception>
        public override void SaveWindowXmlDocument(string i_xmlFilePath)
        {
            try
            {
                //ログ：関数開始
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var dxfAccess = new CDtXmlFileAccess();
                var doc = new XmlDocument();
                // Starting from the existing file or the template keeps all other elements and
                // attributes intact; only the nine values below are overwritten.
                if (System.IO.File.Exists(i_xmlFilePath))
                {
                    dxfAccess.LoadXmlFileWithoutMessageShowing(ref doc, i_xmlFilePath);
                }
                else
                {
                    // The template path is built by concatenation, so the neutral folder path has
                    // to end with a separator.
                    string defaultPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultSearchWindowInfo.xml";
                    dxfAccess.LoadXmlFileWithoutMessageShowing(ref doc, defaultPath);
                }

                XmlElement rootNode = doc.DocumentElement;
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtSearchWindow data don't exist."));
                }

                XmlNode windowStateNode = getAttributeNode(rootNode, "WindowState");
                XmlNode windowWidthNode = getAttributeNode(rootNode, "Width");
                XmlNode windowHeightNode = getAttributeNode(rootNode, "Height");
                XmlNode windowTopNode = getAttributeNode(rootNode, "Top");
                XmlNode windowLeftNode = getAttributeNode(rootNode, "Left");

                XmlNode searchFront = getAttributeNode(rootNode, "SearchFront");

                XmlNodeList paneStatusNodes = rootNode.SelectNodes("PaneStatus");
                // Uses the same structural checks as loading, so a file that loads also saves.
                if (!(paneStatusNodes.Count.Equals(1)))
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist."));
                }

                XmlNode previewPaneVisibilityNode = null;
                XmlNode previewPaneWidthNode = null;
                XmlNode previewPaneDefaultWidthNode = null;

                foreach (XmlNode eachNode in paneStatusNodes[0].ChildNodes)
                {
                    if (eachNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPreviewPane"))
                    {
                        previewPaneVisibilityNode = eachNode.Attributes.GetNamedItem("Visibility");
                        previewPaneWidthNode = eachNode.Attributes.GetNamedItem("Width");
                        previewPaneDefaultWidthNode = eachNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                }

                // WindowState.ToString gives names such as Maximized, Normal or Minimized. The
                // loader maps anything other than Maximized to Normal, so a saved Minimized
                // reloads as Normal.
                windowStateNode.Value = WindowState.ToString();
                // Invariant culture always writes a dot as the decimal separator, matching the
                // invariant parse on load; 1024.5 is written as "1024.5" under every system
                // locale.
                windowWidthNode.Value = WindowWidth.ToString(CultureInfo.InvariantCulture);
                windowHeightNode.Value = WindowHeight.ToString(CultureInfo.InvariantCulture);
                windowTopNode.Value = WindowTop.ToString(CultureInfo.InvariantCulture);
                windowLeftNode.Value = WindowLeft.ToString(CultureInfo.InvariantCulture);

                // A missing CDtPreviewPane element leaves these nodes null and the assignment
                // throws. This method has no catch, so that exception reaches the caller without
                // being wrapped.
                previewPaneVisibilityNode.Value = PreviewPaneVisibility.ToString();
                previewPaneWidthNode.Value = PreviewPaneWidth.ToString(CultureInfo.InvariantCulture);
                previewPaneDefaultWidthNode.Value = PreviewPaneDefaultWidth.ToString(CultureInfo.InvariantCulture);
                // bool.ToString gives True or False, the exact text the loader compares against.
                searchFront.Value = IsSearchPin.ToString(CultureInfo.InvariantCulture);

                dxfAccess.SaveXmlFile(doc, i_xmlFilePath);
            }
            finally
            {
                //ログ：関数終了
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画面状態情報プロパティを設定する
        /// </summary>
        private void setMainWindowXmlDocumentProperties(XmlNode i_windowStateNode, XmlNode i_windowWidthNode, XmlNode i_windowHeightNode,
                                                        XmlNode i_windowTopNode, XmlNode i_windowLeftNode,
                                                        XmlNode i_previewPaneVisibilityNode, XmlNode i_previewPaneWidthNode, XmlNode i_previewPaneDefaultWidthNode,
                                                        XmlNode i_searchFront)
        {
            // The groups are applied in order, so a failure in a later group leaves the earlier
            // properties already changed on this object.
            if (i_windowStateNode != null)
            {
                // The match is exact and case-sensitive: only Maximized restores a maximized
                // window, and Minimized or any other text becomes Normal.
                if (i_windowStateNode.Value.Equals("Maximized"))
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    WindowState = WindowState.Normal;
                }
            }
            else
            {
                throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtSearchWindow data don't exist."));
            }
            if ((i_windowWidthNode != null) && (i_windowHeightNode != null))
            {
                // Invariant culture reads "1024.5" the same way on every machine. Text that is not
                // a number throws FormatException, which SetInitialNodeData wraps.
                WindowWidth = double.Parse(i_windowWidthNode.Value, CultureInfo.InvariantCulture);
                WindowHeight = double.Parse(i_windowHeightNode.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtSearchWindow data don't exist."));
            }

            if ((i_windowTopNode != null) && (i_windowLeftNode != null))
            {
                WindowTop = double.Parse(i_windowTopNode.Value, CultureInfo.InvariantCulture);
                WindowLeft = double.Parse(i_windowLeftNode.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtSearchWindow data don't exist."));
            }

            if (i_previewPaneVisibilityNode != null && i_previewPaneWidthNode != null && i_previewPaneDefaultWidthNode != null)
            {
                // Only the exact text Visible shows the pane; Collapsed or any other text becomes
                // Hidden.
                if (i_previewPaneVisibilityNode.Value.Equals("Visible"))
                {
                    PreviewPaneVisibility = Visibility.Visible;
                }
                else
                {
                    PreviewPaneVisibility = Visibility.Hidden;
                }
                PreviewPaneWidth = double.Parse(i_previewPaneWidthNode.Value, CultureInfo.InvariantCulture);
                PreviewPaneDefaultWidth = double.Parse(i_previewPaneDefaultWidthNode.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtPreviewPane data is inaccuracy."));
            }

            // A null node leaves IsSearchPin unchanged. Only the exact text True sets the pin, so
            // a lowercase true reads as false.
            if (i_searchFront != null)
            {
                if (i_searchFront.Value.Equals("True"))
                {
                    IsSearchPin = true;
                }
                else
                {
                    IsSearchPin = false;
                }
            }
        }

        /// <summary>
        /// XmlNode に含まれる子 Attribute Node 取得する
        /// </summary>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // Both callers pass the root element, whose Attributes collection is never null; the
            // lookup by name is case-sensitive.
            XmlNode node = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (node == null)
            {
                // XML定義異常
                throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}", i_rootNode.Name, i_attributeName));
            }
            return node;
        }
    }
}
