/*
 * Previews a stamp-type annotation centred on the cursor before it is placed: an electronic seal
 * image, an image file, a horizontal or vertical text stamp, or a date stamp. SetDrawerSettings,
 * called from the constructor, builds the preview as a UIElement and stores it with its size
 * through one of the SetPreviewImage overloads, each of which ends by calling UpdateAdornerLayer.
 * GetPreviewImageRect centres that size on CurrentPoint, optionally corrected by PatchUpView;
 * OnRenderPreview paints the element into that rect, and GetInsertionPoints returns its corners.
 * Until a preview element is set, nothing is drawn.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// スタンプ系注釈の追加操作用のトラッカーの実装クラスです。
    /// </summary>
    internal class CDtAddStampAnnotationTracker : CDtPointTracker, IDtAddAnnotationTracker
    {
        #region プロパティ

        /// <summary>
        /// 追加する注釈の注釈種別を取得します。
        /// </summary>
        /// <value>
        /// 追加する注釈の注釈種別を表す <see cref="AnnotationTypes"/> 値。
        /// </value>
        public AnnotationTypes AddAnnotaionType { get; protected set; }

        #endregion

        #region フィールド

        #region 定数

        /// <summary>
        /// 印影画像の不透明度のデフォルト値。
        /// </summary>
        private const double DEFAULT_IMAGE_SIGNATURE_OPACITY = 1.0;

        #endregion

        #endregion

        #region フィールド

        /// <summary>
        /// プレビュー画像位置の補正有無を保持します。
        /// </summary>
        private bool m_isPreviewPatchUp;

        /// <summary>
        /// プレビュー画像の要素を保持します。
        /// </summary>
        private UIElement m_previewElement;

        /// <summary>
        /// プレビュー画像のサイズを保持します。
        /// </summary>
        private Size m_previewSize;

        #endregion 

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// <see cref="CDtAddStampAnnotationTracker"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">関連付けるオブジェクト。</param>
        /// <param name="i_settings">注釈の設定内容。</param>
        /// <param name="i_isPreviewPatchUp">プレビュー画像の補正有無。</param>
        public CDtAddStampAnnotationTracker(
            UIElement i_adornedElement,
            CDtAbstractAnnotationSettings i_settings,
            bool i_isPreviewPatchUp)
            : base(i_adornedElement)
        {
            // Stored before SetDrawerSettings runs, so GetPreviewImageRect already sees the final
            // value once the first preview is set.
            this.m_isPreviewPatchUp = i_isPreviewPatchUp;

            this.AddAnnotaionType = i_settings.AnnotationType;

            this.SetDrawerSettings(i_settings);
        }

        #endregion 

        #region メソッド

        #region override

        /// <summary>
        /// オブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            // Invariant culture keeps the text identical on every locale; the base description
            // comes first, followed by the annotation type.
            builder.AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", AddAnnotaionType: {0}", this.AddAnnotaionType);
            return builder.ToString();
        }

        #endregion 

        #region 追加するスタンプ系注釈の情報のセット

        /// <summary>
        /// 追加するスタンプ系注釈の情報をセットします。
        /// </summary>
        /// <param name="i_settings">注釈の設定内容。</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
            // 電子印影の場合
            if (i_settings.AnnotationType == AnnotationTypes.Signature)
            {
                var ssignatureSettings = i_settings as CDtSignatureAnnotationSettings;

                // A failed cast or an empty path leaves the current preview, if any, unchanged.
                if (ssignatureSettings != null && !string.IsNullOrEmpty(ssignatureSettings.ESealDataImagePath))
                {
                    // The seal image is shown at DEFAULT_IMAGE_SIGNATURE_OPACITY and at
                    // BaseSizeForFixed; the settings' ColorOpacity is not applied here.
                    this.SetPreviewImage(ssignatureSettings.ESealDataImagePath, ssignatureSettings.BaseSizeForFixed, DEFAULT_IMAGE_SIGNATURE_OPACITY);
                }
            }
            else if (i_settings.AnnotationType == AnnotationTypes.Image)
            {
                // 画像の場合
                var imageSettings = i_settings as CDtImageAnnotationSettings;

                if (imageSettings != null && !string.IsNullOrEmpty(imageSettings.SourceFile))
                {
                    // Images use PreviewSize and ColorOpacity; an empty PreviewSize makes
                    // SetPreviewImage read the size from the file.
                    this.SetPreviewImage(imageSettings.SourceFile, imageSettings.PreviewSize, imageSettings.ColorOpacity);
                }
            }
            else if (i_settings.AnnotationType == AnnotationTypes.VerticalTextStampV410)
            {
                var textStampSettings = i_settings as CDtTextStampAnnotationSettings;
                // Vertical text stamps need CanPreview; otherwise no preview is built and the
                // previous one, if any, remains.
                if (textStampSettings != null && textStampSettings.CanPreview)
                {
                    var element = createVerticalTextStampPreview(textStampSettings);
                    this.SetPreviewImage(element);
                }
            }
            else
            {
                // Every other type is handled through stamp settings; pen and fill are cloned from
                // the shape settings, with opacity applied only to unfrozen brushes.
                var stampSettings = i_settings as CDtStampAnnotationSettings;
                if (stampSettings != null)
                {
                    if (stampSettings.CanPreview)
                    {
                        if (i_settings.ShapeSettings.LineColor != null && !double.IsNaN(i_settings.ShapeSettings.LineThickness) && i_settings.ShapeSettings.LinePattern != null)
                        {
                            var pen = CDtAnnotationDrawer.GetLinePen(
                                i_settings.ShapeSettings.LineColor.CloneCurrentValue(),
                                i_settings.ShapeSettings.LineThickness,
                                i_settings.ShapeSettings.LinePattern);
                            this.StrokePen = pen;

                            if (!this.StrokePen.Brush.IsFrozen)
                            {
                                this.StrokePen.Brush.Opacity = i_settings.ColorOpacity;
                            }
                        }

                        if (i_settings.ShapeSettings.FillColor != null)
                        {
                            this.FillBrush = i_settings.ShapeSettings.FillColor.CloneCurrentValue();

                            if (!this.FillBrush.IsFrozen)
                            {
                                this.FillBrush.Opacity = i_settings.ColorOpacity;
                            }
                        }

                        // Only horizontal text and date stamps produce an element; for other stamp
                        // types it stays null, SetPreviewImage clears the preview and
                        // OnRenderPreview draws nothing.
                        UIElement element = null;

                        if (stampSettings.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                        {
                            // テキストスタンプの場合
                            element = createTextStampPreview(stampSettings as CDtTextStampAnnotationSettings);
                        }
                        else if (stampSettings.AnnotationType == AnnotationTypes.DateStamp)
                        {
                            // 電子日付印の場合
                            element = createDateStampPreview(stampSettings);
                        }

                        this.SetPreviewImage(element);
                    }
                }
            }
        }

        #endregion 

        #region 変更フィードバックの代わりの線の座標

        /// <summary>
        /// 変更フィードバック矩形の代わりの線で使用する座標リストを取得します。
        /// </summary>
        /// <returns>変更フィードバック矩形の代わりの線で使用する座標リスト。</returns>
        public PointCollection GetInsertionPoints()
        {
            // Rect.Empty stands for no insertion points, in which case null is returned.
            var rect = Rect.Empty;
            switch (this.AddAnnotaionType)
            {
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    // Text and date stamps use the centred preview rect unchanged.
                    rect = this.GetPreviewImageRect();
                    break;

                case AnnotationTypes.Image:
                case AnnotationTypes.Signature:
                    // Images and seals are additionally measured against the tracking view size by
                    // GetMeasuredRect.
                    rect = CDtAnnotationSizeCalculater.GetMeasuredRect(this.GetPreviewImageRect(), this.GetTrackingViewSize());
                    break;

                default:
                    // 図形スタンプは対象外
                    break;
            }

            // Shape stamps, and text or date stamps without a preview element, reach this point
            // with Rect.Empty and yield null instead of a collection.
            if (!rect.IsEmpty)
            {
                return new PointCollection
                           {
                               rect.TopLeft,
                               rect.BottomRight
                           };
            }
            else
            {
                return null;
            }
        }

        #endregion 

        #region プレビュー画像の描画位置取得

        /// <summary>
        /// プレビュー画像の描画位置を取得します。
        /// </summary>
        /// <returns>プレビュー画像の描画位置。矩形が不正な場合には、 <see cref="Rect.Empty"/> を返します。</returns>
        internal Rect GetPreviewImageRect()
        {
            Rect rect = Rect.Empty;
            if (this.m_previewElement != null)
            {
                // m_previewSize is used as is unless the tracker was created with preview
                // correction, in which case PatchUpView converts it first.
                Size previewImageSize = this.m_previewSize;
                if (this.m_isPreviewPatchUp)
                {
                    previewImageSize = this.PatchUpView(this.m_previewSize);
                }

                // The preview is centred on the cursor: CurrentPoint (200,150) and size 80 by 40
                // give the rect (160,130,80,40) before GetAdjustedOnTrackingView adjusts it to the
                // tracking view.
                rect = this.GetAdjustedOnTrackingView(
                    new Rect(
                        this.CurrentPoint.X - (previewImageSize.Width / 2.0),
                        this.CurrentPoint.Y - (previewImageSize.Height / 2.0),
                        previewImageSize.Width,
                        previewImageSize.Height));
            }

            return rect;
        }

        #endregion 

        #region プレビュー画像の指定

        /// <summary>
        /// プレビュー画像を設定します。
        /// </summary>
        /// <param name="i_previewElement">プレビュー画像の <see cref="UIElement"/>。</param>
        internal void SetPreviewImage(UIElement i_previewElement)
        {
            // Size.Empty makes the size come from the element's own Width and Height.
            SetPreviewImage(i_previewElement, Size.Empty);
        }

        /// <summary>
        /// プレビュー画像を設定します。
        /// </summary>
        /// <param name="i_previewElement">プレビュー画像の <see cref="UIElement"/>。</param>
        /// <param name="i_previewSize">プレビュー画像のサイズ。</param>
        internal void SetPreviewImage(UIElement i_previewElement, Size i_previewSize)
        {
            this.m_previewElement = i_previewElement;

            // An explicit size wins; otherwise a FrameworkElement's Width and Height are taken.
            // For any other element, including null, m_previewSize keeps its previous value.
            if (!i_previewSize.IsEmpty)
            {
                this.m_previewSize = i_previewSize;
            }
            else
            {
                var element = i_previewElement as FrameworkElement;
                if (element != null)
                {
                    this.m_previewSize = new Size(element.Width, element.Height);
                }
            }

            // Requests a redraw so OnRenderPreview picks up the new element.
            this.UpdateAdornerLayer();
        }

        /// <summary>
        /// プレビュー画像を設定します。
        /// </summary>
        /// <param name="i_previewImagePath">プレビュー画像のファイルパス。</param>
        /// <param name="i_previewSize">プレビュー画像のサイズ。</param>
        /// <param name="i_opacity">不透明度。</param>
        internal void SetPreviewImage(string i_previewImagePath, Size i_previewSize, double i_opacity)
        {
            var bitmapImage = new BitmapImage();

            bitmapImage.BeginInit();
            // OnLoad reads the whole image during EndInit, so the file is not held open
            // afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            // The path must be absolute; with UriKind.Absolute the Uri constructor throws for a
            // relative path.
            bitmapImage.UriSource = new Uri(i_previewImagePath, UriKind.Absolute);

            bitmapImage.EndInit();

            // The opacity is set on the Image element that the VisualBrush later paints.
            this.m_previewElement = new Image
                {
                    Source = bitmapImage.CloneCurrentValue(),
                    Opacity = i_opacity,
                };

            if (!i_previewSize.IsEmpty)
            {
                this.m_previewSize = i_previewSize;
            }
            else
            {
                // Without an explicit size the size is taken from the image file through
                // GetImageSize.
                this.m_previewSize = CDtAnnotationUIUtility.GetImageSize(i_previewImagePath);
            }

            this.UpdateAdornerLayer();
        }

        #endregion 

        #region 描画イベント

        /// <summary>
        /// 追加操作中のオブジェクトの描画時に呼び出されます。
        /// </summary>
        /// <param name="i_drawingContext">描画に使用する <see cref="DrawingContext"/> オブジェクト。</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            if (i_drawingContext != null)
            {
                if (this.m_previewElement != null)
                {
                    var rect = this.GetPreviewImageRect();

                    // The clip confines the preview to MaskRectangle; Pop removes it again after
                    // drawing.
                    i_drawingContext.PushClip(this.MaskRectangle);

                    // The VisualBrush stretches the element to fill the rect, so the preview takes
                    // the rect's size; StrokePen, when set, outlines it.
                    i_drawingContext.DrawRectangle(new VisualBrush(this.m_previewElement), this.StrokePen, rect);

                    i_drawingContext.Pop();
                }
            }
        }

        #endregion 

        #endregion 

        #region ユーティリティ

        /// <summary>
        /// テキストスタンプ(横方向)のプレビューを作成します。
        /// </summary>
        /// <param name="i_textStampSetting">テキストスタンプ(横方向)の設定内容。</param>
        /// <returns>プレビュー要素。</returns>
        private static UIElement createTextStampPreview(CDtTextStampAnnotationSettings i_textStampSetting)
        {
            if (i_textStampSetting == null)
            {
                return null;
            }else
            {
                // Fixed box sizing applies only when both BoxSize dimensions are non-zero; e.g. a
                // BoxSize of 120 by 0 keeps font-size sizing.
                var sizing = DtTextStampSizings.SpecifiedFontSize;
                if (i_textStampSetting.BoxSize.Width != 0d && i_textStampSetting.BoxSize.Height != 0d)
                {
                    sizing = DtTextStampSizings.SpecifiedFixedSize;
                }

                return CDtAnnotationDrawer.GetTextStampAnnotationUIElement(
                    CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(i_textStampSetting, sizing, 0d, 0d));
            }
        }

        /// <summary>
        /// テキストスタンプ(縦方向)のプレビューを作成します。
        /// </summary>
        /// <param name="i_textStampSetting">テキストスタンプ(縦方向)の設定内容。</param>
        /// <returns>プレビュー要素。</returns>
        private static UIElement createVerticalTextStampPreview(CDtTextStampAnnotationSettings i_textStampSetting)
        {
            if (i_textStampSetting == null)
            {
                return null;
            }
            else
            {
                // Same sizing rule as the horizontal preview.
                var sizing = DtTextStampSizings.SpecifiedFontSize;
                if (i_textStampSetting.BoxSize.Width != 0d && i_textStampSetting.BoxSize.Height != 0d)
                {
                    sizing = DtTextStampSizings.SpecifiedFixedSize;
                }

                return CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(
                    CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(i_textStampSetting, sizing, 0d, 0d, true, false));
            }
        }

        /// <summary>
        /// 日付印のプレビューを作成します。
        /// </summary>
        /// <param name="i_stampSetting">日付印の設定内容。</param>
        /// <returns>プレビュー要素。</returns>
        private static UIElement createDateStampPreview(CDtStampAnnotationSettings i_stampSetting)
        {
            // Only the first entry of BlockSettingList is used, so the list needs at least one
            // entry; text, colour, font properties and line spacing come from it, combined with
            // the stamp's ColorOpacity.
            CDtStampAnnotationSettings stampSettings = i_stampSetting;
            return CDtAnnotationDrawer.GetStampAnnotationUIElement(
                stampSettings.BlockSettingList[0].Text,
                stampSettings.BlockSettingList[0].TextProperty.FontColor,
                stampSettings.ColorOpacity,
                stampSettings.BlockSettingList[0].TextProperty,
                0.0,
                0.0,
                stampSettings.BlockSettingList[0].LineSpacing);
        }

        #endregion
    }
    
}
