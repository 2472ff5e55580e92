namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Globalization;

    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// A version unmatched class which inherits <see cref="CIwException" />.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtVersionException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtVersionException" /> class.
        /// </summary>
        public CDtVersionException()
            : base(string.Empty, CDtDefines.MODULE_ID, (int)CDtDefines.ErrorCode.VersionError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtVersionException" /> class with the specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public CDtVersionException(string message)
            : base(message, CDtDefines.MODULE_ID)
        {
            // This base constructor takes no return code, so VersionError (2) is set here. All
            // three constructors end with the same code.
            this._returnCode = (int)CDtDefines.ErrorCode.VersionError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtVersionException" /> class with the specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="messgae">The messgae.</param>
        /// <param name="innerException">The inner exception.</param>
        public CDtVersionException(string messgae, Exception innerException)
            : base(messgae, innerException, CDtDefines.MODULE_ID)
        {
            // Same as above, so the code stays VersionError even when an inner exception is
            // wrapped.
            this._returnCode = (int)CDtDefines.ErrorCode.VersionError;
        }

        #region Override method

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The base text is prefixed with "Base : ", so log readers see the base details
            // unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
        #endregion
    }
}
