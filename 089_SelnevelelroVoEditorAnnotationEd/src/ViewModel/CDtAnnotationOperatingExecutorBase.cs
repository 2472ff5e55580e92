/*
 * Holds the shared parts of the annotation operation executors: a status view model and three
 * delegates handed in at construction, a default command binding of null, and a resize guard for
 * text-type annotations. The constructor only stores the four arguments in protected fields for
 * derived executors. CanAllowResizing is static and uses none of that state. It checks whether the
 * annotation is the last edited one and, if not, asks the user through a message box before
 * resizing may go ahead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{

    /// <summary>
    /// Base for the operating executors; it keeps no state of its own beyond what the constructor
    /// stores.
    /// </summary>
    internal class CDtAnnotationOperatingExecutorBase
    {
        /// <summary>
        /// Prefix for the log entry and exit records written by CanAllowResizing.
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtAnnotationOperatingExecutorBase";
        protected CDtAnnotationStatusViewModel m_annotationStatusViewModel;

        /// <summary>
        /// The three delegates and the status view model are kept protected so derived executors
        /// can reach them; this class only stores them.
        /// </summary>
        protected Predicate<CDtAbstractAnnotationThumb> m_canExecutePreparingDelegate;
        protected Action<DtOperatingType> m_updateOperatingStateDelegate;
        protected Action<CDtAbstractThumb, Object> m_executePreparingDelegate;

        #region method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_anntoationStatusViewModel">アノテーション編集データの状態オブジェクト</param>
        /// <param name="i_updateOperatingStateDelegate">操作状態更新処理</param>
        /// <param name="i_executePreparingDelegate">各ボタンの個別操作実行処理</param>
        /// <param name="i_canExecutePreparingDelegate">状態判定処理</param>
        internal CDtAnnotationOperatingExecutorBase(
            CDtAnnotationStatusViewModel i_anntoationStatusViewModel,
            Action<DtOperatingType> i_updateOperatingStateDelegate,
            Action<CDtAbstractThumb, Object> i_executePreparingDelegate,
            Predicate<CDtAbstractAnnotationThumb> i_canExecutePreparingDelegate)
        {
            m_annotationStatusViewModel = i_anntoationStatusViewModel;
            m_updateOperatingStateDelegate = i_updateOperatingStateDelegate;
            m_executePreparingDelegate = i_executePreparingDelegate;
            m_canExecutePreparingDelegate = i_canExecutePreparingDelegate;
        }

        /// <summary>
        /// Default for executors that bind no command: it ignores the command and returns null, so
        /// a caller must allow for a missing binding unless a derived class overrides this.
        /// </summary>
        internal virtual CommandBinding GetCommandBinding(ICommand i_command)
        {
            return null;
        }
        #endregion

        #region protectedMethod

        /// <summary>
        /// リサイズ<BR />
        /// アノテーションViewModel, Thum間で状態を比較する
        /// </summary>
        /// <param name="i_viewModel">ViewModel</param>
        /// <returns>実行判定(True/False)</returns>
        protected static Boolean CanAllowResizing(CDtAbstractAnnotationViewModel i_viewModel)
        {
            // Starts as true, so a null view model or any non-text annotation type is allowed to
            // resize without a prompt.
            Boolean canExecute = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".CanAllowResizing",
                                                    "Argument1 = {0}", i_viewModel);

                //テキスト系のアノテーション以外は処理を行わない
                if (i_viewModel != null && (i_viewModel.AnnotationType == AnnotationTypes.TextBox ||
                   i_viewModel.AnnotationType == AnnotationTypes.ManuscriptText || i_viewModel.AnnotationType == AnnotationTypes.TextMemo ||
                   i_viewModel.AnnotationType == AnnotationTypes.Text || i_viewModel.AnnotationType == AnnotationTypes.Callout))
                {
                    // Only the five text-like types TextBox, ManuscriptText, TextMemo, Text and
                    // Callout reach this check.
                    Boolean isLastEditedAnnotation = CDtAnnotationUIUtility.IsLastEditedAnnotationEditor(i_viewModel);

                    //最後に編集されたアノテーションでなければ, メッセージ表示
                    if (!isLastEditedAnnotation)
                    {
                        // Yes keeps canExecute true; any other result of the prompt turns it false
                        // and blocks the resize.
                        DtMessageResult ret = CDtShowMessageBox.ShowMessageBox("MG_ANO_0111", string.Empty);
                        //はいの場合
                        if (DtMessageResult.Yes.Equals(ret))
                        {
                            // なにもしない
                        }
                            
                        //いいえの場合
                        else
                        {
                            canExecute = false;
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally, so the end record is written even if the message box call
                // throws; in that case the exception still propagates and nothing is returned.
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CanAllowResizing",
                                                        "Return = {0}", canExecute);
            }
            return canExecute;
        }
        #endregion
    }
}
