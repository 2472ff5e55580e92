using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Dialogを表示イベント
    /// </summary>
    public delegate void DelayProgressCallBack();

}
