using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// 原本ドキュメントリストのナビゲーションペイン。CDtOriginalDocumentListViewModel の原本ファイルを一覧する。
    /// </summary>
    public partial class CDtOriginalDocumentListView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtOriginalDocumentListView()
        {
            this.InitializeComponent();
        }
    }
}
