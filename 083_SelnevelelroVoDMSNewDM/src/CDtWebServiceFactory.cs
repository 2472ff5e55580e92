/*
 * Builds the HttpWebRequest objects used for web service calls. The class cannot be instantiated
 * and has one static method, which escapes the target URI before passing it to WebRequest.Create.
 */
namespace Selnevel.elroVo.DMS.NewDM
{
    using System.Net;

    /// <summary>
    /// Webサービス通信で利用する資源を生成するファクトリ
    /// </summary>
    internal class CDtWebServiceFactory
    {
        /// <summary>
        /// インスタンス化を禁止する為にprivateにしている
        /// </summary>
        private CDtWebServiceFactory()
        {
        }

        #region Method
        /// <summary>
        /// Webアクセス要求用クラスインスタンスの生成
        /// </summary>
        /// <param name="i_requestUriString">リクエスト先URI</param>
        /// <returns>Webアクセス要求用クラスインスタンス</returns>
        public static HttpWebRequest CreateHttpWebRequest(string i_requestUriString)
        {
            // The cast to HttpWebRequest holds for http and https URIs, which are the kinds
            // WebRequest.Create returns as HttpWebRequest.
            return (HttpWebRequest)WebRequest.Create(System.Uri.EscapeUriString(i_requestUriString));
        }

        #endregion Method
    }
}
