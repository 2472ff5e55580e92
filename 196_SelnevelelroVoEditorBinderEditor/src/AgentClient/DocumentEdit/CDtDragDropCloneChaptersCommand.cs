/*
 * Copies the chapters at the source indices to a target chapter position through the facade access
 * agent. It then reports the edit as a Binder result of kind CopyDragDrop. The constructor stores
 * both inputs and raises the view-update flag; DoAction performs the copy.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    ///     ドキュメントにおける章をコピー 
    /// </summary>
    internal class CDtDragDropCloneChaptersCommand : CDtDocumentEditCommand
    {
        /// <summary>
        ///     コピー元となるページを設定するプロパティです。
        /// </summary>
        private IList<int> m_sourceChapterIndexList;

        /// <summary>
        ///     コピー先への挿入場所を設定するプロパティです。
        /// </summary>
        private int m_toChapterIndex;

        /// <summary>
        ///     インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_sourceChapterIndexList">コピー元のRowインデックスのリスト</param>
        /// <param name="i_toChapterIndex">列の挿入場所を表すインデックス(0始まり)</param>
        internal CDtDragDropCloneChaptersCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent, IList<int> i_sourceChapterIndexList, int i_toChapterIndex)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The source list is stored by reference without checks, so later changes by the
            // caller are seen when DoAction runs.
            this.m_sourceChapterIndexList = i_sourceChapterIndexList;
            // The target is a zero-based chapter index, per the parameter description.
            this.m_toChapterIndex = i_toChapterIndex;
            // Raised here, as in the other chapter and page reordering commands.
            this.IsStopViewUpdate = true;
        }


        /// <summary>
        ///     CDtDragDropCloneChaptersCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // The list is formatted with its own ToString. For a List<int> or an array, that
            // prints the type name rather than the indices.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, m_sourceChapterIndexList: {1}, m_toChapterIndex: {2}",base.ToString(), this.m_sourceChapterIndexList, this.m_toChapterIndex);
        }

        /// <summary>
        ///     編集処理を実行します。
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数(大抵はnull)。</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)。</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The parameter passed to DoAction is ignored; source and target come from the
            // constructor.
            this.m_facadeAccessAgent.CloneChapters(this.m_sourceChapterIndexList, this.m_toChapterIndex);
            // The result is created only after the clone call returns.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        ///     この編集操作の種別を表す <see cref="DtBinderEditCommandKind"/> を返します。
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // CopyDragDrop maps to the integrate kind PageMoveCopy. This is the same kind reported
            // by the page clone and outside-document commands.
            return DtBinderEditCommandKind.CopyDragDrop;
        }
    }
}
