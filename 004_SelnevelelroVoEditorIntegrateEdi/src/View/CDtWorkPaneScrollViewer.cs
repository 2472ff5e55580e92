using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 原稿作業ウィンドウのスクロールビューア
    /// </summary>
    /// <remarks>
    /// While the grab (hand) scroll runs, the work pane turns off wheel and key scrolling of its inner panel and
    /// sets IsSuppressionHomeEndScroll, so the Home and End keys do not move the view either.
    /// </remarks>
    public class CDtWorkPaneScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Home/Endキーによるスクロールを抑止するかどうか
        /// </summary>
        public bool IsSuppressionHomeEndScroll { get; set; }

        /// <summary>
        /// キー押下時のスクロール (抑止中は Home/End キーでスクロールしない)
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.IsSuppressionHomeEndScroll && (e.Key == Key.Home || e.Key == Key.End))
            {
                return;
            }

            base.OnKeyDown(e);
        }
    }
}
