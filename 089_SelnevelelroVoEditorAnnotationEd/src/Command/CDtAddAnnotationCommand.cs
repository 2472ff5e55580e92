/*
 * Adds one annotation to a PDF page as an undoable command. A constructor stores drawing info,
 * either given directly or taken from a view model, together with an exception handler and an
 * optional immediate-signature flag. DoAction then clamps the drawing info to the page's UI
 * rectangle and sets paragraph alignment for some text types. It also gathers rich-text layout
 * from the view model when there is one, converts the result to PDF annotation info and swaps a
 * stamp's logo for a supported image in a temporary folder. Finally it asks the facade to create
 * the annotation, normally or as an immediate signature. undo and redo only call the facade's own
 * Undo and Redo and wrap what comes back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// CDtAddAnnotationCommandクラス
    /// </summary>
    [System.CLSCompliant (false)]
    public class CDtAddAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        #region 定数
        /// <summary>
        /// ログで使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAddAnnotationCommand";
        #endregion

        #region フィールド
        /// <summary>
        /// 注釈情報を保持するオブジェクト
        /// </summary>
        private CDtAbstractAnnotationDrawingInfo m_annotationDrawingInfo;

        /// <summary>
        /// 注釈の表示情報を保持するオブジェクト
        /// </summary>
        private CDtAbstractAnnotationViewModel m_annotationViewModel;
        #endregion

        /// <summary>
        /// PDFModelクラスで発生する例外を処理するデリゲートオブジェクト
        /// </summary>
        private TellCreateTextExceptionHandler m_createTextExceptionParentHandler;

        /// <summary>
        /// 即時署名フラグ
        /// </summary>
        private bool m_isSettledImmediatelySignature;

        #region コンストラクタ
        // 意図的にプライベートに設定
        /// <summary>
        /// CDtAddAnnotationCommandクラスのデフォルトコンストラクタ
        /// </summary>
        private CDtAddAnnotationCommand()
            : this(
                  string.Empty,
                  null,
                  null,
                  -1,
                  (CDtAbstractAnnotationDrawingInfo)null,
                  null
                )
        {

        }

        /// <summary>
        /// CDtAddAnnotationCommandクラスのコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">モード名</param>
        /// <param name="i_documentViewModel">ドキュメント情報オブジェクト</param>
        /// <param name="i_pdfModelFacade">PDFModelFacade操作オブジェクト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationDrawingInfo">注釈情報(編集/描画用の形式)</param>
        /// <param name="i_createTextExceptionHandler">PDFModelクラスで発生する例外を処理するデリゲートオブジェクト</param>
        public CDtAddAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_annotationDrawingInfo, TellCreateTextExceptionHandler i_createTextExceptionHandler)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Every public and internal constructor chains to this one, so this check covers each
            // path. The view-model overload arrives here with whatever GetAnnotationDrawingInfo
            // returned from that view model.
            if (i_annotationDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_annotationDrawingInfoにnullは渡せません", i_annotationDrawingInfo);
                throw new System.ArgumentNullException("i_annotationDrawingInfo");
            }

            // The handler is passed unchanged to the facade's create call in DoAction, so it is
            // required up front rather than checked there.
            if (i_createTextExceptionHandler == null)
            {
                CDtDefines.LOGGER.LogError("i_createTextExceptionHandlerにnullは渡せません", i_createTextExceptionHandler);
                throw new ArgumentNullException("i_createTextExceptionHandler");
            }
            // The try/finally only pairs the start and end log entries. The argument checks above
            // throw before any start entry is written, so a rejected call leaves only the error
            // entry in the log.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", "Argument1 = {0} : Argument2 = {1}", i_annotationDrawingInfo, i_createTextExceptionHandler);

                // The drawing info is held by reference. decideTextAlignment later rewrites its
                // paragraph alignments in place during DoAction, so the caller's object sees that
                // change.
                this.m_annotationDrawingInfo = i_annotationDrawingInfo;
                this.m_createTextExceptionParentHandler = i_createTextExceptionHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", null);
            }
        }

        /// <summary>
        /// CDtAddAnnotationCommandクラスのコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">モード名</param>
        /// <param name="i_documentViewModel">ドキュメント情報オブジェクト</param>
        /// <param name="i_pdfModelFacade">PDFModelFacade操作オブジェクト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationDrawingInfo">注釈情報(編集/描画用の形式)</param>
        /// <param name="i_createTextExceptionHandler">PDFModelクラスで発生する例外を処理するデリゲートオブジェクト</param>
        /// <param name="i_isSettledImmediatelySignature">即時署名かどうか</param>
        public CDtAddAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_annotationDrawingInfo, TellCreateTextExceptionHandler i_createTextExceptionHandler, bool i_isSettledImmediatelySignature)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_annotationDrawingInfo, i_createTextExceptionHandler)
        {
            // Runs after the chained constructor has validated and stored the drawing info and
            // handler. Only the signature flag is added here. Under the other constructors the
            // flag keeps its default false, which makes DoAction call CreateAnnotation rather than
            // CreateImmediatelySignature.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", "Argument1 = {0}", i_isSettledImmediatelySignature);

                // 即時署名フラグ設定
                this.m_isSettledImmediatelySignature = i_isSettledImmediatelySignature;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", null);
            }
        }

        /// <summary>
        /// CDtAddAnnotationCommandクラスのコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">モード名</param>
        /// <param name="i_documentViewModel">ドキュメント情報オブジェクト</param>
        /// <param name="i_pdfModelFacade">PDFModelFacade操作オブジェクト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationViewModel">注釈ビューモデルオブジェクト</param>
        /// <param name="i_createTextExceptionHandler">PDFModelクラスで発生する例外を処理するデリゲートオブジェクト</param>
        /// <param name="i_isFromViewModel">ビューモデルから生成するオーバーロードの識別用</param>
        internal CDtAddAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, CDtAbstractAnnotationViewModel i_annotationViewModel, TellCreateTextExceptionHandler i_createTextExceptionHandler, bool i_isFromViewModel)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_annotationViewModel.GetAnnotationDrawingInfo(), i_createTextExceptionHandler)
        {
            // The chained constructor runs first and stores the drawing info taken from the view
            // model. This body then keeps the view model itself, because DoAction reads measured
            // rich-text layout values from it for text-type annotations.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", "Argument1 = {0}", i_annotationViewModel);
                if (i_annotationViewModel == null)
                {
                    CDtDefines.LOGGER.LogError("i_annotationViewModelにnullは渡せません", i_annotationViewModel);
                    throw new System.ArgumentNullException("i_annotationViewModel");
                }

                // Under the other two constructors this field stays null. DoAction then skips the
                // rich-text branch and sends the drawing info straight through the plain
                // converter.
                this.m_annotationViewModel = i_annotationViewModel;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtAddAnnotationCommand", null);
            }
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
            // Stays empty unless a stamp logo needs converting. The finally block passes it to
            // DeleteFolder whether or not a folder was created.
            string temporayDirecotry = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAddAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                // The same UI page rectangle serves as the clamp area for AdjustDrawingInfo and as
                // the reference for the left/right alignment test, so both steps measure against
                // one region.
                Rect l_restrictRect = PdfModelFacade.GetUIPageRect(TargetPageNumber);

                // 値調整
                CDtAdjustValueUtility.AdjustDrawingInfo(this.m_annotationDrawingInfo, l_restrictRect);
                // Must come after the adjustment so the midpoint test uses the clamped X and Width
                // rather than the values as first supplied.
                decideTextAlignment(m_annotationDrawingInfo, l_restrictRect);

                CDtAbstractAnnotationInfo l_pdfAnnotation = null;
                CDtRichTextData l_textData = null;

                // Rich-text data is gathered only when the command was built from a view model.
                // Text and StickyNoteM read from the text view model, including extent and
                // viewport heights. TextMemo supplies only the original width and height. Every
                // other type leaves l_textData null.
                if (m_annotationViewModel != null)
                {
                    switch (m_annotationViewModel.AnnotationType)
                    {
                        // 通常テキストの場合
                        case AnnotationTypes.Text:
                        // elroVoRef is treated as plain text here. TextBox and elroVoRefTextBox fall
                        // to default, so they are converted without rich-text data.
                        case AnnotationTypes.StickyNoteM:
                            // If the view model is not of the expected class, the cast gives null.
                            // l_textData then stays null and the annotation is converted without
                            // rich text.
                            CDtTextAnnotationViewModel l_textAnnotationViewModel = m_annotationViewModel as CDtTextAnnotationViewModel;
                            if (l_textAnnotationViewModel != null)
                            {
                                l_textData = new CDtRichTextData();
                                l_textData.RichTextDrawData = l_textAnnotationViewModel.RichTextDrawData;
                                l_textData.TextboxActualHeight = l_textAnnotationViewModel.OriginalHeight;
                                l_textData.TextboxActualWidth = l_textAnnotationViewModel.OriginalWidth;
                                l_textData.TextboxExtentHeight = l_textAnnotationViewModel.InnerTextBoxExtentHeight;
                                l_textData.TextboxViewportHeight = l_textAnnotationViewModel.InnerTextBoxViewportHeight;
                            }
                            break;
                        // メモテキストの場合
                        case AnnotationTypes.TextMemo:
                            CDtTextMemoAnnotationViewModel l_textMemoAnnotationViewModel = m_annotationViewModel as CDtTextMemoAnnotationViewModel;
                            if (l_textMemoAnnotationViewModel != null)
                            {
                                l_textData = new CDtRichTextData();
                                l_textData.RichTextDrawData = l_textMemoAnnotationViewModel.RichTextDrawData;
                                l_textData.TextboxActualHeight = l_textMemoAnnotationViewModel.OriginalHeight;
                                l_textData.TextboxActualWidth = l_textMemoAnnotationViewModel.OriginalWidth;
                            }
                            break;
                        default:
                            break;
                    }

                }

                //テキスト情報があるかどうかで処理分岐
                if (l_textData != null)
                {
                    // With rich text, AdjustTextEditAnnotationInfo builds the PDF info from the
                    // page number, the drawing info and the measured layout. Without it, the
                    // generic converter maps the drawing info alone.
                    l_pdfAnnotation = CDtAdjustValueUtility.AdjustTextEditAnnotationInfo(TargetPageNumber, this.m_annotationDrawingInfo, l_textData);
                }
                else
                {
                    l_pdfAnnotation = CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(this.m_annotationDrawingInfo);
                }
                
                // The page number is set after conversion, so it lands on whichever object either
                // branch returned.
                l_pdfAnnotation.PageNumber = TargetPageNumber;
                // スタンプ注釈の場合、画像フォーマットをサポートしているかチェックを行い未サポート時、
                // サポートしている形式の画像ファイルに変換する
                CDtStampAnnotationInfo l_stampAnnotationInfo = l_pdfAnnotation as CDtStampAnnotationInfo;
                // Only stamp info with a non-empty logo path goes through image conversion, and
                // only then is a temporary folder created.
                if (l_stampAnnotationInfo != null && !string.IsNullOrEmpty(l_stampAnnotationInfo.LogoFilePath))
                {
                    // テンポラリディレクトリを作成する
                    temporayDirecotry = CDtAnnotationUIUtility.CreateTemporaryFolder();
                    string supportFilePath = null;
                    // A conversion failure is swallowed. supportFilePath stays null, the block
                    // below is skipped and the original logo path is kept unchanged.
                    try
                    {
                        supportFilePath = CDtImageConvert.GetSupportedImageFile(l_stampAnnotationInfo.LogoFilePath, temporayDirecotry);
                    }
                    catch
                    {   // 何もしない
                    }
                    
                    // サポート画像ファイルが存在している場合
                    if (supportFilePath != null)
                    {
                        // 注釈追加時設定で処理を変更。
                        if (l_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.Stamp ||
                            l_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.StickyNote ||
                            l_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.ImageStamp)
                        {
                            // Only Stamp, StickyNote and ImageStamp get a second pass that takes
                            // the current crop box size. Other stamp types keep the file produced
                            // by the format conversion.
                            Rect l_restrictCropBox = PdfModelFacade.GetCurrentCropBoxArea();

                            // クロップボックスの大きさに合わせた画像ファイルを取得する
                            supportFilePath = CDtImageConvert.GetSupportedSizeImageFile(supportFilePath, temporayDirecotry, l_restrictCropBox.Size);

                        }

                        // 2つの文字列が一致しているが、大文字・小文字が異なることもあるため、大文字・小文字を区別しないで比較
                        if (!string.Equals(l_stampAnnotationInfo.LogoFilePath, supportFilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            // The path is replaced only when it names a different file, ignoring
                            // case. The replacement lives in the temporary folder, which the
                            // finally block deletes after the create call has returned.
                            l_stampAnnotationInfo.LogoFilePath = supportFilePath;
                        }
                    }
                }
                CDtAbstractAnnotationInfo l_newPdfAnnotation = null;


                // 即時署名ではない場合
                if (!m_isSettledImmediatelySignature)
                {
                    CDtDefines.LOGGER.LogInformation("[CDtAddAnnotationCommand.DoAction]Create Annotation Infomation :{0}", l_pdfAnnotation);
                    // The info returned by the facade, not the l_pdfAnnotation sent in, is what
                    // goes into the command result.
                    l_newPdfAnnotation = PdfModelFacade.CreateAnnotation(l_pdfAnnotation, this.m_createTextExceptionParentHandler, null);
                }
                else
                {
                    CDtDefines.LOGGER.LogInformation("[CDtAddAnnotationCommand.DoAction]Create Immediately Signature Infomation :{0}", l_pdfAnnotation);
                    // Same inputs as the normal path. Only the facade call differs, chosen by the
                    // flag from the seven-argument constructor.
                    l_newPdfAnnotation = PdfModelFacade.CreateImmediatelySignature(l_pdfAnnotation, this.m_createTextExceptionParentHandler, null);
                }


                // The result always carries a one-element list holding the annotation the facade
                // reported as created.
                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, new List<CDtAbstractAnnotationInfo>() { l_newPdfAnnotation });
            }
            finally
            {
                // テンポラリフォルダ削除
                CDtAnnotationUIUtility.DeleteFolder(temporayDirecotry);
                // These fields are cleared in finally even when creation fails, so the command
                // keeps its inputs for only one DoAction. undo and redo need only the facade and
                // the page number.
                this.m_annotationDrawingInfo = null;

                this.m_annotationViewModel = null;

                this.m_createTextExceptionParentHandler = null;
                CDtDefines.LOGGER.LogFunctionEnd("CDtAddAnnotationCommand.DoAction", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 文字列に変換して返す
        /// </summary>
        /// <returns>文字列に変換した値</returns>
        public override string ToString()
        {
            // Adds nothing of its own; it returns the base text prefixed with "Base: ".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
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

                // Undo takes no argument and reverts whatever the facade recorded last, so correct
                // results depend on undo being called in stack order.
                CDtPDFModelUndoRedoResult l_pDFModelUndoRedoResult = PdfModelFacade.Undo();

                // テキスト選択プロパティ設定の生成
                CDtTextSelectionPropertySettings l_updateTextSelectionPropertySettings = null;
                // A selection-settings object is built only when the facade reports changed
                // manuscript text. It wraps that single info in a one-element list together with
                // the reported quad; otherwise null goes into the result.
                if (l_pDFModelUndoRedoResult.UpdateManuscriptTextInfo != null)
                {
                    IList<CDtManuscriptTextInfo> l_ManuscriptTextInfoList = new List<CDtManuscriptTextInfo>();
                    l_ManuscriptTextInfoList.Add(l_pDFModelUndoRedoResult.UpdateManuscriptTextInfo);
                    l_updateTextSelectionPropertySettings = new CDtTextSelectionPropertySettings(l_pDFModelUndoRedoResult.UpdateTextQuad, l_ManuscriptTextInfoList);
                }

                // 取り消しに成功した場合は、画面描画を更新して成功を表すUndo/Redo編集処理の戻り値クラスを生成する
                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, l_pDFModelUndoRedoResult.UpdatePageAnnotationIDsList, 
                    l_updateTextSelectionPropertySettings);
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
                // The page's annotation list comes back through the out parameter and is passed
                // unchanged into the result.
                PdfModelFacade.Redo(false, out l_pageAnnotationList);

                // No drawing mode is passed here, unlike the favourites command, which marks its
                // redo result with DtGroupDrawingMode.Group.
                l_result = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, l_pageAnnotationList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", l_result);
            }

            return l_result;
        }

        #region privateメソッド
        /// <summary>
        /// テキストボックス注釈の場合に、「テキスト長さによって、テキスト位置（左寄せか右寄せ）を変える」処理を備える。
        /// [アノテーション追加時のキー座標とテキストの配置関係]
        /// ページの中央より右にアノテーション追加キー座標の中点がある場合、テキストを右寄せにする
        /// それ以外の場合、テキストを左寄せにする
        /// </summary>
        /// <param name="i_annotationDrawingInfo">注釈情報(編集/描画用の形式)</param>
        /// <param name="i_pageRect">ページ描画エリアの矩形</param>
        private static void decideTextAlignment(CDtAbstractAnnotationDrawingInfo i_annotationDrawingInfo, Rect i_pageRect)
        {
            // 該当注釈タイプ
            if (i_annotationDrawingInfo.AnnotationType == AnnotationTypes.TextBox || i_annotationDrawingInfo.AnnotationType == AnnotationTypes.StickyNoteL)
            {
                // 追加情報では左寄せ
                TextAlignment l_textAlignment = TextAlignment.Left;

                // ページの中央値(注釈のX座標と比較するため、X成分のみ)
                double l_pageXCenter = i_pageRect.X + (i_pageRect.Width / 2);

                // 注釈に追加する際にキーポイントとした点の中央値(pageRectと比較するため、X成分のみ)
                double l_keyPointXCenter = i_annotationDrawingInfo.X + (i_annotationDrawingInfo.Width / 2);

                // キー座標中点の方が大きい場合、右寄せと判定
                if (l_pageXCenter < l_keyPointXCenter)
                {
                    // Example: a page rect with X=0 and Width=600 has its centre at 300. An
                    // annotation with X=260 and Width=100 has its midpoint at 310, which is above
                    // 300, so the text becomes Right. With X=250 the midpoint is exactly 300, and
                    // the strict comparison leaves it Left.
                    l_textAlignment = TextAlignment.Right;   // 右寄せを段落に設定
                }

                // For TextBox and elroVoRefTextBox the drawing info must be a
                // CDtTextAnnotationDrawingInfo with a RichTextInfo paragraph list, because both
                // are dereferenced directly. Every paragraph is overwritten, including any
                // alignment it already had.
                foreach (CDtRichTextParagraphInfo l_paragraphInfo in (i_annotationDrawingInfo as CDtTextAnnotationDrawingInfo).RichTextInfo.ParagraphList)
                {
                    // 段落レベルにてテキスト左右配置を再設定
                    l_paragraphInfo.TextAlignment = l_textAlignment;
                }
            }
        }
        #endregion
    }


}
