/*
 * Shows one navigation tab whose content and tooltip are bound to the DataContext and whose header
 * is built in code. The header is rebuilt only when the DataContext itself changes. A later change
 * to the image path or title on the same view model therefore does not alter the header. When the
 * tab is loaded, it hands itself to the view model's LoadedCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// ナビゲーションペインのタブ。DataContext の <see cref="CDtNavigationTabItemViewModel"/> の内容を表示し、
    /// ヘッダーにはタイトルの画像 (ツールチップにタイトル) を表示する。
    /// 読み込まれたとき、ビューモデルの LoadedCommand に自身を渡してナビゲーションのコマンドバインディングを設定させる。
    /// </summary>
    public class CDtNavigationTabItem : TabItem
    {
        /// <summary>
        /// タブを生成する
        /// </summary>
        public CDtNavigationTabItem()
        {
            // Binding paths are relative to the inherited DataContext, so these bindings follow
            // whichever view model is set.
            this.SetBinding(ContentProperty, new Binding("Content"));
            this.SetBinding(ToolTipProperty, new Binding("TabItemTitle"));
            this.DataContextChanged += dataContextChangedHandler;
            this.Loaded += loadedHandler;
        }

        /// <summary>
        /// ヘッダーをビューモデルの画像とタイトルから作る
        /// </summary>
        private void dataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            CDtNavigationTabItemViewModel viewModel = e.NewValue as CDtNavigationTabItemViewModel;
            if (viewModel == null)
            {
                this.Header = null;
                return;
            }

            // Without an image path the title text is the header.
            if (string.IsNullOrEmpty(viewModel.TabItemHeaderImagePath))
            {
                this.Header = viewModel.TabItemTitle;
            }
            else
            {
                // Stretch None draws the image at its own size, and RelativeOrAbsolute accepts the
                // path as either kind of URI.
                this.Header = new System.Windows.Controls.Image { Source = new BitmapImage(new Uri(viewModel.TabItemHeaderImagePath, UriKind.RelativeOrAbsolute)), Stretch = System.Windows.Media.Stretch.None };
            }
        }

        /// <summary>
        /// 読み込み時にビューモデルへ自身を渡す
        /// </summary>
        private void loadedHandler(object sender, RoutedEventArgs e)
        {
            CDtNavigationTabItemViewModel viewModel = this.DataContext as CDtNavigationTabItemViewModel;
            // LoadedCommand is read with no null check, so the view model must supply one.
            if (viewModel != null && viewModel.LoadedCommand.CanExecute(this))
            {
                viewModel.LoadedCommand.Execute(this);
            }
        }
    }
}
