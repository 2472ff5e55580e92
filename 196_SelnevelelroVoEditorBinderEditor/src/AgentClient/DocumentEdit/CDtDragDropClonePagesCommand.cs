/*
 * Copies the pages at the source indices to a target placement through the facade access agent.
 * The placement is described by a CDtCompositionPlace rather than a plain index. The edit is
 * reported as a Binder result of kind CopyDragDrop. The constructor stores the inputs and raises
 * the view-update flag; DoAction performs the copy.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     ドキュメントにおけるページをコピーする編集操作クラス。 
    /// </summary>
    internal class CDtDragDropClonePagesCommand : CDtDocumentEditCommand
    {
        /// <summary>
        ///     コピー元となるページを設定するプロパティです。
        /// </summary>
        private IList<int> m_sourcePageIndexList;

        /// <summary>
        ///     コピー先への挿入場所を設定するプロパティです。
        /// </summary>
        private CDtCompositionPlace m_toPagePosition;

        /// <summary>
        ///     インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">FacadeアクセスAgent</param>
        /// <param name="i_sourcePageIndexList">コピー元のページインデックスのリスト</param>
        /// <param name="i_toPagePosition">コピー先への挿入場所を表す<see cref="CDtCompositionPlace"/></param>
        internal CDtDragDropClonePagesCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent,
            IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // Neither the list nor the placement is checked or copied here; both are used as they
            // stand when DoAction runs.
            this.m_sourcePageIndexList = i_sourcePageIndexList;
            // Unlike the chapter clone, the target is a composition placement object, not an
            // integer index.
            this.m_toPagePosition = i_toPagePosition;
            // Raised here, as in the other drag-and-drop commands in this folder.
            this.IsStopViewUpdate = true;
        }


        /// <summary>
        ///     CDtDragDropClonePagesCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Both fields are formatted with their own ToString. A List<int> or an array shows
            // only its type name.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, m_sourcePageIndexList: {1}, m_toPagePosition: {2}",
                base.ToString(), this.m_sourcePageIndexList, this.m_toPagePosition);
        }

        /// <summary>
        /// ドラッグドロップ複製を行います。
        /// ページをドキュメント内で別位置へコピーします。
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数(大抵はnull)。</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)。</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The parameter passed to DoAction is ignored; the facade agent performs the copy from
            // the stored inputs.
            this.m_facadeAccessAgent.ClonePages(this.m_sourcePageIndexList, this.m_toPagePosition);
            // The result is built only after the facade call returns without throwing.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     この編集操作の種別を表す <see cref="DtBinderEditCommandKind"/> を返します。
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // CopyDragDrop maps to the integrate kind PageMoveCopy in the result's conversion
            // table.
            return DtBinderEditCommandKind.CopyDragDrop;
        }
    }
}
