/*
 * Implements a WPF thumb that shows a text annotation and lets the user edit it through an inner
 * rich text box taken from the control template. OnApplyTemplate loads the saved paragraphs into
 * that box, hooks its events and builds the command bindings. Editing events set m_isTextChanged
 * and, for self-adjusting annotations, m_isInvalidThumbSize, which the next LayoutUpdated turns
 * into a width recalculation. Losing focus or pressing Escape runs the edit-fix path: it stores
 * ParagraphList and RichTextDrawData and then calls TextEditCompletedCommand. A text-box undo
 * keeps a paragraph snapshot that the thumb-level undo can restore, and Terminate undoes the event
 * wiring once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// テキスト注釈図形を表示および編集するためのクラスです。
    /// </summary>
    internal class CDtTextAnnotationThumb : CDtTextAnnotationThumbBase, IDtTerminatableAnnotationView
    {
        /// <summary>
        /// Template name that the public constructor passes to the base class.
        /// </summary>
        protected const string TEMPLATE_NAME = "TextAnnotationTemplate";
        /// <summary>
        /// Name of the template panel that contains the inner text box. The same panel also hosts
        /// the temporary measuring box.
        /// </summary>
        protected const string INNERTEXTBOX_PARENTPANEL_NAME = "TextAnnotationThumbCanvas";
        /// <summary>
        /// Application resource key for the rich text box used only for measuring in
        /// updateRichTextBoxProperty.
        /// </summary>
        protected const string CALCULATE_RICHTEXTBOX_NAME = "CalculateRichTextBox";

        /// <summary>
        /// Makes Terminate run its unsubscribe and terminate steps only on the first call.
        /// </summary>
        private bool m_terminated;
        /// <summary>
        /// Measuring copy of the inner box. It exists only while updateRichTextBoxProperty runs: it
        /// is added at the start and removed and terminated in that method's finally block.
        /// </summary>
        private CDtRichTextBox m_dummyRichTextBox;
        /// <summary>
        /// Found by name in OnApplyTemplate. adjustTextAnnotationThumbSize and
        /// updateRichTextBoxProperty call UpdateLayout on it while the canvas is hidden.
        /// </summary>
        protected Panel m_innerTextBoxParentPanel;
        /// <summary>
        /// OnApplyTemplate sets this to the same panel as m_innerTextBoxParentPanel. The dummy box
        /// is added to this panel's children and removed from them.
        /// </summary>
        protected Panel m_calculateRichTextParentPanel;
        /// <summary>
        /// True only while the Escape branch of the PreviewKeyDown handler runs, because that
        /// handler's finally clears it. The LostFocus handler passes it on as the bool argument of
        /// the edit-fix command.
        /// </summary>
        private bool m_isEscape;
        /// <summary>
        /// Created in the constructor with the clipboard data. It raises the undo and text-property
        /// events this class handles.
        /// </summary>
        private CDtTextAnnotationThumbCommandBinding m_commandBinding;
        /// <summary>
        /// Paragraph snapshot taken just before a text-box undo when nothing could be redone. The
        /// thumb-level undo restores it, and a text change made while redo is impossible clears it.
        /// </summary>
        private List<CDtRichTextParagraphData> m_newestUndoParagraphDataList;
        /// <summary>
        /// Set by the text-changed handler in self-adjust mode and cleared by the LayoutUpdated
        /// handler, which then resizes the thumb once.
        /// </summary>
        private bool m_isInvalidThumbSize;

        #region 依存プロパティ
        /// <summary>
        /// Declared as object, but updateRichTextBoxProperty stores a
        /// List&lt;CDtRichTextParagraphData&gt; here. OnApplyTemplate loads it back into a new
        /// inner box.
        /// </summary>
        internal static readonly DependencyProperty ParagraphListProperty =
            DependencyProperty.Register("ParagraphList", typeof(object), typeof(CDtTextAnnotationThumb), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Replaced with a new CDtRichTextDrawData on each call to updateRichTextBoxProperty. It
        /// has no change callback.
        /// </summary>
        internal static readonly DependencyProperty RichTextDrawDataProperty =
            DependencyProperty.Register("RichTextDrawData", typeof(CDtRichTextDrawData), typeof(CDtTextAnnotationThumb), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// AffectsRender makes a change to this value trigger a re-render. It is set from the inner
        /// box's ViewportHeight after each draw-data update.
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxViewportHeightProperty =
            DependencyProperty.Register("InnerTextBoxViewportHeight", typeof(double), typeof(CDtTextAnnotationThumb), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Filled from the inner box's ExtentHeight together with the viewport height, and also
        /// marked AffectsRender.
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxExtentHeightProperty =
            DependencyProperty.Register("InnerTextBoxExtentHeight", typeof(double), typeof(CDtTextAnnotationThumb), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// OnApplyTemplate assigns a relay command here that refreshes the draw data and ignores
        /// its parameter.
        /// </summary>
        public static readonly DependencyProperty UpdateRichTextDrawDataActionProperty =
            DependencyProperty.Register("UpdateRichTextDrawDataAction", typeof(ICommand), typeof(CDtTextAnnotationThumb));
        #endregion

        /// <summary>
        /// Works out how wide the annotation must be so its widest rendered line fits. To do this
        /// it matches the drawn lines to the paragraph and run data, which supply the font used to
        /// measure trailing overhang.
        /// </summary>
        private static class CDtAdjustmentTextAnnotation
        {
            /// <summary>
            /// Used only to build the method names written to the log.
            /// </summary>
            private const string TYPE_NAME = "CDtAdjustmentFreeTextAnnotation";

            /// <summary>
            /// テキスト注釈図形の横幅を、表示テキスト内での最大横幅にあわせるために調整する。
            /// 実サイズは、表示テキスト内での最大横幅より"指定された段落整形加算値.0403"以上大きくなるよう調整する。
            /// </summary>
            /// <returns></returns>
            public static double AdjustmentTextAnnotationWidth(
                List<DrawingVisual> i_lineDrawingVisualList,
                List<CDtRichTextParagraphData> i_paragraphDataDataList,
                string i_ietfLanguageTag,
                FlowDirection i_flowDirection)
            {
                // Running maximum of line widths. It stays 0 when there are no drawn lines.
                double ret_width = 0;

                // The try/finally writes the end log both on the early return inside the loop and
                // on the normal return.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + MethodInfo.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                        i_lineDrawingVisualList, i_paragraphDataDataList, i_ietfLanguageTag, i_flowDirection);

                    // An empty visual list skips all work, so the result is 0.
                    if (i_lineDrawingVisualList.Count > 0)
                    {
                        // The cursor state below tracks the current paragraph, run and offset
                        // inside the run. It is declared outside the line loop because one run can
                        // continue across several wrapped lines.
                        int iParagraphDataNumber        = -1;
                        CDtRichTextParagraphData paragraphData  = null;
                        int iMaxRunDataNumber           = 0;
                        int iRunDataNumber              = -1;
                        CDtRichTextRunData runData      = null;
                        int iRunDataIndex               = 0;
                        int iMaxRunDataStringNum        = 0;

                        // Processes one rendered line per iteration and keeps the widest adjusted
                        // width.
                        for (int iDrawingVisualRowNumber = 0; iDrawingVisualRowNumber < i_lineDrawingVisualList.Count; iDrawingVisualRowNumber++)
                        {
                            // DrawingVisualから、DrawingGroupを取得する
                            DrawingGroup drwingGroup = VisualTreeHelper.GetDrawing(i_lineDrawingVisualList[iDrawingVisualRowNumber] as Visual);

                            // GlyphRun要素が含む空白文字の長さを含めたWidthを返す
                            double lineWidth = CDtTextAnnotationDrawer.GetWidthIncludingTrailingWhitespaceForDrawingGroup(drwingGroup);
                            // Takes the larger of the width that includes trailing whitespace and
                            // the ink bounds, so neither spaces nor overhanging glyphs are cut
                            // off.
                            lineWidth = Math.Max(lineWidth, drwingGroup.Bounds.Width);

                            // DrawingGroupのテキストを取得する
                            string lineText = CDtTextAnnotationDrawer.GetLineText(drwingGroup);
                            //LineTextに含まれているゼロ幅スペースを取り除く
                            lineText = lineText.Replace("\u200B", "");

                            // The line length is measured after zero-width spaces are removed, so
                            // it matches the visible characters that are compared with the run
                            // lengths.
                            int iInputLineLen = lineText.Length;
                            // Position reached so far in this line's text. Each pass of the while
                            // loop moves it forward by the part of the current run that falls on
                            // this line.
                            int iInputLineIndex = 0;

                            // Holds the run that was processed last on this line. Its font is used
                            // to measure the trailing overhang.
                            CDtRichTextRunData tmpRunData = null;
                            // Consumes the line text in pieces, one piece per run (or part of a
                            // run) that lies on this line.
                            while(iInputLineIndex < lineText.Length)
                            {
                                //Paragraphのサイズが不正な場合があるので、
                                //Paragraphのサイズは入力文字数に合わせて調整する（注釈の不具合対応.0028 対応）
                                if(paragraphData == null)
                                {
                                    // Moves to the next paragraph. If there are no more
                                    // paragraphs, the method returns the maximum found so far, and
                                    // the current line's width is not included.
                                    iParagraphDataNumber++;
                                    if(i_paragraphDataDataList.Count <= iParagraphDataNumber)
                                    {
                                        return ret_width;
                                    }

                                    //変更開始(2013/09/22注釈の不具合対応.0025) 未対応：ループの途中で長さを取得しない(初期化も含めて長さを取得しないとする)
                                    paragraphData = i_paragraphDataDataList[iParagraphDataNumber];
                                    // Run count of the new paragraph. The code uses it to tell
                                    // when the last run has been used up.
                                    iMaxRunDataNumber = paragraphData.RunList.Count;
                                    runData = null;
                                    iRunDataNumber = -1;
                                    //変更終了(2013/09/22注釈の不具合対応.0025) 未対応：ループの途中で長さを取得しない(初期化も含めて長さを取得しないとする)
                                }
                                //変更開始(2013/09/22注釈の不具合対応.0025) 未対応：ループの途中で長さを取得しない(初期化も含めて長さを取得しないとする)
                                if(runData == null)
                                {
                                    // Moves to the next run and counts its characters, leaving out
                                    // control characters, so the count can be compared with line
                                    // text that has zero-width spaces removed.
                                    iRunDataNumber++;
                                    runData = paragraphData.RunList[iRunDataNumber];
                                    iRunDataIndex = 0;
                                    iMaxRunDataStringNum = runData.Text.Length;
                                    foreach(char c in runData.Text)
                                    {
                                        // Each control character reduces the run's countable
                                        // length by one. For example, the text "ab" followed by a
                                        // control character counts as 2.
                                        if(char.IsControl(c))
                                        {
                                            iMaxRunDataStringNum--;
                                        }
                                    }
                                }
                                //変更終了(2013/09/22注釈の不具合対応.0025) 未対応：ループの途中で長さを取得しない(初期化も含めて長さを取得しないとする)

                                int iRunDataRemain = iMaxRunDataStringNum - iRunDataIndex;
                                // Position in this line where the unconsumed rest of the current
                                // run would end.
                                int iRunDataIndexTemp = iInputLineIndex + iRunDataRemain;

                                tmpRunData = runData;
                                int iInputLineIndexAdd = 0;
                                bool isLast = false;

                                // The run ends exactly at the end of the line. The whole remainder
                                // is consumed and the run is finished.
                                if (iInputLineLen == iRunDataIndexTemp)
                                {
                                    isLast = true;
                                    iInputLineIndexAdd = iRunDataRemain;
                                }
                                else if (iInputLineLen < iRunDataIndexTemp)
                                {
                                    // The run goes past the end of the line. The amount consumed
                                    // is chosen so that iRunDataIndex becomes the offset inside
                                    // the run at the line end. Example: an 8-character run with
                                    // offset 0 on a 5-character line gives 8-(8-5)=5, which leaves
                                    // 3 characters for the next line.
                                    iInputLineIndexAdd = iMaxRunDataStringNum - (iRunDataIndexTemp - iInputLineLen);
                                    iRunDataIndex = iInputLineIndexAdd;
                                }
                                else
                                {
                                    // The run ends before the line does. The rest of it is
                                    // consumed here, and the loop continues with the next run on
                                    // the same line.
                                    isLast = true;
                                    iInputLineIndexAdd = iRunDataRemain;
                                }

                                // A finished run is cleared so the next pass loads a new one. If
                                // it was the paragraph's last run, the paragraph is cleared too,
                                // so the next paragraph gets loaded.
                                if (isLast)
                                {
                                    runData = null;
                                    if (iMaxRunDataNumber <= iRunDataNumber + 1)
                                    {
                                        paragraphData = null;
                                    }
                                }

                                iInputLineIndex += iInputLineIndexAdd;
                            }
                            // Empty lines get no overhang. For other lines, the whole line text is
                            // measured with the font of the last run that touched the line.
                            if (0 < iInputLineLen)
                            {
                                lineWidth += getFormattedTextOverhangTrailing( tmpRunData, lineText ,i_ietfLanguageTag, i_flowDirection);
                            }

                            ret_width = Math.Max(ret_width, lineWidth);
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", ret_width);
                }

                return ret_width;
            }
            /// <summary>
            /// Builds FormattedText for the line with the run's typeface, size, color and
            /// decorations. A negative OverhangTrailing means ink reaches past the advance width,
            /// so its absolute value is returned (for example -1.5 gives 1.5). Otherwise the result
            /// is 0.
            /// </summary>
            private static double getFormattedTextOverhangTrailing(CDtRichTextRunData i_runData, string i_targetText, string i_ietfLanguageTag, FlowDirection i_flowDirection)
            {
                double ret_val = 0;

                // The typeface is built only from the given run's family, style, weight and
                // stretch, so every character in the line is measured in that one font.
                Typeface typeface = new Typeface(i_runData.FontFamily, i_runData.FontStyle, i_runData.FontWeight, i_runData.FontStretch);
                FormattedText formattedText = new FormattedText(
                    i_targetText,
                    CultureInfo.GetCultureInfo(i_ietfLanguageTag),
                    i_flowDirection,
                    typeface,
                    i_runData.FontSize,
                    i_runData.FontColor);

                // Strikethrough and underline are added before OverhangTrailing is read, so the
                // decorations are part of the measurement.
                TextDecorationCollection tdc = new TextDecorationCollection();
                if (i_runData.IsStrikethrough)
                {
                    tdc.Add(TextDecorations.Strikethrough);
                }
                if (i_runData.IsUnderLine)
                {
                    tdc.Add(TextDecorations.Underline);
                }
                formattedText.SetTextDecorations(tdc);

                // A positive or zero overhang is left at 0, so this method can only make the line
                // wider.
                if (formattedText.OverhangTrailing < 0)
                {
                    ret_val = Math.Abs(formattedText.OverhangTrailing);
                }

                return ret_val;
            }
        }
        /// <summary>
        /// 注釈図形のサイズ変更を要求するイベントです。
        /// </summary>
        internal event EventHandler<CDtThumbSizeChangeRequestEventArgs> ThumbSizeChangeRequest;

        /// <summary>
        /// Stores the paragraph list between template applications. It is written on every
        /// draw-data update.
        /// </summary>
        internal object ParagraphList
        {
            get { return GetValue(ParagraphListProperty); }
            set { SetValue(ParagraphListProperty, value); }
        }

        internal CDtRichTextDrawData RichTextDrawData
        {
            get { return GetValue(RichTextDrawDataProperty) as CDtRichTextDrawData; }
            set { SetValue(RichTextDrawDataProperty, value); }
        }

        internal double InnerTextBoxViewportHeight
        {
            get { return (double)GetValue(InnerTextBoxViewportHeightProperty); }
            set { SetValue(InnerTextBoxViewportHeightProperty, value); }
        }

        internal double InnerTextBoxExtentHeight
        {
            get { return (double)GetValue(InnerTextBoxExtentHeightProperty); }
            set { SetValue(InnerTextBoxExtentHeightProperty, value); }
        }

        /// <summary>
        /// Null until OnApplyTemplate finds PART_TextBox as a CDtRichTextBox, and set to null again
        /// by Terminate.
        /// </summary>
        protected CDtRichTextBox InnerTextBox
        {
            get { return m_innerTextBox as CDtRichTextBox; }
        }

        /// <summary>
        /// リッチテキストボックスの表示データを更新するコマンドハンドラです。
        /// </summary>
        public ICommand UpdateRichTextDrawDataAction
        {
            get { return (ICommand)GetValue(UpdateRichTextDrawDataActionProperty); }
            set { SetValue(UpdateRichTextDrawDataActionProperty, value); }
        }


        /// <summary>
        /// テキスト編集開始時、注釈図形編集スタイルを編集状態に遷移させるかを取得、設定するプロパティです。
        /// </summary>
        public bool IsEditFocusable
        {
            // Read by startEditTextBox. When false, the caret and selection are still placed, but
            // the inner box does not receive focus.
            get;
            set;
        } = true;

        /// <summary>
        /// CDtTextAnnotationThumbクラスのデフォルトコンストラクター
        /// </summary>
        protected CDtTextAnnotationThumb()
        {
        }

        /// <summary>
        /// CDtTextAnnotationThumbクラスのデフォルトコンストラクター
        /// </summary>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        public CDtTextAnnotationThumb(CDtClipboardData i_clipboardData)
            : this(i_clipboardData, TEMPLATE_NAME)
        {
        }

        /// <summary>
        /// CCDtTextAnnotationThumbクラスの初期化を行います。
        /// </summary>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <param name="i_templateName">テンプレート名</param>
        protected CDtTextAnnotationThumb(CDtClipboardData i_clipboardData, string i_templateName)
            : base(i_templateName)
        {
            // The start and end of construction are logged, and the end log is written even if the
            // binding setup throws.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_clipboardData, i_templateName);

                // コマンドのバインディングを初期化します。
                m_commandBinding = new CDtTextAnnotationThumbCommandBinding(i_clipboardData);
                // The handlers are attached before InitializeThumbBindings, so they are already in
                // place when the thumb's bindings are set up.
                m_commandBinding.TextPropertyChanged += innerTextBoxTextPropertyChangeEventHandler;
                m_commandBinding.UndoTextBoxHandler += undoTextBoxHandler;
                m_commandBinding.CanUndoTextBoxHandler += canUndoTextBoxHandler;
                m_commandBinding.UndoThumbHandler += undoThumbHandler;
                m_commandBinding.CanUndoThumbHandler += canUndoThumbHandler;
                // Only the thumb-side bindings are set up here. The text-box bindings are added in
                // OnApplyTemplate, once the inner box exists.
                m_commandBinding.InitializeThumbBindings(this);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このメソッドは、文字列表現を返します。 
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Formatted with CurrentCulture. Besides the base text it includes the paragraph list,
            // the draw data and both heights.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} ParagraphList: {1} RichTextDrawData: {2} InnerTextBoxViewportHeight: {3} InnerTextBoxExtentHeight: {4}", 
                base.ToString(), ParagraphList, RichTextDrawData, InnerTextBoxViewportHeight, InnerTextBoxExtentHeight);
        }
    
        /// <summary>
        /// コントロールのテンプレートを適用します。
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The start and end of template application are logged. Any exception from the inner
            // try is rethrown after cleanup.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // The base class applies its template first, so Template and the shared fields are
                // ready before the parts are looked up.
                base.OnApplyTemplate();
                if (Template != null)
                {
                    try
                    {
                        // メンバのテンプレート項目を初期化します。

                        // 注釈図形の内部リッチテキストボックスを取得する
                        m_innerTextBox = Template.FindName("PART_TextBox", this) as CDtRichTextBox;
                       
                        // Without a CDtRichTextBox named PART_TextBox, no events are wired and no
                        // update command is created. The panels are still looked up.
                        if (InnerTextBox != null)
                        {
                            // The saved paragraphs are loaded before the handlers below are
                            // attached, so loading them does not go through the TextChanged path.
                            if (ParagraphList != null)
                            {
                                InnerTextBox.SetRichTextAction.Execute(ParagraphList);
                            }

                            // Places the inner box at an offset of 10 on each axis inside its
                            // canvas parent.
                            Canvas.SetLeft(InnerTextBox, 10d);
                            Canvas.SetTop(InnerTextBox, 10d);

                            // Each subscription made here is removed in Terminate, except the
                            // LayoutUpdated one.
                            InnerTextBox.IsVisibleChanged += innerTextBoxIsVisibleChangedEventHandler;
                            InnerTextBox.LostFocus += innerTextBoxLostFocusEventHandler;
                            InnerTextBox.PreviewKeyDown += innerTextBoxPreviewKeyDownEventHandler;
                            InnerTextBox.TextChanged += innerTextBoxTextChangedEventHandler;
                            InnerTextBox.SelectionChanged += innerTextBoxSelectionChangedEventHandler;
                            InnerTextBox.Loaded += innerTextBoxLoadedEventHandler;


                            // Fires after each layout pass. It is where a thumb-size recalculation
                            // that was put off by the text-changed handler is carried out.
                            InnerTextBox.LayoutUpdated += innerTextBoxLayoutUpdatedEventHandler;

                            InnerTextBox.SelectionFontPropertyChanged += innerTextBoxTextPropertyChangedEventHandler;
                            InnerTextBox.DocumentFontPropertyChanged += innerTextBoxDocumentFontPropertyChanged;
                            // The text-box command bindings are created only after the event
                            // handlers are in place.
                            m_commandBinding.InitializeTextBoxBindings(InnerTextBox);
                     
                            // In self-adjust mode, the first paragraph's alignment is read once at
                            // template time and read again on later edits.
                            if (m_isSelfAdjust)
                            {
                                FirstParagraphTextAlignment = InnerTextBox.GetFirstParagraphTextAlignment();
                            }

                            // The parameter is ignored. Running the command only refreshes
                            // ParagraphList, RichTextDrawData and the height properties.
                            UpdateRichTextDrawDataAction = new CDtRelayCommand(o => updateRichTextBoxProperty(o));
                        }

                        // The panel is looked up even when no inner box was found, and the
                        // measuring box later uses the same panel as its parent.
                        m_innerTextBoxParentPanel = Template.FindName(INNERTEXTBOX_PARENTPANEL_NAME, this) as Panel;
                        m_calculateRichTextParentPanel = m_innerTextBoxParentPanel;
                    }
                    catch (Exception)
                    {
                        // If any step fails, the inner box that was found is terminated before the
                        // exception is passed on.
                        if (m_innerTextBox as CDtRichTextBox != null)
                        {
                            (m_innerTextBox as CDtRichTextBox).Terminate();
                        }

                        throw;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスを破棄します。
        /// </summary>
        public void Terminate()
        {
            // Later calls only write the log. The m_terminated flag makes the cleanup below run
            // only once.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + ".Terminate");
                if (!m_terminated)
                {
                    if (m_innerTextBox != null)
                    {
                        // Event handlers are removed and the box is terminated only if it really
                        // is a CDtRichTextBox. The field is cleared either way.
                        var texbox = m_innerTextBox as CDtRichTextBox;
                        if (texbox != null)
                        {
                            InnerTextBox.IsVisibleChanged -= innerTextBoxIsVisibleChangedEventHandler;
                            InnerTextBox.LostFocus -= innerTextBoxLostFocusEventHandler;
                            InnerTextBox.PreviewKeyDown -= innerTextBoxPreviewKeyDownEventHandler;
                            InnerTextBox.TextChanged -= innerTextBoxTextChangedEventHandler;
                            InnerTextBox.SelectionChanged -= innerTextBoxSelectionChangedEventHandler;
                            InnerTextBox.Loaded -= innerTextBoxLoadedEventHandler;

                            InnerTextBox.SelectionFontPropertyChanged -= innerTextBoxTextPropertyChangedEventHandler;
                            InnerTextBox.DocumentFontPropertyChanged -= innerTextBoxDocumentFontPropertyChanged;

                            // Undo is switched off before the box is terminated.
                            texbox.IsUndoEnabled = false;
                            texbox.Terminate();
                        }

                        // Clearing the field makes InnerTextBox null. updateRichTextBoxProperty
                        // checks for null and skips its work after this point.
                        m_innerTextBox = null;
                        // Removes any measuring box left in the parent panel. This happens only
                        // when an inner box had been set.
                        removeDummyRichTextBox();
                    }

                    m_terminated = true;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + ".Terminate");
            }
        }


        /// <summary>
        /// Returns null before the template is applied or after Terminate.
        /// </summary>
        internal FrameworkElement GetTextBoxElement()
        {
            return InnerTextBox;
        }

        /// <summary>
        /// 表示モード時のコマンドを実行します。
        /// </summary>
        /// <param name="i_sender">コマンド実行オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        protected override void TextEditFixCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, io_args);

                // A command fired from view mode is treated as a normal fix, not an undo.
                executeTextEditFixCommand(io_args.Parameter,false);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Result = {0}", io_args);
            }
        }
        /// <summary>
        /// サイズ編集後にサイズを調整します。
        /// </summary>
        protected override void AdjustResizedSize()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // After a resize, the width is recomputed from the drawn lines starting at
                // OriginalWidth. Then the draw data is refreshed for the new size.
                adjustTextAnnotationThumbSize(OriginalWidth, true);
                updateRichTextBoxProperty();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        protected override void CompleteMove()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // A move changes AnnotationX and AnnotationY, and the refresh recalculates the
                // text area from those values.
                updateRichTextBoxProperty();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// テキスト編集確定コマンドを実行します。
        /// </summary>
        private void executeTextEditFixCommand(object i_paramerter, bool i_isUndo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0},{1}", i_paramerter, i_isUndo);

                // When the thumb is not in editing state, nothing is stored and no completion
                // command runs.
                if (IsEditing)
                {
                    // テキストボックスの１度以上編集後のサイズと表示データを通知します。
                    updateRichTextBoxProperty();

                    if (TextEditCompletedCommand != null)
                    {
                        // Default argument when the caller passes no parameter: it carries the
                        // text-changed flag and false for both other flags.
                        var arg = new CDtTextEditCompletedCommandData(m_isTextChanged, false, false);
                        if (i_paramerter != null)
                        {
                            // A ready-made CDtTextEditCompletedCommandData is used as it is. Other
                            // parameter types are wrapped according to their runtime type below.
                            arg = i_paramerter as CDtTextEditCompletedCommandData;
                            if (arg == null)
                            {
                                if (i_paramerter.GetType().Equals(typeof(DtResizeHandleType)))
                                {
                                    // A resize-handle parameter is passed on together with the
                                    // text-changed flag.
                                    arg = new CDtTextEditCompletedCommandData(m_isTextChanged, (DtResizeHandleType)i_paramerter);
                                }
                                else if (i_paramerter.GetType().Equals(typeof(bool)))
                                {
                                    // A bool parameter comes from the LostFocus path (the
                                    // m_isEscape value) or from the thumb undo, and i_isUndo is
                                    // passed with it.
                                    arg = new CDtTextEditCompletedCommandData(m_isTextChanged, (bool)i_paramerter, i_isUndo);
                                }
                                else
                                {
                                    // Any other parameter is passed as a Type. If it is not one,
                                    // the value passed is null.
                                    arg = new CDtTextEditCompletedCommandData(m_isTextChanged, i_paramerter as Type);

                                }
                            }
                        }
                        // The thumb itself is the command target.
                        TextEditCompletedCommand.Execute(arg, this);
                    }
                } 
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 内部テキストボックスの表示状態が変わった際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxIsVisibleChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);

                // 編集中の場合はテキストボックスの編集を開始します。
                if ((bool)i_args.NewValue)
                {
                    startEditTextBox();
                }
                else
                {
                    InnerTextBox.Focusable = false;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストボックスの編集を開始します。
        /// </summary>
        private void startEditTextBox()
        {
            // Does nothing until the box is both loaded and visible. The Loaded and
            // IsVisibleChanged handlers both call this method, so whichever of the two conditions
            // is met last starts editing.
            if (InnerTextBox.IsLoaded && InnerTextBox.IsVisible)
            {
                // 注釈図形の選択領域を算出します。
                var selectIndex = Math.Min(SelectionStartIndex, CaretIndex);
                var selectLen = -1;
                if (selectIndex >= 0)
                {
                    selectLen = Math.Max(SelectionStartIndex, CaretIndex) - selectIndex;
                }

                // With a real range, both ends are turned into TextPointers and selected.
                // Otherwise only the caret is placed.
                if (selectLen > 0)
                {
                    // テキストボックスにテキストの選択領域をセットします。
                    var startIndex = getCaretPosition(selectIndex);
                    var endIndex = getCaretPosition(selectIndex + selectLen);
                    InnerTextBox.Selection.Select(startIndex, endIndex);
                }
                else
                {
                    // 表示上のテキストの文字数を取得する。
                    var info = new StringInfo(getAllText());
                    var textLength = info.LengthInTextElements;

                    // カーソル位置が最後尾のテキスト行を超えている場合、最後尾のテキスト行にします。
                    if (textLength < CaretIndex)
                    {
                        // Example: a caret index of 12 in a 9-element text is clamped to 9, which
                        // puts the caret after the last character.
                        CaretIndex = textLength;
                    }
                    
                    // テキストボックスにカーソルの位置をセットします。
                    InnerTextBox.CaretPosition = getCaretPosition(CaretIndex);
                }

                // テキストボックスをフォーカス状態に移行します。
                if (IsEditFocusable)
                {
                    // The box is made focusable again here, because the IsVisibleChanged handler
                    // turns Focusable off when the box is hidden.
                    InnerTextBox.Focusable = true;
                    InnerTextBox.Focus();
                }

                // テキストボックスの折り返し幅を編集中途中に更新できるよう更新
                initializeTextBoxEditingMaxWidth(true);
                
                // 装飾コマンドの活性化コマンドを実行する
                CDtTextAnnotationThumbBase.EnableFunctionFontSettingCommnadExecuter(this);
            }
        }

        /// <summary>
        /// サイズ調整に使用するため内部リッチテキストボックスのコピーを張り付けます。
        /// </summary>
        private void addDummyRichTextBox()
        {
            try
            {
                // The measuring box is taken from application resources on first use. The inner
                // box's padding is copied so wrapping is measured under the same conditions.
                if (m_dummyRichTextBox == null)
                {
                    m_dummyRichTextBox = Application.Current.FindResource(CALCULATE_RICHTEXTBOX_NAME) as CDtRichTextBox;
                    m_dummyRichTextBox.Padding = InnerTextBox.Padding;
                }

                // The Contains check keeps the measuring box from being added to the panel twice.
                if (!m_calculateRichTextParentPanel.Children.Contains(m_dummyRichTextBox))
                {
                    m_calculateRichTextParentPanel.Children.Add(m_dummyRichTextBox);
                }
            }
            catch (Exception)
            {
                // If setup fails, a partly set-up measuring box is terminated and cleared, and the
                // exception is rethrown.
                if (m_dummyRichTextBox != null)
                {
                    m_dummyRichTextBox.Terminate();
                }
                
                m_dummyRichTextBox = null;
                throw;
            }
        }

        /// <summary>
        /// サイズ調整用の内部リッチテキストボックスのコピーを破棄します。
        /// </summary>
        private void removeDummyRichTextBox()
        {
            // The measuring box is taken out of the panel and terminated. The field is cleared, so
            // the next add fetches it from resources again.
            if (m_dummyRichTextBox != null)
            {
                m_calculateRichTextParentPanel.Children.Remove(m_dummyRichTextBox);
                m_dummyRichTextBox.Terminate();
                m_dummyRichTextBox = null; 
            }
        }

        /// <summary>
        /// テキストボックスのテキスト行を１行の文字列に加工し取得します。
        /// </summary>
        /// <returns></returns>
        private string getAllText()
        {
            // The helper collapses the text box's current paragraphs into one string, which is
            // used for counting text elements.
            var paraList = new List<CDtRichTextParagraphData>();
            InnerTextBox.GetRichTextAction.Execute(paraList);
            return CDtRichTextBoxHelper.GetAllText(paraList);
        }

        /// <summary>
        /// 文字の番号からテキストボックスカーソルの位置を取得します。
        /// </summary>
        /// <param name="i_charIndex">文字の番号</param>
        /// <returns></returns>
        private TextPointer getCaretPosition(int i_charIndex)
        {
            // Converts a text-element index into a UTF-16 offset. Example: in "a😀b", index 2
            // covers "a😀", which is 3 code units.
            var textCharIndex = i_charIndex;
            if (i_charIndex > 0)
            {
                // 表示上のテキストの文字数を取得する。
                var txt = getAllText();
                var info = new StringInfo(txt);
                textCharIndex = info.SubstringByTextElements(0, i_charIndex).Length;
            }

            // Starting at the first insertion position, the loop subtracts the length of each text
            // run until the remaining offset fits inside one. Non-text context positions have a
            // run length of 0 and are simply skipped.
            TextPointer current = InnerTextBox.Document.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
            int textRunLen = current.GetTextRunLength(LogicalDirection.Forward);
            
            while (textRunLen < textCharIndex)
            {
                textCharIndex -= textRunLen;
                TextPointer nextTextPointer = current.GetNextContextPosition(LogicalDirection.Forward);
                // Stops at the end of the document, and the offset left over at that point is then
                // applied to the last position reached.
                if (nextTextPointer == null)
                {
                    break;
                }
 
                current = nextTextPointer;
                textRunLen = current.GetTextRunLength(LogicalDirection.Forward);
            }
            
            // The offset that is left falls inside the current text run.
            return current.GetPositionAtOffset(textCharIndex);
        }


        /// <summary>
        /// テキストボックスがロードされた際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxLoadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);
                // Refreshes the visual and the empty/selection state before editing starts, so the
                // first command-state checks use up-to-date values.
                this.InvalidateVisual();
                updateTextStatePropety();

                // 編集中の場合はテキストボックスの編集を開始します。
                startEditTextBox();
                
                // テキストボックスのカーソルを"I"ビームに変更します。
                InnerTextBox.Cursor = Cursors.IBeam;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストボックスからフォーカスが外れた際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxLostFocusEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);

                // The m_isEscape value tells the completion command whether the focus was lost
                // because Escape was pressed.
                executeTextEditFixCommand(m_isEscape, false);
            }
            finally
            {
                // Reset in finally so the next editing session starts out marked as unchanged,
                // even if the fix command throws.
                m_isTextChanged = false;

                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// テキストボックスでキーイベントが発生した際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">キーイベント引数</param>
        private void innerTextBoxPreviewKeyDownEventHandler(object i_sender, KeyEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);
                
                // ESCキーでの編集確定であることに合わせるため、
                // キーイベントの特定のキーで発生するテキストボックスのフォーカスロストイベントをフラグによって無効とする
                if (IsEditing)
                {
                    // Escキー時
                    if (Key.Escape.Equals(i_args.Key))
                    {
                        m_isEscape = true;
                        this.Focus();
                        // Marking the key as handled stops the text box from processing Escape any
                        // further.
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                m_isEscape = false;
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストが変更された際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxTextChangedEventHandler(object i_sender, TextChangedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);

                // Changes made outside editing are not counted as user edits. They only refresh
                // the draw data.
                if (IsEditing)
                {
                    // テキスト編集中にだけテキストボックスが編集されたと判断します。
                    m_isTextChanged = true;

                    // リドゥを行えない場合は、UndoThumbHandlerで用いるUndo用データをクリアする。
                    if (!InnerTextBox.CanRedo)
                    {
                        m_newestUndoParagraphDataList = null;
                    }

                    if (m_isSelfAdjust)
                    {
                        // If no line wraps, MaxWidth goes back to OriginalMaxWidth. The actual
                        // resize waits for the next LayoutUpdated, which reads the flag set below.
                        FirstParagraphTextAlignment = InnerTextBox.GetFirstParagraphTextAlignment();
                        // テキストボックスを折り返す必要がない場合は、
                        // 元々持っている自動調整で算出した最大横幅に戻す（テキスト編集時、意図しないレイアウト崩れの抑制）
                        if (!CDtRichTextBoxHelper.HasWrapLine(InnerTextBox))
                        {
                            m_innerTextBox.MaxWidth = OriginalMaxWidth;
                        }
                        m_isInvalidThumbSize = true;
                    }
                    updateTextStatePropety();

                    // テキストが未入力状態でなければ、テキスト装飾と段落整形の監視コマンドを呼び出し
                    if ((!IsSelectionEmpty || IsTextEmpty) &&
                        SelectionTextPropertyChangedCommand != null)
                    {
                        SelectionTextPropertyChangedCommand.Execute(null);
                    }
                }
                else
                {
                    updateRichTextBoxProperty();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストの選択状態が変わった際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxSelectionChangedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);

                // Outside editing, selection changes are ignored.
                if (IsEditing)
                {
                    updateTextStatePropety();

                    // テキストの選択時にテキスト装飾の監視コマンドを呼び出し
                    if (SelectionTextPropertyChangedCommand != null)
                    {
                        SelectionTextPropertyChangedCommand.Execute(null);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// テキストボックスの再レイアウトを行ったとき
        /// 注釈図形のサイズ再計算が必要であれば再計算する
        /// </summary>
        private void innerTextBoxLayoutUpdatedEventHandler(object i_sender, EventArgs i_args)
        {
            // The flag is cleared before resizing, so the flag is used only once. The current
            // MaxWidth of the inner box is used as the limit.
            if (m_isInvalidThumbSize)
            {
                m_isInvalidThumbSize = false;
                adjustTextAnnotationThumbSize(m_innerTextBox.MaxWidth, false);
            }
        }

        /// <summary>
        /// 注釈図形のサイズを自動調整可能であれば調整し、調整後のサイズをイベントを使用し通知を行います。
        /// </summary>
        /// <param name="i_maxWidth">注釈図形の最大横幅</param>
        /// <param name="i_isResizeMode">リサイズモードフラグ</param>
        private void adjustTextAnnotationThumbSize(double i_maxWidth, bool i_isResizeMode)
        {
            // When the annotation does not adjust itself, there is no resizing and no
            // ThumbSizeChangeRequest.
            if (m_isSelfAdjust)
            {
                try
                {
                    // テンプレートに定義したパネルのANDを取ってすべて非表示にします
                    if (!IsEditing)
                    {
                        IsThumbCanvasHidden = true;

                        //変更開始(2013/08/29 注釈の不具合対応・次期向けの変更点_ログ対応) 異常系未対応：非表示中は次回ループに渡さない
                        m_innerTextBoxParentPanel.UpdateLayout();
                        //変更終了(2013/08/29 注釈の不具合対応・次期向けの変更点_ログ対応) 異常系未対応：非表示中は次回ループに渡さない
                    }

                    double newWidth = 0;
                    // The minimum margin is the default left plus right page padding plus 1. For
                    // example, padding of 5 on each side gives 11.
                    double minimumMargin = CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING.Left + CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING.Right + 1;
                    double layoutWidth = 0;
                    // In resize mode the width comes from the rendered line visuals. Otherwise it
                    // comes from the document, limited by i_maxWidth.
                    if (i_isResizeMode)
                    {
                        // The padding is set back to the default and laid out again only if it
                        // differs, so the drawing data reflects the default padding.
                        if (InnerTextBox.Document.PagePadding != CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING)
                        {
                            InnerTextBox.Document.PagePadding = CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING;
                            m_innerTextBoxParentPanel.UpdateLayout();
                        }

                        var drawData = new List<DrawingVisual>();
                        InnerTextBox.GetRichTextDrawingInfoAction.Execute(drawData);
                        var paraList = new List<CDtRichTextParagraphData>();
                        InnerTextBox.GetRichTextAction.Execute(paraList);
                        var ietfLanguageTag = InnerTextBox.Language.IetfLanguageTag;
                        var fd = InnerTextBox.FlowDirection;

                        // 文字の左右のマージンを足すためDOC001.0025対応　注釈図形の横幅に余白を加算するメソッドremakeWidthを削除。
                        newWidth = CDtAdjustmentTextAnnotation.AdjustmentTextAnnotationWidth(drawData, paraList, ietfLanguageTag, fd);
                        layoutWidth = newWidth + minimumMargin;
                    }
                    else
                    {
                        if (InnerTextBox.Document.PagePadding != CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING)
                        {
                            InnerTextBox.Document.PagePadding = CDtRichTextBox.DEFALT_DOCUMENT_PAGEPADDING;
                        }
                        // Non-resize mode limits the result to i_maxWidth. Example: with a maximum
                        // of 200 and a margin of 11, a text width of 150 gives 161, and 195 gives
                        // 200.
                        newWidth = CDtRichTextBoxHelper.GetMaxWidthIncludingTrailingWhitespace(InnerTextBox.Document, i_maxWidth);

                        //変更開始(2013/09/27注釈の不具合対応.0043) 未対応：再計算幅が余白幅以下ならばそのまま確保
                        layoutWidth = (i_maxWidth > newWidth + minimumMargin) ? (newWidth + minimumMargin) : i_maxWidth;
                        //変更終了(2013/09/27注釈の不具合対応.0043) 未対応：再計算幅が余白幅以下ならばそのまま確保
                    }

                    //ユーザーが編集机の上でポインタ操作した際に、注釈図形が確保していた文字描画領域を狭くしつつ、
                    //図形サイズの再計算を行っているため、図形サイズが小さくなりMaxWidth<Widthの状態が発生している
                    //ポインタ操作で大きなり始めた場合は、自動調整前の最大横幅を保持しておき、調整後の横幅よりも自動調整前の最大横幅が大きければ、後者を最大横幅とする

                    //変更開始(2013/10/09注釈の不具合対応_次期向け検討#1976) 未対応：Widthと最大幅の矛盾解消
                    if(OriginalMaxWidth < layoutWidth)
                    {
                        OriginalMaxWidth = layoutWidth;
                    }
                    //変更終了(2013/10/09注釈の不具合対応_次期向け検討#1976) 未対応：Widthと最大幅の矛盾解消

                    OriginalWidth = layoutWidth;
                    //変更開始(2013/09/22注釈の不具合対応.0055) 未対応：テンプレートを含めた再レイアウトを行ったパネルも存在するため、テンプレートのパネルから再描画を行う
                    m_innerTextBox.UpdateLayout();
                    //変更終了(2013/09/22注釈の不具合対応.0055) 未対応：テンプレートを含めた再レイアウトを行ったパネルも存在するため、テンプレートのパネルから再描画を行う

                }
                finally
                {
                    // 表示モードに戻す場合は、テキストボックスを表示状態に戻す
                    if (!IsEditing)
                    {
                        // Shows the canvas again in view mode, including when measuring throws.
                        IsThumbCanvasHidden = false;
                    }
                }

                // 自動調節実施後のテキストボックスの実際のサイズを通知します。
                if (ThumbSizeChangeRequest != null)
                {
                    var args = new CDtThumbSizeChangeRequestEventArgs();
                    args.SetProperty(m_innerTextBox.ActualWidth, m_innerTextBox.ActualHeight);
                    ThumbSizeChangeRequest(null, args);
                }
            }
        }

        /// <summary>
        /// テキストボックスの表示プロパティを更新します。
        /// </summary>
        private void updateRichTextBoxProperty(object i_parameter)
        {
            // Adapter that lets the relay command call the parameterless refresh.
            updateRichTextBoxProperty();
        }
        /// <summary>
        /// テキストボックスの表示プロパティを更新します。
        /// </summary>
        private void updateRichTextBoxProperty()
        {
            // Does nothing before the template is applied or after Terminate.
            if (InnerTextBox != null)
            {
                // 内部リッチテキストボックスの段落情報を取得する
                var paraList = new List<CDtRichTextParagraphData>();
                InnerTextBox.GetRichTextAction.Execute(paraList);
                // ParagraphList is stored first, so it is updated even if building the draw data
                // below fails.
                ParagraphList = paraList;

                try
                {
                    // テンプレートに定義したパネルのANDを取ってすべて非表示にします
                    if (!IsEditing)
                    {
                        IsThumbCanvasHidden = true;

                        //変更開始(2013/08/29 注釈の不具合対応・次期向けの変更点_ログ対応) 異常系未対応：非表示中は次回ループに渡さない
                        m_innerTextBoxParentPanel.UpdateLayout();
                        //変更終了(2013/08/29 注釈の不具合対応・次期向けの変更点_ログ対応) 異常系未対応：非表示中は次回ループに渡さない
                    }

                    // The measuring box is always removed in the finally block below, so it never
                    // outlives this call.
                    addDummyRichTextBox();

                    List<DrawingVisual> allLineDrawingVisual = null;
                    // 線の太さと余白を除いた幅が負になる場合は0とする
                    double targetWidth = InnerTextBox.ActualWidth - LineThickness * 2 - InnerTextBox.Padding.Left - InnerTextBox.Padding.Right;
                    if(targetWidth < 0)
                    {
                        targetWidth = 0d;
                    }
                    // The line visuals are laid out at targetWidth using the measuring box, so the
                    // inner box itself is not relaid out.
                    allLineDrawingVisual = CDtTextAnnotationDrawer.GetAllLineDrawingVisual(InnerTextBox, m_dummyRichTextBox, targetWidth);

                    //変更開始(2013/12/17注釈の翻訳合わせこみ.0025) Common.Common 不具合で、非回転の文字が回転する.0055：テキストの規定着弾点を変更
                    //略解
                    //文字の規定着弾点    = 線の太さ(注釈図形の枠) + 内部リッチテキストボックスの線の太さ(注釈図形の枠と文字の仕切り) + 内部リッチテキストボックスの余白(文字部) 
                    //テキスト図形横幅    = 注釈図形の横幅 - 注釈図形の枠 * 2 - テキストの余白
                    //テキスト図形縦幅    = 注釈図形の縦幅 - 注釈図形の枠 * 2 - テキストの余白
                    //
                    double offsetX = AnnotationX + LineThickness;
                    // The text origin is the annotation position moved inward by the frame
                    // thickness on both axes.
                    double offsetY = AnnotationY + LineThickness;
                    // Example: a width of 120, a frame of 2 and padding of 4 on each side give
                    // 120-4-8=108. Negative results are clamped to 0.
                    double areaWidth = this.Width - LineThickness * 2 - InnerTextBox.Padding.Left - InnerTextBox.Padding.Right;
                    if(areaWidth < 0)
                    {
                        areaWidth = 0d;
                    }
                    // Same calculation for the height, with the vertical padding. It is also
                    // clamped at 0.
                    double areaHeight = this.Height - LineThickness * 2 - InnerTextBox.Padding.Top - InnerTextBox.Padding.Bottom;
                    if(areaHeight < 0)
                    {
                        areaHeight = 0d;
                    }
                    //変更終了(2013/12/17注釈の翻訳合わせこみ.0025) Common.Common 不具合で、非回転の文字が回転する.0055：テキストの規定着弾点を変更

                    Rect textArea = new Rect(offsetX + InnerTextBox.Padding.Left, offsetY + InnerTextBox.Padding.Top, areaWidth, areaHeight);

                    // The draw data carries the lines, the rotation, the opacity and the text
                    // rectangle, whose origin is shifted by the left and top padding.
                    RichTextDrawData = new CDtRichTextDrawData(allLineDrawingVisual, RotateAngle, Opacity, textArea);

                }
                finally
                {
                    // 表示モードに戻す場合は、テキストボックスを表示状態に戻す
                    if (!IsEditing)
                    {
                        IsThumbCanvasHidden = false;
                    }
                    // The measuring box is removed even if building the draw data throws.
                    removeDummyRichTextBox();
                }
                // The heights are read after the measuring box has been removed, from the inner
                // box's current layout.
                InnerTextBoxExtentHeight = InnerTextBox.ExtentHeight;
                InnerTextBoxViewportHeight = InnerTextBox.ViewportHeight;
            }
        }

        /// <summary>
        /// 選択テキストのテキスト装飾が変更された際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxTextPropertyChangedEventHandler(object i_sender, CDtRichTextFontPropertyChangedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Events from a box that is not loaded are ignored.
                if ((i_sender as CDtRichTextBox).IsLoaded)
                {
                    // An alignment change updates FirstParagraphTextAlignment. The text-property
                    // command runs only when nothing is selected.
                    if (i_args.ChangedPropertyName == "SelectionAlignment")
                    {
                        FirstParagraphTextAlignment = InnerTextBox.GetFirstParagraphTextAlignment();
                        if (IsSelectionEmpty && SelectionTextPropertyChangedCommand != null)
                        {
                            SelectionTextPropertyChangedCommand.Execute(null);
                        }
                    }

                    // Selectionの文字サイズ変更の場合は、ユーザーがしているアクションと反対の動作を行うため
                    if (i_args.ChangedPropertyName == "SelectionFontSize")
                    {
                        // A font-size change on empty text resizes the thumb right away, using the
                        // current width.
                        if (IsTextEmpty)
                        {
                            adjustTextAnnotationThumbSize(OriginalWidth, false);
                        }
                    }

                    // 編集中以外は、テキスト装飾によるサイズ調整を行う
                    if (!IsEditing && !i_args.IsSelectionChanged && m_isSelfAdjust)
                    {
                        // Any of these seven formatting properties can change glyph widths, so the
                        // width is recomputed up to OriginalMaxWidth.
                        if (i_args.ChangedPropertyName == "SelectionFontFamily" ||
                            i_args.ChangedPropertyName == "SelectionFontStretch" ||
                            i_args.ChangedPropertyName == "SelectionFontWeight" ||
                            i_args.ChangedPropertyName == "SelectionFontStyle" ||
                            i_args.ChangedPropertyName == "SelectionFontSize" ||
                            i_args.ChangedPropertyName == "IsSelectionUnderline" ||
                            i_args.ChangedPropertyName == "IsSelectionStrikethrough")
                        {
                            //変更開始(2013/10/02　注釈の不具合対応.0031) DOC001.0025での追加修正：自動調整した場合に拡張前の最大幅も同一幅であれば、同一幅で再計算を行う（リサイズ前の幅を保持しているため初回のみ有効、影響なしの為OK?)
                            adjustTextAnnotationThumbSize(OriginalMaxWidth, false);
                            //変更終了(2013/10/02　注釈の不具合対応.0031) DOC001.0025での追加修正：自動調整した場合に拡張前の最大幅も同一幅であれば、同一幅で再計算を行う
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 内部テキストボックスのテキスト装飾が変更された際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxDocumentFontPropertyChanged(object i_sender, EventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_sender, i_args);

                // Ignored until the box is loaded.
                if ((i_sender as CDtRichTextBox).IsLoaded)
                {
                    // While editing, a document-wide font change counts as an edit. Otherwise it
                    // refreshes the draw data right away.
                    if (IsEditing)
                    {
                        // テキスト編集中にだけ内部テキストボックスの表示が取得されたと判断します。
                        m_isTextChanged = true;

                        // テキスト装飾の監視コマンドを呼び出す
                        if (SelectionTextPropertyChangedCommand != null)
                        {
                            SelectionTextPropertyChangedCommand.Execute(null);
                        }
                    }
                    else
                    {
                        updateRichTextBoxProperty();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// テキスト装飾の指定を行った際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void innerTextBoxTextPropertyChangeEventHandler(object i_sender, CDtRichTextPropertyChangeEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The TextPropertyChanged event comes from the command binding. Its arguments go
                // to TextFontPropertyChangeCommand only when the sender is a loaded
                // CDtRichTextBox.
                if ((i_sender as CDtRichTextBox).IsLoaded)
                {
                    // テキスト装飾コマンドを作動させる
                    if (TextFontPropertyChangeCommand != null)
                    {
                        TextFontPropertyChangeCommand.Execute(i_args);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// テキストボックスのテキスト入力状態と選択状態を更新します。
        /// </summary>
        private void updateTextStatePropety()
        {
            // テキストボックスにテキストが入力されているか確認します。
            if (InnerTextBox.Document.Blocks.Count > 1)
            {
                // More than one block is always treated as text, even if the blocks are empty
                // paragraphs.
                IsTextEmpty = false;
            }
            else
            {
                // With one block or none, only the first Run of the first Paragraph is checked.
                // Any other first block or inline counts as empty.
                var para = InnerTextBox.Document.Blocks.FirstBlock as Paragraph;
                if (para != null)
                {
                    var run = para.Inlines.FirstInline as Run;
                    if (run != null)
                    {
                        // An empty or null first run means the text is empty, even if later
                        // inlines contain text.
                        IsTextEmpty = string.IsNullOrEmpty(run.Text);
                    }
                    else
                    {
                        IsTextEmpty = true;
                    }
                }
                else
                {
                    IsTextEmpty = true;
                }
            }

            // テキストボックスにテキストが選択されているか確認します。
            var isSelectionEmpty = InnerTextBox.Selection.IsEmpty;
            // 選択状態が存在し、その選択テキストが改行コードのみの選択テキスト
            if (!isSelectionEmpty
                && string.Equals(InnerTextBox.Selection.Text, Environment.NewLine, StringComparison.OrdinalIgnoreCase)
                // 選択テキストの開始位置が行頭の場合のみ、テキスト選択が成されていない状態と判断
                // それ以外の場合にisSelectionEmptyをtrueにしてしまうと、
                // システムが全文選択を行ったと判断し、その結果エスケープしてもリコールが行えない
                && !InnerTextBox.Selection.Start.IsAtLineStartPosition)
            {
                // 連続した改行でなく単一の改行である場合
                isSelectionEmpty = true;
            }
            // A selection of a single newline that does not start at a line start is reported as
            // no selection.
            IsSelectionEmpty = isSelectionEmpty;
        }

        /// <summary>
        /// テキストボックスの最大横幅を編集中にも更新できるよう初期化を行います。
        /// </summary>
        /// <param name="i_canUpdateLayout"></param>
        private void initializeTextBoxEditingMaxWidth(bool i_canUpdateLayout)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Only self-adjusting annotations change the editing MaxWidth.
                if (m_isSelfAdjust)
                {
                    if (i_canUpdateLayout)
                    {
                        // A fresh layout makes the wrap check below reflect the current content.
                        InnerTextBox.UpdateLayout();
                    }

                    // テキストボックスの編集中の最大横幅を更新できるように初期化

                    // 周りの注釈にかかるといやなので、テキストボックスを折り返す場合は
                    // そこが折り返点とする（本当はダイアログを閉じた時の領域にして欲しいことろ）
                    if (CDtRichTextBoxHelper.HasWrapLine(InnerTextBox))
                    {
                        // Text that already wraps is held at OriginalWidth, so further typing
                        // wraps there.
                        InnerTextBox.MaxWidth = OriginalWidth;
                    }
                    else
                    {
                        // Text that does not wrap can grow up to OriginalMaxWidth while it is
                        // being edited.
                        InnerTextBox.MaxWidth = OriginalMaxWidth;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region InnerTextBoxコマンドハンドラ

        /// <summary>
        /// 文字入力時のアンドゥ操作を行うハンドラです
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void undoTextBoxHandler(object i_sender, EventArgs i_args)
        {
            // 編集状態でなければ何もせず終了

            if (IsEditing && InnerTextBox != null)
            {
                // テキストボックスのRedo可否状態でアンドゥ前のデータを確保するか決定する
                if (!InnerTextBox.CanRedo)
                {
                    // The snapshot is taken only when nothing can be redone. After that first
                    // undo, redo is possible, so the snapshot keeps the state from before a run of
                    // consecutive undos.
                    var list = new List<CDtRichTextParagraphData>();
                    InnerTextBox.GetRichTextAction.Execute(list);
                    m_newestUndoParagraphDataList = list;
                }
                // The text box's own undo then steps its content back.
                InnerTextBox.Undo();
            }
        }

        /// <summary>
        /// 文字入力時のアンドゥ操作可否を決定するハンドラです
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">コマンドイベント引数</param>
        private void canUndoTextBoxHandler(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            // Undo is allowed exactly when the sending RichTextBox can undo. For any other sender,
            // CanExecute is left unchanged.
            RichTextBox textbox = i_sender as RichTextBox;
            if (textbox != null)
            {
                // 変更すると元に戻す事が出来る場合はコマンドを実行できる
                i_args.CanExecute = textbox.CanUndo;
            }
        }

        /// <summary>
        /// 文字入力開始時のアンドゥ操作を行うハンドラです
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void undoThumbHandler(object i_sender, EventArgs i_args)
        {
            // 編集状態であり、直前のテキスト情報が取得できていれば
            if (InnerTextBox != null && IsEditing && m_newestUndoParagraphDataList != null)
            {
                // Restores the snapshot taken before the text-box undos.
                InnerTextBox.SetRichTextAction.Execute(m_newestUndoParagraphDataList);
                // 自動サイズ調整の場合はサイズ調整
                if (m_isSelfAdjust)
                {
                    // In self-adjust mode the layout is updated so the fix command measures the
                    // restored content.
                    InnerTextBox.UpdateLayout();
                }
                // Finishes editing with i_isUndo set to true. The bool branch passes it on
                // together with m_isEscape, which is normally false at this point.
                executeTextEditFixCommand(m_isEscape, true);
            }
        }

        /// <summary>
        /// 文字入力開始時のアンドゥ操作可否を決定するハンドラです
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">コマンドイベント引数</param>
        private void canUndoThumbHandler(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            // Available only while editing with a snapshot saved.
            bool isAvailable = false;

            // 編集状態であり、Undo実行用データが保持しているのであれば
            if (IsEditing && m_newestUndoParagraphDataList != null)
            {
                // Undoを実行できるようにします
                isAvailable = true;
            }

            // CanExecute is always set here, so it is false whenever there is no snapshot.
            i_args.CanExecute = isAvailable;
        }
        #endregion
    }
}
