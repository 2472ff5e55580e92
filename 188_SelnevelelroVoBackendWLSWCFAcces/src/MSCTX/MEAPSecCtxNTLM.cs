/*
 * Runs NTLM as a multi-round exchange through an SSPI client wrapper. Initialize must come first:
 * it asks the credential for the wrapper and succeeds only when one is returned. On each
 * Authenticate call the server's last token is Base64-decoded from the AuthData element and passed
 * to the wrapper, and the wrapper's next token is wrapped the same way; the first call passes
 * null. Close releases the wrapper's handles.
 */
using System;

using Selnevel.elroVo.Backend.WLS.SSPIInterface;
using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// NTLM認証のモジュールクラス
    /// </summary>
    public class MEAPSecCtxNTLM : MEAPSecCtx {

        /// <summary>
        /// SSPI処理を表わすインスタンス
        /// </summary>
        SSPIClientWrapper m_sspiCW;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public MEAPSecCtxNTLM() {
            this.m_sspiCW = null;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxNTLM(MEAPCredential i_mCred)
            : base(i_mCred) {            
            this.m_sspiCW = null;
        }



        /// <summary>
        /// SSPIの初期化メソッド
        /// </summary>
        /// <returns>初期化の結果 成功: true 失敗: false</returns>
        public override bool Initialize() {

            bool ret = false;

            // The base implementation only returns false, so its result is ignored and success
            // depends on the wrapper below.
            base.Initialize();

            // The base credential returns null here, so only a credential that overrides this
            // method, such as NTLMCredential, lets Initialize return true.
            this.m_sspiCW = this.Credential.GetSSPIClientWrapper(0);
            
            if (this.m_sspiCW != null) {
                ret = true;
            }
            
            return ret;
        }


        /// <summary>
        /// NTLM認証のメソッド
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        public override MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {
            
            return authenticateNTLM(i_data);
        }


        /// <summary>
        /// NTLM認証処理を行う
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        private MEAPSecCtxData authenticateNTLM(MEAPSecCtxData i_data) {
            MEAPSecCtxData retVal = null;

            // Without a successful Initialize the wrapper is null, and the method returns null
            // instead of throwing.
            if (null != this.m_sspiCW) {
                retVal = new MEAPSecCtxData();
                // 1ﾗｳﾝﾄﾞ目(ﾐﾄﾞﾙｳｪｱﾁｬﾚﾝｼﾞ返信:NEGOTIATEMESSAGE)の場合、
                // AuthDataは、設定しない
                byte[] authData = null;
                // A null input marks the first round, in which the wrapper is called with no
                // server token.
                if (null == i_data) {
                    authData = null;
                }
                // 正常の場合
                else {
                    // AuthDataXmlがNULLの場合
                    if (null == i_data.AuthDataXml) {
                        throw new System.InvalidOperationException(
                            GetType().Name + "." + 
                            System.Reflection.MethodBase.GetCurrentMethod().Name +
                            " No AuthDataXml.");
                    }
                    // An element with empty text is rejected rather than decoded to a zero-length
                    // token.
                    if (string.IsNullOrEmpty(i_data.AuthDataXml.InnerText)) {
                        throw new System.InvalidOperationException(
                            GetType().Name + "." +
                            System.Reflection.MethodBase.GetCurrentMethod().Name +
                            " Illegal AuthDataXml.");
                    }

                    // parent要素から認証情報本体を取得
                    authData = System.Convert.FromBase64String(i_data.AuthDataXml.InnerText);
                    
                }

                retVal.AuthDataXml    = this.createAuthDataElement(this.m_sspiCW.Authenticate(authData));
            }

            return retVal;
        }

        /// <summary>
        /// SSPIを閉じるメソッド
        /// </summary>
        /// <returns>Close結果 成功：true 失敗 : false</returns>
        public override bool Close() {

            bool bRet = true;

            try {
                if (this.m_sspiCW != null) {
                    // Returns the wrapper's own result; when Initialize never ran there is nothing
                    // to free and true is returned.
                    bRet = this.m_sspiCW.FreeCredHndAndDeleteCtxtHndCall();                    
                }
            } catch(System.Exception) {
                bRet = false;
            }

            return bRet;
        }
    }
}
