namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボン設定ファイルの読み込み失敗を記録するときに渡すメッセージ番号
    /// </summary>
    internal static class MessageIdNum
    {
        /// <summary>
        /// MG_COM_0004 のメッセージ番号
        /// </summary>
        internal const int mg_com_0004 = 4;
    }
}
