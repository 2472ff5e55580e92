namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// インポート処理の到達位置通知。
    /// </summary>
    public enum DtImportProcessNotify
    {
        /// <summary>インポート処理開始</summary>
        StartProcess,

        /// <summary>インポートが開始された</summary>
        ImportStarted,

        /// <summary>インポート動作開始</summary>
        BeginImportAction,

        /// <summary>インポートの前処理実行</summary>
        ExecPreprocessOfImport,

        /// <summary>新しい章へ挿入</summary>
        INSERT_NEW_CHAPTER,

        /// <summary>既存の章へ挿入</summary>
        INSERT_TO_CHAPTER,

        /// <summary>ページが挿入された</summary>
        InsertedPage,

        /// <summary>先頭ページが追加された</summary>
        TopPageAdded,

        /// <summary>インポート中のUI更新</summary>
        ImportUpdateUI,

        /// <summary>インポート動作終了</summary>
        FinishImportAction,

        /// <summary>インポート処理終了</summary>
        EndProcess,

        /// <summary>エラーが発生した</summary>
        ErrorOccurred,

        /// <summary>通知なし</summary>
        None,

        /// <summary>章の取り込みが終わった</summary>
        EndChapter,

        /// <summary>原本ファイルが添付された</summary>
        AddOriginalFile,
    }
}
