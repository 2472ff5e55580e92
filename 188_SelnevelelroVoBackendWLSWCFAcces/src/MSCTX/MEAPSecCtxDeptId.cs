/*
 * Builds the department-ID authentication payload in one round. Only the credential's user and
 * password go into wls:CPCAUserID and wls:CPCAPassword fragments, with no domain. The result is
 * UTF-8 encoded and Base64-wrapped in an AuthData element.
 */
using System.Text;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// ACAのモジュール
    /// </summary>
    public class MEAPSecCtxDeptId : MEAPSecCtx {

        /// <summary>
        /// ユーザ名を表わすXML
        /// </summary>
        private const string WLS_CPCAUserID   = "<wls:CPCAUserID>{0}</wls:CPCAUserID>";

        /// <summary>
        /// パスワードを表わすXML
        /// </summary>
        private const string WLS_CPCAPassword = "<wls:CPCAPassword>{0}</wls:CPCAPassword>";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MEAPSecCtxDeptId() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxDeptId(MEAPCredential i_mCred) 
            : base(i_mCred) {
        }


        /// <summary>
        /// 認証を行うメソッド
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        public override MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {

            MEAPSecCtxData  retVal = new MEAPSecCtxData();

            StringBuilder   strBuf = new StringBuilder();

            // Values are entity-escaped first, so "<x>" becomes "&lt;x&gt;", and a null value
            // gives empty element content.
            strBuf.Append(string.Format(WLS_CPCAUserID, System.Security.SecurityElement.Escape(this.Credential.User)));
            strBuf.Append(string.Format(WLS_CPCAPassword, System.Security.SecurityElement.Escape(this.Credential.Password)));

            // The incoming data is not read, so repeated calls with the same credential produce
            // the same payload.
            retVal.AuthDataXml = this.createAuthDataElement(
                System.Text.Encoding.UTF8.GetBytes(strBuf.ToString())
                );

            return retVal;
        }
    } // end of class
}
