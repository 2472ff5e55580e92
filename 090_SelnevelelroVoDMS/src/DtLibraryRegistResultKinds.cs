namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 検索経路レジストリ登録/検索結果
    /// </summary>
    public enum DtLibraryRegistResultKinds
    {
        /// <summary>
        /// 0 is the enum default, so an unassigned result reads as None.
        /// </summary>
        None = 0,

        OK = 1,

        NG = 2,

        INFORMATION = 3,

        /// <summary>
        /// レジストリ操作をキャンセルした場合
        /// </summary>
        CANCELED = 4,
    }
}
