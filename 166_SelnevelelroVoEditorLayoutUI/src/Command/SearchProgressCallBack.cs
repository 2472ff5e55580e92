using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 進捗状況値更新イベント
    /// </summary>
    /// <param name="pageIndex">ページインデックス</param>
    public delegate void SearchProgressCallBack(int pageIndex, int pageCount);

}
