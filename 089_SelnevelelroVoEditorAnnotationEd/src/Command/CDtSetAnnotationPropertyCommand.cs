/*
 * Applies one property change to a list of annotations on one page, writes the result into the PDF
 * model through the facade, and lets the facade's history undo and redo it. For each annotation,
 * DoAction takes its drawing info and lets updateAnnotationPropertyData write the new value into
 * it and map the UI property kind to an AnnotationPropertyType. adjustSetProperty then clamps and
 * fits the drawing info to the page, and the drawing info is converted to PDF annotation info:
 * text kinds through a view model, all others through the info converter. The collected infos go
 * to the facade in one call, either SetTextEditData or SetPropertyData, and the undo information
 * it returns becomes the command result. DoAction's finally block drops the new value, the target
 * list and both collaborators, so they live only until the first DoAction. undo and redo use only
 * the facade, the mode key and TargetPageNumber.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
    using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using Selnevel.elroVo.Editor.Integrate.Editor.Command;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// プロパティ変更コマンドの実装です。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtSetAnnotationPropertyCommand : CDtAnnotationUndoRedoCommand
    {
        #region Member Variables

        /// <summary>
        /// ログ出力時に使用するクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSetAnnotationPropertyCommand";

        /// <summary>
        /// 新しい設定データです。
        /// </summary>
        private object m_setProperty;

        /// <summary>
        /// アノテーション設定プロパティ種別です。
        /// </summary>
        private DtAnnotationPropertyTypes m_propertyType;

        /// <summary>
        /// コマンド対象のアノテーションのリストです。
        /// </summary>
        private IList<CDtAbstractAnnotationViewModel> m_annotationVMList;

        /// <summary>
        /// 縦書き編集例外発生時に通知する、親プロセスハンドラです。
        /// </summary>
        private TellCreateTextExceptionHandler m_editTextExceptionParentHandler;

        /// <summary>
        /// 常駐ウィンドウマネージャです。
        /// </summary>
        private CDtResidentWindowManager m_residentWindowManager;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// 引数なしのコンストラクタは使用禁止です。
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "i_modeKey", Justification = "Not used because there is no need to batch process in this logic.")]
        private CDtSetAnnotationPropertyCommand()
            : this(string.Empty, null, null, -1, null, DtAnnotationPropertyTypes.None, null, null, null) 
        {
        }

        /// <summary>
        /// プロパティ変更コマンドを初期化して返します。
        /// </summary>
        /// <param name="i_modeKey">
        /// 現在編集中のモード｡(手書き消去モードではないモードキーのいずれか)
        /// </param>
        /// <param name="i_documentViewModel">
        /// ドキュメントビューモデル。
        /// </param>
        /// <param name="i_pdfModelFacade">
        /// ファサードのインスタンス
        /// </param>
        /// <param name="i_pageNumber">
        /// 操作を行ったページ番号
        /// </param>
        /// <param name="i_setProperty">
        /// 新しい設定データプロパティ。
        /// </param>
        /// <param name="i_propertyType">
        /// アノテーション設定プロパティ種別。
        /// </param>
        /// <param name="i_annotationVMList">
        /// コマンド対象のアノテーションのリスト。
        /// </param>
        /// <param name="i_residentWindowManager">
        /// 常駐ウィンドウマネージャ。
        /// </param>
        /// <param name="i_editTextExceptionHandler">
        /// 縦書き編集例外発生時に通知する、親プロセスハンドラ。
        /// </param>
        [System.CLSCompliant(false)]
        internal CDtSetAnnotationPropertyCommand(String i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, object i_setProperty, DtAnnotationPropertyTypes i_propertyType, IList<CDtAbstractAnnotationViewModel> i_annotationVMList, CDtResidentWindowManager i_residentWindowManager, TellCreateTextExceptionHandler i_editTextExceptionHandler)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Each of the four reference arguments is checked and logged before
            // ArgumentNullException is thrown. The property kind is an enum and is not checked
            // here; an unexpected kind falls into the default branches further down.
            if (null == i_setProperty)
            {
                // The logged argument array holds the rejected value, which is null on this path,
                // so the log records which argument failed only through the message text.
                CDtDefines.LOGGER. LogError("i_setPropertyにnullは渡せません", new object[] { i_setProperty });
                throw new ArgumentNullException("i_setProperty");
            }

            if (null == i_annotationVMList)
            {
                CDtDefines.LOGGER.LogError("i_annotationVMListにnullは渡せません", new object[] { i_annotationVMList });
                throw new ArgumentNullException("i_annotationVMList");
            }

            if (null == i_residentWindowManager)
            {
                CDtDefines.LOGGER.LogError("i_residentWindowManagerにnullは渡せません", new object[] { i_residentWindowManager });
                throw new ArgumentNullException("i_residentWindowManager");
            }

            if (null == i_editTextExceptionHandler)
            {
                CDtDefines.LOGGER.LogError("i_editTextExceptionHandlerにnullは渡せません", new object[] { i_editTextExceptionHandler });
                throw new ArgumentNullException("i_editTextExceptionHandler");
            }

            this.m_setProperty = i_setProperty;
            this.m_propertyType = i_propertyType;
            // The constructor copies the caller's list into a new List. Later changes to the
            // caller's list do not change the targets, and the Clear in DoAction's finally block
            // empties only this private copy.
            this.m_annotationVMList = new List<CDtAbstractAnnotationViewModel>(i_annotationVMList);
            // The handler is kept for two uses: the catch in DoAction calls it directly, and it is
            // passed on to the facade's set calls.
            this.m_editTextExceptionParentHandler = i_editTextExceptionHandler;
            // The manager is needed only to build view models for text annotations in
            // convertTextDrawingInfoToPDFAnnotationInfo.
            this.m_residentWindowManager = i_residentWindowManager;
        }

        #endregion // Constructor and Destructor

        #region Method

        /// <summary>
        /// アノテーションプロパティが変更するアクションを行います。
        /// </summary>
        /// <param name="i_parameter"> 
        /// コマンドのパラメーター 
        /// </param>
        /// <returns>
        /// コマンドの結果を格納したクラスのインスタンス
        /// </returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            // The result stays null if anything throws before it is built. The finally block then
            // logs a null return, and the exception goes to the caller.
            CDtAnnotationUndoRedoCommandResult result = null;

            // The outer try has no catch. Any exception other than CDtVerticalTextException, for
            // example the InvalidOperationException from adjustSetProperty or an invalid cast of
            // the new value, leaves DoAction after cleanup and logging.
            try
            {
                // The start and end log entries frame the whole action, so the end entry also
                // shows the result of failed runs.
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtSetAnnotationPropertyCommand.DoAction", "Argument1 = {0}", i_parameter);

                //  例外発生判定フラグ
                bool cannotCreateTextExceptionFlag = false;

                //  Undoするための情報リストです。
                IList<CDtAbstractAnnotationInfo> undoInformationList = null;

                //  ページの範囲情報を取得する
                Rect pageRect = PdfModelFacade.GetUIPageRect(TargetPageNumber);

                //  このコマンドにて変更するプロパティタイプ。
                AnnotationPropertyType convertedPropertyType = default(AnnotationPropertyType);

                // This list can be shorter than m_annotationVMList: annotations without drawing
                // info and text conversions that return null are left out, so its indices do not
                // match the view model list.
                List<CDtAbstractAnnotationInfo> annotationInfoList = new List<CDtAbstractAnnotationInfo>();

                // This inner try catches only the vertical-text exception. When it is thrown, the
                // annotations after the failing one are not processed.
                try
                {
                    // convertedPropertyType is overwritten for every annotation that has drawing
                    // info, so SetPropertyData later gets the value from the last one. Example:
                    // DateData on two stamps, where only the first stamp's date text changes,
                    // gives DateDetailSettingsAndText and then DateDetailSettings, and the second
                    // value is the one passed on.
                    foreach (var annotation in this.m_annotationVMList)
                    {
                        // アノテーション描画情報を情報ファサードの設定情報に変更して反映
                        // 情報 : アノテーションのIDは含まず
                        CDtAbstractAnnotationDrawingInfo drawingInfo = annotation.GetAnnotationDrawingInfo ();

                        // アノテーションの更新が可能なプロパティのみアノテーションの更新を行う。
                        // アノテーション情報が取得できない場合は、プロパティの更新を行わない。
                        if (null != drawingInfo)
                        {
                            //  プロパティがコマンド（アンドゥ・リドゥ等）対象のプロパティになるように変更内容を更新する。
                            convertedPropertyType = updateAnnotationPropertyData(this.m_setProperty, this.m_propertyType, drawingInfo);

                            //  アノテーションの追加や、Move 及び各プロパティ設定 前に呼び出して値を調整する
                            adjustSetProperty(convertedPropertyType, pageRect, drawingInfo);

                            // annotationInfo is reset for each annotation, so a null result from a
                            // conversion cannot reuse the previous annotation's info.
                            CDtAbstractAnnotationInfo annotationInfo = null;

                            //  アノテーションの種類による分岐
                            switch (annotation.AnnotationType)
                            {
                                // These five kinds match the non-default cases of
                                // convertTextDrawingInfoToPDFAnnotationInfo: Text, the TextBox and
                                // sticky-note group, and TextMemo.
                                case AnnotationTypes.Text:
                                case AnnotationTypes.TextBox:
                                case AnnotationTypes.TextMemo:
                                case AnnotationTypes.StickyNoteM:
                                case AnnotationTypes.StickyNoteL:
                                    // Text types go through a view model to get the rendered text
                                    // size. The result is null when no view model or rich text
                                    // data is built, and that null is not added to the list.
                                    annotationInfo = convertTextDrawingInfoToPDFAnnotationInfo(
                                                    drawingInfo, this.m_residentWindowManager, pageRect);
                                    break;
                                // All other annotation kinds are converted straight from the
                                // drawing info, without a view model or the page rectangle.
                                default:
                                    annotationInfo =
                                        CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(drawingInfo);
                                    break;
                            }
                            // A null conversion is skipped rather than stored, so the later code
                            // that looks at annotationInfoList[0] only sees converted entries.
                            if (null != annotationInfo)
                            {
                                annotationInfoList.Add(annotationInfo);
                            }
                        }
                    }
                }
                catch (CDtVerticalTextException exception)
                {
                    // The flag stops the whole write. Entries already gathered are thrown away,
                    // undoInformationList stays null, and a result is still built from that null
                    // list.
                    cannotCreateTextExceptionFlag = true;

                    //  縦書き文章が編集不可な場合、
                    //  親プロセスへ例外発生を通知する
                    if (null != this.m_editTextExceptionParentHandler)
                    {
                        // The exception is passed to the parent handler and not rethrown, so
                        // DoAction returns normally in this case.
                        this.m_editTextExceptionParentHandler(exception);
                    }
                }

                // Runs only with at least one converted annotation. Only the first annotation's
                // type picks the path for the whole list.
                if (!cannotCreateTextExceptionFlag && 0 < annotationInfoList.Count)
                {
                    // textEditDate records whether SetTextEditData ran, so that SetPropertyData is
                    // not called for the same change as well.
                    bool textEditDate = false;

                    // Plain Text is not part of this check. A line change on a TextBox list goes
                    // to SetTextEditData, while the same change on a Text annotation goes to
                    // SetPropertyData with LineWidth or LineStyle.
                    if (annotationInfoList[0].AppAnnotationType == AnnotationTypes.TextBox ||
                        annotationInfoList[0].AppAnnotationType == AnnotationTypes.TextMemo ||
                        annotationInfoList[0].AppAnnotationType == AnnotationTypes.StickyNoteM ||
                        annotationInfoList[0].AppAnnotationType == AnnotationTypes.StickyNoteL)
                    {
                        // The check compares the original UI property kind, not the converted one.
                        // Only line thickness and line type take the text-edit path; for example,
                        // FillColor on a TextBox still goes to SetPropertyData.
                        if (this.m_propertyType
                            == DtAnnotationPropertyTypes.LineThickness
                            || this.m_propertyType
                            == DtAnnotationPropertyTypes.LineType)
                        {
                            // アノテーションIDのリストを取得する
                            IList<uint> annotationIDList =
                                annotationInfoList.Select(a => a.AnnotationID).ToList();

                            // Only the first entry is logged on this path. The SetPropertyData
                            // path below logs the whole list.
                            CDtDefines.LOGGER.LogInformation("[CDtSetAnnotationPropertyCommand.DoAction]Set Text Edit Data Infomation :{0}", annotationInfoList[0]);

                            //  アノテーションに対してプロパティを設定しドキュメントを変更する
                            undoInformationList = this.PdfModelFacade.SetTextEditData(this.TargetPageNumber,
                                annotationIDList, annotationInfoList, this.m_editTextExceptionParentHandler);

                            // Setting the flag here, after the facade call returns, means that an
                            // exception thrown by SetTextEditData does not lead to a
                            // SetPropertyData call.
                            textEditDate = true;
                        }
                    }

                    // The fallback covers every other kind and property. It also covers text-box
                    // kinds when the property is not a line property.
                    if (!textEditDate)
                    {
                        // The list is formatted with the current culture only for the log message;
                        // the data passed to the facade is not affected.
                        CDtDefines.LOGGER.LogInformation("[CDtSetAnnotationPropertyCommand.DoAction]Set Property Data Infomation :{0}", CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "annotationInfoList", annotationInfoList));

                        //  アノテーションに対してプロパティを設定しドキュメントを変更する
                        undoInformationList = this.PdfModelFacade.SetPropertyData(this.TargetPageNumber,
                            convertedPropertyType, annotationInfoList, this.m_editTextExceptionParentHandler);
                    }
                }

                //  Undo時に必要な情報を含むコマンド実行後の情報。
                //  UIへの反映にも利用。
                result = new CDtAnnotationUndoRedoCommandResult(
                    this.ModeKey, this.TargetPageNumber, undoInformationList);
            }
            finally
            {
                // Clearing these references in finally happens on success and on failure alike. A
                // second DoAction on the same instance finds the new value and the list already
                // gone.
                this.m_setProperty = null;
                // The guard is there because the field is null once an earlier DoAction has
                // finished.
                if (null != this.m_annotationVMList)
                {
                    // Clear empties the copy made in the constructor. The list the caller passed
                    // in keeps its items.
                    this.m_annotationVMList.Clear();
                    this.m_annotationVMList = null;
                }
                // The handler and the manager are dropped here too; the facade does not need them
                // in undo or redo.
                this.m_editTextExceptionParentHandler = null;
                this.m_residentWindowManager = null;

                // result is null here when an exception is on its way out, so the end log shows a
                // null return for failed runs.
                CDtDefines.LOGGER.LogFunctionEnd("CDtSetAnnotationPropertyCommand.DoAction", "Return = {0}", result);
            }

            // The result carries the mode key, the page and the undo information. Unlike undo and
            // redo, it has no list of updated IDs.
            return result;
        }

        /// <summary>
        /// 一つ前の処理を元に戻します。
        /// </summary>
        /// <returns>
        /// コマンドの結果を格納したクラスのインスタンス
        /// </returns>
        protected override CDtUndoRedoEditResult undo()
        {
            // undo does not use any field that DoAction clears, so it works after DoAction has
            // finished.
            CDtAnnotationUndoRedoCommandResult result = null;

            try
            {
                // The local start and end log calls frame the facade call, so a failing Undo still
                // leaves an end entry.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationPropertyCommand.undo", null);

                //  Undoし、アンドゥで元に戻ったアノテーション情報のリストと、
                //  変更情報が含まれるアノテーションIDのリストが含まれる戻りクラスを取得し、
                //  ドキュメントViewModelに通知可能な戻りクラスに入れ直して返却する。
                IList<CDtAbstractAnnotationInfo> undoInformationList = null;
                // The facade fills undoInformationList through the out argument.
                // GetAnnotationIDList on its return value picks the changed annotation IDs for
                // this command's page only.
                IList<uint> updatedIdList =
                    PdfModelFacade.Undo(true, out undoInformationList).GetAnnotationIDList(TargetPageNumber);

                // Both the restored infos and the changed IDs are passed on, so the document view
                // model can update exactly those annotations.
                result = new CDtAnnotationUndoRedoCommandResult(
                    this.ModeKey, this.TargetPageNumber, undoInformationList, updatedIdList);
            }
            finally 
            {
                // result is null here if the facade call threw; the exception still reaches the
                // caller after logging.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.undo", "Return = {0}", result);
            }

            // The returned object has the same shape as the one redo returns, so callers handle
            // both alike.
            return result;
        }

        /// <summary>
        /// Undoした処理を元に戻します
        /// </summary>
        /// <returns>
        /// コマンドの結果を格納したクラスのインスタンス
        /// </returns>
        protected override CDtUndoRedoEditResult redo()
        {
            // redo mirrors undo but calls the facade's Redo; it also reads no field that DoAction
            // clears.
            CDtAnnotationUndoRedoCommandResult result = null;

            try
            {
                // The start log is matched by the end log in finally, whatever happens in between.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSetAnnotationPropertyCommand.redo", null);

                //  Redoし、リドゥで元に戻ったアノテーション情報のリストと、
                //  変更情報が含まれるアノテーションIDのリストが含まれる戻りクラスを取得し、
                //  ドキュメントViewModelに通知可能な戻りクラスに入れ直して返却する。
                IList<CDtAbstractAnnotationInfo> redoInformationList = null;
                // The redo information comes back through the out argument, and the changed IDs
                // are filtered to TargetPageNumber in the same way as in undo.
                IList<uint> updatedIdList =
                    this.PdfModelFacade.Redo(true, out redoInformationList).GetAnnotationIDList(this.TargetPageNumber);

                // The result is the same kind as in undo, carrying both the reapplied infos and
                // the changed IDs.
                result = new CDtAnnotationUndoRedoCommandResult(
                    this.ModeKey, this.TargetPageNumber, redoInformationList, updatedIdList);
            }
            finally 
            {
                // The end log runs even when Redo throws, and then shows a null result.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.redo", "Return = {0}", result);
            }

            // The return is typed as the base result class, but the instance is always the
            // annotation-specific result.
            return result;
        }

        #region private Methods

        /// <summary>
        /// 指定したプロパティの値を画面上の座標値からPDF座標値に調整して更新する。
        /// </summary>
        /// <param name="i_propertyType">
        /// アノテーションプロパティタイプ
        /// </param>
        /// <param name="i_pxPageRect">
        /// 変換対象のページ画像のレンダリングサイズ
        /// </param>
        /// <param name="io_drawingInfo">
        /// 指定したプロパティを調整し更新する対象のアノテーション情報
        /// </param>
        private static void adjustSetProperty(AnnotationPropertyType i_propertyType, Rect i_pxPageRect,
                                              CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // DoAction calls this right after updateAnnotationPropertyData, so the adjustments
            // below see the new value. The order is: clamp to screen minimums, replace
            // inconsistent settings, then the geometry work chosen by property type.
            try
            {
                // All three inputs are logged before any change; the finally block logs the
                // drawing info after the change.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtSetAnnotationPropertyCommand.adjustSetProperty", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_propertyType, i_pxPageRect, io_drawingInfo);

                //  最低値等の画面制約を満たすように値を調整する
                CDtAdjustValueUtility.AdjustLineDrawingInfo(io_drawingInfo);

                // 不整合な設定値を置き換える
                CDtDefaultValueUtility.ReplaceIllegalSettingValue(io_drawingInfo, i_propertyType);

                //  アノテーションの種類による分岐
                //  PDF座標値に変換する
                switch (i_propertyType)
                {
                    //  枠調整が必要なプロパティ等
                    case AnnotationPropertyType.FontName:
                    case AnnotationPropertyType.FontSize:
                    case AnnotationPropertyType.Bold:
                    case AnnotationPropertyType.Italic:
                    case AnnotationPropertyType.Underline:
                    case AnnotationPropertyType.Strikethrough:
                    case AnnotationPropertyType.StampColor:
                    case AnnotationPropertyType.TextData:
                    case AnnotationPropertyType.VisualImage:
                    case AnnotationPropertyType.AnnotationData:
                    case AnnotationPropertyType.ImageName:
                    case AnnotationPropertyType.TextStampDetailSettings:
                    case AnnotationPropertyType.DateDetailSettings:
                    case AnnotationPropertyType.DateDetailSettingsAndText:
                    // Unknown is the value updateTextStampAnnotationDrawingInfo starts from. A
                    // text-stamp update that is not a text stamp, or that changed nothing, still
                    // lands in this group and gets the rectangle adjustment.
                    case AnnotationPropertyType.Unknown:
                    case AnnotationPropertyType.TextStampDetailSettingsAndText:
                        // StampColor reaches the rectangle adjustment only for the two V410
                        // text-stamp kinds. Example: BaseColor on a plain Stamp maps to StampColor
                        // and breaks here with no frame adjustment, while on
                        // HorizontalTextStampV410 it goes on to AdjustmentRect.
                        if (i_propertyType == AnnotationPropertyType.StampColor
                            && io_drawingInfo.AnnotationType != AnnotationTypes.VerticalTextStampV410
                            && io_drawingInfo.AnnotationType != AnnotationTypes.HorizontalTextStampV410)
                        {
                            // break leaves only the switch. The finally log still runs, and
                            // DoAction goes on to convert the annotation.
                            break;
                        }

                        // スタンプ系・矩形系・注釈テキストの終点変更時枠調整
                        CDtAdjustValueUtility.AdjustmentRect(io_drawingInfo, i_pxPageRect);
                        // AdjustmentRect gets the page rectangle from DoAction, GetUIPageRect of
                        // the target page, as its bounds.
                        break;

                    // Line style and width first adjust the drawn end points and then the frame,
                    // both against the page rectangle, in that order.
                    case AnnotationPropertyType.LineStyle:
                    case AnnotationPropertyType.LineWidth:
                        //  表示している端点調整
                        CDtAdjustValueUtility.AdjustDrawingInfo(io_drawingInfo, i_pxPageRect);
                        // スタンプ系・矩形系・注釈テキストの終点変更時枠調整
                        CDtAdjustValueUtility.AdjustmentRect(io_drawingInfo, i_pxPageRect);
                        // After both adjustments the drawing info goes back to DoAction for
                        // conversion.
                        break;

                    // Any AnnotationPropertyType not listed in a case lands here. The
                    // InvalidOperationException is not caught in DoAction, so it ends the whole
                    // action after cleanup.
                    default:
                        // The rejected value is logged before the throw, since the exception
                        // message does not contain it.
                        CDtDefines.LOGGER.LogError("i_propertyTypeが不正です", new object[] { i_propertyType });
                        throw new InvalidOperationException("i_propertyTypeが不正です");

                    //  調整不要なプロパティはここに入る
                    case AnnotationPropertyType.FontColor:
                    // These labels follow the default label, which C# allows. Colour,
                    // transparency, line ends and vertex moves pass the first two adjustments but
                    // get no geometry work.
                    case AnnotationPropertyType.LineColor:
                    case AnnotationPropertyType.FillColor:
                    case AnnotationPropertyType.LineStartType:
                    case AnnotationPropertyType.LineEndType:
                    case AnnotationPropertyType.Transparent:
                    case AnnotationPropertyType.MoveVerticesPosition:
                        break;
                }
            }
            finally
            {
                // The adjusted drawing info is logged in finally, so its state is recorded even
                // when the default case throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.adjustSetProperty", "Result1 = {0}", io_drawingInfo);
            }
        }

        /// <summary>
        /// 更新設定値からアノテーション描画情報を更新する。
        /// </summary>
        /// <param name="i_setProperty">
        /// アノテーション更新プロパティ。
        /// </param>
        /// <param name="i_propertyType">
        /// アノテーションプロパティタイプ
        /// </param>
        /// <param name="io_drawingInfo">
        /// 編集対象のアノテーションの描画情報。
        /// </param>
        /// <returns>
        /// 更新できたアノテーションプロパティタイプを返却する。
        /// </returns>
        private static AnnotationPropertyType updateAnnotationPropertyData(
            object i_setProperty, DtAnnotationPropertyTypes i_propertyType, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // This default value is returned when the switch falls into its default branch,
            // leaving the drawing info unchanged.
            AnnotationPropertyType convertedPropertyType = default(AnnotationPropertyType);
            try
            {
                // This call logs the arguments as the method starts, using the end-of-function
                // logger entry.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtSetAnnotationPropertyCommand.updateAnnotationPropertyData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_setProperty, i_propertyType, io_drawingInfo);

                //  アノテーションプロパティ種別による分岐
                var colorbrush = i_setProperty as SolidColorBrush;
                // Each 'as' cast yields null when the new value has another type, and only the
                // matching case reads its result. The direct unboxing casts below, (int),
                // (double), (bool) and the enum casts, instead need exactly that boxed type; for
                // example, a boxed int given for FontSize throws InvalidCastException.
                var newName = i_setProperty as string;
                var updateSettingsData = i_setProperty as CDtPropertyUpdateSettingsData;
                // The switch maps the UI property kind to the model's kind, for example BaseColor
                // to StampColor, LineThickness to LineWidth and LineType to LineStyle, and writes
                // the value into the drawing info.
                switch (i_propertyType)
                {
                    //  基本色
                    case DtAnnotationPropertyTypes.BaseColor:
                        // Base colour is reported as StampColor whatever the annotation kind.
                        // updateBaseColor changes only stamp drawing infos of the three stamp
                        // kinds.
                        convertedPropertyType = AnnotationPropertyType.StampColor;
                        updateBaseColor(colorbrush, io_drawingInfo);
                        break;

                    //  透過率
                    case DtAnnotationPropertyTypes.ColorTransparent:
                        convertedPropertyType = AnnotationPropertyType.Transparent;
                        // The value is a transparency percentage. Example: 30 gives 0.3 and
                        // Opacity 0.7; 0 gives full opacity 1.0; 100 gives 0.0.
                        double transparency = Convert.ToDouble((int)i_setProperty) / 100d;
                        io_drawingInfo.Opacity = 1d - transparency;
                        CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
                        // For stamp drawing infos the sizing mode is also set: plain Stamp gets
                        // SpecifiedFontSize and other stamp kinds get None. Non-stamp kinds change
                        // only in opacity.
                        if (null != stampAnnotationDrawingInfo)
                        {
                            if (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp)
                            {
                                stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                            }
                            else
                            {
                                stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.None;
                            }
                        }
                        break;

                    //  塗りつぶしの色
                    case DtAnnotationPropertyTypes.FillColor:
                        // The fill colour is written to the shape settings of any annotation kind.
                        // A non-brush value arrives here as null through the cast above.
                        convertedPropertyType = AnnotationPropertyType.FillColor;
                        io_drawingInfo.ShapeSettings.FillColor = colorbrush;
                        break;

                    //  色系
                    case DtAnnotationPropertyTypes.FontColor:
                        // Font colour maps to FontColor, which adjustSetProperty treats as needing
                        // no adjustment.
                        convertedPropertyType = AnnotationPropertyType.FontColor;
                        updateFontColor(colorbrush, io_drawingInfo);
                        break;

                    //  フォント名の変更
                    case DtAnnotationPropertyTypes.FontName:
                        // The font name comes from the string cast above; the helper applies it
                        // only to the three stamp kinds.
                        convertedPropertyType = AnnotationPropertyType.FontName;
                        updateFontName(newName, io_drawingInfo);
                        break;

                    //  フォントサイズの変更
                    case DtAnnotationPropertyTypes.FontSize:
                        // The new size must be a boxed double, for example 12.0 rather than 12.
                        convertedPropertyType = AnnotationPropertyType.FontSize;
                        updateFontSize((double)i_setProperty, io_drawingInfo);
                        break;

                    //  太字
                    case DtAnnotationPropertyTypes.IsBold:
                        // Bold, italic, strikethrough and underline each unbox a bool and map to
                        // the matching property kind, which gets a frame adjustment in
                        // adjustSetProperty.
                        convertedPropertyType = AnnotationPropertyType.Bold;
                        updateIsBold((bool)i_setProperty, io_drawingInfo);
                        break;

                    // Italic
                    case DtAnnotationPropertyTypes.IsItalic:
                        convertedPropertyType = AnnotationPropertyType.Italic;
                        updateIsItalic((bool)i_setProperty, io_drawingInfo);
                        break;

                    // 打ち消し線
                    case DtAnnotationPropertyTypes.IsStrikethrough:
                        convertedPropertyType = AnnotationPropertyType.Strikethrough;
                        updateIsStrikethrough((bool)i_setProperty, io_drawingInfo);
                        break;

                    // アンダーライン
                    case DtAnnotationPropertyTypes.IsUnderline:
                        convertedPropertyType = AnnotationPropertyType.Underline;
                        updateIsUnderline((bool)i_setProperty, io_drawingInfo);
                        break;

                    // 枠線の色
                    case DtAnnotationPropertyTypes.LineColor:
                        // The line colour is written without any kind check, like the fill colour.
                        convertedPropertyType = AnnotationPropertyType.LineColor;
                        io_drawingInfo.ShapeSettings.LineColor = colorbrush;
                        break;

                    // 直線の始点
                    case DtAnnotationPropertyTypes.LineStartType:
                    // Start and end share one helper, which returns LineStartType or LineEndType
                    // depending on which kind was asked for.
                    case DtAnnotationPropertyTypes.LineEndType:
                        convertedPropertyType = updateLineEndType((LineEndTypes)i_setProperty, i_propertyType, io_drawingInfo);
                        break;


                    // 線の太さ
                    case DtAnnotationPropertyTypes.LineThickness:
                        // The new thickness is stored in the shape settings. LineWidth later
                        // triggers both the end-point and the frame adjustment.
                        convertedPropertyType = AnnotationPropertyType.LineWidth;
                        double newThickness = (double)i_setProperty;
                        io_drawingInfo.ShapeSettings.LineThickness = newThickness;
                        break;

                    // 線の種別
                    case DtAnnotationPropertyTypes.LineType:
                        // LineType maps to LineStyle, which adjustSetProperty handles like
                        // LineWidth.
                        convertedPropertyType = AnnotationPropertyType.LineStyle;
                        LineTypes newLineType = (LineTypes)i_setProperty;
                        io_drawingInfo.ShapeSettings.LineType = newLineType;
                        break;

                    // 日付属性
                    case DtAnnotationPropertyTypes.DateData:
                        // updateSettingsData is null when the value is not update settings data.
                        // The helper then returns DateDetailSettings and changes nothing.
                        convertedPropertyType = updateAnnotationDateProperty(updateSettingsData, io_drawingInfo);
                        break;

                    case DtAnnotationPropertyTypes.TextStampSettings:
                        // UpdatedPropertyTypes is read here and narrowed with 'as' to the stamp
                        // flag type, so the helper receives the stamp-specific flags.
                        convertedPropertyType = updateTextStampAnnotationDrawingInfo(
                            updateSettingsData, updateSettingsData.UpdatedPropertyTypes as CDtUpdatedStampPropertyType, io_drawingInfo);
                        break;

                    // 頂点座標情報
                    case DtAnnotationPropertyTypes.VerticesPosition:
                        // The vertex list comes through an 'as' cast, so a value of another type
                        // arrives as null.
                        convertedPropertyType = updateVerticesPosition(i_setProperty as IList<Point>, io_drawingInfo);
                        break;

                    // The default branch leaves convertedPropertyType at its default value and the
                    // drawing info unchanged.
                    default:
                        // 来ない
                        break;
                }
            }
            finally
            {
                // Both the chosen kind and the changed drawing info are logged, also when an
                // invalid cast throws inside the switch.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSetAnnotationPropertyCommand.updateAnnotationPropertyData", "Return = {0} : Result1 = {1}", convertedPropertyType, io_drawingInfo);
            }

            // DoAction uses this value for adjustSetProperty and, from the last annotation, for
            // SetPropertyData.
            return convertedPropertyType;
        }

        /// <summary>
        /// スタンプ：日付属性設定更新データから日付属性設定を更新する。
        /// </summary>
        /// <param name="i_stampUpdateSettings">
        /// 日付属性設定更新データ。
        /// </param>
        /// <param name="io_drawingInfo">
        /// 編集対象のアノテーションの描画情報。
        /// </param>
        /// <returns>
        /// 更新できたアノテーションプロパティタイプを返却する。
        /// </returns>
        private static AnnotationPropertyType updateAnnotationDateProperty(
            CDtPropertyUpdateSettingsData i_stampUpdateSettings, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // The result starts as DateDetailSettings and becomes DateDetailSettingsAndText only
            // if a date block's text really changes.
            AnnotationPropertyType convertedPropertyType = AnnotationPropertyType.DateDetailSettings;
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            // Both the stamp cast and the settings must be non-null. Otherwise the method returns
            // DateDetailSettings with nothing changed.
            if ((null != stampAnnotationDrawingInfo) && (null != i_stampUpdateSettings))
            {
                // updateしたプラグインの日付設定をスタンプのアノテーション描画情報に反映する
                updateDateSettingsDataToStampAnnotationDrawingInfo(
                    i_stampUpdateSettings.UpdatedSettingsData as CDtDateSettingsData,
                    (DtUpdateDateSettingsFlags)i_stampUpdateSettings.UpdatedPropertyTypes.UpdatedPropertyTypes,
                    stampAnnotationDrawingInfo);

                // 変更後の日付設定から日付文字列を生成する
                Calendar calendar = CDtDateSettingsData.CreateCalendar(
                    stampAnnotationDrawingInfo.DatePatternCalendarInfo,
                    stampAnnotationDrawingInfo.DatePatternCalendarType,
                    stampAnnotationDrawingInfo.DatePatternCulture);
                // The date string is rebuilt from the stamp's updated settings. FixedTime is
                // parsed with the invariant culture, the same culture the helper above uses when
                // it writes FixedTime.
                string dateString = CDtDateSettingsData.GetDateString(
                    DateTime.Parse(stampAnnotationDrawingInfo.FixedTime, CultureInfo.InvariantCulture),
                    stampAnnotationDrawingInfo.DatePatternFormat,
                    stampAnnotationDrawingInfo.DatePatternCulture,
                    calendar,
                    stampAnnotationDrawingInfo.AMDesignator,
                    stampAnnotationDrawingInfo.PMDesignator);

                // 日付ブロックブロックがあり、更新がある場合は、ブロック座標類をアプリ側で計算してもらう
                foreach (CDtStampBlockDrawingInfo stampBlockDesc in stampAnnotationDrawingInfo.BlockInfoList)
                {
                    // Only Date blocks whose text differs under an ordinal comparison get the new
                    // string. Example: a format change that yields the same string keeps
                    // DateDetailSettings; one that yields a different string gives
                    // DateDetailSettingsAndText.
                    if (stampBlockDesc.BlockType == DtBlockType.Date
                        && !stampBlockDesc.Text.Equals(dateString, StringComparison.Ordinal))
                    {
                        convertedPropertyType = AnnotationPropertyType.DateDetailSettingsAndText;
                        // Every differing date block is overwritten, not just the first.
                        stampBlockDesc.Text = dateString;
                    }
                }
                // Sizing is set to SpecifiedFontSize whenever the update ran, whether or not any
                // block text changed.
                stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
            }

            // The returned kind decides in adjustSetProperty that the frame is adjusted; both date
            // kinds are in that group.
            return convertedPropertyType;
        }

        /// <summary>
        /// 描画情報：日付属性設定情報に、更新日付属性設定データの設定を反映する。
        /// </summary>
        /// <param name="i_dateSettings">
        /// 日付属性設定データ。
        /// </param>
        /// <param name="i_updateSettingsFlg">
        /// 日付属性更新フラグ
        /// </param>
        /// <param name="io_stampAnnotationDrawingInfo">
        /// 日付属性反映対象のスタンプアノテーション情報
        /// </param>
        private static void updateDateSettingsDataToStampAnnotationDrawingInfo(
            CDtDateSettingsData i_dateSettings, DtUpdateDateSettingsFlags i_updateSettingsFlg, CDtStampAnnotationDrawingInfo io_stampAnnotationDrawingInfo)
        {
            // 固定時刻の適用設定を反映
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.IsFixedTime))
            {
                // The fixed-time switch is written only when its flag is set and the value is
                // present; a null value keeps the current setting.
                if (i_dateSettings.IsFixedTime.HasValue)
                {
                    io_stampAnnotationDrawingInfo.IsFixedTime = i_dateSettings.IsFixedTime.Value;
                }
            }

            // 固定時刻の値を編集
            // ※一覧から選択した時に変換データが設定されるため、情報ウィンドウ側では以下の処理は不要
            // 　任意の固定日時変更時のみ設定パラメータから日時を計算して固定時刻を変更
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Date)
                || i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Time))
            {
                // 常駐側から指定された固定日時を取得
                DateTime orgFixedDateTime = DateTime.MinValue;
                // With both Date and Time flags, the whole new DateTime is taken. With one flag,
                // only its part is replaced and the rest comes from the stored time. Example:
                // stored time 10:30:15 and a Date-only update gives the new day at 10:30:15. Each
                // flagged nullable must have a value, because reading Value on an empty one throws
                // InvalidOperationException.
                DateTime newFixedDateTime = DateTime.MinValue;
                // The stored FixedTime is parsed with the invariant culture, matching how it is
                // written at the end of this block.
                if (!DateTime.TryParse(io_stampAnnotationDrawingInfo.FixedTime,
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out orgFixedDateTime))
                {
                    // TryParse already yields DateTime.MinValue on failure; this makes the
                    // fallback explicit. A Time-only update then gets the date part of
                    // DateTime.MinValue.
                    orgFixedDateTime = DateTime.MinValue;
                }

                // 日付、時刻の更新フラグごとに例外制御が異なるため。一対一の対応では分岐整形できない。
                if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Date) &&
                    i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Time))
                {
                    // 日時設定更新
                    newFixedDateTime = i_dateSettings.DateTime.Value;
                }
                else if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Date))
                {
                    // 日付設定更新
                    newFixedDateTime = new DateTime(
                        i_dateSettings.Date.Value.Year, i_dateSettings.Date.Value.Month, i_dateSettings.Date.Value.Day,
                        orgFixedDateTime.Hour, orgFixedDateTime.Minute, orgFixedDateTime.Second, orgFixedDateTime.Millisecond);
                }
                else if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Time))
                {
                    // 時刻設定更新
                    newFixedDateTime = new DateTime(
                        orgFixedDateTime.Year, orgFixedDateTime.Month, orgFixedDateTime.Day,
                        i_dateSettings.Time.Value.Hour, i_dateSettings.Time.Value.Minute, i_dateSettings.Time.Value.Second, i_dateSettings.Time.Value.Millisecond);
                }

                // 日時設定をアノテーション描画場情報の時刻に設定
                io_stampAnnotationDrawingInfo.FixedTime = newFixedDateTime.ToString(CultureInfo.InvariantCulture);
            }

            // 表示形式の適用設定を反映
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.DateFormat))
            {
                // Each of the following settings is applied only if its own flag is set, and the
                // value is copied as is. Text regeneration happens afterwards in
                // updateAnnotationDateProperty.
                io_stampAnnotationDrawingInfo.DatePatternFormat = i_dateSettings.DateFormat;
            }

            // AM/PM設定を反映
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.AmPmDesignator))
            {
                // AM and PM designators are always updated as a pair under one flag.
                io_stampAnnotationDrawingInfo.AMDesignator = i_dateSettings.AMDesignator;
                // The PM designator is copied together with the AM one, so a stamp never ends up
                // with one old and one new designator.
                io_stampAnnotationDrawingInfo.PMDesignator = i_dateSettings.PMDesignator;
            }

            // カレンダー情報設定を反映
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Calendar))
            {
                // The calendar name and type travel together; updateAnnotationDateProperty passes
                // both to CreateCalendar.
                io_stampAnnotationDrawingInfo.DatePatternCalendarInfo = i_dateSettings.CalendarName;
                // The calendar type is copied along with the calendar name under the same flag.
                io_stampAnnotationDrawingInfo.DatePatternCalendarType = i_dateSettings.CalendarType;
            }

            // カルチャー設定を反映
            if (i_updateSettingsFlg.HasFlag(DtUpdateDateSettingsFlags.Culture))
            {
                // The culture is used both for the calendar and for formatting the date string.
                io_stampAnnotationDrawingInfo.DatePatternCulture = i_dateSettings.Culture;
            }
        }

        /// <summary>
        /// スタンプ：詳細設定ダイアログ更新データからスタンプ描画情報を更新する。
        /// </summary>
        /// <param name="i_updateSettingsData">
        /// 詳細設定更新データ
        /// </param>
        /// <param name="i_updateSettingsType">
        /// プロパティ更新設定種別
        /// </param>
        /// <param name="io_drawingInfo">
        /// 編集対象のアノテーションの描画情報。
        /// </param>
        /// <returns>
        /// 更新できたアノテーションプロパティタイプを返却する。
        /// </returns>
        private static AnnotationPropertyType updateTextStampAnnotationDrawingInfo(
            CDtPropertyUpdateSettingsData i_updateSettingsData, CDtUpdatedStampPropertyType i_updateSettingsType, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Unknown is returned when the cast or the settings fail, or when no flag changes
            // anything. adjustSetProperty still adjusts the frame for Unknown.
            AnnotationPropertyType convertedPropertyType = AnnotationPropertyType.Unknown;
            // Only text-stamp drawing infos are handled; any other drawing info passes through
            // unchanged.
            CDtTextStampAnnotationDrawingInfo textStampAnnotationDrawingInfo = io_drawingInfo as CDtTextStampAnnotationDrawingInfo;
            // Both the text-stamp cast and the update data must be non-null for any change to
            // happen.
            if ((null != textStampAnnotationDrawingInfo) && (null != i_updateSettingsData))
            {
                // 比較用の スタンプ設定値へ変換する
                // スタンプのアノテーション描画情報のブロックは全ての設定値が入っていないと判定できない。
                CDtTextStampAnnotationDrawingInfo updateSettings =
                    CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_updateSettingsData.UpdatedSettingsData as CDtTextStampAnnotationSettings)
                    as CDtTextStampAnnotationDrawingInfo;

                // サイズ調整設定をビュー共通属性設定に反映
                bool isUpdateDateText = false;
                // Sizing is reset to None first. Block text changes and box geometry changes set
                // it back to SpecifiedFontSize, while a change of only base colour or transparency
                // leaves it at None.
                textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.None;

                // 時刻属性の適用設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.IsFixedTime))
                {
                    // The fixed-time setting is copied from the converted update settings when its
                    // flag is set.
                    textStampAnnotationDrawingInfo.IsFixedTime = updateSettings.IsFixedTime;
                }

                // 時刻の値を編集
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Date)
                    || i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Time))
                {
                    DateTime orgFixedDateTime = DateTime.MinValue;
                    // The current FixedTime is parsed with the invariant culture and falls back to
                    // DateTime.MinValue, as in the date-settings helper.
                    if (!DateTime.TryParse(textStampAnnotationDrawingInfo.FixedTime,
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out orgFixedDateTime))
                    {
                        // This fallback repeats what TryParse already sets on failure.
                        orgFixedDateTime = DateTime.MinValue;
                    }

                    DateTime updateFixedDateTime = DateTime.MinValue;
                    // The update's FixedTime is also text and is parsed the same way. If that
                    // parse fails, newFixedDateTime keeps the current value.
                    bool parseTryFlag = DateTime.TryParse(updateSettings.FixedTime,
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out updateFixedDateTime);
                    // newFixedDateTime starts as the current value. It is rebuilt from parts only
                    // if the update parsed, and the rebuilding keeps milliseconds but drops any
                    // smaller ticks.
                    DateTime newFixedDateTime = orgFixedDateTime;
                    // When the update time does not parse, none of the branches below run and the
                    // stored value is written back unchanged.
                    if (parseTryFlag)
                    {
                        // 日付、時刻の更新フラグごとに例外制御が異なるため。一対一の対応では分岐整形できない。
                        if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Date) &&
                            i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Time))
                        {
                            // 日時設定更新
                            newFixedDateTime = new DateTime(
                                updateFixedDateTime.Year, updateFixedDateTime.Month, updateFixedDateTime.Day,
                                updateFixedDateTime.Hour, updateFixedDateTime.Minute, updateFixedDateTime.Second, updateFixedDateTime.Millisecond);
                        }
                        else if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Date))
                        {
                            // 日付設定のみ更新
                            newFixedDateTime = new DateTime(
                                updateFixedDateTime.Year, updateFixedDateTime.Month, updateFixedDateTime.Day,
                                orgFixedDateTime.Hour, orgFixedDateTime.Minute, orgFixedDateTime.Second, orgFixedDateTime.Millisecond);
                        }
                        else if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Time))
                        {
                            // 時刻設定更新
                            newFixedDateTime = new DateTime(
                                orgFixedDateTime.Year, orgFixedDateTime.Month, orgFixedDateTime.Day,
                                updateFixedDateTime.Hour, updateFixedDateTime.Minute, updateFixedDateTime.Second, updateFixedDateTime.Millisecond);
                        }
                    }
                    // FixedTime is written back even when nothing parsed, and the date-text flag
                    // is raised, so date blocks still regenerate their text.
                    textStampAnnotationDrawingInfo.FixedTime = newFixedDateTime.ToString(CultureInfo.InvariantCulture);
                    // isUpdateDateText is passed to every block update; for Date blocks it forces
                    // the date text to be rebuilt.
                    isUpdateDateText = true;
                }

                // 表示形式の適用設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.DateFormat))
                {
                    // A format change also marks the date text for regeneration in the block loop
                    // below.
                    textStampAnnotationDrawingInfo.DatePatternFormat = updateSettings.DatePatternFormat;
                    isUpdateDateText = true;
                }

                // AM/PM設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.AmPmDesignator))
                {
                    // Designators are copied in pairs, and like every date setting they mark the
                    // date text as changed.
                    textStampAnnotationDrawingInfo.AMDesignator = updateSettings.AMDesignator;
                    textStampAnnotationDrawingInfo.PMDesignator = updateSettings.PMDesignator;
                    isUpdateDateText = true;
                }

                // カレンダー情報設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Calendar))
                {
                    // The calendar pair is copied together so CreateCalendar gets consistent
                    // inputs in the block update.
                    textStampAnnotationDrawingInfo.DatePatternCalendarInfo = updateSettings.DatePatternCalendarInfo;
                    textStampAnnotationDrawingInfo.DatePatternCalendarType = updateSettings.DatePatternCalendarType;
                    isUpdateDateText = true;
                }

                // カルチャー設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Culture))
                {
                    // The culture change marks the date text for regeneration too.
                    textStampAnnotationDrawingInfo.DatePatternCulture = updateSettings.DatePatternCulture;
                    isUpdateDateText = true;
                }

                // 基本設定 - 日付ブロック - テキスト設定　（共有）
                // for文でブロックごとに確認
                for (int i = 0; i < i_updateSettingsType.UpdateTextStampBlockSettingsFlags.Count; i++)
                {
                    // At most one block is appended per pass. Because the index grows by one each
                    // pass, the list keeps up. Example: a drawing with one block and three block
                    // flags gets index 1 added as a Date block and index 2 as a Normal block.
                    if (textStampAnnotationDrawingInfo.BlockInfoList.Count - 1 < i)
                    {
                        // 描画側の不足数補填は +1 ブロックまでとする。
                        CDtStampBlockDrawingInfo emptyBlockDesc = new CDtStampBlockDrawingInfo();
                        // Only index 1 is created as a Date block; every other appended index is
                        // Normal.
                        emptyBlockDesc.BlockType = (i == 1) ? DtBlockType.Date : DtBlockType.Normal;
                        // New blocks start unused, so normalizeTextStampBlockDrawingInfo can trim
                        // them again if nothing turns them on.
                        emptyBlockDesc.IsUse = new bool?(false); // 初期値は未設定
                        // A new, empty text property is given so later steps can write font
                        // settings into the block.
                        emptyBlockDesc.TextProperty = new CDtTextPropertySettings();
                        textStampAnnotationDrawingInfo.BlockInfoList.Add(emptyBlockDesc);
                    }

                    // 描画側の不足数補填がない場合は処理を続ける。
                    if (i < textStampAnnotationDrawingInfo.BlockInfoList.Count)
                    {
                        // The kind is computed per block and only feeds the stamp-level result
                        // below.
                        AnnotationPropertyType convertedBlockPropertyType = default(AnnotationPropertyType);

                        // ブロック描画情報更新ができる条件に合致する場合に更新を行う。
                        if (i < updateSettings.BlockInfoList.Count)
                        {
                            //  スタンプが空の場合は、スタンプを置き換える
                            bool isBlankStampBlock = CDtTextStampUtility.IsBlankStamp(textStampAnnotationDrawingInfo);
                            // The blank-stamp check runs on the stamp's current blocks, which
                            // earlier passes of this loop may already have changed.
                            convertedBlockPropertyType =
                                                        updateTextStampBlockDrawingInfo(updateSettings.BlockInfoList[i], i_updateSettingsType.UpdateTextStampBlockSettingsFlags[i], isUpdateDateText,
                                                            isBlankStampBlock, textStampAnnotationDrawingInfo, textStampAnnotationDrawingInfo.BlockInfoList[i]);
                        }
                        // 未設定ブロックは使用しない
                        else
                        {
                            // When the update settings have fewer blocks than flags, the extra
                            // drawing blocks are turned off, their text is cleared, and this
                            // counts as a text change.
                            textStampAnnotationDrawingInfo.BlockInfoList[i].IsUse = new bool?(false);
                            textStampAnnotationDrawingInfo.BlockInfoList[i].Text = string.Empty;
                            convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                        }

                        // アイコン更新を呼び出し元へ反映
                        if (convertedBlockPropertyType == AnnotationPropertyType.TextStampDetailSettingsAndText)
                        {
                            // サイズ調整するように戻り値で指定
                            textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                            // Any block that changes text or layout makes the whole stamp re-sized
                            // and reported as DetailSettingsAndText.
                            convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                        }
                        // 文字色の更新の場合も戻り値を上書きする
                        else if (convertedBlockPropertyType == AnnotationPropertyType.FontColor)
                        {
                            // A block that ends with a font colour change raises the stamp's
                            // result as well, but does not touch StampSizings. Example: only
                            // FontColor flagged gives DetailSettingsAndText with the sizing left
                            // at None.
                            convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                        }
                    }
                }
                // 使用しないブロックを整理する
                normalizeTextStampBlockDrawingInfo(textStampAnnotationDrawingInfo);

                // 枠の形状の設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.BoxType))
                {
                    // 形状変更時に、色が未設定であれば、色を文字色と合わせる
                    if (textStampAnnotationDrawingInfo.StampBoxType == StampBoxTypes.None &&
                        updateSettings.StampBoxType != StampBoxTypes.None)
                    {
                        // 使用するフォントが複数ある場合は、使用中であればアウトライン色を統一する
                        CDtTextPropertySettings drawFontTextProperty = null;
                        // This runs only when the box kind goes from None to another kind. The
                        // first used block (or the only block) supplies the font. Each later used
                        // block's copy is passed with it to MergeTextPropertySettings.
                        foreach (CDtStampBlockDrawingInfo stampBlockDesc in textStampAnnotationDrawingInfo.BlockInfoList)
                        {
                            // 先頭のブロックのフォント情報を取得
                            if (null == drawFontTextProperty)
                            {
                                if (stampBlockDesc.IsUse == true
                                    || textStampAnnotationDrawingInfo.BlockInfoList.Count == 1) // １ブロック時は、描画情報の使用は無視する
                                {
                                    // A single-block stamp uses its block even when IsUse is not
                                    // true.
                                    drawFontTextProperty = stampBlockDesc.TextProperty.Clone();
                                }
                            }
                            // 次以降のブロックのフォント情報を取得
                            else
                            {
                                if (stampBlockDesc.IsUse == true)
                                {
                                    //  ブロック単位の設定情報を描画情報のフォント情報にマージ
                                    CDtTextPropertySettings drawFontProcessingTextProperty =
                                                            stampBlockDesc.TextProperty.Clone();
                                    // The merge is called only for blocks whose IsUse is true;
                                    // unused and null-IsUse blocks are skipped.
                                    CDtAnnotationSettingsMerger.MergeTextPropertySettings(
                                                    drawFontProcessingTextProperty,
                                                    drawFontTextProperty);
                                }
                            }
                        }

                        // 使用するフォント情報が無ければ黒色としてアウトライン色へ
                        if (null != drawFontTextProperty && null != drawFontTextProperty.FontColor)
                        {
                            // Uses the font picked by the loop above. When no font was picked or
                            // it has no colour, the stroke colour resource is used instead.
                            textStampAnnotationDrawingInfo.ShapeSettings.LineColor =
                                                    drawFontTextProperty.FontColor;
                        }
                        else
                        {
                            // With no usable font colour, the outline colour comes from the
                            // application resource looked up by this key and cast to Color. WPF's
                            // FindResource throws when the key is missing.
                            Color defaultColor =
                                (Color)Application.Current.FindResource("TextStampBeginData_StrokeColor");
                            // A new brush is built from the resource colour rather than reusing a
                            // shared brush.
                            textStampAnnotationDrawingInfo.ShapeSettings.LineColor =
                                new SolidColorBrush(defaultColor);
                        }
                    }

                    // The box kind is assigned only after the colour step, which depends on the
                    // old kind still being None.
                    textStampAnnotationDrawingInfo.StampBoxType = updateSettings.StampBoxType;
                    // サイズ調整するように戻り値で指定
                    textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    // Any box kind change causes re-sizing and reports the change as text plus
                    // settings.
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }

                // 枠線の色の設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.BaseColor))
                {
                    // The base colour flag copies the outline colour from the update settings. It
                    // does not change sizing but raises the result to DetailSettingsAndText.
                    SolidColorBrush stampColorBrush = updateSettings.ShapeSettings.LineColor;
                    textStampAnnotationDrawingInfo.ShapeSettings.LineColor = stampColorBrush;
                    // サイズ調整するように戻り値で指定
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }

                // 透過率の設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.Transparency))
                {
                    // Opacity is copied. The result becomes Transparent only if nothing earlier
                    // already set DetailSettingsAndText; for example, transparency with a box
                    // width change still reports DetailSettingsAndText.
                    textStampAnnotationDrawingInfo.Opacity = updateSettings.Opacity;
                    // サイズ調整するように戻り値で指定（背景化する場合はアウトライン形状を大きくする必要があるため）
                    if (convertedPropertyType != AnnotationPropertyType.TextStampDetailSettingsAndText)
                    {
                        // Transparent makes adjustSetProperty skip all geometry work for this
                        // stamp.
                        convertedPropertyType = AnnotationPropertyType.Transparent;
                    }
                }

                // 枠幅の設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.BoxWidth))
                {
                    // Width, height and both padding flags each force re-sizing and the combined
                    // result, whatever came before.
                    textStampAnnotationDrawingInfo.BoxWidth = updateSettings.BoxWidth;
                    textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }

                // 枠高さの設定を反映
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.BoxHeight))
                {
                    // The box height follows the same rule as the width.
                    textStampAnnotationDrawingInfo.BoxHeight = updateSettings.BoxHeight;
                    textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }

                // 上下余白フラグを同期
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.PaddingTopBottom))
                {
                    // Top and bottom padding is copied as a flag value and causes re-sizing.
                    textStampAnnotationDrawingInfo.PaddingTopBottom = updateSettings.PaddingTopBottom;
                    textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }

                // 左右余白フラグを同期
                if (i_updateSettingsType.UpdatedPropertyTypes.HasFlag(DtUpdateTextStampSettingsFlags.PaddingLeftRight))
                {
                    // Left and right padding is handled like top and bottom.
                    textStampAnnotationDrawingInfo.PaddingLeftRight = updateSettings.PaddingLeftRight;
                    textStampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    convertedPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }
            }

            // The last step that set a value decides the returned kind, which adjustSetProperty
            // then uses to pick the frame adjustment.
            return convertedPropertyType;
        }

        /// <summary>
        /// 描画情報：テキストブロックのブロックを正規化する。
        /// </summary>
        /// <param name="io_textStampAnnotationDrawingInfo">
        /// 正規化する、スタンプのアノテーション情報
        /// </param>
        private static void normalizeTextStampBlockDrawingInfo(
            CDtTextStampAnnotationDrawingInfo io_textStampAnnotationDrawingInfo)
        {
            // This holds the first block that has a block kind and a non-empty font name, or null
            // if there is none.
            CDtStampBlockDrawingInfo emptyStampBlockInfo = null;

            // The search stops at the first matching block, so at most one block is picked.
            foreach (CDtStampBlockDrawingInfo stampBlockDrawingInfo
                    in io_textStampAnnotationDrawingInfo.BlockInfoList)
            {
                //  文字が含まれる場合
                if (stampBlockDrawingInfo.BlockType != DtBlockType.None
                    && !string.IsNullOrEmpty(stampBlockDrawingInfo.TextProperty.FontName))
                {
                    // The picked block is only used further down, and only if the stamp turns out
                    // to be blank.
                    emptyStampBlockInfo = stampBlockDrawingInfo;
                    break;
                }
            }

            // リスト末尾の使用しないブロックを破棄する
            for (int blockInfoListIndex = io_textStampAnnotationDrawingInfo.BlockInfoList.Count - 1;
                blockInfoListIndex >= 1; blockInfoListIndex--)
            {
                // Trailing blocks with IsUse exactly false are removed from the end, and trimming
                // stops at the first other block; index 0 is never removed here. A null IsUse is
                // not false, so it also stops the trimming. Example: used, unused, used, unused
                // leaves three blocks.
                if (io_textStampAnnotationDrawingInfo.BlockInfoList[blockInfoListIndex].IsUse == false)
                {
                    // 使用しないブロックは破棄
                    io_textStampAnnotationDrawingInfo.BlockInfoList.RemoveAt(blockInfoListIndex);
                }
                else
                {
                    // 使用するブロックが出たら、処理を中止
                    break;
                }
            }

            // 空のスタンプであったら、使用しない、ブロック扱いに更新
            if (CDtTextStampUtility.IsBlankStamp(io_textStampAnnotationDrawingInfo))
            {
                // For a blank stamp whose first block has no font name, the first block is removed
                // and the picked block is added at the end, turned off and with kind None.
                if ((null != emptyStampBlockInfo) &&
                            string.IsNullOrEmpty(io_textStampAnnotationDrawingInfo.BlockInfoList[0].TextProperty.FontName))
                {
                    // Removing index 0 shifts every remaining block down by one before the picked
                    // block is appended.
                    io_textStampAnnotationDrawingInfo.BlockInfoList.RemoveAt(0);
                    // 使用を止めたブロックはフォント情報は消した状態で、通常ブロックをセットしてリストの後方に配置
                    emptyStampBlockInfo.IsUse = new bool?(false);
                    // Kind None makes the first search in this method skip this block on later
                    // calls.
                    emptyStampBlockInfo.BlockType = DtBlockType.None;
                    // The picked block is appended at the end of the list.
                    io_textStampAnnotationDrawingInfo.BlockInfoList.Add(emptyStampBlockInfo);
                }
                else
                {
                    // 空になりそうなときは、ブロックを入れ替えず、使用しないブロックへ変更
                    io_textStampAnnotationDrawingInfo.BlockInfoList[0].IsUse = new bool?(false);
                    // When no block can be moved, the first block stays in place but is turned off
                    // and set to kind None.
                    io_textStampAnnotationDrawingInfo.BlockInfoList[0].BlockType = DtBlockType.None;
                }
            }
            else
            {
                // 設定値が入っていないブロックは消しておく（対象が日付ブロック＋通常ブロックだったとき用）
                foreach (CDtStampBlockDrawingInfo stampBlockDrawingInfo
                        in io_textStampAnnotationDrawingInfo.BlockInfoList)
                {
                    // Only blocks with IsUse exactly false are wiped. Blocks whose IsUse is null
                    // keep their contents.
                    if (stampBlockDrawingInfo.IsUse == false)
                    {
                        // 使用しないブロックは、描画情報を消去
                        stampBlockDrawingInfo.BlockType = DtBlockType.None;
                        // A wiped block gets empty text, a new text property with font size 0,
                        // line spacing 0 and no alignment.
                        stampBlockDrawingInfo.Text = string.Empty;
                        stampBlockDrawingInfo.TextProperty = new CDtTextPropertySettings();
                        stampBlockDrawingInfo.TextProperty.FontSize = 0;
                        stampBlockDrawingInfo.LineSpacing = 0;
                        // Alignment None is one of the values
                        // updateStampBlockDrawingInfoFromSource treats as unset, so it falls back
                        // to Center there.
                        stampBlockDrawingInfo.TextAlignment = DtTextStampAlignment.None;
                    }
                }
            }
        }

        /// <summary>
        /// 描画情報：スタンプのブロック描画情報（初期化）に、指定されたスタンプのブロック描画情報（書式が決まった初期値）を反映する。
        /// </summary>
        /// <remarks>
        /// 設定情報は、スタンプ設定ブロック情報（初期化）に、指定されたスタンプのブロック設定情報（書式が決まった初期値）が反映する。
        /// 個別設定情報がある場合は、反映する。上記の状態を反映して、ブロック描画情報構築時の初期状態とする（スタンプ設定を一度クリアさせるため）。
        /// </remarks>
        /// <param name="i_source">
        /// 元のスタンプのブロック描画情報。
        /// </param>
        /// <param name="i_annotationType">
        /// 元のスタンプの種別
        /// </param>
        /// <param name="io_blockInfo">
        /// 元のスタンプ設定を反映する予定のブロック描画情報（クリアして初期化）
        /// </param>
        private static void updateStampBlockDrawingInfoFromSource(
            CDtStampBlockDrawingInfo i_source, AnnotationTypes i_annotationType, CDtStampBlockDrawingInfo io_blockInfo)
        {
            // テキストブロックの基本設定を初期化
            CDtTextStampAnnotationSettings convertedBlockInfo =
                CDtAnnotationDataCreator.CreateAnnotationSettings(i_annotationType)
                                                                       as CDtTextStampAnnotationSettings;
            // The block is rebuilt from fresh default settings for the stamp kind. The first
            // default block supplies line spacing and text property, and the source block supplies
            // the block kind.
            io_blockInfo.BlockType = i_source.BlockType;
            // The default line spacing is overwritten further down unless the source spacing is
            // NaN.
            io_blockInfo.LineSpacing = convertedBlockInfo.BlockSettingList[0].LineSpacing;
            // The alignment starts at Center; a valid source alignment replaces it further down.
            io_blockInfo.TextAlignment = (i_annotationType == AnnotationTypes.VerticalTextStampV410)
                ? DtTextStampAlignment.Center : DtTextStampAlignment.Center;

            // 初期テキストプロパティを、未設定箇所を基準値で埋める形で作成
            io_blockInfo.TextProperty = convertedBlockInfo.BlockSettingList[0].TextProperty.Clone();

            // テキストブロックの 対象オプションが未設定ではなかったら更新
            // テキストプロパティ未設定付近
            if (null != i_source.TextProperty.FontColor)
            {
                // The source colour replaces the default only when it is non-null.
                io_blockInfo.TextProperty.FontColor = i_source.TextProperty.FontColor;
            }
            if (null != i_source.TextProperty.FontName)
            {
                // The source font name replaces the default when non-null; an empty string is
                // still copied.
                io_blockInfo.TextProperty.FontName = i_source.TextProperty.FontName;
            }
            // テキストプロパティ未設定付近・・フォントサイズが入っていたら初期値を上書きする
            if (0 < i_source.TextProperty.FontSize)
            {
                // The source size is used only if it is above zero, so a wiped block's size of 0
                // keeps the default size.
                io_blockInfo.TextProperty.FontSize = i_source.TextProperty.FontSize;
            }

            // テキストブロックの属性情報の追加
            io_blockInfo.TextProperty.IsBold = i_source.TextProperty.IsBold;
            // The style flags are plain bools with no unset state, so they are always copied from
            // the source.
            io_blockInfo.TextProperty.IsItalic = i_source.TextProperty.IsItalic;
            io_blockInfo.TextProperty.IsUnderline = i_source.TextProperty.IsUnderline;
            io_blockInfo.TextProperty.IsStrikethrough = i_source.TextProperty.IsStrikethrough;

            // 行間が有効ならば行間を引き継ぐ
            if (!double.IsNaN(i_source.LineSpacing))
            {
                // NaN marks an unset spacing; any other value, including 0, is copied.
                io_blockInfo.LineSpacing = i_source.LineSpacing;
            }

            // The source alignment is used unless it is None or its numeric value is int.MaxValue.
            // Otherwise the block gets Center.
            if ((int.MaxValue != (int)i_source.TextAlignment) && (DtTextStampAlignment.None != i_source.TextAlignment))
            {
                // 行揃えの設定値を割り当てる
                io_blockInfo.TextAlignment = i_source.TextAlignment;
            }
            else
            {
                // 割り当てられなかった場合は、日付に合わせる。
                if (CDtTextStampUtility.GetTextStampDirection(i_annotationType)
                    == DtTextStampDirection.Horizontal)
                {
                    // Horizontal stamps fall back to Center.
                    io_blockInfo.TextAlignment = DtTextStampAlignment.Center;
                }
                else
                {
                    // Stamps of other direction fall back to Center as well.
                    io_blockInfo.TextAlignment = DtTextStampAlignment.Center;
                }
            }
        }

        /// <summary>
        /// スタンプ：スタンプのブロック設定情報を更新する。
        /// </summary>
        /// <param name="i_updateBlockInfo">
        /// 更新情報 スタンプのブロック設定情報
        /// </param>
        /// <param name="i_updateBlockSettingsFlag">
        /// 更新情報 スタンプのブロック設定フラグ
        /// </param>
        /// <param name="i_isUpdateDateText">
        /// 更新情報 日付更新フラグ
        /// </param>
        /// <param name="i_isBlankStampBlock">
        /// 対象情報 空のスタンプのブロックか。
        /// </param>
        /// <param name="i_textStampAnnotationDrawingInfo">
        /// 対象情報 スタンプ。
        /// </param>
        /// <param name="io_blockInfo">
        /// 対象情報 スタンプ ブロック
        /// </param>
        /// <returns>
        /// アプリケーション機能の再描画する可変属性のプロパティ情報
        /// </returns>
        private static AnnotationPropertyType updateTextStampBlockDrawingInfo(CDtStampBlockDrawingInfo i_updateBlockInfo,
            DtUpdateTextStampBlockSettingsFlags i_updateBlockSettingsFlag, bool i_isUpdateDateText, bool i_isBlankStampBlock,
            CDtTextStampAnnotationDrawingInfo i_textStampAnnotationDrawingInfo, CDtStampBlockDrawingInfo io_blockInfo)
        {
            // Each applied flag overwrites the result, so the last one decides it. Only FontColor
            // returns FontColor; every other flag returns DetailSettingsAndText, and with no flag
            // applied the result is Unknown. Example: FontColor and IsBold together return
            // DetailSettingsAndText.
            AnnotationPropertyType convertedBlockPropertyType = AnnotationPropertyType.Unknown;

            // ブロック使用情報と、スタンプの種類が変更した際に、スタンプブロック情報を描画情報から引き継ぐ
            if (i_updateBlockSettingsFlag.HasFlag(DtUpdateTextStampBlockSettingsFlags.IsUse))
            {
                // The use state changes only when the two values differ. Both IsUse values must be
                // non-null here, because reading Value on a null bool? throws
                // InvalidOperationException.
                if (io_blockInfo.IsUse.Value != i_updateBlockInfo.IsUse.Value)
                {
                    // A new bool? is stored rather than the update's object, holding the same
                    // value.
                    io_blockInfo.IsUse = new bool?(i_updateBlockInfo.IsUse.Value);
                    // Turning a block on or off always reports a text change, whatever happens
                    // below.
                    convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                    // Turning a block on in a non-blank stamp rebuilds it from the update block
                    // over fresh defaults. In a blank stamp only the kind is copied. Turning a
                    // block off changes only IsUse.
                    if (i_updateBlockInfo.IsUse.Value && !i_isBlankStampBlock)
                    {
                        // ブロックがNormalで、空スタンプではない場合は、ブロック情報を全てクリアしてから、デフォルト値を設定する。
                        updateStampBlockDrawingInfoFromSource(
                                    i_updateBlockInfo, i_textStampAnnotationDrawingInfo.AnnotationType, io_blockInfo);
                    }
                    else if (i_isBlankStampBlock)
                    {
                        // スタンプが空の場合は、スタンプリストを更新により、デフォルト値に復帰しているので、
                        // ブロックの種別のみ、変更した情報を保持させる
                        io_blockInfo.BlockType = i_updateBlockInfo.BlockType;
                    }
                }
            }

            // 日付ブロック専用処理 ============================================================
            if (i_updateBlockInfo.BlockType == DtBlockType.Date)
            {
                // This local copy lets the block's own Text flag force a date rebuild without
                // changing the value the caller passes to later blocks.
                bool isUpdateDateText = i_isUpdateDateText;
                // 日付ブロックの場合は、日付テキストの更新をチェック
                if (i_updateBlockSettingsFlag.HasFlag(
                    DtUpdateTextStampBlockSettingsFlags.Text))
                {
                    // An explicit text flag on a Date block also forces the date text to be
                    // rebuilt.
                    isUpdateDateText = true;
                }

                // 日付の場合で日付属性が変わった場合は、日付属性を更新する
                if (isUpdateDateText)
                {
                    // 描画情報からは日付情報は空なので、ドキュメントに保存する際の日付情報を再生成してブロック情報へ保存する。
                    if (null == i_updateBlockInfo.Text)
                    {
                        // A null update text means the string is rebuilt from the stamp's date
                        // settings. updateTextStampAnnotationDrawingInfo updates those settings
                        // before its block loop, so this sees the new format, culture and time.
                        Calendar calendar = CDtDateSettingsData.CreateCalendar(
                            i_textStampAnnotationDrawingInfo.DatePatternCalendarInfo,
                            i_textStampAnnotationDrawingInfo.DatePatternCalendarType,
                            i_textStampAnnotationDrawingInfo.DatePatternCulture);

                        // FixedTime is parsed with the invariant culture, matching how
                        // updateTextStampAnnotationDrawingInfo writes it.
                        io_blockInfo.Text =
                            CDtDateSettingsData.GetDateString(
                                DateTime.Parse(i_textStampAnnotationDrawingInfo.FixedTime, CultureInfo.InvariantCulture),
                                i_textStampAnnotationDrawingInfo.DatePatternFormat,
                                i_textStampAnnotationDrawingInfo.DatePatternCulture,
                                calendar,
                                i_textStampAnnotationDrawingInfo.AMDesignator,
                                i_textStampAnnotationDrawingInfo.PMDesignator);
                    }
                    else
                    {
                        // 更新情報の日付文字列をそのまま渡す
                        io_blockInfo.Text = i_updateBlockInfo.Text;
                    }

                    // Any date text write reports a text change.
                    convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }
            }
            // 日付ブロック処理ここまで ============================================================
            else
            {
                // 日付ブロック以外の場合は、テキストの更新をチェック
                if (i_updateBlockSettingsFlag.HasFlag(
                    DtUpdateTextStampBlockSettingsFlags.Text))
                {
                    // Non-date blocks copy the update text directly when flagged, including a null
                    // text.
                    io_blockInfo.Text = i_updateBlockInfo.Text;
                    convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
                }
            }

            // テキストブロックの詳細設定を反映
            // 詳細５項目
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.FontName))
            {
                // 強調種別フォントが設定できないので記録しておく
                bool isBold = io_blockInfo.TextProperty.IsBold;
                // Bold and italic are read before the font name is set and written back
                // afterwards, so the block keeps its old style whatever the font name setter does.
                bool isItalic = io_blockInfo.TextProperty.IsItalic;
                io_blockInfo.TextProperty.FontName = i_updateBlockInfo.TextProperty.FontName;
                io_blockInfo.TextProperty.IsBold = isBold;
                io_blockInfo.TextProperty.IsItalic = isItalic;
                // A new font name reports a text change so the stamp is re-sized.
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }

            // 描く先にプロパティが作られていない場合はブロックの幅が０のものや、プロパティの無い設定なので、
            // 更新対象もないため、ここでは除外している
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.FontSize)
                && null != io_blockInfo.TextProperty)
            {
                // Only this step checks that the target text property exists; the other font steps
                // expect it to be set.
                io_blockInfo.TextProperty.FontSize = i_updateBlockInfo.TextProperty.FontSize;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }

            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.FontColor))
            {
                SolidColorBrush stampColorBrush = i_updateBlockInfo.TextProperty.FontColor;
                io_blockInfo.TextProperty.FontColor = stampColorBrush;
                // FontColor is the one block result that does not force re-sizing in
                // updateTextStampAnnotationDrawingInfo.
                convertedBlockPropertyType = AnnotationPropertyType.FontColor;
            }

            // 強調種別
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.IsBold))
            {
                // Each style flag copies its single value and reports a text change.
                io_blockInfo.TextProperty.IsBold = i_updateBlockInfo.TextProperty.IsBold;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.IsItalic))
            {
                // Italic follows the same rule as bold.
                io_blockInfo.TextProperty.IsItalic = i_updateBlockInfo.TextProperty.IsItalic;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.IsUnderline))
            {
                // Underline follows the same rule as bold.
                io_blockInfo.TextProperty.IsUnderline = i_updateBlockInfo.TextProperty.IsUnderline;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.IsStrikethrough))
            {
                // Strikethrough follows the same rule as bold.
                io_blockInfo.TextProperty.IsStrikethrough = i_updateBlockInfo.TextProperty.IsStrikethrough;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }

            // 横揃え
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.TextAlignment))
            {
                // The alignment is copied as is here, without the fallback that
                // updateStampBlockDrawingInfoFromSource applies.
                io_blockInfo.TextAlignment = i_updateBlockInfo.TextAlignment;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }

            // 行間
            if (i_updateBlockSettingsFlag.HasFlag(
                DtUpdateTextStampBlockSettingsFlags.LineSpacing))
            {
                // The line spacing is copied as is, including NaN.
                io_blockInfo.LineSpacing = i_updateBlockInfo.LineSpacing;
                convertedBlockPropertyType = AnnotationPropertyType.TextStampDetailSettingsAndText;
            }

            // updateTextStampAnnotationDrawingInfo turns this per-block value into the stamp-level
            // result.
            return convertedBlockPropertyType;
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトの色情報を更新する。
        /// </summary>
        /// <param name="i_newColorBrush">
        /// 新色情報
        /// </param>
        /// <param name="io_drawingInfo">
        /// アノテーション情報
        /// </param>
        private static void updateBaseColor(SolidColorBrush i_newColorBrush, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Only stamp drawing infos of the three stamp kinds change. For other annotations the
            // caller still returns StampColor, but nothing in the drawing info changes.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                // The outline colour and the font colour are both set to the new brush.
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    //  枠線の色を設定
                    io_drawingInfo.ShapeSettings.LineColor = i_newColorBrush;

                    // 文字色に合わせる
                    stampAnnotationDrawingInfo.UpdateFontColor(i_newColorBrush);
                    // サイズ調整を行う設定を戻り値で指定
                    // （背景化する場合はアウトライン形状を大きくする必要があるため）
                    if (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp)
                    {
                        // A plain Stamp is re-sized after a colour change; the V410 text-stamp
                        // kinds are set to no sizing.
                        stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    }
                    else
                    {
                        // The V410 kinds get no sizing here; adjustSetProperty still adjusts their
                        // frame for StampColor.
                        stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.None;
                    }

                }
            }
        }

        /// <summary>
        /// 指定したアノテーションの文字サイズを更新する。
        /// </summary>
        /// <param name="i_newFontSize">
        /// 新しい文字サイズ
        /// </param>
        /// <param name="io_drawingInfo">
        /// 指定したアノテーション
        /// </param>
        private static void updateFontSize(double i_newFontSize, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Font size changes apply only to the three stamp kinds; other drawing infos are left
            // as they are.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                // The kind check repeats the one used by the other stamp font helpers.
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // The whole stamp gets the new size, and sizing is then set so the frame is
                    // recomputed.
                    stampAnnotationDrawingInfo.UpdateFontSize(i_newFontSize);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトのフォント色を更新する。
        /// </summary>
        /// <param name="i_newFontColor">
        /// 新色情報
        /// </param>
        /// <param name="io_drawingInfo">
        /// アノテーション情報
        /// </param>
        private static void updateFontColor(SolidColorBrush i_newFontColor, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Font colour follows the same gate as base colour but leaves the outline colour
            // alone.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // As with base colour, only a plain Stamp gets SpecifiedFontSize; the V410
                    // kinds get None.
                    stampAnnotationDrawingInfo.UpdateFontColor(i_newFontColor);
                    // サイズ調整を行う設定を戻り値で指定
                    // （背景化する場合はアウトライン形状を大きくする必要があるため）
                    if (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp)
                    {
                        // SpecifiedFontSize is set only for a plain Stamp in this helper.
                        stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    }
                    else
                    {
                        stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.None;
                    }
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトのフォント名を更新する。
        /// </summary>
        /// <param name="i_newFontName">
        /// 新しいフォント名
        /// </param>
        /// <param name="io_drawingInfo">
        /// 更新先のアノテーション情報オブジェクト
        /// </param>
        private static void updateFontName(string i_newFontName, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // The name is applied to the whole stamp, and a null name from a failed string cast is
            // passed on as is.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // スタンプ系は1文章なので・・。
                    stampAnnotationDrawingInfo.UpdateFontName(i_newFontName);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトのフォント太字を更新する。
        /// </summary>
        /// <param name="i_newIsBold">
        /// 太字であるか否か
        /// </param>
        /// <param name="io_drawingInfo">
        /// 更新先のアノテーション情報オブジェクト
        /// </param>
        private static void updateIsBold(bool i_newIsBold, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Bold, italic, strikethrough and underline share this pattern: three stamp kinds
            // only, one call on the whole stamp, then re-sizing.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // スタンプ系は1文章なので・・。
                    stampAnnotationDrawingInfo.UpdateIsBold(i_newIsBold);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトのフォントイタリックを更新する。
        /// </summary>
        /// <param name="i_newIsItalic">
        /// イタリックであるか否か
        /// </param>
        /// <param name="io_drawingInfo">
        /// 更新先のアノテーション情報オブジェクト
        /// </param>
        private static void updateIsItalic(bool i_newIsItalic, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Italic follows the same stamp-only gate and re-sizing as bold.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // スタンプ系は1文章なので・・。
                    stampAnnotationDrawingInfo.UpdateIsItalic(i_newIsItalic);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトのフォント打ち消し線を更新する。
        /// </summary>
        /// <param name="i_newIsStrikethrough">
        /// 打ち消し線の有無
        /// </param>
        /// <param name="io_drawingInfo">
        /// 更新先のアノテーション情報オブジェクト
        /// </param>
        private static void updateIsStrikethrough(bool i_newIsStrikethrough, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Strikethrough follows the same stamp-only gate and re-sizing as bold.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // スタンプ系は1文章なので・・。
                    stampAnnotationDrawingInfo.UpdateIsStrikethrough(i_newIsStrikethrough);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary>
        /// 更新先のアノテーション情報オブジェクトの下線を更新する。
        /// </summary>
        /// <param name="i_newIsUnderline">
        /// 下線の有無
        /// </param>
        /// <param name="io_drawingInfo">
        /// 更新先のアノテーション情報オブジェクト
        /// </param>
        private static void updateIsUnderline(bool i_newIsUnderline, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // Underline follows the same stamp-only gate and re-sizing as bold.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = io_drawingInfo as CDtStampAnnotationDrawingInfo;
            if (null != stampAnnotationDrawingInfo)
            {
                if ((io_drawingInfo.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    || (io_drawingInfo.AnnotationType == AnnotationTypes.Stamp))
                {
                    // スタンプ系は1文章なので・・。
                    stampAnnotationDrawingInfo.UpdateIsUnderline(i_newIsUnderline);

                    // サイズ調整を行う設定を戻り値で指定
                    stampAnnotationDrawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                }
            }
        }

        /// <summary> 
        /// 更新先のアノテーション情報オブジェクトの端点の種類を更新する。
        /// </summary>
        /// <param name="i_newLineEndType">
        /// 新しい端点の種類
        /// </param>
        /// <param name="i_propertyType">
        /// プロパティタイプ
        /// </param>
        /// <param name="io_drawingInfo">
        /// アノテーション情報
        /// </param>
        /// <returns>
        /// 更新できたアノテーションプロパティタイプを返却する。
        /// </returns>
        private static AnnotationPropertyType updateLineEndType(LineEndTypes i_newLineEndType,
                                            DtAnnotationPropertyTypes i_propertyType, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // The returned kind depends only on which end was asked for, even if neither cast
            // matches and nothing changes.
            AnnotationPropertyType convertedPropertyType = AnnotationPropertyType.LineEndType;
            // Both casts are made up front; at most the one matching the drawing info is used.
            CDtLineAnnotationDrawingInfo lineAnnotationDrawingInfo = io_drawingInfo as CDtLineAnnotationDrawingInfo;
            CDtTextMemoAnnotationDrawingInfo textMemoAnnotationDrawingInfo = io_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

            // An end change is applied only to line drawing infos; a text memo's end is not set.
            if (i_propertyType == DtAnnotationPropertyTypes.LineEndType)
            {
                convertedPropertyType = AnnotationPropertyType.LineEndType;
                if (null != lineAnnotationDrawingInfo)
                {
                    lineAnnotationDrawingInfo.EndLineType = i_newLineEndType;
                }
            }
            else
            {
                // A start change is written to a text memo's leader line for TextMemo, and to the
                // line drawing info for every other kind.
                convertedPropertyType = AnnotationPropertyType.LineStartType;
                if (io_drawingInfo.AnnotationType == AnnotationTypes.TextMemo)
                {
                    if (null != textMemoAnnotationDrawingInfo)
                    {
                        textMemoAnnotationDrawingInfo.StartLineType = i_newLineEndType;
                    }
                }
                else
                {
                    if (null != lineAnnotationDrawingInfo)
                    {
                        lineAnnotationDrawingInfo.StartLineType = i_newLineEndType;
                    }
                }
            }

            return convertedPropertyType;
        }

        /// <summary>
        /// アノテーション情報が頂点座標設定を持つ場合は、アノテーション描画情報オブジェクトの頂点座標情報を更新する。
        /// </summary>
        /// <param name="i_newVertices">
        /// 新しい頂点座標情報
        /// </param>
        /// <param name="io_drawingInfo">
        /// 頂点座標情報に対応するアノテーション情報
        /// </param>
        /// <returns>
        /// 更新できたアノテーションプロパティタイプを返却する。
        /// </returns>
        private static AnnotationPropertyType updateVerticesPosition(
            IList<Point> i_newVertices, CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // The kind is returned whether or not the drawing info has vertices of interest;
            // adjustSetProperty adjusts nothing for it.
            AnnotationPropertyType convertedPropertyType = AnnotationPropertyType.MoveVerticesPosition;

            // The existing vertices are cleared first, so the new list replaces them in order and
            // nothing is appended to the old points.
            io_drawingInfo.ShapeSettings.VerticesPositions.Clear();
            foreach (Point newVertex in i_newVertices)
            {
                // Each point is copied into the shape settings' own collection rather than storing
                // the caller's list.
                io_drawingInfo.ShapeSettings.VerticesPositions.Add(newVertex);
            }

            return convertedPropertyType;
        }

        /// <summary>
        /// アノテーション情報を変換する。
        /// </summary>
        /// <param name="i_drawingInfo">
        /// 変換するアノテーション情報
        /// </param>
        /// <param name="i_residentWindowManger">
        /// 常駐ウィンドウマネージャ
        /// </param>
        /// <param name="i_restrictRect">
        /// 制約範囲矩形。
        /// </param>
        /// <returns>
        /// 変換されたアノテーション情報
        /// </returns>
        private CDtAbstractAnnotationInfo convertTextDrawingInfoToPDFAnnotationInfo(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo, CDtResidentWindowManager i_residentWindowManger, Rect i_restrictRect)
        {
            // Returns null for non-text types or when no view model or rich text data is built,
            // and the caller skips that null. This is an instance method only because
            // it uses TargetPageNumber.
            CDtAbstractAnnotationInfo convertedInfo = null;
            // Both stay null unless a case below builds them, and both are needed for a
            // conversion.
            CDtAbstractAnnotationViewModel viewModel = null;
            // richTextData collects the sizes measured by the view model, which
            // AdjustTextEditAnnotationInfo needs.
            CDtRichTextData richTextData = null;

            //  アノテーションの種類による分岐
            CDtTextAnnotationDrawingInfo textDrawingInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;
            // The switch builds a view model for each text kind and copies its rendered text and
            // sizes into richTextData.
            switch (i_drawingInfo.AnnotationType)
            {
                //  テキスト　表示サイズの反映用處理に移行。
                case AnnotationTypes.Text:
                    // Plain Text is measured within the page rectangle and uses the 'as' cast
                    // above, which is null for non-text drawing infos.
                    viewModel = CDtTextAnnotationDrawer.GetTextAnnotationViewModel(
                            textDrawingInfo, i_residentWindowManger, i_restrictRect);
                    if (null != viewModel)
                    {
                        CDtTextAnnotationViewModel textViewModel =
                            viewModel as CDtTextAnnotationViewModel;
                        // The rich data is filled only when the view model has the text view model
                        // type.
                        if (null != textViewModel)
                        {
                            // Actual sizes come from the view model's original sizes, and extent
                            // and viewport from its inner text box.
                            richTextData = new CDtRichTextData();
                            richTextData.RichTextDrawData = textViewModel.RichTextDrawData;
                            richTextData.TextboxActualHeight = textViewModel.OriginalHeight;
                            richTextData.TextboxActualWidth = textViewModel.OriginalWidth;
                            richTextData.TextboxExtentHeight = textViewModel.InnerTextBoxExtentHeight;
                            richTextData.TextboxViewportHeight = textViewModel.InnerTextBoxViewportHeight;
                        }
                    }
                    break;

                //  テキストボックス　表示サイズの反映用處理に移行。
                case AnnotationTypes.TextBox:
                // For text boxes and sticky notes, the current frame size is stored as the
                // original size before measuring.
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    // 元の枠の大きさを記録させて、リサイズがあったときに古い大きさを比較できるように情報を保持させる。
                    textDrawingInfo.OriginalWidth = i_drawingInfo.Width;
                    // The original height is stored before the view model is built.
                    textDrawingInfo.OriginalHeight = i_drawingInfo.Height;
                    // The text box view model is built from the drawing info that now holds these
                    // original sizes.
                    viewModel = CDtTextAnnotationDrawer.GetTextBoxAnnotationViewModel(
                            textDrawingInfo, i_residentWindowManger, i_restrictRect);
                    if (null != viewModel)
                    {
                        CDtTextAnnotationViewModel textViewModel =
                            viewModel as CDtTextAnnotationViewModel;
                        if (null != textViewModel)
                        {
                            richTextData = new CDtRichTextData();
                            richTextData.RichTextDrawData = textViewModel.RichTextDrawData;
                            richTextData.TextboxActualHeight = textViewModel.OriginalHeight;
                            richTextData.TextboxActualWidth = textViewModel.OriginalWidth;
                            richTextData.TextboxExtentHeight = textViewModel.InnerTextBoxExtentHeight;
                            richTextData.TextboxViewportHeight = textViewModel.InnerTextBoxViewportHeight;
                        }
                    }
                    break;

                // テキストメモ
                case AnnotationTypes.TextMemo:
                    ((i_drawingInfo as CDtTextMemoAnnotationDrawingInfo)).BoxOriginalWidth =
                    ((i_drawingInfo as CDtTextMemoAnnotationDrawingInfo)).BoxWidth;
                    ((i_drawingInfo as CDtTextMemoAnnotationDrawingInfo)).BoxOriginalHeight =
                    ((i_drawingInfo as CDtTextMemoAnnotationDrawingInfo)).BoxHeight;
                    // Text memos record their box size the same way, and their view model is built
                    // without the page rectangle.
                    viewModel = CDtTextAnnotationDrawer.GetTextMemoAnnotationViewModel(
                            i_drawingInfo as CDtTextMemoAnnotationDrawingInfo, i_residentWindowManger);
                    if (null != viewModel)
                    {
                        CDtTextMemoAnnotationViewModel textViewModel =
                            viewModel as CDtTextMemoAnnotationViewModel;
                        if (null != textViewModel)
                        {
                            // Memo rich data has only the actual sizes; extent and viewport
                            // heights are not set.
                            richTextData = new CDtRichTextData();
                            richTextData.RichTextDrawData = textViewModel.RichTextDrawData;
                            richTextData.TextboxActualHeight = textViewModel.OriginalHeight;
                            richTextData.TextboxActualWidth = textViewModel.OriginalWidth;
                        }
                    }
                    break;

                // Other kinds build nothing, so the method returns null for them.
                default:
                    // 何もしない
                    break;
            }

            // テキストアノテーションの設定値を、保存データ用の情報へ変換する。
            if ((null != viewModel) && (null != richTextData))
            {
                // プロパティ変更を戻り値のクラスに通知するための処理
                convertedInfo = CDtAdjustValueUtility.AdjustTextEditAnnotationInfo(
                                this.TargetPageNumber,
                                i_drawingInfo,
                                richTextData);
            }

            // The result is null unless both the view model and the rich data exist; DoAction then
            // leaves that annotation out.
            return convertedInfo;
        }

        #endregion // private Methods

        #endregion Method
    }
}
