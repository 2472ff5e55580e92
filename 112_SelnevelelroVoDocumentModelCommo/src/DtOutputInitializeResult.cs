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

        /// <summary>バリアブル印刷用のデータベースではない</summary>
        NonVPDatabase,

        /// <summary>バリアブル番号が一致しない</summary>
        NonSameVariableNumber,

        /// <summary>バリアブルとバリアブルでないものが混在する</summary>
        VariableAndNoVariableMixture,

        /// <summary>大文字と小文字が異なる</summary>
        UpperAndLowerCharacterDifferences,

        /// <summary>レコード数を取得できない</summary>
        RecordNumberCannotBeRetrieved,
    }
}
