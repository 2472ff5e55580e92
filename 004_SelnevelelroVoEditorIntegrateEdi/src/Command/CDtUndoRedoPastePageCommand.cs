using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// コピーしたページを下部にペーストするUndo/Redo操作クラス
    /// </summary>
    public class CDtUndoRedoPastePageCommand : CDtUndoRedoImportPortionDocumentCommand
    {
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        public CDtUndoRedoPastePageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
            : base(i_modeKey, i_documentViewModel,DtCommandKind.PastePages)
        {
        }
    }
    /// <summary>
    /// ページをペーストする引数クラス。
    /// </summary>
    public class CDtPastePageArgs : CDtImportPortionDocumentArgs
    {
        /// <summary>
        /// インスタンス初期化。
        /// </summary>
        /// <param name="i_targetPageIndex">対象ページインデックス</param>
        /// <param name="i_directory">PDFファイルまでのディレクトリ</param>
        public CDtPastePageArgs(int i_targetPageIndex, string i_directory)
            :base(i_targetPageIndex, i_directory)
        {
        }
    }
}
