/*
 * Creates annotations on a PDF page and records each one for undo. Every public creation method
 * follows the same path: it converts the incoming settings into drawing information, fills in
 * coordinates, wraps the result in an add command, runs the command, and takes the annotation info
 * from the result. It then rewrites the creation defaults from that info and pushes the command
 * onto the undo/redo manager. All commands receive the same private callback, which only sets a
 * shared flag. Each method clears that flag before running its command and checks it afterwards,
 * so the flag reports only on the command that just ran. Private helpers do the geometry for text
 * memos (box, leader line and bend point), build bounding rectangles from input points, split text
 * into rich-text paragraphs, and shift favorite annotations by an offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 図形管理クラス。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtAnnotationCreateManager
    {
        #region constant members
        /// <summary>
        /// 連番挿入のプロパティ名。
        /// </summary>
        public const string PROPERTY_NAME_IS_INSERT_SEQUENCE = "IsInsertSequence";

        /// <summary>
        /// 追加する図形種類のプロパティ名。
        /// </summary>
        public const string PROPERTY_NAME_ADDING_ANNOTATION_TYPE = "AddingAnnotationType";

        /// <summary>
        /// 内部処理クラス名
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationCreateManager";

        /// <summary>
        /// 内部処理定数：テキストメモボックスの右マージン
        /// </summary>
        private const double TEXTMEMOBOXRIGHTMARGIN = 20.0d;

        /// <summary>
        /// 内部処理定数：テキストメモボックスのフォントサイズに対する矩形サイズの比率
        /// </summary>
        private const double TEXTMEMOBOXFONTSIZERATIO = 10.0d;

        /// <summary>
        /// 内部処理定数：テキストメモの引き出し線の折れ曲がり点の位置X
        /// </summary>
        private const double TEXTMEMOLINEBENDRATIOX = 0.5d;

        /// <summary>
        /// 内部処理定数：テキストメモの引き出し線の折れ曲がり点の位置Y
        /// </summary>
        private const double TEXTMEMOLINEBENDRATIOY = 0.0d;
        #endregion

        #region private members
        /// <summary>
        /// ドキュメントViewModelインスタンス
        /// </summary>
        private CDtDocumentViewModel m_documentViewModel;

        /// <summary>
        /// PDFファイル編集処理管理クラスインスタンス
        /// </summary>
        private CDtPDFModelFacade m_pdfModelFacade;

        /// <summary>
        /// テキスト図形の例外を処理する
        /// </summary>
        private bool m_callCreateTextExceptionHandler = false;

        /// <summary>
        /// Undo/Redo管理クラスインスタンス
        /// </summary>
        private CDtUndoRedoManager m_undoRedoManager;

        /// <summary>
        /// 保存管理クラスインスタンス
        /// </summary>
        private CDtSaveManager m_saveManager;
        #endregion

        #region constructor
        /// <summary>
        /// 図形管理クラスデフォルトコンストラクタ
        /// </summary>
        private CDtAnnotationCreateManager()
        {
        }

        /// <summary>
        /// 図形管理クラス標準コンストラクタ
        /// </summary>
        /// <param name="i_pdfModelFacade">PDFファイル編集処理管理クラス</param>
        /// <param name="i_commonFacade">共通クラス</param>
        public CDtAnnotationCreateManager(CDtPDFModelFacade i_pdfModelFacade, CDtCommonStatusFacade i_commonFacade)
        {
            // Both facades are checked before the start log is written, so a null argument
            // produces an error log and an ArgumentNullException without a matching start/end log
            // pair.
            if (i_pdfModelFacade == null)
            {
                CDtDefines.LOGGER.LogError("i_pdfModelFacadeにnullは渡せません", i_pdfModelFacade);
                throw new ArgumentNullException("i_pdfModelFacade");
            }

            if (i_commonFacade == null)
            {
                CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません", i_commonFacade);
                throw new ArgumentNullException("i_commonFacade");
            }

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CDtAnnotationCreateManager", "Argument1 = {0} : Argument2 = {1}", i_pdfModelFacade, i_commonFacade);
                // The document view model, undo/redo manager and save manager are read from the
                // common facade once here and kept for the lifetime of this instance; every
                // creation method uses these cached references.
                this.m_pdfModelFacade = i_pdfModelFacade;
                this.m_documentViewModel = i_commonFacade.GetDocumentViewModel();
                this.m_undoRedoManager = i_commonFacade.GetUndoRedoManager();
                this.m_saveManager = i_commonFacade.GetSaveManager();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CDtAnnotationCreateManager");
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// オブジェクトの文字列を表現します。
        /// </summary>
        /// <returns>オブジェクトの文字列を表現します。</returns>
        public override string ToString()
        {
            // Produces "Base: " followed by the default object string and a trailing space; no
            // manager state is included.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        /// 図形を作成する。
        /// </summary>
        /// <param name="i_annotationSettigns">図形の設定</param>
        /// <param name="i_addPageNo">追加ページ番号</param>
        /// <param name="i_points">追加座標リスト</param>
        /// <param name="i_addText">追加文字列</param>
        /// <param name="i_residentWindowManger">レジデントウインドウ管理</param>
        /// <returns>作成図形情報</returns>
        public CDtAbstractAnnotationInfo CreateAnnotation(CDtAbstractAnnotationSettings i_annotationSettigns, int i_addPageNo, IList<Point> i_points, string i_addText, CDtResidentWindowManager i_residentWindowManger)
        {
            // Stays null unless the command result carries an info list. Null is returned when
            // nothing was created, and no undo entry is added in that case.
            CDtAbstractAnnotationInfo ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CreateAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_annotationSettigns, i_addPageNo, i_points, i_addText);

                // Points are validated only after the start log, so the finally block still writes
                // the end log when these checks throw.
                if (i_points == null)
                {
                    var typeE = new ArgumentNullException("i_points");       // null間違い
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                // At least two points are needed because the bounding rectangle and, for lines,
                // the start and end points are taken from the first and last entries. A single
                // click therefore cannot create an annotation here.
                if (i_points.Count < 2)
                {
                    var typeE = new ArgumentException("Start/End, または矩形の2頂点以上の座標情報が必要です");       // 要素数間違い
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                // 設定値を図形描画情報に変換します。
                CDtAbstractAnnotationDrawingInfo convertedSetting = CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_annotationSettigns);
                // A text stamp is tested before a plain stamp, so text-stamp drawing info takes
                // this branch even if it also matches the stamp type.
                CDtTextStampAnnotationDrawingInfo convertTextStamp = convertedSetting as CDtTextStampAnnotationDrawingInfo;
                if (convertTextStamp != null)
                {
                    // A box size is treated as given when either dimension is non-zero. For
                    // example, width 0 with height 40 still selects the fixed-size mode.
                    if (convertTextStamp.BoxWidth != 0.0d || convertTextStamp.BoxHeight != 0.0d)
                    {
                        convertTextStamp.StampSizings = DtTextStampSizings.SpecifiedFixedSize; // 矩形指定の場合は幅・高さ固定
                    }
                    else
                    {
                        // 幅・高さのみ固定で1回目のクリック箇所を左上として矩形を作成する
                        convertTextStamp.StampSizings = DtTextStampSizings.SpecifiedOuterSize;
                    }
                }
                else
                {
                    CDtStampAnnotationDrawingInfo convertStamp = convertedSetting as CDtStampAnnotationDrawingInfo;
                    if (convertStamp != null)
                    {
                        // スタンプは幅・高さのみ固定で1回目のクリック箇所を左上として矩形を作成する
                        convertStamp.StampSizings = DtTextStampSizings.SpecifiedOuterSize;
                    }
                }

                // The drawing info is changed in place here: its position and size become the
                // bounding box of the points. A view model is returned only for text memos; every
                // other type gets null, so the command below is built from the drawing info
                // instead.
                CDtAbstractAnnotationViewModel viewModel = prepareCreateAnnotation(convertedSetting, i_points, i_residentWindowManger);
                // Cleared before the command runs, so a flag left over from an earlier call cannot
                // trigger the message box below.
                this.m_callCreateTextExceptionHandler = false;
                CDtAddAnnotationCommand command = null;
                // The two constructors differ in what they take: a prepared view model (the text
                // memo path) or the raw drawing info for all other types.
                if (viewModel != null)
                {
                    command = new CDtAddAnnotationCommand("Annotation", this.m_documentViewModel, this.m_pdfModelFacade, i_addPageNo, viewModel, createTextExceptionHandler, true);
                }
                else
                {
                    command = new CDtAddAnnotationCommand("Annotation", this.m_documentViewModel, this.m_pdfModelFacade, i_addPageNo, convertedSetting, createTextExceptionHandler);
                }

                // Only a CDtAnnotationUndoRedoCommandResult with a non-null info list is accepted;
                // any other result leaves ret null.
                var commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;
                if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
                {
                    // Only the first created annotation is returned, even if the list holds more.
                    ret = commandResult.UpdateAnnotationInfoList[0];
                }

                // The undo entry is added only after the command has produced an annotation, so an
                // undo never refers to a command that created nothing.
                if (ret != null)
                {
                    CDtDefaultValueUtility.ReplaceCreateSettingAnnotationDrawingInfo(ret);
                    this.m_undoRedoManager.AddCommand(command);
                }

                // The callback may have fired while the command was running. The flag is reset
                // before the message is shown so that it does not carry into the next call.
                if (this.m_callCreateTextExceptionHandler == true)
                {
                    this.m_callCreateTextExceptionHandler = false;
                    // テキスト図形描画処理中にテキスト制御に認められない文字コードを検出しました。
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0112", "WANO31004");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CreateAnnotation", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// テキスト形式から図形を作成する。
        /// </summary>
        /// <param name="i_annotationSettigns">図形の設定</param>
        /// <param name="i_addPageNo">追加ページ番号</param>
        /// <param name="i_visualCenter">テキスト中心座標</param>
        /// <param name="i_addText">追加文字列</param>
        /// <param name="i_residentWindowManger">レジデントウインドウ管理</param>
        /// <returns>作成図形情報</returns>
        public CDtAbstractAnnotationInfo CreateAnnotationFromTextFormat(CDtAbstractAnnotationSettings i_annotationSettigns, int i_addPageNo, Point i_visualCenter, string i_addText, CDtResidentWindowManager i_residentWindowManger)
        {
            // Places text so that it is centred on i_visualCenter. The drawing info and view model
            // are sized to the page first, and the command is then run up to twice, the second
            // time with the palette default font.
            CDtAbstractAnnotationInfo ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CreateAnnotationFromTextFormat", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_annotationSettigns, i_addPageNo, i_visualCenter, i_addText);

                // 設定値を図形描画情報に変換します。
                CDtAbstractAnnotationDrawingInfo convertedSetting = CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_annotationSettigns);

                // Builds the view model from the page crop box and the text split into paragraphs;
                // this call also fills the size fields of the converted settings.
                CDtTextAnnotationViewModel textViewModel = this.getTextAnnotationViewModel(i_addPageNo, i_addText, i_residentWindowManger, convertedSetting);

                // If conversion produced nothing, no command is run and null is returned.
                if (convertedSetting != null)
                {
                    // The original size is taken from the view model, which
                    // getTextAnnotationViewModel has already set from the page size.
                    var annotationSize = new Size(textViewModel.OriginalWidth, textViewModel.OriginalHeight);
                    // Only exact 90 and 270 degree values swap the sides; any other angle keeps
                    // width as width.
                    if (textViewModel.RotateAngle == 90.0 || textViewModel.RotateAngle == 270.0)
                    {
                        // 90度回転の場合は作った後に90度回転するので幅と高さを入れ替える
                        annotationSize = new Size(textViewModel.OriginalHeight, textViewModel.OriginalWidth);
                    }

                    // The loop runs at most twice. The first pass uses the configured font, and
                    // the second runs only if the first made the callback fire.
                    Rect textRect = Rect.Empty;
                    for (int i = 0; i < 2; i++)
                    {
                        // Centres the rectangle on the requested point. For example, center (30,
                        // 40) with size 100×50 gives a top-left of (-20, 15).
                        textRect = new Rect(new Point(i_visualCenter.X - (annotationSize.Width / 2), i_visualCenter.Y - (annotationSize.Height / 2)), annotationSize);

                        // Only negative edges are pushed back onto the page. In the example above,
                        // offsetX is 20 and offsetY is 0, so the rectangle moves to (0, 15).
                        // Overflow past the right or bottom edge is not corrected.
                        double offsetX = Math.Max(0, 0 - textRect.Left);
                        double offsetY = Math.Max(0, 0 - textRect.Top);

                        textRect.Offset(offsetX, offsetY);

                        // The rectangle is written into the view model's drawing info, which is
                        // what the command receives.
                        textViewModel.GetAnnotationDrawingInfo().X = textRect.X;
                        textViewModel.GetAnnotationDrawingInfo().Y = textRect.Y;
                        textViewModel.GetAnnotationDrawingInfo().Width = textRect.Width;
                        textViewModel.GetAnnotationDrawingInfo().Height = textRect.Height;

                        // Rect is a value type, so the rich-text rectangle is copied, moved, and
                        // then assigned back. Offsetting the property directly would change only a
                        // temporary copy.
                        Rect newRichTextRange = textViewModel.RichTextDrawData.AnnotationRect;

                        // The offset is the difference between the new top-left and the current
                        // one, which moves the rich-text area onto textRect while keeping its
                        // size.
                        newRichTextRange.Offset(textRect.Left - textViewModel.RichTextDrawData.AnnotationRect.X, textRect.Top - textViewModel.RichTextDrawData.AnnotationRect.Y);

                        textViewModel.RichTextDrawData.AnnotationRect = newRichTextRange;

                        // Reset on each pass so that the check below reflects only this attempt.
                        this.m_callCreateTextExceptionHandler = false;
                        CDtAddAnnotationCommand command = new CDtAddAnnotationCommand("Annotation", this.m_documentViewModel, this.m_pdfModelFacade, i_addPageNo, textViewModel, createTextExceptionHandler, true);

                        var commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;
                        if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
                        {
                            ret = commandResult.UpdateAnnotationInfoList[0];
                        }

                        // The flag means the command reported an exception through the callback
                        // during this attempt.
                        if (this.m_callCreateTextExceptionHandler == true)
                        {
                            // 既定フォントで作り直す
                            this.m_callCreateTextExceptionHandler = false;

                            // On the first pass the font name on the converted settings is
                            // replaced with the application resource "PalletTextDefaultFont", and
                            // the loop runs again with the same view model.
                            if (i <= 0)
                            {
                                convertedSetting.TextSettings.FontName = (string)Application.Current.FindResource("PalletTextDefaultFont");
                                continue;
                            }
                            else
                            {
                                // A failure on the second pass is not retried. It is thrown, so no
                                // annotation is returned and no undo entry is added.
                                var typeE = new NotSupportedException("Cannot draw text included.");
                                CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                                throw typeE;
                            }
                        }
                        else
                        {
                            // Success: the creation defaults are updated from the result, the
                            // command becomes undoable, and the loop ends.
                            CDtDefaultValueUtility.ReplaceCreateSettingAnnotationDrawingInfo(ret);
                            this.m_undoRedoManager.AddCommand(command);
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CreateAnnotationFromTextFormat", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 手書きテキスト図形を作成する。
        /// </summary>
        /// <param name="i_annotationSettigns">図形の設定</param>
        /// <param name="i_addPageNo">追加ページ番号</param>
        /// <param name="i_textSelection">選択テキスト</param>
        /// <returns>作成図形情報</returns>
        public CDtAbstractAnnotationInfo CreateManuscriptTextAnnotation(CDtAbstractAnnotationSettings i_annotationSettigns, int i_addPageNo, CDtTextSelectionPropertySettings i_textSelection)
        {
            CDtAbstractAnnotationInfo ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CreateManuscriptTextAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_annotationSettigns, i_addPageNo, i_textSelection);

                // Conversion uses "as", so settings of any other annotation type give null, and
                // that null is still passed to the command below.
                var convertedSetting = CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_annotationSettigns) as CDtManuscriptTextAnnotationDrawingInfo;
                if (convertedSetting != null)
                {
                    // The text selection is attached before the command runs so that the command
                    // builds the annotation from the selected text.
                    convertedSetting.SelectionSettings = i_textSelection;
                }

                // テキスト材料情報の作成、図形追加
                var command = new CDtAddAnnotationCommand("Annotation", this.m_documentViewModel, this.m_pdfModelFacade, i_addPageNo, convertedSetting, createTextExceptionHandler);
                // Unlike the other creation paths, this one does not clear or check the callback
                // flag, so a callback during this command leaves the flag set until the next
                // method clears it.
                var commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

                if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
                {
                    ret = commandResult.UpdateAnnotationInfoList[0];
                }

                // Runs whether or not an annotation was created, before the null check below.
                CDtDefaultValueUtility.ReplaceCreateSettingAnnotationDrawingInfo(ret);

                if (ret != null)
                {
                    this.m_undoRedoManager.AddCommand(command);
                    // Only a manuscript text result has its popup made visible; the popup opens
                    // right after creation.
                    if (ret.AppAnnotationType == AnnotationTypes.ManuscriptText)
                    {
                        ret.PopupInfo.IsVisible = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CreateManuscriptTextAnnotation", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 仮電子印鑑追加。
        /// </summary>
        /// <param name="i_annotationSettigns">Annotationの設定。</param>
        /// <param name="i_addPageNo">追加ページ番号</param>
        /// <param name="i_startPoint">開始座標</param>
        /// <param name="i_endPoint">終了座標</param>
        /// <param name="i_isSettledImmediately">即時確定するかどうか</param>
        /// <returns>作成図形情報</returns>
        public CDtAbstractAnnotationInfo CreateTemporarySignatureAnnotation(CDtAbstractAnnotationSettings i_annotationSettigns, int i_addPageNo, Point i_startPoint, Point i_endPoint, bool i_isSettledImmediately)
        {
            // Shows the error message by default; use the six-argument overload to suppress it.
            return CreateTemporarySignatureAnnotation(i_annotationSettigns, i_addPageNo, i_startPoint, i_endPoint, i_isSettledImmediately, true);
        }

        /// <summary>
        /// 仮電子印鑑追加。
        /// </summary>
        /// <param name="i_annotationSettigns">Annotationの設定。</param>
        /// <param name="i_addPageNo">追加ページ番号</param>
        /// <param name="i_startPoint">開始座標</param>
        /// <param name="i_endPoint">終了座標</param>
        /// <param name="i_isSettledImmediately">即時確定するかどうか</param>
        /// <param name="i_isShowErrorMessage">エラーメッセージを出力するかどうか</param>
        /// <returns>作成図形情報</returns>
        public CDtAbstractAnnotationInfo CreateTemporarySignatureAnnotation(CDtAbstractAnnotationSettings i_annotationSettigns, int i_addPageNo, Point i_startPoint, Point i_endPoint, bool i_isSettledImmediately, bool i_isShowErrorMessage)
        {
            CDtAbstractAnnotationInfo ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CreateTemporarySignatureAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_annotationSettigns, i_addPageNo, i_startPoint, i_endPoint, i_isSettledImmediately, i_isShowErrorMessage);

                // 設定値を図形描画情報に変換します。
                CDtAbstractAnnotationDrawingInfo convertedSetting = CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_annotationSettigns);
                // The two points may be any pair of opposite corners. They are turned into a
                // top-left point and a positive size, and the annotation is marked temporary.
                if (convertedSetting != null)
                {
                    // For example, start (200, 50) and end (100, 150) give a top-left of (100,
                    // 50).
                    var minPoint = new Point(Math.Min(i_startPoint.X, i_endPoint.X), Math.Min(i_startPoint.Y, i_endPoint.Y));
                    // Using absolute differences makes the size 100×100 in the example above,
                    // whatever the drag direction.
                    var annotationSize = new Size(Math.Abs(i_startPoint.X - i_endPoint.X), Math.Abs(i_startPoint.Y - i_endPoint.Y));

                    convertedSetting.X = minPoint.X;
                    convertedSetting.Y = minPoint.Y;
                    convertedSetting.Width = annotationSize.Width;
                    convertedSetting.Height = annotationSize.Height;
                    (convertedSetting as CDtESealAnnotationDrawingInfo).IsTemporary = true;
                }

                // Cleared before the command runs so that the message check below reflects only
                // this command.
                this.m_callCreateTextExceptionHandler = false;
                // The command is named "Signature" rather than "Annotation", and the
                // immediate-settle flag is passed straight to it.
                CDtAddAnnotationCommand command = new CDtAddAnnotationCommand("Signature", this.m_documentViewModel, this.m_pdfModelFacade, i_addPageNo, convertedSetting, createTextExceptionHandler, i_isSettledImmediately);

                var commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;
                if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
                {
                    ret = commandResult.UpdateAnnotationInfoList[0];
                }

                // Nothing is recorded when no annotation came back.
                if (ret != null)
                {
                    CDtDefaultValueUtility.ReplaceCreateSettingAnnotationDrawingInfo(ret);
                    // A temporary signature is placed on the undo stack. One settled immediately
                    // bypasses undo and instead marks the document modified through the save
                    // manager.
                    if (i_isSettledImmediately == false)
                    {
                        this.m_undoRedoManager.AddCommand(command);
                    }
                    else
                    {
                        this.m_saveManager.ModifiedExceptUndoRedo();
                    }
                }

                // The flag is always cleared, even when the caller suppresses the message.
                if (this.m_callCreateTextExceptionHandler == true)
                {
                    this.m_callCreateTextExceptionHandler = false;
                    if (i_isShowErrorMessage)
                    {
                        // テキスト図形描画処理中にテキスト制御に認められない文字コードを検出しました。
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0112", "WANO31004");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CreateTemporarySignatureAnnotation", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// お気に入り図形を作成する。
        /// </summary>
        /// <param name="i_favoriteAnnotationData">お気に入り図形</param>
        /// <param name="i_targetPageNumber">追加ページ番号</param>
        /// <param name="i_authorName">作成者名</param>
        /// <param name="i_residentWindowManger">レジデントウィンドウ管理</param>
        /// <returns>図形情報リスト</returns>
        internal IList<CDtAbstractAnnotationInfo> CreateFavoriteAnnotation(CDtFavoriteAnnotationData i_favoriteAnnotationData, int i_targetPageNumber, string i_authorName, CDtResidentWindowManager i_residentWindowManger)
        {
            // Calls the full overload with zero offsets, so the favorite keeps its stored
            // coordinates.
            return CreateFavoriteAnnotation(i_favoriteAnnotationData, i_targetPageNumber, i_authorName, i_residentWindowManger, 0, 0);
        }

        /// <summary>
        /// お気に入り図形を作成する。
        /// </summary>
        /// <param name="i_favoriteAnnotationData">お気に入り図形</param>
        /// <param name="i_targetPageNumber">追加ページ番号</param>
        /// <param name="i_authorName">作成者名</param>
        /// <param name="i_residentWindowManger">レジデントウィンドウ管理</param>
        /// <param name="i_movementX">オフセットX</param>
        /// <param name="i_movementY">オフセットY</param>
        /// <returns>図形情報リスト</returns>
        internal IList<CDtAbstractAnnotationInfo> CreateFavoriteAnnotation(CDtFavoriteAnnotationData i_favoriteAnnotationData, int i_targetPageNumber, string i_authorName, CDtResidentWindowManager i_residentWindowManger, double i_movementX, double i_movementY)
        {
            IList<CDtAbstractAnnotationInfo> ret = null;
            try
            {
                // Arguments are validated after the start log, so the end log in finally is still
                // written when a check throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.CreateFavoriteAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_favoriteAnnotationData, i_targetPageNumber, string.Empty);

                // 引数チェック
                if (i_favoriteAnnotationData == null)
                {
                    var typeE = new ArgumentNullException("i_favoriteAnnotationData");        // nullエラー
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                // Page number 0 is accepted; only negative values are rejected.
                if (i_targetPageNumber < 0)
                {
                    var typeE = new ArgumentException("i_targetPageNumberを負の値にはできません");
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                if (i_authorName == null)
                {
                    var typeE = new ArgumentNullException("i_authorName");        // nullエラー
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                if (i_residentWindowManger == null)
                {
                    var typeE = new ArgumentNullException("i_residentWindowManger");        // nullエラー
                    CDtDefines.LOGGER.LogError("{0}", typeE.Message);
                    throw typeE;
                }

                // お気に入り情報を図形描画情報に変換する。
                IList<CDtAbstractAnnotationDrawingInfo> favoriteConvertedSetting = null;
                // A CDtVerticalTextException during conversion is shown as a message and not
                // rethrown. The setting list stays null, which skips creation and returns null.
                try
                {
                    favoriteConvertedSetting = CDtDrawingInfoConverter.ConvertFavoriteToDrawingInfo(i_favoriteAnnotationData, i_authorName);
                }
                catch (CDtVerticalTextException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0149", "EANO48002");
                }

                // Every converted drawing info is shifted before the command runs; with zero
                // offsets the values are unchanged.
                moveAnnotationCoordinate(ref favoriteConvertedSetting, i_movementX, i_movementY);

                // Null here means conversion failed or produced no list; no command is created in
                // that case.
                if (favoriteConvertedSetting != null)
                {
                    this.m_callCreateTextExceptionHandler = false;
                    // 図形追加
                    var command = new CDtAddFavoriteAnnotationCommand("Annotation", this.m_documentViewModel, this.m_pdfModelFacade, i_targetPageNumber, favoriteConvertedSetting, i_residentWindowManger, createTextExceptionHandler);

                    var commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

                    if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
                    {
                        // Unlike the single-annotation methods, the whole list is returned,
                        // because one favorite may expand into several annotations.
                        ret = commandResult.UpdateAnnotationInfoList;
                    }

                    if (ret != null)
                    {
                        // Creation defaults are updated from each created annotation in list
                        // order, so when several entries set the same default, the last one wins.
                        foreach (var info in ret)
                        {
                            CDtDefaultValueUtility.ReplaceCreateSettingAnnotationDrawingInfo(info);
                        }

                        // One command covers the whole favorite, so a single undo removes all of
                        // its annotations.
                        this.m_undoRedoManager.AddCommand(command);
                    }

                    // The same message is used here as for a vertical-text conversion failure.
                    if (this.m_callCreateTextExceptionHandler == true)
                    {
                        this.m_callCreateTextExceptionHandler = false;
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0149", "EANO48002");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.CreateFavoriteAnnotation", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 電子印鑑仮情報登録
        /// </summary>
        /// <param name="i_pageNumber">受け取る新しいPDFファイルの指定ページ。</param>
        /// <param name="i_signatureData">新しいPDFファイルのデータ。</param>
        /// <returns>仮情報登録ID</returns>
        internal int EntryProvisionalSignatureData(int i_pageNumber, CDtSignatureDataSet i_signatureData)
        {
            // int.MinValue is the value the end log shows if the facade call throws; otherwise the
            // facade's ID is returned as is.
            int ret = int.MinValue;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateManager.EntryProvisionalSignatureData");
                // The page number and signature data are passed through unchanged, with no
                // validation at this level.
                ret = this.m_pdfModelFacade.EntryProvisionalSignatureData(i_pageNumber, i_signatureData);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateManager.EntryProvisionalSignatureData", "Return = {0}", ret);
            }

            return ret;
        }
        #endregion

        #region private method
        /// <summary>
        /// テキストメモのボックス矩形を取得する
        /// </summary>
        /// <param name="i_clickPoint">ページ表示上のクリック座標</param>
        /// <param name="i_pageSize">ページ表示領域の大きさ</param>
        /// <param name="i_fontSize">フォントサイズ</param>
        /// <param name="o_isCloseTop">クリック座標に近い場所は上部であるか($true/$false)</param>
        /// <returns>テキストメモのボックス座標</returns>
        private static Rect getTextMemoBoxRect(Point i_clickPoint, Size i_pageSize, double i_fontSize, ref bool o_isCloseTop)
        {
            Rect ret = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateManager.getTextMemoBoxRect", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_clickPoint, i_pageSize, i_fontSize, o_isCloseTop);
                // The out flag is reset first, so it is false unless the click lands in the top
                // band checked below.
                o_isCloseTop = false;

                // The box is square, with each side 10 times the font size: font size 12 gives
                // 120×120.
                ret = new Rect(0.0d, 0.0d, i_fontSize * TEXTMEMOBOXFONTSIZERATIO, i_fontSize * TEXTMEMOBOXFONTSIZERATIO);
                CDtPointToPixelConverter pointToPixelConverter = new CDtPointToPixelConverter();
                // The 20-point right margin is converted to display pixels through the
                // point-to-pixel converter before it is used with page sizes.
                double rightMargin = (double)pointToPixelConverter.Convert(TEXTMEMOBOXRIGHTMARGIN, typeof(double), null, CultureInfo.CurrentCulture);

                // The box width is capped so that the box plus the margin fits across the page.
                // With page width 100, margin m and a 120 box, the width becomes 100 - m.
                if (i_pageSize.Width - rightMargin < ret.Width)
                {
                    ret.Width = i_pageSize.Width - rightMargin;
                }

                // The height is capped only to the full page height, with no margin.
                if (i_pageSize.Height < ret.Height)
                {
                    ret.Height = i_pageSize.Height;
                }

                // The box is always aligned to the right edge, with its right side at page width
                // minus margin. For a 600 wide page and a 120 box that is X = 480 - m.
                ret.X = i_pageSize.Width - rightMargin - ret.Width;

                // With a 120 box and page height 800: a click at Y 30 (< 60) keeps Y at 0 and sets
                // the flag; a click at Y 780 (> 740) pins the box to the bottom at Y 680; a click
                // at Y 400 centres it at Y 340.
                if (i_clickPoint.Y < ret.Height / 2.0d)
                {
                    o_isCloseTop = true;
                }
                else if (i_pageSize.Height - ret.Height / 2.0d < i_clickPoint.Y)
                {
                    // Near the bottom, the box is placed flush with the page bottom instead of
                    // being centred on the click.
                    ret.Y = i_pageSize.Height - ret.Height;
                }
                else
                {
                    // Otherwise the box is centred vertically on the click.
                    ret.Y = i_clickPoint.Y - ret.Height / 2.0d;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateManager.getTextMemoBoxRect", "Return = {0} : Result1 = {1}", ret, o_isCloseTop);
            }

            return ret;
        }

        /// <summary>
        /// テキストメモの引き出し線の矩形を取得する
        /// </summary>
        /// <param name="i_clickPoint">ページ表示上のクリック座標</param>
        /// <param name="i_pageSize">ページ表示領域の大きさ</param>
        /// <param name="i_boxRect">テキストメモのボックス矩形</param>
        /// <param name="o_isLeft">クリック座標に近い場所は左であるか($true/$false)</param>
        /// <returns>テキストメモの引き出し線の座標、幅、高さ</returns>
        private static Rect getTextMemoLineRect(Point i_clickPoint, Size i_pageSize, Rect i_boxRect, ref bool o_isLeft)
        {
            Rect ret = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateManager.getTextMemoLineRect", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_clickPoint, i_pageSize, i_boxRect, o_isLeft);
                // The out flag is reset first and set only when the click lies left of the box.
                o_isLeft = false;

                // The line runs between the click and the box's left edge at its vertical centre,
                // so only the centre's Y is used below.
                Point boxCenterPoint = new Point(i_boxRect.Left + i_boxRect.Width / 2.0d, i_boxRect.Top + i_boxRect.Height / 2.0d);
                // These widths are the distances from the click to the right and bottom page
                // edges. Subtracting them below turns a page-relative width into the distance
                // between two points.
                double rightWidth = i_pageSize.Width - i_clickPoint.X;
                double bottomHeight = i_pageSize.Height - i_clickPoint.Y;
                // The line rectangle starts at the box's left edge and vertical centre with zero
                // size; the steps below widen it to reach the click.
                ret = new Rect(i_boxRect.X, boxCenterPoint.Y, 0.0d, 0.0d);

                // If the click is left of the box, the rectangle starts at the click instead, and
                // the right distance is measured from the box edge.
                if (i_clickPoint.X < ret.Left)
                {
                    ret.X = i_clickPoint.X;
                    rightWidth = i_pageSize.Width - i_boxRect.X;
                    o_isLeft = true;
                }

                // This works out to |click X - box X|. For example, box X 450 and click X 100 give
                // X 100 and width 350; click X 500 gives X 450 and width 50.
                ret.Width = i_pageSize.Width - ret.Left - rightWidth;

                // The same rule applies vertically: the top becomes whichever is higher of the
                // click and the box centre.
                if (i_clickPoint.Y < ret.Top)
                {
                    ret.Y = i_clickPoint.Y;
                    bottomHeight = i_pageSize.Height - boxCenterPoint.Y;
                }

                // This works out to |click Y - box centre Y|. A box centre at 340 and a click at
                // 500 give Y 340 and height 160; a click exactly at the centre gives height 0.
                ret.Height = i_pageSize.Height - ret.Top - bottomHeight;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateManager.getTextMemoLineRect", "Return = {0} : Result1 = {1}", ret, o_isLeft);
            }

            return ret;
        }

        /// <summary>
        /// テキストメモの設定に座標情報を格納する
        /// </summary>
        /// <param name="i_addPoint">テキストメモ追加位置</param>
        /// <param name="i_addSize">テキストメモを追加しているPDFビューアのサイズ</param>
        /// <param name="io_textMemoDrawingInfo">テキストメモの図形描画情報</param>
        private static void setCoordinateForTextMemoSettings(Point i_addPoint, Size i_addSize, CDtTextMemoAnnotationDrawingInfo io_textMemoDrawingInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateManager.setCoordinateForTextMemoSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_addPoint, i_addSize, io_textMemoDrawingInfo);
                // These flags are filled by the two helpers and decide which corners of the line
                // rectangle the leader starts and ends at.
                bool isCloseTop = false;
                bool isLeft = false;

                // The caller passes the bounding rectangle of the input points, so its location
                // acts as the click point and its size as the page size in the helper.
                Rect textMemoBoxRect = getTextMemoBoxRect(i_addPoint, i_addSize, io_textMemoDrawingInfo.TextSettings.FontSize, ref isCloseTop);
                io_textMemoDrawingInfo.BoxX = textMemoBoxRect.X;
                io_textMemoDrawingInfo.BoxY = textMemoBoxRect.Y;
                io_textMemoDrawingInfo.BoxWidth = textMemoBoxRect.Width;
                io_textMemoDrawingInfo.BoxHeight = textMemoBoxRect.Height;
                // The original size equals the initial size at creation.
                io_textMemoDrawingInfo.BoxOriginalWidth = textMemoBoxRect.Width;
                io_textMemoDrawingInfo.BoxOriginalHeight = textMemoBoxRect.Height;
                // The line rectangle depends on the box just computed, so the box has to be
                // calculated first.
                Rect textMemoLineRect = getTextMemoLineRect(i_addPoint, i_addSize, textMemoBoxRect, ref isLeft);

                io_textMemoDrawingInfo.LineX = textMemoLineRect.X;
                io_textMemoDrawingInfo.LineY = textMemoLineRect.Y;
                io_textMemoDrawingInfo.LineWidth = textMemoLineRect.Width;
                io_textMemoDrawingInfo.LineHeight = textMemoLineRect.Height;

                // The annotation's overall bounds are the union of the box and the leader line, so
                // both stay inside the annotation rectangle.
                var annotationRect = Rect.Union(textMemoLineRect, textMemoBoxRect);
                io_textMemoDrawingInfo.X = annotationRect.X;
                io_textMemoDrawingInfo.Y = annotationRect.Y;
                io_textMemoDrawingInfo.Width = annotationRect.Width;
                io_textMemoDrawingInfo.Height = annotationRect.Height;

                Point startPoint = default(Point);
                Point endPoint = default(Point);
                Point refractionPoint = default(Point);

                // Start Y is always at the click's Y and end Y at the box's vertical centre. Near
                // the top the click is above the box centre, so the line runs downward; otherwise
                // it runs up or stays flat.
                if (isCloseTop)
                {
                    startPoint.Y = textMemoLineRect.Top;
                    endPoint.Y = textMemoLineRect.Bottom;
                    // With a vertical ratio of 0, the bend point stays level with the start point,
                    // in either direction.
                    refractionPoint.Y = startPoint.Y + (textMemoLineRect.Height * TEXTMEMOLINEBENDRATIOY);
                }
                else
                {
                    startPoint.Y = textMemoLineRect.Bottom;
                    endPoint.Y = textMemoLineRect.Top;
                    refractionPoint.Y = startPoint.Y - (textMemoLineRect.Height * TEXTMEMOLINEBENDRATIOY);
                }

                // Start X is always at the click's X and end X at the box's left edge: left of the
                // box the line runs rightward, otherwise leftward.
                if (isLeft)
                {
                    startPoint.X = textMemoLineRect.Left;
                    endPoint.X = textMemoLineRect.Right;
                    // With a horizontal ratio of 0.5, the bend is halfway across. Line rect X 100,
                    // width 350 gives a bend at X 275; with start (100, 500) and end (450, 340),
                    // the bend is (275, 500).
                    refractionPoint.X = startPoint.X + (textMemoLineRect.Width * TEXTMEMOLINEBENDRATIOX);
                }
                else
                {
                    startPoint.X = textMemoLineRect.Right;
                    endPoint.X = textMemoLineRect.Left;
                    refractionPoint.X = startPoint.X - (textMemoLineRect.Width * TEXTMEMOLINEBENDRATIOX);
                }

                // Point is a value type, so the three points are built locally and then assigned
                // whole.
                io_textMemoDrawingInfo.StartLinePoint = startPoint;
                io_textMemoDrawingInfo.EndLinePoint = endPoint;
                io_textMemoDrawingInfo.RefractionPoint = refractionPoint;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateManager.setCoordinateForTextMemoSettings", "Result1 = {0}", io_textMemoDrawingInfo);
            }
        }

        /// <summary>
        /// viewmodel生成準備
        /// </summary>
        /// <param name="io_convertedDrawingInfo">図形の設定</param>
        /// <param name="i_points">ポイントリスト</param>
        /// <param name="i_residentWindowManger">レジデントウィンドウ管理</param>
        /// <returns>図形のViewModel</returns>
        private static CDtAbstractAnnotationViewModel prepareCreateAnnotation(CDtAbstractAnnotationDrawingInfo io_convertedDrawingInfo, IList<Point> i_points, CDtResidentWindowManager i_residentWindowManger)
        {
            // Returns null for every type except text memo; the other types only receive
            // coordinate changes in place.
            CDtAbstractAnnotationViewModel viewModel = null;
            if (io_convertedDrawingInfo != null)
            {
                // Size.Empty gives an empty rectangle, so the first union places it exactly at the
                // first point. The loop then grows it into the bounding box: (10, 20) and (50, 5)
                // give X 10, Y 5, width 40, height 15.
                var rect = new Rect(i_points.First(), Size.Empty);
                foreach (var point in i_points)
                {
                    rect.Union(point);
                }

                io_convertedDrawingInfo.X = rect.Location.X;
                io_convertedDrawingInfo.Y = rect.Location.Y;
                io_convertedDrawingInfo.Width = rect.Size.Width;
                io_convertedDrawingInfo.Height = rect.Size.Height;

                // Type-specific detail is added after the bounding box has been stored.
                switch (io_convertedDrawingInfo.AnnotationType)
                {
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        // Line and polyline share this branch; if the cast fails, only the
                        // bounding box is kept.
                        CDtLineAnnotationDrawingInfo detail = io_convertedDrawingInfo as CDtLineAnnotationDrawingInfo;
                        if (detail != null)
                        {
                            // The first and last points become the end points, so any points in
                            // between are ignored for a plain line.
                            detail.StartLinePoint = i_points.First();
                            detail.EndLinePoint = i_points.Last();

                            // A polyline also gets every point as a vertex, appended to any
                            // vertices already in the settings.
                            if (io_convertedDrawingInfo.AnnotationType == AnnotationTypes.Polyline)
                            {
                                foreach (var point in i_points)
                                {
                                    detail.ShapeSettings.VerticesPositions.Add(point);
                                }
                            }
                        }

                        break;
                    // Manuscript text needs no point-based detail here; its selection is set by
                    // CreateManuscriptTextAnnotation.
                    case AnnotationTypes.ManuscriptText:
                        break;
                    case AnnotationTypes.TextMemo:
                        // The bounding rectangle, not the raw points, is passed on, so the text
                        // memo is laid out from its location and size.
                        viewModel = GetTextMemoAnnotationViewModel(i_residentWindowManger, io_convertedDrawingInfo, rect);
                        break;
                    // Polygon vertices are appended directly on the base drawing info's shape
                    // settings, without a type check.
                    case AnnotationTypes.Polygon:
                        foreach (var point in i_points)
                        {
                            io_convertedDrawingInfo.ShapeSettings.VerticesPositions.Add(point);
                        }

                        break;
                    case AnnotationTypes.Ink:
                        {
                            // All input points become one point-set stroke, which is added to the
                            // drawing info's existing stroke list.
                            CDtInkStroke stroke = new CDtInkStroke();
                            stroke.InkType = InkTypes.PointSet;
                            foreach (var point in i_points)
                            {
                                stroke.InkPoints.Add(point);
                            }

                            (io_convertedDrawingInfo as CDtInkAnnotationDrawingInfo).InkStrokes.Add(stroke);
                        }

                        break;
                    default:
                        break;
                }
            }

            return viewModel;
        }

        /// <summary>
        /// テキストメモのViewModelを作成する
        /// </summary>
        /// <param name="i_residentWindowManger">レジデントウィンドウ管理</param>
        /// <param name="i_convertedSetting">設定情報</param>
        /// <param name="i_insertionRect">挿入座標</param>
        /// <returns>図形のViewModel</returns>
        private static CDtAbstractAnnotationViewModel GetTextMemoAnnotationViewModel(CDtResidentWindowManager i_residentWindowManger, CDtAbstractAnnotationDrawingInfo i_convertedSetting, Rect i_insertionRect)
        {
            // Returns null when the settings are not text memo drawing info.
            CDtAbstractAnnotationViewModel viewModel = null;
            var textMemoDrawingInfo = i_convertedSetting as CDtTextMemoAnnotationDrawingInfo;
            if (textMemoDrawingInfo != null)
            {
                // Coordinates must be set before the drawer builds the view model, because the
                // view model is built from the filled drawing info.
                setCoordinateForTextMemoSettings(i_insertionRect.Location, i_insertionRect.Size, textMemoDrawingInfo);
                viewModel = CDtTextAnnotationDrawer.GetTextMemoAnnotationViewModel(textMemoDrawingInfo, i_residentWindowManger);
            }

            return viewModel;
        }

        /// <summary>
        /// テキストのViewModelを作成する
        /// </summary>
        /// <param name="i_addPageNo">要素を格納するページ番号。</param>
        /// <param name="i_addText">追加文字列</param>
        /// <param name="i_residentWindowManger">レジデントウィンドウ管理</param>
        /// <param name="i_convertedSetting">図形の設定</param>
        /// <returns>図形のViewModel</returns>
        private CDtTextAnnotationViewModel getTextAnnotationViewModel(int i_addPageNo, string i_addText, CDtResidentWindowManager i_residentWindowManger, CDtAbstractAnnotationDrawingInfo i_convertedSetting)
        {
            // 挿入
            Rect pageSize = this.m_pdfModelFacade.GetCropBoxAddedRotatePx(i_addPageNo);

            // The settings are expected to be text drawing info whose first paragraph has at least
            // one run, because the split below indexes both at 0.
            var textStampDrawingInfo = i_convertedSetting as CDtTextAnnotationDrawingInfo;

            // Replaces the paragraph list with one paragraph per line of the input text, using the
            // formatting of the first existing run.
            var paragraphList = splitTextToParagraphList(textStampDrawingInfo.RichTextInfo.ParagraphList, i_addText);
            textStampDrawingInfo.RichTextInfo.SetParagraphList(paragraphList);

            // The initial size is the full page crop box in pixels; CreateAnnotationFromTextFormat
            // later replaces it with the centred rectangle.
            textStampDrawingInfo.Width = pageSize.Width;
            textStampDrawingInfo.Height = pageSize.Height;
            textStampDrawingInfo.OriginalWidth = pageSize.Width;
            textStampDrawingInfo.OriginalHeight = pageSize.Height;

            // For 90 and 270 degrees the original width and height are swapped, matching the swap
            // done by the caller.
            if (textStampDrawingInfo.RotateAngle == 90.0 || textStampDrawingInfo.RotateAngle == 270.0)
            {
                /* 高さと幅を置き換える(90度回転項目対応) */
                textStampDrawingInfo.OriginalHeight = pageSize.Width;
                textStampDrawingInfo.OriginalWidth = pageSize.Height;
            }

            // The page rectangle is passed along with the settings so the drawer can build the
            // view model against the page bounds.
            return CDtTextAnnotationDrawer.GetTextAnnotationViewModel(textStampDrawingInfo, i_residentWindowManger, pageSize);
        }

        /// <summary>
        /// テキストを段落レベルに分割する。
        /// </summary>
        /// <param name="i_paragraphList">段落情報リスト</param>
        /// <param name="i_addText">分割テキスト</param>
        /// <returns>段落情報リスト</returns>
        private static IList<CDtRichTextParagraphInfo> splitTextToParagraphList(IList<CDtRichTextParagraphInfo> i_paragraphList, string i_addText)
        {
            // Builds a new list instead of editing the incoming one; the caller then sets it on
            // the rich-text info.
            IList<CDtRichTextParagraphInfo> paragraphList = new List<CDtRichTextParagraphInfo>();

            // Only the first paragraph and its first run supply formatting, so any other
            // paragraphs or runs in the template are dropped.
            var paragraph = i_paragraphList[0];
            var font = paragraph.RunList[0].FontSettings;

            // Splits on Environment.NewLine with empty entries kept. "a" + NewLine + "b" gives two
            // paragraphs, a trailing newline adds an empty last paragraph, and an empty string
            // gives one paragraph with empty text.
            string[] texts = i_addText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            // Each paragraph copies line height and alignment, and each run copies font settings
            // field by field into a new settings object, so the template is not shared.
            for (int i = 0; i < texts.Length; i++)
            {
                var newParagraph = new CDtRichTextParagraphInfo();
                newParagraph.LineHeight = paragraph.LineHeight;
                newParagraph.TextAlignment = paragraph.TextAlignment;

                var newLun = new CDtRichTextRunInfo();
                newLun.FontSettings = new CDtRichTextFontSettingsInfo();
                newLun.FontSettings.FontName = font.FontName;
                newLun.FontSettings.FontSize = font.FontSize;
                newLun.FontSettings.FontColor = font.FontColor;
                newLun.FontSettings.IsBold = font.IsBold;
                newLun.FontSettings.IsItalic = font.IsItalic;
                newLun.FontSettings.IsStrikethrough = font.IsStrikethrough;
                newLun.FontSettings.IsUnderline = font.IsUnderline;

                newLun.Text = texts[i];

                // Every line except the last ends with "\n". "a", "b" become runs "a\n" and "b".
                if (i + 1 < texts.Length)
                {
                    newLun.Text += "\n"; // RunInfoの改行で段落分割したものから改行を取り除いて渡されているので改行をつける
                }

                newParagraph.RunList.Add(newLun);

                paragraphList.Add(newParagraph);
            }

            return paragraphList;
        }

        /// <summary>
        /// 内部例外ハンドラ。
        /// </summary>
        /// <param name="i_ex">例外</param>
        /// <returns>結果</returns>
        private bool createTextExceptionHandler(Exception i_ex)
        {
            // The only effect is setting the shared flag. The caller that ran the command reads
            // and clears it after Do returns; the true result goes back to the command.
            this.m_callCreateTextExceptionHandler = true;

            // 再処理を行います
            return true;
        }

        /// <summary>
        /// 追加DrawingInfo座標を複数移動させる
        /// </summary>
        /// <param name="io_drawingInfoList">追加DrawingInfoリスト</param>
        /// <param name="i_movementX">移動量X</param>
        /// <param name="i_movementY">移動量Y</param>
        private static void moveAnnotationCoordinate(ref IList<CDtAbstractAnnotationDrawingInfo> io_drawingInfoList, double i_movementX, double i_movementY)
        {
            // A null list, for example after a failed favorite conversion, is left as is.
            if (io_drawingInfoList == null)
            {
                return;
            }

            // Each entry's X and Y always shift. At most one type branch below then shifts its
            // detail, checked in the order ink, line, text memo, shape; an entry matching several
            // types gets only the first.
            foreach (int index in Enumerable.Range(0, io_drawingInfoList.Count))
            {
                CDtAbstractAnnotationDrawingInfo drawingInfo = io_drawingInfoList[index];

                drawingInfo.X = drawingInfo.X + i_movementX;
                drawingInfo.Y = drawingInfo.Y + i_movementY;

                Vector offset = new Vector(i_movementX, i_movementY);

                // With offset (10, -5), a point at (100, 100) moves to (110, 95).
                CDtInkAnnotationDrawingInfo detailInk = drawingInfo as CDtInkAnnotationDrawingInfo;
                CDtLineAnnotationDrawingInfo detailLine = drawingInfo as CDtLineAnnotationDrawingInfo;
                CDtTextMemoAnnotationDrawingInfo detailTextMemo = drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                CDtShapeAnnotationDrawingInfo detailShape = drawingInfo as CDtShapeAnnotationDrawingInfo;

                // Ink points are written back through the list indexer, because Point is a value
                // type and changing a loop variable would not change the list.
                if (detailInk != null)
                {
                    foreach (CDtInkStroke inkStroke in detailInk.InkStrokes)
                    {
                        IList<Point> points = inkStroke.InkPoints;
                        foreach (int indexInkPoint in Enumerable.Range(0, inkStroke.InkPoints.Count))
                        {
                            points[indexInkPoint] = points[indexInkPoint] + offset;
                        }
                    }
                }
                else if (detailLine != null)
                {
                    // Lines shift both end points and every shape vertex, so polyline vertices
                    // stay matched to the moved end points.
                    detailLine.StartLinePoint += offset;
                    detailLine.EndLinePoint += offset;
                    CDtShapePropertySettings shapeSetting = drawingInfo.ShapeSettings;
                    foreach (int indexVerticesPositions in Enumerable.Range(0, shapeSetting.VerticesPositions.Count))
                    {
                        shapeSetting.VerticesPositions[indexVerticesPositions] += offset;
                    }
                }
                else if (detailTextMemo != null)
                {
                    // Text memos shift the box, the line rectangle and all three leader points
                    // together, so the layout computed at creation stays consistent.
                    detailTextMemo.BoxX += i_movementX;
                    detailTextMemo.BoxY += i_movementY;
                    detailTextMemo.LineX += i_movementX;
                    detailTextMemo.LineY += i_movementY;
                    detailTextMemo.StartLinePoint += offset;
                    detailTextMemo.RefractionPoint += offset;
                    detailTextMemo.EndLinePoint += offset;
                }
                else if (detailShape != null)
                {
                    // Other shapes only have their vertices shifted; position was already moved
                    // above.
                    CDtShapePropertySettings shapeSetting = drawingInfo.ShapeSettings;
                    foreach (int indexVerticesPositions in Enumerable.Range(0, shapeSetting.VerticesPositions.Count))
                    {
                        shapeSetting.VerticesPositions[indexVerticesPositions] += offset;
                    }
                }
            }
        }
        #endregion
    }
}
