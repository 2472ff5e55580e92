namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Result of checking an output (print/export) range (<see cref="CheckExportRangeHandler"/>).
    /// </summary>
    public enum DtCheckOutputRangeResult
    {
        /// <summary>
        /// The range can be output.
        /// </summary>
        Valid,

        /// <summary>
        /// The range is empty or lies outside the document.
        /// </summary>
        InvalidRange,

        /// <summary>
        /// The range text holds a character a range cannot have.
        /// </summary>
        InvalidCharacter,

        /// <summary>
        /// The range names a chapter that holds no sheet.
        /// </summary>
        EmptyChapter,
    }
}
