// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine interfaces the wrappers hold pointers to.
// Each is one pointer-sized field naming its engine object (see CNplObject); its methods call that object.
using System;
using System.Runtime.InteropServices;

#pragma warning disable 0649 // m_object is written by the engine through the pointer, never by C#

namespace DALVINIA
{
    /// <summary>Engine interface ICNPLAcroField.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLAcroField
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLAttachedFile.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLAttachedFile
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLAttachedFileShelf.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLAttachedFileShelf
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLBookmark.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLBookmark
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLCaretAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLCaretAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLCircleAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLCircleAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLContentsEditor.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLContentsEditor
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLCopyInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLCopyInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLDocument.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLDocument
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditBatesNumber.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditBatesNumber
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditEllipse.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditEllipse
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditFontInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditFontInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditGroup.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditGroup
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditImage.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditImage
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditLine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditLine
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditObject.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditObject
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditPolyShape.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditPolyShape
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditRect.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditRect
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditRoundRect.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditRoundRect
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditShading.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditShading
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEditText.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEditText
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLEncryption.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLEncryption
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLFileAttachmentAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLFileAttachmentAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLFreeTextAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLFreeTextAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLGoToAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLGoToAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLGoToEAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLGoToEAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLGoToRAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLGoToRAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLHighlightAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLHighlightAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLImageInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLImageInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLInkAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLInkAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLLaunchAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLLaunchAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLLineAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLLineAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLLinkAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLLinkAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLNamedAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLNamedAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLOptionalContent.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLOptionalContent
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPDFAConversionInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPDFAConversionInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPage.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPage
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPdfPackageInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPdfPackageInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPieceInfo.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPieceInfo
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPolygonAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPolygonAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPolylineAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPolylineAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLPopupAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLPopupAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLReaderExtension.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLReaderExtension
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLRedactAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLRedactAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLSearchManager.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLSearchManager
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLSignatureField.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLSignatureField
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLSquareAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLSquareAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLSquigglyAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLSquigglyAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStampAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStampAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStrElement.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStrElement
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStrMCR.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStrMCR
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStrObjR.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStrObjR
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStrReferenceBase.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStrReferenceBase
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStrikeOutAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStrikeOutAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLStructTreeRoot.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLStructTreeRoot
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLTextAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLTextAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLURIAction.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLURIAction
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLUnderlineAnnotation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLUnderlineAnnotation
    {
        private IntPtr m_object;
    }

    /// <summary>Engine interface ICNPLUndoManager.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ICNPLUndoManager
    {
        private IntPtr m_object;
    }

}
