/*
 * Forwards drops on the navigation and file list panes to the owner view model's ItemDrop command.
 * GetDropEffects and both Drop overloads build their args through createArgs, so the CanExecute
 * check and the Execute call see the same data, effects and key states. The effects reported back
 * to WPF come from what the ItemDrop handler leaves in DropEffects during CanExecute. Insertion
 * markers are offered only over a CDtNavigationListViewModel, and the indexed Drop adds the marker
 * position to the args.
 */
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ナビゲーションペイン・ファイルリストペインのドロップ先
    /// <para>ドロップ先のデータコンテキスト（ツリーノード、ファイルリストのアイテム、ファイルリスト）を
    /// 引数にしたドロップのコマンドを発行する。</para>
    /// </summary>
    public class CDtItemDropTarget : IDtDropTarget
    {
        /// <summary>
        /// ドロップ先のウィンドウの ViewModel
        /// </summary>
        private IDtBrowserInnerViewModel m_ownerViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">ドロップ先のウィンドウの ViewModel</param>
        public CDtItemDropTarget(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            m_ownerViewModel = i_ownerViewModel;
        }

        /// <summary>
        /// ドロップできる操作を取得する
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>ドロップできる操作（できない場合は None）</returns>
        public DragDropEffects GetDropEffects(object i_dataContext, DragEventArgs i_e)
        {
            CDtDragDropArgs args = createArgs(i_dataContext, i_e);
            // DropEffects starts as i_e.Effects, and the handler may narrow it while answering
            // CanExecute.
            if (!m_ownerViewModel.CommandPublisher.CanExecute(DtCommandId.ItemDrop, args))
            {
                // A refused command always gives None, even if DropEffects still holds other
                // effects.
                return DragDropEffects.None;
            }
            return args.DropEffects;
        }

        /// <summary>
        /// 挿入位置のマーカーを表示するか（並べ替えのできるナビゲーションの一覧だけ表示する）
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>真：表示する</returns>
        public bool GetMarkerEnabled(object i_dataContext, DragEventArgs i_e)
        {
            // Only the type of the drop target decides this; the drag event is not consulted.
            return i_dataContext is CDtNavigationListViewModel;
        }

        /// <summary>
        /// ドロップする
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドロップのイベント</param>
        public void Drop(object i_dataContext, DragEventArgs i_e)
        {
            // No index is given, so MarkerIndex keeps whatever default CDtDragDropArgs gives it.
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDrop, createArgs(i_dataContext, i_e));
        }

        /// <summary>
        /// 挿入位置を指定してドロップする
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドロップのイベント</param>
        /// <param name="i_index">挿入位置</param>
        public void Drop(object i_dataContext, DragEventArgs i_e, int i_index)
        {
            CDtDragDropArgs args = createArgs(i_dataContext, i_e);
            // The marker position is the only difference from the plain Drop.
            args.MarkerIndex = i_index;
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDrop, args);
        }

        /// <summary>
        /// ドロップのコマンドの引数を作成する
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>コマンドの引数</returns>
        private static CDtDragDropArgs createArgs(object i_dataContext, DragEventArgs i_e)
        {
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            // With a null event the args hold only the drop target, and the handler sees default
            // data, effects and key states.
            if (i_e != null)
            {
                args.DataObject = i_e.Data;
                args.DragEffects = i_e.AllowedEffects;
                args.DropEffects = i_e.Effects;
                args.KeyStates = i_e.KeyStates;
            }
            return args;
        }
    }
}
