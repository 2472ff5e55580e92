// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the contents editor (ICNPLContentsEditor) of a page, of
// the appearance of a stamp or free text annotation, or of the children of a group. It holds the edit objects it
// made and writes them as a content stream of their own: for a page a stream added to the page's /Contents
// (rewritten on each update), for an annotation its normal appearance (/AP /N). The page's existing content is
// kept as it is and is not taken apart into objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    /// <summary>Resources (fonts, images, graphics states, properties) of a page or form, as content streams name them.</summary>
    internal sealed class CNplResources
    {
        private readonly PdfDocument m_pdf;
        private readonly PdfDictionary m_resources;

        internal CNplResources(PdfDocument i_pdf, PdfDictionary i_resources)
        {
            m_pdf = i_pdf;
            m_resources = i_resources;
        }

        private PdfDictionary Category(string i_key)
        {
            PdfDictionary category = m_resources.Elements.GetDictionary(i_key);
            if (category == null)
            {
                category = new PdfDictionary(m_pdf);
                m_resources.Elements[i_key] = category;
            }
            return category;
        }

        private static string FreeName(PdfDictionary i_category, string i_prefix)
        {
            for (int i = 1; ; i++)
            {
                string name = i_prefix + i.ToString(CultureInfo.InvariantCulture);
                if (!i_category.Elements.ContainsKey("/" + name))
                {
                    return name;
                }
            }
        }

        /// <summary>A standard 14 font for a font name and IwFontStyle (italic 1, bold 0x10).</summary>
        internal string AddStandardFont(string i_fontName, int i_fontStyle)
        {
            string name = (i_fontName ?? string.Empty).ToLowerInvariant();
            bool bold = (i_fontStyle & 0x10) != 0 || name.Contains("bold");
            bool italic = (i_fontStyle & 0x1) != 0 || name.Contains("italic") || name.Contains("oblique");
            string family = name.Contains("times") || name.Contains("serif") && !name.Contains("sans") ? "Times" :
                (name.Contains("courier") || name.Contains("mono") ? "Courier" : "Helvetica");
            string baseFont;
            if (family == "Times")
            {
                baseFont = bold ? (italic ? "Times-BoldItalic" : "Times-Bold") : (italic ? "Times-Italic" : "Times-Roman");
            }
            else
            {
                baseFont = family + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : string.Empty));
            }
            PdfDictionary fonts = Category("/Font");
            foreach (string key in fonts.Elements.Keys)
            {
                PdfDictionary font = CNplAnnotation.Resolve(fonts.Elements[key]);
                if (font != null && font.Elements.GetName("/BaseFont") == "/" + baseFont && font.Elements.GetName("/Encoding") == "/WinAnsiEncoding")
                {
                    return key.TrimStart('/');
                }
            }
            PdfDictionary newFont = new PdfDictionary(m_pdf);
            newFont.Elements.SetName("/Type", "/Font");
            newFont.Elements.SetName("/Subtype", "/Type1");
            newFont.Elements.SetName("/BaseFont", "/" + baseFont);
            newFont.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            m_pdf.Internals.AddObject(newFont);
            string newName = FreeName(fonts, "IWF");
            fonts.Elements["/" + newName] = newFont.Reference;
            return newName;
        }

        /// <summary>An image XObject of image file bytes; the name it already has when that is still in the resources.</summary>
        internal string AddImage(byte[] i_data, string i_name)
        {
            PdfDictionary images = Category("/XObject");
            if (!string.IsNullOrEmpty(i_name) && images.Elements.ContainsKey("/" + i_name))
            {
                return i_name;
            }
            XImage image = XImage.FromStream(new MemoryStream(i_data));
            PdfImage pdfImage = new PdfImage(m_pdf, image);
            if (!pdfImage.IsIndirect)
            {
                m_pdf.Internals.AddObject(pdfImage);
            }
            string name = string.IsNullOrEmpty(i_name) ? FreeName(images, "IWIm") : i_name;
            images.Elements["/" + name] = pdfImage.Reference;
            return name;
        }

        /// <summary>
        /// A form XObject of a page of the document (its content streams and resources), for drawing it onto another;
        /// the name it already has when that is still in the resources, null when there is neither.
        /// </summary>
        internal string AddPageForm(PdfPage i_page, string i_name)
        {
            PdfDictionary forms = Category("/XObject");
            if (!string.IsNullOrEmpty(i_name) && forms.Elements.ContainsKey("/" + i_name))
            {
                return i_name;
            }
            if (i_page == null)
            {
                return null;
            }
            PdfDictionary form = new PdfDictionary(m_pdf);
            form.Elements.SetName("/Type", "/XObject");
            form.Elements.SetName("/Subtype", "/Form");
            form.Elements.SetRectangle("/BBox", i_page.MediaBox);
            form.Elements["/Resources"] = i_page.Resources.Reference != null ? (PdfItem)i_page.Resources.Reference : i_page.Resources;
            MemoryStream content = new MemoryStream();
            PdfItem contents = i_page.Elements["/Contents"];
            PdfArray array = contents as PdfArray ?? (contents is PdfReference ? ((PdfReference)contents).Value as PdfArray : null);
            List<PdfItem> streams = new List<PdfItem>();
            if (array != null)
            {
                streams.AddRange(array.Elements);
            }
            else if (contents != null)
            {
                streams.Add(contents);
            }
            foreach (PdfItem item in streams)
            {
                PdfDictionary stream = CNplAnnotation.Resolve(item);
                if (stream != null && stream.Stream != null)
                {
                    byte[] bytes = stream.Stream.UnfilteredValue;
                    content.Write(bytes, 0, bytes.Length);
                    content.WriteByte((byte)'\n');
                }
            }
            m_pdf.Internals.AddObject(form);
            form.CreateStream(content.ToArray());
            string name = string.IsNullOrEmpty(i_name) ? FreeName(forms, "IWFm") : i_name;
            forms.Elements["/" + name] = form.Reference;
            return name;
        }

        /// <summary>A graphics state with fill and stroke opacity.</summary>
        internal string AddTransparency(double i_fill, double i_stroke)
        {
            PdfDictionary states = Category("/ExtGState");
            PdfDictionary state = new PdfDictionary(m_pdf);
            state.Elements.SetName("/Type", "/ExtGState");
            state.Elements["/ca"] = new PdfReal(Math.Round(i_fill, 4));
            state.Elements["/CA"] = new PdfReal(Math.Round(i_stroke, 4));
            string name = FreeName(states, "IWGs");
            states.Elements["/" + name] = state;
            return name;
        }

        /// <summary>A property list naming an optional content group (for /OC ... BDC).</summary>
        internal string AddProperties(CNplOptionalContent i_optionalContent)
        {
            PdfDictionary properties = Category("/Properties");
            foreach (string key in properties.Elements.Keys)
            {
                if (ReferenceEquals(CNplAnnotation.Resolve(properties.Elements[key]), i_optionalContent.Group))
                {
                    return key.TrimStart('/');
                }
            }
            string name = FreeName(properties, "IWOC");
            properties.Elements["/" + name] = i_optionalContent.Group.Reference;
            return name;
        }

        /// <summary>A PDF string literal in WinAnsi; characters outside it become '?'.</summary>
        internal static string TextLiteral(string i_text)
        {
            StringBuilder literal = new StringBuilder("(");
            Encoding ansi = Encoding.GetEncoding(1252, EncoderFallback.ReplacementFallback, DecoderFallback.ReplacementFallback);
            foreach (char c in i_text)
            {
                byte[] bytes = ansi.GetBytes(new char[] { c });
                byte b = bytes.Length == 1 ? bytes[0] : (byte)'?';
                if (b == '(' || b == ')' || b == '\\')
                {
                    literal.Append('\\').Append((char)b);
                }
                else if (b < 32 || b > 126)
                {
                    literal.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
                }
                else
                {
                    literal.Append((char)b);
                }
            }
            return literal.Append(')').ToString();
        }
    }

    /// <summary>An engine contents editor.</summary>
    internal sealed class CNplContentsEditor : CNplObject, ICNplRebindable
    {
        // IwOverlapOrder numbers
        private const int ORDER_TO_BOTTOM = 0, ORDER_DOWN = 1, ORDER_UP = 2, ORDER_TO_TOP = 3;

        private List<CNplEditObject> m_objects = new List<CNplEditObject>();
        private PdfDictionary m_stream;
        private int m_notedPage = -1;
        private int m_notedStream = -1;

        private CNplContentsEditor(CNplDocument i_document)
        {
            Document = i_document;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The page a page editor writes to (null for the editor of an annotation appearance or group).</summary>
        internal PdfPage PdfPage { get; private set; }

        /// <summary>The annotation whose appearance the editor writes (stamp, free text).</summary>
        internal CNplAnnotation Annotation { get; private set; }

        /// <summary>The group or bates number whose children the editor holds.</summary>
        internal CNplEditObject Group { get; private set; }

        /// <summary>True: the page is written by UpdatePageContents only; false: after each change.</summary>
        internal bool ManualUpdate { get; set; }

        /// <summary>IwPatternMatchingOption the editor was asked for (kept; the page content is not taken apart).</summary>
        internal int PatternMatchingOption { get; set; }

        #region editors

        /// <summary>The editor of a page, made on first use and kept for the document.</summary>
        internal static CNplContentsEditor ForPage(CNplDocument i_document, PdfPage i_page)
        {
            CNplContentsEditor editor = FindForPage(i_document, i_page);
            if (editor == null)
            {
                CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
                editor = new CNplContentsEditor(i_document);
                editor.PdfPage = i_page;
                parts.PageEditors.Add(parts.Own(editor));
                parts.AddRebindable(editor);
            }
            return editor;
        }

        internal static CNplContentsEditor FindForPage(CNplDocument i_document, PdfPage i_page)
        {
            foreach (CNplContentsEditor editor in CNplDocumentParts.Of(i_document).PageEditors)
            {
                if (editor.PdfPage == i_page)
                {
                    return editor;
                }
            }
            return null;
        }

        /// <summary>The appearance editor of a stamp or free text annotation.</summary>
        internal static CNplContentsEditor ForAnnotation(CNplAnnotation i_annotation)
        {
            if (i_annotation.AppearanceEditor == null)
            {
                CNplContentsEditor editor = new CNplContentsEditor(i_annotation.Document);
                editor.Annotation = i_annotation;
                editor.ManualUpdate = true;
                i_annotation.AppearanceEditor = CNplDocumentParts.Of(i_annotation.Document).Own(editor);
            }
            return i_annotation.AppearanceEditor;
        }

        /// <summary>The editor over the children of a group or bates number.</summary>
        internal static CNplContentsEditor ForGroup(CNplEditObject i_group)
        {
            if (i_group.ChildEditor == null)
            {
                CNplDocument document = i_group.Editor.Document;
                CNplContentsEditor editor = new CNplContentsEditor(document);
                editor.Group = i_group;
                editor.m_objects = i_group.Children;
                foreach (CNplEditObject child in i_group.Children)
                {
                    child.Editor = editor;
                }
                i_group.ChildEditor = CNplDocumentParts.Of(document).Own(editor);
            }
            return i_group.ChildEditor;
        }

        #endregion

        #region objects

        internal int Count
        {
            get { return m_objects.Count; }
        }

        /// <summary>Takes every object out of the editor.</summary>
        internal void Clear()
        {
            WillChange();
            foreach (CNplEditObject item in m_objects)
            {
                item.Editor = null;
            }
            m_objects.Clear();
        }

        internal bool Contains(CNplEditObject i_object)
        {
            return m_objects.Contains(i_object);
        }

        internal CNplEditObject Get(int i_index)
        {
            if (i_index < 0 || i_index >= m_objects.Count)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return m_objects[i_index];
        }

        private List<CNplEditObject> GetMany(int[] i_indexes)
        {
            if (i_indexes == null || i_indexes.Length == 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<CNplEditObject> objects = new List<CNplEditObject>();
            foreach (int index in i_indexes)
            {
                CNplEditObject item = Get(index);
                if (!objects.Contains(item))
                {
                    objects.Add(item);
                }
            }
            return objects;
        }

        internal List<CNplEditObject> CloneObjects()
        {
            return CNplEditObject.CloneList(m_objects);
        }

        /// <summary>Takes a list of objects (from an undo snapshot) as the editor's objects.</summary>
        internal void RestoreObjects(List<CNplEditObject> i_objects)
        {
            foreach (CNplEditObject item in m_objects)
            {
                item.Editor = null;
            }
            m_objects = i_objects;
            Adopt(m_objects);
            Update();
        }

        private void Adopt(IEnumerable<CNplEditObject> i_objects)
        {
            foreach (CNplEditObject item in i_objects)
            {
                item.Editor = this;
                item.ChildEditor = null;
            }
        }

        /// <summary>Notes a change to come (the undo manager snapshots the page of the editor).</summary>
        internal void WillChange()
        {
            PdfPage page = PagePdf;
            if (page != null)
            {
                CNplUndoManager.WillChange(Document, page);
            }
        }

        /// <summary>Ends a change: writes the content again unless the editor updates by hand.</summary>
        internal void Changed()
        {
            if (Group != null)
            {
                Group.Editor.Changed();
                return;
            }
            Document.MarkEdited(PagePdf);
            if (!ManualUpdate)
            {
                Update();
            }
        }

        /// <summary>The page the editor's objects end up on.</summary>
        private PdfPage PagePdf
        {
            get
            {
                if (PdfPage != null)
                {
                    return PdfPage;
                }
                if (Annotation != null)
                {
                    return Annotation.PdfPage;
                }
                return Group != null && Group.Editor != null ? Group.Editor.PagePdf : null;
            }
        }

        private CNplEditObject Add(CNplEditObject i_object)
        {
            WillChange();
            i_object.Editor = this;
            m_objects.Add(i_object);
            Changed();
            return i_object;
        }

        internal CNplEditObject CreateShape(int i_type, double[] i_points, CNplPathState i_state)
        {
            CNplEditObject shape = new CNplEditObject(i_type);
            shape.Points.AddRange(i_points);
            if (i_state != null)
            {
                shape.PathState.Merge(i_state);
                if ((i_state.Valid & CNplPathState.ROTATE) != 0)
                {
                    shape.Rotate = CNplValue.ToDouble(i_state.Rotate);
                }
            }
            return Add(shape);
        }

        internal CNplEditObject CreateRoundRect(double[] i_rect, double i_radiusX, double i_radiusY, CNplPathState i_state)
        {
            if (i_radiusX < 0 || i_radiusY < 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            CNplEditObject shape = new CNplEditObject(CNplEditObject.TYPE_ROUNDRECT);
            shape.Points.AddRange(i_rect);
            shape.RadiusX = i_radiusX;
            shape.RadiusY = i_radiusY;
            if (i_state != null)
            {
                shape.PathState.Merge(i_state);
            }
            return Add(shape);
        }

        internal CNplEditObject CreatePolyShape(double[] i_points, bool i_closed, CNplPathState i_state)
        {
            if (i_points.Length < 4 || i_points.Length % 2 != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            CNplEditObject shape = new CNplEditObject(CNplEditObject.TYPE_POLYSHAPE);
            shape.Points.AddRange(i_points);
            shape.Closed = i_closed;
            if (i_state != null)
            {
                shape.PathState.Merge(i_state);
            }
            return Add(shape);
        }

        /// <summary>An image object of image file bytes in a rectangle; UNSUPPORTED_IMAGE when PDFsharp cannot read them.</summary>
        internal CNplEditObject CreateImage(double[] i_rect, byte[] i_data, int i_format, CNplImageState i_state)
        {
            if (i_data == null || i_data.Length == 0)
            {
                throw CNplError.Fail(CNplError.NO_SOURCE_DATA);
            }
            try
            {
                XImage.FromStream(new MemoryStream(i_data)).Dispose();
            }
            catch (Exception e)
            {
                throw new CNplException(CNplError.UNSUPPORTED_IMAGE, 0, e);
            }
            CNplEditObject image = new CNplEditObject(CNplEditObject.TYPE_IMAGE);
            image.Points.AddRange(i_rect);
            image.ImageData = i_data;
            image.ImageFormat = i_format;
            if (i_state != null)
            {
                image.Rotate = CNplValue.ToDouble(i_state.Rotate);
                image.PathState.TransFill = image.PathState.TransStroke = i_state.Transparency;
            }
            return Add(image);
        }

        internal CNplEditObject CreateText(double i_x, double i_y, string i_text, CNplTextState i_state, bool i_fontEmbed)
        {
            CNplEditObject text = new CNplEditObject(CNplEditObject.TYPE_TEXT);
            text.Points.Add(i_x);
            text.Points.Add(i_y);
            text.Text = i_text ?? string.Empty;
            text.FontEmbed = i_fontEmbed;
            CNplEditObject.ApplyTextState(text, i_state);
            return Add(text);
        }

        internal bool Remove(int[] i_indexes)
        {
            List<CNplEditObject> objects = GetMany(i_indexes);
            WillChange();
            foreach (CNplEditObject item in objects)
            {
                m_objects.Remove(item);
                item.Editor = null;
            }
            Changed();
            return true;
        }

        internal bool Move(int[] i_indexes, double i_dx, double i_dy)
        {
            List<CNplEditObject> objects = GetMany(i_indexes);
            WillChange();
            foreach (CNplEditObject item in objects)
            {
                item.Move(i_dx, i_dy);
            }
            Changed();
            return true;
        }

        /// <summary>Puts objects into a new group (or bates number) at the place of the first of them.</summary>
        internal CNplEditObject MakeGroup(int[] i_indexes, int i_type, bool i_form, string i_batesContents)
        {
            List<CNplEditObject> objects = GetMany(i_indexes);
            WillChange();
            int position = m_objects.Count;
            foreach (CNplEditObject item in objects)
            {
                position = Math.Min(position, m_objects.IndexOf(item));
            }
            objects.Sort(delegate(CNplEditObject a, CNplEditObject b) { return m_objects.IndexOf(a).CompareTo(m_objects.IndexOf(b)); });
            CNplEditObject group = new CNplEditObject(i_type);
            group.FormGroup = i_form;
            group.BatesContents = i_batesContents;
            foreach (CNplEditObject item in objects)
            {
                m_objects.Remove(item);
                item.Editor = null;
                group.Children.Add(item);
            }
            group.Editor = this;
            m_objects.Insert(position, group);
            Changed();
            return group;
        }

        /// <summary>Puts the children of a group (or bates number) back in its place.</summary>
        internal bool Ungroup(int i_index, int i_type)
        {
            CNplEditObject group = Get(i_index);
            if (group.Type != i_type)
            {
                throw CNplError.Fail(CNplError.EDIT_OBJECT_INVALID_TYPE);
            }
            WillChange();
            m_objects.RemoveAt(i_index);
            group.Editor = null;
            m_objects.InsertRange(i_index, group.Children);
            Adopt(group.Children);
            Changed();
            return true;
        }

        internal void ChangeOverlapOrder(int i_index, int i_order)
        {
            CNplEditObject item = Get(i_index);
            int target;
            switch (i_order)
            {
                case ORDER_TO_BOTTOM: target = 0; break;
                case ORDER_DOWN: target = Math.Max(0, i_index - 1); break;
                case ORDER_UP: target = Math.Min(m_objects.Count - 1, i_index + 1); break;
                case ORDER_TO_TOP: target = m_objects.Count - 1; break;
                default: throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            WillChange();
            m_objects.RemoveAt(i_index);
            m_objects.Insert(target, item);
            Changed();
        }

        /// <summary>Keeps copies of objects for pasting; cutting removes them.</summary>
        internal bool Copy(int[] i_indexes, bool i_cut)
        {
            List<CNplEditObject> objects = GetMany(i_indexes);
            CNplDocumentParts parts = CNplDocumentParts.Of(Document);
            parts.LastCopy = parts.Own(new CNplCopyInfo(Document, null, CNplEditObject.CloneList(objects)));
            if (i_cut)
            {
                Remove(i_indexes);
            }
            return true;
        }

        /// <summary>Adds copies of the objects last copied in a document (this one when null), moved by dx, dy.</summary>
        internal List<CNplEditObject> Paste(double i_dx, double i_dy, CNplDocument i_source)
        {
            CNplCopyInfo copy = CNplCopyInfo.LastOf(i_source ?? Document);
            if (copy.EditObjects == null || !copy.IsValid)
            {
                throw CNplError.Fail(CNplError.NO_EDIT_OBJECT_FOR_PASTE);
            }
            WillChange();
            List<CNplEditObject> pasted = CNplEditObject.CloneList(copy.EditObjects);
            foreach (CNplEditObject item in pasted)
            {
                if (copy.Document != Document)
                {
                    item.ResourceName = null;
                    item.OptionalContent = null;
                    item.PieceInfo = null;
                }
                item.Move(i_dx, i_dy);
                item.Editor = this;
                m_objects.Add(item);
            }
            Changed();
            return pasted;
        }

        /// <summary>
        /// Draws another page of the document onto this one as an object: a group holding an image-free copy is not
        /// possible without taking the page apart, so the page is written as a form XObject object.
        /// </summary>
        internal void ImposePage(PdfPage i_source, double i_x, double i_y, double i_zoom, int i_rotate, double[] i_clip)
        {
            if (PdfPage == null || i_source == null || i_zoom <= 0 || i_rotate % 90000 != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            WillChange();
            CNplEditObject form = new CNplEditObject(CNplEditObject.TYPE_IMAGE);
            form.ImposedPage = i_source;
            form.ImposeZoom = i_zoom;
            form.Rotate = i_rotate / 1000.0;
            double width = i_source.Width.Point * i_zoom, height = i_source.Height.Point * i_zoom;
            form.Points.AddRange(new double[] { i_x, i_y - height, i_x + width, i_y });
            form.Clip = i_clip;
            form.Editor = this;
            m_objects.Add(form);
            Changed();
        }

        #endregion

        #region writing

        /// <summary>Writes the objects: the page's editor stream, the annotation's appearance, or (for a group) the page.</summary>
        internal void Update()
        {
            if (Group != null)
            {
                if (Group.Editor != null)
                {
                    Group.Editor.Update();
                }
                return;
            }
            if (Annotation != null)
            {
                WriteAppearance();
                return;
            }
            WritePage();
        }

        private void WritePage()
        {
            PdfDocument pdf = Document.Pdf;
            CNplResources resources = new CNplResources(pdf, PdfPage.Resources);
            StringBuilder content = new StringBuilder("Q\n");
            foreach (CNplEditObject item in m_objects)
            {
                item.Render(content, resources);
            }
            if (m_stream == null)
            {
                if (m_objects.Count == 0)
                {
                    return;
                }
                m_stream = AddPageStream(pdf, PdfPage);
            }
            SetStreamText(m_stream, content.ToString());
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Adds a content stream of the editor to the page, after a "q" that keeps the existing content's state apart.</summary>
        private static PdfDictionary AddPageStream(PdfDocument i_pdf, PdfPage i_page)
        {
            PdfArray contents = new PdfArray(i_pdf);
            PdfDictionary save = new PdfDictionary(i_pdf);
            i_pdf.Internals.AddObject(save);
            SetStreamText(save, "q\n");
            contents.Elements.Add(save.Reference);
            PdfItem existing = i_page.Elements["/Contents"];
            PdfArray existingArray = existing as PdfArray ?? (existing is PdfReference ? ((PdfReference)existing).Value as PdfArray : null);
            if (existingArray != null)
            {
                foreach (PdfItem item in existingArray.Elements)
                {
                    contents.Elements.Add(item);
                }
            }
            else if (existing != null)
            {
                contents.Elements.Add(existing);
            }
            PdfDictionary stream = new PdfDictionary(i_pdf);
            i_pdf.Internals.AddObject(stream);
            contents.Elements.Add(stream.Reference);
            i_page.Elements["/Contents"] = contents;
            return stream;
        }

        internal static void SetStreamText(PdfDictionary i_stream, string i_text)
        {
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(i_text);
            if (i_stream.Stream == null)
            {
                i_stream.CreateStream(bytes);
            }
            else
            {
                i_stream.Stream.Value = bytes;
            }
            i_stream.Elements.Remove("/Filter");
            i_stream.Elements.SetInteger("/Length", bytes.Length);
        }

        /// <summary>Writes the objects as the normal appearance (/AP /N) of the annotation, a form over its rectangle.</summary>
        private void WriteAppearance()
        {
            PdfDocument pdf = Document.Pdf;
            double[] rect = Annotation.Rect;
            PdfDictionary form = new PdfDictionary(pdf);
            form.Elements.SetName("/Type", "/XObject");
            form.Elements.SetName("/Subtype", "/Form");
            form.Elements.SetRectangle("/BBox", CNplValue.Rectangle(rect[0], rect[1], rect[2], rect[3]));
            PdfDictionary resourceDictionary = new PdfDictionary(pdf);
            form.Elements["/Resources"] = resourceDictionary;
            CNplResources resources = new CNplResources(pdf, resourceDictionary);
            StringBuilder content = new StringBuilder();
            foreach (CNplEditObject item in m_objects)
            {
                item.Render(content, resources);
            }
            if (Annotation.Type == CNplAnnotation.TYPE_FREETEXT)
            {
                Annotation.RenderText(content, resources);
            }
            pdf.Internals.AddObject(form);
            SetStreamText(form, content.ToString());
            PdfDictionary appearance = new PdfDictionary(pdf);
            appearance.Elements["/N"] = form.Reference;
            Annotation.Dictionary.Elements["/AP"] = appearance;
            Document.MarkEdited(Annotation.PdfPage);
        }

        #endregion

        void ICNplRebindable.NotePlace()
        {
            m_notedPage = PdfPage == null ? -1 : Document.IndexOf(PdfPage);
            m_notedStream = -1;
            if (m_notedPage >= 0 && m_stream != null)
            {
                PdfArray contents = PdfPage.Elements.GetArray("/Contents");
                for (int i = 0; contents != null && i < contents.Elements.Count; i++)
                {
                    if (ReferenceEquals(CNplAnnotation.Resolve(contents.Elements[i]), m_stream))
                    {
                        m_notedStream = i;
                    }
                }
            }
        }

        void ICNplRebindable.Rebind()
        {
            if (m_notedPage < 0 || Document.Pdf == null || m_notedPage >= Document.Pdf.PageCount)
            {
                PdfPage = null;
                m_stream = null;
                return;
            }
            PdfPage = Document.Pdf.Pages[m_notedPage];
            PdfArray contents = PdfPage.Elements.GetArray("/Contents");
            m_stream = (m_notedStream >= 0 && contents != null && m_notedStream < contents.Elements.Count) ?
                CNplAnnotation.Resolve(contents.Elements[m_notedStream]) : null;
            foreach (CNplEditObject item in m_objects)
            {
                item.ForgetImposedPage();
            }
        }
    }
}
