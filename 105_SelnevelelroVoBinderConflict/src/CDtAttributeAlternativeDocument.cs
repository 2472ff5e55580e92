/*
 * Builds, for one document's print settings on a given device, the lists of values a user may
 * choose for each print attribute, returned as CDtAlternativeItem objects with an integer ID and a
 * name. Each public method follows the same pattern. It logs its start, then gets raw values from
 * one of three places: the base class's GetAlternativeList or GetAttributeAlternative lookups, the
 * base class's same-named method, or a direct CDtDevice query. It turns each value into an item
 * and logs the result in a finally block, so the log is written even when an exception escapes.
 * Several methods first read the document's current paper size, print style or output rotation, so
 * one attribute's choices depend on the others. Mixed-paper sizes are resolved to a concrete size
 * before the device is asked about paper sources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict
{
    using Convert = System.Convert;
    /// <summary>
    /// 原稿における属性の代替情報。
    /// </summary>
    internal class CDtAttributeAlternativeDocument : CDtAttributeAlternativeBase
    {
        /// <summary>代替情報 XML ファイル名</summary>
        private const string ALTERNATIVE_XML_FILENAME = "AlternativeDocument.xml";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultSettings">デフォルト設定</param>
        public CDtAttributeAlternativeDocument(CDtDefaultSettings i_defaultSettings)
            : base(i_defaultSettings, ALTERNATIVE_XML_FILENAME)
        {
        }

        /// <summary>
        /// 用紙サイズの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_printMode">印刷モード。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPaperSizeAlternative(CDtDevice i_device, DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings)
        {
            // Starts as an empty list rather than null, so the finally-block log always has a list
            // to print, including the empty or partly filled one seen when the method throws.
            IList<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // The device and settings appear in the log only as fixed type-name strings; the
                // print mode is the only argument formatted by value.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPaperSizeAlternative ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", i_printMode, "IDtPrintSettings");

                // 「原稿で選べる」が true のときは Alternative.xml に従う
                var alternativeList = GetAlternativeList(DtAttribute.PaperSize, i_device, i_documentPrintSettings);
                // Goes on only when the base lookup returns a non-empty list whose first value is
                // -1; the actual sizes then come from the device, not from this list. An empty
                // list or any other first value reaches the else branch and throws
                // InvalidOperationException, so callers must handle that exception rather than an
                // empty result.
                if (alternativeList.Count > 0 && alternativeList[0] == -1)
                {
                    // 原稿の通紙・印刷可能サイズ一覧を取得
                    var docPaperSizeList = i_device.GetOutputPaperAlternative();

                    // 取得したElement要素数分ループ

                    foreach (var paperSize in docPaperSizeList)
                    {
                        // One item per output paper size the device reports, added in the device's
                        // own order.
                        CDtAlternativeItem paperSizeItem = new CDtAlternativeItem();

                        // The ID is the device's PaperSizeID as is, so it can be compared with
                        // DtPaperSize values cast to int.
                        paperSizeItem.ID = paperSize.PaperSizeID;
                        // MatchOriginalSize is given an empty name; every other size keeps the
                        // name the device supplied.
                        if (paperSize.PaperSizeID == (int)DtPaperSize.MatchOriginalSize)
                        {
                            paperSizeItem.Name = string.Empty;
                        }
                        else
                        {
                            paperSizeItem.Name = paperSize.Name;
                        }

                        // Items are appended, so later branches add their entries after the device
                        // sizes.
                        attributeAlternative.Add(paperSizeItem);
                    }

                    // 500ft対応により存在しないChain状態になり実行機から正しいデータが取れないの
                    // 応急処置：初期値用紙サイズを通紙可能サイズとする
                    if ((docPaperSizeList.Count == 1) && (docPaperSizeList[0].PaperSizeID == (int)DtPaperSize.MatchOriginalSize))
                    {
                        // Reached only when the device list holds exactly one entry and it is
                        // MatchOriginalSize. The default paper size from m_defaultSettings is then
                        // added as a second choice. Example: the device returns
                        // [MatchOriginalSize]; the list becomes [MatchOriginalSize with empty
                        // name, default size], with mixed-paper entries after them in
                        // ApplicationMode.
                        CDtAlternativeItem defaultPaperSizeItem = new CDtAlternativeItem();

                        // m_defaultSettings comes from the base class and was filled from the
                        // settings passed to the constructor.
                        defaultPaperSizeItem.ID = (int)m_defaultSettings.PaperSize;
                        // Here the label is the enum member name from ToString, not a
                        // device-supplied name as in the loop above.
                        defaultPaperSizeItem.Name = m_defaultSettings.PaperSize.ToString();
                        attributeAlternative.Add(defaultPaperSizeItem);
                    }

                    //印刷モードがドキュメントモードに限り選択肢を追加する。
                    if (i_printMode == DtPrintMode.ApplicationMode)
                    {
                        // 取得したElement要素数分ループ
                        var mixedPaperSize = i_device.GetMixedPaperAlternative();
                        // Mixed-paper choices are appended only when i_printMode is
                        // ApplicationMode. In any other mode the list ends with the device sizes
                        // and, if added, the default size.
                        foreach (var paperSize in mixedPaperSize)
                        {
                            CDtAlternativeItem paperSizeItem = new CDtAlternativeItem();

                            // The device's mixed-paper values are cast to int for the ID; their
                            // names stay empty.
                            paperSizeItem.ID = (int)paperSize;
                            paperSizeItem.Name = string.Empty;

                            attributeAlternative.Add(paperSizeItem);
                        }
                    }
                }
                else
                {
                    // 取得失敗から処理を抜ける。
                    throw new InvalidOperationException("用紙サイズの選択肢取得に失敗しました。");
                }
            }
            finally
            {
                // Runs on both the normal and the throwing path; on the throwing path it logs the
                // still-empty list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPaperSizeAlternative ", "Return = {0}", attributeAlternative);
            }
            // Never reached when the else branch throws, so a caller never gets a list for a
            // failed lookup.
            return attributeAlternative;
        }

        /// <summary>
        /// 用紙方向の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPaperOrientAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Stays null until the base call returns; if that call throws, the finally block logs
            // null.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPaperOrientAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // All of the work is done by the base class's method of the same name; this method
                // adds only the entry and exit log lines around it.
                attributeAlternative = base.GetPaperOrientAlternative(i_device, i_documentPrintSettings);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPaperOrientAlternative ", "Return = {0}", attributeAlternative);
            }
            // Returns the base result unchanged, same instance, with no filtering or reordering.
            return attributeAlternative;
        }

        /// <summary>
        /// originalの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPageLayoutAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the base call completes, which is what the exit log shows if the call
            // fails.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPageLayoutAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Delegates to the base class's GetPageLayoutAlternative with the same two
                // arguments; nothing here changes its result.
                attributeAlternative = base.GetPageLayoutAlternative(i_device, i_documentPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPageLayoutAlternative ", "Return = {0}", attributeAlternative);
            }
            // The caller gets exactly what the base implementation built.
            return attributeAlternative;
        }

        /// <summary>
        /// originalの順序の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPageLayoutOrderAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // As in the other delegating methods, null is what gets logged if the base call
            // throws.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPageLayoutOrderAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // The page-layout order choices come entirely from the base class's method of the
                // same name.
                attributeAlternative = base.GetPageLayoutOrderAlternative(i_device, i_documentPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPageLayoutOrderAlternative ", "Return = {0}", attributeAlternative);
            }
            // Returned as the base class produced it.
            return attributeAlternative;
        }
        /// <summary>
        /// カラーモードの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetColorModeAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the base call returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetColorModeAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Delegates to the base class. GetTwoToneColorCombinationsAlternative calls this
                // wrapper, so a two-tone lookup also writes this method's start and end log lines.
                attributeAlternative = base.GetColorModeAlternative(i_device, i_documentPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetColorModeAlternative ", "Return = {0}", attributeAlternative);
            }
            // Returns the base result as is.
            return attributeAlternative;
        }

        /// <summary>
        /// 2色カラー組合せの選択肢を取得する
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetTwoToneColorCombinationsAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Returned empty when the color-mode choices contain no TwoTone entry, with no
            // exception in that case.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // Only fixed type-name strings are logged for the two arguments.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetTwoToneColorCombinationsAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // カラーモードを取得
                IList<CDtAlternativeItem> colorModeAlternative = GetColorModeAlternative(i_device, i_documentPrintSettings);

                // Set from a scan of the color-mode choices, so two-tone combinations are offered
                // only when TwoTone is itself a selectable color mode for this document and
                // device.
                bool isContain2Tone = false;
                // 取得したカラーモードの選択肢から2トーンがあるかをチェック
                foreach (CDtAlternativeItem colorMode in colorModeAlternative)
                {
                    // Each item's integer ID is cast back to DtColorMode for the comparison; the
                    // scan stops at the first TwoTone match.
                    if ((DtColorMode.TwoTone == (DtColorMode)colorMode.ID))
                    {
                        // ある場合は2色カラー組合せ選択肢を作成する
                        isContain2Tone = true;
                        // Once a match is found, the remaining color modes need not be checked.
                        break;
                    }
                }

                // 2トーンが存在する場合のチェック
                if (isContain2Tone)
                {
                    // 取得したElement要素数分ループ
                    var combinations = i_device.GetTwoToneColorCombinationsAlternative();
                    // If TwoTone is selectable but the device reports no combinations, the method
                    // throws instead of returning an empty list. Callers see
                    // InvalidOperationException in exactly that case.
                    if (combinations.Count > 0)
                    {
                        // Combinations are taken in the device's order.
                        foreach (var combination in combinations)
                        {
                            // Values not defined in DtTwoToneColorCombinations are skipped without
                            // error. The result can therefore be shorter than the device list, and
                            // even empty if none of its values are defined.
                            bool isDefined = Enum.IsDefined(typeof(DtTwoToneColorCombinations), combination);

                            if (isDefined)
                            {
                                CDtAlternativeItem twoToneColorCombinationsItem = new CDtAlternativeItem();
                                // A defined value is cast to int for the ID; two-tone items never
                                // carry a name.
                                twoToneColorCombinationsItem.ID = (int)combination;
                                twoToneColorCombinationsItem.Name = string.Empty;
                                attributeAlternative.Add(twoToneColorCombinationsItem);
                            }
                        }
                    }
                    else
                    {
                        // 取得失敗から処理を抜ける。 
                        throw new InvalidOperationException("2色カラーの選択肢取得に失敗しました。");
                    }
                }
            }
            finally
            {
                // Logs the filtered list, or the partial one if the device query threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetTwoToneColorCombinationsAlternative ", "Return = {0}", attributeAlternative);
            }
            // Empty when TwoTone was not selectable, filtered combinations otherwise.
            return attributeAlternative;
        }

        /// <summary>
        /// 製本タイプの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetBookletTypeAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Declared as List so the sorted copy made below can replace it.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // The start log records only type names for both arguments.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetBookletTypeAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // Each integer from the base lookup becomes one item with an empty name. An empty
                // lookup leaves the result empty, without the exception GetPaperSizeAlternative
                // throws.
                IList<int> alternativeList = GetAlternativeList(DtAttribute.BookletType, i_device, i_documentPrintSettings);
                // The order array and the sort are only used when there is something to sort.
                if (alternativeList.Count > 0)
                {
                    // 取得した属性値分ループ
                    foreach (var alternative in alternativeList)
                    {
                        // One item per looked-up value, before sorting.
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        alternativeItem.ID = alternative;
                        alternativeItem.Name = string.Empty;

                        // Added in lookup order; the fixed order is applied only after the loop.
                        attributeAlternative.Add(alternativeItem);
                    }

                    //Issue #294868対応 ソートを実施する
                    //製本タイプの代替える情報のソートを実施
                    DtBookletType[] order =
                    {
                        DtBookletType.None,
                        DtBookletType.Fold,
                        DtBookletType.SaddleStitch
                    };
                    // Sorts by each ID's position in the order array: None, Fold, SaddleStitch.
                    // Array.IndexOf returns -1 for an ID not in the array, so such IDs sort before
                    // None. OrderBy is stable, so equal keys keep their lookup order. Example:
                    // [SaddleStitch, None, Fold] becomes [None, Fold, SaddleStitch].
                    var alternativeIds = attributeAlternative.OrderBy(p => Array.IndexOf(order, (DtBookletType)p.ID));
                    // ToList runs the deferred OrderBy and makes a new list; the exit log and the
                    // return both use this sorted copy.
                    attributeAlternative = alternativeIds.ToList();
                }
            }
            finally
            {
                // After a normal run this logs the sorted list, not the one built in lookup order.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetBookletTypeAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 給紙方法の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPaperSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the base call returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPaperSourceAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Paper-source choices come entirely from the base class's method of the same
                // name. The cover, inserted-sheet and index-tab methods below query the device
                // directly instead.
                attributeAlternative = base.GetPaperSourceAlternative(i_device, i_documentPrintSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPaperSourceAlternative ", "Return = {0}", attributeAlternative);
            }
            // Returned as the base produced it.
            return attributeAlternative;
        }

        /// <summary>
        /// 給紙方法:表紙の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetFrontCoverSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Always holds at least one item when the method returns normally: either device feeds
            // or the Auto fallback.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetFrontCoverSourceAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // The document's current paper size, as an int, is the first key of the device's
                // front-cover lookup.
                var attributedValue = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                // A mixed-paper size ID is replaced by the fixed size ID that
                // CDtConflictUtility.GetFixedPaperSizeID returns for the SmallPaper component, so
                // the device is asked about one concrete size.
                var isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(attributedValue);
                if (isMixedPaper)
                {
                    // 混載紙の主紙サイズを取得
                    attributedValue = CDtConflictUtility.GetFixedPaperSizeID(
                        i_device,
                        attributedValue,
                        DtComponentMixedPaper.SmallPaper);
                }
                // The document's print style is the second key of the device lookup; the cover
                // feeds offered can differ by print style.
                var tempPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                // The returned elements supply FeedID and SourceName, which are copied into the
                // items below.
                var frontCoverSource = i_device.GetFrontCoverInfo(
                                            attributedValue,
                                            tempPrintStyle);
                // An empty device answer does not throw; the else branch returns a single Auto
                // item instead.
                if (frontCoverSource.Count > 0)
                {
                    // With output rotation set to True, only the Auto feed is kept.
                    var IsRotateExist = (DtOutputRotate)i_documentPrintSettings.GetValue(DtAttribute.OutputRotate) == DtOutputRotate.True;
                    foreach (var element in frontCoverSource)
                    {
                        // Reset for every element; it is set only when rotation limits the list,
                        // so the loop can stop right after the Auto item is added.
                        var DuplicateApplied = false;
                        if (IsRotateExist)
                        {
                            // Under rotation every feed other than Auto is skipped, and the first
                            // Auto entry ends the loop, so the result has at most one item. If the
                            // device reports feeds but none is Auto, the result stays empty,
                            // because the fallback below runs only when the device list itself is
                            // empty.
                            if (element.FeedID != (int)DtPaperSource.Auto)
                            {
                                continue;
                            }
                            DuplicateApplied = true;
                        }
                        // Without rotation, every reported feed gets an item, in device order.
                        CDtAlternativeItem paperSourceElement = new CDtAlternativeItem();

                        // The ID is the device FeedID, comparable with DtPaperSource values cast
                        // to int.
                        paperSourceElement.ID = element.FeedID;
                        // A SingleInserter feed with a null or empty source name gets
                        // string.Empty. Every other feed keeps SourceName exactly as reported.
                        if (element.FeedID == (int)DtPaperSource.SingleInserter
                            && string.IsNullOrEmpty(element.SourceName))
                        {
                            paperSourceElement.Name = string.Empty;
                        }
                        else
                        {
                            paperSourceElement.Name = element.SourceName;
                        }

                        // Added before the break check, so under rotation the Auto item is in the
                        // list when the loop ends.
                        attributeAlternative.Add(paperSourceElement);

                        // True only under rotation, once the Auto item has been added.
                        if (DuplicateApplied)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Fallback when the device reports no front-cover feeds.
                    CDtAlternativeItem defaultElement = new CDtAlternativeItem();

                    // 取得したElement要素数が0の場合は、標準だけの一覧を返すようにする。
                    defaultElement.ID = (int)DtPaperSource.Auto;
                    // The fallback item is Auto with an empty name, so a caller sees one choice
                    // rather than none.
                    defaultElement.Name = string.Empty;
                    attributeAlternative.Add(defaultElement);
                }
            }
            finally
            {
                // Logs the device-derived items or the single Auto fallback.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetFrontCoverSourceAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 給紙方法:挿入紙の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetInsertedSheetSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Holds device feeds or the Auto fallback, the same way as the front-cover list.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetInsertedSheetSourceAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // The paper size is read and any mixed-paper ID is resolved to its SmallPaper
                // fixed size exactly as for the front cover, but here it feeds GetSheetInsertInfo.
                var attributedValue = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                var isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(attributedValue);
                if (isMixedPaper)
                {
                    // 混載紙の主紙サイズを取得
                    attributedValue = CDtConflictUtility.GetFixedPaperSizeID(
                        i_device,
                        attributedValue,
                        DtComponentMixedPaper.SmallPaper);
                }
                // The print style is the second key of the inserted-sheet lookup.
                var tempPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                var sheetInsertSource = i_device.GetSheetInsertInfo(
                                            attributedValue,
                                            tempPrintStyle);
                // Written as != 0, which for a Count means the same as > 0: any reported feed uses
                // the loop, none uses the Auto fallback.
                if (sheetInsertSource.Count != 0)
                {
                    // Output rotation limits inserted sheets to the Auto feed, as with the covers.
                    var IsRotateExist = (DtOutputRotate)i_documentPrintSettings.GetValue(DtAttribute.OutputRotate) == DtOutputRotate.True;
                    foreach (var element in sheetInsertSource)
                    {
                        // Reset for every element so only the Auto item added under rotation stops
                        // the loop.
                        var DuplicateApplied = false;
                        if (IsRotateExist)
                        {
                            // Under rotation, non-Auto feeds are skipped, and a device list with
                            // no Auto entry gives an empty result.
                            if (element.FeedID != (int)DtPaperSource.Auto)
                            {
                                continue;
                            }
                            DuplicateApplied = true;
                        }
                        // Without rotation each reported feed becomes one item.
                        CDtAlternativeItem paperSourceElement = new CDtAlternativeItem();

                        // FeedID becomes the item ID unchanged.
                        paperSourceElement.ID = element.FeedID;
                        // Only a SingleInserter with no usable source name is forced to an empty
                        // label; other names are copied as reported.
                        if (element.FeedID == (int)DtPaperSource.SingleInserter
                            && string.IsNullOrEmpty(element.SourceName))
                        {
                            paperSourceElement.Name = string.Empty;
                        }
                        else
                        {
                            paperSourceElement.Name = element.SourceName;
                        }

                        // Appended before the rotation break, so the Auto item is kept.
                        attributeAlternative.Add(paperSourceElement);
                        
                        // Stops after the first Auto item when rotation applies.
                        if (DuplicateApplied)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Used only when the device returned no inserted-sheet feeds at all.
                    CDtAlternativeItem defaultElement = new CDtAlternativeItem();

                    // 取得したElement要素数が0の場合は、標準だけの一覧を返すようにする。
                    defaultElement.ID = (int)DtPaperSource.Auto;
                    // Auto with an empty name is the one choice in that case.
                    defaultElement.Name = string.Empty;
                    attributeAlternative.Add(defaultElement);
                }
            }
            finally
            {
                // Exit log written on success and on failure.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetInsertedSheetSourceAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 給紙方法:裏表紙の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetBackCoverSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Follows the same rules as the front-cover and inserted-sheet lists, with back-cover
            // feeds.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetBackCoverSourceAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Paper size, with a mixed-paper ID resolved to the SmallPaper fixed size, keys
                // the back-cover lookup.
                var attributedValue = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                var isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(attributedValue);
                if (isMixedPaper)
                {
                    // 混載紙の主紙サイズを取得
                    attributedValue = CDtConflictUtility.GetFixedPaperSizeID(
                        i_device,
                        attributedValue,
                        DtComponentMixedPaper.SmallPaper);
                }
                // Print style is the second key of GetBackCoverInfo.
                var tempPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                // Each returned element supplies FeedID and SourceName.
                var backCoverSource = i_device.GetBackCoverInfo(
                                            attributedValue,
                                            tempPrintStyle);
                // A non-zero count uses the device feeds; zero falls back to Auto.
                if (backCoverSource.Count != 0)
                {
                    // When output rotation is True, the result is limited to the first Auto feed.
                    var IsRotateExist = (DtOutputRotate)i_documentPrintSettings.GetValue(DtAttribute.OutputRotate) == DtOutputRotate.True;
                    foreach (var element in backCoverSource)
                    {
                        // Fresh for each element; only set under rotation.
                        var DuplicateApplied = false;
                        if (IsRotateExist)
                        {
                            // Non-Auto feeds are skipped under rotation; without an Auto entry the
                            // list stays empty.
                            if (element.FeedID != (int)DtPaperSource.Auto)
                            {
                                continue;
                            }
                            DuplicateApplied = true;
                        }
                        // Each accepted feed becomes one item.
                        CDtAlternativeItem paperSourceElement = new CDtAlternativeItem();

                        paperSourceElement.ID = element.FeedID;
                        // SingleInserter without a source name gets an empty label; other feeds
                        // keep the reported name.
                        if (element.FeedID == (int)DtPaperSource.SingleInserter
                            && string.IsNullOrEmpty(element.SourceName))
                        {
                            paperSourceElement.Name = string.Empty;
                        }
                        else
                        {
                            paperSourceElement.Name = element.SourceName;
                        }

                        // Appended before the rotation check so the Auto item is kept.
                        attributeAlternative.Add(paperSourceElement);
                        
                        // Ends the loop after the Auto item under rotation.
                        if (DuplicateApplied)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Back-cover fallback when the device lists nothing.
                    CDtAlternativeItem defaultElement = new CDtAlternativeItem();

                    // 取得したElement要素数が0の場合は、標準だけの一覧を返すようにする。
                    defaultElement.ID = (int)DtPaperSource.Auto;
                    // One Auto item, unnamed.
                    defaultElement.Name = string.Empty;
                    attributeAlternative.Add(defaultElement);
                }
            }
            finally
            {
                // Logs the back-cover choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetBackCoverSourceAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 給紙方法:見出しの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetIndexTabSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Holds device feeds or the Auto fallback.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetIndexTabSourceAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Paper size, mixed-paper ID resolved to the SmallPaper fixed size, is the first
                // key of the index-tab lookup.
                var attributedValue = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                var isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(attributedValue);
                if (isMixedPaper)
                {
                    // 混載紙の主紙サイズを取得
                    attributedValue = CDtConflictUtility.GetFixedPaperSizeID(
                        i_device,
                        attributedValue,
                        DtComponentMixedPaper.SmallPaper);
                }
                // Print style is the second key of GetIndexTabInfo.
                var tempPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                var indexTabSource = i_device.GetIndexTabInfo(
                                            attributedValue,
                                            tempPrintStyle);
                // Unlike the cover and inserted-sheet lists, index-tab feeds have no
                // output-rotation filter: every feed the device reports is listed, in device
                // order.
                if (indexTabSource.Count > 0)
                {
                    foreach (var element in indexTabSource)
                    {
                        // One item per reported feed.
                        CDtAlternativeItem paperSourceElement = new CDtAlternativeItem();

                        // FeedID is copied as the item ID.
                        paperSourceElement.ID = element.FeedID;
                        // Same labeling rule as the other paper-source lists: a SingleInserter
                        // with a null or empty name gets string.Empty.
                        if (element.FeedID == (int)DtPaperSource.SingleInserter
                            && string.IsNullOrEmpty(element.SourceName))
                        {
                            paperSourceElement.Name = string.Empty;
                        }
                        else
                        {
                            paperSourceElement.Name = element.SourceName;
                        }

                        // Appended in device order; there is no early exit in this loop.
                        attributeAlternative.Add(paperSourceElement);
                    }
                }
                else
                {
                    // Fallback when the device reports no index-tab feeds.
                    CDtAlternativeItem defaultElement = new CDtAlternativeItem();

                    // 取得したElement要素数が0の場合は、標準だけの一覧を返すようにする。
                    defaultElement.ID = (int)DtPaperSource.Auto;
                    // One unnamed Auto item is returned.
                    defaultElement.Name = string.Empty;
                    attributeAlternative.Add(defaultElement);
                }
            }
            finally
            {
                // Exit log for the index-tab feed list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetIndexTabSourceAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 見出し種類の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetIndexTabTypeAlternative(CDtDevice i_device)
        {
            // Left empty when the device reports no tab types, without an exception.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // The format string has two placeholders; only the device type name is supplied.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetIndexTabTypeAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice");
                // The device result is used as a keyed collection: Count, Keys and an indexer by
                // key.
                var indexTabTypeAlternative = i_device.GetIndexTabTypeInfo();
                if (indexTabTypeAlternative.Count > 0)
                {
                    // Items follow the enumeration order of Keys.
                    foreach (var alternative in indexTabTypeAlternative.Keys)
                    {
                        CDtAlternativeItem indexTabTypeAlternativeElement = new CDtAlternativeItem();

                        // Each key is converted to an int ID with the invariant culture. A key
                        // Convert.ToInt32 cannot convert throws, and the exception passes out
                        // after the finally log runs.
                        indexTabTypeAlternativeElement.ID = Convert.ToInt32(alternative, CultureInfo.InvariantCulture);
                        // The name is the value stored under that key, so tab-type items, unlike
                        // most items here, carry labels.
                        indexTabTypeAlternativeElement.Name = indexTabTypeAlternative[alternative];

                        attributeAlternative.Add(indexTabTypeAlternativeElement);
                    }
                }
                else
                {
                    // 見出しタイプの取得に失敗はこのメソッド内に持たずに見出し適用可でない設定を、外で行うようにする。
                }
            }
            finally
            {
                // Logs the tab-type list, empty when the device had none.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetIndexTabTypeAlternative ", "Return = {0}", attributeAlternative);
            }
            
            // May be empty; callers must handle that case.
            return attributeAlternative;
        }

        /// <summary>
        /// 見出し順序の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetIndexTabOrderAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Empty when the base lookup yields nothing.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // The logged method name starts with GetType().Name, so an instance of a derived
                // class logs under its own class name.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetIndexTabOrderAlternative"), "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // 取得した値を格納するListの変数を定義

                IList<int> alternativeList = GetAlternativeList(DtAttribute.TabPaperOrder, i_device, i_documentPrintSettings);
                // 取得した属性値分ループ
                if (alternativeList.Count > 0)
                {
                    // Each tab-order value from the base lookup becomes one unnamed item, in
                    // lookup order.
                    foreach (var alternative in alternativeList)
                    {
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        // The ID is the looked-up integer as is.
                        alternativeItem.ID = alternative;
                        alternativeItem.Name = string.Empty;

                        attributeAlternative.Add(alternativeItem);
                    }
                }
            }
            finally
            {
                // This end log passes no return value, unlike the other methods here.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetIndexTabOrderAlternative"));
            }
            // The caller gets the items in the base lookup's order.
            return attributeAlternative;
        }

        /// <summary>
        /// 見出し用紙形式の選択肢を取得する。
        /// </summary>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetIndexTabPaperFormatAlternative()
        {
            // Depends on neither device nor document: the same list on every call.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // No arguments to log, since the choices are fixed.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetIndexTabPaperFormatAlternative ");
                // The choices are the members of the DtTabPaperFormat enum; Enum.GetValues returns
                // them sorted by their underlying values.
                Array indexTabPaperFormatAlternatives = Enum.GetValues(typeof(DtTabPaperFormat));
                // Only false for an enum with no members.
                if (indexTabPaperFormatAlternatives.Length > 0)
                {
                    foreach (DtTabPaperFormat alternative in indexTabPaperFormatAlternatives)
                    {
                        // Unknown is left out; every other member becomes an item.
                        if (DtTabPaperFormat.Unknown != alternative)
                        {
                            CDtAlternativeItem indexTabPaperFormatAlternativeElement = new CDtAlternativeItem();

                            // The enum member cast to int is the ID; no name is set.
                            indexTabPaperFormatAlternativeElement.ID = (int)alternative;
                            indexTabPaperFormatAlternativeElement.Name = string.Empty;

                            attributeAlternative.Add(indexTabPaperFormatAlternativeElement);
                        }
                    }
                }
            }
            finally
            {
                // Logs the fixed enum-based list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetIndexTabPaperFormatAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 「章末白紙」の選択肢を取得する。
        /// </summary>
        /// <param name="i_printMode">出力モード</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetChapterEndAlternative(DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings)
        {
            // Chapter-end choices never depend on the device, only on print mode and the
            // document's print style.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                // The print mode is logged by value, the settings only by type name.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetChapterEndAlternative ", "Argument1 = {0} : Argument2 = {1}", i_printMode, "IDtPrintSettings");

                // ドキュメント印刷の場合、印刷スタイルを元に章末白紙を制限する。
                if (i_printMode.Equals(DtPrintMode.ApplicationMode))
                {
                    // 章末白紙の制限組み合わせを作成する。
                    var printStyle = new[]
                    {
                        new {PrintStyle = DtPrintStyle.OneSide, ChapterEndAlternativeID = DtChapterEnd.No},
                        new {PrintStyle = DtPrintStyle.OneSide, ChapterEndAlternativeID = DtChapterEnd.LayoutOnly},
                        new {PrintStyle = DtPrintStyle.BothSides, ChapterEndAlternativeID = DtChapterEnd.No},
                        new {PrintStyle = DtPrintStyle.BothSides, ChapterEndAlternativeID = DtChapterEnd.Yes},
                        new {PrintStyle = DtPrintStyle.BothSides, ChapterEndAlternativeID = DtChapterEnd.LayoutOnly},
                        new {PrintStyle = DtPrintStyle.Booklet, ChapterEndAlternativeID = DtChapterEnd.No},
                        new {PrintStyle = DtPrintStyle.Booklet, ChapterEndAlternativeID = DtChapterEnd.Yes}
                    };

                    // 実際の原稿の印刷スタイルを取得する
                    DtPrintStyle documentPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    // 実際の原稿の印刷スタイルをキーに Alternative の情報を取得する。
                    for (int printStyleIndex = 0; printStyleIndex < printStyle.Length; printStyleIndex++)
                    {
                        // A linear scan of the table: every row whose PrintStyle equals the
                        // document's style adds its chapter-end value, in table order. Example:
                        // BothSides gives No, Yes, LayoutOnly; OneSide gives No, LayoutOnly;
                        // Booklet gives No, Yes. A style not in the table gives an empty list.
                        if (documentPrintStyle.Equals(printStyle[printStyleIndex].PrintStyle))
                        {
                            // A new item for each matching table row.
                            CDtAlternativeItem chapterEndAlternativeItem = new CDtAlternativeItem();

                            // The ID is the table row's DtChapterEnd value cast to int.
                            chapterEndAlternativeItem.ID = (int)printStyle[printStyleIndex].ChapterEndAlternativeID;
                            chapterEndAlternativeItem.Name = string.Empty;

                            // Appended in table order, so No always comes first where it applies.
                            attributeAlternative.Add(chapterEndAlternativeItem);
                        }
                    }
                }
                else
                {
                    // User 優先モードの場合は、常に一覧すべての属性値を返すようにする。
                    DtChapterEnd[] alternativeIDs =
                    {
                        DtChapterEnd.No,
                        DtChapterEnd.Yes
                    };

                    // Fixed order No then Yes; LayoutOnly is never offered outside
                    // ApplicationMode.
                    foreach (var IDs in alternativeIDs)
                    {
                        CDtAlternativeItem chapterEndAlternativeItem = new CDtAlternativeItem();

                        // Each fixed value cast to int is the ID; names stay empty.
                        chapterEndAlternativeItem.ID = (int)IDs;
                        chapterEndAlternativeItem.Name = string.Empty;

                        attributeAlternative.Add(chapterEndAlternativeItem);
                    }
                }
            }
            finally
            {
                // Logs whichever branch's list was built.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetChapterEndAlternative ", "Return = {0}", attributeAlternative);
            }
            // Empty only in ApplicationMode with a print style not in the table.
            return attributeAlternative;
        }

        /// <summary>
        /// 拡縮率の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetManuscriptScalingModeAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Empty when the base lookup returns no values.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();

            try
            {
                // Logs only type names for both arguments.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetManuscriptScalingModeAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // 取得した値を格納するListの変数を定義

                IList<int> alternativeList = GetAlternativeList(DtAttribute.ScaleAccordingPrintArea, i_device, i_documentPrintSettings);
                // 取得した属性値分ループ
                if (alternativeList.Count > 0)
                {
                    // Each scaling value from the base lookup
                    // (DtAttribute.ScaleAccordingPrintArea) becomes one unnamed item in lookup
                    // order.
                    foreach (var alternative in alternativeList)
                    {
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        // The looked-up integer is used directly as the ID.
                        alternativeItem.ID = alternative;
                        alternativeItem.Name = string.Empty;

                        attributeAlternative.Add(alternativeItem);
                    }
                }
            }
            finally
            {
                // Exit log of the scaling choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetManuscriptScalingModeAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }
        
        /// <summary>
        /// ステープルの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetStapleAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Empty when the base lookup returns no staple values.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();

            try
            {
                // Only the argument type names go into the log.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetStapleAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // 取得した値を格納するListの変数を定義

                IList<int> alternativeList = GetAlternativeList(DtAttribute.Staple, i_device, i_documentPrintSettings);
                // 取得した属性値分ループ
                if (alternativeList.Count > 0)
                {
                    // 現在の父原稿の用紙サイズを取得する
                    var documentPaperSize = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    // 混載か否かを判定する
                    var isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(documentPaperSize);

                    // Set again by the switch for every alternative, so no value carries over
                    // between iterations.
                    bool needDefine = false;

                    // Walks the base lookup's staple values in order.
                    foreach (var alternative in alternativeList)
                    {
                        // The two excessive-staple values are offered only when the document's
                        // paper size is not mixed paper; every other staple value is always
                        // offered. Example: with a mixed-paper size and lookup [StapleOnExcessive,
                        // StapleOnLeftAndRightExcessive, v], the result is [v].
                        switch (alternative)
                        {
                            // Both excessive variants share the mixed-paper check.
                            case (int)DtStaple.StapleOnExcessive:
                            case (int)DtStaple.StapleOnLeftAndRightExcessive:
                                // 混載原稿の場合はisMixedPaper＝trueになっている。
                                // 真の時、代替えはNGなのでdefineを行わない
                                // 偽の時、代替えはOKなのでdefineを行う
                                needDefine = isMixedPaper ? false : true;
                                break;
                            // Any other staple value passes the check.
                            default:
                                needDefine = true;
                                break;
                        }
                        // Only values that passed the check get an item; the rest are dropped
                        // without any error.
                        if (needDefine)
                        {
                            CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                            // The staple value is the ID; no name is set.
                            alternativeItem.ID = alternative;
                            alternativeItem.Name = string.Empty;

                            attributeAlternative.Add(alternativeItem);
                        }
                    }
                }
            }
            finally
            {
                // Logs the filtered staple list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetStapleAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 排出方法の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetOutputMethodAlternative(CDtDevice i_device)
        {
            // Empty when the device reports no output methods.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();

            try
            {
                // Only the device is an argument; document settings play no part here.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetOutputMethodAlternative ", "Argument1 = {0}", "CDtDevice");
                // The choices come straight from the device as integers, in device order.
                ReadOnlyCollection<int> outputMethodAlternatives = i_device.GetOutputMethodAlternative();
                if (outputMethodAlternatives.Count > 0)
                {
                    foreach (var alternative in outputMethodAlternatives)
                    {
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        // Each device integer is the ID, unnamed.
                        alternativeItem.ID = alternative;
                        alternativeItem.Name = string.Empty;

                        attributeAlternative.Add(alternativeItem);
                    }
                }
            }
            finally
            {
                // Logs the output-method items.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetOutputMethodAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// アウトプットビンの選択肢を取得する
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetOutputBinAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Empty when the device reports no bins for the current settings.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetOutputBinAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // Alternative情報を取得する前に必要な属性値を取得する。
                
                DtAttribute[] attributeList = { DtAttribute.PaperSize, DtAttribute.PaperOrient, DtAttribute.BindingLocation, DtAttribute.Staple, DtAttribute.HolePunch, DtAttribute.Folding, DtAttribute.StaplePosition, DtAttribute.OutputOffset };
                // Collects the eight document settings the device's bin lookup needs, keyed by
                // attribute.
                Dictionary<DtAttribute, int> alternativeParameter = new Dictionary<DtAttribute, int>();
                foreach (DtAttribute attribute in attributeList)
                {
                    // Each setting goes through Convert.ToInt32 with the invariant culture; a
                    // value that cannot be converted throws before the device is asked.
                    int attributeValue = Convert.ToInt32(i_documentPrintSettings.GetValue(attribute), CultureInfo.InvariantCulture);
                    // Dictionary.Add throws on a repeated key, so each attribute may appear only
                    // once in the array above.
                    alternativeParameter.Add(attribute, attributeValue);
                }

                // Arguments are read from the dictionary in the device method's order, which
                // differs from the array order: StaplePosition comes before HolePunch and Folding.
                ReadOnlyCollection<DT_OUTPUTBININFO> alternatives = i_device.GetOutputBinAlternative(
                                                                                        alternativeParameter[DtAttribute.PaperSize], 
                                                                                        alternativeParameter[DtAttribute.PaperOrient],
                                                                                        alternativeParameter[DtAttribute.BindingLocation],
                                                                                        alternativeParameter[DtAttribute.Staple],
                                                                                        alternativeParameter[DtAttribute.StaplePosition],
                                                                                        alternativeParameter[DtAttribute.HolePunch],
                                                                                        alternativeParameter[DtAttribute.Folding],
                                                                                        alternativeParameter[DtAttribute.OutputOffset]);
                // With no bins reported, the empty list is returned as is.
                if (alternatives.Count > 0)
                {
                    // One item per reported bin, in device order.
                    foreach (var alternative in alternatives)
                    {
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        // OutputBinID goes through Convert.ToInt32 with the invariant culture to
                        // become the ID.
                        alternativeItem.ID = Convert.ToInt32(alternative.OutputBinID, CultureInfo.InvariantCulture);
                        // The device's BinName is the label, so bin items carry names.
                        alternativeItem.Name = alternative.BinName;

                        attributeAlternative.Add(alternativeItem);
                    }
                }
            }
            finally
            {
                // Logs the bin list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetOutputBinAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 表裏の選択肢を取得する
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetFaceUpDownAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Empty when the base lookup yields nothing for face up/down.
            List<CDtAlternativeItem> attributeAlternative = new List<CDtAlternativeItem>();

            try
            {
                // Logs the argument type names.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetFaceUpDownAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");

                // 取得した値を格納するListの変数を定義
                IList<int> alternativeList = GetAlternativeList(DtAttribute.FaceUpDown, i_device, i_documentPrintSettings);
                // 取得した属性値分ループ
                if (alternativeList.Count > 0)
                {
                    // Each value from the base lookup for DtAttribute.FaceUpDown becomes one
                    // unnamed item, in lookup order.
                    foreach (var alternative in alternativeList)
                    {
                        CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                        // The looked-up integer is the ID unchanged.
                        alternativeItem.ID = alternative;
                        alternativeItem.Name = string.Empty;

                        attributeAlternative.Add(alternativeItem);
                    }
                }
            }
            finally
            {
                // Exit log for the face up/down list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetFaceUpDownAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// マニュスクリット整列の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetManuscriptArrageAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the base call returns, so a failing call logs null.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                // The logged name joins the literal class name with what CIwLogger.GetMethodName
                // returns.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument." + CIwLogger.GetMethodName("GetManuscriptArrageAlternative"), "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Delegates completely to the base class's method of the same name.
                attributeAlternative = base.GetManuscriptArrageAlternative(i_device, i_documentPrintSettings);

            }
            finally
            {
                // The end log builds its name the same way as the start log.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument." + CIwLogger.GetMethodName("GetManuscriptArrageAlternative"), "Return = {0}", attributeAlternative);
            }
            // Returned as the base built it.
            return attributeAlternative;
        }

        /// <summary>
        /// 境界線印刷の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetBorderlineAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null unless the base call succeeds.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                // Log name built from the class name and CIwLogger.GetMethodName, as in the
                // manuscript-arrangement wrapper.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument." + CIwLogger.GetMethodName("GetBorderlineAlternative"), "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Borderline choices come entirely from the base class's method of the same name.
                attributeAlternative = base.GetBorderlineAlternative(i_device, i_documentPrintSettings);

            }
            finally
            {
                // Logs the base result, or null after a failure.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument." + CIwLogger.GetMethodName("GetBorderlineAlternative"), "Return = {0}", attributeAlternative);
            }
            // Returned unchanged.
            return attributeAlternative;
        }

        /// <summary>
        /// 印刷スタイルの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_printMode">印刷モード。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetPrintStyleAlternative(CDtDevice i_device, DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the generic lookup returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                // The print mode is logged by value.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetPrintStyleAlternative ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", i_printMode, "IDtPrintSettings");
                // Uses the base class's generic GetAttributeAlternative for
                // DtAttribute.PrintStyle. i_printMode appears only in the log and does not change
                // the result.
                attributeAlternative = GetAttributeAlternative(DtAttribute.PrintStyle, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Exit log of the print-style choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetPrintStyleAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// とじ位置の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_printMode">印刷モード。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetBindingLocationAlternative(CDtDevice i_device, DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings)
        {
            // Null unless the lookup succeeds.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                // Logs the print mode, which the lookup below does not use.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetBindingLocationAlternative ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", i_printMode, "IDtPrintSettings");
                // The binding-location choices come from the generic GetAttributeAlternative; as
                // with print style, i_printMode has no effect on them.
                attributeAlternative = GetAttributeAlternative(DtAttribute.BindingLocation, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Logs the binding-location list.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetBindingLocationAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// ステープル位置の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetStaplePositionAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Stays null if the lookup throws.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetStaplePositionAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Uses the generic attribute lookup for DtAttribute.StaplePosition. Unlike
                // GetStapleAlternative, no mixed-paper filter is applied here.
                attributeAlternative = GetAttributeAlternative(DtAttribute.StaplePosition, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Exit log of the staple-position choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetStaplePositionAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// パンチの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetHolePunchAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the lookup returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetHolePunchAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Hole-punch choices come from the generic base lookup, keyed only by the
                // attribute, device and settings.
                attributeAlternative = GetAttributeAlternative(DtAttribute.HolePunch, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Logs the hole-punch result.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetHolePunchAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 折りの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetFoldingAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the lookup returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetFoldingAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Fold choices come from the generic attribute lookup, with nothing added or
                // removed here.
                attributeAlternative = GetAttributeAlternative(DtAttribute.Folding, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Logs the fold choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetFoldingAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 折りパターンの選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetFoldPatternAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Stays null if the lookup throws.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetFoldPatternAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Fold-pattern choices come from the generic base lookup for
                // DtAttribute.FoldPattern.
                attributeAlternative = GetAttributeAlternative(DtAttribute.FoldPattern, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Logs the fold-pattern choices.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetFoldPatternAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 開き方向の選択肢を取得する。
        /// </summary>
        /// <param name="i_device">実行機。</param>
        /// <param name="i_documentPrintSettings">出力設定。</param>
        /// <returns>選択肢。</returns>
        public IList<CDtAlternativeItem> GetBookOpeningAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings)
        {
            // Null until the lookup returns.
            IList<CDtAlternativeItem> attributeAlternative = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativeDocument.GetBookOpeningAlternative ", "Argument1 = {0} : Argument2 = {1}", "CDtDevice", "IDtPrintSettings");
                // Book-opening choices come from the generic base lookup for
                // DtAttribute.BookOpening.
                attributeAlternative = GetAttributeAlternative(DtAttribute.BookOpening, i_device, i_documentPrintSettings);
            }
            finally
            {
                // Logs the book-opening result.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeDocument.GetBookOpeningAlternative ", "Return = {0}", attributeAlternative);
            }
            return attributeAlternative;
        }

        /// <summary>
        /// 文字情報文字列を返す。
        /// </summary>
        /// <returns>文字情報文字列。</returns>
        public override String ToString()
        {
            // Prefixes "Base: " to the base class's string. CurrentCulture only affects the
            // formatting of an argument that is already a string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
