namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    /// <summary>
    ///     <para>画像編集(補正)処理の結果。</para>
    /// </summary>
    public enum DtImageEditResult
    {
        /// <summary>未設定</summary>
        None = 0,

        /// <summary>成功</summary>
        Success,

        /// <summary>キャンセル</summary>
        Cancel,

        /// <summary>画像処理エラー</summary>
        SwatError,

        /// <summary>画像処理の初期化エラー</summary>
        SwatInitializeError,

        /// <summary>画像処理のメモリエラー</summary>
        SwatMemoryError,

        /// <summary>画像処理のバージョンエラー</summary>
        SwatVersionError,

        /// <summary>不明なエラー</summary>
        UnknownError,
    }
}
