/*
 * Builds the single-round BASIC authentication payload. The credential's user, password and domain
 * go into wls:ID, wls:PASSWORD and wls:Domain fragments, which are UTF-8 encoded and
 * Base64-wrapped in an AuthData element by the base class. The incoming data is ignored, so every
 * call yields the same payload for the same credential.
 */
using System.Text;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// BASIC認証のモジュールクラス
    /// </summary>
    public class MEAPSecCtxBasic : MEAPSecCtx {

        /// <summary> ユーザ名を表わすXML </summary>
        private const string WLS_ID         = "<wls:ID>{0}</wls:ID>";
        /// <summary> パスワードを表わすXML </summary>
        private const string WLS_PASSWORD   = "<wls:PASSWORD>{0}</wls:PASSWORD>";
        /// <summary> ドメイン名を表わすXML </summary>
        private const string WLS_DOMAIN     = "<wls:Domain>{0}</wls:Domain>";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MEAPSecCtxBasic() {
            
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxBasic(MEAPCredential i_mCred) 
            : base(i_mCred) {          
            
        }


        /// <summary>
        /// 認証を行うメソッド
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        public override MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {

            MEAPSecCtxData  retVal      = new MEAPSecCtxData();

            StringBuilder   strBuf      = new StringBuilder();
            // Escape turns markup characters into entities, so a user "a&b" becomes
            // <wls:ID>a&amp;b</wls:ID>, and a null value is formatted as empty content.
            strBuf.Append(string.Format(WLS_ID,         System.Security.SecurityElement.Escape(this.Credential.User)));
            strBuf.Append(string.Format(WLS_PASSWORD,   System.Security.SecurityElement.Escape(this.Credential.Password)));
            strBuf.Append(string.Format(WLS_DOMAIN,     System.Security.SecurityElement.Escape(this.Credential.Domain)));
            // The fragments are joined without a wrapping root, so the payload is three sibling
            // elements in a row.
            retVal.AuthDataXml = this.createAuthDataElement(
                                        System.Text.Encoding.UTF8.GetBytes(strBuf.ToString())
                                );

            return retVal;
        }
    } // end of class


}
