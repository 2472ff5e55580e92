namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// ファイルロック解除処理結果
    /// </summary>
    public enum DtFileUnlockResult
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>不正な操作 (ロックされていない等)</summary>
        ErrorInvalidOperation,

        /// <summary>アクセス権限がない</summary>
        ErrorUnauthorized,

        /// <summary>その他のエラー</summary>
        ErrorGeneral,
    }
}
