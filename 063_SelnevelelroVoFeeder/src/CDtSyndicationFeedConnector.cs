/*
 * Downloads a feed document from a URL as a UTF-8 string and returns a CDtReaderData whose
 * XmlReader reads that string. getSiteDate does one download under a given TLS setting and sends a
 * user-agent header built by the base class. GetXmlReader calls it with TLS 1.2, then 1.1, then
 * TLS, moving on only after a secure-channel or receive failure. Content that does not begin with
 * an XML declaration raises CDtFeederItemNotFoundException, and other failures become
 * CDtFeederRemoteException with detail codes 001 to 003. On success, releasing the returned
 * readers with Close is left to the caller.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feedのデータリーダー接続クラス
    /// </summary>
    public class CDtSyndicationFeedConnector : CDtConnectorBase
    {
        /// <summary>
        /// クラスID
        /// </summary>
        private string CLASS_ID = "10";

        /// <summary>
        /// xmlデータを読み込む
        /// </summary>
        /// <param name="i_url">読み込み先のrssリンク</param>
        /// <returns>リーダーデータ</returns>
        /// <exception cref="CDtFeederItemNotFoundException">データを取得できなかった場合</exception>
        /// <exception cref="CDtFeederRemoteException">取得元の情報に不整合があった場合</exception>
        public CDtReaderData GetXmlReader(string i_url)
        {
            const string METHOD_ID = "01";
            CDtReaderData readerData = null;
            string siteData = null;
            // Compared ignoring case, so "<?XML version=" also passes; a null or empty download
            // skips the check.
            string leadingStem = "<?xml version=";
            try
            {
                // 性能測定(開始)
                CDtDefines.Logger.LogPerformanceStart("GetXmlReader");

                // 関数開始ログ
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetXmlReader"), string.Empty);

                try
                {
                    siteData = this.getSiteDate(i_url, SecurityProtocolType.Tls12);
                }
                catch (WebException ex)
                {
                    // Only these two statuses step down to an older protocol. Any other
                    // WebException, or a third failure under TLS, reaches the WebException handler
                    // below.
                    if (WebExceptionStatus.SecureChannelFailure == ex.Status || WebExceptionStatus.ReceiveFailure == ex.Status)
                    {
                        try
                        {
                            siteData = this.getSiteDate(i_url, SecurityProtocolType.Tls11);
                        }
                        catch (WebException e)
                        {
                            if (WebExceptionStatus.SecureChannelFailure == e.Status || WebExceptionStatus.ReceiveFailure == e.Status)
                            {
                                siteData = this.getSiteDate(i_url, SecurityProtocolType.Tls);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                // サイトデータが取得出来た場合は、頭文字が <?xml version=かどうか定義している
                if (!string.IsNullOrEmpty(siteData) && !(siteData.StartsWith(leadingStem, StringComparison.OrdinalIgnoreCase)))
                {
                    // The first handler below rethrows this unchanged rather than wrapping it.
                    throw new CDtFeederItemNotFoundException();
                }

                // readerData生成
                readerData = new CDtReaderData();

                // StringReader作成
                readerData.StrReader = new StringReader(siteData);

                // XmlReaderを作成して取得
                readerData.XmlReader = XmlReader.Create(readerData.StrReader);

                return readerData;
            }
            catch (CDtFeederItemNotFoundException)
            {
                throw;
            }

            catch (ArgumentException ex)
            {
                // readerData is non-null only when building the readers failed after it was
                // created, so Close releases whatever was built. ArgumentException, for example
                // from a null string given to StringReader, maps to detail code 001.
                if (readerData != null)
                {
                    // リソース解放
                    readerData.Close();
                }

                CDtDefines.Logger.LogErrorException(ex);
                CDtFeederRemoteException newEx = new CDtFeederRemoteException(
                    "remoteexception error.",
                    ex,
                    "FED",
                    CDtFeederUtility.CreateFullErrorCode(
                        CLASS_ID,
                        METHOD_ID,
                        "001"
                        )
                        );

                throw newEx;
            }
            catch (WebException ex)
            {
                if (readerData != null)
                {
                    // リソース解放
                    readerData.Close();
                }
                CDtDefines.Logger.LogErrorException(ex);
                // The WebException status is added to the message, and the detail code is 002.
                CDtFeederRemoteException newEx = new CDtFeederRemoteException(
                    "remoteexception error. " + ex.Status,
                    ex,
                    "FED",
                    CDtFeederUtility.CreateFullErrorCode(
                        CLASS_ID,
                        METHOD_ID,
                        "002"
                        )
                        );

                throw newEx;
            }
            catch (Exception ex)
            {
                if (readerData != null)
                {
                    // リソース解放
                    readerData.Close();
                }
                CDtDefines.Logger.LogErrorException(ex);
                // Any other failure maps to detail code 003.
                throw new CDtFeederRemoteException(
                    "remoteexception error.",
                    ex,
                    "FED",
                    CDtFeederUtility.CreateFullErrorCode(
                        CLASS_ID,
                        METHOD_ID,
                        "003"
                        )
                        );
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetXmlReader"), string.Empty);

                // 性能測定(終了)
                CDtDefines.Logger.LogPerformanceEnd("GetXmlReader");
            }
        }

        /// <summary>
        /// ウェブからデータを読み込む
        /// </summary>
        /// <param name="i_url">読み込み先のrssリンク</param>
        /// <param name="tlsType">読み込み先のtls種別</param>
        /// <returns>読み込んだデータ</returns>
        private string getSiteDate(string i_url, SecurityProtocolType tlsType)
        {
            // ServicePointManager.SecurityProtocol is process-wide, so this setting stays in force
            // for other connections opened later in the same process.
            ServicePointManager.SecurityProtocol = tlsType;

            string siteData;
            using (WebClient client = new WebClient())
            {
                // ユーザー代理和設定
                client.Headers[USER_AGENT] = this.CreateUserAgentValue();

                // コンテンツエンコード指定
                client.Encoding = System.Text.Encoding.UTF8;

                // Throws WebException on network, TLS or HTTP error status; GetXmlReader reads its
                // Status to decide whether to try an older protocol.
                siteData = client.DownloadString(i_url);
            }

            // TLS Version Log
            CDtDefines.Logger.LogComment(15, "TLS Version  = {0}", tlsType.ToString());
            // The protocol is logged only after a successful download.
            return siteData;
        }
    }
}
