namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 呼出し元のスレッドで同期して実行できるビジネスワーカー (コマンド)。
    /// </summary>
    public interface IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// 実行引数を取得または設定します。
        /// </summary>
        object Parameter { get; set; }

        /// <summary>
        /// 同期して実行します。
        /// </summary>
        /// <param name="i_argument">実行引数</param>
        /// <returns>実行結果</returns>
        object RunWorkerSync(object i_argument);
    }
}
