using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ブラウザと検索結果ウィンドウのどちらからも実行される ActionCommand。
    /// 実行元ウィンドウの UI エージェントを持つ。
    /// </summary>
    public interface IDtSearchResultActionCommand
    {
        /// <summary>
        /// 実行元ウィンドウの UI エージェントを取得、設定します。
        /// </summary>
        CDtUIAgent ExecuteAgent { get; set; }
    }
}
