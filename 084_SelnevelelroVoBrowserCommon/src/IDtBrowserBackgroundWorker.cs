using System.ComponentModel;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プラグインから取得して非同期に実行するビジネスワーカー (コマンド)。
    /// 呼出し側は実行引数を設定し、<see cref="BrowserBackgroundWorker"/> で実行します。
    /// </summary>
    public interface IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// 実行引数 (RunWorkerAsync に渡す引数)
        /// </summary>
        object RunWorkerArgument { get; set; }

        /// <summary>
        /// 実行に使うバックグラウンドワーカー
        /// </summary>
        BackgroundWorker BrowserBackgroundWorker { get; }
    }
}
