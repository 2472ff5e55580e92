/*
 * Shared base for text-type annotation view models that routes property edits to a lazily created
 * CDtRichTextBoxViewModel. SetTextProperty dispatches by property type. Font name, bold and italic
 * go through setTextPropertyForRun, which reads the selected paragraphs, rewrites each run's
 * typeface and writes the list back through SetSelectionParagraphAction while IsDeclareChangeBlock
 * is raised. Size, underline, strikethrough, color, line height and alignment are passed to the
 * matching command. IsMatchingFont picks the rich-text info out of the drawing info by annotation
 * type and delegates the font check to an overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    ///     アノテーション編集エリアのテキスト系アノテーションのViewModelの基底クラス.<br />
    ///     テキスト系アノテーションのプロパティ編集実装用クラス
    /// </summary>
    internal abstract class CDtTextAnnotationViewModelBase : CDtAbstractAnnotationViewModel
    {
        #region メンバ

        /// <summary>
        ///     テキスト選択情報
        /// </summary>
        private bool _isSelectionEmpty = true;

        /// <summary>
        ///     テキスト情報
        /// </summary>
        private bool _isTextEmpty = true;

        #endregion

        /// <summary>
        ///     [コンストラクタ]
        /// </summary>
        public CDtTextAnnotationViewModelBase()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     RichTextBox を操作するためのViewModel
        /// </summary>
        public CDtRichTextBoxViewModel RichTextBoxViewModel
        {
            get
            {
                // The view model is created on first read and then kept, so every caller,
                // including the view that fills its commands, works on the same instance.
                if (_richTextBoxViewModel == null)
                {
                    _richTextBoxViewModel = new CDtRichTextBoxViewModel();
                }
                return _richTextBoxViewModel;
            }
        }

        /// <summary>
        ///     RichTextBoxの選択が空なのかを判定するプロパティ
        /// </summary>
        public bool IsSelectionEmpty
        {
            // Plain fields with no change notification; both start as true.
            get { return _isSelectionEmpty; }
            set { _isSelectionEmpty = value; }
        }

        /// <summary>
        ///     RichTextBoxの選択文字列が空なのかを判定するプロパティ
        /// </summary>
        public bool IsTextEmpty
        {
            get { return _isTextEmpty; }
            set { _isTextEmpty = value; }
        }

        /// <summary>
        ///     RichTextBoxからの描画更新要求
        /// </summary>
        public ICommand UpdateRichTextDrawDataAction { get; set; }

        /// <summary>
        ///     レコード値を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // Reads the field rather than the property, so logging does not create the rich-text
            // view model. One that has not been created yet prints as empty.
            return new StringBuilder().AppendFormat(CultureInfo.InvariantCulture, "Base: {0} ", base.ToString()).AppendFormat(CultureInfo.InvariantCulture, "RichTextBoxViewModel: {0} ", _richTextBoxViewModel).ToString();
        }

        #region テキスト プロパティ操作

        /// <summary>
        ///     テキスト系のプロパティ設定
        /// </summary>
        /// <param name="i_setProperty">設定するプロパティ</param>
        /// <param name="i_propertyType">設定プロパティの種類</param>
        /// <returns>実行結果。</returns>
        internal bool SetTextProperty(Object i_setProperty, DtAnnotationPropertyTypes i_propertyType)
        {
            var result = false;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_setProperty, i_propertyType);

                // 引数チェック
                if (i_setProperty == null)
                {
                    var exception = new ArgumentNullException("i_setProperty");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Property types not listed here leave result false. The first three cases also
                // leave result false after setTextPropertyForRun runs, so true means only that one
                // of the command-based cases found its command set.
                switch (i_propertyType)
                {
                    case DtAnnotationPropertyTypes.FontName:
                    case DtAnnotationPropertyTypes.IsBold:
                    case DtAnnotationPropertyTypes.IsItalic:
                        setTextPropertyForRun(i_setProperty, i_propertyType);
                        break;
                    case DtAnnotationPropertyTypes.FontSize:
                        if (RichTextBoxViewModel.ChangeSelectionFontSizeAction != null)
                        {
                            // 保存値の単位がポイントなのでデバイスピクセルに変換
                            var changeFontSize = CDtDataConvertCommon.ConvertPointToDevPixel((Double) i_setProperty);
                            RichTextBoxViewModel.ChangeSelectionFontSizeAction.Execute(changeFontSize);
                            result = true;
                        }
                        break;
                    case DtAnnotationPropertyTypes.IsUnderline:
                        if (RichTextBoxViewModel.ChangeSelectionUnderlineAction != null)
                        {
                            // The value is passed to the command unchanged; only FontSize gets a
                            // unit conversion before being passed on.
                            RichTextBoxViewModel.ChangeSelectionUnderlineAction.Execute(i_setProperty);
                            result = true;
                        }
                        break;
                    case DtAnnotationPropertyTypes.IsStrikethrough:
                        if (RichTextBoxViewModel.ChangeSelectionStrikethroughAction != null)
                        {
                            RichTextBoxViewModel.ChangeSelectionStrikethroughAction.Execute(i_setProperty);
                            result = true;
                        }
                        break;
                    case DtAnnotationPropertyTypes.FontColor:
                        if (RichTextBoxViewModel.ChangeSelectionFontColorAction != null)
                        {
                            RichTextBoxViewModel.ChangeSelectionFontColorAction.Execute(i_setProperty);
                            result = true;
                        }
                        break;
                    case DtAnnotationPropertyTypes.LineHeight:
                        if (RichTextBoxViewModel.ChangeSelectLineHeightAction != null)
                        {
                            RichTextBoxViewModel.ChangeSelectLineHeightAction.Execute(i_setProperty);
                            result = true;
                        }
                        break;
                    case DtAnnotationPropertyTypes.TextAlignment:
                        if (RichTextBoxViewModel.ChangeSelectionAlignmentAction != null)
                        {
                            RichTextBoxViewModel.ChangeSelectionAlignmentAction.Execute(i_setProperty);
                            result = true;
                        }
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     Runの属性値を変更 (Font family / Bold / Italic)
        /// </summary>
        /// <param name="i_setProperty">設定プロパティ</param>
        /// <param name="i_setPropertyType">設定プロパティタイプ (Font family / Bold / Italic) </param>
        private void setTextPropertyForRun(Object i_setProperty, DtAnnotationPropertyTypes i_setPropertyType)
        {
            // 段落の情報を取得
            List<CDtRichTextParagraphData> selectionParagraphDatas = null;
            // Uses the same fill-a-list pattern as the RichTextBox view model; without the
            // command, the method returns and nothing is changed.
            if (RichTextBoxViewModel.GetSelectionParagraphAction != null)
            {
                selectionParagraphDatas = new List<CDtRichTextParagraphData>();
                RichTextBoxViewModel.GetSelectionParagraphAction.Execute(selectionParagraphDatas);
            }
            if (selectionParagraphDatas == null)
            {
                return;
            }

            // Runの操作
            foreach (var paragraphData in selectionParagraphDatas)
            {
                // Runs are edited in place inside the paragraph objects, so the same list can be
                // written back afterwards.
                foreach (var rundata in paragraphData.RunList)
                {
                    // The run's current typeface is decoded first so that the two attributes not
                    // being changed keep their present values. For example, setting bold keeps the
                    // run's existing font name and italic state.
                    var currentSettings = new CDtTextPropertySettings();
                    var currentTypeFace = new System.Windows.Media.Typeface(rundata.FontFamily, rundata.FontStyle, rundata.FontWeight, rundata.FontStretch);
                    currentSettings.SetWpfTypeFace(currentTypeFace);

                    var newSettings = new CDtTextPropertySettings();
                    switch (i_setPropertyType)
                    {
                        case DtAnnotationPropertyTypes.FontName:
                            // ToString of the boxed value becomes the font name. The bold and
                            // italic cases below need a boxed bool, or the cast throws
                            // InvalidCastException.
                            newSettings.FontName = i_setProperty.ToString();
                            newSettings.IsBold = currentSettings.IsBold;
                            newSettings.IsItalic = currentSettings.IsItalic;
                            break;
                        case DtAnnotationPropertyTypes.IsBold:
                            newSettings.FontName = currentSettings.FontName;
                            newSettings.IsBold = (bool) i_setProperty;
                            newSettings.IsItalic = currentSettings.IsItalic;
                            break;
                        case DtAnnotationPropertyTypes.IsItalic:
                            newSettings.FontName = currentSettings.FontName;
                            newSettings.IsBold = currentSettings.IsBold;
                            newSettings.IsItalic = (bool) i_setProperty;
                            break;
                    }

                    // アノテーション属性の再構成
                    rundata.FontFamily = newSettings.FontFamily;
                    rundata.FontWeight = newSettings.FontWeight;
                    rundata.FontStyle = newSettings.FontStyle;
                    rundata.FontStretch = newSettings.FontStretch;
                }
            }

            // バインド値設定はMVVMの機能を使わないので手動で値を引き継ぐ処理を追加
            if (RichTextBoxViewModel.SetSelectionParagraphAction != null)
            {
                // IsDeclareChangeBlock is true only for the duration of the write-back, and the
                // finally block clears it even if the command throws. Each toggle raises
                // PropertyChanged. An empty paragraph list is still written back.
                try
                {
                    RichTextBoxViewModel.IsDeclareChangeBlock = true;
                    RichTextBoxViewModel.SetSelectionParagraphAction.Execute(selectionParagraphDatas);
                }
                finally
                {
                    RichTextBoxViewModel.IsDeclareChangeBlock = false;
                }
            }
        }

        #endregion

        #region 内部プロパティ操作

        /// <summary>
        ///     RichTextBoxViewModel プロパティ
        /// </summary>
        private CDtRichTextBoxViewModel _richTextBoxViewModel;

        #endregion

        /// <summary>
        ///     テキストに登録したフォントと一致するか
        /// </summary>
        /// <returns>一致/不一致</returns>
        internal bool IsMatchingFont()
        {
            Boolean isMatching = false;

            CDtRichTextInfo richTextInfo = null;
            // Each case casts m_drawingInfo with as to the drawing-info type for that annotation.
            // Sticky notes, Text and TextBox share CDtTextAnnotationDrawingInfo, while TextMemo
            // uses CDtTextMemoAnnotationDrawingInfo.
            switch (AnnotationType)
            {
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    var dn = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                    richTextInfo = dn.RichTextInfo;
                    break;

                case AnnotationTypes.TextMemo:
                    var v = m_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                    richTextInfo = v.RichTextInfo;
                    break;

                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox:
                    var ts = m_drawingInfo as CDtTextAnnotationDrawingInfo;
                    richTextInfo = ts.RichTextInfo;
                    break;

                default:
                    // Any other annotation type throws instead of returning false.
                    throw new InvalidOperationException("意図しないAnnotationType");
            }

            // Without rich-text info the result stays false; otherwise the decision is left to the
            // overload that takes the CDtRichTextInfo.
            if (null != richTextInfo)
            {
                // 参照しているフォントがフォント名で差分が未保存なのか判定
                isMatching = IsMatchingFont(richTextInfo);
            }

            return isMatching;
        }
    }
}
