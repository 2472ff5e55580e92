/*
 * Keeps the prepress creation settings for a document while it is laid out. Initialize derives
 * document-level settings from the document's print settings. The chapter and page updates merge
 * their own print settings over the document settings or the chapter snapshot, and decide
 * ChapterEnd and IsChangePrepress. GetPrepressProperties, CreatePrepress and the
 * Get...LayoutedPage methods read the current settings to build sheets and laid-out pages. The
 * current, past, chapter and page objects are shared state that each update rotates, and
 * LayoutedPageNumber, SubsetStapleState and DocumentSize are carried across them.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>製本出力システム PREPRESSサブシステム作成設定マネージャ管理クラス。
    /// </summary>
    internal class CDtPrepressCreatorSettingsManager
    {
        /// <summary>クラス名。
        /// </summary>
        const string LOG_CLASS_NAME = "CDtPrepressCreatorSettingsManager";
        /// <summary>作成設定。
        /// </summary>
        private CDtPrepressCreatorSettings m_documentPrepressCreatorSettings = null;
        /// <summary>現在の作成設定。
        /// </summary>
        private CDtPrepressCreatorSettings m_currentPrepressCreatorSettings = null;
        /// <summary>過去の作成設定。
        /// </summary>
        private CDtPrepressCreatorSettings m_pastPrepressCreatorSettings = null;
        /// <summary>章の作成設定。
        /// </summary>
        private CDtPrepressCreatorSettings m_currentChapterPrepressCreatorSettings = null;
        /// <summary>文書ページ単位の作成設定。
        /// </summary>
        private CDtPrepressCreatorSettings m_currentPagePrepressCreatorSettings = null;
        /// <summary>デバイス。
        /// </summary>
        private CDtDevice m_device = null;
        /// <summary>用紙一覧。
        /// </summary>
        private ReadOnlyCollection<DT_PAPERSIZE> m_papers = null;
        /// <summary>作成モード。
        /// </summary>
        private CDtCreationMode m_creationMode = null;
        /// <summary>プリント方式。
        /// </summary>
        private DtPrintMode m_printMode;
        /// <summary>製本ライブラリ設定。
        /// </summary>
        private CDtBinderLibrarySettings m_binderLibrarySettings;

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスデフォルトコンストラクタ。
        /// </summary>
        private CDtPrepressCreatorSettingsManager()
            : base()
        {
            // Private and empty, so code outside this class can only build a manager through the
            // public constructor, which fills in the library settings, the default paper and a
            // blank current settings object.
            return;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスコンストラクタ。
        /// </summary>
        /// <param name="i_binderLibrarySettings">製本ライブラリ設定。</param>
        /// <param name="i_defaultPaper">デフォルト用紙。</param>
        public CDtPrepressCreatorSettingsManager(CDtBinderLibrarySettings i_binderLibrarySettings, PaperKind i_defaultPaper)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.CDtPrepressCreatorSettingsManager", "Argument1 = {0}", i_defaultPaper);
                // Only changeToDocumentSize reads these library settings, passing their
                // CustomPaperMode to the device when it looks for the nearest paper size.
                m_binderLibrarySettings = i_binderLibrarySettings;
                // DefaultPaper does not change after this point; changeToDocumentSize falls back
                // to its paper ID when an active device finds no nearest paper size for a page.
                this.DefaultPaper = i_defaultPaper;
                // A blank settings object gives CurrentPrepressCreatorSettings something to return
                // before Initialize runs; Initialize then assigns a new object built from the
                // document.
                m_currentPrepressCreatorSettings = new CDtPrepressCreatorSettings();
            }
            catch (Exception e)
            {
                // As in every method here that has a catch block, the exception is logged and
                // rethrown with throw; so callers see the original exception and stack trace,
                // while the finally block logs the method end on both the normal and the failing
                // path.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.CDtPrepressCreatorSettingsManager", null);
            }
        }

        /// <summary>作成設定プロパティ。
        /// </summary>
        public CDtPrepressCreatorSettings CurrentPrepressCreatorSettings
        {
            get
            {
                // Usually the stored object itself is returned, so a caller that assigns to its
                // properties changes the manager's current settings directly; the size-matched
                // copy below is the one case where it does not.
                CDtPrepressCreatorSettings result = m_currentPrepressCreatorSettings;
                // When PaperSize is 0 and the style is not Booklet, callers get a copy sized to
                // the last page size recorded by UpdataMatchPageSize, while the stored settings
                // keep PaperSize 0. A null PaperSize compares unequal to 0, so no copy is made
                // then. Changes made to such a copy do not reach m_currentPrepressCreatorSettings,
                // so the Get...LayoutedPage methods write the LayoutedPageNumber increment back.
                if (0 == m_currentPrepressCreatorSettings.PaperSize
                    && DtPrintStyle.Booklet != m_currentPrepressCreatorSettings.PrintStyle)
                {
                    // Without a DocumentSize, which UpdataMatchPageSize records only while
                    // PaperSize is 0 and the style is not Booklet, the stored object with
                    // PaperSize 0 is returned unchanged.
                    if (m_currentPrepressCreatorSettings.DocumentSize != null)
                    {
                        result = new CDtPrepressCreatorSettings(m_currentPrepressCreatorSettings);
                        // changeToDocumentSize fills the copy with the device paper ID,
                        // portrait-ordered width and height, orientation and printable area for
                        // the recorded page size; it throws InvalidOperationException when no
                        // device has been set, so this branch depends on Initialize having run.
                        this.changeToDocumentSize(result, m_currentPrepressCreatorSettings.DocumentSize.Value);
                    }
                }
                return result;
            }
        }
        /// <summary>作成設定プロパティ。
        /// </summary>
        public CDtPrepressCreatorSettings DocumentPrepressCreatorSettings
        {
            // Null until Initialize runs; GetPrepressProperties, the Get...LayoutedPage methods
            // and the chapter update all dereference it, so they depend on Initialize having been
            // called.
            get { return m_documentPrepressCreatorSettings; }
        }

        /// <summary>
        /// デフォルト用紙。
        /// </summary>
        public PaperKind DefaultPaper
        {
            // Set once by the constructor through the private setter.
            get;
            private set;
        }

        /// <summary>
        ///  綴じしろサイズにマッチングする用紙サイズがないため、拡大された倍率
        /// </summary>
        public double? BookletExtraScale
        {
            // Reset to null by each Initialize and set there only when a booklet page had to be
            // enlarged to reach the device minimum paper size; GetBookletExtraScale turns null
            // into 1.0.
            get;
            private set;
        }

        /// <summary>作成設定を初期化する。
        /// </summary>
        /// <param name="i_device">デバイス。</param>
        /// <param name="i_editDocument">文書構造編集部文書。</param>
        /// <param name="i_printMode">プリントモード</param>
        /// <param name="i_creationMode">作成モード。</param>
        /// <param name="i_savedMinPaperSize">デバイスが無効な場合に使う保存済みの最小用紙サイズ</param>
        public void Initialize(CDtDevice i_device, CDtDocumentStructureEditor i_editDocument, DtPrintMode i_printMode, Size i_savedMinPaperSize, CDtCreationMode i_creationMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.Initialize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_device, i_editDocument, i_printMode, i_savedMinPaperSize, i_creationMode);

                // Only the document and the creation mode are checked; the device is read here
                // only for booklet documents, and later by changeToDocumentSize and
                // UpdataMatchPageSize, which throw InvalidOperationException while it is null.
                if (null == i_editDocument)
                {
                    ArgumentNullException e = new ArgumentNullException("i_editDocument");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                if (null == i_creationMode)
                {
                    ArgumentNullException e = new ArgumentNullException("i_creationMode");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // デバイスを設定する
                m_device = i_device;
                // Clearing the cached output paper list makes GetFixedPaperSizeId ask the newly
                // given device for its list on first use instead of reusing one from an earlier
                // Initialize.
                m_papers = null;
                m_printMode = i_printMode;
                m_creationMode = i_creationMode;

                // 作成設定の初期化
                CDtPrintSettings documentPrintSettings = i_editDocument.GetDocumentPrintSettings();
                // The .Value reads below require the converted settings to carry paper size,
                // width, height, orientation, print style, printable area, book opening and
                // binding location; a missing one throws InvalidOperationException from
                // Nullable<T>.Value.
                CDtPrepressCreatorSettings settings = CDtPrepressCreatorSettings.ConvertFrom(documentPrintSettings);
                // In PC print mode the document may not use covers, inserted sheets, tab paper or
                // stapling and is forced to monochrome; the chapter and page updates drop several
                // of their own items in this mode as well.
                if (DtPrintMode.PCPrint == m_printMode)
                {
                    settings.FrontCover = false;
                    settings.BackCover = false;
                    settings.InsertedSheet = false;
                    settings.TabPaper = false;
                    settings.FrontCoverPrintMode = DtCoverPrintMode.No;
                    settings.BackCoverPrintMode = DtCoverPrintMode.No;
                    settings.InsertedSheetPrintMode = DtInsertSheetPrintMode.No;
                    settings.Staple = DtStaple.Off;
                    settings.ColorMode = DtColorMode.Monochrome;
                }

                // The unhalved size and printable area are captured before changePaperSizeSettings
                // rewrites the settings for booklets, and are handed to
                // changeBookletPrintableAreaSetting below.
                int paperWidth = settings.PaperWidth.Value;
                int paperHeight = settings.PaperHeight.Value;
                Rectangle printableArea = settings.OriginalPrintableArea.Value;

                // Non-booklet settings pass through unchanged. For Booklet the sheet is split into
                // pages: a Portrait 2970 x 4200 sheet becomes width 2100 (4200 / 2), height 2970,
                // Landscape and PaperSize 0.
                changePaperSizeSettings(settings, settings.PaperWidth.Value, settings.PaperHeight.Value, settings.PaperOrient.Value, settings.PrintStyle.Value);

                // Cleared on every Initialize so a scale from an earlier document does not survive
                // into one that needs no enlargement.
                this.BookletExtraScale = null;
                if (settings.PrintStyle == DtPrintStyle.Booklet)
                {
                    int paperWidth2 = settings.PaperWidth.Value;
                    int paperHeight2 = settings.PaperHeight.Value;
                    // The device minimum comes from the live device when it is active, else from
                    // the caller's saved value; Size.Empty from either side leaves both factors at
                    // 1.0.
                    Size deviceMinPaperSize = Size.Empty;
                    if (m_device.IsActive)
                    {
                        deviceMinPaperSize = m_device.GetMinPaperSize();
                    }
                    else
                    {
                        deviceMinPaperSize = i_savedMinPaperSize;
                    }

                    // A factor rises above 1.0 only on an axis where the page is smaller than the
                    // device minimum.
                    double xMagnification = 1.0;
                    double yMagnification = 1.0;
                    if (deviceMinPaperSize.Width > paperWidth2)
                    {
                        xMagnification = (double)deviceMinPaperSize.Width / (double)paperWidth2;
                    }
                    if (deviceMinPaperSize.Height > paperHeight2)
                    {
                        yMagnification = (double)deviceMinPaperSize.Height / (double)paperHeight2;
                    }

                    // The larger factor scales both axes, so the aspect ratio is kept. Example:
                    // page 1050 x 1485 and minimum 1200 x 1400 give x = 1200 / 1050 ≈ 1.1429 and y
                    // = 1.0, so the page becomes 1200 x 1697 after the int cast truncates 1697.14.
                    double magnification = Math.Max(xMagnification, yMagnification);

                    settings.PaperWidth = (int)(paperWidth2 * magnification);
                    settings.PaperHeight = (int)(paperHeight2 * magnification);
                    // A magnification of exactly 1.0 leaves BookletExtraScale null, which
                    // GetBookletExtraScale reports as 1.0.
                    if (magnification > 1.0)
                    {
                        this.BookletExtraScale = magnification;
                    }

                    // changeBookletPrintableAreaSetting works from the halved and possibly
                    // enlarged size now held in the settings.
                    changeBookletPrintableAreaSetting(settings, paperWidth, paperHeight, printableArea);
                }
                else
                {
                    // Non-booklet pages keep their size; only the printable area is turned when
                    // its shape contradicts the paper orientation, as correctRectangleOrient
                    // decides.
                    changeUnBookletPrintableAreaSetting(
                        settings,
                        settings.PaperWidth.Value,
                        settings.PaperHeight.Value,
                        settings.PaperOrient.Value,
                        settings.PrintStyle.Value,
                        settings.OriginalPrintableArea.Value);
                }
                // Computed from the final document values; it is true only for a booklet opened
                // left or right or for two-sided printing bound on the left or right, and each
                // chapter update recomputes it for the merged settings.
                settings.CanReverseHeaderFooterHorizontalPosition = CanReverseHeaderFooterHorizontalPosition(settings.PrintStyle.Value, settings.BookOpening.Value, settings.BindingLocation.Value);
                // No sheet change is pending at the document level; IsChangePrepress is decided
                // again only by the chapter and page updates.
                settings.IsChangePrepress = false;
                // Numbering starts at 1, so the first laid-out page is at an odd position; each
                // Get...LayoutedPage call advances this counter by one.
                settings.LayoutedPageNumber = 1;
                // Both counting flags start on; the page update always clears the page-level
                // values of these flags, so only document and chapter settings decide them.
                settings.IsHeaderLayoutedPageCount = true;
                settings.IsFooterLayoutedPageCount = true;

                // 文書編集部レイアウトエリアで混合紙情報を変更しない
                settings.IsMixedPaperSizeDecisionByManuscript = false;
                // When the document paper ID is a mixed paper, each manuscript page's size later
                // decides between the large and small component paper through
                // UpdateMixedPaperDataByPageSize.
                if (CDtMixedPaperInformation.IsMixedPaper(settings.PaperSize.Value))
                {
                    settings.IsMixedPaperSizeDecisionByManuscript = true;
                }

                // No subset staple is running at document start; chapter updates set Staple when a
                // chapter uses DtStaple.CollectEveryChapter.
                settings.SubsetStapleState = DtSubsetStapleState.None;
                // The document settings stay the base that every chapter merge starts from, while
                // current is a separate object built from them, so assignments to the current
                // object's properties do not land on the document object.
                m_documentPrepressCreatorSettings = settings;

                m_currentPrepressCreatorSettings = new CDtPrepressCreatorSettings(settings);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.Initialize", null);
            }
        }

        /// <summary>現在の作成設定を更新する。(章)
        /// </summary>
        /// <param name="i_chapter">項目。</param>
        /// <param name="i_chapterPrintSettings">項目のプリント設定。</param>
        public void UpdataCurrentPrepresssCreatorSettings(CDtChapter i_chapter, CDtPrintSettings i_chapterPrintSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings", "Argument1 = {0}", i_chapter, i_chapterPrintSettings);

                // The chapter must exist because its page list feeds the mixed-paper resolution;
                // its print settings may convert to null, in which case the private update starts
                // the chapter from a copy of the document settings.
                if (null == i_chapter)
                {
                    ArgumentNullException e = new ArgumentNullException("i_chapter");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                CDtPrepressCreatorSettings prepressCreatorSettings = CDtPrepressCreatorSettings.ConvertFrom(i_chapterPrintSettings);

                if (null != prepressCreatorSettings)
                {
                    // In PC print mode a chapter cannot set its own colour mode, print style,
                    // paper source, tab paper or inserted sheet; clearing them means the chapter
                    // supplies no value for them in the merge.
                    if (DtPrintMode.PCPrint == m_printMode)
                    {
                        prepressCreatorSettings.ColorMode = null;
                        prepressCreatorSettings.PrintStyle = null;
                        prepressCreatorSettings.PaperSource = null;
                        prepressCreatorSettings.TabPaper = null;
                        prepressCreatorSettings.InsertedSheet = null;
                    }
                    // The chapter's own colour mode, null when the chapter sets none, is kept
                    // apart from the merged ColorMode; laid-out pages report it as ColorMode next
                    // to the document's colour mode.
                    prepressCreatorSettings.ChapterColorMode = prepressCreatorSettings.ColorMode;

                    // With OriginalSize scaling this class does not use the print area type for
                    // layout or clipping, so the chapter contributes none to the merge.
                    if (DtScaleAccordingPrintArea.OriginalSize == prepressCreatorSettings.ScaleAccordingPrintArea)
                    {
                        prepressCreatorSettings.PrintAreaType = null;
                    }
                }
                // The private update merges the chapter over the document settings, resolves mixed
                // paper against the chapter's first page and decides ChapterEnd, IsChangePrepress
                // and the subset staple state.
                this.updataCurrentPrepresssCreatorSettings(prepressCreatorSettings, i_chapter.Pages);
                // The chapter snapshot is taken after the update, so it holds the merged values;
                // page updates merge over it and the next chapter update compares its paper source
                // with it.
                m_currentChapterPrepressCreatorSettings = new CDtPrepressCreatorSettings(m_currentPrepressCreatorSettings);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings", null);
            }
        }

        /// <summary> 面付け開始時以降DocumentPrepressCreatorSettingsをCurrentPrepressCreatorSetting に反映する。
        /// </summary>
        /// <param name="i_page">文書構造編集部ページ。</param>
        public void UpdateCurrentChapterPrepressAfterStartingImposePage(CDtPage i_page)
        {
            // Unlike the other methods, the log name is built from LOG_CLASS_NAME and
            // CIwLogger.GetMethodName.
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("UpdateCurrentChapterPrepressAfterStartingImposePage");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_page);
                if (null == i_page)
                {
                    throw new ArgumentNullException("i_page");
                }

                // Only while the current paper ID is still a mixed paper: the page's size picks
                // the large or small component (unless the layout is AutoLayout), and the chapter
                // snapshot is retaken so following page merges start from the resolved paper.
                if (CDtMixedPaperInformation.IsMixedPaper(m_currentPrepressCreatorSettings.PaperSize.Value))
                {
                    updateMixedPaperToFixedPaper(i_page);
                    m_currentChapterPrepressCreatorSettings = new CDtPrepressCreatorSettings(m_currentPrepressCreatorSettings);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>現在の作成設定を更新する。
        /// </summary>
        /// <param name="i_page">文書構造編集部ページ。</param>
        /// <param name="i_pagePrintSettings">文書構造編集部ページのプリント設定。</param>
        public void UpdataCurrentPrepresssCreatorSettings(CDtPage i_page, CDtPrintSettings i_pagePrintSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings", "Argument1 = {0}", i_page, i_pagePrintSettings);

                if (null == i_page)
                {
                    ArgumentNullException e = new ArgumentNullException("i_page");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                CDtPrepressCreatorSettings prepressCreatorSettings = CDtPrepressCreatorSettings.ConvertFrom(i_pagePrintSettings);
                if (prepressCreatorSettings != null)
                {
                    // A page in PC print mode supplies no paper source to the merge, so the source
                    // comes from the chapter snapshot.
                    if (DtPrintMode.PCPrint == m_printMode)
                    {
                        prepressCreatorSettings.PaperSource = null;
                    }
                    // A scale rate is dropped before the merge unless manuscript zoom is switched
                    // on; null counts as off.
                    if (prepressCreatorSettings.IsManuscriptZoom == null ||
                        prepressCreatorSettings.IsManuscriptZoom == false)
                    {
                        prepressCreatorSettings.ManuscriptScaleRate = null;
                    }
                    // Header and footer laid-out page flags are cleared at page level, so a page
                    // supplies no value for them and cannot change them.
                    prepressCreatorSettings.IsHeaderLayoutedPage = null;
                    prepressCreatorSettings.IsFooterLayoutedPage = null;
                    prepressCreatorSettings.IsHeaderLayoutedPageCount = null;
                    prepressCreatorSettings.IsFooterLayoutedPageCount = null;
                }

                // The page merge starts from the chapter snapshot, not from the previous page, so
                // one page's overrides do not carry over to the next page; only the counter,
                // staple state and recorded page size are copied forward.
                this.updataCurrentPrepresssCreatorSettingsOnPage(prepressCreatorSettings);
                // The next page update compares its paper source with this snapshot; the chapter
                // update does not clear it, so the first page of a chapter is compared with the
                // last page updated before it.
                m_currentPagePrepressCreatorSettings = new CDtPrepressCreatorSettings(m_currentPrepressCreatorSettings);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings", null);
            }
        }

        /// <summary>現在章の作成設定(PrintStyle=Booklet)の【用紙サイズ】【両面印刷】【綴じ位置】を更新する
        /// </summary>
        /// <returns>separateChapter</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public bool UpdataMatchPageSize(Size i_pageSize)
        {
            // True means the paper chosen for this page differs from the one chosen for the
            // previously recorded page size, or that no size was recorded yet; the returns tag
            // names the value separateChapter.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.UpdataMatchPageSize", "Argument1 = {0}", i_pageSize);

                // A device is required because changeToDocumentSize looks the sizes up on it;
                // without one the call fails before any state changes.
                if (null == m_device)
                {
                    System.InvalidOperationException e = new InvalidOperationException("m_device");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // Only settings with PaperSize 0 that are not booklets match their paper to each
                // page; for all others the recorded size is cleared, so the property getter and
                // the layout calls use the stored paper.
                if (0 == m_currentPrepressCreatorSettings.PaperSize &&
                    DtPrintStyle.Booklet != m_currentPrepressCreatorSettings.PrintStyle)
                {
                    // The new and the previously recorded page sizes both go through the same
                    // lookup on scratch settings objects, so the comparison is between chosen
                    // papers rather than raw page sizes.
                    CDtPrepressCreatorSettings newSettings = new CDtPrepressCreatorSettings();
                    this.changeToDocumentSize(newSettings, i_pageSize);
                    if (m_currentPrepressCreatorSettings.DocumentSize != null)
                    {
                        CDtPrepressCreatorSettings before = new CDtPrepressCreatorSettings();
                        this.changeToDocumentSize(before, m_currentPrepressCreatorSettings.DocumentSize.Value);

                        // A change in width, height or orientation of the chosen paper counts.
                        // Example: previous page 2100 x 2970 and new page 2970 x 2100 are both
                        // looked up as 2100 x 2970, but the orientation goes from Portrait to
                        // Landscape, so the result is true; two pages mapping to the same paper
                        // give false.
                        if (!before.PaperWidth.Equals(newSettings.PaperWidth)
                            || !before.PaperHeight.Equals(newSettings.PaperHeight)
                            || !before.PaperOrient.Equals(newSettings.PaperOrient))
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        // The first page size recorded while no size is held counts as a change.
                        result = true;
                    }
                    // Recorded on the stored object; the chapter and page updates copy it forward
                    // to each new current settings object.
                    m_currentPrepressCreatorSettings.DocumentSize = i_pageSize;
                }
                else
                {
                    m_currentPrepressCreatorSettings.DocumentSize = null;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.UpdataMatchPageSize", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>ページサイズから混合紙情報を更新する。
        /// </summary>
        /// <param name="i_pageSize"> 文書構造編集部ページサイズ。</param>
        public void UpdateMixedPaperDataByPageSize(Size i_pageSize)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.UpdateMixedPaperDataByPageSize", "Argument1 = {0}", i_pageSize);
                // 設定情報が「マニュスクリプト」の場合
                if (true == m_currentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript)
                {
                    // Runs only for manuscript-decided mixed paper; the document's mixed paper ID
                    // and the page size pick the large or small component, which then overwrites
                    // the current paper ID, size, orientation and printable area.
                    DtComponentMixedPaper mixedPaper = CDtMixedPaperInformation.GetComponentMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value, i_pageSize);
                    this.updateMixedPaperData(mixedPaper);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.UpdateMixedPaperDataByPageSize", null);
            }
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの【作成設定】を取得する。
        /// </summary>
        /// <param name="i_printedPaperType">作る印刷紙種別。</param>
        /// <returns>作成設定。</returns>
        public CDtPrepressProperties GetPrepressProperties(DtPrintedPaperType i_printedPaperType)
        {
            CDtPrepressProperties settings = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetPrepressProperties", "Argument1 = {0}", i_printedPaperType);

                // Read through the property, so with PaperSize 0 and a recorded page size these
                // values describe the paper matched to that page rather than the stored settings.
                CDtPrepressCreatorSettings creatorSettings = this.CurrentPrepressCreatorSettings;
                settings = new CDtPrepressProperties();
                // Each .Value throws InvalidOperationException when the current settings lack that
                // value.
                settings.PaperSize = creatorSettings.PaperSize.Value;
                settings.PaperWidth = creatorSettings.PaperWidth.Value;
                settings.PaperHeight = creatorSettings.PaperHeight.Value;
                settings.PaperOrient = creatorSettings.PaperOrient.Value;
                settings.PrintableArea = creatorSettings.OriginalPrintableArea.Value;
                settings.PrintStyle = creatorSettings.PrintStyle.Value;
                settings.PrintedPaperType = i_printedPaperType;

                // For a mixed-paper document, covers, inserted sheets and tab paper use the small
                // component paper with the document's own size, orientation and printable area,
                // whatever the current page resolved to; normal sheets keep the current values.
                if (CDtMixedPaperInformation.IsMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value))
                {
                    if (DtPrintedPaperType.Normal != i_printedPaperType)
                    {
                        settings.PaperSize = this.GetFixedPaperSizeId(m_documentPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.SmallPaper);
                        settings.PaperWidth = m_documentPrepressCreatorSettings.PaperWidth.Value;
                        settings.PaperHeight = m_documentPrepressCreatorSettings.PaperHeight.Value;
                        settings.PaperOrient = m_documentPrepressCreatorSettings.PaperOrient.Value;
                        settings.PrintableArea = m_documentPrepressCreatorSettings.OriginalPrintableArea.Value;
                    }
                }

                // A missing subset staple state counts as None.
                DtSubsetStapleState staplestate = DtSubsetStapleState.None;
                if (creatorSettings.SubsetStapleState.HasValue)
                {
                    staplestate = creatorSettings.SubsetStapleState.Value;
                }

                // Covers take colour mode and print style from the document and never join a
                // subset staple; inserted sheets, tab paper and normal sheets use the current
                // values and staple state. A type outside these five gets no paper source or
                // colour mode from this method.
                if (DtPrintedPaperType.FrontCover == i_printedPaperType)
                {
                    settings.PaperSource = creatorSettings.FrontCoverSource.Value;
                    settings.ColorMode = this.DocumentPrepressCreatorSettings.ColorMode.Value;
                    settings.PrintStyle = this.DocumentPrepressCreatorSettings.PrintStyle.Value;
                    settings.SubsetStapleState = DtSubsetStapleState.None;
                }
                else if (DtPrintedPaperType.BackCover == i_printedPaperType)
                {
                    settings.PaperSource = creatorSettings.BackCoverSource.Value;
                    settings.ColorMode = this.DocumentPrepressCreatorSettings.ColorMode.Value;
                    settings.PrintStyle = this.DocumentPrepressCreatorSettings.PrintStyle.Value;
                    settings.SubsetStapleState = DtSubsetStapleState.None;
                }
                else if (DtPrintedPaperType.InsertedSheet == i_printedPaperType)
                {
                    settings.PaperSource = creatorSettings.InsertedSheetSource.Value;
                    settings.ColorMode = creatorSettings.ColorMode.Value;
                    settings.PrintStyle = creatorSettings.PrintStyle.Value;
                    settings.SubsetStapleState = staplestate;
                }
                else if (DtPrintedPaperType.TabPaper == i_printedPaperType)
                {
                    settings.PaperSource = creatorSettings.TabPaperSource.Value;
                    settings.ColorMode = creatorSettings.ColorMode.Value;
                    settings.PrintStyle = creatorSettings.PrintStyle.Value;
                    settings.SubsetStapleState = staplestate;
                }
                else if (DtPrintedPaperType.Normal == i_printedPaperType)
                {
                    settings.PaperSource = creatorSettings.PaperSource.Value;
                    settings.ColorMode = creatorSettings.ColorMode.Value;
                    settings.PrintStyle = creatorSettings.PrintStyle.Value;
                    settings.SubsetStapleState = staplestate;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetPrepressProperties", "Return = {0}", settings);
            }
            return settings;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの【作成設定】から、PREPRESSサブシステム印刷紙クラスインスタンスを作成する。
        /// </summary>
        /// <param name="i_printedPaperType">作る印刷紙種別。</param>
        /// <returns>PREPRESSサブシステム印刷紙クラスインスタンス。</returns>
        public CDtPrepress CreatePrepress(DtPrintedPaperType i_printedPaperType)
        {
            CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.CreatePrepress", "Argument1 = {0}", i_printedPaperType);

            CDtPrepress prepress = null;
            try
            {
                CDtPrepressProperties prepressProperties = this.GetPrepressProperties(i_printedPaperType);

                // The prepress object is built from a properties object created for this call
                // alone.
                prepress = new CDtPrepress(prepressProperties);

                // The first sheet created while the state is Staple starts the stapled subset; the
                // stored state then becomes Continue so later sheets join it. The next chapter
                // update sets Staple or None again, while page updates carry the state forward.
                // Covers report None and so do not consume the Staple state.
                if (prepressProperties.SubsetStapleState.Equals(DtSubsetStapleState.Staple))
                {
                    m_currentPrepressCreatorSettings.SubsetStapleState = DtSubsetStapleState.Continue;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.CreatePrepress", "Return = {0}", prepress);
            }
            return prepress;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、レイアウト済みのページを作る。
        /// </summary>
        /// <param name="i_current">現在の章か。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>文書編集部レイアウト済みページ。</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public CDtLayoutedPage GetNormalLayoutedPage(bool i_current, DtSideKind i_sideKind)
        {
            CDtLayoutedPage layoutedPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetNormalLayoutedPage", "Argument1 = {0} : Argument2 = {1}", i_current, i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                // i_current picks the current settings, possibly a size-matched copy; otherwise a
                // copy of the settings held before the most recent chapter or page update is used.
                if (true == i_current)
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }
                else
                {
                    settings = new CDtPrepressCreatorSettings(m_pastPrepressCreatorSettings);
                    // 作成設定の用紙サイズを更新する
                    if (null != settings.DocumentSize)
                    {
                        // The past copy is resized whenever it carries a recorded page size,
                        // without the PaperSize and print style checks the property getter makes.
                        this.changeToDocumentSize(settings, settings.DocumentSize.Value);
                    }
                }

                // レイアウト済みページエリアを求める
                Size pageSize = getLayoutedPageSize(settings);

                CDtLayoutedPageProperties layoutedPageProperties = new CDtLayoutedPageProperties();
                layoutedPageProperties.Width = pageSize.Width;
                layoutedPageProperties.Height = pageSize.Height;
                layoutedPageProperties.DivisionX = settings.LayoutCols.Value;
                layoutedPageProperties.DivisionY = settings.LayoutRows.Value;
                layoutedPageProperties.LayoutOrder = settings.LayoutOrder.Value;
                // Layout, decoration and clip areas all come from the same settings and side, so
                // front and back pages get mirrored margins and binding shifts.
                layoutedPageProperties.LayoutArea = this.getLayoutArea(settings, i_sideKind);
                layoutedPageProperties.DecorationArea = this.getNormalLayoutedPageDecorationArea(settings, i_sideKind);
                // Booklet clipping is derived from the layout area set just above, so that
                // assignment must come first; other styles compute their clip area from the
                // settings alone.
                if (DtPrintStyle.Booklet == settings.PrintStyle)
                {
                    layoutedPageProperties.ClipArea = this.getBookletLayoutedPageClipArea(settings, i_sideKind, layoutedPageProperties.LayoutArea);
                }
                else
                {
                    layoutedPageProperties.ClipArea = this.getNormalLayoutedPageClipArea(settings, i_sideKind);
                }
                // ChapterColorMode is null when the chapter set no colour mode of its own; the
                // document's colour mode is always given alongside.
                layoutedPageProperties.ColorMode = settings.ChapterColorMode;
                layoutedPageProperties.DocumentColorMode = m_documentPrepressCreatorSettings.ColorMode.Value;

                layoutedPageProperties.IsMakablePdf = true;
                // Parity is read before the counter advances. Example: counter 1 gives an odd page
                // and becomes 2; the next call gives an even page and makes it 3.
                layoutedPageProperties.IsOddPosition = isOddPosition(settings.LayoutedPageNumber.Value);
                settings.LayoutedPageNumber = settings.LayoutedPageNumber + 1;
                // Only the current path writes the advanced counter back to the stored settings,
                // which matters when the getter returned a copy; a past page advances only its own
                // copy, so the stored counter does not move.
                if (true == i_current)
                {
                    m_currentPrepressCreatorSettings.LayoutedPageNumber = settings.LayoutedPageNumber;
                }

                layoutedPage = new CDtLayoutedPage(layoutedPageProperties);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetNormalLayoutedPage", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、表紙済みのページを作る。
        /// </summary>
        /// <returns>文書編集部レイアウト済みページ。</returns>
        public CDtLayoutedPage GetFrontCoverLayoutedPage()
        {
            CDtLayoutedPage layoutedPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetFrontCoverLayoutedPage");

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = this.CurrentPrepressCreatorSettings;

                Size pageSize = Size.Empty;
                CDtLayoutedPageProperties layoutedPageProperties;

                // 文書の用紙が混合紙の場合
                if (true == CDtMixedPaperInformation.IsMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value))
                {
                    // For mixed document paper the page uses the document small paper; for Landscape
                    // the stored width and height are swapped.
                    if (m_documentPrepressCreatorSettings.PaperOrient.Value == DtPaperOrient.Landscape)
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperHeight.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperWidth.Value;
                    }
                    else
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperWidth.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperHeight.Value;
                    }
                }
                else
                {
                    // レイアウト済みページエリアを求める
                    pageSize = getLayoutedPageSize(settings);
                }

                // A cover page carries only size, colour, position and PDF data; unlike normal
                // pages it gets no layout, decoration or clip area here.
                layoutedPageProperties = new CDtLayoutedPageProperties();
                layoutedPageProperties.Width = pageSize.Width;
                layoutedPageProperties.Height = pageSize.Height;
                layoutedPageProperties.ColorMode = settings.ChapterColorMode;
                layoutedPageProperties.DocumentColorMode = m_documentPrepressCreatorSettings.ColorMode.Value;
                // Covers count as laid-out pages, so they use and advance the shared counter and
                // shift the parity of every page after them.
                layoutedPageProperties.IsOddPosition = isOddPosition(settings.LayoutedPageNumber.Value);
                settings.LayoutedPageNumber = settings.LayoutedPageNumber + 1;
                m_currentPrepressCreatorSettings.LayoutedPageNumber = settings.LayoutedPageNumber;
                // IsMakablePdf is false exactly when the front cover source is an inserter
                // according to CDtDevice.IsInserter; FrontCoverSource must have a value, since
                // .Value is read without a check.
                bool isInserter = CDtDevice.IsInserter(settings.FrontCoverSource.Value);
                layoutedPageProperties.IsInserter = isInserter;
                if (isInserter)
                {
                    layoutedPageProperties.IsMakablePdf = false;
                }
                else
                {
                    layoutedPageProperties.IsMakablePdf = true;
                }
                layoutedPage = new CDtLayoutedPage(layoutedPageProperties);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetFrontCoverLayoutedPage", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、裏表紙済みのページを作る。
        /// </summary>
        /// <returns>文書編集部レイアウト済みページ。</returns>
        public CDtLayoutedPage GetBackCoverLayoutedPage()
        {
            CDtLayoutedPage layoutedPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetBackCoverLayoutedPage");

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = this.CurrentPrepressCreatorSettings;
                Size pageSize = Size.Empty;
                CDtLayoutedPageProperties layoutedPageProperties;

                // 文書の用紙が混合紙の場合
                if (true == CDtMixedPaperInformation.IsMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value))
                {
                    // As for the front cover, mixed-paper documents use the document's small
                    // paper, with width and height swapped for Landscape.
                    if (m_documentPrepressCreatorSettings.PaperOrient.Value == DtPaperOrient.Landscape)
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperHeight.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperWidth.Value;
                    }
                    else
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperWidth.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperHeight.Value;
                    }
                }
                else
                {
                    // レイアウト済みページエリアを求める
                    pageSize = getLayoutedPageSize(settings);
                }

                layoutedPageProperties = new CDtLayoutedPageProperties();
                layoutedPageProperties.Width = pageSize.Width;
                layoutedPageProperties.Height = pageSize.Height;
                layoutedPageProperties.IsMakablePdf = true;
                layoutedPageProperties.ColorMode = settings.ChapterColorMode;
                layoutedPageProperties.DocumentColorMode = m_documentPrepressCreatorSettings.ColorMode.Value;
                layoutedPageProperties.IsOddPosition = isOddPosition(settings.LayoutedPageNumber.Value);
                settings.LayoutedPageNumber = settings.LayoutedPageNumber + 1;
                m_currentPrepressCreatorSettings.LayoutedPageNumber = settings.LayoutedPageNumber;
                // As for the front cover, only an inserter source turns PDF creation off;
                // BackCoverSource must have a value.
                bool isInserter = CDtDevice.IsInserter(settings.BackCoverSource.Value);
                layoutedPageProperties.IsInserter = isInserter;
                if (isInserter)
                {
                    layoutedPageProperties.IsMakablePdf = false;
                }
                else
                {
                    layoutedPageProperties.IsMakablePdf = true;
                }
                layoutedPage = new CDtLayoutedPage(layoutedPageProperties);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetBackCoverLayoutedPage", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、タブ紙済みのページを作る。
        /// </summary>
        /// <returns>文書編集部レイアウト済みページ。</returns>
        public CDtLayoutedPage GetTabLayoutedPage()
        {
            CDtLayoutedPage layoutedPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetTabLayoutedPage");

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = this.CurrentPrepressCreatorSettings;
                Size pageSize = Size.Empty;
                CDtLayoutedPageProperties layoutedPageProperties;
                // 文書の用紙が混合紙の場合
                if (true == CDtMixedPaperInformation.IsMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value))
                {
                    if (m_documentPrepressCreatorSettings.PaperOrient.Value == DtPaperOrient.Landscape)
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperHeight.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperWidth.Value;
                    }
                    else
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperWidth.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperHeight.Value;
                    }
                }
                else
                {
                    // レイアウト済みページエリアを求める
                    pageSize = getLayoutedPageSize(settings);
                }
                layoutedPageProperties = new CDtLayoutedPageProperties();
                layoutedPageProperties.Width = pageSize.Width;
                layoutedPageProperties.Height = pageSize.Height;
                // Decoration covers the whole page at the origin, with no binding shift applied,
                // unlike normal pages.
                layoutedPageProperties.DecorationArea = new Rectangle(0, 0, pageSize.Width, pageSize.Height);
                // Clipping follows the creation mode: the stored printable area in
                // ManuscriptPrintableAreaAccordance mode, otherwise the whole page.
                if (DtClippingMode.ManuscriptPrintableAreaAccordance == m_creationMode.ClippingMode)
                {
                    layoutedPageProperties.ClipArea = settings.OriginalPrintableArea.Value;
                }
                else
                {
                    layoutedPageProperties.ClipArea = new Rectangle(0, 0, pageSize.Width, pageSize.Height);
                }
                layoutedPageProperties.ColorMode = settings.ChapterColorMode;
                layoutedPageProperties.DocumentColorMode = m_documentPrepressCreatorSettings.ColorMode.Value;

                layoutedPageProperties.IsOddPosition = isOddPosition(settings.LayoutedPageNumber.Value);
                settings.LayoutedPageNumber = settings.LayoutedPageNumber + 1;
                m_currentPrepressCreatorSettings.LayoutedPageNumber = settings.LayoutedPageNumber;
                // A missing tab paper source is treated as not an inserter rather than failing.
                if (settings.TabPaperSource.HasValue)
                {
                    layoutedPageProperties.IsInserter = CDtDevice.IsInserter(settings.TabPaperSource.Value);
                }
                else
                {
                    layoutedPageProperties.IsInserter = false;
                }
                if (false == layoutedPageProperties.IsInserter)
                {
                    // A two-sided tab page at an even position gets no PDF. Example: counter 2
                    // gives IsOddPosition false, so with BothSides IsMakablePdf is false, while
                    // counter 3 gives true.
                    if ((DtPrintStyle.BothSides == settings.PrintStyle) &&
                        (false == layoutedPageProperties.IsOddPosition))
                    {
                        layoutedPageProperties.IsMakablePdf = false;
                    }
                    else
                    {
                        layoutedPageProperties.IsMakablePdf = true;
                    }
                }
                else
                {
                    layoutedPageProperties.IsMakablePdf = false;
                }
                layoutedPage = new CDtLayoutedPage(layoutedPageProperties);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetTabLayoutedPage", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、挿し入れ済みのページを作る。
        /// </summary>
        /// <returns>文書編集部レイアウト済みページ。</returns>
        public CDtLayoutedPage GetInsertedLayoutedPage()
        {
            CDtLayoutedPage layoutedPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetInsertedLayoutedPage");

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = this.CurrentPrepressCreatorSettings;
                Size pageSize = Size.Empty;
                CDtLayoutedPageProperties layoutedPageProperties;
                // 文書の用紙が混合紙の場合
                if (true == CDtMixedPaperInformation.IsMixedPaper(m_documentPrepressCreatorSettings.PaperSize.Value))
                {
                    if (m_documentPrepressCreatorSettings.PaperOrient.Value == DtPaperOrient.Landscape)
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperHeight.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperWidth.Value;
                    }
                    else
                    {
                        pageSize.Width = m_documentPrepressCreatorSettings.PaperWidth.Value;
                        pageSize.Height = m_documentPrepressCreatorSettings.PaperHeight.Value;
                    }
                }
                else
                {
                    // レイアウト済みページエリアを求める
                    pageSize = getLayoutedPageSize(settings);
                }
                layoutedPageProperties = new CDtLayoutedPageProperties();
                layoutedPageProperties.Width = pageSize.Width;
                layoutedPageProperties.Height = pageSize.Height;
                layoutedPageProperties.ColorMode = settings.ChapterColorMode;
                layoutedPageProperties.DocumentColorMode = m_documentPrepressCreatorSettings.ColorMode.Value;
                layoutedPageProperties.IsOddPosition = isOddPosition(settings.LayoutedPageNumber.Value);
                // As for tab paper, a missing source counts as not an inserter.
                if (settings.InsertedSheetSource.HasValue)
                {
                    layoutedPageProperties.IsInserter = CDtDevice.IsInserter(settings.InsertedSheetSource.Value);
                }
                else
                {
                    layoutedPageProperties.IsInserter = false;
                }
                // PDF creation depends only on the inserter result here, not on parity or print
                // style.
                layoutedPageProperties.IsMakablePdf = !layoutedPageProperties.IsInserter;
                settings.LayoutedPageNumber = settings.LayoutedPageNumber + 1;
                m_currentPrepressCreatorSettings.LayoutedPageNumber = settings.LayoutedPageNumber;
                layoutedPage = new CDtLayoutedPage(layoutedPageProperties);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetInsertedLayoutedPage", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、綴じ位置を取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>綴じ位置。</returns>
        public DtBindingLocation GetBindingLocation(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            // Right is the starting value; it is kept for print styles other than BothSides and
            // Booklet and then mirrored to Left on the back side.
            DtBindingLocation bindingLocation = DtBindingLocation.Right;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetBindingLocation", "Argument1 = {0} : Argument2 = {1}", i_settings, i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                // A null argument falls back to the current property, which may be a size-matched
                // copy; the private helpers pass their own argument through unchanged, so null can
                // reach here from them.
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // Top-bottom duplex (both sides, bound up or down) keeps the set binding on both
                // sides, with no back-side mirroring.
                if (DtPrintStyle.BothSides == settings.PrintStyle.Value &&
                    (DtBindingLocation.Up == settings.BindingLocation.Value || DtBindingLocation.Down == settings.BindingLocation.Value))
                {
                    bindingLocation = settings.BindingLocation.Value;
                }
                else
                {
                    // Two-sided printing bound left or right uses the set location on the front
                    // and mirrors it on the back. Example: BothSides with Left binding gives Left
                    // on the front and Right on the back.
                    if (DtPrintStyle.BothSides == settings.PrintStyle.Value)
                    {
                        bindingLocation = settings.BindingLocation.Value;
                    }
                    else if (DtPrintStyle.Booklet == settings.PrintStyle.Value)
                    {
                        // A booklet's binding comes from its opening direction, not from
                        // BindingLocation: left opening binds Right, top binds Down, right binds
                        // Left, bottom binds Up; any other opening keeps Right.
                        switch (settings.BookOpening.Value)
                        {
                            case DtBookOpening.OPENING_LEFT:
                                bindingLocation = DtBindingLocation.Right;
                                break;
                            case DtBookOpening.OPENING_TOP:
                                bindingLocation = DtBindingLocation.Down;
                                break;
                            case DtBookOpening.OPENING_RIGHT:
                                bindingLocation = DtBindingLocation.Left;
                                break;
                            case DtBookOpening.OPENING_BOTTOM:
                                bindingLocation = DtBindingLocation.Up;
                                break;
                        }
                    }
                    // The back side mirrors the location. Example: a Booklet opened left binds
                    // Right on the front and Left on the back.
                    if (DtSideKind.Back == i_sideKind)
                    {
                        switch (bindingLocation)
                        {
                            case DtBindingLocation.Right:
                                bindingLocation = DtBindingLocation.Left;
                                break;
                            case DtBindingLocation.Down:
                                bindingLocation = DtBindingLocation.Up;
                                break;
                            case DtBindingLocation.Left:
                                bindingLocation = DtBindingLocation.Right;
                                break;
                            case DtBindingLocation.Up:
                                bindingLocation = DtBindingLocation.Down;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetBindingLocation", "Return = {0}", bindingLocation);
            }
            return bindingLocation;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、固定サイズの用紙IDを取得する。
        /// </summary>
        /// <param name="i_mixedPaperID">判断用コンポーネント混合紙ID。</param>
        /// <param name="i_componentMixedPaper">判断用コンポーネント混合紙。</param>
        /// <returns>固定サイズの用紙ID。</returns>
        public int GetFixedPaperSizeId(int i_mixedPaperID, DtComponentMixedPaper i_componentMixedPaper)
        {
            int result = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.GetFixedPaperSizeId", "Argument1 = {0} : Argument2 = {1}", i_mixedPaperID, i_componentMixedPaper);

                // With an active device the component is resolved against the device's output
                // paper list, fetched once and cached in m_papers until the next Initialize;
                // without one the overload without a list is used.
                if (m_device != null && m_device.IsActive)
                {
                    if (null == m_papers)
                    {
                        m_papers = m_device.GetOutputPaperAlternative();
                    }
                    result = CDtMixedPaperInformation.GetFixedPaperSizeID(i_mixedPaperID, i_componentMixedPaper, m_papers);
                }
                else
                {
                    result = CDtMixedPaperInformation.GetFixedPaperSizeID(i_mixedPaperID, i_componentMixedPaper);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.GetFixedPaperSizeId", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>イメージ文字列取得処理（デバッグログ出力用）。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Reading CurrentPrepressCreatorSettings here can build a size-matched copy and so
            // query the device, which throws InvalidOperationException in that case if no device
            // has been set.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} CurrentPrepressCreatorSettings: {1} DefaultPaper: {2} DocumentPrintSettings: {3} BookletExtraScale: {4}",
                base.ToString(), this.CurrentPrepressCreatorSettings, this.DefaultPaper, this.DocumentPrepressCreatorSettings, BookletExtraScale);
        }

        /// <summary>ビンダーPDFファイル情報より、章情報を拡大倍率を求める処理。
        /// </summary>
        /// <param name="i_binderFileData">ビンダーPDFファイル情報。</param>
        /// <returns> 数倍の数字。</returns>
        internal double GetBookletExtraScale(CDtBinderFileData i_binderFileData)
        {
            double result = 1.0;
            // The print style comes from the given file's document, while the scale comes from
            // this manager's last Initialize; a non-booklet document, or a booklet that needed no
            // enlargement, gives 1.0.
            if ((DtPrintStyle)i_binderFileData.EditDocument.GetDocumentValue(DtAttribute.PrintStyle) == DtPrintStyle.Booklet)
            {
                if (this.BookletExtraScale.HasValue)
                {
                    result = this.BookletExtraScale.Value;
                }
            }
            return result;
        }

        /// <summary>現在の作成設定を更新する。
        /// </summary>
        /// <param name="i_chapterPrepressCreatorSettings">章の作成設定。</param>
        /// <param name="i_pages">ページ一覧。</param>
        private void updataCurrentPrepresssCreatorSettings(CDtPrepressCreatorSettings i_chapterPrepressCreatorSettings, ReadOnlyCollection<CDtPage> i_pages)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.updataCurrentPrepresssCreatorSettings", "Argument1 = {0} : Argument2 = {1}", i_chapterPrepressCreatorSettings, i_pages);

                // The previous chapter snapshot is read before anything changes; it is null until
                // a chapter-level call has set it, which skips the paper source comparison below.
                CDtPrepressCreatorSettings currentChapterPrepressCreatorSettings = m_currentChapterPrepressCreatorSettings;
                // Past becomes the current settings as left by the last chapter or page update,
                // including that state's counter, staple state and recorded page size.
                m_pastPrepressCreatorSettings = m_currentPrepressCreatorSettings;
                if (null != i_chapterPrepressCreatorSettings)
                {
                    // The chapter's print style wins when it sets one, else the document's, so the
                    // printable area is turned according to the style that applies after the
                    // merge.
                    DtPrintStyle printStyle = m_documentPrepressCreatorSettings.PrintStyle.Value;
                    if (i_chapterPrepressCreatorSettings.PrintStyle != null)
                    {
                        printStyle = i_chapterPrepressCreatorSettings.PrintStyle.Value;
                    }
                    // A chapter that sets its own printable area must also set paper width, height
                    // and orientation, which are read with .Value; the area is turned to the
                    // chapter orientation before merging.
                    if (null != i_chapterPrepressCreatorSettings.OriginalPrintableArea)
                    {
                        changeUnBookletPrintableAreaSetting(
                            i_chapterPrepressCreatorSettings,
                            i_chapterPrepressCreatorSettings.PaperWidth.Value,
                            i_chapterPrepressCreatorSettings.PaperHeight.Value,
                            i_chapterPrepressCreatorSettings.PaperOrient.Value,
                            printStyle,
                            i_chapterPrepressCreatorSettings.OriginalPrintableArea.Value);
                    }

                    // The chapter merges over the document settings, not over the previous
                    // chapter, so one chapter's overrides do not leak into the next.
                    m_currentPrepressCreatorSettings =
                        CDtPrepressCreatorSettings.Merge(m_documentPrepressCreatorSettings, i_chapterPrepressCreatorSettings);
                }
                else
                {
                    m_currentPrepressCreatorSettings = new CDtPrepressCreatorSettings(m_documentPrepressCreatorSettings);
                }

                if (null != m_pastPrepressCreatorSettings)
                {
                    // The laid-out page counter carries over from the previous state; it is reset
                    // to 1 further down only when a non-booklet chapter end is decided.
                    m_currentPrepressCreatorSettings.LayoutedPageNumber = m_pastPrepressCreatorSettings.LayoutedPageNumber;
                }


                // A mixed paper ID is resolved to a fixed component paper using the chapter's
                // first page; an empty chapter keeps the mixed ID.
                if (CDtMixedPaperInformation.IsMixedPaper(m_currentPrepressCreatorSettings.PaperSize.Value))
                {
                    if (i_pages.Count > 0)
                    {
                        updateMixedPaperToFixedPaper(i_pages[0]);
                    }
                }

                // Recomputed after that step, so the flag stays true only while PaperSize still
                // holds a mixed ID, for example with AutoLayout or an empty chapter;
                // UpdateMixedPaperDataByPageSize then resolves the paper per page.
                m_currentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript = CDtMixedPaperInformation.IsMixedPaper(m_currentPrepressCreatorSettings.PaperSize.Value);

                // CollectEveryChapter starts each chapter in state Staple, which CreatePrepress
                // turns into Continue after the first sheet; any other staple setting clears the
                // state.
                if (m_currentPrepressCreatorSettings.Staple.Equals(DtStaple.CollectEveryChapter))
                {
                    m_currentPrepressCreatorSettings.SubsetStapleState = DtSubsetStapleState.Staple;
                }
                else
                {
                    m_currentPrepressCreatorSettings.SubsetStapleState = DtSubsetStapleState.None;
                }

                // ChapterEnd ends as No, Yes or LayoutOnly; IsChangePrepress is set only inside
                // the non-booklet block.
                DtChapterEnd chapterEnd = DtChapterEnd.No;
                bool isChangePrepress = false;

                // プリント方式が製本でない場合
                if (!(m_currentPrepressCreatorSettings.PrintStyle.Equals(DtPrintStyle.Booklet)))
                {
                    // プリント方式を跨って設定されている場合は章終わりに設定
                    if (!(m_currentPrepressCreatorSettings.PrintStyle.Equals(m_pastPrepressCreatorSettings.PrintStyle)))
                    {
                        // A change of print style from the previous state ends the chapter; each
                        // later check is guarded by chapterEnd not yet being Yes, so it is
                        // skipped.
                        chapterEnd = DtChapterEnd.Yes;
                    }

                    // 前のページの装置設定を比較して，(前ページ)!=(現ページ)の場合
                    if (!(chapterEnd == DtChapterEnd.Yes))
                    {
                        // Paper size and orientation are compared with the previous state only
                        // when the paper is not manuscript-decided mixed paper.
                        if (m_currentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript == false)
                        {
                            if (
                                !m_currentPrepressCreatorSettings.PaperSize.Equals(m_pastPrepressCreatorSettings.PaperSize) ||
                                !m_currentPrepressCreatorSettings.PaperOrient.Equals(m_pastPrepressCreatorSettings.PaperOrient)
                              )
                            {
                                // 章終わりに設定する
                                chapterEnd = DtChapterEnd.Yes;
                            }

                        }
                    }


                    // 前のページの装置設定を比較して，(前ページ)!=(現ページ)の場合
                    if (!(chapterEnd == DtChapterEnd.Yes))
                    {
                        // The paper source is compared with the previous chapter snapshot rather
                        // than the past settings, so page-level source changes inside the previous
                        // chapter do not count; Object.Equals treats two missing sources as equal.
                        if (currentChapterPrepressCreatorSettings != null &&
                            !Object.Equals(currentChapterPrepressCreatorSettings.PaperSource,
                            m_currentPrepressCreatorSettings.PaperSource))
                        {
                            // 章終わりに設定する
                            chapterEnd = DtChapterEnd.Yes;
                        }
                    }

                    // タブ紙または合紙が設定されている場合
                    if (!(chapterEnd == DtChapterEnd.Yes))
                    {
                        // Tab paper or inserted sheets in the merged settings end every such
                        // chapter.
                        if (m_currentPrepressCreatorSettings.TabPaper.Value || m_currentPrepressCreatorSettings.InsertedSheet.Value)
                        {
                            // 章終わりに設定する
                            chapterEnd = DtChapterEnd.Yes;
                        }
                    }

                    // ステープルがサブセットの場合、またはステープル設定が変わった場合
                    if (!(chapterEnd == DtChapterEnd.Yes))
                    {
                        // A per-chapter stapled subset ends every chapter, and so does any change
                        // of the staple setting from the previous state.
                        if (m_currentPrepressCreatorSettings.Staple.Equals(DtStaple.CollectEveryChapter) ||
                            !m_currentPrepressCreatorSettings.Staple.Equals(m_pastPrepressCreatorSettings.Staple))
                        {
                            // 章終わりに設定する
                            chapterEnd = DtChapterEnd.Yes;
                        }
                    }

                    // 章終わりに設定したら印刷紙を変更する
                    if (chapterEnd == DtChapterEnd.Yes)
                    {
                        // Each Yes reached by the checks above also asks for a new sheet through
                        // IsChangePrepress.
                        isChangePrepress = true;
                    }


                    // 現在の作成設定が章終わりだったら
                    if (chapterEnd != DtChapterEnd.Yes)
                    {
                        // A ChapterEnd of Yes taken from the merged settings still ends the
                        // chapter and resets the counter below, but does not set IsChangePrepress.
                        if (m_currentPrepressCreatorSettings.ChapterEnd.Value == DtChapterEnd.Yes)
                        {
                            chapterEnd = DtChapterEnd.Yes;
                        }
                    }

                    // 章が生成されたら
                    if (chapterEnd == DtChapterEnd.Yes)
                    {
                        // Restarting at 1 puts the first page of the new chapter at an odd
                        // position.
                        m_currentPrepressCreatorSettings.LayoutedPageNumber = 1;
                    }

                }

                // 前の章と比べ変更があるか文書ページ情報を読む
                if (!(chapterEnd == DtChapterEnd.Yes))
                {
                    // 文書ページの作成設定。
                    chapterEnd = m_currentPrepressCreatorSettings.ChapterEnd.Value;

                    // 前の作成設定のレイアウト設定と、現在の作成設定のレイアウト設定を比較する
                    if ((DtChapterEnd.Yes != chapterEnd) &&
                        !(m_currentPrepressCreatorSettings.Layout.Equals(m_pastPrepressCreatorSettings.Layout.Value)))
                    {
                        // This block also runs for Booklet settings, where it is the only source
                        // of ChapterEnd; a Yes read here does not reset the counter, since that
                        // reset sits in the non-booklet block. A layout difference from the
                        // previous state gives LayoutOnly.
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }

                    // 前の作成設定のページレイアウト順と、現在の作成設定のページレイアウト順を比較する
                    if ((DtChapterEnd.Yes != chapterEnd) &&
                        !(m_currentPrepressCreatorSettings.LayoutOrder.Equals(m_pastPrepressCreatorSettings.LayoutOrder.Value)))
                    {
                        // From here the checks form an else-if chain, so once one matches the rest
                        // are not evaluated; all of them give LayoutOnly.
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // ヘッダフッタのレイアウト済みページが章単位の場合
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        m_currentPrepressCreatorSettings.HeaderFooterLayoutedPageChapter.Value)
                    {
                        // When HeaderFooterLayoutedPageChapter is true, every chapter that is not
                        // Yes becomes LayoutOnly whatever else changed.
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // 前の作成設定のヘッダレイアウト済みページと、現在の作成設定のヘッダレイアウト済みページを比較する
                    // 前の作成設定のフッタレイアウト済みページと、現在の作成設定のフッタレイアウト済みページを比較する
                    // 前の作成設定のヘッダ該当ページ数と、現在の作成設定のヘッダ該当ページ数を比較する
                    // 前の作成設定のフッタ該当ページ数と、現在の作成設定のフッタ該当ページ数を比較する
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        (!m_currentPrepressCreatorSettings.IsHeaderLayoutedPage.Equals(m_pastPrepressCreatorSettings.IsHeaderLayoutedPage.Value) ||
                         !m_currentPrepressCreatorSettings.IsFooterLayoutedPage.Equals(m_pastPrepressCreatorSettings.IsFooterLayoutedPage.Value) ||
                         (!m_currentPrepressCreatorSettings.IsHeaderLayoutedPageCount.Equals(m_pastPrepressCreatorSettings.IsHeaderLayoutedPageCount.Value)) ||
                         (!m_currentPrepressCreatorSettings.IsFooterLayoutedPageCount.Equals(m_pastPrepressCreatorSettings.IsFooterLayoutedPageCount.Value))))
                    {
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // 前の作成設定のスタンプ設定と、現在の作成設定のスタンプ設定を比較する
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        !m_currentPrepressCreatorSettings.Stamp.Equals(m_pastPrepressCreatorSettings.Stamp.Value))
                    {
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // 前の作成設定のボーダーライン設定と、現在の作成設定のボーダーライン設定を比較する
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        !m_currentPrepressCreatorSettings.Borderline.Equals(m_pastPrepressCreatorSettings.Borderline.Value))
                    {
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // 前の作成設定の印字範囲に合わせて拡大縮小と、
                    // 現在の作成設定の印字範囲に合わせて拡大縮小を比較する
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        !m_currentPrepressCreatorSettings.ScaleAccordingPrintArea.Equals(m_pastPrepressCreatorSettings.ScaleAccordingPrintArea.Value))
                    {
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                    // 前の作成設定の印刷範囲設定と、現在の作成設定の印刷範囲設定を比較する
                    else if (DtChapterEnd.Yes != chapterEnd &&
                        !m_currentPrepressCreatorSettings.PrintAreaType.Equals(m_pastPrepressCreatorSettings.PrintAreaType.Value))
                    {
                        chapterEnd = DtChapterEnd.LayoutOnly;
                    }
                }
                // The decision is stored on the new current settings, where it can be read through
                // CurrentPrepressCreatorSettings after the chapter update.
                m_currentPrepressCreatorSettings.ChapterEnd = chapterEnd;
                m_currentPrepressCreatorSettings.IsChangePrepress = isChangePrepress;
                // Recomputed for the merged style, opening and binding, since a chapter may change
                // any of them.
                m_currentPrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition = CanReverseHeaderFooterHorizontalPosition(
                    m_currentPrepressCreatorSettings.PrintStyle.Value, m_currentPrepressCreatorSettings.BookOpening.Value, m_currentPrepressCreatorSettings.BindingLocation.Value);

                if (m_pastPrepressCreatorSettings != null)
                {
                    // The recorded page size carries over, so a PaperSize 0 chapter keeps matching
                    // paper to the last page size until UpdataMatchPageSize records another or
                    // clears it.
                    m_currentPrepressCreatorSettings.DocumentSize = m_pastPrepressCreatorSettings.DocumentSize;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.updataCurrentPrepresssCreatorSettings", null);
            }
        }

        /// <summary>現在の作成設定を更新する。
        /// </summary>
        /// <param name="i_pagePrepressCreatorSettings">文書ページの作成設定。</param>
        private void updataCurrentPrepresssCreatorSettingsOnPage(CDtPrepressCreatorSettings i_pagePrepressCreatorSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.updataCurrentPrepresssCreatorSettingsOnPage", "Argument1 = {0}", i_pagePrepressCreatorSettings);

                // The previous page snapshot is read first; it is null before the first page
                // update of the manager, which skips the paper source check.
                CDtPrepressCreatorSettings currentPagePrepressCreatorSettings = m_currentPagePrepressCreatorSettings;
                m_pastPrepressCreatorSettings = m_currentPrepressCreatorSettings;
                if (null != i_pagePrepressCreatorSettings)
                {
                    // The chapter snapshot is set only by the chapter update and
                    // UpdateCurrentChapterPrepressAfterStartingImposePage, so page updates rely on
                    // one of them having run.
                    m_currentPrepressCreatorSettings = CDtPrepressCreatorSettings.Merge(m_currentChapterPrepressCreatorSettings, i_pagePrepressCreatorSettings);
                }
                else
                {
                    m_currentPrepressCreatorSettings = new CDtPrepressCreatorSettings(m_currentChapterPrepressCreatorSettings);
                }

                if (null != m_pastPrepressCreatorSettings)
                {
                    // Counter and subset staple state continue from the previous state, so a page
                    // neither restarts numbering nor restarts a stapled subset.
                    m_currentPrepressCreatorSettings.LayoutedPageNumber = m_pastPrepressCreatorSettings.LayoutedPageNumber;
                    m_currentPrepressCreatorSettings.SubsetStapleState = m_pastPrepressCreatorSettings.SubsetStapleState;
                }

                // A page can only yield No or Yes; any ChapterEnd the merged settings carried is
                // overwritten, so LayoutOnly is never stored for a page.
                DtChapterEnd chapterEnd = DtChapterEnd.No;
                bool isChangePrepress = false;

                // プリント方式が製本でない場合
                if (!(m_currentPrepressCreatorSettings.PrintStyle.Equals(DtPrintStyle.Booklet)))
                {
                    // 前のページの装置設定を比較して，(前ページ)!=(現ページ)の場合
                    if (!(chapterEnd == DtChapterEnd.Yes))
                    {
                        // For non-booklet settings a paper source different from the previous
                        // page's ends the chapter and asks for a new sheet; unlike the chapter
                        // update, the counter is not reset.
                        if (currentPagePrepressCreatorSettings != null &&
                            !Object.Equals(currentPagePrepressCreatorSettings.PaperSource,
                            m_currentPrepressCreatorSettings.PaperSource))
                        {
                            // 章終わりに設定する
                            chapterEnd = DtChapterEnd.Yes;
                        }
                    }
                    // 章終わりに設定したら印刷紙を変更する
                    if (true == (chapterEnd == DtChapterEnd.Yes))
                    {
                        isChangePrepress = true;
                    }
                }
                m_currentPrepressCreatorSettings.ChapterEnd = chapterEnd;
                m_currentPrepressCreatorSettings.IsChangePrepress = isChangePrepress;

                if (m_pastPrepressCreatorSettings != null)
                {
                    // The recorded page size carries over from the previous state, as in the
                    // chapter update.
                    m_currentPrepressCreatorSettings.DocumentSize = m_pastPrepressCreatorSettings.DocumentSize;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.updataCurrentPrepresssCreatorSettingsOnPage", null);
            }
        }

        /// <summary>矩形の向きを用紙方向に合わせて補正する。
        /// </summary>
        /// <param name="i_rectangle">矩形。</param>
        /// <param name="i_height">用紙高さ。</param>
        /// <param name="i_paperOrient">用紙方向。</param>
        /// <returns>補正済みの矩形。</returns>
        private static Rectangle correctRectangleOrient(Rectangle i_rectangle, int i_height, DtPaperOrient i_paperOrient)
        {
            Rectangle result = i_rectangle;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.correctRectangleOrient",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_rectangle, i_height, i_paperOrient);

                // Turns only when the rectangle shape contradicts the orientation: Portrait expects
                // height at least width, Landscape width at least height. A square is never turned.
                if ((i_paperOrient == DtPaperOrient.Portrait && i_rectangle.Width > i_rectangle.Height) ||
                    (i_paperOrient == DtPaperOrient.Landscape && i_rectangle.Height > i_rectangle.Width))
                {
                    // The rectangle is turned a quarter and its width and height exchanged;
                    // i_height is the extent the caller gives for the new Y axis. Example:
                    // Portrait, i_height 2970, rectangle (100, 50, 2800, 2000): width exceeds
                    // height, so x = 50, y = 2970 - 2900 = 70 and the result is (50, 70, 2000,
                    // 2800).
                    int x = i_rectangle.Y;
                    int y = i_height - i_rectangle.Right;
                    result = new Rectangle(x, y, i_rectangle.Height, i_rectangle.Width);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.correctRectangleOrient", "Result1 = {0}", result);
            }
            return result;
        }

        /// <summary>作成設定の印刷可能エリアの設定を変更する。
        /// </summary>
        /// <remarks>
        /// OriginalPrintableAreaをこのメソッドで変更した場合は、呼び出し側でlayoutコマンドのためにnullにすること。
        /// </remarks>
        /// <param name="o_prepressCreatorSettings">作成設定。</param>
        /// <param name="i_paperWidth">用紙幅。</param>
        /// <param name="i_paperHeight">用紙高。</param>
        /// <param name="i_paperOrient">用紙方向。</param>
        /// <param name="i_printStyle">プリント方式。</param>
        /// <param name="i_printableArea">余白付き印刷可能エリア。</param>
        private static void changeUnBookletPrintableAreaSetting(
            CDtPrepressCreatorSettings o_prepressCreatorSettings, int i_paperWidth, int i_paperHeight, DtPaperOrient i_paperOrient, DtPrintStyle i_printStyle, Rectangle i_printableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.changeUnBookletPrintableAreaSetting",
               "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
               "CDtPrepressCreatorSettings", i_paperWidth, i_paperHeight, i_paperOrient, i_printStyle, i_printableArea);

                // Booklet styles leave the settings untouched here;
                // changeBookletPrintableAreaSetting handles them.
                if (null == o_prepressCreatorSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("o_prepressCreatorSettings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                if (i_printStyle != DtPrintStyle.Booklet)
                {
                    int paperWidth = i_paperWidth;
                    DtPaperOrient paperOrient = i_paperOrient;
                    Rectangle printableArea = i_printableArea;


                    // The paper width is passed as the turning extent; a printable area whose
                    // shape already fits the orientation is stored unchanged.
                    o_prepressCreatorSettings.OriginalPrintableArea = correctRectangleOrient(printableArea, paperWidth, paperOrient);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.changeUnBookletPrintableAreaSetting", "Result1 = {0}", o_prepressCreatorSettings);
            }
        }

        /// <summary>作成設定の印刷可能エリアの設定を変更する。
        /// </summary>
        /// <remarks>
        /// OriginalPrintableAreaをこのメソッドで変更した場合は、呼び出し側でlayoutコマンドのためにnullにすること。
        /// </remarks>
        /// <param name="io_prepressCreatorSettings">作成設定。</param>
        /// <param name="i_originalWidth">元の幅。</param>
        /// <param name="i_originalHeight">元の高さ。</param>
        /// <param name="i_originalPrintableArea">元の印刷可能エリア。</param>
        private void changeBookletPrintableAreaSetting(
            CDtPrepressCreatorSettings io_prepressCreatorSettings, int i_originalWidth, int i_originalHeight, Rectangle i_originalPrintableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.changeBookletPrintableAreaSetting",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", io_prepressCreatorSettings, i_originalWidth, i_originalHeight, i_originalPrintableArea);

                if (null == io_prepressCreatorSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("io_prepressCreatorSettings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                // Only Booklet settings change; the area comes from the paper size now stored in
                // the settings.
                if (io_prepressCreatorSettings.PrintStyle == DtPrintStyle.Booklet)
                {
                    int paperWidth = io_prepressCreatorSettings.PaperWidth.Value;
                    int paperHeight = io_prepressCreatorSettings.PaperHeight.Value;
                    DtPaperOrient paperOrient = io_prepressCreatorSettings.PaperOrient.Value;
                    // The whole paper becomes the printable area when the device is inactive or
                    // returns no custom paper area.
                    Rectangle printableArea = new Rectangle(0, 0, paperWidth, paperHeight);
                    if (m_device.IsActive)
                    {
                        Rectangle? bookletPrintableArea = m_device.GetCustomPaperPrintableArea(paperWidth, paperHeight, (int)paperOrient);
                        if (bookletPrintableArea != null)
                        {
                            printableArea = bookletPrintableArea.Value;
                        }
                    }
                    // Turned with the paper width as extent, like the non-booklet case.
                    io_prepressCreatorSettings.OriginalPrintableArea = correctRectangleOrient(printableArea, paperWidth, paperOrient);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.changeBookletPrintableAreaSetting", "Result1 = {0}", io_prepressCreatorSettings);
            }
        }

        /// <summary>作成設定のサイズの設定を変更する。
        /// </summary>
        /// <param name="o_prepressCreatorSettings">作成設定。</param>
        /// <param name="i_paperWidth">用紙幅。</param>
        /// <param name="i_paperHeight">用紙高さ。</param>
        /// <param name="i_paperOrient">用紙の向き。</param>
        /// <param name="i_printStyle">プリント方式。</param>
        private static void changePaperSizeSettings(CDtPrepressCreatorSettings o_prepressCreatorSettings, int i_paperWidth, int i_paperHeight, DtPaperOrient i_paperOrient, DtPrintStyle i_printStyle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.changePaperSizeSettings",
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                "CDtPrepressCreatorSettings", i_paperWidth, i_paperHeight, i_paperOrient, i_printStyle);

                if (null == o_prepressCreatorSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("o_prepressCreatorSettings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                int paperWidth = i_paperWidth;
                int paperHeight = i_paperHeight;
                DtPrintStyle printStyle = i_printStyle;
                DtPaperOrient paperOrient = i_paperOrient;
                // Only Booklet changes the settings: width and height are exchanged with the new
                // width halved (integer division drops an odd unit, so 4201 / 2 = 2100), the
                // orientation flips and PaperSize becomes 0.
                if (DtPrintStyle.Booklet == printStyle)
                {
                    int paperHeight2 = paperHeight;
                    int paperSize = 0;
                    paperHeight = paperWidth;
                    paperWidth = paperHeight2 / 2;

                    if (DtPaperOrient.Portrait == paperOrient)
                    {
                        paperOrient = DtPaperOrient.Landscape;
                    }
                    else if (DtPaperOrient.Landscape == paperOrient)
                    {
                        paperOrient = DtPaperOrient.Portrait;
                    }
                    o_prepressCreatorSettings.PaperSize = paperSize;
                    o_prepressCreatorSettings.PaperWidth = paperWidth;
                    o_prepressCreatorSettings.PaperHeight = paperHeight;
                    o_prepressCreatorSettings.PaperOrient = paperOrient;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.changePaperSizeSettings", "Result1 = {0}", o_prepressCreatorSettings);
            }
        }

        /// <summary>作成設定から、レイアウト済みページの用紙サイズを求める。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <returns>レイアウト済みページの用紙サイズ。</returns>
        private static Size getLayoutedPageSize(CDtPrepressCreatorSettings i_settings)
        {
            Size pageSize = Size.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getLayoutedPageSize",
                "Argument1 = {0}", "CDtPrepressCreatorSettings");

                // Normal pages and the non-mixed cover, tab and inserted pages take their laid-out
                // size from here, in the page's visual orientation.
                if (null == i_settings)
                {
                    ArgumentNullException e = new ArgumentNullException("i_settings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                int height = 0;
                int width = 0;
                DtPaperOrient paperOrient = DtPaperOrient.Portrait;

                // Portrait gives height at least width and Landscape width at least height. Example:
                // 2100 x 2970 with Landscape becomes 2970 x 2100.
                width = i_settings.PaperWidth.Value;
                height = i_settings.PaperHeight.Value;
                paperOrient = i_settings.PaperOrient.Value;
                if ((paperOrient == DtPaperOrient.Portrait && width > height) ||
                    (paperOrient == DtPaperOrient.Landscape && height > width))
                {
                    // 用紙方向と幅・高さの関係が合わない場合は、
                    // 幅と高さを入れ替える。
                    int temporary = width;
                    width = height;
                    height = temporary;
                }

                pageSize = new Size(width, height);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getLayoutedPageSize", "Return = {0}", pageSize);
            }
            return pageSize;
        }

        /// <summary>作成設定の用紙をページサイズに合わせる。
        /// </summary>
        /// <param name="o_prepressCreatorSettings">作成設定。</param>
        /// <param name="i_pageSize">ページサイズ。</param>
        /// <returns> results。</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public Size changeToDocumentSize(CDtPrepressCreatorSettings o_prepressCreatorSettings, Size i_pageSize)
        {
            // The returned size is in the page's own orientation, while the settings receive
            // portrait-ordered width and height plus a separate orientation.
            Size result = i_pageSize;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.changeToDocumentSize",
                    "Argument1 = {0} : Argument2 = {1}", "CDtPrepressCreatorSettings", i_pageSize);

                if (null == o_prepressCreatorSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("o_prepressCreatorSettings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                // A device object must exist even when inactive, because its IsActive flag is read
                // below.
                if (null == m_device)
                {
                    InvalidOperationException e = new InvalidOperationException("m_device");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                // The page is normalised to be taller than wide, and a wider page is marked
                // Landscape. Example: page 2970 x 2100 gives Landscape and a lookup size of 2100 x
                // 2970.
                Size pageSize = i_pageSize;
                DtPaperOrient paperOrient = DtPaperOrient.Portrait;
                if (pageSize.Width > pageSize.Height)
                {
                    paperOrient = DtPaperOrient.Landscape;
                    pageSize.Width = i_pageSize.Height;
                    pageSize.Height = i_pageSize.Width;
                }
                int paper = 0;
                // Values kept when the device is inactive: paper ID 0, the portrait-ordered page
                // size, and the whole page in its own orientation as printable area.
                Rectangle? printableArea = new Rectangle(0, 0, i_pageSize.Width, i_pageSize.Height);

                if (m_device.IsActive)
                {
                    // DefaultPaper is the fallback ID when no nearest paper exists.
                    paper = (int)this.DefaultPaper;
                    // The device looks for the nearest paper to the portrait-ordered page size
                    // under the library's custom paper mode; a match supplies both the ID and the
                    // dimensions.
                    DT_PAPERSIZE? paperSize = m_device.GetNearestPaperSize(pageSize, m_binderLibrarySettings.CustomPaperMode);
                    if (paperSize != null)
                    {
                        paper = paperSize.Value.PaperSizeID;
                        pageSize.Width = paperSize.Value.Width;
                        pageSize.Height = paperSize.Value.Height;
                    }
                    else
                    {
                        // Without a match, the default paper's dimensions are used if the device
                        // knows them; otherwise the page size is kept under the default paper ID.
                        DT_PAPERSIZE? maxPaperSize = m_device.GetMatchingPaperSize(paper);
                        if (maxPaperSize != null)
                        {
                            pageSize.Width = maxPaperSize.Value.Width;
                            pageSize.Height = maxPaperSize.Value.Height;
                        }
                    }
                    int height = pageSize.Height;
                    int width = pageSize.Width;
                    // Example: page 2970 x 2100 is looked up as 2100 x 2970; if the nearest paper
                    // is 2100 x 2970, the settings get 2100 x 2970 Landscape and the result is
                    // 2970 x 2100.
                    if (paperOrient == DtPaperOrient.Landscape)
                    {
                        width = pageSize.Height;
                        height = pageSize.Width;
                    }
                    result = new Size(width, height);
                    // A non-zero ID asks the device for that paper's printable area; ID 0 asks for
                    // a custom paper area from the dimensions.
                    if (paper != 0)
                    {
                        printableArea = m_device.GetPrintableArea(paper, (int)paperOrient);
                    }
                    else
                    {
                        printableArea = m_device.GetCustomPaperPrintableArea(pageSize.Width, pageSize.Height, (int)paperOrient);
                    }
                }

                o_prepressCreatorSettings.PaperSize = paper;
                o_prepressCreatorSettings.PaperWidth = pageSize.Width;
                o_prepressCreatorSettings.PaperHeight = pageSize.Height;
                o_prepressCreatorSettings.PaperOrient = paperOrient;
                // A null printable area from the device makes .Value throw
                // InvalidOperationException here, after the paper ID, size and orientation have
                // already been written to the settings.
                o_prepressCreatorSettings.OriginalPrintableArea = printableArea.Value;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.changeToDocumentSize", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>指定位置が表側から見て奇数ページ位置かを判定する。
        /// </summary>
        /// <param name="i_index">インデックス。</param>
        /// <returns>照会結果。</returns>
        private static bool isOddPosition(int i_index)
        {
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.isOddPosition", "Argument1 = {0}", i_index);

                // ビット演算の&を使う
                // B01010101などは1ビット目が1なので、奇数
                // B010101100などは1ビット目が0なので、偶数
                if ((i_index & 1) == 0)
                {
                    // Example: 3 & 1 = 1 gives true and 4 & 1 = 0 gives false; since the counter
                    // starts at 1, the first page is odd.
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.isOddPosition", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>指定された混合紙情報と置き換えて、現在の作成設定を更新する。
        /// </summary>
        /// <param name="i_componentMixedPaper">判断用コンポーネント混合紙。</param>
        private void updateMixedPaperData(DtComponentMixedPaper i_componentMixedPaper)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.updateMixedPaperData", "Argument1 = {0}", i_componentMixedPaper);
                // All values come from the document settings, which keep the mixed paper ID and
                // both component sizes; only the current settings are changed.
                CDtPrepressCreatorSettings docPrepressCreatorSettings = m_documentPrepressCreatorSettings;

                // 大きい用紙情報を通す場合
                if (DtComponentMixedPaper.LargePaper == i_componentMixedPaper)
                {
                    // The large component's fixed ID comes from GetFixedPaperSizeId, which uses
                    // the device's output list when the device is active.
                    m_currentPrepressCreatorSettings.PaperSize = GetFixedPaperSizeId(docPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.LargePaper);

                    // The large paper keeps the document orientation when IsSamePaperOrient says
                    // so for this mixed ID, otherwise it takes the opposite one.
                    if (true == CDtMixedPaperInformation.IsSamePaperOrient(docPrepressCreatorSettings.PaperSize.Value))
                    {
                        m_currentPrepressCreatorSettings.PaperOrient = docPrepressCreatorSettings.PaperOrient;
                    }
                    else
                    {
                        m_currentPrepressCreatorSettings.PaperOrient = (docPrepressCreatorSettings.PaperOrient.Value == DtPaperOrient.Portrait) ? DtPaperOrient.Landscape : DtPaperOrient.Portrait;
                    }
                    // Large sizes are stored in Portrait order, so Landscape swaps them.
                    if (DtPaperOrient.Portrait == m_currentPrepressCreatorSettings.PaperOrient.Value)
                    {
                        m_currentPrepressCreatorSettings.PaperWidth = docPrepressCreatorSettings.LargePaperWidth;
                        m_currentPrepressCreatorSettings.PaperHeight = docPrepressCreatorSettings.LargePaperHeight;
                    }
                    else
                    {
                        m_currentPrepressCreatorSettings.PaperWidth = docPrepressCreatorSettings.LargePaperHeight;
                        m_currentPrepressCreatorSettings.PaperHeight = docPrepressCreatorSettings.LargePaperWidth;
                    }
                    // The large printable area is turned to match the chosen orientation, with the
                    // new paper height as the extent.
                    m_currentPrepressCreatorSettings.OriginalPrintableArea = correctRectangleOrient(
                        docPrepressCreatorSettings.LargePrintableArea.Value,
                        m_currentPrepressCreatorSettings.PaperHeight.Value,
                        m_currentPrepressCreatorSettings.PaperOrient.Value);
                }
                else
                {
                    // The small component restores the document's own paper fields, print area
                    // included, with the printable area turned the same way.
                    m_currentPrepressCreatorSettings.PaperSize = GetFixedPaperSizeId(docPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.SmallPaper);
                    m_currentPrepressCreatorSettings.PaperOrient = docPrepressCreatorSettings.PaperOrient;
                    m_currentPrepressCreatorSettings.PaperWidth = docPrepressCreatorSettings.PaperWidth;
                    m_currentPrepressCreatorSettings.PaperHeight = docPrepressCreatorSettings.PaperHeight;
                    m_currentPrepressCreatorSettings.PrintArea = docPrepressCreatorSettings.PrintArea;
                    m_currentPrepressCreatorSettings.OriginalPrintableArea = correctRectangleOrient(
                        docPrepressCreatorSettings.OriginalPrintableArea.Value,
                        m_currentPrepressCreatorSettings.PaperHeight.Value,
                        m_currentPrepressCreatorSettings.PaperOrient.Value);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.updateMixedPaperData", null);
            }
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、ページレイアウトエリアを取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>ページレイアウトエリア。</returns>
        private Rectangle getLayoutArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            Rectangle layoutArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getLayoutArea", "Argument1 = {0} : Argument2 = {1}", "CDtPrepressCreatorSettings", i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // 余白領域を求める
                Rectangle marginArea = Rectangle.Empty;
                // Only FitPrintArea scaling uses the chosen print area type; other scaling, and an unlisted
                // type, lay out on the whole paper.
                if (DtScaleAccordingPrintArea.FitPrintArea == settings.ScaleAccordingPrintArea.Value)
                {
                    if (DtPrintAreaType.DevicePrintableArea == settings.PrintAreaType.Value)
                    {
                        // DevicePrintableArea lays out inside the stored printable area,
                        // MarginPrintArea inside the margins for this side, and PaperArea inside
                        // the whole paper.
                        marginArea = settings.OriginalPrintableArea.Value;
                    }
                    else if (DtPrintAreaType.MarginPrintArea == settings.PrintAreaType.Value)
                    {
                        marginArea = this.getMarginArea(i_settings, i_sideKind);
                    }
                    else if (DtPrintAreaType.PaperArea == settings.PrintAreaType.Value)
                    {
                        marginArea = this.getPaperArea(i_settings, i_sideKind);
                    }
                    else
                    {
                        marginArea = this.getPaperArea(i_settings, i_sideKind);
                    }
                }
                else
                {
                    marginArea = this.getPaperArea(i_settings, i_sideKind);
                }

                // 小冊子の場合の綴じしろの移動を戻す
                marginArea = this.getBindMarginMovementArea(i_sideKind, settings, marginArea);

                // 綴じしろの移動を反映した結果
                layoutArea = this.getReflectedBindMarginMovement(settings, i_sideKind, marginArea);

                // Margins or a binding trim larger than the paper can leave a negative size, which
                // is clamped to 0 so the page gets an empty layout area. Example: width 100
                // trimmed by 150 gives -50, stored as 0.
                layoutArea.Width = layoutArea.Width < 0 ? 0 : layoutArea.Width;
                layoutArea.Height = layoutArea.Height < 0 ? 0 : layoutArea.Height;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getLayoutArea", "Return = {0}", layoutArea);
            }
            return layoutArea;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、レイアウト済みページデコレーションエリアを取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>レイアウト済みページデコレーションエリア。</returns>
        private Rectangle getNormalLayoutedPageDecorationArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            // The decoration area is the whole laid-out page at the origin, shifted or trimmed by
            // the binding margin movement but not cut to the paper.
            Rectangle decorationArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getNormalLayoutedPageDecorationArea", "Argument1 = {0} : Argument2 = {1}", i_settings, i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // 綴じしろの移動を反映する前のエリア
                Rectangle areaBefore = Rectangle.Empty;
                // 用紙サイズを求める
                areaBefore.Size = getLayoutedPageSize(settings);

                // 綴じしろの移動を反映した結果
                decorationArea = this.getReflectedBindMarginMovement(settings, i_sideKind, areaBefore);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getNormalLayoutedPageDecorationArea", "Return = {0}", decorationArea);
            }
            return decorationArea;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、レイアウト済みページクリップエリアを取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>レイアウト済みページクリップエリア。</returns>
        private Rectangle getNormalLayoutedPageClipArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            Rectangle clipArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getNormalLayoutedPageClipArea", "Argument1 = {0} : Argument2 = {1}", "CDtPrepressCreatorSettings", i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                Size pageSize = getLayoutedPageSize(settings);

                // 用紙領域のエリアを求める
                Rectangle paperArea = Rectangle.Empty;
                // The page rectangle at the origin, in visual orientation, bounds every clip area
                // computed here.
                paperArea = new Rectangle(0, 0, pageSize.Width, pageSize.Height);

                // 用紙領域切り出しエリアを求める
                Rectangle layoutArea = paperArea;
                // 余白に合わせる場合
                if (DtScaleAccordingPrintArea.FitPrintArea == settings.ScaleAccordingPrintArea.Value &&
                    DtPrintAreaType.MarginPrintArea == settings.PrintAreaType.Value)
                {
                    // 余白領域を求める
                    layoutArea = this.getMarginArea(settings, i_sideKind);
                }

                // 用紙矩形を求める
                Rectangle paperRect = Rectangle.Empty;

                // 綴じしろの移動を反映した結果
                paperRect = this.getReflectedBindMarginMovement(settings, i_sideKind, layoutArea);

                // レイアウトエリアで切り出した用紙枠を求める
                Rectangle layoutIntersect = Rectangle.Intersect(paperRect, paperArea);

                // The shifted layout area is first cut to the page, then, in
                // ManuscriptPrintableAreaAccordance mode, to the stored printable area too.
                // Example: page 2100 x 2970, Right binding 100, Off adjustment, document PaperSize
                // not 0: the page shifts to (100, 0, 2100, 2970) and the cut gives (100, 0, 2000,
                // 2970).
                if (DtClippingMode.ManuscriptPrintableAreaAccordance == m_creationMode.ClippingMode)
                {
                    Rectangle printableArea = settings.OriginalPrintableArea.Value;
                    clipArea = Rectangle.Intersect(layoutIntersect, printableArea);
                }
                else
                {
                    clipArea = layoutIntersect;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getNormalLayoutedPageClipArea", "Return = {0}", clipArea);
            }
            return clipArea;
        }

        /// <summary> PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、レイアウト済みページクリップエリアを取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <param name="i_layoutArea">レイアウトエリア。</param>
        /// <returns>レイアウト済みページクリップエリア。</returns>
        private Rectangle getBookletLayoutedPageClipArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind, Rectangle i_layoutArea)
        {
            Rectangle clipArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManagergetBookletLayoutedPageClipArea", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtPrepressCreatorSettings", i_sideKind, i_layoutArea);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // In ManuscriptPrintableAreaAccordance mode the printable area gets the same
                // binding shift as the pages before it is cut to the layout area; otherwise the
                // layout area is cut to the whole page.
                if (m_creationMode.ClippingMode == DtClippingMode.ManuscriptPrintableAreaAccordance)
                {
                    // 余白設定マージンの反映結果を取得
                    Rectangle printableArea = getReflectedBindMarginMovement(settings, i_sideKind, settings.OriginalPrintableArea.Value);
                    clipArea = Rectangle.Intersect(printableArea, i_layoutArea);
                }
                else
                {
                    // レイアウトサイズを取得
                    Size layoutSize = getLayoutedPageSize(settings);
                    Rectangle layoutRangeOrigine = new Rectangle(0, 0, layoutSize.Width, layoutSize.Height);
                    clipArea = Rectangle.Intersect(layoutRangeOrigine, i_layoutArea);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManagergetBookletLayoutedPageClipArea", "Return = {0}", clipArea);
            }
            return clipArea;
        }

        /// <summary>PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、用紙を取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>用紙。</returns>
        private Rectangle getPaperArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            Rectangle paperArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getPaperArea", "Argument1 = {0} : Argument2 = {1}", "CDtPrepressCreatorSettings", i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                Rectangle paperArea1 = new Rectangle(0, 0, settings.PaperWidth.Value, settings.PaperHeight.Value);

                // Example: stored 2100 x 2970 Landscape gives (0, 0, 2100, 2970), which
                // contradicts Landscape, so it turns to x = 0, y = 2100 - 2100 = 0, size 2970 x
                // 2100.
                paperArea = correctRectangleOrient(paperArea1, settings.PaperWidth.Value, settings.PaperOrient.Value);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getPaperArea", "Return = {0}", paperArea);
            }
            return paperArea;
        }

        /// <summary> PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、余白を取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>余白。</returns>
        private Rectangle getMarginArea(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            Rectangle marginArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getMarginArea", "Argument1 = {0} : Argument2 = {1}", "CDtPrepressCreatorSettings", i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // 用紙矩形を求める
                Rectangle paperRect1 = new Rectangle(0, 0, settings.PaperWidth.Value, settings.PaperHeight.Value);

                // 用紙矩形を求める
                Rectangle paperRect = correctRectangleOrient(paperRect1, settings.PaperWidth.Value, settings.PaperOrient.Value);
                int leftMargin = 0;
                int rightMargin = 0;
                int upMargin = 0;
                int downMargin = 0;
                // Non-booklet pages use left, right, top and bottom margins; on the back side the
                // pair across the binding is exchanged, left and right for side binding, top and
                // bottom for top or bottom binding.
                if (DtPrintStyle.Booklet != settings.PrintStyle)
                {
                    leftMargin = settings.MarginArea.LeftMargin;
                    rightMargin = settings.MarginArea.RightMargin;
                    upMargin = settings.MarginArea.TopMargin;
                    downMargin = settings.MarginArea.BottomMargin;
                    if (DtSideKind.Back == i_sideKind)
                    {
                        DtBindingLocation bindingLocation = this.GetBindingLocation(i_settings, i_sideKind);
                        if (bindingLocation == DtBindingLocation.Right || bindingLocation == DtBindingLocation.Left)
                        {
                            leftMargin = settings.MarginArea.RightMargin;
                            rightMargin = settings.MarginArea.LeftMargin;
                        }
                        else if (bindingLocation == DtBindingLocation.Up || bindingLocation == DtBindingLocation.Down)
                        {
                            upMargin = settings.MarginArea.BottomMargin;
                            downMargin = settings.MarginArea.TopMargin;
                        }
                    }
                }
                else
                {
                    // Booklet pages use inside and outside margins placed by the side's binding
                    // location: Right puts the inside margin on the left, Left on the right, Down
                    // on top and Up at the bottom.
                    DtBindingLocation bindingLocation = this.GetBindingLocation(i_settings, i_sideKind);
                    switch (bindingLocation)
                    {
                        case DtBindingLocation.Right:
                            leftMargin = settings.MarginArea.InSideMargin;
                            rightMargin = settings.MarginArea.OutSideMargin;
                            upMargin = settings.MarginArea.TopMargin;
                            downMargin = settings.MarginArea.BottomMargin;
                            break;
                        case DtBindingLocation.Left:
                            leftMargin = settings.MarginArea.OutSideMargin;
                            rightMargin = settings.MarginArea.InSideMargin;
                            upMargin = settings.MarginArea.TopMargin;
                            downMargin = settings.MarginArea.BottomMargin;
                            break;
                        case DtBindingLocation.Down:
                            upMargin = settings.MarginArea.InSideMargin;
                            downMargin = settings.MarginArea.OutSideMargin;
                            leftMargin = settings.MarginArea.LeftMargin;
                            rightMargin = settings.MarginArea.RightMargin;
                            break;
                        case DtBindingLocation.Up:
                            upMargin = settings.MarginArea.OutSideMargin;
                            downMargin = settings.MarginArea.InSideMargin;
                            leftMargin = settings.MarginArea.LeftMargin;
                            rightMargin = settings.MarginArea.RightMargin;
                            break;
                        default:
                            // GetBindingLocation returns one of the four locations in every branch
                            // it has, so this is reached only for a value outside them.
                            throw new InvalidOperationException("bindingLocationが想定していない値");
                    }
                }

                // checked makes an overflowing subtraction throw OverflowException; margins wider
                // than the paper give a negative size, which getLayoutArea clamps. Example: paper
                // 2100 x 2970 with margins left 200, right 100, top 150, bottom 150 gives (200,
                // 150, 1800, 2670).
                marginArea = checked(new Rectangle(leftMargin, upMargin, paperRect.Width - leftMargin - rightMargin, paperRect.Height - upMargin - downMargin));

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getMarginArea", "Return = {0}", marginArea);
            }
            return marginArea;
        }

        /// <summary> PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、綴じしろの移動を反映した結果を取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <param name="i_areaBefore">反映前のエリア。</param>
        /// <returns> 綴じしろの移動を反映した結果。</returns>
        private Rectangle getReflectedBindMarginMovement(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind, Rectangle i_areaBefore)
        {
            Rectangle result = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getReflectedBindMarginMovement",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtPrepressCreatorSettings", i_sideKind, i_areaBefore);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }
                result = i_areaBefore;
                // 小冊子でない場合
                if (settings.PrintStyle.Value != DtPrintStyle.Booklet)
                {
                    // 綴じしろ幅が0でない場合
                    if (settings.BindingMarginWidth == null ||
                        settings.BindingMarginWidth != 0)
                    {
                        // 綴じしろの移動を求める
                        Point bindMarginMovement = this.getBindMarginMovement(settings, i_sideKind);

                        // 綴じしろを移動する場合
                        if (false == bindMarginMovement.IsEmpty)
                        {
                            // Off moves the whole area by the offset and keeps its
                            // size.
                            if (DtManuscriptAdjustment.Off == settings.ManuscriptAdjustment.Value)
                            {
                                result.X = result.X + bindMarginMovement.X;
                                result.Y = result.Y + bindMarginMovement.Y;
                            }
                            else
                            {
                                // 綴じしろの移動結果のX座標が0より小さい場合
                                if (bindMarginMovement.X < 0)
                                {
                                    // With adjustment on, the area is trimmed on the binding side
                                    // instead of moved. Example: X offset +100 turns (0, 0, 2100,
                                    // 2970) into (100, 0, 2000, 2970); X offset -100 keeps X at 0
                                    // and gives width 2000.
                                    result.Width = result.Width + bindMarginMovement.X;
                                }
                                else
                                {
                                    result.X = result.X + bindMarginMovement.X;
                                    result.Width = result.Width - bindMarginMovement.X;
                                }
                                // 綴じしろの移動結果のY座標が0より小さい場合
                                if (bindMarginMovement.Y < 0)
                                {
                                    result.Height = result.Height + bindMarginMovement.Y;
                                }
                                else
                                {
                                    result.Y = result.Y + bindMarginMovement.Y;
                                    result.Height = result.Height - bindMarginMovement.Y;
                                }
                            }
                        }
                    }
                }
                // 小冊子の場合
                else
                {
                    // 小冊子時の余白設定が移動を行う場合
                    if (settings.BookletManuscriptAdjustment.Value == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                    {
                        // かつ、ソフトウェアでの中央移動通知が中央移動の場合
                        if (true == m_creationMode.IsBookletMoveToCenterBySoftware)
                        {
                            // Booklet areas move only when pages are moved to the binding position
                            // and IsBookletMoveToCenterBySoftware is true; otherwise they stay
                            // where they are.
                            Point bookletMarginMovement = this.getBindMarginMovement(settings, i_sideKind);
                            if (false == bookletMarginMovement.IsEmpty)
                            {
                                result.X = result.X + bookletMarginMovement.X;
                                result.Y = result.Y + bookletMarginMovement.Y;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getReflectedBindMarginMovement", "Return = {0}", result);
            }
            return result;
        }

        /// <summary> PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、綴じしろの移動を取得する。
        /// </summary>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_sideKind">表裏。</param>
        /// <returns>綴じしろの移動。</returns>
        private Point getBindMarginMovement(CDtPrepressCreatorSettings i_settings, DtSideKind i_sideKind)
        {
            Point offset = Point.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepressCreatorSettingsManager.getBindMarginMovement", "Argument1 = {0} : Argument2 = {1}", i_settings, i_sideKind);

                // 作成設定を取得する
                CDtPrepressCreatorSettings settings = null;
                if (null != i_settings)
                {
                    settings = i_settings;
                }
                else
                {
                    settings = this.CurrentPrepressCreatorSettings;
                }

                // The binding location is taken for this side, so the back side gets the mirrored
                // direction.
                DtBindingLocation bindingLocation = this.GetBindingLocation(i_settings, i_sideKind);

                // 小冊子でない場合
                if (settings.PrintStyle.Value != DtPrintStyle.Booklet)
                {
                    bool isCreateSlip = true;
                    if (isCreateSlip)
                    {
                        // A document PaperSize of 0 zeroes the offset; the settings'
                        // BindingMarginWidth must still have a value, since it is read right
                        // after.
                        if (m_documentPrepressCreatorSettings.PaperSize.Value == 0)
                        {
                            isCreateSlip = false;
                        }
                    }
                    int offsetAmount = settings.BindingMarginWidth.Value;
                    if (!isCreateSlip)
                    {
                        offsetAmount = 0;
                    }
                    // Right shifts +X, Down +Y, Left -X and Up -Y by the binding margin width.
                    // Example: width 100 with Right binding gives (100, 0); on the back of
                    // two-sided printing the location mirrors to Left, giving (-100, 0).
                    switch (bindingLocation)
                    {
                        case DtBindingLocation.Right:
                            offset.X = offsetAmount;
                            offset.Y = 0;
                            break;
                        case DtBindingLocation.Down:
                            offset.X = 0;
                            offset.Y = offsetAmount;
                            break;
                        case DtBindingLocation.Left:
                            offset.X = 0 - offsetAmount;
                            offset.Y = 0;
                            break;
                        case DtBindingLocation.Up:
                            offset.X = 0;
                            offset.Y = 0 - offsetAmount;
                            break;
                    }
                }
                // 小冊子の場合
                else
                {
                    // 小冊子時の余白設定が移動を行う場合
                    if (settings.BookletManuscriptAdjustment.Value == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                    {
                        Size layoutedPageSize = getLayoutedPageSize(settings);
                        Rectangle printableArea = settings.OriginalPrintableArea.Value;
                        // The booklet offset moves the printable area's binding-side edge onto the
                        // page edge. Example: Right binding with printable left at 50 gives X -50;
                        // Left binding, page width 1485 and printable right at 1435 gives X +50.
                        switch (bindingLocation)
                        {
                            case DtBindingLocation.Right:
                                offset.X = 0 - printableArea.Left;
                                offset.Y = 0;
                                break;
                            case DtBindingLocation.Down:
                                offset.X = 0;
                                offset.Y = 0 - printableArea.Top;
                                break;
                            case DtBindingLocation.Left:
                                offset.X = layoutedPageSize.Width - printableArea.Right;
                                offset.Y = 0;
                                break;
                            case DtBindingLocation.Up:
                                offset.X = 0;
                                offset.Y = layoutedPageSize.Height - printableArea.Bottom;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepressCreatorSettingsManager.getBindMarginMovement", "Return = {0}", offset);
            }
            return offset;
        }

        /// <summary>ヘッダとフッタに出力する左右の位置を入れ替える可能かを判定する。
        /// </summary>
        /// <param name="i_printStyle">プリント方式。</param>
        /// <param name="i_bookOpening">製本方法。</param>
        /// <param name="i_bindingLocation">綴じしろの設定。</param>
        /// <returns>入れ替える可能か。</returns>
        public static bool CanReverseHeaderFooterHorizontalPosition(DtPrintStyle i_printStyle, DtBookOpening i_bookOpening, DtBindingLocation i_bindingLocation)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrepressCreatorSettingsManager.CanReverseHeaderFooterHorizontalPosition", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printStyle, i_bookOpening, i_bindingLocation);

                // True only for booklets opened left or right and for two-sided printing bound
                // left or right; any other style, opening or binding gives false.
                if (i_printStyle == DtPrintStyle.Booklet)
                {
                    if (i_bookOpening == DtBookOpening.OPENING_LEFT ||
                        i_bookOpening == DtBookOpening.OPENING_RIGHT)
                    {
                        result = true;
                    }
                }
                else if (i_printStyle == DtPrintStyle.BothSides)
                {
                    if (i_bindingLocation == DtBindingLocation.Right ||
                        i_bindingLocation == DtBindingLocation.Left)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrepressCreatorSettingsManager.CanReverseHeaderFooterHorizontalPosition", "Return = {0}", result);
            }
            return result;
        }

        /// <summary> PREPRESSサブシステム作成設定マネージャ管理クラスの作成設定から、綴じしろの移動を反映する領域を取得する。
        /// </summary>
        /// <param name="i_sideKind">表裏。</param>
        /// <param name="i_settings">作成設定。</param>
        /// <param name="i_baseArea">基準となるエリア。</param>
        /// <returns> 綴じしろの移動を反映する領域。</returns>
        private Rectangle getBindMarginMovementArea(DtSideKind i_sideKind, CDtPrepressCreatorSettings i_settings, Rectangle i_baseArea)
        {
            // 基準エリアをそのまま返す
            Rectangle result = i_baseArea;

            if (i_settings.PrintStyle.Value == DtPrintStyle.Booklet)
            {
                // The shift is subtracted here so that getReflectedBindMarginMovement, which adds
                // the same shift, leaves the area where it was. Example: Right binding with a
                // printable left edge of 50 gives an offset of -50; X rises by 50 here and drops
                // by 50 there when the software centres pages. Without software centring only this
                // step applies. With FitPrintArea and DevicePrintableArea nothing is subtracted.
                if (i_settings.BookletManuscriptAdjustment.Value == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                {
                    // 拡大縮小しない
                    // or 用紙に合わせて拡大縮小する
                    // or 余白に合わせて拡大縮小する
                    if (i_settings.ScaleAccordingPrintArea.Value == DtScaleAccordingPrintArea.OriginalSize ||
                        (i_settings.ScaleAccordingPrintArea.Value == DtScaleAccordingPrintArea.FitPrintArea && i_settings.PrintAreaType.Value == DtPrintAreaType.PaperArea) ||
                        (i_settings.ScaleAccordingPrintArea.Value == DtScaleAccordingPrintArea.FitPrintArea && i_settings.PrintAreaType.Value == DtPrintAreaType.MarginPrintArea))
                    {
                        Point bookletMarginMovement = this.getBindMarginMovement(i_settings, i_sideKind);
                        if (false == bookletMarginMovement.IsEmpty)
                        {
                            result.X = result.X - bookletMarginMovement.X;
                            result.Y = result.Y - bookletMarginMovement.Y;
                        }
                    }
                }
            }
            // Non-booklet areas, booklets not moved to the binding position, and booklets with
            // FitPrintArea on DevicePrintableArea are returned unchanged.
            return result;
        }

        /// <summary>指定用紙の情報に従って、混合紙情報を処理する。
        /// </summary>
        /// <param name="i_page">文書編集部ページ。</param>
        private void updateMixedPaperToFixedPaper(CDtPage i_page)
        {
            // 設定情報がオート以外の場合
            if (DtPageLayout.AutoLayout != m_currentPrepressCreatorSettings.Layout)
            {
                // AutoLayout keeps the mixed paper ID; any other layout lets the page size choose
                // the large or small component, which updateMixedPaperData writes into the current
                // settings.
                DtComponentMixedPaper componentMixedPaper = DtComponentMixedPaper.LargePaper;
                int paperSize = m_currentPrepressCreatorSettings.PaperSize.Value;
                Size pageSize = Size.Empty;
                pageSize = i_page.Size;
                componentMixedPaper = CDtMixedPaperInformation.GetComponentMixedPaper(paperSize, pageSize);
                this.updateMixedPaperData(componentMixedPaper);
            }
        }

    }
}
