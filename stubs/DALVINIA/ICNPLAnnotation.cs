// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the entry points of the annotation interfaces
// (ICNPLAnnotation and the ICNPL*Annotation interfaces of the annotation types), over CNplAnnotation. Numbers are
// 16.16 fixed point in PDF user space (top is the greater y); state blocks are laid out as the wrappers' IW_*
// structures (see CNplStates); arrays the engine allocates are freed by the caller with FreeHGlobal.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DALVINIA
{
    public unsafe partial struct ICNPLAnnotation
    {
        public ushort GetTitle(out string o_title, out uint o_detailedErrorCode)
        {
            string title = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => title = a.GetText("/Subj"), out o_detailedErrorCode);
            o_title = title;
            return result;
        }

        public ushort SetTitle(string i_title, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetText("/Subj", i_title), out o_detailedErrorCode);
        }

        public ushort GetAuthor(out string o_author, out uint o_detailedErrorCode)
        {
            string author = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => author = a.GetText("/T"), out o_detailedErrorCode);
            o_author = author;
            return result;
        }

        public ushort SetAuthor(string i_author, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetText("/T", i_author), out o_detailedErrorCode);
        }

        /// <summary>Rectangle as left, top, right, bottom.</summary>
        public ushort GetRect(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            int[] rect = new int[4];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => rect = a.FixedRect, out o_detailedErrorCode);
            o_left = rect[0];
            o_top = rect[1];
            o_right = rect[2];
            o_bottom = rect[3];
            return result;
        }

        public ushort SetRect(int i_left, int i_top, int i_right, int i_bottom, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetRect(CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom),
                CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top)), out o_detailedErrorCode);
        }

        /// <summary>Moves the corner i_corner (IwCorner) to the point in an IW_DALVINIA_FIXED_POINT block.</summary>
        public ushort ResizeRect(void* i_point, int i_corner, out uint o_detailedErrorCode)
        {
            int x = ((int*)i_point)[0], y = ((int*)i_point)[1];
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.ResizeRect(CNplValue.ToDouble(x), CNplValue.ToDouble(y), i_corner), out o_detailedErrorCode);
        }

        /// <summary>The IwAnnotationType number of the annotation.</summary>
        public ushort GetType(out int o_type, out uint o_detailedErrorCode)
        {
            int type = CNplAnnotation.TYPE_UNKNOWN;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => type = a.Type, out o_detailedErrorCode);
            o_type = type;
            return result;
        }

        /// <summary>Fills an IW_DATE block with the creation date; NO_VALUE when the annotation has none.</summary>
        public ushort GetCreationDate(void* o_date, out uint o_detailedErrorCode)
        {
            CNplDate date = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => date = a.GetDate("/CreationDate"), out o_detailedErrorCode);
            if (date != null)
            {
                date.Write((byte*)o_date);
            }
            return result;
        }

        public ushort GetModifiedDate(void* o_date, out uint o_detailedErrorCode)
        {
            CNplDate date = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => date = a.GetDate("/M"), out o_detailedErrorCode);
            if (date != null)
            {
                date.Write((byte*)o_date);
            }
            return result;
        }

        public ushort SetModifiedDate(void* i_date, out uint o_detailedErrorCode)
        {
            CNplDate date = CNplDate.Read((byte*)i_date);
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetModifiedDate(date), out o_detailedErrorCode);
        }

        public ushort MoveAnnotation(int i_displacementX, int i_displacementY, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.Move(CNplValue.ToDouble(i_displacementX), CNplValue.ToDouble(i_displacementY)), out o_detailedErrorCode);
        }

        public ushort SetPrivateData(string i_privateData, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.PrivateData = i_privateData, out o_detailedErrorCode);
        }

        public ushort GetPrivateData(out string o_privateData, out uint o_detailedErrorCode)
        {
            string data = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => data = a.PrivateData, out o_detailedErrorCode);
            o_privateData = data;
            return result;
        }

        /// <summary>Fills an IW_PATH_STATE block with the members i_flags (IwValidPathStateFlag) asks for.</summary>
        public ushort GetPathState(uint i_flags, void* o_pathState, out uint o_detailedErrorCode)
        {
            CNplPathState state = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => state = a.PathState.Clone(), out o_detailedErrorCode);
            if (state != null)
            {
                state.Valid &= i_flags;
                state.Write((byte*)o_pathState);
            }
            return result;
        }

        public ushort SetPathState(void* i_pathState, out uint o_detailedErrorCode)
        {
            CNplPathState state = CNplPathState.Read((byte*)i_pathState);
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetPathState(state), out o_detailedErrorCode);
        }

        /// <summary>The popup of the annotation (ICNPLPopupAnnotation*), zero when it has none.</summary>
        public ushort GetPopup(out IntPtr o_popup, out uint o_detailedErrorCode)
        {
            IntPtr popup = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                if (a.PopupDictionary != null)
                {
                    popup = CNplAnnotation.Of(a.Document, a.PdfPage, a.PopupDictionary).Pointer;
                }
            }, out o_detailedErrorCode);
            o_popup = popup;
            return result;
        }

        public ushort IsHit(int i_x, int i_y, int i_margin, out int o_hit, out uint o_detailedErrorCode)
        {
            bool hit = false;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => hit = a.IsHit(CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y), CNplValue.ToDouble(i_margin)), out o_detailedErrorCode);
            o_hit = hit ? 1 : 0;
            return result;
        }

        public ushort IsHitRect(int i_left, int i_top, int i_right, int i_bottom, out int o_hit, out uint o_detailedErrorCode)
        {
            bool hit = false;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => hit = a.IsHit(CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom),
                CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top)), out o_detailedErrorCode);
            o_hit = hit ? 1 : 0;
            return result;
        }

        /// <summary>Bezier points of a cloudy border as x, y pairs (empty when the border is not cloudy).</summary>
        public ushort GetCloudBezierPoints(out int[] o_points, out uint o_detailedErrorCode)
        {
            int[] points = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => points = a.CloudBezierPoints(), out o_detailedErrorCode);
            o_points = points;
            return result;
        }

        /// <summary>Whether an IwEditAnnotationCommand may be used on the annotation.</summary>
        public ushort CanEdit(int i_command, out int o_canEdit, out uint o_detailedErrorCode)
        {
            bool can = false;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => can = a.CanEdit(i_command), out o_detailedErrorCode);
            o_canEdit = can ? 1 : 0;
            return result;
        }

        public ushort GetIndex(out uint o_index, out uint o_detailedErrorCode)
        {
            int index = 0;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => index = a.Index, out o_detailedErrorCode);
            o_index = (uint)index;
            return result;
        }

        /// <summary>Rotation in degrees (/Rotate).</summary>
        public ushort GetRotate(out int o_rotateAngle, out uint o_detailedErrorCode)
        {
            int rotate = 0;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => rotate = a.Rotate, out o_detailedErrorCode);
            o_rotateAngle = rotate;
            return result;
        }

        public ushort SetRotate(int i_rotateAngle, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.Rotate = i_rotateAngle, out o_detailedErrorCode);
        }

        /// <summary>States of the runs of characters from i_start to i_end as an engine-allocated IW_CHAR_STATE array.</summary>
        public ushort GetCharState(uint i_flags, int i_start, int i_end, out IntPtr o_charStates, out int o_count, out uint o_detailedErrorCode)
        {
            List<CNplCharState> states = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => states = a.GetCharStates(i_flags, i_start, i_end), out o_detailedErrorCode);
            o_count = states == null ? 0 : states.Count;
            o_charStates = states == null ? IntPtr.Zero : CNplCharState.WriteArray(states);
            return result;
        }

        public ushort GetString(out string o_text, out uint o_detailedErrorCode)
        {
            string text = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => text = a.Contents, out o_detailedErrorCode);
            o_text = text;
            return result;
        }

        /// <summary>Sets the text (parts joined by line breaks) and the states of its runs (IW_CHAR_STATE array).</summary>
        public ushort SetProperty(string[] i_texts, void* i_charStates, int i_count, out uint o_detailedErrorCode)
        {
            List<CNplCharState> states = i_charStates == null ? null : CNplCharState.ReadArray((byte*)i_charStates, i_count);
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetProperty(i_texts, states), out o_detailedErrorCode);
        }

        /// <summary>Indexes (in the page's annotations) of the group the annotation belongs to, the parent first; empty when it is in none.</summary>
        public ushort GetGroupIndex(out uint[] o_indexes, out uint o_detailedErrorCode)
        {
            List<uint> indexes = new List<uint>();
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                List<PdfSharp.Pdf.PdfDictionary> all = CNplAnnotation.Dictionaries(a.PdfPage);
                PdfSharp.Pdf.PdfDictionary parent = a.GroupParent ?? a.Dictionary;
                bool grouped = a.GroupParent != null;
                for (int i = 0; i < all.Count; i++)
                {
                    if (all[i] != null && all[i] != parent && CNplAnnotation.Of(a.Document, a.PdfPage, all[i]).GroupParent == parent)
                    {
                        grouped = true;
                        indexes.Add((uint)i);
                    }
                }
                if (grouped)
                {
                    indexes.Insert(0, (uint)all.IndexOf(parent));
                }
            }, out o_detailedErrorCode);
            o_indexes = indexes.ToArray();
            return result;
        }

        public ushort GetGroupParent(out int o_exists, out uint o_parentIndex, out uint o_detailedErrorCode)
        {
            int parentIndex = -1;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                if (a.GroupParent != null)
                {
                    parentIndex = CNplAnnotation.Dictionaries(a.PdfPage).IndexOf(a.GroupParent);
                }
            }, out o_detailedErrorCode);
            o_exists = parentIndex >= 0 ? 1 : 0;
            o_parentIndex = parentIndex >= 0 ? (uint)parentIndex : 0;
            return result;
        }

        public ushort GetAnnotationID(out uint o_id, out uint o_detailedErrorCode)
        {
            uint id = 0;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => id = a.Id, out o_detailedErrorCode);
            o_id = id;
            return result;
        }
    }

    public unsafe partial struct ICNPLPopupAnnotation
    {
        public ushort GetOpenFlag(out int o_open, out uint o_detailedErrorCode)
        {
            bool open = false;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => open = a.Open, out o_detailedErrorCode);
            o_open = open ? 1 : 0;
            return result;
        }

        public ushort SetOpenFlag(int i_open, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.Open = i_open != 0, out o_detailedErrorCode);
        }

        /// <summary>The annotation the popup belongs to (ICNPLAnnotation*), zero when it has none.</summary>
        public ushort GetParent(out IntPtr o_parent, out uint o_detailedErrorCode)
        {
            IntPtr parent = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                if (a.ParentDictionary != null)
                {
                    parent = CNplAnnotation.Of(a.Document, a.PdfPage, a.ParentDictionary).Pointer;
                }
            }, out o_detailedErrorCode);
            o_parent = parent;
            return result;
        }
    }

    public unsafe partial struct ICNPLStampAnnotation
    {
        /// <summary>Writes the stamp's image to a folder; the path of the file.</summary>
        public ushort GetImageResource(string i_destinationFolderPath, string i_prefix, out string o_filePath, out uint o_detailedErrorCode)
        {
            string path = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => path = CNplImageExport.WriteFirstImage(a.Dictionary, i_destinationFolderPath, i_prefix), out o_detailedErrorCode);
            o_filePath = path;
            return result;
        }

        /// <summary>Makes the stamp's appearance an image file, stretched over its rectangle.</summary>
        public ushort SetImage(string i_imagePath, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => CNplAnnotationAppearance.SetImage(a, i_imagePath), out o_detailedErrorCode);
        }

        public ushort GetContentsEditor(ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            return ICNPLFreeTextAnnotation.AppearanceEditor(m_object, ref io_patternMatchingOption, out o_editor, out o_detailedErrorCode);
        }

        public ushort UpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => CNplAnnotationAppearance.Update(a), out o_detailedErrorCode);
        }

        public ushort CancelUpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.AppearancePending = false, out o_detailedErrorCode);
        }

        public ushort WillUpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.AppearancePending = true, out o_detailedErrorCode);
        }

        /// <summary>The stamp's name (/Name), o_hasName 0 when it has none.</summary>
        public ushort GetName(out string o_name, out int o_hasName, out uint o_detailedErrorCode)
        {
            string name = null;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                string value = a.Dictionary.Elements.GetName("/Name");
                name = string.IsNullOrEmpty(value) ? null : value.TrimStart('/');
            }, out o_detailedErrorCode);
            o_name = name ?? string.Empty;
            o_hasName = name == null ? 0 : 1;
            return result;
        }
    }

    public unsafe partial struct ICNPLFreeTextAnnotation
    {
        /// <summary>The appearance editor of a stamp or free text annotation (ICNPLContentsEditor*).</summary>
        internal static ushort AppearanceEditor(IntPtr i_object, ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            IntPtr editor = IntPtr.Zero;
            int option = io_patternMatchingOption;
            ushort result = CNplCall.Run<CNplAnnotation>(i_object, a =>
            {
                CNplContentsEditor appearance = CNplContentsEditor.ForAnnotation(a);
                appearance.PatternMatchingOption = option;
                editor = appearance.Pointer;
            }, out o_detailedErrorCode);
            o_editor = editor;
            return result;
        }

        /// <summary>Sets the character spacing of the runs given (IW_CHAR_STATE array with start and end indexes).</summary>
        public ushort SetCharSpacing(void* i_charStates, int i_count, out uint o_detailedErrorCode)
        {
            List<CNplCharState> given = CNplCharState.ReadArray((byte*)i_charStates, i_count);
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                a.WillChange();
                foreach (CNplCharState spacing in given)
                {
                    foreach (CNplCharState state in a.CharStates)
                    {
                        bool overlaps = (spacing.EndIndex < 0 || state.StartIndex <= spacing.EndIndex) &&
                            (state.EndIndex < 0 || state.EndIndex >= spacing.StartIndex);
                        if (overlaps)
                        {
                            state.Spacing = spacing.Spacing;
                            state.Valid |= CNplCharState.SPACING;
                        }
                    }
                }
                a.Dictionary.Elements.SetString("/DA", a.CharStates[0].ToDefaultAppearance());
            }, out o_detailedErrorCode);
        }

        public ushort GetCharAdvanceWidth(out int[] o_widths, out uint o_detailedErrorCode)
        {
            int[] widths = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => widths = a.CharAdvanceWidths(), out o_detailedErrorCode);
            o_widths = widths;
            return result;
        }

        public ushort RemoveText(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetProperty(new string[0], null), out o_detailedErrorCode);
        }

        /// <summary>Appends text parts (each a line) with the states of their runs; the font is embedded when asked.</summary>
        public ushort AddText(string[] i_texts, void* i_charStates, int i_count, int i_fontEmbed, out uint o_detailedErrorCode)
        {
            List<CNplCharState> states = i_charStates == null ? new List<CNplCharState>() : CNplCharState.ReadArray((byte*)i_charStates, i_count);
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                string existing = a.Contents;
                List<string> parts = new List<string>();
                if (existing.Length > 0)
                {
                    parts.Add(existing);
                }
                int offset = existing.Length == 0 ? 0 : existing.Length + 1;
                List<CNplCharState> all = new List<CNplCharState>();
                if (existing.Length > 0)
                {
                    all.AddRange(a.CharStates);
                }
                foreach (CNplCharState state in states)
                {
                    CNplCharState moved = state.Clone();
                    moved.StartIndex += offset;
                    moved.EndIndex = moved.EndIndex < 0 ? -1 : moved.EndIndex + offset;
                    all.Add(moved);
                }
                parts.AddRange(i_texts ?? new string[0]);
                a.SetProperty(parts.ToArray(), all);
            }, out o_detailedErrorCode);
        }

        public ushort GetContentsEditor(ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            return AppearanceEditor(m_object, ref io_patternMatchingOption, out o_editor, out o_detailedErrorCode);
        }

        public ushort UpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => CNplAnnotationAppearance.Update(a), out o_detailedErrorCode);
        }

        public ushort CancelUpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.AppearancePending = false, out o_detailedErrorCode);
        }

        public ushort WillUpdateAppearance(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.AppearancePending = true, out o_detailedErrorCode);
        }

        /// <summary>Callout line points (/CL) as x, y pairs.</summary>
        public ushort GetCalloutPosition(out int[] o_points, out uint o_detailedErrorCode)
        {
            int[] points = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => points = a.GetPoints("/CL"), out o_detailedErrorCode);
            o_points = points;
            return result;
        }

        /// <summary>Sets the callout line (2 or 3 points, x, y pairs); the annotation becomes a callout.</summary>
        public ushort SetCalloutPosition(int[] i_points, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                if (i_points == null || (i_points.Length != 4 && i_points.Length != 6))
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                a.WillChange();
                a.Dictionary.Elements["/CL"] = CNplValue.ArrayOfFixed(a.Document.Pdf, i_points);
                a.Dictionary.Elements.SetName("/IT", "/FreeTextCallout");
            }, out o_detailedErrorCode);
        }

        public ushort GetCalloutEndStyle(out int o_style, out uint o_detailedErrorCode)
        {
            int style = 0;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => style = a.CalloutEndStyle, out o_detailedErrorCode);
            o_style = style;
            return result;
        }

        public ushort SetCalloutEndStyle(int i_style, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetEndPointStyles(i_style, i_style, true), out o_detailedErrorCode);
        }

        /// <summary>Keeps the sizes of the line ending shapes (IW_END_POINT_SETTING block, 52 bytes).</summary>
        public ushort SetDefaultEndPoint(void* i_setting, out uint o_detailedErrorCode)
        {
            return ICNPLLineAnnotation.KeepEndPointSetting(m_object, i_setting, out o_detailedErrorCode);
        }

        /// <summary>Index of the character at a point, -1 for none.</summary>
        public ushort IsHitChar(int i_x, int i_y, out int o_index, out uint o_detailedErrorCode)
        {
            int index = -1;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => index = a.IsHitChar(CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y)), out o_detailedErrorCode);
            o_index = index;
            return result;
        }

        /// <summary>Inner rectangle (text area) as left, top, right, bottom.</summary>
        public ushort GetInnerRect(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] inner = new double[4];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => inner = a.InnerRect(), out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(inner[0]);
            o_top = CNplValue.ToFixed(inner[3]);
            o_right = CNplValue.ToFixed(inner[2]);
            o_bottom = CNplValue.ToFixed(inner[1]);
            return result;
        }

        public ushort SetInnerRect(int i_left, int i_top, int i_right, int i_bottom, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetInnerRect(CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom),
                CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top)), out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLLineAnnotation
    {
        internal static ushort KeepEndPointSetting(IntPtr i_object, void* i_setting, out uint o_detailedErrorCode)
        {
            byte[] setting = new byte[52];
            Marshal.Copy((IntPtr)i_setting, setting, 0, 52);
            return CNplCall.Run<CNplAnnotation>(i_object, a => a.EndPointSetting = setting, out o_detailedErrorCode);
        }

        /// <summary>One end of the line (/L): i_end 0 the start, 1 the end.</summary>
        public ushort GetPosition(int i_end, out int o_x, out int o_y, out uint o_detailedErrorCode)
        {
            int[] line = new int[4];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                int[] points = a.GetPoints("/L");
                if (points.Length != 4)
                {
                    throw CNplError.Fail(CNplError.NO_VALUE);
                }
                line = points;
            }, out o_detailedErrorCode);
            o_x = line[i_end == 0 ? 0 : 2];
            o_y = line[i_end == 0 ? 1 : 3];
            return result;
        }

        public ushort SetPosition(int i_end, int i_x, int i_y, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                int[] points = a.GetPoints("/L");
                if (points.Length != 4)
                {
                    points = new int[4];
                }
                points[i_end == 0 ? 0 : 2] = i_x;
                points[i_end == 0 ? 1 : 3] = i_y;
                a.SetPoints("/L", points);
            }, out o_detailedErrorCode);
        }

        public ushort GetEndPointStyle(out int o_startStyle, out int o_endStyle, out uint o_detailedErrorCode)
        {
            return ICNPLPolylineAnnotation.EndPointStyles(m_object, out o_startStyle, out o_endStyle, out o_detailedErrorCode);
        }

        public ushort SetEndPointStyle(int i_startStyle, int i_endStyle, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetEndPointStyles(i_startStyle, i_endStyle, false), out o_detailedErrorCode);
        }

        public ushort SetDefaultEndPoint(void* i_setting, out uint o_detailedErrorCode)
        {
            return KeepEndPointSetting(m_object, i_setting, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLPolygonAnnotation
    {
        /// <summary>The vertices (/Vertices) as x, y pairs.</summary>
        public ushort GetVerticesPosition(out int[] o_points, out uint o_detailedErrorCode)
        {
            int[] points = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => points = a.GetPoints("/Vertices"), out o_detailedErrorCode);
            o_points = points;
            return result;
        }

        public ushort SetVerticesPosition(int[] i_points, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetPoints("/Vertices", i_points), out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLPolylineAnnotation
    {
        internal static ushort EndPointStyles(IntPtr i_object, out int o_startStyle, out int o_endStyle, out uint o_detailedErrorCode)
        {
            int[] styles = new int[2];
            ushort result = CNplCall.Run<CNplAnnotation>(i_object, a => styles = a.EndPointStyles(), out o_detailedErrorCode);
            o_startStyle = styles[0];
            o_endStyle = styles[1];
            return result;
        }

        public ushort GetVerticesPosition(out int[] o_points, out uint o_detailedErrorCode)
        {
            int[] points = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a => points = a.GetPoints("/Vertices"), out o_detailedErrorCode);
            o_points = points;
            return result;
        }

        public ushort SetVerticesPosition(int[] i_points, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetPoints("/Vertices", i_points), out o_detailedErrorCode);
        }

        public ushort GetEndPointStyle(out int o_startStyle, out int o_endStyle, out uint o_detailedErrorCode)
        {
            return EndPointStyles(m_object, out o_startStyle, out o_endStyle, out o_detailedErrorCode);
        }

        public ushort SetEndPointStyle(int i_startStyle, int i_endStyle, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a => a.SetEndPointStyles(i_startStyle, i_endStyle, false), out o_detailedErrorCode);
        }

        public ushort SetDefaultEndPoint(void* i_setting, out uint o_detailedErrorCode)
        {
            return ICNPLLineAnnotation.KeepEndPointSetting(m_object, i_setting, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLInkAnnotation
    {
        /// <summary>Adds a stroke (x, y pairs) to /InkList.</summary>
        public ushort AddInkPoints(int[] i_points, int i_updateAppearance, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                if (i_points == null || i_points.Length < 2 || i_points.Length % 2 != 0)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                a.WillChange();
                PdfSharp.Pdf.PdfArray inks = new PdfSharp.Pdf.PdfArray(a.Document.Pdf);
                PdfSharp.Pdf.PdfArray old = a.Dictionary.Elements.GetArray("/InkList");
                if (old != null)
                {
                    foreach (PdfSharp.Pdf.PdfItem stroke in old.Elements)
                    {
                        inks.Elements.Add(stroke);
                    }
                }
                inks.Elements.Add(CNplValue.ArrayOfFixed(a.Document.Pdf, i_points));
                a.Dictionary.Elements["/InkList"] = inks;
                a.FitRectToPoints();
                if (i_updateAppearance != 0)
                {
                    CNplAnnotationAppearance.Update(a);
                }
            }, out o_detailedErrorCode);
        }

        public ushort GetNumInks(out int o_count, out uint o_detailedErrorCode)
        {
            int count = 0;
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                PdfSharp.Pdf.PdfArray inks = a.Dictionary.Elements.GetArray("/InkList");
                count = inks == null ? 0 : inks.Elements.Count;
            }, out o_detailedErrorCode);
            o_count = count;
            return result;
        }

        /// <summary>The points of stroke i_index (x, y pairs); the strokes are polylines, not bezier curves.</summary>
        public ushort GetInkPoints(int i_index, out int[] o_points, out int o_isBezier, out uint o_detailedErrorCode)
        {
            int[] points = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                PdfSharp.Pdf.PdfArray inks = a.Dictionary.Elements.GetArray("/InkList");
                if (inks == null || i_index < 0 || i_index >= inks.Elements.Count)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                PdfSharp.Pdf.PdfItem stroke = inks.Elements[i_index];
                PdfSharp.Pdf.Advanced.PdfReference reference = stroke as PdfSharp.Pdf.Advanced.PdfReference;
                points = CNplValue.FixedArray((reference != null ? reference.Value : stroke) as PdfSharp.Pdf.PdfArray);
            }, out o_detailedErrorCode);
            o_points = points;
            o_isBezier = 0;
            return result;
        }

        public ushort ClearInkPoints(int i_updateAppearance, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplAnnotation>(m_object, a =>
            {
                a.WillChange();
                a.Dictionary.Elements["/InkList"] = new PdfSharp.Pdf.PdfArray(a.Document.Pdf);
                if (i_updateAppearance != 0)
                {
                    CNplAnnotationAppearance.Update(a);
                }
            }, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLHighlightAnnotation
    {
        /// <summary>The quads (/QuadPoints) of a text markup annotation, 8 numbers (4 corners) each.</summary>
        internal static ushort QuadPoints(IntPtr i_object, out int[] o_quads, out uint o_detailedErrorCode)
        {
            int[] quads = new int[0];
            ushort result = CNplCall.Run<CNplAnnotation>(i_object, a => quads = a.GetPoints("/QuadPoints"), out o_detailedErrorCode);
            o_quads = quads;
            return result;
        }

        public ushort GetQuadPoints(out int[] o_quads, out uint o_detailedErrorCode)
        {
            return QuadPoints(m_object, out o_quads, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLUnderlineAnnotation
    {
        public ushort GetQuadPoints(out int[] o_quads, out uint o_detailedErrorCode)
        {
            return ICNPLHighlightAnnotation.QuadPoints(m_object, out o_quads, out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLStrikeOutAnnotation
    {
        public ushort GetQuadPoints(out int[] o_quads, out uint o_detailedErrorCode)
        {
            return ICNPLHighlightAnnotation.QuadPoints(m_object, out o_quads, out o_detailedErrorCode);
        }
    }
}
