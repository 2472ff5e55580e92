/*
 * Resolves conflicts between print settings at the document, chapter and page levels, and also
 * exposes a static printer cache. The constructor stores the default settings. InitializeSettings
 * stores the device, paper mode, print mode and cancel token, and it must run before any resolve
 * call. Five resolvers are created lazily and all share these fields. Each public resolve method
 * wraps its inputs in a CDtStructureSet, runs the resolvers one level at a time, merges their
 * output into one CDtConflictResultSet and writes the changes back through ApplyPrintSettings,
 * checking for cancellation between steps. The static members forward to
 * CDtPrinterCacheFileManager and deserialize stored results through a binder that limits which
 * types can be loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.PrinterCacheManager;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 印刷設定のコンフリクト解消処理です。
    /// </summary>
    public class CDtResolveConflictAccessor
    {
        private const String LOG_CLASS_NAME = "CDtResolveConflictAccessor";

        /// <summary>
        /// ドキュメント解消処理
        /// </summary>
        private CDtResolveConflictDocument m_resolveConflictDocument;

        /// <summary>
        /// ドキュメント解消処理
        /// </summary>
        private CDtResolveConflictDocument ConflictDocument
        {
            get
            {
                // The resolver is built on first use, not in the constructor, so it receives
                // m_device, the defaults and m_unmaskAttributes as they stand at that moment. A
                // later InitializeSettings call updates the accessor's fields but does not reach a
                // resolver that already exists.
                if (this.m_resolveConflictDocument == null)
                {
                    // The document resolver takes the same four constructor arguments as the other
                    // resolvers. Only the per-run values (modes, structures, token) are passed
                    // later, through InitializeResolveConflict.
                    this.m_resolveConflictDocument = new CDtResolveConflictDocument(this.m_defaultPrintSettings, this.m_defaultSettings, this.m_device, this.m_unmaskAttributes);
                }
                return this.m_resolveConflictDocument;
            }
        }

        /// <summary>
        /// チャプター解消処理
        /// </summary>
        private CDtResolveConflictChapter m_resolveConflictChapter;

        /// <summary>
        /// チャプター解消処理
        /// </summary>
        private CDtResolveConflictChapter ConflictChapter
        {
            get
            {
                // This uses the same lazy pattern as ConflictDocument. Whichever call touches this
                // property first fixes the resolver's constructor arguments for the life of this
                // accessor.
                if (this.m_resolveConflictChapter == null)
                {
                    // The chapter resolver is used by the passes over all chapters, both in
                    // ResolveConflictAllSettings and in the pass that pushes document changes down
                    // to chapters.
                    this.m_resolveConflictChapter = new CDtResolveConflictChapter(this.m_defaultPrintSettings, this.m_defaultSettings, this.m_device, this.m_unmaskAttributes);
                }
                return this.m_resolveConflictChapter;
            }
        }

        /// <summary>
        /// チャプター内解消処理
        /// </summary>
        private CDtResolveConflictInChapter m_resolveConflictInChapter;

        /// <summary>
        /// チャプター内解消処理
        /// </summary>
        private CDtResolveConflictInChapter ConflictInChapter
        {
            get
            {
                // The in-chapter resolver is separate from ConflictChapter. Only the
                // single-chapter change method and GetUsableChapterAttributes use it.
                if (this.m_resolveConflictInChapter == null)
                {
                    // Like the others, it is constructed once with whatever device is set at first
                    // access.
                    this.m_resolveConflictInChapter = new CDtResolveConflictInChapter(this.m_defaultPrintSettings, this.m_defaultSettings, this.m_device, this.m_unmaskAttributes);
                }
                return this.m_resolveConflictInChapter;
            }
        }

        /// <summary>
        /// ページ解消処理
        /// </summary>
        private CDtResolveConflictPage m_resolveConflictPage;

        /// <summary>
        /// ページ解消処理
        /// </summary>
        private CDtResolveConflictPage ConflictPage
        {
            get
            {
                // The page resolver serves the passes over all pages. The single-page methods use
                // ConflictInPage instead.
                if (this.m_resolveConflictPage == null)
                {
                    this.m_resolveConflictPage = new CDtResolveConflictPage(this.m_defaultPrintSettings, this.m_defaultSettings, this.m_device, this.m_unmaskAttributes);
                }
                return this.m_resolveConflictPage;
            }
        }

        /// <summary>
        /// ページ内解消処理
        /// </summary>
        private CDtResolveConflictInPage m_resolveConflictInPage;

        /// <summary>
        /// ページ内解消処理
        /// </summary>
        private CDtResolveConflictInPage ConflictInPage
        {
            get
            {
                // The in-page resolver is created lazily and is used only by
                // ResolveConflictInPageOnlyChangedSettings and GetUsablePageAttributes.
                if (this.m_resolveConflictInPage == null)
                {
                    this.m_resolveConflictInPage = new CDtResolveConflictInPage(this.m_defaultPrintSettings, this.m_defaultSettings, this.m_device, this.m_unmaskAttributes);
                }
                return this.m_resolveConflictInPage;
            }
        }

        /// <summary>
        /// 文書印刷属性を表示する表示種別情報
        /// </summary>
        private DtCustomUnmaskAttributes m_unmaskAttributes;

        /// <summary>
        /// 初期設定値印刷設定情報
        /// </summary>
        private CDtPrintSettings m_defaultPrintSettings = null;

        /// <summary>
        /// 初期設定値
        /// </summary>
        private CDtDefaultSettings m_defaultSettings = null;

        /// <summary>
        /// プリンタデバイス
        /// </summary>
        private CDtDevice m_device = null;

        /// <summary>
        /// 印刷モード
        /// </summary>
        private DtPrintMode m_printMode = DtPrintMode.None;

        /// <summary>
        /// 用紙印刷モード
        /// </summary>
        private DtCustomPaperMode m_customPaperMode = DtCustomPaperMode.NotUse;

        /// <summary>
        /// 現在のタスクをキャンセルできるかどうかの有無を表します。
        /// </summary>
        private CancellationToken m_cancelToken = CancellationToken.None;
        
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_defaultPrintSettings">アプリケーションで保持する初期設定値の印刷設定情報</param>
        /// <param name="i_defaultSettings">初期設定値</param>
        /// <param name="i_unmaskAttributes">文書印刷属性を表示する表示種別情報</param>
        public CDtResolveConflictAccessor(CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, DtCustomUnmaskAttributes i_unmaskAttributes)
        {
            // Nullチェック
            if (null == i_defaultPrintSettings)
            {
                // Both default arguments are required. i_unmaskAttributes is stored as given, with
                // no check.
                throw new ArgumentNullException("i_defaultPrintSettings");
            }

            // Nullチェック
            if (null == i_defaultSettings)
            {
                throw new ArgumentNullException("i_defaultSettings");
            }

            // Only the defaults are set here. m_device stays null and m_printMode stays None until
            // InitializeSettings runs. Any resolver created before then is built with a null
            // device, and the OutputPrint branch of ResolveConflictAllSettings calls a method on
            // m_device.
            m_defaultPrintSettings = i_defaultPrintSettings;
            m_defaultSettings = i_defaultSettings;
            m_unmaskAttributes = i_unmaskAttributes;
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_customPaperMode">用紙印刷モード</param>
        /// <param name="i_device">プリンタデバイス情報</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <param name="i_cancelToken">現在のタスクをキャンセルできるかどうかの有無を表します。</param>
        [CLSCompliant(false)]
        public void InitializeSettings(
            CDtDevice i_device, 
            DtCustomPaperMode i_customPaperMode, DtPrintMode i_printMode, 
            CancellationToken i_cancelToken)
        {
            //Nullチェック
            if (i_device == null)
            {
                // The device is the only argument that is checked. The two modes and the token are
                // stored as given.
                throw new ArgumentNullException("i_device");
            }

            // This replaces the accessor's device for later direct use, such as
            // UpdateOutputPaperAlternative. Resolvers that already exist keep the device they were
            // built with.
            m_device = i_device;
            m_customPaperMode = i_customPaperMode;
            m_printMode = i_printMode;
            // Every resolve step polls this token through throwExceptionIfCancelTokenOn, and the
            // token is also passed to each resolver's InitializeResolveConflict. One token
            // therefore covers both layers.
            m_cancelToken = i_cancelToken;
        }

        /// <summary>
        /// すべての構造を走査し、印刷設定情報間のすべてのコンフリクトを解消します。
        /// </summary>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_documentStructure">ドキュメント構造情報</param>
        /// <param name="i_chapterStructures">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <param name="i_pageStructures">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <returns>コンフリクト</returns>
        /// <exception cref="System.ArgumentException">引数がアプリケーションで許可される最大値を超えています。</exception>
        /// <exception cref="System.ArgumentNullException">引数NullまたはEmpty</exception>
        public CDtConflictResultSet ResolveConflictAllSettings(
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure, IDictionary<Int32, CDtStructure> i_chapterStructures, IDictionary<Int32, CDtStructure> i_pageStructures)
        {
            // The result set is created before the try so that one instance collects the document,
            // chapter and page results. It reaches the caller only when no exception escapes.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // [IN]ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.ResolveConflictAllSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_conflictMode, "CDtStructure", "IDictionary<Int32, CDtStructure>", "IDictionary<Int32, CDtStructure>");
                
                // Nullチェック
                if (null == i_documentStructure) { throw new ArgumentNullException("i_documentStructure"); }
                // All three structure arguments must be non-null. Empty dictionaries are accepted,
                // and in that case the chapter and page loops below simply do not run.
                if (null == i_chapterStructures) { throw new ArgumentNullException("i_chapterStructures"); }
                if (null == i_pageStructures) { throw new ArgumentNullException("i_pageStructures"); }

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // 構造情報セット作成
                CDtStructureSet structureSet = null;
                // Every later read, and every ApplyPrintSettings write-back, goes through this set
                // rather than through the raw arguments.
                structureSet = new CDtStructureSet(
                    i_documentStructure,
                    i_chapterStructures,
                    i_pageStructures);
                
                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // ---------------------------
                // 出力用紙選択仕様
                // ---------------------------
                if (i_conflictMode == DtConflictMode.OutputPrint)                    
                {
                    // In OutputPrint mode the device first refreshes its output-paper alternative.
                    m_device.UpdateOutputPaperAlternative();
                    // An entry for PaperSize with IsChangedAlternative set is merged into the
                    // document result before any resolver runs. This happens on every OutputPrint
                    // call, whatever the document resolver later reports.
                    CDtConflictResultSet.CDtAttributeConflictResult output = new CDtConflictResultSet.CDtAttributeConflictResult();
                    output.AttributeID = DtAttribute.PaperSize;
                    output.IsChangedAlternative = true;
                    conflictResult.Document.Merge(output);
                }

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // ---------------------------
                // 各階層設定
                // ---------------------------
                CDtConflictResultSet.CDtPrintSettingsConflictResult documentSettingConflictResult = null;

                // ドキュメントの初期化処理
                ConflictDocument.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, structureSet.GetDocumentStructure(), m_cancelToken);

                // コンフリクト解消処理
                documentSettingConflictResult = ConflictDocument.ResolveConflictAllSettings();

                // ドキュメントの解放処理
                ConflictDocument.InitializeFinished();
                
                // コンフリクト処理結果を取得する。
                conflictResult.Document.Merge(documentSettingConflictResult);

                // コンフリクト解消で行う属性値へ結果を反映させる。
                structureSet.ApplyPrintSettings(conflictResult);

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // チャプター全走査
                IDictionary<int, CDtConflictResultSet.CDtPrintSettingsConflictResult> chapterSettingConflictResult = null;
                // By this point the document level has been initialized, resolved, finished,
                // merged, and applied to the structure set. The chapters below are read from that
                // same set. This dictionary receives an entry only for the chapters that actually
                // go through the resolver.
                chapterSettingConflictResult = new Dictionary<int, CDtConflictResultSet.CDtPrintSettingsConflictResult>();

                // The document structure is read from the set after the first ApplyPrintSettings,
                // and it is passed to every chapter's initialization.
                CDtStructure documentStructure = structureSet.GetDocumentStructure();
                // Chapters are processed in the order of the set's index collection.
                ICollection<int> chapterIndexs = structureSet.GetChapterIndexList();

                // The single ConflictChapter instance is reused across chapters. Each chapter gets
                // its own InitializeResolveConflict before resolving and its own
                // InitializeFinished after.
                foreach (int index in chapterIndexs)
                {
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // A chapter whose ChangedBeforePrintSettings is null or has zero attributes is
                    // skipped and gets no key. For example, with indices 0, 1 and 2, where chapter
                    // 1 has no attributes, Chapters ends up with keys 0 and 2 only.
                    CDtStructure chapterStructure = structureSet.GetChapterStructure(index);

                    // チャプター印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if ((null == chapterStructure.ChangedBeforePrintSettings) || (0 == chapterStructure.ChangedBeforePrintSettings.GetAttributeCount()))
                    {
                        continue;
                    }

                    // チャプターの初期化処理
                    ConflictChapter.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, chapterStructure, m_cancelToken);

                    // コンフリクト解消処理
                    CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = null;
                    // The result is stored under the chapter's index whether or not it reports a
                    // conflict. This differs from the changed-settings passes, which keep only
                    // results marked IsConflict.
                    chapterResult = ConflictChapter.ResolveConflictAllSettings();

                    // チャプターの解放処理
                    ConflictChapter.InitializeFinished();

                    // コンフリクト処理結果を取得する。
                    chapterSettingConflictResult.Add(index, chapterResult);
                }
                // The dictionary is assigned, not merged, so any Chapters content already in
                // conflictResult is replaced.
                conflictResult.Chapters = chapterSettingConflictResult;

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // コンフリクト解消で行う属性値へ結果を反映させる。
                structureSet.ApplyPrintSettings(conflictResult);

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // ページ全走査
                IDictionary<int, CDtConflictResultSet.CDtPrintSettingsConflictResult> pageSettingConflictResult = null;
                // The chapter results were written back to the structure set just before this. The
                // pages then follow the same skip, initialize, resolve and finish pattern as the
                // chapters.
                pageSettingConflictResult = new Dictionary<int, CDtConflictResultSet.CDtPrintSettingsConflictResult>();

                // The document structure is read again from the set, after the chapter-level
                // ApplyPrintSettings.
                CDtStructure documentStructure2 = structureSet.GetDocumentStructure();
                ICollection<int> pageIndexs = structureSet.GetPageIndexList();

                // Page results are stored for the caller but are not applied back to the set after
                // this loop.
                foreach (int index in pageIndexs)
                {
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // A page with null or zero-attribute ChangedBeforePrintSettings is skipped by
                    // the check below and gets no key in Pages.
                    CDtStructure pageStructure = structureSet.GetPageStructure(index);

                    // ページ印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if ((null == pageStructure.ChangedBeforePrintSettings) || (0 == pageStructure.ChangedBeforePrintSettings.GetAttributeCount()))
                    {
                        continue;
                    }

                    // ページの初期化処理
                    ConflictPage.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure2, pageStructure, m_cancelToken);

                    // コンフリクト解消処理
                    CDtConflictResultSet.CDtPrintSettingsConflictResult pageResult = null;
                    // The page resolver is initialized with both the document structure and this
                    // page's structure, so each page is resolved against the document values.
                    pageResult = ConflictPage.ResolveConflictAllSettings();

                    // ページの解放処理
                    ConflictPage.InitializeFinished();

                    // コンフリクト処理結果を取得する。
                    pageSettingConflictResult.Add(index, pageResult);
                }
                // Like Chapters, Pages is replaced as a whole rather than merged.
                conflictResult.Pages = pageSettingConflictResult;
            }
            catch (CDtCancelConflictException)
            {
                // ユーザによるキャンセル例外はそのまま投げる
                throw;
            }
            catch (System.Exception)
            {
                // Any failure other than cancellation logs all four arguments and is rethrown
                // unchanged. Cancellation is rethrown by the clause above without this error log.
                // In both cases the finally block still writes the end log.
                CDtDefines.LOGGER.LogError("Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_conflictMode, i_documentStructure, i_chapterStructures, i_pageStructures);
                throw;
            }
            finally
            {
                // [OUT]ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.ResolveConflictAllSettings",
                    "Return = {0}",
                    "CDtConflictResultSet");
            }

            // This is reached only on success. The result holds document entries plus one entry
            // per processed chapter and page.
            return conflictResult;
        }

        /// <summary>
        /// ドキュメント直下の構造を走査し、印刷設定情報を含む印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_changedValues">ユーザーが変更した設定</param>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_documentStructure">ドキュメント構造情報</param>
        /// <param name="i_chapterStructures">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <param name="i_pageStructures">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <returns>コンフリクト</returns>
        /// <exception cref="System.ArgumentException">引数がアプリケーションで許可される最大値を超えています。</exception>
        public CDtConflictResultSet ResolveConflictInDocumentOnlyChangedSettings(
            IList<CDtBeforeAfterAttributeValue> i_changedValues,
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure, IDictionary<Int32, CDtStructure> i_chapterStructures, IDictionary<Int32, CDtStructure> i_pageStructures)
        {
            // An empty result set is returned when there is nothing to resolve.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // [IN]ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.ResolveConflictInDocumentOnlyChangedSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_changedValues, i_conflictMode, "CDtStructure", "IDictionary<Int32, CDtStructure>", "IDictionary<Int32, CDtStructure>");

                // Nullチェック
                if (null == i_changedValues) { throw new ArgumentNullException("i_changedValues"); }
                // All four reference arguments must be non-null. An empty i_changedValues passes
                // the checks and is handled by the Count test below.
                if (null == i_documentStructure) { throw new ArgumentNullException("i_documentStructure"); }
                if (null == i_chapterStructures) { throw new ArgumentNullException("i_chapterStructures"); }
                if (null == i_pageStructures) { throw new ArgumentNullException("i_pageStructures"); }

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // An empty change list skips all the work and returns the empty set created above.
                // No structure set is built and no resolver is touched.
                if (0 < i_changedValues.Count)
                {
                    // 構造情報セット作成
                    CDtStructureSet structureSet = null;
                    // The set holds every chapter and page, so the document change can be pushed
                    // down to all of them.
                    structureSet = new CDtStructureSet(
                        i_documentStructure,
                        i_chapterStructures,
                        i_pageStructures);

                    // ドキュメント解消処理
                    CDtConflictResultSet documentResult = null;
                    // The document level goes first. Each changed attribute is resolved in
                    // AttributeID order, and then the document's valid values are updated once.
                    documentResult = resolveConflictInDocumentOnlyChangedSettings(i_conflictMode, i_changedValues, structureSet);
                    
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // ドキュメント解消結果登録
                    conflictResult.Merge(documentResult);

                    // コンフリクト処理結果を取得する。
                    structureSet.ApplyPrintSettings(conflictResult);

                    // Entries in the resolved document that carry an AfterValue become the change
                    // list pushed down to chapters and pages. Entries with a null AfterValue are
                    // left out. For example, if the document result holds PaperSize with an
                    // AfterValue and another attribute whose AfterValue is null, only PaperSize is
                    // pushed down.
                    IOrderedEnumerable<CDtBeforeAfterAttributeValue> documentChangedValues = null;
                    List<CDtBeforeAfterAttributeValue> values = new List<CDtBeforeAfterAttributeValue>();

                    // This is read after Merge and ApplyPrintSettings, so it covers both the
                    // user's changes and any attributes the document resolver changed as a
                    // consequence.
                    foreach (CDtConflictResultSet.CDtAttributeConflictResult attributeConflictResult in conflictResult.Document.ConflictResultSet)
                    {
                        // キャンセルチェック
                        throwExceptionIfCancelTokenOn();

                        if (attributeConflictResult.AfterValue != null)
                        {
                            // A new before/after pair is built from each entry, so later levels
                            // work from the resolved values rather than from the user's original
                            // list.
                            values.Add(new CDtBeforeAfterAttributeValue(attributeConflictResult.AttributeID, attributeConflictResult.BeforeValue, attributeConflictResult.AfterValue));
                        }
                    }

                    // OrderBy is deferred. Count() enumerates the sorted sequence once, and each
                    // chapter or page loop sorts values again when it iterates. values is not
                    // modified after this point, so every pass sees the same order.
                    documentChangedValues = values.OrderBy(element => element.AttributeID);
                    // When the document produced no change with an AfterValue, chapters and pages
                    // are left untouched and only the document result is returned.
                    if (0 < documentChangedValues.Count())
                    {
                        // チャプター解消処理
                        CDtConflictResultSet chapterResult = null;
                        // Chapters are resolved before pages, and each helper returns its own set,
                        // which is merged in. Unlike ResolveConflictAllSettings, no
                        // ApplyPrintSettings runs after these two merges.
                        chapterResult = resolveConflictChapterFromDocumentOnlyChangedSettings(i_conflictMode, documentChangedValues, structureSet);

                        // キャンセルチェック
                        throwExceptionIfCancelTokenOn();

                        // チャプター解消結果登録
                        conflictResult.Merge(chapterResult);

                        // ページ解消処理
                        CDtConflictResultSet pageResult = null;
                        // The pages receive the same document change list as the chapters, not the
                        // chapter results.
                        pageResult = resolveConflictPageFromDocumentOnlyChangedSettings(i_conflictMode, documentChangedValues, structureSet);

                        // キャンセルチェック
                        throwExceptionIfCancelTokenOn();

                        // ページ解消結果登録
                        conflictResult.Merge(pageResult);
                    }
                }
            }
            catch (CDtCancelConflictException)
            {
                // ユーザによるキャンセル例外はそのまま投げる
                throw;
            }
            catch (System.Exception)
            {
                // Non-cancellation failures log all five arguments and are rethrown unchanged.
                CDtDefines.LOGGER.LogError("Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_changedValues, i_conflictMode, i_documentStructure, i_chapterStructures, i_pageStructures);
                throw;
            }
            finally
            {
                // [OUT]ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.ResolveConflictInDocumentOnlyChangedSettings",
                    "Return = {0}",
                    "CDtConflictResultSet");
            }

            // The returned set combines the document entries with any conflicting chapter and page
            // entries keyed by index.
            return conflictResult;
        }

        /// <summary>
        /// ドキュメント直下の構造を走査し、印刷設定情報を含む印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_changedValues">変化した属性リスト</param>
        /// <param name="i_structureSet">構造情報</param>
        /// <returns>コンフリクト</returns>
        private CDtConflictResultSet resolveConflictInDocumentOnlyChangedSettings(DtConflictMode i_conflictMode, IList<CDtBeforeAfterAttributeValue> i_changedValues, CDtStructureSet i_structureSet)
        {
            // Only the document resolver is used here. The caller builds the structure set and
            // merges the returned set.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // The document structure comes from the set so that it matches what the caller
                // will later apply.
                CDtStructure documentStructure = i_structureSet.GetDocumentStructure();
                
                // ドキュメントの初期化処理
                ConflictDocument.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, m_cancelToken);

                IOrderedEnumerable<CDtBeforeAfterAttributeValue> changedValues = null;
                // Sorting by AttributeID fixes the order in which changes reach the resolver,
                // whatever order the caller's list is in.
                changedValues = i_changedValues.OrderBy(element => element.AttributeID);

                foreach (CDtBeforeAfterAttributeValue after in changedValues)
                {
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // コンフリクト解消処理
                    CDtConflictResultSet.CDtPrintSettingsConflictResult documentSettingConflictResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
                    
                    // An entry for the attribute itself is always merged, even when nothing
                    // changed. BeforeValue and AfterValue are copied only when
                    // AttributeValueEquals reports a difference. An unchanged attribute therefore
                    // adds an entry with its values left as constructed.
                    CDtConflictResultSet.CDtAttributeConflictResult changed = new CDtConflictResultSet.CDtAttributeConflictResult();
                    changed.AttributeID = after.AttributeID;
                    
                    // The comparison is done by CDtPrintSettingsUtility rather than by reference,
                    // so two separately built but equal values count as unchanged.
                    bool isEquals = CDtPrintSettingsUtility.AttributeValueEquals(after.BeforeValue, after.AfterValue);
                    if (false == isEquals)
                    {
                        // 変更された場合は、現在値と変更値をセットする
                        changed.BeforeValue = after.BeforeValue;
                        changed.AfterValue = after.AfterValue;
                    }
                    // The user's entry is merged first, so the resolver's follow-on changes from
                    // the next call are merged on top of it.
                    documentSettingConflictResult.Merge(changed);

                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    CDtConflictResultSet.CDtPrintSettingsConflictResult documentChanged = null;
                    // The resolver's consequences for this one change, meaning other attributes it
                    // adjusts, are merged into the same per-change result. That result is then
                    // merged into the document result.
                    documentChanged = ConflictDocument.ResolveConflictOnlyChangedSettings(after);

                    // コンフリクト処理結果を取得する。
                    documentSettingConflictResult.Merge(documentChanged);

                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // コンフリクト結果登録
                    conflictResult.Document.Merge(documentSettingConflictResult);
                }

                // 有効値更新
                CDtConflictResultSet.CDtPrintSettingsConflictResult documentUpdate = null;
                // After all changes are processed, UpdateAttributeValues runs once and its result
                // is merged too. It sits between the last change and InitializeFinished.
                documentUpdate = ConflictDocument.UpdateAttributeValues();

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // 有効値更新結果登録
                conflictResult.Document.Merge(documentUpdate);

                // ドキュメントの解放処理
                ConflictDocument.InitializeFinished();
            }
            finally
            {
                // 何もしない
            }
            // The finally block has no body, so any exception, including cancellation, reaches the
            // public caller, which logs it and rethrows it.
            return conflictResult;
        }

        /// <summary>
        /// ドキュメント直下の構造を走査し、印刷設定情報を含む印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_documentChangedValues">変化した属性リスト</param>
        /// <param name="i_structureSet">構造情報</param>
        /// <returns>コンフリクト</returns>
        private CDtConflictResultSet resolveConflictChapterFromDocumentOnlyChangedSettings(DtConflictMode i_conflictMode, IOrderedEnumerable<CDtBeforeAfterAttributeValue> i_documentChangedValues, CDtStructureSet i_structureSet)
        {
            // Chapter results are collected per index in this set's Chapters dictionary. Only
            // chapters with something that conflicts get a key.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                CDtStructure documentStructure = i_structureSet.GetDocumentStructure();
                // The chapter indexes come from the set the caller built. That set has already had
                // the document values applied.
                ICollection<int> chapterIndexs = i_structureSet.GetChapterIndexList();

                foreach (int index in chapterIndexs)
                {
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // Chapters with null or zero-attribute ChangedBeforePrintSettings are skipped
                    // before any resolver call, the same rule used by ResolveConflictAllSettings.
                    CDtStructure chapterStructure = i_structureSet.GetChapterStructure(index);

                    // チャプター印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if ((null == chapterStructure.ChangedBeforePrintSettings) || (0 == chapterStructure.ChangedBeforePrintSettings.GetAttributeCount()))
                    {
                        continue;
                    }
                    
                    // チャプターの初期化処理
                    ConflictChapter.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, chapterStructure, m_cancelToken);

                    // Every pushed-down document change is fed to this chapter in AttributeID
                    // order, between one initialization and one finish.
                    foreach (CDtBeforeAfterAttributeValue after in i_documentChangedValues)
                    {
                        // キャンセルチェック
                        throwExceptionIfCancelTokenOn();

                        // コンフリクト解消処理
                        CDtConflictResultSet.CDtPrintSettingsConflictResult chapterChanged = null;
                        // The chapter resolver receives the document-level before/after pair, not
                        // a chapter-level value.
                        chapterChanged = ConflictChapter.ResolveConflictOnlyChangedSettings(after);

                        // Only results marked IsConflict are kept. The first one creates the
                        // chapter's key and later ones merge into it. For example, if there are
                        // two document changes and only the second conflicts, this chapter gets
                        // one entry holding the second result.
                        if (chapterChanged.IsConflict)
                        {
                            // コンフリクト結果登録
                            if (conflictResult.Chapters.ContainsKey(index))
                            {
                                conflictResult.Chapters[index].Merge(chapterChanged);
                            }
                            else
                            {
                                conflictResult.Chapters.Add(index, chapterChanged);
                            }
                        }
                    }

                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // 有効値更新
                    CDtConflictResultSet.CDtPrintSettingsConflictResult chapterUpdate = null;
                    // UpdateAttributeValues runs for every processed chapter, even if no change
                    // conflicted. Its result is recorded under the same rule of adding the key or
                    // merging into it, and only when it reports a conflict.
                    chapterUpdate = ConflictChapter.UpdateAttributeValues();
                    if (chapterUpdate.IsConflict)
                    {
                        // 有効値更新結果登録
                        if (conflictResult.Chapters.ContainsKey(index))
                        {
                            conflictResult.Chapters[index].Merge(chapterUpdate);
                        }
                        else
                        {
                            conflictResult.Chapters.Add(index, chapterUpdate);
                        }
                    }

                    // チャプターの解放処理
                    ConflictChapter.InitializeFinished();
                }
            }
            finally
            {
                // 何もしない
            }
            // The result may be empty if no chapter reported a conflict. The caller merges it
            // either way.
            return conflictResult;
        }

        /// <summary>
        /// ドキュメント直下の構造を走査し、印刷設定情報を含む印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_documentChangedValues">変化した属性リスト</param>
        /// <param name="i_structureSet">構造情報</param>
        /// <returns>コンフリクト</returns>
        private CDtConflictResultSet resolveConflictPageFromDocumentOnlyChangedSettings(DtConflictMode i_conflictMode, IOrderedEnumerable<CDtBeforeAfterAttributeValue> i_documentChangedValues, CDtStructureSet i_structureSet)
        {
            // This mirrors the chapter pass but keys results by page index in Pages and uses
            // ConflictPage.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                CDtStructure documentStructure = i_structureSet.GetDocumentStructure();
                // Pages are processed in the order of the set's page index collection.
                ICollection<int> pageIndexs = i_structureSet.GetPageIndexList();

                foreach (int index in pageIndexs)
                {
                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // Pages with null or zero-attribute ChangedBeforePrintSettings are skipped and
                    // get no key.
                    CDtStructure pageStructure = i_structureSet.GetPageStructure(index);

                    // ページ印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if ((null == pageStructure.ChangedBeforePrintSettings) || (0 == pageStructure.ChangedBeforePrintSettings.GetAttributeCount()))
                    {
                        continue;
                    }

                    // ページの初期化処理
                    ConflictPage.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, pageStructure, m_cancelToken);

                    // The same sorted document change list used for chapters is fed to each page.
                    foreach (CDtBeforeAfterAttributeValue after in i_documentChangedValues)
                    {
                        // キャンセルチェック
                        throwExceptionIfCancelTokenOn();

                        // コンフリクト解消処理
                        CDtConflictResultSet.CDtPrintSettingsConflictResult pageChanged = null;
                        pageChanged = ConflictPage.ResolveConflictOnlyChangedSettings(after);

                        // Only conflicting results are stored. The first creates the page's key
                        // and later ones are merged into it.
                        if (pageChanged.IsConflict)
                        {
                            // コンフリクト結果登録
                            if (conflictResult.Pages.ContainsKey(index))
                            {
                                conflictResult.Pages[index].Merge(pageChanged);
                            }
                            else
                            {
                                conflictResult.Pages.Add(index, pageChanged);
                            }
                        }
                    }

                    // キャンセルチェック
                    throwExceptionIfCancelTokenOn();

                    // 有効値更新
                    CDtConflictResultSet.CDtPrintSettingsConflictResult pageUpdate = null;
                    // The update pass runs for every processed page. Its result is added only when
                    // it reports a conflict.
                    pageUpdate = ConflictPage.UpdateAttributeValues();
                    if (pageUpdate.IsConflict)
                    {
                        // 有効値更新結果登録
                        if (conflictResult.Pages.ContainsKey(index))
                        {
                            conflictResult.Pages[index].Merge(pageUpdate);
                        }
                        else
                        {
                            conflictResult.Pages.Add(index, pageUpdate);
                        }
                    }

                    // ページの解放処理
                    ConflictPage.InitializeFinished();
                }
            }
            finally
            {
                // 何もしない
            }

            // The set holds Pages entries only for pages where something conflicted.
            return conflictResult;
        }

        /// <summary>
        /// 対象チャプター内の構造を走査し、印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_chapterIndex">対象チャプターの番号</param>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_changedValues">ユーザが変更した値</param>
        /// <param name="i_documentStructure">ドキュメント構造情報</param>
        /// <param name="i_chapterStructure">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <returns>コンフリクト</returns>
        /// <exception cref="System.ArgumentException">引数がアプリケーションで許可される最大値を超えています。</exception>
        public CDtConflictResultSet ResolveConflictInChapterOnlyChangedSettings(
            Int32 i_chapterIndex, IList<CDtBeforeAfterAttributeValue> i_changedValues,
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure, CDtStructure i_chapterStructure)
        {
            // The result set is logged in the finally block, so the end log shows whatever was
            // collected, even after a failure.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // [IN]ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.ResolveConflictInChapterOnlyChangedSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_chapterIndex, i_changedValues, i_conflictMode, i_documentStructure, i_chapterStructure);
                
                // Negative indices are rejected. No upper bound is checked here.
                if (0 > i_chapterIndex) 
                { 
                    throw new ArgumentOutOfRangeException("i_chapterIndex"); 
                }
                // Nullチェック
                if (null == i_changedValues) { throw new ArgumentNullException("i_changedValues"); }
                if (null == i_documentStructure) { throw new ArgumentNullException("i_documentStructure"); }
                if (null == i_chapterStructure) { throw new ArgumentNullException("i_chapterStructure"); }

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // With no changes, nothing is resolved and the empty set is returned.
                if (0 < i_changedValues.Count)
                {
                    // 構造情報セット作成
                    CDtStructureSet structureSet = null;
                    // A one-entry chapter dictionary is built so that the set holds just this
                    // chapter. Pages are passed as null.
                    IDictionary<int, CDtStructure> chapters = new Dictionary<int, CDtStructure>();
                    chapters.Add(i_chapterIndex, i_chapterStructure);
                    structureSet = new CDtStructureSet(
                        i_documentStructure,
                        chapters, 
                        null);

                    // The chapter is read back from the set under the same index it was added
                    // with.
                    CDtStructure chapterStructure = structureSet.GetChapterStructure(i_chapterIndex);
                    
                    // チャプター印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if (null != chapterStructure.ChangedBeforePrintSettings)
                    {
                        CDtStructure documentStructure = structureSet.GetDocumentStructure();

                        // チャプターの初期化処理
                        ConflictInChapter.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, chapterStructure, m_cancelToken);
                        IOrderedEnumerable<CDtBeforeAfterAttributeValue> changedValues = null;
                        // Changes are sorted by AttributeID before being resolved, as in the
                        // document pass.
                        changedValues = i_changedValues.OrderBy(element => element.AttributeID);
                        foreach (CDtBeforeAfterAttributeValue after in changedValues)
                        {
                            // キャンセルチェック
                            throwExceptionIfCancelTokenOn();

                            CDtConflictResultSet.CDtPrintSettingsConflictResult chapterSettingConflictResult = null;
                            // The in-chapter resolver's result for this change becomes the base
                            // that the attribute's own entry is merged into.
                            chapterSettingConflictResult = ConflictInChapter.ResolveConflictOnlyChangedSettings(after);
                            
                            // 「出力解消」で値が無効になった場合、有効度を持たないため、有効値更新結果に保存する
                            CDtConflictResultSet.CDtAttributeConflictResult chapterUpdate = null;
                            // A separate entry records the user's change to this attribute and,
                            // where it applies, whether the value is valid. Both are merged into
                            // the resolver's result below.
                            chapterUpdate = new CDtConflictResultSet.CDtAttributeConflictResult();
                            chapterUpdate.AttributeID = after.AttributeID;

                            // Before and after values are copied only when they differ, so an
                            // unchanged attribute adds an entry with no values.
                            bool isEquals = CDtPrintSettingsUtility.AttributeValueEquals(after.BeforeValue, after.AfterValue);
                            if (false == isEquals)
                            {
                                // 変更された場合は、現在値と変更値をセットする
                                chapterUpdate.BeforeValue = after.BeforeValue;
                                chapterUpdate.AfterValue = after.AfterValue;
                            }

                            // IsValid is set in three ways. A value that was cleared (before set,
                            // after null) is marked invalid. A value that was newly set (before
                            // null, after set) takes the resolver's IsUsableAttribute answer. When
                            // both values are set or both are null, IsValid keeps its constructed
                            // value. For example, before null and after set for attribute X gives
                            // IsValid equal to ConflictInChapter.IsUsableAttribute(X).
                            if ((null != after.BeforeValue) && (null == after.AfterValue))
                            {
                                chapterUpdate.IsValid = false;
                            }
                            else if ((null == after.BeforeValue) && (null != after.AfterValue))
                            {
                                // 今回設定された値に対して、有効かどうかを取得する
                                chapterUpdate.IsValid = ConflictInChapter.IsUsableAttribute(after.AttributeID);
                            }

                            // キャンセルチェック
                            throwExceptionIfCancelTokenOn();

                            // The entry is merged into the resolver's result, so the IsConflict
                            // test below sees both the resolver's changes and this entry.
                            chapterSettingConflictResult.Merge(chapterUpdate);

                            // Only conflicting results are recorded. The first creates the
                            // chapter's key and later ones merge into it.
                            if (chapterSettingConflictResult.IsConflict)
                            {
                                // コンフリクト結果登録
                                if (conflictResult.Chapters.ContainsKey(i_chapterIndex))
                                {
                                    conflictResult.Chapters[i_chapterIndex].Merge(chapterSettingConflictResult);
                                }
                                else
                                {
                                    conflictResult.Chapters.Add(i_chapterIndex, chapterSettingConflictResult);
                                }
                            }
                        }

                        // 有効値更新
                        if (conflictResult.Chapters.ContainsKey(i_chapterIndex))
                        {
                            // The update pass runs only when at least one change was recorded for
                            // this chapter. If nothing was recorded, it is skipped and the result
                            // stays empty.
                            CDtConflictResultSet.CDtPrintSettingsConflictResult chapterUpdate = null;
                            chapterUpdate = ConflictInChapter.UpdateAttributeValues();
                            conflictResult.Chapters[i_chapterIndex].Merge(chapterUpdate);
                        }

                        // チャプターの解放処理
                        ConflictInChapter.InitializeFinished();
                    }
                }
            }
            finally
            {
                // [OUT]ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.ResolveConflictInChapterOnlyChangedSettings",
                    "Return = {0}",
                    conflictResult);
            }

            // The result holds at most one Chapters key, i_chapterIndex.
            return conflictResult;
        }

        /// <summary>
        /// 対象ページ内の構造を走査し、印刷設定情報間のコンフリクトを解消します。
        /// </summary>
        /// <param name="i_pageIndex">対象ページの番号</param>
        /// <param name="i_conflictMode">解消を行う種別</param>
        /// <param name="i_changedValues">ユーザが変更した値</param>
        /// <param name="i_documentStructure">ドキュメント構造情報</param>
        /// <param name="i_pageStructure">コンフリクトを解消する印刷設定情報を持つ構造</param>
        /// <returns>コンフリクト</returns>
        /// <exception cref="System.ArgumentException">引数がアプリケーションで許可される最大値を超えています。</exception>
        public CDtConflictResultSet ResolveConflictInPageOnlyChangedSettings(
            Int32 i_pageIndex, IList<CDtBeforeAfterAttributeValue> i_changedValues,
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure, CDtStructure i_pageStructure)
        {
            // The page version follows the same steps as the single-chapter method but uses
            // ConflictInPage and Pages.
            CDtConflictResultSet conflictResult = new CDtConflictResultSet();
            try
            {
                // [IN]ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.ResolveConflictInPageOnlyChangedSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageIndex, i_changedValues, i_conflictMode, i_documentStructure, i_pageStructure);
                
                // Negative page indices are rejected, and no upper bound is checked.
                if (0 > i_pageIndex) 
                { 
                    throw new ArgumentOutOfRangeException("i_pageIndex"); 
                }
                // Nullチェック
                if (null == i_changedValues) { throw new ArgumentNullException("i_changedValues"); }
                if (null == i_documentStructure) { throw new ArgumentNullException("i_documentStructure"); }
                if (null == i_pageStructure) { throw new ArgumentNullException("i_pageStructure"); }

                // キャンセルチェック
                throwExceptionIfCancelTokenOn();

                // An empty change list returns the empty set without building a structure set.
                if (0 < i_changedValues.Count)
                {
                    CDtStructureSet structureSet = null;
                    IDictionary<int, CDtStructure> pages = new Dictionary<int, CDtStructure>();
                    // A one-entry page dictionary is built, and chapters are passed as null.
                    pages.Add(i_pageIndex, i_pageStructure);
                    structureSet = new CDtStructureSet(
                        i_documentStructure,
                        null,
                        pages);

                    // Only null settings skip the work here. Settings with zero attributes are
                    // still resolved.
                    CDtStructure pageStructure = structureSet.GetPageStructure(i_pageIndex);

                    // ページ印刷設定情報が存在しなかった場合コンフリクト処理を行わない
                    if (null != pageStructure.ChangedBeforePrintSettings)
                    {
                        CDtStructure documentStructure = structureSet.GetDocumentStructure();

                        // ページの初期化処理
                        ConflictInPage.InitializeResolveConflict(m_customPaperMode, m_printMode, i_conflictMode, documentStructure, pageStructure, m_cancelToken);

                        // Changes are passed in the caller's list order here, without sorting by
                        // AttributeID.
                        foreach (CDtBeforeAfterAttributeValue after in i_changedValues)
                        {
                            // キャンセルチェック
                            throwExceptionIfCancelTokenOn();

                            // コンフリクト解消処理
                            CDtConflictResultSet.CDtPrintSettingsConflictResult pageSettingConflictResult = null;
                            // The resolver's result for this change is the base that the
                            // attribute's own entry is merged into.
                            pageSettingConflictResult = ConflictInPage.ResolveConflictOnlyChangedSettings(after);

                            // 「出力解消」で値が無効になった場合、有効度を持たないため、有効値更新結果に保存する
                            CDtConflictResultSet.CDtAttributeConflictResult pageUpdate = null;
                            // A separate entry records the user's change and, where it applies,
                            // whether the value is valid for this page.
                            pageUpdate = new CDtConflictResultSet.CDtAttributeConflictResult();
                            pageUpdate.AttributeID = after.AttributeID;

                            bool isEquals = CDtPrintSettingsUtility.AttributeValueEquals(after.BeforeValue, after.AfterValue);
                            if (false == isEquals)
                            {
                                // 変更された場合は、現在値と変更値をセットする
                                pageUpdate.BeforeValue = after.BeforeValue;
                                pageUpdate.AfterValue = after.AfterValue;
                            }

                            // A cleared value is marked invalid. A newly set value takes
                            // ConflictInPage.IsUsableAttribute. When both values are set or both
                            // are null, IsValid is left as constructed.
                            if ((null != after.BeforeValue) && (null == after.AfterValue))
                            {
                                pageUpdate.IsValid = false;
                            }
                            else if ((null == after.BeforeValue) && (null != after.AfterValue))
                            {
                                // 今回設定された値に対して、有効かどうかを取得する
                                pageUpdate.IsValid = ConflictInPage.IsUsableAttribute(after.AttributeID);
                            }

                            // キャンセルチェック
                            throwExceptionIfCancelTokenOn();

                            // Merging before the IsConflict test lets the attribute's own change
                            // count toward the decision to record the result.
                            pageSettingConflictResult.Merge(pageUpdate);

                            // The first conflicting result creates the page's key, and later ones
                            // merge into it.
                            if (pageSettingConflictResult.IsConflict)
                            {
                                // コンフリクト結果登録

                                if (conflictResult.Pages.ContainsKey(i_pageIndex))
                                {
                                    conflictResult.Pages[i_pageIndex].Merge(pageSettingConflictResult);
                                }
                                else
                                {
                                    conflictResult.Pages.Add(i_pageIndex, pageSettingConflictResult);
                                }
                            }
                        }

                        // 有効値更新
                        if (conflictResult.Pages.ContainsKey(i_pageIndex))
                        {
                            // The page's valid values are updated only when a change was recorded
                            // for this page.
                            CDtConflictResultSet.CDtPrintSettingsConflictResult pageUpdate;
                            pageUpdate = ConflictInPage.UpdateAttributeValues();
                            // 有効値更新結果登録
                            conflictResult.Pages[i_pageIndex].Merge(pageUpdate);
                        }

                        // ページの解放処理
                        ConflictInPage.InitializeFinished();
                    }
                }
            }
            finally
            {
                // [OUT]ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtResolveConflictAccessor.ResolveConflictInPageOnlyChangedSettings",
                    "Return = {0}",
                    conflictResult);
            }

            // The result holds at most one Pages key, i_pageIndex.
            return conflictResult;
        }

        /// <summary>
        /// 印刷時の印刷属性で使用可能な状態かを取得します。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント</param>
        /// <returns>属性ID、属性が使用可能か</returns>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentNullException">i_documentPrintSettingsがNull
        /// または印刷設定が生成できなかった</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentOutOfRangeException">i_printModeが規定外</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoCustomPrintSettingsException">
        /// i_documentPrintSettings、i_chapterPrintSettings、i_pagePrintSettingsで生成した
        /// 印刷設定が整合性が保てていない</exception>
        public IDictionary<DtAttribute, Boolean> GetUsableDocumentAttributes(IDtPrintSettings i_documentPrintSettings)
        {
            // Stays null if the resolver throws, so the finally block logs null while the
            // exception propagates.
            IDictionary<DtAttribute, Boolean> usableValues = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.GetUsableDocumentAttributes",
                    "Argument1 = {0}",
                    "IDtPrintSettings");

                // Uses the document resolver with the current m_printMode, which is None before
                // InitializeSettings. The resolver is created here if no resolve call has happened
                // yet.
                usableValues = this.ConflictDocument.GetUsableAttributes(this.m_printMode, i_documentPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.GetUsableDocumentAttributes",
                    "Return = {0}",
                    usableValues);
            }

            // The dictionary maps each attribute to whether it can be used, as produced by the
            // resolver.
            return usableValues;
        }

        /// <summary>
        /// 印刷時の印刷属性で使用可能な状態かを取得します。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント</param>
        /// <param name="i_chapterPrintSettings">チャプター</param>
        /// <returns>属性ID、属性が使用可能か</returns>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentNullException">i_documentPrintSettings、
        /// i_chapterPrintSettingsがNullまたは印刷設定が生成できなかった</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentOutOfRangeException">i_printModeが規定外</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoCustomPrintSettingsException">
        /// i_documentPrintSettings、i_chapterPrintSettings、i_pagePrintSettingsで生成した
        /// 印刷設定が整合性が保てていない</exception>
        public IDictionary<DtAttribute, Boolean> GetUsableChapterAttributes(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IDictionary<DtAttribute, Boolean> usableValues = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.GetUsableChapterAttributes",
                    "Argument1 = {0} : Argument2 = {1}",
                    "IDtPrintSettings", "IDtPrintSettings");
                // Chapter usability comes from the in-chapter resolver, not from the chapter
                // resolver used by the passes over all chapters.
                usableValues = this.ConflictInChapter.GetUsableAttributes(this.m_printMode, i_documentPrintSettings, i_chapterPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.GetUsableChapterAttributes",
                    "Return = {0}",
                    usableValues);
            }

            // If the resolver throws, the exception propagates and this return is never reached.
            return usableValues;
        }

        /// <summary>
        /// 印刷時の印刷属性で使用可能な状態かを取得します。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント</param>
        /// <param name="i_pagePrintSettings">ページ</param>
        /// <returns>属性ID、属性が使用可能か</returns>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentNullException">i_documentPrintSettings、
        /// i_pagePrintSettingsがNullまたは印刷設定が生成できなかった</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoArgumentOutOfRangeException">i_printModeが規定外</exception>
        /// <exception cref="elroVo.Binder.Common.CElrovoCustomPrintSettingsException">
        /// i_documentPrintSettings、i_chapterPrintSettings、i_pagePrintSettingsで生成した
        /// 印刷設定が整合性が保てていない</exception>
        public IDictionary<DtAttribute, Boolean> GetUsablePageAttributes(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            IDictionary<DtAttribute, Boolean> usableValues = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtResolveConflictAccessor.GetUsablePageAttributes",
                    "Argument1 = {0} : Argument2 = {1}",
                    "IDtPrintSettings", "IDtPrintSettings");
                // Page usability comes from the in-page resolver, with the current print mode.
                usableValues = this.ConflictInPage.GetUsableAttributes(this.m_printMode, i_documentPrintSettings, i_pagePrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtResolveConflictAccessor.GetUsablePageAttributes",
                    "Return = {0}",
                    usableValues);
            }

            // The return value is null only if the assignment above did not complete.
            return usableValues;
        }

        /// <summary>
        /// 現在のアプリケーション ドメイン内で実行される、すべてのプリンター、プリント テンプレートのキャッシュ
        /// ファイルのメモリ上の参照をクリアし、ファイルが使用する可能性のあるリソースを解放します。
        /// </summary>
        public static void PrepareTerminate()
        {
            // The function name is built once and reused for the start and end log lines.
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("PrepareTerminate");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName);
                // Clearing is done entirely by the cache manager. This method only adds logging
                // around it.
                CDtPrinterCacheFileManager.Terminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// プリンターで保持している各キャッシュファイルのフルパスを取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>プリンターフォルダフルパス</returns>
        public static String GetPrinterDirectoryPath(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("GetPrinterDirectoryPath");
            // Starts as an empty string, so the end log shows an empty value rather than null if
            // the manager throws.
            String result = String.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // Failures from the manager are not caught here. They reach the caller after the
                // end log.
                result = CDtPrinterCacheFileManager.GetPrinterDirectoryPath(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定したプリンターの機能設定の情報をメモリ上へキャッシュしているかどうか取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>true:キャッシュしている、false:キャッシュしていない</returns>
        public static Boolean IsLoadedDeviceCache(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("IsLoadedDeviceCache");
            // Defaults to false. The manager's answer replaces it on success.
            Boolean result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // Exceptions from the manager propagate, and the finally block logs false.
                result = CDtPrinterCacheFileManager.IsLoadedDeviceCache(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定したプリンターに対して、現在の印刷設定情報のコンフリクト解消の結果をストレージから取得し、 
        /// プリンターキャッシュ管理へ設定します。 
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>コンフリクト解消結果</returns>
        public static CDtPrintSettings LoadPrintSettingsConflictResult(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("LoadPrintSettingsConflictResult");

            // Stays null when nothing is stored, when the stored data cannot be read, or when it
            // deserializes to null.
            CDtPrintSettings cache = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // The using statement disposes the stream. A null stream from the manager means
                // nothing is stored, and null is returned.
                using (Stream stream = CDtPrinterCacheFileManager.LoadPrintSettingsConflictResult(i_printerName))
                {
                    if (null != stream)
                    {
                        // Rewinds to the start before reading, so deserialization does not depend
                        // on where the manager left the stream position.
                        stream.Seek(0, SeekOrigin.Begin);
                        BinaryFormatter binFormatter = new BinaryFormatter();
                        // The binder limits which types the formatter may load. A type that is not
                        // allowed throws SerializationException, which the catch below logs,
                        // leaving cache null.
                        binFormatter.Binder = new CacheSerializationBinder();
                        // If the root object is of another type, the cast throws
                        // InvalidCastException, which is also caught and logged.
                        CDtPrintSettings result = (CDtPrintSettings)binFormatter.Deserialize(stream);
                        if (null != result)
                        {
                            cache = result;
                            // Only a non-null result is stored in the manager, with true as the
                            // third argument. SetPrintSettingsConflictResult passes false there.
                            CDtPrinterCacheFileManager.SetPrintSettingsConflictResult(i_printerName, cache, true);
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Every failure is logged and swallowed, so the caller sees null instead of an
                // exception.
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    functionName,
                    "Return = {0}", 
                    cache);
            }
            return cache;
        }

        /// <summary>
        /// 指定したプリンターキャッシュ管理から、現在の印刷設定情報のコンフリクト解消結果を取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>コンフリクト解消結果</returns>
        public static CDtPrintSettings GetPrintSettingsConflictResult(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("GetPrintSettingsConflictResult");

            CDtPrintSettings resultCache = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // The as operator returns null when the cached object is not a CDtPrintSettings.
                // Other exceptions are logged and also result in null.
                resultCache = CDtPrinterCacheFileManager.GetPrintSettingsConflictResult(i_printerName) as CDtPrintSettings;
            }
            catch (System.Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    functionName,
                    "Return = {0}", 
                    resultCache);
            }
            return resultCache;
        }

        /// <summary>
        /// 指定したプリンターおよびプリンターキャッシュ管理に対して、現在の印刷設定情報の
        /// コンフリクト解消の結果を設定します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_printSettings">各値</param>
        public static void SetPrintSettingsConflictResult(String i_printerName, CDtPrintSettings i_printSettings)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("SetPrintSettingsConflictResult");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettings);

                // An empty printer name is rejected as well as null. These exceptions are not
                // caught here and reach the caller after the end log.
                if (String.IsNullOrEmpty(i_printerName))
                {
                    throw new ArgumentException("i_printerNameがnullまたはEmpty");
                }

                if (null == i_printSettings)
                {
                    throw new ArgumentNullException("i_printSettings");
                }

                // Passes false as the third argument, unlike the load path, which passes true.
                CDtPrinterCacheFileManager.SetPrintSettingsConflictResult(i_printerName, i_printSettings, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// 指定したプリンター内にプリント テンプレートのキャッシュがすでに存在するかどうかを取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">プリント テンプレート名</param>
        /// <returns>true:キャッシュが存在する、false:キャッシュが存在しない</returns>
        public static Boolean ExistsPrintTemplateCache(String i_printerName, String i_templateName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("ExistsPrintTemplateCache");
            Boolean result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                // The template check goes to the manager's conflict-result cache for this printer
                // and template pair.
                result = CDtPrinterCacheFileManager.ExistsPrintTemplateConflictResultCache(i_printerName, i_templateName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定したプリント テンプレートに対して、同プリント テンプレートの
        /// 印刷設定のコンフリクト解消の結果をストレージから取得し、プリンターキャッシュ管理へ設定します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">プリント テンプレート名</param>
        /// <returns>コンフリクト解消結果</returns>
        public static CDtConflictResultSet.CDtPrintSettingsConflictResult LoadPrintTemplateConflictResult(String i_printerName, String i_templateName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("LoadPrintTemplateConflictResult");

            // Stays null when nothing is stored or when reading fails.
            CDtConflictResultSet.CDtPrintSettingsConflictResult cache = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                // The using statement disposes the stream, and a null stream leaves cache null.
                using (Stream stream = CDtPrinterCacheFileManager.LoadPrintTemplateConflictResult(i_printerName, i_templateName))
                {
                    if (null != stream)
                    {
                        // Rewinds before deserializing, as in LoadPrintSettingsConflictResult.
                        stream.Seek(0, SeekOrigin.Begin);
                        BinaryFormatter binFormatter = new BinaryFormatter();
                        // The same type-limiting binder is used, so stored data naming a type that
                        // is not allowed fails and is logged.
                        binFormatter.Binder = new CacheSerializationBinder();
                        CDtConflictResultSet.CDtPrintSettingsConflictResult result = (CDtConflictResultSet.CDtPrintSettingsConflictResult)binFormatter.Deserialize(stream);
                        if (null != result)
                        {
                            cache = result;
                            // Only a non-null result is stored under the printer and template
                            // pair.
                            CDtPrinterCacheFileManager.SetPrintTemplateConflictResultCache(i_printerName, i_templateName, cache);
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Failures are logged twice, once with the exception and once with the method
                // name, and then swallowed. The caller receives null.
                CDtDefines.LOGGER.LogErrorException(exc);
                CDtDefines.LOGGER.LogError("LoadPrintTemplateConflictResult()");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    functionName,
                    "Return = {0}", 
                    cache);
            }

            return cache;
        }

        /// <summary>
        /// 指定したプリント テンプレートに対して、同プリント テンプレートの
        /// 印刷設定のコンフリクト解消の結果をプリンターキャッシュから取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">プリント テンプレート名</param>
        /// <returns>コンフリクト解消結果</returns>
        public static CDtConflictResultSet.CDtPrintSettingsConflictResult GetPrintTemplateCache(String i_printerName, String i_templateName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("GetPrintTemplateCache");

            CDtConflictResultSet.CDtPrintSettingsConflictResult resultCache = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                // This is a direct cast, so a cached object of another type throws
                // InvalidCastException. There is no catch here, so the exception reaches the
                // caller.
                resultCache = (CDtConflictResultSet.CDtPrintSettingsConflictResult)CDtPrinterCacheFileManager.GetPrintTemplateConflictResultCache(i_printerName, i_templateName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    functionName,
                    "Return = {0}", 
                    resultCache);
            }
            return resultCache;
        }

        /// <summary>
        /// 指定したプリント テンプレートおよびプリンターキャッシュ管理に対して、現在の印刷設定情報の
        /// コンフリクト解消の結果を設定します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">プリント テンプレート名</param>
        /// <param name="i_conflictResult">変更された属性の設定結果</param>
        public static void SetPrintTemplateCache(
            String i_printerName,
            String i_templateName,
            CDtConflictResultSet.CDtPrintSettingsConflictResult i_conflictResult)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("SetPrintTemplateCache");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, i_conflictResult);
                // There are no argument checks here. The manager receives the values as given.
                CDtPrinterCacheFileManager.SetPrintTemplateConflictResultCache(i_printerName, i_templateName, i_conflictResult);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// 指定したプリンターキャッシュ管理に対して、現在の印刷設定情報の
        /// コンフリクト解消処理が行われているかどうかを取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>コンフリクト解消処理が行われているかどうか</returns>
        public static Boolean IsLoadPrintSettingsConflictCache(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("IsLoadPrintSettingsConflictCache");
            Boolean result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // Exceptions from the manager propagate, and the end log records false.
                result =  CDtPrinterCacheFileManager.IsLoadPrintSettingsConflictCache(i_printerName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 機能設定の共通データを作成した結果を取得します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>機能設定の共通データを作成した結果</returns>
        public static String GetPrintSettingsControlDataCreationResult(String i_printerName)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("GetPrintSettingsControlDataCreationResult");
            String result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_printerName);
                // The in-memory value is tried first.
                result = CDtPrinterCacheFileManager.GetPrintSettingsControlDataCreationResult(i_printerName);

                // A null or empty value falls back to reading from storage. For example, an empty
                // string in memory triggers LoadPrintSettingsControlDataCreationResult.
                if (String.IsNullOrEmpty(result))
                {
                    result = CDtPrinterCacheFileManager.LoadPrintSettingsControlDataCreationResult(i_printerName);
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and swallowed. The return value is whatever result held
                // when the failure happened: null if the first call threw, or the in-memory value
                // if the load threw.
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                // The actual value is written to the information log, while the end log records
                // only the literal type name.
                CDtDefines.LOGGER.LogInformation(functionName + " : Return = {0}", result);
                CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", "String");
            }

            return result;
        }

        /// <summary>
        /// 機能設定の共通データを作成した結果を設定します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_printSettingsControlDataCreationResult">機能設定の共通データを作成した結果</param>
        public static void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            String functionName = "CDtResolveConflictAccessor." + CIwLogger.GetMethodName("SetPrintSettingsControlDataCreationResult");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettingsControlDataCreationResult);
                // Values are forwarded without checks.
                CDtPrinterCacheFileManager.SetPrintSettingsControlDataCreationResult(i_printerName, i_printSettingsControlDataCreationResult);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// 文字列形式を表すこのオブジェクトのインスタンスを返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // object.ToString returns the type's full name, so the result is "Base: " followed by
            // that name.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #region 非同期処理関係のメソッド

        /// <summary>
        /// 保持しているトークンをチェックし、呼び出し時にオペレーションがキャンセルされていた場合は
        /// CDtCancelConflictException をスローします。 
        /// </summary>
        private void throwExceptionIfCancelTokenOn()
        {
            // The token is read on every call. CancellationToken.None never reports cancellation,
            // so before InitializeSettings this check never throws.
            if (m_cancelToken.IsCancellationRequested)
            {
                // The public resolve methods catch this exception type and rethrow it without
                // writing an error log.
                throw new CDtCancelConflictException("コンフリクト解消処理のキャンセルが呼び出されました");
            }
        }

        #endregion 非同期処理関係のメソッド

        /// <summary>
        /// キャッシュファイルの読み込みで許可する型のみを解決します。
        /// </summary>
        private sealed class CacheSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Every type named in the stored data passes through here before the formatter creates
            /// it.
            /// </summary>
            public override Type BindToType(String assemblyName, String typeName)
            {
                // throwOnError is false, so a name that cannot be resolved returns null. That null
                // is then rejected with the type name in the message.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if ((null == type) || (false == isAllowedType(type)))
                {
                    // Throwing here stops deserialization. The load methods catch the exception,
                    // log it and return null.
                    throw new SerializationException(typeName);
                }
                return type;
            }

            private static Boolean isAllowedType(Type i_type)
            {
                // An array is allowed exactly when its element type is allowed. For example,
                // Int32[] passes because Int32 is primitive.
                if (i_type.IsArray)
                {
                    return isAllowedType(i_type.GetElementType());
                }
                if (i_type.IsGenericType)
                {
                    // Every generic argument must pass on its own. For example, List<String>
                    // passes, while a Dictionary whose value type is a disallowed type fails on
                    // that argument.
                    foreach (Type arg in i_type.GetGenericArguments())
                    {
                        if (false == isAllowedType(arg)) { return false; }
                    }
                    // After its arguments pass, the open generic definition is checked in their
                    // place. For example, List<> passes through the namespace test, and Nullable<>
                    // passes through the explicit list.
                    i_type = i_type.GetGenericTypeDefinition();
                }
                // Delegates are refused before the namespace test, so a delegate type in an
                // otherwise allowed namespace is still rejected.
                if (typeof(Delegate).IsAssignableFrom(i_type))
                {
                    return false;
                }
                // This is a fixed set of primitive, enum, value and framework types that are
                // accepted directly. Every other type must pass the namespace test below.
                if (i_type.IsPrimitive || i_type.IsEnum || i_type == typeof(String) || i_type == typeof(Decimal)
                    || i_type == typeof(DateTime) || i_type == typeof(TimeSpan) || i_type == typeof(Guid) || i_type == typeof(Nullable<>)
                    || i_type == typeof(Object) || i_type == typeof(Version) || i_type == typeof(MemoryStream)
                    || i_type == typeof(System.Drawing.Rectangle) || i_type == typeof(System.Drawing.Color))
                {
                    return true;
                }
                // Types in the global namespace have a null Namespace and are rejected.
                String ns = i_type.Namespace;
                // Accepts types whose namespace starts with the fixed prefix shown, matched by
                // ordinal comparison, or that sit in exactly System.Collections.Generic or
                // System.Collections. Subnamespaces of those two are not accepted.
                return (null != ns) && (ns.StartsWith("Selnevel.", StringComparison.Ordinal)
                    || ns == "System.Collections.Generic" || ns == "System.Collections");
            }
        }
    }
}
