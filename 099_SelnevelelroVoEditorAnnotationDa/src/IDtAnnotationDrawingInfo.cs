/*
 * Contracts for an annotation on the drawing surface: its ID and type, shape and text settings,
 * position, size, rotation and opacity, and yes/no queries for which edits it allows. The
 * text-editable variant adds the text and the hit-test state for the caret and selection.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// uint is not CLS-compliant, so the interface is marked non-compliant.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtAnnotationDrawingInfo
    {
        uint ID { get; }
        AnnotationTypes AnnotationType { get; }
        CDtShapePropertySettings ShapeSettings { get; set; }
        CDtTextPropertySettings TextSettings { get; set; }

        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        double RotateAngle { get; set; }
        double RotateCenterX { get; set; }
        double RotateCenterY { get; set; }
        double Opacity { get; set; }
        string ToString();

        bool IsMovable();
        bool IsResizable();
        bool CanCopy();
        bool CanRemove();
        bool CanChangeZindex();
        bool CanGroup();
        bool CanGroupCancel();
    }

    [System.CLSCompliant(false)]
    public interface IDtTextEditableAnnotationDrawingInfo : IDtAnnotationDrawingInfo
    {
        /// <summary>
        /// Text is read-only here; only the hit-test and edit-state members are settable.
        /// </summary>
        string Text { get; }
        bool IsHitTextEditArea { get; set; }
        int IsHitCaretIndex { get; set; }
        int IsHitSelectionStartIndex { get; set; }

        DtInvalidTextPropertyFlags InvalidTextPropertyFlags { get; set; }
        bool IsLastEditedAnnotationEditor { get; set; }
    }
}
