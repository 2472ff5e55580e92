/*
 * Writes edited annotation text from view models into the PDF model and reports redraw information
 * for do, undo and redo. The constructor copies the list of edited view models and keeps the error
 * handler. DoAction turns each view model into an annotation info with rotation and similar
 * adjustments applied through getAdjustAnnotationInfo, collects the IDs from those infos, and
 * sends both lists to the facade's SetTextEditData. DoAction then drops the view models and the
 * handler, so undo and redo rely only on the facade's Undo and Redo and read the affected IDs for
 * this page from their results.
 */
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈テキスト編集コマンドクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtEditAnnotationTextCommand : CDtAnnotationUndoRedoCommand
    {
        #region private変数定義

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditAnnotationTextCommand";

        /// <summary>
        /// テキスト編集に失敗した時に表示する警告のハンドラ
        /// アノテーションのテキスト情報を設定する際に必要
        /// </summary>
        private TellCreateTextExceptionHandler m_editTextExceptionParentHandler;

        /// <summary>
        /// テキスト編集したアノテーション
        /// </summary>
        private IList<CDtAbstractAnnotationViewModel> m_annotationViewModelList;

        #endregion //private変数定義

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        private CDtEditAnnotationTextCommand() : this(string.Empty, null, null, -1, null, null)
        {
            // 処理なし
        }

        /// <summary>
        /// テキスト編集データ取得用ViewModelリスト
        /// テキストの内容編集
        /// </summary>
        /// <param name="i_modeKey">ツールバーのモードキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントのビューモデル</param>
        /// <param name="i_pdfModelFacade">PDFのファサード</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationViewModelList">テキスト編集したアノテーション</param>
        /// <param name="i_editTextExceptionHandler">テキスト編集に失敗した時に表示する警告のハンドラ</param>
        internal CDtEditAnnotationTextCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, TellCreateTextExceptionHandler i_editTextExceptionHandler)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Both inputs are required: the view model list drives DoAction, and the handler is
            // forwarded to SetTextEditData.
            if (i_annotationViewModelList == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationViewModelListにnullは渡せません", i_annotationViewModelList);
                throw new System.ArgumentNullException("i_annotationViewModelList");
            }
            if (i_editTextExceptionHandler == null)
            {
                CDtDefines.LOGGER.LogError("i_editTextExceptionHandlerにnullは渡せません", i_editTextExceptionHandler);
                throw new System.ArgumentNullException("i_editTextExceptionHandler");
            }

            // Only the list is copied. The view models in it are the caller's instances, and
            // DoAction may call UpdateRichTextDrawDataAction on them when their draw data is
            // missing.
            m_annotationViewModelList = new List<CDtAbstractAnnotationViewModel>(i_annotationViewModelList);
            m_editTextExceptionParentHandler = i_editTextExceptionHandler;
        }
        #endregion //コンストラクタ

        #region CDtAnnotationUndoRedoCommand実装処理

        /// <summary>
        /// 実行メソッド。
        /// PDFモデルの該当オブジェクトを編集する。
        /// また、編集されたオブジェクトを取得し、該当ページを再描写する為の情報を取得、返却する
        /// </summary>
        /// <param name="i_parameter">UIからの受け渡し値(CommandParameter)</param>
        /// <returns>再描写情報</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditAnnotationTextCommand.DoAction", "Argument1 = {0}", i_parameter);

                // 注釈テキスト編集を実行
                IList<CDtAbstractAnnotationInfo> setTextResult = null;

                // 回転等を反映した情報を取得
                IList<CDtAbstractAnnotationInfo> editAnnotationInfoList = new List<CDtAbstractAnnotationInfo>();
                // Order is kept: the n-th adjusted info comes from the n-th view model.
                foreach (CDtAbstractAnnotationViewModel viewModel in m_annotationViewModelList)
                {
                    // 回転や移動などを反映したアノテーション情報を取得
                    CDtAbstractAnnotationInfo adjustAnnotationInfo = getAdjustAnnotationInfo(viewModel, TargetPageNumber);
                    editAnnotationInfoList.Add(adjustAnnotationInfo);
                }

                // 注釈IDに関する情報を２重で持ち回るのは面倒なのでインスタンスから取得IDを導く
                IList<uint> targetIDList = new List<uint>();
                // IDs are taken from the adjusted infos rather than the view models, so the two
                // lists passed to the facade match in length and order. An empty view model list
                // yields two empty lists.
                foreach (CDtAbstractAnnotationInfo info in editAnnotationInfoList)
                {
                    targetIDList.Add(info.AnnotationID);
                }

                // The facade returns the annotation infos after the text change, and these become
                // the redraw set.
                setTextResult = PdfModelFacade.SetTextEditData(TargetPageNumber, targetIDList, editAnnotationInfoList, m_editTextExceptionParentHandler);

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, setTextResult);
            }
            finally
            {
                // These fields are released whether the edit succeeds or throws, so after the
                // first DoAction they are null. Undo and redo do not use them.
                m_editTextExceptionParentHandler = null;
                if (m_annotationViewModelList != null)
                {
                    m_annotationViewModelList.Clear();
                    m_annotationViewModelList = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtEditAnnotationTextCommand.DoAction", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// アンドゥ処理の実装。
        /// </summary>
        /// <returns>アンドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtEditAnnotationTextCommand.undo");

                // 注釈テキスト編集前の情報を取得
                IList<CDtAbstractAnnotationInfo> setTextEditAnnotations = null;
                // Undo gives back both the pre-edit infos, through the out parameter, and a result
                // object from which the IDs for this page are read.
                CDtPDFModelUndoRedoResult undoResult = PdfModelFacade.Undo(true, out setTextEditAnnotations);
                IList<uint> targetIDList = undoResult.GetAnnotationIDList(TargetPageNumber);

                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, setTextEditAnnotations, targetIDList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditAnnotationTextCommand.undo", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// リドゥ処理の実装。
        /// </summary>
        /// <returns>リドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtEditAnnotationTextCommand.redo");

                // 注釈テキスト編集を実行
                IList<CDtAbstractAnnotationInfo> annotationTextEditInfo = null;
                // Redo follows the same pattern as undo: the re-applied infos come through out,
                // and the result object supplies the IDs for TargetPageNumber.
                CDtPDFModelUndoRedoResult redoResult = PdfModelFacade.Redo(true, out annotationTextEditInfo);
                IList<uint> targetIDList = redoResult.GetAnnotationIDList(TargetPageNumber);

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, annotationTextEditInfo, targetIDList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditAnnotationTextCommand.redo", "Return = {0}", returnResult);
            }

            return returnResult;
        }
        #endregion //CDtAnnotationUndoRedoCommand実装処理

        #region Utilityメソッド

        /// <summary>
        /// バーコード、QRコード編集コマンドでPDFにバーコードやQRコードのテキストを設定する際に必要な、
        /// 回転等を反映した注釈情報を取得する
        /// </summary>
        /// <param name="i_targetAnnotationViewModel">対象のviewModel</param>
        /// <param name="i_targetPageNumber">対象ページ</param>
        /// <returns>回転等を反映した注釈情報取得する</returns>
        private static CDtAbstractAnnotationInfo getAdjustAnnotationInfo(CDtAbstractAnnotationViewModel i_targetAnnotationViewModel, int i_targetPageNumber)
        {
            // 現在の注釈情報を取得する
            CDtAbstractAnnotationDrawingInfo annotationInfo = i_targetAnnotationViewModel.GetAnnotationDrawingInfo();
            // This stays null unless one of the text types below fills it, and
            // AdjustTextEditAnnotationInfo receives it either way.
            CDtRichTextData textData = null;

            // Which fields are filled depends on the type. The box-style text types also carry the
            // extent and viewport heights, TextMemo carries only the draw data and original size,
            // and TextNote uses its popup's draw data and inner size.
            switch (annotationInfo.AnnotationType)
            {
                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    // テキストボックス
                    CDtTextAnnotationViewModel textMemoViewModel = i_targetAnnotationViewModel as CDtTextAnnotationViewModel;
                    textData = new CDtRichTextData();

                    if (textMemoViewModel.RichTextDrawData == null)
                    {// リッチテキスト描画データが未設定の場合は設定済みのリッチテキストボックスの情報を利用し更新する
                        textMemoViewModel.UpdateRichTextDrawDataAction.Execute(null);
                    }

                    // This is read after the possible refresh above, so it picks up the draw data
                    // when that refresh ran.
                    textData.RichTextDrawData = textMemoViewModel.RichTextDrawData;
                    // The view model's original height and width are passed as the box's actual
                    // size.
                    textData.TextboxActualHeight = textMemoViewModel.OriginalHeight;
                    textData.TextboxActualWidth = textMemoViewModel.OriginalWidth;
                    // Only this group of types passes the inner text box's extent and viewport
                    // heights.
                    textData.TextboxExtentHeight = textMemoViewModel.InnerTextBoxExtentHeight;
                    textData.TextboxViewportHeight = textMemoViewModel.InnerTextBoxViewportHeight;
                    break;
                case AnnotationTypes.TextMemo:
                    CDtTextMemoAnnotationViewModel noteViewModel = i_targetAnnotationViewModel as CDtTextMemoAnnotationViewModel;
                    textData = new CDtRichTextData();

                    if (noteViewModel.RichTextDrawData == null)
                    {// リッチテキスト描画データが未設定の場合は設定済みのリッチテキストボックスの情報を利用し更新する
                        noteViewModel.UpdateRichTextDrawDataAction.Execute(null);
                    }

                    textData.RichTextDrawData = noteViewModel.RichTextDrawData;
                    // Unlike the box-style types, the extent and viewport heights are left unset
                    // for a text memo.
                    textData.TextboxActualHeight = noteViewModel.OriginalHeight;
                    textData.TextboxActualWidth = noteViewModel.OriginalWidth;
                    break;

                case AnnotationTypes.TextNote:
                    // 付箋
                    CDtManuscriptTextAnnotationViewModel memoViewModel = i_targetAnnotationViewModel as CDtManuscriptTextAnnotationViewModel;
                    textData = new CDtRichTextData();

                    if (memoViewModel.PopupRichTextDrawData == null)
                    {// リッチテキスト描画データが未設定の場合は設定済みのリッチテキストボックスの情報を利用し更新する
                        memoViewModel.UpdateRichTextDrawDataAction.Execute(null);
                    }

                    // The cast above is used for the null check and the refresh, while the popup
                    // values themselves are read through the base view model type.
                    textData.RichTextDrawData = i_targetAnnotationViewModel.PopupRichTextDrawData;
                    textData.TextboxActualHeight = i_targetAnnotationViewModel.PopupInnerTextHeight;
                    textData.TextboxActualWidth = i_targetAnnotationViewModel.PopupInnerTextWidth;
                    break;
                // For any other annotation type, the text data stays null and only the drawing
                // info is adjusted.
                default:
                    // 処理なし
                    break;
            }

            // 回転等を反映させた注釈情報を取得
            return CDtAdjustValueUtility.AdjustTextEditAnnotationInfo(i_targetPageNumber, annotationInfo, textData);
        }

        #endregion //Utilityメソッド
    }
}
