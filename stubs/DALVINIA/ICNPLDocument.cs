// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the document interface (ICNPLDocument*) the managed
// wrapper calls: open, save, pages, page editing, information, images, fonts and document state. Each call
// finds its CNplDocument and returns the engine error code (0 for success) with a detailed code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DALVINIA
{
    public unsafe partial struct ICNPLDocument
    {
        /// <summary>IwControlFlags bits that ask for a drawing without colour.</summary>
        private const uint CONTROL_DRAW_GRAY_SCALE = 16777216U;
        private const uint CONTROL_DRAW_BLACK_AND_WHITE = 4194304U;

        /// <summary>IwSaveFlags bit that leaves the streams uncompressed.</summary>
        private const uint SAVE_UNCOMPRESSED = 0x00000080;

        private static CNplDocument documentOf(ICNPLDocument* i_document)
        {
            CNplDocument document = CNplObject.FromPointer<CNplDocument>((IntPtr)i_document);
            if (document == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return document;
        }

        #region open and save

        public ushort Create(int i_pageAcquireMode, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.Create(), out o_detailedErrorCode);
        }

        public ushort Open(string i_filePath, int i_pageAcquireMode, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.Open(i_filePath, null), out o_detailedErrorCode);
        }

        public ushort OpenSecure(string i_filePath, string i_password, int i_pageAcquireMode, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.Open(i_filePath, i_password), out o_detailedErrorCode);
        }

        public ushort Close(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.Close(), out o_detailedErrorCode);
        }

        /// <summary>Saves to a file; i_imageCompressionSettings (IW_IMAGE_COMPRESSION_SETTINGS*, may be zero) is not applied: images are kept as they are.</summary>
        public ushort Save(string i_filePath, uint i_saveFlags, IntPtr i_imageCompressionSettings, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.Save(i_filePath, (i_saveFlags & SAVE_UNCOMPRESSED) == 0), out o_detailedErrorCode);
        }

        #endregion

        #region pages

        public ushort GetNumPages(out int o_numPages, out uint o_detailedErrorCode)
        {
            int numPages = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { d.RequireOpen(); numPages = d.Pdf.PageCount; }, out o_detailedErrorCode);
            o_numPages = numPages;
            return result;
        }

        public ushort AcquirePage(int i_pageNumber, out ICNPLPage* o_page, out uint o_detailedErrorCode)
        {
            IntPtr page = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { page = d.GetPage(i_pageNumber).Pointer; }, out o_detailedErrorCode);
            o_page = (ICNPLPage*)page;
            return result;
        }

        public ushort ReleasePage(int i_pageNumber, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.ReleasePage(i_pageNumber), out o_detailedErrorCode);
        }

        public ushort GetPageSize(int i_pageNumber, out int o_width, out int o_height, out uint o_detailedErrorCode)
        {
            double width = 0;
            double height = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { d.RequirePageIndex(i_pageNumber); new CNplPage(d, d.Pdf.Pages[i_pageNumber]).GetSize(out width, out height); }, out o_detailedErrorCode);
            o_width = CNplValue.ToFixed(width);
            o_height = CNplValue.ToFixed(height);
            return result;
        }

        public ushort InsertWhitePage(int i_insertPageAfter, int i_width, int i_height, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.InsertWhitePage(i_insertPageAfter, CNplValue.ToDouble(i_width), CNplValue.ToDouble(i_height)), out o_detailedErrorCode);
        }

        /// <summary>
        /// Inserts pages of another document. Bookmarks, the insert mode, the externalize list and the stamp
        /// conversion are not applied by the stand-in: pages come over as they are; the status is 0 (success).
        /// </summary>
        public ushort InsertPages(int i_insertPageAfter, ICNPLDocument* i_source, int i_startPage, int i_numPages, int i_bookmarks,
            int i_insertPagesMode, bool[] i_externalizePageList, int i_changeToStamp, out int o_status, out uint o_detailedErrorCode)
        {
            o_status = 0;
            return CNplCall.Run<CNplDocument>(m_object, d => d.InsertPages(i_insertPageAfter, documentOf(i_source), i_startPage, i_numPages), out o_detailedErrorCode);
        }

        public ushort ReplacePages(int i_pageNumber, ICNPLDocument* i_source, int i_startSourcePage, int i_numPages, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.ReplacePages(i_pageNumber, documentOf(i_source), i_startSourcePage, i_numPages), out o_detailedErrorCode);
        }

        public ushort MovePages(int i_toPageNumber, int i_fromPageNumber, int i_numPages, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.MovePages(i_toPageNumber, i_fromPageNumber, i_numPages), out o_detailedErrorCode);
        }

        public ushort DeletePages(int i_startPage, int i_endPage, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.DeletePages(i_startPage, i_endPage), out o_detailedErrorCode);
        }

        /// <summary>Pages (0-based) from i_startPage to i_endPage that draw in colour; none when the flags ask for gray or black and white.</summary>
        public ushort GetColorPage(uint i_controlFlags, int i_startPage, int i_endPage, out int[] o_pages, out uint o_detailedErrorCode)
        {
            List<int> pages = new List<int>();
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                d.RequirePageRange(i_startPage, i_endPage);
                if ((i_controlFlags & (CONTROL_DRAW_GRAY_SCALE | CONTROL_DRAW_BLACK_AND_WHITE)) != 0)
                {
                    return;
                }
                for (int page = i_startPage; page <= i_endPage; page++)
                {
                    if (CNplContent.Read(d.Pdf.Pages[page]).ColorType == CNplContent.COLOR_COLOR)
                    {
                        pages.Add(page);
                    }
                }
            }, out o_detailedErrorCode);
            o_pages = pages.ToArray();
            return result;
        }

        /// <summary>Printing needs a printer device the stand-in does not drive: UNSUPPORTED_OPERATION for an open document.</summary>
        public ushort PrintDocument(IntPtr i_printingInfo, IntPtr i_beginPageCallBack, IntPtr i_endPageCallBack, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d =>
            {
                d.RequireOpen();
                if (i_printingInfo == IntPtr.Zero)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                throw CNplError.Fail(CNplError.UNSUPPORTED_OPERATION);
            }, out o_detailedErrorCode);
        }

        #endregion

        #region information and state

        public ushort GetInfo(string i_infoKey, out string o_infoValue, out uint o_detailedErrorCode)
        {
            string value = null;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { value = d.GetInfo(i_infoKey); }, out o_detailedErrorCode);
            o_infoValue = value;
            return result;
        }

        /// <summary>Sets an information entry; encoding 0 Unicode, 1 ASCII (PDFDocEncoding).</summary>
        public ushort SetInfo(string i_infoKey, string i_infoValue, int i_encodingType, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetInfo(i_infoKey, i_infoValue, i_encodingType == 1), out o_detailedErrorCode);
        }

        public ushort GetPdfVersion(out int o_pdfVersion, out string o_pdfVersionString, out uint o_detailedErrorCode)
        {
            int version = 0;
            string text = null;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { version = d.GetPdfVersion(out text); }, out o_detailedErrorCode);
            o_pdfVersion = version;
            o_pdfVersionString = text;
            return result;
        }

        public ushort SetPdfVersion(int i_pdfVersion, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetPdfVersion(i_pdfVersion), out o_detailedErrorCode);
        }

        public ushort IsEdited(out int o_edited, out uint o_detailedErrorCode)
        {
            bool edited = false;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { d.RequireOpen(); edited = d.IsEdited; }, out o_detailedErrorCode);
            o_edited = edited ? 1 : 0;
            return result;
        }

        public ushort IsPageEdited(int i_pageNumber, out int o_edited, out uint o_detailedErrorCode)
        {
            bool edited = false;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { edited = d.IsPageEdited(i_pageNumber); }, out o_detailedErrorCode);
            o_edited = edited ? 1 : 0;
            return result;
        }

        public ushort ResetEditedFlag(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => { d.RequireOpen(); d.ResetEdited(); }, out o_detailedErrorCode);
        }

        /// <summary>0 when the engine handles the document, 1 when its PDF version is newer than the engine supports.</summary>
        public ushort CheckPDF(out int o_checkResult, out uint o_detailedErrorCode)
        {
            int check = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { check = d.CheckPdf(); }, out o_detailedErrorCode);
            o_checkResult = check;
            return result;
        }

        /// <summary>
        /// The problems of i_researchProblem found in the document. The problems looked for are those of the
        /// product's own PDF writer, which the stand-in does not know: it finds none (0).
        /// </summary>
        public ushort IsPDFWithProblem(int i_researchProblem, out int o_problem, out uint o_detailedErrorCode)
        {
            o_problem = 0;
            return CNplCall.Run<CNplDocument>(m_object, d => d.RequireOpen(), out o_detailedErrorCode);
        }

        /// <summary>Restores the product writer's private dictionary; the stand-in finds none to restore (0).</summary>
        public ushort RestoreWDict(out int o_restored, out uint o_detailedErrorCode)
        {
            o_restored = 0;
            return CNplCall.Run<CNplDocument>(m_object, d => d.RequireOpen(), out o_detailedErrorCode);
        }

        public ushort IsCertifiedDocument(out int o_isCertified, out int o_permission, out uint o_detailedErrorCode)
        {
            bool certified = false;
            int permission = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { certified = d.IsCertified(out permission); }, out o_detailedErrorCode);
            o_isCertified = certified ? 1 : 0;
            o_permission = permission;
            return result;
        }

        public ushort CanEncryptOperation(out int o_canEncryptState, out uint o_detailedErrorCode)
        {
            int state = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { d.RequireOpen(); state = d.CanEncrypt(); }, out o_detailedErrorCode);
            o_canEncryptState = state;
            return result;
        }

        public ushort RemoveEncryption(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.RemoveEncryption(), out o_detailedErrorCode);
        }

        /// <summary>
        /// Redaction annotations can be made; applying them (removing the content beneath) is beyond the
        /// stand-in, so it reports that it cannot apply.
        /// </summary>
        public ushort CanRedactOperation(out int o_canCreate, out int o_canApply, out uint o_detailedErrorCode)
        {
            o_canCreate = 1;
            o_canApply = 0;
            return CNplCall.Run<CNplDocument>(m_object, d => d.RequireOpen(), out o_detailedErrorCode);
        }

        /// <summary>Applying redactions is beyond the stand-in (see CanRedactOperation): UNSUPPORTED_OPERATION, every page of the range listed as not applied.</summary>
        public ushort ApplyRedactions(int i_startPage, int i_endPage, out int[] o_errorPages, out uint o_detailedErrorCode)
        {
            List<int> pages = new List<int>();
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                d.RequirePageRange(i_startPage, i_endPage);
                for (int page = i_startPage; page <= i_endPage; page++)
                {
                    pages.Add(page);
                }
                throw CNplError.Fail(CNplError.UNSUPPORTED_OPERATION);
            }, out o_detailedErrorCode);
            o_errorPages = pages.ToArray();
            return result;
        }

        public ushort RemoveReaderExtension(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.RemoveReaderExtension(), out o_detailedErrorCode);
        }

        public ushort GetPdfAVersion(out int o_pdfAVersion, out string o_versionString, out uint o_detailedErrorCode)
        {
            int version = 0;
            string text = null;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { version = d.GetPdfAVersion(out text); }, out o_detailedErrorCode);
            o_pdfAVersion = version;
            o_versionString = text;
            return result;
        }

        public ushort RemovePDFAInfo(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.RemovePdfAInfo(), out o_detailedErrorCode);
        }

        public ushort CopyOutputIntents(ICNPLDocument* i_source, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.CopyOutputIntents(documentOf(i_source)), out o_detailedErrorCode);
        }

        public ushort GetSearchManager(out ICNPLSearchManager* o_searchManager, out uint o_detailedErrorCode)
        {
            IntPtr searchManager = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { searchManager = d.SearchManager.Pointer; }, out o_detailedErrorCode);
            o_searchManager = (ICNPLSearchManager*)searchManager;
            return result;
        }

        #endregion

        #region fonts and settings

        public ushort GetSupportFontNames(out string[] o_fontNames, out uint o_detailedErrorCode)
        {
            string[] names = new string[0];
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { names = d.GetSupportFontNames(); }, out o_detailedErrorCode);
            o_fontNames = names;
            return result;
        }

        public ushort GetFontInfoFlags(string i_fontName, out int o_fontInfoFlags, out uint o_detailedErrorCode)
        {
            int flags = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { flags = d.GetFontInfoFlags(i_fontName); }, out o_detailedErrorCode);
            o_fontInfoFlags = flags;
            return result;
        }

        public ushort SetEmbeddedFont(string i_fontName, int i_embedded, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetEmbeddedFont(i_fontName, i_embedded != 0), out o_detailedErrorCode);
        }

        public ushort GetDefaultFont(int i_horizontal, int i_target, out string o_fontName, out uint o_detailedErrorCode)
        {
            string name = null;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { name = d.GetDefaultFont(i_horizontal != 0, i_target); }, out o_detailedErrorCode);
            o_fontName = name;
            return result;
        }

        public ushort SetDefaultFont(string i_fontName, int i_targets, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetDefaultFont(i_fontName, i_targets), out o_detailedErrorCode);
        }

        public ushort StartFontReuse(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetFontReuse(true), out o_detailedErrorCode);
        }

        public ushort EndFontReuse(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetFontReuse(false), out o_detailedErrorCode);
        }

        public ushort CancelFontReuse(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetFontReuse(false), out o_detailedErrorCode);
        }

        public ushort SetTemporaryFileDirectory(string i_filePath, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetTemporaryDirectory(i_filePath), out o_detailedErrorCode);
        }

        public ushort SetAutoSaveThresholdSize(int i_size, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.SetAutoSaveThresholdSize(i_size), out o_detailedErrorCode);
        }

        #endregion

        #region images

        /// <summary>Image information objects (ICNPLImageInfo*) of the images drawn on the pages.</summary>
        public ushort GetImageInfo(int i_startPage, int i_endPage, int i_maxLimit, out IntPtr[] o_imageInfos, out uint o_detailedErrorCode)
        {
            List<IntPtr> infos = new List<IntPtr>();
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                foreach (CNplImageInfo info in d.GetImageInfos(i_startPage, i_endPage, i_maxLimit))
                {
                    infos.Add(info.Pointer);
                }
            }, out o_detailedErrorCode);
            o_imageInfos = infos.ToArray();
            return result;
        }

        public ushort ReleaseImageInfo(int i_startPage, int i_endPage, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.ReleaseImageInfos(i_startPage, i_endPage), out o_detailedErrorCode);
        }

        public ushort GetImageResource(int i_pageNumber, string i_resourceName, out int o_imageFormat, out byte[] o_outputData, out uint o_detailedErrorCode)
        {
            int format = 0;
            byte[] data = null;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { data = d.GetImageResource(i_pageNumber, i_resourceName, out format); }, out o_detailedErrorCode);
            o_imageFormat = format;
            o_outputData = data;
            return result;
        }

        public ushort ReplaceImage(int i_pageNumber, string i_resourceName, int i_imageFormat, IntPtr i_inputData, int i_inputDataLength,
            int i_replaceShared, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d =>
            {
                if (i_inputData == IntPtr.Zero || i_inputDataLength <= 0)
                {
                    throw CNplError.Fail(CNplError.NO_SOURCE_DATA);
                }
                byte[] data = new byte[i_inputDataLength];
                Marshal.Copy(i_inputData, data, 0, i_inputDataLength);
                d.ReplaceImage(i_pageNumber, i_resourceName, i_imageFormat, data, i_replaceShared != 0);
            }, out o_detailedErrorCode);
        }

        public ushort GetImage(string i_destinationFolderPath, string i_prefixValue, int i_startPage, int i_numPages, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.WriteImages(i_destinationFolderPath, i_prefixValue ?? string.Empty, i_startPage, i_numPages), out o_detailedErrorCode);
        }

        public ushort ExternalizeImage(int i_pageNumber, int i_objectNumber, string i_externalFilePath, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.ExternalizeImage(i_pageNumber, i_objectNumber, i_externalFilePath), out o_detailedErrorCode);
        }

        public ushort InternalizeImage(int i_pageNumber, int i_objectNumber, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplDocument>(m_object, d => d.InternalizeImage(i_pageNumber, i_objectNumber), out o_detailedErrorCode);
        }

        /// <summary>Inserts a page made of an image file; the filter, quality and externalize choices are left to PDFsharp (JPEG kept, others compressed).</summary>
        public ushort InsertImagePage(int i_insertPageAfter, string i_imageFilePath, int i_compress, int i_dctQFactor, int i_externalize,
            out int o_addedNumPages, out uint o_detailedErrorCode)
        {
            int added = 0;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { added = d.InsertImagePage(i_insertPageAfter, i_imageFilePath); }, out o_detailedErrorCode);
            o_addedNumPages = added;
            return result;
        }

        /// <summary>Pages that are one image only, in the range of an IW_MONOLITHIC_IMAGE_OPTION (startPage at 0, endPage at 4, annotsCheck at 17).</summary>
        public ushort GetMonolithicImagePage(IntPtr i_option, out int[] o_pages, out uint o_detailedErrorCode)
        {
            List<int> pages = new List<int>();
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                if (i_option == IntPtr.Zero)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                pages = d.GetMonolithicImagePages(Marshal.ReadInt32(i_option, 0), Marshal.ReadInt32(i_option, 4), Marshal.ReadByte(i_option, 17) != 0);
            }, out o_detailedErrorCode);
            o_pages = pages.ToArray();
            return result;
        }

        #endregion
        #region objects of the document (encryption, undo, form fields, reader extension, PDF/A, layers)

        public ushort CreateEncryption(int i_encryptionLevel, string i_userPassword, string i_ownerPassword, int i_permission,
            int i_encryptionContents, out ICNPLEncryption* o_encryption, out uint o_detailedErrorCode)
        {
            IntPtr encryption = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                encryption = CNplEncryption.Create(d, i_encryptionLevel, i_userPassword, i_ownerPassword, i_permission, i_encryptionContents).Pointer;
            }, out o_detailedErrorCode);
            o_encryption = (ICNPLEncryption*)encryption;
            return result;
        }

        /// <summary>The encryption of the document; a null pointer when it has none.</summary>
        public ushort GetEncryption(out ICNPLEncryption* o_encryption, out uint o_detailedErrorCode)
        {
            IntPtr encryption = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                CNplEncryption found = CNplEncryption.Get(d);
                encryption = found == null ? IntPtr.Zero : found.Pointer;
            }, out o_detailedErrorCode);
            o_encryption = (ICNPLEncryption*)encryption;
            return result;
        }

        public ushort InitializeUndoManager(int i_numOperations, out ICNPLUndoManager* o_undoManager, out uint o_detailedErrorCode)
        {
            IntPtr manager = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { manager = CNplUndoManager.Initialize(d, i_numOperations).Pointer; }, out o_detailedErrorCode);
            o_undoManager = (ICNPLUndoManager*)manager;
            return result;
        }

        public ushort GetUndoManager(out ICNPLUndoManager* o_undoManager, out uint o_detailedErrorCode)
        {
            IntPtr manager = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { d.RequireOpen(); manager = CNplUndoManager.Get(d).Pointer; }, out o_detailedErrorCode);
            o_undoManager = (ICNPLUndoManager*)manager;
            return result;
        }

        /// <summary>Makes a form field (IwAcroFieldType) with its widget rectangle (16.16, user space); it is put on a page with ICNPLPage.AddAcroField.</summary>
        public ushort CreateAcroField(int i_acroFieldType, int i_left, int i_top, int i_right, int i_bottom, string i_fieldName,
            out ICNPLAcroField* o_acroField, out uint o_detailedErrorCode)
        {
            IntPtr field = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                field = CNplAcroField.Create(d, i_acroFieldType, CNplValue.ToDouble(i_left), CNplValue.ToDouble(i_bottom),
                    CNplValue.ToDouble(i_right), CNplValue.ToDouble(i_top), i_fieldName).Pointer;
            }, out o_detailedErrorCode);
            o_acroField = (ICNPLAcroField*)field;
            return result;
        }

        /// <summary>The reader extension of the document; a null pointer when it has none.</summary>
        public ushort GetReaderExtension(out ICNPLReaderExtension* o_readerExtension, out uint o_detailedErrorCode)
        {
            IntPtr extension = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                d.RequireOpen();
                CNplReaderExtension found = CNplReaderExtension.Get(d);
                extension = found == null ? IntPtr.Zero : found.Pointer;
            }, out o_detailedErrorCode);
            o_readerExtension = (ICNPLReaderExtension*)extension;
            return result;
        }

        /// <summary>
        /// Writes a PDF/A copy of the document as an IW_PDFA_CONVERSION_SETTINGS asks (Version at 0, ColorSpace at 4,
        /// Option at 8); the conversion errors (ICNPLPDFAConversionInfo*) are returned, none when it was written.
        /// </summary>
        public ushort ExportPDFA(string i_filePath, IntPtr i_settings, out IntPtr[] o_conversionInfos, out uint o_detailedErrorCode)
        {
            List<IntPtr> infos = new List<IntPtr>();
            ushort result = CNplCall.Run<CNplDocument>(m_object, d =>
            {
                if (i_settings == IntPtr.Zero)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                CNplDocumentParts parts = CNplDocumentParts.Of(d);
                foreach (CNplPDFAConversionInfo info in d.ExportPdfA(i_filePath, Marshal.ReadInt32(i_settings, 0), Marshal.ReadInt32(i_settings, 8)))
                {
                    infos.Add(parts.Own(info).Pointer);
                }
            }, out o_detailedErrorCode);
            o_conversionInfos = infos.ToArray();
            return result;
        }

        /// <summary>Makes an optional content group of a usage (IwOptionalContentUsage).</summary>
        public ushort CreateOptionalContent(int i_usage, out ICNPLOptionalContent* o_optionalContent, out uint o_detailedErrorCode)
        {
            IntPtr content = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplDocument>(m_object, d => { content = CNplOptionalContent.Create(d, i_usage).Pointer; }, out o_detailedErrorCode);
            o_optionalContent = (ICNPLOptionalContent*)content;
            return result;
        }

        #endregion
    }
}
