/*
 * Keeps a browser's search UI in step with the cabinet being searched. It holds the current list
 * of searchable item properties and rebuilds the search conditions from it, records each executed
 * search into the easy, property and per-cabinet detail histories, and turns search controls and
 * index options on or off. An instance is bound to the search-manager type given to its
 * constructor, and its instance methods look up the UI agent for that type before touching any
 * view model. The static methods work on an agent passed in, and some of them share state through
 * the static SearchCabinetInfo container, whose SelectedItemsIndex picks the per-cabinet flags
 * that are read or written. Property changes go through SetProperties or SetCabinetProperty into
 * resetSearchCondition, which pushes the list to the search helper and reloads the detail history
 * for the cabinet; AddSearchHistory later writes to those same histories after a search runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索結果を更新する用のクラス
    /// </summary>
    public class CDtSearchUpdate
    {
        /// <summary>検索履歴表示最大件数。</summary>
        private const int HISTORY_LIST_MAX_SIZE = 10;

        /// <summary>プロパティ検索履歴表示最大件数。</summary>
        private const int PROPERTY_HISTORY_LIST_MAX_SIZE = 3;

        /// <summary>
        /// 検索管理可能な部品の種類
        /// </summary>
        private DtSearchManagerTypes m_searchManagerType;

        /// <summary>
        /// 提案プロパティ
        /// </summary>
        private IList<CDtItemProperty> m_properties = null;

        /// <summary>
        /// 保持するプロパティ
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> Properties
        {
            // Creates the list lazily on first read, so this getter never returns null, even after
            // SetProperties or SetCabinetProperty stored a null list into the field.
            get
            {
                if (m_properties == null)
                {
                    m_properties = new List<CDtItemProperty>();
                }

                return m_properties;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_searchProcessType">検索管理可能な部品の種類</param>
        internal CDtSearchUpdate(DtSearchManagerTypes i_searchProcessType)
        {
            // Fixed for the object's lifetime; no other member changes it.
            m_searchManagerType = i_searchProcessType;
        }

        /// <summary>
        /// プロパティのセット
        /// </summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        /// <param name="i_properties">プロパティ</param>
        /// <param name="i_isHasMemoSearchLocal">メモ検索可否</param>
        /// <param name="i_cabinetAddress">i_cabinetAddress</param>
        internal void SetProperties(CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties, bool i_isHasMemoSearchLocal, string i_cabinetAddress)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("SetProperties"),
                    "i_isHasMemoSearchLocal={0}", i_isHasMemoSearchLocal);

                // A null logic view model is handed to ValidateArgument, and whatever that returns
                // replaces the argument before the agent lookup.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // When no agent exists for this manager type, nothing is stored and m_properties
                // keeps its previous list; SetCabinetProperty, by contrast, stores the new list
                // even without an agent.
                CDtUIAgent searchAgent = CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, m_searchManagerType);
                if (searchAgent != null)
                {
                    // Stores the caller's list reference itself, so later changes the caller makes
                    // to that list are seen here. It must be assigned before resetSearchCondition,
                    // which reads m_properties to rebuild the conditions.
                    m_properties = i_properties;
                    resetSearchCondition(searchAgent, i_isHasMemoSearchLocal, i_cabinetAddress);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetProperties"));
            }
        }

        /// <summary>
        /// 保持プロパティに依存する検索履歴の更新
        /// </summary>
        /// <param name="i_searchAgent">検索UI定義管理クラス</param>
        /// <param name="i_cabinetAddress">キャビネットパス</param>
        internal static void UpdateHistoryBySelectProperty(CDtUIAgent i_searchAgent, string i_cabinetAddress)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateHistoryBySelectProperty"));

                // Only the main browser keeps search history, so any other browser type, or a null
                // agent, leaves the history untouched.
                if (i_searchAgent == null
                    || !DtBrowserType.MainBrowser.Equals(i_searchAgent.Browser.Type))
                {
                    return;
                }

                // Looks up the detail history kept for this cabinet address; its SearchProperty
                // holds the previously searched values per property.
                CDtSearchHistoryData detailSearchHistory = i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.GetDetailSearchHistory(i_cabinetAddress);
                if (detailSearchHistory != null && detailSearchHistory.SearchProperty != null)
                {
                    i_searchAgent.SearchHelper.SetSearchHistory(detailSearchHistory.SearchProperty);
                }
                else
                {
                    // Passes an empty list rather than skipping the call, so the helper does not
                    // keep showing the history of a previously selected cabinet.
                    i_searchAgent.SearchHelper.SetSearchHistory(new List<CDtSearchHistoryProperty>());
                }
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is caught and logged here; any other exception still
                // propagates after the finally block logs the method end.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateHistoryBySelectProperty"));
            }
        }

        /// <summary>
        /// 検索履歴の更新
        /// </summary>
        /// <param name="i_searchAgent">検索UI定義管理クラス</param>
        /// <param name="i_searchCond">実行時の検索条件</param>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        internal static void AddSearchHistory(CDtUIAgent i_searchAgent, CDtSearchConditionData i_searchCond, string i_cabinetAddress)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("AddSearchHistory"));

                // Each null argument is handed to ValidateArgument in turn, and its return value
                // replaces the argument before any history is touched.
                if (i_searchAgent == null)
                {
                    i_searchAgent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_searchAgent, "i_searchAgent");
                }

                if (i_searchCond == null)
                {
                    i_searchCond = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(i_searchCond, "i_searchCond");
                }

                if (i_cabinetAddress == null)
                {
                    i_cabinetAddress = CDtBrowserUtility.ValidateArgument<string>(i_cabinetAddress, "i_cabinetAddress");
                }

                if (i_searchAgent != null)
                {
                    // History is recorded for the main browser only; other browser types skip all
                    // history and location saving.
                    if (DtBrowserType.MainBrowser.Equals(i_searchAgent.Browser.Type))
                    {
                        // An easy search takes priority. Because of the else-if, property-name and
                        // property-value entries are added only when the easy search is not valid,
                        // the detail search is valid and the execute type is ByProperty.
                        if (i_searchCond.EasySearchValid)
                        {
                            // The whole easy search word list becomes one history entry; an empty
                            // list leads addObservableHistoryValue to return without adding
                            // anything.
                            var easySearchHistoryItemViewModel = new CDtSearchEasyHistoryItemViewModel
                            {
                                DisplayName = i_searchCond.EasySearchWordList
                            };

                            // The helper returns true only when the entry was already at the top,
                            // so no Insert or Move changed the collection and it raised no change
                            // event itself; this explicit notification then refreshes the list,
                            // for example after IsDetailSearch was copied onto the existing entry.
                            if (addObservableHistoryValue(easySearchHistoryItemViewModel, i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.EasySearchHistories, HISTORY_LIST_MAX_SIZE))
                            {
                                i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.UpdatePropertyNotify("EasySearchHistories");
                            }
                        }
                        else if (i_searchCond.DetailSearchValid
                            && i_searchAgent.Browser.Status.SearchViewModel.ExecuteType == DtSearchExecuteType.ByProperty)
                        {
                            // Only the first condition feeds the easy-style property history, so
                            // SearchItemProperty and SearchValue must have at least one element
                            // each when this branch runs.
                            CDtItemProperty property = i_searchCond.SearchItemProperty[0];

                            if (property != null)
                            {
                                // プロパティ名を保存
                                var propertyHistoryItemViewModel = new CDtSearchEasyHistoryItemViewModel();
                                // The property's display name is converted to its search form, and
                                // a trailing colon marks a name-only entry, for example "Title:"
                                // with IsPropertyOnly set.
                                string propertyName = CDtBrowserConvertUtility.ItemPropertyNameToSearchPropertyName(property.DisplayName);
                                propertyHistoryItemViewModel.DisplayName = propertyName + ":";
                                propertyHistoryItemViewModel.IsPropertyOnly = true;

                                // The name-only entry goes into EasyPropertyHistories with a cap
                                // of three entries, separate from the word history.
                                if (addObservableHistoryValue(propertyHistoryItemViewModel, i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.EasyPropertyHistories, PROPERTY_HISTORY_LIST_MAX_SIZE))
                                {
                                    i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.UpdatePropertyNotify("EasySearchHistories");
                                }

                                // A value entry is added only when the first search value is
                                // non-empty; otherwise only the name-only entry is recorded.
                                if (!string.IsNullOrEmpty(i_searchCond.SearchValue[0]))
                                {
                                    // プロパティ名：プロパティ値を保存
                                    var detailSearchHistoryItemViewModel = new CDtSearchEasyHistoryItemViewModel();
                                    string searchKeyword = CDtBrowserConvertUtility.EasySearchConditionValueToSearchKeyword(property, i_searchCond.SearchValue[0]);
                                    // Builds the combined "name:keyword" entry from the property
                                    // name and the value converted to its keyword form, flagged as
                                    // a detail search, and adds it to the easy search history
                                    // capped at ten.
                                    detailSearchHistoryItemViewModel.DisplayName = propertyName + ":" + searchKeyword;
                                    detailSearchHistoryItemViewModel.IsDetailSearch = true;

                                    if (addObservableHistoryValue(detailSearchHistoryItemViewModel, i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.EasySearchHistories, HISTORY_LIST_MAX_SIZE))
                                    {
                                        i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.UpdatePropertyNotify("EasySearchHistories");
                                    }
                                }
                            }
                        }

                        // Runs for every main-browser search, whichever branch above was taken.
                        // SearchValue is indexed in parallel with SearchItemProperty, so it must
                        // hold at least as many entries.
                        for (int i = 0; i < i_searchCond.SearchItemProperty.Count; i++)
                        {
                            // Conditions with no value entered leave no detail history.
                            if (string.IsNullOrEmpty(i_searchCond.SearchValue[i]))
                            {
                                continue;
                            }

                            // Only numeric properties (double or long) and string properties whose
                            // TextType is not Text get a detail history; plain text strings are
                            // never recorded here.
                            if ((i_searchCond.SearchItemProperty[i].Format.Equals(typeof(string)) && i_searchCond.SearchItemProperty[i].TextType != DtTextType.Text)
                                || i_searchCond.SearchItemProperty[i].Format.Equals(typeof(double)) || i_searchCond.SearchItemProperty[i].Format.Equals(typeof(long)))
                            {
                                // 検索値確認
                                try
                                {
                                    // The parse result is discarded: parsing only validates the
                                    // value. For example, "abc" for a long property throws
                                    // FormatException, and "99999999999999999999" throws
                                    // OverflowException; either way the value is skipped and not
                                    // stored.
                                    if (i_searchCond.SearchItemProperty[i].Format.Equals(typeof(double)))
                                    {
                                        Convert.ToDouble(i_searchCond.SearchValue[i], CultureInfo.CurrentCulture);
                                    }
                                    else if (i_searchCond.SearchItemProperty[i].Format.Equals(typeof(long)))
                                    {
                                        Convert.ToInt64(i_searchCond.SearchValue[i], CultureInfo.CurrentCulture);
                                    }
                                }
                                catch (FormatException)
                                {
                                    continue;
                                }
                                catch (OverflowException)
                                {
                                    continue;
                                }

                                // The value type derived from Format and TextType is part of the
                                // match key, so two properties with the same display name but
                                // different types keep separate histories.
                                DtSearchValueType valueType = CDtDetailSearchConstants.GetValueType(i_searchCond.SearchItemProperty[i].Format, i_searchCond.SearchItemProperty[i].TextType);
                                bool hitFlag = false;

                                // Uses the first detail history whose cabinet address equals this
                                // one exactly; the comparison here is case-sensitive, while
                                // CheckSearchHistory compares cabinet addresses ignoring case.
                                foreach (var detHistory in i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.DetailSearchHistories)
                                {
                                    if (i_cabinetAddress.Equals(detHistory.CabinetAddress))
                                    {
                                        foreach (var searchProperty in detHistory.SearchProperty)
                                        {
                                            // An entry saved without a PropertyID, matched by
                                            // display name and value type, adopts the current
                                            // property's Item as its ID. The check right below can
                                            // then match it by ID, and later searches match it by
                                            // ID directly.
                                            if (string.IsNullOrEmpty(searchProperty.PropertyID)
                                                && i_searchCond.SearchItemProperty[i].DisplayName.Equals(searchProperty.DisplayName)
                                                && valueType.Equals(searchProperty.SearchValueType))
                                            {
                                                // 初期保存プロパティ情報と検索条件履歴比較
                                                searchProperty.PropertyID = i_searchCond.SearchItemProperty[i].Item;
                                            }

                                            // When the IDs match, the value is moved or inserted
                                            // at the front of that property's value list, capped
                                            // at ten by addHistoryValue, and the search over this
                                            // cabinet's entries stops.
                                            if (!string.IsNullOrEmpty(searchProperty.PropertyID)
                                                && i_searchCond.SearchItemProperty[i].Item.Equals(searchProperty.PropertyID))
                                            {
                                                // 検索対象プロパティ・型が既存マスタの検索マスタのどれかのプロパティと一致する場合
                                                addHistoryValue(i_searchCond.SearchValue[i], searchProperty.SearchValue);
                                                hitFlag = true;
                                                break;
                                            }
                                        }

                                        // A hit ends the outer loop as well, so at most one
                                        // cabinet entry is updated per condition.
                                        if (hitFlag)
                                        {
                                            break;
                                        }

                                        // The cabinet has history but none for this property, so a
                                        // new property entry holding this value is appended. The
                                        // outer loop breaks right after, and the new-entry path
                                        // below is skipped.
                                        var searchHistoryProperty = new CDtSearchHistoryProperty(valueType, i_searchCond.SearchItemProperty[i].Item, i_searchCond.SearchValue[i]);
                                        detHistory.SearchProperty.Add(searchHistoryProperty);
                                        hitFlag = true;
                                        break;
                                    }
                                }

                                // No history exists yet for this cabinet, so a new cabinet entry
                                // is created holding just this property and its value.
                                if (!hitFlag)
                                {
                                    // 新規検索マスタにプロパティを追加する場合
                                    var searchHistoryProperty = new CDtSearchHistoryProperty(valueType, i_searchCond.SearchItemProperty[i].Item, i_searchCond.SearchValue[i]);
                                    var changeHistoryData = new CDtSearchHistoryData(i_cabinetAddress, searchHistoryProperty);
                                    i_searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.DetailSearchHistories.Add(changeHistoryData);
                                }
                            }
                        }

                        // 検索登録場所の保存
                        i_searchAgent.SearchHelper.AddSearchLocation(i_searchCond.Location, i_searchCond.Root);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("AddSearchHistory"));
            }
        }

        /// <summary>
        /// クローリング情報の更新
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_cabinet">キャビネットインスタンス</param>
        internal void SetCrawlInfo(CDtUIAgent i_agent, CDtCabinet i_cabinet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetCrawlInfo"));

                // Crawl information is shown only by the search-manager instance; other manager
                // types return without changing the status.
                if (!DtSearchManagerTypes.SearchManager.Equals(m_searchManagerType))
                {
                    return;
                }

                CDtCrawlInfo crawlInfo = null;

                try
                {
                    if (i_cabinet != null)
                    {
                        // A null cabinet leaves crawlInfo null, which falls through to the "not
                        // crawled" values below.
                        crawlInfo = CDtDBAccessHelper.GetCrawlInfo(i_cabinet);
                    }
                }
                catch (Exception e)
                {
                    // Any failure while reading crawl information is logged and swallowed; the
                    // status then shows the not-crawled values instead of stopping the caller.
                    CDtDefines.Logger.LogErrorException(e);
                }

                if (i_agent != null)
                {
                    CDtCommonStatusViewModel commonStatus = i_agent.Browser.Status;
                    if (commonStatus != null)
                    {
                        if (crawlInfo != null)
                        {
                            // Shows the count and end time of the previous crawl as reported by
                            // the database helper.
                            commonStatus.SearchCrawlCount = crawlInfo.ExtNonRequiredCount;
                            commonStatus.SearchCrawlTime = crawlInfo.PreviousCrawlEndDateTime;
                        }
                        else
                        {
                            // 未クローリングの場合は、件数は[－件]、日時は最小値
                            commonStatus.SearchCrawlCount = -1;
                            // A count of -1 together with DateTime.MinValue marks "not crawled",
                            // so the display can tell it apart from a real count of zero.
                            commonStatus.SearchCrawlTime = DateTime.MinValue;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetCrawlInfo"));
            }
        }

        /// <summary>
        /// 保持しているプロパティに依存する検索条件の削除
        /// </summary>
        /// <param name="i_logicViewModel">ロジックView-Model</param>
        /// <param name="i_cabinet">対象キャビネット</param>
        internal void CheckSearchHistory(CDtLogicViewModel i_logicViewModel, string i_cabinet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CheckSearchHistory"));

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                        i_logicViewModel, "i_logicViewModel");
                }

                // Always works on the main browser's agent, whatever this instance's manager type,
                // because only the main browser keeps detail history.
                CDtUIAgent targetAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                if (targetAgent == null)
                {
                    // ログ出力しない
                    return;
                }

                foreach (CDtSearchHistoryData detSearchHistory in targetAgent.Browser.Status.SearchViewModel.HistoryViewModel.DetailSearchHistories)
                {
                    // Cabinet addresses are compared ignoring case here, so "\\Server\Cab" and
                    // "\\server\cab" select the same entry.
                    if (detSearchHistory.CabinetAddress.Equals(i_cabinet, StringComparison.OrdinalIgnoreCase))
                    {
                        // Properties to drop are collected first and removed after the loop,
                        // because changing a standard collection while a foreach is walking it
                        // makes the enumerator fail.
                        var removeProperties = new List<CDtSearchHistoryProperty>();

                        foreach (CDtSearchHistoryProperty searchHistoryProperty in detSearchHistory.SearchProperty)
                        {
                            // A history property is removed unless some kept property matches it;
                            // with a null or empty m_properties every property for the cabinet is
                            // removed.
                            bool isRemove = true;

                            if (m_properties != null && m_properties.Count != 0)
                            {
                                foreach (CDtItemProperty itemProp in m_properties)
                                {
                                    DtSearchValueType valueType = CDtDetailSearchConstants.GetValueType(itemProp.Format, itemProp.TextType);

                                    // 初期保存プロパティ情報と検索条件履歴比較
                                    if (string.IsNullOrEmpty(searchHistoryProperty.PropertyID)
                                        && itemProp.DisplayName.Equals(searchHistoryProperty.DisplayName, StringComparison.OrdinalIgnoreCase)
                                        && valueType.Equals(searchHistoryProperty.SearchValueType))
                                    {
                                        // An entry without an ID that matches by display name
                                        // (ignoring case) and value type takes the kept property's
                                        // Item as its ID. The ID test below can then keep it, and
                                        // the adopted ID stays in the history.
                                        searchHistoryProperty.PropertyID = itemProp.Item;
                                    }

                                    if (!string.IsNullOrEmpty(searchHistoryProperty.PropertyID)
                                        && itemProp.Item.Equals(searchHistoryProperty.PropertyID, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // One kept property with the same ID, compared ignoring
                                        // case, is enough to keep the entry, so the inner loop
                                        // stops.
                                        isRemove = false;
                                        break;
                                    }
                                }
                            }

                            if (isRemove)
                            {
                                removeProperties.Add(searchHistoryProperty);
                            }
                        }

                        foreach (CDtSearchHistoryProperty deleteSearchHistoryProperty in removeProperties)
                        {
                            detSearchHistory.SearchProperty.Remove(deleteSearchHistoryProperty);
                        }
                        // Only the first matching cabinet entry is pruned; the loop stops there.
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CheckSearchHistory"));
            }
        }

        /// <summary>
        /// キャビネットのプロパティの登録
        /// </summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        /// <param name="i_newProperties">new プロパティ</param>
        /// <param name="i_isHasMemoSearchLocal">メモ検索フラグ</param>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        internal void SetCabinetProperty(CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_newProperties, bool i_isHasMemoSearchLocal, string i_cabinetAddress)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetCabinetProperty"), "i_isHasMemoSearchLocal={0}", i_isHasMemoSearchLocal);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // Starts true and is cleared when the old and new property lists differ in any
                // position; it decides below whether the current UI selections can be restored.
                bool equalProp = true;
                CDtUIAgent searchAgent = CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, m_searchManagerType);

                // 検索条件設定時の検索項目
                IList<CDtItemProperty> beforeSettingProperties = m_properties;

                // 画面選択時の検索項目
                m_properties = i_newProperties;

                if (searchAgent == null)
                {
                    return;
                }

                // Lists count as equal only when they have the same length and, position by
                // position, the same display name (ignoring case), Format and TextType. For
                // example, [Title(string), Size(long)] against [title(string), Size(long)] is
                // equal, while swapping the two entries is not.
                if (beforeSettingProperties != null && m_properties != null && beforeSettingProperties.Count == m_properties.Count)
                {
                    for (int i = 0; i < m_properties.Count; i++)
                    {
                        CDtItemProperty itemProperty = beforeSettingProperties[i];
                        CDtItemProperty newItemProperty = m_properties[i];

                        if (newItemProperty.DisplayName.Equals(itemProperty.DisplayName, StringComparison.OrdinalIgnoreCase)
                            && newItemProperty.Format.Equals(itemProperty.Format)
                            && newItemProperty.TextType.Equals(itemProperty.TextType))
                        {
                            continue;
                        }

                        equalProp = false;
                        break;
                    }
                }
                else
                {
                    // A null list on either side, or a different count, counts as a change.
                    equalProp = false;
                }

                // The browser search manager always rebuilds the conditions; it neither prunes the
                // stored history nor restores earlier selections.
                if (DtSearchManagerTypes.BrowserSearchManager.Equals(m_searchManagerType))
                {
                    // 参照UIのときはとくに何もしない
                    resetSearchCondition(searchAgent, i_isHasMemoSearchLocal, i_cabinetAddress);
                }
                else
                {
                    if (!equalProp)
                    {
                        // When the properties changed, the conditions are rebuilt, and then the
                        // stored history for the cabinet is pruned to the new property list.
                        resetSearchCondition(searchAgent, i_isHasMemoSearchLocal, i_cabinetAddress);
                        CheckSearchHistory(i_logicViewModel, i_cabinetAddress);
                    }
                    else
                    {
                        // 項目をすべてあとに変更した場合は同じ項目が選択されたままとする

                        // プロパティ項目
                        IList<int> itemProps = new List<int>();

                        // プロパティ演算
                        IList<int> operProps = new List<int>();

                        // 現在UIの状態を格納
                        for (int i = 0; i < searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels.Count; i++)
                        {
                            CDtSearchPropertyViewModel propertyViewModel = null;
                            // Rows are read by integer key from 0 to Count-1; a key with no row is
                            // skipped, so the saved lists hold only the rows found.
                            if (searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels.TryGetValue(i, out propertyViewModel))
                            {
                                itemProps.Add(propertyViewModel.SelectedItemPropertyIndex);
                                operProps.Add(propertyViewModel.SelectedOperatorIndex);
                            }
                        }

                        // UIを新しく作り直して本メソッドの引数で指定したキャビネットのプロパティに一致するようにする
                        resetSearchCondition(searchAgent, i_isHasMemoSearchLocal, i_cabinetAddress);

                        // UIの状態を再表示させる
                        if (itemProps.Count != 0)
                        {
                            // Restores by position: the i-th saved pair goes to the row with key i
                            // in the rebuilt UI, and keys with no row are skipped.
                            for (int i = 0; i < itemProps.Count; i++)
                            {
                                CDtSearchPropertyViewModel propertyViewModel = null;
                                if (searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels.TryGetValue(i, out propertyViewModel))
                                {
                                    propertyViewModel.SelectedItemPropertyIndex = itemProps[i];
                                    propertyViewModel.SelectedOperatorIndex = operProps[i];
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetCabinetProperty"));
            }
        }

        /// <summary>
        /// インデックス検索項目の表示設定
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_canAttributeSearchDirectly">直接属性検索を使用するかのフラグ</param>
        /// <param name="i_canUsedIndexSearch">インデックス検索を使用するかのフラグ</param>
        /// <param name="i_canDataBaseSearch">DB検索をフラグ</param>
        /// <param name="i_canCategorySearch">属性検索をフラグ</param>
        /// <param name="i_isInitialUnusedIndex">初期時の未インデックス検索表示フラグ</param>
        /// <param name="i_isNextAddress">次のキャビネット有無</param>
        internal static void SetSearchIndexOptions(CDtUIAgent i_agent, bool i_canAttributeSearchDirectly, bool i_canUsedIndexSearch, bool i_canDataBaseSearch, bool i_canCategorySearch, bool i_isInitialUnusedIndex, bool i_isNextAddress)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("SetSearchIndexOptions"),
                    "i_canAttributeSearchDirectly={0};i_canUsedIndexSearch={1};i_canDataBaseSearch={2};i_canCategorySearch={3};i_isInitialUnusedIndex={4};i_isNextAddress={5}",
                    i_canAttributeSearchDirectly, i_canUsedIndexSearch, i_canDataBaseSearch, i_canCategorySearch, i_isInitialUnusedIndex, i_isNextAddress);

                // A null agent leaves every flag unchanged.
                if (i_agent == null)
                {
                    return;
                }

                // UIインデックス表示初期設定
                if (!i_canAttributeSearchDirectly)
                {
                    // 直接属性検索設定に依存なし
                    i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = i_isInitialUnusedIndex;
                }
                else
                {
                    // 直接属性検索設定に依存
                    if (i_isNextAddress)
                    {
                        // 次のキャビネットは未インデックスを有効
                        i_agent.Browser.Status.SearchViewModel.CanIndexSearch = false;
                        i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = true;
                    }
                    else
                    {
                        if (!i_canUsedIndexSearch)
                        {
                            // インデックス検索可否プロパティが未使用の場合
                            i_agent.Browser.Status.SearchViewModel.CanIndexSearch = false;
                            i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = true;

                            // 属性検索に依存した際の制御の為フラグを切替
                            CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = true;
                        }
                        else
                        {
                            // インデックス検索可否プロパティ有り
                            i_agent.Browser.Status.SearchViewModel.CanIndexSearch = true;
                            // Restores the unused-index choice last recorded for the selected
                            // cabinet.
                            i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex];
                        }
                    }
                }

                // UIDB検索表示初期設定
                if (!i_canDataBaseSearch)
                {
                    // 未使用
                    i_agent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = false;
                }
                else
                {
                    // 次のキャビネットは未使用を有効
                    if (i_isNextAddress)
                    {
                        // 次のキャビネットは未インデックスを有効
                        i_agent.Browser.Status.SearchViewModel.IsDataBaseSearchValid = false;
                        // For the next cabinet, DB search is disabled and unused-DB search forced
                        // on, matching the index-search handling.
                        i_agent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = true;
                    }
                    else
                    {
                        // DB検索可否プロパティ有り
                        i_agent.Browser.Status.SearchViewModel.IsDataBaseSearchValid = true;
                        // Restores the unused-DB-search choice stored for the selected cabinet.
                        i_agent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex];
                    }
                }

                // UI属性検索表示初期設定
                if (!i_canCategorySearch)
                {
                    // 未使用の場合全て有効
                    i_agent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = true;
                    i_agent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = true;
                    i_agent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = true;
                }
                else
                {
                    // 次のキャビネットは未使用を有効
                    if (i_isNextAddress)
                    {
                        // 次のキャビネットは未インデックスを有効
                        i_agent.Browser.Status.SearchViewModel.IsCategorySearchValid = false;
                        i_agent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = true;
                        i_agent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = true;
                        i_agent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = true;
                    }
                    else
                    {
                        // 属性検索可否プロパティ有り
                        i_agent.Browser.Status.SearchViewModel.IsCategorySearchValid = true;
                        // Restores the three category choices stored for the selected cabinet,
                        // each from its own shared array at SelectedItemsIndex.
                        i_agent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex];
                        i_agent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex];
                        i_agent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex];
                    }
                }

                // 属性検索検索想定のUIプロパティのセット
                i_agent.SearchHelper.SetIndexSearchVisible(i_canAttributeSearchDirectly, i_canDataBaseSearch, i_canCategorySearch);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("SetSearchIndexOptions"));
            }
        }

        /// <summary>
        /// カレントフォルダの検索場所設定
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_location">検索場所指定（フォルダパス）</param>
        /// <param name="i_canExcuteSearch">可否フラグ</param>
        /// <param name="i_isCurrentCheck">カレントチェックON/OFFフラグ</param>
        /// <param name="i_browserType">ブラウザタイプ</param>
        internal static void SetSearchCurrentLocation(CDtUIAgent i_agent, string i_location, bool i_canExcuteSearch, bool i_isCurrentCheck, DtBrowserType i_browserType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("SetSearchCurrentLocation"),
                    "i_canExcuteSearch={0};i_isCurrentCheck={1};i_browserType={2}",
                    i_canExcuteSearch, i_isCurrentCheck, i_browserType);

                // Acts only when the agent belongs to the browser type named by the caller.
                if (i_agent != null && i_browserType.Equals(i_agent.Browser.Type))
                {
                    // With i_isCurrentCheck set, the location is applied only when the current
                    // search location type is already Current; without it, the location is applied
                    // in any case.
                    if (!i_isCurrentCheck || DtSearchLocationType.Current.Equals(i_agent.Browser.Status.SearchViewModel.SearchLocationType))
                    {
                        if (!string.IsNullOrEmpty(i_location) && i_canExcuteSearch)
                        {
                            // A non-empty location that may be searched becomes the Current search
                            // location.
                            i_agent.SearchHelper.SetLocation(DtSearchLocationType.Current, i_location, true);
                        }
                        else
                        {
                            // An empty location, or one that may not be searched, disables
                            // searching the current location and leaves the stored location as it
                            // was.
                            i_agent.Browser.Status.SearchViewModel.CanSearchCurrentLocation = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("SetSearchCurrentLocation"));
            }
        }

        /// <summary>
        /// 選択されたフォルダによる各検索コントロールの有効性更新
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_location">選択対象フォルダ</param>
        /// <param name="i_browserType">ブラウザタイプ</param>
        /// <param name="i_canAttributeSearch">簡易属性検索可否</param>
        /// <param name="i_canFileAndFolderDivided">検索対象ファイル・フォルダ切り替え可否</param>
        internal static void UpdateSearchControlIsEnableForLocation(CDtUIAgent i_agent, string i_location, DtBrowserType i_browserType, bool i_canAttributeSearch, bool i_canFileAndFolderDivided)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateSearchControlIsEnableForLocation"),
                    "i_browserType={0};i_canAttributeSearch={1};i_canFileAndFolderDivided={2}",
                    i_browserType, i_canAttributeSearch, i_canFileAndFolderDivided);

                if (i_agent != null)
                {
                    // && binds tighter than ||, so this reads (main browser and content rendered)
                    // or search browser: the search browser updates at once, while the main
                    // browser waits until its search content has rendered.
                    if (i_browserType == DtBrowserType.MainBrowser && i_agent.Browser.Status.SearchViewModel.IsContentRendered || i_browserType == DtBrowserType.Search)
                    {
                        // With no folder selected, every search control is disabled and the search
                        // item type falls back to File.
                        if (string.IsNullOrEmpty(i_location))
                        {
                            // フォルダ選択されていない場合
                            i_agent.Browser.Status.SearchViewModel.DetailCtrlIsEnable = false;
                            i_agent.Browser.Status.SearchViewModel.TargetCtrlIsEnable = false;
                            i_agent.Browser.Status.SearchViewModel.SearchItemType = DtSearchItemType.File;

                            // 現在フォルダは常に有効
                            SetSearchCurrentLocation(i_agent, i_location, false, true, i_browserType);

                            // 検索項目のタイプをファイルにし有効制御 属性検索のみ
                            i_agent.Browser.Status.SearchViewModel.CanSearch = false;
                            i_agent.Browser.Status.SearchViewModel.CanIndexSearch = false;
                            i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = true;
                            i_agent.Browser.Status.SearchViewModel.IsDataBaseSearchValid = false;
                            i_agent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = true;
                            i_agent.Browser.Status.SearchViewModel.IsCategorySearchValid = false;
                            i_agent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = true;
                            i_agent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = true;
                            i_agent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = true;

                            // 未インデックス検索表示切り替え
                            i_agent.SearchHelper.SetIndexSearchVisible(true, true, false);
                        }
                        else
                        {
                            // ブラウザの全文検索
                            if (i_agent.Browser.Status.SearchViewModel.IsEasyMode || i_canAttributeSearch)
                            {
                                // 簡易属性検索の場合
                                i_agent.Browser.Status.SearchViewModel.DetailCtrlIsEnable = true;

                                // 詳細属性検索の属性項目制御
                                if (i_canFileAndFolderDivided)
                                {
                                    // 検索対象ファイル・フォルダ切り替え可能な場合
                                    i_agent.Browser.Status.SearchViewModel.TargetCtrlIsEnable = true;
                                }
                                else
                                {
                                    // 検索対象ファイル・フォルダ切り替え常に無効
                                    i_agent.Browser.Status.SearchViewModel.TargetCtrlIsEnable = false;
                                    // When files and folders cannot be searched separately, the
                                    // target control is disabled and the item type is forced to
                                    // File.
                                    i_agent.Browser.Status.SearchViewModel.SearchItemType = DtSearchItemType.File;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateSearchControlIsEnableForLocation"));
            }
        }

        /// <summary>
        /// 各検索コントロールの有効性更新
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_isAttributeSearch">属性検索可否</param>
        /// <param name="i_isAttributeSearchDirectly">直接属性検索を使用するかのフラグ</param>
        /// <param name="i_isDataBaseSearch">DB検索可否</param>
        /// <param name="i_isCategorySearch">属性検索可否</param>
        internal static void UpdateSearchControlIsEnableForAttributeSearch(CDtUIAgent i_agent, bool i_isAttributeSearch, bool i_isAttributeSearchDirectly, bool i_isDataBaseSearch, bool i_isCategorySearch)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateSearchControlIsEnableForAttributeSearch"),
                    "i_isAttributeSearch={0};i_isAttributeSearchDirectly={1};i_isDataBaseSearch={2}",
                    i_isAttributeSearch, i_isAttributeSearchDirectly, i_isDataBaseSearch);

                if (i_agent != null)
                {
                    // Acts only when attribute search is unavailable; when it is available,
                    // nothing here changes.
                    if (!i_isAttributeSearch)
                    {
                        // SelectedItemsIndexは属性検索を利用する際参照するインデックスの為、本機能不使用時はインデックスを初期状態の-1に設定
                        CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex = -1;

                        // All three start visible and are hidden only when direct attribute search
                        // is off. When it is on, SetIndexSearchVisible receives true for all
                        // three.
                        bool canIndexSearch = true;
                        bool canDataBaseSearch = true;
                        bool canCategorySearch = true;

                        // 利用不可の場合
                        i_agent.Browser.Status.SearchViewModel.DetailCtrlIsEnable = false;
                        i_agent.Browser.Status.SearchViewModel.TargetCtrlIsEnable = false;
                        i_agent.Browser.Status.SearchViewModel.SearchItemType = DtSearchItemType.File;

                        // 属性検索結果が可能かの判定
                        if (!i_isAttributeSearchDirectly)
                        {
                            canIndexSearch = false;

                            // 未インデックス検索非表示
                            i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = false;
                            // The DB and category checks sit inside the not-direct branch, so they
                            // are evaluated only when direct attribute search is off.
                            if (!i_isDataBaseSearch)
                            {
                                canDataBaseSearch = false;

                                // 未使用DB検索非表示
                                i_agent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = false;
                            }

                            if (!i_isCategorySearch)
                            {
                                canCategorySearch = false;

                                // 属性検索非表示
                                i_agent.Browser.Status.SearchViewModel.IsCategoryContentsSearch = true;
                                i_agent.Browser.Status.SearchViewModel.IsCategoryIndexSearch = true;
                                i_agent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch = true;
                            }
                        }

                        // UI検索項目の切り替え
                        i_agent.SearchHelper.SetIndexSearchVisible(canIndexSearch, canDataBaseSearch, canCategorySearch);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtSearchUpdate." + CIwLogger.GetMethodName("UpdateSearchControlIsEnableForAttributeSearch"));
            }
        }

        /// <summary>
        /// 検索条件を再度作成しなおす
        /// </summary>
        /// <param name="i_agent">UI定義管理クラス</param>
        /// <param name="i_isHasMemoSearchLocal">メモ検索フラグ</param>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        private void resetSearchCondition(CDtUIAgent i_agent, bool i_isHasMemoSearchLocal, string i_cabinetAddress)
        {
            // Passes the field, not the Properties getter, so the helper receives the stored list
            // as it is, including null.
            i_agent.SearchHelper.SetProperties(m_properties);
            // Only the main browser keeps the memo-search flag and the detail history; for other
            // browsers only the properties are pushed.
            if (DtBrowserType.MainBrowser.Equals(i_agent.Browser.Type))
            {
                i_agent.Browser.Status.SearchViewModel.IsHasMemoSearchLocal = i_isHasMemoSearchLocal;
                // Reloads the detail history for the cabinet so the helper's history matches the
                // rebuilt property list.
                UpdateHistoryBySelectProperty(i_agent, i_cabinetAddress);
            }
        }

        /// <summary>
        /// IEnumerable履歴リストの更新
        /// </summary>
        /// <param name="i_search">検索キーワード</param>
        /// <param name="io_history">IEnumerable履歴</param>
        private static void addHistoryValue(string i_search, Collection<string> io_history)
        {
            // Empty or null values are never stored.
            if (string.IsNullOrEmpty(i_search))
            {
                return;
            }

            string itemToRemove = null;

            // 重複してたら消す
            foreach (string item in io_history)
            {
                if (item.Equals(i_search))
                {
                    itemToRemove = item;
                }
            }

            if (itemToRemove != null)
            {
                io_history.Remove(itemToRemove);
            }

            // 先頭に詰める
            io_history.Insert(0, i_search);

            // 一定件数以上なら消す
            while (io_history.Count > HISTORY_LIST_MAX_SIZE)
            {
                io_history.RemoveAt(io_history.Count - 1);
            }
        }

        /// <summary>
        /// ObservableCollection履歴リストの更新
        /// </summary>
        /// <param name="i_itemViewModel">アイテムVM</param>
        /// <param name="io_history">簡易検索履歴</param>
        /// <param name="i_listMaxSize">リストの最大数</param>
        /// <returns>同じ履歴が既に先頭にあった場合、Trueを返す。</returns>
        private static bool addObservableHistoryValue(CDtSearchEasyHistoryItemViewModel i_itemViewModel, ObservableCollection<CDtSearchEasyHistoryItemViewModel> io_history, int i_listMaxSize)
        {
            // 同じ履歴が既に先頭にあったかどうか
            bool resultIsTopIsPropertyOnly = false;

            // A null item or one with an empty display name is ignored, and false is returned so
            // no notification is raised.
            if (i_itemViewModel == null || string.IsNullOrEmpty(i_itemViewModel.DisplayName))
            {
                return resultIsTopIsPropertyOnly;
            }

            // リストインデックス
            int index = -1;

            // Entries match only when both the display name and IsPropertyOnly are equal, so a
            // name-only "Title:" and a non-name-only "Title:" are kept apart.
            for (int i = 0; i < io_history.Count; i++)
            {
                if (io_history[i].DisplayName.Equals(i_itemViewModel.DisplayName))
                {
                    if (io_history[i].IsPropertyOnly.Equals(i_itemViewModel.IsPropertyOnly))
                    {
                        index = i;
                        break;
                    }
                }
            }

            if (index >= 0)
            {
                // 重複してたら先頭に移動
                if (io_history.Count > index)
                {
                    // The existing entry is kept and only its IsDetailSearch flag is copied from
                    // the new item.
                    io_history[index].IsDetailSearch = i_itemViewModel.IsDetailSearch;
                    if (index > 0)
                    {
                        // A duplicate further down moves to the front. For example, [A, B, C] plus
                        // B becomes [B, A, C] and false is returned.
                        io_history.Move(index, 0);
                    }
                    else
                    {
                        // 既に先頭の場合
                        resultIsTopIsPropertyOnly = true;
                    }
                }
            }
            else
            {
                // 先頭に詰める
                io_history.Insert(0, i_itemViewModel);

                // 一定件数以上なら消す
                while (io_history.Count > i_listMaxSize)
                {
                    io_history.RemoveAt(io_history.Count - 1);
                }
            }

            return resultIsTopIsPropertyOnly;
        }
    }
}
