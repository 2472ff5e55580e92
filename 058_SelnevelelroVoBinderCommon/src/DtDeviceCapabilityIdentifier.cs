using System;

/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// デバイス能力の識別子（属性からデバイス能力を問い合わせる単位）
    /// </summary>
    public enum DtDeviceCapabilityIdentifier
    {
        /// <summary>
        /// AvailableItem
        /// </summary>
        AvailableItem = 0,

        /// <summary>
        /// OutputPaperInfo
        /// </summary>
        OutputPaperInfo = 1,

        /// <summary>
        /// PhysicalPaperSize
        /// </summary>
        PhysicalPaperSize = 2,

        /// <summary>
        /// PrintableArea
        /// </summary>
        PrintableArea = 3,

        /// <summary>
        /// PaperBinInfo
        /// </summary>
        PaperBinInfo = 4,

        /// <summary>
        /// IndexTabPaperBinInfo
        /// </summary>
        IndexTabPaperBinInfo = 5,

        /// <summary>
        /// IndexTabTypeAlternative
        /// </summary>
        IndexTabTypeAlternative = 6,

        /// <summary>
        /// BindingLocationAlternative
        /// </summary>
        BindingLocationAlternative = 7,

        /// <summary>
        /// BookletBindingLocationAlternative
        /// </summary>
        BookletBindingLocationAlternative = 8,

        /// <summary>
        /// StaplePositionAlternative
        /// </summary>
        StaplePositionAlternative = 9,

        /// <summary>
        /// HolePunchAlternative
        /// </summary>
        HolePunchAlternative = 10,

        /// <summary>
        /// HolePunchNumber
        /// </summary>
        HolePunchNumber = 11,

        /// <summary>
        /// FoldingAlternative
        /// </summary>
        FoldingAlternative = 12,

        /// <summary>
        /// FoldingAlternativeForPaperSize
        /// </summary>
        FoldingAlternativeForPaperSize = 13,

        /// <summary>
        /// FoldPatternAlternative
        /// </summary>
        FoldPatternAlternative = 14,

        /// <summary>
        /// FoldingHolePunchConditionAlternative
        /// </summary>
        FoldingHolePunchConditionAlternative = 15,

        /// <summary>
        /// FoldingStaplePosConditionAlternative
        /// </summary>
        FoldingStaplePosConditionAlternative = 16,

        /// <summary>
        /// ZFoldMixedPaperConditionAlternative
        /// </summary>
        ZFoldMixedPaperConditionAlternative = 17,

        /// <summary>
        /// ColorModeAlternative
        /// </summary>
        ColorModeAlternative = 18,

        /// <summary>
        /// TwoToneColorCombinationsAlternative
        /// </summary>
        TwoToneColorCombinationsAlternative = 19,

        /// <summary>
        /// OutputBinAlternative
        /// </summary>
        OutputBinAlternative = 20,

        /// <summary>
        /// OutputMethodAlternative
        /// </summary>
        OutputMethodAlternative = 21,

        /// <summary>
        /// OutputOffset
        /// </summary>
        OutputOffset = 22,

        /// <summary>
        /// OutputRotate
        /// </summary>
        OutputRotate = 23,

        /// <summary>
        /// MaxCopies
        /// </summary>
        MaxCopies = 24,

        /// <summary>
        /// MaxEcoStaple
        /// </summary>
        MaxEcoStaple = 25,

        /// <summary>
        /// MaxMultiBinder
        /// </summary>
        MaxMultiBinder = 26,

        /// <summary>
        /// MaxNumberOfCopiesForOffset
        /// </summary>
        MaxNumberOfCopiesForOffset = 27,

        /// <summary>
        /// MaxPaperWidthHeight
        /// </summary>
        MaxPaperWidthHeight = 28,

        /// <summary>
        /// MinPaperWidthHeight
        /// </summary>
        MinPaperWidthHeight = 29,

        /// <summary>
        /// MaxSaddleFoldNumber
        /// </summary>
        MaxSaddleFoldNumber = 30,

        /// <summary>
        /// MaxSaddleStitchNumber
        /// </summary>
        MaxSaddleStitchNumber = 31,

        /// <summary>
        /// MinBookletMargin
        /// </summary>
        MinBookletMargin = 32,

        /// <summary>
        /// MixedPaper
        /// </summary>
        MixedPaper = 33,

        /// <summary>
        /// SheetInsertDeviceInfo
        /// </summary>
        SheetInsertDeviceInfo = 34,

        /// <summary>
        /// InserterInfo
        /// </summary>
        InserterInfo = 35,

        /// <summary>
        /// InserterPaperInfo
        /// </summary>
        InserterPaperInfo = 36,

        /// <summary>
        /// InserterRestrictions
        /// </summary>
        InserterRestrictions = 37,

        /// <summary>
        /// IsAvailableInsert
        /// </summary>
        IsAvailableInsert = 38,

        /// <summary>
        /// IsAvailableTrustPrint
        /// </summary>
        IsAvailableTrustPrint = 39,

        /// <summary>
        /// IsAvailableTwoToneColor
        /// </summary>
        IsAvailableTwoToneColor = 40,

        /// <summary>
        /// FinishingRestrictMediaInfo
        /// </summary>
        FinishingRestrictMediaInfo = 41
    }
}
