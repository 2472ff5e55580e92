namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ページ取込モード。変更通知(CDtChangeEventArgs)で、どの取込操作による変更かを表します。
    /// </summary>
    public enum DtImportMode
    {
        /// <summary>変更なし</summary>
        None = 0,

        /// <summary>ページ挿入</summary>
        INSERT,

        /// <summary>統合</summary>
        UNIFIED,

        /// <summary>追加・移動の実行</summary>
        ADD_MOVE_EXECUTION,

        /// <summary>バックグラウンド取込の実行</summary>
        Execute,

        /// <summary>バックグラウンド取込の中止</summary>
        Cancel,

        /// <summary>オリジナルファイルの取込</summary>
        OriginalFile,

        /// <summary>画像の取込</summary>
        Picture,
    }
}
