using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Xunit;
using Managed = Selnevel.iW.Wrapper.CPDFL.Managed;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The PDF document model (006) writing an annotation into a PDF, the job by which an old-format document's
    /// marks become PDF annotations: the caller hands CDtPDFDocumentAccessor its engine document (162), which the
    /// model wraps for the call and runs on the calling thread. CDtPDFModel itself starts its engine on a worker
    /// thread that ends through a WPF dispatcher, which Mono does not have.
    /// </summary>
    public class PdfModelTest
    {
        /// <summary>
        /// A square annotation given to the model is on the page in the saved file, with its author and border color.
        /// </summary>
        [Fact]
        public void AnnotationCreatedByTheModelIsInTheSavedPdf()
        {
            string path = Path.Combine(Path.GetTempPath(), "PdfModelTest_" + Guid.NewGuid().ToString("N") + ".pdf");
            Managed.CIwDALVINIADocument document = new Managed.CIwDALVINIADocument();
            document.CNPLPDFLInit();
            document.CreateDALVINIADocument();
            try
            {
                document.Create(IwPageAcquireMode.AcquireModePage);
                document.InsertWhitePage(-1, CIwTypeConverter.DoubleToFixed(595.32), CIwTypeConverter.DoubleToFixed(841.92));

                CDtSquareAnnotationInfo square = new CDtSquareAnnotationInfo(AnnotationTypes.Square);
                square.PageNumber = 0;
                square.Author = "Reviewer";
                // ExternalRect is a System.Windows.Rect; the tests do not reference WindowsBase.
                PropertyInfo rect = typeof(CDtAbstractAnnotationInfo).GetProperty("ExternalRect");
                rect.SetValue(square, Activator.CreateInstance(rect.PropertyType, 100d, 100d, 200d, 150d));
                square.StrokeColor24Bit = 0xFF0000;
                square.BorderlineWidth = 2;
                square.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE: no fill
                square.TransFill = 0;
                square.TransStroke = 0;
                CDtPDFDocumentAccessor.CreatePDFGenuineAnnotation(document, square, null, null);
                document.Save(path, IwSaveFlags.SaveFull);
                document.Close();

                document.Open(path, IwPageAcquireMode.AcquireModePage);
                var page = document.AcquirePage(0);
                Assert.Equal(1u, page.GetNumAnnotations());
                Managed.CIwDALVINIAAnnotation read = page.GetAnnotation(0);
                Assert.Equal(IwAnnotationType.AnnotationSquare, read.GetType());
                Assert.Equal("Reviewer", read.GetAuthor());
                CIwPathState state = new CIwPathState();
                Assert.True(read.GetPathState(IwValidPathStateFlag.ValidPathState_LineColor, ref state));
                Assert.Equal(0xFF0000u, (uint)state.LineColor);
                document.ReleasePage(0);
                document.Close();
            }
            finally
            {
                document.DeleteDALVINIADocument();
                document.CNPLPDFLTerm();
                document.Dispose();
                File.Delete(path);
            }
        }
    }
}
