namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビュー上の編集の操作種別。
    /// </summary>
    public enum DtPreviewEditType
    {
        Edit,
        EditOk,
        EditCancel,
        EditEnd,
        Finish,
        Save,
        Temp,
        Pdf,
        NoPrinter,
        PreviewEditEnd,
        PreviewEditEndNotEdit,
    }
}
