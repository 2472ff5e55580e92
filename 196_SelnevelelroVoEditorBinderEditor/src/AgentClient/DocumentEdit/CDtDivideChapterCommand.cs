/*
 * Splits a chapter at a given page by calling the facade access agent with that page index and a
 * name for the new chapter. It then returns a Binder undo/redo result of kind DivideChapter.
 * Unlike most commands in this folder, it does not raise the view-update flag.
 */
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントのにおける章を分割する編集操作クラス
    /// </summary>
    internal class CDtDivideChapterCommand : CDtDocumentEditCommand
    {
        /// <summary>
        /// 分割元のページのページインデックスを設定するプロパティです。
        /// </summary>
        private int m_pageIndex;

        /// <summary>
        /// 章名を設定するプロパティです
        /// </summary>
        private string m_chapterName;

        /// <summary>
        /// インスタンスの初期化を行います
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_pageIndex">分割元のページのページインデックス</param>
        /// <param name="i_chapterName">章名</param>
        public CDtDivideChapterCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent, int i_pageIndex, string i_chapterName)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The index and name are stored without checks. Range and null handling are left to
            // the facade call.
            this.m_pageIndex = i_pageIndex;
            // IsStopViewUpdate is not set here, unlike the cut, delete, clone and page-divide
            // commands.
            this.m_chapterName = i_chapterName;
        }

        /// <summary>
        /// CDtDivideChapterCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Only the base description is printed; the page index and chapter name are omitted.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        /// 章の分割処理を行います
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The parameter passed to DoAction is ignored; both inputs come from the constructor.
            this.m_facadeAccessAgent.DivideChapter(this.m_pageIndex, this.m_chapterName);
            // The result is built only after the divide call returns.
            return CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// 章の分割を行っている編集操作種別
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // DivideChapter has no entry in the result's Binder-to-integrate table, so its
            // integrate command kind comes out as None.
            return DtBinderEditCommandKind.DivideChapter;
        }
    }
}
