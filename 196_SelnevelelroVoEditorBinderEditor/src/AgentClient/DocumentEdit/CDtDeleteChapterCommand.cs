/*
 * Deletes chapters by passing chapter numbers to the facade access agent. It then returns a Binder
 * undo/redo result whose kind is Delete. The constructor only stores its inputs and raises the
 * view-update flag; the deletion happens in DoAction.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントにある章を削除します
    /// </summary>
    internal class CDtDeleteChapterCommand : CDtDocumentEditCommand
    {
        /// <summary>
        /// 削除する章リスト
        /// </summary>
        private IList<int> m_deleteChapterNumberList;

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_deleteChapterNumberList">消去する章リスト</param>
        internal CDtDeleteChapterCommand(CDtDocumentViewModel i_documentViewModel , CDtFacadeAccessAgent i_facadeAccessAgent, IList<int> i_deleteChapterNumberList)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The list reference is kept as passed, with no null check or copy. Its contents at
            // DoAction time are what gets deleted.
            this.m_deleteChapterNumberList = i_deleteChapterNumberList;
            // Raised here, as in the other chapter reordering commands in this folder.
            this.IsStopViewUpdate = true;
        }

        /// <summary>
        /// CDtDeleteChapterCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Only the base description is printed; the chapter list is omitted.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        /// ドキュメントにある章を削除する処理を行います
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The deletion itself is done by the facade agent. The parameter passed to DoAction is
            // ignored.
            this.m_facadeAccessAgent.DeleteChapters(this.m_deleteChapterNumberList);
            // Built only after the facade call returns, so a failed deletion produces no result.
            return CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// 章の削除を行う編集操作種別を戻します。
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // Delete maps to the integrate kind PageDelete in the result's conversion table.
            return DtBinderEditCommandKind.Delete;
        }
    }
}
