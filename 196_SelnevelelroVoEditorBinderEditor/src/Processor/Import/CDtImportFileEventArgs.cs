/*
 * Carries the drop target for an import: a chapter index, where the default -1 sends Import down
 * the background path, and whether the sort-order dialog should be shown, false by default.
 */
using System;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// ドラッグ＆ドロップ情報のイベント引数クラスです。
    /// </summary>
    public class CDtImportFileEventArgs : EventArgs
    {
        /// <summary>
        /// <see cref="CDtImportFileEventArgs"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtImportFileEventArgs()
        {
            this.ImportChapterIndex = -1;
            this.IsShowSortImportDialog = false;
        }

        /// <summary>
        /// インポートする章のインデックス
        /// </summary>
        public int ImportChapterIndex
        {
            get;
            set;
        }

        /// <summary>
        /// インポートの自動並び順設定ダイアログを表示する
        /// </summary>
        public bool IsShowSortImportDialog
        {
            get;
            set;
        }
    }
}
