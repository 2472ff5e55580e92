/*
 * Deletes pages through the integrate editing layer. It pairs a delete-page undo/redo command in
 * mode "Binder" with the page list as its parameter, for CDtExecutor to run. It has no action
 * method of its own; all the work happens inside the wrapped command.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントにあるページを削除する編集操作クラス
    /// </summary>
    internal class CDtDeletePagesCommand : CDtIntegrateEditCommand
    {
        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        private CDtDeletePagesCommand()
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_deletePageNumberList">ページ削除位置情報の一覧</param>
        internal CDtDeletePagesCommand(CDtDocumentViewModel i_documentViewModel, IList<int> i_deletePageNumberList)
        {
            // The integrate delete-page command is created per instance with mode key "Binder" and
            // the given view model.
            this.Command = new CDtUndoRedoDeletePageCommand("Binder", i_documentViewModel);

            // The page numbers become the parameter given to the command's Do call when the
            // executor runs it.
            this.Parameter = new CDtDeletePageArgs(i_deletePageNumberList);
        }

        /// <summary>
        /// CDtDeletePagesCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
    }
}
