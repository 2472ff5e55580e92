/*
 * Wraps a binder document edit as an undoable page command. Each subclass does its edit through
 * the facade access agent in DoAction and names its kind in GetCommandKind, while this base
 * registers UndoEdit and RedoEdit with the inherited undo/redo machinery. Undo and redo call the
 * agent's Undo and Redo without any of the subclass's stored arguments. Every result, whether from
 * DoAction, undo or redo, is built by CreateBinderUndoRedoEditResult.
 */
using System;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     アンドゥリドゥに対応したドキュメント編集コマンドクラスです。
    /// </summary>
    abstract class CDtDocumentEditCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        ///     フォサード経由アクセス代行クラス.
        /// </summary>
        protected CDtFacadeAccessAgent m_facadeAccessAgent = null;

        /// <summary>
        ///     バインダーコマンド種別を取得します。
        /// </summary>
        /// <returns>コマンド種別</returns>
        protected abstract DtBinderEditCommandKind GetCommandKind();

        /// <summary>
        ///     コンストラクタを非公開にして、デフォルトでのインスタンス生成を抑止します。
        /// </summary>
        private CDtDocumentEditCommand()
            : this(null, null)
        {
            return;
        }

        /// <summary>
        ///     コンストラクタです。
        ///     必要なパラメータでインスタンスを初期化します。
        /// </summary>
        /// <param name="i_documentViewModel">ドキュメントビューモデルクラスのインスタンス</param>
        /// <param name="i_facadeAccessAgent">フォサード経由アクセス代行クラスのインスタンス</param>
        internal CDtDocumentEditCommand(
            CDtDocumentViewModel i_documentViewModel,
            CDtFacadeAccessAgent i_facadeAccessAgent
            )
            : base("Binder", i_documentViewModel)
        {
            // Only the agent is checked here; the view model goes to the base constructor without
            // a check in this class.
            if (i_facadeAccessAgent == null)
            {
                throw new ArgumentNullException("i_facadeAccessAgent");
            }
            this.m_facadeAccessAgent = i_facadeAccessAgent;

            // This runs after the agent is stored, because both delegates dereference
            // m_facadeAccessAgent when they run.
            this.InitializeUndoRedo(
                this.UndoEdit,
                this.RedoEdit);
        }

        /// <summary>
        ///     バインダーアンドゥ/リドゥ編集処理結果クラスのインスタンスを生成します。
        /// </summary>
        /// <returns>バインダーアンドゥ/リドゥ編集処理結果クラスの、プロパティ ChangedInfo プロパティが変更情報有り、
        /// プロパティ ShowNotifyChangedMessage プロパティが true</returns>
        protected virtual CDtBinderUndoRedoEditResult CreateBinderUndoRedoEditResult()
        {
            // Overriding this changes the result of undo, redo and every subclass DoAction at
            // once, because all three return through it.
            return new CDtBinderUndoRedoEditResult(this.GetCommandKind(), true, true);
        }

        /// <summary>
        ///     編集処理を元に戻します。
        /// </summary>
        /// <returns>バインダーアンドゥ/リドゥ編集処理結果クラス</returns>
        protected virtual CDtBinderUndoRedoEditResult UndoEdit()
        {
            // None of the subclass's stored indexes, names or targets are passed, so reverting
            // depends only on the agent's own state.
            this.m_facadeAccessAgent.Undo();

            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     編集を繰返します。
        /// </summary>
        /// <returns>バインダーアンドゥ/リドゥ編集処理結果クラス</returns>
        protected virtual CDtBinderUndoRedoEditResult RedoEdit()
        {
            // Redo does not re-run DoAction; it calls the agent's Redo, so the stored arguments
            // play no part here either.
            this.m_facadeAccessAgent.Redo();
            
            return this.CreateBinderUndoRedoEditResult();
        }
    }
}
