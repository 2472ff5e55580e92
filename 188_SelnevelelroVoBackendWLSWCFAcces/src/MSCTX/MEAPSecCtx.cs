using System;
using System.Xml;

using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {

    /// <summary>
    /// 認証の基底クラス <BR/>
    /// 各タイプ(NTLM、SDLなど)で継承して認証を行う
    /// 
    /// </summary>
    public class MEAPSecCtx {

        /// <summary>  認証に使用するユーザ情報  </summary>
        private MEAPCredential m_cred;

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        public MEAPSecCtx() {
            // Without a credential, a subclass Authenticate that reads Credential throws
            // NullReferenceException.
            this.m_cred   = null;
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtx(MEAPCredential i_mCred) {
            this.m_cred   = i_mCred;
        }

        /// <summary>
        /// NTLM用SSPIを初期化するメソッド <BR/>
        /// 認証を行う前にInitialize()メソッドで、SSPIの初期化を行う
        /// </summary>
        /// <returns>成功...true　失敗...false</returns>
        public virtual bool Initialize() {
            // 継承先で実装
            return false;
        }

        /// <summary>
        /// 認証情報を基に認証を行う <BR/>
        /// </summary>
        /// <param name="i_data">認証用データ</param>
        /// <returns>認証後データ</returns>
        public virtual MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {
            // 継承先で実装
            return null;
        }

        /// <summary>
        /// 継承先からも認証情報(債権)を参照できるプロパティ
        /// </summary>
        protected MEAPCredential Credential {
            get { return this.m_cred; }
            set { this.m_cred = value; }
        }

        /// <summary>
        /// SSPIを閉じるメソッド <BR/>
        /// 認証が失敗したら、Close()メソッドを呼び出してSSPIを閉じる
        /// </summary>
        /// <returns>成功...true　失敗...false</returns>
        public virtual bool Close() {
            // 継承先で実装
            return true;
        }

        /// <summary>
        /// バイト型の配列に対して、Base64変換
        /// 生成されたAuthDataのバイト配列から、Xml要素を生成
        /// </summary>
        /// <param name="i_data">認証データ（バイト配列）</param>
        /// <returns>XML要素</returns>
        protected XmlElement createAuthDataElement(byte[] i_data) {

            //<wls:AuthData>***Base64***</wls:AuthData>
            XmlDocument         doc         = new XmlDocument();
            // Each call builds its own document, which owns the returned element, with the wls
            // prefix in WLS_NS.
            XmlElement          retVal      = doc.CreateElement(
                WSTrustElementNames.WLS_PREFIX, 
                WSTrustElementNames.WS_TRUST_AUTH_DATA_PARENT_ELEMENT_KEY,
                WSTrustElementNames.WLS_NS);

            // An empty array gives empty text, and a null array makes Convert.ToBase64String throw
            // ArgumentNullException.
            retVal.InnerText = System.Convert.ToBase64String(i_data);

            return retVal;
        }

    } // end of class

}
