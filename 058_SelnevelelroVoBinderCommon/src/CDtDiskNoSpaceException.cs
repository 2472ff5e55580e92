using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// ディスク容量不足例外
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Interoperability", "CA1409:COMVisibleTypeBaseTypesShouldBeCOMVisible", 
        Justification = "CIwException has no attribute because CIwException is C++/CLI class" )]
    [System.CLSCompliant( false )]
    public class CDtDiskNoSpaceException : CIwException
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// このコンストラクタは定義済みである。削除してはいけない。
        /// </summary>
        public CDtDiskNoSpaceException()
            : base( "", "BCM", 2 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">error message</param>
        public CDtDiskNoSpaceException( string i_message )
            : base( i_message, "BCM", 2 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messgae">error message</param>
        /// <param name="i_innerException">original exception</param>
        public CDtDiskNoSpaceException( string i_messgae, Exception i_innerException )
            : base( i_messgae, i_innerException, "BCM", 2 )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messgae">error message</param>
        /// <param name="i_innerException">original exception</param>
        /// <param name="i_moduleID">Identifier of the module</param>
        /// <param name="i_returnCode">Return code of the module</param>
        public CDtDiskNoSpaceException( string i_messgae, Exception i_innerException, string i_moduleID, int i_returnCode )
            : base( i_messgae, i_innerException, i_moduleID, i_returnCode )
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
            // Uses the same "Base : " format as CDtCannotSynchronizeException. Instances built
            // with the four-argument constructor carry the caller's module and code instead of
            // "BCM" and 2, so the code seen here is not fixed for this type.
            return string.Format( CultureInfo.CurrentCulture, "Base : {0}", base.ToString() );
        }

        #endregion
    }

}
