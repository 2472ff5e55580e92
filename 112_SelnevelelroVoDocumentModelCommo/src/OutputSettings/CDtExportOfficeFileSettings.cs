/*
 * Abstract settings shared by Office-format exports: colour mode, resolution, OCR languages, and
 * flags for orientation and skew correction, on top of the base export settings. OCRLanguage
 * starts as an empty list. It can only be replaced through SetOCRLanguage, which refuses null or
 * empty input and stores a copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Officeファイル出力設定クラス
    /// </summary>
    public abstract class CDtExportOfficeFileSettings : CDtExportFileSettings
    {
        /// <summary>
        /// カラーモード
        /// </summary>
        public DtImageColorMode ColorMode { get; set; }

        /// <summary>
        /// 解像度
        /// </summary>
        public Double Resolution { get; set; }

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
        protected CDtExportOfficeFileSettings()
        {
            ColorMode = DtImageColorMode.Color;
            Resolution = Double.NaN;
            // An empty list rather than null, so readers can iterate OCRLanguage without a null
            // check.
            OCRLanguage = new List<DtOCRLanguage>();
            OrientaionCorrection = false;
            SkewCorrection = false;
        }

        /// <summary>
        /// OCR使用言語の設定
        /// </summary>
        /// <param name="i_ocrLanguage">OCR使用言語</param>
        public void SetOCRLanguage(IList<DtOCRLanguage> i_ocrLanguage)
        {
            // Both null and a zero-count list are rejected. The message is logged before the
            // ArgumentException is thrown, and OCRLanguage keeps its previous value.
            if (i_ocrLanguage == null || i_ocrLanguage.Count == 0)
            {
                ArgumentException invalidArgumentExcep =
                    new ArgumentException("OCR言語の指定が不正です。", "i_ocrLanguage");

                CDtDefines.LOGGER.LogError(invalidArgumentExcep.Message);
                throw invalidArgumentExcep;
            }

            // Because this is a copy, later changes to the caller's list do not alter these
            // settings.
            OCRLanguage = new List<DtOCRLanguage>(i_ocrLanguage);
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Passes name/value pairs to CIwToStringFormatter in order, starting with the base
            // text.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ColorMode", ColorMode,
                "Resolution", Resolution,
                "OCRLanguage", OCRLanguage,
                "OrientaionCorrection", OrientaionCorrection,
                "SkewCorrection", SkewCorrection);
        }
    }
}
