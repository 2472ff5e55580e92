/*
 * Turns the current rich-text selection into toolbar-style property values for an annotation
 * editor. Each query runs GetSelectionParagraphAction, which fills a fresh list of paragraph data
 * in place, and then reduces that list. GetTextAlignment and GetTextLineHeight compare one value
 * per paragraph. GetTextPropertySettings flattens the paragraphs into runs and folds them through
 * getMargedRichTextPropertySettings, where any attribute that differs between runs becomes a
 * "mixed" marker: an empty name, size -1, or a null flag or color. The other ICommand properties
 * are slots that the view fills and this class only stores, and IsDeclareChangeBlock is a
 * notifying flag that callers raise around writes back to the selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    ///     RichTextBoxのViewModel
    /// </summary>
    internal class CDtRichTextBoxViewModel : CDtViewModelBase
    {
        /// <summary>
        ///     ロガー
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        ///     [コンストラクタ]
        /// </summary>
        public CDtRichTextBoxViewModel()
        {
            try
            {
                // Only logs entry and exit; the finally block writes the end entry even if writing
                // the start entry throws.
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region メソッド

        /// <summary>
        ///     選択中テキストのテキストレンジ情報を取得.
        /// </summary>
        /// <returns>テキストレンジ情報</returns>
        public CDtTextPropertySettings GetTextPropertySettings()
        {
            // If the selection command is unset, this object is returned as built, with FontName
            // forced to null and every other value left at its default.
            var textPropertySettings = new CDtTextPropertySettings();
            textPropertySettings.FontName = null;

            List<CDtRichTextParagraphData> selectionParagraphDatas = null;
            if (GetSelectionParagraphAction != null)
            {
                // A new list is handed to the command, which fills it in place. If the command
                // adds nothing, the merge below sees no runs and returns its defaults, so the
                // result gets an empty font name, size -1 and all four flags false.
                selectionParagraphDatas = new List<CDtRichTextParagraphData>();
                GetSelectionParagraphAction.Execute(selectionParagraphDatas);
            }

            if (selectionParagraphDatas != null)
            {
                // Run一覧の作成
                List<CDtRichTextRunData> selectionRunDatas = new List<CDtRichTextRunData>();
                foreach (var paragrapData in selectionParagraphDatas)
                {
                    selectionRunDatas.AddRange(paragrapData.RunList);
                }

                // This applies only when the selection spans more than one paragraph and at least
                // one run exists. Dropping that last run keeps it out of every comparison in the
                // merge; a single-paragraph selection keeps all its runs.
                if (1 < selectionParagraphDatas.Count && 0 < selectionRunDatas.Count && selectionRunDatas[selectionRunDatas.Count - 1].IsTargetTextRangeEndAtLineStartPosition)
                {
                    // 境界部分に改行が含まれる場合は除外
                    selectionRunDatas.RemoveAt(selectionRunDatas.Count - 1);
                }

                // Run一覧をマージして情報作成
                CDtRichTextPropertySettings richTextPropertySettings = getMargedRichTextPropertySettings(selectionRunDatas);

                // 情報を取得
                textPropertySettings.FontName = richTextPropertySettings.FontName;
                // Mixed fonts swap the result for the multi-selectable clone and disable the
                // font-name field, so every setting written after this point goes onto the clone.
                if (richTextPropertySettings.IsMargedFontName)
                {
                    // フォントが異なる場合、多重選択可能なインスタンスの作成
                    textPropertySettings = textPropertySettings.GetMultiSelectableClone();
                    textPropertySettings.IsEnabledFontName = false;
                }
                textPropertySettings.FontSize = richTextPropertySettings.FontSize;
                // Each nullable flag from the merge is null when runs disagree or no run was read,
                // and null is reported here as false. A selection that is partly bold therefore
                // shows bold as off.
                if (richTextPropertySettings.IsBold != null)
                {
                    textPropertySettings.IsBold = richTextPropertySettings.IsBold.Value;
                }
                else
                {
                    textPropertySettings.IsBold = false;
                }
                if (richTextPropertySettings.IsItalic != null)
                {
                    textPropertySettings.IsItalic = richTextPropertySettings.IsItalic.Value;
                }
                else
                {
                    textPropertySettings.IsItalic = false;
                }
                // After a font mix, bold and italic are explicitly marked as settable on the
                // clone.
                if (richTextPropertySettings.IsMargedFontName)
                {
                    textPropertySettings.CanSettingBold = true;
                    textPropertySettings.CanSettingItalic = true;
                }
                if (richTextPropertySettings.IsUnderline != null)
                {
                    textPropertySettings.IsUnderline = richTextPropertySettings.IsUnderline.Value;
                }
                else
                {
                    textPropertySettings.IsUnderline = false;
                }
                if (richTextPropertySettings.IsStrikethrough != null)
                {
                    textPropertySettings.IsStrikethrough = richTextPropertySettings.IsStrikethrough.Value;
                }
                else
                {
                    textPropertySettings.IsStrikethrough = false;
                }
                // A null color here means the runs' colors differ, the first counted run's brush
                // is not a SolidColorBrush, or no run was read.
                textPropertySettings.FontColor = richTextPropertySettings.FontColor;
            }

            return textPropertySettings;
        }

        /// <summary>
        ///     選択中テキストの水平方向の配置を取得.<br />
        ///     取得不可の場合は NULL を返す.
        /// </summary>
        /// <returns>水平方向の配置</returns>
        public TextAlignment? GetTextAlignment()
        {
            // Returns the first paragraph's alignment when every paragraph shares it. For Left,
            // Left, Center the third paragraph differs, so the value is reset to null and the loop
            // stops. Null is also returned when the command is unset or fills no paragraphs.
            TextAlignment? alignment;
            alignment = null;

            List<CDtRichTextParagraphData> selectionParagraphDatas = null;
            if (GetSelectionParagraphAction != null)
            {
                selectionParagraphDatas = new List<CDtRichTextParagraphData>();
                GetSelectionParagraphAction.Execute(selectionParagraphDatas);
            }

            if (selectionParagraphDatas != null)
            {
                foreach (var paragrapData in selectionParagraphDatas)
                {
                    if (alignment == null)
                    {
                        // TextAlignment判定
                        alignment = paragrapData.TextAlignment;
                    }
                    else
                    {
                        if (alignment.Value != paragrapData.TextAlignment)
                        {
                            alignment = null;
                            break;
                        }
                    }
                }
            }

            return alignment;
        }

        /// <summary>
        ///     選択中テキストの行送り(スペース)取得.<br />
        ///     取得不可の場合は NULL を返す.<br />
        /// </summary>
        /// <returns>行送り(スペース)</returns>
        public double? GetTextLineHeight()
        {
            // Same reduction as GetTextAlignment, applied to paragraph line heights: one shared
            // value, otherwise null.
            double? lineHeight;
            lineHeight = null;

            List<CDtRichTextParagraphData> selectionParagraphDatas = null;
            if (GetSelectionParagraphAction != null)
            {
                selectionParagraphDatas = new List<CDtRichTextParagraphData>();
                GetSelectionParagraphAction.Execute(selectionParagraphDatas);
            }

            if (selectionParagraphDatas != null)
            {
                foreach (var paragrapData in selectionParagraphDatas)
                {
                    if (lineHeight == null)
                    {
                        // 行送り判定
                        lineHeight = paragrapData.LineHeight;
                    }
                    else
                    {
                        // The two strict comparisons together test the doubles for inequality. For
                        // 1.5 against 1.5 both are false and the value is kept; for 1.5 against
                        // 2.0 the second is true and the result becomes null.
                        if (lineHeight.Value > paragrapData.LineHeight || paragrapData.LineHeight > lineHeight.Value)
                        {
                            lineHeight = null;
                            break;
                        }
                    }
                }
            }

            return lineHeight;
        }

        /// <summary>
        ///     レコード値を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override String ToString()
        {
            return new StringBuilder().AppendFormat(CultureInfo.InvariantCulture, "Base: {0} ", base.ToString()).ToString();
        }

        /// <summary>
        ///     文字列レンジ情報からプロパティを決定する.
        /// </summary>
        /// <param name="selectionRunList">文字列レンジ情報</param>
        /// <returns>マージ済み文字列プロパティ情報</returns>
        private static CDtRichTextPropertySettings getMargedRichTextPropertySettings(IList<CDtRichTextRunData> selectionRunList)
        {
            // Starts from the all-mixed defaults of CDtRichTextPropertySettings. The first run
            // that is not skipped overwrites every field, and each later run can only move a field
            // to its mixed marker, never back. With no usable runs, the defaults are returned
            // unchanged.
            var richTextPropertySettings = new CDtRichTextPropertySettings();

            var isFirst = true;
            for (int i = 0; i < selectionRunList.Count; i++)
            {
                var richTextRunData = selectionRunList[i];

                // 空文字列は処理しない
                if (richTextRunData.IsTargetTextRangeEmpty && !string.IsNullOrEmpty(richTextRunData.Text))
                {
                    continue;
                }

                var textPropertySettings = new CDtTextPropertySettings();
                // Font name, bold and italic are derived from the run's WPF typeface through
                // CDtTextPropertySettings rather than read directly. This keeps each run's values
                // comparable with what GetTextPropertySettings reports.
                var typeFace = new Typeface(richTextRunData.FontFamily, richTextRunData.FontStyle, richTextRunData.FontWeight, richTextRunData.FontStretch);
                textPropertySettings.SetWpfTypeFace(typeFace);

                if (isFirst)
                {
                    richTextPropertySettings.FontName = textPropertySettings.FontName;
                    // Run sizes go through DevPixelToPoint both here and before each later
                    // comparison, so the merged size is in the same unit that SetTextProperty
                    // accepts for FontSize.
                    richTextPropertySettings.FontSize = CDtPDFModelCommon.DevPixelToPoint(richTextRunData.FontSize);
                    richTextPropertySettings.IsBold = textPropertySettings.IsBold;
                    richTextPropertySettings.IsItalic = textPropertySettings.IsItalic;
                    richTextPropertySettings.IsUnderline = richTextRunData.IsUnderLine;
                    richTextPropertySettings.IsStrikethrough = richTextRunData.IsStrikethrough;
                    // The as cast gives null for any brush that is not a SolidColorBrush, and a
                    // null color is never compared again.
                    richTextPropertySettings.FontColor = richTextRunData.FontColor as SolidColorBrush;

                    // フラグを無効にし1回目は飛ばす
                    isFirst = false;
                    continue;
                }

                // フォントが異なる場合
                if (!string.IsNullOrEmpty(richTextPropertySettings.FontName) && !string.Equals(richTextPropertySettings.FontName, textPropertySettings.FontName))
                {
                    // フォントはMargedに変更
                    richTextPropertySettings.FontName = string.Empty;
                    richTextPropertySettings.IsMargedFontName = true;
                }
                // A size of -1 fails this guard, so a size already marked as differing is not
                // compared again. Example: runs at 10, 10 and 12 points keep 10 after the second
                // run and become -1 at the third.
                if (0 < richTextPropertySettings.FontSize)
                {
                    var pointFontSize = CDtPDFModelCommon.DevPixelToPoint(richTextRunData.FontSize);
                    // object.Equals on the two boxed doubles compares exact values, so any small
                    // difference left by the unit conversion counts as a different size.
                    if (!Equals(richTextPropertySettings.FontSize, pointFontSize))
                    {
                        // サイズが異なる場合は無効
                        richTextPropertySettings.FontSize = -1;
                    }
                }
                // Every flag below follows the same pattern: it is compared only while still
                // non-null, and it is set to null on the first disagreement.
                if (richTextPropertySettings.IsBold != null)
                {
                    if (richTextPropertySettings.IsBold != textPropertySettings.IsBold)
                    {
                        // 太さが異なる場合は無効
                        richTextPropertySettings.IsBold = null;
                    }
                }
                if (richTextPropertySettings.IsItalic != null)
                {
                    if (richTextPropertySettings.IsItalic != textPropertySettings.IsItalic)
                    {
                        // 斜め(イタリック)が異なる場合は無効
                        richTextPropertySettings.IsItalic = null;
                    }
                }
                if (richTextPropertySettings.IsUnderline != null)
                {
                    if (richTextPropertySettings.IsUnderline != richTextRunData.IsUnderLine)
                    {
                        // 下線が異なる場合は無効
                        richTextPropertySettings.IsUnderline = null;
                    }
                }
                if (richTextPropertySettings.IsStrikethrough != null)
                {
                    if (richTextPropertySettings.IsStrikethrough != richTextRunData.IsStrikethrough)
                    {
                        // 取り消し線が異なる場合は無効
                        richTextPropertySettings.IsStrikethrough = null;
                    }
                }
                if (richTextPropertySettings.FontColor != null)
                {
                    // Colors are compared with CDtRichTextBoxHelper.EqualsSolidColorBrush rather
                    // than by reference. A later run whose brush is not a SolidColorBrush is
                    // passed in as null.
                    if (!CDtRichTextBoxHelper.EqualsSolidColorBrush(richTextPropertySettings.FontColor, richTextRunData.FontColor as SolidColorBrush))
                    {
                        // フォント色が異なる場合は無し
                        richTextPropertySettings.FontColor = null;
                    }
                }
            }

            return richTextPropertySettings;
        }

        #endregion

        #region 内部クラス

        /// <summary>
        ///     テキストレンジ情報
        /// </summary>
        private class CDtRichTextPropertySettings
        {
            /// <summary>
            ///     [コンストラクタ]
            ///     初期化
            /// </summary>
            public CDtRichTextPropertySettings()
            {
                // These values are the mixed-or-unknown markers that the merge and
                // GetTextPropertySettings test for: an empty name, size -1, null flags and a null
                // color.
                this.FontName = string.Empty;
                this.FontSize = -1;
                this.IsItalic = null;
                this.IsBold = null;
                this.IsUnderline = null;
                this.IsStrikethrough = null;
                this.FontColor = null;
            }

            #region プロパティ

            /// <summary>
            ///     フォント名.<br />
            ///     取得不可および異なる場合は空白
            /// </summary>
            public string FontName { get; set; }

            /// <summary>
            ///     子の要素のフォントが異なるか取得するフラグ.<br />
            ///     阿多のフォントが異なる場合、多重選択用のインスタンスを作成する
            /// </summary>
            public bool IsMargedFontName { get; set; }

            /// <summary>
            ///     フォントサイズ.<br />
            ///     取得不可および異なる場合は-1
            /// </summary>
            public double FontSize { get; set; }

            /// <summary>
            ///     太字か取得するフラグ.<br />
            ///     取得不可および異なる場合はnull
            /// </summary>
            public bool? IsBold { get; set; }

            /// <summary>
            ///     斜体か取得するフラグ.<br />
            ///     取得不可および異なる場合はnull
            /// </summary>
            public bool? IsItalic { get; set; }

            /// <summary>
            ///     下線か取得するフラグ.<br />
            ///     取得不可および異なる場合はnull
            /// </summary>
            public bool? IsUnderline { get; set; }

            /// <summary>
            ///     取り消し線か取得するフラグ.<br />
            ///     取得不可および異なる場合はnull
            /// </summary>
            public bool? IsStrikethrough { get; set; }

            /// <summary>
            ///     フォント色.<br />
            ///     取得不可および異なる場合はNull
            /// </summary>
            public SolidColorBrush FontColor { get; set; }

            #endregion
        }

        #endregion

        /// <summary>
        ///     選択中テキストを段落数毎の情報で取得する
        ///     通常：引数 : List(CDtRichTextParagraphData)
        /// </summary>
        public ICommand GetSelectionParagraphAction { get; set; }

        /// <summary>
        ///     選択中テキストに段落数毎の情報を設定する
        /// </summary>
        public ICommand SetSelectionParagraphAction { get; set; }

        /// <summary>
        ///     フォント変更を実行.
        ///     通常：引数 : String(FontFamily)
        /// </summary>
        public ICommand ChangeSelectionFontFamilyAction { get; set; }

        /// <summary>
        ///     フォントサイズ変更を実行.<br />
        ///     通常：引数 : Double (FontSize)
        /// </summary>
        public ICommand ChangeSelectionFontSizeAction { get; set; }

        /// <summary>
        ///     フォント色変更を実行.<br />
        ///     通常：引数 : SolidColorBrush (FontColor)
        /// </summary>
        public ICommand ChangeSelectionFontColorAction { get; set; }

        /// <summary>
        ///     下線変更を実行.<br />
        ///     通常：引数 : Boolean (IsUnderLine)
        /// </summary>
        public ICommand ChangeSelectionUnderlineAction { get; set; }

        /// <summary>
        ///     取り消し線変更を実行.<br />
        ///     通常：引数 : Boolean (IsStrikethrough)
        /// </summary>
        public ICommand ChangeSelectionStrikethroughAction { get; set; }

        /// <summary>
        ///     テキスト水平方向の配置の変更を実行.<br />
        ///     通常：引数 : TextAlignment (Checked:Button, NonCheck:Description)
        /// </summary>
        public ICommand ChangeSelectionAlignmentAction { get; set; }

        /// <summary>
        ///     段落の行送り(スペース)の変更を実行.<br />
        ///     通常：引数 : Double (LineHeight)
        /// </summary>
        public ICommand ChangeSelectLineHeightAction { get; set; }

        /// <summary>
        ///     太字の変更を実行.<br />
        ///     通常：引数 : FontWeight (Checked:Button, NonCheck:Description)
        /// </summary>
        public ICommand ChangeSelectionFontWeightAction { get; set; }

        /// <summary>
        ///     フォントスタイルの変更を実行.<br />
        ///     通常：引数 : FontStyle (Checked:Button, NonCheck:Description)
        /// </summary>
        public ICommand ChangeSelectionFontStyleAction { get; set; }

        /// <summary>
        ///     フォントステルチの変更を実行.<br />
        ///     通常：引数 : FontStretch (IsChecked:Button, IsUnchecked:Description)
        /// </summary>
        public ICommand ChangeSelectionFontStretchAction { get; set; }

        /// <summary>
        ///     テキストが全体選択されているかを判定.
        /// </summary>
        public ICommand SelectAllAction { get; set; }

        /// <summary>
        /// Backing field for IsDeclareChangeBlock. setTextPropertyForRun in the text annotation
        /// base sets it to true only while SetSelectionParagraphAction runs.
        /// </summary>
        private bool _isDeclareChangeBlock = false;

        /// <summary>
        ///     変更ブロックを宣言中かを取得/設定する。
        /// </summary>
        public bool IsDeclareChangeBlock
        {
            get { return _isDeclareChangeBlock; }

            set
            {
                // PropertyChanged is raised only when the value actually changes, so setting the
                // same value twice notifies once.
                if (_isDeclareChangeBlock != value)
                {
                    // バッキングフィールド更新
                    _isDeclareChangeBlock = value;

                    NotifyPropertyChanged("IsDeclareChangeBlock");
                }
            }
        }
    }
}
