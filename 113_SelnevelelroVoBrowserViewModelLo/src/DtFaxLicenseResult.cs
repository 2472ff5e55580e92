namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// FAX ライブラリのライセンス認証の結果
    /// </summary>
    public enum DtFaxLicenseResult
    {
        /// <summary>
        /// 認証成功
        /// </summary>
        Success,

        /// <summary>
        /// 認証失敗
        /// </summary>
        Failure,

        /// <summary>
        /// 認証をキャンセルした
        /// </summary>
        CertificationCancel,

        /// <summary>
        /// 認証処理を中断した
        /// </summary>
        ProcessCancel,
    }
}
