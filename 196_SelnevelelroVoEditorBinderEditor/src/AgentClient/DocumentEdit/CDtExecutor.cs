using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// Binder編集Logicクラスを実行するためのユーティリティクラス
    /// </summary>
    internal static class CDtExecutor
    {
        /// <summary>
        /// ドキュメント編集の実行（サムネイル挿入操作以外）
        /// </summary>
        /// <param name="i_documentEditCommand">ドキュメント編集クラス</param>
        /// <returns>ビューに返却する Undo/Redo エントリ情報。</returns>
        public static CDtBinderUndoRedoEditResult Execute(CDtDocumentEditCommand i_documentEditCommand)
        {
            // Edit commands get null as their Do parameter; their inputs are held in their own
            // fields.
            return CDtExecutor.execute(i_documentEditCommand, null);
        }
        
        /// <summary>
        /// Integratedモードへ移行する専用コマンドの実行
        /// </summary>
        /// <param name="i_command">Integratedモードへ移行する専用コマンド</param>
        /// <returns>ビューに返却する Undo/Redo エントリ情報。</returns>
        public static CDtBinderUndoRedoEditResult Execute(CDtIntegrateEditCommand i_command)
        {
            // Command and Parameter are the ones set by the subclass constructor, for example a
            // delete-page command and its CDtDeletePageArgs.
            return CDtExecutor.execute(i_command.Command, i_command.Parameter);
        }

        /// <summary>
        /// 複数ページを選択して行う編集の実行
        /// </summary>
        /// <param name="i_mergeCommand">複数ページを選択して行う編集のクラス</param>
        /// <returns>ビューに返却する Undo/Redo エントリ情報。</returns>
        public static CDtBinderUndoRedoEditResult Execute(CDtMergeObjectLayoutCommand i_mergeCommand)
        {
            return CDtExecutor.execute(i_mergeCommand);
        }

        /// <summary>
        /// 実際に Integrate 機能の実行処理を行います
        /// </summary>
        /// <param name="i_command">実行する編集操作</param>
        /// <param name="i_commandParameter">実行する編集操作に対する引数</param>
        /// <returns>ビューに返却する Undo/Redo エントリ情報。</returns>
        private static CDtBinderUndoRedoEditResult execute(CDtUndoRedoEditPageCommand i_command, object i_commandParameter)
        {
            // If Do returns null, the conversion throws ArgumentNullException. A result that is
            // already a CDtBinderUndoRedoEditResult is returned as is.
            return CDtBinderUndoRedoEditResult.ConvertToBinderUndoRedoEditResult(i_command.Do(i_commandParameter));
        }

        /// <summary>
        /// 実際に Integrate 機能の実行処理を行います
        /// </summary>
        /// <param name="i_command">実行する編集操作</param>
        /// <returns>ビューに返却する Undo/Redo エントリ情報。</returns>
        private static CDtBinderUndoRedoEditResult execute(CDtMergeObjectLayoutCommand i_command)
        {
            // The merge command always gets null as its Do parameter.
            return CDtBinderUndoRedoEditResult.ConvertToBinderUndoRedoEditResult(i_command.Do(null));
        }
    }
}
