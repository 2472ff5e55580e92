namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザのウィンドウ (<see cref="CDtBrowserCheckUtility.IsWindowExceptSearchInOwnedWindows"/>)。
    /// </summary>
    public interface IDtBrowserWindow
    {
        /// <summary>
        /// ブラウザ画面の種類
        /// </summary>
        DtBrowserType Type { get; }

        /// <summary>
        /// ファイルリストペインのコントロール
        /// </summary>
        System.Windows.Controls.UserControl FileListViewPaneControl { get; }

        /// <summary>
        /// プレビューペインのコントロール
        /// </summary>
        System.Windows.Controls.UserControl PreviewPaneControl { get; }

        /// <summary>
        /// プロパティペインのコントロール
        /// </summary>
        System.Windows.Controls.UserControl PropertyPaneControl { get; }

        /// <summary>
        /// 名前の変更中の編集ボックス (変更中でなければ null)
        /// </summary>
        System.Windows.Controls.UserControl EditBoxControl { get; set; }

        /// <summary>
        /// キーボードフォーカスを持つペインの編集ボックスを EditBoxControl に設定する
        /// </summary>
        void SetCurrentEditBox();
    }
}
