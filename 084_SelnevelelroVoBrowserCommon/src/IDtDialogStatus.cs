namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ダイアログの状態を返すインターフェース (CDtBrowserCheckUtility が所有ウィンドウを調べるときに使う)。
    /// </summary>
    public interface IDtDialogStatus
    {
        /// <summary>
        /// 更新できる状態かどうか
        /// </summary>
        bool CanUpdate { get; }
    }
}
