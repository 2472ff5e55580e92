namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// ACAで必要なユーザ情報を保持するクラス<BR/>
    /// </summary>
    public class DeptIdCredential : MEAPCredential {

        /// <summary>
        /// デフォルトコンストラクタ <BR/>
        /// </summary>
        private DeptIdCredential() {
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ</param>
        /// <param name="i_pwd">パスワード</param>
        public DeptIdCredential(string i_user, string i_pwd) {
            // Domain is left null; MEAPSecCtxDeptId sends only user and password.
            this.User       = i_user;
            this.Password   = i_pwd;
        }
    }
}
