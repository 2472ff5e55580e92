using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// Binder-拡張データアクセスオブジェクトGetterインターフェースです。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtExtraDataAccessObjectGetter
    {
        /// <summary>
        /// Binder拡張データアクセスオブジェクトの取得
        /// </summary>
        /// <returns>Binder拡張データアクセスオブジェクト</returns>
        CDtExtraDataAccessObject GetExtraDataAccessObject();
    }
}
