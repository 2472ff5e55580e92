namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// グリッド (カラム構成) の種類
    /// </summary>
    public enum DtGridViewType
    {
        /// <summary>
        /// FAX ライブラリのファイル一覧
        /// </summary>
        FaxLibrary,

        /// <summary>
        /// 宛先一覧
        /// </summary>
        RecipientList,
    }
}
