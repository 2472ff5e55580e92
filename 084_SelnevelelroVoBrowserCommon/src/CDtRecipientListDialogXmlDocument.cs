/*
 * Stores the recipient list dialog's size and position as Width, Hight, Top and Left attributes on
 * one root element, and restores them. The constructor seeds all four properties with -1.
 * SetInitialNodeData replaces them from a file through
 * setRecipientListDialogXmlDocumentProperties, and SaveRecipientListDialogXmlDocument writes the
 * current values into a freshly built document. Load failures of any kind are logged and rethrown
 * as CDtBrowserXmlLoadException, while save failures reach the caller as they are.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System.Printing;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Xml;
    using System.Windows;

    /// <summary>
    /// 返送先一覧ダイアログのXMLクラスです。
    /// </summary>
    public class CDtRecipientListDialogXmlDocument
    {
        #region Const
        /// <summary>
        /// 属性名：Top
        /// </summary>
        private readonly string XML_ATTRIBUTE_TOP = "Top";

        /// <summary>
        /// 属性名：Left
        /// </summary>
        private readonly string XML_ATTRIBUTE_LEFT = "Left";

        /// <summary>
        /// 属性名：Width
        /// </summary>
        private readonly string XML_ATTRIBUTE_WIDTH = "Width";

        /// <summary>
        /// 属性名：Hight
        /// </summary>
        private readonly string XML_ATTRIBUTE_HIGHT = "Hight";

        /// <summary>
        /// 初期値
        /// </summary>
        private readonly double DEFAULT_VALUE = -1;
        #endregion // Const

        #region Property

        /// <summary>
        /// 横幅
        /// </summary>
        public double WindowWidth { get; set; }

        /// <summary>
        /// 高さ
        /// </summary>
        public double WindowHeight { get; set; }

        /// <summary>
        /// 上座標
        /// </summary>
        public double WindowTop { get; set; }

        /// <summary>
        /// 左座標
        /// </summary>
        public double WindowLeft { get; set; }

        #endregion // Property

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecipientListDialogXmlDocument()
        {
            // Until a load succeeds, every property reads -1. A load that fails partway leaves the
            // values parsed before the failure set and the rest unchanged.
            this.WindowWidth = DEFAULT_VALUE;
            this.WindowHeight = DEFAULT_VALUE;
            this.WindowTop = DEFAULT_VALUE;
            this.WindowLeft = DEFAULT_VALUE;
        }
        #endregion // コンストラクタ
        #region Public Method

        /// <summary>
        /// 初期化用XMLドキュメント取り込み
        /// </summary>
        /// <param name="i_path">パス</param>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                XmlDocument resultXmlDoc = new XmlDocument();

                // Loads through LoadXmlFileWithoutMessageShowing rather than LoadXmlFile; its
                // exceptions are wrapped below like any other failure.
                xmlAccess.LoadXmlFileWithoutMessageShowing(ref resultXmlDoc, i_path);

                //rootノードを取得します。
                XmlElement rootElement = resultXmlDoc.DocumentElement;

                if (rootElement == null)
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtRecipientListDialog data don't exist."));
                }

                // All four attributes are looked up before any property changes. A missing one
                // throws FormatException naming the element and attribute, and the properties keep
                // their values.
                XmlNode width = getAttributeNode(rootElement, XML_ATTRIBUTE_WIDTH);
                XmlNode hight = getAttributeNode(rootElement, XML_ATTRIBUTE_HIGHT);
                XmlNode top = getAttributeNode(rootElement, XML_ATTRIBUTE_TOP);
                XmlNode left = getAttributeNode(rootElement, XML_ATTRIBUTE_LEFT);

                this.setRecipientListDialogXmlDocumentProperties(width, hight, top, left);
            }
            catch (Exception ex)
            {
                // Every exception type is logged and rethrown as CDtBrowserXmlLoadException, with
                // the original as inner exception.
                CDtDefines.Logger.LogErrorException(ex);

                throw new CDtBrowserXmlLoadException(AppResource.X01_007, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 返送先一覧ダイアログのXMLドキュメント保存
        /// </summary>
        /// <param name="i_xmlFilePath">設定ファイルパス</param>
        public void SaveRecipientListDialogXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                XmlDocument xmlDoc = new XmlDocument();

                // The root element name is fixed here, and loading does not check it, so only the
                // attributes matter when the file is read back.
                XmlNode root = xmlDoc.CreateElement("Selnevel.elroVo.Browser.View.CDtRecipientListDialog");
                xmlDoc.AppendChild(root);

                // The attribute is attached with SetNamedItem before its Value is set. Because the
                // same XmlNode object is attached, the value assigned next is what gets written: a
                // WindowWidth of 800 becomes Width "800".
                XmlNode width = xmlDoc.CreateAttribute(this.XML_ATTRIBUTE_WIDTH);
                root.Attributes.SetNamedItem(width);
                width.Value = this.WindowWidth.ToString(CultureInfo.InvariantCulture);

                XmlNode hight = xmlDoc.CreateAttribute(this.XML_ATTRIBUTE_HIGHT);
                root.Attributes.SetNamedItem(hight);
                hight.Value = this.WindowHeight.ToString(CultureInfo.InvariantCulture);

                // Attributes are written in the order Width, Hight, Left, Top; loading finds them
                // by name, so the order has no effect on reading.
                XmlNode left = xmlDoc.CreateAttribute(this.XML_ATTRIBUTE_LEFT);
                root.Attributes.SetNamedItem(left);
                left.Value = this.WindowLeft.ToString(CultureInfo.InvariantCulture);

                XmlNode top = xmlDoc.CreateAttribute(this.XML_ATTRIBUTE_TOP);
                root.Attributes.SetNamedItem(top);
                top.Value = this.WindowTop.ToString(CultureInfo.InvariantCulture);

                // There is no catch on this path, so a failure in SaveXmlFile propagates unwrapped
                // after the end entry is logged.
                xmlAccess.SaveXmlFile(xmlDoc, i_xmlFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// WindowXMLのドキュメントプロパティ値分解と設定
        /// </summary>
        /// <param name="i_windowWidthNode">ウィンドウ幅</param>
        /// <param name="i_windowHeightNode">ウィンドウ高さ</param>
        /// <param name="i_windowTopNode">ウィンドウ位置(上)</param>
        /// <param name="i_windowLeftNode">ウィンドウ位置(左)</param>
        private void setRecipientListDialogXmlDocumentProperties(XmlNode i_windowWidthNode, XmlNode i_windowHeightNode, XmlNode i_windowTopNode, XmlNode i_windowLeftNode)
        {
            // Width and Height are parsed first, then Top and Left. If Top is "abc", Width and
            // Height already hold their new values when FormatException leaves, while "640" would
            // read as 640.0.
            if (i_windowWidthNode != null && i_windowHeightNode != null)
            {
                this.WindowWidth = double.Parse(i_windowWidthNode.Value, CultureInfo.InvariantCulture);
                this.WindowHeight = double.Parse(i_windowHeightNode.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(
                                            Thread.CurrentThread.CurrentCulture,
                                            AppResource.X01_006,
                                            "CDtRecipientListDialog data don't exist."));
            }

            if (i_windowTopNode != null && i_windowLeftNode != null)
            {
                // Invariant-culture parsing matches the invariant ToString used on save, so a
                // value written as "-1" or "120.5" reads back unchanged.
                this.WindowTop = double.Parse(i_windowTopNode.Value, CultureInfo.InvariantCulture);
                this.WindowLeft = double.Parse(i_windowLeftNode.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(
                                            Thread.CurrentThread.CurrentCulture,
                                            AppResource.X01_006,
                                            "CDtRecipientListDialog data don't exist."));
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
            // Returns the attribute node itself; a missing attribute becomes FormatException with
            // the node and attribute names filled into X01_003, which the load method rewraps.
            XmlNode retNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (retNode == null)
            {
                throw new FormatException(string.Format(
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
