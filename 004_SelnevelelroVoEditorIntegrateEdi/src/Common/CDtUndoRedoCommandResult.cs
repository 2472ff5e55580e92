using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// Undo/Redo操作の結果
    /// </summary>
    public class CDtUndoRedoCommandResult
    {
        /// <summary>
        /// 結果を生成する
        /// </summary>
        /// <param name="i_modeKey">操作を行った編集モードのキー (編集モードに依らない場合は空)</param>
        public CDtUndoRedoCommandResult(String i_modeKey)
        {
            this.ModeKey = i_modeKey;
        }

        /// <summary>
        /// 操作を行った編集モードのキー
        /// </summary>
        public String ModeKey { get; private set; }

        /// <summary>
        /// Undoしたとき、操作を行った編集モードに戻るかどうか
        /// </summary>
        public bool ReturnModeUndo { get; set; }

        /// <summary>
        /// Redoしたとき、操作を行った編集モードに戻るかどうか
        /// </summary>
        public bool ReturnModeRedo { get; set; }

        /// <summary>
        /// 反映の間、ページのプロパティ変更通知を止めるかどうか
        /// </summary>
        public bool IsDisablePagePropertyChanged { get; set; }
    }
}
