namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザダイアログの応答結果 (<see cref="IDtBrowserDialog.ShowBrowserDialog(bool)"/>)。
    /// </summary>
    public enum DtBrowserDialogResult
    {
        /// <summary>
        /// 結果なし
        /// </summary>
        None,

        /// <summary>
        /// OK
        /// </summary>
        OK,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,

        /// <summary>
        /// はい (確認ダイアログで実行を選んだ)
        /// </summary>
        Yes,

        /// <summary>
        /// いいえ (確認ダイアログで実行しないを選んだ)
        /// </summary>
        No,

        /// <summary>
        /// OK で、同じ指定をすべての対象に適用する (チェックインコメントの一括適用)
        /// </summary>
        AllApply,

        /// <summary>
        /// 自動チェックインダイアログ: チェックインする
        /// </summary>
        AutoCheckInDialogCheckIn,

        /// <summary>
        /// 自動チェックインダイアログ: ロックを解除してチェックインする
        /// </summary>
        AutoCheckInDialogUnlockCheckin,

        /// <summary>
        /// 自動チェックインダイアログ: チェックアウトを取り消す
        /// </summary>
        CancelCheckOut,

        /// <summary>
        /// 自動チェックインダイアログ: チェックインしてチェックアウトを解除する
        /// </summary>
        AutoCheckInDialogCheckInAndUnCheckOut,

        /// <summary>
        /// 自動チェックインダイアログ: チェックアウトを解除する
        /// </summary>
        AutoCheckInDialogUnCheckOut,

        /// <summary>
        /// 自動チェックイン: ダイアログのボタン選択なし
        /// </summary>
        AutoCheckInNothingButton,

        /// <summary>
        /// 自動チェックアウト: ダイアログのボタン選択なし
        /// </summary>
        AutoCheckoutNothingButton,

        /// <summary>
        /// 自動チェックアウト: サービス中でダイアログを出さない
        /// </summary>
        AutoCheckoutInService_NoDialog,

        /// <summary>
        /// すべてはい (同じ確認をこれ以降の対象に行わない)
        /// </summary>
        AllYes,

        /// <summary>
        /// 実行する (チェックアウトが必要なフォルダの上書き確認ダイアログ)
        /// </summary>
        Do,

        /// <summary>
        /// すべて実行する (チェックアウトが必要なフォルダの上書き確認ダイアログ)
        /// </summary>
        DoForAll,

        /// <summary>
        /// 実行しない (チェックアウトが必要なフォルダの上書き確認ダイアログ)
        /// </summary>
        Dont,

        /// <summary>
        /// 保存して変更履歴を残す (編集中ファイル自動チェックイン確認ダイアログ)
        /// </summary>
        SaveAndAddComment,

        /// <summary>
        /// 保存する (編集中ファイル自動チェックイン確認ダイアログでは変更履歴を残さない)
        /// </summary>
        Save,

        /// <summary>
        /// 保存してアップロード確認先へ転送する (編集中ファイル自動チェックイン確認ダイアログ)
        /// </summary>
        SaveAndScan,

        /// <summary>
        /// 最新版を転送しない (編集中ファイル自動チェックイン確認ダイアログ)
        /// </summary>
        UntransferLatestVersion,

        /// <summary>
        /// 閉じる (送信ボタン登録ウィザードを閉じた)
        /// </summary>
        Close,

        /// <summary>
        /// エラーで閉じた
        /// </summary>
        Error,

        /// <summary>
        /// 警告メッセージを表示した
        /// </summary>
        Alert,

        /// <summary>
        /// やり直す (機器ログオンダイアログ: ログオンできなかったので再入力させる)
        /// </summary>
        Retry,

        /// <summary>
        /// 個別の認証が必要 (機器へのログオンを利用者に入力させる)
        /// </summary>
        Private,

        /// <summary>
        /// 致命的なエラーを表示した (送信ボタンを登録できなかった)
        /// </summary>
        FATAL,

        /// <summary>
        /// 中断した (送信ボタン登録ウィザードを完了せずに閉じた)
        /// </summary>
        Invalid,
    }
}
