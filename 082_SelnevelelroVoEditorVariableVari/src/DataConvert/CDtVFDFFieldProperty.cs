/*
 * Data holders describing one field: its ID, its attributes and an optional format. CDtAttributes
 * gathers size, color, position, font and margin objects along with plain values for alignment,
 * rotation, line style, spacing and stacking order. Strings start empty, and nothing here checks
 * values.
 */
using Selnevel.elroVo.Editor.Variable.Common;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    internal class CDtVFDFFieldProperty
    {
        internal string FieldID = "";
        /// <summary>
        /// Attributes and Format have no initializers and stay null until assigned.
        /// </summary>
        internal CDtAttributes Attributes;
        internal CDtFormat Format;

    }
    internal class CDtAttributes
    {
        internal string FieldName = "";
        internal bool Transparency;
        internal double FrameWidth;
        internal double RotationAngle;
        internal DtLineTypes LineStyle;
        internal string FieldLogic = "";
        internal int Z_Order = -1;
        internal DtVFDFFieldType FieldType;
        internal string VerticalAlignment = "";
        /// <summary>
        /// HorizontalAlignment uses the WPF TextAlignment enum, while VerticalAlignment and
        /// Alignment are plain strings.
        /// </summary>
        internal TextAlignment HorizontalAlignment;
        internal double LineSpace;
        internal string CharSpace = "";
        internal bool RemoveBlankLine;
        internal string ScriptDirection = "";
        internal string Alignment = "";
        internal string FittingMethod = "";

        /// <summary>
        /// These nested objects have no initializers and stay null until assigned, unlike the
        /// string fields, which start empty.
        /// </summary>
        internal CDtVFDFFieldSize FieldSize;
        internal CDtVFDFColor Color;
        internal CDtVFDFFieldPosition FieldPosition;
        internal CDtVFDFFont Font;
        internal CDtVFDFMargin Margin;

        internal string Directory = "";
    }
    internal class CDtVFDFFieldSize
    {
        internal double Height;
        internal double Width;
    }
    internal class CDtVFDFColor
    {
        internal string FillingColor = "#FFFFFF";
        internal string FrameColor = "#000000";
        internal bool FrameNone;
    }
    internal class CDtVFDFFieldPosition
    {
        internal double X;
        internal double Y;
    }
    internal class CDtVFDFFont
    {
        internal string FontName = "";
        internal double FontSize;
        internal string FontStyle = "";
        internal int FontOrnament;
        internal string FontColor = "000000";
    }
    internal class CDtVFDFMargin
    {
        internal double Top;
        internal double Bottom;
        internal double Left;
        internal double Right;
    }

}
