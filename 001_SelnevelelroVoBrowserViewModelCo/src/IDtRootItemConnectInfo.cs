namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ルート項目の接続情報の取得
    /// </summary>
    public interface IDtRootItemConnectInfo
    {
        /// <summary>
        /// 接続されているかどうか
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// 接続出来るか？
        /// </summary>
        bool CanConnect { get; }
    }
}
