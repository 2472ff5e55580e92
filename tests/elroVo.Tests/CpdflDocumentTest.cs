using System;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Xunit;
using Managed = Selnevel.iW.Wrapper.CPDFL.Managed;
using ThreadManaged = Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The PDF document job through the thread-managed CPDFL facade (031) that the document model calls, over the
    /// managed layer (162) and the engine stand-in: open, count pages, rotate a page, save, open again.
    /// </summary>
    public class CpdflDocumentTest : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "CpdflDocumentTest_" + Guid.NewGuid().ToString("N"));

        public CpdflDocumentTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Runs i_work on an engine document of the facade, set up and torn down as the program does. The facade
        /// wraps a managed document it is given and runs its calls on the calling thread (as CDtPDFDocumentAccessor
        /// does); its own worker thread ends through a WPF dispatcher, which Mono does not have.
        /// </summary>
        private static void withDocument(Action<ThreadManaged.CIwDALVINIADocument> i_work)
        {
            using (ThreadManaged.CIwDALVINIADocument document = new ThreadManaged.CIwDALVINIADocument(new Managed.CIwDALVINIADocument()))
            {
                document.CNPLPDFLInit();
                document.CreateDALVINIADocument();
                i_work(document);
                document.DeleteDALVINIADocument();
                document.CNPLPDFLTerm();
            }
        }

        /// <summary>A PDF of A4 blank pages, made through the facade.</summary>
        private string makePdf(int i_pages)
        {
            string path = Path.Combine(m_folder, "source.pdf");
            withDocument(document =>
            {
                document.Create(IwPageAcquireMode.AcquireModePage);
                for (int i = 0; i < i_pages; i++)
                {
                    document.InsertWhitePage(i - 1, CIwTypeConverter.DoubleToFixed(595.32), CIwTypeConverter.DoubleToFixed(841.92));
                }
                document.Save(path, IwSaveFlags.SaveFull);
                document.Close();
            });
            return path;
        }

        private static int rotationOf(ThreadManaged.CIwDALVINIADocument i_document, int i_page)
        {
            int rotate = i_document.AcquirePage(i_page).GetRotate();
            i_document.ReleasePage(i_page);
            return rotate;
        }

        [Fact]
        public void RotatedPageIsKeptWhenTheSavedPdfIsOpenedAgain()
        {
            string source = makePdf(2);
            string saved = Path.Combine(m_folder, "rotated.pdf");
            withDocument(document =>
            {
                document.Open(source, IwPageAcquireMode.AcquireModePage);
                Assert.Equal(2, document.GetNumPages());
                document.AcquirePage(1).SetRotate(90, true);
                document.ReleasePage(1);
                document.Save(saved, IwSaveFlags.SaveFull);
                document.Close();

                document.Open(saved, IwPageAcquireMode.AcquireModePage);
                Assert.Equal(2, document.GetNumPages());
                Assert.Equal(0, rotationOf(document, 0));
                Assert.Equal(90, rotationOf(document, 1));
                document.Close();
            });
        }

        [Fact]
        public void DocumentStaysEditableAfterASaveAndRelativeRotationAdds()
        {
            string source = makePdf(1);
            string first = Path.Combine(m_folder, "first.pdf");
            string second = Path.Combine(m_folder, "second.pdf");
            withDocument(document =>
            {
                document.Open(source, IwPageAcquireMode.AcquireModePage);
                ThreadManaged.CIwDALVINIAPage page = document.AcquirePage(0);
                page.SetRotate(90, false);
                document.Save(first, IwSaveFlags.SaveFull);
                page.SetRotate(90, false);
                document.Save(second, IwSaveFlags.SaveFull);
                document.Close();

                document.Open(first, IwPageAcquireMode.AcquireModePage);
                Assert.Equal(90, rotationOf(document, 0));
                document.Close();
                document.Open(second, IwPageAcquireMode.AcquireModePage);
                Assert.Equal(180, rotationOf(document, 0));
                document.Close();
            });
        }

        [Fact]
        public void OpeningAMissingFileFailsWithTheEnginesNoFileError()
        {
            withDocument(document =>
            {
                ThreadManaged.CIwAPIException failure = Assert.Throws<ThreadManaged.CIwAPIException>(
                    () => document.Open(Path.Combine(m_folder, "missing.pdf"), IwPageAcquireMode.AcquireModePage));
                CIwAPIException engineError = Assert.IsType<CIwAPIException>(failure.InnerException);
                Assert.Equal(IwErrorCode.DalviniaErrorNoFileOrDirectory, engineError.ErrorCode);
            });
        }

        [Fact]
        public void AnEngineErrorOfTheCertificationCheckIsNotTakenForACertifiedFile()
        {
            // The document model's (006) check, asked before any file is open: the engine's error is reported.
            Type accessType = typeof(Selnevel.elroVo.DocumentModel.PDFModel.CDtPDFDocumentAccessor).Assembly
                .GetType("Selnevel.elroVo.DocumentModel.PDFModel.CDtDALVINIADocumentAccess");
            const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
            using (ThreadManaged.CIwSynchronousThread thread = new ThreadManaged.CIwSynchronousThread())
            using (IDisposable access = (IDisposable)Activator.CreateInstance(accessType, true))
            {
                thread.Initialize(ThreadManaged.IwDispatchMode.CallThread);
                accessType.GetMethod("StartCPDFL", ANY, null, new[] { typeof(ThreadManaged.CIwSynchronousThread) }, null).Invoke(access, new object[] { thread });
                TargetInvocationException failure = Assert.Throws<TargetInvocationException>(
                    () => accessType.GetMethod("IsCertificateFile", ANY).Invoke(access, null));
                Assert.Equal(IwErrorCode.DalviniaErrorDocumentNotOpened, Assert.IsType<CIwAPIException>(failure.InnerException).ErrorCode);
            }
        }
    }
}
