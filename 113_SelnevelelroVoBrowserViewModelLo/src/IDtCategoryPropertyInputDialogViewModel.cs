using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 分類・属性入力ダイアログの ViewModel (<see cref="CDtCategoryImporter.InputDialogViewModel"/>)。
    /// </summary>
    public interface IDtCategoryPropertyInputDialogViewModel
    {
        /// <summary>
        /// 分類・属性入力ダイアログで入力された属性情報を取得します。
        /// </summary>
        /// <returns>入力された属性情報</returns>
        [CLSCompliant(false)]
        IList<CDtItemProperty> GetInputProperties();
    }
}
