/*
 * Handles drops on the output bar and its icons, turning them into an icon reorder or into one of
 * three commands. Data in the output-button format, produced by CDtOutputDragSource, counts as a
 * reorder: it always allows Move, shows the insertion marker, and runs as OutputIconSort only
 * through the indexed Drop. Other data goes to OutputIconDrop when dropped on an icon. On the bar
 * itself it goes to AddFileIcon or AddPrinterIcon, depending on whether file-drop data is present.
 * For these commands, CanExecute chooses between Copy and None.
 */
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 出力バーのドロップ先
    /// <para>出力ボタン形式のデータは挿入位置への並べ替え、アイコンへのブラウザのアイテムのドロップはそのアイコンの出力、
    /// それ以外（ファイル・プリンタ）のドロップは出力アイコンの追加のコマンドとして発行する。</para>
    /// </summary>
    public class CDtOutputDropTarget : IDtDropTarget
    {
        /// <summary>
        /// 出力バーを持つウィンドウの ViewModel
        /// </summary>
        private IDtBrowserInnerViewModel m_ownerViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">出力バーを持つウィンドウの ViewModel</param>
        public CDtOutputDropTarget(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            // The owner is stored without a null check and used for every command.
            m_ownerViewModel = i_ownerViewModel;
        }

        /// <summary>
        /// ドロップできる操作を取得する
        /// </summary>
        /// <param name="i_dataContext">ドロップ先（アイコン、または出力バー）</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>ドロップできる操作（できない場合は None）</returns>
        public DragDropEffects GetDropEffects(object i_dataContext, DragEventArgs i_e)
        {
            // The private helpers read i_e.Data without checking it, so this guard must come
            // before them.
            if (i_e == null || i_e.Data == null)
            {
                return DragDropEffects.None;
            }
            if (isOutputButtonData(i_e))
            {
                // A reorder is allowed without asking any command.
                return DragDropEffects.Move;
            }
            DtCommandId commandId = getDropCommandId(i_dataContext, i_e);
            // The result is Copy or None only; any effects a handler writes into the args are not
            // read back.
            if (m_ownerViewModel.CommandPublisher.CanExecute(commandId, createArgs(i_dataContext, i_e)))
            {
                return DragDropEffects.Copy;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// 挿入位置のマーカーを表示するか（アイコンの並べ替えの時だけ表示する）
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>真：表示する</returns>
        public bool GetMarkerEnabled(object i_dataContext, DragEventArgs i_e)
        {
            // The marker depends only on the dragged data; the drop target is not consulted.
            return i_e != null && i_e.Data != null && isOutputButtonData(i_e);
        }

        /// <summary>
        /// ドロップする
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドロップのイベント</param>
        public void Drop(object i_dataContext, DragEventArgs i_e)
        {
            // A reorder dropped without an index does nothing, since OutputIconSort needs
            // MarkerIndex.
            if (i_e == null || i_e.Data == null || isOutputButtonData(i_e))
            {
                // 並べ替えは挿入位置付きのドロップで行う
                return;
            }
            m_ownerViewModel.CommandPublisher.Execute(getDropCommandId(i_dataContext, i_e), createArgs(i_dataContext, i_e));
        }

        /// <summary>
        /// 挿入位置を指定してドロップする
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドロップのイベント</param>
        /// <param name="i_index">挿入位置</param>
        public void Drop(object i_dataContext, DragEventArgs i_e, int i_index)
        {
            if (i_e == null || i_e.Data == null)
            {
                return;
            }
            CDtDragDropArgs args = createArgs(i_dataContext, i_e);
            // The index is set for both branches, so a non-reorder command also receives the
            // marker position.
            args.MarkerIndex = i_index;
            if (isOutputButtonData(i_e))
            {
                // 出力アイコンの並べ替え
                m_ownerViewModel.CommandPublisher.Execute(DtCommandId.OutputIconSort, args);
            }
            else
            {
                // This sends the same command as the plain Drop would, with MarkerIndex added.
                m_ownerViewModel.CommandPublisher.Execute(getDropCommandId(i_dataContext, i_e), args);
            }
        }

        /// <summary>
        /// ドラッグしているデータが出力アイコンか
        /// </summary>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>真：出力アイコン</returns>
        private static bool isOutputButtonData(DragEventArgs i_e)
        {
            return i_e.Data.GetDataPresent(CDtOutputBarCommon.DROP_FORMAT_OUTPUTBUTTON);
        }

        /// <summary>
        /// ドロップのコマンドを決める
        /// </summary>
        /// <param name="i_dataContext">ドロップ先</param>
        /// <param name="i_e">ドラッグのイベント</param>
        /// <returns>アイコンへのドロップはその出力、出力バーへのドロップはアイコンの追加（ファイルはファイルのアイコン、それ以外はプリンタのアイコン）</returns>
        private static DtCommandId getDropCommandId(object i_dataContext, DragEventArgs i_e)
        {
            // Any drop on an icon, files included, goes to that icon's output command.
            if (i_dataContext is CDtOutputIconViewModel)
            {
                return DtCommandId.OutputIconDrop;
            }
            // The check uses the standard FileDrop format; data without it, whatever its kind,
            // adds a printer icon.
            return i_e.Data.GetDataPresent(DataFormats.FileDrop) ? DtCommandId.AddFileIcon : DtCommandId.AddPrinterIcon;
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
            // No null check here; every caller has already rejected a null event or null Data.
            args.DataObject = i_e.Data;
            args.DragEffects = i_e.AllowedEffects;
            args.DropEffects = i_e.Effects;
            args.KeyStates = i_e.KeyStates;
            return args;
        }
    }
}
