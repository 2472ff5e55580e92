/*
 * Wraps one stamp's data as an entry in the list of stamps that can be inserted. For text stamps,
 * it builds a preview brush with its size. UpdataTextStampPreview builds annotation settings from
 * the stamp. It fills date blocks that do not use a fixed time with the current time, draws the
 * stamp into a Grid, and stores that Grid's width, height and a VisualBrush of it. The preview is
 * built only while none exists. Later calls keep the first result, including the time drawn into
 * it.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    /// <summary>
    /// 挿入可能なスタンプ一覧の表示情報
    /// </summary>
    public class CDtStampDataViewModel : Selnevel.elroVo.CommonUI.MVVMToolKit.CDtViewModelBase {
        /// <summary>
        /// Prefix for the function start/end log entries of UpdataTextStampPreview.
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtStampDataViewModel";
        /// <summary>
        /// スタンプデータ
        /// </summary>
        private CDtStampData _stampData;
        /// <summary>
        /// テキストスタンプのプレビューの幅
        /// </summary>
        private double _textStampPreviewWidth;
        /// <summary>
        /// テキストスタンプのプレビューの高さ
        /// </summary>
        private double _textStampPreviewHeight;
        /// <summary>
        /// テキストスタンプの表示用プレビュー
        /// </summary>
        private VisualBrush _textStampPreview;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtStampDataViewModel() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_stampData">スタンプデータ</param>
        public CDtStampDataViewModel(CDtStampData i_stampData) {
            // Stored directly in the field, so no StampData change notification is raised during
            // construction.
            _stampData = i_stampData;
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString() {
            // The text begins with ", ". A null member adds nothing after its label, because
            // StringBuilder.Append of a null object appends nothing.
            System.Text.StringBuilder tmpString = new System.Text.StringBuilder();
            tmpString.Append(", StampData : ").Append(StampData);
            tmpString.Append(", TextStampPreview : ").Append(TextStampPreview);
            tmpString.Append(", TextStampPreviewHeight : ").Append(TextStampPreviewHeight);
            tmpString.Append(", TextStampPreviewWidth : ").Append(TextStampPreviewWidth);
            return tmpString.ToString();
        }

        /// <summary>
        /// スタンプデータ
        /// </summary>
        public CDtStampData StampData {
            get {
                return _stampData;
            }
            private set {
                // Reference comparison: only a different object counts as a change.
                if (_stampData != value) {
                    _stampData = value;
                    NotifyPropertyChanged(nameof(StampData));
                }
            }
        }

        /// <summary>
        /// テキストスタンプのプレビューの幅
        /// </summary>
        public double TextStampPreviewWidth {
            get {
                return _textStampPreviewWidth;
            }
            set {
                if (_textStampPreviewWidth != value) {
                    _textStampPreviewWidth = value;
                    NotifyPropertyChanged(nameof(TextStampPreviewWidth));
                }
            }
        }

        /// <summary>
        /// テキストスタンプのプレビューの高さ
        /// </summary>
        public double TextStampPreviewHeight {
            get {
                return _textStampPreviewHeight;
            }
            set {
                if (_textStampPreviewHeight != value) {
                    _textStampPreviewHeight = value;
                    NotifyPropertyChanged(nameof(TextStampPreviewHeight));
                }
            }
        }

        /// <summary>
        /// テキストスタンプの表示用プレビュー
        /// </summary>
        public VisualBrush TextStampPreview {
            get {
                return _textStampPreview;
            }
            set {
                // VisualBrush is compared by reference, so assigning a newly built brush always
                // notifies.
                if (_textStampPreview != value) {
                    _textStampPreview = value;
                    NotifyPropertyChanged(nameof(TextStampPreview));
                }
            }
        }

        /// <summary>
        /// テキストスタンプの表示用プレビューを作成し、アドレスを格納する
        /// </summary>
        internal void UpdataTextStampPreview() {
            try {
                // ========== ENTER METHOD ==========
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".UpdataTextStampPreview");

                // Runs only for visible text stamps that have no preview yet. Once
                // TextStampPreview is set, later calls skip all of the work below.
                if ((StampData.IsVisible) &&
                    (CDtStampDataUtility.IsTextStamp(StampData.StampType) &&
                     (null == _textStampPreview))) {

                    CDtTextStampAnnotationSettings textStampAnnotationSettings = null;

                    // Horizontal and vertical text stamps use different annotation types here and
                    // different drawing calls further down.
                    if (CDtStampDataUtility.IsHorizontalTextStamp(StampData)) {
                        textStampAnnotationSettings = new CDtTextStampAnnotationSettings(AnnotationTypes.HorizontalTextStampV410);
                    } else {
                        textStampAnnotationSettings = new CDtTextStampAnnotationSettings(AnnotationTypes.VerticalTextStampV410);
                    }

                    // 置き換え用の文字に置き換え
                    CDtUserStampDataUtility.ReflectTextStampDataToSettings(StampData, textStampAnnotationSettings);

                    foreach (var data in textStampAnnotationSettings.BlockSettingList) {
                        // Only Date blocks are changed, and only when DateData exists and
                        // IsFixedTime is explicitly false. A null or true IsFixedTime keeps the
                        // text the reflection step produced.
                        if ((DtBlockType.Date == data.BlockType) &&
                            (null != textStampAnnotationSettings.DateData)) {
                            if (textStampAnnotationSettings.DateData.IsFixedTime.HasValue) {
                                if (!textStampAnnotationSettings.DateData.IsFixedTime.Value) {
                                    // Formats the current time with the stamp's format, culture,
                                    // calendar and AM/PM designators, so the preview shows the
                                    // time at which it was built.
                                    data.Text = CDtDateSettingsData.GetDateString(DateTime.Now, textStampAnnotationSettings.DateData.DateFormat, textStampAnnotationSettings.DateData.Culture,
                                        textStampAnnotationSettings.DateData.Calendar, textStampAnnotationSettings.DateData.AMDesignator, textStampAnnotationSettings.DateData.PMDesignator);
                                }
                            }
                        }
                    }

                    if (CDtStampDataUtility.IsHorizontalTextStamp(StampData)) {
                        DtTextStampSizings textStampSize = DtTextStampSizings.SpecifiedFontSize;
                        // Fixed-size drawing is chosen only when both box dimensions are non-zero.
                        // For example, a box of width 100 and height 0 still uses
                        // SpecifiedFontSize.
                        if ((textStampAnnotationSettings.BoxSize.Width != 0) && (textStampAnnotationSettings.BoxSize.Height != 0)) {
                            textStampSize = DtTextStampSizings.SpecifiedFixedSize;
                        }

                        var grid = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(textStampAnnotationSettings, textStampSize, 0, 0)) as Grid;
                        // Width and height are set before the brush. When TextStampPreview
                        // notifies, the size properties already hold the grid's dimensions.
                        TextStampPreviewWidth = grid.Width;
                        TextStampPreviewHeight = grid.Height;
                        TextStampPreview = new VisualBrush(grid);
                    } else {
                        // FindResource throws when the key is missing, and the unboxing cast needs
                        // the resource to be stored as a double.
                        double tmpMenuItemThumbnailWidth = (double)System.Windows.Application.Current.FindResource("StampMenuItemThumbnailWidth");
                        double tmpMenuItemThumbnailHeight = (double)System.Windows.Application.Current.FindResource("StampMenuItemThumbnailHeight");
                        DtTextStampSizings textStampSize = DtTextStampSizings.SpecifiedFontSize;

                        if ((textStampAnnotationSettings.BoxSize.Width != 0) && (textStampAnnotationSettings.BoxSize.Height != 0)) {
                            textStampSize = DtTextStampSizings.SpecifiedFixedSize;
                        }

                        // Unlike the horizontal case, which passes 0, 0, the vertical drawing
                        // receives the menu thumbnail width and height along with true and false.
                        var grid = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(
                            CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(textStampAnnotationSettings, textStampSize, tmpMenuItemThumbnailWidth, tmpMenuItemThumbnailHeight, true, false)) as Grid;
                        TextStampPreviewWidth = grid.Width;
                        TextStampPreviewHeight = grid.Height;
                        // Stored last, as in the horizontal case. This also makes later calls skip
                        // rebuilding.
                        TextStampPreview = new VisualBrush(grid);
                    }
                }
            } finally {
                // ========== EXIT METHOD ==========
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".UpdataTextStampPreview");
            }
        }
    }
}
