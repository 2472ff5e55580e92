namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// デバイスケイパビリティキャッシュチェックのキューの優先度
    /// </summary>
    public enum DtCacheCheckPriority
    {
        /// <summary>
        /// 指定なし（ログ出力用）
        /// </summary>
        None = 0,

        /// <summary>
        /// 優先（先に処理するキュー）
        /// </summary>
        First = 1,

        /// <summary>
        /// 通常（後に処理するキュー）
        /// </summary>
        Second = 2
    }
}
