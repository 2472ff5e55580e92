namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// BASIC認証で必要なユーザ情報を保持するクラス<BR/>
    /// </summary>
    public class BasicCredential : MEAPCredential {

        /// <summary>
        /// デフォルトコンストラクタ <BR/>
        /// </summary>
        private BasicCredential() {       
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public BasicCredential(string i_user, string i_pwd, string i_domain) {
            // The private default constructor forces all three values through here;
            // MEAPSecCtxBasic formats user, password and domain.
            this.User       = i_user;
            this.Password   = i_pwd;
            this.Domain     = i_domain;
        }
    }
}
