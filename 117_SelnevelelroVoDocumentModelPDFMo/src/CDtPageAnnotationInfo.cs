/*
 * Carries a page's annotation data as a string along with a rotation value.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtPageAnnotationInfo
    {
        public string AnnotationData { get; set; }
        public int Rotate { get; set; }
    }
}
