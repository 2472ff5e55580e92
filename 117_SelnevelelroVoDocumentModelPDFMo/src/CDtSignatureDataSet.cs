/*
 * Carries the inputs for placing one signature through plain properties: the area for a
 * non-signature logo, the certificate to use, a logo image path and a temporary stamp ID.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtSignatureDataSet
    {
        /// <summary>
        /// Starts as a zero-size rectangle at the origin, not Rect.Empty.
        /// </summary>
        private Rect _signatureArea = new Rect();
        /// <summary>
        /// Null until a certificate is assigned; the object only stores the reference.
        /// </summary>
        private X509Certificate2 _x509Certificate = null;
        /// <summary>
        /// Null until set; no check is made that the path exists.
        /// </summary>
        private string _szLogoImage;
        /// <summary>
        /// UInt32 is not CLS-compliant, hence the CLSCompliant(false) mark on its property.
        /// </summary>
        private UInt32 _temporaryStampID;

        #region ［field property methods］

        /// <summary>
        /// 非署名ロゴを登録する矩形を取得・設定します。
        /// </summary>
        /// <value>
        /// 非署名ロゴを登録する矩形
        /// </value>
        public Rect RectFieldArea
        {
            get
            {
                return _signatureArea;
            }

            set
            {
                _signatureArea = value;
            }
        }

        /// <summary>
        /// 使用する証明書ファイルを取得・設定します。
        /// </summary>
        /// <value>
        /// 使用する証明書ファイル
        /// </value>
        public X509Certificate2 X509Certificate
        {
            get
            {
                return _x509Certificate;
            }

            set
            {
                _x509Certificate = value;
            }
        }

        /// <summary>
        /// イメージファイルのパスを取得・設定します。
        /// </summary>
        /// <value>
        /// イメージファイルのパス
        /// </value>
        public string LogoImage
        {
            get
            {
                return _szLogoImage;
            }

            set
            {
                _szLogoImage = value;
            }
        }

        /// <summary>
        /// 一時スタンプIDを取得・設定します。
        /// </summary>
        /// <value>
        /// 一時スタンプID
        /// </value>
        [CLSCompliant(false)]
        public UInt32 TemporaryStampID
        {
            get
            {
                return _temporaryStampID;
            }

            set
            {
                _temporaryStampID = value;
            }
        }
        #endregion
    }
}
