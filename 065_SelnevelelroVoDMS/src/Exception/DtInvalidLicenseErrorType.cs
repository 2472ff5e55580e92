namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// 不正なライセンスのエラー種別
    /// </summary>
    public enum DtInvalidLicenseErrorType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 不明なプロトコル
        /// </summary>
        UnknownProtocol,

        /// <summary>
        /// 言語区分が異なる
        /// </summary>
        DistinctLanguage,

        /// <summary>
        /// DMSで不正のライセンス
        /// </summary>
        InvalidLicenseAtDMS,

        /// <summary>
        /// 不明なバージョン
        /// </summary>
        UnknownVersion,

        /// <summary>
        /// 未導入
        /// </summary>
        NotInstall,

        /// <summary>
        /// CAL利用不可
        /// </summary>
        UnavailableCAL,

        /// <summary>
        /// 有効期限切れ
        /// </summary>
        ExpirationDate,

        /// <summary>
        /// 接続不可 (the licence could not be checked)
        /// </summary>
        CannotConnect
    }
}
