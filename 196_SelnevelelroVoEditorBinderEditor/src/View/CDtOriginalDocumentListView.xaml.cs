/*
 * Code-behind for the original document list pane that lets CDtOriginalDocumentListViewModel drive
 * the list control through commands. The view hands these commands to the view model when the view
 * model becomes the DataContext. They change item selection by index, scroll an item into view and
 * move keyboard focus to an item's container, each acting on the view model that is current when
 * it is invoked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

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
            this.DataContextChanged += dataContextChangedEventHandler;
        }

        #region イベントハンドラ

        /// <summary>
        /// DataContext変更イベントハンドラ。ビューモデルに一覧の選択・スクロール・フォーカスのコマンドを渡す。
        /// </summary>
        /// <param name="i_sender">このビュー</param>
        /// <param name="i_args">イベント引数</param>
        private void dataContextChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            CDtOriginalDocumentListViewModel viewModel = i_args.NewValue as CDtOriginalDocumentListViewModel;
            if (viewModel != null)
            {
                // Each new view model gets fresh commands bound to this view; a data context of
                // any other type receives none.
                viewModel.ChangeSelectionCommand = new CDtIntegrateRelayCommand(changeSelectionExecute, false);
                viewModel.BringIntoViewCommand = new CDtIntegrateRelayCommand(this.OriginalDocumentListView.ScrollIntoView, false);
                viewModel.SetKeyboardFocusCommand = new CDtIntegrateRelayCommand(setKeyboardFocusExecute, false);
            }
        }

        #endregion

        #region コマンド

        /// <summary>
        /// 他のビューでの選択変更を一覧に反映する
        /// </summary>
        /// <param name="i_parameter">(インデックスのリスト, 選択するか解除するか)</param>
        private void changeSelectionExecute(object i_parameter)
        {
            // A parameter of any other shape, or a missing view model, makes the call do nothing.
            Tuple<IList<int>, bool> change = i_parameter as Tuple<IList<int>, bool>;
            CDtOriginalDocumentListViewModel viewModel = this.DataContext as CDtOriginalDocumentListViewModel;
            if ((change != null) && (viewModel != null))
            {
                foreach (int index in change.Item1)
                {
                    // Out-of-range indices are skipped one by one. For example, indices [0, 5]
                    // with three files change only file 0.
                    if ((0 <= index) && (index < viewModel.FileList.Count))
                    {
                        // Item2 applies to every listed index: true selects and false deselects.
                        viewModel.FileList[index].Selected = change.Item2;
                    }
                }
            }
        }

        /// <summary>
        /// 指定された原本の項目にキーボードフォーカスを設定する
        /// </summary>
        /// <param name="i_parameter">原本の項目データ</param>
        private void setKeyboardFocusExecute(object i_parameter)
        {
            // ContainerFromItem returns null when the item is not in the list or its container has
            // not been generated, for example when it is virtualized out of view. Focus then stays
            // where it was.
            ListViewItem container = this.OriginalDocumentListView.ItemContainerGenerator.ContainerFromItem(i_parameter) as ListViewItem;
            if (container != null)
            {
                container.Focus();
            }
        }

        #endregion
    }
}
