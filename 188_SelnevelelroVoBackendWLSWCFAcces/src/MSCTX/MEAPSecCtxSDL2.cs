/*
 * Runs SDL-2 as a two-round challenge-response in CRAM-MD5 style. With null input, Authenticate
 * sends "SDLChallengeRequest" plus the user name. With the server's reply, it computes HMAC-MD5
 * over the raw challenge bytes, keyed by the MD5 digest of the password, and sends the user name
 * and the hex digest separated by a space. Payloads are Base64-wrapped in AuthData elements. The
 * credential must be an SDL2Credential, because both rounds cast to it.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Reflection;

using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {

    /// <summary>
    /// SDL-2認証のモジュールクラス
    /// </summary>
    public class MEAPSecCtxSDL2 : MEAPSecCtx {
        
        /// <summary> SDLチャレンジ要求の先頭に付ける文字列 </summary>
        private const string SDL_CHALLENGE_REQUEST = "SDLChallengeRequest";
        /// <summary> CRAM-MD5ダイジェスト(ユーザ名とハッシュ)の書式 </summary>
        private const string FORMAT_CRAM_MD5_DIGEST = "{0} {1}";


        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public MEAPSecCtxSDL2() {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxSDL2(MEAPCredential i_mCred) 
            : base(i_mCred) {
        }


        /// <summary>
        /// SDL認証処理を行う
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        public override MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {

            return authenticateSDL(i_data);

        }




        /// <summary>
        /// SDLのチャレンジを送信
        /// </summary>
        /// <returns>認証情報</returns>
        private MEAPSecCtxData generateSDLChallenge() {

            MEAPSecCtxData  retVal  = new MEAPSecCtxData();
            string          strUser = ((SDL2Credential)this.Credential).User;

            StringBuilder   strBuf   = new StringBuilder(SDL_CHALLENGE_REQUEST);
            
            // For user "bob" the request text is "SDLChallengeRequestbob", sent as UTF-8.
            strBuf.Append(strUser);

            retVal.AuthDataXml = this.createAuthDataElement(
                System.Text.Encoding.UTF8.GetBytes(strBuf.ToString()));

            return retVal;
        }



        /// <summary>
        /// SDLのチャレンジレスポンスを送信
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        private MEAPSecCtxData generateSDLClientChallengeResponse(MEAPSecCtxData i_data) {

            // AuthDataXmlがNULLの場合
            if (null == i_data.AuthDataXml) {
                throw new System.InvalidOperationException(
                    GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " No AuthDataXml.");
            }
            // Empty challenge text is rejected before any hashing is done.
            if (string.IsNullOrEmpty(i_data.AuthDataXml.InnerText)) {
                throw new System.InvalidOperationException(
                    GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Illegal AuthDataXml.");
            }

            MEAPSecCtxData  retVal      = new MEAPSecCtxData();
            // The user name is read again here because it goes into the response as well as into
            // the first request.
            string          strUser     = ((SDL2Credential)this.Credential).User;
            string          strPwd      = ((SDL2Credential)this.Credential).Password;
            byte[]          passwd_md5  = null;

            //Passwordがあるかの確認
            if (! string.IsNullOrEmpty(strPwd)) {
                // The key is the raw 16-byte MD5 digest of the password, not its hex form as in
                // the SDL variant.
                passwd_md5 = SecurityProvider.EncryptPasswordForByteArray(strPwd);
            }
            else {
                // A null or empty password gives a zero-length key, which is still passed on to
                // the HMAC.
                passwd_md5 = new byte[0];
            }


            // parent要素から認証情報本体を取得
            byte[] challenge = System.Convert.FromBase64String(i_data.AuthDataXml.InnerText);
                        
            // The 16-byte HMAC becomes 32 lowercase hex characters.
            string hashed_key = SecurityProvider.ByteArrayToHexString(
                                    SecurityProvider.GetHashedKey(passwd_md5, challenge));
            // For user "bob" the response text is "bob " followed by the 32 hex characters, then
            // UTF-8 encoded.
            byte[] response   = System.Text.Encoding.UTF8.GetBytes(
                                    string.Format(FORMAT_CRAM_MD5_DIGEST, strUser, hashed_key));
            

            retVal.AuthDataXml = this.createAuthDataElement(response);

            return retVal;
        }




        /// <summary>
        /// SDL認証処理を実行する
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        private MEAPSecCtxData authenticateSDL(MEAPSecCtxData i_data) {

            MEAPSecCtxData  retVal  = null;

            // iDataがNULL場合は、チャレンジ送信
            if (null == i_data) {
                // Null input is the first round. Any other input is treated as carrying the server
                // challenge, and the checks there throw InvalidOperationException when it is
                // missing or empty.
                retVal = generateSDLChallenge();
            }
            // iDataが正常の場合は、チャレンジレスポンス送信
            else {
                retVal = generateSDLClientChallengeResponse(i_data);
            }

            return retVal;
        }


        
    } // end of class
}
