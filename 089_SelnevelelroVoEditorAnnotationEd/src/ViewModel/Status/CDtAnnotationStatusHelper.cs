namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Selnevel.iW.Common.Library.Log;

    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using Selnevel.elroVo.Library.UI;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// 状態操作クラスのヘルパークラス
    /// </summary>
    internal static class CDtAnnotationStatusHelper
    {
        #region 定数
        /// <summary>型名CDtAnnotationStatusHelper</summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationStatusHelper";

        /// <summary>日付孤式の履歴のファイル名</summary>
        private const string DATE_PATTERN_HISTORY_XML_FILENAME = "DatePatternHistory.xml";

        #endregion 定数
        #region 判定メソッド

        /// <summary>
        /// テキスト選択モードであるか取得
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool IsManuscriptTextSelectMode(CDtAnnotationStatusContext i_context)
        {
            // The mode is read through CurrentProperty here, unlike the string-based
            // Common.IsCurrentEditMode checks used further down.
            DtEditMode editMode = i_context.CurrentProperty.CurrentEditMode;
            // Only the three manuscript modes qualify, so every insert mode except
            // InsertManuscript returns false here.
            if (editMode == DtEditMode.SearchManuscript || editMode == DtEditMode.SelectManuscript || editMode == DtEditMode.InsertManuscript)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 挿入・作成モードであるか
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool IsInsertMode(CDtAnnotationStatusContext i_context)
        {
            // Five insert-style modes count; InsertManuscript is in this list and also in
            // IsManuscriptTextSelectMode, so both methods can return true for the same mode.
            DtEditMode editMode = i_context.CurrentProperty.CurrentEditMode;
            if (editMode == DtEditMode.InsertAnnotation || editMode == DtEditMode.InsertManuscript ||
                editMode == DtEditMode.InsertTemporarySignature || editMode == DtEditMode.InsertBySelectingVertex ||
                editMode == DtEditMode.InsertFavoriteAnnotation)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 注釈に対し、ヒットテストが可能か取得
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool CanHitAnnotation(CDtAnnotationStatusContext i_context)
        {
            // This result is passed into the PDFModel queries in two GetAnnotation overloads and
            // in GetOperatableCursorInfo, so changing these rules changes what those calls return.
            if (i_context.Common.DisplayedAnnotation == false)
            {
                // 注釈を非表示にしている場合
                return false;
            }

            // The mode is matched by the string name "Signature", the same name that
            // CanCloseSignatureMode and CanEditCertificate use.
            if (i_context.Common.IsCurrentEditMode("Signature"))
            {
                // 署名モードの場合
                return false;
            }

            // 上記以外は選択可能な状態とする
            return true;
        }

        /// <summary>
        /// モデルアクセスができるか判定
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool CanModelAccess(CDtAnnotationStatusContext i_context)
        {
            // Checked left to right and stopped at the first failure: an invalid or ending
            // context, no document model in Common, or no bound PDFModel each makes the model
            // inaccessible; CanEditCertificate builds on this result.
            if (i_context.Common.IsValid == false ||
               i_context.Common.IsEnding == true ||
               i_context.Common.ExistsDocumentModel() == false ||
               i_context.PDFModel == null)
            {
                // ドキュメント情報の持っていない場合
                return false;
            }

            return true;
        }

        /// <summary>
        /// 活性状態判定用メソッド
        /// </summary>
        /// <param name="i_context">状態クラスのコンテキスト</param>
        /// <param name="i_currentMode">対象モード</param>
        /// <returns>対象モードでない場合、常にfalse</returns>
        internal static bool CanPrepareAddObject(CDtAnnotationStatusContext i_context, string i_currentMode)
        {
            // 以下の条件に合致した場合量に追加オブジェクト作成状態
            // ①対象モードであること
            // ②PDFModelのバインドが完了していて使用可能な状態である
            // ③表示できるページ数が１以上存在する
            // ④署名選択モードでない場合
            return i_context.Common.IsCurrentEditMode(i_currentMode) &&
                   i_context.PDFModel != null &&
                   0 < i_context.Common.PageCount &&
                   i_context.CurrentEditMode != DtEditMode.SelectTemporarySignature;
        }

        /// <summary>
        /// コマンドがアクティブになるかを判定するメソッド
        /// </summary>
        /// <param name="i_context">対象状態クラスのコンテキスト</param>
        /// <param name="i_capability">コマンドに紐づいているcapability</param>
        /// <param name="i_isInsertTracking">トラッキング中であるかのフラグ</param>
        /// <returns>コマンドがアクティブになるとき：true</returns>
        internal static bool CanEditOperation(CDtAnnotationStatusContext i_context, DtAnnotationCapabilities i_capability, bool i_isInsertTracking)
        {
            // The guard needs an editable document with at least one page, both PDFModel and
            // EditManager present, and no insert tracking running; because && short-circuits,
            // EditManager is known to be non-null before the capability call below. Example: with
            // PageCount 0 this returns false without looking at the selection.
            bool canAvalables = i_context.Common.IsEditableDocument &&
                                 0 < i_context.Common.PageCount &&
                                 i_context.PDFModel != null &&
                                 i_context.EditManager != null &&
                                 !i_isInsertTracking;

            if (!canAvalables)
            {
                return false;
            }

            // Once the guard passes, the answer comes only from EditManager's check of the
            // requested capability against the current selection.
            return i_context.EditManager.CheckSelectedCapability(i_capability, false);
        }

        /// <summary>
        /// 貼り付け操作が可能かチェック
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_dataFormat">クリップボードデータ</param>
        /// <param name="i_isInsertTracking">トラッキング中であるかのフラグ</param>
        /// <returns>判定結果</returns>
        internal static bool CanPasteFormat(CDtAnnotationStatusContext i_context, DtHandlingDataFormats? i_dataFormat, bool i_isInsertTracking)
        {
            // Same guard as CanEditOperation; a null i_dataFormat is not rejected here but handed
            // on unchanged to CanPasteAnnotation.
            bool ableOperate = i_context.Common.IsEditableDocument &&
                                                               0 < i_context.Common.PageCount &&
                                                               i_context.PDFModel != null &&
                                                               i_context.EditManager != null &&
                                                               !i_isInsertTracking;

            if (!ableOperate)
            {
                return false;
            }

            // Whether the clipboard format can be pasted is decided entirely by EditManager once
            // the guard passes.
            return i_context.EditManager.CanPasteAnnotation(i_dataFormat);
        }

        /// <summary>
        /// 選択オブジェクトの後続ページへの貼り付けができるか判定
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_isInsertTracking">トラッキング中であるかのフラグ</param>
        /// <returns>判定結果</returns>
        internal static bool CanSubsequentPagesPaste(CDtAnnotationStatusContext i_context, bool i_isInsertTracking)
        {
            // 最終ページの場合はFalse
            if (i_context.Common.CurrentPageIndex == i_context.Common.PageCount - 1)
            {
                // Page indices are zero-based against PageCount, so with 5 pages index 4 is the
                // last and gives false. With 0 pages PageCount - 1 is -1, and the CanEditOperation
                // call below still returns false because it needs at least one page. In every
                // other case the answer is whether the selection has the Copy capability.
                return false;
            }

            // 選択オブジェクトの中に、コピー権限がないものがある場合はFalse
            return CanEditOperation(i_context, DtAnnotationCapabilities.Copy, i_isInsertTracking);
        }

        /// <summary>
        /// 文字注釈および注釈の線系情報のプロパティを変更できるかの判定
        /// </summary>
        /// <param name="i_context">状態クラスのコンテキスト</param>
        /// <param name="i_isTextSeries">文字注釈カテゴリのプロパティ変更か否か</param>
        /// <param name="i_type">プロパティ項目</param>
        /// <returns>判定結果</returns>
        internal static bool CanChangeProperty(CDtAnnotationStatusContext i_context, bool i_isTextSeries, DtAnnotationPropertyTypes i_type)
        {
            // Starts as true, so the change is allowed unless a check flags the selection and the
            // user then does not answer Yes.
            bool ableChanged = true;

            // There is no catch block, so an exception from a selection check or the dialog
            // reaches the caller, and the finally block still logs the current value of
            // ableChanged.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context, i_isTextSeries, i_type);

                // Set by whichever check runs; once a check sets it to true, the line-end check
                // below is skipped.
                bool errorCheck = false;

                // 文字注釈カテゴリーのプロパティ
                if (i_isTextSeries)
                {
                    // 他のアプリケーションで編集された注釈が選択中であるかチェック
                    errorCheck = i_context.SelectionManager.IsLastEditedAnotherApplicationSelected(false);
                }
                else
                {
                    // 注釈の線系情報のプロパティ
                    // 線スタイルの情報
                    if (!i_type.Equals(DtAnnotationPropertyTypes.LineType))
                    {
                        // 線種以外の設定が対象の場合のみ判定
                        errorCheck = i_context.SelectionManager.IsUnknownLineStyleSelected(false);
                    }

                    // 選択中の注釈に線端種類の情報が不明なものがないかチェック
                    if (!errorCheck)
                    {
                        // 始点（線スタート情報）
                        bool chkLineStart = i_type.Equals(DtAnnotationPropertyTypes.LineStartType) ? false : true;

                        // 終点（線終点情報）
                        bool cehkLineEnd = i_type.Equals(DtAnnotationPropertyTypes.LineEndType) ? false : true;

                        // The side being changed is left out of the line-end check. LineStartType
                        // passes (false, true), so only unknown end types block it; LineEndType
                        // passes (true, false); every other type checks both ends. LineType also
                        // skipped the line-style check above, so a LineType change is judged only
                        // on line ends.
                        errorCheck = i_context.SelectionManager.IsUnknownLineEndTypeSelected(chkLineStart, cehkLineEnd, false);
                    }
                }

                // The user is asked only when a check flagged the selection; the message ID is
                // passed together with an empty string argument.
                if (errorCheck)
                {
                    // メッセージダイアログを表示
                    DtMessageResult msgResult = CDtShowMessageBox.ShowMessageBox("MG_ANO_0111", string.Empty);
                    // Any result other than Yes makes the method return false, so the caller
                    // should not apply the property change.
                    if (DtMessageResult.Yes != msgResult)
                    {
                        ableChanged = false;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ableChanged);
            }

            // Reached only when nothing threw; true means either that no check fired or that the
            // user chose Yes.
            return ableChanged;
        }

        /// <summary>
        /// テキスト編集メソッド
        /// </summary>
        /// <param name="i_context">状態クラスのコンテキスト</param>
        /// <returns>活性状態:true, 非活性状態:false</returns>
        internal static bool IsEditingText(CDtAnnotationStatusContext i_context)
        {
            // Stays false for an empty selection, because with a count of 0 the loop body never
            // runs.
            bool editing = false;

            // 選択数
            int selectedCount = i_context.SelectionManager.GetSelectedAnnotationCount(false);

            // The selection count is read once before the loop, and items are fetched by index
            // from 0 to count - 1.
            for (int loop = 0; loop < selectedCount; loop++)
            {
                CDtAbstractAnnotationViewModel selectedAnnotation = i_context.SelectionManager.GetSelectedAnnotationViewModelFromIndex(loop);
                // A break inside this switch only leaves the switch and falls through to the
                // editing check below; continue skips that check and moves on to the next selected
                // item.
                switch (selectedAnnotation.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:         // 注釈文字入力
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.TextMemo:
                        // Text-like types count only if the view model implements
                        // IDtTextEditableAnnotationViewModel; otherwise the item is skipped.
                        IDtTextEditableAnnotationViewModel editAnnotation = selectedAnnotation as IDtTextEditableAnnotationViewModel;
                        if (editAnnotation == null)
                        {
                            // テキスト編集するアノテーションでないなら続行
                            continue;
                        }

                        // editing is overwritten for each matching item, but the loop exits as
                        // soon as it becomes true, so a later item that is not being edited cannot
                        // reset it.
                        editing = editAnnotation.IsEditing;
                        break;
                    case AnnotationTypes.TextNote:
                        // A TextNote counts only while its popup is visible and it is a
                        // CDtManuscriptTextAnnotationViewModel; otherwise editing keeps its
                        // earlier value, which is false because the loop would already have exited
                        // on true.
                        if (selectedAnnotation.IsPopupVisible)
                        {
                            CDtManuscriptTextAnnotationViewModel manuscriptTextInPopup = selectedAnnotation as CDtManuscriptTextAnnotationViewModel;
                            if (manuscriptTextInPopup != null)
                            {
                                editing = manuscriptTextInPopup.IsEditing;
                            }
                        }

                        break;
                    default:
                        // Other annotation types are not checked for text editing and are skipped.
                        continue;
                }

                // 一つでも文字入力状態であった場合処理抜け
                if (editing)
                {
                    // Example: for the selection [line, TextBox not editing, TextNote with a
                    // visible popup that is editing], the loop skips the line, sets editing false
                    // for the TextBox, sets it true for the TextNote and exits here.
                    break;
                }
            }

            // True as soon as any selected text-capable annotation is being edited; false when the
            // selection is empty or none is being edited.
            return editing;
        }

        /// <summary>
        /// テキスト編集メソッド
        /// </summary>
        /// <param name="i_context">状態クラスのコンテキスト</param>
        /// <param name="i_ID">対象ID</param>
        /// <returns>活性状態:true, 非活性状態:false</returns>
        internal static bool IsEditingText(CDtAnnotationStatusContext i_context, uint i_ID)
        {
            // Checks one selected annotation by ID using the same type rules as the overload
            // above; an ID not found in the selection gives null and so false.
            bool editing = false;

            // 対象IDの選択注釈
            CDtAbstractAnnotationViewModel selectedAnnotation = i_context.SelectionManager.GetSelectedAnnotationViewModelFromID(i_ID);
            if (selectedAnnotation != null)
            {
                switch (selectedAnnotation.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:         // 注釈文字入力
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.TextMemo:
                        IDtTextEditableAnnotationViewModel editAnnotation = selectedAnnotation as IDtTextEditableAnnotationViewModel;
                        // Unlike the loop overload, a break is enough here because there is no
                        // next item, and editing stays false.
                        if (editAnnotation == null)
                        {
                            // テキスト編集するアノテーションでないなら何もしない
                            break;
                        }

                        editing = editAnnotation.IsEditing;
                        break;
                    case AnnotationTypes.TextNote:
                        if (selectedAnnotation.IsPopupVisible)
                        {
                            CDtManuscriptTextAnnotationViewModel manuscriptTextInPopup = selectedAnnotation as CDtManuscriptTextAnnotationViewModel;
                            if (manuscriptTextInPopup != null)
                            {
                                editing = manuscriptTextInPopup.IsEditing;
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            return editing;
        }

        /// <summary>
        /// 署名モードを閉じれるか判定
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool CanCloseSignatureMode(CDtAnnotationStatusContext i_context)
        {
            // All five must hold: a valid context, the mode named "Signature", an editable
            // document, a bound PDFModel and at least one page.
            return i_context.Common.IsValid &&
                   i_context.Common.IsCurrentEditMode("Signature") &&
                   i_context.Common.IsEditableDocument &&
                   i_context.PDFModel != null &&
                   0 < i_context.Common.PageCount;
        }

        /// <summary>
        /// 電子証明書を編集できるか判定
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool CanEditCertificate(CDtAnnotationStatusContext i_context)
        {
            // Signature mode is checked first, so CanModelAccess only runs in that mode; unlike
            // CanCloseSignatureMode, this does not require an editable document.
            return i_context.Common.IsCurrentEditMode("Signature") && CanModelAccess(i_context);
        }

        /// <summary>
        /// 文字検索できるか判定
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>判定結果</returns>
        internal static bool CanSearchWord(CDtAnnotationStatusContext i_context)
        {
            // The protection-mode check runs first, and the remaining conditions are evaluated
            // only when it passes.
            bool can = i_context.Common.CanExecuteExceptProtectionMode();
            if (can)
            {
                // Search also needs a valid context, the mode named "Annotation" and a bound
                // PDFModel.
                can = i_context.Common.IsValid &&
                      i_context.Common.IsCurrentEditMode("Annotation") &&
                      i_context.PDFModel != null;
            }

            return can;
        }

        #endregion 判定メソッド
        #region PDFModelからコンポーネントデータ取得メソッド

        /// <summary>
        /// PDFModelから注釈データを取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>描画情報</returns>
        internal static IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(CDtAnnotationStatusContext i_context, int i_pageNumber)
        {
            // Returns null, not an empty list, when no PDFModel is bound, so callers must handle
            // null.
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0}", i_pageNumber);

                if (i_context.PDFModel != null)
                {
                    // The page number is passed along with document editability and the current
                    // CanHitAnnotation result, which is evaluated again on each call.
                    drawingInfo = i_context.PDFModel.GetAnnotation(i_pageNumber, i_context.Common.IsEditableDocument, CanHitAnnotation(i_context));
                }
            }
            finally
            {
                // The end log runs in finally, so it also records a null result, or runs while an
                // exception from the model is propagating.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfo);
            }

            return drawingInfo;
        }

        /// <summary>
        /// PDFModelから指定すべき位置にある注釈データを取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_position">対象位置</param>
        /// <returns>描画情報</returns>
        internal static IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(CDtAnnotationStatusContext i_context, int i_pageNumber, System.Windows.Point i_position)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_position);

                if (i_context.PDFModel != null)
                {
                    // Same as the page-wide overload but limited to annotations at i_position; the
                    // result is null when no model is bound.
                    drawingInfo = i_context.PDFModel.GetAnnotation(i_pageNumber, i_position, i_context.Common.IsEditableDocument, CanHitAnnotation(i_context));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfo);
            }

            return drawingInfo;
        }

        /// <summary>
        /// PDFModelから指定した注釈の情報を取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationIDs">注釈ID</param>
        /// <returns>描画情報</returns>
        internal static IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(CDtAnnotationStatusContext i_context, int i_pageNumber, IList<uint> i_annotationIDs)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotation", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_annotationIDs);

                if (i_context.PDFModel != null)
                {
                    // This ID-based overload passes no CanHitAnnotation result, unlike the two
                    // overloads above.
                    drawingInfo = i_context.PDFModel.GetAnnotation(i_pageNumber, i_annotationIDs, i_context.Common.IsEditableDocument);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotation", "Return = {0}", drawingInfo);
            }

            return drawingInfo;
        }

        /// <summary>
        /// PDFModelからグループ設定されている場合は最大最小の矩形を含める注釈の情報を
        /// 指定した注釈の情報を取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationIDs">注釈ID</param>
        /// <returns>描画情報</returns>
        internal static IList<CDtAbstractAnnotationDrawingInfo> GetAnnotationOnWholeGroup(CDtAnnotationStatusContext i_context, int i_pageNumber, IList<uint> i_annotationIDs)
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_annotationIDs);

                if (i_context.PDFModel != null)
                {
                    // Calls the model's whole-group query with the same arguments as the ID-based
                    // GetAnnotation; the result is null when no model is bound.
                    drawingInfo = i_context.PDFModel.GetAnnotationOnWholeGroup(i_pageNumber, i_annotationIDs, i_context.Common.IsEditableDocument);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Return = {0}", drawingInfo);
            }

            return drawingInfo;
        }

        /// <summary>
        /// PDFModelから縦書き日付印イメージを取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_args">オブジェクト作成のための各種プロパティを登録したクラス</param>
        /// <returns>印影イメージ</returns>
        internal static BitmapImage GetVerticalTextStampImage(CDtAnnotationStatusContext i_context, CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            BitmapImage image = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context);

                if (i_context.PDFModel != null)
                {
                    // i_args is passed through unchecked; image stays null when no PDFModel is
                    // bound.
                    image = i_context.PDFModel.GetVerticalTextStampImage(i_args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }

            return image;
        }

        /// <summary>
        /// 指定位置でのPDFModelから操作対象のカーソルの情報の情報を取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_position">カーソルの位置</param>
        /// <returns>操作対象のカーソルの情報</returns>
        internal static CDtOperatableCursorInfo GetOperatableCursorInfo(CDtAnnotationStatusContext i_context, Point i_position)
        {
            CDtOperatableCursorInfo operatableCursorInfo = null;

            // There is no logging wrapper here, and null is returned when no model is bound.
            if (i_context.PDFModel != null)
            {
                // Only SelectManuscript and InsertManuscript set this flag; SearchManuscript,
                // which IsManuscriptTextSelectMode accepts, leaves it false.
                bool targetTextAnnotation = false;

                // 文字注釈手描き文字入力する時はtrue
                if (i_context.CurrentEditMode == DtEditMode.SelectManuscript ||
                    i_context.CurrentEditMode == DtEditMode.InsertManuscript)
                {
                    targetTextAnnotation = true;
                }

                // ちらつき防止の為、判定を外部から取得し渡す
                bool isHitTest = CanHitAnnotation(i_context);

                // The query always uses the current page index from Common rather than a page
                // chosen by the caller.
                operatableCursorInfo
                    = i_context.PDFModel.GetOperatableCursorInfo(i_context.Common.CurrentPageIndex, i_position, targetTextAnnotation, isHitTest);
            }

            return operatableCursorInfo;
        }

        /// <summary>
        /// PDFModelから指定範囲内の文字情報を取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_startPosition">検索始点</param>
        /// <param name="i_endPosition">検索終点</param>
        /// <returns>文字情報</returns>
        internal static CDtTextSelectionPropertySettings GetManuscriptTextInfo(CDtAnnotationStatusContext i_context, Point i_startPosition, Point i_endPosition)
        {
            CDtTextSelectionPropertySettings textSelectionPropertySettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Argument1 = {0} : Argument2 = {1}", i_startPosition, i_endPosition);

                if (i_context.PDFModel != null)
                {
                    // The range overload passes the current page and both points to the model and
                    // returns null when no model is bound.
                    textSelectionPropertySettings = i_context.PDFModel.GetManuscriptTextInfo(i_context.Common.CurrentPageIndex, i_startPosition, i_endPosition);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Return = {0}", textSelectionPropertySettings);
            }

            return textSelectionPropertySettings;
        }

        /// <summary>
        /// PDFModelから指定範囲内の文字情報を取得するメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_textInfo">選択文字</param>
        /// <returns>文字情報</returns>
        internal static CDtTextSelectionPropertySettings GetManuscriptTextInfo(CDtAnnotationStatusContext i_context, IList<CDtManuscriptTextInfo> i_textInfo)
        {
            CDtTextSelectionPropertySettings textSelectionPropertySettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Argument1 = {0}", i_textInfo);

                if (i_context.PDFModel != null)
                {
                    // This overload takes character info that has already been collected instead
                    // of a point range, and it still uses the current page.
                    textSelectionPropertySettings = i_context.PDFModel.GetManuscriptTextInfo(i_context.Common.CurrentPageIndex, i_textInfo);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetManuscriptTextInfo", "Return = {0}", textSelectionPropertySettings);
            }

            return textSelectionPropertySettings;
        }

        /// <summary>
        /// PDFModelから指定した注釈のロゴに使用される画像を取得する
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationID">注釈ID</param>
        /// <returns>描画情報</returns>
        internal static string GetAnnotationLogoImage(CDtAnnotationStatusContext i_context, int i_pageNumber, uint i_annotationID)
        {
            // Starts as an empty string, so without a model the caller gets an empty string
            // instead of null, unlike the other accessors here.
            string iconPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".GetAnnotationLogoImage", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_annotationID);

                if (i_context.PDFModel != null)
                {
                    iconPath = i_context.PDFModel.GetAnnotationLogoImage(i_pageNumber, i_annotationID);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".GetAnnotationLogoImage", "Return = {0}", iconPath);
            }

            return iconPath;
        }

        /// <summary>
        /// システム設定クラスから作成者を読み込む
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <returns>作成者をシステム設定クラスから読み込んだ文字列</returns>
        internal static string GetSystemSettingAuthorName(CDtAnnotationStatusContext i_context)
        {
            // The Environment.UserName default is replaced whenever GetSystemSettingsAuthorName
            // returns, so it only shows up in the end log if an exception escapes.
            string authorName = Environment.UserName;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context);

                if (i_context.SystemSettingsManager == null)
                {
                    // Creates the settings manager on first use; because this runs only when the
                    // manager is null, InitializeSystemSettingsManager takes its create branch
                    // here, not the reload branch.
                    InitializeSystemSettingsManager(i_context);
                }

                authorName = i_context.SystemSettingsManager.GetSystemSettingsAuthorName();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", authorName);
            }

            return authorName;
        }

        /// <summary>
        /// システム設定管理クラスの初期化
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        internal static void InitializeSystemSettingsManager(CDtAnnotationStatusContext i_context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context);

                // システム設定管理クラスの作成
                if (i_context.SystemSettingsManager == null)
                {
                    // With no manager yet, the context creates one; when one already exists, it
                    // rereads its settings instead, so a direct call to this method refreshes the
                    // manager rather than replacing it.
                    i_context.CreateSystemSettingsManager();
                }
                else
                {
                    i_context.SystemSettingsManager.ReloadSettings();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定範囲の画像取得
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_snipRect">取得矩形</param>
        /// <param name="i_vertexGeometry">画像マスクを作成するためのgeometry</param>
        /// <param name="i_resolution">解像度</param>
        /// <returns>結果</returns>
        internal static bool SnipPageImage(
            CDtAnnotationStatusContext i_context,
            Rect i_snipRect,
            Geometry i_vertexGeometry,
            int i_resolution)
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".SnipPageImage", "{0}, {1}, {2}", i_snipRect, i_vertexGeometry, i_resolution);

                // EditManager is called without a null check and gets the current page index; if
                // the call throws, the end log records false and the exception propagates.
                result = i_context.EditManager.SnipPageImage(i_context.Common.CurrentPageIndex, i_snipRect, i_vertexGeometry, i_resolution);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".SnipPageImage", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 選択文字抜き出しメソッド
        /// </summary>
        /// <param name="i_context">コンテキスト</param>
        /// <param name="i_textInfo">選択文字</param>
        internal static void CopyText(CDtAnnotationStatusContext i_context, IList<CDtManuscriptTextInfo> i_textInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".CopyText", "Argument1 = {0}", i_textInfo);

                // Text is taken from the current page using the given character info and placed on
                // the clipboard under TextAnnotationFormat.
                string text = i_context.PDFModel.GetManuscriptText(i_context.Common.CurrentPageIndex, i_textInfo);

                i_context.ClipboardData.SetHandleableData(DtHandlingDataFormats.TextAnnotationFormat, text);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // throw; rethrows the same exception with its original stack trace after logging,
                // so callers still see the failure.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".CopyText");
            }
        }

        /// <summary>
        /// 注釈設定情報ファイルを保存
        /// </summary>
        /// <param name="i_context">対象のコンテキスト</param>
        internal static void SaveConfigAnnotationData(CDtAnnotationStatusContext i_context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".SaveConfigAnnotationData");

                // Saves the context's SettingsManager through CDtAnnotationConfigUtility.
                CDtAnnotationConfigUtility.SaveConfigAnnotation(i_context.SettingsManager);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers get no sign that saving failed.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".SaveConfigAnnotationData");
            }
        }

        /// <summary>
        /// 日付の孤式の履歴に追加する
        /// </summary>
        /// <param name="i_maxHistoryCount">登録最大数</param>
        /// <param name="i_dateSettingsDatas">追加対象の孤式のリスト</param>
        internal static void AddedDateHistoryCollection(int i_maxHistoryCount, IList<CDtDateSettingsData> i_dateSettingsDatas)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_maxHistoryCount, i_dateSettingsDatas);

                // A new history object for the date-pattern XML file, using the given maximum
                // count, is built on every call.
                IDtHistorySettingData historySetting = new CDtHistorySettingData(DATE_PATTERN_HISTORY_XML_FILENAME, i_maxHistoryCount);

                if (i_dateSettingsDatas != null && 0 < i_dateSettingsDatas.Count)
                {
                    // Only the first entry is added and any further entries are ignored; a null
                    // list, an empty list or a null first entry adds nothing. Example: with three
                    // entries, only index 0 reaches AddHistory.
                    CDtDateSettingsData dateData = i_dateSettingsDatas[0];

                    if (dateData != null)
                    {
                        historySetting.AddHistory(dateData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from building or writing the history are logged and not rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 登録された印影画像情報を出力する
        /// </summary>
        /// <param name="i_tempPath">画像ファイルを有する一時ファイルのパス</param>
        internal static void SaveImpressionData(string i_tempPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".SaveImpressionData");

                // The three flags are OR-ed into one value, so one MergeData call merges the
                // author, the signature file name and the impression list from i_tempPath.
                const DtMergeSystemFile mergeFlag
                    = DtMergeSystemFile.AddAuthor |
                      DtMergeSystemFile.AddSignatureFileName |
                      DtMergeSystemFile.AddImpressionList;

                CDtFileControlCommon.MergeData(mergeFlag, i_tempPath);
            }
            catch (Exception ex)
            {
                // Merge failures are logged and swallowed.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".SaveImpressionData");
            }
        }

        /// <summary>
        /// ユーザーデータマネージャのデーター読み込み状態が変更されたときのハンドラ。
        /// 読み込み中でない場合のみ、
        /// WPFの再評価を促すイベントを発生させる。
        /// </summary>
        /// <param name="i_context">コンテキスト。</param>
        internal static void ChangedUserDataIsLoading(CDtAnnotationStatusContext i_context)
        {
            // WPF is asked to re-query commands only after loading has finished;
            // InvalidateRequerySuggested makes CommandManager raise RequerySuggested so that
            // command CanExecute states are evaluated again.
            if (i_context.UserDataManager.IsLoadingData == false)
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion PDFModelからコンポーネントデータ取得メソッド
    }
}
