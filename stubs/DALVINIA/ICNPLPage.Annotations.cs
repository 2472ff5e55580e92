// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the page's entry points that make or hand out
// annotations and the contents editor (the annotation list, form fields and piece info are in ICNPLPage.cs /
// CNplPageAnnotations.cs). Numbers are 16.16 fixed point in PDF user space; rectangles come as left, top, right,
// bottom (top the greater y); state blocks are laid out as the wrappers' IW_* structures (see CNplStates).
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace DALVINIA
{
    public unsafe partial struct ICNPLPage
    {
        #region annotations

        /// <summary>The annotation at an index of the page's list (ICNPLAnnotation*).</summary>
        public ushort GetAnnotation(uint i_index, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                annotation = CNplAnnotation.At(p.Document, p.PdfPage, (int)i_index).Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>The annotation of the page with an ID (see ICNPLAnnotation.GetAnnotationID); NO_VALUE when there is none.</summary>
        public ushort GetAnnotationByID(uint i_id, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                foreach (PdfDictionary dictionary in CNplAnnotation.Dictionaries(p.PdfPage))
                {
                    if (dictionary == null)
                    {
                        continue;
                    }
                    CNplAnnotation candidate = CNplAnnotation.Of(p.Document, p.PdfPage, dictionary);
                    if (candidate.Id == i_id)
                    {
                        annotation = candidate.Pointer;
                        return;
                    }
                }
                throw CNplError.Fail(CNplError.NO_VALUE);
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>
        /// Makes an annotation of a type (IwAnnotationType) over a rectangle, with a path state (IW_PATH_STATE, null
        /// for none): square, circle, stamp and the other types that need no more than that.
        /// </summary>
        public ushort CreateAnnotation(int i_type, int i_left, int i_top, int i_right, int i_bottom, void* i_pathState,
            out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                annotation = Create(p, i_type, i_left, i_top, i_right, i_bottom, state).Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        private static CNplAnnotation Create(CNplPage i_page, int i_type, int i_left, int i_top, int i_right, int i_bottom, CNplPathState i_state)
        {
            i_page.RequireInDocument();
            CNplUndoManager.WillChange(i_page.Document, i_page.PdfPage);
            CNplAnnotation annotation = CNplAnnotation.Create(i_page.Document, i_page.PdfPage, i_type,
                CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom), CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top));
            if (i_state != null)
            {
                annotation.SetPathState(i_state);
            }
            return annotation;
        }

        /// <summary>Makes a text (note) annotation with an icon name (/Name, null for the default).</summary>
        public ushort CreateTextAnnotation(int i_left, int i_top, int i_right, int i_bottom, string i_name, void* i_pathState,
            int i_notShareableByWeb, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                CNplAnnotation text = Create(p, CNplAnnotation.TYPE_TEXT, i_left, i_top, i_right, i_bottom, state);
                if (!string.IsNullOrEmpty(i_name))
                {
                    text.Dictionary.Elements.SetName("/Name", "/" + i_name.TrimStart('/'));
                }
                text.Dictionary.Elements.SetBoolean("/Open", false);
                annotation = text.Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>
        /// Makes a free text annotation: path state (null for none), callout points (x, y pairs, null for none) with
        /// their end style (IwEndPointStyle) and end sizes (IW_END_POINT_SETTING, null for none), the text parts (one
        /// a line) with the states of their runs (IW_CHAR_STATE array); its appearance is written.
        /// </summary>
        public ushort CreateFreeTextAnnotation(int i_left, int i_top, int i_right, int i_bottom, void* i_pathState, int[] i_callout,
            int i_endStyle, void* i_endPointSetting, string[] i_texts, void* i_charStates, int i_count, int i_fontEmbed,
            out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            List<CNplCharState> states = i_charStates == null ? null : CNplCharState.ReadArray((byte*)i_charStates, i_count);
            byte[] setting = null;
            if (i_endPointSetting != null)
            {
                setting = new byte[52];
                System.Runtime.InteropServices.Marshal.Copy((IntPtr)i_endPointSetting, setting, 0, 52);
            }
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                CNplAnnotation freeText = Create(p, CNplAnnotation.TYPE_FREETEXT, i_left, i_top, i_right, i_bottom, state);
                freeText.SetProperty(i_texts, states);
                if (i_callout != null && i_callout.Length > 0)
                {
                    if (i_callout.Length != 4 && i_callout.Length != 6)
                    {
                        throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                    }
                    freeText.Dictionary.Elements["/CL"] = CNplValue.ArrayOfFixed(p.Document.Pdf, i_callout);
                    freeText.Dictionary.Elements.SetName("/IT", "/FreeTextCallout");
                    freeText.SetEndPointStyles(i_endStyle, i_endStyle, true);
                }
                freeText.EndPointSetting = setting;
                CNplAnnotationAppearance.Update(freeText);
                annotation = freeText.Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>Makes a line annotation from a start to an end point with end styles and end sizes (IW_END_POINT_SETTING, null for none).</summary>
        public ushort CreateLineAnnotation(int i_startX, int i_startY, int i_endX, int i_endY, void* i_pathState, int i_startStyle,
            int i_endStyle, void* i_endPointSetting, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            byte[] setting = null;
            if (i_endPointSetting != null)
            {
                setting = new byte[52];
                System.Runtime.InteropServices.Marshal.Copy((IntPtr)i_endPointSetting, setting, 0, 52);
            }
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                CNplAnnotation line = Create(p, CNplAnnotation.TYPE_LINE, Math.Min(i_startX, i_endX), Math.Max(i_startY, i_endY),
                    Math.Max(i_startX, i_endX), Math.Min(i_startY, i_endY), state);
                line.SetPoints("/L", new int[] { i_startX, i_startY, i_endX, i_endY });
                line.SetEndPointStyles(i_startStyle, i_endStyle, false);
                line.EndPointSetting = setting;
                annotation = line.Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>
        /// Makes a polygon, polyline (with end styles) or ink (one stroke) annotation from points (x, y pairs).
        /// </summary>
        public ushort CreatePolyAnnotation(int i_type, int[] i_points, void* i_pathState, int i_startStyle, int i_endStyle,
            void* i_endPointSetting, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            byte[] setting = null;
            if (i_endPointSetting != null)
            {
                setting = new byte[52];
                System.Runtime.InteropServices.Marshal.Copy((IntPtr)i_endPointSetting, setting, 0, 52);
            }
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                if (i_points == null || i_points.Length < 2 || i_points.Length % 2 != 0 ||
                    (i_type != CNplAnnotation.TYPE_POLYGON && i_type != CNplAnnotation.TYPE_POLYLINE && i_type != CNplAnnotation.TYPE_INK))
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                CNplAnnotation poly = Create(p, i_type, i_points[0], i_points[1], i_points[0], i_points[1], state);
                if (i_type == CNplAnnotation.TYPE_INK)
                {
                    PdfArray inks = new PdfArray(p.Document.Pdf);
                    inks.Elements.Add(CNplValue.ArrayOfFixed(p.Document.Pdf, i_points));
                    poly.Dictionary.Elements["/InkList"] = inks;
                    poly.FitRectToPoints();
                    CNplAnnotationAppearance.Update(poly);
                }
                else
                {
                    poly.SetPoints("/Vertices", i_points);
                }
                if (i_type == CNplAnnotation.TYPE_POLYLINE)
                {
                    poly.SetEndPointStyles(i_startStyle, i_endStyle, false);
                    poly.EndPointSetting = setting;
                }
                annotation = poly.Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>
        /// Makes a text markup annotation (highlight, underline, strike out, squiggly, redact) over quads (8 numbers
        /// each: top left, top right, bottom left, bottom right); for redact i_color (0xRRGGBB) is the overlay color.
        /// </summary>
        public ushort CreateMarkupAnnotation(int i_type, int[] i_quads, void* i_pathState, uint i_color, out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => annotation = CreateMarkup(p, i_type, i_quads, state, i_color).Pointer, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        private static CNplAnnotation CreateMarkup(CNplPage i_page, int i_type, int[] i_quads, CNplPathState i_state, uint i_color)
        {
            if (i_quads == null || i_quads.Length == 0 || i_quads.Length % 8 != 0 ||
                (i_type != CNplAnnotation.TYPE_HIGHLIGHT && i_type != CNplAnnotation.TYPE_UNDERLINE && i_type != CNplAnnotation.TYPE_STRIKEOUT &&
                 i_type != CNplAnnotation.TYPE_SQUIGGLY && i_type != CNplAnnotation.TYPE_REDACT))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            for (int i = 0; i < i_quads.Length; i += 2)
            {
                minX = Math.Min(minX, i_quads[i]);
                maxX = Math.Max(maxX, i_quads[i]);
                minY = Math.Min(minY, i_quads[i + 1]);
                maxY = Math.Max(maxY, i_quads[i + 1]);
            }
            CNplAnnotation markup = Create(i_page, i_type, minX, maxY, maxX, minY, i_state);
            markup.Dictionary.Elements["/QuadPoints"] = CNplValue.ArrayOfFixed(i_page.Document.Pdf, i_quads);
            if (i_type == CNplAnnotation.TYPE_REDACT)
            {
                markup.Dictionary.Elements["/IC"] = CNplValue.ColorArray(i_page.Document.Pdf, i_color);
            }
            return markup;
        }

        /// <summary>
        /// Makes a text markup annotation over character ranges of edit text objects (ICNPLEditText*; ranges as start,
        /// end pairs, end -1 for the last character).
        /// </summary>
        public ushort CreateMarkupAnnotationOnText(int i_type, IntPtr[] i_editTexts, int[] i_ranges, void* i_pathState,
            out IntPtr o_annotation, out uint o_detailedErrorCode)
        {
            CNplPathState state = i_pathState == null ? null : CNplPathState.Read((byte*)i_pathState);
            IntPtr annotation = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                if (i_editTexts == null || i_ranges == null || i_ranges.Length != i_editTexts.Length * 2)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                List<int> quads = new List<int>();
                for (int i = 0; i < i_editTexts.Length; i++)
                {
                    CNplEditObject text = CNplObject.FromPointer<CNplEditObject>(i_editTexts[i]);
                    if (text == null || text.Type != CNplEditObject.TYPE_TEXT)
                    {
                        throw CNplError.Fail(CNplError.EDIT_OBJECT_INVALID_TYPE);
                    }
                    double[] box = text.CharBox(i_ranges[i * 2], i_ranges[i * 2 + 1]);
                    foreach (double value in new double[] { box[0], box[3], box[2], box[3], box[0], box[1], box[2], box[1] })
                    {
                        quads.Add(CNplValue.ToFixed(value));
                    }
                }
                annotation = CreateMarkup(p, i_type, quads.ToArray(), state, 0).Pointer;
            }, out o_detailedErrorCode);
            o_annotation = annotation;
            return result;
        }

        /// <summary>Makes the popup of an annotation (ICNPLAnnotation*), closed, over a rectangle.</summary>
        public ushort CreatePopupAnnotation(int i_left, int i_top, int i_right, int i_bottom, IntPtr i_parent, out IntPtr o_popup, out uint o_detailedErrorCode)
        {
            IntPtr popup = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                CNplAnnotation parent = CNplObject.FromPointer<CNplAnnotation>(i_parent);
                if (parent == null || parent.PdfPage != p.PdfPage)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                CNplAnnotation created = Create(p, CNplAnnotation.TYPE_POPUP, i_left, i_top, i_right, i_bottom, null);
                created.Dictionary.Elements["/Parent"] = parent.Dictionary.Reference;
                created.Dictionary.Elements.SetBoolean("/Open", false);
                parent.Dictionary.Elements["/Popup"] = created.Dictionary.Reference;
                popup = created.Pointer;
            }, out o_detailedErrorCode);
            o_popup = popup;
            return result;
        }

        /// <summary>
        /// Adds copies of the annotations last copied or cut (see CNplCopyInfo) in a document (ICNPLDocument*, zero:
        /// the page's own) to the page, moved by dx, dy.
        /// </summary>
        public ushort PasteAnnotation(int i_dx, int i_dy, IntPtr i_sourceDocument, out IntPtr[] o_annotations, out uint o_detailedErrorCode)
        {
            List<IntPtr> annotations = new List<IntPtr>();
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                CNplDocument source = p.Document;
                if (i_sourceDocument != IntPtr.Zero)
                {
                    source = CNplObject.FromPointer<CNplDocument>(i_sourceDocument);
                    if (source == null)
                    {
                        throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                    }
                }
                CNplCopyInfo copy = CNplCopyInfo.LastOf(source);
                if (copy.Annotations == null || !copy.IsValid)
                {
                    throw CNplError.Fail(CNplError.NO_COPY_INFO);
                }
                CNplUndoManager.WillChange(p.Document, p.PdfPage);
                PdfArray annots = CNplAnnotation.Annots(p.PdfPage, true);
                foreach (PdfDictionary copied in copy.Annotations)
                {
                    PdfDictionary pasted = CNplPdfCopy.CopyAnnotation(copied, p.Document.Pdf);
                    pasted.Elements["/P"] = p.PdfPage.Reference;
                    pasted.Elements.SetString("/NM", Guid.NewGuid().ToString());
                    p.Document.Pdf.Internals.AddObject(pasted);
                    annots.Elements.Add(pasted.Reference);
                    CNplAnnotation annotation = CNplAnnotation.Of(p.Document, p.PdfPage, pasted);
                    annotation.Move(CNplValue.ToDouble(i_dx), CNplValue.ToDouble(i_dy));
                    annotations.Add(annotation.Pointer);
                }
                p.Document.MarkEdited(p.PdfPage);
            }, out o_detailedErrorCode);
            o_annotations = annotations.ToArray();
            return result;
        }

        #endregion

        #region contents editor

        /// <summary>The contents editor of the page (ICNPLContentsEditor*).</summary>
        public ushort GetContentsEditor(ref int io_patternMatchingOption, out IntPtr o_editor, out uint o_detailedErrorCode)
        {
            IntPtr editor = IntPtr.Zero;
            int option = io_patternMatchingOption;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                CNplContentsEditor pageEditor = CNplContentsEditor.ForPage(p.Document, p.PdfPage);
                pageEditor.PatternMatchingOption = option;
                editor = pageEditor.Pointer;
            }, out o_detailedErrorCode);
            o_editor = editor;
            return result;
        }

        #endregion
    }
}
