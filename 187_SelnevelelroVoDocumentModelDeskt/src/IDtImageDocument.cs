using System;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Iイメージ- ドキュメントアクセスインターフェイスクラスを表現する。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtImageDocument
    {
        /// <summary>
        /// Iイメージー インターフェースGetterの取得
        /// </summary>
        /// <returns>Iイメージー インターフェースGetter</returns>
        IDtImageInterfaceGetter GetImageInterfaceCoreGetter();
    }
}
