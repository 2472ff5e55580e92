using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Binder-インターフェースGetterインターフェースです。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtBinderInterfaceGetter
    {
        /// <summary>
        /// Binderドキュメントコアの取得
        /// </summary>
        /// <returns>Binderインターフェースコア</returns>
        IDtBinderDocumentCore GetBinderDocumentCore();
    }
}
