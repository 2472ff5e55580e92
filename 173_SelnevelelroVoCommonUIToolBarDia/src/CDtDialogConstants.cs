namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// 供給元処理にて使われるモジュールＩＤなどを格納する静的クラスです。
    /// </summary>
    public static class CDtDialogConstants
    {
        #region 定数

        /// <summary>
        /// このアプリケーション（DLL）を示すモジュールＩＤです。
        /// </summary>
        public const string MODULE_ID = "UTB";

        /// <summary>
        /// セパレータを示すＩＤです。
        /// </summary>
        public const string SEPARATOR_ID = "SEPARATOR_ID";

        #endregion 定数
    }
}
