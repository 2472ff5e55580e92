/*
 * Thumb for a text-box annotation, built on the text-annotation thumb base with its own control
 * template. After the template is applied, it hooks the inner text box's RequestBringIntoView
 * event and looks up two named panels from the template. While editing, a left-button press runs
 * the move-preparing command only when the press did not land on the text box's document or text.
 * If the press does land there, or the command cannot run, the press goes to the base handling.
 * The bring-into-view handler swallows requests whose target rectangle starts below the text box's
 * viewport height.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// TextBoxアノテーションのThumbクラスです。
    /// </summary>
    /// <remarks>本クラスは、TextBoxアノテーションの操作(移動、コピー等)を行うThumbクラスです。</remarks>
    /// <threadsafety instance="false"/>
    internal class CDtTextBoxAnnotationThumb : CDtTextAnnotationThumb
    {
        #region constants
        /// <summary>
        /// アノテーションのControlTemplate名称
        /// </summary>
        protected const string TEMPLATE_NAME = "TextBoxAnnotationTemplate";

        /// <summary>
        /// テキスト入力用panel名称
        /// </summary>
        protected const string INNERTEXTBOX_PARENTPANEL_NAME = "TextBoxAnnotationThumbContent";

        /// <summary>
        /// 計算用panel名称
        /// </summary>
        protected const string CALCULATE_PARENTPANEL_NAME = "TextAnnotationThumbCanvas";
        #endregion constants

        #region Constructor/Finalize

        /// <summary>デフォルトコンストラクタ</summary>
        /// <remarks>ダミーなので、使用しないでください。</remarks>
        private CDtTextBoxAnnotationThumb()
        {
        }

        /// <summary>標準コンストラクタ</summary>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        public CDtTextBoxAnnotationThumb(CDtClipboardData i_clipboardData)
            : base(i_clipboardData, TEMPLATE_NAME)
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_clipboardData);

                // Runs after the base constructor has received the template name, so this value
                // overrides whatever the base chose for m_isSelfAdjust.
                m_isSelfAdjust = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor/Finalize

        #region Methods
        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表した文字列</returns>
        public override String ToString()
        {
            // 複数箇所から参照されるためCDtDefines.GetStringForLogMessageを使用しない
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }

        /// <summary>
        /// ControlTemplateのApply時のイベント
        /// </summary>
        /// <remarks>主に、描画用コントロールやイベントハンドラのセットを行う</remarks>
        public override void OnApplyTemplate()
        {
            // The base template handling runs before the InnerTextBox check and the panel lookups
            // below.
            base.OnApplyTemplate();

            // Panels are looked up only when an inner text box exists; otherwise both panel fields
            // keep their previous values.
            if (InnerTextBox != null)
            {
                //スクロール時にTextBoxの描画が正常に出来ないため、選択されたTextBoxにフォーカスを行うイベントを無効化する
                InnerTextBox.RequestBringIntoView += innerTextBoxRequestBringIntoViewEventHandler;

                // TextBox behavior settings
                m_innerTextBoxParentPanel = Template.FindName(INNERTEXTBOX_PARENTPANEL_NAME, this) as Panel;
                // FindName with "as Panel" gives null when the template has no element of that
                // name or it is not a Panel, so code using either field must allow null.
                m_calculateRichTextParentPanel = Template.FindName(CALCULATE_PARENTPANEL_NAME, this) as Panel;
            }
        }

        /// <summary>テキストアノテーション移動操作を準備する</summary>
        /// <param name="i_args">イベント引数</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}", i_args);

                // Records whether the move command ran; this alone decides whether the base
                // handler also gets the press.
                bool isExecuted = false;
                // Outside editing, or with null arguments, the move is never tried and the base
                // handler always runs.
                if (i_args != null && IsEditing)
                {
                    if (MovePreparingCommand != null)
                    {
                        bool mouseOverText = false;
                        // A press counts as on the text only while the mouse is over the inner
                        // text box and the original source is its FlowDocument (empty area) or a
                        // TextElement (the text itself); such presses skip the move so the base
                        // handler receives them.
                        if (InnerTextBox != null &&
                            InnerTextBox.IsMouseOver)
                        {
                            // TextBoxの文字以外の部分をクリックした場合も移動をキャンセルする
                            if (i_args.OriginalSource is FlowDocument)
                            {
                                mouseOverText = true;
                            }
                            // TextBoxの文字をクリックした場合は移動をキャンセルする
                            if (i_args.OriginalSource is TextElement)
                            {
                                mouseOverText = true;
                            }
                        }

                        // CanExecute is queried with a null parameter and this thumb as the
                        // target.
                        if (mouseOverText == false)
                        {
                            isExecuted =
                                MovePreparingCommand.CanExecute(null, this);
                        }

                        if (isExecuted)
                        {
                            // Execute passes this thumb's runtime type as the command parameter.
                            MovePreparingCommand.Execute(GetType(), this);
                        }
                    }
                }

                // Reached with isExecuted false when not editing, when the command is null, when
                // the press was on text, or when CanExecute returned false.
                if (!isExecuted)
                {
                    base.OnPreviewMouseLeftButtonDown(i_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Methods

        #region Event handlers

        /// <summary>
        /// 入力テキストボックスオブジェクトから発生するイベント RequestBringIntoView の内容をハンドルします
        /// </summary>
        /// <param name="i_sender">イベントのソース</param>
        /// <param name="io_eventArgs">イベント情報</param>
        /// <remarks>スクロール時にTextBoxを操作すると、TextBoxと異なる描画が行われムーブ系ダイアログを離したタイミングで正常に戻る現象が起きます。TextBox選択時の挙動が原因なので、無効にしています。一部不具合がありそうだったら、設定を消してください。</remarks>
        private void innerTextBoxRequestBringIntoViewEventHandler(object i_sender, RequestBringIntoViewEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, io_eventArgs);
                // Only requests raised by the inner text box itself are filtered; any other sender
                // is left untouched.
                if (i_sender == null || !i_sender.Equals(InnerTextBox))
                {
                    return;
                }

                if (io_eventArgs != null)
                {
                    // An empty target rectangle is let through.
                    if (!io_eventArgs.TargetRect.IsEmpty)
                    {
                        // Example: ViewportHeight 100 and TargetRect.Y 120 marks the event
                        // handled, so no scroll happens; with Y 40 the request passes through as
                        // normal.
                        if (InnerTextBox.ViewportHeight < io_eventArgs.TargetRect.Y)
                        {
                            io_eventArgs.Handled = true;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result = {0}", io_eventArgs);
            }
        }
        #endregion Event handlers
    }
}
