namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// BASIC2認証で必要なユーザ情報を保持するクラス<BR/>
    /// </summary>
    public class Basic2Credential : MEAPCredential {

        /// <summary>
        /// デフォルトコンストラクタ <BR/>
        /// </summary>
        private Basic2Credential() {
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public Basic2Credential(string i_user, string i_pwd, string i_domain) {
            // Only this constructor is public. MEAPSecCtxBasic2 puts all three values into its ID,
            // password and domain elements.
            this.User       = i_user;
            this.Password   = i_pwd;
            this.Domain     = i_domain;
        }
    }
}
