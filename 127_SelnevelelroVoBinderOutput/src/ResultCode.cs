namespace Selnevel.elroVo.Binder.Output
{
    /// <summary>
    /// 処理結果コード。CDtDefines.ReturnCodeでクラスコードと足し合わせてリターンコードにします。
    /// </summary>
    public enum ResultCode
    {
        /// <summary>エラー</summary>
        Error = 1,

        /// <summary>引数エラー</summary>
        ArgumentError = 2,

        /// <summary>インデックス範囲外エラー</summary>
        IndexOutOfRangeError = 3,

        /// <summary>不正な操作エラー</summary>
        InvalidOperationError = 4,

        /// <summary>メモリ不足エラー</summary>
        OutOfMemoryError = 5,
    }
}
