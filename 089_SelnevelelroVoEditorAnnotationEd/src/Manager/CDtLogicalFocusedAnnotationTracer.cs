/*
 * Records which annotation's view lost keyboard focus to an element in a different focus scope,
 * and whether that view was a popup. The command PreviewGotKeyboardFocusCommand only resets the
 * record. The command LostKeyboardFocusCommand reads the old and new focus from the event
 * arguments and records the old view's view-model ID when focus crosses scopes. An ID of 0 with a
 * false popup flag is the cleared state. Every record attempt starts from that state, so a focus
 * change inside one scope clears any earlier value. Other code reads the result through
 * FocusedAnnotationID and IsPopupFocused.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 情報登録・再登録されたアノテーションのIDを保持するクラス
    /// </summary>
    class CDtLogicalFocusedAnnotationTracer
    {
        /// <summary>
        /// ログに表示するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLogicalFocusedAnnotationTracer";

        /// <summary>情報が登録もしくは再登録されたアノテーションのID</summary>
        private uint _focusedAnnotationID;

        /// <summary>
        /// フォーカスの変更前の要素がポップアップかどうかを示す値
        /// </summary>
        private bool _isPopupFocused;

        /// <summary>
        /// TextBoxのPreviewGotKeyboardFocus用コマンド
        /// </summary>
        private ICommand _previewGotKeyboardFocusCommand;

        /// <summary>
        /// TextBoxのLoostKeyboardFocus用コマンド
        /// </summary>
        private ICommand _lostKeyboardFocusCommand;

        /// <summary>
        /// 情報が登録もしくは再登録されたアノテーションのIDを取得もしくは設定します。
        /// </summary>
        internal uint FocusedAnnotationID
        {
            get
            {
                return this._focusedAnnotationID;
            }

            // Only this class changes the value, through initialize and
            // saveLogicalFocusedAnnotation.
            private set
            {
                this._focusedAnnotationID = value;
            }
        }

        /// <summary>
        /// フォーカスの変更前の要素がポップアップかどうかを取得もしくは設定します。
        /// </summary>
        internal bool IsPopupFocused
        {
            get
            {
                return this._isPopupFocused;
            }

            private set
            {
                this._isPopupFocused = value;
            }
        }

        /// <summary>
        /// TextBoxのPreviewGotKeyboardFocus用コマンドを取得もしくは設定します。
        /// </summary>
        public ICommand PreviewGotKeyboardFocusCommand
        {
            get
            {
                if (this._previewGotKeyboardFocusCommand == null)
                {
                    // Created on first access and reused afterwards. The relay command wraps
                    // previewGotKeyboardFocusExecute and passes false as its second argument.
                    this._previewGotKeyboardFocusCommand = new CDtIntegrateRelayCommand(this.previewGotKeyboardFocusExecute, false);
                }

                return this._previewGotKeyboardFocusCommand;
            }
        }

        /// <summary>
        /// TextBoxのLoostKeyboardFocus用コマンドを取得もしくは設定します。
        /// </summary>
        public ICommand LostKeyboardFocusCommand
        {
            get
            {
                if (this._lostKeyboardFocusCommand == null)
                {
                    // Created lazily in the same way, wrapping lostKeyboardFocusExecute.
                    this._lostKeyboardFocusCommand = new CDtIntegrateRelayCommand(this.lostKeyboardFocusExecute, false);
                }

                return this._lostKeyboardFocusCommand;
            }
        }

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtLogicalFocusedAnnotationTracer()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(CDtLogicalFocusedAnnotationTracer));
                this.initialize();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(CDtLogicalFocusedAnnotationTracer));
            }
        }
        #endregion

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        private void initialize()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(initialize));
                // These two values together form the cleared state that readers see when nothing
                // has been recorded.
                this.FocusedAnnotationID = 0;
                this.IsPopupFocused = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(initialize));
            }
        }
        /// <summary>
        /// 情報登録・再登録されたアノテーションのIDを保存します。
        /// </summary>
        /// <param name="i_lostKeyboardFocuseElement">フォーカスを失ったIInputElement</param>
        /// <param name="i_gotKeyboardFocusElement">フォーカスを得たIInputElement</param>
        private void saveLogicalFocusedAnnotation(IInputElement i_lostKeyboardFocuseElement, IInputElement i_gotKeyboardFocusElement)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(saveLogicalFocusedAnnotation),
                    "i_lostKeyboardFocuseElement={0} i_gotKeyboardFocusElement={1}",
                    new object[] { i_lostKeyboardFocuseElement, i_gotKeyboardFocusElement });

                // Resetting first means any early exit below leaves the cleared state rather than
                // a stale ID.
                this.initialize();

                var lostKeyboardFocuseView = i_lostKeyboardFocuseElement as FrameworkElement;
                // Only a FrameworkElement whose DataContext is a CDtAbstractViewModel can be
                // recorded. Any other element leaves the state cleared.
                var lostKeyboardFocuseViewModel = lostKeyboardFocuseView != null ? lostKeyboardFocuseView.DataContext as CDtAbstractViewModel : null;
                if (lostKeyboardFocuseView != null && lostKeyboardFocuseViewModel != null)
                {
                    var gotKeyboardFocuseDObj = i_gotKeyboardFocusElement as DependencyObject;
                    if (gotKeyboardFocuseDObj != null)
                    {
                        // The record is made only when the newly focused element lies in a
                        // different focus scope from the element that lost focus. Moving focus
                        // within the same scope records nothing.
                        var gotKeyboardFocusElementFocusScope = FocusManager.GetFocusScope(gotKeyboardFocuseDObj);
                        var lostKeyboardFocuseViewFocusScope = FocusManager.GetFocusScope(lostKeyboardFocuseView) as FrameworkElement;
                        if (gotKeyboardFocusElementFocusScope != lostKeyboardFocuseViewFocusScope)
                        {
                            this.FocusedAnnotationID = lostKeyboardFocuseViewModel.ID;
                            // The ID is taken from the view model, not the view. The popup flag
                            // then refines it by checking both view and view model.
                            this.IsPopupFocused = isPopupElement(lostKeyboardFocuseView, lostKeyboardFocuseViewModel);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(saveLogicalFocusedAnnotation));
            }
        }

        /// <summary>
        /// i_viewとi_viewModelの要素がポップアップかです。
        /// </summary>
        /// <param name="i_view">判定対象となるViewのFramework要素</param>
        /// <param name="i_viewModel">判定対象となるViewに対応するViewModelのアノテーション</param>
        /// <returns>i_viewとi_viewModelの要素がポップアップならtrue</returns>
        private static bool isPopupElement(FrameworkElement i_view, CDtAbstractViewModel i_viewModel)
        {
            bool isPopup = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(isPopupElement),
                    "i_view={0} i_viewModel={1}",
                    new object[] { i_view, i_viewModel });
                // Both conditions must hold. The view must be a TextBox or CDtPopupCtrl, and its
                // view model must be an annotation view model of type Popup. A TextBox bound to a
                // non-popup annotation gives false.
                if (i_view is TextBox || i_view is CDtPopupCtrl)
                {
                    var viewModel = i_viewModel as CDtAbstractAnnotationViewModel;
                    if (viewModel != null && viewModel.AnnotationType == AnnotationTypes.Popup)
                    {
                        isPopup = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(isPopupElement), "isPopup={0}", new object[] { isPopup });
            }

            return isPopup;
        }

        #region PreviewGotKeyboardFocusCommand関連メソッド
        /// <summary>
        /// PreviewGotKeyboardFocusCommandのCommand実行メソッド
        /// </summary>
        /// <param name="i_parameter">ターゲット</param>
        private void previewGotKeyboardFocusExecute(object i_parameter)
        {
            /* Bindingルートを通して登録情報をViewModelのコレクションへ格納するので、
             * 情報登録・再登録アノテーションではリセット処理のみとします。 */
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(previewGotKeyboardFocusExecute), "i_parameter={0}", new object[] { i_parameter });
                // Gaining focus only clears the record. Storing the entered text is left to data
                // binding, as the note above says.
                this.initialize();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(previewGotKeyboardFocusExecute));
            }
        }
        #endregion

        #region LostKeyboardFocus関連メソッド
        /// <summary>
        /// LostKeyboardFocusCommandのCommand実行メソッド
        /// </summary>
        /// <param name="i_parameter">ターゲット</param>
        private void lostKeyboardFocusExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(lostKeyboardFocusExecute), "i_parameter={0}", new object[] { i_parameter });
                // The parameter must be a CDtTriggerActionCommandArgs whose EventArgs is a
                // KeyboardFocusChangedEventArgs. Otherwise one of the two casts yields null and
                // the next step throws.
                var args = (i_parameter as CDtTriggerActionCommandArgs).EventArgs as System.Windows.Input.KeyboardFocusChangedEventArgs;
                this.saveLogicalFocusedAnnotation(args.OldFocus, args.NewFocus);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(lostKeyboardFocusExecute));
            }
        }
        #endregion
    }
}
