using System;

namespace Selnevel.elroVo.DMS.Credential
{
    /// <summary>
    /// 1/26仕様書準拠
    /// </summary>
    [Flags]
    public enum DtAuthDialogOpenMode
    {
        /// <summary>
        /// This is a flags enum, so values combine. For example, 0x1 | 0x2 = 3 opens an empty
        /// dialog with the save checkbox disabled.
        /// </summary>
        None = 0,

        /// <summary>
        /// ダイアログフィールドを空の状態で起動する（または、入力済の状態で起動するが、まずOKを押すことを促す）
        /// </summary>
        FORCE_EMPTY_DIALOG = 0x1,

        /// <summary>
        /// 認証情報保存チェックボックスを使用不可に設定する
        /// </summary>
        SAVE_CHECKBOX_DISABLE = 0x2,
    }
}
