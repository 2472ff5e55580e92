/*
 * Lets an output bar icon be dragged so the bar can be reordered, handling the drag here instead
 * of through commands. GetDragEffects allows only Move, and only for a CDtOutputIconViewModel
 * while the owner's Status.IsEditPreview is off. GetData wraps the icon view model in a DataObject
 * under CDtOutputBarCommon.DROP_FORMAT_OUTPUTBUTTON. The output bar drop target tests for that
 * format to tell a reorder from other drops. Cursor feedback uses the defaults, the drag ends on
 * Esc or on left-button release, and FinishDrag only logs an exception.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 出力バーのアイコンのドラッグ元（アイコンの並べ替え）
    /// <para>ドラッグするデータは出力ボタン形式（CDtOutputBarCommon.DROP_FORMAT_OUTPUTBUTTON）のアイコンの ViewModel で、
    /// 出力バーへのドロップで並べ替えられる。</para>
    /// </summary>
    public class CDtOutputDragSource : IDtDragSource
    {
        /// <summary>
        /// 出力バーを持つウィンドウの ViewModel
        /// </summary>
        private IDtBrowserInnerViewModel m_ownerViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">出力バーを持つウィンドウの ViewModel</param>
        public CDtOutputDragSource(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            // The owner is used only to read Status.IsEditPreview.
            m_ownerViewModel = i_ownerViewModel;
        }

        /// <summary>
        /// ドラッグできる操作を取得する（出力アイコンは移動のみ）
        /// </summary>
        /// <param name="i_dataContext">ドラッグするアイコン</param>
        /// <returns>ドラッグできる操作</returns>
        public DragDropEffects GetDragEffects(object i_dataContext)
        {
            // A data context that is not an icon, or an active edit preview, both refuse the drag.
            if (!(i_dataContext is CDtOutputIconViewModel) || m_ownerViewModel.Status.IsEditPreview)
            {
                return DragDropEffects.None;
            }
            return DragDropEffects.Move;
        }

        /// <summary>
        /// ドラッグするデータを作成する
        /// </summary>
        /// <param name="i_dataContext">ドラッグするアイコン</param>
        /// <param name="i_dragEffects">ドラッグできる操作</param>
        /// <returns>ドラッグするデータ（ドラッグできない場合は null）</returns>
        public object GetData(object i_dataContext, DragDropEffects i_dragEffects)
        {
            CDtOutputIconViewModel icon = i_dataContext as CDtOutputIconViewModel;
            // Both a non-icon context and None effects give null, so no data object is built.
            if (icon == null || DragDropEffects.None.Equals(i_dragEffects))
            {
                return null;
            }
            DataObject data = new DataObject();
            // The icon view model itself is stored under the output-button format, which
            // CDtOutputDropTarget checks with GetDataPresent.
            data.SetData(CDtOutputBarCommon.DROP_FORMAT_OUTPUTBUTTON, icon);
            return data;
        }

        /// <summary>
        /// ドラッグ中のカーソル（既定のカーソルを使う）
        /// </summary>
        /// <param name="i_dataContext">ドラッグするアイコン</param>
        /// <param name="i_e">フィードバックのイベント</param>
        public void GiveFeedBack(object i_dataContext, GiveFeedbackEventArgs i_e)
        {
            if (i_e != null)
            {
                // Setting Handled keeps the default cursors in place for this feedback event.
                i_e.UseDefaultCursors = true;
                i_e.Handled = true;
            }
        }

        /// <summary>
        /// ドラッグを続けるかを決める（Esc キーで取り消し、左ボタンを離すとドロップ）
        /// </summary>
        /// <param name="i_dataContext">ドラッグするアイコン</param>
        /// <param name="i_e">ドラッグ継続のイベント</param>
        public void QueryContinueDrag(object i_dataContext, QueryContinueDragEventArgs i_e)
        {
            if (i_e == null)
            {
                return;
            }
            // Esc is checked first, so it cancels even when the left button has been released at
            // the same time.
            if (i_e.EscapePressed)
            {
                i_e.Action = DragAction.Cancel;
                i_e.Handled = true;
            }
            else if ((i_e.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.LeftMouseButton)
            {
                // KeyStates without LeftMouseButton means the button was released, so the drag
                // ends in a drop; otherwise Action stays unchanged and the event is left
                // unhandled.
                i_e.Action = DragAction.Drop;
                i_e.Handled = true;
            }
        }

        /// <summary>
        /// ドラッグの終了処理（並べ替えはドロップ先で行うため、ここで行う処理はない）
        /// </summary>
        /// <param name="i_dataContext">ドラッグしたアイコン</param>
        /// <param name="i_data">ドラッグしたデータ</param>
        /// <param name="i_dropResult">ドロップ先で行われた操作</param>
        /// <param name="i_exception">ドラッグ中に発生した例外</param>
        public void FinishDrag(object i_dataContext, object i_data, DragDropEffects i_dropResult, Exception i_exception)
        {
            // The drop result is not used, and an exception is only logged, not rethrown.
            if (i_exception != null)
            {
                CDtDefines.Logger.LogErrorException(i_exception);
            }
        }
    }
}
