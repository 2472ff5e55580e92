/*
 * Extends the base icon manager's XML mapping with a display name, a user image path and a
 * Ctrl+Shift shortcut key. SetBasicIconInfoFromXml lets the base class read its part first, then
 * reads matching child nodes of an XmlElement into a CDtOutputIconInfo. SetXmlFromBasicIconInfo
 * writes the display name and image path back. The shortcut is written separately by
 * SetXmlFromBasicIconShortcutKeyInfo.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 出力アイコン用処理クラス
    /// </summary>
    public abstract class CDtOutputIconEditManager : CDtOutputBaseManager
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtOutputIconEditManager()
            : base()
        {
        }

        /// <summary>
        /// ログインファイルから取得した共通データ情報を、黎明情報に設定する。
        /// </summary>
        /// <param name="iconInfo">共通データ格納先情報</param>
        /// <param name="outputNavi">ユーザ領域用XML</param>
        protected override void SetBasicIconInfoFromXml(CDtOutputIconInfo iconInfo, IXPathNavigable outputNavi)
        {
            // Input that is not an XmlElement is ignored entirely, including the base class
            // mapping.
            XmlElement outputElm = outputNavi as XmlElement;
            if (outputElm == null)
            {
                return;
            }

            base.SetBasicIconInfoFromXml(iconInfo, outputNavi);

            if (outputElm.HasChildNodes)
            {
                foreach (XmlNode childNode in outputElm.ChildNodes)
                {
                    // Nodes are matched by exact name and other children are skipped. A node whose
                    // first child is not text leaves the matching property unchanged.
                    if (childNode.Name.Equals(CDtOutputBaseManager.OUTPUT_XMLNODE_DISPLAY))
                    {
                        if (childNode.FirstChild is XmlText)
                        {
                            XmlText innerText = childNode.FirstChild as XmlText;
                            iconInfo.DisplayName = innerText.Data;
                        }
                    }
                    else if (childNode.Name.Equals("UserImageFilePath"))
                    {
                        if (childNode.FirstChild is XmlText)
                        {
                            if (iconInfo == null)
                            {
                                iconInfo = CDtBrowserUtility.ValidateArgument<CDtOutputIconInfo>(iconInfo, "iconInfo");
                            }
                            XmlText innerText = childNode.FirstChild as XmlText;
                            iconInfo.UserImagePath = innerText.Data;
                        }
                    }
                    else if (childNode.Name.Equals("ShortcutKey"))
                    {
                        if (childNode.FirstChild is XmlText)
                        {
                            XmlText textElement = childNode.FirstChild as XmlText;
                            // Trimmed and upper-cased, so " f5 " becomes "F5". If ShortcutKeyRegex
                            // accepts it, Enum.Parse yields Key.F5 and the gesture becomes
                            // Ctrl+Shift+F5.
                            string keyString = textElement.Data.Trim().ToUpper(CultureInfo.CurrentCulture);

                            if (CDtOutputBarCheckCommon.ShortcutKeyRegex.IsMatch(keyString))
                            {
                                Key keyValue = (Key)Enum.Parse(typeof(Key), keyString);
                                // The modifiers are fixed here. Only the key name is stored in
                                // XML, so any gesture read back always carries Ctrl+Shift.
                                iconInfo.ShortcutKey = new KeyGesture(keyValue, ModifierKeys.Control | ModifierKeys.Shift);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ユーザ領域として使用するXMLに共通情報を設定する。
        /// </summary>
        /// <param name="iconInfo">共通データ格納情報</param>
        /// <param name="userNavi">アイコン情報格納先XML</param>
        protected override void SetXmlFromBasicIconInfo(CDtOutputIconInfo iconInfo, IXPathNavigable userNavi)
        {
            XmlElement userNaviElm = userNavi as XmlElement;
            // Nothing is written, including the base class's part, when either argument is
            // missing.
            if ((userNaviElm == null) || (iconInfo == null))
            {
                return;
            }

            base.SetXmlFromBasicIconInfo(iconInfo, userNavi);

            SetNode(CDtOutputBaseManager.OUTPUT_XMLNODE_DISPLAY, iconInfo.DisplayName, userNaviElm);
            SetNode("UserImageFilePath", iconInfo.UserImagePath, userNaviElm);
        }

        /// <summary>
        /// ユーザ領域として使用するXMLにショートカットキー部分を設定する。
        /// </summary>
        /// <param name="iconInfo">共通データ格納情報</param>
        /// <param name="userNavi">アイコン情報格納先XML</param>
        protected static void SetXmlFromBasicIconShortcutKeyInfo(CDtOutputIconInfo iconInfo, IXPathNavigable userNavi)
        {
            XmlElement userNaviElm = userNavi as XmlElement;
            if ((userNaviElm == null) || (iconInfo == null))
            {
                return;
            }

            // Only the Key name is written, since the modifiers are restored as Ctrl+Shift on
            // reading. Without a gesture, the node is written with empty text.
            if (iconInfo.ShortcutKey != null)
            {
                SetNode("ShortcutKey", iconInfo.ShortcutKey.Key.ToString(), userNaviElm);
            }
            else
            {
                SetNode("ShortcutKey", string.Empty, userNaviElm);
            }
        }
    }
}
