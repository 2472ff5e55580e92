// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine page's work on its annotation list (the
// page's /Annots array, in its order; coordinates in PDF user space): count, remove, move, resize, change the
// order, copy and cut (kept as the document's last copy, see CNplCopyInfo), and group (the PDF way: members reply
// to the first with /RT /Group).
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    internal sealed partial class CNplPage
    {
        /// <summary>Overlap orders (IwOverlapOrder): to the bottom, one down, one up, to the top.</summary>
        internal const int ORDER_TO_BOTTOM = 0;
        internal const int ORDER_DOWN = 1;
        internal const int ORDER_UP = 2;
        internal const int ORDER_TO_TOP = 3;

        /// <summary>Corners (IwCorner): top left, top right, bottom left, bottom right.</summary>
        internal const int CORNER_TOP_LEFT = 1;
        internal const int CORNER_TOP_RIGHT = 2;
        internal const int CORNER_BOTTOM_LEFT = 3;
        internal const int CORNER_BOTTOM_RIGHT = 4;

        /// <summary>Entries that hold coordinates: flat x, y lists, and /InkList as a list of them.</summary>
        private static readonly string[] s_pointKeys = { "/QuadPoints", "/Vertices", "/L", "/CL" };

        /// <summary>The page's /Annots array, made when i_create and missing; null when missing otherwise.</summary>
        internal PdfArray GetAnnotsArray(bool i_create)
        {
            PdfArray annots = PdfPage.Elements.GetArray("/Annots");
            if (annots == null && i_create)
            {
                annots = new PdfArray(Document.Pdf);
                PdfPage.Elements["/Annots"] = annots;
            }
            return annots;
        }

        /// <summary>Number of annotations of the page.</summary>
        internal int AnnotationCount
        {
            get
            {
                PdfArray annots = GetAnnotsArray(false);
                return annots == null ? 0 : annots.Elements.Count;
            }
        }

        /// <summary>The annotation dictionary at an index of the page's list.</summary>
        internal PdfDictionary GetAnnotationDictionary(int i_index)
        {
            if (i_index < 0 || i_index >= AnnotationCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDictionary annotation = GetAnnotsArray(false).Elements.GetDictionary(i_index);
            if (annotation == null)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_PDF_FILE);
            }
            return annotation;
        }

        private List<PdfDictionary> annotationsAt(uint[] i_indexes)
        {
            RequireInDocument();
            if (i_indexes == null || i_indexes.Length == 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<PdfDictionary> annotations = new List<PdfDictionary>();
            foreach (uint index in i_indexes)
            {
                PdfDictionary annotation = GetAnnotationDictionary((int)index);
                if (!annotations.Contains(annotation))
                {
                    annotations.Add(annotation);
                }
            }
            return annotations;
        }

        /// <summary>The annotations at the indexes, about to be changed (the undo manager notes the page first).</summary>
        private List<PdfDictionary> annotationsToChange(uint[] i_indexes)
        {
            List<PdfDictionary> annotations = annotationsAt(i_indexes);
            CNplUndoManager.WillChange(Document, PdfPage);
            return annotations;
        }

        /// <summary>Removes annotations (with the popups they own) from the page.</summary>
        internal void RemoveAnnotations(uint[] i_indexes)
        {
            List<PdfDictionary> annotations = annotationsToChange(i_indexes);
            foreach (PdfDictionary annotation in annotations.ToArray())
            {
                PdfDictionary popup = annotation.Elements.GetDictionary("/Popup");
                if (popup != null && !annotations.Contains(popup))
                {
                    annotations.Add(popup);
                }
            }
            PdfArray annots = GetAnnotsArray(false);
            for (int i = annots.Elements.Count - 1; i >= 0; i--)
            {
                if (annotations.Contains(annots.Elements.GetDictionary(i)))
                {
                    annots.Elements.RemoveAt(i);
                }
            }
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Moves annotations by a displacement in user space.</summary>
        internal void MoveAnnotations(uint[] i_indexes, double i_dx, double i_dy)
        {
            foreach (PdfDictionary annotation in annotationsToChange(i_indexes))
            {
                transform(annotation, 1, 1, i_dx, i_dy);
            }
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Resizes annotations: the given corner of each rectangle goes to the point, the opposite one stays.</summary>
        internal void ResizeAnnotations(uint[] i_indexes, double i_x, double i_y, int i_corner)
        {
            if (i_corner < CORNER_TOP_LEFT || i_corner > CORNER_BOTTOM_RIGHT)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            foreach (PdfDictionary annotation in annotationsToChange(i_indexes))
            {
                PdfRectangle rect = annotation.Elements.GetRectangle("/Rect");
                bool left = i_corner == CORNER_TOP_LEFT || i_corner == CORNER_BOTTOM_LEFT;
                bool top = i_corner == CORNER_TOP_LEFT || i_corner == CORNER_TOP_RIGHT;
                double fixedX = left ? rect.X2 : rect.X1;
                double fixedY = top ? rect.Y1 : rect.Y2;
                double movedX = left ? rect.X1 : rect.X2;
                double movedY = top ? rect.Y2 : rect.Y1;
                if (movedX == fixedX || movedY == fixedY || i_x == fixedX || i_y == fixedY)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                double scaleX = (i_x - fixedX) / (movedX - fixedX);
                double scaleY = (i_y - fixedY) / (movedY - fixedY);
                transform(annotation, scaleX, scaleY, fixedX - fixedX * scaleX, fixedY - fixedY * scaleY);
            }
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Maps every coordinate of an annotation by x' = sx * x + tx, y' = sy * y + ty.</summary>
        private static void transform(PdfDictionary io_annotation, double i_sx, double i_sy, double i_tx, double i_ty)
        {
            PdfRectangle rect = io_annotation.Elements.GetRectangle("/Rect");
            double x1 = rect.X1 * i_sx + i_tx;
            double x2 = rect.X2 * i_sx + i_tx;
            double y1 = rect.Y1 * i_sy + i_ty;
            double y2 = rect.Y2 * i_sy + i_ty;
            io_annotation.Elements.SetRectangle("/Rect", new PdfRectangle(
                new PdfSharp.Drawing.XPoint(Math.Min(x1, x2), Math.Min(y1, y2)), new PdfSharp.Drawing.XPoint(Math.Max(x1, x2), Math.Max(y1, y2))));
            foreach (string key in s_pointKeys)
            {
                PdfArray points = io_annotation.Elements.GetArray(key);
                if (points != null)
                {
                    io_annotation.Elements[key] = transformPoints(points, i_sx, i_sy, i_tx, i_ty);
                }
            }
            PdfArray inkList = io_annotation.Elements.GetArray("/InkList");
            if (inkList != null)
            {
                PdfArray newInkList = new PdfArray();
                for (int i = 0; i < inkList.Elements.Count; i++)
                {
                    PdfArray stroke = inkList.Elements.GetArray(i);
                    if (stroke != null)
                    {
                        newInkList.Elements.Add(transformPoints(stroke, i_sx, i_sy, i_tx, i_ty));
                    }
                }
                io_annotation.Elements["/InkList"] = newInkList;
            }
        }

        private static PdfArray transformPoints(PdfArray i_points, double i_sx, double i_sy, double i_tx, double i_ty)
        {
            PdfArray result = new PdfArray();
            for (int i = 0; i < i_points.Elements.Count; i++)
            {
                double value = i_points.Elements.GetReal(i);
                result.Elements.Add(new PdfReal(i % 2 == 0 ? value * i_sx + i_tx : value * i_sy + i_ty));
            }
            return result;
        }

        /// <summary>Moves annotations in the drawing order (the list order: later entries are drawn over earlier ones).</summary>
        internal void ChangeAnnotationOrder(uint[] i_indexes, int i_order)
        {
            if (i_order < ORDER_TO_BOTTOM || i_order > ORDER_TO_TOP)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<PdfDictionary> moving = annotationsToChange(i_indexes);
            PdfArray annots = GetAnnotsArray(false);
            List<PdfItem> items = new List<PdfItem>();
            foreach (PdfItem item in annots.Elements)
            {
                items.Add(item);
            }
            Func<PdfItem, bool> isMoving = item => moving.Contains((item is PdfReference ? ((PdfReference)item).Value : item) as PdfDictionary);
            if (i_order == ORDER_TO_BOTTOM || i_order == ORDER_TO_TOP)
            {
                List<PdfItem> selected = items.FindAll(item => isMoving(item));
                List<PdfItem> others = items.FindAll(item => !isMoving(item));
                items = i_order == ORDER_TO_BOTTOM ? concat(selected, others) : concat(others, selected);
            }
            else if (i_order == ORDER_UP)
            {
                for (int i = items.Count - 2; i >= 0; i--)
                {
                    if (isMoving(items[i]) && !isMoving(items[i + 1]))
                    {
                        PdfItem swap = items[i];
                        items[i] = items[i + 1];
                        items[i + 1] = swap;
                    }
                }
            }
            else
            {
                for (int i = 1; i < items.Count; i++)
                {
                    if (isMoving(items[i]) && !isMoving(items[i - 1]))
                    {
                        PdfItem swap = items[i];
                        items[i] = items[i - 1];
                        items[i - 1] = swap;
                    }
                }
            }
            annots.Elements.Clear();
            foreach (PdfItem item in items)
            {
                annots.Elements.Add(item);
            }
            Document.MarkEdited(PdfPage);
        }

        private static List<PdfItem> concat(List<PdfItem> i_first, List<PdfItem> i_second)
        {
            List<PdfItem> result = new List<PdfItem>(i_first);
            result.AddRange(i_second);
            return result;
        }

        /// <summary>Keeps copies of annotations as the document's last copy, for pasting.</summary>
        internal void CopyAnnotations(uint[] i_indexes)
        {
            List<PdfDictionary> copies = new List<PdfDictionary>();
            foreach (PdfDictionary annotation in annotationsAt(i_indexes))
            {
                copies.Add(CNplPdfCopy.CopyAnnotation(annotation, Document.Pdf));
            }
            CNplDocumentParts parts = CNplDocumentParts.Of(Document);
            parts.LastCopy = parts.Own(new CNplCopyInfo(Document, copies, null));
        }

        /// <summary>Keeps copies of annotations for pasting and removes them from the page.</summary>
        internal void CutAnnotations(uint[] i_indexes)
        {
            CopyAnnotations(i_indexes);
            RemoveAnnotations(i_indexes);
        }

        /// <summary>Groups annotations: the first is the group's parent, the others reply to it as group members.</summary>
        internal void CreateAnnotationGroup(uint[] i_indexes)
        {
            List<PdfDictionary> members = annotationsToChange(i_indexes);
            if (members.Count < 2)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDictionary parent = members[0];
            if (parent.Reference == null)
            {
                Document.Pdf.Internals.AddObject(parent);
            }
            for (int i = 1; i < members.Count; i++)
            {
                members[i].Elements.SetReference("/IRT", parent);
                members[i].Elements.SetName("/RT", "/Group");
            }
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Dissolves the group whose parent is the annotation at i_parentIndex.</summary>
        internal void CancelAnnotationGroup(uint i_parentIndex)
        {
            RequireInDocument();
            PdfDictionary parent = GetAnnotationDictionary((int)i_parentIndex);
            CNplUndoManager.WillChange(Document, PdfPage);
            bool found = false;
            for (int i = 0; i < AnnotationCount; i++)
            {
                PdfDictionary member = GetAnnotationDictionary(i);
                if (member.Elements.GetName("/RT") == "/Group" && member.Elements.GetDictionary("/IRT") == parent)
                {
                    member.Elements.Remove("/IRT");
                    member.Elements.Remove("/RT");
                    found = true;
                }
            }
            if (!found)
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            Document.MarkEdited(PdfPage);
        }
    }
}
