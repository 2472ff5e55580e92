/*
 * Builds the BASIC2 authentication payload as an XML tree rather than Base64 text. A parent
 * element in the WLS namespace holds ID, password and domain child elements filled from the
 * credential. The incoming data is ignored, so this is a single round.
 */
using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// BASIC2 module class 
    /// </summary>
    public class MEAPSecCtxBasic2 : MEAPSecCtx {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MEAPSecCtxBasic2() {
             
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mCred">債権オブジェクト</param>
        public MEAPSecCtxBasic2(MEAPCredential i_mCred) 
            : base(i_mCred) {          
            
        }


        /// <summary>
        /// BASIC2認証を行うメソッド
        /// </summary>
        /// <param name="i_data">認証情報</param>
        /// <returns>認証情報</returns>
        public override MEAPSecCtxData Authenticate(MEAPSecCtxData i_data) {

            MEAPSecCtxData retVal = new MEAPSecCtxData();

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            
            // All elements are created by one throwaway XmlDocument, and the parent leaves it only
            // as the copy made by the AuthDataXml setter.
            System.Xml.XmlElement parentElement = doc.CreateElement(
                WSTrustElementNames.WLS_PREFIX,
                WSTrustElementNames.WLS_BASIC2_ELEMENT_KEY,
                WSTrustElementNames.WLS_NS);
            System.Xml.XmlElement idElement = doc.CreateElement(
                WSTrustElementNames.WLS_PREFIX,
                WSTrustElementNames.WLS_BASIC_ELEMENT_KEY_ID,
                WSTrustElementNames.WLS_NS);
                // Setting InnerText escapes markup by itself, so no SecurityElement.Escape is
                // needed here, unlike in the BASIC variant.
                idElement.InnerText = this.Credential.User;
            System.Xml.XmlElement passwordElement = doc.CreateElement(
                WSTrustElementNames.WLS_PREFIX,
                WSTrustElementNames.WLS_BASIC_ELEMENT_KEY_PASSWORD,
                WSTrustElementNames.WLS_NS);
                passwordElement.InnerText = this.Credential.Password;
            System.Xml.XmlElement domainElement = doc.CreateElement(
                WSTrustElementNames.WLS_PREFIX,
                WSTrustElementNames.WLS_BASIC_ELEMENT_KEY_DOMAIN,
                WSTrustElementNames.WLS_NS);
                domainElement.InnerText = this.Credential.Domain;

            // Children are appended in the order ID, password, domain, and that is the order they
            // appear in the output.
            parentElement.AppendChild(idElement);
            parentElement.AppendChild(passwordElement);
            parentElement.AppendChild(domainElement);

            // The setter stores a clone, so later changes to parentElement would not reach retVal.
            retVal.AuthDataXml = parentElement;
            return retVal;
        }
    } // end of class


}
