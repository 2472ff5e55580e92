using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 進捗状況値更新イベント
    /// </summary>
    public delegate void BOMUpdateProgressCallBack();

}
