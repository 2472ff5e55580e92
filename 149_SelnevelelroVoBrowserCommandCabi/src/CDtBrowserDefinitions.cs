namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイル一覧取得コマンドの定数
    /// </summary>
    internal static class CDtBrowserDefinitions
    {
        #region 処理結果配列

        /// <summary>
        /// 処理結果配列 { 処理結果, ナビゲーションのノード, キャンセル有無 } の要素数
        /// </summary>
        internal const int COMMAND_RESULT_ARRAY_SIZE = 3;

        /// <summary>
        /// 処理結果配列の処理結果 (CDtResultData) の位置
        /// </summary>
        internal const int COMMAND_RESULT_RESULT_DATA_INDEX = 0;

        /// <summary>
        /// 処理結果配列のキャンセル有無 (bool) の位置
        /// </summary>
        internal const int COMMAND_RESULT_CANCELED_INDEX = 2;

        #endregion 処理結果配列

        #region ソートキー

        /// <summary>
        /// 拡張子列のソートキー
        /// </summary>
        internal const string BROWSER_KEY_EXTENSION = "Selnevel.elroVo.Extension";

        #endregion ソートキー
    }
}
