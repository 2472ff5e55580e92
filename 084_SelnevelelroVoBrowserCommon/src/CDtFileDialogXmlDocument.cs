/*
 * Reads the file dialog's saved layout from XML into properties inherited from
 * CDtWindowXmlDocumentBase. SetInitialNodeData overrides the base method. It requires Width and
 * Height on the root element and exactly one PaneStatus child, then hands that child to
 * setPaneStatusProperty. That method matches each pane element by its full name and copies
 * visibility, sizes and the file-list type. Any failure along the way, from file access to number
 * parsing, is logged and rethrown as CDtBrowserXmlLoadException, and properties assigned before
 * the failure keep their new values.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Xml;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// ファイルダイアログのXMLクラスです。
    /// </summary>
    public class CDtFileDialogXmlDocument : CDtWindowXmlDocumentBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileDialogXmlDocument()
        {
        }
        #endregion

        #region Public Method

        /// <summary>
        /// 初期化用XMLドキュメント取り込み
        /// </summary>
        /// <param name="i_path">パス</param>
        public override void SetInitialNodeData(string i_path)
        {
            try
            {
                // The end entry is logged in the finally block, so it is written whether parsing
                // succeeds or throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                XmlDocument resultXmlDoc = new XmlDocument();
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                // LoadXmlFile fills resultXmlDoc through the ref parameter; it must run before the
                // root element is read.
                xmlAccess.LoadXmlFile(ref resultXmlDoc, i_path);

                //rootノードを取得します。
                XmlElement rootElement = resultXmlDoc.DocumentElement;

                if (rootElement == null)
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtFileDialog data don't exist."));
                }

                // getAttributeNode throws FormatException naming the root element and the missing
                // attribute, which the catch below rewraps.
                XmlNode widthNode = getAttributeNode(rootElement, "Width");
                XmlNode heightNode = getAttributeNode(rootElement, "Height");

                if ((widthNode != null) && (heightNode != null))
                {
                    // Parsed with the invariant culture, so "1024.5" reads as 1024.5 whatever the
                    // user's locale; a non-numeric value such as "abc" throws FormatException.
                    this.WindowWidth = double.Parse(widthNode.Value, CultureInfo.InvariantCulture);
                    this.WindowHeight = double.Parse(heightNode.Value, CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtFileDialog data don't exist."));
                }

                // SelectNodes with a bare name looks only at direct children of the root. Nested
                // PaneStatus elements are not counted, and zero or several direct ones are
                // rejected.
                XmlNodeList children = rootElement.SelectNodes("PaneStatus");
                if (children.Count.Equals(1))
                {
                    this.setPaneStatusProperty(children);
                }
                else
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "PaneStatus data don't exist."));
                }
            }
            catch (Exception ex)
            {
                // Every exception type ends up here and leaves as CDtBrowserXmlLoadException, with
                // the original kept as inner exception.
                CDtDefines.Logger.LogErrorException(ex);

                throw new CDtBrowserXmlLoadException(AppResource.X01_007, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// PaneStatus属性取得
        /// </summary>
        /// <param name="i_paneStatusNodes">ペインステータスノード</param>
        private void setPaneStatusProperty(XmlNodeList i_paneStatusNodes)
        {
            // ナビペイン、ファイルリスト開閉情報はタグが別れているので、合わせて加工する
            foreach (XmlNode viewNode in i_paneStatusNodes[0].ChildNodes)
            {
                // Pane elements are recognised by exact, case-sensitive full element names, and
                // any other child is skipped. A pane that is absent leaves its properties at
                // whatever value they already held, and a repeated one overwrites the earlier
                // values.
                if (viewNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtNavigationPane"))
                {
                    XmlNode visibility = viewNode.Attributes.GetNamedItem("Visibility");
                    XmlNode nowWidth = viewNode.Attributes.GetNamedItem("Width");
                    XmlNode value = viewNode.Attributes.GetNamedItem("DefaultWidth");

                    // Visibility and Width are the attributes required for this pane; DefaultWidth
                    // is read alongside them.
                    if ((visibility != null) && (nowWidth != null))
                    {
                        // Only the exact text "Visible" maps to Visibility.Visible; any other
                        // value, for example "Collapsed" or "visible", becomes Visibility.Hidden.
                        if (visibility.Value.Equals("Visible"))
                        {
                            this.NavigationPaneVisibility = Visibility.Visible;
                        }
                        else
                        {
                            this.NavigationPaneVisibility = Visibility.Hidden;
                        }

                        this.NavigationPaneWidth = double.Parse(nowWidth.Value, CultureInfo.InvariantCulture);
                        this.NavigationPaneDefaultWidth = double.Parse(value.Value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw new FormatException(
                            string.Format(
                                Thread.CurrentThread.CurrentCulture,
                                AppResource.X01_006,
                                "CDtNavigationPane data is inaccuracy."));
                    }
                }
                else if (viewNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtFileListViewPane"))
                {
                    // The file-list type is copied as raw text, with no check of its value.
                    XmlNode value = viewNode.Attributes.GetNamedItem("Type");

                    if (value != null)
                    {
                        this.FileListType = value.Value;
                    }
                    else
                    {
                        throw new FormatException(
                            string.Format(
                                Thread.CurrentThread.CurrentCulture,
                                AppResource.X01_006,
                                "CDtFileListViewPane data is inaccuracy."));
                    }
                }
                else if (viewNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPropertyPane"))
                {
                    XmlNode nowHeight = viewNode.Attributes.GetNamedItem("Height");
                    XmlNode defaultHeight = viewNode.Attributes.GetNamedItem("DefaultHeight");
                    XmlNode visibility = viewNode.Attributes.GetNamedItem("Visibility");

                    // Visibility and Height must both be present. The same exact "Visible" match
                    // as for the navigation pane decides between Visible and Hidden.
                    if (visibility != null && nowHeight != null)
                    {
                        // 開きたかどうかを設定
                        if (visibility.Value.Equals("Visible"))
                        {
                            this.PropertyPaneVisibility = Visibility.Visible;
                        }
                        else
                        {
                            this.PropertyPaneVisibility = Visibility.Hidden;
                        }

                        // Heights use the invariant culture like the window size, so a file
                        // written under any locale parses the same way.
                        this.PropertyPaneHeight = double.Parse(nowHeight.Value, CultureInfo.InvariantCulture);
                        this.PropertyPaneDefaultHeight = double.Parse(defaultHeight.Value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw new FormatException(
                            string.Format(
                                Thread.CurrentThread.CurrentCulture,
                                AppResource.X01_006,
                                "CDtPropertyPane data is inaccuracy."));
                    }
                }
            }
        }

        /// <summary>
        /// 指定タグの属性取得
        /// </summary>
        /// <param name="i_rootNode">ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>指定タグの属性情報</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // Returns the attribute node rather than its text; a missing attribute becomes
            // FormatException with the node and attribute names filled into X01_003.
            XmlNode retNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);
            if (retNode == null)
            {
                throw new FormatException(
                    string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        AppResource.X01_003,
                        i_rootNode.Name,
                        i_attributeName));
            }
            else
            {
                return retNode;
            }
        }
        #endregion

    }
}
