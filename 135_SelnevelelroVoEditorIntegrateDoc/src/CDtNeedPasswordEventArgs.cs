using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    public class CDtNeedPasswordEventArgs : EventArgs
    {
        /// <summary>
        /// Get the file name which needs the password
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Get the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Get the status of the password and indicate what action to do when password is inputed.
        /// </summary>
        public DtInputPasswordStatus Status { get; set; }

        /// <summary>
        /// Get the attempts which has input the password.
        /// </summary>
        public int PasswordAttempt { get; set; }

        public CDtNeedPasswordEventArgs()
        {
            FilePath = string.Empty;
            // Strings start empty rather than null. Status stays None until a handler sets the
            // action.
            Password = string.Empty;
            Status = DtInputPasswordStatus.None;
        }

        /// <summary>
        /// Return a string that represents the CDtNeedPasswordEventArgs
        /// </summary>
        /// <returns>the string</returns>
        public override string ToString()
        {
            // string.Empty is passed in place of Password so the password never appears in the
            // text form. Keep it that way.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} FilePath: {1} Password: {2} Status: {3}",
                base.ToString(), FilePath, string.Empty, Status);
        }
    }
}
