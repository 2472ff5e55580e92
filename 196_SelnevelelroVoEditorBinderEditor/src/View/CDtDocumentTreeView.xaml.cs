using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// 文書ツリーのナビゲーションペイン。文書・章・ページのツリー (CustomControl.CDtDocumentTreeView) を CDtDocumentTreeViewModel に結び付ける。
    /// </summary>
    public partial class CDtDocumentTreeView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtDocumentTreeView()
        {
            this.InitializeComponent();
        }
    }
}
