/*
 * Static helpers for a WPF ribbon view model. They open or close the shortcut-key popups ("pins")
 * of CDtRibbonDynamicSplitButton controls, either on the selected tab or on the quick access
 * toolbar. They also merge the ribbon control data, build placeholder RibbonTab objects from
 * per-mode and framework tab info, order that tab info, and set tab Visibility from the IsModal
 * flags. Finally, they switch the editing mode to match the selected tab. Tabs are linked back to
 * their info only through RibbonTabID, read from a DataContext cast to IDtRibbonTabViewModel.
 * CreateDummyRibbonTabInfoList must therefore fill the tab list before the resource and visibility
 * methods can match anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Ribbon名空間のViewModel用ヘルパークラスです。
    /// </summary>
    internal static class CDtRibbonViewModelHelper
    {
        #region ピン立ち処理 用スタティックメソッド群
        /// <summary>
        /// CDtRibbonControlのOuterタブ出力ボタンのピン制御を行います。
        /// </summary>
        /// <param name="i_isOpen">ピン立ちの開閉状態</param>
        /// <param name="i_ribbonTabList">ピン立ち制御対象のリボンタブリスト</param>
        internal static void SwitchRibbonOuterOutputIconPopup(bool i_isOpen,IList<RibbonTab> i_ribbonTabList)
        {
            // A null list is treated as nothing to update; the method returns without touching any
            // button.
            if (i_ribbonTabList == null)
            {
                return;
            }
            // Only the first tab with IsSelected true is handled. Every path inside the if ends
            // with break, so later tabs are never examined.
            foreach (var ribbonTab in i_ribbonTabList)
            {
                // 現在選択状態のタブのピン立ち制御
                if (ribbonTab.IsSelected)
                {
                    // Groups are found only when ItemsSource is a Collection<RibbonGroup>. For a
                    // null or differently typed source, the break leaves the tab loop with no
                    // button changed.
                    var ribbonGroupItemsSource = ribbonTab.ItemsSource as Collection<RibbonGroup>;
                    if (ribbonGroupItemsSource == null)
                    {
                        break;
                    }
                    foreach (var ribbonGroup in ribbonGroupItemsSource)
                    {
                        // Only the direct items of each group are checked here. A split button
                        // nested inside a stack control is not reached, unlike the recursive walk
                        // used for the toolbar.
                        for (int i = 0; i < ribbonGroup.Items.Count; i++)
                        {
                            // Items that are not CDtRibbonDynamicSplitButton, including plain data
                            // items, yield null from the cast and are skipped.
                            var splitButton = ribbonGroup.Items.GetItemAt(i) as CDtRibbonDynamicSplitButton;
                            if (splitButton != null)
                            {
                                splitButton.IsShortcutKeyPopupOpen = i_isOpen;
                            }
                        }
                    }
                    // The selected tab has been processed, so the search over the remaining tabs
                    // stops.
                    break;
                }
            }
        }

        /// <summary>
        /// CDtRibbonControlのQATタブ出力ボタンのピン制御を行います。
        /// </summary>
        /// <param name="i_isOpen">ピン立ちの開閉状態</param>
        /// <param name="i_ribbonTabList">ピン立ち制御対象のリボンタブリスト</param>
        /// <param name="i_ribbonQuickAccessToolBar">ピン立ち制御対象のQATボタン</param>
        /// <param name="i_isMinimized">リボンの折り畳み状態（　true : 畳み, false : 開く　）</param>
        /// <param name="i_showQuickAccessToolBarOnTop">QATをリボンの上部に表示しているかどうか</param>
        internal static void SwitchQatOuterOutputIconPopup(bool i_isOpen, IList<RibbonTab> i_ribbonTabList, RibbonQuickAccessToolBar i_ribbonQuickAccessToolBar, bool i_isMinimized, bool i_showQuickAccessToolBarOnTop)
        {
            // Both the tab list and the toolbar are required; if either is null nothing changes.
            if (i_ribbonTabList == null || i_ribbonQuickAccessToolBar == null)
            {
                return;
            }
            // tabIsVisible becomes true as soon as any one tab reports IsVisible. It stays false
            // for an empty list.
            bool tabIsVisible = false;
            foreach (var ribbonTab in i_ribbonTabList)
            {
                if (ribbonTab.IsVisible)
                {
                    tabIsVisible = true;
                    break;
                }
            }
            // リボンが畳まれて QAT が下の場合はピン立ち制御しない
            if (i_isMinimized && !i_showQuickAccessToolBarOnTop && tabIsVisible)
            {
                return;
            }
            // QATボタンのピン立ち制御
            setDynamicRibbonSplitButtonIsOpenPopup(i_ribbonQuickAccessToolBar, i_isOpen);
        }
        #endregion



        /// <summary>
        /// 各RibbonTabをRibbonに追加するのに必要な情報「RibbonTabInfo」を
        /// フレームワーク部が保持する「RibbonTabInfo」とモード固有の「RibbonTabInfo」から追加・作成します。
        /// </summary>
        /// <remarks>List&lt;CDtRibbonControlData&gt;の生成含む</remarks>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_customizeTabManager">CDtCustomizeTabManagerのインスタンス</param>
        internal static Dictionary<string, CDtRibbonControlData> InitializeAvailableRibbonControlDataDictionary(CDtCommonStatusViewModel i_commonStatusViewModel, CDtCustomizeTabManager i_customizeTabManager)
        {
            // Keys are control IDs. Dictionary.Add throws ArgumentException if
            // RibbonControlDataList holds the same ID twice.
            Dictionary<string, CDtRibbonControlData> availableRibbonControlDataDictionary = new Dictionary<string, CDtRibbonControlData>();
            // toolリボンタブの時のタブ編集に対応したため、常時動的リボンボタン情報を取得し、共通で使用するよう変更しました。

            // 全モード共通の　XAMLに静的に頭に用意されているボタン情報を保持する「CDtRibbonControl」情報を取得
            foreach (var ribbonControl in CDtToolRibbonTabViewModel.RibbonControlDataList)
            {
                // Entries from the tool tab's list go in first, so they win over mode entries that
                // share an ID.
                availableRibbonControlDataDictionary.Add(ribbonControl.ID, ribbonControl);
            }

            // ModeManagerに用意されているモード毎の「CDtRibbonControl」情報を取得・追加
            foreach (var dynamicRibbonControl in i_commonStatusViewModel.ModeManager.AvailableRibbonControlDataDictionary)
            {
                // A mode entry whose key already exists is skipped rather than replacing the
                // earlier entry, which avoids the duplicate-key exception.
                if (!availableRibbonControlDataDictionary.ContainsKey(dynamicRibbonControl.Key))
                {
                    availableRibbonControlDataDictionary.Add(dynamicRibbonControl.Key, dynamicRibbonControl.Value);
                }
            }

            // The customize tab manager receives this same dictionary instance that is returned to
            // the caller.
            i_customizeTabManager.SetDynamicButtonData(availableRibbonControlDataDictionary);

            return availableRibbonControlDataDictionary;
        }

        /// <summary>
        /// 各ツールから提供されているリボン情報から動的もしくは共通の
        /// ダミーリボンタブ情報リストを作成します。
        /// </summary>
        /// <param name="i_dummyRibbonTabInfoList">ダミーリボンタブ情報リスト</param>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_frameworkRibbonTabInfoList">フレームワークが持っているリボンタブ情報リスト</param>
        /// <param name="i_ribbonTabList">リボンタブリスト</param>
        internal static Collection<CDtRibbonTabInfo> CreateDummyRibbonTabInfoList(Collection<CDtRibbonTabInfo> i_dummyRibbonTabInfoList,CDtCommonStatusViewModel i_commonStatusViewModel, List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList,ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // When a collection is passed in, entries are appended to it. Earlier entries remain
            // and are turned into tabs again by the loop below.
            if (i_dummyRibbonTabInfoList == null)
            {
                i_dummyRibbonTabInfoList = new Collection<CDtRibbonTabInfo>();
            }
            // Tab infos of every edit mode are added first, in EditModeList order, followed by the
            // framework tab infos.
            i_commonStatusViewModel.ModeManager.EditModeList
                .SelectMany(editMode => editMode.RibbonInfo.RibbonTabInfoList)
                .ToList()
                .ForEach(ribbonTabInfo =>
                {
                    i_dummyRibbonTabInfoList.Add(ribbonTabInfo);
                });
            foreach (var frameworkRibbonTabInfo in i_frameworkRibbonTabInfoList)
            {
                i_dummyRibbonTabInfoList.Add(frameworkRibbonTabInfo);
            }

            // One new RibbonTab is created and appended for each entry; tabs already in
            // i_ribbonTabList are not removed.
            foreach (var ribbonTabInfo in i_dummyRibbonTabInfoList)
            {
                RibbonTab tab = new RibbonTab();
                tab.Header = ribbonTabInfo.RibbonTabHeader;
                // The tab's DataContext carries the view model. Later lookups cast it to
                // IDtRibbonTabViewModel to read RibbonTabID and IsVisible.
                tab.DataContext = ribbonTabInfo.ViewModel;
                // With no view model supplied, a CDtRibbonTabViewModelBase built from the info's
                // RibbonTabID becomes the DataContext, so the tab still carries its ID.
                if (tab.DataContext == null)
                {
                    tab.DataContext = new CDtRibbonTabViewModelBase(ribbonTabInfo.RibbonTabID);
                }
                i_ribbonTabList.Add(tab);
            }
            return i_dummyRibbonTabInfoList;
        }

        /// <summary>
        /// ダミーリボンタブにリソースを追加します。
        /// CDtRibbonView.AddResourceAtDummyRibbonTabメソッド内で
        /// 再描画するとフリーズしてしまう問題が確認されたので、フラグ管理が必要になったため、
        /// 分割・メソッド化を行いました。
        /// </summary>
        /// <param name="i_dummyRibbonTabInfoList">ダミーリボンタブ情報リスト</param>
        /// <param name="i_ribbonTabList">モード毎リボンタブリスト</param>
        internal static void AddResourceAtDummyRibbonTab(Collection<CDtRibbonTabInfo> i_dummyRibbonTabInfoList, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // Performance start and end markers bracket the merge loop. The end marker is written
            // only when the loop finishes normally.
            CDtDefines.Logger.LogPerformanceStart("AddResourceAtDummyRibbonTab");
            foreach (var ribbonTab in i_ribbonTabList)
            {
                // Tabs whose DataContext is not an IDtRibbonTabViewModel get no resources.
                var viewModel = ribbonTab.DataContext as IDtRibbonTabViewModel;
                if (viewModel != null)
                {
                    foreach (var ribbonTabInfo in i_dummyRibbonTabInfoList)
                    {
                        // The first info with a matching ID and a non-null Resource is merged,
                        // then the break stops the search. At most one dictionary is added per tab
                        // per call.
                        if (ribbonTabInfo.RibbonTabID.Equals(viewModel.RibbonTabID)
                            && ribbonTabInfo.Resource != null)
                        {
                            ribbonTab.Resources.MergedDictionaries.Add(ribbonTabInfo.Resource);
                            break;
                        }
                    }
                }
            }
            CDtDefines.Logger.LogPerformanceEnd("AddResourceAtDummyRibbonTab");
        }

        /// <summary>
        /// 各ツールから提供されているリボンタブ情報からフレームワークのリボンタブ情報と共に、
        /// 優先順位を考慮したリボンタブ情報リストを作成して返却します。
        /// </summary>
        /// <remarks>
        /// この戻した情報のIDを元に配置するタブの優先順位を制御します。
        /// 引数の情報と戻す内容は異なります。KISS!
        /// </remarks>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_frameworkRibbonTabInfoList">フレームワークが持っているリボンタブ情報リスト</param>
        /// <returns>リボンタブリスト</returns>
        internal static List<CDtRibbonTabInfo> CreateSortedRibbonTabInfoList(CDtCommonStatusViewModel i_commonStatusViewModel ,List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList)
        {
            // The order is built in three parts. First come the current mode's tabs except the
            // selected tab, then framework tabs except "ToolRibbonTab", then tabs whose
            // EditModeKey differs from the current mode. Example: mode A with A1 (selected) and
            // A2, framework F1 and ToolRibbonTab, mode B with B1 → [A2, F1, B1].
            List<CDtRibbonTabInfo> sortedRibbonTabInfoList = (from eachEditingMode in i_commonStatusViewModel.ModeManager.EditModeList
                                  from eachRibbonTabInfo in eachEditingMode.RibbonInfo.RibbonTabInfoList
                                  where eachRibbonTabInfo.EditModeKey.Equals(i_commonStatusViewModel.ModeManager.CurrentEditingModeKey)
                                  && !eachRibbonTabInfo.RibbonTabID.Equals(i_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID)
                                  select (eachRibbonTabInfo)).ToList();

            // Framework tabs are filtered only on the "ToolRibbonTab" ID. A framework tab that is
            // currently selected is therefore still included.
            sortedRibbonTabInfoList.AddRange(
                i_frameworkRibbonTabInfoList.Where(tabInfo => !tabInfo.RibbonTabID.Equals("ToolRibbonTab")));

            // This query checks only EditModeKey against the current mode. Tabs of other modes are
            // appended after the framework tabs in EditModeList order.
            List<CDtRibbonTabInfo> beforeModeRibbonTabInfoList = (from eachEditingMode in i_commonStatusViewModel.ModeManager.EditModeList
                                                                        from eachRibbonTabInfo in eachEditingMode.RibbonInfo.RibbonTabInfoList
                                                                        where !eachRibbonTabInfo.EditModeKey.Equals(i_commonStatusViewModel.ModeManager.CurrentEditingModeKey)
                                                                        select (eachRibbonTabInfo)).ToList();
            sortedRibbonTabInfoList.AddRange(beforeModeRibbonTabInfoList);
            return sortedRibbonTabInfoList;
        }

        /// <summary>
        /// 現在の各ツールから提供されているリボン情報を元にリボンタブの表示状態を決定します。
        /// </summary>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_ribbonTabList">各ツールから提供されている現在のリボンタブリスト</param>
        /// <param name="i_viewModel">CDtRibbonViewModelのインスタンス</param>
        internal static void SetVisibleCurrentRibbonTabInfo(CDtCommonStatusViewModel i_commonStatusViewModel, ObservableCollection<RibbonTab> i_ribbonTabList, CDtRibbonViewModel i_viewModel)
        {
            // First throws InvalidOperationException when no edit mode matches the EditModeKey of
            // the current tab info.
            CDtEditingMode currentEditingMode = i_commonStatusViewModel.ModeManager.EditModeList.Where(eachEditMode =>
                i_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.EditModeKey.Equals(eachEditMode.EditModeKey)).First();

            // This is a deferred query, so the tab info list is enumerated again on each Contains
            // call in the loop.
            IEnumerable<string> ribbonTabIDList =
                from ribbonTabInfo in currentEditingMode.RibbonInfo.RibbonTabInfoList
                select ribbonTabInfo.RibbonTabID;

            // IsModifiedRibbonTab is true only while this loop changes Visibility. It is set back
            // to false after the loop completes.
            i_viewModel.IsModifiedRibbonTab = true;
            foreach (var ribbonTab in i_ribbonTabList)
            {

                var viewModel = ribbonTab.DataContext as IDtRibbonTabViewModel;
                // A tab is shown only if its view model exists, its ID belongs to the current mode
                // and its view model IsVisible is true. Every other tab is collapsed, including
                // framework tabs and tabs without a view model.
                if (viewModel != null
                    && ribbonTabIDList.Contains(viewModel.RibbonTabID)
                    && viewModel.IsVisible)
                {
                    ribbonTab.Visibility = Visibility.Visible;
                }
                else
                {
                    ribbonTab.Visibility = Visibility.Collapsed;
                }

            }
            i_viewModel.IsModifiedRibbonTab = false;
        }

        /// <summary>
        /// 現在保持している「IsModal」情報からモーダル(ツール)リボンタブ以外の表示状態を決定します。
        /// </summary>
        /// <remarks>
        /// 各辞書情報は下部に挙げる関数にて独自に作成
        /// 引数は分割のためのメソッドを切った時から whichメランコリー状態です（＞＜）
        /// </remarks>
        /// <param name="i_frameworkRibbonTabInfoList">フレームワークが持っているリボンタブ情報リスト</param>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_ribbonTabList">各ツールから提供されている現在のリボンタブリスト</param>
        internal static void SetVisibleExceptModalRibbonTab(List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList, CDtCommonStatusViewModel i_commonStatusViewModel, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // Framework tabs are processed first, then edit-mode tabs. Both helpers only set
            // Visible, so tabs they do not match keep their existing Visibility.
            setVisibleExceptModalRibbonTabAccordingFramework(i_frameworkRibbonTabInfoList, i_ribbonTabList);
            setVisibleExceptModalRibbonTabAccordingEditModeList(i_commonStatusViewModel, i_ribbonTabList);
        }

        private static void setVisibleExceptModalRibbonTabAccordingFramework(List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // ToDictionary throws ArgumentException if two framework tab infos share a
            // RibbonTabID.
            Dictionary<string, bool> frameworkRibbonTabInfoIsModalList = i_frameworkRibbonTabInfoList.ToDictionary(eachRibbonTabInfo => eachRibbonTabInfo.RibbonTabID, eachRibbonTabInfo => eachRibbonTabInfo.IsModal);

            // A tab becomes Visible when its ID is a framework tab with IsModal false and its view
            // model IsVisible. Framework IDs absent from the dictionary are left untouched.
            i_ribbonTabList.Select(tab => new { tab = tab, vm = tab.DataContext as IDtRibbonTabViewModel })
                .Where(e => e.vm != null && frameworkRibbonTabInfoIsModalList.ContainsKey(e.vm.RibbonTabID) && !frameworkRibbonTabInfoIsModalList[e.vm.RibbonTabID] && e.vm.IsVisible)
                .Select(e => e.tab)
                .ToList().ForEach(tab => tab.Visibility = Visibility.Visible);
        }

        private static void setVisibleExceptModalRibbonTabAccordingEditModeList(CDtCommonStatusViewModel i_commonStatusViewModel, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // An ID is collected only when both the mode and the tab info are non-modal. A
            // non-modal tab inside a modal mode is not shown here.
            List<string> ribbonTabIDList = i_commonStatusViewModel.ModeManager.EditModeList
                .SelectMany(eachMode => eachMode.RibbonInfo.RibbonTabInfoList, (eachMode, eachRibbonTabInfo) => new { eachMode = eachMode, eachRibbonTabInfo = eachRibbonTabInfo })
                .Where(e => !e.eachMode.IsModal && !e.eachRibbonTabInfo.IsModal)
                .Select(e => e.eachRibbonTabInfo.RibbonTabID)
                .ToList(); ;

            // ToList materialises the matches before ForEach changes Visibility on each tab.
            i_ribbonTabList.Select(tab => new { tab = tab, vm = tab.DataContext as IDtRibbonTabViewModel })
                .Where(e => e.vm != null && ribbonTabIDList.Contains(e.vm.RibbonTabID) && e.vm.IsVisible)
                .Select(e => e.tab)
                .ToList().ForEach(tab => tab.Visibility = Visibility.Visible);
        }

        /// <summary>
        /// 現在保持している「IsModal」情報からモーダル(ツール)リボンタブを非表示にします。
        /// </summary>
        /// <remarks>
        /// 各辞書情報は下部に挙げる関数にて独自に作成
        /// 引数は分割のためのメソッドを切った時から whichメランコリー状態です（＞＜）
        /// </remarks>
        /// <param name="i_frameworkRibbonTabInfoList">フレームワークが持っているリボンタブ情報リスト</param>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_ribbonTabList">各ツールから提供されている現在のリボンタブリスト</param>
        internal static void SetCollapsedModalRibbonTab(List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList, CDtCommonStatusViewModel i_commonStatusViewModel, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // This mirrors SetVisibleExceptModalRibbonTab but only collapses tabs; it never makes
            // any tab Visible.
            setCollapsedModalRibbonTabAccordingFramework(i_frameworkRibbonTabInfoList, i_ribbonTabList);
            setCollapsedModalRibbonTabAccordingEditModeList(i_commonStatusViewModel, i_ribbonTabList);
        }

        private static void setCollapsedModalRibbonTabAccordingFramework(List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // The same duplicate-ID rule applies: ToDictionary throws if framework tab IDs repeat.
            Dictionary<string, bool> frameworkRibbonTabInfoIsModalList = i_frameworkRibbonTabInfoList.ToDictionary(eachRibbonTabInfo => eachRibbonTabInfo.RibbonTabID, eachRibbonTabInfo => eachRibbonTabInfo.IsModal);

            // Only tabs whose view model IsVisible is true are collapsed. Modal tabs with
            // IsVisible false keep whatever Visibility they already have.
            i_ribbonTabList.Select(tab => new { tab = tab, vm = tab.DataContext as IDtRibbonTabViewModel })
                .Where(e => e.vm != null && frameworkRibbonTabInfoIsModalList.ContainsKey(e.vm.RibbonTabID) && frameworkRibbonTabInfoIsModalList[e.vm.RibbonTabID] && e.vm.IsVisible)
                .Select(e => e.tab)
                .ToList().ForEach(tab => tab.Visibility = Visibility.Collapsed);
        }

        private static void setCollapsedModalRibbonTabAccordingEditModeList(CDtCommonStatusViewModel i_commonStatusViewModel, ObservableCollection<RibbonTab> i_ribbonTabList)
        {
            // Unlike the show path, the mode's own IsModal flag is ignored here. Any tab info
            // marked modal is collected, whatever its mode.
            List<string> ribbonTabIDList = i_commonStatusViewModel.ModeManager.EditModeList
                .SelectMany(eachMode => eachMode.RibbonInfo.RibbonTabInfoList, (eachMode, eachRibbonTabInfo) => new { eachMode = eachMode, eachRibbonTabInfo = eachRibbonTabInfo })
                .Where(e => e.eachRibbonTabInfo.IsModal)
                .Select(e => e.eachRibbonTabInfo.RibbonTabID)
                .ToList();

            // A tab's ID may match both a framework and an edit-mode entry; collapsing it twice
            // has the same result.
            i_ribbonTabList.Select(tab => new { tab = tab, vm = tab.DataContext as IDtRibbonTabViewModel })
                .Where(e => e.vm != null && ribbonTabIDList.Contains(e.vm.RibbonTabID) && e.vm.IsVisible)
                .Select(e => e.tab)
                .ToList().ForEach(tab => tab.Visibility = Visibility.Collapsed);
        }

        /// <summary>
        /// 現在保持している「xxIsModal」情報が変化したか調べ、EditModeManagerの情報を更新します。
        /// </summary>
        /// <param name="i_commonStatusViewModel">CDtCommonStatusViewModelのインスタンス</param>
        /// <param name="i_frameworkRibbonTabInfoList">フレームワークが持っているリボンタブ情報リスト</param>
        internal static void EditingModeChanged(CDtCommonStatusViewModel i_commonStatusViewModel, List<CDtRibbonTabInfo> i_frameworkRibbonTabInfoList)
        {
            // The start and end function logs sit around a try/finally, so the end log is written
            // on every exit.
            CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            CDtDefines.Logger.LogPerformance("ModeChange_Start");
            try
            {
                // This null check sits inside the try, so the early return still reaches the end
                // log in the finally.
                if (i_commonStatusViewModel == null)
                {
                    return;
                }

                CDtEditingMode currentEditingMode = null;
                // 現在のリボンタブ選択情報
                CDtRibbonTabInfo currentRibbonTabInfo = i_frameworkRibbonTabInfoList.Where(eachRibbonTabInfo => eachRibbonTabInfo.RibbonTabID.Equals(i_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID)).FirstOrDefault();
                if (currentRibbonTabInfo != null) //現在のリボンタブがフレームワークタブである場合、ただEditModeKeyを更新して終了。
                {
                    // モードレスの時はモード変更しない
                    if (!i_commonStatusViewModel.ModeManager.CurrentEditingMode.IsModal)
                    {
                        currentRibbonTabInfo.EditModeKey = i_commonStatusViewModel.ModeManager.CurrentEditingModeKey;
                        return;
                    }

                    // While a modal mode is active, the target is the mode whose key was last
                    // stored on this framework tab. If no mode has that key, the result is null
                    // and no switch happens.
                    currentEditingMode = i_commonStatusViewModel.ModeManager.EditModeList.Where(eachEditMode => eachEditMode.EditModeKey.Equals(currentRibbonTabInfo.EditModeKey)).FirstOrDefault();
                }
                else //現在のリボンタブはツールタブの場合
                {
                    // CurrentEditingMode内に格納されているRibbonTabInfoに
                    // InternalProperty.CurrentRibbonTabInfoのRibbonTabIDと同じものているかどうか判定する
                    currentEditingMode = i_commonStatusViewModel.ModeManager.CurrentEditingMode.RibbonInfo.RibbonTabInfoList
                        .Where(ribbonTabInfo => ribbonTabInfo.RibbonTabID.Equals(i_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID))
                        .Select(ribbonTabInfo => i_commonStatusViewModel.ModeManager.CurrentEditingMode).FirstOrDefault();


                    // CurrentEditingMode内に存在しない場合のみ、全ツールを探す
                    if (currentEditingMode == null)
                    {
                        // Otherwise the first other mode in EditModeList order that owns a tab
                        // with this ID is chosen. The result is null if none does.
                        currentEditingMode = i_commonStatusViewModel.ModeManager.EditModeList
                            .SelectMany(eachEditMode => eachEditMode.RibbonInfo.RibbonTabInfoList,
                                (eachEditMode, ribbonTabInfo) => new { eachEditMode = eachEditMode, ribbonTabInfo = ribbonTabInfo })
                            .Where(e => e.ribbonTabInfo.RibbonTabID.Equals(i_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID) && !e.eachEditMode.EditModeKey.Equals(i_commonStatusViewModel.ModeManager.CurrentEditingModeKey))
                            .Select(e => e.eachEditMode)
                            .FirstOrDefault();
                    }
                }


                // The modes are compared by reference. The key is assigned only when a mode was
                // found and it differs from the current one, and that assignment is what switches
                // the mode.
                if (currentEditingMode != null && currentEditingMode != i_commonStatusViewModel.ModeManager.CurrentEditingMode)
                {
                    CDtDefines.Logger.LogPerformance("S_setCurrentEditingModeKey");
                    // 編集モードを切り替える
                    i_commonStatusViewModel.ModeManager.CurrentEditingModeKey = currentEditingMode.EditModeKey;
                    CDtDefines.Logger.LogPerformance("E_setCurrentEditingModeKey");
                }
            }
            finally
            {
                // The end log is written on every path, including the null and framework-tab early
                // returns.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 指定の CDtRibbonDynamicSplitButton のピン制御を行います。
        /// </summary>
        /// <param name="i_itemsControl">検索対象の ItemsControl ここから検索を始め、下位を再帰的に見る</param>
        /// <param name="i_isOpen">ピン立ちの有無</param>
        private static void setDynamicRibbonSplitButtonIsOpenPopup(ItemsControl i_itemsControl, bool i_isOpen)
        {
            // A null ItemsControl is a no-op, which also ends the recursion.
            if (i_itemsControl != null)
            {
                var items = i_itemsControl.Items;
                for (int i = 0; i < items.Count; ++i)
                {
                    // Each item is tested in order. A split button is set directly, and a stack
                    // control is recursed into. For any other DependencyObject, its children are
                    // searched. For a data item, its generated container is searched.
                    var item = items.GetItemAt(i);
                    var dynamicRibbonSplitButton = item as CDtRibbonDynamicSplitButton;
                    if (dynamicRibbonSplitButton == null)
                    {
                        var stackControl = item as CDtRibbonStackControl;
                        if (stackControl != null)
                        {
                            setDynamicRibbonSplitButtonIsOpenPopup(stackControl, i_isOpen);
                        }
                        else
                        {
                            var dependencyObject = item as DependencyObject;
                            if (dependencyObject != null)
                            {
                                // The search returns a single button, so at most one split button
                                // per item is updated on this path.
                                dynamicRibbonSplitButton = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtRibbonDynamicSplitButton>(dependencyObject);
                            }
                            else
                            {
                                // Data items are not visual, so their generated container is used.
                                // If no container has been generated yet, the result is null and
                                // the item is skipped.
                                var frameworkElement = i_itemsControl.ItemContainerGenerator.ContainerFromItem(item);

                                if (frameworkElement != null)
                                {
                                    dynamicRibbonSplitButton = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtRibbonDynamicSplitButton>(frameworkElement);
                                }
                            }
                        }
                    }
                    // Each path that found a button sets the pin state here; recursed stack
                    // controls already updated their own buttons.
                    if (dynamicRibbonSplitButton != null)
                    {
                        dynamicRibbonSplitButton.IsShortcutKeyPopupOpen = i_isOpen;
                    }
                }
            }
        }


    }
}
