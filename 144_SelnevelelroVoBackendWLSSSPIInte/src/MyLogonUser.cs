using System;
using System.Linq;

using System.Runtime.InteropServices; // DllImport
using System.Security.Principal; // WindowsImpersonationContext

namespace Selnevel.elroVo.Backend.WLS.SSPIInterface
{
    /// <summary>
    /// Logs on a Windows account and impersonates it on the calling thread until logout. Both token
    /// handles are kept so that logout can close them.
    /// </summary>
    public class MyLogonUser
    {
        private WindowsImpersonationContext _impersonationContext;
        private IntPtr _hToken;
        private IntPtr _hTokenDuplicate;

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out System.IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool DuplicateToken(
            IntPtr inToken,
            int impersonationLevel,
            out System.IntPtr phToken );

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle( IntPtr inToken);

        /// <summary>
        /// Initializes a new instance of the <see cref="MyLogonUser"/> class.
        /// </summary>
        public MyLogonUser()
        {
            _hToken = IntPtr.Zero;
            _hTokenDuplicate = IntPtr.Zero;
            _impersonationContext = null;
        }


        /// <summary>
        /// Logins the specified user to change as.
        /// </summary>
        /// <param name="username">The user to change as.</param>
        /// <param name="password">The password of the account.</param>
        /// <param name="domain">The domain to logon to ("" if user is local).</param>
        /// <returns>true if succeeded, false if failed.</returns>
        public bool login(string username, string password, string domain)
        {
            // Revert to self
            logout();

            const int LOGON32_LOGON_INTERACTIVE = 2;
            const int LOGON32_PROVIDER_DEFAULT = 0;

            // Do our logon so we can get the windows logon token (pourpose of this class) 
            if (LogonUser(username, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out _hToken))
            {
                // This impersonation level is passed to DuplicateToken. The duplicate, not the
                // logon token, backs the WindowsIdentity that gets impersonated.
                const int SecurityImpersonation = 2;

                // Duplicate our logon token for impersonation
                if (DuplicateToken(_hToken, SecurityImpersonation, out _hTokenDuplicate))
                {
                    WindowsIdentity windowsIden = new WindowsIdentity(_hTokenDuplicate);
                    _impersonationContext = windowsIden.Impersonate();
                }

                // Returns true once LogonUser succeeds, even when DuplicateToken fails and no
                // impersonation starts.
                return true;
            }

            return false;
        }


        /// <summary>
        /// Logout from the impersonated account.
        /// </summary>
        public void logout()
        {
            // A non-zero _hToken is the only sign of a past successful logon. Both handles are
            // zeroed afterwards, so a second logout does nothing.
            if (_hToken != IntPtr.Zero)
            {
                // Reverts the thread to its own identity before the token handles are closed.
                if (_impersonationContext != null)
                {
                    _impersonationContext.Undo();
                    _impersonationContext = null;
                }

                CloseHandle(_hToken);

                if (_hTokenDuplicate != IntPtr.Zero)
                {
                    CloseHandle(_hTokenDuplicate);
                }

                _hToken = _hTokenDuplicate = IntPtr.Zero;
            }
        }
    } // end of public class MyLogonUser 

} // end of namespace Selnevel.elroVo.Backend.WLS.SSPIInterface
