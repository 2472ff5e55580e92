namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// 一覧を取得する ActionCommand
    /// </summary>
    public interface IDtListGetActionCommand
    {
        /// <summary>
        /// キャンセルされたか否か
        /// </summary>
        bool IsActionCommandCanceled { get; set; }

        /// <summary>
        /// 指定したアイテムがこのコマンドの取得対象か否か
        /// </summary>
        /// <param name="i_viewItemInfo">アイテム</param>
        /// <returns>取得対象なら true</returns>
        bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo);
    }
}
