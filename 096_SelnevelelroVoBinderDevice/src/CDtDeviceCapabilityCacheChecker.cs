/*
 * Checks whether a capability model that acts as the cache still matches what the printer driver
 * reports now, one capability identifier at a time. The first public VerifyDeviceCapabilityCache
 * gets a model from CDtDeviceManager and builds a second, fresh model from the same driver name
 * and DevMode handle. It hands both to a comparer picked from one of two static delegate tables,
 * which are built lazily under locks: one holds comparers that need the print settings, the other
 * holds those that don't. The second public overload compares two models the caller supplies,
 * through a switch, and first fetches into the real model only the entries it lacks. The Create*
 * methods turn a print-settings dictionary into the condition keys these tables compare by. Most
 * comparers stop at the first difference and test containment in one direction only, so extra
 * entries on the other side pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.PrinterCacheManager;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// デバイスケイパビリティキャッシュ整合性チェッククラス
    /// </summary>
    internal static class CDtDeviceCapabilityCacheChecker
    {
        #region メンバ変数
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCacheChecker";

        /// <summary>
        /// ケイパビリティチェック時条件有りデリゲートリスト操作用ロックオブジェクト
        /// </summary>
        private static object s_lockVerifyDeviceCapabilityUsingConditionDelegateList = new object();

        /// <summary>
        /// ケイパビリティチェック時条件有りデリゲートリスト
        /// </summary>
        private static Dictionary<DtDeviceCapabilityIdentifier, verifyDeviceCapabilityUsingConditionDelegate> s_verifyDeviceCapabilityUsingConditionDelegateList = null;

        /// <summary>
        /// ケイパビリティチェックデリゲートリスト操作用ロックオブジェクト
        /// </summary>
        private static object s_lockVerifyDeviceCapabilityDelegateList = new object();

        /// <summary>
        /// ケイパビリティチェックデリゲートリスト
        /// </summary>
        private static Dictionary<DtDeviceCapabilityIdentifier, verifyDeviceCapabilityDelegate> s_verifyDeviceCapabilityDelegateList = null;

        #endregion

        #region メソッド

        #region 公開メソッド

        /// <summary>
        /// デバイスケイパビリティキャッシュの整合性検証を行なう
        /// </summary>
        /// <param name="i_printerName">対象プリンタ名</param>
        /// <param name="i_portName">対象ポート名</param>
        /// <param name="i_driverName">対象ドライバ名</param>
        /// <param name="i_checkData">チェックデータ</param>
        /// <returns>キャッシュが正常か否か</returns>
        public static bool VerifyDeviceCapabilityCache(
            string i_printerName,
            string i_portName,
            string i_driverName,
            CDtDeviceCapabilityData i_checkData)
        {
            // Built once so that the start and end log lines share the same
            // "CDtDeviceCapabilityCacheChecker.<method>" prefix, which lets them be paired in the
            // log.
            string logHeader = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            
            // Starts as true so the finally block always has a value to log. When an exception is
            // rethrown, this initial true is what the end log records, even though nothing was
            // verified.
            bool result = true;

            // Declared outside the try so the finally block can see it. It stays null when
            // GetDeviceCapabilities throws, and the null check in finally then skips the release,
            // because nothing was acquired.
            CDtDeviceCapabilities realDeviceCapabilities = null;

            try
            {
                // Logs all four arguments before any work, so a later failure can be matched to
                // its inputs. Nothing here checks i_checkData for null; a null value fails at the
                // dereference further down, inside the try, and is logged there.
                CDtDefines.LOGGER.LogFunctionStart(logHeader
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_printerName, i_portName, i_driverName
                    , i_checkData);

                // デバイスケイパビリティ個数分モデル取得
                realDeviceCapabilities = CDtDeviceManager.GetDeviceCapabilities(i_printerName, i_driverName);
                    
                // The model from the device manager goes in as the verify target, that is, the
                // cached side. The private overload builds the fresh side itself from that model's
                // DriverName and DevModeHandle. Only the identifier and the Conditions dictionary
                // are taken from i_checkData.
                result = verifyDeviceCapabilityCache(
                    i_checkData.DeviceCapabilityIdentifier,
                    i_checkData.Conditions,
                    i_printerName,
                    i_driverName,
                    i_portName,
                    realDeviceCapabilities);
            }
            catch (Exception exception)
            {
                // Any failure, including a missing key in the print settings or a
                // NullReferenceException from a null i_checkData, is logged here before it
                // propagates.
                CDtDefines.LOGGER.LogErrorException(exception);
                // A bare throw keeps the original stack trace. The caller gets the exception
                // rather than false, so a failed check is never reported as a stale cache.
                throw;
            }
            finally
            {
                // The model is released only if it was acquired, so each successful
                // GetDeviceCapabilities is paired with exactly one ReleaseDeviceCapabilities,
                // whether the comparison succeeded or threw.
                if (realDeviceCapabilities != null)
                {
                    // The release takes the printer name and the model's own IsDeletionCache flag.
                    // The flag is read just before release, so any change the comparison made to
                    // it is what the device manager receives.
                    CDtDeviceManager.ReleaseDeviceCapabilities(i_printerName, realDeviceCapabilities.IsDeletionCache);
                }

                // Runs on both paths. On success it logs the comparer's answer; on an exception it
                // logs the initial true.
                CDtDefines.LOGGER.LogFunctionEnd(logHeader, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// デバイスケイパビリティキャッシュの整合性検証を行なう
        /// </summary>
        /// <param name="i_conditionData">条件データ</param>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">対象プリンタ名</param>
        /// <returns>キャッシュが正常か</returns>
        public static bool VerifyDeviceCapabilityCache(
            CDtDeviceCapabilityConditionData i_conditionData,
            CDtDeviceCapabilities i_verifyTargetDeviceCapabilities,
            CDtDeviceCapabilities i_realDeviceCapabilities,
            String i_printerName)
        {
            // Defaults to true, so an identifier with no case in the switch below counts as
            // consistent and no fetch is made for it.
            bool checkResult = true;

            // 番号の小さい機能の順番に記載
            switch (i_conditionData.DeviceCapabilityIdentifier)
            {
                // Every case passes the cached model first and the real model second. Most callees
                // fill missing entries of i_realDeviceCapabilities before comparing, so this
                // switch changes the real model as a side effect. The available-item case is the
                // exception: it compares AvailableItemList as it stands, without fetching.
                case DtDeviceCapabilityIdentifier.AvailableItem:
                    checkResult = verifyAvailableItemList(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The output-paper check fetches OutputPaperInfo into the real model only when the
                // real table is empty. It then requires every paper the real side reports to
                // appear in the cache with the same name, info, width and height.
                case DtDeviceCapabilityIdentifier.OutputPaperInfo:
                    checkResult = verifyOutputPaperInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Binding locations are keyed by paper orientation. Each orientation present in
                // the cache but not yet in the real model is fetched for that orientation alone
                // before the two tables are compared.
                case DtDeviceCapabilityIdentifier.BindingLocationAlternative:
                    checkResult = verifyBindingLocationAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Staple positions are keyed by a CDtStaplePositionCondition. Only conditions the
                // cache already holds are fetched into the real model, so the real side never
                // gains keys the cache lacks through this path.
                case DtDeviceCapabilityIdentifier.StaplePositionAlternative:
                    checkResult = verifyStaplePositionAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // A flat candidate list. The real list is fetched once if it is empty, and every
                // cached value must then be present in it.
                case DtDeviceCapabilityIdentifier.FoldingAlternative:
                    checkResult = verifyFoldingAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Fold candidates are keyed by paper-size ID. Each size the cache holds and the
                // real model lacks is fetched with CacheFoldingAlternativeWithPaperSize before the
                // comparison.
                case DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize:
                    checkResult = verifyFoldingAlternativeForPaperSize(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.FoldPatternAlternative:
                    checkResult = verifyFoldPatternAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Before fetching, a missing key whose paper size is a mixed-paper ID is resolved
                // into concrete small-paper IDs, using the cached model's output paper list.
                case DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative:
                    checkResult = verifyFoldingHolePunchConditionAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative:
                    checkResult = verifyFoldingStaplePosConditionAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The Z-fold mixed-paper table maps each condition to a flag. A missing key is
                // fetched with a paper size that is resolved to the small-paper ID when the
                // condition's size is a mixed-paper ID.
                case DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative:
                    checkResult = verifyZFoldMixedPaperConditionAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The hole-punch check first fetches the punch strings, but only when the cache
                // has some and the real model has none. It then fills missing per-condition
                // candidate lists.
                case DtDeviceCapabilityIdentifier.HolePunchAlternative:
                    checkResult = verifyHolePunchAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The colour-mode and two-tone candidate lists use the same subset rule: every
                // cached value must be in the real list, and extra real values are ignored.
                case DtDeviceCapabilityIdentifier.ColorModeAlternative:
                    checkResult = verifyColorModeAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative:
                    checkResult = verifyTwoToneColorAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Maximum and minimum size take the printer name because the fetch needs a port
                // name, which the callee looks up through
                // CDtDeviceCapabilityCheckJobData.GetPrinterInfo.
                case DtDeviceCapabilityIdentifier.MaxPaperWidthHeight:
                    checkResult = verifyMaxPaperWidthHeight(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                case DtDeviceCapabilityIdentifier.MinPaperWidthHeight:
                    checkResult = verifyMinPaperWidthHeight(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                // Punch counts are keyed by CDtHolePunchCondition. Missing keys are fetched as
                // they stand, with no mixed-paper resolution, unlike the hole-punch candidate
                // check.
                case DtDeviceCapabilityIdentifier.HolePunchNumber:
                    checkResult = verifyHolePunchNumber(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The printable-area check needs the printer name because each missing condition
                // is fetched through the driver with the cached model's driver name and this
                // printer name.
                case DtDeviceCapabilityIdentifier.PrintableArea:
                    checkResult = verifyPrintableArea(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                // The single-value checks from here down to MaxEcoStaple compare nullable numbers.
                // The real value is fetched only while it is still null, and the comparison then
                // treats two nulls as equal.
                case DtDeviceCapabilityIdentifier.MinBookletMargin:
                    checkResult = verifyMinBookletMargin(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.MaxMultiBinder:
                    checkResult = verifyMaxMultiBinder(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber:
                    checkResult = verifyMaxSaddleFoldNumber(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber:
                    checkResult = verifyMaxSaddleStechNumber(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.MaxEcoStaple:
                    checkResult = verifyMaxEcoStaple(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Paper-bin and index-tab bin info both use the printer's port name for the fetch,
                // and both are fetched only when the real list is still empty.
                case DtDeviceCapabilityIdentifier.PaperBinInfo:
                    checkResult = verifyPaperBinInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                // This case is served only by the switch. The delegate tables used by the other
                // public method have no entry for IndexTabPaperBinInfo.
                case DtDeviceCapabilityIdentifier.IndexTabPaperBinInfo:
                    checkResult = verifyIndexTabPaperBinInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                case DtDeviceCapabilityIdentifier.IndexTabTypeAlternative:
                    checkResult = verifyIndexTabTypeAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Inserter info is a list of structures. Each cached inserter must match some real
                // inserter on id, name and the reserved field.
                case DtDeviceCapabilityIdentifier.InserterInfo:
                    checkResult = verifyInserterInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.InserterRestrictions:
                    checkResult = verifyInserterRestrictions(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.FinishingRestrictMediaInfo:
                    checkResult = verifyFinishingRestrictMediaInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.InserterPaperInfo:
                    checkResult = verifyInserterPaperInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Compares only whether both models report IsAvailableInsertingDriver the same
                // way; nothing is fetched first.
                case DtDeviceCapabilityIdentifier.IsAvailableInsert:
                    checkResult = verifyIsAvailableInsert(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.OutputMethodAlternative:
                    checkResult = verifyOutputMethodAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset:
                    checkResult = verifyMaxNumberOfCopiesForOffset(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Output-bin candidates are keyed by condition objects that may be a folding or
                // staple-punch subclass. Each missing key is fetched with the same condition
                // object the cache holds.
                case DtDeviceCapabilityIdentifier.OutputBinAlternative:
                    checkResult = verifyOutputBinAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // A missing offset condition is fetched with a paper size resolved to the
                // small-paper ID when the condition's size is a mixed-paper ID, and with the raw
                // size otherwise.
                case DtDeviceCapabilityIdentifier.OutputOffset:
                    checkResult = verifyOutputOffset(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.IsAvailableTrustPrint:
                    checkResult = veridyIsAvailableTrustPrint(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Rotation availability is keyed by CDtOutputRotateCondition. Missing keys are
                // fetched one at a time before the flag values are compared.
                case DtDeviceCapabilityIdentifier.OutputRotate:
                    checkResult = verifyOutputRotate(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                case DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo:
                    checkResult = verifySheetInsertDeviceInfo(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Compares only whether both models report the TwoTonePrint capability the same
                // way, read directly from each model.
                case DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor:
                    checkResult = verifyIsAvailableTwoTonePrint(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // The booklet binding list is fetched for two fixed arguments when the real list
                // is empty, then checked so that every cached value appears in it.
                case DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative:
                    checkResult = verifyBookletBindingLocationAlternative(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Physical sizes are keyed by a user paper-size ID. Each cached ID missing from
                // the real model is fetched with the cached driver name and this printer name.
                case DtDeviceCapabilityIdentifier.PhysicalPaperSize:
                    checkResult = verifyPhysicalPaperSize(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities, i_printerName);
                    break;
                // The mixed-paper list is fetched when the real list is empty. Every cached paper
                // size must then appear in it.
                case DtDeviceCapabilityIdentifier.MixedPaper:
                    checkResult = verifyMixedPaper(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // MaxCopies is read directly from both models and compared as integers, with no
                // fetch step.
                case DtDeviceCapabilityIdentifier.MaxCopies:
                    checkResult = verifyMaxCopies(i_verifyTargetDeviceCapabilities, i_realDeviceCapabilities);
                    break;
                // Unlisted identifiers fall through here and keep the initial true.
                default :
                    break;
            }

            // Holds only the single comparer's answer; no other capability is checked in the same
            // call.
            return checkResult;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_outputPaperSizes">出力用紙</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtPrintableAreaCondition CreatePrintableAreaCondition(ArrayList i_outputPaperSizes, IDictionary<DtAttribute, object> i_condition)
        {
            // A fresh condition object each call. If no paper in the list matches, its PaperSize
            // keeps whatever the constructor set.
            CDtPrintableAreaCondition result = new CDtPrintableAreaCondition();

            // Unboxing with (int) needs the PaperSize entry to be present and to hold a boxed int.
            // A missing key throws KeyNotFoundException, and any other boxed type throws
            // InvalidCastException.
            int paperSizeId = (int)i_condition[DtAttribute.PaperSize];

            // A linear search over an untyped ArrayList. The foreach casts each element to
            // PaperSize, so an element of another type throws InvalidCastException.
            foreach (PaperSize paperSize in i_outputPaperSizes)
            {
                // Matches on RawKind rather than Kind, so driver-specific paper IDs outside the
                // PaperKind enumeration can still be found. For example, a paperSizeId of 9 picks
                // the first PaperSize whose RawKind is 9.
                if (paperSize.RawKind == paperSizeId)
                {
                    result.PaperSize = paperSize;
                    // Stops at the first match. If the list holds two entries with the same
                    // RawKind, the earlier one becomes the key.
                    break;
                }
            }

            // Orientation is converted from the settings' attribute value into the item value the
            // capability tables are keyed by, so cached and newly built keys agree.
            result.Orientation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_deviceCapabilities">出力設定中のデバイスケイパビリティ</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtStaplePositionCondition CreateStaplePositionCondition(CDtDeviceCapabilities i_deviceCapabilities, IDictionary<DtAttribute, object> i_condition)
        {
            // The key built here is the one verifyStaplePositionAlternativeCapability fetches into
            // the real model, so it must be formed the same way the cached keys were formed.
            CDtStaplePositionCondition result = new CDtStaplePositionCondition();

            // The raw paper-size setting. It may be a mixed-paper ID, which is resolved just
            // below.
            int paperSize = (int)i_condition[DtAttribute.PaperSize];

            // For a mixed-paper ID the key carries a concrete size instead, so the driver query
            // gets a real paper.
            if (CDtMixedPaperInformation.IsMixedPaper(paperSize))
            {
                // Resolves the mixed ID to its small-paper member, choosing from the output papers
                // listed in i_deviceCapabilities. That list is built by getOutputPaperAlternative,
                // which keeps only papers whose width does not exceed their height.
                result.PaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    paperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_deviceCapabilities));
                // The flag records that the PaperSize above was derived from a mixed-paper ID.
                // Without it, a key for a resolved mixed job would look the same as a plain job on
                // that size.
                result.MixedPaper = 1;
            }
            else
            {
                // Non-mixed sizes are used unchanged and flagged 0.
                result.PaperSize = paperSize;
                result.MixedPaper = 0;
            }

            // Orientation is converted first because the binding-location conversion on the next
            // line depends on it.
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);
            // The binding location is converted relative to the converted orientation, so the same
            // setting can map to different item values in portrait and in landscape.
            result.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation((int)i_condition[DtAttribute.BindingLocation], result.PaperOrient);
            // Required key. Unlike CreateHolePunchCondition, this method reads HolePunch without
            // checking that it is present, so a missing entry throws.
            result.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch((int)i_condition[DtAttribute.HolePunch]);

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtHolePunchCondition CreateHolePunchCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // The key for both the hole-punch candidate and punch-count comparers. Both callers
            // may replace the paper size afterwards.
            CDtHolePunchCondition result = new CDtHolePunchCondition();

            // Read once; both branches below store this raw value, and only the MixedPaper flag
            // differs.
            int paperSize = (int)i_condition[DtAttribute.PaperSize];

            // The mixed-paper ID is kept as it is here; resolution to a concrete size is left to
            // the callers, which check the MixedPaper flag.
            if (CDtMixedPaperInformation.IsMixedPaper(paperSize))
            {
                result.PaperSize = paperSize;
                // Flag 1 is what verifyHolePunchAlternativeCapability and
                // verifyHolePunchNumberCapability test to decide whether to resolve the size.
                result.MixedPaper = 1;
            }
            else
            {
                result.PaperSize = paperSize;
                result.MixedPaper = 0;
            }

            // Item-value orientation, converted the same way as in the other Create* methods.
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);
            // The raw value stored under DtAttribute.PaperOrient is widened to uint without going
            // through the binding-location converter. A negative value makes Convert.ToUInt32
            // throw OverflowException.
            result.BindingLocation = Convert.ToUInt32((int)i_condition[DtAttribute.PaperOrient], CultureInfo.InvariantCulture);

            // Starts as the setting itself; the switch below replaces only three values.
            DtStaple staple = (DtStaple)i_condition[DtAttribute.Staple];

            // Only ECOGROUP_STAPLE, GROUP_STAPLE and NONE_ECOSORT_STAPLE change the value. Every
            // other setting is converted as it is.
            switch ((DtStaple)i_condition[DtAttribute.Staple])
            {
                // The eco variant that collects by page is stored as the eco variant that collects
                // all pages.
                case DtStaple.EcoCollectSamePage:
                    staple = DtStaple.EcoCollectAllPages;
                    break;
                // Per-chapter and per-page collection both fall through to the same replacement,
                // all-pages collection.
                case DtStaple.CollectEveryChapter:
                case DtStaple.CollectSamePage:
                    staple = DtStaple.CollectAllPages;
                    break;
                default:
                    break;
            }
            // Both staple fields are derived from the remapped value, so a CollectSamePage setting
            // produces the same key as a CollectAllPages setting.
            result.Staple = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaple((int)staple));
            // StapleValue comes from a separate converter over the same remapped value, so the
            // pair stays consistent for any given setting.
            result.StapleValue = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStapleValue((int)staple));

            // Required key; this method does not check that StaplePosition is present, so a
            // missing entry throws.
            result.StaplePosition = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition((int)i_condition[DtAttribute.StaplePosition]));

            // HolePunch is optional here. Without it, the HolePunch field keeps its constructor
            // value, so the condition can still be built for settings that have no punch entry.
            if (i_condition.ContainsKey(DtAttribute.HolePunch))
            {
                result.HolePunch = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch((int)i_condition[DtAttribute.HolePunch]));
            }

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtFoldingHolePunchCondition CreateFoldingHolePunchCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // The key for the folding and hole-punch comparer. Its paper size is left raw, and the
            // comparer resolves mixed-paper IDs itself.
            CDtFoldingHolePunchCondition result = new CDtFoldingHolePunchCondition();

            // The raw paper size, which may be a mixed-paper ID; it is needed as is for the
            // IsMixedPaper test below.
            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);

            // Decides how the binding location below is encoded.
            bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(result.PaperSize);

            // bindingLocation holds the value stored under DtAttribute.PaperOrient. Both branches
            // below encode that value.
            int bindingLocation = (int)i_condition[DtAttribute.PaperOrient];

            if (isMixedPaper)
            {
                // For mixed paper the value is stored as a plain uint without conversion. A
                // negative value throws OverflowException.
                result.BindingLocation = Convert.ToUInt32(bindingLocation, CultureInfo.InvariantCulture);
            }
            else
            {
                // For a single paper size the value goes through the binding-location converter,
                // with the already converted orientation.
                result.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(bindingLocation, result.PaperOrient);
            }

            // Required key; a missing HolePunch entry throws KeyNotFoundException.
            result.HolePunch = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch((int)i_condition[DtAttribute.HolePunch]));

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtFoldingStaplePosCondition CreateFoldingStaplePosCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // Same shape as CreateFoldingHolePunchCondition, but it carries a staple position
            // instead of a punch.
            CDtFoldingStaplePosCondition result = new CDtFoldingStaplePosCondition();

            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);

            // The mixed-paper test drives the binding-location encoding below, in the same way as
            // in the hole-punch variant.
            bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(result.PaperSize);

            // Also taken from the DtAttribute.PaperOrient entry, as in the hole-punch variant, so
            // the two condition types are encoded alike.
            int bindingLocation = (int)i_condition[DtAttribute.PaperOrient];

            if (isMixedPaper)
            {
                // Unconverted uint for mixed paper; a negative value throws OverflowException.
                result.BindingLocation = Convert.ToUInt32(bindingLocation, CultureInfo.InvariantCulture);
            }
            else
            {
                // Converted against the item-value orientation when the paper is a single size.
                result.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(bindingLocation, result.PaperOrient);
            }

            // The staple position is converted to its item value and then widened to uint. This
            // key has no hole-punch field.
            result.StaplePos = Convert.ToUInt32(CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition((int)i_condition[DtAttribute.StaplePosition]));

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtZFoldMixedPaperCondition CreateZFoldMixedPaperCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // The key for the Z-fold mixed-paper comparer. It always stores the raw paper size,
            // and the comparer resolves it unconditionally.
            CDtZFoldMixedPaperCondition result = new CDtZFoldMixedPaperCondition();

            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);
            // The binding location is the raw PaperOrient value as a uint, with no conversion and
            // no mixed-paper branch. A negative value throws OverflowException.
            result.BindingLocation = Convert.ToUInt32((int)i_condition[DtAttribute.PaperOrient], CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtFoldPatternCondition CreateFoldPatternCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // The smallest key: only the paper size and the fold setting, so two settings that
            // differ only in orientation produce equal keys.
            CDtFoldPatternCondition result = new CDtFoldPatternCondition();

            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            // The fold setting is converted to its item value so that it lines up with how
            // fold-pattern keys are stored.
            result.Folding = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfFolding((int)i_condition[DtAttribute.Folding]);
 
            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtOutputOffsetCondition CreateOutputOffsetCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // The key for the output-offset comparer. The paper size stays raw, and the MixedPaper
            // flag tells the comparer whether to resolve it.
            CDtOutputOffsetCondition result = new CDtOutputOffsetCondition();

            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            
            // The mixed-paper test only sets the flag; the ID itself is not replaced here.
            bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(result.PaperSize);

            if (isMixedPaper)
            {
                // Flag 1 makes verifyOutputOffsetCapability resolve the size to its small-paper
                // member before fetching.
                result.MixedPaper = 1;
            }
            else
            {
                result.MixedPaper = 0;
            }

            // PrintStyle and Staple are stored as raw attribute values with no conversion, unlike
            // the converted fields in the other keys.
            result.PrintStyle = (int)i_condition[DtAttribute.PrintStyle];
            // The raw staple setting, so CollectSamePage and CollectAllPages produce different
            // keys here, unlike in CreateHolePunchCondition.
            result.Staple = (int)i_condition[DtAttribute.Staple];

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtOutputRotateCondition CreateOutputRotateCondition(IDictionary<DtAttribute, object> i_condition)
        {
            // A two-field key: the raw paper size and the converted output method.
            CDtOutputRotateCondition result = new CDtOutputRotateCondition();

            result.PaperSize = (int)i_condition[DtAttribute.PaperSize];
            // The output method is converted to its item value; a missing OutputMethod entry
            // throws KeyNotFoundException.
            result.OutputMethod = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfOutputMethod((int)i_condition[DtAttribute.OutputMethod]);

            return result;
        }

        /// <summary>
        /// プリント通知データを作成
        /// </summary>
        /// <param name="i_deviceCapabilities">出力設定中のデバイスケイパビリティ</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>プリント通知</returns>
        public static CDtOutputBinConditionBase CreateOutputBinConditionBase(CDtDeviceCapabilities i_deviceCapabilities, IDictionary<DtAttribute, object> i_condition)
        {
            // Starts as the base type. The folding setting may replace it below with a subclass
            // that carries extra fields, so the returned object's type depends on the settings.
            CDtOutputBinConditionBase result = new CDtOutputBinConditionBase();

            // Resolved below if it is a mixed-paper ID, so the key always names a concrete size.
            int paperSize = (int)i_condition[DtAttribute.PaperSize];

            if (CDtMixedPaperInformation.IsMixedPaper(paperSize))
            {
                // Picks the small-paper member of the mixed set from the caller's output paper
                // list, as CreateStaplePositionCondition does; no MixedPaper flag is kept on this
                // key.
                result.PaperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    paperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_deviceCapabilities));
            }
            else
            {
                result.PaperSize = paperSize;
            }

            // Orientation comes first because the binding-location conversion uses it.
            result.PaperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);
            result.BindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation((int)i_condition[DtAttribute.BindingLocation], result.PaperOrient);
            // The output offset is converted to its item value. These four fields are shared by
            // every key this method returns.
            result.OutputOffset = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfOutputOffset((int)i_condition[DtAttribute.OutputOffset]);

            // Kept as an int because the fold converter below takes the raw value, while the
            // switch needs the enum.
            int folding = (int)i_condition[DtAttribute.Folding];
            switch ((DtFolding)folding)
            {
                // A C-fold key carries the converted fold value as well; it is built from the base
                // key filled in above.
                case DtFolding.CFold:
                    CDtOutputBinConditionForFold cFold = new CDtOutputBinConditionForFold(result);
                    cFold.Fold = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfFolding(folding);
                    // The subclass replaces the base, so the caller gets a
                    // CDtOutputBinConditionForFold for C-fold settings.
                    result = cFold;
                    break;
                // Both saddle-stitch variants produce a key with staple and punch information.
                // Every other fold value returns the plain base key.
                case DtFolding.SADDLESTITCH:
                case DtFolding.SADDLESTITCH_THREE:
                    // Built from the base key, then the staple kind, position and punch are added.
                    CDtOutputBinConditionForStaplePunch staplePunch = new CDtOutputBinConditionForStaplePunch(result);
                    
                    // Maps each staple setting to a DtStapleKind. Per-chapter collection is
                    // treated like all-pages collection and yields StapleSort.
                    switch ((DtStaple)i_condition[DtAttribute.Staple])
                    {
                        case DtStaple.Off:
                            staplePunch.Staple = DtStapleKind.Off;
                            break;
                        case DtStaple.CollectAllPages:
                        case DtStaple.CollectEveryChapter:
                            staplePunch.Staple = DtStapleKind.StapleSort;
                            break;
                        case DtStaple.CollectSamePage:
                            staplePunch.Staple = DtStapleKind.StapleGroup;
                            break;
                        case DtStaple.EcoCollectAllPages:
                            staplePunch.Staple = DtStapleKind.EcoStapleSort;
                            break;
                        case DtStaple.EcoCollectSamePage:
                            staplePunch.Staple = DtStapleKind.EcoStapleGroup;
                            break;
                        // Any staple value not listed leaves Staple at the constructor's value,
                        // and the Off check below then depends on that value.
                        default:
                            break;

                    }

                    // With stapling off, the position setting is ignored and a fixed position is
                    // stored, so keys for unstapled jobs don't vary with a leftover position
                    // setting.
                    if (staplePunch.Staple == DtStapleKind.Off)
                    {
                        staplePunch.StaplePosition = 1;
                    }
                    else
                    {
                        // Only when stapling is on is the StaplePosition entry read, so settings
                        // without that key work only if stapling is Off.
                        staplePunch.StaplePosition = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfStaplePosition((int)i_condition[DtAttribute.StaplePosition]);
                    }

                    // Read for both saddle-stitch variants regardless of the staple kind; a
                    // missing HolePunch entry throws KeyNotFoundException.
                    staplePunch.HolePunch = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfHolePunch((int)i_condition[DtAttribute.HolePunch]);

                    result = staplePunch;

                    break;
                default:
                    break;
            }

            // The base key, the fold subclass or the staple-punch subclass, depending on the
            // folding setting.
            return result;
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// デバイスキャッシュ検証
        /// </summary>
        /// <param name="i_deviceCapability">デバイスケイパビリティ識別子</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_printerName">対象プリンタ名</param>
        /// <param name="i_driverName">対象ドライバ名</param>
        /// <param name="i_portName">対象ポート名</param>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュデバイスケイパビリティ</param>
        /// <returns>検証結果</returns>
        private static bool verifyDeviceCapabilityCache(
            DtDeviceCapabilityIdentifier i_deviceCapability,
            IDictionary<DtAttribute, object> i_printSettings,
            string i_printerName,
            string i_driverName,
            string i_portName,
            CDtDeviceCapabilities i_verifyTargetDeviceCapabilities)
        {
            // Stays false only if neither branch below assigns it. Both branches always assign,
            // and an exception from Initialize or from a comparer propagates after the finally
            // block runs.
            bool result = false;

            // スレッドセーフ対策デリゲートリスト作成
            lock (s_lockVerifyDeviceCapabilityUsingConditionDelegateList)
            {
                // Built on first use, or again if it has been emptied. Doing this inside the lock
                // stops two first callers from both running Add, which would throw
                // ArgumentException on the duplicate key.
                if (s_verifyDeviceCapabilityUsingConditionDelegateList == null
                    || s_verifyDeviceCapabilityUsingConditionDelegateList.Count == 0)
                {
                    // A new dictionary replaces any empty one, so a rebuild never adds to stale
                    // contents.
                    s_verifyDeviceCapabilityUsingConditionDelegateList = new Dictionary<DtDeviceCapabilityIdentifier, verifyDeviceCapabilityUsingConditionDelegate>();

                    // Fifteen identifiers are registered in this table. Each needs the print
                    // settings to build a single condition key, and fetches and compares that key
                    // alone.
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.PrintableArea, verifyPrintableAreaCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative, verifyBookletBindingLocationAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.BindingLocationAlternative, verifyBindingLocationAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.StaplePositionAlternative, verifyStaplePositionAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.HolePunchAlternative, verifyHolePunchAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.HolePunchNumber, verifyHolePunchNumberCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize, verifyFoldingAlternativeForPaperSizeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative, verifyFoldingHolePunchConditionAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative, verifyFoldingStaplePosConditionAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative, verifyZFoldMixedPaperConditionAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.FoldPatternAlternative, verifyFoldPatternAlternativeCapability);
                    // The output-bin comparer builds its key with CreateOutputBinConditionBase, so
                    // its key type depends on the folding setting.
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.OutputBinAlternative, verifyOutputBinAlternativeCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.OutputOffset, verifyOutputOffsetCapability);
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.OutputRotate, verifyOutputRotateCapability);
                    // PhysicalPaperSize registered here uses the PaperSize setting as the user
                    // size ID to fetch.
                    s_verifyDeviceCapabilityUsingConditionDelegateList.Add(DtDeviceCapabilityIdentifier.PhysicalPaperSize, verifyPhysicalPaperSizeCapability);
                }
            }

            // Declared outside the try so the finally block can dispose whatever was created
            // before a failure.
            CDtDeviceCapabilities congfigCheckDeviceCapabilities = null;
            CDtReadWriteAccess accessControl = null;
            
            try
            {
                // A brand-new model rather than one from the device manager, so its capability
                // tables start unfilled, and each comparer fetches into it what it needs.
                congfigCheckDeviceCapabilities = new CDtDeviceCapabilities();
                // The access-control object is handed to Initialize and disposed after the model
                // in finally.
                accessControl = new CDtReadWriteAccess();

                // キャッシュしている設定の値を利用してモデルを生成

                congfigCheckDeviceCapabilities.Initialize(
                    i_printerName,
                    i_verifyTargetDeviceCapabilities.DriverName,
                    i_verifyTargetDeviceCapabilities.DevModeHandle,
                    accessControl
                    );

                // The verify target becomes CacheCapabilities and the fresh model becomes
                // RealDeviceCapabilities. The comparers depend on this order: they fetch into
                // RealDeviceCapabilities and read CacheCapabilities as stored.
                CDtVerifyDeviceCahceCheckCommonArgs verifyDeviceCahceCheckArgs =
                    new CDtVerifyDeviceCahceCheckCommonArgs(
                    i_printerName,
                    i_driverName,
                    i_portName,
                    i_verifyTargetDeviceCapabilities,
                    congfigCheckDeviceCapabilities);

                // The condition table is checked first, so an identifier registered there never
                // reaches the table in verifyDeviceCapability.
                if (s_verifyDeviceCapabilityUsingConditionDelegateList.ContainsKey(i_deviceCapability))
                {
                    // Passes the print settings along; the Create* methods called by these
                    // comparers throw KeyNotFoundException if a required attribute is absent.
                    result = s_verifyDeviceCapabilityUsingConditionDelegateList[i_deviceCapability].Invoke(verifyDeviceCahceCheckArgs, i_printSettings);
                }
                else
                {
                    // Identifiers absent from the condition table go to the table that needs no
                    // settings; an identifier in neither yields true.
                    result = verifyDeviceCapability(i_deviceCapability, verifyDeviceCahceCheckArgs);
                }
            }
            finally
            {
                // The model is disposed before the access-control object it was initialised with.
                if (congfigCheckDeviceCapabilities != null)
                {
                    congfigCheckDeviceCapabilities.Dispose();
                    congfigCheckDeviceCapabilities = null;
                }
                // Disposed last, because the model was built with it.
                if (accessControl != null)
                {
                    accessControl.Dispose();
                    accessControl = null;
                }
            }

            // A single comparer's answer for the one identifier requested.
            return result;

        }


        /// <summary>
        /// 各デバイスケイパビリティの検証処理
        /// </summary>
        /// <param name="i_deviceCapability">デバイスケイパビリティ識別子</param>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証共通引数</param>
        /// <returns>検証結果</returns>
        private static bool verifyDeviceCapability(
            DtDeviceCapabilityIdentifier i_deviceCapability,
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            // True for identifiers with no comparer, so an unregistered identifier such as
            // IndexTabPaperBinInfo counts as consistent on this path.
            bool result = true;

            // A separate lock from the condition table's, so the two tables are built
            // independently.
            lock (s_lockVerifyDeviceCapabilityDelegateList)
            {
                // The same null-or-empty rebuild rule as the condition table, for the same reason:
                // Add throws on a duplicate key.
                if (s_verifyDeviceCapabilityDelegateList == null
                    || s_verifyDeviceCapabilityDelegateList.Count == 0)
                {
                    s_verifyDeviceCapabilityDelegateList = new Dictionary<DtDeviceCapabilityIdentifier, verifyDeviceCapabilityDelegate>();

                    // Twenty-six identifiers are registered here. Each comparer refreshes the
                    // whole value on the real model instead of fetching one key.
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.AvailableItem, verifyAvailableItemListCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.OutputPaperInfo, verifyOutputPaperInfoCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxPaperWidthHeight, verifyMaxPaperWidthHeightCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MinPaperWidthHeight, verifyMinPaperWidthHeightCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.ColorModeAlternative, verifyColorModeAlternativeCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative, verifyTwoToneColorAlternativeCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.IndexTabTypeAlternative, verifyIndexTabTypeAlternativeCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.InserterInfo, verifyInserterInfoCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.InserterRestrictions, verifyInserterRestrictionsCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.FinishingRestrictMediaInfo, verifyFinishingRestrictMediaInfoCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.IsAvailableInsert, verifyIsAvailableInsertCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.OutputMethodAlternative, verifyOutputMethodAlternativeCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.IsAvailableTrustPrint, verifyIsAvailableTrustPrintCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo, verifySheetInsertDeviceInfoCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor, verifyIsAvailableTwoToneColorCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MixedPaper, verifyMixedPaperCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxCopies, verifyMaxCopiesCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxMultiBinder, verifyMaxMultiBinderCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxEcoStaple, verifyMaxEcoStapleCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.FoldingAlternative, verifyFoldingAlternativeCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset, verifyMaxNumberOfCopiesForOffsetCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.InserterPaperInfo, verifyInserterPaperInfoCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MinBookletMargin, verifyMinBookletMarginCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber, verifyMaxSaddleFoldNumberCapability);
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber, verifyMaxSaddleStitchNumberCapability);
                    // PaperBinInfo's comparer checks both the paper-bin list and the index-tab bin
                    // list after one fetch.
                    s_verifyDeviceCapabilityDelegateList.Add(DtDeviceCapabilityIdentifier.PaperBinInfo, verifyPaperBinInfoCapability);
                }
            }

            // The lookup happens after the lock is released, once the table has been filled.
            if (s_verifyDeviceCapabilityDelegateList.ContainsKey(i_deviceCapability))
            {
                // The comparer receives only the common arguments; no print settings are needed
                // for these identifiers.
                result = s_verifyDeviceCapabilityDelegateList[i_deviceCapability].Invoke(i_verifyDeviceCahceCheckArgs);
            }
            
            // True when no comparer was found, otherwise that comparer's answer.
            return result;
        }

        /// <summary>
        /// インサートトレイ機能があるか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyIsAvailableInsert(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // Neither side is refreshed; both answers come straight from
            // IsAvailableInsertingDriver on each model.
            bool isInsertTrayAvailableCahe = i_verifyTargetDeviceCapabilities.IsAvailableInsertingDriver();
            bool isInsertTrayAvailable = i_realDeviceCapabilities.IsAvailableInsertingDriver();

            // True when both report the same availability, for example both false.
            result = (isInsertTrayAvailableCahe == isInsertTrayAvailable);

            return result;
        }

        /// <summary>
        /// 最大部数が同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxCopies(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // Read directly from both models, with no fetch step.
            int maxCopiesCache = i_verifyTargetDeviceCapabilities.MaxCopies;
            int maxCopies = i_realDeviceCapabilities.MaxCopies;

            // A plain integer comparison; 10 on both sides gives true, and 10 against 99 gives
            // false.
            result = (maxCopiesCache == maxCopies);

            return result;
        }

        /// <summary>
        /// 混在紙情報が同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMixedPaper(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<DtPaperSize> mixedPaperListCache = i_verifyTargetDeviceCapabilities.MixedPaperList;
            // Fetches only when the real list is empty, so a real list that is already filled is
            // compared as it stands.
            if (i_realDeviceCapabilities.MixedPaperList.Count == 0)
            {
                i_realDeviceCapabilities.CacheMixedPaperList();
            }
            List<DtPaperSize> mixedPaperList = i_realDeviceCapabilities.MixedPaperList;

            // Calls the list overload: every cached paper size must be in the real list.
            result = verifyMixedPaper(mixedPaperListCache, mixedPaperList);

            return result;
        }

        /// <summary>
        /// 物理用紙サイズがあっているかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyPhysicalPaperSize(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            SortedList<int, Size> physicalPaperSizeListCache = i_verifyTargetDeviceCapabilities.PhysicalPaperSizeList;
            // Walks the cached IDs so that the real model is queried for exactly the sizes the
            // cache knows about.
            foreach (int userSizeId in physicalPaperSizeListCache.Keys)
            {
                // Only IDs missing on the real side are fetched, so entries already present are
                // not queried again.
                if (!i_realDeviceCapabilities.PhysicalPaperSizeList.ContainsKey(userSizeId))
                {
                    // Uses the cached model's driver name, not the real one's, together with the
                    // printer name.
                    i_realDeviceCapabilities.CachePhysicalPaperSize(userSizeId, i_verifyTargetDeviceCapabilities.DriverName, i_printerName);
                }
            }
            SortedList<int, Size> physicalPaperSizeList = i_realDeviceCapabilities.PhysicalPaperSizeList;

            // The dictionary overload walks the real entries, so a real entry that predates this
            // call and is absent from the cache also yields false.
            result = verifyPhysicalPaperSize(physicalPaperSizeListCache, physicalPaperSizeList);

            return result;
        }

        /// <summary>
        /// ブックレットの場合のとじる位置の候補が一致するかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyBookletBindingLocationAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<uint> bookletBindingLocationAlternativeListCache = i_verifyTargetDeviceCapabilities.BookletBindingLocationAlternative;
            // Fetched only when the real list is empty, and then for two fixed arguments, 1 and
            // then 2.
            if (i_realDeviceCapabilities.BookletBindingLocationAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheBookletBindingLocationAlternative(1);
                i_realDeviceCapabilities.CacheBookletBindingLocationAlternative(2);
            }
            List<uint> bookletBindingLocationAlternativeList = i_realDeviceCapabilities.BookletBindingLocationAlternative;

            // Every cached booklet location must be present in the real list; extra real values
            // are allowed.
            result = verifyBookletBindingLocationAlternative(bookletBindingLocationAlternativeListCache, bookletBindingLocationAlternativeList);

            return result;
        }

        /// <summary>
        /// ２値カラープリント機能があるかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyIsAvailableTwoTonePrint(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // TwoTonePrint availability is read from each model directly, without fetching.
            bool isTwoTonePrint = i_verifyTargetDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);
            bool isTwoTonePrintCache = i_realDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);

            // True when both booleans agree.
            result = (isTwoTonePrint == isTwoTonePrintCache);

            return result;
        }

        /// <summary>
        /// 出力ローテート可否情報が同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyOutputRotate(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            Dictionary<CDtOutputRotateCondition, bool> outputRotateListCache = i_verifyTargetDeviceCapabilities.OutputRotateList;
            // Each cached rotation condition is used as a key to fill the real model, one
            // condition at a time.
            foreach (CDtOutputRotateCondition condCache in outputRotateListCache.Keys)
            {
                // A Dictionary lookup, so key matching depends on CDtOutputRotateCondition's
                // Equals and GetHashCode.
                if (!i_realDeviceCapabilities.OutputRotateList.ContainsKey(condCache))
                {
                    // Fetches the rotation flag for exactly this condition into the real model.
                    i_realDeviceCapabilities.CacheOutputRotateAvailable(condCache);
                }
            }
            Dictionary<CDtOutputRotateCondition, bool> outputRotateList = i_realDeviceCapabilities.OutputRotateList;

            // Walks the real entries; each must exist in the cache with the same flag.
            result = verifyOutputRotate(outputRotateListCache, outputRotateList);

            return result;
        }

        /// <summary>
        /// TrastPrint機能があるかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool veridyIsAvailableTrustPrint(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // TrustPrint availability from both models, read directly without fetching.
            bool isTrustPrintAvailable = i_verifyTargetDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TrustPrint);
            bool isTrustPrintAvailableCache= i_realDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TrustPrint);

            // Equal booleans mean consistent.
            result = (isTrustPrintAvailable == isTrustPrintAvailableCache);

            return result;
        }

        /// <summary>
        /// 仕分け先を設定するために必要なフィニッシャの条件データが同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyOutputOffset(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            Dictionary<CDtOutputOffsetCondition, bool> outputOffsetListCache = i_verifyTargetDeviceCapabilities.OutputOffsetList;
            // Each cached offset condition not yet on the real side is fetched with a resolved
            // paper size.
            foreach (CDtOutputOffsetCondition condCahce in outputOffsetListCache.Keys)
            {
                if (!i_realDeviceCapabilities.OutputOffsetList.ContainsKey(condCahce))
                {
                    int paperSize = condCahce.PaperSize;
                    // The condition keeps its mixed-paper ID as the key, but the driver is queried
                    // with a concrete size.
                    if (CDtMixedPaperInformation.IsMixedPaper(condCahce.PaperSize))
                    {
                        // The resolved small-paper ID is taken from the cached model's output
                        // paper list, not from the real model's.
                        paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCahce.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                    }

                    // The condition is stored under its original key, while paperSize gives the
                    // size to query with.
                    i_realDeviceCapabilities.CacheOutputOffsetAvailable(condCahce, paperSize);
                }
            }
            Dictionary<CDtOutputOffsetCondition, bool> outputOffsetList = i_realDeviceCapabilities.OutputOffsetList;

            // The real entries are compared against the cache by key and flag.
            result = verifyOutputOffset(outputOffsetListCache, outputOffsetList);

            return result;
        }

        /// <summary>
        /// シンボルジョブで使用する排紙先候補の候補が一致するかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyOutputBinAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> outputBinListCache = i_verifyTargetDeviceCapabilities.OutputBinAlternative;
            // Output-bin conditions are fetched key by key for every cached condition missing on
            // the real side.
            foreach (CDtOutputBinConditionBase condCahce in outputBinListCache.Keys)
            {
                if (!i_realDeviceCapabilities.OutputBinAlternative.ContainsKey(condCahce))
                {
                    // The cached condition object is passed as it is; any subclass fields it
                    // carries shape the query.
                    i_realDeviceCapabilities.CacheOutputBinAlternative(condCahce);
                }
            }
            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> outputBinList = i_realDeviceCapabilities.OutputBinAlternative;

            // Every real condition must be in the cache, and every bin id and name under it must
            // match.
            result = verifyOutputBinAlternative(outputBinListCache, outputBinList);

            return result;
        }

        /// <summary>
        /// シート挿入機器情報が同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifySheetInsertDeviceInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? sheetInsertDeviceInfoCache = i_verifyTargetDeviceCapabilities.SheetInsertDeviceInfo;
            // Fetched only when the real value is still null.
            if(i_realDeviceCapabilities.SheetInsertDeviceInfo == null)
            {
                // After this call the value may still be null; the comparison below then needs the
                // cache to be null too.
                i_realDeviceCapabilities.CacheSheetInsertDeviceInfo();
            }
            uint? sheetInsertDeviceInfo = i_realDeviceCapabilities.SheetInsertDeviceInfo;

            // A lifted nullable comparison: null with null is true, 3 with 3 is true, null with 3
            // is false.
            result = (sheetInsertDeviceInfoCache == sheetInsertDeviceInfo);

            return result;
        }
        
        /// <summary>
        /// 中綴じ左右綴じの最大排紙部数（P-ODLの印刷枚数）が同じかのチェック
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxNumberOfCopiesForOffset(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? maxNumberOfCopiesForOffsetCache = i_verifyTargetDeviceCapabilities.MaxNumberOfCopiesForOffset;
            // The same fetch-while-null rule as for the other nullable values.
            if (i_realDeviceCapabilities.MaxNumberOfCopiesForOffset == null)
            {
                i_realDeviceCapabilities.CacheMaxNumberOfCopiesForOffset();
            }
            uint? maxNumberOfCopiesForOffset = i_realDeviceCapabilities.MaxNumberOfCopiesForOffset;

            // Equal when both are null or both hold the same number.
            result = (maxNumberOfCopiesForOffsetCache == maxNumberOfCopiesForOffset);

            return result;
        }

        /// <summary>
        /// 強制排出条件があるか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFinishingRestrictMediaInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? finishingRestrictMediaInfoCache = i_verifyTargetDeviceCapabilities.FinishingRestrictMediaInfo;
            // Fetched only while unset.
            if (i_realDeviceCapabilities.FinishingRestrictMediaInfo == null)
            {
                i_realDeviceCapabilities.CacheFinishingRestrictMediaInfo();
            }
            uint? finishingRestrictMediaInfo = i_realDeviceCapabilities.FinishingRestrictMediaInfo;

            // A nullable comparison, so a value that has never been set on both sides counts as a
            // match.
            result = (finishingRestrictMediaInfoCache == finishingRestrictMediaInfo);

            return result;
        }

        /// <summary>
        /// 機能制限情報が同じか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyInserterRestrictions(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? inserterRestrictionsCache = i_verifyTargetDeviceCapabilities.InserterRestrictions;
            // Fetched only while unset on the real model.
            if (i_realDeviceCapabilities.InserterRestrictions == null)
            {
                i_realDeviceCapabilities.CacheInserterRestrictions();
            }
            uint? inserterRestrictions = i_realDeviceCapabilities.InserterRestrictions;

            // Nullable equality; for example, 0 against null gives false.
            result = (inserterRestrictionsCache == inserterRestrictions);

            return result;
        }

        /// <summary>
        /// 使用オートエコステープルの最大ステープル数が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxEcoStaple(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? maxEcoStapleCache = i_verifyTargetDeviceCapabilities.MaxEcoStaple;
            // Fetched only while the real value is null.
            if (i_realDeviceCapabilities.MaxEcoStaple == null)
            {
                i_realDeviceCapabilities.CacheMaxEcoStaple();
            }
            uint? maxEcoStaple = i_realDeviceCapabilities.MaxEcoStaple;

            // Equal when both sides hold the same number or both are null.
            result = (maxEcoStapleCache == maxEcoStaple);

            return result;
        }

        /// <summary>
        /// 中綴じ左右でのスティッチ最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxSaddleStechNumber(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? maxSaddleStechNumberCache = i_verifyTargetDeviceCapabilities.MaxSaddleStechNumber;
            // The property and fetch method names are used as they stand; the fetch runs only
            // while the value is null.
            if (i_realDeviceCapabilities.MaxSaddleStechNumber == null)
            {
                i_realDeviceCapabilities.CacheMaxSaddleStechFoldNumber();
            }
            uint? maxSaddleStechNumber = i_realDeviceCapabilities.MaxSaddleStechNumber;

            // A nullable comparison of the two stitch limits.
            result = (maxSaddleStechNumberCache == maxSaddleStechNumber);

            return result;
        }

        /// <summary>
        /// 中綴じ左右での三つ折り・Ｚ折り最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxSaddleFoldNumber(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? maxSaddleFoldNumberCache = i_verifyTargetDeviceCapabilities.MaxSaddleFoldNumber;
            // Fetched only while null.
            if (i_realDeviceCapabilities.MaxSaddleFoldNumber == null)
            {
                i_realDeviceCapabilities.CacheMaxSaddleFoldingNumber();
            }
            uint? maxSaddleFoldNumber = i_realDeviceCapabilities.MaxSaddleFoldNumber;

            // Nullable equality, as in the other single-value checks.
            result = (maxSaddleFoldNumberCache == maxSaddleFoldNumber);

            return result;
        }

        /// <summary>
        /// MultｉBinderの連続綴じ最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMaxMultiBinder(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? maxMultiBinderCache = i_verifyTargetDeviceCapabilities.MaxMultiBinder;
            // Fetched only while null.
            if (i_realDeviceCapabilities.MaxMultiBinder == null)
            {
                i_realDeviceCapabilities.CacheMaxMultiBinder();
            }
            uint? maxMultiBinder = i_realDeviceCapabilities.MaxMultiBinder;

            // Equal when both limits match or both are unset.
            result = (maxMultiBinderCache == maxMultiBinder);

            return result;
        }

        /// <summary>
        /// 中綴じ下の最小マージンが等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyMinBookletMargin(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            uint? minBookletMarginCache = i_verifyTargetDeviceCapabilities.MinBookletMargin;
            // Fetched only while null.
            if (i_realDeviceCapabilities.MinBookletMargin == null)
            {
                i_realDeviceCapabilities.CacheMinBookletMargin();
            }
            uint? minBookletMargin = i_realDeviceCapabilities.MinBookletMargin;

            // Nullable equality of the two margins.
            result = (minBookletMarginCache == minBookletMargin);

            return result;
        }

        /// <summary>
        /// 最小用紙幅・長が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyMinPaperWidthHeight(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            Size minPaperWidthHeightCache = i_verifyTargetDeviceCapabilities.MinPaperWidthHeight;
            // A width or height of -100 triggers the fetch. Any other value, even one that differs
            // from the cache, is compared as it stands.
            if (i_realDeviceCapabilities.MinPaperWidthHeight.Width == -100 || i_realDeviceCapabilities.MinPaperWidthHeight.Height == -100)
            {
                // Fills the minimum and maximum size together, using the port name looked up for
                // this printer.
                i_realDeviceCapabilities.CacheMaxMinPaperWidthHeight(
                    CDtDeviceCapabilityCheckJobData.GetPrinterInfo(i_printerName).pPortName);
            }
            Size minPaperWidthHeight = i_realDeviceCapabilities.MinPaperWidthHeight;

            // Size equality compares both width and height; 100x148 against 100x150 gives false.
            result = (minPaperWidthHeightCache == minPaperWidthHeight);

            return result;
        }

        /// <summary>
        /// 最大用紙幅・長が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyMaxPaperWidthHeight(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            Size maxPaperWidthHeightCache = i_verifyTargetDeviceCapabilities.MaxPaperWidthHeight;
            // The same -100 trigger as the minimum-size check; one fetch fills both sizes.
            if (i_realDeviceCapabilities.MaxPaperWidthHeight.Width == -100 || i_realDeviceCapabilities.MaxPaperWidthHeight.Height == -100)
            {
                // The port name comes from a lookup by printer name, not from an argument.
                i_realDeviceCapabilities.CacheMaxMinPaperWidthHeight(
                    CDtDeviceCapabilityCheckJobData.GetPrinterInfo(i_printerName).pPortName);
            }
            Size maxPaperWidthHeight = i_realDeviceCapabilities.MaxPaperWidthHeight;

            // Width and height must both match.
            result = (maxPaperWidthHeightCache == maxPaperWidthHeight);

            return result;
        }

        /// <summary>
        /// 利用可能アイテムリストが等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyAvailableItemList(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // AvailableItemList is read from both sides as it stands; there is no fetch step for
            // it.
            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> availabeItemListCache = i_verifyTargetDeviceCapabilities.AvailableItemList;
            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> availabeItemList = i_realDeviceCapabilities.AvailableItemList;

            // Every real item must exist in the cache with the same ItemID and ChangeUnit.
            result = verifyAvailableItemList(availabeItemListCache, availabeItemList);

            return result;
        }

        /// <summary>
        /// 出力方法の候補が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyOutputMethodAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<uint> outputMethodAlternativeListCache = i_verifyTargetDeviceCapabilities.OutputMethodAlternative;
            // Fetched only when the real list is empty.
            if (i_realDeviceCapabilities.OutputMethodAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheOutputMethodAlternative();
            }
            List<uint> outputMethodAlternativeList = i_realDeviceCapabilities.OutputMethodAlternative;

            // Every cached method must be present on the real side.
            result = verifyOutputMethodAlternative(outputMethodAlternativeListCache, outputMethodAlternativeList);

            return result;
        }

        /// <summary>
        /// インサーター用紙情報が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyInserterPaperInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> inserterPaperInfoListCache = i_verifyTargetDeviceCapabilities.InserterPaperInfo;
            // Fetched only when the real table is empty.
            if (i_realDeviceCapabilities.InserterPaperInfo.Count == 0)
            {
                i_realDeviceCapabilities.CacheInserterPaperInfo();
            }
            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> inserterPaperInfoList = i_realDeviceCapabilities.InserterPaperInfo;

            // Every real inserter paper entry must exist in the cache with matching info, size ID
            // and reserved field.
            result = verifyInserterPaperInfo(inserterPaperInfoListCache, inserterPaperInfoList);

            return result;
        }

        /// <summary>
        /// インサーター機器情報が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyInserterInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<CIwCCDSt_INSERTERINFO> inserterInfoListCache = i_verifyTargetDeviceCapabilities.InserterInfoList;
            // Fetched only when the real list is empty.
            if (i_realDeviceCapabilities.InserterInfoList.Count == 0)
            {
                i_realDeviceCapabilities.CacheInserterInfo();
            }
            List<CIwCCDSt_INSERTERINFO> inserterInfoList = i_realDeviceCapabilities.InserterInfoList;

            // Each cached inserter must match some real inserter.
            result = verifyInserterInfo(inserterInfoListCache, inserterInfoList);

            return result;
        }

        /// <summary>
        /// インデックス紙の選択が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyIndexTabTypeAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<uint, string> indexTabTypeAlternativeCache = i_verifyTargetDeviceCapabilities.IndexTabTypeAlternative;
            // Fetched only when the real table is empty.
            if (i_realDeviceCapabilities.IndexTabTypeAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheIndexTabType();
            }
            SortedList<uint, string> indexTabTypeAlternative = i_realDeviceCapabilities.IndexTabTypeAlternative;

            // Every real tab type must exist in the cache under the same key with the same string.
            result = verifyIndexTabTypeAlternative(indexTabTypeAlternativeCache, indexTabTypeAlternative);

            return result;
        }

        /// <summary>
        /// インデックス紙の給紙情報
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyIndexTabPaperBinInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            List<DT_PAPERBININFO> indexTabPaperBinInfoListCache = i_verifyTargetDeviceCapabilities.IndexTabPaperBinInfoList;
            // Triggered by an empty index-tab list, but it calls the same CachePaperBinInfo fetch
            // as the paper-bin check, then reads IndexTabPaperBinInfoList.
            if (i_realDeviceCapabilities.IndexTabPaperBinInfoList.Count == 0)
            {
                i_realDeviceCapabilities.CachePaperBinInfo(
                    CDtDeviceCapabilityCheckJobData.GetPrinterInfo(i_printerName).pPortName);
            }
            List<DT_PAPERBININFO> indexTabPaperBinInfoList = i_realDeviceCapabilities.IndexTabPaperBinInfoList;

            // Compared with the same list rule as the paper bins: every cached entry must be in
            // the real list.
            result = verifyPaperBinInfo(indexTabPaperBinInfoListCache, indexTabPaperBinInfoList);

            return result;
        }

        /// <summary>
        /// 用紙の給紙情報
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyPaperBinInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            List<DT_PAPERBININFO> paperBinInfoListCache = i_verifyTargetDeviceCapabilities.PaperBinInfoList;
            // Fetched only when the real list is empty, with the port name looked up for this
            // printer.
            if (i_realDeviceCapabilities.PaperBinInfoList.Count == 0)
            {
                i_realDeviceCapabilities.CachePaperBinInfo(
                    CDtDeviceCapabilityCheckJobData.GetPrinterInfo(i_printerName).pPortName);
            }
            List<DT_PAPERBININFO> paperBinInfoList = i_realDeviceCapabilities.PaperBinInfoList;

            // A subset check: cached entries must appear in the real list, compared with
            // DT_PAPERBININFO equality.
            result = verifyPaperBinInfo(paperBinInfoListCache, paperBinInfoList);

            return result;
        }

        /// <summary>
        /// 印刷可能範囲情報が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>結果</returns>
        private static bool verifyPrintableArea(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities, string i_printerName)
        {
            bool result = false;

            SortedList<CDtPrintableAreaCondition, RectangleF> printableAreaListCache = i_verifyTargetDeviceCapabilities.PrintableArea;
            // Each cached printable-area condition missing on the real side is fetched
            // individually.
            foreach (CDtPrintableAreaCondition condCache in printableAreaListCache.Keys)
            {
                // SortedList key lookup uses the key type's comparison, so two conditions that
                // compare as equal share one entry.
                if (!i_realDeviceCapabilities.PrintableArea.ContainsKey(condCache))
                {
                    // A RawKind of 0 is PaperKind.Custom in System.Drawing.Printing, so custom
                    // sizes take a separate fetch path.
                    if (condCache.PaperSize.RawKind == 0)
                    {
                        // The custom-paper fetch receives the whole condition, including its
                        // PaperSize dimensions.
                        i_realDeviceCapabilities.CacheCustomPaperPrintableArea(condCache, i_verifyTargetDeviceCapabilities.DriverName, i_printerName);
                    }
                    else
                    {
                        // Standard papers take the regular fetch, with the cached driver name.
                        i_realDeviceCapabilities.CachePrintableArea(condCache, i_verifyTargetDeviceCapabilities.DriverName, i_printerName);
                    }
                }
            }
            SortedList<CDtPrintableAreaCondition, RectangleF> printableAreaList = i_realDeviceCapabilities.PrintableArea;

            // Every real area must exist in the cache with an identical RectangleF.
            result = verifyPrintableArea(printableAreaListCache, printableAreaList);

            return result;
        }

        /// <summary>
        /// パンチ穴数が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyHolePunchNumber(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtHolePunchCondition, uint> holePunchNumberListCache = i_verifyTargetDeviceCapabilities.HolePunchNumber;
            // Cached punch-count conditions are fetched as they are, with no mixed-paper
            // resolution.
            foreach (CDtHolePunchCondition condCache in holePunchNumberListCache.Keys)
            {
                if (!i_realDeviceCapabilities.HolePunchNumber.ContainsKey(condCache))
                {
                    i_realDeviceCapabilities.CacheHolePunchNumber(condCache);
                }
            }
            SortedList<CDtHolePunchCondition, uint> holePunchNumberList = i_realDeviceCapabilities.HolePunchNumber;

            // Each real count must equal the cached count for the same condition.
            result = verifyHolePunchNumber(holePunchNumberListCache, holePunchNumberList);

            return result;
        }

        /// <summary>
        /// ２値カラーリストが等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyTwoToneColorAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<uint> twoToneColorAlternativeListCache = i_verifyTargetDeviceCapabilities.TwoToneColorAlternative;
            // Fetched only when the real list is empty.
            if (i_realDeviceCapabilities.TwoToneColorAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheTwoToneColorCombinationsAlternative();
            }
            List<uint> twoToneColorAlternativeList = i_realDeviceCapabilities.TwoToneColorAlternative;

            // Every cached two-tone value must appear in the real list.
            result = verifyTwoToneColorAlternative(twoToneColorAlternativeListCache, twoToneColorAlternativeList);

            return result;
        }

        /// <summary>
        /// カラーモードリストが等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyColorModeAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<uint> colorModeAlternativeListCache = i_verifyTargetDeviceCapabilities.ColorModeAlternative;
            // Fetched only when the real list is empty.
            if (i_realDeviceCapabilities.ColorModeAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheColorModeAlternative();
            }
            List<uint> colorModeAlternativeList = i_realDeviceCapabilities.ColorModeAlternative;

            // A subset check: cached modes must all be present on the real side.
            result = verifyColorModeAlternative(colorModeAlternativeListCache, colorModeAlternativeList);

            return result;
        }

        /// <summary>
        /// 穴あけの候補が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyHolePunchAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            // The punch strings are fetched only when the cache has some and the real side has
            // none, so a cache without strings causes no extra query.
            if ((i_verifyTargetDeviceCapabilities.HolePunchString.Count > 0) && (i_realDeviceCapabilities.HolePunchString.Count == 0))
            {
                i_realDeviceCapabilities.CacheHolePunchString();
            }

            SortedList<CDtHolePunchCondition, List<uint>> holePunchListCache = i_verifyTargetDeviceCapabilities.HolePunchAlternative;
            foreach (CDtHolePunchCondition condCache in holePunchListCache.Keys)
            {
                if (!i_realDeviceCapabilities.HolePunchAlternative.ContainsKey(condCache))
                {
                    // Starts as the condition's own size; it is replaced only for mixed-paper IDs.
                    int paperSize = condCache.PaperSize;
                    if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
                    {
                        // Resolved against the cached model's output paper list to the small-paper
                        // member.
                        paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                    }

                    // The entry is stored under the unchanged condition, while the query uses
                    // paperSize.
                    i_realDeviceCapabilities.CacheHolePunchAlternative(condCache, paperSize);
                }
            }

            SortedList<CDtHolePunchCondition, List<uint>> holePunchList = i_realDeviceCapabilities.HolePunchAlternative;
            
            // Each real condition's candidates must all appear in the cached list for that
            // condition.
            result = verifyHolePunchAlternative(holePunchListCache, holePunchList);

            return result;
        }

        /// <summary>
        /// Ｚ折り-混在紙時穴あけが等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyZFoldMixedPaperConditionAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtZFoldMixedPaperCondition, bool> ZFoldMixedPaperListCache = i_verifyTargetDeviceCapabilities.ZFoldMixedPaperConditionAlternative;
            foreach (CDtZFoldMixedPaperCondition condCache in ZFoldMixedPaperListCache.Keys)
            {
                if (!i_realDeviceCapabilities.ZFoldMixedPaperConditionAlternative.ContainsKey(condCache))
                {
                    // The key's size is the default, overridden for mixed-paper IDs.
                    int paperSize = condCache.PaperSize;
                    if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
                    {
                        paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                    }

                    // Fetches the Z-fold flag for this condition with the chosen size.
                    i_realDeviceCapabilities.CacheZFoldAvailableWithMixedPaper(condCache, paperSize);
                }
            }

            SortedList<CDtZFoldMixedPaperCondition, bool> ZFoldMixedPaperList = i_realDeviceCapabilities.ZFoldMixedPaperConditionAlternative;
            
            // Compares the flags by key; a real key absent from the cache gives false.
            result = verifyZFoldMixedPaperConditionAlternative(ZFoldMixedPaperListCache, ZFoldMixedPaperList);

            return result;
        }

        /// <summary>
        /// フォールディング-ステープル位置条件が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingStaplePosConditionAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtFoldingStaplePosCondition, bool> foldingStaplePosListCache = i_verifyTargetDeviceCapabilities.FoldingStaplePosConditionAlternative;
            foreach (CDtFoldingStaplePosCondition condCache in foldingStaplePosListCache.Keys)
            {
                if (!i_realDeviceCapabilities.FoldingStaplePosConditionAlternative.ContainsKey(condCache))
                {
                    // The mixed-paper path resolves two sizes for the staple fetch; the
                    // single-size path queries with the condition alone.
                    if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
                    {
                        // Sheet size: the small-paper member of the mixed set.
                        int stapleSheet = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                        // Cover size: resolved with the same arguments as the sheet, so both IDs
                        // come out equal here.
                        int stapleCover = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                        // Both sizes are passed together with the condition.
                        i_realDeviceCapabilities.CacheStapleAvailableWithZFoldForMixedPaper(condCache, stapleSheet, stapleCover);
                    }
                    else
                    {
                        // For a single size, the condition alone carries everything the query
                        // needs.
                        i_realDeviceCapabilities.CacheStapleAvailableWithZFold(condCache);
                    }
                }
            }

            SortedList<CDtFoldingStaplePosCondition, bool> foldingStaplePosList = i_realDeviceCapabilities.FoldingStaplePosConditionAlternative;
            
            // Every real flag must match the cached flag under the same key.
            result = verifyFoldingStaplePosConditionAlternative(foldingStaplePosListCache, foldingStaplePosList);

            return result;
        }

        /// <summary>
        /// フォールディング-穴あけ条件が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingHolePunchConditionAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtFoldingHolePunchCondition, bool> foldingHolePunchListCache = i_verifyTargetDeviceCapabilities.FoldingHolePunchConditionAlternative;
            foreach (CDtFoldingHolePunchCondition condCache in foldingHolePunchListCache.Keys)
            {
                if (!i_realDeviceCapabilities.FoldingHolePunchConditionAlternative.ContainsKey(condCache))
                {
                    // Same two-size pattern as the staple variant, here for punching.
                    if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
                    {
                        // The punch sheet is resolved to the small-paper member.
                        int punchSheet = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                        // The cover uses the same small-paper arguments, so it equals punchSheet
                        // on this path.
                        int punchCover = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            condCache.PaperSize,
                            DtComponentMixedPaper.SmallPaper,
                            getOutputPaperAlternative(i_verifyTargetDeviceCapabilities));
                        // The mixed-paper punch query takes both resolved sizes.
                        i_realDeviceCapabilities.CachePunchAvailableWithZFoldForMixedPaper(condCache, punchSheet, punchCover);
                    }
                    else
                    {
                        // The single-size punch query needs only the condition.
                        i_realDeviceCapabilities.CachePunchAvailableWithZFold(condCache);
                    }
                }
            }

            SortedList<CDtFoldingHolePunchCondition, bool> foldingHolePunchList = i_realDeviceCapabilities.FoldingHolePunchConditionAlternative;

            // Flags are compared by key, with the real entries as the reference.
            result = verifyFoldingHolePunchConditionAlternative(foldingHolePunchListCache, foldingHolePunchList);

            return result;
        }

        /// <summary>
        /// フォールド実行パターンの候補が等しいか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFoldPatternAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtFoldPatternCondition, List<uint>> foldPatternListCache = i_verifyTargetDeviceCapabilities.FoldPatternAlternative;
            foreach (CDtFoldPatternCondition condCache in foldPatternListCache.Keys)
            {
                // Missing fold-pattern conditions are fetched with the cached key as it is.
                if (!i_realDeviceCapabilities.FoldPatternAlternative.ContainsKey(condCache))
                {
                    i_realDeviceCapabilities.CacheFoldPatternAlternative(condCache);
                }
            }

            SortedList<CDtFoldPatternCondition, List<uint>> foldPatternList = i_realDeviceCapabilities.FoldPatternAlternative;
            
            // Each real pattern list must be contained in the cached list for the same key.
            result = verifyFoldPatternAlternative(foldPatternListCache, foldPatternList);

            return result;
        }

        /// <summary>
        /// 用紙サイズを設定したフォールディング候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingAlternativeForPaperSize(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<int, List<uint>> foldingAlternativeListCache = i_verifyTargetDeviceCapabilities.FoldingAlternativeForPaperSize;
            foreach (int paperSize in foldingAlternativeListCache.Keys)
            {
                // Keyed by paper-size ID; only IDs absent on the real side are queried.
                if (!i_realDeviceCapabilities.FoldingAlternativeForPaperSize.ContainsKey(paperSize))
                {
                    i_realDeviceCapabilities.CacheFoldingAlternativeWithPaperSize(paperSize);
                }
            }

            SortedList<int, List<uint>> foldingAlternativeList = i_realDeviceCapabilities.FoldingAlternativeForPaperSize;
            
            // For each real size, every real fold value must appear in the cached list.
            result = verifyFoldingAlternativeForPaperSize(foldingAlternativeListCache, foldingAlternativeList);

            return result;
        }

        /// <summary>
        /// フォールディング候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            List<uint> foldingAlternativeListCache = i_verifyTargetDeviceCapabilities.FoldingAlternative;
            // Fetched only when the real list is empty.
            if (i_realDeviceCapabilities.FoldingAlternative.Count == 0)
            {
                i_realDeviceCapabilities.CacheFoldingAlternative();
            }
            List<uint> foldingAlternativeList = i_realDeviceCapabilities.FoldingAlternative;

            // Every cached fold value must be present in the real list.
            result = verifyFoldingAlternative(foldingAlternativeListCache, foldingAlternativeList);

            return result;
        }

        /// <summary>
        /// ステープル位置候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyStaplePositionAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<CDtStaplePositionCondition, List<uint>> staplePositionAlternativeListCache = i_verifyTargetDeviceCapabilities.StaplePositionAlternative;
            foreach (CDtStaplePositionCondition condCache in staplePositionAlternativeListCache.Keys)
            {
                // Fetches only the cached conditions that are missing on the real side.
                if (!i_realDeviceCapabilities.StaplePositionAlternative.ContainsKey(condCache))
                {
                    i_realDeviceCapabilities.CacheStaplePositionAlternative(condCache);
                }
            }

            SortedList<CDtStaplePositionCondition, List<uint>> staplePositionAlternativeList = i_realDeviceCapabilities.StaplePositionAlternative;

            // Real positions must be a subset of the cached positions for each key.
            result = verifyStaplePositionAlternative(staplePositionAlternativeListCache, staplePositionAlternativeList);

            return result;
        }

        /// <summary>
        /// とじ位置候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyBindingLocationAlternative(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<short, List<uint>> bindingLocationAlternativeListCache = i_verifyTargetDeviceCapabilities.BindingLocationAlternative;
            foreach (short paperOrient in bindingLocationAlternativeListCache.Keys)
            {
                // Queries the real model once per cached orientation it lacks.
                if (!i_realDeviceCapabilities.BindingLocationAlternative.ContainsKey(paperOrient))
                {
                    i_realDeviceCapabilities.CacheBindingLocationAlternative(paperOrient);
                }
            }

            SortedList<short, List<uint>> bindingLocationAlternativeList = i_realDeviceCapabilities.BindingLocationAlternative;

            // For each real orientation, every real location must appear in the cached list.
            result = verifyBindingLocationAlternative(bindingLocationAlternativeListCache, bindingLocationAlternativeList);
             
            return result;
        }

        /// <summary>
        /// 排出用紙情報が等しいかどうかのチェック
        /// </summary>
        /// <param name="i_verifyTargetDeviceCapabilities">キャッシュしているデバイスケイパビリティ</param>
        /// <param name="i_realDeviceCapabilities">デバイスケイパビリティ</param>
        /// <returns>結果</returns>
        private static bool verifyOutputPaperInfo(CDtDeviceCapabilities i_verifyTargetDeviceCapabilities, CDtDeviceCapabilities i_realDeviceCapabilities)
        {
            bool result = false;

            SortedList<int, DT_OUTPUT_PAPER_INFO> outputPaperInfoCache = i_verifyTargetDeviceCapabilities.OutputPaperInfo;
            // Fetched only when the real table is empty.
            if (i_realDeviceCapabilities.OutputPaperInfo.Count == 0)
            {
                i_realDeviceCapabilities.CacheOutputPaperInfo();
            }

            SortedList<int, DT_OUTPUT_PAPER_INFO> outputPaperInfo = i_realDeviceCapabilities.OutputPaperInfo;

            // Every real paper must be in the cache with the same info, name, height and width.
            result = verifyOutputPaperInfo(outputPaperInfoCache, outputPaperInfo);
             
            return result;
        }
        #endregion // メソッド

        #region ケイパビリティ比較メソッド（条件あり）

        /// <summary>
        /// 利用可能アイテムリストが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyAvailableItemListCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            // No fetch here; both item lists are compared as the models already hold them.
            bool result = true;

            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> availabeItemListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.AvailableItemList;
            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> availabeItemList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.AvailableItemList;

            result = verifyAvailableItemList(availabeItemListCache, availabeItemList);
             
            return result;
        }

        /// <summary>
        /// 用紙情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyOutputPaperInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            SortedList<int, DT_OUTPUT_PAPER_INFO> outputPaperInfoCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputPaperInfo;
            // Always refreshed on the fresh model, unlike the switch path, which fetches only when
            // the table is empty.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheOutputPaperInfo();
            SortedList<int, DT_OUTPUT_PAPER_INFO> outputPaperInfo = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputPaperInfo;

            result = verifyOutputPaperInfo(outputPaperInfoCache, outputPaperInfo);

            // Each further check runs only if the previous one passed, so the first difference
            // decides the result.
            if (result)
            {
                ArrayList outputPaperSizesCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputPaperSizes;
                ArrayList outputPaperSizes = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputPaperSizes;

                // The paper-size comparison removes each matched entry from the real list it is
                // given.
                result = verifyOutputPaperSizes(outputPaperSizesCache, outputPaperSizes);
            }

            if (result)
            {
                bool isAvailableCustomPaperCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IsAvailableCustomPaper;
                bool isAvailableCustomPaper = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IsAvailableCustomPaper;

                // The final stage compares only whether custom paper is available on both sides.
                result = (isAvailableCustomPaperCache == isAvailableCustomPaper);
            }

            return result;
        }

        /// <summary>
        /// 最大用紙幅・長が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxPaperWidthHeightCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            Size maxPaperWidthHeightCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxPaperWidthHeight;
            // The real minimum and maximum sizes are always refetched here, with the port name
            // carried in the common arguments.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxMinPaperWidthHeight(i_verifyDeviceCahceCheckArgs.PortName);
            Size maxPaperWidthHeight = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxPaperWidthHeight;

            // Size equality: both dimensions must match.
            result = (maxPaperWidthHeightCache == maxPaperWidthHeight);

            return result;
        }

        /// <summary>
        /// 最小用紙幅・長が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMinPaperWidthHeightCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            Size minPaperWidthHeightCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MinPaperWidthHeight;
            // The same combined fetch as the maximum-size comparer; each comparer triggers it
            // independently.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxMinPaperWidthHeight(i_verifyDeviceCahceCheckArgs.PortName);
            Size minPaperWidthHeight = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MinPaperWidthHeight;

            // Width and height must both match.
            result = (minPaperWidthHeightCache == minPaperWidthHeight);

            return result;
        }

        /// <summary>
        /// カラーモードリストが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyColorModeAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<uint> colorModeAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.ColorModeAlternative;
            // Always refetched on the real model before comparing.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheColorModeAlternative();
            List<uint> colorModeAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.ColorModeAlternative;

            // Cached modes must all be present in the real list.
            result = verifyColorModeAlternative(colorModeAlternativeListCache, colorModeAlternativeList);

            return result;
        }

        /// <summary>
        /// ２値カラーリストが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyTwoToneColorAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<uint> twoToneColorAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.TwoToneColorAlternative;
            // Always refetched before comparing.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheTwoToneColorCombinationsAlternative();
            List<uint> twoToneColorAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.TwoToneColorAlternative;

            // A subset check of cached values against real values.
            result = verifyTwoToneColorAlternative(twoToneColorAlternativeListCache, twoToneColorAlternativeList);

            return result;
        }

        /// <summary>
        /// インデックス紙の選択が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyIndexTabTypeAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            SortedList<uint, string> indexTabTypeAlternativeCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IndexTabTypeAlternative;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheIndexTabType();
            SortedList<uint, string> indexTabTypeAlternative = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IndexTabTypeAlternative;

            // Real tab types must exist in the cache with identical strings.
            result = verifyIndexTabTypeAlternative(indexTabTypeAlternativeCache, indexTabTypeAlternative);

            return result;
        }

        /// <summary>
        /// インサーター機器情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyInserterInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<CIwCCDSt_INSERTERINFO> inserterInfoListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.InserterInfoList;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheInserterInfo();
            List<CIwCCDSt_INSERTERINFO> inserterInfoList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.InserterInfoList;

            // Each cached inserter must have a matching real inserter.
            result = verifyInserterInfo(inserterInfoListCache, inserterInfoList);

            return result;
        }

        /// <summary>
        /// インサートトレイ機能があるか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyIsAvailableInsertCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            // Read directly from each model, with no fetch.
            bool isInsertTrayAvailableCahe = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IsAvailableInsertingDriver();
            bool isInsertTrayAvailable = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IsAvailableInsertingDriver();

            // True when both report the same availability.
            result = (isInsertTrayAvailableCahe == isInsertTrayAvailable);

            return result;
        }

        /// <summary>
        /// 出力方法の候補が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyOutputMethodAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<uint> outputMethodAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputMethodAlternative;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheOutputMethodAlternative();
            List<uint> outputMethodAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputMethodAlternative;

            // All cached methods must be available on the real side.
            result = verifyOutputMethodAlternative(outputMethodAlternativeListCache, outputMethodAlternativeList);

            return result;
        }

        /// <summary>
        /// TrustPrint機能が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyIsAvailableTrustPrintCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            // Read directly from each model without fetching.
            bool isTrustPrintAvailable = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TrustPrint);
            bool isTrustPrintAvailableCache = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TrustPrint);

            // True when both flags agree.
            result = (isTrustPrintAvailable == isTrustPrintAvailableCache);

            return result;
        }

        /// <summary>
        /// シート挿入機器情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifySheetInsertDeviceInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? sheetInsertDeviceInfoCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.SheetInsertDeviceInfo;
            // Always refetched, even if a value is already set.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheSheetInsertDeviceInfo();
            uint? sheetInsertDeviceInfo = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.SheetInsertDeviceInfo;

            // A nullable comparison; two nulls count as equal.
            result = (sheetInsertDeviceInfoCache == sheetInsertDeviceInfo);

            return result;
        }

        /// <summary>
        /// ２値カラープリント機能があるかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyIsAvailableTwoToneColorCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            // Read directly from each model.
            bool isTwoTonePrint = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);
            bool isTwoTonePrintCache = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint);

            // Matching booleans mean consistent.
            result = (isTwoTonePrint == isTwoTonePrintCache);

            return result;
        }

        /// <summary>
        /// 混在紙情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMixedPaperCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<DtPaperSize> mixedPaperListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MixedPaperList;
            // Always refetched on the real model.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMixedPaperList();
            List<DtPaperSize> mixedPaperList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MixedPaperList;

            // Every cached mixed-paper size must be present in the real list.
            result = verifyMixedPaper(mixedPaperListCache, mixedPaperList);

            return result;
        }

        /// <summary>
        /// 最大部数が同じか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxCopiesCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            // Read directly; MaxCopies has no fetch method on this path.
            int maxCopiesCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxCopies;
            int maxCopies = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxCopies;

            // Integer equality of the two copy limits.
            result = (maxCopiesCache == maxCopies);

            return result;
        }

        /// <summary>
        /// MultｉBinderの連続綴じ最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxMultiBinderCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? maxMultiBinderCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxMultiBinder;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxMultiBinder();
            uint? maxMultiBinder = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxMultiBinder;

            // Nullable equality of the binder limits.
            result = (maxMultiBinderCache == maxMultiBinder);

            return result;
        }

        /// <summary>
        /// 使用オートエコステープルの最大ステープル数が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxEcoStapleCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? maxEcoStapleCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxEcoStaple;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxEcoStaple();
            uint? maxEcoStaple = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxEcoStaple;

            // Nullable equality.
            result = (maxEcoStapleCache == maxEcoStaple);

            return result;
        }

        /// <summary>
        /// フォールディング候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<uint> foldingAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FoldingAlternative;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheFoldingAlternative();
            List<uint> foldingAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FoldingAlternative;

            // Cached fold values must all be present on the real side.
            result = verifyFoldingAlternative(foldingAlternativeListCache, foldingAlternativeList);

            return result;
        }

        /// <summary>
        /// 中綴じ左右綴じの最大排紙部数（P-ODLの印刷枚数）が同じかのチェック
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxNumberOfCopiesForOffsetCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? maxNumberOfCopiesForOffsetCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxNumberOfCopiesForOffset;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxNumberOfCopiesForOffset();
            uint? maxNumberOfCopiesForOffset = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxNumberOfCopiesForOffset;

            // Nullable equality of the offset copy limits.
            result = (maxNumberOfCopiesForOffsetCache == maxNumberOfCopiesForOffset);

            return result;
        }

        /// <summary>
        /// インサーター用紙情報が同じか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyInserterPaperInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> inserterPaperInfoListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.InserterPaperInfo;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheInserterPaperInfo();
            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> inserterPaperInfoList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.InserterPaperInfo;

            // Every real paper entry must exist in the cache with identical fields.
            result = verifyInserterPaperInfo(inserterPaperInfoListCache, inserterPaperInfoList);

            return result;
        }

        /// <summary>
        /// 機能制限機器情報が同じか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyInserterRestrictionsCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? inserterRestrictionsListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.InserterRestrictions;
            // Always refetched; the local names say "List", but the values are nullable numbers.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheInserterRestrictions();
            uint? inserterRestrictionsList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.InserterRestrictions;

            // Lifted equality: both null, or the same value.
            result = (inserterRestrictionsListCache == inserterRestrictionsList);

            return result;
        }

        /// <summary>
        /// 強制排出条件があるかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyFinishingRestrictMediaInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? finishingRestrictMediaInfoCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FinishingRestrictMediaInfo;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheFinishingRestrictMediaInfo();
            uint? finishingRestrictMediaInfo = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FinishingRestrictMediaInfo;

            // Nullable equality.
            result = (finishingRestrictMediaInfoCache == finishingRestrictMediaInfo);

            return result;
        }

        /// <summary>
        /// 中綴じ下の最小マージンが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMinBookletMarginCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? minBookletMarginCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MinBookletMargin;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMinBookletMargin();
            uint? minBookletMargin = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MinBookletMargin;

            // Nullable equality of the margins.
            result = (minBookletMarginCache == minBookletMargin);

            return result;
        }

        /// <summary>
        /// 中綴じ左右綴じでの三つ折り・Ｚ折り最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxSaddleFoldNumberCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? maxSaddleFoldNumberCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxSaddleFoldNumber;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxSaddleFoldingNumber();
            uint? maxSaddleFoldNumber = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxSaddleFoldNumber;

            // Nullable equality of the fold limits.
            result = (maxSaddleFoldNumberCache == maxSaddleFoldNumber);

            return result;
        }

        /// <summary>
        /// 中綴じ左右でのスティッチ最大枚数が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyMaxSaddleStitchNumberCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            uint? maxSaddleStechNumberCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.MaxSaddleStechNumber;
            // Always refetched.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheMaxSaddleStechFoldNumber();
            uint? maxSaddleStechNumber = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.MaxSaddleStechNumber;

            // Nullable equality of the stitch limits.
            result = (maxSaddleStechNumberCache == maxSaddleStechNumber);

            return result;
        }

        /// <summary>
        /// 給紙情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private static bool verifyPaperBinInfoCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs)
        {
            bool result = true;

            List<DT_PAPERBININFO> paperBinInfoListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.PaperBinInfoList;
            // One fetch with the port name from the common arguments; both bin lists are read
            // after it.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CachePaperBinInfo(i_verifyDeviceCahceCheckArgs.PortName);

            List<DT_PAPERBININFO> paperBinInfoList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.PaperBinInfoList;

            // Paper bins are checked first; the index-tab check runs only when they match.
            result = verifyPaperBinInfo(paperBinInfoListCache, paperBinInfoList);

            if (result)
            {
                List<DT_PAPERBININFO> indexTabPaperBinInfoListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.IndexTabPaperBinInfoList;
                List<DT_PAPERBININFO> indexTabPaperBinInfoList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.IndexTabPaperBinInfoList;

                // The same subset rule, applied to the index-tab bins.
                result = verifyPaperBinInfo(indexTabPaperBinInfoListCache, indexTabPaperBinInfoList);
            }

            return result;
        }

        /// <summary>
        /// 印刷可能範囲情報が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyPrintableAreaCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The key's paper is looked up in the cached model's OutputPaperSizes by the RawKind
            // of the PaperSize setting.
            CDtPrintableAreaCondition condCache = CreatePrintableAreaCondition(i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputPaperSizes, i_condition);
            // Fetches this one condition with the common driver and printer names. Unlike the
            // switch path, no custom-paper branch is taken here.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CachePrintableArea(condCache, 
                i_verifyDeviceCahceCheckArgs.DriverName, i_verifyDeviceCahceCheckArgs.PrinterName);
            SortedList<CDtPrintableAreaCondition, RectangleF> printableAreaListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.PrintableArea;
            SortedList<CDtPrintableAreaCondition, RectangleF> printableAreaList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.PrintableArea;

            // The whole real table is compared, so real entries present from earlier must also
            // exist in the cache.
            result = verifyPrintableArea(printableAreaListCache, printableAreaList);

            return result;
        }

        /// <summary>
        /// 物理用紙サイズが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyPhysicalPaperSizeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The PaperSize setting is used directly as the user size ID; it is not resolved for
            // mixed paper.
            int userPaperSizeId = (int)i_condition[DtAttribute.PaperSize];

            // Fetches the physical size for that single ID into the real model.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CachePhysicalPaperSize(userPaperSizeId,
                i_verifyDeviceCahceCheckArgs.DriverName, i_verifyDeviceCahceCheckArgs.PrinterName);
            SortedList<int, Size> physicalPaperSizeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.PhysicalPaperSizeList;
            SortedList<int, Size> physicalPaperSizeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.PhysicalPaperSizeList;

            // Every real size must exist in the cache under the same ID and with the same
            // dimensions.
            result = verifyPhysicalPaperSize(physicalPaperSizeListCache, physicalPaperSizeList);

            return result;
        }

        /// <summary>
        /// とじ位置候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyBindingLocationAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The orientation is converted to the item value that the binding-location table is
            // keyed by.
            short paperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);

            // Fetches the candidates for that one orientation.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheBindingLocationAlternative(paperOrient);

            SortedList<short, List<uint>> bindingLocationAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.BindingLocationAlternative;
            SortedList<short, List<uint>> bindingLocationAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.BindingLocationAlternative;

            // For each real orientation, the real candidates must all appear in the cached
            // candidates.
            result = verifyBindingLocationAlternative(bindingLocationAlternativeListCache, bindingLocationAlternativeList);

            return result;
        }

        /// <summary>
        /// ステープル位置候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyStaplePositionAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The key is built with the cached model, so mixed-paper IDs resolve against the
            // cached paper list.
            CDtStaplePositionCondition condCache = CreateStaplePositionCondition(i_verifyDeviceCahceCheckArgs.CacheCapabilities, i_condition);

            // Fetches the positions for that key into the real model.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheStaplePositionAlternative(condCache);

            SortedList<CDtStaplePositionCondition, List<uint>> staplePositionAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.StaplePositionAlternative;
            SortedList<CDtStaplePositionCondition, List<uint>> staplePositionAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.StaplePositionAlternative;

            // Real positions per key must be a subset of the cached positions.
            result = verifyStaplePositionAlternative(staplePositionAlternativeListCache, staplePositionAlternativeList);

            return result;
        }

        /// <summary>
        /// 穴あけの候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyHolePunchAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // This key keeps any mixed-paper ID unresolved; only the query size is resolved below.
            CDtHolePunchCondition condCache = CreateHolePunchCondition(i_condition);

            int paperSize = 0;
            // Flag 1 was set by CreateHolePunchCondition for mixed-paper IDs.
            if (condCache.MixedPaper == 1)
            {
                // Resolved to the small-paper member using the cached model's output paper list.
                paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));
            }
            else
            {
                paperSize = condCache.PaperSize;
            }

            // The condition keeps its mixed ID as the key, and paperSize is used for the query.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheHolePunchAlternative(condCache, paperSize);
            SortedList<CDtHolePunchCondition, List<uint>> holePunchListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.HolePunchAlternative;
            SortedList<CDtHolePunchCondition, List<uint>> holePunchList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.HolePunchAlternative;

            // Real candidates per condition must all be present in the cached candidates.
            result = verifyHolePunchAlternative(holePunchListCache, holePunchList);

            return result;
        }

        /// <summary>
        /// パンチ穴数が等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyHolePunchNumberCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {

            bool result = true;

            // The same key construction as the punch-candidate comparer, but here the size in the
            // key itself is replaced below.
            CDtHolePunchCondition condCache = CreateHolePunchCondition(i_condition);

            int paperSize = 0;
            if (condCache.MixedPaper == 1)
            {
                // Resolves a mixed ID to its small-paper member from the cached paper list.
                paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));
            }
            else
            {
                paperSize = condCache.PaperSize;
            }

            // The key now holds the concrete size. For example, a mixed ID that resolves to size 9
            // produces a key with PaperSize 9, so the fetched entry is stored under that key.
            condCache.PaperSize = paperSize;

            // Fetches the punch count for the rewritten key.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheHolePunchNumber(condCache);
            SortedList<CDtHolePunchCondition, uint> holePunchNumberListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.HolePunchNumber;
            SortedList<CDtHolePunchCondition, uint> holePunchNumberList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.HolePunchNumber;

            // Each real count must equal the cached count under the same condition.
            result = verifyHolePunchNumber(holePunchNumberListCache, holePunchNumberList);

            return result;
        }

        /// <summary>
        /// 用紙サイズを設定したフォールディング候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingAlternativeForPaperSizeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // Used directly as the table key, with no mixed-paper resolution.
            int paperSize = (int)i_condition[DtAttribute.PaperSize];

            // Fetches the fold candidates for that one size.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheFoldingAlternativeWithPaperSize(paperSize);

            SortedList<int, List<uint>> foldingAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FoldingAlternativeForPaperSize;
            SortedList<int, List<uint>> foldingAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FoldingAlternativeForPaperSize;

            // Real candidates per size must be contained in the cached ones.
            result = verifyFoldingAlternativeForPaperSize(foldingAlternativeListCache, foldingAlternativeList);

            return result;
        }

        /// <summary>
        /// フォールディング-穴あけ条件が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingHolePunchConditionAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // Built from the settings; its paper size stays raw so the mixed-paper test below can
            // see the mixed ID.
            CDtFoldingHolePunchCondition condCache = CreateFoldingHolePunchCondition(i_condition);
            if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
            {
                // The punch sheet is the small-paper member of the mixed set.
                int punchSheet = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));

                // Unlike the switch path, the cover is resolved to the large-paper member here.
                int punchCover = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.LargePaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));

                // Two fetches fill the same table from both directions: Z-fold with punch, then
                // punch with Z-fold.
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheZFoldAvailableWithPunchForMixedPaper(condCache, punchSheet, punchCover);
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CachePunchAvailableWithZFoldForMixedPaper(condCache, punchSheet, punchCover);
            }
            else
            {
                // The single-size path makes the same two fetches, with the condition alone.
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheZFoldAvailableWithPunch(condCache);
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CachePunchAvailableWithZFold(condCache);
            }

            SortedList<CDtFoldingHolePunchCondition, bool> foldingHolePunchListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FoldingHolePunchConditionAlternative;
            SortedList<CDtFoldingHolePunchCondition, bool> foldingHolePunchList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FoldingHolePunchConditionAlternative;

            // Flags are compared key by key, with the real entries as the reference.
            result = verifyFoldingHolePunchConditionAlternative(foldingHolePunchListCache, foldingHolePunchList);

            return result;
        }

        /// <summary>
        /// フォールディング-ステープル位置条件が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyFoldingStaplePosConditionAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The raw paper size is kept so that IsMixedPaper can recognise a mixed ID.
            CDtFoldingStaplePosCondition condCache = CreateFoldingStaplePosCondition(i_condition);
            if (CDtMixedPaperInformation.IsMixedPaper(condCache.PaperSize))
            {
                // The staple sheet is resolved to the small-paper member.
                int stapleSheet = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));
                // The cover is resolved to the large-paper member.
                int stapleCover = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.LargePaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));

                // Two fetches, Z-fold with staple and staple with Z-fold, both for the mixed
                // sizes.
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheZFoldAvailableWithStapleForMixedPaper(condCache, stapleSheet, stapleCover);
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheStapleAvailableWithZFoldForMixedPaper(condCache, stapleSheet, stapleCover);
            }
            else
            {
                // The single-size equivalents of the two fetches above.
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheZFoldAvailableWithStaple(condCache);
                i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheStapleAvailableWithZFold(condCache);
            }

            SortedList<CDtFoldingStaplePosCondition, bool> foldingStaplePosListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FoldingStaplePosConditionAlternative;
            SortedList<CDtFoldingStaplePosCondition, bool> foldingStaplePosList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FoldingStaplePosConditionAlternative;

            // Every real flag must match the cached flag.
            result = verifyFoldingStaplePosConditionAlternative(foldingStaplePosListCache, foldingStaplePosList);

            return result;
        }

        /// <summary>
        /// Ｚ折り-混在紙時穴あけが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyZFoldMixedPaperConditionAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The key keeps the raw paper size.
            CDtZFoldMixedPaperCondition condCache = CreateZFoldMixedPaperCondition(i_condition);
            // Resolved without an IsMixedPaper check, so this comparer assumes the PaperSize
            // setting is a mixed-paper ID.
            int paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                condCache.PaperSize,
                DtComponentMixedPaper.SmallPaper,
                getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));

            // Fetches the Z-fold flag under the raw-size key, using the resolved size for the
            // query.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheZFoldAvailableWithMixedPaper(condCache, paperSize);

            SortedList<CDtZFoldMixedPaperCondition, bool> ZFoldMixedPaperListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.ZFoldMixedPaperConditionAlternative;
            SortedList<CDtZFoldMixedPaperCondition, bool> ZFoldMixedPaperList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.ZFoldMixedPaperConditionAlternative;

            // Flags are compared by key.
            result = verifyZFoldMixedPaperConditionAlternative(ZFoldMixedPaperListCache, ZFoldMixedPaperList);

            return result;
        }

        /// <summary>
        /// フォールド実行パターンの候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyFoldPatternAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // A key from the paper size and converted fold setting.
            CDtFoldPatternCondition condCache = CreateFoldPatternCondition(i_condition);

            // Fetches the pattern candidates for that key.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheFoldPatternAlternative(condCache);

            SortedList<CDtFoldPatternCondition, List<uint>> foldPatternListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.FoldPatternAlternative;
            SortedList<CDtFoldPatternCondition, List<uint>> foldPatternList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.FoldPatternAlternative;

            // Real pattern lists must be contained in the cached lists per key.
            result = verifyFoldPatternAlternative(foldPatternListCache, foldPatternList);

            return result;
        }

        /// <summary>
        /// 仕分け先を設定するために必要なフィニッシャの条件データが等しいか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyOutputOffsetCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The flag set by CreateOutputOffsetCondition decides whether the size is resolved.
            CDtOutputOffsetCondition condCache = CreateOutputOffsetCondition(i_condition);
            int paperSize = condCache.PaperSize;
            // Only flagged conditions are resolved; otherwise the raw size is used for the query.
            if (condCache.MixedPaper == 1)
            {
                // The small-paper member from the cached paper list.
                paperSize = CDtMixedPaperInformation.GetFixedPaperSizeID(
                    condCache.PaperSize,
                    DtComponentMixedPaper.SmallPaper,
                    getOutputPaperAlternative(i_verifyDeviceCahceCheckArgs.CacheCapabilities));
            }

            // The key stays as built, and the query uses paperSize.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheOutputOffsetAvailable(condCache, paperSize);

            Dictionary<CDtOutputOffsetCondition, bool> outputOffsetListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputOffsetList;
            Dictionary<CDtOutputOffsetCondition, bool> outputOffsetList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputOffsetList;

            // Real flags must match the cached flags, with Dictionary keys matched by the
            // condition type's equality.
            result = verifyOutputOffset(outputOffsetListCache, outputOffsetList);

            return result;
        }

        /// <summary>
        /// シート挿入機器が排出ローテートに対応しているかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyOutputRotateCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // A key from the paper size and converted output method.
            CDtOutputRotateCondition condCache = CreateOutputRotateCondition(i_condition);

            // Fetches the rotation flag for that key.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheOutputRotateAvailable(condCache);

            Dictionary<CDtOutputRotateCondition, bool> outputRotateListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputRotateList;
            Dictionary<CDtOutputRotateCondition, bool> outputRotateList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputRotateList;

            // Each real flag must equal the cached one.
            result = verifyOutputRotate(outputRotateListCache, outputRotateList);

            return result;
        }

        /// <summary>
        /// シンボルジョブで使用する排紙先候補の候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyOutputBinAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // May return the base type or a fold or staple-punch subclass, depending on the
            // folding setting.
            CDtOutputBinConditionBase condCache = CreateOutputBinConditionBase(i_verifyDeviceCahceCheckArgs.CacheCapabilities, i_condition);

            // Fetches the bin candidates for that key into the real model.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheOutputBinAlternative(condCache);

            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> outputBinListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.OutputBinAlternative;
            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> outputBinList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.OutputBinAlternative;

            // Every real condition must be in the cache, with matching bin ids and names.
            result = verifyOutputBinAlternative(outputBinListCache, outputBinList);

            return result;
        }

        /// <summary>
        /// ブックレットの場合のとじる位置の候補が等しいかどうか
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private static bool verifyBookletBindingLocationAlternativeCapability(
            CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs,
            IDictionary<DtAttribute, object> i_condition)
        {
            bool result = true;

            // The converted orientation is what the booklet fetch takes as its argument.
            short paperOrient = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient((int)i_condition[DtAttribute.PaperOrient]);

            // Adds to the real list for that orientation only.
            i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.CacheBookletBindingLocationAlternative(paperOrient);

            List<uint> bookletBindingLocationAlternativeListCache = i_verifyDeviceCahceCheckArgs.CacheCapabilities.BookletBindingLocationAlternative;
            List<uint> bookletBindingLocationAlternativeList = i_verifyDeviceCahceCheckArgs.RealDeviceCapabilities.BookletBindingLocationAlternative;

            // Every cached booklet location must be present in the real list.
            result = verifyBookletBindingLocationAlternative(bookletBindingLocationAlternativeListCache, bookletBindingLocationAlternativeList);

            return result;
        }

        #endregion

        #region ケイパビリティ比較メソッド

        /// <summary>
        /// 利用可能アイテムリストの比較
        /// </summary>
        /// <param name="i_cacheAvailableItemList">キャッシュ利用可能アイテムリスト</param>
        /// <param name="i_realAvailableItemList">デバイス利用可能アイテムリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyAvailableItemList(
            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> i_cacheAvailableItemList, SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> i_realAvailableItemList)
        {
            // True unless a difference is found; an empty real list gives true whatever the cache
            // holds.
            bool result = true;

            // Walks the real items, so cache-only items do not cause a failure.
            foreach (KeyValuePair<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> availableItem in i_realAvailableItemList)
            {
                // A real item missing from the cache ends the check with false.
                if (!i_cacheAvailableItemList.ContainsKey(availableItem.Key))
                {
                    result = false;
                    break;
                }

                // Only ItemID and ChangeUnit are compared; other fields of the item info are
                // ignored.
                if ((i_cacheAvailableItemList[availableItem.Key].ItemID != availableItem.Value.ItemID)
                    || (i_cacheAvailableItemList[availableItem.Key].ChangeUnit != availableItem.Value.ChangeUnit))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// ケイパビリティの比較
        /// </summary>
        /// <param name="i_cacheOutputPaperInfoList">キャッシュ用紙リスト</param>
        /// <param name="i_realOutputPaperInfoList">デバイス用紙リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputPaperInfo(
            SortedList<int, DT_OUTPUT_PAPER_INFO> i_cacheOutputPaperInfoList, SortedList<int, DT_OUTPUT_PAPER_INFO> i_realOutputPaperInfoList)
        {
            // Empty real data gives true.
            bool result = true;

            // The real papers are the reference; extra cached papers are allowed.
            foreach (KeyValuePair<int, DT_OUTPUT_PAPER_INFO> outputPaperInfo in i_realOutputPaperInfoList)
            {
                if (!i_cacheOutputPaperInfoList.ContainsKey(outputPaperInfo.Key))
                {
                    result = false;
                    break;
                }

                // Four fields must match. For example, the same name with a width of 2100 against
                // 2097 gives false.
                if ((i_cacheOutputPaperInfoList[outputPaperInfo.Key].paperInfo != outputPaperInfo.Value.paperInfo)
                    || (i_cacheOutputPaperInfoList[outputPaperInfo.Key].paperName != outputPaperInfo.Value.paperName)
                    || (i_cacheOutputPaperInfoList[outputPaperInfo.Key].paperHeight != outputPaperInfo.Value.paperHeight)
                    || (i_cacheOutputPaperInfoList[outputPaperInfo.Key].paperWidth != outputPaperInfo.Value.paperWidth))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 用紙情報リストの比較
        /// </summary>
        /// <param name="i_cacheOutputPaperSizes">キャッシュ用紙情報</param>
        /// <param name="i_realOutputPaperSizes">デバイス用紙情報</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputPaperSizes(
            ArrayList i_cacheOutputPaperSizes, ArrayList i_realOutputPaperSizes)
        {
            // Every cached paper must be matched by a distinct real paper.
            bool result = true;

            // The foreach casts each cached element to PaperSize; an element of another type
            // throws InvalidCastException.
            foreach (PaperSize cachePaperSize in i_cacheOutputPaperSizes)
            {
                bool equal = false;
                // Recounted for each cached entry, because matched entries are removed from the
                // real list.
                int realPaperSizeCount = i_realOutputPaperSizes.Count;
                for (int i = 0; i < realPaperSizeCount; ++i)
                {
                    // The "as" cast skips elements that are not PaperSize instead of throwing.
                    PaperSize realPaperSize = i_realOutputPaperSizes[i] as PaperSize;
                    if (realPaperSize != null)
                    {
                        // Name, Kind, RawKind, height and width must all be equal.
                        if (realPaperSize.PaperName == cachePaperSize.PaperName
                            && (realPaperSize.Kind == cachePaperSize.Kind)
                            && (realPaperSize.RawKind == cachePaperSize.RawKind)
                            && (realPaperSize.Height == cachePaperSize.Height)
                             && (realPaperSize.Width == cachePaperSize.Width))
                        {
                            equal = true;
                            // Removing the match means a duplicate cached paper needs its own real
                            // counterpart: cached [A4, A4] against real [A4] gives false.
                            i_realOutputPaperSizes.RemoveAt(i);
                            break;
                        }
                    }
                }
                // A cached paper without a real counterpart ends the check with false.
                if (!equal)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// カラーモードリストの比較
        /// </summary>
        /// <param name="i_cacheColorModeAlternative">キャッシュカラーモードリスト</param>
        /// <param name="i_realColorModeAlternative">デバイスカラーモードリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyColorModeAlternative(
            List<uint> i_cacheColorModeAlternative, List<uint> i_realColorModeAlternative)
        {
            // An empty cached list gives true.
            bool result = true;

            // A subset check: cached [1, 2] against real [2, 1, 3] gives true, and cached [1, 4]
            // gives false.
            foreach (uint element in i_cacheColorModeAlternative)
            {
                if (!i_realColorModeAlternative.Contains(element))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// ２値カラーリストの比較
        /// </summary>
        /// <param name="i_cacheTwoToneColorAlternativeList">キャッシュ２色リスト</param>
        /// <param name="i_realTwoToneColorAlternativeList">デバイス２色リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyTwoToneColorAlternative(
            List<uint> i_cacheTwoToneColorAlternativeList, List<uint> i_realTwoToneColorAlternativeList)
        {
            // An empty cached list gives true.
            bool result = true;

            // Each cached value must appear in the real list; order and duplicates don't matter.
            foreach (uint element in i_cacheTwoToneColorAlternativeList)
            {
                if (!i_realTwoToneColorAlternativeList.Contains(element))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// インデックス紙の選択の比較
        /// </summary>
        /// <param name="i_cacheIndexTabTypeAlternative">キャッシュインデックス紙の選択リスト</param>
        /// <param name="i_realIndexTabTypeAlternative">デバイスインデックス紙の選択リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyIndexTabTypeAlternative(
            SortedList<uint, string> i_cacheIndexTabTypeAlternative, SortedList<uint, string> i_realIndexTabTypeAlternative)
        {
            // An empty real table gives true.
            bool result = true;

            // The real tab types are the reference; cache-only types are ignored.
            foreach (KeyValuePair<uint, string> indexTabType in i_realIndexTabTypeAlternative)
            {
                if (!i_cacheIndexTabTypeAlternative.ContainsKey(indexTabType.Key))
                {
                    result = false;
                    break;
                }

                // String inequality is ordinal value comparison, so a change in case counts as a
                // difference.
                if (i_cacheIndexTabTypeAlternative[indexTabType.Key] != indexTabType.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// インサーター機器情報の比較
        /// </summary>
        /// <param name="i_cacheInserterInfoList">キャッシュインサーター機器情報リスト</param>
        /// <param name="i_realInserterInfoList">デバイスインサーター機器情報リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyInserterInfo(
            List<CIwCCDSt_INSERTERINFO> i_cacheInserterInfoList, List<CIwCCDSt_INSERTERINFO> i_realInserterInfoList)
        {
            // An empty cached list gives true.
            bool result = true;

            // デバイスのインサーター情報リストで、キャッシュが枯れているか調べる
            foreach (CIwCCDSt_INSERTERINFO i_cacheInserterInfo in i_cacheInserterInfoList)
            {
                // 比較結果を設定(最初は枯れている（等しくない）状態と置いておく)
                bool isStale = false;

                // デバイスのインサーター情報リスト
                foreach (CIwCCDSt_INSERTERINFO i_readInserterInfo in i_realInserterInfoList)
                {
                    // Id, name and the reserved field must all match; the scan continues after a
                    // match, which does not change the outcome.
                    if (i_cacheInserterInfo.InserterId == i_readInserterInfo.InserterId &&
                        i_cacheInserterInfo.InserterName == i_readInserterInfo.InserterName &&
                        i_cacheInserterInfo.Reserved == i_readInserterInfo.Reserved)
                    {
                        // 等しいものを発見
                        isStale = true;
                    }
                }

                // 等しいものが見つからなければ、終了
                if (!isStale)
                {
                    // A cached inserter with no matching real inserter makes the result false.
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 出力方法の候補の比較
        /// </summary>
        /// <param name="i_cacheOutputMethodAlternative">キャッシュ出力方法の候補</param>
        /// <param name="i_realOutputMethodAlternative">デバイス出力方法の候補</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputMethodAlternative(
            List<uint> i_cacheOutputMethodAlternative, List<uint> i_realOutputMethodAlternative)
        {
            // An empty cached list gives true.
            bool result = true;

            // Every cached method must be in the real list.
            foreach (uint element in i_cacheOutputMethodAlternative)
            {
                if (!i_realOutputMethodAlternative.Contains(element))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 混在紙リストの比較
        /// </summary>
        /// <param name="i_cacheMixedPaperList">キャッシュ混在紙リスト</param>
        /// <param name="i_realMixedPaperList">デバイス混在紙リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyMixedPaper(
            List<DtPaperSize> i_cacheMixedPaperList, List<DtPaperSize> i_realMixedPaperList)
        {
            // An empty cached list gives true.
            bool result = true;

            // List.Contains uses the default equality for DtPaperSize.
            foreach (DtPaperSize element in i_cacheMixedPaperList)
            {
                if (!i_realMixedPaperList.Contains(element))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// フォールディング候補リストの比較
        /// </summary>
        /// <param name="i_cacheFoldingList">キャッシュフォールディングリスト</param>
        /// <param name="i_realFoldingList">デバイスフォールディングリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyFoldingAlternative(
            List<uint> i_cacheFoldingList, List<uint> i_realFoldingList)
        {
            // An empty cached list gives true.
            bool result = true;

            // Every cached fold value must be present on the real side.
            foreach (uint element in i_cacheFoldingList)
            {
                if (!i_realFoldingList.Contains(element))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// インサーター用紙情報リストの比較
        /// </summary>
        /// <param name="i_cacheInserterPaperInfoList">キャッシュインサーター用紙情報</param>
        /// <param name="i_realInserterPaperInfoList">デバイスインサーター用紙情報</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyInserterPaperInfo(
            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> i_cacheInserterPaperInfoList,
            SortedList<uint, CIwCCDSt_INSERTERPAPERINFO> i_realInserterPaperInfoList)
        {
            // An empty real table gives true.
            bool result = true;

            // The real entries are the reference; cache-only keys pass.
            foreach (KeyValuePair<uint, CIwCCDSt_INSERTERPAPERINFO> element in i_realInserterPaperInfoList)
            {
                if (!i_cacheInserterPaperInfoList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // Three fields must match for each key.
                if ((i_cacheInserterPaperInfoList[element.Key].PaperInfo != element.Value.PaperInfo)
                    || (i_cacheInserterPaperInfoList[element.Key].PaperSizeId != element.Value.PaperSizeId)
                    || (i_cacheInserterPaperInfoList[element.Key].Reserved != element.Value.Reserved))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 給紙情報の比較
        /// </summary>
        /// <param name="i_cachePaperBinInfoList">キャッシュ用紙給紙情報</param>
        /// <param name="i_realPaperBinInfoList">デバイス用紙給紙情報</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyPaperBinInfo(
            List<DT_PAPERBININFO> i_cachePaperBinInfoList,
            List<DT_PAPERBININFO> i_realPaperBinInfoList)
        {
            // An empty cached list gives true.
            bool result = true;

            // List.Contains uses DT_PAPERBININFO's default equality for each cached entry.
            foreach (DT_PAPERBININFO element in i_cachePaperBinInfoList)
            {
                if (!i_realPaperBinInfoList.Contains(element))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 印刷可能範囲情報の比較
        /// </summary>
        /// <param name="i_cachePrintableAreaList">キャッシュ印刷可能範囲リスト</param>
        /// <param name="i_realPrintableAreaList">デバイス印刷可能範囲リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyPrintableArea(
            SortedList<CDtPrintableAreaCondition, RectangleF> i_cachePrintableAreaList,
            SortedList<CDtPrintableAreaCondition, RectangleF> i_realPrintableAreaList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtPrintableAreaCondition, RectangleF> element in i_realPrintableAreaList)
            {
                // SortedList key lookup uses the comparison of CDtPrintableAreaCondition.
                if (!i_cachePrintableAreaList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // RectangleF inequality compares X, Y, Width and Height exactly as floats.
                if (i_cachePrintableAreaList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// 物理用紙サイズの比較
        /// </summary>
        /// <param name="i_cachePhysicalPaperSizeList">キャッシュ物理用紙サイズリスト</param>
        /// <param name="i_realPhysicalPaperSizeList">デバイス物理用紙サイズリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyPhysicalPaperSize(
            SortedList<int, Size> i_cachePhysicalPaperSizeList,
            SortedList<int, Size> i_realPhysicalPaperSizeList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<int, Size> element in i_realPhysicalPaperSizeList)
            {
                if (!i_cachePhysicalPaperSizeList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // Size inequality compares width and height.
                if (i_cachePhysicalPaperSizeList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// とじ位置の候補の比較
        /// </summary>
        /// <param name="i_cacheBindingLocationAlternativeList">キャッシュ用紙向きリスト</param>
        /// <param name="i_realBindingLocationAlternativeList">デバイス用紙向きリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyBindingLocationAlternative(
            SortedList<short, List<uint>> i_cacheBindingLocationAlternativeList,
            SortedList<short, List<uint>> i_realBindingLocationAlternativeList)
        {
            // An empty real table gives true.
            bool result = true;

            // Each real orientation must exist in the cache.
            foreach (KeyValuePair<short, List<uint>> element in i_realBindingLocationAlternativeList)
            {
                if (!i_cacheBindingLocationAlternativeList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                List<uint> cachedBindingLocationAlternativeList = i_cacheBindingLocationAlternativeList[element.Key];

                // Real candidates must be a subset of the cached ones: real [1, 2] against cached
                // [1, 2, 3] gives true, and real [4] gives false.
                foreach (uint value in element.Value)
                {
                    if (!cachedBindingLocationAlternativeList.Contains(value))
                    {
                        result = false;
                        break;
                    }
                }
                // Carries the inner loop's break out of the outer loop.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// ステープル位置候補の比較
        /// </summary>
        /// <param name="i_cacheStaplePositionList">キャッシュステープル位置リスト</param>
        /// <param name="i_realStaplePositionList">デバイスステープル位置リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyStaplePositionAlternative(
            SortedList<CDtStaplePositionCondition, List<uint>> i_cacheStaplePositionList,
            SortedList<CDtStaplePositionCondition, List<uint>> i_realStaplePositionList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtStaplePositionCondition, List<uint>> element in i_realStaplePositionList)
            {
                if (!i_cacheStaplePositionList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                List<uint> cachedStaplePositionList = i_cacheStaplePositionList[element.Key];

                // Every real position must appear in the cached list for the same key.
                foreach (uint value in element.Value)
                {
                    if (!cachedStaplePositionList.Contains(value))
                    {
                        result = false;
                        break;
                    }
                }
                // Leaves the outer loop once an inner mismatch is found.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 穴あけの候補の比較
        /// </summary>
        /// <param name="i_cacheHolePunchList">キャッシュ穴あけ候補リスト</param>
        /// <param name="i_realHolePunchList">デバイス穴あけ候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyHolePunchAlternative(
            SortedList<CDtHolePunchCondition, List<uint>> i_cacheHolePunchList,
            SortedList<CDtHolePunchCondition, List<uint>> i_realHolePunchList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtHolePunchCondition, List<uint>> element in i_realHolePunchList)
            {
                if (!i_cacheHolePunchList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                List<uint> cachedHolePunchList = i_cacheHolePunchList[element.Key];

                // Each real candidate must be in the cached candidates.
                foreach (uint value in element.Value)
                {
                    if (!cachedHolePunchList.Contains(value))
                    {
                        result = false;
                        break;
                    }
                }
                // Stops at the first difference.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// パンチ穴数の比較
        /// </summary>
        /// <param name="i_cacheHolePunchNumberList">キャッシュ穴あけ数リスト</param>
        /// <param name="i_realHolePunchNumberList">デバイス穴あけ数リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyHolePunchNumber(
            SortedList<CDtHolePunchCondition, uint> i_cacheHolePunchNumberList,
            SortedList<CDtHolePunchCondition, uint> i_realHolePunchNumberList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtHolePunchCondition, uint> element in i_realHolePunchNumberList)
            {
                if (!i_cacheHolePunchNumberList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // The counts must be equal; 2 against 3 gives false.
                if (i_cacheHolePunchNumberList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 用紙サイズを設定したフォールディング候補の比較
        /// </summary>
        /// <param name="i_cacheFoldingAlternativeList">キャッシュ用紙サイズを設定したフォールディング候補リスト</param>
        /// <param name="i_realFoldingAlternativeList">デバイス用紙サイズを設定したフォールディング候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyFoldingAlternativeForPaperSize(
            SortedList<int, List<uint>> i_cacheFoldingAlternativeList,
            SortedList<int, List<uint>> i_realFoldingAlternativeList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<int, List<uint>> element in i_realFoldingAlternativeList)
            {
                if (!i_cacheFoldingAlternativeList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                List<uint> cachedFoldingAlternativeList = i_cacheFoldingAlternativeList[element.Key];

                // Each real fold value must be in the cached list for that size.
                foreach (uint value in element.Value)
                {
                    if (!cachedFoldingAlternativeList.Contains(value))
                    {
                        result = false;
                        break;
                    }
                }
                // Stops after an inner mismatch.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// フォールディング-穴あけ条件の比較
        /// </summary>
        /// <param name="i_cacheFoldingHolePunchList">キャッシュフォールディング穴あけ候補リスト</param>
        /// <param name="i_realFoldingHolePunchList">デバイスフォールディング穴あけ候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyFoldingHolePunchConditionAlternative(
            SortedList<CDtFoldingHolePunchCondition, bool> i_cacheFoldingHolePunchList,
            SortedList<CDtFoldingHolePunchCondition, bool> i_realFoldingHolePunchList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtFoldingHolePunchCondition, bool> element in i_realFoldingHolePunchList)
            {
                if (!i_cacheFoldingHolePunchList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // The flags must be equal for each real key.
                if (i_cacheFoldingHolePunchList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// フォールディング-ステープル位置条件の比較
        /// </summary>
        /// <param name="i_cacheFoldingStaplePosList">キャッシュフォールディングステープル位置リスト</param>
        /// <param name="i_realFoldingStaplePosList">デバイスフォールディングステープル位置リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyFoldingStaplePosConditionAlternative(
            SortedList<CDtFoldingStaplePosCondition, bool> i_cacheFoldingStaplePosList,
            SortedList<CDtFoldingStaplePosCondition, bool> i_realFoldingStaplePosList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtFoldingStaplePosCondition, bool> element in i_realFoldingStaplePosList)
            {
                if (!i_cacheFoldingStaplePosList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // The flags must match per key.
                if (i_cacheFoldingStaplePosList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Ｚ折り-混合紙の比較
        /// </summary>
        /// <param name="i_cacheZFoldMixedPaperList">キャッシュＺ折り-混在紙候補リスト</param>
        /// <param name="i_realZFoldMixedPaperList">デバイスＺ折り-混在紙候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyZFoldMixedPaperConditionAlternative(
            SortedList<CDtZFoldMixedPaperCondition, bool> i_cacheZFoldMixedPaperList,
            SortedList<CDtZFoldMixedPaperCondition, bool> i_realZFoldMixedPaperList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtZFoldMixedPaperCondition, bool> element in i_realZFoldMixedPaperList)
            {
                if (!i_cacheZFoldMixedPaperList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // Each real flag must equal the cached flag.
                if (i_cacheZFoldMixedPaperList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// フォールド実行パターンの候補の比較
        /// </summary>
        /// <param name="i_cacheFoldPatternList">キャッシュフォールド実行パターン候補リスト</param>
        /// <param name="i_realFoldPatternList">デバイスフォールド実行パターン候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyFoldPatternAlternative(
            SortedList<CDtFoldPatternCondition, List<uint>> i_cacheFoldPatternList,
            SortedList<CDtFoldPatternCondition, List<uint>> i_realFoldPatternList)
        {
            // An empty real table gives true.
            bool result = true;

            foreach (KeyValuePair<CDtFoldPatternCondition, List<uint>> element in i_realFoldPatternList)
            {
                if (!i_cacheFoldPatternList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                List<uint> cachedFoldPatternList = i_cacheFoldPatternList[element.Key];

                // Each real pattern must be in the cached list for the same key.
                foreach (uint value in element.Value)
                {
                    if (!cachedFoldPatternList.Contains(value))
                    {
                        result = false;
                        break;
                    }
                }
                // Ends the outer loop after an inner mismatch.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 仕分け先を設定するために必要なフィニッシャの条件データリストの比較
        /// </summary>
        /// <param name="i_cacheOutputOffsetList">キャッシュ仕分け先を設定するために必要なフィニッシャの条件データリスト</param>
        /// <param name="i_realOutputOffsetList">デバイス仕分け先を設定するために必要なフィニッシャの条件データリスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputOffset(
            Dictionary<CDtOutputOffsetCondition, bool> i_cacheOutputOffsetList,
            Dictionary<CDtOutputOffsetCondition, bool> i_realOutputOffsetList)
        {
            // An empty real dictionary gives true.
            bool result = true;

            foreach (KeyValuePair<CDtOutputOffsetCondition, bool> element in i_realOutputOffsetList)
            {
                // Dictionary lookup uses CDtOutputOffsetCondition's Equals and GetHashCode.
                if (!i_cacheOutputOffsetList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                if (i_cacheOutputOffsetList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// ローテート・なしの比較
        /// </summary>
        /// <param name="i_cacheOutputRotateList">キャッシュ出力ローテート可否結果リスト</param>
        /// <param name="i_realOutputRotateList">デバイス出力ローテート可否結果リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputRotate(
            Dictionary<CDtOutputRotateCondition, bool> i_cacheOutputRotateList,
            Dictionary<CDtOutputRotateCondition, bool> i_realOutputRotateList)
        {
            // An empty real dictionary gives true.
            bool result = true;

            foreach (KeyValuePair<CDtOutputRotateCondition, bool> element in i_realOutputRotateList)
            {
                if (!i_cacheOutputRotateList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                // The rotation flags must match.
                if (i_cacheOutputRotateList[element.Key] != element.Value)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 排出先候補の比較
        /// </summary>
        /// <param name="i_cacheOutputBinList">キャッシュ出力先候補リスト</param>
        /// <param name="i_realOutputBinList">デバイス出力先候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyOutputBinAlternative(
            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> i_cacheOutputBinList,
            Dictionary<CDtOutputBinConditionBase, Dictionary<uint, string>> i_realOutputBinList)
        {
            // An empty real dictionary gives true.
            bool result = true;

            foreach (KeyValuePair<CDtOutputBinConditionBase, Dictionary<uint, string>> element in i_realOutputBinList)
            {
                if (!i_cacheOutputBinList.ContainsKey(element.Key))
                {
                    result = false;
                    break;
                }

                Dictionary<uint, string> cachedOutputList = i_cacheOutputBinList[element.Key];

                // Each real bin under the condition must exist in the cached bins with the same
                // name.
                foreach (KeyValuePair<uint, string> value in element.Value)
                {
                    if (!cachedOutputList.ContainsKey(value.Key))
                    {
                        result = false;
                        break;
                    }

                    // Ordinal string comparison of the bin names.
                    if (cachedOutputList[value.Key] != value.Value)
                    {
                        result = false;
                        break;
                    }
                }

                // Breaks the outer loop after a bin mismatch.
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// ブックレットの場合のとじる位置の候補の比較
        /// </summary>
        /// <param name="i_cacheBookletBindingLocationList">キャッシュブックレット用綴じ位置候補リスト</param>
        /// <param name="i_realBookletBindingLocationList">デバイスブックレット用綴じ位置候補リスト</param>
        /// <returns>比較結果(キャッシュと保持が異なる場合:異なる、それ以外:等しい)</returns>
        private static bool verifyBookletBindingLocationAlternative(
            List<uint> i_cacheBookletBindingLocationList,
            List<uint> i_realBookletBindingLocationList)
        {
            // An empty cached list gives true.
            bool result = true;

            // Every cached location must appear in the real list.
            foreach (uint element in i_cacheBookletBindingLocationList)
            {
                if (!i_realBookletBindingLocationList.Contains(element))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 物理用紙サイズDeviceCapabilitiesから用紙IDを取得
        /// </summary>
        /// <param name="i_cacheCapabilities">出力設定中のデバイスケイパビリティ</param>
        /// <returns>用紙IDリスト</returns>
        private static ReadOnlyCollection<DT_PAPERSIZE> getOutputPaperAlternative(CDtDeviceCapabilities i_cacheCapabilities)
        {
            // Always replaced below; the method never returns null.
            ReadOnlyCollection<DT_PAPERSIZE> returnValue = null;
            // Collects every qualifying paper in OutputPaperInfo's key order.
            List<DT_PAPERSIZE> papersSizeList = new List<DT_PAPERSIZE>();
            // A single instance, refilled on every iteration before it is added.
            DT_PAPERSIZE papersSize = new DT_PAPERSIZE();

            // Indexed by position, because the key at each index is needed to read the entry.
            for (int index = 0; index < i_cacheCapabilities.OutputPaperInfo.Count; index++)
            {
                // Skips the entry keyed 256 and any paper wider than it is tall, so only papers
                // with a width no greater than their height are offered to GetFixedPaperSizeID.
                if (i_cacheCapabilities.OutputPaperInfo.Keys[index] != 256 &&
                    i_cacheCapabilities.OutputPaperInfo[i_cacheCapabilities.OutputPaperInfo.Keys[index]].paperWidth <=
                    i_cacheCapabilities.OutputPaperInfo[i_cacheCapabilities.OutputPaperInfo.Keys[index]].paperHeight)
                {
                    papersSize.PaperSizeID = i_cacheCapabilities.OutputPaperInfo.Keys[index];

                    double temporaryWidth = Convert.ToDouble(i_cacheCapabilities.OutputPaperInfo[papersSize.PaperSizeID].paperWidth);
                    double temporaryHeight = Convert.ToDouble(i_cacheCapabilities.OutputPaperInfo[papersSize.PaperSizeID].paperHeight);

                    // The stored value is divided by 10 before CIwUnitConverter.MmToPt; for
                    // example, a stored width of 2100 becomes 210 before conversion.
                    papersSize.Width = CIwUnitConverter.MmToPt(temporaryWidth / 10);
                    papersSize.Height = CIwUnitConverter.MmToPt(temporaryHeight / 10);
                    // The paper name is copied along with the ID and the converted dimensions.
                    papersSize.Name = i_cacheCapabilities.OutputPaperInfo[papersSize.PaperSizeID].paperName;
                    
                    papersSizeList.Add(papersSize);
                }
            }

            // Wrapped read-only so GetFixedPaperSizeID cannot change the list.
            returnValue = new ReadOnlyCollection<DT_PAPERSIZE>(papersSizeList);
            return returnValue;
        }

        #endregion // ケイパビリティ比較メソッド
        
        #endregion // メソッド
        #region 内部定義クラス・構造体・列挙型

        /// <summary>
        /// 検証時の共通引数クラス
        /// </summary>
        private class CDtVerifyDeviceCahceCheckCommonArgs
        {
            #region publicプロパティ

            /// <summary>
            /// プリンタ名
            /// </summary>
            public String PrinterName { get; private set; }

            /// <summary>
            /// ドライバ名
            /// </summary>
            public String DriverName { get; private set;}

            /// <summary>
            /// ポート名
            /// </summary>
            public String PortName { get; private set; }

            /// <summary>
            /// キャッシュしているデバイスケイパビリティ
            /// </summary>
            public CDtDeviceCapabilities CacheCapabilities { get; private set; }

            /// <summary>
            /// データ化するデバイスケイパビリティ
            /// </summary>
            public CDtDeviceCapabilities RealDeviceCapabilities { get; private set; }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            private CDtVerifyDeviceCahceCheckCommonArgs()
            { 
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtVerifyDeviceCahceCheckCommonArgs(
                string i_printerName,
                string i_driverName,
                string i_portName,
                CDtDeviceCapabilities i_cacheCapabilities,
                CDtDeviceCapabilities i_realDeviceCapabilities)
            {
                // Every property is set once here and has a private setter, so the arguments stay
                // fixed for the whole comparison.
                this.PrinterName = i_printerName;
                this.DriverName = i_driverName;
                this.PortName = i_portName;
                // The cache side, read as stored by the comparers.
                this.CacheCapabilities = i_cacheCapabilities;
                // The fresh model that the comparers fetch into before comparing.
                this.RealDeviceCapabilities = i_realDeviceCapabilities;
            }

            #endregion

        }

        /// <summary>
        /// ケイパビリティ比較のデリゲート定義
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <returns>結果</returns>
        private delegate bool verifyDeviceCapabilityDelegate(CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs);

        /// <summary>
        /// ケイパビリティ比較（条件有り）のデリゲート定義
        /// </summary>
        /// <param name="i_verifyDeviceCahceCheckArgs">検証用共通引数</param>
        /// <param name="i_condition">出力設定</param>
        /// <returns>結果</returns>
        private delegate bool verifyDeviceCapabilityUsingConditionDelegate(CDtVerifyDeviceCahceCheckCommonArgs i_verifyDeviceCahceCheckArgs, IDictionary<DtAttribute, object> i_condition);
        #endregion // 内部定義クラス・構造体・列挙型
    }
}
