/*
 * Reconciles the paper size attribute of document and chapter print settings with what the current
 * device and the other print attributes allow. Each public override is a hook of the base round
 * command. One rounds a document size that is not among its alternatives, one re-picks a size
 * after another attribute changes, two adjust a chapter's own size, and one decides whether a
 * chapter may carry its own size at all. After another document attribute changes, candidates are
 * tried in a fixed order: the current size (only after a folding change), the device size nearest
 * the first page, the default size, and then the first device output size that passes the check
 * for the changed attribute. If none passes, an exception is thrown. Private helpers hold the
 * per-attribute checks for punch, staple, folding, print style and Z-fold mixed paper, all queried
 * against CurrentDevice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Rounding command for the paper size attribute. It keeps no fields of its own and reads its
    /// context (CurrentDevice, PrintMode, DefaultSettings, FirstPageSize, CustomPaperMode,
    /// ConflictMode) from members inherited from CDtRoundCommand.
    /// </summary>
    internal class CDtPaperSizeRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// Binds this command to DtAttribute.PaperSize, so the base class routes paper size
        /// rounding here.
        /// </summary>
        protected override DtAttribute AttributeID { get { return DtAttribute.PaperSize; } }
        /// <summary>
        /// All context arrives through the parameter object handed to the base constructor; nothing
        /// else is initialised here.
        /// </summary>
        public CDtPaperSizeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
            // Do Nothing
        }
        /// <summary>
        /// Rounds the document paper size when it is not one of the document's paper size
        /// alternatives, or when its stored width and height disagree with the device's entry for
        /// that ID. The settings object is modified in place and passed by ref to match the base
        /// signature.
        /// </summary>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // The alternatives depend on the device, the print mode and the current settings,
                // so they are computed fresh on each call rather than cached.
                IList<CDtAlternativeItem> paperSizeAlternative = i_documentAlternative.GetPaperSizeAlternative(CurrentDevice, PrintMode, io_documentPrintSettings);

                // These casts unbox directly, so the document settings must hold non-null int
                // values for PaperSize, PaperWidth and PaperHeight, or the cast throws.
                int paperSize = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                int paperWidth = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperWidth);
                int paperHeight = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperHeight);

                // Rounding is assumed necessary until the loop proves the current ID is both
                // listed and consistent; an ID missing from the alternatives leaves this true.
                bool isRound = true;

                foreach (CDtAlternativeItem item in paperSizeAlternative)
                {
                    // Only the first alternative whose ID equals the current paper size is
                    // examined, because the break after this block ends the loop.
                    if ((int)item.ID == paperSize)
                    {
                        // A listed mixed paper ID is kept as is; mixed IDs are not checked against
                        // device dimensions.
                        bool isMixed = CDtMixedPaperInformation.IsMixedPaper(paperSize);
                        if (isMixed)
                        {
                            isRound = false;
                        }
                        else
                        {
                            // A listed ID of 0 is also kept unchanged without any device lookup.
                            if (paperSize == 0)
                            {
                                isRound = false;
                            }
                            else
                            {
                                // For an ordinary listed ID, the device's entry for that ID is
                                // fetched so its dimensions can be compared with the stored ones.
                                DT_PAPERSIZE? matchingPaperSize = CurrentDevice.GetMatchingPaperSize(paperSize);
                                if (matchingPaperSize != null)
                                {
                                    // The size is kept only when both dimensions match exactly. If
                                    // the device has no entry for the ID, or either dimension
                                    // differs, isRound stays true and the size is re-derived
                                    // below.
                                    if ((matchingPaperSize.Value.Width == paperWidth) && (matchingPaperSize.Value.Height == paperHeight))
                                    {
                                        isRound = false;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }

                if (isRound)
                {
                    DT_PAPERSIZE? matchingUserPaperSize = null;
                    // A nonzero ID with no stored dimensions (width and height both 0) cannot be
                    // matched by size, so the dimensions are first taken from the device entry for
                    // that ID.
                    if (paperSize != 0
                        && paperWidth == 0 && paperHeight == 0)
                    {
                        // User-defined paper IDs are skipped here; their dimensions are not filled
                        // in from the device and the size lookup below uses the stored values.
                        bool isUserPaperSize = CDtPaperUtility.IsUserPaperSize(paperSize);
                        if (!isUserPaperSize)
                        {
                            // When this lookup succeeds, its result is reused directly as the
                            // matched size, so the ID written back is that entry's PaperSizeID.
                            matchingUserPaperSize = CurrentDevice.GetMatchingPaperSize(paperSize);
                            if (matchingUserPaperSize != null)
                            {
                                paperWidth = matchingUserPaperSize.Value.Width;
                                paperHeight = matchingUserPaperSize.Value.Height;
                            }
                        }
                    }

                    DT_PAPERSIZE? currentPaperSize;
                    if (matchingUserPaperSize != null)
                    {
                        currentPaperSize = matchingUserPaperSize;
                    }
                    else
                    {
                        // Otherwise the device is searched by dimensions. For example, an ID not
                        // in the alternatives with stored width 0 and height 0 and no device entry
                        // ends up searching for Size(0, 0).
                        currentPaperSize = CurrentDevice.GetMatchingPaperSize(new Size(paperWidth, paperHeight));
                    }

                    if (currentPaperSize != null)
                    {
                        // A hit replaces the ID with the device's own ID for that size.
                        paperSize = currentPaperSize.Value.PaperSizeID;
                    }
                    else
                    {
                        // With no device match, the default paper size is tried, but only if the
                        // device offers it as an output paper size.
                        paperSize = (int)DefaultSettings.PaperSize;
                        ReadOnlyCollection<DT_PAPERSIZE> outputPaperSizeAlternative = CurrentDevice.GetOutputPaperAlternative();
                        bool existPaperSize = false;
                        // Linear scan of the device's output paper list; the first entry with the
                        // default ID is enough.
                        foreach (DT_PAPERSIZE outputPaperSize in outputPaperSizeAlternative)
                        {
                            if (outputPaperSize.PaperSizeID == paperSize)
                            {
                                existPaperSize = true;
                                break;
                            }
                        }
                        if (!existPaperSize)
                        {
                            // When the default is not an output size either, the document size is
                            // set to 0, the same value the alternatives check above leaves alone.
                            paperSize = 0;
                        }
                    }

                    // Written only on the rounding path; documents whose size passed the checks
                    // above are left untouched.
                    io_documentPrintSettings.SetValue(DtAttribute.PaperSize, paperSize);
                }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Validates a chapter's own paper size against the device when the document side allows
        /// chapter sizes. A matching size is normalised to the device ID, and a missing one is
        /// replaced by the default in output-print mode or removed otherwise.
        /// </summary>
        public override void RoundChapterValueByNonDeviceCapability(CDtAttributeAlternativeChapter i_chapterAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                bool isRequireRound = true;

                // 文書に用紙設定が存在しなければ、丸めは不要と判断する。
                if (isRequireRound)
                {
                    // Chapter paper sizes are only meaningful when the document's own paper
                    // setting is valid; otherwise the chapter settings are left as they are.
                    isRequireRound = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (isRequireRound)
                {
                    // 構成紙が有効であるかチェックする。

                    bool existValidComponent = false;

                    if (!existValidComponent)
                    {
                        // An explicitly stored chapter PaperSize counts as a component to check.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                        {
                            existValidComponent = true;
                        }
                    }

                    if (!existValidComponent)
                    {
                        // 用紙サイズが 0 以外であるかチェックする
                        int coverSheetPaperSize = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                        if (coverSheetPaperSize != 0)
                        {
                            existValidComponent = true;
                        }
                    }

                    if (existValidComponent)
                    {
                        // 章データに設定されている用紙が使用可能であるかチェックする。
                        int coverSheetPaperSize = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                        // Despite its name, this variable holds the chapter's paper width. Width
                        // and height default to 0 when absent, because unboxing a null value with
                        // a direct int cast would throw.
                        int paperSize = (io_chapterPrintSettings.GetValue(DtAttribute.PaperWidth) != null) ? (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperWidth) : 0;
                        int paperHeight = (io_chapterPrintSettings.GetValue(DtAttribute.PaperHeight) != null) ? (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperHeight) : 0;

                        // A chapter size of 0 is left as is; only nonzero IDs are validated
                        // against the device.
                        if (coverSheetPaperSize != 0)
                        {
                            // With no stored dimensions, a standard (non-user) ID gets its width
                            // and height from the device entry, so the match below can compare
                            // real sizes.
                            if (paperSize == 0
                                && paperHeight == 0)
                            {
                                bool isUserPaperSize = CDtPaperUtility.IsUserPaperSize(coverSheetPaperSize);
                                if (!isUserPaperSize)
                                {
                                    DT_PAPERSIZE? matchingUserPaperSize = CurrentDevice.GetMatchingPaperSize(coverSheetPaperSize);
                                    if (matchingUserPaperSize != null)
                                    {
                                        paperSize = matchingUserPaperSize.Value.Width;
                                        paperHeight = matchingUserPaperSize.Value.Height;
                                    }
                                }
                            }

                            // The utility is passed the ID by ref and may replace it with the
                            // device's matching ID. The returned flag tells whether any device
                            // size matched.
                            bool isHit = CDtConflictUtility.TryGetMatchingPaperSize(CurrentDevice, ref coverSheetPaperSize, paperSize, paperHeight);
                            if (!isHit)
                            {
                                // In output-print mode the chapter must still name a printable
                                // size, so the default is written. Other conflict modes simply
                                // drop the chapter's own paper size.
                                if (this.ConflictMode == DtConflictMode.OutputPrint)
                                {
                                    io_chapterPrintSettings.SetValue(DtAttribute.PaperSize, (int)DefaultSettings.PaperSize);
                                }
                                else
                                {
                                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                                }   
                            }
                            else
                            {
                                // On a hit, the possibly normalised ID from the utility is stored
                                // back into the chapter.
                                io_chapterPrintSettings.SetValue(DtAttribute.PaperSize, coverSheetPaperSize);
                            }
                        }
                    }
                }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Picks a new document paper size after another attribute changed, trying successively
        /// weaker candidates. The first candidate that succeeds is written; if all fail, an
        /// InvalidOperationException is thrown and the settings are not changed.
        /// </summary>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // int.MinValue marks "no size chosen yet". Each step below runs only while
                // isSucceed is still false, which makes the order of the steps the priority.
                int roundPaperSize = int.MinValue;
                bool isSucceed = false;

                if (!isSucceed)
                {
                    // 用紙サイズの依存関係で用紙サイズの丸めが必要か判定する。
                    bool result = this.isRoundPageSize(i_changedAttribute, io_documentPrintSettings);
                    if (!result)
                    {
                        isSucceed = true;
                        roundPaperSize = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    }
                }

                if (!isSucceed)
                {
                    // 優先紙パラメータの用紙サイズを設定する
                    int firstPaperSize = int.MinValue;
                    // Second choice is the device size nearest the first page size, accepted only
                    // if it also satisfies the changed attribute.
                    bool isSucceedRoundFirstPaperSize = this.tryRoundFirstPageSize(i_changedAttribute, io_documentPrintSettings, out firstPaperSize);
                    if (isSucceedRoundFirstPaperSize)
                    {
                        isSucceed = true;
                        roundPaperSize = firstPaperSize;
                    }
                }

                if (!isSucceed)
                {
                    // 規定値の用紙サイズを設定する
                    int defaultPaperSize = int.MinValue;
                    // Third choice is the default paper size (or its Z-fold mixed form), under the
                    // same attribute check.
                    bool isSucceedRoundDefaultPaperSize = this.tryRoundDefaultPaperSize(i_changedAttribute, io_documentPrintSettings, out defaultPaperSize);
                    if (isSucceedRoundDefaultPaperSize)
                    {
                        isSucceed = true;
                        roundPaperSize = defaultPaperSize;
                    }
                }

                if (!isSucceed)
                {
                    // 用紙サイズ候補から設定可能なサイズを設定する
                    int alternativePaperSize = int.MinValue;
                    // Last choice is the first device output paper size that passes the attribute
                    // check.
                    bool isSucceedRoundAvailablePaperSize = this.tryRoundAvailablePaperSize(i_changedAttribute, io_documentPrintSettings, out alternativePaperSize);
                    if (isSucceedRoundAvailablePaperSize)
                    {
                        isSucceed = true;
                        roundPaperSize = alternativePaperSize;
                    }
                }

                if (isSucceed)
                {
                    // Rewriting an unchanged value is harmless on the first path, so a single
                    // write covers all four outcomes.
                    io_documentPrintSettings.SetValue(DtAttribute.PaperSize, roundPaperSize);
                }
                else
                {
                    // Reaching this branch means no candidate satisfied the changed attribute; the
                    // message reports that rounding the paper size failed.
                    string message = "用紙サイズの設定値丸めに失敗しました。";
                    InvalidOperationException exception = new InvalidOperationException(message);
                    throw exception;
                }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Drops or normalises a chapter's own paper size after a document attribute changed. It
        /// does nothing when the chapter has no PaperSize of its own, and the action depends on
        /// which document attribute changed.
        /// </summary>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                {
                    // After a paper source change, a chapter that has its own size but no source
                    // of its own loses its size.
                    if (DtAttribute.PaperSource == i_changedAttribute.AttributeID)
                    {
                        if (!io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSource))
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                        }
                    }
                    else if (DtAttribute.InsertedSheet == i_changedAttribute.AttributeID)
                    {
                        // After an inserted-sheet change, the chapter's size must support single
                        // front insertion on the device; an ID of 0 is treated as unusable without
                        // asking the device.
                        int coverSheetPaperSize = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                        bool available = false;
                        // 0 の場合は使用不可とする
                        if (0 != coverSheetPaperSize)
                        {
                            available = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SingleFrontInsertion, coverSheetPaperSize);
                        }
                        if (!available)
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                        }
                    }
                    else
                    {
                        // その他の場合です。
                        int documentPaperSize = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                        // For any other change, the document's paper size decides the rule: with
                        // mixed paper, the chapter may keep only a size that is one of its
                        // components.
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(documentPaperSize);

                        if (isMixedPaper)
                        {
                            // isChapterPaperInComponentMixedPaper throws for non-mixed IDs, so it
                            // is only reached inside this mixed branch.
                            bool existInComponent = isChapterPaperInComponentMixedPaper(documentPaperSize, io_chapterPrintSettings);
                            if (!existInComponent)
                            {
                                io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                            }
                        }
                        else
                        {
                            // 用紙サイズ以外の変更では、章の用紙サイズを削除
                            if (DtAttribute.PaperSize != i_changedAttribute.AttributeID)
                            {
                                io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                            }
                            else
                            {
                                // 混載でない場合、以下のいずれかに該当すると章の用紙サイズを削除する。
                                // 1. 印刷方法がオート以外
                                // 2. とじ方法が無し以外
                                // 3. パンチ方法が無し以外
                                // 4. 折り方法が無し以外
                                // 5. その他の後処理設定がオン
                                DtPrintStyle documentPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                                DtStaple documentStaple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                                DtHolePunch documentHolePunch = (DtHolePunch)i_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                                DtFolding documentFolding = (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                                bool documentMusubiFiller = (bool)i_documentPrintSettings.GetValue(DtAttribute.FrontCover);
                                bool documentInCenterFolding = (bool)i_documentPrintSettings.GetValue(DtAttribute.InsertedSheet);
                                bool documentTabPaper = (bool)i_documentPrintSettings.GetValue(DtAttribute.TabPaper);
                                bool documentInCenterGuideFolding = (bool)i_documentPrintSettings.GetValue(DtAttribute.BackCover);

                                // Any non-one-sided print style, any staple, punch or fold, or any
                                // of the four flags being on makes a chapter-specific size
                                // unusable, so it is removed.
                                if (documentPrintStyle != DtPrintStyle.OneSide
                                || documentStaple != DtStaple.Off
                                || documentHolePunch != DtHolePunch.Off
                                || documentFolding != DtFolding.Off
                                || documentMusubiFiller
                                || documentInCenterFolding
                                || documentTabPaper
                                || documentInCenterGuideFolding
                                )
                                {
                                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                                }
                                else
                                {
                                    // With all finishing off, a nonzero chapter size is re-matched
                                    // against the device using its stored dimensions. A chapter
                                    // size of 0 is left in place.
                                    int chapterCoverSheetPaperSize = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                                    if (chapterCoverSheetPaperSize != 0)
                                    {
                                        int chapterCoverSheetPaperWidth = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperWidth);
                                        int chapterCoverSheetPaperHeight = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperHeight);

                                        // A miss removes the chapter's size; a hit stores the
                                        // possibly normalised ID returned by ref.
                                        if (!CDtConflictUtility.TryGetMatchingPaperSize(CurrentDevice, ref chapterCoverSheetPaperSize, chapterCoverSheetPaperWidth, chapterCoverSheetPaperHeight))
                                        {
                                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSize);
                                        }
                                        else
                                        {
                                            io_chapterPrintSettings.SetValue(DtAttribute.PaperSize, chapterCoverSheetPaperSize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Always assigns the chapter a paper size: the device size nearest the first page when one
        /// exists, otherwise the default. The changed attribute and the alternatives are not
        /// consulted.
        /// </summary>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // 0 doubles as "no match yet", so a device entry whose ID is 0 is also replaced by
                // the default below.
                int paperSize = 0;
                if (this.FirstPageSize != null)
                {
                    Size size = FirstPageSize.Value;
                    // Landscape sizes are turned to portrait before the lookup. For example, a
                    // first page of 297 by 210 is looked up as 210 by 297.
                    if (FirstPageSize.Value.Height < FirstPageSize.Value.Width)
                    {
                        size.Height = FirstPageSize.Value.Width;
                        size.Width = FirstPageSize.Value.Height;
                    }
                    // CustomPaperMode is passed through, so the device decides whether custom
                    // sizes may be returned as the nearest match.
                    DT_PAPERSIZE? currentPaperSize = CurrentDevice.GetNearestPaperSize(size, this.CustomPaperMode);
                    if (currentPaperSize != null)
                    {
                        paperSize = currentPaperSize.Value.PaperSizeID;
                    }
                }

                if (paperSize == 0)
                {
                    // The default is used when there is no first page size, no nearest device
                    // size, or a nearest size with ID 0.
                    paperSize = (int)DefaultSettings.PaperSize;
                }

                io_chapterPrintSettings.SetValue(DtAttribute.PaperSize, paperSize);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Returns whether a chapter may hold its own paper size. The document's paper setting must
        /// be valid, and in application mode a non-mixed document must use one-sided printing with
        /// all finishing off.
        /// </summary>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool result = true;
            try
            {
                // 文書に用紙設定が存在しなければ、章の用紙設定は無効と判断する。
                if (result)
                {
                    // An invalid document paper setting makes every chapter paper setting invalid,
                    // and the remaining checks are skipped.
                    result = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }
                // 文書印刷で混載でない場合、以下のいずれかに該当すると章の用紙設定は無効と判断する。
                // 1. 印刷方法がオート以外
                // 2. とじ方法が無し以外
                // 3. パンチ方法が無し以外
                // 4. 折り方法が無し以外
                // 5. その他の後処理設定がオン

                if (result)
                {
                    // The finishing restrictions apply only in application mode; in other print
                    // modes a valid document setting is sufficient.
                    if (PrintMode == DtPrintMode.ApplicationMode)
                    {
                        int documentPaperSize = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                        bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(documentPaperSize);

                        // With mixed document paper, chapters may keep their own sizes regardless
                        // of print style or finishing.
                        if (!isMixedPaper)
                        {
                            // The else-if chain stops at the first setting that disqualifies the
                            // chapter; the order does not change the result, only how many values
                            // are read.
                            if ((DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.OneSide)
                            {
                                result = false;
                            }
                            else if ((DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple) != DtStaple.Off)
                            {
                                result = false;
                            }
                            else if ((DtHolePunch)i_documentPrintSettings.GetValue(DtAttribute.HolePunch) != DtHolePunch.Off)
                            {
                                result = false;
                            }
                            else if ((DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding) != DtFolding.Off)
                            {
                                result = false;
                            }
                            else if (Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.FrontCover), System.Globalization.CultureInfo.InvariantCulture))
                            {
                                result = false;
                            }
                            else if (Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.InsertedSheet), System.Globalization.CultureInfo.InvariantCulture))
                            {
                                result = false;
                            }
                            else if (Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.TabPaper), System.Globalization.CultureInfo.InvariantCulture))
                            {
                                result = false;
                            }
                            else if (Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.BackCover), System.Globalization.CultureInfo.InvariantCulture))
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// 用紙サイズを丸める必要があるかどうか
        /// </summary>
        /// <param name="i_changedAttribute"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private bool isRoundPageSize(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings)
        {
            // Returns true when the document paper size must be rounded. Only a folding change can
            // return false, and only when the current paper size supports the document's folding;
            // any other changed attribute always requires rounding.
            bool result = false;
            try
            {
                bool isDone = false;

                // The current ID is read before the switch; a null or non-int PaperSize makes this
                // cast throw.
                int paperSize = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                switch (i_changedAttribute.AttributeID)
                {
                    case DtAttribute.Folding:
                        {
                            // isAvailableFolding returns false for paper size 0 and for folding
                            // values it does not handle, which means rounding is requested in
                            // those cases.
                            isDone = this.isAvailableFolding(paperSize, i_documentPrintSettings);
                        }
                        break;
                }

                if (!isDone)
                {
                    result = true;
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 優先紙パラメータの用紙サイズを元に、丸めた用紙サイズを返す。
        /// </summary>
        /// <param name="i_changedAttribute"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <param name="o_paperSize"></param>
        /// <returns></returns>
        private bool tryRoundFirstPageSize(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, out int o_paperSize)
        {
            // Tries the device size nearest the first page size and reports it in o_paperSize only
            // if it satisfies the changed attribute. o_paperSize is int.MinValue whenever false is
            // returned.
            bool result = false;
            o_paperSize = int.MinValue;
            try
            {
                bool isDone = false;

                // Without a first page size there is no candidate, so the method returns false.
                if (this.FirstPageSize != null)
                {
                    // The helper turns the size to portrait first, so landscape and portrait first
                    // pages lead to the same device lookup.
                    DT_PAPERSIZE? paperSize = this.getNearestPaperSize(this.FirstPageSize.Value);
                    // A missing result or an ID of 0 is rejected, so 0 is never reported as a
                    // rounded size.
                    if (paperSize != null
                        && paperSize != null
                        && paperSize.Value.PaperSizeID != 0)
                    {
                        // Normally the nearest ID itself; the Z-fold branch below may replace it
                        // with a mixed paper ID.
                        int roundPaperSize = paperSize.Value.PaperSizeID;
                        switch (i_changedAttribute.AttributeID)
                        {
                            case DtAttribute.HolePunch:
                                {
                                    // Punch is validated against this candidate using the
                                    // document's current orientation, binding location, staple and
                                    // margin.
                                    isDone = this.isAvailableHolePunch(paperSize.Value.PaperSizeID, i_documentPrintSettings);
                                }
                                break;
                            case DtAttribute.Staple:
                                {
                                    isDone = this.isAvailableStaple(paperSize.Value.PaperSizeID, i_documentPrintSettings);
                                }
                                break;
                            case DtAttribute.PrintStyle:
                                {
                                    // In application mode the ordinary print style check is used.
                                    // In other modes, the device itself decides whether the print
                                    // style would be forced to change on this paper.
                                    if (DtPrintMode.ApplicationMode == this.PrintMode)
                                    {
                                        isDone = this.isAvailablePrintStyle(paperSize.Value.PaperSizeID, i_documentPrintSettings);
                                    }
                                    else
                                    {
                                        // 本章のみの場合特殊な処理が必要なのでデバイスデータのクローンを使用する。
                                        DtPaperOrient documentPaperDirection = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                        DtPrintStyle documentCurrentPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                                        DtBindingLocation documentBindingPosition = (DtBindingLocation)i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                        // The check runs on a clone, so ResetDevMode and
                                        // CheckPrintStyleChanged do not alter the state of
                                        // CurrentDevice; the clone is disposed right after use.
                                        CDtDevice deviceDataClone = this.CurrentDevice.Clone();
                                        deviceDataClone.ResetDevMode();
                                        DtPrintStyle currentPrintStyle = deviceDataClone.CheckPrintStyleChanged(paperSize.Value.PaperSizeID, documentCurrentPrintStyle, documentPaperDirection, documentBindingPosition);
                                        // The candidate is accepted only if the device keeps the
                                        // document's print style unchanged for it.
                                        isDone = (documentCurrentPrintStyle == currentPrintStyle);
                                        deviceDataClone.Dispose();
                                    }
                                }
                                break;
                            case DtAttribute.TabPaper:
                                {
                                    // Tab paper acceptance is decided by the tab data manager from
                                    // the paper ID alone.
                                    isDone = CDtTabDataManager.IsAvailableTabPaper(paperSize.Value.PaperSizeID);
                                }
                                break;
                            case DtAttribute.Folding:
                                {
                                    // The new folding value is taken from the changed attribute
                                    // itself, not from the document settings.
                                    switch ((DtFolding)i_changedAttribute.Value)
                                    {
                                        case DtFolding.ZFold:
                                        {
                                            int mixedPaperID = int.MaxValue;
                                            DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                            // For Z-fold, the candidate must convert to a mixed
                                            // paper ID that supports Z-fold in the document's
                                            // orientation. That mixed ID, not the plain size,
                                            // becomes the result.
                                            if (tryParseMixedPaperIDWithZFold(paperSize.Value.PaperSizeID, paperOrient, out mixedPaperID))
                                            {
                                                roundPaperSize = mixedPaperID;
                                                isDone = true;
                                            }
                                            break;
                                        }
                                        case DtFolding.TwoFold:
                                        case DtFolding.CFold:
                                        case DtFolding.OuterThreeFold:
                                        case DtFolding.FourFold:
                                            // These four folds are checked through
                                            // isAvailableFolding, which reads the folding value
                                            // stored in the document settings. Folding values not
                                            // listed here leave isDone false, so the candidate is
                                            // rejected.
                                            isDone = this.isAvailableFolding(paperSize.Value.PaperSizeID, i_documentPrintSettings);
                                            break;
                                    }
                                }
                                break;
                            case DtAttribute.InsertedSheet:
                                {
                                    // An inserted sheet needs single front insertion support for
                                    // the candidate size.
                                    isDone = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SingleFrontInsertion, paperSize.Value.PaperSizeID);
                                }
                                break;
                            default:
                                {
                                    // Attributes without a specific rule accept the nearest size
                                    // as it is.
                                    isDone = true;
                                }
                                break;
                        }

                        // The output is written only on success, so callers can rely on
                        // int.MinValue meaning no candidate was found.
                        if (isDone)
                        {
                            o_paperSize = roundPaperSize;
                            result = true;
                        }
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// デフォルト値の用紙サイズを元に、丸めた用紙サイズを返す。
        /// </summary>
        /// <param name="i_changedAttribute"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <param name="o_paperSize"></param>
        /// <returns></returns>
        private bool tryRoundDefaultPaperSize(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, out int o_paperSize)
        {
            // Tests the default paper size against the changed attribute in the same way
            // tryRoundFirstPageSize tests the first-page size. The checks differ slightly: tab
            // paper, hole punch and every other attribute are accepted without a check.
            bool result = false;
            o_paperSize = int.MinValue;
            try
            {
                bool isDone = false;

                // currentPaperSize is the ID that gets checked, while roundPaperSize is the ID
                // that gets reported; the two differ only when Z-fold swaps in a mixed paper ID.
                int currentPaperSize = (int)DefaultSettings.PaperSize;
                int roundPaperSize = (int)DefaultSettings.PaperSize;

                switch (i_changedAttribute.AttributeID)
                {
                    case DtAttribute.Folding:
                        {
                            // The folding value comes from the changed attribute, so the check
                            // uses the new folding even if the document settings still hold the
                            // old one.
                            DtFolding currentFolding = (DtFolding)i_changedAttribute.Value;
                            switch (currentFolding)
                            {
                                case DtFolding.ZFold:
                                    {
                                        int mixedPaperID = int.MaxValue;
                                        DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                        // The default size is accepted for Z-fold only through its
                                        // mixed paper form, and only when that mixed paper
                                        // supports Z-fold in the current orientation.
                                        if (tryParseMixedPaperIDWithZFold(currentPaperSize, paperOrient, out mixedPaperID))
                                        {
                                            roundPaperSize = mixedPaperID;
                                            isDone = true;
                                        }
                                        break;
                                    }
                                case DtFolding.TwoFold:
                                case DtFolding.CFold:
                                case DtFolding.OuterThreeFold:
                                case DtFolding.FourFold:
                                    {
                                        // The base class maps the folding value to the device
                                        // capability that is queried for the default size.
                                        DtDeviceCapability capability = CDtRoundCommand.ConvertFoldingToDtDeviceCapabilityFromDtFolding(currentFolding);
                                        isDone = this.CurrentDevice.IsAvailableDeviceCapability(capability, currentPaperSize);
                                    }
                                    break;
                            }
                        }
                        break;
                    case DtAttribute.Staple:
                        {
                            // The staple check reads the staple value from the document settings
                            // and applies it to the default size.
                            isDone = this.isAvailableStaple(currentPaperSize, i_documentPrintSettings);
                        }
                        break;
                    case DtAttribute.InsertedSheet:
                        {
                            isDone = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SingleFrontInsertion, currentPaperSize);
                        }
                        break;
                    case DtAttribute.PrintStyle:
                        {
                            // Here the clone-based check runs in application mode and every other
                            // mode accepts the default, the reverse of the mode branches in
                            // tryRoundFirstPageSize.
                            if (DtPrintMode.ApplicationMode == this.PrintMode)
                            {
                                // 本章のみの場合特殊な処理が必要なのでデバイスデータのクローンを使用する。
                                DtPaperOrient documentPaperDirection = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                DtPrintStyle documentCurrentPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                                DtBindingLocation documentBindingPosition = (DtBindingLocation)i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                // A disposable clone keeps ResetDevMode and CheckPrintStyleChanged
                                // from changing CurrentDevice; the default is accepted when the
                                // device would leave the print style as it is.
                                CDtDevice deviceDataClone = this.CurrentDevice.Clone();
                                deviceDataClone.ResetDevMode();
                                DtPrintStyle currentPrintStyle = deviceDataClone.CheckPrintStyleChanged(currentPaperSize, documentCurrentPrintStyle, documentPaperDirection, documentBindingPosition);
                                isDone = (documentCurrentPrintStyle == currentPrintStyle);
                                deviceDataClone.Dispose();
                            }
                            else
                            {
                                isDone = true;
                            }
                        }
                        break;
                    default:
                        {
                            isDone = true;
                        }
                        break;
                }

                // On failure, o_paperSize keeps int.MinValue and the caller moves on to
                // tryRoundAvailablePaperSize.
                if (isDone)
                {
                    o_paperSize = roundPaperSize;
                    result = true;
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Z折りに対応した混載紙を解析して取得します。
        /// </summary>
        /// <param name="i_paperSizeId">用紙サイズ値</param>
        /// <param name="i_paperOrient">用紙向き</param>
        /// <param name="o_mixedPaperId">Ｚ折り対応の混載紙サイズ値</param>
        /// <returns>mixedPaperIDを取得出来る場合はTrue</returns>
        private bool tryParseMixedPaperIDWithZFold(int i_paperSizeId, DtPaperOrient i_paperOrient, out int o_mixedPaperId)
        {
            // Converts a paper size ID to its mixed paper ID and keeps it only if that mixed paper
            // supports Z-fold in the given orientation. The output is reset to int.MinValue
            // whenever false is returned.
            o_mixedPaperId = int.MinValue;
            bool result = false;
            // TryParseMixedPaperID may already have written o_mixedPaperId, which is why the
            // failure branch below resets it explicitly.
            if (CDtMixedPaperInformation.TryParseMixedPaperID(i_paperSizeId, out o_mixedPaperId))
            {
                // The Z-fold capability is checked against the mixed ID, not against the plain
                // paper size passed in.
                bool isPossible = this.IsFoldAvailableWithPaper(DtDeviceCapability.ZFold, o_mixedPaperId, i_paperOrient);
                if (isPossible)
                {
                    result = true;
                }
                else
                {
                    o_mixedPaperId = int.MinValue;
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 用紙サイズ候補から設定可能なサイズを返す
        /// </summary>
        /// <param name="i_changedAttribute"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <param name="o_paperSize"></param>
        /// <returns></returns>
        private bool tryRoundAvailablePaperSize(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, out int o_paperSize)
        {
            // Scans the device's output paper sizes in device order and reports the first one that
            // satisfies the changed attribute. The result therefore depends on the order in which
            // the device lists its paper sizes.
            bool result = false;
            o_paperSize = int.MinValue;
            try
            {
                bool isDone = false;

                // int.MinValue stays in place when no output size passes a check.
                int roundPaperSize = int.MinValue;

                switch (i_changedAttribute.AttributeID)
                {
                    case DtAttribute.Folding:
                        {
                            DtFolding currentFolding = (DtFolding)i_changedAttribute.Value;
                            switch (currentFolding)
                            {
                                case DtFolding.ZFold:
                                    {
                                        DtPaperOrient currentPaperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);

                                        // For Z-fold, each output size is tested directly with the
                                        // document's orientation, with no conversion to a mixed
                                        // paper ID as in the other two strategies.
                                        ReadOnlyCollection<DT_PAPERSIZE> paperSizeAlternative = this.CurrentDevice.GetOutputPaperAlternative();
                                        foreach (DT_PAPERSIZE paperSize in paperSizeAlternative)
                                        {
                                            bool availablePaperSize = this.IsFoldAvailableWithPaper(DtDeviceCapability.ZFold, paperSize.PaperSizeID, currentPaperOrient);
                                            if (availablePaperSize)
                                            {
                                                roundPaperSize = paperSize.PaperSizeID;
                                                isDone = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                case DtFolding.TwoFold:
                                case DtFolding.CFold:
                                case DtFolding.OuterThreeFold:
                                case DtFolding.FourFold:
                                    {
                                        // The other four folds use the capability mapped from the
                                        // new folding value; folding values not listed leave
                                        // isDone false.
                                        DtDeviceCapability capability = CDtRoundCommand.ConvertFoldingToDtDeviceCapabilityFromDtFolding(currentFolding);

                                        ReadOnlyCollection<DT_PAPERSIZE> paperSizeAlternative = this.CurrentDevice.GetOutputPaperAlternative();
                                        foreach (DT_PAPERSIZE paperSize in paperSizeAlternative)
                                        {
                                            bool availablePaperSize = this.CurrentDevice.IsAvailableDeviceCapability(capability, paperSize.PaperSizeID);
                                            if (availablePaperSize)
                                            {
                                                roundPaperSize = paperSize.PaperSizeID;
                                                isDone = true;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case DtAttribute.Staple:
                        {
                            // isAvailableStaple reads the staple value from the document settings
                            // and returns false for an ID of 0, so an output entry with ID 0 is
                            // never chosen here.
                            ReadOnlyCollection<DT_PAPERSIZE> paperSizeAlternative = this.CurrentDevice.GetOutputPaperAlternative();
                            foreach (DT_PAPERSIZE paperSize in paperSizeAlternative)
                            {
                                bool availablePaperSize = this.isAvailableStaple(paperSize.PaperSizeID, i_documentPrintSettings);
                                if (availablePaperSize)
                                {
                                    roundPaperSize = paperSize.PaperSizeID;
                                    isDone = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case DtAttribute.InsertedSheet:
                        {
                            // The first output size that supports single front insertion is chosen
                            // for an inserted-sheet change.
                            ReadOnlyCollection<DT_PAPERSIZE> paperSizeAlternative = this.CurrentDevice.GetOutputPaperAlternative();
                            foreach (DT_PAPERSIZE paperSize in paperSizeAlternative)
                            {
                                bool available = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SingleFrontInsertion, paperSize.PaperSizeID);
                                if (available)
                                {
                                    roundPaperSize = paperSize.PaperSizeID;
                                    isDone = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case DtAttribute.PrintStyle:
                        {
                            // For a print style change, the first output size allowed by
                            // isAvailablePrintStyle is chosen; a one-sided style accepts the very
                            // first entry.
                            ReadOnlyCollection<DT_PAPERSIZE> paperSizeAlternative = this.CurrentDevice.GetOutputPaperAlternative();
                            foreach (DT_PAPERSIZE paperSize in paperSizeAlternative)
                            {
                                bool available = this.isAvailablePrintStyle(paperSize.PaperSizeID, i_documentPrintSettings);
                                if (available)
                                {
                                    roundPaperSize = paperSize.PaperSizeID;
                                    isDone = true;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        {
                            isDone = true;
                        }
                        break;
                }

                // An empty output list, or one in which no entry passes, returns false, and the
                // caller then throws.
                if (isDone)
                {
                    o_paperSize = roundPaperSize;
                    result = true;
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 最適な用紙サイズを取得
        /// </summary>
        /// <param name="i_paperSize"></param>
        /// <returns></returns>
        private DT_PAPERSIZE? getNearestPaperSize(Size i_paperSize)
        {
            // Finds the device paper size nearest the given size after turning it to portrait. It
            // returns null when the device finds no match.
            DT_PAPERSIZE? result = null;
            try
            {
                Size currentPaperSize = i_paperSize;
                // Width and height are swapped when the size is landscape. For example, 420 by 297
                // becomes 297 by 420, so the device always compares in portrait orientation.
                if (i_paperSize.Height < i_paperSize.Width)
                {
                    currentPaperSize.Width = i_paperSize.Height;
                    currentPaperSize.Height = i_paperSize.Width;
                }
                result = this.CurrentDevice.GetNearestPaperSize(currentPaperSize, this.CustomPaperMode);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 指定した用紙で、指定した設定で、指定したパンチ方法が使用可能かどうか。
        /// </summary>
        /// <param name="i_paperSize"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private bool isAvailableHolePunch(int i_paperSize, IDtPrintSettings i_documentPrintSettings)
        {
            // Reports whether the document's current punch value appears among the punch options
            // the device offers for the given paper size and the document's layout.
            bool result = false;
            try
            {
                // The enum values are unboxed as int, so these four attributes must be stored as
                // int-backed values and must not be null.
                int paperDirection = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                int bindingDirection = (int)i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                int bindingType = (int)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                int bindingMargin = (int)i_documentPrintSettings.GetValue(DtAttribute.BindingMarginWidth);

                // A binding margin of 0 is passed to the device as 1, so the device is never
                // queried with a zero margin.
                if (bindingMargin == 0)
                {
                    bindingMargin = 1;
                }

                ReadOnlyCollection<DT_HOLEPUNCH> holePunchAlternative = this.CurrentDevice.GetHolePunchAlternative(i_paperSize, paperDirection, bindingDirection, bindingType, bindingMargin);
                int currentHolePunch = (int)i_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                // The punch is available only if its ID appears in the returned list; an empty
                // list means unavailable.
                foreach (DT_HOLEPUNCH punch in holePunchAlternative)
                {
                    if (currentHolePunch == (int)punch.HolePunchID)
                    {
                        result = true;
                        break;
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 指定した用紙で、指定した設定で、指定した製本印刷方法が使用可能かどうか。
        /// </summary>
        /// <param name="i_paperSize"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private bool isAvailablePrintStyle(int i_paperSize, IDtPrintSettings i_documentPrintSettings)
        {
            // Reports whether the document's print style can be used with the given paper size.
            // Print styles other than the three handled here leave the result false.
            bool result = false;
            try
            {
                DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                // One-sided printing needs no device capability, so it is accepted for every paper
                // size, including 0.
                if (printStyle == DtPrintStyle.OneSide)
                {
                    result = true;
                }
                else if (printStyle == DtPrintStyle.BothSides)
                {
                    result = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TwoSidedPrint, i_paperSize);
                }
                else if (printStyle == DtPrintStyle.Booklet)
                {
                    // Booklet printing needs the booklet capability and is also refused on paper
                    // the utility classes as long, even when the capability is present.
                    result = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.BookletPrint, i_paperSize);

                    if (result)
                    {
                        if (CDtConflictUtility.IsLongPaperSize(this.CurrentDevice, i_paperSize))
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 現在の用紙サイズで指定した折り方式が可能かどうか
        /// </summary>
        /// <param name="i_paperSize"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private bool isAvailableFolding(int i_paperSize, IDtPrintSettings i_documentPrintSettings)
        {
            // Reports whether the folding stored in the document settings is possible on the given
            // paper. It returns false for paper size 0 and for folding values not handled here.
            bool result = false;
            try
            {
                DtFolding documentFolding = (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                if (i_paperSize == 0)
                {
                    result = false;
                }
                else
                {
                    switch (documentFolding)
                    {
                        // Z-fold is checked with the document's paper orientation and is allowed
                        // on mixed paper IDs.
                        case DtFolding.ZFold:
                            DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                            result = this.IsFoldAvailableWithPaper(DtDeviceCapability.ZFold, i_paperSize, paperOrient);
                            break;
                        case DtFolding.TwoFold:
                        case DtFolding.CFold:
                        case DtFolding.OuterThreeFold:
                        case DtFolding.FourFold:
                            // The other four folds are never allowed on mixed paper, whatever the
                            // device reports.
                            if (CDtMixedPaperInformation.IsMixedPaper(i_paperSize))
                            {
                                result = false;
                            }
                            else
                            {
                                // For ordinary paper, the folding value is mapped to its device
                                // capability and checked for this paper size.
                                DtDeviceCapability capability = CDtRoundCommand.ConvertFoldingToDtDeviceCapabilityFromDtFolding(documentFolding);
                                result = this.CurrentDevice.IsAvailableDeviceCapability(capability, i_paperSize);
                            }
                            break;
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 指定した用紙で指定したとじ方方法が使用可能かどうか
        /// </summary>
        /// <param name="i_paperSize"></param>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private bool isAvailableStaple(int i_paperSize, IDtPrintSettings i_documentPrintSettings)
        {
            // Reports whether the document's staple setting can be applied to the given paper.
            // Paper size 0 always fails.
            bool result = false;
            try
            {
                DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                if (i_paperSize == 0)
                {
                    result = false;
                }
                else
                {
                    switch (staple)
                    {
                        // Both saddle variants are checked against the single saddle-stitch
                        // capability.
                        case DtStaple.SaddleUp:
                            result = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SaddleStitch, i_paperSize);
                            break;
                        case DtStaple.SaddleDown:
                            result = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.SaddleStitch, i_paperSize);
                            break;
                        // Every other staple value, whatever it is, is checked against the plain
                        // staple capability.
                        default:
                            result = this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.Staple, i_paperSize);
                            break;
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// 章用紙が混載構成紙に含まれているかどうか
        /// </summary>
        /// <param name="i_mixedPaperSize"></param>
        /// <param name="i_chapterPrintSettings"></param>
        /// <returns></returns>
        private bool isChapterPaperInComponentMixedPaper(int i_mixedPaperSize, IDtPrintSettings i_chapterPrintSettings)
        {
            // Reports whether the chapter's own paper size equals either the small or the large
            // component of the given mixed paper. It throws ArgumentException when the ID passed
            // in is not mixed paper.
            bool result = false;
            try
            {
                // Callers must pass a mixed paper ID;
                // RoundChapterValueByDocuemntAttributeModification only calls this method after
                // IsMixedPaper has returned true.
                if (!CDtMixedPaperInformation.IsMixedPaper(i_mixedPaperSize))
                {
                    throw new ArgumentException("指定用紙は混載用紙ではありません。", i_mixedPaperSize.ToString(CultureInfo.InvariantCulture));
                }

                // A chapter without its own PaperSize attribute is reported as not belonging to
                // the mixed paper.
                bool isUserDefinedPaperSize = i_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize);
                if (isUserDefinedPaperSize)
                {
                    int chapterCoverSheetPaperSize = (int)i_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                    // The small component is compared first; the large one is looked up only if
                    // the small one differs.
                    int frontComponentPaperSize = CDtConflictUtility.GetFixedPaperSizeID(this.CurrentDevice, i_mixedPaperSize, DtComponentMixedPaper.SmallPaper);
                    result = true;
                    if (chapterCoverSheetPaperSize != frontComponentPaperSize)
                    {
                        frontComponentPaperSize = CDtConflictUtility.GetFixedPaperSizeID(this.CurrentDevice, i_mixedPaperSize, DtComponentMixedPaper.LargePaper);
                        if (chapterCoverSheetPaperSize != frontComponentPaperSize)
                        {
                            // False only when the chapter size differs from both components; a
                            // match with either one keeps the result true.
                            result = false;
                        }
                    }
                }
            }
            finally
            {
            }
            return result;
        }
    }
}
