using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ファイル一覧のサムネイル (アイコン) 表示のビュー。項目の並びは ItemsPanel の
    /// <see cref="CDtVirtualizingTilePanel"/> が決め、見た目はリストビューのスタイルが決める。
    /// </summary>
    public class CDtThumbnailListView : ViewBase
    {
    }
}
