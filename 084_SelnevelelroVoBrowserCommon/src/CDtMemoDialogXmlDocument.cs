/*
 * Round-trips the memo dialog's position and pin flag through a small XML file whose root element
 * carries Top, Left and IsPin attributes. SetInitialNodeData loads a file and, through
 * setMainDialogXmlDocumentProperties, parses the three attributes into DialogTop, DialogLeft and
 * DialogIsPin. SetDefaultInitialNodeData puts fixed values in them instead, and
 * SaveMemoDialogXmlDocument writes the current properties into a new document. Numbers use the
 * invariant culture in both directions, so a file written under one locale reads back under
 * another.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// メモダイアログのXMLクラスです。
    /// </summary>
    public class CDtMemoDialogXmlDocument
    {
        #region Defines

        /// <summary>
        /// xml-タグ
        /// </summary>
        private const string XML_NODE_ROOT = "Selnevel.elroVo.Browser.View.CDtMemoDialog";

        /// <summary>
        /// 属性名：Top
        /// </summary>
        private const string XML_ATTRIBUTE_TOP = "Top";

        /// <summary>
        /// 属性名：Left
        /// </summary>
        private const string XML_ATTRIBUTE_LEFT = "Left";

        /// <summary>
        /// 属性名：IsPin
        /// </summary>
        private const string XML_ATTRIBUTE_IS_PIN = "IsPin";
        #endregion

        #region Proeperty
        /// <summary>
        /// Dialog表示位置上
        /// </summary>
        public double DialogTop { get; set; }

        /// <summary>
        /// Dialog表示位置左
        /// </summary>
        public double DialogLeft { get; set; }

        /// <summary>
        /// Dialog維持フラグ
        /// </summary>
        public bool DialogIsPin { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMemoDialogXmlDocument()
        {
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 初期化用XMLドキュメント取り込み
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <exception cref="CDtBrowserXmlLoadException">XML設定ファイルの読込みに失敗した場合。</exception>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                // The method name comes from reflection; start and end logging sit in try/finally,
                // so both entries are written even when loading throws.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                XmlDocument resultXmlDoc = new XmlDocument();
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                xmlAccess.LoadXmlFile(ref resultXmlDoc, i_path);

                //rootノードを取得します。
                XmlNode rootNode = resultXmlDoc.DocumentElement;

                // Loading does not check the root element's name, only that a root exists; the
                // three attributes are checked next.
                if (rootNode == null)
                {
                    throw new FormatException(
                        string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            AppResource.X01_006,
                            "CDtMemoDialog data don't exist."));
                }

                this.setMainDialogXmlDocumentProperties(rootNode);
            }
            catch (Exception ex)
            {
                // Any failure, including a bad number or boolean, is logged and rethrown as
                // CDtBrowserXmlLoadException with the original as inner exception.
                CDtDefines.Logger.LogErrorException(ex);

                throw new CDtBrowserXmlLoadException(AppResource.X01_007, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Dialog表示ごとの情報初期化
        /// </summary>
        public void SetDefaultInitialNodeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Fixed values that overwrite whatever a previous load set. No file is read here,
                // so this path cannot fail on missing or malformed settings.
                this.DialogTop = -100;
                this.DialogLeft = -100;
                this.DialogIsPin = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メモダイアログのXMLドキュメント保存
        /// </summary>
        /// <param name="i_xmlFilePath">メモダイアログ設定XMLファイルパス</param>
        /// <exception cref="IOException">XMLファイルの書き込みに失敗した場合。</exception>
        /// <exception cref="ArgumentException">XMLファイルの書き込みに失敗した場合。</exception>
        public void SaveMemoDialogXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // A fresh document is built on each save, so any other content in an existing file
                // at the path is not kept. The root element gets the XML_NODE_ROOT name.
                XmlDocument xmlDoc = new XmlDocument();

                // ルートノードの作成
                XmlNode root = xmlDoc.CreateElement(XML_NODE_ROOT);
                xmlDoc.AppendChild(root);

                // top
                XmlAttribute topAttribute = xmlDoc.CreateAttribute(XML_ATTRIBUTE_TOP);
                // Example: a DialogTop of 120.5 is written as "120.5" regardless of the thread
                // culture, matching the invariant parse on load.
                topAttribute.Value = this.DialogTop.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(topAttribute);

                // left
                XmlAttribute leftAttribute = xmlDoc.CreateAttribute(XML_ATTRIBUTE_LEFT);
                leftAttribute.Value = this.DialogLeft.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(leftAttribute);

                // isPin
                XmlAttribute rightAttribute = xmlDoc.CreateAttribute(XML_ATTRIBUTE_IS_PIN);
                // bool.ToString yields "True" or "False", which bool.Parse on load accepts.
                rightAttribute.Value = this.DialogIsPin.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(rightAttribute);

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                // The save path has no catch, so an exception from SaveXmlFile reaches the caller
                // unwrapped, unlike on the load path.
                xmlAccess.SaveXmlFile(xmlDoc, i_xmlFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// WindowXMLのドキュメントプロパティ値分解と設定
        /// </summary>
        /// <param name="i_rootNode">XMLドキュメントのルートノードのプロパティ</param>
        private void setMainDialogXmlDocumentProperties(XmlNode i_rootNode)
        {
            // All three attributes are fetched before any property changes, so a missing one
            // throws FormatException and leaves all three properties as they were.
            XmlNode topNode = getAttributeNode(i_rootNode, XML_ATTRIBUTE_TOP);
            XmlNode leftNode = getAttributeNode(i_rootNode, XML_ATTRIBUTE_LEFT);
            XmlNode isPinNode = getAttributeNode(i_rootNode, XML_ATTRIBUTE_IS_PIN);

            if ((topNode != null) && (leftNode != null) && (isPinNode != null))
            {
                // Parsing happens one property at a time. If Top is "10" and Left is "x",
                // DialogTop is already 10 when FormatException leaves.
                this.DialogTop = double.Parse(topNode.Value, CultureInfo.InvariantCulture);
                this.DialogLeft = double.Parse(leftNode.Value, CultureInfo.InvariantCulture);
                // bool.Parse ignores case and surrounding whitespace, so "true" and " False " are
                // accepted, while "1" or "yes" throw FormatException.
                this.DialogIsPin = bool.Parse(isPinNode.Value);
            }
            else
            {
                throw new FormatException(
                    string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        AppResource.X01_006,
                        "CDtMemoDialog data don't exist."));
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
            // Returns the attribute node itself; a missing attribute is reported as
            // FormatException built from X01_003 with the node name and attribute name.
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
