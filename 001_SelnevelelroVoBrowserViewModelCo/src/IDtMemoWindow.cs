namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// メモウィンドウのインターフェース
    /// </summary>
    public interface IDtMemoWindow
    {
        /// <summary>
        /// ピン設定
        /// </summary>
        bool IsPinSetting { get; }
    }
}
