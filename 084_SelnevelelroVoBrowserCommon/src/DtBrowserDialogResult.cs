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
    }
}
