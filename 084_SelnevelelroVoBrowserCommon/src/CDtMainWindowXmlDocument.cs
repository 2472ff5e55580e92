/*
 * Loads and saves the main window layout as XML: window state, size and position come from
 * attributes on the root element, and per-pane settings come from the children of a single
 * PaneStatus element, each named after a pane type. SetInitialNodeData opens a file, collects the
 * attribute nodes and hands them to setMainWindowXmlDocumentProperties, which checks that each one
 * is present and parses it into the base class properties and OutputBarVerticalOffset.
 * SaveWindowXmlDocument works the other way. It reuses the existing file, or the neutral default
 * file when none exists, as a template, overwrites the same attribute values from the current
 * properties and writes the result to the target path. Numbers are written and parsed with the
 * invariant culture, so a file saved under one locale reads back identically under another.
 */
using System.Globalization;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common {
    /// <summary>
    /// メインウインドウ XML ドキュメント実装クラス
    /// </summary>
    public class CDtMainWindowXmlDocument : CDtWindowXmlDocumentBase {
        /// <summary>
        /// OutputBar 垂直位置の取得を行います。
        /// </summary>
        /// <returns>
        /// OutputBar 垂直位置
        /// </returns>
        public double OutputBarVerticalOffset { get; set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtMainWindowXmlDocument() {
        }

        #region CDtWindowXmlDocumentBase から継承したメソッド

        /// <summary>
        /// ウインドウに関する各プロパティに設定値を読込みます
        /// </summary>
        /// <param name="i_path">XMLファイルパス</param>
        public override void SetInitialNodeData(string i_path) {
            // Every exception thrown in this block is logged and rethrown as
            // CDtBrowserXmlLoadException with the original as the inner exception. This includes
            // the FormatExceptions raised by validation and by double.Parse in
            // setMainWindowXmlDocumentProperties.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);
                CDtXmlFileAccess sdk = new CDtXmlFileAccess();
                XmlDocument xmlDoc = new XmlDocument();

                // This is the loader variant that shows no message; any exception it raises is
                // wrapped by the catch below like the rest.
                sdk.LoadXmlFileWithoutMessageShowing(ref xmlDoc, i_path);

                var rootNode = xmlDoc.DocumentElement;

                // A document without a root element is rejected before any attribute is looked up.
                if (rootNode == null) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist."));
                }

                // getAttributeNode throws a FormatException naming the tag and attribute when any
                // of these five root attributes is missing. These nodes therefore never reach
                // setMainWindowXmlDocumentProperties as null from this path.
                var windowStateNode = getAttributeNode(rootNode, "WindowState");
                var windowWidthNode = getAttributeNode(rootNode, "Width");
                var windowHeightNode = getAttributeNode(rootNode, "Height");
                var windowTopNode = getAttributeNode(rootNode, "Top");
                var windowLeftNode = getAttributeNode(rootNode, "Left");

                // SelectNodes with a bare name matches only direct children of the root. Exactly
                // one PaneStatus is required, so both a missing section and a duplicated one are
                // rejected.
                var paneStatusGetNode = rootNode.SelectNodes("PaneStatus");

                if (paneStatusGetNode.Count != 1) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist."));
                }

                // Each pane node starts as null. If a pane element or one of its attributes is
                // absent, GetNamedItem or the loop leaves it null, and
                // setMainWindowXmlDocumentProperties then throws a pane-specific FormatException.
                XmlNode navigationPaneVisibilityNode = null;
                XmlNode navigationPaneWidthNode = null;
                XmlNode navigationPaneDefaultWidthNode = null;

                XmlNode previewPaneVisibilityNode = null;
                XmlNode previewPaneWidthNode = null;
                XmlNode previewPaneDefaultWidthNode = null;

                XmlNode propertyPaneVisibilityNode = null;
                XmlNode propertyPaneHeightNode = null;
                XmlNode propertyPaneDefaultHeightNode = null;

                XmlNode outputDisplayTypeNode = null;
                XmlNode outputBarVerticalOffsetNode = null;
                XmlNode outputBarVisibilityNode = null;

                XmlNode fileListTypeNode = null;

                // Children are matched by full element name, and unrecognised children are
                // ignored. Non-element children such as comments or whitespace never match a name,
                // so their null Attributes is never touched. If a pane element appears twice, the
                // later one wins because its lookups overwrite the earlier ones.
                foreach (XmlNode paneStatusSmallGetNode in paneStatusGetNode[0].ChildNodes) {
                    if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtNavigationPane")) {
                        navigationPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                        navigationPaneWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Width");
                        navigationPaneDefaultWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtFileListViewPane")) {
                        // The file list pane contributes only its Type attribute; it has no
                        // visibility or size.
                        fileListTypeNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Type");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPreviewPane")) {
                        previewPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                        previewPaneWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Width");
                        previewPaneDefaultWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPropertyPane")) {
                        propertyPaneHeightNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Height");
                        propertyPaneDefaultHeightNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultHeight");
                        propertyPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtOutputBar")) {
                        outputBarVerticalOffsetNode = paneStatusSmallGetNode.Attributes.GetNamedItem("VerticalOffset");
                        outputDisplayTypeNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DisplayType");
                        outputBarVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                    }
                }

                // Arguments are matched by position, so their order must follow the parameter list
                // exactly. The property pane's Height and DefaultHeight nodes go into the
                // parameters named for the detail search pane.
                setMainWindowXmlDocumentProperties(windowStateNode, windowWidthNode, windowHeightNode, windowTopNode, windowLeftNode, navigationPaneVisibilityNode, navigationPaneWidthNode, navigationPaneDefaultWidthNode, previewPaneVisibilityNode, previewPaneWidthNode, previewPaneDefaultWidthNode, propertyPaneVisibilityNode, propertyPaneHeightNode, propertyPaneDefaultHeightNode, outputDisplayTypeNode, outputBarVerticalOffsetNode, outputBarVisibilityNode, fileListTypeNode);

            }
            catch (System.Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                // The wrapping means callers see a single exception type for every load failure,
                // with the cause kept as InnerException.
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally {
                // Runs on both success and failure, so every start entry in the log has a matching
                // end entry.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);
            }
        }

        /// <summary>
        /// ウインドウに関する各プロパティに設定値を保存します
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        public override void SaveWindowXmlDocument(string i_xmlFilePath) {
            // Unlike SetInitialNodeData there is no catch here, so exceptions reach the caller
            // unwrapped; the finally block still logs the end of the call.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowXmlDocument"), null, null);

                CDtXmlFileAccess sdk = new CDtXmlFileAccess();
                XmlDocument xmlDoc = new XmlDocument();

                // The existing file serves as the template, so any content it holds besides the
                // attributes overwritten below is written back unchanged.
                if (System.IO.File.Exists(i_xmlFilePath)) {
                    sdk.LoadXmlFileWithoutMessageShowing(ref xmlDoc, i_xmlFilePath);
                }
                else {
                    //ファイルが存在していない場合はデフォルトを取得し後で上書き処理をする
                    string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultMainWindow.xml";
                    // On a first save the default template is read and then saved under
                    // i_xmlFilePath, which creates the user file from the defaults plus the
                    // current property values.
                    sdk.LoadXmlFileWithoutMessageShowing(ref xmlDoc, defaultFilePath);
                }

                var rootNode = xmlDoc.DocumentElement;

                if (rootNode == null) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist."));
                }

                // The same lookups as on load are repeated here to obtain the attribute nodes to
                // overwrite in place. A template missing one of these root attributes makes
                // getAttributeNode throw a FormatException.
                var windowStateNode = getAttributeNode(rootNode, "WindowState");
                var windowWidthNode = getAttributeNode(rootNode, "Width");
                var windowHeightNode = getAttributeNode(rootNode, "Height");
                var windowTopNode = getAttributeNode(rootNode, "Top");
                var windowLeftNode = getAttributeNode(rootNode, "Left");

                var paneStatusGetNode = rootNode.SelectNodes("PaneStatus");

                if (paneStatusGetNode.Count != 1) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PaneStatus data don't exist."));
                }

                XmlNode navigationPaneVisibilityNode = null;
                XmlNode navigationPaneWidthNode = null;
                XmlNode navigationPaneDefaultWidthNode = null;

                XmlNode previewPaneVisibilityNode = null;
                XmlNode previewPaneWidthNode = null;
                XmlNode previewPaneDefaultWidthNode = null;

                XmlNode propertyPaneVisibilityNode = null;
                XmlNode propertyPaneHeightNode = null;
                XmlNode propertyPaneDefaultHeightNode = null;

                XmlNode outputDisplayTypeNode = null;
                XmlNode outputBarVerticalOffsetNode = null;
                XmlNode outputBarVisibilityNode = null;

                XmlNode fileListTypeNode = null;

                // Pane children are matched exactly as in SetInitialNodeData, with the same rule
                // that a later duplicate overrides an earlier one.
                foreach (XmlNode paneStatusSmallGetNode in paneStatusGetNode[0].ChildNodes) {
                    if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtNavigationPane")) {
                        navigationPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                        navigationPaneWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Width");
                        navigationPaneDefaultWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtFileListViewPane")) {
                        fileListTypeNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Type");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPreviewPane")) {
                        previewPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                        previewPaneWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Width");
                        previewPaneDefaultWidthNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultWidth");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtPropertyPane")) {
                        propertyPaneHeightNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Height");
                        propertyPaneDefaultHeightNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DefaultHeight");
                        propertyPaneVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                    }
                    else if (paneStatusSmallGetNode.Name.Equals("Selnevel.elroVo.Browser.View.CDtOutputBar")) {
                        outputBarVerticalOffsetNode = paneStatusSmallGetNode.Attributes.GetNamedItem("VerticalOffset");
                        outputDisplayTypeNode = paneStatusSmallGetNode.Attributes.GetNamedItem("DisplayType");
                        outputBarVisibilityNode = paneStatusSmallGetNode.Attributes.GetNamedItem("Visibility");
                    }
                }

                // These assignments use the collected nodes without null checks. A template
                // lacking a pane element or attribute therefore throws NullReferenceException
                // before SaveXmlFile runs, and nothing is written. WindowState.ToString gives the
                // enum name, such as "Maximized", which is what the load path compares against.
                windowStateNode.Value = WindowState.ToString();
                // The invariant culture writes 1024.5 as "1024.5" rather than "1024,5", which
                // matches the invariant double.Parse on load.
                windowWidthNode.Value = WindowWidth.ToString(CultureInfo.InvariantCulture);
                windowHeightNode.Value = WindowHeight.ToString(CultureInfo.InvariantCulture);
                windowTopNode.Value = WindowTop.ToString(CultureInfo.InvariantCulture);
                windowLeftNode.Value = WindowLeft.ToString(CultureInfo.InvariantCulture);

                // Visibility.ToString yields "Visible", "Hidden" or "Collapsed". Load maps
                // anything other than "Visible" to Hidden, so a pane saved as Collapsed comes back
                // as Hidden.
                navigationPaneVisibilityNode.Value = NavigationPaneVisibility.ToString();
                navigationPaneWidthNode.Value = NavigationPaneWidth.ToString(CultureInfo.InvariantCulture);
                navigationPaneDefaultWidthNode.Value = NavigationPaneDefaultWidth.ToString(CultureInfo.InvariantCulture);

                previewPaneVisibilityNode.Value = PreviewPaneVisibility.ToString();
                previewPaneWidthNode.Value = PreviewPaneWidth.ToString(CultureInfo.InvariantCulture);
                previewPaneDefaultWidthNode.Value = PreviewPaneDefaultWidth.ToString(CultureInfo.InvariantCulture);

                propertyPaneVisibilityNode.Value = PropertyPaneVisibility.ToString();
                propertyPaneHeightNode.Value = PropertyPaneHeight.ToString(CultureInfo.InvariantCulture);
                propertyPaneDefaultHeightNode.Value = PropertyPaneDefaultHeight.ToString(CultureInfo.InvariantCulture);

                // The enum name written here ("Large" or "Small") is the text that
                // setMainWindowXmlDocumentProperties compares against on load.
                outputDisplayTypeNode.Value = OutputBarDisplayType.ToString();
                outputBarVisibilityNode.Value = OutputBarVisibility.ToString();
                outputBarVerticalOffsetNode.Value = OutputBarVerticalOffset.ToString(CultureInfo.InvariantCulture);

                // FileListType holds the raw Type string taken from the file on load, so it is
                // written back unchanged.
                fileListTypeNode.Value = FileListType.ToString(CultureInfo.InvariantCulture);

                // The result always goes to i_xmlFilePath, even when the default file was used as
                // the template.
                sdk.SaveXmlFile(xmlDoc, i_xmlFilePath);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowXmlDocument"), null, null);
            }
        }

        #endregion

        /// <summary>
        /// メインウインドウ XMLドキュメント の各プロパティをセットします。
        /// </summary>
        /// <param name="i_windowStateNode">ウィンドウステート 取得を行います。</param>
        /// <param name="i_windowWidthNode">ウィンドウ幅 取得を行います。</param>
        /// <param name="i_windowHeightNode">ウィンドウ高さ 取得を行います。</param>
        /// <param name="i_windowTopNode">ウィンドウ縦位置 取得を行います。</param>
        /// <param name="i_windowLeftNode">ウィンドウ横位置 取得を行います。</param>
        /// <param name="i_navigationPaneVisibilityNode">ナビゲーションペイン Visibility 取得を行います。</param>
        /// <param name="i_navigationPaneWidthNode">ナビゲーションペイン 幅 取得を行います。</param>
        /// <param name="i_navigationPaneDefaultWidthNode">ナビゲーションペイン デフォルト幅 取得を行います。</param>
        /// <param name="i_previewPaneVisibilityNode">プレビューペイン Visibility 取得を行います。</param>
        /// <param name="i_previewPaneWidthNode">プレビューペイン 幅 取得を行います。</param>
        /// <param name="i_previewPaneDefaultWidthNode">プレビューペイン デフォルト幅 取得を行います。</param>
        /// <param name="i_propertyPaneVisibilityNode">プロパティペイン Visibility 取得を行います。</param>
        /// <param name="i_propertyDetailSearchPaneHeightNode">プロパティ／検索 中身 高さ</param>
        /// <param name="i_propertyDetailSearchPaneDefaultHeightNode">プロパティ／検索 中身 デフォルト高さ</param>
        /// <param name="i_outputBarDisplayTypeNode">出力ビュー 表示タイプ 取得を行います。</param>
        /// <param name="i_outputBarVerticalOffsetNode">出力ビュー 垂直オフセット 取得を行います。</param>
        /// <param name="i_outputBarVisibilityNode">出力ビュー Visibility</param>
        /// <param name="i_fileListTypeNode">ファイルリスト タイプ 取得を行います。</param>
        private void setMainWindowXmlDocumentProperties(XmlNode i_windowStateNode, XmlNode i_windowWidthNode, XmlNode i_windowHeightNode, XmlNode i_windowTopNode, XmlNode i_windowLeftNode, XmlNode i_navigationPaneVisibilityNode, XmlNode i_navigationPaneWidthNode, XmlNode i_navigationPaneDefaultWidthNode, XmlNode i_previewPaneVisibilityNode, XmlNode i_previewPaneWidthNode, XmlNode i_previewPaneDefaultWidthNode, XmlNode i_propertyPaneVisibilityNode, XmlNode i_propertyDetailSearchPaneHeightNode, XmlNode i_propertyDetailSearchPaneDefaultHeightNode, XmlNode i_outputBarDisplayTypeNode, XmlNode i_outputBarVerticalOffsetNode, XmlNode i_outputBarVisibilityNode, XmlNode i_fileListTypeNode) {

            #region WindowState

            // Only the exact, case-sensitive text "Maximized" restores a maximized window.
            // "Minimized", "maximized" or any other value becomes Normal, so a restored window
            // never starts minimized.
            if (i_windowStateNode != null) {
                if (i_windowStateNode.Value.Equals("Maximized")) {
                    WindowState = System.Windows.WindowState.Maximized;
                }
                else {
                    WindowState = System.Windows.WindowState.Normal;
                }
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist."));
            }

            #endregion

            #region Window Size

            // Width and height must both be present. They are parsed with the invariant culture,
            // so "800.5" is accepted, while "800,5" or an empty value throws a FormatException
            // that the caller wraps.
            if (i_windowWidthNode != null && i_windowHeightNode != null) {
                WindowWidth = double.Parse(i_windowWidthNode.Value, CultureInfo.InvariantCulture);
                WindowHeight = double.Parse(i_windowHeightNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist."));
            }

            #endregion

            #region Window Position

            // Top and Left follow the same rules as the size. Negative values parse normally and
            // are stored as given.
            if (i_windowTopNode != null && i_windowLeftNode != null) {
                WindowTop = double.Parse(i_windowTopNode.Value, CultureInfo.InvariantCulture);
                WindowLeft = double.Parse(i_windowLeftNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtMainWindow data don't exist."));
            }

            #endregion

            #region Pane Status

            // All three navigation pane attributes are required. A Visibility of "Visible" gives
            // Visible; any other text, including "Collapsed", gives Hidden.
            if (i_navigationPaneVisibilityNode != null && i_navigationPaneWidthNode != null && i_navigationPaneDefaultWidthNode != null) {
                if (i_navigationPaneVisibilityNode.Value.Equals("Visible")) {
                    NavigationPaneVisibility = System.Windows.Visibility.Visible;
                }
                else {
                    NavigationPaneVisibility = System.Windows.Visibility.Hidden;
                }
                NavigationPaneWidth = double.Parse(i_navigationPaneWidthNode.Value, CultureInfo.InvariantCulture);
                NavigationPaneDefaultWidth = double.Parse(i_navigationPaneDefaultWidthNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtNavigationPane data is inaccuracy."));
            }

            // The preview pane follows the same rules as the navigation pane, with its own error
            // message when any of its three attributes is missing.
            if (i_previewPaneVisibilityNode != null && i_previewPaneWidthNode != null && i_previewPaneDefaultWidthNode != null) {
                if (i_previewPaneVisibilityNode.Value.Equals("Visible")) {
                    PreviewPaneVisibility = System.Windows.Visibility.Visible;
                }
                else {
                    PreviewPaneVisibility = System.Windows.Visibility.Hidden;
                }
                PreviewPaneWidth = double.Parse(i_previewPaneWidthNode.Value, CultureInfo.InvariantCulture);
                PreviewPaneDefaultWidth = double.Parse(i_previewPaneDefaultWidthNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtPreviewPane data is inaccuracy."));
            }

            // For the property pane, "Visible" and "Hidden" map directly, and any other text also
            // falls through to Hidden. The last two branches therefore have the same effect.
            if (i_propertyPaneVisibilityNode != null && i_propertyDetailSearchPaneHeightNode != null && i_propertyDetailSearchPaneDefaultHeightNode != null) {
                if (i_propertyPaneVisibilityNode.Value.Equals("Visible")) {
                    this.PropertyPaneVisibility = System.Windows.Visibility.Visible;
                }
                else if (i_propertyPaneVisibilityNode.Value.Equals("Hidden")) {
                    this.PropertyPaneVisibility = System.Windows.Visibility.Hidden;
                }
                else {
                    this.PropertyPaneVisibility = System.Windows.Visibility.Hidden;
                }

                this.PropertyPaneHeight = double.Parse(i_propertyDetailSearchPaneHeightNode.Value, CultureInfo.InvariantCulture);
                this.PropertyPaneDefaultHeight = double.Parse(i_propertyDetailSearchPaneDefaultHeightNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtPropertyPane/CDtDetailSearchPane data is inaccuracy."));
            }

            // DisplayType is compared with the enum names, and unrecognised text falls back to
            // Large. VerticalOffset must parse as an invariant-culture double.
            if (i_outputBarDisplayTypeNode != null && i_outputBarVerticalOffsetNode != null) {
                if (i_outputBarDisplayTypeNode.Value.Equals(DtOutputDisplayType.Large.ToString())) {
                    OutputBarDisplayType = DtOutputDisplayType.Large;
                }
                else if (i_outputBarDisplayTypeNode.Value.Equals(DtOutputDisplayType.Small.ToString())) {
                    OutputBarDisplayType = DtOutputDisplayType.Small;
                }
                else {
                    OutputBarDisplayType = DtOutputDisplayType.Large;
                }
                this.OutputBarVerticalOffset = double.Parse(i_outputBarVerticalOffsetNode.Value, CultureInfo.InvariantCulture);
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtOutputBar data is inaccuracy."));
            }
            // OutputBar visibility is checked on its own, so a missing attribute gets a distinct
            // message. Unlike the other panes, unknown text here defaults to Visible rather than
            // Hidden.
            if (i_outputBarVisibilityNode != null) {
                    if (i_outputBarVisibilityNode.Value.Equals("Visible")) {
                    OutputBarVisibility = System.Windows.Visibility.Visible;
                }
                else if (i_outputBarVisibilityNode.Value.Equals("Hidden")) {
                    OutputBarVisibility = System.Windows.Visibility.Hidden;
                }
                else {
                    OutputBarVisibility = System.Windows.Visibility.Visible;
                }
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtOutputBar Visibility data is inaccuracy."));
            }

            // The Type value is stored as-is with no further check, so even an empty string is
            // accepted.
            if (i_fileListTypeNode != null) {
                FileListType = i_fileListTypeNode.Value;
            }
            else {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "CDtFileListViewPane data is inaccuracy."));
            }

            #endregion

        }

        /// <summary>
        /// XMLノードデータの指定の属性データを取得します。
        /// </summary>
        /// <param name="i_rootNode">XMLノードデータ</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>指定の属性データ</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode,
                                            string i_attributeName) {
            // For an element node Attributes is never null. GetNamedItem returns null when the
            // attribute is absent, and that case is turned into a FormatException naming both the
            // tag and the attribute.
            XmlNode attributeNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);
            if (attributeNode == null) {
                throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}", i_rootNode.Name, i_attributeName));
            }

            return attributeNode;
        }
    }
}
