/*
 * Rebuilds WPF ribbon tabs, groups and controls from user customization info and keeps the
 * minimized state persisted. ApplyCustomizeRibbonTab first puts RibbonTabList into the order of
 * the info: it moves existing tabs, inserts new ones and drops trailing extras. It then selects a
 * tab and applies each tab's visibility, and UpdateRibbonTabs runs UpdateRibbonTab for each chosen
 * tab to reorder, clone, create and remove its RibbonGroups and controls, and then either save
 * merged key tips or recover them. DeleteRibbonControl and the UpdateTargetRibbonTabs overloads
 * find the tabs affected by an edit and send them through the same UpdateRibbonTab path.
 * RibbonTabList, UserTabCustomizeRibbonInfo, AvailableRibbonControlDataDictionary and
 * CDtRibbonViewModelHelper.MergeTabInfoList are shared by all of these paths. OpenRibbon must come
 * before RecoverIsMinimized, because the recorded state is what stops the IsMinimized setter from
 * saving.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Ribbon;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Resources;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Reflection;
using MessageBox = System.Windows.MessageBox;
using System.Globalization;
using System.Windows.Data;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// CDtRibbon ViewModel基底クラス
    /// </summary>
    public class CDtRibbonViewModelBase : CDtRibbonViewModelBaseCore
    {
        /// <summary>クラス名</summary>
        private const string CLASSNAME = "CDtRibbonViewModelBase";
        /// <summary>クラスID</summary>
        private const int CLASS_ID = 4;

        /// <summary>
        /// Null means no dialog session is open. A value holds the state recorded by OpenRibbon,
        /// and while it is set the IsMinimized setter changes the state without saving it, until
        /// RecoverIsMinimized clears it.
        /// </summary>
        private bool? _IsBeforeMinimized;
        /// <summary>
        /// Backing field for IsMinimized. It is also assigned directly when a failed save rolls the
        /// state back.
        /// </summary>
        private bool _IsMinimized;

        /// <summary>構成最小化フラグ</summary>
        public bool IsMinimized
        {
            get
            {
                return _IsMinimized;
            }

            set
            {
                // Only a real change does anything, so setting the same value neither saves nor
                // raises PropertyChanged.
                if (_IsMinimized != value)
                {
                    _IsMinimized = value;
                    // When no customization info is loaded, the value is only kept in the field
                    // and notified. Nothing is written to the info or saved.
                    if (UserTabCustomizeRibbonInfo != null)
                    {
                        UserTabCustomizeRibbonInfo.IsMinimized = value;

                        // 設定画面を開いていない場合にだけ構成状態の保存を行う
                        if (!_IsBeforeMinimized.HasValue)
                        {
                            // If saving fails with either of the two handled exception types, the
                            // field and the info are both set back to the previous value. Any
                            // other exception propagates with the new value already stored, and
                            // the notification below is not raised.
                            try
                            {
                                SaveIsMinimized();
                            }
                            catch (CDtRibbonCustomizeException)
                            {
                                // 元に戻す
                                _IsMinimized = !value;
                                UserTabCustomizeRibbonInfo.IsMinimized = !value;
                            }
                            catch (FormatException)
                            {
                                // 元に戻す
                                _IsMinimized = !value;
                                UserTabCustomizeRibbonInfo.IsMinimized = !value;
                            }
                        }
                    }

                    // Raised after any rollback, so bindings read the final value, which is the
                    // old one when saving failed.
                    NotifyPropertyChanged("IsMinimized");
                }
            }
        }

        /// <summary>
        /// 前回リボン表示状態を記憶（ダイアログ起動時の一時対応）
        /// </summary>
        public void OpenRibbon()
        {
            // Stores the current state even when it is false, so HasValue becomes true and saving
            // is suspended. Calling this twice overwrites the record: a first call while minimized
            // stores true and expands, and a second call would store false.
            _IsBeforeMinimized = _IsMinimized;

            // 最小化中は一時的に展開する(RecoverIsMinimized で最小化に戻る)
            if (_IsMinimized)
            {
                // Goes through the property so the view is notified. The temporary expansion is
                // not saved because the recorded state is already set.
                IsMinimized = false;
            }
        }

        /// <summary>
        /// 表示状態を記憶した状態に戻す（ダイアログからのロールバック発生時用の一時対応）
        /// </summary>
        public void RecoverIsMinimized()
        {
            // Without an earlier OpenRibbon there is nothing to restore, and only the reset below
            // runs.
            if (_IsBeforeMinimized.HasValue)
            {
                // Example: minimized (true) before the dialog opened, expanded (false) while it is
                // open. Here true != false, so the property is set back to true, and this is still
                // not saved because the recorded state is cleared only afterwards.
                if (IsMinimized != _IsBeforeMinimized)
                {
                    IsMinimized = _IsBeforeMinimized.Value;
                }
            }

            // Cleared last so the restore above is not saved. Changes made after this point are
            // saved again.
            _IsBeforeMinimized = null;
        }

        /// <summary>
        /// 以前のカスタマイズ情報に従ってリボンのタブを更新する
        /// </summary>
        /// <param name="i_ribbonTab">更新されるリボンタブ</param>
        /// <param name="i_tabInfo">カスタマイズ情報</param>
        protected void UpdateRibbonTab(RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
        {
            // Quietly does nothing when either the tab or its info is missing.
            if (null == i_ribbonTab || null == i_tabInfo)
            {
                return;
            }

            // リボンタブの名前を変更
            if (i_tabInfo.IsLabelCustomize)
            {
                // The header is replaced only when the label is customized. Otherwise the tab
                // keeps the header it was built with.
                i_ribbonTab.Header = i_tabInfo.Label;
            }

            // Copies the displayed header back into the info so the info always holds the label on
            // screen. A header that is not a string gives null.
            i_tabInfo.Label = i_ribbonTab.Header as string;

            // The tab's DataContext must implement IDtRibbonTabViewModel, otherwise the cast gives
            // null and the next access throws. Groups are added to, moved in and removed from this
            // same ObservableCollection, and the tab's items follow it.
            ObservableCollection<RibbonGroup> ribbonGroupList = (i_ribbonTab.DataContext as IDtRibbonTabViewModel).RibbonGroupList;

            // (メモ)Remove は存在確認した上で。
            if (ribbonGroupList.Contains(null))
            {
                // Remove takes out only the first null entry.
                ribbonGroupList.Remove(null);
            }

            // クイックアクセスツールバーIDの一覧を作成する
            List<string> qatIDList = new List<string>();
            // Collects the Quick Access Toolbar IDs of the groups already on the tab. Groups
            // without an ID are left out, so they are never matched against the info.
            foreach (RibbonGroup eachGroup in ribbonGroupList)
            {
                if (eachGroup != null)
                {
                    // The Quick Access Toolbar ID is the key that links a RibbonGroup to a group
                    // entry of the info everywhere in this class.
                    string id = RibbonControlService.GetQuickAccessToolBarId(eachGroup) as string;
                    if (id != null)
                    {
                        qatIDList.Add(id);
                    }
                }
            }

            // クイックアクセスツールバーに登録されているリボングループを新しいリボンを再構成する
            createNewGroupAndControl(qatIDList, ribbonGroupList, i_tabInfo);

            // Built after createNewGroupAndControl has added the missing groups. Dictionary.Add
            // throws on a repeated ID, so each group ID must be unique within the tab.
            Dictionary<string, RibbonGroup> qatIDDictionary = toQatIDDictionary(ribbonGroupList);

            // Maps the target position, taken from the group's index in the info, to the group
            // that must end up there.
            Dictionary<int, RibbonGroup> movingGroupDictionary = new Dictionary<int, RibbonGroup>();
            // リボンタブ定義ファイルに定義されている順に移動し、定義ファイルに定義されていないグループ（isRemoveのグループ）はそのままの位置にしておく
            for (int i = 0; i < i_tabInfo.Groups.Count; ++i)
            {
                CDtRibbonCustomizeGroupInfo groupInfo = i_tabInfo.Groups[i];

                // Info groups with no RibbonGroup on the tab are skipped and get no target
                // position.
                if (qatIDDictionary.ContainsKey(groupInfo.ID))
                {
                    RibbonGroup moveGroup = qatIDDictionary[groupInfo.ID];
                    movingGroupDictionary.Add(i, moveGroup);

                    // Groups whose ID is in the escape list keep their current visibility. All
                    // other matched groups take it from the info. The count test only skips the
                    // lookup when the list is empty.
                    if (0 >= CDtRibbonEscapeData.Instance.EscapeGroupIds.Count
                        || !CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(groupInfo.ID))
                    {
                        moveGroup.Visibility = groupInfo.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                    }

                    // After this loop the dictionary holds only groups on the tab whose IDs are
                    // not in the info. They are removed further down.
                    qatIDDictionary.Remove(groupInfo.ID);
                }
            }

            // Moves are made in ascending target order, so groups already placed stay put.
            // Example: list [B, A, C] and info [A, B]. At i=0, A moves from 1 to 0, giving [A, B,
            // C]. At i=1, B is already at 1. C, which is not in the info, stays after them.
            for (int i = 0; i < i_tabInfo.Groups.Count; ++i)
            {
                if (movingGroupDictionary.ContainsKey(i))
                {
                    int currentIndex = ribbonGroupList.IndexOf(movingGroupDictionary[i]);
                    if (currentIndex != i)
                    {
                        ribbonGroupList.Move(currentIndex, i);
                    }
                }
            }

            // リボンタブ定義ファイルに定義されていないグループ（isRemoveのグループ）をリボンから削除
            for (int i = ribbonGroupList.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so removing an entry does not shift the indexes still to
                // be visited.
                string id = RibbonControlService.GetQuickAccessToolBarId(ribbonGroupList[i]) as string;

                // Only groups left in the dictionary are removed. Groups without a Quick Access
                // Toolbar ID are always kept.
                if (id != null && qatIDDictionary.ContainsKey(id))
                {
                    ribbonGroupList.Remove(qatIDDictionary[id]);
                }
            }

            // カスタマイズがあればキーチップを再設定する。カスタマイズがない場合には初期化時に設定されたキーチップを利用するので設定しない
            bool isFind = false;
            // MergeTabInfoList holds the tab definitions whose customization still has to be
            // merged and saved. The tab is looked up by ID, not by reference.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in CDtRibbonViewModelHelper.MergeTabInfoList)
            {
                if (tabInfo.ID.Equals(i_tabInfo.ID))
                {
                    isFind = true;
                    break;
                }
            }

            // A tab still waiting to be merged gets its key tips rebuilt and its definition saved.
            // Any other tab gets its key tips back from the definition file.
            if (isFind)
            {
                try
                {
                    // Rebuilds the control key tips, removes the tab from the merge list so later
                    // updates do not save it again, and writes the user customization file.
                    saveMargeKeyTipXmlDocument(i_ribbonTab, i_tabInfo);
                    // A key tip stored in the info is put on the tab only for customized tabs.
                    // Other tabs keep the key tip set when they were first built.
                    if (i_tabInfo.IsCustomize && i_tabInfo.KeyTip != null)
                    {
                        KeyTipService.SetKeyTip(i_ribbonTab, i_tabInfo.KeyTip);
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from the key tip rebuild or the save is logged and
                    // shown to the user. It is then thrown again as CDtRibbonCustomizeException
                    // together with the user settings path.
                    CDtDefines.Logger.LogErrorException(ex);
                    ShowMessageBox(null, "MG_COM_0001", 3, 1, MessageCaptionID);
                    throw new CDtRibbonCustomizeException(ex.Message, ex, UserRibbonSettingsPath, "CUC", 2);
                }
            }
            else
            {
                // 定義の中に存在しない場合はリボンのキーチップを定義ファイルから回復する。
                CDtRibbonKeyTipManager.RecoverKeyTip(RibbonTabList, i_tabInfo);
            }
        }

        /// <summary>
        /// クイックアクセスツールバーで参照されている親グループのみ、新規RibbonGroupに再設定。
        /// リボンタブ定義ファイルにて存在が確認されたControlのみ生成し、親グループにControlを追加。
        /// </summary>
        /// <param name="i_qatIDList">クイックアクセスツールバーに登録されているリボングループのID一覧</param>
        /// <param name="i_ribbonGroupList"></param>
        /// <param name="i_tabInfo">ユーザーカスタマイズ情報のリボンタブ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ファイルが壊れていても起動出来るように")]
        private void createNewGroupAndControl(List<string> i_qatIDList, ObservableCollection<RibbonGroup> i_ribbonGroupList, CDtRibbonCustomizeTabInfo i_tabInfo)
        {
            // 通常のリボン描画時
            if (!i_tabInfo.IsCustomize && i_ribbonGroupList.Count == 0)
            {
                // An uncustomized tab with no groups has nothing to rebuild. No groups are added,
                // so the later passes of UpdateRibbonTab find nothing to move or remove.
                return;
            }

            // ユーザーカスタマイズ情報から、クイックアクセスツールバーからリボングループ再構築する
            foreach (CDtRibbonCustomizeGroupInfo groupInfo in i_tabInfo.Groups)
            {
                // カレントリボングループ取得
                RibbonGroup ribbonGroup = null;

                // A group already on the tab is reused rather than cloned. The match below is
                // certain, because the ID list was built from this same collection and nothing has
                // been removed from it since.
                if (i_qatIDList.Contains(groupInfo.ID))
                {
                    // Finds the existing group by Quick Access Toolbar ID. FirstOrDefault returns
                    // the first of any groups that share the ID.
                    ribbonGroup = i_ribbonGroupList.Where(
                             (eachRibbonGroup) =>
                             {
                                 string eachGroupId = RibbonControlService.GetQuickAccessToolBarId(eachRibbonGroup) as string;
                                 return groupInfo.ID.Equals(eachGroupId);
                             }
                         ).FirstOrDefault();

                    // 遅延取得対象リボングループのヘッダ再設定
                    if (groupInfo.IsDelayResourceControl
                        && string.IsNullOrEmpty(ribbonGroup.Header as string))
                    {
                        // A delay-loaded group with an empty header gets a clone made only so its
                        // header can be copied. When no clone is available the header stays empty.
                        RibbonGroup groupControl = CDtCustomRibbonHelper.GetClonedElement(AvailableRibbonControlDataDictionary, RibbonTabList, groupInfo) as RibbonGroup;
                        if (null != groupControl)
                        {
                            ribbonGroup.Header = groupControl.Header;
                        }
                    }

                    // updateRibbonGroup changes and returns the same instance, so the group keeps
                    // its place in the list.
                    ribbonGroup = updateRibbonGroup(ribbonGroup, groupInfo);
                }
                else
                {
                    // A group missing from the tab is cloned from the available control data when
                    // possible. Otherwise an empty group is created from the info, and either way
                    // it is appended to the end of the list.
                    ribbonGroup = CDtCustomRibbonHelper.GetClonedElement(AvailableRibbonControlDataDictionary, RibbonTabList, groupInfo) as RibbonGroup;
                    if (null != ribbonGroup)
                    {
                        ribbonGroup = updateRibbonGroup(ribbonGroup, groupInfo);
                    }
                    else
                    {
                        // Reached for groups that cannot be cloned, such as groups created by the
                        // user. The new group carries the info ID as its Quick Access Toolbar ID.
                        ribbonGroup = createNewRibbonGroup(groupInfo);
                    }

                    // 新規に作成したリボングループをリボングループリストに格納する
                    i_ribbonGroupList.Add(ribbonGroup);
                }

                // カスマタマイズ情報かつデフォルトグループではない場合、リボン定義ファイルからコントロール再構築する
                if (groupInfo.IsCustomize && !(groupInfo.IsAddDefaultGroup))
                {
                    // Customized groups that are not default groups are rebuilt entirely from the
                    // info, which replaces whatever updateRibbonGroup added above.
                    ribbonGroup.Items.Clear();
                    foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                    {
                        // Controls are added in the order of the info. Any control that cannot be
                        // cloned is skipped, so the group can end up with fewer items than the
                        // info lists.
                        updateControl(controlInfo, ribbonGroup);
                    }
                }
            }
        }

        /// <summary>
        /// 指定されたリボンタブの定義を、保存する。
        /// </summary>
        /// <param name="i_ribbonTab">設定画面で指定した定義を保存する対象リボンタブ</param>
        /// <param name="i_tabInfo">設定画面で指定した定義情報</param>
        private void saveMargeKeyTipXmlDocument(RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
        {
            // キーチップ再作成
            UpdateKeyTip(i_ribbonTab, i_tabInfo);

            // 定義保存を実施したので、もう一度カスタマイズされた定義でリボンを保存しないように戻しておく
            CDtRibbonViewModelHelper.MergeTabInfoList.Remove(i_tabInfo);

            // ユーザーカスタマイズ定義ファイルを保存する
            CDtRibbonCustomizeXmlDocument.SaveUserCustomizeRibbonTabListXmlDocument(UserRibbonSettingsPath, DefaultRibbonSettingsPath, i_tabInfo.ParentRibbon);
        }

        /// <summary>
        /// リボングループリストから、検索可能なDictionaryに変換する。
        /// </summary>
        /// <param name="ribbonGroupList">クイックアクセスツールバーに登録されているリボングループ</param>
        /// <returns></returns>
        private static Dictionary<string, RibbonGroup> toQatIDDictionary(ObservableCollection<RibbonGroup> ribbonGroupList)
        {
            // The result holds only groups that carry a Quick Access Toolbar ID, mapped to the
            // group itself.
            Dictionary<string, RibbonGroup> qatIDDictionary = new Dictionary<string, RibbonGroup>();
            foreach (RibbonGroup eachRibbonGroup in ribbonGroupList)
            {
                // Groups without an ID are left out, so they can never be moved or removed through
                // this dictionary.
                string eachPartQatId = RibbonControlService.GetQuickAccessToolBarId(eachRibbonGroup) as string;

                if (eachPartQatId != null)
                {
                    // Add throws on a repeated ID, and UpdateRibbonTab does not catch that here.
                    qatIDDictionary.Add(eachPartQatId, eachRibbonGroup);
                }
            }
            return qatIDDictionary;
        }

        /// <summary>
        /// ユーザーカスタマイズ情報からリボングループ再構築する
        /// </summary>
        /// <param name="i_ribbonGroup">再構築される、リボングループ</param>
        /// <param name="i_groupInfo">ユーザーカスタマイズ情報</param>
        private RibbonGroup updateRibbonGroup(RibbonGroup i_ribbonGroup, CDtRibbonCustomizeGroupInfo i_groupInfo)
        {
            // リボングループの更新処理
            RibbonGroup result = i_ribbonGroup;
            // The header is dereferenced here, so a group whose label is customized must already
            // have a header. The header is reassigned only when it differs from the customized
            // label.
            if (i_groupInfo.IsLabelCustomize
                && !(result.Header.Equals(i_groupInfo.Label)))
            {
                // コントロールの名前を変更
                result.Header = i_groupInfo.Label;
            }
            // Writes the header shown on screen back into the info, so the info's label matches
            // the view.
            i_groupInfo.Label = result.Header as string;

            // 動的スプリットボタンを一旦削除する
            IList<Control> removeControlList = new Collection<Control>();
            // Dynamic split buttons are collected first and removed afterwards, because changing
            // Items while enumerating it would break the enumeration.
            foreach (object ribbonItem in result.Items)
            {
                CDtRibbonDynamicSplitButton splitButton = ribbonItem as CDtRibbonDynamicSplitButton;
                if (splitButton != null)
                {
                    removeControlList.Add(splitButton);
                }
            }
            foreach (Control control in removeControlList)
            {
                result.Items.Remove(control);
            }

            // 先ほど再構築したリボングループに対して、そのユーザーカスタマイズに対応するコントロールを追加する。
            foreach (CDtRibbonCustomizeControlInfo controlInfo in i_groupInfo.Controls)
            {
                // Dynamic controls were all removed above, so each one in the info is cloned and
                // added again at the end of the group.
                if (controlInfo.IsDynamic)
                {
                    updateControl(controlInfo, result);
                }
                else if (controlInfo.IsDelayResourceControl
                         && result.Items.Count < i_groupInfo.Controls.Count)
                {
                    // A delay-loaded control is added only while the group holds fewer items than
                    // the info lists, so repeated updates do not duplicate it. The count is
                    // checked again for each control: with 3 info controls and 2 items, one is
                    // added, after which the count is 3 and the next is skipped.
                    updateControl(controlInfo, result);
                }
            }
            // The same instance that was passed in, changed in place.
            return result;
        }

        /// <summary>
        /// ユーザーカスタマイズ情報から新規リボングループを生成する
        /// </summary>
        /// <param name="i_groupInfo">ユーザーカスタマイズ情報</param>
        /// <returns></returns>
        private static RibbonGroup createNewRibbonGroup(CDtRibbonCustomizeGroupInfo i_groupInfo)
        {
            // Sets the Quick Access Toolbar ID to the info ID so later passes, such as the ID
            // dictionary in UpdateRibbonTab, can find the new group.
            RibbonGroup result = new RibbonGroup()
            {
                QuickAccessToolBarId = i_groupInfo.ID,
            };

            //ユーザーカスタマイズ情報がある場合、ラベル情報を与える
            if (i_groupInfo.IsLabelCustomize)
            {
                // Without a customized label the new group has no header, so the line below writes
                // null back into the info.
                result.Header = i_groupInfo.Label;
            }
            // Keeps the info's label equal to what the group displays.
            i_groupInfo.Label = result.Header as string; //カスタマイズされた情報を書き戻す

            // Customized groups get the shared customization icons from CDtRibbonViewModelHelper.
            // Other new groups keep the default images.
            if (i_groupInfo.IsCustomize)
            {
                //カスタマイズした場合リボンイメージを変更
                result.SmallImageSource = CDtRibbonViewModelHelper.CustomizeRibbonGroupSmallIcon;
                result.LargeImageSource = CDtRibbonViewModelHelper.CustomizeRibbonGroupLargeIcon;
            }

            return result;
        }

        /// <summary>
        /// ユーザーカスタマイズ情報からコントロール再構築する
        /// </summary>
        /// <param name="i_controlInfo">ユーザーカスタマイズ情報</param>
        /// <param name="i_ribbonGroup">親リボングループ</param>
        private void updateControl(CDtRibbonCustomizeControlInfo i_controlInfo, RibbonGroup i_ribbonGroup)
        {
            // Clones the control described by the info from the available control data. When no
            // clone is available the method adds nothing.
            FrameworkElement ribbonControl = CDtCustomRibbonHelper.GetClonedElement(AvailableRibbonControlDataDictionary, RibbonTabList, i_controlInfo);
            if (null != ribbonControl)
            {
                //ユーザーカスタマイズ情報がある場合、ラベルコントロールの設定変更
                PropertyInfo lableProperty = null;
                // Reflection checks which label property the cloned control type exposes. A type
                // can expose both Label and Header, and then both are set.
                if (i_controlInfo.IsLabelCustomize)
                {
                    Type clonedRibbonType = ribbonControl.GetType();

                    // UIRibbonButton等のコントロールに対してLabelの設定
                    lableProperty = clonedRibbonType.GetProperty("Label");
                    if (null != lableProperty)
                    {
                        // Controls with a Label property get it through the RibbonControlService
                        // attached Label property.
                        RibbonControlService.SetLabel(ribbonControl, i_controlInfo.Label);
                    }
                    // RibbbonDynamicComboBox等にカスマタイズ情報の設定
                    lableProperty = clonedRibbonType.GetProperty("Header");
                    if (null != lableProperty)
                    {
                        // Controls with a Header property get the label set through reflection.
                        lableProperty.SetValue(ribbonControl, i_controlInfo.Label, null);
                    }
                }
                // Reads the label back so the info matches the clone, including clones whose label
                // was not customized.
                getLabelForControl(ribbonControl, i_controlInfo);
                // Appends the control at the end, so the group's items follow the order in which
                // the info is walked.
                i_ribbonGroup.Items.Add(ribbonControl);
            }
        }

        /// <summary>
        /// コントロールからラベル情報を取得する
        /// </summary>
        /// <param name="ribbonControl">リボンコントロール</param>
        /// <param name="ribbonTabCustomizeControlInfo">コントロールカスタマイズ情報</param>
        private static void getLabelForControl(DependencyObject ribbonControl, CDtRibbonCustomizeControlInfo ribbonTabCustomizeControlInfo)
        {

            // Uses the runtime type so Label and Header are found on any control type.
            Type controlType = ribbonControl.GetType();

            // The Label value comes from the RibbonControlService attached property, not from the
            // property found by reflection.
            PropertyInfo lablePropertyInfo = controlType.GetProperty("Label");
            if (null != lablePropertyInfo)
            {
                // UIRibbonButton等のコントロールから、Label情報の取得
                ribbonTabCustomizeControlInfo.Label = RibbonControlService.GetLabel(ribbonControl);
            }

            // Header is read second, so for a control that has both properties the Header value
            // wins.
            lablePropertyInfo = controlType.GetProperty("Header");
            if (null != lablePropertyInfo)
            {
                // RibbbonDynamicComboBox等から、カスマタイズ情報の取得
                ribbonTabCustomizeControlInfo.Label = lablePropertyInfo.GetValue(ribbonControl, null) as string;
            }
        }

        /// <summary>
        /// 指定したコントロールにデータコンテキストを設定する
        /// </summary>
        /// <param name="i_ribbonTab">使用するリボンタブ</param>
        /// <param name="i_target">リボンボタン</param>
        /// <param name="i_dinamicVM">ボタンに設定するデータ</param>
        private static void setOutputSubMenu(RibbonTab i_ribbonTab, RibbonSplitButton i_target, CDtRibbonDynamicControlViewModelBase i_dinamicVM)
        {
            // Each ID in the dynamic view model's list is looked up as a resource from the tab
            // upward. Every ID must resolve to a RibbonMenuItem, because the result is used right
            // away.
            foreach (string id in i_dinamicVM.ContextResourceList)
            {
                RibbonMenuItem mi = i_ribbonTab.TryFindResource(id) as RibbonMenuItem;
                // The dynamic view model becomes the command parameter, so the item's command
                // receives it when run.
                mi.CommandParameter = i_dinamicVM;
                // Items are added to the split button in the order of the resource list.
                i_target.Items.Add(mi);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonViewModelBase()
        {
            // Merges the shared glossary resource dictionary into the application resources. This
            // needs Application.Current to exist when the view model is built.
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_configurableModeList">設定可能なモード一覧</param>
        /// <param name="i_NotAddableRibbonControlDataIDList">追加不可のリボンコントロールID一覧</param>
        public CDtRibbonViewModelBase(IList<string> i_configurableModeList, IList<string> i_NotAddableRibbonControlDataIDList)
            : base(i_configurableModeList, i_NotAddableRibbonControlDataIDList)
        {
        }

        /// <summary>
        /// 最小化状態を保存する
        /// </summary>
        protected virtual void SaveIsMinimized()
        {
            // Exceptions are not handled here. They reach the IsMinimized setter, which rolls back
            // only on CDtRibbonCustomizeException and FormatException.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASSNAME + "." + CIwLogger.GetMethodName("SaveIsMinimized"));

                // Writes the minimized flag together with the info's version, using both the user
                // and the default settings paths. The setter calls this only when the info is not
                // null.
                CDtRibbonCustomizeXmlDocument.SaveIsMinimizedXmlDocument(UserRibbonSettingsPath, DefaultRibbonSettingsPath, UserTabCustomizeRibbonInfo.IsMinimized, UserTabCustomizeRibbonInfo.Version);
            }
            finally
            {
                // Runs in finally so the end of the function is logged even when the save throws.
                CDtDefines.Logger.LogFunctionEnd(
                    CLASSNAME + "." + CIwLogger.GetMethodName("SaveIsMinimized"));
            }
        }

        /// <summary>
        /// 現在のユーザーカスタマイズ情報に従ってリボンタブを更新する
        /// </summary>
        /// <param name="i_selectedRibbonTabId">初期選択リボンタブ</param>
        /// <param name="i_selectedModeKey">モードキー</param>
        protected override void ApplyCustomizeRibbonTab(CDtRibbonCustomizeRibbonInfo i_ribbonInfo, string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            // The short overload updates every tab after sorting and applying visibility.
            ApplyCustomizeRibbonTab(i_ribbonInfo, i_selectedRibbonTabId, i_selectedModeKey, DtUpdateRibbonTabTarget.AllRibbonTab);
        }
        
        /// <summary>
        /// 現在のユーザーカスタマイズ情報に従ってリボンタブを更新する
        /// </summary>
        /// <param name="i_selectedRibbonTabId">初期選択リボンタブ</param>
        /// <param name="i_selectedModeKey">モードキー</param>
        protected override void ApplyCustomizeRibbonTab(CDtRibbonCustomizeRibbonInfo i_ribbonInfo, string i_selectedRibbonTabId, string i_selectedModeKey, DtUpdateRibbonTabTarget i_updateRibbonTabTarget)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASSNAME + "." + CIwLogger.GetMethodName("ApplyCustomizeRibbonTab"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_ribbonInfo, i_selectedRibbonTabId, i_selectedModeKey, i_updateRibbonTabTarget);

                // Null info skips sorting and visibility. UpdateRibbonTabs is still called below,
                // but it returns at once on null.
                if (null != i_ribbonInfo)
                {
                    // リボン全タブをソートする
                    SortRibbonTab(i_ribbonInfo, i_selectedRibbonTabId, i_selectedModeKey);

                    // Must run after SortRibbonTab, because it pairs info tabs with RibbonTabList
                    // by position.
                    UpdateVisibleInfo(i_ribbonInfo);

                    // Applies the IsVisible flags just copied into each tab's view model.
                    // Subclasses can make this depend on the mode key.
                    foreach (RibbonTab ribbonTab in RibbonTabList)
                    {
                        ChangeRibbonTabVisibility(ribbonTab, i_selectedModeKey);
                    }
                }

                // None changes only order, selection and visibility, and leaves groups and
                // controls as they are.
                if (DtUpdateRibbonTabTarget.None != i_updateRibbonTabTarget)
                {
                    UpdateRibbonTabs(i_ribbonInfo, i_updateRibbonTabTarget);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CLASSNAME + "." + CIwLogger.GetMethodName("ApplyCustomizeRibbonTab"));
            }
        }

        /// <summary>
        /// リボンタブを更新する
        /// </summary>
        /// <param name="i_userTabCustomizeRibbonInfo"></param>
        /// <param name="i_updateRibbonTabTarget"></param>
        protected void UpdateRibbonTabs(CDtRibbonCustomizeRibbonInfo i_userTabCustomizeRibbonInfo, DtUpdateRibbonTabTarget i_updateRibbonTabTarget)
        {
            if (null == i_userTabCustomizeRibbonInfo)
            {
                return;
            }
            
            // Counts customized tabs in info order so each one that is actually updated gets a key
            // tip matching its place.
            int customTabIndex = 0;
            // 各RibbonTab要素を更新
            foreach (CDtRibbonCustomizeTabInfo tabInfo in i_userTabCustomizeRibbonInfo.Tabs)
            {
                // SingleOrDefault throws when two tabs share an ID. Every tab's DataContext must
                // implement IDtRibbonTabViewModel.
                RibbonTab ribbonTab = RibbonTabList.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(tabInfo.ID, StringComparison.Ordinal));

                // Info tabs with no RibbonTab are skipped and do not use up a key tip number.
                if (null!=ribbonTab)
                {
                    // For AllRibbonTab, or any other value, the switch filters nothing and every
                    // matched tab is updated.
                    switch (i_updateRibbonTabTarget)
                    {
                        case DtUpdateRibbonTabTarget.SelectedRibbonTab:
                            // The skip also bypasses the key tip numbering, so with
                            // SelectedRibbonTab a customized selected tab always gets Y1, because
                            // no other tab increments the counter.
                            if (!ribbonTab.IsSelected)
                            {
                                // 選択中リボンタブのみ場合、選択していないリボンタブはスキップ
                                continue;
                            }
                            
                            break;
                        case DtUpdateRibbonTabTarget.DisplayRibbonTab:
                            if (Visibility.Visible != ribbonTab.Visibility)
                            {
                                // 表示可能なリボンタブのみの場合、表示可能なリボンタブ以外はスキップ
                                continue;
                            }
                            // Hidden or collapsed tabs are skipped only when visible tabs alone
                            // were asked for.
                            break;
                    }
                    
                    // Rebuilds the tab's groups and controls before its key tip is renumbered,
                    // because UpdateRibbonTab can set the key tip stored in the info.
                    UpdateRibbonTab(ribbonTab, tabInfo);

                    // カスタマイズしたリボンタブはリボン内の表示順位に合わせてキーチップを再設定
                    if (tabInfo.IsCustomize)
                    {
                        string tmpKeyTip = null;
                        // Incremented before use, so the first customized tab is number 1.
                        customTabIndex++;
                        // Numbers 1 to 9 become Y1 to Y9. Numbers 10 to 18 become YY1 to YY9,
                        // using the number minus 9, so 12 gives YY3.
                        if(1 <= customTabIndex && customTabIndex < 10)
                        {
                            tmpKeyTip = string.Format(CultureInfo.CurrentCulture, "Y{0}", customTabIndex);
                        }
                        else if(10 <= customTabIndex && customTabIndex < 19)
                        {
                            tmpKeyTip = string.Format(CultureInfo.CurrentCulture, "YY{0}", customTabIndex - 9);
                        }
                        else if(19 <= customTabIndex && customTabIndex < 45)
                        {
                            // Numbers 19 to 44 map to the letters A to Z: 19 gives A, 20 gives B
                            // and 44 gives Z, so the key tips run from YYA to YYZ. From 45 on, no
                            // key tip is produced.
                            char keyTipChar = (char)((int)'A' + (customTabIndex - 19));

                            tmpKeyTip = string.Format(CultureInfo.CurrentCulture, "YY{0}", keyTipChar);
                        }
                        // Set even when null, so a tab beyond the numbered range has its key tip
                        // cleared.
                        KeyTipService.SetKeyTip(ribbonTab, tmpKeyTip);
                        // The info stores an empty string rather than null when the tab has no key
                        // tip.
                        if (null != tmpKeyTip)
                        {
                            tabInfo.KeyTip = tmpKeyTip;
                        }
                        else
                        {
                            tabInfo.KeyTip = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ユーザー情報内の指定したリボンタブの定義を、プロダクト共通ファイルのカスタマイズに戻す。
        /// </summary>
        /// <param name="i_targetRibbonTabId">カスタマイズ状況をクリアしたいリボンタブのID</param>
        /// <param name="i_selectRibbonTabId">選択しているリボンタブのが存在する場合には保存に成功したら、元の選択リボンタブに戻す</param>
        /// <param name="i_selectModeKey">選択されているモード情報があれば、保存に成功したら、モード依存の見た目にする</param>
        protected override void RestoreTargetDefaultRibbonTab(string i_targetRibbonTabId, string i_selectRibbonTabId, string i_selectModeKey)
        {
            // The default definition is deep-cloned, so the tab copied into the user info does not
            // share objects with the default info.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASSNAME + "." + CIwLogger.GetMethodName("RestoreTargetDefaultRibbonTab"),
                    "i_targetRibbonTabId:{0}, i_selectRibbonTabId:{1}, i_selectModeKey{2}",
                    i_targetRibbonTabId, i_selectRibbonTabId, i_selectModeKey);
                
                // 初期構成取得
                CDtRibbonCustomizeRibbonInfo defaultRibbonInfo = GetDefaultRibbonInfo().DeepClone();

                // The target ID must exist in the user info, because the next line dereferences
                // the result.
                CDtRibbonCustomizeTabInfo userTab = UserTabCustomizeRibbonInfo.Tabs.SingleOrDefault(x => x.ID.Equals(i_targetRibbonTabId, StringComparison.Ordinal));
                // An uncustomized tab comes from the default definition and is reset to it. A
                // customized tab was created by the user and is deleted.
                if (!userTab.IsCustomize)
                {
                    // 初期構成をユーザー定義構成へ逆転写
                    CDtRibbonCustomizeTabInfo defaultTab = defaultRibbonInfo.Tabs.SingleOrDefault(x => x.ID.Equals(i_targetRibbonTabId, StringComparison.Ordinal));

                    // Replacing the entry at the same index keeps the tab's position in the user
                    // info.
                    var index = UserTabCustomizeRibbonInfo.Tabs.IndexOf(userTab);
                    UserTabCustomizeRibbonInfo.Tabs[index] = defaultTab;
                    RibbonTab ribbonTab = RibbonTabList.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(i_targetRibbonTabId, StringComparison.Ordinal));
                    // UpdateRibbonTab does nothing when no RibbonTab has this ID.
                    UpdateRibbonTab(ribbonTab, defaultTab);
                }
                else
                {
                    // ユーザー独自リボンタブの場合、削除する
                    UserTabCustomizeRibbonInfo.Tabs.Remove(userTab);
                    // The entry has already been removed from the info, so the selection moves to
                    // a remaining tab before the RibbonTab itself is removed. If the requested tab
                    // is not found, the first visible tab of the mode is selected.
                    ChangeSelectedRibbonTab(UserTabCustomizeRibbonInfo, i_selectRibbonTabId, i_selectModeKey);
                    RemoveRibbonTab(UserTabCustomizeRibbonInfo, i_targetRibbonTabId);
                }

                EscapeUserData(false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CLASSNAME + "." + CIwLogger.GetMethodName("RestoreTargetDefaultRibbonTab"));
            }
        }

        /// <summary>
        /// キーチップを更新する
        /// </summary>
        /// <param name="i_ribbonTab"></param>
        /// <param name="i_tabInfo"></param>
        protected override void UpdateKeyTip(RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
        {
            // Key tips are rebuilt by CDtRibbonKeyTipManager from the available control data and
            // all tabs, so the numbering can take the other tabs into account.
            CDtRibbonKeyTipManager.UpdateKeyTip(AvailableRibbonControlDataDictionary, RibbonTabList, i_ribbonTab, i_tabInfo);
        }
        
        /// <summary>
        /// リボンタブの表示非表示の情報を更新する
        /// </summary>
        /// <param name="i_rootInfo"></param>
        protected void UpdateVisibleInfo(CDtRibbonCustomizeRibbonInfo i_rootInfo)
        {
            // A null info is rejected here, unlike UpdateRibbonTabs, which returns quietly.
            if (null == i_rootInfo)
            {
                throw new ArgumentNullException("i_rootInfo");
            }
            
            // Pairs info tab i with RibbonTabList[i] by position, so the two lists must already be
            // in the same order and RibbonTabList must have at least as many entries as the info.
            // Only the view model flag is set; the tab's Visibility changes later in
            // changeVisible.
            for (int i = 0; i < i_rootInfo.Tabs.Count; i++)
            {
                CDtRibbonCustomizeTabInfo ribbonTabInfo = i_rootInfo.Tabs[i];

                (RibbonTabList[i].DataContext as IDtRibbonTabViewModel).IsVisible = ribbonTabInfo.IsVisible;
            }
        }

        /// <summary>
        /// リボンタブを入れ替える
        /// </summary>
        /// <param name="i_rootInfo"></param>
        /// <param name="i_selectedRibbonTabId"></param>
        /// <param name="i_selectedModeKey"></param>
        protected void SortRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            try
            {
                // Logs under the runtime type name, so subclasses appear under their own name.
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("SortRibbonTab"));

                if (null == i_rootInfo)
                {
                    throw new ArgumentNullException("i_rootInfo");
                }

                // After this loop the first Count entries of RibbonTabList match the info order.
                // Example: tabs [A, B, X] and info [B, C, A]. At i=0, B moves to 0, giving [B, A,
                // X]. At i=1, C is missing and is inserted, giving [B, C, A, X]. At i=2, A is
                // already in place.
                for (int i = 0; i < i_rootInfo.Tabs.Count; i++)
                {
                    CDtRibbonCustomizeTabInfo ribbonTabInfo = i_rootInfo.Tabs[i];

                    // SingleOrDefault throws when two tabs share an ID. Every tab's DataContext
                    // must implement IDtRibbonTabViewModel.
                    var ribbonTab = RibbonTabList.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(ribbonTabInfo.ID, StringComparison.Ordinal));
                    if (null != ribbonTab)
                    {
                        MoveRibbonTab(ribbonTab, i);
                    }
                    else
                    {
                        AddNewRibbonTab(i_rootInfo, i, ribbonTabInfo);
                    }
                }

                // Selection happens before trailing tabs are removed. A null ID leaves the
                // selection unchanged, while an empty ID falls back to the mode.
                if(i_selectedRibbonTabId != null)
                {
                    ChangeSelectedRibbonTab(i_rootInfo, i_selectedRibbonTabId, i_selectedModeKey);
                }

                // In the example above, X at index 3 is removed here because the info has only 3
                // tabs.
                RemoveRibbonTab(i_rootInfo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("SortRibbonTab"));
            }
        }

        /// <summary>
        /// Moves a tab within RibbonTabList to a target index. A null tab or a negative index
        /// throws, and a tab that is not in the list is ignored.
        /// </summary>
        protected void MoveRibbonTab(RibbonTab i_ribbonTab, int i_newIndex)
        {
            if (null == i_ribbonTab)
            {
                throw new ArgumentNullException("i_ribbonTab");
            }
            
            if (i_newIndex < 0)
            {
                throw new ArgumentNullException("i_newIndex");
            }
            
            if (RibbonTabList.Contains(i_ribbonTab))
            {
                int currentIndex = RibbonTabList.IndexOf(i_ribbonTab);

                if (currentIndex != i_newIndex)
                {
                    // ObservableCollection.Move raises a single move notification, and the target
                    // must be less than the list's count.
                    RibbonTabList.Move(currentIndex, i_newIndex);
                }
            }
        }
        
        /// <summary>
        /// Creates a tab from customization info and inserts it at the given index. With null tab
        /// info, the info tab at the same index is used. The index must not exceed the list's
        /// count.
        /// </summary>
        protected virtual void AddNewRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo, int i_newIndex, CDtRibbonCustomizeTabInfo i_ribbonTabCustomizeInfo)
        {
            if (null == i_rootInfo)
            {
                throw new ArgumentNullException("i_rootInfo");
            }
            
            CDtRibbonCustomizeTabInfo ribbonTabCustomizeInfo = i_ribbonTabCustomizeInfo;
            if (null == i_ribbonTabCustomizeInfo)
            {
                ribbonTabCustomizeInfo = i_rootInfo.Tabs[i_newIndex];
            }
            
            RibbonTab newRibbonTab = MakeCustomRibbonTab(ribbonTabCustomizeInfo);
            // Inserting shifts later tabs up by one, and the next positions in SortRibbonTab are
            // computed from that shifted list.
            RibbonTabList.Insert(i_newIndex, newRibbonTab);
        }

        /// <summary>
        /// リボンカスタマイズ情報に存在しない末尾のRibbonTabを削除する
        /// </summary>
        /// <param name="i_rootInfo">リボンカスタマイズ情報</param>
        protected void RemoveRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo)
        {
            if (null == i_rootInfo)
            {
                throw new ArgumentNullException("i_rootInfo");
            }
            
            // Only a list longer than the info is trimmed. With 5 tabs and 3 info tabs, indexes 4
            // and then 3 are removed.
            if (i_rootInfo.Tabs.Count < RibbonTabList.Count)
            {
                for (int i = RibbonTabList.Count - 1; i > i_rootInfo.Tabs.Count - 1; i--)
                {
                    RibbonTabList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Builds a tab for a user-created definition, with its label as the header and a private
        /// view model holding an empty group list. The view model's IsVisible starts false until
        /// UpdateVisibleInfo sets it.
        /// </summary>
        protected virtual RibbonTab MakeCustomRibbonTab(CDtRibbonCustomizeBaseInfo i_ribbonTabCustomizeInfo)
        {
            if (null == i_ribbonTabCustomizeInfo)
            {
                throw new ArgumentNullException("i_ribbonTabCustomizeInfo");
            }
            
            // リボンタブカスタマイズデータからリボンタブを作成
            RibbonTab newRibbonTab = new RibbonTab()
            {
                Header = i_ribbonTabCustomizeInfo.Label,
            };

            // データコンテキストにカスタムリボンタブのViewModelを設定
            newRibbonTab.DataContext = new CDtRibbonCustmizeTabViewModel(i_ribbonTabCustomizeInfo.ID);
            // The binding source is the tab itself with the path DataContext.RibbonGroupList, so
            // the tab's items follow the view model's group collection. UpdateRibbonTab edits that
            // collection directly.
            Binding binding = new Binding();
            binding.Source = newRibbonTab;
            binding.Path = new PropertyPath("DataContext.RibbonGroupList");

            BindingOperations.SetBinding(newRibbonTab, ItemsControl.ItemsSourceProperty, binding);

            return newRibbonTab;
        }

        /// <summary>
        /// リボンを選択
        /// </summary>
        /// <param name="i_rootInfo"></param>
        /// <param name="i_selectedRibbonTabId"></param>
        /// <param name="i_selectedModeKey"></param>
        protected virtual void ChangeSelectedRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            // Kept outside the try so the finally block can log the tab actually selected. It
            // stays null when nothing was selected.
            string selectedTabId = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASSNAME + "." + CIwLogger.GetMethodName("ChangeSelectedRibbonTab"),
                    "i_rootInfo={0}, i_selectedRibbonTabId={1}, i_selectedModeKey={2}",
                    i_rootInfo, i_selectedRibbonTabId, i_selectedModeKey);

                if (null == i_rootInfo)
                {
                    throw new ArgumentNullException("i_rootInfo");
                }

                // 引数が渡ってきたらリボンタブを指定する
                CDtRibbonCustomizeTabInfo tabInfo = null;
                // A null or empty ID skips the lookup and goes straight to the mode-based choice.
                if (!string.IsNullOrEmpty(i_selectedRibbonTabId))
                {
                    tabInfo = i_rootInfo.Tabs.FirstOrDefault(
                        delegate(CDtRibbonCustomizeTabInfo eachTabInfo)
                        {
                            return string.Equals(eachTabInfo.ID, i_selectedRibbonTabId, StringComparison.Ordinal);
                        }
                    );
                }

                // The requested tab is rejected only when it is hidden and is neither modal nor
                // contextual, so hidden modal or contextual tabs can still be selected.
                if (null == tabInfo || (false == tabInfo.IsVisible && false == tabInfo.IsModal && false == tabInfo.IsContextual))
                {
                    // 引数が渡ってこなかった場合はモード優先でリボンを指定する

                    string currentModeKey = i_selectedModeKey;

                    // With no mode key, the first visible tab of the common mode is taken.
                    if (string.IsNullOrEmpty(currentModeKey))
                    {
                        // モード関係なく先頭を設定する
                        currentModeKey = CDtRibbonControlData.COMMON_MODE;
                    }

                    // Takes the first visible tab whose mode equals the key, compared ordinally.
                    // When there is none, tabInfo is null and the selection is left unchanged.
                    tabInfo = i_rootInfo.Tabs.Where(delegate(CDtRibbonCustomizeTabInfo eachTabInfo)
                                                        {
                                                            return string.Equals(eachTabInfo.Mode, currentModeKey,
                                                                                 StringComparison.Ordinal);
                                                        }).FirstOrDefault(
                                                            delegate(CDtRibbonCustomizeTabInfo eachTabInfo) { return eachTabInfo.IsVisible; }
                                                        );
                }
                if (null != tabInfo)
                {
                    // 該当するリボンタブを選択する
                    foreach (RibbonTab ribbonTab in RibbonTabList)
                    {
                        IDtRibbonTabViewModel viewModel = ribbonTab.DataContext as IDtRibbonTabViewModel;

                        if (null != viewModel)
                        {
                            if (string.Equals(viewModel.RibbonTabID, tabInfo.ID, StringComparison.Ordinal))
                            {
                                // SetCurrentValue changes the selection without replacing any
                                // binding or style value on IsSelected.
                                ribbonTab.SetCurrentValue(RibbonTab.IsSelectedProperty, true);
                                selectedTabId = viewModel.RibbonTabID;
                                // Stops at the first tab whose ID matches, so only one tab is
                                // selected here.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CLASSNAME + "." + CIwLogger.GetMethodName("ChangeSelectedRibbonTab"),
                    "selectedTabId:{0}", selectedTabId);
            }
        }
        
        /// <summary>
        /// リボンタブの表示非表示
        /// </summary>
        /// <param name="i_targetRibbonTab"></param>
        /// <param name="i_selectedModeKey"></param>
        protected virtual void ChangeRibbonTabVisibility(RibbonTab i_targetRibbonTab, string i_selectedModeKey)
        {
            // Virtual hook. This version ignores the mode key and only applies the view model's
            // IsVisible flag.
            changeVisible(i_targetRibbonTab);
        }

        /// <summary>
        /// 表示非表示の情報のみ適切に反映する
        /// </summary>
        /// <param name="i_targetRibbonTab"></param>
        private static void changeVisible(RibbonTab i_targetRibbonTab)
        {
            // Tabs whose DataContext does not implement IDtRibbonTabViewModel keep their current
            // Visibility.
            IDtRibbonTabViewModel viewModel = i_targetRibbonTab.DataContext as IDtRibbonTabViewModel;
            if (null != viewModel)
            {
                // A hidden tab is Collapsed rather than Hidden, so it takes up no room in the tab
                // row.
                if (viewModel.IsVisible)
                {
                    i_targetRibbonTab.Visibility = Visibility.Visible;
                }
                else
                {
                    i_targetRibbonTab.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary> リボン内のコントロールを削除する </summary>
        /// <param name="i_controlId">削除対象のリボンボタンのID</param>
        public void DeleteRibbonControl(string i_controlId)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASSNAME + "." + CIwLogger.GetMethodName("DeleteRibbonControl"),
                    "Argument1 = {0}", i_controlId);
                
                // Works on the info held by the dialog parameter, which is later assigned to
                // UserTabCustomizeRibbonInfo.
                CDtRibbonTabCustomizeParameter param = InitializeRibbonTabCustomizeDialog();
            
                // Tabs that lost a control, keyed by ID so each tab is rebuilt only once.
                Dictionary<string, CDtRibbonCustomizeTabInfo> updateTabInfo = new Dictionary<string, CDtRibbonCustomizeTabInfo>();
                
                foreach (CDtRibbonCustomizeTabInfo tabInfo in param.RibbonTabCustomizeRibbonInfo.Tabs)
                {
                    foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                    {
                        // Matches are collected first and removed afterwards so that
                        // groupInfo.Controls is not changed while it is being enumerated.
                        IList<CDtRibbonCustomizeControlInfo> removeControlInfoList =
                            new Collection<CDtRibbonCustomizeControlInfo>();
                        
                        // グループ内のコントロールを検索
                        foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                        {
                            // 引数のIDと一致したら削除用のリストに追加
                            if (controlInfo.ID == i_controlId)
                            {
                                // Every matching entry in every group is removed, including
                                // repeated entries in the same group.
                                removeControlInfoList.Add(controlInfo);
                                // A tab is recorded only once, however many of its groups held the
                                // control.
                                if (!updateTabInfo.ContainsKey(tabInfo.ID))
                                {
                                    // 同じリボンタブが入ってこないように
                                    updateTabInfo[tabInfo.ID] = tabInfo;
                                }
                            }
                        }
                        
                        // リストからコントロールを削除
                        foreach (CDtRibbonCustomizeControlInfo removeInfo in removeControlInfoList)
                        {
                            // Removes each collected entry from its group's control list.
                            groupInfo.Controls.Remove(removeInfo);
                        }
                    }
                }
                
                // 利用可能なリボンコントロールのリストからも一緒に削除する
                if (AvailableRibbonControlDataDictionary.ContainsKey(i_controlId))
                {
                    // Removed from the available data too, so later rebuilds cannot clone the
                    // control back into any group.
                    AvailableRibbonControlDataDictionary.Remove(i_controlId);
                }
                
                // Assigned before the rebuild so that the property holds the edited definition
                // when the tabs are updated and saved.
                UserTabCustomizeRibbonInfo = param.RibbonTabCustomizeRibbonInfo;
                
                if (updateTabInfo.Count > 0)
                {
                    // 該当のリボンタブを更新、キーチップも更新
                    foreach (RibbonTab ribbonTab in RibbonTabList)
                    {
                        // Every tab's DataContext must implement IDtRibbonTabViewModel.
                        string tabId = (ribbonTab.DataContext as IDtRibbonTabViewModel).RibbonTabID;
                        if (updateTabInfo.ContainsKey(tabId))
                        {
                            CDtRibbonCustomizeTabInfo tabInfo = updateTabInfo[tabId];
                            // Rebuilds the tab without the deleted control. The available data no
                            // longer has it, so updateControl skips it.
                            UpdateRibbonTab(ribbonTab, tabInfo);
                            // Key tips are rebuilt even if UpdateRibbonTab already did so while
                            // saving a merged tab.
                            UpdateKeyTip(ribbonTab, tabInfo);
                        }
                    }
                }
                
                // A failed save is only logged. The control is still removed from the Quick Access
                // Toolbar afterwards.
                try
                {
                    SaveUserCustomizeTabInfo();
                }
                catch (CDtRibbonCustomizeException e)
                {
                    // 内部的には保存に失敗が起こるが、ユーザーの処理は止めることはしない
                    CDtDefines.Logger.LogErrorException(e);
                }
                
                // ツールを削除
                QuickAccessToolBarManager.DeleteRibbonControl(i_controlId);
            }
            finally
            {
                // Logged in finally, so the end is recorded even if an earlier step threw.
                CDtDefines.Logger.LogFunctionEnd(
                    CLASSNAME + "." + CIwLogger.GetMethodName("DeleteRibbonControl"));
            }
        }
        
        /// <summary> リボン内のコントロールを更新する </summary>
        /// <param name="i_controlIdList">更新対象のリボンボタンのIDリスト</param>
        public virtual void UpdateTargetRibbonTabs(IList<string> i_controlIdList)
        {
            // Uses the current user info.
            UpdateTargetRibbonTabs(i_controlIdList, UserTabCustomizeRibbonInfo);
        }

        /// <summary>
        /// リボン内のコントロールを更新する
        /// </summary>
        /// <param name="i_controlIdList"></param>
        /// <param name="i_userTabCustomizeRibbonInfo"></param>
        protected void UpdateTargetRibbonTabs(IList<string> i_controlIdList, CDtRibbonCustomizeRibbonInfo i_userTabCustomizeRibbonInfo)
        {
            // A null or empty ID list does nothing.
            if (null == i_controlIdList || (0 >= i_controlIdList.Count))
            {
                return;
            }

            if (null != i_userTabCustomizeRibbonInfo)
            {
                // Tabs to rebuild, keyed by tab ID.
                Dictionary<string, CDtRibbonCustomizeTabInfo> updateTabInfo = new Dictionary<string, CDtRibbonCustomizeTabInfo>();
                
                foreach (CDtRibbonCustomizeTabInfo tabInfo in i_userTabCustomizeRibbonInfo.Tabs)
                {
                    // A repeated tab ID in the info is examined only until its first entry has
                    // been recorded.
                    if(Enumerable.Contains(updateTabInfo.Keys, tabInfo.ID))
                    {
                        continue;
                    }
                    
                    // This break leaves the whole tab loop, so when a tab's own ID is in the list,
                    // later tabs are not examined. Example: with ["T1"], only T1 is rebuilt, even
                    // if a later tab holds a group whose ID is in the list.
                    if(i_controlIdList.Contains(tabInfo.ID))
                    {
                        updateTabInfo[tabInfo.ID] = tabInfo;
                        break;
                    }
                    foreach(CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                    {
                        // A matching group ID records the tab, and the break leaves only this
                        // tab's group loop.
                        if(i_controlIdList.Contains(groupInfo.ID))
                        {
                            updateTabInfo[tabInfo.ID] = tabInfo;
                            break;
                        }
                        foreach(CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                        {
                            // A matching control ID records the tab. The break leaves only the
                            // control loop, so the remaining groups are still scanned, which only
                            // sets the same key again.
                            if(i_controlIdList.Contains(controlInfo.ID))
                            {
                                updateTabInfo[tabInfo.ID] = tabInfo;
                                break;
                            }
                        }
                    }
                }
                
                // Only tabs recorded above are rebuilt, and their key tips are not recomputed.
                if (updateTabInfo.Count > 0)
                {
                    // 該当のリボンタブを更新
                    foreach (RibbonTab ribbonTab in RibbonTabList)
                    {
                        string tabId = (ribbonTab.DataContext as IDtRibbonTabViewModel).RibbonTabID;
                        if (updateTabInfo.ContainsKey(tabId))
                        {
                            CDtRibbonCustomizeTabInfo tabInfo = updateTabInfo[tabId];
                            // Each recorded tab is rebuilt through UpdateRibbonTab from its
                            // current info.
                            UpdateRibbonTab(ribbonTab, tabInfo);
                        }
                    }
                }
                
            }
        }

        /// <summary> 内容が含んでいるか確認する </summary>
        /// <param name="tabID">リボンID</param>
        /// <param name="i_controlIdList">更新対象のリボンボタンのIDリスト</param>
        public bool ContainsControlID(string tabID, IList<string> i_controlIdList)
        {
            bool result = false;
            // A null or empty tab ID, or a null list, is logged and answered with false.
            if (string.IsNullOrEmpty(tabID) || null == i_controlIdList)
            {
                CDtDefines.Logger.LogError("ContainsControlID ArgumentException");


                return false;
            }

            // UserTabCustomizeRibbonInfo must be set. Every info tab with this ID is scanned.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in UserTabCustomizeRibbonInfo.Tabs)
            {
                // Tab IDs are compared with the default string comparison, which is ordinal.
                if (tabID.Equals(tabInfo.ID))
                {
                    foreach(CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                    {
                        // A group ID or a control ID in the list counts as a match.
                        if(i_controlIdList.Contains(groupInfo.ID))
                        {
                            result = true;
                            break;
                        }
                        foreach(CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                        {
                            if(i_controlIdList.Contains(controlInfo.ID))
                            {
                                result = true;
                                // The break leaves only the control loop. The group loop
                                // continues, but the result stays true once it is set.
                                break;
                            }
                        }
                    }

                }
            }

            // False when the tab is not found or none of its groups or controls match.
            return result;
        }

        /// <summary> 遅延取得対象フラグを設定する </summary>
        /// <param name="setValue">設定値</param>
        /// <param name="tabID">リボンID</param>
        /// <param name="i_controlIdList">更新対象のリボンボタンのIDリスト</param>
        public void SetIsDelayResourceControl(bool setValue, string tabID, IList<string> i_controlIdList)
        {
            // A null or empty tab ID, or a null list, is logged and nothing changes.
            if (string.IsNullOrEmpty(tabID) || null == i_controlIdList)
            {
                CDtDefines.Logger.LogError("SetDelayResourceControl ArgumentException");
                return;
            }

            // Unlike ContainsControlID, nothing stops early, so every matching group and control
            // in every tab with this ID gets the flag. The flag takes effect on the next
            // UpdateRibbonTab, through createNewGroupAndControl and updateRibbonGroup.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in UserTabCustomizeRibbonInfo.Tabs)
            {
                if (tabID.Equals(tabInfo.ID))
                {
                    foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                    {
                        if (i_controlIdList.Contains(groupInfo.ID))
                        {
                            // The group flag decides whether a group with an empty header gets its
                            // header from a clone.
                            groupInfo.IsDelayResourceControl = setValue;
                        }
                        foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                        {
                            if (i_controlIdList.Contains(controlInfo.ID))
                            {
                                // The control flag lets updateRibbonGroup add the control while
                                // the group has fewer items than the info lists.
                                controlInfo.IsDelayResourceControl = setValue;
                            }
                        }
                    }
                }
            }
        }


        /// <summary> リボン内のコントロールを更新する </summary>
        /// <param name="i_controlId">更新対象のリボンボタンのID</param>
        public void UpdateTargetRibbonTabs(string i_controlId)
        {
            // A null ID throws rather than being ignored like a null list.
            if (null == i_controlId)
            {
                throw new ArgumentNullException("i_controlId");
            }

            // Wraps the single ID in a list and uses the current user info.
            IList<string> tmpIds = new List<string>() { i_controlId };
            UpdateTargetRibbonTabs(tmpIds, UserTabCustomizeRibbonInfo);
        }

        public override string ToString()
        {
            // Adds the base class text after a fixed prefix.
            return string.Format(CultureInfo.CurrentCulture,
                                    "Base: {0} ",
                                    base.ToString());
        }


        /// <summary>
        /// Minimal view model for tabs made by MakeCustomRibbonTab. Its auto-properties raise no
        /// change notifications, so IsVisible reaches the tab only when changeVisible copies it.
        /// </summary>
        private class CDtRibbonCustmizeTabViewModel : IDtRibbonTabViewModel
        {
            /// <summary>コンストラクタ</summary>
            public CDtRibbonCustmizeTabViewModel()
            {
                // This constructor leaves RibbonTabID null. MakeCustomRibbonTab uses the other
                // constructor.
                RibbonGroupList = new ObservableCollection<RibbonGroup>();
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_id">タブID</param>
            public CDtRibbonCustmizeTabViewModel(string i_id)
            {
                // The ID that UpdateRibbonTabs, SortRibbonTab and ChangeSelectedRibbonTab match
                // against the info.
                this.RibbonTabID = i_id;
                RibbonGroupList = new ObservableCollection<RibbonGroup>();
            }
            #region プロパティ

            /// <summary>リボンタブID</summary>
            public string RibbonTabID
            {
                get;
                set;
            }

            /// <summary>表示非表示フラグ{true:表示 false:非表示}</summary>
            public bool IsVisible
            {
                get;
                set;
            }

            /// <summary>リボングループリスト</summary>
            public ObservableCollection<RibbonGroup> RibbonGroupList
            {
                // The tab's ItemsSource binding reads this collection once. Groups added, moved or
                // removed inside it show on the tab through its collection notifications.
                get;
                set;
            }

            /// <summary>リボンタブリソース</summary>
            public ResourceDictionary RibbonTabResource
            {
                get;
                set;
            }
            #endregion //プロパティ
        }
    }
}
