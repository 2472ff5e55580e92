/*
 * Adds a whole list of favourite annotations to one page with a single facade call, as an undoable
 * command. The constructor copies the drawing-info list and keeps the window manager and exception
 * handler. For each item, DoAction adjusts font size and rotation against a rotation-aware
 * crop-box rectangle. It then converts the item through convertTextDrawingInfoToPDFAnnotationInfo,
 * which measures text through a drawer-built view model or popup text, and swaps stamp logos into
 * supported image files. All items are created together by CreateAnnotations. undo and redo
 * delegate to the facade, and the redo result is marked as a group.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// CDtAddFavoriteAnnotationCommandクラス
    /// </summary>
    [System.CLSCompliant (false)]
    public class CDtAddFavoriteAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        #region 定数
        /// <summary>
        /// ログで使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAddFavoriteAnnotationCommand";
        #endregion

        #region フィールド
        /// <summary>
        /// AnnotationDrawingInfoのリスト
        /// </summary>
        private IList<CDtAbstractAnnotationDrawingInfo> m_annotationDrawingInfoList;
        #endregion

        /// <summary>
        /// PDFModelクラスで発生する例外を処理するデリゲートオブジェクト
        /// </summary>
        private TellCreateTextExceptionHandler m_createTextExceptionParentHandler;

        /// <summary>
        /// ウインドウ管理クラスオブジェクト
        /// </summary>
        private CDtResidentWindowManager m_residentWindowManger;

        #region コンストラクタ
        // 意図的にプライベートに設定
        /// <summary>
        /// CDtAddFavoriteAnnotationCommandクラスのデフォルトコンストラクタ
        /// </summary>
        private CDtAddFavoriteAnnotationCommand()
            : this(
                  string.Empty,
                  null,
                  null,
                  -1,
                  null,
                  null,
                  null
                  )
        {

        }

        /// <summary>
        /// CDtAddFavoriteAnnotationCommandクラスのコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">モード名</param>
        /// <param name="i_documentViewModel">ドキュメント情報モデルオブジェクト</param>
        /// <param name="i_pdfModelFacade">PDFModelFacade操作オブジェクト</param>
        /// <param name="i_pageNumber">ページNo</param>
        /// <param name="i_annotationDrawingInfoList">注釈情報(編集/描画用の形式)リスト</param>
        /// <param name="i_residentWindowManger">ウインドウ管理クラスオブジェクト</param>
        /// <param name="i_createTextExceptionHandler">PDFModelクラスで発生する例外を処理するデリゲートオブジェクト</param>
        public CDtAddFavoriteAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<CDtAbstractAnnotationDrawingInfo> i_annotationDrawingInfoList, CDtResidentWindowManager i_residentWindowManger, TellCreateTextExceptionHandler i_createTextExceptionHandler)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // A null list is rejected, but an empty list is accepted; DoAction then passes an
            // empty list to CreateAnnotations.
            if (i_annotationDrawingInfoList == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationDrawingInfoListにnullは渡せません", i_annotationDrawingInfoList);
                throw new ArgumentNullException("i_annotationDrawingInfoList");
            }

            // The window manager is handed to the text drawers during conversion to build view
            // models and popup text, so it has to be present before DoAction runs.
            if (i_residentWindowManger == null)
            {
                CDtDefines.LOGGER.LogError("i_residentWindowMangerにnullは渡せません", i_residentWindowManger);
                throw new ArgumentNullException("i_residentWindowManger");
            }

            if (i_createTextExceptionHandler == null)
            {
                CDtDefines.LOGGER.LogError("i_createTextExceptionHandlerにnullは渡せません", i_createTextExceptionHandler);
                throw new ArgumentNullException("i_createTextExceptionHandler");
            }

            // The list is copied, so later changes to the caller's list do not alter what is
            // added. The Clear in DoAction's finally empties only this copy.
            m_annotationDrawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>(i_annotationDrawingInfoList);
            m_createTextExceptionParentHandler = i_createTextExceptionHandler;
            m_residentWindowManger = i_residentWindowManger;
        }
        #endregion

        /// <summary>
        /// 注釈の追加編集を実行する
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>Undo/Redo編集処理の戻り値クラス</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult l_result = null;
            string temporayDirecotry = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAddFavoriteAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                // This rectangle accounts for page rotation. It is the reference for each item's
                // rotation angle and the restrict area passed to the text and text-box drawers.
                System.Windows.Rect l_adjustPageRect = PdfModelFacade.GetCropBoxAddedRotatePx(TargetPageNumber);

                // Capacity is preset to the input count because the loop adds exactly one
                // converted entry per drawing info.
                IList<CDtAbstractAnnotationInfo> l_pdfAnnotaionList = new List<CDtAbstractAnnotationInfo>(m_annotationDrawingInfoList.Count);

                // テンポラリディレクトリを作成する
                temporayDirecotry = CDtAnnotationUIUtility.CreateTemporaryFolder();

                // The temporary folder is created once, before the loop, and shared by every item,
                // even when no item is a stamp.
                foreach (CDtAbstractAnnotationDrawingInfo l_annotationDrawingInfo in m_annotationDrawingInfoList)
                {

                    // Font size is adjusted only for items that carry text settings; others go
                    // straight to the rotation step.
                    if (l_annotationDrawingInfo.TextSettings != null)
                    {
                        CDtAdjustValueUtility.AdjustFontSize(l_annotationDrawingInfo.TextSettings);
                    }

                    double l_rotateAngle = CDtAdjustValueUtility.AdjustRotate(l_annotationDrawingInfo, l_adjustPageRect);

                    CDtAbstractAnnotationInfo l_currentAnnotationInfo = null;
                    l_currentAnnotationInfo = convertTextDrawingInfoToPDFAnnotationInfo(
                                                                                                l_annotationDrawingInfo,
                                                                                                m_residentWindowManger,
                                                                                                l_adjustPageRect);
                    l_currentAnnotationInfo.DrawRotateAngle = l_rotateAngle;
                    
                    // スタンプ注釈の場合、画像フォーマットをサポートしているかチェックを行い未サポート時、
                    // サポートしている形式の画像ファイルに変換する
                    CDtStampAnnotationInfo l_stampAnnotationInfo = l_currentAnnotationInfo as CDtStampAnnotationInfo;
                    // Stamps here get only the format conversion. There is no crop-box size pass
                    // like the one in the single-annotation command.
                    if (l_stampAnnotationInfo != null && !string.IsNullOrEmpty(l_stampAnnotationInfo.LogoFilePath))
                    {
                        string supportFilePath = null;
                        // Any conversion error is swallowed. A null result keeps the original logo
                        // path, and the converted file is deleted with the folder in finally.
                        try
                        {
                            supportFilePath = CDtImageConvert.GetSupportedImageFile(l_stampAnnotationInfo.LogoFilePath, temporayDirecotry);
                        }
                        catch
                        {   // 何もしない
                        }
                        // 2つの文字列が一致しているが、大文字・小文字が異なることもあるため、大文字・小文字を区別しないで比較
                        if (supportFilePath != null && !string.Equals(l_stampAnnotationInfo.LogoFilePath, supportFilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            l_stampAnnotationInfo.LogoFilePath = supportFilePath;
                        }
                    }

                    // Every item is assigned the command's single target page, whatever page it
                    // may have carried before.
                    l_currentAnnotationInfo.PageNumber = TargetPageNumber;
                    l_pdfAnnotaionList.Add(l_currentAnnotationInfo);
                }


                // The whole batch goes to the facade in one call, so one undo reverts all of it.
                // The list the facade returns, not the input list, is reported in the result.
                IList<CDtAbstractAnnotationInfo> l_newPdfAnnotationList = PdfModelFacade.CreateAnnotations(l_pdfAnnotaionList, true, m_createTextExceptionParentHandler, null);

                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, l_newPdfAnnotationList);
                
            }          
            finally
            {
                // The null check lets this finally block complete even if the list was already
                // released by an earlier DoAction on the same instance.
                if (m_annotationDrawingInfoList != null)
                {
                    m_annotationDrawingInfoList.Clear();
                    m_annotationDrawingInfoList = null;
                }

                m_createTextExceptionParentHandler = null;

                m_residentWindowManger = null;
                // テンポラリフォルダ削除
                CDtAnnotationUIUtility.DeleteFolder(temporayDirecotry);

                CDtDefines.LOGGER.LogFunctionEnd("CDtAddFavoriteAnnotationCommand.DoAction", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// Undo処理を実行する
        /// </summary>
        /// <returns>Undo/Redo編集処理の戻り値クラス</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            CDtAnnotationUndoRedoCommandResult l_result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".undo", null);

                // The facade's Undo reverts its most recent operation, which after this command's
                // DoAction is the single batch creation.
                CDtPDFModelUndoRedoResult l_pDFModelUndoRedoResult = PdfModelFacade.Undo();

                // テキスト選択プロパティ設定の生成
                CDtTextSelectionPropertySettings l_updateTextSelectionPropertySettings = null;
                // Settings are built only when manuscript text changed, wrapping that one info and
                // its quad; otherwise null goes into the result.
                if (l_pDFModelUndoRedoResult.UpdateManuscriptTextInfo != null)
                {
                    IList<CDtManuscriptTextInfo> l_manuscriptTextInfoList = new List<CDtManuscriptTextInfo>();
                    l_manuscriptTextInfoList.Add(l_pDFModelUndoRedoResult.UpdateManuscriptTextInfo);
                    l_updateTextSelectionPropertySettings = new CDtTextSelectionPropertySettings(l_pDFModelUndoRedoResult.UpdateTextQuad, l_manuscriptTextInfoList);
                }

                // 取り消しに成功した場合は、画面描画を更新して成功を表すUndo/Redo編集処理の戻り値クラスを生成する
                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, l_pDFModelUndoRedoResult.UpdatePageAnnotationIDsList, l_updateTextSelectionPropertySettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".undo", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// Redo処理を実行する
        /// </summary>
        /// <returns>Undo/Redo編集処理の戻り値クラス</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult l_result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".redo", null);

                IList<CDtAbstractAnnotationInfo> l_pageAnnotationList = null;
                // The out parameter receives the page's annotation list, which is passed on with
                // the group drawing mode.
                PdfModelFacade.Redo(false, out l_pageAnnotationList);

                // Here the result is marked with DtGroupDrawingMode.Group. The single-annotation
                // command's redo builds its result without a drawing mode.
                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, l_pageAnnotationList, DtGroupDrawingMode.Group);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", l_result);
            }

            return l_result;
        }

        #region privateメソッド

        /// <summary> AnnotationDrawingInfo を PDFModelで利用可能な情報に変換して返す。 </summary>
        /// <param name="i_drawingInfo">注釈情報(編集/描画用の形式)</param>
        /// <param name="i_residentWindowManger">ウインドウ管理クラスオブジェクト</param>
        /// <param name="i_restrictRect">回転によるページ描画エリアの変化を考慮したページ描画エリア</param>
        /// <returns>PDFModelで利用する注釈情報</returns>
        private CDtAbstractAnnotationInfo convertTextDrawingInfoToPDFAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo, CDtResidentWindowManager i_residentWindowManger, Rect i_restrictRect)
        {
            CDtAbstractAnnotationInfo l_annotationInfo = null;
            CDtAbstractAnnotationViewModel l_annotationViewModel = null;
            CDtRichTextData l_textData = null;

            // The as-cast yields null for non-text drawing info. Only the Text and text-box
            // branches pass this variable to a drawer.
            CDtTextAnnotationDrawingInfo l_textAnnotationDrawingInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;

            // Each annotation type gets its own drawer. Text uses the text drawer and TextMemo the
            // memo drawer without a restrict rect. StickyNoteM, StickyNoteL and TextBox share the
            // text-box drawer, and any other type gets text data only from a popup.
            switch (i_drawingInfo.AnnotationType)
            {
                // 通常テキストの場合
                case AnnotationTypes.Text:
                    // TextAnnotationをテキストビューモデルに変換
                    l_annotationViewModel = CDtTextAnnotationDrawer.GetTextAnnotationViewModel(l_textAnnotationDrawingInfo, i_residentWindowManger, i_restrictRect);
                    // If the drawer returns no view model, or one of another class, l_textData
                    // stays null and the item falls back to the plain converter.
                    if (l_annotationViewModel != null)
                    {
                        CDtTextAnnotationViewModel l_textAnnotationViewModel = l_annotationViewModel as CDtTextAnnotationViewModel;
                        if (l_textAnnotationViewModel != null)
                        {
                            l_textData = new CDtRichTextData();
                            l_textData.RichTextDrawData = l_textAnnotationViewModel.RichTextDrawData;
                            l_textData.TextboxActualHeight = l_textAnnotationViewModel.OriginalHeight;
                            l_textData.TextboxActualWidth = l_textAnnotationViewModel.OriginalWidth;
                            l_textData.TextboxExtentHeight = l_textAnnotationViewModel.InnerTextBoxExtentHeight;
                            l_textData.TextboxViewportHeight = l_textAnnotationViewModel.InnerTextBoxViewportHeight;
                        }
                    }
                    break;
                // メモテキストの場合
                case AnnotationTypes.TextMemo:
                    // TextMemoAnnotationをテキストビューモデルに変換
                    // メモテキストは別実装
                    l_annotationViewModel = CDtTextAnnotationDrawer.GetTextMemoAnnotationViewModel(i_drawingInfo as CDtTextMemoAnnotationDrawingInfo, i_residentWindowManger);
                    // The memo branch copies only the original width and height, not the extent
                    // and viewport heights taken for text and text boxes.
                    if (l_annotationViewModel != null)
                    {
                        CDtTextMemoAnnotationViewModel l_textMemoAnnotationViewModel = l_annotationViewModel as CDtTextMemoAnnotationViewModel;
                        if (l_textMemoAnnotationViewModel != null)
                        {
                            l_textData = new CDtRichTextData();
                            l_textData.RichTextDrawData = l_textMemoAnnotationViewModel.RichTextDrawData;
                            l_textData.TextboxActualHeight = l_textMemoAnnotationViewModel.OriginalHeight;
                            l_textData.TextboxActualWidth = l_textMemoAnnotationViewModel.OriginalWidth;
                        }
                    }
                    break;
                // テキストボックス注釈の場合
                case AnnotationTypes.StickyNoteM:
                // Here elroVoRef is laid out like a text box and limited to the page area. In
                // CDtAddAnnotationCommand it is grouped with Text instead.
                case AnnotationTypes.StickyNoteL:
                // All three types go through the text-box drawer with the restrict rect, so their
                // layout is measured against the rotation-aware page area.
                case AnnotationTypes.TextBox:
                    // テキストボックス注釈をテキストビューモデルに変換
                    l_annotationViewModel = CDtTextAnnotationDrawer.GetTextBoxAnnotationViewModel(l_textAnnotationDrawingInfo, i_residentWindowManger, i_restrictRect);
                    if (l_annotationViewModel != null)
                    {
                        CDtTextAnnotationViewModel l_textAnnotationViewModel = l_annotationViewModel as CDtTextAnnotationViewModel;
                        if (l_textAnnotationViewModel != null)
                        {
                            l_textData = new CDtRichTextData();
                            l_textData.RichTextDrawData = l_textAnnotationViewModel.RichTextDrawData;
                            l_textData.TextboxActualHeight = l_textAnnotationViewModel.OriginalHeight;
                            l_textData.TextboxActualWidth = l_textAnnotationViewModel.OriginalWidth;
                            l_textData.TextboxExtentHeight = l_textAnnotationViewModel.InnerTextBoxExtentHeight;
                            l_textData.TextboxViewportHeight = l_textAnnotationViewModel.InnerTextBoxViewportHeight;
                        }
                    }
                    break;
                // Popup text is drawn only when the popup, its rich text and its paragraph list
                // are all non-null. DrawPopupText returns the text data directly, without a view
                // model.
                default:
                    // その他注釈情報のポップアップ情報が
                    // 存在する場合
                    if (((i_drawingInfo.PopupInfo != null)) &&
                         (i_drawingInfo.PopupInfo.RichTextInfo != null) &&
                         (i_drawingInfo.PopupInfo.RichTextInfo.ParagraphList != null))
                    {
                        // ポップアップテキストの描画データを取得
                        l_textData = CDtTextAnnotationDrawer.DrawPopupText(i_drawingInfo, i_residentWindowManger);
                    }
                    break;
            }

            // 引数チェック
            if (i_drawingInfo != null)
            {
                // 描画データの存在チェック
                if (l_textData != null)
                {
                    // テキストがある場合
                    l_annotationInfo = CDtAdjustValueUtility.AdjustTextEditAnnotationInfo(TargetPageNumber, i_drawingInfo, l_textData);
                }
                else
                {
                    // テキストがない場合
                    l_annotationInfo = CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(i_drawingInfo);
                }
            }

            // Returns either the rich-text-adjusted info or the plainly converted info. DoAction
            // then sets rotation, page number and any stamp logo path on it.
            return l_annotationInfo;
        }
        #endregion
    }
}
