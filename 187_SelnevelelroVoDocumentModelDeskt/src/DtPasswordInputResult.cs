namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// パスワード入力要求の結果を表す列挙型
    /// </summary>
    public enum DtPasswordInputResult
    {
        /// <summary>パスワードが入力された</summary>
        Success = 0,

        /// <summary>入力が取り消された</summary>
        Cancel,
    }
}
