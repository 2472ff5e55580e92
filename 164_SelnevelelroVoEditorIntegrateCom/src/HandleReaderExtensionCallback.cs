using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Callback function to handle Adobe Reader Extension result.
    /// </summary>
    /// <param name="owner">The owner of the messagebox</param>
    /// <param name="documentType">Document Type</param>
    /// <returns>The value of ReaderExtensionCheckResult</returns>
    public delegate DtReaderExtensionHandleResult HandleReaderExtensionCallback(Window owner, DtDocumentType documentType);
}
