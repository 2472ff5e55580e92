/*
 * Wraps an integrate-level undo/redo edit result so the Binder editor also sees a Binder-specific
 * command kind next to the base command kind, with the mode key fixed to "Binder" when built from
 * a Binder kind. The two static dictionaries at the end of the class translate between
 * DtBinderEditCommandKind and DtCommandKind. The internal constructor goes from a Binder kind to
 * the base kind. The private five-argument constructor goes the other way, deriving
 * BinderCommandKind from an integrate kind. ConvertToBinderUndoRedoEditResult turns any command
 * result returned by a Do call into this type. Kinds with no dictionary entry become None on
 * either side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// Binder固有のCDtUndoRedoEditResult
    ///  - this.ModeKey = "Binder"固定
    /// </summary>
    internal class CDtBinderUndoRedoEditResult : CDtUndoRedoEditResult
    {
        /// <summary>
        /// クラス名を表すログ用文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderUndoRedoEditResult";

        /// <summary>
        /// Binderで実行した編集操作種別
        /// </summary>
        internal DtBinderEditCommandKind BinderCommandKind
        {
            get;
            set;
        }


        /// <summary>
        /// クラスの初期化。Logicプロパティにnullをセットしてはならないのでprivateで隠ぺいします。
        /// </summary>
        private CDtBinderUndoRedoEditResult()
            : this(DtBinderEditCommandKind.None, false, false)
        {
        }

        /// <summary>
        /// クラスの初期化
        /// </summary>
        /// <param name="i_commandKind">Logicが実行した編集操作種別</param>
        /// <param name="i_returnModeUndo">Undo可能かどうか</param>
        /// <param name="i_returnModeRedo">Redo可能かどうか</param>
        internal CDtBinderUndoRedoEditResult(DtBinderEditCommandKind i_commandKind, bool i_returnModeUndo, bool i_returnModeRedo)
            : base("Binder", convertToIntegrateCommandKind(i_commandKind), null)
        {
            // The undo/redo flags are assigned after the base constructor has run, so they
            // override whatever defaults the base sets. The base always receives the mode key
            // "Binder" and null change arguments on this path.
            this.ReturnModeUndo = i_returnModeUndo;
            this.ReturnModeRedo = i_returnModeRedo;
            // The original Binder kind is stored as given, even when it has no integrate
            // equivalent. For example, DivideChapter is kept here while the base receives None.
            this.BinderCommandKind = i_commandKind;
        }

        /// <summary>
        /// クラスの初期化
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">実行したコマンド種別</param>
        /// <param name="i_changeEventArgs">MVVMモデルの変更情報</param>
        /// <param name="i_returnModeUndo">Undo可能かどうか</param>
        /// <param name="i_returnModeRedo">Redo可能かどうか</param>
        private CDtBinderUndoRedoEditResult(string i_modeKey, DtCommandKind i_commandKind, CDtChangeEventArgs i_changeEventArgs,
            bool i_returnModeUndo, bool i_returnModeRedo)
            : base(i_modeKey, i_commandKind, i_changeEventArgs)
        {
            // This path keeps the caller's mode key and change arguments, unlike the internal
            // constructor, which forces "Binder" and null.
            this.ReturnModeUndo = i_returnModeUndo;
            this.ReturnModeRedo = i_returnModeRedo;
            // BinderCommandKind is derived from the integrate kind through the reverse dictionary.
            // For example, PageRotate becomes Rotate, while Cut and PageMove both become
            // MoveDragDrop.
            this.BinderCommandKind = convertToBinderEditCommandKind(i_commandKind);
        }

        /// <summary>
        /// CDtBinderUndoRedoEditResultの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            StringBuilder o_returnValue = new StringBuilder();
            // CurrentCulture is passed to keep the culture explicit. The enum value below is
            // written by its name.
            o_returnValue.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            o_returnValue.AppendFormat(CultureInfo.CurrentCulture, ", BinderCommandKind: {0}", this.BinderCommandKind);

            return o_returnValue.ToString();
        }

        #region Static method

        /// <summary>
        /// Integrate編集結果情報オブジェクトをBinder編集結果情報オブジェクトへの変換を行います。
        /// </summary>
        /// <param name="i_editResult">Integrate編集結果情報</param>
        /// <returns>Binder編集結果情報</returns>
        internal static CDtBinderUndoRedoEditResult ConvertToBinderUndoRedoEditResult(CDtUndoRedoCommandResult i_editResult)
        {
            // Starts as null so the end-of-function log in the finally block records null if an
            // exception is thrown before a value is assigned.
            CDtBinderUndoRedoEditResult o_returnValue = null;

            try {
                // The start and end logs bracket the whole conversion. The finally block makes the
                // end log run even when the null check throws.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ConvertToBinderUndoRedoEditResult", "Argument1 = {0}", i_editResult);

                // A null argument is rejected with ArgumentNullException before any cast is
                // attempted.
                if (i_editResult == null) {
                    throw new ArgumentNullException("i_editResult");
                }

                // A result that is already a Binder result is returned as the same instance, with
                // no copy made.
                o_returnValue = i_editResult as CDtBinderUndoRedoEditResult;
                if (o_returnValue == null)
                {
                    // An integrate edit result is rebuilt as a Binder result that keeps its mode
                    // key, change arguments and undo/redo flags.
                    CDtUndoRedoEditResult integrateEditResult = i_editResult as CDtUndoRedoEditResult;
                    if (integrateEditResult != null)
                    {
                        // When CommandKind is a DtCommandKind, it cannot convert to
                        // DtBinderEditCommandKind, so the Enum overload is chosen and passes it
                        // back unchanged. The private constructor then maps it to a Binder kind;
                        // for example, PageMoveCopy becomes CopyDragDrop.
                        o_returnValue = new CDtBinderUndoRedoEditResult(integrateEditResult.ModeKey,
                            convertToIntegrateCommandKind(integrateEditResult.CommandKind),
                            integrateEditResult.ChangeEventArgs, integrateEditResult.ReturnModeUndo, integrateEditResult.ReturnModeRedo);
                    }
                    else
                    {
                        // Any other command result keeps only its mode key and undo/redo flags.
                        // The command kind becomes None and the change arguments become null.
                        o_returnValue = new CDtBinderUndoRedoEditResult(i_editResult.ModeKey, DtCommandKind.None, null, i_editResult.ReturnModeUndo, i_editResult.ReturnModeRedo);
                    }
                }

            }
            finally {
                // The end log runs in the finally block, so every exit, including a thrown
                // ArgumentNullException, is logged.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertToBinderUndoRedoEditResult", "Return = {0}", o_returnValue);
            }

            return o_returnValue;
        }

        /// <summary>
        /// 列挙変数を Integrate 編集機能のコマンド種別値に変換する。
        /// </summary>
        /// <param name="i_enumValue">列挙変数</param>
        /// <returns>Integrate編集機能の編集操作種別</returns>
        private static DtCommandKind convertToIntegrateCommandKind(Enum i_enumValue)
        {
            // Defaults to None so any enum type other than the two handled below yields None.
            DtCommandKind o_returnValue = DtCommandKind.None;

            try {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToIntegrateCommandKind", "Argument1 = {0}", i_enumValue);

                // The runtime type is compared exactly, so a boxed value of any other enum type
                // falls through to the else branch.
                Type valueType = i_enumValue.GetType();
                if (valueType.Equals(typeof(DtCommandKind)))
                {
                    // A DtCommandKind is returned unchanged; no mapping is applied.
                    o_returnValue = (DtCommandKind)i_enumValue;
                }
                else if (valueType.Equals(typeof(DtBinderEditCommandKind)))
                {
                    // The cast selects the dictionary-based overload. Without it, the call would
                    // bind back to this Enum overload and recurse.
                    o_returnValue = convertToIntegrateCommandKind((DtBinderEditCommandKind)i_enumValue);
                }
                else
                {
                    // Every enum type other than DtCommandKind and DtBinderEditCommandKind maps to
                    // None.
                    o_returnValue = DtCommandKind.None;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToIntegrateCommandKind", "Return = {0}", o_returnValue);
            }

            return o_returnValue;
        }

        /// <summary>
        /// Binderの編集操作種別を Integrate 編集機能のコマンド種別値に変換する。
        /// </summary>
        /// <param name="i_binderCommandKind">Binderの編集操作種別</param>
        /// <returns>Integrate編集機能の編集操作種別</returns>
        private static DtCommandKind convertToIntegrateCommandKind(DtBinderEditCommandKind i_binderCommandKind)
        {
            // Defaults to None, which is returned whenever the Binder kind has no dictionary
            // entry.
            DtCommandKind o_returnValue = DtCommandKind.None;

            try {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToIntegrateCommandKind", "Argument1 = {0}", i_binderCommandKind);

                DtCommandKind integrateCommandKind = DtCommandKind.None;
                // For example, Cut maps to PageDelete and MoveDragDrop maps to PageMove.
                // DivideChapter, Divide, CreateNewChapter and None have no entry, so they stay
                // None.
                if(s_convertToIntegrateCommandKindDictionary.TryGetValue(i_binderCommandKind, out integrateCommandKind))
                {
                    o_returnValue = integrateCommandKind;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToIntegrateCommandKind", "Return = {0}", o_returnValue);
            }

            // Because Cut maps to PageDelete and PageDelete maps back to Delete, a Binder kind
            // converted to integrate and back does not always return to its starting value.
            return o_returnValue;
        }

        /// <summary>
        /// Integrate固有の編集操作種別値から Binderの編集操作種別値に変更する
        /// </summary>
        /// <param name="i_commandKind">Integrate固有の編集操作種別値</param>
        /// <returns>Binderの編集操作種別</returns>
        private static DtBinderEditCommandKind convertToBinderEditCommandKind(DtCommandKind i_commandKind)
        {
            // Defaults to None for integrate kinds missing from the reverse dictionary.
            DtBinderEditCommandKind o_returnValue = DtBinderEditCommandKind.None;

            try {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".convertToBinderEditCommandKind", "Argument1 = {0}", i_commandKind);

                DtBinderEditCommandKind binderEditCommandKind = DtBinderEditCommandKind.None;
                // Two integrate kinds, Cut and PageMove, share the Binder value MoveDragDrop. Any
                // unlisted kind, such as None, leaves the result at None.
                if (s_convertToBinderComandKindDictionary.TryGetValue(i_commandKind, out binderEditCommandKind))
                {
                    o_returnValue = binderEditCommandKind;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".convertToBinderEditCommandKind", "Return = {0}", o_returnValue);
            }

            // The finally block above has already logged this same value before it is returned.
            return o_returnValue;
        }
        #endregion

        #region Variable

        /// <summary>
        /// Integrate固有編集操作種別値 -> Binder固有編集操作種別値連想配列
        /// </summary>
        private static readonly Dictionary<DtCommandKind, DtBinderEditCommandKind> s_convertToBinderComandKindDictionary = new Dictionary<DtCommandKind, DtBinderEditCommandKind>()
        {
            {DtCommandKind.PageDelete,  DtBinderEditCommandKind.Delete},
            {DtCommandKind.PageRotate, DtBinderEditCommandKind.Rotate},
            {DtCommandKind.BlankPageInsert, DtBinderEditCommandKind.InsertBlankPage},
            {DtCommandKind.PastePages, DtBinderEditCommandKind.Paste},
            {DtCommandKind.Cut, DtBinderEditCommandKind.MoveDragDrop},
            {DtCommandKind.PageMove, DtBinderEditCommandKind.MoveDragDrop},
            {DtCommandKind.PageMoveCopy, DtBinderEditCommandKind.CopyDragDrop},
            {DtCommandKind.ImageCorrect, DtBinderEditCommandKind.ImageCorrect}
        };

        /// <summary>
        /// Binder固有編集操作種別値 -> Integrate固有編集操作種別値連想配列
        /// </summary>
        private static readonly Dictionary<DtBinderEditCommandKind, DtCommandKind> s_convertToIntegrateCommandKindDictionary = new Dictionary<DtBinderEditCommandKind, DtCommandKind>()
        {
            {DtBinderEditCommandKind.Delete,  DtCommandKind.PageDelete},
            {DtBinderEditCommandKind.Rotate, DtCommandKind.PageRotate},
            {DtBinderEditCommandKind.InsertBlankPage, DtCommandKind.BlankPageInsert},
            {DtBinderEditCommandKind.Paste, DtCommandKind.PastePages},
            {DtBinderEditCommandKind.Cut, DtCommandKind.PageDelete},
            {DtBinderEditCommandKind.MoveDragDrop, DtCommandKind.PageMove},
            {DtBinderEditCommandKind.CopyDragDrop, DtCommandKind.PageMoveCopy},
            {DtBinderEditCommandKind.ImageCorrect, DtCommandKind.ImageCorrect}
        };
        #endregion
    }
}
