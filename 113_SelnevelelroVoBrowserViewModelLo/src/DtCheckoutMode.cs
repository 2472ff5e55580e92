namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// チェックアウトのモード
    /// </summary>
    public enum DtCheckoutMode
    {
        /// <summary>
        /// 初期値
        /// </summary>
        INIT,

        /// <summary>
        /// 読み取り専用
        /// </summary>
        READ_ONLY,

        /// <summary>
        /// 読み取り専用 (権限による)
        /// </summary>
        READ_ONLY_AUTH,

        /// <summary>
        /// ローカル・チェックイン管理
        /// </summary>
        LOCAL_CHECKINMANAGEMENT,

        /// <summary>
        /// ローカル・直接編集
        /// </summary>
        LOCAL_DIRECTEDIT,

        /// <summary>
        /// ネットワーク・チェックイン管理
        /// </summary>
        NETWORK_CHECKINMANAGEMENT,

        /// <summary>
        /// ネットワーク・直接編集
        /// </summary>
        NETWORK_DIRECTEDIT,
    }
}
