/*
 * Turns each stage of a drag that starts in a navigation or file list pane into a command sent
 * through the owner view model's CommandPublisher. Each call builds a new CDtDragDropArgs around
 * the pane's data context. GetDragEffects asks CanExecute on ItemDragStart and reads back the
 * effects the handler wrote into the args. GetData then executes the same command with those
 * effects and returns whatever DataObject the handler set. GiveFeedBack, QueryContinueDrag and
 * FinishDrag forward the WPF event or the drop result under their own command ids, and nothing is
 * kept between calls except the owner view model.
 */
using System;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ナビゲーションペイン・ファイルリストペインのアイテムのドラッグ元
    /// <para>ドラッグの各段階をドラッグ元のペイン（データコンテキスト）を引数にしたコマンドとして発行する。
    /// ドラッグ対象のアイテムとペインはコマンド発行時に選択状態から決まる。</para>
    /// </summary>
    public class CDtItemDragSource : IDtDragSource
    {
        /// <summary>
        /// ドラッグ元のウィンドウの ViewModel
        /// </summary>
        private IDtBrowserInnerViewModel m_ownerViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">ドラッグ元のウィンドウの ViewModel</param>
        public CDtItemDragSource(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            // The owner is stored without a null check, and every method dereferences it, so a
            // null owner fails at the first drag call.
            m_ownerViewModel = i_ownerViewModel;
        }

        /// <summary>
        /// ドラッグできる操作を取得する
        /// </summary>
        /// <param name="i_dataContext">ドラッグ元のペイン</param>
        /// <returns>ドラッグできる操作（できない場合は None）</returns>
        public DragDropEffects GetDragEffects(object i_dataContext)
        {
            // The args carry only the pane here, and the ItemDragStart handler is expected to fill
            // DragEffects while answering CanExecute.
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            if (!m_ownerViewModel.CommandPublisher.CanExecute(DtCommandId.ItemDragStart, args))
            {
                // A refused command always gives None, whatever effects the handler may have
                // written.
                return DragDropEffects.None;
            }
            // The returned effects are only what the handler stored; if it stored nothing, this is
            // the default value of CDtDragDropArgs.DragEffects.
            return args.DragEffects;
        }

        /// <summary>
        /// ドラッグするデータを作成する
        /// </summary>
        /// <param name="i_dataContext">ドラッグ元のペイン</param>
        /// <param name="i_dragEffects">ドラッグできる操作</param>
        /// <returns>ドラッグするデータ（ドラッグできない場合は null）</returns>
        public object GetData(object i_dataContext, DragDropEffects i_dragEffects)
        {
            // None means GetDragEffects refused, so no command is executed and null is returned.
            if (DragDropEffects.None.Equals(i_dragEffects))
            {
                return null;
            }
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            // The effects passed in are handed back to the handler, so it builds data for exactly
            // the operations that were allowed.
            args.DragEffects = i_dragEffects;
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDragStart, true, args);
            // The ItemDragStart handler is expected to put the drag data into args.DataObject; if
            // it sets nothing, the result is null.
            return args.DataObject;
        }

        /// <summary>
        /// ドラッグ中のカーソルを決める
        /// </summary>
        /// <param name="i_dataContext">ドラッグ元のペイン</param>
        /// <param name="i_e">フィードバックのイベント</param>
        public void GiveFeedBack(object i_dataContext, GiveFeedbackEventArgs i_e)
        {
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            // The WPF event is passed through so the ItemDragFeedBack handler can change the
            // cursor or mark the event handled.
            args.GiveFeedBack = i_e;
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDragFeedBack, true, args);
        }

        /// <summary>
        /// ドラッグを続けるかを決める
        /// </summary>
        /// <param name="i_dataContext">ドラッグ元のペイン</param>
        /// <param name="i_e">ドラッグ継続のイベント</param>
        public void QueryContinueDrag(object i_dataContext, QueryContinueDragEventArgs i_e)
        {
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            args.QueryContinueDrag = i_e;
            // Key states are copied only when an event exists; with a null event the handler sees
            // the default KeyStates.
            if (i_e != null)
            {
                args.KeyStates = i_e.KeyStates;
            }
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDragContinue, true, args);
        }

        /// <summary>
        /// ドラッグの終了処理
        /// </summary>
        /// <param name="i_dataContext">ドラッグ元のペイン</param>
        /// <param name="i_data">ドラッグしたデータ</param>
        /// <param name="i_dropResult">ドロップ先で行われた操作</param>
        /// <param name="i_exception">ドラッグ中に発生した例外</param>
        public void FinishDrag(object i_dataContext, object i_data, DragDropEffects i_dropResult, Exception i_exception)
        {
            CDtDragDropArgs args = new CDtDragDropArgs(i_dataContext);
            // The as cast turns data that is not an IDataObject into null rather than throwing.
            args.DataObject = i_data as IDataObject;
            args.DropEffects = i_dropResult;
            // A drag that failed still reaches ItemDragEnd, with the exception in the args for the
            // handler to act on.
            args.Exception = i_exception;
            m_ownerViewModel.CommandPublisher.Execute(DtCommandId.ItemDragEnd, true, args);
        }
    }
}
