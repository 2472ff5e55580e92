// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the normal appearance (/AP /N) the engine writes for
// annotations: stamps and free text from their appearance editor (see CNplContentsEditor), ink from its strokes.
using System;
using System.IO;
using System.Text;
using PdfSharp.Pdf;

namespace DALVINIA
{
    /// <summary>Appearance streams of annotations.</summary>
    internal static class CNplAnnotationAppearance
    {
        /// <summary>Writes the annotation's appearance again (stamp, free text, ink); other types keep theirs.</summary>
        internal static void Update(CNplAnnotation i_annotation)
        {
            i_annotation.AppearancePending = false;
            switch (i_annotation.Type)
            {
                case CNplAnnotation.TYPE_STAMP:
                case CNplAnnotation.TYPE_FREETEXT:
                    CNplContentsEditor.ForAnnotation(i_annotation).Update();
                    break;
                case CNplAnnotation.TYPE_INK:
                    WriteInk(i_annotation);
                    break;
            }
        }

        /// <summary>Makes the appearance of a stamp an image file stretched over its rectangle.</summary>
        internal static void SetImage(CNplAnnotation i_annotation, string i_imagePath)
        {
            if (string.IsNullOrEmpty(i_imagePath) || !File.Exists(i_imagePath))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            byte[] data = File.ReadAllBytes(i_imagePath);
            CNplContentsEditor editor = CNplContentsEditor.ForAnnotation(i_annotation);
            editor.Clear();
            editor.CreateImage(i_annotation.Rect, data, 0, null);
            editor.Update();
            i_annotation.AppearancePending = false;
        }

        private static void WriteInk(CNplAnnotation i_annotation)
        {
            PdfDocument pdf = i_annotation.Document.Pdf;
            CNplPathState state = i_annotation.PathState;
            StringBuilder content = new StringBuilder();
            content.Append(CNplValue.Operand(CNplValue.ToDouble(state.LineWidth))).Append(" w 1 J 1 j ")
                .Append(CNplValue.ColorOperands(state.LineColor)).Append(" RG\n");
            PdfArray inks = i_annotation.Dictionary.Elements.GetArray("/InkList");
            if (inks != null)
            {
                foreach (PdfItem ink in inks.Elements)
                {
                    int[] points = CNplValue.FixedArray(ink as PdfArray ?? (ink is PdfSharp.Pdf.Advanced.PdfReference ? ((PdfSharp.Pdf.Advanced.PdfReference)ink).Value as PdfArray : null));
                    for (int i = 0; i + 1 < points.Length; i += 2)
                    {
                        content.Append(CNplValue.Operand(CNplValue.ToDouble(points[i]))).Append(' ')
                            .Append(CNplValue.Operand(CNplValue.ToDouble(points[i + 1]))).Append(i == 0 ? " m\n" : " l\n");
                    }
                    content.Append("S\n");
                }
            }
            double[] rect = i_annotation.Rect;
            PdfDictionary form = new PdfDictionary(pdf);
            form.Elements.SetName("/Type", "/XObject");
            form.Elements.SetName("/Subtype", "/Form");
            form.Elements.SetRectangle("/BBox", CNplValue.Rectangle(rect[0], rect[1], rect[2], rect[3]));
            pdf.Internals.AddObject(form);
            CNplContentsEditor.SetStreamText(form, content.ToString());
            PdfDictionary appearance = new PdfDictionary(pdf);
            appearance.Elements["/N"] = form.Reference;
            i_annotation.Dictionary.Elements["/AP"] = appearance;
            i_annotation.Document.MarkEdited(i_annotation.PdfPage);
        }
    }
}
