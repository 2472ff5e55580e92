// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine's state blocks (IW_PATH_STATE, IW_CHAR_STATE,
// IW_TEXT_STATE, IW_IMAGE_STATE, IW_DATE, IW_DQUAD, ...) as the wrappers lay them out in unmanaged memory, read and
// written at their byte offsets, and the number conversions the engine uses (16.16 fixed point, colors, PDF dates).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    /// <summary>Fixed point (16.16), color and PDF value conversions.</summary>
    internal static class CNplValue
    {
        internal const int FIXED_ONE = 65536;

        internal static double ToDouble(int i_fixed)
        {
            return i_fixed / (double)FIXED_ONE;
        }

        internal static int ToFixed(double i_value)
        {
            return (int)Math.Round(i_value * FIXED_ONE);
        }

        /// <summary>A number of a PDF array or dictionary entry, 0 when it is missing or not a number.</summary>
        internal static double Number(PdfItem i_item)
        {
            PdfReference reference = i_item as PdfReference;
            if (reference != null)
            {
                i_item = reference.Value;
            }
            PdfInteger integer = i_item as PdfInteger;
            if (integer != null)
            {
                return integer.Value;
            }
            PdfReal real = i_item as PdfReal;
            if (real != null)
            {
                return real.Value;
            }
            PdfLongInteger longInteger = i_item as PdfLongInteger;
            if (longInteger != null)
            {
                return longInteger.Value;
            }
            return 0;
        }

        /// <summary>The numbers of a PDF array, in fixed point.</summary>
        internal static int[] FixedArray(PdfArray i_array)
        {
            if (i_array == null)
            {
                return new int[0];
            }
            int[] values = new int[i_array.Elements.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ToFixed(Number(i_array.Elements[i]));
            }
            return values;
        }

        /// <summary>A PDF array of the given fixed point numbers.</summary>
        internal static PdfArray ArrayOfFixed(PdfDocument i_document, IList<int> i_values)
        {
            PdfArray array = new PdfArray(i_document);
            foreach (int value in i_values)
            {
                array.Elements.Add(new PdfReal(Math.Round(ToDouble(value), 4)));
            }
            return array;
        }

        /// <summary>A PDF DeviceRGB color array of a 0xRRGGBB color.</summary>
        internal static PdfArray ColorArray(PdfDocument i_document, uint i_color)
        {
            PdfArray array = new PdfArray(i_document);
            array.Elements.Add(new PdfReal(Math.Round(((i_color >> 16) & 0xFF) / 255.0, 4)));
            array.Elements.Add(new PdfReal(Math.Round(((i_color >> 8) & 0xFF) / 255.0, 4)));
            array.Elements.Add(new PdfReal(Math.Round((i_color & 0xFF) / 255.0, 4)));
            return array;
        }

        /// <summary>The 0xRRGGBB color of a PDF color array (gray, RGB or CMYK); 0 (black) when it is missing.</summary>
        internal static uint ColorOf(PdfArray i_array)
        {
            if (i_array == null || i_array.Elements.Count == 0)
            {
                return 0;
            }
            double r, g, b;
            int count = i_array.Elements.Count;
            if (count == 1)
            {
                r = g = b = Number(i_array.Elements[0]);
            }
            else if (count == 4)
            {
                double k = Number(i_array.Elements[3]);
                r = (1 - Number(i_array.Elements[0])) * (1 - k);
                g = (1 - Number(i_array.Elements[1])) * (1 - k);
                b = (1 - Number(i_array.Elements[2])) * (1 - k);
            }
            else
            {
                r = Number(i_array.Elements[0]);
                g = Number(i_array.Elements[1]);
                b = Number(i_array.Elements[2]);
            }
            return ((uint)Math.Round(Clamp(r) * 255) << 16) | ((uint)Math.Round(Clamp(g) * 255) << 8) | (uint)Math.Round(Clamp(b) * 255);
        }

        /// <summary>The color operands "r g b" of a 0xRRGGBB color for a content stream.</summary>
        internal static string ColorOperands(uint i_color)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.####} {1:0.####} {2:0.####}",
                ((i_color >> 16) & 0xFF) / 255.0, ((i_color >> 8) & 0xFF) / 255.0, (i_color & 0xFF) / 255.0);
        }

        /// <summary>A number for a content stream.</summary>
        internal static string Operand(double i_value)
        {
            return Math.Round(i_value, 4).ToString("0.####", CultureInfo.InvariantCulture);
        }

        private static double Clamp(double i_value)
        {
            return i_value < 0 ? 0 : (i_value > 1 ? 1 : i_value);
        }

        /// <summary>A normalized PDF rectangle of two corners.</summary>
        internal static PdfRectangle Rectangle(double i_x1, double i_y1, double i_x2, double i_y2)
        {
            return new PdfRectangle(new PdfSharp.Drawing.XPoint(Math.Min(i_x1, i_x2), Math.Min(i_y1, i_y2)),
                new PdfSharp.Drawing.XPoint(Math.Max(i_x1, i_x2), Math.Max(i_y1, i_y2)));
        }

        /// <summary>The PDF date string ("D:YYYYMMDDHHmmSS+HH'mm'") of a local time.</summary>
        internal static string PdfDate(DateTime i_time)
        {
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(i_time);
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            offset = offset.Duration();
            return string.Format(CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1}{2:00}'{3:00}'",
                i_time, sign, offset.Hours, offset.Minutes);
        }
    }

    /// <summary>A date as the engine hands it over (IW_DATE, 32 bytes).</summary>
    internal sealed class CNplDate
    {
        // Unmanaged copies of the GMT relationship strings; the block's pointer at 16 points at one of them.
        private static readonly IntPtr s_plus = Marshal.StringToHGlobalUni("+");
        private static readonly IntPtr s_minus = Marshal.StringToHGlobalUni("-");
        private static readonly IntPtr s_utc = Marshal.StringToHGlobalUni("Z");

        internal short Year, Month, Day, Hour, Minute, Second, OffsetHour, OffsetMinute;
        internal string Relationship;

        /// <summary>Parses a PDF date string ("D:YYYYMMDDHHmmSSOHH'mm'", trailing parts optional); null when invalid.</summary>
        internal static CNplDate Parse(string i_pdfDate)
        {
            if (string.IsNullOrEmpty(i_pdfDate))
            {
                return null;
            }
            string text = i_pdfDate.StartsWith("D:", StringComparison.Ordinal) ? i_pdfDate.Substring(2) : i_pdfDate;
            if (text.Length < 4)
            {
                return null;
            }
            CNplDate date = new CNplDate();
            date.Month = 1;
            date.Day = 1;
            int[] lengths = { 4, 2, 2, 2, 2, 2 };
            short[] parts = new short[6];
            int position = 0;
            for (int i = 0; i < lengths.Length && position + lengths[i] <= text.Length && char.IsDigit(text[position]); i++)
            {
                short value;
                if (!short.TryParse(text.Substring(position, lengths[i]), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                {
                    return null;
                }
                parts[i] = value;
                position += lengths[i];
            }
            date.Year = parts[0];
            date.Month = parts[1] == 0 ? (short)1 : parts[1];
            date.Day = parts[2] == 0 ? (short)1 : parts[2];
            date.Hour = parts[3];
            date.Minute = parts[4];
            date.Second = parts[5];
            if (position < text.Length)
            {
                char relationship = text[position];
                if (relationship == '+' || relationship == '-' || relationship == 'Z')
                {
                    date.Relationship = relationship.ToString();
                    string rest = text.Substring(position + 1).Replace("'", string.Empty);
                    short offset;
                    if (rest.Length >= 2 && short.TryParse(rest.Substring(0, 2), NumberStyles.None, CultureInfo.InvariantCulture, out offset))
                    {
                        date.OffsetHour = offset;
                    }
                    if (rest.Length >= 4 && short.TryParse(rest.Substring(2, 2), NumberStyles.None, CultureInfo.InvariantCulture, out offset))
                    {
                        date.OffsetMinute = offset;
                    }
                }
            }
            return date;
        }

        /// <summary>The PDF date string of this date.</summary>
        internal string ToPdfDate()
        {
            string text = string.Format(CultureInfo.InvariantCulture, "D:{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}",
                Year, Month, Day, Hour, Minute, Second);
            if (Relationship == "Z")
            {
                text += "Z";
            }
            else if (Relationship == "+" || Relationship == "-")
            {
                text += string.Format(CultureInfo.InvariantCulture, "{0}{1:00}'{2:00}'", Relationship, OffsetHour, OffsetMinute);
            }
            return text;
        }

        internal static unsafe CNplDate Read(byte* i_block)
        {
            CNplDate date = new CNplDate();
            date.Year = *(short*)(i_block + 0);
            date.Month = *(short*)(i_block + 2);
            date.Day = *(short*)(i_block + 4);
            date.Hour = *(short*)(i_block + 6);
            date.Minute = *(short*)(i_block + 8);
            date.Second = *(short*)(i_block + 10);
            date.Relationship = Marshal.PtrToStringUni(*(IntPtr*)(i_block + 16));
            date.OffsetHour = *(short*)(i_block + 24);
            date.OffsetMinute = *(short*)(i_block + 26);
            return date;
        }

        internal unsafe void Write(byte* o_block)
        {
            CNplBlock.Clear(o_block, 32);
            *(short*)(o_block + 0) = Year;
            *(short*)(o_block + 2) = Month;
            *(short*)(o_block + 4) = Day;
            *(short*)(o_block + 6) = Hour;
            *(short*)(o_block + 8) = Minute;
            *(short*)(o_block + 10) = Second;
            *(IntPtr*)(o_block + 16) = Relationship == "+" ? s_plus : (Relationship == "-" ? s_minus : (Relationship == "Z" ? s_utc : IntPtr.Zero));
            *(short*)(o_block + 24) = OffsetHour;
            *(short*)(o_block + 26) = OffsetMinute;
        }
    }

    /// <summary>Drawing state of a path (IW_PATH_STATE, 48 bytes); Valid holds IwValidPathStateFlag bits.</summary>
    internal sealed class CNplPathState
    {
        internal const uint ROTATE = 0x01, TRANSPARENCY = 0x02, DRAWING_MODE = 0x04, FILL_COLOR = 0x08, LINE_COLOR = 0x10,
            LINE_STYLE = 0x20, LINE_WIDTH = 0x40, LINE_CAP = 0x80, LINE_JOIN = 0x100;

        /// <summary>IwDrawingMode bits.</summary>
        internal const uint MODE_STROKE = 1, MODE_FILL = 2, MODE_EOFILL = 4;

        internal uint Valid;
        internal int Rotate;
        internal int BlendMode;
        internal int TransFill = CNplValue.FIXED_ONE;
        internal int TransStroke = CNplValue.FIXED_ONE;
        internal uint DrawingMode = MODE_STROKE;
        internal uint FillColor = 0xFFFFFF;
        internal uint LineColor;
        internal int LineStyle;
        internal int LineWidth = CNplValue.FIXED_ONE;
        internal int LineCap;
        internal int LineJoin;

        internal CNplPathState Clone()
        {
            return (CNplPathState)MemberwiseClone();
        }

        internal static unsafe CNplPathState Read(byte* i_block)
        {
            CNplPathState state = new CNplPathState();
            state.Valid = *(uint*)(i_block + 0);
            state.Rotate = *(int*)(i_block + 4);
            state.BlendMode = *(int*)(i_block + 8);
            state.TransFill = *(int*)(i_block + 12);
            state.TransStroke = *(int*)(i_block + 16);
            state.DrawingMode = *(uint*)(i_block + 20);
            state.FillColor = *(uint*)(i_block + 24);
            state.LineColor = *(uint*)(i_block + 28);
            state.LineStyle = *(int*)(i_block + 32);
            state.LineWidth = *(int*)(i_block + 36);
            state.LineCap = *(int*)(i_block + 40);
            state.LineJoin = *(int*)(i_block + 44);
            return state;
        }

        internal unsafe void Write(byte* o_block)
        {
            CNplBlock.Clear(o_block, 48);
            *(uint*)(o_block + 0) = Valid;
            *(int*)(o_block + 4) = Rotate;
            *(int*)(o_block + 8) = BlendMode;
            *(int*)(o_block + 12) = TransFill;
            *(int*)(o_block + 16) = TransStroke;
            *(uint*)(o_block + 20) = DrawingMode;
            *(uint*)(o_block + 24) = FillColor;
            *(uint*)(o_block + 28) = LineColor;
            *(int*)(o_block + 32) = LineStyle;
            *(int*)(o_block + 36) = LineWidth;
            *(int*)(o_block + 40) = LineCap;
            *(int*)(o_block + 44) = LineJoin;
        }

        /// <summary>Takes over the members that another state marks valid.</summary>
        internal void Merge(CNplPathState i_state)
        {
            uint valid = i_state.Valid;
            if ((valid & ROTATE) != 0) Rotate = i_state.Rotate;
            if ((valid & TRANSPARENCY) != 0)
            {
                BlendMode = i_state.BlendMode;
                TransFill = i_state.TransFill;
                TransStroke = i_state.TransStroke;
            }
            if ((valid & DRAWING_MODE) != 0) DrawingMode = i_state.DrawingMode;
            if ((valid & FILL_COLOR) != 0) FillColor = i_state.FillColor;
            if ((valid & LINE_COLOR) != 0) LineColor = i_state.LineColor;
            if ((valid & LINE_STYLE) != 0) LineStyle = i_state.LineStyle;
            if ((valid & LINE_WIDTH) != 0) LineWidth = i_state.LineWidth;
            if ((valid & LINE_CAP) != 0) LineCap = i_state.LineCap;
            if ((valid & LINE_JOIN) != 0) LineJoin = i_state.LineJoin;
            Valid |= valid;
        }

        /// <summary>The dash array (in line widths) of an IwLineStyle; empty for a solid line.</summary>
        internal static double[] DashPattern(int i_lineStyle)
        {
            switch (i_lineStyle)
            {
                case 1: return new double[] { 1, 1 };
                case 2: return new double[] { 2, 2 };
                case 3: return new double[] { 3, 3 };
                case 4: return new double[] { 6, 3 };
                case 5: return new double[] { 6, 2, 1, 2 };
                case 6: return new double[] { 8, 2, 2, 2 };
                case 7: return new double[] { 10, 3, 1, 3 };
                case 8: return new double[] { 12, 3, 3, 3 };
                case 9: return new double[] { 6, 2, 1, 2, 1, 2 };
                default: return new double[0];
            }
        }
    }

    /// <summary>State of a run of characters (IW_CHAR_STATE, 156 bytes); Valid holds IwValidCharStateFlag bits.</summary>
    internal sealed class CNplCharState
    {
        internal const uint COLOR = 0x01, SPACING = 0x02, FONT_SIZE = 0x04, FONT_STYLE = 0x08, FONT_NAME = 0x10;

        internal uint Valid;
        internal int StartIndex;
        internal int EndIndex = -1;
        internal uint Color;
        internal int Spacing;
        internal int FontSize = 12 * CNplValue.FIXED_ONE;
        internal int FontStyle;
        internal string FontName = "Helvetica";
        internal int BaselineX, BaselineY;
        internal int Decoration;
        internal int UnderlineWidth;
        internal int UnderlineStartX, UnderlineStartY, UnderlineEndX, UnderlineEndY;
        internal int LineThroughWidth;
        internal int LineThroughStartX, LineThroughStartY, LineThroughEndX, LineThroughEndY;
        internal int HorizontalAlignment;
        internal int VerticalAlignment;
        internal int FontStretch;

        internal CNplCharState Clone()
        {
            return (CNplCharState)MemberwiseClone();
        }

        internal static unsafe CNplCharState Read(byte* i_block)
        {
            CNplCharState state = new CNplCharState();
            state.Valid = *(uint*)(i_block + 0);
            state.StartIndex = *(int*)(i_block + 4);
            state.EndIndex = *(int*)(i_block + 8);
            state.Color = *(uint*)(i_block + 12);
            state.Spacing = *(int*)(i_block + 16);
            state.FontSize = *(int*)(i_block + 20);
            state.FontStyle = *(int*)(i_block + 24);
            state.FontName = new string((char*)(i_block + 28), 0, 32).TrimEnd('\0');
            state.BaselineX = *(int*)(i_block + 92);
            state.BaselineY = *(int*)(i_block + 96);
            state.Decoration = *(int*)(i_block + 100);
            state.UnderlineWidth = *(int*)(i_block + 104);
            state.UnderlineStartX = *(int*)(i_block + 108);
            state.UnderlineStartY = *(int*)(i_block + 112);
            state.UnderlineEndX = *(int*)(i_block + 116);
            state.UnderlineEndY = *(int*)(i_block + 120);
            state.LineThroughWidth = *(int*)(i_block + 124);
            state.LineThroughStartX = *(int*)(i_block + 128);
            state.LineThroughStartY = *(int*)(i_block + 132);
            state.LineThroughEndX = *(int*)(i_block + 136);
            state.LineThroughEndY = *(int*)(i_block + 140);
            state.HorizontalAlignment = *(int*)(i_block + 144);
            state.VerticalAlignment = *(int*)(i_block + 148);
            state.FontStretch = *(int*)(i_block + 152);
            return state;
        }

        internal unsafe void Write(byte* o_block)
        {
            CNplBlock.Clear(o_block, 156);
            *(uint*)(o_block + 0) = Valid;
            *(int*)(o_block + 4) = StartIndex;
            *(int*)(o_block + 8) = EndIndex;
            *(uint*)(o_block + 12) = Color;
            *(int*)(o_block + 16) = Spacing;
            *(int*)(o_block + 20) = FontSize;
            *(int*)(o_block + 24) = FontStyle;
            string name = FontName ?? string.Empty;
            for (int i = 0; i < 31 && i < name.Length; i++)
            {
                ((char*)(o_block + 28))[i] = name[i];
            }
            *(int*)(o_block + 92) = BaselineX;
            *(int*)(o_block + 96) = BaselineY;
            *(int*)(o_block + 100) = Decoration;
            *(int*)(o_block + 104) = UnderlineWidth;
            *(int*)(o_block + 108) = UnderlineStartX;
            *(int*)(o_block + 112) = UnderlineStartY;
            *(int*)(o_block + 116) = UnderlineEndX;
            *(int*)(o_block + 120) = UnderlineEndY;
            *(int*)(o_block + 124) = LineThroughWidth;
            *(int*)(o_block + 128) = LineThroughStartX;
            *(int*)(o_block + 132) = LineThroughStartY;
            *(int*)(o_block + 136) = LineThroughEndX;
            *(int*)(o_block + 140) = LineThroughEndY;
            *(int*)(o_block + 144) = HorizontalAlignment;
            *(int*)(o_block + 148) = VerticalAlignment;
            *(int*)(o_block + 152) = FontStretch;
        }

        /// <summary>Takes over the members that another state marks valid (color, spacing, size, style, name).</summary>
        internal void Merge(CNplCharState i_state)
        {
            uint valid = i_state.Valid;
            if ((valid & COLOR) != 0) Color = i_state.Color;
            if ((valid & SPACING) != 0) Spacing = i_state.Spacing;
            if ((valid & FONT_SIZE) != 0) FontSize = i_state.FontSize;
            if ((valid & FONT_STYLE) != 0) FontStyle = i_state.FontStyle;
            if ((valid & FONT_NAME) != 0 && !string.IsNullOrEmpty(i_state.FontName)) FontName = i_state.FontName;
            Valid |= valid;
        }

        /// <summary>The state of a default appearance string ("/Helv 12 Tf 0 0 1 rg"); defaults where it says nothing.</summary>
        internal static CNplCharState FromDefaultAppearance(string i_da)
        {
            CNplCharState state = new CNplCharState();
            state.Valid = COLOR | FONT_SIZE | FONT_NAME | FONT_STYLE | SPACING;
            if (string.IsNullOrEmpty(i_da))
            {
                return state;
            }
            string[] tokens = i_da.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                double value;
                if (tokens[i] == "Tf" && i >= 2 && double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    state.FontSize = CNplValue.ToFixed(value);
                    state.FontName = tokens[i - 2].TrimStart('/');
                }
                else if (tokens[i] == "Tc" && i >= 1 && double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    state.Spacing = CNplValue.ToFixed(value);
                }
                else if ((tokens[i] == "rg" && i >= 3) || (tokens[i] == "g" && i >= 1))
                {
                    int count = tokens[i] == "rg" ? 3 : 1;
                    double[] c = new double[3];
                    for (int k = 0; k < count; k++)
                    {
                        double.TryParse(tokens[i - count + k], NumberStyles.Float, CultureInfo.InvariantCulture, out c[k]);
                    }
                    if (count == 1)
                    {
                        c[1] = c[2] = c[0];
                    }
                    state.Color = ((uint)Math.Round(c[0] * 255) << 16) | ((uint)Math.Round(c[1] * 255) << 8) | (uint)Math.Round(c[2] * 255);
                }
            }
            return state;
        }

        /// <summary>The default appearance string of this state.</summary>
        internal string ToDefaultAppearance()
        {
            return string.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf {2} Tc {3} rg",
                string.IsNullOrEmpty(FontName) ? "Helv" : FontName.Replace(" ", string.Empty),
                CNplValue.Operand(CNplValue.ToDouble(FontSize)), CNplValue.Operand(CNplValue.ToDouble(Spacing)), CNplValue.ColorOperands(Color));
        }

        /// <summary>Reads an array of char states laid out one after another.</summary>
        internal static unsafe List<CNplCharState> ReadArray(byte* i_block, int i_count)
        {
            List<CNplCharState> states = new List<CNplCharState>();
            for (int i = 0; i < i_count; i++)
            {
                states.Add(Read(i_block + i * 156));
            }
            return states;
        }

        /// <summary>An engine-allocated array of char states (free with FreeHGlobal).</summary>
        internal static unsafe IntPtr WriteArray(IList<CNplCharState> i_states)
        {
            IntPtr block = Marshal.AllocHGlobal(Math.Max(1, i_states.Count) * 156);
            for (int i = 0; i < i_states.Count; i++)
            {
                i_states[i].Write((byte*)block + i * 156);
            }
            return block;
        }
    }

    /// <summary>State of a text object (IW_TEXT_STATE, 32 bytes): rotate/transparency and its char states.</summary>
    internal sealed class CNplTextState
    {
        internal uint Valid;
        internal int Transparency = CNplValue.FIXED_ONE;
        internal int BlendMode;
        internal List<CNplCharState> CharStates = new List<CNplCharState>();

        internal static unsafe CNplTextState Read(byte* i_block)
        {
            CNplTextState state = new CNplTextState();
            state.Valid = *(uint*)(i_block + 0);
            state.Transparency = *(int*)(i_block + 8);
            state.BlendMode = *(int*)(i_block + 12);
            uint count = *(uint*)(i_block + 16);
            byte* charStates = (byte*)(*(IntPtr*)(i_block + 24));
            if (charStates != null)
            {
                state.CharStates = CNplCharState.ReadArray(charStates, (int)count);
            }
            return state;
        }
    }

    /// <summary>Drawing state of an image (IW_IMAGE_STATE, 16 bytes).</summary>
    internal sealed class CNplImageState
    {
        internal uint Valid;
        internal int Rotate;
        internal int BlendMode;
        internal int Transparency = CNplValue.FIXED_ONE;

        internal static unsafe CNplImageState Read(byte* i_block)
        {
            CNplImageState state = new CNplImageState();
            state.Valid = *(uint*)(i_block + 0);
            state.Rotate = *(int*)(i_block + 4);
            state.BlendMode = *(int*)(i_block + 8);
            state.Transparency = *(int*)(i_block + 12);
            return state;
        }
    }

    /// <summary>Plain blocks of unmanaged memory.</summary>
    internal static class CNplBlock
    {
        internal static unsafe void Clear(byte* o_block, int i_size)
        {
            for (int i = 0; i < i_size; i++)
            {
                o_block[i] = 0;
            }
        }
    }
}
