/*
 * Exception derived from CIwException. All four constructors pass "BCM" and 3 to the base in the
 * positions that CDtDiskNoSpaceException's last constructor names i_moduleID and i_returnCode.
 * They also pass an optional message, which is an empty string when none is given, and an optional
 * inner exception. ToString puts a fixed "Base : " prefix in front of the base class text.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 同期不可例外
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Interoperability", "CA1409:COMVisibleTypeBaseTypesShouldBeCOMVisible",
        Justification = "CIwException has no attribute because CIwException is C++/CLI class" )]
    [System.CLSCompliant( false )]
    public class CDtCannotSynchronizeException : CIwException
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtCannotSynchronizeException()
            : base( "", "BCM", 3 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_exception">original exception</param>
        public CDtCannotSynchronizeException( Exception i_exception )
            : base( "", i_exception, "BCM", 3 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">error message</param>
        public CDtCannotSynchronizeException( string i_message )
            : base( i_message, "BCM", 3 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">error message</param>
        /// <param name="i_exception">original exception</param>
        public CDtCannotSynchronizeException( string i_message, Exception i_exception )
            : base( i_message, i_exception, "BCM", 3 )
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The base text is formatted with the current culture after a literal prefix, so a
            // base text of "X" gives "Base : X".
            return string.Format( CultureInfo.CurrentCulture, "Base : {0}", base.ToString() );
        }

        #endregion

    }

}
