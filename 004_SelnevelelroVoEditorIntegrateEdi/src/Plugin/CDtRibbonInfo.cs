/*
 * Describes the ribbon an editing mode offers: its tab list and the tab to select when the mode
 * starts, both fixed at construction. It also has two optional settable parts, the customizable
 * controls and a delegate for application menu items, each left null when the mode has none.
 */
using System.Collections.Generic;

using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するリボンの情報
    /// </summary>
    public class CDtRibbonInfo
    {
        /// <summary>
        /// リボンの情報を生成する
        /// </summary>
        /// <param name="i_editModeKey">編集モードのキー</param>
        /// <param name="i_ribbonTabInfoList">編集モードのリボンタブ情報</param>
        /// <param name="i_startRibbonTabInfo">編集モード開始時に選択するリボンタブ情報</param>
        public CDtRibbonInfo(string i_editModeKey, IList<CDtRibbonTabInfo> i_ribbonTabInfoList, CDtRibbonTabInfo i_startRibbonTabInfo)
        {
            this.EditModeKey = i_editModeKey;
            this.RibbonTabInfoList = i_ribbonTabInfoList;
            // The start tab is stored as given, independently of the list; callers supply both.
            this.StartRibbonTabInfo = i_startRibbonTabInfo;
        }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>編集モードのリボンタブ情報</summary>
        public IList<CDtRibbonTabInfo> RibbonTabInfoList { get; private set; }

        /// <summary>編集モード開始時に選択するリボンタブ情報</summary>
        public CDtRibbonTabInfo StartRibbonTabInfo { get; private set; }

        /// <summary>リボンのカスタマイズ対象コントロールの情報 (ない場合は null)</summary>
        public IList<CDtRibbonControlData> RibbonControlDataList { get; set; }

        /// <summary>編集モードのアプリケーションメニュー項目リスト取得処理 (ない場合は null)</summary>
        public GetRibbonApplicationMenuItemListHandler GetRibbonApplicationMenuItemList { get; set; }
    }
}
