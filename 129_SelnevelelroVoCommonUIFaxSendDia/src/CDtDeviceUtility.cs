/*
 * Determines a device's model by fetching its web top page over HTTP and searching the returned
 * text for two model-name constants. It answers Other whenever the page cannot be fetched or names
 * neither model. The enum lists the possible answers, and the single static method does the work
 * synchronously, blocking its caller for up to the request timeout.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 装置の種別
    /// </summary>
    internal enum DtDeviceType
    {
        /// <summary>iR2520/iR2530以外の装置</summary>
        Other,
        /// <summary>iR2520</summary>
        Ir2520,
        /// <summary>iR2530</summary>
        Ir2530
    }

    /// <summary>
    /// 装置アドレスから装置を判定するユーティリティクラス
    /// </summary>
    internal static class CDtDeviceUtility
    {
        #region 定数
        /// <summary>装置のトップページ取得のタイムアウト(ミリ秒)</summary>
        private const int REQUEST_TIMEOUT = 10000;

        /// <summary>装置のトップページのURLの先頭</summary>
        private const string TOP_PAGE_URL_HEADER = "http://";

        /// <summary>iR2520の機種名</summary>
        private const string MODEL_NAME_IR2520 = "iR2520";

        /// <summary>iR2530の機種名</summary>
        private const string MODEL_NAME_IR2530 = "iR2530";
        #endregion

        #region メソッド
        /// <summary>
        /// 装置のトップページ(リモートUI)に表示される機種名から装置の種別を判定する
        /// </summary>
        /// <param name="i_deviceAddress">装置アドレス(ホスト名またはIPアドレス)</param>
        /// <returns>装置の種別(トップページを取得できない場合はOther)</returns>
        internal static DtDeviceType CheckDeviceType(string i_deviceAddress)
        {
            // Other is the default answer, kept when the request fails or the page matches neither
            // constant.
            DtDeviceType deviceType = DtDeviceType.Other;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Address={0}", i_deviceAddress);

                WebRequest request = WebRequest.Create(TOP_PAGE_URL_HEADER + i_deviceAddress + "/");
                // The 10,000 ms timeout bounds GetResponse; a timeout surfaces as a WebException
                // and yields Other.
                request.Timeout = REQUEST_TIMEOUT;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string topPage = reader.ReadToEnd();
                    // The search is a case-insensitive substring test on the whole page. The first
                    // constant is tested first, so a page containing both model names is classed
                    // as the first one.
                    if (topPage.IndexOf(MODEL_NAME_IR2520, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        deviceType = DtDeviceType.Ir2520;
                    }
                    else if (topPage.IndexOf(MODEL_NAME_IR2530, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        deviceType = DtDeviceType.Ir2530;
                    }
                }
            }
            catch (WebException e)
            {
                // Network, malformed-URL and read failures are only logged and fall through to
                // return Other; exceptions of other types are not caught here.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UriFormatException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0}", deviceType);
            }

            return deviceType;
        }
        #endregion
    }
}
