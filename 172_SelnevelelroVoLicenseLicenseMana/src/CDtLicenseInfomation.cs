using System;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// Plain holder for a licence query result, with no checks. Until set, Result is false, the
    /// numbers are 0 and the strings are null. LicenseLimit is numeric, while LicenseLimitString
    /// and ErrorCode are text.
    /// </summary>
    public class CDtLicenseInfomation
    {
        /// <summary>
        /// æˆåŠŸã—ãŸã‹å¦ã‹
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// ãƒ©ã‚¤ã‚»ãƒ³ã‚¹ç¨®åˆ¥
        /// </summary>
        public uint LicenseType { get; set; }

        /// <summary>
        /// ãƒ©ã‚¤ã‚»ãƒ³ã‚¹ãƒªãƒŸãƒƒãƒˆ(ä½¿ãˆã¦ã‚¢ã‚¯ãƒ†ã‚£ãƒ™ãƒ¼ãƒˆå‡ºæ¥ãªã„ã¨ã‚„ã‚‹ã®ã§æ•°å­—å…¥ã‚Œã¦ã‚‚ã„ã„)
        /// </summary>
        public uint LicenseLimit { get; set; }

        /// <summary>
        /// ãƒ©ã‚¤ã‚»ãƒ³ã‚¹ãƒªãƒŸãƒƒãƒˆ
        /// </summary>
        public String LicenseLimitString { get; set; }
        
        /// <summary>
        /// ãŠå®¢æ§˜å
        /// </summary>
        public String Customer { get; set; }

        /// <summary>
        /// ã‚¨ãƒ©ãƒ¼ã‚³ãƒ¼ãƒ‰
        /// </summary>
        public String ErrorCode { get; set; }

        /// <summary>
        /// ãƒ¡ãƒƒã‚»ãƒ¼ã‚¸ID
        /// </summary>
        public String MessageId { get; set; }
    
    }
}
