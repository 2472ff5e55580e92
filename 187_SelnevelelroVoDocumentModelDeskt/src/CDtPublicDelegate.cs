namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>PDF画像出力失敗例外ハンドラ</summary>
    /// <param name="ex">発生した例外</param>
    /// <returns>
    /// 処理を続行する場合はtrue、
    /// グローバルハンドラにリトライ動作を任せる場合はfalse
    /// </returns>
    public delegate bool ExportImageExceptionHandler(System.Exception ex);

    /// <summary>Text出力失敗例外ハンドラ</summary>
    /// <param name="ex">発生した例外</param>
    /// <returns>
    /// 処理を続行する場合はtrue、
    /// グローバルハンドラにリトライ動作を任せる場合はfalse
    /// </returns>
    public delegate bool CreateTextExceptionHandler(System.Exception ex);
}
