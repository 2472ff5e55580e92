namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 処理タイプ。自動チェックイン情報の削除 (CDtAutoCheckInUtility.RemoveFileItemBind) を呼び出した処理と、
    /// 確定バックグラウンド処理 (CDtCommonDialogFinalizeBusinessWorker) の実行段階 (RunWorkerAsyncの引数) を表します。
    /// </summary>
    public enum DtProcessType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        Noset,

        /// <summary>
        /// 一括で確定する
        /// </summary>
        All,

        /// <summary>
        /// 一括、または2段階で確定する場合の1段階目
        /// </summary>
        AllOrFirstStep,

        /// <summary>
        /// 2段階で確定する場合の2段階目
        /// </summary>
        SecondStep,

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        Show,

        /// <summary>
        /// 確認のみ (自動チェックイン情報を削除しない)
        /// </summary>
        Check,

        /// <summary>
        /// ブラウザから開いたファイルの監視
        /// </summary>
        Browse,

        /// <summary>
        /// 新規アイテム
        /// </summary>
        NewItem,

        /// <summary>
        /// 手動 (プロパティ・メモの更新)
        /// </summary>
        Manual,

        /// <summary>
        /// アップロード
        /// </summary>
        Upload,

        /// <summary>
        /// チェックイン
        /// </summary>
        CheckIn,

        /// <summary>
        /// チェックアウトの取消
        /// </summary>
        Cancel,

        /// <summary>
        /// チェックアウトの取り消し (注釈変換ツール)
        /// </summary>
        UndoCheckOut,

        /// <summary>
        /// ユーザーによる編集保留の解除 (チェックアウトフォルダを空にする)
        /// </summary>
        UserCancel,

        /// <summary>
        /// 名前の変更 (現在のアイテム)
        /// </summary>
        Current,
    }
}
