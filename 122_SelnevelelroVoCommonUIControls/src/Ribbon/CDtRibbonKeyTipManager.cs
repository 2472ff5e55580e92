/*
 * Reassigns Ribbon KeyTips within one tab so that no KeyTip equals or is a prefix of another, and
 * later reapplies the saved result. UpdateKeyTip copies default KeyTips from cloned default
 * elements onto the live controls, group launchers, gallery items and groups. It then flags every
 * entry that clashes with an earlier one, and gives flagged controls and launchers the next entry
 * of a Y pool and flagged groups the next entry of a Z pool. Each outcome is written to both the
 * element and the customization model. RecoverKeyTip reads those model values back onto the tab.
 * The static pools are rebuilt at the start of each update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
  // *******************************************************
  // *******************************************************
  //　　【WDT独自部品】
  // *******************************************************
  // *******************************************************
  /// <summary>
  /// This module assigns and recovers the KeyTips of the tabs, groups and controls of the Ribbon.
  /// </summary>
  public static class CDtRibbonKeyTipManager
  {
    #region 変数

    /// <summary>
    /// KeyTip List of Controls
    /// </summary>
    private static List<string> s_controlKeyTipList;

    /// <summary>
    /// KeyTip List of Groups
    /// </summary>
    private static List<string> s_groupKeyTipList;

    #endregion

    #region Public Method

    #region UpdateKeyTip

    /// <summary>
    /// This method updates the KeyTip of the Tab specified.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonTab">Ribbon Tab</param>
    /// <param name="i_tabInfo">Tab Information</param>
    public static void UpdateKeyTip(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
                                    ObservableCollection<RibbonTab> i_ribbonTabList, RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      // A null tab or tab info is rejected with ArgumentNullException before any KeyTip is read or
      // written.
      if(i_ribbonTab == null)
      {
        throw new ArgumentNullException("i_ribbonTab");
      }

      if(i_tabInfo == null)
      {
        throw new ArgumentNullException("i_tabInfo");
      }

      // Contextual and modal tabs return here unchanged, and a tab whose IsVisible is false is
      // skipped below, so none of their elements draw from the pools. Otherwise order matters:
      // createKeyTipList must refill the static pools before changeControlKeyTip and
      // changeGroupKeyTip take from them.
      if (i_tabInfo.IsContextual == true || i_tabInfo.IsModal == true)
      {
        return;
      }

      // Visibilityが折りたたみになっているタブはKeyTipを割り振らない
      if (i_ribbonTab.IsVisible == true)
      {
        // Create The KeyTip list
        createKeyTipList(i_tabInfo);

        // Change the KeyTip of control
        changeControlKeyTip(createKeyTipInfoList(i_availableRibbonControlDataDictionary, i_ribbonTabList, i_ribbonTab, i_tabInfo));
        // Change the KeyTip of group
        changeGroupKeyTip(createGroupKeyTipInfoList(i_availableRibbonControlDataDictionary, i_ribbonTabList, i_ribbonTab, i_tabInfo));
      }
    }

    #endregion

    #region KeyTipの作成・更新処理（グループ以外の項目）

    /// <summary>
    /// This method returns the list of information of the KeyTip.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonTab">Ribbon Tab</param>
    /// <param name="i_tabInfo">Tab Information</param>
    /// <returns>List of information of the KeyTip</returns>
    /// <exception cref="CDtKeytipCreateException">faild in the acquisition of groupID</exception>
    private static List<CDtDefaultKeyTipInfo> createKeyTipInfoList(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
                                                                   ObservableCollection<RibbonTab> i_ribbonTabList, RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      // Counts CDtRibbonDynamicSplitButton controls across the whole tab, not per group, so they
      // are numbered Q1, Q2, … in the order met; the tenth one wraps to Q1 because 9 % 9 + 1 = 1.
      int ribbonSplitButtonLoopCount = 0;
      // Groups are matched to their infos by position (see createGroupIDDictionary); a group info
      // whose ID got no entry there is skipped below.
      Dictionary<string, RibbonGroup> groupIDDictionary = createGroupIDDictionary(i_ribbonTab, i_tabInfo);
      // Entries are appended in visiting order, and that order decides conflicts: an earlier entry
      // keeps its default KeyTip while a later clashing one is flagged, and flagged entries then
      // take pool KeyTips in this same order.
      List<CDtDefaultKeyTipInfo> defaultKeyTipInfoList = new List<CDtDefaultKeyTipInfo>();

      // Walks groups in tab-info order, which fixes both the conflict order and the order of
      // Y-pool assignment across groups.
      foreach (CDtRibbonCustomizeGroupInfo ribbonGroupInfo in i_tabInfo.Groups)
      {
        if (groupIDDictionary.ContainsKey(ribbonGroupInfo.ID) == true)
        {
          // Maps control IDs, plus the group's own ID when it is a CDtCustomRibbonGroup, to live
          // elements; throws CDtKeytipCreateException when the group's items and its Controls list
          // cannot be paired.
          Dictionary<string, FrameworkElement> controlIDDictionary = createControlIDDictionary(groupIDDictionary, ribbonGroupInfo);
          // Runs one step past the last control: the extra step, where controlIndex equals
          // Controls.Count, handles the group itself so its dialog launcher button is recorded
          // after all of its controls. With three controls, indexes 0–2 are controls and index 3
          // is the group.
          for (int controlIndex = 0; controlIndex < ribbonGroupInfo.Controls.Count + 1; controlIndex++)
          {
            CDtRibbonCustomizeBaseInfo targetControlInfo = null;

            // Controls with no live element under their ID are skipped; the group step always
            // passes this test and is checked further below.
            if (controlIndex == ribbonGroupInfo.Controls.Count || controlIDDictionary.ContainsKey(ribbonGroupInfo.Controls[controlIndex].ID) == true)
            {
              bool isGroupLoop = (controlIndex == ribbonGroupInfo.Controls.Count);

              // グループがカスタマイズ対象でない場合コントロールを作成しない
              if (isGroupLoop)
              {
                CDtCustomRibbonGroup customRibbonGroup = null;
                // The group's own ID is only in the dictionary when the group is a
                // CDtCustomRibbonGroup, so for any other group type this stays null.
                if (controlIDDictionary.ContainsKey(ribbonGroupInfo.ID))
                {
                  customRibbonGroup = controlIDDictionary[ribbonGroupInfo.ID] as CDtCustomRibbonGroup;
                }

                if (customRibbonGroup == null)
                {
                  // Leaves the loop on the group step when there is no launcher to handle; since
                  // it is the last step, no control is missed.
                  break;
                }
                targetControlInfo = ribbonGroupInfo;
              }
              else
              {
                targetControlInfo = ribbonGroupInfo.Controls[controlIndex];
              }

              FrameworkElement targetControl = controlIDDictionary[targetControlInfo.ID];
              string keyTip = null;

              // Customized items get no default KeyTip, so keyTip stays null and, unless the item
              // is a split button, it is not recorded; non-customized items inherit the KeyTip of
              // the default element rebuilt by CDtCustomRibbonHelper.
              if (targetControlInfo.IsCustomize == false)
              {
                if (isGroupLoop == false)
                {
                  // This also writes the default KeyTip onto the live control, so a control that
                  // is never flagged keeps showing its default.
                  keyTip = initializeKeyTip(i_availableRibbonControlDataDictionary, i_ribbonTabList, targetControl, ribbonGroupInfo.Controls[controlIndex]);
                }
                else
                {
                  // On the group step the default launcher KeyTip comes from the cloned group; if
                  // no clone is built, the launcher keeps its current value and nothing is
                  // recorded for it.
                  CDtCustomRibbonGroup clonedElement = CDtCustomRibbonHelper.GetClonedElement(i_availableRibbonControlDataDictionary, i_ribbonTabList, targetControlInfo) as CDtCustomRibbonGroup;
                  if (clonedElement != null)
                  {
                    keyTip = clonedElement.LauncherButtonKeyTip;
                    ((CDtCustomRibbonGroup)targetControl).LauncherButtonKeyTip = keyTip;
                  }
                }
              }
              
              // Customizableでなくデフォルトでも割り振らないコントロールは何もしない

              if (targetControl.GetType() == typeof(CDtRibbonDynamicSplitButton))
              {
                // Quick menu keytip ctrl
                keyTip = string.Format(CultureInfo.CurrentCulture, "Q{0}", (ribbonSplitButtonLoopCount % 9) + 1);
                // The check above uses the exact type, so subclasses of the split button are not
                // numbered here; the Q KeyTip replaces any default or null value read before, even
                // for customized split buttons.
                KeyTipService.SetKeyTip(targetControl, keyTip);
                ribbonSplitButtonLoopCount++;
              }

              // Only elements that end with a non-empty KeyTip enter the list, so elements without
              // one never draw from the Y pool.
              if (string.IsNullOrEmpty(keyTip) == false)
              {
                CDtDefaultKeyTipInfo defaultKeyTipInfo = new CDtDefaultKeyTipInfo(targetControlInfo, targetControl, keyTip);
                defaultKeyTipInfoList.Add(defaultKeyTipInfo);

                // The entry is added before the conflict check because that check expects to find
                // the new entry itself among entries starting with its full KeyTip.
                updateKeyTipInfoList(defaultKeyTipInfoList, defaultKeyTipInfo, keyTip);
              }

              // Ribbon Gallery InnerControlsにKeyTipをセットする
              CDtRibbonGallery inRibbonGallery = targetControl as CDtRibbonGallery;
              // Gallery items are appended right after the gallery's own entry, if any, so they
              // follow it both in conflict order and in pool assignment.
              if (inRibbonGallery != null)
              {
                setGalleryInnerControlKeyTipInfo(
                  i_availableRibbonControlDataDictionary,
                  i_ribbonTabList,
                  defaultKeyTipInfoList,
                  inRibbonGallery,
                  targetControlInfo);
              }
            }
          }
        }
      }

      // Group-step entries carry a CDtRibbonCustomizeGroupInfo and all others a
      // CDtRibbonCustomizeControlInfo; changeControlKeyTip tells them apart by type.
      return defaultKeyTipInfoList;
    }

    #region Private Method（KeyTip作成・更新処理用）

    #region updateKeyTipInfoList

    /// <summary>
    /// Method that updates a KeyTipInfoList
    /// </summary>
    /// <param name="i_keyTipInfoList">List of information of the KeyTip</param>
    /// <param name="i_defaultKeyTipInfo">Default KeyTipInfo</param>
    /// <param name="i_keyTip">KeyTip allotted currently</param>
    private static void updateKeyTipInfoList(List<CDtDefaultKeyTipInfo> i_keyTipInfoList, CDtDefaultKeyTipInfo i_defaultKeyTipInfo, string i_keyTip)
    {
      // Checks every prefix of the new KeyTip. For shorter prefixes it looks for an entry whose
      // whole KeyTip equals that prefix; for the full length it looks for any entry whose KeyTip
      // starts with the new one, which always includes the new entry. Example: with "A" recorded
      // first and "AB" added, prefix "A" finds the "A" entry, so "AB" is flagged; with "AB" first
      // and "A" added, the full-length search finds "AB" before "A", so "A" is flagged.
      for (int keyStr = 1; keyStr < i_keyTip.Length + 1; keyStr++)
      {
        string modifyCheckKeyTip = i_keyTip.Substring(0, keyStr);
        List<CDtDefaultKeyTipInfo> modifyList;
        if (keyStr == i_keyTip.Length)
        {
          modifyList = i_keyTipInfoList.FindAll(
            delegate(CDtDefaultKeyTipInfo info)
            {
              // The length test keeps Substring from throwing on KeyTips shorter than the new one.
              return keyStr <= info.keyTip.Length && info.keyTip.Substring(0, keyStr) == modifyCheckKeyTip;
            });
        }
        else
        {
          modifyList = i_keyTipInfoList.FindAll(
            delegate(CDtDefaultKeyTipInfo info)
            {
              return info.keyTip == modifyCheckKeyTip;
            });
        }
        // If the first match is the new entry, nothing recorded earlier clashes at this length and
        // no flag changes; otherwise the new entry is flagged, and every match after the first is
        // flagged too, so only the earliest recorded match keeps its default.
        if (0 < modifyList.Count && modifyList[0] != i_defaultKeyTipInfo)
        {
          if (i_defaultKeyTipInfo.isModify == false)
          {
            i_defaultKeyTipInfo.isModify = true;
          }

          // The first match in list order is never flagged by this loop, even when it is the
          // longer KeyTip, such as "AB" against a new "A".
          bool isFirst = true;
          foreach (CDtDefaultKeyTipInfo modifyInfo in modifyList)
          {
            if (modifyInfo.isModify == false)
            {
              if (isFirst == false)
              {
                modifyInfo.isModify = true;
              }
            }
            isFirst = false;
          }
        }
      }
    }

    #endregion
    #region setGalleryInnerControlKeyTipInfo

    /// <summary>
    /// Ribbon Gallery InnerControlsにKeyTipをセットする
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="io_keyTipInfoList">List of information of the KeyTip</param>
    /// <param name="i_inRibbonGallery">RibbonGallery InnerControlsにDefaultで配置されている親</param>
    /// <param name="i_inRibbonGalleryCustomizeInfo">RibbonGallery InnerControlsにDefaultで配置されている親のカスタマイズ情報</param>
    private static void setGalleryInnerControlKeyTipInfo(
      Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
      ObservableCollection<RibbonTab> i_ribbonTabList,
      List<CDtDefaultKeyTipInfo> io_keyTipInfoList,
      CDtRibbonGallery i_inRibbonGallery,
      CDtRibbonCustomizeBaseInfo i_inRibbonGalleryCustomizeInfo)
    {
      if (i_inRibbonGallery == null)
      {
        return;
      }

      CDtRibbonCustomizeControlInfo customizeControlInfo = i_inRibbonGalleryCustomizeInfo as CDtRibbonCustomizeControlInfo;

      // Add項目を選択しているカスタマイズの場合、選択した項目の情報を更新
      if (customizeControlInfo != null && customizeControlInfo.ParentGroup.IsCustomize && customizeControlInfo.ParentGroup.IsAddDefaultGroup == false)
      {
        // For a gallery in a customized group that is not the added default group, layout is
        // forced so item containers exist before they are looked up; ContainerFromIndex returns
        // null for items not yet generated, and those would be skipped below.
        if (i_inRibbonGallery.HasItems || i_inRibbonGallery.ItemsSource != null)
        {
          i_inRibbonGallery.UpdateLayout();
        }
      }
      // A gallery with no items records nothing.
      if (i_inRibbonGallery.HasItems == false)
      {
        return;
      }

      // The ListView located under the gallery is scanned item by item; items whose container,
      // button or QuickAccessToolBarId is missing are skipped.
      ListView listView = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ListView>(i_inRibbonGallery);
      if (listView != null)
      {
        for (int index = 0; index < listView.Items.Count; index++)
        {
          ListViewItem listViewItem = listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
          if (listViewItem != null)
          {
            ButtonBase buttonBase = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ButtonBase>(listViewItem);
            if (buttonBase != null)
            {
              // The button's QuickAccessToolBarId links the item to its sub-control info; a
              // non-string id is treated like a missing one.
              string qatId = RibbonControlService.GetQuickAccessToolBarId(buttonBase) as string;
              if (qatId != null)
              {
                CDtRibbonCustomizeControlInfo controlInfo = null;
                // 表示が可能なもののみ取得する
                if (customizeControlInfo.SubControls.Count > 0)
                {
                  // SingleOrDefault throws InvalidOperationException if two sub-control infos
                  // share this ID.
                  controlInfo = customizeControlInfo.SubControls.SingleOrDefault(info => info.ID.Equals(qatId));
                }

                // 存在しなければカスタマイズ情報を作成する
                if (controlInfo == null)
                {
                  // An item without stored info gets a new sub-control info that is added to the
                  // customization model itself, so it outlives this call; it copies the gallery
                  // info's Mode and points back to it as ParentControl.
                  controlInfo = new CDtRibbonCustomizeControlInfo()
                  {
                    ID = qatId,
                    Mode = customizeControlInfo.Mode,
                    ParentControl = customizeControlInfo,
                  };

                  // KeyTip初期化で表記順序が変更する可能性がある為、KeyTip付与の支障を避けるため
                  // デフォルト表記順での位置に挿入する
                  if (index < customizeControlInfo.SubControls.Count)
                  {
                    // Inserting at the item's display index keeps SubControls in default display
                    // order: item 2 with five stored sub-controls goes to position 2 and the rest
                    // move down, while item 7 with five is appended.
                    customizeControlInfo.SubControls.Insert(index, controlInfo);
                  }
                  else
                  {
                    customizeControlInfo.SubControls.Add(controlInfo);
                  }
                }

                // Like other controls, the item takes its default clone's KeyTip, which is written
                // onto the button, and enters the shared list only when that KeyTip is non-empty.
                string keyTip = initializeKeyTip(i_availableRibbonControlDataDictionary, i_ribbonTabList, buttonBase, controlInfo);
                if (string.IsNullOrEmpty(keyTip) == false)
                {
                  CDtDefaultKeyTipInfo defaultKeyTipInfo = new CDtDefaultKeyTipInfo(controlInfo, buttonBase, keyTip);
                  io_keyTipInfoList.Add(defaultKeyTipInfo);

                  updateKeyTipInfoList(io_keyTipInfoList, defaultKeyTipInfo, keyTip);
                }
              }
            }
          }
        }
      }
    }

    #endregion

    #endregion

    #endregion

    #region KeyTipの作成・更新処理（グループ）

    #region createGroupKeyTipInfoList

    /// <summary>
    /// This method returns the list of information of the KeyTip.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonTab">Ribbon Tab</param>
    /// <param name="i_tabInfo">Tab Information</param>
    /// <returns>List of information of the KeyTip</returns>
    /// <exception cref="CDtKeytipCreateException">faild in the acquisition of groupID</exception>
    private static List<CDtDefaultGroupKeyTipInfo> createGroupKeyTipInfoList(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
                                                                             ObservableCollection<RibbonTab> i_ribbonTabList, RibbonTab i_ribbonTab, CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      // Builds the group list like createKeyTipInfoList builds the control list, except that every
      // matched group is recorded even without a KeyTip, and a group with a null or empty KeyTip
      // is flagged at once so it draws from the Z pool.
      Dictionary<string, RibbonGroup> groupIDDictionary = createGroupIDDictionary(i_ribbonTab, i_tabInfo);
      List<CDtDefaultGroupKeyTipInfo> defaultGroupKeyTipInfoList = new List<CDtDefaultGroupKeyTipInfo>();

      foreach (CDtRibbonCustomizeGroupInfo ribbonGroupInfo in i_tabInfo.Groups)
      {
        if (groupIDDictionary.ContainsKey(ribbonGroupInfo.ID) == true)
        {
          // グループについてのKeyTipをセットする処理
          FrameworkElement targetGroup = groupIDDictionary[ribbonGroupInfo.ID];
          string groupKeyTip = null;

          // カスタマイズ不可できない場合KeyTipをそのまま使う
          if (ribbonGroupInfo.IsCustomize == false)
          {
            // Customized groups skip this call, keep a null KeyTip and are therefore flagged
            // below.
            groupKeyTip = initializeGroupKeyTip(i_availableRibbonControlDataDictionary, i_ribbonTabList, targetGroup, ribbonGroupInfo);
          }

          CDtDefaultGroupKeyTipInfo defaultKeyTipInfo = new CDtDefaultGroupKeyTipInfo(ribbonGroupInfo, targetGroup, groupKeyTip);

          defaultGroupKeyTipInfoList.Add(defaultKeyTipInfo);
          // The conflict check mirrors updateKeyTipInfoList, except that entries without a KeyTip
          // are filtered out before their KeyTip is compared.
          if (string.IsNullOrEmpty(groupKeyTip) == false)
          {
            for (int keyStr = 1; keyStr < groupKeyTip.Length + 1; keyStr++)
            {
              string modifyCheckKeyTip = groupKeyTip.Substring(0, keyStr);
              List<CDtDefaultGroupKeyTipInfo> modifyList;
              if (keyStr == groupKeyTip.Length)
              {
                modifyList = defaultGroupKeyTipInfoList.FindAll(
                  delegate(CDtDefaultGroupKeyTipInfo info)
                  {
                    return !string.IsNullOrEmpty(info.keyTip) && keyStr <= info.keyTip.Length && info.keyTip.Substring(0, keyStr) == modifyCheckKeyTip;
                  });
              }
              else
              {
                modifyList = defaultGroupKeyTipInfoList.FindAll(
                  delegate(CDtDefaultGroupKeyTipInfo info)
                  {
                    return !string.IsNullOrEmpty(info.keyTip) && info.keyTip == modifyCheckKeyTip;
                  });
              }
              // The earliest recorded group among the matches keeps its default and later ones are
              // flagged; two groups both defaulting to "G" leave the first with "G" and send the
              // second to the Z pool.
              if (0 < modifyList.Count && modifyList[0] != defaultKeyTipInfo)
              {
                if (defaultKeyTipInfo.isModify == false)
                {
                  defaultKeyTipInfo.isModify = true;
                }

                bool isFirst = true;
                foreach (CDtDefaultGroupKeyTipInfo modifyInfo in modifyList)
                {
                  if (modifyInfo.isModify == false)
                  {
                    if (isFirst == false)
                    {
                      modifyInfo.isModify = true;
                    }
                  }
                  isFirst = false;
                }
              }
            }
          }
          else
          {
            // A group without a KeyTip always receives the next Z-pool KeyTip, or an empty one
            // once the pool is exhausted.
            defaultKeyTipInfo.isModify = true;
          }
        }
      }

      return defaultGroupKeyTipInfoList;
    }

    #endregion

    #region Private Method（KeyTip作成・更新処理用）

    #region createGroupIDDictionary

    /// <summary>
    /// This method returns the dictionary which researches the RibbonGroup from GroupID
    /// </summary>
    /// <param name="i_tab">Target RibbonTab</param>
    /// <param name="i_tabInfo">Target CustomizeTab</param>
    /// <returns>GroupID Dictionary</returns>
    private static Dictionary<string, RibbonGroup> createGroupIDDictionary(RibbonTab i_tab, CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      // The tab's DataContext must be an IDtRibbonTabViewModel; otherwise the cast yields null and
      // reading RibbonGroupList throws NullReferenceException.
      ObservableCollection<RibbonGroup> ribbonGroupList = (i_tab.DataContext as IDtRibbonTabViewModel).RibbonGroupList;

      Dictionary<string, RibbonGroup> groupIDDictionary = new Dictionary<string, RibbonGroup>();
      // Pairs the i-th live group with the i-th group info, so both must be in the same order and
      // Groups must be at least as long; a shorter Groups list throws ArgumentOutOfRangeException
      // and a repeated ID throws ArgumentException.
      for (int groupIndex = 0; groupIndex < ribbonGroupList.Count; groupIndex++)
      {
        groupIDDictionary.Add(i_tabInfo.Groups[groupIndex].ID, ribbonGroupList[groupIndex]);
      }

      return groupIDDictionary;
    }

    #endregion

    #region createControlIDDictionary

    /// <summary>
    /// This method returns the Dictionary which researches Element from ControlID
    /// </summary>
    /// <param name="groupIDDictionary">GroupID dictionary</param>
    /// <param name="ribbonGroupInfo">RibbonGroup</param>
    /// <returns>The Dictionary which wants to acquire from renew control ID</returns>
    /// <exception cref="CDtKeytipCreateException">faild in the acquisition of groupID</exception>
    private static Dictionary<string, FrameworkElement> createControlIDDictionary(Dictionary<string, RibbonGroup> groupIDDictionary, CDtRibbonCustomizeGroupInfo ribbonGroupInfo)
    {
      // Pairs live elements with control infos by position: index advances once per direct item
      // and once per child of a RibbonControlGroup, so Controls lists the flattened children in
      // display order. Items [Button, RibbonControlGroup{A, B}, Gallery] map to Controls[0], [1],
      // [2] and [3].
      Dictionary<string, FrameworkElement> controlIDDictionary = new Dictionary<string, FrameworkElement>();
      int index = 0;

      // A group ID absent from the dictionary yields an empty dictionary.
      if (groupIDDictionary.ContainsKey(ribbonGroupInfo.ID) == true)
      {
        CDtCustomRibbonGroup customizableRibbonGroup = groupIDDictionary[ribbonGroupInfo.ID] as CDtCustomRibbonGroup;
        if (customizableRibbonGroup != null)
        {
          try
          {
            // The group is keyed by its own ID so that createKeyTipInfoList can reach its launcher
            // through this dictionary; a control info with the same ID then fails to be added
            // below.
            controlIDDictionary.Add(ribbonGroupInfo.ID, customizableRibbonGroup);
          }
          catch (Exception exception)
          {
            // Failures are logged with the tab and group IDs and rethrown as
            // CDtKeytipCreateException, keeping the original exception as the inner one.
            CDtDefines.Logger.LogError("faild in the acquisition of groupID:Tab[{0}] Group[{1}]", ribbonGroupInfo.ParentTab.ID, ribbonGroupInfo.ID);
            CDtDefines.Logger.LogErrorException(exception);
            throw new CDtKeytipCreateException(exception.Message, exception, "CUC", StructureCode.KeytipCreateException);
          }
        }

        for (int elementsIndex = 0; elementsIndex < groupIDDictionary[ribbonGroupInfo.ID].Items.Count; elementsIndex++)
        {
          FrameworkElement element = groupIDDictionary[ribbonGroupInfo.ID].Items.GetItemAt(elementsIndex) as FrameworkElement;

          // The exact-type test means only RibbonControlGroup itself is flattened; a subclass is
          // mapped as a single element.
          if (element.GetType() == typeof(RibbonControlGroup))
          {
            foreach (FrameworkElement control in (element as RibbonControlGroup).Items)
            {
              try
              {
                // An index past the end of Controls or a duplicate ID raises here and becomes
                // CDtKeytipCreateException.
                controlIDDictionary.Add(ribbonGroupInfo.Controls[index].ID, control);
              }
              catch (Exception exception)
              {
                CDtDefines.Logger.LogError("faild in the acquisition of groupID:Tab[{0}] Group[{1}]", ribbonGroupInfo.ParentTab.ID, ribbonGroupInfo.ID);
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtKeytipCreateException(exception.Message, exception, "CUC", StructureCode.KeytipCreateException);
              }
              finally
              {
                index++;
              }
            }
          }
          else
          {
            try
            {
              controlIDDictionary.Add(ribbonGroupInfo.Controls[index].ID, element);
            }
            catch (Exception exception)
            {
              CDtDefines.Logger.LogError("faild in the acquisition of groupID.(TabID:[{0}] GroupID:[{1}])", ribbonGroupInfo.ParentTab.ID, ribbonGroupInfo.ID);
              CDtDefines.Logger.LogErrorException(exception);
              throw new CDtKeytipCreateException(exception.Message, exception, "CUC", StructureCode.KeytipCreateException);
            }
            finally
            {
              index++;
            }
          }
        }
      }

      return controlIDDictionary;
    }

    #endregion

    #endregion

    #endregion

    #region KeyTip情報のTabへの反映
    #region changeControlKeyTip

    /// <summary>
    /// This method changes KeyTip of controls.
    /// </summary>
    /// <param name="i_keyTipInfoList">List of information of the KeyTip</param>
    private static void changeControlKeyTip(List<CDtDefaultKeyTipInfo> i_keyTipInfoList)
    {
      // Walks the entries in recorded order, so the first flagged entry receives Y1, the next Y2,
      // and so on; the pool holds 44 KeyTips (Y1–Y9, YY1–YY9, YYA–YYZ) and is shared by controls
      // and launcher buttons.
      foreach (CDtDefaultKeyTipInfo info in i_keyTipInfoList)
      {
        CDtRibbonCustomizeControlInfo controlInfo = info.ribbonBaseInfo as CDtRibbonCustomizeControlInfo;
        CDtRibbonCustomizeGroupInfo groupInfo = info.ribbonBaseInfo as CDtRibbonCustomizeGroupInfo;

        if (info.isModify == true)
        {
          if (controlInfo != null)
          {
            // Each pool KeyTip is removed once used, so no two flagged entries receive the same
            // KeyTip within one update.
            if (0 < s_controlKeyTipList.Count)
            {
              controlInfo.KeyTip = s_controlKeyTipList[0];
              KeyTipService.SetKeyTip(info.ribbonControl, s_controlKeyTipList[0]);
              s_controlKeyTipList.RemoveAt(0);
            }
            else
            {
              // With the pool empty, the model stores an empty string and the element's KeyTip is
              // cleared; RecoverKeyTip later reapplies that empty string, since it only skips
              // null.
              controlInfo.KeyTip = string.Empty;
              KeyTipService.SetKeyTip(info.ribbonControl, null);
            }
          }
          else if (groupInfo != null && info.ribbonControl is CDtCustomRibbonGroup)
          {
            if (0 < s_controlKeyTipList.Count)
            {
              // For a group entry the pool KeyTip goes to the launcher button of the
              // CDtCustomRibbonGroup, not to the group itself.
              groupInfo.LauncherButtonKeyTip = s_controlKeyTipList[0];
              (info.ribbonControl as CDtCustomRibbonGroup).LauncherButtonKeyTip = s_controlKeyTipList[0];
              s_controlKeyTipList.RemoveAt(0);
            }
            else
            {
              groupInfo.LauncherButtonKeyTip = string.Empty;
              (info.ribbonControl as CDtCustomRibbonGroup).LauncherButtonKeyTip = null;
            }
          }
        }
        else
        {
          // An unflagged entry stores null in the model, meaning it keeps its default;
          // RecoverKeyTip then leaves such elements alone instead of reapplying a value.
          if (controlInfo != null)
          {
            controlInfo.KeyTip = null;
          }
          else if (groupInfo != null)
          {
            groupInfo.LauncherButtonKeyTip = null;
          }
        }
      }
    }

    #endregion
    #region changeGroupKeyTip

    /// <summary>
    /// This method changes KeyTip of group.
    /// </summary>
    /// <param name="i_keyTipInfoList">List of information of the group KeyTip</param>
    private static void changeGroupKeyTip(List<CDtDefaultGroupKeyTipInfo> i_keyTipInfoList)
    {
      // Same scheme with the Z pool (Z1–Z9, ZZ1–ZZ9, ZZA–ZZZ), applied to groups in tab order; the
      // first flagged group gets Z1.
      foreach (CDtDefaultGroupKeyTipInfo info in i_keyTipInfoList)
      {
        if (info.isModify == true)
        {
          if (0 < s_groupKeyTipList.Count)
          {
            info.ribbonGroupInfo.KeyTip = s_groupKeyTipList[0];
            KeyTipService.SetKeyTip(info.ribbonGroup, s_groupKeyTipList[0]);
            s_groupKeyTipList.RemoveAt(0);
          }
          else
          {
            // Once 44 groups have been flagged, later ones get an empty string in the model and
            // their KeyTip cleared.
            info.ribbonGroupInfo.KeyTip = string.Empty;
            KeyTipService.SetKeyTip(info.ribbonGroup, null);
          }
        }
        else
        {
          info.ribbonGroupInfo.KeyTip = null;
        }
      }
    }

    #endregion
    #endregion

    #region 共通処理

    #region createKeyTipList

    /// <summary>
    /// This method creates KeyTip list.
    /// </summary>
    /// <param name="i_tabInfo">Tab Information</param>
    /// <exception cref="System.ArgumentNullException">i_tabInfo</exception>
    private static void createKeyTipList(CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      if (i_tabInfo == null)
      {
        throw new ArgumentNullException("i_tabInfo");
      }

      // Replacing the lists resets both pools, so every update starts again from Y1 and Z1,
      // regardless of what earlier updates handed out.
      s_controlKeyTipList = new System.Collections.Generic.List<string>();
      s_groupKeyTipList = new System.Collections.Generic.List<string>();

      // Y1-Y9 Z1-Z9
      for (int controlKeyTipIndex = 1; controlKeyTipIndex < 10; controlKeyTipIndex++)
      {
        string controlKeyTip = string.Format(CultureInfo.CurrentCulture, "Y{0}", controlKeyTipIndex);
        string groupKeyTip = string.Format(CultureInfo.CurrentCulture, "Z{0}", controlKeyTipIndex);

        s_controlKeyTipList.Add(controlKeyTip);
        s_groupKeyTipList.Add(groupKeyTip);
      }

      // YY1-YY9 ZZ1-ZZ9
      for (int controlKeyTipIndex = 1; controlKeyTipIndex < 10; controlKeyTipIndex++)
      {
        string controlKeyTip = string.Format(CultureInfo.CurrentCulture, "YY{0}", controlKeyTipIndex);
        string groupKeyTip = string.Format(CultureInfo.CurrentCulture, "ZZ{0}", controlKeyTipIndex);

        s_controlKeyTipList.Add(controlKeyTip);
        s_groupKeyTipList.Add(groupKeyTip);
      }

      // YYA-YYZ ZZA-ZZZ
      for (int controlKeyTipIndex = 0; controlKeyTipIndex < 26; controlKeyTipIndex++)
      {
        // 65 is the character code of 'A', so indexes 0–25 give A–Z, adding YYA…YYZ and ZZA…ZZZ
        // and bringing each pool to 9 + 9 + 26 = 44 entries.
        char workChar = (char)(65 + controlKeyTipIndex);
        string controlKeyTip = string.Format(CultureInfo.CurrentCulture, "YY{0}", workChar);
        string groupKeyTip = string.Format(CultureInfo.CurrentCulture, "ZZ{0}", workChar);

        s_controlKeyTipList.Add(controlKeyTip);
        s_groupKeyTipList.Add(groupKeyTip);
      }
    }

    #endregion
    #region initializeKeyTip

    /// <summary>
    /// This method initializes the KeyTip of the control.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonControl">Ribbon Control</param>
    /// <param name="i_ribbonControlInfo">Ribbon Control Information</param>
    /// <returns>KeyTip allotted New</returns>
    private static string initializeKeyTip(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
                                           ObservableCollection<RibbonTab> i_ribbonTabList, FrameworkElement i_ribbonControl, CDtRibbonCustomizeControlInfo i_ribbonControlInfo)
    {
      // KeyTip初期化
      string keyTip = null;
      // The clone is the element as defined by default, rebuilt by CDtCustomRibbonHelper from the
      // available control data; its KeyTip, even null, is copied onto the live element. When no
      // clone is built, the live element is untouched and null is returned.
      FrameworkElement control = CDtCustomRibbonHelper.GetClonedElement(
        i_availableRibbonControlDataDictionary,
        i_ribbonTabList,
        i_ribbonControlInfo);

      if (control != null)
      {
        keyTip = KeyTipService.GetKeyTip(control);
        KeyTipService.SetKeyTip(i_ribbonControl, keyTip);
      }

      return keyTip;
    }

    /// <summary>
    /// This method initializes the KeyTip of the group.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">Available Ribbon Control Data Dictionary</param>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonGroup">Ribbon Group</param>
    /// <param name="i_ribbonGroupInfo">Ribbon Group Information</param>
    /// <returns>KeyTip allotted New</returns>
    private static string initializeGroupKeyTip(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary,
                                                ObservableCollection<RibbonTab> i_ribbonTabList, FrameworkElement i_ribbonGroup, CDtRibbonCustomizeGroupInfo i_ribbonGroupInfo)
    {
      // KeyTip初期化
      string keyTip = null;
      // Same as initializeKeyTip, but for a group's own KeyTip rather than its launcher button.
      FrameworkElement group = CDtCustomRibbonHelper.GetClonedElement(
                                        i_availableRibbonControlDataDictionary,
                                        i_ribbonTabList,
                                        i_ribbonGroupInfo);

      if (group != null)
      {
        keyTip = KeyTipService.GetKeyTip(group);
        KeyTipService.SetKeyTip(i_ribbonGroup, keyTip);
      }

      return keyTip;
    }

    #endregion

    #endregion

    #region RecoverKeyTip

    /// <summary>
    /// Recover the KeyTip of assigned tab.
    /// </summary>
    /// <param name="i_ribbonTabList">Ribbon Tab List</param>
    /// <param name="i_ribbonTabInfo">Tab Information</param>
    public static void RecoverKeyTip(ObservableCollection<RibbonTab> i_ribbonTabList, CDtRibbonCustomizeTabInfo i_ribbonTabInfo)
    {
      // Null arguments are ignored here rather than rejected as in UpdateKeyTip.
      if (i_ribbonTabList == null || i_ribbonTabInfo == null)
      {
        return;
      }

      // Visibilityが折りたたみになっているタブ or 状況に応じて出現するタブはKeyTipを割り振らない
      if (i_ribbonTabInfo.IsVisible == true && i_ribbonTabInfo.IsContextual == false && i_ribbonTabInfo.IsModal == false)
      {
        // Finds the live tab by ordinal comparison of its view model's RibbonTabID with the info's
        // ID; every tab's DataContext must be an IDtRibbonTabViewModel, and SingleOrDefault throws
        // InvalidOperationException if two tabs match. Visibility is judged from the tab info
        // here, not from the live tab.
        RibbonTab ribbonTab = i_ribbonTabList.SingleOrDefault(x => { return (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(i_ribbonTabInfo.ID, StringComparison.Ordinal); });
        if (ribbonTab != null)
        {
          // Tab
          if (i_ribbonTabInfo.KeyTip != null)
          {
            // A null tab KeyTip means nothing was stored, so the tab keeps its current KeyTip.
            KeyTipService.SetKeyTip(ribbonTab, i_ribbonTabInfo.KeyTip);
          }

          // Group & Controls
          recoverGroupKeyTip(createGroupIDDictionary(ribbonTab, i_ribbonTabInfo), i_ribbonTabInfo);
        }
      }
    }

    #region private Method

    #region recoverGroupKeyTip

    /// <summary>
    /// Recover KeyTip of Group
    /// </summary>
    /// <param name="i_groupIDDictionary">GroupID Dictionary</param>
    /// <param name="i_tabInfo">Target CustomizeTab</param>
    private static void recoverGroupKeyTip(Dictionary<string, RibbonGroup> i_groupIDDictionary, CDtRibbonCustomizeTabInfo i_tabInfo)
    {
      if (i_groupIDDictionary == null || i_tabInfo == null)
      {
        return;
      }

      // Counts split buttons restored without a stored KeyTip across the whole tab; only the first
      // nine get Q1–Q9 and later ones are left unchanged, whereas UpdateKeyTip's counter wraps
      // around.
      int killSplitBtnCount = 0;

      foreach (CDtRibbonCustomizeGroupInfo ribbonGroupInfo in i_tabInfo.Groups)
      {
        if (ribbonGroupInfo != null && i_groupIDDictionary.ContainsKey(ribbonGroupInfo.ID))
        {
          if (ribbonGroupInfo.KeyTip != null)
          {
            // Null means the group kept its default, so only stored values, including an empty
            // string, are reapplied; the launcher below follows the same rule.
            KeyTipService.SetKeyTip(i_groupIDDictionary[ribbonGroupInfo.ID], ribbonGroupInfo.KeyTip);
          }

          CDtCustomRibbonGroup customRibbonGroup = i_groupIDDictionary[ribbonGroupInfo.ID] as CDtCustomRibbonGroup;
          if (customRibbonGroup!= null)
          {
            if (ribbonGroupInfo.LauncherButtonKeyTip != null)
            {
              customRibbonGroup.LauncherButtonKeyTip = ribbonGroupInfo.LauncherButtonKeyTip;
            }
          }

          // コントロールレベルの設定
          Dictionary<string, FrameworkElement> controlIDDictionary = createControlIDDictionary(i_groupIDDictionary, ribbonGroupInfo);
          // The dictionary is empty for a group with no items that is not a CDtCustomRibbonGroup,
          // leaving nothing to restore; pairing failures surface as CDtKeytipCreateException.
          if (0 < controlIDDictionary.Count)
          {
            // The foreach casts each item of Controls to CDtRibbonCustomizeControlInfo; controls
            // with no live element are skipped.
            foreach (CDtRibbonCustomizeControlInfo controlInfo in ribbonGroupInfo.Controls)
            {
              // KeyTipはcontrolInfoベースで作業する。
              // ヘルプコマンドコントロールで、qatIDに付与できないことないものは
              // FWで付与してくれないので、不要なKeyTip処理を行わない
              if (controlIDDictionary.ContainsKey(controlInfo.ID))
              {
                FrameworkElement control = controlIDDictionary[controlInfo.ID];

                // コントロールのKeyTip復元
                if (controlInfo.KeyTip != null)
                {
                  KeyTipService.SetKeyTip(control, controlInfo.KeyTip);
                }
                else
                {
                  if (killSplitBtnCount < 9)
                  {
                    // SplitButtonに自動でKeyTipを割り当てていやつを複製する
                    if (typeof(CDtRibbonDynamicSplitButton).IsInstanceOfType(control))
                    {
                      // Reproduces the Q KeyTip UpdateKeyTip gives split buttons; IsInstanceOfType
                      // also matches subclasses, which UpdateKeyTip's exact-type check does not.
                      string keyTip = string.Format(CultureInfo.CurrentCulture, "Q{0}", (killSplitBtnCount % 9) + 1);

                      KeyTipService.SetKeyTip(control, keyTip);
                      killSplitBtnCount++;
                    }
                  }
                }

                // Gallery内 KeyTip復元
                if (typeof(CDtRibbonGallery).IsInstanceOfType(control))
                {
                  // RibbonTypeならば中のコントロールを設定する
                  recoverInRibbonGalleryInnerControlsKeyTip(controlInfo, control);
                }
              }
            }
          }
        }
      }
    }

    #endregion

    #region recoverInRibbonGalleryInnerControlsKeyTip

    /// <summary>
    /// Recover KeyTip of InRibbonGallery
    /// </summary>
    ///「RibbonType」コントロールのInnerItemsに設定されているコントロールはRibbonTypeが生成されるタイミングで、
    /// UI上まだないため、ContainerGeneratorStatusがGeneratedになるタイミングでKeyTipを設定する。
    /// <param name="i_galleryControlInfo">Gallery Control Information</param>
    /// <param name="i_inRibbonGallery">InRibbonGallery</param>
    private static void recoverInRibbonGalleryInnerControlsKeyTip(CDtRibbonCustomizeControlInfo i_galleryControlInfo, FrameworkElement i_inRibbonGallery)
    {
      // Gallery items may have no containers yet when this runs, so their KeyTips are applied
      // later from a Loaded handler on the gallery.
      CDtRibbonGallery ribbonGallery = i_inRibbonGallery as CDtRibbonGallery;
      if (ribbonGallery == null)
        return;

      // i_galleryControlInfoやi_galleryControlInfo.SubControlsがnullになっていた場合キーが無いのでRibbonをロードする際の処理では何もしない。
      if (i_galleryControlInfo == null || i_galleryControlInfo.SubControls == null)
      {
        return;
      }


      // Nothing is attached unless at least one sub-control has a non-empty stored KeyTip.
      if (0 < i_galleryControlInfo.SubControls.Count)
      {
        // カスタマイズ情報にKeyTipが1つ以上存在した場合、登録を行う
        if (i_galleryControlInfo.SubControls.Count(subControlInfo => !string.IsNullOrEmpty(subControlInfo.KeyTip)) > 0)
        {
          // The handler variable is declared before it is assigned so the lambda can refer to
          // itself and detach after its first run.
          RoutedEventHandler galleryLoadedHandler = null;
          galleryLoadedHandler =
            (sender, e) =>
            {
              CDtRibbonGallery gallery = sender as CDtRibbonGallery;

              if (gallery == null)
              {
                return;
              }

              // The dictionary is built when Loaded fires, not when the handler is attached,
              // because containers can only exist by then.
              Dictionary<string, FrameworkElement> controlIDDictionary = getGalleryInnerControlsDictionary(gallery, i_galleryControlInfo);

              if (controlIDDictionary != null && controlIDDictionary.Count > 0)
              {
                foreach (var controlInfo in i_galleryControlInfo.SubControls)
                {
                  if (!string.IsNullOrEmpty(controlInfo.KeyTip) && controlIDDictionary.ContainsKey(controlInfo.ID))
                  {
                    // Only sub controls with a generated container of the same QAT id get their
                    // saved key tip. Others are skipped.
                    KeyTipService.SetKeyTip(controlIDDictionary[controlInfo.ID], controlInfo.KeyTip);
                  }
                }
              }

              if (galleryLoadedHandler != null)
              {
                // Detaching means the saved KeyTips are applied on the first Loaded only.
                gallery.Loaded -= galleryLoadedHandler;
              }
            };

          ribbonGallery.Loaded += galleryLoadedHandler;
        }
      } 
    }

    /// <summary>
    /// This method acquires Dictionary of the control that IDontainerGeneratorStatus was Generated with.
    /// </summary>
    /// <param name="i_inRibbonGallery">RibbonGallery that is loaded</param>
    /// <param name="i_galleryControlInfo">Information of RibbonGallery</param>
    /// <returns>Dictionary of Target Control</returns>
    private static Dictionary<string, FrameworkElement> getGalleryInnerControlsDictionary(ItemsControl i_inRibbonGallery, CDtRibbonCustomizeControlInfo i_galleryControlInfo)
    {
      // Returns null only for a null gallery; otherwise the result may be empty. Keys are
      // QuickAccessToolBarId strings, and Add throws ArgumentException if two items share one.
      Dictionary<string, FrameworkElement> controlIDDictionary = new Dictionary<string, FrameworkElement>();
      if (i_inRibbonGallery == null)
      {
        return null;
      }
      ListView listView = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ListView>(i_inRibbonGallery);
      if (listView != null)
      {
        for (int index = 0; index < listView.Items.Count; index++)
        {
          // ContainerFromIndex returns null for items whose container is not generated, and those
          // items are left out.
          ListViewItem listViewItem = listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
          if (listViewItem != null)
          {
            ButtonBase buttonBase = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ButtonBase>(listViewItem);
            if (buttonBase != null)
            {
              string qatId = RibbonControlService.GetQuickAccessToolBarId(buttonBase) as string;
              if (qatId != null)
              {
                controlIDDictionary.Add(qatId, buttonBase);
              }
            }
          }
        }
      }

      return controlIDDictionary;
    }

    #endregion

    #endregion
    #endregion

    #endregion

    #region CDtSubKeyTipInfo

    /// <summary>
    /// Xamlで生成されるデフォルトのKeyTip情報を保持するクラス
    /// </summary>
    private class CDtDefaultKeyTipInfo
    {
      /// <summary>元になるカスタマイズ情報</summary>
      public CDtRibbonCustomizeBaseInfo ribbonBaseInfo;
      /// <summary>RibbonControl（カスタマイズコントロールから辿れるコントロール）</summary>
      public FrameworkElement ribbonControl;
      /// <summary>編集前のKeyTip</summary>
      public string keyTip;
      /// <summary>編集が必要かどうか</summary>
      public bool isModify;

      /// <summary>
      /// コンストラクタ
      /// </summary>
      /// <param name="i_ribbonBaseInfo">元になるカスタマイズ情報</param>
      /// <param name="i_ribbonControl">RibbonControl（カスタマイズコントロールから辿れるコントロール）</param>
      /// <param name="i_keyTip">編集前のKeyTip</param>
      public CDtDefaultKeyTipInfo(CDtRibbonCustomizeBaseInfo i_ribbonBaseInfo, FrameworkElement i_ribbonControl, string i_keyTip)
      {
        // keyTip keeps the default KeyTip used for conflict checks; changeControlKeyTip writes
        // reassigned KeyTips to the model and element but never to this field, and isModify starts
        // false.
        this.ribbonBaseInfo = i_ribbonBaseInfo;
        this.ribbonControl = i_ribbonControl;
        this.keyTip = i_keyTip;
      }

      /// <summary>
      /// 現在の Object の文字列表現を返します。文字列は CultureInfo.CurrentCulture で返されます。
      /// </summary>
      /// <returns>
      /// 現在の Object の文字列表現。
      /// </returns>
      public override string ToString()
      {
        // base.ToString() gives the type name, so the text serves diagnostics only.
        return string.Format(CultureInfo.CurrentCulture, "base:[{0}], isModify:{1}, keyTip:{2}, ribbonBaseInfo:{3}",
          base.ToString(), this.isModify, this.keyTip, this.ribbonBaseInfo);
      }
    }

    #endregion
    #region CDtSubGroupKeyTipInfo

    /// <summary>
    /// Xamlで生成されるデフォルトのKeyTip情報を保持するクラス
    /// </summary>
    private class CDtDefaultGroupKeyTipInfo
    {
      /// <summary>元になるカスタマイズ情報</summary>
      public CDtRibbonCustomizeGroupInfo ribbonGroupInfo;
      /// <summary>RibbonControl（カスタマイズグループから辿れるコントロール）</summary>
      public FrameworkElement ribbonGroup;
      /// <summary>編集前のKeyTip</summary>
      public string keyTip;
      /// <summary>編集が必要かどうか</summary>
      public bool isModify;

      /// <summary>
      /// コンストラクタ
      /// </summary>
      /// <param name="i_ribbonGroupInfo">元になるカスタマイズ情報</param>
      /// <param name="i_ribbonGroup">RibbonGroup（カスタマイズグループから辿れるコントロール）</param>
      /// <param name="i_keyTip">編集前のKeyTip</param>
      public CDtDefaultGroupKeyTipInfo(CDtRibbonCustomizeGroupInfo i_ribbonGroupInfo, FrameworkElement i_ribbonGroup, string i_keyTip)
      {
        // ribbonGroup is the live RibbonGroup; keyTip may be null here, unlike in
        // CDtDefaultKeyTipInfo, because every matched group is recorded.
        this.ribbonGroupInfo = i_ribbonGroupInfo;
        this.ribbonGroup = i_ribbonGroup;
        this.keyTip = i_keyTip;
      }

      /// <summary>
      /// 現在の Object の文字列表現を返します。文字列は CultureInfo.CurrentCulture で返されます。
      /// </summary>
      /// <returns>
      /// 現在の Object の文字列表現。
      /// </returns>
      public override string ToString()
      {
        return string.Format(CultureInfo.CurrentCulture, "base:[{0}], isModify:{1}, keyTip:{2}, ribbonGroupInfo:{3}",
          base.ToString(), this.isModify, this.keyTip, this.ribbonGroupInfo);
      }
    }

    #endregion
  }
}
