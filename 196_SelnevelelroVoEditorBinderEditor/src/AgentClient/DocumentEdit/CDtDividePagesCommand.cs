/*
 * Divides pages at the listed indices through the facade access agent. It returns a Binder
 * undo/redo result of kind Divide. The constructor stores the list as given and raises the
 * view-update flag; DoAction performs the split.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメントのページを分割する編集操作クラス
    /// </summary>
    internal class CDtDividePagesCommand : CDtDocumentEditCommand
    {
        /// <summary>
        /// 列分割する位置を設定するプロパティです
        /// </summary>
        private IList<int> m_dividePageIndexList;
       
        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        private CDtDividePagesCommand()
            :base(null,null)
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル。</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_dividePageIndexList">列分割する位置</param>
        internal CDtDividePagesCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent, IList<int> i_dividePageIndexList)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The list is kept by reference without a null check, so the indices it holds when
            // DoAction runs are the ones used.
            this.m_dividePageIndexList = i_dividePageIndexList;
            // Raised here, as in the other reordering commands in this folder.
            this.IsStopViewUpdate = true;
        }

        /// <summary>
        /// CDtDividePagesCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // The list is formatted with its own ToString. For a List<int> or an int array, that
            // prints the type name rather than the indices.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, m_dividePageIndexList: {1}",
                base.ToString(), this.m_dividePageIndexList);
        }

        /// <summary>
        /// ページ分割編集を行います
        /// </summary>
        /// <param name="i_parameter">編集操作の可変パラメータ</param>
        /// <returns>編集操作実行結果を表す<see cref="CDtBinderUndoRedoEditResult"/>のインスタンス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The division is delegated whole to the facade agent; the parameter passed to
            // DoAction is ignored.
            this.m_facadeAccessAgent.DividePages(this.m_dividePageIndexList);
            // The result is built only after the facade call returns.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// ページ分割を行っている編集操作種別
        /// </summary>
        /// <returns>編集操作の種別を表す<see cref="DtBinderEditCommandKind"/>値</returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // Divide has no entry in the Binder-to-integrate table, so the result's integrate
            // command kind is None.
            return DtBinderEditCommandKind.Divide;
        }
    }
}
