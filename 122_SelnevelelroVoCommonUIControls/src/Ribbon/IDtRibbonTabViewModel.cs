using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボンタブの DataContext となる ViewModel のインターフェース。
    /// リボンのカスタマイズ・クイックアクセスツールバー処理はタブをこの ID で識別します。
    /// </summary>
    public interface IDtRibbonTabViewModel
    {
        /// <summary>リボンタブID</summary>
        string RibbonTabID { get; }

        /// <summary>表示非表示フラグ{true:表示 false:非表示}</summary>
        bool IsVisible { get; set; }

        /// <summary>リボングループリスト</summary>
        ObservableCollection<RibbonGroup> RibbonGroupList { get; }
    }
}
