/*
 * Decides whether a binder change event requires the work-pane preview to be redrawn.
 * IsUpdateNecessary checks the event's change kinds in a fixed order and stops at the first one
 * that needs a redraw. The order is composition, printer, device, print mode, model settings, then
 * document, chapter and page print settings. Print-setting changes are judged attribute by
 * attribute through s_printSettingsDictionary. There an attribute either never needs a redraw or
 * needs one only when some insert sheet is in use, and any attribute missing from the dictionary
 * always needs one. The conditional rule and the chapter-name case read current document values
 * through the facade agent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// ワークペインのプレビュー更新要否解析クラス。
    /// </summary>
    internal static class CDtWorkPaneUpdateNeedsAnalyzer
    {
        #region フィールド
        /// <summary>
        /// クラス名の出力用文字列。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtWorkPaneUpdateNeedsAnalyzer";

        /// <summary>
        /// チャプター名印字をサポートする見出しフッタマクロ。
        /// </summary>
        private static ReadOnlyCollection<DtHeaderFooterMacroFormat> s_chapterNameMacroCollection =
            new ReadOnlyCollection<DtHeaderFooterMacroFormat>(
                new DtHeaderFooterMacroFormat[] { DtHeaderFooterMacroFormat.ChapterName, DtHeaderFooterMacroFormat.ChapterNameAndPageNoInChapter });

        /// <summary>
        /// 印刷設定属性とプレビュー更新要否データの辞書。
        /// </summary>
        private static readonly Dictionary<DtAttribute, CDtUpdateNeedsData> s_printSettingsDictionary =
            new Dictionary<DtAttribute, CDtUpdateNeedsData>() {
                {DtAttribute.FrontOfInsertDoc_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.BackOfInsertDoc_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.AttachedOnLeft_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.AttachedOnRight_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.AttachedOnTop_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.AttachedOnBottom_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.Tab_PageNoType, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)},
                {DtAttribute.BlankInsertDoc_DistributionSettings, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.FrontOfInsertDoc_IsPrint, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.FrontOfInsertDoc_DistributionSettings, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.BackOfInsertDoc_IsPrint, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.Tab_DistributionSettings, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.Tab_IsPrint, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.AttachedOnLeft_InsertFrequency, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.AttachedOnLeft_DistributionSettings, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.AttachedOnRight_IsPrint, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.AttachedOnLeft_PageNoTarget, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.AttachedOnTop_IsPrint, new CDtUpdateNeedsData(DtUpdateNeeds.Conditional, isAnyOneOfInsertSheetInserted)},
                {DtAttribute.IsPrintUserSettingsProcessingResultMessage, new CDtUpdateNeedsData(DtUpdateNeeds.None, null)}
            };
        #endregion

        #region 内部型
        /// <summary>
        /// プレビュー更新要否。
        /// </summary>
        private enum DtUpdateNeeds { None, Must, Conditional }

        /// <summary>
        /// プレビュー更新要否データ。
        /// </summary>
        private class CDtUpdateNeedsData
        {
            /// <summary>
            /// プレビュー更新要否。
            /// </summary>
            internal DtUpdateNeeds UpdateNeeds { get; private set; }

            /// <summary>
            /// 条件付きの場合の判定メソッド。
            /// </summary>
            internal Func<CDtFacadeAccessAgent, Boolean> JudgmentCondition { get; private set; }

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            private CDtUpdateNeedsData()
            {
            }

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_updateNeeds">プレビュー更新要否。</param>
            /// <param name="i_judgmentCondition">条件付きの場合の判定メソッド。</param>
            internal CDtUpdateNeedsData(DtUpdateNeeds i_updateNeeds, Func<CDtFacadeAccessAgent, Boolean> i_judgmentCondition)
            {
                // UpdateNeeds picks the rule; JudgmentCondition is consulted only when that rule
                // is Conditional. The dictionary passes null for every None entry.
                UpdateNeeds = i_updateNeeds;
                JudgmentCondition = i_judgmentCondition;
            }

            /// <summary>
            /// オブジェクトの文字列表現を取得 。
            /// </summary>
            /// <returns>オブジェクトの文字列表現。</returns>
            public override String ToString()
            {
                // Builds a single line for the log calls that format this object. A delegate's
                // ToString gives its type name, not the target method, and a null
                // JudgmentCondition adds nothing after its label.
                var builder = new StringBuilder();
                builder.Append("Base: ").Append(base.ToString());
                builder.Append(" UpdateNeeds: ").Append(UpdateNeeds);
                builder.Append(" JudgmentCondition: ").Append(JudgmentCondition);
                return builder.ToString();
            }
        }
        #endregion

        #region パブリック モジュール
        #region パブリック メソッド
        /// <summary>
        /// ワークペインのプレビュー更新要否を判定。
        /// </summary>
        /// <param name="i_args">帳合ファイル変更イベント引数。</param>
        /// <param name="i_agent">ファサードアクセス代理機能オブジェクト。</param>
        /// <returns>
        /// <para>変更があったか否か ： 「true - 変更あり」「false - 変更なし」</para>
        /// </returns>
        internal static Boolean IsUpdateNecessary(
            CDtBinderChangeEventArgs i_args,  CDtFacadeAccessAgent i_agent)
        {
            // Starts false, and each later check runs only while it is still false. The first
            // change kind that asks for a redraw decides, and the rest are skipped. There is no
            // catch block, so exceptions propagate after the finally block logs the end.
            var returnValue = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".IsUpdateNecessary",
                    "Argument1 = {0} : Argument2 = {1}", i_args, i_agent);

                // > - 構成変更
                if (i_args.IsCompositionChange)
                { // チャプター名印字をサポートする見出しフッタマクロは、チャプター出力プレビュー表示に影響するので、マクロを含んでいるかチェック。
                    // > - 以下はチャプター名差込のみの変更の場合
                    if (i_args.IsCompositionChangeOfChapterOnly(CDtChapterChangeSettings.DtKind.Update))
                    {
                        // A composition change that only updates chapters matters only if a
                        // chapter name is printed somewhere. A false result here does not end the
                        // analysis; the later change kinds still run. Any other composition change
                        // always needs a redraw.
                        returnValue = isChapterNameDrawn(i_agent);
                    }
                    else
                    {
                        returnValue = true;
                    }
                }

                // > - 変更後プリンタ名
                if (!returnValue && i_args.IsChangedPrinter)
                {
                    // Printer, device and print-mode changes each need a redraw without further
                    // conditions.
                    returnValue = true;
                }

                // > - 変更後装置名
                if (!returnValue && i_args.IsDeviceSettingsChange)
                {
                    returnValue = true;
                }

                // > - 印刷枚数指定モードの変更
                if (!returnValue && i_args.IsChangedPrintMode)
                {
                    returnValue = true;
                }

                // > - 画像化対象領域
                // > - 使用用紙のリスト
                // > - カラー印刷の有無の設定
                // > - センターインポーズ
                // > - 用紙種類指定時、カスタム用紙
                if (!returnValue)
                {
                    // Covers the five model-setting flags listed above; any one of them being set
                    // means a redraw.
                    returnValue = isUpdateByModelSettingsChangeNecessary(i_args);
                }

                // > - 文書印刷設定
                if (!returnValue && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings)
                    && i_args.DocumentPrintSettings != null)
                {
                    // Document print settings count only when their flag is set and the settings
                    // object is present. A set flag with null settings is treated as no change.
                    returnValue = isUpdateNecessary(i_args.DocumentPrintSettings, i_agent);
                }

                // > - チャプター印刷設定
                if (!returnValue && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings)
                    && i_args.ChapterPrintSettingsList != null)
                {
                    // Chapters are checked one at a time, and the first chapter whose changed
                    // attributes need a redraw ends the loop. An empty collection leaves the
                    // result false.
                    foreach (var l_chapterPrintSettings in i_args.ChapterPrintSettingsList.Values)
                    {
                        returnValue = isUpdateNecessary(l_chapterPrintSettings, i_agent);
                        if (returnValue)
                        {
                            break;
                        }
                    }
                }

                // > - ページ印刷設定
                if (!returnValue && i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings)
                    && i_args.PagePrintSettingsList != null)
                {
                    // Page settings follow the same rule as chapter settings: stop at the first
                    // page that needs a redraw.
                    foreach (var l_pagePrintSettings in i_args.PagePrintSettingsList.Values)
                    {
                        returnValue = isUpdateNecessary(l_pagePrintSettings, i_agent);
                        if (returnValue)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".IsUpdateNecessary",
                    "Return = {0}", returnValue);
            }

            return returnValue;
        }
        #endregion
        #endregion

        #region プライベート モジュール
        #region プライベート メソッド
        /// <summary>
        /// 印刷設定属性とプレビュー更新要否データ（辞書の値）に従い、
        /// ワークペインのプレビュー更新要否を判定。
        /// </summary>
        /// <param name="i_updateNeeds">
        /// 印刷設定属性に対するプレビュー更新要否データ（辞書の値）。
        /// </param>
        /// <param name="i_agent">ファサードアクセス代理機能オブジェクト。</param>
        /// <returns>
        /// <para>変更があったか否か ： 「true - 変更あり」「false - 変更なし」</para>
        /// </returns>
        private static Boolean isUpdateNecessary(CDtUpdateNeedsData i_updateNeeds, CDtFacadeAccessAgent i_agent)
        {
            var returnValue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateNecessary"
                    , "Argument1 = {0} : Argument2 = {1}", i_updateNeeds, i_agent);

                // Must always gives true and None always gives false. This overload is only
                // reached with dictionary entries, and none of them uses Must, so in practice the
                // result comes from None or Conditional.
                switch (i_updateNeeds.UpdateNeeds)
                {
                    // true - 変更あり
                    case DtUpdateNeeds.Must:
                        returnValue = true;
                        break;
                    // false - 変更なし
                    case DtUpdateNeeds.None:
                        returnValue = false;
                        break;
                    // 条件付きの場合は、判定メソッドによる判定結果
                    case DtUpdateNeeds.Conditional:
                        // A Conditional entry with no judgment method ends as false, not true.
                        if (i_updateNeeds.JudgmentCondition != null)
                        {
                            returnValue = i_updateNeeds.JudgmentCondition(i_agent);
                        }
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateNecessary"
                    , "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 印刷設定変更情報がプレビュー更新に必要である印刷設定属性を
        /// 持っていれば、更新要ありとして判定する。
        /// </summary>
        /// <param name="i_printSettings">印刷設定変更情報。</param>
        /// <param name="i_agent">ファサードアクセス代理機能オブジェクト。</param>
        /// <returns>
        /// <para>変更があったか否か ： 「true - 変更あり」「false - 変更なし」</para>
        /// </returns>
        private static Boolean isUpdateNecessary(CDtChangeIwbEventArgs.CDtPrintSettings i_printSettings, CDtFacadeAccessAgent i_agent)
        {
            var returnValue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateNecessary"
                    , "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_agent);

                // A null or empty changed-attribute list means these settings need no redraw.
                if (i_printSettings.ChangedAttributeList != null)
                {
                    foreach (var l_key in i_printSettings.ChangedAttributeList.Keys)
                    {
                        CDtUpdateNeedsData l_updateNeeds = null;
                        // Keys that are not DtAttribute values, or attributes missing from
                        // s_printSettingsDictionary, default to needing a redraw, so only listed
                        // attributes can ever be ignored. For example, a change to Tab_PageNoType
                        // alone gives false, since its entry is None. Adding Tab_IsPrint gives
                        // true only if an insert sheet is in use. Any unlisted attribute gives
                        // true at once.
                        if (l_key is DtAttribute && s_printSettingsDictionary.TryGetValue((DtAttribute)l_key, out l_updateNeeds))
                        {
                            returnValue = isUpdateNecessary(l_updateNeeds, i_agent);
                        }
                        else
                        {
                            returnValue = true;
                        }

                        // The loop stops at the first attribute that needs a redraw. A false
                        // result is simply overwritten by the next key, since the loop only
                        // continues while the result is false.
                        if (returnValue)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateNecessary"
                    , "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// モデルの設定の変更により、プレビュー更新が必要かを判定する。
        /// </summary>
        /// <param name="i_eventArgs">変更内容を含んだイベント引数。</param>
        /// <returns>変更の有無。「true - 変更あり」「false - 変更なし」</returns>
        private static Boolean isUpdateByModelSettingsChangeNecessary(CDtChangeEventArgs i_eventArgs)
        {
            // Any one of the five flags means a redraw. The order only decides which flag is
            // tested first, and later tests are skipped once one is true.
            var returnValue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateByModelSettingsChangeNecessary"
                    , "Argument1 = {0}", i_eventArgs);

                // センターインポーズ
                if (i_eventArgs.IsChangedCenterImpose)
                {
                    returnValue = true;
                }

                // 画像化対象領域
                if (!returnValue && i_eventArgs.IsChangedClippingPrintableArea)
                {
                    returnValue = true;
                }

                // 使用用紙のリスト
                if (!returnValue && i_eventArgs.IsChangedPaperSizeListToSearch)
                {
                    returnValue = true;
                }

                // カラー印刷の有無の設定
                if (!returnValue && i_eventArgs.IsChangedPreviewWithColorMode)
                {
                    returnValue = true;
                }

                // 用紙種類指定時、カスタム用紙
                if (!returnValue && i_eventArgs.IsChangedUseCustomPaper)
                {
                    returnValue = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneUpdateNeedsAnalyzer.isUpdateByModelSettingsChangeNecessary"
                    , "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// いずれか一つでも挿入シートが挿入されているチェックを行う。
        /// </summary>
        /// <param name="i_agent">ファサードアクセス代理機能オブジェクト。</param>
        /// <returns>
        /// <para>挿入状態のチェック結果 ： 「true - いずれか一つでも挿入シートが挿入されている」「false - いずれの挿入シートも挿入されていない」</para>
        /// </returns>
        private static Boolean isAnyOneOfInsertSheetInserted(CDtFacadeAccessAgent i_agent)
        {
            // Each document value is unboxed straight to Boolean, so each must be stored as a
            // boolean; a null or another type makes the cast throw. Reading stops at the first
            // true value, checked in this order: blank insert, front insert, left attachment, tab.
            Boolean returnValue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneUpdateNeedsAnalyzer.isAnyOneOfInsertSheetInserted"
                    , "Argument1 = {0}", i_agent);

                // 挿入シートの設定を各挿入シートの値毎にif文で判定
                returnValue = (Boolean)i_agent.GetDocumentValue(DtAttribute.BlankInsertDoc_InsertFrequency);
                if (!returnValue)
                {
                    returnValue = (Boolean)i_agent.GetDocumentValue(DtAttribute.FrontOfInsertDoc_InsertFrequency);
                }

                if (!returnValue)
                {
                    returnValue = (Boolean)i_agent.GetDocumentValue(DtAttribute.AttachedOnLeft_IsPrint);
                }

                if (!returnValue)
                {
                    returnValue = (Boolean)i_agent.GetDocumentValue(DtAttribute.Tab_InsertFrequency);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneUpdateNeedsAnalyzer.isAnyOneOfInsertSheetInserted"
                    , "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// チャプター名印字をチェック。
        /// </summary>
        /// <param name="i_agent">ファサードアクセス代理機能オブジェクト。</param>
        /// <returns>
        /// <para>チャプター名印字をチェック結果 ： 「true - チャプター名印字あり」「false - チャプター名印字なし」</para>
        /// </returns>
        private static Boolean isChapterNameDrawn(CDtFacadeAccessAgent i_agent)
        {
            Boolean returnValue = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkPaneUpdateNeedsAnalyzer.isChapterNameDrawn"
                    , "Argument1 = {0}", i_agent);

                // A cover counts only when it is printed and its header/footer contains one of the
                // two chapter-name macros in s_chapterNameMacroCollection. The front cover reads
                // FrontCoverSheetHeaderFooter, while the back cover reads
                // Cover_HeaderFooterBottom. The as-cast passes null when the stored value has
                // another type.
                if ((Boolean)i_agent.GetDocumentValue(DtAttribute.FrontCoverSheetPrint)
                    && CDtHeaderFooterUtility.IsHeaderFooterMacro(i_agent.GetDocumentValue(DtAttribute.FrontCoverSheetHeaderFooter) as CDtHeaderFooter
                        , s_chapterNameMacroCollection))
                {
                    returnValue = true;
                }

                // The back cover is read only when the front cover did not already give true.
                if (!returnValue
                    && (Boolean)i_agent.GetDocumentValue(DtAttribute.BackCoverSheetPrint)
                    && CDtHeaderFooterUtility.IsHeaderFooterMacro(i_agent.GetDocumentValue(DtAttribute.Cover_HeaderFooterBottom) as CDtHeaderFooter
                        , s_chapterNameMacroCollection))
                {
                    returnValue = true;
                }

                // The tab settings count only when tab paper is inserted. A missing value, or one
                // that is not a CDtTabPrintSettings, leaves the result false.
                if (!returnValue && (Boolean)i_agent.GetDocumentValue(DtAttribute.TabPaper))
                {
                    var l_tabSettings = i_agent.GetDocumentValue(DtAttribute.TabPrintSettings) as CDtTabPrintSettings;
                    if (l_tabSettings != null)
                    {
                        // Unlike the covers, the tab case uses IsPrint alone and does not look for
                        // a chapter-name macro.
                        returnValue = l_tabSettings.IsPrint;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkPaneUpdateNeedsAnalyzer.isChapterNameDrawn"
                    , "Return = {0}", returnValue);
            }

            return returnValue;
        }
        #endregion
        #endregion
    }
}
