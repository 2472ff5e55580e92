/*
 * Cuts pages as an integrate edit command rather than as a facade-agent command. It pairs a
 * delete-page undo/redo command in mode "Binder" with the page list as its parameter, and
 * CDtExecutor runs that pair. The Command and Parameter it builds match those of
 * CDtDeletePagesCommand.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントにあるページを切り取る編集操作クラス
    /// ページ削除+削除したページをファイル出力処理
    /// </summary>
    class CDtCutPagesCommand : CDtIntegrateEditCommand
    {
        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        private CDtCutPagesCommand()
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_cutPageNumberList">切り取るページの一覧</param>
        internal CDtCutPagesCommand(CDtDocumentViewModel i_documentViewModel, IList<int> i_cutPageNumberList)
        {
            // The mode key "Binder" is passed to the integrate command, so the results it produces
            // carry that mode key.
            this.Command = new CDtUndoRedoDeletePageCommand("Binder", i_documentViewModel);

            // The page numbers are wrapped as the argument given to the command's Do call when the
            // executor runs it.
            this.Parameter = new CDtDeletePageArgs(i_cutPageNumberList);
        }

        /// <summary>
        /// CDtCutPagesCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
    }
}
