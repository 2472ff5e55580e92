namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Setting Dialog Error Code
    /// </summary>
    public enum DtSettingDialogErrorCode
    {
        /// <summary>
        /// 正常範囲のエラーコード
        /// </summary>
        None = 0,

        /// <summary>
        /// 起こってはいけない不明なエラー
        /// </summary>
        GeneralError = 1
    }
}
