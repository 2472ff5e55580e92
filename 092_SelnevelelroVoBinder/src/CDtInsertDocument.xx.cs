/*
 * Carries the settings for inserting a document into a chapter as plain mutable properties, and
 * extends them with image settings (filter type and Q factor). No validation happens here, so any
 * file path, chapter name or index is stored as given. ToString output serves logging and
 * diagnostics, with each property written as a name followed by its value.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Binder
{
    public class CDtInsertDocumentArgs
    {
        public string FilePath { get; set; }
        public string ChapterName { get; set; }
        public bool IsCorrectPdf { get; set; }
        public bool IsSignaturePdf { get; set; }
        public IwInsertPagesMode InsertPagesMode { get; set; }
        public int InsertChapterIndex { get; set; }
        public bool IsPageImport { get; set; }
        public bool CanReplace { get; set; }
        public bool CanMove { get; set; }

        /// <summary>
        /// Leaves every property at its type default, for callers that fill values through object
        /// initializers.
        /// </summary>
        public CDtInsertDocumentArgs()
        {
        }

        /// <summary>
        /// Copies each argument one-to-one into the matching property.
        /// </summary>
        public CDtInsertDocumentArgs(string i_filePath, string i_chapterName, bool i_isCorrectPdf,
            bool i_isSignaturePdf, IwInsertPagesMode i_insertPagesMode, int i_insertChapterIndex, bool i_isPageImport,
            bool i_canReplace, bool i_canMove)
        {
            FilePath = i_filePath;
            ChapterName = i_chapterName;
            IsCorrectPdf = i_isCorrectPdf;
            IsSignaturePdf = i_isSignaturePdf;
            InsertPagesMode = i_insertPagesMode;
            InsertChapterIndex = i_insertChapterIndex;
            IsPageImport = i_isPageImport;
            CanReplace = i_canReplace;
            CanMove = i_canMove;
        }

        public override string ToString()
        {
            // Formats with the current culture, so numbers may render differently per locale;
            // base.ToString() here is object's, giving the runtime type name.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "Base", base.ToString(), "FilePath",
                FilePath, "ChapterName", ChapterName, "IsCorrectPdf", IsCorrectPdf, "IsSignaturePdf", IsSignaturePdf,
                "InsertPagesMode", InsertPagesMode, "InsertChapterIndex", InsertChapterIndex, "IsPageImport",
                IsPageImport, "CanReplace", CanReplace, "CanMove", CanMove);
        }
    }

    public class CDtInsertImageDocumentArgs : CDtInsertDocumentArgs
    {
        public IwFilterType FilterType { get; set; }
        public int QFactor { get; set; }

        public CDtInsertImageDocumentArgs()
        {
        }

        /// <summary>
        /// Passes the shared settings to the base constructor first, then stores the two image
        /// settings.
        /// </summary>
        public CDtInsertImageDocumentArgs(string i_filePath, string i_chapterName, bool i_isCorrectPdf,
            bool i_isSignaturePdf, IwInsertPagesMode i_insertPagesMode, int i_insertChapterIndex, bool i_isPageImport,
            bool i_canReplace, bool i_canMove, IwFilterType i_filter, int i_qFactor) : base(i_filePath, i_chapterName,
            i_isCorrectPdf, i_isSignaturePdf, i_insertPagesMode, i_insertChapterIndex, i_isPageImport, i_canReplace,
            i_canMove)
        {
            QFactor = i_qFactor;
            FilterType = i_filter;
        }

        public override string ToString()
        {
            // Nests the whole base string under "base", so the output contains the base fields
            // plus FilterType and QFactor.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "base", base.ToString(), "FilterType",
                FilterType, "QFactor", QFactor);
        }
    }
}
