using System;
using Selnevel.elroVo.Backend.WLS.SSPIInterface;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {

    /// <summary>
    /// 認証で使用するユーザ情報を保持するクラス<BR/>
    /// 継承先でサポートタイプごとにクラスを定義 
    /// </summary>
    public class MEAPCredential {

        /// <summary> MD5 </summary>
        private const int MD5   = 1;
        /// <summary> SHA1 </summary>
        private const int SHA1  = 2;

        /// <summary>  ユーザ名  </summary>
        private string      m_user;
        /// <summary>  パスワード  </summary>
        private string      m_pwd;
        /// <summary>  ドメイン名  </summary>
        private string      m_domain;        

        /// <summary> 
        /// コンストラクタ <BR/>
        /// </summary>
        public MEAPCredential() {
            // Fields stay null until a subclass constructor sets them. The property setters are
            // protected, so only subclasses can assign them.
            this.m_user     = null;
            this.m_pwd      = null;
            this.m_domain   = null;
        }

        /// <summary>
        /// SSPIラッパーのオブジェクトを構築する
        /// </summary>
        /// <param name="i_sspiType">SSPIタイプ</param>
        /// <returns>SSPIラッパーのオブジェクト</returns>
        public virtual SSPIClientWrapper GetSSPIClientWrapper(int i_sspiType) {
            // The base supplies no SSPI wrapper. MEAPSecCtxNTLM.Initialize treats this null as
            // failure.
            return null;
        }

        /// <summary>
        /// Passwordのハッシュを取得する。
        /// </summary>
        /// <param name="i_type">ハッシュタイプ</param>
        /// <returns>ハッシュのバイト配列</returns>
        public byte[] GetPasswordHash(int i_type) {
            byte[]      retVal          = null ;
            // ユーザ必須をチェックする
            if (this.m_user != null) {
                // i_type must be MD5 (1) or SHA1 (2); any other value throws. With no user set,
                // nothing is hashed and null is returned.
                switch (i_type) {
                    case MD5:
                        // The password is hashed as UTF-16 little-endian bytes (see SecUtils), not
                        // ISO-8859-1 as in SecurityProvider, so the two digests differ.
                        retVal = SecUtils.GenerateMD5(this.m_pwd);
                        break;
                    case SHA1:
                        retVal = SecUtils.GenerateSHA1(this.m_pwd);
                        break;
                    default:
                        throw new System.Exception("Illegal HashType.");
                }
            }

            return (retVal);
        }

        /// <summary>  
        /// Userのプロパティ 
        /// </summary> 
        public string User {
            get { return this.m_user; }
            protected set { this.m_user = value; }
        }

        /// <summary>  
        /// Passwordのプロパティ 
        /// </summary> 
        public string Password {
            get { return this.m_pwd; }
            protected set { this.m_pwd = value; }
        }

        /// <summary>  
        /// Domainのプロパティ 
        /// </summary> 
        public string Domain {
            get { return this.m_domain; }
            protected set { this.m_domain = value; }
        }


    } // end of class

}
