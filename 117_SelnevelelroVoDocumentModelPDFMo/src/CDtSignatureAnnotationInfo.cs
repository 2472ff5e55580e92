/*
 * Models a signature annotation on top of CDtAbstractAnnotationInfo. Its logo and signature
 * properties forward to two helper objects, a CDtPDFImageInfo and a CDtPDFSignatureInfo, which the
 * constructor creates. Each forwarding property reads and writes the helper's member directly and
 * keeps nothing of its own, so the helpers are where those values live. SignatureID is the only
 * value stored on this class itself. ToString joins the base text, both helpers and the ID into
 * one line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 署名アノテーションの情報
    /// </summary>
    public class CDtSignatureAnnotationInfo : CDtAbstractAnnotationInfo
    {
        /// <summary>画像クラスのインスタンス</summary>
        CDtPDFImageInfo m_imageInfo;

        /// <summary>署名クラスのインスタンス</summary>
        CDtPDFSignatureInfo m_signatureInfo;

        #region プロパティ
        #region CDtPDFImageInfo

        /// <summary>
        /// ロゴファイルパスのプロパティ
        /// </summary>
        public string LogoFilePath
        {
            get
            {
                // Forwards to the image helper, which holds both LogoFilePath and ReadOnly.
                return m_imageInfo.LogoFilePath;
            }
            set
            {
                m_imageInfo.LogoFilePath = value;
            }
        }

        /// <summary>
        /// 読み取り専用 有無のプロパティ
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return m_imageInfo.ReadOnly;
            }
            set
            {
                m_imageInfo.ReadOnly = value;
            }
        }
        #endregion CDtPDFImageInfo end

        #region CDtPDFSignatureInfo

        /// <summary>
        /// 署名操作前の有効性状態のプロパティ
        /// </summary>
        public SignatureValidState ValidBeforeVerify
        {
            get
            {
                // Reads from the signature helper. The constructor creates it and no other code
                // here assigns the field, so the getter always finds it.
                return m_signatureInfo.ValidBeforeVerify;
            }
            set
            {
                m_signatureInfo.ValidBeforeVerify = value;
            }
        }

        /// <summary>
        /// 署名操作後の有効性状態のプロパティ
        /// </summary>
        public SignatureValidState ValidVerified
        {
            get
            {
                return m_signatureInfo.ValidVerified;
            }
            set
            {
                m_signatureInfo.ValidVerified = value;
            }
        }

        /// <summary>
        /// 署名の表示有無のプロパティ
        /// </summary>
        public bool IsSignatureVisible
        {
            get
            {
                return m_signatureInfo.IsSignatureVisible;
            }
            set
            {
                m_signatureInfo.IsSignatureVisible = value;
            }
        }

        /// <summary>
        /// 署名メソッドのプロパティ
        /// </summary>
        public string SignMethod
        {
            get
            {
                return m_signatureInfo.SignMethod;
            }
            set
            {
                m_signatureInfo.SignMethod = value;
            }
        }
        /// <summary>
        /// 署名者名のプロパティ
        /// </summary>
        public string SignName
        {
            get
            {
                return m_signatureInfo.SignName;
            }
            set
            {
                m_signatureInfo.SignName = value;
            }
        }

        /// <summary>
        /// 署名理由のプロパティ
        /// </summary>
        public string SignReason
        {
            get
            {
                return m_signatureInfo.SignReason;
            }
            set
            {
                m_signatureInfo.SignReason = value;
            }
        }

        /// <summary>
        /// 署名者情報のプロパティ
        /// </summary>
        public string SignContactInfo
        {
            get
            {
                return m_signatureInfo.SignContactInfo;
            }
            set
            {
                m_signatureInfo.SignContactInfo = value;
            }
        }

        /// <summary>
        /// 署名日時のプロパティ
        /// </summary>
        public DateTime SignatureDate
        {
            get
            {
                return m_signatureInfo.SignatureDate;
            }
            set
            {
                // The date is passed through unchanged. The separate IsSignatureDateEnable flag
                // sits beside it in the same helper.
                m_signatureInfo.SignatureDate = value;
            }
        }

        /// <summary>
        /// 署名日時の表示有無のプロパティ
        /// </summary>
        public bool IsSignatureDateEnable
        {
            get
            {
                return m_signatureInfo.IsSignatureDateEnable;
            }
            set
            {
                m_signatureInfo.IsSignatureDateEnable = value;
            }
        }

        /// <summary>
        /// 証明書形式のプロパティ
        /// </summary>
        public SignatureCertificateType CertificateType
        {
            get
            {
                return m_signatureInfo.CertificateType;
            }
            set
            {
                m_signatureInfo.CertificateType = value;
            }
        }

        /// <summary>
        /// 署名で使われる証明書
        /// </summary>
        public X509Certificate2 X509Certificate
        {
            get
            {
                return m_signatureInfo.X509Certificate;
            }
            set
            {
                m_signatureInfo.X509Certificate = value;
            }
        }

        #endregion CDtPDFSignatureInfo end

        /// <summary>
        /// Document Toolsアプリケーション内で一意となるIDです。
        /// </summary>
        public Int32 SignatureID
        {
            // A plain stored value that callers set. Until they do, it is 0, the default for
            // Int32.
            get;
            set;
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// 指定した注釈種別でインスタンスを初期化します。
        /// </summary>
        /// <param name="i_appAnnotationType">注釈種別</param>
        public CDtSignatureAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // Both helpers must exist before any forwarding property is used, because every
            // accessor dereferences them. They are created here, and neither field is assigned
            // anywhere else.
            m_imageInfo = new CDtPDFImageInfo();
            m_signatureInfo = new CDtPDFSignatureInfo();
        }
        #endregion コンストラクタ

        #region 公開メソッド
        /// <summary>
        /// 文字列化テキストを取得します
        /// </summary>
        /// <returns>文字列化テキスト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The parts are built as a composite format string with the placeholders {0} to {3},
            // which the single string.Format call below fills.
            sb.Append("Base : {0} ");
            sb.Append("CDtPDFImageInfo : {1} ");
            sb.Append("CDtPDFSignatureInfo : {2} ");
            sb.Append("SignatureID : {3} ");

            // The arguments are base.ToString() from CDtAbstractAnnotationInfo, the two helpers
            // formatted through their ToString, and the ID.
            return string.Format(CultureInfo.CurrentCulture, sb.ToString(),
                                  base.ToString(), this.m_imageInfo, this.m_signatureInfo, this.SignatureID);
        }
        #endregion 公開メソッド
    }
}
