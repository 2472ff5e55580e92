namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ファイルリストのグリッド (カラム構成) の管理
    /// </summary>
    public interface IDtGridViewManager
    {
    }
}
