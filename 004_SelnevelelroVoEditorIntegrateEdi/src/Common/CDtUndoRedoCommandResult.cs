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
    }
}
