// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the edit objects of a contents editor (ICNPLEditObject and
// ICNPLEditLine, ...Rect, ...RoundRect, ...Ellipse, ...PolyShape, ...Text, ...Image, ...Group, ...Shading,
// ...BatesNumber over it). An edit object keeps its geometry (PDF user space) and drawing state and writes itself
// as content stream operators when its editor updates the page. Types carry the numbers of IwEditObjectType.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DALVINIA
{
    /// <summary>An engine edit object.</summary>
    internal class CNplEditObject : CNplObject
    {
        internal const int TYPE_UNKNOWN = 1, TYPE_LINE = 2, TYPE_RECT = 3, TYPE_ROUNDRECT = 4, TYPE_ELLIPSE = 5, TYPE_POLYSHAPE = 6,
            TYPE_TEXT = 7, TYPE_IMAGE = 8, TYPE_GROUP = 9, TYPE_SHADING = 10, TYPE_BATESNUMBER = 11;

        internal CNplEditObject(int i_type)
        {
            Type = i_type;
            PathState = new CNplPathState();
            Points = new List<double>();
        }

        internal int Type { get; private set; }

        /// <summary>The editor the object is in; null for a copy kept for pasting.</summary>
        internal CNplContentsEditor Editor { get; set; }

        internal CNplPathState PathState { get; set; }

        /// <summary>Geometry, x and y pairs in PDF user space: line ends, rectangle corners, vertices or the text baseline.</summary>
        internal List<double> Points { get; private set; }

        /// <summary>Rotation in degrees (counterclockwise) about the center of the bounds.</summary>
        internal double Rotate { get; set; }

        /// <summary>Clip rectangle (x1, y1, x2, y2), null for none.</summary>
        internal double[] Clip { get; set; }

        #region type-specific state

        internal double RadiusX, RadiusY;
        internal bool Closed;
        internal string Text = string.Empty;
        internal List<CNplCharState> CharStates = new List<CNplCharState>();
        internal bool FontEmbed;
        internal byte[] ImageData;
        internal int ImageFormat;
        internal string ResourceName;
        internal List<CNplEditObject> Children = new List<CNplEditObject>();
        internal bool FormGroup;
        internal string BatesContents;
        internal CNplOptionalContent OptionalContent;
        internal CNplPieceInfo PieceInfo;

        /// <summary>For an imposed page: the page drawn (until its form XObject is in the resources) and its zoom.</summary>
        internal PdfSharp.Pdf.PdfPage ImposedPage;
        internal double ImposeZoom = 1;

        #endregion

        /// <summary>After the document was read back, an imposed page is drawn from the form XObject it was written as.</summary>
        internal void ForgetImposedPage()
        {
            ImposedPage = null;
            foreach (CNplEditObject child in Children)
            {
                child.ForgetImposedPage();
            }
        }

        /// <summary>Takes over the transparency and the char states of a text state.</summary>
        internal static void ApplyTextState(CNplEditObject io_text, CNplTextState i_state)
        {
            if (i_state == null)
            {
                if (io_text.CharStates.Count == 0)
                {
                    CNplCharState whole = new CNplCharState();
                    whole.EndIndex = -1;
                    io_text.CharStates.Add(whole);
                }
                return;
            }
            const uint ROTATE = 0x1, TRANSPARENCY = 0x2, CHAR = 0x4;
            if ((i_state.Valid & TRANSPARENCY) != 0)
            {
                io_text.PathState.TransFill = io_text.PathState.TransStroke = i_state.Transparency;
                io_text.PathState.BlendMode = i_state.BlendMode;
            }
            if ((i_state.Valid & ROTATE) != 0 && i_state.CharStates.Count == 0)
            {
                io_text.Rotate = 0;
            }
            if ((i_state.Valid & CHAR) != 0 || io_text.CharStates.Count == 0)
            {
                List<CNplCharState> states = new List<CNplCharState>();
                foreach (CNplCharState given in i_state.CharStates)
                {
                    CNplCharState full = new CNplCharState();
                    full.Merge(given);
                    full.StartIndex = given.StartIndex;
                    full.EndIndex = given.EndIndex;
                    states.Add(full);
                }
                if (states.Count == 0)
                {
                    CNplCharState whole = new CNplCharState();
                    whole.EndIndex = -1;
                    states.Add(whole);
                }
                io_text.CharStates = states;
            }
        }

        /// <summary>The editor over the children of a group or bates number, made on first use.</summary>
        internal CNplContentsEditor ChildEditor { get; set; }

        /// <summary>Throws NEED_TO_REACQUIRE once the object was taken out of its editor (removed, grouped, undone).</summary>
        internal void RequireInEditor()
        {
            if (Editor == null || !Editor.Contains(this))
            {
                throw CNplError.Fail(CNplError.NEED_TO_REACQUIRE);
            }
        }

        /// <summary>Notes a change to come: the undo manager snapshots the page.</summary>
        internal void WillChange()
        {
            RequireInEditor();
            Editor.WillChange();
        }

        /// <summary>Ends a change: the editor writes the page again unless it updates by hand.</summary>
        internal void Changed()
        {
            Editor.Changed();
        }

        #region geometry

        /// <summary>Bounds before rotation: x1, y1, x2, y2.</summary>
        internal double[] Bounds
        {
            get
            {
                if (Type == TYPE_GROUP || Type == TYPE_BATESNUMBER)
                {
                    return UnionOf(Children);
                }
                if (Type == TYPE_TEXT)
                {
                    double width = 0, height = 0;
                    int[] widths = CharAdvanceWidths();
                    foreach (int w in widths)
                    {
                        width += CNplValue.ToDouble(w);
                    }
                    for (int i = 0; i < Text.Length; i++)
                    {
                        height = Math.Max(height, CNplValue.ToDouble(CharStateAt(i).FontSize));
                    }
                    double x = Points[0], y = Points[1];
                    // The fixed 0.2 and 0.8 shares of the largest font size stand in for the
                    // font's real descent and ascent. The box is therefore the same for every font
                    // at a given size.
                    return new double[] { x, y - height * 0.2, x + width, y + height * 0.8 };
                }
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
                for (int i = 0; i + 1 < Points.Count; i += 2)
                {
                    minX = Math.Min(minX, Points[i]);
                    minY = Math.Min(minY, Points[i + 1]);
                    maxX = Math.Max(maxX, Points[i]);
                    maxY = Math.Max(maxY, Points[i + 1]);
                }
                return Points.Count < 2 ? new double[4] : new double[] { minX, minY, maxX, maxY };
            }
        }

        internal static double[] UnionOf(IList<CNplEditObject> i_objects)
        {
            if (i_objects.Count == 0)
            {
                return new double[4];
            }
            double[] union = null;
            foreach (CNplEditObject child in i_objects)
            {
                double[] box = child.DisplayBox;
                union = union == null ? box : new double[]
                {
                    Math.Min(union[0], box[0]), Math.Min(union[1], box[1]), Math.Max(union[2], box[2]), Math.Max(union[3], box[3])
                };
            }
            return union;
        }

        /// <summary>Corners after rotation: top left, top right, bottom left, bottom right (x, y each).</summary>
        internal double[] Quad(bool i_includeClip)
        {
            double[] b = Bounds;
            if (i_includeClip && Clip != null)
            {
                b = new double[] { Math.Max(b[0], Clip[0]), Math.Max(b[1], Clip[1]), Math.Min(b[2], Clip[2]), Math.Min(b[3], Clip[3]) };
            }
            double[] corners = { b[0], b[3], b[2], b[3], b[0], b[1], b[2], b[1] };
            if (Rotate != 0)
            {
                double cx = (b[0] + b[2]) / 2, cy = (b[1] + b[3]) / 2;
                double rad = Rotate * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
                for (int i = 0; i < 8; i += 2)
                {
                    double dx = corners[i] - cx, dy = corners[i + 1] - cy;
                    corners[i] = cx + dx * cos - dy * sin;
                    corners[i + 1] = cy + dx * sin + dy * cos;
                }
            }
            return corners;
        }

        /// <summary>Axis-aligned box around the rotated object: x1, y1, x2, y2.</summary>
        internal double[] DisplayBox
        {
            get
            {
                double[] q = Quad(false);
                return new double[]
                {
                    Math.Min(Math.Min(q[0], q[2]), Math.Min(q[4], q[6])), Math.Min(Math.Min(q[1], q[3]), Math.Min(q[5], q[7])),
                    Math.Max(Math.Max(q[0], q[2]), Math.Max(q[4], q[6])), Math.Max(Math.Max(q[1], q[3]), Math.Max(q[5], q[7]))
                };
            }
        }

        internal bool IsHit(double i_x, double i_y, double i_margin)
        {
            double[] box = DisplayBox;
            return i_x >= box[0] - i_margin && i_x <= box[2] + i_margin && i_y >= box[1] - i_margin && i_y <= box[3] + i_margin;
        }

        internal void Move(double i_dx, double i_dy)
        {
            for (int i = 0; i + 1 < Points.Count; i += 2)
            {
                Points[i] += i_dx;
                Points[i + 1] += i_dy;
            }
            if (Clip != null)
            {
                Clip = new double[] { Clip[0] + i_dx, Clip[1] + i_dy, Clip[2] + i_dx, Clip[3] + i_dy };
            }
            foreach (CNplEditObject child in Children)
            {
                child.Move(i_dx, i_dy);
            }
        }

        /// <summary>Scales the object about a point.</summary>
        internal void Zoom(double i_x, double i_y, double i_rate)
        {
            if (i_rate <= 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            for (int i = 0; i + 1 < Points.Count; i += 2)
            {
                Points[i] = i_x + (Points[i] - i_x) * i_rate;
                Points[i + 1] = i_y + (Points[i + 1] - i_y) * i_rate;
            }
            RadiusX *= i_rate;
            RadiusY *= i_rate;
            PathState.LineWidth = CNplValue.ToFixed(CNplValue.ToDouble(PathState.LineWidth) * i_rate);
            foreach (CNplCharState state in CharStates)
            {
                state.FontSize = CNplValue.ToFixed(CNplValue.ToDouble(state.FontSize) * i_rate);
            }
            if (Clip != null)
            {
                Clip = new double[] { i_x + (Clip[0] - i_x) * i_rate, i_y + (Clip[1] - i_y) * i_rate, i_x + (Clip[2] - i_x) * i_rate, i_y + (Clip[3] - i_y) * i_rate };
            }
            foreach (CNplEditObject child in Children)
            {
                child.Zoom(i_x, i_y, i_rate);
            }
        }

        #endregion

        #region text

        /// <summary>The state of the character at an index (the run that holds it, else the first run).</summary>
        internal CNplCharState CharStateAt(int i_index)
        {
            if (CharStates.Count == 0)
            {
                CharStates.Add(new CNplCharState());
            }
            foreach (CNplCharState state in CharStates)
            {
                if (i_index >= state.StartIndex && (state.EndIndex < 0 || i_index <= state.EndIndex))
                {
                    return state;
                }
            }
            return CharStates[0];
        }

        /// <summary>Advance width (fixed) of each character: half the font size for narrow characters, the size for wide ones.</summary>
        internal int[] CharAdvanceWidths()
        {
            int[] widths = new int[Text.Length];
            for (int i = 0; i < Text.Length; i++)
            {
                CNplCharState state = CharStateAt(i);
                double size = CNplValue.ToDouble(state.FontSize);
                // Each width here is estimated from the font size alone: half the size for code
                // points below U+2E80 and the full size at or above it, plus the Spacing value. In
                // PDF text rendering, each glyph instead advances by its width from the font's
                // metrics, scaled by the size, plus Tc. Because of this, Bounds and CharBox only
                // approximate where the drawn text falls.
                widths[i] = CNplValue.ToFixed((Text[i] < 0x2E80 ? 0.5 : 1.0) * size + CNplValue.ToDouble(state.Spacing));
            }
            return widths;
        }

        /// <summary>Checks a character range (i_end -1: to the last character) and gives the last index.</summary>
        internal int CheckRange(int i_start, int i_end)
        {
            int end = i_end < 0 ? Text.Length - 1 : i_end;
            if (i_start < 0 || end >= Text.Length || i_start > end)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return end;
        }

        /// <summary>Box (x1, y1, x2, y2, unrotated) of the characters i_start to i_end.</summary>
        internal double[] CharBox(int i_start, int i_end)
        {
            int end = CheckRange(i_start, i_end);
            int[] widths = CharAdvanceWidths();
            double x = Points[0];
            for (int i = 0; i < i_start; i++)
            {
                x += CNplValue.ToDouble(widths[i]);
            }
            double x2 = x, height = 0;
            for (int i = i_start; i <= end; i++)
            {
                x2 += CNplValue.ToDouble(widths[i]);
                height = Math.Max(height, CNplValue.ToDouble(CharStateAt(i).FontSize));
            }
            return new double[] { x, Points[1] - height * 0.2, x2, Points[1] + height * 0.8 };
        }

        /// <summary>Applies a change to the state of each character from i_start to i_end, splitting runs at the range.</summary>
        internal void ApplyToRange(int i_start, int i_end, Action<CNplCharState> i_change)
        {
            int end = CheckRange(i_start, i_end);
            List<CNplCharState> runs = new List<CNplCharState>();
            for (int i = 0; i < Text.Length; i++)
            {
                CNplCharState state = CharStateAt(i).Clone();
                if (i >= i_start && i <= end)
                {
                    i_change(state);
                }
                CNplCharState last = runs.Count == 0 ? null : runs[runs.Count - 1];
                if (last != null && SameLook(last, state))
                {
                    last.EndIndex = i;
                }
                else
                {
                    state.StartIndex = i;
                    state.EndIndex = i;
                    runs.Add(state);
                }
            }
            CharStates = runs;
        }

        private static bool SameLook(CNplCharState i_a, CNplCharState i_b)
        {
            return i_a.Color == i_b.Color && i_a.Spacing == i_b.Spacing && i_a.FontSize == i_b.FontSize &&
                i_a.FontStyle == i_b.FontStyle && i_a.FontName == i_b.FontName;
        }

        /// <summary>The distinct values of one member over a character range, in order of first use.</summary>
        internal List<T> ValuesOf<T>(int i_start, int i_end, Func<CNplCharState, T> i_member)
        {
            int end = CheckRange(i_start, i_end);
            List<T> values = new List<T>();
            for (int i = i_start; i <= end; i++)
            {
                T value = i_member(CharStateAt(i));
                if (!values.Contains(value))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>Replaces the characters i_start to i_end with a text; the new characters take i_state (or the state of i_start).</summary>
        internal void ReplaceText(int i_start, int i_end, string i_text, CNplCharState i_state)
        {
            string text = i_text ?? string.Empty;
            int end = Text.Length == 0 && i_start == 0 ? -1 : CheckRange(i_start, i_end);
            CNplCharState inserted = Text.Length == 0 ? new CNplCharState() : CharStateAt(i_start).Clone();
            if (i_state != null)
            {
                inserted.Merge(i_state);
            }
            List<CNplCharState> perChar = new List<CNplCharState>();
            for (int i = 0; i < i_start; i++)
            {
                perChar.Add(CharStateAt(i));
            }
            for (int i = 0; i < text.Length; i++)
            {
                perChar.Add(inserted);
            }
            for (int i = end + 1; i < Text.Length; i++)
            {
                perChar.Add(CharStateAt(i));
            }
            Text = Text.Substring(0, i_start) + text + Text.Substring(end + 1);
            List<CNplCharState> runs = new List<CNplCharState>();
            for (int i = 0; i < perChar.Count; i++)
            {
                CNplCharState last = runs.Count == 0 ? null : runs[runs.Count - 1];
                if (last != null && SameLook(last, perChar[i]))
                {
                    last.EndIndex = i;
                }
                else
                {
                    CNplCharState run = perChar[i].Clone();
                    run.StartIndex = i;
                    run.EndIndex = i;
                    runs.Add(run);
                }
            }
            CharStates = runs.Count == 0 ? new List<CNplCharState> { inserted } : runs;
        }

        #endregion

        #region copies

        /// <summary>A deep copy (children and states copied), in no editor.</summary>
        internal CNplEditObject CloneDeep()
        {
            CNplEditObject copy = new CNplEditObject(Type);
            copy.PathState = PathState.Clone();
            copy.Points.AddRange(Points);
            copy.Rotate = Rotate;
            copy.Clip = Clip == null ? null : (double[])Clip.Clone();
            copy.RadiusX = RadiusX;
            copy.RadiusY = RadiusY;
            copy.Closed = Closed;
            copy.Text = Text;
            foreach (CNplCharState state in CharStates)
            {
                copy.CharStates.Add(state.Clone());
            }
            copy.FontEmbed = FontEmbed;
            copy.ImageData = ImageData;
            copy.ImageFormat = ImageFormat;
            copy.ResourceName = ResourceName;
            copy.Children = CloneList(Children);
            copy.FormGroup = FormGroup;
            copy.BatesContents = BatesContents;
            copy.OptionalContent = OptionalContent;
            copy.PieceInfo = PieceInfo;
            copy.ImposedPage = ImposedPage;
            copy.ImposeZoom = ImposeZoom;
            return copy;
        }

        internal static List<CNplEditObject> CloneList(IList<CNplEditObject> i_objects)
        {
            List<CNplEditObject> copies = new List<CNplEditObject>();
            foreach (CNplEditObject item in i_objects)
            {
                copies.Add(item.CloneDeep());
            }
            return copies;
        }

        #endregion

        #region drawing

        /// <summary>Writes the object as content stream operators.</summary>
        internal void Render(StringBuilder io_content, CNplResources i_resources)
        {
            io_content.Append("q\n");
            if (OptionalContent != null)
            {
                io_content.Append("/OC /").Append(i_resources.AddProperties(OptionalContent)).Append(" BDC\n");
            }
            if (Clip != null)
            {
                AppendRect(io_content, Clip[0], Clip[1], Clip[2], Clip[3]);
                io_content.Append("W n\n");
            }
            if (Rotate != 0)
            {
                double[] b = Bounds;
                double cx = (b[0] + b[2]) / 2, cy = (b[1] + b[3]) / 2;
                double rad = Rotate * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
                io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} cm\n",
                    N(cos), N(sin), N(-sin), N(cos), N(cx - cx * cos + cy * sin), N(cy - cx * sin - cy * cos));
            }
            switch (Type)
            {
                case TYPE_GROUP:
                case TYPE_BATESNUMBER:
                    foreach (CNplEditObject child in Children)
                    {
                        child.Render(io_content, i_resources);
                    }
                    break;
                case TYPE_TEXT:
                    RenderText(io_content, i_resources);
                    break;
                case TYPE_IMAGE:
                    RenderImage(io_content, i_resources);
                    break;
                case TYPE_LINE:
                case TYPE_RECT:
                case TYPE_ROUNDRECT:
                case TYPE_ELLIPSE:
                case TYPE_POLYSHAPE:
                    RenderPath(io_content, i_resources);
                    break;
            }
            if (OptionalContent != null)
            {
                io_content.Append("EMC\n");
            }
            io_content.Append("Q\n");
        }

        private void RenderPath(StringBuilder io_content, CNplResources i_resources)
        {
            CNplPathState state = PathState;
            double fillOpacity = CNplValue.ToDouble(state.TransFill), strokeOpacity = CNplValue.ToDouble(state.TransStroke);
            if (fillOpacity < 1 || strokeOpacity < 1)
            {
                io_content.Append('/').Append(i_resources.AddTransparency(fillOpacity, strokeOpacity)).Append(" gs\n");
            }
            double width = CNplValue.ToDouble(state.LineWidth);
            io_content.Append(N(width)).Append(" w ").Append(state.LineCap).Append(" J ").Append(state.LineJoin).Append(" j\n");
            double[] dash = CNplPathState.DashPattern(state.LineStyle);
            io_content.Append('[');
            foreach (double d in dash)
            {
                io_content.Append(N(d * Math.Max(1, width))).Append(' ');
            }
            io_content.Append("] 0 d\n");
            io_content.Append(CNplValue.ColorOperands(state.LineColor)).Append(" RG ");
            io_content.Append(CNplValue.ColorOperands(state.FillColor)).Append(" rg\n");
            double[] b = Bounds;
            switch (Type)
            {
                case TYPE_LINE:
                    io_content.Append(N(Points[0])).Append(' ').Append(N(Points[1])).Append(" m ")
                        .Append(N(Points[2])).Append(' ').Append(N(Points[3])).Append(" l\n");
                    break;
                case TYPE_RECT:
                    AppendRect(io_content, b[0], b[1], b[2], b[3]);
                    break;
                case TYPE_ROUNDRECT:
                    AppendRoundRect(io_content, b, Math.Min(RadiusX, (b[2] - b[0]) / 2), Math.Min(RadiusY, (b[3] - b[1]) / 2));
                    break;
                case TYPE_ELLIPSE:
                    AppendRoundRect(io_content, b, (b[2] - b[0]) / 2, (b[3] - b[1]) / 2);
                    break;
                case TYPE_POLYSHAPE:
                    for (int i = 0; i + 1 < Points.Count; i += 2)
                    {
                        io_content.Append(N(Points[i])).Append(' ').Append(N(Points[i + 1])).Append(i == 0 ? " m\n" : " l\n");
                    }
                    if (Closed)
                    {
                        io_content.Append("h\n");
                    }
                    break;
            }
            bool stroke = (state.DrawingMode & CNplPathState.MODE_STROKE) != 0;
            bool fill = Type != TYPE_LINE && (state.DrawingMode & CNplPathState.MODE_FILL) != 0;
            bool eofill = Type != TYPE_LINE && (state.DrawingMode & CNplPathState.MODE_EOFILL) != 0;
            io_content.Append(fill ? (stroke ? "B\n" : "f\n") : (eofill ? (stroke ? "B*\n" : "f*\n") : (stroke ? "S\n" : "n\n")));
        }

        private void RenderText(StringBuilder io_content, CNplResources i_resources)
        {
            double opacity = CNplValue.ToDouble(PathState.TransFill);
            if (opacity < 1)
            {
                io_content.Append('/').Append(i_resources.AddTransparency(opacity, opacity)).Append(" gs\n");
            }
            io_content.Append("BT\n").Append(N(Points[0])).Append(' ').Append(N(Points[1])).Append(" Td\n");
            int index = 0;
            while (index < Text.Length)
            {
                CNplCharState state = CharStateAt(index);
                int end = state.EndIndex < 0 ? Text.Length - 1 : Math.Min(state.EndIndex, Text.Length - 1);
                if (end < index)
                {
                    end = index;
                }
                string font = i_resources.AddStandardFont(state.FontName, state.FontStyle);
                io_content.Append('/').Append(font).Append(' ').Append(N(CNplValue.ToDouble(state.FontSize))).Append(" Tf ")
                    .Append(N(CNplValue.ToDouble(state.Spacing))).Append(" Tc ")
                    .Append(CNplValue.ColorOperands(state.Color)).Append(" rg\n");
                io_content.Append(CNplResources.TextLiteral(Text.Substring(index, end - index + 1))).Append(" Tj\n");
                index = end + 1;
            }
            io_content.Append("ET\n");
        }

        private void RenderImage(StringBuilder io_content, CNplResources i_resources)
        {
            if (ImageData == null)
            {
                RenderImposedPage(io_content, i_resources);
                return;
            }
            double opacity = CNplValue.ToDouble(PathState.TransFill);
            if (opacity < 1)
            {
                io_content.Append('/').Append(i_resources.AddTransparency(opacity, opacity)).Append(" gs\n");
            }
            ResourceName = i_resources.AddImage(ImageData, ResourceName);
            double[] b = Bounds;
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} 0 0 {1} {2} {3} cm /{4} Do\n",
                N(b[2] - b[0]), N(b[3] - b[1]), N(b[0]), N(b[1]), ResourceName);
        }

        private void RenderImposedPage(StringBuilder io_content, CNplResources i_resources)
        {
            string name = i_resources.AddPageForm(ImposedPage, ResourceName);
            if (name == null)
            {
                return;
            }
            ResourceName = name;
            double[] b = Bounds;
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} 0 0 {0} {1} {2} cm /{3} Do\n", N(ImposeZoom), N(b[0]), N(b[1]), ResourceName);
        }

        private static void AppendRect(StringBuilder io_content, double i_x1, double i_y1, double i_x2, double i_y2)
        {
            io_content.Append(N(Math.Min(i_x1, i_x2))).Append(' ').Append(N(Math.Min(i_y1, i_y2))).Append(' ')
                .Append(N(Math.Abs(i_x2 - i_x1))).Append(' ').Append(N(Math.Abs(i_y2 - i_y1))).Append(" re\n");
        }

        /// <summary>A rectangle with elliptic corners of radii rx, ry (an ellipse when they are half the sides).</summary>
        private static void AppendRoundRect(StringBuilder io_content, double[] i_b, double i_rx, double i_ry)
        {
            const double K = 0.5523;
            double x1 = i_b[0], y1 = i_b[1], x2 = i_b[2], y2 = i_b[3];
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} m\n", N(x1 + i_rx), N(y1));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l\n", N(x2 - i_rx), N(y1));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c\n", N(x2 - i_rx + K * i_rx), N(y1), N(x2), N(y1 + i_ry - K * i_ry), N(x2), N(y1 + i_ry));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l\n", N(x2), N(y2 - i_ry));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c\n", N(x2), N(y2 - i_ry + K * i_ry), N(x2 - i_rx + K * i_rx), N(y2), N(x2 - i_rx), N(y2));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l\n", N(x1 + i_rx), N(y2));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c\n", N(x1 + i_rx - K * i_rx), N(y2), N(x1), N(y2 - i_ry + K * i_ry), N(x1), N(y2 - i_ry));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} l\n", N(x1), N(y1 + i_ry));
            io_content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c h\n", N(x1), N(y1 + i_ry - K * i_ry), N(x1 + i_rx - K * i_rx), N(y1), N(x1 + i_rx), N(y1));
        }

        private static string N(double i_value)
        {
            return CNplValue.Operand(i_value);
        }

        #endregion
    }
}
