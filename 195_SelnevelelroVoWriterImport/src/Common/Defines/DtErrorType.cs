namespace Selnevel.elroVo.Writer.Import.Common.Defines
{
    /// <summary>
    /// メッセージのエラー種別
    /// </summary>
    /// <remarks>
    /// Chooses the prefix of the code shown with a message: "EWIP" for an error, "WWIP" for a
    /// warning (CDtBusinessProcess.ShowMessageBox, CDtSelectDocumentDialog).
    /// </remarks>
    public enum DtErrorType
    {
        /// <summary>
        /// エラー
        /// </summary>
        Error = 0,

        /// <summary>
        /// 警告
        /// </summary>
        Warning = 1,
    }
}
