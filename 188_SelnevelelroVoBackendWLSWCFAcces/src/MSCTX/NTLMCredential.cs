using Selnevel.elroVo.Backend.WLS.SSPIInterface;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// NTLMで必要なユーザ情報を保持するクラス<BR/>
    /// </summary>
    public class NTLMCredential : MEAPCredential {

        /// <summary>
        /// コンストラクタ <BR/>
        /// アクセス制限
        /// </summary>
        private NTLMCredential() {
        }

        /// <summary>
        /// コンストラクタ <BR/>
        /// </summary>
        /// <param name="i_user">ユーザ名</param>
        /// <param name="i_pwd">パスワード</param>
        /// <param name="i_domain">ドメイン</param>
        public NTLMCredential(string i_user, string i_pwd, string i_domain) {
            // The parameterless constructor is private, so this is the only way to build one;
            // user, password and domain are always set together, possibly to null.
            this.User       = i_user;
            this.Password   = i_pwd;
            this.Domain     = i_domain;
        }

        /// <summary>
        /// SSPIラッパーのオブジェクトを構築する
        /// </summary>
        /// <param name="i_sspiType">SSPIタイプ</param>
        /// <returns>SSPIラッパーのオブジェクト</returns>
        public override SSPIClientWrapper GetSSPIClientWrapper(int i_sspiType) {
            // i_sspiType is ignored. Every call builds a new wrapper from the current user,
            // password and domain.
            return new SSPIClientWrapper(this.User, this.Password, this.Domain);
        }
    }

}
