/*
 * Persists a dialog's Top, Left and Width as three double attributes on a single root element.
 * SetInitialNodeData reads those attributes from a file into the auto-properties, and
 * SaveInputFileNameDialogXmlDocument builds a new document from the current property values and
 * saves it. Both directions use the invariant culture, so a value like 12.5 round-trips whatever
 * the user's locale is. Load failures are logged and rethrown as CDtBrowserXmlLoadException, while
 * save failures propagate unchanged after the function-end log.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 入力ファイル名入力画面設定ファイルを取り扱うクラス。
    /// </summary>
    public class CDtInputFileNameDialogXmlDocument
    {
        #region 定数

     
        /// <summary>
        /// XMLファイルのInputFileNameDialogノード
        /// </summary>
        private const string XML_NODE_ROOT = "InputFileNameDialog";
        
        #region Topノード

        /// <summary>
        /// 「Top」属性ーを示す。
        /// </summary>
        private const string XML_ATTRIBUTE_TOP = "Top";

        #endregion //Topノード

        #region Leftノード

        /// <summary>
        /// 「Left」属性ーを示す。
        /// </summary>
        private const string XML_ATTRIBUTE_LEFT = "Left";

        #endregion //Leftノード

        #region Widthノード

        /// <summary>
        /// 「Width」属性ーを示す。
        /// </summary>
        private const string XML_ATTRIBUTE_WIDTH = "Width";

        #endregion //Widthノード

        #endregion //定数


        #region プロパティ

        /// <summary>
        /// ダイアログの「Top」属性の値を取得、設定します。
        /// </summary>
        /// <value>ダイアログの「Top」属性の値</value>
        public double DialogTop
        {
            // Holds 0 until a load succeeds or a caller assigns a value. Saving before either
            // writes "0".
            get;
            set;
        }

        /// <summary>
        /// ダイアログの「Left」属性の値を取得、設定します。
        /// </summary>
        /// <value>ダイアログの「Left」属性の値</value>
        public double DialogLeft
        {
            get;
            set;
        }

        /// <summary>
        /// ダイアログの「Width」属性の値を取得、設定します。
        /// </summary>
        /// <value>ダイアログの「Width」属性の値</value>
        public double DialogWidth
        {
            get;
            set;
        }

        #endregion //プロパティ

        #region コンストラクタ

        /// <summary>
        /// CDtInputFileNameDialogXmlDocumentクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtInputFileNameDialogXmlDocument()
        {
        }
        #endregion //コンストラクタ

        #region メソッド
        #region SetInitialNodeDataメソッド

        /// <summary>
        /// 入力ファイル名入力画面設定ファイルの初期化を行います。
        /// </summary>
        /// <param name="i_path">入力ファイル名入力画面設定ファイルのパス</param>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                // The log name is taken by reflection from the running method, so it follows the
                // actual class and method names.
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                XmlDocument doc = new XmlDocument();
                CDtXmlFileAccess xmlFile = new CDtXmlFileAccess();
                xmlFile.LoadXmlFile(ref doc, i_path);

                XmlNode rootNode = doc.DocumentElement;
                // Only the root's presence is checked, not its name. Any root element carrying the
                // three attributes is accepted.
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", @"InputFileNameDialog data don't exist."));
                }

                // This call throws FormatException for a missing attribute or an unparsable
                // number. The catch below turns that into CDtBrowserXmlLoadException.
                setInputFileNameDialogXmlDocumentProperties(rootNode);

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Every exception, including FormatException from the checks above, leaves this
                // method as CDtBrowserXmlLoadException with the original as its inner exception.
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion //SetInitialNodeDataメソッド

        #region SaveInputFileNameDialogXmlDocumentメソッド

        /// <summary>
        /// データ入力画面の設定情報を、入力ファイル名入力画面制御ファイルに保存する。
        /// </summary>
        /// <param name="i_xmlFilePath">入力ファイル名入力画面制御ファイルのパス</param>
        public void SaveInputFileNameDialogXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                XmlDocument doc = new XmlDocument();
                // The document is built from scratch, so nothing from an existing file is carried
                // into it; only the root and its three attributes are written.
                XmlNode root = doc.CreateElement(XML_NODE_ROOT);
                doc.AppendChild(root);

                XmlAttribute topAttribute = doc.CreateAttribute(XML_ATTRIBUTE_TOP);
                // The invariant culture always writes "." as the decimal point, for example
                // "120.5", which double.Parse reads back with the same culture on load.
                topAttribute.Value = this.DialogTop.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(topAttribute);

                XmlAttribute leftAttribute = doc.CreateAttribute(XML_ATTRIBUTE_LEFT);
                leftAttribute.Value = this.DialogLeft.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(leftAttribute);

                XmlAttribute widthAttribute = doc.CreateAttribute(XML_ATTRIBUTE_WIDTH);
                widthAttribute.Value = this.DialogWidth.ToString(CultureInfo.InvariantCulture);
                root.Attributes.Append(widthAttribute);

                CDtXmlFileAccess xmlFile = new CDtXmlFileAccess();
                // There is no catch block, so an error from saving reaches the caller unchanged.
                xmlFile.SaveXmlFile(doc, i_xmlFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion //SaveInputFileNameDialogXmlDocumentメソッド

        #endregion //メソッド

        #region Privateメソッド
        #region setInputFileNameDialogXmlDocumentPropertiesメソッド

         /// <summary>
        /// 入力ファイル名入力画面設定ファイルのプロパティを読み込む。
        /// </summary>
        /// <param name="i_rootNode">「InputFileNameDialog」要素のノード。</param>
        private void setInputFileNameDialogXmlDocumentProperties(XmlNode i_rootNode)
        {
            //ダイアログのTop属性、Left属性、Width属性を探し、なかった場合には例外を投げる。
            XmlNode topAttribute = getAttributeNode(i_rootNode, XML_ATTRIBUTE_TOP);
            // getAttributeNode throws as soon as an attribute is missing. Attributes are checked
            // in Top, Left, Width order, so the first missing one is the one named in the message.
            XmlNode leftAttribute = getAttributeNode(i_rootNode, XML_ATTRIBUTE_LEFT);
            XmlNode widthAttribute = getAttributeNode(i_rootNode, XML_ATTRIBUTE_WIDTH);

            if (topAttribute != null && leftAttribute != null && widthAttribute != null)
            {
                // The three values are assigned one at a time. If Left fails to parse, for example
                // "1,5", the new Top value has already been stored.
                this.DialogTop = double.Parse(topAttribute.Value, CultureInfo.InvariantCulture);
                this.DialogLeft = double.Parse(leftAttribute.Value, CultureInfo.InvariantCulture);
                this.DialogWidth = double.Parse(widthAttribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", @"InputFileNameDialog Size or Position data don't exist."));
            }
        }
        #endregion //setInputFileNameDialogXmlDocumentPropertiesメソッド

        #region getAttributeNodeメソッド

        /// <summary>
        /// Nodeの属性の中から、指定された名前の属性を見つけ、見つからなかった場合はExceptionを発生させる。
        /// </summary>
        /// <param name="i_rootNode">属性を探すNode</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>見つけたNode</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            XmlNode attributeNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);
            if (attributeNode == null)
            {
                // The message names both the tag and the missing attribute, for example tag
                // InputFileNameDialog and attribute Width.
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}", i_rootNode.Name, i_attributeName));
            }

            return attributeNode;
        }

        #endregion //getAttributeNodeメソッド

        #endregion //Privateメソッド
    }
}
