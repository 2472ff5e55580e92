/*
 * Base class for managers that build output buttons from settings XML. Subclasses implement
 * creating, adding and editing icons, and share helpers that move data between an output button
 * XML element and a CDtOutputIconInfo. SetBasicIconInfoFromXml reads the functionName attribute
 * and the ID, display resource, image path and color children. SetXmlFromBasicIconInfo writes back
 * only functionName, ID and color through SetNode, which updates an existing child's text or falls
 * back to AppendNode. Color is kept as a nine-character "#AARRGGBB" string in both directions, and
 * the static checks report whether an element carries the default or default-work attribute.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 出力ボタンを作成するクラス
    /// </summary>
	public abstract class CDtOutputBaseManager
    {
        #region XML Node

        /// <summary>
        /// 出力ボタン用
        /// </summary>
        public const string OUTPUT_XMLNODE_BUTTON = "OutputButton";

        /// <summary>
        /// DefaultSmallImageFile用
        /// </summary>
        public const string OUTPUT_XMLNODE_DEFAULT_SMALL_IMAGE = "DefaultSmallImageFile";

        /// <summary>
        /// DefaultImageFile用
        /// </summary>
        public const string OUTPUT_XMLNODE_DEFAULT_IMAGE = "DefaultImageFile";

        /// <summary>
        /// DefaultToolTip用
        /// </summary>
        public const string OUTPUT_XMLNODE_DEFAULT_TOOLTIP_IMAGE = "DefaultTootTipImageFile";

        /// <summary>
        /// Display用
        /// </summary>
        public const string OUTPUT_XMLNODE_DISPLAY = "Display";

        /// <summary>
        /// 動的リソース
        /// </summary>
        public const string OUTPUT_XMLNODE_DYNAMICRESOURCE = "DynamicResource";

        /// <summary>
        /// ID
        /// </summary>
        public const string OUTPUT_XMLNODE_ID = "ID";

        /// <summary>
        /// アイコン色用
        /// </summary>
        public const string OUTPUT_XMLNODE_COLOR = "Color";

        /// <summary>
        /// デフォルトフラグ用
        /// </summary>
        public const string OUTPUT_XMLATTR_DEFAULT = "isDefault";

        /// <summary>
        /// 作業中アイコンのデフォルトフラグ用
        /// </summary>
        public const string OUTPUT_XMLATTR_DEFAULT_WORK = "isDefaultWork";

        /// <summary>
        /// 先頭フラグ用
        /// </summary>
        public const string OUTPUT_XMLATTR_FIRST = "isFirst";

        #endregion XML Node

        #region public methods
        /// <summary>
        /// アイコンを生成する
        /// </summary>
        /// <param name="userNavi">ユーザ設定ファイルのドキュメント</param>
        /// <param name="basicNavi">基本設定ファイルのドキュメント</param>
        /// <returns>出力ボタン作成依頼情報</returns>
        public abstract CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi);

        /// <summary>
        /// アイコンを追加する
        /// </summary>
        /// <param name="addIconInfo">アイコン情報</param>
        /// <param name="userNavi">ユーザ設定ファイルのドキュメント</param>
        /// <param name="basicNavi">基本設定ファイルのドキュメント</param>
        public abstract void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi);

        /// <summary>
        /// アイコンを編集する
        /// </summary>
        /// <param name="editIconInfo">アイコン情報</param>
        /// <param name="userNavi">ユーザ設定ファイルのドキュメント</param>
        public abstract void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi);
        #endregion

        #region protected methods
        /// <summary>
        /// xmlデータからアイコン情報へセットする
        /// </summary>
        /// <param name="iconInfo">アイコン情報</param>
		/// <param name="outputNavi">出力ボタン</param>
		protected virtual void SetBasicIconInfoFromXml(CDtOutputIconInfo iconInfo, IXPathNavigable outputNavi)
        {
            //XMLIO処理
            XmlElement outputElement = outputNavi as XmlElement;
            // Nothing is read when either argument is missing or the node is not an element; the
            // icon info is left unchanged.
            if (outputElement == null || iconInfo == null)
            {
                return;
            }
            // A missing functionName attribute sets FunctionName to an empty string, since
            // GetAttribute returns empty rather than null.
            iconInfo.FunctionName = outputElement.GetAttribute("functionName");
			//子要素を探す
			if (outputElement.HasChildNodes)
			{
				// Children are handled in document order, which matters for Color: its error
				// messages use DisplayName, which is set only if the Display child came earlier.
				foreach (XmlNode node in outputElement.ChildNodes)
				{
					//
					//ID
					//
                    if (node.Name.Equals(OUTPUT_XMLNODE_ID))
                    {
                        // Only a text first child is read; an ID element that is empty or starts
                        // with another kind of node leaves Id as it was.
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            iconInfo.Id = textNode.Data;
                        }
                    }
                    //
					//表示名
					//
					else if (node.Name.Equals(OUTPUT_XMLNODE_DISPLAY))
					{
						// Display is read only when its first child is an element; the
						// DynamicResource child's first attribute, trimmed, is looked up as a key
						// in the application's resources, and a missing key or a non-string
						// resource gives a null DisplayName.
						if (node.FirstChild is XmlElement)
						{
							foreach (XmlNode childNode in node.ChildNodes)
							{
								if (childNode.Name.Equals(OUTPUT_XMLNODE_DYNAMICRESOURCE))
								{
									iconInfo.DisplayName = Application.Current.Resources[childNode.Attributes[0].Value.Trim()] as String;
								}
							}
						}
					}
					//
					//デフォルト画像ファイルパス(絶対パス)
					//
					else if (node.Name.Equals(OUTPUT_XMLNODE_DEFAULT_SMALL_IMAGE))
					{
						// Image paths are taken exactly as written in the text child, with no
						// trimming or checks.
						if (node.FirstChild is XmlText)
						{
							XmlText textNode = node.FirstChild as XmlText;
							iconInfo.DefaultSmallImageFile = textNode.Data;
						}
					}
					//
					//大アイコン用イメージパス
					//
					else if (node.Name.Equals(OUTPUT_XMLNODE_DEFAULT_IMAGE))
					{
						if (node.FirstChild is XmlText)
						{
							XmlText textNode = node.FirstChild as XmlText;
							iconInfo.DefaultImageFile = textNode.Data;
						}
					}
					//
					//ツールチップ用イメージパス
					//
					else if (node.Name.Equals(OUTPUT_XMLNODE_DEFAULT_TOOLTIP_IMAGE))
					{
						if (node.FirstChild is XmlText)
						{
							XmlText textNode = node.FirstChild as XmlText;
							iconInfo.DefaultToolTipImageFile = textNode.Data;
						}
					}
                    //
                    //アイコン色
                    //
                    else if (node.Name.Equals(OUTPUT_XMLNODE_COLOR))
                    {
                        // A malformed color is logged and leaves Color unchanged.
                        setColorInfoFromXml(iconInfo, node);
                    }
				}
			}

		}

		/// <summary>
		/// xmlデータからアイコン色情報へセットする
		/// </summary>
		/// <param name="i_iconInfo">アイコン情報</param>
		/// <param name="i_childNode">子要素</param>
		private static void setColorInfoFromXml(CDtOutputIconInfo i_iconInfo, IXPathNavigable i_childNode)
		{
			// The node must hold a text first child of exactly nine characters: one leading
			// character followed by four two-digit hex pairs.
			XmlText textNode = (i_childNode as XmlNode).FirstChild as XmlText;
			if(textNode == null || string.IsNullOrEmpty(textNode.Data) || textNode.Data.Length != 9)
			{
				CDtDefines.Logger.LogError("OutputBar:{0} IconColor is invalid.(NODATA OR MISS_LENGTH)", i_iconInfo.DisplayName);
				return;
			}
			//0xAARRGGBB
			int r;
			// Pairs are read by position from characters 1-2, 3-4, 5-6 and 7-8; the leading
			// character is not inspected.
			bool rConv = int.TryParse(textNode.Data.Substring(1, 2),
                                    NumberStyles.HexNumber,
									new NumberFormatInfo(), 
									out r);
			int g, b, a;
			bool ggConv = int.TryParse(textNode.Data.Substring(3, 2),
                                    NumberStyles.HexNumber,
									new NumberFormatInfo(), 
									out g);
			bool bbConv = int.TryParse(textNode.Data.Substring(5, 2),
                                    NumberStyles.HexNumber,
									new NumberFormatInfo(), 
									out b);
			bool aaConv = int.TryParse(textNode.Data.Substring(7, 2),
                                    NumberStyles.HexNumber,
									new NumberFormatInfo(), 
									out a);

			// If any pair is not valid hex, a format error is logged and Color is left unchanged.
			if(!rConv || !ggConv || !bbConv || !aaConv)
			{
				CDtDefines.Logger.LogError("OutputBar:{0} IconColor is invalid.(FORMAT ERROR)", i_iconInfo.DisplayName);
				return;
			}
			// FromArgb takes alpha, red, green and blue, so the pairs held in r, g, b and a become
			// A, R, G and B in that order, matching what SetXmlFromBasicIconInfo writes. Example:
			// "#FF3366CC" gives A=255, R=51, G=102, B=204.
			i_iconInfo.Color = Color.FromArgb(r, g, b, a);
		}

        /// <summary>
        /// アイコン情報からxmlデータへセットする
        /// </summary>
        /// <param name="iconInfo">アイコン情報</param>
        /// <param name="userNavi">出力ボタン</param>
		protected virtual void SetXmlFromBasicIconInfo(CDtOutputIconInfo iconInfo, IXPathNavigable userNavi)
        {
            //XMLIO処理
            XmlElement paramElement = userNavi as XmlElement;
            // Writes nothing when the target is not an element or the info is null.
            if (paramElement == null || iconInfo == null)
            {
                return;
            }
            // Only functionName, ID and Color are written here; display name and image paths are
            // not stored. Color is formatted as uppercase "#AARRGGBB", so A=255, R=0, G=128, B=255
            // becomes "#FF0080FF".
            paramElement.SetAttribute("functionName", iconInfo.FunctionName);
			//IDノードを探す
            SetNode(OUTPUT_XMLNODE_ID, iconInfo.Id, paramElement);
			//布置色ノードを探す
            SetNode(OUTPUT_XMLNODE_COLOR, string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}",
				iconInfo.Color.A,
				iconInfo.Color.R,
				iconInfo.Color.G,
				iconInfo.Color.B), paramElement);
            return;
        }

        /// <summary>
        /// ノードを追加する
        /// </summary>
        /// <param name="nodeName">ノード名</param>
        /// <param name="value">ノード値</param>
        /// <param name="parentNavi">追加先となる親要素</param>
		protected static IXPathNavigable SetNode(String nodeName, String value, IXPathNavigable parentNavi)
        {
			// Updates every child element with the given name and returns the last one matched; if
			// none exists it appends a new child through AppendNode. Each failure path logs and
			// returns null.
			try
			{
				XmlElement nodeElement = parentNavi as XmlElement;
				if (nodeElement == null || nodeElement.OwnerDocument == null)
				{
					CDtDefines.Logger.LogError("OutputBar:SetNode error.(outputElement or ownerDocument is null)");
					return null;
				}
                XmlElement node = null;
				bool isFind = false;
				if (nodeElement.HasChildNodes)
				{
					foreach (XmlNode childNode in nodeElement.ChildNodes)
					{
						if (childNode.Name.Equals(nodeName))
						{
							isFind = true;
							// An existing trailing text node is overwritten; otherwise a new text
							// node is appended after the child's current content.
							if (childNode.LastChild is XmlText)
							{
								(childNode.LastChild as XmlText).Data = value;
							}
							else
							{
								//存在
								XmlText text = nodeElement.OwnerDocument.CreateTextNode(value);
								childNode.AppendChild(text);
							}
                            node = childNode as XmlElement;
						}
					}
				}
				// if not find.
				if (!isFind)
				{
                    // The child is created only when no same-named child was found, so repeated
                    // calls update instead of duplicating.
                    node = AppendNode(nodeName, value, parentNavi) as XmlElement;
                }
                return node;
			}
			catch (InvalidOperationException ex)
			{
				// Exceptions of these two types raised by the DOM updates are logged and turned
				// into a null result instead of propagating.
				CDtDefines.Logger.LogErrorException(ex);
                return null;
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
                return null;
			}
        }

		/// <summary>
		/// ノードを追加する
		/// </summary>
		/// <param name="nodeName">ノード名</param>
		/// <param name="value">ノード値</param>
		/// <param name="parentNavi">追加先となる親要素</param>
		protected static IXPathNavigable AppendNode(String nodeName, String value, IXPathNavigable parentNavi)
		{
			// When the parent is valid, a new element with a single text child is appended at the
			// end even if a same-named child already exists; SetNode is the caller that checks
			// first.
			XmlElement nodeElement = parentNavi as XmlElement;
			if (nodeElement == null || nodeElement.OwnerDocument == null)
			{
                CDtDefines.Logger.LogError("OutputBar:AppendNode error.(outputElement or ownerDocument is null)");
				return null;
			}
			// Nodes are created from the parent's owner document so that they can be inserted into
			// it.
			XmlElement node = nodeElement.OwnerDocument.CreateElement(nodeName);
			XmlText text = nodeElement.OwnerDocument.CreateTextNode(value);
			node.AppendChild(text);
			nodeElement.AppendChild(node);
            return node;
        }

        /// <summary>
        /// 指定したXML要素がデフォルトのXML要素かを判定する
        /// </summary>
        /// <param name="i_outputNavi">XML要素</param>
        /// <returns>判定結果</returns>
        protected static bool IsDefaultXmlElement(IXPathNavigable i_outputNavi)
        {
            XmlElement element = i_outputNavi as XmlElement;
            // Only the presence of isDefault counts; its value, even "false", is not inspected.
            return element != null && element.HasAttribute(OUTPUT_XMLATTR_DEFAULT);
        }

        /// <summary>
        /// 指定したXML要素が作業中アイコンのデフォルトのXML要素かを判定する
        /// </summary>
        /// <param name="i_outputNavi">XML要素</param>
        /// <returns>判定結果</returns>
        protected static bool IsDefaultWorkXmlElement(IXPathNavigable i_outputNavi)
        {
            XmlElement element = i_outputNavi as XmlElement;
            // Likewise, only the presence of isDefaultWork counts, not its value.
            return element != null && element.HasAttribute(OUTPUT_XMLATTR_DEFAULT_WORK);
        }
        #endregion protected methods
    }
}
