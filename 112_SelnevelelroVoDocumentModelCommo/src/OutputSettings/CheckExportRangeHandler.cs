namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Checks a print/export range that the user entered in a dialog before the dialog closes.
    /// </summary>
    /// <param name="i_range">range mode and range text</param>
    /// <returns>result of the check</returns>
    public delegate DtCheckOutputRangeResult CheckExportRangeHandler(CDtOutputRange i_range);
}
