namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 出力(印刷)初期化結果
    /// </summary>
    public enum DtOutputInitializeResult
    {
        /// <summary>成功</summary>
        Success = 0,

        /// <summary>バリアブルDBが別プロセスで開かれている</summary>
        VariableDBAlreadyOpenAnotherProcess,

        /// <summary>バリアブルDBのテーブルが不正</summary>
        VariableDBTableError,

        /// <summary>バリアブルDBファイルが見つからない</summary>
        VariableDBFileNotFound,

        /// <summary>バリアブルDBのテーブルが見つからない</summary>
        VariableDBTableNotFound,

        /// <summary>Access データベース エンジンが見つからない</summary>
        AccessDBEngineNotFound,
    }
}
