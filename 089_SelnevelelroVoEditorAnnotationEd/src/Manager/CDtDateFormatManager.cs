/*
 * Builds the list of date/time formats offered for stamps and keeps it up to date. It combines
 * recently used settings, patterns from the current culture and localized free patterns, in the
 * order given by an order list. UpdateDateFormatList walks the order list and fills DateFormatList
 * with items and separators. It also records where the history block starts and keeps every
 * non-history entry in m_otherList. AddHistoryPattern then patches DateFormatList in place at that
 * recorded position, so it depends on the display list having been built from the current history
 * and order. Listeners learn of changes through DateFormatListUpdated, and through
 * HistoryCollectionAdded for history additions made by AddHistoryPattern.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Globalization;
using System.Collections.Specialized;
using System.Windows;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 日時フォーマットを管理するクラス
    /// </summary>
    public class CDtDateFormatManager : INotifyPropertyChanged
    {
        /// <summary>
        /// 最大保持件数
        /// </summary>
        private readonly int MAX_HISTORY_COUNT = 3;

        /// <summary>
        /// 日時フォーマット指定子列挙型
        /// </summary>
        internal enum DtSystemPattern
        {
            /// <summary>
            /// 短い日付のパターン
            /// </summary>
            ShortDatePattern,
            /// <summary>
            /// 長い日付のパターン
            /// </summary>
            LongDatePattern,
            /// <summary>
            /// 短い時刻のパターン
            /// </summary>
            ShortTimePattern,
            /// <summary>
            /// 長い時刻のパターン
            /// </summary>
            LongTimePattern,
        }

        /// <summary>
        /// 並び順
        /// </summary>
        private IList<CDtCustomaizeDatePatternData> m_orderList = new System.Collections.Generic.List<CDtCustomaizeDatePatternData>()
        {
            new CDtCustomaizeDatePatternData(DtDatePatternKind.History, "", ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Seperator, "", ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.System, DtSystemPattern.ShortDatePattern.ToString(), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.System, DtSystemPattern.LongDatePattern.ToString(), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.System, DtSystemPattern.ShortTimePattern.ToString(), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.System, DtSystemPattern.LongTimePattern.ToString(), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Seperator, "", ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 1.ToString(CultureInfo.InvariantCulture), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 2.ToString(CultureInfo.InvariantCulture), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 3.ToString(CultureInfo.InvariantCulture), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 4.ToString(CultureInfo.InvariantCulture), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 5.ToString(CultureInfo.InvariantCulture), ""),
            new CDtCustomaizeDatePatternData(DtDatePatternKind.Free, 6.ToString(CultureInfo.InvariantCulture), ""),
        };

        /// <summary>
        /// 履歴の一覧
        /// </summary>
        private ObservableCollection<CDtDateSettingsData> m_historyList = new ObservableCollection<CDtDateSettingsData>();

        /// <summary>
        /// 通常の固定フォーマットの一覧
        /// </summary>
        private IList<CDtDateSettingsData> m_otherList = new System.Collections.Generic.List<CDtDateSettingsData>();

        /// <summary>
        /// 使用可能な日時フォーマットの一覧
        /// </summary>
        private ObservableCollection<CDtItemData> m_dateFormatList = new System.Collections.ObjectModel.ObservableCollection<CDtItemData>();

        /// <summary>
        /// <para>履歴にアイテムが追加されたときに発生するイベント</para>
        /// <para>他クラスから発生させないために、internalでかつイベントハンドラはprivateで操作する</para>
        /// </summary>
        internal event EventHandler HistoryCollectionAdded;

        /// <summary>
        /// 履歴の先頭項目のインデックス(履歴がない場合は-1)
        /// </summary>
        private int m_historyFirstIndex;

        /// <summary>
        /// HistoryCollectionAddedを発生出来るかどうかのフラグ
        /// </summary>
        private bool m_canRaiseHistoryCollectionChanged;

        /// <summary>
        /// 日時フォーマットの一覧が変更されたときに発生するイベント
        /// </summary>
        internal event EventHandler DateFormatListUpdated;

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 最大保存出来る履歴数
        /// </summary>
        public int MaxHistoryCount
        {
            // Fixed at 3 by MAX_HISTORY_COUNT. AddHistoryPattern trims both the history and its
            // block in DateFormatList to this many entries after each insertion.
            get
            {
                return this.MAX_HISTORY_COUNT;
            }
        }

        /// <summary>
        /// 日時フォーマットに表示する順番の一覧
        /// </summary>
        public IList<CDtCustomaizeDatePatternData> OrderList
        {
            // Returns the live list, not a copy. The default order is the history block, a
            // separator, the four system patterns, another separator, then free patterns 1 to 6.
            // Edits take effect at the next UpdateDateFormatList.
            get
            {
                return this.m_orderList;
            }
        }

        /// <summary>
        /// スタンプ日付設定の履歴の一覧
        /// </summary>
        public ObservableCollection<CDtDateSettingsData> HistoryList
        {
            // Live collection. Its Add notifications are forwarded as HistoryCollectionAdded only
            // while AddHistoryPattern runs.
            get
            {
                return this.m_historyList;
            }
        }

        /// <summary>
        /// 日時フォーマットの一覧
        /// </summary>
        public ObservableCollection<CDtItemData> DateFormatList
        {
            // Display list that UpdateDateFormatList rebuilds and AddHistoryPattern patches in
            // place. Separator items have IsSeparator set and carry no format of their own.
            get
            {
                return this.m_dateFormatList;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDateFormatManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");

                // Every change to the history collection reaches
                // historyListCollectionChangedHandler, which forwards only the additions made
                // while m_canRaiseHistoryCollectionChanged is set.
                this.m_historyList.CollectionChanged += this.historyListCollectionChangedHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// 並び順の設定
        /// </summary>
        /// <param name="i_orderList">並び順の一覧</param>
        public void SetOrderList(IList<CDtCustomaizeDatePatternData> i_orderList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_orderList);
                // A null list is logged and thrown, so the current order list stays in place.
                if (null == i_orderList)
                {
                    ArgumentNullException argNullExp = new ArgumentNullException("i_orderList");
                    CDtDefines.LOGGER.LogError("{0}", argNullExp.Message);
                    throw argNullExp;
                }

                if (null != i_orderList)
                {
                    // Stores the caller's list itself, so later changes made through that
                    // reference also change the order. Nothing is rebuilt until
                    // UpdateDateFormatList runs.
                    this.m_orderList = i_orderList;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// 日時フォーマットの履歴を取得する
        /// </summary>
        /// <param name="i_historyList">履歴の一覧</param>
        public void SetHistoryList(IList<CDtDateSettingsData> i_historyList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_historyList);
                // Null is rejected before the current history is cleared, so a failed call leaves
                // the history intact.
                if (null == i_historyList)
                {
                    ArgumentNullException argNullExp = new ArgumentNullException("i_historyList");
                    CDtDefines.LOGGER.LogError("{0}", argNullExp.Message);
                    throw argNullExp;
                }

                // The Add notifications raised while reloading are not forwarded, because the flag
                // is false outside AddHistoryPattern. DateFormatList is not touched, so the new
                // history is shown only after UpdateDateFormatList.
                this.m_historyList.Clear();
                foreach (CDtDateSettingsData data in i_historyList)
                {
                    this.m_historyList.Add(data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// 指定した履歴情報を履歴の一番先頭に追加する。
        /// すでに一致する履歴情報がある場合は、先頭に移動する。
        /// </summary>
        /// <param name="i_addPattern">履歴に追加するもの</param>
        public void AddHistoryPattern(CDtDateSettingsData i_addPattern)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_addPattern);
                // Null is logged and thrown before the flag is set, so neither list changes.
                if (null == i_addPattern)
                {
                    ArgumentNullException argNullExp = new ArgumentNullException("i_addPattern");
                    CDtDefines.LOGGER.LogError("{0}", argNullExp.Message);
                    throw argNullExp;

                }
                // A null or empty DateFormat is rejected, so every entry added here has a format
                // string.
                if (string.IsNullOrEmpty(i_addPattern.DateFormat))
                {
                    ArgumentException argExp = new ArgumentException("i_addPatternは空文字不可");
                    CDtDefines.LOGGER.LogError("{0}", argExp.Message);
                    throw argExp;
                }
                
                // From here until the finally block, Add notifications from the history collection
                // are forwarded as HistoryCollectionAdded. The Insert into m_historyList below is
                // what triggers the event.
                m_canRaiseHistoryCollectionChanged = true;
                //今回追加されるパターンは履歴にあるパターンかどうかを判断
                int historyCount = this.m_historyList.Count;
                bool isPreDefiened = false;

                // A pattern equal to a non-history entry from the last rebuild is already offered.
                // Equal means the same format, culture, calendar name and type, and AM and PM
                // designators. For such a pattern the method changes nothing and raises no event.
                foreach (CDtDateSettingsData data in m_otherList)
                {
                    if (data.DateFormat.Equals(i_addPattern.DateFormat)
                        && data.Culture.Equals(i_addPattern.Culture)
                        && data.CalendarName.Equals(i_addPattern.CalendarName)
                        && data.CalendarType.Equals(i_addPattern.CalendarType)
                        && data.AMDesignator.Equals(i_addPattern.AMDesignator)
                        && data.PMDesignator.Equals(i_addPattern.PMDesignator))
                    {
                        isPreDefiened = true;
                        break;
                    }
                }
                if (false == isPreDefiened)
                {
                    //履歴内に同じ値がある？
                    int pastIndex = -1;
                    int currentIndex = -1;
                    // Runs the same six-field match over the history. currentIndex counts
                    // positions, so pastIndex ends as the first match's index, or -1 when nothing
                    // matches.
                    foreach (CDtDateSettingsData data in this.m_historyList)
                    {
                        currentIndex++;
                        if (data.DateFormat.Equals(i_addPattern.DateFormat)
                        && data.Culture.Equals(i_addPattern.Culture)
                        && data.CalendarName.Equals(i_addPattern.CalendarName)
                        && data.CalendarType.Equals(i_addPattern.CalendarType)
                        && data.AMDesignator.Equals(i_addPattern.AMDesignator)
                        && data.PMDesignator.Equals(i_addPattern.PMDesignator))
                        {
                            pastIndex = currentIndex;
                            break;
                        }
                    }

                    // A match is removed from both lists so it can be reinserted at the front
                    // instead of appearing twice. Its display position is the history start plus
                    // its history index. For example, start 0 and history index 2 removes display
                    // item 2 and history item 2.
                    if (pastIndex > -1)
                    {
                        m_dateFormatList.RemoveAt(m_historyFirstIndex + pastIndex);
                        m_historyList.RemoveAt(pastIndex);
                    }

                    // The display item and the history entry each receive their own Clone() result
                    // of the argument.
                    CDtItemData itemData = new CDtItemData();
                    itemData.DateSettingsData = i_addPattern.Clone();
                    // Inserted at the history start, so the newest pattern is shown first in the
                    // history block.
                    this.DateFormatList.Insert(m_historyFirstIndex, itemData);

                    //なかったら先頭に追加する。
                    this.m_historyList.Insert(0, i_addPattern.Clone());
                    
                    // Removes overflow from the end of both lists. With 3 entries before,
                    // inserting makes 4, so index 4 removes display item start+3 and history item
                    // 3, leaving 3. The loop stops once the count is 3 or less.
                    for (int index = m_historyList.Count; index > MAX_HISTORY_COUNT; index--)
                    {
                        m_dateFormatList.RemoveAt(m_historyFirstIndex + index - 1);
                        m_historyList.RemoveAt(index - 1);
                    }

                    //履歴が空だった場合は、日時フォーマットの一覧を作り直す
                    if (historyCount == 0)
                    {
                        // historyCount was taken before any change. With the default order and an
                        // empty history, the leading separator was dropped because nothing
                        // preceded it. A full rebuild restores that separator now that a history
                        // item precedes it, and also raises DateFormatListUpdated.
                        UpdateDateFormatList();
                    }
                    else
                    {
                        // The list was patched in place, so listeners are told directly.
                        if (null != this.DateFormatListUpdated)
                        {
                            DateFormatListUpdated.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally, so history changes made outside this method are not forwarded,
                // even after an exception here.
                m_canRaiseHistoryCollectionChanged = false;
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// 日時フォーマットの一覧の更新
        /// </summary>
        public void UpdateDateFormatList()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");

                // Clears the display and non-history lists and resets the history start. If the
                // order list has no History entry, the start stays 0.
                m_dateFormatList.Clear();
                m_otherList.Clear();
                m_historyFirstIndex = 0;

                // One timestamp is taken for the whole rebuild, so every item previews the same
                // moment in both Date and Time.
                DateTime dt = DateTime.Now;
                foreach (CDtCustomaizeDatePatternData customData in this.m_orderList)
                {
                    switch (customData.DatePatternKind)
                    {
                        // A separator is added only when something already precedes it. With the
                        // default order and an empty history, the first separator is therefore
                        // dropped.
                        case DtDatePatternKind.Seperator:
                            //テンプレートの最初以外は区切り線が入る
                            if (m_dateFormatList.Count > 0)
                            {

                                CDtItemData sepData = new CDtItemData();
                                sepData.IsSeparator = true;
                                this.m_dateFormatList.Add(sepData);
                            }
                            break;

                        // PreDefined entries carry their own format string in DatePattern.
                        // Culture, calendar and designators come from the entry only when all of
                        // them are present; otherwise all come from the current culture.
                        case DtDatePatternKind.PreDefined:
                            CDtItemData itemData = new CDtItemData();
                            itemData.DateSettingsData.DateFormat = customData.DatePattern;
                            if (string.IsNullOrEmpty(customData.CalendarName)
                                || string.IsNullOrEmpty(customData.Culture)
                                || null == customData.AMDesignator || null == customData.PMDesignator)
                            {
                                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                                // Built from the LCID with useUserOverride false, so the
                                // designators and calendar are the culture's defaults rather than
                                // the user's customized settings.
                                CultureInfo culture = new CultureInfo(cultureInfo.LCID, false);
                                DateTimeFormatInfo dfi = culture.DateTimeFormat;
                                // CalendarType is filled only for a GregorianCalendar, as a
                                // GregorianCalendarTypes name such as Localized. Any other
                                // calendar gets an empty type, while its full type name still
                                // becomes the calendar name.
                                GregorianCalendar calendar = culture.Calendar as GregorianCalendar;
                                string calendarType = string.Empty;
                                if (null != calendar)
                                {
                                    calendarType = calendar.CalendarType.ToString();
                                }
                                itemData.DateSettingsData.SetCalender(culture.Calendar.GetType().FullName,
                                    calendarType, cultureInfo.Name);
                                itemData.DateSettingsData.Culture = cultureInfo.Name;
                                itemData.DateSettingsData.AMDesignator = dfi.AMDesignator;
                                itemData.DateSettingsData.PMDesignator = dfi.PMDesignator;
                            }
                            else
                            {
                                itemData.DateSettingsData.SetCalender(customData.CalendarName, customData.CalendarType, customData.Culture);
                                itemData.DateSettingsData.Culture = customData.Culture;
                                itemData.DateSettingsData.AMDesignator = customData.AMDesignator;
                                itemData.DateSettingsData.PMDesignator = customData.PMDesignator;
                            }

                            // The supported date range is read from the calendar that SetCalender
                            // set just above and stored with the settings.
                            DateTime calendarMaxSupportedDateTime = itemData.DateSettingsData.Calendar.MaxSupportedDateTime;
                            DateTime calendarMinSupportedDateTime = itemData.DateSettingsData.Calendar.MinSupportedDateTime;
                            itemData.DateSettingsData.MaxCalendarSupportedDateTime = calendarMaxSupportedDateTime;
                            itemData.DateSettingsData.MinCalendarSupportedDateTime = calendarMinSupportedDateTime;

                            itemData.DateSettingsData.Date = dt;
                            itemData.DateSettingsData.Time = dt;
                            itemData.DateSettingsData.IsFixedTime = false;
                            // Skips any entry equal on the six compared fields to an item already
                            // shown. Entries that are added also go into m_otherList, which
                            // AddHistoryPattern checks to keep these formats out of the history.
                            if (false == containtsDateFormat(itemData.DateSettingsData))
                            {
                                m_otherList.Add(itemData.DateSettingsData);
                                m_dateFormatList.Add(itemData);
                            }
                            break;

                        case DtDatePatternKind.History:
                            // Later display positions are counted from this index;
                            // AddHistoryPattern inserts and removes history items relative to it.
                            // History entries are not recorded in m_otherList.
                            m_historyFirstIndex = m_dateFormatList.Count;
                            int count = 0;
                            foreach (CDtDateSettingsData data in m_historyList)
                            {
                                // A history entry equal to an item already in the display list is
                                // not shown a second time.
                                if (false == containtsDateFormat(data))
                                {
                                    CDtItemData itemHistoryData = new CDtItemData();
                                    // The display item holds a Clone() result. Its date range and
                                    // preview time are refreshed here, not taken from the stored
                                    // entry.
                                    itemHistoryData.DateSettingsData = data.Clone();

                                    calendarMaxSupportedDateTime = itemHistoryData.DateSettingsData.Calendar.MaxSupportedDateTime;
                                    calendarMinSupportedDateTime = itemHistoryData.DateSettingsData.Calendar.MinSupportedDateTime;

                                    itemHistoryData.DateSettingsData.MaxCalendarSupportedDateTime = calendarMaxSupportedDateTime;
                                    itemHistoryData.DateSettingsData.MinCalendarSupportedDateTime = calendarMinSupportedDateTime;

                                    itemHistoryData.DateSettingsData.Date = dt;
                                    itemHistoryData.DateSettingsData.Time = dt;
                                    itemHistoryData.DateSettingsData.IsFixedTime = false;
                                    m_dateFormatList.Add(itemHistoryData);

                                    count++;
                                }
                            }
                            break;

                        case DtDatePatternKind.Free:
                            int freeIndex = 0;
                            // Free entries need a numeric ID. A non-numeric ID adds nothing.
                            if (false == int.TryParse(customData.ID, out freeIndex))
                            {
                                break;
                            }
                            //ここでMultilang
                            string languageKey = string.Empty;
                            // IDs 1 to 6 each select a localized resource key. Any other number
                            // leaves the key empty, so nothing is added.
                            switch (freeIndex)
                            {
                                case 1:
                                    languageKey = "GL_ANO_2000_1035";
                                    break;
                                case 2:
                                    languageKey = "GL_ANO_2000_1036";
                                    break;
                                case 3:
                                    languageKey = "GL_ANO_2000_1037";
                                    break;
                                case 4:
                                    languageKey = "GL_ANO_2000_1038";
                                    break;
                                case 5:
                                    languageKey = "GL_ANO_2000_1039";
                                    break;
                                case 6:
                                    languageKey = "GL_ANO_2000_1040";
                                    break;
                                default:
                                    break;
                            }

                            string languagePattern = string.Empty;
                            if (false == string.IsNullOrEmpty(languageKey))
                            {
                                // FindResource throws when the key is not found. A resource that
                                // is not a string becomes null and is skipped below.
                                languagePattern = Application.Current.FindResource(languageKey) as string;
                            }

                            if (false == string.IsNullOrEmpty(languagePattern))
                            {
                                // Free patterns always take calendar and designators from the
                                // current culture's defaults, built the same way as the PreDefined
                                // fallback.
                                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                                CultureInfo culture = new CultureInfo(cultureInfo.LCID, false);
                                DateTimeFormatInfo dfi = culture.DateTimeFormat;
                                GregorianCalendar calendar = culture.Calendar as GregorianCalendar;
                                string calendarType = string.Empty;
                                if (null != calendar)
                                {
                                    calendarType = calendar.CalendarType.ToString();
                                }

                                CDtItemData itemFreeData = new CDtItemData();
                                itemFreeData.DateSettingsData.DateFormat = languagePattern;
                                itemFreeData.DateSettingsData.SetCalender(culture.Calendar.GetType().FullName, calendarType, cultureInfo.Name);
                                itemFreeData.DateSettingsData.Culture = cultureInfo.Name;
                                itemFreeData.DateSettingsData.AMDesignator = dfi.AMDesignator;
                                itemFreeData.DateSettingsData.PMDesignator = dfi.PMDesignator;

                                calendarMaxSupportedDateTime = itemFreeData.DateSettingsData.Calendar.MaxSupportedDateTime;
                                calendarMinSupportedDateTime = itemFreeData.DateSettingsData.Calendar.MinSupportedDateTime;

                                itemFreeData.DateSettingsData.MaxCalendarSupportedDateTime = calendarMaxSupportedDateTime;
                                itemFreeData.DateSettingsData.MinCalendarSupportedDateTime = calendarMinSupportedDateTime;

                                itemFreeData.DateSettingsData.Date = dt;
                                itemFreeData.DateSettingsData.Time = dt;
                                itemFreeData.DateSettingsData.IsFixedTime = false;
                                // Applies the same duplicate rule and m_otherList bookkeeping as
                                // for PreDefined entries.
                                if (false == containtsDateFormat(itemFreeData.DateSettingsData))
                                {
                                    m_otherList.Add(itemFreeData.DateSettingsData);
                                    m_dateFormatList.Add(itemFreeData);
                                }
                            }
                            break;

                        case DtDatePatternKind.System:
                            DtSystemPattern systemPattern;
                            // System entries use a DtSystemPattern member name as their ID, such
                            // as "ShortDatePattern" in the default order list. An ID that does not
                            // parse adds nothing.
                            if (false == Enum.TryParse(customData.ID, out systemPattern))
                            {
                                break;
                            }
                            CDtItemData systemItemData = new CDtItemData();
                            // The format is the current culture's own pattern of that kind, so it
                            // follows the user's regional settings.
                            switch (systemPattern)
                            {
                                case DtSystemPattern.LongDatePattern:
                                    systemItemData.DateSettingsData.DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
                                    break;
                                case DtSystemPattern.ShortDatePattern:
                                    systemItemData.DateSettingsData.DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                                    break;
                                case DtSystemPattern.LongTimePattern:
                                    systemItemData.DateSettingsData.DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                                    break;
                                case DtSystemPattern.ShortTimePattern:
                                    systemItemData.DateSettingsData.DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                                    break;
                                default:
                                    break;
                            }

                            // Unlike the PreDefined and Free cases, calendar and designators come
                            // straight from CultureInfo.CurrentCulture, including user overrides.
                            CultureInfo systemCultureInfo = CultureInfo.CurrentCulture;
                            DateTimeFormatInfo systemDfi = systemCultureInfo.DateTimeFormat;
                            GregorianCalendar systemCalendar = systemCultureInfo.Calendar as GregorianCalendar;
                            string systemCalendarType = string.Empty;
                            if (null != systemCalendar)
                            {
                                systemCalendarType = systemCalendar.CalendarType.ToString();
                            }
                            systemItemData.DateSettingsData.SetCalender(systemCultureInfo.Calendar.GetType().FullName, systemCalendarType, systemCultureInfo.Name);
                            systemItemData.DateSettingsData.Culture = systemCultureInfo.Name;
                            systemItemData.DateSettingsData.AMDesignator = systemDfi.AMDesignator;
                            systemItemData.DateSettingsData.PMDesignator = systemDfi.PMDesignator;

                            calendarMaxSupportedDateTime = systemItemData.DateSettingsData.Calendar.MaxSupportedDateTime;
                            calendarMinSupportedDateTime = systemItemData.DateSettingsData.Calendar.MinSupportedDateTime;

                            systemItemData.DateSettingsData.MaxCalendarSupportedDateTime = calendarMaxSupportedDateTime;
                            systemItemData.DateSettingsData.MinCalendarSupportedDateTime = calendarMinSupportedDateTime;

                            systemItemData.DateSettingsData.Date = dt;
                            systemItemData.DateSettingsData.Time = dt;
                            systemItemData.DateSettingsData.IsFixedTime = false;
                            // Same duplicate rule as above. If the culture's short and long time
                            // patterns coincide, the second is not listed again.
                            if (false == containtsDateFormat(systemItemData.DateSettingsData))
                            {
                                m_otherList.Add(systemItemData.DateSettingsData);
                                m_dateFormatList.Add(systemItemData);
                            }
                            break;

                        default:
                            break;
                    }

                    // Raised inside the loop, once per order-list entry, so listeners see each
                    // intermediate state. With an empty order list it is never raised.
                    if (null != this.DateFormatListUpdated)
                    {
                        DateFormatListUpdated.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Text for logging that embeds the collections' own ToString results and the history
            // limit.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
               "Base: {0}, OrderList: {1}, HistoryList: {2}, DateFormatList: {3}, MaxHistoryCount: {4} ",
               base.ToString(),
               this.OrderList,
               this.HistoryList,
               this.DateFormatList,
               this.MaxHistoryCount);
        }

        /// <summary>
        /// プロパティ変更通知イベントを発行する。
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            // Raises PropertyChanged with the given name only when a handler is attached.
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 履歴の追加通知をHistoryCollectionAddedイベントで通知する。
        /// </summary>
        /// <param name="i_sender">イベント発行者</param>
        /// <param name="io_args">イベント情報</param>
        private void historyListCollectionChangedHandler(object i_sender, NotifyCollectionChangedEventArgs io_args)
        {
            // Forwards only Add actions raised while AddHistoryPattern has the flag set, passing
            // the history collection as sender. Removals, and loads by SetHistoryList, are not
            // forwarded.
            if (this.m_canRaiseHistoryCollectionChanged && NotifyCollectionChangedAction.Add == io_args.Action)
            {
                if (null != this.HistoryCollectionAdded)
                {
                    HistoryCollectionAdded(i_sender, io_args);
                }
            }
        }

        /// <summary>
        /// 指定したCDtDateSettingsDataがm_dateFormatListに含まれているか
        /// </summary>
        /// <param name="i_dateSettingsData">含まれているか確認したいデータ</param>
        /// <returns>含まれている場合はtrue</returns>
        private bool containtsDateFormat(CDtDateSettingsData i_dateSettingsData)
        {
            bool returnValue = false;
            foreach (CDtItemData data in this.m_dateFormatList)
            {
                // string.Equals compares ordinally and treats two nulls as equal. Date, Time and
                // the supported range are ignored, so the same format previewed at another moment
                // still counts as present.
                if (string.Equals(data.DateSettingsData.DateFormat, i_dateSettingsData.DateFormat) &&
                    string.Equals(data.DateSettingsData.CalendarName, i_dateSettingsData.CalendarName) &&
                    string.Equals(data.DateSettingsData.CalendarType, i_dateSettingsData.CalendarType) &&
                    string.Equals(data.DateSettingsData.Culture, i_dateSettingsData.Culture) &&
                    string.Equals(data.DateSettingsData.AMDesignator, i_dateSettingsData.AMDesignator) &&
                    string.Equals(data.DateSettingsData.PMDesignator, i_dateSettingsData.PMDesignator))
                {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }
    }
}
