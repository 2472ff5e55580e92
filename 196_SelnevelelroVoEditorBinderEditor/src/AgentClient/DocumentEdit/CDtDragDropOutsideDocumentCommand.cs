/*
 * Brings pages from outside the document into it, by giving the facade access agent a folder path
 * and a target placement. It reports the edit as a Binder result of kind CopyDragDrop, the same
 * kind used for in-document copies. The constructor stores the inputs and raises the view-update
 * flag; DoAction performs the import.
 */
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ドキュメント外ページをドキュメント内へ挿入する編集操作クラスです。
    /// </summary>
    internal class CDtDragDropOutsideDocumentCommand : CDtDocumentEditCommand
    {
        /// <summary>
        /// 挿入対象PDFドキュメントがあるフォルダへのパスを設定します。
        /// </summary>
        private string m_directory;

        /// <summary>
        /// ドキュメントへの挿入位置を設定します。
        /// </summary>
        private CDtCompositionPlace m_toPosition;

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_documentViewModel">Documentを管理するビューモデル</param>
        /// <param name="i_facadeAccessAgent">Facadeアクセスエージェント</param>
        /// <param name="i_directory">挿入対象になるPDFドキュメントが置いてあるフォルダ</param>
        /// <param name="i_toPosition">ドキュメントへの挿入位置</param>
        internal CDtDragDropOutsideDocumentCommand(CDtDocumentViewModel i_documentViewModel, CDtFacadeAccessAgent i_facadeAccessAgent,
            string i_directory, CDtCompositionPlace i_toPosition)
            : base(i_documentViewModel, i_facadeAccessAgent)
        {
            // The folder path is stored without validation. Whether it exists is only known when
            // the facade call runs.
            this.m_directory = i_directory;
            // The placement uses the same CDtCompositionPlace type as the page clone command.
            this.m_toPosition = i_toPosition;
            // Raised here, as in the in-document drag-and-drop commands.
            this.IsStopViewUpdate = true;
        }


        /// <summary>
        /// CDtDragDropOutsideDocumentCommandの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // The directory and placement are included in the text so the log shows what was
            // imported and where.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, m_directory: {1}, m_toPosition: {2}",
                base.ToString(), this.m_directory, this.m_toPosition);
        }

        /// <summary>
        /// 編集処理を実行します。
        /// </summary>
        /// <param name="i_parameter">実行するコマンドの引数(大抵はnull)。</param>
        /// <returns>コマンド結果(CDtUndoRedoEditResultなどの派生クラスを返します)。</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The whole import is done by the facade agent; the parameter passed to DoAction is
            // ignored.
            this.m_facadeAccessAgent.ImportPortionDocument(this.m_directory, this.m_toPosition);
            // The result is built only after the import returns.
            return this.CreateBinderUndoRedoEditResult();
        }

        /// <summary>
        /// ドラッグドロップに対する複製で行う編集操作種別（Copy）を戻します。
        /// </summary>
        /// <returns>編集操作の種別を表す <see cref="DtBinderEditCommandKind"/></returns>
        protected override DtBinderEditCommandKind GetCommandKind()
        {
            // The import shares CopyDragDrop with the in-document clones, so its integrate kind is
            // PageMoveCopy.
            return DtBinderEditCommandKind.CopyDragDrop;
        }
    }
}
