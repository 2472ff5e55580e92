namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// PieceInfoからPDF注釈への変換結果を表す列挙型
    /// </summary>
    public enum DtConvertPieceInfoResult
    {
        /// <summary>変換に成功</summary>
        Success = 0,

        /// <summary>変換に失敗</summary>
        Failed,

        /// <summary>変換を中止</summary>
        Cancel,
    }
}
