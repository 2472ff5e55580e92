namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// ファイル作成(書き出し)結果
    /// </summary>
    public enum DtMakeFileResult
    {
        /// <summary>成功</summary>
        Success = 0,

        /// <summary>中断</summary>
        Cancel,

        /// <summary>作成対象(入力)ファイルのエラー</summary>
        ERROR_INPUTFILE,

        /// <summary>未作成</summary>
        None,

        /// <summary>取込は済んだが作成する文書がなく実行されなかった</summary>
        NotExecuted,
    }
}
