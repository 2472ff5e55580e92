namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// SDL2で必要なユーザ情報を保持するクラス<BR/>
    /// ドメインを設定する事が可能になった。<BR/>
    /// </summary>
    public class SDL2Credential : MEAPCredential {

        /// <summary>
        /// デフォルト<BR />
        /// アクセス制限
        /// </summary>
        private SDL2Credential() {       
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        public SDL2Credential(string i_user, string i_pwd) {
            // Domain stays null with this overload. MEAPSecCtxSDL2 reads only User and Password,
            // and it casts to this type.
            this.User       = i_user;
            this.Password   = i_pwd;
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public SDL2Credential(string i_user, string i_pwd, string i_domain) {
            this.User       = i_user;
            this.Password   = i_pwd;
            this.Domain     = i_domain;
        }
    }
}
