/*
 * Turns menu definitions in basic-settings XML elements into CDtIconContextInfo entries for output
 * icons and for the output bar. A single shared instance holds a table of allowed command IDs per
 * function name. Every Item passes through createIconMenu, which parses its commandId attribute,
 * filters it through checkCommand against that table, and copies the resource key and flags.
 * SetIconMenu fills an icon's IconContextList and RightDropContextList from the IconMenuList and
 * RightDropMenuList of elements whose functionName matches the icon. CreateBarMenu flattens every
 * OutputBarMenuList, including one level of ItemList groups, into one list, and separators become
 * entries with IsSeparator set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// マイメニューのメニューアイテムのリソースを取得するクラス
    /// </summary>
    internal class CDtOutputBarMenuManager
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private static CDtOutputBarMenuManager s_outputBarMenuManager;

        /// <summary>
        /// Maps a function name to the command IDs that may appear in its menus; checkCommand drops
        /// any Item whose command is not listed under that Item's function name.
        /// </summary>
        private IDictionary<string, IList<DtCommandId>> m_commandTable;

        /// <summary>
        /// IconMenu取得用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_ICON_MENU = "IconMenuList";

        /// <summary>
        /// OutputBarMenu取得用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_BAR_MENU = "OutputBarMenuList";

        /// <summary>
        /// OutputRightDropMenu取得用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_RIGHT_DROP_MENU = "RightDropMenuList";

        /// <summary>
        /// 子要素取得用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_ITEM = "Item";

        /// <summary>
        /// 子要素リスト取得用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_ITEMLIST = "ItemList";

        /// <summary>
        /// 区切り用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_SEPARATOR = "Separator";

        /// <summary>
        /// 動的リソース用
        /// </summary>
        private const string OUTPUT_MENU_XMLNODE_DYNAMICRESOURCE = "DynamicResource";

        /// <summary>
        /// 機能名用
        /// </summary>
        private const string OUTPUT_MENU_XMLATTR_FUNCTION = "functionName";

        /// <summary>
        /// コンテキスト名用
        /// </summary>
        private const string OUTPUT_MENU_XMLATTR_NAME = "name";

        /// <summary>
        /// CommandID
        /// </summary>
        private const string OUTPUT_MENU_XMLATTR_COMMAND_ID = "commandId";

        /// <summary>
        /// チェックボックス
        /// </summary>
        private const string OUTPUT_MENU_XMLATTR_CHECK = "isCheckable";

        /// <summary>
        /// disableAtExecuting
        /// </summary>
        private const string OUTPUT_MENU_XMLATTR_DISABLE_AT_EXECUTING = "disableAtExecuting";

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
		private CDtOutputBarMenuManager(System.Collections.IDictionary i_commandTable)
        {
            // The as conversion keeps the table only when the passed dictionary really is an
            // IDictionary<string, IList<DtCommandId>>; any other dictionary type leaves the field
            // null.
            m_commandTable = i_commandTable as IDictionary<string, IList<DtCommandId>>;
        }
        #endregion

        #region public method
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns></returns>
		public static CDtOutputBarMenuManager GetInstance(System.Collections.IDictionary i_commandTable)
        {
            //インスタンスが生成されていない場合は新規生成
            if (s_outputBarMenuManager == null)
            {
                // The command table passed on the first call is the one every later caller shares;
                // arguments to later calls are ignored, so a different table cannot be supplied
                // once the instance exists.
                s_outputBarMenuManager = new CDtOutputBarMenuManager(i_commandTable);
            }
            //生成済みの場合はそのまま返す
            return s_outputBarMenuManager;
        }

        /// <summary>
        /// マイメニューのアイコンから表示する用項目内容設定
        /// </summary>
        /// <param name="i_basicTable">基本テーブル配列</param>
        /// <param name="i_icon">アイコンのビューモデル</param>
        public void SetIconMenu(IDictionary<string, XmlNode> i_basicTable, CDtOutputIconViewModel i_icon)
        {
            // A null table adds nothing and leaves the icon's lists untouched.
            if (i_basicTable == null)
            {
                return;
            }
            // Elements are visited in the dictionary's enumeration order, and entries from each
            // matching element are appended in that order.
            foreach (XmlNode node in i_basicTable.Values)
            {
                //XmlElementのみ処理をする
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    //要素から機能情報を取り出す
                    string functionName = element.GetAttribute(OUTPUT_MENU_XMLATTR_FUNCTION);
                    foreach (XmlNode childNode in element.ChildNodes)
                    {
                        // The function name match ignores case, so an element with functionName
                        // "print" serves an icon whose function name is "Print"; elements that do
                        // not match add nothing.
                        if (i_icon.BaseIconInfo.FunctionName.Equals(functionName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only these two list node names are used here; any other child, such
                            // as OutputBarMenuList, is skipped and is read by createBarMenu
                            // instead.
                            if (childNode.Name.Equals(OUTPUT_MENU_XMLNODE_ICON_MENU))
                            {
                                // Entries are appended to the icon's existing lists without
                                // clearing them, so a second call for the same icon adds the same
                                // entries again.
                                createIconMenu(childNode, functionName, i_icon);
                            }
                            else if (childNode.Name.Equals(OUTPUT_MENU_XMLNODE_RIGHT_DROP_MENU))
                            {
                                createIconRightDropMenu(childNode, functionName, i_icon);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OutputBarメニューの作成
        /// </summary>
        /// <param name="i_basicTable"></param>
        /// <returns></returns>
        public IList<CDtIconContextInfo> CreateBarMenu(IDictionary<string, XmlNode> i_basicTable)
        {
            return createBarMenu(i_basicTable);
        }
        #endregion

        #region private method
        /// <summary>
        /// IconMenuテーブル作成用
        /// </summary>
        /// <param name="i_infoNode">Item要素</param>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_icon">アイコン情報</param>
        private void createIconMenu(IXPathNavigable i_infoNode, string i_functionName, CDtOutputIconViewModel i_icon)
        {
            XmlNode element = i_infoNode as XmlNode;
            // A list node with no children yields no entries.
            if (element == null || !element.HasChildNodes)
            {
                return;
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name.Equals(OUTPUT_MENU_XMLNODE_ITEM))
                {
                    // The icon's Id is passed so checkCommand can refuse a BF_Chain command on a
                    // work icon; an Item that is refused or whose command cannot be parsed comes
                    // back null and is left out.
                    CDtIconContextInfo contextInfo = createIconMenu(node, i_functionName, ((CDtRibbonDynamicControlViewModelBase)i_icon).Id);
                    if (contextInfo != null)
                    {
                        i_icon.IconContextList.Add(contextInfo);
                    }
                }
                //SeparatorのHitの場合はSeparatorを登録する
                else if (node.Name.Equals(OUTPUT_MENU_XMLNODE_SEPARATOR))
                {
                    // A separator carries no command or key; it only marks a break between
                    // entries.
                    CDtIconContextInfo separator = new CDtIconContextInfo();
                    separator.IsSeparator = true;
                    i_icon.IconContextList.Add(separator);
                }
            }
        }

        /// <summary>
        /// IconRightDropMenuテーブル作成用
        /// </summary>
        /// <param name="i_infoNode">Item要素</param>
        /// <param name="i_functionName">機能名</param>
        /// <param name="i_icon">アイコン情報</param>
        private void createIconRightDropMenu(IXPathNavigable i_infoNode, string i_functionName, CDtOutputIconViewModel i_icon)
        {
            XmlNode element = i_infoNode as XmlNode;
            if (element == null || !element.HasChildNodes)
            {
                return;
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name.Equals(OUTPUT_MENU_XMLNODE_ITEM))
                {
                    // Same filtering as the icon menu, but accepted entries go to the right-drop
                    // list.
                    CDtIconContextInfo contextInfo = createIconMenu(node, i_functionName, ((CDtRibbonDynamicControlViewModelBase)i_icon).Id);
                    if (contextInfo != null)
                    {
                        i_icon.RightDropContextList.Add(contextInfo);
                    }
                }
                //SeparatorのHitの場合はSeparatorを登録する
                else if (node.Name.Equals(OUTPUT_MENU_XMLNODE_SEPARATOR))
                {
                    CDtIconContextInfo separator = new CDtIconContextInfo();
                    separator.IsSeparator = true;
                    i_icon.RightDropContextList.Add(separator);
                }
            }
        }

        /// <summary>
        /// OutputBarMenuZEROテーブル作成用
        /// </summary>
        /// <param name="basicTable"></param>
        /// <returns></returns>
        private IList<CDtIconContextInfo> createBarMenu(IDictionary<string, XmlNode> basicTable)
        {
            // A new collection is returned even for a null table, so callers get an empty list
            // rather than null.
            Collection<CDtIconContextInfo> contextList = new Collection<CDtIconContextInfo>();
            if (basicTable == null)
            {
                return contextList;
            }

            foreach (XmlNode node in basicTable.Values)
            {
                //XmlElementのみ処理をする
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    //要素から機能情報を取り出す
                    string functionName = element.GetAttribute(OUTPUT_MENU_XMLATTR_FUNCTION);
                    foreach (XmlNode childNode in element.ChildNodes)
                    {
                        // Only OutputBarMenuList children contribute here; the icon and right-drop
                        // lists of the same element are ignored.
                        if (childNode.Name.Equals(OUTPUT_MENU_XMLNODE_BAR_MENU))
                        {
                            foreach (XmlNode infoNode in childNode.ChildNodes)
                            {
                                // An Item becomes one entry, while an ItemList is expanded in
                                // place by setIconListMenu, so its items land in this same flat
                                // list tagged with a group key instead of forming a nested list.
                                if (infoNode.Name.Equals(OUTPUT_MENU_XMLNODE_ITEM))
                                {
                                    // Bar entries have no owning icon, so this overload passes an
                                    // empty icon Id to checkCommand.
                                    CDtIconContextInfo contextInfo = createIconMenu(infoNode, functionName);
                                    if (contextInfo != null)
                                    {
                                        contextList.Add(contextInfo);
                                    }
                                }
                                else if (infoNode.Name.Equals(OUTPUT_MENU_XMLNODE_ITEMLIST))
                                {
                                    //ItemListの場合は2階層化のために一時的に実施
                                    setIconListMenu(infoNode, functionName, contextList);
                                }
                                //SeparatorのHitの場合はSeparatorを登録する
                                else if (infoNode.Name.Equals(OUTPUT_MENU_XMLNODE_SEPARATOR))
                                {
                                    CDtIconContextInfo separator = new CDtIconContextInfo();
                                    separator.IsSeparator = true;
                                    contextList.Add(separator);
                                }
                            }
                        }
                    }
                }
            }
            // The result's order follows table enumeration, then child order inside each
            // OutputBarMenuList.
            return contextList;
        }

        /// <summary>
        /// OutputBarMenuテーブル作成用(ItemListからの呼び出し用で２階層まで可能)
        /// </summary>
        /// <param name="elementNavi"></param>
        /// <param name="funtionName"></param>
        /// <param name="o_contextList"></param>
        private void setIconListMenu(IXPathNavigable elementNavi, string funtionName, IList<CDtIconContextInfo> o_contextList)
        {
            // Only an element is expanded; an ItemList with no children adds nothing.
            XmlNode element = elementNavi as XmlElement;
            if (element == null || !element.HasChildNodes)
            {
                return;
            }
            // The group key stays empty when the ItemList has no DynamicResource child.
            string key = string.Empty;
            foreach (XmlNode node in element.ChildNodes)
            {
                // This first pass reads the key before any entry is built, so a DynamicResource
                // placed after the Items still tags them; the key is the trimmed value of the
                // node's first attribute, and with several DynamicResource children the last one
                // wins.
                if (node.Name.Equals(OUTPUT_MENU_XMLNODE_DYNAMICRESOURCE))
                {
                    key = node.Attributes[0].Value.Trim();
                }
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name.Equals(OUTPUT_MENU_XMLNODE_ITEM))
                {
                    CDtIconContextInfo contextInfo = this.createIconMenu(node, funtionName);
                    if (contextInfo != null)
                    {
                        // Every accepted item and separator of the group gets the same GroupKey,
                        // which is how the flat list keeps track of group membership; a nested
                        // ItemList is only logged and adds nothing.
                        contextInfo.GroupKey = key;
                        o_contextList.Add(contextInfo);
                    }
                }
                else if (node.Name.Equals(OUTPUT_MENU_XMLNODE_ITEMLIST))
                {
                    // グループがネストするケースは暫定的に対応しない
                    CDtDefines.Logger.LogError("OutputBarMenu is not supported(2 TierCount Over).");
                }
                //SeparatorのHitの場合はSeparatorを登録する
                else if (node.Name.Equals(OUTPUT_MENU_XMLNODE_SEPARATOR))
                {
                    // Separators inside a group carry the group key too.
                    CDtIconContextInfo separator = new CDtIconContextInfo();
                    separator.IsSeparator = true;
                    separator.GroupKey = key;
                    o_contextList.Add(separator);
                }
            }
        }

        /// <summary>
        /// コンテキストメニューのID作成用
        /// </summary>
        /// <param name="elementNavi"></param>
        /// <param name="functionName"></param>
        /// <returns></returns>
        private CDtIconContextInfo createIconMenu(IXPathNavigable elementNavi, string functionName)
        {
            // Bar menu items have no owning icon, so an empty icon Id is supplied.
            return createIconMenu(elementNavi, functionName, string.Empty);
        }

        /// <summary>
        /// コンテキストメニューのID作成用
        /// </summary>
        /// <param name="elementNavi">Item要素</param>
        /// <param name="functionName">機能名</param>
		/// <param name="iconId">アイコンID</param>
        /// <returns>コンテキスト情報</returns>
        private CDtIconContextInfo createIconMenu(IXPathNavigable elementNavi, string functionName, String iconId)
        {
            // A non-element, or an Item with no child nodes, returns null, so an Item needs at
            // least one child to produce an entry.
            XmlElement element = elementNavi as XmlElement;
            CDtIconContextInfo iconContextInfo = null;
            if (element != null && element.HasChildNodes)
            {
                DtCommandId commandId = DtCommandId.UnDefined;
                try
                {
                    // GetAttribute gives an empty string when commandId is missing, which
                    // Enum.Parse rejects with ArgumentException, as it does any name not in
                    // DtCommandId; a numeric string parses even if no member has that value, and a
                    // number outside the enum's underlying range raises OverflowException. Either
                    // failure is logged and the Item is dropped.
                    commandId = (DtCommandId)Enum.Parse(typeof(DtCommandId), element.GetAttribute(OUTPUT_MENU_XMLATTR_COMMAND_ID));
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (OverflowException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                // Only a command allowed for this function name produces an entry; otherwise null
                // is returned without logging.
                if (checkCommand(functionName, commandId, iconId))
                {
                    iconContextInfo = new CDtIconContextInfo();
                    iconContextInfo.FunctionName = functionName;
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node.Name.Equals(OUTPUT_MENU_XMLNODE_DYNAMICRESOURCE))
                        {
                            // The resource key is the trimmed first attribute of a DynamicResource
                            // child; if there are several, the last one sets Key.
                            iconContextInfo.Key = node.Attributes[0].Value.Trim();
                        }
                    }
                    string checkAttr = element.GetAttribute(OUTPUT_MENU_XMLATTR_CHECK);
                    // The comparison is ordinal and case-sensitive against "True", so
                    // isCheckable="true" leaves IsCheckable unset.
                    if (checkAttr != null && checkAttr.Equals(Boolean.TrueString))
                    {
                        iconContextInfo.IsCheckable = true;
                    }
                    iconContextInfo.CommandId = commandId;
                    //設定OK
                    string disableAttr = element.GetAttribute(OUTPUT_MENU_XMLATTR_DISABLE_AT_EXECUTING);
                    // Only the exact text "False" changes DisableAtExecuting; any other value, or
                    // a missing attribute, keeps whatever the new object already holds.
                    if (disableAttr != null && disableAttr.Equals(Boolean.FalseString))
                    {
                        iconContextInfo.DisableAtExecuting = false;
                    }
                }
            }
            return iconContextInfo;
        }

        /// <summary>
        /// Returns true when the function name has a table entry whose list contains the command.
        /// Example: with a table {"Print": [A, BF_Chain]}, command A for "Print" passes, BF_Chain
        /// for "Print" passes unless IsWorkIcon reports the icon Id as a work icon, and any command
        /// for "Scan" fails.
        /// </summary>
        private bool checkCommand(string i_functionName, DtCommandId i_commandId, String i_iconId)
        {
            if (m_commandTable.ContainsKey(i_functionName) && m_commandTable[i_functionName].Contains(i_commandId))
            {
                // BF_Chain is refused for work icons even when the table allows it.
                if ((int)i_commandId == (int)DtCommandId.BF_Chain && CDtOutputBarCheckCommon.IsWorkIcon(i_iconId))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
