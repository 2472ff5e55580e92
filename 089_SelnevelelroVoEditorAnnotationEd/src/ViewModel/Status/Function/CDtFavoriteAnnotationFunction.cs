/*
 * Carries out the editor commands for favorite annotations and answers whether each command is
 * currently available. Inserting a favorite takes a CDtFavoriteAnnotationData from the command
 * parameter, marks it IsProcessing and refreshes it through the favorite data manager. It then
 * creates the annotations on the current page under an exclusive source lock, selects them, and
 * may start text editing on the topmost editable one. Registering gathers the selected annotations
 * in Z order after checking their types and fonts, while unregister, rename, insert-style and
 * export calls are passed to the favorite data manager. IsProcessing flags stay set, blocking
 * repeat inserts of the same favorite, until CancelCreateSuppression or an insertion failure
 * clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    /// <summary>
    /// お気に入り注釈機能
    /// </summary>
    internal class CDtFavoriteAnnotationFunction
    {
        #region Constant Fields

        /// <summary>
        /// クラス名定数
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtFavoriteAnnotationFunction";

        #endregion

        #region Member Variables

        /// <summary>
        /// 編集状態コンテキスト
        /// </summary>
        private CDtAnnotationStatusContext m_context;

        /// <summary>
        /// 注釈検索処理実行部
        /// </summary>
        private CDtAnnotationSearchExecutor m_searcher;

        /// <summary>
        /// 注釈選択処理実行部
        /// </summary>
        private CDtAnnotationSelectExecutor m_selector;

        /// <summary>
        /// ファボ（お気に入り）注釈挿入処理データリスト
        /// </summary>
        private List<CDtFavoriteAnnotationData> m_processingFavoriteData;

        #endregion

        #region Constructors

        /// <remarks>未初期化エラーを避けるため</remarks>
        private CDtFavoriteAnnotationFunction()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_context">編集状態コンテキスト</param>
        /// <param name="i_selector">注釈選択実行部</param>
        /// <param name="i_searcher">注釈検索実行部</param>
        internal CDtFavoriteAnnotationFunction(
            CDtAnnotationStatusContext i_context,
            CDtAnnotationSelectExecutor i_selector,
            CDtAnnotationSearchExecutor i_searcher)
        {
            // The start is logged inside try and the end in finally, so the two log entries stay
            // paired even when the body throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_context,
                    i_selector,
                    i_searcher);

                // The context, selector and searcher are kept for the life of the object. Most
                // instance methods reach the document, edit mode and favorite data manager through
                // m_context, while the static methods take the context as an argument instead.
                m_context = i_context;
                m_selector = i_selector;
                m_searcher = i_searcher;

                // Holds the favorite data whose IsProcessing flag this object has set.
                // CancelCreateSuppression and the failure path of CreateFavoriteAnnotationExecute
                // use this list to clear those flags again.
                m_processingFavoriteData = new List<CDtFavoriteAnnotationData>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region お気に入り注釈挿入処理

        /// <summary>
        /// ファボ（お気に入り）注釈作成処理実行
        /// </summary>
        /// <param name="i_parameter">注釈挿入モードのときスタンプ注釈番号、シグネチャー注釈IDを渡す</param>
        internal void CreateFavoriteAnnotationExecute(object i_parameter)
        {
            // Declared outside try so that the catch block can still reach the data and undo its
            // IsProcessing flag.
            CDtFavoriteAnnotationData favoriteAnnotationData = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateFavoriteAnnotationExecute"),
                    "Argument1 = {0}",
                    i_parameter);

                // While a temporary signature is being selected, the command returns before any
                // flag is set and before anything is logged as a command.
                if (m_context.CurrentEditMode == DtEditMode.SelectTemporarySignature)
                {
                    // 署名一時保存をしていたら、何もしない
                    return;
                }

                // A parameter of any other type, or null, gives null here, and the check below
                // then makes the command do nothing.
                favoriteAnnotationData = i_parameter as CDtFavoriteAnnotationData;

                // IsProcessing guards against running the same favorite twice. A second call with
                // the same data returns here until the flag is cleared by CancelCreateSuppression
                // or by the catch block.
                if (favoriteAnnotationData == null ||
                    string.IsNullOrEmpty(favoriteAnnotationData.FavoriteAnnotationID) ||
                    favoriteAnnotationData.IsProcessing)
                {
                    // お気に入り注釈IDが設定されていないまたは、処理中の場合、何もしない。
                    return;
                }

                // 処理中フラグをオン
                favoriteAnnotationData.IsProcessing = true;

                // This is logged only after the checks above pass, so ignored calls leave no
                // command entry.
                CDtDefines.LOGGER.LogCommand(
                    GetType().FullName + "." + CIwLogger.GetMethodName("CreateFavoriteAnnotationExecute"),
                    "Parameter[{0}]",
                    favoriteAnnotationData.FavoriteAnnotationID);

                // ファボデータを最新の状態にして挿入する。
                if (!m_context.UserDataManager.FavoriteDataManager.ConfirmAndUpdateFavoriteData(
                    favoriteAnnotationData.FavoriteAnnotationID))
                {
                    // The insert happens only when ConfirmAndUpdateFavoriteData returns false;
                    // when it returns true, the method ends without inserting. Adding the data to
                    // the list before inserting lets CancelCreateSuppression clear its flag later.
                    m_processingFavoriteData.Add(favoriteAnnotationData);

                    // App.configの設定にかかわらず、作成した注釈の情報を画面上に表示する。
                    m_context.Common.DisplayedAnnotation = true;

                    // ファボ注釈の挿入
                    createFavoriteAnnotation(favoriteAnnotationData);
                }
            }
            catch (Exception exception)
            {
                // Any failure during refresh or insertion is handled here rather than passed on.
                // The editor returns to selection mode with nothing selected, the error is
                // analysed for the user, and the flag is undone.
                CDtDefines.LOGGER.LogErrorException(exception);

                // 選択モードに遷移
                m_context.CurrentEditMode = DtEditMode.SelectAnnotation;

                // 注釈の選択を解除する
                m_selector.UnSelectAll(true);
                // Unlike the other Execute methods in this class, which log and rethrow, this
                // catch ends after the analysis, so callers never see the exception.
                CDtErrorAnalysis.AnalyzeAddAnnotationException(exception, ActionState.Editing, string.Empty);

                // This is still null when the failure came before the cast result was stored.
                // Otherwise the flag is cleared and the list entry removed, so the same favorite
                // can be inserted again.
                if (favoriteAnnotationData != null)
                {
                    favoriteAnnotationData.IsProcessing = false;
                    if (m_processingFavoriteData.Contains(favoriteAnnotationData))
                    {
                        m_processingFavoriteData.Remove(favoriteAnnotationData);
                    }
                }
            }
            finally
            {
                // Logged in finally, so the early returns above also record the end of the
                // command.
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateFavoriteAnnotationExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）注釈作成処理可否取得
        /// </summary>
        /// <returns>ファボ（お気に入り）注釈作成処理可否</returns>
        internal bool CanCreateFavoriteAnnotationExecute()
        {
            bool result = false;

            // メニューカテゴリに応じたモードのとき、メニューを有効にする。
            if (m_context.Common.IsCurrentEditMode("Annotation") &&
                m_context.Common.IsEditableDocument &&
                m_context.PDFModel != null)
            {
                // CanEditDocument decides the answer only when the Annotation edit mode, editable
                // document and loaded PDF model checks all pass; otherwise the result stays false.
                result = m_context.Common.CanEditDocument;
            }
            else
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）注釈登録処理

        /// <summary>
        /// ファボ（お気に入り）注釈登録処理コマンド実行
        /// </summary>
        internal void RegisterFavoriteAnnotationExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("RegisterFavoriteAnnotationExecute"));

                // 選択されている注釈取得
                IList<CDtAbstractAnnotationViewModel> selectedAnnotations =
                    m_selector.GetSelectedAnnotations(true);

                // A null selection ends the command silently, with no message shown.
                if (selectedAnnotations != null)
                {
                    // Z順をキーにソートして保持する
                    SortedList<int, CDtAbstractAnnotationViewModel> sortedSelectedAnnotations =
                        new SortedList<int, CDtAbstractAnnotationViewModel>();

                    // The loop stops at the first annotation that fails either check, so at most
                    // one flag changes and only one message is shown. For each annotation, the
                    // type check runs before the font check.
                    bool isValidAnnotationTypes = true;
                    bool isInvalidAnnotationSetting = false;
                    foreach (var selectedAnnotation in selectedAnnotations)
                    {
                        // SortedList keeps its values in ascending ZIndex order, so annotations at
                        // ZIndex 7, 2 and 5 are passed on in the order 2, 5, 7. Two selected
                        // annotations with the same ZIndex make Add throw ArgumentException, which
                        // the catch below logs and rethrows.
                        sortedSelectedAnnotations.Add(selectedAnnotation.ZIndex, selectedAnnotation);

                        // 登録可能な注釈でない場合
                        if (!CDtFavoriteAnnotationDataCreator.CanRegisterFavoriteAnnotationType(
                            selectedAnnotation.AnnotationType))
                        {
                            isValidAnnotationTypes = false;
                            break;
                        }

                        // フォント等のエラーチェックをして、登録注釈を登録しても大丈夫かチェック
                        if (!checkFontExests(selectedAnnotation, false))
                        {
                            // checkFontExests is called with false, so stamp settings are read
                            // without correcting invalid values. Registration proceeds only when
                            // the loop finishes without a break, meaning every selected annotation
                            // passed both checks.
                            isInvalidAnnotationSetting = true;
                            break;
                        }
                    }

                    // Registration happens only when neither check failed. The two else branches
                    // show one message per kind of failure.
                    if (isValidAnnotationTypes && !isInvalidAnnotationSetting)
                    {
                        if (m_context.PDFModel != null)
                        {
                            // ReflectCloudBezierPoints is called on the Z-sorted annotations for
                            // the current page before registration, and it is skipped when no PDF
                            // model is loaded.
                            m_context.PDFModel.ReflectCloudBezierPoints(
                                sortedSelectedAnnotations.Values,
                                m_context.Common.CurrentPageIndex);
                        }

                        // ファボ注釈登録処理
                        m_context.UserDataManager.FavoriteDataManager.RegisterFavoriteAnnotation(
                            sortedSelectedAnnotations.Values);
                    }
                    else if (!isValidAnnotationTypes)
                    {
                        // お気に入りに登録できない型の注釈を選択中。
                        CDtShowMessageBox.ShowMessageBox(
                            "MG_ANO_0117",
                            "WANO48000");
                    }
                    else if (isInvalidAnnotationSetting)
                    {
                        // エラーになる注釈を選択中。
                        CDtShowMessageBox.ShowMessageBox(
                            "MG_ANO_0122",
                            "WANO48001");
                    }
                }
            }
            catch (Exception exception)
            {
                // Unlike insertion, failures here are logged and then passed to the caller
                // unchanged.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("RegisterFavoriteAnnotationExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）注釈登録処理可否取得
        /// </summary>
        /// <returns>ファボ（お気に入り）注釈登録処理可否</returns>
        internal bool CanRegisterFavoriteAnnotationExecute()
        {
            bool result = false;

            // 選択中の注釈取得
            IList<CDtAbstractAnnotationViewModel> selectedAnnotations = m_selector.GetSelectedAnnotations(true);
            // At least one annotation must be selected; then the selection manager's answer
            // decides. CanEdit narrows that answer only when a favorite collection exists, so with
            // a null collection the selection manager's answer stands.
            if (selectedAnnotations.Count > 0)
            {
                // 選択注釈登録可能
                result = m_context.SelectionManager.CanRegisterFavorite();

                if (result &&
                    m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection != null)
                {
                    result = m_context.UserDataManager.FavoriteDataManager.CanEdit();
                }
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）注釈登録解除処理

        /// <summary>
        /// ファボ（お気に入り）注釈登録解除処理コマンド実行
        /// </summary>
        /// <param name="i_parameter">ファボ（お気に入り）注釈管理情報</param>
        internal void UnregisterFavoriteAnnotationExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UnregisterFavoriteAnnotationExecute"),
                    "Argument1 = {0}",
                    i_parameter);

                // 渡されてきたファボ（お気に入り）注釈管理情報を抜き出す。
                CDtFavoriteAnnotationData favoriteAnnotationData =
                    i_parameter as CDtFavoriteAnnotationData;

                // ファボ（お気に入り）注釈登録解除処理
                m_context.UserDataManager.FavoriteDataManager.UnregisterFavoriteAnnotation(
                    favoriteAnnotationData);
            }
            catch (Exception exception)
            {
                // A parameter that is not CDtFavoriteAnnotationData reaches
                // UnregisterFavoriteAnnotation as null. Whatever that call throws is logged here
                // and rethrown.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UnregisterFavoriteAnnotationExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）注釈登録解除処理可否取得
        /// </summary>
        /// <returns>ファボ（お気に入り）注釈登録解除処理可否</returns>
        internal bool CanUnregisterFavoriteAnnotationExecute()
        {
            // Starts true and is lowered to false outside an Annotation edit mode or when no
            // favorites are registered (a null or empty collection). CanEdit decides only when
            // both of those checks pass.
            bool result = true;

            // メニューカテゴリに応じたモードのとき、メニューを有効にする。
            if (!m_context.Common.IsCurrentEditMode("Annotation"))
            {
                result = false;
            }
            else
            {
                // ファボ（お気に入り）注釈が登録されていない場合
                if (m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection == null ||
                    m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection.Count <= 0)
                {
                    result = false;
                }
                else
                {
                    // 編集可能か
                    result = m_context.UserDataManager.FavoriteDataManager.CanEdit();
                }
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）注釈ファイルエクスポート処理

        /// <summary>
        /// ５．ファボファイルエクスポート処理実行
        /// ファボファイルエクスポートコマンド実行
        /// </summary>
        /// <param name="i_context">注釈状態コンテキスト</param>
        internal static void ExportFavoriteAnnotationExecute(CDtAnnotationStatusContext i_context)
        {
            try
            {
                // Static, so it runs with whatever context is passed in and does not touch the
                // instance fields.
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ExportFavoriteAnnotationExecute"),
                    "Argument1 = {0}",
                    i_context);

                // 出力するパスはダイアログボックスを用いて尋ねるため、
                // I/Fの引数に対象機能を特定する引数は不要
                i_context.UserDataManager.FavoriteDataManager.ExportFavoriteAnnotationData();
            }
            catch (Exception exception)
            {
                // Export errors are logged here and rethrown to the caller.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ExportFavoriteAnnotationExecute"));
            }
        }

        /// <summary>
        /// ファボファイルエクスポート処理コマンド可否を返す
        /// </summary>
        /// <param name="i_context">注釈状態コンテキスト</param>
        /// <returns>ファボファイルエクスポート処理可能なら真、できないなら偽</returns>
        internal static bool CanExportFavoriteAnnotationExecute(CDtAnnotationStatusContext i_context)
        {
            // Outside the standard edition the result stays false without consulting the favorite
            // data manager. In the standard edition, CanEdit decides.
            bool result = false;

            // エディションによるメニュー可視性確認
            if (CDtCommonDefines.IsStandardEdition)
            {
                // ファボの編集可能性確認でファボファイルのエクスポート機能が有効か無効かを確認する。
                result = i_context.UserDataManager.FavoriteDataManager.CanEdit();
            }

            return result;
        }

        /// <summary>
        /// ファボファイルエクスポートメニュー可視性取得
        /// </summary>
        /// <returns>ファボファイルエクスポートメニュー可視性</returns>
        internal static bool IsFavoriteAnnotationExportVisible()
        {
            // Visibility depends only on the edition, while CanExportFavoriteAnnotationExecute
            // also needs CanEdit, so the menu can be visible yet disabled.
            bool result = false;

            // エディションによるメニュー可視性確認
            if (CDtCommonDefines.IsStandardEdition)
            {
                result = true;
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）注釈挿入スタイル設定

        /// <summary>
        /// ファボ（お気に入り）表示名変更
        /// </summary>
        /// <param name="i_parameter">ファボ（お気に入り）注釈管理情報／ファボ（お気に入り）項目配列</param>
        internal void SetFavoriteNameExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SetFavoriteNameExecute"),
                    "Argument1 = {0}",
                    i_parameter);

                // 渡されてきたファボ（お気に入り）注釈管理情報を抜き出す。
                CDtFavoriteAnnotationData favoriteAnnotationData = i_parameter as CDtFavoriteAnnotationData;

                // ファボ（お気に入り）登録表示名変更処理
                m_context.UserDataManager.FavoriteDataManager.SetFavoriteName(favoriteAnnotationData);
            }
            catch (Exception exception)
            {
                // A parameter that is not CDtFavoriteAnnotationData reaches SetFavoriteName as
                // null. Any exception from that call is logged here and rethrown.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SetFavoriteNameExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）登録表示名変更処理可否取得
        /// </summary>
        /// <returns>ファボ（お気に入り）登録表示名変更処理可否</returns>
        internal bool CanSetFavoriteNameExecute()
        {
            // Each check runs only while result is still true, so CanEdit is consulted last, and
            // only when the mode is Annotation and at least one favorite is registered.
            bool result = true;

            if (result)
            {
                // メニューカテゴリに応じたモードのとき
                if (!m_context.Common.IsCurrentEditMode("Annotation"))
                {
                    result = false;
                }
            }

            if (result)
            {
                // ファボ（お気に入り）登録項目数取得
                if (m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection == null ||
                    m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection.Count <= 0)
                {
                    result = false;
                }
            }

            if (result)
            {
                // 編集可能か
                result = m_context.UserDataManager.FavoriteDataManager.CanEdit();
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）挿入設定処理

        /// <summary>
        /// ファボ（お気に入り）挿入設定処理コマンド実行
        /// </summary>
        /// <param name="i_parameter">ファボ（お気に入り）注釈管理情報／注釈設定情報</param>
        internal void SwitchFavoriteInsertStyleExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SwitchFavoriteInsertStyleExecute"),
                    "Argument1 = {0}",
                    i_parameter);

                // 渡されてきたファボ（お気に入り）注釈管理情報を抜き出す。
                CDtFavoriteAnnotationData favoriteAnnotationData =
                    i_parameter as CDtFavoriteAnnotationData;

                // ファボ（お気に入り）挿入状態更新処理
                m_context.UserDataManager.FavoriteDataManager.SwitchFavoriteInsertStyle(favoriteAnnotationData);
            }
            catch (Exception exception)
            {
                // A parameter of another type reaches SwitchFavoriteInsertStyle as null, and any
                // exception is logged and rethrown.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SwitchFavoriteInsertStyleExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）挿入設定処理コマンド可否を返す
        /// </summary>
        /// <returns>ファボ（お気に入り）挿入設定処理処理が可能ならば真</returns>
        internal bool CanSwitchFavoriteInsertStyleExecute()
        {
            // Same three-step gate as CanSetFavoriteNameExecute: an Annotation edit mode, then a
            // non-empty favorite collection, then CanEdit.
            bool result = true;
            if (result)
            {
                // メニューカテゴリに応じたモードのとき
                if (!m_context.Common.IsCurrentEditMode("Annotation"))
                {
                    result = false;
                }
            }

            if (result)
            {
                // ファボ（お気に入り）登録項目数取得
                if (m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection == null ||
                    m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection.Count <= 0)
                {
                    result = false;
                }
            }

            if (result)
            {
                // 編集可能か
                result = m_context.UserDataManager.FavoriteDataManager.CanEdit();
            }

            return result;
        }

        #endregion

        #region ファボ（お気に入り）全件挿入設定処理

        /// <summary>
        /// ファボ（お気に入り）全件挿入設定処理コマンド実行
        /// </summary>
        /// <param name="i_parameter">新規注釈挿入モード</param>
        internal void SetAllFavoriteInsertStyleExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SetAllFavoriteInsertStyleExecute"),
                    "Argument1 = {0}",
                    i_parameter);

                // 一括設定する設定情報
                bool setIsInsert = bool.Parse(i_parameter as string);

                // ファボ（お気に入り）全件挿入状態変更処理
                m_context.UserDataManager.FavoriteDataManager.SetAllFavoriteInsertStyle(setIsInsert);
            }
            catch (Exception exception)
            {
                // bool.Parse accepts only "True" or "False" in any letter case, with surrounding
                // whitespace allowed, so "true" passes true to SetAllFavoriteInsertStyle. A
                // non-string parameter becomes null and throws ArgumentNullException, other text
                // throws FormatException, and both are logged here and rethrown.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SetAllFavoriteInsertStyleExecute"));
            }
        }

        /// <summary>
        /// ファボ（お気に入り）全件挿入設定処理処理可否取得
        /// </summary>
        /// <returns>ファボ（お気に入り）全件挿入設定処理処理可否</returns>
        internal bool CanSetAllFavoriteInsertStyleExecute()
        {
            // Same gate as the other favorite-list commands: an empty or null favorite collection
            // disables the command before CanEdit is asked.
            bool result = true;

            if (result)
            {
                // メニューカテゴリに応じたモードのとき
                if (!m_context.Common.IsCurrentEditMode("Annotation"))
                {
                    result = false;
                }
            }

            if (result)
            {
                // ファボ（お気に入り）登録項目数取得
                if (m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection == null ||
                    m_context.UserDataManager.FavoriteDataManager.FavoriteDataCollection.Count <= 0)
                {
                    result = false;
                }
            }

            if (result)
            {
                // 編集可能か
                result = m_context.UserDataManager.FavoriteDataManager.CanEdit();
            }

            return result;
        }

        #endregion

        #region 新規注釈削除フラグを解除する処理

        /// <summary>
        /// 新規注釈削除フラグを解除する
        /// </summary>
        internal void CancelCreateSuppression()
        {
            // 新規注釈削除フラグを解除する
            foreach (CDtFavoriteAnnotationData favoriteAnnotationData in this.m_processingFavoriteData)
            {
                // Clearing the flag lets CreateFavoriteAnnotationExecute accept these favorites
                // again. The list is emptied afterwards, so a later call only touches data added
                // after this one.
                favoriteAnnotationData.IsProcessing = false;
            }

            this.m_processingFavoriteData.Clear();
        }

        #endregion

        #region 作成した注釈を選択する処理

        /// <summary>
        /// 作成した注釈を選択する
        /// </summary>
        /// <param name="i_createdAnnotationList">作成した注釈書式リスト</param>
        /// <param name="i_caretMode">キャレットモード</param>
        /// <param name="i_selector">注釈選択処理実行部</param>
        /// <param name="i_context">編集状態コンテキスト</param>
        /// <param name="i_isInsertSequence">連続挿入モードかどうか</param>
        internal static void SelectCreatedFavoriteAnnotation(
            IList<CDtAbstractAnnotationDrawingInfo> i_createdAnnotationList,
            CaretMode i_caretMode,
            CDtAnnotationSelectExecutor i_selector,
            CDtAnnotationStatusContext i_context,
            bool i_isInsertSequence)
        {
            try
            {
                // Exceptions are not caught here; they reach the caller after the end of the
                // method is logged.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SelectCreatedFavoriteAnnotation"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_createdAnnotationList,
                    i_caretMode);

                // グループモード確認
                DtGroupDrawingMode groupDrawingMode = DtGroupDrawingMode.Group;

                // テキスト編集対象を絞り込む
                var editableAnnotations =
                    from annotation in i_createdAnnotationList
                    select new { annotation, editableAnnotation = annotation as IDtTextEditableAnnotationDrawingInfo } into a
                    where a.editableAnnotation != null
                    orderby a.annotation.Y, a.annotation.X
                    select a.editableAnnotation;

                // 最初のテキスト注釈
                IDtTextEditableAnnotationDrawingInfo firstEditableAnnotation = editableAnnotations.FirstOrDefault();

                // The query keeps only annotations that implement
                // IDtTextEditableAnnotationDrawingInfo and orders them by Y and then X, so the
                // first is the topmost and then leftmost. For example, of editable annotations at
                // (X 50, Y 10) and (X 5, Y 20), the one at Y 10 is chosen. With none, selection
                // stays in Group mode and no text edit starts.
                if (firstEditableAnnotation != null)
                {
                    // The cast back always succeeds because each item came from the
                    // CDtAbstractAnnotationDrawingInfo list.
                    CDtGroupInfo groupInfo =
                        (firstEditableAnnotation as CDtAbstractAnnotationDrawingInfo).GroupInfo;

                    if (groupInfo != null)
                    {
                        // グループを選択状態にする
                        groupInfo.Selected = true;
                    }

                    // テキスト編集の開始位置をキャレットモードに応じて設定する。
                    firstEditableAnnotation.IsHitTextEditArea = true;
                    // Both hit indices are reset to -1 first, so after the switch only the index
                    // chosen by the caret mode is 0 and the other stays -1. StartTextEdit later
                    // receives both values.
                    firstEditableAnnotation.IsHitSelectionStartIndex = -1;
                    firstEditableAnnotation.IsHitCaretIndex = -1;

                    switch (i_caretMode)
                    {
                        case CaretMode.Caret:
                            firstEditableAnnotation.IsHitCaretIndex = 0;
                            break;
                        case CaretMode.SelectionStart:
                            firstEditableAnnotation.IsHitSelectionStartIndex = 0;
                            break;
                        // KeepEditorState and any unlisted mode leave both indices at -1.
                        case CaretMode.KeepEditorState:
                        default:
                            // Do nothing
                            break;
                    }

                    // グループモードの調整
                    groupDrawingMode = DtGroupDrawingMode.GroupInnerSelect;
                }

                // 選択解除
                i_selector.UnSelectAll(false);

                // 選択
                i_context.SelectionManager.Select(
                    i_createdAnnotationList,
                    groupDrawingMode,
                    true,
                    true,
                    true,
                    null,
                    null,
                    true);

                // 最前面の作成注釈が画面内にあることを保証する
                if (0 < i_createdAnnotationList.Count)
                {
                    // BringIntoViewModeを決める
                    DtTargetType bringIntoViewMode = DtTargetType.Annotation;
                    // The whole group becomes the view target only when no editable annotation
                    // switched the mode to GroupInnerSelect and more than one annotation was
                    // created. For example, two created shapes without text give Group, while a
                    // single text annotation gives Annotation.
                    if (groupDrawingMode == DtGroupDrawingMode.Group ||
                        groupDrawingMode == DtGroupDrawingMode.UI)
                    {
                        if (1 < i_createdAnnotationList.Count)
                        {
                            // 注釈リストが複数あった場合はグループモードにして、
                            // グループ全体を表示対象とする
                            bringIntoViewMode = DtTargetType.Group;
                        }
                        else
                        {
                            bringIntoViewMode = DtTargetType.Annotation;
                        }
                    }
                    else
                    {
                        bringIntoViewMode = DtTargetType.Annotation;
                    }

                    // 表示対象のID
                    uint bringIntoViewId = 0;
                    if (firstEditableAnnotation != null)
                    {
                        // 編集可能な注釈を表示する
                        bringIntoViewId = firstEditableAnnotation.ID;
                    }
                    else
                    {
                        // 編集可能な注釈が存在しなかった場合、先頭から表示
                        bringIntoViewId = i_createdAnnotationList[0].ID;
                    }

                    // The Group flag overrides the ID chosen above with the group of the first
                    // created annotation in list order, not the sorted editable one.
                    if (bringIntoViewMode.HasFlag(DtTargetType.Group) &&
                        i_createdAnnotationList[0].GroupInfo != null)
                    {
                        // 編集対象の注釈がグループに含まれていた場合はグループを表示
                        bringIntoViewId = i_createdAnnotationList[0].GroupInfo.ID;
                    }

                    // BringIntoViewModeに従った指定方法で、対象の注釈を表示する
                    i_selector.BringIntoView(
                        DtBringIntoViewSearchMethod.ID,
                        bringIntoViewMode,
                        bringIntoViewId,
                        DtBringIntoViewTrigger.Create);
                }

                // The edit mode is set before StartTextEdit, so text editing begins from selection
                // mode. createFavoriteAnnotation passes false, so a favorite insert leaves insert
                // mode here.
                if (!i_isInsertSequence)
                {
                    // 連続挿入モードでない場合
                    i_context.CurrentEditMode = DtEditMode.SelectAnnotation;
                }

                // Uses the caret and selection-start indices set above; one of them is 0 unless
                // the caret mode kept the editor state.
                if (firstEditableAnnotation != null)
                {
                    // テキスト編集開始
                    i_context.EditManager.StartTextEdit(
                        i_context.Common.CurrentPageIndex,
                        firstEditableAnnotation.ID,
                        firstEditableAnnotation.IsHitCaretIndex,
                        firstEditableAnnotation.IsHitSelectionStartIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SelectCreatedFavoriteAnnotation"));
            }
        }

        #endregion

        #region 注釈を挿入するメソッド（ファボ注釈）

        /// <summary>
        /// ファボ（お気に入り）注釈の作成
        /// </summary>
        /// <param name="io_favoriteAnnotationData">ファボ（お気に入り）注釈管理情報</param>
        private void createFavoriteAnnotation(CDtFavoriteAnnotationData io_favoriteAnnotationData)
        {
            try
            {
                // There is no catch here, so a failure propagates to
                // CreateFavoriteAnnotationExecute, which restores selection mode and clears the
                // IsProcessing flag.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("createFavoriteAnnotation"),
                    "Argument1 = {0}",
                    io_favoriteAnnotationData);

                // 注釈挿入モードの設定
                m_context.CurrentEditMode = DtEditMode.InsertFavoriteAnnotation;

                // 作成した注釈書式リスト
                IList<CDtAbstractAnnotationDrawingInfo> createdAnnotationList = null;

                // Iw.SourceManager.CPDFApi の操作を排他する
                using (m_context.SourceManager.RefuseAsync())
                {
                    // 注釈挿入
                    string authorName = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(m_context);

                    // Creation and UpdateAnnotation both run inside the RefuseAsync scope. The
                    // lock is released when the using block ends, before the search reset and the
                    // selection.
                    var createdAnnotationInfoList = m_context.CreateManager.CreateFavoriteAnnotation(
                        io_favoriteAnnotationData,
                        m_context.Common.CurrentPageIndex,
                        authorName,
                        m_context.ResidentWindowManager);

                    // A null result skips the source update and the conversion, leaving
                    // createdAnnotationList null, which sends the editor back to selection mode
                    // below.
                    if (createdAnnotationInfoList != null)
                    {
                        // 新規の注釈情報をソースに反映
                        m_context.SourceManager.UpdateAnnotation(createdAnnotationInfoList);

                        // 作成された注釈の選択に使用する注釈描画情報を生成する
                        createdAnnotationList = new List<CDtAbstractAnnotationDrawingInfo>();
                        // The converted drawing info, built in Group mode, fills the new list that
                        // SelectCreatedFavoriteAnnotation selects and scrolls to.
                        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(
                            createdAnnotationInfoList,
                            null,
                            DtGroupDrawingMode.Group,
                            createdAnnotationList);
                    }
                }

                // 注釈リストの更新
                m_searcher.ConfirmEditedAnnotationsSearchReset();

                // 作成注釈の選択
                if (createdAnnotationList != null && 0 < createdAnnotationList.Count)
                {
                    // 作成後の状態は作成された注釈を選択したモードだが、
                    // ExecuteActionItemの連続挿入モード設定処理の影響で
                    // 作成直後の注釈の選択を行なう場合に選択状態が崩れる為、この位置で再選択する
                    SelectCreatedFavoriteAnnotation(
                        createdAnnotationList,
                        io_favoriteAnnotationData.CaretMode,
                        m_selector,
                        m_context,
                        false);
                }
                else
                {
                    // 選択モードに遷移
                    m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
                }
            }
            finally
            {
                // The end log records the favorite data that was passed in, since the method has
                // no return value.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("createFavoriteAnnotation"),
                    "Result1 = {0}",
                    io_favoriteAnnotationData);
            }
        }

        #endregion

        #region フォント存在チェック処理

        /// <summary>
        /// フォントが存在するかチェックする
        /// </summary>
        /// <param name="i_viewModel">チェック対象のビューモデル</param>
        /// <param name="i_isAdjustInvalidProperty">
        ///   検査対象のビューモデルが持つプロパティに不正な値が検出された場合、
        ///   真なら、プロパティの値を有効な値に補正します。
        ///   偽なら補正を行いません。
        /// </param>
        /// <returns>検査対象のビューモデルが持つプロパティに不正な値があれば「false」</returns>
        private static bool checkFontExests(CDtAbstractAnnotationViewModel i_viewModel, bool i_isAdjustInvalidProperty)
        {
            // Starts true, so a null view model, or any annotation type not listed below, passes
            // the check.
            var result = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("checkFontExests"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_viewModel,
                    i_isAdjustInvalidProperty);

                if (i_viewModel != null)
                {
                    // The five text-bearing types delegate to IsMatchingFont on the text view
                    // model base class.
                    if (i_viewModel.AnnotationType == AnnotationTypes.Text ||
                        i_viewModel.AnnotationType == AnnotationTypes.StickyNoteL ||
                        i_viewModel.AnnotationType == AnnotationTypes.TextBox ||
                        i_viewModel.AnnotationType == AnnotationTypes.StickyNoteM ||
                        i_viewModel.AnnotationType == AnnotationTypes.TextMemo)
                    {
                        result = (i_viewModel as CDtTextAnnotationViewModelBase).IsMatchingFont();
                    }
                    else if (i_viewModel.AnnotationType == AnnotationTypes.DateStamp)
                    {
                        // For a date stamp only the first block's matching font name is checked.
                        // i_isAdjustInvalidProperty is passed through to GetAnnotationSettings and
                        // decides whether invalid values are corrected while reading.
                        CDtStampAnnotationSettings settings =
                            (i_viewModel as CDtStampAnnotationViewModel).GetAnnotationSettings(
                                i_isAdjustInvalidProperty) as CDtStampAnnotationSettings;

                        var font = settings.BlockSettingList[0].TextProperty.MatchingFontName;

                        result = !string.IsNullOrEmpty(font);
                    }
                    else if (i_viewModel.AnnotationType == AnnotationTypes.HorizontalTextStampV410 ||
                        i_viewModel.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    {
                        CDtTextStampAnnotationSettings settings =
                            (i_viewModel as CDtTextStampAnnotationViewModel).GetAnnotationSettings(
                                i_isAdjustInvalidProperty) as CDtTextStampAnnotationSettings;

                        // A blank text stamp is judged by its first block alone. Otherwise each
                        // block with IsUse set must have a matching font, and the first used block
                        // without one makes the result false; unused blocks are never checked.
                        if (CDtTextStampUtility.IsBlankStamp(settings))
                        {
                            var font = settings.BlockSettingList[0].TextProperty.MatchingFontName;
                            result = !string.IsNullOrEmpty(font);
                        }
                        else
                        {
                            foreach (var block in settings.BlockSettingList)
                            {
                                if (block.IsUse.Value &&
                                    string.IsNullOrEmpty(block.TextProperty.MatchingFontName))
                                {
                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The end log records the final result, including the default true for unchecked
                // types.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("checkFontExests"),
                    "Return = {0}",
                    result);
            }

            return result;
        }

        #endregion
    }
}
