namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// 共通保存ダイアログの種類 (CDtCommonSaveFileDialogData.DialogType)
    /// </summary>
    public enum DtDialogType
    {
        /// <summary>保存</summary>
        Save,

        /// <summary>名前を付けて保存</summary>
        SaveAs,

        /// <summary>PDFエクスポート</summary>
        Export,

        /// <summary>Wordエクスポート</summary>
        WORDExport,

        /// <summary>Excelエクスポート</summary>
        EXCELExport,

        /// <summary>画像エクスポート</summary>
        ImageExport,
    }
}
