using System;
using Selnevel.elroVo.DocumentModel.ImageModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Image-インターフェースGetterインターフェースです。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtImageInterfaceGetter
    {
        /// <summary>
        /// Imageドキュメントの取得
        /// </summary>
        /// <returns>Imageインターフェースコア</returns>
        IDtImageDocumentCore GetImageDocumentCore();
    }
}
