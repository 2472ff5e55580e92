/*
 * Builds a name for a synchronization object from a base name plus the product version, session
 * ID, user name and domain name, so the same base name gives different names in different sessions
 * or accounts. The parts are joined with underscores in that order. The user and domain names are
 * replaced by their hexadecimal character codes when those codes need more than two hex digits per
 * character on average. Only the NamedPipe type changes the result, by turning colons into
 * underscores. A failure returns an empty string, and names of 260 or more characters are cut to
 * 259.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Terminal
{
    /// <summary>
    /// Terminal切り替えを支援するクラスです。
    /// </summary>
    public static class CDtTerminalManager
    {
        private const string MODULE_ID = "IWLCommonLib";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// 排他名の種類
        /// </summary>
        public enum DtExclusiveType
        {
            /// <summary>
            /// デフォルトを使用する。
            /// </summary>
            Default = 0,
            /// <summary>
            /// Mutex
            /// </summary>
            Mutex = 1,
            /// <summary>
            /// Event
            /// </summary>
            Event = 2,
            /// <summary>
            /// IPC
            /// </summary>
            IPC = 3,
            /// <summary>
            /// NamedPipe
            /// </summary>
            NamedPipe = 4,
        }

        /// <summary>
        /// Terminal排他用の文字列を生成します。
        /// </summary>
        /// <param name="i_dtExclusiveType">生成する排他名の種類</param>
        /// <param name="i_exclusiveName">生成対象の排他名</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        public static string CreateTerminalExclusiveName(DtExclusiveType i_dtExclusiveType, string i_exclusiveName)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            StringBuilder terminalExclusiveName = new StringBuilder();
            try
            {
                // A null base name appends nothing, so the result then starts with the underscore.
                terminalExclusiveName.Append(i_exclusiveName);
                terminalExclusiveName.Append("_");

                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                // Major, minor and revision are joined with no separator, e.g. 1, 2 and 3 give
                // "123".
                string versionNo = productInfo.MajorVersion.ToString(CultureInfo.InvariantCulture)
                                + productInfo.MinorVersion.ToString(CultureInfo.InvariantCulture)
                                + productInfo.Revision.ToString(CultureInfo.InvariantCulture);
                terminalExclusiveName.Append(versionNo);

                terminalExclusiveName.Append("_");
                Process process = Process.GetCurrentProcess();
                // The session ID separates the same user logged on in different terminal sessions.
                terminalExclusiveName.Append(process.SessionId.ToString(CultureInfo.InvariantCulture));

                terminalExclusiveName.Append("_");
                string userName = Environment.UserName;
                // An empty user name leaves nothing between the surrounding underscores.
                if (0 != userName.Length)
                {
                    StringBuilder tempUserName = new StringBuilder();
                    foreach (char uName in userName.ToCharArray())
                    {
                        int asciiCode = Convert.ToInt32(uName);
                        // Each character becomes its code in uppercase hex without padding, e.g.
                        // 'a' gives "61" and U+3042 gives "3042".
                        tempUserName.Append(string.Format(CultureInfo.InvariantCulture, "{0:X}", asciiCode));
                    }

                    // 変換後のほうが長い場合は変換を行う。
                    if (tempUserName.ToString().Length > userName.Length * 2)
                    {
                        // The hex form is used only when it is longer than two digits per
                        // character, which happens when codes of 0x100 or above outweigh any
                        // one-digit codes below 0x10; plain "ab" gives "6162", whose length 4
                        // equals 2×2, so "ab" is kept as typed.
                        terminalExclusiveName.Append(tempUserName.ToString());
                    }
                    else
                    {
                        terminalExclusiveName.Append(userName);
                    }
                }

                terminalExclusiveName.Append("_");
                string userDomainName = Environment.UserDomainName;
                // The domain name goes through the same hex rule as the user name.
                if (0 != userDomainName.Length)
                {
                    StringBuilder tempUserDomainName = new StringBuilder();
                    foreach (char domainName in userDomainName.ToCharArray())
                    {
                        int asciiCode = Convert.ToInt32(domainName);
                        tempUserDomainName.Append(string.Format(CultureInfo.InvariantCulture, "{0:X}", asciiCode));
                    }

                    // 変換後のほうが長い場合は変換を行う。
                    if (tempUserDomainName.ToString().Length > userDomainName.Length * 2)
                    {
                        terminalExclusiveName.Append(tempUserDomainName.ToString());
                    }
                    else
                    {
                        terminalExclusiveName.Append(userDomainName);
                    }
                }

                // NamedPipe排他名の場合は、未対応文字列になるのでアンダーバー変換する。
                if (i_dtExclusiveType == DtExclusiveType.NamedPipe)
                {
                    // Colons become underscores only for NamedPipe; every other type yields
                    // exactly the same name.
                    terminalExclusiveName.Replace(":", "_");
                }
            }
            catch (System.Exception e)
            {
                // 作成失敗時には、空文字を返却する。
                s_logger.LogWarning("CreateTerminalExclusiveName failed. Message={0} terminalExclusiveName={1}", e.Message, terminalExclusiveName.ToString());
                // Any exception, for example from the product info lookup, yields an empty string,
                // which callers need to handle.
                return string.Empty;
            }
            finally
            {
                // This log runs before the truncation below, so it records the full name.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "[terminalExclusiveName] {0}", terminalExclusiveName.ToString());
            }

            // 260文字以上の場合は、先頭259文字のみ返却する。
            if (terminalExclusiveName.ToString().Length >= 260)
            {
                // Names of 260 or more characters are cut to the first 259, so two names that
                // differ only after that point become equal.
                return terminalExclusiveName.ToString(0, 259);
            }
            return terminalExclusiveName.ToString();
        }
    }
}
