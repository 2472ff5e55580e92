using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// リサイクルビンのプロパティ定義管理クラス
    /// </summary>
    public class CDtRecycleBinPropertyItemsManager : CDtPropertyItemsManagerBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecycleBinPropertyItemsManager()
            : base("DefaultRecycleBinPropertyPaneItemInfo.xml")
        {
        }
    }
}
