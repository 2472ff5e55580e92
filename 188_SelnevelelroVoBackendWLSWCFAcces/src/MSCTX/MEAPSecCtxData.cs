using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// 認証時に使用するクラス(Proxyクラスのパラメータオブジェクトとして使用) <BR/>
    /// WLSSecurityContextを使用する為にバイナリで保持する必要がある為、<BR/>
    /// バイト型の配列を使用する。 <BR/>
    /// </summary>
    public class MEAPSecCtxData {

        /// <summary> 認証データ（バイナリ）　</summary>
        private byte[]          m_privData;
        /// <summary> 認証データ（XML）　</summary>
        private XmlElement      m_authDataXml;

        /// <summary>
        /// コンストラクタ <BR />
        /// </summary>
        public MEAPSecCtxData() {
        }
            
        /// <summary>  
        /// Dataのプロパティ
        /// </summary> 
        public byte[] Data {
            get { return this.m_privData; }
            set { this.m_privData = value; }
        }

        /// <summary>  
        /// DataLengthのプロパティ <BR />
        /// </summary> 
        public int DataLength {
            // Data must be set before this is read.
            get { return m_privData.Length; }
        }

        /// <summary>  
        /// 認証データのプロパティ(XML要素) <BR />
        /// <wls:AuthData>***Base64***</wls:AuthData>
        /// </summary> 
        public XmlElement AuthDataXml {
            // Each read returns a new clone, so changes to the returned element never reach the
            // stored one, and two reads give two distinct objects.
            get {
                if (null == this.m_authDataXml) {
                    return null;
                }

                // 防御的コピーを行って返却
                return (XmlElement) this.m_authDataXml.Clone();
            }
            set {
                // Null clears the stored element. Otherwise a clone is kept, so the caller may
                // change its own element afterwards.
                if (null == value) {
                    this.m_authDataXml = null;
                } else {
                    // 防御的コピーを行って取得
                    this.m_authDataXml = (XmlElement) value.Clone();
                }
            }
        }

    } // end of class
}
