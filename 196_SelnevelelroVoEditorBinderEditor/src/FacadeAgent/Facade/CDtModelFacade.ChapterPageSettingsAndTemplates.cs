/*
 * Adds methods to CDtModelFacade that pass print-setting work to BinderSettings and template work
 * to TemplateDataAccessObject. Chapter and page writes all follow one pattern: every change is
 * stored in BinderSettings first, then one conflict resolution runs, scoped to that chapter or
 * page, or to all changed settings for the clear and apply operations, and its result is handed
 * back. The read helpers fall back from page to chapter to document whenever the narrower level
 * returns null. Alternative lists from BinderSettings or the stamp data object become font-name,
 * font-size and colour item lists. Write operations log entry and exit, and several log an
 * exception before rethrowing it.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using static Selnevel.elroVo.Binder.Common.CDtConflictResultSet;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Runtime.CompilerServices;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// ドキュメントモデルを扱う機能を提供するクラスの抽象クラス。
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region 製本印刷設定(チャプター)

        /// <summary>
        /// 指定した章の製本章の値をセットする
        /// </summary>
        /// <param name="i_chapterIndex">章番号(Index)</param>
        /// <param name="i_attributeKey">設定名</param>
        /// <param name="i_attributeValue">値</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult setChapterValue(
            int i_chapterIndex, DtAttribute i_attributeKey, object i_attributeValue)
        {
            // Holds whatever ResolveConflictInChapterOnlyChangedSettings returns. If either
            // BinderSettings call throws, the return statement is never reached, and the finally
            // block logs null.
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(setChapterValue),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_attributeKey, i_attributeValue);

                // The value is stored before the chapter-scoped resolution runs, so that
                // resolution sees the new value as a changed setting. Swapping the two calls would
                // check the chapter before the change exists.
                BinderSettings.SetChapterValue(i_chapterIndex, i_attributeKey, i_attributeValue);
                t_returnValue = BinderSettings.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex);
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original stack trace. The finally block still writes the end log. The same catch
                // pattern recurs in the chapter and page setters below.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(setChapterValue),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;

        }

        /// <summary>
        /// 指定した章の製本章の値をセットする
        /// </summary>
        /// <param name="i_chapterIndex">章番号(Index)</param>
        /// <param name="i_attributeList">設定リスト</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult setChapterValues
            (int i_chapterIndex, IDictionary<DtAttribute, Object> i_attributeList)
        {
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(setChapterValues),
                    "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_attributeList);

                // A null or empty dictionary makes the call a no-op. Nothing is written, no
                // conflict resolution runs, and null is returned, so callers must accept a null
                // result.
                if (i_attributeList != null && 0 < i_attributeList.Count)
                {
                    foreach (KeyValuePair<DtAttribute, object> t_kvp in i_attributeList)
                    {
                        // Every entry is written before any conflict check, so the single
                        // resolution below judges the combined effect of all entries. Entries are
                        // applied in the dictionary's enumeration order.
                        BinderSettings.SetChapterValue(i_chapterIndex, t_kvp.Key, t_kvp.Value);
                    }
                    // Resolution runs once per call rather than once per attribute, and covers
                    // only i_chapterIndex. With three entries there are three SetChapterValue
                    // calls and one resolution.
                    t_returnValue = BinderSettings.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(setChapterValues),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;
        }

        /// <summary>
        /// 指定した章の章が持つ設定を削除する
        /// </summary>
        /// <param name="i_chapterIndex">章番号(Index)</param>
        /// <param name="i_attributeList">設定リスト</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult removeChapterValues(
            int i_chapterIndex, IList<DtAttribute> i_attributeList)
        {
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(removeChapterValues),
                    "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_attributeList);

                // As in setChapterValues, a null or empty list returns null without touching the
                // chapter or running any resolution.
                if (i_attributeList != null && 0 < i_attributeList.Count)
                {
                    foreach (DtAttribute t_attr in i_attributeList)
                    {
                        // Each listed attribute is removed from the chapter's own settings. A
                        // duplicate in the list calls RemoveChapterValue again for the same
                        // attribute before the single resolution below.
                        BinderSettings.RemoveChapterValue(i_chapterIndex, t_attr);
                    }
                    t_returnValue = BinderSettings.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(removeChapterValues),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;
        }

        /// <summary>
        /// すべての章印刷設定をクリアする
        /// </summary>
        protected void clearAllChapterPrintSettings()
        {
            // There is no catch block here, so a failure is not passed to LogErrorException. It
            // propagates to the caller after the finally block logs the end.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(clearAllChapterPrintSettings));

                BinderSettings.ClearAllChapterPrintSettings();
                // After every chapter is cleared, conflicts are resolved across all changed
                // settings rather than within one chapter. Nothing is returned to the caller, and
                // unlike the apply methods there is no ApplyConflictResolutionResult step.
                BinderSettings.ResolveConflictOnlyChangedSettings();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(clearAllChapterPrintSettings));
            }
        }

        /// <summary>
        /// 指定した章の章印刷設定を適用する
        /// </summary>
        /// <param name="i_currentChapterIndex">現在の章番号(Index)</param>
        /// <param name="i_targetChapterIndexList">適用先章番号(Index)リスト</param>
        protected void applyChapterPrintSettings(int i_currentChapterIndex, IList<int> i_targetChapterIndexList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(applyChapterPrintSettings),
                    "Argument1 = {0} : Argument2 = {1}", i_currentChapterIndex, i_targetChapterIndexList);

                // A null target list skips the copying, but the resolve and apply steps below
                // still run.
                if (i_targetChapterIndexList != null)
                {
                    foreach (int t_chapterIndex in i_targetChapterIndexList)
                    {
                        // The source chapter is skipped so it is never copied onto itself. For
                        // current 2 and targets [1, 2, 3], settings are copied 2 to 1 and 2 to 3.
                        // A target listed twice is copied twice.
                        if (i_currentChapterIndex != t_chapterIndex)
                        {
                            BinderSettings.CopyChapterPrintSetting(i_currentChapterIndex, t_chapterIndex);
                        }
                    }
                }

                // Resolution covers all changed settings because the copies can span several
                // chapters. It is called before ApplyConflictResolutionResult, and in every apply
                // method in this file the two calls run together in this order.
                BinderSettings.ResolveConflictOnlyChangedSettings();
                BinderSettings.ApplyConflictResolutionResult();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(applyChapterPrintSettings));
            }
        }


        #endregion

        #region 製本印刷設定(ページ)

        /// <summary>
        /// 指定したページの設定値を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">設定名</param>
        /// <param name="i_attributeValue">値</param>
        /// <param name="i_needConflictInPage">ページの衝突解決を行う必要があるかどうか</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult setPageValue(
            int i_pageIndex, DtAttribute i_attributeKey, object i_attributeValue, bool i_needConflictInPage)
        {
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(setPageValue),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_attributeKey, i_attributeValue, i_needConflictInPage);

                // The value is always stored; i_needConflictInPage only decides whether the
                // page-scoped resolution runs. With false, the method returns null even though the
                // page changed.
                BinderSettings.SetPageValue(i_pageIndex, i_attributeKey, i_attributeValue);
                if (i_needConflictInPage)
                {
                // 判定の必要が無いケースは、ページ印刷設定確認ビューを開いていないケース
                // この場合は、ページ衝突が無くページ解決が起こらないことが保障できる。よって判定が不要となる。
                // ビューを開いているケースでも、章が編集中だったり、何らかの変更があったケースはこの分岐を通らない。

                    t_returnValue = BinderSettings.ResolveConflictInPageOnlyChangedSettings(i_pageIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(setPageValue),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;

        }

        /// <summary>
        /// 指定したページの設定値を変更する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeList">設定リスト</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult setPageValues(
            int i_pageIndex, IDictionary<DtAttribute, object> i_attributeList)
        {
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(setPageValues),
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_attributeList);

                // Unlike setPageValue there is no flag. A non-empty dictionary always triggers one
                // page-scoped resolution after all entries are written, and a null or empty one
                // returns null with nothing changed.
                if (i_attributeList != null && 0 < i_attributeList.Count)
                {
                    foreach (KeyValuePair<DtAttribute, object> t_kvp in i_attributeList)
                    {
                        BinderSettings.SetPageValue(i_pageIndex, t_kvp.Key, t_kvp.Value);
                    }
                    t_returnValue = BinderSettings.ResolveConflictInPageOnlyChangedSettings(i_pageIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(setPageValues),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;
        }

        /// <summary>
        /// 指定したページの製本ページが持つ設定を削除する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeList">設定リスト</param>
        /// <returns>CDtPrintSettingsConflictResult</returns>
        protected CDtPrintSettingsConflictResult removePageValues(
            int i_pageIndex, IList<DtAttribute> i_attributeList)
        {
            CDtPrintSettingsConflictResult t_returnValue = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(removePageValues),
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_attributeList);

                if (i_attributeList != null && 0 < i_attributeList.Count)
                {
                    foreach (DtAttribute t_attr in i_attributeList)
                    {
                        // Attributes are removed one at a time, followed by a single resolution
                        // for i_pageIndex. Null or empty input returns null and leaves the page
                        // untouched.
                        BinderSettings.RemovePageValue(i_pageIndex, t_attr);
                    }
                    t_returnValue = BinderSettings.ResolveConflictInPageOnlyChangedSettings(i_pageIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(removePageValues),
                    "Return = {0}", t_returnValue);
            }
            return t_returnValue;
        }

        /// <summary>
        /// すべてのページ印刷設定をクリアする
        /// </summary>
        protected void clearAllPagePrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(clearAllPagePrintSettings));

                BinderSettings.ClearAllPagePrintSettings();
                // Mirrors clearAllChapterPrintSettings. After every page is cleared, conflicts are
                // resolved over all changed settings, with no apply step, no return value and no
                // LogErrorException call on failure.
                BinderSettings.ResolveConflictOnlyChangedSettings();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(clearAllPagePrintSettings));
            }
        }

        /// <summary>
        /// 指定したページのページ印刷設定を適用する
        /// </summary>
        /// <param name="i_currentPageIndex">現在のページインデックス</param>
        /// <param name="i_targetPageIndexList">適用先ページインデックスリスト</param>
        protected void applyPagePrintSettings(int i_currentPageIndex, IList<int> i_targetPageIndexList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(applyPagePrintSettings),
                    "Argument1 = {0} : Argument2 = {1}", i_currentPageIndex, i_targetPageIndexList);

                if (i_targetPageIndexList != null)
                {
                    foreach (int t_pageIndex in i_targetPageIndexList)
                    {
                        // The source page is not copied onto itself. For current 0 and targets [0,
                        // 4], only page 4 receives the copy.
                        if (i_currentPageIndex != t_pageIndex)
                        {
                            BinderSettings.CopyPagePrintSetting(i_currentPageIndex, t_pageIndex);
                        }
                    }
                }

                // This is the same resolve-then-apply pair as the chapter version, and it runs
                // even when the target list is null or every target equals the current page.
                BinderSettings.ResolveConflictOnlyChangedSettings();
                BinderSettings.ApplyConflictResolutionResult();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(applyPagePrintSettings));
            }
        }

        /// <summary>
        /// capability取得を行うジョブを追加する
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">キャパビリティ確認要求後、ジョブ終了通知時に実行させるためのデリゲート</param>
        private void addCapabilityCacheCheckJob(Action<Boolean> i_notifyCompletionDelegate)
        {
            // The log name is built once and reused for both the start entry and the end entry.
            string t_functionName = nameof(CDtModelFacade) + "." + CIwLogger.GetMethodName(nameof(this.addCapabilityCacheCheckJob));
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(t_functionName,
                    "Argument1 = {0}", i_notifyCompletionDelegate);

                // The delegate is passed to BinderSettings unchanged. No resolution or apply step
                // follows, unlike the setting writers.
                BinderSettings.AddCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(t_functionName);
            }
        }

        /// <summary>
        /// 指定したページのページ印刷設定を適用する
        /// </summary>
        /// <param name="i_currentPageIndex">現在のページインデックス</param>
        /// <param name="i_targetPageIndexList">適用先ページインデックスリスト</param>
        /// <param name="i_setAttribute">設定項目</param>
        /// <param name="i_setValue">設定値</param>
        protected void applyPagePrintSettings(
            int i_currentPageIndex, IList<int> i_targetPageIndexList, DtAttribute i_setAttribute, object i_setValue)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(applyPagePrintSettings),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_currentPageIndex, i_targetPageIndexList, i_setAttribute, i_setValue);

                // This overload writes one attribute instead of copying a whole page. A null
                // target list skips the writes but still runs resolve and apply below.
                if (i_targetPageIndexList != null)
                {
                    foreach (int t_pageIndex in i_targetPageIndexList)
                    {
                        if (i_currentPageIndex != t_pageIndex)
                        {
                            // Every target except i_currentPageIndex gets i_setValue for
                            // i_setAttribute, and the current page itself is not changed here. For
                            // current 3 and targets [3, 5, 6], only pages 5 and 6 are written.
                            BinderSettings.SetPageValue(t_pageIndex, i_setAttribute, i_setValue);
                        }
                    }
                }

                BinderSettings.ResolveConflictOnlyChangedSettings();
                BinderSettings.ApplyConflictResolutionResult();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(applyPagePrintSettings));
            }
        }

        #endregion

        #region テンプレート印刷設定

        /// <summary>
        /// テンプレートの設定値をセットする
        /// </summary>
        /// <param name="i_templatePrintSettings">印刷設定テンプレート</param>
        /// <param name="i_isPresetTemplate">プリセットテンプレートかどうか</param>
        /// <param name="i_isAutoPaperOrient">自動紙方向選択を行う印刷設定テンプレートかどうか</param>
        /// <returns>頁指示上限</returns>
        protected bool setPrintTemplate(IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate, bool i_isAutoPaperOrient)
        {
            // Holds the Boolean from ResolveConflictAllSettings. There is no catch, so if any step
            // throws, false is what the end log records before the exception propagates.
            bool t_returnValue = false;
            try
            {
                // Only the type name IDtPrintSettings is logged for the first argument, not the
                // template object itself.
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtModelFacade) + "." + nameof(setPrintTemplate),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    nameof(IDtPrintSettings), i_isPresetTemplate, i_isAutoPaperOrient);

                // The print mode is reset first, then the template is set, then conflicts are
                // resolved over all settings rather than only the changed ones. The method returns
                // that resolution's result.
                BinderSettings.ResetPrintMode();
                BinderSettings.SetPrintTemplate(i_templatePrintSettings, i_isPresetTemplate, i_isAutoPaperOrient);
                t_returnValue = BinderSettings.ResolveConflictAllSettings();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtModelFacade) + "." + nameof(setPrintTemplate),
                        "Return = {0}", t_returnValue);
            }

            return t_returnValue;
        }

        #endregion

        #region 製本印刷設定

        /// <summary>
        /// 印刷様式を取得
        /// </summary>
        /// <returns>印刷様式</returns>
        private DtPrintMode getPrintMode()
        {
            // This and the following getters pass straight through to BinderSettings with no
            // logging or exception handling, so any exception reaches the caller unlogged.
            return BinderSettings.GetPrintMode();
        }

        /// <summary>
        /// 書類印刷設定代替リストを取得
        /// </summary>
        /// <param name="i_key">代替種別</param>
        /// <returns>書類印刷設定代替リスト</returns>
        private IList<CDtAlternativeItem> getDocumentAlternative(DtAlternativeKind i_key)
        {
            return BinderSettings.GetDocumentAlternative(i_key);
        }

        /// <summary>
        /// 製本章印刷設定代替リストを取得
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_key">代替種別</param>
        /// <returns>製本章印刷設定代替リスト</returns>
        private IList<CDtAlternativeItem> getChapterAlternative(
            int i_chapterIndex, DtAlternativeKind i_key)
        {
            return BinderSettings.GetChapterAlternative(i_chapterIndex, i_key);
        }

        /// <summary>
        /// 製本ページ印刷設定代替リストを取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_key">代替種別</param>
        /// <returns>製本ページ印刷設定代替リスト</returns>
        private IList<CDtAlternativeItem> getPageAlternative(
            int i_pageIndex, DtAlternativeKind i_key)
        {
            return BinderSettings.GetPageAlternative(i_pageIndex, i_key);
        }

        /// <summary>
        /// 書類設定値オブジェクト参照から値を取得
        /// </summary>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>設定値オブジェクト</returns>
        private object getDocumentValue(DtAttribute i_attributeKey)
        {
            return BinderSettings.GetDocumentValue(i_attributeKey);
        }

        /// <summary>
        /// 書類設定値オブジェクト参照から値を取得
        /// </summary>
        /// <typeparam name="T">TはValue Type</typeparam>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>設定値オブジェクト</returns>
        private T getDocumentValue<T>(DtAttribute i_attributeKey) where T : struct
        {
            // This is an unboxing cast, so the stored object must be exactly a boxed T. A boxed
            // int read as int works; read as long it throws InvalidCastException, and a null value
            // throws NullReferenceException.
            return (T)getDocumentValue(i_attributeKey);
        }

        /// <summary>
        /// 章設定値オブジェクト参照から値を取得
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>設定値オブジェクト</returns>
        private object getChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            return BinderSettings.GetChapterValue(i_chapterIndex, i_attributeKey);
        }

        /// <summary>
        /// 章設定値オブジェクト参照から値を取得
        /// (章未設定であれば、書類参照)
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>設定値オブジェクト</returns>
        private object getChapterValueWithDocumentValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            Object t_returnValue;
            t_returnValue = getChapterValue(i_chapterIndex, i_attributeKey);
            // A null chapter value is taken to mean the chapter has no setting of its own, so the
            // document value is used instead. A value stored as null cannot be told apart from an
            // unset one.
            if (t_returnValue == null)
            {
                t_returnValue = getDocumentValue(i_attributeKey);
            }
            return t_returnValue;
        }

        /// <summary>
        /// ページ設定値オブジェクト参照から値を取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>設定値オブジェクト</returns>
        private object getPageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            return BinderSettings.GetPageValue(i_pageIndex, i_attributeKey);
        }

        /// <summary>
        /// ページ設定値オブジェクト参照から値を取得
        /// (ページ未設定であれば、書類参照)
        /// </summary>
        /// <param name="i_pageIndex">ストリームページインデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>取得したアイテムのコピー</returns>
        private object getPageValueWithDocumentValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            Object t_returnValue;
            t_returnValue = getPageValue(i_pageIndex, i_attributeKey);
            // This fallback goes from page straight to document and skips the chapter level.
            // getPageValueInheritDocumentValue below consults the page's chapter first.
            if (t_returnValue == null)
            {
                t_returnValue = getDocumentValue(i_attributeKey);
            }
            return t_returnValue;
        }

        /// <summary>
        /// ページ設定値オブジェクト参照から値を取得
        /// (ページ未設定であれば、章参照、章未設定であれば、書類参照)
        /// </summary>
        /// <param name="i_pageIndex">ストリームページインデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>取得したアイテムのコピー</returns>
        private object getPageValueInheritDocumentValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            Object t_returnValue;
            // This is a three-level chain. The page value comes first; if it is null, the chapter
            // holding the page is asked, and that lookup in turn falls back to the document value.
            t_returnValue = GetPageValue(i_pageIndex, i_attributeKey);
            if (t_returnValue == null)
            {
                // The chapter is found from the page index only when the page has no value. Its
                // ChapterIndex feeds the chapter-then-document lookup.
                CDtCompositionPlace t_place = GetPositionFromPageIndex(i_pageIndex);
                t_returnValue = getChapterValueWithDocumentValue(t_place.ChapterIndex, i_attributeKey);
            }
            return t_returnValue;
        }

        /// <summary>
        /// ページ設定値オブジェクト参照から値を取得
        /// (ページ未設定であれば、章参照)
        /// </summary>
        /// <param name="i_pageIndex">ストリームページインデックス</param>
        /// <param name="i_attributeKey">設定項目</param>
        /// <returns>取得したアイテムのコピー</returns>
        private object getPageValueInheritChapterValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            Object t_returnValue;
            // This is a two-level chain with no document fallback. When both the page and its
            // chapter return null, the result is null, so callers must handle null.
            t_returnValue = GetPageValue(i_pageIndex, i_attributeKey);
            if (t_returnValue == null)
            {
                CDtCompositionPlace t_place = GetPositionFromPageIndex(i_pageIndex);
                t_returnValue = GetChapterValue(t_place.ChapterIndex, i_attributeKey);
            }
            return t_returnValue;
        }

        /// <summary>
        /// 使用可能な製本印刷設定のディクショナリを取得
        /// </summary>
        /// <returns>使用可能な製本印刷設定のディクショナリ。製本印刷設定は、Key: DtAttribute Value: Item().Tagを取得できる。</returns>
        private IDictionary<DtAttribute, bool> getUsableDocumentAttributes()
        {
            return BinderSettings.GetUsableDocumentAttributes();
        }

        /// <summary>
        /// 代替の使用可否を確認する
        /// </summary>
        /// <param name="i_alternativeKind">代替の種別</param>
        /// <returns>使用可否</returns>
        private bool isAvailableSetting(DtAlternativeKind i_alternativeKind)
        {
            // The result is true only when the document alternative list for the kind is non-null
            // and has at least one item. A null list and an empty list both count as unavailable.
            bool t_returnValue = false;
            IList<CDtAlternativeItem> t_alternative = getDocumentAlternative(
                i_alternativeKind);
            if (t_alternative != null && 0 < t_alternative.Count)
            {
                t_returnValue = true;
            }
            return t_returnValue;
        }

        /// <summary>
        /// 印刷設定のキャンセル
        /// </summary>
        private void cancelAllPrintSettings()
        {
            // This is a pass-through to BinderSettings with no logging or conflict resolution
            // afterwards.
            BinderSettings.CancelAllPrintSettings();
        }

        #endregion

        #region 基本印刷設定(フォント)

        /// <summary>
        /// フォント名リストを取得
        /// </summary>
        /// <returns>フォント名リスト</returns>
        private ObservableCollection<CDtFontNameItemData> getFontNameAlternative()
        {
            ObservableCollection<CDtFontNameItemData> t_returnValue = null;
            try
            {
                // The document's Font alternatives are mapped to display items. An exception from
                // either the lookup or the mapping is logged and rethrown.
                t_returnValue = makeFontNameAlternative(getDocumentAlternative(
                    DtAlternativeKind.Font));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }

            return t_returnValue;
        }

        /// <summary>
        /// フォント名リストを生成
        /// </summary>
        /// <param name="i_alternative">代替リスト</param>
        /// <returns>フォント名リスト</returns>
        private static ObservableCollection<CDtFontNameItemData> makeFontNameAlternative(
            IList<CDtAlternativeItem> i_alternative)
        {
            // This method is static, so the instance-free stamp font lookup at the end of the file
            // can reuse the same mapping.
            List<CDtFontNameItemData> t_source = new List<CDtFontNameItemData>();

            foreach (CDtAlternativeItem t_item in i_alternative)
            {
                // Each item's ID must be a CDtFontMatchingData. Otherwise the as-cast yields null
                // and reading CurrentCultureFontName on the next lines throws.
                Common.FontManager.CDtFontMatchingData t_fontMatchingData = t_item.ID as Common.FontManager.CDtFontMatchingData;
                CDtFontNameItemData t_fontNameItemData = new CDtFontNameItemData();
                // Both the current-culture name, used as Name, and the invariant-culture name are
                // copied into each item.
                t_fontNameItemData.Name = t_fontMatchingData.CurrentCultureFontName;
                t_fontNameItemData.InvariantCultureFontName = t_fontMatchingData.InvariantCultureFontName;
                t_source.Add(t_fontNameItemData);
            }

            // The order of the alternatives is kept. An empty input gives an empty collection,
            // while a null input throws at the foreach.
            return new ObservableCollection<CDtFontNameItemData>(t_source);
        }

        /// <summary>
        /// フォントサイズリストを取得
        /// </summary>
        /// <returns>フォントサイズリスト</returns>
        private IList<CDtPrintSettingsBasicItemData> getFontSizeAlternative()
        {
            IList<CDtPrintSettingsBasicItemData> t_returnValue = null;
            try
            {
                IList<CDtAlternativeItem> t_alternative = getDocumentAlternative(
                    DtAlternativeKind.FontSize);
                // The raw FontSize alternatives are converted first, and the items are built from
                // the converted list rather than from the raw one.
                IList<IDtAlternativeItem> t_list = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(
                    DtAlternativeKind.FontSize, t_alternative);
                List<CDtPrintSettingsBasicItemData> t_source = new List<CDtPrintSettingsBasicItemData>();

                foreach (IDtAlternativeItem t_item in t_list)
                {
                    CDtPrintSettingsBasicItemData t_printSettingsBasicItemData = new CDtPrintSettingsBasicItemData();
                    // Only Name is carried over from each converted item; its ID is not copied.
                    t_printSettingsBasicItemData.Name = t_item.Name;
                    t_source.Add(t_printSettingsBasicItemData);
                }
                // A new List is returned, so adding to or removing from the result does not affect
                // t_source or the converted list.
                t_returnValue = new List<CDtPrintSettingsBasicItemData>(t_source);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }

            return t_returnValue;
        }

        /// <summary>
        /// フォントカラーリストを取得
        /// </summary>
        /// <returns>フォントカラーリスト</returns>
        private IList<CDtColorItemData> getFontColorAlternative()
        {
            IList<CDtColorItemData> t_returnValue = null;
            try
            {
                IList<CDtAlternativeItem> t_alternative = getDocumentAlternative(
                                    DtAlternativeKind.FontColor);

                t_returnValue = makeFontColorAlternative(t_alternative);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }

            return t_returnValue;
        }

        /// <summary>
        /// フォントカラーリストを生成
        /// </summary>
        /// <param name="i_alternative">代替リスト</param>
        /// <returns>フォントカラーリスト</returns>
        private IList<CDtColorItemData> makeFontColorAlternative(IList<CDtAlternativeItem> i_alternative)
        {
            // The raw alternatives and their converted resource items are walked together. The raw
            // list supplies each Color, and the converted list supplies its display name.
            IList<IDtAlternativeItem> t_list = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(
                DtAlternativeKind.FontColor, i_alternative);
            List<CDtColorItemData> t_source = new List<CDtColorItemData>();

            foreach (CDtAlternativeItem t_item in i_alternative)
            {
                // Each raw ID must be a System.Drawing.Color, or this cast throws. Its ARGB int is
                // the key matched against resource IDs; for example, Color.Red gives -65536 and
                // pairs with a resource item whose ID is the boxed int -65536.
                int t_id = ((System.Drawing.Color)t_item.ID).ToArgb();
                foreach (IDtAlternativeItem t_resourceItem in t_list)
                {
                    // Equals on the boxed ID succeeds only when that ID is an int of the same
                    // value. A colour with no matching resource item is left out of the result,
                    // and the break makes the first match win.
                    if (t_resourceItem.ID.Equals(t_id))
                    {
                        CDtColorItemData t_colorItemData = new CDtColorItemData();
                        // The display name is copied from the resource item, while Color is taken
                        // from the raw alternative rather than rebuilt from the int.
                        t_colorItemData.Name = string.Copy(t_resourceItem.Name);
                        t_colorItemData.Color = ((System.Drawing.Color)t_item.ID);
                        t_source.Add(t_colorItemData);
                        break;
                    }
                }
            }
            // The result is built as an ObservableCollection but returned through IList. Items
            // follow the order of the raw alternatives, not of the converted list.
            return new ObservableCollection<CDtColorItemData>(t_source);
        }
        #endregion

        #region 拡張データアクセスオブジェクトのプロパティ

        /// <summary>
        /// 印刷設定テンプレートアクセスオブジェクトを取得
        /// </summary>
        private CDtExtraPrintTemplateDataAccessObject TemplateDataAccessObject
            => ExtraDataAccessObject.TemplateDataAccessObject;

        #endregion

        #region 製本衝突解決

        /// <summary>
        /// 製本印刷設定衝突解決を非同期で実行する非同期引数オブジェクトを指定して、印刷設定衝突解決を実行します。
        /// 非同期引数オブジェクトから得られるデータを基に、印刷設定衝突解決が実行されます。
        /// </summary>
        /// <param name="i_conflictAsyncArgs">印刷設定衝突解決を非同期で実行する非同期引数オブジェクト</param>
        public void ResolveConflictPrintTemplateAsync(CDtConflictAsyncPrintTemplateArgs i_conflictAsyncArgs)
        {
            // This is a pass-through with no logging. BinderSettings starts the conflict work from
            // the data carried by the args object.
            BinderSettings.ResolveConflictPrintTemplateAsync(i_conflictAsyncArgs);
        }

        #endregion

        #region テンプレート印刷設定

        /// <summary>
        /// 渡された製本印刷設定に対してテンプレートを適用可能かを確認する
        /// </summary>
        /// <param name="i_templatePrintSettings">適用する印刷設定</param>
        /// <param name="i_conflictResult">確認結果</param>
        /// <param name="i_isPresetTemplate">プリセットテンプレート確認フラグ</param>
        /// <returns>OK:true NG:false</returns>
        internal bool CanApplyTemplateSettings(IDtPrintSettings i_templatePrintSettings, CDtPrintSettingsConflictResult i_conflictResult, bool i_isPresetTemplate)
        {
            // This method and GetIgnoreCompareTemplateSettings delegate directly, with no logging
            // or exception handling.
            return TemplateDataAccessObject.CanApplyTemplateSettings(
                i_templatePrintSettings, i_conflictResult, i_isPresetTemplate);
        }

        /// <summary>
        /// 指定した印刷設定の比較対象から除外するテンプレートの設定リストを取得する
        /// </summary>
        /// <param name="i_templatePrintSettings">印刷設定</param>
        /// <param name="i_isPresetTemplate">プレセットテンプレートかどうか</param>
        /// <returns>比較対象から除外するテンプレートの設定リスト</returns>
        internal ReadOnlyCollection<DtAttribute> GetIgnoreCompareTemplateSettings(IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate)
        {
            return TemplateDataAccessObject.GetIgnoreCompareTemplateSettings(i_templatePrintSettings, i_isPresetTemplate);
        }

        /// <summary>
        /// 前回終了時のお気に入りテンプレートリスト順序のキーを返す
        /// </summary>
        /// <returns>前回終了時のお気に入りテンプレートリスト順序</returns>
        internal string GetFavoriteTemplateListHistory()
        {
            // Initialised to string.Empty so the end log has a value even when
            // GetFavoriteListHistory throws.
            string result = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetFavoriteTemplateListHistory));
                result = TemplateDataAccessObject.GetFavoriteListHistory();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetFavoriteTemplateListHistory)
                    , "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// お気に入りテンプレートリストの順序を返す
        /// </summary>
        /// <returns>お気に入りテンプレートリストの順序</returns>
        internal IList<string> GetFavoriteTemplateListOrder()
        {
            // Stays null in the end log if GetFavoriteListOrder throws; otherwise the list from
            // the data access object is returned as is.
            IList<string> result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetFavoriteTemplateListOrder));
                result = TemplateDataAccessObject.GetFavoriteListOrder();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetFavoriteTemplateListOrder)
                    , "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// テンプレート名から、テンプレート情報を取得する
        /// </summary>
        /// <param name="i_fileName">テンプレート名</param>
        /// <param name="i_getItemMode">テンプレート情報取得モード</param>
        /// <returns>テンプレート情報</returns>
        internal CDtPrintTemplate GetTemplateItemFromFileName(string i_fileName, DtGetTemplateItemMode i_getItemMode)
        {
            CDtPrintTemplate result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetTemplateItemFromFileName)
                    , "Argument1 = {0} : Argument2 = {1}", i_fileName, i_getItemMode);
                result = TemplateDataAccessObject.GetItemFromFileName(i_fileName, i_getItemMode);
            }
            finally
            {
                // Only the type name is logged as the return value, not the template that was
                // found.
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetTemplateItemFromFileName)
                    , "Return = {0}", nameof(CDtPrintTemplate));
            }
            return result;
        }

        /// <summary>
        /// ユーザ登録アイコンセットリストを返す
        /// </summary>
        /// <returns>ユーザ登録アイコンセットリスト</returns>
        internal ReadOnlyCollection<CDtPrintTemplateIconSet> GetUserTemplateIconSets()
        {
            // Direct pass-through with no logging, unlike the other template list getters around
            // it.
            return TemplateDataAccessObject.GetUserIconSets();
        }

        /// <summary>
        /// お気に入りテンプレートリストの順序を更新する
        /// </summary>
        /// <param name="i_orderList">全テンプレートの順序リスト(left:小さい方が左) 上から左詰めで3列並ぶ。</param>
        internal void UpdateFavoriteTemplateListOrder(IList<string> i_orderList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(UpdateFavoriteTemplateListOrder),
                    "Argument1 = {0}", i_orderList);
                // The order list is passed through unchanged. Entry and exit are logged, but
                // exceptions are not caught or logged here.
                TemplateDataAccessObject.UpdateFavoriteListOrder(i_orderList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(UpdateFavoriteTemplateListOrder));
            }
        }

        /// <summary>
        /// 印刷設定テンプレートを作成する
        /// </summary>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_iconSet">テンプレートのアイコン</param>
        /// <param name="i_isAutoPaperOrient">自動紙方向選択を行うかどうか</param>
        /// <param name="i_printSettings">登録する印刷設定</param>
        /// <param name="i_settingString">登録する印刷設定値の表示用文字列</param>
        /// <returns>作成した印刷設定テンプレート</returns>
        internal CDtPrintTemplate CreateTemplate(string i_templateName, CDtPrintTemplateIconSet i_iconSet,
            bool i_isAutoPaperOrient, SortedList<int, object> i_printSettings, IList<CDtSettingString> i_settingString)
        {
            // Stays null in the end log if Create throws. All five arguments are handed to Create
            // in the same order.
            CDtPrintTemplate result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(CreateTemplate),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_templateName, i_iconSet, i_isAutoPaperOrient, i_printSettings, i_settingString);
                // ユーザ登録印刷設定テンプレート作成
                result = TemplateDataAccessObject.Create(i_templateName, i_iconSet,
                    i_isAutoPaperOrient, i_printSettings, i_settingString);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(CreateTemplate),
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 印刷設定テンプレートを登録する
        /// </summary>
        /// <param name="i_printTemplate">印刷設定テンプレート</param>
        /// <returns>ディレクトリパス</returns>
        internal string RegistTemplate(CDtPrintTemplate i_printTemplate)
        {
            string result = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(RegistTemplate), "Argument1 = {0}", i_printTemplate);
                // Returns the string from Regist. If Regist throws, string.Empty is what the end
                // log records before the exception propagates.
                result = TemplateDataAccessObject.Regist(i_printTemplate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(RegistTemplate), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 最大ガジェット数を超えたお気に入りの印刷設定テンプレートがあるかどうか
        /// </summary>
        /// <returns>超えたお気に入りの印刷設定テンプレートが存在する場合はTrue、それ以外はFalseを返す</returns>
        internal bool IsOverMaxGadgetPrintTemplateListItem()
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(IsOverMaxGadgetPrintTemplateListItem));
                ReadOnlyCollection<CDtPrintTemplate> templateItems = TemplateDataAccessObject.GetFavoriteList(
                    DtGetTemplateItemMode.Full);
                // The favourite count must be strictly greater than the maximum. With a maximum of
                // 9, nine favourites return false and ten return true. A null favourite list
                // returns false. DtGetTemplateItemMode.Full is used for the count.
                if (templateItems != null
                    && TemplateDataAccessObject.GetMaxGadgetItemCount() < templateItems.Count)
                {
                    result = true;
                }
            }
            finally
            {
                // The end log records the Boolean; if loading the list or reading the maximum
                // throws, false is logged before the exception propagates.
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(IsOverMaxGadgetPrintTemplateListItem),
                    "Return = {0}", result);
            }
            return result;
        }

        #endregion

        #region スタンプ

        /// <summary>
        /// 拡張データ取得アクセスオブジェクト(印刷設定スタンプ)を取得
        /// </summary>
        private CDtExtraPrintStampDataAccessObject StampDataAccessObject
            => ExtraDataAccessObject.StampDataAccessObject;

        /// <summary>
        /// スタンプ記載文字列リストを取得する
        /// </summary>
        /// <returns>スタンプ記載文字列リスト</returns>
        internal static ObservableCollection<CDtFontNameItemData> GetStampFontNameAlternative()
        {
            // Static because both makeFontNameAlternative and GetStampFontAlternative are static,
            // so no facade instance is needed. Stamp fonts go through the same mapping, and the
            // same CDtFontMatchingData requirement, as document fonts.
            return makeFontNameAlternative(CDtExtraPrintStampDataAccessObject.GetStampFontAlternative());
        }

        /// <summary>
        /// スタンプ記載文字列カラーリストを取得する
        /// </summary>
        /// <returns>スタンプ記載文字列カラーリスト</returns>
        internal IList<CDtColorItemData> GetStampFontColorAlternative()
        {
            // This is an instance method because makeFontColorAlternative is one. Stamp colours
            // use the same ARGB matching as document colours, so stamp colours without a matching
            // resource item are dropped.
            IList<CDtAlternativeItem> t_alternative = CDtExtraPrintStampDataAccessObject.GetStampFontColorAlternative();
            return this.makeFontColorAlternative(t_alternative);
        }

        #endregion
    }
}
