/*
 * Settings for producing an image PDF: colour mode, resolution, annotation drawing, OCR languages,
 * and orientation and skew correction. The constructors chain: the six-argument one runs the
 * three-argument one, which runs the default one. Every instance therefore gets all defaults
 * first, and then the given values are written over them. OCRLanguage has a private setter and is
 * replaced only in the six-argument constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 画像PDF生成設定クラス
    /// </summary>
    public class CDtImagePdfCreationSettings
    {
        /// <summary>
        /// カラーモード
        /// </summary>
        public DtImageColorMode ColorMode { get; set; }

        /// <summary>
        /// 解像度
        /// </summary>
        public double Resolution { get; set; }

        /// <summary>
        /// 注釈を描画するかどうか
        /// </summary>
        public bool IsDrawAnnotation { get; set; }

        /// <summary>
        /// OCR言語
        /// </summary>
        public IList<DtOCRLanguage> OCRLanguage { get; private set; }

        /// <summary>
        /// 向きを補正するかどうか
        /// </summary>
        public bool OrientaionCorrection { get; set; }

        /// <summary>
        /// 傾きを補正するかどうか
        /// </summary>
        public bool SkewCorrection { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImagePdfCreationSettings()
        {
            ColorMode = DtImageColorMode.Color;
            Resolution = double.NaN;
            // Annotations are drawn by default here, unlike the image-file settings classes, whose
            // default is false.
            IsDrawAnnotation = true;
            // An empty list, so OCRLanguage is not null even when the six-argument constructor
            // later receives a null list.
            OCRLanguage = new List<DtOCRLanguage>();
            OrientaionCorrection = false;
            SkewCorrection = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_colorMode">カラーモード</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_isDrawAnnotation">注釈を描画するかどうか</param>
        public CDtImagePdfCreationSettings(DtImageColorMode i_colorMode, double i_resolution, bool i_isDrawAnnotation)
            : this()
        {
            // Runs after the default constructor, so the OCR languages and both correction flags
            // keep their defaults.
            ColorMode = i_colorMode;
            Resolution = i_resolution;
            IsDrawAnnotation = i_isDrawAnnotation;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_colorMode">カラーモード</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_isDrawAnnotation">注釈を描画するかどうか</param>
        /// <param name="i_ocrLanguage">OCR言語</param>
        /// <param name="i_orientaionCorrection">画像の向き補正を行うかどうか</param>
        /// <param name="i_skewCorrection">画像の傾き補正を行うかどうか</param>
        public CDtImagePdfCreationSettings(DtImageColorMode i_colorMode, double i_resolution, bool i_isDrawAnnotation, IList<DtOCRLanguage> i_ocrLanguage, bool i_orientaionCorrection, bool i_skewCorrection)
            : this(i_colorMode, i_resolution, i_isDrawAnnotation)
        {
            // A null list keeps the empty default. A non-null list, even an empty one, is copied,
            // so later changes to the caller's list have no effect.
            if (i_ocrLanguage != null)
            {
                OCRLanguage = new List<DtOCRLanguage>(i_ocrLanguage);
            }

            OrientaionCorrection = i_orientaionCorrection;
            SkewCorrection = i_skewCorrection;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // base.ToString() here is object.ToString, which gives the full type name.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ColorMode", ColorMode,
                "Resolution", Resolution,
                "IsDrawAnnotation", IsDrawAnnotation,
                "OCRLanguage", OCRLanguage,
                "OrientaionCorrection", OrientaionCorrection,
                "SkewCorrection", SkewCorrection);
        }
    }
}
