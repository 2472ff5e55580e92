using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 検索取消イベント
    /// </summary>
    public delegate void CancelProgressCallBack(bool isCancel);
}
