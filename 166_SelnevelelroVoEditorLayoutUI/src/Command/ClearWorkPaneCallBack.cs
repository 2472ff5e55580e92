using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 検索結果を隠すイベント
    /// </summary>
    public delegate void ClearWorkPaneCallBack();
}
