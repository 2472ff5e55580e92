/*
 * Moves a shared status context between insert, select and manuscript edit modes by writing its
 * CurrentEditMode and CurrentAnnotationSettings. PrepareAddAnnotation and PrepareAddSignature
 * fetch the settings object for a type from the context's settings manager, fold the caller's data
 * into it through utility classes, set the author, and only then store the settings and switch the
 * mode. CancelAddAnnotation and CancelSelectAreaMode move the context back out of those modes.
 * SetCurrentAnnotationSettings and SetStickyNoteColorSettings write settings or sticky-note
 * colours onto the same context. Every method except SetStickyNoteColorSettings logs its end in a
 * finally block, so the end is logged even when an exception escapes.
 */
using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    /// <summary>
    /// アノテーション編集モード変更ヘルパークラス
    /// </summary>
    internal static class CDtAnnotationCurrentModeChangeHelper
    {
        #region フィールド
        /// <summary>クラス名</summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationCurrentModeChangeHelper";
        #endregion

        #region internalメソッド
        /// <summary>
        /// アノテーション挿入準備
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_annotationData">アノテーションデータ</param>
        /// <param name="i_context">ステータスコンテキスト</param>
        internal static void PrepareAddAnnotation(AnnotationTypes i_annotationType, object i_annotationData, CDtAnnotationStatusContext i_context)
        {
            // There is no catch here, so an ArgumentException from the default case reaches the
            // caller with the context untouched, after the end log is written.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_annotationType, i_annotationData, i_context);

                //--- 挿入準備

                //--- 編集対象のアノテーション設定取得
                var s = i_context.SettingsManager.GetAnnotationSettings(i_annotationType);
                // Each as-cast gives null when the settings are of another class, and each case
                // below uses only the cast that matches its type; for Image, for example, stp and
                // tstp are never read.
                var img = s as CDtImageAnnotationSettings;
                var stp = s as CDtStampAnnotationSettings;
                var tstp = s as CDtTextStampAnnotationSettings;
                //---- 挿入情報反映
                var strData = i_annotationData as string;
                // The data's class depends on the type: a string, CDtStampData,
                // CDtDateSettingsData or CDtFavoriteAnnotationData. Any cast that does not match
                // yields null instead of throwing.
                var stpData = i_annotationData as CDtStampData;
                // Starts true so that types with nothing to reflect go straight to the mode
                // switch. Cases that reflect data overwrite it with the utility's result, and
                // false leaves the context unchanged.
                bool isRefrect = true;
                switch (i_annotationType)
                {
                    case AnnotationTypes.Image:
                        isRefrect = CDtImageDataUtility.ReflectImageData(strData, img);
                        break;
                    // A date stamp accepts either a CDtDateSettingsData or a plain string, and
                    // prefers the settings object when the data is one. Both calls pass the
                    // current local time and false.
                    case AnnotationTypes.DateStamp:
                        var stpDateSettingData = i_annotationData as CDtDateSettingsData;
                        if (stpDateSettingData != null)
                        {
                            isRefrect = CDtUserStampDataUtility.ReflectStampDateText(stpDateSettingData, false, DateTime.Now, stp);
                        }
                        else
                        {
                            isRefrect = CDtUserStampDataUtility.ReflectStampDateText(strData, false, DateTime.Now, stp);
                        }
                        break;
                    case AnnotationTypes.ImageStamp:
                        // Image stamp data is written into the image settings cast, with true as
                        // the flag, unlike the date stamp path.
                        isRefrect = CDtUserStampDataUtility.ReflectImageStampDataToSettings(stpData, true, img);
                        break;
                    // Both text stamp layouts share one path: the stamp data updates the settings
                    // first, and the default font name is applied after that.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        //--- 文字スタンプは対象のデータ情報を元にスタンプ設定を更新する
                        isRefrect = CDtUserStampDataUtility.ReflectTextStampDataToSettings(stpData, tstp);
                        //--- テキストスタンプのデフォルトフォント取得
                        CDtUserStampDataUtility.ReflectTextStampDefaultFontName(tstp);
                        break;
                    // These types are listed only so that they skip the default case. Any
                    // AnnotationTypes member that needs no data must get a case here, or preparing
                    // it throws.
                    case AnnotationTypes.StickyNote:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Arrow:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.Link:
                    case AnnotationTypes.ManuscriptText:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.Callout:
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.StickyNoteM:
                        //--- その他の種別は取得した設定をそのまま使用する
                        break;
                    // Any member not listed above lands here, for example Unknown or Signature,
                    // which has its own method.
                    default:
                        CDtDefines.LOGGER.LogError("i_annotationTypeが不正です", i_annotationType);
                        throw new ArgumentException("i_annotationTypeが不正です");
                }

                // When reflection fails, the method returns without touching the context's
                // settings or mode.
                if (isRefrect)
                {
                    //--- 設定が取得できる場合は設定を各種設定変数に反映、モードを挿入に変更
                    if (s != null)
                    {
                        // The author is written each time the settings are prepared, so a name
                        // left on the shared settings object from an earlier use is replaced.
                        s.Author = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(i_context);
                        i_context.CurrentAnnotationSettings = s;
                        // Freehand-style types go to InsertManuscript, which CancelAddAnnotation
                        // turns into SelectManuscript. Polygon and Polyline go to vertex-by-vertex
                        // insertion, and every other type goes to InsertAnnotation.
                        if (
                            i_annotationType == AnnotationTypes.ManuscriptText ||
                            i_annotationType == AnnotationTypes.Ink ||
                            i_annotationType == AnnotationTypes.Marker ||
                            i_annotationType == AnnotationTypes.MaskRectAngle
                        )
                        {
                            i_context.CurrentEditMode = DtEditMode.InsertManuscript;
                        }
                        else if (
                            i_annotationType == AnnotationTypes.Polygon ||
                            i_annotationType == AnnotationTypes.Polyline
                        )
                        {
                            i_context.CurrentEditMode = DtEditMode.InsertBySelectingVertex;
                        }
                        else
                        {
                            i_context.CurrentEditMode = DtEditMode.InsertAnnotation;  
                        }
                    }
                    else
                    {
                        //--- お気に入りアノテーションの時
                        var fvrtData = i_annotationData as CDtFavoriteAnnotationData;
                        // A null settings object from the manager is taken to mean the data is a
                        // favorite annotation. The favorite data manager checks its ID and reports
                        // whether an update was found.
                        var isUpdate = i_context.UserDataManager.FavoriteDataManager.ConfirmAndUpdateFavoriteData(fvrtData.FavoriteAnnotationID);

                        //--- アップデートがある場合は、挿入不可
                        if (!isUpdate)
                        {
                            // Settings are cleared because the favorite data is stored instead.
                            // This means a later CancelAddAnnotation in this mode sees null
                            // settings and returns true.
                            i_context.CurrentAnnotationSettings = null;
                            i_context.FavoriteAnnotationData = fvrtData;
                            i_context.CurrentEditMode = DtEditMode.InsertFavoriteAnnotation;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 署名挿入準備（テンポラリ）
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_annotationData">アノテーションデータ</param>
        /// <param name="i_context">ステータスコンテキスト</param>
        internal static void PrepareAddSignature(AnnotationTypes i_annotationType, object i_annotationData, CDtAnnotationStatusContext i_context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_annotationType, i_annotationData, i_context);

                // Only Signature is accepted. Any other type throws, and the catch below resets
                // the mode before rethrowing.
                if (i_annotationType != AnnotationTypes.Signature)
                {
                    CDtDefines.LOGGER.LogError("i_annotationTypeが不正です", i_annotationType);
                    throw new ArgumentException("i_annotationTypeが不正です");
                }

                // With null data, the method returns without changing the mode or the settings.
                if (i_annotationData != null)
                {
                    //--- 編集対象のアノテーション設定取得
                    var s = i_context.SettingsManager.GetAnnotationSettings(i_annotationType) as CDtSignatureAnnotationSettings;
                    // If the manager's settings are not signature settings, the cast gives null
                    // and nothing is inserted.
                    if (s != null)
                    {
                        //--- インスタンスIDが"WANO602"のイメージアノテーションを取得できる時のみ挿入
                        bool isAdd = CDtImageDataUtility.ReflectESealDataToSettings(
                            i_annotationData as CDtESealData,
                            true,
                            i_context.Common.TemporaryPath,
                            "WANO602",
                            s
                        );
                        // IsWarrant is set whether or not isAdd is true, so the shared settings
                        // object carries the flag even when the insert does not go ahead.
                        s.IsWarrant = true;

                        //----
                        if (isAdd)
                        {
                            // The author here is the operating system login name from
                            // Environment.UserName, not the system-setting name that
                            // PrepareAddAnnotation uses.
                            s.Author = Environment.UserName;
                            i_context.CurrentAnnotationSettings = s;
                            i_context.CurrentEditMode = DtEditMode.InsertTemporarySignature;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including the type check above, clears the settings and forces
                // SelectAnnotation so the context is not left half-prepared. The bare throw then
                // rethrows the same exception with its original stack.
                CDtDefines.LOGGER.LogErrorException(e);
                i_context.CurrentAnnotationSettings = null;
                //--- ここだけやらないといけない処理
                i_context.CurrentEditMode = DtEditMode.SelectAnnotation;
                //-----------------------------
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アノテーション挿入キャンセル
        /// </summary>
        /// <param name="i_context">ステータスコンテキスト</param>
        /// <returns>現在のアノテーション設定が無い状態でのキャンセル時はtrue</returns>
        internal static bool CancelAddAnnotation(CDtAnnotationStatusContext i_context)
        {
            // Stays false unless a cancel happens while there are no settings.
            var result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context);

                //--- 現在のアノテーション設定が無い場合はtrue
                bool isCancel = false;
                // The null check is taken before the branches below, because both branches set the
                // settings to null themselves.
                if (i_context.CurrentAnnotationSettings == null)
                {
                    isCancel = true;
                }
                // These four insert modes return to SelectAnnotation. Example:
                // InsertFavoriteAnnotation with null settings, as PrepareAddAnnotation leaves it,
                // gives SelectAnnotation and true; InsertAnnotation with settings gives
                // SelectAnnotation and false.
                if (
                    i_context.CurrentEditMode == DtEditMode.InsertAnnotation ||
                    i_context.CurrentEditMode == DtEditMode.InsertTemporarySignature ||
                    i_context.CurrentEditMode == DtEditMode.InsertBySelectingVertex ||
                    i_context.CurrentEditMode == DtEditMode.InsertFavoriteAnnotation
                )
                {
                    i_context.CurrentEditMode = DtEditMode.SelectAnnotation;
                    i_context.CurrentAnnotationSettings = null;
                    if (isCancel)
                    {
                        result = true;
                    }
                }

                // This test runs after the first block. Because that block leaves
                // SelectAnnotation, at most one branch acts per call. In any other mode nothing
                // changes and false is returned, even when the settings are null.
                if (i_context.CurrentEditMode == DtEditMode.InsertManuscript)
                {
                    i_context.CurrentEditMode = DtEditMode.SelectManuscript;
                    i_context.CurrentAnnotationSettings = null;
                    if (isCancel)
                    {
                        result = true;
                    }
                }   
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーションモードをキャンセル
        /// </summary>
        /// <param name="i_context">ステータスコンテキスト</param>
        internal static void CancelSelectAreaMode(CDtAnnotationStatusContext i_context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_context);

                //--- 頂点変更モード、アノテーション選択エリア変更モードの時にアノテーション編集モードへ変更
                if (i_context.CurrentEditMode == DtEditMode.SelectArea || i_context.CurrentEditMode == DtEditMode.SelectVertex)
                {
                    // Only SelectArea and SelectVertex are reset. Every other mode, including the
                    // insert modes, is left as it is.
                    i_context.CurrentEditMode = DtEditMode.SelectAnnotation;   
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 現在のアノテーション設定を更新
        /// </summary>
        /// <param name="i_type">アノテーションタイプ</param>
        /// <param name="i_context">ステータスコンテキスト</param>
        /// <param name="i_selector">アノテーション設定選択クラス</param>
        internal static void SetCurrentAnnotationSettings(AnnotationTypes i_type, CDtAnnotationStatusContext i_context, CDtAnnotationSelectExecutor i_selector)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_type, i_context, i_selector);
                CDtAbstractAnnotationSettings setting = null;
                // Unknown gets a new settings object on each call, and the selector is not used
                // for it.
                if (i_type == AnnotationTypes.Unknown)
                {
                    //--- UnknownAnnotation種別の場合は新しい設定を生成する
                    setting = new CDtUnknownAnnotationSettings(AnnotationTypes.Unknown);
                }
                else
                {
                    //--- 対象アノテーションの設定情報を更新
                    setting = i_selector.GetAnnotationSettings(i_type);
                }
                // Whatever the selector returns, null included, replaces the current settings.
                i_context.CurrentAnnotationSettings = setting;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 付箋枠線、付箋背景の色を反映する
        /// </summary>
        /// <param name="i_context">ステータスコンテキスト</param>
        /// <param name="i_settings">アノテーション設定</param>
        internal static void SetStickyNoteColorSettings(CDtAnnotationStatusContext i_context, CDtAbstractAnnotationSettings i_settings)
        {
            // A null fill colour leaves both stored sticky-note colours as they were. Unlike the
            // other methods, this one writes no log entries.
            if (i_settings.ShapeSettings.FillColor == null)
            {
                return;
            }

            // Only the L and M variants keep a fill colour on the context. Plain StickyNote and
            // every other type are ignored.
            switch (i_settings.AnnotationType)
            {
                case AnnotationTypes.StickyNoteL:
                    i_context.StickyNoteColorProperty.StickyNoteLFillColor = i_settings.ShapeSettings.FillColor;
                    break;
                case AnnotationTypes.StickyNoteM:
                    i_context.StickyNoteColorProperty.StickyNoteMFillColor = i_settings.ShapeSettings.FillColor;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
