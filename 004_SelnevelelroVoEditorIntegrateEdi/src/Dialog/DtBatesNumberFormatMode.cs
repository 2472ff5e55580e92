namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号の書式設定対象 (ヘッダー/フッター)
    /// </summary>
    public enum DtBatesNumberFormatMode
    {
        /// <summary>ヘッダー</summary>
        Header,

        /// <summary>フッター</summary>
        Footer,
    }
}
