/*
 * Holds a device's output and security settings as plain strings, plus the string constants used
 * to compare them. The only logic is EnableOoxmlWord, which combines the OOXML and OCR settings.
 */
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 機器設定情報を保持するプロパティークラス
    /// </summary>
    public class CDtSBSettingDeviceSettingData
    {
        /// <summary>
        /// 有効/Enabled用定数
        /// </summary>
        public const string ON          = "on";
        /// <summary>
        /// 無効/Disabled用定数
        /// </summary>
        public const string OFF         = "off";
        /// <summary>
        /// 真/Enabled用定数
        /// </summary>
        public const string TRUE        = "true";
        /// <summary>
        /// 偽/Disabled用定数
        /// </summary>
        public const string FALSE       = "false";

        /// <summary>
        /// Every setting starts as null, meaning it is not set. The values are compared as text
        /// against the constants above, not parsed.
        /// </summary>
        private string m_pdf_a = null;
        private string m_lenearized = null;
        private string m_xps = null;
        private string m_ooxml = null;
        private string m_cipher = null;
        private string m_compression = null;
        private string m_signature = null;
        private string m_logon = null;
        private string m_deviceSignature = null;
        private string m_forceSignature = null;
        private string m_local = null;
        private string m_readerExtensions = null;
        private string m_ocr = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSBSettingDeviceSettingData()
        {
        }

        /// <summary>
        /// PDF/Aプロパティー
        /// </summary>
        public string Pdf_a
        {
            get { return m_pdf_a; }
            set { m_pdf_a = value; }
        }

        /// <summary>
        /// Linearizedプロパティー
        /// </summary>
        public string Lenearized
        {
            get { return m_lenearized; }
            set { m_lenearized = value; }
        }

        /// <summary>
        /// XPSプロパティー
        /// </summary>
        public string Xps
        {
            get { return m_xps; }
            set { m_xps = value; }
        }

        /// <summary>
        /// OOXMLプロパティー
        /// </summary>
        public string Ooxml
        {
            get { return m_ooxml; }
            set { m_ooxml = value; }
        }

        /// <summary>
        /// 暗号化プロパティー
        /// </summary>
        public string Cipher
        {
            get { return m_cipher; }
            set { m_cipher = value; }
        }

        /// <summary>
        /// 圧縮プロパティー
        /// </summary>
        public string Compression
        {
            get { return m_compression; }
            set { m_compression = value; }
        }

        /// <summary>
        /// 添付属性プロパティー
        /// </summary>
        public string Signature
        {
            get { return m_signature; }
            set { m_signature = value; }
        }

        /// <summary>
        /// ログオンプロパティー
        /// </summary>
        public string Logon
        {
            get { return m_logon; }
            set { m_logon = value; }
        }

        /// <summary>
        /// 署名プロパティー
        /// </summary>
        public string DeviceSignature
        {
            get { return m_deviceSignature; }
            set { m_deviceSignature = value; }
        }

        /// <summary>
        /// 強制署名プロパティー
        /// </summary>
        public string ForceSignature
        {
            get { return m_forceSignature; }
            set { m_forceSignature = value; }
        }

        /// <summary>
        /// 添付PDF(LocalCopy)プロパティー
        /// </summary>
        public string Local
        {
            get { return m_local; }
            set { m_local = value; }
        }

        /// <summary>
        /// Reader Extensionsプロパティー
        /// </summary>
        public string ReaderExtensions
        {
            get { return m_readerExtensions; }
            set { m_readerExtensions = value; }
        }

        /// <summary>
        /// OCRプロパティー
        /// </summary>
        public string Ocr
        {
            get { return m_ocr; }
            set { m_ocr = value; }
        }

        /// <summary>
        /// OOXMLのWord選択の可否プロパティー
        /// </summary>
        public bool EnableOoxmlWord
        {
            // True only when both Ooxml and Ocr equal "true" exactly. The comparison is ordinal
            // string equality, so "True", "on" or null give false. For example, Ooxml "true" with
            // Ocr "false" disables the Word choice.
            get { return (Ooxml == TRUE && Ocr == TRUE); }
        }

    }
}
