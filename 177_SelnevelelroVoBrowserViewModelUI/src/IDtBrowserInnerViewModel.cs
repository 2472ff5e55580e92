using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>ブラウザ内部用(各ブラウザ共通)のViewModelインタフェース</summary>
    public interface IDtBrowserInnerViewModel : IDtBrowserViewModel
    {
        #region Property

        /// <summary>コマンド発生オブジェクトを取得 - 各ブラウザ毎に異なる実装が必要</summary>
        CDtCommandPublisher CommandPublisher { get; }

        /// <summary>Information Area ViewModelを取得 - アドレスバーなど</summary>
        CDtFileListViewModel FileListViewModel { get; }

        /// <summary>プロパティペインのViewModelを取得</summary>
        CDtPropertyPaneViewModel PropertyPaneViewModel { get; }

        /// <summary>アドレスバーのViewModelを取得</summary>
        CDtAddressBarViewModel AddressBarViewModel { get; }

        /// <summary>簡易検索バーのViewModelを取得</summary>
        CDtEasySearchBarViewModel EasySearchBarViewModel { get; }

        /// <summary>出力ファイル数バーのViewModelを取得 - アドレスバーなど</summary>
        CDtOutputBarViewModel OutputBarViewModel { get; }

        /// <summary>自動インポートバーのViewModelを取得 - アドレスバーなど</summary>
        CDtInputBarViewModel InputBarViewModel { get; }

        /// <summary>ナビゲーションペインのViewModelを取得 </summary>
        CDtNavigationViewModel NavigationViewModel { get; }

        /// <summary>コンテクストメニューXmlDocumentを取得 - 各ブラウザ毎に異なる実装が必要</summary>
        CDtContextMenuXmlDocument ContextMenuXmlDocument { get; }

        /// <summary>エディター内容を保存するかしないかの設定を取得</summary>
        bool IsMemoPin { get; }

        /// <summary>Window プロパティ </summary>
        Window OwnerWindow { get; }

        /// <summary>ナビゲーションの表示・非表示切り替えボタンのコマンド</summary>
        ICommand NavigationShowHideCommand { get; }

        /// <summary>プロパティペインの表示・非表示切り替えボタンのコマンド</summary>
        ICommand PropertyPaneShowHideCommand { get; }

        /// <summary>プレビューペインの表示・非表示切り替えボタンのコマンド</summary>
        // 18434 対応
        ICommand PreviewPaneShowHideCommand { get; }

        /// <summary>ダブルクリックやEnterでのオープン項目</summary>
        ICommand ExecuteItemCommand { get; }

        #endregion

        #region Method

        /// <summary>リソースキーからリソースオブジェクトを取得よう</summary>
        /// <param name="resourceKey">リソースキー</param>
        /// <returns>オブジェクト</returns>
        object FindResource(object resourceKey);

        /// <summary>リソースキーからリソースオブジェクト探索しリソースオブジェクトを取得よう</summary>
        /// <param name="resourceKey">リソースキー</param>
        /// <returns>オブジェクト</returns>
        object TryFindResource(object resourceKey);

        #endregion
    }
}
