using System.Runtime.InteropServices;
using System.Net;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Limits used by the credential dialog, plus the address check run before the device is
    /// pinged.
    /// </summary>
    public static class CDtSBSettingCredentialConstants
    {
        /// <summary>
        /// ユーザ認証に使用するIDとパスワードの最大長です。
        /// </summary>
        public const int ID_PASSWARD_MAX_LENGTH = 100;

        /// <summary>
        /// ログイン試行回数の最大値を表します
        /// </summary>
        public const int LOGON_TRY_MAX_COUNT = 3;


        /// <summary>
        /// Results of inet_addr that are treated as unusable targets.
        /// </summary>
        internal const uint INADDR_NONE = uint.MaxValue;
        internal const uint INADDR_ANY = 0;
        #region 定数
        private static class NativeMethods
        {
            [DllImport("ws2_32.dll",
                CharSet = CharSet.Unicode,
                EntryPoint = "inet_addr",
                ExactSpelling = true)]
            internal static extern uint inet_addr(string cp);
        }
        #endregion

        /// <summary>
        /// check to see if IP address valid.
        /// </summary>
        public static CDtResultData IsValidTarget(string i_target)
        {
            CDtResultData result = new CDtResultData();
            // Always pass with DNS host name.
            IPAddress address = null;
            // Host names and null do not parse as an address. They skip the check and return the
            // default result, leaving name resolution to Ping.
            if (IPAddress.TryParse(i_target, out address))
            {
                // IPv4 IPAddrress 0.0.0.[0-255] is a valid IP Address. 
                // But on the other hand Ping abends.
                uint ip = NativeMethods.inet_addr(address.ToString());
                // An address that inet_addr maps to either value is rejected before Ping is
                // called.
                if (ip == INADDR_NONE || ip == INADDR_ANY)
                {
                    result.Result = DtResultType.Failure;
                    return result;
                }
            }
            return result;
        }
    }
}
