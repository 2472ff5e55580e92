using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 外部キャビネット処理の解析
    /// </summary>
    public class CDtOuterCabinetBusinessWorkerBase : CDtCabinetBusinessWorkerBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOuterCabinetBusinessWorkerBase() : base() { }
        #endregion
    }
}
