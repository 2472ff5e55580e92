/*
 * Declares the view model enums: message kinds for the field check dialog, three database
 * registration outcomes, how an object came to be loaded, and the editor's operation modes.
 */
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// チェックフィールドダイアログ用表示データ種別
    /// </summary>
    public enum DtCheckFieldDialogGlossary
    {
        Description_CheckStart,
        Description_CheckStop,
        CheckButton_CheckStart,
        CheckButton_CheckStop,
        Content_DB_NotSetting,
        Content_Field_OutOfPosition,
        Content_Field_InvaridDBField,
        Content_TextField_TextOverflow,
        Content_ImageField_NotSetting,
        Content_ImageField_FileNotFound,
        Content_ImageField_UnauthorizedAccess,
        Content_ImageField_FolderNotFound,
        Content_ImageField_NotSetFolder,
        Content_ImageField_InvalidPath,
        Content_ImageField_OpenError,
        /// <summary>
        /// UnexpectedError sits among the content kinds, with Content_TextField_EmptyValue and
        /// NoError after it; with default numbering, inserting a member shifts the integer value of
        /// every later one.
        /// </summary>
        UnexpectedError,
        Content_TextField_EmptyValue,
        NoError,
    }
    public enum DtDBRegisterStatus
    {
        DBSelectNow,
        DBSelectLater,
        Cancel,
    }
    /// <summary>
    /// ロード状態ステータス（2373）
    /// </summary>
    public enum DtLoadStatus
    {
        Add,
        Copy,
        Loaded
    }
    public enum DtOperationModes
    {
        None,
        AddTextField,
        AddImageField,
        SelectObject
    }   
}
