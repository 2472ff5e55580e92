using System;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Settings for one signature field and its non-signature logo. The constructor sets nothing,
    /// so strings stay null, numbers zero and flags false until assigned.
    /// </summary>
    public class CDtSignatureData
    {
        private int _ipageNumber;

        #region [public method]
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtSignatureData()
        {
        }

        #region [public property]

        /** Page number where signature field is to be placed */
        public int PageNumber
        {
            get
            {
                return _ipageNumber;
            }
            set 
            {
                // No range check is made; any int is stored.
                _ipageNumber = value;
            }
        }

        public int SignatureID { get; set; }

        /// <summary>
        /// The default Rect has zero size at the origin, so left equals right equals 0.0, which the
        /// note below reads as an invisible signature.
        /// </summary>
        private Rect _rectField;
        /** Rectangle where signature field is to be placed.If left = right = 0.0, invisible signature */
        public Rect RectField
        {
            get
            {
                return _rectField;
            }
            set
            {
                _rectField = value;
            }
        }

        private double _rotate;
        /** rotation angle of the widget annotation. */
        public double Rotate
        {
            get
            {
                return _rotate;
            }
            set
            {
                _rotate = value;
            }
        }

        private bool _bReadOnly;
        /** Is field to be read only or editable */
        public bool IsReadOnly
        {
            get
            {
                return _bReadOnly;
            }
            set
            {
                _bReadOnly = value;
            }
        }

        /// <summary>
        /// Holds a SignatureValidState value. ValidState below uses the same type.
        /// </summary>
        private SignatureValidState _bvalidVerify;
        /** set to true if signature can be verified. */
        public SignatureValidState Verify
        {
            get
            {
                return _bvalidVerify;
            }
            set
            {
                _bvalidVerify = value;
            }
        }
        private SignatureValidState _bvalid;
        /** set to true if valid PDF layout. */
        public SignatureValidState ValidState
        {
            get
            {
                return _bvalid;
            }
            set
            {
                _bvalid = value;
            }
        }

        private bool _bvisible;
        /** set to true if signature is visible. */
        public bool Visible
        {
            get
            {
                return _bvisible;
            }
            set
            {
                _bvisible = value;
            }
        }

        private string _signMethod;
        /** Signing method to be set in the signature dictionary, For PDF1.6 it may be Adbe.pkcs7.detached or ETSI.CAdES.detached	 */
        public string SignMethod
        {
            get
            {
                return _signMethod;
            }
            set
            {
                _signMethod = value;
            }
        }

        private string _signName;
        /** Name of the person signing the document, set as /Name */
        public string SignName
        {
            get
            {
                return _signName;
            }
            set
            {
                _signName = value;
            }
        }

        private string _signReason;
        /** Reason for signing the document */
        public string SignReason
        {
            get
            {
                return _signReason;
            }
            set
            {
                _signReason = value;
            }
        }

        private string _signLocation;
        /** Physical location where document is being signed */
        public string SignLocation
        {
            get
            {
                return _signLocation;
            }
            set
            {
                _signLocation = value;
            }
        }

        private string _signCntactInfo;
        /** Contact information( may be name) of the person, who signs the document */
        public string SignContactInfo
        {
            get
            {
                return _signCntactInfo;
            }
            set
            {
                _signCntactInfo = value;
            }
        }

        /// <summary>
        /// Keeps default(DateTime) until set. IsSignatureDateEnable is stored separately and does
        /// not change this value.
        /// </summary>
        private DateTime _dateTime;
        /** DateTime of signing, to be set in the signature dictionary */
        public DateTime SignatureDate
        {
            get
            {
                return _dateTime;
            }
            set
            {
                _dateTime = value;
            }
        }

        private bool _dateTimeEnable;
        /** whether the signing DateTime is enabled. */
        public bool IsSignatureDateEnable
        {
            get
            {
                return _dateTimeEnable;
            }
            set
            {
                _dateTimeEnable = value;
            }
        }

        private SignatureCertificateType _certificateType;
        /** Certificate type */
        public SignatureCertificateType CertificateType
        {
            get
            {
                return _certificateType;
            }
            set
            {
                _certificateType = value;
            }
        }

        private string _logoFilePath;
        /** Logo image file path */
        public string LogoFilePath
        {
            get
            {
                return _logoFilePath;
            }
            set
            {
                _logoFilePath = value;
            }
        }

        /// <summary>
        /// Set independently of X509Certificate2Collection. Assigning one leaves the other as it
        /// is.
        /// </summary>
        private X509Certificate2 _x509Certificate;
        /** X509 Certificate */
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
        /// No setter is provided. Only SetPKCS7Data fills this, and it stays null before that call
        /// or when the file is empty.
        /// </summary>
        private X509Certificate2Collection _x509CertificateCollection;
        /** X509 Certificate collection */
        public X509Certificate2Collection X509Certificate2Collection
        {
            get
            {
                return _x509CertificateCollection;
            }
        }

        /// <summary>
        /// The NoSignLogo members hold the logo's name text, date text, culture, font, size, colour
        /// and opacity. The colour is kept as a string, and its format is not checked here.
        /// </summary>
        private string _noSignLogoNameString;
        /** SignatureData non-signature logo Name */
        public string NoSignLogoNameString
        {
            get
            {
                return _noSignLogoNameString;
            }
            set
            {
                _noSignLogoNameString = value;
            }
        }

        /// <summary>日付文字列非署名ロゴ。</summary>
        private string _noSignLogoDateString;

        /// <summary>
        /// 日付文字列非署名ロゴを取得・設定します。
        /// </summary>
        /// <value>日付文字列非署名ロゴ</value>
        public string NoSignLogoDateString
        {
            get
            {
                return _noSignLogoDateString;
            }
            set
            {
                _noSignLogoDateString = value;
            }
        }

        private string _noSignLogoCulture;
        /** Signature image Culture. */
        public string NoSignLogoCulture
        {
            get
            {
                return _noSignLogoCulture;
            }
            set
            {
                _noSignLogoCulture = value;
            }
        }

        private string _noSignLogoFontName;
        /** SignatureData Font Name */
        public string NoSignLogoFontName
        {
            get
            {
                return _noSignLogoFontName;
            }
            set
            {
                _noSignLogoFontName = value;
            }
        }

        private double _noSignLogoTextSize;
        /** Font size of Signture Image Text */
        public double NoSignLogoTextSize
        {
            get
            {
                return _noSignLogoTextSize;
            }
            set
            {
                _noSignLogoTextSize = value;
            }
        }

        private string _noSignLogoColor;
        /** non-signature logo color */
        public string NoSignLogoColor
        {
            get
            {
                return _noSignLogoColor;
            }
            set
            {
                _noSignLogoColor = value;
            }
        }

        /// <summary>
        /// No range check is made; any double is stored.
        /// </summary>
        private double _noSignLogoOpacity;
        /** non-signature logo opacity */
        public double NoSignLogoOpacity
        {
            get
            {
                return _noSignLogoOpacity;
            }
            set
            {
                _noSignLogoOpacity = value;
            }
        }
        #endregion
        #endregion

        #region [internal method]

        /// <summary>
        /// Set PKCS7 Certificate content
        /// </summary>
        /// <param name="szFilename">
        /// 証明書ファイルを利用して初期化します。
        /// 
        /// 引数です証明書ファイル
        /// </param>
        public void SetPKCS7Data(String szFilename)
        {
            // Cleared first, so an empty file or a failed open leaves null rather than the
            // previous collection.
            _x509CertificateCollection = null;

            // FileMode.Open throws if the file does not exist. The using block closes the stream
            // on every path.
            using (FileStream fs = new FileStream(szFilename, FileMode.Open))
            {
                if (fs.Length != 0)
                {
                    byte[] data = new byte[fs.Length];
                    // Convert.ToInt32 throws OverflowException for files longer than
                    // Int32.MaxValue bytes.
                    fs.Read(data, 0, Convert.ToInt32(fs.Length));
                    // Reads the file's certificates, whether it holds a PKCS7 message or a single
                    // certificate, into a new collection held by this object.
                    _x509CertificateCollection = new X509Certificate2Collection();
                    _x509CertificateCollection.Import(data);
                }
            }
        }

        #endregion
    }
}
