namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// メモ更新処理のデリゲート
    /// </summary>
    /// <param name="i_treeItemViewModel">前回処理したTreeアイテム</param>
    public delegate void UpdateMemoDelegate(object i_treeItemViewModel);
}
