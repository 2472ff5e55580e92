namespace Selnevel.elroVo.Library.PrintTemplateSelectDialog
{
    /// <summary>
    /// 印刷テンプレート選択ダイアログを表示できなかった理由
    /// </summary>
    public enum DtPrintTemplateSelectDialogErrorKinds
    {
        /// <summary>エラーなし</summary>
        None = 0,

        /// <summary>選択できるプリンターが無い</summary>
        NoPrinter,
    }
}
