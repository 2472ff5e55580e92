namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// パスワードが必要なPDFを開くときに、パスワードの入力を要求します。
    /// </summary>
    /// <param name="o_password">入力されたパスワード</param>
    /// <returns>パスワード入力要求の結果</returns>
    public delegate DtPasswordInputResult NeedPasswordExceptionHandler(ref string o_password);
}
