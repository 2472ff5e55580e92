using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Variable-インターフェースGetterインターフェースです。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtVariableInterfaceGetter
    {
        /// <summary>
        /// Variableドキュメントコアの取得
        /// </summary>
        /// <returns>Variableドキュメントコア</returns>
        IDtVariableDocumentCore GetVariableDocumentCore();
    }
}
