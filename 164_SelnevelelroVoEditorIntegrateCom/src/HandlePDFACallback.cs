using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Callback function to handle PDF/A smart-card validator result.
    /// </summary>
    /// <param name="owner">The owner of the messagebox</param>
    /// <returns>The value of PdfACheckResult</returns>
    public delegate DtPDFAHandleResult HandlePDFACallback(Window owner);
}
