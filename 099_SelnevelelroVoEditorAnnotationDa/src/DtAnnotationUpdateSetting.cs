/*
 * Bit-flag sets that mark which settings an update carries, so several can be combined with | and
 * tested with HasFlag or &.
 */
using System;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    [Flags]
    public enum DtUpdateDateSettingsFlags
    {
        /// <summary>
        /// None is zero, meaning no setting is marked.
        /// </summary>
        None = 0,
        IsFixedTime = 1 << 0,
        Date = 1 << 1,
        Time = 1 << 2,
        DateFormat = 1 << 3,
        AmPmDesignator = 1 << 4,
        Calendar = 1 << 5,
        Culture = 1 << 6,
    }

    [Flags]
    public enum DtUpdateTextStampSettingsFlags
    {
        None = 0,
        /// <summary>
        /// Bits 0 to 6 match the date-settings flags at the same positions. Bits 7 to 13 add stamp
        /// colour, box and padding settings.
        /// </summary>
        IsFixedTime = 1 << 0,
        Date = 1 << 1,
        Time = 1 << 2,
        DateFormat = 1 << 3,
        AmPmDesignator = 1 << 4,
        Calendar = 1 << 5,
        Culture = 1 << 6,
        BaseColor = 1 << 7,
        BoxType = 1 << 8,
        Transparency = 1 << 9,
        BoxWidth = 1 << 10,
        BoxHeight = 1 << 11,
        PaddingLeftRight = 1 << 12,
        PaddingTopBottom = 1 << 13,
    }

    [Flags]
    public enum DtUpdateTextStampBlockSettingsFlags
    {
        None = 0,
        IsUse = 1 << 0,
        Text = 1 << 1,
        FontName = 1 << 2,
        FontSize = 1 << 3,
        FontColor = 1 << 4,
        IsBold = 1 << 5,
        IsItalic = 1 << 6,
        IsUnderline = 1 << 7,
        IsStrikethrough = 1 << 8,
        TextAlignment = 1 << 9,
        LineSpacing = 1 << 10,
        /// <summary>
        /// All is bits 0 to 10 together, value 2047. A flag added later must also be added here to
        /// be included.
        /// </summary>
        All = IsUse | Text | FontName | FontSize | FontColor | IsBold | IsItalic | IsUnderline | IsStrikethrough | TextAlignment | LineSpacing,
    }
}
