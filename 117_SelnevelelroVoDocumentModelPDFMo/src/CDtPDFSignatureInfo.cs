/*
 * Stores the state and details of one digital signature: validity before and after verification,
 * whether it is visible, the descriptive signer texts, the signing date and the certificate. The
 * constructor gives every property an unknown, empty or false default, so no property is null
 * after construction. ToString formats part of this into one line.
 */
using System;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Selnevel.iW.Wrapper.CPDFL;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PDF Wrapperサービスがレンダリングするデジタル署名情報を扱うクラス
    /// </summary>
    public class CDtPDFSignatureInfo
    {
        #region Properties

        /// <summary>
        /// 署名データを検証前の状態を取得/設定する
        /// </summary>
        public SignatureValidState ValidBeforeVerify { get; set; }

        /// <summary>
        /// 署名データを検証後の状態を取得/設定する
        /// </summary>
        public SignatureValidState ValidVerified { get; set; }

        /// <summary>
        /// 署名データがビジブルであることを示す値を取得/設定する
        /// </summary>
        public bool IsSignatureVisible { get; set; }

        /// <summary>
        /// デジタル署名の方式(エンコード)を取得/設定する
        /// </summary>
        public string SignMethod { get; set; }

        /// <summary>
        /// 署名者を取得/設定する
        /// </summary>
        public string SignName { get; set; }

        /// <summary>
        /// 署名理由を取得/設定する
        /// </summary>
        public string SignReason { get; set; }

        /// <summary>
        /// 署名場所を取得/設定する
        /// </summary>
        public string SignLocation { get; set; }

        /// <summary>
        ///  署名者の問い合わせ先を取得/設定する
        /// </summary>
        public string SignContactInfo { get; set; }

        /// <summary>
        /// デジタル署名の日付を取得/設定する
        /// </summary>
        public DateTime SignatureDate { get; set; }

        /// <summary>
        /// デジタル署名の日付表示可否を取得/設定する
        /// </summary>
        public bool IsSignatureDateEnable { get; set; }

        /// <summary>
        /// 証明書の種類を取得/設定する
        /// </summary>
        public SignatureCertificateType CertificateType { get; set; }

        /// <summary>
        /// 証明書を取得/設定する
        /// </summary>
        public X509Certificate2 X509Certificate { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// 既定値で初期化されたインスタンスを初期化する
        /// </summary>
        public CDtPDFSignatureInfo()
        {
            this.ValidBeforeVerify = SignatureValidState.Valid_UNKNOWN;
            this.ValidVerified = SignatureValidState.Valid_UNKNOWN;
            this.IsSignatureVisible = false;
            this.SignMethod = string.Empty;
            this.SignName = string.Empty;
            this.SignReason = string.Empty;
            this.SignLocation = string.Empty;
            this.SignContactInfo = string.Empty;
            // new DateTime() is DateTime.MinValue, so an undated signature carries that value;
            // IsSignatureDateEnable is false by default.
            this.SignatureDate = new DateTime();
            this.IsSignatureDateEnable = false;
            this.CertificateType = SignatureCertificateType.Signature_CT_None;
            // The default certificate is an empty X509Certificate2 holding no certificate data, so
            // X509Certificate is non-null but carries no certificate until one is assigned.
            this.X509Certificate = new X509Certificate2();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        ///  本クラスの内容を文字列に出力する
        /// </summary>
        /// <returns>本クラスの内容</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // The format string has placeholders {0} to {10}, one for each argument below. The
            // label SignatureValidState receives ValidVerified, and PrevSignatureValidState
            // receives ValidBeforeVerify.
            buffer.Append("SignatureValidState : {0} ");
            buffer.Append("PrevSignatureValidState : {1} ");
            buffer.Append("IsSignatureVisible : {2} ");
            buffer.Append("SignMethod : {3} ");
            buffer.Append("SignName : {4} ");
            buffer.Append("SignReason : {5} ");
            buffer.Append("SignContactInfo : {6} ");
            buffer.Append("SignatureDate : {7} ");
            buffer.Append("IsSignatureDateEnable : {8} ");
            buffer.Append("CertificateType : {9} ");
            buffer.Append("X509Certificate : {10} ");
            // Placeholders {3} to {6}, {9} and {10} receive string.Empty, so the method, name,
            // reason, contact info, certificate type and certificate never appear in the text, and
            // SignLocation has no placeholder. Only the two states, the visibility flag, the date
            // and the date flag carry values.
            return string.Format(CultureInfo.CurrentCulture,
                   buffer.ToString(),
                   this.ValidVerified,
                   this.ValidBeforeVerify,
                   this.IsSignatureVisible,
                   string.Empty,
                   string.Empty,
                   string.Empty,
                   string.Empty,
                   this.SignatureDate,
                   this.IsSignatureDateEnable,
                  string.Empty,
                  string.Empty);
        }
        #endregion Methods
    }
}
