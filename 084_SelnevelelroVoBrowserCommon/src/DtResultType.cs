namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 処理結果の種類 (<see cref="CDtResultData.Result"/>)。
    /// </summary>
    public enum DtResultType
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 失敗
        /// </summary>
        Failure,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,

        /// <summary>
        /// 結果なし
        /// </summary>
        None,

        /// <summary>
        /// 対象のファイルがない
        /// </summary>
        FileNotFound,

        /// <summary>
        /// 情報 (処理は続けてメッセージを表示する)
        /// </summary>
        Information,

        /// <summary>
        /// エラー (<see cref="Failure"/> とは別に、呼び出し元がエラーとして扱う)
        /// </summary>
        Error,

        /// <summary>
        /// 警告 (処理は終わり、警告を表示する)
        /// </summary>
        Warning,

        /// <summary>
        /// 対象外 (この処理に対応していない)
        /// </summary>
        NonSupport,

        /// <summary>
        /// 中止 (処理を途中で止めた)
        /// </summary>
        Abort,

        /// <summary>
        /// 継続 (後続処理へ続ける、成功とは別に扱う)
        /// </summary>
        Continue,

        /// <summary>
        /// 一部成功
        /// </summary>
        Partial,

        /// <summary>
        /// 再入力エラー (入力をやり直させる)
        /// </summary>
        ReInputError,

        /// <summary>
        /// プレビューを表示した (プレビュー完了を通知する)
        /// </summary>
        DisplayThumbnail,

        /// <summary>
        /// インターネット上のライブラリで処理中 (終了処理を続ける)
        /// </summary>
        InternetProcess,

        /// <summary>
        /// 拒否 (一致する対象がなく、処理を受け付けない)
        /// </summary>
        Refusal,

        /// <summary>
        /// 対象アイテムが既に存在する
        /// </summary>
        TargetItemAlreadyExists,
    }
}
