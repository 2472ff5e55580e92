/*
 * Plain data holder that pairs a language string with an encoding string; both properties read and
 * write their backing fields directly, with no validation.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// エンコーディング情報クラス
    /// </summary>
    public class CDtEncodingItem
    {
        /// <summary>
        /// 言語
        /// </summary>
        private string m_language;

        /// <summary>
        /// エンコーディング
        /// </summary>
        private string m_encoding;

        /// <summary>
        /// 言語を取得、設定します。
        /// </summary>
        public string ItemLanguage
        {
            get
            {
                return this.m_language;
            }

            set
            {
                // Any value, including null or empty, is stored exactly as given.
                this.m_language = value;
            }
        }

        /// <summary>
        /// エンコーディングを取得、設定します。
        /// </summary>
        public string ItemEncoding
        {
            get
            {
                return this.m_encoding;
            }

            set
            {
                this.m_encoding = value;
            }
        }
    }
}
