namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェット作成可否の確認結果
    /// </summary>
    public enum CanCreateGadget
    {
        /// <summary>確認されなかった（確認ハンドラなし）</summary>
        None = 0,

        /// <summary>作成してよい</summary>
        OK,

        /// <summary>利用者が取り消した</summary>
        Cancel,

        /// <summary>同じ設定のガジェットが既にある</summary>
        AlredyExist,

        /// <summary>プリンタが見つからない</summary>
        PrinterNotFound,
    }
}
