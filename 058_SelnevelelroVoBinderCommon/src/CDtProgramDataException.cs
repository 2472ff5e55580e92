using System;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Globalization;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// DT runtime exception
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtProgramDataException : CIwException
    {
        /// <summary>
        /// ファイルパス
        /// </summary>
        public String FilePath { get; set; }

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CDtProgramDataException()
            : base("", "BCM", 1)
        {
            // Every constructor passes the same "BCM" and 1 to the base, so only message, inner
            // exception and file path differ between them. Without a path, FilePath is set to
            // empty rather than null.
            FilePath = string.Empty;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="i_message">Description of the Exception</param>
        public CDtProgramDataException(string i_message)
            : base(i_message, "BCM", 1)
        {
            FilePath = string.Empty;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="i_messgae">Description of the Exception</param>
        /// <param name="i_innerException">Reference to the InnerException</param>
        public CDtProgramDataException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BCM", 1)
        {
            FilePath = string.Empty;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="i_messgae">Description of the Exception</param>
        /// <param name="i_filePath">ファイルパス</param>
        public CDtProgramDataException(string i_messgae, string i_filePath)
            : base(i_messgae, "BCM", 1)
        {
            // The path is stored as given, so a null argument leaves FilePath null, and ToString
            // then prints nothing after "FilePath :".
            FilePath = i_filePath;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="i_messgae">Description of the Exception</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_innerException">Reference to the InnerException</param>
        public CDtProgramDataException(string i_messgae, string i_filePath, Exception i_innerException)
            : base(i_messgae, i_innerException, "BCM", 1)
        {
            FilePath = i_filePath;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Overridden, to serialize
        /// </summary>
        /// <param name="info">Serialization Object</param>
        /// <param name="context">Serialization Context</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Entry is logged with both arguments before the null check, so a call with null
                // info is still logged.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[] { info, context });

                // A null info throws ArgumentNullException before the base call. The catch block
                // below logs it a second time and rethrows it.
                if (info == null)
                {
                    CDtDefines.LOGGER.LogError("info");
                    throw new ArgumentNullException("info");
                }

                // This override adds nothing to info itself. What gets stored is whatever the base
                // GetObjectData writes.
                base.GetObjectData(info, context);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace. The finally block still logs
                // function end on both paths.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the readable Message for this Class
        /// </summary>
        /// <returns>Readable Class Info</returns>
        public override string ToString()
        {
            // The base text comes first, then the file path.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0} FilePath : {1}", base.ToString(), FilePath);
        }

        #endregion
    }
}
