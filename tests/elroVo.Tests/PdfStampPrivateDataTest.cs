/*
 * Round-trips a stamp annotation's private data: one CDtPDFPrivateDataStamp serializes a stamp and
 * a date to a string, and a second one, built around an empty CDtPDFPrivateData, deserializes that
 * string and must report the same ID, style and annotation type.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The program's own data that a stamp annotation carries in the PDF (its stamp ID and style).
    /// </summary>
    public class PdfStampPrivateDataTest
    {
        [Fact]
        public void AStampKeepsItsIdAndStyleThroughThePdfPrivateData()
        {
            // The date only feeds serialization; no assertion reads it back.
            var date = new CIwDate { Year = 2024, Month = 5, Day = 6, Hour = 7, Minute = 8, Second = 9 };
            var stamp = new CDtStampAnnotationInfo(AnnotationTypes.ImageStamp) { StampID = "Approved-01", StampStyle = DtStampStyles.Image };
            string stored = new CDtPDFPrivateDataStamp(stamp, date).Serialize();

            var read = new CDtPDFPrivateDataStamp(new CDtPDFPrivateData());
            read.Deserialize(stored);

            Assert.Equal("Approved-01", read.StampID);
            Assert.Equal(DtStampStyles.Image, read.StampStyle);
            Assert.Equal(AnnotationTypes.ImageStamp, read.AnnotationType);
        }
    }
}
