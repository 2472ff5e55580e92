/*
 * Stages print-setting edits for a binder file's document editor and keeps an undoable record of
 * them. Each edit first makes sure a working copy of the binder file's editor exists, then writes
 * to that copy and logs before/after pairs in a CDtChangeHistory that is created on first use.
 * Reads go to the copy once it exists and to the binder file's editor before that.
 * ApplyPrintSettings pushes the copy's print settings into the binder file's editor and then drops
 * the copy and the history, while CancelAllPrintSettings drops them without applying. Print-mode
 * switches are written straight to the binder file and logged as well. A failed edit is undone
 * through restoreException, which either wraps the error or escalates it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// 印刷設定機能のハンドラクラス.
    /// </summary>
    internal class CDtPrintSettingsHandler : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// クラス名.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintSettingsHandler";

        /// <summary>
        /// リソースが解放されたかどうか.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 変更履歴生成用のロックオブジェクト.
        /// </summary>
        private object m_lockObjectCreateHistory = new object();

        /// <summary>
        /// 原稿編集クラスのコピー.
        /// </summary>
        private CDtDocumentStructureEditor m_cacheEditDocument;

        /// <summary>
        /// 原稿編集クラスの実体.
        /// </summary>
        private CDtDocumentStructureEditor m_masterEditDocument;

        /// <summary>
        /// バインダーファイル.
        /// </summary>
        private CDtBinderFile m_binderFile;

        /// <summary>
        /// 変更履歴.
        /// </summary>
        private CDtChangeHistory _history;

        #endregion メンバ変数

        #region 変更履歴クラス

        /// <summary>
        /// 印刷モードの変更時の前値と後値を表すクラス.
        /// </summary>
        public class CDtChangedPrintMode
        {
            #region コンストラクタ

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtChangedPrintMode" /> class.
            /// </summary>
            public CDtChangedPrintMode()
            {
                // Both default to DriverMode, so a new instance reports no change until Before or After
                // is set.
                this.Before = DtPrintMode.DriverMode;
                this.After = DtPrintMode.DriverMode;
            }

            #endregion コンストラクタ


            #region メンバ変数

            /// <summary>
            /// Gets or sets the before.
            /// </summary>
            /// <value>
            /// The before.
            /// </value>
            public DtPrintMode Before { get; set; }

            /// <summary>
            /// Gets or sets the after.
            /// </summary>
            /// <value>
            /// The after.
            /// </value>
            public DtPrintMode After { get; set; }

            #endregion メンバ変数


            #region プロパティ

            /// <summary>
            /// Gets a value indicating whether this instance is changed value.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is changed value; otherwise, <c>false</c>.
            /// </value>
            public bool IsChangedValue
            {
                // Only the two modes are compared. SetPrintMode records an instance on every call,
                // so a history entry whose Before and After hold the same mode still exists but
                // reports false here.
                get { return (this.Before != this.After); }
            }

            #endregion プロパティ


            #region publicメソッド

            /// <summary>
            /// 文字列出力用.
            /// </summary>
            /// <returns>
            /// 出力文字列.
            /// </returns>
            public override string ToString()
            {
                // Starts empty so the variable has a value on every path. The catch below
                // rethrows, so after a failure the caller gets the exception and never sees this
                // empty string.
                string result = String.Empty;

                try
                {
                    StringBuilder valueString = new StringBuilder();
                    // Base is the default object text, which is the full type name of this nested
                    // class. The result therefore reads like "Base: <type name>, Before: <mode>,
                    // After: <mode>, IsChangedValue: True".
                    valueString.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                    valueString.AppendFormat(CultureInfo.CurrentCulture, ", Before: {0}", this.Before);
                    valueString.AppendFormat(CultureInfo.CurrentCulture, ", After: {0}", this.After);
                    valueString.AppendFormat(CultureInfo.CurrentCulture, ", IsChangedValue: {0}", this.IsChangedValue);

                    result = valueString.ToString();
                }
                catch (Exception)
                {
                    // Resetting the result has no visible effect because the rethrow that follows
                    // hands the formatting exception to the caller unchanged.
                    result = String.Empty;
                    throw;
                }

                return result;
            }

            #endregion publicメソッド
        }

        /// <summary>
        /// 変更履歴.
        /// </summary>
        public class CDtChangeHistory
        {
            #region メンバ変数

            /// <summary>
            /// クラス名.
            /// </summary>
            private const string LOG_CLASS_NAME = "CDtChangeHistory";

            /// <summary>
            /// 原稿印刷設定の変更前後値.
            /// </summary>
            private IList<CDtBeforeAfterAttributeValue> m_documentHistoryList;

            /// <summary>
            /// 章印刷設定の変更前後値.
            /// </summary>
            private IDictionary<int, IList<CDtBeforeAfterAttributeValue>> m_chapterHistoryList;

            /// <summary>
            /// ページ印刷設定の変更前後値.
            /// </summary>
            private IDictionary<int, IList<CDtBeforeAfterAttributeValue>> m_pageHistoryList;

            /// <summary>
            /// 印刷モードの変更前後値.
            /// </summary>
            private IList<CDtChangedPrintMode> m_printModeHistory;

            /// <summary>
            /// 印刷テンプレートを使用した印刷設定の適用.
            /// </summary>
            private bool _isApplyPrintTemplate;

            /// <summary>
            /// 両面印刷をプリンタ機種のプリセットテンプレートで起動するか.
            /// </summary>
            private bool? _isPresetPrintTemplate;

            /// <summary>
            /// 自動用紙向き印刷選択時に用紙向き決めるテンプレートか.
            /// </summary>
            private bool? _isAutoPaperOrientPrintTemplate;
            #endregion メンバ変数

            #region プロパティ

            /// <summary>
            /// Gets the change chapter index list.
            /// 変更された章(index)の一覧を取得する.
            /// </summary>
            public ICollection<int> ChangeChapterIndexList
            {
                // The keys are every chapter index that has received at least one entry since
                // construction or the last Clear. This includes chapters whose entries all lie
                // before a bookmark. The dictionary's live key collection is returned, so it grows
                // as later entries are added.
                get { return m_chapterHistoryList.Keys; }
            }

            /// <summary>
            /// Gets the change page index list.
            /// 変更されたページ(index)の一覧を取得する.
            /// </summary>
            public ICollection<int> ChangePageIndexList
            {
                // Same rule as ChangeChapterIndexList, for pages. Page indexes are the
                // document-wide indexes that the handler passes in, not indexes within a chapter.
                get { return m_pageHistoryList.Keys; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is apply print template.
            /// 印刷テンプレートを使用した印刷設定の適用かどうかを取得する.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is apply print template; otherwise, <c>false</c>.
            /// </value>
            public bool IsApplyPrintTemplate
            {
                // Only ApplyPrintTemplate sets this flag. Only Clear (and the constructor) set it
                // back to false. While it is true, IsChanged is true whatever the lists hold.
                get { return _isApplyPrintTemplate; }
            }

            /// <summary>
            /// Gets the is preset print template.
            /// 現在の適用テンプレートがプリセットかどうかを取得する.
            /// </summary>
            /// <value>
            /// The is preset print template.
            /// </value>
            public bool? IsPresetPrintTemplate
            {
                // Stays null until a template has been applied. After that it holds the preset
                // flag passed to ApplyPrintTemplate, and Clear sets it back to null.
                get { return _isPresetPrintTemplate; }
            }

            /// <summary>
            /// Gets the is automatic paper orientation print template.
            /// 現在の適用テンプレートが増し印刷や表紙・裏表紙の通常用紙、表紙にのみ適用設定か.
            /// </summary>
            /// <value>
            /// The is automatic paper orientation print template.
            /// </value>
            public bool? IsAutoPaperOrientPrintTemplate
            {
                // Stays null until ApplyPrintTemplate stores the auto-orientation flag it was
                // given.
                get { return _isAutoPaperOrientPrintTemplate; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is changed.
            /// 変更履歴が存在しているかどうかを取得する.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsChanged
            {
                get
                {
                    // The false seed only starts the OR chain. The result is true as soon as a
                    // template was applied or any store holds something. Bookmark nulls count as
                    // entries, and the chapter and page stores count indexes rather than entries.
                    // The handler's CanEdit veto is based on this value.
                    bool result = false;

                    return result
                        || this.IsApplyPrintTemplate
                        || (this.m_documentHistoryList.Count > 0)
                        || (this.m_chapterHistoryList.Count > 0)
                        || (this.m_pageHistoryList.Count > 0)
                        || (this.m_printModeHistory.Count > 0);
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is changed.
            /// 印刷モードの変更履歴が存在しているかどうかを取得する.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsChanedPrintMode
            {
                get
                {
                    // Only the print-mode list is consulted. A bookmark null appended by
                    // SetBookmark also counts, although SetBookmark never adds one to an empty
                    // list.
                    return (this.m_printModeHistory.Count > 0);
                }
            }

            #endregion プロパティ

            #region コンストラクタ

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtChangeHistory" /> class.
            /// CDtChangeHistoryクラスのコンストラクタ.
            /// </summary>
            public CDtChangeHistory()
            {
                // All four stores start empty. Until something is added, the list getters
                // therefore return empty lists, and the single-value getters return null.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                    // Each store keeps entries in insertion order, with null entries acting as
                    // bookmarks written by SetBookmark. The chapter and page stores keep one such
                    // list per index, created when that index gets its first entry.
                    this.m_documentHistoryList = new List<CDtBeforeAfterAttributeValue>();
                    this.m_chapterHistoryList = new Dictionary<int, IList<CDtBeforeAfterAttributeValue>>();
                    this.m_pageHistoryList = new Dictionary<int, IList<CDtBeforeAfterAttributeValue>>();
                    this.m_printModeHistory = new List<CDtChangedPrintMode>();
                    this._isPresetPrintTemplate = null;
                    this._isApplyPrintTemplate = false;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            #endregion コンストラクタ

            #region 公開メソッド

            #region 取得・登録系

            /// <summary>
            /// 原稿印刷設定の指定された属性に対する最新変更前後値を取得する.
            /// </summary>
            /// <param name="i_key">属性キー.</param>
            /// <returns>最新変更前後値。（属性キーに対する変更がなかった場合にはnullが返る）.</returns>
            public CDtBeforeAfterAttributeValue GetDocumentLatestChangedValue(DtAttribute i_key)
            {
                CDtBeforeAfterAttributeValue result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_key);

                    // GetDocumentLatestChangedValues lists entries newest first, so the first
                    // match is the most recent change to this key since the last bookmark.
                    // Example: entries [ColorMode x→y, null, ColorMode y→z, TabPrint a→b] yield
                    // TabPrint a→b, then ColorMode y→z. ColorMode y→z is cloned and returned, and
                    // x→y is never reached.
                    foreach (var value in this.GetDocumentLatestChangedValues())
                    {
                        if (i_key == value.AttributeID)
                        {
                            result = value.Clone();
                            break;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// 原稿印刷設定の最新変更前後値一覧を取得する.
            /// </summary>
            /// <returns>原稿印刷設定の最新変更前後値一覧.</returns>
            public IList<CDtBeforeAfterAttributeValue> GetDocumentLatestChangedValues()
            {
                IList<CDtBeforeAfterAttributeValue> result = new List<CDtBeforeAfterAttributeValue>();

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                    // Only the entries after the last bookmark come back. They are in newest-first
                    // order, and each is a Clone() of the stored entry, so the stored history
                    // holds different objects from those returned.
                    result = this.getNewPrintSettingsHistory(this.m_documentHistoryList);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// 指定された章に設定された印刷設定の属性に対する最新変更前後値一覧を取得する.
            /// </summary>
            /// <param name="i_chapterIndex">章Index.</param>
            /// <returns>
            /// 指定された章に設定された印刷設定の属性に対する最新変更前後値一覧。
            /// （章に対する変更がなかった場合には空コレクションが返る）.
            /// </returns>
            public IList<CDtBeforeAfterAttributeValue> GetChapterLatestChangedValues(int i_chapterIndex)
            {
                IList<CDtBeforeAfterAttributeValue> result = new List<CDtBeforeAfterAttributeValue>();

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_chapterIndex);

                    // A chapter with no entries yields the empty list created above, not null. A
                    // chapter whose last entry is a bookmark also yields an empty list.
                    if (this.m_chapterHistoryList.ContainsKey(i_chapterIndex))
                    {
                        result = this.getNewPrintSettingsHistory(this.m_chapterHistoryList[i_chapterIndex]);
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// 指定されたページに設定された印刷設定の属性に対する最新変更前後値一覧を取得する.
            /// </summary>
            /// <param name="i_pageIndex">ページIndex.</param>
            /// <returns>
            /// 指定されたページに設定された印刷設定の属性に対する最新変更前後値一覧。
            /// （ページに対する変更がなかった場合には空コレクションが返る）.
            /// </returns>
            public IList<CDtBeforeAfterAttributeValue> GetPageLatestChangedValues(int i_pageIndex)
            {
                IList<CDtBeforeAfterAttributeValue> result = new List<CDtBeforeAfterAttributeValue>();

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_pageIndex);

                    // Same rule as for chapters: an unknown index, or a list ending in a bookmark,
                    // gives an empty list and never null.
                    if (this.m_pageHistoryList.ContainsKey(i_pageIndex))
                    {
                        result = this.getNewPrintSettingsHistory(this.m_pageHistoryList[i_pageIndex]);
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }

                return result;
            }

            /// <summary>
            /// 最古の印刷モードの変更前後値を取得する.
            /// </summary>
            /// <returns>印刷モードの最古の変更前後値</returns>
            public CDtChangedPrintMode GetPrintModeOldestChangedValue()
            {
                CDtChangedPrintMode result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                    // First() is the earliest recorded print-mode change, and its Before is the
                    // mode that was in force before any switch. CancelAllPrintSettings uses it to
                    // put that mode back. SetBookmark never appends to an empty list, so the first
                    // entry is always one added through AddPrintModeHistory. It is returned as
                    // stored, not cloned.
                    if (this.m_printModeHistory.Count > 0)
                    {
                        result = this.m_printModeHistory.First();
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME);
                }

                return result;
            }
            #endregion 取得・登録系

            #region 操作系
            /// <summary>
            /// 変更履歴一覧にブックマークを設定する.
            /// </summary>
            public void SetBookmark()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                    // A null is appended only when the list has entries and does not already end
                    // in null. Repeated calls therefore leave a single bookmark, and empty lists
                    // stay empty. Example: [A, B] becomes [A, B, null]; a second call changes
                    // nothing; after AddDocumentHistory(C) the list is [A, B, null, C], and the
                    // latest values are just C.
                    if (this.m_documentHistoryList.Count > 0)
                    {
                        if (this.m_documentHistoryList.Last() != null)
                        {
                            this.m_documentHistoryList.Add(null);
                        }
                    }

                    // Each chapter list is bookmarked by the same rule. Appending to a list taken
                    // from the dictionary does not change the dictionary itself, so enumerating
                    // its keys meanwhile is allowed.
                    foreach (var key in this.m_chapterHistoryList.Keys)
                    {
                        if (this.m_chapterHistoryList[key].Count > 0)
                        {
                            if (this.m_chapterHistoryList[key].Last() != null)
                            {
                                this.m_chapterHistoryList[key].Add(null);
                            }
                        }
                    }

                    // Page lists get their bookmarks by the same rule as chapter lists.
                    foreach (var key in this.m_pageHistoryList.Keys)
                    {
                        if (this.m_pageHistoryList[key].Count > 0)
                        {
                            if (this.m_pageHistoryList[key].Last() != null)
                            {
                                this.m_pageHistoryList[key].Add(null);
                            }
                        }
                    }

                    // The print-mode list is bookmarked too. GetPrintModeOldestChangedValue reads
                    // from the front of the list, so it ignores bookmarks.
                    if (this.m_printModeHistory.Count > 0)
                    {
                        if (this.m_printModeHistory.Last() != null)
                        {
                            this.m_printModeHistory.Add(null);
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 原稿印刷設定の履歴を登録する.
            /// </summary>
            /// <param name="i_beforeAfterValue">変更前後.</param>
            public void AddDocumentHistory(CDtBeforeAfterAttributeValue i_beforeAfterValue)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_beforeAfterValue);

                    // The entry is appended with no duplicate or null check. A null passed here
                    // therefore acts as a bookmark for GetDocumentLatestChangedValues.
                    this.m_documentHistoryList.Add(i_beforeAfterValue);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 指定された章に設定された印刷設定の履歴を登録する.
            /// </summary>
            /// <param name="i_chapterIndex">章Index.</param>
            /// <param name="i_beforeAfterValue">変更前後値.</param>
            public void AddChapterHistory(int i_chapterIndex, CDtBeforeAfterAttributeValue i_beforeAfterValue)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_beforeAfterValue);

                    // A chapter's list is created on its first entry, which is also when its index
                    // appears in ChangeChapterIndexList.
                    if (this.m_chapterHistoryList.ContainsKey(i_chapterIndex) == false)
                    {
                        this.m_chapterHistoryList.Add(i_chapterIndex, new List<CDtBeforeAfterAttributeValue>());
                    }

                    this.m_chapterHistoryList[i_chapterIndex].Add(i_beforeAfterValue);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 指定された章に設定された印刷設定の履歴を登録する.
            /// </summary>
            /// <param name="i_chapterIndex">章Index.</param>
            /// <param name="i_beforeAfterValues">変更前後値.</param>
            public void AddChapterHistory(int i_chapterIndex, IList<CDtBeforeAfterAttributeValue> i_beforeAfterValues)
            {
                List<CDtBeforeAfterAttributeValue> chapterHistory = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_beforeAfterValues);

                    // Snapshot the chapter's current list before appending anything. Non-null
                    // entries are cloned and bookmarks are copied as null, so a failure part-way
                    // through the loop below can put the list back exactly. If the chapter had no
                    // list, the snapshot stays null and the rollback removes the key instead.
                    if (this.m_chapterHistoryList.ContainsKey(i_chapterIndex) == true)
                    {
                        chapterHistory = new List<CDtBeforeAfterAttributeValue>();
                        foreach (var item in this.m_chapterHistoryList[i_chapterIndex])
                        {
                            if (item != null)
                            {
                                chapterHistory.Add(item.Clone());
                            }
                            else
                            {
                                chapterHistory.Add(item);
                            }
                        }
                    }

                    // Each value goes through the single-entry overload, which creates the list on
                    // the first value when needed. An empty input list adds nothing and creates no
                    // key.
                    foreach (var item in i_beforeAfterValues)
                    {
                        this.AddChapterHistory(i_chapterIndex, item);
                    }

                    return;
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);

                    try
                    {
                        // Rollback: put the snapshot back, or, for a chapter that had no list,
                        // drop the key that the single-entry overload may have created.
                        if (chapterHistory != null)
                        {
                            this.m_chapterHistoryList[i_chapterIndex] = chapterHistory;
                        }
                        else
                        {
                            if (this.m_chapterHistoryList.ContainsKey(i_chapterIndex))
                            {
                                this.m_chapterHistoryList.Remove(i_chapterIndex);
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        // The rollback itself failed, so the chapter's history is in an unknown
                        // state. CDtRestoreImpossibleException replaces the error that was first
                        // caught and carries the rollback's exception as its inner exception.
                        string s = String.Format(CultureInfo.InvariantCulture, "章(Index:{0})の履歴復元処理に失敗しました", i_chapterIndex);

                        throw new CDtRestoreImpossibleException(s, e2, "MBL", 999);
                    }
                    // The rollback succeeded, so the caller gets the first exception, rethrown
                    // with its stack trace kept.
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 指定されたページに設定された印刷設定の履歴を登録する.
            /// </summary>
            /// <param name="i_pageIndex">ページIndex.</param>
            /// <param name="i_beforeAfterValue">変更前後値.</param>
            public void AddPageHistory(int i_pageIndex, CDtBeforeAfterAttributeValue i_beforeAfterValue)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_beforeAfterValue);

                    if (this.m_pageHistoryList.ContainsKey(i_pageIndex) == false)
                    {
                        this.m_pageHistoryList.Add(i_pageIndex, new List<CDtBeforeAfterAttributeValue>());
                    }

                    this.m_pageHistoryList[i_pageIndex].Add(i_beforeAfterValue);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 指定されたページに設定された印刷設定の履歴を登録する.
            /// </summary>
            /// <param name="i_pageIndex">ページIndex.</param>
            /// <param name="i_beforeAfterValues">変更前後値.</param>
            public void AddPageHistory(int i_pageIndex, IList<CDtBeforeAfterAttributeValue> i_beforeAfterValues)
            {
                List<CDtBeforeAfterAttributeValue> pageHistory = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_beforeAfterValues);

                    // Same snapshot rule as the chapter overload: clone non-null entries and keep
                    // bookmarks, or leave the snapshot null when the page has no list yet.
                    if (this.m_pageHistoryList.ContainsKey(i_pageIndex) == true)
                    {
                        pageHistory = new List<CDtBeforeAfterAttributeValue>();
                        foreach (var item in this.m_pageHistoryList[i_pageIndex])
                        {
                            if (item != null)
                            {
                                pageHistory.Add(item.Clone());
                            }
                            else
                            {
                                pageHistory.Add(item);
                            }
                        }
                    }

                    // Values go in one at a time through the single-entry overload, which creates
                    // the page's list on the first value.
                    foreach (var item in i_beforeAfterValues)
                    {
                        this.AddPageHistory(i_pageIndex, item);
                    }

                    return;
                }
                catch (Exception e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);

                    try
                    {
                        // Put the page's snapshot back, or remove the key created during this
                        // call. A failure here is escalated below as restore-impossible.
                        if (pageHistory != null)
                        {
                            this.m_pageHistoryList[i_pageIndex] = pageHistory;
                        }
                        else
                        {
                            if (this.m_pageHistoryList.ContainsKey(i_pageIndex))
                            {
                                this.m_pageHistoryList.Remove(i_pageIndex);
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        string s = String.Format(CultureInfo.InvariantCulture, "ページ(Index:{0})の履歴復元処理に失敗しました", i_pageIndex);

                        throw new CDtRestoreImpossibleException(s, e2, "MBL", 999);
                    }
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 印刷モードの変更履歴を登録する.
            /// </summary>
            /// <param name="i_printMode">印刷モードの変更前後値.</param>
            public void AddPrintModeHistory(CDtChangedPrintMode i_printMode)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_printMode);

                    // The object is stored as given, without cloning. The handler's SetPrintMode
                    // adds one entry per call, even when Before equals After.
                    this.m_printModeHistory.Add(i_printMode);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 印刷テンプレートを使用した印刷設定の適用履歴を登録する.
            /// </summary>
            /// <param name="i_isPreset">プリンタ機種のプリセットテンプレートか.</param>
            /// <param name="i_isAutoPaperOrient"> 自動用紙向き印刷選択時に用紙向き決めるテンプレートか.</param>
            /// <param name="i_beforeAfterValues">印刷設定-原稿全体の変更前後値一覧.</param>
            public void ApplyPrintTemplate(bool i_isPreset, bool i_isAutoPaperOrient, IList<CDtBeforeAfterAttributeValue> i_beforeAfterValues)
            {
                List<CDtBeforeAfterAttributeValue> history = new List<CDtBeforeAfterAttributeValue>();

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_isPreset, i_beforeAfterValues);

                    // Snapshot the whole document list, cloning non-null entries and keeping
                    // bookmarks, so a failure while appending can swap the complete list back.
                    foreach (var item in this.m_documentHistoryList)
                    {
                        if (item != null)
                        {
                            history.Add(item.Clone());
                        }
                        else
                        {
                            history.Add(item);
                        }
                    }
                    // The template pairs are appended after the existing entries with no bookmark
                    // in between. GetDocumentLatestChangedValues therefore returns them together
                    // with any earlier edits made since the last bookmark.
                    foreach (var item in i_beforeAfterValues)
                    {
                        this.AddDocumentHistory(item);
                    }
                    // The flags are set only after every pair has been added, so a failed append
                    // leaves them as they were.
                    this._isApplyPrintTemplate = true;
                    this._isPresetPrintTemplate = i_isPreset;
                    this._isAutoPaperOrientPrintTemplate = i_isAutoPaperOrient;
                }
                catch (Exception)
                {
                    // Swapping in the snapshot discards the pairs that were partly appended. The
                    // template flags were not touched yet, so nothing else needs undoing.
                    this.m_documentHistoryList = history;

                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            /// <summary>
            /// 変更履歴一覧を破棄する.
            /// </summary>
            public void Clear()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                    // Empties all four stores and resets the template-applied and preset flags.
                    // IsChanged becomes false again, which lifts the handler's CanEdit veto.
                    this.m_documentHistoryList.Clear();
                    this.m_chapterHistoryList.Clear();
                    this.m_pageHistoryList.Clear();
                    this.m_printModeHistory.Clear();

                    this._isPresetPrintTemplate = null;
                    this._isApplyPrintTemplate = false;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
                }
            }

            #endregion 操作系

            #endregion 公開メソッド

            #region privateメソッド

            /// <summary>
            /// 変更履歴から取り消しが行われていない分の最新の変更履歴一覧を取得.
            /// </summary>
            /// <param name="i_allHistories">ブックマーク含めた変更履歴一覧.</param>
            /// <returns>最新の変更履歴一覧.</returns>
            private IList<CDtBeforeAfterAttributeValue> getNewPrintSettingsHistory(
                IList<CDtBeforeAfterAttributeValue> i_allHistories)
            {
                IList<CDtBeforeAfterAttributeValue> result = new List<CDtBeforeAfterAttributeValue>();

                // Walk backwards from the newest entry and stop at the first bookmark, so only
                // entries added since the last SetBookmark come back, newest first. Example: [A,
                // null, B, C] gives clones of C then B; [A, B, null] gives an empty list; a list
                // with no bookmark gives every entry in reverse order.
                for (var i = i_allHistories.Count - 1; i >= 0; i--)
                {
                    var value = i_allHistories[i];

                    if (value == null)
                    {
                        break;
                    }
                    // Each entry is cloned on the way out, so the returned list holds different
                    // objects from the stored ones.
                    result.Add(value.Clone());
                }
                return result;
            }

            #endregion privateメソッド
        }

        /// <summary>
        /// Gets the history print settings.
        /// 印刷設定の変更履歴を取得する.
        /// </summary>
        /// <value>
        /// The history.
        /// </value>
        internal CDtChangeHistory HistoryPrintSettings
        {
            get
            {
                // The lock ensures that concurrent first reads create a single history object. The
                // reference is read and returned after the lock is released.
                lock (this.m_lockObjectCreateHistory)
                {
                    if (this._history == null)
                    {
                        this._history = new CDtChangeHistory();
                    }
                }
                return this._history;
            }
        }
        #endregion 変更履歴クラス

        #region メンバメソッド

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintSettingsHandler" /> class.
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_binderFile">印刷設定-原稿付随の編集クラスのハンドルを持っているバインダーファイルオブジェクト.</param>
        /// <exception cref="System.ArgumentNullException">引数がnullだったとき.</exception>
        public CDtPrintSettingsHandler(CDtBinderFile i_binderFile)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "CDtDocumentStructureEditor");

                // The binder file and its EditDocument are both required, because that editor
                // becomes the master that every staged edit is later applied to.
                if (i_binderFile == null)
                {
                    throw new ArgumentNullException("i_binderFile");
                }

                if (i_binderFile.EditDocument == null)
                {
                    throw new ArgumentException("i_binderFile.EditDocument");
                }

                this.m_disposed = false;
                this.m_masterEditDocument = i_binderFile.EditDocument;
                // There is no working copy yet. Reads go to the master editor until the first edit
                // calls cacheEditDocument.
                this.m_cacheEditDocument = null;
                this.m_binderFile = i_binderFile;

                // While the history reports changes, this handler answers CanEdit with false.
                // Edits checked through that event are refused until the print-setting changes are
                // applied or cancelled and the history is cleared.
                this.m_masterEditDocument.CanEdit += this.editDocumentCompositionCanExecuteHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }


        /// <summary>
        /// Gets the edit document cache.
        /// </summary>
        /// <value>
        /// The edit document cache.
        /// </value>
        internal CDtDocumentStructureEditor EditDocumentCache
        {
            get
            {
                // Reading this property creates the working copy when there is none, so the getter
                // has a side effect. ApplyPrintSettings relies on this to always have a document
                // to apply.
                this.cacheEditDocument();
                return this.m_cacheEditDocument;
            }
        }
        #endregion コンストラクタ・デストラクタ

        #region publicメソッド

        #region 操作系

        /// <summary>
        /// 印刷設定-原稿全体・章・ページの変更を全て破棄する.
        /// 上記要素に登録されている印刷設定を全て初期値に戻すわけではない点に留意が必要.
        /// </summary>
        public void CancelAllPrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                // Dropping the reference discards every staged edit. The next edit, or a read of
                // EditDocumentCache, makes a fresh copy of the master editor.
                this.m_cacheEditDocument = null;

                // 以下の印刷モードの変更は複数もありえるのだが最古の変更前値に戻している意味は
                // 印刷モードの変更が印刷設定ダイアログ呼出し直後のValueChangeなので、編集中に別の操作は無いので
                // 例外発生時を想定して現実的にはあり得ないので残しておく
                CDtChangedPrintMode oldestHistory = this.HistoryPrintSettings.GetPrintModeOldestChangedValue();
                // Print-mode switches were written to the binder file directly, not to the working
                // copy, so they are undone here by restoring the Before value of the oldest
                // switch. Example: DriverMode→ApplicationMode followed by
                // ApplicationMode→UD-specific DriverMode restores DriverMode, the mode before the
                // first switch.
                if (oldestHistory != null)
                {
                    this.m_binderFile.SetPrintMode(oldestHistory.Before);
                }

                // The history is cleared last, after the oldest mode has been read from it. This
                // also ends the CanEdit veto.
                this.HistoryPrintSettings.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 印刷モードを取得.
        /// </summary>
        /// <returns>印刷モード.</returns>
        public DtPrintMode GetPrintMode()
        {
            // The mode is read from the binder file, not from the working copy, because that is
            // where SetPrintMode writes it.
            return this.m_binderFile.GetPrintMode();
        }

        /// <summary>
        /// 印刷モードを印刷モードを機種依存のものに設定.
        /// </summary>
        public void ResetPrintMode()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                // The UD driver type gets DriverMode and every other type gets ApplicationMode. The switch
                // goes through SetPrintMode, so it is recorded in the history like any other
                // switch.
                if (this.m_binderFile.GetDriverType() == DtDeviceDriverType.UD)
                {
                    this.SetPrintMode(DtPrintMode.DriverMode);
                }
                else
                {
                    this.SetPrintMode(DtPrintMode.ApplicationMode);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 印刷モードを設定する.
        /// </summary>
        /// <param name="i_printMode">印刷モード.</param>
        public void SetPrintMode(DtPrintMode i_printMode)
        {
            try
            {
                // The working copy's document, chapter and page settings are snapshotted, the mode
                // is switched on the binder file, and each snapshot is then compared with the
                // working copy. Whatever differs is logged, so any setting that changes along with
                // the mode is recorded together with the mode switch.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_printMode);
                // 印刷設定変更元の章・ページ枚数を控えておく
                this.cacheEditDocument();
                // 印刷設定変更元の印刷設定を控えておく
                CDtPrintSettings beforeDocumentPrintSettings = this.m_cacheEditDocument.GetDocumentPrintSettings();
                // 印刷設定変更元の章印刷設定を控えておく
                // 原稿編集クラスに追加した章数分取得する
                IDictionary<int, CDtPrintSettings> beforeChapterPrintSettingsHash = new Dictionary<int, CDtPrintSettings>();
                // Chapter snapshots are keyed by index 0 to count-1. The comparison loop below
                // re-reads the chapter count and looks up each index in this dictionary.
                for (int i = 0, iLength = this.m_cacheEditDocument.GetChapterCount(); i < iLength; i++)
                {
                    beforeChapterPrintSettingsHash.Add(i, this.m_cacheEditDocument.GetChapterPrintSettings(i));
                }

                // 印刷設定変更元のページ印刷設定を控えておく
                // 原稿編集クラスに追加したページ枚数を取得する
                IDictionary<int, CDtPrintSettings> beforePagePrintSettingsHash = new Dictionary<int, CDtPrintSettings>();
                // Pages are indexed across the whole document, from 0 to GetTotalPageCount()-1,
                // not within each chapter.
                for (int i = 0, iLength = this.m_cacheEditDocument.GetTotalPageCount(); i < iLength; i++)
                {
                    beforePagePrintSettingsHash.Add(i, this.m_cacheEditDocument.GetPagePrintSettings(i));
                }

                // 印刷モードを変更する
                var value = new CDtChangedPrintMode();
                // Before is read from the binder file ahead of the write, so the logged pair shows
                // the actual previous mode even when it equals the new one.
                value.Before = this.m_binderFile.GetPrintMode();
                value.After = i_printMode;
                // The mode goes to the binder file at once and is not staged in the working copy.
                // That is why CancelAllPrintSettings has to restore it separately.
                this.m_binderFile.SetPrintMode(i_printMode);

                // 印刷モード含んで変更履歴として登録する
                this.HistoryPrintSettings.AddPrintModeHistory(value);

                // 印刷設定変更元と変更後の印刷設定の変更前後を作成して比較する
                // 原稿全体
                foreach (var attributeKey in beforeDocumentPrintSettings.GetAttributeList())
                {
                    // At document level only the keys present in the snapshot are compared, so a
                    // key that exists only after the switch is not logged. The chapter and page
                    // levels below compare the merged key list instead.
                    object beforeValue = beforeDocumentPrintSettings.GetValue(attributeKey);
                    object afterValue = this.m_cacheEditDocument.GetDocumentValue(attributeKey);

                    // 値が変わっていたら変更履歴として登録する
                    if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                    {
                        // Each differing key gets its own document entry, placed after the
                        // print-mode entry added above.
                        this.HistoryPrintSettings.AddDocumentHistory(
                            new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                    }
                }

                // 章
                for (int chapter = 0, chapterMax = this.m_cacheEditDocument.GetChapterCount(); chapter < chapterMax; chapter++)
                {
                    CDtPrintSettings beforeChapterPrintSettings = beforeChapterPrintSettingsHash[chapter];
                    IList<DtAttribute> beforeChapterAttributeList = beforeChapterPrintSettings.GetAttributeList();
                    // Merging the before and after key lists catches attributes that the switch
                    // added or removed, not only attributes whose values changed.
                    IList<DtAttribute> afterChapterAttributeList = this.m_cacheEditDocument.GetChapterAttributeList(chapter);

                    // 印刷設定変更元と変更後の印刷設定で定義している設定項目属性もマージ
                    foreach (DtAttribute attributeKey in this.mergeAttributeKeys(beforeChapterAttributeList, afterChapterAttributeList))
                    {
                        // The pair holds whatever each side returns for the key, including for a
                        // key that only one side defines. AttributeValueEquals decides whether the
                        // pair is logged.
                        object beforeValue = beforeChapterPrintSettings.GetValue(attributeKey);
                        object afterValue = this.m_cacheEditDocument.GetChapterValue(chapter, attributeKey);

                        // 値が変わっていたら変更履歴として登録する
                        if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                        {
                            this.HistoryPrintSettings.AddChapterHistory(chapter,
                                new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                        }
                    }
                }

                // ページ
                for (int page = 0, pageMax = this.m_cacheEditDocument.GetTotalPageCount(); page < pageMax; page++)
                {
                    CDtPrintSettings beforePagePrintSettings = beforePagePrintSettingsHash[page];
                    IList<DtAttribute> beforePageAttributeList = beforePagePrintSettings.GetAttributeList();
                    // Same merged-key comparison as for chapters, applied to each document-wide
                    // page index.
                    IList<DtAttribute> afterPageAttributeList = this.m_cacheEditDocument.GetPageAttributeList(page);

                    // 印刷設定変更元と変更後の印刷設定で定義している設定項目属性もマージ
                    foreach (DtAttribute attributeKey in this.mergeAttributeKeys(beforePageAttributeList, afterPageAttributeList))
                    {
                        // Differing page values are logged under the page index through
                        // AddPageHistory, which creates the page's list on its first entry.
                        object beforeValue = beforePagePrintSettings.GetValue(attributeKey);
                        object afterValue = this.m_cacheEditDocument.GetPageValue(page, attributeKey);

                        // 値が変わっていたら変更履歴として登録する
                        if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                        {
                            this.HistoryPrintSettings.AddPageHistory(page,
                                new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }
        #endregion 操作系
        #region 取得・登録系

        /// <summary>
        /// Sets the document value.
        /// 指定された原稿印刷設定の属性に、指定された設定値を設定する.
        /// </summary>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <param name="i_value">設定値.</param>
        public void SetDocumentValue(DtAttribute i_attributeKey, object i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_attributeKey, i_value);

                // Header/footer side effects run first. A custom-set id expands into its four
                // component values, and a component edit resets the set id. Each of these writes
                // is logged as its own history entry before the requested value itself is stored
                // and logged.
                this.complementHeaderFooterDocumentValue(i_attributeKey, i_value);
                this.setDocumentValue(i_attributeKey, i_value);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Sets the chapter value.
        /// 指定された章印刷設定の属性に、指定された設定値を設定する.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <param name="i_value">設定値.</param>
        public void SetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey, object i_value)
        {
            bool isCompletedChanged = false;
            // Stays null if the read fails. In that case isCompletedChanged is also still false,
            // so no rollback runs.
            object beforeValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_attributeKey, i_value);

                this.cacheEditDocument();

                // The previous value is read first so that both the history pair and a possible
                // rollback have it.
                beforeValue = this.m_cacheEditDocument.GetChapterValue(i_chapterIndex, i_attributeKey);
                this.m_cacheEditDocument.SetChapterValue(i_chapterIndex, i_attributeKey, i_value);
                // This is set only once the write has succeeded. restoreException undoes the write
                // only when the flag is true, so a failure in the read or in the write itself
                // triggers no rollback.
                isCompletedChanged = true;

                this.HistoryPrintSettings.AddChapterHistory(
                    i_chapterIndex, new CDtBeforeAfterAttributeValue(i_attributeKey, beforeValue, i_value));
            }
            catch (Exception exe)
            {
                // These arguments are only used to build the error message in restoreException.
                object[] attributes = new object[] { i_chapterIndex, i_attributeKey, i_value };

                // 実行時にエラーが発生した場合、原稿編集クラスに登録された章印刷設定情報を復元する
                if (beforeValue == null)
                {
                    // A null previous value is treated as "the chapter had no value for this key",
                    // so the rollback removes the key instead of writing null back.
                    object[] restoreAttributes = new object[] { i_chapterIndex, i_attributeKey };
                    var restore = new Action<int, DtAttribute>(this.m_cacheEditDocument.RemoveChapterValue);

                    throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
                }
                else
                {
                    // Otherwise the rollback writes the old value back. Either way,
                    // restoreException returns a CDtPrintSettingsException for this throw, or it
                    // throws CDtRestoreImpossibleException itself if the rollback fails.
                    object[] restoreAttributes = new object[] { i_chapterIndex, i_attributeKey, beforeValue };
                    var restore = new Action<int, DtAttribute, object>(this.m_cacheEditDocument.SetChapterValue);

                    throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Sets the page value.
        /// 指定されたページ印刷設定の属性に、指定された設定値を設定する.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <param name="i_value">設定値.</param>
        public void SetPageValue(int i_pageIndex, DtAttribute i_attributeKey, object i_value)
        {
            bool isCompletedChanged = false;
            object beforeValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_attributeKey, i_value);

                this.cacheEditDocument();

                // Same pattern as SetChapterValue: read the old value, write, mark the write done,
                // then log. The page index is document-wide.
                beforeValue = this.m_cacheEditDocument.GetPageValue(i_pageIndex, i_attributeKey);
                this.m_cacheEditDocument.SetPageValue(i_pageIndex, i_attributeKey, i_value);
                isCompletedChanged = true;

                this.HistoryPrintSettings.AddPageHistory(
                    i_pageIndex, new CDtBeforeAfterAttributeValue(i_attributeKey, beforeValue, i_value));
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_pageIndex, i_attributeKey, i_value };

                // 実行時にエラーが発生した場合、原稿編集クラスに登録されたページ印刷設定情報を復元する
                if (beforeValue == null)
                {
                    // A null previous value means the key is removed on rollback. The branch below
                    // writes a non-null old value back instead.
                    object[] restoreAttributes = new object[] { i_pageIndex, i_attributeKey };
                    var restore = new Action<int, DtAttribute>(this.m_cacheEditDocument.RemovePageValue);

                    throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
                }
                else
                {
                    object[] restoreAttributes = new object[] { i_pageIndex, i_attributeKey, beforeValue };
                    var restore = new Action<int, DtAttribute, object>(this.m_cacheEditDocument.SetPageValue);

                    throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 管理している章の全ての印刷設定を削除する.
        /// </summary>
        public void RemoveAllChapterPrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                this.cacheEditDocument();

                // Each chapter is cleared through RemoveChapterSettings, so each one gets its own
                // history entries and its own rollback. A failure on one chapter ends the loop,
                // and the chapters before it stay cleared.
                for (int i = 0, iLength = this.m_cacheEditDocument.GetChapterCount(); i < iLength; i++)
                {
                    this.RemoveChapterSettings(i);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Removes the chapter settings.
        /// 指定された章Indexに登録されている印刷設定項目を原稿編集クラスから削除する.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        public void RemoveChapterSettings(int i_chapterIndex)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_chapterIndex);

                this.cacheEditDocument();

                // 章印刷設定を控えておく
                beforePrintSettings = this.m_cacheEditDocument.GetChapterPrintSettings(i_chapterIndex);

                // 章に関連付けられた印刷設定を削除（基本設定）
                this.m_cacheEditDocument.ClearChapterPrintSettings(i_chapterIndex);
                // The clear has succeeded. From here on, a failure makes restoreException write
                // the saved settings back to this chapter.
                isCompletedChanged = true;

                // 変更履歴として登録する
                var pair = new List<CDtBeforeAfterAttributeValue>();
                // Every attribute the chapter had is logged as changing to null, and all the pairs
                // go in through the list overload of AddChapterHistory, which rolls the history
                // back if any append fails. Example: a chapter holding ColorMode and TabPrint
                // gives two pairs, each with a null after value.
                foreach (var att in beforePrintSettings.GetAttributeList())
                {
                    object beforeValue = beforePrintSettings.GetValue(att);
                    object afterValue = null;

                    pair.Add(new CDtBeforeAfterAttributeValue(att, beforeValue, afterValue));
                }
                this.HistoryPrintSettings.AddChapterHistory(i_chapterIndex, pair);
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_chapterIndex };

                // The rollback writes the whole saved settings object back to the chapter with
                // SetChapterPrintSettings.
                object[] restoreAttributes = new object[] { i_chapterIndex, beforePrintSettings };
                var restore = new Action<int, CDtPrintSettings>(this.m_cacheEditDocument.SetChapterPrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Removes the page settings.
        /// 指定されたページIndexに登録されている印刷設定項目を原稿編集クラスから削除する.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        public void RemovePageSettings(int i_pageIndex)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_pageIndex);

                this.cacheEditDocument();

                // ページ印刷設定を控えておく
                beforePrintSettings = this.m_cacheEditDocument.GetPagePrintSettings(i_pageIndex);

                // ページに関連付けられた印刷設定を削除（基本設定）
                this.m_cacheEditDocument.ClearPagePrintSettings(i_pageIndex);
                // The page's settings are cleared. A later failure in the history step restores
                // the saved object through SetPagePrintSettings.
                isCompletedChanged = true;

                // 変更履歴として登録する
                var pair = new List<CDtBeforeAfterAttributeValue>();
                // As for chapters, each attribute the page had is logged with a null after value
                // in one batch, which AddPageHistory rolls back on failure.
                foreach (var att in beforePrintSettings.GetAttributeList())
                {
                    object beforeValue = beforePrintSettings.GetValue(att);
                    object afterValue = null;

                    pair.Add(new CDtBeforeAfterAttributeValue(att, beforeValue, afterValue));
                }
                this.HistoryPrintSettings.AddPageHistory(i_pageIndex, pair);
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_pageIndex };

                object[] restoreAttributes = new object[] { i_pageIndex, beforePrintSettings };
                var restore = new Action<int, CDtPrintSettings>(this.m_cacheEditDocument.SetPagePrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Removes the chapter value.
        /// 指定された章Indexに登録されている印刷設定項目を原稿編集クラスから削除する.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        public void RemoveChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            bool isCompletedChanged = false;
            object beforeValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_attributeKey);

                this.cacheEditDocument();

                // The rollback below writes this value back with SetChapterValue even when it is
                // null. It does not remove the key, as SetChapterValue's rollback does.
                beforeValue = this.m_cacheEditDocument.GetChapterValue(i_chapterIndex, i_attributeKey);
                this.m_cacheEditDocument.RemoveChapterValue(i_chapterIndex, i_attributeKey);
                isCompletedChanged = true;

                // 変更履歴として登録する
                this.HistoryPrintSettings.AddChapterHistory(
                    i_chapterIndex, new CDtBeforeAfterAttributeValue(i_attributeKey, beforeValue, null));
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_chapterIndex, i_attributeKey };

                object[] restoreAttributes = new[] { i_chapterIndex, i_attributeKey, beforeValue };
                var restore = new Action<int, DtAttribute, object>(this.m_cacheEditDocument.SetChapterValue);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 管理している全てのページの印刷設定を削除する.
        /// </summary>
        public void RemoveAllPagePrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                this.cacheEditDocument();

                // Pages are cleared one by one over the document-wide index. As with chapters, a
                // failure ends the loop, and the earlier pages stay cleared.
                for (int i = 0, iLength = this.m_cacheEditDocument.GetTotalPageCount(); i < iLength; i++)
                {
                    this.RemovePageSettings(i);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Removes the page value.
        /// 指定されたページIndexに登録されている印刷設定項目を原稿編集クラスから削除する.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        public void RemovePageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            bool isCompletedChanged = false;
            object beforeValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_attributeKey);

                this.cacheEditDocument();

                // The previous value is kept for the null-after history pair and for the rollback,
                // which writes it back with SetPageValue.
                beforeValue = this.m_cacheEditDocument.GetPageValue(i_pageIndex, i_attributeKey);
                this.m_cacheEditDocument.RemovePageValue(i_pageIndex, i_attributeKey);
                isCompletedChanged = true;

                // 変更履歴として登録する
                this.HistoryPrintSettings.AddPageHistory(
                    i_pageIndex, new CDtBeforeAfterAttributeValue(i_attributeKey, beforeValue, null));
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_pageIndex, i_attributeKey };

                object[] restoreAttributes = new[] { i_pageIndex, i_attributeKey, beforeValue };
                var restore = new Action<int, DtAttribute, object>(this.m_cacheEditDocument.SetPageValue);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Sets the print template.
        /// 指定された印刷テンプレートを使用して印刷設定を変更する.
        /// </summary>
        /// <param name="i_printSettings">テンプレートの印刷設定.</param>
        /// <param name="i_isPreset">プリンタ機種のプリセットテンプレートか.</param>
        /// <param name="i_isAutoPaperOrient">自動用紙向き印刷選択時に用紙向き決めるテンプレートか.</param>
        public void SetPrintTemplate(CDtPrintSettings i_printSettings, bool i_isPreset, bool i_isAutoPaperOrient)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforeDocumentPrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_isPreset);

                this.cacheEditDocument();

                // The document settings are saved first so that the history pairs and a rollback
                // can both use them.
                beforeDocumentPrintSettings = this.m_cacheEditDocument.GetDocumentPrintSettings();

                // テンプレートの印刷設定に変更するが、設定しないスキップ項目は元々の印刷設定を引き継ぎ
                // 見開き印刷はテンプレート登録しておらず、設定しないスキップ項目で見開き印刷設定は引き継ぐ
                var skipAttributeList = CDtPrintSettingsUtility.GetSkipTemplateSettings(i_printSettings);
                // Only the template's own keys are written. Keys in the skip list keep their
                // current values in the working copy.
                foreach (var attributeKey in i_printSettings.GetAttributeList())
                {
                    if (!skipAttributeList.Contains(attributeKey))
                    {
                        if (attributeKey.Equals(DtAttribute.TabPrint))
                        {
                            // 他項目と異なり、テンプレートオブジェクト内のIsPrintがfalseで他の内容を保存していることにも配慮して、
                            CDtTabPrintSettings templateTab = (CDtTabPrintSettings)i_printSettings.GetValue(attributeKey);
                            if (templateTab.IsPrint)
                            {
                                // IsPrintがtrueならテンプレートオブジェクトを保存する
                                m_cacheEditDocument.SetDocumentValue(attributeKey, templateTab);
                            }
                            else
                            {
                                // IsPrintがfalseなら、編集オブジェクトを取得して、IsPrintだけをfalseにして、保存する
                                object cacheTabObj = m_cacheEditDocument.GetDocumentValue(attributeKey);
                                // When the template's IsPrint is false and the working copy has no
                                // tab value, nothing is written for this key.
                                if (cacheTabObj != null)
                                {
                                    ((CDtTabPrintSettings)cacheTabObj).IsPrint = templateTab.IsPrint;
                                    m_cacheEditDocument.SetDocumentValue(attributeKey, cacheTabObj);
                                }
                            }
                        }
                        else if (attributeKey.Equals(DtAttribute.StampSetting))
                        {
                            // スタンプ画像の照合ロジック
                            CDtStampManager sManagerTemplate =
                                i_printSettings.GetValue(attributeKey) as CDtStampManager;
                            CDtStampManager sManagerCache =
                                m_cacheEditDocument.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
                            // The working copy's stamp manager is updated in place from the
                            // template's manager and then stored back. The template's object does
                            // not replace it.
                            sManagerCache.ReplaceStampData(sManagerTemplate);
                            m_cacheEditDocument.SetDocumentValue(DtAttribute.StampSetting, sManagerCache);
                        }
                        else if (attributeKey.Equals(DtAttribute.LayoutedPageHeaderFooter)
                            || attributeKey.Equals(DtAttribute.DocumentHeaderFooter))
                        {
                            // The header/footer image is saved through the binder file's
                            // coordinator, with false as the second argument, before the value is
                            // stored. setHeaderFooterImage passes true instead.
                            var value = i_printSettings.GetValue(attributeKey) as CDtHeaderFooter;
                            this.m_binderFile.HeaderFooterImageCoordinator.SaveHeaderFooterImageFile(value, false);
                            this.m_cacheEditDocument.SetDocumentValue(attributeKey, value);
                        }
                        else
                        {
                            object value = i_printSettings.GetValue(attributeKey);
                            this.m_cacheEditDocument.SetDocumentValue(attributeKey, value);
                        }
                    }
                }

                // All writes have succeeded, so a later failure in building or adding history
                // makes the rollback put the saved document settings back. A failure during the
                // writes leaves this flag false, and restoreException then runs no rollback.
                isCompletedChanged = true;

                var pair = new List<CDtBeforeAfterAttributeValue>();
                // After values are read from the template, not from the working copy, and only
                // differing pairs are kept. For skipped keys, and for TabPrint with IsPrint false,
                // the logged after value is therefore the template's value rather than what was
                // written.
                foreach (var attributeKey in this.mergeAttributeKeys(beforeDocumentPrintSettings.GetAttributeList(), i_printSettings.GetAttributeList()))
                {
                    object beforeValue = beforeDocumentPrintSettings.GetValue(attributeKey);
                    object afterValue = i_printSettings.GetValue(attributeKey);

                    // 印刷設定のダイアログ表示だけでも比較・表示に時間がかかるので
                    if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                    {
                        pair.Add(new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                    }
                }

                // ApplyPrintTemplate appends the pairs and marks the history as template-applied.
                // That mark alone makes IsChanged true, even if no pair was logged.
                this.HistoryPrintSettings.ApplyPrintTemplate(i_isPreset, i_isAutoPaperOrient, pair);
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_printSettings, i_isPreset };

                object[] restoreAttributes = new[] { beforeDocumentPrintSettings };
                var restore = new Action<CDtPrintSettings>(this.m_cacheEditDocument.SetDocumentPrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 指定された原稿印刷設定を原稿編集クラスに設定する.
        /// </summary>
        /// <param name="i_documentPrintSettings">原稿印刷設定.</param>
        public void SetDocumentPrintSettings(CDtPrintSettings i_documentPrintSettings)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforeDocumentPrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "i_documentPrintSettings");
                CDtDefines.LOGGER.LogInformation(
                    "CDtPrintSettingsHandler.SetDocumentPrintSettings : Argument1 = {0}",
                    i_documentPrintSettings);

                // A null argument is rejected before any copy is made or anything is written.
                if (i_documentPrintSettings == null)
                {
                    throw new ArgumentNullException("i_documentPrintSettings");
                }

                this.cacheEditDocument();

                beforeDocumentPrintSettings = this.m_cacheEditDocument.GetDocumentPrintSettings();
                // The whole document settings object is replaced in one call. The rollback does
                // the same with the saved object.
                this.m_cacheEditDocument.SetDocumentPrintSettings(i_documentPrintSettings);
                isCompletedChanged = true;

                // Every merged key is logged, unchanged ones included. This differs from
                // SetPrintTemplate, which logs only differences.
                foreach (var attributeKey in this.mergeAttributeKeys(beforeDocumentPrintSettings.GetAttributeList(), i_documentPrintSettings.GetAttributeList()))
                {
                    object beforeValue = beforeDocumentPrintSettings.GetValue(attributeKey);
                    object afterValue = i_documentPrintSettings.GetValue(attributeKey);

                    this.HistoryPrintSettings.AddDocumentHistory(
                        new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                }
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_documentPrintSettings };

                object[] restoreAttributes = new[] { beforeDocumentPrintSettings };
                var restore = new Action<CDtPrintSettings>(this.m_cacheEditDocument.SetDocumentPrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 指定された章Indexの印刷設定をもう一つの指定された章Indexに上書きコピーする.
        /// </summary>
        /// <param name="i_sourceChapterIndex">コピー元の章Index.</param>
        /// <param name="i_toChapterIndex">コピー先の章Index.</param>
        public void CopyChapterPrintSetting(int i_sourceChapterIndex, int i_toChapterIndex)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndex, i_toChapterIndex);

                this.cacheEditDocument();
                // The target chapter's settings are saved first for the history and for the
                // rollback. The source chapter is only read.
                beforePrintSettings = this.m_cacheEditDocument.GetChapterPrintSettings(i_toChapterIndex);
                CDtPrintSettings sourcePrintSettings = this.m_cacheEditDocument.GetChapterPrintSettings(i_sourceChapterIndex);
                this.m_cacheEditDocument.SetChapterPrintSettings(i_toChapterIndex, sourcePrintSettings);
                isCompletedChanged = true;

                var pair = new List<CDtBeforeAfterAttributeValue>();
                // All merged keys are logged under the target chapter. This includes keys whose
                // values match and keys that only the old target settings had.
                foreach (var attributeKey in this.mergeAttributeKeys(beforePrintSettings.GetAttributeList(), sourcePrintSettings.GetAttributeList()))
                {
                    object beforeValue = beforePrintSettings.GetValue(attributeKey);
                    object afterValue = sourcePrintSettings.GetValue(attributeKey);

                    pair.Add(new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                }

                this.HistoryPrintSettings.AddChapterHistory(i_toChapterIndex, pair);
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_sourceChapterIndex, i_toChapterIndex };

                // Only the target needs restoring, so the rollback writes its saved settings back.
                object[] restoreAttributes = new object[] { i_toChapterIndex, beforePrintSettings };
                var restore = new Action<int, CDtPrintSettings>(this.m_cacheEditDocument.SetChapterPrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 指定されたページIndexの印刷設定をもう一つの指定されたページIndexに上書きコピーする.
        /// </summary>
        /// <param name="i_sourcePageIndex">コピー元のページIndex.</param>
        /// <param name="i_toPageIndex">コピー先のページIndex.</param>
        public void CopyPagePrintSetting(int i_sourcePageIndex, int i_toPageIndex)
        {
            bool isCompletedChanged = false;
            CDtPrintSettings beforePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndex, i_toPageIndex);

                this.cacheEditDocument();
                // Same order as the chapter copy: save the target's settings, read the source,
                // then overwrite the target.
                beforePrintSettings = this.m_cacheEditDocument.GetPagePrintSettings(i_toPageIndex);
                CDtPrintSettings sourcePrintSettings = this.m_cacheEditDocument.GetPagePrintSettings(i_sourcePageIndex);
                this.m_cacheEditDocument.SetPagePrintSettings(i_toPageIndex, sourcePrintSettings);
                isCompletedChanged = true;

                var pair = new List<CDtBeforeAfterAttributeValue>();
                // Every merged key is logged for the target page, whether or not its value
                // changed.
                foreach (var attributeKey in this.mergeAttributeKeys(
                    beforePrintSettings.GetAttributeList(), sourcePrintSettings.GetAttributeList()))
                {
                    object beforeValue = beforePrintSettings.GetValue(attributeKey);
                    object afterValue = sourcePrintSettings.GetValue(attributeKey);

                    pair.Add(new CDtBeforeAfterAttributeValue(attributeKey, beforeValue, afterValue));
                }

                this.HistoryPrintSettings.AddPageHistory(i_toPageIndex, pair);
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_sourcePageIndex, i_toPageIndex };

                // The rollback writes the saved settings back to the target page only.
                object[] restoreAttributes = new object[] { i_toPageIndex, beforePrintSettings };
                var restore = new Action<int, CDtPrintSettings>(this.m_cacheEditDocument.SetPagePrintSettings);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Gets the document value.
        /// 指定された原稿印刷設定の属性に対する値を取得する.
        /// </summary>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <returns>指定された属性に対する原稿印刷情報の値.（見つからない場合はnull）.</returns>
        public object GetDocumentValue(DtAttribute i_attributeKey)
        {
            // Reads from the working copy when one exists and from the master editor otherwise.
            // Values therefore reflect staged edits, and a read never creates a copy.
            return this.getEditDocument().GetDocumentValue(i_attributeKey);
        }

        /// <summary>
        /// Gets the chapter value.
        /// 指定された章印刷設定の属性に対する値を取得する.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <returns>指定された章印刷設定の属性に対する値.（見つからない場合はnull）.</returns>
        public object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            return this.getEditDocument().GetChapterValue(i_chapterIndex, i_attributeKey);
        }

        /// <summary>
        /// Gets the page value.
        /// 指定されたページ印刷設定の属性に対する値を取得する.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <returns>指定されたページ印刷設定の属性に対する値.（見つからない場合はnull）.</returns>
        public object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            return this.getEditDocument().GetPageValue(i_pageIndex, i_attributeKey);
        }

        /// <summary>
        /// Gets the document print settings.
        /// 原稿印刷設定を取得する.
        /// </summary>
        /// <returns>原稿印刷設定コレクション.</returns>
        public CDtPrintSettings GetDocumentPrintSettings()
        {
            // The settings object comes from whichever editor getEditDocument picks, so before any
            // edit it is the master's.
            return this.getEditDocument().GetDocumentPrintSettings();
        }

        /// <summary>
        /// Gets the chapter print settings.
        /// 指定された章印刷設定を取得する.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        /// <returns>指定された章印刷設定コレクション.</returns>
        public CDtPrintSettings GetChapterPrintSettings(int i_chapterIndex)
        {
            return this.getEditDocument().GetChapterPrintSettings(i_chapterIndex);
        }

        /// <summary>
        /// Gets the page print settings.
        /// 指定されたページ印刷設定を取得する.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        /// <returns>指定されたページ印刷設定コレクション.</returns>
        public CDtPrintSettings GetPagePrintSettings(int i_pageIndex)
        {
            return this.getEditDocument().GetPagePrintSettings(i_pageIndex);
        }

        /// <summary>
        /// Gets the document attribute list.
        /// 原稿印刷設定の登録されている属性をリストで取得する.
        /// 状況：原稿印刷設定ページの一括適用ボタンの強調表示
        /// （主に原稿編集クラスに登録/印刷テンプレート編集から変更された設定項目の把握）.
        /// </summary>
        /// <returns>属性のリスト.</returns>
        public IList<DtAttribute> GetDocumentAttributeList()
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                // Same source choice as the value getters: the staged copy if present, otherwise
                // the master.
                result = this.getEditDocument().GetDocumentAttributeList();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Gets the chapter attribute list.
        /// 指定された章Indexの章印刷設定の登録されている属性をリストで取得する.
        /// 状況：原稿印刷設定ページの一括適用ボタンの強調表示
        /// （主に原稿編集クラスに登録/印刷テンプレート編集から変更された設定項目の把握）.
        /// </summary>
        /// <param name="i_chapterIndex">章Index.</param>
        /// <returns>属性のリスト.</returns>
        public IList<DtAttribute> GetChapterAttributeList(int i_chapterIndex)
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_chapterIndex);

                result = this.getEditDocument().GetChapterAttributeList(i_chapterIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Gets the page attribute list.
        /// 指定されたページIndexのページ印刷設定の登録されている属性をリストで取得する.
        /// 状況：原稿印刷設定ページの一括適用ボタンの強調表示
        /// （主に原稿編集クラスに登録/印刷テンプレート編集から変更された設定項目の把握）.
        /// </summary>
        /// <param name="i_pageIndex">ページIndex.</param>
        /// <returns>属性のリスト.</returns>
        public IList<DtAttribute> GetPageAttributeList(int i_pageIndex)
        {
            IList<DtAttribute> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_pageIndex);

                result = this.getEditDocument().GetPageAttributeList(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 章・ページに印刷設定を保持しているか.
        /// 図書詳細印刷を原稿ページの印刷実行時に適用するかを把握.
        /// </summary>
        /// <returns>章・ページに印刷設定を保持しているなら、真. </returns>
        public bool HasPrintSettingsChapterOrPage()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                var editDocument = this.getEditDocument();

                int page = 0;
                // Chapters are checked in order. For each one, its own keys are checked first,
                // then its pages, using a page counter that runs across chapters. Example: with
                // chapter 0 of three pages and chapter 1 of two, chapter 1's pages are checked as
                // indexes 3 and 4.
                for (int i = 0, iLength = editDocument.GetChapterCount(); i < iLength; i++)
                {
                    if (this.GetChapterAttributeList(i).Count > 0)
                    {
                        result = true;
                        break;
                    }

                    int chapterPageCount = editDocument.GetChapter(i).GetPageCount();
                    for (int j = 0; chapterPageCount > j; j++)
                    {
                        // This goes through the public GetPageAttributeList, which reads the same
                        // editor and logs each call.
                        if (this.GetPageAttributeList(page).Count > 0)
                        {
                            result = true;
                            break;
                        }

                        page++;
                    }

                    // The inner break only leaves the page loop, so the outer loop needs its own
                    // exit once a page has matched.
                    if (result)
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 原稿編集クラスにキャッシュされている印刷設定情報を
        /// 明示的にセーブすることによって原稿ファイルへ反映させる.
        /// バインダーファイルオブジェクトの呼出し元責任.
        /// </summary>
        public void ApplyPrintSettings()
        {
            // 印刷設定変更後の状態を一旦作る
            CDtDocumentStructureEditor applyDocument = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                // A copy of the master's current state is taken before anything is applied, so the
                // master can be put back if applying the staged copy fails.
                applyDocument = this.m_masterEditDocument.Copy();

                // 印刷設定変更後の状態でsetして失敗したらそれまで通り
                if (this.applyPrintSettings(this.EditDocumentCache))
                {
                    // 印刷設定変更操作をキャンセルしたときに変更をキャッシュした編集クラスを破棄する
                    this.m_cacheEditDocument = null;

                    // 印刷設定の変更履歴を破棄
                    this.HistoryPrintSettings.Clear();
                }
                else
                {
                    // 印刷設定変更前の状態でsetして失敗したらそれまで通り
                    if (!this.applyPrintSettings(applyDocument))
                    {
                        // Applying the copy back also failed, so the master's state is unknown and
                        // the restore-impossible exception is thrown.
                        throw new CDtRestoreImpossibleException("適用前の印刷設定の復元に失敗しました", "MBL", 999);
                    }
                    else
                    {
                        // The master was put back. The staged copy and the history are kept in
                        // this case, so the edits can be applied again or cancelled.
                        throw new CDtPrintSettingsException("印刷設定の適用に失敗しました.", "MBL", 4);
                    }
                }
            }
            finally
            {
                // The pre-apply copy is disposed on every path, on success and on either failure.
                if (applyDocument != null)
                {
                    applyDocument.Dispose();
                    applyDocument = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// 章別・ページ別に設定された色モード意以外の属性値が存在するかどうか.
        /// </summary>
        /// <returns>章別・ページ別に色モード以外の属性値が存在していればTrue、なければFalse</returns>
        public bool IsExistChapterPageColorMode()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                if (result == false)
                {
                    // This reads the committed document through the binder file, not the working
                    // copy, so unapplied edits are not considered. Only
                    // ColorMode is checked, at chapter level
                    // first and then page level.
                    for (int i = 0, iLength = this.m_binderFile.EditDocument.GetChapterCount(); i < iLength; i++)
                    {
                        object value = this.m_binderFile.EditDocument.GetChapterValue(
                            i, DtAttribute.ColorMode);
                        if (value != null)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                if (result == false)
                {
                    for (int i = 0, iLength = this.m_binderFile.EditDocument.GetTotalPageCount(); i < iLength; i++)
                    {
                        object value = this.m_binderFile.EditDocument.GetPageValue(
                            i, DtAttribute.ColorMode);
                        if (value != null)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Return = {0}", result);
            }

            return result;
        }
        #endregion publicメソッド

        #region IDisposeable メンバ

        /// <summary>
        /// リソースの解放.
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

                // Delegates to Dispose(true), which releases the working copy if one exists.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Implements the ToString().
        /// </summary>
        /// <returns>cast as string.</returns>
        public override string ToString()
        {
            // Only the base object text is returned. No staging or history state is included.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #region デストラクタ

        /// <summary>
        /// リソースの解放.
        /// </summary>
        /// <param name="i_disposing">管理リソースを破棄する場合は true to release both managed and unmanaged resources, false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_disposing);

                // The flag makes every call after the first a no-op.
                if (!this.m_disposed)
                {
                    if (i_disposing)
                    {
                        // Only the working copy is disposed. The master editor came from the
                        // binder file and is not disposed here.
                        if (this.m_cacheEditDocument != null)
                        {
                            this.m_cacheEditDocument.Dispose();
                            this.m_cacheEditDocument = null;
                        }
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME);
            }
        }
        #endregion デストラクタ

        #endregion IDisposeable メンバ

        #endregion メンバメソッド

        #region プライベートメソッド
        /// <summary>
        /// 表紙裏表紙を設定する際の処理.
        /// </summary>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <param name="i_editHeaderFooter">表紙裏表紙(編集バック).</param>
        private void setHeaderFooterImage(DtAttribute i_attributeKey, CDtHeaderFooter i_editHeaderFooter)
        {
            // The current value under the given key is read through GetDocumentValue, so it is the
            // staged value when a working copy exists. The as cast gives null when the stored
            // value is not a CDtHeaderFooter.
            CDtHeaderFooter documentHeaderFooter = this.GetDocumentValue(i_attributeKey) as CDtHeaderFooter;

            // The image is saved, with true as the second argument, when the images differ or when
            // the edited object equals the current one. In every other case nothing is saved.
            if (!CDtHeaderFooterImageCoordinator.EqualsHeaderFooterImage(i_editHeaderFooter, documentHeaderFooter)
                || i_editHeaderFooter.Equals(documentHeaderFooter))
            {
                this.m_binderFile.HeaderFooterImageCoordinator.SaveHeaderFooterImageFile(i_editHeaderFooter, true);
            }
        }

        /// <summary>
        /// 不要な、表紙裏表紙ファイルを削除する.
        /// </summary>
        /// <param name="i_useHeaderFooterImageFilePathList">利用している表紙裏表紙ファイルパス.</param>
        public void DeleteHeaderFooterImageFile(IList<string> i_useHeaderFooterImageFilePathList)
        {
            // The local variable refers to the caller's list, so the paths added below also end up
            // in the caller's list.
            IList<string> useHeaderFooterImageFilePathList = i_useHeaderFooterImageFilePathList;
            CDtHeaderFooter layoutedPageHeaderFooter = this.GetDocumentValue(DtAttribute.LayoutedPageHeaderFooter) as CDtHeaderFooter;
            CDtHeaderFooter documentPageHeaderFooter = this.GetDocumentValue(DtAttribute.DocumentHeaderFooter) as CDtHeaderFooter;

            // Paths used by the current LayoutedPageHeaderFooter and DocumentHeaderFooter values
            // are added if missing. The combined list then goes to the coordinator's
            // DeleteHeaderFooterImageFile.
            foreach (string fileName in CDtHeaderFooterImageCoordinator.GetHeaderFooterImageFilePath(layoutedPageHeaderFooter, documentPageHeaderFooter, true))
            {
                if (!useHeaderFooterImageFilePathList.Contains(fileName))
                {
                    useHeaderFooterImageFilePathList.Add(fileName);
                }
            }

            this.m_binderFile.HeaderFooterImageCoordinator.DeleteHeaderFooterImageFile(useHeaderFooterImageFilePathList);
        }

        /// <summary>
        /// 表紙裏表紙
        /// </summary>
        /// <param name="i_attribute">属性名</param>
        /// <param name="i_value">設定値</param>
        private void complementHeaderFooterDocumentValue(DtAttribute i_attribute, object i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME, CIwLogger.GetMethodName(), i_attribute, i_value);

                // The value is unboxed to Guid, so a value of any other type throws
                // InvalidCastException and a null throws NullReferenceException, both before any
                // write.
                if (i_attribute == DtAttribute.HeaderFooterCustomSettings)
                {
                    // 表紙裏表紙-インスタンスの生成後に表紙裏表紙IDを持っている
                    var headerFooterCustomSettings = CDtExtraHeaderFooterDataAccessObject.GetHeaderFooterCustomSettings((Guid)i_value);
                    // An id with no stored custom settings changes nothing here. SetDocumentValue
                    // still stores the id itself afterwards.
                    if (headerFooterCustomSettings != null)
                    {
                        // Both header/footer objects of the set go through the image check before
                        // their values are stored.
                        this.setHeaderFooterImage(i_attribute, headerFooterCustomSettings.LayoutedPageHeaderFooter);
                        this.setHeaderFooterImage(i_attribute, headerFooterCustomSettings.DocumentPageHeaderFooter);

                        var setAttributePairs = new Dictionary<DtAttribute, object>();
                        // 表紙裏表紙-内部で持っている設定項目の値
                        // 表紙裏表紙-原稿全体ではオブジェクト1つで4項目の設定を持っています
                        // 印刷画面表紙-設定する
                        setAttributePairs.Add(DtAttribute.UseLayoutedHeaderFooter, headerFooterCustomSettings.IsLayoutedPageHeaderFooter);
                        setAttributePairs.Add(DtAttribute.LayoutedPageHeaderFooter, headerFooterCustomSettings.LayoutedPageHeaderFooter);
                        // 印刷画面裏表紙-設定する
                        setAttributePairs.Add(DtAttribute.UseDocumentHeaderFooter, headerFooterCustomSettings.IsDocumentPageHeaderFooter);
                        setAttributePairs.Add(DtAttribute.DocumentHeaderFooter, headerFooterCustomSettings.DocumentPageHeaderFooter);

                        // The four values go through setDocumentValues, so a failure part-way puts
                        // the earlier ones back. They bypass this method, so storing them does not
                        // reset the custom-set id.
                        this.setDocumentValues(setAttributePairs);
                    }
                }

                // Editing any one of the four component values directly detaches the document from
                // its custom set by storing the blank id.
                if (i_attribute == DtAttribute.UseLayoutedHeaderFooter
                    || i_attribute == DtAttribute.LayoutedPageHeaderFooter
                    || i_attribute == DtAttribute.UseDocumentHeaderFooter
                    || i_attribute == DtAttribute.DocumentHeaderFooter)
                {
                    // 印刷画面 表表紙 裏表紙-各インスタンスの値
                    if (i_attribute == DtAttribute.LayoutedPageHeaderFooter
                        || i_attribute == DtAttribute.DocumentHeaderFooter)
                    {
                        this.setHeaderFooterImage(i_attribute, i_value as CDtHeaderFooter);
                    }

                    Guid blankGuid = CDtExtraHeaderFooterDataAccessObject.GetBlankId();
                    // This uses the private setDocumentValue, so the write is logged but does not
                    // run this method again.
                    this.setDocumentValue(DtAttribute.HeaderFooterCustomSettings, blankGuid);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME, CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Sets the document value.
        /// 指定された原稿印刷設定の属性に、指定された設定値を設定する.
        /// </summary>
        /// <param name="i_attributeKey">属性キー.</param>
        /// <param name="i_value">設定値.</param>
        private void setDocumentValue(DtAttribute i_attributeKey, object i_value)
        {
            bool isCompletedChanged = false;
            object beforeValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME, CIwLogger.GetMethodName(), i_attributeKey, i_value);

                // This is the single write path for document values, used by SetDocumentValue and
                // by the header/footer helpers. The working copy is created here if it does not
                // exist yet.
                this.cacheEditDocument();

                beforeValue = this.m_cacheEditDocument.GetDocumentValue(i_attributeKey);
                this.m_cacheEditDocument.SetDocumentValue(i_attributeKey, i_value);
                isCompletedChanged = true;

                this.HistoryPrintSettings.AddDocumentHistory(
                    new CDtBeforeAfterAttributeValue(i_attributeKey, beforeValue, i_value));
            }
            catch (Exception exe)
            {
                object[] attributes = new object[] { i_attributeKey, i_value };

                // The rollback writes the previous value back, null included. It does not remove
                // the key, as the chapter and page setters do for a null previous value.
                object[] restoreAttributes = new[] { i_attributeKey, beforeValue };
                var restore = new Action<DtAttribute, object>(this.m_cacheEditDocument.SetDocumentValue);

                throw restoreException(MethodBase.GetCurrentMethod().Name, isCompletedChanged, exe, restore, attributes, restoreAttributes);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME, CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Sets the document value.
        /// 指定された原稿印刷設定の属性に、指定された設定値を設定する.
        /// </summary>
        /// <param name="i_attributeValues">属性値</param>
        private void setDocumentValues(IDictionary<DtAttribute, object> i_attributeValues)
        {
            Dictionary<DtAttribute, object> restoreValues = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME, CIwLogger.GetMethodName(), i_attributeValues);

                // 表紙裏表紙カスタム設定は借りなるが複数設定する都合、
                // 途中で失敗する可能性が高く、退避・復元する
                this.cacheEditDocument();

                // A before value is recorded only after its write succeeds, so restoreValues lists
                // exactly the attributes that were changed. Example: with four pairs where the
                // third write fails, only the first two are put back here, and the third is
                // handled by setDocumentValue's own rollback.
                restoreValues = new Dictionary<DtAttribute, object>();
                foreach (var values in i_attributeValues)
                {
                    DtAttribute attribute = values.Key;
                    object attributeValue = values.Value;

                    object beforeValue = this.m_cacheEditDocument.GetDocumentValue(attribute);
                    this.setDocumentValue(attribute, attributeValue);
                    restoreValues.Add(attribute, beforeValue);
                }
            }
            catch (CDtRestoreImpossibleException restoreImpossible)
            {
                // A restore-impossible error from the inner call means the state is already
                // unknown, so it is rethrown without further restores.
                CDtDefines.LOGGER.LogErrorException(restoreImpossible);
                throw;
            }
            catch (Exception exe)
            {
                if (restoreValues != null)
                {
                    // 退避したもののリストアを多重のリストアに失敗しても、最低限このメソッドの処理内容は失わないように個別対応
                    foreach (var restorevalues in restoreValues)
                    {
                        // Each restore runs through restoreException with the write marked as
                        // done, and the exception it returns is discarded. A failed restore throws
                        // CDtRestoreImpossibleException out of this loop, and the remaining
                        // restores are skipped.
                        object[] attributes = new object[] { restorevalues.Key, i_attributeValues[restorevalues.Key] };

                        object[] restoreAttributes = new[] { restorevalues.Key, restorevalues.Value };
                        var restore = new Action<DtAttribute, object>(this.m_cacheEditDocument.SetDocumentValue);

                        restoreException(MethodBase.GetCurrentMethod().Name, true, exe, restore, attributes, restoreAttributes);
                    }
                }

                CDtDefines.LOGGER.LogErrorException(exe);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME, "SetDocumentValue");
            }
        }

        /// <summary>
        /// 指定された編集クラスで編集を行う.
        /// </summary>
        /// <param name="i_applyDocument">編集する原稿編集クラスのインスタンス.</param>
        /// <returns>編集ができたかどうか.</returns>
        private bool applyPrintSettings(CDtDocumentStructureEditor i_applyDocument)
        {
            bool isPrintSettingsApplyPerform = false;

            try
            {
                // SetPrintSettingsOnly asks the master editor to take the print settings of the
                // given editor. Any exception is logged and turned into false, so
                // ApplyPrintSettings can choose its recovery path.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME);

                // バインダーファイル->原稿編集クラスに印刷設定を反映（バインダーファイル使って原稿編集クラスを編集）
                this.m_masterEditDocument.SetPrintSettingsOnly(i_applyDocument);

                isPrintSettingsApplyPerform = true;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                isPrintSettingsApplyPerform = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME);
            }

            return isPrintSettingsApplyPerform;
        }

        /// <summary>
        /// Caches the edit document.
        /// 原稿編集クラスのコピーを作成する.
        /// </summary>
        private void cacheEditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME);

                // The copy is made once and reused by every later edit until ApplyPrintSettings or
                // CancelAllPrintSettings drops the reference.
                if (this.m_cacheEditDocument == null)
                {
                    this.m_cacheEditDocument = this.m_masterEditDocument.Copy();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>
        /// Gets the edit document.
        /// 原稿編集クラスを返却する.
        /// </summary>
        /// <returns>原稿編集クラス.</returns>
        private CDtDocumentStructureEditor getEditDocument()
        {
            CDtDocumentStructureEditor result = null;

            // Unlike cacheEditDocument, this never creates a copy, so plain reads made before any
            // edit use the master directly.
            if (this.m_cacheEditDocument == null)
            {
                result = this.m_masterEditDocument;
            }
            else
            {
                result = this.m_cacheEditDocument;
            }

            return result;
        }

        /// <summary>
        /// 二つの属性キーリストからひとまとめの属性キーリストを生成する.
        /// </summary>
        /// <param name="i_sourceAttributeKeys">ソース属性キー.</param>
        /// <param name="i_destAttributeKeys">移行先属性キー.</param>
        /// <returns>異なった属性キーリストをひとまとめにしたもの.</returns>
        private IList<DtAttribute> mergeAttributeKeys(IList<DtAttribute> i_sourceAttributeKeys, IList<DtAttribute> i_destAttributeKeys)
        {
            // Destination keys are added first, then source keys not already present, and
            // duplicates are dropped from both. Example: source [A, B] and destination [B, C, C]
            // give [B, C, A]. Callers pass the before list as source and the after list as
            // destination.
            IList<DtAttribute> attributeKeys = new List<DtAttribute>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME, "IList<DtAttribute>", "IList<DtAttribute>");

                // 移行先の章印刷設定リストを詰め込む
                foreach (var attributeKey in i_destAttributeKeys)
                {
                    if (!attributeKeys.Contains(attributeKey))
                    {
                        attributeKeys.Add(attributeKey);
                    }
                }

                // 移行元章印刷設定リストを詰め込む
                foreach (var attributeKey in i_sourceAttributeKeys)
                {
                    if (!attributeKeys.Contains(attributeKey))
                    {
                        attributeKeys.Add(attributeKey);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME, "IList<DtAttribute>");
            }

            return attributeKeys;
        }

        /// <summary>
        /// 例外発生した際に例外を引き継いで制御を返すメソッド.
        /// </summary>
        /// <param name="i_methodName">呼び出し元メソッド名.</param>
        /// <param name="i_isCompletedChanged"> 処理が失敗しえる処理まで進んでいるか</param>
        /// <param name="i_exception">発生した例外.</param>
        /// <param name="i_delegateMethod">復元処理.</param>
        /// <param name="i_executeArguments">実行時の引数.</param>
        /// <param name="i_restoreArguments">復元時の引数.</param>
        /// <returns>発生した例外.</returns>
        private static Exception restoreException(string i_methodName, bool i_isCompletedChanged, Exception i_exception, Delegate i_delegateMethod, object[] i_executeArguments, object[] i_restoreArguments)
        {
            Exception result = null;

            try
            {
                // The caught exception is logged first, so it is recorded even if building the
                // message or running the rollback fails.
                CDtDefines.LOGGER.LogErrorException(i_exception);

                // 呼び出し名と引数と型をログ出力する
                string executeMethodName = string.Empty;
                // The message lists each argument as " Type: value," or " null,", then trims the
                // last comma and closes the bracket. Example: arguments {3, null} for SetPageValue
                // give "(実行エラー) SetPageValue( Int32: 3, null )".
                executeMethodName = "(実行エラー) " + i_methodName + "(";
                foreach (object executeArgument in i_executeArguments)
                {
                    executeMethodName += (executeArgument == null)
                        ? " null,"
                        : " " + executeArgument.GetType().Name + ": " + executeArgument.ToString() + ",";
                }
                executeMethodName = executeMethodName.TrimEnd(new char[] { ',' }) + " )";

                // The rollback runs only when the caller's write has completed. DynamicInvoke
                // matches the argument array to the delegate's parameters at run time, so a count
                // or type mismatch throws and lands in the catch below.
                if (i_isCompletedChanged)
                {
                    i_delegateMethod.DynamicInvoke(i_restoreArguments);
                }

                // The returned exception wraps the caught one. Callers throw it, so a failure
                // whose rollback succeeded reaches their callers as CDtPrintSettingsException.
                result = new CDtPrintSettingsException(executeMethodName, i_exception, "MBL", 4);
            }
            catch (Exception restoreException)
            {
                // 復元時にエラーが発生した場合は問題のある原稿ファイルとみなすため、
                // 現在編集中の原稿ファイルをクローズする等の対処が必要となるための例外.
                string restoreMethodName = string.Empty;
                // Any failure in the try block lands here, including one raised while building the
                // message, and is escalated. This message names the restore delegate's method and
                // lists its arguments in the same format.
                restoreMethodName = "(復元エラー) " + i_delegateMethod.Method.Name + "(";
                foreach (object restoreArgument in i_restoreArguments)
                {
                    restoreMethodName += (restoreArgument == null)
                        ? " null,"
                        : " " + restoreArgument.GetType().Name + ": " + restoreArgument.ToString() + ",";
                }
                restoreMethodName = restoreMethodName.TrimEnd(new char[] { ',' }) + " )";

                // On this path the exception is thrown rather than returned, so the caller's own
                // throw statement is never reached.
                throw new CDtRestoreImpossibleException(
                    restoreMethodName, restoreException, "MBL", 999);
            }

            return result;
        }

        /// <summary>
        /// バインダーファイルの編集中チェックハンドレー.
        /// </summary>
        /// <param name="i_args">バインダーファイルの編集中チェック用イベント引数.</param>
        private void editDocumentCompositionCanExecuteHandler(CDtDocumentCompositionEditor.CDtCanEditEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME, "Argument1 = {0}", i_args);

                // Editing is refused while the history holds any entry or a template has been
                // applied. Reading HistoryPrintSettings here creates the history if it does not
                // exist yet.
                i_args.CanExecute = !this.HistoryPrintSettings.IsChanged;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME, "Argument1 = {0}", i_args);
            }
        }
        #endregion プライベートメソッド
    }
}
