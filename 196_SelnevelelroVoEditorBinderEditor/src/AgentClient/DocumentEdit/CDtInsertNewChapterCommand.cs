/*
 * Inserts a new named chapter at a chapter index by calling the facade access agent. It returns a
 * Binder result of kind CreateNewChapter. Like the divide-chapter command, it does not raise the
 * view-update flag in its constructor.
 */
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントへ新規章を挿入する編集クラス
    /// </summary>
    internal class CDtInsertNewChapterCommand : CDtDocumentEditCommand
    {
        /// <summary>
        /// 章挿入先
        /// </summary>
        private int m_toChapterIndex;

        /// <summary>
        /// 新規章名
        /// </summary>
        private string m_chapterName;

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_toChapterIndex">挿入先オブジェクト番号</param>
        /// <param name="i_chapterName">章名</param>
        public CDtInsertNewChapterCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent,
             int i_toChapterIndex, string i_chapterName)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The index is stored without a range check; the facade call receives it unchanged.
            this.m_toChapterIndex = i_toChapterIndex;
            // The name may be null or empty as far as this class is concerned; nothing here checks
            // it.
            this.m_chapterName = i_chapterName;
        }

        /// <summary>
        /// CDtInsertNewChapterCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Only the base description is printed; the index and name are omitted.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        ///     新規章の挿入処理を行います。
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数(大抵はnull)。</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)。</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The parameter passed to DoAction is ignored; both values come from the constructor.
            this.m_facadeAccessAgent.InsertNewChapter(this.m_toChapterIndex, this.m_chapterName);
            // The result is built only after the insert call returns.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// 章を挿入している時に行われるコマンド種別
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // CreateNewChapter has no entry in the Binder-to-integrate table, so the result's
            // integrate command kind is None.
            return DtBinderEditCommandKind.CreateNewChapter;
        }
    }
}
