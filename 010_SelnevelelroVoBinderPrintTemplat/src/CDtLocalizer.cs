/*
 * Turns a template's print settings into a list of localized name/value items for display, one
 * CDtSettingString per setting. There are two entry points. GetSettingStrings builds the preview
 * list and GetCompatibleSettingStrings builds the list for compatible output. Each stores its
 * arguments in shared static fields under one lock, then runs a fixed, lazily built list of
 * private getters. Each getter reads those fields, decides whether its item applies, and returns
 * either an item or null; null items are dropped. Names and most values come from a
 * ResourceDictionary built once at static initialization, which also fixes inch or millimetre
 * display. Device-specific values come from the caller's printer string dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Globalization;

using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using Convert = System.Convert;
    /// <summary>
    /// テンプレートの設定項目を文字列に変換するクラスです。
    /// </summary>
    public static class CDtLocalizer
    {
        private const string LOG_CLASS_NAME = "CDtLocalizer";

        /// <summary>
        /// Glossary files that initResourceDictionary merges into a new ResourceDictionary when the
        /// application resources do not already hold the Binder strings. The editor file is added
        /// before the shared one, so its entries go into the merged collection first.
        /// </summary>
        private const string EDITOR_FILE_NAME = "gl_elrovo_binder_editor.xaml";
        private const string SHARE_FILE_NAME = "gl_elrovo_share.xaml";

        /// <summary>
        /// プリセット関連のプロパティを持っているか？
        /// </summary>
        private static bool s_isPreset = false;
        /// <summary>
        /// インチのロケールである場合にTrueとなります。
        /// </summary>
        private static bool s_isInchLocale = false;

        /// <summary>
        /// テンプレートの設定項目を文字列に変換した設定値をリストで返します。
        /// </summary>
        /// <param name="i_printSettings">変換する設定値</param>
        /// <param name="i_templateAttributeSettingsStrings">プリンタから取得した文字列を添付し獲得させます。</param>
        /// <param name="i_isPreset">変換する設定値がプリセットに関連するのか</param>
        /// <param name="i_isAutoPaperOrient">自動になっているか？</param>
        /// <returns>テンプレートの設定項目を文字列に変換した設定値のリスト</returns>
        public static IList<CDtSettingString> GetSettingStrings(IDtPrintSettings i_printSettings, Dictionary<DtTemplateAttribute, string> i_templateAttributeSettingsStrings, bool i_isPreset, bool i_isAutoPaperOrient)
        {
            // Set only inside the lock after every getter has run. Any exception is rethrown by
            // the catch below, so a normal return never hands back this initial null.
            IList<CDtSettingString> retList = null;
            try
            {
                // The two collection arguments are logged by type name only, while the preset and
                // auto-orientation flags are logged by value, so the log shows which branch the
                // getters will take.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLocalizer.GetSettingStrings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", "IDtPrintSettings", "Dictionary<DtTemplateAttribute, String>", i_isPreset, i_isAutoPaperOrient);

                // Both arguments are checked before the lock is taken, so a null never reaches the
                // shared static fields the getters read. The exception is logged here and once
                // more by the outer catch before it reaches the caller.
                if (i_printSettings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_printSettings", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_templateAttributeSettingsStrings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_templateAttributeSettingsStrings", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Every getter reads s_printSettings, s_templateAttributeSettingsStrings and the
                // two flags as statics rather than as parameters. Storing them and running the
                // whole getter list therefore has to happen inside one lock; without it, a
                // concurrent call could swap the settings halfway through the list. The same lock
                // also guards the lazy creation of the delegate list.
                lock (s_lockObject)
                {
                    // These assignments overwrite whatever the previous call, preview or
                    // compatible, left behind. s_latestPrintSettings is not touched here and keeps
                    // its last value. Among the shown getters, only getPaperSizeDataForCompatible
                    // reads it, and that getter is not in the preview list.
                    s_printSettings = i_printSettings;
                    s_templateAttributeSettingsStrings = i_templateAttributeSettingsStrings;
                    s_isPreset = i_isPreset;
                    s_isAutoPaperOrient = i_isAutoPaperOrient;

                    // The delegate list is created on the first preview call and reused on every
                    // later call. Its order is the order of the returned items, so inserting a
                    // getter at a new position changes where that row appears in the preview.
                    if (s_getPreviewSettingStringMethodList == null)
                    {
                        // プレビュー用取得メソッドの設定
                        s_getPreviewSettingStringMethodList = new List<Func<CDtSettingString>>();
                        // Paper size comes first and is always produced. The orientation, layout
                        // and binding getters that follow test the same paper size to decide
                        // whether they apply.
                        s_getPreviewSettingStringMethodList.Add(getPaperSizeData);                           // 用紙サイズ
                        s_getPreviewSettingStringMethodList.Add(getPaperOrientData);                         // 用紙方向
                        s_getPreviewSettingStringMethodList.Add(getPageLayoutData);                          // 面付／原稿方向
                        s_getPreviewSettingStringMethodList.Add(getBorderlineData);                          // 裁断線付加
                        s_getPreviewSettingStringMethodList.Add(getScaleAccordingPrintAreaData);             // プリント可能域に合わせて縮小
                        s_getPreviewSettingStringMethodList.Add(getPrintAreaTypeData);                       // プリント可能域
                        s_getPreviewSettingStringMethodList.Add(getManuscriptArrageData);                    // 原稿配置
                        s_getPreviewSettingStringMethodList.Add(getChapterEndData);                          // 章区切り設定
                        // Color mode is placed directly before the two-tone combination item
                        // because that item appears only when this color mode is TwoTone.
                        s_getPreviewSettingStringMethodList.Add(getColorModeData);                           // 色モード
                        s_getPreviewSettingStringMethodList.Add(getTwoToneColorCombinationsData);            // 2トーン色の組み合わせ
                        // Print style drives many later rows. Booklet-only items, such as book
                        // opening and the booklet adjustment, print method and sheet count, appear
                        // only for Booklet. Items such as binding location, margin, staple, hole
                        // punch, folding, back cover, tab paper and inserted sheets are hidden for
                        // it.
                        s_getPreviewSettingStringMethodList.Add(getPrintStyleData);                          // プリントスタイル
                        s_getPreviewSettingStringMethodList.Add(getBindingLocationData);                     // とじピン
                        s_getPreviewSettingStringMethodList.Add(getMarginData);                              // とじしろ
                        s_getPreviewSettingStringMethodList.Add(getMarginManuscriptAdjustmentData);          // とじしろの原稿調整
                        // Staple and staple position are separate rows in the preview. The
                        // compatible list replaces them with one combined staple row.
                        s_getPreviewSettingStringMethodList.Add(getStapleData);                              // ステープル
                        s_getPreviewSettingStringMethodList.Add(getStaplePositionData);                      // ステープル位置
                        s_getPreviewSettingStringMethodList.Add(getHolePunchData);                           // パンチ穴
                        s_getPreviewSettingStringMethodList.Add(getFoldingData);                             // 折り
                        s_getPreviewSettingStringMethodList.Add(getFoldPatternData);                         // 折りの方向
                        s_getPreviewSettingStringMethodList.Add(getBookletTypeData);                         // 製本種類
                        s_getPreviewSettingStringMethodList.Add(getBookOpeningData);                         // 開き
                        s_getPreviewSettingStringMethodList.Add(getBookletManuscriptAdjustmentData);         // 冊子出力用：原稿調整
                        s_getPreviewSettingStringMethodList.Add(getBooketPrintMethodData);                   // 冊子出力用：印刷方法
                        s_getPreviewSettingStringMethodList.Add(getBooketSheetData);                         // 冊子出力用：１組の冊数
                        // Output method, copies for offset, output bin and face up/down read
                        // device output attributes, and each is skipped when its attributes are
                        // missing from the settings.
                        s_getPreviewSettingStringMethodList.Add(getOutputMethodData);                        // 排紙方法設定
                        s_getPreviewSettingStringMethodList.Add(getNumberOfCopiesForOffsetData);             // オフセット時組数
                        s_getPreviewSettingStringMethodList.Add(getOutputBinData);                           // 排紙ビン設定
                        s_getPreviewSettingStringMethodList.Add(getFaceUpDownData);                          // フェイスアップ／ダウン設定
                        s_getPreviewSettingStringMethodList.Add(getPaperSourceData);                         // 給紙トレイ
                        s_getPreviewSettingStringMethodList.Add(getFrontCoverData);                          // 表紙
                        s_getPreviewSettingStringMethodList.Add(getBackCoverData);                           // 裏表紙
                        s_getPreviewSettingStringMethodList.Add(getTabPaperData);                            // インデックス紙
                        s_getPreviewSettingStringMethodList.Add(getInsertedSheetData);                       // 挿入紙
                        s_getPreviewSettingStringMethodList.Add(getPrintFirstPageData);                      // 最初のページをプリント
                        s_getPreviewSettingStringMethodList.Add(getPrintLastPageData);                       // 最後のページをプリント
                        s_getPreviewSettingStringMethodList.Add(getSecurityPrintData);                       // セキュリティ印刷
                        // Each header/footer group starts with an on/off row that is always
                        // produced. The header and footer name rows after it appear only when that
                        // switch is on.
                        s_getPreviewSettingStringMethodList.Add(getLayoutedPageHeaderFooterData);            // レイアウト印刷用：ヘッダー・フッターの挿入設定
                        s_getPreviewSettingStringMethodList.Add(getLayoutedPageHeaderData);                  // レイアウト印刷用：ヘッダー
                        s_getPreviewSettingStringMethodList.Add(getLayoutedPageFooterData);                  // レイアウト印刷用：フッター
                        s_getPreviewSettingStringMethodList.Add(getDocumentPageHeaderFooterData);            // 文書ページ用：ヘッダー・フッターの挿入設定
                        s_getPreviewSettingStringMethodList.Add(getDocumentPageHeaderData);                  // 文書ページ用：ヘッダー
                        s_getPreviewSettingStringMethodList.Add(getDocumentPageFooterData);                  // 文書ページ用：フッター
                        s_getPreviewSettingStringMethodList.Add(getStampData);                               // スタンプ印刷設定
                        s_getPreviewSettingStringMethodList.Add(getStampNameData);                           // スタンプ印刷：スタンプ名
                    }

                    // Reused for each getter result. A fresh list is built on every call, so
                    // callers never share a list between calls.
                    CDtSettingString settingString = null;
                    List<CDtSettingString> settingStringList = new List<CDtSettingString>();
                    // Each getter decides for itself whether its item applies. A null return hides
                    // the item for the current settings and is skipped. An exception from any
                    // getter aborts the whole list, because it is rethrown rather than collected.
                    foreach (Func<CDtSettingString> getMethodWork in s_getPreviewSettingStringMethodList)
                    {
                        settingString = getMethodWork();
                        if (settingString != null)
                        {
                            settingStringList.Add(settingString);
                        }
                    }
                    retList = settingStringList;
                }
            }
            catch (Exception ex)
            {
                // Exceptions already logged inside a getter are logged once more here, then
                // rethrown unchanged with their original stack trace.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so every start entry in the log has a matching
                // end entry.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLocalizer.GetSettingStrings", "Return = {0}", "IList<CDtSettingString>");
            }
            return retList;
        }

        /// <summary>
        /// ローカライズ情報取得
        /// </summary>
        /// <param name="i_uid">uid</param>
        /// <returns>指定uidが見つかった場合、ローカライズ情報を返却。見つからない場合、空文字。</returns>
        public static string GetResourceString(string i_uid)
        {
            // Replaced by the indexer result below. The 'as string' cast turns any entry that is
            // not a string into null, so a caller can receive null as well as text.
            string result = string.Empty;

            try
            {
                // No lock is taken because the dictionary is only read here. Static initialization
                // has already built s_resourceDictionary before this line can run, so the first
                // call from any caller may trigger the glossary loading.
                result = s_resourceDictionary[i_uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// 変換した最新の設定項目に互換性のある値を置き換えた結果のテンプレート設定情報を文字列に変換した結果を返します。
        /// </summary>
        /// <param name="i_compatiblePrintSettings">変換する設定値</param>
        /// <param name="i_latestPrintSettings">最新の変換された設定値</param>
        /// <param name="i_templateAttributeSettingsStrings">プリンタから取得した文字列を添付し獲得させます。</param>
        /// <returns>テンプレートの設定項目を文字列に変換した設定値のリスト</returns>
        internal static IList<CDtSettingString> GetCompatibleSettingStrings(CDtPrintSettings i_compatiblePrintSettings,
            CDtPrintSettings i_latestPrintSettings, Dictionary<DtTemplateAttribute, string> i_templateAttributeSettingsStrings)
        {
            // Assigned only inside the lock after the compatible getter list has run. If a getter
            // throws, the exception propagates and this value is never returned.
            IList<CDtSettingString> retList = null;

            try
            {
                // Both settings arguments are logged by type name only. There are no flag
                // arguments here because this path fixes both flags itself.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLocalizer.GetCompatibleSettingStrings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtPrintSettings", "CDtPrintSettings", "Dictionary<DtTemplateAttribute, String>");

                // There are no null checks here. A null compatible settings object or a null
                // dictionary surfaces as an exception inside the first getter that uses it.
                // s_isAutoPaperOrient is cleared below, so the getters use the stored settings
                // whatever the last GetSettingStrings call passed.
                lock (s_lockObject)
                {
                    // The compatible settings become s_printSettings, so every getter shared with
                    // the preview list reads the compatible values. Paper size alone is read from
                    // i_latestPrintSettings, by the compatible paper size getter.
                    s_printSettings = i_compatiblePrintSettings;
                    s_latestPrintSettings = i_latestPrintSettings;
                    s_templateAttributeSettingsStrings = i_templateAttributeSettingsStrings;
                    // Compatible output always uses the non-preset, non-auto-orient resource
                    // keys, whatever the last preview call passed.
                    s_isPreset = false;
                    s_isAutoPaperOrient = false;

                    // Built once on first use, like the preview list, but with its own getter set.
                    // Paper size and staple use compatible variants. Printable-area fitting is a
                    // plain on/off item. The inserted header and footer are reported by one on/off
                    // row plus one position row per subject. The order here is the order of the
                    // returned list.
                    if (s_getCompatibleSettingStringMethodList == null)
                    {
                        // 差分表示用取得メソッドの設定
                        s_getCompatibleSettingStringMethodList = new List<Func<CDtSettingString>>();
                        s_getCompatibleSettingStringMethodList.Add(getPaperSizeDataForCompatible);           // 用紙サイズ
                        s_getCompatibleSettingStringMethodList.Add(getPaperOrientData);                      // 用紙方向
                        s_getCompatibleSettingStringMethodList.Add(getPageLayoutData);                       // 面付／原稿方向
                        s_getCompatibleSettingStringMethodList.Add(getFitPrintableAreaDataForCompatible);    // プリント可能サイズに合わせて縮小
                        s_getCompatibleSettingStringMethodList.Add(getChapterEndData);                       // 章区切り設定
                        s_getCompatibleSettingStringMethodList.Add(getPrintStyleData);                       // プリントスタイル
                        s_getCompatibleSettingStringMethodList.Add(getBindingLocationData);                  // とじピン
                        s_getCompatibleSettingStringMethodList.Add(getBookletTypeData);                      // 製本種/冊子のセンター部
                        s_getCompatibleSettingStringMethodList.Add(getBookOpeningData);                      // 開き
                        s_getCompatibleSettingStringMethodList.Add(getColorModeData);                        // 色モード
                        s_getCompatibleSettingStringMethodList.Add(getStapleDataForCompatible);              // ステープル
                        s_getCompatibleSettingStringMethodList.Add(getHolePunchData);                        // パンチ穴
                        s_getCompatibleSettingStringMethodList.Add(getPaperSourceData);                      // 給紙トレイ
                        s_getCompatibleSettingStringMethodList.Add(getFrontCoverData);                       // 表紙
                        s_getCompatibleSettingStringMethodList.Add(getBackCoverData);                        // 裏表紙
                        s_getCompatibleSettingStringMethodList.Add(getTabPaperData);                         // インデックス紙
                        s_getCompatibleSettingStringMethodList.Add(getInsertedSheetData);                    // 挿入紙
                        s_getCompatibleSettingStringMethodList.Add(getHeaderFooterData);                     // 差し込み：ヘッダー／フッター
                        s_getCompatibleSettingStringMethodList.Add(getHeaderFooterPageNumberData);           // 差し込み：頁番号
                        s_getCompatibleSettingStringMethodList.Add(getHeaderFooterChapterNameData);          // 差し込み：章名
                        s_getCompatibleSettingStringMethodList.Add(getHeaderFooterDocumentNameData);         // 差し込み：文書名
                        s_getCompatibleSettingStringMethodList.Add(getHeaderFooterFreeTextData);             // 差し込み：フリー文字
                    }

                    CDtSettingString settingString = null;
                    List<CDtSettingString> settingStringList = new List<CDtSettingString>();
                    // A null from a getter hides the item. This method has no catch, so an
                    // exception is logged inside the getter and then reaches the caller. The
                    // finally block still writes the end log.
                    foreach (Func<CDtSettingString> getMethodWork in s_getCompatibleSettingStringMethodList)
                    {
                        settingString = getMethodWork();
                        if (settingString != null)
                        {
                            settingStringList.Add(settingString);
                        }
                    }
                    retList = settingStringList;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLocalizer.GetCompatibleSettingStrings", "Return = {0}", "IList<CDtSettingString>");
            }
            return retList;
        }
        
        /// <summary>
        /// ResourceDictionaryを初期化します。
        /// </summary>
        /// <returns>初期化した後のResourceDictionaryのインスタンス</returns>
        private static ResourceDictionary initResourceDictionary()
        {
            // Runs only once, from the static initializer of s_resourceDictionary. Static field
            // initializers run in textual order, so s_isInchLocale, declared above with false, is
            // already initialized when this method sets it. Moving that field declaration below
            // s_resourceDictionary would reset the unit choice to millimetres after this method
            // runs.
            ResourceDictionary resourceDictionary = null;
            try
            {
                // 全て、Binderのリソースが取り込まれているか確認する
                string gl_unt_0001_0001 = Application.Current.TryFindResource("GL_UNT_0001_0001") as string;
                string template_settings_item_paper_size = Application.Current.TryFindResource("TEMPLATE_SETTINGS_ITEM_PAPER_SIZE") as string;
                // When both keys are found, the application's own dictionary is used directly and
                // no glossary file is loaded. When either key is missing, a separate dictionary is
                // built from the two glossary files.
                if (gl_unt_0001_0001 != null && template_settings_item_paper_size != null)
                {
                    // Application内の共有リソースを取得する。
                    resourceDictionary = Application.Current.Resources;
                }
                else
                {
                    // 新たにResourceDictionaryを作成する
                    resourceDictionary = new ResourceDictionary();

                    // グロサリーファイルの読込み(Editor共通・Print共通)
                    CDtGlossaryHelper.AddGlossaryResource(resourceDictionary.MergedDictionaries, EDITOR_FILE_NAME);
                    CDtGlossaryHelper.AddGlossaryResource(resourceDictionary.MergedDictionaries, SHARE_FILE_NAME);

                    // 取得できなかった場合、作成した方から取得する
                    if (gl_unt_0001_0001 == null)
                    {
                        gl_unt_0001_0001 = resourceDictionary["GL_UNT_0001_0001"] as string;
                    }
                }

                // The unit choice is an exact, case-sensitive string comparison. Only the value
                // "mm" selects millimetres. Any other value selects inches, including "MM" and
                // null when the key exists in neither place.
                if (gl_unt_0001_0001 == "mm")
                {
                    // ミリメートル単位なのでインチではない
                    s_isInchLocale = false;
                }
                else
                {
                    // ミリメートル単位以外はインチとする
                    s_isInchLocale = true;
                }
            }
            catch (Exception ex)
            {
                // An exception here escapes the static field initializer. The runtime then wraps
                // it in a TypeInitializationException, and every later use of the class in the
                // process fails with that same exception.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return resourceDictionary;
        }

        /// <summary>
        /// 用紙サイズの文字列を取得します。
        /// </summary>
        /// <returns>用紙サイズの文字列</returns>
        private static CDtSettingString getPaperSizeData()
        {
            // Stays null only if an exception is thrown. Every other path returns an item, so the
            // paper size row is always listed.
            CDtSettingString paperSizeData = null;

            try
            {
                paperSizeData = new CDtSettingString();
                // Value starts empty so that an ordinary size with no printer string still yields
                // an item, with an empty value, rather than no item.
                paperSizeData.Value = string.Empty;
                paperSizeData.DependenceDevice = false;
                paperSizeData.Attribute = DtTemplateAttribute.PaperSize;
                paperSizeData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PAPER_SIZE"] as string;

                // The stored size is converted to int so it can be compared both with
                // PaperKind.Custom, whose value is 0 in System.Drawing.Printing, and with the
                // mixed paper ids in the switch below.
                int paperSizeValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperSize), CultureInfo.InvariantCulture);

                // A custom size is shown with the match-original-size text instead of a dimension,
                // and it stays device-independent.
                if (Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture) == paperSizeValue) //ユーザ定義サイズ？
                {
                    paperSizeData.Value = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MACTCHORIGINALSIZE"] as string;
                }
                else if (CDtMixedPaperInformation.IsMixedPaper(paperSizeValue))
                {
                    string mixedPaperStr = string.Empty;
                    switch (paperSizeValue)
                    {
                        case (int)DtPaperSize.MixedPaperLTRLGL:
                            mixedPaperStr = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTRLGL"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperLTR1117:
                            mixedPaperStr = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTR1117"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperB5B4:
                            mixedPaperStr = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_B5B4"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperA4A3:
                            mixedPaperStr = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_A4A3"] as string;
                            break;
                    }

                    // Reached with an empty string when IsMixedPaper accepts an id that none of
                    // the four cases handle, or when the glossary text is missing or empty. The
                    // method then throws, and because the catch rethrows, the whole list fails
                    // instead of showing a blank size.
                    if (string.IsNullOrEmpty(mixedPaperStr))
                    {
                        throw new InvalidOperationException("混載IDが不正のため文字列取得できませんでした。");
                    }
                    else
                    {
                        paperSizeData.Value = mixedPaperStr;
                    }
                }
                else
                {
                    // ユーザ定義サイズでない時はプリンタ・用紙毎の用紙サイズを取得する
                    if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.PaperSize))
                    {
                        paperSizeData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.PaperSize];
                        paperSizeData.DependenceDevice = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return paperSizeData as CDtSettingString;
        }

        /// <summary>
        /// 用紙方向の文字列を取得します。
        /// </summary>
        /// <returns>用紙方向の文字列</returns>
        private static CDtSettingString getPaperOrientData()
        {
            CDtSettingString paperOrientData = null;

            try
            {
                // Orientation is irrelevant for a custom paper size, so the item is omitted (null)
                // and GetSettingStrings skips it.
                int paperSizeValue = Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture);
                if (paperSizeValue == Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperSize), CultureInfo.InvariantCulture))
                {
                    // ユーザ定義サイズで、この設定値が未使用なので、ページ出力しない
                    // ここに来る場合、呼出し元で Null を渡す物なので return Null と同値となる
                    paperOrientData = null;
                }
                else
                {
                    paperOrientData = new CDtSettingString();
                    paperOrientData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PAPER_ORIENT"] as string;
                    paperOrientData.DependenceDevice = false;
                    paperOrientData.Attribute = DtTemplateAttribute.PaperOrient;

                    // Preset-related settings and auto orientation both display Portrait, whatever
                    // orientation is stored. GetCompatibleSettingStrings clears both flags, so
                    // compatible output always shows the stored orientation.
                    if (s_isPreset || s_isAutoPaperOrient)
                    {
                        // プリセットに関連する場合や、自動の場合は縦固定
                        string resourceKeyTmp = s_resourceManager.GetResourceKey(DtPaperOrient.Portrait, false);
                        paperOrientData.Value = s_resourceDictionary[resourceKeyTmp] as string;
                    }
                    else
                    {
                        // プリントサイズ指定の場合  プリントサイズはユーザー指定値
                        int paperOrientValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperOrient), CultureInfo.InvariantCulture);
                        string resourceKeyEx = s_resourceManager.GetResourceKey((DtPaperOrient)paperOrientValue, false);
                        paperOrientData.Value = s_resourceDictionary[resourceKeyEx] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return paperOrientData as CDtSettingString;
        }

        /// <summary>
        /// 面付/原稿方向の文字列を取得します。
        /// </summary>
        /// <returns>面付/原稿方向の文字列</returns>
        private static CDtSettingString getPageLayoutData()
        {
            CDtSettingString pageLayoutData = null;

            try
            {
                pageLayoutData = new CDtSettingString();
                pageLayoutData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PAGE_LAYOUT"] as string;
                pageLayoutData.DependenceDevice = false;
                pageLayoutData.Attribute = DtTemplateAttribute.PageLayout;

                // The key is chosen by one of two lookups below. Both feed the same dictionary
                // read at the end, so the layout row is always produced.
                string resourceKey = string.Empty;
                DtPageLayout pageLayout = (DtPageLayout)s_printSettings.GetValue(DtAttribute.PageLayout);

                // A special key is used only when auto orientation is on and the layout is TwoUp,
                // and it depends on the page order alone. Every other combination, including auto
                // orientation with OneUp, uses the key built from layout, orientation, order and
                // the preset flag.
                if (s_isAutoPaperOrient && pageLayout == DtPageLayout.TwoUp)
                {
                    resourceKey = s_resourceManager.GetResourceKey4AutoPaperOrient(DtAttribute.PageLayout, (DtPageLayoutOrder)s_printSettings.GetValue(DtAttribute.PageLayoutOrder));
                }
                else
                {
                    // All three values are converted to int and cast back to their enums, so the
                    // key lookup receives typed values whatever numeric type the settings store.
                    int pageLayoutValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PageLayout), CultureInfo.InvariantCulture);
                    int pageLayoutOrderValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PageLayoutOrder), CultureInfo.InvariantCulture);
                    int paperOrient = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperOrient), CultureInfo.InvariantCulture);

                    resourceKey = s_resourceManager.GetResourceKey((DtPageLayout)pageLayoutValue, (DtPaperOrient)paperOrient, (DtPageLayoutOrder)pageLayoutOrderValue, s_isPreset);
                }
                pageLayoutData.Value = s_resourceDictionary[resourceKey] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return pageLayoutData as CDtSettingString;
        }

        /// <summary>
        /// 章区切り設定の文字列を取得します。
        /// </summary>
        /// <returns>章区切り設定の文字列</returns>
        private static CDtSettingString getChapterEndData()
        {
            CDtSettingString chapterEndData = null;

            try
            {
                chapterEndData = new CDtSettingString();
                chapterEndData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_CHAPTER_END"] as string;
                chapterEndData.DependenceDevice = false;
                chapterEndData.Attribute = DtTemplateAttribute.ChapterEnd;

                // Chapter end has no preset-specific key; false is passed, so preset and
                // non-preset templates show the same text.
                int chapterEndValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.ChapterEnd), CultureInfo.InvariantCulture);
                string resourceKey = s_resourceManager.GetResourceKey((DtChapterEnd)chapterEndValue, false);
                chapterEndData.Value = s_resourceDictionary[resourceKey] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return chapterEndData as CDtSettingString;
        }

        /// <summary>
        /// プリントスタイルの文字列を取得します。
        /// </summary>
        /// <returns>プリントスタイルの文字列</returns>
        private static CDtSettingString getPrintStyleData()
        {
            CDtSettingString printStyleData = null;

            try
            {
                printStyleData = new CDtSettingString();
                printStyleData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PRINT_STYLE"] as string;
                printStyleData.DependenceDevice = false;
                printStyleData.Attribute = DtTemplateAttribute.PrintStyle;

                // This row is always produced. Its value is also the print style that many other
                // getters test to show or hide their rows.
                int printStyleValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PrintStyle), CultureInfo.InvariantCulture);
                string resourceKey = s_resourceManager.GetResourceKey((DtPrintStyle)printStyleValue, false);
                printStyleData.Value = s_resourceDictionary[resourceKey] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return printStyleData as CDtSettingString;
        }

        /// <summary>
        /// とじ位置の文字列を取得します。
        /// </summary>
        /// <returns>とじ位置の文字列</returns>
        private static CDtSettingString getBindingLocationData()
        {
            CDtSettingString bindingLocationData = null;

            try
            {
                // Omitted for booklets and for a custom paper size. Both sides of the size test
                // are converted to int, so a stored 0 (PaperKind.Custom) hides the row. For
                // booklets, the book opening and booklet type rows appear instead.
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle) &&       // ！冊子
                    (Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture) != Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperSize), CultureInfo.InvariantCulture))) // ユーザ定義サイズではない
                {
                    bindingLocationData = new CDtSettingString();
                    bindingLocationData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_BINDING_LOCATION"] as string;
                    bindingLocationData.DependenceDevice = false;
                    bindingLocationData.Attribute = DtTemplateAttribute.BindingLocation;

                    string resourceKey = string.Empty;

                    // With auto orientation, the key comes from orientation and binding location
                    // without the preset flag. Otherwise the preset flag also takes part in
                    // choosing the key.
                    if (s_isAutoPaperOrient)
                    {
                        resourceKey = s_resourceManager.GetResourceKey4AutoPaperOrient(DtAttribute.BindingLocation, (DtPaperOrient)s_printSettings.GetValue(DtAttribute.PaperOrient),
                            (DtBindingLocation)s_printSettings.GetValue(DtAttribute.BindingLocation));
                    }
                    else
                    {
                        int bindingLocationValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.BindingLocation), CultureInfo.InvariantCulture);
                        int paperOrient = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PaperOrient), CultureInfo.InvariantCulture);
                        resourceKey = s_resourceManager.GetResourceKey((DtBindingLocation)bindingLocationValue, (DtPaperOrient)paperOrient, s_isPreset);
                    }
                    
                    bindingLocationData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bindingLocationData as CDtSettingString;
        }

        /// <summary>
        /// 色モードの文字列を取得します。
        /// </summary>
        /// <returns>色モードの文字列</returns>
        private static CDtSettingString getColorModeData()
        {
            CDtSettingString colorModeData = null;

            try
            {
                colorModeData = new CDtSettingString();
                colorModeData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_COLOR_MODE"] as string;
                colorModeData.DependenceDevice = false;
                colorModeData.Attribute = DtTemplateAttribute.ColorMode;

                // This row is always produced. The two-tone combination item that follows it in
                // the preview list appears only when this value is TwoTone.
                int colorModeValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.ColorMode), CultureInfo.InvariantCulture);
                string resourceKey = s_resourceManager.GetResourceKey((DtColorMode)colorModeValue, false);
                colorModeData.Value = s_resourceDictionary[resourceKey] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return colorModeData as CDtSettingString;
        }

        /// <summary>
        /// パンチ穴の文字列を取得します。
        /// </summary>
        /// <returns>パンチ穴の文字列</returns>
        private static CDtSettingString getHolePunchData()
        {
            CDtSettingString holePunchData = null;

            try
            {
                // Hidden for booklets, the same rule as staple, back cover, tab paper and inserted
                // sheets.
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))        // ！冊子
                {
                    holePunchData = new CDtSettingString();
                    holePunchData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_HOLE_PUNCH"] as string;
                    // Value starts empty so that a punch setting other than Off with no printer
                    // string still produces an item, shown with an empty value.
                    holePunchData.Value = string.Empty;
                    holePunchData.DependenceDevice = false;
                    holePunchData.Attribute = DtTemplateAttribute.HolePunch;

                    DtHolePunch holePunch = (DtHolePunch)s_printSettings.GetValue(DtAttribute.HolePunch);
                    // Off is described from the glossary, taking the preset flag into account. Any
                    // other punch setting is device-specific, so its text comes from the printer
                    // string dictionary and the item is marked device-dependent.
                    if (DtHolePunch.Off == holePunch)
                    {
                        string resourceKey = s_resourceManager.GetResourceKey(holePunch, s_isPreset);
                        holePunchData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                    else
                    {
                        if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.HolePunch))
                        {
                            holePunchData.DependenceDevice = true;
                            holePunchData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.HolePunch];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return holePunchData as CDtSettingString;
        }

        /// <summary>
        /// 開きの文字列を取得します。
        /// </summary>
        /// <returns>開きの文字列</returns>
        private static CDtSettingString getBookOpeningData()
        {
            CDtSettingString bookOpeningData = null;

            try
            {
                // Shown only for booklets, the reverse of the binding location condition. With
                // auto orientation, the key depends on the opening value alone. Otherwise the
                // preset flag also selects the key.
                if (DtPrintStyle.Booklet == (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // 冊子
                {
                    bookOpeningData = new CDtSettingString();
                    bookOpeningData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_BOOK_OPENING"] as string;
                    bookOpeningData.DependenceDevice = false;
                    bookOpeningData.Attribute = DtTemplateAttribute.BookOpening;

                    string resourceKey = string.Empty;

                    if (s_isAutoPaperOrient)
                    {
                        resourceKey = s_resourceManager.GetResourceKey4AutoPaperOrient(DtAttribute.BookOpening, (DtBookOpening)s_printSettings.GetValue(DtAttribute.BookOpening));
                    }
                    else
                    {
                        int bookOpeningValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.BookOpening), CultureInfo.InvariantCulture);
                        resourceKey = s_resourceManager.GetResourceKey((DtBookOpening)bookOpeningValue, s_isPreset);
                    }

                    bookOpeningData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bookOpeningData as CDtSettingString;
        }

        /// <summary>
        /// 製本種類の文字列を取得します。
        /// </summary>
        /// <returns>製本種類の文字列</returns>
        private static CDtSettingString getBookletTypeData()
        {
            CDtSettingString bookletTypeData = null;

            try
            {
                // Booklet-only, like book opening. The type read here is also what
                // getOutputMethodData and canOutputBin test for saddle stitching.
                if (DtPrintStyle.Booklet == (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // 冊子
                {
                    bookletTypeData = new CDtSettingString();
                    bookletTypeData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_BOOKLET_TYPE"] as string;
                    bookletTypeData.DependenceDevice = false;
                    bookletTypeData.Attribute = DtTemplateAttribute.BindingCenter;

                    // The value is read from the BindingCenter attribute and cast to
                    // DtBookletType. The item is tagged BindingCenter, so the template attribute
                    // matches the stored attribute rather than the enum name.
                    int bookletTypeValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.BindingCenter), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtBookletType)bookletTypeValue, false);
                    bookletTypeData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bookletTypeData as CDtSettingString;
        }

        /// <summary>
        /// 給紙トレイの文字列を取得します。
        /// </summary>
        /// <returns>給紙トレイの文字列</returns>
        private static CDtSettingString getPaperSourceData()
        {
            CDtSettingString paperSourceData = null;

            try
            {
                paperSourceData = new CDtSettingString();
                paperSourceData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PAPER_SOURCE"] as string;
                paperSourceData.DependenceDevice = false;
                paperSourceData.Attribute = DtTemplateAttribute.PaperSource;

                // The value is compared with DtPaperSource.Auto as an int.
                int paperSourceValue = (int)s_printSettings.GetValue(DtAttribute.PaperSource);
                // The Auto tray is described from the glossary. Any other tray is device-specific,
                // so its text comes from the printer string dictionary and the item is marked
                // device-dependent.
                if (paperSourceValue == (int)DtPaperSource.Auto)
                {
                    paperSourceData.Value = s_resourceDictionary["TEMPLATE_SETTINGS_PAPER_SOURCE_AUTO"] as string;
                }
                else
                {
                    if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.PaperSource))
                    {
                        paperSourceData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.PaperSource];
                        paperSourceData.DependenceDevice = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return paperSourceData as CDtSettingString;
        }

        /// <summary>
        /// 表紙の文字列を取得します。
        /// </summary>
        /// <returns>表紙の文字列</returns>
        private static CDtSettingString getFrontCoverData()
        {
            CDtSettingString frontCoverData = null;

            try
            {
                frontCoverData = new CDtSettingString();
                frontCoverData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_FRONT_COVER"] as string;
                frontCoverData.DependenceDevice = false;
                frontCoverData.Attribute = DtTemplateAttribute.FrontCover;

                // Front cover is listed for every print style, including booklets. Back cover, tab
                // paper and inserted sheets are hidden for booklets. Convert.ToBoolean also
                // accepts a numeric stored value: 0 reads as off and any other number as on.
                bool useFrontCover = Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.FrontCover), CultureInfo.InvariantCulture);
                string uid = string.Empty;
                if (useFrontCover)
                {
                    uid = "TEMPLATE_SETTINGS_FRONT_COVER_ON";
                }
                else
                {
                    uid = "TEMPLATE_SETTINGS_FRONT_COVER_OFF";
                }

                frontCoverData.Value = s_resourceDictionary[uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return frontCoverData as CDtSettingString;
        }

        /// <summary>
        /// 裏表紙の文字列を取得します。
        /// </summary>
        /// <returns>裏表紙の文字列</returns>
        private static CDtSettingString getBackCoverData()
        {
            CDtSettingString backCoverData = null;

            try
            {
                // Hidden for booklets, while the front cover row stays. In the compatible list,
                // this row follows the front cover row.
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // ！冊子
                {
                    backCoverData = new CDtSettingString();
                    backCoverData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_BACK_COVER"] as string;
                    backCoverData.DependenceDevice = false;
                    backCoverData.Attribute = DtTemplateAttribute.BackCover;

                    // The boolean only chooses between the ON and OFF glossary keys. No preset or
                    // auto-orientation variant exists for covers.
                    bool useBackCover = Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.BackCover), CultureInfo.InvariantCulture);
                    string uid = string.Empty;
                    if (useBackCover)
                    {
                        uid = "TEMPLATE_SETTINGS_BACK_COVER_ON";
                    }
                    else
                    {
                        uid = "TEMPLATE_SETTINGS_BACK_COVER_OFF";
                    }

                    backCoverData.Value = s_resourceDictionary[uid] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return backCoverData as CDtSettingString;
        }

        /// <summary>
        /// インデックス紙の文字列を取得します。
        /// </summary>
        /// <returns>インデックス紙の文字列</returns>
        private static CDtSettingString getTabPaperData()
        {
            CDtSettingString tabPaperData = null;

            try
            {
                // Hidden for booklets. Otherwise the boolean selects the ON or OFF text, as for
                // the covers.
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // ！冊子
                {
                    tabPaperData = new CDtSettingString();
                    tabPaperData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_TAB_PAPER"] as string;
                    tabPaperData.DependenceDevice = false;
                    tabPaperData.Attribute = DtTemplateAttribute.TabPaper;

                    bool useTabPaper = Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.TabPaper), CultureInfo.InvariantCulture);
                    string uid = string.Empty;
                    if (useTabPaper)
                    {
                        uid = "TEMPLATE_SETTINGS_TAB_PAPER_ON";
                    }
                    else
                    {
                        uid = "TEMPLATE_SETTINGS_TAB_PAPER_OFF";
                    }

                    tabPaperData.Value = s_resourceDictionary[uid] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return tabPaperData as CDtSettingString;
        }

        /// <summary>
        /// 挿入紙の文字列を取得します。
        /// </summary>
        /// <returns>挿入紙の文字列</returns>
        private static CDtSettingString getInsertedSheetData()
        {
            CDtSettingString insertedSheetData = null;

            try
            {
                // Hidden for booklets, like the tab paper row listed just before it.
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))      // ！冊子
                {
                    insertedSheetData = new CDtSettingString();
                    insertedSheetData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_INSERTED_SHEET"] as string;
                    insertedSheetData.DependenceDevice = false;
                    insertedSheetData.Attribute = DtTemplateAttribute.InsertedSheet;

                    bool useInsertSheet = Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.InsertedSheet), CultureInfo.InvariantCulture);
                    string uid = string.Empty;
                    if (useInsertSheet)
                    {
                        uid = "TEMPLATE_SETTINGS_INSERTED_SHEET_ON";
                    }
                    else
                    {
                        uid = "TEMPLATE_SETTINGS_INSERTED_SHEET_OFF";
                    }

                    insertedSheetData.Value = s_resourceDictionary[uid] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return insertedSheetData as CDtSettingString;
        }


        /// <summary>
        /// ヘッダー／フッター（差し込み）の文字列を取得します。
        /// </summary>
        /// <returns>ヘッダー／フッターの文字列</returns>
        private static CDtSettingString getHeaderFooterData()
        {
            CDtSettingString headerFooterData = null;

            try
            {
                headerFooterData = new CDtSettingString();
                headerFooterData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_INSERT_HEADER_FOOTER"] as string;
                headerFooterData.DependenceDevice = false;
                headerFooterData.Attribute = DtTemplateAttribute.HeaderFooter;

                // ヘッダー／フッターが挿入されているかどうか
                if (Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.Header), CultureInfo.CurrentCulture))
                {
                    headerFooterData.Value = s_resourceDictionary["TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_ON"] as string;
                }
                else
                {
                    headerFooterData.Value = s_resourceDictionary["TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_OFF"] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return headerFooterData as CDtSettingString;
        }

        /// <summary>
        /// ヘッダー／フッター（差し込み）：頁番号設定の文字列を取得します。
        /// </summary>
        /// <returns>ヘッダー／フッター（差し込み）：頁番号設定の文字列</returns>
        private static CDtSettingString getHeaderFooterPageNumberData()
        {
            CDtSettingString pageNoData = null;

            try
            {
                // The four subject rows (page number, chapter name, document name, free text)
                // appear only when the Header flag is on. Compatible output therefore shows either
                // just the off row, or the on row followed by four position rows.
                if (Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.Header), CultureInfo.CurrentCulture))
                {
                    // The 'as' cast yields null if the stored object is not
                    // CDtHeaderFooterSettings. The GetPosition call then throws, and the catch
                    // logs and rethrows, which aborts the compatible list.
                    CDtHeaderFooterSettings headerFooter = s_printSettings.GetValue(DtAttribute.HeaderFooter) as CDtHeaderFooterSettings;
                    pageNoData = new CDtSettingString();
                    pageNoData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_PAGE_NO"] as string;
                    pageNoData.DependenceDevice = false;
                    pageNoData.Attribute = DtTemplateAttribute.HeaderFooterPageNumber;

                    // Each subject keeps its own position in the settings object. Only the
                    // position is shown, turned into a glossary key with the preset flag false;
                    // the page number text itself is not shown.
                    DtHeaderFooterPosition headerFooterPosition = headerFooter.GetPosition(DtHeaderFooterSubject.PageNumber);
                    string resourceKey = s_resourceManager.GetResourceKey(headerFooterPosition, false);
                    pageNoData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return pageNoData as CDtSettingString;
        }

        /// <summary>
        /// ヘッダー／フッター（差し込み）：文書名設定の文字列を取得します。
        /// </summary>
        /// <returns>ヘッダー／フッター（差し込み）：文書名設定の文字列</returns>
        private static CDtSettingString getHeaderFooterDocumentNameData()
        {
            CDtSettingString docNameData = null;

            try
            {
                // Same gate and pattern as the page number row. The compatible list runs this
                // after the chapter name row, not in the order the methods are declared.
                if (Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.Header), CultureInfo.CurrentCulture))
                {
                    CDtHeaderFooterSettings headerFooter = s_printSettings.GetValue(DtAttribute.HeaderFooter) as CDtHeaderFooterSettings;
                    docNameData = new CDtSettingString();
                    docNameData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_DOCUMENT_NAME"] as string;
                    docNameData.DependenceDevice = false;
                    docNameData.Attribute = DtTemplateAttribute.HeaderFooterDocumentName;

                    // Reads the document name subject's position from the same settings object the
                    // other subject rows use.
                    DtHeaderFooterPosition headerFooterPosition = headerFooter.GetPosition(DtHeaderFooterSubject.DocumentName);
                    string resourceKey = s_resourceManager.GetResourceKey(headerFooterPosition, false);
                    docNameData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return docNameData as CDtSettingString;
        }

        /// <summary>
        /// ヘッダー／フッター（差し込み）：章名設定の文字列を取得します。
        /// </summary>
        /// <returns>ヘッダー／フッター（差し込み）：章名設定の文字列</returns>
        private static CDtSettingString getHeaderFooterChapterNameData()
        {
            CDtSettingString chapterNoData = null;

            try
            {
                // Listed between the page number and document name rows in the compatible list. It
                // is hidden unless the Header flag is on.
                if (Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.Header), CultureInfo.CurrentCulture))
                {
                    CDtHeaderFooterSettings headerFooter = s_printSettings.GetValue(DtAttribute.HeaderFooter) as CDtHeaderFooterSettings;
                    chapterNoData = new CDtSettingString();
                    chapterNoData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_CHAPTER_NAME"] as string;
                    chapterNoData.DependenceDevice = false;
                    chapterNoData.Attribute = DtTemplateAttribute.HeaderFooterChapterName;

                    // Reads the chapter name subject's position. The row has the chapter name
                    // label, but its value is a position, not a chapter name.
                    DtHeaderFooterPosition headerFooterPosition = headerFooter.GetPosition(DtHeaderFooterSubject.ChapterName);
                    string resourceKey = s_resourceManager.GetResourceKey(headerFooterPosition, false);
                    chapterNoData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return chapterNoData as CDtSettingString;
        }

        /// <summary>
        /// ヘッダー／フッター（差し込み）：フリー文字設定の文字列を取得します。
        /// </summary>
        /// <returns>ヘッダー／フッター（差し込み）：フリー文字設定の文字列</returns>
        private static CDtSettingString getHeaderFooterFreeTextData()
        {
            CDtSettingString freeTextData = null;

            try
            {
                // This row comes last among the subject rows and follows the same Header gate.
                if (Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.Header), CultureInfo.CurrentCulture))
                {
                    CDtHeaderFooterSettings headerFooter = s_printSettings.GetValue(DtAttribute.HeaderFooter) as CDtHeaderFooterSettings;
                    freeTextData = new CDtSettingString();
                    freeTextData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_FREE_TEXT"] as string;
                    freeTextData.DependenceDevice = false;
                    freeTextData.Attribute = DtTemplateAttribute.HeaderFooterFreeText;

                    // Shows only where the free text is placed. The free text content is not
                    // shown.
                    DtHeaderFooterPosition headerFooterPosition = headerFooter.GetPosition(DtHeaderFooterSubject.FreeText);
                    string resourceKey = s_resourceManager.GetResourceKey(headerFooterPosition, false);
                    freeTextData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return freeTextData as CDtSettingString;
        }

        /// <summary>
        /// とじしろの文字列を取得します。
        /// </summary>
        /// <returns>とじしろの文字列</returns>
        private static CDtSettingString getMarginData()
        {
            CDtSettingString bindingMarginData = null;

            try
            {
                // Here the size is unboxed directly and compared with 0, the value of
                // PaperKind.Custom, instead of going through Convert. The row is hidden for a
                // custom size and for booklets.
                int paperSize = (int)s_printSettings.GetValue(DtAttribute.PaperSize);
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);

                // ユーザー定義サイズではなく、冊子でない場合
                if (paperSize != 0 && printStyle != DtPrintStyle.Booklet)
                {
                    bindingMarginData = new CDtSettingString();
                    bindingMarginData.Name = s_resourceDictionary["GL_BND_0073_0008"] as string;
                    bindingMarginData.DependenceDevice = false;
                    bindingMarginData.Attribute = DtTemplateAttribute.BindingMarginWidth;

                    // The stored width is converted with the Pt-to-inch or Pt-to-millimetre
                    // helper. The choice comes from s_isInchLocale, which is fixed once during
                    // static initialization and does not follow later culture changes.
                    int bindingMarginVal = (int)s_printSettings.GetValue(DtAttribute.BindingMarginWidth);
                    string unitStr = string.Empty;
                    if (s_isInchLocale == true)
                    {
                        // インチ
                        double inchVal = CIwUnitConverter.PtToInch(bindingMarginVal);
                        // Inches get two decimals and millimetres one, both formatted with the
                        // current culture, so the decimal separator follows the user's locale. For
                        // example, a converted 12.34 mm becomes "12.3", or "12,3" under a
                        // comma-decimal culture, and 0.5 inch becomes "0.50".
                        unitStr = string.Format(CultureInfo.CurrentCulture, "{0:f2}", inchVal);
                    }
                    else
                    {
                        // ミリメートル
                        double mmVal = CIwUnitConverter.PtToMm(bindingMarginVal);
                        unitStr = string.Format(CultureInfo.CurrentCulture, "{0:f1}", mmVal);
                    }
                    string formatStr = s_resourceDictionary["GL_BND_0073_0033"] as string;
                    // The glossary entry is a composite format whose {0} receives the already
                    // formatted number. The invariant culture does not change the digits, because
                    // the argument is already a string.
                    bindingMarginData.Value = string.Format(CultureInfo.InvariantCulture, formatStr, unitStr);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bindingMarginData as CDtSettingString;
        }

        /// <summary>
        /// とじしろの原稿調整の文字列を取得します。
        /// </summary>
        /// <returns>とじしろの原稿調整の文字列</returns>
        private static CDtSettingString getMarginManuscriptAdjustmentData()
        {
            CDtSettingString marginManuscriptAdjustmentData = null;

            try
            {
                int paperSize = (int)s_printSettings.GetValue(DtAttribute.PaperSize);
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);

                // ユーザー定義サイズではなく、冊子でない場合
                if (paperSize != 0 && printStyle != DtPrintStyle.Booklet)
                {
                    marginManuscriptAdjustmentData = new CDtSettingString();
                    marginManuscriptAdjustmentData.Name = s_resourceDictionary["GL_BND_0073_0009"] as string;
                    marginManuscriptAdjustmentData.DependenceDevice = false;
                    marginManuscriptAdjustmentData.Attribute = DtTemplateAttribute.ManuscriptAdjustment;

                    // Read from ManuscriptMarginAdjustment but tagged with the
                    // ManuscriptAdjustment template attribute.
                    DtManuscriptAdjustment adjustment = (DtManuscriptAdjustment)s_printSettings.GetValue(DtAttribute.ManuscriptMarginAdjustment);
                    string resourceKey = s_resourceManager.GetResourceKey(adjustment, false);
                    marginManuscriptAdjustmentData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return marginManuscriptAdjustmentData as CDtSettingString;
        }

        /// <summary>
        /// 冊子出力用の原稿調整の文字列を取得します。
        /// </summary>
        /// <returns>冊子出力用の原稿調整の文字列</returns>
        private static CDtSettingString getBookletManuscriptAdjustmentData()
        {
            CDtSettingString bookletManuscriptAdjustmentData = null;

            try
            {
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);

                // 冊子の場合
                if (printStyle == DtPrintStyle.Booklet)
                {
                    bookletManuscriptAdjustmentData = new CDtSettingString();
                    bookletManuscriptAdjustmentData.Name = s_resourceDictionary["GL_BND_0073_0010"] as string;
                    bookletManuscriptAdjustmentData.DependenceDevice = false;
                    bookletManuscriptAdjustmentData.Attribute = DtTemplateAttribute.BookletManuscriptAdjustment;

                    DtBookletManuscriptAdjustment adjustment = (DtBookletManuscriptAdjustment)s_printSettings.GetValue(DtAttribute.BookletManuscriptMarginAdjustment);
                    string resourceKey = s_resourceManager.GetResourceKey(adjustment, false);
                    bookletManuscriptAdjustmentData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bookletManuscriptAdjustmentData as CDtSettingString;
        }

        /// <summary>
        /// 冊子出力用の印刷方法の文字列を取得します。
        /// </summary>
        /// <returns>冊子出力用の印刷方法の文字列</returns>
        private static CDtSettingString getBooketPrintMethodData()
        {
            CDtSettingString bookletPrintMethodData = null;

            try
            {
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);

                // 冊子の場合
                if (printStyle == DtPrintStyle.Booklet)
                {
                    bookletPrintMethodData = new CDtSettingString();
                    bookletPrintMethodData.Name = s_resourceDictionary["GL_BND_0073_0013"] as string;
                    bookletPrintMethodData.DependenceDevice = false;
                    bookletPrintMethodData.Attribute = DtTemplateAttribute.BookletPrintMethod;

                    DtBookletPrintMethod adjustment = (DtBookletPrintMethod)s_printSettings.GetValue(DtAttribute.BookletPrintMethod);
                    string resourceKey = s_resourceManager.GetResourceKey(adjustment, false);
                    bookletPrintMethodData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bookletPrintMethodData as CDtSettingString;
        }

        /// <summary>
        /// 冊子出力用の１組の冊数の文字列を取得します。
        /// </summary>
        /// <returns>冊子出力用の１組の冊数の文字列</returns>
        private static CDtSettingString getBooketSheetData()
        {
            CDtSettingString bookletSheetData = null;

            try
            {
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);
                // The print method is read before the print style is tested, so it is fetched even
                // for non-booklet settings.
                DtBookletPrintMethod booktePrintMethod = (DtBookletPrintMethod)s_printSettings.GetValue(DtAttribute.BookletPrintMethod);

                // 冊子の場合で、折
                if (printStyle == DtPrintStyle.Booklet &&
                    booktePrintMethod == DtBookletPrintMethod.DivideIntoSets)
                {
                    bookletSheetData = new CDtSettingString();
                    bookletSheetData.Name = s_resourceDictionary["GL_BND_0073_0016"] as string;
                    bookletSheetData.DependenceDevice = false;
                    bookletSheetData.Attribute = DtTemplateAttribute.BookletSheetsPerSet;

                    int aSetSheetData = (int)s_printSettings.GetValue(DtAttribute.BookletSheetsPerSet);
                    string unitStr = s_resourceDictionary["GL_BND_0073_0017"] as string;
                    // The count fills the glossary format string. With 5 sheets, the {0}
                    // placeholder becomes "5".
                    bookletSheetData.Value = string.Format(CultureInfo.InvariantCulture, unitStr, aSetSheetData);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return bookletSheetData as CDtSettingString;
        }

        /// <summary>
        /// ステープルの文字列を取得します。
        /// </summary>
        /// <returns>ステープルの文字列</returns>
        private static CDtSettingString getStapleData()
        {
            CDtSettingString stapleData = null;

            try
            {
                DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);

                // 冊子以外の場合
                if (printStyle != DtPrintStyle.Booklet)
                {
                    stapleData = new CDtSettingString();
                    stapleData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_STAPLE"] as string;
                    stapleData.DependenceDevice = false;
                    stapleData.Attribute = DtTemplateAttribute.Staple;

                    DtStaple staple = (DtStaple)s_printSettings.GetValue(DtAttribute.Staple);
                    string resourceKey = s_resourceManager.GetResourceKey(staple, false);
                    stapleData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return stapleData as CDtSettingString;
        }

        /// <summary>
        /// ステープル位置の文字列を取得します。
        /// </summary>
        /// <returns>ステープル位置の文字列</returns>
        private static CDtSettingString getStaplePositionData()
        {
            CDtSettingString staplePositionData = null;

            try
            {
                DtStaple staple = (DtStaple)s_printSettings.GetValue(DtAttribute.Staple);

                // ステープルありの場合
                if (staple != DtStaple.Off)
                {
                    staplePositionData = new CDtSettingString();
                    staplePositionData.Name = s_resourceDictionary["GL_BND_0073_0021"] as string;
                    staplePositionData.DependenceDevice = false;
                    staplePositionData.Attribute = DtTemplateAttribute.StaplePosition;

                    // With auto orientation, the key is derived from orientation, binding location
                    // and position together. Otherwise it comes from the stored position alone,
                    // with the preset flag false.
                    if (s_isAutoPaperOrient)
                    {
                        // 自動の場合は用紙方向・とじ位置を考慮する
                        string resourceKey = s_resourceManager.GetResourceKey4AutoPaperOrient(DtAttribute.StaplePosition,
                        (DtPaperOrient)s_printSettings.GetValue(DtAttribute.PaperOrient), (DtBindingLocation)s_printSettings.GetValue(DtAttribute.BindingLocation),
                        (DtStaplePosition)s_printSettings.GetValue(DtAttribute.StaplePosition));
                        staplePositionData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                    else
                    {
                        DtStaplePosition staplePosition = (DtStaplePosition)s_printSettings.GetValue(DtAttribute.StaplePosition);
                        string resourceKey = s_resourceManager.GetResourceKey(staplePosition, false);
                        staplePositionData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return staplePositionData as CDtSettingString;
        }

        /// <summary>
        /// レイアウト印刷用のページ付きヘッダー／フッターの文字列を取得します。
        /// </summary>
        /// <returns>レイアウト印刷用のページ付きヘッダー／フッターの文字列</returns>
        private static CDtSettingString getLayoutedPageHeaderFooterData()
        {
            CDtSettingString layoutedData = null;

            try
            {
                layoutedData = new CDtSettingString();
                layoutedData.Name = s_resourceDictionary["GL_BND_0073_0048"] as string;
                layoutedData.DependenceDevice = false;
                layoutedData.Attribute = DtTemplateAttribute.HeaderFooterLayoutedPage;

                // ページ付きヘッダー／フッター挿入有無
                bool useLayoutedHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter);
                string uid = string.Empty;
                if (useLayoutedHeaderFooter)
                {
                    uid = "TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_ON";
                }
                else
                {
                    uid = "TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_OFF";
                }
                layoutedData.Value = s_resourceDictionary[uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return layoutedData as CDtSettingString;
        }

        /// <summary>
        /// レイアウト印刷用のページ付きヘッダーの文字列を取得します。
        /// </summary>
        /// <returns>レイアウト印刷用のページ付きヘッダーの文字列</returns>
        private static CDtSettingString getLayoutedPageHeaderData()
        {
            CDtSettingString layoutedData = null;

            try
            {
                // ページ付きヘッダー／フッター挿入有無
                bool useLayoutedHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter);
                if (useLayoutedHeaderFooter)
                {
                    layoutedData = new CDtSettingString();
                    layoutedData.Name = s_resourceDictionary["GL_BND_0073_0022"] as string;
                    layoutedData.DependenceDevice = false;
                    layoutedData.Attribute = DtTemplateAttribute.HeaderLayoutedPage;

                    // The 'as' cast gives null for an unexpected type. Using that null on the next
                    // line throws outside the inner try, so the error is logged and rethrown
                    // rather than turned into an empty value.
                    CDtHeaderFooter headerSetting = s_printSettings.GetValue(DtAttribute.LayoutedPageHeaderFooter) as CDtHeaderFooter;
                    // The header is stored as a glossary uid, not as display text. An empty uid
                    // gives an empty value. Any exception from the lookup is swallowed by the
                    // inner catch and also gives an empty value, so a bad uid does not abort the
                    // list.
                    if (!String.IsNullOrEmpty(headerSetting.HeaderNameUid))
                    {
                        try
                        {
                            layoutedData.Value = s_resourceDictionary[headerSetting.HeaderNameUid] as string;
                        }
                        catch
                        {
                            layoutedData.Value = string.Empty;
                        }
                    }
                    else
                    {
                        layoutedData.Value = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return layoutedData as CDtSettingString;
        }

        /// <summary>
        /// レイアウト印刷用のページ付きフッターの文字列を取得します。
        /// </summary>
        /// <returns>レイアウト印刷用のページ付きフッターの文字列</returns>
        private static CDtSettingString getLayoutedPageFooterData()
        {
            CDtSettingString layoutedData = null;

            try
            {
                // ページ付きヘッダー／フッター挿入有無
                bool useLayoutedHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter);
                if (useLayoutedHeaderFooter)
                {
                    layoutedData = new CDtSettingString();
                    layoutedData.Name = s_resourceDictionary["GL_BND_0073_0023"] as string;
                    layoutedData.DependenceDevice = false;
                    layoutedData.Attribute = DtTemplateAttribute.FooterLayoutedPage;

                    // Reads the same LayoutedPageHeaderFooter object as the header row, this time
                    // using its footer uid.
                    CDtHeaderFooter footerSetting = s_printSettings.GetValue(DtAttribute.LayoutedPageHeaderFooter) as CDtHeaderFooter;
                    // Same handling as the header row: an empty uid or a failing lookup both leave
                    // an empty value, while the list carries on.
                    if (!String.IsNullOrEmpty(footerSetting.FooterNameUid))
                    {
                        try
                        {
                            layoutedData.Value = s_resourceDictionary[footerSetting.FooterNameUid] as string;
                        }
                        catch
                        {
                            layoutedData.Value = string.Empty;
                        }
                    }
                    else
                    {
                        layoutedData.Value = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return layoutedData as CDtSettingString;
        }

        /// <summary>
        /// 文書ページ用のページ付きヘッダー／フッターの文字列を取得します。
        /// </summary>
        /// <returns>文書ページ用のページ付きヘッダー／フッターの文字列</returns>
        private static CDtSettingString getDocumentPageHeaderFooterData()
        {
            CDtSettingString docPageData = null;

            try
            {
                docPageData = new CDtSettingString();
                docPageData.Name = s_resourceDictionary["GL_BND_0073_0024"] as string;
                docPageData.DependenceDevice = false;
                docPageData.Attribute = DtTemplateAttribute.HeaderFooterDocumentPage;

                // ページ付きヘッダー／フッター挿入有無
                bool useDocHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseDocumentHeaderFooter);
                string uid = string.Empty;
                if (useDocHeaderFooter)
                {
                    uid = "TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_ON";
                }
                else
                {
                    uid = "TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_OFF";
                }
                docPageData.Value = s_resourceDictionary[uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return docPageData as CDtSettingString;
        }

        /// <summary>
        /// 文書ページ用のページ付きヘッダーの文字列を取得します。
        /// </summary>
        /// <returns>文書ページ用のページ付きヘッダーの文字列</returns>
        private static CDtSettingString getDocumentPageHeaderData()
        {
            CDtSettingString docPageData = null;

            try
            {
                // ページ付きヘッダー／フッター挿入有無
                bool useDocHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseDocumentHeaderFooter);
                if (useDocHeaderFooter)
                {
                    docPageData = new CDtSettingString();
                    docPageData.Name = s_resourceDictionary["GL_BND_0073_0027"] as string;
                    docPageData.DependenceDevice = false;
                    docPageData.Attribute = DtTemplateAttribute.HeaderDocumentPage;

                    // Reads the DocumentHeaderFooter object, not the layouted one. A null from the
                    // cast throws on the next line and is rethrown by the outer catch.
                    CDtHeaderFooter headerSetting = s_printSettings.GetValue(DtAttribute.DocumentHeaderFooter) as CDtHeaderFooter;
                    // The uid is looked up in the glossary. An empty uid or any lookup exception
                    // yields an empty value instead of failing the list.
                    if (!String.IsNullOrEmpty(headerSetting.HeaderNameUid))
                    {
                        try
                        {
                            docPageData.Value = s_resourceDictionary[headerSetting.HeaderNameUid] as string;
                        }
                        catch
                        {
                            docPageData.Value = string.Empty;
                        }
                    }
                    else
                    {
                        docPageData.Value = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return docPageData as CDtSettingString;
        }

        /// <summary>
        /// 文書ページ用のページ付きフッターの文字列を取得します。
        /// </summary>
        /// <returns>文書ページ用のページ付きフッターの文字列</returns>
        private static CDtSettingString getDocumentPageFooterData()
        {
            CDtSettingString docPageData = null;

            try
            {
                // ページ付きヘッダー／フッター挿入有無
                bool useDocHeaderFooter = (bool)s_printSettings.GetValue(DtAttribute.UseDocumentHeaderFooter);
                if (useDocHeaderFooter)
                {
                    docPageData = new CDtSettingString();
                    docPageData.Name = s_resourceDictionary["GL_BND_0073_0028"] as string;
                    docPageData.DependenceDevice = false;
                    docPageData.Attribute = DtTemplateAttribute.FooterDocumentPage;

                    // Footer counterpart of the document-page header row, reading the footer uid
                    // of the same settings object.
                    CDtHeaderFooter footerSetting = s_printSettings.GetValue(DtAttribute.DocumentHeaderFooter) as CDtHeaderFooter;
                    if (!String.IsNullOrEmpty(footerSetting.FooterNameUid))
                    {
                        try
                        {
                            docPageData.Value = s_resourceDictionary[footerSetting.FooterNameUid] as string;
                        }
                        catch
                        {
                            docPageData.Value = string.Empty;
                        }
                    }
                    else
                    {
                        docPageData.Value = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return docPageData as CDtSettingString;
        }

        /// <summary>
        /// スタンプ印刷ありなしの文字列を取得します。
        /// </summary>
        /// <returns>スタンプ印刷ありなしの文字列</returns>
        private static CDtSettingString getStampData()
        {
            CDtSettingString stampData = null;

            try
            {
                stampData = new CDtSettingString();
                stampData.Name = s_resourceDictionary["GL_BND_0073_0029"] as string;
                stampData.DependenceDevice = false;
                stampData.Attribute = DtTemplateAttribute.Stamp;

                // Unboxed as bool. The two glossary keys give the on and off text, and the stamp
                // name row that follows appears only when this is on.
                bool useStamp = (bool)s_printSettings.GetValue(DtAttribute.Stamp);
                string uid;
                if (useStamp)
                {
                    uid = "GL_BND_0073_0030";
                }
                else
                {
                    uid = "GL_BND_0073_0031";
                }

                stampData.Value = s_resourceDictionary[uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return stampData as CDtSettingString;
        }

        /// <summary>
        /// スタンプ印刷のスタンプ名の文字列を取得します。
        /// </summary>
        /// <returns>スタンプ印刷のスタンプ名の文字列</returns>
        private static CDtSettingString getStampNameData()
        {
            CDtSettingString stampData = null;

            try
            {
                // スタンプを使用するかどうか
                bool useStamp = (bool)s_printSettings.GetValue(DtAttribute.Stamp);

                if (useStamp == true)
                {
                    // 有効なスタンプの数を判定して設定値を決定する

                    // スタンプ印刷しない場合はスタンプ名情報を設定しない
                    stampData = new CDtSettingString();
                    stampData.Name = s_resourceDictionary["GL_BND_0073_0032"] as string;
                    stampData.DependenceDevice = false;
                    stampData.Attribute = DtTemplateAttribute.StampData;
                    // The 'as' cast yields null for an unexpected type. Iterating StampList on
                    // null then throws, and the catch logs and rethrows.
                    CDtStampManager dtStampManager = s_printSettings.GetValue(DtAttribute.StampSetting) as CDtStampManager;
                    int validStampCount = 0;
                    CDtStampData firstStampData = null;
                    // Counts the stamps whose State is Valid and keeps the last valid one seen.
                    // With exactly one valid stamp, that is the stamp whose name is shown.
                    foreach (CDtStampData dtStampData in dtStampManager.StampList)
                    {
                        if (dtStampData.State == DtStampState.Valid)
                        {
                            validStampCount++;
                            firstStampData = dtStampData;
                        }
                    }

                    // Zero valid stamps show the none text. One shows that stamp's own Name, which
                    // is not looked up in the glossary. Two or more show the multiple text. For
                    // example, states Valid, not Valid, Valid count as 2 and produce the multiple
                    // text.
                    if (validStampCount == 0)
                    {
                        // 無効の場合、該当スタンプ無しの名称を割り当てる
                        stampData.Value = s_resourceDictionary["GL_BND_0073_0046"] as string;
                    }
                    else if (validStampCount == 1)
                    {
                        // 有効なものが1つしかない場合、そのスタンプ名を割り当てる
                        stampData.Value = firstStampData.Name;
                    }
                    else
                    {
                        // 有効なものが複数ある場合、複数選択の名称を割り当てる
                        stampData.Value = s_resourceDictionary["GL_BND_0073_0047"] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return stampData as CDtSettingString;
        }

        /// <summary>
        /// 2トーン色の組み合わせの文字列を取得します。
        /// </summary>
        /// <returns>2トーン色の組み合わせの文字列</returns>
        private static CDtSettingString getTwoToneColorCombinationsData()
        {
            // Stays null, hiding the row, unless the attribute exists and the color mode is
            // TwoTone. The && order means the color mode is only read after the attribute check
            // passes.
            CDtSettingString twoToneColorCombinationsData = null;

            try
            {
                // プロパティ値が存在し、なおかつ、色モードが2トーンモードだったら
                if (s_printSettings.IsExistAttribute(DtAttribute.TwoToneColorCombinations)
                    && (DtColorMode.TwoTone == (DtColorMode)s_printSettings.GetValue(DtAttribute.ColorMode)))
                {
                    twoToneColorCombinationsData = new CDtSettingString();
                    twoToneColorCombinationsData.Name = s_resourceDictionary["GL_BND_0073_0050"] as string;
                    twoToneColorCombinationsData.DependenceDevice = false;
                    twoToneColorCombinationsData.Attribute = DtTemplateAttribute.TwoToneColorCombinations;

                    int value = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.TwoToneColorCombinations), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtTwoToneColorCombinations)value, false);
                    twoToneColorCombinationsData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return twoToneColorCombinationsData as CDtSettingString;
        }

        /// <summary>
        /// 折りの文字列を取得します。
        /// </summary>
        /// <returns>折りの文字列</returns>
        private static CDtSettingString getFoldingData()
        {
            CDtSettingString foldingData = null;

            try
            {
                // Requires the folding attribute, a non-booklet style and a non-custom size; the
                // uint cast turns PaperKind.Custom into 0. Nogapless is described from the
                // glossary. Any other folding is device-specific text taken from the printer
                // string dictionary.
                if (s_printSettings.IsExistAttribute(DtAttribute.Folding)
                    && (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // ！冊子
                    && (uint)(DtPaperSize)s_printSettings.GetValue(DtAttribute.PaperSize) != 0)                     // ユーザ定義サイズではない
                {
                    foldingData = new CDtSettingString();
                    foldingData.Name = s_resourceDictionary["GL_BND_0073_0057"] as string;
                    foldingData.Attribute = DtTemplateAttribute.Folding;

                    if ((DtFolding)s_printSettings.GetValue(DtAttribute.Folding) == DtFolding.Nogapless)
                    {
                        // The value is read again through Convert.ToInt32 and cast back, which
                        // gives the same Nogapless key for the lookup.
                        int folding = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.Folding), CultureInfo.InvariantCulture);
                        string resourceKey = s_resourceManager.GetResourceKey((DtFolding)folding, false);
                        foldingData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                    else
                    {
                        if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.Folding))
                        {
                            foldingData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.Folding];
                            foldingData.DependenceDevice = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return foldingData as CDtSettingString;
        }

        /// <summary>
        /// 折りの向きの文字列を取得します。
        /// </summary>
        /// <returns>折りの向きの文字列</returns>
        private static CDtSettingString getFoldPatternData()
        {
            CDtSettingString foldPatternData = null;

            try
            {
                // Adds one condition to those of the folding row: the pattern must not be None.
                // The folding value itself is not tested here.
                if (s_printSettings.IsExistAttribute(DtAttribute.FoldPattern)
                    && (DtFoldPattern)s_printSettings.GetValue(DtAttribute.FoldPattern) != DtFoldPattern.None // 折りの向き＝なし の場合、取得できない
                    && (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))     // ！冊子
                    && (uint)(DtPaperSize)s_printSettings.GetValue(DtAttribute.PaperSize) != 0)                     // ユーザ定義サイズではない
                {
                    foldPatternData = new CDtSettingString();
                    foldPatternData.Name = s_resourceDictionary["GL_BND_0073_0059"] as string;
                    foldPatternData.DependenceDevice = false;
                    foldPatternData.Attribute = DtTemplateAttribute.FoldPattern;

                    int foldPattern = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.FoldPattern), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtFoldPattern)foldPattern, false);
                    foldPatternData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return foldPatternData as CDtSettingString;
        }

        /// <summary>
        /// セキュリティ印刷の文字列を取得します。
        /// </summary>
        /// <returns>セキュリティ印刷の文字列</returns>
        private static CDtSettingString getSecurityPrintData()
        {
            CDtSettingString securityPrintData = null;

            try
            {
                // Listed whenever the settings carry the attribute, independent of print style or
                // paper size.
                if (s_printSettings.IsExistAttribute(DtAttribute.SecurityPrint))
                {
                    securityPrintData = new CDtSettingString();
                    securityPrintData.Name = s_resourceDictionary["GL_BND_0073_0085"] as string;
                    securityPrintData.DependenceDevice = false;
                    securityPrintData.Attribute = DtTemplateAttribute.SecurityPrint;

                    int securityPrintValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.SecurityPrint), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtSecurityPrint)securityPrintValue, false);
                    securityPrintData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return securityPrintData as CDtSettingString;
        }

        /// <summary>
        /// 排紙方法の文字列を取得します。
        /// </summary>
        /// <returns>排紙方法の文字列</returns>
        private static CDtSettingString getOutputMethodData()
        {
            CDtSettingString outputMethodData = null;

            try
            {
                // All three output attributes must exist, because the displayed method combines
                // all three values.
                if (s_printSettings.IsExistAttribute(DtAttribute.OutputMethod)
                    && s_printSettings.IsExistAttribute(DtAttribute.OutputOffset)
                    && s_printSettings.IsExistAttribute(DtAttribute.OutputRotate))
                {
                    // Shown for non-booklets and for saddle-stitched booklets. Any other booklet
                    // type hides the row.
                    if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle)                      // ！冊子
                        || DtBookletType.SaddleStitch == (DtBookletType)s_printSettings.GetValue(DtAttribute.BindingCenter))              // 冊子組み部＝中綴じ
                    {
                        outputMethodData = new CDtSettingString();
                        outputMethodData.Name = s_resourceDictionary["GL_BND_0073_0088"] as string;
                        outputMethodData.DependenceDevice = false;
                        outputMethodData.Attribute = DtTemplateAttribute.OutputMethod;

                        DtOutputMethod outputMethodValue = (DtOutputMethod)s_printSettings.GetValue(DtAttribute.OutputMethod);
                        DtOutputOffset outputOffsetValue = (DtOutputOffset)s_printSettings.GetValue(DtAttribute.OutputOffset);
                        DtOutputRotate outputRotateValue = (DtOutputRotate)s_printSettings.GetValue(DtAttribute.OutputRotate);

                        // Offset and rotate turn the base method into a combined key. Group with
                        // offset on and rotate off becomes GroupOffset; Group with offset off and
                        // rotate on becomes GroupRotate. Collate maps the same way to
                        // CollateOffset and CollateRotate. When both are on or both off, or for
                        // any other base method, the stored value keeps its own key.
                        switch (outputMethodValue)
                        {
                            case DtOutputMethod.Group:
                                if (outputOffsetValue == DtOutputOffset.True &&
                                    outputRotateValue == DtOutputRotate.False)
                                {
                                    outputMethodValue = DtOutputMethod.GroupOffset;
                                }
                                else if (outputOffsetValue == DtOutputOffset.False &&
                                    outputRotateValue == DtOutputRotate.True)
                                {
                                    outputMethodValue = DtOutputMethod.GroupRotate;
                                }
                                break;

                            case DtOutputMethod.Collate:
                                if (outputOffsetValue == DtOutputOffset.True &&
                                    outputRotateValue == DtOutputRotate.False)
                                {
                                    outputMethodValue = DtOutputMethod.CollateOffset;
                                }
                                else if (outputOffsetValue == DtOutputOffset.False &&
                                    outputRotateValue == DtOutputRotate.True)
                                {
                                    outputMethodValue = DtOutputMethod.CollateRotate;
                                }
                                break;
                        }

                        string resourceKey = s_resourceManager.GetResourceKey(outputMethodValue, false);
                        outputMethodData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return outputMethodData as CDtSettingString;
        }

        /// <summary>
        /// オフセット時組数の文字列を取得します。
        /// </summary>
        /// <returns>オフセット時組数の文字列</returns>
        private static CDtSettingString getNumberOfCopiesForOffsetData()
        {
            CDtSettingString numOfCopiesForOffsetData = null;

            try
            {
                // Shown only when copies exist and offset is True, under the same print-style rule
                // as the output method. OutputOffset is read here without its own existence check.
                if (s_printSettings.IsExistAttribute(DtAttribute.OutputCopies)
                    && (DtOutputOffset)s_printSettings.GetValue(DtAttribute.OutputOffset) == DtOutputOffset.True)
                {
                    if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle)                      // ！冊子
                        || DtBookletType.SaddleStitch == (DtBookletType)s_printSettings.GetValue(DtAttribute.BindingCenter))              // 冊子組み部＝中綴じ
                    {
                        numOfCopiesForOffsetData = new CDtSettingString();
                        numOfCopiesForOffsetData.Name = s_resourceDictionary["GL_BND_0073_0089"] as string;
                        numOfCopiesForOffsetData.DependenceDevice = false;
                        numOfCopiesForOffsetData.Attribute = DtTemplateAttribute.NumberOfCopiesForOffset;

                        string unitStr = s_resourceDictionary["GL_BND_0073_0105"] as string;
                        // The stored copies value is passed as an object to the glossary format.
                        // With 3 copies, the {0} placeholder becomes "3".
                        string tmpStr = string.Format(CultureInfo.InvariantCulture, unitStr, s_printSettings.GetValue(DtAttribute.OutputCopies));
                        numOfCopiesForOffsetData.Value = tmpStr;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return numOfCopiesForOffsetData as CDtSettingString;
        }

        /// <summary>
        /// 排紙ビンの文字列を取得します。
        /// </summary>
        /// <returns>排紙ビンの文字列</returns>
        private static CDtSettingString getOutputBinData()
        {
            CDtSettingString outputBinData = null;

            try
            {
                // canOutputBin already requires either a printer string for the bin or the Auto
                // bin. So whenever this item is built, one of the two branches below assigns its
                // value.
                if (canOutputBin())
                {
                    outputBinData = new CDtSettingString();
                    outputBinData.Name = s_resourceDictionary["GL_BND_0073_0090"] as string;
                    outputBinData.DependenceDevice = false;
                    outputBinData.Attribute = DtTemplateAttribute.OutputBin;

                    DtOutputBin outputBin = (DtOutputBin)s_printSettings.GetValue(DtAttribute.OutputBin);

                    // プリンタから取得した文字列が存在するか
                    if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.OutputBin))
                    {
                        outputBinData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.OutputBin];
                        outputBinData.DependenceDevice = true;
                    }
                    else if (outputBin == DtOutputBin.Auto)
                    {
                        string resourceKey = s_resourceManager.GetResourceKey(outputBin, s_isPreset);
                        outputBinData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return outputBinData as CDtSettingString;
        }

        /// <summary>
        /// フェイスアップ／ダウンの文字列を取得します。
        /// </summary>
        /// <returns>フェイスアップ／ダウンの文字列</returns>
        private static CDtSettingString getFaceUpDownData()
        {
            CDtSettingString faceUpDownData = null;

            try
            {
                // canFaceUpDown excludes one more folding value than canOutputBin, the cross
                // variant of the half-double fold. For that folding, the bin can still be listed
                // but face up/down is not.
                if (canFaceUpDown())
                {
                    faceUpDownData = new CDtSettingString();
                    faceUpDownData.Name = s_resourceDictionary["GL_BND_0073_0092"] as string;
                    faceUpDownData.DependenceDevice = false;
                    faceUpDownData.Attribute = DtTemplateAttribute.FoldPattern;

                    // The face up/down value is read and cast to DtFaceUpDown for the glossary
                    // key.
                    int folding = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.FaceUpDown), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtFaceUpDown)folding, false);
                    faceUpDownData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return faceUpDownData as CDtSettingString;
        }

        /// <summary>
        /// 排紙ビンの設定値を返却するか判定します。
        /// </summary>
        /// <returns>排紙ビンの設定値を返却する場合はTrue</returns>
        private static bool canOutputBin()
        {
            bool canOutputBin = false;

            // Every attribute the decision reads must exist. If any one is missing, the bin row is
            // hidden without reading the others.
            if (s_printSettings.IsExistAttribute(DtAttribute.OutputBin) &&
                s_printSettings.IsExistAttribute(DtAttribute.PrintStyle) &&
                s_printSettings.IsExistAttribute(DtAttribute.BindingCenter) &&
                s_printSettings.IsExistAttribute(DtAttribute.Folding))
            {
                DtOutputBin outputBin = (DtOutputBin)s_printSettings.GetValue(DtAttribute.OutputBin);

                // プリンタから取得した文字列が存在するか、排紙ビンの設定を表示する文言か
                if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.OutputBin) || outputBin == DtOutputBin.Auto)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle);
                    DtBookletType bookletType = (DtBookletType)s_printSettings.GetValue(DtAttribute.BindingCenter);
                    DtFolding folding = (DtFolding)s_printSettings.GetValue(DtAttribute.Folding);

                    // 冊子
                    if (printStyle == DtPrintStyle.Booklet)
                    {
                        // 冊子組み部中綴じ
                        if (bookletType == DtBookletType.SaddleStitch)
                        {
                            // 折り_中折りあり左右２／３折り以外
                            if (folding != DtFolding.HalfDoubleParallel &&               // 中折りあり左右２
                                folding != DtFolding.CFold &&                   // ３折り（折り方）
                                folding != DtFolding.TripleCross)                        // ３折り（折り方）クロス（みどり３折り）
                            {
                                canOutputBin = true;
                            }
                        }
                    }
                    // 冊子以外
                    else
                    {
                        // 折り_中折りあり左右２／３折り以外
                        if (folding != DtFolding.HalfDoubleParallel &&                   // 中折りあり左右２
                            folding != DtFolding.CFold &&                       // ３折り（折り方）
                            folding != DtFolding.TripleCross)                            // ３折り（折り方）クロス（みどり３折り）
                        {
                            canOutputBin = true;
                        }
                    }
                }
            }
            return canOutputBin;
        }

        /// <summary>
        /// フェイスアップ／ダウンの設定値を返却するか判定します。
        /// </summary>
        /// <returns>フェイスアップ／ダウンの設定値を返却する場合はTrue</returns>
        private static bool canFaceUpDown()
        {
            bool canFaceUpDown = false;

            // プロパティーが存在するかどうか
            if (s_printSettings.IsExistAttribute(DtAttribute.FaceUpDown) &&
                s_printSettings.IsExistAttribute(DtAttribute.Folding))
            {
                // 折り_中折りあり全て、３折り 以外の場合は、フェイスアップ／ダウンを出力
                DtFolding folding = (DtFolding)s_printSettings.GetValue(DtAttribute.Folding);

                // 折り_中折りあり全て、３折り 以外
                if (folding != DtFolding.HalfDoubleParallel &&                  // 中折りあり左右２
                    folding != DtFolding.HalfDoubleCross &&                     // 中折りあり左右２クロス
                    folding != DtFolding.CFold &&                      // ３折り（折り方）
                    folding != DtFolding.TripleCross)                           // ３折り（折り方）クロス（みどり３折り）
                {
                    canFaceUpDown = true;
                }
            }
            return canFaceUpDown;
        }

        /// <summary>
        /// プリント可能域に合わせて縮小の文字列を取得します。
        /// </summary>
        /// <returns>プリント可能域に合わせて縮小の文字列を</returns>
        private static CDtSettingString getScaleAccordingPrintAreaData()
        {
            CDtSettingString scaleAccordingPrintAreaData = null;

            try
            {
                // プロパティ値が存在するかどうか
                if (s_printSettings.IsExistAttribute(DtAttribute.ScaleAccordingPrintArea))
                {
                    scaleAccordingPrintAreaData = new CDtSettingString();
                    scaleAccordingPrintAreaData.Name = s_resourceDictionary["GL_BND_0073_0109"] as string;
                    scaleAccordingPrintAreaData.DependenceDevice = false;
                    scaleAccordingPrintAreaData.Attribute = DtTemplateAttribute.ScaleAccordingPrintArea;

                    DtScaleAccordingPrintArea value = (DtScaleAccordingPrintArea)s_printSettings.GetValue(DtAttribute.ScaleAccordingPrintArea);
                    string resourceKey = s_resourceManager.GetResourceKey(value, false);
                    scaleAccordingPrintAreaData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return scaleAccordingPrintAreaData as CDtSettingString;
        }

        /// <summary>
        /// プリント可能域の文字列を取得します。
        /// </summary>
        /// <returns>プリント可能域の文字列</returns>
        private static CDtSettingString getPrintAreaTypeData()
        {
            CDtSettingString printAreaData = null;

            try
            {
                // プロパティ値が存在するかどうか
                if (s_printSettings.IsExistAttribute(DtAttribute.PrintAreaType))
                {
                    printAreaData = new CDtSettingString();
                    printAreaData.Name = s_resourceDictionary["GL_BND_0073_0112"] as string;      // プリント可能域
                    printAreaData.DependenceDevice = false;
                    printAreaData.Attribute = DtTemplateAttribute.PrintAreaType;

                    DtPrintAreaType value = (DtPrintAreaType)s_printSettings.GetValue(DtAttribute.PrintAreaType);
                    string resourceKey = s_resourceManager.GetResourceKey(value, false);
                    printAreaData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return printAreaData as CDtSettingString;
        }

        /// <summary>
        /// 原稿配置の文字列を取得します。
        /// </summary>
        /// <returns>原稿配置の文字列</returns>
        private static CDtSettingString getManuscriptArrageData()
        {
            CDtSettingString manuscriptArrangeData = null;

            try
            {
                // プロパティ値が存在するかどうか
                if (s_printSettings.IsExistAttribute(DtAttribute.ManuscriptArrange))
                {
                    manuscriptArrangeData = new CDtSettingString();
                    manuscriptArrangeData.Name = s_resourceDictionary["GL_BND_0073_0115"] as string;
                    manuscriptArrangeData.DependenceDevice = false;
                    manuscriptArrangeData.Attribute = DtTemplateAttribute.ManuscriptArrange;

                    int arrangeValue = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.ManuscriptArrange), CultureInfo.InvariantCulture);
                    string resourceKey = s_resourceManager.GetResourceKey((DtManuscriptArrange)arrangeValue, false);
                    manuscriptArrangeData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return manuscriptArrangeData as CDtSettingString;
        }

        /// <summary>
        /// 裁断線の文字列を取得します。
        /// </summary>
        /// <returns>裁断線の文字列</returns>
        private static CDtSettingString getBorderlineData()
        {
            CDtSettingString borderlineData = null;

            try
            {
                // 面付けの場合だけ
                if (s_printSettings.IsExistAttribute(DtAttribute.PageLayout) &&
                    (DtPageLayout)s_printSettings.GetValue(DtAttribute.PageLayout) != DtPageLayout.OneUp)
                {
                    // プロパティ値が存在するかどうか
                    if (s_printSettings.IsExistAttribute(DtAttribute.Borderline))
                    {
                        borderlineData = new CDtSettingString();
                        borderlineData.Name = s_resourceDictionary["GL_BND_0073_0125"] as string;
                        borderlineData.DependenceDevice = false;
                        borderlineData.Attribute = DtTemplateAttribute.Borderline;

                        int value = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.Borderline), CultureInfo.InvariantCulture);
                        string resourceKey = s_resourceManager.GetResourceKey((DtBorderline)value, false);
                        borderlineData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return borderlineData as CDtSettingString;
        }

        /// <summary>
        /// 最初のページをプリントの文字列を取得します。
        /// </summary>
        /// <returns>最初のページをプリントの文字列</returns>
        private static CDtSettingString getPrintFirstPageData()
        {
            CDtSettingString printFirstPageData = null;

            try
            {
                // 冊子ではない場合
                if (s_printSettings.IsExistAttribute(DtAttribute.PrintStyle) &&
                    (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet)
                {
                    // プロパティ値が存在するかどうか
                    if (s_printSettings.IsExistAttribute(DtAttribute.PrintFirstPage))
                    {
                        printFirstPageData = new CDtSettingString();
                        printFirstPageData.Name = s_resourceDictionary["GL_BND_0073_0135"] as string;
                        printFirstPageData.DependenceDevice = false;
                        printFirstPageData.Attribute = DtTemplateAttribute.PrintFirstPage;

                        int value = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PrintFirstPage), CultureInfo.InvariantCulture);
                        string resourceKey = s_resourceManager.GetResourceKey((DtPrintFirstPage)value, false);
                        printFirstPageData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return printFirstPageData as CDtSettingString;
        }

        /// <summary>
        /// 最後のページをプリントの文字列を取得します。
        /// </summary>
        /// <returns>最後のページをプリントの文字列</returns>
        private static CDtSettingString getPrintLastPageData()
        {
            CDtSettingString printLastPageData = null;

            try
            {
                // 冊子ではない場合
                if (s_printSettings.IsExistAttribute(DtAttribute.PrintStyle) &&
                    (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet)
                {
                    // プロパティ値が存在するかどうか
                    if (s_printSettings.IsExistAttribute(DtAttribute.PrintLastPage))
                    {
                        printLastPageData = new CDtSettingString();
                        printLastPageData.Name = s_resourceDictionary["GL_BND_0073_0138"] as string;
                        printLastPageData.DependenceDevice = false;
                        printLastPageData.Attribute = DtTemplateAttribute.PrintLastPage;

                        int value = Convert.ToInt32(s_printSettings.GetValue(DtAttribute.PrintLastPage), CultureInfo.InvariantCulture);
                        string resourceKey = s_resourceManager.GetResourceKey((DtPrintLastPage)value, false);
                        printLastPageData.Value = s_resourceDictionary[resourceKey] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return printLastPageData as CDtSettingString;
        }

        /// <summary>
        /// 用紙サイズの文字列を取得します。
        /// </summary>
        /// <returns>用紙サイズの文字列</returns>
        private static CDtSettingString getPaperSizeDataForCompatible()
        {
            CDtSettingString paperSizeData = null;

            try
            {
                paperSizeData = new CDtSettingString();
                paperSizeData.Value = string.Empty;
                paperSizeData.DependenceDevice = false;
                paperSizeData.Attribute = DtTemplateAttribute.PaperSize;
                paperSizeData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_PAPER_SIZE"] as string;

                // Differs from getPaperSizeData in two ways. The size is read from
                // s_latestPrintSettings rather than from the compatible settings, and mixed sizes
                // use their own glossary keys.
                int paperSizeValue = Convert.ToInt32(s_latestPrintSettings.GetValue(DtAttribute.PaperSize), CultureInfo.InvariantCulture);

                if (Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture) == paperSizeValue) //ユーザ定義サイズ？
                {
                    paperSizeData.Value = s_resourceDictionary["TEMPLATE_SETTINGS_PAPERSIZE_MACTCHORIGINALSIZE"] as string;
                }
                else if (CDtMixedPaperInformation.IsMixedPaper(paperSizeValue))
                {
                    string mixedPaperStr = string.Empty;
                    // The two letter-based mixes map to the same glossary key here, while the
                    // B5/B4 and A4/A3 mixes each have their own key.
                    switch (paperSizeValue)
                    {
                        case (int)DtPaperSize.MixedPaperLTRLGL:
                            mixedPaperStr = s_resourceDictionary["GL_BND_0073_0043"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperLTR1117:
                            mixedPaperStr = s_resourceDictionary["GL_BND_0073_0043"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperB5B4:
                            mixedPaperStr = s_resourceDictionary["GL_BND_0073_0042"] as string;
                            break;

                        case (int)DtPaperSize.MixedPaperA4A3:
                            mixedPaperStr = s_resourceDictionary["GL_BND_0073_0041"] as string;
                            break;
                    }

                    // An unhandled mixed id, or a missing or empty text, throws exactly as in the
                    // preview paper size getter.
                    if (string.IsNullOrEmpty(mixedPaperStr))
                    {
                        throw new InvalidOperationException("混載IDが不正のため文字列取得できませんでした。");
                    }
                    else
                    {
                        paperSizeData.Value = mixedPaperStr;
                    }
                }
                else
                {
                    // ユーザ定義サイズでない時はプリンタ・用紙毎の用紙サイズを取得する
                    if (s_templateAttributeSettingsStrings.ContainsKey(DtTemplateAttribute.PaperSize))
                    {
                        paperSizeData.Value = s_templateAttributeSettingsStrings[DtTemplateAttribute.PaperSize];
                        paperSizeData.DependenceDevice = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return paperSizeData as CDtSettingString;
        }

        /// <summary>
        /// プリント可能域に合わせて縮小を取得します。
        /// </summary>
        /// <returns>プリント可能域に合わせて縮小</returns>
        private static CDtSettingString getFitPrintableAreaDataForCompatible()
        {
            CDtSettingString printableAreaData = null;

            try
            {
                printableAreaData = new CDtSettingString();
                printableAreaData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_FIT_PRINTABLE_AREA"] as string;
                printableAreaData.DependenceDevice = false;
                printableAreaData.Attribute = DtTemplateAttribute.FitPrintableArea;

                // The on/off value comes from the compatible settings. It is converted with
                // Convert.ToBoolean, so a numeric 0 counts as off.
                bool usePrintableArea = Convert.ToBoolean(s_printSettings.GetValue(DtAttribute.FitPrintableArea), CultureInfo.InvariantCulture);
                string uid = string.Empty;
                if (usePrintableArea)
                {
                    uid = "TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_ON";
                }
                else
                {
                    uid = "TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_OFF";
                }

                printableAreaData.Value = s_resourceDictionary[uid] as string;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return printableAreaData as CDtSettingString;
        }

        /// <summary>
        /// ステープルを取得します。
        /// </summary>
        /// <returns>ステープル</returns>
        private static CDtSettingString getStapleDataForCompatible()
        {
            CDtSettingString stapleData = null;

            try
            {
                // 冊子以外の場合
                if (DtPrintStyle.Booklet != (DtPrintStyle)s_printSettings.GetValue(DtAttribute.PrintStyle))
                {
                    stapleData = new CDtSettingString();
                    stapleData.Name = s_resourceDictionary["TEMPLATE_SETTINGS_ITEM_STAPLE"] as string; // ステープル
                    stapleData.DependenceDevice = false;
                    stapleData.Attribute = DtTemplateAttribute.Staple;
                    string resourceKey = string.Empty;
                    DtStaple staple = (DtStaple)s_printSettings.GetValue(DtAttribute.Staple);

                    // Compatible output combines staple and position into one row. Off shows the
                    // staple off text. Any other staple value shows the position text in place of
                    // the staple type. Booklets hide the row, as in the preview.
                    if (DtStaple.Off == staple)        // ステープルなし
                    {
                        resourceKey = s_resourceManager.GetResourceKey(staple, false);
                    }
                    else
                    {
                        // ステープル位置を取得
                        DtStaplePosition staplePosition = (DtStaplePosition)s_printSettings.GetValue(DtAttribute.StaplePosition);
                        resourceKey = s_resourceManager.GetResourceKey(staplePosition, false);
                    }
                    stapleData.Value = s_resourceDictionary[resourceKey] as string;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return stapleData as CDtSettingString;
        }

        /// <summary>
        /// 印刷設定値のハッシュ表クラスのデータ管理
        /// </summary>
        private static IDtPrintSettings s_printSettings = null;

        /// <summary>
        /// 最新の設定値のハッシュ表クラスのデータ管理
        /// </summary>
        private static CDtPrintSettings s_latestPrintSettings = null;

        /// <summary>
        /// プリンタから取得した文字列を添付し獲得させます。
        /// </summary>
        private static Dictionary<DtTemplateAttribute, string> s_templateAttributeSettingsStrings = new Dictionary<DtTemplateAttribute, string>();

        /// <summary>
        /// 代理リソースマネージャ
        /// </summary>
        private static CDtAlternativeResourceManager s_resourceManager = new CDtAlternativeResourceManager();

        /// <summary>
        /// プレビュー用取得メソッドの設定
        /// </summary>
        private static List<Func<CDtSettingString>> s_getPreviewSettingStringMethodList = null;

        /// <summary>
        /// 差分表示用取得メソッドの設定
        /// </summary>
        private static List<Func<CDtSettingString>> s_getCompatibleSettingStringMethodList = null;

        /// <summary>
        /// ResourceDictionaryのインスタンス
        /// </summary>
        private static ResourceDictionary s_resourceDictionary = initResourceDictionary();

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static Object s_lockObject = new Object();

        /// <summary>
        /// 自動用紙サイズ変更により、自動になっているもの？
        /// </summary>
        private static bool s_isAutoPaperOrient = true;
    }
}
