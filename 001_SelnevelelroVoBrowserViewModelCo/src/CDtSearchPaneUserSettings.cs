/*
 * Keeps the search pane's cabinet list in user settings in step with the live search container and
 * the navigation tree. SaveSearchPaneInputData compares the six parallel per-cabinet lists of
 * CDtSearchHelper.SearchContainer with those in CDtUserSettings.SearchPaneXmlDocument. Only when
 * they differ does it rebuild the stored lists from the live ones, keeping cabinets that are roots
 * of the main browser's cabinet tab. LoadSearchPaneInputData copies stored entries into a given
 * cabinet info, DeleteSearchPaneInputData removes one address by position, and SaveSearchHistory
 * passes every root address to the Search browser's history. Each method logs its start, and logs
 * its end in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索ユーザ設定ユーザクラスの定義
    /// </summary>
    public static class CDtSearchPaneUserSettings
    {
        /// <summary>
        /// 検索ペーンの値を保存する
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザのビューモデル</param>
        /// <returns>true/false</returns>
        public static bool SaveSearchPaneInputData(IDtBrowserViewModel i_browserViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A null view model returns false, the same result as finding nothing changed, so
                // callers cannot tell the two apart.
                if (null == i_browserViewModel)
                {
                    return false;
                }

                // 検索キャビネットに更新個所が正常かどうかのフラグ
                bool l_isCanSearchCabinetChange = false;

                // 検索キャビネット情報がないか件数が違う場合は更新あり
                if (CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress.Count == CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.CabinetAddress.Count)
                {
                    // The comparison is positional across all six lists, so every flag list must
                    // be at least as long as CabinetAddress in both objects; the loop keeps going
                    // after the first difference.
                    for (int i = 0; i < CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress.Count; i++)
                    {
                        // Example: live addresses [A, B] against stored [A, C] differ at index 1
                        // and set the flag; the same addresses in another order also count as a
                        // change. String comparison here is ordinal and case-sensitive.
                        if (CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.CabinetAddress[i] ||
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsUnusedIndexSearch[i] ||
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsUnusedDataBaseSearch[i] ||
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategoryContentsSearch[i] ||
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategoryIndexSearch[i] ||
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch[i] != CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategorySynonymDictionarySearch[i])
                        {
                            l_isCanSearchCabinetChange = true;
                        }
                    }
                }
                else
                {
                    l_isCanSearchCabinetChange = true;
                }

                // 検索キャビネットの更新がない場合は、以降の処理は必要ないので抜ける
                if (false == l_isCanSearchCabinetChange)
                {
                    // Returning false here leaves the stored settings untouched.
                    return false;
                }

                // The stored lists are emptied and rebuilt from scratch, so a stored cabinet that
                // is no longer in the live container, or no longer in the navigation tree, is
                // dropped.
                CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.Clear();

                bool l_isNavigationHasCabinetAddress = false;
                //　ナビゲーションのキャビネット情報を元に検索ペーンのキャビネット情報を登録する
                for (int i = 0; i < CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress.Count; i++)
                {
                    l_isNavigationHasCabinetAddress = false;
                    string l_cabinetAddress = CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress[i];
                    IDtBrowserViewModel l_cabinetViewMode = i_browserViewModel;
                    // The cabinet tab is read from the main browser; when called from another
                    // browser type, its related main-browser view model supplies the navigation
                    // tree.
                    if (!DtBrowserType.MainBrowser.Equals(i_browserViewModel.Type))
                    {
                        l_cabinetViewMode = i_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
                    }
                    // Single throws unless exactly one navigation tab is the library tab.
                    foreach (var l_rootNode in (l_cabinetViewMode.Status.NavigationTabs.Single(x => x.Id.Equals(DtTabId.CabinetTab)) as CDtNavigationTreeData).RootNodes)
                    {
                        // The address match is case-insensitive, but the stored address is the
                        // live string as it stands.
                        if (l_rootNode.ViewItem.EqualsLocation(l_cabinetAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            l_isNavigationHasCabinetAddress = true;
                            break;
                        }
                    }

                    if (true == l_isNavigationHasCabinetAddress)
                    {
                        // Only cabinets found among the navigation roots are kept, with their five
                        // flags copied from the same index of the live lists.
                        CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.AddSearchCabinetInfo(l_cabinetAddress, CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[i], CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch[i], CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch[i], CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch[i], CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch[i], false);
                    }
                }

                // True means the stored lists were rebuilt, even if no cabinet survived the
                // filter. Example: live [A, B] with only A as a navigation root stores [A] and
                // returns true.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 検索ペーンの値を削除する
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザのビューモデル</param>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        /// <returns>true/false</returns>
        public static bool DeleteSearchPaneInputData(IDtBrowserViewModel i_browserViewModel, string i_cabinetAddress)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                bool l_isDelete = false;

                if (string.IsNullOrEmpty(i_cabinetAddress) || null == i_browserViewModel)
                {
                    return l_isDelete;
                }

                // Contain gives the address's position in the stored lists, with -1 meaning
                // absent; that same position is then used in the live container, so both must hold
                // cabinets in the same order.
                int deleteIndex = CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.Contain(i_cabinetAddress);

                if (-1 != deleteIndex)
                {
                    if (DtBrowserType.Search.Equals(i_browserViewModel.Type))
                    {
                        // For the Search browser, both entries are removed only when the live
                        // entry at that position has the same address; if the two lists are out of
                        // step, nothing is removed and false is returned.
                        if (CDtSearchHelper.SearchContainer.SearchCabinetInfo.CabinetAddress[deleteIndex] == CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.CabinetAddress[deleteIndex])
                        {
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.DeleteSearchCabinetInfo(deleteIndex);
                            CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.DeleteSearchCabinetInfo(deleteIndex);
                            l_isDelete = true;
                        }
                    }
                    else
                    {
                        // Other browser types remove the entry from the stored settings only,
                        // leaving the live search container as it is.
                        CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.DeleteSearchCabinetInfo(deleteIndex);
                        l_isDelete = true;
                    }
                }

                return l_isDelete;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キャビネットアドレスの履歴を保存する
        /// </summary>
        /// <param name="i_mainAgent">DTブラウザメインエージェント</param>
        public static void SaveSearchHistory(CDtUIAgent i_mainAgent)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (null == i_mainAgent)
                {
                    return;
                }

                // The as cast yields null when the cabinet tab's data is not a
                // CDtNavigationTreeData, and then no history is written.
                CDtNavigationTreeData navigationTreeData = i_mainAgent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;

                if ((navigationTreeData != null) && (navigationTreeData.RootNodes != null))
                {
                    List<string> l_cabinets = new List<string>();

                    foreach (var l_rootNode in navigationTreeData.RootNodes)
                    {
                        // Every root address is collected in tree order, with no filtering against
                        // the live search container.
                        l_cabinets.Add(l_rootNode.ViewItem.Address);
                    }

                    // History is written only through the Search browser. Without one, the
                    // collected list is discarded.
                    IDtBrowserViewModel l_browserViewModel = i_mainAgent.Browser.GetBrowserViewModel(DtBrowserType.Search);
                    if (null != l_browserViewModel)
                    {
                        l_browserViewModel.Status.SearchViewModel.HistoryViewModel.WriteHistoryFile(l_cabinets);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 検索ペーンの検索キャビネットにユーザ設定エリアの値を設定する
        /// </summary>
        /// <param name="i_searchCabinetInfo">検索キャビネット</param>
        internal static void LoadSearchPaneInputData(CDtSearchCabinetInfo i_searchCabinetInfo)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only a null SearchCabinetInfo is treated as nothing to load; an empty one simply
                // adds nothing.
                if (null == CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo)
                {
                    return;
                }

                // 検索ペーンのユーザ設定エリアの値を設定する
                for (int i = 0; i < CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.CabinetAddress.Count; i++)
                {
                    // Entries are appended to the target without clearing it first, so loading
                    // twice into the same object duplicates every cabinet.
                    i_searchCabinetInfo.AddSearchCabinetInfo(CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.CabinetAddress[i], CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsUnusedIndexSearch[i], CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsUnusedDataBaseSearch[i], CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategoryContentsSearch[i], CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategoryIndexSearch[i], CDtUserSettings.SearchPaneXmlDocument.SearchCabinetInfo.IsCategorySynonymDictionarySearch[i], false);
                }
                return;
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory or file raised while the settings are read ends the load
                // quietly; entries already appended to the target stay there.
                return;
            }
            catch (FileNotFoundException)
            {
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
