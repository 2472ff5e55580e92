using System;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{

    /// <summary>
    /// Manages the ICNPLCircleAnnotation functionality.
    /// Provides methods and properties to implement required CircleAnnotation.
    ///<br></br>
    /// ICNPLCircleAnnotation should not be specified at destructor.
    /// ICNPLCircleAnnotation will be releazed by CIwDALVINIADocument method. 
    /// </summary>
	public class CIwDALVINIACircleAnnotation : CIwDALVINIAAnnotation
	{

        /*-----------*/
        /* Variables */
        /*-----------*/
        internal static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );        // Logger object
        /*------------------------*/
        /* Function - Constructor */
        /*------------------------*/
        /// <summary>
        /// Constructor. Set the unmanaged instance to member variable.
        /// </summary>
        /// <param name="_poDALVINIACircleAnnotation"><see cref="DALVINIA.ICNPLCircleAnnotation">DALVINIA.ICNPLCircleAnnotation</see>  Argument not validated. ( Pointer )</param>
		public unsafe CIwDALVINIACircleAnnotation(DALVINIA.ICNPLCircleAnnotation* _poDALVINIACircleAnnotation)
        {
            // Start and end entries share this name so they can be matched in the log.
            string FUNCTION_NAME = "CIwDALVINIACircleAnnotation.CIwDALVINIACircleAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // A new instance has an empty inherited field, so this fails only when the pointer
                // is null, with ArgumentNullException.
                Attach( _poDALVINIACircleAnnotation );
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
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Constructor. The unmanaged instance will be set using the method Attach.
        /// </summary>
        public CIwDALVINIACircleAnnotation()
        {
            // The inherited pointer stays null until Attach is called on this instance.
            string FUNCTION_NAME = "CIwDALVINIACircleAnnotation.CIwDALVINIACircleAnnotation";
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
            return typeof(CIwDALVINIACircleAnnotation).FullName;
        }

        /*---------*/
        /* Method  */
        /*---------*/
        /// <summary>
        /// Attach the unmanaged instance to member variable.
        /// </summary>
        /// <param name="_poDALVINIACircleAnnotation"> <see cref="DALVINIA.ICNPLCircleAnnotation">DALVINIA.ICNPLCircleAnnotation</see> Argument not validated. ( Pointer )  </param>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe void Attach(DALVINIA.ICNPLCircleAnnotation* _poDALVINIACircleAnnotation)
        {
            string FUNCTION_NAME = "CIwDALVINIACircleAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                if (_poDALVINIACircleAnnotation != null)
                {
                    // The attached test reads the field inherited from CIwDALVINIAAnnotation. Any
                    // pointer already set there, including one set through the base class, makes
                    // this Attach throw InvalidOperationException.
                    if (m_poDALVINIAAnnotation == null)
                    {
                        // The pointer is stored as the base annotation pointer so base class
                        // members work on it; Detach casts it back to the circle type.
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIACircleAnnotation;
                    }
                    else
                    {
                        // already attatched
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException( "_poDALVINIACircleAnnotation" );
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
        /// <para> <see cref="DALVINIA.ICNPLCircleAnnotation">DALVINIA.ICNPLCircleAnnotation</see>.</para>
        /// <para>Returns released unmanaged instance as pointer.</para>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe DALVINIA.ICNPLCircleAnnotation* Detach()
        {
            string FUNCTION_NAME = "CIwDALVINIACircleAnnotation.Detach";
            DALVINIA.ICNPLCircleAnnotation* result = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // An empty wrapper makes Detach throw rather than return null.
                if (m_poDALVINIAAnnotation != null)
                {
                    // The cast back relies on the field having been set by this class's Attach.
                    // The field is cleared for the base class too, and the native annotation is
                    // not freed here.
                    result = (DALVINIA.ICNPLCircleAnnotation*)m_poDALVINIAAnnotation;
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
