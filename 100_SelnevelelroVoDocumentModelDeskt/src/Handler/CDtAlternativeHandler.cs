/*
 * Builds the lists of selectable options (CDtAlternativeItem) for print-setting attributes at
 * document, chapter and page level. For a document-level request, a switch answers some kinds
 * locally from fixed value lists, installed header/footer presets, the registered and document
 * stamp managers, or CDtAlternativeUtility. Any other kind is converted to an attribute ID and
 * passed, with the document print settings, to CDtAlternativeAccessor. Chapter and page requests
 * skip the switch and always go to the accessor, which also gets the chapter or page settings from
 * the print settings handler. Each method wraps its work in try/finally, so its end log is written
 * on both return and exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// Silences the code analysis rule CA2213 for this class. The class keeps references to objects
    /// passed in by its caller and defines no Dispose of its own.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "1")]
    internal class CDtAlternativeHandler
    {
        #region フィールド

        private const string LOG_CLASS_NAME = "CDtAlternativeHandler";
        #region インスタンス生成に必要なコンポーネント

        /// <summary>
        /// Supplies the document, chapter and page print settings and the document's StampSetting
        /// value. It is assigned once in the constructor and is never null after construction
        /// succeeds.
        /// </summary>
        private CDtPrintSettingsHandler m_printSettingsHandler;

        /// <summary>
        /// Holds the registered stamps. Only the ones in the Valid state are offered in the
        /// selectable stamp list.
        /// </summary>
        private CDtStampManager m_registerStampManager;

        #endregion

        #region ライブラリインスタンススペアメンバー

        /// <summary>
        /// Built from the default settings in the constructor. It answers every document-level kind
        /// the switch does not intercept, and every chapter and page request.
        /// </summary>
        private CDtAlternativeAccessor m_alternativeAccessor;

        #endregion

        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultSettings">初期設定インスタンス</param>
        /// <param name="i_printSettingsHandler">印刷設定ハンドラインスタンス</param>
        /// <param name="i_registerStampManager">登録スタンプ設定インスタンス</param>
        public CDtAlternativeHandler(CDtDefaultSettings i_defaultSettings, CDtPrintSettingsHandler i_printSettingsHandler, CDtStampManager i_registerStampManager)
        {
            // The finally block writes the end log even when one of the argument checks below
            // throws.
            try
            {
                // Only the type names of the three arguments are logged, not their contents.
                CDtDefines.LOGGER.LogFunctionStart("CDtAlternativeHandler.CDtAlternativeHandler", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDefaultSettings", "CDtPrintSettingsHandler", "CDtStampManager");

                // All three checks run before any field is assigned, so a failing check leaves no
                // partly set up instance. The caller gets ArgumentNullException naming the first
                // null argument in this order.
                if (i_defaultSettings == null) throw new ArgumentNullException("i_defaultSettings");
                if (i_printSettingsHandler == null) throw new ArgumentNullException("i_printSettingsHandler");
                if (i_registerStampManager == null) throw new ArgumentNullException("i_registerStampManager");

                this.m_printSettingsHandler = i_printSettingsHandler;
                this.m_registerStampManager = i_registerStampManager;

                // The default settings are used only to build the accessor. This class does not
                // keep its own reference to them.
                this.m_alternativeAccessor = new CDtAlternativeAccessor(i_defaultSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAlternativeHandler.CDtAlternativeHandler");
            }
        }

        #endregion


        #region メソッド

        #region パブリックメソッド

        #region アクセサメソッド
        /// <summary>
        /// ドキュメントの選択肢取得
        /// </summary>
        /// <param name="i_kind">属性項目の種別</param>
        /// <param name="i_device">選択中の装置情報</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>選択肢リスト</returns>
        public IList<CDtAlternativeItem> GetDocumentAlternative(DtAlternativeKind i_kind, CDtDevice i_device, DtPrintMode i_printMode)
        {
            // Starts as null so that, if an exception is thrown before a list is assigned, the end
            // log in finally records null.
            IList<CDtAlternativeItem> result = null;

            try
            {
                // The kind and print mode are logged by value, but the device only by its type
                // name.
                CDtDefines.LOGGER.LogFunctionStart("CDtAlternativeHandler.GetDocumentAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_kind, "CDtDevice", i_printMode);


                // ライブラリにない属性項目の対応
                switch (i_kind)
                {
                    // ヘッダー
                    case DtAlternativeKind.DocumentPageHeader:
                        // 選択肢取得
                        result = this.getDocumentPageHeaderAlternative();
                        // Returning from inside the try still runs the finally block, so the end
                        // log records this list. For this case and every other case of the switch,
                        // i_device and i_printMode have no effect on the result, and no print
                        // settings are read.
                        return result;
                    // フッター
                    case DtAlternativeKind.DocumentPageFooter:
                        // 選択肢取得
                        result = this.getDocumentPageFooterAlternative();
                        // Like the header case, this list depends only on which presets are
                        // installed and not on the current document.
                        return result;
                    // 印刷ページヘッダー(現在使用していない)
                    case DtAlternativeKind.PrintPageHeader:
                        // 選択肢取得
                        result = this.getPrintPageHeaderAlternative();
                        // Uses the print-page header presets rather than the document-page ones
                        // used by the DocumentPageHeader case.
                        return result;
                    // 印刷ページフッター(現在使用していない)
                    case DtAlternativeKind.PrintPageFooter:
                        // 選択肢取得
                        result = this.getPrintPageFooterAlternative();
                        return result;
                    // マクロ
                    case DtAlternativeKind.NeutralMacro:
                        // 選択肢取得
                        result = this.getNeutralMacroAlternative();
                        // This list contains strings rather than enum values. Two of its entries
                        // depend on the current date, so the list can differ between calls.
                        return result;
                    // ページ番号書式
                    case DtAlternativeKind.PageNumberFormat:
                        // 選択肢取得
                        result = this.getPageNumberFormatAlternative();
                        // Gives ten styles with no None entry. The chapter number list below adds
                        // None at the front.
                        return result;
                    // チャプター番号書式(現在使用していない)
                    case DtAlternativeKind.ChapterNumberFormat:
                        // 選択肢取得
                        result = this.getChapterNumberFormatAlternative();
                        return result;
                    // チャプター内ページ番号書式(現在使用していない)
                    case DtAlternativeKind.ChaperInPageNumberFormat:
                        // 選択肢取得
                        result = this.getChaperInPageNumberFormatAlternative();
                        return result;
                    // 選択可能な印刷指示設定のスタンプ
                    case DtAlternativeKind.SelectableStamp:
                        // 選択肢取得
                        result = this.getSelectableStampAlternative();
                        // The only case that reads state from this instance's dependencies: the
                        // registered stamp manager and the document's StampSetting value.
                        return result;
                    // スタンプ枠
                    case DtAlternativeKind.StampEnclosure:
                        // 選択肢取得
                        result = CDtAlternativeUtility.GetStampEncicleAlternative();
                        // This case, Font and FontColor are delegated to static helpers in
                        // CDtAlternativeUtility rather than to methods of this class.
                        return result;
                    // フォント
                    case DtAlternativeKind.Font:
                        // 選択肢取得
                        result = CDtAlternativeUtility.GetFontAlternative();
                        return result;
                    // フォントサイズ
                    case DtAlternativeKind.FontSize:
                        // 選択肢取得
                        result = this.getFontSizeAlternative();
                        // A fixed list of sixteen sizes, identical on every call.
                        return result;
                    // フォントの色
                    case DtAlternativeKind.FontColor:
                        // 選択肢取得
                        result = CDtAlternativeUtility.GetFontColorAlternative();
                        return result;
                    // インデックス紙の文字揃え
                    case DtAlternativeKind.IndexTabPrintAlignment:
                        // 選択肢取得
                        result = this.getIndexTabPrintAlignmentAlternative();
                        // The options come from the DtTabPrintAlignment enum, with int IDs rather
                        // than enum values.
                        return result;
                    // 目次ヘッダー表記
                    case DtAlternativeKind.ContentsHeaderSign:
                        // 選択肢取得
                        result = getContentsHeaderSignAlternative();
                        // This case and the two that follow call static helpers, because those
                        // helpers use no instance state.
                        return result;
                    // 目次ページ番号体系
                    case DtAlternativeKind.ContentsPageNumbering:
                        // 選択肢取得
                        result = getContentsPageNumberingAlternative();
                        return result;
                    // 目次リードライン
                    case DtAlternativeKind.ContentsLeadLine:
                        // 選択肢取得
                        result = getContentsLeadLineAlternative();
                        return result;
                }

                // 印刷書式設定オブジェクトの取得
                CDtPrintSettings l_documentSettings = this.m_printSettingsHandler.GetDocumentPrintSettings();

                // 属性IDへの変換 AlternativeKind--->AttributeID
                DtAttribute l_attributeID = CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(i_kind);

                // 選択肢取得
                result = this.m_alternativeAccessor.GetDocumentAlternative(l_attributeID, l_documentSettings, i_device, i_printMode);
                // Reached only for kinds not listed in the switch. The kind is converted to an
                // attribute ID, and the accessor chooses options from the document settings, the
                // device and the print mode. Any kind that the conversion or the accessor does not
                // support surfaces here as their own behaviour.
                return result;
            }
            finally
            {
                // Logs the returned list. If an exception occurred, it logs whatever result held
                // at that point, which is null when no case had assigned one.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAlternativeHandler.GetDocumentAlternative", "Return = {0}", result);
            }
        }


        /// <summary>
        /// チャプターの選択肢取得
        /// </summary>
        /// <param name="i_chapterIndex">取得対象のチャプターのインデックス</param>
        /// <param name="i_kind">属性項目の種別</param>
        /// <param name="i_device">選択中の装置情報</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>選択肢リスト</returns>
        public IList<CDtAlternativeItem> GetChapterAlternative(int i_chapterIndex, DtAlternativeKind i_kind, CDtDevice i_device, DtPrintMode i_printMode)
        {
            // Unlike the document-level method, no kinds are handled locally here. Every kind,
            // including the header, footer and stamp kinds, is converted to an attribute ID and
            // passed to the accessor.
            IList<CDtAlternativeItem> result = null;

            try
            {
                // The chapter index is passed to GetChapterPrintSettings without a range check in
                // this method. Any bounds rule is whatever that handler enforces.
                CDtDefines.LOGGER.LogFunctionStart("CDtAlternativeHandler.GetChapterAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_chapterIndex, i_kind, "CDtDevice", i_printMode);

                // 印刷書式設定オブジェクトの取得
                CDtPrintSettings l_documentSettings = this.m_printSettingsHandler.GetDocumentPrintSettings();
                // チャプターの印刷書式設定オブジェクトの取得
                CDtPrintSettings l_chapterSettings = this.m_printSettingsHandler.GetChapterPrintSettings(i_chapterIndex);

                // 属性IDへの変換 AlternativeKind--->AttributeID
                DtAttribute l_attributeID = CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(i_kind);

                // 選択肢取得
                result = this.m_alternativeAccessor.GetChapterAlternative(l_attributeID, l_documentSettings, l_chapterSettings, i_device, i_printMode);

                // The accessor receives both the document settings and the chapter settings, so it
                // can weigh the chapter's own values against the document's.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAlternativeHandler.GetChapterAlternative", "Return = {0}", result);
            }
        }
        
        /// <summary>
        /// ページの選択肢取得
        /// </summary>
        /// <param name="i_pageIndex">取得対象のページのインデックス</param>
        /// <param name="i_kind">属性項目の種別</param>
        /// <param name="i_device">選択中の装置情報</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>選択肢リスト</returns>
        public IList<CDtAlternativeItem> GetPageAlternative(int i_pageIndex, DtAlternativeKind i_kind, CDtDevice i_device, DtPrintMode i_printMode)
        {
            // This follows the chapter method step for step, with page settings taken from
            // GetPagePrintSettings in place of chapter settings.
            IList<CDtAlternativeItem> result = null;

            try
            {
                // As with the chapter index, the page index is forwarded unchecked to the print
                // settings handler.
                CDtDefines.LOGGER.LogFunctionStart("CDtAlternativeHandler.GetPageAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_kind, "CDtDevice", i_printMode);

                // 印刷書式設定オブジェクトの取得
                CDtPrintSettings l_documentSettings = this.m_printSettingsHandler.GetDocumentPrintSettings();
                // ページの印刷書式設定オブジェクトの取得
                CDtPrintSettings l_pageSettings = this.m_printSettingsHandler.GetPagePrintSettings(i_pageIndex);

                // 属性IDへの変換 AlternativeKind--->AttributeID
                DtAttribute l_attributeID = CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(i_kind);

                // 選択肢取得
                result = this.m_alternativeAccessor.GetPageAlternative(l_attributeID, l_documentSettings, l_pageSettings, i_device, i_printMode);

                // The document settings are still passed along with the page settings, in the same
                // argument position as in the chapter method.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAlternativeHandler.GetPageAlternative", "Return = {0}", result);
            }
        }

        #endregion

        #region オーバーロードメソッド

        /// <summary>
        /// 文字列変換関数
        /// </summary>
        /// <returns>文字列変換結果</returns>
        public override string ToString()
        {
            // 文字列を取得する
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #endregion


        #region プライベートメソッド

        /// <summary>
        /// 選択可能な印刷指示設定のスタンプの取得
        /// </summary>
        /// <returns>選択肢リスト</returns>
        private IList<CDtAlternativeItem> getSelectableStampAlternative()
        {
            // Builds the stamp options from two sources: the registered stamp manager and the
            // document's StampSetting value.
            List<CDtAlternativeItem> l_list = new List<CDtAlternativeItem>();
            // Exceptions from the cast or the loops propagate, and the finally block logs l_list
            // as it was at that moment, normally empty.
            try
            {
                // This uses the local-function log calls, as do all the private helpers below.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getSelectableStampAlternative");

                // 印刷書式の「使用スタンプ」を取得
                CDtStampManager l_documentStampManager = this.m_registerStampManager;
                // The document's StampSetting value is cast to CDtStampManager. Any other type
                // throws InvalidCastException. A null value passes the cast, but the loop below
                // then throws NullReferenceException.
                CDtStampManager l_documentStampManagerTmp = (CDtStampManager)this.m_printSettingsHandler.GetDocumentValue(DtAttribute.StampSetting);
                // Built from the registered manager, not from the document's manager.
                List<CDtStampData> l_UseStampList = new List<CDtStampData>(); //document_StampManagerの中で有効になっているスタンプリスト
                // Only registered stamps whose State is Valid are kept. Stamps in every
                // other state are dropped from this list.
                foreach (var item in l_documentStampManager.StampList)
                {
                    if (item.State == DtStampState.Valid)
                    {
                        l_UseStampList.Add(item);
                    }
                }

                // Collects document stamps that have no Valid registered counterpart.
                List<CDtStampData> l_StampList_tmp = new List<CDtStampData>(); //document_StampManagerIDからdocument_StampManagerTmpIDを引いたもの
                
                //document_StampManager-document_StampManagerTmp
                foreach (var item in l_documentStampManagerTmp.StampList)
                {
                    bool result = false;
                    // A linear search over the kept registered stamps for each document stamp. For
                    // example, 10 document stamps against 20 kept stamps make at most 200
                    // comparisons.
                    foreach (var use in l_UseStampList)
                    {
                        // A match needs both Id and Name to be equal. A document stamp with the
                        // same Id but a different name counts as unmatched, so it is listed, and
                        // the registered stamp is listed as well. Equals is called on the document
                        // stamp's Id and Name, so these must be non-null here.
                        if (item.Id.Equals(use.Id) && item.Name.Equals(use.Name))
                        {
                            result = true;
                            // The first match is enough. Duplicate entries in the registered list
                            // do not change whether a document stamp is kept.
                            break;
                        }
                    }
                    // Duplicate unmatched document stamps are each added, so duplicates survive
                    // into the result.
                    if (result == false)
                    {
                        l_StampList_tmp.Add(item);
                    }
                }
                // The result lists the unmatched document stamps first, in document order, then
                // the kept registered stamps in registration order. Example: document stamps A and
                // B, with registered Valid stamps B and C, give A, then the registered B,
                // then C.
                l_StampList_tmp.AddRange(l_UseStampList);

                // Each stamp becomes one item whose ID is the CDtStampData object itself and whose
                // Name is empty. Callers read the stamp back from ID.
                foreach (CDtStampData data in l_StampList_tmp)
                {
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    l_list.Add(value);
                }
                // Returns the list built in this call. When both managers hold no stamps, the list
                // is empty rather than null.
                return l_list;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getSelectableStampAlternative", "Return = {0}", l_list);
            }
        }

        /// <summary>
        /// 印刷ページヘッダーの選択肢の取得
        /// </summary>
        /// <returns>印刷ページヘッダーの選択肢</returns>
        private IList<CDtAlternativeItem> getPrintPageHeaderAlternative()
        {
            // The list is created before the try block, so the end log in finally never receives
            // null.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getPrintPageHeaderAlternative");

                // ヘッダーフッタープリセットから選択肢を取得
                foreach (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data in CDtHeaderFooterPrestSettings.GetInstalledPrintPageHeader())
                {
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
                // When no print-page header presets are installed, the caller gets an empty list,
                // not null.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getPrintPageHeaderAlternative", "Return = {0}", result);
            }
        }

        /// <summary>
        /// 印刷ページフッターの選択肢の取得
        /// </summary>
        /// <returns>印刷ページフッターの選択肢</returns>
        private IList<CDtAlternativeItem> getPrintPageFooterAlternative()
        {
            // Mirrors the header method above, drawing on the installed print-page footer presets.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getPrintPageFooterAlternative");

                // ヘッダーフッタープリセットから選択肢を取得
                foreach (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data in CDtHeaderFooterPrestSettings.GetInstalledPrintPageFooter())
                {
                    // The preset object is stored as the ID with an empty Name, matching the other
                    // preset lists, so callers can treat all four preset lists the same way.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getPrintPageFooterAlternative", "Return = {0}", result);
            }
        }

        /// <summary>
        /// ドキュメントページヘッダーの選択肢の取得
        /// </summary>
        /// <returns>ドキュメントページヘッダーの選択肢</returns>
        private IList<CDtAlternativeItem> getDocumentPageHeaderAlternative()
        {
            // Serves the DocumentPageHeader case. Its result depends only on the installed
            // document-page header presets, not on any print settings.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getDocumentPageHeaderAlternative");


                // ヘッダーフッタープリセットから選択肢を取得
                foreach (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data in CDtHeaderFooterPrestSettings.GetInstalledDocumentPageHeader())
                {
                    // Items follow the preset source's order. This method does not sort them or
                    // remove duplicates.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getDocumentPageHeaderAlternative", "Return = {0}", result);
            }
        }

        /// <summary>
        /// ドキュメントページフッターの選択肢の取得
        /// </summary>
        /// <returns>ドキュメントページフッターの選択肢</returns>
        private IList<CDtAlternativeItem> getDocumentPageFooterAlternative()
        {
            // The document-page footer counterpart of the method above, built from
            // GetInstalledDocumentPageFooter.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getDocumentPageFooterAlternative");


                // ヘッダーフッタープリセットから選択肢を取得
                foreach (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data in CDtHeaderFooterPrestSettings.GetInstalledDocumentPageFooter())
                {
                    // Each preset data object becomes the ID, and Name is left empty.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getDocumentPageFooterAlternative", "Return = {0}", result);
            }
        }

        /// <summary>
        /// ページ番号書式の選択肢の取得
        /// </summary>
        /// <returns>ページ番号書式の選択肢</returns>
        private IList<CDtAlternativeItem> getPageNumberFormatAlternative()
        {
            // Unlike the stamp and preset helpers, this method returns after the finally block.
            // The end log is therefore written just before the list is returned.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getPageNumberFormatAlternative");

                // ヘッダーフッターに関する設定から選択肢を取得
                foreach (DtHeaderFooterNumberFormat data in new DtHeaderFooterNumberFormat[] {
                    DtHeaderFooterNumberFormat.Arabia,
                    DtHeaderFooterNumberFormat.ArabiaLeadingZero,
                    DtHeaderFooterNumberFormat.RomanianCapital,
                    DtHeaderFooterNumberFormat.RomanianSmall,
                    DtHeaderFooterNumberFormat.AlphabetCapital,
                    DtHeaderFooterNumberFormat.AlphabetSmall,
                    DtHeaderFooterNumberFormat.LeftToRightNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.RightToLeftNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.FullwidthDecimal,
                    DtHeaderFooterNumberFormat.FullwidthIdeographicDecimal,
                })
                {
                    // The ten styles keep the fixed array order, so Arabia is at index 0 and
                    // RomanianCapital at index 2. There is no None entry in this list.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getPageNumberFormatAlternative", "Return = {0}", result);
            }

            // Not reached if the loop throws. In that case the exception propagates after the end
            // log.
            return result;
        }

        /// <summary>
        /// チャプター番号書式の選択肢の取得
        /// </summary>
        /// <returns>チャプター番号書式の選択肢</returns>
        private IList<CDtAlternativeItem> getChapterNumberFormatAlternative()
        {
            // Starts with None, then follows with the same ten styles in the same order as the
            // page number list. These are typed as DtHeaderFooterNumberFormat rather than
            // DtHeaderFooterNumberFormat, so IDs from the two lists are values of
            // different enum types.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            // Uses the same try/finally layout as the page number format method, with the return
            // after finally.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getChapterNumberFormatAlternative");

                // ヘッダーフッターに関する設定から選択肢を取得
                foreach (DtHeaderFooterNumberFormat data in new DtHeaderFooterNumberFormat[] {
                    DtHeaderFooterNumberFormat.None, 
                    DtHeaderFooterNumberFormat.Arabia,
                    DtHeaderFooterNumberFormat.ArabiaLeadingZero,
                    DtHeaderFooterNumberFormat.RomanianCapital,
                    DtHeaderFooterNumberFormat.RomanianSmall,
                    DtHeaderFooterNumberFormat.AlphabetCapital,
                    DtHeaderFooterNumberFormat.AlphabetSmall,
                    DtHeaderFooterNumberFormat.LeftToRightNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.RightToLeftNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.FullwidthDecimal,
                    DtHeaderFooterNumberFormat.FullwidthIdeographicDecimal,
                })
                {
                    // Because None takes index 0, each style sits one position later than in the
                    // page number list. For example, RomanianCapital is at index 3 here but at
                    // index 2 there.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getChapterNumberFormatAlternative", "Return = {0}", result);
            }

            // Always returns eleven items: None followed by the ten styles.
            return result;
        }

        /// <summary>
        /// チャプター内ページ番号書式の選択肢の取得
        /// </summary>
        /// <returns>チャプター内ページ番号書式の選択肢</returns>
        private IList<CDtAlternativeItem> getChaperInPageNumberFormatAlternative()
        {
            // Gives exactly the same ten styles, in the same order, as the page number format
            // list, with no None entry.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getChaperInPageNumberFormatAlternative");

                // ヘッダーフッターに関する設定から選択肢を取得
                foreach (DtHeaderFooterNumberFormat data in new DtHeaderFooterNumberFormat[] {
                    DtHeaderFooterNumberFormat.Arabia,
                    DtHeaderFooterNumberFormat.ArabiaLeadingZero,
                    DtHeaderFooterNumberFormat.RomanianCapital,
                    DtHeaderFooterNumberFormat.RomanianSmall,
                    DtHeaderFooterNumberFormat.AlphabetCapital,
                    DtHeaderFooterNumberFormat.AlphabetSmall,
                    DtHeaderFooterNumberFormat.LeftToRightNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.RightToLeftNumberVerticallyWideningWithoutLeadingZero,
                    DtHeaderFooterNumberFormat.FullwidthDecimal,
                    DtHeaderFooterNumberFormat.FullwidthIdeographicDecimal,
                })
                {
                    // Every item holds a DtHeaderFooterNumberFormat value as its ID, with an empty
                    // Name.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getChaperInPageNumberFormatAlternative", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ニュートラルマクロの選択肢の取得
        /// </summary>
        /// <returns>ニュートラルマクロの選択肢</returns>
        private IList<CDtAlternativeItem> getNeutralMacroAlternative()
        {
            // Builds ten string options in this order: seven macro texts from
            // CDtHeaderFooterUtility.ToText, then a short and a long date, then the literal
            // "Image".
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                // The macro texts depend on ToText for their exact wording. The date entries are
                // formatted from DateTime.Now under the current culture each time this method
                // runs.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getNeutralMacroAlternative");

                // ヘッダーフッターに関する設定から選択肢を取得
                foreach (string data in new List<string>() { 
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.PageNo ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.PageNoWithHyphen ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.PageNoAndTotalPages ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.ChapterNoAndPageNoInChapter ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.ChapterNameAndPageNoInChapter ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.DocumentName ),
                    CDtHeaderFooterUtility.ToText( DtHeaderFooterMacroFormat.ChapterName ),             // チャプター名
                    DateTime.Now.ToShortDateString(),   // 短い日付書式
                    DateTime.Now.ToLongDateString(),    // 長い日付書式
                    "Image" // ページイメージ
        })
                {
                    // The ID holds the string itself, not an enum value. A caller therefore
                    // identifies a macro option by its text, and the date options only match
                    // within the same day and culture.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getNeutralMacroAlternative", "Return = {0}", result);
            }

            // The count is always ten, whatever ToText returns, because each source entry produces
            // one item.
            return result;
        }

        /// <summary>
        /// フォントサイズの選択肢の取得
        /// </summary>
        /// <returns>フォントサイズの選択肢</returns>
        private IList<CDtAlternativeItem> getFontSizeAlternative()
        {
            // Returns the same fixed list on every call, with no dependence on the device, the
            // settings or the selected font.
            IList<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getFontSizeAlternative");

                // Sixteen sizes in ascending order from 6 to 72. The steps between them are
                // uneven: 2 at first, a single 1 between 10 and 11, then 2 up to 28, then larger
                // jumps to 36, 48 and 72.
                foreach (int data in new int[] { 
                  6 ,
                  8 ,
                  10,
                  11,
                  12,
                  14,
                  16,
                  18,
                  20,
                  22,
                  24,
                  26,
                  28,
                  36,
                  48,
                  72
                })
                {
                    // Each size is stored as an int value in ID, with an empty Name.
                    var value = new CDtAlternativeItem();
                    value.ID = data;
                    value.Name = string.Empty;
                    result.Add(value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getFontSizeAlternative", "Return = {0}", result);
            }

            // Returned after the finally block, as in the other fixed-list helpers.
            return result;
        }
        /// <summary>
        /// インデックス紙の文字揃えの選択肢の取得
        /// </summary>
        /// <returns>インデックス紙の文字揃えの選択肢</returns>
        private IList<CDtAlternativeItem> getIndexTabPrintAlignmentAlternative()
        {
            // This list is typed as List rather than IList, but it is returned through the same
            // IList signature as the others.
            List<CDtAlternativeItem> result = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getIndexTabPrintAlignmentAlternative");

                // インデックス紙の文字揃えの選択肢の取得
                Array l_alignds = Enum.GetValues(typeof(DtTabPrintAlignment));
                // An enum with no members would give an empty array. That case is treated as a
                // failure instead of returning an empty list.
                if (l_alignds.Length > 0)
                {
                    foreach (DtTabPrintAlignment data in l_alignds)
                    {
                        var value = new CDtAlternativeItem();
                        // The ID is cast to int here, whereas the other enum-based lists store the
                        // enum value itself. Callers must therefore compare this list's IDs as
                        // ints.
                        value.ID = (int)data;
                        value.Name = string.Empty;
                        result.Add(value);
                    }
                }
                else
                {
                    // The exception passes through the finally block, so the end log records the
                    // still-empty list before the exception reaches the caller.
                    throw new InvalidOperationException("インデックス紙の文字揃えの選択肢取得に失敗しました。");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getIndexTabPrintAlignmentAlternative", "Return = {0}", result);
            }

            // On success, the list holds one item per enum member.
            return result;
        }

        /// <summary>
        /// 目次ヘッダー表記に使用される選択肢の取得
        /// </summary>
        /// <returns>目次ヘッダー表記に使用される選択肢リスト</returns>
        private static IList<CDtAlternativeItem> getContentsHeaderSignAlternative()
        {
            // This method is static because it uses no instance state. The same applies to the two
            // contents-related helpers after it.
            var result = new List<CDtAlternativeItem>();

            try
            {
                // The logged function name differs from the method's own name, so log searches for
                // this method must use the string shown here.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getAlternativeOfHeaderSignAlternative");

                // There are two options, in the order Applied then NotApplied.
                foreach (var item in new[] { DtContentsHeaderSign.Applied, DtContentsHeaderSign.NotApplied })
                {
                    var alternative = new CDtAlternativeItem();
                    // Only ID is set. Name keeps whatever value CDtAlternativeItem starts with,
                    // rather than the string.Empty the other helpers assign.
                    alternative.ID = item;
                    result.Add(alternative);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getAlternativeOfHeaderSignAlternative", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次ページ番号体系に使用される選択肢の取得
        /// </summary>
        /// <returns>目次ページ番号体系に使用される選択肢リスト</returns>
        private static IList<CDtAlternativeItem> getContentsPageNumberingAlternative()
        {
            // Always returns three options and reads no settings.
            var result = new List<CDtAlternativeItem>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getContentsPageNumberingAlternative");

                // The order is DocumentPageNumber, PrintPageNumber, then FilePageNumber. Callers
                // that select by position depend on this order.
                foreach (var item in new[] { DtContentsPageNumbering.DocumentPageNumber, DtContentsPageNumbering.PrintPageNumber, DtContentsPageNumbering.FilePageNumber })
                {
                    var alternative = new CDtAlternativeItem();
                    // As in the header sign list, Name is not assigned here.
                    alternative.ID = item;
                    result.Add(alternative);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getContentsPageNumberingAlternative", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次リードラインに使用される選択肢の取得
        /// </summary>
        /// <returns>目次リードラインに使用される選択肢リスト</returns>
        private static IList<CDtAlternativeItem> getContentsLeadLineAlternative()
        {
            // Has the same two-option shape as the header sign list, using the DtContentsLeadLine
            // enum instead.
            var result = new List<CDtAlternativeItem>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAlternativeHandler.getContentsLeadLineAlternative");

                // The order is Applied then NotApplied, and the IDs are DtContentsLeadLine values.
                foreach (var item in new[] { DtContentsLeadLine.Applied, DtContentsLeadLine.NotApplied })
                {
                    var alternative = new CDtAlternativeItem();
                    alternative.ID = item;
                    result.Add(alternative);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAlternativeHandler.getContentsLeadLineAlternative", "Return = {0}", result);
            }

            // Returned after the finally block, so the end log has already recorded this two-item
            // list.
            return result;
        }

        #endregion

        #endregion
    }
}
