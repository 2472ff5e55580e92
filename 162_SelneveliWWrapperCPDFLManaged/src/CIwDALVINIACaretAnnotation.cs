using System;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Managed;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Manages the ICNPLCaretAnnotation functionality.
    /// Provides methods and properties to implement required CaretAnnotation.
    ///<br></br>
    /// ICNPLCaretAnnotation should not be specified at destructor.
    /// ICNPLCaretAnnotation will be releazed by CIwDALVINIADocument method. 
    /// </summary>
	public class CIwDALVINIACaretAnnotation : CIwDALVINIAAnnotation
	{

        /*----------*/
        /* Constant */
        /*----------*/

        /*-----------*/
        /* Variables */
        /*-----------*/
        internal static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );        // Logger object
        /*------------------------*/
        /* Function - Constructor */
        /*------------------------*/
        /// <summary>
        /// Constructor. Set the unmanaged instance to member variable.
        /// <para>Use this consutructor if you want to generate this instance using the unmanaged instance created by C# code itself.</para>
        /// </summary>
        /// <param name="_poDALVINIACaretAnnotation"><see cref="DALVINIA.ICNPLCaretAnnotation">NPL.ICNPLCaretAnnotation</see>  Argument not validated. ( Pointer )</param>
		public unsafe CIwDALVINIACaretAnnotation(DALVINIA.ICNPLCaretAnnotation* _poDALVINIACaretAnnotation)
        {
            // The same name goes to the start and end log entries so the two can be paired.
            string FUNCTION_NAME = "CIwDALVINIACaretAnnotation.CIwDALVINIACaretAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // The inherited field is empty on a new instance, so this call fails only for a
                // null pointer, with ArgumentNullException.
                Attach( _poDALVINIACaretAnnotation );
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
                // This is written in finally so the end entry appears even when Attach throws.
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Constructor. Use this constructor when you use the unmanaged instance inside code created by C/C++.
        /// The unmanaged instance will be created using the method Attach.
        /// </summary>
        public CIwDALVINIACaretAnnotation()
        {
            // This leaves the inherited pointer null, so Attach must be called before the instance
            // refers to a native caret annotation.
            string FUNCTION_NAME = "CIwDALVINIACaretAnnotation.CIwDALVINIACaretAnnotation";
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
            return typeof(CIwDALVINIACaretAnnotation).FullName;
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
        /// <param name="_poDALVINIACaretAnnotation"> <see cref="DALVINIA.ICNPLCaretAnnotation">DALVINIA.ICNPLCaretAnnotation</see> Argument not validated. ( Pointer )  </param>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe void Attach(DALVINIA.ICNPLCaretAnnotation* _poDALVINIACaretAnnotation)
        {
            string FUNCTION_NAME = "CIwDALVINIACaretAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                if (_poDALVINIACaretAnnotation != null)
                {
                    // The pointer is kept in m_poDALVINIAAnnotation, the field inherited from
                    // CIwDALVINIAAnnotation. A pointer already set through the base class therefore
                    // also counts as attached and makes this call throw InvalidOperationException.
                    if (m_poDALVINIAAnnotation == null)
                    {
                        // The pointer is stored under the base pointer type so that base class
                        // members use the same pointer; Detach casts it back.
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIACaretAnnotation;
                    }
                    else
                    {
                        // already attatched
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException( "_poDALVINIACaretAnnotation" );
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
        /// <para> <see cref="DALVINIA.ICNPLCaretAnnotation">DALVINIA.ICNPLCaretAnnotation</see>.</para>
        /// <para>Returns released unmanaged instance. it returns as pointor.</para> <para> see <see cref="ICNPLCaretAnnotation">ICNPLCaretAnnotation</see> </para>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe DALVINIA.ICNPLCaretAnnotation* Detach()
        {
            string FUNCTION_NAME = "CIwDALVINIACaretAnnotation.Detach";
            DALVINIA.ICNPLCaretAnnotation* result = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // With nothing attached, Detach throws instead of returning null.
                if (m_poDALVINIAAnnotation != null)
                {
                    // The cast back assumes the field holds a caret annotation pointer, which is
                    // true when it was set by Attach in this class. Clearing the field also
                    // detaches it for the base class members, and the native object is not
                    // released here.
                    result = (DALVINIA.ICNPLCaretAnnotation*)m_poDALVINIAAnnotation;
                    m_poDALVINIAAnnotation = null;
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
	}
}
