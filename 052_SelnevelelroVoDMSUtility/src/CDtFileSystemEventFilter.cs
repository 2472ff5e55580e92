/*
 * Reduces the events cached for one item to those that should be notified, using the configured
 * filter rules and two built-in rules. FilterFileSystemEvent first checks on disk whether the
 * cached path is now a file, a folder, or gone, and reads its attributes. It wraps each event with
 * its original position and runs genericRule, then fixedRules, over the shrinking list. Finally it
 * restores the original order by position. Accepted events are set aside and skip all later rules,
 * while changed and merged events stay in play. Each call builds fresh lists, so calls share only
 * the rules and notify filter given to the constructor.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Class represents the file system cached event.
    /// <para>FileSystemEventCacheから通知イベントフィルタールールに基づいて、フィルタリングした通知イベントを返仕様とする。</para>
    /// </summary>
    public class CDtFileSystemEventFilter
    {
        #region ******************************* ロガー *******************************
        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.FSE");
        #endregion ******************************* ロガー *******************************

        #region ******************************* プロパティ *******************************
        /// <summary>
        /// FilterRuleのList
        /// </summary>
        private IList<CDtFileSystemEventFilterRule> FilterRules { get; set; }
        #endregion ******************************* プロパティ *******************************

        #region ******************************* フィールド *******************************
        /// <summary>NotifyFilters</summary>
        private NotifyFilters m_notifyFilters;
        #endregion ******************************* フィールド *******************************

        #region ******************************* コンストラクタ *******************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtFileSystemEventFilter()
        {
            // The private constructor guarantees a non-null, empty rule list; the public one keeps
            // that list when no rules are given.
            this.FilterRules = new List<CDtFileSystemEventFilterRule>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_notifyFilters">ファイルシステムとフォルダ監視対象の変更種別</param>
        /// <param name="i_filterRules">通知イベントフィルタールールリスト</param>
        public CDtFileSystemEventFilter(NotifyFilters i_notifyFilters, IList<CDtFileSystemEventFilterRule> i_filterRules)
            : this()
        {
            this.m_notifyFilters = i_notifyFilters;
            if (i_filterRules != null)
            {
                // The list is held by reference, not copied, so it is the same list object the
                // settings exposed when this filter was built.
                this.FilterRules = i_filterRules;
            }
        }
        #endregion ******************************* コンストラクタ *******************************

        #region ******************************* パブリック メソッド *******************************
        /// <summary>
        /// ファイルシステムイベント抑制ルールをファイルシステムイベントに適用する。(抑止対象のイベントリストをフィルタリングして出力する)
        /// </summary>
        /// <param name="i_eventCache">ファイルシステムイベントのキャッシュ</param>
        /// <returns>フィルタリング後のファイルシステムイベントのキャッシュ</returns>
        public CDtFileSystemEventCache FilterFileSystemEvent(CDtFileSystemEventCache i_eventCache)
        {
            // A null cache gives null rather than an empty result.
            if (i_eventCache == null)
            {
                return null;
            }

            // The result cache gets a fresh UpdateTime and no Path; only its event list is filled
            // below.
            CDtFileSystemEventCache filterdEventCache = new CDtFileSystemEventCache();
            IList<CDtEventInfo> unspecifiedEventList = new List<CDtEventInfo>();
            IList<CDtEventInfo> notifyEventList = new List<CDtEventInfo>();

            // isFile stays null when the path is neither an existing file nor folder, for example
            // after a delete or move; isMatchItemType and fixedRules treat null specially.
            bool? isFile = null;
            if (FileExists(i_eventCache.Path))
            {
                isFile = true;
            }
            else if (DirectoryExists(i_eventCache.Path))
            {
                isFile = false;
            }

            // fileAttr stays 0 when the type is unknown or the item vanished between the existence
            // check and the attribute read, so no rule with a nonzero TargetAttribute can match
            // then.
            FileAttributes fileAttr = 0;
            try
            {
                if (isFile != null)
                {
                    // File.GetAttributes also works for folders and then includes
                    // FileAttributes.Directory, which the folder-update check in fixedRules relies
                    // on.
                    fileAttr = File.GetAttributes(i_eventCache.Path);
                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Path={0}. FileAttributes={1}", i_eventCache.Path, fileAttr);
                }
            }
            catch (FileNotFoundException)
            {
                s_logger.LogWarning("Item not found when get file attributes.");
            }

            // キャッシュされたイベント情報にフィルタ情報を適用していく
            for (int sourceIndex = 0; sourceIndex < i_eventCache.FileSystemEventList.Count; sourceIndex++)
            {
                // Index records the position in the source list so the final sort can restore
                // arrival order.
                CDtEventInfo target = new CDtEventInfo(sourceIndex, i_eventCache.FileSystemEventList[sourceIndex]);
                unspecifiedEventList.Add(target);
            }

            // フィルタールールそのものを使用して不要なイベントを削除
            this.genericRule(unspecifiedEventList, notifyEventList, fileAttr, isFile);

            // 同梱ルール以外で定義済のルールを使用して不要なイベントを削除
            this.fixedRules(unspecifiedEventList, fileAttr, isFile);

            // 除外されていないデータをソートして通知イベントとして出力する
            List<CDtEventInfo> orgnizedList = new List<CDtEventInfo>();
            // Accepted events and the survivors of both rule passes are rejoined here; rejected or
            // removed events are simply absent.
            orgnizedList.AddRange(notifyEventList);
            orgnizedList.AddRange(unspecifiedEventList);
            // Sorting by Index puts each event back at its original position. A changed event
            // keeps its original index, and a merged event takes the index of its second half.
            orgnizedList.Sort((a, b) =>
            {
                return a.Index - b.Index;
            });

            foreach (CDtEventInfo notifyEvent in orgnizedList)
            {
                filterdEventCache.FileSystemEventList.Add(notifyEvent.EventArgs);
            }

            return filterdEventCache;
        }
        #endregion ******************************* パブリック メソッド *******************************

        #region ******************************* プライベート メソッド *******************************
        /// <summary>
        /// ルールを使用して不要なイベントを削除
        /// </summary>
        /// <param name="io_unspecifiedEventList">すべて監視イベント。ここから不要なイベントを削除し、override属性によって追加することもある</param>
        /// <param name="io_notifyEventList">通知情報となるイベント。属性を変更した情報は元イベントに追加される</param>
        /// <param name="i_fileAttr">対象のファイル属性</param>
        /// <param name="i_isFile">対象のタイプが不明の場合はnull、ファイルはtrue、フォルダはfalse</param>
        private void genericRule(IList<CDtEventInfo> io_unspecifiedEventList, IList<CDtEventInfo> io_notifyEventList, FileAttributes i_fileAttr, bool? i_isFile)
        {
            IList<CDtEventInfo> targetList;
            // Rules run in list order, and each rule sees only what the previous rules left, so an
            // earlier Accept or Reject hides the event from every later rule.
            foreach (CDtFileSystemEventFilterRule filterRule in FilterRules)
            {
                // ループ中に変更があるためコピーを作る
                targetList = new List<CDtEventInfo>(io_unspecifiedEventList);
                for (int index = 0; index < targetList.Count; index++)
                {
                    CDtEventInfo info = targetList[index];
                    CDtFileSystemEventArgs targetEvent = info.EventArgs;

                    // All five conditions must hold. An unset part of the rule (null name pattern,
                    // zero change type or attribute, None item type) matches anything.
                    if (isMatchName(targetEvent.Name, filterRule.TargetName)
                        && isMatchName(targetEvent.OldName, filterRule.TargetOldName)
                        && isMatchChangeType(targetEvent.ChangeType, filterRule.TargetChangeType)
                        && isMatchAttrubute(i_fileAttr, filterRule.TargetAttribute)
                        && isMatchItemType(i_isFile, filterRule.TargetItemType))
                    {
                        s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Match the filter rule. FilterRule={0}, Target={1}", filterRule.ToString(), targetList[index].ToString());

                        // Accept moves the event to the notify list, which fixedRules never sees,
                        // so the built-in noise rules cannot drop an accepted event.
                        if (filterRule.FilterAction == DtFilterAction.Accept)
                        {
                            // Accept条件を満たしたら、通知イベントに再設定
                            io_notifyEventList.Add(info);
                            io_unspecifiedEventList.Remove(info);
                        }
                        else if (filterRule.FilterAction == DtFilterAction.Reject)
                        {
                            // Reject条件を満たしたら、通知リストから除外
                            io_unspecifiedEventList.Remove(info);
                        }
                        else if (filterRule.FilterAction == DtFilterAction.Change)
                        {
                            // Change条件を満たたしたら、指定イベントに変換して戻しイベントリストに追加
                            CDtFileSystemEventArgs changedEventArgs = new CDtFileSystemEventArgs(
                                filterRule.NotifyChangeType,
                                targetEvent.Directory,
                                targetEvent.Name,
                                targetEvent.FullPath,
                                targetEvent.OldName,
                                targetEvent.OldFullPath,
                                targetEvent.LocalPath,
                                targetEvent.OldLocalPath);
                            // The replacement keeps the original index and all names and paths,
                            // changing only the change type to NotifyChangeType. It goes back into
                            // the unspecified list so later rules and fixedRules still act on it.
                            CDtEventInfo eventInfo = new CDtEventInfo(info.Index, changedEventArgs);
                            io_unspecifiedEventList.Add(eventInfo);
                            io_unspecifiedEventList.Remove(info);
                        }
                        else if (filterRule.FilterAction == DtFilterAction.Merge)
                        {
                            // Merge条件を満たたしたら、指定イベントに変換して戻しイベントリストに追加
                            if (filterRule.TargetChangeType != targetEvent.ChangeType)
                            {
                                // Merge needs the event's change type to equal TargetChangeType
                                // exactly, whereas isMatchChangeType also accepts a subset of
                                // flags; other matching events are skipped for this rule.
                                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Target is not 1st merge event.");
                                continue;
                            }

                            CDtEventInfo merge = null;
                            // Searches only later in the snapshot, for the first event whose
                            // change type equals MergedChangeType. That second event is not
                            // checked against the rule's name, attribute or item type.
                            for (int index2 = index + 1; index2 < targetList.Count; index2++)
                            {
                                if (filterRule.MergedChangeType == targetList[index2].EventArgs.ChangeType)
                                {
                                    merge = targetList[index2];
                                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "2nd merge event = {0}", merge.ToString());
                                    break;
                                }
                            }
                            // With no second event nothing changes, and the walk goes on to the
                            // next event.
                            if (merge != null)
                            {
                                CDtFileSystemEventArgs changedEventArgs = new CDtFileSystemEventArgs(
                                    filterRule.NotifyChangeType,
                                    targetEvent.Directory,
                                    targetEvent.Name,
                                    targetEvent.FullPath,
                                    targetEvent.OldName,
                                    targetEvent.OldFullPath,
                                    targetEvent.LocalPath,
                                    targetEvent.OldLocalPath);
                                // The merged event carries the first event's names and paths but
                                // the second event's index, so it sorts where the second event
                                // was. Example: Deleted at 0 and Created at 2, with
                                // NotifyChangeType Changed, become one Changed event at position
                                // 2.
                                CDtEventInfo eventInfo = new CDtEventInfo(merge.Index, changedEventArgs);
                                io_unspecifiedEventList.Add(eventInfo);
                                io_unspecifiedEventList.Remove(info);
                                io_unspecifiedEventList.Remove(merge);
                                // The break ends this rule's walk, so each rule merges at most one
                                // pair per call.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 定義済のルールを使用していノイズ削除
        /// </summary>
        /// <param name="io_unspecifiedEventList">すべて監視イベント。ここから不要なイベントを削除し、override属性によって追加することもある</param>
        /// <param name="i_fileAttr">対象の属性</param>
        /// <param name="i_isFile">対象のタイプが不明の場合はnull、ファイルはtrue、フォルダはfalse</param>
        private void fixedRules(IList<CDtEventInfo> io_unspecifiedEventList, FileAttributes i_fileAttr, bool? i_isFile)
        {
            // Iterates a copy so events can be removed from the live list during the loop.
            foreach (CDtEventInfo eventInfo in new List<CDtEventInfo>(io_unspecifiedEventList))
            {
                CDtFileSystemEventArgs fsevent = eventInfo.EventArgs;

                // When the item cannot be found, only Deleted events and events whose ChangeTypeEx
                // is Moved survive; every other event for a missing item is dropped.
                if (i_isFile == null && fsevent.ChangeType != WatcherChangeTypes.Deleted && fsevent.ChangeTypeEx != DtWatcherChangeTypes.Moved)
                {
                    // Deleted・Moved以外のイベントで対象の種別が取得できなければ、イベントから除外
                    io_unspecifiedEventList.Remove(eventInfo);
                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Except Target. Can't get file attribute. Target={0}", eventInfo.ToString());
                }

                // Applies only when the notify filter is exactly NotifyFilters.FileName and the
                // item is a folder; its Changed events are dropped. When the type is unknown,
                // fileAttr is 0, so this check never fires then. Removing an event already removed
                // above does nothing, since List.Remove just returns false.
                if (m_notifyFilters == NotifyFilters.FileName
                    && fsevent.ChangeType == WatcherChangeTypes.Changed
                    && (i_fileAttr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // フォルダ監視の場合、フォルダ更新イベントをイベントから除外
                    io_unspecifiedEventList.Remove(eventInfo);
                    s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Except Target. Folder update event filter. Target={0}", eventInfo.ToString());
                }
            }
        }

        /// <summary>Nameの検索は正規表現で。</summary>
        /// <param name="i_baseName">基のファイルシステム変更名</param>
        /// <param name="i_nameRule">検索するファイルシステム変更名</param>
        /// <returns>見つかる場合、True</returns>
        private static bool isMatchName(string i_baseName, string i_nameRule)
        {
            // A null pattern places no condition on the name.
            if (i_nameRule == null)
            {
                return true;
            }
            bool rtn = false;
            try
            {
                // The pattern is matched case-insensitively anywhere in the name, not anchored.
                // For example, "tmp" matches "Report.TMP.docx"; whole-name matches need ^ and $ in
                // the rule.
                rtn = Regex.IsMatch(i_baseName, i_nameRule, RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                // An invalid pattern makes this condition fail instead of aborting filtering. A
                // null name throws ArgumentNullException, which derives from ArgumentException, so
                // it is handled the same way.
                s_logger.LogWarning("Invalid filter rule. Can not filtering. Rule=[{0}]", i_nameRule);
                rtn = false;
            }

            return rtn;
        }

        /// <summary>基のファイルシステム変更操作(WatcherChangeTypes)は検索対象に一致しているかどうかの判定</summary>
        /// <param name="i_baseChangeType">基のファイルシステム変更操作(WatcherChangeTypes)</param>
        /// <param name="i_changeTypeRule">検索するファイルシステム変更操作(WatcherChangeTypes)</param>
        /// <returns>一致している場合、True</returns>
        private static bool isMatchChangeType(WatcherChangeTypes i_baseChangeType, WatcherChangeTypes i_changeTypeRule)
        {
            // A zero rule value matches every change type.
            if (i_changeTypeRule == 0)
            {
                return true;
            }

            // All of the event's flags must lie within the rule's flags. Example: rule
            // Created|Deleted matches a Created event, since (Created|Deleted) & Created equals
            // Created, but not a Changed event.
            return (i_changeTypeRule & i_baseChangeType) == i_baseChangeType;
        }

        /// <summary>
        /// 指定した属性に検索対象が含まれているかどうかの判定
        /// </summary>
        /// <param name="i_baseFileAttribute">基の属性</param>
        /// <param name="i_fileAttributeRule">属性検索対象</param>
        /// <returns>一致する場合、True</returns>
        private static bool isMatchAttrubute(FileAttributes i_baseFileAttribute, FileAttributes i_fileAttributeRule)
        {
            // Zero means no attribute condition.
            if (i_fileAttributeRule == 0)
            {
                return true;
            }

            // Every attribute named in the rule must be set on the item. Example: rule
            // Hidden|ReadOnly fails for an item that is only Hidden.
            return (i_baseFileAttribute & i_fileAttributeRule) == i_fileAttributeRule;
        }

        /// <summary>
        /// 対象がファイルかどうかの判定。本メソッドがTRUEを返す場合i_isFileがnullの可能性がある
        /// </summary>
        /// <param name="i_isFile">対象のタイプが不明の場合はnull、ファイルはtrue、フォルダはfalse</param>
        /// <param name="i_itemTypeFilter">変更対象フィルタ(DtItemTypeFilter)</param>
        /// <returns>検索対象に合致する場合はTRUE</returns>
        private static bool isMatchItemType(bool? i_isFile, DtItemTypeFilter i_itemTypeFilter)
        {
            if (i_itemTypeFilter == DtItemTypeFilter.None)
            {
                return true;
            }

            // 対象のファイルタイプが不明なので全条件を満たしたという扱いにする
            if (i_isFile == null)
            {
                // An unknown item type passes any item-type condition, so events for missing items
                // are not excluded here; fixedRules decides about them.
                return true;
            }

            DtItemTypeFilter isType = DtItemTypeFilter.None;
            if (i_isFile == true)
            {
                isType = DtItemTypeFilter.File;
            }
            else
            {
                isType = DtItemTypeFilter.Directory;
            }
            // The filter must contain the item's own type flag.
            return (i_itemTypeFilter & isType) == isType;
        }

        /// <summary>
        /// 指定したファイルパスにファイルが存在するかを返す
        /// </summary>
        /// <param name="i_itemPath">検索対象のファイルパス</param>
        /// <returns>trueの場合はファイル有り</returns>
        public static bool FileExists(string i_itemPath)
        {
            // The file name is passed as a search pattern to Directory.GetFiles in the parent
            // folder, searching only that level. A missing parent folder counts as no file.
            string innerPath = Path.GetDirectoryName(i_itemPath);
            string fileName = Path.GetFileName(i_itemPath);
            try
            {
                IList<string> targets = Directory.GetFiles(innerPath, fileName, SearchOption.TopDirectoryOnly);
                if (0 < targets.Count)
                {
                    // ファイル有り
                    return true;
                }
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 指定したファイルパスにフォルダが存在するかを返す
        /// </summary>
        /// <param name="i_itemPath">検索対象のファイルパス</param>
        /// <returns>trueの場合はフォルダ有り</returns>
        public static bool DirectoryExists(string i_itemPath)
        {
            // Same lookup as FileExists, but with Directory.GetDirectories, so it finds only
            // folders with that name.
            string innerPath = Path.GetDirectoryName(i_itemPath);
            string fileName = Path.GetFileName(i_itemPath);
            try
            {
                IList<string> targets = Directory.GetDirectories(innerPath, fileName, SearchOption.TopDirectoryOnly);
                if (0 < targets.Count)
                {
                    // フォルダ有り
                    return true;
                }
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 通知イベントが保存されているインデックスの番号管理クラス
        /// </summary>
        private class CDtEventInfo
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_index">インデックス</param>
            /// <param name="i_eventArgs">イベント情報</param>
            public CDtEventInfo(int i_index, CDtFileSystemEventArgs i_eventArgs)
            {
                // Index is the event's position in the source cache list. A replacement event
                // reuses the index, so the final sort can put it back in place.
                this.Index = i_index;
                this.EventArgs = i_eventArgs;
            }

            /// <summary>
            /// インデックス
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// 修正前のイベント
            /// </summary>
            public CDtFileSystemEventArgs EventArgs { get; set; }

            /// <summary>
            /// string化
            /// </summary>
            public override string ToString()
            {
                // Formats with the invariant culture for the log lines written by genericRule and
                // fixedRules.
                return string.Format(CultureInfo.InvariantCulture, "Index=[{0}]Event=[{1}]", this.Index, this.EventArgs);
            }
        }
        #endregion ******************************* プライベート メソッド *******************************
    }
}
