// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine document, over a PDFsharp document.
// PDFsharp writes a document once only; to let the engine go on editing after a save, the document is written
// to memory, the bytes are read back as the new Pdf, and the engine objects find their PDF objects again: the
// pages here by their index; other engine objects that hold PDFsharp objects listen to Reloading (note where
// the object stands) and Reloaded (find it again in the new Pdf).
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DALVINIA
{
    /// <summary>An engine document: the PDFsharp document it holds and the page objects it handed out.</summary>
    internal sealed partial class CNplDocument : CNplObject
    {
        private readonly List<CNplPage> m_pages = new List<CNplPage>();
        private readonly List<PdfPage> m_editedPages = new List<PdfPage>();

        /// <summary>The open PDF, or null while no document is open.</summary>
        internal PdfDocument Pdf { get; set; }

        /// <summary>Path the document was opened from or last saved to; null for a new document.</summary>
        internal string FilePath { get; private set; }

        /// <summary>Password that opens the saved bytes again (the owner password of an encrypted document).</summary>
        internal string Password { get; set; }

        /// <summary>True once the document was changed since it was opened, saved or the flag was reset.</summary>
        internal bool IsEdited { get; private set; }

        /// <summary>Raised before the document is written and read back: holders of PDFsharp objects note their place.</summary>
        internal event EventHandler Reloading;

        /// <summary>Raised after the document was read back: holders of PDFsharp objects find them again in Pdf.</summary>
        internal event EventHandler Reloaded;

        #region open / save

        /// <summary>Makes a new, empty document.</summary>
        internal void Create()
        {
            if (Pdf != null)
            {
                throw CNplError.Fail(CNplError.DOC_ALREADY_OPENED);
            }
            Pdf = new PdfDocument();
            FilePath = null;
            Password = null;
            IsEdited = false;
            m_editedPages.Clear();
        }

        /// <summary>Opens a PDF file, with a password for an encrypted one (null for none).</summary>
        internal void Open(string i_filePath, string i_password)
        {
            if (Pdf != null)
            {
                throw CNplError.Fail(CNplError.DOC_ALREADY_OPENED);
            }
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (!File.Exists(i_filePath))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            Pdf = Read(File.ReadAllBytes(i_filePath), i_password, PdfDocumentOpenMode.Modify);
            FilePath = i_filePath;
            Password = i_password;
            IsEdited = false;
            m_editedPages.Clear();
        }

        /// <summary>Closes the document; the page and other engine objects handed out for it are freed.</summary>
        internal void Close()
        {
            RequireOpen();
            foreach (CNplPage page in m_pages)
            {
                page.Release();
            }
            m_pages.Clear();
            foreach (CNplImageInfo info in m_imageInfos)
            {
                info.Release();
            }
            m_imageInfos.Clear();
            if (m_searchManager != null)
            {
                m_searchManager.Release();
                m_searchManager = null;
            }
            m_editedPages.Clear();
            CNplDocumentParts.ReleaseAll(this);
            Pdf.Close();
            Pdf = null;
            FilePath = null;
            Password = null;
            IsEdited = false;
        }

        /// <summary>Writes the document to a file and goes on with the written state.</summary>
        internal void Save(string i_filePath, bool i_compress)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            byte[] bytes = Serialize(i_compress);
            File.WriteAllBytes(i_filePath, bytes);
            FilePath = i_filePath;
            IsEdited = false;
            m_editedPages.Clear();
        }

        /// <summary>
        /// The document as PDF bytes. The written bytes are read back as the new Pdf, so the document stays
        /// editable; page objects and Reloaded listeners find their objects again.
        /// </summary>
        internal byte[] Serialize(bool i_compress)
        {
            RequireOpen();
            if (Pdf.PageCount == 0)
            {
                throw CNplError.Fail(CNplError.NO_PAGE_PDF);
            }
            EventHandler reloading = Reloading;
            if (reloading != null)
            {
                reloading(this, EventArgs.Empty);
            }
            int[] pageIndexes = new int[m_pages.Count];
            for (int i = 0; i < m_pages.Count; i++)
            {
                pageIndexes[i] = m_pages[i].Index;
            }
            List<int> editedIndexes = new List<int>();
            foreach (PdfPage edited in m_editedPages)
            {
                editedIndexes.Add(IndexOf(edited));
            }

            Pdf.Options.CompressContentStreams = i_compress;
            byte[] bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                Pdf.Save(stream, false);
                bytes = stream.ToArray();
            }
            Pdf = Read(bytes, Password, PdfDocumentOpenMode.Modify);

            for (int i = 0; i < m_pages.Count; i++)
            {
                m_pages[i].Rebind(pageIndexes[i] < 0 ? null : Pdf.Pages[pageIndexes[i]]);
            }
            m_editedPages.Clear();
            foreach (int index in editedIndexes)
            {
                if (index >= 0)
                {
                    m_editedPages.Add(Pdf.Pages[index]);
                }
            }
            EventHandler reloaded = Reloaded;
            if (reloaded != null)
            {
                reloaded(this, EventArgs.Empty);
            }
            return bytes;
        }

        /// <summary>Reads PDF bytes; a missing or wrong password and a broken file become engine errors.</summary>
        internal static PdfDocument Read(byte[] i_bytes, string i_password, PdfDocumentOpenMode i_mode)
        {
            bool passwordAsked = false;
            try
            {
                PdfDocument document = PdfReader.Open(new MemoryStream(i_bytes), i_password, i_mode,
                    delegate(PdfPasswordProviderArgs args)
                    {
                        passwordAsked = true;
                        args.Abort = true;
                    });
                if (document == null)
                {
                    // PDFsharp gives no document (rather than an exception) when the password provider aborts.
                    throw new CNplException(string.IsNullOrEmpty(i_password) ? CNplError.PASSWORD_NEEDED : CNplError.PASSWORD_WRONG);
                }
                return document;
            }
            catch (CNplException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (passwordAsked)
                {
                    throw new CNplException(string.IsNullOrEmpty(i_password) ? CNplError.PASSWORD_NEEDED : CNplError.PASSWORD_WRONG, 0, e);
                }
                throw new CNplException(CNplError.ILLEGAL_PDF_FILE, 0, e);
            }
        }

        #endregion

        #region pages

        /// <summary>Throws DOCUMENT_NOT_OPENED while no document is open.</summary>
        internal void RequireOpen()
        {
            if (Pdf == null)
            {
                throw CNplError.Fail(CNplError.DOCUMENT_NOT_OPENED);
            }
        }

        /// <summary>Throws INVALID_ARGUMENT for a page index (0-based) outside the document.</summary>
        internal void RequirePageIndex(int i_index)
        {
            RequireOpen();
            if (i_index < 0 || i_index >= Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
        }

        /// <summary>The engine page object of a page (0-based), made on first use and kept until released.</summary>
        internal CNplPage GetPage(int i_index)
        {
            RequirePageIndex(i_index);
            PdfPage pdfPage = Pdf.Pages[i_index];
            foreach (CNplPage page in m_pages)
            {
                if (page.PdfPage == pdfPage)
                {
                    return page;
                }
            }
            CNplPage newPage = new CNplPage(this, pdfPage);
            m_pages.Add(newPage);
            return newPage;
        }

        /// <summary>Frees the page object of a page, if one was handed out.</summary>
        internal void ReleasePage(int i_index)
        {
            RequirePageIndex(i_index);
            PdfPage pdfPage = Pdf.Pages[i_index];
            for (int i = 0; i < m_pages.Count; i++)
            {
                if (m_pages[i].PdfPage == pdfPage)
                {
                    m_pages[i].Release();
                    m_pages.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>0-based index of a PDFsharp page in the document, -1 when it is not in it.</summary>
        internal int IndexOf(PdfPage i_pdfPage)
        {
            if (Pdf == null || i_pdfPage == null)
            {
                return -1;
            }
            for (int i = 0; i < Pdf.PageCount; i++)
            {
                if (Pdf.Pages[i] == i_pdfPage)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Notes a change of the document; of one page when i_page is given.</summary>
        internal void MarkEdited(PdfPage i_page)
        {
            IsEdited = true;
            if (i_page != null && !m_editedPages.Contains(i_page))
            {
                m_editedPages.Add(i_page);
            }
        }

        /// <summary>True when the page was changed since the document was opened or saved.</summary>
        internal bool IsPageEdited(int i_index)
        {
            RequirePageIndex(i_index);
            return m_editedPages.Contains(Pdf.Pages[i_index]);
        }

        /// <summary>Clears the changed state of the document and its pages.</summary>
        internal void ResetEdited()
        {
            IsEdited = false;
            m_editedPages.Clear();
        }

        /// <summary>Inserts a blank page of the given size (points) after a page; -1 inserts before the first.</summary>
        internal void InsertWhitePage(int i_insertPageAfter, double i_width, double i_height)
        {
            RequireOpen();
            if (i_insertPageAfter < -1 || i_insertPageAfter >= Pdf.PageCount || i_width <= 0 || i_height <= 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfPage page = Pdf.Pages.Insert(i_insertPageAfter + 1);
            page.Elements.SetRectangle("/MediaBox", new PdfRectangle(new XPoint(0, 0), new XPoint(i_width, i_height)));
            MarkEdited(page);
        }

        /// <summary>
        /// Inserts i_numPages pages of i_source, from i_startPage, after a page of this document (-1: before the
        /// first). The source is written and read back for import, as PDFsharp takes pages only from such a copy.
        /// </summary>
        internal void InsertPages(int i_insertPageAfter, CNplDocument i_source, int i_startPage, int i_numPages)
        {
            RequireOpen();
            if (i_source == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            i_source.RequireOpen();
            if (i_insertPageAfter < -1 || i_insertPageAfter >= Pdf.PageCount ||
                i_numPages <= 0 || i_startPage < 0 || i_startPage + i_numPages > i_source.Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDocument import = Read(i_source.Serialize(true), i_source.Password, PdfDocumentOpenMode.Import);
            for (int i = 0; i < i_numPages; i++)
            {
                PdfPage page = Pdf.Pages.Insert(i_insertPageAfter + 1 + i, import.Pages[i_startPage + i]);
                MarkEdited(page);
            }
        }

        /// <summary>Replaces i_numPages pages from i_pageNumber with as many pages of i_source from i_startPage.</summary>
        internal void ReplacePages(int i_pageNumber, CNplDocument i_source, int i_startPage, int i_numPages)
        {
            RequireOpen();
            if (i_numPages <= 0 || i_pageNumber < 0 || i_pageNumber + i_numPages > Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            InsertPages(i_pageNumber + i_numPages - 1, i_source, i_startPage, i_numPages);
            for (int i = 0; i < i_numPages; i++)
            {
                Pdf.Pages.RemoveAt(i_pageNumber);
            }
        }

        /// <summary>Moves i_numPages pages from i_fromPage to after page i_toPage (-1: before the first page).</summary>
        internal void MovePages(int i_toPage, int i_fromPage, int i_numPages)
        {
            RequireOpen();
            int count = Pdf.PageCount;
            if (i_numPages <= 0 || i_fromPage < 0 || i_fromPage + i_numPages > count || i_toPage < -1 || i_toPage >= count ||
                (i_toPage >= i_fromPage && i_toPage < i_fromPage + i_numPages - 1))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<PdfPage> moving = new List<PdfPage>();
            for (int i = 0; i < i_numPages; i++)
            {
                moving.Add(Pdf.Pages[i_fromPage + i]);
            }
            PdfPage anchor = i_toPage < 0 ? null : Pdf.Pages[i_toPage];
            foreach (PdfPage page in moving)
            {
                int oldIndex = IndexOf(page);
                int anchorIndex = anchor == null ? -1 : IndexOf(anchor);
                int newIndex = oldIndex > anchorIndex ? anchorIndex + 1 : anchorIndex;
                if (oldIndex != newIndex)
                {
                    Pdf.Pages.MovePage(oldIndex, newIndex);
                }
                anchor = page;
                MarkEdited(page);
            }
        }

        /// <summary>Deletes the pages i_startPage to i_endPage (0-based, both included).</summary>
        internal void DeletePages(int i_startPage, int i_endPage)
        {
            RequireOpen();
            if (i_startPage < 0 || i_endPage < i_startPage || i_endPage >= Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            for (int i = i_endPage; i >= i_startPage; i--)
            {
                m_editedPages.Remove(Pdf.Pages[i]);
                Pdf.Pages.RemoveAt(i);
            }
            MarkEdited(null);
        }

        #endregion

        private CNplSearchManager m_searchManager;

        /// <summary>The document's text search, made on first use.</summary>
        internal CNplSearchManager SearchManager
        {
            get
            {
                RequireOpen();
                if (m_searchManager == null)
                {
                    m_searchManager = new CNplSearchManager(this);
                }
                return m_searchManager;
            }
        }

        /// <summary>Frees the pointers of the pages, the image information, the search, the other engine objects and of the document.</summary>
        internal override void Release()
        {
            foreach (CNplPage page in m_pages)
            {
                page.Release();
            }
            m_pages.Clear();
            foreach (CNplImageInfo info in m_imageInfos)
            {
                info.Release();
            }
            m_imageInfos.Clear();
            if (m_searchManager != null)
            {
                m_searchManager.Release();
                m_searchManager = null;
            }
            CNplDocumentParts.ReleaseAll(this);
            base.Release();
        }
    }
}
