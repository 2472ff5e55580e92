namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// SDLenで必要なユーザ情報を保持するクラス<BR/>
    /// ドメインを設定する事が可能になった。<BR/>
    /// </summary>
    public class SDLCredential : MEAPCredential {
        
        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        private SDLCredential() {
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public SDLCredential(string i_user, string i_pwd, string i_domain) {
            // MEAPSecCtxSDL casts its credential to this type. Any other credential class used
            // with that module throws InvalidCastException.
            this.User       = i_user;
            this.Password   = i_pwd;
            this.Domain     = i_domain;
        }
    }
}
