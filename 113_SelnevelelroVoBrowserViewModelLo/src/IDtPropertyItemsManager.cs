namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティ項目の管理
    /// </summary>
    public interface IDtPropertyItemsManager
    {
    }
}
