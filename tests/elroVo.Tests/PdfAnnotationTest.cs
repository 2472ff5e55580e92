using System;
using System.IO;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Annotations, undo and password protection through the thread-managed CPDFL facade (031) the document
    /// model calls, over the managed layer (162) and the engine stand-in (DALVINIA, which keeps them in the PDF
    /// through PDFsharp).
    /// </summary>
    public class PdfAnnotationTest
    {
        private const int ONE = IW_DALVINIA_FIXED.ONE;

        /// <summary>
        /// A square annotation drawn on a page, with its author and border color, is in the saved file: opened
        /// again, the page has it with the same type, author, rectangle and color.
        /// </summary>
        [Fact]
        public void AnnotationAddedIsSavedAndReadBack()
        {
            string path = tempPath();
            withNewDocument(delegate(CIwDALVINIADocument document, CIwDALVINIAPage page)
            {
                CIwDALVINIASquareAnnotation square = page.CreateSquareAnnotation(rect(100, 300, 250, 200), redBorder());
                square.SetAuthor("Reviewer");
                document.Save(path, IwSaveFlags.SaveFull);
                document.Close();

                document.Open(path, IwPageAcquireMode.AcquireModePage);
                page = document.AcquirePage(0);
                Assert.Equal(1u, page.GetNumAnnotations());
                CIwDALVINIAAnnotation read = page.GetAnnotation(0);
                Assert.IsType<CIwDALVINIASquareAnnotation>(read);
                Assert.Equal(IwAnnotationType.AnnotationSquare, read.GetType());
                Assert.Equal("Reviewer", read.GetAuthor());
                IW_DALVINIA_FIXED left = 0, top = 0, right = 0, bottom = 0;
                Assert.True(read.GetRect(ref left, ref top, ref right, ref bottom));
                Assert.Equal(new int[] { 100 * ONE, 300 * ONE, 250 * ONE, 200 * ONE }, new int[] { left, top, right, bottom });
                CIwPathState readState = new CIwPathState();
                Assert.True(read.GetPathState(IwValidPathStateFlag.ValidPathState_LineColor, ref readState));
                Assert.Equal(0xFF0000, readState.LineColor);
            }, path);
        }

        /// <summary>
        /// An annotation added inside a recorded edit is taken back by Undo and put back by Redo; only then
        /// can Redo be used.
        /// </summary>
        [Fact]
        public void UndoTakesBackAnAddedAnnotation()
        {
            withNewDocument(delegate(CIwDALVINIADocument document, CIwDALVINIAPage page)
            {
                CIwDALVINIAUndoManager undo = document.InitializeUndoManager(10);
                undo.BeginEditObject(IwEditCommand.EditCommandNo_Op);
                page.CreateSquareAnnotation(rect(100, 300, 250, 200), redBorder());
                undo.EndEditObject();
                Assert.Equal(1u, page.GetNumAnnotations());
                Assert.False(undo.CanUseCommand(IwEditCommand.EditCommandRedo));

                IW_DALVINIA_FIXED left = 0, top = 0, right = 0, bottom = 0;
                undo.Undo(ref left, ref top, ref right, ref bottom);
                Assert.Equal(0u, page.GetNumAnnotations());
                Assert.Equal(new int[] { 100 * ONE, 300 * ONE }, new int[] { left, top });

                Assert.True(undo.CanUseCommand(IwEditCommand.EditCommandRedo));
                undo.Redo(ref left, ref top, ref right, ref bottom);
                Assert.Equal(1u, page.GetNumAnnotations());
                Assert.Equal(IwAnnotationType.AnnotationSquare, page.GetAnnotation(0).GetType());
            }, null);
        }

        /// <summary>
        /// A document protected with passwords is saved encrypted: it opens again with the owner password only,
        /// with the level and the permissions it was given.
        /// </summary>
        [Fact]
        public void PasswordProtectionIsSavedWithTheDocument()
        {
            string path = tempPath();
            withNewDocument(delegate(CIwDALVINIADocument document, CIwDALVINIAPage page)
            {
                IwPermissionFlag permissions = IwPermissionFlag.Encryption128DefaultPermission | IwPermissionFlag.Encryption128DenyPrint;
                document.CreateEncryption(IwEncryptionLevel.EncryptionLevel128Bit, "user", "owner", permissions,
                    IwEncryptionContentsFlag.EncryptionContentsAll);
                document.Save(path, IwSaveFlags.SaveFull);
                document.Close();

                // The facade's exception carries the engine's in InnerException.
                Exception ex = Assert.Throws<Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException>(() => document.Open(path, IwPageAcquireMode.AcquireModePage));
                Assert.Equal(IwErrorCode.DalviniaErrorPasswordNeeded, ((Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException)ex.InnerException).ErrorCode);
                document.OpenSecure(path, "owner", IwPageAcquireMode.AcquireModePage);
                CIwDALVINIAEncryption encryption = document.GetEncryption();
                Assert.Equal(IwEncryptionLevel.EncryptionLevel128Bit, encryption.GetEncryptionLevel());
                Assert.Equal(permissions, encryption.GetPermissionFlag());
                Assert.Equal(IwAuthority.EncryptionOwnerAuthority, encryption.GetAuthority());
            }, path);
        }

        private static string tempPath()
        {
            return Path.Combine(Path.GetTempPath(), "PdfAnnotationTest_" + Guid.NewGuid().ToString("N") + ".pdf");
        }

        private static CIwDALVINIAFixedRect rect(int i_left, int i_top, int i_right, int i_bottom)
        {
            CIwDALVINIAFixedRect result = new CIwDALVINIAFixedRect();
            result.Left = i_left * ONE;
            result.Top = i_top * ONE;
            result.Right = i_right * ONE;
            result.Bottom = i_bottom * ONE;
            return result;
        }

        private static CIwPathState redBorder()
        {
            CIwPathState state = new CIwPathState();
            state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_LineColor);
            state.DrawingMode = (uint)IwDrawingMode.DrawMode_Stroke;
            state.LineColor = 0xFF0000;
            return state;
        }

        /// <summary>
        /// Runs a job on a new document with one A4 page, as the document model sets the engine up and takes it
        /// down. The engine calls run on the calling thread: the worker-thread mode ends its thread through the
        /// WPF dispatcher, which Mono does not have.
        /// </summary>
        private static void withNewDocument(Action<CIwDALVINIADocument, CIwDALVINIAPage> i_job, string i_fileToDelete)
        {
            CIwSynchronousThread thread = new CIwSynchronousThread();
            thread.Initialize(IwDispatchMode.CallThread);
            CIwDALVINIADocument document = new CIwDALVINIADocument(thread);
            document.CNPLPDFLInit();
            document.CreateDALVINIADocument();
            try
            {
                document.Create(IwPageAcquireMode.AcquireModePage);
                document.InsertWhitePage(-1, 595 * ONE, 842 * ONE);
                i_job(document, document.AcquirePage(0));
                document.Close();
            }
            finally
            {
                document.DeleteDALVINIADocument();
                document.CNPLPDFLTerm();
                document.Dispose();
                thread.Dispose();
                if (i_fileToDelete != null)
                {
                    File.Delete(i_fileToDelete);
                }
            }
        }
    }
}
