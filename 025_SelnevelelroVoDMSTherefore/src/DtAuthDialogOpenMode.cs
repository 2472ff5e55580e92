using System;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// ダイアログのOpenModeを列挙する。
    /// </summary>
    [Flags()]
    public enum DtAuthDialogOpenMode
    {
        /// <summary>
        /// None。デフォルトの動作。
        /// </summary>
        None = 0,
        /// <summary>
        /// UserNameが保存されていてもダイアログを表示。
        /// </summary>
        FORCE_EMPTY_DIALOG = 1,
        /// <summary>
        /// SAVEチェックボックスをを無効化する。
        /// </summary>
        SAVE_CHECKBOX_DISABLE = 2
    }
}
