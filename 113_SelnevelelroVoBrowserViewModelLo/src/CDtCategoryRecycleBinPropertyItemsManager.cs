using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 属性ペインのアイテム(プロパティ情報)を管理するマネージャークラスです
    /// </summary>
    public class CDtCategoryRecycleBinPropertyItemsManager : CDtPropertyItemsManagerBase
    {
        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        public CDtCategoryRecycleBinPropertyItemsManager()
            : base("DefaultCategoryRecycleBinPropertyPaneItemInfo.xml")
        {
        }
    }
}
