using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Xunit;
using Managed = Selnevel.iW.Wrapper.CPDFL.Managed;
using ThreadManaged = Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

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

        /// <summary>
        /// Three of seven annotations, every other one, sent to the back of their group while the top one is
        /// read-only and so cannot change order: they are stepped down one by one and end at the bottom, side by
        /// side in their order.
        /// </summary>
        [Fact]
        public void GroupMembersSentToTheBackPastAReadOnlyOneEndSideBySideAtTheBottom()
        {
            string path = Path.Combine(Path.GetTempPath(), "PdfModelTest_" + Guid.NewGuid().ToString("N") + ".pdf");
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            using (ThreadManaged.CIwDALVINIADocument document = new ThreadManaged.CIwDALVINIADocument(new Managed.CIwDALVINIADocument()))
            {
                document.CNPLPDFLInit();
                document.CreateDALVINIADocument();
                try
                {
                    document.Create(IwPageAcquireMode.AcquireModePage);
                    document.InsertWhitePage(-1, CIwTypeConverter.DoubleToFixed(595.32), CIwTypeConverter.DoubleToFixed(841.92));
                    for (int i = 0; i < 7; i++)
                    {
                        CDtSquareAnnotationInfo square = new CDtSquareAnnotationInfo(AnnotationTypes.Square);
                        square.PageNumber = 0;
                        square.Author = i == 6 ? "RO_" : "A";
                        PropertyInfo rect = typeof(CDtAbstractAnnotationInfo).GetProperty("ExternalRect");
                        rect.SetValue(square, Activator.CreateInstance(rect.PropertyType, 100d, 100d + 10 * i, 200d, 150d));
                        square.BorderlineWidth = 1;
                        square.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE: no fill
                        square.TransFill = 0;
                        square.TransStroke = 0;
                        CDtPDFDocumentAccessor.CreatePDFGenuineAnnotation(document, square, null, null);
                    }
                    document.Save(path, IwSaveFlags.SaveFull);
                    document.Close();
                    // The top annotation's flags become /F 68 (print, read-only); its author loses a character, so
                    // the object keeps its length and the file its offsets.
                    string text = File.ReadAllText(path, latin1);
                    int author = text.IndexOf("/T(RO_)", StringComparison.Ordinal);
                    int flags = text.LastIndexOf("/F 4", author, StringComparison.Ordinal);
                    text = text.Substring(0, flags) + "/F 68" + text.Substring(flags + 4, author - flags - 4) + "/T(RO)" + text.Substring(author + 7);
                    File.WriteAllText(path, text, latin1);

                    document.Open(path, IwPageAcquireMode.AcquireModePage);
                    ThreadManaged.CIwDALVINIAPage page = document.AcquirePage(0);
                    List<uint> ids = new List<uint>();
                    for (uint i = 0; i < 7; i++)
                    {
                        ids.Add(page.GetAnnotation(i).GetAnnotationID());
                    }
                    Assembly model = typeof(CDtPDFDocumentAccessor).Assembly;
                    Type pageAccessType = model.GetType("Selnevel.elroVo.DocumentModel.PDFModel.CDtDALVINIAPageAccess");
                    object error = Activator.CreateInstance(model.GetType("Selnevel.elroVo.DocumentModel.PDFModel.CDtPDFError"), true);
                    object pageAccess = Activator.CreateInstance(pageAccessType, BindingFlags.NonPublic | BindingFlags.Instance, null,
                        new object[] { page, 0, error, null, null }, null);

                    object positions = pageAccessType.GetMethod("ChangeAnnotationOrderInGroup", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(pageAccess, new object[] { new List<uint> { ids[1], ids[3], ids[5] }, ids, OrderType.MostBack });

                    Assert.Equal(new uint[] { 0, 1, 2 }, (IList<uint>)positions);
                    document.ReleasePage(0);
                    document.Close();
                }
                finally
                {
                    document.DeleteDALVINIADocument();
                    document.CNPLPDFLTerm();
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// A signature's certificate file, as the engine writes it for a PKCS7 signature (the signer's DER
        /// certificate), fills the signature data's certificate collection.
        /// </summary>
        [Fact]
        public void PKCS7CertificateFileFillsTheSignatureCertificates()
        {
            string path = Path.Combine(Path.GetTempPath(), "PdfModelTest_" + Guid.NewGuid().ToString("N") + ".cer");
            File.WriteAllBytes(path, Convert.FromBase64String(SIGNER_CERTIFICATE));
            try
            {
                CDtSignatureData signature = new CDtSignatureData();
                signature.SetPKCS7Data(path);

                Assert.Equal(1, signature.X509Certificate2Collection.Count);
                Assert.Equal("CN=Test Signer", signature.X509Certificate2Collection[0].Subject);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Turning a page's text cache right and back left moves every text object's characters, also those after
        /// an object without characters, and brings each corner back to where it was.
        /// </summary>
        [Fact]
        public void TextCacheTurnedRightAndBackKeepsEveryCharacterInStep()
        {
            CDtManuscriptTextCache cache = new CDtManuscriptTextCache();
            cache.PageWidth = 600;
            cache.PageHeight = 800;
            cache.PageAngle = 0;
            cache.AddManuscriptCharList(new CDtManuscriptCharInfoList());
            CDtManuscriptCharInfoList chars = new CDtManuscriptCharInfoList();
            chars.Alloc(1);
            CDtCharInfo character = new CDtCharInfo();
            character.Quad = new CDtQuad();
            character.Quad.SetQuad(100, 50, 140, 50, 140, 70, 100, 70);
            chars.SetCharAreaInfo(0, character);
            cache.AddManuscriptCharList(chars);

            cache.SetPageRotate(90);
            Assert.Equal(new System.Windows.Point(750, 100), character.Quad.LeftTop);

            cache.SetPageRotate(0);
            Assert.Equal(new System.Windows.Point(100, 50), character.Quad.LeftTop);
            Assert.Equal(new System.Windows.Point(140, 50), character.Quad.RightTop);
            Assert.Equal(new System.Windows.Point(140, 70), character.Quad.RightBottom);
            Assert.Equal(new System.Windows.Point(100, 70), character.Quad.LeftBottom);
        }

        /// <summary>A self-signed certificate (CN=Test Signer), DER encoded.</summary>
        private const string SIGNER_CERTIFICATE =
            "MIICCjCCAXOgAwIBAgIUP4ZAubUoFV3VJl1FCYVKrn11ZHcwDQYJKoZIhvcNAQELBQAwFjEUMBIGA1UEAwwLVGVzdCBTaWduZXIw"
            + "IBcNMjYxMjE0MjA0MDQyWhgPMjEyNjExMjAyMDQwNDJaMBYxFDASBgNVBAMMC1Rlc3QgU2lnbmVyMIGfMA0GCSqGSIb3DQEBAQUA"
            + "A4GNADCBiQKBgQDk28lx0IQ+Oc1BpHLs6FL1Dbd2a7yGSNjSg2Bk/gDB9+4/97ltA41FKQ04y6SiSVYTNLqbxc9/Ed6rttBegTas"
            + "LUI691KtYGG7z2+wYnxPhdM4M26JLu10kS/CtBMa2K4MOfVqUNVI9WNnch7/3W4oeFRih3wbgXk+EJUcaiOc9QIDAQABo1MwUTAd"
            + "BgNVHQ4EFgQURu2vLJQaqFHJ0ayzQG8ruRWs7QkwHwYDVR0jBBgwFoAURu2vLJQaqFHJ0ayzQG8ruRWs7QkwDwYDVR0TAQH/BAUw"
            + "AwEB/zANBgkqhkiG9w0BAQsFAAOBgQDTz4sl4W8lejtKBD5WlqJBQgDRCu1NUcciNoXgrk19hZVaWYODW89Ubts5zIbERqzsfGMG"
            + "rPHwmaATnGNBct28HC3osJDyU3FnoVGF45NaljRKk6r0zHRCy+LOszCDNbNbAEhEzld2K36ZnM6ljWifvYS2CD1UmQkF1BukC4qm"
            + "WQ==";
    }
}
