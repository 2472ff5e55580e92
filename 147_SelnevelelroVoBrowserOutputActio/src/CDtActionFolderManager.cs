/*
 * Converts action-folder icons between their XML description and CDtActionFolderIconInfo objects,
 * in both directions. CreateIcon reads a basic element first and the user's custom element over
 * it, so values present in both come from the user, while CreateIconInfo builds an icon from the
 * basic element alone. Elements that IsDefaultWorkXmlElement accepts take a separate path: it
 * builds one of two preset move buttons and writes it back into the user XML through AddIcon.
 * AddIcon and EditIcon store the Setting action type as Designation plus an ActionSetting flag,
 * and CreateIcon merges that pair back. GetInstance hands out one shared instance, which keeps the
 * sample library path once a lookup returns one.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    /// <summary>
    /// アクションフォルダアイコン管理マネージャクラス
    /// </summary>
    public class CDtActionFolderManager : CDtOutputIconEditManager
    {
        /// <summary>
        /// アクションフォルダアイコン管理マネージャのインスタンス
        /// </summary>
        private static CDtActionFolderManager s_actionFolderManager;

        /// <summary>
        /// ロジックViewModelを保持
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：フォルダパス
        /// </summary>
        private const string OUTPUT_XMLNODE_FOLDER = "FolderPath";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：アクション種別
        /// </summary>
        private const string OUTPUT_XMLNODE_ACTION = "ActionType";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：アクション設定
        /// </summary>
        private const string OUTPUT_XMLNODE_ACTION_SETTING = "ActionSetting";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：名前の表示
        /// </summary>
        private const string OUTPUT_XMLNODE_CHANGE = "IsNameChange";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：連動アイコンの位置
        /// </summary>
        private const string OUTPUT_XMLNODE_CONNECT = "ConnectValueIndex";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：指定ダイアログ値
        /// </summary>
        private const string OUTPUT_XMLNODE_PRESET = "Preset";

        /// <summary>
        /// アクションフォルダ出力XML用ノード定義：アイテムリスト
        /// </summary>
        private const string OUTPUT_XMLNODE_ITEMLIST = "ItemList";

        /// <summary>
        /// 小画像連動用画像ノード名
        /// </summary>
        private const string OUTPUT_XMLNODE_DEFAULT_SMALL_ANOTHER_IMAGE = "DefaultSmallAnotherImageFile";

        /// <summary>
        /// 連動用画像ノード名
        /// </summary>
        private const string OUTPUT_XMLNODE_DEFAULT_ANOTHER_IMAGE = "DefaultAnotherImageFile";

        /// <summary>
        /// ツールチップ時連動用画像ノード名
        /// </summary>
        private const string OUTPUT_XMLNODE_DEFAULT_TOOLTIP_ANOTHER_IMAGE = "DefaultTootTipAnotherImageFile";

        /// <summary>
        /// サンプルライブラリのパス
        /// </summary>
        private string m_sampleLibraryAddress;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtActionFolderManager(CDtLogicViewModel i_logicVM)
        {
            m_logicVM = i_logicVM;
        }

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static CDtActionFolderManager GetInstance(CDtLogicViewModel i_logicVM)
        {
            // Only the first call constructs the instance, so the view model passed then is the
            // one createDefaultWorkIcon reads resources from; the argument of every later call is
            // ignored.
            if(null == s_actionFolderManager)
            {
                s_actionFolderManager = new CDtActionFolderManager(i_logicVM);
            }
            return s_actionFolderManager;
        }

        // ------------------------------------------------------------
        // CDtOutputIconEditManager インタフェースの実装
        // ------------------------------------------------------------
        /// <summary>
        /// アクションフォルダ情報(利用者のカスタムXML)から、アクションフォルダアイコン情報の作成
        /// </summary>
        public CDtActionFolderIconInfo CreateIconInfo(IXPathNavigable i_basicXml)
        {
            // The finally block pairs each start log with an end log, so the end is logged even on
            // an early return or when a parse throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateIconInfo"));

                CDtActionFolderIconInfo iconInfo = new CDtActionFolderIconInfo();
                // Basic fields are read from any IXPathNavigable, but the image-file extension
                // fields below are read only when the input is an XmlElement; an XPathDocument,
                // for example, yields basic info only.
                SetBasicIconInfoFromXml(iconInfo, i_basicXml);

                XmlElement basicElement = i_basicXml as XmlElement;
                if(null != basicElement)
                {
                    // 拡張情報の設定
                    setExtentionIconInfoFromXml(iconInfo, basicElement);
                }
                return iconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateIconInfo"));
            }
        }


        /// <summary>
        /// アクションフォルダ情報(利用者のカスタムXML)から、アクションフォルダアイコン情報の作成
        /// </summary>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateIcon"));

                // Both inputs must be XmlElement. Null or any other IXPathNavigable gives a null
                // result rather than an exception, so callers must handle a null icon.
                XmlElement user = userNavi as XmlElement;
                if(null == user)
                {
                    return null;
                }
                XmlElement basic = basicNavi as XmlElement;
                if (null == basic)
                {
                    return null;
                }

                // アイコン情報準備
                CDtActionFolderIconInfo iconInfo = null;
                // createDefaultWorkIcon can also return null, when the element has no ID child or
                // its ID is not one of the two buttons it knows.
                if (IsDefaultWorkXmlElement(userNavi))
                {
                    // 初期配置用XMl の場合はデフォルト作成（XMl上のパスを置き換える場合があるため同名メソッドで処理しない）
                    iconInfo = createDefaultWorkIcon(userNavi, basicNavi);
                }
                else
                {
                    iconInfo = new CDtActionFolderIconInfo();
                    // Order matters: basic info and basic extension info first, then the user's
                    // basic info over them, then the user's own child nodes. The image-file
                    // extension fields are never read from the user element.
                    SetBasicIconInfoFromXml(iconInfo, basicNavi);
                    // 拡張情報の設定（先に設定する）
                    setExtentionIconInfoFromXml(iconInfo, basic);

                    SetBasicIconInfoFromXml(iconInfo, userNavi);

                    if (user.HasChildNodes)
                    {
                        // Children are read in document order, so if a node name repeats, the last
                        // readable one wins.
                        foreach (XmlNode outputNode in user.ChildNodes)
                        {
                            // Only a node whose first child is a text node is read. An empty
                            // element such as <Preset/>, or one whose content starts with a
                            // comment or CDATA section, leaves the current value unchanged.
                            XmlText text = outputNode.FirstChild as XmlText;
                            if (null == text)
                            {
                                continue;
                            }

                            // フォルダパス
                            if (outputNode.Name.Equals(OUTPUT_XMLNODE_FOLDER))
                            {
                                // The path is stored exactly as written, without the trimming
                                // applied to Preset below.
                                iconInfo.FolderPath = text.Data;
                            }
                            // アクション種別
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_ACTION))
                            {
                                // Enum.Parse ignores case but throws on text that names no
                                // DtActionType. Child order matters here: a later ActionType node
                                // replaces a Setting set by an earlier ActionSetting
                                // node.
                                iconInfo.ActionType = (DtActionType)Enum.Parse(typeof(DtActionType), text.Data, true);
                            }
                            // アクション設定
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_ACTION_SETTING))
                            {
                                // アクション設定をONはSHOWの拡張という扱い
                                bool isSetting = false;
                                // bool.TryParse accepts True or false in any letter case, with
                                // surrounding whitespace. False, or text such as 1 that fails to
                                // parse, leaves ActionType as it was, so this flag can only
                                // promote to Setting, never undo it.
                                if(false != bool.TryParse(text.Data, out isSetting))
                                {
                                    if(true == isSetting)
                                    {
                                        iconInfo.ActionType = DtActionType.Setting;
                                    }
                                }
                            }
                            // 名前の表示
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_CHANGE))
                            {
                                bool change = false;
                                // Text that fails to parse keeps the IsNameChange already set
                                // rather than forcing it to false.
                                if (false != bool.TryParse(text.Data, out change))
                                {
                                    iconInfo.IsNameChange = change;
                                }
                            }
                            // 連動アイコンの位置
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_CONNECT))
                            {
                                int index = 0;
                                // Text such as 2.5 fails to parse and keeps the index already set.
                                if (int.TryParse(text.Data, out index))
                                {
                                    iconInfo.ConnectValueIndex = index;
                                }
                            }
                            // 指定ダイアログ値
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_PRESET))
                            {
                                iconInfo.PresetValue = text.Data.Trim();
                            }
                            // アイテムリスト
                            else if (outputNode.Name.Equals(OUTPUT_XMLNODE_ITEMLIST))
                            {
                                // Each comma-separated entry fills one slot in order. An entry
                                // that fails to parse becomes 0 rather than being dropped, so
                                // positions stay aligned; for example "1, 2,x" gives [1, 2, 0],
                                // since int.TryParse allows the leading space.
                                string[] valueListStrs = text.Data.Split(new char[] { ',' });
                                int[] valueList = new int[valueListStrs.Length];
                                for (int i = 0; i < valueListStrs.Length; ++i)
                                {
                                    int ind = 0;
                                    if (int.TryParse(valueListStrs[i], out ind)) 
                                    {
                                        valueList[i] = ind;
                                    }
                                }

                                iconInfo.SetCurrentItemList(valueList);
                            }
                        }
                    }
                }

                // Null only when the default-work path found nothing to build.
                return iconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateIcon"));
            }
        }


        /// <summary>
        /// 初期配置用XMLアイコンを作成して返す。SampleLibraryVirtualFolderの状態に合わせて
        /// フォルダパスの置換なども行う
        /// </summary>
        private CDtActionFolderIconInfo createDefaultWorkIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            XmlElement user = userNavi as XmlElement;
            if (null == user)
            {
                return null;
            }

            // SampleLibraryPath取得
            if (null == m_sampleLibraryAddress)
            {
                // A CIwException is logged and swallowed, leaving the field null so the lookup is
                // tried again on the next call. Any other exception type propagates to the caller.
                try
                {
                    m_sampleLibraryAddress = CDtLibraryManager.GetInstance().GetSampleLibraryPath();
                }
                catch (CIwException ex)
                {
                    CDtDefines.Logger.LogError("SampleLibraryPath get failed. message={0} at {1}.", ex.Message, "createDefaultWorkIcon");
                }
            }

            // SelectSingleNode("ID") looks only at direct children named ID and takes the first if
            // there are several.
            XmlNode idInfo = user.SelectSingleNode("ID");
            if (null == idInfo)
            {
                CDtDefines.Logger.LogError("ID node not found at {0}.", "createDefaultWorkIcon");
                return null;
            }

            // Stays null for any ID other than the two handled below, so such elements produce no
            // icon.
            CDtActionFolderIconInfo retVal = null;

            // 移動ボタン（担当へ）
            if (idInfo.InnerText == "FAX_RIBBONTAB_MOVE_CHARGE_BUTTON")
            {
                // Starts from the basic XML's values through CreateIconInfo, then overwrites just
                // the fields this button needs.
                CDtActionFolderIconInfo icon = CreateIconInfo(basicNavi);
                icon.Id = "FAX_RIBBONTAB_MOVE_CHARGE_BUTTON";
                // The as cast gives null when the resource is missing or is not a string.
                icon.DisplayName = m_logicVM.Agent.TryFindResource("GL_RIB_2000_0090") as string;
                icon.IsNameChange = true;
                icon.ConnectValueIndex = 1;
                // Together with ConnectValueIndex 1, this fixes the item list to two entries, 1
                // then 0.
                icon.SetCurrentItemList(new[] { 1, 0 });
                // With no sample library path, the display name doubles as the folder path.
                // Otherwise the path is the library path passed through ConcatSeparator, then one
                // resource string, a slash and a second resource string.
                icon.FolderPath = string.IsNullOrEmpty(m_sampleLibraryAddress) ? icon.DisplayName :
                    CDtBrowserPathUtility.ConcatSeparator(m_sampleLibraryAddress) +
                    (string)(m_logicVM.Agent.TryFindResource("GL_SLB_0001_0002")) + "/" +
                    (string)(m_logicVM.Agent.TryFindResource("GL_SLB_0001_0004"));

                // The finished icon is written back into the user element, so the resolved path
                // and names end up in the user's XML as well as in the returned object.
                AddIcon(icon, userNavi, basicNavi);
                retVal = icon;
            }
            // 移動ボタン（処理済み）
            else if (idInfo.InnerText == "FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON")
            {
                // Unlike the charge button, IsNameChange, ConnectValueIndex and the item list keep
                // whatever CreateIconInfo read from the basic XML.
                CDtActionFolderIconInfo icon = CreateIconInfo(basicNavi);
                icon.Id = "FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON";
                icon.DisplayName = m_logicVM.Agent.TryFindResource("GL_RIB_2000_0092") as string;
                icon.FolderPath = string.IsNullOrEmpty(m_sampleLibraryAddress) ? icon.DisplayName : 
                    CDtBrowserPathUtility.ConcatSeparator(m_sampleLibraryAddress) +
                    (string)(m_logicVM.Agent.TryFindResource("GL_SLB_0001_0002")) + "/" +
                    (string)(m_logicVM.Agent.TryFindResource("GL_SLB_0001_0007"));

                AddIcon(icon, userNavi, basicNavi);
                retVal = icon;
            }

            return retVal;
        }


        /// <summary>
        /// 拡張情報の設定
        /// </summary>
        private static void setExtentionIconInfoFromXml(CDtActionFolderIconInfo i_iconInfo, XmlElement i_basicElement)
        {
            // A null or childless element leaves the icon unchanged. Only the three image-file
            // nodes are read; every other child is ignored, and a repeated node overwrites the
            // value set by an earlier one.
            if(null != i_basicElement && i_basicElement.HasChildNodes)
            {
                foreach (XmlNode outputNode in i_basicElement.ChildNodes)
                {
                    // As in CreateIcon, a node whose first child is not a text node is skipped.
                    XmlText text = outputNode.FirstChild as XmlText;
                    if (null == text)
                    {
                        continue;
                    }

                    // 小画像連動用画像ファイル名
                    if (outputNode.Name.Equals(OUTPUT_XMLNODE_DEFAULT_SMALL_ANOTHER_IMAGE))
                    {
                        if (outputNode.FirstChild is XmlText)
                        {
                            i_iconInfo.DefaultSmallAnotherImageFile = text.Data;
                        }
                    }
                    // 連動用画像ファイル名
                    else if (outputNode.Name.Equals(OUTPUT_XMLNODE_DEFAULT_ANOTHER_IMAGE))
                    {
                        if (outputNode.FirstChild is XmlText)
                        {
                            i_iconInfo.DefaultAnotherImageFile = text.Data;
                        }
                    }
                    // ツールチップ時連動用画像ファイル名
                    else if (outputNode.Name.Equals(OUTPUT_XMLNODE_DEFAULT_TOOLTIP_ANOTHER_IMAGE) &&
                        outputNode.FirstChild is XmlText)
                    {
                        i_iconInfo.DefaultToolTipAnotherImageFile = text.Data;
                    }
                }
            }

        }

        /// <summary>
        /// 利用者のカスタムXMLに対して、アイコン情報を追加する
        /// </summary>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"));

                XmlElement user = userNavi as XmlElement;
                CDtActionFolderIconInfo actionFolderIcon = addIconInfo as CDtActionFolderIconInfo;
                // Does nothing, silently, unless userNavi is an XmlElement and the icon is a
                // CDtActionFolderIconInfo.
                if(null == user || null == actionFolderIcon)
                {
                    return;
                }

                // Base icon fields and shortcut keys are written before the action-folder nodes
                // below.
                base.SetXmlFromBasicIconInfo(addIconInfo, user);
                CDtOutputIconEditManager.SetXmlFromBasicIconShortcutKeyInfo(addIconInfo, user);

                // フォルダパス
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FOLDER, actionFolderIcon.FolderPath, userNavi);

                // アクション設定
                string strAction = actionFolderIcon.ActionType.ToString();
                // bool.ToString yields "False" or "True", which bool.TryParse in CreateIcon reads
                // back.
                string strSetting = false.ToString();
                // 設定付き表示は表示の扱い
                if(actionFolderIcon.ActionType.Equals(DtActionType.Setting))
                {
                    // Setting is never written as such. It is stored as
                    // ActionType=Designation plus ActionSetting=True, and CreateIcon turns that
                    // pair back into Setting, so the two sides must change together.
                    strAction = DtActionType.Designation.ToString();
                    strSetting = true.ToString();
                }
                // アクション種別
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION, strAction, userNavi);
                // ActionSetting is always written, even as False. Without that, a stale True left
                // in the XML would turn a plain action into Setting on the next load.
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION_SETTING, strSetting, userNavi);

                // 名前の表示
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_CHANGE,  actionFolderIcon.IsNameChange.ToString(), userNavi);

                // 連動アイコンの位置
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_CONNECT, actionFolderIcon.ConnectValueIndex.ToString(System.Globalization.CultureInfo.InvariantCulture), userNavi);

                // 指定ダイアログ値
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_PRESET, actionFolderIcon.PresetValue, userNavi);

                // アイテムリスト
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ITEMLIST, actionFolderIcon.GetItemListValue(), userNavi);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"));
            }
        }


        /// <summary> 利用者のカスタムXMLに対して、アイコン情報を編集する
        /// 
        /// </summary>
        /// <param name="editIconInfo">編集後のアイコン情報</param>
        /// <param name="userNavi">利用者のカスタムXML</param>
		public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"));

                XmlElement user = userNavi as XmlElement;
                // Returns without writing anything when either argument has the wrong type,
                // matching AddIcon.
                CDtActionFolderIconInfo actionFolderIcon = editIconInfo as CDtActionFolderIconInfo;
                if (null == user || null == actionFolderIcon)
                {
                    return;
                }

                // Unlike AddIcon, the base and shortcut writers get userNavi rather than the cast
                // element; the action-folder nodes written after them match AddIcon's.
                base.SetXmlFromBasicIconInfo(editIconInfo, userNavi);
                CDtOutputIconEditManager.SetXmlFromBasicIconShortcutKeyInfo(editIconInfo, userNavi);

                // フォルダパス
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FOLDER, actionFolderIcon.FolderPath, userNavi);

                // アクション設定
                string strAction = actionFolderIcon.ActionType.ToString();
                string strSetting = false.ToString();
                // 設定付き表示は表示の扱い
                if (actionFolderIcon.ActionType.Equals(DtActionType.Setting))
                {
                    // Same split as in AddIcon: Setting is stored as Designation with
                    // ActionSetting=True so that CreateIcon can rebuild it.
                    strAction = DtActionType.Designation.ToString();
                    strSetting = true.ToString();
                }
                // アクション種別
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION, strAction, userNavi);
                // Written on every edit, False included, so a stale True cannot survive an edit
                // away from Setting.
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION_SETTING, strSetting, userNavi);

                // 名前の表示
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_CHANGE, actionFolderIcon.IsNameChange.ToString(), userNavi);

                // 連動アイコンの位置
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_CONNECT, actionFolderIcon.ConnectValueIndex.ToString(System.Globalization.CultureInfo.InvariantCulture), userNavi);

                // 指定ダイアログ値
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_PRESET, actionFolderIcon.PresetValue, userNavi);

                // アイテムリスト
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ITEMLIST, actionFolderIcon.GetItemListValue(), userNavi);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"));
            }
        }
    }
}
