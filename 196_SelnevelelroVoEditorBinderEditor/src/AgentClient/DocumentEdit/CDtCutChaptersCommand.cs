/*
 * Cuts the listed chapters by handing a temporary folder path and the chapter numbers to the
 * facade access agent. It then reports the edit as a Binder undo/redo result tagged Cut. The edit
 * runs only when DoAction is called; the constructor just stores its inputs and raises the
 * view-update flag.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     ドキュメントにある章を切り取ります
    /// </summary>
    internal class CDtCutChaptersCommand : CDtDocumentEditCommand
    {
        /// <summary>
        ///     一時ファイルの保存先フォルダ
        /// </summary>
        private string m_temporaryFolderPath;

        /// <summary>
        ///     切り取る章リスト
        /// </summary>
        private IList<int> m_cutChapteresNumberList;

        /// <summary>
        ///     インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">FacadeアクセスAgent</param>
        /// <param name="i_temporaryFolderPath">一時ファイルの保存先フォルダ</param>
        /// <param name="i_cutChapteresNumberList">切り取る章リスト</param>
        internal CDtCutChaptersCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent, string i_temporaryFolderPath, IList<int> i_cutChapteresNumberList)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The folder path and the list are stored as given. Neither is checked or copied, so
            // later changes to the caller's list are seen when DoAction runs.
            this.m_temporaryFolderPath = i_temporaryFolderPath;
            this.m_cutChapteresNumberList = i_cutChapteresNumberList;
            // The chapter and page reordering commands in this folder raise this flag in their
            // constructors. The divide-chapter and insert-chapter commands leave it unset.
            this.IsStopViewUpdate = true;
        }

        /// <summary>
        /// CDtCutChaptersCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Only the base description is printed; the folder path and chapter numbers are left
            // out.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        /// ドキュメントにある章を切り取る処理を行います。
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The facade call runs first. If it throws, no result object is built and the
            // exception reaches the caller.
            this.m_facadeAccessAgent.CutChapters(m_temporaryFolderPath, this.m_cutChapteresNumberList);
            // The result comes from the base helper. This class reports the kind Cut, which the
            // result type maps to the integrate kind PageDelete.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// 章の切り取りを行う編集操作種別を戻します。
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // Cut has a forward entry to PageDelete. The integrate kind Cut maps to MoveDragDrop,
            // not back to this value.
            return DtBinderEditCommandKind.Cut;
        }
    }
}
