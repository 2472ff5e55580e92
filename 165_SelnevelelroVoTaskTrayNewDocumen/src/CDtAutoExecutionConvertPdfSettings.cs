/*
 * Holds one folder's PDF conversion options for automatic execution and moves them to and from the
 * shared PDF settings object (CDtPdfSettingsData). SetPdfSettingsData fills all eleven properties
 * from such an object. GetPdfSettingsData builds a new one from a converter default and overlays
 * part of this object's values. CopyTo copies every property into another instance. ToString lists
 * every property by name for logging.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行対象フォルダに設定された自動実行のPDF変換設定クラス
    /// </summary>
    public class CDtAutoExecutionConvertPdfSettings
    {
        /// <summary>
        /// PDF/A変換バージョン
        /// </summary>
        public DtPdfAVersion PdfAVersion { get; set; }

        /// <summary>
        /// PDF圧縮設定
        /// </summary>
        public DtPdfCompressionSettings PdfCompressionSetting { get; set; }

        /// <summary>
        /// リニア化設定
        /// </summary>
        public bool IsLinearized { get; set; }

        /// <summary>
        /// フォント埋め込み解除設定
        /// </summary>
        public bool IsUnembeddedFont { get; set; }

        /// <summary>
        /// 画像PDF変換設定
        /// </summary>
        public bool IsConvertImagePdf { get; set; }

        /// <summary>
        /// テキスト認識設定
        /// </summary>
        public bool IsTextRecognize { get; set; }

        /// <summary>
        /// OCR言語
        /// </summary>
        public DtOCRLanguage OCRLanguage { get; set; }

        /// <summary>
        /// 画像カラーモード
        /// </summary>
        public DtImageColorMode ImageColorMode { get; set; }

        /// <summary>
        /// 解像度
        /// </summary>
        public DtTiffDpiSettingType ImageResolution { get; set; }

        /// <summary>
        /// 画像出力時の向き補正
        /// </summary>
        public bool IsOrientationCorrection { get; set; }

        /// <summary>
        /// 画像出力時の角度補正
        /// </summary>
        public bool IsSkewCorrection { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfAVersion">PDF/A変換バージョン</param>
        /// <param name="i_pdfCompressionSetting">PDF圧縮設定</param>
        /// <param name="i_isLinearized">リニア化設定</param>
        /// <param name="i_isUnembeddedFont">フォント埋め込み解除設定</param>
        /// <param name="i_isConvertImagedPdf">画像PDF変換設定</param>
        /// <param name="i_isTextRecognize">テキスト認識設定</param>
        /// <param name="i_OCRLanguage">OCR言語</param>
        /// <param name="i_imageColorMode">画像カラーモード</param>
        /// <param name="i_imageResolution">解像度</param>
        /// <param name="i_isOrientationCorrection">画像出力時の向き補正</param>
        /// <param name="i_isSkewCorrection">画像出力時の角度補正</param>
        public CDtAutoExecutionConvertPdfSettings(DtPdfAVersion i_pdfAVersion, DtPdfCompressionSettings i_pdfCompressionSetting,
                                              bool i_isLinearized, bool i_isUnembeddedFont, bool i_isConvertImagedPdf,
                                              bool i_isTextRecognize, DtOCRLanguage i_OCRLanguage, DtImageColorMode i_imageColorMode,
                                              DtTiffDpiSettingType i_imageResolution, bool i_isOrientationCorrection,
                                              bool i_isSkewCorrection)
        {
            // Each argument is stored as given, with no checks. The parameterless constructor
            // below leaves every property at its default value: 0 for the enums and false for the
            // flags.
            PdfAVersion = i_pdfAVersion;
            PdfCompressionSetting = i_pdfCompressionSetting;
            IsLinearized = i_isLinearized;
            IsUnembeddedFont = i_isUnembeddedFont;
            IsConvertImagePdf = i_isConvertImagedPdf;
            IsTextRecognize = i_isTextRecognize;
            OCRLanguage = i_OCRLanguage;
            ImageColorMode = i_imageColorMode;
            ImageResolution = i_imageResolution;
            IsOrientationCorrection = i_isOrientationCorrection;
            IsSkewCorrection = i_isSkewCorrection;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAutoExecutionConvertPdfSettings()
        {
        }

        /// <summary>
        /// PDF設定情報を初期化して返す
        /// </summary>
        /// <returns>PDF設定情報</returns>
        public CDtPdfSettingsData GetPdfSettingsData()
        {
            // The base object comes from the XML utility, called with no XML input and the
            // MaskImagedPdf TIFF setting type. Anything not overwritten below keeps whatever that
            // call produced.
            CDtPdfSettingsData  pdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.MaskImagedPdf) as CDtPdfSettingsData;

            // Both flags are set to true here no matter what this object's IsConvertImagePdf and
            // IsTextRecognize hold.
            pdfSettingsData.IsConvertImagedPdf = true;
            pdfSettingsData.IsTextRecognize = true;
            // Only the fields from here down are taken from this object. PdfAVersion and
            // PdfCompressionSetting are never written into the result, so they keep the
            // converter's values.
            pdfSettingsData.IsLinearized = IsLinearized;
            pdfSettingsData.IsUnembeddedFont = IsUnembeddedFont;
            pdfSettingsData.SelectedOCRLanguage = OCRLanguage;
            // Colour mode and resolution are stored on the nested ImagedPdfSetting object, not on
            // the top-level settings.
            pdfSettingsData.ImagedPdfSetting.SelectedColorSetting = ImageColorMode;
            pdfSettingsData.ImagedPdfSetting.SelectedResolutionSetting = ImageResolution;
            pdfSettingsData.IsOrientationCorrection = IsOrientationCorrection;
            pdfSettingsData.IsSkewCorrection = IsSkewCorrection;

            return pdfSettingsData;
        }

        /// <summary>
        /// PDF変換設定を引数の変数に設定する
        /// </summary>
        /// <param name="io_convertPdfSettings">PDF変換設定</param>
        public void CopyTo(CDtAutoExecutionConvertPdfSettings io_convertPdfSettings)
        {
            // A null target is ignored without error. Otherwise all eleven properties are copied
            // by plain assignment, overwriting every value the target held.
            if (io_convertPdfSettings != null)
            {
                io_convertPdfSettings.PdfAVersion = this.PdfAVersion;
                io_convertPdfSettings.PdfCompressionSetting = this.PdfCompressionSetting;
                io_convertPdfSettings.IsLinearized = this.IsLinearized;
                io_convertPdfSettings.IsUnembeddedFont = this.IsUnembeddedFont;
                io_convertPdfSettings.IsConvertImagePdf = this.IsConvertImagePdf;
                io_convertPdfSettings.IsTextRecognize = this.IsTextRecognize;
                io_convertPdfSettings.OCRLanguage = this.OCRLanguage;
                io_convertPdfSettings.ImageColorMode = this.ImageColorMode;
                io_convertPdfSettings.ImageResolution = this.ImageResolution;
                io_convertPdfSettings.IsOrientationCorrection = this.IsOrientationCorrection;
                io_convertPdfSettings.IsSkewCorrection = this.IsSkewCorrection;
            }
        }

        /// <summary>
        /// PDF設定情報を元にPDF変換設定を設定する
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF設定情報</param>
        public void SetPdfSettingsData(CDtPdfSettingsData i_pdfSettingsData)
        {
            // A null source leaves this object unchanged. Unlike GetPdfSettingsData, this reads
            // all eleven values, including PDF/A version, compression and the two image/OCR flags.
            // So calling Set and then Get does not hand those flags back unchanged.
            if (i_pdfSettingsData != null)
            {
                PdfAVersion = i_pdfSettingsData.ConvertPdfAVersion;
                PdfCompressionSetting = i_pdfSettingsData.SelectedCompressionSettings;
                IsLinearized = i_pdfSettingsData.IsLinearized;
                IsUnembeddedFont = i_pdfSettingsData.IsUnembeddedFont;
                IsConvertImagePdf = i_pdfSettingsData.IsConvertImagedPdf;
                IsTextRecognize = i_pdfSettingsData.IsTextRecognize;
                OCRLanguage = i_pdfSettingsData.SelectedOCRLanguage;
                // These two values are read from the nested ImagedPdfSetting, mirroring where
                // GetPdfSettingsData writes them.
                ImageColorMode = i_pdfSettingsData.ImagedPdfSetting.SelectedColorSetting;
                ImageResolution = i_pdfSettingsData.ImagedPdfSetting.SelectedResolutionSetting;
                IsOrientationCorrection = i_pdfSettingsData.IsOrientationCorrection;
                IsSkewCorrection = i_pdfSettingsData.IsSkewCorrection;
            }
        }

        /// <summary>
        /// 文字列形態に変換して返します。
        /// </summary>
        /// <returns>自身のインスタンスの文字列形態。</returns>
        public override string ToString()
        {
            // The output pairs each property name with its value, formatted with the current
            // culture. It is preceded by base.ToString(), which for this class is the object's
            // type name.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "PdfAVersion", this.PdfAVersion,
                "PdfCompressionSetting", this.PdfCompressionSetting,
                "IsLinearized", this.IsLinearized,
                "IsUnembeddedFont", this.IsUnembeddedFont,
                "IsConvertImagePdf", this.IsConvertImagePdf,
                "IsTextRecognize", this.IsTextRecognize,
                "OCRLanguage", this.OCRLanguage,
                "ImageColorMode", this.ImageColorMode,
                "ImageResolution", this.ImageResolution,
                "IsOrientationCorrection", this.IsOrientationCorrection,
                "IsSkewCorrection", this.IsSkewCorrection);
        }
    }
}
