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

        /// <summary>PDF注釈の追加に失敗（テキスト・画像の例外ハンドラが中止を指示した）</summary>
        AddAnnotationFailed,

        /// <summary>PieceInfoの注釈データが不正（読み込めない、または変換できない版数）</summary>
        IllegalData,
    }
}
