using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// ナビゲーションペインの「サムネイル」タブ: 文書のページの一覧
    /// </summary>
    /// <remarks>
    /// The view model (a thumbnail navigation view model, set as data context by the navigation
    /// pane) receives the list's loading, scrolling, selection, mouse and drag events through the
    /// markup's event triggers, each with the element its command reads.
    /// </remarks>
    public partial class CDtThumbnailNavigationView : UserControl
    {
        /// <summary>
        /// サムネイル一覧を生成する
        /// </summary>
        public CDtThumbnailNavigationView()
        {
            this.InitializeComponent();
        }
    }
}
