/*
 * Turns text stamp (印影) data into the argument objects, layout info, bitmaps and WPF shapes used
 * to preview and draw it. Drawing info, annotation settings or a view model are each flattened by
 * a CreateTextStampAnnotationDrawArgs overload into one args object, which GetTextStampInfo turns
 * into block layout through the PDF model's calculation. Vertical stamps go further: their args
 * wrap the drawing info, and GetVerticalTextStampImage rebuilds the text args, lays them out,
 * scales them to the parent area and renders a BitmapImage, which
 * GetVerticalTextStampPreviewElement places in a Grid. Other helpers build a text box, separator
 * lines and a Canvas border, and convert between points and pixels.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    ///     印影にアノテーションの描画に使用する各クラスのインスタンスを作成するためのユーティリティクラスです。
    /// </summary>
    internal static class CDtAnnotationDrawerUtility
    {
        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationDrawerUtility";

        /// <summary>縦書き印影プレビュー画像を生成する際のデフォルト解像度(dpi)</summary>
        private const double DEFAULT_VERTICAL_TEXTSTAMP_PREVIEW_IMAGE_RESOLUTION = 96d;


        #region アノテーション引数クラス生成

        /// <summary>
        ///     印影の描画情報からテキストスタンプ描画引数を作成します。
        /// </summary>
        /// <param name="i_drawingInfo">印影の描画情報。</param>
        /// <returns>印影描画引数を返します。</returns>
        internal static CDtTextStampAnnotationDrawArgs CreateTextStampAnnotationDrawArgs(CDtTextStampAnnotationDrawingInfo i_drawingInfo)
        {
            // result starts as null, so if any step below throws, the end log in the finally block
            // reports null while the exception still reaches the caller.
            CDtTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Argument1 = {0}", i_drawingInfo);

                result = new CDtTextStampAnnotationDrawArgs();
                // Direction is taken from the annotation type through CDtTextStampUtility. The
                // vertical default font chosen below depends on it, so this assignment has to come
                // first.
                result.Direction = CDtTextStampUtility.GetTextStampDirection(i_drawingInfo.AnnotationType);
                result.BlockSettings = new List<CDtBlockDrawSettings>();
                // No block is marked as the centre block; GetTextStampInfo copies this null
                // unchanged into the layout arguments.
                result.CenterBlockIndex = null;

                // 縦書き印影のデフォルトフォントを作成する
                string verticalDefaultFont = null;
                // Only vertical stamps get a default font, made from the application resource
                // value with "@" put in front. Horizontal stamps keep null, and GetTextStampInfo
                // passes that on as VerticalDefaultFont.
                if (result.Direction == PDFModelCommon.DtTextStampDirection.Vertical)
                {
                    verticalDefaultFont = string.Format("@{0}", Application.Current.FindResource("GL_ANO_1003_0011"));
                }
                result.VerticalDefaultFont = verticalDefaultFont;

                // 共通設定
                result.StampBoxType = i_drawingInfo.StampBoxType;
                // The line colour from the shape settings also serves as the base colour of the
                // whole stamp.
                result.BaseColor = i_drawingInfo.ShapeSettings.LineColor;
                result.Opacity = i_drawingInfo.Opacity;
                // Drawing info carries no preview area, so both parent sizes are zero here; only
                // the settings and plain-text overloads fill them.
                result.ParentWidth = 0d;
                result.ParentHeight = 0d;

                // 矩形サイズ、余白、回転
                if (i_drawingInfo.RotateAngle == 90 || i_drawingInfo.RotateAngle == 270)
                {
                    result.OuterSize = new Size(i_drawingInfo.BoxHeight, i_drawingInfo.BoxWidth);
                }
                else
                {
                    result.OuterSize = new Size(i_drawingInfo.BoxWidth, i_drawingInfo.BoxHeight);
                }

                // The offset adjustment takes the left/right padding first and the top/bottom
                // padding second.
                result.OffsetAdjustment = new PDFModelCommon.CDtOffsetAdjustment(i_drawingInfo.PaddingLeftRight, i_drawingInfo.PaddingTopBottom);
                // Font size is bounded between 3 and 72. GetTextStampInfo hands both limits to the
                // layout calculation.
                result.MinFontSize = 3d;
                result.MaxFontSize = 72d;

                // 印影サイズ
                result.TextStampSizings = i_drawingInfo.StampSizings;

                //角丸のスケール
                if (0 < i_drawingInfo.RoundRatio)
                {
                    result.RoundRatio = (double)i_drawingInfo.RoundRatio;
                }

                // ブロック設定
                foreach (CDtStampBlockDrawingInfo block in i_drawingInfo.BlockInfoList)
                {
                    CDtBlockDrawSettings blockSettings = new CDtBlockDrawSettings();
                    // A null IsUse is read as "not used".
                    blockSettings.IsUse = block.IsUse.HasValue ? block.IsUse.Value : false;
                    blockSettings.Alignment = block.TextAlignment;
                    blockSettings.PropertySettings = block.TextProperty.Clone();
                    // Null text becomes an empty string, so the layout code always receives a
                    // non-null Text for blocks built here.
                    blockSettings.Text = block.Text ?? string.Empty;
                    blockSettings.LineSpacing = block.LineSpacing;

                    result.BlockSettings.Add(blockSettings);
                }

                // つながり文字は印影の設定上として"つながり"とみなければならないため
                // 1ブロック目と2ブロック目にはセパレータが必要である。
                if (2 <= result.BlockSettings.Count
                    && result.BlockSettings[1].IsUse)
                {
                    if (result.StampBoxType != PDFModelCommon.StampBoxTypes.None)
                    {
                        result.BlockSettings[0].IsSeparator = true;
                        result.BlockSettings[1].IsSeparator = true;
                    }
                }
            }
            finally
            {
                // The end log runs in finally, so it records the returned args, or null, even when
                // an exception leaves the method.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     印影設定クラスからテキストスタンプ描画引数を作成します。
        /// </summary>
        /// <param name="i_textStampAnnotationViewModel">テキストスタンプアノテーションのViewモデルクラス。</param>
        /// <param name="i_textStampSizings">印影サイズの設定値。</param>
        /// <returns>印影描画引数を返します。</returns>
        internal static CDtTextStampAnnotationDrawArgs CreateTextStampAnnotationDrawArgs(CDtTextStampAnnotationViewModel i_textStampAnnotationViewModel, PDFModelCommon.DtTextStampSizings i_textStampSizings)
        {
            CDtTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Argument1 = {0}", i_textStampAnnotationViewModel);


                // Delegates to the settings overload with a zero preview area.
                // GetAnnotationSettings(false) is cast with as, so settings of any other type
                // arrive there as null. After the call, Opacity is overwritten, replacing the
                // ColorOpacity that the settings overload copied.
                result = CreateTextStampAnnotationDrawArgs(
                                                            i_textStampAnnotationViewModel.GetAnnotationSettings(false) as CDtTextStampAnnotationSettings,        // 印影設定
                                                            i_textStampSizings,     // 印影サイズ
                                                            0d,                     // 親領域の横サイズ
                                                            0d                      // 親領域の縦サイズ
                                                            );

                // VMの透過率を使う
                result.Opacity = i_textStampAnnotationViewModel.Opacity;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        ///     印影設定からテキストスタンプ描画引数を作成します。
        /// </summary>
        /// <param name="i_textStampAnnotationSettings">テキストスタンプアノテーションの設定クラス。</param>
        /// <param name="i_textStampSizings">印影サイズの設定値。</param>
        /// <param name="i_previewAreaWidth">印影プレビューの横サイズ。</param>
        /// <param name="i_previewAreaHeight">印影プレビューの縦サイズ。</param>
        /// <returns>印影描画引数を返します。</returns>
        internal static CDtTextStampAnnotationDrawArgs CreateTextStampAnnotationDrawArgs(
            CDtTextStampAnnotationSettings i_textStampAnnotationSettings,
            PDFModelCommon.DtTextStampSizings i_textStampSizings,
            double i_previewAreaWidth,
            double i_previewAreaHeight)
        {
            CDtTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_textStampAnnotationSettings, i_previewAreaWidth, i_previewAreaHeight);

                result = new CDtTextStampAnnotationDrawArgs();
                // Only the two V410 annotation types set Direction. For any other type, Direction
                // and VerticalDefaultFont stay as a new args object holds them. Vertical gets the
                // "@"-prefixed resource font, and horizontal gets an explicit null.
                if (i_textStampAnnotationSettings.AnnotationType == PDFModelCommon.AnnotationTypes.HorizontalTextStampV410)
                {
                    result.Direction = PDFModelCommon.DtTextStampDirection.Horizontal;
                    result.VerticalDefaultFont = null;
                }
                else if (i_textStampAnnotationSettings.AnnotationType == PDFModelCommon.AnnotationTypes.VerticalTextStampV410)
                {
                    result.Direction = PDFModelCommon.DtTextStampDirection.Vertical;
                    result.VerticalDefaultFont = string.Format("@{0}", Application.Current.FindResource("GL_ANO_1003_0011"));
                }
                result.BlockSettings = new List<CDtBlockDrawSettings>();
                result.CenterBlockIndex = null;

                // 共通設定
                result.StampBoxType = i_textStampAnnotationSettings.StampBoxType;
                result.BaseColor = i_textStampAnnotationSettings.ShapeSettings.LineColor;
                // Opacity comes from the settings' ColorOpacity. The view-model overload replaces
                // it after this method returns.
                result.Opacity = i_textStampAnnotationSettings.ColorOpacity;
                // The preview area size becomes the parent size; the view-model overload passes 0
                // for both.
                result.ParentWidth = i_previewAreaWidth;
                result.ParentHeight = i_previewAreaHeight;

                // 矩形サイズ、余白
                result.OuterSize = new Size(i_textStampAnnotationSettings.BoxSize.Width, i_textStampAnnotationSettings.BoxSize.Height);
                // OuterSize above is taken directly from BoxSize, with no rotation swap, unlike
                // the drawing-info overload. The offset pairs left/right padding with top/bottom
                // padding, in that order.
                result.OffsetAdjustment = new PDFModelCommon.CDtOffsetAdjustment(i_textStampAnnotationSettings.PaddingLeftRight, i_textStampAnnotationSettings.PaddingTopBottom);
                result.MinFontSize = 3d;
                result.MaxFontSize = 72d;

                // 印影サイズ
                result.TextStampSizings = i_textStampSizings;

                //角丸のスケール
                if (0 < i_textStampAnnotationSettings.RoundRatio)
                {
                    // As in the drawing-info overload, only a positive ratio is copied.
                    result.RoundRatio = (double)i_textStampAnnotationSettings.RoundRatio;
                }

                // ブロック設定
                foreach (CDtStampBlockSetting blockSetting in i_textStampAnnotationSettings.BlockSettingList)
                {
                    CDtBlockDrawSettings blockSettings = new CDtBlockDrawSettings();
                    // One entry is built per block setting, in list order, keeping indexes aligned
                    // with GetTextStampInfo.
                    blockSettings.IsUse = blockSetting.IsUse.Value;
                    blockSettings.Alignment = blockSetting.TextAlignment;
                    blockSettings.PropertySettings = blockSetting.TextProperty.Clone();
                    blockSettings.Text = blockSetting.Text ?? string.Empty;
                    blockSettings.LineSpacing = blockSetting.LineSpacing;

                    result.BlockSettings.Add(blockSettings);
                }

                // つながり文字は印影の設定上として"つながり"とみなければならないため
                // 1ブロック目と2ブロック目にはセパレータが必要である。
                if (2 <= result.BlockSettings.Count
                    && result.BlockSettings[1].IsUse)
                {
                    // This is reached only with two or more blocks and the second block in use;
                    // the box type then decides whether blocks 0 and 1 are drawn as separators.
                    if (result.StampBoxType != PDFModelCommon.StampBoxTypes.None)
                    {
                        result.BlockSettings[0].IsSeparator = true;
                        result.BlockSettings[1].IsSeparator = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     印影設定からテキストスタンプ描画引数を作成します。
        /// </summary>
        /// <param name="i_text">テキスト文字列。</param>
        /// <param name="i_baseColor">印影描画の色。</param>
        /// <param name="i_opacity">透過率。</param>
        /// <param name="i_textProperty">テキストスタンプのプロパティ。</param>
        /// <param name="i_parentWidth">印影プレビューの横サイズ。</param>
        /// <param name="i_parentHeight">印影プレビューの縦サイズ。</param>
        /// <param name="i_lineSpacing">行間隔。</param>
        /// <param name="i_textStampSizings">印影のサイズ設定。</param>
        /// <returns>印影描画引数を返します。</returns>
        internal static CDtTextStampAnnotationDrawArgs CreateTextStampAnnotationDrawArgs(
            string i_text,
            Brush i_baseColor,
            double i_opacity,
            PDFModelCommon.CDtTextPropertySettings i_textProperty,
            double i_parentWidth,
            double i_parentHeight,
            double i_lineSpacing,
            PDFModelCommon.DtTextStampSizings i_textStampSizings)
        {
            CDtTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}"
                    , i_text, i_baseColor, i_opacity, i_textProperty, i_parentWidth, i_parentHeight);


                // Builds a single-block, horizontal, borderless stamp whose outer box is the whole
                // parent area. This is how plain text is drawn in the stamp style.
                result = new CDtTextStampAnnotationDrawArgs();

                result.Direction = PDFModelCommon.DtTextStampDirection.Horizontal;
                result.BlockSettings = new List<CDtBlockDrawSettings>();
                result.CenterBlockIndex = null;
                result.VerticalDefaultFont = null;

                // 共通設定
                result.StampBoxType = PDFModelCommon.StampBoxTypes.None;
                result.BaseColor = i_baseColor;
                result.Opacity = i_opacity;
                result.ParentWidth = i_parentWidth;
                result.ParentHeight = i_parentHeight;

                // 矩形サイズ、余白
                result.OuterSize = new Size(i_parentWidth, i_parentHeight);
                // With the outer size equal to the parent area and zero offsets, the text may use
                // the full parent area. GetTextStampInfo still passes OuterSize on only when the
                // sizing is SpecifiedOuterSize or SpecifiedFixedSize.
                result.OffsetAdjustment = new PDFModelCommon.CDtOffsetAdjustment(0d, 0d);
                result.MinFontSize = 3d;
                result.MaxFontSize = 72d;

                // 印影サイズ
                result.TextStampSizings = i_textStampSizings;

                // The padding fields are zeroed to match the zero offset adjustment above.
                result.PaddingTopBottom = 0;
                result.PaddingLeftRight = 0;

                CDtBlockDrawSettings blockSettings = new CDtBlockDrawSettings();

                // The single block is always in use, centred and without a separator. Because
                // BlockSettings has exactly one entry, GetTextStampInfo applies this font whenever
                // the validity list marks the block valid.
                blockSettings.IsUse = true;
                blockSettings.Alignment = PDFModelCommon.DtTextStampAlignment.Center;
                blockSettings.IsSeparator = false;
                blockSettings.PropertySettings = i_textProperty;
                blockSettings.Text = i_text;
                blockSettings.LineSpacing = i_lineSpacing;

                result.BlockSettings.Add(blockSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        ///     印影の描画情報から縦書き印影描画引数を作成します。
        /// </summary>
        /// <param name="i_textStampAnnotationDrawingInfo">印影の描画情報。</param>
        /// <param name="i_isMakeTransparentImage">印影部分のみ非透過で残りの領域を透過させた画像を作るフラグ。画像の透過はPDF印影の透過率に従います。</param>
        /// <param name="i_reflectOpacity">透過設定を反映するフラグ。反映しない場合はColor引数の透過設定を無視して不透過で描画を行います。</param>
        /// <returns>縦書き印影描画引数を返します。</returns>
        internal static CDtVerticalTextStampAnnotationDrawArgs CreateVerticalTextStampAnnotationDrawArgs(
                CDtTextStampAnnotationDrawingInfo i_textStampAnnotationDrawingInfo, bool i_isMakeTransparentImage, bool i_reflectOpacity)
        {
            CDtVerticalTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Argument1 = {0}", i_textStampAnnotationDrawingInfo);

                result = new CDtVerticalTextStampAnnotationDrawArgs();
                // The drawing info is stored by reference; it is a reference type, as the as-cast
                // in the settings overload shows. GetVerticalTextStampImage later writes Width and
                // Height into this same object, so the caller sees those changes.
                result.TextStampDrawingInfo = i_textStampAnnotationDrawingInfo;
                result.TextStampDrawingInfo.StampSizings = i_textStampAnnotationDrawingInfo.StampSizings;
                // Resolution is fixed at the class default of 96 dpi for every vertical preview
                // built here.
                result.Resolution = DEFAULT_VERTICAL_TEXTSTAMP_PREVIEW_IMAGE_RESOLUTION;
                result.IsMakeTransparentImage = i_isMakeTransparentImage;
                result.ReflectOpacity = i_reflectOpacity;
                // Zero parent sizes make GetVerticalTextStampImage skip its fit-to-parent scaling,
                // so the image renders at zoom 1.
                result.ParentWidth = 0d;
                result.ParentHeight = 0d;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     印影の描画情報から縦書き印影描画引数を作成します。
        /// </summary>
        /// <param name="i_textStampAnnotationDrawingInfo">印影の描画情報。</param>
        /// <param name="i_parentWidth">描画対象領域の横サイズに対する幅。</param>
        /// <param name="i_parentHeight">描画対象領域の縦サイズに対する幅。</param>
        /// <param name="i_isMakeTransparentImage">印影部分のみ非透過で残りの領域を透過させた画像を作るフラグ。画像の透過はPDF印影の透過率に従います。</param>
        /// <param name="i_reflectOpacity">透過設定を反映するフラグ。反映しない場合はColor引数の透過設定を無視して不透過で描画を行います。</param>
        /// <returns>縦書き印影描画引数を返します。</returns>
        internal static CDtVerticalTextStampAnnotationDrawArgs CreateVerticalTextStampAnnotationDrawArgs(
                CDtTextStampAnnotationDrawingInfo i_textStampAnnotationDrawingInfo, double i_parentWidth, double i_parentHeight, bool i_isMakeTransparentImage, bool i_reflectOpacity)
        {
            CDtVerticalTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Argument1 = {0}", i_textStampAnnotationDrawingInfo);

                result = new CDtVerticalTextStampAnnotationDrawArgs();
                result.TextStampDrawingInfo = i_textStampAnnotationDrawingInfo;
                result.TextStampDrawingInfo.StampSizings = i_textStampAnnotationDrawingInfo.StampSizings;
                result.Resolution = DEFAULT_VERTICAL_TEXTSTAMP_PREVIEW_IMAGE_RESOLUTION;
                result.IsMakeTransparentImage = i_isMakeTransparentImage;
                result.ReflectOpacity = i_reflectOpacity;
                // When both the parent width and height are positive, GetVerticalTextStampImage
                // may shrink the image to fit them. If either one is zero or negative, the zoom
                // stays at 1.
                result.ParentWidth = i_parentWidth;
                result.ParentHeight = i_parentHeight;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     印影設定から縦書き印影描画引数を作成します。
        /// </summary>
        /// <param name="i_textStampAnnotationSettings">テキストスタンプアノテーションの設定クラス。</param>
        /// <param name="i_textStampSizings">印影サイズの設定値。</param>
        /// <param name="i_parentWidth">おかれるエリアの横 。 印影のサイズを取得する際に使う</param>
        /// <param name="i_parentHeight">おかれるエリアの縦。 印影のサイズを取得する際に使う</param>
        /// <param name="i_isMakeTransparentImage">印影部分のみ非透過で残りの領域を透過させた画像を作るフラグ。画像の透過はPDF印影の透過率に従います。</param>
        /// <param name="i_reflectOpacity">透過設定を反映するフラグ。反映しない場合はColor引数の透過設定を無視して不透過で描画を行います。</param>
        /// <returns>縦書き印影描画引数を返します。</returns>
        internal static CDtVerticalTextStampAnnotationDrawArgs CreateVerticalTextStampAnnotationDrawArgs(
                CDtTextStampAnnotationSettings i_textStampAnnotationSettings, PDFModelCommon.DtTextStampSizings i_textStampSizings,
                double i_parentWidth, double i_parentHeight, bool i_isMakeTransparentImage, bool i_reflectOpacity
            )
        {
            CDtVerticalTextStampAnnotationDrawArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Argument1 = {0}", i_textStampAnnotationSettings);

                result = new CDtVerticalTextStampAnnotationDrawArgs();

                CDtTextStampAnnotationDrawingInfo textStampAnnotationDrawingInfo =
                    CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(i_textStampAnnotationSettings) as CDtTextStampAnnotationDrawingInfo;
                textStampAnnotationDrawingInfo.StampSizings = i_textStampSizings;
                result = CreateVerticalTextStampAnnotationDrawArgs(textStampAnnotationDrawingInfo, i_parentWidth, i_parentHeight, i_isMakeTransparentImage, i_reflectOpacity);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateVerticalTextStampAnnotationDrawArgs", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region アノテーションViewクラス生成

        /// <summary>
        ///     指定した印影描画引数を使用してUIElementを作成し返します。
        /// </summary>
        /// <param name="i_args">印影描画引数。</param>
        /// <returns>印影のプレビュー用要素。</returns>
        internal static UIElement GetVerticalTextStampPreviewElement(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            UIElement result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetVerticalTextStampPreviewElement", "Argument1 = {0}", i_args);

                // 縦書き用の透過画像を作成
                BitmapImage bitmap = GetVerticalTextStampImage(i_args);

                // 作成した透過画像から描画用Elementの作成
                Image element = new Image();
                // BeginInit and EndInit group the property changes. The image keeps its natural
                // size (Stretch.None), and its width and height come from the bitmap's size in
                // device-independent units.
                element.BeginInit();
                element.Source = bitmap;
                element.Stretch = Stretch.None;
                element.Width = bitmap.Width;
                element.Height = bitmap.Height;
                element.EndInit();

                // A top margin of -1 moves the image one unit upward inside its grid.
                element.Margin = new Thickness(0, -1, 0, 0);

                // 上下の大きさがズレないよう、Gridの中にImageを入れる。
                // GridはBackGroundがnullだとクリック出来ないため、
                // BackGround設定しておく
                Grid imageGrid = new Grid();
                // The grid is given exactly the bitmap's size, so the container and the image have
                // the same extent.
                imageGrid.BeginInit();
                imageGrid.Children.Add(element);
                imageGrid.Width = bitmap.Width;
                imageGrid.Height = bitmap.Height;
                imageGrid.Background = Brushes.Transparent;
                imageGrid.EndInit();

                result = imageGrid;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetVerticalTextStampPreviewElement", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region アノテーションImageクラス生成

        /// <summary>
        ///     指定した印影描画引数を使用して縦書き印影BitmapImageを作成し返します。
        /// </summary>
        /// <param name="i_args">印影描画引数。</param>
        /// <returns>印影のプレビュー用要素。</returns>
        internal static BitmapImage GetVerticalTextStampImage(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            BitmapImage result = null;

            // Works in two steps. The drawing info is first turned into text-stamp args by the
            // drawing-info overload and laid out by GetTextStampInfo. The overload below then
            // renders that layout with the vertical args' zoom and resolution settings.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetVerticalTextStampImage", "Argument1 = {0}", i_args);

                // 画像として取得
                PDFModelCommon.CDtTextStampInfo info = GetTextStampInfo(CreateTextStampAnnotationDrawArgs(i_args.TextStampDrawingInfo));

                // 作成した画像情報をもとにBitmapImage生成
                result = GetVerticalTextStampImage(i_args, info);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetVerticalTextStampImage", "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// 指定した印影描画情報と
        /// 指定した印影描画のパーツ位置の
        /// 透過画像を作成し返します。
        /// </summary>
        /// <param name="i_args">印影描画引数。</param>
        /// <param name="i_textStampInfo">印影描画のパーツ位置の情報</param>
        /// <returns>印影のプレビュー用画像。</returns>
        internal static BitmapImage GetVerticalTextStampImage(CDtVerticalTextStampAnnotationDrawArgs i_args, PDFModelCommon.CDtTextStampInfo i_textStampInfo)
        {
            BitmapImage result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetVerticalTextStampImage", "Argument1 = {0}", i_args);

                CDtTextStampAnnotationDrawingInfo textStampDrawingInfo = i_args.TextStampDrawingInfo;
                // The vertical default font is rebuilt here from the same resource, whatever the
                // args' direction.
                string verticalDefaultFont = string.Format("@{0}", Application.Current.FindResource("GL_ANO_1003_0011"));
                PDFModelCommon.CDtTextStampInfo textStampInfo = i_textStampInfo;

                // Width and Height of the drawing info follow the computed stamp size, swapped
                // when the rotation is not a multiple of 180. For example, a 60 x 150 stamp at 270
                // degrees (270 % 180 = 90) gives Width 150 and Height 60. These writes change the
                // drawing info shared with the vertical args.
                if (textStampDrawingInfo.RotateAngle % 180 == 0)
                {
                    textStampDrawingInfo.Width = textStampInfo.StampSize.Width;
                    textStampDrawingInfo.Height = textStampInfo.StampSize.Height;
                }
                else
                {
                    textStampDrawingInfo.Width = textStampInfo.StampSize.Height;
                    textStampDrawingInfo.Height = textStampInfo.StampSize.Width;
                }

                // The drawing info, the layout and the vertical font are combined by
                // CDtAnnotationInfoConverter and cast with as to stamp annotation info. Its
                // ExternalRect drives the scaling below.
                PDFModelCommon.CDtStampAnnotationInfo annotationInfo = CDtAnnotationInfoConverter.MakeTextStampAnnotationInfo(textStampDrawingInfo, textStampInfo, verticalDefaultFont) as PDFModelCommon.CDtStampAnnotationInfo;

                double zoomRate = 1.0;

                // Scaling applies only when both parent sides are positive. The zoom is the
                // smaller of the two fit ratios, capped at 1, so the image can shrink but never
                // grow. A 200 x 100 parent with a 400 x 100 external rect gives ratios 0.5 and 1,
                // so the zoom is 0.5. An 800 x 400 parent gives 2 and 4, which is capped to 1.
                if (0 < i_args.ParentWidth && 0 < i_args.ParentHeight)
                {
                    double widthRate = (i_args.ParentWidth / annotationInfo.ExternalRect.Width);
                    double heightRate = (i_args.ParentHeight / annotationInfo.ExternalRect.Height);
                    zoomRate = Math.Min(widthRate, heightRate);
                    if (1 < zoomRate)
                    {
                        zoomRate = 1;
                    }
                }

                // The rendering is done by CDtPdfAnnotationIF, using the annotation info, the
                // zoom, the args' resolution and the transparent-image flag.
                result = CDtPdfAnnotationIF.GetTextStampPreviewImage(annotationInfo, zoomRate, i_args.Resolution, i_args.IsMakeTransparentImage);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetVerticalTextStampImage", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region 印影情報

        /// <summary>
        ///     印影の情報を返します。
        /// </summary>
        /// <param name="i_args">印影描画引数。</param>
        /// <returns>PDF印影の情報を返します。</returns>
        internal static PDFModelCommon.CDtTextStampInfo GetTextStampInfo(CDtTextStampAnnotationDrawArgs i_args)
        {
            PDFModelCommon.CDtTextStampInfo result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTextStampInfo", "Argument1 = {0}", i_args);

                PDFModelCommon.CDtTextStampInfoArgs textStampArgs = new PDFModelCommon.CDtTextStampInfoArgs();

                // The block list is cleared first, so only the entries added below reach the
                // calculation.
                textStampArgs.BlockInfoList.Clear();

                // IsUse flags are gathered in block order and passed to
                // CDtAnnotationCommon.EvaluationIsValid. The list it returns decides how many
                // block entries are built and which ones count as valid.
                List<bool> blockUseList = new List<bool>();

                foreach (CDtBlockDrawSettings blockSetting in i_args.BlockSettings)
                {
                    blockUseList.Add(blockSetting.IsUse);
                }

                var validBlockList = CDtAnnotationCommon.EvaluationIsValid(blockUseList);
                for (int i = 0; i < validBlockList.Count; i++)
                {
                    // One block entry is made for each item of the validity list, so that list's
                    // count, not BlockSettings.Count, sets the number of blocks passed to the
                    // calculation.
                    PDFModelCommon.CDtTextStampBlockInfoArgs blockArg = new PDFModelCommon.CDtTextStampBlockInfoArgs();

                    // 使用しないブロックの場合でもデフォルト文字情報は表示する
                    blockArg.Alignment = PDFModelCommon.DtTextStampAlignment.Center;

                    // Every entry starts centred with empty text. An invalid block keeps those
                    // defaults and gets no font settings.
                    blockArg.IsValid = validBlockList[i];
                    blockArg.Text = string.Empty;

                    //      ブロック使用の場合のみブロック設定を反映する
                    if (validBlockList[i])
                    {
                        //　   ブロック1つにつき個別に文字スタイル情報を設定
                        if ((i_args.BlockSettings.Count == 1)
                            || ((i_args.BlockSettings.Count > i) && i_args.BlockSettings[i].IsUse))
                        {
                            // Font, alignment and text are copied when the block is valid and
                            // either it is the only configured block, or its own settings exist
                            // and are in use.
                            blockArg.Alignment = i_args.BlockSettings[i].Alignment;
                            PDFModelCommon.CDtPDFFontSettings font = new PDFModelCommon.CDtPDFFontSettings();

                            font.FontName = i_args.BlockSettings[i].PropertySettings.FontName;
                            font.FontSize = i_args.BlockSettings[i].PropertySettings.FontSize;
                            // The font colour is converted to an RGB colour by the PDF model.
                            // Transparency comes from the args' opacity, so every block shares one
                            // value.
                            font.Color = PDFModelCommon.CDtDataConvertCommon.ConvertToRGBColor(i_args.BlockSettings[i].PropertySettings.FontColor);
                            font.IsBold = i_args.BlockSettings[i].PropertySettings.IsBold;
                            font.IsItalic = i_args.BlockSettings[i].PropertySettings.IsItalic;
                            font.IsStrikethrough = i_args.BlockSettings[i].PropertySettings.IsStrikethrough;
                            font.IsUnderline = i_args.BlockSettings[i].PropertySettings.IsUnderline;
                            font.Transparency = i_args.Opacity;
                            blockArg.FontSettings = font;
                            // Line spacing is cut to a whole number before use: 1.7 becomes 1.0
                            // and 2.9 becomes 2.0.
                            blockArg.LineSpacing = (double)(int)i_args.BlockSettings[i].LineSpacing;
                            blockArg.Text = i_args.BlockSettings[i].Text;
                        }
                    }

                    // BlockSettingsにブロック数分が指定されることは保障されていない為
                    // IsSeparatorはBlockSettings.Countの範囲内でのみ処理を実施
                    if (i_args.BlockSettings.Count > i)
                    {
                        blockArg.IsSeparator = i_args.BlockSettings[i].IsSeparator;
                    }

                    textStampArgs.BlockInfoList.Add(blockArg);
                }

                // 縦横印影共通情報
                textStampArgs.Direction = i_args.Direction;
                // Direction and box type apply to the stamp as a whole rather than to single
                // blocks.
                textStampArgs.StampBoxType = i_args.StampBoxType;

                // OuterSize is passed on only for SpecifiedOuterSize and SpecifiedFixedSize. For
                // any other sizing it stays Size.Empty, so the calculation receives no outer size.
                textStampArgs.OuterSize = Size.Empty;
                if (i_args.TextStampSizings == PDFModelCommon.DtTextStampSizings.SpecifiedOuterSize
                    || i_args.TextStampSizings == PDFModelCommon.DtTextStampSizings.SpecifiedFixedSize)
                {
                    textStampArgs.OuterSize = i_args.OuterSize;
                }

                // The offset adjustment and the font size limits are passed on unchanged; with the
                // overloads above, the limits are 3 and 72.
                textStampArgs.OffsetAdjustment = i_args.OffsetAdjustment;

                textStampArgs.MinFontSize = i_args.MinFontSize;
                textStampArgs.MaxFontSize = i_args.MaxFontSize;

                // The minimum border size is a fixed constant, the same for width and height.
                textStampArgs.MinBorderSize = new Size(2.8346456692913384, 2.8346456692913384);

                textStampArgs.CenterBlockIndex = i_args.CenterBlockIndex;
                // Both values are copied as set by the Create overloads: CenterBlockIndex is
                // always null there, and the vertical font is null for horizontal stamps.
                textStampArgs.VerticalDefaultFont = i_args.VerticalDefaultFont;

                // The sizing mode is passed together with the arguments to
                // CalculationTextStampInfo, which returns the layout. GetVerticalTextStampImage
                // reads its StampSize, and CreateSeparatorGroup reads its SeparatorInfoList.
                result = PDFModelCommon.CDtDataConvertCommon.CalculationTextStampInfo(i_args.TextStampSizings, textStampArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTextStampInfo", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region 描画用 内部メソッド

        /// <summary>
        ///     テキスト描画プレビュー用のテキストボックスを作成します。
        /// </summary>
        /// <param name="i_textProperty">テキストプロパティ。</param>
        /// <param name="i_textRect">テキスト枠サイズ。</param>
        /// <param name="i_text">テキスト文字列。</param>
        /// <returns>作成したテキストボックスクラス。</returns>
        internal static TextBox CreateTextBox(PDFModelCommon.CDtTextPropertySettings i_textProperty, Rect i_textRect, string i_text)
        {
            TextBox result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateTextBox", "Argument1 = {0}", i_textProperty);

                // Builds a borderless, read-only, non-focusable text box on a transparent
                // background that shows i_text in the given font, centred both horizontally and
                // vertically.
                result = new TextBox();
                result.BorderThickness = new Thickness(0);
                result.FontFamily = i_textProperty.FontFamily;
                // The font size is stored in points and converted to pixels through
                // ConvertPointToPixel. The other font values are used as given.
                result.FontSize = ConvertPointToPixel(i_textProperty.FontSize);
                // Italic is only ever switched on here; in every other case the text box keeps its
                // default font style.
                if (true == i_textProperty.IsItalic)
                {
                    result.FontStyle = FontStyles.Italic;
                }
                result.FontWeight = i_textProperty.FontWeight;    // フォントの太さ指定

                result.Background = Brushes.Transparent;          // 背景透明
                result.Foreground = i_textProperty.FontColor;     // 文字色
                result.BorderBrush = Brushes.Transparent;         // 枠線色
                result.VerticalAlignment = VerticalAlignment.Stretch;
                result.HorizontalAlignment = HorizontalAlignment.Stretch;
                result.AcceptsReturn = true;
                result.IsReadOnly = true;
                result.Focusable = false;
                result.TextWrapping = TextWrapping.Wrap;

                // Opacityを変更すると背景と文字色ともに透過する
                result.Opacity = 1;

                result.FontStretch = i_textProperty.FontStretch;
                result.TextDecorations = i_textProperty.TextDecoration;
                // Right-to-left flow follows the text info of the property's culture.
                // Left-to-right cultures keep the default flow direction.
                if (true == i_textProperty.CultureInfo.TextInfo.IsRightToLeft)
                {
                    result.FlowDirection = FlowDirection.RightToLeft;
                }

                result.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

                result.HorizontalContentAlignment = HorizontalAlignment.Center;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.TextWrapping = TextWrapping.NoWrap;

                result.Text = i_text;
                result.Cursor = Cursors.Arrow;

                // テキストボックス描画位置設定
                Canvas.SetLeft(result, i_textRect.X);
                // Canvas.SetLeft and Canvas.SetTop set attached properties that only position the
                // box when it is placed inside a Canvas. The rect's X and Y give its top-left
                // corner.
                Canvas.SetTop(result, i_textRect.Y);

                // テキストボックス表示幅(縦書き時は本来の横幅小さめぐらいではないと
                // テキストボックス下部端に文字表示部が潜ってしまう。
                result.Width = i_textRect.Width;
                result.Height = i_textRect.Height;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateTextBox", "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        ///     描画用にセパレータのグループを取得します。
        /// </summary>
        /// <param name="i_textStampInfo">印影描画の情報。</param>
        /// <returns>作成したセパレータグループクラス。</returns>
        internal static GeometryGroup CreateSeparatorGroup(PDFModelCommon.CDtTextStampInfo i_textStampInfo)
        {
            // The group is created before the try, so an empty separator list still returns an
            // empty, non-null group. Each separator becomes one LineGeometry from Start to End, in
            // list order.
            GeometryGroup result = new GeometryGroup();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateSeparatorGroup", "Argument1 = {0}", i_textStampInfo);

                foreach (PDFModelCommon.CDtTextStampSeparatorInfo separatorInfo in i_textStampInfo.SeparatorInfoList)
                {
                    // セパレータの描画を実行
                    LineGeometry separator = new LineGeometry();
                    separator.StartPoint = separatorInfo.Start;
                    separator.EndPoint = separatorInfo.End;
                    result.Children.Add(separator);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateSeparatorGroup", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     テキストスタンプの枠線を描画します。
        /// </summary>
        /// <param name="i_stampSize">印影のサイズ。</param>
        /// <param name="io_stampCanvas">描画用キャンバス。</param>
        internal static void ApplyStampBaseToCanvas(
            Size i_stampSize,
            Canvas io_stampCanvas)
        {
            // Adds a rectangle from the origin to the stamp size, stroked with a transparent
            // 1-unit pen. Nothing visible is drawn, but the path still spans the whole stamp area
            // on the canvas.
            RectangleGeometry rect = new RectangleGeometry();
            rect.Rect = new Rect(0, 0, i_stampSize.Width, i_stampSize.Height);

            Path path = new Path();
            path.Data = rect;
            path.Stroke = Brushes.Transparent.CloneCurrentValue();
            path.StrokeThickness = 1;
            path.StrokeLineJoin = PenLineJoin.Miter;

            io_stampCanvas.Children.Add(path);
        }


        /// <summary>
        ///     テキストスタンプの枠線を描画します。
        /// </summary>
        /// <param name="i_stampBoxType">枠線の種類。</param>
        /// <param name="i_fontSize">フォントの大きさ。</param>
        /// <param name="i_annotationBorderRect">枠線を描画する矩形領域。</param>
        /// <param name="i_annotationCenter">枠線(主に円)の中心位置。</param>
        /// <param name="i_baseColor">枠線の描画色。</param>
        /// <param name="i_roundRatio">枠線(角丸)の半径係数。</param>
        /// <param name="io_group">グループ化に使用する情報の入出力</param>
        /// <param name="io_stampCanvas">描画用キャンバス。</param>
        internal static void ApplyStampBoxToCanvas(
            PDFModelCommon.StampBoxTypes i_stampBoxType,
            double i_fontSize,
            Rect i_annotationBorderRect,
            Point i_annotationCenter,
            Brush i_baseColor,
            double i_roundRatio,
            GeometryGroup io_group,
            Canvas io_stampCanvas)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateStampBox"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}"
                    , i_stampBoxType, i_fontSize, i_annotationBorderRect, i_annotationCenter, i_baseColor, io_group, io_stampCanvas);

                // Border thickness depends on the box type and the font size, and is computed by
                // the PDF model.
                double borderWidth = PDFModelCommon.CDtDataConvertCommon.GetTextStampThickness(i_stampBoxType, i_fontSize);
                Rect annotationRect = Rect.Empty;

                // 枠線の半分だけ矩形を狭めておかないと枠線の半分くらい領域外にはみ出る
                double haifOffset = borderWidth / 2.0;   // 枠線の半分

                // 枠線分狭めた領域を計算する
                annotationRect = i_annotationBorderRect;
                // Each side is narrowed by half the border only when it is longer than the border.
                // A 100 x 50 rect with a 4-unit border loses 2 on every edge and becomes 96 x 46,
                // so the stroke, which is centred on the geometry, stays inside the original rect.
                // A side no longer than the border is left unchanged.
                if (annotationRect.Width > borderWidth)
                {
                    annotationRect.Inflate(-haifOffset, 0);
                }
                if (annotationRect.Height > borderWidth)
                {
                    annotationRect.Inflate(0, -haifOffset);
                }

                // Round and Oval get an ellipse, Square a rectangle, and RoundSquare a rounded
                // rectangle. Any other type adds no geometry.
                switch (i_stampBoxType)
                {
                    case PDFModelCommon.StampBoxTypes.Round:
                    case PDFModelCommon.StampBoxTypes.Oval:
                        EllipseGeometry circle = new EllipseGeometry();
                        // The ellipse is centred on the given centre point rather than on the
                        // narrowed rect. Its radii are half the narrowed size, so the 96 x 46
                        // example gives radii of 48 and 23.
                        circle.Center = i_annotationCenter;
                        circle.RadiusX = annotationRect.Width / 2;
                        circle.RadiusY = annotationRect.Height / 2;
                        io_group.Children.Add(circle);
                        break;
                    case PDFModelCommon.StampBoxTypes.Square:
                        RectangleGeometry rect = new RectangleGeometry();
                        rect.Rect = annotationRect;
                        io_group.Children.Add(rect);
                        break;
                    case PDFModelCommon.StampBoxTypes.RoundSquare:
                        RectangleGeometry exRoundRect = new RectangleGeometry();
                        exRoundRect.Rect = annotationRect;

                        double radius = 0;
                        // The corner radius is the shorter side of the un-narrowed rect times the
                        // round ratio. A 100 x 50 rect with ratio 0.2 gives 10 for both radii.
                        if (i_annotationBorderRect.Size.Width >= i_annotationBorderRect.Size.Height)
                        {
                            radius = i_annotationBorderRect.Size.Height * i_roundRatio;
                        }
                        else
                        {
                            radius = i_annotationBorderRect.Size.Width * i_roundRatio;
                        }
                        exRoundRect.RadiusX = radius;
                        exRoundRect.RadiusY = radius;

                        io_group.Children.Add(exRoundRect);
                        break;
                    default:
                        break;
                }

                // io_group may already hold geometry added by the caller, so this count includes
                // it. When the group is empty, no border path is added to the canvas.
                if (0 < io_group.Children.Count)
                {
                    Path border = new Path();
                    border.Data = io_group;

                    // A null base colour leaves the stroke unset.
                    if (null != i_baseColor)
                    {
                        border.Stroke = i_baseColor.CloneCurrentValue();
                    }

                    // The stroke uses the full border width that the rectangle was narrowed for
                    // above, so each half of the stroke falls on one side of the geometry's edge.
                    border.StrokeThickness = borderWidth;
                    border.StrokeLineJoin = PenLineJoin.Miter;

                    io_stampCanvas.Children.Add(border);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateStampBox", "Result1 = {0} : Result2 = {1}", io_group, io_stampCanvas);
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        ///     ポイントをピクセルに変換します。
        /// </summary>
        /// <param name="i_point">ポイント値。</param>
        /// <returns>ピクセルに変換した値。</returns>
        internal static double ConvertPointToPixel(double i_point)
        {
            // NaN is only the starting value. If the converter throws, NaN is what the end log
            // records while the exception propagates.
            double result = double.NaN;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertPointToPixel", "Argument1 = {0}", i_point);

                // A new CDtPointToPixelConverter is used on each call. Its Convert result,
                // requested as double under the current culture, is unboxed to double.
                CDtPointToPixelConverter converter = new CDtPointToPixelConverter();
                result = (double)converter.Convert(i_point, typeof(double), null, CultureInfo.CurrentCulture);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertPointToPixel", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        ///     ピクセルをポイントに変換します。
        /// </summary>
        /// <param name="i_pixel">ピクセル値。</param>
        /// <returns>ポイントに変換した値。</returns>
        internal static double ConvertPixelToPoint(double i_pixel)
        {
            double result = double.NaN;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertPixelToPoint", "Argument1 = {0}", i_pixel);

                // Uses ConvertBack of the same converter, so this is the reverse of
                // ConvertPointToPixel. The boxed result is unboxed to double.
                CDtPointToPixelConverter converter = new CDtPointToPixelConverter();
                result = (double)converter.ConvertBack(i_pixel, typeof(double), null, CultureInfo.CurrentCulture);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertPixelToPoint", "Return = {0}", result);
            }

            return result;
        }

        #endregion
    }
}
