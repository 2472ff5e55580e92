/*
 * Decides from a binder change event whether the document tree view model must be refreshed, and
 * builds the refresh description that GetUpdateMethod returns. A structural change is handled
 * first and yields either a chapter-only partial refresh or a whole-document refresh. Otherwise,
 * print-mode, document, chapter and page print-setting changes are turned into a list of partial
 * update targets. Two static tables map a changed print attribute to a small value record of item
 * type, data kind and children flag, and that record's value equality lets duplicates be dropped
 * and chapter indices be grouped. A flag carried through the print-settings steps, in order, stops
 * page-level work once every page is already being refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel {
    /// <summary>
    /// ViewModel用変更イベント引数解析クラス
    /// </summary>
    internal static class CDtDocumentTreeUpdateNeedsAnalyzer {
        #region "定数"
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentTreeUpdateNeedsAnalyzer";
        #endregion


        #region "定義"
        /// <summary>
        /// ViewModel更新対象
        /// </summary>
        private class CDtUpdateTarget {
            /// <summary>
            /// Target(Document, Chapter, Page)
            /// </summary>
            internal DtItemType Target { get; private set; }

            /// <summary>
            /// DataKind(IconAndFontColor, AllData)
            /// </summary>
            internal DtDocumentTreeUpdateDataKind DataKind { get; private set; }

            /// <summary>
            /// IsChildrenUpdateNecessary
            /// </summary>
            internal bool IsChildrenUpdateNecessary { get; private set; }

            /// <summary>
            /// 初期化処理を禁止
            /// </summary>
            private CDtUpdateTarget() { }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_target">更新対象</param>
            /// <param name="i_dataKind">更新データ種別</param>
            /// <param name="i_isChildrenUpdateNecessary">子アイテム更新要否</param>
            internal CDtUpdateTarget(DtItemType i_target, DtDocumentTreeUpdateDataKind i_dataKind, bool i_isChildrenUpdateNecessary) {
                // The three values are set only here and have private setters, so a record never
                // changes after construction; this keeps its hash stable while it serves as a
                // dictionary key in createPrintSettingsUpdateMethod.
                Target = i_target;
                DataKind = i_dataKind;
                IsChildrenUpdateNecessary = i_isChildrenUpdateNecessary;
            }

            /// <summary>
            /// オブジェクトの文字列を生成する
            /// </summary>
            /// <returns></returns>
            public override string ToString() {
                // Used when the logger formats targets and lists of them; the output starts with
                // the type name from object.ToString and then gives the three fields.
                StringBuilder builder = new StringBuilder();
                builder.Append("Base: ").Append(base.ToString());
                builder.Append(" Target: ").Append(Target);
                builder.Append(" DataKind: ").Append(DataKind);
                builder.Append(" IsChildrenUpdateNecessary: ").Append(IsChildrenUpdateNecessary);

                return builder.ToString();
            }

            /// <summary>
            /// オブジェクトのハッシュ値を取得する
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode() {
                // Combines the same three fields that Equals compares, so equal records hash
                // alike, which the Dictionary keys and List.Contains calls below rely on;
                // different records that happen to share a hash are told apart by Equals.
                return Target.GetHashCode()
                    ^ DataKind.GetHashCode()
                    ^ IsChildrenUpdateNecessary.GetHashCode();
            }

            /// <summary>
            /// 引数のオブジェクトが当該オブジェクトと等しいかどうかを取得する
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj) {
                // Value equality over all three fields; anything that is not a CDtUpdateTarget,
                // including null, compares unequal. Example: (Chapter, IconAndFontColor, true)
                // with its children flag cleared becomes equal to the fallback (Chapter,
                // IconAndFontColor, false) record, so both land under one dictionary key.
                bool ret = false;
                CDtUpdateTarget target = obj as CDtUpdateTarget;
                if (target != null) {
                    ret = this.Target.Equals(target.Target);
                    if (ret) {
                        ret = this.DataKind.Equals(target.DataKind);
                    }
                    if (ret) {
                        ret = this.IsChildrenUpdateNecessary.Equals(target.IsChildrenUpdateNecessary);
                    }
                }

                return ret;
            }
        }
        #endregion


        #region "変数"
        /// <summary>
        /// 文書印刷設定変更値と対象との変換テーブル
        /// </summary>
        private static readonly Dictionary<DtAttribute, CDtUpdateTarget> s_documentPrintSettingsDictionary =
            new Dictionary<DtAttribute, CDtUpdateTarget>() {
                { DtAttribute.PageOutput          , new CDtUpdateTarget(DtItemType.Page    , DtDocumentTreeUpdateDataKind.IconAndFontColor, false) },
                { DtAttribute.DocumentSpreadOutput, new CDtUpdateTarget(DtItemType.Document, DtDocumentTreeUpdateDataKind.IconAndFontColor, false) },
            };

        /// <summary>
        /// 章印刷設定変更値と対象との変換テーブル
        /// </summary>
        private static readonly Dictionary<DtAttribute, CDtUpdateTarget> s_chapterPrintSettingsDictionary =
            new Dictionary<DtAttribute, CDtUpdateTarget>() {
                { DtAttribute.PageOutput          , new CDtUpdateTarget(DtItemType.Chapter , DtDocumentTreeUpdateDataKind.IconAndFontColor, true) },
            };
        #endregion


        #region "関数"
        #region "Internal"
        /// <summary>
        /// ドキュメントツリー更新要否を取得する
        /// </summary>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>
        ///   true = 更新は必要
        ///   false = 更新不要
        /// </returns>
        internal static bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args) {

            // Each check below runs only while ret is still false, so the first reason found
            // decides the answer and later settings are not inspected.
            bool ret = false;
            try {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".IsUpdateNecessary", "Argument1 = {0}", i_args);

                // A structural change that only adds pages leaves ret false here, so the answer
                // then rests on the print-setting checks that follow; any other structural change
                // answers true at once.
                if (i_args.IsCompositionChange) {
                    // 文書構成変更
                    if (i_args.IsCompositionChangeOfPageOnly(CDtPageChangeSettings.DtKind.Add)) {
                        // 選択ページ挿入時
                        // 印刷設定が未変更であれば更新なし
                        ret = false;
                    } else {
                        // その他日次構成変更時はツリー更新
                        ret = true;
                    }
                }

                // Mirrors createPrintSettingsUpdateMethod, which always schedules a document-level
                // target for a print-mode change.
                if (!ret && i_args.IsChangedPrintMode) {
                    // 印刷モード変更時
                    ret = true;
                }

                if (!ret) {
                    // 文書印刷設定変更
                    IList<CDtUpdateTarget> updateMethod = getDocumentPrintSettingsUpdateMethod(i_args, false);
                    if (0 < updateMethod.Count) {
                        ret = true;
                    }
                }

                // Unlike the document step, any changed chapter attribute counts, matching
                // getUpdateTargetFromPrintSettings, which gives every chapter attribute a record
                // even when it is absent from the chapter table.
                if (!ret && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings)) {
                    // 章印刷設定変更
                    ret = isPrintSettingsAttributeChanged(i_args.ChapterPrintSettingsList);
                }

                // True when at least one page entry carries a non-empty changed-attribute list,
                // the same test the page step of createPrintSettingsUpdateMethod applies.
                if (!ret && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings)) {
                    // ページ印刷設定変更
                    ret = isPrintSettingsAttributeChanged(i_args.PagePrintSettingsList);
                }

            } finally {
                // Logged in finally so the exit entry is written with the current ret even if a
                // step throws; every method here follows the same start/end pattern.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".IsUpdateNecessary", "Return = {0}", ret);
            }
            return ret;
        }


        /// <summary>
        /// ドキュメントツリー更新方法を取得する
        /// </summary>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>更新方法</returns>
        internal static CDtDocumentTreeUpdateMethod GetUpdateMethod(CDtBinderChangeEventArgs i_args) {

            // A null result means no refresh is needed.
            CDtDocumentTreeUpdateMethod ret = null;

            try {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetUpdateMethod", "Argument1 = {0}", i_args);

                // 文書構成変更への対応
                ret = createDocumentEditUpdateMethod(i_args);
                // Null from the structural step means either no structural change or a chapter
                // insert for which no indexed target could be built; in both cases the
                // print-setting changes are analysed instead.
                if (ret == null) {
                    // 印刷設定変更
                    ret = createPrintSettingsUpdateMethod(i_args);
                }

            } finally {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetUpdateMethod", "Return = {0}", ret);
            }

            return ret;
        }
        #endregion


        #region "Private"
        /// <summary>
        /// 印刷設定の属性が変更されているかどうかを取得する
        /// </summary>
        /// <param name="i_printSettingsDictionary">印刷設定情報辞書</param>
        /// <returns>
        ///   true = 変更有り
        ///   false = 変更無し
        /// </returns>
        private static bool isPrintSettingsAttributeChanged(IDictionary<int, CDtChangeIwbEventArgs.CDtPrintSettings> i_printSettingsDictionary) {
            bool ret = false;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.isPrintSettingsAttributeChanged", "Argument1 = {0}", i_printSettingsDictionary);

                // A null dictionary counts as no change. Entries whose list is null or empty are
                // skipped, and the loop stops at the first entry with at least one changed
                // attribute; e.g. {1: empty, 4: one attribute} gives true once key 4 is reached.
                if (i_printSettingsDictionary != null) {
                    foreach (CDtChangeIwbEventArgs.CDtPrintSettings printSettings in i_printSettingsDictionary.Values) {
                        if (printSettings.ChangedAttributeList != null && 0 < printSettings.ChangedAttributeList.Count) {
                            ret = true;
                            break;
                        }
                    }
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.isPrintSettingsAttributeChanged", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 文書編集による更新方法を作成する
        /// </summary>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>更新方法</returns>
        private static CDtDocumentTreeUpdateMethod createDocumentEditUpdateMethod(CDtBinderChangeEventArgs i_args) {

            // Stays null when the event is not a structural change, which makes GetUpdateMethod
            // fall through to the print-settings path.
            CDtDocumentTreeUpdateMethod ret = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createDocumentEditUpdateMethod", "Argument1 = {0}", i_args);

                // 変更が構成変更は対応する
                if (i_args.IsCompositionChange) {
                    // For a chapter-insert-only change, all data of each inserted chapter is
                    // refreshed without the children flag, addressed by the chapters' new indices;
                    // see createDocumentEditPartialUpdateTarget.
                    if (i_args.IsCompositionChangeOfChapterOnly(CDtChapterChangeSettings.DtKind.Add)) {
                        // 選択章の挿入のみの場合は、選択章のみのデータ更新を行う
                        CDtDocumentTreeUpdateTarget baseTarget = createDocumentEditPartialUpdateTarget(new CDtUpdateTarget(DtItemType.Chapter, DtDocumentTreeUpdateDataKind.AllData, false), i_args);
                        // A null base target, as with an empty index list, leaves ret null rather
                        // than building a method with no targets.
                        if (baseTarget != null) {
                            ret = new CDtDocumentTreeUpdateMethod(new List<CDtDocumentTreeUpdateTarget>() { baseTarget });
                        }
                    } else {
                        // 選択章の挿入でない場合は、文書全体更新
                        ret = new CDtDocumentTreeUpdateMethod();
                    }
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createDocumentEditUpdateMethod", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 印刷設定変更による更新方法を作成する
        /// </summary>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>更新方法</returns>
        private static CDtDocumentTreeUpdateMethod createPrintSettingsUpdateMethod(CDtBinderChangeEventArgs i_args) {
            CDtDocumentTreeUpdateMethod ret = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createPrintSettingsUpdateMethod", "Argument1 = {0}", i_args);

                // Targets accumulate in the order print mode, document, chapter, page. That order
                // matters because the first two steps can set isAllPagesUpdate, which the chapter
                // and page steps read.
                List<CDtDocumentTreeUpdateTarget> targetList = new List<CDtDocumentTreeUpdateTarget>();
                bool isAllPagesUpdate = false;

                // 印刷モード変更
                if (i_args.IsChangedPrintMode) {
                    // A print-mode change refreshes icons and font colours at document level with
                    // both flags true, and marks all pages as covered so later steps drop
                    // page-level records.
                    CDtDocumentTreeUpdateTarget printModeChangedTarget = new CDtDocumentTreeUpdateTarget(DtItemType.Document, DtDocumentTreeUpdateDataKind.IconAndFontColor, true, true);
                    isAllPagesUpdate = true;
                    targetList.Add(printModeChangedTarget);
                }

                // 文書印刷設定変更
                foreach (CDtUpdateTarget partialUpdateMethod in getDocumentPrintSettingsUpdateMethod(i_args, isAllPagesUpdate)) {
                    // Built without an index list, unlike the grouped chapter targets below.
                    CDtDocumentTreeUpdateTarget partialUpdateTarget = createPartialUpdateTarget(partialUpdateMethod);
                    if (partialUpdateTarget != null) {
                        // A Page target reported as covering all items sets isAllPagesUpdate, so
                        // the chapter step clears its children flag and the page step is skipped.
                        if (partialUpdateTarget.Target.Equals(DtItemType.Page) && partialUpdateTarget.IsUpdateTargetAll) {
                            // 全ページ更新は他の更新が必要ない
                            isAllPagesUpdate = true;
                        }
                        targetList.Add(partialUpdateTarget);
                    }
                }

                // 章印刷設定変更
                if (i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings)) {
                    // Groups chapter indices by equal update records, so chapters needing the same
                    // kind of refresh share one target. Example: PageOutput changed on chapters 2
                    // and 5 and another attribute on chapter 7 gives (Chapter, IconAndFontColor,
                    // true) → [2, 5] and (Chapter, IconAndFontColor, false) → [7]. With
                    // isAllPagesUpdate set, the children flag is cleared and all three collapse
                    // into one key → [2, 5, 7], in enumeration order.
                    Dictionary<CDtUpdateTarget, List<int>> partialUpdateTargetDictionary = new Dictionary<CDtUpdateTarget, List<int>>();
                    foreach (KeyValuePair<int, CDtChangeIwbEventArgs.CDtPrintSettings> settings in i_args.ChapterPrintSettingsList) {
                        foreach (CDtUpdateTarget partialUpdateMethod in getChapterPrintSettingsUpdateMethod(settings.Value, isAllPagesUpdate)) {
                            // The lookup depends on CDtUpdateTarget's Equals and GetHashCode,
                            // because the records come either from the shared tables or are
                            // freshly built, so reference identity cannot be used.
                            if (!partialUpdateTargetDictionary.ContainsKey(partialUpdateMethod)) {
                                partialUpdateTargetDictionary.Add(partialUpdateMethod, new List<int>() { settings.Key });
                            } else {
                                partialUpdateTargetDictionary[partialUpdateMethod].Add(settings.Key);
                            }
                        }
                    }

                    foreach (KeyValuePair<CDtUpdateTarget, List<int>> pair in partialUpdateTargetDictionary) {
                        // Each group becomes one indexed target; every group here holds at least
                        // one index, since an entry is created together with its first key.
                        CDtDocumentTreeUpdateTarget partialUpdateTarget = createPartialUpdateTarget(pair.Key, pair.Value);
                        if (partialUpdateTarget != null) {
                            targetList.Add(partialUpdateTarget);
                        }
                    }
                }

                // ページ印刷設定変更
                if (!isAllPagesUpdate && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings)) {
                    // 全ページ更新がないページ以下の更新
                    if (isPrintSettingsAttributeChanged(i_args.PagePrintSettingsList)) {
                        // 属性値が変更されている
                        CDtDocumentTreeUpdateTarget partialUpdateTarget = createPagePrintSettingsPartialUpdateTarget(DtDocumentTreeUpdateDataKind.IconAndFontColor, i_args);
                        // The page target lists only pages whose changed-attribute list is
                        // non-empty; see createPagePrintSettingsPartialUpdateTarget.
                        if (partialUpdateTarget != null) {
                            targetList.Add(partialUpdateTarget);
                        }
                    }
                }

                // An empty list gives null, so GetUpdateMethod reports no refresh when none of the
                // print settings produced a target.
                if (0 < targetList.Count) {
                    ret = new CDtDocumentTreeUpdateMethod(targetList);
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createPrintSettingsUpdateMethod", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 文書印刷設定変更の更新方法を取得する
        /// </summary>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <param name="i_exceptsPages">ページ更新不要</param>
        /// <returns>更新方法</returns>
        private static IList<CDtUpdateTarget> getDocumentPrintSettingsUpdateMethod(CDtBinderChangeEventArgs i_args, bool i_exceptsPages) {
            IList<CDtUpdateTarget> ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.getDocumentPrintSettingsUpdateMethod", "Argument1 = {0} : Argument2 = {1}", i_args, i_exceptsPages);

                // Without the document print-settings flag, an empty list is returned rather than
                // null, so callers can count and iterate it directly.
                if (i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings)) {
                    ret = getUpdateTargetFromPrintSettings(DtItemType.Document, i_args.DocumentPrintSettings, i_exceptsPages);
                } else {
                    ret = new List<CDtUpdateTarget>();
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.getDocumentPrintSettingsUpdateMethod", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 章印刷設定変更の更新方法を作成する
        /// </summary>
        /// <param name="i_printSettings">章印刷設定</param>
        /// <param name="i_exceptsPages">ページ更新不要</param>
        /// <returns>更新方法</returns>
        private static IList<CDtUpdateTarget> getChapterPrintSettingsUpdateMethod(CDtChangeIwbEventArgs.CDtPrintSettings i_printSettings, bool i_exceptsPages) {
            IList<CDtUpdateTarget> ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.getChapterPrintSettingsUpdateMethod", "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_exceptsPages);

                // A chapter entry that is null, or that has no changed-attribute list, contributes
                // no records.
                if (i_printSettings != null && i_printSettings.ChangedAttributeList != null) {
                    ret = getUpdateTargetFromPrintSettings(DtItemType.Chapter, i_printSettings, i_exceptsPages);
                } else {
                    ret = new List<CDtUpdateTarget>();
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.getChapterPrintSettingsUpdateMethod", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 指定された印刷設定に対する更新対象一覧を作成する
        /// </summary>
        /// <param name="i_itemType">印刷設定アイテム種別</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_exceptsPages">ページ更新不要</param>
        /// <returns>更新対象一覧</returns>
        private static IList<CDtUpdateTarget> getUpdateTargetFromPrintSettings(DtItemType i_itemType, CDtChangeIwbEventArgs.CDtPrintSettings i_printSettings, bool i_exceptsPages) {
            List<CDtUpdateTarget> ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.getUpdateTargetFromPrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_itemType, i_printSettings, i_exceptsPages);

                // Always a fresh list, which stays empty when there are no changed attributes.
                ret = new List<CDtUpdateTarget>();

                if (i_printSettings != null && i_printSettings.ChangedAttributeList != null) {
                    // Each changed attribute yields at most one record. Records equal to one
                    // already collected are skipped, so the result holds distinct records in
                    // first-seen order.
                    foreach (DtAttribute changedAttribute in i_printSettings.ChangedAttributeList.Keys) {
                        CDtUpdateTarget partialUpdateMethod = null;

                        // 印刷設定から更新方法を取得
                        switch (i_itemType) {
                            case DtItemType.Document:
                                // A document attribute absent from the document table leaves the
                                // record null and adds nothing. The table maps PageOutput to a
                                // Page target and DocumentSpreadOutput to a Document target, both
                                // for icon and font colour and without the children flag.
                                s_documentPrintSettingsDictionary.TryGetValue(changedAttribute, out partialUpdateMethod);
                                break;
                            case DtItemType.Chapter:
                                // どの属性に対しても、ページの印刷設定変更を通知する更新を行う。
                                if (!s_chapterPrintSettingsDictionary.TryGetValue(changedAttribute, out partialUpdateMethod)) {
                                    partialUpdateMethod = new CDtUpdateTarget(DtItemType.Chapter, DtDocumentTreeUpdateDataKind.IconAndFontColor, false);
                                }
                                break;
                            case DtItemType.Page:
                                // Page-level settings yield a single Page record unless pages are
                                // excluded.
                                if (!i_exceptsPages) {
                                    partialUpdateMethod = new CDtUpdateTarget(DtItemType.Page, DtDocumentTreeUpdateDataKind.IconAndFontColor, false);
                                }
                                break;
                        }

                        // チェック
                        if (i_exceptsPages && partialUpdateMethod != null) {
                            if (partialUpdateMethod.Target.Equals(DtItemType.Page)) {
                                partialUpdateMethod = null;
                            } else if (partialUpdateMethod.Target.Equals(DtItemType.Chapter) && partialUpdateMethod.IsChildrenUpdateNecessary) {
                                partialUpdateMethod = new CDtUpdateTarget(partialUpdateMethod.Target, partialUpdateMethod.DataKind, false);
                            }
                        }

                        // 追加
                        if (partialUpdateMethod != null && !ret.Contains(partialUpdateMethod)) {
                            ret.Add(partialUpdateMethod);
                        }
                    }
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.getUpdateTargetFromPrintSettings", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 部分ドキュメント更新情報を作成する
        /// </summary>
        /// <param name="i_updateMethod">更新対象</param>
        /// <returns>
        /// 部分ドキュメント更新情報
        /// 該当する更新対象がない場合はnull
        /// </returns>
        private static CDtDocumentTreeUpdateTarget createPartialUpdateTarget(CDtUpdateTarget i_updateMethod) {
            CDtDocumentTreeUpdateTarget ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createPartialUpdateTarget", "Argument1 = {0}", i_updateMethod);

                // Builds a target with no index list, passing true as the third argument and
                // copying the record's item type, data kind and children flag.
                ret = new CDtDocumentTreeUpdateTarget(i_updateMethod.Target, i_updateMethod.DataKind, true, i_updateMethod.IsChildrenUpdateNecessary);

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createPartialUpdateTarget", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// 部分ドキュメント更新情報を作成する
        /// </summary>
        /// <param name="i_updateMethod">更新対象</param>
        /// <param name="i_targetIndexList">更新対象インデックスリスト</param>
        /// <returns>
        /// 部分ドキュメント更新情報
        /// 該当する更新対象がない場合はnull
        /// </returns>
        private static CDtDocumentTreeUpdateTarget createPartialUpdateTarget(CDtUpdateTarget i_updateMethod, IList<int> i_targetIndexList) {
            CDtDocumentTreeUpdateTarget ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createPartialUpdateTarget", "Argument1 = {0} : Argument2 = {1}", i_updateMethod, i_targetIndexList);

                // A null or empty index list gives null instead of a target with nothing to
                // refresh.
                if (i_targetIndexList != null && 0 < i_targetIndexList.Count) {
                    ret = new CDtDocumentTreeUpdateTarget(i_updateMethod.Target, i_updateMethod.DataKind, i_targetIndexList, i_updateMethod.IsChildrenUpdateNecessary);
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createPartialUpdateTarget", "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>
        /// ページ印刷設定変更時の部分ドキュメント更新情報を作成する
        /// </summary>
        /// <param name="i_dataKind">部分ドキュメント更新方法</param>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>部分ドキュメント更新情報</returns>
        private static CDtDocumentTreeUpdateTarget createPagePrintSettingsPartialUpdateTarget(DtDocumentTreeUpdateDataKind i_dataKind, CDtBinderChangeEventArgs i_args) {
            CDtDocumentTreeUpdateTarget ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createPagePrintSettingsPartialUpdateTarget", "Argument1 = {0} : Argument2 = {1}", i_dataKind, i_args);

                IEnumerable<int> pageIndexeList = null;
                // When PagePrintSettingsList is null the result stays null and the caller adds
                // nothing.
                if (i_args.PagePrintSettingsList != null) {
                    // Keeps pages whose changed-attribute list is non-empty and takes their
                    // dictionary keys as page indices; e.g. {0: none changed, 3: one changed}
                    // gives [3]. The query is lazy and runs once, when the list is built below.
                    pageIndexeList = i_args.PagePrintSettingsList.Where(settings => {
                        return 0 < settings.Value.ChangedAttributeList.Count;   // 属性変更があるペアのみ
                    }).Select(settings => {
                        return settings.Key;
                    });
                    // Unlike the indexed createPartialUpdateTarget, this does not check for an
                    // empty index list; its only caller reaches it after
                    // isPrintSettingsAttributeChanged has found a changed page.
                    ret = new CDtDocumentTreeUpdateTarget(DtItemType.Page, i_dataKind, new List<int>(pageIndexeList), false);
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createPagePrintSettingsPartialUpdateTarget", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 文書編集変更時の部分ドキュメント更新情報を作成する
        /// </summary>
        /// <param name="i_updateMethod">更新対象</param>
        /// <param name="i_args">Iwb変更イベント引数</param>
        /// <returns>部分ドキュメント更新情報</returns>
        private static CDtDocumentTreeUpdateTarget createDocumentEditPartialUpdateTarget(CDtUpdateTarget i_updateMethod, CDtBinderChangeEventArgs i_args) {
            CDtDocumentTreeUpdateTarget ret = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentTreeUpdateNeedsAnalyzer.createDocumentEditPartialUpdateTarget", "Argument1 = {0} : Argument2 = {1}", i_updateMethod, i_args);

                // The indices come from the new positions in the structural-change settings, so
                // the refresh addresses items where they now sit.
                IEnumerable<int> chapterIndexeList = null;
                IEnumerable<int> pageIndexeList = null;
                if (i_args.ChapterSettingsList != null) {
                    chapterIndexeList = i_args.ChapterSettingsList.Select(settings => { return settings.NewChapterIndex; });
                }
                if (i_args.PageSettingsList != null) {
                    pageIndexeList = i_args.PageSettingsList.Select(settings => { return settings.NewPageIndex; });
                }

                // Document targets address index 0, while Chapter and Page targets use the new
                // indices gathered above; other item types give null. Example: chapters inserted
                // at new indices 1 and 4 give a Chapter AllData target for [1, 4].
                switch (i_updateMethod.Target) {
                    case DtItemType.Document:
                        ret = createPartialUpdateTarget(i_updateMethod, new List<int>() { 0 });
                        break;
                    case DtItemType.Chapter:
                        ret = createPartialUpdateTarget(i_updateMethod, new List<int>(chapterIndexeList));
                        break;
                    case DtItemType.Page:
                        ret = createPartialUpdateTarget(i_updateMethod, new List<int>(pageIndexeList));
                        break;
                    default:
                        break;
                }

            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentTreeUpdateNeedsAnalyzer.createDocumentEditPartialUpdateTarget", "Return = {0}", ret);
            }

            return ret;
        }
        #endregion
        #endregion
    }
}
