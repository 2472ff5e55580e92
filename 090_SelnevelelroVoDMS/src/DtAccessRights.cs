namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// フォルダのアクセス権判定の結果と、フォルダを使用できない理由
    /// </summary>
    [System.Flags]
    public enum DtAccessRights
    {
        /// <summary>
        /// アクセス権あり
        /// </summary>
        GrantedAccess = 0x01,

        /// <summary>
        /// フォルダが存在しない
        /// </summary>
        NonexistentPath = 0x02,

        /// <summary>
        /// 不正なフォルダ
        /// </summary>
        IllegalFolderPath = 0x04,

        /// <summary>
        /// 空のフォルダ
        /// </summary>
        ZeroByte = 0x08,

        /// <summary>
        /// 書込み権限がない
        /// </summary>
        UnauthorizedAccess = 0x10,

        /// <summary>
        /// ホットフォルダとして使用中
        /// </summary>
        HFUsed = 0x20,

        /// <summary>
        /// 入力フォルダとして使用中
        /// </summary>
        InputFolderUsed = 0x40,

        /// <summary>
        /// 仕掛かりフォルダのホットフォルダとして使用中
        /// </summary>
        WorkingHFUsed = 0x80,

        /// <summary>
        /// ローカルライブラリとして使用中
        /// </summary>
        LocalLibraryUsed = 0x100,
    }
}
