using System;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Managed;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Manages the ICNPLBookmark functionality.
    /// Provides methods and properties to implement required Bookmark.
    /// 
    /// ICNPLBookmark should not be specified at destructor.
    /// ICNPLBookmark will be releazed by CIwDALVINIADocument method. 
    /// </summary>
	public class CIwDALVINIABookmark
	{

        /// <summary>
        /// Unmanaged instance pointer <see cref="DALVINIA.ICNPLBookmark">DALVINIA.ICNPLBookmark</see>
        /// </summary>
		private unsafe DALVINIA.ICNPLBookmark* m_poDALVINIABookmark;
        /*----------*/
        /* Constant */
        /*----------*/

        /*-----------*/
        /* Variables */
        /*-----------*/
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");   // Logger object
        /*------------------------*/
        /* Function - Constructor */
        /*------------------------*/
        /// <summary>
        /// Constructor. Set the unmanaged instance to member variable.
        /// <para>Use this consutructor if you want to generate this instance using the unmanaged instance created by C# code itself.</para>
        /// </summary>
        /// <param name="_poDALVINIABookmark"><see cref="DALVINIA.ICNPLBookmark">NPL.ICNPLBookmark</see>  Argument not validated. ( Pointer )</param>
		public unsafe CIwDALVINIABookmark(DALVINIA.ICNPLBookmark* _poDALVINIABookmark)
        {
            // The same name goes to LogFunctionStart and LogFunctionEnd so that each start entry
            // in the log can be paired with its end entry.
            string FUNCTION_NAME = "CIwDALVINIABookmark.CIwDALVINIABookmark";
            try
            {
                // Logging starts before Attach, so a failed attach still leaves a start entry
                // followed by the end entry from the finally block.
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // A new instance starts with a null field, so Attach here fails only on a null
                // argument, with ArgumentNullException; the already-attached case cannot arise
                // from this constructor.
                Attach( _poDALVINIABookmark );
            }
            catch (System.ArgumentNullException exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                // This runs on both success and failure, so every start entry gets its end entry
                // even when the constructor throws.
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Constructor. Use this constructor when you use the unmanaged instance inside code created by C/C++.
        /// The unmanaged instance will be created using the method Attach.
        /// </summary>
        public CIwDALVINIABookmark()
        {
            // This constructor leaves the pointer null. Until Attach is called, p_m_poDALVINIABookmark
            // returns null and verifyAccessUnmanagedInstance throws InvalidOperationException.
            string FUNCTION_NAME = "CIwDALVINIABookmark.CIwDALVINIABookmark";
            s_logger.LogFunctionStart(FUNCTION_NAME);

            s_logger.LogFunctionEnd(FUNCTION_NAME);
        }
        /// <summary>
        /// Overrides the Object.ToString() method.
        /// <para>Return the character string that indicates the class name.</para>
        /// </summary>
        /// <returns>string - Class name</returns>
        public override string ToString()
        {
            Type type = typeof( CIwDALVINIABookmark );
			return type.FullName;
        }

        /*---------*/
        /* Method  */
        /*---------*/
        /*--------------*/
        /* Managed      */
        /*--------------*/
        /// <summary>
        /// Attach the other unmanaged instance to member variable.
        /// Separate the member variable from the unmanaged instance, and attach the other unmanaged instance.
        /// </summary>
        /// <param name="_poDALVINIABookmark"> <see cref="DALVINIA.ICNPLBookmark">DALVINIA.ICNPLBookmark</see> Argument not validated. ( Pointer )  </param>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe void Attach(DALVINIA.ICNPLBookmark* _poDALVINIABookmark)
        {
            string FUNCTION_NAME = "CIwDALVINIABookmark.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // Null is tested first, so a null argument always yields ArgumentNullException,
                // whether or not a pointer is already held.
                if (_poDALVINIABookmark != null)
                {
                    // Only one pointer is held at a time. A second Attach throws
                    // InvalidOperationException and keeps the pointer already stored, so call
                    // Detach first to swap.
                    if (m_poDALVINIABookmark == null)
                    {
                        m_poDALVINIABookmark = _poDALVINIABookmark;
                    }
                    else
                    {
                        // already attatched
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException( "_poDALVINIABookmark" );
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Release the unmanaged instance attached to member variable.
        /// </summary>
        /// <returns>
        /// <para> <see cref="DALVINIA.ICNPLBookmark">DALVINIA.ICNPLBookmark</see>.</para>
        /// <para>Returns released unmanaged instance. it returns as pointor.</para> <para> see <see cref="ICNPLBookmark">ICNPLBookmark</see> </para>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe DALVINIA.ICNPLBookmark* Detach()
        {
            string FUNCTION_NAME = "CIwDALVINIABookmark.Detach";
            DALVINIA.ICNPLBookmark* result = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // Detaching an empty wrapper throws InvalidOperationException, so a successful
                // Detach never returns null.
                if (m_poDALVINIABookmark != null)
                {
                    // The pointer is handed back and the field cleared, which leaves the wrapper
                    // ready for another Attach. The native bookmark is not released here; per the
                    // class summary the document releases it.
                    result = m_poDALVINIABookmark;
                    m_poDALVINIABookmark = null;
                }
                else
                {
                    // not attatched
                    throw new InvalidOperationException();
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return result;
		}
        /// <summary>
        /// An property for getting unmanaged instance <see cref="DALVINIA.ICNPLBookmark">DALVINIA.ICNPLBookmark </see>.
        /// <para>Use this Property to access unmanaged instance.
        /// Please use this property for access purpose only.( Do not compare instance ).
        /// </para>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
        public unsafe DALVINIA.ICNPLBookmark* p_m_poDALVINIABookmark
		{
			get {
                // No check is made here. The value is null when nothing is attached, so a caller
                // that needs a live pointer should call verifyAccessUnmanagedInstance or test for
                // null first.
                DALVINIA.ICNPLBookmark* result = m_poDALVINIABookmark;                                                                
                return result;
			}
		}
        /// <summary>
        /// Verify that the unmanaged instance can be accessed.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Null means either that the parameterless constructor was used without Attach, or
                // that Detach has run since.
                if ( m_poDALVINIABookmark == null )
                {
                    throw new InvalidOperationException();
                }
            }
            catch ( System.Exception exception )
            {
                throw exception;
            }
            finally
            {                
            }
        }
        /// <summary>
        /// Change NPLErrorCode to C Sharp exception and throw the exception.
        /// </summary>
        /// <param name="i_errorCode">NPLErrorCode</param>
        /// <param name="i_detailedErrorCode">NPLDetailedError</param>
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                // The cast does no range check, so a code with no named IwErrorCode member is
                // passed on as its raw number.
                IwErrorCode errorCode = (IwErrorCode)i_errorCode;
                // This method never returns normally. Every call ends in a CIwAPIException that
                // carries both the main code and the detailed code.
                throw new CIwAPIException(errorCode, i_detailedErrorCode);
            }
            catch (ArgumentNullException exception)
            {
                throw exception;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
            }
        }
    }
}
