// Stand-in for the native iW CPDFL PDF engine (DALVINIA): an annotation of a page (ICNPLAnnotation and the
// ICNPL*Annotation interfaces over it), kept as the PDF annotation dictionary in the page's /Annots array, so what
// is set here is saved with the document and read back from it. Types carry the numbers of IwAnnotationType.
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    /// <summary>An engine annotation: a PDF annotation dictionary of a page.</summary>
    internal sealed class CNplAnnotation : CNplObject, ICNplRebindable
    {
        #region types

        internal const int TYPE_WIDGET = -3, TYPE_POPUP = -2, TYPE_UNKNOWN = -1, TYPE_STAMP = 1, TYPE_TEXT = 2, TYPE_LINK = 3,
            TYPE_FREETEXT = 4, TYPE_LINE = 5, TYPE_SQUARE = 6, TYPE_CIRCLE = 7, TYPE_HIGHLIGHT = 8, TYPE_UNDERLINE = 9,
            TYPE_STRIKEOUT = 10, TYPE_POLYGON = 11, TYPE_POLYLINE = 12, TYPE_SQUIGGLY = 13, TYPE_CARET = 14, TYPE_INK = 15,
            TYPE_FILEATTACHMENT = 16, TYPE_REDACT = 25;

        // PDF subtypes by IwAnnotationType number (from TYPE_STAMP = 1 on).
        private static readonly string[] s_subtypes =
        {
            "/Stamp", "/Text", "/Link", "/FreeText", "/Line", "/Square", "/Circle", "/Highlight", "/Underline", "/StrikeOut",
            "/Polygon", "/PolyLine", "/Squiggly", "/Caret", "/Ink", "/FileAttachment", "/Sound", "/Movie", "/Screen",
            "/PrinterMark", "/TrapNet", "/Watermark", "/3D", "/RichMedia", "/Redact", "/Projection"
        };

        /// <summary>The PDF subtype of an annotation type.</summary>
        internal static string SubtypeOf(int i_type)
        {
            if (i_type == TYPE_WIDGET)
            {
                return "/Widget";
            }
            if (i_type == TYPE_POPUP)
            {
                return "/Popup";
            }
            if (i_type >= 1 && i_type <= s_subtypes.Length)
            {
                return s_subtypes[i_type - 1];
            }
            throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
        }

        /// <summary>The annotation type of a PDF subtype.</summary>
        internal static int TypeOf(string i_subtype)
        {
            if (i_subtype == "/Widget")
            {
                return TYPE_WIDGET;
            }
            if (i_subtype == "/Popup")
            {
                return TYPE_POPUP;
            }
            int index = Array.IndexOf(s_subtypes, i_subtype);
            return index < 0 ? TYPE_UNKNOWN : index + 1;
        }

        #endregion

        // IwAnnotationFlag bits of /F
        private const int FLAG_PRINT = 4, FLAG_READONLY = 64, FLAG_LOCKED = 128, FLAG_LOCKED_CONTENTS = 512;

        // IwEditAnnotationCommand numbers
        private const int EDIT_COPY = 0, EDIT_CUT = 1, EDIT_CHANGE_ORDER = 2, EDIT_MOVE = 3, EDIT_REMOVE = 4, EDIT_RESIZE = 5, EDIT_PATH_STATE = 6;

        private const string PRIVATE_DATA_KEY = "/IWPrivateData";

        private static uint s_nextId = 1;

        private int m_notedPage = -1;
        private int m_notedIndex = -1;
        private CNplPathState m_pathState;
        private List<CNplCharState> m_charStates;

        private CNplAnnotation(CNplDocument i_document, PdfPage i_page, PdfDictionary i_dictionary)
        {
            Document = i_document;
            PdfPage = i_page;
            Dictionary = i_dictionary;
            Id = s_nextId++;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The page the annotation is on.</summary>
        internal PdfPage PdfPage { get; private set; }

        /// <summary>The PDF annotation dictionary.</summary>
        internal PdfDictionary Dictionary { get; private set; }

        /// <summary>ID of the annotation, unique in the engine while it runs.</summary>
        internal uint Id { get; private set; }

        /// <summary>Appearance editor of a stamp or free text annotation (see GetContentsEditor).</summary>
        internal CNplContentsEditor AppearanceEditor { get; set; }

        /// <summary>Set by WillUpdateAppearance, cleared by (Cancel)UpdateAppearance.</summary>
        internal bool AppearancePending { get; set; }

        internal int Type
        {
            get { return TypeOf(Dictionary.Elements.GetName("/Subtype")); }
        }

        #region the annotations of a page

        /// <summary>The /Annots array of a page; made when i_create and missing, else null when missing.</summary>
        internal static PdfArray Annots(PdfPage i_page, bool i_create)
        {
            PdfArray annots = i_page.Elements.GetArray("/Annots");
            if (annots == null && i_create)
            {
                annots = new PdfArray(i_page.Owner);
                i_page.Elements["/Annots"] = annots;
            }
            return annots;
        }

        /// <summary>The annotation dictionaries of a page, in /Annots order.</summary>
        internal static List<PdfDictionary> Dictionaries(PdfPage i_page)
        {
            List<PdfDictionary> result = new List<PdfDictionary>();
            PdfArray annots = Annots(i_page, false);
            if (annots != null)
            {
                for (int i = 0; i < annots.Elements.Count; i++)
                {
                    result.Add(Resolve(annots.Elements[i]));
                }
            }
            return result;
        }

        internal static PdfDictionary Resolve(PdfItem i_item)
        {
            PdfReference reference = i_item as PdfReference;
            return (reference != null ? reference.Value : i_item) as PdfDictionary;
        }

        /// <summary>The engine annotation of an annotation dictionary of a page, made on first use and kept.</summary>
        internal static CNplAnnotation Of(CNplDocument i_document, PdfPage i_page, PdfDictionary i_dictionary)
        {
            if (i_dictionary == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            CNplAnnotation annotation;
            if (!parts.Annotations.TryGetValue(i_dictionary, out annotation))
            {
                annotation = new CNplAnnotation(i_document, i_page, i_dictionary);
                parts.Annotations[i_dictionary] = parts.Own(annotation);
                parts.AddRebindable(annotation);
            }
            return annotation;
        }

        /// <summary>The annotation at an index of the page's /Annots array.</summary>
        internal static CNplAnnotation At(CNplDocument i_document, PdfPage i_page, int i_index)
        {
            List<PdfDictionary> dictionaries = Dictionaries(i_page);
            if (i_index < 0 || i_index >= dictionaries.Count)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return Of(i_document, i_page, dictionaries[i_index]);
        }

        /// <summary>Makes a new annotation of a type with a rectangle (PDF user space) and adds it to the page.</summary>
        internal static CNplAnnotation Create(CNplDocument i_document, PdfPage i_page, int i_type, double i_x1, double i_y1, double i_x2, double i_y2)
        {
            PdfDocument pdf = i_document.Pdf;
            PdfDictionary dictionary = new PdfDictionary(pdf);
            dictionary.Elements.SetName("/Type", "/Annot");
            dictionary.Elements.SetName("/Subtype", SubtypeOf(i_type));
            dictionary.Elements.SetRectangle("/Rect", CNplValue.Rectangle(i_x1, i_y1, i_x2, i_y2));
            string now = CNplValue.PdfDate(DateTime.Now);
            if (i_type != TYPE_POPUP)
            {
                dictionary.Elements.SetInteger("/F", FLAG_PRINT);
                dictionary.Elements.SetString("/CreationDate", now);
                dictionary.Elements.SetString("/NM", Guid.NewGuid().ToString());
            }
            dictionary.Elements.SetString("/M", now);
            dictionary.Elements["/P"] = i_page.Reference;
            pdf.Internals.AddObject(dictionary);
            Annots(i_page, true).Elements.Add(dictionary.Reference);
            i_document.MarkEdited(i_page);
            return Of(i_document, i_page, dictionary);
        }

        #endregion

        /// <summary>Index of the annotation in its page's /Annots array; NEED_TO_REACQUIRE once it was removed.</summary>
        internal int Index
        {
            get
            {
                int index = PdfPage == null ? -1 : Dictionaries(PdfPage).IndexOf(Dictionary);
                if (index < 0)
                {
                    throw CNplError.Fail(CNplError.NEED_TO_REACQUIRE);
                }
                return index;
            }
        }

        /// <summary>Notes a change of the annotation: the undo manager snapshots the page first, /M is set.</summary>
        internal void WillChange()
        {
            CNplUndoManager.WillChange(Document, PdfPage);
            Dictionary.Elements.SetString("/M", CNplValue.PdfDate(DateTime.Now));
            Document.MarkEdited(PdfPage);
        }

        #region texts and dates

        internal string GetText(string i_key)
        {
            return Dictionary.Elements.ContainsKey(i_key) ? Dictionary.Elements.GetString(i_key) : string.Empty;
        }

        internal void SetText(string i_key, string i_value)
        {
            WillChange();
            SetTextEntry(Dictionary, i_key, i_value);
        }

        /// <summary>Sets a text string entry (Unicode when it holds characters outside ASCII); removes it for null.</summary>
        internal static void SetTextEntry(PdfDictionary i_dictionary, string i_key, string i_value)
        {
            if (i_value == null)
            {
                i_dictionary.Elements.Remove(i_key);
                return;
            }
            bool ascii = true;
            foreach (char c in i_value)
            {
                if (c > 0x7E)
                {
                    ascii = false;
                    break;
                }
            }
            i_dictionary.Elements[i_key] = ascii ? new PdfString(i_value) : new PdfString(i_value, PdfStringEncoding.Unicode);
        }

        /// <summary>A date entry; NO_VALUE when it is missing or not a date.</summary>
        internal CNplDate GetDate(string i_key)
        {
            CNplDate date = Dictionary.Elements.ContainsKey(i_key) ? CNplDate.Parse(Dictionary.Elements.GetString(i_key)) : null;
            if (date == null)
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            return date;
        }

        internal void SetModifiedDate(CNplDate i_date)
        {
            Document.MarkEdited(PdfPage);
            Dictionary.Elements.SetString("/M", i_date.ToPdfDate());
        }

        internal string PrivateData
        {
            get { return GetText(PRIVATE_DATA_KEY); }
            set { SetText(PRIVATE_DATA_KEY, value); }
        }

        #endregion

        #region geometry

        /// <summary>/Rect as x1, y1, x2, y2 (PDF user space, normalized).</summary>
        internal double[] Rect
        {
            get
            {
                PdfRectangle rect = Dictionary.Elements.GetRectangle("/Rect");
                return new double[] { Math.Min(rect.X1, rect.X2), Math.Min(rect.Y1, rect.Y2), Math.Max(rect.X1, rect.X2), Math.Max(rect.Y1, rect.Y2) };
            }
        }

        /// <summary>Rectangle as left, top, right, bottom (fixed point; top is the greater y).</summary>
        internal int[] FixedRect
        {
            get
            {
                double[] r = Rect;
                return new int[] { CNplValue.ToFixed(r[0]), CNplValue.ToFixed(r[3]), CNplValue.ToFixed(r[2]), CNplValue.ToFixed(r[1]) };
            }
        }

        private void PutRect(double i_x1, double i_y1, double i_x2, double i_y2)
        {
            Dictionary.Elements.SetRectangle("/Rect", CNplValue.Rectangle(i_x1, i_y1, i_x2, i_y2));
        }

        // Coordinate arrays (x, y pairs) that move and scale with the rectangle.
        private static readonly string[] s_pointKeys = { "/QuadPoints", "/Vertices", "/L", "/CL" };

        /// <summary>Maps every point of the annotation (rectangle, quads, vertices, line, callout, ink) through f.</summary>
        private void MapPoints(Func<double, double, double[]> i_map)
        {
            double[] r = Rect;
            double[] p1 = i_map(r[0], r[1]);
            double[] p2 = i_map(r[2], r[3]);
            PutRect(p1[0], p1[1], p2[0], p2[1]);
            foreach (string key in s_pointKeys)
            {
                PdfArray array = Dictionary.Elements.GetArray(key);
                if (array != null)
                {
                    Dictionary.Elements[key] = MapArray(array, i_map);
                }
            }
            PdfArray inks = Dictionary.Elements.GetArray("/InkList");
            if (inks != null)
            {
                PdfArray mapped = new PdfArray(Document.Pdf);
                foreach (PdfItem ink in inks.Elements)
                {
                    PdfArray stroke = ink as PdfArray ?? (ink is PdfReference ? ((PdfReference)ink).Value as PdfArray : null);
                    if (stroke != null)
                    {
                        mapped.Elements.Add(MapArray(stroke, i_map));
                    }
                }
                Dictionary.Elements["/InkList"] = mapped;
            }
        }

        private PdfArray MapArray(PdfArray i_array, Func<double, double, double[]> i_map)
        {
            PdfArray result = new PdfArray(Document.Pdf);
            for (int i = 0; i + 1 < i_array.Elements.Count; i += 2)
            {
                double[] p = i_map(CNplValue.Number(i_array.Elements[i]), CNplValue.Number(i_array.Elements[i + 1]));
                result.Elements.Add(new PdfReal(Math.Round(p[0], 4)));
                result.Elements.Add(new PdfReal(Math.Round(p[1], 4)));
            }
            return result;
        }

        internal void Move(double i_dx, double i_dy)
        {
            WillChange();
            MapPoints(delegate(double x, double y) { return new double[] { x + i_dx, y + i_dy }; });
        }

        /// <summary>Gives the annotation a new rectangle; its points scale with it.</summary>
        internal void SetRect(double i_x1, double i_y1, double i_x2, double i_y2)
        {
            double[] old = Rect;
            double nx1 = Math.Min(i_x1, i_x2), ny1 = Math.Min(i_y1, i_y2), nx2 = Math.Max(i_x1, i_x2), ny2 = Math.Max(i_y1, i_y2);
            double sx = old[2] - old[0] == 0 ? 1 : (nx2 - nx1) / (old[2] - old[0]);
            double sy = old[3] - old[1] == 0 ? 1 : (ny2 - ny1) / (old[3] - old[1]);
            WillChange();
            MapPoints(delegate(double x, double y) { return new double[] { nx1 + (x - old[0]) * sx, ny1 + (y - old[1]) * sy }; });
        }

        /// <summary>Moves one corner (IwCorner: 1 top left, 2 top right, 3 bottom left, 4 bottom right) to a point.</summary>
        internal void ResizeRect(double i_x, double i_y, int i_corner)
        {
            double[] r = Rect;
            switch (i_corner)
            {
                case 1: SetRect(i_x, r[1], r[2], i_y); break;
                case 2: SetRect(r[0], r[1], i_x, i_y); break;
                case 3: SetRect(i_x, i_y, r[2], r[3]); break;
                case 4: SetRect(r[0], i_y, i_x, r[3]); break;
                default: throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
        }

        /// <summary>Whether a point lies on the annotation within a margin.</summary>
        internal bool IsHit(double i_x, double i_y, double i_margin)
        {
            double[] r = Rect;
            return i_x >= r[0] - i_margin && i_x <= r[2] + i_margin && i_y >= r[1] - i_margin && i_y <= r[3] + i_margin;
        }

        /// <summary>Whether the annotation overlaps a rectangle.</summary>
        internal bool IsHit(double i_x1, double i_y1, double i_x2, double i_y2)
        {
            double[] r = Rect;
            return Math.Max(i_x1, i_x2) >= r[0] && Math.Min(i_x1, i_x2) <= r[2] && Math.Max(i_y1, i_y2) >= r[1] && Math.Min(i_y1, i_y2) <= r[3];
        }

        internal int Rotate
        {
            get { return Dictionary.Elements.GetInteger("/Rotate"); }
            set
            {
                if (value % 90 != 0)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                WillChange();
                Dictionary.Elements.SetInteger("/Rotate", ((value % 360) + 360) % 360);
            }
        }

        /// <summary>Points (fixed x, y) of a coordinate array entry.</summary>
        internal int[] GetPoints(string i_key)
        {
            return CNplValue.FixedArray(Dictionary.Elements.GetArray(i_key));
        }

        internal void SetPoints(string i_key, int[] i_points)
        {
            if (i_points == null || i_points.Length % 2 != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            WillChange();
            Dictionary.Elements[i_key] = CNplValue.ArrayOfFixed(Document.Pdf, i_points);
            FitRectToPoints();
        }

        /// <summary>For lines, polygons, polylines and ink: the rectangle encloses the points and the line width.</summary>
        internal void FitRectToPoints()
        {
            List<int> points = new List<int>();
            foreach (string key in new string[] { "/Vertices", "/L" })
            {
                points.AddRange(GetPoints(key));
            }
            PdfArray inks = Dictionary.Elements.GetArray("/InkList");
            if (inks != null)
            {
                foreach (PdfItem ink in inks.Elements)
                {
                    points.AddRange(CNplValue.FixedArray(ink as PdfArray));
                }
            }
            if (points.Count < 2)
            {
                return;
            }
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (int i = 0; i + 1 < points.Count; i += 2)
            {
                double x = CNplValue.ToDouble(points[i]), y = CNplValue.ToDouble(points[i + 1]);
                minX = Math.Min(minX, x);
                minY = Math.Min(minY, y);
                maxX = Math.Max(maxX, x);
                maxY = Math.Max(maxY, y);
            }
            double margin = Math.Max(1, CNplValue.ToDouble(PathState.LineWidth)) * 2;
            PutRect(minX - margin, minY - margin, maxX + margin, maxY + margin);
        }

        /// <summary>Bezier points (fixed x, y) of a cloudy border: per bump a start point and two control points, then the end.</summary>
        internal int[] CloudBezierPoints()
        {
            PdfDictionary effect = Dictionary.Elements.GetDictionary("/BE");
            if (effect == null || effect.Elements.GetName("/S") != "/C")
            {
                return new int[0];
            }
            double intensity = effect.Elements.ContainsKey("/I") ? CNplValue.Number(effect.Elements["/I"]) : 1;
            double radius = 4 * (1 + intensity);
            double[] r = Rect;
            double[][] corners =
            {
                new double[] { r[0], r[3] }, new double[] { r[2], r[3] }, new double[] { r[2], r[1] }, new double[] { r[0], r[1] }
            };
            List<int> result = new List<int>();
            for (int side = 0; side < 4; side++)
            {
                double[] from = corners[side], to = corners[(side + 1) % 4];
                double length = Math.Sqrt((to[0] - from[0]) * (to[0] - from[0]) + (to[1] - from[1]) * (to[1] - from[1]));
                int bumps = Math.Max(1, (int)Math.Round(length / (2 * radius)));
                double ux = (to[0] - from[0]) / length, uy = (to[1] - from[1]) / length;
                // outward normal of a clockwise rectangle
                double nx = uy, ny = -ux;
                double step = length / bumps;
                for (int b = 0; b < bumps; b++)
                {
                    double sx = from[0] + ux * step * b, sy = from[1] + uy * step * b;
                    double ex = sx + ux * step, ey = sy + uy * step;
                    double bulge = step * 0.66;
                    AddPoint(result, sx, sy);
                    AddPoint(result, sx + nx * bulge, sy + ny * bulge);
                    AddPoint(result, ex + nx * bulge, ey + ny * bulge);
                }
            }
            AddPoint(result, corners[0][0], corners[0][1]);
            return result.ToArray();
        }

        private static void AddPoint(List<int> io_points, double i_x, double i_y)
        {
            io_points.Add(CNplValue.ToFixed(i_x));
            io_points.Add(CNplValue.ToFixed(i_y));
        }

        #endregion

        #region path state

        /// <summary>Drawing state of the annotation: border color (/C), interior color (/IC), border (/BS), opacity (/CA).</summary>
        internal CNplPathState PathState
        {
            get
            {
                if (m_pathState == null)
                {
                    m_pathState = ReadPathState();
                }
                return m_pathState;
            }
        }

        private CNplPathState ReadPathState()
        {
            CNplPathState state = new CNplPathState();
            state.Valid = 0x1FF;
            PdfArray color = Dictionary.Elements.GetArray("/C");
            PdfArray interior = Dictionary.Elements.GetArray("/IC");
            state.LineColor = CNplValue.ColorOf(color);
            state.FillColor = interior == null ? 0xFFFFFF : CNplValue.ColorOf(interior);
            state.DrawingMode = (color != null && color.Elements.Count > 0 ? CNplPathState.MODE_STROKE : 0) |
                (interior != null && interior.Elements.Count > 0 ? CNplPathState.MODE_FILL : 0);
            PdfDictionary border = Dictionary.Elements.GetDictionary("/BS");
            state.LineWidth = CNplValue.ToFixed(border != null && border.Elements.ContainsKey("/W") ? CNplValue.Number(border.Elements["/W"]) : 1);
            state.LineStyle = border != null && border.Elements.GetName("/S") == "/D" ? 4 : 0;
            PdfDictionary effect = Dictionary.Elements.GetDictionary("/BE");
            if (effect != null && effect.Elements.GetName("/S") == "/C")
            {
                state.LineStyle = CNplValue.Number(effect.Elements["/I"]) >= 2 ? 11 : 10;
            }
            double opacity = Dictionary.Elements.ContainsKey("/CA") ? CNplValue.Number(Dictionary.Elements["/CA"]) : 1;
            state.TransFill = state.TransStroke = CNplValue.ToFixed(opacity);
            state.Rotate = CNplValue.ToFixed(Dictionary.Elements.GetInteger("/Rotate"));
            return state;
        }

        /// <summary>Sets the members a state marks valid and writes them to the dictionary.</summary>
        internal void SetPathState(CNplPathState i_state)
        {
            WillChange();
            PathState.Merge(i_state);
            WritePathState();
        }

        private void WritePathState()
        {
            CNplPathState state = PathState;
            PdfDocument pdf = Document.Pdf;
            if ((state.DrawingMode & CNplPathState.MODE_STROKE) != 0 || Type == TYPE_HIGHLIGHT || Type == TYPE_UNDERLINE ||
                Type == TYPE_STRIKEOUT || Type == TYPE_SQUIGGLY || Type == TYPE_INK)
            {
                Dictionary.Elements["/C"] = CNplValue.ColorArray(pdf, state.LineColor);
            }
            else
            {
                Dictionary.Elements.Remove("/C");
            }
            if ((state.DrawingMode & (CNplPathState.MODE_FILL | CNplPathState.MODE_EOFILL)) != 0)
            {
                Dictionary.Elements["/IC"] = CNplValue.ColorArray(pdf, state.FillColor);
            }
            else
            {
                Dictionary.Elements.Remove("/IC");
            }
            PdfDictionary border = new PdfDictionary(pdf);
            border.Elements.SetName("/Type", "/Border");
            border.Elements["/W"] = new PdfReal(Math.Round(CNplValue.ToDouble(state.LineWidth), 4));
            double[] dash = CNplPathState.DashPattern(state.LineStyle);
            if (dash.Length > 0)
            {
                border.Elements.SetName("/S", "/D");
                PdfArray dashArray = new PdfArray(pdf);
                double width = Math.Max(1, CNplValue.ToDouble(state.LineWidth));
                foreach (double d in dash)
                {
                    dashArray.Elements.Add(new PdfReal(Math.Round(d * width, 4)));
                }
                border.Elements["/D"] = dashArray;
            }
            else
            {
                border.Elements.SetName("/S", "/S");
            }
            Dictionary.Elements["/BS"] = border;
            if (state.LineStyle == 10 || state.LineStyle == 11)
            {
                PdfDictionary effect = new PdfDictionary(pdf);
                effect.Elements.SetName("/S", "/C");
                effect.Elements.SetInteger("/I", state.LineStyle == 11 ? 2 : 1);
                Dictionary.Elements["/BE"] = effect;
            }
            else
            {
                Dictionary.Elements.Remove("/BE");
            }
            Dictionary.Elements["/CA"] = new PdfReal(Math.Round(CNplValue.ToDouble(state.TransStroke), 4));
        }

        #endregion

        #region text (free text, text notes)

        /// <summary>The text of the annotation (/Contents).</summary>
        internal string Contents
        {
            get { return GetText("/Contents"); }
        }

        /// <summary>States of the runs of characters; made from /DA on first use.</summary>
        internal List<CNplCharState> CharStates
        {
            get
            {
                if (m_charStates == null)
                {
                    m_charStates = new List<CNplCharState>();
                    CNplCharState state = CNplCharState.FromDefaultAppearance(Dictionary.Elements.GetString("/DA"));
                    state.EndIndex = Math.Max(0, Contents.Length - 1);
                    m_charStates.Add(state);
                }
                return m_charStates;
            }
        }

        /// <summary>Sets text (the parts joined by line breaks) and the states of its runs.</summary>
        internal void SetProperty(string[] i_texts, List<CNplCharState> i_states)
        {
            WillChange();
            string text = i_texts == null ? string.Empty : string.Join("\r", i_texts);
            SetTextEntry(Dictionary, "/Contents", text);
            m_charStates = new List<CNplCharState>();
            if (i_states != null)
            {
                foreach (CNplCharState state in i_states)
                {
                    CNplCharState full = new CNplCharState();
                    full.Merge(state);
                    full.StartIndex = state.StartIndex;
                    full.EndIndex = state.EndIndex;
                    m_charStates.Add(full);
                }
            }
            if (m_charStates.Count == 0)
            {
                CNplCharState whole = new CNplCharState();
                whole.EndIndex = Math.Max(0, text.Length - 1);
                m_charStates.Add(whole);
            }
            Dictionary.Elements.SetString("/DA", m_charStates[0].ToDefaultAppearance());
        }

        /// <summary>The state of the character at an index (the run that holds it, else the first run).</summary>
        internal CNplCharState CharStateAt(int i_index)
        {
            foreach (CNplCharState state in CharStates)
            {
                if (i_index >= state.StartIndex && (state.EndIndex < 0 || i_index <= state.EndIndex))
                {
                    return state;
                }
            }
            return CharStates[0];
        }

        /// <summary>The states of the runs from i_start to i_end (-1: to the end), cut to that range.</summary>
        internal List<CNplCharState> GetCharStates(uint i_flags, int i_start, int i_end)
        {
            string text = Contents;
            int end = i_end < 0 || i_end >= text.Length ? text.Length - 1 : i_end;
            if (i_start < 0 || (text.Length > 0 && i_start > end))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<CNplCharState> result = new List<CNplCharState>();
            foreach (CNplCharState state in CharStates)
            {
                int runEnd = state.EndIndex < 0 ? end : state.EndIndex;
                if (runEnd < i_start || state.StartIndex > end)
                {
                    continue;
                }
                CNplCharState cut = state.Clone();
                cut.Valid = state.Valid & i_flags;
                cut.StartIndex = Math.Max(state.StartIndex, i_start);
                cut.EndIndex = Math.Min(runEnd, end);
                result.Add(cut);
            }
            if (result.Count == 0)
            {
                CNplCharState first = CharStates[0].Clone();
                first.Valid &= i_flags;
                first.StartIndex = i_start;
                first.EndIndex = end;
                result.Add(first);
            }
            return result;
        }

        /// <summary>Advance width (fixed) of each character: half the font size for narrow characters, the size for wide ones.</summary>
        internal int[] CharAdvanceWidths()
        {
            string text = Contents;
            int[] widths = new int[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                CNplCharState state = CharStateAt(i);
                double size = CNplValue.ToDouble(state.FontSize);
                double width = (text[i] < 0x2E80 ? 0.5 : 1.0) * size + CNplValue.ToDouble(state.Spacing);
                widths[i] = text[i] == '\r' || text[i] == '\n' ? 0 : CNplValue.ToFixed(width);
            }
            return widths;
        }

        /// <summary>Index of the character at a point of the text laid out in the inner rectangle, -1 for none.</summary>
        internal int IsHitChar(double i_x, double i_y)
        {
            double[] inner = InnerRect();
            string text = Contents;
            int[] widths = CharAdvanceWidths();
            double x = inner[0], top = inner[3];
            double lineHeight = 0;
            for (int i = 0; i < text.Length; i++)
            {
                double size = CNplValue.ToDouble(CharStateAt(i).FontSize);
                lineHeight = Math.Max(lineHeight, size * 1.2);
                if (text[i] == '\r' || text[i] == '\n')
                {
                    top -= lineHeight;
                    lineHeight = 0;
                    x = inner[0];
                    continue;
                }
                double w = CNplValue.ToDouble(widths[i]);
                if (i_x >= x && i_x < x + w && i_y <= top && i_y >= top - size * 1.2)
                {
                    return i;
                }
                x += w;
            }
            return -1;
        }

        /// <summary>The inner rectangle (x1, y1, x2, y2) of a free text annotation: /Rect less /RD.</summary>
        internal double[] InnerRect()
        {
            double[] r = Rect;
            PdfArray rd = Dictionary.Elements.GetArray("/RD");
            if (rd == null || rd.Elements.Count < 4)
            {
                return r;
            }
            return new double[]
            {
                r[0] + CNplValue.Number(rd.Elements[0]), r[1] + CNplValue.Number(rd.Elements[3]),
                r[2] - CNplValue.Number(rd.Elements[2]), r[3] - CNplValue.Number(rd.Elements[1])
            };
        }

        internal void SetInnerRect(double i_x1, double i_y1, double i_x2, double i_y2)
        {
            double[] r = Rect;
            double x1 = Math.Min(i_x1, i_x2), y1 = Math.Min(i_y1, i_y2), x2 = Math.Max(i_x1, i_x2), y2 = Math.Max(i_y1, i_y2);
            if (x1 < r[0] || y1 < r[1] || x2 > r[2] || y2 > r[3])
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            WillChange();
            Dictionary.Elements["/RD"] = CNplValue.ArrayOfFixed(Document.Pdf, new int[]
            {
                CNplValue.ToFixed(x1 - r[0]), CNplValue.ToFixed(r[3] - y2), CNplValue.ToFixed(r[2] - x2), CNplValue.ToFixed(y1 - r[1])
            });
        }

        #endregion

        #region line endings

        private static readonly string[] s_endings =
            { "/None", "/Circle", "/OpenArrow", "/ClosedArrow", "/Square", "/Diamond", "/Butt", "/ROpenArrow", "/RClosedArrow", "/Slash" };

        /// <summary>IwEndPointStyle numbers of /LE (start, end); None for a missing entry.</summary>
        internal int[] EndPointStyles()
        {
            PdfArray le = Dictionary.Elements.GetArray("/LE");
            int[] result = new int[2];
            for (int i = 0; le != null && i < 2 && i < le.Elements.Count; i++)
            {
                PdfName name = le.Elements[i] as PdfName;
                int index = name == null ? 0 : Array.IndexOf(s_endings, name.Value);
                result[i] = index < 0 ? 0 : index;
            }
            return result;
        }

        internal void SetEndPointStyles(int i_start, int i_end, bool i_single)
        {
            if (i_start < 0 || i_start >= s_endings.Length || i_end < 0 || i_end >= s_endings.Length)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            WillChange();
            if (i_single)
            {
                Dictionary.Elements.SetName("/LE", s_endings[i_end]);
                return;
            }
            PdfArray le = new PdfArray(Document.Pdf);
            le.Elements.Add(new PdfName(s_endings[i_start]));
            le.Elements.Add(new PdfName(s_endings[i_end]));
            Dictionary.Elements["/LE"] = le;
        }

        /// <summary>Callout end style of a free text annotation (/LE as a single name).</summary>
        internal int CalloutEndStyle
        {
            get
            {
                string name = Dictionary.Elements.GetName("/LE");
                int index = Array.IndexOf(s_endings, name);
                return index < 0 ? EndPointStyles()[1] : index;
            }
        }

        /// <summary>Sizes of the line ending shapes (IW_END_POINT_SETTING, 52 bytes), kept for drawing them.</summary>
        internal byte[] EndPointSetting { get; set; }

        #endregion

        #region edit rights and groups

        internal bool CanEdit(int i_command)
        {
            int flags = Dictionary.Elements.GetInteger("/F");
            bool readOnly = (flags & FLAG_READONLY) != 0;
            bool locked = (flags & FLAG_LOCKED) != 0;
            switch (i_command)
            {
                case EDIT_COPY:
                    return true;
                case EDIT_CHANGE_ORDER:
                    return !readOnly;
                case EDIT_CUT:
                case EDIT_MOVE:
                case EDIT_REMOVE:
                case EDIT_RESIZE:
                    return !readOnly && !locked && (i_command != EDIT_RESIZE || Type != TYPE_TEXT);
                case EDIT_PATH_STATE:
                    return !readOnly && (flags & FLAG_LOCKED_CONTENTS) == 0;
                default:
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
        }

        /// <summary>The group parent (/IRT with /RT /Group) of the annotation, null when it is not a group member.</summary>
        internal PdfDictionary GroupParent
        {
            get
            {
                if (Dictionary.Elements.GetName("/RT") != "/Group")
                {
                    return null;
                }
                return Resolve(Dictionary.Elements["/IRT"]);
            }
        }

        #endregion

        #region popup

        /// <summary>The popup of the annotation (/Popup), null when it has none.</summary>
        internal PdfDictionary PopupDictionary
        {
            get { return Resolve(Dictionary.Elements["/Popup"]); }
        }

        /// <summary>The parent of a popup (/Parent), null when it has none.</summary>
        internal PdfDictionary ParentDictionary
        {
            get { return Resolve(Dictionary.Elements["/Parent"]); }
        }

        internal bool Open
        {
            get { return Dictionary.Elements.GetBoolean("/Open"); }
            set
            {
                WillChange();
                Dictionary.Elements.SetBoolean("/Open", value);
            }
        }

        #endregion

        /// <summary>Drops the path and char states read from the dictionary (after an undo put other values in it).</summary>
        internal void ForgetCachedState()
        {
            m_pathState = null;
            m_charStates = null;
        }

        /// <summary>Writes the text of a free text annotation into its inner rectangle, line by line, as content operators.</summary>
        internal void RenderText(System.Text.StringBuilder io_content, CNplResources i_resources)
        {
            double[] inner = InnerRect();
            string text = Contents;
            io_content.Append("BT\n");
            double top = inner[3];
            int lineStart = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i < text.Length && text[i] != '\r' && text[i] != '\n')
                {
                    continue;
                }
                double size = CNplValue.ToDouble(CharStateAt(lineStart).FontSize);
                top -= size;
                io_content.Append("1 0 0 1 ").Append(CNplValue.Operand(inner[0] + 2)).Append(' ').Append(CNplValue.Operand(top)).Append(" Tm\n");
                int index = lineStart;
                while (index < i)
                {
                    CNplCharState state = CharStateAt(index);
                    int end = state.EndIndex < 0 ? i - 1 : Math.Min(state.EndIndex, i - 1);
                    if (end < index)
                    {
                        end = index;
                    }
                    io_content.Append('/').Append(i_resources.AddStandardFont(state.FontName, state.FontStyle)).Append(' ')
                        .Append(CNplValue.Operand(CNplValue.ToDouble(state.FontSize))).Append(" Tf ")
                        .Append(CNplValue.Operand(CNplValue.ToDouble(state.Spacing))).Append(" Tc ")
                        .Append(CNplValue.ColorOperands(state.Color)).Append(" rg ")
                        .Append(CNplResources.TextLiteral(text.Substring(index, end - index + 1))).Append(" Tj\n");
                    index = end + 1;
                }
                top -= size * 0.2;
                lineStart = i + 1;
            }
            io_content.Append("ET\n");
        }

        void ICNplRebindable.NotePlace()
        {
            m_notedPage = Document.IndexOf(PdfPage);
            m_notedIndex = m_notedPage < 0 ? -1 : Dictionaries(PdfPage).IndexOf(Dictionary);
        }

        void ICNplRebindable.Rebind()
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(Document);
            parts.Annotations.Remove(Dictionary);
            if (m_notedPage < 0 || m_notedIndex < 0 || Document.Pdf == null || m_notedPage >= Document.Pdf.PageCount)
            {
                PdfPage = null;
                return;
            }
            PdfPage = Document.Pdf.Pages[m_notedPage];
            List<PdfDictionary> dictionaries = Dictionaries(PdfPage);
            if (m_notedIndex >= dictionaries.Count)
            {
                PdfPage = null;
                return;
            }
            Dictionary = dictionaries[m_notedIndex];
            parts.Annotations[Dictionary] = this;
        }
    }
}
