/*
 * Runs SDL as a two-round challenge-response. The first Authenticate call, with null input, sends
 * "SDLChallengeRequest" followed by the user name. The second decodes the server challenge from
 * the AuthData element and answers with a hash built from the password hash and that challenge.
 * Both payloads are Base64-wrapped by the base class. The credential must be an SDLCredential,
 * since both rounds cast to it and any other type throws InvalidCastException.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Reflection;

using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {

    /// <summary>
    /// SDL認証のモジュールクラス
    /// </summary>
    public class MEAPSecCtxSDL : MEAPSecCtx {

        /// <summary>
        /// SDLチャレンジ要求の先頭に付ける文字列
        /// </summary>
        private const string SDL_CHALLENGE_REQUEST = "SDLChallengeRequest";

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public MEAPSecCtxSDL() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxSDL(MEAPCredential i_mCred) 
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
            string          strUser = ((SDLCredential)this.Credential).User;

            // For user "bob" the request text becomes "SDLChallengeRequestbob", with no separator,
            // and is sent as UTF-8.
            StringBuilder   strBuf   = new StringBuilder(SDL_CHALLENGE_REQUEST);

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
            if (string.IsNullOrEmpty(i_data.AuthDataXml.InnerText)) {
                throw new System.InvalidOperationException(
                    GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Illegal AuthDataXml.");
            }

            MEAPSecCtxData  retVal      = new MEAPSecCtxData();
            string          strPwd      = ((SDLCredential)this.Credential).Password;
            // With a null or empty password this stays empty, so only the challenge is hashed in
            // the step below.
            string          strEncpasswd = string.Empty;

            //Passwordがあるかの確認
            if (strPwd != null && strPwd.Length != 0) {
                // This gives the lowercase hex MD5 of the password, which is 32 characters long.
                strEncpasswd = SecurityProvider.EncryptPassword(strPwd);
            }

            string          challenge   = string.Empty;
            

            // The challenge bytes are decoded with code page 28591, the same code page used below
            // to turn the response back into bytes.
            challenge = Encoding.GetEncoding(28591).GetString(
                                System.Convert.FromBase64String(i_data.AuthDataXml.InnerText));

            // Hashes the password hex followed by the challenge text, giving another 32-character
            // lowercase hex string rather than raw digest bytes.
            string          secure      = SecurityProvider.EncryptPassword(
                                            strEncpasswd + challenge);
            Encoding        enc         = Encoding.GetEncoding(28591);
            // The hex text itself is what gets Base64-wrapped and sent.
            byte[]          res         = enc.GetBytes(secure);


            retVal.AuthDataXml = this.createAuthDataElement(res);

            return (retVal);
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
                // A null input is the first round; any non-null input is treated as the server
                // challenge.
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
