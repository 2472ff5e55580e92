using System;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// An enumeration for identifying the boundary box of a PDF file.
    /// </summary>
    public enum DtBoundaryBoxType
    {
        /// <summary>
        /// A rectangle, defined by two of its opposite corners, that identifies the region to which the page contents are to be clipped when displayed or printed.
        /// </summary>
        CropBox,

        /// <summary>
        /// A rectangle, defined by two of its opposite corners, that identifies the intended dimensions of the finished page after trimming.
        /// </summary>
        TrimBox,

        /// <summary>
        /// A rectangle, defined by two of its opposite corners, that identifies the extent of the page's meaningful content (including potential white space) as intended by the page's creator.
        /// </summary>
        ArtBox,

        /// <summary>
        /// A rectangle, defined by two of its opposite corners, that identifies the location and size of the physical medium on which the page is to be printed.
        /// </summary>
        MediaBox,

        /// <summary>
        /// A rectangle, defined by two of its opposite corners, that identifies the region to which the page contents need to be clipped when output in a production environment.
        /// </summary>
        BleedBox
    }

    /// <summary>
    /// An enumeration for identifying the contents structure in chapter of a PDF file.
    /// </summary>
    public enum DtChapterContentsType
    {
        /// <summary>
        /// Default value. There is not a contents structure in the PDF file chapter.
        /// </summary>
        None,

        /// <summary>
        /// The PDF file chapter has contents, but not related description.
        /// </summary>
        StandardContents,
    }

    /// <summary>
    /// An enumeration for identifying Visibility property.
    /// </summary>
    public enum DtContentsVisibility
    {
        /// <summary>
        /// Visible.
        /// </summary>
        Visible,

        /// <summary>
        /// Hidden.
        /// </summary>
        Hidden,
    }

    /// <summary>
    /// Specify how Document open mode.
    /// </summary>
    public enum DtOpenMode
    {
        /// <summary>
        /// None Open.
        /// </summary>
        None,

        /// <summary>
        /// Read only file open mode.
        /// Closed the document as reading only.
        /// </summary>
        ReadOnlyFile,

        /// <summary>
        /// Read write open mode.
        /// Seve the document's change.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// Load document already open.
        /// </summary>
        AlreadyOpened,

        /// <summary>
        /// Open to import the document into another binder.
        /// </summary>
        Import,

        /// <summary>
        /// Open only to export the original file the document holds.
        /// </summary>
        OriginalExport,
    }

    /// <summary>
    /// Printing preferences (job options) setting type.
    /// </summary>
    public enum DtPrintSettingsType
    {
        /// <summary>
        /// No configuration of printing preferences.
        /// </summary>
        Normal,

        /// <summary>
        /// Set the printing settings as save file basic.
        /// If document has difference file, apply file, too.
        /// </summary>
        Base,

        /// <summary>
        /// Set only printing settings for difference file information.
        /// </summary>
        Difference,

        /// <summary>
        /// Set the print preferences for older compatibility.
        /// Basic setting and difference information will be compatible.
        /// </summary>
        Compatible,
    }

    /// <summary>
    /// An enumeration for identifying the exception source.
    /// </summary>
    [Flags]
    public enum DtVersionExceptionSource
    {
        /// <summary>
        /// Not define exception source.
        /// </summary>
        None = 0,

        /// <summary>
        /// Find Exception in Binder.
        /// </summary>
        Binder = 1 << 0,

        /// <summary>
        /// Find Exception in Variable.
        /// </summary>
        Variable = 2 << 0,
    }
}
