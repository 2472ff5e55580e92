// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the entry points of the contents editor
// (ICNPLContentsEditor) and the edit objects (ICNPLEditObject and the ICNPLEdit* interfaces of their types), over
// CNplContentsEditor and CNplEditObject. Numbers are 16.16 fixed point in PDF user space; rectangles come as left,
// top, right, bottom; state blocks are laid out as the wrappers' IW_* structures (see CNplStates).
using System;
using System.Collections.Generic;
using System.IO;

namespace DALVINIA
{
    public unsafe partial struct ICNPLContentsEditor
    {
        public ushort GetLength(out int o_length, out uint o_detailedErrorCode)
        {
            int length = 0;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e => length = e.Count, out o_detailedErrorCode);
            o_length = length;
            return result;
        }

        /// <summary>The edit object at an index (ICNPLEditObject*) and its type (IwEditObjectType).</summary>
        public ushort GetObject(uint i_index, out IntPtr o_object, out int o_type, out uint o_detailedErrorCode)
        {
            CNplEditObject item = null;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e => item = e.Get((int)i_index), out o_detailedErrorCode);
            o_object = item == null ? IntPtr.Zero : item.Pointer;
            o_type = item == null ? CNplEditObject.TYPE_UNKNOWN : item.Type;
            return result;
        }

        public ushort RemoveObjects(int[] i_indexes, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.Remove(i_indexes), out o_detailedErrorCode);
        }

        public ushort MoveObjects(int[] i_indexes, int i_dx, int i_dy, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.Move(i_indexes, CNplValue.ToDouble(i_dx), CNplValue.ToDouble(i_dy)), out o_detailedErrorCode);
        }

        public ushort SetManualUpdate(int i_manual, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.ManualUpdate = i_manual != 0, out o_detailedErrorCode);
        }

        /// <summary>Makes a line, rectangle or ellipse object (IwEditObjectType) between two corners / ends (x1, y1, x2, y2).</summary>
        public ushort CreateShape(int i_type, int i_x1, int i_y1, int i_x2, int i_y2, void* i_pathState, out IntPtr o_object, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                if (i_type != CNplEditObject.TYPE_LINE && i_type != CNplEditObject.TYPE_RECT && i_type != CNplEditObject.TYPE_ELLIPSE)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                item = e.CreateShape(i_type, new double[] { CNplValue.ToDouble(i_x1), CNplValue.ToDouble(i_y1), CNplValue.ToDouble(i_x2), CNplValue.ToDouble(i_y2) }, state).Pointer;
            }, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        public ushort CreateRoundRect(int i_left, int i_top, int i_right, int i_bottom, int i_radiusX, int i_radiusY, void* i_pathState,
            out IntPtr o_object, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e => item = e.CreateRoundRect(
                new double[] { CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom), CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top) },
                CNplValue.ToDouble(i_radiusX), CNplValue.ToDouble(i_radiusY), state).Pointer, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        /// <summary>Makes a polyline or polygon object from points (x, y pairs).</summary>
        public ushort CreatePolyShape(int[] i_points, int i_closed, void* i_pathState, out IntPtr o_object, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                if (i_points == null)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                double[] points = new double[i_points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = CNplValue.ToDouble(i_points[i]);
                }
                item = e.CreatePolyShape(points, i_closed != 0, state).Pointer;
            }, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        /// <summary>Makes an image object of image file bytes (from a file when i_filePath is given) in a rectangle.</summary>
        public ushort CreateImage(int i_left, int i_top, int i_right, int i_bottom, string i_filePath, byte[] i_data, int i_format,
            void* i_imageState, out IntPtr o_object, out uint o_detailedErrorCode)
        {
            CNplImageState state = i_imageState == null ? null : CNplImageState.Read((byte*)i_imageState);
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                byte[] data = i_data;
                if (i_filePath != null)
                {
                    if (!File.Exists(i_filePath))
                    {
                        throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
                    }
                    data = File.ReadAllBytes(i_filePath);
                }
                item = e.CreateImage(new double[] { CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom), CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top) },
                    data, i_format, state).Pointer;
            }, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        /// <summary>Makes a text object on a baseline with a text state (IW_TEXT_STATE, null for the defaults).</summary>
        public ushort CreateText(int i_baselineX, int i_baselineY, string i_text, void* i_textState, int i_fontEmbed, out IntPtr o_object, out uint o_detailedErrorCode)
        {
            CNplTextState state = i_textState == null ? null : CNplTextState.Read((byte*)i_textState);
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e => item = e.CreateText(CNplValue.ToDouble(i_baselineX), CNplValue.ToDouble(i_baselineY),
                i_text, state, i_fontEmbed != 0).Pointer, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        /// <summary>Groups objects (i_form: a form group); for a bates number (IwEditObjectType BatesNumber) i_contents is its text.</summary>
        public ushort CreateGroup(int[] i_indexes, int i_type, int i_form, string i_contents, out IntPtr o_object, out uint o_detailedErrorCode)
        {
            IntPtr item = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                if (i_type != CNplEditObject.TYPE_GROUP && i_type != CNplEditObject.TYPE_BATESNUMBER)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                item = e.MakeGroup(i_indexes, i_type, i_form != 0, i_contents).Pointer;
            }, out o_detailedErrorCode);
            o_object = item;
            return result;
        }

        /// <summary>Takes apart the group (or bates number, by i_type) at an index.</summary>
        public ushort CancelGroup(int i_index, int i_type, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.Ungroup(i_index, i_type), out o_detailedErrorCode);
        }

        public ushort ChangeOverlapOrder(int i_index, int i_order, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.ChangeOverlapOrder(i_index, i_order), out o_detailedErrorCode);
        }

        public ushort CopyObject(int[] i_indexes, int i_cut, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.Copy(i_indexes, i_cut != 0), out o_detailedErrorCode);
        }

        /// <summary>Adds copies of the objects last copied in a document (ICNPLDocument*, zero: this one), moved by dx, dy.</summary>
        public ushort PasteObject(int i_dx, int i_dy, IntPtr i_sourceDocument, out IntPtr[] o_objects, out uint o_detailedErrorCode)
        {
            List<IntPtr> objects = new List<IntPtr>();
            ushort result = CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                CNplDocument source = null;
                if (i_sourceDocument != IntPtr.Zero)
                {
                    source = CNplObject.FromPointer<CNplDocument>(i_sourceDocument);
                    if (source == null)
                    {
                        throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                    }
                }
                foreach (CNplEditObject item in e.Paste(CNplValue.ToDouble(i_dx), CNplValue.ToDouble(i_dy), source))
                {
                    objects.Add(item.Pointer);
                }
            }, out o_detailedErrorCode);
            o_objects = objects.ToArray();
            return result;
        }

        public ushort UpdatePageContents(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplContentsEditor>(m_object, e => e.Update(), out o_detailedErrorCode);
        }

        /// <summary>
        /// Imposes another page (ICNPLPage*) as an object: lower left corner at (x, y), zoom, rotation in 1/1000
        /// degrees, clipped to a rectangle (all zero: no clip).
        /// </summary>
        public ushort ImposePage(ICNPLPage* i_sourcePage, int i_x, int i_y, int i_zoom, int i_rotateAngle, int i_clipLeft, int i_clipTop,
            int i_clipRight, int i_clipBottom, out uint o_detailedErrorCode)
        {
            IntPtr source = (IntPtr)i_sourcePage;
            return CNplCall.Run<CNplContentsEditor>(m_object, e =>
            {
                CNplPage page = CNplObject.FromPointer<CNplPage>(source);
                if (page == null)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                bool clip = i_clipLeft != 0 || i_clipTop != 0 || i_clipRight != 0 || i_clipBottom != 0;
                double[] clipRect = clip ? new double[]
                {
                    CNplValue.ToDouble(Math.Min(i_clipLeft, i_clipRight)), CNplValue.ToDouble(Math.Min(i_clipTop, i_clipBottom)),
                    CNplValue.ToDouble(Math.Max(i_clipLeft, i_clipRight)), CNplValue.ToDouble(Math.Max(i_clipTop, i_clipBottom))
                } : null;
                double zoom = CNplValue.ToDouble(i_zoom);
                e.ImposePage(page.PdfPage, CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y) + page.PdfPage.Height.Point * zoom, zoom, i_rotateAngle, clipRect);
            }, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLEditObject
    {
        public ushort IsHit(int i_x, int i_y, int i_margin, out int o_hit, out uint o_detailedErrorCode)
        {
            bool hit = false;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => hit = o.IsHit(CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y), CNplValue.ToDouble(i_margin)), out o_detailedErrorCode);
            o_hit = hit ? 1 : 0;
            return result;
        }

        /// <summary>Fills an IW_DQUAD block with the rotated corners (clipped when asked).</summary>
        public ushort GetBBox(void* o_quad, int i_includeClip, out uint o_detailedErrorCode)
        {
            double[] quad = null;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => quad = o.Quad(i_includeClip != 0), out o_detailedErrorCode);
            if (quad != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    ((int*)o_quad)[i] = CNplValue.ToFixed(quad[i]);
                }
            }
            return result;
        }

        /// <summary>Box around the rotated object as left, top, right, bottom.</summary>
        public ushort GetDBox(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] box = new double[4];
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => box = o.DisplayBox, out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(box[0]);
            o_top = CNplValue.ToFixed(box[3]);
            o_right = CNplValue.ToFixed(box[2]);
            o_bottom = CNplValue.ToFixed(box[1]);
            return result;
        }

        public ushort MoveObject(int i_dx, int i_dy, out uint o_detailedErrorCode)
        {
            return Change(m_object, o => o.Move(CNplValue.ToDouble(i_dx), CNplValue.ToDouble(i_dy)), out o_detailedErrorCode);
        }

        public ushort ZoomObject(int i_x, int i_y, int i_rate, out uint o_detailedErrorCode)
        {
            return Change(m_object, o => o.Zoom(CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y), CNplValue.ToDouble(i_rate)), out o_detailedErrorCode);
        }

        /// <summary>Rotation in degrees (fixed), counterclockwise about the center.</summary>
        public ushort SetRotate(int i_angle, out uint o_detailedErrorCode)
        {
            return Change(m_object, o => o.Rotate = CNplValue.ToDouble(i_angle), out o_detailedErrorCode);
        }

        public ushort GetRotate(out int o_angle, out uint o_detailedErrorCode)
        {
            double angle = 0;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => angle = o.Rotate, out o_detailedErrorCode);
            o_angle = CNplValue.ToFixed(angle);
            return result;
        }

        public ushort GetObjectType(out int o_type, out uint o_detailedErrorCode)
        {
            int type = CNplEditObject.TYPE_UNKNOWN;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => type = o.Type, out o_detailedErrorCode);
            o_type = type;
            return result;
        }

        /// <summary>Fills an IW_PATH_STATE block with the object's drawing state (every member valid).</summary>
        public ushort GetPathState(void* o_pathState, out uint o_detailedErrorCode)
        {
            CNplPathState state = null;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => state = o.PathState.Clone(), out o_detailedErrorCode);
            if (state != null)
            {
                state.Valid = 0x1FF;
                state.Write((byte*)o_pathState);
            }
            return result;
        }

        /// <summary>Sets the members of the drawing state that an IW_PATH_STATE block marks valid.</summary>
        public ushort SetPathState(void* i_pathState, out uint o_detailedErrorCode)
        {
            CNplPathState state = CNplPathState.Read((byte*)i_pathState);
            return Change(m_object, o => o.PathState.Merge(state), out o_detailedErrorCode);
        }

        /// <summary>Clip rectangle as left, top, right, bottom.</summary>
        public ushort SetClip(int i_left, int i_top, int i_right, int i_bottom, out uint o_detailedErrorCode)
        {
            return Change(m_object, o => o.Clip = new double[]
            {
                CNplValue.ToDouble(Math.Min(i_left, i_right)), CNplValue.ToDouble(Math.Min(i_top, i_bottom)),
                CNplValue.ToDouble(Math.Max(i_left, i_right)), CNplValue.ToDouble(Math.Max(i_top, i_bottom))
            }, out o_detailedErrorCode);
        }

        /// <summary>Runs a change of an edit object: the undo manager snapshots first, the editor writes the page after.</summary>
        internal static ushort Change(IntPtr i_object, Action<CNplEditObject> i_change, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplEditObject>(i_object, o =>
            {
                o.WillChange();
                i_change(o);
                o.Changed();
            }, out o_detailedErrorCode);
        }

        /// <summary>The contents editor over the children of a group or bates number (ICNPLContentsEditor*).</summary>
        internal static ushort ChildEditor(IntPtr i_object, ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            IntPtr editor = IntPtr.Zero;
            int option = io_patternMatchingOption;
            ushort result = CNplCall.Run<CNplEditObject>(i_object, o =>
            {
                o.RequireInEditor();
                if (o.Type != CNplEditObject.TYPE_GROUP && o.Type != CNplEditObject.TYPE_BATESNUMBER)
                {
                    throw CNplError.Fail(CNplError.EDIT_OBJECT_INVALID_TYPE);
                }
                CNplContentsEditor children = CNplContentsEditor.ForGroup(o);
                children.PatternMatchingOption = option;
                editor = children.Pointer;
            }, out o_detailedErrorCode);
            o_editor = editor;
            return result;
        }
    }

    public unsafe partial struct ICNPLEditLine
    {
        /// <summary>One end of the line: i_end 0 the start, 1 the end.</summary>
        public ushort GetPosition(int i_end, out int o_x, out int o_y, out uint o_detailedErrorCode)
        {
            double x = 0, y = 0;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o =>
            {
                if (o.Type != CNplEditObject.TYPE_LINE)
                {
                    throw CNplError.Fail(CNplError.EDIT_OBJECT_INVALID_TYPE);
                }
                x = o.Points[i_end == 0 ? 0 : 2];
                y = o.Points[i_end == 0 ? 1 : 3];
            }, out o_detailedErrorCode);
            o_x = CNplValue.ToFixed(x);
            o_y = CNplValue.ToFixed(y);
            return result;
        }
    }

    public unsafe partial struct ICNPLEditRoundRect
    {
        public ushort GetRoundRadius(out int o_radiusX, out int o_radiusY, out uint o_detailedErrorCode)
        {
            double x = 0, y = 0;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o =>
            {
                x = o.RadiusX;
                y = o.RadiusY;
            }, out o_detailedErrorCode);
            o_radiusX = CNplValue.ToFixed(x);
            o_radiusY = CNplValue.ToFixed(y);
            return result;
        }
    }

    public unsafe partial struct ICNPLEditImage
    {
        /// <summary>The name of the image in the page resources (empty until the page was written).</summary>
        public ushort GetResourceName(out string o_name, out uint o_detailedErrorCode)
        {
            string name = null;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => name = o.ResourceName ?? string.Empty, out o_detailedErrorCode);
            o_name = name;
            return result;
        }
    }

    public unsafe partial struct ICNPLEditGroup
    {
        public ushort GetContentsEditor(ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.ChildEditor(m_object, ref io_patternMatchingOption, out o_editor, out o_detailedErrorCode);
        }

        /// <summary>Puts the group in an optional content group (ICNPLOptionalContent*).</summary>
        public ushort SetOptionalContent(IntPtr i_optionalContent, out uint o_detailedErrorCode)
        {
            CNplOptionalContent content = CNplObject.FromPointer<CNplOptionalContent>(i_optionalContent);
            return ICNPLEditObject.Change(m_object, o =>
            {
                if (content == null)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                o.OptionalContent = content;
            }, out o_detailedErrorCode);
        }

        /// <summary>Keeps bates number settings (IW_BATES_NUMBER_DATA) in the group's piece info (ICNPLPieceInfo*).</summary>
        public ushort CreatePieceInfo(void* i_batesNumberData, out IntPtr o_pieceInfo, out uint o_detailedErrorCode)
        {
            IntPtr pieceInfo = IntPtr.Zero;
            byte* data = (byte*)i_batesNumberData;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o =>
            {
                o.RequireInEditor();
                if (o.PieceInfo == null)
                {
                    o.PieceInfo = CNplPieceInfo.ForObject(o.Editor.Document);
                }
                o.PieceInfo.SetBatesNumberData(data);
                pieceInfo = o.PieceInfo.Pointer;
            }, out o_detailedErrorCode);
            o_pieceInfo = pieceInfo;
            return result;
        }

        /// <summary>The group's piece info (ICNPLPieceInfo*), zero when it has none.</summary>
        public ushort GetPieceInfo(out IntPtr o_pieceInfo, out uint o_detailedErrorCode)
        {
            IntPtr pieceInfo = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => pieceInfo = o.PieceInfo == null ? IntPtr.Zero : o.PieceInfo.Pointer, out o_detailedErrorCode);
            o_pieceInfo = pieceInfo;
            return result;
        }
    }

    public unsafe partial struct ICNPLEditBatesNumber
    {
        public ushort GetContentsEditor(ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.ChildEditor(m_object, ref io_patternMatchingOption, out o_editor, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLEditText
    {
        /// <summary>Box of the characters i_start to i_end as left, top, right, bottom.</summary>
        public ushort GetCharBBox(int i_start, int i_end, out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] box = new double[4];
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => box = o.CharBox(i_start, i_end), out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(box[0]);
            o_top = CNplValue.ToFixed(box[3]);
            o_right = CNplValue.ToFixed(box[2]);
            o_bottom = CNplValue.ToFixed(box[1]);
            return result;
        }

        /// <summary>Quad of each character from i_start to i_end, 8 numbers each (top left, top right, bottom left, bottom right).</summary>
        public ushort GetCharQuad(int i_start, int i_end, out int[] o_quads, out uint o_detailedErrorCode)
        {
            List<int> quads = new List<int>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o =>
            {
                int end = o.CheckRange(i_start, i_end);
                for (int i = i_start; i <= end; i++)
                {
                    double[] box = o.CharBox(i, i);
                    foreach (double value in new double[] { box[0], box[3], box[2], box[3], box[0], box[1], box[2], box[1] })
                    {
                        quads.Add(CNplValue.ToFixed(value));
                    }
                }
            }, out o_detailedErrorCode);
            o_quads = quads.ToArray();
            return result;
        }

        /// <summary>The spacing of the first character of the range and how many spacings the range holds.</summary>
        public ushort GetCharSpacing(int i_start, int i_end, out int o_spacing, out int o_count, out uint o_detailedErrorCode)
        {
            List<int> values = new List<int>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => values = o.ValuesOf(i_start, i_end, s => s.Spacing), out o_detailedErrorCode);
            o_spacing = values.Count > 0 ? values[0] : 0;
            o_count = values.Count;
            return result;
        }

        public ushort GetTextColor(int i_start, int i_end, out uint o_color, out int o_count, out uint o_detailedErrorCode)
        {
            List<uint> values = new List<uint>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => values = o.ValuesOf(i_start, i_end, s => s.Color), out o_detailedErrorCode);
            o_color = values.Count > 0 ? values[0] : 0;
            o_count = values.Count;
            return result;
        }

        public ushort GetFontName(int i_start, int i_end, out string o_name, out int o_count, out uint o_detailedErrorCode)
        {
            List<string> values = new List<string>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => values = o.ValuesOf(i_start, i_end, s => s.FontName), out o_detailedErrorCode);
            o_name = values.Count > 0 ? values[0] : string.Empty;
            o_count = values.Count;
            return result;
        }

        public ushort GetFontSize(int i_start, int i_end, out int o_size, out int o_count, out uint o_detailedErrorCode)
        {
            List<int> values = new List<int>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => values = o.ValuesOf(i_start, i_end, s => s.FontSize), out o_detailedErrorCode);
            o_size = values.Count > 0 ? values[0] : 0;
            o_count = values.Count;
            return result;
        }

        public ushort GetFontStyle(int i_start, int i_end, out int o_style, out int o_count, out uint o_detailedErrorCode)
        {
            List<int> values = new List<int>();
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => values = o.ValuesOf(i_start, i_end, s => s.FontStyle), out o_detailedErrorCode);
            o_style = values.Count > 0 ? values[0] : 0;
            o_count = values.Count;
            return result;
        }

        public ushort SetFontSize(int i_start, int i_end, int i_size, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.Change(m_object, o =>
            {
                if (i_size <= 0)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                o.ApplyToRange(i_start, i_end, s => s.FontSize = i_size);
            }, out o_detailedErrorCode);
        }

        public ushort SetTextColor(int i_start, int i_end, uint i_color, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.Change(m_object, o => o.ApplyToRange(i_start, i_end, s => s.Color = i_color), out o_detailedErrorCode);
        }

        public ushort SetFontName(int i_start, int i_end, string i_name, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.Change(m_object, o =>
            {
                if (string.IsNullOrEmpty(i_name))
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                o.ApplyToRange(i_start, i_end, s => s.FontName = i_name);
            }, out o_detailedErrorCode);
        }

        public ushort SetFontStyle(int i_start, int i_end, int i_style, out uint o_detailedErrorCode)
        {
            return ICNPLEditObject.Change(m_object, o => o.ApplyToRange(i_start, i_end, s => s.FontStyle = i_style), out o_detailedErrorCode);
        }

        /// <summary>Sets transparency and char states from an IW_TEXT_STATE block.</summary>
        public ushort SetTextState(void* i_textState, out uint o_detailedErrorCode)
        {
            CNplTextState state = CNplTextState.Read((byte*)i_textState);
            return ICNPLEditObject.Change(m_object, o => CNplEditObject.ApplyTextState(o, state), out o_detailedErrorCode);
        }

        public ushort GetCharAdvanceWidth(out int[] o_widths, out uint o_detailedErrorCode)
        {
            int[] widths = new int[0];
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => widths = o.CharAdvanceWidths(), out o_detailedErrorCode);
            o_widths = widths;
            return result;
        }

        /// <summary>
        /// Replaces the characters i_start to i_end (-1: to the last) with a text of i_charNumber characters (text
        /// elements, as the caller counted them; the string carries its own length here); the new characters take an
        /// IW_CHAR_STATE (null: the state of i_start).
        /// </summary>
        public ushort ReplaceText(int i_start, int i_end, string i_text, int i_charNumber, void* i_charState, out uint o_detailedErrorCode)
        {
            CNplCharState state = i_charState == null ? null : CNplCharState.Read((byte*)i_charState);
            return ICNPLEditObject.Change(m_object, o =>
            {
                if (i_charNumber < 0)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                o.ReplaceText(i_start, i_end, i_text ?? string.Empty, state);
            }, out o_detailedErrorCode);
        }

        public ushort GetCharNum(out int o_count, out uint o_detailedErrorCode)
        {
            int count = 0;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => count = o.Text.Length, out o_detailedErrorCode);
            o_count = count;
            return result;
        }

        /// <summary>The text; the status is 0 (IwGetString success), as the engine holds the text itself.</summary>
        public ushort GetString(out string o_text, out int o_status, out uint o_detailedErrorCode)
        {
            string text = null;
            ushort result = CNplCall.Run<CNplEditObject>(m_object, o => text = o.Text, out o_detailedErrorCode);
            o_text = text;
            o_status = 0;
            return result;
        }
    }
}
