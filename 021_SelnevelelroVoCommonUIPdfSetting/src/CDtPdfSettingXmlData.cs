/*
 * Plain settings holder for the PDF output options, with a public parameterless constructor and a
 * public get/set pair for every value. Integer fields carry nonzero starting values, so a new
 * instance already holds a full set of defaults. The constructor copies text-recognition defaults
 * from the shared searchable-PDF and OCR settings singletons, but only when searchable PDF is
 * enabled. Properties do no validation, range checks or change notification; callers must supply
 * values their consumers understand.
 */
using System.Xml.Serialization;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.CommonUI.SettingDialog;
namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    /// <summary>
    /// xmlに保存する値
    /// </summary>
    public class CDtPdfSettingXmlData
    {
        #region private変数
        /// <summary>
        /// Starting values apply to a new instance and to any property that a loader, such as an
        /// XML reader, does not overwrite.
        /// </summary>
        private int m_selectedCompressionSettings = 2;
        private bool m_requirePassword;
        private bool m_requireOpenDocumentPassword;
        private bool m_requireEditDocumentPassword;
        /// <summary>
        /// Defaults to 2, stored as a plain int rather than DtPdfEncryptionLevel, so any integer is
        /// accepted.
        /// </summary>
        private int m_selectedCompatibility = 2;
        /// <summary>
        /// The three permission settings each start at 1.
        /// </summary>
        private int m_selectedPrintingAllowed = 1;
        private int m_selectedChangeAllowed = 1;
        private int m_selectedCopyContents = 1;
        private bool m_isConvertImagedPdf;
        /// <summary>
        /// Imaging and TIFF output share the same starting values: color 3, compression 3 and
        /// resolution 200.
        /// </summary>
        private int m_imagedSelectedColor = 3;
        private int m_imagedSelectedCompression = 3;
        private int m_imagedSelectedResolution = 200;
        private int m_tiffConvertType = 1;
        private int m_tiffSelectedColor = 3;
        private int m_tiffSelectedCompression = 3;
        private int m_tiffSelectedResolution = 200;
        /// <summary>
        /// The only bool field that starts true; every other flag starts false.
        /// </summary>
        private bool m_tiffDrawAnnotation = true;
        private bool m_isLinearized;
        private bool m_isUnembeddedFont;
        private bool m_isTextRecognize;
        /// <summary>
        /// Holds the enum's default value unless the constructor copies the OCR default.
        /// </summary>
        private DtOCRLanguage m_selectedOCRLanguage;
        private bool m_isOrientationCorrection;
        private bool m_isSkewCorrection;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPdfSettingXmlData()
        {
            // When searchable PDF is disabled, the OCR fields keep their field defaults: false and
            // the enum's default.
            if (CDtSearchablePdfData.Instance.IsEnabled)
            {
                // Recognition and orientation come from CDtSearchablePdfData, but the language
                // comes from CDtOCRSettingsData. IsSkewCorrection is not copied and stays false.
                IsTextRecognize = CDtSearchablePdfData.Instance.IsTextRecognize;
                SelectedOCRLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
                // A reader that builds the object through this constructor runs these copies
                // first, so stored values replace them only for the properties it actually sets.
                IsOrientationCorrection = CDtSearchablePdfData.Instance.IsOrientationCorrection;
            }
        }

        #endregion
        #region パブリック変数
        /// <summary>
        /// ファイル圧縮しない(2) / 提案1(1) / 提案2(0)
        /// </summary>
        public int SelectedCompressionSettings
        {
            get
            {
                return m_selectedCompressionSettings;
            }
            // No range check; an out-of-range value is stored as given.
            set
            {
                m_selectedCompressionSettings = value;
            }
        }

        /// <summary>
        /// パスワード利用するか否か
        /// </summary>
        public bool RequirePassword
        {
            get { return m_requirePassword; }
            set { m_requirePassword = value; }
        }
        /// <summary>
        /// 許可する操作のパスワード利用するか否か
        /// </summary>
        public bool RequireEditDocumentPassword
        {
            get { return m_requireEditDocumentPassword; }
            set { m_requireEditDocumentPassword = value; }
        }
        /// <summary>
        /// ドキュメントを開くためのパスワード利用するか否か
        /// </summary>
        public bool RequireOpenDocumentPassword
        {
            get { return m_requireOpenDocumentPassword; }
            set { m_requireOpenDocumentPassword = value; }
        }

        /// <summary>
        /// PDFのファイル形式
        /// </summary>
        public int SelectedCompatibility
        {
            get
            {
                return m_selectedCompatibility;
            }
            set
            {
                m_selectedCompatibility = value;
            }
        }
        /// <summary>
        /// 印刷の許可
        /// </summary>
        public int SelectedPrintingAllowed
        {
            get
            {
                return m_selectedPrintingAllowed;
            }
            set
            {
                m_selectedPrintingAllowed = value;
            }
        }
        /// <summary>
        /// 文書の変更の許可
        /// </summary>
        public int SelectedChangeAllowed
        {
            get
            {
                return m_selectedChangeAllowed;
            }
            set
            {
                m_selectedChangeAllowed = value;
            }
        }
        /// <summary>
        /// 内容のコピー
        /// </summary>
        public int SelectedCopyContents
        {
            get
            {
                return m_selectedCopyContents;
            }
            set
            {
                m_selectedCopyContents = value;
            }
        }

        /// <summary>
        /// 画像化するか否か
        /// </summary>
        public bool IsConvertImagedPdf
        {
            get
            {
                return m_isConvertImagedPdf;
            }
            set
            {
                m_isConvertImagedPdf = value;
            }
        }
        /// <summary>
        /// 画像化: オブジェクト背景色
        /// </summary>
        public int ImagedSelectedColor
        {
            get
            {
                return m_imagedSelectedColor;
            }
            set
            {
                m_imagedSelectedColor = value;
            }
        }

        /// <summary>
        /// 画像化: 画像品質
        /// </summary>
        public int ImagedSelectedCompression
        {
            get
            {
                return m_imagedSelectedCompression;
            }
            set
            {
                m_imagedSelectedCompression = value;
            }
        }

        /// <summary>
        /// 画像化: 画像解像度
        /// </summary>
        public int ImagedSelectedResolution
        {
            get
            {
                return m_imagedSelectedResolution;
            }
            set
            {
                m_imagedSelectedResolution = value;
            }
        }

        /// <summary>
        /// 変換tif方式
        /// </summary>
        public int TiffConvertType
        {
            get
            {
                return m_tiffConvertType;
            }
            set
            {
                m_tiffConvertType = value;
            }
        }

        /// <summary>
        /// TIFF ファイル: オブジェクト背景色
        /// </summary>
        public int TiffSelectedColor
        {
            get
            {
                return m_tiffSelectedColor;
            }
            set
            {
                m_tiffSelectedColor = value;
            }
        }

        /// <summary>
        /// TIFF ファイル: 画像品質
        /// </summary>
        public int TiffSelectedCompression
        {
            get
            {
                return m_tiffSelectedCompression;
            }
            set
            {
                m_tiffSelectedCompression = value;
            }
        }

        /// <summary>
        /// TIFF ファイル: 画像解像度
        /// </summary>
        public int TiffSelectedResolution
        {
            get
            {
                return m_tiffSelectedResolution;
            }
            set
            {
                m_tiffSelectedResolution = value;
            }
        }

        /// <summary>
        /// TIFF ファイル: 領域指定を描画する
        /// </summary>
        public bool TiffDrawAnnotation
        {
            // Read and written directly; there is no link to TiffConvertType or the other TIFF
            // values.
            get
            {
                return m_tiffDrawAnnotation;
            }
            set
            {

                m_tiffDrawAnnotation = value;
            }
        }

        /// <summary>
        /// 高速 Web 表示用に最適化するかどうか
        /// </summary>
        public bool IsLinearized
        {
            get { return m_isLinearized; }
            set { m_isLinearized = value; }
        }

        /// <summary>
        /// 埋め込まれていないフォントを置換するかどうか
        /// </summary>
        public bool IsUnembeddedFont
        {
            get { return m_isUnembeddedFont; }
            set { m_isUnembeddedFont = value; }
        }

        /// <summary>
        /// 文字認識を行う
        /// </summary>
        public bool IsTextRecognize
        {
            get { return m_isTextRecognize; }
            set { m_isTextRecognize = value; }
        }

        /// <summary>
        /// OCR言語
        /// </summary>
        public DtOCRLanguage SelectedOCRLanguage
        {
            get { return m_selectedOCRLanguage; }
            set { m_selectedOCRLanguage = value; }
        }

        /// <summary>
        /// 文字の向きを補正する
        /// </summary>
        public bool IsOrientationCorrection
        {
            get { return m_isOrientationCorrection; }
            set { m_isOrientationCorrection = value; }
        }

        /// <summary>
        /// 文書の傾きを補正する
        /// </summary>
        public bool IsSkewCorrection
        {
            get { return m_isSkewCorrection; }
            set { m_isSkewCorrection = value; }
        }
        #endregion

        #region PDF/Aプロパティ

        /// <summary>
        /// 変換PDFバージョン
        /// </summary>
        private DtPdfAVersion m_convertPdfAVersion;

        /// <summary>
        /// PDF/A target version. It starts as the enum's default value, and the constructor never
        /// sets it.
        /// </summary>
        public DtPdfAVersion ConvertPdfAVersion
        {
            get
            {
                return m_convertPdfAVersion;
            }
            // Accepts any DtPdfAVersion value without checking it against the compatibility or
            // password settings.
            set
            {
                m_convertPdfAVersion = value;
            }

        }
        #endregion
    }
}
